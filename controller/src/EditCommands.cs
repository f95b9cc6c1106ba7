using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Excel = Microsoft.Office.Interop.Excel;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The Edit and Clear commands on a table's cells: spread and adjust, unassign, allocation,
    /// reallocation, the held modifications, copies of a table (as a table or as CDA formulas),
    /// CDA tables and charts.
    /// </summary>
    public partial class ApplicationController
    {
        /// <summary>The options of the last spread, which Repeat Spread uses again.</summary>
        private SpreadOptions _lastSpreadOptions;

        partial void addEditCommands()
        {
            commands["FMSMenuItemRMBSpread"] = c => spread(c, false);
            commands["FMSMenuItemRMBRepeatSpread"] = c => spread(c, true);
            commands["FMSMenuItemRMBAdjustValues"] = adjustValues;
            commands["FMSMenuItemRMBUnassign"] = unassign;
            commands["FMSMenuItemRMBTableAllocate"] = allocate;
            commands["FMSMenuItemRMBTableAllocWeighting"] = allocationWeighting;
            commands["FMSMenuItemRMBCellRealloc"] = c => reallocate(c, new[] { c.vc });
            commands["FMSMenuItemRMBTableRealloc"] = c => reallocate(c, dataCoordinates(c.table));
            commands["FMSMenuItemRMBSaveModifications"] = c => c.book.pushPending();
            commands["FMSMenuItemRMBRemoveModifications"] = clearModifications;
            commands["FMSMenuItemRMBRemoveAllModifications"] = c => c.book.book.clearCommittedAndRefresh(Constants.WBM_All);
            commands["FMSMenuItemRMBCopyTable"] = copyTable;
            commands["FMSMenuItemRMBExportToCDA"] = c => withTargetCell(c, "Copy as CDA", target => writeCDA(cdaCells(c.table), target));
            commands["FMSMenuItemRMBConvertToCDA"] = convertToCDA;
            commands["FMSMenuItemCreateCDATable"] = insertCDATable;
            commands["FMSMenuItemRMBCreateChart"] = createChart;
            Func<TableCell, bool> spreadable = coordinateChecks[ClientStateItem.MenuSpreads];
            coordinateChecks[ClientStateItem.MenuRepeatSpread] = c => _lastSpreadOptions != null && spreadable(c);
        }

        private static bool isDataCell(Table t, ViewCoordinate vc)
        {
            return t.getChunk(vc) is DataChunk;
        }

        /// <summary>Every cell of the table's data chunk.</summary>
        private static IEnumerable<ViewCoordinate> dataCoordinates(Table t)
        {
            DataChunk dch = t.getDataChunk();
            for (int r = 0; dch != null && r < dch.height; r++)
            {
                for (int c = 0; c < dch.width; c++)
                {
                    yield return new ViewCoordinate(dch.startRow + r, dch.startColumn + c);
                }
            }
        }

        #region spread and adjust

        /// <summary>
        /// Spreads the selected cells of a row (or column) from their first cell: with the options
        /// chosen in the spread dialog, or for Repeat Spread with the last spread's options.
        /// </summary>
        private void spread(TableCell cell, bool repeat)
        {
            SpreadingHelper helper = new SpreadingHelper(cell);
            SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>> selection = helper.selection();
            SpreadItem si = new SpreadItem(cell.table, selection, selection, _lastSpreadOptions);
            SpreadReturnCode rc = si.isValid(si.getSpreadDirection());
            if (rc != SpreadReturnCode.SPREADOK)
            {
                helper.displaySpreadReturnCode(rc);
                return;
            }
            if (repeat)
            {
                si.adjustPreviousSpreadPattern();
                helper.spread(si, si.getPreviousSpreadOptions());
            }
            else
            {
                helper.ShowSpreadDialog(si, si.getPreviousSpreadOptions(), helper.getRangeAsString("", si.getSourceRange()),
                    helper.getRangeAsString("", si.getDestinationRangeAsListOfKeyValuePair()), "");
            }
            if (helper.options != null)
            {
                _lastSpreadOptions = helper.options;
            }
        }

        private void adjustValues(TableCell cell)
        {
            SpreadingHelper helper = new SpreadingHelper(cell);
            using (AdjustValuesDialog dlg = new AdjustValuesDialog(helper))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                double selected, adjusted;
                helper.displaySpreadReturnCode(helper.processAdjustmentChange(new WriteBackHandler(), true, dlg.adjustData, out selected, out adjusted));
            }
        }

        /// <summary>The selected spreadable cells that hold an amount go back to 0: an allocated amount returns to its parent's pool.</summary>
        private void unassign(TableCell cell)
        {
            TableController tc = (TableController)cell.table.tableController;
            cell.book.write(cell.table, selectedCoordinates(cell).Where(vc => isDataCell(cell.table, vc) && cell.table.isCellSpreadable(vc)
                && !0.0.Equals(tc.toCell(vc).Value2)).Select(vc => new KeyValuePair<ViewCoordinate, object>(vc, 0.0)), new WriteBackHandler());
        }

        #endregion

        #region allocation

        /// <summary>The table's data entry options (automatic allocation, writable parents and their spread) in a dialog.</summary>
        private void allocate(TableCell cell)
        {
            using (Form dlg = new Form { Text = "Allocate", StartPosition = FormStartPosition.CenterParent, Width = 520, Height = 460 })
            {
                DataEntryPanel panel = new DataEntryPanel(cell.table, getProductState() == ProductState.FormCreation) { Dock = DockStyle.Fill };
                dlg.Controls.Add(panel);
                Helper.addOKCancelButtons(dlg);
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                panel.checkForWritableParentChange();
                cell.table.viewNeedsRefresh();
                cell.book.book.refresh();
            }
        }

        /// <summary>
        /// The members the table's automatic allocation weights by, one row per hierarchy of its
        /// cube (member properties left out); on OK they replace the table's weighting.
        /// </summary>
        private void allocationWeighting(TableCell cell)
        {
            Table t = cell.table;
            Book book = cell.book.book;
            TargetProviderInterface tpi = book.serverProvider.getTPI();
            Dictionary<string, AllocHierarchyMember> rows = new Dictionary<string, AllocHierarchyMember>();
            foreach (Hierarchy h in t.getQuery().cube.hierarchies.Where(h => !h.isFilter()))
            {
                bool isTarget = tpi != null && h.dimensionDTO.ID == tpi.getTargetDimension();
                rows[h.dimensionTypeCode] = h.dimensionTypeRole == Constants.DimTypeRole_Time
                    ? new AllocHierarchyTimeMember(t, h, h.getReadDefault(), isTarget)
                    : new AllocHierarchyMember(t, h, h.getReadDefault(), isTarget);
            }
            using (AllocationWeighting dlg = new AllocationWeighting(t, rows, book.getCubes(true).ToList(), getProductState() == ProductState.FormCreation))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                applyAllocationWeighting(t, dlg.CubeCode, rows.Values);
            }
        }

        /// <summary>The weighting chosen (the cube and each hierarchy's row) becomes the table's automatic allocation.</summary>
        private static void applyAllocationWeighting(Table t, string cubeCode, IEnumerable<AllocHierarchyMember> rows)
        {
            AutomaticAllocation aa = t.automaticAllocation;
            aa.cubeCode = cubeCode;
            aa.specifiedMembers = new List<DimTypeMemberCode>();
            aa.numTimePeriods = int.MaxValue;
            aa.editableDimTypeCodes = rows.Where(r => r.allowEdits).Select(r => new DimTypeCodeXml(r.hierarchy.dimensionTypeCode)).ToList();
            foreach (AllocHierarchyMember r in rows)
            {
                r.updateTableMembersSpecified(t);
            }
        }

        /// <summary>Writes the cells' own values again through a handler that lets an unchanged value be written, so the server allocates it anew.</summary>
        private void reallocate(TableCell cell, IEnumerable<ViewCoordinate> vcs)
        {
            DataChunk dch = cell.table.getDataChunk();
            List<KeyValuePair<ViewCoordinate, object>> values = vcs.Where(vc => cell.table.isCellReallocatable(dch, vc)).Select(vc =>
            {
                DataChunkCoordinate dc = vc.toDataChunkCoordinate(dch);
                return new KeyValuePair<ViewCoordinate, object>(vc, dch.value[dc.row, dc.column]);
            }).ToList();
            cell.book.write(cell.table, values, new ReallocationHandler());
        }

        #endregion

        #region modifications

        /// <summary>Drops the held modifications made in this table, and shows the table's values again.</summary>
        private void clearModifications(TableCell cell)
        {
            WriteBackManager wbm = cell.book.book.writeBackManager;
            foreach (WriteBackData wbd in wbm.getCommittedWriteBackDataobjects(Constants.WBM_All)
                .Where(w => (w as WriteBackDataODCSFact)?.tableId == cell.table.name).ToList())
            {
                wbm.removeCommittedItems(wbd);
            }
            cell.table.viewNeedsRefresh();
            cell.book.book.refresh();
        }

        #endregion

        #region copies

        /// <summary>Asks for the cell a copy goes to (suggested: two rows below the table) and runs the action there.</summary>
        private void withTargetCell(TableCell cell, string title, Action<Excel.Range> action)
        {
            TableController tc = (TableController)cell.table.tableController;
            Excel.Range below = tc.toCell(new ViewCoordinate(tc.getHeight() + 2, 1));
            using (Form dlg = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, Width = 300, Height = 120 })
            {
                TextBox address = new TextBox { Name = "cell", Text = below.Address.Replace("$", ""), Dock = DockStyle.Top };
                dlg.Controls.Add(address);
                dlg.Controls.Add(new Label { Text = "Put it at cell:", Dock = DockStyle.Top });
                Helper.addOKCancelButtons(dlg);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    action(below.Worksheet.get_Range(address.Text));
                }
            }
        }

        /// <summary>A copy of the table and its query at the cell the user picks.</summary>
        private void copyTable(TableCell cell)
        {
            withTargetCell(cell, "Copy as Table", target =>
            {
                Book book = cell.book.book;
                Query q = cell.table.getQuery().deepCopyViaXML();
                OlapTable t = ((OlapTable)cell.table).deepCopyViaXML();
                t.name = q.name = book.getNextUniqueTableName();
                t.userName = t.name;
                q.serverProvider = book.serverProvider;
                q.cubeProvider = book;
                t.queryId = q.name;
                t.sheet = target.Worksheet.Name;
                t.row = target.Row;
                t.column = target.Column;
                t.book = book;
                book.addQuery(q);
                book.addView(t);
            });
        }

        /// <summary>
        /// The table as CDA formulas: the style header (scale, debit and credit signs), a blank
        /// row, then each header and data cell's formula in the table's layout; cells without a
        /// formula stay blank. Each cell comes as its row and column from the top left, its value
        /// (computed by the CDA functions, as the functions Excel calls in the sheet would) and
        /// its formula (null for the style header).
        /// </summary>
        private static List<Tuple<int, int, object, string>> cdaCells(Table t)
        {
            List<Tuple<int, int, object, string>> cells = new List<Tuple<int, int, object, string>>();
            object[,] header = t.getCDAStyleHeader();
            for (int r = 0; r < header.GetLength(0); r++)
            {
                for (int c = 0; c < header.GetLength(1); c++)
                {
                    cells.Add(Tuple.Create(r, c, header[r, c], (string)null));
                }
            }
            int top = header.GetLength(0) + 1;
            List<Tuple<int, int, string>> formulas = new List<Tuple<int, int, string>>();
            foreach (Chunk ch in t.chunks.Where(c => c.value != null))
            {
                for (int r = 0; r < ch.height; r++)
                {
                    for (int c = 0; c < ch.width; c++)
                    {
                        string cda = t.getCDAString(new ViewCoordinate(ch.startRow + r, ch.startColumn + c), View.Constants.ApplyTableStylesSetting.Static, false);
                        if (!string.IsNullOrEmpty(cda))
                        {
                            formulas.Add(Tuple.Create(top + ch.startRow + r - 1, ch.startColumn + c - 1, "=" + cda));
                        }
                    }
                }
            }
            object[] values = evaluateCDA(t.book, formulas.Select(f => f.Item3).ToList());
            cells.AddRange(formulas.Select((f, i) => Tuple.Create(f.Item1, f.Item2, values[i], f.Item3)));
            return cells;
        }

        /// <summary>Writes the cells from the target cell on; they are no typed values, so no change is reported.</summary>
        private static void writeCDA(List<Tuple<int, int, object, string>> cells, Excel.Range target)
        {
            ApplicationController.withoutEvents(target.Application, () =>
            {
                foreach (Tuple<int, int, object, string> c in cells)
                {
                    Excel.Range cell = new Excel.Range(target.Worksheet, target.Row + c.Item1, target.Column + c.Item2, 1, 1);
                    cell.Value2 = c.Item3;
                    if (c.Item4 != null)
                    {
                        cell.Formula = c.Item4;
                    }
                }
            });
        }

        private static readonly Regex _cda = new Regex(@"^=\(?(?<f>CDAGet|CDADesc|CDAName)\((?<args>.*?)\)(?: \* (?<sign>-?\d+))?(?: / (?<scale>[-\d.E+]+))?\)?$");

        /// <summary>
        /// The values of CDA formulas written by cdaCells: each function over its quoted
        /// arguments (a CDAGet times the sign and over the scale it carries), computed together
        /// with one query of each function, as the CDA functions compute a single call.
        /// </summary>
        private static object[] evaluateCDA(Book book, IList<string> formulas)
        {
            Match[] calls = formulas.Select(f => _cda.Match(f)).ToArray();
            string[][] args = calls.Select(m => Regex.Matches(m.Groups["args"].Value, "\"((?:[^\"]|\"\")*)\"").Cast<Match>()
                .Select(a => a.Groups[1].Value.Replace("\"\"", "\"")).ToArray()).ToArray();
            Dictionary<string, CDABaseQuery> queries = new Dictionary<string, CDABaseQuery>
            {
                { "CDAGet", new CDAGetQuery(book.serverProvider, book, book.htCDA) },
                { "CDADesc", new CDADescQuery(book.serverProvider, book, book.htCDA) },
                { "CDAName", new CDANameQuery(book.serverProvider, book, book.htCDA) }
            };
            for (int i = 0; i < calls.Length; i++)
            {
                if (calls[i].Success)
                {
                    queries[calls[i].Groups["f"].Value].addCDAQuery(args[i]);
                }
            }
            foreach (string f in calls.Where(m => m.Success).Select(m => m.Groups["f"].Value).Distinct())
            {
                queries[f].execute();
            }
            return calls.Select((m, i) =>
            {
                object o = m.Success ? queries[m.Groups["f"].Value].getCDAQuery(args[i]) : null;
                if (!(o is double))
                {
                    return o;
                }
                double v = (double)o;
                if (m.Groups["sign"].Success)
                {
                    v *= double.Parse(m.Groups["sign"].Value, CultureInfo.InvariantCulture);
                }
                if (m.Groups["scale"].Success)
                {
                    v /= double.Parse(m.Groups["scale"].Value, CultureInfo.InvariantCulture);
                }
                return double.IsNaN(v) ? null : (object)v;
            }).ToArray();
        }

        /// <summary>The table becomes CDA formulas at its own place: its formulas are taken, the table removed, the formulas written.</summary>
        private void convertToCDA(TableCell cell)
        {
            Table t = cell.table;
            Excel.Range origin = ((TableController)t.tableController).toCell(new ViewCoordinate(1, 1));
            List<Tuple<int, int, object, string>> cells = cdaCells(t);
            cell.book.book.removeView(t);
            writeCDA(cells, origin);
        }

        /// <summary>A new table, chosen as for a read-only table, written as CDA formulas at the active cell.</summary>
        private void insertCDATable(TableCell cell)
        {
            Book book = cell.book.book;
            int views = (book.views ?? new View.View[0]).Length;
            insertTable(cell, true);
            if ((book.views ?? new View.View[0]).Length > views)
            {
                convertToCDA(locate(cell.cell));
            }
        }

        #endregion

        #region chart

        // Excel's standard cell size in points (a column of 8.43 characters, a row of 15 points).
        private const double ColumnWidthPoints = 48, RowHeightPoints = 15;

        /// <summary>A chart over the table's row and column headers and its data, placed to the right of the table.</summary>
        private void createChart(TableCell cell)
        {
            TableController tc = (TableController)cell.table.tableController;
            Chunk[] parts = cell.table.chunks.Where(c => c.value != null && (c.type == Chunk.ChunkType.Data
                || c.type == Chunk.ChunkType.ColumnHeader || c.type == Chunk.ChunkType.RowHeader)).ToArray();
            int top = parts.Min(c => c.startRow), left = parts.Min(c => c.startColumn);
            Excel.Range first = tc.toCell(new ViewCoordinate(top, left));
            Excel.Range source = new Excel.Range(first.Worksheet, first.Row, first.Column,
                parts.Max(c => c.endRow) - top + 1, parts.Max(c => c.endColumn) - left + 1);
            Excel.Range beside = tc.toCell(new ViewCoordinate(1, tc.getWidth() + 2));
            Excel.ChartObject chart = ((Excel.ChartObjects)first.Worksheet.ChartObjects()).Add((beside.Column - 1) * ColumnWidthPoints,
                (beside.Row - 1) * RowHeightPoints, 8 * ColumnWidthPoints, 18 * RowHeightPoints);
            chart.Chart.SetSourceData(source);
        }

        #endregion
    }

    /// <summary>The response handler of Reallocate: an unchanged value is written, so that its allocation is done again.</summary>
    public class ReallocationHandler : WriteBackHandler
    {
        public override bool sameValueOkForWriteBack()
        {
            return true;
        }
    }
}
