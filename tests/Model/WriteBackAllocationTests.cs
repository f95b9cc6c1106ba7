/*
 * Drives allocation write-back against a second offline cube, Budget, which budget saves next to
 * the Plan cube of OfflineCubeQueryTests. The reconcile and timeParent helpers build records at an
 * account crossed with the source's only member. CubeWriter hands the Budget cube to the data
 * providers for any code. AllocationServer replaces the service with fixed answers, so the
 * providers' write paths run without a server. The remaining tests check the mapping of return
 * strings, the choice of read members, account behaviour flags and the separation of transactions
 * directly, without a cube.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using AllocateAcrossTimeRequest = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.AllocateAcrossTimeRequest;
using AutoAllocationReconcileRequest = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.AutoAllocationReconcileRequest;
using ExtendedWritebackResult = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ExtendedWritebackResult;
using FMExcelServiceInterface = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelServiceInterface;
using writebackAndReconcileRequest = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.writebackAndReconcileRequest;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using ResultIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.ResultIDO;
using SimpleVCubeIDO = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SimpleVCubeIDO;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The allocation write-back job: the server's return strings become write-back results and
    /// messages, and the read members of an allocation record are picked for the dimensions off
    /// the table; a batch keeps each record with its own crossing and result when one of its records
    /// can't be set up; a reconcile allocation sends its weights. In the "Addin" collection with the
    /// other cube tests.
    /// </summary>
    [Collection("Addin")]
    public class WriteBackAllocationTests
    {
        /// <summary>
        /// Vcube id of the Budget cube. Records also use it in their data protection info and in
        /// the reconcile consumer parms.
        /// </summary>
        private const int BudgetId = 7108;

        /// <summary>
        /// Serves as both the write consumer and the write-back context. getCube returns the Budget
        /// cube whatever code is asked for, the completion callbacks do nothing, and every context
        /// id is 0.
        /// </summary>
        private sealed class CubeWriter : WriteBackProviderWriteConsumerInterface, WriteBackContextInterface
        {
            public Cube cube;
            public WriteBackProviderInterface getWriteBackProvider(string providerName) { return null; }
            public Cube getCube(string code) { return cube; }
            public Cube getCubeFromFullList(string code) { return cube; }
            public void completeWriteBackRecords(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh, List<WriteBackData> records) { }
            public void written(WriteBackTransactionCookie wbtc, WriteBackResponseHandler wbrh, List<WriteBackData> written, List<WriteBackData> committed, bool moreWritesComing) { }
            public WriteBackContextInterface getWriteBackContextInterface() { return this; }
            public bool setDataProtectionInfoInMidtierIfNeeded(List<string> tableIds) { return true; }
            public int getFormId() { return 0; }
            public int getTargetDimensionId() { return 0; }
            public int getTargetMemberId() { return 0; }
            public int getTargetCurrencyId() { return 0; }
            public string getExcludedMembers() { return string.Empty; }
            public int getEntityTokenId() { return 0; }
            public string getAppTypeStr() { return "FM"; }
        }

        /// <summary>
        /// The server's allocation calls: allocateAcrossTimeBulk answers success for the first request
        /// and a missing rate for the second; writebackAndReconcile keeps the request it is sent.
        /// </summary>
        private sealed class AllocationServer : ServerProvider, ServerProviderInterface
        {
            /// <summary>
            /// The new methods hide FMExcelServiceLocal's. Naming FMExcelServiceInterface again
            /// makes interface calls map to these methods instead.
            /// </summary>
            public sealed class Service : FMExcelServiceLocal, FMExcelServiceInterface
            {
                public writebackAndReconcileRequest sent;
                public Service() : base(null) { }
                /// <summary>
                /// Answers by position, whatever the requests are: the first request gets "OK" and
                /// the second gets the exchange-rate error.
                /// </summary>
                public new string[] allocateAcrossTimeBulk(AllocateAcrossTimeRequest[] requests) { return new[] { "OK", Constants.ALLOCATE_ERROR_XRATE }; }
                /// <summary>
                /// Keeps the request so the test can read what was sent; no results come back.
                /// </summary>
                public new ExtendedWritebackResult[] writebackAndReconcile(writebackAndReconcileRequest request) { sent = request; return new ExtendedWritebackResult[0]; }
            }
            public readonly Service service = new Service();
            public AllocationServer() : base(null, false, null, new ProgressWindow()) { }
            /// <summary>
            /// ServerProviderInterface is named again on the class, so interface calls to
            /// getFMExcelService reach this method and return the canned service.
            /// </summary>
            public new FMExcelServiceInterface getFMExcelService() { return service; }
        }

        /// <summary>
        /// An offline cube of accounts and sources whose source dimension has no BaseForm member, so a
        /// record written at the source's write default can't be set up.
        /// </summary>
        private static CubeWriter budget(out ServerProvider sp)
        {
            Cube plan;
            // Reuses the Plan offline setup, so Budget's metadata lands in the same offline data
            // on the same offline server provider.
            sp = OfflineCubeQueryTests.goOffline(out plan);
            // Accounts reuse dimension 10 and hierarchy 100. The source is dimension type 4,
            // dimension 40 and hierarchy 400, and holds only member 9, Manual.
            sp.getOfflineInterface().getOfflineData().saveMetaData(BudgetId, new DimHierDetails[] {
                OfflineCubeQueryTests.flatAxis(1, "ACCOUNT", Constants.DimTypeRole_Account, 10, 100, new[] { 1, 2, 3 }, new[] { "Sales", "Costs", "Tax" }),
                OfflineCubeQueryTests.flatAxis(4, "SOURCE", Constants.DimTypeRole_Source, 40, 400, new[] { 9 }, new[] { "Manual" }) });
            Cube cube = new Cube("Budget", sp, new ResultIDO { VCubeIdo = new SimpleVCubeIDO { id = BudgetId, code = "Budget" } });
            cube.dmHash = new Hashtable();
            cube.DTO = new VCubeDTO { ID = BudgetId, code = "Budget", name = "Budget" };
            return new CubeWriter { cube = cube };
        }

        /// <summary>
        /// Crossing of an account, given by member id, with Manual, the only source member in
        /// Budget.
        /// </summary>
        private static Crossing cell(Cube cube, int account)
        {
            Hierarchy accounts = cube.getHierarchyByDimensionType(1);
            Hierarchy sources = cube.getHierarchyByDimensionType(4);
            return new Crossing(new[] { new TupleHM(accounts.getMember(account), accounts), new TupleHM(sources.getMember(9), sources) }, cube);
        }

        /// <summary>A reconcile record at a parent; one whose table leaves the source off writes at its write default.</summary>
        private static WriteBackData reconcile(Cube cube, int account, double value, int[] dimsOffTable)
        {
            Crossing c = cell(cube, account);
            // dimsOffTable lists dimension ids the table leaves off; new[] { 40 } names Budget's
            // source dimension.
            return new WriteBackDataReconcile(c, c, "Budget", "T1", true, false, false, 0, value, null, null, null, dimsOffTable) { readCrossing = c };
        }

        /// <summary>A time parent record; one whose table no longer enters time parents writes at the source's write default.</summary>
        private static WriteBackData timeParent(Cube cube, int account, double value, bool timeParents)
        {
            Crossing c = cell(cube, account);
            // timeParents sets whether the time roll-up is enabled; a record with false is the one
            // left out in the time parent test.
            TimeParentConsumerParms parms = new TimeParentConsumerParms(new WritableTimeRollUp { enabled = timeParents }, 0);
            return new WriteBackDataTimeParent(c, c, "Budget", "T1", true, false, false, 0, value, new DataProtectionInfo(BudgetId, 0, 0, 0, 0), new int[0], parms) { readCrossing = c };
        }

        /// <summary>
        /// Three reconcile records, where only Costs leaves the source dimension off its table.
        /// </summary>
        [Fact]
        public void RecordThatCantBeSetUpIsLeftOutAndTheOthersKeepTheirCrossings()
        {
            ServerProvider sp;
            CubeWriter writer = budget(out sp);
            WriteBackData sales = reconcile(writer.cube, 1, 10, null);
            WriteBackData offTable = reconcile(writer.cube, 2, 20, new[] { 40 });
            WriteBackData tax = reconcile(writer.cube, 3, 30, null);

            // Runs the set-up both with and without sorting; the outcome must be the same both
            // ways.
            foreach (bool sort in new[] { true, false })
            {
                List<WriteBackData> records;
                WritebackDTO[] dtos;
                DataProviderUtils.setUpAndSortArray(sp, writer, new WriteBackResponseHandler(), new List<WriteBackData> { sales, offTable, tax }, out records, out dtos, sort);

                // Costs is dropped, and Sales and Tax stay in their order. The DTOs line up with
                // them, carrying new values 10 and 30.
                Assert.Equal(new[] { sales, tax }, records);
                Assert.Equal(new double[] { 10, 30 }, dtos.Select(d => d.newValue));
            }
            // The dropped record keeps its own failure code on the same object after both runs.
            Assert.Equal(CommonUtils.WriteBackReturn.FailedNoSourceWriteable, offTable.writeBackReturnCode);
        }

        /// <summary>
        /// Costs has time parents disabled and is not sent. So the server's answers go to the two
        /// records that are sent: "OK" to Sales and the exchange-rate error to Tax, even though Tax
        /// is third in the input.
        /// </summary>
        [Fact]
        public void TimeParentResultsGoToTheRecordsSentAndNotToOneLeftOut()
        {
            ServerProvider sp;
            CubeWriter writer = budget(out sp);
            WriteBackData sales = timeParent(writer.cube, 1, 10, true);
            WriteBackData leftOut = timeParent(writer.cube, 2, 20, false);
            WriteBackData tax = timeParent(writer.cube, 3, 30, true);

            new TimeParentDataProvider(new AllocationServer()).write(writer, new WriteBackResponseHandler(), new List<WriteBackData> { sales, leftOut, tax }, "time rollup allocation");

            Assert.Equal(CommonUtils.WriteBackReturn.Succeeded, sales.writeBackReturnCode);
            Assert.Equal(CommonUtils.WriteBackReturn.FailedNoSourceWriteable, leftOut.writeBackReturnCode);
            Assert.Equal(CommonUtils.WriteBackReturn.FailedNoXrate, tax.writeBackReturnCode);
        }

        [Fact]
        public void ServerReturnStringBecomesResultAndTranslatedMessage()
        {
            string message;
            // Extra text after the exchange-rate constant still maps to FailedNoXrate, together
            // with a readable message.
            CommonUtils.WriteBackReturn rc = CommonUtils.getAllocationReturnCode(Constants.ALLOCATE_ERROR_XRATE + " for member 12", out message);

            Assert.Equal(CommonUtils.WriteBackReturn.FailedNoXrate, rc);
            Assert.Equal("The allocation failed because an exchange rate is missing.", message);
        }

        [Fact]
        public void ReturnStringsCompareWithoutCaseAndSomeCarryNoMessage()
        {
            string message;
            // This lowercase string maps to FailedWeightsZero and leaves the message empty.
            Assert.Equal(CommonUtils.WriteBackReturn.FailedWeightsZero, CommonUtils.getAllocationReturnCode("error:weights_all_zero", out message));
            Assert.Equal("", message);
        }

        [Fact]
        public void OkIsSuccessAndUnknownTextIsAnAllocationFailure()
        {
            string message;
            Assert.Equal(CommonUtils.WriteBackReturn.Succeeded, CommonUtils.getAllocationReturnCode("OK", out message));
            // Text matching no known return string becomes FailedAllocUnknown with a generic
            // message.
            Assert.Equal(CommonUtils.WriteBackReturn.FailedAllocUnknown, CommonUtils.getAllocationReturnCode("something else", out message));
            Assert.Equal("The allocation failed for an unknown reason.", message);
        }

        [Fact]
        public void ReadMembersAreKeptOnlyForDimensionsOffTheTable()
        {
            // Positions in the second list line up with members in the third. Dimensions 3 and 5
            // keep members 30 and 50, and dimension 4, which is not in the first list, gets 0.
            int[] readMembers = WriteBackDataAllocation.resolveReadMembers(new int[] { 3, 5 }, new List<int> { 3, 4, 5 }, new List<int> { 30, 40, 50 });

            Assert.Equal(new int[] { 30, 0, 50 }, readMembers);
        }

        [Fact]
        public void AccountBehaviourDecidesBalanceFlowAndStatistical()
        {
            AccountMember balance = new AccountMember { accountBehavior = Constants.AccountBehavior_Balance_Value };
            AccountMember flow = new AccountMember { accountBehavior = Constants.AccountBehavior_Flow_Value };
            AccountMember statistical = new AccountMember { accountBehavior = Constants.AccountBehavior_StatisticalNonFlowOrBalance };

            Assert.True(balance.isBalance());
            Assert.False(balance.isFlow());
            Assert.True(flow.isFlow());
            Assert.True(statistical.isStatisticalNonFrequency());
            // A member with no behaviour set is not a balance account.
            Assert.False(new AccountMember().isBalance());
        }

        [Fact]
        public void TransactionsBegunBeforeEitherHoldsAnEditKeepTheirEditsApart()
        {
            // Both transactions exist before either holds an edit; each edit must stay under its
            // own cookie and provider name.
            WriteBackTransactionManager manager = new WriteBackTransactionManager();
            WriteBackTransactionCookie first = manager.createTransaction(null);
            WriteBackTransactionCookie second = manager.createTransaction(null);
            WriteBackDataAllocation firstEdit = new WriteBackDataAllocation { providerName = "ODCS_Allocation" };
            WriteBackDataAllocation secondEdit = new WriteBackDataAllocation { providerName = "ODCS_Allocation" };

            manager.addWriteBackItem(firstEdit, first);
            manager.addWriteBackItem(secondEdit, second);

            Assert.Same(firstEdit, Assert.Single(manager.getWriteBackItemsPerProvider(first)["ODCS_Allocation"]));
            Assert.Same(secondEdit, Assert.Single(manager.getWriteBackItemsPerProvider(second)["ODCS_Allocation"]));
        }

        [Fact]
        public void ReconcileAllocationSendsItsWeightsCompressed()
        {
            ServerProvider sp;
            CubeWriter writer = budget(out sp);
            Crossing c = cell(writer.cube, 1);
            // The reconcile record carries consumer parms with weights 0 and 9 for the Budget
            // cube.
            WriteBackData record = new WriteBackDataReconcile(c, c, "Budget", "T1", true, false, false, 0, 10,
                new AutoAllocationConsumerParms(BudgetId, new[] { 0, 9 }), null, new DataProtectionInfo(BudgetId, 0, 0, 0, 0), new int[0]) { readCrossing = c };
            AllocationServer server = new AllocationServer();

            new ReconcileDataProvider(server).write(writer, new WriteBackResponseHandler(), new List<WriteBackData> { record });

            // The first reconcile request kept by the canned service; its weights travel as a
            // compressed string.
            AutoAllocationReconcileRequest sent = (AutoAllocationReconcileRequest)server.service.sent.reconcileRequests[0];
            // Decompressing gives back the weights 0 and 9 in their order.
            Assert.Equal(new[] { 0, 9 }, CommonUtils.uncompressStringToIntArray(sent.compressedWeights));
        }
    }
}
