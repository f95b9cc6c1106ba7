/*
 * Carries a cell's fill settings (colour, pattern name and pattern colour) as XML attributes, and
 * defines value equality over all three.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class InteriorDisplaySetting
    {
        #region Fields (3)

        private int _color;
        private string _pattern;
        private int _patternColor;

        #endregion Fields (3)

        #region Properties (3)

        [XmlAttribute(AttributeName = "color")]
        public int color
        {
            get { return _color; }
            set { _color = value; }
        }

        [XmlAttribute(AttributeName = "pattern")]
        public string pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        [XmlAttribute(AttributeName = "patternColor")]
        public int patternColor
        {
            get { return _patternColor; }
            set { _patternColor = value; }
        }

        #endregion Properties

        public InteriorDisplaySetting() { }

        #region Methods (1)

        /// <summary>
        /// Returns false for null or any other type; the integer colours are compared directly and
        /// the pattern by string.Compare, so two null patterns count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is InteriorDisplaySetting))
            {
                return false;
            }
            InteriorDisplaySetting ids = (InteriorDisplaySetting)obj;
            if (color != ids.color)
            {
                return false;
            }
            if (string.Compare(pattern, ids.pattern) != 0)
            {
                return false;
            }
            if (patternColor != ids.patternColor)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Using color alone stays consistent with Equals, because equal instances always share a
        /// colour; settings that differ only in pattern or pattern colour get the same code.
        /// </summary>
        public override int GetHashCode()
        {
            return color;
        }

        #endregion Methods (1)
    }
}
