using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// A Book kept in its workbook: its XML on a very hidden sheet, in pieces down column A (a cell
    /// holds at most 32767 characters). Written when the workbook is saved, read when it opens.
    /// </summary>
    public static class BookStore
    {
        public const string SheetName = "FMSBook";
        private const int PieceLength = 32000;
        private static XmlSerializer _serializer;

        private static XmlSerializer serializer
        {
            get { return _serializer ?? (_serializer = new XmlSerializer(typeof(Book))); }
        }

        public static string toXml(Book book)
        {
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, book);
            return xml.ToString();
        }

        /// <summary>
        /// The Book as read, each view given its book (a table reaches its server through it); the
        /// other XmlIgnore links (server, interfaces, Excel names) are still null.
        /// </summary>
        public static Book fromXml(string xml)
        {
            Book book = (Book)serializer.Deserialize(new StringReader(xml));
            foreach (View.View v in book.views ?? new View.View[0])
            {
                v.book = book;
            }
            return book;
        }

        /// <summary>Writes the Book's XML onto the workbook's Book sheet (made very hidden on first use).</summary>
        public static void write(Excel.Workbook wb, Book book)
        {
            string xml = toXml(book);
            ApplicationController.withoutEvents(wb.Application, () =>
            {
                Excel.Worksheet sheet = find(wb);
                if (sheet == null)
                {
                    object active = wb.ActiveSheet;
                    sheet = (Excel.Worksheet)wb.Worksheets.Add(Type.Missing, wb.Worksheets[wb.Worksheets.Count], Type.Missing, Type.Missing);
                    sheet.Name = SheetName;
                    sheet.Visible = Excel.XlSheetVisibility.xlSheetVeryHidden;
                    ((Excel.Worksheet)active).Activate();
                }
                sheet.UsedRange.ClearContents();
                int pieces = (xml.Length + PieceLength - 1) / PieceLength;
                for (int i = 0; i < pieces; i++)
                {
                    ((Excel.Range)sheet.Cells[i + 1, 1]).Value2 = xml.Substring(i * PieceLength, Math.Min(PieceLength, xml.Length - i * PieceLength));
                }
            });
        }

        /// <summary>The Book XML a workbook holds, or null when it holds none.</summary>
        public static string read(Excel.Workbook wb)
        {
            Excel.Worksheet sheet = find(wb);
            if (sheet == null)
            {
                return null;
            }
            StringBuilder xml = new StringBuilder();
            for (int row = 1; ; row++)
            {
                string piece = ((Excel.Range)sheet.Cells[row, 1]).Value2 as string;
                if (string.IsNullOrEmpty(piece))
                {
                    break;
                }
                xml.Append(piece);
            }
            return xml.Length == 0 ? null : xml.ToString();
        }

        private static Excel.Worksheet find(Excel.Workbook wb)
        {
            foreach (Excel.Worksheet sheet in wb.Worksheets)
            {
                if (sheet.Name == SheetName)
                {
                    return sheet;
                }
            }
            return null;
        }
    }
}
