/*
 * Holds a row and column position in a query grid, with (-1, -1) serving as the shared invalid
 * marker.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public struct QueryCoordinate
    {
        private static QueryCoordinate _invalid = new QueryCoordinate(-1, -1);

        public int row;
        public int column;

        public static QueryCoordinate Invalid
        {
            get { return _invalid; }
        }

        public QueryCoordinate(int row_Query, int column_Query)
        {
            row = row_Query;
            column = column_Query;
        }

        public bool isValid()
        {
            // Either coordinate being -1 makes it invalid; another negative, such as -2, still
            // counts as valid.
            if (row == -1 || column == -1) { return false; }
            return true;
        }
    }
}
