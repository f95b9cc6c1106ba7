/*
 * Holds one boolean flag, exposed as the web property and serialized as an XML attribute named
 * web.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Source
    {
        public Source()
        {
        }

        bool              _web;

        [XmlAttribute( AttributeName = "web" )]
        public bool web
        {
            get => _web;
            set => _web = value;
        }
    }
}
