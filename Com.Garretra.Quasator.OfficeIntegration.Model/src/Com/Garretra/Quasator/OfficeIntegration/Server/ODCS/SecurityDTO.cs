/*
 * Carries user security data as a SOAP type in the ODCS namespace; it has the same fields as the
 * ActionManager SecurityDTO but is a separate type.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using Com.Garretra.Quasator.OfficeIntegration.Model;
    
    
    [System.Xml.Serialization.SoapTypeAttribute("SecurityDTO", "http://dto.security.solutions.garretra.com")]
    public class SecurityDTO {
        
        public int adminReq;
        
        public string entityKey;
        
        public long lockId;
        
        public int[] roles;
        
        public string userName;
    }
}
