// Stands in for the planning server's FM Excel service (part of the planning-server stand-in, see
// Program.cs): the cubes (results) a user may open, and write-back of cell values into the planning model.
// Document/literal, bare, in the XML the add-in's FMExcelService proxy writes and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class FmExcelService
    {
        public static readonly XNamespace Svc = "http://services.core.xsd.models.finance.solutions.garretra.com";
        public static readonly XNamespace Q = "http://query.xsd.client.odcs.solutions.garretra.com";

        // write-back result codes per crossing
        internal const int OK = 0, ErrorNaN = 3, ErrorProtectedCrossing = 9, ErrorRollupNotWritable = 102;

        public static XElement Answer(SoapCall c)
        {
            c.RequireUser();
            PlanningModel model = c.Model;
            XElement b = c.Body;
            // A call without a request body is getAllResultIDOs without locales (the table's first call,
            // made before the locales are known; every operation's SOAP action is empty).
            string op = b == null ? "getAllResultIDOsRequest" : b.Name.LocalName;
            switch (op)
            {
                case "getAllResultIDOsRequest":
                    return new XElement(Svc + "getAllResultIDOsResponse", model.Cubes.Select(cube => new XElement(Svc + "responseList", ResultIDO(cube))));
                case "getResultIDORequest":
                    return new XElement(Svc + "getResultIDOResponse", new XElement("resultIDO", ResultIDO(model.FindCube(OdcsService.Int(b, "vcubeId")))));
                case "executeWritebackRequest":
                    return new XElement(Svc + "executeWritebackResponse", Soap.Children(b, "dataList").Select(d => new XElement(Svc + "resultList", Write(model, d))));
                case "addCellRulesRequest":
                case "updateCellRulesRequest":
                case "deleteCellRulesRequest":
                case "setCellProtectionRulesRequest":
                    return CellRuleService.Answer(model, b, op);
                case "getCellDetailsRequest":
                    return CellDetailsService.Answer(model, b);
                case "createCellCommentRequest":
                case "getCellCommentsRequest":
                case "updateCellCommentRequest":
                case "removeCellCommentRequest":
                case "getCellCommentCrossingsDPQRequest":
                    return CommentService.Answer(c, op);
                case "allocateAcrossTimeBulkRequest":
                case "writebackAndReconcileRequest":
                    return AllocationService.Answer(model, op, b);
                case "getTimeLeafMembersRequest":
                    return MemberDefaultsService.TimeLeafMembers(model, b);
                case "getWriteMemberArrayRequest":
                    return MemberDefaultsService.WriteMemberArray(model, b);
                case "getTokenRequest":
                case "getForecastPromptValsXMLRequest":
                case "runForecastingRequest":
                case "getForecastingStatusRequest":
                case "getStoredProcessListRequest":
                case "getCustomAnalyticsPromptValsXMLRequest":
                case "runCustomAnalyticsRequest":
                case "getCustomAnalyticsStatusRequest":
                    return AnalyticsService.Answer(c, op);
                case "performFormDataValidationRequest":
                case "performFormSetDataValidationRequest":
                    return ValidationService.Answer(model, b, op);
                case "getTargetHierarchyScopedMembersRequest":
                    return Launcher.ScopedMembers(model, b);
                case "setTokenRequest":
                case "updateTokenRequest":
                    return TokenService.Set(c, op.Replace("Request", "Response"));
                default:
                    return FormStore.Answer(c, op) ?? SupplementalService.FmAnswer(c, op) ?? throw new FaultException("soap:Client", "FMExcelService has no operation " + op + ".");
            }
        }

        /// <summary>
        /// A cube as a result: open, unlocked, its time dimension read at its first member. The model stores credits
        /// (revenue) positive, so the add-in is told not to flip them.
        /// </summary>
        private static object[] ResultIDO(Cube cube)
        {
            Dimension time = cube.Dimensions.FirstOrDefault(d => d.Type == "TIME");
            return new object[]
            {
                new XElement("objectState", 0),
                new XElement("VCubeIdo",
                    new XElement("code", cube.Code),
                    new XElement("description", cube.Description ?? ""),
                    new XElement("id", cube.Id),
                    new XElement("name", cube.Name)),
                new XElement("budgetFactSetId", cube.Id),
                new XElement("compositeResult", false),
                new XElement("displayCreditsPositive", false),
                new XElement("displayDebitsPositive", true),
                new XElement("locked", false),
                new XElement("objectTypeName", "Result"),
                new XElement("timeDefaultReadMemberId", time == null ? -1 : time.DefaultMember.Id),
                new XElement("id", cube.Id)
            };
        }

        /// <summary>
        /// The crossing named by member ids, one for each dimension of dimIds; the cube's other dimensions
        /// (and ids that name no member of their dimension) read the default member.
        /// </summary>
        internal static List<Member> Crossing(PlanningModel model, Cube cube, int[] dimIds, int[] memberIds)
        {
            List<Member> crossing = cube.Dimensions.Select(d => d.DefaultMember).ToList();
            for (int i = 0; i < dimIds.Length && i < memberIds.Length; i++)
            {
                int pos = cube.Dimensions.FindIndex(d => d.Id == dimIds[i]);
                Member m = model.TryMember(memberIds[i]);
                if (pos >= 0 && m != null && m.Hierarchy.Dimension == cube.Dimensions[pos])
                    crossing[pos] = m;
            }
            return crossing;
        }

        /// <summary>
        /// Writes crossingCount crossings of one cube: per dimension (dimensionIds) a compressed list of
        /// member ids, one per crossing, and a new value per crossing. Each crossing gets a result code: 0
        /// written, 9 protected, 102 a rollup (no leaf crossing), 3 no value. With a rollup writer, a rollup
        /// crossing's value goes to that writer instead.
        /// </summary>
        internal static object[] Write(PlanningModel model, XElement data, Func<Cube, List<Member>, double, int> writeRollup = null)
        {
            Cube cube = model.FindCube(OdcsService.Int(data, "VCube"));
            int[] dimIds = OdcsService.Ints(data, "dimensionIds");
            int[][] memberIds = OdcsService.Strings(data, "compressedMemberIds").Select(Codec.Uncompress).ToArray();
            double[] values = Soap.Children(data, "newValues").Select(v => XmlConvert.ToDouble(v.Value)).ToArray();
            int count = OdcsService.Int(data, "crossingCount", values.Length);
            List<int> results = new List<int>();
            for (int k = 0; k < count; k++)
            {
                List<Member> crossing = Crossing(model, cube, dimIds, memberIds.Select(ids => k < ids.Length ? ids[k] : 0).ToArray());
                if (k >= values.Length || double.IsNaN(values[k]))
                    results.Add(ErrorNaN);
                else if (crossing.Any(m => !m.IsLeaf))
                    results.Add(writeRollup == null ? ErrorRollupNotWritable : writeRollup(cube, crossing, values[k]));
                else if (model.WhyReadOnly(cube, crossing) != null)
                    results.Add(ErrorProtectedCrossing);
                else
                {
                    model.Write(cube, crossing, values[k]);
                    results.Add(OK);
                }
            }
            return new object[]
            {
                new XElement(Q + "hasError", results.Any(r => r != OK)),
                results.Select(r => new XElement(Q + "results", r))
            };
        }
    }
}
