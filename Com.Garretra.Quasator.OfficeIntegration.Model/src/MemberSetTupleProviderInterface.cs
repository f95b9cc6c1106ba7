/*
 * Internal source of member set tuples as TupleHM arrays; both restricting flags default to false.
 */
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    internal interface MemberSetTupleProviderInterface {
        List<TupleHM[ ]> getMemberSetTuples( bool serverHierarchiesOnly = false, bool serverMembersOnly = false );
    }
}
