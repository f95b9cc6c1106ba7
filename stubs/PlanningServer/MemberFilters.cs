// Stands in for the planning server's table member filters (the "member combinations" a table
// filters out): the cells of a filtered combination are hidden at table level, and the filter's
// dimension types take part in the table's visibility rules.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class MemberFilters
    {
        /// <summary>The table-level visibility bit (of the query's bit mask and of a hidden cell).</summary>
        public const int TableVisibility = 0x40;

        /// <summary>
        /// The filtered combinations, "dimTypeId:memberId,dimTypeId:memberId;..." (one a filter), when
        /// the bit mask asks for table-level visibility; none otherwise.
        /// </summary>
        public static List<KeyValuePair<int, int>[]> Parse(string combinations, int mask)
        {
            if ((mask & TableVisibility) == 0 || string.IsNullOrEmpty(combinations))
                return new List<KeyValuePair<int, int>[]>();
            return combinations.Split(';').Where(f => f.Length > 0).Select(f => f.Split(',').Select(t =>
            {
                string[] parts = t.Split(':');
                return new KeyValuePair<int, int>(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
            }).ToArray()).ToList();
        }

        /// <summary>The filters of a data protection query (its combinations under its bit mask).</summary>
        public static List<KeyValuePair<int, int>[]> Of(XElement dpq)
        {
            return dpq == null ? Parse(null, 0) : Parse(Soap.Text(dpq, "filterMemberCombinationRules"), OdcsService.Int(dpq, "bitMask"));
        }

        /// <summary>True when the crossing holds every member of one of the filters.</summary>
        public static bool Hides(List<KeyValuePair<int, int>[]> filters, List<Member> crossing)
        {
            return filters.Any(f => f.All(t => crossing.Any(m => m.Hierarchy.Dimension.TypeId == t.Key && m.Id == t.Value)));
        }

        /// <summary>The dimension types the filters name.</summary>
        public static IEnumerable<int> DimensionTypes(List<KeyValuePair<int, int>[]> filters)
        {
            return filters.SelectMany(f => f.Select(t => t.Key));
        }
    }
}
