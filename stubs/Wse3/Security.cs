// Stands in for Microsoft.Web.Services3.Security and .Security.Tokens (WSE 3.0): the WS-Security
// header, username tokens (UsernameToken Profile 1.0) and the credentials a message carries.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Security
{
    public static class WSSecurity
    {
        public const string NamespaceURI = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string UtilityNamespaceURI = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
    }

    /// <summary>The tokens to be written into one wsse:Security header.</summary>
    public class Security
    {
        public Security(string actor)
        {
            Actor = actor ?? string.Empty;
            Tokens = new Collection<SecurityToken>();
        }

        public string Actor { get; private set; }

        public Collection<SecurityToken> Tokens { get; private set; }

        /// <summary>
        /// The header gets the collected tokens and nothing else. The WSE 3.0 send filter by
        /// default also adds a wsu:Timestamp with Created and Expires, which this stub never
        /// writes.
        /// </summary>
        public XmlElement GetXml(XmlDocument document)
        {
            XmlElement header = document.CreateElement("wsse", "Security", WSSecurity.NamespaceURI);
            header.SetAttribute("mustUnderstand", SoapEnvelope.NamespaceURI, "1");
            if (Actor.Length > 0)
            {
                header.SetAttribute("actor", SoapEnvelope.NamespaceURI, Actor);
            }
            foreach (SecurityToken token in Tokens)
            {
                header.AppendChild(token.GetXml(document));
            }
            return header;
        }
    }

    /// <summary>Adds a Security header to each outgoing message; subclasses choose its tokens.</summary>
    public abstract class SendSecurityFilter : SoapFilter
    {
        protected SendSecurityFilter(string serviceActor, bool isClient)
        {
            ServiceActor = serviceActor ?? string.Empty;
            IsClient = isClient;
        }

        public string ServiceActor { get; private set; }

        public bool IsClient { get; private set; }

        public abstract void SecureMessage(SoapEnvelope envelope, Security security);

        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
        {
            if (envelope == null)
            {
                throw new ArgumentNullException("envelope");
            }
            Security security = new Security(ServiceActor);
            SecureMessage(envelope, security);
            envelope.CreateHeader().AppendChild(security.GetXml(envelope));
            return SoapFilterResult.Continue;
        }
    }

    /// <summary>The tokens a message is sent with.</summary>
    public class SecurityCredentials
    {
        public SecurityCredentials()
        {
            UltimateReceiver = new CredentialSet();
        }

        public CredentialSet UltimateReceiver { get; private set; }

        public void SetCredentials(CredentialSet credentials)
        {
            UltimateReceiver = credentials ?? new CredentialSet();
        }
    }

    public class CredentialSet
    {
        private readonly Collection<SecurityToken> m_Tokens = new Collection<SecurityToken>();

        public CredentialSet()
        {
        }

        public CredentialSet(SecurityToken clientToken)
        {
            if (clientToken != null)
            {
                m_Tokens.Add(clientToken);
            }
        }

        public void SetClientToken(SecurityToken token)
        {
            m_Tokens.Clear();
            m_Tokens.Add(token);
        }

        /// <summary>The first client token of the given type, or null.</summary>
        public T GetClientToken<T>() where T : SecurityToken
        {
            foreach (SecurityToken token in m_Tokens)
            {
                T typed = token as T;
                if (typed != null)
                {
                    return typed;
                }
            }
            return null;
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendNone,
        SendHashed,
        SendPlainText
    }

    public abstract class SecurityToken
    {
        protected SecurityToken()
        {
            Id = "SecurityToken-" + Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
        }

        public string Id { get; private set; }

        public abstract XmlElement GetXml(XmlDocument document);
    }

    /// <summary>A wsse:UsernameToken; SendHashed sends Base64(SHA-1(nonce + created + password)).</summary>
    public class UsernameToken : SecurityToken
    {
        public const string PasswordTextType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";
        public const string PasswordDigestType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";

        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
            PasswordOption = passwordOption;
            Nonce = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(Nonce);
            }
            Created = DateTime.UtcNow;
        }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public PasswordOption PasswordOption { get; private set; }

        public byte[] Nonce { get; private set; }

        public DateTime Created { get; private set; }

        public static string ComputePasswordDigest(byte[] nonce, DateTime created, string password)
        {
            byte[] createdBytes = Encoding.UTF8.GetBytes(FormatCreated(created));
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password ?? string.Empty);
            byte[] all = new byte[nonce.Length + createdBytes.Length + passwordBytes.Length];
            Buffer.BlockCopy(nonce, 0, all, 0, nonce.Length);
            Buffer.BlockCopy(createdBytes, 0, all, nonce.Length, createdBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, all, nonce.Length + createdBytes.Length, passwordBytes.Length);
            using (SHA1 sha = SHA1.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(all));
            }
        }

        private static string FormatCreated(DateTime created)
        {
            return created.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        public override XmlElement GetXml(XmlDocument document)
        {
            string wsse = Microsoft.Web.Services3.Security.WSSecurity.NamespaceURI;
            string wsu = Microsoft.Web.Services3.Security.WSSecurity.UtilityNamespaceURI;

            XmlElement token = document.CreateElement("wsse", "UsernameToken", wsse);
            token.SetAttribute("Id", wsu, Id);

            XmlElement user = document.CreateElement("wsse", "Username", wsse);
            user.InnerText = Username ?? string.Empty;
            token.AppendChild(user);

            if (PasswordOption != PasswordOption.SendNone)
            {
                XmlElement password = document.CreateElement("wsse", "Password", wsse);
                if (PasswordOption == PasswordOption.SendHashed)
                {
                    password.SetAttribute("Type", PasswordDigestType);
                    password.InnerText = ComputePasswordDigest(Nonce, Created, Password);
                }
                else
                {
                    password.SetAttribute("Type", PasswordTextType);
                    password.InnerText = Password ?? string.Empty;
                }
                token.AppendChild(password);
            }

            XmlElement nonce = document.CreateElement("wsse", "Nonce", wsse);
            nonce.InnerText = Convert.ToBase64String(Nonce);
            token.AppendChild(nonce);

            XmlElement created = document.CreateElement("wsu", "Created", wsu);
            created.InnerText = FormatCreated(Created);
            token.AppendChild(created);

            return token;
        }
    }
}
