using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The controller as the host joins it (created and initialized right after the add-in), on a
    /// fresh workbook, logged on to the planning-server stand-in; undone at the end. With it, the
    /// tests press ribbon controls, select and type cells, and answer the dialogs that open.
    /// </summary>
    public class ControllerSession : IDisposable
    {
        public readonly AddinFixture Host;
        public readonly ApplicationController Controller = new ApplicationController();
        public Excel.Workbook Workbook { get; private set; }

        public ControllerSession(AddinFixture host)
        {
            Host = host;
            Workbook = host.Excel.Workbooks.Add(Type.Missing);
            Controller.Initialize();
            Addin.Menu.LogOn(new LogonUser(new[] { LogonUser.AuthenticationType.AuthEnvSpecified }, "Production", "planner", "Plan-2026"));
        }

        /// <summary>
        /// The workbook is saved as a form template (Save › Template) and opened for entry as the web
        /// application opens a form: its launcher for planner, fetched from the planning server, is opened
        /// in Excel. The session goes on with the form the launcher opened (the launcher closes itself).
        /// </summary>
        public void Launch()
        {
            Press("SLN.Save.Template", "FMSMenuItemSaveTemplate");
            string launcher = Path.GetTempFileName();
            using (WebClient web = new WebClient())
            {
                web.DownloadFile(CommonGlobal.ConfigSettings["PlanningServerURL"] + "/Production/launcher?user=planner&password=Plan-2026&form=" + Workbook.Name, launcher);
            }
            Workbook.Close(false, Type.Missing, Type.Missing);
            int open = Host.Excel.Workbooks.Count;
            Host.Excel.Workbooks.Open(launcher, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            Workbook = Addin.Excel.RedirectLoader.LoadedWorkbook;
            System.Threading.SpinWait.SpinUntil(() => Host.Excel.Workbooks.Count == open + 1, 10000);
            File.Delete(launcher);
        }

        public Excel.Worksheet Sheet
        {
            get { return (Excel.Worksheet)Workbook.ActiveSheet; }
        }

        public Excel.Range Cell(string address)
        {
            return Sheet.get_Range(address, Type.Missing);
        }

        public void Select(string address)
        {
            Host.Excel.Goto(Cell(address), false);
        }

        /// <summary>
        /// Inserts a table at the cell through Insert › Data Entry (or Read-Only) Table, choosing in its
        /// dialog the cube (when given) and hierarchies' members ("ORG=BOSTON").
        /// </summary>
        public void InsertTable(string cell, bool readOnly, string cube, params string[] members)
        {
            Select(cell);
            Press(readOnly ? "SLN.Edit.InsertReadTable" : "SLN.Edit.InsertDataTable",
                readOnly ? "FMSMenuItemCreateTable" : "FMSMenuItemInsertDataEntryTable", d =>
                {
                    if (cube != null)
                        ((ComboBox)d.Controls["Cube"]).SelectedItem = cube;
                    foreach (string[] m in members.Select(m => m.Split('=')))
                        ((ComboBox)d.Controls.Find(m[0], true)[0]).SelectedItem = m[1];
                    d.AcceptButton.PerformClick();
                });
        }

        /// <summary>Presses a ribbon control as Excel does, answering a dialog of type T (if one opens) with the given action.</summary>
        public void Press(string id, string tag, Action<Form> answer = null)
        {
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (dialog != null)
                    {
                        timer.Stop();
                        (answer ?? (f => f.AcceptButton.PerformClick()))(dialog);
                    }
                };
                timer.Start();
                Host.Addin.OnButtonClick(new TestControl(id, tag));
            }
        }

        public bool Enabled(string id, string tag)
        {
            return Host.Addin.OnGetEnabled(new TestControl(id, tag));
        }

        public void Dispose()
        {
            Addin.Menu.LogOff();
            Controller.Terminate();
            Workbook.Close(false, Type.Missing, Type.Missing);
        }
    }
}
