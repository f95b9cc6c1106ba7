using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// An interface containing methods that are exposed to the consumers of WriteBack API.  Providers are the plug-ins
    /// to the WriteBack API, and they are the code that implements the simple API here.  By having this kind of API, we 
    /// can write centralized code in a consumer of this API, and then allow the providers of those services to be written
    /// with less knowledge about the consumer that uses them.
    /// </summary>
    public interface WriteBackProviderInterface {
        /// <summary>
        /// Create a writeback record to be populated by crosswalk and updated by the reconcile engine
        /// 
        /// The provider is responsible for setting the value from the crosswalk
        /// </summary>
        /// <param name="wbcinfo"></param>
        /// <returns></returns>
        WriteBackData createWriteBackRecord( WriteBackConsumerInformation wbcinfo );

        /// <summary>
        /// Pass array of WriteBackData records and returns the records with crosswalk information filled in.
        /// ErrorDescription and ErrorCode will be set in the WriteBackData on error.
        /// 
        /// Called from TableReconcileEngine and VisibilityMapReconcileEngine
        /// 
        /// Need to know consumer to pass the correct data sources as necessary
        /// </summary>
        void completeWriteBackRecords( WriteBackConsumerInterface wbci, List<WriteBackData> records );

        /// <summary>
        /// Execute pending writebacks
        /// </summary>
        /// <param name="wbpwci"></param>
        /// <param name="wbrh"></param>
        /// <param name="records"></param>
        void write( WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records );

        /// <summary>
        /// returns true if the WriteBackProvider is available to write back values, false otherwise.
        /// 
        /// Decides availability based on the state of the FormLock and setup of the table (When / How)
        /// checkUserInfo: to be true if this is a normal WBC request, false, if its a dummeyreqargs from the COM or ViewModeTable
        /// writingToServerAllowed: to be true if the calling WBC has approval to write to server based on licensing (FM vs. View mode)
        /// </summary>
        /// <returns></returns>
        bool providerAvailable( bool checkUserInfo, bool writingToServerAllowed );
    }
}
