/*
 * Event data tagged ViewRefreshNotification, raised by View.viewNeedsRefresh, with no further
 * fields.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ViewRefreshEventArgs : ViewDependencyChangeEventArgs
    {
        public ViewRefreshEventArgs()
            : base(ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewRefreshNotification)
        { }

    }
}
