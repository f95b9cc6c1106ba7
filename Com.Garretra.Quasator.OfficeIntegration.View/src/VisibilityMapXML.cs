/*
 * An XML-serializable holder of one mode string, written as the mode attribute. A null mode leaves
 * the attribute out of the output.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class VisibilityMapXML
    {
        private string _mode;

        [XmlAttribute(AttributeName = "mode")]
        public string mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
    }
}
