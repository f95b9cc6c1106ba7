using System.Collections.Generic;
using System.Data;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Interface between DTModel and ODCSWebService objects for Offline support.
    /// DTModel will passback the DataTable object it manages which holds the current
    /// data to ODCSWebService.
    /// </summary>
    public interface OfflineInterface {
        /// <summary>
        /// checkThatDimsMatch controls whether the records are checked against the axes' dimensions
        /// before applying.
        /// </summary>
        void applyWritebackRecords( int vcid, bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[ ] SDAs );
        OfflineData getOfflineData( );
        Cube getOfflineCube( int cubeId );
        /// <summary>
        /// Maps a member ordinal to its ancestor ordinals for one dimension type in the given cube.
        /// </summary>
        Dictionary<int, List<int>> getAncestorOrdinals( int vcid, int dimTypeId );
    }
}
