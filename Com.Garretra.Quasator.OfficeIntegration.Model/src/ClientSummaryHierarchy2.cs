/*
 * Wraps a ClientSummaryHierarchy, keeping its server hierarchy as summarizedHierarchy and a query,
 * while leaving the wrapped members unchanged.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ClientSummaryHierarchy2 : HierarchyOverride
    {
        private Hierarchy _summarizedHierarchy;
        private Query _query;

        public Hierarchy summarizedHierarchy
        {
            get { return _summarizedHierarchy; }
        }

        public ClientSummaryHierarchy2(ClientSummaryHierarchy h, Query q) : base(h)
        {
            this._summarizedHierarchy = h.serverHierarchy;
            this._query = q;
        }

        /// <summary>
        /// Empty, so HierarchyOverride keeps the wrapped summary hierarchy's members as they are.
        /// </summary>
        protected override void overrideMembers()
        {
        }
    }
}
