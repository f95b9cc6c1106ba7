using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using OlapTable = Com.Garretra.Quasator.OfficeIntegration.View.OlapTable;
using SupplementalTable = Com.Garretra.Quasator.OfficeIntegration.View.SupplementalTable;
using Table = Com.Garretra.Quasator.OfficeIntegration.View.Table;
using User = Com.Garretra.Quasator.OfficeIntegration.View.User;
using Chunk = Com.Garretra.Quasator.OfficeIntegration.View.Chunk;
using ViewCoordinate = Com.Garretra.Quasator.OfficeIntegration.View.ViewCoordinate;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using GARRETRA.FM.Common.FMContentManagerService;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The File commands through the controller: a workbook's Book kept in the workbook and read
    /// back, Go Offline, Publish, Information Map, Save › Template and the batch publish settings.
    /// </summary>
    [Collection("Addin")]
    public class FileCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public FileCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>A session with a table inserted at B2 (the insert dialog answered as given, or with its defaults).</summary>
        private ControllerSession withTable(Action<Form> answer = null)
        {
            ControllerSession s = new ControllerSession(_f);
            s.Select("B2");
            s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable", answer);
            return s;
        }

        /// <summary>The insert dialog answered with the budget cube (it has the currency, frequency and source dimensions going offline needs).</summary>
        private static void budgetCube(Form dialog)
        {
            dialog.Controls.OfType<ComboBox>().First().SelectedItem = "BUDGET2026";
            dialog.AcceptButton.PerformClick();
        }

        /// <summary>
        /// A workbook saved with a table and opened again gets its Book back from the workbook: the
        /// same table under the same Excel name, linked to the book and its controller again, and
        /// refreshed from the server once the workbook is logged on.
        /// </summary>
        [Fact]
        public void SavedBookComesBackWithItsWorkbookRelinkedAndRefreshed()
        {
            string file = Path.Combine(Path.GetTempPath(), "FileCommandTests-" + Guid.NewGuid().ToString("N") + ".xml");
            using (ControllerSession s = withTable())
            {
                Table saved = (Table)s.Controller.bookOf(s.Workbook).book.views[0];
                Excel.Range sales = ViewCommandTests.Find(s, "Product Sales");
                object value = ((Excel.Range)s.Sheet.Cells[sales.Row, sales.Column + 3]).Value2;
                s.Workbook.SaveAs(file, null, null, null, null, null, Excel.XlSaveAsAccessMode.xlNoChange, null, null, null, null, null);
                s.Workbook.Close(false, Type.Missing, Type.Missing);

                Excel.Workbook wb = _f.Excel.Workbooks.Open(file, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                try
                {
                    Addin.Menu.LogOn(new LogonUser(new[] { LogonUser.AuthenticationType.AuthEnvSpecified }, "Production", "planner", "Plan-2026"));
                    BookController bc = s.Controller.bookOf(wb);
                    Table t = Assert.IsAssignableFrom<Table>(Assert.Single(bc.book.views));
                    Assert.Equal(saved.name, t.name);
                    Assert.Equal(saved.clientName, t.clientName);
                    Assert.Same(bc.book, t.book);
                    TableController tc = Assert.IsType<TableController>(t.tableController);
                    Assert.Same(tc, t.vi);
                    Assert.Same(tc, t.rei);
                    Assert.NotNull(t.chunks);
                    ((Excel.Range)((Excel.Worksheet)wb.ActiveSheet).Cells[sales.Row, sales.Column + 3]).Value2 = null;
                    bc.book.refreshAllViews();
                    Assert.Equal(value, ((Excel.Range)((Excel.Worksheet)wb.ActiveSheet).Cells[sales.Row, sales.Column + 3]).Value2);
                }
                finally
                {
                    wb.Close(false, Type.Missing, Type.Missing);
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// A form opened through a launcher takes the launch's user, a budget opened for entry, in
        /// place of the one a workbook opened by itself gets; its tables are drawn once it is logged
        /// on with the launch's ticket, and the form-entry commands are offered.
        /// </summary>
        [Fact]
        public void LaunchedFormHasTheLaunchUserAndIsOpenForEntry()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.InsertTable("B2", false, null, "ORG=BOSTON");
                s.Launch();

                BookController bc = s.Controller.bookOf(s.Workbook);
                User user = Assert.IsType<User>(bc.book.serverProvider.getTPI());
                Assert.Equal(Constants.BudgetMode.Entry, user.getBudgetMode());
                Assert.Equal(ProductState.FormEntry, s.Controller.getProductState());
                Excel.Range sales = ViewCommandTests.Find(s, "Product Sales"), february = ViewCommandTests.Find(s, "Feb 2026");
                s.Host.Excel.Goto(s.Sheet.Cells[sales.Row, february.Column], false);
                Assert.True(s.Enabled("SLN.Data.ProtectCell", "FMSMenuItemRMBProtectCell"));
            }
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
                using (ControllerSession s = withTable(budgetCube))
                {
                    Excel.Range sales = ViewCommandTests.Find(s, "Product Sales"), january = ViewCommandTests.Find(s, "Jan 2026");
                    Excel.Range cell = (Excel.Range)s.Sheet.Cells[sales.Row, january.Column];
                    Excel.Range vc = (Excel.Range)s.Sheet.Cells[ViewCommandTests.Find(s, "Revenue(virtual child)").Row, january.Column];
                    object online = cell.Value2, onlineVC = vc.Value2;
                    s.Host.Excel.Goto(cell, false);
                    s.Press("SLN.File.GoOffline", "FMSMenuItemGoOffline");
                    BookController bc = s.Controller.bookOf(s.Workbook);
                    string file = bc.offlineFileName();
                    Assert.True(File.Exists(file));
                    Assert.True(bc.book.serverProvider.isOffline());
                    server.Dispose();
                    server = null;
                    cell.Value2 = null;

                    bc.book.refreshAllViews();

                    Assert.Equal(39000.0, online);
                    Assert.Equal(online, cell.Value2);
                    Assert.Equal(onlineVC, vc.Value2);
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

        /// <summary>
        /// Two tables of the budget cube on different offices (so going offline lists both offices for
        /// the office slicer), with New York's cells protected by a cell rule: offline, New York's
        /// cells are protected still and Boston's are not.
        /// </summary>
        [Fact]
        public void OfflineTablesOfTwoOfficesKeepEachOfficesProtection()
        {
            PlanningServerFixture server = new PlanningServerFixture();
            try
            {
                using (ControllerSession s = new ControllerSession(_f))
                {
                    s.InsertTable("B2", false, "BUDGET2026", "ORG=BOSTON");
                    s.InsertTable("B60", false, "BUDGET2026", "ORG=NEWYORK");
                    BookController bc = s.Controller.bookOf(s.Workbook);
                    Table boston = (Table)bc.book.views[0], newYork = (Table)bc.book.views[1];
                    DataCommandTests.AddRule(newYork, Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE, -1, -1, "ORG=NEWYORK");
                    s.Select("C10");
                    s.Press("SLN.File.GoOffline", "FMSMenuItemGoOffline");

                    boston.setRefreshProtectionMap(true);
                    newYork.setRefreshProtectionMap(true);
                    bc.book.refreshAllViews();

                    Func<Table, ViewCoordinate> firstCell = t => new ViewCoordinate(t.getExistingChunk(Chunk.ChunkType.Data).startRow, t.getExistingChunk(Chunk.ChunkType.Data).startColumn);
                    Assert.Equal(new[] { false, true }, new[] { boston.isProtectedCell(firstCell(boston)), newYork.isProtectedCell(firstCell(newYork)) });
                    File.Delete(bc.offlineFileName());
                }
            }
            finally
            {
                server.Dispose();
            }
        }

        /// <summary>The names of a top content folder's items of the given types, as the server lists them.</summary>
        private static string[] contents(string folder, string types)
        {
            FMContentManagerService cms = Addin.Server().ServerInformation.getContentManagerService();
            FolderTO top = cms.getRootFolders().First(f => f.name == folder);
            return cms.getFolderContents(new getFolderContentsRequest { id = top.guid, types = types }).Select(c => c.name).ToArray();
        }

        /// <summary>The publish dialog answered with the folder "Shared Reports" (it remembers the last one used).</summary>
        private static void sharedReports(Form dialog)
        {
            TreeView folders = all(dialog).OfType<TreeView>().First();
            folders.SelectedNode = folders.Nodes.Cast<TreeNode>().First(n => n.Text == "Shared Reports");
            dialog.AcceptButton.PerformClick();
        }

        internal static IEnumerable<Control> all(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
        }

        /// <summary>Publish puts a copy of the workbook, with its Book, in the folder chosen in the dialog.</summary>
        [Fact]
        public void PublishedWorkbookIsInTheContentStore()
        {
            using (ControllerSession s = withTable())
            {

                s.Press("SLN.File.Publish", "FMSMenuItemPublish", sharedReports);

                Assert.Contains(s.Workbook.Name + ".xlsx", contents("Shared Reports", "ExcelWorkbook"));
            }
        }

        /// <summary>An information map of the active table's cube goes into the folder chosen in the dialog.</summary>
        [Fact]
        public void InformationMapOfTheTableIsInTheContentStore()
        {
            using (ControllerSession s = withTable())
            {
                s.Host.Excel.Goto(ViewCommandTests.Find(s, "Product Sales"), false);

                s.Press("SLN.Publish.CreateIMap", "FMSMenuItemCreateIMap", sharedReports);

                Assert.Contains(s.Controller.bookOf(s.Workbook).book.views[0].userName, contents("Shared Reports", "InformationMap"));
            }
        }

        /// <summary>Save › Template keeps the workbook with its Book in the server's form store.</summary>
        [Fact]
        public void TemplateIsSavedToTheFormStore()
        {
            using (ControllerSession s = withTable())
            {

                s.Press("SLN.Save.Template", "FMSMenuItemSaveTemplate");

                FormTemplateDTO saved = s.Controller.bookOf(s.Workbook).book.serverProvider.getFMExcelService()
                    .getFormTemplateById(new getFormTemplateByIdRequest { formTemplateId = 1 }).formTemplateDTO;
                Assert.Equal(s.Workbook.Name, saved.path);
                Assert.Null(saved.midtierLockUser);
            }
        }

        /// <summary>
        /// Insert › Supplemental Schedule on the Salaries row: the wizard (the built-in provider, accounts
        /// as details, the time members as measures) gives a supplemental table attached to the source
        /// table, drawn below it with its total row; Details › New adds a detail line from its prompts.
        /// </summary>
        [Fact]
        public void SupplementalScheduleIsAttachedToItsSourceTableAndTakesANewDetailLine()
        {
            using (ControllerSession s = withTable())
            {
                Excel.Range salaries = ViewCommandTests.Find(s, "Salaries");
                s.Host.Excel.Goto(s.Sheet.Cells[salaries.Row, ViewCommandTests.Find(s, "Jan 2026").Column], false);
                s.Press("SLN.Edit.InsertSuppSchedule", "FMSMenuItemInsertSupplementalTable", timeLeavesAsMeasures);

                BookController bc = s.Controller.bookOf(s.Workbook);
                OlapTable source = (OlapTable)bc.book.views[0];
                SupplementalTable st = Assert.Single(source.getAttachedSupplementalTables());
                Assert.Equal(source.name, st.sourceTableName);
                Assert.Contains(st, bc.book.views);
                Excel.Range total = ViewCommandTests.Find(s, "Total of Salaries");
                Assert.True(total.Row > salaries.Row);
                Assert.StartsWith("=SUM(", (string)((Excel.Range)s.Sheet.Cells[total.Row, total.Column + 1]).Formula);

                s.Host.Excel.Goto(ViewCommandTests.Find(s, "There are no detail members."), false);
                s.Press("SLN.Supplemental.New", "FMSMenuItemRMBNew", prompts =>
                {
                    TextBox[] boxes = all(prompts).OfType<TextBox>().ToArray();
                    boxes[0].Text = "Pat";
                    boxes[1].Text = "Planner";
                    prompts.AcceptButton.PerformClick();
                });
                Excel.Range pat = ViewCommandTests.Find(s, "Pat");
                Assert.NotNull(pat);
                Assert.True(pat.Row > salaries.Row && pat.Row < ViewCommandTests.Find(s, "Total of Salaries").Row);
            }
        }

        /// <summary>The supplemental schedule wizard: Next through the steps; on the measure members step the time leaves are added.</summary>
        internal static void timeLeavesAsMeasures(Form wizard)
        {
            for (int step = 0; step < 10 && !click(wizard, "finish"); step++)
            {
                TreeViewMS.TreeViewMS offered = all(wizard).OfType<TreeViewMS.TreeViewMS>().FirstOrDefault(t => t.Visible);
                if (offered != null)
                {
                    // The time leaves (the other entries are the table's own measure members).
                    offered.SelectedNodes = new System.Collections.ArrayList(offered.Nodes.Cast<TreeNode>().Where(n => !n.Text.EndsWith(" fm")).ToList());
                    click(wizard, "btnAdd");
                }
                click(wizard, "next");
            }
        }

        /// <summary>Validate for Web names the calculated member whose formula a web form does not compute.</summary>
        [Fact]
        public void ValidateForWebNamesAFormulaTheWebDoesNotCompute()
        {
            using (ControllerSession s = withTable())
            {
                s.Host.Excel.Goto(ViewCommandTests.Find(s, "Revenue"), false);
                s.Press("SLN.Members.CalculatedMembers", "FMSMenuItemRMBTableShowCalulatedMembers", f =>
                {
                    click(f, "next");
                    click(f, "next");
                    ViewCommandTests.Enter(f, "_tbCode", "ABSSALES");
                    click(f, "next");
                    ViewCommandTests.Enter(f, "_tbFormula", "=ABS(Member(\"SALES\"))");
                    click(f, "finish");
                });
                // Message boxes are off in the tests: the add-in logs their text instead.
                StringWriter log = new StringWriter();
                TextWriterTraceListener listener = new TextWriterTraceListener(log);
                Trace.Listeners.Add(listener);
                try
                {
                    s.Press("SLN.File.ValidateForWeb", "FMSMenuItemValidateForWeb");
                }
                finally
                {
                    Trace.Listeners.Remove(listener);
                }
                string shown = log.ToString();

                Assert.Contains("ABSSALES: Not computed on the web: ABS", shown);
            }
        }

        /// <summary>Clicks the dialog's button of that name when it is shown and enabled.</summary>
        private static bool click(Form f, string button)
        {
            Button b = f.Controls.Find(button, true).OfType<Button>().FirstOrDefault(x => x.Visible && x.Enabled);
            if (b != null)
            {
                b.PerformClick();
            }
            return b != null;
        }

        /// <summary>
        /// Saves a workbook with a table and opens it again in an add-in started for a batch publish
        /// with a settings file (the logon with this password, the portal folder Shared Reports): what
        /// the add-in printed. whileOpen runs while the opened workbook is active.
        /// </summary>
        private string openForBatchPublish(string password, Action whileOpen)
        {
            string book = Path.Combine(Path.GetTempPath(), "FileCommandTests-" + Guid.NewGuid().ToString("N") + ".xml");
            string settings = Path.GetTempFileName();
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            using (ControllerSession s = withTable())
            {
                s.Workbook.SaveAs(book, null, null, null, null, null, Excel.XlSaveAsAccessMode.xlNoChange, null, null, null, null, null);
                s.Workbook.Close(false, Type.Missing, Type.Missing);
                System.IO.File.WriteAllText(settings, "<BatchPublish Environment=\"Production\" User=\"planner\" Password=\"" + password + "\">"
                    + "<Distribution><Portal fileName=\"Nightly.xlsx\" filePath=\"Shared Reports\" /></Distribution></BatchPublish>");
                CommandLineArgsTests.Parse("FMFM_Operation=BatchPublish;FM_BatchPublishSettingsFile=" + settings);
                BatchPublishArgs args = new BatchPublishArgs();

                Excel.Workbook wb = null;
                try
                {
                    Console.SetOut(printed);
                    wb = _f.Excel.Workbooks.Open(book, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    Console.SetOut(console);
                    Assert.False(args.performBatchPublish);
                    whileOpen();
                }
                finally
                {
                    Console.SetOut(console);
                    wb?.Close(false, Type.Missing, Type.Missing);
                    System.IO.File.Delete(book);
                    System.IO.File.Delete(settings);
                    CommandLineArgsTests.Parse("excel.exe");
                    new BatchPublishArgs();
                }
            }
            return printed.ToString();
        }

        /// <summary>
        /// Started for a batch publish with a settings file, the add-in publishes a workbook with a Book
        /// as it opens: it logs on as the settings say and publishes to their portal folder, with no dialog.
        /// </summary>
        [Fact]
        public void BatchPublishPublishesTheOpenedWorkbook()
        {
            openForBatchPublish("Plan-2026", () => Assert.Contains("Nightly.xlsx", contents("Shared Reports", "ExcelWorkbook")));
        }

        /// <summary>A batch publish whose settings give a wrong password prints the logon's refusal and publishes nothing.</summary>
        [Fact]
        public void BatchPublishWithAWrongPasswordPrintsTheRefusal()
        {
            string printed = openForBatchPublish("wrong", () => { });

            Assert.Contains("The user id or password is not valid for Production.", printed);
            Assert.DoesNotContain("Batch published", printed);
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
