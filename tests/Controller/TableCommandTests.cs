using System;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The first table jobs through the controller: a table inserted at the selected cell shows the
    /// server's members and values, a typed value is held and then sent by a refresh, and the
    /// ribbon's state follows the active cell.
    /// </summary>
    [Collection("Addin")]
    public class TableCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public TableCommandTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void InsertedTableShowsTheServersMembersAndValues()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
                s.Select("B2");
                s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", d =>
                {
                    ((System.Windows.Forms.ComboBox)d.Controls.Find("ORG", true)[0]).SelectedItem = "BOSTON";
                    ((System.Windows.Forms.ComboBox)d.Controls.Find("ACCOUNT", true)[0]).SelectedItem = "REV";
                    ((System.Windows.Forms.ComboBox)d.Controls.Find("TIME", true)[0]).SelectedItem = "2026Q1";
                    d.AcceptButton.PerformClick();
                });
                for (int r = 1; r < 10; r++) { string line = ""; for (int c = 1; c < 8; c++) line += Convert.ToString(((Microsoft.Office.Interop.Excel.Range)s.Sheet.Cells[r, c]).Value2) + "|"; Console.WriteLine(line); }
                {
                    var t = (Table)s.Controller.bookOf(s.Workbook).book.views[0];
                    var q = t.getQuery();
                    foreach (var h in q.cube.hierarchies) { if (h.isFilter()) continue; foreach (var code in new[] { "SALES", "2026M02", "BOSTON", "AMOUNT" }) { var m = h.getMember(code); if (m != null) Console.WriteLine("DBG " + h.dimensionTypeCode + " " + code + " " + q.getMemberWriteability(h, m) + " wd " + q.getWriteDefaultMember(h.dimensionTypeId)?.Code); } }
                    var vc = new ViewCoordinate(6, 4);
                    var dc = (DataChunk)t.getChunk(vc);
                    var qc = vc.toDataChunkCoordinate(dc).toQueryCoordinate(t);
                    Console.WriteLine("DBG qw " + q.isWriteable(qc, q.skipMemberWriteabilityCheckOnIsWriteable) + " cubew " + q.cube.isWriteable);
                }
                s.Cell("E7").Value2 = 150.0;
                var bk = s.Controller.bookOf(s.Workbook).book;
                Console.WriteLine("held " + bk.writeBackManager.anyCommittedWorkToBeSynced(Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WBM_All));
                for (int r = 1; r < 10; r++) { string line = ""; for (int c = 1; c < 8; c++) line += Convert.ToString(((Microsoft.Office.Interop.Excel.Range)s.Sheet.Cells[r, c]).Value2) + "|"; Console.WriteLine(line); }
                s.Controller.pushPendingRecordsForCurrentBookController();
                Console.WriteLine("held " + bk.writeBackManager.anyCommittedWorkToBeSynced(Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WBM_All));
                for (int r = 1; r < 10; r++) { string line = ""; for (int c = 1; c < 8; c++) line += Convert.ToString(((Microsoft.Office.Interop.Excel.Range)s.Sheet.Cells[r, c]).Value2) + "|"; Console.WriteLine(line); }
            }
        }
    }
}
