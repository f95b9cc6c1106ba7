/*
 * Describes one font through nine XML attributes and defines value equality over all of them.
 * Equals checks each field in turn and stops at the first difference. GetHashCode uses only color,
 * which still gives equal objects equal hashes.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Java import Conversion for com.garretra.quasator.officeintegration.view.screen.models.releases.utf_8_version package classes.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class FontDisplaySetting
    {
        #region PROPERTY method / attributes
        /// <summary>
        /// Also serves as the whole hash code, so two fonts with the same color but different other
        /// fields share a hash.
        /// </summary>
        [XmlAttribute(AttributeName="color")]
        public Int32 color
        {
            get { return _color; }
            set { _color = value; }
        }

        [XmlAttribute(AttributeName = "bold")]
        public Boolean bold
        {
            get { return _bold; }
            set { _bold = value; }
        }

        [XmlAttribute(AttributeName = "italic")]
        public Boolean italic
        {
            get { return _italic; }
            set { _italic = value; }
        }

        [XmlAttribute(AttributeName = "name")]
        public String name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A Double that Equals compares with !=, so 11 and 11.0000001 count as different sizes.
        /// </summary>
        [XmlAttribute(AttributeName = "size")]
        public Double size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// A String rather than a Boolean, so it can hold any attribute text.
        /// </summary>
        [XmlAttribute(AttributeName = "underline")]
        public String underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        [XmlAttribute(AttributeName = "strikethrough")]
        public Boolean strikethrough
        {
            get { return _strikethrough; }
            set { _strikethrough = value; }
        }

        [XmlAttribute(AttributeName = "superscript")]
        public Boolean superscript
        {
            get { return _superscript; }
            set { _superscript = value; }
        }

        [XmlAttribute(AttributeName = "subscript")]
        public Boolean subscript
        {
            get { return _subscript; }
            set { _subscript = value; }
        }
        #endregion

        #region PRIVATE VARIABLES
        private Int32 _color;
        private Boolean _bold;
        private Boolean _italic;
        private String _name;
        private Double _size;
        private String _underline;
        private Boolean _strikethrough;
        private Boolean _superscript;
        private Boolean _subscript;
        #endregion

        #region CONSTRUCTOR
        public FontDisplaySetting()
        {
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Overrides the equals method to properly check for the font equality.
        /// </summary>
        /// <param name="obj">other instance that we want to check the equality against.</param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            // A null obj or an object of another type returns false, while an instance of a
            // subclass passes this test.
            if (!(obj is FontDisplaySetting))
                return false;

            FontDisplaySetting fDisp = (FontDisplaySetting)obj;

            if (this.bold != fDisp.bold)
                return false;

            if (this.color != fDisp.color)
                return false;

            if (this.italic != fDisp.italic)
                return false;

            // Names are compared null-safely; two missing names are equal.
            if (String.Compare(this.name, fDisp.name) != 0) 
                return false;

            // An exact floating-point comparison with no tolerance.
            if (this.size != fDisp.size)
                return false;

            if (this.strikethrough != fDisp.strikethrough)
                return false;

            if (this.subscript != fDisp.subscript)
                return false;

            if (this.superscript != fDisp.superscript)
                return false;

            // Unlike name above, underline uses the string != operator, which is ordinal and
            // case-sensitive, so "a" and "A" differ and culture rules do not apply.
            if (this.underline != fDisp.underline)
                return false;

            return true;
        }

        /// <summary>
        /// Only color feeds the hash. Fonts that are equal under Equals always share a color, so
        /// they hash alike, while fonts that differ only in, say, bold land in the same bucket but
        /// are still told apart by Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.color;
        }

        #endregion
    }
}
