/*
 * Internal source of navigable sets, optionally limited to server hierarchies.
 */
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    internal interface TupleSetsInterface {
        List<NavigableSet> getNavigableSets( bool serverHierarchiesOnly = false );
    }
}
