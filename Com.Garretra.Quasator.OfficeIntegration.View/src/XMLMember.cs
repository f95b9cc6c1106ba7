/*
 * An XML-serializable holder of one integer id, written as the id attribute. It stays 0 when the
 * attribute is absent.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class XMLMember
    {
        private int _id;

        [XmlAttribute(AttributeName = "id")]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
    }
}
