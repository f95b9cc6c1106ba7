using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Intended to be used by WBC providers implmented in the consumer code base
    /// for relinking their SOAPService reference based on updates in a file
    /// such as a configuration file
    /// </summary>
    /// <typeparam name="S"></typeparam>
    public interface SOAPServiceOverrideInterface<S> where S : GARRETRA.FM.Common.SOAPService {
        /// <summary>
        /// Implement to provide the expected SOAPService object to the caller
        /// </summary>
        /// <returns></returns>
        S getSOAPService( );
    }
}
