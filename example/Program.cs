// The start: plays Excel's part for the add-in and nothing more. It creates the Excel stand-in with
// one workbook, hands it to the add-in, starts the add-in as Excel would (Initialize, GetCustomUI,
// OnRibbonLoad), prints the ribbon's controls with their labels and state through the add-in's own
// callbacks, then presses the controls whose ids it is given (arguments, or typed lines) through
// Addin.OnButtonClick. "--logon <environment> <user id> <password>" answers the add-in's logon dialog
// when it opens: it fills the dialog's fields and presses its OK button (the controls that changed are
// printed after each press).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using GARRETRA.FM.Common;
using GARRETRA.FM.ExcelAddin;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace Example
{
    /// <summary>A ribbon control as Excel hands it to the callbacks.</summary>
    internal class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; private set; }
        public string Tag { get; private set; }
        public object Context { get; private set; }
    }

    /// <summary>The loaded ribbon; records which controls the add-in asks to redraw.</summary>
    internal class RibbonUI : IRibbonUI
    {
        public readonly List<string> Invalidated = new List<string>();

        public void Invalidate()
        {
            Invalidated.Add("*");
        }

        public void InvalidateControl(string ControlID)
        {
            Invalidated.Add(ControlID);
        }
    }

    /// <summary>
    /// Answers the add-in's logon dialog when it shows: fills its environment, user id and password and
    /// presses OK. A dialog still open at the next look was refused: its message is printed and it is
    /// cancelled.
    /// </summary>
    internal class LogonAnswers
    {
        private readonly string m_Environment;
        private readonly string m_UserId;
        private readonly string m_Password;
        private readonly Timer m_Timer = new Timer();
        private Form m_Answered;

        public LogonAnswers(string environment, string userId, string password)
        {
            m_Environment = environment;
            m_UserId = userId;
            m_Password = password;
            m_Timer.Interval = 300;
            m_Timer.Tick += OnTick;
            m_Timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is LogonDlg && f.Visible);
            if (dialog == null)
                return;
            ComboBox environment = dialog.Controls.OfType<ComboBox>().First();
            TextBox password = dialog.Controls.OfType<TextBox>().First(t => t.UseSystemPasswordChar);
            TextBox userId = dialog.Controls.OfType<TextBox>().First(t => t != password);
            if (dialog == m_Answered)
            {
                Label message = dialog.Controls.OfType<Label>().Last();
                Console.WriteLine("  Logon dialog refused: " + message.Text);
                dialog.CancelButton.PerformClick();
                m_Answered = null;
                return;
            }
            Console.WriteLine("  Logon dialog offers: " + string.Join(", ", environment.Items.Cast<object>()));
            environment.Text = m_Environment;
            userId.Text = m_UserId;
            password.Text = m_Password;
            m_Answered = dialog;
            dialog.AcceptButton.PerformClick();
        }
    }

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Excel.Application excel = new Excel.Application();
            excel.DefaultFilePath = Path.GetTempPath();
            excel.Visible = true;
            excel.Workbooks.Add(Type.Missing);
            Singleton.Instance.xlApp = excel;

            Addin addin = new Addin();
            addin.Initialize();
            ApplicationController controller = new ApplicationController();
            controller.Initialize();
            string customUI = addin.GetCustomUI("Microsoft.Excel.Workbook");
            RibbonUI ribbon = new RibbonUI();
            addin.OnRibbonLoad(ribbon);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(customUI);
            Dictionary<string, XmlElement> controls = new Dictionary<string, XmlElement>();
            Console.WriteLine("Ribbon of " + excel.ActiveWorkbook.Name + ":");
            Print(addin, doc.DocumentElement, 0, controls, excel.ActiveWorkbook);

            List<string> ids = new List<string>(args);
            int logon = ids.IndexOf("--logon");
            if (logon >= 0 && logon + 3 < ids.Count)
            {
                new LogonAnswers(ids[logon + 1], ids[logon + 2], ids[logon + 3]);
                ids.RemoveRange(logon, 4);
            }
            IEnumerable<string> presses = ids.Count > 0 ? (IEnumerable<string>)ids : ReadLines();
            foreach (string line in presses)
            {
                string id = line.Trim();
                if (id.Length == 0)
                    continue;
                XmlElement e;
                if (!controls.TryGetValue(id, out e))
                {
                    Console.WriteLine("No control " + id);
                    continue;
                }
                Console.WriteLine("Press " + id);
                Dictionary<string, string> before = controls.ToDictionary(c => c.Key, c => Describe(addin, c.Value, excel.ActiveWorkbook));
                addin.OnButtonClick(Control(e, excel.ActiveWorkbook));
                Console.WriteLine("  " + Describe(addin, e, excel.ActiveWorkbook));
                foreach (KeyValuePair<string, XmlElement> c in controls)
                {
                    string now = Describe(addin, c.Value, excel.ActiveWorkbook);
                    if (c.Key != id && now != before[c.Key])
                        Console.WriteLine("  now " + now);
                }
            }
            controller.Terminate();
            addin.Terminate();
            return 0;
        }

        private static IEnumerable<string> ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                yield return line;
        }

        private static RibbonControl Control(XmlElement e, object context)
        {
            return new RibbonControl(e.GetAttribute("id"), e.HasAttribute("tag") ? e.GetAttribute("tag") : null, context);
        }

        /// <summary>Label, enabled and visible state as Excel would ask for them.</summary>
        private static string Describe(Addin addin, XmlElement e, object context)
        {
            RibbonControl c = Control(e, context);
            string label = e.HasAttribute("getLabel") ? addin.OnGetLabel(c) : e.GetAttribute("label");
            string state = "";
            if (e.HasAttribute("getEnabled"))
                state += addin.OnGetEnabled(c) ? " enabled" : " disabled";
            if (e.HasAttribute("getVisible"))
                state += addin.OnGetVisible(c) ? " visible" : " hidden";
            return string.Format("{0} {1} \"{2}\"{3}", e.LocalName, c.Id, label, state);
        }

        private static void Print(Addin addin, XmlElement e, int depth, Dictionary<string, XmlElement> controls, object context)
        {
            int childDepth = depth;
            if (e.HasAttribute("id"))
            {
                controls[e.GetAttribute("id")] = e;
                Console.WriteLine(new string(' ', 2 * depth) + Describe(addin, e, context));
                childDepth = depth + 1;
            }
            foreach (XmlNode n in e.ChildNodes)
            {
                XmlElement child = n as XmlElement;
                if (child != null)
                    Print(addin, child, childDepth, controls, context);
            }
        }
    }
}
