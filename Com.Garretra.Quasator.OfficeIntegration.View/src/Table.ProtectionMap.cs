/*
 * Reads per-cell data-protection bits from the server into a ProtectionMap, and marks cells that
 * carry comments in a DataChunk. getProtectionMap first splits the slice with
 * carveUpSliceDescriptor so that each getCellMetadata request stays near a cell-count threshold.
 * It then turns each returned flat index into a row and column, offsetting by the sizes of earlier
 * slices from getSliceSize. The collected rows either go to a CellMetadataCache or are written
 * into the map. refreshCommentsDataChunk reads the table's protection map, or builds one, to
 * decide whether the comment query must carry a visibility filter, then sets a bit on every cell
 * that holds a comment.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using AxisDescriptor = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.AxisDescriptor;
using CellMetadataResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.CellMetadataResponse;
using DataProtectionQuery = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DataProtectionQuery;
using SliceDescriptor = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SliceDescriptor;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Builds the protection map from the server based on the current
        /// query and table information. Data protection bits will be read into this
        /// protection map.
        /// </summary>
        private ProtectionMap getProtectionMap(SliceDescriptor sliceDescriptor, DataProtectionInfo dpi, CellMetadataCache cellMetadataCache = null, bool cacheRatherThanSetBitsInMap = false)
        {
            // Caching happens only when the caller asks for it and a cache exists and reports
            // itself enabled; in every other case the bits are written straight into the returned
            // map.
            bool doCache = cacheRatherThanSetBitsInMap && cellMetadataCache != null && cellMetadataCache.isEnabled();
            // Sparse store keyed by absolute row number. Only rows that have at least one returned
            // cell get an entry, and each entry holds one int per column.
            Dictionary<int, CellMetadataCache.ModelSliceRow> keyToRowInfo = new Dictionary<int, CellMetadataCache.ModelSliceRow>();
            // The map is sized from the whole, uncarved descriptor, so row numbers worked out from
            // any carved slice index into this one map.
            ProtectionMap protectionMapLocal = new ProtectionMap(sliceDescriptor.rows.numTuples, sliceDescriptor.columns.numTuples, getQuery(), doCache);
            ServerProviderInterface serverProvider = book.serverProvider;
            int columnCount = protectionMapLocal.columns;

            // Estimated cells per server request, given as the threshold for
            // carveUpSliceDescriptor.
            int maxSliceSize = 5000000;

            // If carving throws, this holds only the original descriptor, so the loop below makes
            // a single request.
            SliceDescriptor[] sds = carveUpSliceDescriptor(sliceDescriptor, maxSliceSize);

            // Cell offset of the current slice's first cell within the whole slice; flat indices
            // returned for a slice are relative to that slice.
            int runningCellCount = 0;
            //loop over the carved up slice descriptors
            for (int sliceCounter = 0; sliceCounter < sds.Length; sliceCounter++)
            {
                // Called again for every slice, before the request is built from dpi.
                SliceDescriptor sd = sds[sliceCounter];
                // Always check this to make sure we aren't doing an ARM query, before we initialize the DataProtectionQuery.
                book.setDataProtectionInfoInMidtierOnAllTablesIfNeeded();

                PerfTimer pt = new PerfTimer(String.Concat("Table ", name, " spent {0} seconds in getCellMetadata."));
                pt.start();

                getCellMetadataRequest request = new getCellMetadataRequest();
                // The bit mask from dpi goes in as the query options, and its converted query goes
                // in as the protection filter; the same dpi is used for every slice.
                request.queryOptions = dpi.bitMask;
                request.dataProtectionQuery = dpi.convertToODCSDPQ();
                request.sliceDescriptor = sd;

                // Blocking server call; the PerfTimer around it measures only this request.
                CellMetadataResponse cmdResponse = serverProvider.getODCS().getCellMetadata(request).response;

                pt.end();
                pt.display(Global.DebugMessageLevel.Dev, 100);

                // A slice with no flat indices adds nothing, not even its counters, but its size
                // still moves runningCellCount on below.
                if (cmdResponse != null && cmdResponse.flatIndices != null && cmdResponse.flatIndices.Length > 0)
                {
                    // Summary counts from each slice's response are summed into the map.
                    protectionMapLocal.numHidden += cmdResponse.hiddenCellCount;
                    protectionMapLocal.numProtected += cmdResponse.protectedCellCount;
                    protectionMapLocal.numFormHeld += cmdResponse.heldFormCellCount;
                    protectionMapLocal.numFormsetHeld += cmdResponse.heldFormSetCellCount;
                    protectionMapLocal.numFormProtection += cmdResponse.protectedFormLevelCount;

                    for (int i = 0; i < cmdResponse.flatIndices.Length; i++)
                    {
                        // Row-major decode. For example, with columnCount 4, runningCellCount 8
                        // and a flat index of 5, the offset is 13, giving row 3 and column 1.
                        int offsetNumber = runningCellCount + cmdResponse.flatIndices[i];
                        int rowNumber = offsetNumber / columnCount;
                        int columnNumber = offsetNumber % columnCount;

                        //sets the storage for the single row.
                        CellMetadataCache.ModelSliceRow rowInfo;
                        // The first hit on a row allocates a zeroed row of columnCount ints;
                        // columns the server did not return stay 0.
                        if (!keyToRowInfo.TryGetValue(rowNumber, out rowInfo))
                        {
                            rowInfo = new CellMetadataCache.ProtectionMapRow(new int[columnCount]);
                            keyToRowInfo.Add(rowNumber, rowInfo);
                        }
                        //does the work of merging the bits into the single row.
                        if (rowInfo is CellMetadataCache.ProtectionMapRow)
                        {
                            ((rowInfo as CellMetadataCache.ProtectionMapRow).protectionBits)[columnNumber] = cmdResponse.protectionBits[i];
                        }
                    }
                }
                // Only slices that have a following slice move the offset on, since nothing is
                // decoded after the last one.
                if (sliceCounter < sds.Length - 1)
                {
                    runningCellCount += getSliceSize(sd);
                }
            }

            // In cache mode the bits are handed to the cache keyed by the full descriptor and are
            // not set on the returned map, which then carries only the counters.
            if (doCache)
            {
                cellMetadataCache.cacheRows(sliceDescriptor, keyToRowInfo);
            }
            else
            {
                // Copies each collected row into the map. Rows that got no entry are not set here.
                foreach (KeyValuePair<int, CellMetadataCache.ModelSliceRow> entry in keyToRowInfo)
                {
                    if (entry.Value is CellMetadataCache.ProtectionMapRow)
                    {
                        CellMetadataCache.ProtectionMapRow rowInfo = entry.Value as CellMetadataCache.ProtectionMapRow;
                        protectionMapLocal.setRow(entry.Key, rowInfo.protectionBits);
                    }
                }
            }
            return protectionMapLocal;
        }

        protected virtual DataProtectionInfo getProtectionInfo() {
            // -1 is passed as the visibility mask, and the resulting info is displayed before it
            // is returned.
            DataProtectionInfo dpi = getProtectionInformation(-1);
            dpi.displayProtectionInformation(true);
            return dpi;
        }

        /// <summary>
        /// Splits a descriptor's row axis into consecutive runs so that each run's estimated size,
        /// unique row tuples times unique column tuples, stays near scopeThreshold. Columns,
        /// slicers and read and write defaults are shared unchanged by every piece. Any exception
        /// makes it return just the original descriptor. If the first row dimension has no members,
        /// the result is empty.
        /// </summary>
        private SliceDescriptor[] carveUpSliceDescriptor(SliceDescriptor sd, int scopeThreshold)
        {
            List<SliceDescriptor> sds = new List<SliceDescriptor>();
            try
            {
                int onDemandVcubeId = sd.vcubeId;
                AxisDescriptor odColumns = sd.columns;
                AxisDescriptor odSlicers = sd.slicers;
                AxisDescriptor odWriteDefaults = sd.writeDefaults;
                AxisDescriptor odReadDefaults = sd.readDefaults;

                //figure out multiplier for columns
                int columnTuplesCount = 1;
                // The column multiplier is the product of the count of distinct non-zero member
                // ids in each column dimension. A dimension with none is skipped rather than
                // multiplying by zero. For example, 10 and 50 distinct ids give 500.
                for (int i = 0; i < odColumns.dimTypeIds.Length; i++)
                {
                    int[] decompressedMemberIds = CommonUtils.uncompressStringToIntArray(odColumns.compressedMemberIds[i]);
                    //now calcuate how many unique tuples there are in the column arrays.
                    Dictionary<int, bool> uniqueMemberIds = new Dictionary<int, bool>();
                    int numUniqueMemberIds = 0;
                    for (int dmidCounter = 0; dmidCounter < decompressedMemberIds.Length; dmidCounter++)
                    {
                        int memberId = decompressedMemberIds[dmidCounter];
                        // 0 is not counted as a member id, so it adds nothing to the tuple counts.
                        if (memberId != 0 && !uniqueMemberIds.ContainsKey(memberId))
                        {
                            uniqueMemberIds.Add(memberId, true);
                            numUniqueMemberIds++;
                        }
                    }
                    if (numUniqueMemberIds > 0) {
                        columnTuplesCount *= numUniqueMemberIds;
                    }
                }

                //create a 2d array of rows to do the work with.
                int[][] rows = new int[sd.rows.dimTypeIds.Length][];
                // Every row dimension is decompressed up front. The walk below indexes them all by
                // the first dimension's positions, so they are treated as parallel arrays of the
                // same length.
                for (int i = 0; i < sd.rows.dimTypeIds.Length; i++)
                {
                    int[] decompressedMemberIds = CommonUtils.uncompressStringToIntArray(sd.rows.compressedMemberIds[i]);
                    rows[i] = new int[decompressedMemberIds.Length];
                    decompressedMemberIds.CopyTo(rows[i], 0);
                }
                //datastructure for stepping through the rows. This is a simple iteration per row.
                int[] rowsTuplesCount = new int[rows.Length]; //count of tuples up to the current iteration.
                // Distinct non-zero ids seen per row dimension in the run being built; cleared
                // whenever a piece is emitted.
                Dictionary<int, bool>[] rowsUniqueMemberIds = new Dictionary<int, bool>[rows.Length];
                // All ids, zeros and repeats included, for each row dimension in the current run,
                // in their original order.
                List<int>[] rowsCurrentTuples = new List<int>[rows.Length];
                for (int i = 0; i < rows.Length; i ++)
                {
                    rowsUniqueMemberIds[i] = new Dictionary<int, bool>();
                    rowsCurrentTuples[i] = new List<int>();
                }

                // Each step adds one position from every row dimension to the current run and then
                // checks the estimated size.
                for (int row1Index = 0; row1Index < rows[0].Length; row1Index++)
                {
                    for (int rowsIndex = 0; rowsIndex < rows.Length; rowsIndex++)
                    {
                        int memberId = rows[rowsIndex][row1Index];
                        rowsCurrentTuples[rowsIndex].Add(memberId);
                        if (memberId != 0 && !rowsUniqueMemberIds[rowsIndex].ContainsKey(memberId))
                        {
                            rowsUniqueMemberIds[rowsIndex].Add(memberId, true);
                            rowsTuplesCount[rowsIndex]++;
                        }
                    }
                    // Product of the distinct counts per row dimension, skipping dimensions with
                    // none. For example, counts of 3 and 0 give 3.
                    int numQueryTuples = 1;
                    for (int rowsTCIndex = 0; rowsTCIndex < rowsTuplesCount.Length; rowsTCIndex++)
                    {
                        if (rowsTuplesCount[rowsTCIndex] > 0)
                        {
                            numQueryTuples *= rowsTuplesCount[rowsTCIndex];
                        }
                    }
                    // The position that pushes the estimate over the threshold is kept in the
                    // current piece, so a piece can go slightly over. For example, with one row
                    // dimension and a column multiplier of 1000, the piece is cut at 5001 distinct
                    // rows, since 5,001,000 is greater than 5,000,000. The final position always
                    // closes the last piece.
                    if(numQueryTuples * columnTuplesCount > scopeThreshold || row1Index == rows[0].Length - 1)
                    {
                        //create  a new sd and add it to the list.
                        SliceDescriptor newSD = new SliceDescriptor();
                        newSD.vcubeId = onDemandVcubeId;
                        newSD.columns = odColumns;
                        newSD.slicers = odSlicers;
                        newSD.writeDefaults = odWriteDefaults;
                        newSD.readDefaults = odReadDefaults;
                        newSD.rows = new AxisDescriptor();
                        // One compressed string per row dimension, built from the run's ids.
                        newSD.rows.compressedMemberIds = new string[rows.Length];
                        for (int rowsIndex = 0; rowsIndex < rows.Length; rowsIndex++)
                        {
                            int tuplesIncrement = 0;
                            bool sort = true;
                            // The first row dimension is compressed with sort false and the others
                            // with sort true.
                            if (rowsIndex == 0)
                            {
                                sort = false;
                            }
                            // Only the last row dimension is compressed with a tuples increment of
                            // 1; the others get 0.
                            if (rowsIndex == rows.Length - 1)
                            {
                                tuplesIncrement = 1;
                            }
                            newSD.rows.compressedMemberIds[rowsIndex] = CommonUtils.compressIntArrayToString(rowsCurrentTuples[rowsIndex].ToArray(), tuplesIncrement, sort);
                        }

                        newSD.rows.dimTypeIds = new int[rows.Length];
                        sd.rows.dimTypeIds.CopyTo(newSD.rows.dimTypeIds, 0);

                        sds.Add(newSD);

                        //reset the data structures to zero.
                        rowsTuplesCount = new int[rows.Length];
                        // The lists and dictionaries are cleared in place and reused, while the
                        // counts array is replaced with a new one.
                        for (int rowsIndex = 0; rowsIndex < rows.Length; rowsIndex++)
                        {
                            rowsUniqueMemberIds[rowsIndex].Clear();
                            rowsCurrentTuples[rowsIndex].Clear();
                        }
                    }
                }
                
                Global.DebugMessage("Table::carveUpSliceDescriptor produced " + sds.Count + " SliceDescriptor to meet the protection map multiplier threshold of " + scopeThreshold + ".", Global.DebugMessageLevel.Dev);
            }
            catch (Exception)
            {
                // Any partial pieces are thrown away, so the caller gets either a complete split
                // or the untouched original.
                sds.Clear();
                sds.Add(sd);
                Global.DebugMessage("Table::carveUpSliceDescriptor encountered an error, returning the original SliceDescriptor.", Global.DebugMessageLevel.Error);
            }
            return sds.ToArray();
        }

        /// <summary>
        /// Size of one carved slice: the length of the first row dimension's id array times the
        /// first column dimension's id array. Zeros and repeats are counted as well.
        /// getProtectionMap uses it to offset the next slice's flat indices.
        /// </summary>
        private int getSliceSize(SliceDescriptor sd)
        {
            int[] decompressedRowIds = CommonUtils.uncompressStringToIntArray(sd.rows.compressedMemberIds[0]);
            int[] decompressedColumnIds = CommonUtils.uncompressStringToIntArray(sd.columns.compressedMemberIds[0]);
            return decompressedRowIds.Length * decompressedColumnIds.Length;
        }

        /// <summary>
        /// Reads comment cell information in the given DataChunk.
        /// </summary>
        /// <param name="rows">The number of rows in this chunk</param>
        /// <param name="columns">The number of columns in chunk</param>
        /// <param name="q">The query object to be used to build this chunk</param>
        /// <param name="dc">The DataChunk object to be filled</param>
        private void refreshCommentsDataChunk(int rows, int columns, Query q, DataChunk dc)
        {

            PerfTimer totalPerf = new PerfTimer("{0} seconds to retrieve comment crossings from server");

            PerfTimer readCompleteCrossingsPerf = new PerfTimer("{0} seconds to get read complete crossings for comments");

            // The map from comment id to crossing is rebuilt from scratch on every refresh.
            _commentID_crossingDict.Clear();

            CellCommentCrossingsDTO cellCommentCrossingsDTO;

            DataChunkCoordinate tempDataChunkCoordinate = new DataChunkCoordinate(0, 0);
            // The crossing list is built from the query coordinate for data-chunk position (0, 0)
            // in comment-crossing mode.
            TupleHM[] tupleList = q.getCrossing(
                    tempDataChunkCoordinate.toQueryCoordinate(this),
                    Constants.commentCrossingQueryMode, 
                    false);

            totalPerf.start();

            DataProtectionQuery dpq = null;

            // Check mode only: builds a fresh map through the getProtectionMap(bool, …) overload,
            // compares it with the stored _protectionMap and logs whether they match, without
            // changing either.
            if (Global.bTableCubeQuery)
            {
                Global.DebugMessage("refreshCommentsData ProtectionMap and Table's ProtectionMap do " + ((getProtectionMap(false, null).equals(_protectionMap)) ? "" : "NOT ") + "match.", Global.DebugMessageLevel.Dev);
            }
            // The stored map is preferred; a new one is built only when none is held.
            ProtectionMap pm = _protectionMap;
            if (pm == null)
            {
                pm = getProtectionMap(true, null);
            }
            // A visibility filter is sent with the comment query only when the map reports a
            // visibility rule; otherwise dpq stays null.
            if (pm.visibilityRuleExists())
            {
                int visibleMask = getQueryVisibilityRulesBitMask();
                dpq = getProtectionInformation(visibleMask).convertToDPQ();
            }
            cellCommentCrossingsDTO = cellCommentManager.getCellCommentQueryCrossings(tupleList, dpq);

            Global.DebugMessage("commentsBuildDataChunk " + this.name, Global.DebugMessageLevel.Dev);

            totalPerf.end();

            // A null DTO or an empty index string leaves the chunk unchanged. In that case only
            // the total timer has run, and it is not displayed.
            if (cellCommentCrossingsDTO != null && !string.IsNullOrEmpty(cellCommentCrossingsDTO.flatCubeIndicesWithCommentsString))
            {
                readCompleteCrossingsPerf.start();
                cellCommentCrossingsDTO.flatCubeIndicesWithComments = CommonUtils.uncompressStringToIntArray(cellCommentCrossingsDTO.flatCubeIndicesWithCommentsString, cellCommentCrossingsDTO.numberOfComments);
                cellCommentCrossingsDTO.commentIDs = CommonUtils.uncompressStringToIntArray(cellCommentCrossingsDTO.commentIDsString, cellCommentCrossingsDTO.numberOfComments);

                // Indices and ids are matched by position, so a length mismatch stops the method
                // before any bits are set.
                if (cellCommentCrossingsDTO.commentIDs.Length != cellCommentCrossingsDTO.flatCubeIndicesWithComments.Length)
                {
                    Global.DebugMessage(" commentsBuildDataChunk: CommentIDs length and FlatCubeIndices do not match", Global.DebugMessageLevel.Dev);
                    return;
                }
                // Each comment's flat cube index is turned back into tuples using the DTO's
                // cardinalities and multipliers, and then into table coordinates. A crossing can
                // map to several coordinates, or to none.
                for (int commentCounter = 0; commentCounter < cellCommentCrossingsDTO.flatCubeIndicesWithComments.Length; commentCounter++)
                {
                    TupleHM[] tuples = BaseQuery.getTuples(cellCommentCrossingsDTO.flatCubeIndicesWithComments[commentCounter], cellCommentCrossingsDTO.cardinalities, cellCommentCrossingsDTO.multipliers, this._cellCommentManager.odcsSDAs, q);
                    Crossing crossing = new Crossing(tuples, q);

                    QueryCoordinate[] queryCoordinates = getQueryCoordinates(crossing, tuples, false);

                    if (queryCoordinates != null)
                    {
                        foreach (QueryCoordinate queryCoordinate in queryCoordinates)
                        {
                            DataChunkCoordinate dataChunkCoordinate = getDataChunkCoordinate(queryCoordinate);
                            // Sets bit value 512 on the chunk's attribute map at every coordinate
                            // the comment's crossing maps to.
                            dc.attributeMap.setBit(dataChunkCoordinate, 512);

                            // Only the first crossing seen for a comment id is kept; later ones
                            // for the same id are ignored.
                            if (!_commentID_crossingDict.ContainsKey(cellCommentCrossingsDTO.commentIDs[commentCounter]))
                            {
                                _commentID_crossingDict.Add(cellCommentCrossingsDTO.commentIDs[commentCounter], crossing);
                            }
                        }
                    }
                }
                readCompleteCrossingsPerf.end();
                totalPerf.display(Global.DebugMessageLevel.Dev, 100);
                readCompleteCrossingsPerf.display(Global.DebugMessageLevel.Dev, 100);
            }
        }
    }
}
