/*
 * Holds one stored login as four strings plus an edit state. The XML constructor reads the Login
 * element's children by name and marks the result Existing. ToXML writes the same four elements
 * back, writing empty text for null values, so a null Userid read back becomes "". A login built
 * from a domain and a state starts with no user, password or id, and callers set Status as they
 * edit it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// A stored login of an authentication domain, read from and written as
    /// &lt;Login&gt;&lt;Userid/&gt;&lt;Password/&gt;&lt;AuthDomain/&gt;&lt;ID/&gt;&lt;/Login&gt;.
    /// </summary>
    public class Login
    {
        public enum eState
        {
            New,
            Existing,
            Modified,
            Canceled
        }

        public Login(string authDomain, eState state)
        {
            AuthDomain = authDomain;
            Status = state;
        }

        public Login(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser fetches nothing named by a DTD or external entity in
            // the text.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // The root element's name is not checked. Children other than the four known names are
            // ignored, and a missing child leaves its property null.
            foreach (XmlNode child in doc.DocumentElement.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Userid":
                        Userid = child.InnerText;
                        break;
                    case "Password":
                        Password = child.InnerText;
                        break;
                    case "AuthDomain":
                        AuthDomain = child.InnerText;
                        break;
                    case "ID":
                        ID = child.InnerText;
                        break;
                }
            }
            Status = eState.Existing;
        }

        /// <summary>
        /// Only the constructors set the domain; the XML one takes it from the AuthDomain element.
        /// </summary>
        public string AuthDomain { get; private set; }

        public string Userid { get; set; }

        public string Password { get; set; }

        /// <summary>Metadata id of the stored login; null for one not yet stored.</summary>
        public string ID { get; set; }

        public eState Status { get; set; }

        public string ToXML()
        {
            // The using block ends before sw is read, so everything the XmlTextWriter wrote has
            // reached sw by then.
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlTextWriter xw = new XmlTextWriter(sw))
            {
                xw.WriteStartElement("Login");
                xw.WriteElementString("Userid", Userid ?? string.Empty);
                xw.WriteElementString("Password", Password ?? string.Empty);
                xw.WriteElementString("AuthDomain", AuthDomain ?? string.Empty);
                xw.WriteElementString("ID", ID ?? string.Empty);
                xw.WriteEndElement();
            }
            return sw.ToString();
        }
    }
}
