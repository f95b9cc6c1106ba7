// Stands in for the planning server's ODCS Excel service (part of the planning-server stand-in, see
// Program.cs): cube details, hierarchies, members and their properties, cube and MDX queries, cell types,
// protection rules and cell protection, answered from the planning model. Document/literal, bare: the body
// element names the operation (getXRequest); the answer is getXResponse, in the XML the add-in's
// ODCSWebService proxy reads (the services namespace for the wrapper, the soap namespace for most data types).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class OdcsService
    {
        public static readonly XNamespace Svc = "http://services.xsd.client.odcs.solutions.garretra.com";
        public static readonly XNamespace S = "http://soap.xsd.client.odcs.solutions.garretra.com";

        // getVCubeDetails option flags
        private const int MemberIds = 2, Relationships = 4, Codes = 16, Names = 32, Descs = 64, Debits = 256,
            StatAccounts = 1024, UserReadable = 4096, IsLeaf = 8192;
        private const int MemberFlags = MemberIds | Relationships | Codes | Names | Descs | Debits | StatAccounts | UserReadable | IsLeaf;
        // getHierarchyMemberRelations option flags
        private const int ParentChain = 1, Siblings = 2, Descendents = 4, LeafDescendents = 8, AncestorCaterpillar = 16;
        // selection rule byte of a rule member: the member and all below it
        private const byte SelectMemberAndDescendents = 9;
        private const int EnglishUS = 1033;

        public static XElement Answer(SoapCall c)
        {
            c.RequireUser();
            PlanningModel model = c.Model;
            XElement b = c.Body;
            // A call without a request body is getCurrentDateTime (its only argument is empty; every
            // operation's SOAP action is empty).
            string op = b == null ? "getCurrentDateTimeRequest" : b.Name.LocalName;
            switch (op)
            {
                case "getCurrentDateTimeRequest":
                    return new XElement(Svc + "getCurrentDateTimeResponse",
                        new XElement("currentDateTime", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds));
                case "getLocaleIdsRequest":
                    return new XElement(Svc + "getLocaleIdsResponse", LocaleIds(Soap.Text(b, "language"), Soap.Text(b, "country"))
                        .Select(id => new XElement(Svc + "localeIdList", id)));
                case "getVCubeDetailsRequest":
                    return new XElement(Svc + "getVCubeDetailsResponse", Soap.Children(b, "requestList")
                        .Select(r => new XElement(Svc + "responseList", VCubeDetails(model, r))));
                case "getHierarchyMemberRelationsRequest":
                    return new XElement(Svc + "getHierarchyMemberRelationsResponse", Soap.Children(b, "requestList")
                        .Select(r => new XElement(Svc + "responseList", MemberRelations(model, r))));
                case "getMemberInfoRequest":
                    return new XElement(Svc + "getMemberInfoResponse", MemberInfo(model, Soap.Children(b, "request").FirstOrDefault()));
                case "getDimensionMemberIdsRequest":
                    return new XElement(Svc + "getDimensionMemberIdsResponse", Soap.Children(b, "requestList").Select(r => DimensionMemberIds(model, r)));
                case "getMemberIdsRequest":
                    return new XElement(Svc + "getMemberIdsResponse", MemberIdLists(model, b));
                case "getHierarchyMemberPropertiesRequest":
                    return new XElement(Svc + "getHierarchyMemberPropertiesResponse", Soap.Children(b, "requestList")
                        .Select(r => new XElement(Svc + "responseList", HierarchyProperties(model, r))));
                case "getHierarchyMemberPropertyValuesRequest":
                    return new XElement(Svc + "getHierarchyMemberPropertyValuesResponse", Soap.Children(b, "requestList")
                        .Select(r => new XElement(Svc + "responseList", PropertyValues(model, r))));
                case "getPropertyIdsRequest":
                    return new XElement(Svc + "getPropertyIdsResponse", Soap.Children(b, "propertyCodeList")
                        .Select(p => new XElement(Svc + "propertyIdList", model.PropertyCodes.IndexOf(p.Value) < 0 ? -1 : model.PropertyCodes.IndexOf(p.Value) + 1)));
                case "getPropertyDetailsRequest":
                    return new XElement(Svc + "getPropertyDetailsResponse", Soap.Children(b, "propertyCodeList")
                        .Where(p => model.PropertyCodes.Contains(p.Value))
                        .Select(p => new XElement(Svc + "propertyDetailsList", PropertyDetails(model, p.Value))));
                case "executeCubeQueryRequest":
                    return new XElement(Svc + "executeCubeQueryResponse", new XElement("queryResult", CubeQuery(model, b)));
                case "executeQueryRequest":
                    return new XElement(Svc + "executeQueryResponse", new XElement("queryResult", MdxQuery(model, b)));
                case "getCellTypesRequest":
                    return new XElement(Svc + "getCellTypesResponse", Soap.Children(b, "requestList")
                        .Select(r => new XElement(Svc + "cellTypeList", CellTypes(model, r))));
                case "getCellMetadataRequest":
                    return new XElement(Svc + "getCellMetadataResponse", new XElement("response", CellMetadata(model, b)));
                case "getValidSliceRequest":
                    return new XElement(Svc + "getValidSliceResponse", new XElement("response", CellMetadata(model, b),
                        Soap.Children(Soap.Children(b, "sliceDescriptor").First(), "slicers").Select(x => new XElement(S + "slicers", x.Elements().Select(e => new XElement(S + e.Name.LocalName, e.Value))))));
                case "getMembersFilteredByVisibilityRulesRequest":
                    // The model has no visibility rules: every member passes.
                    return new XElement(Svc + "getMembersFilteredByVisibilityRulesResponse", Soap.Children(b, "dimTypeMemberSelectors")
                        .Select(x => new XElement("dimTypeMemberSelectors", x.Elements().Select(e => new XElement(S + e.Name.LocalName, e.Value)))));
                case "getRuleParticipationDimensionTypeIdsRequest":
                    return new XElement(Svc + "getRuleParticipationDimensionTypeIdsResponse", new XElement(Svc + "compressedDimTypeIdList", RuleDimensionTypes(model, b)));
                case "getWritebackOrderRequest":
                    return new XElement(Svc + "getWritebackOrderResponse", WritebackOrder(model, Soap.Children(b, "request").First())
                        .Select(i => new XElement(Svc + "writebackOrderList", i)));
                case "findMemberIdsRequest":
                    return new XElement(Svc + "findMemberIdsResponse", new XElement("compressedMemberIds", Codec.Compress(FindMembers(model, b), 1)));
                case "getCellProtectionRulesRequest":
                case "getAllCellProtectionRulesRequest":
                    return new XElement(Svc + (op.Substring(0, op.Length - "Request".Length) + "Response"), ProtectionRules(model, b));
                default:
                    throw new FaultException("soap:Client", "ODCSExcelService has no operation " + op + ".");
            }
        }

        // ---- reading requests (element names only; the proxies qualify them in several namespaces)

        internal static int Int(XElement e, string name, int missing = 0)
        {
            string t = Soap.Text(e, name);
            return string.IsNullOrEmpty(t) ? missing : int.Parse(t, CultureInfo.InvariantCulture);
        }

        internal static bool Bool(XElement e, string name)
        {
            string t = Soap.Text(e, name);
            return !string.IsNullOrEmpty(t) && XmlConvert.ToBoolean(t);
        }

        internal static int[] Ints(XElement e, string name)
        {
            return Soap.Children(e, name).Select(x => int.Parse(x.Value, CultureInfo.InvariantCulture)).ToArray();
        }

        internal static string[] Strings(XElement e, string name)
        {
            return Soap.Children(e, name).Select(x => x.Value).ToArray();
        }

        private static Cube CubeOf(PlanningModel model, XElement e)
        {
            return model.FindCube(Int(e, "vcubeId"));
        }

        private static Dimension DimensionOfType(PlanningModel model, int typeId)
        {
            Dimension d = model.Dimensions.FirstOrDefault(x => x.TypeId == typeId);
            if (d == null)
                throw new FaultException("soap:Client", "No dimension type " + typeId + ".");
            return d;
        }

        private static Hierarchy HierarchyOf(PlanningModel model, XElement e)
        {
            int id = Int(e, "hierarchyId", -1);
            return id > 0 ? model.FindHierarchy(id) : DimensionOfType(model, Int(e, "dimTypeId")).Hierarchies[0];
        }

        // ---- locales, cubes and hierarchies

        /// <summary>The model's labels are English: a request for another locale gets it with English after it.</summary>
        private static int[] LocaleIds(string language, string country)
        {
            int lcid = EnglishUS;
            try
            {
                lcid = new CultureInfo(language + "-" + country).LCID;
            }
            catch (CultureNotFoundException)
            {
            }
            return lcid == EnglishUS ? new[] { EnglishUS } : new[] { lcid, EnglishUS };
        }

        private static IEnumerable<XElement> VCubeDetails(PlanningModel model, XElement request)
        {
            Cube cube = CubeOf(model, request);
            int options = Int(request, "options");
            int[] typeIds = Ints(request, "dimTypeIds");
            string[] memberLists = Strings(request, "compressedMemberIds");
            List<Dimension> dims = typeIds.Length == 0 ? cube.Dimensions : typeIds.Select(t => cube.Dimensions.First(d => d.TypeId == t)).ToList();
            for (int k = 0; k < dims.Count; k++)
            {
                Dimension dim = dims[k];
                Hierarchy h = dim.Hierarchies[0];
                List<Member> members;
                if (k < memberLists.Length && !string.IsNullOrEmpty(memberLists[k]))
                    members = Codec.Uncompress(memberLists[k]).Select(model.TryMember).Where(m => m != null && m.Hierarchy == h).ToList();
                else if ((options & MemberFlags) != 0)
                    members = h.Members.ToList();
                else
                    members = new List<Member>();
                yield return new XElement(S + "axes", DimHierDetails(cube, dim, h, members, options));
            }
        }

        private static object[] DimHierDetails(Cube cube, Dimension dim, Hierarchy h, List<Member> members, int options)
        {
            Member dflt = dim.DefaultMember;
            bool any = members.Count > 0;
            Func<int, bool> has = flag => any && (options & flag) != 0;
            return new object[]
            {
                new XElement(S + "asof", 0),
                has(Relationships) ? new XElement(S + "compressedChildOrdinals", Codec.Compress(members.Select(ChildOrdinal).ToList(), 1)) : null,
                has(Debits) && dim.Role == 1 ? new XElement(S + "compressedDebits", Codec.Compress(members.Where(IsDebit).Select(m => m.Id).ToList(), 1)) : null,
                has(IsLeaf | Relationships) ? new XElement(S + "compressedLeafs", Codec.Compress(members.Select(m => m.IsLeaf).ToList())) : null,
                any ? new XElement(S + "compressedMbrIds", Codec.Compress(members.Select(m => m.Id).ToList(), 1)) : null,
                has(Relationships) ? new XElement(S + "compressedParentMbrIds", Codec.Compress(members.Select(m => m.Parent == null ? 0 : m.Parent.Id).ToList(), 0)) : null,
                has(StatAccounts) && dim.Role == 1 ? new XElement(S + "compressedStatAcctMbrIds", "") : null,
                any ? new XElement(S + "compressedUserReadableMbrIds", Codec.Compress(members.Select(m => m.Id).ToList(), 1)) : null,
                new XElement(S + "dfltMbrCode", dflt.Code),
                new XElement(S + "dfltMbrDesc", dflt.Description),
                new XElement(S + "dfltMbrId", dflt.Id),
                new XElement(S + "dfltMbrName", dflt.Name),
                new XElement(S + "dimCode", dim.Code),
                new XElement(S + "dimDesc", dim.Name),
                new XElement(S + "dimId", dim.Id),
                new XElement(S + "dimName", dim.Name),
                new XElement(S + "dimTypeCode", dim.Code),
                new XElement(S + "dimTypeDesc", dim.Name),
                new XElement(S + "dimTypeId", dim.TypeId),
                new XElement(S + "dimTypeName", dim.Name),
                new XElement(S + "dimTypeRole", dim.Role),
                new XElement(S + "hidden", false),
                new XElement(S + "hierCode", h.Code),
                new XElement(S + "hierDesc", h.Name),
                new XElement(S + "hierId", h.Id),
                new XElement(S + "hierName", h.Name),
                has(Codes) ? members.Select(m => new XElement(S + "mbrCodes", m.Code)) : null,
                has(Descs) ? members.Select(m => new XElement(S + "mbrDescs", m.Description)) : null,
                has(Names) ? members.Select(m => new XElement(S + "mbrNames", m.Name)) : null,
                new XElement(S + "ordinal", cube.Dimensions.IndexOf(dim))
            };
        }

        private static int ChildOrdinal(Member m)
        {
            return m.Parent == null ? m.Hierarchy.Roots.IndexOf(m) : m.Parent.Children.IndexOf(m);
        }

        /// <summary>Expense accounts are debits.</summary>
        private static bool IsDebit(Member m)
        {
            string type;
            return m.Properties.TryGetValue("ACCOUNT_TYPE", out type) && type == "EXPENSE";
        }

        /// <summary>
        /// Ancestors (up to a given root), siblings, descendants and leaf descendants (to a given depth, -1
        /// for all) and the ancestor caterpillar (the children of each ancestor and the top members) of
        /// each member; member 0 stands for the top of the hierarchy.
        /// </summary>
        private static IEnumerable<XElement> MemberRelations(PlanningModel model, XElement request)
        {
            Hierarchy h = DimensionOfType(model, Int(request, "dimTypeId")).Hierarchies[0];
            int options = Int(request, "options");
            bool countOnly = Bool(request, "countOnly");
            int[] ids = Codec.Uncompress(Soap.Text(request, "compressedMemberIds"));
            int[] roots = Codec.Uncompress(Soap.Text(request, "compressedRootMemberIds"));
            int[] depths = Codec.Uncompress(Soap.Text(request, "compressedDescRelativeDepth"));
            int[] leafDepths = Codec.Uncompress(Soap.Text(request, "compressedLeafDescRelativeDepth"));
            for (int i = 0; i < ids.Length; i++)
            {
                Member m = ids[i] == 0 ? null : model.TryMember(ids[i]);
                List<Member> children = m != null ? m.Children : (ids[i] == 0 ? h.Roots : new List<Member>());
                List<int> ancestors = new List<int>();
                List<int> caterpillar = new List<int>();
                if (m != null)
                {
                    int root = i < roots.Length ? roots[i] : 0;
                    for (Member p = m.Parent; p != null; p = p.Parent)
                    {
                        ancestors.Add(p.Id);
                        caterpillar.AddRange(p.Children.Select(x => x.Id));
                        if (p.Id == root)
                            break;
                    }
                    if (m.Parent == null || ancestors.Last() != root)
                        caterpillar.AddRange(h.Roots.Select(x => x.Id));
                }
                List<int> siblings = m == null ? new List<int>() : (m.Parent == null ? h.Roots : m.Parent.Children).Where(x => x != m).Select(x => x.Id).ToList();
                List<Member> below = Below(children, i < depths.Length ? depths[i] : -1);
                List<int> descendents = below.Select(x => x.Id).ToList();
                List<int> leaves = Below(children, i < leafDepths.Length ? leafDepths[i] : -1).Where(x => x.IsLeaf).Select(x => x.Id).ToList();
                yield return new XElement(S + "memberRelations",
                    Relation("compressedAncestorCaterpillarIds", options, AncestorCaterpillar, countOnly, caterpillar),
                    Relation("compressedAncestorIds", options, ParentChain, countOnly, ancestors),
                    Relation("compressedDescendentIds", options, Descendents, countOnly, descendents),
                    Relation("compressedLeafDescendentIds", options, LeafDescendents, countOnly, leaves),
                    Relation("compressedSiblingIds", options, Siblings, countOnly, siblings),
                    new XElement(S + "ancestorCaterpillarCount", (options & AncestorCaterpillar) == 0 ? 0 : caterpillar.Count),
                    new XElement(S + "ancestorCount", (options & ParentChain) == 0 ? 0 : ancestors.Count),
                    new XElement(S + "descendentCount", (options & Descendents) == 0 ? 0 : descendents.Count),
                    new XElement(S + "leafDescendentCount", (options & LeafDescendents) == 0 ? 0 : leaves.Count),
                    new XElement(S + "siblingCount", (options & Siblings) == 0 ? 0 : siblings.Count));
            }
        }

        private static XElement Relation(string name, int options, int flag, bool countOnly, List<int> ids)
        {
            return (options & flag) == 0 || countOnly ? null : new XElement(S + name, Codec.Compress(ids, 1));
        }

        /// <summary>The members under the given ones, parents first, down to depth levels (-1: all).</summary>
        private static List<Member> Below(List<Member> children, int depth)
        {
            List<Member> result = new List<Member>();
            if (depth == 0)
                return result;
            foreach (Member c in children)
            {
                result.Add(c);
                result.AddRange(Below(c.Children, depth < 0 ? -1 : depth - 1));
            }
            return result;
        }

        // ---- members by code, labels and properties

        private static XElement MemberInfo(PlanningModel model, XElement request)
        {
            return new XElement("response",
                request == null ? null : Soap.Children(request, "descRequests").Select(r => new XElement(S + "descResponses",
                    Ints(r, "mbrIds").Select(id => new XElement(S + "descs", Label(model, id, m => m.Description))))),
                request == null ? null : Soap.Children(request, "nameRequests").Select(r => new XElement(S + "nameResponses",
                    Ints(r, "mbrIds").Select(id => new XElement(S + "names", Label(model, id, m => m.Name))))),
                request == null ? null : Soap.Children(request, "propRequests").Select(r => new XElement(S + "propResponses",
                    Ints(r, "mbrIds").Select(id => new XElement(S + "propertyValues", PropertyValue(model, model.TryMember(id), Int(r, "propId")))))));
        }

        private static string Label(PlanningModel model, int id, Func<Member, string> label)
        {
            Member m = model.TryMember(id);
            return m == null ? "" : label(m);
        }

        private static string PropertyValue(PlanningModel model, Member m, int propertyId)
        {
            string value;
            if (m == null || propertyId < 1 || propertyId > model.PropertyCodes.Count || !m.Properties.TryGetValue(model.PropertyCodes[propertyId - 1], out value))
                return "";
            return value;
        }

        private static XElement DimensionMemberIds(PlanningModel model, XElement request)
        {
            Dimension dim = model.FindDimension(Soap.Text(request, "dimensionCode"));
            if (dim == null)
                throw new FaultException("soap:Client", "No dimension " + Soap.Text(request, "dimensionCode") + ".");
            return new XElement(Svc + "responseList",
                new XElement(S + "dimId", dim.Id),
                new XElement(S + "dimTypeId", dim.TypeId),
                Strings(request, "memberCodes").Select(code => new XElement(S + "mbrIds", MemberId(dim, code))));
        }

        private static int MemberId(Dimension dim, string code)
        {
            Member m = dim.TryMember(code);
            return m == null ? -1 : m.Id;
        }

        /// <summary>One compressed id list per request, in the order of its codes (-1 for an unknown code).</summary>
        private static IEnumerable<XElement> MemberIdLists(PlanningModel model, XElement body)
        {
            Cube cube = CubeOf(model, body);
            foreach (XElement r in Soap.Children(body, "memberIdRequestList"))
            {
                Dimension dim = cube.Dimensions.FirstOrDefault(d => d.TypeId == Int(r, "dimensionTypeId")) ?? DimensionOfType(model, Int(r, "dimensionTypeId"));
                yield return new XElement(Svc + "compressedMemberIdsList", Codec.Compress(Strings(r, "memberCodes").Select(code => MemberId(dim, code)).ToList(), 1));
            }
        }

        private static object[] PropertyDetails(PlanningModel model, string code)
        {
            int id = model.PropertyCodes.IndexOf(code) + 1;
            bool date = model.MembersById.Values.Any(m => m.Properties.ContainsKey(code) && m.Properties[code].Length == 10 && m.Properties[code][4] == '-');
            return new object[]
            {
                new XElement(S + "code", code),
                new XElement(S + "description", code.Replace('_', ' ').ToLowerInvariant()),
                new XElement(S + "id", id),
                new XElement(S + "name", code),
                // Constants.PropertyTypes: String 4, Date 6
                new XElement(S + "type", date ? 6 : 4)
            };
        }

        private static IEnumerable<XElement> HierarchyProperties(PlanningModel model, XElement request)
        {
            Hierarchy h = HierarchyOf(model, request);
            return model.PropertyCodes.Where(code => h.Members.Any(m => m.Properties.ContainsKey(code)))
                .Select(code => new XElement(S + "properties", PropertyDetails(model, code)));
        }

        /// <summary>The distinct values of a property and, per member, the index of its value ("" when it has none).</summary>
        private static object[] PropertyValues(PlanningModel model, XElement request)
        {
            Hierarchy h = HierarchyOf(model, request);
            int propertyId = Int(request, "propertyId");
            string ids = Soap.Text(request, "compressedMemberIds");
            List<Member> members = string.IsNullOrEmpty(ids) ? h.Members.ToList() : Codec.Uncompress(ids).Select(model.TryMember).Where(m => m != null).ToList();
            List<string> values = new List<string>();
            List<int> indexes = new List<int>();
            foreach (Member m in members)
            {
                string v = PropertyValue(model, m, propertyId);
                if (!values.Contains(v))
                    values.Add(v);
                indexes.Add(values.IndexOf(v));
            }
            return new object[]
            {
                new XElement(S + "compressedIndexes", Codec.Compress(indexes, 0)),
                new XElement(S + "compressedMemberIds", Codec.Compress(members.Select(m => m.Id).ToList(), 1)),
                values.Select(v => new XElement(S + "propertyValues", v))
            };
        }

        // ---- queries

        /// <summary>
        /// A query over axes of members (one dimension each; the cube's other dimensions read their
        /// default member; a virtual child, the negative id of its member, reads as the member, as in
        /// the MDX). Cells are laid out row-major over the axes (the last axis runs fastest).
        /// </summary>
        private static object[] CubeQuery(PlanningModel model, XElement body)
        {
            Cube cube = CubeOf(model, body);
            List<List<Member>> axes = new List<List<Member>>();
            List<int> positions = new List<int>();
            foreach (XElement axis in Soap.Children(body, "axisList"))
            {
                int dimId = Int(axis, "dimensionID");
                int pos = cube.Dimensions.FindIndex(d => d.Id == dimId);
                positions.Add(pos);
                axes.Add(Codec.Uncompress(Soap.Text(axis, "compressedMemberIDs"))
                    .Select(id => pos < 0 ? null : cube.Dimensions[pos].Hierarchies.SelectMany(h => h.Members).FirstOrDefault(m => m.Id == Math.Abs(id))).ToList());
            }
            int[] cards = axes.Select(a => a.Count).ToArray();
            int[] mults = new int[cards.Length];
            for (int i = cards.Length - 1, m = 1; i >= 0; m *= cards[i], i--)
                mults[i] = m;
            return Result(model, cube, cards, mults, cell =>
            {
                List<Member> crossing = cube.Dimensions.Select(d => d.DefaultMember).ToList();
                for (int i = 0; i < axes.Count; i++)
                {
                    Member m = axes[i][cell / mults[i] % cards[i]];
                    if (m == null)
                        return null;
                    crossing[positions[i]] = m;
                }
                return crossing;
            }, Options(body));
        }

        /// <summary>An MDX query: columns by rows, laid out column-major (cardinalities: columns, rows).</summary>
        private static object[] MdxQuery(PlanningModel model, XElement body)
        {
            Mdx.Query q = Mdx.Parse(model, Soap.Text(body, "mdx"));
            int cols = q.Columns.Count, rows = q.Rows.Count;
            // The add-in reads the axes in order (columns, rows) and takes the tuples of a ranked or
            // filtered one from them; the columns are named too when only the rows were chosen.
            object[] axes = q.RowsChosen ? new object[] { Axis(q.Columns), Axis(q.Rows) } : q.ColumnsChosen ? new object[] { Axis(q.Columns) } : new object[0];
            return axes.Concat(Result(model, q.Cube, new[] { cols, rows }, new[] { rows, 1 }, cell =>
            {
                Mdx.Tuple[] tuples = { q.Where, q.Columns[cell / rows], q.Rows[cell % rows] };
                return tuples.Any(t => t.Ignored) ? null : q.Cube.Crossing(tuples.SelectMany(t => t.Members));
            }, Options(body))).ToArray();
        }

        /// <summary>The tuples of an axis: member ids per dimension type.</summary>
        private static XElement Axis(List<Mdx.Tuple> tuples)
        {
            List<Dimension> dims = tuples.SelectMany(t => t.Members).Select(m => m.Hierarchy.Dimension).Distinct().ToList();
            return new XElement(S + "axes",
                dims.Select(d => new XElement(S + "compressedMemberIds", Codec.Compress(tuples.Select(t => t.Members.First(m => m.Hierarchy.Dimension == d).Id).ToList(), 0))),
                dims.Select(d => new XElement(S + "dimTypeIds", d.TypeId)),
                new XElement(S + "numTuples", tuples.Count));
        }

        private static bool Options(XElement body)
        {
            XElement options = Soap.Children(body, "options").FirstOrDefault();
            return options != null && Bool(options, "returnCellTypes");
        }

        /// <summary>
        /// A compressed result: the cells that hold a value (values, their indices) and, asked for, the
        /// cell type of each cell. A crossing that names an unknown member is NaN with error code '2'.
        /// </summary>
        private static object[] Result(PlanningModel model, Cube cube, int[] cards, int[] mults, Func<int, List<Member>> crossingOf, bool cellTypes)
        {
            long count = cards.Aggregate(1L, (a, x) => a * x);
            if (count > 1000000)
                throw new FaultException("soap:Client", "The query asks for " + count + " cells; at most 1000000 are answered.");
            DateTime start = DateTime.UtcNow;
            List<double> values = new List<double>();
            List<int> valueIndices = new List<int>();
            string errors = "";
            string types = "";
            List<int> typeIndices = new List<int>();
            for (int cell = 0; cell < count; cell++)
            {
                List<Member> crossing = crossingOf(cell);
                if (crossing == null)
                {
                    values.Add(double.NaN);
                    valueIndices.Add(cell);
                    errors += '2';
                    continue;
                }
                double? v = model.Value(cube, crossing);
                if (v.HasValue && v.Value != 0)
                {
                    values.Add(v.Value);
                    valueIndices.Add(cell);
                }
                if (cellTypes)
                {
                    types += model.CellType(cube, crossing);
                    typeIndices.Add(cell);
                }
            }
            return new object[]
            {
                cards.Select(c => new XElement(S + "cardinalities", c)),
                new XElement(S + "compressed", true),
                new XElement(S + "compressedKnownCellTypesIndices", Codec.Compress(typeIndices, 1)),
                new XElement(S + "compressedValuesIndices", Codec.Compress(valueIndices, 1)),
                new XElement(S + "errorCodes", errors),
                new XElement(S + "executionTime", (int)(DateTime.UtcNow - start).TotalMilliseconds),
                new XElement(S + "knownCellTypes", types),
                new XElement(S + "log", ""),
                mults.Select(m => new XElement(S + "multipliers", m)),
                values.Select(v => new XElement(S + "values", v))
            };
        }

        /// <summary>One cell type per crossing; a crossing's members follow the request's dimension types.</summary>
        private static string CellTypes(PlanningModel model, XElement request)
        {
            Cube cube = CubeOf(model, request);
            int[] typeIds = Ints(request, "dimTypeIds");
            string types = "";
            foreach (XElement x in Soap.Children(request, "crossings"))
            {
                int[] ids = Ints(x, "mbrIds");
                List<Member> crossing = cube.Dimensions.Select(d => d.DefaultMember).ToList();
                bool known = true;
                for (int i = 0; i < typeIds.Length && i < ids.Length; i++)
                {
                    int pos = cube.Dimensions.FindIndex(d => d.TypeId == typeIds[i]);
                    Member m = model.TryMember(ids[i]);
                    if (pos < 0 || m == null || m.Hierarchy.Dimension != cube.Dimensions[pos])
                        known = false;
                    else
                        crossing[pos] = m;
                }
                types += known ? model.CellType(cube, crossing) : 'U';
            }
            return types;
        }

        /// <summary>
        /// The tuples of a slice axis: per dimension type a compressed member list, tuple i taking the
        /// i-th member of each.
        /// </summary>
        private static List<List<Member>> AxisTuples(PlanningModel model, XElement axis)
        {
            List<List<Member>> tuples = new List<List<Member>>();
            if (axis == null)
                return tuples;
            int[][] lists = Strings(axis, "compressedMemberIds").Select(Codec.Uncompress).ToArray();
            for (int i = 0; lists.Length > 0 && i < lists.Min(l => l.Length); i++)
                tuples.Add(lists.Select(l => model.TryMember(l[i])).Where(m => m != null).ToList());
            return tuples;
        }

        /// <summary>
        /// The protection of each cell of a slice (rows by columns, row-major; slicers and read defaults
        /// fill the other dimensions): the cells a model rule locks, with their bits, when the query
        /// options (or the data protection query's bit mask) ask for model protection, and the cells of the table's
        /// filtered member combinations, hidden at table level.
        /// </summary>
        private static object[] CellMetadata(PlanningModel model, XElement body)
        {
            XElement sd = Soap.Children(body, "sliceDescriptor").First();
            Cube cube = CubeOf(model, sd);
            XElement dpq = Soap.Children(body, "dataProtectionQuery").FirstOrDefault();
            int mask = Soap.Text(body, "queryOptions") != null ? Int(body, "queryOptions") : (dpq == null ? 0 : Int(dpq, "bitMask"));
            Func<string, XElement> axis = name => Soap.Children(sd, name).FirstOrDefault();
            List<List<Member>> rows = AxisTuples(model, axis("rows"));
            List<List<Member>> columns = AxisTuples(model, axis("columns"));
            List<Member> fixedMembers = AxisTuples(model, axis("readDefaults")).SelectMany(t => t)
                .Concat(AxisTuples(model, axis("slicers")).SelectMany(t => t)).ToList();
            int formSetId = dpq == null ? -1 : Int(dpq, "formSetId", -1), formId = dpq == null ? -1 : Int(dpq, "formId", -1);
            List<KeyValuePair<int, int>[]> filters = MemberFilters.Of(dpq);
            List<int> indices = new List<int>(), bits = new List<int>();
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < columns.Count; c++)
                {
                    List<Member> crossing = cube.Crossing(fixedMembers.Concat(rows[r]).Concat(columns[c]));
                    int cellBits = CellRuleService.Bits(cube, crossing, mask, formSetId, formId)
                        | (MemberFilters.Hides(filters, crossing) ? MemberFilters.TableVisibility : 0);
                    if (cellBits != 0)
                    {
                        indices.Add(r * columns.Count + c);
                        bits.Add(cellBits);
                    }
                }
            return new object[]
            {
                new XElement(S + "compressedFlatIndices", Codec.Compress(indices, 1)),
                new XElement(S + "compressedProtectionBits", Codec.Compress(bits, 0)),
                CellRuleService.Counts(bits)
            };
        }

        /// <summary>The dimension types the cube's rules name (for protection, when the mask asks for it) and those of the table's member filters.</summary>
        private static string RuleDimensionTypes(PlanningModel model, XElement body)
        {
            Cube cube = CubeOf(model, body);
            IEnumerable<int> filtered = MemberFilters.DimensionTypes(MemberFilters.Parse(Soap.Text(body, "filterMemberCombination"), Int(body, "bitMask")));
            IEnumerable<int> ruled = cube.Rules.Where(r => (r.Level & Int(body, "bitMask")) != 0).SelectMany(r => r.Members).Select(m => m.Hierarchy.Dimension.TypeId);
            return Codec.Compress(ruled.Concat(filtered).Distinct().OrderBy(t => t).ToList(), 0);
        }

        /// <summary>
        /// The order to write crossings in: crossings higher in the hierarchies (the sum of their
        /// members' levels smaller) first, so values written below them are not spread over again.
        /// </summary>
        private static IEnumerable<int> WritebackOrder(PlanningModel model, XElement request)
        {
            int[][] lists = Strings(request, "compressedMemberIds").Select(Codec.Uncompress).ToArray();
            int count = lists.Length == 0 ? 0 : lists.Min(l => l.Length);
            return Enumerable.Range(0, count)
                .OrderBy(k => lists.Sum(l => model.TryMember(l[k]) == null ? 0 : model.TryMember(l[k]).Level));
        }

        /// <summary>The members of a dimension type whose code, name or description (filterType bits 1, 2, 4) contain the text.</summary>
        private static List<int> FindMembers(PlanningModel model, XElement body)
        {
            Cube cube = CubeOf(model, body);
            Dimension dim = cube.Dimensions.FirstOrDefault(d => d.TypeId == Int(body, "dimTypeId")) ?? DimensionOfType(model, Int(body, "dimTypeId"));
            string lookup = Soap.Text(body, "lookup") ?? "";
            int filter = Int(body, "filterType");
            if (filter == 0)
                filter = 1 | 2 | 4;
            StringComparison how = Bool(body, "caseSensitive") ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Func<string, bool> match = text => text != null && text.IndexOf(lookup, how) >= 0;
            return dim.Hierarchies[0].Members
                .Where(m => ((filter & 1) != 0 && match(m.Code)) || ((filter & 2) != 0 && match(m.Name)) || ((filter & 4) != 0 && match(m.Description)))
                .Select(m => m.Id).ToList();
        }

        // ---- protection rules

        /// <summary>The cube's model-level rules: each locks its members (and all below them) per dimension type.</summary>
        private static IEnumerable<XElement> ProtectionRules(PlanningModel model, XElement request)
        {
            Cube cube = CubeOf(model, request);
            int order = 0;
            foreach (ProtectionRule rule in cube.Rules.Where(r => (r.Level & Int(request, "ruleMask")) != 0
                && CellRuleService.AppliesTo(r, Int(request, "formSetId", -1), Int(request, "formId", -1))))
            {
                yield return new XElement(Svc + "cellProtectionRuleList",
                    rule.Members.GroupBy(m => m.Hierarchy.Dimension).Select(g => new XElement("dimTypeMemberSelectors",
                        new XElement("cellProtectionRuleId", rule.Id),
                        new XElement("dimensionTypeId", g.Key.TypeId),
                        new XElement("id", rule.Id * 100 + g.Key.TypeId),
                        g.Select(m => new XElement("memberIds", new XElement("id", m.Id), new XElement("virtualChild", false), new XElement("wildcard", false))),
                        new XElement("memberSelectionRule", Convert.ToBase64String(g.Select(m => SelectMemberAndDescendents).ToArray())),
                        new XElement("selector", rule.Reason))),
                    new XElement("id", rule.Id),
                    new XElement("level", rule.Level),
                    new XElement("order", order++),
                    new XElement("protectType", rule.Level),
                    new XElement("ruleType", rule.RuleType),
                    new XElement("targetObjectId", rule.TargetObjectId),
                    new XElement("vcubeId", cube.Id));
            }
        }
    }
}
