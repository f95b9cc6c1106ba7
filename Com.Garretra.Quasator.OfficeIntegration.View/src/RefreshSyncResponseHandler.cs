using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Response handler for write-back during sync. The commented list below gives the write-back
    /// result codes that can appear in the failure list.
    /// </summary>
    public class RefreshSyncResponseHandler : WriteBackResponseHandler
    {
        /// in the FActSetWBDS The failure reasons
        // CommonUtils.WriteBackReturn.SUCCESSFUL
        /// Success in synchronizing WBDS to Datasource
        // CommonUtils.WriteBackReturn.NO_WRITE_BACK_LOCK
        /// No lock exists at WBDS to write its data to the data source .... will be obtained at time of synchronizing
        // CommonUtils.WriteBackReturn.SYNCH_FORECAST_INITIALIZE_FAILURE  -- no for API
        ///  failed to initialize getTransientWithContribution's forecast service status call (non-essential part of target context)
        // CommonUtils.WriteBackReturn.SYNCH_TARGET_INITIALIZE_FAILURE -- not for API
        ///  failed to initialize getTransientWithContribution's target context request
        // CommonUtils.WriteBackReturn.SYNCH_TARGET_FAILURE -- not for API ..this comed because of UI
        ///  moot point because we only need to go one above in the API
        // CommonUtils.WriteBackReturn.SYNCHRONIZE_FORECAST_FAILURE -- not for API ..comes because of UI
        ///  forecast service returned failure
        // CommonUtils.WriteBackReturn.SYNCHRONIZE_CONVERTER_FAULT
        /// exception thrown during ConvertToServerFormatTransactionsAndContribution
        // Added the SERVER FAULT case for API as we had to deal with plenty of errors in the API
        // CommonUtils.WriteBackReturn.SERVER_FAULT

        public override bool refreshDuringWriteBack()
        {
            // Always false, so the views are not refreshed while the write-back runs.
            return false;
        }
    }
}
