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
        [Fact]
        public void TableQueryIsOneMdxQueryLaidOutOnRowsAndColumns()
        {
            try
            {
                Addin.Menu.LogOn(new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthEnvSpecified }, "Production", "planner", "Plan-2026"));
                ServerProvider sp = new ServerProvider(Addin.Server().ServerInformation, false, null, null);
                Cube plan = new DataUniverse(sp).cubes[0];
                Query query = new Query("Q", sp, new OfflineCubeQueryTests.OneCube { cube = plan });
                query.cube = plan;
                query.rowQueryChunk = OfflineCubeQueryTests.chunk("ACCOUNT", "SALES", "SERVICES", "REV");
                query.columnQueryChunk = OfflineCubeQueryTests.chunk("TIME", "2026M01", "2026Q1");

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
