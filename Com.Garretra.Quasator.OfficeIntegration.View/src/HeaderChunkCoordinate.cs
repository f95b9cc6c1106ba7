/*
 * Pairs a row and a column for a header chunk, with -1 in either field marking the coordinate as
 * having no position.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public struct HeaderChunkCoordinate
    {
        public int row;
        public int column;

        public HeaderChunkCoordinate(int row_HeaderChunk, int column_HeaderChunk)
        {
            this.row = row_HeaderChunk;
            this.column = column_HeaderChunk;
        }

        /// <summary>
        /// Only -1 is rejected, so default(HeaderChunkCoordinate), which is (0,0), counts as valid.
        /// </summary>
        public bool isValid()
        {
            if(this.row == -1 || this.column == -1)
            {
                return false;
            }
            return true;
        }
    }
}
