// Stands in for the planning server's data validation (part of the planning-server stand-in, see Program.cs):
// the validation rules of the model's cubes (PlanningModel.xml, <validate>: the members a rule covers, the
// least and most value it allows) checked on the cubes' stored values. Each table asked for is answered
// with the crossings that fail, as positions on a scope of the failing members (the server knows the form's
// tables only by their codes, so each is answered with every cube's failures).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class ValidationService
    {
        private static readonly XNamespace Axis = "http://soap.xsd.client.odcs.solutions.garretra.com";

        public static XElement Answer(PlanningModel model, XElement b, string op)
        {
            List<XElement> tables = new List<XElement>();
            foreach (string table in Soap.Children(b, "tableCodeList").Select(t => t.Value))
                foreach (Cube cube in model.Cubes)
                {
                    List<List<Member>> crossings = cube.Cells.Keys.Select(k => k.Split(',').Select(id => model.MembersById[int.Parse(id, CultureInfo.InvariantCulture)]).ToList()).ToList();
                    var failed = cube.Validations.Select(rule => new { rule, cells = crossings.Where(c => Fails(model, cube, rule, c)).ToList() })
                        .Where(r => r.cells.Count > 0).ToList();
                    if (failed.Count > 0)
                        tables.Add(TableResponse(table, cube, failed.Select(r => r.rule).ToList(), failed.Select(r => r.cells).ToList()));
                }
            return new XElement(FmExcelService.Svc + op.Replace("Request", "Response"),
                new XElement("dataValidationResponse", new XElement("failed", false), tables));
        }

        /// <summary>Whether a rule covers the crossing (a member of each of its dimensions at or above it) and its value is out of the rule's bounds.</summary>
        private static bool Fails(PlanningModel model, Cube cube, XElement rule, List<Member> crossing)
        {
            List<Member> members = rule.Elements("member").Select(m => model.FindMember(cube, (string)m.Attribute("code"))).ToList();
            if (!members.GroupBy(m => m.Hierarchy.Dimension).All(g => crossing.Any(c => g.Any(m => m.IsSelfOrAncestorOf(c)))))
                return false;
            double value = model.Value(cube, crossing) ?? 0;
            return value > ((double?)rule.Attribute("max") ?? double.MaxValue) || value < ((double?)rule.Attribute("min") ?? double.MinValue);
        }

        /// <summary>
        /// The failing cells of a table: the rules that fail, the scope (per cube dimension, the members of the
        /// failing cells), each cell's position on the scope's axes and the index of its rule.
        /// </summary>
        private static XElement TableResponse(string table, Cube cube, List<XElement> rules, List<List<List<Member>>> cells)
        {
            List<List<Member>> axes = cube.Dimensions.Select((d, i) => cells.SelectMany(r => r).Select(c => c[i]).Distinct().OrderBy(m => m.Id).ToList()).ToList();
            List<int> ruleIds = new List<int>();
            List<int> tupleIdxs = new List<int>();
            for (int r = 0; r < rules.Count; r++)
                foreach (List<Member> crossing in cells[r])
                {
                    ruleIds.Add(r);
                    tupleIdxs.AddRange(crossing.Select((m, i) => axes[i].IndexOf(m)));
                }
            return new XElement("tableResponses",
                new XElement("ruleIDs", Codec.Compress(ruleIds, 0)),
                rules.Select(r => new XElement("rules",
                    new XElement("displayString", (string)r.Attribute("text")),
                    new XElement("name", (string)r.Attribute("name")),
                    new XElement("ruleType", (int)r.Attribute("type")))),
                new XElement("scope",
                    cube.Dimensions.Select((d, i) => new XElement("axes",
                        new XElement(Axis + "compressedMemberIDs", Codec.Compress(axes[i].Select(m => m.Id).ToList(), 0)),
                        new XElement(Axis + "dimensionID", d.Id),
                        new XElement(Axis + "hierarchyID", axes[i][0].Hierarchy.Id))),
                    new XElement("vCubeId", cube.Id)),
                new XElement("tableCode", table),
                new XElement("tupleIdxs", Codec.Compress(tupleIdxs, 0)));
        }
    }
}
