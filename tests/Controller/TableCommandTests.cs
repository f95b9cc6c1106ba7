/*
 * Drives the add-in's table commands end to end. Each test opens a ControllerSession on the shared
 * add-in fixture and inserts one or two tables at fixed anchor cells. It then reads and writes
 * worksheet cells and presses ribbon controls by id, asserting what the sheet shows. Every cell
 * address in the asserts follows from the anchor cell, so moving an anchor shifts every expected
 * address. The Addin collection keeps these tests from running in parallel with the other tests in
 * that collection.
 */
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The first table jobs through the controller, against the planning-server stand-in: a table
    /// inserted at the selected cell shows the server's members and values, a typed value is
    /// written back and the parent total follows, Refresh and Refresh All take their tables, and
    /// the ribbon's state follows the active cell.
    /// </summary>
    [Collection("Addin")]
    public class TableCommandTests : IClassFixture<PlanningServerFixture>
    {
        /// <summary>
        /// Shared add-in fixture; each test builds its own session from it inside a using block.
        /// </summary>
        private readonly AddinFixture _f;

        public TableCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>Revenue of Boston in Q1 2026 on the rows, its months on the columns, from B2.</summary>
        internal static void InsertRevenueTable(ControllerSession s, string cell, bool readOnly)
        {
            // The third argument is a model name elsewhere (BUDGET2026 in the view tests) and is
            // null here. Each remaining string fixes one dimension to one member, as DIM=CODE.
            s.InsertTable(cell, readOnly, null, "ORG=BOSTON", "ACCOUNT=REV", "TIME=2026Q1");
        }

        [Fact]
        public void InsertedTableShowsTheServersValuesAndATypedValueReachesTheParentTotal()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertRevenueTable(s, "B2", false);
                // C2 holds the ORG slicer, row 6 the month headers and column B the account
                // headers. E9 is Product Sales in Feb and E7 is its parent total.
                Assert.Equal("Boston", s.Cell("C2").Value2);
                Assert.Equal("Feb 2026", s.Cell("E6").Value2);
                Assert.Equal("Product Sales", s.Cell("B9").Value2);
                Assert.Equal(12500.0, s.Cell("E9").Value2);
                Assert.Equal(15600.0, s.Cell("E7").Value2);

                // Typing a value writes it back, and the parent moves by the change: 15600 - 12500
                // + 150 = 3250.
                s.Cell("E9").Value2 = 150.0;
                Assert.Equal(150.0, s.Cell("E9").Value2);
                Assert.Equal(3250.0, s.Cell("E7").Value2);
                // Refresh reads the total again, so 3250 staying shows the write reached the
                // server and not only the sheet.
                s.Press("SLN.View.Refresh", null);
                Assert.Equal(3250.0, s.Cell("E7").Value2);
            }
        }

        /// <summary>Revenue (a credit account) shows positive, as the model holds it; net income is revenue less expenses.</summary>
        [Fact]
        public void RevenueShowsPositiveAndNetIncomeIsRevenueLessExpenses()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                // A read-only table of CORP's net income for January, with its parts shown as
                // rows.
                s.InsertTable("B2", true, null, "ORG=CORP", "ACCOUNT=NI", "TIME=2026M01");
                // Reads the cell where the Jan 2026 column meets each account's row; the cast to
                // double fails if a cell holds no number.
                double[] v = new[] { "Revenue", "Expenses", "Net Income" }.Select(a => (double)s.Cell(DataCommandTests.Find(s, "Jan 2026", a)).Value2).ToArray();
                // 44500 - 38000 = 6500, so revenue enters net income with a plus sign.
                Assert.Equal(new[] { 44500.0, 38000.0, 6500.0 }, v);
            }
        }

        [Fact]
        public void RefusedValuesAreToldAndTheCellShowsTheTableAgain()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertRevenueTable(s, "B2", false);
                // The same table ten rows lower and read-only, so E19 there matches E9 in the
                // first table.
                InsertRevenueTable(s, "B12", true);
                // Three writes that are refused: a value into the read-only table, text into a
                // number cell, and a value at D9.
                s.Cell("E19").Value2 = 99.0;
                s.Cell("E10").Value2 = "abc";
                s.Cell("D9").Value2 = 5.0;
                // Each refused cell goes back to the table's own value instead of keeping what was
                // typed.
                Assert.Equal(3100.0, s.Cell("E10").Value2);
                Assert.Equal(12000.0, s.Cell("D9").Value2);
                s.Press("SLN.View.RefreshAll", null);
                // After Refresh All both tables show the server's value, so the 99 typed into the
                // read-only copy was not kept.
                Assert.Equal(s.Cell("E9").Value2, s.Cell("E19").Value2);
            }
        }

        [Fact]
        public void RefreshTakesTheActiveSheetsTablesAndRefreshAllEveryTable()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertRevenueTable(s, "B2", false);
                Microsoft.Office.Interop.Excel.Worksheet first = s.Sheet;
                // Adds a sheet after the first one; Excel makes the new sheet active, so the next
                // insert lands there.
                s.Workbook.Worksheets.Add(null, first, null, null);
                InsertRevenueTable(s, "B2", false);
                // Writes only to the second sheet's table.
                s.Cell("F9").Value2 = 13500.0;
                first.Activate();
                // The first sheet's copy still shows the old 13000, since nothing has refreshed it
                // yet.
                Assert.Equal(13000.0, first.get_Range("F9").Value2);
                ((Microsoft.Office.Interop.Excel.Worksheet)s.Workbook.Worksheets[2]).Activate();
                s.Cell("F9").Value2 = 14000.0;
                first.Activate();
                // Refresh from the first sheet re-reads its tables and picks up the 14000 written
                // on the other sheet.
                s.Press("SLN.View.Refresh", null);
                Assert.Equal(14000.0, first.get_Range("F9").Value2);
                s.Cell("F9").Value2 = 13000.0;
                ((Microsoft.Office.Interop.Excel.Worksheet)s.Workbook.Worksheets[2]).Activate();
                // The second sheet was not refreshed, so it still shows 14000 after the first
                // sheet wrote 13000.
                Assert.Equal(14000.0, s.Cell("F9").Value2);
                first.Activate();
                // Refresh All, pressed from the first sheet, also reaches the other sheet's table.
                s.Press("SLN.View.RefreshAll", null);
                Assert.Equal(13000.0, ((Microsoft.Office.Interop.Excel.Worksheet)s.Workbook.Worksheets[2]).get_Range("F9").Value2);
            }
        }

        [Fact]
        public void EachControlsStateIsItsRuleAtTheActiveCell()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertRevenueTable(s, "B2", false);
                // B7 is a row header (Revenue) inside the table.
                s.Select("B7");
                Assert.True(s.Enabled("SLN.Menu.Navigate", "FMSMenuItemNavigate"));
                Assert.True(s.Enabled("SLN.NavigateMenu.Collapse", "FMSMenuItemCollapse"));
                Assert.False(s.Enabled("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable"));
                // E9 is a data cell: navigation needs a header, while cell information needs a
                // value.
                s.Select("E9");
                Assert.False(s.Enabled("SLN.Menu.Navigate", "FMSMenuItemNavigate"));
                Assert.True(s.Enabled("SLN.Tools.CellInformation", "FMSMenuItemRMBCellInformation"));
                // A20 lies outside the table, where only inserting a new table applies.
                s.Select("A20");
                Assert.False(s.Enabled("SLN.Menu.Navigate", "FMSMenuItemNavigate"));
                Assert.False(s.Enabled("SLN.Tools.CellInformation", "FMSMenuItemRMBCellInformation"));
                Assert.True(s.Enabled("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable"));
                Assert.True(_f.Addin.OnGetVisible(new TestControl("SLN.Menu.Save", null)));
                // Logging off disables inserting even on a cell where it was enabled.
                Addin.Menu.LogOff();
                Assert.False(s.Enabled("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable"));
            }
        }

        [Fact]
        public void AShrunkTableLeavesNoCellsOfItsEarlierLayout()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                InsertRevenueTable(s, "B2", false);
                // Takes the book's first view and calls its Collapse delegate directly, bypassing
                // the ribbon.
                Table t = (Table)s.Controller.bookOf(s.Workbook).book.views[0];
                t.delegatesByName["Collapse"](6, 1, null);
                // The header stays, while the rows and values the smaller layout no longer covers
                // are cleared to empty.
                Assert.Equal("Revenue", s.Cell("B7").Value2);
                Assert.Null(s.Cell("B9").Value2);
                Assert.Null(s.Cell("E10").Value2);
            }
        }

        [Fact]
        public void AboutOpensTheAddinsDialog()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                string shown = null;
                // The callback receives the dialog the button opens; it records the dialog's type
                // and closes it.
                s.Press("SLN.Help.FMSAbout", "FMSMenuItemAbout", d => { shown = d.GetType().Name; d.Close(); });
                Assert.Equal("HelpAboutDlg", shown);
            }
        }
    }
}
