using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The File commands through the controller: a workbook's Book kept in the workbook and read
    /// back, Go Offline, Publish, Information Map, Save › Template and the batch publish settings.
    /// </summary>
    [Collection("Addin")]
    public class FileCommandTests
    {
        private readonly AddinFixture _f;

        public FileCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>The insert dialog answered with the budget cube (it has the currency, frequency and source dimensions going offline needs).</summary>
        private static void budgetCube(Form dialog)
        {
            dialog.Controls.OfType<ComboBox>().First().SelectedItem = "BUDGET2026";
            dialog.AcceptButton.PerformClick();
        }

        /// <summary>
        /// Go Offline saves the table's data beside the workbook; with the server stopped, a refresh
        /// still draws the table from that file.
        /// </summary>
        [Fact]
        public void OfflineTableRefreshesWithTheServerStopped()
        {
            PlanningServerFixture server = new PlanningServerFixture();
            try
            {
                using (ControllerSession s = new ControllerSession(_f))
                {
                    s.Select("B2");
                    s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", budgetCube);
                    s.Select("E14");
                    s.Press("SLN.File.GoOffline", "FMSMenuItemGoOffline");
                    BookController bc = s.Controller.bookOf(s.Workbook);
                    string file = bc.offlineFileName();
                    Assert.True(File.Exists(file));
                    Assert.True(bc.book.serverProvider.isOffline());
                    server.Dispose();
                    server = null;
                    s.Cell("E14").Value2 = null;

                    bc.book.refreshAllViews();

                    Assert.Equal("Product Sales", s.Cell("B14").Value2);
                    Assert.Equal(-39000.0, s.Cell("E14").Value2);
                    File.Delete(file);
                }
            }
            finally
            {
                if (server != null)
                {
                    server.Dispose();
                }
            }
        }

        [Fact]
        public void BatchSettingsGiveTheLogonAndThePortalFolder()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<BatchPublish Environment=\"Production\" User=\"planner\" Password=\"Plan-2026\">"
                + "<Distribution><Portal fileName=\"Budget.xlsx\" filePath=\"Shared Reports\" description=\"Nightly\" /></Distribution></BatchPublish>");
            try
            {
                BatchPublish settings = BatchPublish.read(file);

                Assert.Equal("Production", settings.Environment);
                Assert.Equal("planner", settings.User);
                DistributionPortal portal = Assert.IsType<DistributionPortal>(settings.Distribution.Item);
                Assert.Equal("Shared Reports", portal.filePath);
                Assert.Equal("Budget.xlsx", portal.fileName);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
