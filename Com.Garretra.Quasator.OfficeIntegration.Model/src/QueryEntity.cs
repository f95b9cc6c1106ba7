/*
 * Abstract base that stores a deprecated integer id, a code, free-form data and two include
 * settings, all as XML attributes. The two include getters fall back to the default from the
 * virtual getDefaultIncludeLeavesRollups when the stored text is empty or matches none of three
 * constants. Clone(QueryEntity) copies the raw fields into another instance.
 */
using System;
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	/*
	 * These are either Measures or Hierarchies
	 */
	public abstract class QueryEntity {

		// Integer Id is deprecated
		protected int _idDeprecated = 0;
		private string _code;        
		/// <summary>
		/// The setters store whatever text they are given, and only the getters validate it. So
		/// this field and the next one may hold empty or unrecognised text.
		/// </summary>
		private string _includeLeaves;      // Valid strings: children, descendants, none
		private string _includeRollups;     // Valid strings: children, descendants, none
		private string _data;

		[System.Xml.Serialization.XmlAttribute(AttributeName="id")]
		public int idDeprecated {
			get {
				return this._idDeprecated;
			}
			set {
				this._idDeprecated = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="code")]
		public string code {
			get {
				return this._code;
			}
			set {
				this._code = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="includeLeaves")]
		public string includeLeaves {
			get {
				string defaultIncludeLeavesRollups = this.getDefaultIncludeLeavesRollups();

				// Null or empty text gives the default, which is the none constant unless a
				// subclass overrides it.
				if (_includeLeaves == null || _includeLeaves.Length <= 0) {
					return defaultIncludeLeavesRollups;
				}

				// Upper-casing both sides makes the match case-insensitive. For example,
				// "CHILDREN" is accepted against a "children" constant, and the stored casing is
				// returned as is.
				if ((_includeLeaves.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_children.ToUpper()) != 0) &&
					(_includeLeaves.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_descendants.ToUpper()) != 0) &&
					(_includeLeaves.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_none.ToUpper()) != 0)) {
					return defaultIncludeLeavesRollups;
				}

				return _includeLeaves;
			}
			set {
				_includeLeaves = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="includeRollups")]
		public string includeRollups {
			get {
				string defaultIncludeLeavesRollups = getDefaultIncludeLeavesRollups();

				if (_includeRollups == null || _includeRollups.Length <= 0) {
					return defaultIncludeLeavesRollups;
				}

				// Uses the same three-constant check as includeLeaves, so an unknown value such as
				// "all" returns the default.
				if ((_includeRollups.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_children.ToUpper()) != 0) &&
					(_includeRollups.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_descendants.ToUpper()) != 0) &&
					(_includeRollups.ToUpper().CompareTo(Constants.QueryEntity_includeLeavesRollups_none.ToUpper()) != 0)) {
					return defaultIncludeLeavesRollups;
				}

				return _includeRollups;
			}
			set {
				_includeRollups = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="data")]
		public string data {
			get {
				return this._data;
			}
			set {
				this._data = value;
			}
		}

		public QueryEntity() {
		}

		public QueryEntity(string code) {
			this.code = code;
		}

		/// <summary>
		/// Overriding this changes the fallback for both include getters at once.
		/// </summary>
		public virtual string getDefaultIncludeLeavesRollups() {
			return(Constants.QueryEntity_includeLeavesRollups_none);
		}

		protected virtual void onSetId() {
		}

		protected virtual void onSetIncludeLeaves() {
		}

		protected virtual void onSetIncludeRollups() {
		}

		/// <summary>
		/// Copies the raw fields, not the validated getter results, so empty or unknown include
		/// text carries over unchanged. The qe argument must be non-null, and fields added by
		/// subclasses are not copied.
		/// </summary>
		public void Clone(QueryEntity qe) {
			qe._code = _code;
			qe._data = _data;
			qe._idDeprecated = _idDeprecated;
			qe._includeLeaves = _includeLeaves;
			qe._includeRollups = _includeRollups;
		}
	}
}
