#region

using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This whole class is neither fancy nor amazingly code literate. This was a first pass at getting Invisible Grid to build durring the 4.6 release.
    /// </summary>
    public class DataProviderUtils
    {
        #region Public Methods

        private static DataProviderUtils _instance;
        public static DataProviderUtils Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new DataProviderUtils();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Sorts the records for writeback by traversing the dimensions in order. It preserves the relative order of data within
        /// the dimensions. It assumes all records to be sorted have been obtained from one cube and that they are all fact records.
        /// </summary>
        /// <param name="records">The Record to Sort.</param>
        public static void setUpAndSortArray(ServerProviderInterface spi, WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records, out List<WriteBackData> finalWBDList, out WritebackDTO[] finalWBDTOArray, bool sort=true)
        {
            finalWBDList = null;
            finalWBDTOArray = null;

            // The DTOs are built before sorting because the server order request is assembled from
            // their dimension and member ids.
            List<WriteBackData> setUpRecords = new List<WriteBackData>(records.Count);
            WritebackDTO[] initialWBDTOArray = DataProviderUtils.setUpODCSTableWrite(wbpwci, wbrh, records, setUpRecords);

            if (sort == true)
            {
                // This list is filled in the order the server returns, or in input order when no
                // sort is needed.
                finalWBDList = new List<WriteBackData>(records.Count);
                finalWBDTOArray = DataProviderUtils.sortClientList(spi, initialWBDTOArray, setUpRecords, finalWBDList);
            }
            else
            {
                // Without sorting, the caller receives the records that got a DTO, in input order.
                finalWBDList = setUpRecords;
                finalWBDTOArray = initialWBDTOArray;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs through the client writeback data list, determines which ones should be sorted, gets the order in which they should be sorted from the
        /// ODCS, and then resorts the lists appropriately.
        /// </summary>
        private static WritebackDTO[] sortClientList(ServerProviderInterface spi, WritebackDTO[] initialWBDTOArray, List<WriteBackData> initialWBDList, List<WriteBackData> sortedWBDList)
        {
            //Determine which writebackDTOs need sorting
            PerfTimer sortTimer = new PerfTimer("{0} seconds was spent sorting the client writebackDTO list.");
            sortTimer.start();
            bool foundNeedingSort = false;

            foreach (WriteBackData wbd in initialWBDList)
            {
                if (wbd.sortRequired())
                {
                    foundNeedingSort = true;
                    break;
                }
            }

            // The server is asked for an order only when some record requires sorting and there
            // are at least two records. Otherwise the input order is kept.
            if (!foundNeedingSort || initialWBDTOArray.Length < 2)
            {
                sortedWBDList.AddRange(initialWBDList);
                return initialWBDTOArray;
            }

            // Cube and dimension ids come from the first DTO. This relies on all records sharing
            // one cube and the same dimension list.
            WritebackDTO aWBDTO = initialWBDTOArray[0];

            //Get the request ready.
            WritebackOrderRequest request = new WritebackOrderRequest();

            request.vcubeId = aWBDTO.VCube;
            request.dimensionIds = aWBDTO.dimensionIds;
            request.compressedMemberIds = new string[request.dimensionIds.Length];

            // Member ids are transposed into one array per dimension. For DTOs with member ids
            // [10,20] and [11,21], dimension 0 gets [10,11] and dimension 1 gets [20,21]. Each DTO
            // needs at least as many member ids as there are dimensions.
            int[][] member_ids_intlist_by_dim = new int[aWBDTO.dimensionIds.Length][];
            for (int i = 0; i < request.dimensionIds.Length; i++)
            {
                member_ids_intlist_by_dim[i] = new int[initialWBDTOArray.Length];
            }
            for (int i = 0; i < initialWBDTOArray.Length; i++)
            {
                WritebackDTO tempDTO = initialWBDTOArray[i];
                for (int j = 0; j < request.dimensionIds.Length; j++)
                {
                    member_ids_intlist_by_dim[j][i] = tempDTO.memberIds[j];
                }
            }
            for (int j = 0; j < request.dimensionIds.Length; j++)
            {
                // Position k in each compressed array belongs to the DTO at index k, so the
                // server's answer refers to DTO array indices.
                String member_ids_intlist_by_dimInString = CommonUtils.compressIntArrayToString(member_ids_intlist_by_dim[j], 0);
                request.compressedMemberIds[j] = member_ids_intlist_by_dimInString;
            }

            //Call the dll to get the sorted values
            getWritebackOrderRequest getWritebackOrderRequestByReques = new getWritebackOrderRequest();
            WritebackOrderRequest newRequest = new WritebackOrderRequest();
            newRequest = request;
            getWritebackOrderRequestByReques.request = newRequest;
            // The server returns a permutation: entry i is the index of the record to write in
            // position i.
            int[] sorted_order = spi.getODCS().getWritebackOrder(getWritebackOrderRequestByReques);

            //Apply the sorts
            WritebackDTO[] sortedWbdtos = new WritebackDTO[initialWBDTOArray.Length];
            WriteBackData[] sortedWBD = new WriteBackData[initialWBDTOArray.Length];
            // The same permutation is applied to DTOs and records so both outputs stay paired by
            // index. For example, order [2,0,1] moves the third record to the front.
            for (int i = 0; i < initialWBDTOArray.Length; i++)
            {
                sortedWbdtos[i] = initialWBDTOArray[sorted_order[i]];
                sortedWBD[i] = initialWBDList[sorted_order[i]];
            }
            sortedWBDList.AddRange(sortedWBD);
            sortTimer.end();
            sortTimer.display(Global.DebugMessageLevel.Info, 100L);
            return sortedWbdtos;
        }

        /// <summary>
        /// Given a list of WBDFact records, this functiona assembles them into an array of ODCS writebackDTO objects.
        /// </summary>
        /// <param name="wbpwci">The WriteBackProviderWriteConsumerInterface that we use to look up dimensions from the server.</param>
        /// <param name="wbrh">The WriteBackResponseHandler to pass back to user</param>
        /// <param name="initialWbdRecords">The client writeback data list we want to convert.</param>
        /// <param name="setUpRecords">Receives each record that got a DTO, in the order of the returned array.</param>
        /// <returns></returns>
        private static WritebackDTO[] setUpODCSTableWrite(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> initialWbdRecords, List<WriteBackData> setUpRecords)
        {
            List<WritebackDTO> records = new List<WritebackDTO>();

            // Every element must be a WriteBackDataODCSFact, because the foreach casts each one
            // and throws InvalidCastException otherwise.
            foreach (WriteBackDataODCSFact wbdRecord in initialWbdRecords)
            {
                List<int> dimensionIds = new List<int>();
                List<int> memberIds = new List<int>();
                List<int> readMemberIds = new List<int>();

                // Records whose dimension and member lists cannot be retrieved are left out of the
                // result and of setUpRecords, so both can be shorter than the input list.
                if (wbdRecord.retrieveDimMemberReadMemberLists(wbpwci, wbrh, out dimensionIds, out memberIds, out readMemberIds))
                {
                    WritebackDTO record = new WritebackDTO();

                    record.dimensionIds = dimensionIds.ToArray();
                    record.factSetId = wbdRecord.factSetId;
                    record.fmObjectId = wbdRecord.fmObjectId;
                    record.objectTypeName = wbdRecord.objectTypeName;
                    record.formulaFactSetId = wbdRecord.formulaFactSetId;
                    record.memberIds = memberIds.ToArray();
                    record.newValue = wbdRecord.odcsFactValue;
                    record.oldValue = wbdRecord.odcsFactOldValue;
                    record.readMemberIds = readMemberIds.ToArray();
                    record.VCube = wbdRecord.vCube;
                    record.calculatedFmObjectId = wbdRecord.calculatedFmObjectId;

                    records.Add(record);
                    setUpRecords.Add(wbdRecord);
                }
            }
            return records.ToArray();
        }
        #endregion Private Methods
    }
}
