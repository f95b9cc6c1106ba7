/*
 * Wraps one of several SliceBase<T> storage layouts behind a single grid interface. It checks
 * every row, column and content length before passing the call on, and it chooses the layout once,
 * at construction, from a set of characteristic flags. Instances come only from the static create
 * methods, because the constructor is private; the second create also fills the grid from paired
 * flat-index and value arrays. The remaining static methods build integer test grids, time the
 * four layouts against each other and check that they hold equal contents, reporting through
 * Global.DebugMessage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // NOTE: Instances whose type is the same can be compared using ==. Instances with different types will have a null result!
    public class Slice<T> : SliceInterface<T> where T : IComparable<T> {
        /// <summary>
        /// Set by the private constructor and never reassigned, so every member can use it without
        /// a null check.
        /// </summary>
        private SliceBase<T> _slice;
        /// <summary>
        /// Bit flags that can be ORed together and passed to create; only FrequentWrites,
        /// RepeatedRows and UniqueValues are tested when the constructor chooses a layout.
        /// </summary>
        public const int SliceCharacteristics_None = 0x0;
        public const int SliceCharacteristics_Sparse = 0x1;
        public const int SliceCharacteristics_UniqueValues = 0x2;
        public const int SliceCharacteristics_RepeatedRows = 0x4;
        public const int SliceCharacteristics_FrequentWrites = 0x8;
        // DEBUG: This makes all Slice objects favor Array2D instances. That is useful when cell value updates are the big bottleneck. 2D arrays make certain updates very fast.
        private static bool forceArray2D = false;
        /// <summary>
        /// Size is read live from the wrapped layout, so insertRow, deleteRow, expand and shrink
        /// change it at once.
        /// </summary>
        public int rows { get { return _slice.rows; } }
        public int columns { get { return _slice.columns; } }
        /// <summary>
        /// Counts 4 bytes for the _slice reference plus whatever the wrapped layout reports.
        /// </summary>
        public int getMemorySize() {
            int size = 0;
            size += 4;
            if (_slice != null) { size += _slice.getMemorySize(); }
            return size;
        }
        public string getTypeName() {
            return _slice.getTypeName();
        }
        /// <summary>
        /// The flat index is row * columns + column, the form test builds for SliceFlatIndices. On
        /// a 3 x 4 slice, valid indices run from 0 to 11.
        /// </summary>
        public T this[int flatIndex] {
            get { return _slice[flatIndex]; } // C# handles exceptions for us when flatIndex is out of range
            set {
                // Writes are range-checked here, but reads rely on the wrapped layout to fail on a
                // bad index.
                if ((flatIndex < 0) || (flatIndex >= rows * columns)) { throw new ArgumentOutOfRangeException("flatIndex"); }
                _slice[flatIndex] = value;
            }
        }
        /// <summary>
        /// Only the setter validates row and column; the getter leaves bounds to the layout.
        /// </summary>
        public T this[int row, int column] {
            get { return _slice[row, column]; } // C# handles exceptions for us when an argument is out of range
            set {
                if ((row < 0) || (row >= rows)) { throw new ArgumentOutOfRangeException("row"); }
                if ((column < 0) || (column >= columns)) { throw new ArgumentOutOfRangeException("column"); }
                _slice[row, column] = value;
            }
        }
        /// <summary>
        /// Row reads are bounds-checked before delegation.
        /// </summary>
        public T[] getRow(int row) {
            if ((row < 0) || (row >= rows)) { throw new ArgumentOutOfRangeException("row"); }
            return _slice.getRow(row);
        }
        public void setRow(int row, T[] contents) {
            if ((row < 0) || (row >= rows)) { throw new ArgumentOutOfRangeException("row"); }
            // The new row must be exactly one full row wide; null or a wrong length throws before
            // the layout is touched.
            if ((contents == null) || (contents.Length != columns)) { throw new ArgumentException("contents"); }
            _slice.setRow(row, contents);
        }
        /// <summary>
        /// The insert position must be an existing row, from 0 to rows - 1, so inserting after the
        /// last row is done with addRow instead.
        /// </summary>
        public void insertRow(int row, T[] contents) {
            if ((row < 0) || (row >= rows)) { throw new ArgumentOutOfRangeException("row"); }
            if ((contents == null) || (contents.Length != columns)) { throw new ArgumentException("contents"); }
            _slice.insertRow(row, contents);
        }
        public void deleteRow(int row) {
            if ((row < 0) || (row >= rows)) { throw new ArgumentOutOfRangeException("row"); }
            _slice.deleteRow(row);
        }
        /// <summary>
        /// No position is taken; the layout appends and returns the new row's index.
        /// </summary>
        public int addRow(T[] contents) {
            if ((contents == null) || (contents.Length != columns)) { throw new ArgumentException("contents"); }
            return _slice.addRow(contents);
        }
        /// <summary>
        /// Column operations follow the same pattern as the row ones, with the content length
        /// checked against rows instead of columns.
        /// </summary>
        public T[] getColumn(int column) {
            if ((column < 0) || (column >= columns)) { throw new ArgumentOutOfRangeException("column"); }
            return _slice.getColumn(column);
        }
        public void setColumn(int column, T[] contents) {
            if ((column < 0) || (column >= columns)) { throw new ArgumentOutOfRangeException("column"); }
            if ((contents == null) || (contents.Length != rows)) { throw new ArgumentException("contents"); }
            _slice.setColumn(column, contents);
        }
        public void insertColumn(int column, T[] contents) {
            if ((column < 0) || (column >= columns)) { throw new ArgumentOutOfRangeException("column"); }
            if ((contents == null) || (contents.Length != rows)) { throw new ArgumentException("contents"); }
            _slice.insertColumn(column, contents);
        }
        public void deleteColumn(int column) {
            if ((column < 0) || (column >= columns)) { throw new ArgumentOutOfRangeException("column"); }
            _slice.deleteColumn(column);
        }
        /// <summary>
        /// The new column must hold one value per existing row.
        /// </summary>
        public int addColumn(T[] contents) {
            if ((contents == null) || (contents.Length != rows)) { throw new ArgumentException("contents"); }
            return _slice.addColumn(contents);
        }
        /// <summary>
        /// The row count must be positive. The layouts shown return the old row count, which is the
        /// index of the first added row: a 10-row slice expanded by 5 returns 10 and then has rows
        /// 10 to 14.
        /// </summary>
        public int expand(int numAdditionalRows) {
            if (numAdditionalRows <= 0) { throw new ArgumentOutOfRangeException("numAdditionalRows"); }
            return _slice.expand(numAdditionalRows);
        }
        /// <summary>
        /// Trimming zero rows returns early, before the range check. Trimming every row,
        /// numRowsToTrim == rows, is allowed and leaves an empty grid.
        /// </summary>
        public void shrink(int numRowsToTrim) {
            if (numRowsToTrim == 0) { return; } // shrinking by zero rows is a no-op
            if ((numRowsToTrim < 0) || (numRowsToTrim > rows)) { throw new ArgumentOutOfRangeException("numTrim"); }
            _slice.shrink(numRowsToTrim);
        }
        public bool isEmpty() {
            return _slice.isEmpty();
        }
        // Note: sliceCharacteristics is a bitwise disjunction of typed constants. The constants chosen influence the type of slice created.
        public static Slice<T> create(int rows, int columns, int sliceCharacteristics = Slice<T>.SliceCharacteristics_None, T defaultValue = default(T)) {
            // Zero rows or columns are accepted, giving an empty grid. The flags and the default
            // value go straight to the private constructor.
            if (rows < 0) { throw new ArgumentOutOfRangeException("rows"); }
            if (columns < 0) { throw new ArgumentOutOfRangeException("columns"); }
            return new Slice<T>(rows, columns, sliceCharacteristics, defaultValue);
        }
        /// <summary>
        /// Builds a grid whose listed cells are set from contents and whose other cells hold
        /// defaultValue.
        /// </summary>
        public static Slice<T> create(int rows, int columns, int[] flatIndices, T[] contents, T defaultValue = default(T)) {
            if (rows < 0) { throw new ArgumentOutOfRangeException("rows"); }
            if (columns < 0) { throw new ArgumentOutOfRangeException("columns"); }
            // Each flat index pairs with the value at the same position, so both arrays must be
            // present, non-empty and of equal length.
            if (flatIndices.isNullOrEmpty() || contents.isNullOrEmpty() || (flatIndices.Length != contents.Length)) { throw new ArgumentException("flatIndices and/or contents"); }
            int sliceCharacteristics = Slice<T>.SliceCharacteristics_None;
            // If at most a third of the cells are supplied, the Sparse flag is set. For 10 x 9 =
            // 90 cells, 30 indices set it and 31 do not. The constructor has no branch for Sparse,
            // so either way this produces the jagged layout unless forceArray2D is set.
            if (flatIndices.Length <= ((rows * columns) / 3)) { sliceCharacteristics |= Slice<T>.SliceCharacteristics_Sparse; }
            Slice<T> result = new Slice<T>(rows, columns, sliceCharacteristics, defaultValue);
            // initialize is called on the freshly built layout, before the Slice is returned.
            result._slice.initialize(flatIndices, contents);
            return result;
        }
        /// <summary>
        /// Logs the layout's type name and reported byte size under the given label.
        /// </summary>
        public void debugMemorySize(string label, Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info) {
            Global.DebugMessage("   " + label + " (" + _slice.getTypeName() + "): " + _slice.getMemorySize() + " bytes.", dbgMsgLvl);
        }
        /// <summary>
        /// The flags are tested in priority order, and the first match wins. For example,
        /// RepeatedRows | FrequentWrites (0x4 | 0x8 = 0xC) yields the 2D layout, because
        /// FrequentWrites is tested first.
        /// </summary>
        private Slice(int rows, int columns, int sliceCharacteristics, T defaultValue = default(T)) {
            // The static debug switch overrides every flag.
            if (forceArray2D) {
                _slice = new SliceArray2D<T>(rows, columns, defaultValue);
            } else if ((sliceCharacteristics & Slice<T>.SliceCharacteristics_FrequentWrites) == Slice<T>.SliceCharacteristics_FrequentWrites) {
                _slice = new SliceArray2D<T>(rows, columns, defaultValue);
            } else if ((sliceCharacteristics & Slice<T>.SliceCharacteristics_RepeatedRows) == Slice<T>.SliceCharacteristics_RepeatedRows) {
                _slice = new SliceArrayManager<T>(rows, columns, defaultValue);
            } else if ((sliceCharacteristics & Slice<T>.SliceCharacteristics_UniqueValues) == Slice<T>.SliceCharacteristics_UniqueValues) {
                _slice = new SliceArrayJagged<T>(rows, columns, defaultValue);
            } else {
                // With no recognised flag, or with only Sparse, the result is the same jagged
                // layout as for UniqueValues.
                _slice = new SliceArrayJagged<T>(rows, columns, defaultValue);
            }
        }
        // DEBUG:
        private static int[,] getSlice(int rows, int columns, int sliceCharacteristics, int defaultValue = 0) {
            // A new int[,] already holds zeros, so the fill loop runs only for a non-zero default.
            int[,] slice = new int[rows, columns];
            if (defaultValue != 0) {
                for (int a = 0; a < rows; a++) {
                    for (int b = 0; b < columns; b++) {
                        slice[a, b] = defaultValue;
                    }
                }
            }
            // Each flag is decoded separately, so a grid can be sparse, repeated and unique at
            // once.
            bool repeatedRows = (sliceCharacteristics & Slice<T>.SliceCharacteristics_RepeatedRows) == Slice<T>.SliceCharacteristics_RepeatedRows;
            bool sparse = (sliceCharacteristics & Slice<T>.SliceCharacteristics_Sparse) == Slice<T>.SliceCharacteristics_Sparse;
            bool uniqueValues = (sliceCharacteristics & Slice<T>.SliceCharacteristics_UniqueValues) == Slice<T>.SliceCharacteristics_UniqueValues;
            int cellsPopulated = rows * columns;
            // Sparse grids write only one cell in fifty. For 100 x 50 = 5000 cells, that is 100
            // random writes; repeated positions can make the count of distinct set cells smaller.
            if (sparse) { cellsPopulated /= 50; }
            int maxRandomVal = 10;
            // UniqueValues widens the value range from 0 to 9 up to 0 to cellsPopulated - 1, so
            // values rarely repeat.
            if (uniqueValues) { maxRandomVal = cellsPopulated; }
            // The fixed seed makes every call with the same arguments produce the same grid.
            Random rnd = new Random(27);
            for (int a = 0; a < cellsPopulated; a++) {
                slice[rnd.Next(rows), rnd.Next(columns)] = rnd.Next(maxRandomVal);
            }
            // Rows from reps onward become copies of the first reps rows. With 100 rows, reps is
            // 10 and row 37 copies row 7.
            if (repeatedRows) {
                int reps = rows / 10;
                for (int a = reps; a < rows; a++) {
                    for (int b = 0; b < columns; b++) {
                        slice[a, b] = slice[a % reps, b];
                    }
                }
            }
            return slice;
        }
        // DEBUG: This function ensures the same results are returned as is expected from the 3D implementation: stoSlice.cs
        public static void test2(int rows, int columns) {
            Global.DebugMessage("REPEATED ROWS:", Global.DebugMessageLevel.Info);
            // Each pattern is run with the write and row/column stages switched off, so only the
            // fill timing, the random cell reads and the final equality check run.
            test(rows, columns, getSlice(rows, columns, Slice<T>.SliceCharacteristics_RepeatedRows), false, false);
            Global.DebugMessage("SPARSE:", Global.DebugMessageLevel.Info);
            test(rows, columns, getSlice(rows, columns, Slice<T>.SliceCharacteristics_Sparse), false, false);
            Global.DebugMessage("UNIQUE VALUES:", Global.DebugMessageLevel.Info);
            test(rows, columns, getSlice(rows, columns, Slice<T>.SliceCharacteristics_UniqueValues), false, false);
        }
        // DEBUG: This function tests all the Slice classes for performance and values returned. 2D array classes sacrifice memory efficiency for speed.
        public static void test(int rows, int columns, int[,] slice = null, bool evalWrite = true, bool evalRowAndColumnOps = true) {
            // Seed 27 makes the random cell positions repeat from run to run.
            Random rnd = new Random(27);
            // Timers are parallel to sliceList by index, so entry i always times layout i.
            List<SliceBase<int>> sliceList = new List<SliceBase<int>>(); List<System.Diagnostics.Stopwatch> sliceTimers = new List<Stopwatch>();
            sliceList.Add(new SliceArray2D<int>(rows, columns, 0)); sliceTimers.Add(new System.Diagnostics.Stopwatch());
            sliceList.Add(new SliceArrayJagged<int>(rows, columns, 0)); sliceTimers.Add(new System.Diagnostics.Stopwatch());
            sliceList.Add(new SliceArrayManager<int>(rows, columns, 0)); sliceTimers.Add(new System.Diagnostics.Stopwatch());
            // SliceFlatIndices cannot be filled row by row here; it is filled afterwards in one
            // initialize call.
            sliceList.Add(new SliceFlatIndices<int>(rows, columns, 0)); sliceTimers.Add(new System.Diagnostics.Stopwatch());
            // One contents array is reused for every row, so this stage depends on each setRow
            // storing the values rather than keeping the array.
            int[] contents = new int[columns]; List<int> flatIndices = new List<int>(); List<int> contents2 = new List<int>();
            for (int a = 0; a < rows; a++) {
                for (int b = 0; b < columns; b++) {
                    if (slice != null) { contents[b] = slice[a, b]; }
                    else { contents[b] = a * columns + b; }
                    // Zero is the default in every layout, so only non-zero cells are collected
                    // for SliceFlatIndices. Without a supplied grid, each cell holds its own flat
                    // index, so only cell 0 is skipped.
                    if (contents[b] != 0) { flatIndices.Add(a * columns + b); contents2.Add(contents[b]); }
                }
                for (int c = 0; c < sliceList.Count; c++) {
                    if (!(sliceList[c] is SliceFlatIndices<int>)) {
                        sliceTimers[c].Start();
                        sliceList[c].setRow(a, contents);
                        sliceTimers[c].Stop();
                    }
                }
            }
            // This initialize time is added to the same timer slot, so the first report shows fill
            // time for all four layouts.
            for (int a = 0; a < sliceList.Count; a++) {
                if (sliceList[a] is SliceFlatIndices<int>) {
                    sliceTimers[a].Start();
                    ((SliceFlatIndices<int>)(sliceList[a])).initialize(flatIndices.ToArray(), contents2.ToArray());
                    sliceTimers[a].Stop();
                }
            }
            // Each timer is reset after its report, so the next stage starts from zero.
            Global.DebugMessage("Initialize via set rows:", Global.DebugMessageLevel.Info);
            for (int a = 0; a < sliceList.Count; a++) {
                Global.DebugMessage("   " + sliceTimers[a].ElapsedMilliseconds + "ms " + ((float)sliceList[a].getMemorySize() / 1000000) + "Mb " + sliceList[a].ToString(), Global.DebugMessageLevel.Info);
                sliceTimers[a].Reset();
            }
            if (evalRowAndColumnOps) {
                for (int a = 0; a < rows; a++) {
                    // The 2D layout at index 0 serves as the reference and is never timed in this
                    // loop, so its Get rows time reports 0ms.
                    int[] values = sliceList[0].getRow(a); // asking for the values in a row is expected to be the basic workhorse function
                    for (int b = 1; b < sliceList.Count; b++) {
                        sliceTimers[b].Start();
                        int[] values2 = sliceList[b].getRow(a);
                        sliceTimers[b].Stop();
                        // Rows are compared through compress() on both arrays rather than element
                        // by element; a mismatch is logged but does not stop the run.
                        if (values.compress() != values2.compress()) {
                            Global.DebugMessage("Slice getRow did not return the same values!", Global.DebugMessageLevel.Info);
                        }
                    }
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Get rows: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                for (int a = 0; a < columns; a++) {
                    int[] values = sliceList[0].getColumn(a); // asking for the values in a column is expected to be an intermittent function call
                    for (int b = 1; b < sliceList.Count; b++) {
                        sliceTimers[b].Start();
                        int[] values2 = sliceList[b].getColumn(a);
                        sliceTimers[b].Stop();
                        if (values.compress() != values2.compress()) {
                            Global.DebugMessage("Slice getColumn did not return the same values!", Global.DebugMessageLevel.Info);
                        }
                    }
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Get columns: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
            }
            // A million random cell reads are made, each from every layout at the same position,
            // so the timings are directly comparable.
            for (int a = 0; a < 1000000; a++) {
                int row = rnd.Next(rows), column = rnd.Next(columns), value = 0;
                for (int b = 0; b < sliceList.Count; b++) {
                    sliceTimers[b].Start();
                    value += sliceList[b][row, column];
                    sliceTimers[b].Stop();
                }
            }
            Global.DebugMessage("Get cells:", Global.DebugMessageLevel.Info);
            for (int a = 0; a < sliceList.Count; a++) {
                Global.DebugMessage("   " + sliceTimers[a].ElapsedMilliseconds + "ms " + ((float)sliceList[a].getMemorySize() / 1000000) + "Mb " + sliceList[a].ToString(), Global.DebugMessageLevel.Info);
                sliceTimers[a].Reset();
            }
            // The write stage mutates the layouts, so later size and content checks compare the
            // results of these edits.
            if (evalWrite) {
                contents = new int[columns];
                for (int a = 0; a < columns; a++) { contents[a] = a; }
                for (int a = 0; a < sliceList.Count; a++) {
                    sliceTimers[a].Start();
                    // These calls go straight to the SliceBase objects, bypassing the Slice
                    // wrapper's range checks.
                    sliceList[a].insertRow(rows / 2, contents); // insert a row in the middle takes some time as contents are 'copied' down
                    sliceTimers[a].Stop();
                }
                // The local rows is refreshed after each size-changing stage so that later
                // positions and array lengths match the grids.
                rows = sliceList[0].rows;
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Insert row: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    sliceTimers[a].Start();
                    sliceList[a].deleteRow(rows / 4); // deleting a row in the middle takes some time as contents are 'copied' down
                    sliceTimers[a].Stop();
                }
                rows = sliceList[0].rows;
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Delete row: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                // The sequence is insert at 0, delete at 0, delete the last row, insert before the
                // new last row, then insert at index rows. Its net effect is one extra row.
                for (int a = 0; a < sliceList.Count; a++) {
                    sliceTimers[a].Start();
                    sliceList[a].insertRow(0, contents); sliceList[a].deleteRow(0);
                    sliceList[a].deleteRow(sliceList[a].rows - 1); sliceList[a].insertRow(sliceList[a].rows - 1, contents);
                    // Inserting at index rows is an append; the wrapper's insertRow would reject
                    // this index.
                    sliceList[a].insertRow(sliceList[a].rows, contents); // this pattern of actions is vital to our calc language
                    sliceTimers[a].Stop();
                }
                rows = sliceList[0].rows;
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Insert and delete rows: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                // Sized from the refreshed rows, so setColumn gets exactly one value per current
                // row.
                int[] columnContents = new int[rows];
                for (int a = 0; a < rows; a++) { columnContents[a] = a; }
                for (int a = 0; a < sliceList.Count; a++) {
                    sliceTimers[a].Start();
                    sliceList[a].setColumn(0, columnContents); sliceList[a].setColumn(sliceList[a].columns - 1, columnContents);
                    sliceTimers[a].Stop();
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Set columns: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                for (int a = 0; a < columns; a++) {
                    int[] values = sliceList[0].getColumn(a); // asking for the values in a column is expected to be an intermittent function call
                    for (int b = 1; b < sliceList.Count; b++) {
                        sliceTimers[b].Start();
                        int[] values2 = sliceList[b].getColumn(a);
                        sliceTimers[b].Stop();
                        if (values.compress() != values2.compress()) {
                            Global.DebugMessage("Slice getColumn did not return the same values!", Global.DebugMessageLevel.Info);
                        }
                    }
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Get columns: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                // The same random value is written to the same cell of every layout, so their
                // contents should stay equal for the final check.
                for (int a = 0; a < 100000; a++) {
                    int row = rnd.Next(rows), column = rnd.Next(columns), value = rnd.Next(100);
                    for (int b = 0; b < sliceList.Count; b++) {
                        sliceTimers[b].Start();
                        sliceList[b][row, column] = value;
                        sliceTimers[b].Stop();
                    }
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Set cells: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
                for (int a = 0; a < 1000000; a++) {
                    int row = rnd.Next(rows), column = rnd.Next(columns), value = 0;
                    for (int b = 0; b < sliceList.Count; b++) {
                        sliceTimers[b].Start();
                        value += sliceList[b][row, column];
                        sliceTimers[b].Stop();
                    }
                }
                for (int a = 0; a < sliceList.Count; a++) {
                    Global.DebugMessage("Get cells: " + sliceList[a].ToString() + " took " + sliceTimers[a].ElapsedMilliseconds + "ms with a memory footprint of " + sliceList[a].getMemorySize() + " bytes.", Global.DebugMessageLevel.Info);
                    sliceTimers[a].Reset();
                }
            }
            // Sizes are compared first; the cell-by-cell check runs only if every layout matches
            // slice 0 in rows and columns.
            int rows0 = sliceList[0].rows, columns0 = sliceList[0].columns;
            for (int a = 1; a < sliceList.Count; a++) {
                if ((sliceList[a].rows != rows0) || (sliceList[a].columns != columns0)) {
                    Global.DebugMessage("Row and/or column sizes of slices do not match!", Global.DebugMessageLevel.Info);
                    return;
                }
            }
            // The scan stops at the first differing cell and logs once, so at most one content
            // mismatch is reported.
            for (int a = 0; a < rows0; a++) {
                for (int b = 0; b < columns0; b++) {
                    for (int c = 1; c < sliceList.Count; c++) {
                        if (!(sliceList[c][a, b].Equals(sliceList[0][a, b]))) {
                            Global.DebugMessage("Contents of slices do not match!", Global.DebugMessageLevel.Info);
                            return;
                        }
                    }
                }
            }
            Global.DebugMessage("All slices match in size and contents.", Global.DebugMessageLevel.Info);
        }
    }
}
