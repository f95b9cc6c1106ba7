/*
 * Adds to a WSE 3 policy so that every outgoing client SOAP message carries a username token made
 * from the authentication manager's STS token. CreateClientOutputFilter gives the runtime a filter
 * that holds this assertion and reaches the manager through it.
 */
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security;
using Microsoft.Web.Services3.Security.Tokens;

using GARRETRA.EC.Directory.Metadata;

namespace GARRETRA.EC.Directory.WebServices
{
    /// <summary>
    /// Policy assertion for the provider's secured services: each request carries the provider's
    /// security-token-service token (AuthenticationManager.GetSTSToken) as a hashed username token.
    /// </summary>
    public class CustomSecurityAssertion : SecurityPolicyAssertion
    {
        private readonly AuthenticationManager m_AuthMgr;

        public CustomSecurityAssertion(AuthenticationManager authMgr)
        {
            m_AuthMgr = authMgr;
        }

        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
        {
            return new ClientOutputFilter(this);
        }

        private class ClientOutputFilter : SendSecurityFilter
        {
            private readonly CustomSecurityAssertion m_Assertion;

            public ClientOutputFilter(CustomSecurityAssertion assertion)
                : base(assertion.ServiceActor, true)
            {
                m_Assertion = assertion;
            }

            public override void SecureMessage(SoapEnvelope envelope, Security security)
            {
                // The token is fetched for each message and not cached, so every request uses the
                // token the manager returns when the message is sent.
                AuthToken token = m_Assertion.m_AuthMgr.GetSTSToken();
                // SendHashed places a digest of the password in the security header instead of the
                // password itself.
                security.Tokens.Add(new UsernameToken(token.User, token.Password, PasswordOption.SendHashed));
            }
        }
    }
}
