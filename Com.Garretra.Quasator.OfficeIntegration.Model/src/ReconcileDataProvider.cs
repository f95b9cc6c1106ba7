/*
 * Sends reconcile writebacks to the server in batches. createWriteBackRecord copies reconcile
 * consumer information into WriteBackDataReconcile records, and write splits the incoming list
 * into runs by groupingId and sorts each run through DataProviderUtils.setUpAndSortArray. The
 * sorted records are then regrouped into batches whose neighbouring records share a table and an
 * allocation kind. Each batch yields one CubeWritebackDTO, one allocation request and one data
 * protection query at the same list index, plus its records stored under that index in a sorted
 * dictionary. All batches go out in one writebackAndReconcile call, and each per-crossing code is
 * paired back to its record by batch and position before processRcs runs.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using WritebackDTO = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Reconcile variant of the writeback provider; keeps the server provider for service access
    /// and the progress bar, and a resource manager for localized progress text.
    /// </summary>
    public class ReconcileDataProvider: WriteBackProvider
    {
        /// <summary>
        /// Supplies the FM Excel service and the progress bar wrapper, and is passed through to the
        /// sorting helper for each block.
        /// </summary>
        private ServerProviderInterface _serverProvider;
        /// <summary>
        /// Reads localized strings from the Translate resources of this assembly; used only for the
        /// progress dialog title and message.
        /// </summary>
        ResourceManager _rmt;
        public ReconcileDataProvider(ServerProviderInterface serverProvider)
        {
            _serverProvider = serverProvider;          
            // The base name must match the embedded resource's full name, otherwise GetString
            // throws MissingManifestResourceException at the first lookup.
            _rmt = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Builds a reconcile record from reconcile consumer information; any other information
        /// type yields null, which callers must allow for.
        /// </summary>
        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            if (wbcinfo is WriteBackConsumerInformationReconcile)
            {
                WriteBackConsumerInformationReconcile wbci = (WriteBackConsumerInformationReconcile)wbcinfo;
                return new WriteBackDataReconcile(
                    wbci.writeCrossing,
                    wbci.keyedInCrossing,
                    wbci.cubeCode,
                    wbci.tableId,
                    wbci.parentCellImpacted,
                    wbci.applyVisibilityRules,
                    wbci.dependsOnSuppWriteback,
                    wbci.oldValue,
                    wbci.writeValue,
                    wbci.autoAllocParms,
                    wbci.timeParentParms,
                    wbci.dataProtectionInformation,
                    wbci.dimsOffTable);
            }
            return null;
        }

        /// <summary>
        /// Reconcile records need no completion step, so this override leaves the list unchanged.
        /// </summary>
        public override void completeWriteBackRecords(WriteBackConsumerInterface wbci, List<WriteBackData> wbdList)
        {
            return;
        }

        /// <summary>
        /// Requires at least one record, since the first record's groupingId seeds the grouping
        /// loop. Steps run in a fixed order: split and sort, batch building, one server round trip,
        /// then result reporting.
        /// </summary>
        public override void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> initialRecordList)
        {
            Global.DebugMessage("Reached Reconcile data provider.", Global.DebugMessageLevel.Info);
            List<WriteBackData> sortedRecordsTempList = new List<WriteBackData>(initialRecordList.Count);
            List<WritebackDTO> wbdtoTempList = new List<WritebackDTO>(initialRecordList.Count);

            // commonParent tells whether the current block is a run of equal groupingIds (true) or
            // a run where each record differs from its predecessor (false); it is chosen whenever
            // the block holds a single record.
            bool commonParent = false;
            bool Looping = true;
            // start and subLength describe the current block as the half-open range [start, start
            // + subLength) of initialRecordList.
            int start = 0;
            int subLength = 0;
            // Holds the groupingId of the record at j from the previous pass, so each comparison
            // is between neighbours.
            int currentGroupingId;
            currentGroupingId = initialRecordList[0].groupingId;
            int j = 0;
            subLength = 1;

            // Sort and process "grouping" blocks
            while (Looping)
            {
                // Example with groupingIds A, A, B, C, C: j=1 sets common mode and grows the block
                // to 2; j=2 sees B and flushes [0,2); j=3 starts a differing block B, C; j=4 sees
                // C repeat, so the block shrinks to [2,3) holding only B, j steps back to 3, and
                // the final pass flushes [3,5) as a common block.
                j = j + 1;
                if (j > initialRecordList.Count - 1)  // Reach end of the list.
                {
                    // Flushes the last block in whatever mode it was built; a one-record list
                    // arrives here on the first pass and is flushed with commonParent false.
                    WriteBackData[] wbdSmallArray = initialRecordList.ToArray().subArray(start, subLength);
                    List<WriteBackData> WBDOR;
                    WritebackDTO[] WBDTO;
                    // The sorted records and DTOs come back in matching order and are appended
                    // together, so the two temp lists stay index-aligned for
                    // createGroupsOfWritebackRecords.
                    DataProviderUtils.setUpAndSortArray(_serverProvider, wbpwci, wbrh, wbdSmallArray.ToList<WriteBackData>(), out WBDOR, out WBDTO, commonParent);
                    sortedRecordsTempList.AddRange(WBDOR);
                    wbdtoTempList.AddRange(WBDTO);
                    break;
                }
                // The mode is decided only for a one-record block, from whether the next record
                // repeats its groupingId.
                if (subLength == 1)
                {
                    if (currentGroupingId == initialRecordList[j].groupingId)
                    {
                        commonParent = true;
                    }
                    else
                    {
                        commonParent = false;
                    }
                }

                if (commonParent && (currentGroupingId == initialRecordList[j].groupingId))
                {
                    subLength = subLength + 1;
                }
                else if (commonParent && (currentGroupingId != initialRecordList[j].groupingId))
                {
                    // A common run has ended: it is flushed and a new one-record block starts at
                    // j, whose mode is decided on the next pass.
                    WriteBackData[] wbdSmallArray = initialRecordList.ToArray().subArray(start, subLength);
                    List<WriteBackData> WBDOR;
                    WritebackDTO[] WBDTO;
                    DataProviderUtils.setUpAndSortArray(_serverProvider, wbpwci, wbrh, wbdSmallArray.ToList<WriteBackData>(), out WBDOR, out WBDTO, commonParent);
                    sortedRecordsTempList.AddRange(WBDOR);
                    wbdtoTempList.AddRange(WBDTO);
                    subLength = 1;
                    start = j;

                }
                else if (!commonParent && (currentGroupingId != initialRecordList[j].groupingId))
                {
                    // In a differing run every new id just extends the block.
                    subLength = subLength + 1;
                }
                else if (!commonParent && (currentGroupingId == initialRecordList[j].groupingId))
                {
                    // Record j repeats the id of record j-1, so j-1 opens a common run and is
                    // dropped from this block; subLength is at least 2 here, so at least one
                    // record is still flushed.
                    subLength = subLength - 1;
                    WriteBackData[] wbdSmallArray = initialRecordList.ToArray().subArray(start, subLength);
                    List<WriteBackData> WBDOR;
                    WritebackDTO[] WBDTO;
                    DataProviderUtils.setUpAndSortArray(_serverProvider, wbpwci, wbrh, wbdSmallArray.ToList<WriteBackData>(), out WBDOR, out WBDTO, commonParent);
                    sortedRecordsTempList.AddRange(WBDOR);
                    wbdtoTempList.AddRange(WBDTO);
                    subLength = 1;
                    j--; // The current record starts the next block.
                    start = j;
                }
                // After the step back this reloads the id of record j-1, so the next pass compares
                // the repeated pair again and enters common mode.
                currentGroupingId = initialRecordList[j].groupingId;
            }

            // These are only initial capacities; the lists grow by one entry per batch.
            int numTemp = 5;
            List<CubeWritebackDTO> batchWritebackDTOList = new List<CubeWritebackDTO>(numTemp);
            List<BasicAutoAllocationRequest> autoAllocReqList = new List<BasicAutoAllocationRequest>(numTemp);
            List<DataProtectionQuery> dataProtQueryList = new List<DataProtectionQuery>(numTemp);
            // Keyed by batch index 0..n-1, so batch i's records line up with element i of the
            // three parallel lists.
            SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict = new SortedDictionary<int, List<WriteBackData>>();
            // Fills the three lists and the dictionary in step, one entry per batch, from the
            // index-aligned sorted records and DTOs.
            createGroupsOfWritebackRecords(wbpwci, wbrh, sortedRecordsTempList, wbdtoTempList.ToArray(), batchWritebackDTOList, autoAllocReqList, dataProtQueryList, wbdRetCodeDict);

            List<CommonUtils.WriteBackReturn> sortedResultsTempList = new List<CommonUtils.WriteBackReturn>(sortedRecordsTempList.Count);
            List<WriteBackData> sortedreportedInCellRecordsTempList = new List<WriteBackData>(sortedRecordsTempList.Count);
            // Results and records are appended in pairs, so position n of both lists refers to the
            // same crossing when processRcs reads them.
            processGroupsOfRecords(wbpwci, wbrh, batchWritebackDTOList.ToArray(), autoAllocReqList.ToArray(), dataProtQueryList.ToArray(), wbdRetCodeDict, sortedResultsTempList, sortedreportedInCellRecordsTempList);
            processRcs(wbrh, sortedResultsTempList.ToArray(), sortedreportedInCellRecordsTempList);
        }

        /// <summary>
        /// Logs the allocation ids through the four-argument overload, then one line of weights;
        /// weights 3 and 7 give "Weights        : 3, 7, " with the trailing separator kept.
        /// </summary>
        private void logAllocationParameters(int[] dimIds, int[] memIds, int[] readMemIds, int[] weights, DataProtectionQuery dpq)
        {
            logAllocationParameters(dimIds, memIds, readMemIds, dpq);
            string message = "Weights        : ";
            foreach (int i in weights)
            {
                message = message + i + ", ";
            }
            Global.DebugMessage(message, Global.DebugMessageLevel.Info);
        }


        /// <summary>
        /// Returns a plain allocation request if there are no other special allocation parameters to consider,
        /// otherwise the request matching the special parameters of the record.
        /// </summary>
        /// <param name="wbdAlloc">The specific instance of the WBD_Allocation class, which is what this
        /// one extends, that we're dealing with.</param>
        /// <returns></returns>
        private BasicAutoAllocationRequest getAllocationRequestObject(WriteBackDataAllocation wbdAlloc)
        {
            // Weights take priority: a reconcile record with non-empty weights gets the weighted
            // request even if time roll-up is also enabled; only otherwise does an enabled time
            // roll-up give a spreading request, and every other record, reconcile or not, gets
            // this plain request.
            BasicAutoAllocationRequest workingObject = new BasicAutoAllocationRequest();
            if (wbdAlloc is WriteBackDataReconcile)
            {
                WriteBackDataReconcile wbdrec = (WriteBackDataReconcile)wbdAlloc;
                if (wbdrec.autoAllocParms != null &&
                    wbdrec.autoAllocParms.weights != null &&
                    wbdrec.autoAllocParms.weights.Length > 0)
                {
                    // The weights travel as one compressed string together with the weight cube
                    // id, not as an array.
                    return new AutoAllocationReconcileRequest()
                    {
                        weightVCubeId = wbdrec.autoAllocParms.weightVcubeId,
                        compressedWeights = CommonUtils.compressIntArrayToString(wbdrec.autoAllocParms.weights, 0)
                    };
                }
                if (wbdrec.timeParentParms != null &&
                    wbdrec.timeParentParms.timeRollUpInformation != null &&
                    wbdrec.timeParentParms.timeRollUpInformation.enabled)
                {
                    // The two pattern enums are sent as their underlying integer values, together
                    // with the analysis member used for proportional spreading.
                    return new AllocateAcrossTimeReconcileRequest()
                    {
                        spreadingPattern = (int)(wbdrec.timeParentParms.timeRollUpInformation.spreadPatternEnum),
                        predefinedSpreadingPattern = (int)(wbdrec.timeParentParms.timeRollUpInformation.predefinedPatternEnum),
                        proportionalSpreadAnalysisMemberID = wbdrec.timeParentParms.specifiedAnalysisMemberId
                    };
                }
            }
            return workingObject;
        }

        /// <summary>
        /// Sends all batches in one request and reads the answer by position: result ii belongs to
        /// batch ii, and code jj within it to record jj of that batch, in the order
        /// convertToBatchWritebackDTOArray stored them.
        /// </summary>
        private void processCubeWritebackDTOs(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, CubeWritebackDTO[] cubeWBDTOs, BasicAutoAllocationRequest[] autoAllocReqArray, DataProtectionQuery[] dataProtArray, SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict, List<CommonUtils.WriteBackReturn> wbrResultsList, List<WriteBackData> wbrRecords)
        {
            WriteBackContextInterface wbc = wbpwci.getWriteBackContextInterface();
            WritebackOptions woptions = new WritebackOptions();
            woptions.useRTOLAP = false; // We don't support reconcile against OLAP servers.
            // Roll-up writability is taken from the first record of batch 0 and applies to the
            // whole request; that record must be a WriteBackDataODCSFact or the cast throws
            // InvalidCastException.
            WriteBackDataODCSFact firstWBRec = (WriteBackDataODCSFact)(wbdRetCodeDict[0][0]);
            woptions.rollupWriteMembersUsed = firstWBRec.rollUpsAreWritable;
            FMExcelServiceInterface fmesice = _serverProvider.getFMExcelService();
            writebackAndReconcileRequest awreq = new writebackAndReconcileRequest();
            awreq.appId = wbc.getAppTypeStr();
            awreq.token = wbc.getEntityTokenId();
            awreq.dataProtectionQuery = dataProtArray;
            awreq.writebackData = cubeWBDTOs;
            awreq.opts = woptions;
            awreq.reconcileRequests = autoAllocReqArray;
            ExtendedWritebackResult[] resultArray = fmesice.writebackAndReconcile(awreq);
            int ii = 0;
            foreach (ExtendedWritebackResult ewbr in resultArray)
            {
                // Failure details are reported only when the service names both the dimensions and
                // the member ids of the failing cell, and they are tied to the cube and table of
                // the batch's first record.
                if (ewbr.hasError)
                {
                    if (ewbr.dimensionIds != null && ewbr.dimensionIds.Length > 0 &&
                        ewbr.failureCauseCellMemberIds != null && ewbr.failureCauseCellMemberIds.Length > 0)
                    {
                        WriteBackDataODCSFact wbd = (WriteBackDataODCSFact)(wbdRetCodeDict[ii][0]);
                        wbrh.addFailureCrossing(wbpwci.getCube(wbd.cubeCode), wbd.tableId, ewbr.dimensionIds, ewbr.failureCauseCellMemberIds);
                    }
                }
                // Runs for failed and successful batches alike: each code is paired with record jj
                // of batch ii and translated by ODCSDataProvider.getErrorCode.
                int jj = 0;
                foreach (int i in ewbr.results)
                {
                    wbrRecords.Add(wbdRetCodeDict[ii][jj]);
                    CommonUtils.WriteBackReturn wbr = ODCSDataProvider.getErrorCode(i, true);
                    wbrResultsList.Add(wbr);
                    jj++;
                }
                ii++;
            }
        }

        /// <summary>
        /// Builds one batch writeback DTO, one allocation request and one data protection query
        /// for a group of records and adds them to the given lists.
        /// </summary>
        private void convertToBatchWritebackDTOArray(WriteBackProviderWriteConsumerInterface wbpwci, WritebackDTO[] wbDTOs, WriteBackData[] wbds, List<CubeWritebackDTO> batchWritebackDTOList, List<BasicAutoAllocationRequest> autoAllocReqList, List<DataProtectionQuery> dataProtQueryList, List<WriteBackData> retCodeList)
        {
            CubeWritebackDTO tempFinalCWBDTO = null;

            // Excluded members are resolved once per batch if any record asks for them, and only
            // when a writeback context exists; otherwise the excluded string stays empty.
            bool resolveExcludedMembers = false;
            foreach (WriteBackData wbd in wbds)
            {
                if (wbd is WriteBackDataReconcile && ((WriteBackDataReconcile)wbd).sendExcludedMembers)
                {
                    resolveExcludedMembers = true;
                    break;
                }
            }
            string commaDelimitedExcludedMemberIds = String.Empty;
            int excludedDimensionId = -1;
            WriteBackContextInterface wbc = wbpwci.getWriteBackContextInterface();
            if (resolveExcludedMembers && wbc != null)
            {
                commaDelimitedExcludedMemberIds = wbc.getExcludedMembers();
                excludedDimensionId = wbc.getTargetDimensionId();
            }
            // Shared fields come from the first DTO and record; callers pass non-empty, equally
            // long, index-aligned arrays, and every record must be a WriteBackDataAllocation for
            // this cast.
            WritebackDTO WBDTOFirst = wbDTOs[0];
            WriteBackDataAllocation WBDFirst = (WriteBackDataAllocation)wbds[0];
            tempFinalCWBDTO = new CubeWritebackDTO();
            tempFinalCWBDTO.calculatedFmObjectId = WBDTOFirst.calculatedFmObjectId;
            tempFinalCWBDTO.dimensionIds = WBDTOFirst.dimensionIds;
            tempFinalCWBDTO.factSetId = WBDTOFirst.factSetId;
            tempFinalCWBDTO.fmObjectId = WBDTOFirst.fmObjectId;
            tempFinalCWBDTO.objectTypeName = WBDTOFirst.objectTypeName;
            tempFinalCWBDTO.formulaFactSetId = WBDTOFirst.formulaFactSetId;
            // Later code walks each batch's records by crossingCount, so it has to equal the
            // number of records added to retCodeList.
            tempFinalCWBDTO.crossingCount = wbds.Length;
            tempFinalCWBDTO.VCube = WBDTOFirst.VCube;
            // There is always one excluded-member string, even when empty; excludedDimensionIds
            // then has no entries, or one holding the target dimension.
            tempFinalCWBDTO.compressedExcludedMemberIds = new string[1];
            tempFinalCWBDTO.compressedExcludedMemberIds[0] = commaDelimitedExcludedMemberIds;
            if (commaDelimitedExcludedMemberIds.CompareTo(String.Empty) == 0)
            {
                tempFinalCWBDTO.excludedDimensionIds = new int[0];
            }
            else
            {
                tempFinalCWBDTO.excludedDimensionIds = new int[1];
                tempFinalCWBDTO.excludedDimensionIds[0] = excludedDimensionId;
            }
            batchWritebackDTOList.Add(tempFinalCWBDTO);

            // Read members are resolved from the first DTO only, and this single allocation
            // request covers the whole batch.
            int[] translatedReadMemberIds = WBDFirst.resolveReadMembers(WBDTOFirst.dimensionIds.ToList<int>(), WBDTOFirst.readMemberIds.ToList<int>());
            BasicAutoAllocationRequest autoAlloc = getAllocationRequestObject(WBDFirst);
            autoAlloc.readMemberIds = translatedReadMemberIds;
            // Form target and currency default to 0 when there is no writeback context.
            autoAlloc.formTargetDimensionId = 0;
            autoAlloc.formTargetMemberId = 0;
            autoAlloc.targetCurrencyMemberId = 0;
            if (wbc != null)
            {
                autoAlloc.formTargetDimensionId = wbc.getTargetDimensionId();
                autoAlloc.formTargetMemberId = wbc.getTargetMemberId();
                autoAlloc.targetCurrencyMemberId = wbc.getTargetCurrencyId();
            }
            autoAlloc.applyVisibilityRules = WBDFirst.applyVisibilityRules;
            autoAlloc.reallocateExistingSource = false;
            autoAllocReqList.Add(autoAlloc);

            // One data protection query per batch, from the first record, keeping
            // dataProtQueryList index-aligned with the batch list.
            dataProtQueryList.Add(WBDFirst.dataProtectionInformation.convertToDPQ());
            int[] currencyArray = null;
            int[][] dimMemArray = null, readMemArray = null;
            int k = 0, l = 0;
            // Builds one column per crossing: dimMemArray[h][k] is the member of dimension h in
            // crossing k. No DTO may have more dimensions than the first, because the arrays are
            // sized from it.
            foreach (WritebackDTO wbDTO in wbDTOs)
            {
                // Allocated on the first pass, sized by the batch length and the first DTO's
                // dimension count.
                if (k == 0)
                {
                    currencyArray = new int[wbds.Length];
                    tempFinalCWBDTO.compressedMemberIds = new string[tempFinalCWBDTO.dimensionIds.Length];
                    tempFinalCWBDTO.compressedReadMemberIds = new string[tempFinalCWBDTO.dimensionIds.Length];
                    dimMemArray = new int[tempFinalCWBDTO.dimensionIds.Length][];
                    readMemArray = new int[tempFinalCWBDTO.dimensionIds.Length][];
                    for (int hh = 0; hh < tempFinalCWBDTO.dimensionIds.Length; hh++)
                    {
                        dimMemArray[hh] = new int[wbds.Length];
                        readMemArray[hh] = new int[wbds.Length];
                    }
                    tempFinalCWBDTO.newValues = new double[wbds.Length];
                    tempFinalCWBDTO.oldValues = new double[wbds.Length];
                }
                WritebackDTO wbDTOLoc = (WritebackDTO)wbDTO;
                // Records are added in crossing order, which is how processCubeWritebackDTOs and
                // the error paths find the record for each result.
                retCodeList.Add(wbds[l]);
                // Overwritten on each pass, so the batch ends with the last record's table, or an
                // empty string if that record is not a WriteBackDataODCSFact.
                tempFinalCWBDTO.tableId = "";
                if (wbds[l] is WriteBackDataODCSFact)
                {
                    tempFinalCWBDTO.tableId = ((WriteBackDataODCSFact)(wbds[l])).tableId;
                }
                

                // Every crossing is sent with the first record's currency.
                currencyArray[k] = WBDFirst.currency;

                for (int h = 0; h < wbDTOLoc.dimensionIds.Length; h++)
                {
                    dimMemArray[h][k] = wbDTOLoc.memberIds[h];
                    readMemArray[h][k] = wbDTOLoc.readMemberIds[h];
                }
                tempFinalCWBDTO.newValues[k] = wbDTOLoc.newValue;
                tempFinalCWBDTO.oldValues[k] = wbDTOLoc.oldValue;

                k++;
                l++;
            }

            if (currencyArray != null && currencyArray.Length > 0)
            {
                // Each per-dimension row becomes one string; with two dimensions and three
                // crossings, compressedMemberIds holds two strings, each built from three member
                // ids.
                tempFinalCWBDTO.compressedCurrencyIds = CommonUtils.compressIntArrayToString(currencyArray, 0, true);
            }
            if (dimMemArray != null && dimMemArray.Length > 0 && readMemArray != null && readMemArray.Length > 0)
            {
                for (int hh = 0; hh < tempFinalCWBDTO.dimensionIds.Length; hh++)
                {
                    tempFinalCWBDTO.compressedMemberIds[hh] = CommonUtils.compressIntArrayToString(dimMemArray[hh], 0, true);
                    tempFinalCWBDTO.compressedReadMemberIds[hh] = CommonUtils.compressIntArrayToString(readMemArray[hh], 0, true);
                }
            }
        }

        /// <summary>
        /// True only when weights exist and are non-empty; the same test getAllocationRequestObject
        /// uses to pick the weighted request.
        /// </summary>
        private bool isReconcileAutoAllocation(WriteBackDataReconcile wbd)
        {
            if (wbd.autoAllocParms != null &&
                    wbd.autoAllocParms.weights != null &&
                    wbd.autoAllocParms.weights.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when time roll-up information exists and is enabled; the same test that
        /// selects the spreading request.
        /// </summary>
        private bool isReconcileWritableTimeRollUp(WriteBackDataReconcile wbd)
        {
            if (wbd.timeParentParms != null &&
                        wbd.timeParentParms.timeRollUpInformation != null &&
                        wbd.timeParentParms.timeRollUpInformation.enabled)
            {
                return true;
            }
            return false;
        }
    

        /// <summary>
        /// Decides whether newWBD may join oldWBD's batch: both must be reconcile records on the
        /// same table with the same allocation kind. Non-reconcile records never match, so each
        /// forms its own batch. Two plain records on table T match; a weighted and a plain record
        /// on T do not.
        /// </summary>
        private bool matchingGroupWBD(WriteBackData oldWBD, WriteBackData newWBD)
        {
            if (!(oldWBD is WriteBackDataReconcile) && !(newWBD is WriteBackDataReconcile))
            {
                return false;
            }
            if ((oldWBD is WriteBackDataReconcile && !(newWBD is WriteBackDataReconcile)) ||
                (newWBD is WriteBackDataReconcile && !(oldWBD is WriteBackDataReconcile)))
            {
                return false;
            }

            WriteBackDataReconcile oldWBDR = (WriteBackDataReconcile)oldWBD;
            WriteBackDataReconcile newWBDR = (WriteBackDataReconcile)newWBD;

            // Different tables always split a batch, since a batch carries a single tableId.
            if (oldWBDR.tableId.CompareTo(newWBDR.tableId) != 0)
            {
                return false;
            }

            // A record with both weights and enabled time roll-up matches another weighted record
            // through this first test.
            if (isReconcileAutoAllocation(oldWBDR) && isReconcileAutoAllocation(newWBDR))
            {
                return true;
            }
            if (isReconcileWritableTimeRollUp(oldWBDR) && isReconcileWritableTimeRollUp(newWBDR))
            {
                return true;
            }

            // Plain records with neither weights nor time roll-up group together.
            if (!isReconcileAutoAllocation(oldWBDR) && !isReconcileAutoAllocation(newWBDR) &&
                !isReconcileWritableTimeRollUp(oldWBDR) && !isReconcileWritableTimeRollUp(newWBDR))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if there is at least 1 record to perform a write back to.
        /// </summary>
        private bool createGroupsOfWritebackRecords(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> wbdList, WritebackDTO[] wbdtoArray, List<CubeWritebackDTO> cwbdtoList, List<BasicAutoAllocationRequest> aarList, List<DataProtectionQuery> dpqList, SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict)
        {
            // Returns false without adding anything when either input is null or empty or their
            // lengths differ, since records and DTOs are paired by index.
            if (wbdList == null || wbdList.Count <= 0 || wbdtoArray == null || wbdtoArray.Length <= 0)
            {
                return false;
            }
            if (wbdList.Count != wbdtoArray.Length)
            {
                return false;
            }

            // numGroupings is the key of the next batch; start marks where that batch begins in
            // wbdList.
            int numGroupings = 0;
            int start = 0;
            int inc = 0;

            // Each record is compared only with its predecessor, so a batch is a run of
            // neighbouring matches; plain, plain, weighted, plain on one table gives batches
            // [0,2), [2,3) and [3,4) under keys 0, 1 and 2.
            WriteBackData prevRec = wbdList[inc];
            WriteBackData currRec = null;

            bool iterating = true;
            while (iterating)
            {
                inc++;
                if (inc > wbdList.Count - 1)  // We've reached the end of this list.
                {
                    // Final batch: the range [start, inc) where inc equals the list count.
                    List<WriteBackData> tempWBD = new List<WriteBackData>();
                    // SortedDictionary.Add throws ArgumentException on a duplicate key, so
                    // wbdRetCodeDict must be empty on entry.
                    wbdRetCodeDict.Add(numGroupings, tempWBD);
                    WritebackDTO[] wbdtoSubset = wbdtoArray.subArray(start, inc - start);
                    WriteBackData[] wbdSubset = wbdList.ToArray().subArray(start, inc - start);
                    // The conversion fills tempWBD, the same list already stored in the
                    // dictionary, so the dictionary sees the batch's records.
                    convertToBatchWritebackDTOArray(wbpwci, wbdtoSubset, wbdSubset, cwbdtoList, aarList, dpqList, tempWBD);
                    break;
                }
                currRec = wbdList[inc];
                if (!matchingGroupWBD(prevRec, currRec))
                {
                    List<WriteBackData> tempWBD = new List<WriteBackData>();
                    wbdRetCodeDict.Add(numGroupings, tempWBD);
                    WritebackDTO[] wbdtoSubset = wbdtoArray.subArray(start, inc - start);
                    WriteBackData[] wbdSubset = wbdList.ToArray().subArray(start, inc - start);
                    convertToBatchWritebackDTOArray(wbpwci, wbdtoSubset, wbdSubset, cwbdtoList, aarList, dpqList, tempWBD);
                    // The mismatching record opens the next batch.
                    start = inc;
                    numGroupings++;
                }
                prevRec = currRec;
            }
            return true;
        }

        /// <summary>
        /// Process a pre-processed set of records.  When we're done, the results list should
        /// contain a return code for each crossing in this set, and the records list the
        /// matching record for each of those return codes.
        /// </summary>
        private void processGroupsOfRecords(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, CubeWritebackDTO[] cubeWBDTOs, BasicAutoAllocationRequest[] aarArray, DataProtectionQuery[] dpqArray, SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict, List<CommonUtils.WriteBackReturn> wbrResultsList, List<WriteBackData> wbrRecords)
        {
            // Totals crossings across batches and gathers distinct non-empty table ids, which are
            // handed to the data protection setup.
            int numOfRecords = 0;
            List<string> tableIds = new List<string>();
            foreach (CubeWritebackDTO cwbdto in cubeWBDTOs)
            {
                if (cwbdto.tableId != null && cwbdto.tableId.Length > 0 && !tableIds.Contains(cwbdto.tableId))
                {
                    tableIds.Add(cwbdto.tableId);
                }
                numOfRecords += cwbdto.crossingCount;
            }

            ProgressBarWrapperIterface wrapper = _serverProvider.getProgressBarWrapper();
            try
            {
                string title = _rmt.GetString("ReconcileProgressTitle");
                string message = _rmt.GetString("GenericProgressMessage");

                // Marquee style shows activity without a measurable position while the single
                // server call runs.
                wrapper.StartAndShow(5, ProgressBarStyle.Marquee, 0, title, message);

                // Did we detect an error earlier?
                if (!wbpwci.setDataProtectionInfoInMidtierIfNeeded(tableIds) || cubeWBDTOs.Length != aarArray.Length || cubeWBDTOs.Length != dpqArray.Length)
                {
                    // Every crossing of every batch gets the code from getErrorCode(5, false), so
                    // processRcs still receives a record and a code for each.
                    for (int i = 0; i < cubeWBDTOs.Length; i++)
                    {
                        for (int j = 0; j < cubeWBDTOs[i].crossingCount; j++)
                        {
                            wbrRecords.Add(wbdRetCodeDict[i][j]);
                            wbrResultsList.Add(ODCSDataProvider.getErrorCode(5, false));
                        }
                    }
                    // Returning here still runs the finally block, which closes the progress bar.
                    return;
                }

                processCubeWritebackDTOs(wbpwci, wbrh, cubeWBDTOs, aarArray, dpqArray, wbdRetCodeDict, wbrResultsList, wbrRecords);
            }
            catch (Exception e)
            {
                // Any exception, including one from the server call, marks every crossing of every
                // batch as FailedBadParams.
                Global.TraceException(e, "Reconcile Writeback Exception", Global.DebugMessageLevel.Error);
                for (int j = 0; j < cubeWBDTOs.Length; j++)
                {
                    for (int k = 0; k < cubeWBDTOs[j].crossingCount; k++)
                    {
                        wbrRecords.Add(wbdRetCodeDict[j][k]);
                        wbrResultsList.Add(CommonUtils.WriteBackReturn.FailedBadParams);
                    }
                }
            }
            finally
            {
                // Runs on every path: success, early return or exception.
                wrapper.StopAndClose();
            }
        }

    }
}
