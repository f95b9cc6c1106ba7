using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>The Analytics commands through the controller, on a PLAN2026 table.</summary>
    [Collection("Addin")]
    public class AnalyticsCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public AnalyticsCommandTests(AddinFixture f)
        {
            _f = f;
        }

        private static T Control<T>(Form d, string name) where T : Control
        {
            return d.Controls.Find(name, true).OfType<T>().Single(c => c.Visible);
        }

        private static void Next(Form d)
        {
            Control<Button>(d, "next").PerformClick();
        }

        private static void Choose(ComboBox box, string text)
        {
            box.SelectedIndex = box.Items.Cast<object>().Select(box.GetItemText).ToList().IndexOf(text);
        }

        private static void Pick(TreeView tree, string text)
        {
            Func<TreeNodeCollection, IEnumerable<TreeNode>> all = null;
            all = nodes => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
            TreeNode node = all(tree.Nodes).First(n => n.Text == text);
            if (tree.CheckBoxes)
            {
                node.Checked = true;
            }
            tree.SelectedNode = node;
        }

        /// <summary>
        /// Forecast, from the press to the values written: the wizard (the cube's periods from the
        /// server) forecasts Denver's product sales for April to June from their history in amounts,
        /// and the server writes the trend into headcount, which the table shows after a refresh.
        /// </summary>
        [Fact]
        public void ForecastWritesTheTrendOfTheHistoryForward()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.InsertTable("B2", false, null, "ORG=DENVER", "MEASURE=HEADCOUNT");
                s.Select(DataCommandTests.Find(s, "Feb 2026", "Product Sales"));
                s.Press("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties", d =>
                {
                    Control<CheckBox>(d, "cbEnterNonTimeParents").Checked = true;
                    Func<Control, IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
                    all(d).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                });
                s.Press("SLN.Analytics.Forecast", "FMSMenuItemForecast", d =>
                {
                    Next(d);
                    Choose(Control<ComboBox>(d, "cbStartMember"), "Apr 2026");
                    Choose(Control<ComboBox>(d, "cbFinalMember"), "Jun 2026");
                    Next(d);
                    Choose(Control<ComboBox>(d, "cbForecastMember"), "Headcount");
                    Next(d);
                    Pick(Control<TreeView>(d, "_tvAvail"), "Product Sales");
                    Control<Button>(d, "_btForecastVarsAdd").PerformClick();
                    Next(d);
                    Pick(Control<TreeView>(d, "treeViewSrc"), "Denver");
                    Next(d);
                    Pick(Control<TreeView>(d, "treeViewSrc"), "Form Input");
                    Next(d);
                    Control<Button>(d, "finish").PerformClick();
                });
                string april = DataCommandTests.Find(s, "Apr 2026", "Product Sales");
                Stopwatch wait = Stopwatch.StartNew();
                while (Convert.ToDouble(((Excel.Range)s.Cell(april)).Value2 ?? 0.0) == 0 && wait.Elapsed.TotalSeconds < 20)
                {
                    Application.DoEvents();
                    s.Press("SLN.View.Refresh", null);
                }
                // History: 8000 in January, 8200 in February; the line goes on by 200 a month.
                Assert.Equal(new[] { 8600.0, 8800.0, 9000.0 }, new[] { "Apr 2026", "May 2026", "Jun 2026" }
                    .Select(m => Convert.ToDouble(((Excel.Range)s.Cell(DataCommandTests.Find(s, m, "Product Sales"))).Value2)).ToArray());
                // The wizard's progress window is closed once its steps are shown.
                Assert.Empty(Application.OpenForms.Cast<Form>().Where(f => f.Visible));
            }
        }

        /// <summary>
        /// Op Risk, from the press to the run's result: the server's VOLATILITY over Boston's salaries in
        /// Q1 (the input combination) is written at its travel in March (the output one), which the table
        /// shows after a refresh as the standard deviation of the salaries it shows.
        /// </summary>
        [Fact]
        public void OpRiskWritesTheVolatilityOfTheInputAtTheOutput()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.InsertTable("B2", false, null, "ORG=BOSTON", "ACCOUNT=EXP", "TIME=2026Q1");
                s.Select(DataCommandTests.Find(s, "Feb 2026", "Salaries"));
                s.Press("SLN.Analytics.OpRisk", "FMSMenuItemOpRisk", d =>
                {
                    Control<ListView>(d, "lvSTP").Items[0].Selected = true;
                    Next(d);
                    // Each combination's account, analysis and time member, listed by its tree's Add button.
                    string[] trees = { "Acct", "Anal", "Time" };
                    foreach (string[] members in new[] { new[] { "Salaries", "Amount", "Q1 2026" }, new[] { "Travel", "Amount", "Mar 2026" } })
                    {
                        for (int i = 0; i < trees.Length; i++)
                        {
                            Pick(Control<TreeView>(d, "_tvAvail" + trees[i]), members[i]);
                            Control<Button>(d, "_bt" + trees[i] + "VarsAdd").PerformClick();
                        }
                        Next(d);
                    }
                    // By Boston, sliced at Periodic and Form Input.
                    foreach (string member in new[] { "Boston", "Periodic", "Form Input" })
                    {
                        Pick(Control<TreeView>(d, "treeViewSrc"), member);
                        Next(d);
                    }
                    Control<Button>(d, "finish").PerformClick();
                });
                s.Press("SLN.View.Refresh", null);
                Func<string, string, double> value = (month, account) => Convert.ToDouble(((Excel.Range)s.Cell(DataCommandTests.Find(s, month, account))).Value2);
                double[] salaries = new[] { "Jan 2026", "Feb 2026", "Mar 2026" }.Select(m => value(m, "Salaries")).ToArray();
                Assert.Equal(Math.Round(Math.Sqrt(salaries.Sum(v => (v - salaries.Average()) * (v - salaries.Average())) / salaries.Length), 2),
                    value("Mar 2026", "Travel"));
            }
        }
    }
}
