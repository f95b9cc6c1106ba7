using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using OlapTable = Com.Garretra.Quasator.OfficeIntegration.View.OlapTable;
using SupplementalTable = Com.Garretra.Quasator.OfficeIntegration.View.SupplementalTable;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The Details commands of a supplemental schedule through the controller: a value typed into a
    /// detail line saved to the source table's total, Delete, Edit, Copy and Paste Detail Values.
    /// </summary>
    [Collection("Addin")]
    public class SupplementalCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public SupplementalCommandTests(AddinFixture f)
        {
            _f = f;
        }

        private static IEnumerable<Control> all(Control c)
        {
            return FileCommandTests.all(c);
        }

        private static Excel.Range find(ControllerSession s, string text)
        {
            return ViewCommandTests.Find(s, text);
        }

        /// <summary>
        /// A BUDGET2026 data entry table of Boston at B2 with a supplemental schedule on the account's
        /// row (the built-in provider, accounts as details, the time leaves as measures) and one detail
        /// line, Pat. The server keeps an account's lines for its run, so each test takes its own account.
        /// </summary>
        private static ControllerSession schedule(AddinFixture f, string account)
        {
            ControllerSession s = new ControllerSession(f);
            s.InsertTable("B2", false, "BUDGET2026", "ORG=BOSTON");
            s.Host.Excel.Goto(at(s, account, "Jan 2026"), false);
            s.Press("SLN.Edit.InsertSuppSchedule", "FMSMenuItemInsertSupplementalTable", FileCommandTests.timeLeavesAsMeasures);
            s.Host.Excel.Goto(find(s, "There are no detail members."), false);
            newLine(s, "Pat");
            return s;
        }

        /// <summary>Details › New at the active cell, the prompts answered with the name (and a description).</summary>
        private static void newLine(ControllerSession s, string name)
        {
            s.Press("SLN.Supplemental.New", "FMSMenuItemRMBNew", prompts =>
            {
                TextBox[] boxes = all(prompts).OfType<TextBox>().ToArray();
                boxes[0].Text = name;
                boxes[1].Text = "Planner";
                prompts.AcceptButton.PerformClick();
            });
        }

        /// <summary>Clicks the button showing the text (a message box's Yes).</summary>
        private static void press(Form f, string text)
        {
            all(f).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        /// <summary>The cell of the given row's text under the given column's text (the first found: the source table's months).</summary>
        private static Excel.Range at(ControllerSession s, string row, string column)
        {
            return (Excel.Range)s.Sheet.Cells[find(s, row).Row, find(s, column).Column];
        }

        /// <summary>A detail line's value in the schedule's nth month (its columns are Jan..Jun 2026).</summary>
        private static Excel.Range month(ControllerSession s, string line, int n)
        {
            Excel.Range name = find(s, line);
            return (Excel.Range)s.Sheet.Cells[name.Row, name.Column + n];
        }

        /// <summary>
        /// A value typed into Pat's January reaches the supplemental data (only that month), and
        /// Details › Save writes the schedule's totals to the source table: Salaries in January
        /// becomes the schedule's total.
        /// </summary>
        [Fact]
        public void TypedDetailValueIsSavedAsTheSourceTotal()
        {
            using (ControllerSession s = schedule(_f, "Salaries"))
            {
                Excel.Range salaries = at(s, "Salaries", "Jan 2026");
                Assert.Equal(9500.0, salaries.Value2);
                month(s, "Pat", 1).Value2 = 500.0;
                Assert.Equal(500.0, month(s, "Pat", 1).Value2);
                Assert.Equal(0.0, month(s, "Pat", 2).Value2);
                s.Press("SLN.Supplemental.SaveSuppData", "FMSMenuItemSaveSupplementalTable");
                Assert.Equal(500.0, at(s, "Salaries", "Jan 2026").Value2);
            }
        }

        /// <summary>
        /// On the wizard's measure members step, Up pressed again on the month it moved to the top
        /// and Down pressed again on the one it moved to the bottom leave them there: every month stays.
        /// </summary>
        [Fact]
        public void UpAtTheTopAndDownAtTheBottomKeepEveryMeasureMember()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.InsertTable("B2", false, "BUDGET2026", "ORG=BOSTON");
                s.Host.Excel.Goto(at(s, "Product Sales", "Jan 2026"), false);
                string[] order = null;
                s.Press("SLN.Edit.InsertSuppSchedule", "FMSMenuItemInsertSupplementalTable", wizard =>
                {
                    Func<string, Button> button = name => all(wizard).OfType<Button>().First(b => b.Name == name);
                    ListView members;
                    while ((members = all(wizard).OfType<ListView>().FirstOrDefault(l => l.Name == "lvMembers" && l.Visible)) == null)
                    {
                        button("next").PerformClick();
                    }
                    TreeViewMS.TreeViewMS offered = all(wizard).OfType<TreeViewMS.TreeViewMS>().First(t => t.Visible);
                    offered.SelectedNodes = new System.Collections.ArrayList(offered.Nodes.Cast<TreeNode>().Where(n => !n.Text.EndsWith(" fm")).ToList());
                    button("btnAdd").PerformClick();
                    members.Items[1].Selected = true;
                    button("btnUp").PerformClick();
                    button("btnUp").PerformClick();
                    members.Items[0].Selected = false;
                    members.Items[members.Items.Count - 2].Selected = true;
                    button("btnDown").PerformClick();
                    button("btnDown").PerformClick();
                    order = members.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    while (!button("finish").Enabled)
                    {
                        button("next").PerformClick();
                    }
                    button("finish").PerformClick();
                });
                Assert.Equal(new[] { "Feb 2026", "Jan 2026", "Mar 2026", "Apr 2026", "Jun 2026", "May 2026" }, order);
            }
        }

        /// <summary>Details › Delete removes a line not yet saved, once confirmed; the schedule has no lines again.</summary>
        [Fact]
        public void DeleteRemovesANewDetailLine()
        {
            using (ControllerSession s = schedule(_f, "Travel"))
            {
                s.Host.Excel.Goto(find(s, "Pat"), false);
                Assert.True(s.Enabled("SLN.Supplemental.Delete", "FMSMenuItemRMBDelete"));
                s.Press("SLN.Supplemental.Delete", "FMSMenuItemRMBDelete", box => press(box, "Yes"));
                Assert.Null(find(s, "Pat"));
                Assert.NotNull(find(s, "There are no detail members."));
            }
        }

        /// <summary>Details › Edit renames the line through its dialog; the provider keeps the new name.</summary>
        [Fact]
        public void EditRenamesTheDetailLine()
        {
            using (ControllerSession s = schedule(_f, "Rent"))
            {
                s.Host.Excel.Goto(find(s, "Pat"), false);
                s.Press("SLN.Supplemental.Edit", "FMSMenuItemRMBSuppEdit", dialog =>
                {
                    dialog.Controls.Find("txtName", true)[0].Text = "Pat Lee";
                    dialog.AcceptButton.PerformClick();
                });
                Assert.Null(find(s, "Pat"));
                Assert.NotNull(find(s, "Pat Lee"));
            }
        }

        /// <summary>
        /// Copy Detail Values copies Pat's line with its values; Paste Detail Values writes them into
        /// a new line, Lee (only Paste's own write: Lee's other months stay 0).
        /// </summary>
        [Fact]
        public void CopiedDetailValuesArePastedIntoAnotherLine()
        {
            using (ControllerSession s = schedule(_f, "Service Revenue"))
            {
                month(s, "Pat", 1).Value2 = 500.0;
                Excel.Range pat = find(s, "Pat");
                s.Host.Excel.Goto(pat, false);
                Assert.False(s.Enabled("SLN.Supplemental.PasteDetailValues", "FMSMenuItemRMBSuppPaste"));
                s.Press("SLN.Supplemental.CopyDetailValues", "FMSMenuItemRMBSuppCopy");
                Excel.Range copy = (Excel.Range)s.Sheet.Cells[pat.Row + 1, pat.Column];
                Assert.Equal("Pat", copy.Value2);
                Assert.Equal(500.0, ((Excel.Range)s.Sheet.Cells[copy.Row, copy.Column + 1]).Value2);

                newLine(s, "Lee");
                s.Host.Excel.Goto(find(s, "Lee"), false);
                s.Press("SLN.Supplemental.PasteDetailValues", "FMSMenuItemRMBSuppPaste");
                Assert.Equal(500.0, month(s, "Lee", 1).Value2);
                Assert.Equal(0.0, month(s, "Lee", 2).Value2);
            }
        }
    }
}
