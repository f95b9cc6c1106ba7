/*
 * Turns time-parent write-back records into one bulk allocate-across-time request to the FM Excel
 * service and reports a result for each record. createWriteBackRecord builds the time-parent
 * record from consumer information. The three-argument write hands a trace label, a debug message
 * and a progress title key to a wider overload. The four-argument write walks the sorted records
 * and sets the shared _applyVisibilityRules and _dpq fields from each one. It builds a request for
 * every record whose dimension lookup succeeds, sends them all in one call, and passes the return
 * codes with their matching records to processRcs. If anything throws after the first record is
 * reached, every record in the list gets an unknown-allocation error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class TimeParentDataProvider : AutoAllocTableDataProvider
    {
        public TimeParentDataProvider(ServerProviderInterface serverProvider)
            : base(serverProvider)
        {
        }

        /// <summary>
        /// Returns null for any consumer information that is not the time-parent kind, so callers
        /// must handle a null record.
        /// </summary>
        override public WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            if (wbcinfo is WriteBackConsumerInformationTimeParent)
            {
                WriteBackConsumerInformationTimeParent info = (WriteBackConsumerInformationTimeParent)wbcinfo;
                // Copies every field of the consumer information, including the time-parent
                // parameters, into the new record in constructor order.
                return new WriteBackDataTimeParent(info.writeCrossing, info.keyedInCrossing, info.cubeCode, info.tableId, info.parentCellImpacted, info.applyVisibilityRules, info.dependsOnSuppWriteback, info.oldValue, info.writeValue, info.dataProtectionInformation, info.dimsOffTable, info.timeParentParms);
            }
            else
            {
                return null;
            }
        }

        override public void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records)
        {
            // The first string is the action label used in trace messages, and the last is the key
            // of the progress title.
            write(wbpwci, wbrh, records, "time rollup allocation", "Reached time parent data provider.", "TimeRollUpProgressTitle");
        }

        /// <summary>
        /// Every record is cast to WriteBackDataTimeParent, so any other record type throws inside
        /// the try and marks the whole list as failed.
        /// </summary>
        override public void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> sortedRecords, string debugActionString)
        {
            //There is something wrong with the write information.
            string rc = Constants.ALLOCATE_ERROR_UNKNOWN;
            // Holds the record being handled so the catch can tell whether the loop started; it
            // stays null for an empty list, so no error results are reported then.
            WriteBackData currentRecord = null;

            try
            {
                List<AllocateAcrossTimeRequest> atrList = new List<AllocateAcrossTimeRequest>(sortedRecords.Count);
                List<WriteBackData> atrRecords = new List<WriteBackData>(sortedRecords.Count);
                WriteBackDataTimeParent wbdtp = null;
                
                foreach(WriteBackData record in sortedRecords)
                {
                    currentRecord = record;
                    wbdtp = (WriteBackDataTimeParent) record;

                    // These fields are overwritten by each record, so after the loop they hold the
                    // last record's values; each request copies them when it is built.
                    _applyVisibilityRules = wbdtp.applyVisibilityRules;
                    _dpq = wbdtp.dataProtectionInformation.convertToDPQ();

                    List<int> sourceDimensionIDs = null; //these are the dims off the table
                    List<int> sourceMemberIDs = null; //these are the members the dims are set to
                    List<int> mem_file_ids = null; //this is for the READ member protections

                    // A record that fails this lookup adds nothing to the batch and keeps the result
                    // the lookup gave it; atrRecords pairs each request with its record.
                    if (wbdtp.retrieveDimMemberReadMemberLists(wbpwci, wbrh, out sourceDimensionIDs, out sourceMemberIDs, out mem_file_ids))
                    {
                        //allocateAcrossTimeBulk - where int[] protectionQuery 
                        int[] defaultReadMemberIDs = wbdtp.resolveReadMembers(sourceDimensionIDs, mem_file_ids);

                        //now make request - they call it source dim ids and source mem ids
                        AllocateAcrossTimeRequest atr = new AllocateAcrossTimeRequest();
                        atr.appId = _appTypeStr;
                        atr.calculatedFmObjectID = wbdtp.calculatedFmObjectId;
                        atr.factSetID = wbdtp.factSetId;
                        atr.formulaFactSetID = wbdtp.formulaFactSetId;
                        // The spreading enums are sent as their integer codes.
                        atr.spreadingPattern = (int)wbdtp.timeParentParms.timeRollUpInformation.spreadPatternEnum;
                        atr.predefinedSpreadingPattern = (int)wbdtp.timeParentParms.timeRollUpInformation.predefinedPatternEnum;
                        atr.protectionQuery = _dpq;
                        atr.token = _entityTokenId;
                        atr.applyVisibilityRules = _applyVisibilityRules;
                        atr.sourceDimensionIDs = sourceDimensionIDs.ToArray();
                        atr.sourceMemberIDs = sourceMemberIDs.ToArray();
                        atr.defaultReadMemberIDs = defaultReadMemberIDs;
                        atr.proportionalSpreadAnalysisMemberID = wbdtp.timeParentParms.specifiedAnalysisMemberId;
                        atr.sourceValue = wbdtp.odcsFactValue; //value from ODCS
                        logAllocationParameters(atr.sourceDimensionIDs, atr.sourceMemberIDs, atr.defaultReadMemberIDs, atr.protectionQuery);

                        atrList.Add(atr);
                        atrRecords.Add(record);
                    }

                }

                //ensure both in sorted order, one should correspond to the other when its done.
                string[] rawrRCs = _serverProvider.getFMExcelService().allocateAcrossTimeBulk(atrList.ToArray());
                // Each return code is converted in order, and processRcs pairs index i with
                // atrRecords[i]; for example, records A, B and C where B's lookup fails give two
                // requests and two codes, for A and C.
                List<CommonUtils.WriteBackReturn> writeReturns = new List<CommonUtils.WriteBackReturn>(rawrRCs.Length);
                // The message produced by each conversion is discarded.
                string ignore;

                for (int i = 0; i < rawrRCs.Length; i++)
                {
                    writeReturns.Add(CommonUtils.getAllocationReturnCode(rawrRCs[i], out ignore));
                }

                processRcs(wbrh, writeReturns.ToArray(), atrRecords);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Exception thrown during " + debugActionString + ".", Global.DebugMessageLevel.Error);

                // After the catch, every record in the batch gets an error result.
                rc = Constants.ALLOCATE_ERROR_UNKNOWN;

                //this means we are returning unprocessed.
                if (currentRecord != null)
                {
                    string message = null;
                    // The unknown-error code is converted once, and that same return is applied to
                    // every record in the list, including records that were skipped or already
                    // sent.
                    CommonUtils.WriteBackReturn wbr = CommonUtils.getAllocationReturnCode(rc, out message);
                    foreach (WriteBackData record in sortedRecords)
                    {
                        processRcs(wbrh, wbr, record);
                    }
                }
            }
        }

    }
}
