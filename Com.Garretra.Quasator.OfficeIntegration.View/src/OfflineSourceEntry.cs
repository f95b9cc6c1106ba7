using System.Xml.Serialization;	// for XmlAttribute
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    // XSLT needs all the items it reads to be public. It actually creates new instance objects of the source
    // items to arrive at its results. If the object is not public, a reflection exception occurs.
    public class OfflineSourceEntry : Crossing
    {
        // Extra data
        private string _queryName;
        private double _allocationChange;

        /// <summary>
        /// Serialized as an attribute so XSLT and XmlSerializer can read it without the query
        /// object.
        /// </summary>
        [XmlAttribute(AttributeName = "QueryName")]
        public string QueryName
        {
            get { return _queryName; }
            set { _queryName = value; }
        }

        [XmlAttribute(AttributeName = "AllocationChange")]
        public double AllocationChange
        {
            get { return _allocationChange; }
            set { _allocationChange = value; }
        }

        // Default constructor for XSLT
        public OfflineSourceEntry()
        {
        }

        /// <summary>
        /// The base constructor runs first with the same query, so a null q fails before the name
        /// is read.
        /// </summary>
        public OfflineSourceEntry(TupleHM[] crossingTuples, double allocationChange, Query q)
            : base(crossingTuples, q)
        {
            // The query name is copied so the entry still names its query after serialization,
            // when q is gone.
            QueryName = q.name;
            AllocationChange = allocationChange;
        }
    }
}
