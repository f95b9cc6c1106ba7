using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Subject side of the observer pair. Implementers decide whether adding the same observer
    /// twice causes two notifications.
    /// </summary>
    public interface ObservableInterface
    {
        /**
         * Adds an observer to the list of observers that are to be notified when this
         * object changes.
         * @param observerInterface an Observer to add
         */
        void addObserver(ObserverInterface observerInterface);

        /**
         * Removes an observer from the list of observers to be notified.
         * @param observerInterface the Observer to remove
         */
        void removeObserver(ObserverInterface observerInterface);
    }
}
