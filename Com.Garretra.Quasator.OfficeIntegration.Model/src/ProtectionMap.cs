namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using Com.Garretra.Quasator.OfficeIntegration.Model;
    using System.Collections.Generic;

    public class ProtectionMap : ModelSlice
    {
        private const int MODELPROTECTIONBIT = 1;
        private const int FORMSETPROTECTIONBIT = 2;
        private const int FORMPROTECTIONBIT = 4;
        private const int PROTECTIONALLBIT = 7;
        private const int READPROTECTIONMODELBIT = 8;
        private const int READPROTECTIONFORMSETBIT = 16;
        private const int READPROTECTIONREPORTBIT = 32;
        private const int READPROTECTIONTABLEBIT = 64;
        private const int READPROTECTIONALLBIT = 120;
        private const int READPROTECTIONNONTABLEBIT = 56;
        private const int HOLDABLEBIT = 128;
        private const int HELDFORMSETBIT = 256;
        private const int HELDFORMBIT = 512;
        private const int HELDALLBIT = 768;
        private const int MEMBERWRITEBIT = 4096;
        private const int PERIODLOCKBIT = 8192;

        public static int numProtectionMapHiddenConstructed = 0;
        public static int numProtectionMapHiddenAllocated = 0;
        public static int numProtectionMapCellsConstructed = 0;
        public static int numProtectionMapCellsAllocated = 0;
        // Normal ProtectionMap data structures
        private SliceInterface<int> __protectionMap;
        public int numHidden;
        public int numProtected;
        public int numFormsetHeld;
        public int numFormHeld;
        public int numFormProtection;
        // Alternate "hiddenInfoOnly=true" data structures
        private int[] __rowsHidden;
        private int[] __columnsHidden;
        private Dictionary<int, List<int>> _hiddenColumnsByRow = new Dictionary<int, List<int>>();
        private Dictionary<QueryChunk, Dictionary<int, int>> _dictHiddenCountByTupleIndexByQueryChunk = new Dictionary<QueryChunk, Dictionary<int, int>>();
        private bool _hiddenInfoOnly;
        private static bool _allowHiddenInfoOnly = true;

        public enum ProtectedSource
        {
            ProtectedNone,
            ProtectedForm,
            ProtectedFormset,
            ProtectedModel,
            ProtectedAll,
            MemberSecurity,
            PeriodLock,
            ProtectedTime,
        }

        public enum VisibilitySource
        {
            ReadProtectedNone,
            ReadProtectedModel,
            ReadProtectedFormset,
            ReadProtectedReport,
            ReadProtectedTable
        }
        #region field accessors

        private SliceInterface<int> _protectionMap
        {
            get
            {
                // Hidden-info-only maps keep only per-axis counts, so the bit grid is unavailable
                // and this returns null; callers then fail on the null.
                if (_hiddenInfoOnly)
                {
                    Global.DebugMessage("ERROR: Invalid attempt to access bits of a hidden info-only ProtectionMap!", Global.DebugMessageLevel.Error);
                    return null;
                }
                if (__protectionMap == null)
                {
                    // The full grid is allocated lazily on first access, at four bytes per cell,
                    // starting at zero, which is no protection.
                    __protectionMap = Slice<int>.create(_rows, _columns, 4, 0);
                    numProtectionMapCellsAllocated += _rows * _columns;
                }
                return __protectionMap;
            }
        }
        private int[] _rowsHidden
        {
            get
            {
                // The per-axis count arrays exist only in hidden-info-only mode and are sized to
                // the row or column count on first use.
                if (!_hiddenInfoOnly)
                {
                    Global.DebugMessage("ERROR: Invalid attempt to access hidden row information of a non-hidden info-only ProtectionMap!", Global.DebugMessageLevel.Error);
                    return null;
                }
                if (__rowsHidden == null)
                {
                    __rowsHidden = new int[_rows];
                    numProtectionMapHiddenAllocated += _rows;
                }
                return __rowsHidden;
            }
        }
        private int[] _columnsHidden
        {
            get
            {
                if (!_hiddenInfoOnly)
                {
                    Global.DebugMessage("ERROR: Invalid attempt to access hidden column information of a non-hidden info-only ProtectionMap!", Global.DebugMessageLevel.Error);
                    return null;
                }
                if (__columnsHidden == null)
                {
                    __columnsHidden = new int[_columns];
                    numProtectionMapHiddenAllocated += _columns;
                }
                return __columnsHidden;
            }
        }
        #endregion

        public ProtectionMap(int rows, int columns, Query query, bool hiddenInfoOnly = false) : base(rows, columns, query) {
            _hiddenInfoOnly = hiddenInfoOnly;
            // When the static switch is off, every map is built in full mode whatever the caller
            // asked for.
            if (!_allowHiddenInfoOnly) {
                _hiddenInfoOnly = false;
            }
            if (_hiddenInfoOnly) {
                // These static tallies only track how many entries each mode would hold;
                // allocation is counted separately when storage is actually created.
                numProtectionMapHiddenConstructed += rows + columns;
            } else {
                numProtectionMapCellsConstructed += rows * columns;
            }
        }

        #region functional accessors

        /// <summary>
        /// Equality checks dimensions, then the data each mode shares, then the summary counters;
        /// it is not an override of Equals.
        /// </summary>
        public bool equals(ProtectionMap pm)
        {
            if (pm == null) {
                return false;
            }
            if (_columns != pm._columns || _rows != pm._rows) {
                return false;
            }
            if (_hiddenInfoOnly && pm._hiddenInfoOnly) {
                for (int i = 0; i < _rows; ++i) {
                    if (_rowsHidden[i] != pm._rowsHidden[i]) {
                        return false;
                    }
                }
                for (int i = 0; i < _columns; ++i) {
                    if (_columnsHidden[i] != pm._columnsHidden[i]) {
                        return false;
                    }
                }
            } else if (_hiddenInfoOnly != pm._hiddenInfoOnly) {
                Global.DebugMessage("ProtectionMap with hidden info-only being compared with one without -- comparing relevant fields only.", Global.DebugMessageLevel.Info);
                for (int i = 0; i < _rows; ++i) {
                    if (isHidden(_rqc, i) != pm.isHidden(pm._rqc, i)) {
                        return false;
                    }
                }
                for (int i = 0; i < _columns; ++i) {
                    if (isHidden(_cqc, i) != pm.isHidden(pm._cqc, i)) {
                        return false;
                    }
                }
            } else {
                for (int j = 0; j < _rows; ++j) {
                    for (int i = 0; i < _columns; ++i) {
                        if (_protectionMap[j, i] != pm._protectionMap[j, i]) {
                            return false;
                        }
                    }
                }
            }
            if (numFormHeld != pm.numFormHeld) {
                return false;
            }
            if (numFormProtection != pm.numFormProtection) {
                return false;
            }
            if (numFormsetHeld != pm.numFormsetHeld) {
                return false;
            }
            if (numHidden != pm.numHidden) {
                return false;
            }
            if (numProtected != pm.numProtected) {
                return false;
            }
            return true;
        }

        public int getBits(QueryCoordinate qcoord)
        {
            return getArrayItem<int>(_protectionMap, qcoord);
        }

        public void setProtectionMask(int row, int column, int mask)
        {
            setArrayItem<int>(_protectionMap, new QueryCoordinate(row, column), mask);
            _dictHiddenCountByTupleIndexByQueryChunk.Clear();
        }

        private bool isSet(QueryCoordinate qcoord, int bitToCheck)
        {
            return CommonUtils.isSet(getArrayItem<int>(_protectionMap, qcoord), bitToCheck);
        }

        // Returns true if the cell at 'qcoord' is hidden in any way.
        public bool isHidden(QueryCoordinate qcoord)
        {
            return getVisibilitySource(qcoord) != ProtectionMap.VisibilitySource.ReadProtectedNone;
        }

        // Returns true if the cell with 'bits' is hidden in any way.
        public bool isHidden(int bits)
        {
            return getVisibilitySource(bits) != ProtectionMap.VisibilitySource.ReadProtectedNone;
        }

        // Returns true if either a row or column (as specified by 'qc') is totally hidden in the opposite direction.
        public bool isHidden(QueryChunk qc, int tupleIndex)
        {
            // Any chunk other than this map's row or column chunk is never hidden.
            if (qc != _rqc && qc != _cqc) {
                return false;
            }
            // A row is fully hidden when every column cell in it is hidden, so for the row chunk
            // the tuple count is the row count and each tuple spans all columns; the column chunk
            // is the mirror case.
            int tupleCount = (qc == _rqc) ? _rows : _columns;  // intentional -- opposite of original intuition
            int rowOrCols = (qc == _rqc) ? _columns : _rows;  // ^^^
            if (_hiddenInfoOnly) {
                // In hidden-info-only mode a row or column counts as fully hidden only when its
                // stored count equals the cell count across it, e.g. a row in a 5-column map needs
                // a count of 5.
                return ((qc == _rqc) ? _rowsHidden : _columnsHidden)[tupleIndex] == rowOrCols;
            }
            Dictionary<int, int> dict;
            // Counts are computed once per chunk and cached; later bit changes through setRow,
            // setColumn or setProtectionMask clear this cache.
            if (!_dictHiddenCountByTupleIndexByQueryChunk.TryGetValue(qc, out dict)) {
                dict = new Dictionary<int, int>();
                for (int i = 0; i < tupleCount; ++i) {
                    int hiddenInThisRowOrCol = 0;
                    for (int j = 0; j < rowOrCols; ++j) {
                        QueryCoordinate qcoord = (qc == _rqc) ? new QueryCoordinate(i, j) : new QueryCoordinate(j, i);
                        if (isHidden(qcoord)) {
                            ++hiddenInThisRowOrCol;
                        }
                    }
                    // Only tuples with at least one hidden cell are stored, so a missing entry
                    // means no hidden cells and reads as not hidden.
                    if (hiddenInThisRowOrCol > 0) {
                        dict.Add(i, hiddenInThisRowOrCol);
                    }
                }
                _dictHiddenCountByTupleIndexByQueryChunk.Add(qc, dict);
            }
            int hiddenCount = 0;
            if (!dict.TryGetValue(tupleIndex, out hiddenCount)) {
                return false;
            }
            if (hiddenCount < rowOrCols) {
                return false;
            }
            return true;
        }

        // Returns true if all cells hidden.
        public bool isAllHidden()
        {
            return (numHidden == _rows * _columns);
        }

        // Returns true if any cells in the entire ProtectionMap are hidden.
        public bool visibilityRuleExists()
        {
            return numHidden > 0;
        }

        // Returns the visiblity source for the cell at 'qcoord'.
        public ProtectionMap.VisibilitySource getVisibilitySource(QueryCoordinate qcoord)
        {
            return getVisibilitySource(getArrayItem<int>(_protectionMap, qcoord));
        }

        // Returns the visibility source for the cell with 'bits'
        public ProtectionMap.VisibilitySource getVisibilitySource(int bits)
        {
            int protection = bits;
            if (CommonUtils.isSet(protection, READPROTECTIONMODELBIT))
            {
                return ProtectionMap.VisibilitySource.ReadProtectedModel;
            }
            if (CommonUtils.isSet(protection, READPROTECTIONFORMSETBIT))
            {
                return ProtectionMap.VisibilitySource.ReadProtectedFormset;
            }
            if (CommonUtils.isSet(protection, READPROTECTIONREPORTBIT))
            {
                return ProtectionMap.VisibilitySource.ReadProtectedReport;
            }
            if (CommonUtils.isSet(protection, READPROTECTIONTABLEBIT))
            {
                return ProtectionMap.VisibilitySource.ReadProtectedTable;
            }
            return ProtectionMap.VisibilitySource.ReadProtectedNone;
        }

        // Returns true if the cell at 'qcoord' is protected (form, formset, or model) or a member.
        public bool isProtected(QueryCoordinate qcoord)
        {
            return getProtectedSource(qcoord) != ProtectionMap.ProtectedSource.ProtectedNone;
        }

        // Returns true if the cell with 'bits' is protected (form, formset, or model) or a member.
        public bool isProtected(int bits)
        {
            return getProtectedSource(bits) != ProtectedSource.ProtectedNone;
        }

        // Returns true if the cell at 'qcoord' is a protected member.
        public bool isProtectedMember(QueryCoordinate qcoord)
        {
            return isSet(qcoord, MEMBERWRITEBIT);
        }

        // Returns true if the cell with 'bits' is a protected member.
        public bool isProtectedMember(int bits)
        {
            return CommonUtils.isSet(bits, MEMBERWRITEBIT);
        }

        // Returns true if there is a cell-level protection rule in the model (meaning some cell in the entire
        // ProtectionMap). 'numFormProtection' will be greater than 0 in this case.
        public bool protectionCellFormExists()
        {
            return numFormProtection > 0;
        }

        // Returns a composite list of ProtectedSources for the cell at 'qcoord'.
        public List<ProtectedSource> getProtectedSources(QueryCoordinate qcoord)
        {
            List<ProtectedSource> list = new List<ProtectedSource>();
            int bits = getArrayItem<int>(_protectionMap, qcoord);
            if (CommonUtils.isSet(bits, FORMPROTECTIONBIT))
            {
                list.Add(ProtectedSource.ProtectedForm);
            }
            if (CommonUtils.isSet(bits, FORMSETPROTECTIONBIT))
            {
                list.Add(ProtectedSource.ProtectedFormset);
            }
            if (CommonUtils.isSet(bits, MODELPROTECTIONBIT))
            {
                list.Add(ProtectedSource.ProtectedModel);
            }
            if (CommonUtils.isSet(bits, MEMBERWRITEBIT))
            {
                list.Add(ProtectedSource.MemberSecurity);
            }
            if (CommonUtils.isSet(bits, PERIODLOCKBIT))
            {
                list.Add(ProtectedSource.PeriodLock);
            }
            return list;
        }

        // Returns the first ProtectedSource found for the cell at 'qcoord'.
        public ProtectedSource getProtectedSource(QueryCoordinate qcoord)
        {
            return getProtectedSource(getArrayItem<int>(_protectionMap, qcoord));
        }

        // Returns the first ProtectedSource found for the cell with 'bits'.
        public ProtectedSource getProtectedSource(int bits)
        {
            int protection = bits;
            if (CommonUtils.isSet(protection, 4))
            {
                return ProtectedSource.ProtectedForm;
            }
            if (CommonUtils.isSet(protection, 2))
            {
                return ProtectedSource.ProtectedFormset;
            }
            if (CommonUtils.isSet(protection, 1))
            {
                return ProtectedSource.ProtectedModel;
            }
            if (CommonUtils.isSet(protection, MEMBERWRITEBIT))
            {
                return ProtectedSource.MemberSecurity;
            }
            if (CommonUtils.isSet(protection, PERIODLOCKBIT))
            {
                return ProtectedSource.PeriodLock;
            }
            return ProtectedSource.ProtectedNone;
        }

        // Returns true if the cell at 'qcoord' is holdable.
        public bool isHoldable(QueryCoordinate qcoord)
        {
            return isSet(qcoord, HOLDABLEBIT);
        }

        // Returns true if the cell with 'bits' is holdable.
        public bool isHoldable(int bits)
        {
            return CommonUtils.isSet(bits, HOLDABLEBIT);
        }

        // Returns true if the cell at 'qcoord' is held.
        public bool isHeld(QueryCoordinate qcoord)
        {
            return (getArrayItem<int>(_protectionMap, qcoord) & HELDALLBIT) != 0;
        }

        // Returns true if the cell at 'qcoord' is protected via a form write protection rule.
        public bool isProtectedForm(QueryCoordinate qcoord)
        {
            return isSet(qcoord, FORMPROTECTIONBIT);
        }

        // Returns true if the cell at 'qcoord' has a model read protection rule associated with it.
        public bool isReadProtectedModel(QueryCoordinate qcoord)
        {
            return isSet(qcoord, READPROTECTIONMODELBIT);
        }

        // Returns true if the cell at 'qcoord' has a formset read protection rule associated with it.
        public bool isReadProtectedFormset(QueryCoordinate qcoord)
        {
            return isSet(qcoord, READPROTECTIONFORMSETBIT);
        }

        // Returns true if the cell at 'qcoord' has a table read protection rule associated with it.
        public bool isReadProtectedTable(QueryCoordinate qcoord)
        {
            return isSet(qcoord, READPROTECTIONTABLEBIT);
        }

        // Returns true if the cell at 'qcoord' has a formset held rule associated with it.
        public bool isHeldFormset(QueryCoordinate qcoord)
        {
            return isSet(qcoord, HELDFORMSETBIT);
        }

        // Returns true if the cell with 'bits' has a formset held rule associated with it.
        public bool isHeldFormset(int bits)
        {
            return CommonUtils.isSet(bits, HELDFORMSETBIT);
        }

        // Returns true if the cell at 'qcoord' has a form held rule associated with it.
        public bool isHeldForm(QueryCoordinate qcoord)
        {
            return isSet(qcoord, HELDFORMBIT);
        }

        // Returns true if the cell with 'bits' has a form held rule associated with it.
        public bool isHeldForm(int bits)
        {
            return CommonUtils.isSet(bits, HELDFORMBIT);
        }

        // Returns true if there is a formset-level hold rule in the model (meaning some cell in the entire ProtectionMap). 'numFormsetHeld'
        // will be greater than 0 in this case.
        public bool formsetHeldExists()
        {
            return numFormsetHeld > 0;
        }

        // Returns true if there is a form-level hold rule in the model (meaning some cell in the entire ProtectionMap). 'numFormHeld' will be
        // greater than 0 in this case.
        public bool formHeldExists()
        {
            return numFormHeld > 0;
        }
        #endregion

        #region abstract implementation methods

        internal override RowContentsCache.ModelSliceRow getRow(int row)
        {
            return new CellMetadataCache.ProtectionMapRow(_protectionMap.getRow(row));
        }

        /// <summary>
        /// Rows of any other type are ignored.
        /// </summary>
        internal override void setRow(int row, RowContentsCache.ModelSliceRow mRow)
        {
            CellMetadataCache.ProtectionMapRow pRow = mRow as CellMetadataCache.ProtectionMapRow;
            if (pRow == null) {
                return;
            }
            // In hidden-info-only mode the row only updates the hidden counts and no bits are
            // stored.
            if (updateHiddenInfoAxisCounts(row, pRow.protectionBits)) {
                return;
            }
            _protectionMap.setRow(row, pRow.protectionBits);
            _dictHiddenCountByTupleIndexByQueryChunk.Clear();
        }

        #endregion

        // Set the cell row at 'row' from bits.
        public void setRow(int row, int[] protectionBits)
        {
            if (updateHiddenInfoAxisCounts(row, protectionBits)) {
                return;
            }
            _protectionMap.setRow(row, protectionBits);
            _dictHiddenCountByTupleIndexByQueryChunk.Clear();
        }

        // Returns the cell column at 'column'.
        public int[] getColumn(int column)
        {
            return _protectionMap.getColumn(column);
        }

        // Set the cell column at 'column' from bits.
        public void setColumn(int column, int[] protectionBits)
        {
            _protectionMap.setColumn(column, protectionBits);
            _dictHiddenCountByTupleIndexByQueryChunk.Clear();
        }

        // Deal with the count of rows and columns that are totally hidden, if they are.
        private bool updateHiddenInfoAxisCounts(int row, int[] protectionBits)
        {
            if (_hiddenInfoOnly) {
                // Rows that are null, empty, out of range or the wrong width are dropped silently,
                // and still return true so the caller never falls through to the full bit grid.
                if (protectionBits.isNullOrEmpty() || row < 0 || row >= _rows || protectionBits.Length != _columns) {
                    return true;
                }
                int numColsHiddenThisRow = 0;
                List<int> hiddenColumns;
                // A row set again first takes the cells it hid before off the column counts.
                if (_hiddenColumnsByRow.TryGetValue(row, out hiddenColumns)) {
                    foreach (int column in hiddenColumns) {
                        --_columnsHidden[column];
                    }
                }
                hiddenColumns = new List<int>();
                for (int i = 0; i < _columns; ++i) {
                    // Any visibility bit marks the cell hidden here; the row count is overwritten,
                    // and the columns hidden are kept for the row's next setting.
                    if ((protectionBits[i] & Constants.CELL_VISIBILITY_ALL) != 0) {
                        ++numColsHiddenThisRow;
                        ++_columnsHidden[i];
                        hiddenColumns.Add(i);
                    }
                }
                _rowsHidden[row] = numColsHiddenThisRow;
                _hiddenColumnsByRow[row] = hiddenColumns;
                return true;
            }
            return false;
        }

        // Emit a debug message with our memory consumption allocation information
        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info) {
            if (__protectionMap != null) {
                Global.DebugMessage("   ProtectionMap (" + __protectionMap.getTypeName() + "): " + __protectionMap.getMemorySize() + " bytes.", dbgMsgLvl);
            } else {
                Global.DebugMessage("   ProtectionMap is NOT allocated.", dbgMsgLvl);
            }
        }
    }
}
