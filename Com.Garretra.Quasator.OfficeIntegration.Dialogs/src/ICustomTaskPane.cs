/*
 * Contract with one callback that receives a task pane's new visibility as a boolean.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public interface ICustomTaskPane
    {
        void visibilityChanged(bool visible);
    }
}
