using System.Collections.Generic;
using System.Data;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using ResultIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ResultIDO;
using SimpleVCubeIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SimpleVCubeIDO;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The query job offline: a cube query over a small cube (entities x products) that the server
    /// provider, gone offline, answers through ODCSWebServiceLocal from the saved offline data.
    /// </summary>
    public class OfflineCubeQueryTests
    {
        private const int CubeId = 7;

        private sealed class MemoryStorage : OfflineStorage
        {
            public bool saveToOfflineStorage(DataSet ldds) { return true; }
            public bool retrieveFromOfflineStorage(DataSet ldds) { return true; }
            public bool offlineStorageExists() { return true; }
            public void destroy() { }
        }

        /// <summary>
        /// The book's part of going offline: it holds the offline data and the cube.
        /// </summary>
        private sealed class OfflineBook : OfflineInterface
        {
            public OfflineData data;
            public Cube cube;
            public void applyWritebackRecords(int vcid, bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[] SDAs) { }
            public OfflineData getOfflineData() { return data; }
            public Cube getOfflineCube(int cubeId) { return cubeId == CubeId ? cube : null; }
            public Dictionary<int, List<int>> getAncestorOrdinals(int vcid, int dimTypeId) { return new Dictionary<int, List<int>>(); }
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

        private static SingleDimAxis axis(int dimId, int hierId, params int[] memberIds)
        {
            SingleDimAxis sda = new SingleDimAxis();
            sda.dimensionID = dimId;
            sda.hierarchyID = hierId;
            sda.setMemberIDs(memberIds, true);
            return sda;
        }

        private static ServerProvider goOffline(out Cube cube)
        {
            OfflineData data = new OfflineData("OfflineCubeQueryTests", new MemoryStorage(), true);
            data.saveMetaData(CubeId, new DimHierDetails[] {
                flatAxis(1, "ENTITY", Constants.DimTypeRole_Organization, 10, 100, new[] { 1, 2 }, new[] { "North", "South" }),
                flatAxis(2, "PRODUCT", Constants.DimTypeRole_Analysis, 20, 200, new[] { 5, 6 }, new[] { "Bikes", "Cars" }) });
            data.saveDimensionHierarchyTemplateId(CubeId, "10_100_20_200");
            // Two stored cells, written as going offline writes them: dimension ids, member ids
            // one block per dimension, values, cell types, error codes ('Z' = none).
            DataRow row = data.OfflineDTable_NewData.NewRow();
            row.ItemArray = new object[] {
                new int[] { 10, 20 }.compress<int>(0),
                new int[] { 1, 2, 5, 6 }.compress<int>(0, true),
                new double[] { 100, 40 }.compress<double>(0),
                new char[] { 'L', 'F' }.compress<char>(0),
                new char[] { 'Z', 'Z' }.compress<char>(0) };
            data.OfflineDTable_NewData.Rows.Add(row);

            ServerProvider sp = new ServerProvider(null, false, null, null);
            OfflineBook book = new OfflineBook { data = data };
            sp.goOffline(book, false);
            ResultIDO result = new ResultIDO { VCubeIdo = new SimpleVCubeIDO { id = CubeId, code = "Plan" }, budgetFactSetId = 3 };
            cube = new Cube("Plan", sp, result);
            cube.dmHash = new System.Collections.Hashtable();
            cube.DTO = new VCubeDTO { ID = CubeId, code = "Plan", name = "Plan" };
            book.cube = cube;
            return sp;
        }

        [Fact]
        public void CubeQueryReturnsTheStoredCellsOnTheRequestedGrid()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            SingleDimAxis[] resultSDAs;
            string diagnostics, history;

            QueryResult qr = BaseQuery.execute(sp, cube, new[] { axis(10, 100, 1, 2), axis(20, 200, 5, 6) },
                out resultSDAs, out diagnostics, out history, null, true, false, false);

            Assert.Equal(new[] { 2, 2 }, qr.cardinalities);
            Assert.Equal(new double[] { 100, 0, 0, 40 }, qr.values);
            Assert.Equal(new[] { 0, 3 }, qr.knownCellTypesIndices);
            Assert.Equal("LF", qr.knownCellTypes);
            Assert.Equal(2, resultSDAs.Length);
            Assert.Contains("North", history);
        }

        [Fact]
        public void EditedCellRecordIsLaidOverTheResultAtItsCrossing()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            SingleDimAxis[] resultSDAs;
            string diagnostics, history;
            QueryResult qr = BaseQuery.execute(sp, cube, new[] { axis(10, 100, 1, 2), axis(20, 200, 5, 6) },
                out resultSDAs, out diagnostics, out history, null, true, false, false);
            Hierarchy entity = cube.getHierarchyByDimensionType(1);
            Hierarchy product = cube.getHierarchyByDimensionType(2);
            Crossing edited = new Crossing(new[] { new TupleHM(entity.getMember(1), entity), new TupleHM(product.getMember(6), product) }, cube);
            WriteBackData record = new WriteBackDataAllocation(edited, edited, "Plan", "T1", false, false, false, 55, 0, null, null);
            record.readCrossing = edited;

            int index = BaseQuery.getIndexWithSDAs(true, cube, qr, resultSDAs, record.readCrossing.getTuples(cube),
                new Dictionary<SingleDimAxis, Dictionary<int, int>>());
            record.updateResultsRecord(cube, qr.values, index, -1);

            Assert.Equal(new double[] { 100, 55, 0, 40 }, qr.values);
            // A grid without the edited entity does not take the record.
            Assert.Equal(-1, BaseQuery.getIndexWithSDAs(true, cube, null, new[] { axis(10, 100, 2), axis(20, 200, 5, 6) },
                record.readCrossing.getTuples(cube), new Dictionary<SingleDimAxis, Dictionary<int, int>>()));
        }

        [Fact]
        public void SavingForOfflineGetsEveryCellWithItsTypeAndErrorCode()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            string resultIds, resultGroupIds;

            QueryResult qr = BaseQuery.executeWithoutMunge(sp, cube, new[] { axis(10, 100, 2), axis(20, 200, 5, 6) },
                out resultIds, out resultGroupIds, null, true, false, false);

            Assert.Equal(new double[] { 0, 40 }, qr.values);
            Assert.Equal("UF", qr.cellTypes);
            Assert.Equal("\0\0", qr.errorCodes);
            Assert.Equal(CubeId, CommonUtils.uncompressStringToIntArray(resultIds)[0]);
        }
    }
}
