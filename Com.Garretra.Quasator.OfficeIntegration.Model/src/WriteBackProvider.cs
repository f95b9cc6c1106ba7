/*
 * Defines the common base for writeback providers and a logging provider built on it. Subclasses
 * supply createWriteBackRecord, completeWriteBackRecords and write, while the base adds an
 * availability check and helpers that pass return codes to the response handler and log a one-line
 * summary. LogWriteBackProvider builds a WriteBackDataLog from log consumer information, numbers
 * the batch, then fails every fifth write it counts and marks the others succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public abstract class WriteBackProvider : Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackProviderInterface
    {
        protected WriteBackProvider()
        {
        }

        public abstract WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo);

        public abstract void completeWriteBackRecords(WriteBackConsumerInterface wbci, List<WriteBackData> records);

        public abstract void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records);

        /// <summary>
        /// Default implementation will return a true value if we aren't evaluating the supplied info, but
        /// also consider whether or not we're writing back to the server.
        /// </summary>
        /// <param name="evaluateSuppliedInfo"></param>
        /// <param name="writingToServerAllowed"></param>
        /// <returns></returns>
        public virtual bool providerAvailable(bool evaluateSuppliedInfo, bool writingToServerAllowed)
        {
            // Supplied info is checked only when asked for; for example (false, false) gives true,
            // while (true, false) gives false.
            if (!evaluateSuppliedInfo)
            {
                return true;
            }
            return writingToServerAllowed;
        }

        private void processIndividualRc(WriteBackResponseHandler wbrh, CommonUtils.WriteBackReturn rc, WriteBackData wbd, StringBuilder sb)
        {
            // The handler receives every return code, but only succeeded records add their string
            // value to the summary, so failures show nothing in the logged line.
            wbrh.processPostprocessingResult(rc, wbd);
            if (rc == CommonUtils.WriteBackReturn.Succeeded)
            {
                sb.Append(" ");
                sb.Append(wbd.getValue(WriteBackData.WBDValueType.WBDstring));
            }
        }

        protected void processRcs(WriteBackResponseHandler wbrh, CommonUtils.WriteBackReturn[] rcArray, List<WriteBackData> attemptedSet)
        {
            // rcArray[i] is paired with attemptedSet[i] by index, so attemptedSet needs at least
            // rcArray.Length entries or the list indexer throws; the length passed here is only
            // the builder's starting capacity.
            StringBuilder sb = new StringBuilder(rcArray.Length);
            sb.Append("ODCS/FMExcelService Writeback (");
            for (int i = 0; i < rcArray.Length; i++)
            {
                processIndividualRc(wbrh, rcArray[i], attemptedSet[i], sb);
            }
            sb.Append(")");

            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }

        protected void processRcs(WriteBackResponseHandler wbrh, CommonUtils.WriteBackReturn wbr, WriteBackData wbd)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ODCS/FMExcelService Writeback (");

            // Single-record form of the method above, giving the same summary shape with at most
            // one value inside the parentheses.
            processIndividualRc(wbrh, wbr, wbd, sb);

            sb.Append(")");

            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }

        /// <summary>
        /// Function specifically logs the parameters passed to a fmExcelSclient call
        /// </summary>
        /// <param name="dimIds"></param>
        /// <param name="memIds"></param>
        /// <param name="readMemIds"></param>
        /// <param name="dpq"></param>
        protected virtual void logAllocationParameters(int[] dimIds, int[] memIds, int[] readMemIds, DataProtectionQuery dpq)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("dimIds=[");
            // A null or empty array prints as "dimIds=[];", and {3, 7} prints as "dimIds=[3, 7];".
            if (dimIds != null && dimIds.Length != 0)
            {
                int total = 0;
                foreach (int id in dimIds)
                {
                    sb.Append(id);
                    total++;
                    // total counts the ids appended so far, so the separator is left out after the
                    // last one.
                    if (total < dimIds.Length)
                    {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            sb.Append("memIds=[");
            if (memIds != null && memIds.Length != 0)
            {
                int total = 0;
                foreach (int id in memIds)
                {
                    sb.Append(id);
                    total++;
                    if (total < memIds.Length)
                    {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            sb.Append("readMemIds=[");
            if (readMemIds != null && readMemIds.Length != 0)
            {
                int total = 0;
                foreach (int id in readMemIds)
                {
                    sb.Append(id);
                    total++;
                    if (total < readMemIds.Length)
                    {
                        sb.Append(", ");
                    }
                }
            }
            // The last list has no closing semicolon, so the line ends with "]".
            sb.Append("]");
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);

            DataProtectionInfo.displayFMDPQ(dpq);
        }
    }

    public class LogWriteBackProvider : WriteBackProvider
    {
        /// <summary>
        /// Static, so the count is shared by every instance and carries over between write calls
        /// and batches.
        /// </summary>
        private static int _numWrites = 0;

        public LogWriteBackProvider()
            : base()
        {
         }

        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            // Any other information type gives null instead of a record.
            if (!(wbcinfo is WriteBackConsumerInformationLog))
            {
                return null;
            }
            WriteBackConsumerInformationLog wbcilog = (WriteBackConsumerInformationLog)wbcinfo;

            WriteBackDataLog wbdlog = new WriteBackDataLog();
            wbdlog.message = "cubeName: " + wbcilog.cubeCode + ", writeCrossing: " + wbcilog.writeCrossing.ToString() + ", value: " + wbcilog.message + ".";
            return wbdlog;
        }

        public override void completeWriteBackRecords(WriteBackConsumerInterface wbci, List<WriteBackData> records)
        {
            int currRec = 1;
            int numRecs = records.Count;
            // The foreach casts each record to WriteBackDataLog, so a record of another type
            // throws InvalidCastException. Numbering starts at 1, so a batch of three gets "(1 of
            // 3 total)" up to "(3 of 3 total)".
            foreach (WriteBackDataLog rec in records)
            {
                rec.message += " (" + currRec + " of " + numRecs + " total)";
                currRec++;
            }
        }

        public override void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records)
        {           
            foreach (WriteBackData rec in records)
            {
                WriteBackDataLog wbdlog = (WriteBackDataLog)rec;
                _numWrites++;
                // The counter is incremented before the test; if it stood at 3 before a batch of
                // four records, the second record reaches 5 and fails.
                if (_numWrites % 5 == 0)
                {
                    Global.DebugMessage("FAILED: " + wbdlog.message, Global.DebugMessageLevel.Info);
                    // Failures go to the handler, while successes below only set
                    // writeBackReturnCode on the record and are not passed to the handler here.
                    wbrh.processPostprocessingResult(CommonUtils.WriteBackReturn.FailedUnknown, rec);
                }
                else
                {
                    Global.DebugMessage("WRITTEN: " + wbdlog.message, Global.DebugMessageLevel.Info);
                    rec.writeBackReturnCode = CommonUtils.WriteBackReturn.Succeeded;
                }
            }
        }
    }
}
