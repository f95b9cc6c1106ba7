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
