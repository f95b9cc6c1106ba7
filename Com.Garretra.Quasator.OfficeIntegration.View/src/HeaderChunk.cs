/*
 * Extends Chunk with a two-dimensional integer indent grid; the constructor adds nothing beyond
 * the base constructor.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class HeaderChunk : Chunk
    {
        #region Fields (1)

        private int[,] _indent;

        #endregion Fields (1)

        #region Properties (1)


        /// <summary>
        /// The array is stored and returned by reference, so edits made through the returned grid
        /// show up in the chunk.
        /// </summary>
        public int[,] indent
        {
            get { return _indent; }
            set { _indent = value; }
        }
        #endregion Properties (1)

        public HeaderChunk()
            : base()
        {

        }
    }
}
