/*
 * Stores one table's analytics model: the procedure name, the request, the by-dimensions, the
 * slicers, and the hierarchy codes on and off the table. isValid checks whether the hierarchy
 * codes a book now has still match the stored ones.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class BookAnalytics
    {
        public string StpName;
        public AnalyticsModelRequestLocal AnrRequest;

        public List<BookForecastBy> baBys;
        public List<BookAnalyticsSlicer> baSlicers;
        public List<string> _tableHiers;
        public List<string> _nonTableHiers;
         
        public BookAnalytics() { }
        public BookAnalytics(string stpName, AnalyticsModelRequestLocal request, List<BookForecastBy> bys, List<BookAnalyticsSlicer> ss, List<string> tableHiers, List<string> nonTableHiers)
        {
            StpName = stpName;
            AnrRequest = request;
            baBys = bys;
            baSlicers = ss;
            _tableHiers = tableHiers;
            _nonTableHiers = nonTableHiers;
        }

        // If the book has the same table and non-table hierarchies
        public bool isValid(List<string> tabH, List<string> nonTabH)
        {
            // Table Hierarchies
            if (_tableHiers == null)
            {
                if (tabH != null)
                {
                    return false;
                }
            }
            else if (tabH == null)
            {
                return false;
            }
            if (_tableHiers != null && tabH != null)
            {
                if (_tableHiers.Count != tabH.Count)
                {
                    return false;
                }
                Dictionary<string, Boolean> tabletHiers = _tableHiers.ToDictionary(hcode => hcode, hcode => true);
                foreach (string h in tabH)
                {
                    if (tabletHiers.ContainsKey(h) == false)
                    {
                        return false;
                    }
                }
            }

            // NON Table Axes
            // nontablehiers
            if (_nonTableHiers == null)
            {
                if (nonTabH != null)
                {
                    return false;
                }
            }
            else if (nonTabH == null)
            {
                return false;
            }
            if (_nonTableHiers != null && nonTabH != null)
            {
                if (_nonTableHiers.Count != nonTabH.Count)
                {
                    return false;
                }
                Dictionary<string, Boolean> nontableHiers = _nonTableHiers.ToDictionary(hcode => hcode, hcode => true);
                foreach (string h in nonTabH)
                {
                    if (nontableHiers.ContainsKey(h) == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
