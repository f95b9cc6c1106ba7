using System;
using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // In the absence of multiple inheritance, then generics that enforce requirements of type will often not allow silly calls because the compiler sees that
    // JSSOAPService and POSOAPService cannot mix in one call. Consequently, how do we allow multiple choices? Silly excessive overrides? No. Interfaces go so far, but lack implementation.
    // Implementation requires a C# class. C++ does this well as templates are aware of the type and thus their own implementation. C# implementation would require this nesting to occur within
    // previous C# based SOAPService definition...
    public class SOAPServiceOverride<S> : SOAPServiceOverrideInterface<S> where S : GARRETRA.FM.Common.SOAPService {
        private S __soapService;
        /// <summary>
        /// Every access asks getCASTicket before handing out the service; a missing service always
        /// throws.
        /// </summary>
        private S _soapService { get { if (__soapService == null) { throw new Exception("No SOAPService is available."); } __soapService.getCASTicket(); return __soapService; } }
        public SOAPServiceOverride(S soapService) {
            __soapService = soapService;
        }
        public S getSOAPService() {
            return _soapService;
        }
    }
}
