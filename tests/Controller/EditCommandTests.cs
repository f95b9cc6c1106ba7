using System;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;
using Xunit.Abstractions;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    [Collection("Addin")]
    public class EditCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;
        private readonly ITestOutputHelper _out;

        public EditCommandTests(AddinFixture f, ITestOutputHelper output)
        {
            _f = f;
            _out = output;
        }

        private void Dump(ControllerSession s)
        {
            foreach (Excel.Range c in s.Sheet.UsedRange)
                if (c.Value2 != null)
                    _out.WriteLine(c.Address + " = " + c.Value2 + " | " + c.Formula);
        }

        [Fact]
        public void Explore()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.Select("B2");
                s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", f =>
                {
                    System.Windows.Forms.ListBox rows = (System.Windows.Forms.ListBox)f.Controls["Rows"];
                    rows.SelectedItems.Add(rows.Items.Cast<object>().First(i => i.ToString().StartsWith("ORG")));
                    f.AcceptButton.PerformClick();
                });
                Dump(s);
                s.Cell("J49").Value2 = 300.0;
                s.Select("J49:L49");
                _out.WriteLine("active " + _f.Excel.ActiveCell.Address + " sel " + ((Excel.Range)_f.Excel.Selection).Address);
                _out.WriteLine("spread enabled " + s.Enabled("SLN.Edit.Spread", "FMSMenuItemRMBSpread"));
                s.Press("SLN.Edit.Spread", "FMSMenuItemRMBSpread");
                Dump(s);
                Assert.True(false);
            }
        }
    }
}
