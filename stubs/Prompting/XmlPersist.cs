// Stand-in for the maker's library com.garretra.util.xmlpersist: prompt model objects written to and read from XML.
using System.IO;
using System.Text;
using System.Xml;

namespace com.garretra.util.xmlpersist
{
    /// <summary>A prompt model object that can write itself as one XML element.</summary>
    public interface PersistenceInterface
    {
        XmlElement toXml(XmlDocument doc);
    }

    public static class XmlUtil
    {
        /// <summary>The object's XML, indented.</summary>
        public static string promptModelToPrettyString(PersistenceInterface model)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(model.toXml(doc));
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(new StringWriter(sb), settings))
            {
                doc.WriteTo(w);
            }
            return sb.ToString();
        }
    }
}
