/*
 * Keeps a table's place on its sheet as an Excel workbook name whose RefersTo is parsed each time
 * the sheet, row, column, height or width is asked for. render first blanks the range the name
 * covers, then writes each chunk's values (total rows as formulas), adds member formulas and
 * styles, and finally points the name at the new extent. Everything runs with Excel events off.
 * View coordinates are 1-based and relative to table.row and table.column. The highlight methods
 * change only the highlights dictionary. Crossing lookups map the first data chunk's coordinates
 * to sheet cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Excel = Microsoft.Office.Interop.Excel;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// A table on its sheet. The table is kept under an Excel name (its clientName, "FMS_Object_n")
    /// that refers to the cells it covers: the view's place (ViewInterface) is read from it. As the
    /// table's renderer (RefreshEventInterface) it writes each chunk's values at the table's place
    /// and clears what an earlier, larger layout left; as its ITableController it finds, selects
    /// and highlights crossings on the sheet.
    /// </summary>
    public partial class TableController : ITableController, ViewInterface, RefreshEventInterface
    {
        /// <summary>
        /// Example: "='Data'!$B$3:$E$10" gives sheet Data, col B, row 3, col2 E, row2 10; the
        /// second corner is optional, and a sheet name holding ' or ! does not match.
        /// </summary>
        private static readonly Regex _reference = new Regex(@"^=?'?(?<sheet>[^'!]+)'?!\$?(?<col>[A-Z]+)\$?(?<row>\d+)(:\$?(?<col2>[A-Z]+)\$?(?<row2>\d+))?$");

        public readonly BookController bookController;
        public readonly Table table;
        /// <summary>Highlighted cells (view coordinates) with their colour.</summary>
        public readonly Dictionary<ViewCoordinate, Color> highlights = new Dictionary<ViewCoordinate, Color>();

        public TableController(BookController bookController, Table table)
        {
            this.bookController = bookController;
            this.table = table;
            // A table without a client name gets the next unique one; a missing Excel name is
            // created on the single top-left cell and widened by the first render.
            if (table.clientName == null)
            {
                table.clientName = bookController.book.getNextUniqueViewName(View.Constants.ViewTypes.FMS_Object_);
            }
            if (findName(table.clientName) == null)
            {
                bookController.workbook.Names.Add(table.clientName, reference(table.sheet, table.row, table.column, 1, 1), false);
            }
            // From here the table reaches its place, its renderer and its crossing lookups through
            // this controller.
            table.vi = this;
            table.rei = this;
            table.tableController = this;
        }

        private Excel.Application application
        {
            get { return bookController.application.application; }
        }

        private Excel.Name findName(string name)
        {
            foreach (Excel.Name n in bookController.workbook.Names)
            {
                // Excel names are case-insensitive, so the lookup is too.
                if (string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }
            return null;
        }

        private static string columnLetters(int column)
        {
            string s = "";
            // Base-26 with no zero digit: 28 gives (27 % 26) = 1 → 'B', then column 1 gives 'A',
            // so "AB"; 0 or less gives "".
            for (; column > 0; column = (column - 1) / 26)
            {
                s = (char)('A' + (column - 1) % 26) + s;
            }
            return s;
        }

        private static int columnNumber(string letters)
        {
            // Inverse of columnLetters for upper-case letters, the only ones the pattern captures:
            // "AB" → 1 → 1·26 + 2 = 28.
            return letters.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
        }

        private static string reference(string sheet, int row, int column, int height, int width)
        {
            // A height or width below 1 counts as 1, so the reference always covers at least one
            // cell. Example: sheet Data, row 3, column 2, height 4, width 3 → "='Data'!$B$3:$D$6".
            return string.Format("='{0}'!${1}${2}:${3}${4}", sheet, columnLetters(column), row,
                columnLetters(column + Math.Max(width, 1) - 1), row + Math.Max(height, 1) - 1);
        }

        private Match place()
        {
            Excel.Name n = findName(table.clientName);
            // Match.Empty is unsuccessful, so the getters fall back to null or 0 when the name is
            // gone.
            return n == null ? Match.Empty : _reference.Match(Convert.ToString(n.RefersTo));
        }

        private Excel.Worksheet worksheet
        {
            get
            {
                // Found by name; null after the sheet is renamed or deleted, and render then does
                // nothing.
                foreach (Excel.Worksheet ws in bookController.workbook.Worksheets)
                {
                    if (ws.Name == table.sheet)
                    {
                        return ws;
                    }
                }
                return null;
            }
        }

        /// <summary>The view coordinate of a sheet cell, or null when it is not on the table's sheet or above or left of it.</summary>
        public ViewCoordinate? toViewCoordinate(Excel.Range cell)
        {
            // Only cells above or left are refused; cells below or right of the table still get
            // coordinates, and callers such as isSelected check them against the chunks.
            if (cell.Worksheet.Name != table.sheet || cell.Row < table.row || cell.Column < table.column)
            {
                return null;
            }
            // Example: table at row 5, column 3; cell C5 gives (1, 1) and D7 gives (3, 2).
            return new ViewCoordinate(cell.Row - table.row + 1, cell.Column - table.column + 1);
        }

        /// <summary>The sheet cell of a view coordinate.</summary>
        public Excel.Range toCell(ViewCoordinate vc)
        {
            // Inverse of toViewCoordinate on the table's sheet.
            return new Excel.Range(worksheet, table.row + vc.row - 1, table.column + vc.column - 1, 1, 1);
        }

        #region RefreshEventInterface

        public void preRefresh()
        {
        }

        /// <summary>Writes the chunks at the table's place, clearing the cells of the earlier layout first.</summary>
        public void onRefresh()
        {
            render();
        }

        public void postRefresh()
        {
        }

        public void render()
        {
            Excel.Worksheet ws = worksheet;
            Chunk[] chunks = table.chunks;
            if (ws == null || chunks == null)
            {
                return;
            }
            ApplicationController.withoutEvents(application, () =>
            {
                // The name still covers the previous layout here, so cells a larger earlier
                // drawing left behind are blanked before the name is moved.
                clear(ws);
                // Starting at 1 keeps the name on at least the top-left cell when no chunk is
                // drawn.
                int height = 1, width = 1;
                // Chunks with no values or no extent are neither written nor counted in the new
                // extent.
                foreach (Chunk chunk in chunks.Where(c => c.value != null && c.height > 0 && c.width > 0))
                {
                    Excel.Range cells = new Excel.Range(ws, table.row + chunk.startRow - 1, table.column + chunk.startColumn - 1, chunk.height, chunk.width);
                    if (chunk.type == Chunk.ChunkType.TotalRow)
                    {
                        cells.Formula = SupplementalEvents.totalFormulas(chunk, cells);
                    }
                    else
                    {
                        cells.Value2 = chunk.value;
                    }
                    // Extent in view coordinates: a chunk at startRow 3 with height 4 reaches row
                    // 6.
                    height = Math.Max(height, chunk.startRow + chunk.height - 1);
                    width = Math.Max(width, chunk.startColumn + chunk.width - 1);
                }
                // Runs after the values so formulas and styles are written over them.
                renderMembers(ws);
                Excel.Name n = findName(table.clientName);
                if (n != null)
                {
                    // The name now covers exactly the drawn extent, which the next clear will
                    // blank.
                    n.RefersTo = reference(table.sheet, table.row, table.column, height, width);
                }
            });
        }

        /// <summary>What the view commands add to a drawing: calculated member formulas and member styles.</summary>
        partial void renderMembers(Excel.Worksheet ws);

        private void clear(Excel.Worksheet ws)
        {
            Match m = place();
            if (m.Success && ws != null)
            {
                int row = int.Parse(m.Groups["row"].Value), column = columnNumber(m.Groups["col"].Value);
                int row2 = m.Groups["row2"].Success ? int.Parse(m.Groups["row2"].Value) : row;
                int column2 = m.Groups["col2"].Success ? columnNumber(m.Groups["col2"].Value) : column;
                // Blanks the values and formulas of the range the name last covered.
                new Excel.Range(ws, row, column, row2 - row + 1, column2 - column + 1).Value2 = null;
            }
        }

        /// <summary>The table is gone: its cells are cleared and its name deleted.</summary>
        public void remove()
        {
            // Cleared with events off, then the name deleted, so the table's place is gone
            // afterwards.
            ApplicationController.withoutEvents(application, () => clear(worksheet));
            Excel.Name n = findName(table.clientName);
            if (n != null)
            {
                n.Delete();
            }
        }

        #endregion

        #region ViewInterface

        public string getSheet()
        {
            Match m = place();
            return m.Success ? m.Groups["sheet"].Value : null;
        }

        public int getRow()
        {
            Match m = place();
            return m.Success ? int.Parse(m.Groups["row"].Value) : 0;
        }

        public int getColumn()
        {
            Match m = place();
            return m.Success ? columnNumber(m.Groups["col"].Value) : 0;
        }

        public int getHeight()
        {
            Match m = place();
            // A reference written by reference() always has a second corner, so a drawn table
            // gives at least 1; a name with a single cell gives 0.
            return m.Success && m.Groups["row2"].Success ? int.Parse(m.Groups["row2"].Value) - getRow() + 1 : 0;
        }

        public int getWidth()
        {
            Match m = place();
            return m.Success && m.Groups["col2"].Success ? columnNumber(m.Groups["col2"].Value) - getColumn() + 1 : 0;
        }

        /// <summary>True when the active cell lies in the table.</summary>
        public bool isSelected()
        {
            Excel.Range cell = application.ActiveCell;
            ViewCoordinate? vc = cell == null ? null : toViewCoordinate(cell);
            // The active cell must map into the table and fall in one of its chunks.
            return vc != null && table.getChunk(vc.Value) != null;
        }

        public bool forcedRefresh()
        {
            return false;
        }

        /// <summary>The table's Excel name takes the new name.</summary>
        public string updateClientName(string clientName)
        {
            Excel.Name n = findName(table.clientName);
            if (n != null)
            {
                // Only the Excel name is renamed here; table.clientName is not changed by this
                // method.
                n.Name = clientName;
            }
            return clientName;
        }

        /// <summary>An Excel name: a letter or underscore first, then letters, digits, dots and underscores, and no cell reference.</summary>
        public View.Constants.UserNameReturnCode clientNameValidation(string clientName)
        {
            // The second pattern rejects names that read as a cell reference, such as "AB12".
            if (!Regex.IsMatch(clientName, @"^[A-Za-z_][A-Za-z0-9_.]*$") || Regex.IsMatch(clientName, @"^[A-Za-z]{1,3}\d+$"))
            {
                return View.Constants.UserNameReturnCode.NameNotStandard;
            }
            // Checked case-insensitively against every workbook name, including this table's own.
            return findName(clientName) != null ? View.Constants.UserNameReturnCode.NameAlreadyUsed : View.Constants.UserNameReturnCode.NameOk;
        }

        #endregion

        #region ITableController

        /// <summary>The view coordinates of a crossing's data cells.</summary>
        private IEnumerable<ViewCoordinate> cellsOf(Crossing crossing, Constants.CrossingQueryMode cqm, bool removeEquivalents)
        {
            // Only the first data chunk is used, as in renderMembers.
            DataChunk data = table.chunks == null ? null : table.chunks.OfType<DataChunk>().FirstOrDefault();
            if (data == null)
            {
                yield break;
            }
            foreach (DataChunkCoordinate dcc in table.getDataChunkCoordinates(crossing, cqm, removeEquivalents) ?? new DataChunkCoordinate[0])
            {
                // Data chunk coordinates count from 0 within the chunk: data at (3, 2) and dcc (0,
                // 1) give view cell (3, 3).
                yield return new ViewCoordinate(data.startRow + dcc.row, data.startColumn + dcc.column);
            }
        }

        public void hilightCrossings(List<Crossing> crossings, Color hilightColor)
        {
            foreach (Crossing crossing in crossings)
            {
                foreach (ViewCoordinate vc in cellsOf(crossing, Constants.CrossingQueryMode.Queried, false))
                {
                    // A cell in several crossings keeps the colour of the last one.
                    highlights[vc] = hilightColor;
                }
            }
        }

        public void unhilightAllCrossings()
        {
            highlights.Clear();
        }

        public void unhilightCrossings(List<TupleHM[]> tuples)
        {
            foreach (TupleHM[] tuple in tuples.Where(t => t != null))
            {
                foreach (ViewCoordinate vc in cellsOf(new Crossing(tuple, table.getQuery()), Constants.CrossingQueryMode.Queried, false))
                {
                    highlights.Remove(vc);
                }
            }
        }

        /// <summary>Selects the sheet cell of the crossing's first data cell.</summary>
        public bool selectCrossing(Crossing crossing, Constants.CrossingQueryMode cqm, bool removeEquivalents)
        {
            foreach (ViewCoordinate vc in cellsOf(crossing, cqm, removeEquivalents))
            {
                // Goes to the first cell only and stops; false when the crossing has no data cell
                // in this table.
                application.Goto(toCell(vc), false);
                return true;
            }
            return false;
        }

        public bool isTableOnActiveWorksheet()
        {
            Excel.Worksheet ws = application.ActiveSheet as Excel.Worksheet;
            // The sheet must be a worksheet of this book with the table's sheet name.
            return ws != null && ws.Parent == bookController.workbook && ws.Name == table.sheet;
        }

        /// <summary>True when the book holds modifications made in this table that have not been sent.</summary>
        public bool hasDirtyTable()
        {
            List<WriteBackData> held = bookController.book.writeBackManager.getCommittedWriteBackDataobjects(Constants.WBM_All);
            // Committed write-back entries of every kind are fetched, and only fact entries whose
            // tableId equals this table's name count.
            return held != null && held.OfType<WriteBackDataODCSFact>().Any(w => w.tableId == table.name);
        }

        #endregion
    }
}
