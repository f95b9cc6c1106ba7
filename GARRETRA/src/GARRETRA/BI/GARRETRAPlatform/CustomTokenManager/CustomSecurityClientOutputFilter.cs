/*
 * Attaches a UsernameToken issued by a security token service to each outgoing WSE 3 message, in
 * exchange for the caller's own UsernameToken. SecureMessage looks up the caller's token in a
 * static cache. On a miss, or when the cached issued token has under 30 seconds left,
 * SetNewClientToken asks the service and records the result. The service address comes from the
 * registry's getServices list while this instance holds no issued token yet. All cache and field
 * access runs under one static lock, and every instance shares the cache and the registry client.
 */
using System;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Security;
using GARRETRA.BI.GARRETRAPlatform.CustomTokenManager.GARRETRATrust;
using Microsoft.Web.Services3.Security.Tokens;
using RallaDex;
using Microsoft.Web.Services3.Design;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace GARRETRA.BI.GARRETRAPlatform.CustomTokenManager
{
    /// <summary>
    /// The CustomSecurityClientOutputFilter rolls over the new STS token in the CustomSecurityAssertion context
    /// for subsequent use if a new STS token is available. If not, it attaches whatever is already there.
    /// </summary>
    class CustomSecurityClientOutputFilter : SendSecurityFilter
    {
        private UsernameToken m_clientToken;
        private DateTime m_tokenExpirationTime;
        private GARRETRATrustService m_sts;
        private RequestSecurityTokenType m_rst;
        private UsernameToken m_stsToken;

        /// <summary>
        /// The key is the caller's token and the value is the token issued for it. The second map
        /// is keyed by that issued token and holds its expiration, so entries in both maps are
        /// added and removed together.
        /// </summary>
        private static Dictionary<UsernameToken, UsernameToken> m_stsTokenList;
        private static Dictionary<UsernameToken, DateTime> m_tokenExpirationTimeList;
        private static readonly object m_syncRoot = new object();

        private static ServiceRegistry m_srs;
        private static GetServicesResponseService[] m_services;

        private readonly TimeSpan m_30secs = new TimeSpan(0, 0, 30);

        #region Constructor

        /// <summary>
        /// Each construction replaces the shared maps and registry client. Tokens cached through
        /// earlier instances are then no longer found.
        /// </summary>
        public CustomSecurityClientOutputFilter(CustomSecurityAssertion parentAssertion, String url)
            : base(parentAssertion.ServiceActor, true)
        {
            lock (m_syncRoot)
            {
            m_stsTokenList = new Dictionary<UsernameToken, UsernameToken>();
            m_tokenExpirationTimeList = new Dictionary<UsernameToken, DateTime>();
            m_srs = new ServiceRegistry();
            m_srs.Url = url;
            m_srs.RequireMtom = false;
            Policy policy = new Policy();
            policy.Assertions.Add(new CustomPolicyAssertion());
            m_srs.SetPolicy(policy);
            }
        }

        #endregion

        #region ClientOutputFilter

        public override void SecureMessage(SoapEnvelope envelope, Microsoft.Web.Services3.Security.Security security)
        {
            lock (m_syncRoot)
            {
            m_stsToken = SoapContext.Current.Credentials.UltimateReceiver.GetClientToken<UsernameToken>();
            if (m_stsTokenList.ContainsKey(m_stsToken))
            {
                m_clientToken = m_stsTokenList[m_stsToken];
                m_tokenExpirationTime = m_tokenExpirationTimeList[m_clientToken];
                // When a token expires in 20 seconds, 20 < 30, so it is renewed. Both entries are
                // removed first because SetNewClientToken re-adds them with Dictionary.Add, which
                // throws on an existing key.
                if (m_tokenExpirationTime - DateTime.Now < m_30secs)
                {
                    m_stsTokenList.Remove(m_stsToken);
                    m_tokenExpirationTimeList.Remove(m_clientToken);
                    SetNewClientToken();
                }
            }
            else
            {
                // Discovery and request setup run only while this instance has no issued token.
                // Every later renewal reuses the same m_sts and m_rst.
                if (m_clientToken == null)
                {
                    m_services = m_srs.getServices();
                    if (m_services != null)
                    {
                        for (int i = 0; i < m_services.Length; i++)
                        {
                            // The name match is exact and case-sensitive, and the first matching
                            // entry wins.
                            if (m_services[i].Name.Equals("SecurityTokenService"))
                            {
                                m_sts = new GARRETRATrustService();
                                m_sts.Url = m_services[i].Url;
                                break;
                            }
                        }
                    }
                    m_sts.RequireMtom = false;
                    Policy policy = new Policy();
                    policy.Assertions.Add(new UsernameOverTransportAssertion());
                    m_sts.SetPolicy(policy);

                    m_rst = new RequestSecurityTokenType();
                    m_rst.RequestType = "http://schemas.xmlsoap.org/ws/2005/02/trust/Issue";
                }
                SetNewClientToken();
            }
            // The issued token is added to the outgoing security header, not the caller's own
            // token.
            security.Tokens.Add(m_clientToken);
            }
        }

        private void SetNewClientToken()
        {
            // Authenticates to the service with the caller's token and parses the response through
            // AuthToken. The issued user and proof values are then wrapped in a new UsernameToken
            // whose password is sent hashed.
            m_sts.RequestSoapContext.Credentials.SetCredentials(new CredentialSet(m_stsToken));
            AuthToken newToken = new AuthToken(m_sts.RequestSecurityToken(m_rst));
            m_clientToken = new UsernameToken(newToken.User, newToken.Password, PasswordOption.SendHashed);
            m_tokenExpirationTime = newToken.Expiration;
            m_stsTokenList.Add(m_stsToken, m_clientToken);
            m_tokenExpirationTimeList.Add(m_clientToken, m_tokenExpirationTime);
        }

        #endregion
    }
}
