/*
 * Tests the custom token manager end to end over a loopback HttpListener that plays three SOAP
 * services, chosen by path. /registry lists a security token service at /sts, /sts issues a fixed
 * token whose expiry comes from m_Expires, and any other path answers an empty service list. The
 * serving thread stores each request's path and parsed envelope, and tests read them back filtered
 * by path. CreateClient builds a service registry client that sends a plain-text username token,
 * with a policy that points the token manager at /registry. Each test instance gets its own port
 * and listener, and Dispose closes the listener, which ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

using GARRETRA.BI.GARRETRAPlatform.CustomTokenManager;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;
using Xunit;

namespace Garretra.Tests.Directory
{
    /// <summary>
    /// The token manager on a proxy: a loopback server plays the service registry, the security token
    /// service and the service called, and keeps every request it gets.
    /// </summary>
    public class TokenManagerTests : IDisposable
    {
        private const string c_Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string c_Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Thread m_Thread;
        private readonly string m_Base;
        private readonly List<KeyValuePair<string, XmlDocument>> m_Requests = new List<KeyValuePair<string, XmlDocument>>();
        /// <summary>
        /// The expiry that /sts sends back; a test may lower it before making a new client so that
        /// the issued token is close to expiry.
        /// </summary>
        private string m_Expires = "2099-01-01T00:00:00Z";

        public TokenManagerTests()
        {
            // Binding to port 0 lets the system pick a free port; the probe is stopped so the
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_Base = "http://localhost:" + port + "/";
            m_Listener.Prefixes.Add(m_Base);
            m_Listener.Start();
            // A background thread, so a GetContext that is still waiting cannot keep the test
            // process alive.
            m_Thread = new Thread(Serve) { IsBackground = true };
            m_Thread.Start();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes GetContext throw, which ends the loop;
                    // any other listener error also stops serving.
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                XmlDocument request = new XmlDocument();
                // Every request body must be XML; the whole envelope is kept so tests can look
                // into its security header.
                request.Load(context.Request.InputStream);
                string path = context.Request.Url.AbsolutePath;
                // The lock is needed because the serving thread adds requests while the test
                // thread reads them through Requests.
                lock (m_Requests)
                {
                    m_Requests.Add(new KeyValuePair<string, XmlDocument>(path, request));
                }
                string body;
                if (path == "/sts")
                {
                    body = "<RequestSecurityTokenResponse xmlns=\"http://schemas.xmlsoap.org/ws/2005/02/trust\">" +
                           "<RequestedSecurityToken><SecurityContextToken>issued-user</SecurityContextToken></RequestedSecurityToken>" +
                           "<RequestedProofToken>issued-secret</RequestedProofToken>" +
                           "<Lifetime><Expires>" + m_Expires + "</Expires></Lifetime></RequestSecurityTokenResponse>";
                }
                else
                {
                    // Only /registry names the token service; the called service at /service
                    // answers in the same shape with an empty list, which is enough for
                    // getServices to return.
                    string services = path == "/registry"
                        ? "<Service><Name>SecurityTokenService</Name><Interface>WS-Trust</Interface><Url>" + m_Base + "sts</Url><Secured>false</Secured></Service>"
                        : "";
                    body = "<GetServicesResponse xmlns=\"http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2\"><GetServicesResult>" + services + "</GetServicesResult></GetServicesResponse>";
                }
                byte[] bytes = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"" + c_Soap + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private List<KeyValuePair<string, XmlDocument>> Requests(string path)
        {
            lock (m_Requests)
            {
                // FindAll builds a new list, so callers work on a snapshot after the lock is
                // released.
                return m_Requests.FindAll(r => r.Key == path);
            }
        }

        /// <summary>A client of the called service (here: a service registry) secured by the token manager.</summary>
        private RallaDex.ServiceRegistry CreateClient()
        {
            RallaDex.ServiceRegistry client = new RallaDex.ServiceRegistry();
            client.Url = m_Base + "service";
            client.SetClientCredential(new UsernameToken("alice", "alice-password", PasswordOption.SendPlainText));
            Policy policy = new Policy();
            // The assertion receives the registry address, and the token manager finds the token
            // service through that registry.
            policy.Assertions.Add(new CustomSecurityAssertion(m_Base + "registry"));
            client.SetPolicy(policy);
            return client;
        }

        /// <summary>
        /// Selects the WS-Security UsernameToken in the envelope header by a namespace-qualified
        /// path, and returns null when the header has none.
        /// </summary>
        private static XmlElement Token(XmlDocument envelope)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(envelope.NameTable);
            ns.AddNamespace("soap", c_Soap);
            ns.AddNamespace("wsse", c_Wsse);
            return (XmlElement)envelope.SelectSingleNode("/soap:Envelope/soap:Header/wsse:Security/wsse:UsernameToken", ns);
        }

        [Fact]
        public void PutsTheIssuedTokenOnTheRequest()
        {
            CreateClient().getServices();

            // The caller's own token authenticates the issue request ...
            XmlElement callerToken = Token(Assert.Single(Requests("/sts")).Value);
            Assert.Equal("alice", callerToken["Username", c_Wsse].InnerText);
            Assert.Equal("alice-password", callerToken["Password", c_Wsse].InnerText);

            // ... and the issued user and password go on the service request, the password hashed.
            XmlElement token = Token(Assert.Single(Requests("/service")).Value);
            Assert.Equal("issued-user", token["Username", c_Wsse].InnerText);
            XmlElement password = token["Password", c_Wsse];
            Assert.EndsWith("#PasswordDigest", password.GetAttribute("Type"));
            // The expected digest is recomputed from the token's own nonce and created time with
            // the issued proof secret; Created is read as UTC so the digest uses the same instant.
            Assert.Equal(
                UsernameToken.ComputePasswordDigest(
                    Convert.FromBase64String(token["Nonce", c_Wsse].InnerText),
                    DateTime.Parse(token["Created", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd"].InnerText, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal),
                    "issued-secret"),
                password.InnerText);
        }

        [Fact]
        public void AnIssuedTokenIsReusedUntilLessThanThirtySecondsRemain()
        {
            RallaDex.ServiceRegistry client = CreateClient();
            client.getServices();
            client.getServices();
            // Two calls on one client made one issue request and one registry lookup, so both the
            // token and the registry answer are reused.
            Assert.Single(Requests("/sts"));
            Assert.Single(Requests("/registry"));

            // A lifetime of 20 seconds is under the 30-second margin, so each of the new client's
            // two calls is expected to fetch a fresh token: 1 earlier plus 2 makes 3.
            m_Expires = DateTime.UtcNow.AddSeconds(20).ToString("yyyy-MM-ddTHH:mm:ssZ");
            RallaDex.ServiceRegistry shortLived = CreateClient();
            shortLived.getServices();
            shortLived.getServices();
            Assert.Equal(3, Requests("/sts").Count);
        }
    }
}
