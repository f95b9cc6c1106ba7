// The start: plays Excel's part for the add-in and nothing more. It creates the Excel stand-in with
// one workbook, hands it to the add-in, starts the add-in as Excel would (Initialize, GetCustomUI,
// OnRibbonLoad), prints the ribbon's controls with their labels and state through the add-in's own
// callbacks, then presses the controls whose ids it is given (arguments, or typed lines) through
// Addin.OnButtonClick.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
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
            string customUI = addin.GetCustomUI("Microsoft.Excel.Workbook");
            RibbonUI ribbon = new RibbonUI();
            addin.OnRibbonLoad(ribbon);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(customUI);
            Dictionary<string, XmlElement> controls = new Dictionary<string, XmlElement>();
            Console.WriteLine("Ribbon of " + excel.ActiveWorkbook.Name + ":");
            Print(addin, doc.DocumentElement, 0, controls, excel.ActiveWorkbook);

            IEnumerable<string> presses = args.Length > 0 ? (IEnumerable<string>)args : ReadLines();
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
                addin.OnButtonClick(Control(e, excel.ActiveWorkbook));
                Console.WriteLine("  " + Describe(addin, e, excel.ActiveWorkbook));
            }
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
