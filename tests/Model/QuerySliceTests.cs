using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// A server result becomes the table's slice: a compressed, column-major result (as the MDX
    /// query returns it) lands every value, error code and cell type on its row and column.
    /// </summary>
    public class QuerySliceTests
    {
        [Fact]
        public void CompressedColumnMajorResultLandsOnRowsAndColumns()
        {
            // 3 rows x 2 columns; column-major flat index = column * 3 + row.
            QueryResult qr = new QueryResult(new[] { 2, 3 });
            qr.isColumnMajor = true;
            qr.compressed = true;
            qr.compressedValuesIndices = CommonUtils.compressIntArrayToString(new[] { 2, 3, 4 }, 1);
            qr.values = new[] { 5.0, double.NaN, 7.0 };
            qr.errorCodes = "3";
            qr.knownCellTypes = "F";
            qr.compressedKnownCellTypesIndices = CommonUtils.compressIntArrayToString(new[] { 4 }, 1);

            QuerySlice slice = QuerySlice.fromQueryResult(qr, new Query());

            Assert.Equal(3, slice.rows);
            Assert.Equal(2, slice.columns);
            Assert.Equal(5.0, slice.results(new QueryCoordinate(2, 0)));
            Assert.Equal(7.0, slice.results(new QueryCoordinate(1, 1)));
            Assert.Equal(0.0, slice.results(new QueryCoordinate(0, 0)));
            Assert.True(double.IsNaN(slice.results(new QueryCoordinate(0, 1))));
            Assert.Equal('3', slice.resultsErrorCodes(new QueryCoordinate(0, 1)));
            Assert.Equal('F', slice.resultsCellTypes(new QueryCoordinate(1, 1)));
        }
    }
}
