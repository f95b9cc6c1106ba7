/*
 * Holds one start/end pair of Int32 values, which are written and read as the editableStart and
 * editableEnd XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class FloatingProtectedRule
    {
        #region ATTRIBUTE ACCESSORS
        /// <summary>
        /// The property is rangeStart while its attribute is editableStart, and an absent attribute
        /// deserializes to 0.
        /// </summary>
        [XmlAttribute(AttributeName = "editableStart")]
        public Int32 rangeStart
        {
            get { return _rangeStart; }
            set { _rangeStart = value; }
        }

        [XmlAttribute(AttributeName = "editableEnd")]
        public Int32 rangeEnd
        {
            get { return _rangeEnd; }
            set { _rangeEnd = value; }
        }
        #endregion

        #region CONSTRUCTOR
        public FloatingProtectedRule()
        {
        }

        /// <summary>
        /// Stores the bounds as given, without checking that start is at most end or that either is
        /// non-negative.
        /// </summary>
        public FloatingProtectedRule(Int32 start, Int32 end)
        {
            this.rangeStart = start;
            this.rangeEnd = end;
        }
        #endregion

        #region ATTRIBUTES
        private Int32 _rangeStart;
        private Int32 _rangeEnd;

        #endregion
    }
}
