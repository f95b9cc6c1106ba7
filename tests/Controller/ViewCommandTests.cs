using System;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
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

        [Fact]
        public void Probe()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.Select("B2");
                s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable");
                Dump(s);
            }
        }
    }
}
