/*
 * Event data for a view deletion, tagged ViewDeleteNotification and carrying the deleted view's
 * name, as raised by View.viewOnDelete. Handlers can check getChangeType before casting.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ViewDeleteEventArgs : ViewDependencyChangeEventArgs
    {
        private string _viewNameBeingDeleted = null;

        public string ViewNameBeingDeleted
        {
            get
            {
                return this._viewNameBeingDeleted;
            }
        }

        public ViewDeleteEventArgs(string viewNameBeingDeleted)
            : base(ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewDeleteNotification)
        {
            _viewNameBeingDeleted = viewNameBeingDeleted;
        }
    }
}
