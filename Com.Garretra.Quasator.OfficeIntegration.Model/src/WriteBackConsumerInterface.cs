using System.Collections.Generic;
using System.Runtime.InteropServices;
using GARRETRA.FM.Common;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// An interface that gets the consumer of the WriteBack API ready to participate
    /// in the process.  This interface is called before the providers decides
    /// that it is ready.  It asks several questions and prepares the communication
    /// path to allow the request to be tunneled back to the consumer.  This is
    /// all necessary in the event that the COM API's are used, as the consumer
    /// side (the VBA side) puts up a dialog box and needs to get information
    /// critical to use in the actual construction of the WriteBack result messages.
    /// In the normal case, this interface will do nothing, because the providers
    /// will fully participate in constructing the process.
    /// </summary>
    public interface WriteBackConsumerInterface {
        /// <summary>
        /// The consumer should return the interface thru which it will be communicating
        /// with about pending and future write backs.
        /// </summary>
        /// <returns></returns>
        WriteBackProviderWriteConsumerInterface getWriteBackProviderWriteConsumerInterface( );

        /// <summary>
        /// The return code carries the outcome; wbci is only meaningful when the code reports
        /// success.
        /// </summary>
        CommonUtils.WriteBackReturn getWriteBackConsumerInformation( CrossingWriteBack cwb,
                WriteBackResponseHandler wbrh,
                out WriteBackConsumerInformation wbci );
        /// <summary>
        /// Consumer-side completion of the records after the provider has filled in crosswalk data.
        /// </summary>
        void completeWriteBackRecords( WriteBackResponseHandler wbrh,
            List<WriteBackData> wbRecords );
        WriteBackContext getWriteBackContext( );
        /// <summary>
        /// Lets the consumer adjust the value about to be written for these tuples; returning
        /// originalValue leaves it unchanged.
        /// </summary>
        double getValueForWriteback(TupleHM[] tuples, double originalValue);
        /// <summary>
        /// Notifies the consumer of each record as it is produced.
        /// </summary>
        void notifyConsumerOfWriteBackDataRecord(WriteBackData wbd);
    }
}
