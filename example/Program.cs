// The start: plays Excel's part for the add-in and the user's, and nothing more. It creates the Excel
// stand-in with one workbook, hands it to the add-in, starts the add-in and the application controller
// as Excel would (Initialize, GetCustomUI, OnRibbonLoad), prints the ribbon's controls with their labels
// and state through the add-in's own callbacks, then works the lines it is given (arguments, or typed
// lines): a control id presses it through Addin.OnButtonClick; "select B2", "type B2 150" (raising the
// events Excel raises), "print", "save <file>", "open <file>" and "sheet <name>" act on Excel; "fill
// <field> <text>", "pick <list> <item>", "check"/"uncheck <box>", "press <button>" and "show" answer the
// open dialog. The controls whose state changed are printed after each line. "--logon <environment>
// <user id> <password>" fills the add-in's logon dialog when it opens and presses its OK button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Thread = System.Threading.Thread;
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
    /// The user's lines, read on a background thread into a queue and worked one a tick on the UI thread
    /// by Windows Forms timers, which tick inside modal loops too. A busy timer does not tick again, so
    /// each line that runs starts a timer of its own: a press that opens a modal dialog is still running
    /// while the next lines answer that dialog. While a dialog is open the dialog lines (fill, pick,
    /// check, uncheck, press, show) act on it; the other lines act on Excel, and wait while a line is
    /// still running with no dialog open. When the input has ended, an open dialog is cancelled, and
    /// with none open and nothing running the message loop ends.
    /// </summary>
    internal class TypedLines
    {
        private static readonly string[] DialogWords = { "fill", "pick", "check", "uncheck", "press", "show" };
        private readonly Excel.Application m_Excel;
        private readonly Addin m_Addin;
        private readonly Dictionary<string, XmlElement> m_Controls;
        private readonly List<string> m_Lines = new List<string>();
        private readonly Timer m_Timer;
        private List<string> m_Logon;
        private bool m_Ended;
        private int m_Running;
        private Form m_Seen;

        /// <summary>logon: lines put first when the logon dialog opens (or null).</summary>
        public TypedLines(Excel.Application excel, Addin addin, Dictionary<string, XmlElement> controls, List<string> logon)
        {
            m_Excel = excel;
            m_Addin = addin;
            m_Controls = controls;
            m_Logon = logon;
            m_Timer = StartTimer();
        }

        /// <summary>These lines and no more.</summary>
        public void Add(IEnumerable<string> lines)
        {
            lock (m_Lines)
            {
                m_Lines.AddRange(lines);
                m_Ended = true;
            }
        }

        public void ReadStandardInput()
        {
            Thread reader = new Thread(delegate()
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lock (m_Lines)
                        m_Lines.Add(line);
                lock (m_Lines)
                    m_Ended = true;
            });
            reader.IsBackground = true;
            reader.Start();
        }

        private Timer StartTimer()
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += OnTick;
            timer.Start();
            return timer;
        }

        private void OnTick(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (dialog != null && dialog != m_Seen)
            {
                Console.WriteLine("Dialog \"" + dialog.Text + "\" is open" + Message(dialog));
                if (m_Logon != null && dialog is LogonDlg)
                {
                    lock (m_Lines)
                        m_Lines.InsertRange(0, m_Logon);
                    m_Logon = null;
                }
            }
            m_Seen = dialog;
            string line = null;
            bool ended;
            lock (m_Lines)
            {
                ended = m_Ended && m_Lines.Count == 0;
                if (m_Lines.Count > 0 && (dialog != null || m_Running == 0))
                {
                    line = m_Lines[0].Trim();
                    m_Lines.RemoveAt(0);
                }
            }
            if (line != null && line.Length > 0)
                Run(line, dialog);
            else if (ended && dialog != null)
            {
                Console.WriteLine("Input ended: \"" + dialog.Text + "\" is cancelled");
                if (dialog.CancelButton != null)
                    dialog.CancelButton.PerformClick();
                else
                    dialog.Close();
            }
            else if (ended && m_Running == 0)
            {
                m_Timer.Stop();
                Application.ExitThread();
            }
        }

        private void Run(string line, Form dialog)
        {
            Console.WriteLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, 2);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : "";
            Timer nested = StartTimer();
            m_Running++;
            try
            {
                bool forDialog = Array.IndexOf(DialogWords, verb) >= 0;
                if (forDialog && dialog != null && (verb != "press" || !m_Controls.ContainsKey(rest)))
                    OnDialog(dialog, verb, rest);
                else if (forDialog && verb != "press")
                    Console.WriteLine("  No dialog is open");
                else
                    OnExcel(verb, rest, verb == "press" ? rest : line);
            }
            catch (Exception ex)
            {
                Console.WriteLine("  " + ex.Message);
            }
            finally
            {
                m_Running--;
                nested.Dispose();
            }
        }

        /// <summary>Acts on Excel as its user, then prints the ribbon controls whose state changed.</summary>
        private void OnExcel(string verb, string rest, string id)
        {
            Excel.Worksheet sheet = (Excel.Worksheet)m_Excel.ActiveSheet;
            string cell = rest.Split(' ')[0];
            Dictionary<string, string> before = m_Controls.ToDictionary(c => c.Key, c => Program.Describe(m_Addin, c.Value, m_Excel.ActiveWorkbook));
            XmlElement e = null;
            switch (verb)
            {
                case "select":
                    sheet.get_Range(rest).Select();
                    break;
                case "type":
                    sheet.get_Range(cell).Formula = Unquote(rest.Substring(cell.Length).Trim());
                    break;
                case "print":
                    Print(sheet);
                    break;
                case "save":
                    m_Excel.ActiveWorkbook.SaveAs(Path.GetFullPath(rest), Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    break;
                case "open":
                    m_Excel.Workbooks.Open(Path.GetFullPath(rest), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    break;
                case "sheet":
                    ((Excel.Worksheet)m_Excel.ActiveWorkbook.Worksheets[rest]).Activate();
                    break;
                default:
                    if (!m_Controls.TryGetValue(id, out e))
                    {
                        Console.WriteLine("  No control " + id);
                        return;
                    }
                    m_Addin.OnButtonClick(Program.Control(e, m_Excel.ActiveWorkbook));
                    Console.WriteLine("  " + Program.Describe(m_Addin, e, m_Excel.ActiveWorkbook));
                    break;
            }
            foreach (KeyValuePair<string, XmlElement> c in m_Controls)
            {
                string now = Program.Describe(m_Addin, c.Value, m_Excel.ActiveWorkbook);
                if (c.Value != e && now != before[c.Key])
                    Console.WriteLine("  now " + now);
            }
        }

        /// <summary>
        /// The sheet's used cells as a grid (a formula shown in place of its value, long texts cut), then
        /// the cells of each style other than Normal.
        /// </summary>
        private static void Print(Excel.Worksheet sheet)
        {
            Excel.Range used = sheet.UsedRange;
            Console.WriteLine("  " + sheet.Name + " of " + ((Excel.Workbook)sheet.Parent).Name + ", " + used.Address.Replace("$", "") + ":");
            List<string[]> rows = new List<string[]>();
            SortedDictionary<string, List<string>> styles = new SortedDictionary<string, List<string>>();
            foreach (Excel.Range row in used.Rows)
            {
                List<string> cells = new List<string> { row.Row.ToString() };
                foreach (Excel.Range c in row)
                {
                    string text = (string)c.Formula, style = ((Excel.Style)c.Style).Name;
                    cells.Add(text.Length > 16 ? text.Substring(0, 15) + "~" : text);
                    if (style != "Normal")
                    {
                        if (!styles.ContainsKey(style))
                            styles[style] = new List<string>();
                        styles[style].Add(c.Address.Replace("$", ""));
                    }
                }
                rows.Add(cells.ToArray());
            }
            rows.Insert(0, new[] { "" }.Concat(used.Columns.Cast<Excel.Range>().Select(c => c.Address.Split('$')[1])).ToArray());
            int[] widths = Enumerable.Range(0, rows[0].Length).Select(i => rows.Max(r => r[i].Length)).ToArray();
            foreach (string[] r in rows)
                Console.WriteLine("  " + string.Join("  ", r.Select((t, i) => t.PadLeft(widths[i]))).TrimEnd());
            foreach (KeyValuePair<string, List<string>> style in styles)
                Console.WriteLine("  [" + style.Key + "] " + string.Join(", ", style.Value));
        }

        /// <summary>Acts on the open dialog as its user, then prints its controls whose state changed.</summary>
        private static void OnDialog(Form dialog, string verb, string rest)
        {
            Dictionary<Control, string> before = All(dialog).ToDictionary(c => c, Describe);
            string name = rest.StartsWith("\"") && rest.IndexOf('"', 1) > 0 ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.Split(' ')[0];
            string text = Unquote(rest.Substring(Math.Min(rest.Length, name.Length + (rest.StartsWith("\"") ? 2 : 0))).Trim());
            switch (verb)
            {
                case "show":
                    Console.WriteLine("  " + dialog.GetType().Name + " \"" + dialog.Text + "\"" + Message(dialog));
                    Show(dialog, 2);
                    return;
                case "fill":
                    Control field = Find(dialog, name, c => c is TextBoxBase || c is ComboBox || c is NumericUpDown);
                    // as a user does: into the field, then on to the next one (fields that keep their text on leaving)
                    field.Focus();
                    if (field is NumericUpDown)
                        ((NumericUpDown)field).Value = decimal.Parse(text, CultureInfo.InvariantCulture);
                    else if (field is ComboBox && ((ComboBox)field).DropDownStyle == ComboBoxStyle.DropDownList)
                        Pick(field, text);
                    else
                        field.Text = text;
                    dialog.SelectNextControl(field, true, true, true, true);
                    break;
                case "pick":
                    Pick(Find(dialog, name, c => c is ListControl || c is ListView || c is TreeView), text);
                    break;
                case "check":
                case "uncheck":
                    Control box = Find(dialog, Unquote(rest), c => c is CheckBox || c is RadioButton);
                    if (box is CheckBox)
                        ((CheckBox)box).Checked = verb == "check";
                    else
                        ((RadioButton)box).Checked = verb == "check";
                    break;
                case "press":
                    Button button = (Button)Find(dialog, Unquote(rest), c => c is Button);
                    if (!button.Enabled)
                        Console.WriteLine("  " + Describe(button));
                    button.PerformClick();
                    break;
            }
            if (!dialog.Visible)
                Console.WriteLine("  \"" + dialog.Text + "\" closes");
            else
                foreach (KeyValuePair<Control, string> c in before)
                    if (Describe(c.Key) != c.Value)
                        Console.WriteLine("  now " + Describe(c.Key));
        }

        /// <summary>
        /// A visible control of that kind named so (by Name, or by its text for buttons and check boxes),
        /// else the one of that kind right of or below the label (or inside the group box) of that text.
        /// Names compare without case, spaces and punctuation ("User ID:" is "userid").
        /// </summary>
        private static Control Find(Form dialog, string name, Func<Control, bool> kind)
        {
            string key = Key(name);
            List<Control> shown = All(dialog).Where(c => c.Visible).ToList();
            Control found = shown.FirstOrDefault(c => kind(c) && (Key(c.Name) == key || (c is ButtonBase && Key(c.Text) == key)));
            foreach (Control label in shown.Where(c => found == null && (c is Label || c is GroupBox) && Key(c.Text) == key))
            {
                Point at = Offset(label);
                found = label is GroupBox ? All(label).FirstOrDefault(c => c.Visible && kind(c)) : shown.Where(kind)
                    .Select(c => new { c, p = Offset(c) })
                    .Where(x => x.p.X > at.X && x.p.Y < at.Y + label.Height && at.Y < x.p.Y + x.c.Height || x.p.Y >= at.Y + label.Height - 4)
                    .OrderBy(x => x.p.X > at.X && x.p.Y < at.Y + label.Height ? x.p.X - at.X : 10000 + x.p.Y - at.Y + Math.Abs(x.p.X - at.X))
                    .Select(x => x.c).FirstOrDefault();
            }
            if (found == null)
                throw new ArgumentException("No such control: " + name);
            return found;
        }

        private static string Key(string text)
        {
            return new string((text ?? "").Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
        }

        private static Point Offset(Control c)
        {
            Point p = c.Location;
            for (Control parent = c.Parent; parent != null && !(parent is Form); parent = parent.Parent)
                p.Offset(parent.Location);
            return p;
        }

        /// <summary>
        /// Picks the item of that text as a click does: selects it, toggles it in a multi-selection list,
        /// toggles its check in a list or tree with check boxes. A tree node goes by text or path ("a/b").
        /// </summary>
        private static void Pick(Control list, string item)
        {
            Func<string, bool> same = t => string.Equals(t, item, StringComparison.OrdinalIgnoreCase);
            ListControl items = list as ListControl;
            if (items != null)
            {
                IList all = list is ComboBox ? (IList)((ComboBox)list).Items : ((ListBox)list).Items;
                int i = all.Cast<object>().ToList().FindIndex(o => same(items.GetItemText(o)));
                if (i < 0)
                    throw new ArgumentException("No item " + item + " in " + Describe(list));
                CheckedListBox checkedList = list as CheckedListBox;
                ListBox listBox = list as ListBox;
                if (checkedList != null)
                    checkedList.SetItemChecked(i, !checkedList.GetItemChecked(i));
                if (listBox != null && listBox.SelectionMode != SelectionMode.One)
                    listBox.SetSelected(i, !listBox.GetSelected(i));
                else
                    items.SelectedIndex = i;
                return;
            }
            ListView view = list as ListView;
            if (view != null)
            {
                ListViewItem found = view.Items.Cast<ListViewItem>().FirstOrDefault(x => same(x.Text));
                if (found == null)
                    throw new ArgumentException("No item " + item + " in " + Describe(list));
                if (view.CheckBoxes)
                    found.Checked = !found.Checked;
                else if (view.MultiSelect)
                    found.Selected = !found.Selected;
                else
                    found.Selected = true;
                found.Focused = true;
                return;
            }
            TreeView tree = (TreeView)list;
            TreeNode node = Nodes(tree.Nodes).FirstOrDefault(n => same(n.Text) || same(n.FullPath.Replace(tree.PathSeparator, "/")));
            if (node == null)
                throw new ArgumentException("No node " + item + " in " + Describe(list));
            if (tree.CheckBoxes)
                node.Checked = !node.Checked;
            tree.SelectedNode = node;
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode child in Nodes(n.Nodes))
                    yield return child;
            }
        }

        /// <summary>The controls inside, but not the parts of an up-down box.</summary>
        private static IEnumerable<Control> Children(Control parent)
        {
            return parent is UpDownBase ? Enumerable.Empty<Control>() : parent.Controls.Cast<Control>();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in Children(parent))
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }

        /// <summary>The visible controls, each container with a name or text once, its children below it.</summary>
        private static void Show(Control parent, int depth)
        {
            foreach (Control c in Children(parent))
            {
                if (!c.Visible)
                    continue;
                bool plain = Children(c).Any() && c.Name.Length == 0 && c.Text.Length == 0;
                if (!plain)
                    Console.WriteLine(new string(' ', depth) + Describe(c));
                Show(c, plain ? depth : depth + 2);
            }
        }

        /// <summary>Type, name, text (a password as stars), state and items ("*" selected, "[x]" checked).</summary>
        private static string Describe(Control c)
        {
            TextBox box = c as TextBox;
            string text = box != null && (box.UseSystemPasswordChar || box.PasswordChar != '\0') ? new string('*', c.Text.Length) : c.Text;
            string s = c.GetType().Name + (c.Name.Length > 0 ? " " + c.Name : "") + " \"" + text + "\"";
            if (!c.Enabled)
                s += " disabled";
            if (c is CheckBox || c is RadioButton)
                s += (c is CheckBox ? ((CheckBox)c).Checked : ((RadioButton)c).Checked) ? " checked" : " unchecked";
            List<string> items = null;
            if (c is ComboBox)
                items = ((ComboBox)c).Items.Cast<object>().Select(o => ((ComboBox)c).GetItemText(o)).ToList();
            ListBox list = c as ListBox;
            if (list != null)
                items = Enumerable.Range(0, list.Items.Count).Select(i => (list.GetSelected(i) ? "*" : "")
                    + (list is CheckedListBox && ((CheckedListBox)list).GetItemChecked(i) ? "[x]" : "") + list.GetItemText(list.Items[i])).ToList();
            if (c is ListView)
                items = ((ListView)c).Items.Cast<ListViewItem>().Select(x => (x.Selected ? "*" : "") + (x.Checked ? "[x]" : "") + x.Text).ToList();
            if (c is TreeView)
                items = Nodes(((TreeView)c).Nodes).Select(n => (n.IsSelected ? "*" : "") + (n.Checked ? "[x]" : "") + n.FullPath.Replace(((TreeView)c).PathSeparator, "/")).ToList();
            return items == null ? s : s + " items: " + string.Join(", ", items);
        }

        /// <summary>A message box's text: Mono draws it on its form, which keeps it in a field of its own.</summary>
        private static string Message(Form dialog)
        {
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? "" : ": " + text.GetValue(dialog);
        }

        private static string Unquote(string text)
        {
            return text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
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

            List<string> lines = new List<string>(args);
            int logon = lines.IndexOf("--logon");
            List<string> logonLines = null;
            if (logon >= 0 && logon + 3 < lines.Count)
            {
                logonLines = new List<string> { "fill Environment " + lines[logon + 1], "fill \"User ID\" " + lines[logon + 2],
                    "fill Password " + lines[logon + 3], "press OK" };
                lines.RemoveRange(logon, 4);
            }
            TypedLines typed = new TypedLines(excel, addin, controls, logonLines);
            if (lines.Count > 0)
                typed.Add(lines);
            else
                typed.ReadStandardInput();
            Application.Run();
            controller.Terminate();
            addin.Terminate();
            return 0;
        }

        internal static RibbonControl Control(XmlElement e, object context)
        {
            return new RibbonControl(e.GetAttribute("id"), e.HasAttribute("tag") ? e.GetAttribute("tag") : null, context);
        }

        /// <summary>Label, enabled and visible state as Excel would ask for them.</summary>
        internal static string Describe(Addin addin, XmlElement e, object context)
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
