/*
 * Holds one border's display settings as four XML attributes: location, line, weight and color.
 * Each is read and written straight through its property with no checks.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class BorderDisplaySetting
    {
        private string _location;
        private string _line;
        private string _weight;
        private int _color;

        #region Properties
        [XmlAttribute(AttributeName = "location")]
        public string location
        {
            get { return _location; }
            set { _location = value; }
        }

        [XmlAttribute(AttributeName = "line")]
        public string line
        {
            get { return _line; }
            set { _line = value; }
        }

        [XmlAttribute(AttributeName = "weight")]
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// Color is kept as an int, while the three other settings are strings passed through as
        /// given.
        /// </summary>
        [XmlAttribute(AttributeName = "color")]
        public int color
        {
            get { return _color; }
            set { _color = value; }
        }
        #endregion
    }
}
