using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// What a spread or an adjustment asks of the sheet, for the selected cells of one table:
    /// ranges read as the table's cells and values, the spread dialog, the return codes told to
    /// the user, and the computed values written in one Book transaction.
    /// </summary>
    public class SpreadingHelper : SpreadingHelperInterface
    {
        private readonly TableCell _cell;
        private readonly TableController _tc;
        private SpreadOptions _options;

        public SpreadingHelper(TableCell cell)
        {
            _cell = cell;
            _tc = (TableController)cell.table.tableController;
        }

        /// <summary>The options the last successful spread used (null before one).</summary>
        public SpreadOptions options
        {
            get { return _options; }
        }

        private Excel.Worksheet sheet
        {
            get { return _tc.toCell(new ViewCoordinate(1, 1)).Worksheet; }
        }

        /// <summary>The selected cells of the table's data, with their values, by view row.</summary>
        public SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>> selection()
        {
            return byRow(_cell.book.application.selectedCoordinates(_cell));
        }

        private SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>> byRow(IEnumerable<ViewCoordinate> vcs)
        {
            SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>> rows = new SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>>();
            foreach (ViewCoordinate vc in vcs.Where(vc => _cell.table.getChunk(vc) is DataChunk))
            {
                List<KeyValuePair<ViewCoordinate, object>> row;
                if (!rows.TryGetValue(vc.row, out row))
                {
                    rows.Add(vc.row, row = new List<KeyValuePair<ViewCoordinate, object>>());
                }
                row.Add(new KeyValuePair<ViewCoordinate, object>(vc, value(vc)));
            }
            return rows;
        }

        /// <summary>A data cell's shown value as a number (an empty or text cell is 0).</summary>
        private double value(ViewCoordinate vc)
        {
            object v = _tc.toCell(vc).Value2;
            return v is double ? (double)v : 0.0;
        }

        /// <summary>The sheet address of the cells from first to last of a list.</summary>
        private string address(IEnumerable<ViewCoordinate> vcs)
        {
            List<ViewCoordinate> list = vcs.ToList();
            if (list.Count == 0)
            {
                return string.Empty;
            }
            Excel.Range first = _tc.toCell(list.First()), last = _tc.toCell(list.Last());
            return new Excel.Range(first.Worksheet, first.Row, first.Column, last.Row - first.Row + 1, last.Column - first.Column + 1).Address;
        }

        /// <summary>Validates the spread with the options and writes it, or tells why not.</summary>
        public void spread(SpreadItem si, SpreadOptions so)
        {
            List<List<KeyValuePair<ViewCoordinate, double>>> results;
            SpreadReturnCode rc = si.validateSpreadOverCells(so, out results);
            if (rc != SpreadReturnCode.SPREADOK)
            {
                displaySpreadReturnCode(rc);
                return;
            }
            processSpreadData(si, results);
            _options = so;
        }

        #region SpreadingHelperInterface

        /// <summary>Writes the spread values that change a cell (NaN marks a cell left alone) with the table marked as spreading.</summary>
        public void processSpreadData(SpreadItem si, List<List<KeyValuePair<ViewCoordinate, double>>> destResultList)
        {
            Table t = _cell.table;
            t.doingSpread = true;
            try
            {
                _cell.book.write(t, destResultList.SelectMany(l => l).Where(kv => !double.IsNaN(kv.Value) && kv.Value != value(kv.Key))
                    .Select(kv => new KeyValuePair<ViewCoordinate, object>(kv.Key, kv.Value)), new WriteBackHandler());
            }
            finally
            {
                t.doingSpread = false;
            }
        }

        /// <summary>Shows the spread dialog; OK spreads with the options chosen.</summary>
        public void ShowSpreadDialog(SpreadItem si, SpreadOptions currentSpreadOptions, string sourceStr, string destStr, string weightStr)
        {
            using (SpreadDialog dlg = new SpreadDialog(currentSpreadOptions, si.moreThanOneTimeInSpreadDirection(), sourceStr, destStr))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                SpreadOptions so = dlg.options;
                if (so.spreadPattern == SpreadPattern.CUSTOM && so.spreadCustomType == SpreadCustomType.WEIGHTCELLREFS)
                {
                    so.setCellReferenceWeightRange(this, weightStr);
                }
                spread(si, so);
            }
        }

        public void displaySpreadReturnCode(SpreadReturnCode src)
        {
            if (src != SpreadReturnCode.SPREADOK)
            {
                AppMessageBox.Show("The values cannot be spread: " + src, CommonUtils.getFMSCaptionBoxString());
            }
        }

        /// <summary>Selects the destination range (the source lies in it).</summary>
        public void setSpreadSelectedArea(string srcRangeStr, string destRangeStr)
        {
            sheet.get_Range(string.IsNullOrEmpty(destRangeStr) ? srcRangeStr : destRangeStr).Select();
        }

        public string getRangeAsString(string orignalRangeStr, List<KeyValuePair<ViewCoordinate, object>> rangeList)
        {
            return rangeList == null || rangeList.Count == 0 ? orignalRangeStr : address(rangeList.Select(kv => kv.Key));
        }

        /// <summary>The range's cells by view row with their values; false when a cell lies outside the table's data.</summary>
        public bool getDictionaryFromRange(string rangeStr, out SortedDictionary<int, List<KeyValuePair<ViewCoordinate, object>>> destDict)
        {
            destDict = null;
            List<ViewCoordinate> vcs = new List<ViewCoordinate>();
            foreach (Excel.Range c in sheet.get_Range(rangeStr))
            {
                ViewCoordinate? vc = _tc.toViewCoordinate(c);
                if (vc == null || !(_cell.table.getChunk(vc.Value) is DataChunk))
                {
                    return false;
                }
                vcs.Add(vc.Value);
            }
            destDict = byRow(vcs);
            return destDict.Count > 0;
        }

        public List<double> getValuesFromRange(string rangeStr)
        {
            List<double> values = new List<double>();
            foreach (Excel.Range c in sheet.get_Range(rangeStr))
            {
                object v = c.Value2;
                values.Add(v is double ? (double)v : 0.0);
            }
            return values;
        }

        /// <summary>
        /// The selected spreadable cells changed by a percentage (multiplier) or an amount (offset,
        /// added to each cell, or shared out in proportion to the cells' values); their total
        /// before and after, and with performWrite the new values written.
        /// </summary>
        public SpreadReturnCode processAdjustmentChange(WriteBackResponseHandler wbrh, bool performWrite, AdjustData adj, out double selectedAreaValue, out double adjustedAreaValue)
        {
            List<ViewCoordinate> cells = _cell.book.application.selectedCoordinates(_cell).Where(_cell.table.isCellSpreadable).ToList();
            selectedAreaValue = cells.Sum(value);
            adjustedAreaValue = selectedAreaValue;
            if (cells.Count == 0)
            {
                return SpreadReturnCode.SPREAD_NONWRITEABLE;
            }
            double total = selectedAreaValue;
            if (adj.adjustType == AdjustType.OFFSET && adj.adjustProportional && total == 0)
            {
                return SpreadReturnCode.SPREAD_SOURCEZERO;
            }
            Func<double, double> adjust;
            if (adj.adjustType == AdjustType.MULTIPLIER)
            {
                adjust = v => v * (1 + adj.adjustValue / 100);
            }
            else if (adj.adjustProportional)
            {
                adjust = v => v + adj.adjustValue * v / total;
            }
            else
            {
                adjust = v => v + adj.adjustValue;
            }
            List<KeyValuePair<ViewCoordinate, object>> values = cells.Select(vc => new KeyValuePair<ViewCoordinate, object>(vc, adjust(value(vc)))).ToList();
            adjustedAreaValue = values.Sum(kv => (double)kv.Value);
            if (performWrite)
            {
                _cell.book.write(_cell.table, values.Where(kv => (double)kv.Value != value(kv.Key)), wbrh);
            }
            return SpreadReturnCode.SPREADOK;
        }

        /// <summary>One text row per destination list: each cell's address and the value it would get.</summary>
        public string[][] previewSpreadData(List<List<KeyValuePair<ViewCoordinate, double>>> destResultList)
        {
            return destResultList.Select(l => l.Select(kv => _tc.toCell(kv.Key).Address + " " +
                (double.IsNaN(kv.Value) ? "-" : kv.Value.ToString("N2", CultureInfo.CurrentCulture))).ToArray()).ToArray();
        }

        #endregion
    }
}
