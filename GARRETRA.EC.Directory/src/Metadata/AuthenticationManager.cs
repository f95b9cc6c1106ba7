/*
 * Obtains and caches credentials for IOM server access through an OMSProvider. GetSTSToken gets a
 * one-time password from GetOTP and sends it in a WS-Trust issue request to the provider's
 * security token service. It caches the resulting AuthToken until fewer than ten seconds of its
 * lifetime remain. GetLogin, PutLogin and DeleteLogin read, store and remove saved logins through
 * the provider's "Login" objects, and PromptLogin asks LoginRequired subscribers for a user and
 * password. AuthToken holds either a user and password pair or the values parsed from a token
 * service response, together with an expiry used for TTL.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

using log4net;

using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

using GARRETRA.EC.Directory.WebServices;
using GARRETRA.BI.GARRETRAPlatform.CustomTokenManager.GARRETRATrust;

using GARRETRA.EC.Directory.Metadata.Utilities;
using System.Net;

namespace GARRETRA.EC.Directory.Metadata
{
    public class AuthenticationManager
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #region Event LoginRequired

        /// <summary>
        /// Called when a password for connecting to an IOM server is required.
        /// </summary>
        /// <remarks>
        /// If the client does not respond to this event, it will simply return Login.eState.Canceled
        /// from PromptLogin
        /// </remarks>
        public event System.EventHandler<LoginEventArgs> LoginRequired;
        #endregion

        #region Private members, methods and events

        /// <summary>
        /// Seconds of remaining lifetime below which GetSTSToken treats the cached token as spent;
        /// a token with 8 seconds left has a TTL under 00:00:10 and is replaced.
        /// </summary>
        private int c_ExpirationThreshold = 10;

        /// <summary>
        /// GetSTSToken and GetOTP throw a NoProvider MetadataException when this is null, while the
        /// login methods dereference it directly.
        /// </summary>
        private OMSProvider m_Provider;
        /// <summary>
        /// Shared by every GetSTSToken call on this instance and null until the first one; it is
        /// only replaced once a new response has been parsed.
        /// </summary>
        private AuthToken m_STSToken;

        #endregion

        #region Public methods

        public AuthenticationManager(OMSProvider provider)
        {
            m_Provider = provider;
        }

        public AuthToken GetSTSToken()
        {
            // If the token service call throws, the exception propagates and the previously cached
            // token stays in place, because the cache is assigned only after a response arrives.
            if (m_Provider == null)
            {
                throw new MetadataException(eErrorCode.NoProvider, "No OMSProvider is available");
            }

            if ((m_STSToken == null) || (m_STSToken.TTL < new TimeSpan(0, 0, c_ExpirationThreshold)))
            {
                if (m_STSToken == null)
                {
                    s_Logger.Info("Obtaining new STS token");
                }
                else 
                {
                    s_Logger.InfoFormat(CultureInfo.InvariantCulture, "STS token has expired: TTL = {0} ", m_STSToken.TTL.TotalSeconds);
                }

                // A null user id reaches GetNewID as an empty string.
                AuthToken token = GetOTP(null);

                // The one-time password goes into a username token sent in plain text, matching
                // the username-over-transport policy set below.
                UsernameToken username = new UsernameToken(token.User, token.Password, PasswordOption.SendPlainText);

                GARRETRATrustService service = new GARRETRATrustService();
                service.Url = m_Provider.GetUnsecuredServiceURI("SecurityTokenService").ToString();
                service.SetClientCredential(username);

                Policy requestPolicy = new Policy();
                requestPolicy.Assertions.Add(new UsernameOverTransportAssertion());
                service.SetPolicy(requestPolicy);

                RequestSecurityTokenType rstt = new RequestSecurityTokenType();
                // WS-Trust 2005/02 request type asking the service to issue a new token.
                rstt.RequestType = "http://schemas.xmlsoap.org/ws/2005/02/trust/Issue";
                RequestSecurityTokenResponseType response = service.RequestSecurityToken(rstt);

                m_STSToken = new AuthToken(response);
            }

            s_Logger.InfoFormat(CultureInfo.InvariantCulture, "Request satisfied for STS token: TTL = {0} ", m_STSToken.TTL.TotalSeconds);

            return m_STSToken;
        }

        /// <summary>
        /// Asks the provider's connection, cast to ICombridgeConnection, for a new user id and
        /// one-time password. They are wrapped in an AuthToken whose expiry stays at
        /// DateTime.MaxValue, so it never reports as expired.
        /// </summary>
        public AuthToken GetOTP(string userid)
        {
            if (m_Provider == null)
            {
                throw new MetadataException(eErrorCode.NoProvider, "No OMSProvider is available");
            }
            string user, otp;

            GARRETRACombridge.ICombridgeConnection com = m_Provider.Connection as GARRETRACombridge.ICombridgeConnection;

            com.GetNewID(userid == null ? "" : userid, out user, out otp);
            s_Logger.InfoFormat(CultureInfo.InvariantCulture, "Request satisfied for OTP: user = {0}", user);

            return new AuthToken(user, otp);
        }

        /// <summary>
        /// The requested domain is compared with the provider's AuthDomain ignoring case. When they
        /// match and the provider has a user id, the provider's current credentials come back
        /// marked Existing without a lookup. Otherwise the stored "Login" object for that domain is
        /// read and parsed, and null is returned when nothing is stored.
        /// </summary>
        public Login GetLogin(string authDomain)
        {
            Login login = null;

            if ((authDomain.ToUpperInvariant() == m_Provider.AuthDomain.ToUpperInvariant()) && !string.IsNullOrEmpty(m_Provider.Userid))
            {
                login = new Login(authDomain, Login.eState.Existing);
                login.Userid = m_Provider.Userid;
                login.Password = m_Provider.Password;
            }
            else
            {
                string logon = m_Provider.GetObject("Login", new string[] { authDomain });

                if (!string.IsNullOrEmpty(logon))
                {
                    login = new Login(logon);
                }
            }
            return login;
        }

        /// <summary>
        /// login must not be null. Without a LoginRequired subscriber, or when the handler sets
        /// Canceled, the login is marked Canceled and keeps its credentials. Otherwise the
        /// handler's user and password replace them and the status becomes Modified. The same
        /// instance is returned.
        /// </summary>
        public Login PromptLogin(string name, string objectType, Login login)
        {
            if (LoginRequired != null)
            {
                LoginEventArgs lea = new LoginEventArgs(name, objectType);
                // Pre-fills the event with the current user id so a handler can show it.
                lea.User = login.Userid;

                LoginRequired(this, lea);

                if (lea.Canceled)
                {
                    login.Status = Login.eState.Canceled;
                }
                else
                {
                    login.Userid = lea.User;
                    login.Password = lea.Password;
                    login.Status = Login.eState.Modified;
                }
            }
            else
            {
                login.Status = Login.eState.Canceled;
            }
            return login;
        }

        /// <summary>
        /// Stores the login as XML through the provider; DeleteLogin removes it again by
        /// AuthDomain, so the domain acts as the key.
        /// </summary>
        public void PutLogin(Login login)
        {
            m_Provider.PutObject("Login", login.ToXML());
        }

        public void DeleteLogin(Login login)
        {
            m_Provider.DeleteObject("Login", new string[] { login.AuthDomain });
        }

        public CustomSecurityAssertion GetSecurityAssertion()
        {
            return new CustomSecurityAssertion(this);
        }
        #endregion
    }

    #region Custom EventArgs

    /// <summary>
    /// Carries a login prompt to LoginRequired handlers. Name and ObjectType describe what needs
    /// access, and the handler writes back User, Password or Canceled.
    /// </summary>
    public class LoginEventArgs : EventArgs
    {
        private string m_Name;
        private string m_Type;
        private string m_User;
        private string m_Password;
        private bool m_fCancel;

        public LoginEventArgs()
        {
        }
        public LoginEventArgs(string name, string objectType)
        {
            m_Name = name;
            m_Type = objectType;
        }

        public string Name { get { return m_Name; } }
        public string ObjectType { get { return m_Type; } }
        public string User { get { return m_User; } set { m_User = value; } }
        public string Password { get { return m_Password; } set { m_Password = value; } }
        public bool Canceled { get { return m_fCancel; } set { m_fCancel = value; } }
    }

    #endregion
    public class AuthToken
    {
        private string m_User;
        private string m_Password;
        /// <summary>
        /// Stays at DateTime.MaxValue for a token built from a user and password, or from a
        /// response without a Lifetime element, so such a token never expires.
        /// </summary>
        private DateTime m_Expiration = DateTime.MaxValue;

        public AuthToken(string user, string password)
        {
            m_User = user;
            m_Password = password;
        }

        public AuthToken(RequestSecurityTokenResponseType token)
        {
            ParseSTSToken(token.Any);
        }

        public string User
        {
            get { return m_User; }
        }
        public string Password
        {
            get { return m_Password; }
        }
        /// <summary>
        /// Measured against the local clock with DateTime.Now, and negative once the expiry has
        /// passed.
        /// </summary>
        public TimeSpan TTL
        {
            get { return m_Expiration - DateTime.Now; }
        }
        public bool IsExpired
        {
            get { return DateTime.Now > m_Expiration; }
        }

        /// <summary>
        /// Matches the top-level response elements by local name, ignoring namespaces. The
        /// SecurityContextToken text under RequestedSecurityToken becomes User, the
        /// RequestedProofToken text becomes Password, and the Expires text under Lifetime sets the
        /// expiry. Other elements are skipped, and a missing element leaves its field at its
        /// default.
        /// </summary>
        private void ParseSTSToken(XmlElement[] contents)
        {
            foreach (XmlElement contentElement in contents)
            {
                switch (contentElement.LocalName)
                {
                    case "RequestedSecurityToken":
                        foreach (XmlElement el in contentElement.ChildNodes)
                        {
                            if (el.LocalName == "SecurityContextToken")
                            {
                                m_User = el.InnerText;
                                break;
                            }
                        }
                        break;

                    case "RequestedProofToken":
                        m_Password = contentElement.InnerText;
                        break;

                    case "Lifetime":
                        foreach (XmlElement el in contentElement.ChildNodes)
                        {
                            if (el.LocalName == "Expires")
                            {
                                m_Expiration = DateTime.Parse(el.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                        break;
                }
            }
        }
    }

}
