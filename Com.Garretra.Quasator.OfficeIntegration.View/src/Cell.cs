/*
 * Describes one worksheet cell in an XML payload: its row and column position, a type and subtype
 * kept as plain strings, and its text, number or formula content.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Cell
    {
        private int _row;
        private int _column;

        // for some reason, using enums causes us to be unable to deserialize
        //   a payload's Xml properly.
        private string _type;
        private string _subtype;

        // Empty
        // ColumnHeader
        // RowHeader
        // RowHierarchy
        // Crossing
        // Text
        // Number
        // Formula

        [XmlAttribute(AttributeName = "row")]
        public int row
        {
            get { return _row; }
            set { _row = value; }
        }
        [XmlAttribute(AttributeName = "column")]
        public int column
        {
            get { return _column; }
            set { _column = value; }
        }
        [XmlAttribute(AttributeName = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute(AttributeName = "subtype")]
        public string subtype
        {
            get { return _subtype; }
            set { _subtype = value; }
        }

        /// <summary>
        /// A null text or formula leaves its element out of the serialized XML.
        /// </summary>
        private string _text;
        private double _number;
        private string _formula;
        [XmlElement(ElementName = "Text")]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// The number is a non-nullable double, so it is always written, and a cell read without a
        /// Number element ends up with 0.
        /// </summary>
        [XmlElement(ElementName = "Number")]
        public double number
        {
            get { return _number; }
            set { _number = value; }
        }
        [XmlElement(ElementName = "Formula")]
        public string formula
        {
            get { return _formula; }
            set { _formula = value; }
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; strings stay null and the position
        /// and number stay 0 until attributes and elements set them.
        /// </summary>
        public Cell() { }
    }

}
