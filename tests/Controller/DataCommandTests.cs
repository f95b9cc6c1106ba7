/*
 * Drives the add-in's Data, Tools and Rank commands through ControllerSession against the planning
 * server, finding cells by the labels the table writes rather than by fixed addresses. Find turns
 * a month and row labels into an address, At maps that address to the controller's TableCell, and
 * AddRule writes a blocking rule directly to the cube's metadata. The protection map tests sit in
 * separate classes, each with its own PlanningServerFixture, because they change the cube's rules
 * on the server. Every class joins the Addin collection, so xUnit runs their tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The Data and Tools commands through the controller, on PLAN2026 tables (cells found by
    /// their labels).
    /// </summary>
    [Collection("Addin")]
    public class DataCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public DataCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>A PLAN2026 table at B2: accounts and offices on the rows, months on the columns.</summary>
        internal static void InsertTable(ControllerSession s)
        {
            s.Select("B2");
            // The dialog callback adds ORG to the row dimensions, so offices are listed under each
            // account, then accepts the dialog.
            s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", d =>
            {
                ((ListBox)d.Controls["Rows"]).SelectedItems.Add("ORG");
                d.AcceptButton.PerformClick();
            });
        }

        /// <summary>A PLAN2026 table at B2 of the Boston office: accounts on the rows, months on the columns.</summary>
        private static void InsertBostonTable(ControllerSession s)
        {
            s.InsertTable("B2", false, null, "ORG=BOSTON");
        }

        /// <summary>The address of the cell in the column headed by the month and the row labelled (from column B on) with the labels.</summary>
        internal static string Find(ControllerSession s, string month, params string[] rowLabels)
        {
            Func<int, int, string> text = (r, c) => Convert.ToString(((Excel.Range)s.Sheet.Cells[r, c]).Value2);
            // Picks the first of rows 1 to 80 whose cells, from column B rightward, match every
            // label in order; First throws if no row matches. An empty cell reads as "" because
            // Convert.ToString turns a null value into an empty string.
            int row = Enumerable.Range(1, 80).First(r => rowLabels.Select((l, i) => text(r, 2 + i) == l).All(x => x));
            // Takes the first of columns C to P (3 to 16) whose cells at or above the found row
            // contain the month label.
            int column = Enumerable.Range(3, 14).First(c => Enumerable.Range(1, row).Any(r => text(r, c) == month));
            // Single letters only, which is enough for column 16 at most: column 4 and row 7 give
            // 'D' then "D7".
            return (char)('A' + column - 1) + row.ToString();
        }

        internal static TableCell At(ControllerSession s, string address)
        {
            // Re-locate a cell after each command or refresh rather than keeping an earlier
            // TableCell, because the table behind an address can be rebuilt.
            return s.Controller.locate(s.Cell(address));
        }

        /// <summary>Adds a blocking cell rule of the protect type (write or read) to the table's cube, for the form set and form, over the members ("ORG=BOSTON").</summary>
        internal static void AddRule(Table t, int protectType, int formSetId, int formId, params string[] members)
        {
            Cube cube = t.getQuery().cube;
            // "ORG=BOSTON" splits into the dimension type code ORG and the member code BOSTON.
            // Naming the same dimension type twice makes ToDictionary throw.
            string[][] codes = members.Select(m => m.Split('=')).ToArray();
            // Each dimension type in the rule gets a single member, looked up on the cube's
            // hierarchy for that type.
            CellMetadataHandler.RuleObject rule = new CellMetadataHandler.RuleObject(0, cube.Id,
                codes.ToDictionary(c => c[0], c => new[] { cube.getHierarchyByDimensionType(c[0]).getMember(c[1]) }),
                codes.ToDictionary(c => c[0], c => new byte[] { 9 }), null, Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE, protectType, 1, -1);
            // The rule is stored under key 0 and sent for the given form set and form through the
            // book's server provider.
            CellMetadataHandler.addCellRules(new Dictionary<int, CellMetadataHandler.RuleObject> { { 0, rule } }, cube, cube.Id, formSetId, formId,
                t.book.serverProvider, t.book, protectType);
        }

        [Fact]
        public void ProtectedCellRefusesATypedValueUntilUnprotected()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                s.Launch();
                string services = Find(s, "Feb 2026", "Service Revenue");
                s.Select(services);
                Assert.True(s.Enabled("SLN.Data.ProtectCell", "FMSMenuItemRMBProtectCell"));
                s.Press("SLN.Data.ProtectCell", "FMSMenuItemRMBProtectCell");
                Assert.True(At(s, services).table.isFormProtected(At(s, services).vc));
                // Typing into the protected cell is refused: it still shows its earlier 3100.
                s.Cell(services).Value2 = 3300.0;
                Assert.Equal(3100.0, s.Cell(services).Value2);

                s.Press("SLN.Data.UnprotectCell", "FMSMenuItemRMBUnprotectCell");
                Assert.False(At(s, services).table.isFormProtected(At(s, services).vc));
                // After unprotecting, the same typed value stays.
                s.Cell(services).Value2 = 3300.0;
                Assert.Equal(3300.0, s.Cell(services).Value2);
            }
        }

        [Fact]
        public void AHoldOnATotalCoversTheCellsBelowItOnly()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertTable(s);
                s.Select(Find(s, "Feb 2026", "Product Sales", "East Region"));
                s.Press("SLN.Data.HoldCell", "FMSMenuItemRMBHoldCell");
                // Product Sales in the East Region in February: Boston and New York below it, not Denver or January.
                string[] cells = { Find(s, "Feb 2026", "Product Sales", "East Region"), Find(s, "Feb 2026", "Product Sales", "Boston"),
                    Find(s, "Feb 2026", "Product Sales", "New York"), Find(s, "Feb 2026", "Product Sales", "Denver"), Find(s, "Jan 2026", "Product Sales", "Boston") };
                // The hold on the East Region total for February reaches Boston and New York in
                // February, but not Denver or Boston in January.
                Assert.Equal(new[] { true, true, true, false, false }, cells.Select(a => At(s, a).table.isFormsetHeld(At(s, a).vc)).ToArray());
                s.Select(cells[3]);
                // Pressed with Denver selected, which holds nothing, it still releases Boston, so
                // the command is not limited to the selected cell.
                s.Press("SLN.Data.UnHoldAllCells", "FMSMenuItemRMBUnHoldAllCells");
                Assert.False(At(s, cells[1]).table.isFormsetHeld(At(s, cells[1]).vc));
            }
        }

        [Fact]
        public void HeldCellRefusesATypedValueUntilReleased()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                string salaries = Find(s, "Feb 2026", "Salaries");
                s.Select(salaries);
                s.Press("SLN.Data.HoldCell", "FMSMenuItemRMBHoldCell");
                // While held, the typed 9500 is dropped when sent and refreshed, and the cell
                // shows 9000 again.
                Assert.Equal(9000.0, TypeAndSend(s, salaries, 9500.0));
                s.Press("SLN.Data.UnHoldCell", "FMSMenuItemRMBUnHoldCell");
                Assert.Equal(9500.0, TypeAndSend(s, salaries, 9500.0));
            }
        }

        [Fact]
        public void AHiddenOnlyMapCountsARowSetAgainOnce()
        {
            // Both maps are 2 by 2 and built with true as the last argument.
            ProtectionMap once = new ProtectionMap(2, 2, null, true);
            ProtectionMap twice = new ProtectionMap(2, 2, null, true);
            int hidden = Constants.CELL_VISIBILITY_TABLE;
            once.setRow(0, new[] { hidden, 0 });
            twice.setRow(0, new[] { hidden, hidden });
            // The second setRow replaces the first, so the hidden flag on row 0's second cell does
            // not remain. The map then equals one whose row was set once.
            twice.setRow(0, new[] { hidden, 0 });

            Assert.True(once.equals(twice));
        }

        [Fact]
        public void AProtectionMapCellHeldByItsFormAloneIsHeld()
        {
            ProtectionMap map = new ProtectionMap(1, 1, null);
            // The form-level held flag, with no other flag set, is enough for isHeld at row 0,
            // column 0.
            map.setRow(0, new[] { Constants.CELL_HELD_FORM });

            Assert.True(map.isHeld(new QueryCoordinate(0, 0)));
        }

        /// <summary>Types a value, sends the book's modifications and refreshes: the value the cell then shows.</summary>
        private static object TypeAndSend(ControllerSession s, string address, double value)
        {
            s.Cell(address).Value2 = value;
            // Sending the pending records and then refreshing shows what the server accepted, not
            // just what was typed.
            s.Controller.pushPendingRecordsForCurrentBookController();
            Addin.Menu.Refresh();
            return s.Cell(address).Value2;
        }

        /// <summary>What a press shows in its message box (the tests' boxes are written to the trace instead).</summary>
        private static string Shown(ControllerSession s, string id, string tag)
        {
            StringWriter text = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(text);
            // The listener is removed in finally so that a failing press does not leave it on the
            // process-wide trace listeners for later tests.
            Trace.Listeners.Add(listener);
            try
            {
                s.Press(id, tag);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            return text.ToString();
        }

        [Fact]
        public void CellInformationShowsTheCrossingValueAndProtection()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                s.Select(Find(s, "Jan 2026", "Product Sales"));
                string info = Shown(s, "SLN.Tools.CellInformation", "FMSMenuItemRMBCellInformation");
                // Each member is shown by name and code, followed by the value and the reasons the
                // cell is read only and protected.
                Assert.Contains("Product Sales (SALES)", info);
                Assert.Contains("Boston (BOSTON)", info);
                Assert.Contains("Jan 2026 (2026M01)", info);
                Assert.Contains("Value: 12000", info);
                Assert.Contains("Read only: January is closed", info);
                Assert.Contains("Protected: yes", info);

                // a virtual child's cell shows as its member's
                s.Select(Find(s, "Jan 2026", "Revenue"));
                string revenue = Shown(s, "SLN.Tools.CellInformation", "FMSMenuItemRMBCellInformation");
                s.Select(Find(s, "Jan 2026", "Revenue(virtual child)"));
                info = Shown(s, "SLN.Tools.CellInformation", "FMSMenuItemRMBCellInformation");
                Assert.Contains("Account: Revenue (REV.vc)", info);
                // The virtual child's Value line must equal the one its Revenue member shows.
                Assert.Contains(revenue.Split('\n').First(l => l.StartsWith("Value: ")), info);
            }
        }

        [Fact]
        public void ContributingDataListsTheLeavesUnderATotal()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertTable(s);
                s.Select(Find(s, "Feb 2026", "Product Sales", "East Region"));
                string detail = Shown(s, "SLN.Tools.ContributingData", "FMSMenuItemRMBShowDetails");
                // Product Sales in the East Region in February: Boston and New York.
                Assert.Contains("(2 leaf values)", detail);
                // Splitting on both '\r' and '\n' leaves empty entries between them, which the
                // line predicates simply skip.
                string[] lines = detail.Split('\r', '\n');
                Assert.Contains(lines, l => l.StartsWith("Product Sales, Boston, Feb 2026, Amount") && l.EndsWith(": 12500"));
                Assert.Contains(lines, l => l.StartsWith("Product Sales, New York, Feb 2026, Amount") && l.EndsWith(": 21000"));
            }
        }

        [Fact]
        public void ACommentAddedToACellIsReadBackAfterARefresh()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                string sales = Find(s, "Feb 2026", "Product Sales"), rent = Find(s, "Feb 2026", "Rent");
                s.Select(sales);
                TableCell cell = At(s, sales);
                // What the comments pane asks when its Add is pressed on the cell.
                TableComments comments = new TableComments(s.Controller, cell.table);
                List<string> rows, columns, dimensions, members;
                // The out list of rows names the cell's account, so the comment lands on Product
                // Sales alone.
                comments.addComment("Price rise in February", cell.table.getWriteCompleteCrossing(cell.vc, false), false, out rows, out columns, out dimensions, out members);
                Assert.Equal(new[] { "Product Sales" }, rows);

                Addin.Menu.Refresh();
                // After the refresh the comments are read again through a new TableComments on the
                // re-located table.
                comments = new TableComments(s.Controller, At(s, sales).table);
                CommentThread thread = comments.threadsAt(At(s, sales), true).Single();
                Assert.Equal("Price rise in February", thread.comment.theComment);
                // The comment belongs to its own crossing: the Rent cell in the same month has no
                // thread.
                Assert.Empty(comments.threadsAt(At(s, rent), true));

                // The reply goes to the thread's own crossing and comment ID; deleting the thread
                // then leaves the sales cell with none.
                comments.replyToComment("Confirmed", thread.crossing.getTuples(cell.table.getQuery()), thread.comment.commentID);
                comments.deleteThread(thread);
                Assert.Empty(comments.threadsAt(At(s, sales), true));
            }
        }

        /// <summary>The column labels the table shows, from column C on, in the row above its first row label.</summary>
        private static string[] Columns(ControllerSession s)
        {
            // The header row is the one above the first row whose column B reads "Net Income";
            // First throws if that label is not in rows 1 to 30.
            int header = Enumerable.Range(1, 30).First(r => Convert.ToString(s.Cell("B" + r).Value2) == "Net Income") - 1;
            // Reads at most 12 columns from C and stops at the first empty one. An unfiltered
            // Boston table gives 9 labels.
            return Enumerable.Range(3, 12).Select(c => Convert.ToString(((Excel.Range)s.Sheet.Cells[header, c]).Value2)).TakeWhile(x => x != "").ToArray();
        }

        [Fact]
        public void RankFromTheActiveCellShowsTheTopColumnsAndRemoveRankAllAgain()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                s.Select(Find(s, "Feb 2026", "Product Sales"));
                TableCell cell = At(s, Find(s, "Feb 2026", "Product Sales"));
                // What Rank > Create builds before its wizard opens (Product Sales, from the active
                // cell), then the wizard's answer: the top 2.
                DataFilterInfo rank = new ApplicationController.FilterSelectorHelper(s.Controller, cell.table).buildRankFilter(false, cell.table);
                rank.FilterOperation = DataFilterInfo.RankOperators[0];
                rank.RankParam = DataFilterInfo.RankParameters[0];
                rank.Comparator.NumericalValue = "2";
                ApplicationController.applyRank(cell.table, (RankSliceTransform)rank.getRankOrFilter(cell.table));
// Top 2 by Product Sales keeps only the year and quarter totals, which exceed any single month.
Assert.Equal(new[] { "FY 2026", "Q1 2026" }, Columns(s));

                s.Select(Find(s, "FY 2026", "Product Sales"));
                s.Press("SLN.Rank.RemoveRank", "FMSMenuItemRemoveRank");
                // Removing the rank brings back all 9 columns.
                Assert.Equal(9, Columns(s).Length);
            }
        }

        [Fact]
        public void DataFilterFromTheActiveCellShowsTheColumnsItKeeps()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                s.Select(Find(s, "Feb 2026", "Product Sales"));
                TableCell cell = At(s, Find(s, "Feb 2026", "Product Sales"));
                // What the data filter dialog's Add builds (Product Sales, from the active cell), then
                // the wizard's answer: more than 12600.
                DataFilterInfo rule = new ApplicationController.FilterSelectorHelper(s.Controller, cell.table).buildRankFilter(true, cell.table);
                // Index the operators by the enum's value to pick "greater than".
                rule.FilterOperation = DataFilterInfo.FilterOperators[(int)DataFilterSliceTransform.Operation.gt];
                rule.Comparator.NumericalValue = "12600";
                ApplicationController.applyDataFilter(cell.table, new SliceTransforms { name = "DataFilter1", root = (DataFilterSliceTransform)rule.getRankOrFilter(cell.table) });
                // Against 12600, January (12000) and February (12500) are dropped and March
                // (13000) is kept, along with the totals.
                Assert.Equal(new[] { "FY 2026", "Q1 2026", "Mar 2026" }, Columns(s));
                Assert.Equal(13000.0, s.Cell(Find(s, "Mar 2026", "Product Sales")).Value2);
            }
        }

        [Fact]
        public void RankOfRowsMixingCreditAndDebitAccountsIsDropped()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertBostonTable(s);
                Table t = At(s, Find(s, "Feb 2026", "Product Sales")).table;
                Query q = t.getQuery();
                // Ranking the account rows (revenue and expenses) by February: the months stay as they are.
                RankSliceTransform rank = new RankSliceTransform { measure = new Com.Garretra.Quasator.OfficeIntegration.Model.Crossing(new[] { 20 }, new[] { 2102 }, q).crossingCodes };
                rank.rankOperationEnum = RankSliceTransform.Operation.top;
                ApplicationController.applyRank(t, rank);
                // The rank is not applied: the query keeps no active rank and all 9 columns
                // remain.
                Assert.Null(q.activeRank);
                Assert.Equal(9, Columns(s).Length);
            }
        }
    }

    /// <summary>The protection map dialog changes the cube's rules: on a server of its own.</summary>
    [Collection("Addin")]
    public class ProtectionMapTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public ProtectionMapTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void ProtectionMapOpensWithTheCubesRulesAndSavesADeletion()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                // Uses the shared helpers on an accounts-by-office table so that the January
                // Boston cell can be found by its labels.
                DataCommandTests.InsertTable(s);
                string closed = DataCommandTests.Find(s, "Jan 2026", "Product Sales", "Boston");
                s.Select(closed);
                Assert.True(DataCommandTests.At(s, closed).table.isProtectedCell(DataCommandTests.At(s, closed).vc));
                string[] rules = null;
                // Turns message boxes on so that deleting a rule raises a real confirmation;
                // finally turns them off again for the other tests.
                CommonGlobal.bMessageBoxEnabled = true;
                try
                {
                    s.Press("SLN.Data.EditProtectionMap", "FMSMenuItemRMBEditProtectionMap", d =>
                    {
                        ListView list = d.Controls.Find("lvProtectionRules", true).OfType<ListView>().Single();
                        // Each rule row becomes its non-empty subitem texts joined by spaces,
                        // captured before the deletion.
                        rules = list.Items.Cast<ListViewItem>().Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text).Where(x => x != ""))).ToArray();
                        list.Items[0].Selected = true;
                        // The deletion asks first: Yes.
                        Timer yes = new Timer { Interval = 100 };
                        yes.Tick += delegate
                        {
                            Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f != d);
                            Button button = box == null ? null : box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Yes");
                            if (button != null)
                            {
                                yes.Stop();
                                button.PerformClick();
                            }
                        };
                        yes.Start();
                        d.Controls.Find("btnDeleteRule", true).OfType<Button>().Single().PerformClick();
                        d.Controls.Find("btnOK", true).OfType<Button>().Single().PerformClick();
                    });
                }
                finally
                {
                    CommonGlobal.bMessageBoxEnabled = false;
                }
                // The cube had exactly one rule, and with it deleted, the January cell is no
                // longer protected.
                Assert.Equal(new[] { "1 Protect Jan 2026" }, rules);
                Assert.False(DataCommandTests.At(s, closed).table.isProtectedCell(DataCommandTests.At(s, closed).vc));
            }
        }

        /// <summary>A visibility rule added for form 7 of form set 5 is a form set rule, and the form set is its target.</summary>
        [Fact]
        public void AVisibilityRuleAddedForAFormOfAFormSetIsTheFormSets()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                DataCommandTests.InsertTable(s);
                Table t = (Table)s.Controller.bookOf(s.Workbook).book.views[0];

                // Adds a read rule for form set 5 and form 7 over the Travel account.
                DataCommandTests.AddRule(t, Constants.CELL_PROTECTION_PROTECT_TYPE_READ, 5, 7, "ACCOUNT=TRAVEL");

                // The lookup takes the form before the form set, so 7 and 5 here match the 5 and 7
                // given to AddRule.
                CellMetadataHandler.RuleObject rule = Assert.Single(CellMetadataHandler.getCellProtectionRules(t.book.serverProvider, t.getQuery().cube, t.getQuery().cube.Id, 7, 5, Constants.CELL_VISIBILITY_ALL).Values);
                Assert.Equal(Constants.CELL_VISIBILITY_FORM_SET, rule.ruleLevel);
            }
        }

        /// <summary>
        /// With Boston's headcount hidden by a visibility rule, a Boston table whose measure slicer
        /// lists Headcount (its member) and Amount resolves the slicer to Amount, the first measure
        /// not hidden: on a server of its own.
        /// </summary>
        [Fact]
        public void ASlicerMemberHiddenByAVisibilityRuleResolvesToTheFirstMemberShown()
        {
            // Starts a second planning server for this test and disposes it in finally, whether or
            // not the test passes.
            PlanningServerFixture server = new PlanningServerFixture();
            try
            {
                using (ControllerSession s = new ControllerSession(_f))
                {
                    s.InsertTable("B2", false, null, "ORG=BOSTON", "MEASURE=HEADCOUNT");
                    Table t = (Table)s.Controller.bookOf(s.Workbook).book.views[0];
                    // Passing -1 for both the form set and the form, with Boston and Headcount as
                    // members, gives a read rule that hides Boston's headcount.
                    DataCommandTests.AddRule(t, Constants.CELL_PROTECTION_PROTECT_TYPE_READ, -1, -1, "ORG=BOSTON", "MEASURE=HEADCOUNT");
                    t.getQuery().slicerQueryChunk.hierarchies.Single(qh => qh.dimensionTypeCode == "MEASURE").members =
                        new[] { new QueryMember("HEADCOUNT") { include = true }, new QueryMember("AMOUNT") { include = true } };
                    // Reset the query chunks after replacing the slicer members so that the
                    // changed member list is used.
                    t.getQuery().resetQueryChunks();

                    // Headcount, listed first, is hidden by the rule, so the first member not
                    // hidden, Amount, is the one resolved.
                    Assert.Equal("AMOUNT", t.resolveCorrectQueryChunkMember(t.getQuery().cube.getHierarchyByDimensionType("MEASURE").dimensionTypeId));
                }
            }
            finally
            {
                server.Dispose();
            }
        }
    }

    /// <summary>A rule edited in the protection map dialog is updated on the server: on a server of its own.</summary>
    [Collection("Addin")]
    public class ProtectionMapEditTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public ProtectionMapEditTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void ProtectionMapSavesAnEditedRule()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                DataCommandTests.InsertTable(s);
                string closed = DataCommandTests.Find(s, "Jan 2026", "Product Sales", "Boston");
                s.Select(closed);
                Assert.True(DataCommandTests.At(s, closed).table.isProtectedCell(DataCommandTests.At(s, closed).vc));
                s.Press("SLN.Data.EditProtectionMap", "FMSMenuItemRMBEditProtectionMap", d =>
                {
                    d.Controls.Find("lvProtectionRules", true).OfType<ListView>().Single().Items[0].Selected = true;
                    // The rule's members open in the member panel: it is made an allowing rule there.
                    Timer done = new Timer { Interval = 100 };
                    // Each tick looks for the visible member panel that the edit click opens,
                    // switches the rule to allowing, and presses Done.
                    done.Tick += delegate
                    {
                        Form panel = Application.OpenForms.OfType<ProtectionMemberPanel>().FirstOrDefault(f => f.Visible);
                        if (panel != null)
                        {
                            done.Stop();
                            panel.Controls.Find("rbUnprotectAllow", true).OfType<RadioButton>().Single().Checked = true;
                            panel.Controls.Find("btnDone", true).OfType<Button>().Single().PerformClick();
                            // OK is queued with BeginInvoke so it runs after Done's handling
                            // finishes, not inside the timer tick.
                            d.BeginInvoke((Action)(() => d.Controls.Find("btnOK", true).OfType<Button>().Single().PerformClick()));
                        }
                    };
                    // The timer starts before the edit click so that the panel can be answered
                    // while that click is still under way.
                    done.Start();
                    d.Controls.Find("btnEditRule", true).OfType<Button>().Single().PerformClick();
                });
                // Once edited into an allowing rule, it no longer protects the January Boston
                // cell.
                Assert.False(DataCommandTests.At(s, closed).table.isProtectedCell(DataCommandTests.At(s, closed).vc));
            }
        }
    }
}
