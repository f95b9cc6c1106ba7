/*
 * Represents a row/column position in a view as a value type. (-1, -1) is the invalid marker, and
 * the struct can convert a position to coordinates relative to a table's data chunk.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public struct ViewCoordinate
    {
        public int row;
        public int column;

        private static ViewCoordinate _invalid = new ViewCoordinate(-1, -1);
        public static ViewCoordinate Invalid
        {
            get
            {
                return _invalid;
            }
        }

        public ViewCoordinate(int row_View, int column_View)
        {
            this.row = row_View;
            this.column = column_View;
        }

        /// <summary>
        /// Only -1 in either field marks a coordinate invalid; other negatives, such as (-2, 3),
        /// pass.
        /// </summary>
        public bool isValid()
        {
            if ((row == -1) || (column == -1))
            {
                return false;
            }
            return true;
        }

        public bool isEqual(ViewCoordinate vc)
        {
            if (vc.row == this.row && vc.column == this.column)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subtracts the chunk's start: row 10 and column 5 with startRow 4 and startColumn 2 give
        /// (6, 3). A null chunk yields (-1, -1).
        /// </summary>
        public DataChunkCoordinate toDataChunkCoordinate(DataChunk dc)
        {
            DataChunkCoordinate dcc;

            if (dc == null)
            {
                dcc.row = -1;
                dcc.column = -1;
                return dcc;
            }
            dcc.row = row - dc.startRow;
            dcc.column = column - dc.startColumn;
            return dcc;
        }

        /// <summary>
        /// Only a Table supplies a chunk; any other view, or a null v, maps to (-1, -1).
        /// </summary>
        public DataChunkCoordinate toDataChunkCoordinate(View v)
        {
            DataChunk dc = null;
            if (v is Table)
            {
                dc = ((Table)v).getDataChunk();
            }
            return toDataChunkCoordinate(dc);
        }

        /// <summary>
        /// The key is row, Constants.Key_Separator and column joined as one string.
        /// </summary>
        public string getKey()
        {
            return row + Constants.Key_Separator + column;
        }

    }
}
