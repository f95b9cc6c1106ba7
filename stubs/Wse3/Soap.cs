// Stands in for Microsoft.Web.Services3 (WSE 3.0): the SOAP envelope, its context and the filter
// base class. Filters work on the envelope as an XmlDocument.
using System;
using System.Xml;

using Microsoft.Web.Services3.Security;

namespace Microsoft.Web.Services3
{
    /// <summary>A SOAP 1.1 message held as an XmlDocument.</summary>
    public class SoapEnvelope : XmlDocument
    {
        public const string NamespaceURI = "http://schemas.xmlsoap.org/soap/envelope/";

        public SoapEnvelope()
        {
            Context = new SoapContext();
        }

        public SoapContext Context { get; internal set; }

        public XmlElement Envelope
        {
            get { return DocumentElement; }
        }

        public XmlElement Header
        {
            get { return FindChild("Header"); }
        }

        public XmlElement Body
        {
            get { return FindChild("Body"); }
        }

        /// <summary>Returns the Header element, adding it before the Body when missing.</summary>
        public XmlElement CreateHeader()
        {
            XmlElement header = Header;
            if (header == null)
            {
                header = CreateElement("soap", "Header", NamespaceURI);
                DocumentElement.InsertBefore(header, DocumentElement.FirstChild);
            }
            return header;
        }

        private XmlElement FindChild(string localName)
        {
            if (DocumentElement == null)
            {
                return null;
            }
            foreach (XmlNode node in DocumentElement.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == localName && node.NamespaceURI == NamespaceURI)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }
    }

    /// <summary>What travels with one message: the credentials to secure it with.</summary>
    public class SoapContext
    {
        [ThreadStatic]
        private static SoapContext s_Current;

        public SoapContext()
        {
            Credentials = new SecurityCredentials();
        }

        /// <summary>The context of the message being processed on this thread.</summary>
        public static SoapContext Current
        {
            get { return s_Current; }
            internal set { s_Current = value; }
        }

        public SecurityCredentials Credentials { get; private set; }
    }

    public enum SoapFilterResult
    {
        Continue,
        Terminate
    }

    /// <summary>One step of the message pipeline.</summary>
    public abstract class SoapFilter
    {
        public abstract SoapFilterResult ProcessMessage(SoapEnvelope envelope);
    }
}
