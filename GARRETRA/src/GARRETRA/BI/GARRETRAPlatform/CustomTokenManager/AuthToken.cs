/*
 * Turns a user and password, or a security token service response, into a credential with an
 * expiry time. The response constructor hands the response's XML elements to ParseSTSToken, which
 * fills User, Password and Expiration from them. TTL and IsExpired measure Expiration against the
 * local clock.
 */
using System;

namespace GARRETRA.BI.GARRETRAPlatform.CustomTokenManager
{
    public class AuthToken
    {
        public AuthToken(string user, string password)
        {
            // DateTime.MaxValue means a token built from credentials never reports itself expired.
            Expiration = DateTime.MaxValue;
            User = user;
            Password = password;
        }

        public AuthToken(GARRETRATrust.RequestSecurityTokenResponseType token)
        {
            // This default stays in place if the response has no Lifetime element with an Expires
            // child.
            Expiration = DateTime.MaxValue;
            ParseSTSToken(token.Any);
        }

        public string User {get; private set;}

        public string Password {get; private set;}

        public TimeSpan TTL
        {
            get { return Expiration - DateTime.Now; }
        }

        public DateTime Expiration {get; private set;}

        public bool IsExpired
        {
            get { return DateTime.Now > Expiration; }
        }

        #region Private members

        /// <summary>
        /// Elements are matched by local name only, so any namespace prefix is accepted. A repeated
        /// top-level element overwrites the earlier value. Inside RequestedSecurityToken and
        /// Lifetime, the break keeps the first matching child.
        /// </summary>
        private void ParseSTSToken(System.Xml.XmlElement[] contents)
        {
            foreach (System.Xml.XmlElement element in contents)
            {
                switch (element.LocalName)
                {
                    case "RequestedSecurityToken":
                        foreach (System.Xml.XmlElement element2 in element.ChildNodes)
                        {
                            if (element2.LocalName == "SecurityContextToken")
                            {
                                
                                this.User = element2.InnerText;
                                break;
                            }
                        }
                        break;
                    
                    case "RequestedProofToken":
                        this.Password = element.InnerText;
                        break;

                    case "Lifetime":
                        foreach (System.Xml.XmlElement element2 in element.ChildNodes)
                        {
                            if (element2.LocalName == "Expires")
                            {
                                // DateTime.Parse throws FormatException on unparseable text. A
                                // timestamp ending in Z is converted to local time, which puts it
                                // on the same clock as DateTime.Now.
                                this.Expiration = DateTime.Parse(element2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
