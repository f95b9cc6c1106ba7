/*
 * Stores a grid as an array of rows, where each row takes one of three forms. A null row means
 * every cell holds the default value, a one-element row means every cell holds that single value,
 * and any other row is a full copy of its columns. All writes, including single-cell writes, go
 * through setRow or getContents, which classify the row with isAllSame and store the smallest form
 * that fits. The outer row array is created on first use, and inserting, deleting or resizing rows
 * replaces it through insert, remove, add, expand and shrink calls on the array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // Each row is stored as a separate one-dimensional array. If the array is only one element long then all cells have the same value.
    public class SliceArrayJagged<T> : SliceBase<T> {
        private T[][] __arrayJ;
        /// <summary>
        /// Only the array of row references is created here, with every row null, yet
        /// cellsAllocated is increased by the full rows * columns.
        /// </summary>
        private T[][] _arrayJ { get { if (__arrayJ == null) { __arrayJ = new T[rows][]; cellsAllocated += rows * columns; } return __arrayJ; } }
        public SliceArrayJagged(int rows, int columns, T defaultValue = default(T))
            : base(rows, columns, defaultValue) { }
        public SliceArrayJagged(SliceBase<T> source)
            : base(source) { }
        public override int getMemorySize() {
            int size = base.getMemorySize();
            size += 4;
            if (__arrayJ != null) {
                // Counts 4 bytes per row reference plus the stored values. Null rows add no
                // values, and a uniform row adds one.
                size += 4 * __arrayJ.Length;
                for (int a = 0; a < __arrayJ.Length; a++) {
                    if (__arrayJ[a] != null) { size += valueSize() * __arrayJ[a].Length; }
                }
            }
            return size;
        }
        public override string getTypeName() {
            return "Jagged<" + typeof(T) + ">";
        }
        public override T this[int row, int column] {
            get {
                if (_arrayJ[row] == null) { return defaultValue; }
                // For a null or one-element row, any column index returns without reaching a
                // per-column array.
                return (_arrayJ[row].Length == 1) ? _arrayJ[row][0] : _arrayJ[row][column];
            }
            set {
                // A cell write rebuilds the whole row so that setRow can recompress it. For
                // example, setting column 2 of [5, 5, 7] to 5 yields [5, 5, 5], which is stored as
                // [5].
                T[] contents = getRow(row);
                contents[column] = value;
                setRow(row, contents);
            }
        }
        public override T[] getRow(int row) {
            if (_arrayJ[row] == null) { return getDefaultRow(); }
            if (_arrayJ[row].Length == 1) { return getFilledRow(_arrayJ[row][0]); }
            T[] result = new T[columns];
            _arrayJ[row].CopyTo(result, 0);
            return result;
        }
        public override void setRow(int row, T[] contents) {
            bool allDefault;
            // With a default of 0, [0, 0, 0] is stored as null, [4, 4, 4] as [4], and [4, 0, 4] as
            // a full three-element array.
            bool allSame = isAllSame(contents, out allDefault);
            bool columnsNull = (_arrayJ[row] == null);
            bool checkDefault = allDefault;
            if (checkDefault) {
                if (!columnsNull) { _arrayJ[row] = null; }
                return;
            }
            bool columnsCompressed = (!columnsNull && (_arrayJ[row] != null) && (_arrayJ[row].Length == 1));
            bool checkAllSame = (!allDefault && allSame);
            if (checkAllSame) {
                _arrayJ[row] = new T[1] { contents[0] };
            } else {
                // An existing full-width row array is reused and overwritten; a new one is
                // allocated only when the row was null or compressed.
                if (columnsNull || columnsCompressed) {
                    _arrayJ[row] = new T[columns];
                }
                // The values are copied, so the caller's array is not kept and can be reused.
                contents.CopyTo(_arrayJ[row], 0);
            }
        }
        public override void insertRow(int row, T[] contents) {
            // The new row is compressed before it is spliced in, so inserted rows use the same
            // three forms as setRow.
            T[] rowArray = getContents(contents);
            __arrayJ = _arrayJ.insert(row, rowArray);
            rows++;
        }
        public override void deleteRow(int row) {
            __arrayJ = _arrayJ.remove(row);
            rows--;
        }
        public override int addRow(T[] contents) {
            T[] rowArray = getContents(contents);
            __arrayJ = _arrayJ.add(rowArray);
            rows++;
            return rows - 1;
        }
        public override int expand(int numAdditionalRows) {
            __arrayJ = _arrayJ.expand(numAdditionalRows);
            int first = rows;
            rows += numAdditionalRows;
            return first;
        }
        public override void shrink(int numRowsToTrim) {
            __arrayJ = _arrayJ.shrink(numRowsToTrim);
            rows -= numRowsToTrim;
        }
        public override bool isEmpty() {
            // Empty means never allocated or every row null. A row holding a single non-default
            // value counts as non-empty.
            if (__arrayJ == null) { return true; }
            for (int a = rows, b = 0; b < a; b++) {
                if (_arrayJ[b] != null) { return false; }
            }
            return true;
        }
        /// <summary>
        /// allDefault: every value equals the slice default; the result: every value equals the
        /// first one.
        /// </summary>
        private bool isAllSame(T[] contents, out bool allDefault) {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            allDefault = true;
            bool allSame = true;
            for (int a = 0; a < contents.Length; a++) {
                if (!comparer.Equals(contents[a], defaultValue)) { allDefault = false; }
                if (!comparer.Equals(contents[a], contents[0])) { allSame = false; }
            }
            return allSame;
        }
        /// <summary>
        /// Returns null for an all-default row, which the row-array methods store directly as a
        /// default row.
        /// </summary>
        private T[] getContents(T[] contents) {
            T[] rowArray = null; bool allDefault;
            bool allSame = isAllSame(contents, out allDefault);
            if (!(allDefault)) {
                if (allSame) {
                    rowArray = new T[1] { contents[0] };
                } else {
                    rowArray = new T[contents.Length];
                    contents.CopyTo(rowArray, 0);
                }
            }
            return rowArray;
        }
    }
}
