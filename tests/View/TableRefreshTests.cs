/*
 * Builds a small offline cube in memory, puts a two-axis query over it inside a book's table, and
 * checks refresh layout, header building, cell write-back and the rules for writeability,
 * write-back type and workflow settings. Every test calls tableOverCube, which calls offlineCube
 * afresh, so tests share no cube, query or book. The private builder methods and the
 * consumerWBViewDataDict property are reached by reflection with non-public instance flags.
 * Renaming them therefore breaks these tests only when they run, not when they compile.
 */
using System;
using System.Linq;
using System.Reflection;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using ResultIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ResultIDO;
using SimpleVCubeIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SimpleVCubeIDO;
using Xunit;

namespace Garretra.Tests.View
{
    /// <summary>
    /// A book's table whose query puts entities on rows and accounts on columns of an offline
    /// cube (time and source stay off the table): refreshing it lays out the header and data
    /// sections. Cube tests share the "Addin" collection and so run one at a time: the model keeps
    /// every cube's dimension details in one static dictionary, which a new data universe drops.
    /// </summary>
    [Collection("Addin")]
    public class TableRefreshTests
    {
        /// <summary>
        /// Id under which the metadata, template id and offline cube are saved and looked up;
        /// getOfflineCube answers only for this id.
        /// </summary>
        private const int CubeId = 71;

        /// <summary>
        /// Storage that keeps nothing: each save and retrieve returns true without touching the
        /// DataSet, and it always reports that storage exists.
        /// </summary>
        private sealed class MemoryStorage : OfflineStorage
        {
            public bool saveToOfflineStorage(System.Data.DataSet ldds) { return true; }
            public bool retrieveFromOfflineStorage(System.Data.DataSet ldds) { return true; }
            public bool offlineStorageExists() { return true; }
            public void destroy() { }
        }

        /// <summary>
        /// Offline source handed to goOffline. Its public fields are filled at different times:
        /// data before going offline, cube only afterwards, because the Cube constructor needs the
        /// provider that has already gone offline. Write-back application does nothing, and
        /// ancestor ordinals come back as an empty dictionary.
        /// </summary>
        private sealed class OfflineBook : OfflineInterface
        {
            public OfflineData data;
            public Cube cube;
            public void applyWritebackRecords(int vcid, bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[] SDAs) { }
            public OfflineData getOfflineData() { return data; }
            /// <summary>
            /// Any id other than CubeId yields null instead of the test cube.
            /// </summary>
            public Cube getOfflineCube(int cubeId) { return cubeId == CubeId ? cube : null; }
            public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> getAncestorOrdinals(int vcid, int dimTypeId) { return new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>(); }
        }

        /// <summary>
        /// Builds a one-level hierarchy in which code, name and description all reuse the same
        /// string for dimension type, dimension, hierarchy and members. Each member is a leaf, its
        /// parent id is 0 (the default of a new int array) and its child ordinal is its position.
        /// For example, ids {1, 2} give parentMbrIds {0, 0}, childOrdinals {0, 1} and isLeaf {true,
        /// true}. The first member becomes the default member, so ids and codes must not be empty.
        /// </summary>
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
            // No debit or statistical accounts. Because userReadableMbrIds is the same array as
            // mbrIds, every member is readable.
            d.debits = new int[0]; d.statAcctMbrIds = new int[0]; d.userReadableMbrIds = ids;
            return d;
        }

