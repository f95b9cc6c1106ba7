/*
 * Sorts a query's row or column axis by the displayed values in one column or row, and builds the
 * tuple arrays ("crossings") that identify a single cell. getPerQueryTHMs fills the cached tuple
 * lists (_rowAxisTHMs, _columnAxisTHMs, _slicerTHMs, _lqTHMs, _rdoTHMs, _wdoTHMs,
 * _readCompleteTHMs, _writeCompleteTHMs), and getCrossing puts those lists together for a
 * coordinate. sort calls getCrossing to find the account member that crosses the sorted column or
 * row, and setDisplayedOrder applies a new order and rebuilds the cached lists. Other helpers
 * compare two query results, build placeholder results with one value per row-by-column cell, and
 * collect the member codes and display modes a fetch needs.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        //! Naive first pass -- worst case O(nlogn) per hierarchy, or ~ O(n^2logn) for really fun case
        // where we add rows/cols to our query, hence need to figure the proper order on each update.
        private int[] sort(QueryChunk qc, int sortMemberIndex, ProtectionMap protectionMap)
        {
            // Returns null, meaning "no update", when there is no chunk, no active sort or no
            // previous result to read values from; otherwise the result maps each display position
            // to the result index that should appear there.
            if (qc == null)
            {
                return null;
            }
            if (activeSort == null)
            {
                return null;
            }
            if (this._previousResult == null)
            {
                return null;
            }
            // Sorting happens on the previous result.
            QuerySlice qresult = this._previousResult;
            // The hierarchy whose member ranges bound the sort, so rows are only reordered within
            // a range and never moved across ranges.
            int activeSortHierarchy = qc.getOrderByHierarchyIndex(this, true, true, true);
            // generate new sorted index array.
            int numItems = (qc == rowQueryChunk) ? qresult.rows : qresult.columns;
            // Sized to the result's row count when sorting rows and to its column count otherwise.
            int[] newOrder = new int[numItems];
            // Find the account member crossing the sorted tuple, unless accounts are on the sorted axis.
            int accountDimTypeId = this.cube.getAccountHierarchy().dimensionTypeId;
            // The account member fixes which values are read, so it is looked up once here and
            // passed to every range read below.
            QueryChunk accountChunk = getQueryChunkContainingHierarchy(accountDimTypeId);
            AccountMember am = null;
            // When accounts lie on the sorted axis itself, each sorted item carries its own
            // account and am stays null.
            if (accountChunk != qc)
            {
                QueryCoordinate coord;
                // The coordinate is built so that sortMemberIndex lands on the account axis: with
                // accounts on rows, row sortMemberIndex is used; with accounts on columns, column
                // sortMemberIndex. Any other chunk (such as the slicer) holds one account for
                // every cell, so (0, 0) is enough.
                if (accountChunk == rowQueryChunk)
                {
                    coord = new QueryCoordinate(sortMemberIndex, 0);
                }
                else if (accountChunk == columnQueryChunk)
                {
                    coord = new QueryCoordinate(0, sortMemberIndex);
                }
                else
                {
                    coord = new QueryCoordinate(0, 0);
                }
                // ReadComplete gives the full tuple for the cell, including slicer and default
                // members, so an account tuple is found even when accounts are on neither the row
                // nor the column axis.
                Crossing crossing = new Crossing(getCrossing(coord, Constants.CrossingQueryMode.ReadComplete, false), this);
                TupleHM accountTHM = crossing.getTuple(accountDimTypeId, this);
                if (accountTHM != null)
                {
                    // If the crossing has no account tuple, am stays null and the values are read
                    // without an account.
                    am = (AccountMember)accountTHM.member;
                }
            }
            // for each member range
            foreach (QueryChunk.MemberRange mr in qc.memberRanges(activeSortHierarchy))
            {
                // acquire all values for the safe range, in order with the qrindex it is located at.
                Dictionary<int, double> valuesAtRangeByIndex = getDisplayValuesAtQueryChunkMemberIndices(qresult, qc, mr.startMemberIndex, mr.endMemberIndex, sortMemberIndex, am);
                // Cells that are NaN, hidden or built from non-server members sort last in both
                // directions: MaxValue puts them at the end of an ascending list and MinValue at
                // the end of a descending one. For example, ascending {0: 5, 1: NaN, 2: 3} gives
                // keys 2, 0, 1. OrderBy is stable, so equal values keep their index order.
                var rangeList = (activeSort.sortOperationEnum == SortSliceTransform.Operation.sortAscending)
                    ? valuesAtRangeByIndex.OrderBy(kvp => isCellReadProtectedOrNaN(kvp.Key, kvp.Value, sortMemberIndex, qc, protectionMap) ? double.MaxValue : kvp.Value).ToList()
                    : valuesAtRangeByIndex.OrderByDescending(kvp => isCellReadProtectedOrNaN(kvp.Key, kvp.Value, sortMemberIndex, qc, protectionMap) ? double.MinValue : kvp.Value).ToList();
                // copy those back into the sorted result array, at the start of the range.
                int[] sortQueryResIndices = rangeList.Select(kvp => kvp.Key).ToArray();
                // Keys are copied starting at the range's start position, so each range only fills
                // its own slice of newOrder.
                Array.Copy(sortQueryResIndices, 0, newOrder, mr.startMemberIndex, sortQueryResIndices.Length);
            }
            // For example, newOrder {0, 1, 2} returns null, while {0, 2, 1} is returned because
            // position 1 differs.
            for (int i = 0; i < newOrder.Length; ++i)
            {
                // Return new sorting if any index is out of order.

                if (newOrder[i] != i)
                {
                    return newOrder;
                }
            }
            // Return null/make no update if sorting had no effect.
            return null;
        }
        /// <summary>
        /// Returns true when the cell at result index key, crossed with sortMemberIndex on the
        /// other axis, has a NaN value, is hidden in the protection map, or has any non-server
        /// member in its tuple chain.
        /// </summary>
        private bool isCellReadProtectedOrNaN(int key, double value, int sortMemberIndex, QueryChunk queryChunk, ProtectionMap protectionMap)
        {
            if (double.IsNaN(value))
            {
                return true;
            }
            // The coordinate order depends on the axis: for rows key is the row and
            // sortMemberIndex the column, and for columns the two swap.
            if (queryChunk == rowQueryChunk)
            {
                if (protectionMap.isHidden(new QueryCoordinate(key, sortMemberIndex)))
                {
                    return true;
                }
            }
            else if (queryChunk == columnQueryChunk)
            {
                if (protectionMap.isHidden(new QueryCoordinate(sortMemberIndex, key)))
                {
                    return true;
                }
            }
            // Tuples of the last hierarchy at key, together with its superior tuples; a null list
            // counts as readable.
            List<TupleHM> tuples = queryChunk.getCellAndSuperiorTuples(queryChunk.numHierarchies - 1, key, this, false);

            if (tuples != null)
            {
                foreach (TupleHM tHM in tuples)
                {
                    // One member that is not a server member is enough to treat the whole cell as
                    // unreadable for sorting.
                    if (!tHM.member.isServer())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        //! Each hierarchy has an array which describes how it is sorted.
        private void setDisplayedOrder(QueryChunk qc, int[] newOrder)
        {
            // Only rows and columns can be sorted. (Can't sort slicer.)
            if (qc == null || (qc != rowQueryChunk && qc != columnQueryChunk))
            {
                return;
            }
            // getPerQueryTHMs then rebuilds every cached tuple list from the chunks, so later
            // getCrossing calls read the chunk state as it is after the reorder.
            qc.setDisplayedOrder(newOrder);
            // Read cache stuff will change at this point.
            getPerQueryTHMs();
        }
        /// <summary>
        /// Compares two results field by field and returns true when both are the same reference or
        /// both are null.
        /// </summary>
        private bool compareQueryResults(QueryResult qr1, QueryResult qr2)
        {
            if (qr1 == qr2)
            {
                return true;
            }
            if (qr1 == null || qr2 == null)
            {
                return false;
            }
            // A result flagged empty never equals one that is not, whatever its other fields hold.
            if (qr1.empty != qr2.empty)
            {
                return false;
            }

            //Make copies of the query results so that we can uncompress them.
            QueryResult qrA = qr1.deepCopyViaXML<QueryResult>();
            // uncompress runs only on the copies, so the compressed and uncompressed forms of the
            // same data compare equal while the callers' results are left as they were.
            BaseQuery.uncompress(qrA); //Ignores compressed flag.
            QueryResult qrB = qr2.deepCopyViaXML<QueryResult>();
            BaseQuery.uncompress(qrB); //Ignores compressed flag.
            // Cell types, their index lists and error codes are compared as whole strings;
            // String.Equals treats two nulls as equal.
            if (!String.Equals(qrA.knownCellTypes, qrB.knownCellTypes))
            {
                return false;
            }
            if (!String.Equals(qrA.compressedKnownCellTypesIndices, qrB.compressedKnownCellTypesIndices))
            {
                return false;
            }
            if (!String.Equals(qrA.errorCodes, qrB.errorCodes))
            {
                return false;
            }
            // Either both are null (edge case empty query) or we do comparison.
            if (qrA.values == null || qrB.values == null)
            {
                // With a null values array on one side, the results are equal only if the other
                // side is null too.
                if (qrA.values != qrB.values)
                {
                    return false;
                }
            }
            else
            {
                if (qrA.values.Length != qrB.values.Length)
                {
                    return false;
                }
                // Values are compared exactly with !=, and NaN never equals itself, so a NaN at
                // any position makes this return false.
                for (int i = 0; i < qrA.values.Length; ++i)
                {
                    if (qrA.values[i] != qrB.values[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Builds a placeholder result with every cell's error code set to 'G' and no random
        /// values.
        /// </summary>
        private QueryResult noQuery()
        {
            return fakeQuery(-1, 'G');
        }
        //! Seeding -1 will make a generically empty + null query result.
        private QueryResult fakeQuery()
        {
            // Seed -1 means no random generator, so values come from the product-state rules in
            // fakeQuery(int, char).
            return fakeQuery(-1, '?');
        }
        /// <summary>
        /// Builds a result whose cell count is rows times columns of the current chunks. Each cell
        /// gets errorCode, cell type 'O', and a value that is random, zero or NaN.
        /// </summary>
        private QueryResult fakeQuery(int seed, char errorCode)
        {
            Random gen = null;
            // Any seed other than -1 gives the same value sequence on every call with that seed.
            if (seed != -1)
            {
                gen = new Random(seed);
            }
            QueryResult qr = new QueryResult(new int[] { });
            ProductState pt = ProductState.UnknownProductState;
            // Without a server provider the product state stays unknown, which leads to NaN values
            // below.
            if (serverProvider != null)
            {
                pt = serverProvider.getProductState();
            }
            // Set up card*.
            int numColumns = columnQueryChunk.numTuples;
            int numRows = rowQueryChunk.numTuples;
            // Row count comes first and column count second; multipliers are derived from this
            // pair further down.
            qr.cardinalities = new int[2];
            qr.cardinalities[0] = numRows;
            qr.cardinalities[1] = numColumns;
            qr.compressed = false;
            // For example, 3 rows and 4 columns give a 12-character error code string with
            // errorCode repeated.
            char[] eCodeArray = new char[numColumns * numRows];
            for (int i = 0; i < (numColumns * numRows); ++i)
            {
                eCodeArray[i] = errorCode;
            }
            qr.errorCodes = new string(eCodeArray);
            int numKeyedEntries = numColumns * numRows;
            // Every cell is listed as known, with keys 0 to n-1 in order, compressed into a
            // string.
            char[] knownCellTypeCharacterArray = new char[numKeyedEntries];
            int[] keys = new int[numKeyedEntries];
            for (int i = 0; i < numKeyedEntries; ++i)
            {
                knownCellTypeCharacterArray[i] = 'O';
                keys[i] = i;
            }
            qr.knownCellTypes = new string(knownCellTypeCharacterArray);
            qr.compressedKnownCellTypesIndices = CommonUtils.compressIntArrayToString(keys, 1, false);
            qr.multipliers = CommonUtils.getMultipliers(qr.cardinalities);
            qr.values = new double[numColumns * numRows];
            for (int i = 0; i < (numColumns * numRows); ++i)
            {
                // With a generator, Next(100) > 25 holds for 74 of the 100 outcomes, so about
                // three cells in four get a random non-negative integer and the rest get NaN.
                if (gen != null)
                {
                    if (gen.Next(100) > 25)
                    {
                        qr.values[i] = gen.Next();
                    }
                    else
                    {
                        qr.values[i] = System.Double.NaN;
                    }
                }
                else if (pt == ProductState.ProtectionMapCreation
                    || pt == ProductState.VisibilityMapCreation)
                {
                    // During protection map or visibility map creation, zeros are used instead of
                    // NaN.
                    qr.values[i] = 0;
                }
                else
                {
                    qr.values[i] = System.Double.NaN;
                }
            }
            return qr;
        }
        /// <summary>
        /// Counts the chunk's hierarchies, leaving out filters unless includeFilters is set; each
        /// hierarchy is checked through its member at tuple 0.
        /// </summary>
        private int getChunkNumHierarchies(QueryChunk qc, bool includeFilters)
        {
            int numHierarchies = qc.numHierarchies;
            if (includeFilters)
            {
                return numHierarchies;
            }
            int numHierarchiesToReturn = numHierarchies;
            for (int i = 0; i < numHierarchies; ++i)
            {
                // For example, 3 hierarchies with one filter return 2 when filters are excluded.
                if (qc.getHierarchy(i, 0, cube, this).isFilter())
                {
                    --numHierarchiesToReturn;
                }
            }
            return numHierarchiesToReturn;
        }

        // Caller must deal with getting the exclusion set right, however empty sdas should be ok.
        public SingleDimAxis[] getSDAs(TupleHM[] tupleHMs, bool serverOnly)
        {
            // Builds one single-member axis per server hierarchy in the tuples; returns null for
            // null or empty input, and also when no tuple is on a server hierarchy.
            if (tupleHMs == null || tupleHMs.Length == 0)
            {
                return null;
            }
            List<SingleDimAxis> toReturn = new List<SingleDimAxis>();
            for (int i = 0; i < tupleHMs.Length; ++i)
            {
                TupleHM tupHM = tupleHMs[i];
                if (tupHM.hierarchy.isServer())
                {
                    SingleDimAxis sda = new SingleDimAxis();
                    sda.dimensionID = tupHM.hierarchy.dimensionDTO.ID;
                    // This isn't wrong per se. I don't think this would read well later if we want
                    // to make this act more like different exclusion values, though.
                    sda.setExcludedMemberIDs(new int[0], true);
                    // Dimension, hierarchy and the single member id all come from the tuple, so
                    // each axis selects exactly that one member.
                    sda.hierarchyID = tupHM.hierarchy.Id;
                    sda.setMemberIDs(new int[] { tupHM.member.Id }, true);
                    toReturn.Add(sda);
                }
            }
            // Non-server tuples are skipped above, so a list of only non-server tuples ends up
            // here and returns null.
            if (toReturn.Count <= 0)
            {
                return null;
            }
            return toReturn.ToArray();
        }
        // Builds the crossing for a row/column coordinate, adding slicer, linked query,
        // override and default tuples depending on the crossing query mode.
        public TupleHM[] getCrossing(QueryCoordinate qcoord, Constants.CrossingQueryMode cqm, bool includeFilters = false)
        {
            // <! Assumption that read complete/default part of the axis isn't changing all that much.
            if (_readCompleteTHMs == null)
            {
                // Builds the cached lists on first use; later calls reuse them until
                // getPerQueryTHMs runs again.
                getPerQueryTHMs();
            }
            // The first pass only counts how many tuples the array needs. The second pass must add
            // tuples under the same conditions, or the array ends with unfilled nulls or
            // writeIndex runs past its end.
            bool slicersPresent = this.hasSlicers;
            int totalToReturn = 0;
            if (cqm == Constants.CrossingQueryMode.ColumnOnly)
            {
                totalToReturn += getChunkNumHierarchies(columnQueryChunk, includeFilters);
            }
            else if (cqm == Constants.CrossingQueryMode.RowOnly)
            {
                totalToReturn += getChunkNumHierarchies(rowQueryChunk, includeFilters);
            }
            else if (cqm == Constants.CrossingQueryMode.RowAndColumnOnly)
            {
                totalToReturn += getChunkNumHierarchies(rowQueryChunk, includeFilters);
                totalToReturn += getChunkNumHierarchies(columnQueryChunk, includeFilters);
            }
            else
            {
                // ReadAllButRowAndColumn counts everything except the row and column tuples; the
                // other modes that reach here also count those tuples.
                if (cqm != Constants.CrossingQueryMode.ReadAllButRowAndColumn)
                {
                    totalToReturn += getChunkNumHierarchies(rowQueryChunk, includeFilters);
                    totalToReturn += getChunkNumHierarchies(columnQueryChunk, includeFilters);
                }
                // The filter check matches the one in the fill loop below, so the count and the
                // writes agree.
                if (slicersPresent)
                {
                    if (includeFilters)
                    {
                        totalToReturn += _slicerTHMs.Count;
                    }
                    else
                    {
                        for (int i = 0; i < _slicerTHMs.Count; ++i)
                        {
                            if (!((TupleHM)_slicerTHMs[i]).hierarchy.isFilter())
                            {
                                ++totalToReturn;
                            }
                        }
                    }
                }
                if (hasLinkedQueryMembers())
                {
                    if (_lqTHMs != null && _lqTHMs.Count > 0)
                    {
                        if (includeFilters)
                        {
                            totalToReturn += _lqTHMs.Count;
                        }
                        else
                        {
                            for (int i = 0; i < _lqTHMs.Count; ++i)
                            {
                                if (!((TupleHM)_lqTHMs[i]).hierarchy.isFilter())
                                {
                                    ++totalToReturn;
                                }
                            }
                        }
                    }
                }
                // The read default override tuples are counted in every mode except WriteComplete,
                // and only while readDefaultOverrides is non-empty, the same test the fill pass
                // uses.
                if (cqm != Constants.CrossingQueryMode.WriteComplete)
                { //! This would make them soft everywhere except write complete tuple..
                    var rdo = readDefaultOverrides;
                    if (rdo != null && rdo.Length > 0)
                    {
                        totalToReturn += _rdoTHMs.Count;
                    }
                }
                if (cqm == Constants.CrossingQueryMode.WriteComplete)
                {
                    totalToReturn += _wdoTHMs.Count;
                }
                // Read complete tuples go with both ReadComplete and ReadAllButRowAndColumn, and
                // write complete tuples only with WriteComplete. For example, ReadComplete with
                // one non-filter row hierarchy, one column hierarchy, no slicers, no linked
                // members or overrides and three read complete tuples gives 1 + 1 + 3 = 5.
                if (cqm == Constants.CrossingQueryMode.ReadComplete || cqm == Constants.CrossingQueryMode.ReadAllButRowAndColumn)
                {
                    totalToReturn += _readCompleteTHMs.Count;
                }
                if (cqm == Constants.CrossingQueryMode.WriteComplete)
                {
                    totalToReturn += _writeCompleteTHMs.Count;
                }
            }
            // Tuples are written in this order: row, column, slicer, linked query, read overrides,
            // write overrides, read complete, write complete.
            TupleHM[] toReturn = new TupleHM[totalToReturn];
            int writeIndex = 0;
            // Row tuples are left out only for ColumnOnly and ReadAllButRowAndColumn.
            if (cqm != Constants.CrossingQueryMode.ColumnOnly && cqm != Constants.CrossingQueryMode.ReadAllButRowAndColumn)
            {
                QueryChunk qc = rowQueryChunk;
                // qcoord.row indexes the cached per-row arrays, so it must be below the row
                // chunk's tuple count.
                TupleHM[] tuples = (TupleHM[])_rowAxisTHMs[qcoord.row];
                for (int i = 0; i < qc.numHierarchies; ++i)
                {
                    TupleHM tHM = tuples[i];
                    if (!includeFilters)
                    {
                        if (tHM.hierarchy.isFilter())
                        {
                            continue;
                        }
                    }
                    toReturn[writeIndex++] = tHM;
                }
            }
            // Column tuples are added for every mode except RowOnly and ReadAllButRowAndColumn.
            switch (cqm)
            {
                case Constants.CrossingQueryMode.RowOnly:
                    break;
                case Constants.CrossingQueryMode.ReadAllButRowAndColumn:
                    break;
                default:
                    {
                        QueryChunk qc = columnQueryChunk;
                        TupleHM[] tuples = (TupleHM[])_columnAxisTHMs[qcoord.column];
                        for (int i = 0; i < qc.numHierarchies; ++i)
                        {
                            TupleHM tHM = tuples[i];
                            if (!includeFilters)
                            {
                                if (tHM.hierarchy.isFilter())
                                {
                                    continue;
                                }
                            }
                            toReturn[writeIndex++] = tHM;
                        }
                        break;
                    }
            }
            // The three axis-only modes stop here, matching their counts, which include no slicer
            // or default tuples.
            if (cqm == Constants.CrossingQueryMode.RowOnly || cqm == Constants.CrossingQueryMode.ColumnOnly || cqm == Constants.CrossingQueryMode.RowAndColumnOnly)
            {
                return toReturn;
            }
            // Slicer tuples follow the axis tuples; filters are skipped unless includeFilters is
            // set.
            if (slicersPresent)
            {
                for (int i = 0; i < _slicerTHMs.Count; ++i)
                {
                    TupleHM sliceMemberHM = (TupleHM)_slicerTHMs[i];
                    if (!includeFilters)
                    {
                        if (sliceMemberHM.hierarchy.isFilter())
                        {
                            continue;
                        }
                    }
                    toReturn[writeIndex++] = sliceMemberHM;
                }
            }
            if (hasLinkedQueryMembers())
            {
                if (_lqTHMs != null && _lqTHMs.Count > 0)
                {
                    for (int i = 0; i < _lqTHMs.Count; ++i)
                    {
                        TupleHM lQMemberHM = (TupleHM)_lqTHMs[i];
                        if (!includeFilters)
                        {
                            if (lQMemberHM.hierarchy.isFilter())
                            {
                                continue;
                            }
                        }
                        toReturn[writeIndex++] = lQMemberHM;
                    }
                }
            }
            // Override and complete tuples are added whole, with no filter check; getPerQueryTHMs
            // only puts server hierarchies into the complete lists.
            if (cqm != Constants.CrossingQueryMode.WriteComplete)
            { //! This makes them soft everywhere except write complete tuple..
                var rdo = readDefaultOverrides;
                if (rdo != null && rdo.Length > 0)
                {
                    for (int i = 0; i < _rdoTHMs.Count; ++i)
                    {
                        toReturn[writeIndex++] = (TupleHM)_rdoTHMs[i];
                    }
                }
            }
            if (cqm == Constants.CrossingQueryMode.WriteComplete)
            {
                for (int i = 0; i < _wdoTHMs.Count; ++i)
                {
                    toReturn[writeIndex++] = (TupleHM)_wdoTHMs[i];
                }
            }
            if (cqm == Constants.CrossingQueryMode.ReadComplete || cqm == Constants.CrossingQueryMode.ReadAllButRowAndColumn)
            {
                for (int i = 0; i < _readCompleteTHMs.Count; ++i)
                {
                    toReturn[writeIndex++] = (TupleHM)_readCompleteTHMs[i];
                }
            }
            if (cqm == Constants.CrossingQueryMode.WriteComplete)
            {
                for (int i = 0; i < _writeCompleteTHMs.Count; ++i)
                {
                    toReturn[writeIndex++] = (TupleHM)_writeCompleteTHMs[i];
                }
            }
            // Every slot has been written when the two passes agree, so no slot is left null.
            return toReturn;
        }
        // Static array gets sent to the optimized function. Cube unnecessary maybe.
        public static TupleHM[] getCrossing(
            Cube c,
            TupleHM[] tupleHMs,
            Constants.CrossingQueryMode cqm,
            bool includeFilters)
        {
            // Returns the given tuples followed by the read or write defaults for every other
            // hierarchy of the cube; an empty or null input gets defaults for all of them.
            ArrayList result;
            if (tupleHMs == null || tupleHMs.Length == 0)
            {
                result = new ArrayList();
            }
            else
            {
                result = new ArrayList(tupleHMs);
            }
            // Dimension type ids of the given tuples; the hierarchies with these ids get no
            // default added below.
            ArrayList queriedHierarchies = new ArrayList();
            if (tupleHMs != null && tupleHMs.Length > 0)
            {
                foreach (TupleHM tHM in tupleHMs)
                {
                    queriedHierarchies.Add(tHM.hierarchy.dimensionTypeId);
                }
            }
            // Null for modes other than ReadComplete and WriteComplete, in which case only the
            // given tuples are returned.
            TupleHM[] toAdd = Query.getCrossing(c, queriedHierarchies, cqm, includeFilters);
            if (toAdd != null && toAdd.Length > 0)
            {
                result.AddRange(toAdd);
            }
            return (TupleHM[])result.ToArray(typeof(TupleHM));
        }
        /// <summary>
        /// Adds one default tuple per cube hierarchy that is not already queried, using the read
        /// default for ReadComplete and the write default for WriteComplete.
        /// </summary>
        private static TupleHM[] getCrossing(
            Cube c,
            ArrayList queriedHierarchies,
            Constants.CrossingQueryMode cqm,
            bool includeFilters)
        {
            // Other modes have no default tuples to add here.
            if (cqm != Constants.CrossingQueryMode.ReadComplete && cqm != Constants.CrossingQueryMode.WriteComplete)
            {
                return null;
            }
            ArrayList toReturn = new ArrayList();
            for (int i = 0; i < c.hierarchies.Length; ++i)
            {
                Hierarchy h = c.hierarchies[i];
                if (!includeFilters)
                {
                    if (h.isFilter())
                    {
                        continue;
                    }
                }
                // ArrayList.Contains compares the boxed ids by value, so a hierarchy whose
                // dimension type is already in the tuples is skipped. Hierarchies with no default
                // member are skipped as well.
                if (queriedHierarchies.Contains(h.dimensionTypeId))
                {
                    continue;
                }
                Member m = null;
                if (cqm == Constants.CrossingQueryMode.ReadComplete)
                {
                    m = h.getReadDefault();
                }
                else if (cqm == Constants.CrossingQueryMode.WriteComplete)
                {
                    m = h.getWriteDefault();
                }
                if (m != null)
                {
                    toReturn.Add(new TupleHM(m, h));
                }
            }
            return (TupleHM[])toReturn.ToArray(typeof(TupleHM));
        }
        // Linked hierarchy tuples are not provided per query.
        private TupleHM getPerQueryLinkedTHM(int dimTypeId)
        {
            // Always returns null, so the slicer and linked query code in getPerQueryTHMs builds
            // its tuples from the chunk or the linked query member instead.
            return null;
        }
        /// <summary>
        /// Maps each dimension type to the codes of its query members across all chunks;
        /// hierarchies without members are left out, and no chunks gives an empty map.
        /// </summary>
        public Dictionary<int, List<string>> getMemberSelectionRuleMemberCodesByDimensionTypeId()
        {
            List<QueryChunk> queryChunks = this.chunks;
            if (queryChunks == null || queryChunks.Count <= 0)
            {
                return new Dictionary<int, List<string>>();
            }
            Dictionary<int, List<string>> toReturn = new Dictionary<int, List<string>>();
            foreach (QueryChunk qc in queryChunks)
            {
                QueryHierarchy[] qcHierarchies = qc.hierarchies;
                if (qcHierarchies != null)
                {
                    foreach (QueryHierarchy qch in qcHierarchies)
                    {
                        QueryMember[] qMembers = qch.members;
                        if (qMembers != null && qMembers.Length != 0)
                        {
                            int dimTypeId = qch.getDimTypeId(this);
                            // When one dimension type appears in more than one chunk, the first
                            // chunk's codes are kept and the later ones are ignored.
                            if (toReturn.ContainsKey(dimTypeId) == false)
                            {
                                toReturn.Add(dimTypeId, qMembers.Select(qm => qm.code).ToList<string>());
                            }
                        }
                    }
                }
            }
            return toReturn;
        }
        /// <summary>
        /// Adds one chunk's display-state codes, member codes and display modes to the two shared
        /// dictionaries; any null argument makes this return with no change.
        /// </summary>
        private void addToFetchInformation(QueryChunk qc,
            Dictionary<int, List<string>> memberCodesToFetchByDimensionTypeId,
            Dictionary<int, MetaDataEntity.DisplayMode> displayModesByDimensionType)
        {
            if (qc == null || memberCodesToFetchByDimensionTypeId == null || displayModesByDimensionType == null)
            {
                return;
            }
            // We collect the possible display state member codes that are on our query chunks.
            var displayStateMemberCodes = qc.getDisplayStateMemberCodes(cube, this);
            if (displayStateMemberCodes != null && displayStateMemberCodes.Count > 0)
            {
                // Dictionary.Add throws on a repeated key, so a dimension type with display-state
                // codes must not already have codes in the shared dictionary.
                displayStateMemberCodes.ToList().ForEach(kvp => memberCodesToFetchByDimensionTypeId.Add(kvp.Key, kvp.Value.ToList()));
            }
            // We collect the regular member codes and display modes.
            QueryHierarchy[] hierarchies = qc.hierarchies;
            if (hierarchies != null)
            {
                foreach (QueryHierarchy qh in hierarchies)
                {
                    int dimTypeId = qh.getDimTypeId(this);
                    // Also Add, so each dimension type may have a display mode recorded only once
                    // across all the chunks passed in with the same dictionary.
                    displayModesByDimensionType.Add(dimTypeId, qh.displayModeEnum);
                    if (qh.members != null && qh.members.Length > 0)
                    {
                        // Regular member codes go through addList, so a dimension type that
                        // already has display-state codes gets its members added under the
                        // existing key.
                        memberCodesToFetchByDimensionTypeId.addList<int, string>(dimTypeId, qh.members.Select(qm => qm.code).ToList(), false);
                    }
                }
            }
        }
        // Sets up the parameter to communicate which member codes need to actually be read,
        // and the display mode of each dimension type.
        public Dictionary<int, List<string>> getMemberCodesToFetch(out Dictionary<int, MetaDataEntity.DisplayMode> displayModesByDimensionType)
        {
            // Both dictionaries are new on each call and are filled from rows, then columns, then
            // slicers, sharing their keys across the three chunks.
            displayModesByDimensionType = new Dictionary<int, MetaDataEntity.DisplayMode>();
            Dictionary<int, List<string>> memberCodesToFetchByDimensionTypeId = new Dictionary<int, List<string>>();
            addToFetchInformation(this.rowQueryChunk, memberCodesToFetchByDimensionTypeId, displayModesByDimensionType);
            addToFetchInformation(this.columnQueryChunk, memberCodesToFetchByDimensionTypeId, displayModesByDimensionType);
            // The slicer chunk is only read when the query has slicers.
            if (hasSlicers)
            {
                addToFetchInformation(this.slicerQueryChunk, memberCodesToFetchByDimensionTypeId, displayModesByDimensionType);
            }
            return memberCodesToFetchByDimensionTypeId;
        }
        // Rebuild the per query tuple hierarchy members.
        private void getPerQueryTHMs()
        {
            // per Query THMs:
            _writeCompleteTHMs = new ArrayList();
            _readCompleteTHMs = new ArrayList();
            _slicerTHMs = new ArrayList();
            _rdoTHMs = new ArrayList();
            _wdoTHMs = new ArrayList();
            _rowAxisTHMs = new ArrayList();
            _columnAxisTHMs = new ArrayList();
            _lqTHMs = new ArrayList();
            // haveDTIDs holds the dimension types already covered by slicer, row, column or linked
            // tuples. haveRDODTIDS and haveWDTIDS hold those given read or write overrides, so
            // each dimension type is filled by one source at most.
            ArrayList haveDTIDs = new ArrayList();
            ArrayList haveRDODTIDS = new ArrayList();
            ArrayList haveWDTIDS = new ArrayList();
            // Slicer hierarchies and members.
            QueryChunk qc;
            // Slicers come first; each slicer hierarchy contributes its member at tuple 0.
            if (hasSlicers)
            {
                qc = slicerQueryChunk;
                qc.ensureTreeAndMap(cube, this);
                for (int i = 0; i < qc.numHierarchies; ++i)
                {
                    TupleHM tHM = null;
                    // getPerQueryLinkedTHM returns null, so the tuple is always built from the
                    // chunk member below.
                    if (useLinkedHierarchyInTuples && hasLinkedQueryMembers())
                    {
                        tHM = getPerQueryLinkedTHM(qc.hierarchies[i].getDimTypeId(cube));
                    }
                    if (tHM == null)
                    {
                        Member mem = qc.getMember(i, 0);
                        Hierarchy h = qc.getHierarchy(i, 0, cube, this);
                        tHM = new TupleHM(mem, h);
                    }
                    _slicerTHMs.Add(tHM);
                    haveDTIDs.Add(qc.hierarchies[i].getDimTypeId(this));
                }
            }
            rowQueryChunk.ensureTreeAndMap(cube, this);
            columnQueryChunk.ensureTreeAndMap(cube, this);
            qc = rowQueryChunk;
            // Each position's hierarchy is taken from tuple 0 and reused for every row tuple.
            Hierarchy[] hiers = new Hierarchy[qc.numHierarchies];
            for (int i = 0; i < qc.hierarchies.Length; ++i)
            {
                haveDTIDs.Add(qc.hierarchies[i].getDimTypeId(this));
                hiers[i] = qc.getHierarchy(i, 0, cube, this);
            }
            // One array per row tuple, indexed by tuple number; getCrossing reads it with
            // qcoord.row. The column block below does the same with qcoord.column.
            for (int i = 0; i < qc.numTuples; ++i)
            {
                TupleHM[] tupleHMArray = new TupleHM[qc.numHierarchies];
                Member[] memberArray = qc.getMembers(i);
                for (int j = 0; j < qc.numHierarchies; ++j)
                {
                    tupleHMArray[j] = new TupleHM(memberArray[j], hiers[j]);
                }
                _rowAxisTHMs.Add(tupleHMArray);
            }
            qc = columnQueryChunk;
            hiers = new Hierarchy[qc.numHierarchies];
            for (int i = 0; i < qc.hierarchies.Length; ++i)
            {
                haveDTIDs.Add(qc.hierarchies[i].getDimTypeId(this));
                hiers[i] = qc.getHierarchy(i, 0, cube, this);
            }
            for (int i = 0; i < qc.numTuples; ++i)
            {
                TupleHM[] tupleHMArray = new TupleHM[qc.numHierarchies];
                Member[] memberArray = qc.getMembers(i);
                for (int j = 0; j < qc.numHierarchies; ++j)
                {
                    tupleHMArray[j] = new TupleHM(memberArray[j], hiers[j]);
                }
                _columnAxisTHMs.Add(tupleHMArray);
            }
            //LQ Members
            if (hasLinkedQueryMembers())
            {
                // Linked query tuples cover dimension types that are not on any axis; hierarchies
                // with no linked member are skipped.
                var lqHs = getAvailableHierarchies(true);
                if (lqHs != null && lqHs.Any())
                {
                    foreach (Hierarchy h in lqHs)
                    {
                        TupleHM lqMemberHm = null;
                        if (useLinkedHierarchyInTuples)
                        {
                            lqMemberHm = getPerQueryLinkedTHM(h.dimensionTypeId);
                        }
                        if (lqMemberHm == null)
                        {
                            LinkedQueryReturnCode lqrc = LinkedQueryReturnCode.LQRC_Ok;
                            Member lqMember = getLinkedQueryMember(h.dimensionTypeId, out lqrc);
                            // No linked member for this hierarchy, so its dimension type is left
                            // free for an override or default below.
                            if (lqMember == null)
                            {
                                continue;
                            }
                            lqMemberHm = new TupleHM(lqMember, h);
                        }
                        _lqTHMs.Add(lqMemberHm);
                        haveDTIDs.Add(h.dimensionTypeId);
                    }
                }
            }
            //RDOs
            var rdo = readDefaultOverrides;
            // Read default overrides apply only to dimension types not already on a slicer, axis
            // or linked query, and only the first override per dimension type is kept.
            if (rdo != null && rdo.Length > 0)
            {
                foreach (ReadDefaultOverride ro in rdo)
                {
                    Hierarchy h = cube.getHierarchyByDimensionType(ro.dimensionTypeId);
                    if (h != null)
                    {
                        if (!haveDTIDs.Contains(h.dimensionTypeId))
                        {
                            if (!haveRDODTIDS.Contains(h.dimensionTypeId))
                            {
                                Member m = getReadDefaultMember(ro.dimensionTypeId);
                                if (m != null)
                                {
                                    _rdoTHMs.Add(new TupleHM(m, h));
                                    haveRDODTIDS.Add(h.dimensionTypeId);
                                }
                            }
                        }
                    }
                }
            }
            //WDO for frequency
            Hierarchy fHierarchy = cube.getFrequencyHierarchy();
            // A write default tuple is added only for the frequency hierarchy, and only when it is
            // not already covered by another tuple.
            if (fHierarchy != null)
            {
                if (!haveDTIDs.Contains(fHierarchy.dimensionTypeId))
                {
                    if (!haveWDTIDS.Contains(fHierarchy.dimensionTypeId))
                    {
                        Member wdo = getWriteDefaultMember(fHierarchy.dimensionTypeId);
                        if (wdo != null)
                        {
                            this._wdoTHMs.Add(new TupleHM(wdo, fHierarchy));
                            haveWDTIDS.Add(fHierarchy.dimensionTypeId);
                        }
                    }
                }
            }
            // Complete tuples coming up next.
            for (int i = 0; i < cube.hierarchies.Length; ++i)
            {
                // Every remaining server hierarchy gets its read default unless a read override
                // covers it, and its write default unless a write override covers it.
                Hierarchy h = cube.hierarchies[i];
                //If its not a server dimension ignore it
                if (!h.isServer())
                {
                    continue;
                }
                // Dimension types already on a slicer, axis or linked query get no default tuple.
                if (haveDTIDs.Contains(h.dimensionTypeId))
                {
                    continue;
                }
                // For example, with the frequency hierarchy free and given a write override, it
                // still gets a read complete tuple but no write complete one.
                if (!haveRDODTIDS.Contains(h.dimensionTypeId))
                {
                    Member m = h.getReadDefault();
                    if (m != null)
                    {
                        _readCompleteTHMs.Add(new TupleHM(m, h));
                    }
                }
                // A hierarchy with no write default gets no write complete tuple, and the same
                // holds for read defaults above.
                if (!haveWDTIDS.Contains(h.dimensionTypeId))
                {
                    Member m = h.getWriteDefault();
                    if (m != null)
                    {
                        _writeCompleteTHMs.Add(new TupleHM(m, h));
                    }
                }
            }
        }
    }
}
