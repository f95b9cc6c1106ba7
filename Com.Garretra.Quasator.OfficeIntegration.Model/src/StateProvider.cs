using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Decides the state of a menu item or command from the client's connection state.
    /// </summary>
    public abstract class StateProvider
    {
        private ConnectionStateInterface _connectionState;

        protected StateProvider(ConnectionStateInterface csi)
        {
            _connectionState = csi;
        }

        public abstract ItemReturnState itemReturnState(ClientStateItem item, Object userData);

        public ItemReturnState itemReturnState(ClientStateItem item)
        {
            return itemReturnState(item, null);
        }

        public virtual string getLabel(ClientStateItem clientStateItem)
        {
            return _connectionState.getLabel(clientStateItem);
        }
    }
}
