/*
 * Holds one dimension hierarchy in memory: members keyed by id and by code, plus parent and child
 * links, loaded on demand through a MetadataFetcher. getParent, getChildren and getMember first
 * pass a scoped request through the private fetch, which calls the fetcher and then update. update
 * runs the full rebuild in refreshChildParentRelationships only when needsRefresh says nothing was
 * built yet or the fetcher flags new relationships. The rebuild filters by target member, scoped
 * members and time leaves, re-parents survivors, adds virtual children under parents and creates
 * the Member objects. Default member resolution, client member id allocation, tree building and
 * property lookups sit on top.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    // Note: this class stores it's members in a member-id keyed dictionary.  Thus, the same member can only
    // appear in a hierarchy once.
    public class Hierarchy : MetaDataEntity
    {
        /// <summary>
        /// Parent id of top-level members. HierarchyInternalWorkings maps this id to itself, so
        /// upward walks stop when they reach it.
        /// </summary>
        public const int ROOT_MID = 0;
        /// <summary>
        /// Matches the -1 that HierarchyInternalWorkings.getParent returns for a member with no
        /// recorded parent. getParentSet treats it as bad data, and isPrunedFromHierarchy treats it
        /// as not pruned.
        /// </summary>
        protected const int NOT_FOUND_PARENT_MID = -1;
        /// <summary>
        /// Parent value that HierarchyInternalWorkings.setChildren writes for a child that
        /// disappears from its old parent's list. isPrunedFromHierarchy reports such a member as
        /// pruned, and getParentSet drops the line that reaches it.
        /// </summary>
        private const int DISCONNECTED_PARENT_MID = -2;

        /// <summary>
        /// Incremented at the start of every rebuild. Zero means the hierarchy was never built,
        /// which makes needsRefresh return true.
        /// </summary>
        protected int _metadataVersion;
        private DimensionDTO _dimensionDTO;
        private HierarchyType _type;
        private int _dimensionTypeId;
        private int _dimensionTypeRole;
        private string _dimensionTypeCode;
        private string _dimensionTypeDescription;
        private string _dimensionTypeName;
        /// <summary>
        /// Recreated on each rebuild. For a target hierarchy it first receives every non-leaf
        /// member id with value 0, and fixRollups later removes those that survived filtering or
        /// still act as a parent. It stays empty for other hierarchies.
        /// </summary>
        private Dictionary<int, int> _rollUpsFilteredOut;
        private MetadataFetcher _metadataFetcher;
        /// <summary>
        /// Built from _userReadableMbrIds during each rebuild for constant-time membership checks;
        /// null until the first rebuild.
        /// </summary>
        private Dictionary<int, bool> _userReadableMbrIdsDict;
        /// <summary>
        /// Copied from the fetched DimHierDetails on rebuild. The getters treat null as not yet
        /// built and start a rebuild.
        /// </summary>
        private int[] _userReadableMbrIds;
        /// <summary>
        /// Default ids start at 0, which the default-member getters treat as unset.
        /// setDefaultReadMemberId and setDefaultWriteMemberId replace them and clear the matching
        /// fallback and check state.
        /// </summary>
        private int _defaultReadMemberId;
        private int _defaultWriteMemberId;
        /// <summary>
        /// Fallbacks chosen when a default id does not resolve to a member. 0 means no fallback was
        /// picked yet, so one is computed once and then reused.
        /// </summary>
        private int _fallbackReadMemberId;
        private int _fallbackWriteMemberId;
        /// <summary>
        /// Records whether the current default id was looked up and found. This lets the
        /// getCorrect...DefaultMemberID methods fetch and check each default only once until it is
        /// set again.
        /// </summary>
        private DefaultMemberCheckState _checkStateReadMemberId;
        private DefaultMemberCheckState _checkStateWriteMemberId;
        /// <summary>
        /// Loads the Translate resources from this class's assembly; createMember reads the virtual
        /// child label from it.
        /// </summary>
        private ResourceManager _rmT;
        /// <summary>
        /// Set from outside this class. For a time-role hierarchy, a non-empty array restricts the
        /// rebuild to these members plus their ancestors.
        /// </summary>
        public int[] leafMembers;
        /// <summary>
        /// Parent and child maps for the loaded members. resetHierarchy replaces the whole object,
        /// so no old link survives a rebuild.
        /// </summary>
        private HierarchyInternalWorkings _hierarchyInternalWorkings;
        /// <summary>
        /// Member id to Member. updateMemberInformation overwrites by id, so each id holds exactly
        /// one member.
        /// </summary>
        private Dictionary<int, Member> _dictMemberByMid;
        /// <summary>
        /// Member code to Member. Filled by updateMemberInformation for members that have a code,
        /// and by getMember(string) when it resolves a code through the fetcher.
        /// </summary>
        private Dictionary<string, Member> _dictMemberByCode;

        /// <summary>
        /// Single shared placeholder created once by getDummyMember. getMembersAsTree hangs it
        /// under nodes that have children but were not expanded.
        /// </summary>
        private static Member _dummyMember = getDummyMember();

        [System.Xml.Serialization.XmlIgnore]
        internal int metadataVersion => _metadataVersion;

        /// <summary>
        /// -1 means no cube is associated. The rebuild and the default member lookups show a
        /// message box when they reach server work with this value, but they carry on.
        /// </summary>
        private int _cubeId = -1;

        [System.Xml.Serialization.XmlIgnore]
        public int cubeId
        {
            get { return _cubeId; }
            set { _cubeId = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public DimensionDTO dimensionDTO
        {
            // Returns the field in both cases. When it is null, an informational message naming
            // the hierarchy code is logged first, and callers still receive null.
            get
            {
                if (_dimensionDTO != null)
                {
                    return _dimensionDTO;
                }

                Global.DebugMessage(String.Format(Constants.Hierarchy_Info_NoDimensionDTO, this.Code), Global.DebugMessageLevel.Info);

                return _dimensionDTO;
            }

            set
            {
                _dimensionDTO = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        protected HierarchyType type
        {
            get { return _type; }
            set { _type = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int dimensionTypeId
        {
            get { return _dimensionTypeId; }
            set { _dimensionTypeId = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int dimensionTypeRole
        {
            get { return _dimensionTypeRole; }
            set { _dimensionTypeRole = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string dimensionTypeCode
        {
            get { return _dimensionTypeCode; }
            set { _dimensionTypeCode = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string dimensionTypeDescription
        {
            get { return _dimensionTypeDescription; }
            set { _dimensionTypeDescription = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string dimensionTypeName
        {
            get { return _dimensionTypeName; }
            set { _dimensionTypeName = value; }
        }

        // Rollup members of the target hierarchy which were filtered out.  They are kept track of here because
        // they could be important in things like substitutions.
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<int, int> rollUpsFilteredOut
        {
            // Null until the first rebuild creates it.
            get { return _rollUpsFilteredOut; }
        }

        /// <summary>
        /// May return null when the hierarchy was built without a fetcher. Every caller in this
        /// class checks for that and then fetches nothing.
        /// </summary>
        internal MetadataFetcher getMetadataFetcher()
        {
            return _metadataFetcher;
        }

        // Use this only when you really want to know about the members that are readable, this method has
        // the potential to see those members that were readable to the session when generating the mock cube
        // or if the hierarchy is a target hierarchy all of the members readable in the mock cube on this
        // dimension and not just currently scoped on this dimension.
        internal virtual int[] getUserReadableMemberIds()
        {
            // A hierarchy that is not a server hierarchy gets an empty array. This also keeps the
            // null check below from starting a rebuild.
            if (!isServer())
            {
                // This is an invalid request...
                _userReadableMbrIds = new int[0];
            }

            // A null array means no rebuild has filled it yet, so one is run now.
            if (_userReadableMbrIds == null)
            {
                refreshChildParentRelationships();
            }

            return _userReadableMbrIds;
        }

        /// <summary>
        /// Unlike getUserReadableMemberIds, this does not check the hierarchy type. Any hierarchy
        /// still missing the dictionary is rebuilt here.
        /// </summary>
        internal virtual Dictionary<int, bool> getUserReadableMemberIdsDict()
        {
            if (_userReadableMbrIdsDict == null)
            {
                refreshChildParentRelationships();
            }

            return _userReadableMbrIdsDict;
        }

        /// <summary>
        /// Public wrapper over the internal getter, with the same non-server and lazy-rebuild
        /// behaviour.
        /// </summary>
        public int[] getUserReadableMemberIdsForAPI()
        {
            return getUserReadableMemberIds();
        }

        /// <summary>
        /// Without a metadata fetcher, fetch requests do nothing and getChildParentInformation
        /// returns null.
        /// </summary>
        public Hierarchy(string name, ServerProviderInterface serverProvider, int cubeId) : this(name, serverProvider, cubeId, null)
        {
        }

        /// <summary>
        /// isPrunedFromHierarchy walks parent links only while this flag is true; otherwise it
        /// reports nothing as pruned.
        /// </summary>
        private bool _pruned = true;
        /// <summary>
        /// Client member code to the id handed out for it by getDynamicClientMemberIdEx.
        /// </summary>
        private Dictionary<string, int> _dictClientMemberIdsByCode = new Dictionary<string, int>();
        /// <summary>
        /// Ids already handed out to client members. The private fetch skips these ids, so they are
        /// never sent to the fetcher.
        /// </summary>
        private Dictionary<int, bool> _dictAllocatedClientMemberIds = new Dictionary<int, bool>();
        /// <summary>
        /// Creates empty lookups and internal workings. Nothing is fetched or built until a lookup
        /// triggers fetch or update.
        /// </summary>
        public Hierarchy(string name, ServerProviderInterface serverProvider, int cubeId, MetadataFetcher metadataFetcher) : base(name, serverProvider)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
            _defaultReadMemberId = 0;
            _defaultWriteMemberId = 0;
            _hierarchyInternalWorkings = new HierarchyInternalWorkings();
            _dictMemberByMid = new Dictionary<int, Member>();
            _dictMemberByCode = new Dictionary<string, Member>();
            _cubeId = cubeId;
            _metadataFetcher = metadataFetcher;
        }

        /// <summary>
        /// Asks the fetcher for the parent first. Because fetch ends with update, the maps may be
        /// rebuilt before the lookup. Returns 0 for top-level members and -1 when the member has no
        /// recorded parent.
        /// </summary>
        public virtual int getParent(int memberId)
        {
            fetch(HierarchyMemberFetchScope.Parent, memberId);

            return _hierarchyInternalWorkings.getParent(memberId);
        }
        /// <summary>
        /// Fetches children first, then copies the stored list. Callers such as insertMember edit
        /// the copy and hand it back through setChildren; editing the copy alone changes nothing
        /// that is stored.
        /// </summary>
        public virtual List<int> getChildren(int memberId)
        {
            fetch(HierarchyMemberFetchScope.Children, memberId);

            int[] childrenMids = _hierarchyInternalWorkings.getChildren(memberId);
            // Null rather than an empty list when no children list was ever stored for this
            // parent.
            if (childrenMids == null)
            {
                return null;
            }

            return new List<int>(childrenMids);
        }

        /// <summary>
        /// Looks only at links already loaded. Unlike getChildren it does not fetch first, so a
        /// parent whose children were never fetched reports false.
        /// </summary>
        public virtual bool hasChildren(int memberId)
        {
            return _hierarchyInternalWorkings.hasChildren(memberId);
        }

        /// <summary>
        /// Checks the id dictionary, fetches the member only on a miss, and checks again. The fetch
        /// ends in update, which can run a full rebuild that refills the dictionary.
        /// </summary>
        public virtual Member getMember(int memberId)
        {
            Member m;

            if (_dictMemberByMid.TryGetValue(memberId, out m))
            {
                return m;
            }

            fetch(HierarchyMemberFetchScope.Member, memberId);

            if (_dictMemberByMid.TryGetValue(memberId, out m))
            {
                return m;
            }

            return null;
        }

        /// <summary>
        /// Resolves a code in three steps: the code dictionary, the same dictionary after update,
        /// then the fetcher's code-to-id lookup. A found id that is already loaded is cached under
        /// this code; otherwise the id overload fetches it. Null or empty codes, and codes the
        /// fetcher maps to 0, give null.
        /// </summary>
        public virtual Member getMember(string memberCode)
        {
            if (memberCode == null || memberCode.Length <= 0) { return null; }

            Member m;
            if (_dictMemberByCode.TryGetValue(memberCode, out m))
            {
                return m;
            }

            // A pending rebuild may add this code. The rebuild clears both dictionaries before
            // refilling them.
            update();

            if (_dictMemberByCode.TryGetValue(memberCode, out m))
            {
                return m;
            }

            int mid = getMemberIDfromCode(memberCode);
            if (mid != 0)
            {
                if (_dictMemberByMid.TryGetValue(mid, out m))
                {
                    // Caches the code so the next lookup is answered by the first dictionary
                    // check.
                    _dictMemberByCode.Add(memberCode, m);
                    return m;
                }
                else
                {
                    // Not loaded yet: the id overload fetches the member, and this method does not
                    // add the code to the code dictionary itself.
                    return getMember(mid);
                }
            }

            return null;
        }

        /// <summary>
        /// Walks up from the member with getParent, which fetches each parent, until it reaches
        /// root 0, -1 or -2. Only -2 counts as pruned. Example: 7 under 5 under 0 gives false. If 5
        /// was later dropped from its parent's list, its parent reads -2 and 7 gives true. A member
        /// with no recorded parent (-1) gives false.
        /// </summary>
        internal virtual bool isPrunedFromHierarchy(int memberId)
        {
            if (!_pruned)
            {
                return false;
            }

            int currentMid = memberId;
            // The root itself is never pruned, so no walk is made for it.
            if (currentMid != ROOT_MID)
            {
                do
                {
                    currentMid = getParent(currentMid);
                }
                while (currentMid != ROOT_MID
                    && currentMid != Hierarchy.NOT_FOUND_PARENT_MID
                    && currentMid != Hierarchy.DISCONNECTED_PARENT_MID);
            }

            if (currentMid == ROOT_MID)
            {
                // This memberId is not pruned, it connects to the root member.
                return false;
            }
            else if (currentMid == Hierarchy.DISCONNECTED_PARENT_MID)
            {
                // This member is pruned off of the hierarchy because the parent
                // found another path to the root.  I know the name is a little
                // misleading because it could have a valid path to the root, but
                // not through the parent found here.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes the current children along so the internal workings can mark any child missing
        /// from the new list as disconnected (-2). getChildren here fetches first, and that fetch
        /// ends with update.
        /// </summary>
        protected void setChildren(int parentMid, List<int> childrenMids)
        {
            _hierarchyInternalWorkings.setChildren(parentMid, childrenMids, getChildren(parentMid));
        }
        /// <summary>
        /// Sets the top-level members, which hang under ROOT_MID.
        /// </summary>
        protected void setChildren(List<int> childrenMids)
        {
            setChildren(ROOT_MID, childrenMids);
        }

        /// <summary>
        /// Cheap when nothing changed: the rebuild runs only when needsRefresh asks for it.
        /// </summary>
        public void update()
        {
            if (!needsRefresh())
            {
                return;
            }

            refreshChildParentRelationships();
        }

        /// <summary>
        /// A new id clears the fallback and marks the default as unchecked. The next
        /// getCorrectWriteDefaultMemberID then fetches and verifies it again.
        /// </summary>
        internal void setDefaultWriteMemberId(int id)
        {
            // Default write member being passed as (-1) is ignored.
            if (id == -1)
                return;

            _defaultWriteMemberId = id;
            _fallbackWriteMemberId = 0;

            _checkStateWriteMemberId = DefaultMemberCheckState.NotChecked;
        }
        /// <summary>
        /// Only a time-role hierarchy accepts a read default; for every other role the call is
        /// dropped and the previous value stays. On time hierarchies it resets the fallback and
        /// check state, like the write setter does.
        /// </summary>
        internal void setDefaultReadMemberId(int id)
        {
            // Ignore SetReadDefault for all but Time as it results in incorrect display of the data
            if (dimensionTypeRole != Constants.DimTypeRole_Time)
                return;

            _defaultReadMemberId = id;
            _fallbackReadMemberId = 0;

            _checkStateReadMemberId = DefaultMemberCheckState.NotChecked;
        }
        /// <summary>
        /// Convenience overload. It wraps the exclusion flags and filter into a
        /// MembersAsTreeRequest with its defaults: unlimited depth, starting at the root, output
        /// into the tree node collection.
        /// </summary>
        public void getMembersAsTree(System.Windows.Forms.TreeNodeCollection tnc, MetaDataEntity.DisplayMode displayMode,
            long memberRequestExclusion = 0L, Dictionary<int, bool> filterMembersD = null)
        {
            MembersAsTreeRequest matrq = new MembersAsTreeRequest();
            matrq.memberRequestExclusion = memberRequestExclusion;
            matrq.filterMembersD = filterMembersD;
            getMembersAsTree(tnc, displayMode, matrq);
        }

        #region OBC3821-CloneTreeHierarchy-MembersAsTreeRequest
        /// <summary>
        /// Parameters for building a member tree. Results go into a TreeNodeCollection, or into
        /// collection when isItemHierarchicalMemberInfo is set. filterMembersD holds member ids to
        /// leave out.
        /// </summary>
        public class MembersAsTreeRequest
        {
            public long memberRequestExclusion;
            public Dictionary<int, bool> filterMembersD;
            /// <summary>
            /// Number of levels to add below rootMemberId. Int32.MaxValue means no limit, and 0 or
            /// less adds nothing.
            /// </summary>
            public int targetDepth = Int32.MaxValue;
            /// <summary>
            /// Parent whose children become the top nodes; 0 starts at the top of the hierarchy.
            /// </summary>
            public int rootMemberId;
            /// <summary>
            /// At the last requested level, members with loaded children get a placeholder child
            /// node so they show as expandable.
            /// </summary>
            public bool createDummyChildNode;
            public bool isItemHierarchicalMemberInfo;
            public System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo> collection;
        }
        /// <summary>
        /// Does one fetch sized to the request, then walks the children of rootMemberId recursively
        /// through the private getMembersAsTree. The root member itself never gets a node. Returns
        /// without doing anything when the request, or the output collection it needs, is null.
        /// </summary>
        public void getMembersAsTree(System.Windows.Forms.TreeNodeCollection tnc, MetaDataEntity.DisplayMode displayMode,
            MembersAsTreeRequest matrq)
        {
            if (matrq == null)
            {
                return;
            }

            if (matrq.isItemHierarchicalMemberInfo == false && tnc == null)
            {
                // Tree nodes are requested, but there is no collection to put them into.
                return;
            }
            else if (matrq.isItemHierarchicalMemberInfo == true &&
                matrq.collection == null)
            {
                // Hierarchical member infos are requested, but there is no collection to put them into.
                return;
            }

            long memberRequestExclusion = matrq.memberRequestExclusion;
            Dictionary<int, bool> filterMembersD = matrq.filterMembersD;
            int targetDepth = matrq.targetDepth;
            int rootMemberId = matrq.rootMemberId;
            bool createDummyChildNode = matrq.createDummyChildNode;

            // The log level rises with the cost: the whole hierarchy logs a warning, a whole
            // subtree logs info, and a limited depth logs at dev level. A depth of 0 or less logs
            // nothing.
            if (targetDepth == Int32.MaxValue &&
                rootMemberId == ROOT_MID)
            {
                Global.DebugMessage("getMembersAsTree() - GETTING ALL MEMBERS!",
                    Global.DebugMessageLevel.Warn);
            }
            else if (targetDepth == Int32.MaxValue)
            {
                Global.DebugMessage("getMembersAsTree() - Getting all members for member " + rootMemberId + ".",
                    Global.DebugMessageLevel.Info);
            }
            else if (targetDepth > 0)
            {
                Global.DebugMessage("getMembersAsTree() - Getting all members to a depth of " + targetDepth + " for member " + rootMemberId + ".",
                    Global.DebugMessageLevel.Dev);
            }

            // Stays None for a depth of 0 or less. The private fetch then calls no fetcher method
            // and only runs update.
            HierarchyMemberFetchScope fetchScope = HierarchyMemberFetchScope.None;
            // Request options always include 2 and 4, plus the bits getMetadataFetchOptions adds
            // for the display mode. Example: DisplayMode.Name adds 32, giving 2 | 32 | 4 = 38.
            int metadataFetchOptions = 2;
            metadataFetchOptions |= getMetadataFetchOptions(displayMode);
            metadataFetchOptions |= 4;
            // Going to try and minimize the depth of the get request, doing as best as 
            // we can.
            if (targetDepth == Int32.MaxValue)
            {
                if (rootMemberId == ROOT_MID)
                {
                    fetchScope = HierarchyMemberFetchScope.All;
                }
                else
                {
                    fetchScope = HierarchyMemberFetchScope.Descendents;
                }
            }
            else if (targetDepth > 2)
            {
                if (rootMemberId == ROOT_MID)
                {
                    fetchScope = HierarchyMemberFetchScope.All;
                }
                else
                {
                    fetchScope = HierarchyMemberFetchScope.Descendents;
                }
            }
            else if (targetDepth == 2)
            {
                // Two levels map to children and grandchildren; one level maps to children only.
                fetchScope = HierarchyMemberFetchScope.ChildrenAndGrandChildren;
            }
            else if (targetDepth == 1)
            {
                fetchScope = HierarchyMemberFetchScope.Children;
            }
            // One request anchored on rootMemberId. Its scope and options decide what the fetcher
            // loads before the recursive walk reads it.
            FetchRequest fr = new FetchRequest(rootMemberId, fetchScope, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
            // The above has to happen BEFORE the below.

            List<int> children = getChildren(rootMemberId);

            // Children of the root member are passed with a null parent, so each becomes a top
            // node in tnc or collection. The depth is passed unchanged because these children form
            // the first requested level.
            if (children != null)
            {
                foreach (int childMid in children)
                {
                    getMembersAsTree(childMid, null,
                        tnc, displayMode, memberRequestExclusion, filterMembersD, targetDepth, createDummyChildNode, matrq.isItemHierarchicalMemberInfo, matrq.collection);
                }
            }
        }
        #endregion OBC3821-CloneTreeHierarchy-MembersAsTreeRequest
        /// <summary>
        /// Same as the three-argument overload with no exclusion flags.
        /// </summary>
        public Member[] getMembers(bool recurse, bool reverse)
        {
            return getMembers(recurse, reverse, 0L);
        }

        /// <summary>
        /// Lists the members below the root. Without recurse, reverse or exclusions it returns the
        /// top-level members in child order, with a null slot where getMember cannot resolve an id.
        /// Otherwise it collects through the recursive helper: with recurse the whole subtree is
        /// fetched once and walked, and reverse places each member after its descendants.
        /// </summary>
        public Member[] getMembers(bool recurse, bool reverse, long memberRequestExclusion)
        {
            if (recurse)
            {
                Global.DebugMessage("getMembers() - RECURSE IS TRUE!",
                    Global.DebugMessageLevel.Dev);
            }

            List<Member> membersL = new List<Member>();

            if (recurse)
            {
                fetch(HierarchyMemberFetchScope.Descendents, 0);
            }

            // Root id 0; its children are the top-level members.
            List<int> childrenMids = getChildren(0);

            if (childrenMids != null)
            {
                if (!recurse
                    && !reverse
                    && memberRequestExclusion == Constants.MemberRequestExclusionFlag_None)
                {
                    int len = childrenMids.Count;
                    Member[] childrenMembers = new Member[len];
                    for (int index = 0; index < len; ++index)
                    {
                        childrenMembers[index] = getMember(childrenMids[index]);
                    }
                    return childrenMembers;
                }
                else
                {
                    // Each top-level member, and with recurse its subtree, is appended in turn.
                    // Filtered-out members are skipped, but their descendants are still visited.
                    foreach (int rootMid in childrenMids)
                    {
                        getMembers(rootMid, membersL, recurse, reverse, memberRequestExclusion);
                    }
                }
            }

            // Empty when the root has no stored children list.
            return membersL.ToArray();
        }
        public Member[] getMembers(Member m, bool recurse, bool reverse)
        {
            return getMembers(m, recurse, reverse, 0L);
        }

        /// <summary>
        /// A null member gives null; otherwise the id overload does the work.
        /// </summary>
        public Member[] getMembers(Member m, bool recurse, bool reverse, long memberRequestExclusion)
        {
            if (m == null)
            {
                return null;
            }

            return getMembers(m.Id, recurse, reverse, memberRequestExclusion);
        }
        /// <summary>
        /// Lists the members below mid, never mid itself. The fast path and the recursive path work
        /// the same way as in the root overload.
        /// </summary>
        public Member[] getMembers(int mid, bool recurse, bool reverse, long memberRequestExclusion)
        {
            if (recurse)
            {
                Global.DebugMessage("getMembers(m) - RECURSE IS TRUE!",
                    Global.DebugMessageLevel.Dev);
            }

            List<Member> membersL = new List<Member>();

            if (recurse)
            {
                fetch(HierarchyMemberFetchScope.Descendents, mid);
            }

            List<int> childrenMids = getChildren(mid);

            if (childrenMids != null)
            {
                if (!recurse
                    && !reverse
                    && memberRequestExclusion == Constants.MemberRequestExclusionFlag_None)
                {
                    int len = childrenMids.Count;
                    Member[] childrenMembers = new Member[len];
                    for (int index = 0; index < len; ++index)
                    {
                        childrenMembers[index] = getMember(childrenMids[index]);
                    }
                    return childrenMembers;
                }
                else
                {
                    // In reverse mode, a virtual child of mid is held back and visited after all
                    // other children, wherever it sits in the list. Example: children [v, 8, 9],
                    // where v is a virtual child whose virtual-child parent is mid, give the
                    // subtrees of 8 and 9, then v.
                    int parentMid = 0;
                    foreach (int childMid in childrenMids)
                    {
                        if (reverse && Member.isVirtual(childMid) && Member.getVCParentID(childMid) == mid)
                        {
                            parentMid = childMid;
                            continue;
                        }

                        getMembers(childMid, membersL, recurse, reverse, memberRequestExclusion);
                    }
                    if (parentMid != 0)
                    {
                        getMembers(parentMid, membersL, recurse, reverse, memberRequestExclusion);
                    }

                }
            }

            return membersL.ToArray();
        }
        /// <summary>
        /// A null member has no children; otherwise only already loaded links are consulted.
        /// </summary>
        public virtual bool hasChildren(Member m)
        {
            if (m == null)
            {
                return false;
            }

            return hasChildren(m.Id);
        }
        /// <summary>
        /// Returns 0 without a fetcher or when the code is unknown. A code that is unknown as given
        /// but ends with Constants.VirtualChild_Suffix (compared case-insensitively) is retried
        /// without the suffix. A found id is then turned into its virtual child id with
        /// Member.getVCMemberID.
        /// </summary>
        private int getMemberIDfromCode(String code)
        {
            MetadataFetcher mf = getMetadataFetcher();
            if (mf != null)
            {
                int mid = mf.getMemberIDfromCode(code);
                if (mid == 0 && code.ToUpper().EndsWith(Constants.VirtualChild_Suffix.ToUpper()))
                {
                    mid = mf.getMemberIDfromCode(code.Substring(0, code.Length - Constants.VirtualChild_Suffix.Length));
                    if (mid != 0)
                    {
                        mid = Member.getVCMemberID(mid);
                    }
                }
                return mid;
            }

            return 0;
        }
        /// <summary>
        /// Returns null for a null member and for a top-level member, whose parent id is 0. Any
        /// other parent id goes through getMember, which may fetch.
        /// </summary>
        public Member getParent(Member m)
        {
            if (m == null)
            {
                return null;
            }
            int pmid = getParent(m.Id);
            if (pmid != ROOT_MID)
            {
                return getMember(pmid);
            }

            return null;
        }
        /// <summary>
        /// Fetches all ancestors in one request, then walks getParent up to a top-level member. The
        /// member itself is not included. Example: for C under B under A, orderMemberToRoot true
        /// gives [B, A] and false gives [A, B].
        /// </summary>
        public Member[] getAncestors(Member m, bool orderMemberToRoot)
        {
            if (m == null)
            {
                return null;
            }

            List<Member> ancestorsL = new List<Member>();

            fetch(HierarchyMemberFetchScope.Ancestors, m.Id);
            Member pm = getParent(m);
            while (pm != null)
            {
                ancestorsL.Add(pm);
                pm = getParent(pm);
            }
            if (!orderMemberToRoot)
            {
                ancestorsL.Reverse();
            }

            return ancestorsL.ToArray();
        }
        /// <summary>
        /// Trims the rollup candidates collected at the start of a target hierarchy rebuild. Each
        /// argument is indexed like the DimHierDetails arrays, and parentMemberIds holds the
        /// parents after any re-parenting. A candidate stays only when it is in the data, is
        /// filtered out, and is not the parent of any surviving member. Any null or empty input
        /// leaves the candidates untouched.
        /// </summary>
        private void fixRollups(Dictionary<int, int> dictIndexByMemberId, bool[] filteredOut, int[] parentMemberIds)
        {
            if (_rollUpsFilteredOut == null || _rollUpsFilteredOut.Count <= 0)
            {
                return;
            }

            if (dictIndexByMemberId == null || filteredOut == null || filteredOut.Length <= 0)
            {
                return;
            }

            if (parentMemberIds == null || parentMemberIds.Length <= 0)
            {
                return;
            }

            // Set of every id that is still the parent of some surviving member.
            Dictionary<int, bool> parentPostFilterMemberIdCheck = new Dictionary<int, bool>();
            for (int index = 0; index < parentMemberIds.Length; index++)
            {
                if (filteredOut[index])
                {
                    // This member is filtered out and therefore it doesn't
                    // take on the role of being a parent.
                    continue;
                }

                int ppmid = parentMemberIds[index];
                if (!parentPostFilterMemberIdCheck.ContainsKey(ppmid))
                {
                    parentPostFilterMemberIdCheck.Add(ppmid, true);
                }
            }

            int[] rollupIds = new int[_rollUpsFilteredOut.Keys.Count];
            // Clone so that we can modify _rollUpsFilteredOut inside this loop.
            _rollUpsFilteredOut.Keys.CopyTo(rollupIds, 0);

            // Example: rollup 10, filtered out and listed as parent by no survivor, stays. Rollup
            // 12, not filtered out, is removed.
            for (int index = 0; index < rollupIds.Length; index++)
            {
                int rollupId = rollupIds[index];
                if (!dictIndexByMemberId.TryGetValue(rollupId, out int ordinal)
                    || !filteredOut[ordinal]
                    || parentPostFilterMemberIdCheck.ContainsKey(rollupId))
                {
                    // Evidentially this member isn't filtered out or
                    // filtered out, but is still a parent post filtering.
                    // In either case the member is not a rollup.
                    _rollUpsFilteredOut.Remove(rollupId);
                }
            }
        }
        /// <summary>
        /// Re-parents each kept member to its nearest kept ancestor and renumbers child ordinals
        /// per new parent, writing both arrays in place. memberIdsKeep supplies the survivors in
        /// the order the renumbering follows. The walk reads the member's own entry before
        /// rewriting it, and otherwise reads only entries of members that are not kept. Those
        /// entries are never rewritten, so earlier updates cannot disturb a later walk. Null or
        /// empty input returns without change.
        /// </summary>
        private void pruneMemberSet(int[] memberIdsKeep, int[] parentMemberIds, int[] childOrdinals, Dictionary<int, int> dictIndexByMemberId)
        {
            if (memberIdsKeep == null || memberIdsKeep.Length <= 0)
            {
                return;
            }

            if (parentMemberIds == null || parentMemberIds.Length <= 0
                || childOrdinals == null || childOrdinals.Length <= 0
                || dictIndexByMemberId == null)
            {
                return;
            }

            // Lookup of kept ids; a duplicate id in memberIdsKeep makes Add throw.
            Dictionary<int, int> dictIndexByMemberIdKeep = new Dictionary<int, int>(memberIdsKeep.Length);
            for (int index = 0; index < memberIdsKeep.Length; index++)
            {
                dictIndexByMemberIdKeep.Add(memberIdsKeep[index], index);
            }

            // Next free ordinal per new parent id, so siblings are numbered 0, 1, 2 in the order
            // they appear in memberIdsKeep.
            Dictionary<int, int> dictChildrenCounts = new Dictionary<int, int>();

            foreach (int mid in memberIdsKeep)
            {
                // This method is about setting the hierarchy up so that only
                // members pruned in the arrays provided are part of the hierarchy.

                // Use that dictionary to find the parent.
                if (!dictIndexByMemberId.TryGetValue(mid, out int ordinal))
                {
                    continue;
                }

                int pmid = parentMemberIds[ordinal];
                // Example: 5 is top-level, 8 under 5 is not kept, and 11 and 12 under 8 are kept
                // along with 5. Processed in the order 11, 12, 5: 11 walks through 8 to 5 and
                // becomes child 0 of 5, 12 becomes child 1 of 5, and 5 becomes child 0 of the
                // root.
                while (pmid != 0)
                {
                    if (dictIndexByMemberIdKeep.ContainsKey(pmid))
                    {
                        // We've found an ancestor which is part of the set....
                        break;
                    }

                    if (!dictIndexByMemberId.TryGetValue(pmid, out int parentOrdinal))
                    {
                        // this is an error, looping forever is a bad idea
                        pmid = ROOT_MID;
                        break;
                    }

                    pmid = parentMemberIds[parentOrdinal];
                }

                int childrenCount;
                if (!dictChildrenCounts.TryGetValue(pmid, out childrenCount))
                {
                    childrenCount = 0;
                }

                int outOrdinal = childrenCount;
                ++childrenCount;

                dictChildrenCounts[pmid] = childrenCount;
                childOrdinals[ordinal] = outOrdinal;
                parentMemberIds[ordinal] = pmid;
            }
        }
        /// <summary>
        /// Returns null without a fetcher, otherwise the fetcher's details; the rebuild reads only
        /// the first element.
        /// </summary>
        protected virtual DimHierDetails[] getChildParentInformation()
        {
            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return null;
            }

            return mf.getDHDs();
        }
        /// <summary>
        /// True when no rebuild has run yet or when the fetcher sets refreshRelationships. A
        /// hierarchy without a fetcher needs a rebuild only before its first one.
        /// </summary>
        public virtual bool needsRefresh()
        {
            if (_metadataVersion == 0)
            {
                // You've never initialized yourself...
                return true;
            }

            MetadataFetcher mf = getMetadataFetcher();
            if (mf != null && mf.refreshRelationships)
            {
                return true;
            }

            return false;
        }

        #region TargetHierarchyInformation
        /// <summary>
        /// Immutable snapshot of the target provider and of the target dimension, hierarchy and
        /// member ids for this hierarchy. Callers treat a targetMember of -1 as no target member.
        /// </summary>
        public class TargetHierarchyInformation
        {
            private TargetProviderInterface _tpi;
            private int _targetDimension;
            private int _targetHierarchy;
            private int _targetMember;

            public int targetMember => _targetMember;

            public TargetProviderInterface tpi => _tpi;

            public int targetDimension => _targetDimension;

            public int targetHierarchy => _targetHierarchy;

            public TargetHierarchyInformation(TargetProviderInterface tpi,
                int targetDimension, int targetHierarchy, int targetMember)
            {
                _tpi = tpi;
                _targetDimension = targetDimension;
                _targetHierarchy = targetHierarchy;
                _targetMember = targetMember;
            }
        }
        /// <summary>
        /// Returns null unless a target provider exists, its target dimension is this hierarchy's
        /// dimension ID, and its target hierarchy is this hierarchy's Id. A -1 from the provider
        /// also counts as no match.
        /// </summary>
        public TargetHierarchyInformation getTargetHierarchyInformation()
        {
            if (serverProvider == null)
            {
                return null;
            }

            TargetProviderInterface tpi = serverProvider.getTPI();
            if (tpi == null)
            {
                return null;
            }

            int targetDimension = tpi.getTargetDimension();
            if (targetDimension == -1 || targetDimension != dimensionDTO.ID)
            {
                return null;
            }

            int targetHierarchy = tpi.getTargetHierarchy(targetDimension);
            if (targetHierarchy == -1 || targetHierarchy != Id)
            {
                return null;
            }

            int targetMember = tpi.getTargetMember(targetDimension, targetHierarchy);

            return new TargetHierarchyInformation(tpi, targetDimension, targetHierarchy, targetMember);
        }
        #endregion TargetHierarchyInformation

        /// <summary>
        /// Same checks as getTargetHierarchyInformation, without asking for the target member.
        /// </summary>
        public bool isTargetHierarchy()
        {
            if (serverProvider == null)
            {
                return false;
            }

            TargetProviderInterface tpi = serverProvider.getTPI();
            if (tpi == null)
            {
                return false;
            }

            int targetDimension = tpi.getTargetDimension();
            if (targetDimension == -1 || targetDimension != dimensionDTO.ID)
            {
                return false;
            }

            int targetHierarchy = tpi.getTargetHierarchy(targetDimension);
            if (targetHierarchy == -1 || targetHierarchy != Id)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds all links and members from the fetcher's DimHierDetails. Parallel arrays
        /// indexed like mbrIds carry each member's parent, ordinal and filtered flag through up to
        /// three filters: target member, scoped members and time leaves. Survivors are then
        /// re-parented, virtual children added, children lists stored and Member objects created.
        /// Any exception is logged and leaves whatever was built so far.
        /// </summary>
        protected virtual void refreshChildParentRelationships()
        {
            // Raised before any work, so needsRefresh stops reporting a never-built hierarchy even
            // if this rebuild throws.
            _metadataVersion++;
            // One timer per phase. All of them are displayed after the try block, whether or not
            // it completed.
            PerfTimer t = new PerfTimer("Total time spent in refreshChildParentRelationships was {0}.");
            PerfTimer t0 = new PerfTimer("   - {0} spent in getChildParentInformation.");
            PerfTimer t1 = new PerfTimer("   - {0} Let's munge the _childParentDTOs list to ensure 'no parent' is 0 (not pointing at itself)...");
            PerfTimer t2 = new PerfTimer("   - {0} Subset target hierarchy members by the target member.");
            PerfTimer t3 = new PerfTimer("   - {0} Subset target hierarchy members by the members passed in with the Members tag.");
            PerfTimer t4 = new PerfTimer("   - {0} Filter time hierarchy by leaf members.");
            PerfTimer t5 = new PerfTimer("   - {0} Patch relationships for the filter.");
            PerfTimer t6 = new PerfTimer("   - {0} Ok, let's add in virtual children...");
            PerfTimer t7 = new PerfTimer("   - {0} From the member information build the Hierarchy structures to get at it easily.");
            PerfTimer t8 = new PerfTimer("   - {0} Do Account stuff with single getMemberInfo call.");
            PerfTimer t81 = new PerfTimer("   - {0} Do Account stuff with multiple getMemberInfo calls.");
            PerfTimer t9 = new PerfTimer("   - {0} From the DTO list, let's build a member list...");

            t.start();
            try
            {
                _rollUpsFilteredOut = new Dictionary<int, int>();

                // Only warns; the rebuild still runs without a cube id.
                if (_cubeId == -1)
                {
                    MessageBox.Show("NO CUBEID PRIOR TO GETTING CHILD PARENT RELATIONSHIPS!");
                }

                // If you refresh the relationships, you've forgotten yourself.
                resetHierarchy();

                t0.start();
                // Only the first DimHierDetails is used, and every array below is indexed like its
                // mbrIds.
                DimHierDetails dhd = getChildParentInformation()[0];
                t0.end();

                // cn_mbrIds holds parent ids, not member ids. A member listed as its own parent
                // becomes top-level with parent 0. Example: member 40 with parent 40 gets 0, while
                // member 41 with parent 40 keeps 40.
                t1.start();
                int dhdL = dhd.mbrIds.Length;
                int[] cn_mbrIds = new int[dhdL];
                int[] cn_childOrdinals = new int[dhdL];
                bool[] cn_filteredOut = new bool[dhdL];
                Dictionary<int, int> dictIndexByMemberId = new Dictionary<int, int>(dhdL);
                for (int index = 0; index < dhdL; index++)
                {
                    int mid = dhd.mbrIds[index];
                    int pmid = dhd.parentMbrIds[index];
                    if (pmid == mid)
                    {
                        cn_mbrIds[index] = ROOT_MID;
                    }
                    else
                    {
                        cn_mbrIds[index] = pmid;
                    }
                    cn_childOrdinals[index] = dhd.childOrdinals[index];
                    cn_filteredOut[index] = false;
                    // Index of each member in the details arrays. A duplicate member id would make
                    // Add throw and end the rebuild in the catch block.
                    dictIndexByMemberId.Add(mid, index);
                }
                // Set by the scoped-member and leaf filters; only then are survivors re-parented.
                // The target member filter alone leaves parents as they are.
                bool filterMembersPostTargetAndDefaultCheck = false;
                t1.end();

                // Every non-leaf member starts as a filtered rollup candidate; fixRollups removes
                // those that do not qualify after filtering.
                if (this.isTargetHierarchy())
                {
                    for (int index = 0; index < dhdL; ++index)
                    {
                        if (!dhd.isLeaf[index])
                        {
                            _rollUpsFilteredOut.Add(dhd.mbrIds[index], 0);
                        }
                    }
                }

#region Target Hierarchy

                TargetHierarchyInformation tphti = getTargetHierarchyInformation();
                if (tphti != null)
                {
                    int targetMember = tphti.targetMember;
                    // -1 means no target member, so the subtree filter is skipped.
                    if (targetMember != -1)
                    {
                        t2.start();
                        bool targetMemberFound = false;
                        for (int index = 0; index < dhdL; ++index)
                        {
                            if (dhd.mbrIds[index] == targetMember)
                            {
                                targetMemberFound = true;
                                break;
                            }
                        }

                        // A target member absent from the data also skips the subtree filter.
                        if (targetMemberFound)
                        {
                            bool[] subsetByTarget = new bool[dhdL];
                            for (int index = 0; index < dhdL; index++)
                            {
                                subsetByTarget[index] = false;
                            }
                            for (int index = 0; index < dhdL; ++index)
                            {
                                if (cn_filteredOut[index])
                                {
                                    // We won't filter out because this member is already filtered out.
                                    continue;
                                }

                                if (dhd.mbrIds[index] == targetMember)
                                {
                                    // Keep the target member so that the root is that member.
                                    // The target member is essentially a fake root member.
                                    cn_mbrIds[index] = ROOT_MID;
                                    continue;
                                }

                                // If member is not the target member look to find out if it is connected
                                // to the target member.
                                bool tmMem = false;
                                // Walks up the current parent ids until it meets the target,
                                // reaches the root or leaves the data; anything not under the
                                // target is marked. Example: with target 20 and chain 31 to 25 to
                                // 20 to 3, members 31 and 25 stay, while 3, an ancestor of the
                                // target, is filtered out.
                                int pmid = cn_mbrIds[index];
                                int parentIndex;
                                while (pmid != ROOT_MID)
                                {
                                    if (pmid == targetMember)
                                    {
                                        tmMem = true;
                                        break;
                                    }

                                    if (!dictIndexByMemberId.TryGetValue(pmid, out parentIndex))
                                    {
                                        break;
                                    }

                                    pmid = cn_mbrIds[parentIndex];
                                }
                                // If we didn't find the target member, filter it out.
                                if (!tmMem)
                                {
                                    subsetByTarget[index] = true;
                                }
                            }

                            // Marks are merged with OR, so a member filtered earlier is never
                            // brought back.
                            for (int index = 0; index < dhdL; ++index)
                            {
                                cn_filteredOut[index] = cn_filteredOut[index] || subsetByTarget[index];
                            }
                        }
                        t2.end();
                    }

                    // Scoped ids are the provider's member list for this dimension and hierarchy,
                    // followed by the target-hierarchy scoped members not already present.
                    List<int> scopedMemberIds = new List<int>();
                    int[] members = tphti.tpi.getMembers(dimensionDTO.ID, Id, serverProvider);
                    if (members != null)
                    {
                        scopedMemberIds.AddRange(members);
                    }
                    int[] scopedMembers = tphti.tpi.getTargetHierarchyScopedMembers(serverProvider);
                    if (scopedMembers != null && scopedMembers.Length > 0)
                    {
                        Dictionary<int, bool> duplicateCheck = new Dictionary<int, bool>();
                        foreach (int mid in scopedMemberIds)
                        {
                            // Runs only when target-hierarchy scoped members exist. A duplicate
                            // inside the provider's own list makes this Add throw.
                            duplicateCheck.Add(mid, true);
                        }
                        foreach (int smid in scopedMembers)
                        {
                            if (duplicateCheck.ContainsKey(smid))
                            {
                                Global.DebugMessage("******* DUPLICATE KEY FOUND PROCESSING SCOPED MEMBERS! *******",
                                    Global.DebugMessageLevel.Info);
                                continue;
                            }
                            duplicateCheck.Add(smid, true);
                            scopedMemberIds.Add(smid);
                        }
                    }

                    // When any scoped id exists, only scoped members of this hierarchy that are
                    // still unfiltered survive; everything else is filtered, and ancestors are not
                    // kept automatically. Example: data {1, 2, 3} with scoped {2, 99} keeps only
                    // 2; 99 is not in the data and is ignored.
                    if (scopedMemberIds.Count > 0)
                    {
                        t3.start();
                        filterMembersPostTargetAndDefaultCheck = true;

                        bool[] subsetByMem = new bool[dhdL];
                        for (int index = 0; index < dhdL; index++)
                        {
                            subsetByMem[index] = true;
                        }
                        foreach (int smid in scopedMemberIds)
                        {
                            if (!dictIndexByMemberId.TryGetValue(smid, out int index))
                            {
                                // This is not a member of the hierarchy, we might be scoped to something
                                // outside of this hierarchy.  Since we are only processing members of
                                // this hierarchy we'll just ignore members outside of our hierarchy.
                                continue;
                            }

                            if (!cn_filteredOut[index])
                            {
                                // This member might be filtered out already by the target member.
                                // In that case we need to leave it alone.
                                subsetByMem[index] = false;
                            }
                        }
                        for (int index = 0; index < dhdL; ++index)
                        {
                            cn_filteredOut[index] = cn_filteredOut[index] || subsetByMem[index];
                        }
                        t3.end();
                    }
                }

#endregion Target Hierarchy

                t4.start();
                // Time-role hierarchies with leafMembers keep those leaves plus every ancestor on
                // their parent chains; all other members are filtered.
                if (dimensionTypeRole == Constants.DimTypeRole_Time && leafMembers != null && leafMembers.Length > 0)
                {
                    filterMembersPostTargetAndDefaultCheck = true;

                    bool[] leafOnly = new bool[dhdL];
                    for (int index = 0; index < dhdL; index++)
                    {
                        leafOnly[index] = true;
                    }

                    // Example: leaves {14, 15}, with 14 under 9 under 2 and 15 under 9. 14 marks
                    // 14, 9 and 2 as kept; 15 marks 15 and stops at 9, which is already kept. An
                    // ancestor filtered in an earlier step is marked here but stays filtered after
                    // the OR below.
                    foreach (int lmid in leafMembers)
                    {
                        if (!dictIndexByMemberId.TryGetValue(lmid, out int index))
                        {
                            // This is not a member in our hierarchy, so I will ignore it.
                            continue;
                        }

                        if (cn_filteredOut[index])
                        {
                            // In the previous step we filtered this one out.  Leave it alone
                            // to continue to be filtered out.
                            continue;
                        }

                        // Since this is a leaf member, make sure to keep it.
                        leafOnly[index] = false;

                        // Go back to all the parents of the leaf and make sure that they
                        // are kept too.  We can stop once we move into a parent taken (that
                        // parent will make sure all of its parents are also kept.
                        int pmid = cn_mbrIds[index];
                        while (pmid != ROOT_MID)
                        {
                            if (!dictIndexByMemberId.TryGetValue(pmid, out int pIdx))
                            {
                                // This is not a member in our hierarchy.
                                break;
                            }

                            if (!leafOnly[pIdx])
                            {
                                // We've hit a parent we keep, we know that all its parents are
                                // kept already.
                                break;
                            }

                            // Set this parent not to be filtered and find its parent...
                            leafOnly[pIdx] = false;
                            pmid = cn_mbrIds[pIdx];
                        }
                    }

                    for (int index = 0; index < dhdL; ++index)
                    {
                        cn_filteredOut[index] = cn_filteredOut[index] || leafOnly[index];
                    }
                }
                t4.end();

                // Patch the Child - Parent Relationships.  In other words, let's reset some given that certain
                // members were filtered out.
                t5.start();
                // Runs only after scoped or leaf filtering. Survivors are ordered by their ordinal
                // path and handed to pruneMemberSet, which attaches each one to its nearest
                // surviving ancestor and renumbers siblings.
                if (filterMembersPostTargetAndDefaultCheck)
                {
                    // Number of survivors, used as the sorted list's capacity.
                    int keeper = 0;
                    for (int index = 0; index < cn_filteredOut.Length; index++)
                    {
                        if (cn_filteredOut[index] == false)
                        {
                            ++keeper;
                        }
                    }

                    // Optional ordinal paths from the server, keyed by member id. Members without
                    // one get a path built locally below.
                    Dictionary<int, List<int>> dictChildOrds =
                        dhd.getMemberAndParentOrdinals(serverProvider.getMetaData(), _cubeId, _dimensionTypeId);

                    // Each key lists the child ordinals from the top of the hierarchy down to the member,
                    // so the sorted list orders the members the way the hierarchy does.
                    SortedList<List<int>, int> slChildren = new SortedList<List<int>, int>(keeper, new ListOfIntComparer());
                    for (int index = 0; index < cn_filteredOut.Length; index++)
                    {
                        if (cn_filteredOut[index])
                        {
                            continue;
                        }

                        // The list is reversed below in both cases. The locally built path starts
                        // with the member's own ordinal and then adds each ancestor's.
                        List<int> listOfHierarchicalMemberInfo = new List<int>();
                        if (dictChildOrds != null && dictChildOrds.ContainsKey(dhd.mbrIds[index]))
                        {
                            listOfHierarchicalMemberInfo.AddRange(dictChildOrds[dhd.mbrIds[index]]);
                        }
                        else
                        {
                            // Follows the original parents from the details, not the filtered
                            // ones, so filtered ancestors still contribute their ordinals.
                            // Example: 31 at ordinal 2 under 25 at ordinal 0 under top-level 20 at
                            // ordinal 1 collects [2, 0, 1], which is reversed to [1, 0, 2].
                            listOfHierarchicalMemberInfo.Add(cn_childOrdinals[index]);
                            int pmid = dhd.parentMbrIds[index] == dhd.mbrIds[index] ? ROOT_MID : dhd.parentMbrIds[index];
                            while (pmid != ROOT_MID)
                            {
                                int childDHDIndex;
                                if (!dictIndexByMemberId.TryGetValue(pmid, out childDHDIndex))
                                {
                                    // This is illegal...
                                    break;
                                }
                                listOfHierarchicalMemberInfo.Add(cn_childOrdinals[childDHDIndex]);
                                // A member that is its own parent ends the walk as a top-level
                                // member.
                                pmid = dhd.parentMbrIds[childDHDIndex] == pmid ? ROOT_MID : dhd.parentMbrIds[childDHDIndex];
                            }
                        }
                        listOfHierarchicalMemberInfo.Reverse();
                        // Two survivors with identical paths would make Add throw and end the
                        // rebuild in the catch block.
                        slChildren.Add(listOfHierarchicalMemberInfo, dhd.mbrIds[index]);
                    }

                    // Member ids in path order; this is the keep list that pruneMemberSet walks.
                    int[] ordMemberOrdinal = new int[slChildren.Values.Count];
                    slChildren.Values.CopyTo(ordMemberOrdinal, 0);

                    // Rewrites cn_mbrIds and cn_childOrdinals in place for the survivors.
                    pruneMemberSet(ordMemberOrdinal, cn_mbrIds, cn_childOrdinals, dictIndexByMemberId);
                }
                t5.end();

                // Fix rollups last instead of everywhere in the code after we do the patch thing.
                if (isTargetHierarchy())
                {
                    // Runs after re-parenting, so a rollup is judged against the parents that will
                    // actually be stored.
                    fixRollups(dictIndexByMemberId, cn_filteredOut, cn_mbrIds);
                }

                // Transfer the user response to the hierarchy.
                _userReadableMbrIds = dhd.userReadableMbrIds;

                // Make the user readable mbr ids, so lookups are super fast.
                _userReadableMbrIdsDict = new Dictionary<int, bool>();
                // Add throws on a duplicate id, which would end the rebuild in the catch block.
                if (_userReadableMbrIds != null && _userReadableMbrIds.Length > 0)
                {
                    PerfTimer tUserReadableMbrIdsDict = new PerfTimer("{0} seconds was spent adding memIds to the userReadableMbrId dictionary.");
                    tUserReadableMbrIdsDict.start();
                    for (int userReadableIndex = 0; userReadableIndex < _userReadableMbrIds.Length; userReadableIndex++)
                    {
                        _userReadableMbrIdsDict.Add(_userReadableMbrIds[userReadableIndex], true);
                    }
                    tUserReadableMbrIdsDict.end();
                    tUserReadableMbrIdsDict.display(Global.DebugMessageLevel.Info, 100);
                }

#region ON-DEMAND DYNAMICS >>>>

                t6.start();
                // Virtual children are added unless isNonVirtualChildDimensionType holds (role 14
                // or time). hasLeadChild decides whether the virtual child sorts first or last
                // among its siblings; time hierarchies set it to false.
                bool addVirtualChild = true;
                bool hasLeadChild = true;

                if (dimensionTypeRole == Constants.DimTypeRole_Time)
                {
                    hasLeadChild = false;
                }

                if (isNonVirtualChildDimensionType())
                {
                    addVirtualChild = false;
                }
                t6.end();

                t7.start();
                // Counts children per parent. Only cvdCount and the number of distinct parent keys
                // are read afterwards, as capacities for cvdMids and branches.
                int cvdCount = 0;
                Dictionary<int, int> parentChildCount = new Dictionary<int, int>();
                for (int index = 0; index < dhdL; index++)
                {
                    if (cn_filteredOut[index])
                    {
                        continue;
                    }

                    int pmid = cn_mbrIds[index];

                    int count = 0;
                    if (addVirtualChild && pmid != ROOT_MID)
                    {
                        count = 1;
                        cvdCount++;
                    }

                    parentChildCount.TryGetValue(pmid, out count);
                    count++;
                    parentChildCount[pmid] = count;
                }

                // Parents that get a virtual child. The member loop later creates a member with
                // the negated id for each.
                Dictionary<int, bool> cvdMids = new Dictionary<int, bool>(cvdCount);
                Dictionary<int, SortedDictionary<int, int>> branches =
                    new Dictionary<int, SortedDictionary<int, int>>(parentChildCount.Keys.Count);

                // Groups survivors under their parent in SortedDictionary objects keyed by child
                // ordinal, so each stored children list comes out in ordinal order.
                for (int index = 0; index < dhdL; index++)
                {
                    if (cn_filteredOut[index])
                    {
                        continue;
                    }

                    int pmid = cn_mbrIds[index];

                    // A member whose parent is -1 is left out of every children list.
                    if (pmid == -1)
                    {
                        continue;
                    }

                    SortedDictionary<int, int> branchTwigs;
                    // The first child seen for a parent creates its list and, except under the
                    // root, its virtual child with id -pmid.
                    if (!branches.TryGetValue(pmid, out branchTwigs))
                    {
                        branchTwigs = new SortedDictionary<int, int>();
                        branches.Add(pmid, branchTwigs);

                        // EVERY parent gets a virtual child below it (unless its the root node)
                        if (addVirtualChild && pmid != ROOT_MID)
                        {
                            // Key -1 sorts before every ordinal of 0 or more, and int.MaxValue
                            // sorts after all of them. Example: parent 25 with child 31 at ordinal
                            // 0 and child 32 at ordinal 1 gets [-25, 31, 32] with a lead child and
                            // [31, 32, -25] without.
                            if (hasLeadChild)
                            {
                                branchTwigs.Add(-1, -pmid);
                            }
                            else
                            {
                                branchTwigs.Add(int.MaxValue, -pmid);
                            }

                            cvdMids.Add(pmid, true);
                        }
                    }

                    // Two survivors with the same ordinal under one parent make Add throw and end
                    // the rebuild in the catch block.
                    branchTwigs.Add(cn_childOrdinals[index], dhd.mbrIds[index]);
                }

                // Stores every parent's list. New children get their parent link, and members
                // missing from a replaced list are marked disconnected.
                foreach (int parentId in branches.Keys)
                {
                    setChildren(parentId, new List<int>(branches[parentId].Values));
                }

                t7.end();

                t8.start();
                string[] accountTypes = null;
                string[] accountBehaviors = null;
                // Account hierarchies read the account type and behavior properties for every
                // member in the details with one getMemberInfo call. Only properties whose id is
                // non-zero are requested.
                if (dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    ODCSWebServiceInterface mi = serverProvider.getMetaData();
#region Type/Behavior

                    const int typeIndex = 0;
                    const int behaviorIndex = 1;
                    string[] propDefs = new string[] { Constants.AccountType_Property_Code, Constants.AccountBehavior_Property_Code };

                    int[] propIds = mi.getPropertyIds(propDefs);
                    if (propIds != null)
                    {
                        List<MemberPropertyRequest> mprL =
                            new List<MemberPropertyRequest>(2);
                        Dictionary<int, int> defIndexMap =
                            new Dictionary<int, int>(2);
                        // Property ids are matched by position with propDefs: slot 0 is the type
                        // and slot 1 the behavior.
                        if (propIds.Length != 0
                            && propIds[typeIndex] != 0)
                        {
                            MemberPropertyRequest typeMpr = new MemberPropertyRequest();
                            typeMpr.asof = asof;
                            typeMpr.dimId = dimensionDTO.ID;
                            typeMpr.mbrIds = dhd.mbrIds;
                            typeMpr.propId = propIds[typeIndex];

                            // defIndexMap records which response entry belongs to which property,
                            // because a missing type id shifts the behavior request to position 0.
                            defIndexMap.Add(typeIndex, mprL.Count);
                            mprL.Add(typeMpr);
                        }

                        if (propIds.Length > 1
                            && propIds[behaviorIndex] != 0)
                        {
                            MemberPropertyRequest behaviorMpr = new MemberPropertyRequest();
                            behaviorMpr.asof = asof;
                            behaviorMpr.dimId = dimensionDTO.ID;
                            behaviorMpr.mbrIds = dhd.mbrIds;
                            behaviorMpr.propId = propIds[behaviorIndex];

                            defIndexMap.Add(behaviorIndex, mprL.Count);
                            mprL.Add(behaviorMpr);
                        }

                        if (mprL.Count > 0)
                        {
                            MemberInfoRequest mir = new MemberInfoRequest();
                            mir.descRequests = new MemberDescRequest[0];
                            mir.nameRequests = new MemberNameRequest[0];
                            mir.propRequests = mprL.ToArray();

                            getMemberInfoRequest gmir = new getMemberInfoRequest();
                            gmir.request = mir;
                            gmir.localeIdList = serverProvider.getLocaleids();

                            // Each property request lists dhd.mbrIds, so the member loop reads
                            // each returned values array with the same index as the details
                            // arrays.
                            MemberInfoResponse mre = mi.getMemberInfo(gmir).response;

                            int idx;
                            if (defIndexMap.TryGetValue(typeIndex, out idx))
                            {
                                accountTypes = mre.propResponses[idx].propertyValues;
                            }
                            if (defIndexMap.TryGetValue(behaviorIndex, out idx))
                            {
                                accountBehaviors = mre.propResponses[idx].propertyValues;
                            }
                        }
                    }
#endregion Type/Behavior
                }
                t8.end();

                #region TestMultiAccountTypeCall
                // With Global.bTableCubeQuery set on an account hierarchy, the lookup is repeated
                // with one call per property, and the results are compared element by element and
                // logged. Members are built only from the first call's arrays.
                if (Global.bTableCubeQuery && dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    t81.start();
                    string[] accountTypes2 = null;
                    string[] accountBehaviors2 = null;
                    if (dimensionTypeRole == Constants.DimTypeRole_Account)
                    {
                        const int typeIndex = 0;
                        const int behaviorIndex = 1;
                        string[] propDefs = new string[] { Constants.AccountType_Property_Code, Constants.AccountBehavior_Property_Code };

                        int[] propIds = serverProvider.getMetaData().getPropertyIds(propDefs);
                        if (propIds != null)
                        {
                            if (propIds.Length != 0
                                && propIds[typeIndex] != 0)
                            {
                                MemberPropertyRequest typeMpr = new MemberPropertyRequest();
                                typeMpr.asof = asof;
                                typeMpr.dimId = dimensionDTO.ID;
                                typeMpr.mbrIds = dhd.mbrIds;
                                typeMpr.propId = propIds[typeIndex];

                                MemberInfoRequest mir = new MemberInfoRequest();
                                mir.descRequests = new MemberDescRequest[0];
                                mir.nameRequests = new MemberNameRequest[0];
                                mir.propRequests = new MemberPropertyRequest[] { typeMpr };

                                getMemberInfoRequest gmir = new getMemberInfoRequest();
                                gmir.request = mir;
                                gmir.localeIdList = serverProvider.getLocaleids();

                                MemberInfoResponse mre = serverProvider.getMetaData().getMemberInfo(gmir).response;

                                accountTypes2 = mre.propResponses[0].propertyValues;
                            }

                            if (propIds.Length > 1
                                && propIds[behaviorIndex] != 0)
                            {
                                MemberPropertyRequest behaviorMpr = new MemberPropertyRequest();
                                behaviorMpr.asof = asof;
                                behaviorMpr.dimId = dimensionDTO.ID;
                                behaviorMpr.mbrIds = dhd.mbrIds;
                                behaviorMpr.propId = propIds[behaviorIndex];

                                MemberInfoRequest mir = new MemberInfoRequest();
                                mir.descRequests = new MemberDescRequest[0];
                                mir.nameRequests = new MemberNameRequest[0];
                                mir.propRequests = new MemberPropertyRequest[] { behaviorMpr };

                                getMemberInfoRequest gmir = new getMemberInfoRequest();
                                gmir.request = mir;
                                gmir.localeIdList = serverProvider.getLocaleids();

                                MemberInfoResponse mre = serverProvider.getMetaData().getMemberInfo(gmir).response;

                                accountBehaviors2 = mre.propResponses[0].propertyValues;
                            }
                        }
                    }
                    t81.end();

                    {
                        // Two nulls count as equal; a null against a value, or two different
                        // strings, count as different.
                        bool areTypesTheSame = true;
                        for (int index = 0; index < accountTypes.Length; index++)
                        {
                            string multiCallType = accountTypes[index];
                            string singleCallType = accountTypes2[index];
                            if (!(multiCallType == null && singleCallType == null))
                            {
                                // At least one of these is defined.
                                if (multiCallType == null || singleCallType == null
                                    || !multiCallType.Equals(singleCallType))
                                {
                                    areTypesTheSame = false;
                                    break;
                                }
                            }
                        }
                        Global.DebugMessage("multiple and single calls to getMemberInfo compare for AccountType is "
                            + areTypesTheSame + ".",
                            Global.DebugMessageLevel.Info);
                    }
                    {
                        bool areBehaviorsTheSame = true;
                        for (int index = 0; index < accountBehaviors.Length; index++)
                        {
                            string multiCallBehavior = accountBehaviors[index];
                            string singleCallBehavior = accountBehaviors2[index];
                            if (!(multiCallBehavior == null && singleCallBehavior == null))
                            {
                                // At least one of these is defined.
                                if (multiCallBehavior == null || singleCallBehavior == null
                                    || !multiCallBehavior.Equals(singleCallBehavior))
                                {
                                    areBehaviorsTheSame = false;
                                    break;
                                }
                            }
                        }
                        Global.DebugMessage("multiple and single calls to getMemberInfo compare for AccountBehavior is "
                            + areBehaviorsTheSame + ".",
                            Global.DebugMessageLevel.Info);
                    }
                }
                #endregion TestMultiAccountTypeCall

#region MEMBERS
                t9.start();
                // Id sets for account balance handling. They stay null for other roles, and the
                // ignore-balance set stays empty when the details carry none.
                Dictionary<int, bool> debits = null;
                Dictionary<int, bool> statAcctMbrIds = null;
                Dictionary<int, bool> ignoreBalanceTypeIds = null;
                if (dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    debits = new Dictionary<int, bool>();
                    statAcctMbrIds = new Dictionary<int, bool>();
                    ignoreBalanceTypeIds = new Dictionary<int, bool>();

                    for (int index = 0; index < dhd.debits.Length; index++)
                    {
                        debits.Add(dhd.debits[index], true);
                    }

                    for (int index = 0; index < dhd.statAcctMbrIds.Length; index++)
                    {
                        statAcctMbrIds.Add(dhd.statAcctMbrIds[index], true);
                    }

                    if (dhd.ignoreBalanceTypeMemIds != null)
                    {
                        for (int index = 0; index < dhd.ignoreBalanceTypeMemIds.Length; index++)
                        {
                            ignoreBalanceTypeIds.Add(dhd.ignoreBalanceTypeMemIds[index], true);
                        }
                    }
                }

                // One DTO per details entry, indexed like mbrIds. A virtual child shares its
                // parent's DTO instance.
                MemberDTO[] mDTOs = MemberDTO.convert(dhd);

                // Creates members only for survivors, in details order.
                for (int index = 0; index < dhdL; index++)
                {
                    if (cn_filteredOut[index])
                    {
                        continue;
                    }

                    int memberId = dhd.mbrIds[index];
                    string accountType = null;

                    string accountBehavior = null;
                    Query.balanceType accountBalance = Query.balanceType.None;
                    bool isStatisticalAccount = false;
                    if (dimensionTypeRole == Constants.DimTypeRole_Account)
                    {
                        accountType = accountTypes[index];

                        accountBehavior = accountBehaviors[index];
                        // Balance precedence is debit first, then the ignore list (None),
                        // otherwise credit. Example: a member in both debits and the ignore list
                        // is Debit.
                        if (debits != null && debits.ContainsKey(memberId))
                        {
                            accountBalance = Query.balanceType.Debit;
                        }
                        else if (ignoreBalanceTypeIds != null &&
                            ignoreBalanceTypeIds.Count > 0 &&
                            ignoreBalanceTypeIds.ContainsKey(memberId))
                        {
                            accountBalance = Query.balanceType.None;
                        }
                        else
                        {
                            accountBalance = Query.balanceType.Credit;
                        }

                        // Statistical only when the id is in the statistical set; an empty set
                        // leaves every account false.
                        if (statAcctMbrIds != null && statAcctMbrIds.Count > 0)
                        {
                            isStatisticalAccount = statAcctMbrIds.ContainsKey(memberId);
                        }
                    }

                    createMember(memberId, accountType, accountBehavior, accountBalance, isStatisticalAccount, mDTOs[index]);

                    // A parent given a virtual child gets a second member with the negated id and
                    // the same account data and DTO.
                    if (cvdMids.ContainsKey(memberId))
                    {
                        // create the member for the member's vc as well.
                        createMember(-memberId, accountType, accountBehavior, accountBalance, isStatisticalAccount, mDTOs[index]);
                    }
                }
                t9.end();
#endregion MEMBERS
#endregion ON-DEMAND DYNAMICS >>>>
            }
            catch (Exception exc)
            {
                // Logs and swallows any failure. Members and links built before the failure
                // remain, and _metadataVersion stays raised.
                Global.TraceException(exc, string.Empty, Global.DebugMessageLevel.Error);
            }
            t.end();
            t.display(Global.DebugMessageLevel.Info, 100);
            t0.display(Global.DebugMessageLevel.Info, 100);
            t1.display(Global.DebugMessageLevel.Info, 100);
            t2.display(Global.DebugMessageLevel.Info, 100);
            t3.display(Global.DebugMessageLevel.Info, 100);
            t4.display(Global.DebugMessageLevel.Info, 100);
            t5.display(Global.DebugMessageLevel.Info, 100);
            t6.display(Global.DebugMessageLevel.Info, 100);
            t7.display(Global.DebugMessageLevel.Info, 100);
            t8.display(Global.DebugMessageLevel.Info, 100);
            t81.display(Global.DebugMessageLevel.Info, 100);
            t9.display(Global.DebugMessageLevel.Info, 100);
        }

        /// <summary>
        /// Creates a Member, or an AccountMember for account hierarchies, and copies this
        /// hierarchy's hash, dimension DTO and asof into it. It labels virtual children from the
        /// FMSVirtualChildString resource, attaches the DTO, and registers the member by id and
        /// code.
        /// </summary>
        private void createMember(int memberId, string accountType, string accountBehavior,
                Query.balanceType bt, bool statisticalBalance, MemberDTO mDTO)
        {
            Member mCurr;
            if (dimensionTypeRole == Constants.DimTypeRole_Account)
            {
                mCurr = new AccountMember("", serverProvider);
            }
            else
            {
                mCurr = new Member("", serverProvider);
            }

            mCurr.dmHash = this.dmHash;
            mCurr.dimensionDTO = this.dimensionDTO;
            mCurr.Id = memberId;
            mCurr.asof = asof;
            mCurr.vcString = _rmT.GetString("FMSVirtualChildString");

            if (dimensionTypeRole == Constants.DimTypeRole_Account)
            {
                AccountMember amCurr = (AccountMember)mCurr;

                amCurr.accountBehavior = accountBehavior;
                amCurr.accountType = accountType;
                // Account types that are null, or equal to the retained earnings or CTA codes, are
                // not writeable; every other type is.
                if (amCurr.accountType == null)
                {
                    amCurr.writeableAccountType = false;
                }
                else if (amCurr.accountType.CompareTo(Constants.AccountType_RetainedEarnings_PropertyValue_Code) == 0
                    || amCurr.accountType.CompareTo(Constants.AccountType_CTA_PropertyValue_Code) == 0)
                {
                    amCurr.writeableAccountType = false;
                }
                else
                {
                    amCurr.writeableAccountType = true;
                }
                amCurr.balanceType = bt;
                amCurr.statisticalBalance = statisticalBalance;
            }

            // The same DTO object is passed again when a virtual child is created, so setting the
            // fetcher here reaches both members.
            mCurr.DTO = mDTO;
            if (_metadataFetcher != null)
            {
                ((MemberDTO)mCurr.DTO).setMetadataFetcher(_metadataFetcher);
            }

            // Registers the member; a later member with the same id or code replaces it in the
            // dictionaries.
            updateMemberInformation(mCurr);
        }

        /// <summary>
        /// Each call builds a new placeholder with id 0, an empty dimension DTO and hash table, the
        /// dummy client code and client-calculated status.
        /// </summary>
        internal static Member getDummyClientMember()
        {
            Member dummyMember = new Member();

            dummyMember.Id = 0;
            dummyMember.dimensionDTO = new DimensionDTO();
            dummyMember.dmHash = new Hashtable();
            dummyMember.DTO = new MemberDTO();
            dummyMember.DTO.ID = dummyMember.Id;
            dummyMember.Code = Constants.DummyClientMemberCode;
            dummyMember.makeClientCalculatedMember(string.Empty, false);

            return dummyMember;
        }

        /// <summary>
        /// Like getDummyMember but with the error member code; also a fresh instance per call.
        /// </summary>
        internal static Member getErrorMember()
        {
            Member dummyMember = new Member();

            dummyMember.Id = 0;
            dummyMember.dimensionDTO = new DimensionDTO();
            dummyMember.dmHash = new Hashtable();
            dummyMember.DTO = new MemberDTO();
            dummyMember.DTO.ID = dummyMember.Id;
            dummyMember.Code = Constants.ErrorMemberCode;

            return (dummyMember);
        }

        /// <summary>
        /// Fresh placeholder with id 0 and the dummy member code. The static _dummyMember field
        /// holds one instance made by this method.
        /// </summary>
        public static Member getDummyMember()
        {
            Member dummyMember = new Member();

            dummyMember.Id = 0;
            dummyMember.dimensionDTO = new DimensionDTO();
            dummyMember.dmHash = new Hashtable();
            dummyMember.DTO = new MemberDTO();
            dummyMember.DTO.ID = dummyMember.Id;
            dummyMember.Code = Constants.DummyMemberCode;

            return (dummyMember);
        }

        /// <summary>
        /// Adds member m, and its descendants down to targetDepth levels, under parent, or at the
        /// top of tnc or collection when parent is null. A member excluded by the flags or by
        /// filterMembersD gets no node, and its children are added in its place at the same depth.
        /// A member getMember cannot resolve also gets no node, but its children go one level
        /// deeper under a null parent.
        /// </summary>
        private void getMembersAsTree(int m, BaseTreeNode parent, System.Windows.Forms.TreeNodeCollection tnc, MetaDataEntity.DisplayMode displayMode,
            long memberRequestExclusion, Dictionary<int, bool> filterMembersD, int targetDepth, bool createDummyChildNode,
            bool isItemHierarchicalMemberInfo,
            System.Collections.ObjectModel.ObservableCollection<HierarchicalMemberInfo> collection)
        {
            // Depth exhausted: nothing is added for this member or below it.
            if (targetDepth <= 0)
            {
                return;
            }

            bool filteredOut = false;
            BaseTreeNode currentTreeNode = null;

            Member mm = getMember(m);
            if (mm != null)
            {
                // AllClient excludes every non-server member, and ClientCalculatedMember excludes
                // client-calculated ones. Either flag alone is enough to exclude a member.
                if ((memberRequestExclusion & Constants.MemberRequestExclusionFlag_AllClient) != 0L && !mm.isServer())
                {
                    filteredOut = true;
                }
                if ((memberRequestExclusion & Constants.MemberRequestExclusionFlag_ClientCalculatedMember) != 0L && mm.isClientCalculatedMember())
                {
                    filteredOut = true;
                }

                // Ids listed as keys in filterMembersD are excluded whatever bool value is stored.
                if (!filteredOut && filterMembersD != null && filterMembersD.ContainsKey(mm.Id))
                {
                    filteredOut = true;
                }

                if (!filteredOut)
                {
                    // Time nodes take the block of a parent TimeMemberTreeNode, else the
                    // DisplayHierarchy's block, else 0.
                    if (isItemHierarchicalMemberInfo)
                    {
                        currentTreeNode = new HierarchicalMemberInfo(mm, displayMode, this, (HierarchicalMemberInfo)parent);
                    }
                    else if (dimensionTypeRole == Constants.DimTypeRole_Time)
                    {
                        int block = 0;
                        if (parent != null && parent is TimeMemberTreeNode)
                        {
                            block = ((TimeMemberTreeNode)parent).block;
                        }
                        else if (this is QueryHierarchy.DisplayHierarchy)
                        {
                            block = ((QueryHierarchy.DisplayHierarchy)this).block;
                        }

                        currentTreeNode = new TimeMemberTreeNode(mm, displayMode, block);
                    }
                    else
                    {
                        currentTreeNode = new MemberTreeNode(mm, displayMode);
                    }

                    // HierarchicalMemberInfo nodes go into the parent's Children or the top-level
                    // collection. Tree nodes go into the parent's Nodes or into tnc.
                    if (currentTreeNode != null)
                    {
                        if (isItemHierarchicalMemberInfo)
                        {
                            if (parent != null)
                            {
                                ((HierarchicalMemberInfo)parent).Children.Add((HierarchicalMemberInfo)currentTreeNode);
                            }
                            else
                            {
                                collection.Add((HierarchicalMemberInfo)currentTreeNode);
                            }
                        }
                        else if (parent != null)
                        {
                            parent.Nodes.Add(currentTreeNode);
                        }
                        else
                        {
                            tnc.Add(currentTreeNode);
                        }
                    }
                }
            }

            // Last requested level, so recursion stops here. A filtered member does not stop here,
            // because its children take its place at this level. Example: targetDepth 2 from the
            // root adds top-level nodes and their children, and each of those children with loaded
            // children gets the placeholder when createDummyChildNode is set.
            if (!filteredOut && targetDepth == 1)
            {
                if (createDummyChildNode)
                {
                    // hasChildren looks only at loaded links, so a parent whose children were
                    // never fetched gets no placeholder.
                    if (hasChildren(m))
                    {
                        // Placeholder child so the node shows that it can be expanded.
                        MemberTreeNode mtn = new MemberTreeNode(_dummyMember);
                        if (currentTreeNode != null)
                        {
                            if (currentTreeNode.Nodes != null)
                            {
                                currentTreeNode.Nodes.Add(mtn);
                            }
                        }
                    }
                }
                return;
            }

            List<int> children = getChildren(m);
            if (children == null)
            {
                return;
            }

            foreach (int childMid in children)
            {
                if (filteredOut)
                {
                    // OBC4027-EPMO-GeneratedAccountMembers
                    // The current member is being filtered out and therefore
                    // its children are attached to its parent at the same depth.
                    getMembersAsTree(childMid, parent, tnc, displayMode, memberRequestExclusion, filterMembersD,
                        targetDepth, createDummyChildNode, isItemHierarchicalMemberInfo, collection);
                    continue;
                }
                // Children go one level deeper, under this member's node.
                getMembersAsTree(childMid, currentTreeNode, tnc, displayMode, memberRequestExclusion, filterMembersD,
                    targetDepth - 1, createDummyChildNode, isItemHierarchicalMemberInfo, collection);
            }
        }

        /// <summary>
        /// Appends m, and its subtree when recurse is set, to membersL. m goes before its children
        /// normally and after them when reverse is set. Filtered-out or unresolved members are not
        /// appended, but their children are still walked. Without recurse only m itself is
        /// considered.
        /// </summary>
        private void getMembers(int m, List<Member> membersL, bool recurse, bool reverse, long memberRequestExclusion)

        {
            bool filteredOut = false;

            Member mm = getMember(m);
            if (mm != null)
            {
                if ((memberRequestExclusion & Constants.MemberRequestExclusionFlag_AllClient) != 0L && !mm.isServer())
                {
                    filteredOut = true;
                }

                if ((memberRequestExclusion & Constants.MemberRequestExclusionFlag_ClientCalculatedMember) != 0L && mm.isClientCalculatedMember())
                {
                    filteredOut = true;
                }
            }

            if (!reverse && !filteredOut && mm != null)
            {
                membersL.Add(mm);
            }

            if (recurse)
            {
                List<int> children = getChildren(m);
                if (children != null)
                {
                    int parentMid = 0;
                    for (int index = 0; index < children.Count; index++)
                    {
                        int childMid = children[index];
                        // Only in reverse mode, and only when it is the first child, a virtual
                        // child belonging to m is held back and visited after the other children.
                        // Example: P with children [v, A, B] in reverse gives A's subtree, B's
                        // subtree, v, then P.
                        if (index == 0 && reverse != false && Member.isVirtual(childMid) && Member.getVCParentID(childMid) == m)
                        {
                            parentMid = childMid;
                            continue;
                        }

                        getMembers(childMid, membersL, recurse, reverse, memberRequestExclusion);
                    }
                    if (parentMid != 0)
                    {
                        // Here comes the virtual child.
                        getMembers(parentMid, membersL, recurse, reverse, memberRequestExclusion);
                    }
                }
            }

            // Reverse order: the member comes after everything collected below it.
            if (reverse && !filteredOut && mm != null)
            {
                membersL.Add(mm);
            }
        }

        /// <summary>
        /// Correctly check for and return a default read member ID.
        /// </summary>
        private int getCorrectReadDefaultMemberID()
        {
            // Resolves the read default once: it fetches and looks up the stored default and
            // caches whether it was found. If not found, it reuses a cached fallback. Otherwise it
            // takes the write default when that resolves, else the first server member among the
            // top-level members. The chosen fallback is cached.
            if (_checkStateReadMemberId == DefaultMemberCheckState.NotChecked)
            {
                fetch(HierarchyMemberFetchScope.Member, _defaultReadMemberId);
                if (getMember(_defaultReadMemberId) == null)
                {
                    // Bad read default; cache the fact that it is bad
                    _checkStateReadMemberId = DefaultMemberCheckState.NotFound;
                }
                else
                {
                    _checkStateReadMemberId = DefaultMemberCheckState.Found;
                }
            }

            if (_checkStateReadMemberId == DefaultMemberCheckState.Found)
            {
                return _defaultReadMemberId;
            }

            if (_fallbackReadMemberId != 0)
            {
                return _fallbackReadMemberId;
            }

            // Each getCorrect...DefaultMemberID method sets its own check state before consulting
            // the other, so these mutual calls cannot recurse without end.
            if (_checkStateWriteMemberId == DefaultMemberCheckState.NotChecked)
            {
                getCorrectWriteDefaultMemberID();
            }
            if (_defaultWriteMemberId != 0 && getMember(_defaultWriteMemberId) != null)
            {
                // Use the default write as a default read (instead of an arbitrary member)
                _fallbackReadMemberId = _defaultWriteMemberId;
            }
            else
            {
                // Use the first server member.
                Member[] ms = getMembers(false, false);
                // Stays 0 when no top-level member is a server member, so the first top-level
                // member is used.
                int fallbackReadDefaultIndex = 0;
                for (int index = 0; index < ms.Length; index++)
                {
                    if (ms[index].isServer())
                    {
                        fallbackReadDefaultIndex = index;
                        break;
                    }
                }
                _fallbackReadMemberId = ms[fallbackReadDefaultIndex].Id;
            }

            return _fallbackReadMemberId;
        }
        /// <summary>
        /// Resolves the read default in this order: client hierarchies (1 for ClientTest, else 0
        /// with a logged stack trace); the writeback currency for a currency hierarchy whose cube
        /// is a target cube; the target member; a stored default; the default in the fetcher's
        /// fetched details; finally the cube details from the server. Each later step runs only
        /// when the earlier ones give nothing.
        /// </summary>
        public int getReadDefaultMemberID()
        {
            if (!this.isServer())
            {
                if (type == HierarchyType.ClientTest)
                {
                    // This is in place just for the client test Hierarchy.
                    return 1;
                }
                else
                {
                    // Processes on client hierarchies need to NOT call getReadDefaultMemberID.
                    Global.DebugMessage("Invalid type calling getReadDefaultMemberID, Type: " + type, Global.DebugMessageLevel.Info);
                    Global.DebugMessage(new System.Diagnostics.StackTrace().ToString(), Global.DebugMessageLevel.Info);
                    return 0;
                }
            }

            // The writeback currency is used only when this cube is among the provider's target
            // cubes and the currency resolves through getMember.
            if (this.dimensionTypeRole == Constants.DimTypeRole_Currency && serverProvider != null)
            {
                TargetProviderInterface tpiCurrency = serverProvider.getTPI();
                if (tpiCurrency != null)
                {
                    int[] writebackCubes = tpiCurrency.getTargetVCubes();
                    if (writebackCubes != null && writebackCubes.Length > 0)
                    {
                        ArrayList cubeIdList = new ArrayList(writebackCubes);
                        // ArrayList.Contains boxes the id and compares by value, so matching ints
                        // are found.
                        if (this._cubeId != -1 && cubeIdList.Contains(this._cubeId))
                        {
                            int workCurrency = tpiCurrency.getWritebackCurrency();
                            if (workCurrency != 0 && getMember(workCurrency)!= null)
                            {
                                // TPI sets up writeback currency for the currency dimension.
                                return workCurrency;
                            }
                        }
                        else if (this._cubeId == -1)
                        {
                            Global.DebugMessage("*** Attempt to fetch the default currency read member of a hierarchy with no associated cube! ***",
                                Global.DebugMessageLevel.Info);
                        }
                    }
                }
            }

            // The target member wins when it resolves to a member.
            TargetHierarchyInformation tphti = getTargetHierarchyInformation();
            if (tphti != null)
            {
                if (tphti.targetMember != -1)
                {
                    Member m = getMember(tphti.targetMember);
                    if (m != null)
                    {
                        return m.Id;
                    }
                }
            }

            // A stored default, from setDefaultReadMemberId or an earlier lookup, skips the
            // queries below.
            if (_defaultReadMemberId != 0)
            {
                return getCorrectReadDefaultMemberID();
            }

            // Reuses the details the fetcher already holds before asking the server.
            if (_metadataFetcher != null)
            {
                DimHierDetails dhd = _metadataFetcher.getFetchedDimHierDetails();
                if (dhd != null)
                {
                    // Stores the new id, then resets the fallback and check state so
                    // getCorrectReadDefaultMemberID verifies it.
                    _defaultReadMemberId = dhd.dfltMbrId;
                    if (_defaultReadMemberId != 0)
                    {
                        _fallbackReadMemberId = 0;
                        _checkStateReadMemberId = DefaultMemberCheckState.NotChecked;

                        return getCorrectReadDefaultMemberID();
                    }
                }
            }

            try
            {
                ODCSWebServiceInterface ci = serverProvider.getMetaData();
                if (_cubeId == -1)
                {
                    // If you get to this point, note that the function getCorrectDefaultMemberID
                    // will probably return wrong defaults.
                    MessageBox.Show("NO CUBEID PRIOR TO GETTING HIERARCHY DEFAULT MEMBER!");
                }
                // Asks for the basic details of this dimension type in this cube and takes the
                // default member id of the first axis.
                VCubeDetailRequest cubeDetailRequest = new VCubeDetailRequest();
                cubeDetailRequest.dimTypeIds = new int[] { this.dimensionTypeId };
                cubeDetailRequest.options = Constants.VCubeDetailRequestFlag_Basic;
                cubeDetailRequest.vcubeId = _cubeId;
                getVCubeDetailsRequest gvcubedr = new getVCubeDetailsRequest();
                gvcubedr.requestList = new VCubeDetailRequest[] { cubeDetailRequest };
                gvcubedr.localeIdList = serverProvider.getLocaleids();
                VCubeResponse[] dhds = ci.getVCubeDetails(gvcubedr);
                DimHierDetails[] details = dhds[0].axes;
                _defaultReadMemberId = details[0].dfltMbrId;

                _fallbackReadMemberId = 0;
                _checkStateReadMemberId = DefaultMemberCheckState.NotChecked;
                return (getCorrectReadDefaultMemberID());
            }
            catch (Exception exc)
            {
                Global.TraceException(exc, string.Empty, Global.DebugMessageLevel.Error);
            }

            // Reached only after an exception. It resolves whatever default is stored, with the
            // fallbacks getCorrectReadDefaultMemberID applies.
            return getCorrectReadDefaultMemberID();
        }

        /// <summary>
        /// Returns the display string of the read default member, or null when the id is 0 or a
        /// lookup throws. Sources are tried in turn: the loaded member's DTO, the fetcher's fetched
        /// details when their default matches, the cube details with default labels, a
        /// fetcher-backed DTO, and finally a full member label fetch searched linearly.
        /// </summary>
        public string getReadDefaultString(MetaDataEntity.DisplayMode displayMode)
        {
            String s = null;

            int mid = getReadDefaultMemberID();
            if (mid != 0)
            {
                try
                {
                    ODCSWebServiceInterface ci = serverProvider.getMetaData();

                    MemberDTO m = null;
                    Member mFromHierarchy = null;
                    // A member loaded by the last rebuild already carries its DTO.
                    _dictMemberByMid.TryGetValue(mid, out mFromHierarchy);
                    if (mFromHierarchy != null)
                    {
                        m = (MemberDTO)mFromHierarchy.DTO;
                    }
                    else
                    {
                        // Try to use the dimHierDetails which were most likely fetched
                        // by the call above that fetches the default member id
                        if (_metadataFetcher != null)
                        {
                            DimHierDetails dhd = _metadataFetcher.getFetchedDimHierDetails();
                            if (dhd != null)
                            {
                                // The fetched details carry labels only for their own default, so
                                // they help only when the ids match.
                                if (dhd.dfltMbrId == mid)
                                {
                                    m = new MemberDTO();
                                    m.code = dhd.dfltMbrCode;
                                    m.description = dhd.dfltMbrDesc;
                                    m.ID = mid;
                                    m.name = dhd.dfltMbrName;
                                }
                            }
                        }

                        if (m == null)
                        {
                            if (_cubeId == -1)
                            {
                                // If you get to this point, note that the function getCorrectDefaultMemberID
                                // will probably return wrong defaults.
                                MessageBox.Show("NO CUBEID PRIOR TO GETTING DEFAULT READ MEMBER INFO!");
                            }

                            VCubeDetailRequest cubeDetailRequest = new VCubeDetailRequest();
                            cubeDetailRequest.dimTypeIds = new int[] { this.dimensionTypeId };
                            // Second server request, this time asking for the default member
                            // labels.
                            cubeDetailRequest.options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels;
                            cubeDetailRequest.vcubeId = _cubeId;
                            getVCubeDetailsRequest gvcubedr = new getVCubeDetailsRequest();
                            gvcubedr.requestList = new VCubeDetailRequest[] { cubeDetailRequest };
                            gvcubedr.localeIdList = serverProvider.getLocaleids();
                            VCubeResponse[] dhds = ci.getVCubeDetails(gvcubedr);
                            DimHierDetails[] details = dhds[0].axes;
                            if (details[0].dfltMbrId == mid)
                            {
                                // We have the default member info
                                m = new MemberDTO();
                                m.code = details[0].dfltMbrCode;
                                m.description = details[0].dfltMbrDesc;
                                m.ID = mid;
                                m.name = details[0].dfltMbrName;
                            }
                            else
                            {
                                // Let the metadata cache provide the member information.
                                if (_metadataFetcher != null)
                                {
                                    m = new MemberDTO();
                                    m.ID = mid;
                                    m.setMetadataFetcher(_metadataFetcher);
                                }
                                else
                                {
                                    // Fetch all member labels of the hierarchy and pick the default member.
                                    cubeDetailRequest.options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_MemberIds | Constants.VCubeDetailRequestFlag_MemberCodes | Constants.VCubeDetailRequestFlag_MemberDescs | Constants.VCubeDetailRequestFlag_MemberNames;
                                    // Reuses the request objects with wider options. gvcubedr
                                    // already holds cubeDetailRequest, so the changed options are
                                    // what is sent.
                                    details = ci.getVCubeDetails(gvcubedr)[0].axes;
                                    // Linear search; m stays null when the id is missing from the
                                    // returned list.
                                    for (int index = 0; index < details[0].mbrIds.Length; index++)
                                    {
                                        if (details[0].mbrIds[index] == mid)
                                        {
                                            m = new MemberDTO();
                                            m.code = details[0].mbrCodes[index];
                                            m.description = details[0].mbrDescs[index];
                                            m.ID = mid;
                                            m.name = details[0].mbrNames[index];
                                        }
                                    }
                                }

                            }
                        }

                    }

                    s = MetaDataEntity.getDisplayString(m, displayMode);
                }
                catch (Exception exc)
                {
                    Global.TraceException(exc, string.Empty, Global.DebugMessageLevel.Error);
                }
            }

            return s;
        }

        /// <summary>
        /// Last member returned by getReadDefault, kept while the default id is unchanged.
        /// </summary>
        Member _mReadDefault = null;

        public virtual Member getReadDefault()
        {
            int mid = getReadDefaultMemberID();
            if (mid != 0)
            {
                // Looks the member up again only when nothing is cached or the default id changed.
                if (_mReadDefault == null || _mReadDefault.Id != mid)
                {
                    _mReadDefault = getMember(mid);
                }
                return _mReadDefault;
            }

            return null;
        }

        /// <summary>
        /// Correctly check for and return a default member ID.
        /// </summary>
        private int getCorrectWriteDefaultMemberID()
        {
            // Mirrors the read resolution. It verifies the stored write default once, then reuses
            // a cached fallback, then uses the read default when it resolves, then the first
            // server member among the top-level members. The fallback is cached until
            // setDefaultWriteMemberId resets it.
            if (_checkStateWriteMemberId == DefaultMemberCheckState.NotChecked)
            {
                fetch(HierarchyMemberFetchScope.Member, _defaultWriteMemberId);

                if (getMember(_defaultWriteMemberId) == null)
                {
                    // Bad write default; cache the fact that it is bad
                    _checkStateWriteMemberId = DefaultMemberCheckState.NotFound; // bad default
                }
                else
                {
                    _checkStateWriteMemberId = DefaultMemberCheckState.Found;
                }
            }

            if (_checkStateWriteMemberId == DefaultMemberCheckState.Found)
            {
                return _defaultWriteMemberId;
            }

            if (_fallbackWriteMemberId != 0)
            {
                return _fallbackWriteMemberId;
            }

            // Unable to find the default member - fall back to the default read member - if found
            // cache it so this only needs to be done once!
            if (_checkStateReadMemberId == DefaultMemberCheckState.NotChecked)
            {
                getCorrectReadDefaultMemberID();
            }

            if (_defaultReadMemberId != 0 && getMember(_defaultReadMemberId) != null)
            {
                // Use the default read as a default write (instead of an arbitrary member)
                _fallbackWriteMemberId = _defaultReadMemberId;
            }
            else
            {
                // Use the first server member.
                Member[] ms = getMembers(false, false);
                // As in the read fallback, index 0 is used when no top-level member is a server
                // member.
                int fallbackWriteDefaultIndex = 0;
                for (int index = 0; index < ms.Length; index++)
                {
                    if (ms[index].isServer())
                    {
                        fallbackWriteDefaultIndex = index;
                        break;
                    }
                }
                _fallbackWriteMemberId = ms[fallbackWriteDefaultIndex].Id;
            }

            return _fallbackWriteMemberId;
        }
        /// <summary>
        /// Resolves the write default in this order: client hierarchies as in
        /// getReadDefaultMemberID; for role 14, the member for
        /// Constants.AdjustmentType_Default_Write_Member, or 0 when it does not resolve; for
        /// currency hierarchies, the writeback currency; then the target member; then
        /// getCorrectWriteDefaultMemberID. Unlike the read path, the currency case does not check
        /// the cube, and no default id is requested from the cube details.
        /// </summary>
        public int getWriteDefaultMemberID()
        {
            if (!isServer())
            {
                if (type == HierarchyType.ClientTest)
                {
                    // This is in place just for the client test Hierarchy.
                    return 1;
                }
                else
                {
                    // Processes on client hierarchies need to NOT call getWriteDefaultMemberID.
                    Global.DebugMessage("Invalid type calling getWriteDefaultMemberID, Type: " + type, Global.DebugMessageLevel.Info);
                    Global.DebugMessage(new System.Diagnostics.StackTrace().ToString(), Global.DebugMessageLevel.Info);
                    return 0;
                }
            }

            if (dimensionTypeRole == 14)
            {
                Member vm = getMember(Constants.AdjustmentType_Default_Write_Member);
                if (vm == null)
                    return 0;

                return vm.Id;
            }

            if (dimensionTypeRole == Constants.DimTypeRole_Currency && serverProvider != null)
            {
                TargetProviderInterface tpiCurrency = serverProvider.getTPI();
                if (tpiCurrency != null)
                {
                    int workCurrency = tpiCurrency.getWritebackCurrency();
                    if (workCurrency != 0
                        && getMember(workCurrency) != null)
                    {
                        // TPI sets up writeback currency for the currency dimension.
                        return workCurrency;
                    }
                }
            }

            TargetHierarchyInformation tphti = getTargetHierarchyInformation();
            if (tphti != null)
            {
                if (tphti.targetMember != -1)
                {
                    Member m = getMember(tphti.targetMember);
                    if (m != null)
                    {
                        return m.Id;
                    }
                }
            }

            return getCorrectWriteDefaultMemberID();
        }

        /// <summary>
        /// Like getReadDefaultString but with fewer sources: the loaded member's DTO, a
        /// fetcher-backed DTO, or a full member label fetch searched linearly. Returns null when
        /// the id is 0 or on an exception.
        /// </summary>
        public string getWriteDefaultString(MetaDataEntity.DisplayMode displayMode)
        {
            String s = null;

            int mid = getWriteDefaultMemberID();
            if (mid != 0)
            {
                try
                {
                    ODCSWebServiceInterface ci = serverProvider.getMetaData();

                    MemberDTO m = null;
                    Member mFromHierarchy = null;
                    // A member loaded by the last rebuild already carries its DTO.
                    _dictMemberByMid.TryGetValue(mid, out mFromHierarchy);
                    if (mFromHierarchy != null)
                    {
                        m = (MemberDTO)mFromHierarchy.DTO;
                    }
                    else
                    {
                        if (_cubeId == -1)
                        {
                            // If you get to this point, note that the function getCorrectDefaultMemberID
                            // will probably return wrong defaults.
                            MessageBox.Show("NO CUBEID PRIOR TO GETTING DEFAULT WRITE MEMBER INFO!");
                        }

                        // Let the metadata cache provide the member information if there is one.
                        if (_metadataFetcher != null)
                        {
                            m = new MemberDTO();
                            m.ID = mid;
                            m.setMetadataFetcher(_metadataFetcher);
                        }
                        else
                        {
                            // Only without a fetcher: fetches every member's labels for this
                            // dimension type in this cube and picks the matching id.
                            VCubeDetailRequest cubeDetailRequest = new VCubeDetailRequest();
                            cubeDetailRequest.dimTypeIds = new int[] { this.dimensionTypeId };
                            cubeDetailRequest.options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_MemberIds | Constants.VCubeDetailRequestFlag_MemberCodes | Constants.VCubeDetailRequestFlag_MemberDescs | Constants.VCubeDetailRequestFlag_MemberNames;
                            cubeDetailRequest.vcubeId = _cubeId;
                            getVCubeDetailsRequest gvcubedr = new getVCubeDetailsRequest();
                            gvcubedr.requestList = new VCubeDetailRequest[] { cubeDetailRequest };
                            gvcubedr.localeIdList = serverProvider.getLocaleids();
                            DimHierDetails[] details = ci.getVCubeDetails(gvcubedr)[0].axes;
                            for (int index = 0; index < details[0].mbrIds.Length; index++)
                            {
                                if (details[0].mbrIds[index] == mid)
                                {
                                    m = new MemberDTO();
                                    m.code = details[0].mbrCodes[index];
                                    m.description = details[0].mbrDescs[index];
                                    m.ID = mid;
                                    m.name = details[0].mbrNames[index];
                                }
                            }
                        }
                    }

                    s = MetaDataEntity.getDisplayString(m, displayMode);
                }
                catch (Exception exc)
                {
                    Global.TraceException(exc, string.Empty, Global.DebugMessageLevel.Error);
                }
            }

            return s;
        }

        /// <summary>
        /// Unlike getReadDefault there is no cache; each call resolves the id and looks the member
        /// up.
        /// </summary>
        public virtual Member getWriteDefault()
        {
            int mid = getWriteDefaultMemberID();
            if (mid != 0)
            {
                return getMember(mid);
            }

            return null;
        }

        #region Type Flags

        /// <summary>
        /// The type property is protected; these accessors expose it to other classes.
        /// </summary>
        public HierarchyType getHierarchyType()
        {
            return type;
        }

        public void setHierarchyType(HierarchyType hType)
        {
            type = hType;
        }

        /// <summary>
        /// Return TRUE if this is a true server side Hierarchy
        /// </summary>
        /// <returns></returns>
        public bool isServer()
        {
            // Only HierarchyType.Server counts. Every client type returns false, which the default
            // and user-readable getters use to refuse work.
            if (HierarchyType.Server == type)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Return TRUE if this Hierarchy is a Filter
        /// </summary>
        /// <returns></returns>
        public bool isFilter()
        {
            // Member property and client summary hierarchies count as filters.
            if (type == HierarchyType.MemberProperty)
            {
                return true;
            }

            if (type == HierarchyType.ClientSummary)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Is this a member property Hierarchy?
        /// </summary>
        public bool isMemberProperty()
        {
            if (type == HierarchyType.MemberProperty)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Member property hierarchies and the analysis, currency and frequency roles count as
        /// flat.
        /// </summary>
        public bool isFlatDimensionType()
        {
            if (this.isMemberProperty())
            {
                return true;
            }

            if (this.dimensionTypeRole == Constants.DimTypeRole_Analysis
                || this.dimensionTypeRole == Constants.DimTypeRole_Currency
                || this.dimensionTypeRole == Constants.DimTypeRole_Frequency)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Role 14 and the time role. The rebuild adds no virtual children for these.
        /// </summary>
        public bool isNonVirtualChildDimensionType()
        {
            if (this.dimensionTypeRole == 14
                || this.dimensionTypeRole == Constants.DimTypeRole_Time)
            {
                return true;
            }

            return false;
        }

        #endregion Type Flags

        #region Gets/Sets

        // All members of the specified member's parent (excludes self)
        public Member[] getSiblings(Member m)
        {
            // Excludes the member itself.
            return getSiblings(m, false);
        }
        // All members of the specified member's parent
        public Member[] getSiblings(Member m, bool includeRequester)
        {
            // Siblings are the stored children of the parent, in stored order, so a top-level
            // member gets the other top-level members. A member with no recorded parent gets an
            // empty array and a warning. With includeRequester, the passed instance is added in
            // its own position instead of a looked-up copy. Ids that do not resolve are skipped.
            int pmid = getParent(m.Id);
            if (pmid == -1)
            {
                Global.DebugMessage("Hierarchy::getSiblings failed to fetch parent Member.", Global.DebugMessageLevel.Warn);
                return new Member[] { };
            }

            List<int> children = getChildren(pmid);
            if (children != null)
            {
                List<Member> siblings = new List<Member>(children.Count);
                foreach (int mid in children)
                {
                    if (mid == m.Id)
                    {
                        if (includeRequester)
                        {
                            siblings.Add(m);
                        }
                        continue;
                    }

                    Member sibling = getMember(mid);
                    if (sibling != null)
                    {
                        siblings.Add(sibling);
                    }
                }

                return siblings.ToArray();
            }

            Global.DebugMessage("Hierarchy::getSiblings failed to fetch children Members.",
                Global.DebugMessageLevel.Warn);
            return new Member[] { };
        }
        /// <summary>
        /// Return TRUE if this Member is a parent of this Member or the parent of any 
        /// Member in the caterpillar of ancestors for this Member
        /// </summary>
        public bool isAncestor(Member parent, Member ancestor)
        {
            // Returns true when the first argument is found among the ancestors of the second. It
            // walks up from the second argument and compares each parent with the first using ==.
            // Example: for C under B under A, isAncestor(A, C) is true and isAncestor(C, A) is
            // false.
            while (ancestor != null)
            {
                if (getParent(ancestor) == parent)
                {
                    return true;
                }
                ancestor = getParent(ancestor);
            }

            return false;
        }
        /// <summary>
        /// Return True if the Member set (array) has Members who are ancestors of one
        /// and the other within the list
        /// </summary>
        public bool hasAncestorRelations(Member[] ms)
        {
            // True when any member in ms has another member of ms somewhere above it. Each parent
            // walk stops at the first id of 0 or less. A duplicate member in ms makes Add throw.
            // Example: [C, A] with C under B under A gives true; two top-level members give false.
            if (ms == null || ms.Length <= 0)
            {
                return false;
            }

            Dictionary<int, bool> memberHash = new Dictionary<int, bool>(ms.Length);
            foreach (Member m in ms)
            {
                memberHash.Add(m.Id, true);
            }

            foreach (Member m in ms)
            {
                int pmid = getParent(m.Id);
                while (pmid > 0)
                {
                    if (memberHash.ContainsKey(pmid))
                    {
                        return true;
                    }
                    pmid = getParent(pmid);
                }
            }
            return false;
        }

        /// <summary>
        /// Return the ancestors to which all Members have a relationship to
        /// </summary>
        public Member[] getCommonAncestors(Member[] memberSet)
        {
            // Returns the ancestors shared by every member, nearest first, or null when there are
            // none. The first member's ancestor list is cut for each further member at the first
            // of that member's ancestors found in the list, dropping the entries below that point.
            // Example: for C under B under A and D under A, [B, A] is cut at A to [A]. A top-level
            // first member leaves the list empty.
            if (memberSet == null || memberSet.Length <= 0)
            {
                return null;
            }

            ArrayList ancestorsAL = new ArrayList();
            // Add ancestors of the first member
            Member pm = getParent(memberSet[0]);
            while (pm != null)
            {
                ancestorsAL.Add(pm);
                pm = getParent(pm);
            }

            // For each of the remaining members...
            for (int index = 1; index < memberSet.Length; index++)
            {
                // Drop the ancestors below the first ancestor of this member which is part of
                // the collected ancestral caterpillar...
                pm = getParent(memberSet[index]);
                while (pm != null)
                {
                    if (ancestorsAL.Contains(pm))
                    {
                        ancestorsAL.RemoveRange(0, ancestorsAL.IndexOf(pm));
                        break;
                    }
                    pm = getParent(pm);
                }
                // failure means that there is no common ancestor...
                if (pm == null)
                {
                    ancestorsAL.Clear();
                    break;
                }
            }
            if (ancestorsAL.Count == 0)
            {
                return null;
            }

            return (Member[])ancestorsAL.ToArray(typeof(Member));
        }

        /// <summary>
        /// Depth-first search from m at level, collecting members that sit exactly at targetLevel;
        /// levels below that are not visited.
        /// </summary>
        private void getMembersOfSameLevel(Member m, ArrayList msLevelAL, int level, int targetLevel)
        {
            if (level == targetLevel)
            {
                msLevelAL.Add(m);
            }
            if (level >= targetLevel) { return; }

            Member[] members = getMembers(m, false, false);
            if (members != null && members.Length > 0)
            {
                for (int index = 0; index < members.Length; index++)
                {
                    getMembersOfSameLevel(members[index], msLevelAL, level + 1, targetLevel);
                }
            }
        }
        /// <summary>
        /// Levels count from 1 for top-level members, so C under B under A is level 3. The result
        /// holds every member at that level across the hierarchy, m included, gathered one
        /// top-level member at a time. Level 1 returns the top-level list directly.
        /// </summary>
        public Member[] getMembersOfSameLevel(Member m)
        {
            int level = 1;
            Member pm = getParent(m);
            while (pm != null)
            {
                ++level;
                pm = getParent(pm);
            }

            Member[] ms = getMembers(false, false);
            if (level == 1)
            {
                return ms;
            }

            ArrayList msLevelAL = new ArrayList();
            for (int index = 0; index < ms.Length; index++)
            {
                getMembersOfSameLevel(ms[index], msLevelAL, 1, level);
            }

            return (Member[])msLevelAL.ToArray(typeof(Member));
        }
        #endregion Gets/Sets


        /// <summary>
        /// Returns the id already assigned to this client member code. Otherwise it assigns a new
        /// positive id that is unused here and, when checkHierarchy is given, unknown to that
        /// hierarchy too.
        /// </summary>
        public virtual int getDynamicClientMemberId(string clientMemberCode, Hierarchy checkHierarchy)
        {
            return getDynamicClientMemberIdEx(clientMemberCode, checkHierarchy);
        }

        /// <summary>
        /// Same, without checking a second hierarchy.
        /// </summary>
        public virtual int getDynamicClientMemberId(string clientMemberCode)
        {
            return getDynamicClientMemberIdEx(clientMemberCode, null);
        }

        /// <summary>
        /// The search starts at a random id below Int32.MaxValue and counts down to 1. It skips ids
        /// already handed out, ids of loaded members, and ids that checkHierarchy resolves (which
        /// may fetch). Example: start 500, with 500 loaded and 499 free, assigns 499 and maps the
        /// code to it. Returns 0 when every id tried is taken or the random start is 0. Later calls
        /// for the same code return the stored id.
        /// </summary>
        private int getDynamicClientMemberIdEx(string clientMemberCode, Hierarchy checkHierarchy)
        {
            if (_dictAllocatedClientMemberIds == null || _dictClientMemberIdsByCode == null)
            {
                return 0;
            }

            int storedClientMemberId;
            if (_dictClientMemberIdsByCode.TryGetValue(clientMemberCode, out storedClientMemberId))
            {
                return storedClientMemberId;
            }

            // Don't reserve the negative number as we actually may use -Mid for virtual children...
            Random randomNumberGenerator = new Random();
            int potentialMemberId = randomNumberGenerator.Next(Int32.MaxValue);
            for (; potentialMemberId > 0; potentialMemberId--)
            {
                if (_dictAllocatedClientMemberIds.ContainsKey(potentialMemberId))
                {
                    continue;
                }

                if (!isMemberIdAvailable(potentialMemberId))
                {
                    continue;
                }

                if (checkHierarchy != null
                    && checkHierarchy.getMember(potentialMemberId) != null)
                {
                    continue;
                }

                _dictClientMemberIdsByCode.Add(clientMemberCode, potentialMemberId);
                _dictAllocatedClientMemberIds.Add(potentialMemberId, true);
                return potentialMemberId;
            }

            Global.DebugMessage("getDynamicClientMemberId is returning a 0 -- no member ids available!!!",
                Global.DebugMessageLevel.Info);
            return 0;
        }

        /// <summary>
        /// Only members already loaded count as taken; ids on the server that were never fetched
        /// are not seen here.
        /// </summary>
        private bool isMemberIdAvailable(int memberId)
        {
            if (_dictMemberByMid.ContainsKey(memberId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reverse lookup by linear scan of the code map; null when the id was not handed out here.
        /// </summary>
        public virtual string getDynamicClientMemberCode(int clientMemberId)
        {
            if (_dictAllocatedClientMemberIds == null || _dictAllocatedClientMemberIds.Count <= 0)
            {
                return null;
            }

            if (_dictClientMemberIdsByCode == null || _dictClientMemberIdsByCode.Count <= 0)
            {
                return null;
            }

            if (!_dictAllocatedClientMemberIds.ContainsKey(clientMemberId))
            {
                return null;
            }

            foreach (string mc in _dictClientMemberIdsByCode.Keys)
            {
                if (_dictClientMemberIdsByCode[mc] == clientMemberId)
                {
                    return mc;
                }
            }

            return null;
        }
        /// <summary>
        /// getDimensionDisplayString relies on this order: when a mode yields nothing, it falls
        /// back to the previous value.
        /// </summary>
        public enum DimensionDisplayMode
        {
            DimensionCode,
            DimensionName,
            DimensionDescription,
            TypeCode,
            TypeName,
            TypeDescription,
            HierarchyCode,
            HierachyName,
            HierarchyDescription
        }
        /// <summary>
        /// Tries the requested mode and steps back through the enum while the result is null or
        /// empty. Example: HierachyName with an empty name falls back to HierarchyCode, and then to
        /// TypeDescription if that is empty too.
        /// </summary>
        public string getDimensionDisplayString(DimensionDisplayMode mode)
        {
            String s = null;

            while (s == null)
            {
                switch (mode)
                {
                    case DimensionDisplayMode.DimensionCode:
                        s = dimensionDTO.code;
                        break;
                    case DimensionDisplayMode.DimensionName:
                        s = dimensionDTO.name;
                        break;
                    case DimensionDisplayMode.DimensionDescription:
                        s = dimensionDTO.description;
                        break;
                    case DimensionDisplayMode.TypeCode:
                        s = dimensionTypeCode;
                        break;
                    case DimensionDisplayMode.TypeName:
                        s = dimensionTypeName;
                        break;
                    case DimensionDisplayMode.TypeDescription:
                        s = dimensionTypeDescription;
                        break;
                    case DimensionDisplayMode.HierarchyCode:
                        s = this.DTO.code;
                        break;
                    case DimensionDisplayMode.HierachyName:
                        s = this.DTO.name;
                        break;
                    default: // case DimensionDisplayMode.HierarchyDescription:
                        s = this.DTO.description;
                        break;
                }

                if (s != null && s.Length < 1) s = null;
                mode -= 1;
            }

            return s;
        }
        /// <summary>
        /// Wraps the dimension type fields in a temporary DTO so the shared display-string
        /// formatting applies.
        /// </summary>
        public string getDisplayStringDimType(MetaDataEntity.DisplayMode displayMode)
        {
            BaseEntityDTO bedto = new BaseEntityDTO();
            bedto.code = dimensionTypeCode;
            bedto.description = dimensionTypeDescription;
            bedto.ID = dimensionTypeId;
            bedto.name = dimensionTypeName;

            return MetaDataEntity.getDisplayString(bedto, displayMode);
        }

        #region Update/Resetter

        /// <summary>
        /// Inserts under the root.
        /// </summary>
        protected void insertMember(Member m, int index)
        {
            insertMember(m, 0, index);
        }

        /// <summary>
        /// Edits a copy of the parent's children and stores it back. An index beyond the list
        /// appends. A parent without a list gets a new one holding only m, and index is ignored.
        /// The member is also registered by id and code.
        /// </summary>
        protected void insertMember(Member m, int parentMid, int index)
        {
            if (m == null)
            {
                // Bad
                return;
            }

            List<int> children = getChildren(parentMid);
            if (children != null)
            {
                if (index > children.Count)
                {
                    children.Add(m.Id);
                }
                else
                {
                    children.Insert(index, m.Id);
                }
            }
            else
            {
                children = new List<int>();
                children.Add(m.Id);
            }

            setChildren(parentMid, children);
            updateMemberInformation(m);
        }
        /// <summary>
        /// A null list does nothing. Each member replaces any stored member with the same id or
        /// code.
        /// </summary>
        protected void updateMemberInformation(List<Member> members)
        {
            if (members == null)
            {
                return;
            }
            foreach (Member m in members)
            {
                updateMemberInformation(m);
            }
        }
        /// <summary>
        /// Overwrites by id. The code entry is written only when the member has a code, so the last
        /// member stored under a code wins.
        /// </summary>
        private void updateMemberInformation(Member member)
        {
            if (member == null)
            {
                return;
            }

            _dictMemberByMid[member.Id] = member;

            if (!member.hasCode)
            {
                return;
            }

            _dictMemberByCode[member.Code] = member;
        }
        /// <summary>
        /// Drops all links and members; the new internal workings start with only the root mapped
        /// to itself. Client id allocations, user-readable ids and defaults are kept.
        /// </summary>
        protected void resetHierarchy()
        {
            // Get rid of the old relationships and members
            _hierarchyInternalWorkings = new HierarchyInternalWorkings();
            _dictMemberByMid.Clear();
            _dictMemberByCode.Clear();
        }
        /// <summary>
        /// Places mNew next to or instead of mExisting in the parent's children. Returns false when
        /// either member is null, the parent is unknown, the parent has no children list, or
        /// mExisting is not in it. Example: with children [4, 7, 9] and 7 existing, insertAfter
        /// gives [4, 7, N, 9], insert before gives [4, N, 7, 9], and replace gives [4, N, 9].
        /// </summary>
        protected bool insertOrReplaceMember(Member mExisting, Member mNew, bool insertAfter,
            bool replace)
        {
            if (mExisting == null)
            {
                // Bad!  We can't replace something that doesn't exist...
                return false;
            }

            if (mNew == null)
            {
                // Bad, logic error...
                return false;
            }

            int pmid = getParent(mExisting.Id);
            if (pmid == -1)
            {
                return false;
            }

            List<int> children = getChildren(pmid);
            if (children == null)
            {
                return false;
            }

            int index = children.IndexOf(mExisting.Id);
            if (index == -1)
            {
                return false;
            }

            if (replace)
            {
                // Replace, put in the same spot...
                children[index] = mNew.Id;
            }
            else
            {
                // Insert! If insertAfter is true, make the index greater by one.
                int idxNew = index + (insertAfter ? 1 : 0);
                children.Insert(idxNew, mNew.Id);
            }

            // On replace, setChildren marks the old id disconnected (-2) because it is absent from
            // the new list. Its Member stays in the id dictionary.
            setChildren(pmid, children);
            updateMemberInformation(mNew);

            Member storedMember;
            // Repoints the code to mNew only when the code dictionary holds mExisting's code for a
            // different member.
            if (replace && _dictMemberByCode.TryGetValue(mExisting.Code, out storedMember) && storedMember != mNew)
            {
                _dictMemberByCode[mExisting.Code] = mNew;
            }

            return true;
        }
        /// <summary>
        /// True when the root has at least one loaded child.
        /// </summary>
        protected bool hasMembers()
        {
            return hasChildren(ROOT_MID);
        }

        #endregion Update/Resetter

        #region Fetching

        // the Id of all known members of this hierarchy
        public int[] getAllMemberIDs()
        {
            // Ids of the whole hierarchy in pre-order, virtual children included; the recursive
            // getMembers fetches all descendants first. Null when there are none.
            Member[] ms = getMembers(true, false);
            if (ms == null || ms.Length <= 0)
            {
                return null;
            }

            int[] mids = new int[ms.Length];
            for (int index = 0; index < ms.Length; index++)
            {
                mids[index] = ms[index].Id;
            }
            return mids;
        }

        /// <summary>
        /// Builds option bits from the display mode: 4 for modes with a code; 64 for
        /// CodeAndDescription, Description and IdAndDescription; 32 for CodeAndName and Name.
        /// Example: CodeAndDescription gives 4 | 64 = 68 and CodeAndName gives 4 | 32 = 36. Any
        /// other mode gives 0.
        /// </summary>
        internal static int getMetadataFetchOptions(DisplayMode displayMode)
        {
            int metadataFetchOptions = 0;
            switch (displayMode)
            {
                case MetaDataEntity.DisplayMode.Code:
                case MetaDataEntity.DisplayMode.CodeAndDescription:
                case MetaDataEntity.DisplayMode.CodeAndName:
                    metadataFetchOptions |= 4;
                    break;
                default:
                    break;
            }
            if (displayMode == MetaDataEntity.DisplayMode.CodeAndDescription
                || displayMode == MetaDataEntity.DisplayMode.Description
                || displayMode == MetaDataEntity.DisplayMode.IdAndDescription)
            {
                metadataFetchOptions |= 64;
            }
            if (displayMode == MetaDataEntity.DisplayMode.CodeAndName
                || displayMode == MetaDataEntity.DisplayMode.Name)
            {
                metadataFetchOptions |= 32;
            }

            return metadataFetchOptions;
        }

        /// <summary>
        /// One request for the whole hierarchy, with the bits for this display mode.
        /// </summary>
        public void fetchAllMemberStrings(MetaDataEntity.DisplayMode displayMode)
        {
            int metadataFetchOptions = getMetadataFetchOptions(displayMode);

            FetchRequest fr = new FetchRequest(ROOT_MID, HierarchyMemberFetchScope.All, metadataFetchOptions);

            fetch(new FetchRequest[] { fr });
        }

        public void fetchAllMemberStrings()
        {
            // 100 is 4 | 32 | 64, the union of every bit getMetadataFetchOptions can set.
            int metadataFetchOptions = 100;
            FetchRequest fr = new FetchRequest(ROOT_MID, HierarchyMemberFetchScope.All, metadataFetchOptions);

            fetch(new FetchRequest[] { fr });
        }

        /// <summary>
        /// Maps a rule to one fetch scope and to whether the member itself is included. Child rules
        /// give Children; descendant and rollup rules give Descendents; leaf-descendant rules give
        /// LeafDescendents; Exclude gives None. The Self variants set includeSelf, and unknown
        /// rules fall back to the member alone.
        /// </summary>
        private HierarchyMemberFetchScope getFetchScope(Constants.RuleType rule, out bool includeSelf)
        {
            HierarchyMemberFetchScope scope = HierarchyMemberFetchScope.Member;
            includeSelf = true;
            switch (rule)
            {
                case Constants.RuleType.Exclude:
                    scope = HierarchyMemberFetchScope.None;
                    includeSelf = false;
                    break;
                case Constants.RuleType.IncludeChildLeaves:
                case Constants.RuleType.IncludeChildRollups:
                case Constants.RuleType.IncludeChildren:
                    scope = HierarchyMemberFetchScope.Children;
                    includeSelf = false;
                    break;
                case Constants.RuleType.IncludeChildRollupsAndDescendentLeaves:
                case Constants.RuleType.IncludeDescendentRollups:
                case Constants.RuleType.IncludeDescendentRollupsAndChildLeaves:
                case Constants.RuleType.IncludeDescendents:
                    scope = HierarchyMemberFetchScope.Descendents;
                    includeSelf = false;
                    break;
                case Constants.RuleType.IncludeDescendentLeaves:
                    scope = HierarchyMemberFetchScope.LeafDescendents;
                    includeSelf = false;
                    break;
                case Constants.RuleType.IncludeSelf:
                    scope = HierarchyMemberFetchScope.Member;
                    includeSelf = true;
                    break;
                case Constants.RuleType.IncludeSelfAndChildLeaves:
                case Constants.RuleType.IncludeSelfAndChildRollups:
                case Constants.RuleType.IncludeSelfAndChildren:
                    scope = HierarchyMemberFetchScope.Children;
                    includeSelf = true;
                    break;
                case Constants.RuleType.IncludeSelfAndChildRollupsAndDescendentLeaves:
                case Constants.RuleType.IncludeSelfAndDescendentRollups:
                case Constants.RuleType.IncludeSelfAndDescendentRollupsAndChildLeaves:
                case Constants.RuleType.IncludeSelfAndDescendents:
                    scope = HierarchyMemberFetchScope.Descendents;
                    includeSelf = true;
                    break;
                case Constants.RuleType.IncludeSelfAndDescendentLeaves:
                    scope = HierarchyMemberFetchScope.LeafDescendents;
                    includeSelf = true;
                    break;
                default:
                    scope = HierarchyMemberFetchScope.Member;
                    includeSelf = true;
                    break;
            }

            return scope;
        }
        /// <summary>
        /// Turns a rule into fetch requests for mid. Self rules add a separate Member request, and
        /// rules that mix child rollups with descendant leaves need both Children and
        /// LeafDescendents. Example: IncludeSelfAndChildRollupsAndDescendentLeaves yields Member,
        /// Children and LeafDescendents. Exclude and unknown rules yield an empty list, and fetch
        /// then returns false without calling update.
        /// </summary>
        private List<FetchRequest> getFetchRequests(int mid, Constants.RuleType rule, int metadataFetchOptions)
        {
            List<FetchRequest> frs = new List<FetchRequest>();
            switch (rule)
            {
                case Constants.RuleType.IncludeChildLeaves:
                case Constants.RuleType.IncludeChildRollups:
                case Constants.RuleType.IncludeChildren:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Children, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeChildRollupsAndDescendentLeaves:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Children, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.LeafDescendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeDescendentLeaves:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.LeafDescendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeDescendentRollups:
                case Constants.RuleType.IncludeDescendentRollupsAndChildLeaves:
                case Constants.RuleType.IncludeDescendents:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Descendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeSelf:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Member, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeSelfAndChildLeaves:
                case Constants.RuleType.IncludeSelfAndChildRollups:
                case Constants.RuleType.IncludeSelfAndChildren:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Member, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Children, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeSelfAndChildRollupsAndDescendentLeaves:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Member, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Children, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.LeafDescendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeSelfAndDescendentLeaves:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Member, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.LeafDescendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.IncludeSelfAndDescendentRollups:
                case Constants.RuleType.IncludeSelfAndDescendentRollupsAndChildLeaves:
                case Constants.RuleType.IncludeSelfAndDescendents:
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Member, metadataFetchOptions));
                    frs.Add(new FetchRequest(mid, HierarchyMemberFetchScope.Descendents, metadataFetchOptions));
                    break;
                case Constants.RuleType.Exclude:
                default:
                    // Don't get anything - either unhandled rule, or Exclude...
                    break;
            }
            return frs;
        }


        /// <summary>
        /// One Member request for all ids with option value 100; null or empty input does nothing.
        /// </summary>
        public void fetchMemberStrings(int[] memberIds)
        {
            if (memberIds == null || memberIds.Length <= 0)
            {
                return;
            }

            int metadataFetchOptions = 100;

            FetchRequest fr = new FetchRequest(memberIds, HierarchyMemberFetchScope.Member, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        /// <summary>
        /// Fetches by rule for one member; the rule defaults to the member alone.
        /// </summary>
        public void fetchMemberStrings(int memberId, MetaDataEntity.DisplayMode displayMode, Constants.RuleType rule = Constants.RuleType.IncludeSelf
            )
        {
            int metadataFetchOptions = getMetadataFetchOptions(displayMode);

            List<FetchRequest> frs = getFetchRequests(memberId, rule, metadataFetchOptions);

            fetch(frs.ToArray());
        }
        /// <summary>
        /// Builds requests for each id with its rule (IncludeSelf when rules is null) and sends
        /// them all in one fetch call. Nothing is fetched when rules has a different length from
        /// memberIds.
        /// </summary>
        public void fetchMemberStrings(int[] memberIds, Constants.RuleType[] rules = null)
        {

            if (memberIds == null || memberIds.Length <= 0)
            {
                return;
            }

            if (rules != null && memberIds.Length != rules.Length)
            {
                return;
            }

            int metadataFetchOptions = 100;

            List<FetchRequest> frsL = new List<FetchRequest>();

            for (int index = 0; index < memberIds.Length; index++)
            {
                Constants.RuleType rule = Constants.RuleType.IncludeSelf;
                if (rules != null)
                {
                    rule = rules[index];
                }

                frsL.AddRange(getFetchRequests(memberIds[index], rule, metadataFetchOptions));
            }

            fetch(frsL.ToArray());
        }

        /// <summary>
        /// One Member request for all ids, with the bits for this display mode.
        /// </summary>
        public void fetchMemberStrings(int[] memberIds, MetaDataEntity.DisplayMode displayMode)
        {
            if (memberIds == null || memberIds.Length <= 0)
            {
                return;
            }

            int metadataFetchOptions = getMetadataFetchOptions(displayMode);

            FetchRequest fr = new FetchRequest(memberIds, HierarchyMemberFetchScope.Member, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        /// <summary>
        /// Children of mid, with bit 4 always set plus the display mode bits.
        /// </summary>
        public void fetchChildrenMemberStringsAndCodes(int mid, MetaDataEntity.DisplayMode displayMode)
        {
            int metadataFetchOptions = 4;
            metadataFetchOptions |= getMetadataFetchOptions(displayMode);

            FetchRequest fr = new FetchRequest(mid, HierarchyMemberFetchScope.Children, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        /// <summary>
        /// Same as the children variant, for the whole subtree below mid.
        /// </summary>
        public void fetchDescendentMemberStringsAndCodes(int mid, MetaDataEntity.DisplayMode displayMode)
        {
            int metadataFetchOptions = 4;
            metadataFetchOptions |= getMetadataFetchOptions(displayMode);

            FetchRequest fr = new FetchRequest(mid, HierarchyMemberFetchScope.Descendents, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        public void fetchAncestorCaterpillar(int mid, MetaDataEntity.DisplayMode displayMode)
        {
            int metadataFetchOptions = getMetadataFetchOptions(displayMode);

            FetchRequest fr = new FetchRequest(mid, HierarchyMemberFetchScope.AncestorCaterpillar, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        // Fetch the IDs and strings asked for...
        public void fetchMemberIdsNamesDescriptions(string[] memberCodes)
        {
            // 96 is 32 | 64, the bits getMetadataFetchOptions sets for the name and description
            // modes.
            int memberFlags = 96;
            FetchRequest fr = new FetchRequest(memberCodes, HierarchyMemberFetchScope.Member, memberFlags);

            fetch(new FetchRequest[] { fr });
        }

        /// <summary>
        /// Code-based request with the bits for this display mode.
        /// </summary>
        public void fetchMemberIdsAndStrings(string[] memberCodes, MetaDataEntity.DisplayMode displayMode)
        {
            int metadataFetchOptions = getMetadataFetchOptions(displayMode);
            FetchRequest fr = new FetchRequest(memberCodes, HierarchyMemberFetchScope.Member, metadataFetchOptions);
            fetch(new FetchRequest[] { fr });
        }

        #region Consolidated Base Class Fetch Methods

        /// <summary>
        /// A fetch request carries either ids or codes; fetch(FetchRequest[]) uses the ids when
        /// both are present.
        /// </summary>
        internal class FetchRequest
        {
            private int[] _mids;
            private string[] _mcodes;
            private int _metadataFetchOptions;
            public int[] mids => _mids;
            public string[] mcodes => _mcodes;
            private HierarchyMemberFetchScope _scope = HierarchyMemberFetchScope.None;
            public HierarchyMemberFetchScope scope => _scope;
            public int metadataFetchOptions => _metadataFetchOptions;

            public FetchRequest(int mid, HierarchyMemberFetchScope scope, int metadataFetchOptions) : this(new int[] { mid }, scope, metadataFetchOptions)
            {
            }

            public FetchRequest(int[] mids, HierarchyMemberFetchScope scope, int metadataFetchOptions)
            {
                _mids = mids;
                _scope = scope;
                _metadataFetchOptions = metadataFetchOptions;
            }

            public FetchRequest(string mcode, HierarchyMemberFetchScope scope, int metadataFetchOptions) : this(new string[] { mcode }, scope, metadataFetchOptions)
            {
            }

            public FetchRequest(string[] mcodes, HierarchyMemberFetchScope scope, int metadataFetchOptions)
            {
                _mcodes = mcodes;
                _scope = scope;
                _metadataFetchOptions = metadataFetchOptions;
            }
        }

        /// <summary>
        /// Result of verifying a default member id. NotChecked triggers a fetch and lookup on next
        /// use.
        /// </summary>
        private enum DefaultMemberCheckState
        {
            NotChecked = 0,
            Found = 1,
            NotFound = 2
        }

        /// <summary>
        /// Which part of the hierarchy around a member a fetch targets. The private fetch maps each
        /// value to a fetcher call; None maps to no call.
        /// </summary>
        internal enum HierarchyMemberFetchScope
        {
            All,
            TopLevelMembers,
            Member,
            Siblings,
            Children,
            Descendents,
            Parent,
            Ancestors,
            LeafDescendents,
            ChildrenAndGrandChildren,
            None,
            AncestorCaterpillar
        };

        /// <summary>
        /// Only Server hierarchies resolve defaults and user-readable ids; ClientTest returns 1
        /// from the default getters.
        /// </summary>
        public enum HierarchyType
        {
            Server,

            MemberProperty,

            ClientTest,

            ClientSummary,

            ClientAttribute
        };


        #endregion Consolidated Base Class Fetch Methods
        #endregion Fetching

        # region Support for legacy methods

        /// <summary>
        /// Runs each request in turn and returns true once a fetcher exists, whether or not
        /// anything was fetched. Id requests go through the private fetch. Code requests go
        /// straight to the fetcher and do not call update.
        /// </summary>
        internal virtual bool fetch(FetchRequest[] fetchRequests)
        {
            if (fetchRequests == null || fetchRequests.Length <= 0)
            {
                return false;
            }

            // Only a hierarchy with a metadata fetcher can fetch.
            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return false;
            }

            foreach (FetchRequest fr in fetchRequests)
            {
                // The first id is the anchor for single-member scopes; only the Member scope uses
                // the full array.
                if (fr.mids != null && fr.mids.Length > 0)
                {
                    fetch(fr.scope, fr.mids[0], fr.mids, fr.metadataFetchOptions);
                }
                else if (fr.mcodes != null && fr.mcodes.Length > 0)
                {
                    fetchMemberIdsAndStrings(fr.mcodes, fr.metadataFetchOptions);
                }
            }

            return true;
        }

        /// <summary>
        /// Hands the codes to the fetcher; empty input or no fetcher does nothing.
        /// </summary>
        private void fetchMemberIdsAndStrings(string[] memberCodes, int metadataFetchOptions)
        {
            if (memberCodes == null || memberCodes.Length <= 0)
            {
                return;
            }

            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return;
            }

            mf.fetchMembers(memberCodes, metadataFetchOptions);
        }

        /// <summary>
        /// Fetch the children, parents, ancestors, whatever for the Hierarchy
        /// </summary>
        private void fetch(HierarchyMemberFetchScope fetchScope, int mid)
        {
            // Default option value 2 for navigation fetches.
            int metadataFetchOptions = 2;
            fetch(fetchScope, mid, null, metadataFetchOptions);
        }

        /// <summary>
        /// Forwards a fetch to the fetcher, then always calls update, even without a fetcher.
        /// Member-targeted scopes skip virtual ids and ids handed out to client members. Example: a
        /// Member scope over [a, c], where a is an ordinary server id and c was handed out by
        /// getDynamicClientMemberId, fetches [a] alone; if nothing is left, no fetch happens.
        /// </summary>
        private void fetch(HierarchyMemberFetchScope fetchScope, int mid, int[] mids, int metadataFetchOptions)
        {
            MetadataFetcher mf = _metadataFetcher;
            if (mf != null)
            {
                bool executeFetch = false;
                List<int> midsCopy = null;

                switch (fetchScope)
                {
                    case HierarchyMemberFetchScope.Parent:
                    case HierarchyMemberFetchScope.Children:
                    case HierarchyMemberFetchScope.Member:
                    case HierarchyMemberFetchScope.Descendents:
                    case HierarchyMemberFetchScope.Siblings:
                    case HierarchyMemberFetchScope.LeafDescendents:
                    case HierarchyMemberFetchScope.AncestorCaterpillar:
                    case HierarchyMemberFetchScope.Ancestors:
                    case HierarchyMemberFetchScope.ChildrenAndGrandChildren:
                        {
                            // A Member scope with an id array filters each id; every other case
                            // checks the anchor id alone.
                            if (fetchScope == HierarchyMemberFetchScope.Member
                                && mids != null && mids.Length > 0)
                            {
                                List<int> midsL = new List<int>(mids);
                                midsCopy = new List<int>(midsL.Count);
                                foreach (int mid2 in midsL)
                                {
                                    if (Member.isVirtual(mid2))
                                    {
                                        continue;
                                    }
                                    if (_dictAllocatedClientMemberIds != null
                                        && _dictAllocatedClientMemberIds.ContainsKey(mid2))
                                    {
                                        // We've allocated this member on the client, the server doesn't know it.
                                        continue;
                                    }
                                    midsCopy.Add(mid2);
                                }
                                if (midsCopy.Count > 0)
                                {
                                    // There is something left to fetch.
                                    executeFetch = true;
                                }
                            }
                            else
                            {
                                // A single virtual or client-allocated anchor cancels the whole
                                // request.
                                if (Member.isVirtual(mid))
                                {
                                    break;
                                }
                                if (_dictAllocatedClientMemberIds != null
                                    && _dictAllocatedClientMemberIds.ContainsKey(mid))
                                {
                                    // We've allocated this member on the client, the server doesn't know it.
                                    break;
                                }

                                executeFetch = true;
                            }

                            break;
                        }
                    // All, TopLevelMembers and None are not anchored on a member, so they always
                    // pass the filter.
                    default:
                        {
                            executeFetch = true;
                            break;
                        }
                }

                if (executeFetch)
                {
                    switch (fetchScope)
                    {
                        case HierarchyMemberFetchScope.All:
                            {
                                mf.fetchAll(metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.AncestorCaterpillar:
                            {
                                mf.fetchAncestorCaterpillar(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.Ancestors:
                            {
                                mf.fetchAncestors(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.Children:
                            {
                                mf.fetchChildren(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.ChildrenAndGrandChildren:
                            {
                                mf.fetchChildrenAndGrandchildren(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.Descendents:
                            {
                                mf.fetchDescendents(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.LeafDescendents:
                            {
                                mf.fetchLeafDescendents(mid, metadataFetchOptions);
                                break;
                            }
                        // A request built through FetchRequest always carries an array and ends in
                        // fetchMembers, even for one id. fetchMember is reached only from the
                        // two-argument fetch, which passes no array.
                        case HierarchyMemberFetchScope.Member:
                            {
                                if (midsCopy != null && midsCopy.Count > 0)
                                {
                                    mf.fetchMembers(midsCopy.ToArray(), metadataFetchOptions);
                                }
                                else
                                {
                                    mf.fetchMember(mid, metadataFetchOptions);
                                }
                                break;
                            }
                        case HierarchyMemberFetchScope.Parent:
                            {
                                mf.fetchParent(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.Siblings:
                            {
                                mf.fetchSiblings(mid, metadataFetchOptions);
                                break;
                            }
                        case HierarchyMemberFetchScope.TopLevelMembers:
                            {
                                mf.fetchTopLevelMembers(metadataFetchOptions);
                                break;
                            }
                        default:
                            break;
                    }

                }
            }

            // May rebuild the whole hierarchy when the fetch flagged new relationships.
            update();
        }

        #endregion Support for legacy methods

        #region Hierarchy Member Properties

        /// <summary>
        /// Null without a fetcher.
        /// </summary>
        public virtual PropertyDetails[] getMemberProperties()
        {
            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return null;
            }

            return mf.getMemberProperties();
        }

        public bool hasMemberProperties()
        {
            PropertyDetails[] pds = getMemberProperties();
            if (pds != null && pds.Length > 0)
            {
                return true;
            }

            return false;
        }

        internal void cacheMemberPropertyCall(HierarchyMemberPropertyRequest request,
            HierarchyMemberPropertyResponse response)
        {
            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return;
            }

            mf.cacheMemberPropertyCall(request, response);
        }

        /// <summary>
        /// Returns the distinct values of a property from the fetcher. With localeDependent set,
        /// they pass through PropertyFilterRule.getLocaleDependentStrings for the property type.
        /// Null for null details or no fetcher.
        /// </summary>
        public virtual string[] getUniqueMemberPropertyValues(PropertyDetails propertyDetails,
            bool localeDependent = false)
        {
            if (propertyDetails == null)
            {
                return null;
            }

            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return null;
            }

            String[] propValuesAl = mf.getUniqueMemberPropertyValues(propertyDetails);
            if (!localeDependent)
            {
                return propValuesAl;
            }

            // Translate the property values into the client locale.
            return PropertyFilterRule.getLocaleDependentStrings(propValuesAl, (Constants.PropertyTypes)propertyDetails.type);
        }

        /// <summary>
        /// Return the memberId -> Member property value mapping for the given property detail memberIds
        /// This will use the metadata cache or call the service as needed
        /// Empty memberIds yields all member --> property value mappings
        /// </summary>
        /// <param name="propertyDetails"></param>
        /// <param name="memberIds"></param>
        /// <param name="localeDependent"></param>
        /// <returns></returns>
        public virtual Dictionary<int, string> getMemberPropertyValues(PropertyDetails propertyDetails,
            int[] memberIds = null, bool localeDependent = false)
        {
            // Null details or no fetcher give null.
            if (propertyDetails == null)
            {
                return null;
            }

            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return null;
            }

            int[] memIds = memberIds;
            if (memIds == null || memIds.Length == 0)
            {
                // With no ids given, takes every member id from a recursive walk of the whole
                // hierarchy with exclusion value 1.
                memIds = Enumerable.Select(getMembers(true, false, 1L), m => m.Id).ToArray();
            }

            Dictionary<Int32, String> memberPropertyResults = mf.getMemberPropertyValues(propertyDetails, memIds);
            if (!localeDependent)
            {
                return memberPropertyResults;
            }

            // Locale translation converts one value at a time and keeps the member ids.
            Dictionary<Int32, String> retDict = new Dictionary<Int32, String>(memberPropertyResults.Count);
            foreach (int memberId in memberPropertyResults.Keys)
            {
                String[] s2 = { memberPropertyResults[memberId] };
                retDict.Add(memberId, PropertyFilterRule.getLocaleDependentStrings(s2, (Constants.PropertyTypes)propertyDetails.type)[0]);
            }
            return retDict;
        }

        #endregion Hierarchy Member Properties

        /// <summary>
        /// True when the code is already in the code dictionary; otherwise returns what the fetcher
        /// reports. False for null or empty codes, or when there is no fetcher.
        /// </summary>
        public virtual bool hasFetchedMemberId(string memberCode)
        {
            if (memberCode == null || memberCode.Length <= 0)
            {
                return false;
            }

            if (_dictMemberByCode.ContainsKey(memberCode))
            {
                return true;
            }

            MetadataFetcher mf = getMetadataFetcher();
            if (mf == null)
            {
                return false;
            }

            return mf.hasFetchedMemberId(memberCode);
        }

        /// <summary>
        /// Collects the distinct ancestors of the given members, each once, and can sort them by a
        /// relative depth value. A member appears only when it is an ancestor of another listed
        /// member. A walk that meets -1 or -2 discards that member's new ancestors, and a walk that
        /// meets an already collected parent stops there.
        /// </summary>
        public List<int> getParentSet(List<int> mids, bool orderByIncreasingDepth = false)
        {
            if (Extensions.isNullOrEmpty(mids))
            {
                return new List<int>();
            }

            // Parent member id -> depth counted from the first parent found for it.
            Dictionary<int, int> collectionSet = new Dictionary<int, int>();

            // Example: M1 under P1 under top-level P2 gives P1 = 0 and P2 = 1. M2 under Q1 under
            // P1 then joins at P1 (value 0) and gives Q1 = -1. Ascending order is Q1, P1, P2, so
            // deeper parents on a shared line sort first.
            for (int index = 0; index < mids.Count; index++)
            {
                // Walk up the direct line from the member to root, 
                int mid = mids[index];
                int pmid = getParent(mid);
                int pidx = -1;
                List<int> tmpPmidL = new List<int>();
                while (pmid != ROOT_MID)
                {
                    if (pmid == Hierarchy.DISCONNECTED_PARENT_MID || pmid == Hierarchy.NOT_FOUND_PARENT_MID)
                    {
                        tmpPmidL.Clear(); // Stop, we've hit bad data of some sort or another
                        break;
                    }

                    // This parent is already part of the set, so are all of its ancestors.
                    if (collectionSet.TryGetValue(pmid, out pidx))
                    {
                        break;
                    }
                    tmpPmidL.Add(pmid);
                    pmid = getParent(pmid);
                }

                // Values along a line rise by one per level upward, and a line reaching the root
                // starts at 0 for the nearest parent.
                if (tmpPmidL.Count > 0)
                {
                    // A line that joins a collected parent is numbered below that parent's value.
                    pidx = (pmid != ROOT_MID) ? pidx - tmpPmidL.Count - 1 : -1;
                    foreach (int tmpPmid in tmpPmidL)
                    {
                        pidx += 1;
                        collectionSet.Add(tmpPmid, pidx);
                    }
                }
            }

            // Without sorting, ids come back in dictionary enumeration order.
            if (orderByIncreasingDepth)
            {
                return (from kvp in collectionSet orderby kvp.Value ascending select kvp.Key).ToList();
            }

            return new List<int>(collectionSet.Keys);
        }

        /// <summary>
        /// Parent and children maps for one build of the hierarchy; only setChildren writes links.
        /// </summary>
        private class HierarchyInternalWorkings
        {
            /// <summary>
            /// Child id to parent id, seeded with root 0 mapped to itself. -2 marks a child removed
            /// from its parent's list.
            /// </summary>
            private Dictionary<int, int> _dictParentMidByMid;
            /// <summary>
            /// Parent id to its stored children list, which is the same list object setChildren
            /// received.
            /// </summary>
            private Dictionary<int, List<int>> _dictChildrenMidsByMid;
            private Dictionary<int, List<int>> _dictChildrenOrderByMid;
            private Dictionary<int, int> _dictChildrenCountByMid;
            public HierarchyInternalWorkings()
            {
                _dictParentMidByMid = new Dictionary<int, int>();
                _dictParentMidByMid.Add(ROOT_MID, ROOT_MID);
                _dictChildrenMidsByMid = new Dictionary<int, List<int>>();
                _dictChildrenOrderByMid = new Dictionary<int, List<int>>();
                _dictChildrenCountByMid = new Dictionary<int, int>();
            }

            /// <summary>
            /// -1 for an id never linked to a parent.
            /// </summary>
            public int getParent(int memberId)
            {
                int pmid;
                if (!_dictParentMidByMid.TryGetValue(memberId, out pmid))
                {
                    return -1;
                }

                return pmid;
            }
            /// <summary>
            /// Returns a copy, or null when no list was stored for this parent.
            /// </summary>
            public int[] getChildren(int memberId)
            {
                List<int> childrenMids;
                if (!_dictChildrenMidsByMid.TryGetValue(memberId, out childrenMids))
                {
                    return null;
                }

                return childrenMids.ToArray();
            }
            /// <summary>
            /// False for unknown parents and for empty lists.
            /// </summary>
            public bool hasChildren(int memberId)
            {
                List<int> childrenMids;
                if (_dictChildrenMidsByMid.TryGetValue(memberId, out childrenMids))
                {
                    if (childrenMids != null && childrenMids.Count > 0)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Replaces a parent's children. Children present before but absent now get parent -2.
            /// Every new child gets this parent, even if another parent's list still holds it. The
            /// save is skipped when no child left, the count is the same and no child moved.
            /// Example: old [3, 4, 5] and new [5, 3]: 4 becomes -2, and 5 and 3 moved, so the new
            /// list is stored and both point here.
            /// </summary>
            public void setChildren(int parentMid, List<int> newChildrenMids, List<int> existingChildrenMids)
            {
                bool newListIsNullOrEmpty = (newChildrenMids == null || !(newChildrenMids.Count > 0));
                bool exsitingListIsNullOrEmpty = (existingChildrenMids == null || !(existingChildrenMids.Count > 0));
                if (exsitingListIsNullOrEmpty && newListIsNullOrEmpty)
                {
                    // Nothing to do...
                    return;
                }

                // Index of each new child; a duplicate id in the new list makes Add throw.
                Dictionary<int, int> newChildrenIndicesByMid = null;
                if (!newListIsNullOrEmpty)
                {
                    newChildrenIndicesByMid = new Dictionary<int, int>();
                    for (int idx = 0; idx < newChildrenMids.Count; ++idx)
                    {
                        newChildrenIndicesByMid.Add(newChildrenMids[idx], idx);
                    }
                }

                if (!exsitingListIsNullOrEmpty)
                {
                    int scanChildCount = 0;
                    int scanChildOrdinalCount = 0;

                    // Touch up the old relationships to unknown
                    for (int childIdx = 0; childIdx < existingChildrenMids.Count; ++childIdx)
                    {
                        int childMid = existingChildrenMids[childIdx];
                        int oldOrdinal;
                        if (!newListIsNullOrEmpty && newChildrenIndicesByMid.TryGetValue(childMid, out oldOrdinal))
                        {
                            // oldOrdinal holds the child's index in the new list, compared here
                            // with its index in the old one.
                            if (oldOrdinal != childIdx)
                            {
                                // The order of the children changed...
                                ++scanChildOrdinalCount;
                            }

                            // This child exists in both relationships so we don't want it to
                            // be unknown...
                            continue;
                        }

                        // This child is missing from the new children mids
                        // so it is disconnected from this parent...
                        _dictParentMidByMid[childMid] = Hierarchy.DISCONNECTED_PARENT_MID;
                        ++scanChildCount;
                    }

                    // With the same count, no removals and no moved child, the two lists are
                    // identical.
                    if (scanChildCount == 0
                        && !newListIsNullOrEmpty
                        && existingChildrenMids.Count == newChildrenMids.Count
                        && scanChildOrdinalCount == 0)
                    {
                        // No changes, skip the save...
                        return;
                    }
                }

                if (newChildrenMids == null)
                {
                    newChildrenMids = new List<int>();
                }
                // A null new list is stored as an empty one, so getChildren returns an empty array
                // for this parent instead of null.
                _dictChildrenMidsByMid[parentMid] = newChildrenMids;

                if (newListIsNullOrEmpty)
                {
                    // No save necessary...
                    return;
                }

                // Do the save.
                foreach (int childMid in newChildrenMids)
                {
                    _dictParentMidByMid[childMid] = parentMid;
                }
            }
        }

        /// <summary>
        /// Orders ordinal paths element by element. When one path is a prefix of the other, the
        /// longer one sorts first. Example: [0, 5] sorts before [1], and [1, 0] before [1]; equal
        /// paths compare as 0.
        /// </summary>
        private class ListOfIntComparer : IComparer<List<int>>
        {
            public int Compare(List<int> x, List<int> y)
            {
                int xc = x.Count;
                int yc = y.Count;
                int min = xc < yc ? xc : yc;
                for (int index = 0; index < min; ++index)
                {
                    if (x[index] != y[index])
                    {
                        return x[index] - y[index];
                    }
                }
                return yc - xc;
            }
        }
    }
}
