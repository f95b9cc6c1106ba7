/*
 * Describes one refresh entry by cube code, table name and whether it rests on a writeback table.
 * Each value maps to an XML attribute, so XmlSerializer can write entries out and read them back.
 */
using System.Xml.Serialization;	// for XmlAttribute
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public class NonActiveRefreshEntry
	{
		private string _cubecode="";
		private string _tablename="initstring";
		private bool _writebackbased=true; // Based on WriteBackTable?
							   // This flag is set false if the refresh
							   // is a regular non writeback query.
		
		[XmlAttribute(AttributeName="cubecode")]             
		public string cubecode {
			get { return _cubecode;	}
			set { _cubecode = value; }
		}
		[XmlAttribute(AttributeName="tablename")]
		public string tablename {
			get { return _tablename; }
			set { _tablename = value; }
		}
		[XmlAttribute(AttributeName="writebackbased")]
		public bool writebackbased {
			get { return _writebackbased; }
			set { _writebackbased = value; }
		}

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create entries when
		/// reading.
		/// </summary>
		public NonActiveRefreshEntry() { }
		/// <summary>
		/// An entry built from a table name alone counts as a regular query, so the writeback flag
		/// is cleared; the two-argument form keeps the default of true.
		/// </summary>
		public NonActiveRefreshEntry(string tablename) { 
			_tablename = tablename;
			_writebackbased = false;
		}
		public NonActiveRefreshEntry(string mycube, string tablename) { 
			_cubecode = mycube;
			_tablename = tablename;
		}
	}
}
