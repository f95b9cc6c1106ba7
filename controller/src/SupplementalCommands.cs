using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Excel = Microsoft.Office.Interop.Excel;
using Constants = Com.Garretra.Quasator.OfficeIntegration.View.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// Insert › Supplemental Schedule: a supplemental table that breaks the active cell's member of a
    /// data entry table into detail lines, attached to that table; Details › New adds a line, Delete
    /// removes a line not yet saved, Edit renames it, Copy Detail Values copies the line (and keeps
    /// its values), Paste Detail Values writes the kept values into the active line, Save sends them.
    /// The controller is the supplemental tables' saver.
    /// </summary>
    public partial class ApplicationController : SupplementalSaverInterface
    {
        /// <summary>The values of the detail line last copied, by measure column.</summary>
        private object[] _copiedDetailValues;

        private void addSupplementalCommands()
        {
            commands["FMSMenuItemInsertSupplementalTable"] = insertSupplementalSchedule;
            commands["FMSMenuItemRMBNew"] = c => redrawIf(c, ((SupplementalTable)c.table).addNewDetailMember(c.vc, this));
            coordinateChecks[ClientStateItem.MenuNew] = c => c.table is SupplementalTable && ((SupplementalTable)c.table).isDetailDimensionCoord(c.vc);
            commands["FMSMenuItemRMBDelete"] = c => redrawIf(c, ((SupplementalTable)c.table).deleteDetailMember(c.vc, this));
            coordinateChecks[ClientStateItem.MenuDelete] = c => c.table is SupplementalTable && ((SupplementalTable)c.table).isNewlyAddedMember(c.vc);
            commands["FMSMenuItemRMBSuppEdit"] = editDetailMember;
            coordinateChecks[ClientStateItem.MenuEdit] = c => c.table is SupplementalTable && ((SupplementalTable)c.table).isDetailDimensionNonTotalCoord(c.vc)
                && detailMember(c) != null;
            commands["FMSMenuItemRMBSuppCopy"] = c =>
            {
                _copiedDetailValues = detailCells(c).Select(v => v.Value).ToArray();
                redrawIf(c, ((SupplementalTable)c.table).copyDetailMember(c.vc, this));
            };
            coordinateChecks[ClientStateItem.MenuSuppCopy] = c => c.table is SupplementalTable && ((SupplementalTable)c.table).isDetailDimensionCoord(c.vc)
                && detailMember(c) != null;
            commands["FMSMenuItemRMBSuppPaste"] = pasteDetailValues;
            coordinateChecks[ClientStateItem.MenuSuppPaste] = c => c.table is SupplementalTable && _copiedDetailValues != null && detailMember(c) != null;
            commands["FMSMenuItemSaveSupplementalTable"] = c =>
            {
                // Every total is written: nothing in the code marks a detail cell as committed, which the unforced save asks for.
                string msg = SaveSupplemental(true);
                if (!string.IsNullOrEmpty(msg))
                {
                    AppMessageBox.Show(msg, CommonUtils.getFMSCaptionBoxString());
                }
            };
            coordinateChecks[ClientStateItem.MenuSaveSupplementalTable] = c => c.table is SupplementalTable && !c.table.readOnly;
        }

        /// <summary>
        /// The wizard picks the provider, the detail and measure dimensions and the measure members;
        /// the supplemental table then gets its own query (the source query with the detail owner on
        /// the rows and the measure members across), is attached to its source table and drawn below it.
        /// </summary>
        private void insertSupplementalSchedule(TableCell cell)
        {
            Book book = cell.book.book;
            OlapTable source = (OlapTable)cell.table;
            using (SupplementalTableWizard wizard = new SupplementalTableWizard(book, _application, false))
            {
                wizard.sourceTable = source;
                if (wizard.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                Hierarchy detail = wizard.detailSourceHierarchy, measure = wizard.measureSourceHierarchy;
                TupleHM owner = (source.getWriteCompleteCrossing(cell.vc, false) ?? new TupleHM[0])
                    .FirstOrDefault(t => t.hierarchy.dimensionTypeCode == detail.dimensionTypeCode);
                string ownerCode = owner != null ? owner.member.Code : detail.getReadDefault().Code;
                string[] memberTypeNames = wizard.sdpi.getMemberTypeNames(wizard.getSupplementalDataModelEnvironment(),
                    new[] { new SupplementalDataHierarchy(detail.dimensionTypeCode, detail.dimensionTypeRole, detail.dimensionDTO.code, detail.Code) },
                    wizard.getSupplementalDataUserEnvironment());
                SupplementalTable st = new SupplementalTable(source, detail.dimensionTypeCode, measure.dimensionTypeCode,
                    wizard.providerValidSlicerDimensionTypeCodes, ownerCode, wizard.measureMembers, wizard.supplementalDataProviderCode,
                    memberTypeNames, wizard.dictFMMemInfo);
                st.name = book.getNextUniqueTableName();
                st.userName = st.name;

                Query sourceQuery = source.getQuery();
                Query q = (Query)sourceQuery.deepCopyViaXML();
                q.name = st.name;
                q.cubeCode = sourceQuery.cubeCode + Constants.SupplementalTableCubeCodeAppender + st.name;
                q.rowQueryChunk = queryChunk(detail.dimensionTypeCode, new[] { ownerCode });
                q.columnQueryChunk = queryChunk(measure.dimensionTypeCode, wizard.measureMembers.Select(m => m.code));
                q.serverProvider = sourceQuery.serverProvider;
                q.cubeProvider = book;
                book.addQuery(q);

                st.queryId = q.name;
                st.readOnly = false;
                st.sheet = source.sheet;
                st.row = source.row + Math.Max(source.height, 1) + 1;
                st.column = source.column;
                st.book = book;
                st.isEverythingSupplemented = wizard.isEverythingSupplemented;
                SupplementalEvents events = new SupplementalEvents(this);
                source.setTableEventInterface(events);
                st.setTableEventInterface(events);
                st.setChunkValueFormat(events);
                st.setSupplementalDataProviderInterface(wizard.sdpi, true);
                st.refreshSupplementedAccounts(wizard.sourceAccMembers);
                source.addAttachedSupplementalTable(st);
                st.initTableStyles();
                book.addView(st);
            }
        }

        /// <summary>The detail line at the cell, or null.</summary>
        private static SupplementalDataDetailMember detailMember(TableCell cell)
        {
            Member member = cell.table.getMember(cell.vc);
            return member == null ? null : (((SupplementalTable)cell.table).getDetailHierarchy().detailMembers ?? new SupplementalDataDetailMember[0])
                .FirstOrDefault(d => d != null && member.Code.Equals(d.code, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>The data cells of the cell's detail line with their values, by measure column.</summary>
        private static IEnumerable<KeyValuePair<ViewCoordinate, object>> detailCells(TableCell cell)
        {
            Chunk data = cell.table.getExistingChunk(Chunk.ChunkType.Data);
            return Enumerable.Range(0, data.width).Select(c => new KeyValuePair<ViewCoordinate, object>(
                new ViewCoordinate(cell.vc.row, data.startColumn + c), data.value[cell.vc.row - data.startRow, c]));
        }

        /// <summary>Details › Edit: the line's name and description from the dialog, given to the provider when changed.</summary>
        private void editDetailMember(TableCell cell)
        {
            SupplementalTable st = (SupplementalTable)cell.table;
            SupplementalDataDetailMember member = detailMember(cell);
            using (EditSupplementalDetailDialog dialog = new EditSupplementalDetailDialog(member.code, member.name, member.description,
                st.isHCM(), st.isBuiltInFMProvider(), cell.book.book))
            {
                if (dialog.ShowDialog() == DialogResult.OK && (dialog.nameChanged() || dialog.desChanged()))
                {
                    redrawIf(cell, st.changeDetailMemberDescription(member, dialog.getNewName(), dialog.getNewDesc()));
                }
            }
        }

        /// <summary>
        /// Details › Paste Detail Values: the values of the line last copied are written into the
        /// active line's cells (those that differ), in one Book transaction as typed values are.
        /// </summary>
        private void pasteDetailValues(TableCell cell)
        {
            KeyValuePair<ViewCoordinate, object>[] target = detailCells(cell).ToArray();
            cell.book.write(cell.table, target.Select((t, i) => new KeyValuePair<ViewCoordinate, object>(t.Key, _copiedDetailValues[i]))
                .Where((t, i) => !Equals(target[i].Value, t.Value)), new WriteBackHandler());
        }

        /// <summary>A supplemental table whose lines changed is queried and drawn again.</summary>
        private static void redrawIf(TableCell cell, bool changed)
        {
            if (changed)
            {
                cell.table.viewNeedsRefresh();
                cell.book.book.refresh();
            }
        }

        #region SupplementalSaverInterface

        /// <summary>Held modifications of the active book's supplemental tables are sent before their lines change.</summary>
        public void checkForUnsavedSupplemental()
        {
            if (bookOf(_application.ActiveWorkbook).book.writeBackManager.anyCommittedWorkToBeSynced(Model.Constants.WBM_SuppAndItsDependencies))
            {
                SaveSupplemental(false);
            }
        }

        /// <summary>
        /// Each supplemental table's totals go to its source table, then the book sends the held
        /// modifications of the supplemental tables and what depends on them, and the supplemental
        /// tables are drawn again. Returns the server's message, if any.
        /// </summary>
        public string SaveSupplemental(bool forceSaveAll)
        {
            BookController bc = bookOf(_application.ActiveWorkbook);
            foreach (SupplementalTable st in bc.book.views.OfType<SupplementalTable>())
            {
                scrapeTotalsAndReplacementCMsToSave(st, forceSaveAll);
            }
            string msg;
            bool exc;
            bc.book.synchronizeCommittedTransactions(Model.Constants.WBM_SuppAndItsDependencies, new WriteBackHandler(), out msg, out exc);
            bc.book.refreshAllSuppTables();
            return msg;
        }

        /// <summary>
        /// The total row as the sheet would compute it (each cell the sum of the detail rows above
        /// it; the chunk's row 0 is the average row, row 1 the total row) is written to the source table.
        /// </summary>
        public void scrapeTotalsAndReplacementCMsToSave(SupplementalTable supplementalTable, bool forceSaveAll)
        {
            Chunk totals = supplementalTable.getExistingChunk(Chunk.ChunkType.TotalRow);
            Chunk data = supplementalTable.getExistingChunk(Chunk.ChunkType.Data);
            object[,] values = new object[1, totals.width];
            for (int c = 0; c < totals.width; c++)
            {
                int[] rows = totals.value[1, c] as int[];
                if (rows != null)
                {
                    // Offsets count from the total cell's row: rows[0]..rows[1] of the data chunk above it.
                    values[0, c] = Enumerable.Range(totals.startRow + 1 + rows[0] - data.startRow, rows[1] - rows[0] + 1)
                        .Sum(dr => data.value[dr, c] is double ? (double)data.value[dr, c] : 0.0);
                }
            }
            supplementalTable.scrapeTotalsAndReplacementCMsToSave(values, forceSaveAll, false);
        }

        #endregion

        private static QueryChunk queryChunk(string dimensionTypeCode, IEnumerable<string> memberCodes)
        {
            QueryHierarchy qh = new QueryHierarchy(dimensionTypeCode);
            qh.members = memberCodes.Select(code => new QueryMember(code) { include = true }).ToArray();
            QueryChunk qc = new QueryChunk();
            qc.hierarchies = new[] { qh };
            return qc;
        }
    }

    /// <summary>
    /// What a supplemental table and its source table ask of their host: the selected cells, a reset,
    /// the totals to save (TableEventInterface), and how a detail cell's value is shown and read back
    /// (ChunkValueFormatInterface: numbers as numbers, other values as their invariant text).
    /// </summary>
    public class SupplementalEvents : TableEventInterface, ChunkValueFormatInterface
    {
        private readonly ApplicationController _application;

        public SupplementalEvents(ApplicationController application)
        {
            _application = application;
        }

        public List<ViewCoordinate> getSelectedCellCoords()
        {
            TableCell cell = _application.activeCell();
            return cell == null || cell.table == null ? new List<ViewCoordinate>() : _application.selectedCoordinates(cell);
        }

        public void onReset()
        {
        }

        public void scrapeTotalsAndReplacementCMsToSave(SupplementalTable supplementalTable)
        {
            _application.scrapeTotalsAndReplacementCMsToSave(supplementalTable, false);
        }

        /// <summary>
        /// The formulas of a supplemental table's average and total rows, drawn in the given cells:
        /// each cell holds the rows it covers as offsets from itself.
        /// </summary>
        public static object[,] totalFormulas(Chunk totals, Excel.Range cells)
        {
            object[,] formulas = new object[totals.height, totals.width];
            for (int r = 0; r < totals.height; r++)
            {
                for (int c = 0; c < totals.width; c++)
                {
                    int[] rows = totals.value[r, c] as int[];
                    string column = ((Excel.Range)cells[r + 1, c + 1]).Address.Split('$')[1];
                    formulas[r, c] = rows == null ? null : string.Format("={0}({1}{2}:{1}{3})", r == 0 ? "AVERAGE" : "SUM", column,
                        cells.Row + r + rows[0], cells.Row + r + rows[1]);
                }
            }
            return formulas;
        }

        public object format(Chunk aChunk, int aValueRowIndex, int aValueColIndex, Table aTable, int aValueType)
        {
            return format(aChunk.value[aValueRowIndex, aValueColIndex], aTable, aValueType);
        }

        public string format(object aValue, Table aTable, int aValueType)
        {
            return Convert.ToString(aValue, CultureInfo.InvariantCulture);
        }

        public object parse(object aFormatted, Table aTable, int aValueType)
        {
            double number;
            if (aValueType == SupplementalDataMeasureMember.ValueType_Number
                && double.TryParse(Convert.ToString(aFormatted, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return aFormatted;
        }
    }
}
