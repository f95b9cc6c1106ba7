/*
 * Runs table queries, worksheet gets and lower-level cube queries against a small cube answered
 * entirely from in-memory offline data. Every test calls goOffline first. It saves metadata for
 * three flat dimensions, the account properties and three stored cells, switches a ServerProvider
 * offline with a book that hands back that data, and then builds the Plan cube. Table-level tests
 * wrap the cube with tableQuery, using chunk to name members by code. Lower-level tests call
 * BaseQuery directly on grids built with axis, which name member ids. chunk, flatAxis and
 * goOffline are internal so the write-back tests can build on the same offline setup.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using ResultIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ResultIDO;
using SimpleVCubeIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SimpleVCubeIDO;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The query job offline: a table's query over a small cube (accounts x products x sources) that
    /// the server provider, gone offline, answers through ODCSWebServiceLocal from the saved offline
    /// data; the cube query, write-back record and going-offline save it rests on. In the "Addin"
    /// collection with the other cube tests: the model's dimension details cache is one static.
    /// </summary>
    [Collection("Addin")]
    public class OfflineCubeQueryTests
    {
        /// <summary>
        /// Vcube id under which goOffline saves the metadata; OfflineBook.getOfflineCube returns
        /// the cube only for this id.
        /// </summary>
        private const int CubeId = 7107;

        /// <summary>
        /// Storage whose calls all report success and store nothing, so the offline data exists
        /// only in memory for the test.
        /// </summary>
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
            /// <summary>
            /// Any other cube id gets null, and so does this one until goOffline assigns book.cube
            /// after going offline.
            /// </summary>
            public Cube getOfflineCube(int cubeId) { return cubeId == CubeId ? cube : null; }
            public Dictionary<int, List<int>> getAncestorOrdinals(int vcid, int dimTypeId) { return new Dictionary<int, List<int>>(); }
        }

        /// <summary>
        /// Cube provider over a single cube: getCube returns it whatever code is asked for, there
        /// are no linked queries, and there are no writable roll-ups.
        /// </summary>
        internal sealed class OneCube : CubeProviderInterface
        {
            public Cube cube;
            public Cube[] getCubes() { return new[] { cube }; }
            public Cube getCube(string code) { return cube; }
            public Query getLinkedQuery(Query listeningQuery, string dimTypeCode) { return null; }
            public bool isQueryConsumerNonTimeWritableRollUps(Query query) { return false; }
            public bool isQueryConsumerTimeWritableRollUps(Query query) { return false; }
        }

        /// <summary>
        /// The table's part of a query: no filters or visibility rules, values shown as stored.
        /// </summary>
        private sealed class PlainTable : TableInformationInterface
        {
            public string getFilterMemberCombinationsString() { return null; }
            public int getQueryVisibilityRulesBitMask() { return 0; }
            public TableStateInformation getTableStateInformation() { return new TableStateInformation(false, false, 1); }
            public List<IVersion> getVersionDependenciesForQuerySlice() { return new List<IVersion>(); }
            public bool anyVisibilityRulesImpactQueryChunk(QueryChunk qc) { return false; }
            public void getIndivdualFilterValues(out bool nanRows, out bool nanColumns, out bool zeroRows, out bool zeroColumns) { nanRows = nanColumns = zeroRows = zeroColumns = false; }
            public bool isPreQueryVisibilityRuleFiltering() { return false; }
        }

        /// <summary>
        /// Builds a chunk with one hierarchy named by dimension type code, holding one included
        /// member per code in the order given. For example, chunk("ACCOUNT", "Sales", "Costs")
        /// gives two rows or columns, Sales then Costs.
        /// </summary>
        internal static QueryChunk chunk(string dimTypeCode, params string[] memberCodes)
        {
            QueryMember[] members = new QueryMember[memberCodes.Length];
            for (int i = 0; i < members.Length; i++)
            {
                members[i] = new QueryMember(memberCodes[i]) { include = true };
            }
            QueryChunk qc = new QueryChunk();
            qc.hierarchies = new[] { new QueryHierarchy(dimTypeCode) { members = members } };
            return qc;
        }

        /// <summary>
        /// Query named "Q" over the given provider. The cube is set on the query directly and is
        /// also reachable through a OneCube provider. Rows and columns come from the two chunks.
        /// </summary>
        private static Query tableQuery(ServerProvider sp, Cube cube, QueryChunk rows, QueryChunk columns)
        {
            Query query = new Query("Q", sp, new OneCube { cube = cube });
            query.cube = cube;
            query.tableInformationInterface = new PlainTable();
            query.rowQueryChunk = rows;
            query.columnQueryChunk = columns;
            return query;
        }

        /// <summary>
        /// Details of a flat hierarchy. Every member is a leaf whose parent id stays 0 from the new
        /// array, and whose child ordinal equals its position. The first member becomes the
        /// default, so ids and codes must be parallel and non-empty. The dimension type code
        /// doubles as code, name and description for the type, the dimension and the hierarchy.
        /// Every id is also listed as user readable.
        /// </summary>
        internal static DimHierDetails flatAxis(int dimTypeId, string dimTypeCode, int role, int dimId, int hierId, int[] ids, string[] codes)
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

        /// <summary>
        /// Grid axis over a dimension id and hierarchy id pair with the given member ids. For
        /// example, axis(10, 100, 1, 2) picks Sales and Costs of the account dimension saved by
        /// goOffline.
        /// </summary>
        private static SingleDimAxis axis(int dimId, int hierId, params int[] memberIds)
        {
            SingleDimAxis sda = new SingleDimAxis();
            sda.dimensionID = dimId;
            sda.hierarchyID = hierId;
            sda.setMemberIDs(memberIds, true);
            return sda;
        }

        internal static ServerProvider goOffline(out Cube cube)
        {
            OfflineData data = new OfflineData("OfflineCubeQueryTests", new MemoryStorage(), true);
            // ACCOUNT is dimension 10 and hierarchy 100, with members 1 Sales, 2 Costs and 3 Tax.
            // PRODUCT is 20 and 200, with 5 Bikes and 6 Cars. SOURCE is 30 and 300, with member 8
            // (the default write member code) and 9 Manual.
            data.saveMetaData(CubeId, new DimHierDetails[] {
                flatAxis(1, "ACCOUNT", Constants.DimTypeRole_Account, 10, 100, new[] { 1, 2, 3 }, new[] { "Sales", "Costs", "Tax" }),
                flatAxis(2, "PRODUCT", Constants.DimTypeRole_Analysis, 20, 200, new[] { 5, 6 }, new[] { "Bikes", "Cars" }),
                flatAxis(3, "SOURCE", Constants.DimTypeRole_Source, 30, 300, new[] { 8, 9 }, new[] { Constants.AdjustmentType_Default_Write_Member, "Manual" }) });
            // The template string joins each dimension id and hierarchy id in the order the
            // dimensions were saved above.
            data.saveDimensionHierarchyTemplateId(CubeId, "10_100_20_200_30_300");
            // The account type and account behaviour property codes get ids 101 and 102, which the
            // member info below refers to.
            data.savePropertyIds(new[] { Constants.AccountType_Property_Code, Constants.AccountBehavior_Property_Code }, new[] { 101, 102 });
            foreach (int account in new[] { 1, 2, 3 })
            {
                // Each of the three accounts of dimension 10 gets account type "Revenue" and flow
                // behaviour.
                data.saveMemberInfo(101, 10, account, "Revenue");
                data.saveMemberInfo(102, 10, account, Constants.AccountBehavior_Flow_Value);
            }
            // Three stored cells, written as going offline writes them: dimension ids, member ids
            // one block per dimension, values, cell types, error codes ('Z' = none).
            DataRow row = data.OfflineDTable_NewData.NewRow();
            // Read column by column, the three cells are (Sales, Bikes, 8) = 100 of type L,
            // (Costs, Cars, 8) = 40 of type F and (Tax, Bikes, 8) = 70 of type F. Any other
            // account and product pair has no stored cell.
            row.ItemArray = new object[] {
                new int[] { 10, 20, 30 }.compress<int>(0),
                new int[] { 1, 2, 3, 5, 6, 5, 8, 8, 8 }.compress<int>(0, true),
                new double[] { 100, 40, 70 }.compress<double>(0),
                new char[] { 'L', 'F', 'F' }.compress<char>(0),
                new char[] { 'Z', 'Z', 'Z' }.compress<char>(0) };
            data.OfflineDTable_NewData.Rows.Add(row);

            ServerProvider sp = new ServerProvider(null, false, null, null);
            OfflineBook book = new OfflineBook { data = data };
            // The server provider goes offline before the cube exists; the cube is built on that
            // provider and handed to the book afterwards.
            sp.goOffline(book, false);
            ResultIDO result = new ResultIDO { VCubeIdo = new SimpleVCubeIDO { id = CubeId, code = "Plan" }, budgetFactSetId = 3 };
            cube = new Cube("Plan", sp, result);
            cube.dmHash = new System.Collections.Hashtable();
            cube.DTO = new VCubeDTO { ID = CubeId, code = "Plan", name = "Plan" };
            // From here on, getOfflineCube(CubeId) answers with this cube.
            book.cube = cube;
            return sp;
        }

        /// <summary>
        /// Rows are Sales and Costs, and columns are Bikes and Cars, so the 2 by 2 slice mixes
        /// stored cells and crossings with no stored cell.
        /// </summary>
        [Fact]
        public void TableQueryGivesEachRowAndColumnCellItsStoredValueAndType()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            Query query = tableQuery(sp, cube, chunk("ACCOUNT", "Sales", "Costs"), chunk("PRODUCT", "Bikes", "Cars"));

            QuerySlice slice = query.execute(false);

            Assert.Equal(2, slice.rows);
            Assert.Equal(2, slice.columns);
            // (0,0) is Sales by Bikes, the stored 100. (0,1) is Sales by Cars, which has no stored
            // cell and reads 0.
            Assert.Equal(100, slice.results(new QueryCoordinate(0, 0)));
            Assert.Equal(0, slice.results(new QueryCoordinate(0, 1)));
            // (1,1) is Costs by Cars, the stored 40 with its type F.
            Assert.Equal(40, slice.results(new QueryCoordinate(1, 1)));
            Assert.Equal('F', slice.resultsCellTypes(new QueryCoordinate(1, 1)));
            // Costs by Bikes has no stored cell and reads type 'U'.
            Assert.Equal('U', slice.resultsCellTypes(new QueryCoordinate(1, 0)));
        }

        /// <summary>
        /// The query goes through XML serialization and back, and is then run on the same offline
        /// data.
        /// </summary>
        [Fact]
        public void QuerySavedWithTheWorkbookReadsBackAndRefreshesAlike()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            Query saved = tableQuery(sp, cube, chunk("ACCOUNT", "Tax"), chunk("PRODUCT", "Bikes", "Cars"));
            XmlSerializer serializer = new XmlSerializer(typeof(Query));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, saved);

            Query reopened = (Query)serializer.Deserialize(new StringReader(xml.ToString()));
            // The reopened query is given its server provider, cube provider and table information
            // again before execute. The cube itself is identified by the cubeCode read back from
            // the XML.
            reopened.serverProvider = sp;
            reopened.cubeProvider = new OneCube { cube = cube };
            reopened.tableInformationInterface = new PlainTable();
            QuerySlice slice = reopened.execute(false);

            Assert.Equal("Plan", reopened.cubeCode);
            Assert.Equal(1, slice.rows);
            // Tax by Bikes is the stored 70; Tax by Cars has no stored cell and reads 0.
            Assert.Equal(70, slice.results(new QueryCoordinate(0, 0)));
            Assert.Equal(0, slice.results(new QueryCoordinate(0, 1)));
        }

        /// <summary>
        /// In the Bikes column the rows read Sales 100, Costs 0 and Tax 70, so a descending sort
        /// orders them Sales, Tax, Costs.
        /// </summary>
        [Fact]
        public void RowsSortedDescendingByAColumnShowTheLargestFirst()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            Query query = tableQuery(sp, cube, chunk("ACCOUNT", "Sales", "Costs", "Tax"), chunk("PRODUCT", "Bikes", "Cars"));
            QuerySlice slice = query.execute(false);
            // Product is dimension type 2, and member id 5 is Bikes; the crossing's codes name the
            // column to sort by.
            Hierarchy product = cube.getHierarchyByDimensionType(2);
            Crossing bikes = new Crossing(new[] { new TupleHM(product.getMember(5), product) }, query);

            query.activeSort = new SortSliceTransform { measure = bikes.crossingCodes, orderByDimensionTypeCode = "ACCOUNT", sortOperationEnum = SortSliceTransform.Operation.sortDescending };
            // The asserts read the slice that was executed before the sort, so the sort reorders
            // that slice in place.
            query.sort(new ProtectionMap(slice.rows, slice.columns, query));

            Assert.Equal(100, slice.results(new QueryCoordinate(0, 0)));
            Assert.Equal(70, slice.results(new QueryCoordinate(1, 0)));
            // Costs moves to the last row and keeps its own Cars value of 40 with it.
            Assert.Equal(0, slice.results(new QueryCoordinate(2, 0)));
            Assert.Equal(40, slice.results(new QueryCoordinate(2, 1)));
        }

        /// <summary>
        /// Several worksheet gets are queued on one CDAGetQuery and answered by one execute.
        /// </summary>
        [Fact]
        public void WorksheetGetFunctionsAreAnsweredTogetherFromOneCubeQuery()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            CDAGetQuery gets = new CDAGetQuery(sp, new OneCube { cube = cube }, new System.Collections.Hashtable());
            // Each get names the cube code followed by dimension type and member code pairs.
            string[] sales = { "Plan", "ACCOUNT", "Sales", "PRODUCT", "Bikes" };
            string[] tax = { "Plan", "ACCOUNT", "Tax", "PRODUCT", "Bikes" };
            string[] costs = { "Plan", "ACCOUNT", "Costs", "PRODUCT", "Bikes" };
            CDABaseQuery.MissingMembersInformation missing;

            Assert.True(gets.addCDAQuery(sales, false, out missing));
            Assert.True(gets.addCDAQuery(tax, false, out missing));
            Assert.True(gets.addCDAQuery(costs, false, out missing));
            // Rent is no account member, so this get is refused and is not part of the query.
            Assert.False(gets.addCDAQuery(new[] { "Plan", "ACCOUNT", "Rent", "PRODUCT", "Bikes" }, false, out missing));
            gets.execute();

            Assert.Equal(100.0, gets.getCDAQuery(sales));
            Assert.Equal(70.0, gets.getCDAQuery(tax));
            // Costs by Bikes has no stored cell and reads 0.
            Assert.Equal(0.0, gets.getCDAQuery(costs));
        }

        /// <summary>
        /// Queries the 2 by 2 grid of Sales and Costs by Bikes and Cars without going through a
        /// table.
        /// </summary>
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
            // The last axis varies fastest: index = account position × 2 + product position. So
            // Sales by Bikes is 0, Sales by Cars is 1, Costs by Bikes is 2 and Costs by Cars is 3.
            Assert.Equal(new double[] { 100, 0, 0, 40 }, qr.values);
            // Cell types are kept only for cells that have one: indices 0 and 3, with their types
            // in the same order in the string.
            Assert.Equal(new[] { 0, 3 }, qr.knownCellTypesIndices);
            Assert.Equal("LF", qr.knownCellTypes);
            Assert.Equal(2, resultSDAs.Length);
            Assert.Contains("Sales", history);
        }

        /// <summary>
        /// Lays a written value over a result that has already been queried, at the index of the
        /// record's crossing.
        /// </summary>
        [Fact]
        public void EditedCellRecordIsLaidOverTheResultAtItsCrossing()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            SingleDimAxis[] resultSDAs;
            string diagnostics, history;
            QueryResult qr = BaseQuery.execute(sp, cube, new[] { axis(10, 100, 1, 2), axis(20, 200, 5, 6) },
                out resultSDAs, out diagnostics, out history, null, true, false, false);
            Hierarchy account = cube.getHierarchyByDimensionType(1);
            Hierarchy product = cube.getHierarchyByDimensionType(2);
            // Sales is account id 1 and Cars is product id 6, so the crossing falls at index 0 × 2
            // + 1 = 1 in the grid above.
            Crossing edited = new Crossing(new[] { new TupleHM(account.getMember(1), account), new TupleHM(product.getMember(6), product) }, cube);
            // 55 is the value that ends up in the result at the crossing.
            WriteBackData record = new WriteBackDataAllocation(edited, edited, "Plan", "T1", false, false, false, 55, 0, null, null);
            record.readCrossing = edited;

            int index = BaseQuery.getIndexWithSDAs(true, cube, qr, resultSDAs, record.readCrossing.getTuples(cube),
                new Dictionary<SingleDimAxis, Dictionary<int, int>>());
            // Writes the record's value into qr.values at the index found, turning the 0 at index
            // 1 into 55.
            record.updateResultsRecord(cube, qr.values, index, -1);

            Assert.Equal(new double[] { 100, 55, 0, 40 }, qr.values);
            // A grid without the edited account does not take the record.
            Assert.Equal(-1, BaseQuery.getIndexWithSDAs(true, cube, null, new[] { axis(10, 100, 2), axis(20, 200, 5, 6) },
                record.readCrossing.getTuples(cube), new Dictionary<SingleDimAxis, Dictionary<int, int>>()));
        }

        /// <summary>
        /// Looks up member codes through the offline data service, in the order they are requested.
        /// </summary>
        [Fact]
        public void OfflineMemberCodesResolveToIdsAndUnknownCodesToZero()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            getMemberIdsRequest request = new getMemberIdsRequest
            {
                vcubeId = CubeId,
                memberIdRequestList = new[] { new MemberIdRequest { dimensionTypeId = 1, memberCodes = new[] { "Tax", "Sales", "Rent" } } }
            };

            // One compressed string comes back per request entry; ids[0] belongs to the account
            // request.
            string[] ids = sp.getODCS().getMemberIds(request);

            // Tax maps to 3 and Sales to 1; Rent matches no member and gets 0.
            Assert.Equal(new[] { 3, 1, 0 }, CommonUtils.uncompressStringToIntArray(ids[0]));
        }

        /// <summary>
        /// Saves values for two different properties of the same account hierarchy, then asks for
        /// only one of them.
        /// </summary>
        [Fact]
        public void OfflinePropertyValuesAreThoseOfTheRequestedProperty()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            OfflineData data = sp.getOfflineInterface().getOfflineData();
            // Property 101 gets two values and property 102 gets one; the request for 102 must not
            // pick up 101's values.
            data.savePropertyValues(1, 100, 101, 0, new[] { 0, 1 }, new[] { 1, 2 }, new[] { "Revenue", "Expense" });
            data.savePropertyValues(1, 100, 102, 0, new[] { 0 }, new[] { 3 }, new[] { "Flow" });
            getHierarchyMemberPropertyValuesRequest request = new getHierarchyMemberPropertyValuesRequest
            {
                requestList = new[] { new HierarchyMemberPropertyValueRequest { dimTypeId = 1, hierarchyId = 100, propertyId = 102 } }
            };

            HierarchyMemberPropertyValueResponse values = sp.getODCS().getHierarchyMemberPropertyValues(request)[0];

            Assert.Equal(new[] { "Flow" }, values.propertyValues);
            Assert.Equal(new[] { 3 }, values.memberIds);
        }

        /// <summary>
        /// Fetches raw cells with their types and error codes, as saving for offline does.
        /// </summary>
        [Fact]
        public void SavingForOfflineGetsEveryCellWithItsTypeAndErrorCode()
        {
            Cube cube;
            ServerProvider sp = goOffline(out cube);
            string resultIds, resultGroupIds;

            // The grid is Costs by Bikes and Cars: Costs by Bikes has no stored cell, and Costs by
            // Cars is the stored 40.
            QueryResult qr = BaseQuery.executeWithoutMunge(sp, cube, new[] { axis(10, 100, 2), axis(20, 200, 5, 6) },
                out resultIds, out resultGroupIds, null, true, false, false);

            Assert.Equal(new double[] { 0, 40 }, qr.values);
            // The empty cell's type is 'U', and the stored cell keeps its F.
            Assert.Equal("UF", qr.cellTypes);
            // Both cells come back with a NUL error code; the stored 'Z' does not appear in the
            // result.
            Assert.Equal("\0\0", qr.errorCodes);
            // The first id in the compressed result ids is the cube id.
            Assert.Equal(CubeId, CommonUtils.uncompressStringToIntArray(resultIds)[0]);
        }
    }
}
