// Stand-in for Excel's workbook file: Workbook.SaveAs/Save/SaveCopyAs write the workbook (sheets with
// their visibility, cells with values, formulas and styles, charts, names, styles and document
// properties) to a plain XML file, and Workbooks.Open reads it back.
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Workbook
    {
        /// <summary>
        /// Unlike Excel, which writes the workbook in its own file formats, this stub keeps only
        /// what is written here. Column widths, formatting beyond a style name, and other workbook
        /// settings are not saved.
        /// </summary>
        internal void Write(string file)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement book = Add(doc, "workbook", "active", m_ActiveSheet == null ? "" : m_ActiveSheet.Name);
            foreach (Worksheet ws in m_Sheets.m_Items)
            {
                XmlElement sheet = Add(book, "sheet", "name", ws.Name, "visible", ws.Visible.ToString());
                foreach (Range cell in ws.UsedCells(true))
                {
                    object value = cell.Value2;
                    string formula, style;
                    XmlElement c = Add(sheet, "cell", "row", cell.Row.ToString(), "column", cell.Column.ToString());
                    if (value != null)
                    {
                        c.SetAttribute("type", value.GetType().FullName);
                        c.SetAttribute("value", value is double ? Number((double)value) : Convert.ToString(value, CultureInfo.InvariantCulture));
                    }
                    if (ws.m_Formulas.TryGetValue(Worksheet.Key(cell.Row, cell.Column), out formula))
                        c.SetAttribute("formula", formula);
                    if (ws.m_Styles.TryGetValue(Worksheet.Key(cell.Row, cell.Column), out style))
                        c.SetAttribute("style", style);
                }
                // Each chart keeps only its name, position, size and source range. Excel also
                // saves the chart's type, series and formatting with the workbook.
                foreach (ChartObject chart in (ChartObjects)ws.ChartObjects())
                    Add(sheet, "chart", "name", chart.Name, "left", Number(chart.Left), "top", Number(chart.Top),
                        "width", Number(chart.Width), "height", Number(chart.Height),
                        "source", chart.Chart.SourceData == null ? "" : chart.Chart.SourceData.Address);
            }
            foreach (Name n in m_Names)
                Add(book, "name", "name", n.Name, "refersTo", Convert.ToString(n.RefersTo), "visible", n.Visible.ToString());
            // Only the names of custom styles are written, not their formatting, which Excel does
            // save with the workbook.
            foreach (Style s in m_Styles)
                if (!s.BuiltIn)
                    Add(book, "style", "name", s.Name);
            foreach (DocumentProperties properties in new[] { m_Builtin, m_Custom })
                foreach (DocumentProperty p in properties)
                    Add(book, "property", "name", p.Name, "custom", (properties == m_Custom).ToString(),
                        "type", p.Type.ToString(), "value", Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            doc.Save(file);
        }

        internal void Read(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement sheet in doc.DocumentElement.SelectNodes("sheet"))
            {
                Worksheet ws = new Worksheet(this, sheet.GetAttribute("name"));
                ws.m_Visible = (XlSheetVisibility)Enum.Parse(typeof(XlSheetVisibility), sheet.GetAttribute("visible"));
                m_Sheets.m_Items.Add(ws);
                if (ws.Name == doc.DocumentElement.GetAttribute("active"))
                    m_ActiveSheet = ws;
                foreach (XmlElement c in sheet.SelectNodes("cell"))
                {
                    int row = int.Parse(c.GetAttribute("row")), column = int.Parse(c.GetAttribute("column"));
                    if (c.HasAttribute("type"))
                        ws.SetValue(row, column, Convert.ChangeType(c.GetAttribute("value"), Type.GetType(c.GetAttribute("type")), CultureInfo.InvariantCulture));
                    if (c.HasAttribute("formula"))
                        ws.m_Formulas[Worksheet.Key(row, column)] = c.GetAttribute("formula");
                    if (c.HasAttribute("style"))
                        ws.m_Styles[Worksheet.Key(row, column)] = c.GetAttribute("style");
                }
                foreach (XmlElement c in sheet.SelectNodes("chart"))
                {
                    ChartObject chart = ((ChartObjects)ws.ChartObjects()).Add(Number(c, "left"), Number(c, "top"), Number(c, "width"), Number(c, "height"));
                    chart.Name = c.GetAttribute("name");
                    if (c.GetAttribute("source").Length > 0)
                        chart.Chart.SetSourceData(ws.get_Range(c.GetAttribute("source")));
                }
            }
            foreach (XmlElement n in doc.DocumentElement.SelectNodes("name"))
                m_Names.Add(n.GetAttribute("name"), n.GetAttribute("refersTo"), bool.Parse(n.GetAttribute("visible")));
            foreach (XmlElement s in doc.DocumentElement.SelectNodes("style"))
                m_Styles.Add(s.GetAttribute("name"), Type.Missing);
            foreach (XmlElement p in doc.DocumentElement.SelectNodes("property"))
            {
                DocumentProperties properties = bool.Parse(p.GetAttribute("custom")) ? m_Custom : m_Builtin;
                MsoDocProperties type = (MsoDocProperties)Enum.Parse(typeof(MsoDocProperties), p.GetAttribute("type"));
                string text = p.GetAttribute("value");
                object value = type == MsoDocProperties.msoPropertyTypeString ? text
                    : type == MsoDocProperties.msoPropertyTypeBoolean ? (object)bool.Parse(text)
                    : type == MsoDocProperties.msoPropertyTypeDate ? (object)DateTime.Parse(text, CultureInfo.InvariantCulture)
                    : double.Parse(text, CultureInfo.InvariantCulture);
                if (properties.m_Items.ContainsKey(p.GetAttribute("name")))
                    properties[p.GetAttribute("name")].Value = value;
                else
                    properties.Add(p.GetAttribute("name"), false, type, value, Type.Missing);
            }
            if (m_ActiveSheet == null && m_Sheets.m_Items.Count > 0)
                m_ActiveSheet = m_Sheets.m_Items[0];
        }

        /// <summary>A new child element with the given attribute name/value pairs.</summary>
        private static XmlElement Add(XmlNode parent, string name, params string[] attributes)
        {
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement e = doc.CreateElement(name);
            for (int i = 0; i < attributes.Length; i += 2)
                e.SetAttribute(attributes[i], attributes[i + 1]);
            parent.AppendChild(e);
            return e;
        }

        private static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double Number(XmlElement e, string attribute)
        {
            return double.Parse(e.GetAttribute(attribute), CultureInfo.InvariantCulture);
        }
    }
}
