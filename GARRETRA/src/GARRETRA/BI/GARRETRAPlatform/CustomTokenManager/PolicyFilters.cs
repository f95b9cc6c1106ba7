using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security;

namespace GARRETRA.BI.GARRETRAPlatform.CustomTokenManager
{
    /// <summary>
    /// The filters CustomPolicyAssertion hands out: messages of the service registry pass unchanged.
    /// </summary>
    class CustomPolicyClientOutputFilter : SoapFilter
    {
        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
        {
            return SoapFilterResult.Continue;
        }
    }

    class ClientInputFilter : SoapFilter
    {
        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
        {
            return SoapFilterResult.Continue;
        }
    }

    class ServiceInputFilter : SoapFilter
    {
        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
        {
            return SoapFilterResult.Continue;
        }
    }

    class ServiceOutputFilter : SoapFilter
    {
        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
        {
            return SoapFilterResult.Continue;
        }
    }

    /// <summary>
    /// Policy assertion of the token manager: requests of a proxy with this policy get the token
    /// issued for the caller's own credential (see CustomSecurityClientOutputFilter). The service
    /// registry at ServiceRegistryUrl tells where the security token service is.
    /// </summary>
    public class CustomSecurityAssertion : SecurityPolicyAssertion
    {
        public CustomSecurityAssertion(string serviceRegistryUrl)
        {
            ServiceRegistryUrl = serviceRegistryUrl;
        }

        public string ServiceRegistryUrl { get; private set; }

        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
        {
            return new CustomSecurityClientOutputFilter(this, ServiceRegistryUrl);
        }
    }
}
