/*
 * Exposes code and file versions as ints and as strings, lets either form of the file version be
 * set, and reports convert's outcome as a bool.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Interface to support document conversions
    /// </summary>
    public interface ConversionInterface {
        int getCodeVersion( );
        int getFileVersion( );
        void setFileVersion( int fileVersion );
        string getCodeVersionString( );
        string getFileVersionString( );
        void setFileVersionString( string fileVersionString );
        bool convert( );
    }
}
