using System;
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
        private readonly AddinFixture _f;

        public ViewCommandTests(AddinFixture f)
        {
            _f = f;
        }

        internal static void Dump(ControllerSession s)
        {
            for (int r = 1; r <= 25; r++)
            {
                string line = r + ":";
                for (int c = 1; c <= 10; c++)
                {
                    object v = new Excel.Range(s.Sheet, r, c, 1, 1).Value2;
                    line += "\t" + (v == null ? "" : v.ToString());
                }
                Console.WriteLine(line);
            }
        }

        /// <summary>The cell showing the text, or null.</summary>
        private static Excel.Range Find(ControllerSession s, string text)
        {
            for (int r = 1; r <= 40; r++)
            {
                for (int c = 1; c <= 20; c++)
                {
                    Excel.Range cell = new Excel.Range(s.Sheet, r, c, 1, 1);
                    if (Equals(cell.Value2, text))
                    {
                        return cell;
                    }
                }
            }
            return null;
        }

        private static ControllerSession Table(AddinFixture f)
        {
            ControllerSession s = new ControllerSession(f);
            s.Select("B2");
            s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable");
            return s;
        }

        private static void At(ControllerSession s, string text)
        {
            s.Host.Excel.Goto(Find(s, text), false);
        }

        [Fact]
        public void DrillDownShowsTheChildrenAndSelectsTheFirstOneAndDrillUpBringsBackTheParent()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Revenue");
                s.Press("SLN.NavigateMenu.DrillDown", "FMSMenuItemDrillDown");
                Assert.NotNull(Find(s, "Product Sales"));
                Assert.Null(Find(s, "Net Income"));
                Assert.Null(Find(s, "Expenses"));
                Assert.Equal(Find(s, "Revenue(virtual child)").Address, s.Host.Excel.ActiveCell.Address);

                At(s, "Product Sales");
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
                s.Press("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse");
                Assert.Null(Find(s, "Revenue"));
                At(s, "Net Income");
                s.Press("SLN.NavigateMenu.Expand", "FMSMenuItemExpand");
                Assert.NotNull(Find(s, "Revenue"));
                Assert.Null(Find(s, "Product Sales"));
                At(s, "Net Income");
                s.Press("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse");
                At(s, "Net Income");
                s.Press("SLN.NavigateMenu.ExpandAll", "FMSMenuItemExpandAll");
                Assert.NotNull(Find(s, "Product Sales"));
            }
        }

        [Fact]
        public void PivotPutsTheRowsOnTheColumns()
        {
            using (ControllerSession s = Table(_f))
            {
                Excel.Range rowHeader = Find(s, "Net Income"), columnHeader = Find(s, "FY 2026");
                At(s, "Net Income");
                s.Press("SLN.View.Pivot", "FMSMenuItemRMBPivot");
                Dump(s);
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
                s.Press("SLN.Filter.MemberCombinations", "FMSMenuItemRMBTableFilterMembers");
                Dump(s);
                Assert.Null(Find(s, "Travel"));
                At(s, "Rent");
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
                s.Press("SLN.Members.HideMembers", "FMSMenuItemHideMember");
                Assert.Null(Find(s, "Travel"));
                Assert.NotNull(Find(s, "Rent"));
            }
        }

        private static void Tree(Control c, string indent)
        {
            Console.WriteLine(indent + c.GetType().Name + " " + c.Name + " '" + c.Text + "' " + c.Visible + (c is TreeView ? " nodes=" + ((TreeView)c).Nodes.Count + " chk=" + ((TreeView)c).CheckBoxes : ""));
            foreach (Control k in c.Controls) Tree(k, indent + "  ");
        }

        [Fact]
        public void ProbeShow()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Net Income");
                s.Press("SLN.Members.ShowMembers", "FMSMenuItemRMBTableShowMembers", f =>
                {
                    Control[] found = f.Controls.Find("btnClearAll", true);
                    ((Button)found[0]).PerformClick();
                    TreeView src = (TreeView)f.Controls.Find("treeViewSrc", true)[0];
                    src.Nodes[0].Expand();
                    foreach (TreeNode n in src.Nodes[0].Nodes) Console.WriteLine("node " + n.Text);
                    src.Nodes[0].Nodes[0].Checked = true;
                    f.AcceptButton.PerformClick();
                    var qh = ((ShowMembersDialog)f).queryHierarchy;
                    Console.WriteLine("qh " + (qh == null ? "null" : (qh.members == null ? "all" : string.Join(",", qh.members.Select(m => m.code + ":" + m.include)))));
                });
                Dump(s);
            }
        }

        /// <summary>Types into a text box of the dialog as a user does: focus in, text, focus out.</summary>
        private static void Enter(Form f, string box, string text)
        {
            TextBox tb = (TextBox)f.Controls.Find(box, true).First(c => c.Visible);
            tb.Focus();
            tb.Text = text;
            f.Controls.Find("next", true)[0].Focus();
        }

        private static void Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
        }

        [Fact]
        public void ProbeCM()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Revenue");
                s.Press("SLN.Members.CalculatedMembers", "FMSMenuItemRMBTableShowCalulatedMembers", f =>
                {
                    Application.DoEvents();
                    Console.WriteLine("step " + ((QUASATORWizards.BaseWizard)f).currentStep.GetType().Name);
                    Click(f, "next");
                    Console.WriteLine("step " + ((QUASATORWizards.BaseWizard)f).currentStep.GetType().Name);
                    Click(f, "next");
                    Console.WriteLine("step " + ((QUASATORWizards.BaseWizard)f).currentStep.GetType().Name);
                    Enter(f, "_tbCode", "MARGIN");
                    Enter(f, "_tbName", "Margin");
                    Click(f, "next");
                    Console.WriteLine("step " + ((QUASATORWizards.BaseWizard)f).currentStep.GetType().Name);
                    Enter(f, "_tbFormula", "=Member(\"SALES\")-Member(\"EXP\")");
                    Click(f, "finish");
                });
                Dump(s);
                Console.WriteLine("formula " + s.Cell("C14").Formula + " " + s.Cell("E14").Formula);
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.Text == text) return n;
                TreeNode found = Find(n.Nodes, text);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void ProbeFM()
        {
            using (ControllerSession s = Table(_f))
            {
                s.Workbook.Styles.Add("Highlight", Type.Missing);
                At(s, "Travel");
                s.Press("SLN.Members.FormatMembers", "FMSMenuItemRMBTableFormatMembers", f =>
                {
                    TreeView src = f.Controls.Find("treeViewSrc", true).Cast<TreeView>().First(t => t.Nodes.Count > 0);
                    ComboBox styles = (ComboBox)src.Parent.Parent.Parent.Controls.Find("_dataComboBox", true)[0];
                    foreach (object o in styles.Items) Console.WriteLine("style " + o);
                    styles.SelectedIndex = styles.FindStringExact("Highlight");
                    src.ExpandAll();
                    TreeNode travel = Find(src.Nodes, "Travel");
                    Console.WriteLine("travel " + travel);
                    src.SelectedNode = travel;
                    travel.Checked = true;
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                });
                Excel.Range t = Find(s, "Travel");
                Console.WriteLine("style " + ((Excel.Style)t.Style).Name + " " + ((Excel.Style)new Excel.Range(s.Sheet, t.Row, t.Column + 2, 1, 1).Style).Name);
            }
        }

        [Fact]
        public void ProbeML()
        {
            using (ControllerSession s = Table(_f))
            {
                s.Select("A22");
                s.Press("SLN.Edit.MemberLabels", "FMSMenuItemMemberBrowser", f =>
                {
                    Console.WriteLine("title " + f.Text);
                    TreeView tv = ((MemberBrowser)f).memberTree;
                    foreach (string n in new[] { "Product Sales", "Service Revenue", "Salaries" }) Find(tv.Nodes, n).Checked = true;
                    Console.WriteLine("names " + string.Join(",", ((MemberBrowser)f).getMemberNames()));
                    ((MemberBrowser)f).Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().First(b => b.Text == "Post").PerformClick();
                    f.CancelButton.PerformClick();
                });
                Dump(s);
                s.Select("C8");
                s.Press("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties", f =>
                {
                    Tree(f, "");
                    if (!(f is TableProperties)) { f.Close(); return; }
                    ((CheckBox)f.Controls.Find("cbEnterNonTimeParents", true)[0]).Checked = true;
                    f.AcceptButton.PerformClick();
                });
                Console.WriteLine("nontime " + s.Controller.locate(s.Cell("C8")).table.nonTimeRollUpWritable);
            }
        }

        [Fact]
        public void ProbeX()
        {
            using (ControllerSession s = Table(_f))
            {
                At(s, "Revenue");
                s.Press("SLN.NavigateMenu.DrillDown", "FMSMenuItemDrillDown");
                Dump(s);
                Console.WriteLine(s.Host.Excel.ActiveCell.Address);
            }
        }
    }
}
