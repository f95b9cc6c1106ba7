// Stands in for the planning server's forecasting and custom analytics (part of the planning-server
// stand-in, see Program.cs). The FM Excel service hands out the prompt groups the wizards fill, runs a
// forecast (a least-squares trend over the model's history, written forward in time) or a stored process
// on the model, answers each run's status, and keeps the job token of a book while its run is open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class AnalyticsService
    {
        private static readonly XNamespace Svc = FmExcelService.Svc;

        // ForecastResponse / AnalyticsModelResponse result codes and the forecast's failure reason
        private const int Failed = -1, ImportComplete = 10, NoEnoughHistory = 20;

        private class Run
        {
            public int Id;
            public string Token;
            public int ResultCode;
            public int FailedReason;
        }

        /// <summary>The stored processes the custom analytics (op risk) wizard offers: name → description.</summary>
        private static readonly Dictionary<string, string> StoredProcesses = new Dictionary<string, string>
        {
            { "VOLATILITY", "Standard deviation of each by member's leaf values over the periods" }
        };

        private static readonly Dictionary<int, Run> s_Runs = new Dictionary<int, Run>();
        private static readonly HashSet<string> s_OpenTokens = new HashSet<string>();

        /// <summary>The forecast's prompts: the names the forecast wizard fills; counts and intervals are whole numbers.</summary>
        private static readonly string[] ForecastPrompts =
        {
            "ANALYSIS_FORECAST_LOWER_MEMBER", "ANALYSIS_FORECAST_MEMBER", "ANALYSIS_FORECAST_UPPER_MEMBER", "ANALYSIS_MEMBER_HISTORICAL",
            "BY_VARS_DIMENSION_CODES", "BY_VARS_DIMENSION_CODES_COUNT", "BY_VARS_MEMBER_CODES", "BY_VARS_MEMBER_CODES_COUNT",
            "CONFIDENCE_INTERVAL", "FORECAST_START_TIME_MEMBER_CODE", "FORECAST_VARS_DIMENSION_CODE", "FORECAST_VARS_MEMBER_CODES",
            "FORECAST_VARS_MEMBER_CODES_COUNT", "NUM_TIME_INTERVALS_TO_FORECAST", "PREDICTOR_SOURCE", "PREDICTOR_VARIABLES",
            "PREDICTOR_VARIABLES_COUNT", "SLICER_DIM_CODES", "SLICER_DIM_CODES_COUNT", "SLICER_MEMBER_CODES", "SLICER_MEMBER_CODES_COUNT",
            "TIME_HIERARCHY_CODE", "MODEL_CODE", "TIME_LEAF_LEVEL", "HISTORICAL_START_TIME_MEMBER",
            "FM_FORECASTING_REPORT_FORMAT", "FM_FORECASTING_REPORT_LOCATION", "FM_FORECASTING_REPORT_NAME"
        };

        public static XElement Answer(SoapCall c, string op)
        {
            XElement b = c.Body;
            switch (op)
            {
                case "getTokenRequest":
                    {
                        string key = TokenKey(c, Soap.Text(b, "subAppId"), OdcsService.Int(b, "token"));
                        return new XElement(Svc + "getTokenResponse", new XElement("token", s_OpenTokens.Contains(key) ? OdcsService.Int(b, "token") : -1));
                    }
                case "getForecastPromptValsXMLRequest":
                    return new XElement(Svc + "getForecastPromptValsXMLResponse", new XElement("promptValsXML", PromptGroup(ForecastPrompts)));
                case "runForecastingRequest":
                    {
                        XElement r = b.Elements().First(x => x.Name.LocalName == "request");
                        Run run = Start(c, "FORECAST", OdcsService.Int(r, "lockToken"));
                        run.FailedReason = Forecast(c.Model, c.Model.FindCube(OdcsService.Int(r, "vCubeId")), PromptValues(Soap.Text(r, "forecastPromptValuesXML")));
                        run.ResultCode = run.FailedReason == 0 ? ImportComplete : Failed;
                        return new XElement(Svc + "runForecastingResponse", ForecastResponse(run));
                    }
                case "getForecastingStatusRequest":
                    return new XElement(Svc + "getForecastingStatusResponse", ForecastResponse(Status(c, OdcsService.Int(b, "requestId"))));
                case "getStoredProcessListRequest":
                    return new XElement(Svc + "getStoredProcessListResponse", new XElement("analyticsModel",
                        StoredProcesses.Values.Select(d => new XElement("SPDescriptions", d)), new XElement("resultCode", 0),
                        StoredProcesses.Keys.Select(n => new XElement("storedProcesses", n))));
                case "getCustomAnalyticsPromptValsXMLRequest":
                    return new XElement(Svc + "getCustomAnalyticsPromptValsXMLResponse", new XElement("analyticsModel",
                        new XElement("promptValsXML", PromptGroup(new[] { "INPUT_ACCOUNT_1", "INPUT_ANALYSIS_1", "INPUT_TIME_1", "OUTPUT_ACCOUNT_1", "OUTPUT_ANALYSIS_1", "OUTPUT_TIME_1", "BY_VAR_DIM_CODE_1" })), new XElement("resultCode", 0)));
                case "runCustomAnalyticsRequest":
                    {
                        XElement r = b.Elements().First(x => x.Name.LocalName == "analyticsModel");
                        Run run = Start(c, "CUSTOMANALYTICS", OdcsService.Int(r, "lockToken"));
                        run.ResultCode = StoredProcesses.ContainsKey(Soap.Text(r, "analyticsStoredProcessName") ?? "") ? ImportComplete : Failed;
                        if (run.ResultCode == ImportComplete)
                            Volatility(c.Model, c.Model.FindCube(OdcsService.Int(r, "vCubeId")), PromptValues(Soap.Text(r, "analyticsPromptValuesXML")),
                                Soap.Children(r, "encodedByVarDIMMemberCodes").Select(e => Decode(e.Value).ToList()).ToList(),
                                Soap.Children(r, "encodedSlicerDIMMemberCodes").SelectMany(e => Decode(e.Value)).ToList());
                        return new XElement(Svc + "runCustomAnalyticsResponse", AnalyticsResponse(run));
                    }
                case "getCustomAnalyticsStatusRequest":
                    return new XElement(Svc + "getCustomAnalyticsStatusResponse", AnalyticsResponse(Status(c, OdcsService.Int(b, "id"))));
                default:
                    throw new FaultException("soap:Client", "FMExcelService has no operation " + op + ".");
            }
        }

        private static string TokenKey(SoapCall c, string subApp, int token)
        {
            return c.Ticket + "/" + subApp + "/" + token;
        }

        /// <summary>A new run under the book's token (open until its status is read as finished).</summary>
        private static Run Start(SoapCall c, string subApp, int token)
        {
            Run run = new Run { Id = s_Runs.Count + 1, Token = TokenKey(c, subApp, token) };
            s_OpenTokens.Add(run.Token);
            s_Runs[run.Id] = run;
            return run;
        }

        /// <summary>The run's state; a finished run frees its book's token.</summary>
        private static Run Status(SoapCall c, int requestId)
        {
            Run run;
            if (!s_Runs.TryGetValue(requestId, out run))
                throw new FaultException("soap:Client", "No run " + requestId + ".");
            s_OpenTokens.Remove(run.Token);
            return run;
        }

        private static XElement ForecastResponse(Run run)
        {
            return new XElement("forecastResponse",
                new XElement("failedReason", run.FailedReason),
                new XElement("requestId", run.Id),
                new XElement("resultCode", run.ResultCode));
        }

        private static XElement AnalyticsResponse(Run run)
        {
            return new XElement("analyticsModel",
                new XElement("failedReason", run.FailedReason),
                new XElement("requestId", run.Id),
                new XElement("resultCode", run.ResultCode));
        }

        /// <summary>
        /// The VOLATILITY stored process: for each crossing of the by members' leaves (the slicer members
        /// and the cube's defaults fix the rest), the standard deviation of the input account's values at
        /// the input analysis member over the leaf periods of the input periods that hold one, written at
        /// the output account, analysis member and periods (those that take input).
        /// </summary>
        private static void Volatility(PlanningModel model, Cube cube, Dictionary<string, List<string>> values, List<List<string>> byCodes, List<string> slicerCodes)
        {
            Func<string, IEnumerable<Member>> members = name => values[name].Select(code => model.FindMember(cube, code));
            List<Member> periods = members("INPUT_TIME_1").SelectMany(t => t.SelfAndDescendants().Where(m => m.IsLeaf)).ToList();
            List<Member> input = members("INPUT_ACCOUNT_1").Concat(members("INPUT_ANALYSIS_1")).ToList();
            List<Member> output = members("OUTPUT_ACCOUNT_1").Concat(members("OUTPUT_ANALYSIS_1")).ToList();
            List<List<Member>> series = new List<List<Member>> { slicerCodes.Select(code => model.FindMember(cube, code)).ToList() };
            foreach (List<string> codes in byCodes)
            {
                List<Member> leaves = codes.SelectMany(code => model.FindMember(cube, code).SelfAndDescendants().Where(m => m.IsLeaf)).ToList();
                series = series.SelectMany(s => leaves.Select(m => s.Concat(new[] { m }).ToList())).ToList();
            }
            foreach (List<Member> s in series)
            {
                List<double> v = periods.Select(t => model.Value(cube, cube.Crossing(s.Concat(input).Concat(new[] { t })))).Where(x => x.HasValue).Select(x => x.Value).ToList();
                double sd = v.Count == 0 ? 0 : Math.Sqrt(v.Sum(x => (x - v.Average()) * (x - v.Average())) / v.Count);
                foreach (Member t in members("OUTPUT_TIME_1"))
                {
                    List<Member> crossing = cube.Crossing(s.Concat(output).Concat(new[] { t }));
                    if (model.WhyReadOnly(cube, crossing) == null)
                        model.Write(cube, crossing, Math.Round(sd, 2));
                }
            }
        }

        /// <summary>A prompt group of the named text prompts (counts and intervals whole numbers), as the prompt library reads it.</summary>
        internal static string PromptGroup(IEnumerable<string> names)
        {
            return new XElement("PromptGroup", new XAttribute("kind", "Prompt"),
                names.Select(n => new XElement("Definition",
                    new XAttribute("type", n.EndsWith("_COUNT") || n.StartsWith("NUM_") ? "Integer" : "Text"),
                    new XAttribute("name", n)))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The values of a prompt values document: per prompt name its items (a single value is one item).</summary>
        internal static Dictionary<string, List<string>> PromptValues(string xml)
        {
            return XElement.Parse(xml).Elements("Value").ToDictionary(v => (string)v.Attribute("name"),
                v => (string)v.Attribute("null") == "true" ? new List<string>()
                    : (string)v.Attribute("list") == "true" ? v.Elements("Item").Select(i => i.Value).ToList() : new List<string> { v.Value });
        }

        /// <summary>The codes of a prompt's items, each item a length-prefixed list of codes.</summary>
        internal static List<string> Codes(Dictionary<string, List<string>> values, string name)
        {
            List<string> items;
            return values.TryGetValue(name, out items) ? items.SelectMany(Decode).ToList() : new List<string>();
        }

        private static IEnumerable<string> Decode(string encoded)
        {
            for (int pos = 0; pos < encoded.Length;)
            {
                int colon = encoded.IndexOf(':', pos);
                int length = int.Parse(encoded.Substring(pos, colon - pos), CultureInfo.InvariantCulture);
                pos = colon + 1;
                if (length < 0)
                    continue;
                yield return encoded.Substring(pos, length);
                pos += length;
            }
        }

        /// <summary>
        /// The forecast: for each forecast member and each by member, the leaf time periods from the
        /// historical start up to the forecast start, read at the historical analysis member, give a
        /// least-squares line; its values for the next intervals are written at the forecast analysis
        /// member (the slicer members and the cube's defaults fix the other dimensions). Answers 0, or the
        /// failure reason when a series has no history.
        /// </summary>
        private static int Forecast(PlanningModel model, Cube cube, Dictionary<string, List<string>> values)
        {
            Dimension timeDim = cube.Dimensions.First(d => d.Type == "TIME");
            List<Member> periods = timeDim.Hierarchies[0].Members.Where(m => m.IsLeaf).ToList();
            int historyStart = periods.FindIndex(m => m.Code == Codes(values, "HISTORICAL_START_TIME_MEMBER").FirstOrDefault());
            int forecastStart = periods.FindIndex(m => m.Code == Codes(values, "FORECAST_START_TIME_MEMBER_CODE").FirstOrDefault());
            int intervals = int.Parse(values["NUM_TIME_INTERVALS_TO_FORECAST"].First(), CultureInfo.InvariantCulture);
            List<Member> history = periods.Skip(Math.Max(historyStart, 0)).Take(forecastStart - Math.Max(historyStart, 0)).ToList();
            List<Member> future = periods.Skip(forecastStart).Take(intervals).ToList();
            Member historical = model.FindMember(cube, Codes(values, "ANALYSIS_MEMBER_HISTORICAL").First());
            Member forecast = model.FindMember(cube, Codes(values, "ANALYSIS_FORECAST_MEMBER").First());
            List<Member> fixedMembers = Codes(values, "SLICER_MEMBER_CODES").Select(code => model.FindMember(cube, code)).ToList();
            List<List<Member>> series = Codes(values, "FORECAST_VARS_MEMBER_CODES").Select(code => new List<Member> { model.FindMember(cube, code) }).ToList();
            foreach (string code in Codes(values, "BY_VARS_MEMBER_CODES").Where(code => code.Length > 0))
            {
                Member by = model.FindMember(cube, code);
                series = series.SelectMany(s => by.SelfAndDescendants().Where(m => m.IsLeaf).Select(m => s.Concat(new[] { m }).ToList())).ToList();
            }
            List<KeyValuePair<List<Member>, double[]>> fits = new List<KeyValuePair<List<Member>, double[]>>();
            foreach (List<Member> s in series)
            {
                List<Member> members = fixedMembers.Concat(s).ToList();
                List<double[]> points = history.Select((t, i) => new { i, v = model.Value(cube, cube.Crossing(members.Concat(new[] { t, historical }))) })
                    .Where(p => p.v.HasValue).Select(p => new[] { (double)p.i, p.v.Value }).ToList();
                if (points.Count == 0)
                    return NoEnoughHistory;
                double mx = points.Average(p => p[0]), my = points.Average(p => p[1]);
                double sxx = points.Sum(p => (p[0] - mx) * (p[0] - mx));
                double slope = sxx == 0 ? 0 : points.Sum(p => (p[0] - mx) * (p[1] - my)) / sxx;
                fits.Add(new KeyValuePair<List<Member>, double[]>(members, new[] { my - slope * mx, slope }));
            }
            foreach (KeyValuePair<List<Member>, double[]> fit in fits)
            {
                for (int k = 0; k < future.Count; k++)
                {
                    List<Member> crossing = cube.Crossing(fit.Key.Concat(new[] { future[k], forecast }));
                    if (model.WhyReadOnly(cube, crossing) == null)
                        model.Write(cube, crossing, Math.Round(fit.Value[0] + fit.Value[1] * (history.Count + k), 2));
                }
            }
            return 0;
        }
    }
}
