/*
 * Extends a query member with two integer ranges, a plain range and an editable one, each
 * serialized as XML attributes. Clone copies these four bounds and then hands off to the inherited
 * protected Clone for the remaining member state.
 */
using System;
using System.Linq;


using System.Xml;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a typed Member sub-class from query rows, columns or pages in QueryDefinition.
    /// QueryPeriodMember extends QueryMember to also support ranges.
    /// </summary>
    public class QueryPeriodMember : QueryMember, ICloneable
    {
        private int _rangeStart = 0;
        private int _rangeEnd = 0;
        /// <summary>
        /// The range bounds start at 0, but the editable bounds start at int.MinValue. Deserialized
        /// XML without editableStart or editableEnd keeps that value.
        /// </summary>
        private int _editableRangeStart = int.MinValue;
        private int _editableRangeEnd = int.MinValue;

        [XmlAttribute(AttributeName = "rangeStart")]
        public int rangeStart
        {
            get { return this._rangeStart; }
            set { this._rangeStart = value; }
        }
        [XmlAttribute(AttributeName = "rangeEnd")]
        public int rangeEnd
        {
            get { return this._rangeEnd; }
            set { this._rangeEnd = value; }
        }

        [XmlAttribute(AttributeName = "editableStart")]
        public int editableRangeStart
        {
            get { return this._editableRangeStart; }
            set { this._editableRangeStart = value; }
        }
        [XmlAttribute(AttributeName = "editableEnd")]
        public int editableRangeEnd
        {
            get { return this._editableRangeEnd; }
            set { this._editableRangeEnd = value; }
        }

        public QueryPeriodMember() { }

        public QueryPeriodMember(String code) : base(code) { }

        /// <summary>
        /// Because this method uses new, a call through a QueryMember-typed reference reaches the
        /// base Clone and returns a plain QueryMember. Calls through ICloneable reach this method.
        /// </summary>
        public new Object Clone()
        {
            QueryPeriodMember queryPeriodMember = new QueryPeriodMember();
            queryPeriodMember._editableRangeEnd = _editableRangeEnd;
            queryPeriodMember._editableRangeStart = _editableRangeStart;
            queryPeriodMember._idDeprecated = _idDeprecated;
            queryPeriodMember._rangeEnd = _rangeEnd;
            queryPeriodMember._rangeStart = _rangeStart;
            // The base copy does not carry over the failed-lookup flag, so the clone retries
            // getMemberId lookups.
            Clone(queryPeriodMember);
            return queryPeriodMember;
        }
    }
}
