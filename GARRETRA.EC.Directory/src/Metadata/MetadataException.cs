/*
 * Failures of the metadata provider are classified by eErrorCode. MetadataException carries one
 * code, fixed when it is built, and may wrap the exception that caused it.
 */
using System;

namespace GARRETRA.EC.Directory.Metadata
{
    public enum eErrorCode
    {
        None,
        NoProvider,
        Connection,
        UserCancel,
        UserNotDefined,
        MetadataMissing,
        CorruptMetadata,
        ObjectNotSupported,
        FolderNotEmpty,
        ProviderCall,
        XMLParse
    }

    /// <summary>A failure of the metadata provider; Data holds the connection details.</summary>
    public class MetadataException : Exception
    {
        public MetadataException(eErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public MetadataException(eErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Only the constructors set the code, so it cannot change after the exception is thrown.
        /// </summary>
        public eErrorCode ErrorCode { get; private set; }
    }
}
