// Stands in for Microsoft.Web.Services3.Design (WSE 3.0): policies and the assertions that give
// each message direction its filters.
using System.Collections.ObjectModel;

using Microsoft.Web.Services3.Security;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Design
{
    public class FilterCreationContext
    {
    }

    public abstract class PolicyAssertion
    {
        public abstract SoapFilter CreateClientOutputFilter(FilterCreationContext context);
        public abstract SoapFilter CreateClientInputFilter(FilterCreationContext context);
        public abstract SoapFilter CreateServiceInputFilter(FilterCreationContext context);
        public abstract SoapFilter CreateServiceOutputFilter(FilterCreationContext context);
    }

    /// <summary>Base of the assertions that secure messages; a null filter means none.</summary>
    public abstract class SecurityPolicyAssertion : PolicyAssertion
    {
        public SecurityPolicyAssertion()
        {
            ServiceActor = string.Empty;
        }

        /// <summary>The actor (role) the security header is addressed to; empty for the ultimate receiver.</summary>
        public string ServiceActor { get; set; }

        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
        {
            return null;
        }

        public override SoapFilter CreateClientInputFilter(FilterCreationContext context)
        {
            return null;
        }

        public override SoapFilter CreateServiceInputFilter(FilterCreationContext context)
        {
            return null;
        }

        public override SoapFilter CreateServiceOutputFilter(FilterCreationContext context)
        {
            return null;
        }
    }

    /// <summary>Client side: the caller's username token goes on every request, password as given.</summary>
    public class UsernameOverTransportAssertion : SecurityPolicyAssertion
    {
        /// <summary>
        /// Only the client output filter is built here, so on the service side this assertion adds
        /// no filter. The WSE 3.0 assertion also builds service-side filters that read and check
        /// the incoming username token.
        /// </summary>
        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
        {
            return new ClientOutputFilter(this);
        }

        private class ClientOutputFilter : SendSecurityFilter
        {
            public ClientOutputFilter(UsernameOverTransportAssertion assertion)
                : base(assertion.ServiceActor, true)
            {
            }

            public override void SecureMessage(SoapEnvelope envelope, Security.Security security)
            {
                UsernameToken token = envelope.Context.Credentials.UltimateReceiver.GetClientToken<UsernameToken>();
                if (token == null)
                {
                    throw new System.InvalidOperationException("No username token was set for the request");
                }
                security.Tokens.Add(token);
            }
        }
    }

    public class Policy
    {
        public Policy()
        {
            Assertions = new Collection<PolicyAssertion>();
        }

        public Collection<PolicyAssertion> Assertions { get; private set; }
    }
}
