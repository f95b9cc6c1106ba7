/*
 * Declares a contract that pushes pending records and asks whether to save templates.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface IApplicationController
    {
        void pushPendingRecordsForCurrentBookController();
        bool promptToSaveTemplateIfTableIsDirty();
    }
}
