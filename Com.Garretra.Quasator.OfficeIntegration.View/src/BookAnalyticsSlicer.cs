using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// A slicer is valid only if every chosen member code can be navigated in the table's display
    /// hierarchy.
    /// </summary>
    public class BookAnalyticsSlicer : BookForecastSlicer
    {
        public BookAnalyticsSlicer() { }
        public BookAnalyticsSlicer(string dimTypeCode, MetaDataEntity.DisplayMode memMode, List<string> members, QueryHierarchy qh) : base(dimTypeCode, memMode, members, qh) { _members = members; _queryHierarchy = qh; }
        /// For the current optyions present in the SASECSIntegration, can checked only for member validity & not the option
        /// Needs additional information to be evaluable
        //is the supplied option string
        //<ENTRY DIMTYPE="Time" COMBINE="" ERROR="off" RULES="" RESTRICT="on" MODE="Range">200803 to 201409</ENTRY>
        // Points to the hierarchy
        // Incase of LVCTs <ENTRY DIMTYPE="Line Item" COMBINE="" ERROR="off" RULES="" RESTRICT="on" MODE="Member">QID426478_L4</ENTRY>
        public override bool isValid(Table table,  Query query)
        {
            // Any exception during the check is treated as invalid rather than passed on.
            try
            {
                if (_queryHierarchy == null)
                {
                    return false;
                }
                if (table == null)
                {
                    return false;
                }

                QueryHierarchy tableQueryHier = getTableQueryHierarchy(table, query);
                if (tableQueryHier == null)
                {
                    return false;
                }

                // The check changes the stored hierarchy's override to the table's current display
                // hierarchy.
                _queryHierarchy.hierarchyOverride = tableQueryHier.getMainBlockDisplayHierarchy(table.getCube(), (OverrideProviderInterface)query);
                if (_queryHierarchy.members == null)
                {
                    return false;
                }
                Member[][] navMems = null;
                Query tempQuery = QueryHierarchy.attachBasicQuery(_queryHierarchy, table.getCube(), (Hierarchy)tableQueryHier.getMainBlockDisplayHierarchy(table.getCube(), (OverrideProviderInterface)query));
                navMems = _queryHierarchy.getNavigableMembers(tempQuery.cube, (OverrideProviderInterface)tempQuery);
                if (navMems == null || navMems.Length == 0 || navMems[0] == null || navMems[0].Length == 0)
                {
                    return false;// All options, hiers are members -- so if null no way to be valid
                }
                Dictionary<string, bool> allowedCodes = new Dictionary<string, bool>();
                // Add throws on a duplicate code; the catch then reports the slicer as invalid.
                foreach (Member m in navMems[0])
                {
                    allowedCodes.Add(m.Code, false);
                }
                if (_members == null || _members.Count == 0)
                {
                    return false; // Cannot have this without member
                }
                foreach (String memberCode in _members)
                {
                    if (!allowedCodes.ContainsKey(memberCode))
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
