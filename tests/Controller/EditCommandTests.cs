using System;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The Edit and Clear commands through the controller, on a data entry table of PLAN2026 at
    /// B2: one office as the slicer, the accounts on the rows (11 Product Sales, 12 Service
    /// Revenue, 15 Salaries, 16 Travel, 17 Rent), the second quarter (C) and its months (D..F) on
    /// the columns. The planning server keeps what a test writes, so each test writes its own
    /// office and accounts.
    /// </summary>
    [Collection("Addin")]
    public class EditCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public EditCommandTests(AddinFixture f)
        {
            _f = f;
        }

        private static ControllerSession TableSession(AddinFixture f, string office, bool readOnly = false)
        {
            ControllerSession s = new ControllerSession(f);
            Insert(s, "B2", office, readOnly);
            return s;
        }

        private static void Insert(ControllerSession s, string address, string office, bool readOnly = false)
        {
            // TIME=2026Q2 puts the quarter in C and April to June in D..F, with the account labels
            // in B.
            s.InsertTable(address, readOnly, null, "ORG=" + office, "TIME=2026Q2");
        }

        private static double[] Values(ControllerSession s, string address)
        {
            return s.Cell(address).Cast<Excel.Range>().Select(c => Math.Round(Convert.ToDouble(c.Value2), 6)).ToArray();
        }

        /// <summary>Selects the cells and presses Spread, choosing a pattern (and weights) in its dialog.</summary>
        private static void Spread(ControllerSession s, string address, SpreadPattern pattern, string weights = "")
        {
            s.Select(address);
            s.Press("SLN.Edit.Spread", "FMSMenuItemRMBSpread", d =>
            {
                ((ComboBox)d.Controls.Find("pattern", true)[0]).SelectedItem = pattern;
                // For the built-in patterns the weights box is left blank.
                d.Controls.Find("weights", true)[0].Text = weights;
                d.AcceptButton.PerformClick();
            });
        }

        private static void Adjust(ControllerSession s, string address, bool offset, double value, bool proportional = false)
        {
            s.Select(address);
            s.Press("SLN.Edit.AdjustValues", "FMSMenuItemRMBAdjustValues", d =>
            {
                ((RadioButton)d.Controls.Find(offset ? "offset" : "multiplier", true)[0]).Checked = true;
                d.Controls.Find("value", true)[0].Text = value.ToString();
                ((CheckBox)d.Controls.Find("proportional", true)[0]).Checked = proportional;
                d.AcceptButton.PerformClick();
            });
        }

        [Fact]
        public void SpreadSharesTheFirstCellEvenlyOverTheSelectedRow()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Cell("D11").Value2 = 300.0;
                // The 300 typed in the first cell is shared evenly: 300 / 3 = 100 each.
                Spread(s, "D11:F11", SpreadPattern.EVEN);
                Assert.Equal(new[] { 100.0, 100.0, 100.0 }, Values(s, "D11:F11"));
            }
        }

        [Fact]
        public void RepeatSpreadUsesTheLastSpreadsOptionsOnAnotherRow()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Select("D12");
                // Repeat Spread stays disabled until a spread has been made in the session.
                Assert.False(s.Enabled("SLN.Edit.Repeatspread", "FMSMenuItemRMBRepeatSpread"));
                s.Cell("D12").Value2 = 1300.0;
                Spread(s, "D12:F12", SpreadPattern.SP445);
                s.Cell("D15").Value2 = 2600.0;
                s.Select("D15:F15");
                s.Press("SLN.Edit.Repeatspread", "FMSMenuItemRMBRepeatSpread");
                // SP445 reused on 2600 gives 4/13, 4/13 and 5/13: 800, 800, 1000.
                Assert.Equal(new[] { 800.0, 800.0, 1000.0 }, Values(s, "D15:F15"));
            }
        }

        [Fact]
        public void SpreadPatternsWeighTheCells()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Cell("D16").Value2 = 1300.0;
                Spread(s, "D16:F16", SpreadPattern.SP544);
                // SP544 on 1300 gives 5/13, 4/13 and 4/13: 500, 400, 400.
                Assert.Equal(new[] { 500.0, 400.0, 400.0 }, Values(s, "D16:F16"));
                s.Cell("D17").Value2 = 60.0;
                Spread(s, "D17:F17", SpreadPattern.CUSTOM, "1 2 3");
                // Weights 1 2 3 on 60 give 60 / 6 = 10 per unit: 10, 20, 30.
                Assert.Equal(new[] { 10.0, 20.0, 30.0 }, Values(s, "D17:F17"));
            }
        }

        [Fact]
        public void SpreadDialogRefusesCustomWeightsItCannotReadAndStaysOpen()
        {
            using (ControllerSession s = TableSession(_f, "DENVER"))
            {
                s.Cell("D16").Value2 = 90.0;
                s.Select("D16:F16");
                s.Press("SLN.Edit.Spread", "FMSMenuItemRMBSpread", d =>
                {
                    ((ComboBox)d.Controls.Find("pattern", true)[0]).SelectedItem = SpreadPattern.CUSTOM;
                    Action<string> ok = weights =>
                    {
                        d.Controls.Find("weights", true)[0].Text = weights;
                        d.AcceptButton.PerformClick();
                    };
                    // A blank and an unreadable weight list are both refused, and the dialog stays
                    // open after each.
                    ok("");
                    ok("1 two 3");
                    // the dialog is still open: its next OK, once it handles messages again, spreads
                    d.BeginInvoke((Action)(() => ok("1 2 3")));
                });
                // The weights 1:2:3 on 90 give 15, 30, 45.
                Assert.Equal(new[] { 15.0, 30.0, 45.0 }, Values(s, "D16:F16"));
            }
        }

        [Fact]
        public void SpreadIsRefusedFromAnEmptyCellAndDisabledOnAReadOnlyTable()
        {
            using (ControllerSession s = TableSession(_f, "NEWYORK"))
            {
                s.Cell("E11").Value2 = 50.0;
                Spread(s, "D11:F11", SpreadPattern.EVEN);
                // D11 is empty, so nothing is spread: E11 keeps its 50 and the empty cells read as
                // 0.
                Assert.Equal(new[] { 0.0, 50.0, 0.0 }, Values(s, "D11:F11"));
            }
            using (ControllerSession s = TableSession(_f, "DENVER", true))
            {
                s.Select("D11");
                // The cell holds a number, so Spread is disabled because the table is read-only,
                // not because the cell is empty.
                Assert.IsType<double>(s.Cell("D11").Value2);
                Assert.False(s.Enabled("SLN.Edit.Spread", "FMSMenuItemRMBSpread"));
            }
        }

        [Fact]
        public void AdjustValuesRaisesTheSelectedCells()
        {
            using (ControllerSession s = TableSession(_f, "NEWYORK"))
            {
                s.Cell("D12").Value2 = 100.0;
                s.Cell("E12").Value2 = 200.0;
                Adjust(s, "D12:E12", false, 10);
                // A multiplier of 10 gives a 10 percent raise: 100 → 110 and 200 → 220.
                Assert.Equal(new[] { 110.0, 220.0 }, Values(s, "D12:E12"));
            }
        }

        [Fact]
        public void AdjustByAnAmountSharesItOutOrAddsItToEachCell()
        {
            using (ControllerSession s = TableSession(_f, "NEWYORK"))
            {
                s.Cell("D15").Value2 = 100.0;
                s.Cell("E15").Value2 = 300.0;
                Adjust(s, "D15:E15", true, 40, true);
                // A proportional offset of 40 is shared by value, 100:300, so 10 and 30 are added.
                Assert.Equal(new[] { 110.0, 330.0 }, Values(s, "D15:E15"));
                Adjust(s, "D15:E15", true, 5);
                // A plain offset adds the full 5 to each cell.
                Assert.Equal(new[] { 115.0, 335.0 }, Values(s, "D15:E15"));
            }
        }

        [Fact]
        public void UnassignReturnsTheCellsToZero()
        {
            using (ControllerSession s = TableSession(_f, "NEWYORK"))
            {
                s.Cell("D16").Value2 = 300.0;
                s.Cell("E16").Value2 = 200.0;
                s.Select("D16:E16");
                s.Press("SLN.Edit.Unassign", "FMSMenuItemRMBUnassign");
                Assert.Equal(new[] { 0.0, 0.0 }, Values(s, "D16:E16"));
            }
        }

        [Fact]
        public void AttachModificationsSendsTheHeldValues()
        {
            using (ControllerSession s = TableSession(_f, "NEWYORK"))
            {
                s.Launch();
                // The launched form holds the typed April value, and the quarter in C17 stays 0
                // until it is sent.
                s.Cell("D17").Value2 = 300.0;
                Assert.Equal(0.0, s.Cell("C17").Value2);
                s.Select("D17");
                Assert.True(s.Enabled("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications"));
                s.Press("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications");
                // Once sent, the quarter shows the 300, and there is nothing left to attach.
                Assert.Equal(300.0, s.Cell("C17").Value2);
                Assert.False(s.Enabled("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications"));
            }
        }

        [Fact]
        public void ClearModificationsDropsThisTablesHeldValuesAndClearAllDropsEveryTables()
        {
            using (ControllerSession s = TableSession(_f, "DENVER"))
            {
                Insert(s, "H2", "DENVER");
                s.Launch();
                s.Cell("D11").Value2 = 300.0;
                s.Cell("J12").Value2 = 150.0;
                s.Select("D11");
                s.Press("SLN.Clear.Modifications", "FMSMenuItemRMBRemoveModifications");
                // Clear Modifications drops only this table's held value, so D11 returns to 0.
                Assert.Equal(0.0, s.Cell("D11").Value2);
                // the other table's value stays: the refresh after the clear sends it
                Assert.Equal(150.0, s.Cell("J12").Value2);
                s.Cell("K12").Value2 = 70.0;
                Assert.True(s.Enabled("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications"));
                s.Press("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications");
                // J12 was already sent by the refresh, so it stays. Only K12's held 70 is dropped.
                Assert.Equal(new[] { 150.0, 0.0 }, Values(s, "J12:K12"));
                Assert.False(s.Enabled("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications"));
            }
        }

        [Fact]
        public void ReallocateWritesATimeParentAgainOverItsMonths()
        {
            using (ControllerSession s = TableSession(_f, "DENVER"))
            {
                s.Cell("D15").Value2 = 100.0;
                s.Cell("E15").Value2 = 200.0;
                s.Select("D15");
                // Sending 100 and 200 puts 300 on the quarter, since June is 0.
                s.Press("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications");
                Book book = s.Controller.bookOf(s.Workbook).book;
                Table t = book.views.OfType<Table>().First();
                t.timeRollUpInfo = new WritableTimeRollUp { enabled = true, spreadPatternEnum = WritableTimeRollUp.SpreadPattern.SpreadEvenly, analysisMemberCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.SAMEASSELECTED };
                // The table is marked and the book refreshed, so the writable time parent takes
                // effect.
                t.viewNeedsRefresh();
                book.refresh();
                s.Select("C15");
                Assert.True(s.Enabled("SLN.Edit.Reallocate", "FMSMenuItemRMBCellRealloc"));
                s.Press("SLN.Edit.Reallocate", "FMSMenuItemRMBCellRealloc");
                s.Press("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications");
                // The quarter's 300 is spread evenly again: 100 in each month.
                Assert.Equal(new[] { 300.0, 100.0, 100.0, 100.0 }, Values(s, "C15:F15"));
            }
        }

        /// <summary>
        /// Under automatic allocation, Reallocate Table sends each writable parent's value again
        /// (New York's first quarter: revenue, expenses and net income in February and March) and
        /// the server shares it out as before: the table keeps its values.
        /// </summary>
        [Fact]
        public void ReallocateTableSharesTheParentsValuesOutAgain()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.InsertTable("B2", false, null, "ORG=NEWYORK", "TIME=2026Q1");
                Book book = s.Controller.bookOf(s.Workbook).book;
                Table t = book.views.OfType<Table>().First();
                t.automaticAllocation = new AutomaticAllocation { enabled = true };
                // The parents are made writable once automatic allocation is on, before the
                // refresh.
                t.calculateAndSetParentsWritable();
                t.viewNeedsRefresh();
                book.refresh();
                double[] before = Values(s, "C7:F17");
                s.Select("C7");
                Assert.True(s.Enabled("SLN.Edit.ReallocateTable", "FMSMenuItemRMBTableRealloc"));
                s.Press("SLN.Edit.ReallocateTable", "FMSMenuItemRMBTableRealloc");
                book.refresh();
                Assert.Equal(before, Values(s, "C7:F17"));
            }
        }

        private static void AtCell(Form d, string address)
        {
            // The destination cell is typed in the dialog's address box.
            d.Controls.Find("cell", true)[0].Text = address;
            d.AcceptButton.PerformClick();
        }

        [Fact]
        public void CopyAsTablePutsACopyOfTheTableAtTheCellPicked()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Select("D11");
                s.Press("SLN.Edit.CopyAsTable", "FMSMenuItemRMBCopyTable", d => AtCell(d, "B30"));
                Assert.Equal(2, s.Controller.bookOf(s.Workbook).book.views.Length);
                // A copy at B30 shifts the layout by 28 rows: the month header moves from 6 to 34
                // and Product Sales from 11 to 39.
                Assert.Equal("Apr 2026", s.Cell("D34").Value2);
                Assert.Equal("Product Sales", s.Cell("B39").Value2);
                Assert.Equal(s.Cell("C11").Value2, s.Cell("C39").Value2);
            }
        }

        [Fact]
        public void CopyAsCDAWritesTheStyleHeaderAndAFormulaForEachCell()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Select("D11");
                s.Press("SLN.Edit.CopyAsCDA", "FMSMenuItemRMBExportToCDA", d => AtCell(d, "B30"));
                Assert.Equal("Styles", s.Cell("B30").Value2);
                // The style header shifts the copy by 32 rows: the month header lands on 38 and
                // Product Sales on 43.
                Assert.Equal(1.0, s.Cell("D32").Value2);
                Assert.Equal("=CDADesc(\"PLAN2026\", \"TIME\", \"2026M04\")", s.Cell("D38").Formula);
                Assert.Equal("April 2026", s.Cell("D38").Value2);
                Assert.StartsWith("=(CDAGet(\"PLAN2026\", \"ACCOUNT\", \"SALES\"", (string)s.Cell("C43").Formula);
                Assert.Equal(s.Cell("C11").Value2, s.Cell("C43").Value2);
            }
        }

        [Fact]
        public void ConvertToCDARemovesTheTableAndLeavesItsFormulas()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                object sales = s.Cell("C11").Value2, revenue = s.Cell("C10").Value2;
                s.Select("D11");
                s.Press("SLN.Edit.ConvertToCDA", "FMSMenuItemRMBConvertToCDA");
                Assert.Empty(s.Controller.bookOf(s.Workbook).book.views);
                Assert.Equal("Styles", s.Cell("B2").Value2);
                Assert.StartsWith("=CDADesc(", (string)s.Cell("C10").Formula);
                Assert.StartsWith("=(CDAGet(", (string)s.Cell("C15").Formula);
                // Converting in place at B2 pushes the rows down by 4: Product Sales moves from
                // C11 to C15.
                Assert.Equal(sales, s.Cell("C15").Value2);
                // Revenue(virtual child): read as Revenue
                Assert.Equal(revenue, s.Cell("C14").Value2);
            }
        }

        [Fact]
        public void InsertCDATableWritesANewTableAsFormulas()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.Select("B2");
                s.Press("SLN.Edit.InsertCDA", "FMSMenuItemCreateCDATable");
                Assert.Empty(s.Controller.bookOf(s.Workbook).book.views);
                // The dialog's default layout is used, so the year cell is found by its formula
                // rather than by its address.
                Excel.Range year = s.Sheet.UsedRange.Cast<Excel.Range>().First(c => (string)c.Formula == "=CDADesc(\"PLAN2026\", \"TIME\", \"FY2026\")");
                Assert.Equal("Fiscal year 2026", year.Value2);
                Assert.IsType<double>(s.Sheet.UsedRange.Cast<Excel.Range>().First(c => ((string)c.Formula).StartsWith("=(CDAGet(")).Value2);
            }
        }

        [Fact]
        public void CreateChartChartsTheTablesHeadersAndData()
        {
            using (ControllerSession s = TableSession(_f, "BOSTON"))
            {
                s.Select("D11");
                s.Press("SLN.Edit.CreateChart", "FMSMenuItemRMBCreateChart");
                Excel.ChartObject chart = ((Excel.ChartObjects)s.Sheet.ChartObjects()).Item(1);
                // The source runs from the header row 6 to Rent in row 17, across columns B..F.
                Assert.Equal("$B$6:$F$17", chart.Chart.SourceData.Address);
            }
        }
    
        [Fact]
        public void AllocationWeightingReplacesTheTablesWeightingWithTheDialogs()
        {
            using (ControllerSession s = TableSession(_f, "DENVER"))
            {
                Table t = s.Controller.bookOf(s.Workbook).book.views.OfType<Table>().First();
                s.Select("D11");
                // The command stays disabled until the table's automatic allocation is enabled.
                Assert.False(s.Enabled("SLN.Edit.AllocationWeighting", "FMSMenuItemRMBTableAllocWeighting"));
                t.automaticAllocation = new AutomaticAllocation { enabled = true, numTimePeriods = 3 };
                t.automaticAllocation.specifiedMembers.Add(new DimTypeMemberCode("ORG", "BOSTON"));
                Assert.True(s.Enabled("SLN.Edit.AllocationWeighting", "FMSMenuItemRMBTableAllocWeighting"));
                // The dialog is accepted as it opens, so it writes back what it loaded.
                s.Press("SLN.Edit.AllocationWeighting", "FMSMenuItemRMBTableAllocWeighting", d => ((Button)d.Controls.Find("btOk", true)[0]).PerformClick());
                Assert.Equal("PLAN2026", t.automaticAllocation.cubeCode);
                Assert.Equal(new[] { "ORG:BOSTON" }, t.automaticAllocation.specifiedMembers.Select(m => m.dimTypeCode + ":" + m.memberCode).ToArray());
                Assert.Equal(3, t.automaticAllocation.numTimePeriods);
            }
        }

        [Fact]
        public void AllocationWeightingDropsAStoredMemberTheCubeNoLongerHasAndKeepsTheOthers()
        {
            using (ControllerSession s = TableSession(_f, "DENVER"))
            {
                Table t = s.Controller.bookOf(s.Workbook).book.views.OfType<Table>().First();
                s.Select("D11");
                t.automaticAllocation = new AutomaticAllocation { enabled = true };
                t.automaticAllocation.specifiedMembers.Add(new DimTypeMemberCode("ORG", "CHICAGO"));
                t.automaticAllocation.specifiedMembers.Add(new DimTypeMemberCode("MEASURE", "HEADCOUNT"));
                s.Press("SLN.Edit.AllocationWeighting", "FMSMenuItemRMBTableAllocWeighting", d => ((Button)d.Controls.Find("btOk", true)[0]).PerformClick());
                Assert.Equal("PLAN2026", t.automaticAllocation.cubeCode);
                // CHICAGO is dropped and HEADCOUNT kept, in the order they were stored.
                Assert.Equal(new[] { "MEASURE:HEADCOUNT" }, t.automaticAllocation.specifiedMembers.Select(m => m.dimTypeCode + ":" + m.memberCode).ToArray());
            }
        }
    }
}
