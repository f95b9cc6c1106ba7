/*
 * Carries the general cell formatting values (horizontal and vertical alignment, text wrapping and
 * number format) as XML attributes for XmlSerializer. It compares two instances field by field.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class GeneralDisplaySetting
    {
        #region Fields (4)

        private string _horizontalAlignment;
        private string _verticalAlignment;
        private bool _wrapText;
        private string _numberFormat;

        #endregion Fields (4)

        #region Properties (4)

        [XmlAttribute(AttributeName = "horizontalAlignment")]
        public string horizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }

        [XmlAttribute(AttributeName = "verticalAlignment")]
        public string verticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; }
        }

        [XmlAttribute(AttributeName = "wrapText")]
        public bool wrapText
        {
            get { return _wrapText; }
            set { _wrapText = value; }
        }

        [XmlAttribute(AttributeName = "numberFormat")]
        public string numberFormat
        {
            get { return _numberFormat; }
            set { _numberFormat = value; }
        }

        #endregion Properties

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading XML.
        /// </summary>
        public GeneralDisplaySetting() { }

        #region Methods (1)

        /// <summary>
        /// Any argument that is not a GeneralDisplaySetting, including null, returns false;
        /// otherwise all four values must match, and the first mismatch ends the check.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is GeneralDisplaySetting))
            {
                return false;
            }
            GeneralDisplaySetting gds = (GeneralDisplaySetting)obj;
            // string.Compare orders null before any string and treats two nulls as equal, so
            // alignments left unset on both sides match; the comparison is case-sensitive and uses
            // the current culture.
            if (string.Compare(horizontalAlignment, gds.horizontalAlignment) != 0)
            {
                return false;
            }
            if (string.Compare(numberFormat, gds.numberFormat) != 0)
            {
                return false;
            }
            if (string.Compare(verticalAlignment, gds.verticalAlignment) != 0)
            {
                return false;
            }
            if (wrapText != gds.wrapText)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A constant keeps hashing consistent with Equals, since equal instances always get equal
        /// codes, but every instance lands in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion Methods (1)
    }
}
