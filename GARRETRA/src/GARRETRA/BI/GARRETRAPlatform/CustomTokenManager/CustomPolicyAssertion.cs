/*
 * Supplies the WSE 3 filters for this policy: one for client requests, one for client responses,
 * one for service requests and one for service responses. The client output filter attaches this
 * assertion to its registry client.
 */
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3;

namespace GARRETRA.BI.GARRETRAPlatform.CustomTokenManager
{
    /// <summary>
    /// Summary description for CustomPolicyAssertion
    /// </summary>
    public class CustomPolicyAssertion : PolicyAssertion
    {
        /// <summary>
        /// Each override constructs a new filter on every call, so filters created by different
        /// pipelines share no instance state.
        /// </summary>
        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
        {
            return new CustomPolicyClientOutputFilter();
        }

        public override SoapFilter CreateClientInputFilter(FilterCreationContext context)
        {
            return new ClientInputFilter();
        }

        public override SoapFilter CreateServiceInputFilter(FilterCreationContext context)
        {
            return new ServiceInputFilter();
        }

        public override SoapFilter CreateServiceOutputFilter(FilterCreationContext context)
        {
            return new ServiceOutputFilter();
        }

    }
}
