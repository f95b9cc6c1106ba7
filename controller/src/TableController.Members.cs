using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// What a drawing of the table shows beyond the chunks' values: the formulas of its calculated
    /// members and the styles of its members.
    /// </summary>
    public partial class TableController
    {
        partial void renderMembers(Excel.Worksheet ws)
        {
            DataChunk data = table.chunks.OfType<DataChunk>().FirstOrDefault();
            if (data == null)
            {
                return;
            }
            if (table.hasCalculatedMembers())
            {
                CalculatedMembers.of(table);
                table.renderCalculatedMembers();
                for (int r = 0; r < data.height; r++)
                {
                    for (int c = 0; c < data.width; c++)
                    {
                        string formula = data.formula[r, c] as string;
                        if (!string.IsNullOrEmpty(formula))
                        {
                            Excel.Range cell = toCell(new ViewCoordinate(data.startRow + r, data.startColumn + c));
                            cell.Value2 = null;
                            cell.Formula = formula;
                        }
                    }
                }
            }
            renderMemberStyles(ws, data);
        }

        /// <summary>
        /// Each member given a style in the table's style hierarchies has its header cell and its
        /// data row (row member) or column (column member) in that style; where two hierarchies
        /// style a cell, the earlier one in the table's style order wins.
        /// </summary>
        private void renderMemberStyles(Excel.Worksheet ws, DataChunk data)
        {
            Hierarchy[] order = table.getMemberStyleHierarchyOrder() ?? new Hierarchy[0];
            foreach (Hierarchy h in order.Reverse())
            {
                Table.MemberStyleBundle[] bundles = table.getMemberStyleBundles(h);
                if (bundles == null)
                {
                    continue;
                }
                foreach (Chunk header in table.chunks.Where(ch => ch.type == Chunk.ChunkType.RowHeader || ch.type == Chunk.ChunkType.ColumnHeader))
                {
                    for (int r = header.startRow; r < header.startRow + header.height; r++)
                    {
                        for (int c = header.startColumn; c < header.startColumn + header.width; c++)
                        {
                            ViewCoordinate vc = new ViewCoordinate(r, c);
                            QueryHierarchy qh = table.getQueryHierarchy(vc);
                            Member m = table.getMember(vc);
                            Table.MemberStyleBundle bundle = qh == null || m == null || qh.dimensionTypeCode != h.dimensionTypeCode ? null
                                : bundles.FirstOrDefault(b => b.members.Any(bm => bm.Id == m.Id));
                            if (bundle == null)
                            {
                                continue;
                            }
                            toCell(vc).Style = bundle.styleName;
                            Excel.Range line = header.type == Chunk.ChunkType.RowHeader
                                ? new Excel.Range(ws, table.row + r - 1, table.column + data.startColumn - 1, 1, data.width)
                                : new Excel.Range(ws, table.row + data.startRow - 1, table.column + c - 1, data.height, 1);
                            line.Style = bundle.styleName;
                        }
                    }
                }
            }
        }
    }
}
