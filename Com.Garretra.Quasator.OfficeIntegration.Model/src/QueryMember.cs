using System;
using System.Linq;


using System.Xml;
using System.Xml.Serialization;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a typed Member sub-class from query rows, columns or pages in QueryDefinition.
    /// </summary>
    public class QueryMember : QueryEntity , ICloneable
    {
        private bool _include = false;

        // this is the ID of the member associated with
        // hierarchyId below.  If the hierarchy used to
        // lookup the member ID does not match
        // hierarchyId, it is invalid and needs to be
        // refetched.
        private int _memberId = 0;

        // Note that C# intTypes are not nullable. Hence need to set bogus initial value instead of null
        private int _hierarchyIdDimTypeIdRequest = 0;

        // Flag that prevents repeated lookups on the client
        // for unknown/not-found memberIds
        private bool _alreadyFailedLookup = false;

        [XmlAttribute(AttributeName = "include")]
        public bool include { get { return _include; } set { _include = value; } }

        /// <summary>
        /// Returns the member ID for code within h, cached per hierarchy ID. It returns 0 when h is
        /// null, when an earlier lookup failed, or when code is not found, so 0 means "no member".
        /// </summary>
        public int getMemberId(Hierarchy h)
        {
            if (h == null)
                return 0;

            // if this really aint going to work, return bad code quick and
            // let the client fix it to help perform
            if (_alreadyFailedLookup)
                return 0;

            // The cache is used only when a non-zero ID was stored for this same hierarchy ID. Any
            // other hierarchy forces a fresh lookup.
            if (this._memberId != 0 && this._hierarchyIdDimTypeIdRequest == h.Id)
                return this._memberId;
            Member m = h.getMember(code);
            if (m != null)
            {
                this._memberId = m.Id;
                this._hierarchyIdDimTypeIdRequest = h.Id;
                return this._memberId;
            }
            else
            {
                // A failure blocks later lookups in every hierarchy, not just h. Only reset()
                // clears it.
                _alreadyFailedLookup = true;
                return 0;
            }
        }

        public QueryMember() { }
        public QueryMember(String code) : base(code) { }

        /// <summary>
        /// Drops the cached ID and the failure flag so the next getMemberId looks the code up
        /// again.
        /// </summary>
        public void reset()
        {
            _memberId = 0;
            _hierarchyIdDimTypeIdRequest = 0;
            _alreadyFailedLookup = false;
        }

        /// <summary>
        /// Treats _idDeprecated as a 1-based index into Query.clientFrequencyMembers; for example,
        /// 3 reads element [2]. Must run before convertIdToCode, which sets _idDeprecated to 0.
        /// Values outside 1..Length are logged and ignored.
        /// </summary>
        public void convertFrequency(Hierarchy fh)
        {
            if (fh == null)
                return;
            if (this._idDeprecated <= 0 || this._idDeprecated > Query.clientFrequencyMembers.Length){
                Global.DebugMessage("ERROR: Frequency conversion for QM called *after* ID to code conversion.", Global.DebugMessageLevel.Error);
                return;
            }
            String fMemberVal = Query.clientFrequencyMembers[this._idDeprecated-1];

            Member m = fh.getMember(fMemberVal);
            if (m == null)
                return;
            this.code = m.Code;
            // From here on _idDeprecated holds the member's own ID, not the list position.
            this._idDeprecated = m.Id;
        }

        /// <summary>
        /// Replaces the legacy ID with the member's code; 0 marks it as converted. If ch is null or
        /// the ID is unknown, both fields stay as they were.
        /// </summary>
        public void convertIdToCode(Hierarchy ch)
        {
            if (ch == null)
                return;
            Member m = ch.getMember(this._idDeprecated);
            if (m == null)
                return;
            this.code = m.Code;
            this._idDeprecated = 0;
        }

        /// <summary>
        /// Copies the cached lookup state and include before the base fields. The failure flag is
        /// not copied, so a clone retries a lookup.
        /// </summary>
        protected void Clone(QueryMember queryMember)
        {
            queryMember._hierarchyIdDimTypeIdRequest = _hierarchyIdDimTypeIdRequest;
            queryMember._idDeprecated = _idDeprecated;
            queryMember._include = _include;
            queryMember._memberId = _memberId;
            base.Clone(queryMember);
        }

        public Object Clone()
        {
            QueryMember newQueryMember = new QueryMember();
            Clone(newQueryMember);
            return newQueryMember;
        }
    }
}