        /// <summary>
        /// Entities, accounts (Sales and Costs rolling up into Profit), months and sources, gone
        /// offline with two stored cells: North/Sales = 100 and South/Costs = 40 (January, default
        /// source).
        /// </summary>
        internal static Cube offlineCube()
        {
            OfflineData data = new OfflineData("TableRefreshTests", new MemoryStorage(), true);
            // Accounts start flat and are then reshaped. Profit (4) has parent 0, Sales and Costs
            // have parent 4 at ordinals 0 and 1, and only Profit is not a leaf. This roll-up is
            // what the indent and write-back type tests rely on.
            DimHierDetails accounts = flatAxis(2, "ACCOUNT", Constants.DimTypeRole_Account, 20, 200, new[] { 4, 5, 6 }, new[] { "Profit", "Sales", "Costs" });
            accounts.parentMbrIds = new[] { 0, 4, 4 };
            accounts.childOrdinals = new[] { 0, 0, 1 };
            accounts.isLeaf = new[] { false, true, true };
            // Metadata order is entity, account, time, source, with dimension/hierarchy ids
            // 10/100, 20/200, 30/300 and 40/400.
            data.saveMetaData(CubeId, new DimHierDetails[] {
                flatAxis(1, "ENTITY", Constants.DimTypeRole_Organization, 10, 100, new[] { 1, 2 }, new[] { "North", "South" }),
                accounts,
                flatAxis(3, "TIME", Constants.DimTypeRole_Time, 30, 300, new[] { 8, 9 }, new[] { "Jan", "Feb" }),
                flatAxis(4, "SOURCE", Constants.DimTypeRole_Source, 40, 400, new[] { 11, 12 }, new[] { Constants.AdjustmentType_Default_Write_Member, "Manual" }) });
            // The template id joins each dimension id and hierarchy id in the same order as the
            // metadata array above.
            data.saveDimensionHierarchyTemplateId(CubeId, "10_100_20_200_30_300_40_400");
            // Maps the account-type and account-behaviour property codes to ids 101 and 102, which
            // the member-info calls below use with account dimension 20.
            data.savePropertyIds(new[] { Constants.AccountType_Property_Code, Constants.AccountBehavior_Property_Code }, new[] { 101, 102 });
            // Each of the three accounts gets the same type and flow behaviour, so Profit differs
            // from Sales and Costs only in its hierarchy position.
            foreach (int account in new[] { 4, 5, 6 })
            {
                data.saveMemberInfo(101, 20, account, "Revenue");
                data.saveMemberInfo(102, 20, account, Constants.AccountBehavior_Flow_Value);
            }
            // The second array groups member ids by dimension in the order of the first array, one
            // entry per cell: entity {1, 2}, account {5, 6}, time {8, 8}, source {11, 11}. Read
            // cell by cell, this gives North/Sales/Jan/default = 100 and South/Costs/Jan/default =
            // 40.
            System.Data.DataRow row = data.OfflineDTable_NewData.NewRow();
            row.ItemArray = new object[] {
                new int[] { 10, 20, 30, 40 }.compress<int>(0),
                new int[] { 1, 2, 5, 6, 8, 8, 11, 11 }.compress<int>(0, true),
                new double[] { 100, 40 }.compress<double>(0),
                new char[] { 'L', 'L' }.compress<char>(0),
                new char[] { 'Z', 'Z' }.compress<char>(0) };
            data.OfflineDTable_NewData.Rows.Add(row);
            // The provider gets no connection arguments. goOffline then hands it the OfflineBook,
            // whose data and cube were set up above.
            ServerProvider sp = new ServerProvider(null, false, null, null);
            OfflineBook ob = new OfflineBook { data = data };
            sp.goOffline(ob, false);
            Cube cube = new Cube("Plan", sp, new ResultIDO { VCubeIdo = new SimpleVCubeIDO { id = CubeId, code = "Plan" }, budgetFactSetId = 3 });
            cube.dmHash = new System.Collections.Hashtable();
            cube.DTO = new VCubeDTO { ID = CubeId, code = "Plan", name = "Plan" };
            // Set after construction so that getOfflineCube returns this same instance, the one
            // the query and table later use.
            ob.cube = cube;
            return cube;
        }

        /// <summary>
        /// One-hierarchy chunk that includes each named member in the order given; no codes gives
        /// an empty member array.
        /// </summary>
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

        /// <summary>
        /// Entities North and South go on rows and the given accounts on columns. Both chunks are
        /// mapped against the cube before any book exists. The table refers to its query only
        /// through the book and the id "Q1", which matches the query's name.
        /// </summary>
        private static OlapTable tableOverCube(params string[] accounts)
        {
            Cube cube = offlineCube();
            Query q = new Query();
            q.name = "Q1";
            q.serverProvider = cube.serverProvider;
            q.cube = cube;
            q.rowQueryChunk = chunk("ENTITY", "North", "South");
            q.columnQueryChunk = chunk("ACCOUNT", accounts);
            q.rowQueryChunk.ensureTreeAndMap(cube, q);
            q.columnQueryChunk.ensureTreeAndMap(cube, q);
            Book book = new Book();
            book.queries = new[] { q };
            book.serverProvider = cube.serverProvider;
            OlapTable t = new OlapTable();
            t.book = book;
            t.queryId = "Q1";
            return t;
        }

