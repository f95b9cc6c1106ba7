// Stands in for the planning server's allocation calls of the FM Excel service (part of the planning-server
// stand-in, see Program.cs): a value written at a rollup crossing (a time parent, or a parent of any dimension
// under automatic allocation) is shared out over the writable leaf crossings below it, in proportion to their
// current values or evenly, so that the rollup then reads the value written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class AllocationService
    {
        // The time spread patterns of the add-in's WritableTimeRollUp.SpreadPattern.
        private const int SpreadProportional = 0, SpreadEvenly = 2;

        public static XElement Answer(PlanningModel model, string op, XElement b)
        {
            XNamespace svc = FmExcelService.Svc;
            if (op == "allocateAcrossTimeBulkRequest")
                return new XElement(svc + "allocateAcrossTimeBulkResponse", Soap.Children(b, "requestList")
                    .Select(r => new XElement(svc + "responseList", AcrossTime(model, r))));
            // writebackAndReconcile: each batch of crossings comes with its allocation request.
            XElement[] requests = Soap.Children(b, "reconcileRequests").ToArray();
            return new XElement(svc + "writebackAndReconcileResponse", Soap.Children(b, "writebackData").Select((d, i) =>
            {
                XElement request = i < requests.Length ? requests[i] : null;
                return new XElement(svc + "resultList", FmExcelService.Write(model, d, (cube, crossing, value) => Allocate(model, cube, crossing, value, TimeOnly(cube, request), Pattern(request))));
            }));
        }

        /// <summary>A time parent's value shared over its leaf periods: "OK", or the error the add-in reads.</summary>
        private static string AcrossTime(PlanningModel model, XElement r)
        {
            Cube cube = model.FindCube(OdcsService.Int(r, "factSetID"));
            List<Member> crossing = FmExcelService.Crossing(model, cube, OdcsService.Ints(r, "sourceDimensionIDs"), OdcsService.Ints(r, "sourceMemberIDs"));
            double value = double.Parse(Soap.Text(r, "sourceValue"), CultureInfo.InvariantCulture);
            if (double.IsNaN(value))
                return "ERROR:VALUE_IS_NaN";
            int result = Allocate(model, cube, crossing, value, cube.Dimensions.FindIndex(d => d.Type == "TIME"), OdcsService.Int(r, "spreadingPattern"));
            return result == FmExcelService.OK ? "OK" : "ERROR:NO_ALLOCATABLE_ADDITIVE_CELLS";
        }

        /// <summary>The time dimension's place when the request allocates across time only, else -1 (every rollup).</summary>
        private static int TimeOnly(Cube cube, XElement request)
        {
            return request != null && Soap.Text(request, "spreadingPattern") != null ? cube.Dimensions.FindIndex(d => d.Type == "TIME") : -1;
        }

        private static int Pattern(XElement request)
        {
            return request == null ? SpreadProportional : OdcsService.Int(request, "spreadingPattern", SpreadProportional);
        }

        /// <summary>
        /// Shares value over the writable leaf crossings below the crossing (below its members of the dimension
        /// at onlyDim, or of every rolling-up dimension when onlyDim is -1): what the protected leaves hold
        /// stays, the rest is spread in proportion to the writable leaves' values, or evenly when they add
        /// up to nothing or the pattern says so. Returns a write-back result code.
        /// </summary>
        internal static int Allocate(PlanningModel model, Cube cube, List<Member> crossing, double value, int onlyDim, int pattern)
        {
            // leaf crossings with the product of the member weights on the way down
            List<Tuple<List<Member>, double>> leaves = new List<Tuple<List<Member>, double>> { Tuple.Create(new List<Member>(crossing), 1.0) };
            for (int i = 0; i < crossing.Count; i++)
            {
                if (!cube.Dimensions[i].RollsUp || (onlyDim >= 0 && i != onlyDim))
                    continue;
                int pos = i;
                leaves = leaves.SelectMany(l => Leaves(crossing[pos], 1.0).Select(m =>
                {
                    List<Member> c = new List<Member>(l.Item1);
                    c[pos] = m.Item1;
                    return Tuple.Create(c, l.Item2 * m.Item2);
                })).ToList();
            }
            List<Tuple<List<Member>, double>> writable = leaves.Where(l => model.WhyReadOnly(cube, l.Item1) == null).ToList();
            if (writable.Count == 0)
                return FmExcelService.ErrorProtectedCrossing;
            Func<Tuple<List<Member>, double>, double> current = l => l.Item2 * (model.Value(cube, l.Item1) ?? 0);
            double rest = value - leaves.Except(writable).Sum(current);
            double movable = writable.Sum(current);
            foreach (Tuple<List<Member>, double> l in writable)
            {
                double v = (pattern == SpreadEvenly || movable == 0) ? rest / writable.Count : current(l) * rest / movable;
                model.Write(cube, l.Item1, v / l.Item2);
            }
            return FmExcelService.OK;
        }

        private static IEnumerable<Tuple<Member, double>> Leaves(Member m, double weight)
        {
            if (m.IsLeaf)
                return new[] { Tuple.Create(m, weight) };
            return m.Children.SelectMany(c => Leaves(c, weight * c.Weight));
        }
    }
}
