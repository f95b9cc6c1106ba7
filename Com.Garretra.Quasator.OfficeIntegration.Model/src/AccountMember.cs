/*
 * An account member with the account properties kept as plain fields. The copy constructor copies
 * them after the base copy. The behavior checks compare accountBehavior against constants.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// A member of the measure (account) dimension, with the account properties read with it.
    /// </summary>
    public class AccountMember : Member
    {
        public string accountType;
        public string accountBehavior;
        public bool writeableAccountType;
        /// <summary>
        /// None until a balance type is read.
        /// </summary>
        public Query.balanceType balanceType = Query.balanceType.None;
        public bool statisticalBalance;

        public AccountMember() { }

        public AccountMember(String name, ServerProviderInterface serverProvider) : base(name, serverProvider) { }

        public AccountMember(AccountMember am) : base(am)
        {
            accountType = am.accountType;
            accountBehavior = am.accountBehavior;
            writeableAccountType = am.writeableAccountType;
            balanceType = am.balanceType;
            statisticalBalance = am.statisticalBalance;
        }

        public bool isBalance()
        {
            // Equals is called on the constant, so a null accountBehavior gives false instead of
            // throwing; isFlow and isStatisticalNonFrequency behave the same.
            return Constants.AccountBehavior_Balance_Value.Equals(accountBehavior);
        }

        public bool isFlow()
        {
            return Constants.AccountBehavior_Flow_Value.Equals(accountBehavior);
        }

        public bool isStatisticalNonFrequency()
        {
            return Constants.AccountBehavior_StatisticalNonFlowOrBalance.Equals(accountBehavior);
        }
    }
}
