using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>This is the interface for several of the overrides that the Excel Code, the COM API, through the VBA, can supply to the FM Solution Operations.</summary>
    public interface OverrideProviderInterface {
        /// <summary>
        /// Separate read and write defaults, because the member shown and the member written to can
        /// differ for one dimension type.
        /// </summary>
        Member getReadDefaultMember( int dimensionTypeId );
        Member getWriteDefaultMember( int dimensionTypeId );
        /// <summary>
        /// lqrc is always set, so callers can report why a null member came back.
        /// </summary>
        Member getLinkedQueryMember( int dimensionTypeId, out LinkedQueryReturnCode lqrc );
        bool hasLinkedQueryMembers( );
        QueryHierarchy getLinkedQueryHierarchy( int dimensionTypeId, out LinkedQueryReturnCode lqrc );
        QueryCellTypeOverride getQueryCellTypeOverride( );
        ClientCalculatedMemberInterface getClientCalculatedMemberInterface( );
        Hierarchy getHierarchy( int dimTypeId );
        Query getQuery( );
    }
}
