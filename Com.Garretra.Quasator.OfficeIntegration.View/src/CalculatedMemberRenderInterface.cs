using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Renders a calculated member's formula template into the cell formulas of one member on an axis
    /// ([row, column] of the data chunk), skipping the filtered rows/columns unless told to ignore the filters.
    /// </summary>
    public interface CalculatedMemberRenderInterface
    {
        string[,] getCalculatedMemberFormulas(string formulaTemplate, QueryChunk queryChunk, int hierarchyIndex, int[] memberIndexes,
            bool[] filteredRows, bool[] filteredColumns, bool ignoreRowFilter, bool ignoreColumnFilter);
    }
}
