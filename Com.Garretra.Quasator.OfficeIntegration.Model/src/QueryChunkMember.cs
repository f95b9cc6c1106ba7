using System;
using System.Collections;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	/// <summary>
	/// Node in a tree of query members. parent is not serialized, so after loading XML it must be
	/// set by the caller; Clone re-links it for the copied children.
	/// </summary>
	public class QueryChunkMember : ICloneable {

		[System.Xml.Serialization.XmlIgnore()]
		public QueryChunkMember parent;
		private QueryChunkMember[] _children;
		/// <summary>
		/// Holds the old numeric id until conversion; convertIdToCode resets it to 0 and
		/// convertFrequency replaces it with the new member's Id.
		/// </summary>
		private int _memberIdDeprecated;
		private string _memberCode;
		private int _block;
		private Member _member;

		[System.Xml.Serialization.XmlElement(ElementName="Member", Type=typeof(QueryChunkMember))]
		public QueryChunkMember[] children {
			get {
				return getChildren();
			}
			set {
				this._children = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="id")]
		public int memberIdDeprecated {
			get {
				// Once a Member is attached, its Id wins over the stored value, so the "id"
				// attribute written to XML follows the member.
				if (member != null) {
					return member.Id;
				}
				return _memberIdDeprecated;
			}
			set {
				this._memberIdDeprecated = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="code")]
		public string memberCode {
			get {
				if (member != null) {
					return member.Code;
				}
				return _memberCode;
			}
			set {
				this._memberCode = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="block")]
		public int block {
			get {
				return _block;
			}
			set {
				this._block = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore()]
		public Member member {
			get {
				return getMember();
			}
			set {
				this._member = value;
			}
		}

		public object Clone() {
			// Get a shallow copy of the current object
			QueryChunkMember thisQCM = (QueryChunkMember)this.MemberwiseClone();

			// The clone shares the source's children array until it is replaced here; with no
			// children, the clone keeps the same array reference.
			if (children != null && children.Length > 0) {
				// Create new ArrayList of it's children clones
				ArrayList qcmChildren = new ArrayList();
				foreach (QueryChunkMember qcmChild in children) {
					qcmChildren.Add((QueryChunkMember)qcmChild.Clone());
				}

				// Set the clone's children
				thisQCM.children = (QueryChunkMember[])qcmChildren.ToArray(typeof(QueryChunkMember));

				// Fix the children's parents to point to the new parent.
				foreach (QueryChunkMember qcmChildClone in thisQCM.children) {
					qcmChildClone.parent = thisQCM;
				}
			}

			return thisQCM;
		}

		/// <summary>
		/// Overridable so subclasses can resolve the member and children lazily; the properties
		/// always go through these methods.
		/// </summary>
		protected virtual Member getMember() {
			return _member;
		}

		protected virtual QueryChunkMember[] getChildren() {
			return _children;
		}

		public int getChildIndex(QueryChunkMember qcmChild) {
			if (children == null || children.Length < 1) {
				return -1;
			}

			for (int i = 0; i < children.Length; i++) {
				if (children[i] == qcmChild) {
					return i;
				}
			}

			return -1;
		}

		public void convertFrequency(Hierarchy fh) {
			if (fh == null) {
				return;
			}

			// Make sure we haven't already done the ID -> code conversion.
			if (_memberIdDeprecated <= 0 || _memberIdDeprecated > Query.clientFrequencyMembers.Length) {
				Global.DebugMessage("ERROR: Frequency conversion for QCM called *after* ID to code conversion.", Global.DebugMessageLevel.Error);
				return;
			}

			// Find out what the new code for this query chunk member is supposed to be.
			string newMemberCode = Query.clientFrequencyMembers[_memberIdDeprecated - 1];

			// Get the corresponding member from the client version of the Frequency hierarchy
			Member newMember = fh.getMember(newMemberCode);
			if (newMember == null) {
				return;
			}

			member = newMember;
			memberCode = newMember.Code;
			_memberIdDeprecated = newMember.Id;                
		}

		/// <summary>
		/// Leaves the node untouched when the hierarchy has no member for the old id, so the id can
		/// be retried later.
		/// </summary>
		public void convertIdToCode(Hierarchy h) {
			if (h == null) {
				return;
			}

			// Get the member based on the member ID..
			Member member = h.getMember(_memberIdDeprecated);
			if (member == null) {
				return;
			}

			// Set the member and its code
			this.member = member;
			this.memberCode = member.Code;
			// Zeroing the id marks the conversion as done and makes a later convertFrequency call
			// log an error.
			this._memberIdDeprecated = 0;
		}
	}
}
