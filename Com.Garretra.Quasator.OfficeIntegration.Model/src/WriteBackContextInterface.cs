/*
 * Supplies a writeback's form, target dimension, member, currency and entity token ids, plus
 * excluded members and app type as strings.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public interface WriteBackContextInterface {
        int getFormId( );
        int getTargetDimensionId( );
        int getTargetMemberId( );
        int getTargetCurrencyId( );
        string getExcludedMembers( );
        int getEntityTokenId( );
        string getAppTypeStr( );
    }
}
