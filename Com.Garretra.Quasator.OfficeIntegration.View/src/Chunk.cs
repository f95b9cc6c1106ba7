/*
 * Holds one rectangular block of worksheet values together with its position and a kind tag. Width
 * and height come from the value array, with dimension 0 as rows and dimension 1 as columns. The
 * corner coordinates change only through setExtents, so a caller that replaces value must call
 * setExtents again to keep position and size in step.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Base Chunk class.
    /// Either data chunk, slicer selector chunk or some other type?
    /// Some basic good enough for all chunk implementation.
    /// </summary>
    public class Chunk
    {
        // left top corner coordinates
        private int _startRow;
        private int _startColumn;
        // right bottom corner coordinates
        private int _endRow;
        private int _endColumn;
        private Object[,] _value = null;

        public enum ChunkType
        {
            Data = 0,
            ColumnHeader,
            RowHeader,
            DrillPath,
            SlicerSelector,
            Blank,
            TotalRowHeader,
            TotalRow,
            Buttons,
            HeaderTopDownNonAllocated,
            TopDownNonAllocated,
            Filter,
            Rank
        }

        private ChunkType _type = ChunkType.Data;
        public ChunkType type
        {
            get { return _type; }
            set { _type = value; }
        }


        public int startRow
        {
            get { return _startRow; }
        }

        public int startColumn
        {
            get { return _startColumn; }
        }

        public int endRow
        {
            get { return _endRow; }
        }

        public int endColumn
        {
            get { return _endColumn; }
        }

        public Object[,] value
        {
                get { return _value; }
                set { _value = value; }
        }

        public int width
        {
            get
            {
                if (_value == null) return 0;
                else return _value.GetLength(1);
            }
        }

        public int height
        {
            get
            {
                if (_value == null) return 0;
                else return _value.GetLength(0);
            }
        }

        /// <summary>
        /// Stores the top-left corner and derives an inclusive bottom-right corner. For example,
        /// startRow 5, startColumn 2, width 4 and height 3 give endRow 7 and endColumn 5. A width
        /// or height of 0 leaves the end one before the start.
        /// </summary>
        internal void setExtents(int startRow, int startColumn, int width, int height)
        {
            _startRow = startRow;
            _startColumn = startColumn;
            _endRow = this.startRow + height - 1;
            _endColumn = this.startColumn + width - 1;
        }
    }
}
