/*
 * Declares a contract that checks, saves and scrapes supplemental data; forceSaveAll is passed to
 * both saving and scraping.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface SupplementalSaverInterface
    {
        void checkForUnsavedSupplemental();
        string SaveSupplemental(bool forceSaveAll);
        void scrapeTotalsAndReplacementCMsToSave(SupplementalTable supplementalTable, bool forceSaveAll);
    }
}
