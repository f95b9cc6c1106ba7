/*
 * Bundles a payload with the object it came from, in two public fields set by the constructor.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class ListViewTransferObject
    {
        public object data;
        public object source;
        public ListViewTransferObject(object data, object source)
        {
            this.data = data;
            this.source = source;
        }
    }
}
