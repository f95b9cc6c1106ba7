using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// An interface that gets the provider of the WriteBack API ready to write values back to a FM server.
    /// It informs the object of the written values, notifies it when they succeed or fail, and commits or
    /// rolls back pending modifications.
    /// </summary>
    public interface WriteBackProviderWriteConsumerInterface {
        /// <summary>
        /// Get write back provider from originating WBC - provider name should be case insensitive
        /// </summary>
        /// <param name="providerName"></param>
        /// <returns></returns>
        WriteBackProviderInterface getWriteBackProvider( string providerName );

        /// <summary>
        /// Get a constructed cube object (from the current subset)
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        Cube getCube( string cube );

        /// <summary>
        /// Get a constructed cube object (from the FULL list of cubes - not the current subset)
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        Cube getCubeFromFullList( string cube );
        /// <summary>
        /// The consumer is passed so the correct data sources are used to fill the records.
        /// </summary>
        void completeWriteBackRecords( WriteBackConsumerInterface wbci,
                WriteBackResponseHandler wbrh,
            List<WriteBackData> records );

        /// <summary>
        /// Called after each write batch; moreWritesComing is true while further batches follow, so
        /// final steps should wait until it is false.
        /// </summary>
        void written( WriteBackTransactionCookie wbtc,
            WriteBackResponseHandler wbrh,
            List<WriteBackData> written,
            List<WriteBackData> committed,
            bool moreWritesComing );

        /// <summary>
        /// Supplies the form, target and currency context used to build writeback requests.
        /// </summary>
        WriteBackContextInterface getWriteBackContextInterface( );


        /// <summary>
        /// Verifies that data protection member information for dataCollectionMembers is available.
        /// Makes a service request if needed.
        /// </summary>
        /// <param name="tableIds"></param>
        /// <returns></returns>
        bool setDataProtectionInfoInMidtierIfNeeded( List<string> tableIds );
    }
}
