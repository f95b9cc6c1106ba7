namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Holds the outcome of testing one rule against a selection; a rule only qualifies while
    /// _numberOfXingDiffs stays within XING_DIFF_CUTOFF.
    /// </summary>
    public class RuleMatchDescription
    {
        // Assumes we are checking whether we should use this rule - matched fully or with set of xings that are under te cutooff)

        // Some rules specifically define 'master' dimension member used to filter data
        // XING count is not considered when determining a match for the rule, neither is intersection fixed
        // but rule is considered as lower priority than its master rule equivalent
        public bool _matchesLevelExactly = false;
        public int _numberOfXingDiffs = 0;
        public Server.ODCS.DimTypeMemberSelectorDTO _dimTypeNotMatching = null;

        /// <summary>
        /// Static and writable, so changing it alters the cutoff for every match test at once.
        /// </summary>
        public static int XING_DIFF_CUTOFF = 2;
    }
}
