using System.Reflection;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using ResultIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ResultIDO;
using SimpleVCubeIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SimpleVCubeIDO;
using Xunit;

namespace Garretra.Tests.View
{
    /// <summary>
    /// The header sections of a table: a book's table over an offline cube (entities on rows,
    /// products on columns) lays out one header cell per member of each axis.
    /// </summary>
    public class TableHeaderTests
    {
        private const int CubeId = 7;

        private sealed class MemoryStorage : OfflineStorage
        {
            public bool saveToOfflineStorage(System.Data.DataSet ldds) { return true; }
            public bool retrieveFromOfflineStorage(System.Data.DataSet ldds) { return true; }
            public bool offlineStorageExists() { return true; }
            public void destroy() { }
        }

        private sealed class OfflineBook : OfflineInterface
        {
            public OfflineData data;
            public Cube cube;
            public void applyWritebackRecords(int vcid, bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[] SDAs) { }
            public OfflineData getOfflineData() { return data; }
            public Cube getOfflineCube(int cubeId) { return cubeId == CubeId ? cube : null; }
            public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> getAncestorOrdinals(int vcid, int dimTypeId) { return new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>(); }
        }

        private static DimHierDetails flatAxis(int dimTypeId, string dimTypeCode, int role, int dimId, int hierId, int[] ids, string[] codes)
        {
            DimHierDetails d = new DimHierDetails();
            d.asof = -1;
            d.dimTypeId = dimTypeId; d.dimTypeCode = dimTypeCode; d.dimTypeName = dimTypeCode; d.dimTypeDesc = dimTypeCode; d.dimTypeRole = role;
            d.dimId = dimId; d.dimCode = dimTypeCode; d.dimName = dimTypeCode; d.dimDesc = dimTypeCode;
            d.hierId = hierId; d.hierCode = dimTypeCode; d.hierName = dimTypeCode; d.hierDesc = dimTypeCode;
            d.dfltMbrId = ids[0]; d.dfltMbrCode = codes[0]; d.dfltMbrName = codes[0]; d.dfltMbrDesc = codes[0];
            d.mbrIds = ids; d.mbrCodes = codes; d.mbrNames = codes; d.mbrDescs = codes;
            d.parentMbrIds = new int[ids.Length];
            d.childOrdinals = new int[ids.Length];
            d.isLeaf = new bool[ids.Length];
            for (int i = 0; i < ids.Length; i++) { d.childOrdinals[i] = i; d.isLeaf[i] = true; }
            d.debits = new int[0]; d.statAcctMbrIds = new int[0]; d.userReadableMbrIds = ids;
            return d;
        }

        private static Cube offlineCube()
        {
            OfflineData data = new OfflineData("TableHeaderTests", new MemoryStorage(), true);
            data.saveMetaData(CubeId, new DimHierDetails[] {
                flatAxis(1, "ENTITY", Constants.DimTypeRole_Organization, 10, 100, new[] { 1, 2 }, new[] { "North", "South" }),
                flatAxis(2, "PRODUCT", Constants.DimTypeRole_Analysis, 20, 200, new[] { 5, 6, 7 }, new[] { "Bikes", "Cars", "Vans" }) });
            data.saveDimensionHierarchyTemplateId(CubeId, "10_100_20_200");
            ServerProvider sp = new ServerProvider(null, false, null, null);
            OfflineBook ob = new OfflineBook { data = data };
            sp.goOffline(ob, false);
            Cube cube = new Cube("Plan", sp, new ResultIDO { VCubeIdo = new SimpleVCubeIDO { id = CubeId, code = "Plan" }, budgetFactSetId = 3 });
            cube.dmHash = new System.Collections.Hashtable();
            cube.DTO = new VCubeDTO { ID = CubeId, code = "Plan", name = "Plan" };
            ob.cube = cube;
            return cube;
        }

        private static QueryChunk chunk(string dimTypeCode, params string[] memberCodes)
        {
            QueryHierarchy qh = new QueryHierarchy(dimTypeCode);
            QueryMember[] members = new QueryMember[memberCodes.Length];
            for (int i = 0; i < memberCodes.Length; i++)
            {
                members[i] = new QueryMember(memberCodes[i]);
                members[i].include = true;
            }
            qh.members = members;
            QueryChunk qc = new QueryChunk();
            qc.hierarchies = new[] { qh };
            return qc;
        }

        private static OlapTable tableOverCube()
        {
            Cube cube = offlineCube();
            Query q = new Query();
            q.name = "Q1";
            q.serverProvider = cube.serverProvider;
            q.cube = cube;
            q.rowQueryChunk = chunk("ENTITY", "North", "South");
            q.columnQueryChunk = chunk("PRODUCT", "Bikes", "Cars", "Vans");
            q.rowQueryChunk.ensureTreeAndMap(cube, q);
            q.columnQueryChunk.ensureTreeAndMap(cube, q);
            Book book = new Book();
            book.queries = new[] { q };
            book.serverProvider = cube.serverProvider;
            q.cube = cube;
            OlapTable t = new OlapTable();
            t.book = book;
            t.queryId = "Q1";
            return t;
        }

        private static HeaderChunk build(OlapTable t, string builder, bool ignoreFilter, bool[] filter, int count, int shown)
        {
            MethodInfo mi = typeof(Table).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Instance);
            return (HeaderChunk)mi.Invoke(t, new object[] { ignoreFilter, filter, count, shown, t.getQuery() });
        }

        [Fact]
        public void HeadersShowEveryMemberOfEachAxis()
        {
            OlapTable t = tableOverCube();

            HeaderChunk columns = build(t, "buildColumnChunk", true, new[] { true, true, true }, 3, 3);
            HeaderChunk rows = build(t, "buildRowChunk", true, new[] { true, true }, 2, 2);

            Assert.Equal(Chunk.ChunkType.ColumnHeader, columns.type);
            Assert.Equal(new object[,] { { "Bikes", "Cars", "Vans" } }, columns.value);
            Assert.Equal(Chunk.ChunkType.RowHeader, rows.type);
            Assert.Equal(new object[,] { { "North" }, { "South" } }, rows.value);
            Assert.Equal(new int[,] { { 0 }, { 0 } }, rows.indent);
        }
    
        [Fact]
        public void RefreshLaysOutHeadersAndDataFromTheQueryResult()
        {
            OlapTable t = tableOverCube();
            t.getQuery().execute(false);

            t.onRefresh();

            Chunk data = null, rows = null, columns = null;
            foreach (Chunk c in t.chunks)
            {
                if (c.type == Chunk.ChunkType.Data) data = c;
                if (c.type == Chunk.ChunkType.RowHeader) rows = c;
                if (c.type == Chunk.ChunkType.ColumnHeader) columns = c;
            }
            Assert.Equal(2, data.height);
            Assert.Equal(3, data.width);
            Assert.Equal(columns.endRow + 1, data.startRow);
            Assert.Equal(rows.endColumn + 1, data.startColumn);
            Assert.Equal("South", rows.value[1, 0]);
        }
    }
}
