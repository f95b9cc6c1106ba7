/*
 * Keeps a grid of T values of rows by columns, addressed either as (row, column) or as one flat
 * index row * columns + column, where any cell not set reads as defaultValue. SliceBase holds the
 * sizes, the default and the generic row and column operations, and leaves storage and row insert,
 * delete, expand and shrink to subclasses. SliceFlatIndices stores only non-default cells: their
 * values sit in one array, a map finds each cell's slot by flat index, and a per-row count tells
 * getRow which rows hold anything. Every flat index depends on the current column count, so width
 * changes rebuild all rows and row inserts and deletes shift keys in both maps together.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public abstract class SliceBase<T> : SliceInterface<T>
    {
        /// <summary>
        /// columns is the divisor for every flat index, so flat-index access with columns at 0
        /// throws DivideByZeroException.
        /// </summary>
        public int rows;
        public int columns;
        public static int cellsConstructed = 0;
        public static int cellsAllocated = 0;

        /// <summary>
        /// Read back for every cell that has no stored value; only the constructors set it.
        /// </summary>
        protected T defaultValue { get; private set; }

        public SliceBase(int rows, int columns, T defaultValue = default(T))
        {
            this.rows = rows;
            this.columns = columns;

            this.defaultValue = defaultValue;
        }
        
        /// <summary>
        /// Copies through the subclass's setRow; this works because C# runs a derived class's field
        /// initializers before this base constructor body, so SliceFlatIndices' maps already exist
        /// here.
        /// </summary>
        public SliceBase(SliceBase<T> source)
        {
            this.rows = source.rows;
            this.columns = source.columns;
            this.defaultValue = source.defaultValue;

            for (int r = 0; r < source.rows; ++r)
                this.setRow(r, source.getRow(r));
        }

        public abstract string getTypeName();

        /// <summary>
        /// Pairs flatIndices[i] with contents[i], so contents must be at least as long as
        /// flatIndices.
        /// </summary>
        internal virtual void initialize(int[] flatIndices, T[] contents)
        {
            for (int i = 0; i < flatIndices.Length; ++i)
                this[flatIndices[i]] = contents[i];
        }

        /// <summary>
        /// An estimate built from field sizes (the two int fields plus one value for defaultValue),
        /// not a measured object size.
        /// </summary>
        public virtual int getMemorySize()
        {
            return sizeof(int) + sizeof(int)
                + valueSize(); // defaultValue.
        }

        /// <summary>
        /// The bytes one value of T counts for: Marshal.SizeOf of a value type, one pointer for a
        /// reference type (which Marshal.SizeOf can't measure).
        /// </summary>
        internal static int valueSize()
        {
            return typeof(T).IsValueType ? Marshal.SizeOf(typeof(T)) : IntPtr.Size;
        }

        /// <summary>
        /// Splits the flat index by the column count, e.g. with 4 columns flat index 10 is row 2,
        /// column 2.
        /// </summary>
        public virtual T this[int flatIndex]
        {
            get { return this[flatIndex / this.columns, flatIndex % this.columns]; }
            set { this[flatIndex / this.columns, flatIndex % this.columns] = value; }
        }

        public abstract T this[int row, int column] { get; set; }

        public abstract T[] getRow(int row);
        public abstract void setRow(int row, T[] contents);

        public abstract void insertRow(int row, T[] contents);
        public abstract void deleteRow(int row);
        public abstract int addRow(T[] contents);

        public virtual T[] getColumn(int column)
        {
            T[] results = new T[this.rows];
            for (int r = 0; r < this.rows; ++r)
                results[r] = this[r, column];
            return results;
        }

        public virtual void setColumn(int column, T[] contents)
        {
            for (int r = 0; r < this.rows; ++r)
                this[r, column] = contents[r];
        }

        public virtual void insertColumn(int column, T[] contents)
        {
            changeColumns(column, contents, true);
        }

        public virtual void deleteColumn(int column)
        {
            changeColumns(column, null, false);
        }

        /// <summary>
        /// The new column goes at index columns, the end, e.g. with 3 columns it is inserted at 3
        /// and 3 is returned.
        /// </summary>
        public virtual int addColumn(T[] contents)
        {
            int column = this.columns;
            insertColumn(column, contents);
            return column;
        }

        /// <summary>
        /// Rebuilds every row one column wider (contents[r] inserted at column) or narrower: the
        /// rows are read, the storage is emptied and regrown at the new width, and the rows are
        /// written back.
        /// </summary>
        private void changeColumns(int column, T[] contents, bool insert)
        {
            int numRows = this.rows;
            T[][] newRows = new T[numRows][];
            for (int r = 0; r < numRows; ++r)
            {
                List<T> row = new List<T>(this.getRow(r));
                // On insert contents needs one entry per row; on delete it is not read.
                if (insert)
                    row.Insert(column, contents[r]);
                else
                    row.RemoveAt(column);
                newRows[r] = row.ToArray();
            }
            // Storage is keyed by flat index under the old width, so it is emptied before columns
            // changes and refilled after; otherwise old keys would be read under the new width,
            // e.g. going from 3 to 4 columns the cell at (1,0), flat 3, would read as (0,3).
            if (numRows > 0)
                this.shrink(numRows);
            this.columns += insert ? 1 : -1;
            if (numRows > 0)
                this.expand(numRows);
            for (int r = 0; r < numRows; ++r)
                this.setRow(r, newRows[r]);
        }

        public abstract int expand(int numAdditionalRows);
        public abstract void shrink(int numRowsToTrim);

        public abstract bool isEmpty();

        /// <summary>
        /// object.Equals boxes value types and compares them against default(T).
        /// </summary>
        private bool isSystemDefault(T value)
        {
            return object.Equals(value, default(T));
        }

        protected bool isSystemDefault()
        {
            return this.isSystemDefault(this.defaultValue);
        }

        protected T[] getDefaultRow()
        {
            return this.getFilledRow(this.defaultValue);
        }

        /// <summary>
        /// A new array already holds default(T), so the fill loop is skipped when value equals it.
        /// </summary>
        protected T[] getFilledRow(T value)
        {
            T[] result = new T[this.columns];

            if (!this.isSystemDefault(value))
                for (int col = 0; col < result.Length; ++col)
                    result[col] = value;

            return result;
        }
    }

    public class SliceFlatIndices<T> : SliceBase<T>
    {
        /// <summary>
        /// Stored non-default values, in the order they were first set.
        /// </summary>
        private T[] _contents = new T[0];
        /// <summary>
        /// Maps a cell's flat index to its slot in _contents; a cell with no entry reads as
        /// defaultValue.
        /// </summary>
        private Dictionary<int, int> _flatIndexToArrayIndex = new Dictionary<int, int>();
        /// <summary>
        /// Count of stored cells per row; a row with no entry has only default cells, which lets
        /// getRow skip the per-column lookups.
        /// </summary>
        private Dictionary<int, int> _numValuesByRow = new Dictionary<int, int>();

        public SliceFlatIndices(int rows, int columns, T defaultValue = default(T)) : base(rows, columns, defaultValue) { }
        public SliceFlatIndices(SliceBase<T> source) : base(source) { }

        /// <summary>
        /// Replaces all stored state rather than merging; a duplicate flat index makes
        /// Dictionary.Add throw, and values equal to defaultValue are kept here, unlike in the
        /// setter. Rows are computed with the current column count.
        /// </summary>
        internal override void initialize(int[] flatIndices, T[] contents)
        {
            this._contents = new T[contents.Length];
            contents.CopyTo(this._contents, 0);
            this._flatIndexToArrayIndex = new Dictionary<int, int>();
            this._numValuesByRow = new Dictionary<int, int>();
            for (int i = 0; i < flatIndices.Length; ++i)
            {
                int flatIndex = flatIndices[i];
                this._flatIndexToArrayIndex.Add(flatIndex, i);
                int row = (flatIndex / this.columns);
                if (!this._numValuesByRow.ContainsKey(row))
                    this._numValuesByRow.Add(row, 1);
                else
                    this._numValuesByRow[row]++;
            }
        }

        /// <summary>
        /// Counts each array or dictionary as an int length plus its contents, with two ints per
        /// dictionary entry.
        /// </summary>
        public override int getMemorySize()
        {
            return base.getMemorySize()
                + sizeof(int)
                + valueSize() * this._contents.Length
                + sizeof(int)
                + 2 * sizeof(int) * this._flatIndexToArrayIndex.Count
                + sizeof(int)
                + 2 * sizeof(int) * this._numValuesByRow.Count;
        }

        public override string getTypeName()
        {
            return "FlatIndices<" + typeof(T) + ">";
        }

        /// <summary>
        /// Setting a cell to defaultValue drops its entry; any other value is stored in place or
        /// appended.
        /// </summary>
        public override T this[int flatIndex]
        {
            get
            {
                int arrayIndex;
                if (!this._flatIndexToArrayIndex.TryGetValue(flatIndex, out arrayIndex))
                    return this.defaultValue;
                return this._contents[arrayIndex];
            }
            // Example with defaultValue 0 and 4 columns: setting flat 5 to 7 when it is absent
            // grows _contents by one, maps 5 to the new last slot and raises row 1's count;
            // setting it back to 0 removes the map entry and lowers the count.
            set
            {
                int arrayIndex, row = flatIndex / this.columns;
                bool stored = this._flatIndexToArrayIndex.TryGetValue(flatIndex, out arrayIndex);
                if (EqualityComparer<T>.Default.Equals(value, this.defaultValue))
                {
                    // A row whose count reaches zero is removed so that getRow returns the default
                    // row for it without a lookup per column.
                    if (stored && this._flatIndexToArrayIndex.Remove(flatIndex) && --this._numValuesByRow[row] == 0)
                        this._numValuesByRow.Remove(row);
                }
                else if (stored)
                    this._contents[arrayIndex] = value;
                else
                {
                    Array.Resize(ref this._contents, this._contents.Length + 1);
                    this._contents[this._contents.Length - 1] = value;
                    this._flatIndexToArrayIndex.Add(flatIndex, this._contents.Length - 1);
                    this._numValuesByRow[row] = this._numValuesByRow.TryGetValue(row, out int n) ? n + 1 : 1;
                }
            }
        }

        public override T this[int row, int column]
        {
            get { return this[row * this.columns + column]; }
            set { this[row * this.columns + column] = value; }
        }

        /// <summary>
        /// prefill is needed only when defaultValue is not default(T), since the new array already
        /// holds default(T) in its unset cells.
        /// </summary>
        public override T[] getRow(int row)
        {
            if (!this._numValuesByRow.ContainsKey(row))
                return getDefaultRow();

            var result = new T[this.columns];
            var prefill = !this.isSystemDefault();
            var flatIndexBase = row * this.columns;

            for (var col = 0; col < this.columns; ++col)
            {
                int arrayIndex;
                if (this._flatIndexToArrayIndex.TryGetValue(flatIndexBase + col, out arrayIndex))
                    result[col] = this._contents[arrayIndex];
                else if (prefill)
                    result[col] = this.defaultValue;
            }
            return result;
        }

        public override void setRow(int row, T[] contents)
        {
            for (int col = 0; col < this.columns; ++col)
                this[row, col] = contents[col];
        }

        /// <summary>
        /// Shifts every entry at or after row by moveOffset rows in both maps, without touching
        /// _contents. All moved keys are removed before any are re-added so a shifted key cannot
        /// collide with one not yet moved, e.g. with 3 columns, moving row 1 by +1 turns flat 3..5
        /// into 6..8. A row outside 0 to rows - 1 is ignored.
        /// </summary>
        private void moveRows(int row, int moveOffset)
        {
            if (row < 0 || row >= this.rows)
                return;

            // Update flat indices.
            var moveAtFlatIndex = (row * this.columns);
            var entriesToBeMoved = new List<KeyValuePair<int, int>>(this._flatIndexToArrayIndex.Count);
            foreach (var pair in this._flatIndexToArrayIndex)
                if (pair.Key >= moveAtFlatIndex)
                    entriesToBeMoved.Add(pair);
            if (entriesToBeMoved.Count > 0)
            {
                foreach (var pair in entriesToBeMoved)
                    this._flatIndexToArrayIndex.Remove(pair.Key);
                var moveOffsetFlatIndices = this.columns * moveOffset;
                foreach (var pair in entriesToBeMoved)
                    this._flatIndexToArrayIndex.Add(pair.Key + moveOffsetFlatIndices, pair.Value);
            }

            // Update row indices.
            var rowEntriesToBeMoved = new List<KeyValuePair<int, int>>();
            foreach (var pair in this._numValuesByRow)
                if (pair.Key >= row)
                    rowEntriesToBeMoved.Add(pair);
            if (rowEntriesToBeMoved.Count > 0)
            {
                foreach (var pair in rowEntriesToBeMoved)
                    this._numValuesByRow.Remove(pair.Key);
                foreach (var pair in rowEntriesToBeMoved)
                    this._numValuesByRow.Add(pair.Key + moveOffset, pair.Value);
            }
        }

        /// <summary>
        /// Shifts first so row is free, then writes contents, which needs at least columns entries;
        /// with row equal to rows, moveRows does nothing and this appends.
        /// </summary>
        public override void insertRow(int row, T[] contents)
        {
            this.moveRows(row, 1);

            this.setRow(row, contents);
            this.rows++;
        }

        public override void deleteRow(int row)
        {
            // The keys are gathered first because the setter changes the map, and changing it
            // while enumerating would throw InvalidOperationException.
            var flatIndexes = new List<int>(this._flatIndexToArrayIndex.Keys.Count);
            foreach (var flatIndex in this._flatIndexToArrayIndex.Keys)
                if (flatIndex / this.columns == row)
                    flatIndexes.Add(flatIndex);
            // Clearing through the setter keeps _numValuesByRow consistent before the later rows
            // move up over this one.
            if (flatIndexes.Count > 0)
                foreach (var flatIndex in flatIndexes)
                    this[flatIndex] = this.defaultValue;

            this.moveRows(row + 1, -1);
            this.rows--;
        }

        public override int addRow(T[] contents)
        {
            var row = this.rows;
            this.insertRow(row, contents);
            return row;
        }

        /// <summary>
        /// Only raises the row count; the new rows read as defaultValue because nothing is stored
        /// for them. The returned old count is the index of the first new row.
        /// </summary>
        public override int expand(int numAdditionalRows)
        {
            var oldRowCount = this.rows;
            this.rows += numAdditionalRows;
            return oldRowCount;
        }

        /// <summary>
        /// Deletes from the last row down to oldRowCount - numRowsToTrim, so no delete shifts a
        /// row that is still to be deleted.
        /// </summary>
        public override void shrink(int numRowsToTrim)
        {
            var oldRowCount = this.rows;
            for (var rowToRemove = oldRowCount - 1; rowToRemove >= oldRowCount - numRowsToTrim; --rowToRemove)
                this.deleteRow(rowToRemove);
        }

        /// <summary>
        /// True when no cell is stored, even if rows is above zero.
        /// </summary>
        public override bool isEmpty()
        {
            return this._flatIndexToArrayIndex.Count == 0;
        }
    }
}
