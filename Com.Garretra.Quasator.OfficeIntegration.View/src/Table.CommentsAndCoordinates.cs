/*
 * Maps comment crossings onto table cells and keeps per-cell comment bits in step, turns crossings
 * into row and column query coordinates, reads the table's filter settings, and chooses a
 * write-back consumer for an edited cell. The comment callbacks share one pipeline:
 * getQueryCoordinateFromCrossing normalizes the crossing, the private getQueryCoordinates overload
 * splits its members between the row and column query chunks, findCrossingInQueryChunk narrows
 * tuple indices one hierarchy at a time, and each coordinate becomes a DataChunkCoordinate whose
 * bit is set or cleared in the first DataChunk in chunks. crossingChecks tests writability,
 * supplementation and value type, while getConsumerObject verifies the number, checks source
 * dimensions and picks a consumer with its data provider. Shared state includes the comment-id
 * dictionaries, the chunks array, _boldHash and the timers in book.timerDict.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Hashtable = System.Collections.Hashtable;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Summary description for Table.
    /// </summary>
    public partial class Table : View, ClientCalculatedMemberInterface,SortInterface,FilterInterface,TableInformationInterface
    {

        #region Client Interface
        /// <summary>
        /// Records the comment's crossing once per comment id, then sets attribute bit 512 on every
        /// covered cell. Bit 512 marks a direct comment; the contributing-comment methods use 1024.
        /// It returns false only when the crossing maps to no cells or no data chunk is loaded, and
        /// the id is recorded even in that case.
        /// </summary>
        public bool commentAdded(CommentThread ct)
        {
            // The crossing is stored only on the first add for a comment id; a later add with the
            // same id keeps the earlier crossing instead of replacing it.
            Crossing crossing = ct.crossing;
            if (!_commentID_crossingDict.ContainsKey(ct.comment.commentID))
            {
                _commentID_crossingDict.Add(ct.comment.commentID, crossing);
            }

            QueryCoordinate[] queryCoordinateForCrossing = getQueryCoordinateFromCrossing(crossing);
            if (queryCoordinateForCrossing == null)
            {
                Global.DebugMessage("Could not find queryCoordinate for a comment added" + crossing.crossingCodes, Global.DebugMessageLevel.Error);
                return false;
            }
            // A null data chunk makes the method return false before any bit is touched.
            DataChunk dataChunk = getDataChunk();
            if (dataChunk == null)
            {
                return false;
            }
            foreach (QueryCoordinate qc in queryCoordinateForCrossing)
            {
                // The braces below form a plain block, not a condition, so the bit is set for each
                // coordinate returned by the lookup.
                DataChunkCoordinate dataChunkCoordinate = getDataChunkCoordinate(qc);
                {
                    dataChunk.attributeMap.setBit(
                        dataChunkCoordinate,
                        512);
                }
            }
            return true;
        }
        /// <summary>
        /// Uses the same crossing-to-cell path as commentAdded but records nothing in the
        /// comment-id dictionary, and because it returns void a failure is visible only in the
        /// debug log.
        /// </summary>
        public void contributingCommentAdded(Crossing crossing)
        {
            QueryCoordinate[] queryCoordinateForCrossing = getQueryCoordinateFromCrossing(crossing);
            if (queryCoordinateForCrossing == null)
            {
                Global.DebugMessage("Could not modify masktable for comment added" + crossing.crossingCodes, Global.DebugMessageLevel.Error);
                return;
            }
            DataChunk dataChunk = getDataChunk();
            if (dataChunk == null)
            {
                return;
            }
            foreach (QueryCoordinate qc in queryCoordinateForCrossing)
            {

                DataChunkCoordinate dataChunkCoordinate = getDataChunkCoordinate(qc);
                {
                    dataChunk.attributeMap.setBit(
                        dataChunkCoordinate,
                        1024);
                }
            }
        }
        /// <summary>
        /// Only the bit map changes here; the comment-id dictionary keeps its entry, and a missing
        /// data chunk makes the call do nothing.
        /// </summary>
        public void commentDeleted(Crossing crossing)
        {
            QueryCoordinate[] queryCoordinateForCrossing = getQueryCoordinateFromCrossing(crossing);
            if (queryCoordinateForCrossing == null)
            {
                Global.DebugMessage("Could not modify masktable for comment delete" + crossing.crossingCodes, Global.DebugMessageLevel.Error);

                return;
            }

            DataChunk dataChunk = getDataChunk();
            if (dataChunk == null)
            {
                return;
            }
            foreach (QueryCoordinate qc in queryCoordinateForCrossing)
            {
                DataChunkCoordinate dataChunkCoordinate = getDataChunkCoordinate(qc);
                {
                    dataChunk.attributeMap.unsetBit(
                        dataChunkCoordinate,
                        512);
                }
            }
        }
        /// <summary>
        /// Clears only bit 1024, leaving bit 512 alone, so a cell that also carries a direct
        /// comment keeps that mark.
        /// </summary>
        public void contributingCommentDeleted(Crossing crossing)
        {
            QueryCoordinate[] queryCoordinateForCrossing = getQueryCoordinateFromCrossing(crossing);
            if (queryCoordinateForCrossing == null)
            {
                Global.DebugMessage("Could not modify masktable for contrib comment delete" + crossing.crossingCodes, Global.DebugMessageLevel.Error);
                return;
            }
            DataChunk dataChunk = getDataChunk();
            if (dataChunk == null)
            {
                return;
            }
            foreach (QueryCoordinate qc in queryCoordinateForCrossing)
            {
                DataChunkCoordinate dataChunkCoordinate = getDataChunkCoordinate(qc);
                {
                    dataChunk.attributeMap.unsetBit(
                        dataChunkCoordinate,
                        1024);
                }
            }
        }
        /// <summary>
        /// Rebuilds a crossing from the member ids stored for this comment in
        /// _contribCommentID_actualMemidsDict; an unknown comment id gives null, as does any
        /// rejection in the helper.
        /// </summary>
        public Crossing getActualCrossingFromMemidsForContributingCommentID(int commentID)
        {
            Crossing crossingToReturn = null;
            int[] memidsForContributingComment;
            if (_contribCommentID_actualMemidsDict.TryGetValue(commentID, out memidsForContributingComment))
            {
                crossingToReturn = getCrossingFromMemidsForContributingComment(memidsForContributingComment);
            }
            return crossingToReturn;
        }
        /// <summary>
        /// Pairs the table's contributing-comment dimension type ids with the member ids position
        /// by position, so both arrays must have the same length and order; any mismatch gives null
        /// rather than a partial crossing.
        /// </summary>
        private Crossing getCrossingFromMemidsForContributingComment(int[] memids)
        {
            int[] dimTypeIds = _contribCommentDimTypeids;
            if (dimTypeIds == null)
            {
                //couldn't find dim/hier info for contrib comments coll
                return null;
            }
            if (dimTypeIds.Length == 0)
            {
                //there aren't hierarchy/dimension types on this table
                return null;
            }
            if (dimTypeIds.Length != memids.Length)
            {
                //a slice was included in the contrib comment coordinate
                return null;
            }
            Query query = getQuery();
            return new Crossing(dimTypeIds, memids, query);
        }
        /// <summary>
        /// Removes equivalents first and then uses the crossing's own tuples as the reference set,
        /// so a member on a dimension off the table is compared with itself and passes. Example: a
        /// crossing on two dimensions where only one sits on rows yields the matching row indices
        /// crossed with every data column.
        /// </summary>
        public QueryCoordinate[] getQueryCoordinateFromCrossing(Crossing crossing)
        {
            crossing = mungeCrossingToEliminateEquivalents(crossing);
            TupleHM[] crossingTuples = crossing.getTuples(getQuery().cube);
            return getQueryCoordinates(crossing, crossingTuples, false);
        }
        #endregion
        
        /// <summary>
        /// Returns the first chunk that is a DataChunk, or null when chunks is null or holds none;
        /// any later data chunks are ignored.
        /// </summary>
        public DataChunk getDataChunk()
        {
            Chunk[] chunkArray = chunks;
            if (chunkArray == null)
            {
                return null;
            }
            foreach (Chunk chunk in chunkArray)
            {
                if (chunk is DataChunk)
                {
                    return (DataChunk)chunk;
                }
            }
            return null;
        }
        
        // Get each Filter values indivisually- used later for spread checks   
        public void getIndivdualFilterValues(out bool chkNaNRows, out bool chkNaNColumns,
                                            out bool chkZeroRows, out bool chkZeroColumns)
        {
            // Get Filter types and locations
            FilterValues searchValuesE = getFilterValuesEnum(filterValues);
            // Default and None both clear all four flags before any location setting is read, so
            // locations matter only in the other value modes.
            if (searchValuesE == FilterValues.Default)
            {
                chkNaNRows = false;
                chkNaNColumns = false;       
                chkZeroRows = false;
                chkZeroColumns = false;
                return;
            }
            if (searchValuesE == FilterValues.None)
            {
                chkZeroRows = false;
                chkZeroColumns = false;
                chkNaNRows = false;
                chkNaNColumns = false;
                return;
            }

            // The zero and NaN locations are read independently of which values are filtered, so
            // in a zeros-only mode the NaN flags still follow filterNaNLocations.
            FilterLocations zeroLocationsE = getFilterLocationsEnum(filterZerosLocations);
            if (zeroLocationsE == FilterLocations.RowsAndColumns)
            {
                chkZeroRows = true;
                chkZeroColumns = true;
            }
            else if (zeroLocationsE == FilterLocations.Rows)
            {
                chkZeroRows = true;
                chkZeroColumns = false;
            }
            else if(zeroLocationsE == FilterLocations.Columns)
            {
                chkZeroRows = false;
                chkZeroColumns = true;
            }
            else
            {
                // Any location value outside the three checked ones clears both zero flags.
                chkZeroRows = false;
                chkZeroColumns = false;
            }

            FilterLocations nanLocationsE = getFilterLocationsEnum(filterNaNLocations);
            if (nanLocationsE == FilterLocations.RowsAndColumns)
            {
                chkNaNRows = true;
                chkNaNColumns = true;
            }
            else if(nanLocationsE == FilterLocations.Rows)
            {
                chkNaNRows = true;
                chkNaNColumns = false;
            }
            else if(nanLocationsE == FilterLocations.Columns)
            {
                chkNaNRows = false;
                chkNaNColumns = true;
            }
            else
            {
                // Any location value outside the three checked ones clears both NaN flags.
                chkNaNRows = false;
                chkNaNColumns = false;
            }    
        }

        public bool isPreQueryVisibilityRuleFiltering()
        {
            return _prequeryVisibilityRuleFiltering;
        }

        /// <summary>
        /// Filtering is on when the value mode includes NaN or zeros, and filterZeros reports only
        /// the zero part. Example: NaNAndZeros returns true with filterZeros true, NaN returns true
        /// with filterZeros false, and Default or None return false.
        /// </summary>
        public bool filteringIsOn(out bool filterZeros)
        {
            filterZeros = false;
            FilterValues searchValuesE = getFilterValuesEnum(filterValues);
            bool useNaNFilters = (searchValuesE == FilterValues.NaN ||
                                    searchValuesE == FilterValues.NaNAndZeros);

            filterZeros = (searchValuesE == FilterValues.Zeros || searchValuesE == FilterValues.NaNAndZeros);
            
            if (!filterZeros && !useNaNFilters)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a crossing into data-chunk coordinates for the given query mode, returning null
        /// rather than an empty array when the table has no render cells, nothing resolves, or
        /// every coordinate fails isValid.
        /// </summary>
        public DataChunkCoordinate[] getDataChunkCoordinates(Crossing crossing,
            Constants.CrossingQueryMode cqm,
            bool removeEquivalents)
        {
            if (_hasNoRenderCells)
                return null;

            // Set skipTableFilteredCrossings to false so that
            // the crossing gets marked with MaskBit.SuppressedTable if it
            // is table suppressed.
            QueryCoordinate[] qcoord =
                getQueryCoordinates(crossing, cqm,
                false, false, removeEquivalents);
            if (qcoord == null || qcoord.Length == 0)
                return null;

            // The capacity is an upper bound, since coordinates that fail isValid are dropped.
            List<DataChunkCoordinate> dccarr = new List<DataChunkCoordinate>(qcoord.Length);

            foreach (QueryCoordinate qc in qcoord)
            {
                DataChunkCoordinate dcc = getDataChunkCoordinate(qc);
                if (dcc.isValid())
                    dccarr.Add(dcc);
            }
            if (dccarr.Count <= 0)
                return null;
            return dccarr.ToArray();
        }

        /// <summary>
        /// Takes the reference tuples from the upper-left cell (0, 0) under the given mode and
        /// filter setting, then delegates. With removeEquivalents both the target crossing and
        /// those reference tuples are normalized, so they compare on the same terms. Any exception
        /// is traced and gives null.
        /// </summary>
        public QueryCoordinate[] getQueryCoordinates(Crossing crossing,
            Constants.CrossingQueryMode cqm,
            bool includeFilters,
            bool skipTableFilteredCrossings,
            bool removeEquivalents = false)
        {
            try
            {
                Query query = getQuery();
                if (query == null)
                    return null;
                Crossing crossingToUse = crossing;
                if (removeEquivalents)
                {
                    crossingToUse = mungeCrossingToEliminateEquivalents(crossingToUse);
                }
                // The tuples at (0, 0) carry a member for each dimension the query holds, which
                // the lower overload uses to judge members lying off both axes.
                TupleHM[] thmsUL = query.getCrossing(new QueryCoordinate(0, 0), cqm, includeFilters);
                if (thmsUL == null || thmsUL.Length == 0)
                    return null;
                if (removeEquivalents)
                {
                    // The reference tuples make a round trip through a Crossing so they get the
                    // same normalization as the target crossing.
                    Crossing crossingFromMembers = new Crossing(thmsUL, query);
                    crossingFromMembers = mungeCrossingToEliminateEquivalents(crossingFromMembers);
                    thmsUL = crossingFromMembers.getTuples(query);
                }
                return getQueryCoordinates(crossingToUse, thmsUL, skipTableFilteredCrossings);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "getQueryCoord", Global.DebugMessageLevel.Error);

            }
            return null;
        }
        /// <summary>
        /// Flattens the crossing's tuples into parallel dimension-id and member-id arrays and
        /// indexes the reference tuples by dimension id. A dimension appearing twice in the
        /// reference makes Dictionary.Add throw, which the catch turns into null.
        /// </summary>
        public QueryCoordinate[] getQueryCoordinates(Crossing crossing,
            TupleHM[] thmsUL, bool skipTableFilteredCrossings)
        {
            try
            {
                if (crossing == null)
                    return null;

                Query query = getQuery();
                if (query == null)
                    return null;

                // These axis checks repeat those in the private overload, so an empty axis returns
                // before any tuples are built.
                QueryChunk queryRowChunk = query.rowQueryChunk;
                if (queryRowChunk == null || queryRowChunk.hierarchies == null || queryRowChunk.hierarchies.Length == 0)
                    return null;

                QueryChunk queryColumnChunk = query.columnQueryChunk;
                if (queryColumnChunk == null || queryColumnChunk.hierarchies == null || queryColumnChunk.hierarchies.Length == 0)
                    return null;

                TupleHM[] thms = crossing.getTuples(query.cube);
                if (thms == null || thms.Length == 0)
                    return null;

                if (thmsUL == null || thmsUL.Length == 0)
                    return null;

                // Equal counts are required even though the two sets are later matched by
                // dimension id, not by position.
                if (thms.Length != thmsUL.Length)
                    return null;

                int[] desiredMemidsByDimension = new int[thmsUL.Length];
                int[] desiredDimids = new int[thmsUL.Length];
                Dictionary<int, int> thmsULMemberIdsByDimId = new Dictionary<int, int>();
                for (int i = 0; i < thmsUL.Length; i++)
                {
                    thmsULMemberIdsByDimId.Add(((BaseEntityDTO)thmsUL[i].hierarchy.dimensionDTO).ID, thmsUL[i].member.Id);
                }

                int count = 0;
                foreach (TupleHM thm in thms)
                {
                    desiredDimids[count] = ((BaseEntityDTO)thm.hierarchy.dimensionDTO).ID;
                    desiredMemidsByDimension[count] = thm.member.Id;
                    count++;
                }
                return getQueryCoordinates(desiredMemidsByDimension, desiredDimids, skipTableFilteredCrossings, thmsULMemberIdsByDimId);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "getQueryCoord", Global.DebugMessageLevel.Error);

            }
            return null;

        }
        /// <summary>
        /// With no reference map, the private overload builds one from these same arrays, so each
        /// member off both axes is compared with itself and passes.
        /// </summary>
        public QueryCoordinate[] getQueryCoordinates(int[] memids,
            int[] dimids, bool skipTableFilteredCrossings)
        {
            return getQueryCoordinates(memids, dimids, skipTableFilteredCrossings, null);
        }
        /// <summary>
        /// Splits the desired members between the row and column axes by dimension id, finds the
        /// matching tuple indices on each axis, and expands them into cells. A dimension missing
        /// from the reference map rejects the whole crossing. An axis that receives no member
        /// matches every index along it, bounded by the data chunk's size.
        /// </summary>
        private QueryCoordinate[] getQueryCoordinates(int[] memids,
            int[] dimids, bool skipTableFilteredCrossings, Dictionary<int, int> thmsULMemberIdsByDimId)
        {
            try
            {
                Query query = getQuery();
                if (query == null)
                    return null;
                QueryChunk queryRowChunk = query.rowQueryChunk;
                //In a static chart(or wherever an empty query(as in no report))
                //The rowchunk and/or the column chunk will not exist
                if (queryRowChunk == null || queryRowChunk.hierarchies == null || queryRowChunk.hierarchies.Length == 0)
                    return null;
                QueryChunk queryColumnChunk = query.columnQueryChunk;

                if (queryColumnChunk == null || queryColumnChunk.hierarchies == null || queryColumnChunk.hierarchies.Length == 0)
                    return null;

                if (thmsULMemberIdsByDimId == null)
                {
                    thmsULMemberIdsByDimId = new Dictionary<int, int>();
                    for (int i = 0; i < memids.Length; i++)
                    {
                        // memids and dimids are read in parallel, so dimids must be at least as
                        // long as memids; a repeated dimension id throws and the catch returns
                        // null.
                        thmsULMemberIdsByDimId.Add(dimids[i], memids[i]);
                    }
                }

                // Axis positions are found by the dimension id of each hierarchy's metadata, so
                // crossing members are matched to axes by dimension, not by hierarchy.
                List<int> queryRowHierarchiesIds = new List<int>(queryRowChunk.hierarchies.Length);
                for (int i = 0; i < queryRowChunk.hierarchies.Length; i++)
                {
                    queryRowHierarchiesIds.Add(((BaseEntityDTO)queryRowChunk.hierarchies[i].getMetaDataHierarchy(query.cube,
                        query).dimensionDTO).ID);
                }
                List<int> queryColumnHierarchiesIds = new List<int>(queryColumnChunk.hierarchies.Length);
                for (int i = 0; i < queryColumnChunk.hierarchies.Length; i++)
                {
                    queryColumnHierarchiesIds.Add(((BaseEntityDTO)queryColumnChunk.hierarchies[i].getMetaDataHierarchy(query.cube,
                        query).dimensionDTO).ID);
                }
                bool assignedRowDimMemberIds = false;
                bool assignedColDimMemberIds = false;
                // Positions left unassigned stay 0, which findCrossingInQueryChunk treats as the
                // default member and skips; on a two-hierarchy row axis where only the second
                // member is given, only that hierarchy filters.
                int[] desiredRowDimMemberIds = new int[queryRowHierarchiesIds.Count];
                int[] desiredColDimMemberIds = new int[queryColumnHierarchiesIds.Count];

                for (int i = 0; i < memids.Length; i++)
                {
                    int dimIdForThisMemId = dimids[i];
                    if (thmsULMemberIdsByDimId.ContainsKey(dimIdForThisMemId) == false)
                    {
                        return null;
                    }
                    int memIdForThisMemId = memids[i];
                    // Rows are searched first, so a dimension id present on both axes would fill
                    // only the row position.
                    int indexOfThisHierInRowChunk = queryRowHierarchiesIds.IndexOf(dimIdForThisMemId);
                    if (indexOfThisHierInRowChunk >= 0 && indexOfThisHierInRowChunk < queryRowHierarchiesIds.Count)
                    {
                        desiredRowDimMemberIds[indexOfThisHierInRowChunk] = memIdForThisMemId;
                        assignedRowDimMemberIds = true;
                    }
                    else
                    {
                        int indexOfThisHierInColChunk = queryColumnHierarchiesIds.IndexOf(dimIdForThisMemId);
                        if (indexOfThisHierInColChunk >= 0 && indexOfThisHierInColChunk < queryColumnHierarchiesIds.Count)
                        {
                            desiredColDimMemberIds[indexOfThisHierInColChunk] = memIdForThisMemId;
                            assignedColDimMemberIds = true;
                        }
                        else
                        {
                            // A member on neither axis must equal the reference member recorded
                            // for its dimension; any difference rejects the crossing.
                            if (thmsULMemberIdsByDimId[dimIdForThisMemId] != memIdForThisMemId)
                            {
                                return null;
                            }
                        }
                    }
                }
                // An axis is searched only when at least one member landed on it; a search that
                // finds nothing returns null instead of opening up the whole axis.
                List<int> rowIndicesForDesiredDims = new List<int>();
                if (assignedRowDimMemberIds)
                {
                    findCrossingInQueryChunk(queryRowChunk, 0, rowIndicesForDesiredDims, desiredRowDimMemberIds);
                    if (rowIndicesForDesiredDims.Count == 0)
                    {
                        return null;
                    }
                }
                List<int> colIndicesForDesiredDims = new List<int>();
                if (assignedColDimMemberIds)
                {
                    findCrossingInQueryChunk(queryColumnChunk, 0, colIndicesForDesiredDims, desiredColDimMemberIds);
                    if (colIndicesForDesiredDims.Count == 0)
                    {
                        return null;
                    }
                }
                // Same first-DataChunk lookup as getDataChunk; it is used only to size an axis
                // that no member constrains.
                DataChunk dataChunk = null;
                if (chunks != null)
                {
                    foreach (Chunk chunk in chunks)
                    {
                        if (chunk is DataChunk)
                        {
                            dataChunk = (DataChunk)chunk;
                            break;
                        }
                    }
                }

                List<QueryCoordinate> queryCoordinates = new List<QueryCoordinate>();
                // Neither axis received a member, as with a crossing made only of off-table
                // dimensions, so no cell range is produced.
                if (colIndicesForDesiredDims.Count == 0 &&
                    rowIndicesForDesiredDims.Count == 0)
                {
                    return null;
                }
                else if (colIndicesForDesiredDims.Count == 0)
                {
                    // Rows only: each matching row is crossed with every data column, counted from
                    // 0. Example: startColumn 3 and endColumn 7 give width 5, so row index 2
                    // yields (2,0) through (2,4). Without a data chunk the width is 0 and the
                    // result is null.
                    int endColumn = 0;
                    if (dataChunk != null)
                    {
                        endColumn = dataChunk.endColumn - dataChunk.startColumn + 1;
                    }
                    foreach (int rowIndex in rowIndicesForDesiredDims)
                    {
                        for (int j = 0; j < endColumn; j++)
                        {
                            queryCoordinates.Add(new QueryCoordinate(rowIndex, j));
                        }
                    }
                }
                else if (rowIndicesForDesiredDims.Count == 0)
                {
                    // Columns only: mirrors the row case, with endRow - startRow + 1 as the
                    // height.
                    int endRow = 0;
                    if (dataChunk != null)
                    {
                        endRow = dataChunk.endRow - dataChunk.startRow + 1;
                    }
                    foreach (int colIndex in colIndicesForDesiredDims)
                    {
                        for (int j = 0; j < endRow; j++)
                        {
                            queryCoordinates.Add(new QueryCoordinate(j, colIndex));
                        }
                    }
                }
                else if (rowIndicesForDesiredDims.Count > 0 && colIndicesForDesiredDims.Count > 0)
                {
                    // Both axes constrained: the Cartesian product in row-major order, so 2
                    // matching rows and 3 matching columns give 6 coordinates.
                    foreach (int rowIndex in rowIndicesForDesiredDims)
                    {
                        foreach (int colIndex in colIndicesForDesiredDims)
                        {
                            queryCoordinates.Add(new QueryCoordinate(rowIndex, colIndex));
                        }
                    }
                }
                // An empty list falls through to the null return, so callers never receive an
                // empty array.
                if (queryCoordinates.Count > 0)
                {
                    return queryCoordinates.ToArray();
                }
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "getQueryCoord", Global.DebugMessageLevel.Error);

            }
            return null;
        }
        /// <summary>
        /// Narrows matchByMemberIndex recursively, one hierarchy per call from hierarchyIndex on.
        /// The first filtering level starts from every tuple index and each later level keeps only
        /// indices whose member at that hierarchy matches the sought id. The list is both input and
        /// result, so callers pass an empty one. Example: seeking [0, 42] over tuples whose second
        /// members are [42, 7, 42] skips level 0 and leaves [0, 2].
        /// </summary>
        private void findCrossingInQueryChunk(QueryChunk qc,
            int hierarchyIndex, List<int> matchByMemberIndex, int[] seekingMemberIds)
        {
            // A sought id of 0 matches anything, so the level is skipped without touching the
            // list; if every sought id is 0 the list stays empty and the caller returns null.
            if (seekingMemberIds[hierarchyIndex] == 0) // If it is the default member
            {
                if (hierarchyIndex != qc.numHierarchies - 1)
                {
                    findCrossingInQueryChunk(qc, (hierarchyIndex + 1), matchByMemberIndex, seekingMemberIds);
                }
                return;
            }

            int[] previousSet;
            // An empty list here means no level has filtered yet, because a level that empties the
            // list returns before recursing.
            if (matchByMemberIndex.Count <= 0)
            {
                int numTuples = qc.numTuples;
                previousSet = new int[numTuples];
                for (int i = 0; i < numTuples; i++)
                {
                    previousSet[i] = i;
                }
            }
            else
            {
                previousSet = matchByMemberIndex.ToArray();
            }
            // Cleared before refilling because the same list object is what the caller reads as
            // the result.
            matchByMemberIndex.Clear();
            // A chunk with no tuples leaves the list empty, which the caller treats as no match.
            if (previousSet.Length == 0)
                return;
            for (int i = 0; i < previousSet.Length; i++)
            {
                if (qc.getMember(hierarchyIndex, previousSet[i]).Id ==
                    seekingMemberIds[hierarchyIndex])
                {
                    matchByMemberIndex.Add(previousSet[i]);
                }
            }
            if (matchByMemberIndex.Count <= 0)
                return;
            if (hierarchyIndex != qc.numHierarchies - 1)
            {
                findCrossingInQueryChunk(qc, (hierarchyIndex + 1), matchByMemberIndex, seekingMemberIds);
            }
        }
        /// <summary>
        /// Returns one dimension id per tuple, in tuple order, read from each member's dimension; a
        /// null crossing or null tuples give null.
        /// </summary>
        public int[] tuplesToDimIds(Crossing crossing)
        {
            if (crossing == null)
                return null;
            TupleHM[] thms = crossing.getTuples(getQuery());
            if (thms == null)
                return null;
            int[] retVal = new int[thms.Length];
            int count = 0;
            foreach (TupleHM thm in thms)
            {
                retVal[count++] = ((BaseEntityDTO)thm.member.dimensionDTO).ID;
            }
            return retVal;
        }
        #region Override Tuples

        /// <summary>
        /// Keyed by slice coordinate with the value true; it stays null until addToBoldList first
        /// runs, and XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public Hashtable boldHash
        {
            get { return _boldHash; }
        }

        /// <summary>
        /// Converts the cell coordinate through the query's previous result into a slice coordinate
        /// before storing it, so each slice is added at most once; getQuery().previousResult must
        /// be set.
        /// </summary>
        public void addToBoldList(QueryCoordinate qcoord)
        {
            if (boldHash == null)
                _boldHash = new Hashtable();
            QuerySliceCoordinate slicecoord =
                getQuery().previousResult.toQuerySliceCoordinate(qcoord);
            if (!boldHash.Contains(slicecoord))
                boldHash.Add(slicecoord, true);
        }

        #endregion
        #region validCellValueType
        /// <summary>
        /// Only boxed decimal or double values pass; an int, a float or a numeric string is
        /// rejected.
        /// </summary>
        protected bool validNumberObject(object newValue)
        {
            return (newValue is decimal || newValue is double);
        }
        /// <summary>
        /// Subclasses may override this to judge values per crossing; this version ignores
        /// writeCrossing.
        /// </summary>
        public virtual bool validCellValueType(Object newValue, TupleHM[] writeCrossing)
        {
            if (newValue == null) // when someone clears a cell
                return true;
            return validNumberObject(newValue);
        }
        #endregion
        #region consumer Object
        /// <summary>
        /// Scans the write tuples, or the crossing's tuples when none are given, for a hierarchy
        /// whose dimension role is source. The first one found decides: with a write default the
        /// loop stops and the write succeeds, otherwise it fails with FailedNoSourceWriteable, and
        /// later source hierarchies are not examined.
        /// </summary>
        private CommonUtils.WriteBackReturn checkSourceDimForWrite(Crossing writeCrossing,
            TupleHM[] writeHMs)
        {
            TupleHM[] thmsUL = null;
            if (writeHMs != null)
            {
                thmsUL = writeHMs;
            }
            else
            {
                thmsUL = writeCrossing.getTuples(getQuery().cube);
            }

            for (int i = 0; i < thmsUL.Length; i++)
            {
                if (thmsUL[i].hierarchy.dimensionTypeRole == Constants.DimTypeRole_Source)
                {
                    // Allow if the source dimension has a write default
                    if (thmsUL[i].hierarchy.getWriteDefault() != null)
                        break;
                    return CommonUtils.WriteBackReturn.FailedNoSourceWriteable;
                }
            }
            return CommonUtils.WriteBackReturn.Succeeded;
        }

        /// <summary>
        /// Builds the consumer for one edited cell: verify and update the number, check source
        /// dimensions, look up allocation unless a spread is running, then pick one of five
        /// consumers. Fact allocation wins when an allocated member is found, then reconcile when
        /// enabled, then automatic allocation, then time parent, else plain fact. wbci stays null
        /// on each failure return.
        /// </summary>
        protected virtual CommonUtils.WriteBackReturn
            getConsumerObject(CrossingWriteBack cwb, WriteBackResponseHandler wbrh,
                out WriteBackConsumerInformation wbci)
        {
            wbci = null;

            // The timer is ended on both the early-return and the continuing path.
            book.timerDict[Book.PerfTimerName.VerifyUpdateNum].start();
            CommonUtils.WriteBackReturn wbd = cwb.verifyAndUpdateNumber();
            if (wbd != CommonUtils.WriteBackReturn.Succeeded)
            {
                book.timerDict[Book.PerfTimerName.VerifyUpdateNum].end();
                return wbd;
            }

            book.timerDict[Book.PerfTimerName.VerifyUpdateNum].end();
            wbd = checkSourceDimForWrite(cwb.writeCrossing, cwb.writeTuples);
            if (wbd != CommonUtils.WriteBackReturn.Succeeded)
                return wbd;
            
            book.timerDict[Book.PerfTimerName.Allocation].start();
            //WARNING AS OF 5/17/10
            //crossings used in this call must use the currentChunkQuery.cube, not table.cube
            //Because of alternate hierarchies, table.cube.uri may change, but
            //currentChunkQuery.cube should always be correct
            Query query = getQuery();
            Member actualMemberBeingAllocated = null;
            // The amount stays NaN when allocation is skipped; it is used only when a member comes
            // back.
            double allocationAmount = Double.NaN;

            // Don't do allocation if doing spread operation
            if (!doingSpread)
            {
                // Allocation details come from the keyed-in crossing, while each consumer below is
                // built on writeCrossing.
                Allocation.getAllocationInfo(new AllocationParms(this, book.serverProvider, book, book.htCDA, !book.offline),
                    query.cube, cwb.keyedInCrossing.getTuples(query), out actualMemberBeingAllocated, out allocationAmount);
            }
            
            book.timerDict[Book.PerfTimerName.Allocation].end();
            if (actualMemberBeingAllocated != null)
            {
                // The casts unbox, so cwb.newValue and cwb.oldValue must hold doubles at this
                // point.
                wbd = Allocation.allocationNumberVerification(allocationAmount, (double)cwb.newValue,
                    (double)cwb.oldValue, cwb.getDisplayValueForAllocation(allocationAmount));
                if (wbd != CommonUtils.WriteBackReturn.Succeeded)
                    return wbd;

                book.timerDict[Book.PerfTimerName.ConsumerObject].start();
                wbci = new WriteBackConsumerInformationODCSFactAlloc(
                    cwb.writeCrossing,
                    cwb.keyedInCrossing,
                    cwb.cubeCode,
                    cwb.getTableId(),
                    cwb.parentCellImpacted(),
                    applyNonTableVisibilityRules,
                    cwb.dependsOnSuppWriteback,
                    (double)cwb.oldValue,
                    (double)cwb.newValue,
                    allocationAmount,
                    actualMemberBeingAllocated);
                wbci.wbpi = book.getDataProviderInterface("ODCS_Allocation");
                book.timerDict[Book.PerfTimerName.ConsumerObject].end();
                return wbd;
            }
            else if ((reconcileRulesInfo != null && reconcileRulesInfo.enabled) ||
                (cwb.transactionIsAutomaticAllocation() || cwb.transactionIsTimeRollUp()))
            {
                DataProtectionInfo dpInfo = getProtectionInformation(-1);
                int[] memIds = tuplesToDimIds(cwb.writeCrossing);
                int[] specialAdjTargets = getDimensionsOffTheTable(memIds);

                // Both parameter objects are built first so a reconcile consumer can carry
                // automatic allocation and time roll-up together; without reconcile, automatic
                // allocation takes precedence over time roll-up.
                AutoAllocationConsumerParms autoAllocationParms = null;
                TimeParentConsumerParms timeParentParms = null;

                if (cwb.transactionIsAutomaticAllocation())
                {
                    int automatedAllocationTargetMemberId = -1;
                    int[] automatedAllocationWeights = null;
                    // If the weights cannot be found the write fails with FailedAllocUnknown
                    // before any consumer is built.
                    if (!getAutomatedAllocationWeights(memIds,
                        out automatedAllocationTargetMemberId,
                        out automatedAllocationWeights))
                    {
                        return CommonUtils.WriteBackReturn.FailedAllocUnknown;
                    }
                    autoAllocationParms = new AutoAllocationConsumerParms
                        (automatedAllocationTargetMemberId, automatedAllocationWeights);
                }
                if (cwb.transactionIsTimeRollUp())
                {
                    int specifiedIndex = timeRollUpInfo.getSpecifiedAnalysisMemberId(query.cube, cwb.writeTuples);
                    timeParentParms = new TimeParentConsumerParms(timeRollUpInfo, specifiedIndex);
                }

                if (reconcileRulesInfo != null && reconcileRulesInfo.enabled)
                {
                    wbci = new WriteBackConsumerInformationReconcile(
                        cwb.writeCrossing,
                        cwb.keyedInCrossing,
                        cwb.cubeCode,
                        cwb.getTableId(),
                        cwb.parentCellImpacted(),
                        applyNonTableVisibilityRules,
                        cwb.dependsOnSuppWriteback,
                        (double)cwb.oldValue,
                        (double)cwb.newValue,
                        autoAllocationParms, timeParentParms, dpInfo, specialAdjTargets);
                    wbci.wbpi = book.getDataProviderInterface("Reconcile");
                }
                else if (cwb.transactionIsAutomaticAllocation())
                {
                    wbci = new WriteBackConsumerInformationAutoAllocation(
                        cwb.writeCrossing,
                        cwb.keyedInCrossing,
                        cwb.cubeCode,
                        cwb.getTableId(),
                        cwb.parentCellImpacted(),
                        applyNonTableVisibilityRules,
                        cwb.dependsOnSuppWriteback,
                        (double)cwb.oldValue,
                        (double)cwb.newValue,
                        autoAllocationParms,
                        dpInfo, specialAdjTargets);
                    wbci.wbpi = book.getDataProviderInterface("AutomaticAllocation");
                }
                else
                {
                    // Reached only for a time roll-up transaction, so timeParentParms is non-null
                    // here.
                    wbci = new WriteBackConsumerInformationTimeParent(
                        cwb.writeCrossing,
                        cwb.keyedInCrossing,
                        cwb.cubeCode,
                        cwb.getTableId(),
                        cwb.parentCellImpacted(),
                        applyNonTableVisibilityRules,
                        cwb.dependsOnSuppWriteback,
                        (double)cwb.oldValue,
                        (double)cwb.newValue,
                        timeParentParms,
                        dpInfo, specialAdjTargets);
                    wbci.wbpi = book.getDataProviderInterface("TimeParent");
                }
            }
            else
            {
                // Plain fact write: no allocated member, reconcile off, and neither automatic
                // allocation nor time roll-up.
                wbci = new WriteBackConsumerInformationODCSFact(
                    cwb.writeCrossing,
                    cwb.keyedInCrossing,
                    cwb.cubeCode,
                    cwb.getTableId(),
                    cwb.parentCellImpacted(),
                    applyNonTableVisibilityRules,
                    cwb.dependsOnSuppWriteback,
                    (double)cwb.oldValue,
                    (double)cwb.newValue);
                wbci.wbpi = book.getDataProviderInterface("ODCS_Fact");
                
            }
            return CommonUtils.WriteBackReturn.Succeeded;

        }
        #endregion consumer Object

        /// <summary>
        /// Applies three gates in order, table writeable, keyed-in crossing not supplemented and
        /// value of a valid type, and returns the first failure; each gate has its own timer in
        /// book.timerDict.
        /// </summary>
        public CommonUtils.WriteBackReturn crossingChecks(WriteInputData wid)
        {
            Query query = getQuery();
            book.timerDict[Book.PerfTimerName.TableWriteable].start();
            if (!isWriteable(false))
            {
                book.timerDict[Book.PerfTimerName.TableWriteable].end();
                return CommonUtils.WriteBackReturn.FailedReadOnly;
            }
            book.timerDict[Book.PerfTimerName.TableWriteable].end();

            book.timerDict[Book.PerfTimerName.Supplemented].start();
            if (isSupplemented(wid.keyedInCrossing, null))
            {
                book.timerDict[Book.PerfTimerName.Supplemented].end();
                return CommonUtils.WriteBackReturn.FailedSupplemented;
            }
            book.timerDict[Book.PerfTimerName.Supplemented].end();

            book.timerDict[Book.PerfTimerName.CellValueType].start();
            // A null value passes this gate, so clearing a cell gets through.
            if (!validCellValueType(wid.keyedInValue, wid.keyedInCrossing.getTuples(query)))
            {
                book.timerDict[Book.PerfTimerName.CellValueType].end();
                return CommonUtils.WriteBackReturn.FailedNewValueInvalid;
            }
            book.timerDict[Book.PerfTimerName.CellValueType].end();
            return CommonUtils.WriteBackReturn.Succeeded;
        }
    }
}
