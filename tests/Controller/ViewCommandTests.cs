/*
 * Drives the view, member and property commands on one data entry table. Table inserts it at B2
 * through the ribbon, and At makes a header the active cell by its label. A command is then
 * pressed by id and tag, and any dialog it opens is filled in through the callback with Enter and
 * Click before the test checks the sheet. Sheet checks go by label through Find, so a null result
 * means a member is gone; that holds only while the table fits inside the block Find scans. Two
 * tests also listen on the table's ViewDependencyAttributeChange event to see what a command
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    [Collection("Addin")]
    public class ViewCommandTests : IClassFixture<PlanningServerFixture>
    {
        /// <summary>
        /// Shared add-in fixture that each test opens its session on.
        /// </summary>
        private readonly AddinFixture _f;

        public ViewCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>The cell showing the text, or null.</summary>
        internal static Excel.Range Find(ControllerSession s, string text)
        {
            // Scans rows 1 to 40 and columns A to T row by row. The first match in that order
            // wins, and a label outside the block reads as absent.
            for (int r = 1; r <= 40; r++)
            {
                for (int c = 1; c <= 20; c++)
                {
                    Excel.Range cell = new Excel.Range(s.Sheet, r, c, 1, 1);
                    // The static Equals copes with the null Value2 of an empty cell, and a cell
                    // holding a number never equals the text.
                    if (Equals(cell.Value2, text))
                    {
                        return cell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search that tests a node before its children. It returns the first node
        /// whose text matches, or null when no node in the tree does.
        /// </summary>
        private static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode n in nodes)
            {
                TreeNode found = n.Text == text ? n : Find(n.Nodes, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A data entry table of PLAN2026 inserted at B2: accounts down, time across, five slicers above.</summary>
        private static ControllerSession Table(AddinFixture f)
        {
            ControllerSession s = new ControllerSession(f);
            // The insert command acts on the selected cell, so B2 becomes the table's anchor.
            s.Select("B2");
            s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable");
            // The caller owns the returned session and disposes it with using.
            return s;
        }

        private static void At(ControllerSession s, string text)
        {
            // Commands act on the active cell, so this moves it to the cell showing the label,
            // without scrolling.
            s.Host.Excel.Goto(Find(s, text), false);
        }

        private static Table TableAt(ControllerSession s, string text)
        {
            // Maps the labelled cell to its table through the controller.
            return s.Controller.locate(Find(s, text)).table;
        }

        /// <summary>Types into a text box of the dialog as a user does: focus in, text, focus out.</summary>
        internal static void Enter(Form f, string box, string text)
        {
            // A dialog may hold several boxes under one name, so only the visible one is typed
            // into; First throws if none is visible.
            TextBox tb = (TextBox)f.Controls.Find(box, true).First(c => c.Visible);
            tb.Focus();
            tb.Text = text;
            // Moving focus to the control named next is the focus-out step; the indexer throws if
            // the dialog has no such control.
            f.Controls.Find("next", true)[0].Focus();
        }

        /// <summary>
        /// PerformClick raises the button's Click as a user's click would; the first control with
        /// that name is used.
        /// </summary>
        private static void Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
        }

        [Fact]
        public void DrillDownShowsTheChildrenAndSelectsTheFirstOneAndDrillUpBringsBackTheParent()
        {
            using (ControllerSession s = Table(_f))
            {
                // Revenue's children replace it and its siblings, and its first child becomes the
                // active cell.
                At(s, "Revenue");
                s.Press("SLN.NavigateMenu.DrillDown", "FMSMenuItemDrillDown");
                Assert.NotNull(Find(s, "Product Sales"));
                Assert.Null(Find(s, "Net Income"));
                Assert.Null(Find(s, "Expenses"));
                // Comparing addresses shows the selection moved to the first child's header.
                Assert.Equal(Find(s, "Revenue(virtual child)").Address, s.Host.Excel.ActiveCell.Address);

                At(s, "Product Sales");
                // Drilling up from a child restores its parent together with the parent's siblings
                // and drops the children.
                s.Press("SLN.NavigateMenu.DrillUp", "FMSMenuItemDrillUp");
                Assert.NotNull(Find(s, "Revenue"));
                Assert.NotNull(Find(s, "Expenses"));
                Assert.Null(Find(s, "Product Sales"));
            }
        }

        [Fact]
        public void CollapseRemovesTheDescendantsExpandAddsTheChildrenAndExpandAllEveryLevel()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Net Income");
                // Collapse on the top member removes everything beneath it.
                s.Press("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse");
                Assert.Null(Find(s, "Revenue"));
                // At is called again before each press, so each command acts on Net Income's cell
                // as the redrawn table shows it.
                At(s, "Net Income");
                // Expand adds one level only: Revenue comes back, but not its own child Product
                // Sales.
                s.Press("SLN.NavigateMenu.Expand", "FMSMenuItemExpand");
                Assert.NotNull(Find(s, "Revenue"));
                Assert.Null(Find(s, "Product Sales"));
                At(s, "Net Income");
                s.Press("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse");
                At(s, "Net Income");
                // Expand All restores every level, down to Product Sales.
                s.Press("SLN.NavigateMenu.ExpandAll", "FMSMenuItemExpandAll");
                Assert.NotNull(Find(s, "Product Sales"));
            }
        }

        [Fact]
        public void PivotPutsTheRowsOnTheColumns()
        {
            using (ControllerSession s = Table(_f))
            {
                // Both header positions are noted before the pivot so they can be compared
                // afterwards.
                Excel.Range rowHeader = Find(s, "Net Income"), columnHeader = Find(s, "FY 2026");
                At(s, "Net Income");
                s.Press("SLN.View.Pivot", "FMSMenuItemRMBPivot");
                // The row header's old column now holds the column header, and the column header's
                // old row holds the row header: rows and columns have swapped.
                Assert.Equal(rowHeader.Column, Find(s, "FY 2026").Column);
                Assert.Equal(columnHeader.Row, Find(s, "Net Income").Row);
            }
        }

        [Fact]
        public void MemberCombinationsFiltersARowOutAndFiltersBringsItBack()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Travel");
                // Filtering at Travel drops that member's row.
                s.Press("SLN.Filter.MemberCombinations", "FMSMenuItemRMBTableFilterMembers");
                Assert.Null(Find(s, "Travel"));
                At(s, "Rent");
                // Filters, pressed on another row header, restores the filtered-out row.
                s.Press("SLN.Filter.Filters", "FMSMenuItemRMBTableUnfilterMembers");
                Assert.NotNull(Find(s, "Travel"));
            }
        }

        [Fact]
        public void HideMemberHidesItsRow()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Travel");
                // Hiding removes only Travel; its sibling Rent stays.
                s.Press("SLN.Members.HideMembers", "FMSMenuItemHideMember");
                Assert.Null(Find(s, "Travel"));
                Assert.NotNull(Find(s, "Rent"));
            }
        }

        [Fact]
        public void ShowMembersShowsTheMembersPickedInThePanel()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Net Income");
                s.Press("SLN.Members.ShowMembers", "FMSMenuItemRMBTableShowMembers", f =>
                {
                    // Clears every member, ticks only Expenses and accepts, so the table shows
                    // just that member.
                    Click(f, "btnClearAll");
                    TreeView members = (TreeView)f.Controls.Find("treeViewSrc", true)[0];
                    members.ExpandAll();
                    Find(members.Nodes, "Expenses").Checked = true;
                    f.AcceptButton.PerformClick();
                });
                // The ticked member appears, and the members shown before are gone.
                Assert.NotNull(Find(s, "Expenses"));
                Assert.Null(Find(s, "Net Income"));
                Assert.Null(Find(s, "Revenue"));
            }
        }

        [Fact]
        public void CalculatedMemberMarginIsARowWithTheFormulaOverItsMembersCells()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Revenue");
                s.Press("SLN.Members.CalculatedMembers", "FMSMenuItemRMBTableShowCalulatedMembers", f =>
                {
                    // Two Next clicks move past the wizard's first pages to the code and name
                    // boxes.
                    Click(f, "next");
                    Click(f, "next");
                    Enter(f, "_tbCode", "MARGIN");
                    Enter(f, "_tbName", "Margin");
                    Click(f, "next");
                    // The formula names members by code; the asserts below tie SALES to the
                    // Product Sales row and EXP to the Expenses row.
                    Enter(f, "_tbFormula", "=Member(\"SALES\")-Member(\"EXP\")");
                    Click(f, "finish");
                });
                Excel.Range margin = Find(s, "Margin"), sales = Find(s, "Product Sales"), expenses = Find(s, "Expenses");
                Assert.NotNull(margin);
                // The calculated row gets a live Excel formula in each data column over the named
                // members' rows. With Product Sales on row 9 and Expenses on row 12, column C
                // would read =C9-C12.
                Assert.Equal("=C" + sales.Row + "-C" + expenses.Row, new Excel.Range(s.Sheet, margin.Row, 3, 1, 1).Formula);
                Assert.Equal("=E" + sales.Row + "-E" + expenses.Row, new Excel.Range(s.Sheet, margin.Row, 5, 1, 1).Formula);
            }
        }

        [Fact]
        public void AFormulaNamingNoMemberIsRefusedAndTheWizardStaysOpen()
        {
            using (ControllerSession s = Table(_f))
            {
                // COSTS names no member, so Finish is expected to raise a message.
                bool refused = false, stayedOpen = false;
                At(s, "Revenue");
                s.Press("SLN.Members.CalculatedMembers", "FMSMenuItemRMBTableShowCalulatedMembers", f =>
                {
                    Click(f, "next");
                    Click(f, "next");
                    Enter(f, "_tbCode", "MARGIN");
                    Click(f, "next");
                    Enter(f, "_tbFormula", "=Member(\"SALES\")-Member(\"COSTS\")");
                    // A Windows Forms timer ticks on the UI thread while the message box runs its
                    // own loop, so it can close the box that would otherwise block Click.
                    using (Timer closer = new Timer { Interval = 100 })
                    {
                        closer.Tick += delegate
                        {
                            // Any visible form other than the wizard is taken as the refusal
                            // message.
                            Form message = Application.OpenForms.Cast<Form>().LastOrDefault(m => m != f && m.Visible);
                            if (message != null)
                            {
                                // Stops the timer first so a later tick can't close another form.
                                closer.Stop();
                                refused = true;
                                message.Close();
                            }
                        };
                        closer.Start();
                        Click(f, "finish");
                    }
                    // Read right after the refusal: the wizard must still be showing.
                    stayedOpen = f.Visible;
                    // A corrected formula on the same wizard then finishes normally.
                    Enter(f, "_tbFormula", "=Member(\"SALES\")-Member(\"EXP\")");
                    Click(f, "finish");
                });
                Assert.True(refused);
                Assert.True(stayedOpen);
                // No name was entered this time, so the new row is found by its code.
                Excel.Range margin = Find(s, "MARGIN"), sales = Find(s, "Product Sales"), expenses = Find(s, "Expenses");
                Assert.Equal("=C" + sales.Row + "-C" + expenses.Row, new Excel.Range(s.Sheet, margin.Row, 3, 1, 1).Formula);
            }
        }

        [Fact]
        public void FormatMembersPutsTheMembersHeaderAndRowInTheStyle()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Travel");
                s.Press("SLN.Members.FormatMembers", "FMSMenuItemRMBTableFormatMembers", f =>
                {
                    // Several trees share the name; the one that has members is taken.
                    TreeView members = f.Controls.Find("treeViewSrc", true).Cast<TreeView>().First(t => t.Nodes.Count > 0);
                    // The style box sits in the container three levels above the tree.
                    ComboBox styles = (ComboBox)members.Parent.Parent.Parent.Controls.Find("_dataComboBox", true)[0];
                    styles.SelectedIndex = styles.FindStringExact("Good");
                    members.ExpandAll();
                    // Travel is both selected and ticked before OK is clicked.
                    members.SelectedNode = Find(members.Nodes, "Travel");
                    members.SelectedNode.Checked = true;
                    Click(f, "btnOK");
                });
                Excel.Range travel = Find(s, "Travel"), rent = Find(s, "Rent");
                Assert.Equal("Good", ((Excel.Style)travel.Style).Name);
                // Three columns right of the header is one of Travel's data cells, and it takes
                // the style too; Rent's cell at the same offset stays Normal.
                Assert.Equal("Good", ((Excel.Style)new Excel.Range(s.Sheet, travel.Row, travel.Column + 3, 1, 1).Style).Name);
                Assert.Equal("Normal", ((Excel.Style)new Excel.Range(s.Sheet, rent.Row, rent.Column + 3, 1, 1).Style).Name);
            }
        }

        [Fact]
        public void MemberLabelsWritesTheCheckedNamesDownFromTheActiveCell()
        {
            using (ControllerSession s = Table(_f))
            {
                // Member Labels acts on the active cell, which here lies below the table.
                s.Select("A22");
                s.Press("SLN.Edit.MemberLabels", "FMSMenuItemMemberBrowser", f =>
                {
                    MemberBrowser browser = (MemberBrowser)f;
                    // The browser's title names the sheet and the target cell.
                    Assert.Equal("Member Labels: Sheet1!A22", browser.Text);
                    foreach (string name in new[] { "Product Sales", "Service Revenue", "Salaries" })
                    {
                        Find(browser.memberTree.Nodes, name).Checked = true;
                    }
                    // Post writes the ticked names; Cancel then closes the browser.
                    browser.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().First(b => b.Text == "Post").PerformClick();
                    f.CancelButton.PerformClick();
                });
                // The names go down one per row, starting at A22.
                Assert.Equal("Product Sales", s.Cell("A22").Value2);
                Assert.Equal("Service Revenue", s.Cell("A23").Value2);
                Assert.Equal("Salaries", s.Cell("A24").Value2);
            }
        }

        [Fact]
        public void TablePropertiesAppliesTheDataEntryPageAndTellsTheListeners()
        {
            using (ControllerSession s = Table(_f))
            {
                Table t = TableAt(s, "Revenue");
                List<string> told = new List<string>();
                // Collects only the properties-changed events, keeping the view name each one
                // carries.
                t.ViewDependencyAttributeChange += (sender, e) => { if (e is ViewPropertiesChangedEventArgs) told.Add(((ViewPropertiesChangedEventArgs)e).ViewName); };
                At(s, "Revenue");
                s.Press("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties", f =>
                {
                    ((CheckBox)f.Controls.Find("cbEnterNonTimeParents", true)[0]).Checked = true;
                    // Accepting applies the page with the non-time parents box ticked.
                    f.AcceptButton.PerformClick();
                });
                // The flag is set on both the table and its query, so roll-ups become writable.
                Assert.True(t.nonTimeRollUpWritable);
                Assert.True(t.getQuery().rollUpsAreWritable);
                // Exactly one event is raised, and it names this table.
                Assert.Equal(new[] { t.name }, told);
            }
        }

        /// <summary>
        /// Auto allocate on the data entry page of a BUDGET2026 table (the page lists the cube's
        /// analysis members) is saved with the source member parents are entered at, and enables
        /// Allocation Weighting and Reallocate Table.
        /// </summary>
        [Fact]
        public void TablePropertiesSavesAutomaticAllocation()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                // A BUDGET2026 table that fixes only ORG.
                s.InsertTable("B2", false, "BUDGET2026", "ORG=BOSTON");
                Table t = TableAt(s, "Revenue");
                At(s, "Revenue");
                s.Press("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties", f =>
                {
                    ((CheckBox)f.Controls.Find("cbAutoAllocate", true)[0]).Checked = true;
                    // Accepts the page with Auto allocate ticked.
                    f.AcceptButton.PerformClick();
                });
                Assert.True(t.automaticAllocationEnabled());
                // The saved allocation keeps the SOURCE dimension's Total member, written here as
                // DIM:CODE.
                Assert.Equal(new[] { "SOURCE:Total" }, t.automaticAllocation.specifiedMembers.Select(m => m.dimTypeCode + ":" + m.memberCode));
                // Both allocation commands become enabled once automatic allocation is on.
                Assert.True(s.Enabled("SLN.Edit.AllocationWeighting", "FMSMenuItemRMBTableAllocWeighting"));
                Assert.True(s.Enabled("SLN.Edit.ReallocateTable", "FMSMenuItemRMBTableRealloc"));
            }
        }

        [Fact]
        public void PivotTellsTheListenersThatTheRowAndColumnDimensionsMoved()
        {
            using (ControllerSession s = Table(_f))
            {
                Table t = TableAt(s, "Revenue");
                List<ViewPivotOperationEventArgs> told = new List<ViewPivotOperationEventArgs>();
                // Collects only pivot events.
                t.ViewDependencyAttributeChange += (sender, e) => { if (e is ViewPivotOperationEventArgs) told.Add((ViewPivotOperationEventArgs)e); };
                At(s, "Revenue");
                s.Press("SLN.View.Pivot", "FMSMenuItemRMBPivot");
                // One pivot raises exactly one event.
                Assert.Single(told);
                // Sorted because the list's order isn't checked; the account and time dimensions
                // are the ones that moved.
                Assert.Equal(new[] { "ACCOUNT", "TIME" }, told[0].dimTypeCodesMovedOnOffRowsColsList.OrderBy(c => c));
                // The pivot links or unlinks no slicer.
                Assert.Empty(told[0].ssToBeLinkedOrUnlinkedList);
            }
        }

        /// <summary>
        /// Each command's check at a header cell (the member named), a data cell and a slicer cell
        /// of the table: navigation and member commands need a header, table-wide ones any cell,
        /// and member labels a cell in no table.
        /// </summary>
        [Theory]
        [InlineData("SLN.NavigateMenu.DrillDown", "FMSMenuItemDrillDown", "Revenue", true, false, false)]
        [InlineData("SLN.NavigateMenu.DrillUp", "FMSMenuItemDrillUp", "Travel", true, false, false)]
        [InlineData("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse", "Revenue", true, false, false)]
        [InlineData("SLN.Members.HideMembers", "FMSMenuItemHideMember", "Travel", true, false, false)]
        [InlineData("SLN.Filter.MemberCombinations", "FMSMenuItemRMBTableFilterMembers", "Travel", true, false, false)]
        [InlineData("SLN.Members.ShowMembers", "FMSMenuItemRMBTableShowMembers", "Revenue", true, false, true)]
        [InlineData("SLN.Members.FormatMembers", "FMSMenuItemRMBTableFormatMembers", "Revenue", true, false, true)]
        [InlineData("SLN.View.Pivot", "FMSMenuItemRMBPivot", "Revenue", true, true, true)]
        [InlineData("SLN.Members.CalculatedMembers", "FMSMenuItemRMBTableShowCalulatedMembers", "Revenue", true, true, true)]
        [InlineData("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties", "Revenue", true, true, true)]
        [InlineData("SLN.Edit.MemberLabels", "FMSMenuItemMemberBrowser", "Revenue", false, false, false)]
        public void EachCommandIsEnabledOnTheCellsItActsOn(string id, string tag, string header, bool onHeader, bool onData, bool onSlicer)
        {
            using (ControllerSession s = Table(_f))
            {
                // First check: at the member's header cell.
                At(s, header);
                Assert.Equal(onHeader, s.Enabled(id, tag));
                Excel.Range sales = Find(s, "Product Sales");
                // Second check: the data cell just right of the Product Sales header.
                s.Host.Excel.Goto(new Excel.Range(s.Sheet, sales.Row, sales.Column + 1, 1, 1), false);
                Assert.Equal(onData, s.Enabled(id, tag));
                // Third check: Corporate, a slicer cell above the table.
                At(s, "Corporate");
                Assert.Equal(onSlicer, s.Enabled(id, tag));
            }
        }
    }
}
