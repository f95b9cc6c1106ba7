/*
 * Calls the planning server's cube list, query, cell type, protection and write-back services
 * through the model's ServerProvider inside a logged-on session, and checks the numbers of the
 * stub model. LoggedOn wraps every test in LogOn and LogOff. Axis builds single-dimension axes,
 * Query sends them as a cube query on the plan cube, and Cells expands a sparse result into a
 * dense array. Whether that array is row-major or column-major depends on which call produced the
 * result. The integer constants are the stub model's cube and member ids that the requests carry.
 */
using System;
using System.Linq;
using System.Web.Services.Protocols;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.Crossing;
using Cube = Com.Garretra.Quasator.OfficeIntegration.Model.Cube;
using Hierarchy = Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy;
using CubeWritebackDTO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CubeWritebackDTO;
using executeWritebackRequest = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.executeWritebackRequest;
using WritebackOptions = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.WritebackOptions;
using WritebackResult = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.WritebackResult;
using GARRETRA.FM.Common;
using Xunit;

namespace Garretra.Tests.Server
{
    /// <summary>
    /// The calls of the first table job against the running planning server after a logon, through the
    /// model's own classes (DataUniverse, Cube, Hierarchy, BaseQuery) and its ServerProvider's proxies: the
    /// cube list, hierarchies and members, queries over the account, time and organisation hierarchies,
    /// cell types and protection, and write-back. Expected numbers are those of
    /// stubs/PlanningServer/PlanningModel.xml (Boston, January: sales 12000, services 3000, salaries 9000,
    /// travel 700, rent 2500; January is closed).
    /// </summary>
    [Collection("Addin")]
    public class TableServiceTests : IClassFixture<PlanningServerFixture>
    {
        private const int Plan = 100;
        private const int NetIncome = 1001, Revenue = 1010, Sales = 1011, Expenses = 1020;
        private const int Jan = 2101, Feb = 2102, Q1 = 2100;
        private const int Boston = 3011, NewYork = 3012;
        private const int Amount = 4001;

