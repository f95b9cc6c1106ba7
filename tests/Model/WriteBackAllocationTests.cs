using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The allocation write-back job: the server's return strings become write-back results and
    /// messages, and the read members of an allocation record are picked for the dimensions off
    /// the table.
    /// </summary>
    public class WriteBackAllocationTests
    {
        /// <summary>
        /// Text after a known code is still recognised: the constant followed by " for member 12"
        /// maps to the missing-exchange-rate result and its message.
        /// </summary>
        [Fact]
        public void ServerReturnStringBecomesResultAndTranslatedMessage()
        {
            string message;
            CommonUtils.WriteBackReturn rc = CommonUtils.getAllocationReturnCode(Constants.ALLOCATE_ERROR_XRATE + " for member 12", out message);

            Assert.Equal(CommonUtils.WriteBackReturn.FailedNoXrate, rc);
            Assert.Equal("The allocation failed because an exchange rate is missing.", message);
        }

        [Fact]
        public void ReturnStringsCompareWithoutCaseAndSomeCarryNoMessage()
        {
            string message;
            // The lower-case spelling still matches its code. This code gives an empty message
            // rather than null.
            Assert.Equal(CommonUtils.WriteBackReturn.FailedWeightsZero, CommonUtils.getAllocationReturnCode("error:weights_all_zero", out message));
            Assert.Equal("", message);
        }

        [Fact]
        public void OkIsSuccessAndUnknownTextIsAnAllocationFailure()
        {
            string message;
            Assert.Equal(CommonUtils.WriteBackReturn.Succeeded, CommonUtils.getAllocationReturnCode("OK", out message));
            // Text that matches no code becomes an allocation failure with a generic message; it
            // does not throw.
            Assert.Equal(CommonUtils.WriteBackReturn.FailedAllocUnknown, CommonUtils.getAllocationReturnCode("something else", out message));
            Assert.Equal("The allocation failed for an unknown reason.", message);
        }

        [Fact]
        public void ReadMembersAreKeptOnlyForDimensionsOffTheTable()
        {
            // The table uses dimensions 3, 4 and 5, with read members 30, 40 and 50. Only 3 and 5
            // are off the table, so the result keeps 30 and 50, and 4's slot becomes 0.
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
            // An account member with its default behaviour counts as no balance account.
            Assert.False(new AccountMember().isBalance());
        }

        [Fact]
        public void TransactionsBegunBeforeEitherHoldsAnEditKeepTheirEditsApart()
        {
            WriteBackTransactionManager manager = new WriteBackTransactionManager();
            // Both transactions are begun before either one holds an edit. Each must then keep
            // only the edit added under its own cookie, even though both edits share a provider
            // name.
            WriteBackTransactionCookie first = manager.createTransaction(null);
            WriteBackTransactionCookie second = manager.createTransaction(null);
            WriteBackDataAllocation firstEdit = new WriteBackDataAllocation { providerName = "ODCS_Allocation" };
            WriteBackDataAllocation secondEdit = new WriteBackDataAllocation { providerName = "ODCS_Allocation" };

            manager.addWriteBackItem(firstEdit, first);
            manager.addWriteBackItem(secondEdit, second);

            Assert.Same(firstEdit, Assert.Single(manager.getWriteBackItemsPerProvider(first)["ODCS_Allocation"]));
            Assert.Same(secondEdit, Assert.Single(manager.getWriteBackItemsPerProvider(second)["ODCS_Allocation"]));
        }
    }
}
