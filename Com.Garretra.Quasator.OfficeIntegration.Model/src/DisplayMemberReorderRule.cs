/*
 * Carries a member code, a parent member code and an integer child ordinal. XmlSerializer reads
 * and writes each of them as an XML attribute, and the object can copy itself through ICloneable.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public class DisplayMemberReorderRule : System.ICloneable {

        private string _displayMemberCode;
        private string _displayParentMemberCode;
        /// <summary>
        /// Stays 0 when the XML has no displayMemberChildOrdinal attribute, because XmlSerializer
        /// leaves unset members at their defaults.
        /// </summary>
        private int _displayMemberChildOrdinal;

        [System.Xml.Serialization.XmlAttribute(AttributeName="displayMemberCode")]
        public string displayMemberCode {
            get {
                return _displayMemberCode;
            }
            set {
                _displayMemberCode = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="displayParentMemberCode")]
        public string displayParentMemberCode {
            get {
                return _displayParentMemberCode;
            }
            set {
                _displayParentMemberCode = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="displayMemberChildOrdinal")]
        public int displayMemberChildOrdinal {
            get {
                return _displayMemberChildOrdinal;
            }
            set {
                _displayMemberChildOrdinal = value;
            }
        }

		/// <summary>
		/// Copies the backing fields directly. The two strings are shared references, which is
		/// harmless because .NET strings are immutable, so changing the clone never affects this
		/// instance.
		/// </summary>
		public object Clone() {
			DisplayMemberReorderRule clonedDMRR = new DisplayMemberReorderRule();
			clonedDMRR._displayMemberCode = this._displayMemberCode;
			clonedDMRR._displayParentMemberCode = this._displayParentMemberCode;
			clonedDMRR._displayMemberChildOrdinal = this._displayMemberChildOrdinal;
			
			return clonedDMRR;
		}
    }
}
