/*
 * Builds write-back records only from auto-allocation consumer information. The public write
 * passes the auto-allocation debug text and progress title key to a general overload. That
 * overload skips empty input, records the context's application type and token, shows a marquee
 * progress bar and calls the virtual write. The virtual write hands the records to the reconcile
 * provider and turns any exception into a failure result for every record.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Write-back provider of automatic allocation: the edited cells are written and reconciled on
    /// the server in one writebackAndReconcile call, as the reconcile provider does. Subclasses
    /// (time parent) replace the server call in write(..., debugActionString) and use the request
    /// settings kept here.
    /// </summary>
    public class AutoAllocTableDataProvider : ReconcileDataProvider
    {
        protected ServerProviderInterface _serverProvider;
        /// <summary>
        /// _appTypeStr and _entityTokenId are refreshed from the write-back context on every
        /// non-empty write, for subclasses to read.
        /// </summary>
        protected string _appTypeStr;
        protected int _entityTokenId;
        protected bool _applyVisibilityRules;
        protected DataProtectionQuery _dpq;
        /// <summary>
        /// Supplies the progress title and message texts.
        /// </summary>
        private ResourceManager _rmT;

        public AutoAllocTableDataProvider(ServerProviderInterface serverProvider)
            : base(serverProvider)
        {
            _serverProvider = serverProvider;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", typeof(AutoAllocTableDataProvider).Assembly);
        }

        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            // Any other kind of consumer information yields null.
            if (wbcinfo is WriteBackConsumerInformationAutoAllocation)
            {
                WriteBackConsumerInformationAutoAllocation info = (WriteBackConsumerInformationAutoAllocation)wbcinfo;
                return new WriteBackDataAutoAllocation(info.writeCrossing, info.keyedInCrossing, info.cubeCode, info.tableId, info.parentCellImpacted, info.applyVisibilityRules, info.dependsOnSuppWriteback, info.oldValue, info.writeValue, info.dataProtectionInformation, info.dimsOffTable, info.autoAllocParms);
            }
            return null;
        }

        public override void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records)
        {
            write(wbpwci, wbrh, records, "automatic allocation", "Reached automatic allocation data provider.", "AutoAllocationProgressTitle");
        }

        /// <summary>
        /// Takes the application type and token of the write-back context, then writes the records
        /// in the order the write-back sort gives them.
        /// </summary>
        public void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records, string debugActionString, string debugMessage, string progressTitleKey)
        {
            Global.DebugMessage(debugMessage, Global.DebugMessageLevel.Info);
            // Returns before the context is read or progress is shown, so a null or empty list has
            // no side effects.
            if (records == null || records.Count == 0)
            {
                return;
            }
            WriteBackContextInterface context = wbpwci.getWriteBackContextInterface();
            _appTypeStr = context.getAppTypeStr();
            _entityTokenId = context.getEntityTokenId();

            ProgressBarWrapperIterface wrapper = _serverProvider.getProgressBarWrapper();
            try
            {
                // The title is looked up by progressTitleKey in the Translate resources, for
                // example "AutoAllocationProgressTitle" from the public write.
                wrapper.StartAndShow(5, System.Windows.Forms.ProgressBarStyle.Marquee, 0, _rmT.GetString(progressTitleKey), _rmT.GetString("GenericProgressMessage"));
                write(wbpwci, wbrh, records, debugActionString);
            }
            finally
            {
                // In finally so the progress bar closes even when an override of the virtual write
                // throws.
                wrapper.StopAndClose();
            }
        }

        public virtual void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> sortedRecords, string debugActionString)
        {
            try
            {
                base.write(wbpwci, wbrh, sortedRecords);
            }
            catch (Exception ex)
            {
                // With the public write the text reads "Exception thrown during automatic
                // allocation.".
                Global.TraceException(ex, "Exception thrown during " + debugActionString + ".", Global.DebugMessageLevel.Error);
                // Every record is reported as FailedBadParams, including any the base write
                // handled before the exception.
                foreach (WriteBackData wbd in sortedRecords)
                {
                    processRcs(wbrh, CommonUtils.WriteBackReturn.FailedBadParams, wbd);
                }
            }
        }
    }
}
