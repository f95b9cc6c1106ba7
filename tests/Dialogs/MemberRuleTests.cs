/*
 * Checks two sets of dialog rules. An include rule given as a three-character string goes to a
 * stored int and comes back unchanged through getIncludeVariables and getRule. Each property rule
 * type offers Equals and NotEquals as its first two operators, with no operator listed twice.
 */
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Dialogs
{
    public class MemberRuleTests
    {
        // the rules of the member selection panels' include box, as they write them to the tree nodes
        [Theory]
        [InlineData("100")]
        [InlineData("111")]
        [InlineData("122")]
        [InlineData("102")]
        [InlineData("011")]
        [InlineData("022")]
        [InlineData("002")]
        [InlineData("000")]
        public void AnIncludeRuleReadsBackFromTheStoredRuleType(string rule)
        {
            // Encodes the string to the stored rule value.
            int stored = Helper.getRuleFromStringRep(rule);
            bool include;
            QueryHierarchy.IncludeLeavesRollups rollups, leaves;
            // Splits the stored value into the include flag and the two IncludeLeavesRollups
            // settings, in the order the out arguments are named.
            QueryHierarchy.getIncludeVariables(stored, out include, out rollups, out leaves);

            // Rebuilding from the parts must give the same string, so no listed rule loses
            // information in storage.
            Assert.Equal(rule, Helper.getRule(include, rollups, leaves));
        }

        // the add dialog treats the first two operators of every property type as the list operators
        [Fact]
        public void EveryPropertyTypeOffersEqualsAndNotEqualsFirst()
        {
            // Only the property is set for each rule; the other two constructor arguments are
            // null.
            List<PropertyDetailRule> rules = new List<PropertyDetailRule>
            {
                new PropertyDetailRuleString(property(PropertyDetails.PT_STRING), null, null),
                new PropertyDetailRuleDate(property(PropertyDetails.PT_DATE), null, null),
                new PropertyDetailRuleBool(property(PropertyDetails.PT_BOOL), null, null),
                new PropertyDetailRuleInt(property(PropertyDetails.PT_INT), null, null),
            };
            foreach (PropertyDetailRule rule in rules)
            {
                List<string> operators = rule.getRuleStrings();
                Assert.Equal(PropertyFilterRule.RuleType.Equals, rule.getRuleForString(operators[0]));
                Assert.Equal(PropertyFilterRule.RuleType.NotEquals, rule.getRuleForString(operators[1]));
                // A set the same size as the list means no operator string repeats, so each string
                // maps back to one rule.
                Assert.Equal(operators.Count, new HashSet<string>(operators).Count);
            }
        }

        /// <summary>
        /// A minimal property of the given type, with code and name both fixed at P.
        /// </summary>
        private static PropertyDetails property(int type)
        {
            PropertyDetails pd = new PropertyDetails();
            pd.code = "P";
            pd.name = "P";
            pd.type = type;
            return pd;
        }
    }
}
