using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The view commands on the table under the active cell: navigate (drill, expand, collapse),
    /// pivot, member filters, the members shown, hidden, calculated and formatted, member labels
    /// and the table's properties.
    /// </summary>
    public partial class ApplicationController
    {
        partial void addViewCommands()
        {
            commands["FMSMenuItemDrillDown"] = c => navigate(c, "DrillDown");
            commands["FMSMenuItemDrillUp"] = c => navigate(c, "DrillUp");
            commands["FMSMenuItemExpand"] = c => navigate(c, "Expand");
            commands["FMSMenuItemCollapse"] = c => navigate(c, "Collapse");
            commands["FMSMenuItemExpandAll"] = c => navigate(c, "ExpandAll");
            commands["FMSMenuItemHideMember"] = c => c.table.HideMember(c.vc.row, c.vc.column, selectedLocations(c));
            commands["FMSMenuItemRMBPivot"] = c => pivot(c.table);
            commands["FMSMenuItemRMBTableFilterMembers"] = c => c.table.FilterMembers(c.vc, selectedLocations(c));
            commands["FMSMenuItemRMBTableUnfilterMembers"] = unfilterMembers;
            commands["FMSMenuItemRMBTableShowMembers"] = showMembers;
            commands["FMSMenuItemRMBTableShowCalulatedMembers"] = calculatedMembers;
            commands["FMSMenuItemRMBTableFormatMembers"] = formatMembers;
            commands["FMSMenuItemMemberBrowser"] = memberLabels;
            commands["FMSMenuItemRMBTableProperties"] = tableProperties;
        }

        /// <summary>The selected cells of the table, as a verb's locations.</summary>
        private VerbUserInfo selectedLocations(TableCell c)
        {
            return new VerbUserInfo { locs = selectedCoordinates(c).Select(vc => new VerbLocInfo(vc)).ToArray() };
        }

        /// <summary>
        /// Runs one of the table's navigation verbs at the cell; when the table names the cell the
        /// selection goes to after it (a drill), that cell is selected.
        /// </summary>
        private void navigate(TableCell c, string verb)
        {
            TableController tc = (TableController)c.table.tableController;
            View.View.ViewDependencyAttributeEventHandler moved = (sender, e) =>
            {
                SelectionChangeEventArgs sce = e as SelectionChangeEventArgs;
                if (sce != null)
                {
                    _application.Goto(tc.toCell(sce.vcoord), false);
                }
            };
            c.table.ViewDependencyAttributeChange += moved;
            try
            {
                c.table.delegatesByName[verb](c.vc.row, c.vc.column, null);
            }
            finally
            {
                c.table.ViewDependencyAttributeChange -= moved;
            }
        }

        /// <summary>
        /// Swaps the table's row and column hierarchies, tells the listening tables which
        /// dimensions moved, and draws the table again.
        /// </summary>
        public static void pivot(Table table)
        {
            Query q = table.getQuery();
            List<string> moved = q.rowQueryChunk.hierarchies.Concat(q.columnQueryChunk.hierarchies).Select(qh => qh.dimensionTypeCode).ToList();
            QueryChunk rows = q.rowQueryChunk;
            q.rowQueryChunk = q.columnQueryChunk;
            q.columnQueryChunk = rows;
            q.rowQueryChunk.reset();
            q.columnQueryChunk.reset();
            table.invokedViewDependencyAttributeChangeEvent(table, new ViewPivotOperationEventArgs(moved, new List<SharedSlicer>(), new List<bool>()));
            table.refresh(true, false);
        }

        /// <summary>
        /// Removes member filters from the table: the user picks which from the table's filters
        /// as it describes them.
        /// </summary>
        private void unfilterMembers(TableCell c)
        {
            Table t = c.table;
            string[] lines = t.filters.Select(f =>
            {
                List<string> dims, members;
                t.getCrossingDisplayStrings(f, out dims, out members);
                return string.Join(", ", dims.Zip(members, (d, m) => d + ": " + m));
            }).ToArray();
            using (UnfilterMembersDialog dlg = new UnfilterMembersDialog(lines))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    removeFilters(t, dlg.removed);
                }
            }
        }

        public static void removeFilters(Table t, int[] removed)
        {
            if (removed.Length == 0)
            {
                return;
            }
            Crossing[] kept = t.filters.Where((f, i) => !removed.Contains(i)).ToArray();
            t.filters = kept.Length == 0 ? null : kept;
            t.refresh(true, false);
        }

        /// <summary>The members of the cell's hierarchy, picked in the member selection panel.</summary>
        private void showMembers(TableCell c)
        {
            Table t = c.table;
            Query q = t.getQuery();
            using (ShowMembersDialog dlg = new ShowMembersDialog(t, t.getQueryHierarchy(c.vc), q.cube, t.getMember(c.vc), t.GetDisplayedMembers(c.vc),
                t.readOnly, t.freezeCells, t.getChunk(c.vc).type == Chunk.ChunkType.SlicerSelector, q, getProductState()))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    showMembers(t, c.vc, dlg.queryHierarchy);
                }
            }
        }

        public static void showMembers(Table t, ViewCoordinate vc, QueryHierarchy qh)
        {
            t.setQueryHierarchy(vc, qh);
            t.resetChunk(vc);
            t.refresh(true, false);
        }

        /// <summary>Styles members of the table's hierarchies and orders the hierarchies whose styles win.</summary>
        private void formatMembers(TableCell c)
        {
            Table t = c.table;
            Query q = t.getQuery();
            List<StyleWrapper> styles = c.book.workbook.Styles.Cast<Excel.Style>().Select(s => new StyleWrapper(s.Name)).ToList();
            using (FormatMemberDialog dlg = new FormatMemberDialog(t, t.getQueryHierarchy(c.vc), q.cube, t.getMember(c.vc), t.readOnly, t.freezeCells,
                t.getChunk(c.vc).type == Chunk.ChunkType.SlicerSelector, q, styles))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    QueryHierarchy[] qhs;
                    Member[][][] dms;
                    dlg.getChangedQueryHierarchies(out qhs, out dms);
                    formatMembers(t, qhs, dlg.hierarchies);
                }
            }
        }

        public static void formatMembers(Table t, QueryHierarchy[] changed, Hierarchy[] order)
        {
            Query q = t.getQuery();
            foreach (QueryHierarchy qh in changed ?? new QueryHierarchy[0])
            {
                t.setStyleHierarchy(qh.getMetaDataHierarchy(q.cube, q), qh);
            }
            t.setMemberStyleHierarchyOrder(order);
            t.refresh(true, false);
        }

        #region calculated members

        /// <summary>
        /// Creates a calculated member in the wizard, positioned among the members of a row or
        /// column hierarchy (the cell's by default), with a formula over its neighbours.
        /// </summary>
        private void calculatedMembers(TableCell c)
        {
            CalculatedMemberData cmd = calculatedMemberData(c.table, c.vc);
            using (CalculatedMemberWizard wizard = new CalculatedMemberWizard(cmd))
            {
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    addCalculatedMember(cmd);
                }
            }
        }

        public static CalculatedMemberData calculatedMemberData(Table t, ViewCoordinate vc)
        {
            CalculatedMembers cms = CalculatedMembers.of(t);
            Query q = t.getQuery();
            CalculatedMemberData cmd = new CalculatedMemberData();
            cmd._table = t;
            cmd._query = q;
            cmd._cmhi = cms;
            cmd._cmi = cms;
            cmd._cm = t.createCalculatedMember();
            cmd._alHierarchy = new ArrayList(q.rowQueryChunk.hierarchies.Concat(q.columnQueryChunk.hierarchies)
                .Select(qh => qh.getMetaDataHierarchy(q.cube, q)).ToArray());
            QueryHierarchy cellQH = t.getQueryHierarchy(vc);
            cmd._defaultHierarchy = cellQH == null ? null : cellQH.getMetaDataHierarchy(q.cube, q);
            cmd._selectedMember = t.getMember(vc);
            cmd._tablesThatShareCube.Add(t);
            return cmd;
        }

        /// <summary>The wizard's member joins the table enabled, with its formula, and the table is drawn again.</summary>
        public static void addCalculatedMember(CalculatedMemberData cmd)
        {
            Table t = cmd._table;
            cmd._cm.formulaInvariant = cmd._strFormula;
            t.addCalculatedMember(cmd._cm);
            cmd._cmNewlyAdded = cmd._cm;
            CalculatedMemberState[] states = t.getCalculatedMemberStates();
            foreach (CalculatedMemberState s in states)
            {
                if (s.getCalculatedMember(t) == cmd._cm)
                {
                    s.enabled = true;
                }
            }
            t.setCalculatedMemberStates(states);
            t.calculatedMembersUpdated();
        }

        #endregion

        /// <summary>Member names posted from the active cell down or across, picked in the member browser.</summary>
        private void memberLabels(TableCell c)
        {
            MemberLabelPoster poster = new MemberLabelPoster(_application);
            using (MemberBrowser browser = new MemberBrowser(c.book.book.getCubes(), poster))
            {
                poster.browser = browser;
                browser.ShowDialog();
            }
        }

        /// <summary>The table's properties: on OK they are applied, the listening tables told, and the table drawn again.</summary>
        private void tableProperties(TableCell c)
        {
            ProductState ps = getProductState();
            using (TableProperties dlg = new TableProperties(c.table, ps == ProductState.FormCreation, ps == ProductState.FormEntry))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    applyTableProperties(c.table, dlg);
                }
            }
        }

        public static void applyTableProperties(Table t, TableProperties dlg)
        {
            dlg.apply();
            t.invokedViewDependencyAttributeChangeEvent(t, new ViewPropertiesChangedEventArgs(t.name));
            t.refresh(true, false);
        }
    }

    /// <summary>Writes member names into the sheet from the active cell, for the member browser.</summary>
    public class MemberLabelPoster : PostToExcel
    {
        private readonly Excel.Application _application;
        public MemberBrowser browser;

        public MemberLabelPoster(Excel.Application application)
        {
            _application = application;
        }

        public void Post(string[] memberNames, MemberBrowser.directionKey dirKey)
        {
            Excel.Range start = _application.ActiveCell;
            for (int i = 0; i < memberNames.Length; i++)
            {
                bool down = dirKey == MemberBrowser.directionKey.Down;
                new Excel.Range(start.Worksheet, start.Row + (down ? i : 0), start.Column + (down ? 0 : i), 1, 1).Value2 = memberNames[i];
            }
        }

        /// <summary>The browser's title names the cell the names go to.</summary>
        public void SetText()
        {
            Excel.Range cell = _application.ActiveCell;
            browser.Text = "Member Labels: " + cell.Worksheet.Name + "!" + cell.Address.Replace("$", "");
        }
    }
}
