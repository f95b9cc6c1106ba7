using System;


using System.Xml;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Lightweight information about how the Default Context (dimension = memberCode) should
    /// be overridden in a read-only setting.
    /// </summary>
    public class ReadDefaultOverride
    {
        private int _dimensionTypeId;
        private String _memberCode = null;

        /// <summary>
        /// Serialized as the XML attributes dimensionTypeId and memberCode. memberCode is null
        /// until set, and XmlSerializer omits null attributes.
        /// </summary>
        [XmlAttribute(AttributeName = "dimensionTypeId")]
        public int dimensionTypeId
        {
            get { return this._dimensionTypeId; }
            set { this._dimensionTypeId = value; }
        }

        [XmlAttribute(AttributeName = "memberCode")]
        public String memberCode
        {
            get { return this._memberCode; }
            set { this._memberCode = value; }
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public ReadDefaultOverride() { }
    }
}
