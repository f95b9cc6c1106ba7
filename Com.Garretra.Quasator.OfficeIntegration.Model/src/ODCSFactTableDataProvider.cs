/*
 * Turns write-back requests for fact-table cells into batched cube write-back DTOs and sends them
 * on. write sorts the records and their DTOs into two parallel sequences, then passes them to
 * convertToBatchWritebackDTOArray, which groups adjacent crossings with equal keys into one
 * CubeWritebackDTO. It returns a dictionary from each group's index to its records, in crossing
 * order, so targetWrite can match results back to records. The converter uses the base class's
 * source-information helpers, which must be initialised once per group before that group's
 * crossings are added.
 */
using System;
using System.Collections.Generic;

using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ODCSFactTableDataProvider : ODCSDataProvider
    {
        public ODCSFactTableDataProvider(ServerProviderInterface spi)
            : base(spi)
        {
        }

        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            
            
            // Only fact-table consumer information yields a record; any other kind, including
            // null, gives null.
            if (wbcinfo as WriteBackConsumerInformationODCSFact != null)
            {
                WriteBackConsumerInformationODCSFact ODCSwbcinfo = (WriteBackConsumerInformationODCSFact)wbcinfo;
                return new WriteBackDataODCSFact(ODCSwbcinfo.writeCrossing, ODCSwbcinfo.keyedInCrossing, ODCSwbcinfo.cubeCode, ODCSwbcinfo.tableId, ODCSwbcinfo.parentCellImpacted, ODCSwbcinfo.dependsOnSuppWriteback, ODCSwbcinfo.writeValue, ODCSwbcinfo.oldValue);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Works in two passes over the same DTO sequence, with wbds[j] always matching wbDTOs[j].
        /// The first pass counts crossings per group, and the second fills each group's arrays in
        /// order. Adjacent equal keys share a group, so the input must already be sorted by key:
        /// keys A, A, B, A make three groups, not two.
        /// </summary>
        private CubeWritebackDTO[] convertToBatchWritebackDTOArray(WriteBackProviderWriteConsumerInterface wbpwci,
                                                                                    WritebackDTO[] wbDTOs, List<WriteBackData> wbds,
                                                                                    int currency, out SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict)
        {
           wbdRetCodeDict = new SortedDictionary<int, List<WriteBackData>>();
            string keyComp = "";

            CubeWritebackDTO singleElement = null;
            CubeWritebackDTO[] wDTO = null;
            bool excludeMembers = false;
            //figure out if excludemembers is enabled for any of the wbds
            foreach (WriteBackData wbd in wbds)
            {
                WriteBackDataODCSFact odcswbd = wbd as WriteBackDataODCSFact;
                // One record that asks for excluded members is enough to attach the context's
                // excluded members to every group.
                if (odcswbd != null && odcswbd.sendExcludedMembers)
                {
                    excludeMembers = true;
                    break;
                }
            }
            //take the excluded members from the write back context
            string excludedMembers = string.Empty;
            // Stays -1 and is never used when the context is missing, because excludedMembers then
            // stays empty.
            int excludeDimension = -1;
            if (excludeMembers)
            {
                WriteBackContextInterface wbci = wbpwci.getWriteBackContextInterface();
                if (wbci != null)
                {
                    excludedMembers = wbci.getExcludedMembers();
                    excludeDimension = wbci.getTargetDimensionId();
                }
            }
            List<CubeWritebackDTO> wDTOList = new List<CubeWritebackDTO>();
            int j = 0;
            int i = 0;
            foreach (WritebackDTO w in wbDTOs)
            {
                WritebackDTO singleDTO = (WritebackDTO)w;
                WriteBackDataODCSFact wbdODCS = (WriteBackDataODCSFact)wbds[j];
                // A new group starts each time the key differs from the key of the previous
                // crossing; keyComp starts empty so that the first crossing opens group 0.
                string curKey = getKey(singleDTO, wbdODCS);
                if (curKey.CompareTo(keyComp) != 0)
                {
                    singleElement = createSingleElement();
                    singleElement.calculatedFmObjectId = singleDTO.calculatedFmObjectId;
                    singleElement.dimensionIds = singleDTO.dimensionIds;
                    singleElement.factSetId = singleDTO.factSetId;
                    singleElement.fmObjectId = singleDTO.fmObjectId;
                    singleElement.objectTypeName = singleDTO.objectTypeName;
                    singleElement.formulaFactSetId = singleDTO.formulaFactSetId;
                    singleElement.crossingCount = 0;
                    singleElement.VCube = singleDTO.VCube;
                    singleElement.compressedExcludedMemberIds = new string[1];
                    singleElement.compressedExcludedMemberIds[0] = excludedMembers;
                    // With no excluded members the dimension list is empty; otherwise it holds the
                    // single target dimension that the one compressed string refers to.
                    if (excludedMembers.CompareTo(string.Empty) == 0)
                    {
                        singleElement.excludedDimensionIds = new int[0];
                    }
                    else
                    {
                        singleElement.excludedDimensionIds = new int[1];
                        singleElement.excludedDimensionIds[0] = excludeDimension;
                    }

                    wDTOList.Add(singleElement);
                    // reserve a slot; the list itself is created when the crossings are filled in.
                    wbdRetCodeDict.Add(i, null);
                    ++i;
                    keyComp = curKey;
                }

                // increment the crossing count
                ++singleElement.crossingCount;
                ++j;
            }

            // refetch the 1st crossing in the list
            int w1 = 0;
            singleElement = wDTOList[w1];
            // FM can have multipls of these requests so we must go through and split them out
            int[] currencyIds = null;
            int[][] memberIds = null;
            int[][] readMemberIds = null;
            int singleElementIdx = 0;
            j = 0;
            foreach (var w in wbDTOs)
            {
                // The check runs before the current crossing is stored, so a group is compressed
                // when the first crossing of the next group arrives. Example: counts 2 and 1
                // finish group 0 at the third DTO, and the last group is compressed after the
                // loop.
                if (singleElementIdx == singleElement.crossingCount)
                {
                    singleElement.compressedCurrencyIds = CommonUtils.compressIntArrayToString(currencyIds, 0, true);
                    compressSourceInfo(singleElement);

                    for (int iDim = 0; iDim < singleElement.dimensionIds.Length; iDim++)
                    {
                        singleElement.compressedMemberIds[iDim] = CommonUtils.compressIntArrayToString(memberIds[iDim],
                                0, true);
                        singleElement.compressedReadMemberIds[iDim] = CommonUtils.compressIntArrayToString(readMemberIds[iDim], 0, true);
                    }

                    ++w1;
                    singleElement = wDTOList[w1];
                    singleElementIdx = 0;
                } // previous fm entry all done

                // Per-group buffers are sized from the crossing count that the first pass found,
                // so each slot index stays below crossingCount.
                if (singleElementIdx == 0)
                {
                    // make a List w/ proper size.
                    wbdRetCodeDict[w1] = new List<WriteBackData>(singleElement.crossingCount);

                    // make new arrays for this ares object
                    currencyIds = new int[singleElement.crossingCount];

                    //Initialize source information array.
                    initSourceInformation(singleElement.crossingCount);

                    //Create a 2-D array for multi-dimensional Compressed MemberIds.
                    singleElement.compressedMemberIds = new string[singleElement.dimensionIds.Length];
                    singleElement.compressedReadMemberIds = new string[singleElement.dimensionIds.Length];
                    // The buffers are laid out as [dimension][crossing], the transpose of each
                    // DTO's per-crossing member arrays, so that each dimension compresses into one
                    // string.
                    memberIds = new int[singleElement.dimensionIds.Length][];
                    readMemberIds = new int[singleElement.dimensionIds.Length][];
                    for (int iDim = 0; iDim < singleElement.dimensionIds.Length; iDim++)
                    {
                        memberIds[iDim] = new int[singleElement.crossingCount];
                        readMemberIds[iDim] = new int[singleElement.crossingCount];
                    }

                    singleElement.newValues = new double[singleElement.crossingCount];
                    singleElement.oldValues = new double[singleElement.crossingCount];
                } // first element

                WritebackDTO singleDTO = (WritebackDTO)w;

                updateSourceInformation(wbds[j], singleDTO.dimensionIds, singleElementIdx, singleElement);
                // This is overwritten for each crossing, so the group keeps the tableId of its
                // last crossing, or an empty string if that record is not a fact-table record.
                singleElement.tableId = "";
                if (wbds[j] is WriteBackDataODCSFact)
                    singleElement.tableId = ((WriteBackDataODCSFact)(wbds[j])).tableId;

                // Every crossing in the batch gets the same currency, which write takes from the
                // first sorted record.
                currencyIds[singleElementIdx] = currency;
                for (int i1 = 0; i1 < singleDTO.dimensionIds.Length; i1++)
                {
                    memberIds[i1][singleElementIdx] = singleDTO.memberIds[i1];
                    readMemberIds[i1][singleElementIdx] = singleDTO.readMemberIds[i1];
                }
                singleElement.newValues[singleElementIdx] = singleDTO.newValue;
                singleElement.oldValues[singleElementIdx] = singleDTO.oldValue;
                // Records are added in crossing order, so position k in this list matches slot k
                // in the group's arrays.
                wbdRetCodeDict[w1].Add(wbds[j]);
                
                ++singleElementIdx;
                ++j;
            } // each crossing

            // superfluous if scalar value -- size is 1
            if (currencyIds != null && currencyIds.Length != 0)
            {
                singleElement.compressedCurrencyIds = CommonUtils.compressIntArrayToString(currencyIds, 0, true);
            }
            compressSourceInfo(singleElement);

            if (memberIds != null && memberIds.Length != 0 && readMemberIds != null && readMemberIds.Length != 0)
            {
                for (int i1 = 0; i1 < singleElement.dimensionIds.Length; i1++)
                {
                    singleElement.compressedMemberIds[i1] = CommonUtils.compressIntArrayToString(memberIds[i1],
                            0, true);
                    singleElement.compressedReadMemberIds[i1] = CommonUtils.compressIntArrayToString(readMemberIds[i1],
                            0, true);
                }
            }


            return wDTOList.ToArray();
            
        }
        /// <summary>
        /// Sorting comes first because the converter needs adjacent equal keys and records that
        /// stay in the same order as their DTOs.
        /// </summary>
        public override void write(WriteBackProviderWriteConsumerInterface wbpwci,
                            WriteBackResponseHandler wbrh, List<WriteBackData> records)
        {
            List<WriteBackData> sortedRecords = null;
            WritebackDTO[] sortedxt = null;
            CubeWritebackDTO[] dtos = null;
            DataProviderUtils.setUpAndSortArray(_spi, wbpwci, wbrh, records,
                       out sortedRecords, out sortedxt, true);

            SortedDictionary<int,List<WriteBackData>> wbdRetCodeDict = null;
            // The first sorted record supplies the currency and the roll-up flag for the whole
            // batch, so the remaining records' values for these are not read.
            WriteBackDataODCSFact wbdODCS = (WriteBackDataODCSFact)sortedRecords[0];
            int currency = wbdODCS.currency;
            dtos = convertToBatchWritebackDTOArray(wbpwci, sortedxt, sortedRecords, currency, out wbdRetCodeDict);
            // The group-index dictionary lets targetWrite map each group's result back to the
            // records that make it up.
            targetWrite(dtos, sortedRecords, wbdRetCodeDict, wbrh, wbpwci, wbdODCS.rollUpsAreWritable);
        }
    }
}
