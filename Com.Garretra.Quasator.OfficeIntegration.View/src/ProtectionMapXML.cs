/*
 * Binds the XML attribute "mode" to a string property so XmlSerializer can read and write it.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ProtectionMapXML
    {
        string _mode;

        [XmlAttribute(AttributeName = "mode")]
        public string mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
