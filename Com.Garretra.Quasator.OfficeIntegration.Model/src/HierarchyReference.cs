using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// HierarchyReference refers to a Hierarchy object that is not part of the start resolving the dimensional structure (disambiguating in cube connection terms). 
    /// Objects which inherit from HierarchyReference are not dimensional in themselves but can either use or become dependent on a dimension's facillity(-ies).
    /// Normal references to Hierarchy objects result in full dependency; that is, such references "know about" if the source hierarchy updates to a full cube update.
    /// HierarchyReference allows referencing a Hierarchy object that is not currently dimensionally related (which is almost certainly a legit case in theory;
    /// in practice, the not dimensionally related structure is a QueryHierarchy, which is dimensionally related not to other dimensions but to cubes).
    /// 
    /// The fundamental lesson is, should the referenced hierarchy update should this object be refreshed?
    /// </summary>
    public abstract class HierarchyReference : Hierarchy
    {
        /// <summary>
        /// The source hierarchy; it is consulted for freshness only while
        /// _refreshOnReferencedUpdate is true.
        /// </summary>
        private Hierarchy _referencedHierarchy; 
        private bool _refreshOnReferencedUpdate;

        #region overriding
        /*implementors should overwrite Hierarchy member data members to reflect the overriding change*/
        protected abstract void refreshReferencedChildParentRelationships(/*should not include a response at the fetch layer for FetchRequest objects in the param: that is done already*/);

        protected Hierarchy referencedHierarchy
        {
            get { return _referencedHierarchy; }
        }

        public bool refreshOnReferencedUpdate
        {
            set
            {
                // Only a change to true triggers update(), so this object catches up at once with
                // any version the referenced hierarchy already has.
                if (value != _refreshOnReferencedUpdate) {
                    _refreshOnReferencedUpdate = value;
                    if (_refreshOnReferencedUpdate) {
                        //check freshness, which will in turn call needsRefresh(), which will look to the referencedHierarchy "for advice"
                        update();
                    }
                }
            }
        }
        #endregion

        #region construction
        /// <summary>
        /// The referenced hierarchy must be valid, supplied to the constructor.
        /// </summary>
        /// <param name="h">The source hierarchy this object is dependent on.</param>
        public HierarchyReference(Hierarchy h) : base(h.Code, h.serverProvider, h.cubeId)
        {
            _referencedHierarchy = h;
        }
        #endregion

        #region freshness
        /// <summary>
        /// While refreshOnReferencedUpdate is false, only the base staleness check counts and the
        /// referenced hierarchy's version is ignored.
        /// </summary>
        public sealed override bool needsRefresh()
        {
            bool result = base.needsRefresh();
            if (_refreshOnReferencedUpdate) {

                if (!result) {
                    result = _metadataVersion < _referencedHierarchy.metadataVersion;
                }

                // At equal versions, the referenced hierarchy's own staleness is passed through to
                // this object.
                if (!result && _metadataVersion == _referencedHierarchy.metadataVersion) {
                    result = _referencedHierarchy.needsRefresh();  //check up the entire dimensional tree to see if this cube is outdated (and don't fool yourself into thinking it's not, or vice versa)
                }
            }
            return result;
        }

        /// <summary>
        /// Defers wholesale structural w/r/t updates to implementors (overwrites).
        /// </summary>
        protected sealed override void refreshChildParentRelationships()
        {
            // The referenced hierarchy is updated first so that its metadataVersion is current
            // before the comparison.
            _referencedHierarchy.update();
            if (needsRefresh())
            {
                // The version is recorded before the rebuild so that the following needsRefresh
                // call returns false unless something else has changed.
                _metadataVersion = _referencedHierarchy.metadataVersion;
                resetHierarchy();
                refreshReferencedChildParentRelationships();
            }
        }
        #endregion
    }
}
