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
    /// The Edit and Clear commands through the controller, on a data entry table of PLAN2026 with
    /// the accounts and offices on the rows (row 49 is Product Sales in Boston, row 50 in New
    /// York; columns J..L are April to June, which take input; F is January, which is closed).
    /// </summary>
    [Collection("Addin")]
    public class EditCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public EditCommandTests(AddinFixture f)
        {
            _f = f;
        }

        private static ControllerSession TableSession(AddinFixture f, bool readOnly = false)
        {
            ControllerSession s = new ControllerSession(f);
            s.Select("B2");
            s.Press(readOnly ? "SLN.Edit.InsertReadTable" : "SLN.Edit.InsertDataTable", readOnly ? "FMSMenuItemCreateTable" : "FMSMenuItemInsertDataEntryTable", OfficesOnRows);
            return s;
        }

        /// <summary>Answers the insert dialog: the offices go on the rows too.</summary>
        private static void OfficesOnRows(Form d)
        {
            ListBox rows = (ListBox)d.Controls["Rows"];
            rows.SelectedItems.Add(rows.Items.Cast<object>().First(i => i.ToString().StartsWith("ORG")));
            d.AcceptButton.PerformClick();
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
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 300.0;
                Spread(s, "J49:L49", SpreadPattern.EVEN);
                Assert.Equal(new[] { 100.0, 100.0, 100.0 }, Values(s, "J49:L49"));
            }
        }

        [Fact]
        public void RepeatSpreadUsesTheLastSpreadsOptionsOnAnotherRow()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Select("J49");
                Assert.False(s.Enabled("SLN.Edit.Repeatspread", "FMSMenuItemRMBRepeatSpread"));
                s.Cell("J49").Value2 = 1300.0;
                Spread(s, "J49:L49", SpreadPattern.SP445);
                s.Cell("J50").Value2 = 2600.0;
                s.Select("J50:L50");
                s.Press("SLN.Edit.Repeatspread", "FMSMenuItemRMBRepeatSpread");
                Assert.Equal(new[] { 800.0, 800.0, 1000.0 }, Values(s, "J50:L50"));
            }
        }

        [Fact]
        public void SpreadPatternsWeighTheCells()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 1300.0;
                Spread(s, "J49:L49", SpreadPattern.SP544);
                Assert.Equal(new[] { 500.0, 400.0, 400.0 }, Values(s, "J49:L49"));
                s.Cell("J50").Value2 = 60.0;
                Spread(s, "J50:L50", SpreadPattern.CUSTOM, "1 2 3");
                Assert.Equal(new[] { 10.0, 20.0, 30.0 }, Values(s, "J50:L50"));
            }
        }

        [Fact]
        public void SpreadIsRefusedFromAnEmptyCellAndDisabledOnAReadOnlyTable()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("K49").Value2 = 50.0;
                Spread(s, "J49:L49", SpreadPattern.EVEN);
                Assert.Equal(new[] { 0.0, 50.0, 0.0 }, Values(s, "J49:L49"));
            }
            using (ControllerSession s = TableSession(_f, true))
            {
                s.Select("J49");
                Assert.IsType<double>(s.Cell("J49").Value2);
                Assert.False(s.Enabled("SLN.Edit.Spread", "FMSMenuItemRMBSpread"));
            }
        }

        [Fact]
        public void AdjustValuesRaisesTheSelectedCells()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 300.0;
                Spread(s, "J49:L49", SpreadPattern.EVEN);
                Adjust(s, "J49:L49", false, 10);
                Assert.Equal(new[] { 110.0, 110.0, 110.0 }, Values(s, "J49:L49"));
            }
        }

        [Fact]
        public void AdjustByAnAmountAddsItToEachCellOrSharesItOut()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 100.0;
                s.Cell("K49").Value2 = 300.0;
                Adjust(s, "J49:K49", true, 40, true);
                Assert.Equal(new[] { 110.0, 330.0 }, Values(s, "J49:K49"));
                Adjust(s, "J49:K49", true, 5);
                Assert.Equal(new[] { 115.0, 335.0 }, Values(s, "J49:K49"));
            }
        }

        [Fact]
        public void UnassignReturnsTheCellsToZero()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 300.0;
                s.Cell("K49").Value2 = 200.0;
                s.Select("J49:K49");
                s.Press("SLN.Edit.Unassign", "FMSMenuItemRMBUnassign");
                Assert.Equal(new[] { 0.0, 0.0 }, Values(s, "J49:K49"));
            }
        }
    
        [Fact]
        public void AttachModificationsSendsTheHeldValues()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Cell("J49").Value2 = 300.0;
                Assert.Equal(0.0, s.Cell("I49").Value2);
                s.Select("J49");
                Assert.True(s.Enabled("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications"));
                s.Press("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications");
                Assert.Equal(300.0, s.Cell("I49").Value2);
                Assert.False(s.Enabled("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications"));
            }
        }

        [Fact]
        public void ClearModificationsDropsThisTablesHeldValuesAndClearAllDropsEveryTables()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Select("N2");
                s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", OfficesOnRows);
                s.Cell("J49").Value2 = 300.0;
                s.Cell("V50").Value2 = 150.0;
                s.Select("J49");
                s.Press("SLN.Clear.Modifications", "FMSMenuItemRMBRemoveModifications");
                Assert.Equal(0.0, s.Cell("J49").Value2);
                Assert.Equal(150.0, s.Cell("V50").Value2);
                Assert.True(s.Enabled("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications"));
                s.Press("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications");
                Assert.Equal(0.0, s.Cell("V50").Value2);
                Assert.False(s.Enabled("SLN.Clear.TablesModifications", "FMSMenuItemRMBRemoveAllModifications"));
            }
        }
    
        [Fact]
        public void ReallocateWritesATimeParentAgainOverItsOpenMonths()
        {
            using (ControllerSession s = TableSession(_f))
            {
                Book book = s.Controller.bookOf(s.Workbook).book;
                Table t = book.views.OfType<Table>().First();
                t.timeRollUpInfo = new WritableTimeRollUp { enabled = true, spreadPatternEnum = WritableTimeRollUp.SpreadPattern.SpreadEvenly };
                t.viewNeedsRefresh();
                book.refresh();
                s.Select("E49");
                Assert.True(s.Enabled("SLN.Edit.Reallocate", "FMSMenuItemRMBCellRealloc"));
                s.Press("SLN.Edit.Reallocate", "FMSMenuItemRMBCellRealloc");
                s.Press("SLN.Edit.AttachModifications", "FMSMenuItemRMBSaveModifications");
                Assert.Equal(new[] { -37500.0, -12000.0, -12750.0, -12750.0 }, Values(s, "E49:H49"));
            }
        }
    
        private static void AtCell(Form d, string address)
        {
            d.Controls.Find("cell", true)[0].Text = address;
            d.AcceptButton.PerformClick();
        }

        [Fact]
        public void CopyAsTablePutsACopyOfTheTableAtTheCellPicked()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Select("J49");
                s.Press("SLN.Edit.CopyAsTable", "FMSMenuItemRMBCopyTable", d => AtCell(d, "B200"));
                Assert.Equal(2, s.Controller.bookOf(s.Workbook).book.views.Length);
                Assert.Equal("FY 2026", s.Cell("D206").Value2);
                Assert.Equal(-50500.0, s.Cell("D207").Value2);
            }
        }

        [Fact]
        public void CopyAsCDAWritesTheStyleHeaderAndAFormulaForEachCell()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Select("J49");
                s.Press("SLN.Edit.CopyAsCDA", "FMSMenuItemRMBExportToCDA", d => AtCell(d, "B200"));
                Assert.Equal("Styles", s.Cell("B200").Value2);
                Assert.Equal(-1.0, s.Cell("D202").Value2);
                Assert.Equal("=CDADesc(\"PLAN2026\", \"TIME\", \"FY2026\")", s.Cell("D210").Formula);
                Assert.Equal("=(CDAGet(\"PLAN2026\", \"ACCOUNT\", \"NI\", \"ORG\", \"BOSTON\", \"TIME\", \"FY2026\", \"MEASURE\", \"AMOUNT\", \"FREQ\", \"PTD\") * -1 / 1)", s.Cell("D215").Formula);
                Assert.Equal(-10700.0, s.Cell("D215").Value2);
            }
        }

        [Fact]
        public void ConvertToCDARemovesTheTableAndLeavesItsFormulas()
        {
            using (ControllerSession s = TableSession(_f))
            {
                s.Select("J49");
                s.Press("SLN.Edit.ConvertToCDA", "FMSMenuItemRMBConvertToCDA");
                Assert.Empty(s.Controller.bookOf(s.Workbook).book.views);
                Assert.Equal("Styles", s.Cell("B2").Value2);
                Assert.StartsWith("=CDADesc(", (string)s.Cell("D12").Formula);
                Assert.Equal(-50500.0, s.Cell("D13").Value2);
                Assert.StartsWith("=(CDAGet(", (string)s.Cell("D13").Formula);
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
                Excel.Range total = s.Sheet.UsedRange.Cast<Excel.Range>().First(c => ((string)c.Formula).StartsWith("=(CDAGet(\"PLAN2026\", \"ACCOUNT\", \"NI\""));
                Assert.Equal(-50500.0, total.Value2);
            }
        }
    }
}