        /// <summary>Logs on as the ribbon does and runs the job with the model's provider of that session.</summary>
        private static void LoggedOn(Action<ServerProvider> job)
        {
            // LogOff runs in finally, so a failed assertion inside the job still ends the session
            // before the next test in the Addin collection logs on.
            try
            {
                Addin.Menu.LogOn(new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthEnvSpecified }, "Production", "planner", "Plan-2026"));
                Assert.True(Addin.Server().IsLoggedOn());
                // The provider is built from this session's server information.
                // CallsWithoutAValidTicketAreRefused shows its proxies are refused once the
                // session is logged off.
                job(new ServerProvider(Addin.Server().ServerInformation, false, null, null));
            }
            finally
            {
                Addin.Menu.LogOff();
            }
        }

        /// <summary>
        /// Members keep the order given, and the results below follow that order along each axis.
        /// </summary>
        private static SingleDimAxis Axis(int dimensionId, int hierarchyId, params int[] memberIds)
        {
            SingleDimAxis axis = new SingleDimAxis();
            axis.dimensionID = dimensionId;
            axis.hierarchyID = hierarchyId;
            axis.setMemberIDs(memberIds, true);
            return axis;
        }

        /// <summary>The cells of a compressed result, dense (cells without a value are 0).</summary>
        private static double[] Cells(QueryResult qr)
        {
            // The dense size is the product of the cardinalities, seeded with 1. For cardinalities
            // 3, 2, 1 that is 6 cells.
            double[] cells = new double[qr.cardinalities.Aggregate(1, (a, c) => a * c)];
            // Only cells listed in valuesIndices get a value; every other cell keeps the array's
            // default 0.
            for (int i = 0; i < qr.valuesIndices.Length; i++)
                cells[qr.valuesIndices[i]] = qr.values[i];
            return cells;
        }

        private static double[] Query(ODCSWebServiceInterface odcs, params SingleDimAxis[] axes)
        {
            executeCubeQueryRequest request = new executeCubeQueryRequest();
            request.vcubeId = Plan;
            request.axisList = axes;
            request.options = new ExcelQueryOptions();
            // Returns the dense cells of the cube query, row-major over the axes in the order
            // passed.
            return Cells(odcs.executeCubeQuery(request).queryResult);
        }

        [Fact]
        public void CubeListHierarchiesAndMembersComeFromTheModel()
        {
            LoggedOn(sp =>
            {
                Cube[] cubes = new DataUniverse(sp).cubes;
                // The first cube is the plan cube that the other tests query and write.
                Assert.Equal(new[] { "PLAN2026", "STAFF2026", "BUDGET2026" }, cubes.Select(c => c.Code).ToArray());
                Assert.Equal(new[] { "ACCOUNT", "TIME", "ORG", "MEASURE" }, cubes[0].hierarchies.Take(4).Select(h => h.Code).ToArray());
                Hierarchy accounts = cubes[0].getAccountHierarchy();
                // Only positive ids are compared, so any non-positive entries that getChildren
                // returns are dropped.
                Assert.Equal(new[] { Revenue, Expenses }, accounts.getChildren(NetIncome).Where(id => id > 0).ToArray());
                Assert.Equal(NetIncome, accounts.getParent(Expenses));
                Assert.Equal("Product Sales", accounts.getMember(Sales).Name);
            });
        }

        [Fact]
        public void QueriesAddLeafValuesUpTheHierarchiesAndSubtractExpenses()
        {
            LoggedOn(sp =>
            {
                Cube plan = new DataUniverse(sp).cubes[0];
                SingleDimAxis[] resultAxes;
                string diagnostics, history;
                // Three account members by two time members by Boston give cardinalities 3, 2, 1
                // and six cells. Net income in January is revenue 15000 (12000 + 3000) less
                // expenses 12200 (9000 + 700 + 2500), which is 2800. For Q1 it is 43600 less
                // 32900, which is 10700.
                QueryResult qr = BaseQuery.execute(sp, plan, new[] { Axis(1, 11, NetIncome, Revenue, Expenses), Axis(2, 21, Jan, Q1), Axis(3, 31, Boston) },
                    out resultAxes, out diagnostics, out history, null, true, false, false);
                // Row-major: net income Jan, Q1; revenue Jan, Q1; expenses Jan, Q1.
                Assert.Equal(new double[] { 2800, 10700, 15000, 43600, 12200, 32900 }, Cells(qr));

                executeQueryRequest mdx = new executeQueryRequest();
                // The same numbers through MDX, with Boston in the where clause instead of on an
                // axis. This result comes back column-major, so its order differs from the cube
                // query's.
                mdx.mdx = "select {TIME.2026M01, TIME.2026Q1} on columns, {ACCOUNT.NI, ACCOUNT.REV} on rows from PLAN2026 where (ORG.BOSTON)";
                mdx.options = new ExcelQueryOptions();
                // Column-major: January net income, revenue; Q1 net income, revenue.
                Assert.Equal(new double[] { 2800, 15000, 10700, 43600 }, Cells(sp.getODCS().executeQuery(mdx).queryResult));
            });
        }

        [Fact]
        public void WriteBackChangesLaterQueriesAndRefusesClosedAndRollupCells()
        {
            LoggedOn(sp =>
            {
                CubeWritebackDTO data = new CubeWritebackDTO();
                data.VCube = Plan;
                // Each crossing takes one member from each of these four dimensions. The
                // compressed lists below hold one list per dimension, with one entry per crossing
                // in crossing order.
                data.dimensionIds = new[] { 1, 2, 3, 4 };
                data.crossingCount = 3;
                // Crossing 1 is sales in February, crossing 2 is sales in January, and crossing 3
                // is revenue in February, all in New York on the Amount measure.
                data.compressedMemberIds = new[]
                {
                    CommonUtils.compressIntArrayToString(new[] { Sales, Sales, Revenue }, 0, true),
                    CommonUtils.compressIntArrayToString(new[] { Feb, Jan, Feb }, 0, true),
                    CommonUtils.compressIntArrayToString(new[] { NewYork, NewYork, NewYork }, 0, true),
                    CommonUtils.compressIntArrayToString(new[] { Amount, Amount, Amount }, 0, true)
                };
                data.newValues = new double[] { 25000, 1, 1 };
                // Old values are what each crossing held before the write: New York sales were
                // 21000 in February and 20000 in January.
                data.oldValues = new double[] { 21000, 20000, 21000 };
                executeWritebackRequest request = new executeWritebackRequest();
                request.dataList = new[] { data };
                request.opts = new WritebackOptions();
                WritebackResult result = sp.getFMExcelService().executeWriteback(request)[0];

                // Written; January is closed (protected crossing); revenue is a rollup.
                Assert.Equal(new[] { 0, 9, 102 }, result.results);
                // The whole result is flagged as an error even though its first crossing was
                // written.
                Assert.True(result.hasError);
                // Row-major over sales and revenue by January and February. Only sales in February
                // took the new 25000, and January keeps 20000. Revenue in February follows the
                // written sales value to 25000 instead of the refused 1.
                double[] cells = Query(sp.getODCS(), Axis(1, 11, Sales, Revenue), Axis(2, 21, Jan, Feb), Axis(3, 31, NewYork), Axis(4, 41, Amount));
                Assert.Equal(new double[] { 20000, 25000, 20000, 25000 }, cells);
            });
        }

        [Fact]
        public void CellTypesAndProtectionFollowLeavesAndTheClosedMonth()
        {
            LoggedOn(sp =>
            {
                ODCSWebServiceInterface odcs = sp.getODCS();
                CellTypeRequest types = new CellTypeRequest();
                types.vcubeId = Plan;
                // Dimension type ids, one per position of each crossing's member ids.
                types.dimTypeIds = new[] { 10, 20, 30, 40 };
                Crossing leaf = new Crossing();
                leaf.mbrIds = new[] { Sales, Feb, Boston, Amount };
                Crossing rollup = new Crossing();
                rollup.mbrIds = new[] { Sales, Q1, Boston, Amount };
                types.crossings = new[] { leaf, rollup };
                // One character per crossing, in request order: the February leaf crossing gives
                // the first and the Q1 crossing the second.
                Assert.Equal("LF", odcs.getCellTypes(new[] { types })[0]);

                getCellProtectionRulesRequest rules = new getCellProtectionRulesRequest();
                rules.vcubeId = Plan;
                rules.ruleMask = Constants.CELL_ALL;
                // Single requires the plan cube to have exactly one protection rule, and that rule
                // selects only January.
                CellProtectionRuleDTO rule = odcs.getCellProtectionRules(rules).Single();
                Assert.Equal(Jan, rule.dimTypeMemberSelectors.Single().memberIds.Single().id);

                SliceDescriptor slice = new SliceDescriptor();
                slice.vcubeId = Plan;
                slice.rows = new AxisDescriptor();
                slice.rows.dimTypeIds = new[] { 10 };
                // Two rows (sales, revenue) by three columns (January, February, Q1), so a flat
                // index is row * 3 + column. Index 3 is 1 * 3 + 0, revenue in January.
                slice.rows.compressedMemberIds = new[] { CommonUtils.compressIntArrayToString(new[] { Sales, Revenue }, 1, false) };
                slice.columns = new AxisDescriptor();
                slice.columns.dimTypeIds = new[] { 20 };
                slice.columns.compressedMemberIds = new[] { CommonUtils.compressIntArrayToString(new[] { Jan, Feb, Q1 }, 1, false) };
                getCellMetadataRequest metadata = new getCellMetadataRequest();
                metadata.sliceDescriptor = slice;
                metadata.queryOptions = Constants.CELL_PROTECTION_MODEL;
                // The January cells of both rows; Q1 holds January but is not closed itself.
                Assert.Equal(new[] { 0, 3 }, odcs.getCellMetadata(metadata).response.flatIndices);
            });
        }

        [Fact]
        public void CallsWithoutAValidTicketAreRefused()
        {
            ODCSWebServiceInterface stale = null;
            // The proxy is captured inside the session, and LoggedOn's finally block has logged
            // off before the call below.
            LoggedOn(sp => stale = sp.getODCS());
            getLocaleIdsRequest request = new getLocaleIdsRequest();
            request.language = "en";
            request.country = "US";
            // The refusal reaches the caller as a SoapException from the proxy.
            Assert.Throws<SoapException>(() => stale.getLocaleIds(request));
        }
    }
}
