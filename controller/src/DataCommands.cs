using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The Data and Tools commands: cell protection and holds, the protection map and visibility
    /// rules, data filters and ranks, cell information, contributing data and comments.
    /// </summary>
    public partial class ApplicationController
    {
        partial void addDataCommands()
        {
            commands["FMSMenuItemRMBProtectCell"] = c => setCellRule(c, Constants.CELL_PROTECTION_FORM, false, false);
            commands["FMSMenuItemRMBUnprotectCell"] = c => setCellRule(c, Constants.CELL_PROTECTION_FORM, true, false);
            commands["FMSMenuItemRMBUnprotectAllCells"] = c => setCellRule(c, Constants.CELL_PROTECTION_FORM, true, true);
            commands["FMSMenuItemRMBHoldCell"] = c => setCellRule(c, holdScope(), false, false);
            commands["FMSMenuItemRMBUnHoldCell"] = c => setCellRule(c, holdScope(), true, false);
            commands["FMSMenuItemRMBUnHoldAllCells"] = c => setCellRule(c, holdScope(), true, true);
            commands["FMSMenuItemRMBEditProtectionMap"] = c => showProtectionMap(c, Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE);
            commands["FMSMenuItemRMBVisibilityRules"] = c => showProtectionMap(c, Constants.CELL_PROTECTION_PROTECT_TYPE_READ);
            commands["FMSMenuItemRMBCellInformation"] = c => AppMessageBox.Show(cellInformation(c), CommonUtils.getFMSCaptionBoxString());
            commands["FMSMenuItemRMBShowDetails"] = c => AppMessageBox.Show(contributingData(c), CommonUtils.getFMSCaptionBoxString());
            commands["FMSMenuItemFilter"] = c => new FilterSelectorHelper(this, c.table).showDataFilterDialog(null);
            commands["FMSMenuItemRankCreate"] = c => showRankWizard(c, false);
            commands["FMSMenuItemRankEdit"] = c => showRankWizard(c, true);
            commands["FMSMenuItemRemoveRank"] = c => applyRank(c.table, null);
            commands["FMSMenuItemComments"] = showComments;
            addAnalyticsCommands();
            addValidationCommands();
        }

        /// <summary>
        /// The data filter of a table's query: the filter becomes its only data filter and the
        /// applied one (null takes the filters away); the table is queried and drawn again.
        /// </summary>
        public static void applyDataFilter(Table t, SliceTransforms filter)
        {
            Query q = t.getQuery();
            q.dataFilters = filter == null ? null : new[] { filter };
            q.appliedDataFilter = filter == null ? null : filter.name;
            t.refresh();
        }

        /// <summary>The rank of a table's query (null removes it); the query drops a rank it finds invalid.</summary>
        public static void applyRank(Table t, RankSliceTransform rank)
        {
            t.getQuery().activeRank = rank;
            t.refresh();
        }

        /// <summary>The rank wizard, new (from the active cell) or over the query's rank; its result is applied on OK.</summary>
        private void showRankWizard(TableCell cell, bool edit)
        {
            Table t = cell.table;
            // The wizard's crossing step holds a WPF control: its type is loaded before the wizard opens, so
            // where WPF can't load (Mono) the command fails as the WPF windows do, with nothing left open.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataFilterCrossingStep).TypeHandle);
            DataFilterInfo dfi = new FilterSelectorHelper(this, t).buildRankFilter(false, t, !edit, null);
            if (edit)
            {
                dfi.prepopulate(t.getQuery().activeRank, t);
            }
            using (DataFilterWizard wizard = new DataFilterWizard(dfi, null))
            {
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    applyRank(t, (RankSliceTransform)wizard.dfInfo.getRankOrFilter(t));
                }
            }
        }

        /// <summary>
        /// What the data filter dialog and the filter and rank wizard ask of the table they work on:
        /// its hierarchies and members, the crossing at the active cell, and each other.
        /// </summary>
        public class FilterSelectorHelper : FilterSelectorHelperInterface
        {
            private readonly ApplicationController _application;
            private readonly Table _table;

            public FilterSelectorHelper(ApplicationController application, Table table)
            {
                _application = application;
                _table = table;
            }

            /// <summary>The wizard steps aside while the user selects a cell, and takes the crossing there when shown again.</summary>
            public void showSelector(Form form, CellSelectorData cmd)
            {
                DataFilterUserInfo dfu = cmd as DataFilterUserInfo;
                RankFilterInfo info = dfu != null ? dfu.userInfo : (cmd as DataFilterInfo)?.userInfo;
                form.Hide();
                if (MessageBox.Show("Select the cell whose crossing the rule uses, then press OK.", CommonUtils.getFMSCaptionBoxString(),
                    MessageBoxButtons.OKCancel) == DialogResult.OK && info != null)
                {
                    Constants.Axis axis;
                    List<TupleHM> xings;
                    info.selectorString = getCellCrossing(_table.getQuery(), out axis, out xings, dfu);
                    info.axisSelected = axis;
                    info.xings = xings;
                }
                form.Show();
            }

            /// <summary>The data filter dialog (WPF, in a window); on OK its filter is applied to the table.</summary>
            public void showDataFilterDialog(DataFilterUserInfo dfInfo)
            {
                DataFilterDialog dialog = new DataFilterDialog(_table, dfInfo, this);
                using (Form form = WPFDialog.GetWPFControlWithinContainer<Form>(dialog))
                {
                    dialog.ownerForm = form;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        applyDataFilter(_table, dialog.getFilter());
                    }
                }
            }

            /// <summary>The wizard for the data filter's current rule; when closed it opens the data filter dialog again.</summary>
            public void showRankFilterWizard(bool isFilter, DataFilterUserInfo dfInfo)
            {
                DataFilter dataFilter = (DataFilter)dfInfo;
                using (DataFilterWizard wizard = new DataFilterWizard(dataFilter.currentFilter, dataFilter))
                {
                    wizard.ShowDialog();
                }
            }

            /// <summary>
            /// The crossing of the active data cell of this query's table: its row members and
            /// slicers (the columns are ranked or filtered by them), as the crossing string, with its tuples.
            /// </summary>
            public string getCellCrossing(Query query, out Constants.Axis axisChosen, out List<TupleHM> xings, DataFilterUserInfo dfuInfo = null)
            {
                axisChosen = Constants.Axis.Row;
                xings = new List<TupleHM>();
                TableCell cell = _application.activeCell();
                TupleHM[] tuples = cell == null || cell.table == null || cell.table.getQuery() != query ? null : cell.table.getCrossing(cell.vc, Constants.CrossingQueryMode.Queried, false);
                if (tuples == null || tuples.Length == 0)
                {
                    return "";
                }
                HashSet<int> columnDims = new HashSet<int>(query.columnQueryChunk.hierarchies.Select(qh => qh.getDimTypeId(query)));
                xings = tuples.Where(th => !columnDims.Contains(th.hierarchy.dimensionTypeId)).ToList();
                return new Crossing(xings.ToArray(), query).crossingCodes;
            }

            /// <summary>
            /// A filter or rank rule over the table's query: the members of its row, column and
            /// slicer hierarchies, each hierarchy's axis, the row and column hierarchies to order by;
            /// prepopulated from the crossing at the active cell.
            /// </summary>
            public DataFilterInfo buildRankFilter(bool isFilter, Table table, bool prepopulate = true, List<int> excludeDims = null)
            {
                Query q = table.getQuery();
                Dictionary<Hierarchy, System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo>> members =
                    new Dictionary<Hierarchy, System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo>>();
                Dictionary<string, Constants.Axis> axes = new Dictionary<string, Constants.Axis>();
                Dictionary<int, bool> orderBy = new Dictionary<int, bool>();
                foreach (KeyValuePair<QueryChunk, Constants.Axis> chunk in new Dictionary<QueryChunk, Constants.Axis>
                    { { q.rowQueryChunk, Constants.Axis.Row }, { q.columnQueryChunk, Constants.Axis.Column }, { q.slicerQueryChunk, Constants.Axis.Slicer } })
                {
                    foreach (QueryHierarchy qh in chunk.Key == null ? new QueryHierarchy[0] : chunk.Key.hierarchies)
                    {
                        Hierarchy h = qh.getMetaDataHierarchy(q.cube, q);
                        if (members.ContainsKey(h) || (excludeDims != null && excludeDims.Contains(h.dimensionTypeId)))
                        {
                            continue;
                        }
                        System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo> tree = new System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo>();
                        h.getMembersAsTree(null, MetaDataEntity.DisplayMode.Name, new Hierarchy.MembersAsTreeRequest { isItemHierarchicalMemberInfo = true, collection = tree });
                        members.Add(h, tree);
                        axes[h.dimensionTypeCode] = chunk.Value;
                        if (chunk.Value != Constants.Axis.Slicer)
                        {
                            orderBy[h.dimensionTypeId] = true;
                        }
                    }
                }
                DataFilterInfo dfi = new DataFilterInfo(isFilter, members, members, axes, orderBy, table.dimDisplayModeEnum, q, this);
                if (prepopulate)
                {
                    Constants.Axis axis;
                    List<TupleHM> xings;
                    dfi.userInfo.selectorString = getCellCrossing(q, out axis, out xings);
                    dfi.userInfo.axisSelected = axis;
                    dfi.userInfo.xings = xings;
                    dfi.prepopulateFromTableLocation();
                }
                return dfi;
            }
        }

        /// <summary>Holds are made for the form in form entry, for the form set while the form is designed.</summary>
        private int holdScope()
        {
            return getProductState() == ProductState.FormCreation ? Constants.CELL_HELD_FORM_SET : Constants.CELL_HELD_FORM;
        }

        internal static int formSetId(ServerProviderInterface spi)
        {
            TargetProviderInterface tpi = spi.getTPI();
            return tpi == null ? Constants.invalidFormSetID : tpi.getFormSetId();
        }

        private static int formId(ServerProviderInterface spi)
        {
            TargetProviderInterface tpi = spi.getTPI();
            return tpi == null ? Constants.invalidFormID : tpi.getFormId();
        }

        /// <summary>
        /// Gives the selected cells of the table a rule of the scope (block type), or takes it away;
        /// with all, every rule of that scope on the cube goes. The table then reads its cell rules again.
        /// </summary>
        public void setCellRule(TableCell cell, int scope, bool delete, bool all)
        {
            Table t = cell.table;
            Query q = t.getQuery();
            ServerProviderInterface spi = cell.book.book.serverProvider;
            Crossing[] crossings = all ? null : selectedCoordinates(cell).Select(vc => t.getWriteCompleteCrossing(vc, false))
                .Where(tuples => tuples != null && tuples.Length > 0).Select(tuples => new Crossing(tuples, q)).ToArray();
            new CellMetadataHandler().setRuleAtCrossing(spi, formSetId(spi), formId(spi), t, crossings, scope,
                Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE, delete);
            refreshRules(cell.book.book, new List<Table> { t });
        }

        /// <summary>The tables read their cell rules again and are drawn anew, as the protection map dialog does after OK.</summary>
        private static void refreshRules(Book book, List<Table> tables)
        {
            foreach (Table t in tables)
            {
                t.setRefreshProtectionMap(true);
                t.getQuery().resetQueryChunks();
                t.viewNeedsRefresh(false, false, false, false);
            }
            book.refresh();
        }

        /// <summary>
        /// The protection map (write) or visibility rules (read) of the table's cube: the dialog
        /// starts with the cube's rules of that kind and saves what is changed itself.
        /// </summary>
        private void showProtectionMap(TableCell cell, int protectType)
        {
            Table t = cell.table;
            Query q = t.getQuery();
            Cube cube = q.cube;
            ServerProviderInterface spi = cell.book.book.serverProvider;
            int mask = protectType == Constants.CELL_PROTECTION_PROTECT_TYPE_READ ? Constants.CELL_VISIBILITY_NON_TABLE : Constants.CELL_PROTECTION_ALL;
            Dictionary<string, TreeMemberObject> hiers = new Dictionary<string, TreeMemberObject>();
            foreach (Hierarchy h in cube.hierarchies.Where(h => !hiers.ContainsKey(h.dimensionTypeCode)))
            {
                hiers.Add(h.dimensionTypeCode, new TreeMemberObject(cube.getHierarchyByDimensionType(h.dimensionTypeCode)));
            }
            Dictionary<int, CellMetadataHandler.RuleObject> rules = CellMetadataHandler.getCellProtectionRules(spi, cube, cube.Id, formId(spi), formSetId(spi), mask);
            ProtectionMapFields fields = new ProtectionMapFields(cell.book, cube.Id, formSetId(spi), formId(spi));
            using (ProtectionMapDialog dlg = new ProtectionMapDialog(cube, hiers, rules, fields, false, t.dimDisplayModeEnum,
                hiers.ToDictionary(h => h.Key, h => h.Value.mode), getProductState(), q, protectType, getProductState() == ProductState.FormEntry))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>What the protection map dialog saves its rules with: the server, the cube, the form, and the book's tables on that cube.</summary>
        private class ProtectionMapFields : ProtectionMapDialogInterface
        {
            private readonly ProtectionMapControllerObjects _fields;

            public ProtectionMapFields(BookController bc, int vcubeId, int formSetId, int formId)
            {
                _fields = new ProtectionMapControllerObjects
                {
                    spi = bc.book.serverProvider,
                    vcubeId = vcubeId,
                    formSetId = formSetId,
                    formId = formId,
                    tablesToRefresh = bc.tables.Select(tc => tc.table).Where(t => t.getQuery().cube.Id == vcubeId).ToList(),
                    book = bc.book
                };
            }

            public ProtectionMapControllerObjects getFields()
            {
                return _fields;
            }
        }

        /// <summary>
        /// What is known of a data cell: its crossing's members, its value and cell type (from the
        /// server), whether it takes input (and why not), its protection and hold.
        /// </summary>
        public string cellInformation(TableCell cell)
        {
            Table t = cell.table;
            ServerProviderInterface spi = cell.book.book.serverProvider;
            TupleHM[] tuples = t.getWriteCompleteCrossing(cell.vc, false);
            getCellDetailsResponse details = spi.getFMExcelService().getCellDetails(new getCellDetailsRequest
            {
                vcubeId = t.getQuery().cube.Id,
                compressedMemberIds = CommonUtils.compressIntArrayToString(tuples.Select(th => th.member.Id).ToArray(), 0),
                formSetId = formSetId(spi),
                formId = formId(spi)
            });
            StringBuilder text = new StringBuilder();
            text.AppendLine("Cube: " + t.getQuery().cube.Name);
            foreach (TupleHM th in tuples)
            {
                text.AppendLine(th.hierarchy.Name + ": " + th.member.Name + " (" + th.member.Code + ")");
            }
            text.AppendLine("Value: " + (details.hasValue ? details.value.ToString() : "none"));
            text.AppendLine("Cell type: " + details.cellType);
            text.AppendLine("Writeability: " + t.getCellWriteability(cell.vc));
            if (!string.IsNullOrEmpty(details.readOnlyReason))
            {
                text.AppendLine("Read only: " + details.readOnlyReason);
            }
            text.AppendLine("Protected: " + (t.isProtectedCell(cell.vc) ? "yes" : "no") + (t.isFormProtected(cell.vc) ? " (form rule)" : ""));
            text.AppendLine("Held: " + (t.isFormHeld(cell.vc) || t.isFormsetHeld(cell.vc) ? "yes" : "no"));
            return text.ToString();
        }

        /// <summary>The leaf values that make up a data cell, one line each.</summary>
        public string contributingData(TableCell cell)
        {
            System.Data.DataTable detail = cell.table.DrillDetail(cell.vc, null);
            if (detail == null || detail.Rows.Count == 0)
            {
                return "No leaf values make up this cell.";
            }
            StringBuilder text = new StringBuilder("Contributing data (" + detail.Rows.Count + " leaf values):" + Environment.NewLine);
            foreach (System.Data.DataRow row in detail.Rows)
            {
                text.AppendLine(string.Join(", ", row.ItemArray.Take(detail.Columns.Count - 1)) + ": " + row["Value"]);
            }
            return text.ToString();
        }
    }
}
