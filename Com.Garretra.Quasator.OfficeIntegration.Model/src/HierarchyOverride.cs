using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// HierarchyOverrides are hierarchies that override one hierarchy with another. That is, a hierarchy is its own entity (with code, common name, unique id,
    /// etc) much like any other metadata hierarchy, but it is also a lightly restructured version of another, existing hierarchy. 
    /// 
    /// Examples of overrides: a) HierarchyOverrideNameProps. Please see documentation on that class for its purpose. Simply put, think of it as a flat collection 
    /// where each member's name identifies an attribute (for the purposes of analysis; if two members have the same name, then they are considered the same attribute).
    /// b) FM custom attribute hierarchy. Same as the above class, in that it considers each member name to comprise an attribute for display. However, this class pulls 
    /// unique names from a custom hierarchy in FM rather than from member properties of another hierarchy.
    /// 
    /// In this application, hierarchy overrides provide a way to a) provide to query analytics a subset of members from an existing hierarchy to work on and b) give to the customer
    /// a capability to overlay their own hierarchy (via FM custom attributes) to filter on and analyze against.
    /// 
    /// Implementation --
    /// /// In practical terms, hierarchy overrides bulk up
    /// the standard (overridden) Hierarchy object by wrapping it. Essentially, HierarchyOverride cooperates with Hierarchy to implement changes
    /// highlighted below. As such, HierarchyOverride is not sufficient to stand on its own dimensionally, but only slightly or partially so,
    /// adding whatever logic or functionality missing from Hierarchy suits its purpose. Hierarchy overrides are not cubes, they just exist to 
    /// to be alternate sources of hierarchical information, expanding upon or subsetting those from the overridden hierarchy.
    /// 
    /// a) All writing to the hierarchy code happens in implementors of this base class. This is necessary because the 
    /// overriden hierarchy is where code in pre-existing algorithms always turns to to discover hierarchy structure. Generally speaking, implementors are expected
    /// to overwrite the hierarchy structure as presented by the hierarchy being overridden. Hence all overridden members methods delegate to the overridden 
    /// object first before performing their 'normal' job.
    /// b) No interference with cube connection control flow (update dependencies, session use, etc). Overrides stand outside of traditional dimensional relationships.
    /// c) Implementors must respect overriden objects' serverProvider.
    /// d) Implementors must honor filters pertaining to virtual children and prune virtual children from connected containers. This method of restriction trumps
    /// APIs such as IncludeVirtualChildren and IncludeFlat because overrides may be used as filters not of a dimension that holds VC's but of one that doesn't.
    /// </summary>
    public abstract class HierarchyOverride : Hierarchy
    {
        /// <summary>
        /// The wrapped hierarchy; every lookup below falls back to it when this object's own
        /// structure has no answer.
        /// </summary>
        private Hierarchy _overriddenHierarchy;

        //a subclass may override this member to return one or more request switches defined as static fields (possibly binded together with the | operator) 
        //in this class, like HierarchyMemberRequestFilter_VirtualChildren;
        //very important: such implementations should call base.getHierarchyMemberRequestFilters() and bit-wise-or in the returned value

        #region hierarchy request filters
        protected const int HierarchyMemberRequestFilter_None = 0;
        /// <summary>
        /// A bit flag: combine with other filters using | and test with &amp;, so each new filter
        /// needs its own power of two.
        /// </summary>
        protected const int HierarchyMemberRequestFilter_VirtualChildren = 1;

        /*implementors should overwrite Hierarchy member data members to reflect the overriding change*/
        protected abstract void overrideMembers();

        #endregion

        #region construction
        /// <summary>
        /// Overridden hierarchy must be fetched by the constructor. The argument must not be null.
        /// </summary>
        /// <param name="h">A positively fetched hierarchy.</param>
        public HierarchyOverride(Hierarchy h) : base(h.Code, h.serverProvider, h.cubeId)
        {
            _overriddenHierarchy = h;

            // Copied so the override answers dimension-level questions like the wrapped hierarchy
            // until overrideMembers() rewrites the member structure.
            dimensionDTO = h.dimensionDTO;
            DTO = h.DTO;
            serverProvider = h.serverProvider;
            // dmHash is the same table object as the wrapped hierarchy's, so DTOs cached by either
            // one are seen by both.
            dmHash = h.dmHash; //shared object reference; different from HierarchyReference
            type = h.getHierarchyType();
            dimensionTypeId = h.dimensionTypeId;
            dimensionTypeRole = h.dimensionTypeRole;
            dimensionTypeCode = h.dimensionTypeCode;
            dimensionTypeName = h.dimensionTypeName;
            dimensionTypeDescription = h.dimensionTypeDescription;
            asof = h.asof;
        }

        #endregion

        /*for explanation of the below methods, please see Hierarchy definitions of the same methods*/
        //Delegating the job to the overridden object first takes care of the case where the overriding hierarchy does not check out the hierarchy 
        //from the server and hence should offer default (but delegated) hierarchical structure.

        #region overriding
        internal sealed override bool fetch(FetchRequest[] fetchRequests)
        {
            // Falls back only when this object's own fetch returns false; a true result never
            // reaches the wrapped hierarchy.
            bool result = base.fetch(fetchRequests);
            if (!result){
                result = _overriddenHierarchy.fetch(fetchRequests);
            }
            return result;
        }

        public sealed override int getParent(int memberId)
        {
            // -1 from this object means no parent is known here, so the wrapped hierarchy is asked
            // next.
            int result = base.getParent(memberId);
            if (result == -1) {
                result = _overriddenHierarchy.getParent(memberId);
            }
            return result;
        }

        public sealed override List<int> getChildren(int memberId)
        {
            // A null list means this object holds no entry for the member; an empty list is a real
            // answer and is not passed to the wrapped hierarchy.
            List<int> children = base.getChildren(memberId);
            if (children == null) {
                children = _overriddenHierarchy.getChildren(memberId);
            }

            // With the virtual-children flag set, negative ids are removed. For example, children
            // {5, -5, 7} become {5, 7}.
            if (null != children && (getHierarchyMemberRequestFilters() & HierarchyMemberRequestFilter_VirtualChildren) == HierarchyMemberRequestFilter_VirtualChildren) {
                return children.Where(mid => !Member.isVirtual(mid)).ToList();
            }
            return children;
        }

        public sealed override bool hasChildren(int memberId)
        {
            // Whichever hierarchy owns the child list also answers hasChildren, so the two methods
            // always agree.
            List<int> children = base.getChildren(memberId);
            bool result;
            if (children != null) {
                result = base.hasChildren(memberId);
            } else {
                result = _overriddenHierarchy.hasChildren(memberId);
                children = _overriddenHierarchy.getChildren(memberId);
            }
            // With the virtual-children flag set, a member whose children are all virtual has none.
            if (result && children != null && children.Count > 0 && (getHierarchyMemberRequestFilters() & HierarchyMemberRequestFilter_VirtualChildren) == HierarchyMemberRequestFilter_VirtualChildren && children.All(mid => Member.isVirtual(mid))) {
                return false;
            }
            return result;
        }

        public sealed override Member getMember(int memberId)
        {
            Member x = base.getMember(memberId);
            if (x == null) {
                x = _overriddenHierarchy.getMember(memberId);
            }
            // A member found in either hierarchy is still hidden when it is pruned, so getMember
            // and isPrunedFromHierarchy give the same answer.
            if (x != null && isPrunedFromHierarchy(x.Id)) {
                return null;
            }
            return x;
        }

        public sealed override Member getMember(string memberCode)
        {
            Member x = base.getMember(memberCode);
            if (x == null) {
                x = _overriddenHierarchy.getMember(memberCode);
            }
            if (x != null && isPrunedFromHierarchy(x.Id)) {
                return null;
            }
            return x;
        }

        /// <summary>
        /// A member is pruned when either hierarchy prunes it, or when it is virtual and the
        /// virtual-children filter is set.
        /// </summary>
        internal sealed override bool isPrunedFromHierarchy(int memberId)
        {
            bool result = base.isPrunedFromHierarchy(memberId);
            if (!result) {
                result = _overriddenHierarchy.isPrunedFromHierarchy(memberId);
            }
            if (!result && Member.isVirtual(memberId) && (getHierarchyMemberRequestFilters() & HierarchyMemberRequestFilter_VirtualChildren) == HierarchyMemberRequestFilter_VirtualChildren) {
                return true;
            }

            return result;
        }

        public sealed override PropertyDetails[] getMemberProperties()
        {
            // Null means this object has no property list, so the wrapped hierarchy's list is
            // used; an empty array is returned as it is.
            PropertyDetails[] propList = base.getMemberProperties();
            if (propList == null) {
                propList = _overriddenHierarchy.getMemberProperties();
            }
            return propList;
        }

        public sealed override string[] getUniqueMemberPropertyValues(PropertyDetails propertyDetails, bool localeDependent = false)
        {
            string[] valList = base.getUniqueMemberPropertyValues(propertyDetails, localeDependent);
            if (valList == null) {
                valList = _overriddenHierarchy.getUniqueMemberPropertyValues(propertyDetails, localeDependent);
            }
            return valList;
        }

        public sealed override Dictionary<int, string> getMemberPropertyValues(PropertyDetails propertyDetails, int[] memberIds = null, bool localeDependent = false)
        {
            var valDict = base.getMemberPropertyValues(propertyDetails, memberIds, localeDependent);
            if (valDict == null) {
                valDict = _overriddenHierarchy.getMemberPropertyValues(propertyDetails, memberIds, localeDependent);
            }
            return valDict;
        }

        /// <summary>
        /// Refresh when the base says so, or when the wrapped hierarchy is at a newer metadata
        /// version. At equal versions, the wrapped hierarchy's own staleness decides.
        /// </summary>
        public sealed override bool needsRefresh()
        {
            bool result = base.needsRefresh();
            if (!result) {
                result = _metadataVersion < _overriddenHierarchy.metadataVersion;
            }
            if (!result && _metadataVersion == _overriddenHierarchy.metadataVersion) {
                result = _overriddenHierarchy.needsRefresh();  //check up the entire dimensional tree to see if this cube is outdated (and don't fool yourself into thinking it's not, or vice versa)
            }
            return result;
        }

        /// <summary>
        /// Defers wholesale structural w/r/t updates to implementors (overwrites).
        /// </summary>
        protected sealed override void refreshChildParentRelationships()
        {
            // The wrapped hierarchy is updated first so its metadataVersion is current before
            // needsRefresh compares against it.
            _overriddenHierarchy.update();
            if (needsRefresh()) {
                // The version is recorded before the rebuild so that needsRefresh stops reporting
                // this object as stale.
                _metadataVersion = _overriddenHierarchy.metadataVersion;
                // The structure is cleared before overrideMembers() so that no members from the
                // previous version remain.
                resetHierarchy();
                overrideMembers();
            }
        }

        #endregion

        #region containers
        //in order to respect APIs like IncludeVirtualChildren and IncludeFlat, must filter in placed of user request to get the set of members attached to containers

        internal sealed override int[] getUserReadableMemberIds()
        {
            // Readable ids come only from the wrapped hierarchy whenever one is set; the
            // constructor always sets one.
            if (_overriddenHierarchy != null) {
                return _overriddenHierarchy.getUserReadableMemberIds();
            }
            return base.getUserReadableMemberIds();
        }

        internal sealed override Dictionary<int, bool> getUserReadableMemberIdsDict()
        {
            if (_overriddenHierarchy != null) {
                return _overriddenHierarchy.getUserReadableMemberIdsDict();
            }
            return base.getUserReadableMemberIdsDict();
        }

        #endregion

        #region client-generated member id transactions
        /// <summary>
        /// Client member ids and codes are kept in the wrapped hierarchy, so both objects give out
        /// the same ids for the same codes.
        /// </summary>
        public sealed override int getDynamicClientMemberId(string clientMemberCode, Hierarchy checkHierarchy)
        {
            if (_overriddenHierarchy != null) {
                return _overriddenHierarchy.getDynamicClientMemberId(clientMemberCode, checkHierarchy);
            }
            return base.getDynamicClientMemberId(clientMemberCode, checkHierarchy);
        }

        public sealed override int getDynamicClientMemberId(string clientMemberCode)
        {
            if (_overriddenHierarchy != null) {
                return _overriddenHierarchy.getDynamicClientMemberId(clientMemberCode);
            }
            return base.getDynamicClientMemberId(clientMemberCode);
        }

        public sealed override string getDynamicClientMemberCode(int clientMemberId)
        {
            if (_overriddenHierarchy != null) {
                return _overriddenHierarchy.getDynamicClientMemberCode(clientMemberId);
            }
            return base.getDynamicClientMemberCode(clientMemberId);
        }

        public sealed override bool hasFetchedMemberId(string memberCode)
        {
            bool result = base.hasFetchedMemberId(memberCode);
            if (!result && _overriddenHierarchy != null) {
                result = _overriddenHierarchy.hasFetchedMemberId(memberCode);
            }
            return result;
        }

        #endregion

        #region building hierarchy blocks
        /// <summary>
        /// As needed, subclasses may include in the HierarchyMemberRequestFilter to be used
        /// in the transaction that is getting a HierarchyOverride a list of dimension members. Return a value by ORing
        /// any of the available filters, how defined as fields of HierarchyOverride.
        /// 
        /// Example: 
        /// return HierarchyMemberRequestFilter_VirtualChildren | base.getHierarchyMemberRequestFilters();
        /// </summary>
        /// <returns></returns>
        protected virtual int getHierarchyMemberRequestFilters()
        {
            // The base sets no filter, so a subclass that ORs in
            // base.getHierarchyMemberRequestFilters() keeps any bits added by classes between
            // them.
            return HierarchyMemberRequestFilter_None;
        }

        #endregion
    }
}
