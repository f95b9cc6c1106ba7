// Stands in for the planning server's supplemental data service (part of the planning-server stand-in, see
// Program.cs): the built-in provider of supplemental schedules. A schedule breaks a member of a cube
// dimension (the detail owner, e.g. an account) into detail lines, with a value per line and measure member
// (members of another dimension of the cube, e.g. months) at the slicers' members. Schedules, lines and
// values are kept for the run, per environment. Document/literal, bare, in the namespace of the add-in's
// SOAPServiceSupplementalDataService proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal class SupplementalSchedule
    {
        public int Id;
        public string Model;
        public string Detail;
        public string Measure;
    }

    internal class DetailLine
    {
        public string Code;
        public string Name;
        public string Description;
        public int State;
        /// <summary>The detail owner member the line belongs to (the details' scope is global: the same lines at every slicer member).</summary>
        public string Owner;
    }

    internal class SupplementalService
    {
        public static readonly XNamespace Ns = "http://www.garretra.com/schema/solutions/hcm/FMIntegration";
        private const int DetailValid = 1, MeasureValid = 2, SlicerValid = 4;
        private const int ColumnTotal = 1, ValueNumber = 0, EditAlways = 0, NewlyAdded = 1;
        private static readonly Dictionary<PlanningEnvironment, SupplementalService> s_Stores = new Dictionary<PlanningEnvironment, SupplementalService>();

        public readonly List<SupplementalSchedule> Schedules = new List<SupplementalSchedule>();
        public readonly List<DetailLine> Lines = new List<DetailLine>();
        /// <summary>Values by schedule, line and the members of the value's crossing.</summary>
        private readonly Dictionary<string, double> m_Values = new Dictionary<string, double>();
        private int m_LastLine;

        public static SupplementalService Of(PlanningEnvironment environment)
        {
            SupplementalService store;
            if (!s_Stores.TryGetValue(environment, out store))
                s_Stores[environment] = store = new SupplementalService();
            return store;
        }

        public static XElement Answer(SoapCall c)
        {
            c.RequireUser();
            XElement b = c.Body;
            string op = b == null ? "" : b.Name.LocalName.Replace("Request", "");
            SupplementalService store = Of(c.Environment);
            switch (op)
            {
                case "getStatus":
                    return Reply(op, new XElement(Ns + "status", "available"));
                case "getValidDimensions":
                    return Reply(op, Soap.Children(b, "proposedDimensions").Select(d => new XElement(Ns + "dimensionValidity", Validity(Role(d)))));
                case "getMemberTypeNames":
                    return Reply(op, Soap.Children(b, "dimensions").Select(d => new XElement(Ns + "names", Dimension(c, d).Name)));
                case "getMeasureDimensionMembers":
                    return Reply(op, Dimension(c, Soap.Children(b, "measureDimension").First()).Hierarchies[0].Members.Where(m => m.IsLeaf)
                        .Select(m => new XElement(Ns + "members", Member(m.Code, m.Name, m.Description),
                            new XElement(Ns + "columnOperation", ColumnTotal), new XElement(Ns + "editRule", EditAlways), new XElement(Ns + "valueType", ValueNumber))));
                case "createSupplementalSchedule":
                    {
                        SupplementalSchedule s = new SupplementalSchedule
                        {
                            Id = store.Schedules.Count + 1,
                            Model = Text(b, "modelEnv", "modelCode"),
                            Detail = Text(b, "detailDimension", "dimensionTypeCode"),
                            Measure = Text(b, "measureDimension", "dimensionTypeCode")
                        };
                        store.Schedules.Add(s);
                        return Reply(op, new XElement(Ns + "scheduleId", s.Id));
                    }
                case "getDetailDimensionMembers":
                    return Reply(op, store.LinesOf(b, Soap.Text(b, "detailParentMemberCode")).Select(l => new XElement(Ns + "members", Member(l.Code, l.Name, l.Description), new XElement(Ns + "memberState", l.State))));
                case "getValues":
                    return Reply(op, store.Values(b));
                case "setValues":
                    store.SetValues(b);
                    return Reply(op);
                case "getDetailDimensionMemberPrompt":
                    return Reply(op, new XElement(Ns + "prompts", store.NewLine(b)));
                case "cancelDetailDimensionMemberPrompt":
                    // The prompts keep no state here: a cancelled new line was never added.
                    return Reply(op);
                case "removeDetailDimensionMember":
                    store.Remove(Text(b, "detailMember", "code"), Text(b, "detailDimension", "dimensionTypeCode"));
                    return Reply(op);
                case "updateDetailDimensionMember":
                    {
                        DetailLine line = store.Lines.First(l => l.Code == Soap.Text(b, "detailMemberCode"));
                        line.Name = Soap.Text(b, "detailMemberName");
                        line.Description = Soap.Text(b, "detailMemberDescription");
                        return Reply(op);
                    }
                case "copyDetailDimensionMember":
                    store.Copy(Text(b, "detailMember", "code"), Text(b, "detailDimension", "dimensionTypeCode"), Soap.Text(b, "targetParentMemberCode"));
                    return Reply(op);
                default:
                    throw new FaultException("soap:Client", "SupplementalDataService has no operation " + op + ".");
            }
        }

        /// <summary>
        /// The FMExcelService operations about supplemental schedules (the code a schedule is known by,
        /// the scope of its details: global, the same lines in every form set), or null for another operation.
        /// </summary>
        public static XElement FmAnswer(SoapCall c, string op)
        {
            const int GlobalScope = 2;
            switch (op)
            {
                case "getSupplementalScheduleCodeRequest":
                    return new XElement(FmExcelService.Svc + "getSupplementalScheduleCodeResponse", new XElement("code", "SCHEDULE" + OdcsService.Int(c.Body, "scheduleId")));
                case "getSupplementalDetailsScopeRequest":
                case "getSupplementalScopeForDetailRequest":
                    return new XElement(FmExcelService.Svc + op.Replace("Request", "Response"), new XElement("scope", GlobalScope));
                default:
                    return null;
            }
        }

        private static XElement Reply(string op, params object[] content)
        {
            return new XElement(Ns + (op + "Response"), content);
        }

        private static object[] Member(string code, string name, string description)
        {
            return new object[] { new XElement(Ns + "code", code), new XElement(Ns + "name", name), new XElement(Ns + "description", description ?? "") };
        }

        private static string Text(XElement b, string child, string name)
        {
            XElement e = Soap.Children(b, child).FirstOrDefault();
            return e == null ? null : Soap.Text(e, name);
        }

        private static int Role(XElement dimension)
        {
            return int.Parse(Soap.Text(dimension, "dimensionTypeRole") ?? "0", CultureInfo.InvariantCulture);
        }

        /// <summary>Accounts are broken into detail lines, time members are measured, every dimension may slice.</summary>
        private static int Validity(int role)
        {
            return SlicerValid | (role == 1 ? DetailValid : 0) | (role == 11 ? MeasureValid : 0);
        }

        private static Dimension Dimension(SoapCall c, XElement dimension)
        {
            string code = Soap.Text(dimension, "dimensionTypeCode");
            Dimension d = c.Model.Dimensions.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
            if (d == null)
                throw new FaultException("soap:Client", "No dimension " + code + ".");
            return d;
        }

        /// <summary>
        /// A new detail line is asked for in two turns: first the prompts for its name and description,
        /// then, given their values, the line is added under the owner (newly added until saved) and no further prompt follows.
        /// </summary>
        private string NewLine(XElement b)
        {
            string answers = Soap.Text(b, "promptValuesXML");
            XElement values = string.IsNullOrEmpty(answers) || !answers.TrimStart().StartsWith("<PromptValues") ? null : XElement.Parse(answers);
            if (values == null)
                return new XElement("PromptGroup", new XAttribute("kind", "Prompt"),
                    new[] { "Name", "Description" }.Select(n => new XElement("Definition", new XAttribute("type", "Text"), new XAttribute("name", n),
                        new XElement("Label", new XAttribute("culture", ""), n)))).ToString();
            Func<string, string> value = n => (string)values.Elements("Value").FirstOrDefault(v => (string)v.Attribute("name") == n);
            string name = value("Name");
            if (string.IsNullOrEmpty(name))
                throw new FaultException("soap:Client", "A detail line needs a name.");
            Lines.Add(new DetailLine
            {
                Code = "DETAIL" + ++m_LastLine,
                Name = name,
                Description = value("Description"),
                State = NewlyAdded,
                Owner = Soap.Text(b, "detailParentMemberCode")
            });
            return "";
        }

        /// <summary>Keeps each value given at its crossing (a member code per dimension); the lines are saved.</summary>
        private void SetValues(XElement b)
        {
            string schedule = Soap.Text(b, "scheduleId");
            XElement crossings = Soap.Children(b, "crossings").First();
            string[] dimensions = Soap.Children(crossings, "dimensions").Elements().Select(d => Soap.Text(d, "dimensionTypeCode")).ToArray();
            foreach (XElement v in Soap.Children(crossings, "values").Elements())
            {
                string[] codes = Soap.Children(v, "memberCodes").Elements().Select(m => m.Value).ToArray();
                m_Values[schedule + "|" + string.Join(",", dimensions.Select((d, i) => d + "=" + codes[i]).OrderBy(x => x))] =
                    double.Parse(Soap.Text(v, "value"), CultureInfo.InvariantCulture);
            }
            foreach (DetailLine line in Lines)
                line.State = 0;
        }

        /// <summary>The line's values, as (key, the key with the detail member replaced, value).</summary>
        private List<Tuple<string, string, double>> ValuesOf(string code, string detailDimension, string newCode)
        {
            string member = detailDimension + "=" + code;
            return m_Values.Where(v => v.Key.Substring(v.Key.IndexOf('|') + 1).Split(',').Contains(member))
                .Select(v => Tuple.Create(v.Key, v.Key.Replace(member, detailDimension + "=" + newCode), v.Value)).ToList();
        }

        /// <summary>A line and its values are removed.</summary>
        private void Remove(string code, string detailDimension)
        {
            Lines.RemoveAll(l => l.Code == code);
            foreach (Tuple<string, string, double> v in ValuesOf(code, detailDimension, code))
                m_Values.Remove(v.Item1);
        }

        /// <summary>A line is copied under the target owner as a new line with the same name, description and values.</summary>
        private void Copy(string code, string detailDimension, string owner)
        {
            DetailLine line = Lines.First(l => l.Code == code);
            DetailLine copy = new DetailLine { Code = "DETAIL" + ++m_LastLine, Name = line.Name, Description = line.Description, State = NewlyAdded, Owner = owner };
            Lines.Add(copy);
            foreach (Tuple<string, string, double> v in ValuesOf(code, detailDimension, copy.Code))
                m_Values[v.Item2] = v.Item3;
        }

        private IEnumerable<DetailLine> LinesOf(XElement b, string owner)
        {
            return Lines.Where(l => l.Owner == owner);
        }

        /// <summary>
        /// The values of a schedule at every crossing of the axes' members (the last axis varying
        /// fastest): a line's value where one was set, else 0.
        /// </summary>
        private XElement Values(XElement b)
        {
            string schedule = Soap.Text(b, "scheduleId");
            List<Tuple<string, string[]>> axes = Soap.Children(b, "axes")
                .Select(a => Tuple.Create(Text(a, "dimension", "dimensionTypeCode"), Soap.Children(a, "memberCodes").Elements().Select(m => m.Value).ToArray())).ToList();
            int[] cardinalities = axes.Select(a => a.Item2.Length).ToArray();
            int[] multipliers = new int[cardinalities.Length];
            int count = 1;
            for (int i = cardinalities.Length - 1; i >= 0; i--)
            {
                multipliers[i] = count;
                count *= cardinalities[i];
            }
            List<XElement> values = new List<XElement>();
            for (int k = 0; k < count; k++)
            {
                string key = schedule + "|" + string.Join(",", axes.Select((a, i) => a.Item1 + "=" + a.Item2[k / multipliers[i] % cardinalities[i]]).OrderBy(x => x));
                double v;
                values.Add(new XElement(Ns + "double", (m_Values.TryGetValue(key, out v) ? v : 0).ToString("R", CultureInfo.InvariantCulture)));
            }
            return new XElement(Ns + "values",
                new XElement(Ns + "cardinalities", cardinalities.Select(x => new XElement(Ns + "int", x))),
                new XElement(Ns + "multipliers", multipliers.Select(x => new XElement(Ns + "int", x))),
                new XElement(Ns + "values", values));
        }
    }
}
