/*
 * Wraps a single dimTypeCode string so that XmlSerializer writes and reads it as the dimTypeCode
 * attribute. A null value, which the parameterless constructor leaves in place, is left out of the
 * output.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class DimTypeCodeXml
    {
        public DimTypeCodeXml()
        {
        }

        public DimTypeCodeXml(String dimTypeCode)
        {
            this._dimTypeCode = dimTypeCode;
        }

        [XmlAttribute(AttributeName = "dimTypeCode")]
        public string dimTypeCode
        {
            get { return _dimTypeCode; }
            set { _dimTypeCode = value; }
        }
        private String _dimTypeCode = null;
    }
}
