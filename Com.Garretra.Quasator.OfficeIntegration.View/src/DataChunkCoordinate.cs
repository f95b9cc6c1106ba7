using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Represents a position of LOCAL element inside a chunk. Chunk may start at any position.
    /// </summary>
    public struct DataChunkCoordinate
    {
        /// <summary>
        /// Zero-based row and column inside the chunk, not worksheet positions.
        /// </summary>
        public int row;
        public int column;

        public DataChunkCoordinate(int row_DataChunk, int column_DataChunk)
        {
            row = row_DataChunk;
            column = column_DataChunk;
        }

        /// <summary>
        /// -1, -1 marks no position; isValid is false if either part is negative.
        /// </summary>
        private static DataChunkCoordinate _invalid = new DataChunkCoordinate(-1, -1);
        public static DataChunkCoordinate Invalid
        {
            get { return _invalid; }
        }

        public bool isValid()
        {
            if (row < 0 || column < 0) return false;
            else return true;
        }


        // converts data cell coordinates to query (zero-based on chunk position). 
        // Usually view converts from worksheet coordinates to chunk (chunk header is row 0)
        // Next step is to map data coordinates to query. That's what this method can do.
        // To be used when shortAbstractQuery is not null -- necessary when table is intersected so there's a need for QueryCoordinate structure
        public QueryCoordinate toQueryCoordinate(Table t)
        {
            // Without a table there is nothing to map against, so an invalid -1, -1 position comes
            // back instead of throwing.
            if (t == null)
            {
                QueryCoordinate c;
                c.row = -1;
                c.column = -1;
                return c;
            }
            return t.getQueryCoordinate(this);
            
        }

    }
}
