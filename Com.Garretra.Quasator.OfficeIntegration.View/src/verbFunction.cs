/*
 * A callback that takes a row, a column and caller-supplied user information.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public delegate void verbFunction(int row_ExcelORView, int column_ExcelORView, object userInfo);
}
