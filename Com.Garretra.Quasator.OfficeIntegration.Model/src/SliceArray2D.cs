using System;
using System.Runtime.InteropServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // Simplest physical layout using a standard 2D array with default values in empty rows.
    public class SliceArray2D<T> : SliceBase<T> {
        private T[,] __array2D;
        /// <summary>
        /// Lazy creation leaves an untouched slice without its rows * columns cells; a new T[,]
        /// holds default(T), so it is filled with defaultValue when that differs.
        /// </summary>
        private T[,] _array2D { get { if (__array2D == null) { __array2D = new T[rows, columns]; cellsAllocated += rows * columns; if (!isSystemDefault()) { for (int a = 0; a < __array2D.Length; a++) { __array2D[a / columns, a % columns] = defaultValue; } } } return __array2D; } }
        public SliceArray2D(int rows, int columns, T defaultValue = default(T))
            : base(rows, columns, defaultValue) { }
        public SliceArray2D(SliceBase<T> source)
            : base(source) { }
        public override int getMemorySize() {
            int size = base.getMemorySize();
            size += 4;
            // Marshal.SizeOf gives the unmanaged size of T; reference types count as one pointer
            // each, so for them this is only a rough figure.
            if (__array2D != null) { size += valueSize() * __array2D.Length; }
            return size;
        }
        public override string getTypeName() {
            return "2D<" + typeof(T) + ">";
        }
        public override T this[int row, int column] {
            get { return _array2D[row, column]; }
            set { _array2D[row, column] = value; }
        }
        public override T[] getRow(int row) {
            T[] result = new T[columns];
            for (int a = 0; a < columns; a++) {
                result[a] = _array2D[row, a];
            }
            return result;
        }
        public override void setRow(int row, T[] contents) {
            for (int a = 0; a < columns; a++) {
                _array2D[row, a] = contents[a];
            }
        }
        public override void insertRow(int row, T[] contents) {
            // Every insert allocates a new array with one more row and copies the rest around it;
            // the cost is O(rows * columns).
            T[,] result = new T[rows + 1, columns];
            // Flat copy of rows 0 to row - 1; a 2D array is laid out row by row, so row r starts
            // at r * columns.
            Array.Copy(_array2D, result, row * columns);
            for (int a = 0; a < columns; a++) {
                result[row, a] = contents[a];
            }
            // Shifts rows row to rows - 1 down by one, e.g. 3 columns and row 2 gives source
            // offset 6 and target 9.
            Array.Copy(_array2D, row * columns, result, (row + 1) * columns, (rows - row) * columns);
            __array2D = result;
            rows++;
        }
        public override void deleteRow(int row) {
            T[,] result = new T[rows - 1, columns];
            Array.Copy(_array2D, result, row * columns);
            // Rows after the deleted one move up by one row, which is columns elements.
            Array.Copy(_array2D, (row + 1) * columns, result, row * columns, (rows - (row + 1)) * columns);
            __array2D = result;
            rows--;
        }
        public override int addRow(T[] contents) {
            int result = rows;
            insertRow(result, contents);
            return result;
        }
        public override int expand(int numAdditionalRows) {
            int rows = this.rows;
            T[,] result = new T[rows + numAdditionalRows, columns];
            // A 2D array cannot be resized, so the old cells are copied into a larger array; the
            // added rows are filled with defaultValue.
            Array.Copy(_array2D, result, rows * columns);
            if (!isSystemDefault()) { for (int a = rows * columns; a < result.Length; a++) { result[a / columns, a % columns] = defaultValue; } }
            __array2D = result;
            int first = rows;
            this.rows += numAdditionalRows;
            return first;
        }
        public override bool isEmpty() {
            if (__array2D == null) { return true; }
            foreach (T value in __array2D) {
                if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(value, defaultValue)) { return false; }
            }
            return true;
        }
        public override void shrink(int numRowsToTrim) {
            int rows = this.rows - numRowsToTrim;
            T[,] result = new T[rows, columns];
            Array.Copy(_array2D, result, rows * columns);
            __array2D = result;
            this.rows -= numRowsToTrim;
        }
    }
}
