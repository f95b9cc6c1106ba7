namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The notification carries no data. Observers must read whatever state they need from the
    /// subject they registered with.
    /// </summary>
    public interface ObserverInterface
    {
        /**
         * Notifies an observer that an event has happened
         */
        void Notify();
    }
}
