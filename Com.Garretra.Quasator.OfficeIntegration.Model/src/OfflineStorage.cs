using System.Data;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// A common interface for reading data about a Local
    /// Model from a storage system.
    /// </summary>
    public interface OfflineStorage {
        /// <summary>
        /// Both calls report success with a bool instead of throwing; retrieve fills the caller's
        /// DataSet in place.
        /// </summary>
        bool saveToOfflineStorage( DataSet ldds );
        bool retrieveFromOfflineStorage( DataSet ldds );
        bool offlineStorageExists( );
        void destroy( );
    }
}
