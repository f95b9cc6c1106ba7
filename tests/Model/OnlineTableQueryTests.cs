using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The query job online: after a logon, a table's query over the planning server's cube is
    /// sent as one MDX query and its answer laid out on the table's rows and columns (members in
    /// hierarchy order; organisation at its read default, the corporate total).
    /// </summary>
    [Collection("Addin")]
    public class OnlineTableQueryTests : IClassFixture<PlanningServerFixture>
    {
        private sealed class OneCube : CubeProviderInterface
        {
            public Cube cube;
            public Cube[] getCubes() { return new[] { cube }; }
            public Cube getCube(string code) { return cube; }
            public Query getLinkedQuery(Query listeningQuery, string dimTypeCode) { return null; }
            public bool isQueryConsumerNonTimeWritableRollUps(Query query) { return false; }
            public bool isQueryConsumerTimeWritableRollUps(Query query) { return false; }
        }

        private static QueryChunk chunk(string dimTypeCode, params string[] memberCodes)
        {
            QueryChunk qc = new QueryChunk();
            qc.hierarchies = new[] { new QueryHierarchy(dimTypeCode) { members = memberCodes.Select(c => new QueryMember(c) { include = true }).ToArray() } };
            return qc;
        }

        [Fact]
        public void TableQueryIsOneMdxQueryLaidOutOnRowsAndColumns()
        {
            try
            {
                Addin.Menu.LogOn(new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthEnvSpecified }, "Production", "planner", "Plan-2026"));
                ServerProvider sp = new ServerProvider(Addin.Server().ServerInformation, false, null, null);
                Cube plan = new DataUniverse(sp).cubes[0];
                Query query = new Query("Q", sp, new OneCube { cube = plan });
                query.cube = plan;
                query.rowQueryChunk = chunk("ACCOUNT", "SALES", "SERVICES", "REV");
                query.columnQueryChunk = chunk("TIME", "2026M01", "2026Q1");

                QuerySlice slice = query.execute(false);

                Assert.StartsWith("select {TIME.[2026Q1], TIME.[2026M01]} on columns, {ACCOUNT.REV, ACCOUNT.SALES, ACCOUNT.SERVICES} on rows from [PLAN2026]", query.diagnosticsODCSMDXString.Trim());
                Assert.Equal(3, slice.rows);
                Assert.Equal(2, slice.columns);
                Assert.Equal(124300, slice.results(new QueryCoordinate(0, 0)));
                Assert.Equal(40000, slice.results(new QueryCoordinate(1, 1)));
                Assert.Equal(4500, slice.results(new QueryCoordinate(2, 1)));
            }
            finally
            {
                Addin.Menu.LogOff();
            }
        }
    }
}
