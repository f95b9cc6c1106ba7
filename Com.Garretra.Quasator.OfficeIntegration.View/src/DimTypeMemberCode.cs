/*
 * Pairs a dimTypeCode string with a memberCode string, and XmlSerializer writes and reads each one
 * as an XML attribute of the same name.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class DimTypeMemberCode
    {
        #region CONSTRUCTOR
        /// <summary>
        /// XmlSerializer creates instances through this public parameterless constructor, so both
        /// codes start null and stay null when their attribute is absent.
        /// </summary>
        public DimTypeMemberCode()
        {
        }

        /// <summary>
        /// Assigns through the properties without checks, so either code may be null, and a null
        /// code is omitted from the serialized attributes.
        /// </summary>
        public DimTypeMemberCode(String dimTypeCode, String memberCode)
        {
            this.dimTypeCode = dimTypeCode;
            this.memberCode = memberCode;
        }
        #endregion

        #region PROPERTY
        [XmlAttribute(AttributeName = "dimTypeCode")]
        public string dimTypeCode
        {
            get { return _dimTypeCode; }
            set { _dimTypeCode = value; }
        }
        private String _dimTypeCode = null;

        [XmlAttribute(AttributeName = "memberCode")]
        public string memberCode
        {
            get { return _memberCode; }
            set { _memberCode = value; }
        }
        private String _memberCode = null;
        #endregion
    }
}
