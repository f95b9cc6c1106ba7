using System.Xml.Serialization;


namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary> <c>ServerEntity</c> is an extension to {@link LockableEntity} that
    /// provides a hook to the parent {@link ServerProvider}. </summary>
    public abstract class ServerEntity
    {
        private ServerProviderInterface _serverProvider;
        /// <summary>
        /// Every assignment runs onSetServerProvider, even for null or the same provider. XmlIgnore
        /// keeps the provider out of serialized XML.
        /// </summary>
        [XmlIgnore]
        public ServerProviderInterface serverProvider { get { return _serverProvider; } set { _serverProvider = value; onSetServerProvider(); } }

        public ServerEntity() { }
        /// <summary>
        /// Assigns through the property, so the virtual hook runs before any derived constructor
        /// body.
        /// </summary>
        public ServerEntity(ServerProviderInterface serverProvider) { this.serverProvider = serverProvider; }

        protected virtual void onSetServerProvider() { }
    }
}
