using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>The Book of a workbook kept in the workbook itself, and its offline data beside it.</summary>
    public partial class BookController
    {
        /// <summary>
        /// A Book read back from its workbook: what XML does not keep is linked again (the comment
        /// hooks, each table's Excel name and controller), an offline book takes its
        /// offline data back, then the book is converted from the version it was saved with.
        /// </summary>
        private void relink()
        {
            book.commentControlInterface = this;
            foreach (Table t in (book.views ?? new View.View[0]).OfType<Table>())
            {
                t.clientName = nameAt(t.sheet, t.row, t.column);
                new TableController(this, t);
            }
            if (book.offline && !string.IsNullOrEmpty(book.ldmFileName))
            {
                string file = offlineFileName();
                book.ofld = new OfflineData(file, new OfflineFileStorage(file), false);
                ((ServerProvider)book.serverProvider).goOffline(book, false);
            }
            book.convert();
        }

        /// <summary>The table name ("FMS_Object_n") that refers to a block whose top left is the given cell, or null.</summary>
        private string nameAt(string sheet, int row, int column)
        {
            Regex topLeft = new Regex(@"^=?'?" + Regex.Escape(sheet) + @"'?!\$?(?<col>[A-Z]+)\$?(?<row>\d+)");
            foreach (Excel.Name n in workbook.Names)
            {
                Match m = topLeft.Match(Convert.ToString(n.RefersTo));
                if (n.Name.StartsWith(View.Constants.ViewTypes.FMS_Object_.ToString()) && m.Success && int.Parse(m.Groups["row"].Value) == row
                    && m.Groups["col"].Value.Aggregate(0, (c, ch) => c * 26 + ch - 'A' + 1) == column)
                {
                    return n.Name;
                }
            }
            return null;
        }

        /// <summary>The file beside the workbook that holds its offline data.</summary>
        public string offlineFileName()
        {
            string dir = string.IsNullOrEmpty(workbook.Path) ? Path.GetTempPath() : workbook.Path;
            return Path.Combine(dir, string.IsNullOrEmpty(book.ldmFileName) ? workbook.Name + ".offline.xml" : book.ldmFileName);
        }

        /// <summary>Writes the Book into its workbook (when it holds a view), as saving the workbook keeps it.</summary>
        public void saveToWorkbook()
        {
            if (book.views != null && book.views.Length > 0)
            {
                BookStore.write(workbook, book);
            }
        }
    }
}
