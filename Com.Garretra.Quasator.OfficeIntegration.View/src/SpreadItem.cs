using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SpreadItem
    {

        private SpreadDirection _setSpreadDirection;

        private List<List<KeyValuePair<ViewCoordinate, Object>>> _setDestRange;

        private List<KeyValuePair<ViewCoordinate, Object>> _setSrcRange;

        private double _finalPercent;



        private List<KeyValuePair<ViewCoordinate, Object>> srcColList;
        private List<KeyValuePair<ViewCoordinate, Object>> srcRowList;
        private SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> destDict;

        private SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> _originalSrcERH;
        private SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> _originalDestERH;

        private SpreadOptions _previousSpreadOptions;

        private Table _table;

        private bool _topDownForm;

        private const int SRCCELL_VALUEISZERO = (1 << 0);
        private const int SRCCELL_SRCNOTWRITABLE = (1 << 1);
        private const int SRCCELL_SRCPARTOFDEST = (1 << 2);
        private const int SRCCELL_IMPLICITALLOC = (1 << 3);
        private const int SRCCELL_VCMEMBER = (1 << 4);

        private const int DESTCELL_PROTECTED = (1 << 0);
        private const int DESTCELL_READPROTECTED = (1 << 1);
        private const int DESTCELL_SERVERSIDECM = (1 << 2);
        private const int DESTCELL_CLIENTSIDECM = (1 << 3);
        private const int DESTCELL_VCMEMBER = (1 << 4);
        private const int DESTCELL_NONZERO = (1 << 5);
        private const int DESTCELL_ROLLUP = (1 << 6);

        private Dictionary<ViewCoordinate, TupleHM[]> _coordTupleDict;

        private bool _moreThanOneTimeMember;

        private Dictionary<ViewCoordinate, int> _srcCellAttributeDict;

        private Dictionary<ViewCoordinate, int> _destCellAttributeDict;

        // allowable attributes in the destination region

        private static int DESTCELL_CONSIDERPATTERN = DESTCELL_PROTECTED | DESTCELL_READPROTECTED
            | DESTCELL_SERVERSIDECM | DESTCELL_CLIENTSIDECM | DESTCELL_VCMEMBER;

        private static int DESTCELL_IGNOREALL = DESTCELL_ROLLUP;
        private readonly List<int> _dimTypeIdsOnTableInDirection = new List<int>();
        private int _targetDimIndex = -1;

        /// <summary>
        /// Public enums.
        /// </summary>

        //sets the direction to be either in rows or in columns.
        public enum SpreadDirection
        {
            SD_NotValid,
            SD_Row,
            SD_Column,
            SD_RowPreferred,
            SD_ColumnPreferred
        }

        /// <summary>
        /// private enums.
        /// </summary>



        //describes the attribute on the sources cells.
        private enum SpreadSourceAttr
        {
            SS_SRCISZERO,
            SS_SRCISNOTWRITABLE
        }

        //Main constructor of the spread class
        // src - original source row or column of the highlighted cells
        // dest - dest which is a superset of the src range
        public SpreadItem(Table table, SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> srcDict,
            SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> destDict,
            SpreadOptions previousSpreadOptions)
        {
            _table = table;
            _previousSpreadOptions = (previousSpreadOptions == null) ? new SpreadOptions() : previousSpreadOptions;

            var provider = _table.book.serverProvider;
            if (provider != null && provider.getTPI() != null)
            {
                var workflowMethod = provider.getTPI().getWorkflowMethod(null);
                if (workflowMethod == Constants.WorkflowMethod.TopDown ||
                    workflowMethod == Constants.WorkflowMethod.TOP_DOWN_VBA)
                {
                    _topDownForm = true;
                }
            }

            buildSrcAndDestStructures(srcDict, destDict);
        }


        public List<KeyValuePair<ViewCoordinate, Object>> getSourceRange()
        {
            return _setSrcRange;
        }

        public List<List<KeyValuePair<ViewCoordinate, Object>>> getDestinationRange()
        {
            return _setDestRange;
        }

        public List<KeyValuePair<ViewCoordinate, Object>> getDestinationRangeAsListOfKeyValuePair()
        {
            List<KeyValuePair<ViewCoordinate, Object>> getDestinationRangeAsListOfKeyValuePair = new List<KeyValuePair<ViewCoordinate, Object>>();
            foreach (List<KeyValuePair<ViewCoordinate, Object>> r in getDestinationRange())
            foreach (KeyValuePair<ViewCoordinate, Object> coord in r)
            {
                getDestinationRangeAsListOfKeyValuePair.Add(coord);
            }
            return getDestinationRangeAsListOfKeyValuePair;
        }

        /// <summary>
        /// given the source and destination range, 
        /// determine in which order the table has to loop through to fill the data
        /// </summary>
        private void setRangesWithDirection()
        {
            // Must be cleared first because isValid can run again after a change of direction.
            // Without this, the IDs from both axes would pile up.
            _dimTypeIdsOnTableInDirection.Clear();
            // For a row spread, each column of the selection becomes one destination list paired
            // with one cell of the source row. For a column spread, each row key of destDict is
            // already one destination list.
            if (_setSpreadDirection == SpreadDirection.SD_Row)
            {
                // flip the destination structure so the keys are columns and the values the coordinates in the allocation range
                SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> colDestDict =
                    new SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>>();
                foreach (int r in destDict.Keys)
                foreach (KeyValuePair<ViewCoordinate, Object> coord in destDict[r])
                {
                    if (!colDestDict.TryGetValue(coord.Key.column, out List<KeyValuePair<ViewCoordinate, Object>> colKVPList))
                    {
                        colKVPList = new List<KeyValuePair<ViewCoordinate, Object>>();
                        colKVPList.Add(coord);
                        colDestDict.Add(coord.Key.column, colKVPList);
                    }
                    else
                    {
                        colDestDict[coord.Key.column].Add(coord);
                    }
                }
                // flatten the new structure down into a list
                _setDestRange = new List<List<KeyValuePair<ViewCoordinate, Object>>>(colDestDict.Count);
                foreach (List<KeyValuePair<ViewCoordinate, Object>> colKVPList in colDestDict.Values)
                {
                    _setDestRange.Add(colKVPList);
                }

                _setSrcRange = srcRowList;

                // store which types of time members (BLTD) are part of the structure we are spreading in
                foreach (QueryHierarchy dim in _table.getQuery().rowQueryChunk.hierarchies)
                {
                    _dimTypeIdsOnTableInDirection.Add(dim.getDimTypeId(_table.getQuery().cube));
                }
            }
            else
            {
                // loop through to create the destination range
                _setDestRange = new List<List<KeyValuePair<ViewCoordinate, Object>>>(srcColList.Count);
                foreach (int count in destDict.Keys)
                {
                    _setDestRange.Add(destDict[count]);
                }

                _setSrcRange = srcColList;

                // store which types of time members (BLTD) are part of the structure we are spreading in
                foreach (QueryHierarchy dim in _table.getQuery().columnQueryChunk.hierarchies)
                {
                    _dimTypeIdsOnTableInDirection.Add(dim.getDimTypeId(_table.getQuery().cube));
                }
            }

            initializeCoordTupleCache();

            // The target dimension position is taken from the first destination cell and reused
            // for every cell. This assumes all crossings have the same hierarchy order. An empty
            // destination throws here.
            KeyValuePair<ViewCoordinate, Object> firstCoordKVP = getDestinationRangeAsListOfKeyValuePair().ElementAt(0);
            var provider = _table.book.serverProvider;
            if (provider != null && provider.getTPI() != null)
            {
                var targetProviderInterface = provider.getTPI();
                var targetDim = targetProviderInterface.getTargetDimension();
                var targetHier = targetProviderInterface.getTargetHierarchy(targetDim);
                var tupleHMs = _coordTupleDict[firstCoordKVP.Key];
                for (var index = 0; index < tupleHMs.Length; index++)
                {
                    // A tuple matches only when both the dimension ID and the hierarchy ID equal
                    // the provider's target.
                    if (tupleHMs[index].hierarchy.dimensionDTO.ID == targetDim && tupleHMs[index].hierarchy.Id == targetHier)
                    {
                        _targetDimIndex = index;
                        break;
                    }
                }
            }
        }


        // check the spread rules against a certain direction
        private bool directionOkToSpread(List<KeyValuePair<ViewCoordinate, Object>> tlist, int numNonZeroCells)
        {
            // A direction can be used only when its source list is non-empty and every cell holds
            // a non-zero, non-NaN double.
            if (tlist == null || tlist.Count < 1)
            {
                return false;
            }
            if (numNonZeroCells != tlist.Count)
            {
                return false;
            }
            return true;
        }

        // count the number of non zero cells in a list
        private int numNonZeroCells(List<KeyValuePair<ViewCoordinate, Object>> tlist)
        {
            int nonZCellCount = 0;
            if (tlist == null || tlist.Count <= 0)
                return nonZCellCount;
            foreach (KeyValuePair<ViewCoordinate, Object> observatonValue in tlist)
            {
                // Non-double values such as strings count as zero, so they make the direction
                // unusable.
                if (observatonValue.Value != null && observatonValue.Value is Double &&
                    !Double.IsNaN((double)observatonValue.Value) && (double)observatonValue.Value != 0.0)
                {
                    nonZCellCount++;
                }
            }
            return nonZCellCount;
        }


        // called for the first spread operation on an original user selection -  [ the original input structure src and dest ] 
        // by default the direction that the direction function returns
        public SpreadDirection getUserSetSpreadDirection()
        {
            return _setSpreadDirection;
        }

        public double getFinalPercent()
        {
            return _finalPercent;
        }

        // gets the number of rows and columns in the destination structures
        // this is called during determination of the spread direction
        private void getNumOfRowsAndColumnsInDestRange(out int rowDestCount, out int columnDestCount)
        {
            rowDestCount = 0;
            columnDestCount = 0;
            if (destDict == null || destDict.Count <= 0)
                return;

            // The column count is taken from the first destination row only, which assumes every
            // row lists the same columns.
            rowDestCount = destDict.Keys.Count();
            // work to get the columns
            Dictionary<int, int> DestColCount = new Dictionary<int, int>();
            // we know that all the keys in the _dest structure contain the same lists, they will all contain the same number of columns.
            KeyValuePair<int, List<KeyValuePair<ViewCoordinate, Object>>> rowDestList = destDict.ElementAt(0);
            foreach (KeyValuePair<ViewCoordinate, Object> observationValue in rowDestList.Value)
            {
                int lastValue;
                if (DestColCount.TryGetValue(observationValue.Key.column, out lastValue))
                {
                    DestColCount[observationValue.Key.column]++;
                }
                else
                {
                    DestColCount.Add(observationValue.Key.column, 1);
                }
            }
            columnDestCount = DestColCount.Count;
            return;
        }


        //Determines whether the row or column is preferred as the spreading dimension based on the information
        //already stored in the constructor of SpreadItem.
        public SpreadDirection getSpreadDirection()
        {
            //Number of descriptions tuples on the left or rightmost column selected.
            int nonZRowCellCount = 0;

            //Number of descriptions tuples on the topmost row or bottommost row selected.
            int nonZColCellCount = 0;

            nonZRowCellCount = numNonZeroCells(srcRowList);
            nonZColCellCount = numNonZeroCells(srcColList);

            // if both rows and columns are ok, lets determine which direction to use.
            if (directionOkToSpread(srcRowList, nonZRowCellCount) == false &&
                directionOkToSpread(srcColList, nonZColCellCount) == false)
            {
                return SpreadDirection.SD_NotValid;
            }
            if (directionOkToSpread(srcRowList, nonZRowCellCount) == true &&
                directionOkToSpread(srcColList, nonZColCellCount) == false)
            {
                return SpreadDirection.SD_Row;
            }
            else if (directionOkToSpread(srcColList, nonZColCellCount) == true &&
                     directionOkToSpread(srcRowList, nonZRowCellCount) == false)
            {
                return SpreadDirection.SD_Column;
            }

            if (nonZRowCellCount == 1 || nonZColCellCount == 1)
            {
                int rowNum, colNum;
                getNumOfRowsAndColumnsInDestRange(out rowNum, out colNum);
                if (rowNum > 1)
                    return (SpreadDirection.SD_Row);
                if (colNum > 1)
                    return (SpreadDirection.SD_Column);
            }

            if (nonZRowCellCount >= nonZColCellCount)
            {
                return SpreadDirection.SD_RowPreferred;
            }

            return SpreadDirection.SD_ColumnPreferred;
        }


        //Determines if the member in the row or column, the direction we are spreading, occurs more than once.
        //This check is needed to determine whether this member is a leaf or preleaf and controls the state of 
        //the spread pattern radio buttons.
        public bool moreThanOneTimeInSpreadDirection()
        {
            return _moreThanOneTimeMember;
        }

        public SpreadOptions getPreviousSpreadOptions()
        {
            return _previousSpreadOptions;
        }


        //If there is only a single time member in the direction or we ended up spreading into a preleaf position,
        //reset the spread pattern in previous spread options to 'replicate across'. This is because 'Quarters' is not
        //a valid choice for single time.
        public void adjustPreviousSpreadPattern()
        {
            SpreadOptions so = getPreviousSpreadOptions();
            if (so == null)
            {
                return;
            }
            if (moreThanOneTimeInSpreadDirection() == false)
            {
                if (so.spreadPattern == SpreadPattern.SP445 ||
                    so.spreadPattern == SpreadPattern.SP454 ||
                    so.spreadPattern == SpreadPattern.SP544)
                {
                    so.spreadPattern = SpreadPattern.EVEN;
                }
            }
        }


        // The tlist is either srcRowList or srcColumnList and the _spreadDirection.
        // 
        // If the spreadDirection is Row, the spreadable coordinate is always the first coordinate in a column.
        // By Construction, tlist is either rowList or columnList, we can access the first coordinate in tlist
        // and get the column value and cache the second coordinate in the given row to check if it was cached for
        // the previous column.
        // 
        // If the spreadDirection is Column x, the spreadable coordinate is always the first coordinate in the row.
        // By Construction, tlist is either rowList or columnList, we can access the first coordinate in tlist and get the
        // cache the first coordinate in the given column to check if it was cached for the next column.
        private bool singleCellSpread(SpreadDirection sd)
        {
            // Only a one-row, one-cell destination can be a single-cell spread, and only when that
            // cell is the source itself.
            if (destDict.Count > 1)
            {
                return false;
            }
            List<KeyValuePair<ViewCoordinate, Object>> srcList = destDict.ElementAt(0).Value;
            if (srcList != null && srcList.Count > 1)
            {
                return false;
            }
            else
            {
                // An empty first destination list reaches this index and throws.
                KeyValuePair<ViewCoordinate, Object> destKVP = srcList[0];
                if (sd == SpreadDirection.SD_Row)
                {
                    if (srcRowList.Count > 1)
                        return false;
                    KeyValuePair<ViewCoordinate, Object> row = srcRowList.ElementAt(0);
                    if (row.Key.row == destKVP.Key.row && row.Key.column == destKVP.Key.column)
                        return true;
                }
                else if (sd == SpreadDirection.SD_Column)
                {
                    if (srcColList.Count > 1)
                        return false;
                    KeyValuePair<ViewCoordinate, Object> col = srcColList.ElementAt(0);
                    if (col.Key.row == destKVP.Key.row && col.Key.column == destKVP.Key.column)
                        return true;
                }
            }
            return false;
        }




        private SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> getSourceRangeAsSortedDictionary()
        {
            SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> srcERH =
                new SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>>();
            foreach (var kvp in getSourceRange())
            {
                if (srcERH.TryGetValue(kvp.Key.row, out List<KeyValuePair<ViewCoordinate, Object>> srcList))
                {
                    srcList.Add(kvp);
                }
                else
                {
                    srcList = new List<KeyValuePair<ViewCoordinate, Object>>();
                    srcList.Add(kvp);
                    srcERH.Add(kvp.Key.row, srcList);
                }
            }
            return srcERH;
        }


        // returns SPREADOK for this spread item if the spread item is valid w.r.t the original input srcDict and destDict
        // given a spread direction which we computed the first time around.
        public SpreadReturnCode isValid(SpreadDirection sd)
        {
            if (sd == SpreadDirection.SD_NotValid)
            {
                return SpreadReturnCode.SPREAD_SOURCEZERO;
            }

            // The Preferred variants are only hints. They become a strict direction before the
            // state is built.
            if (sd == SpreadDirection.SD_ColumnPreferred)
            {
                sd = SpreadDirection.SD_Column;
            }

            if (sd == SpreadDirection.SD_RowPreferred)
            {
                sd = SpreadDirection.SD_Row;
            }

            // The row-list test alone decides this result. The combined test adds nothing to it.
            if (((srcColList == null || srcColList.Count <= 0) &&
                (srcRowList == null || srcRowList.Count <= 0)) ||
                (srcRowList == null || srcRowList.Count <= 0))
            {
                return SpreadReturnCode.SPREAD_NO_SOURCE;
            }

            if (destDict == null || destDict.Count <= 0)
            {
                return SpreadReturnCode.SPREAD_NO_DEST;
            }

            if (singleCellSpread(sd) == true)
            {
                return SpreadReturnCode.SPREAD_SINGLE_CELL;
            }

            _setSpreadDirection = sd;

            // supports SE-side situations where the beginning reference grid has more structure than the expected structure - rows/columns/cells
            setRangesWithDirection();
            // The spread pairs the source and destination lists by index, so their counts must
            // match before anything else is indexed.
            if (getSourceRange().Count != getDestinationRange().Count)
            {
                return SpreadReturnCode.SPREAD_ROWS_SRC_DEST_CELLS_NOTEQUAL;
            }

            // Keeps the source and destination so that later source or destination changes can
            // rebuild against the other, unchanged side.
            _originalSrcERH = getSourceRangeAsSortedDictionary();
            _originalDestERH = destDict;

            gatherCellInformation();
            if (getMemberInformationInRange() == false) return SpreadReturnCode.SPREAD_FREQCURR_NOTALLOWED;

            return SpreadReturnCode.SPREADOK;
        }

        /// <summary>
        /// The concept here is that the user has changed the direction. So we want to see
        /// if this change will allow a set source and destination pair to be valid
        /// once the user selects a spread option, the spread direction kept as the original
        /// input request - srcdic and destdict and stored to the getUserSetSpreadDirection function
        /// </summary>
        public bool userInitiatedDirectionChange(SpreadDirection sd)
        {
            if (this.getUserSetSpreadDirection() == sd)
            {
                return true;
            }

            if (isValid(sd) != SpreadReturnCode.SPREADOK)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// The concept here is that the user has changed the source. So we want to see
        /// if the destination is still viable, along with the new source.
        /// </summary>
        public bool userInitiatedSourceChange(SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> newSrcDict)
        {
            // This rebuild uses the destination saved by the last successful isValid. That value
            // is null if isValid never got that far.
            buildSrcAndDestStructures(newSrcDict, _originalDestERH);
            SpreadDirection sd = getSpreadDirection();

            if (isValid(sd) != SpreadReturnCode.SPREADOK)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// The concept here is that the user has changed the dest. So we want to see
        /// if the source is still viable, along with the new destination.
        /// </summary>
        public bool userInitiatedDestChange(SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> newDestDict)
        {
            // The source saved by isValid is already grouped by row, so it can be passed back as a
            // source dictionary.
            buildSrcAndDestStructures(_originalSrcERH, newDestDict);
            SpreadDirection sd = getSpreadDirection();
            if (isValid(sd) != SpreadReturnCode.SPREADOK)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// srcColList gets the first cell of each source row, and srcRowList gets every cell of the
        /// first source row. A null or empty srcDict leaves the previous lists and destDict
        /// unchanged.
        /// </summary>
        private void buildSrcAndDestStructures(SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> srcDict,
            SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> destDict)
        {
            if (srcDict == null || srcDict.Count <= 0)
            {
                return;
            }

            this.srcRowList = new List<KeyValuePair<ViewCoordinate, Object>>();
            this.srcColList = new List<KeyValuePair<ViewCoordinate, Object>>();
            foreach (int rowCount in srcDict.Keys)
            {
                if (srcDict[rowCount] != null && srcDict[rowCount].Count > 0)
                {
                    this.srcColList.Add(srcDict[rowCount].ElementAt(0));
                }
            }

            KeyValuePair<int, List<KeyValuePair<ViewCoordinate, Object>>> firstKeyValue = srcDict.ElementAt(0);
            foreach (KeyValuePair<ViewCoordinate, Object> kvp in firstKeyValue.Value)
            {
                this.srcRowList.Add(kvp);
            }

            this.destDict = destDict;
        }


        // scan the current observation value, if the column dimension type is a VC member, return the source attr to stick SRCCELL_SRCISVC   
        private bool isCoordinateAVC(ViewCoordinate vcoord)
        {
            var tpQueryResult = _table.getCrossing(vcoord, Constants.CrossingQueryMode.ALL_HIERARCHIES_NO_MEASURES, false);
            foreach (var tmhm in tpQueryResult)
            {
                if (tmhm.member.isVirtual())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// method to check the source cells in the data range for vc
        /// </summary>
        public bool srcCellsContainVC()
        {
            foreach (var srcCell in getSourceRange())
            {
                if (isCoordinateAVC(srcCell.Key) == true)
                    return true;
            }
            return false;
        }

        // method to check the destination cells in the data range for vc
        public bool destCellsContainVC()
        {
            foreach (var desCell in getDestinationRangeAsListOfKeyValuePair())
            {
                if (isCoordinateAVC(desCell.Key))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// The crossing of each coordinate is fetched once and cached. A coordinate that is in both
        /// the source and the destination is fetched only once.
        /// </summary>
        private void addCoordinateTuples(List<KeyValuePair<ViewCoordinate, Object>> range)
        {
            foreach (var obsCoord in range)
            {
                TupleHM[] tupArr = null;
                if (_coordTupleDict.TryGetValue(obsCoord.Key, out tupArr) == false)
                {
                    tupArr = _table.getReadCompleteCrossing(obsCoord.Key, false);
                    _coordTupleDict.Add(obsCoord.Key, tupArr);
                }
            }
        }

        private void initializeCoordTupleCache()
        {
            _coordTupleDict = new Dictionary<ViewCoordinate, TupleHM[]>();

            // source range first;
            List<KeyValuePair<ViewCoordinate, Object>> range = getSourceRange();
            addCoordinateTuples(range);

            range = getDestinationRangeAsListOfKeyValuePair();
            addCoordinateTuples(range);
        }

        /// <summary>
        /// Finds the tuple position of dimTypeId from the first cached cell and reuses that
        /// position for every other cell. This assumes all crossings have the same layout.
        /// </summary>
        private bool moreThanOneMemberInRange(int dimTypeId)
        {
            int tupleCount = -1;
            Member prevMember = null;
            foreach (var kvp in getDestinationRangeAsListOfKeyValuePair())
            {
                TupleHM[] tupArr = null;
                if (_coordTupleDict.TryGetValue(kvp.Key, out tupArr))
                {
                    if (tupleCount == -1)
                    {
                        // This first time, we need to walk the tuple to get the target dim.
                        // After that, we can just keep using tupleCount
                        foreach (TupleHM tupleHM in tupArr)
                        {
                            // If no hierarchy matches, tupleCount ends on the last index and that
                            // hierarchy's member is compared instead.
                            tupleCount++;
                            if (tupleHM.hierarchy.dimensionTypeId == dimTypeId)
                                break;
                        }
                    }
                    if (prevMember == null)
                    {
                        prevMember = tupArr[tupleCount].member;
                        continue;
                    }
                    // Members are compared by reference. The result is correct only if the
                    // crossing lookup returns shared Member instances.
                    if (prevMember != tupArr[tupleCount].member)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Returns false when a frequency or currency dimension on either axis has more than one
        /// member across the destination. It also sets _moreThanOneTimeMember for the time
        /// dimension on the axis that matches the spread direction.
        /// </summary>
        private bool getMemberInformationInRange()
        {
            Query eg = _table.getQuery();
            _moreThanOneTimeMember = false;
            Cube cube = eg.cube;

            //1. goes over the col dimensions and checks for an occurence of currencies in the range...if there are more than
            //one currencies then it is invalid.

            foreach (QueryHierarchy dim in eg.columnQueryChunk.hierarchies)
            {
                // This passes the query itself, while setRangesWithDirection passes the cube to
                // getDimTypeId. The two calls are not interchangeable without checking that
                // overload.
                int dimTypeId = dim.getDimTypeId(eg);
                Hierarchy dimHierarchy = dim.getMetaDataHierarchy(cube, eg);

                if (dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Frequency ||
                    dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Currency)
                {
                    if (moreThanOneMemberInRange(dimTypeId) == true)
                        return false;
                    continue;
                }
                else if (dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Time &&
                        getUserSetSpreadDirection() == SpreadDirection.SD_Column)
                {
                    _moreThanOneTimeMember = moreThanOneMemberInRange(dimTypeId);
                }
            }


            // 2. goes over the row dimensions and checks for an occurrence of currencies in the range, if there are more than one
            // currencies then it is invalid.

            foreach (QueryHierarchy dim in eg.rowQueryChunk.hierarchies)
            {
                int dimTypeId = dim.getDimTypeId(eg);
                Hierarchy dimHierarchy = dim.getMetaDataHierarchy(cube, eg);

                if (dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Frequency ||
                    dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Currency)
                {
                    if (moreThanOneMemberInRange(dimTypeId) == true)
                        return false;
                    continue;
                }
                else if (dimHierarchy.dimensionTypeRole == Constants.DimTypeRole_Time &&
                        getUserSetSpreadDirection() == SpreadDirection.SD_Row)
                {
                    _moreThanOneTimeMember = moreThanOneMemberInRange(dimTypeId);
                }
            }
            return true;
        }


        //Spreading of P and A frequency members are not supported, so check to make sure the source and destination ranges
        //do not contain P and A members.
        private SpreadReturnCode frequencyOkOnSpread(Cube cube, TupleHM[] tcrossing, bool moreThanOneTimeMember)
        {
            // Stays empty when the crossing has no frequency dimension, and then falls through to
            // SPREAD_FREQ_NOTOK.
            string freqPartId = "";
            bool accountIsFlow = false;
            bool accountIsStatBalance = false;
            bool accountIsStat = false;



            foreach (TupleHM crossings in tcrossing)
            {
                if (crossings.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Frequency)
                {
                    freqPartId = (crossings.member).Code;
                }
                else if (crossings.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    // This assumes the member of the measure dimension is always an AccountMember.
                    // The cast throws if it is not.
                    AccountMember am = (AccountMember)(object)crossings.member;
                    accountIsStat = am.isStatisticalNonFrequency();
                    accountIsFlow = am.isFlow();
                    accountIsStatBalance = am.statisticalBalance;
                }
            }

            if (freqPartId.CompareTo(Constants.Frequency_PA_Member) == 0)
            {
                return SpreadReturnCode.SPREADOK;
            }

            if (freqPartId.CompareTo(Constants.Frequency_PTD_Member) == 0)
            {
                if (accountIsStat == true)
                {
                    return SpreadReturnCode.SPREADOK;
                }
                if (accountIsStatBalance == false && accountIsFlow == false && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_BALANCE_PTD_TIME);
                }
                if (accountIsStatBalance == true && accountIsFlow == false && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_STATBAL_PTD_TIME);
                }
                return SpreadReturnCode.SPREADOK;
            }

            // YTD checks run from the most specific case to the least. Statistical non-frequency
            // accounts pass, then statistical balance with flow, then statistical balance alone,
            // then flow, then plain balance.
            if (freqPartId.CompareTo(Constants.Frequency_YTD_Member) == 0)
            {
                if (accountIsStat == true)
                {
                    return SpreadReturnCode.SPREADOK;
                }
                if (accountIsStatBalance == true && accountIsFlow == true && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_STATFLOW_YTD_TIME);
                }
                if (accountIsStatBalance == true && accountIsFlow == false && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_STATBAL_YTD_TIME);
                }
                if (accountIsFlow == true && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_FLOW_YTD_TIME);
                }
                if (accountIsFlow == false && moreThanOneTimeMember == true)
                {
                    return (SpreadReturnCode.SPREAD_BALANCE_YTD_TIME);
                }
                return SpreadReturnCode.SPREADOK;
            }
            else
            {
                return SpreadReturnCode.SPREAD_FREQ_NOTOK;
            }
        }



        // Performs frequency and account type related checks at the crossings in the destination range.
        private SpreadReturnCode performFrequencyAccountChecks()
        {
            // Crossings missing from _coordTupleDict are skipped, not failed. The cache normally
            // holds every destination cell because initializeCoordTupleCache loaded them all.
            foreach (var kvp in getDestinationRangeAsListOfKeyValuePair())
            {
                TupleHM[] tupArr = null;
                if (_coordTupleDict.TryGetValue(kvp.Key, out tupArr))
                {
                    SpreadReturnCode src = frequencyOkOnSpread(_table.getCube(), tupArr, this._moreThanOneTimeMember);
                    if (src != SpreadReturnCode.SPREADOK)
                    {
                        return src;
                    }
                }
            }
            return SpreadReturnCode.SPREADOK;
        }


        private bool coordinateInList(List<KeyValuePair<ViewCoordinate, Object>> tlist, ViewCoordinate vcoord)
        {
            if (vcoord.isValid() == false)
            {
                return false;
            }
            if (tlist == null || tlist.Count <= 0)
            {
                return false;
            }
            foreach (KeyValuePair<ViewCoordinate, Object> tkvpair in tlist)
            {
                if (tkvpair.Key.isValid() && tkvpair.Key.column == vcoord.column && tkvpair.Key.row == vcoord.row)
                {
                    return true;
                }
            }
            return false;
        }

        // For every coordinate in the source region, determine the current attribute: zero, not writable (protected or readprotected)
        private void gatherSourceData()
        {
            _srcCellAttributeDict = new Dictionary<ViewCoordinate, int>();

            List<List<KeyValuePair<ViewCoordinate, Object>>> destRange = getDestinationRange();
            List<KeyValuePair<ViewCoordinate, object>> srcRange = getSourceRange();
            int destCount = 0;
            foreach (KeyValuePair<ViewCoordinate, object> obvKVP in srcRange)
            {
                int srcCellAttr = 0;
                ViewCoordinate obvKey = obvKVP.Key;
                // Every source value is cast to double, so a non-numeric source value throws
                // InvalidCastException here. numNonZeroCells only admits source lists that are
                // entirely non-zero doubles.
                if (!(_table.isCellSpreadable(obvKey)))
                {
                    srcCellAttr = CommonUtils.setBit(srcCellAttr, SRCCELL_SRCNOTWRITABLE);
                }
                double obsNum = (double)obvKVP.Value;
                if (Double.IsNaN(obsNum) || obsNum == 0)
                {
                    srcCellAttr = CommonUtils.setBit(srcCellAttr, SRCCELL_VALUEISZERO);
                }

                // The source is compared only with the destination list at its own position, not
                // with the whole destination range.
                if (coordinateInList(destRange.ElementAt(destCount), obvKVP.Key) == true)
                {
                    srcCellAttr = CommonUtils.setBit(srcCellAttr, SRCCELL_SRCPARTOFDEST);
                }

                // Cells with no attributes are not stored. Lookups therefore treat a missing key
                // as attribute 0.
                if (srcCellAttr != 0 && !_srcCellAttributeDict.ContainsKey(obvKVP.Key))
                {
                    _srcCellAttributeDict.Add(obvKVP.Key, srcCellAttr);
                }

                destCount++;
            }
        }


        //Called when we have to set an observation value in the destination region with the attribute like zero, protected
        //readprotected. Note that look at the  CommonUtils code optionsSet to review how this function is used.
        private void setDestException(ViewCoordinate vcoord, int optionToBeSet)
        {
            int retrievedDestCellAttribute;
            // Flags accumulate with OR, so a cell can carry NONZERO together with one writability
            // flag.
            if (_destCellAttributeDict.TryGetValue(vcoord, out retrievedDestCellAttribute))
            {
                if (CommonUtils.optionSet(retrievedDestCellAttribute, optionToBeSet) == false)
                {
                    _destCellAttributeDict[vcoord] = CommonUtils.setBit(retrievedDestCellAttribute, optionToBeSet);
                }
            }
            else
            {
                _destCellAttributeDict.Add(vcoord, optionToBeSet);
            }
        }


        // process the cell writability checks in the destination, branches off to checkDestForVCs during a visit into destination
        private void destWritabilityChecks(KeyValuePair<ViewCoordinate, object> kvp)
        {
            ViewCoordinate vcoord = kvp.Key;
            // The non-zero flag is recorded before the writability test, so spreadable cells with
            // values are still seen by performNonzeroChecks.
            if (kvp.Value is double && !Double.IsNaN((double)kvp.Value) && (double)kvp.Value != 0.0)
            {
                setDestException(vcoord, DESTCELL_NONZERO);
            }

            // Spreadable cells get no other attribute. For cells that are not spreadable, the
            // checks run in order of precedence: server formula, then client calculated member,
            // then protected, then read-protected. A cell matching none of these is treated as a
            // rollup, which is ignored completely during the spread.
            if (_table.isCellSpreadable(vcoord))
            {
                return;
            }

            if (_table.hasQueryResultFormula(vcoord))
            {
                setDestException(vcoord, DESTCELL_SERVERSIDECM);
                return;
            }
            if (_table.hasCalculatedMembers())
            {
                DataChunk dataChunk = _table.getDataChunk();
                if (dataChunk != null)
                {
                    DataChunkCoordinate dataChunkCoord = vcoord.toDataChunkCoordinate(dataChunk);
                    if (dataChunk.attributeMap.isCalculatedMember(dataChunkCoord))
                    {
                        setDestException(vcoord, DESTCELL_CLIENTSIDECM);
                        return;
                    }
                }
            }
            if (_table.isProtectedCell(vcoord))
            {
                setDestException(vcoord, DESTCELL_PROTECTED);
            }
            else if (_table.isReadProtectedCell(vcoord))
            {
                setDestException(vcoord, DESTCELL_READPROTECTED);
            }
            else
            {
                setDestException(vcoord, DESTCELL_ROLLUP);
            }
        }


        // visit the destination for the presence of VC members.
        private void checkDestForVCs(ViewCoordinate vcoord)
        {
            TupleHM[] tupHMArr = null;
            if (_coordTupleDict.TryGetValue(vcoord, out tupHMArr))
            {
                foreach (TupleHM tupHM in tupHMArr)
                {
                    // Only virtual members in hierarchies along the spread direction mark the cell
                    // as VC. Virtual members on the other axis do not.
                    if (_dimTypeIdsOnTableInDirection.Contains(tupHM.hierarchy.dimensionTypeId) &&
                        tupHM.member.isVirtual() == true)
                    {
                        setDestException(vcoord, DESTCELL_VCMEMBER);
                        break;
                    }
                }
            }
        }


        // this method computes the attributes in the destination range.   - the attributes are computed every time -- possible optimization opportunity
        private void gatherDestinationData()
        {
            _destCellAttributeDict = new Dictionary<ViewCoordinate, int>();
            foreach (KeyValuePair<ViewCoordinate, object> kvp in getDestinationRangeAsListOfKeyValuePair())
            {
                destWritabilityChecks(kvp);
                checkDestForVCs(kvp.Key);
            }
            // for now only check for allocation spread on the top down form, x that support and 
            // meets the VC criteria
            if (_topDownForm == false)
                return;

            List<List<KeyValuePair<ViewCoordinate, Object>>> destRange = getDestinationRange();
            List<KeyValuePair<ViewCoordinate, object>> srcRange = getSourceRange();
            int highlightCount = 0;
            foreach (List<KeyValuePair<ViewCoordinate, Object>> colList in destRange)
            {
                // Checks whether the target-dimension member changes along this list. As written,
                // the flag is cleared only when a later cell repeats the first cell's member Id.
                int expectedVal = -1;
                bool oneUniqueMemberPerCol = true;
                foreach (KeyValuePair<ViewCoordinate, object> coord in colList)
                {
                    TupleHM[] tupHMArr = _coordTupleDict[coord.Key];
                    if (expectedVal == -1)
                    {
                        // _targetDimIndex stays -1 when no tuple matched the target dimension in
                        // setRangesWithDirection. Indexing with it would then throw, so on the
                        // top-down form this code relies on a match having been found.
                        expectedVal = tupHMArr[_targetDimIndex].member.Id;
                    }
                    else if (expectedVal == tupHMArr[_targetDimIndex].member.Id)
                    {
                        oneUniqueMemberPerCol = false;
                        break;
                    }
                }

                // Source cell n gets its flag from destination list n. The two lists are paired by
                // position, which isValid enforces by checking that their counts are equal.
                if (oneUniqueMemberPerCol)
                {
                    if (!_srcCellAttributeDict.TryGetValue(srcRange.ElementAt(highlightCount).Key, out int attr))
                    {
                        _srcCellAttributeDict.Add(srcRange.ElementAt(highlightCount).Key, 0);
                    }
                    _srcCellAttributeDict[srcRange.ElementAt(highlightCount).Key] =
                        CommonUtils.setBit(_srcCellAttributeDict[srcRange.ElementAt(highlightCount).Key],
                            SRCCELL_IMPLICITALLOC);
                }

                if (_coordTupleDict.TryGetValue(srcRange.ElementAt(highlightCount).Key,
                        out TupleHM[] srcTupHMArr) && srcTupHMArr[_targetDimIndex].member.isVirtual())
                {
                    if (!_srcCellAttributeDict.TryGetValue(srcRange.ElementAt(highlightCount).Key, out int attr))
                    {
                        _srcCellAttributeDict.Add(srcRange.ElementAt(highlightCount).Key, 0);
                    }
                    _srcCellAttributeDict[srcRange.ElementAt(highlightCount).Key] =
                        CommonUtils.setBit(_srcCellAttributeDict[srcRange.ElementAt(highlightCount).Key],
                            SRCCELL_VCMEMBER);
                }

                highlightCount++;
            }
        }


        // visualisation of the source attributes
        private void displayEachSourceAttribute(ViewCoordinate vcoord)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(vcoord.getKey());
            sb.Append(": ");
            int sourceAttribute;
            if (_srcCellAttributeDict.TryGetValue(vcoord, out sourceAttribute))
            {
                if (CommonUtils.optionSet(sourceAttribute, SRCCELL_SRCNOTWRITABLE))
                {
                    sb.Append("source is not writable, ");
                }

                if (CommonUtils.optionSet(sourceAttribute, SRCCELL_VALUEISZERO))
                {
                    sb.Append("source is zero or NAN, ");
                }

                if (CommonUtils.optionSet(sourceAttribute, SRCCELL_SRCPARTOFDEST))
                {
                    sb.Append("source is part of dest range, ");
                }

                if (CommonUtils.optionSet(sourceAttribute, SRCCELL_IMPLICITALLOC))
                {
                    sb.Append("implicit allocation, ");
                }

                if (CommonUtils.optionSet(sourceAttribute, SRCCELL_VCMEMBER))
                {
                    sb.Append("VC member, ");
                }
            }
            else
            {
                sb.Append("no attribute for this coordindate");
            }

            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }


        // visualisation of the destination attributes
        private void displayEachDestAttribute(ViewCoordinate vcoord)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(vcoord.getKey());
            sb.Append(": ");
            int destAttribute;
            if (_destCellAttributeDict.TryGetValue(vcoord, out destAttribute))
            {
                if (CommonUtils.optionSet(destAttribute, DESTCELL_CLIENTSIDECM))
                {
                    sb.Append("client side CM, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_NONZERO))
                {
                    sb.Append("non zero value, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_PROTECTED))
                {
                    sb.Append("protected, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_READPROTECTED))
                {
                    sb.Append("read protected, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_ROLLUP))
                {
                    sb.Append("roll up, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_SERVERSIDECM))
                {
                    sb.Append("server side CM, ");
                }

                if (CommonUtils.optionSet(destAttribute, DESTCELL_VCMEMBER))
                {
                    sb.Append("VC member, ");
                }

            }
            else
            {
                sb.Append("no attribute for this coordindate");
            }

            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }


        // call the viz methods for source and destination coords
        private void displayAttributes()
        {
            Global.DebugMessage("Source Coordinate Attributes", Global.DebugMessageLevel.Info);
            foreach (KeyValuePair<ViewCoordinate, object> kvp in getSourceRange())
            {
                displayEachSourceAttribute(kvp.Key);
            }
            Global.DebugMessage("Destination Coordinate Attributes", Global.DebugMessageLevel.Info);
            foreach (KeyValuePair<ViewCoordinate, object> kvp in getDestinationRangeAsListOfKeyValuePair())
            {
                displayEachDestAttribute(kvp.Key);
            }
        }

        // lookup the source location and confirm whether the cell is marked for implicit allocation
        public bool isSpreadImplicitAllocation(ViewCoordinate srcCoord)
        {
            if (srcCoord.isValid() == false)
            {
                return false;
            }
            int srcAttribute;
            if (_srcCellAttributeDict.TryGetValue(srcCoord, out srcAttribute) == false)
            {
                return false;
            }

            if (CommonUtils.optionSet(srcAttribute, SRCCELL_IMPLICITALLOC))
            {
                return true;
            }
            return false;
        }

        // the worklist state:  gatherSourceData gatherDestinationData collectively gathers the attributes from the source region and destination region
        private void gatherCellInformation()
        {
            gatherSourceData();
            gatherDestinationData();

            // visualisation method
            displayAttributes();
        }


        // verifies the allocation rules when spreading on the top down form
        private SpreadReturnCode performAllocationVerification()
        {
            // for now only apply allocation checks when spreading Top Down Excel Form
            if (_topDownForm == false)
                return SpreadReturnCode.SPREADOK;
            // On the top-down form the target dimension can only be resolved through the provider,
            // so having no provider fails the spread instead of skipping the check.
            var serverProvider = _table.book.serverProvider;
            if (serverProvider == null || serverProvider.getTPI() == null)
            {
                return SpreadReturnCode.SPREAD_NOTOK;
            }
            List<List<KeyValuePair<ViewCoordinate, Object>>> destRange = getDestinationRange();
            List<KeyValuePair<ViewCoordinate, object>> srcRange = getSourceRange();
            int highlightCount = 0;


            // performs heuristics on the list inside the destination Range.
            // the heuristics are written by col - it is looping through the columns, scanning the heuristics on the targetDim  
            // and there has to be one target dim per column check because the targetdim maintains the hidden datavaliditystates etc


            foreach (List<KeyValuePair<ViewCoordinate, Object>> colList in destRange)
            {
                var observation = srcRange[highlightCount];

                if (_srcCellAttributeDict.TryGetValue(observation.Key, out int attribute) &&
                    CommonUtils.optionSet(attribute, SRCCELL_IMPLICITALLOC))
                {
                    int expectedVal = -1;
                    // loop the col list
                    foreach (KeyValuePair<ViewCoordinate, Object> coord in colList)
                    {
                        TupleHM[] tupHMArr;
                        if (_coordTupleDict.TryGetValue(coord.Key, out tupHMArr) == false)
                            return SpreadReturnCode.SPREAD_ALLOCMULTHIER;
                        if (expectedVal == -1)
                        {
                            // Every cell in an implicitly allocated list must share one parent in
                            // the target hierarchy. If a cell has a different parent, or its
                            // crossing is not cached, the spread fails with SPREAD_ALLOCMULTHIER.
                            expectedVal = tupHMArr[_targetDimIndex].hierarchy.getParent(tupHMArr[_targetDimIndex].member.Id);
                        }
                        else
                        {
                            int aggToCheckAgainst = tupHMArr[_targetDimIndex].hierarchy.getParent(tupHMArr[_targetDimIndex].member.Id);
                            if (expectedVal != aggToCheckAgainst)
                            {
                                return SpreadReturnCode.SPREAD_ALLOCMULTHIER;
                            }
                        }

                    }
                    // An implicit-allocation source that lies inside its own destination and is a
                    // VC member is also rejected.
                    if (CommonUtils.optionSet(attribute, SRCCELL_SRCPARTOFDEST) &&
                        CommonUtils.optionSet(attribute, SRCCELL_VCMEMBER))
                    {
                        return SpreadReturnCode.SPREAD_ALLOCMULTHIER;
                    }
                }

                highlightCount++;
            }
            return SpreadReturnCode.SPREADOK;


        }


        // checks that non-zero destination cells are not overwritten unless replacing existing values is allowed
        private SpreadReturnCode performNonzeroChecks(SpreadOptions so)
        {
            if (so.spreadReplaceExisting == true)
            {
                return SpreadReturnCode.SPREADOK;
            }

            foreach (KeyValuePair<ViewCoordinate, Object> kvp in getDestinationRangeAsListOfKeyValuePair())
            {
                int destCellAttr;
                if (_destCellAttributeDict.TryGetValue(kvp.Key, out destCellAttr))
                {
                    // A non-zero destination cell blocks the spread only if it would actually be
                    // written: it must not be its own source and must not be protected,
                    // read-protected or calculated. Rollup and VC cells are not exempted here.
                    if (CommonUtils.optionSet(destCellAttr, DESTCELL_NONZERO))
                    {
                        int srcCellAttrib;
                        // The source attribute dictionary is keyed by source coordinate. A
                        // destination cell appears in it with SRCPARTOFDEST only when that same
                        // cell is the source.
                        if (!_srcCellAttributeDict.TryGetValue(kvp.Key, out srcCellAttrib) ||
                            !CommonUtils.optionSet(srcCellAttrib, SRCCELL_SRCPARTOFDEST))
                        {
                            if (!CommonUtils.optionSet(destCellAttr, DESTCELL_PROTECTED) &&
                                !CommonUtils.optionSet(destCellAttr, DESTCELL_READPROTECTED) &&
                                !CommonUtils.optionSet(destCellAttr, DESTCELL_SERVERSIDECM) &&
                                !CommonUtils.optionSet(destCellAttr, DESTCELL_CLIENTSIDECM))
                            {
                                return SpreadReturnCode.SPREAD_NOOVERWRITE_NONZERO;
                            }
                        }
                    }
                }
            }
            return SpreadReturnCode.SPREADOK;
        }


        /// <summary>
        /// Turns the pattern weights into one multiplier per cell in spreadList, in the order those
        /// cells appear in destTuple. Pattern-list cells use up a weight slot but get no
        /// multiplier, so the pattern stays aligned with cell position. Example: weights {4,4,5},
        /// three cells with the middle one in patternList: the weights used are 4 and 5, the total
        /// is 9, and the multipliers are 4/9 and 5/9.
        /// </summary>
        private SpreadReturnCode getMultipliers(SpreadOptions so,
            List<KeyValuePair<ViewCoordinate, Object>> destTuple,
            List<ViewCoordinate> spreadList, List<ViewCoordinate> patternList,
                out List<double> multiplierList)
        {
            multiplierList = null;
            double finalTotal = 0.0;
            double[] percentagesBasedOnPattern = so.getWeightsBasedOnPattern();

            // Fails when the range has fewer cells than the pattern has weights. A range with more
            // cells is allowed, because the weight index wraps around to the start of the pattern.
            if ((patternList.Count + spreadList.Count > 0) && ((patternList.Count + spreadList.Count) < percentagesBasedOnPattern.Length))
            {
                return SpreadReturnCode.SPREAD_TOO_MANY_WEIGHTS;
            }

            int weightmult = 0;
            List<Double> weightList;
            // Only custom percentage weights must add up to 100. Cells in patternList are left out
            // of the sum, so their percentages have to be redistributed by the user.
            if (so.spreadPattern == SpreadPattern.CUSTOM && so.spreadCustomType == SpreadCustomType.WEIGHTPERCENTS)
            {
                double totalPercentTable = 0.0;
                foreach (KeyValuePair<ViewCoordinate, Object> destTupleKVP in destTuple)
                {
                    if (spreadList.Contains(destTupleKVP.Key) || patternList.Contains(destTupleKVP.Key))
                    {
                        if (!patternList.Contains(destTupleKVP.Key))
                        {
                            totalPercentTable += percentagesBasedOnPattern[weightmult];
                        }
                        weightmult++;
                        if (weightmult >= percentagesBasedOnPattern.Length)
                        {
                            weightmult = 0;
                        }
                    }
                }
                // Rounding to two decimals lets binary fractions such as 33.33+33.33+33.34 still
                // compare equal to exactly 100.
                _finalPercent = System.Math.Round(totalPercentTable, 2);
                if (_finalPercent != 100)
                {
                    return (SpreadReturnCode.SPREAD_NOT100);
                }
            }
            // The index restarts so this second pass matches the weight order used by the
            // percentage check above.
            weightmult = 0;
            weightList = new List<double>(spreadList.Count);
            foreach (KeyValuePair<ViewCoordinate, Object> destTupleKVP in destTuple)
            {
                if (spreadList.Contains(destTupleKVP.Key) || patternList.Contains(destTupleKVP.Key))
                {
                    if (!patternList.Contains(destTupleKVP.Key))
                    {
                        weightList.Add(percentagesBasedOnPattern[weightmult]);
                        finalTotal += percentagesBasedOnPattern[weightmult];
                    }
                    weightmult++;

                    if (weightmult >= percentagesBasedOnPattern.Length)
                        weightmult = 0;
                }
            }

            multiplierList = new List<double>(spreadList.Count);
            int multIndex = 0;
            // Dividing in decimal limits binary rounding drift in each share. If every spread cell
            // has weight zero, totalDecimal is zero and this division throws
            // DivideByZeroException.
            decimal totalDecimal = (decimal)finalTotal;
            foreach (ViewCoordinate viewCoord in spreadList)
            {

                // multIndex follows spreadList order, while weightList follows destTuple order.
                // They line up only when spreadList was filled in destTuple order, which is how
                // processSingleCellAndDestRange builds it.
                double multToAdd = (Decimal.ToDouble((decimal)weightList[multIndex] / totalDecimal));
                multiplierList.Add(multToAdd);
                multIndex++;
            }

            return SpreadReturnCode.SPREADOK;
        }


        //when we spread a single highlighted cell, we have to spread it into cells that should be spreadable.
        private SpreadReturnCode processSingleCellAndDestRange(SpreadOptions so,
            KeyValuePair<ViewCoordinate, Object> srcKvp,
            List<KeyValuePair<ViewCoordinate, Object>> destTuple,
            bool previewRequest,
            out List<KeyValuePair<ViewCoordinate, double>> resultTuple)
        {
            resultTuple = new List<KeyValuePair<ViewCoordinate, double>>();

            int sourceAttribute = 0;
            if (_srcCellAttributeDict.ContainsKey(srcKvp.Key))
            {
                sourceAttribute = _srcCellAttributeDict[srcKvp.Key];
            }


            //Compute the list of cells that should be spread into.
            //Initially, we want to ignore cells that are protected, readprotected.
            //If the flag spreadkeepexisting is turned off, then we also want to ignore roll ups, calculated members.
            //This will give us the destSpreadList.

            //The patternList is the list of coordinates that we have to ignore altogether for the spread operation
            //vs spreadlist that we have to recompute the weights on, for the cells that have to be spread into.
            List<ViewCoordinate> destSpreadList = new List<ViewCoordinate>();
            List<ViewCoordinate> patternList = new List<ViewCoordinate>();

            Dictionary<ViewCoordinate, object> cache_destAttributesnotnullOrZero = new Dictionary<ViewCoordinate, object>();

            foreach (var destTupleKVP in destTuple)
            {
                KeyValuePair<ViewCoordinate, double> kvp;

                int destAttribute = 0;
                if (_destCellAttributeDict.ContainsKey(destTupleKVP.Key))
                {
                    destAttribute = _destCellAttributeDict[destTupleKVP.Key];
                }

                //Skip copying attributes if the source is not writable or if the source is zero.
                if (sourceAttribute != 0)
                {
                    if (CommonUtils.optionSet(sourceAttribute, SRCCELL_SRCNOTWRITABLE) ||
                        CommonUtils.optionSet(sourceAttribute, SRCCELL_VALUEISZERO))
                    {
                        if (destAttribute != 0)
                        {
                            if (CommonUtils.anyOn(destAttribute, DESTCELL_IGNOREALL))
                                continue;
                        }

                        kvp = new KeyValuePair<ViewCoordinate, double>(destTupleKVP.Key, double.NaN);
                        resultTuple.Add(kvp);
                        continue;
                    }
                }
                // Keeps the current destination values so the add-existing options below can read
                // them without going back to the grid.
                cache_destAttributesnotnullOrZero.Add(destTupleKVP.Key, destTupleKVP.Value);

                if (destAttribute != 0)
                {
                    if (CommonUtils.anyOn(destAttribute, DESTCELL_IGNOREALL))
                    {
                        continue;
                    }

                    // Protected, read-protected, calculated and VC cells keep their place in the
                    // pattern but are not written. A VC cell with no other blocking attribute is
                    // spread into unless spreadExcludeVC is set.
                    if (CommonUtils.anyOn(destAttribute, DESTCELL_CONSIDERPATTERN))
                    {
                        // It is in the list of attributes(row) and it is not a VC.
                        if (CommonUtils.optionSet(destAttribute, DESTCELL_VCMEMBER) == false)
                        {
                            patternList.Add(destTupleKVP.Key);
                            continue;
                        }

                        // It is in the list of attributes(row) and it is a VC.
                        if (so.spreadExcludeVC == true)
                        {
                            patternList.Add(destTupleKVP.Key);
                            continue;
                        }
                    }
                }

                if (destTupleKVP.Value is double)
                {
                    // We have to honor the "spreadKeepExisting" only for cells other than the source.
                    if (destTupleKVP.Key.column != srcKvp.Key.column || destTupleKVP.Key.row != srcKvp.Key.row)
                    {
                        double numSource = (double)destTupleKVP.Value;
                        if (so.spreadReplaceExisting && so.spreadKeepExisting && numSource != 0.0 && !Double.IsNaN(numSource))
                        {
                            patternList.Add(destTupleKVP.Key);
                            continue;
                        }
                    }
                }
                destSpreadList.Add(destTupleKVP.Key);
            } //end of foreach

            // A non-empty result at this point can only come from the NaN branch above, so no
            // weighted values are added for this source.
            if (resultTuple != null && resultTuple.Count > 0)
            {
                return SpreadReturnCode.SPREADOK;
            }
            List<double> multiplierList;

            SpreadReturnCode getMultResult = getMultipliers(so, destTuple, destSpreadList, patternList, out multiplierList);
            if (getMultResult != SpreadReturnCode.SPREADOK)
            {
                return getMultResult;
            }
            //Compute the base value that we will spread.
            double sourceBaseNumber = (double)srcKvp.Value;

            // With spreadAddExistingSource, the existing destination values are folded into the
            // amount being spread. Example: a source of 100 plus existing values of 20 and 30
            // gives 150, which is then split by the multipliers.
            if (so.spreadReplaceExisting && so.spreadAddExistingSource)
            {
                foreach (ViewCoordinate destSpreadKVP in destSpreadList)
                {
                    if (destSpreadKVP.column != srcKvp.Key.column || destSpreadKVP.row != srcKvp.Key.row)
                    {
                        if (cache_destAttributesnotnullOrZero.TryGetValue(destSpreadKVP, out object retVal) && retVal != null && retVal is double)
                        {
                            double valAtDestination = (double)retVal;
                            if (!Double.IsNaN(valAtDestination) && valAtDestination != 0)
                            {
                                sourceBaseNumber += valAtDestination;
                            }
                        }
                    }
                }
            }

            //Finally create the values that we need to write to the cells.
            int multIndex = 0;
            foreach (KeyValuePair<ViewCoordinate, Object> destTupleKVP in destTuple)
            {
                if (destSpreadList.Contains(destTupleKVP.Key) ||
                    patternList.Contains(destTupleKVP.Key))
                {
                    KeyValuePair<ViewCoordinate, double> kvp = new KeyValuePair<ViewCoordinate, double>(destTupleKVP.Key, Double.NaN);
                    if (destSpreadList.Contains(destTupleKVP.Key))
                    {
                        ViewCoordinate destKey = destTupleKVP.Key;
                        double retVal = (double)(sourceBaseNumber * multiplierList[multIndex]);

                        // With spreadAddExisting, the cell's share is computed first and its
                        // existing value is then added to it. The source cell itself is excluded
                        // from this.
                        if (so.spreadReplaceExisting && so.spreadAddExisting)
                        {
                            if (destKey.column != srcKvp.Key.column || destKey.row != srcKvp.Key.row)
                            {
                                if (cache_destAttributesnotnullOrZero.TryGetValue(destKey, out object obj) && obj != null && obj is double)
                                {
                                    double currentVal = (double)obj;
                                    if (!Double.IsNaN(currentVal) && currentVal != 0)
                                    {
                                        retVal += currentVal;
                                    }
                                }
                            }
                        }

                        kvp = new KeyValuePair<ViewCoordinate, double>(destKey, retVal);
                        multIndex++;
                    }
                    resultTuple.Add(kvp);
                }
            }

            // On a real spread the source is set to 0, because its amount has moved into the
            // destination. This is skipped when the source is part of the destination, since it
            // receives its own share there, and for implicit allocation.
            if (!previewRequest &&
                !CommonUtils.optionSet(sourceAttribute, SRCCELL_IMPLICITALLOC) &&
                    !CommonUtils.optionSet(sourceAttribute, SRCCELL_SRCPARTOFDEST))
            {
                KeyValuePair<ViewCoordinate, double> kvp = new KeyValuePair<ViewCoordinate, double>(srcKvp.Key, 0.0);

                resultTuple.Add(kvp);
            }
            return SpreadReturnCode.SPREADOK;
        }


        /// <summary>
        /// Function to validate what we have already computed, after options. srcKVP stands for the source
        /// coordinate and its value (double) , destTuple is all the destCoordinate List <viewCoordinate, observation>
        /// This function can be called from the observer module. We want to make sure the spread can surely be
        /// completed.
        /// </summary> 
        public SpreadReturnCode validateSpreadOverCells(SpreadOptions so,
                out List<List<KeyValuePair<ViewCoordinate, double>>> destResultList, bool previewRequest = false)
        {
            destResultList = null;

            SpreadReturnCode toRet = performFrequencyAccountChecks();
            if (toRet != SpreadReturnCode.SPREADOK)
            {
                return toRet;
            }

            toRet = performAllocationVerification();
            if (toRet != SpreadReturnCode.SPREADOK)
            {
                return toRet;
            }

            toRet = performNonzeroChecks(so);

            if (toRet != SpreadReturnCode.SPREADOK)
            {
                return toRet;
            }

            if (so.spreadPattern == SpreadPattern.CUSTOM)
            {
                if (so.customValues == null || so.customValues.Length == 0)
                {
                    if (so.spreadCustomType == SpreadCustomType.WEIGHTCELLREFS)
                    {
                        return (SpreadReturnCode.SPREAD_CELLREFINVALID);
                    }
                }
            }


            //If we get to this point then it means that the destination structures are safe to get written to.
            //The next logical step is to apply the spread options and figure out how to write the values. However,
            //before we do that, we need to check if there's anything in the destkvp coords that's non-zero. 
            //If so, we need to ask the client what they want where the options also determine
            //if it is overwritable. Note: by default spreadoptions always overwrites even if zero.

            destResultList = new List<List<KeyValuePair<ViewCoordinate, double>>>();

            List<KeyValuePair<ViewCoordinate, Object>> srcRange = getSourceRange();
            List<List<KeyValuePair<ViewCoordinate, Object>>> destRange = this.getDestinationRange();
            int highlightCount = 0;
            //process each highlighted cell separately.
            foreach (var srcKvp in srcRange)
            {
                // Source cell n pairs with destination list n. isValid guarantees the two ranges
                // have the same count.
                List<KeyValuePair<ViewCoordinate, Object>> destTuple = destRange.ElementAt(highlightCount);

                toRet = processSingleCellAndDestRange(so, srcKvp, destTuple,
                    previewRequest, out List<KeyValuePair<ViewCoordinate, double>> resultTuple);
                if (toRet != SpreadReturnCode.SPREADOK)
                    return toRet;
                destResultList.Add(resultTuple);
                highlightCount++;
            }
            // The options are stored only when every source cell succeeded, so a failed run leaves
            // the previous choice in place.
            _previousSpreadOptions = so;
            return SpreadReturnCode.SPREADOK;
        }
    }
}
