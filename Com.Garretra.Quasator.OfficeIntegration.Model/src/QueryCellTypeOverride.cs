/*
 * Bundles three integer arrays for a cell type override: dimension type ids, old member ids and
 * new member ids.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class QueryCellTypeOverride
    {
        public int[] cellTypeOverrideDimTypeIds;
        public int[] cellTypeOverrideOldMemberIds;
        public int[] cellTypeOverrideNewMemberIds;

        public QueryCellTypeOverride(int[] cellTypeOverrideDimTypeIds, int[] cellTypeOverrideOldMemberIds, int[] cellTypeOverrideNewMemberIds)
        {
            // The constructor stores the caller's array references as given, with no copy or null
            // check, so later changes to those arrays show through here.
            this.cellTypeOverrideDimTypeIds = cellTypeOverrideDimTypeIds;
            this.cellTypeOverrideOldMemberIds = cellTypeOverrideOldMemberIds;
            this.cellTypeOverrideNewMemberIds = cellTypeOverrideNewMemberIds;
        }
    }
}