        /// <summary>
        /// Calls a private Table instance method by name, passing (ignoreFilter, filter, count,
        /// shown, query), and casts the result to a header chunk. The query is not executed first.
        /// If the name is not found, GetMethod returns null and the Invoke call throws. The tests
        /// pass the full member count and, as shown, the number of members left visible.
        /// </summary>
        private static HeaderChunk build(OlapTable t, string builder, bool ignoreFilter, bool[] filter, int count, int shown)
        {
            MethodInfo mi = typeof(Table).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Instance);
            return (HeaderChunk)mi.Invoke(t, new object[] { ignoreFilter, filter, count, shown, t.getQuery() });
        }

        [Fact]
        public void RefreshLaysOutHeadersAndDataFromTheQueryResult()
        {
            OlapTable t = tableOverCube("Sales", "Costs");
            // The query runs before onRefresh so the refresh has a result to lay out.
            t.getQuery().execute(false);

            t.onRefresh();

            Chunk columns = t.getExistingChunk(Chunk.ChunkType.ColumnHeader);
            Chunk rows = t.getExistingChunk(Chunk.ChunkType.RowHeader);
            Chunk data = t.getExistingChunk(Chunk.ChunkType.Data);
            Assert.Equal(new object[,] { { "Sales", "Costs" } }, columns.value);
            Assert.Equal(new object[,] { { "North" }, { "South" } }, rows.value);
            // Rows follow North, South and columns follow Sales, Costs. The two crossings never
            // stored, North/Costs and South/Sales, read as 0.0.
            Assert.Equal(new object[,] { { 100.0, 0.0 }, { 0.0, 40.0 } }, data.value);
            // Column headers above the data, row headers left of it, the blank corner in between.
            Assert.Equal(1, columns.startRow);
            Assert.Equal(rows.endColumn + 1, columns.startColumn);
            Assert.Equal(columns.endRow + 1, data.startRow);
            Assert.Equal(rows.endColumn + 1, data.startColumn);
            // The corner blank shares its top row with the column headers.
            Assert.Equal(columns.startRow, t.getExistingChunk(Chunk.ChunkType.Blank).startRow);
        }

        [Fact]
        public void FilteredOutColumnsGetNoHeaderCell()
        {
            OlapTable t = tableOverCube("Profit", "Sales", "Costs");

            // Sales is filtered out, so 3 members with 2 shown yield only Profit and Costs.
            HeaderChunk columns = build(t, "buildColumnChunk", false, new[] { true, false, true }, 3, 2);

            Assert.Equal(new object[,] { { "Profit", "Costs" } }, columns.value);
        }

        [Fact]
        public void IndentIsTheDepthBelowTheShallowestShownMember()
        {
            // With the filter ignored, all three accounts show: Profit at depth 0 and its children
            // at depth 1.
            HeaderChunk withParent = build(tableOverCube("Profit", "Sales", "Costs"), "buildColumnChunk", true, new[] { true, true, true }, 3, 3);
            // With Profit hidden, Sales and Costs are the shallowest shown members, so both indent
            // by 0.
            HeaderChunk childrenOnly = build(tableOverCube("Profit", "Sales", "Costs"), "buildColumnChunk", false, new[] { false, true, true }, 3, 2);

            Assert.Equal(new int[,] { { 0, 1, 1 } }, withParent.indent);
            Assert.Equal(new int[,] { { 0, 0 } }, childrenOnly.indent);
        }
    
        [Fact]
        public void EditedDataCellBecomesAWriteBackRecordOfItsCrossing()
        {
            OlapTable t = tableOverCube("Sales", "Costs");
            t.getQuery().execute(false);
            t.onRefresh();
            Chunk data = t.getExistingChunk(Chunk.ChunkType.Data);
            // South / Sales, keyed in as 55.
            TupleHM[] cell = t.getWriteCompleteCrossing(new ViewCoordinate(data.startRow + 1, data.startColumn), false);
            WriteBackResponseHandler wbrh = new WriteBackResponseHandler();
            // The transaction is opened before the write that is recorded into it.
            t.book.beginTransaction(t, t);

            // DataChunkCoordinate(1, 0) names the same South/Sales cell by data-chunk row and
            // column rather than by view position.
            t.book.write(t, wbrh, new QueryWriteBack(t.book, wbrh, t, new DataChunkCoordinate(1, 0), "Plan", new Crossing(cell, t.getQuery()), 55.0));

            Assert.Empty(wbrh.failureDict);
            // The private dictionary of recorded writes is read by reflection; exactly one key
            // means exactly one write-back record.
            System.Collections.IDictionary written = (System.Collections.IDictionary)typeof(Table)
                .GetProperty("consumerWBViewDataDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t);
            WriteBackData record = Assert.Single(written.Keys.Cast<WriteBackData>());
            Assert.Equal(55.0, record.getValue(WriteBackData.WBDValueType.WBDdouble));
            System.Collections.Generic.List<string> codes = new System.Collections.Generic.List<string>();
            foreach (TupleHM tuple in record.writeCrossing.getTuples(t.getQuery()))
            {
                codes.Add(tuple.hierarchy.dimensionTypeCode + "=" + tuple.member.Code);
            }
            // Sorting makes the check independent of tuple order. Time and source are not on the
            // table, yet the crossing still carries Jan and the default write member, the first
            // members that flatAxis made the defaults.
            codes.Sort();
            Assert.Equal(new[] { "ACCOUNT=Sales", "ENTITY=South", "SOURCE=" + Constants.AdjustmentType_Default_Write_Member, "TIME=Jan" }, codes.ToArray());
        }

        /// <summary>
        /// Collects each preprocessing failure code it is given; all other handler behaviour is
        /// inherited.
        /// </summary>
        private sealed class FailureLog : WriteBackResponseHandler
        {
            public readonly System.Collections.Generic.List<CommonUtils.WriteBackReturn> failures = new System.Collections.Generic.List<CommonUtils.WriteBackReturn>();
            public override void processPreprocessingFailure(Crossing keyedInCrossing, CommonUtils.WriteBackReturn wbr) { failures.Add(wbr); }
        }

        [Fact]
        public void WriteIsRefusedWhileTheProductHasALicenceError()
        {
            OlapTable t = tableOverCube("Sales", "Costs");
            t.getQuery().execute(false);
            t.onRefresh();
            Chunk data = t.getExistingChunk(Chunk.ChunkType.Data);
            TupleHM[] cell = t.getWriteCompleteCrossing(new ViewCoordinate(data.startRow, data.startColumn), false);
            FailureLog wbrh = new FailureLog();
            // The product state is set before the transaction opens, so the write fails in
            // preprocessing with FailedInvalidProductState.
            t.book.serverProvider.setProductState(ProductState.LICENSE_ERROR);
            t.book.beginTransaction(t, t);

            t.book.write(t, wbrh, new QueryWriteBack(t.book, wbrh, t, new DataChunkCoordinate(0, 0), "Plan", new Crossing(cell, t.getQuery()), 55.0));

            Assert.Equal(new[] { CommonUtils.WriteBackReturn.FailedInvalidProductState }, wbrh.failures.ToArray());
            System.Collections.IDictionary written = (System.Collections.IDictionary)typeof(Table)
                .GetProperty("consumerWBViewDataDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t);
            // When nothing was recorded, the dictionary may be null or empty; both are accepted.
            Assert.True(written == null || written.Count == 0);
        }

        [Fact]
        public void CellWriteabilityNamesTheFirstReasonTheCellCannotBeWritten()
        {
            OlapTable t = tableOverCube("Sales", "Costs");
            t.getQuery().execute(false);
            t.onRefresh();
            Chunk data = t.getExistingChunk(Chunk.ChunkType.Data);
            ViewCoordinate northSales = new ViewCoordinate(data.startRow, data.startColumn);

            // One cell is checked three times as the flags pile up. With both book and table
            // read-only the table reason is reported, so the table check comes ahead of the
            // document check.
            Constants.MemberWriteability open = t.getCellWriteability(northSales);
            t.book.readOnly = true;
            Constants.MemberWriteability bookReadOnly = t.getCellWriteability(northSales);
            t.readOnly = true;
            Constants.MemberWriteability bothReadOnly = t.getCellWriteability(northSales);

            Assert.Equal(Constants.MemberWriteability.Writeable, open);
            Assert.Equal(Constants.MemberWriteability.ReadOnlyDocument, bookReadOnly);
            Assert.Equal(Constants.MemberWriteability.ReadOnlyTable, bothReadOnly);
        }

        [Fact]
        public void WriteToARollUpIsAnAllocationOnlyWhenAutomaticAllocationIsOn()
        {
            // Profit sits in data column 0 and Sales in column 1. nonTimeRollUpWritable makes the
            // Profit roll-up writable at all.
            OlapTable t = tableOverCube("Profit", "Sales");
            t.nonTimeRollUpWritable = true;
            t.getQuery().execute(false);
            t.onRefresh();
            Chunk data = t.getExistingChunk(Chunk.ChunkType.Data);
            TupleHM[] northProfit = t.getWriteCompleteCrossing(new ViewCoordinate(data.startRow, data.startColumn), false);
            TupleHM[] northSales = t.getWriteCompleteCrossing(new ViewCoordinate(data.startRow, data.startColumn + 1), false);

            // The leaf Sales is a plain leaf write even with the second argument true.
            Assert.Equal(Constants.WritebackType.LeafWrite, t.getWritebackType(northSales, true));
            // The same Profit crossing gives a roll-up write when the second argument is false and
            // an allocation write when it is true.
            Assert.Equal(Constants.WritebackType.NonTimeRollUpWrite, t.getWritebackType(northProfit, false));
            Assert.Equal(Constants.WritebackType.AutoAllocationWrite, t.getWritebackType(northProfit, true));
        }

        /// <summary>A user whose workflow method is the one set; nothing else of it is asked.</summary>
        private sealed class WorkflowUser : TargetProviderInterface
        {
            /// <summary>
            /// Read on every call, so changing the field later changes the answer without
            /// registering the user again.
            /// </summary>
            public Constants.WorkflowMethod method;
            public Constants.WorkflowMethod getWorkflowMethod(Member analysisMember) { return method; }
            /// <summary>
            /// Every member other than getWorkflowMethod throws, so any unexpected call fails the
            /// test.
            /// </summary>
            public int getTargetMember(int dimensionId, int hierarchyId) { throw new NotSupportedException(); }
            public int getTargetHierarchy(int dimensionId) { throw new NotSupportedException(); }
            public int getTargetDimension() { throw new NotSupportedException(); }
            public int[] getTargetVCubes() { throw new NotSupportedException(); }
            public int[] getMembers(int dimensionId, int hierarchyId, ServerProviderInterface serverProvider) { throw new NotSupportedException(); }
            public int[] getLockedTimeMembers() { throw new NotSupportedException(); }
            public int[] getWriteableAnalysisMembers(Cube cube) { throw new NotSupportedException(); }
            public Constants.BudgetMode getBudgetMode() { throw new NotSupportedException(); }
            public int[] getExcludedMembers(int dimensionId, int hierarchyId) { throw new NotSupportedException(); }
            public bool isTopLevelMember() { throw new NotSupportedException(); }
            public bool isWriteableAnalysisMember(Member analysisMember, Cube cube) { throw new NotSupportedException(); }
            public int getWritebackCurrency() { throw new NotSupportedException(); }
            public int getWritebackCurrency(TupleHM[] tupleHMs) { throw new NotSupportedException(); }
            public int getFormSetId() { throw new NotSupportedException(); }
            public int getFormId() { throw new NotSupportedException(); }
            public string getFormSetName() { throw new NotSupportedException(); }
            public int[] getTargetHierarchyScopedMembers(ServerProviderInterface serverProvider) { throw new NotSupportedException(); }
            public bool isTargetHierarchyScopedMember(int scopedMemberId, ServerProviderInterface serverProvider) { throw new NotSupportedException(); }
            public bool isTargetHierarchyScopedMemberWriteable(int scopedMemberId, ServerProviderInterface serverProvider) { throw new NotSupportedException(); }
        }

        [Fact]
        public void AllocationAndTimeRollUpAreOffInAPlanWorkflowAndOnAgainAfterIt()
        {
            OlapTable t = tableOverCube("Sales", "Costs");
            // Both features are switched on before the workflow user is registered.
            t.automaticAllocation = new AutomaticAllocation { enabled = true };
            t.timeRollUpInfo = new WritableTimeRollUp { enabled = true };
            WorkflowUser user = new WorkflowUser { method = Constants.WorkflowMethod.PLAN_WRITEBACK };
            t.book.serverProvider.setTPI(user);

            // Captured while the method is PLAN_WRITEBACK; both report false.
            bool[] inPlan = { t.automaticAllocationEnabled(), t.timeRollUpEnabled() };
            // Switching to BottomUp on the same registered user turns both back on without
            // touching the table's settings.
            user.method = Constants.WorkflowMethod.BottomUp;

            Assert.Equal(new[] { false, false }, inPlan);
            Assert.Equal(new[] { true, true }, new[] { t.automaticAllocationEnabled(), t.timeRollUpEnabled() });
        }
    }
}
