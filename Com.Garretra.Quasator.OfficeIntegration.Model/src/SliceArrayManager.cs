using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // Only a row is stored; identical rows share the same array.
    public class SliceArrayManager<T> : SliceBase<T> where T:IComparable<T> { // It's vital that this class always maintain a consistent state no matter what exception
        private int[] __rowIndices; // conditions are triggered by threads. State is bad when __rowIndices.Length != rows
        private Dictionary<int, int> __refCtByRowIndex; // state is bad when referer count != # of occurances of row in __rowIndices, # of unique rows != # of occurances of row in __rowIndices
        private ArrayManager<T> __am; // state is bad when unique rows can't be accessed via ArrayManager
        /// <summary>
        /// Lazy creation charges rows * columns to cellsAllocated even though only one int per row
        /// is allocated here.
        /// </summary>
        private int[] _rowIndices { get { if (__rowIndices == null) { __rowIndices = new int[rows]; cellsAllocated += rows * columns; } return __rowIndices; } }
        private Dictionary<int, int> _refCtByRowIndex { get { if (__refCtByRowIndex == null) { __refCtByRowIndex = new Dictionary<int, int>(); } return __refCtByRowIndex; } }
        private ArrayManager<T> _am { get { if (__am == null) { __am = new ArrayManager<T>(); } return __am; } }
        public SliceArrayManager(int rows, int columns, T defaultValue = default(T))
            : base(rows, columns, defaultValue) { }
        public SliceArrayManager(SliceBase<T> source)
            : base(source) { }
        /// <summary>
        /// Estimate in bytes: four per reference field, four per row index and eight per dictionary
        /// entry (key plus count), plus the shared row store.
        /// </summary>
        public override int getMemorySize() {
            int size = base.getMemorySize();
            size += 4;
            if (__rowIndices != null) { size += 4 * __rowIndices.Length; }
            size += 4;
            if (__refCtByRowIndex != null) { size += 8 * __refCtByRowIndex.Count; }
            size += 4;
            if (__am != null) { size += __am.getMemorySize(); }
            return size;
        }
        public override string getTypeName() {
            return "Manager<" + typeof(T) + ">";
        }
        public override T this[int row, int column] {
            get {
                int rowIndex = _rowIndices[row];
                // Row index zero is reserved for the all-default row, so such a row needs no
                // stored array and no reference count.
                if (rowIndex == 0) { return defaultValue; } // index for default row is always zero
                T[] tuple = _am[rowIndex];
                return tuple[column];
            }
            set {
                // getRow returns a copy, so editing tuple never changes a row that other rows
                // share.
                T[] tuple = getRow(row); // copies row
                // When the value is unchanged, nothing is written, which avoids releasing and
                // re-acquiring the shared row.
                if (!(object.Equals(tuple[column], value))) {
                    tuple[column] = value;
                    // Writing back through setRow moves this row onto the index of the new
                    // contents and leaves any other rows sharing the old contents untouched.
                    setRow(row, tuple);
                }
            }
        }
        public override T[] getRow(int row) {
            int rowIndex = _rowIndices[row];
            if (rowIndex == 0) { return getDefaultRow(); } // index for default row is always zero
            T[] result = new T[columns];
            // Copied so that callers cannot change a row that other row indices may share.
            Array.Copy(_am[rowIndex], result, columns);
            return result;
        }
        public override void setRow(int row, T[] contents) {
            // The old row is released first; once its count reaches zero it is removed from the
            // store.
            release(_rowIndices[row]);
            if (isAllDefault(contents)) {
                _rowIndices[row] = 0; // index for default row is always zero
            } else {
                // getIndex hands back the index of the stored row for these contents; each use is
                // counted by addRef below.
                _rowIndices[row] = _am.getIndex(contents);
                addRef(_rowIndices[row]);
            }
        }
        public override void insertRow(int row, T[] contents) {
            int rowIndex;
            if (isAllDefault(contents)) {
                rowIndex = 0; // index for default row is always zero
            } else {
                rowIndex = _am.getIndex(contents);
                addRef(rowIndex);
            }
            // The index array is replaced, not changed in place, and rows is raised only after the
            // replacement has been made.
            __rowIndices = _rowIndices.insert(row, rowIndex);
            rows++;
        }
        public override void deleteRow(int row) {
            release(_rowIndices[row]);
            __rowIndices = _rowIndices.remove(row);
            rows--;
        }
        public override int addRow(T[] contents) {
            int rowIndex;
            if (isAllDefault(contents)) {
                rowIndex = 0; // index for default row is always zero
            } else {
                rowIndex = _am.getIndex(contents);
                addRef(rowIndex);
            }
            __rowIndices = _rowIndices.add(rowIndex);
            rows++;
            return rows - 1;
        }
        public override int expand(int numAdditionalRows) {
            // The new rows are zero-filled, so they point at the default row and need no reference
            // counts.
            __rowIndices = _rowIndices.expand(numAdditionalRows);
            int result = rows;
            rows += numAdditionalRows;
            return result;
        }
        public override void shrink(int numRowsToTrim) {
            // Rows are released from the end, for instance rows 8 and 9 when 2 of 10 are trimmed,
            // before the index array is cut.
            int rows = this.rows;
            for (int a = rows - numRowsToTrim; a < rows; a++) {
                release(_rowIndices[a]);
            }
            __rowIndices = _rowIndices.shrink(numRowsToTrim);
            this.rows -= numRowsToTrim;
        }
        /// <summary>
        /// The slice counts as empty when no non-default row is referenced, even though rows may be
        /// above zero.
        /// </summary>
        public override bool isEmpty() {
            return ((__refCtByRowIndex == null) || !(__refCtByRowIndex.Count > 0));
        }
        private bool isAllDefault(T[] contents) {
            for (int a = 0; a < contents.Length; a++) {
                if (!EqualityComparer<T>.Default.Equals(contents[a], defaultValue)) { return false; }
            }
            return true;
        }
        private void addRef(int rowIndex) {
            if (rowIndex == 0) { return; } // index for default row is always zero
            int refCt;
            if (!(_refCtByRowIndex.TryGetValue(rowIndex, out refCt))) {
                _refCtByRowIndex.Add(rowIndex, 1);
            } else {
                _refCtByRowIndex[rowIndex] = refCt + 1;
            }
        }
        private void release(int rowIndex) {
            if (rowIndex == 0) { return; } // index for default row is always zero
            int refCt;
            // Releasing an index with no count entry does nothing.
            if (!(_refCtByRowIndex.TryGetValue(rowIndex, out refCt))) { return; }
            // When the last reference goes, the row is taken out of the store so that its index
            // can no longer be reached.
            if (refCt <= 1) {
                _am.removeIndex(rowIndex);
                _refCtByRowIndex.Remove(rowIndex);
            } else {
                _refCtByRowIndex[rowIndex] = refCt - 1;
            }
        }
    }
}
