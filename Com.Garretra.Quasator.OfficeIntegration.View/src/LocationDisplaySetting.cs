/*
 * Groups a cell's display settings: a style name plus nested border, interior, font and general
 * settings, which XmlSerializer writes as child elements under those names. Equals checks the
 * nested font, general and interior settings and then the style name, stopping at the first
 * mismatch.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class LocationDisplaySetting
    {
        #region Fields (5)

        private string _style;
        private BorderDisplaySetting[] _borders;
        private InteriorDisplaySetting _interior;
        private FontDisplaySetting _font;
        private GeneralDisplaySetting _general;

        #endregion Fields (5)

        #region Properties (5)

        [XmlAttribute(AttributeName = "Style")]
        public string style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Because the array carries XmlElement rather than XmlArray, each border appears as its
        /// own Border element directly inside the parent, with no wrapping element.
        /// </summary>
        [XmlElement(ElementName = "Border")]
        public BorderDisplaySetting[] borders
        {
            get { return _borders; }
            set { _borders = value; }
        }

        [XmlElement(ElementName = "Interior")]
        public InteriorDisplaySetting interior
        {
            get { return _interior; }
            set { _interior = value; }
        }

        [XmlElement(ElementName = "Font")]
        public FontDisplaySetting font
        {
            get { return _font; }
            set { _font = value; }
        }

        [XmlElement(ElementName = "General")]
        public GeneralDisplaySetting general
        {
            get { return _general; }
            set { _general = value; }
        }

        #endregion Properties

        public LocationDisplaySetting() { }

        #region Methods (1)

        public override bool Equals(object obj)
        {
            if (!(obj is LocationDisplaySetting))
            {
                return false;
            }
            // object.Equals treats two nulls as equal and a null on only one side as unequal, so a
            // setting absent on both sides matches, while one present on only one side fails.
            LocationDisplaySetting lds = (LocationDisplaySetting)obj;
            // These comparisons call the Equals overrides of the nested settings.
            if (!object.Equals(font, lds.font))
            {
                return false;
            }
            if (!object.Equals(general, lds.general))
            {
                return false;
            }
            if (!object.Equals(interior, lds.interior))
            {
                return false;
            }
            if (string.Compare(style, lds.style) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The constant hash keeps equal instances hashing alike, at the cost of placing every
        /// instance in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion Methods (1)
    }
}
