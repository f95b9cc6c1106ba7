/*
 * Describes a shared slicer by dimension type code, source table name and hierarchy code, each
 * serialized as an XML attribute; the parameterless constructor lets XmlSerializer create
 * instances.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public class SharedSlicer
    {
        private string _dimTypeCode;
        private string _sourceTableName;
        private string _hierarchyCode;

        [XmlAttribute("dimTypeCode")]
        public string dimTypeCode { get { return _dimTypeCode; } set { _dimTypeCode = value; } }
        [XmlAttribute("sourceTableName")]
        public string sourceTableName { get { return _sourceTableName; } set { _sourceTableName = value; } }
        [XmlAttribute("hierarchyCode")]
        public string hierarchyCode { get { return _hierarchyCode; } set { _hierarchyCode = value; } }

        public SharedSlicer() { }
        public SharedSlicer(string dimTypeCode, string sourceTableName, string hierarchyCode)
        {
            this.dimTypeCode = dimTypeCode;
            this.sourceTableName = sourceTableName;
            this.hierarchyCode = hierarchyCode;
        }
        /// <summary>
        /// Collects distinct, non-empty source table names in first-seen order; a null or empty
        /// array gives an empty list. Example: tables A, null, B, A yield [A, B].
        /// </summary>
        public static List<string> getSourceTableNamesFromSharedSlicers(SharedSlicer[] ssArray)
        {
            List<string> listToReturn = new List<string>();
            if (ssArray == null || ssArray.Length == 0)
                return listToReturn;
            foreach (SharedSlicer ss in ssArray)
            {
                if (ss.sourceTableName != null && ss.sourceTableName.Length > 0 && !listToReturn.Contains(ss.sourceTableName))
                    listToReturn.Add(ss.sourceTableName);
            }
            return listToReturn;
        }
    }
}
