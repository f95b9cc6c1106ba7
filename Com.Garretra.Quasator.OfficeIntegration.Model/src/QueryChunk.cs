/*
 * Keeps one chunk of a query: an ordered QueryHierarchy array, a tree of QueryChunkMember nodes
 * with one level per non-dynamic hierarchy, and a map [hierarchyIndex, tupleIndex] flattened from
 * that tree. ensureTreeAndMap must run before tuple lookups. It marks dynamic member-property
 * hierarchies, rebuilds the tree from a stored display state or from display members, and calls
 * produceMap, which flattens the tree and applies the optional filterer and sorter. Lookups go
 * through getQueryChunkMember, which remaps each index through the post-query order, the sort
 * order and the filter map. Edits change the tree through setChildren and then rebuild the map.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a chunk of a query that corresponds to the OverrideProviderInterface that queried for it.
    /// Contains a List of QueryHierarchy objects that identify the data for that chunk.
    /// </summary>
    public class QueryChunk : VersionBase, SortInterface, FilterInterface
    {
        /// <summary>
        /// True only after filterAndSortEx found that the filter kept no tuple; the chunk then
        /// still reports exactly one tuple, the first. filterAndSort clears it on every map rebuild
        /// before filtering again.
        /// </summary>
        [XmlIgnore]
        public bool allFiltered { get { return _allFiltered; } }

        private bool _allFiltered;
        /// <summary>
        /// One Version per entry of _hierarchies, in the same order; getCurrentVersion and the
        /// hierarchies setter match each entry to its hierarchy by reference, not by value.
        /// </summary>
        private List<Version<QueryHierarchy>> _hierarchyVersions;
        private QueryHierarchy[] _hierarchies;
        private bool _slicer;
        private bool _crossproduct;
        [XmlIgnore]
        internal bool _changed;
        /// <summary>
        /// Tree read from serialized data and waiting to be resolved; ensureTreeAndMap moves it
        /// into _memberTree and nulls this field so the displayState getter does not return it
        /// again.
        /// </summary>
        private QueryChunkMember _displayState;
        /// <summary>
        /// Root node carrying no member: its children are nodes for the first non-dynamic
        /// hierarchy, and each deeper level holds the next non-dynamic hierarchy. In crossproduct
        /// mode only the first child on each level has children, since every sibling shares the
        /// same inferior members.
        /// </summary>
        private QueryChunkMember _memberTree;
        /// <summary>
        /// Flattened tuples indexed [hierarchyIndex, tupleIndex]. In dynamic crossproduct mode it
        /// is only a 1x1 placeholder and members are computed from the tree on each lookup.
        /// </summary>
        private QueryChunkMember[,] _map;
        /// <summary>
        /// Crossproduct mode only: the member count of each hierarchy (1 for dynamic ones) and the
        /// multipliers CommonUtils.getMultipliers derives from them; getChunkNumTuples takes the
        /// tuple count as _crossproductCardinalities[0] * _crossproductMultipliers[0].
        /// </summary>
        private int[] _crossproductCardinalities;
        private int[] _crossproductMultipliers;
        /// <summary>
        /// Number of hierarchies marked dynamic, counted in setupDynamicMemberPropertyHandling;
        /// while it is zero, dynamic member-property handling stays off even though the static
        /// switch is on.
        /// </summary>
        private int _numMemberPropertyHierarchies;
        /// <summary>
        /// Set once markDynamicQueryHierarchies has run; cleared when hierarchies are replaced or
        /// reset, so the next ensureTreeAndMap marks them again against the cube it is given.
        /// </summary>
        private bool _markedDynamicQHs;
        /// <summary>
        /// Metadata hierarchy of each QueryHierarchy, under the same index, resolved when dynamic
        /// hierarchies are marked; getDynamicMember reads member-property values from it.
        /// </summary>
        private Hierarchy[] _metaDataHierarchies;
        /// <summary>
        /// True for a hierarchy that a Grouper depends on; isNavigable refuses navigation on such a
        /// hierarchy.
        /// </summary>
        private bool[] _grouped;
        private DynamicType[] _dynamicTypes;
        /// <summary>
        /// For each dynamic hierarchy, the index of the hierarchy whose member decides its value at
        /// each tuple: an earlier one for a Label, a later one for a Grouper; -1 when there is
        /// none.
        /// </summary>
        private int[] _dynamicHierarchyDependencies;
        /// <summary>
        /// Set by refreshMap; ensureTreeAndMap then rebuilds an existing map instead of keeping it.
        /// </summary>
        private bool _refreshMap;
        /// <summary>
        /// Cache of a display hierarchy's full ordered member list, keyed by dimension type code,
        /// separator and block; it exists only while ensureTreeAndMap runs patchDisplayTree and is
        /// nulled right after.
        /// </summary>
        private Dictionary<string, Member[]> _dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock;
        private SortInterface _sorter;
        private FilterInterface _filterer;
        /// <summary>
        /// Result of sort: position i holds the filtered tuple index shown at position i, or null
        /// when no order applies.
        /// </summary>
        private int[] _tupleOrder;
        /// <summary>
        /// Filtered position to unfiltered tuple index; null when nothing is filtered. Outside
        /// dynamic crossproduct mode the map itself is compacted to the kept columns, so this array
        /// then only supplies the tuple count.
        /// </summary>
        private int[] _filterMap;
        /// <summary>
        /// Display index to query index, set by setDisplayedOrder; getQueryChunkMemberIndex applies
        /// it before _tupleOrder.
        /// </summary>
        private int[] _postQueryTupleOrder;
        /// <summary>
        /// Full map built by setDisplayedMap. While it is set, crossproduct mode is off and
        /// produceMap copies it instead of flattening the tree.
        /// </summary>
        private QueryChunkMember[,] _mapOverride;

        #region Version handling
        /// <summary>
        /// Gets current version (monotonically increasing integer) for this object
        /// </summary>
        /// <returns>Current version</returns>
        protected override int getCurrentVersion()
        {
            // Each hierarchy is checked against its stored Version in order. A missing list, or a
            // list shorter than hierarchies, stops the scan; a Version for a different object, or
            // one whose update() returns true, marks a change but the scan goes on, so later
            // Versions still get update() called. Any change raises this chunk's version once
            // through newVersion before the base value is returned.
            if (hierarchies != null && hierarchies.Length > 0)
            {
                bool recommitted = false;
                for (int i = 0;i < hierarchies.Length;i++)
                {
                    // if we don't have the correct stored version, or if the version is not up-to-date, create a new version.
                    // using the version field to determine if this object has changed since the last time it was saved to
                    // a client file:
                    if (_hierarchyVersions == null)
                    {
                        Global.DebugMessage("QueryChunk doesn't have any of the query hierarchy versions.  This should never happen!", Global.DebugMessageLevel.Info);
                        recommitted = true;
                        break;
                    }
                    else if (i >= _hierarchyVersions.Count)
                    {
                        Global.DebugMessage("QueryChunk doesn't have all of the query hierarchy versions.  This should never happen!", Global.DebugMessageLevel.Info);
                        recommitted = true;
                        break;
                    }
                    else if (_hierarchyVersions[i].obj != hierarchies[i])
                    {
                        Global.DebugMessage("QueryChunk has Version of wrong QueryHierarchy for hierarchy index " + i + "!  This should never happen!", Global.DebugMessageLevel.Info);
                        recommitted = true;
                    }
                    else if (_hierarchyVersions[i].update())
                    {
                        recommitted = true;
                    }
                }
                if (recommitted)
                {
                    newVersion();
                }
            }
            return base.getCurrentVersion();
        }
        #endregion
        /// <summary>
        /// Gets/Sets the QueryHierarchy metadata for this query chunk.
        /// Each QueryHierarchy corresponds to one dimension type (in the cube) and 
        /// controls/specifies the data associated with that dimension type.
        /// This serialized property should never be null.
        /// </summary>
        [XmlElement(ElementName = "Hierarchy", Type = typeof(QueryHierarchy))]
        public QueryHierarchy[] hierarchies
        {
            get { return _hierarchies; }
            // Stored Versions are kept only when the new array holds the same objects in the same
            // order; any change in count or identity rebuilds the list from each hierarchy's
            // version() and raises this chunk's version. Each hierarchy also gets this chunk as
            // its queryChunk, and dynamic marking is cleared so the next ensureTreeAndMap redoes
            // it.
            set
            {
                _hierarchies = value;
                // If the hierarchies array is reset, we'll assume nothing has the same version.
                bool resetVersions = false;
                if (_hierarchyVersions == null || _hierarchies == null || _hierarchyVersions.Count != _hierarchies.Length) resetVersions = true;
                else
                {
                    for (int i = 0;i < _hierarchyVersions.Count;i++)
                    {
                        if (_hierarchyVersions[i].obj != _hierarchies[i])
                        {
                            resetVersions = true;
                            break;
                        }
                    }
                }
                if (resetVersions) _hierarchyVersions = new List<Version<QueryHierarchy>>(_hierarchies.Length);

                foreach (QueryHierarchy h in _hierarchies)
                {
                    h.queryChunk = this;
                    if (resetVersions) _hierarchyVersions.Add(h.version());
                        
                }
                _markedDynamicQHs = false;
                setCrossproductMode(isCrossproductMode());
                if (resetVersions) newVersion();
            }
        }

        /// <summary>
        /// Returns the hierarchies array itself unless all of these hold: cube and provider are
        /// given, considerLinked is set, the provider has linked query members and this is a slicer
        /// chunk. Then a new array is returned in which an entry is swapped for the provider's
        /// linked hierarchy of its dimension type, but only when both the linked hierarchy and a
        /// linked member come back with LQRC_Ok.
        /// </summary>
        private QueryHierarchy[] getQueryHierarchies(Cube cube, OverrideProviderInterface opi, bool considerLinked)
        {
            if (opi == null || cube == null) return hierarchies;
            if (!considerLinked) return hierarchies;
            if (!opi.hasLinkedQueryMembers()) return hierarchies;
            if (!slicer) return hierarchies;
            if (hierarchies == null) return hierarchies;
            QueryHierarchy[] ret = new QueryHierarchy[hierarchies.Length];
            for (int hierIndex = 0; hierIndex < hierarchies.Length; hierIndex++)
            {
                QueryHierarchy qh = hierarchies[hierIndex];
                int cubeDimensionTypeId = qh.getDimTypeId(cube);
                ret[hierIndex] = qh;
                LinkedQueryReturnCode lqrc;
                QueryHierarchy linkedQueryHierarchy = opi.getLinkedQueryHierarchy(cubeDimensionTypeId, out lqrc);
                if (linkedQueryHierarchy != null && lqrc == LinkedQueryReturnCode.LQRC_Ok)
                {
                    // The linked hierarchy is only used if a linked member is also available for it.
                    Member linkedMember = opi.getLinkedQueryMember(cubeDimensionTypeId, out lqrc);
                    if (linkedMember != null && lqrc == LinkedQueryReturnCode.LQRC_Ok)
                    {
                        ret[hierIndex] = linkedQueryHierarchy;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Serializable get/set for slicer attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "Slicer")]
        public bool slicer
        {
            // Changing this does not reset the chunk; it only changes what isCrossproductMode,
            // markDynamicQueryHierarchies and the display-tree steps do the next time they run.
            get { return _slicer; }
            set { _slicer = value; }
        }
        /// <summary>
        /// Serializable get/set for crossproduct attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "crossProduct")]
        public bool crossproduct
        {
            get { return _crossproduct; }
            // setCrossproductMode runs before the field changes, so it compares the new value with
            // the mode the old flag gives and resets the chunk when the two differ.
            set { setCrossproductMode(value); _crossproduct = value; }
        }

        [XmlIgnore]
        public int sortOrderByHierarchyIndex { get { return _sortOrderByHierarchyIndex; } set { _sortOrderByHierarchyIndex = value; } }
        [XmlIgnore]
        public int rankOrderByHierarchyIndex { get { return _rankByHierarchyIndex; } set { _rankByHierarchyIndex = value; } }
        [XmlIgnore]
        public int filterOrderByHierarchyIndex { get { return _filterByHierarchyIndex; } set { _filterByHierarchyIndex = value; } }

        /// <summary>
        /// Collects the order-by hierarchy index of each of sort, rank and filter that the query
        /// applies to this chunk and that the caller asks to consider, and returns the smallest, or
        /// -1 for none or a null query. Example: sorted at index 2, filtered at 1 and not ranked
        /// gives 1; with considerFilter false it gives 2.
        /// </summary>
        public int getOrderByHierarchyIndex(Query query, bool considerSort = true, bool considerRank = true, bool considerFilter = true)
        {
            if (query == null) return -1;
            bool sorted = query.isSorted(this);
            bool ranked = query.isRanked(this);
            bool filtered = query.isFiltered(this);
            List<int> hierarchyIndices = new List<int>();
            if (sorted && considerSort) hierarchyIndices.Add(_sortOrderByHierarchyIndex);
            if (ranked && considerRank) hierarchyIndices.Add(_rankByHierarchyIndex);
            if (filtered && considerFilter) hierarchyIndices.Add(_filterByHierarchyIndex);
            if (hierarchyIndices.Count > 0) return hierarchyIndices.Min();
            return -1;
        }
 
        /// <summary>
        /// Returns total number of tuples in this chunk.  This will depend on the size of cross product
        /// implied by the QueryHierarchies and Members that have been set, and on any filter applied afterwards.
        /// </summary>
        [XmlIgnore]
        public int numTuples
        {
            get { return getChunkNumTuples(); }
        }
        /// <summary>
        /// Returns total number of hierarchies/levels for tuples in this chunk.
        /// This will depend on the QueryHierarchies set for this chunk.
        /// </summary>
        [XmlIgnore]
        public int numHierarchies
        {
            get { return getChunkNumHierarchies(); }
        }

        public bool getChangedState()
        {
            return _changed;
        }
        public void resetChangedState(bool value)
        {
            _changed = value;
        }

        /// <summary>
        /// Returns AxisDescriptor suitable for passing to one of the ODCS17NS getTupleData, etc., entry points.
        /// Reflects the state of cross product hierarchies, rank, sort, and filter only.
        /// If sourceCube is not null, it includes Ids for client calculated member only if this chunk's cube
        /// is a supplemental table cube and it actually has a record for the client calculated measures it is
        /// trying to describe.  Otherwise, client members get an Id of 0.
        /// </summary>
        /// <param name="q"></param>
        /// <param name="sourceCube"></param>
        /// <returns></returns>
        public AxisDescriptor getAxisDescriptor(Query q, Cube sourceCube = null)
        {
            // Builds one column of member Ids per non-client hierarchy, one Id per tuple, and
            // compresses each column into a string; returns null when every hierarchy is a client
            // one.
            AxisDescriptor ret = new AxisDescriptor();
            Cube cube = q.cube;
            // An empty chunk has its tree and map built first; q serves as the
            // OverrideProviderInterface for that call.
            if (this.numTuples <= 0) ensureTreeAndMap(cube, q);
            int hierarchyCount = this.numHierarchies;
            int tupleCount = this.numTuples;
            SupplementalTableCube stc = null;
            ClientDetailHierarchy cdh = null;
            // Client member Ids are sent only when a source cube is given and this chunk's cube is
            // a supplemental table cube; its detail hierarchy tells which dimension type holds the
            // owner member.
            if (sourceCube != null && cube is SupplementalTableCube)
            {
                stc = (SupplementalTableCube)cube;
                cdh = stc.getDetailHierarchy();
            }

            int dtIndex = 0;
            int[][] dim_mbrIds;
            int hierarchyIndex;
            int mbrIndex;
            bool addSeparator;
            int finalByte;
            // The first pass only counts non-client hierarchies to size the arrays; dtIndex is
            // then reset and reused as the column index.
            for (hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++) if (!hierarchies[hierarchyIndex].clientHierarchy) dtIndex++;
            if (dtIndex == 0) return null;
            ret.dimTypeIds = new int[dtIndex];
            ret.compressedMemberIds = new string[dtIndex];
            dim_mbrIds = new int[dtIndex][];
            dtIndex = 0;
            for (hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++)
            {
                QueryHierarchy qh = hierarchies[hierarchyIndex];
                if (!qh.clientHierarchy)
                {
                    int dimTypeId = qh.getDimTypeId(cube);
                    ret.dimTypeIds[dtIndex] = dimTypeId;
                    ClientMeasureHierarchy cmh = null;
                    bool isOwnerHierarchy = false;
                    Member ownerMember = null;
                    if (stc != null)
                    {
                        // The column for the detail dimension type carries the owner member,
                        // looked up by code in the source cube, at tuple 0 and 0 at every other
                        // tuple.
                        if (dimTypeId == cdh.dimensionTypeId)
                        {
                            isOwnerHierarchy = true;
                            ownerMember = sourceCube.getHierarchyByDimensionType(dimTypeId).getMember(cdh.detailOwnerMemberCode);
                        }
                        cmh = stc.getMeasureHierarchy();
                    }
                    dim_mbrIds[dtIndex] = new int[tupleCount];
                    for (mbrIndex = 0; mbrIndex < tupleCount; mbrIndex++)
                    {
                        Member m = this.getQueryChunkMember(hierarchyIndex, mbrIndex).member;
                        // A non-server member keeps its own Id only when the supplemental cube's
                        // measure hierarchy has a record for it that reports getIsFM() and the
                        // member is client calculated; every other non-server member gets 0.
                        if (!m.isServer())
                        {
                            if (stc == null) dim_mbrIds[dtIndex][mbrIndex] = 0;
                            else
                            {
                                SupplementalDataMeasureMember sdmm = cmh.getSupplementalDataMeasureMember(m);
                                if (sdmm != null && sdmm.getIsFM() && m.isClientCalculatedMember()) dim_mbrIds[dtIndex][mbrIndex] = m.Id;
                                else dim_mbrIds[dtIndex][mbrIndex] = 0;
                            }
                        }
                        else
                        {
                            if (isOwnerHierarchy)
                            {
                                if (mbrIndex == 0) dim_mbrIds[dtIndex][mbrIndex] = ownerMember.Id;
                                else dim_mbrIds[dtIndex][mbrIndex] = 0;
                            }
                            else dim_mbrIds[dtIndex][mbrIndex] = m.Id;
                        }
                    }

                    dtIndex++;
                }
            }
            // Column flags: the first column gets no separator and final byte 0, middle columns a
            // separator and 0, the last a separator and 1. Three columns give (false, 0), (true,
            // 0), (true, 1); a single column takes only the first branch.
            addSeparator = false;
            finalByte = 0;
            for (dtIndex = 0; dtIndex < ret.dimTypeIds.Length; dtIndex++)
            {
                if (dtIndex == 0)
                {
                    addSeparator = false;
                    finalByte = 0;
                }
                else if (dtIndex < (ret.dimTypeIds.Length - 1))
                {
                    addSeparator = true;
                    finalByte = 0;
                }
                else if (dtIndex == (ret.dimTypeIds.Length - 1))
                {
                    addSeparator = true;
                    finalByte = 1;
                }
                ret.compressedMemberIds[dtIndex] = CommonUtils.compressIntArrayToString(dim_mbrIds[dtIndex], finalByte, addSeparator);
            }
            return ret;
        }

        /// <summary>
        /// Serializes the member tree (the hierarchy between QueryChunkMembers) once it exists, otherwise the display state that was read in.
        /// </summary>
        [XmlElement(ElementName = "DisplayState", Type = typeof(QueryChunkMember))]
        public QueryChunkMember displayState
        {
            get
            {
                // Once a tree exists, serialization writes the live tree; before that it writes
                // back whatever display state was read in.
                if (_memberTree != null) return _memberTree;
                return _displayState;
            }
            set
            {
                _displayState = value;
            }
        }

        [XmlIgnore]
        public SortInterface sorter { get { return _sorter; } set { _sorter = value; if (_memberTree != null) produceMap(); } }
        [XmlIgnore]
        public FilterInterface filterer { get { return _filterer; } set { _filterer = value; if (_memberTree != null) produceMap(); } }

        /// <summary>
        /// -1 means the operation has no order-by hierarchy.
        /// </summary>
        private int _sortOrderByHierarchyIndex = -1;
        private int _rankByHierarchyIndex = -1;
        private int _filterByHierarchyIndex = -1;

        // For handling member properties dynamically under certain conditions where they cannot be handled within the crossproduct
        private Dictionary<string, Version<QueryHierarchy>> _dictMemberPropertyHierarchyVersion = new Dictionary<string, Version<QueryHierarchy>>();
        /// <summary>
        /// Keyed by QueryHierarchy code: the nodes for the selected values of each dynamic
        /// member-property hierarchy. These nodes have no parent or children and one node is shared
        /// by every tuple holding that value.
        /// </summary>
        private Hashtable _htMemberPropertyHierarchyMembers = new Hashtable();
        /// <summary>
        /// Keyed by QueryHierarchy code: a separate node for the member whose Id is
        /// Constants.FMSMemberPropertyNAID, or null; getDynamicMember falls back to it when a
        /// property value is not among the selected ones.
        /// </summary>
        private Hashtable _htMemberPropertyHierarchyNonSelectedMember = new Hashtable();

        // For perf tests
        private PerfTimer ptOld = new PerfTimer("Old produceInitialTree: {0}s");
        private PerfTimer ptNew = new PerfTimer("New produceInitialTree: {0}s");
        /// <summary>
        /// Times node placement in produceInitialTree; ensureTreeAndMap resets and reports it
        /// around each fresh tree build.
        /// </summary>
        private PerfTimer ptFinal = new PerfTimer("Final produceInitialTree: {0}s");

        /// <summary>
        /// Fixed switches. With _dynamicCrossproduct on, crossproduct mode keeps a 1x1 map and
        /// computes members from the tree; _trimmingMap lets refreshMap request a rebuild;
        /// _dynamicMemberPropertyHandling lets member-property hierarchies be handled outside the
        /// tree.
        /// </summary>
        private static bool _dynamicCrossproduct = true;
        private static bool _trimmingMap = true;
        private static bool _dynamicMemberPropertyHandling = true;

        private static bool _allowNewMemberTreeOnAllFiltered = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public QueryChunk() { }

        /// <summary>
        /// This method sorts the tuples that exist in the chunk.
        /// </summary>
        public int[] sort(QueryChunk qc)
        {
            // A sorter result is used only when it has exactly one entry per current tuple.
            // Otherwise, with dynamic member-property handling, tuples are ordered by their
            // Grouper values: each Grouper has one slot per selected value plus a trailing slot
            // when a non-selected node exists, and CommonUtils.getFlatIndex folds each tuple's
            // slot positions into one key. Returns null when neither applies.
            int n = getChunkNumTuples();
            if (_sorter != null)
            {
                int[] ret = _sorter.sort(qc);
                if (ret != null && ret.Length == n) return ret;
            }

            if (!isDynamicMemberPropertyHandling()) return null;
            int hierarchyCount = getChunkNumHierarchies();
            int count = 0;
            for (int hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++)
            {
                if (isGrouper(hierarchyIndex)) count++;
            }
            // Without any Grouper hierarchy there is nothing to order by, so no tuple order is
            // set.
            if (count <= 0) return null;
            int[] multipliers = new int[count];
            int[] mbrIndices = new int[count];
            int j = 0;
            for (int hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++)
            {
                if (isGrouper(hierarchyIndex))
                {
                    // Slot count per Grouper: three selected values and a non-selected node give
                    // 4, the non-selected node taking slot 3.
                    multipliers[j] = 0;
                    if (_htMemberPropertyHierarchyMembers.ContainsKey(hierarchies[hierarchyIndex].code))
                    {
                        QueryChunkMember[] qcms = ((QueryChunkMember[])_htMemberPropertyHierarchyMembers[hierarchies[hierarchyIndex].code]);
                        if (qcms != null) multipliers[j] = qcms.Length;
                    }
                    if (_htMemberPropertyHierarchyNonSelectedMember.ContainsKey(hierarchies[hierarchyIndex].code) && _htMemberPropertyHierarchyNonSelectedMember[hierarchies[hierarchyIndex].code] != null)
                    {
                        multipliers[j]++;
                    }
                    j++;
                }
            }
            int[] membershipIndices = CommonUtils.getMultipliers(multipliers);
            int[] sortValues = new int[n];
            for (int i = 0; i < n; i++)
            {
                j = 0;
                for (int hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++)
                {
                    if (isGrouper(hierarchyIndex))
                    {
                        mbrIndices[j] = -1;
                        // The tuple's node is found by reference among the selected nodes; a node
                        // not among them, such as the separate non-selected node, takes the
                        // trailing slot.
                        QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, i);
                        QueryChunkMember[] qcms = ((QueryChunkMember[])_htMemberPropertyHierarchyMembers[hierarchies[hierarchyIndex].code]);
                        if (qcms != null)
                        {
                            for (int k = 0; k < qcms.Length; k++)
                            {
                                if (qcms[k] == qcm)
                                {
                                    mbrIndices[j] = k;
                                    break;
                                }
                            }
                        }
                        if (mbrIndices[j] == -1)
                        {
                            int rhs = 0;
                            if (qcms != null) rhs = qcms.Length;
                            if (_htMemberPropertyHierarchyNonSelectedMember.ContainsKey(hierarchies[hierarchyIndex].code) && _htMemberPropertyHierarchyNonSelectedMember[hierarchies[hierarchyIndex].code] != null)
                            {
                                mbrIndices[j] = rhs;
                            }
                        }
                        if (mbrIndices[j] == -1)
                        {
                            Global.DebugMessage("QueryChunk::sort failed to find index for a member property value.", Global.DebugMessageLevel.Info);
                        }
                        j++;
                    }
                }
                // membershipIndices, from CommonUtils.getMultipliers, weights each Grouper's slot
                // when the slots are combined into one key.
                sortValues[i] = CommonUtils.getFlatIndex(mbrIndices, membershipIndices);
            }
            //Stable insertion sort of the tuple indices by their sort values

            ArrayList sorted = null;
            // An index goes after every earlier one whose key is not greater, so equal keys keep
            // tuple order: keys {2,0,2,1} give the order {1,3,0,2}.
            sorted = new ArrayList();
            //Run through all the values in sortValues looking for a slot for each
            for (int i = 0; i < sortValues.Length; i++)
            {
                int x = 0;
                //Loop through every item in sorted to see if for item(i) there's a slot available
                for (int y = 0; y < sorted.Count; y++)
                {
                    if (sortValues[i] < sortValues[(int)sorted[y]])
                        break;
                    x++;
                }
                //Add the item at the index
                sorted.Insert(x, i);
            }

            return (int[])sorted.ToArray(typeof(int));
        }

        /// <summary>
        /// This method specifies which tuples to include or omit in a set of QueryHierarchies.
        /// </summary>

        public bool[] filter(QueryChunk qc)
        {
            // The filterer's keep-flags are used only when there is one per current tuple; null
            // means no filtering.
            int n = getChunkNumTuples();
            if (_filterer != null)
            {
                bool[] ret = _filterer.filter(qc);
                if (ret != null && ret.Length == n) return ret;
            }
            return null;
        }
        /// <summary>
        /// Applies keep-flags to the tuples. Null flags, or flags all true, leave _filterMap null.
        /// All false sets allFiltered, keeps one visible tuple (the first), drops the tuple order
        /// and returns false so no sort follows. Otherwise _filterMap lists the kept indices and,
        /// outside dynamic crossproduct mode, the map is compacted to those columns: flags
        /// {true,false,true} give _filterMap {0,2} and two tuples.
        /// </summary>
        internal bool filterAndSortEx(bool[] filterList, bool useExistingFilterMap=false)
        {
            // The previous filter map is held only for useExistingFilterMap; the field is cleared
            // so that null flags or flags all true leave the chunk unfiltered.
            int[] oldFilterMap = _filterMap;
            _filterMap = null;
            if (filterList != null)
            {
                int numberNotFiltered = 0;
                for (int i = 0; i < filterList.Length; i++) if (filterList[i]) numberNotFiltered++;
                if (numberNotFiltered <= 0)
                {
                    _allFiltered = true;
                    // A single entry 0 keeps numTuples at 1, so callers still find the first tuple
                    // to show.
                    _filterMap = new int[1];
                    if (!isDynamicCrossProductMode())
                    {
                        QueryChunkMember[,] newMap = new QueryChunkMember[_map.GetLength(0), 1];
                        for (int i = 0; i < _map.GetLength(0); i++) newMap[i, 0] = _map[i, 0];
                        _map = newMap;
                    }
                    // else we are using the first tuple and don't need to do anything else.
                    _tupleOrder = null;
                    return false;
                }
                else if (numberNotFiltered > 0 && numberNotFiltered < filterList.Length)
                {
                    _filterMap = new int[numberNotFiltered];
                    QueryChunkMember[,] newMap = null;
                    bool dynamicCrossProductMode = isDynamicCrossProductMode();
                    if (!dynamicCrossProductMode) newMap = new QueryChunkMember[_map.GetLength(0), numberNotFiltered];
                    // With useExistingFilterMap the new map composes with the old one, provided
                    // the old one has an entry per flag: old map {5,7,9} with flags
                    // {true,false,true} gives {5,9}. Any other old map is ignored and plain
                    // indices are written.
                    if (useExistingFilterMap)
                    {
                        // if length of previous filter map is not equal to that of new filter, don't attempt anything
                        if (oldFilterMap == null || (oldFilterMap != null && oldFilterMap.Length != filterList.Length)) useExistingFilterMap = false;
                    }
                    int i = 0;
                    int j = 0;
                    for (; i < filterList.Length; i++)
                    {
                        if (filterList[i])
                        {
                            if (!dynamicCrossProductMode)
                            {
                                for (int k = 0; k < _map.GetLength(0); k++)
                                {
                                    newMap[k, j] = _map[k, i];
                                }
                            }
                            if (useExistingFilterMap) _filterMap[j] = oldFilterMap[i];
                            else _filterMap[j] = i;
                            j++;
                        }
                    }
                    if (!dynamicCrossProductMode) _map = newMap;
                }
            }
            return true;
        }
        /// <summary>
        /// Filtering runs first so that the sorter and the Grouper sort see the filtered tuple
        /// count; sorting is skipped when every tuple was filtered out.
        /// </summary>
        private void filterAndSort()
        {
            _allFiltered = false;
            bool[] filterList = filter(this);
            if (!filterAndSortEx(filterList)) return;
            _tupleOrder = sort(this);
        }
        /// <summary>
        /// Converts a tree level to a hierarchies index by skipping dynamic hierarchies; identity
        /// when dynamic handling is off. With dynamic types {None, Label, None}, level 0 gives 0,
        /// level 1 gives 2 and level 2 gives -1.
        /// </summary>
        private int toMapHierarchyIndex(int treeHierarchyIndex)
        {
            if (isDynamicMemberPropertyHandling())
            {
                int ret = -1;
                int c = -1;
                int numMapHierarchyIndices = hierarchies.Length;
                for (int i = 0;i < numMapHierarchyIndices;i++)
                {
                    if (!isDynamic(i))
                    {
                        c++;
                        if (c == treeHierarchyIndex)
                        {
                            ret = i;
                            break;
                        }
                    }
                }
                return ret;
            }
            else return treeHierarchyIndex;
        }
        /// <summary>
        /// Resets all QueryHierarchies to force turning them all off.  Invalidates any resulting cube and DISPLAY
        /// (not underlying hierarchy updates such as server side sorts and filters, if they are enabled) until
        /// the next time hierarchies are enabled.
        /// </summary>
        public void reset()
        {
            // Drops the map, orderings, filter map and override, resets each hierarchy and clears
            // dynamic marking, so the next ensureTreeAndMap rebuilds the map. The member tree
            // itself is not cleared here.
            _map = null;
            _markedDynamicQHs = false;
            _tupleOrder = null;
            _filterMap = null;
            _postQueryTupleOrder = null;
            _refreshMap = false;
            _mapOverride = null;
            if (hierarchies != null && hierarchies.Length > 0)
                foreach (QueryHierarchy qh in hierarchies) qh.reset();
            // The getter returns the live tree when one exists, so this copies it into
            // _displayState; the next ensureTreeAndMap then resolves that tree against the current
            // cube rather than building a new one from display members.
            this.displayState = this.displayState; // To cause old Display State to revert to main to avoid getter's domain issue.

            isChunkQueryFiltered = false;
        }
        private bool isDynamicCrossProductMode()
        {
            return _dynamicCrossproduct && isCrossproductMode();
        }

        private bool isSingleNavigationState()
        {
            // _mapOverride is set by code that overrides the map by setting all of the map in setDisplayedMap.
            // In this case, we are no longer in crossproduct mode.
            if (_mapOverride != null) return false;
            return true;
        }
        private bool isCrossproductMode()
        {
            // Slicer chunks and overridden maps never use crossproduct mode; the crossproduct flag
            // forces it; otherwise it needs at least two hierarchies with at most one of them not
            // a member-property hierarchy. One ordinary hierarchy plus one member-property
            // hierarchy gives true; two ordinary hierarchies give false as soon as the second is
            // counted.
            if (slicer) return false;
            if (!isSingleNavigationState()) return false; // This is done as a safety check for some cases that add the problem tracked in 232687.
            if (crossproduct) return true;
            QueryHierarchy[] qhArr = hierarchies;
            if (qhArr == null || qhArr.Length <= 1) return false;
            int nonMemberPropertyCount = 0;
            foreach (QueryHierarchy qh in qhArr)
            {
                if (!qh.isMemberPropertyHierarchy()) nonMemberPropertyCount++;
                // If non-member property hierarchies exist, it is less important to have the cross-product mode enabled
                // since instead of being exponential in number of QueryHierarchies, the chunk will have linear growth in the number
                // of hierarchies.  Then, having the crossproduct enabled is not worth the risk of having problems that this correction
                // was designed to fix (see TFS 232687.)
                if (nonMemberPropertyCount > 1) return false;
            }     
            return true;
        }
        /// <summary>
        /// Switching the crossproduct mode resets this chunk and, if a map existed, discards the member tree and display state.
        /// It is expected that the code setting this will follow by resetting and initializing all QueryHierarchies or by retaining the existing ones.
        /// </summary>
        /// <param name="crossproduct"></param>
        public void setCrossproductMode(bool crossproduct)
        {
            // Nothing happens when the requested mode equals the current one. Otherwise reset
            // runs; since reset copies the live tree into _displayState, a chunk that had a map
            // then drops both that copy and the tree, so the next ensureTreeAndMap builds a fresh
            // tree shaped for the new mode.
            if (crossproduct == isCrossproductMode()) return;
            bool hadMap = (this.hasMap) ? (true) : (false);
            reset(); // This cleans up the lower level query hierarchy objects.
            if (hadMap) // See TFS 232687.  Turning the query chunk from filtered to cross product mode made a mess.
            {
                _displayState = null;
                _memberTree = null;
            }
        }
        private bool isDynamicMemberPropertyHandling()
        {
            // Needs the static switch and at least one dynamic hierarchy counted by
            // setupDynamicMemberPropertyHandling, which runs only when ensureTreeAndMap builds a
            // map.
            if (!_dynamicMemberPropertyHandling) return false;
            if (_numMemberPropertyHierarchies <= 0) return false;
            return true;
        }
        private bool isDynamic(int hierarchyIndex)
        {
            // Out-of-range indices, including the -1 that setChildren walks start from, and chunks
            // not yet marked count as not dynamic.
            if (_dynamicTypes == null || _dynamicTypes.Length == 0) return false;
            if (hierarchyIndex < 0 || hierarchyIndex >= _dynamicTypes.Length) return false;
            if (_dynamicTypes[hierarchyIndex] == DynamicType.None) return false;
            return true;
        }
        private bool isLabel(int hierarchyIndex)
        {
            if (!isDynamic(hierarchyIndex)) return false;
            if (_dynamicTypes[hierarchyIndex] == DynamicType.Label) return true;
            return false;
        }
        public bool isGrouper(int hierarchyIndex)
        {
            if (!isDynamic(hierarchyIndex)) return false;
            if (_dynamicTypes[hierarchyIndex] == DynamicType.Grouper) return true;
            return false;
        }
        private bool isGrouped(int hierarchyIndex)
        {
            if (_grouped == null || _grouped.Length == 0) return false;
            if (hierarchyIndex < 0 || hierarchyIndex >= _grouped.Length) return false;
            return _grouped[hierarchyIndex];
        }

        private bool hasTupleOrder()
        {
            if (_tupleOrder != null) return true;
            return false;
        }

        private bool hasMap { get { return _map != null; } }

        private bool isOrderedBy(int hierarchyIndex, Query query)
        {
            // A hierarchy is ordered by the query when it lies after the smallest order-by index
            // of the sort, rank and filter the query applies. With three hierarchies and an
            // order-by index of 0, hierarchies 1 and 2 are ordered by; an order-by index on the
            // last hierarchy orders none, and an index of -1 orders every hierarchy.
            if (hierarchyIndex < 0 || hierarchyIndex >= hierarchies.Length) return false;
            if (query == null) return false;
            if (!query.isSorted(this) && !query.isRanked(this) && !query.isFiltered(this)) return false;
            int orderByHierarchyIndex = getOrderByHierarchyIndex(query);
            if (orderByHierarchyIndex < -1 || orderByHierarchyIndex >= (hierarchies.Length - 1)) return false;
            // This is not perfect as dealing with the owner relationship is part of the problem, but those cases are reasonably uncommon.
            return hierarchyIndex > orderByHierarchyIndex;
        }

        public bool isMergeAllowed(int hierarchyIndex, Query query)
        {
            // Refused for any hierarchy isOrderedBy reports and for any chunk the query filters.
            if (hierarchyIndex < 0 || hierarchyIndex >= hierarchies.Length) return false;
            if (isOrderedBy(hierarchyIndex, query)) return false;
            if (query.isFiltered(this)) return false;
            return true;
            // Pretty much everything else is checked in the QueryHierarchy.  Make sure this is not a client calc member, etc., that it is leaf, and physical member only dimension.
        }

        public bool isNavigable(int hierarchyIndex, Query query)
        {
            // Same checks as isMergeAllowed, plus refusal on a hierarchy that a Grouper depends
            // on.
            if (hierarchyIndex < 0 || hierarchyIndex >= hierarchies.Length) return false;
            if (isGrouped(hierarchyIndex)) return false;
            if (isOrderedBy(hierarchyIndex, query)) return false;
            if (query.isFiltered(this)) return false;
            return true;
            // Pretty much everything else is checked in the QueryHierarchy. Make sure this is not a client calc member, etc., that it is leaf, and natural level.
        }

        public bool isFiltered()
        {
            // True for a partial filter, for the one-entry map of an all-filtered chunk and for
            // the identity map an override installs.
            if (_filterMap != null) return true;
            return false;
        }

        private void produceMap()
        {
            // The first pass may ask for a new member tree when every tuple is filtered out; the
            // second pass, without that request, runs only when the first reports false.
            if (!produceMap(true)) produceMap(false);
        }
        private bool produceMap(bool onAllFilteredGetNewMemberTree)
        {
            // Any rebuild marks the chunk changed and discards the orderings and filter map, since
            // their indices referred to the old tuples.
            resetChangedState(true);
            _tupleOrder = null;
            _filterMap = null;
            _postQueryTupleOrder = null;
            _refreshMap = false;

            // An override map is used as is: dynamic members are filled in and every column is
            // listed in the filter map, so isFiltered is true and no filterer or sorter runs.
            // numTuples is read before _filterMap is set, so it counts the override map's columns.
            if (_mapOverride != null)
            {
                _map = _mapOverride;
                if (isDynamicMemberPropertyHandling()) updateMapWithDynamicMembers();
                int numCols = numTuples;
                
                //Generate an identity filter map over all tuples of the override map
                _filterMap = new int[numCols];
                for (int colIndex = 0; colIndex < numCols; colIndex++) _filterMap[colIndex] = colIndex;
                return true;
            }


            if (isCrossproductMode())
            {
                // We can assume the QueryHierarchies and members are already set.  The following
                // is because this could be filtered using a passed in FilterInterface as well as
                // possibly sorted by a passed in SortInterface.
                // First, find the number of members in each dimension by walking down the member tree:
                int chunkHierarchies = hierarchies.Length;
                // The first-child chain is enough because in crossproduct mode every sibling
                // shares the first child's inferior members; dynamic hierarchies have no tree
                // level and count as 1. A root with children {A,B} whose first child has {X,Y,Z}
                // gives cardinalities {2,3}.
                _crossproductCardinalities = new int[chunkHierarchies];
                QueryChunkMember qcm = _memberTree;
                for (int i = 0; i < chunkHierarchies; i++)
                {
                    if (isDynamicMemberPropertyHandling() && isDynamic(i))
                    {
                        _crossproductCardinalities[i] = 1;
                    }
                    else
                    {
                        _crossproductCardinalities[i] = qcm.children.Length;
                        qcm = qcm.children[0];
                    }
                }
                // Now, find the total number of tuples and size the chunk-level _cube:
                _crossproductMultipliers = CommonUtils.getMultipliers(_crossproductCardinalities);
                // Dynamic crossproduct keeps only a placeholder; getQueryChunkMember computes
                // every member from the tree and the multipliers.
                if (_dynamicCrossproduct)
                {
                    _map = new QueryChunkMember[1, 1];
                    _map[0, 0] = _memberTree.children[0];
                }
                else
                {
                    // Otherwise every tuple is spelled out: CommonUtils.getCubeIndices splits each
                    // tuple index into one child position per hierarchy, and each member is taken
                    // from under the first child of the level above, because only first children
                    // carry the next level.
                    int chunkTuples = _crossproductCardinalities[0] * _crossproductMultipliers[0];
                    _map = new QueryChunkMember[chunkHierarchies, chunkTuples];
                    int[] cubeIndices = new int[_crossproductMultipliers.Length];
                    for (int i = 0; i < chunkTuples; i++)
                    {
                        CommonUtils.getCubeIndices(i, _crossproductMultipliers, cubeIndices);
                        qcm = _memberTree;
                        for (int j = 0; j < cubeIndices.Length; j++)
                        {
                            if (!isDynamicMemberPropertyHandling() || !isDynamic(j))
                            {
                                _map[j, i] = qcm.children[cubeIndices[j]];
                                qcm = qcm.children[0];
                            }
                        }
                    }
                    if (isDynamicMemberPropertyHandling()) updateMapWithDynamicMembers();
                }

                filterAndSort();
                // filterAndSort must follow the map build, since it filters and sorts the map's
                // columns.
                return (!onAllFilteredGetNewMemberTree || !_allFiltered || (_allFiltered && !createNonAllFilteredMemberTree()));
            }

            int numHierarchies = hierarchies.Length;
            ArrayList arr = new ArrayList();
            // Non-crossproduct: every root-to-leaf path of the tree becomes one tuple, in
            // depth-first order, and the collected paths are transposed into [hierarchy, tuple].
            foreach (QueryChunkMember qcm in _memberTree.children) produceMap(qcm, new QueryChunkMember[numHierarchies], arr, 0);

            int mapRowCount = arr.Count;
            _map = new QueryChunkMember[numHierarchies, mapRowCount];
            for (int i = 0; i < numHierarchies; i++)
                for (int j = 0; j < mapRowCount; j++)
                    _map[i, j] = ((QueryChunkMember[])arr[j])[i];

            if (isDynamicMemberPropertyHandling()) updateMapWithDynamicMembers();

            filterAndSort();
            return (!onAllFilteredGetNewMemberTree || !_allFiltered || (_allFiltered && !createNonAllFilteredMemberTree()));
        }
        private bool createNonAllFilteredMemberTree()
        {
            if (_allowNewMemberTreeOnAllFiltered) { }
            return false;
        }
        /// <summary>
        /// depth is a hierarchies index. vector is a shared path buffer, copied into vectors when
        /// the last hierarchy is reached. A dynamic depth stores null, later filled by
        /// updateMapWithDynamicMembers, and passes the same node on, since that node belongs to the
        /// next non-dynamic hierarchy.
        /// </summary>
        private void produceMap(QueryChunkMember qcm, QueryChunkMember[] vector, ArrayList vectors, int depth)
        {
            vector[depth] = qcm;
            if (isDynamicMemberPropertyHandling() && isDynamic(depth)) vector[depth] = null;
            if (depth == vector.Length - 1)
            {
                QueryChunkMember[] arr = new QueryChunkMember[vector.Length];
                for (int i = 0; i < vector.Length; i++) arr[i] = vector[i];
                vectors.Add(arr);
                return;
            }
            if (isDynamicMemberPropertyHandling() && isDynamic(depth))
            {
                produceMap(qcm, vector, vectors, depth + 1);
            }
            else if (qcm.children == null || qcm.children.Length == 0)
            {
                if (isDynamicMemberPropertyHandling())
                {
                    produceMap(null, vector, vectors, depth + 1);
                }
            }
            else
            {
                foreach (QueryChunkMember kid in qcm.children) produceMap(kid, vector, vectors, depth + 1);
            }
        }

        /// <summary>
        /// Runs after the non-dynamic columns are in place, because getDynamicMember reads the
        /// dependency hierarchy's member at the same tuple. No orderings exist yet at this point,
        /// so tuple indices are raw map columns.
        /// </summary>
        private void updateMapWithDynamicMembers()
        {
            bool itemsToDo = false;
            for (int hierarchyIndex = 0; hierarchyIndex < getChunkNumHierarchies(); hierarchyIndex++)
            {
                if (isDynamic(hierarchyIndex)) { itemsToDo = true; break; }
            }
            if (!itemsToDo) return;
            int hierarchyCount = getChunkNumHierarchies();
            int tupleCount = getChunkNumTuples();
            for (int tupleIndex = 0; tupleIndex < tupleCount; tupleIndex++)
            {
                for (int hierarchyIndex = 0; hierarchyIndex < hierarchyCount; hierarchyIndex++)
                {
                    if (isDynamic(hierarchyIndex))
                    {
                        QueryChunkMember qcm = getDynamicMember(hierarchyIndex, tupleIndex);
                        _map[hierarchyIndex, tupleIndex] = qcm;
                    }
                }
            }
        }
        /// <summary>
        /// Returns GARRETRA Metadata Hierarchy for QueryHierarchy at hierarchyIndex for currently set Cube and OverrideProvider.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <returns>Corresponding GARRETRA Metadata Hierarchy, or null</returns>
        public Hierarchy getHierarchy(int hierarchyIndex, Cube cube, OverrideProviderInterface opi, bool filtered = false)
        {
            // Uses tuple 0 to pick the block, which only matters when the hierarchy has several
            // blocks.
            return getHierarchy(hierarchyIndex, 0, cube, opi, filtered);
        }
        /// <summary>
        /// Returns the display hierarchy for the block of the member at memberIndex in the given hierarchy.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <param name="memberIndex"></param>
        /// <returns></returns>
        public Hierarchy getHierarchy(int hierarchyIndex, int memberIndex, Cube cube, OverrideProviderInterface opi, bool filtered = false)
        {
            // A hierarchy with only a main block has one display hierarchy; otherwise the block of
            // the member at that tuple selects the display hierarchy.
            QueryHierarchy qh = hierarchies[hierarchyIndex];
            if (hasOnlyMainBlock(hierarchyIndex)) return qh.getMainBlockDisplayHierarchy(cube, opi);
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            return qh.getDisplayHierarchies(cube, opi)[qcm.block];
        }

        internal bool hasHierarchies(Crossing crossing, Query query, bool serverOnly = true, bool exactMatch = true, bool orderMatters = true)
        {
            Dictionary<int, string> dictRelevantCrossingMemberCodeByDimTypeId;
            int[] relevantQueryChunkDimTypeIds;
            return hasHierarchies(crossing, query, out dictRelevantCrossingMemberCodeByDimTypeId, out relevantQueryChunkDimTypeIds, serverOnly, exactMatch, orderMatters);
        }
        /// <summary>
        /// Matches the chunk's hierarchies to a crossing's by dimension type Id, looking only at
        /// server hierarchies on both sides when serverOnly is set. It also returns the crossing's
        /// member code per dimension type and, per chunk hierarchy, the matched Id or 0. exactMatch
        /// requires the same set of relevant hierarchies; otherwise every crossing hierarchy must
        /// appear. orderMatters requires crossing order: crossing [A,B] against chunk [B,A] matches
        /// as a set but fails the order check.
        /// </summary>
        private bool hasHierarchies(Crossing crossing, Query query, out Dictionary<int, string> dictRelevantCrossingMemberCodeByDimTypeId, out int[] relevantQueryChunkDimTypeIds, bool serverOnly = true, bool exactMatch = true, bool orderMatters = true)
        {
            dictRelevantCrossingMemberCodeByDimTypeId = null;
            relevantQueryChunkDimTypeIds = null;
            if (crossing == null) return false;
            if (query == null) return false;
            TupleHM[] crossingTuples = crossing.getTuples(query);
            if (crossingTuples == null) return false;
            if (crossingTuples.Length == 0) return false;
            int chunkNumHierarchies = this.numHierarchies;
            if (!serverOnly)
            {
                // Without serverOnly the raw counts can be compared up front: the chunk needs at
                // least as many hierarchies as the crossing has tuples, and exactly as many for
                // exactMatch.
                if (chunkNumHierarchies < crossingTuples.Length) return false;
                if (chunkNumHierarchies != crossingTuples.Length && exactMatch) return false;
            }
            List<int> relevantCrossingDimTypeIds = new List<int>(crossingTuples.Length);
            dictRelevantCrossingMemberCodeByDimTypeId = new Dictionary<int, string>(crossingTuples.Length);
            for (int i = 0; i < crossingTuples.Length; i++)
            {
                Hierarchy curHier = crossingTuples[i].hierarchy;
                if (!serverOnly || curHier.isServer())
                {
                    relevantCrossingDimTypeIds.Add(curHier.dimensionTypeId);
                    dictRelevantCrossingMemberCodeByDimTypeId.Add(curHier.dimensionTypeId, crossingTuples[i].member.Code);
                }
            }
            relevantQueryChunkDimTypeIds = new int[chunkNumHierarchies];
            int numServerHierarchies = 0;
            List<int> intersectionOfHierarchyAndCrossingDimTypeIds = new List<int>(relevantCrossingDimTypeIds.Count);
            for (int hierarchyIndex = 0; hierarchyIndex < chunkNumHierarchies; hierarchyIndex++)
            {
                // query serves as the provider, and only the block of tuple 0 decides which
                // display hierarchy is compared.
                Hierarchy curHier = getHierarchy(hierarchyIndex, query.cube, query, false);
                if (!serverOnly || curHier.isServer())
                {
                    numServerHierarchies++;
                    if (relevantCrossingDimTypeIds.Contains(curHier.dimensionTypeId))
                    {
                        intersectionOfHierarchyAndCrossingDimTypeIds.Add(curHier.dimensionTypeId);
                        relevantQueryChunkDimTypeIds[hierarchyIndex] = curHier.dimensionTypeId;
                    }
                }
            }
            if (exactMatch)
            {
                if ((numServerHierarchies != relevantCrossingDimTypeIds.Count) || (intersectionOfHierarchyAndCrossingDimTypeIds.Count != relevantCrossingDimTypeIds.Count)) return false;
            }
            else if (intersectionOfHierarchyAndCrossingDimTypeIds.Count < relevantCrossingDimTypeIds.Count)
            {
                return false;
            }
            if (orderMatters)
            {
                for (int i = 0; i < relevantCrossingDimTypeIds.Count; i++)
                {
                    if (relevantCrossingDimTypeIds[i] != intersectionOfHierarchyAndCrossingDimTypeIds[i]) return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the first tuple whose members on the matched hierarchies carry the crossing's
        /// member codes, or -1. The tree and map are built first because the scan reads tuples.
        /// </summary>
        internal int getFirstMemberIndex(Crossing crossing, Query query, bool serverOnly = true, bool exactMatch = true, bool orderMatters = true)
        {
            Dictionary<int, string> dictRelevantCrossingMemberCodeByDimTypeId;
            int[] relevantQueryChunkDimTypeIds;
            if (!hasHierarchies(crossing, query, out dictRelevantCrossingMemberCodeByDimTypeId, out relevantQueryChunkDimTypeIds, serverOnly, exactMatch, orderMatters)) return -1;
            ensureTreeAndMap(query.cube, query);
            int memberTuples = numTuples;
            for (int i = 0; i < memberTuples; i++)
            {
                Member[] members = getMembers(i);
                bool found = true;
                for (int j = 0; j < members.Length; j++) {
                    // A relevantQueryChunkDimensionTypeId of 0 means the hierarchy is not part of the crossing
                    // and is not in dictRelevantCrossingMemberCodeByDimTypeId, so it is skipped.
                    int relevantQueryChunkDimensionTypeId = relevantQueryChunkDimTypeIds[j];
                    if (relevantQueryChunkDimensionTypeId == 0) continue;
                    // String CompareTo uses culture-sensitive comparison of the member codes.
                    if (members[j].Code.CompareTo(dictRelevantCrossingMemberCodeByDimTypeId[relevantQueryChunkDimensionTypeId]) != 0) { found = false; break; }
                }
                if (found) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns index into hierarchies array corresponding to the given dimension type code (string).
        /// Returns -1 if no corresponding hierarchy is found.
        /// </summary>
        /// <param name="dimTypeCode"></param>
        /// <returns></returns>
        public int getHierarchyIndex(string dimTypeCode)
        {
            // Matches on the QueryHierarchy's own dimension type code with culture-sensitive
            // CompareTo and returns the first hit.
            if (dimTypeCode == null) return -1;
            if (hierarchies == null || hierarchies.Length < 1) return -1;
            for (int i = 0; i < hierarchies.Length; i++) if (hierarchies[i].dimensionTypeCode.CompareTo(dimTypeCode) == 0) return i;
            return -1;
        }
        /// <summary>
        /// Returns index into hierarchies array corresponding to the given QueryHierarchy's metadata hierarchy dimension type.
        /// Returns -1 if no corresponding hierarchy is found.
        /// </summary>
        /// <param name="qh"></param>
        /// <returns></returns>
        public int getHierarchyIndex(QueryHierarchy qh, Cube cube, OverrideProviderInterface opi)
        {
            // The given QueryHierarchy is matched through the dimension type Id of its metadata
            // hierarchy, not by object identity.
            if (qh == null) return -1;
            Hierarchy h = qh.getMetaDataHierarchy(cube, opi);
            if (h == null) return -1;
            return getHierarchyIndex(h.dimensionTypeId, cube, opi);
        }
        /// <summary>
        /// Returns index into hierarchies array corresponding to the given dimension type Id.
        /// Returns -1 if no corresponding hierarchy is found.
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        /// <returns></returns>
        public int getHierarchyIndex(int dimensionTypeId, Cube cube, OverrideProviderInterface opi)
        {
            // Resolves each hierarchy's metadata hierarchy against cube and provider and returns
            // the first whose dimension type Id matches.
            if (hierarchies == null || hierarchies.Length < 1) return -1;
            for (int i = 0; i < hierarchies.Length; i++)
            {
                if ((hierarchies[i].getMetaDataHierarchy(cube, opi).dimensionTypeId) == dimensionTypeId) return i;
            }
            return -1;
        }

        /// <summary>
        /// Derives a dynamic hierarchy's node for a tuple from the member its dependency hierarchy
        /// holds at that tuple: the metadata hierarchy gives that member's property value, and the
        /// selected node holding that Member, compared by reference, is returned. A client
        /// calculated dependency member, or a value not among the selected ones, falls back to the
        /// non-selected node, which may be null. memberIndex stays unmapped because
        /// getQueryChunkMember applies the orderings to the dependency lookup itself.
        /// </summary>
        private QueryChunkMember getDynamicMember(int hierarchyIndex, int memberIndex)
        {
            if (!isDynamic(hierarchyIndex)) return null;
            if (_dynamicHierarchyDependencies == null || _dynamicHierarchyDependencies.Length == 0) return null;
            int depIndex = _dynamicHierarchyDependencies[hierarchyIndex];
            if (depIndex < 0 || depIndex >= hierarchies.Length) return null;
            QueryChunkMember dependentQCM = getQueryChunkMember(depIndex, memberIndex);
            if (dependentQCM == null || dependentQCM.member == null) return null;
            QueryHierarchy qh = hierarchies[hierarchyIndex];
            if (qh == null) return null;
            QueryChunkMember qcm = null;

            if (!dependentQCM.member.isClientCalculatedMember())
            {
                if (_metaDataHierarchies == null || _metaDataHierarchies.Length == 0) return null;
                // The cast holds for any hierarchy markDynamicQueryHierarchies marked, since it
                // marks only the hierarchy that implements IMemberProperty in each pair.
                Member mbr = ((IMemberProperty)_metaDataHierarchies[hierarchyIndex]).getMemberPropertyValue(dependentQCM.member);
                if (mbr == null) return null;
                if (_htMemberPropertyHierarchyMembers == null) return null;
                if (_htMemberPropertyHierarchyMembers.ContainsKey(qh.code))
                {
                    QueryChunkMember[] qcmArr = (QueryChunkMember[])_htMemberPropertyHierarchyMembers[qh.code];
                    foreach (QueryChunkMember fromArr in qcmArr)
                    {
                        if (fromArr.member == mbr)
                        {
                            qcm = fromArr;
                            break;
                        }
                    }
                }
            }
            if (qcm == null)
            {
                if (_htMemberPropertyHierarchyNonSelectedMember == null) return null;
                if (_htMemberPropertyHierarchyNonSelectedMember.ContainsKey(qh.code))
                {
                    qcm = (QueryChunkMember)_htMemberPropertyHierarchyNonSelectedMember[qh.code];
                }
            }
            return qcm;
        }
        /// <summary>
        /// Maps a display index to a map or crossproduct index: through the post-query order, then
        /// the sort order, then, in dynamic crossproduct mode only, the filter map; a step is
        /// skipped when the index is past its array. With post-query {2,0,1}, tuple order {1,2,0}
        /// and filter map {0,3,5}, display index 1 becomes 0, then 1, then 3.
        /// </summary>
        private int getQueryChunkMemberIndex(int memberIndex)
        {
            int queryChunkMemberIndex = memberIndex;
            if (_postQueryTupleOrder != null && queryChunkMemberIndex < _postQueryTupleOrder.Length) queryChunkMemberIndex = _postQueryTupleOrder[queryChunkMemberIndex];
            if (hasTupleOrder() && queryChunkMemberIndex < _tupleOrder.Length) queryChunkMemberIndex = _tupleOrder[queryChunkMemberIndex];
            if (isDynamicCrossProductMode() && isFiltered()) queryChunkMemberIndex = _filterMap[queryChunkMemberIndex];
            return queryChunkMemberIndex;
        }
        /// <summary>
        /// Dynamic crossproduct mode computes nodes: a dynamic hierarchy goes to getDynamicMember;
        /// any other is found by splitting the index with CommonUtils.getCubeIndices and taking,
        /// below the first child of each superior level, the child at that hierarchy's position. If
        /// the split of index 4 for cardinalities {2,3} is {1,1}, hierarchy 1 gives
        /// root.children[0].children[1]. Other modes read the map, building it first when missing.
        /// </summary>
        private QueryChunkMember getQueryChunkMember(int hierarchyIndex, int memberIndex)
        {
            int queryChunkMemberIndex = getQueryChunkMemberIndex(memberIndex);
            if (isDynamicCrossProductMode())
            {
                QueryChunkMember qcm;
                if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
                {
                    qcm = getDynamicMember(hierarchyIndex, memberIndex);
                }
                else
                {
                    // Missing cardinalities or multipliers mean no map was produced yet in
                    // crossproduct mode; produceMap fills them.
                    if (_crossproductCardinalities == null || _crossproductCardinalities.Length == 0) produceMap();
                    if (_crossproductMultipliers == null || _crossproductMultipliers.Length == 0) produceMap();
                    int[] idxs = CommonUtils.getCubeIndices(queryChunkMemberIndex, _crossproductMultipliers);
                    qcm = _memberTree;
                    for (int i = 0; i < hierarchyIndex; i++)
                    {
                        if (!isDynamicMemberPropertyHandling() || !isDynamic(i)) qcm = qcm.children[0];
                    }
                    qcm = qcm.children[idxs[hierarchyIndex]];
                }
                return qcm;
            }
            if (!hasMap) produceMap();
            return _map[hierarchyIndex, queryChunkMemberIndex];
        }




        /// <summary>
        /// Returns GARRETRA Metadata Member for QueryChunk.  Sorts and filters are respected if they exist for this query chunk.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <param name="memberIndex"></param>
        /// <returns></returns>
        public Member getMember(int hierarchyIndex, int memberIndex)
        {
            int block;
            return getMember(hierarchyIndex, memberIndex, out block);
        }
        public Member getMember(int hierarchyIndex, int memberIndex, out int block)
        {
            // block stays -1 when no node exists at that position, such as a dynamic value with no
            // non-selected node.
            block = -1;
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (qcm == null) return null;
            block = qcm.block;
            return qcm.member;
        }
        /// <summary>
        /// Appends Constants.Key_Separator after each member Id, skipping client hierarchies by
        /// default and writing 0 for non-server members when asked; any null member makes the whole
        /// key null. Ids 12 and 0 give 12, separator, 0, separator.
        /// </summary>
        public string getKey(int memberIndex, bool serverHierarchiesOnly = true, bool userZeroMemberIdForClientMembers = true)
        {
            string key = String.Empty;
            for (int hierarchyIndex = 0;hierarchyIndex < numHierarchies;hierarchyIndex++)
            {
                if (serverHierarchiesOnly && hierarchies[hierarchyIndex].clientHierarchy) continue;
                Member m = getMember(hierarchyIndex, memberIndex);
                if (m == null) return null;
                int memberId = m.Id;
                if (userZeroMemberIdForClientMembers && !m.isServer()) memberId = 0;
                key += memberId + Constants.Key_Separator;
            }
            return key;
        }
        /// <summary>
        /// Faster way to get an entire row of members when you need all of them. Will have the same
        /// sorting and filtering effects as repeated calls getMember for each hierarchyIndex.
        /// </summary>
        /// <param name="memberIndex"></param>
        /// <returns></returns>
        public Member[] getMembers(int memberIndex)
        {
            int[] blocks;
            return getMembers(memberIndex, out blocks);
        }
        public Member[] getMembers(int memberIndex, out int[] blocks)
        {
            Member[] ret = new Member[numHierarchies];
            blocks = new int[numHierarchies];
            for (int i = 0; i < numHierarchies; i++)
            {
                int block;
                ret[i] = getMember(i, memberIndex, out block);
                blocks[i] = block;
            }
            return ret;
        }
        private int getChunkNumHierarchies()
        {
            // Crossproduct mode counts the hierarchies array; otherwise the map's rows, falling
            // back to the array before a map exists.
            if (isCrossproductMode())
            {
                if (hierarchies == null) return 0;
                return hierarchies.Length;
            }
            else
            {
                if (!hasMap) return hierarchies.Length;
                return _map.GetLength(0);
            }
        }
        private int getChunkNumTuples()
        {
            // A filter map decides the count whenever present. Crossproduct mode multiplies the
            // first cardinality by its multiplier, even though the map may be a 1x1 placeholder;
            // otherwise the map's columns, and 0 before any map.
            if (isFiltered()) return _filterMap.Length;
            if (isCrossproductMode())
            {
                if (_crossproductCardinalities == null || _crossproductCardinalities.Length == 0) return 0;
                if (_crossproductMultipliers == null || _crossproductMultipliers.Length == 0) return 0;
                return _crossproductCardinalities[0] * _crossproductMultipliers[0];
            }
            else
            {
                if (!hasMap) return 0;
                return _map.GetLength(1);
            }
        }


        private bool hasOnlyMainBlock(int hierarchyIndex)
        {
            return hierarchies[hierarchyIndex].hasOnlyMainBlock();
        }
        public bool isMainBlockMember(int hierarchyIndex, int memberIndex)
        {
            if (hasOnlyMainBlock(hierarchyIndex)) return true;
            int mainBlockIndex = hierarchies[hierarchyIndex].getMainBlockIndex();
            if (getQueryChunkMember(hierarchyIndex, memberIndex).block == mainBlockIndex) return true;
            return false;
        }
        public bool isFirstLocalMember(int hierarchyIndex, int memberIndex)
        {
            return isFirstLocalMember(hierarchyIndex, memberIndex, true);
        }
        /// <summary>
        /// Local members are the siblings under the same superior members: the tree siblings or,
        /// when filtering is considered and active, the distinct members from getMappedSiblings. A
        /// member is first when it leads that list or, in a multi-block hierarchy, when the
        /// previous sibling is in another block. With blocks {0,0,1,1}, positions 0 and 2 are
        /// first.
        /// </summary>
        public bool isFirstLocalMember(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
            {
                Global.DebugMessage("QueryChunk::isFirstLocalMember called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info);
                return false;
            }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (considerFiltering && isFiltered())
            {
                int idx = -1;
                QueryChunkMember[] mappedSiblings = getMappedSiblings(hierarchyIndex, memberIndex, qcm, true, out idx);
                if (idx == 0) return true;
                if (!hasOnlyMainBlock(hierarchyIndex) && mappedSiblings[idx - 1].block != qcm.block) return true;
                return false;
            }
            else
            {
                // Reference comparison: only this exact node counts as the first child.
                if (qcm.parent.children[0] == qcm) return true;
                if (!hasOnlyMainBlock(hierarchyIndex))
                {
                    int idx = qcm.parent.getChildIndex(qcm);
                    if (qcm.parent.children[idx - 1].block != qcm.block) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of isFirstLocalMember: last in the list, or followed by a sibling in another
        /// block. With blocks {0,0,1,1}, positions 1 and 3 are last.
        /// </summary>
        public bool isLastLocalMember(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
            {
                Global.DebugMessage("QueryChunk::isLastLocalMember called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info);
                return false;
            }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (considerFiltering && isFiltered())
            {
                int idx = -1;
                QueryChunkMember[] mappedSiblings = getMappedSiblings(hierarchyIndex, memberIndex, qcm, true, out idx);
                if (idx == mappedSiblings.Length - 1) return true;
                if (!hasOnlyMainBlock(hierarchyIndex) && mappedSiblings[idx + 1].block != qcm.block) return true;
                return false;
            }
            else
            {
                if (qcm.parent.children[qcm.parent.children.Length - 1] == qcm) return true;
                if (!hasOnlyMainBlock(hierarchyIndex))
                {
                    int idx = qcm.parent.getChildIndex(qcm);
                    if (qcm.parent.children[idx + 1].block != qcm.block) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Null when the member is first in its block. For the last hierarchy the previous tuple is
        /// read directly, unless a filter is active but not to be considered; otherwise the
        /// previous entry among the mapped siblings or the tree siblings is returned.
        /// </summary>
        public Member getPreviousLocalMember(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::getPreviousLocalMember called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return null; }
            if (isFirstLocalMember(hierarchyIndex, memberIndex, considerFiltering)) return null;
            if (considerFiltering || !isFiltered())
            {
                if (hierarchyIndex == numHierarchies - 1) return getMember(hierarchyIndex, memberIndex - 1);
            }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (considerFiltering && isFiltered())
            {
                int idx = -1;
                QueryChunkMember[] mappedSiblings = getMappedSiblings(hierarchyIndex, memberIndex, qcm, true, out idx);
                return mappedSiblings[idx - 1].member;
            }
            int chdIdx = qcm.parent.getChildIndex(qcm);
            return qcm.parent.children[chdIdx - 1].member;
        }
        /// <summary>
        /// Mirror of getPreviousLocalMember, stepping to the next tuple or sibling; null when the
        /// member is last in its block.
        /// </summary>
        public Member getNextLocalMember(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::getNextLocalMember called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return null; }
            if (isLastLocalMember(hierarchyIndex, memberIndex, considerFiltering)) return null;
            if (considerFiltering || !isFiltered())
            {
                if (hierarchyIndex == numHierarchies - 1) return getMember(hierarchyIndex, memberIndex + 1);
            }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (considerFiltering && isFiltered())
            {
                int idx = -1;
                QueryChunkMember[] mappedSiblings = getMappedSiblings(hierarchyIndex, memberIndex, qcm, true, out idx);
                return mappedSiblings[idx + 1].member;
            }
            int chdIdx = qcm.parent.getChildIndex(qcm);
            return qcm.parent.children[chdIdx + 1].member;
        }
        public int getNumLocalMembers(int hierarchyIndex, int memberIndex)
        {
            return getNumLocalMembers(hierarchyIndex, memberIndex, true);
        }
        /// <summary>
        /// A dynamic hierarchy reports its selected values, not counting the non-selected node;
        /// otherwise the mapped siblings when filtering is considered and active, else the tree
        /// siblings.
        /// </summary>
        public int getNumLocalMembers(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
            {
                int count = 0;
                QueryChunkMember[] qcms = (QueryChunkMember[])_htMemberPropertyHierarchyMembers[hierarchies[hierarchyIndex].code];
                if (qcms != null) count = qcms.Length;
                return count;
            }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (considerFiltering && isFiltered()) return getMappedSiblings(hierarchyIndex, memberIndex, qcm).Length;
            else return qcm.parent.children.Length;
        }
        /// <summary>
        /// Walks back from memberIndex while the superior members match and the block stays the
        /// same, and returns the first tuple of that run. Blocks {0,0,1,1} under one parent with
        /// memberIndex 3: tuple 1 is in block 0, so 2 is returned.
        /// </summary>
        public int getLocalMembersStartMemberIndexBlockAware(int hierarchyIndex, int memberIndex)
        {
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (qcm == null) return -1;
            int i = memberIndex - 1;
            for (; i >= 0; i--) if (!compareParents(hierarchyIndex, i, memberIndex) || getQueryChunkMember(hierarchyIndex, i).block != qcm.block) break;
            return i + 1;
        }
        /// <summary>
        /// Forward counterpart of the block-aware start search; returns the last tuple of the run,
        /// or -1 when there is no node.
        /// </summary>
        public int getLocalMembersEndMemberIndexBlockAware(int hierarchyIndex, int memberIndex)
        {
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (qcm == null) return -1;
            int numMembers = numTuples;
            int i = memberIndex + 1;
            for (; i < numMembers; i++) if (!compareParents(hierarchyIndex, i, memberIndex) || getQueryChunkMember(hierarchyIndex, i).block != qcm.block) break;
            return i - 1;
        }
        /// <summary>
        /// Tuples sharing the superior members form a contiguous run; for hierarchy 0
        /// compareParents is always true, so the start is 0.
        /// </summary>
        public int getLocalMembersStartMemberIndex(int hierarchyIndex, int memberIndex)
        {
            int i = memberIndex - 1;
            for (; i >= 0; i--) if (!compareParents(hierarchyIndex, i, memberIndex)) break;
            return i + 1;
        }
        /// <summary>
        /// Hierarchy 0 has no superior members, so its run spans all tuples and the scan is
        /// skipped.
        /// </summary>
        public int getLocalMembersEndMemberIndex(int hierarchyIndex, int memberIndex)
        {
            bool considerOwner = true;
            if (hierarchyIndex == 0) considerOwner = false;
            int numMembers = numTuples;
            int i = memberIndex + 1;
            if (considerOwner) { for (; i < numMembers; i++) if (!compareParents(hierarchyIndex, i, memberIndex)) break; }
            else i = numMembers;
            return i - 1;
        }
        public int getSizeLocalMembers(int hierarchyIndex, int memberIndex)
        {
            return getSizeLocalMembers(hierarchyIndex, memberIndex, true);
        }
        /// <summary>
        /// For the last hierarchy this counts sibling members; for any other it counts the tuples
        /// in the run sharing superior members. Hierarchies of 2 and 3 members in a full
        /// crossproduct: hierarchy 1 gives 3, hierarchy 0 gives all 6 tuples.
        /// </summary>
        public int getSizeLocalMembers(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            if (hierarchyIndex == numHierarchies - 1) return getNumLocalMembers(hierarchyIndex, memberIndex, considerFiltering);
            int lmStart = getLocalMembersStartMemberIndex(hierarchyIndex, memberIndex);
            int lmEnd = getLocalMembersEndMemberIndex(hierarchyIndex, memberIndex);
            return lmEnd - lmStart + 1;
        }
        /// <summary>
        /// Outside crossproduct mode the given parent simply gets the new children. In crossproduct
        /// mode the parent argument is ignored: the level is reached along the first-child chain,
        /// with -1 as the root, and the subtree under the old first child moves under the new first
        /// child and is re-parented, while every other new child gets no children. This keeps the
        /// rule that only first children carry the next level.
        /// </summary>
        private void setChildren(int parentHierarchyIndex, QueryChunkMember parent, QueryChunkMember[] children)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(parentHierarchyIndex)) { Global.DebugMessage("QueryChunk::setChildren called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + parentHierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            if (!isCrossproductMode())
            {
                if (parent == null) { Global.DebugMessage("QueryChunk::setChildren: No parent member passed in non-crossproduct case.", Global.DebugMessageLevel.Error); return; }
                parent.children = children;
            }
            else
            {
                // Valid crossproduct parent indices run from -1, the root, to the second-to-last
                // hierarchy, since the last hierarchy has no children.
                if (parentHierarchyIndex < -1 || (hierarchies != null && parentHierarchyIndex > hierarchies.Length - 2)) { Global.DebugMessage("QueryChunk::setChildren: Invalid hierarchy index of " + parentHierarchyIndex + ".", Global.DebugMessageLevel.Error); return; }
                QueryChunkMember qcmParentHierarchy = null;
                if (parentHierarchyIndex == -1) qcmParentHierarchy = _memberTree;
                else
                {
                    qcmParentHierarchy = _memberTree;
                    // Descends at most parentHierarchyIndex + 1 levels, skipping dynamic
                    // hierarchies, which have no tree level.
                    for (int i = -1; i < parentHierarchyIndex; i++)
                    {
                        if (qcmParentHierarchy == null || qcmParentHierarchy.children == null || qcmParentHierarchy.children.Length == 0) break;
                        if (!isDynamicMemberPropertyHandling() || !isDynamic(i)) qcmParentHierarchy = qcmParentHierarchy.children[0];
                    }
                }
                if (qcmParentHierarchy == null) { Global.DebugMessage("QueryChunk::setChildren: Could not get parent hierarchy's first member.", Global.DebugMessageLevel.Error); return; }
                QueryChunkMember[] subhierarchyChildren = null;
                // The inferior subtree is saved before the children are replaced so it can be
                // reattached under the new first child.
                if (qcmParentHierarchy.children != null && qcmParentHierarchy.children.Length != 0 && qcmParentHierarchy.children[0] != null) subhierarchyChildren = qcmParentHierarchy.children[0].children;
                qcmParentHierarchy.children = children;
                if (qcmParentHierarchy.children != null && qcmParentHierarchy.children.Length != 0 && qcmParentHierarchy.children[0] != null)
                {
                    for (int i = 0; i < qcmParentHierarchy.children.Length; i++)
                    {
                        if (i == 0)
                        {
                            qcmParentHierarchy.children[0].children = subhierarchyChildren;
                            if (subhierarchyChildren != null && subhierarchyChildren.Length != 0) for (int j = 0; j < subhierarchyChildren.Length; j++) subhierarchyChildren[j].parent = qcmParentHierarchy.children[0];
                        }
                        else qcmParentHierarchy.children[i].children = null;
                    }
                }
            }
        }

        /// <summary>
        /// At hierarchy 0 tuples always share parents; otherwise they must match at the hierarchy
        /// just above.
        /// </summary>
        public bool compareParents(int hierarchyIndex, int member1, int member2)
        {
            if (hierarchyIndex == 0) return true;
            return compareMembers(hierarchyIndex - 1, member1, member2);
        }
        /// <summary>
        /// Nodes are compared by reference. In crossproduct mode one node is shared under different
        /// superior members, so all superior hierarchies are checked too: tuples (A,X) and (B,X)
        /// share node X but differ at hierarchy 0, so they do not match at hierarchy 1.
        /// </summary>
        public bool compareMembers(int hierarchyIndex, int member1, int member2)
        {
            if (hierarchyIndex < 0) return false; // no parent hierarchies for 0th hierarchy and no inclusive comparison allowed
            QueryChunkMember qcmMember1 = getQueryChunkMember(hierarchyIndex, member1);
            QueryChunkMember qcmMember2 = getQueryChunkMember(hierarchyIndex, member2);
            if (qcmMember1 != qcmMember2) return false;
            if (isCrossproductMode())
            {
                for (int i = hierarchyIndex - 1; i >= 0; i--)
                {
                    if (getQueryChunkMember(i, member1) != getQueryChunkMember(i, member2)) return false;
                }
            }
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex) && !isCrossproductMode())
            {
                // Dynamically handled hierarchies share members across tuples, so the members of the superior hierarchies must be compared too.
                for (int i = hierarchyIndex - 1; i >= 0; i--)
                {
                    if (getQueryChunkMember(i, member1) != getQueryChunkMember(i, member2)) return false;
                }
            }
            return true;
        }
        private QueryChunkMember[] getMappedSiblings(int hierarchyIndex, int memberIndex, QueryChunkMember qcm)
        {
            int idx = -1;
            return getMappedSiblings(hierarchyIndex, memberIndex, qcm, false, out idx);
        }
        /// <summary>
        /// With a filter active, local members are rebuilt from visible tuples: the run sharing
        /// superior members is scanned and an entry added each time the member differs from the
        /// previous tuple. Members X,X,Y,Y,Z give [X,Y,Z], and idx for Y is 1. Without a filter the
        /// tree siblings and the node's child index are returned.
        /// </summary>
        private QueryChunkMember[] getMappedSiblings(int hierarchyIndex, int memberIndex, QueryChunkMember qcm, bool returnIdx, out int idx)
        {
            idx = -1;
            if (qcm == null) qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (qcm == null) return null;
            if (isFiltered())
            {
                int lmStart = getLocalMembersStartMemberIndex(hierarchyIndex, memberIndex);
                int lmEnd = getLocalMembersEndMemberIndex(hierarchyIndex, memberIndex);
                int lmIdx = 0;
                ArrayList mappedSiblings = new ArrayList();
                QueryChunkMember cur = getQueryChunkMember(hierarchyIndex, lmStart);
                mappedSiblings.Add(cur);
                if (returnIdx && cur == qcm) idx = lmIdx;
                for (int i = lmStart + 1; i <= lmEnd; i++)
                {
                    if (!compareMembers(hierarchyIndex, i - 1, i))
                    {
                        lmIdx++;
                        cur = getQueryChunkMember(hierarchyIndex, i);
                        mappedSiblings.Add(cur);
                        if (returnIdx && cur == qcm) idx = lmIdx;
                    }
                }
                return (QueryChunkMember[])mappedSiblings.ToArray(typeof(QueryChunkMember));
            }
            else
            {
                if (qcm.parent == null) return null;
                if (returnIdx) idx = qcm.parent.getChildIndex(qcm);
                return qcm.parent.children;
            }
        }
        public Member[][] getLocalMembers(int hierarchyIndex, int memberIndex)
        {
            return getLocalMembers(hierarchyIndex, memberIndex, true);
        }
        public Member[][] getLocalMembers(int hierarchyIndex, int memberIndex, bool considerFiltering)
        {
            int idx, idx2;
            return getLocalMembers(hierarchyIndex, memberIndex, out idx, out idx2, considerFiltering);
        }
        public Member[][] getLocalMembers(int hierarchyIndex, int memberIndex, out int idx, out int idx2)
        {
            return getLocalMembers(hierarchyIndex, memberIndex, out idx, out idx2, true);
        }
        /// <summary>
        /// Returns local members split into consecutive runs of equal block, with idx the member's
        /// position in its run and idx2 the run's ordinal. Blocks {0,0,1} with the member third
        /// give [[m0,m1],[m2]], idx 0, idx2 1. Single-block hierarchies give one array; a dynamic
        /// hierarchy gives its selected values, with idx -1 when the tuple holds the non-selected
        /// node.
        /// </summary>
        public Member[][] getLocalMembers(int hierarchyIndex, int memberIndex, out int idx, out int idx2, bool considerFiltering)
        {
            QueryChunkMember cur = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
            {
                QueryChunkMember[] members = (QueryChunkMember[])_htMemberPropertyHierarchyMembers[hierarchies[hierarchyIndex].code];
                idx = -1;
                idx2 = 0;
                Member[] marr = new Member[members.Length];
                for (int i = 0; i < members.Length; i++)
                {
                    marr[i] = members[i].member;
                    if (cur == members[i]) idx = i;
                }
                return new Member[][] { marr };
            }
            idx = -1;
            idx2 = -1;
            ArrayList localMbrsInCurrentBlock = new ArrayList();
            ArrayList localMbrsInCurrentBlockPerBlock = new ArrayList();
            int mainOrOtherBlockIndex = 0;
            int bigArrayIndex = 0;
            int memberIndexInBlock = 0;
            if (considerFiltering && isFiltered())
            {
                int lclinx = -1;
                QueryChunkMember[] mappedSiblings = getMappedSiblings(hierarchyIndex, memberIndex, cur, true, out lclinx);
                if (hasOnlyMainBlock(hierarchyIndex))
                {
                    Member[] memsLclFilter = new Member[mappedSiblings.Length];
                    idx = lclinx;
                    for (int i = 0; i < mappedSiblings.Length; i++) memsLclFilter[i] = mappedSiblings[i].member;
                    idx2 = 0;
                    return new Member[][] { memsLclFilter };
                }
                mainOrOtherBlockIndex = mappedSiblings[0].block;
                for (int i = 0; i < mappedSiblings.Length; i++)
                {
                    QueryChunkMember temp = (QueryChunkMember)mappedSiblings[i];
                    if (temp.block != mainOrOtherBlockIndex)
                    {
                        mainOrOtherBlockIndex = temp.block;
                        localMbrsInCurrentBlockPerBlock.Add(localMbrsInCurrentBlock.ToArray(typeof(Member)));
                        bigArrayIndex++;
                        localMbrsInCurrentBlock.Clear();
                        memberIndexInBlock = 0;
                    }
                    if (temp == cur)
                    {
                        idx = memberIndexInBlock;
                        idx2 = bigArrayIndex;
                    }
                    localMbrsInCurrentBlock.Add(temp.member);
                    memberIndexInBlock++;
                }
                if (localMbrsInCurrentBlock.Count > 0) localMbrsInCurrentBlockPerBlock.Add(localMbrsInCurrentBlock.ToArray(typeof(Member)));
                return (Member[][])localMbrsInCurrentBlockPerBlock.ToArray(typeof(Member[]));
            }
            else
            {
                if (hasOnlyMainBlock(hierarchyIndex))
                {
                    Member[] mems = new Member[cur.parent.children.Length];
                    idx = -1;
                    for (int i = 0; i < cur.parent.children.Length; i++)
                    {
                        QueryChunkMember qcHere = cur.parent.children[i];
                        if (qcHere == cur) idx = i;
                        mems[i] = qcHere.member;
                    }
                    idx2 = 0;
                    return new Member[][] { mems };
                }
                mainOrOtherBlockIndex = cur.parent.children[0].block;
                for (int i = 0; i < cur.parent.children.Length; i++)
                {
                    QueryChunkMember qc = cur.parent.children[i];
                    if (qc.block != mainOrOtherBlockIndex)
                    {
                        mainOrOtherBlockIndex = qc.block;
                        localMbrsInCurrentBlockPerBlock.Add(localMbrsInCurrentBlock.ToArray(typeof(Member)));
                        bigArrayIndex++;
                        localMbrsInCurrentBlock.Clear();
                        memberIndexInBlock = 0;
                    }
                    if (qc == cur)
                    {
                        idx = memberIndexInBlock;
                        idx2 = bigArrayIndex;
                    }
                    localMbrsInCurrentBlock.Add(qc.member);
                    memberIndexInBlock++;
                }
                if (localMbrsInCurrentBlock.Count > 0) localMbrsInCurrentBlockPerBlock.Add(localMbrsInCurrentBlock.ToArray(typeof(Member)));
                return (Member[][])localMbrsInCurrentBlockPerBlock.ToArray(typeof(Member[]));
            }
        }

        /// <summary>
        /// Inclusive range of tuple indices, as produced by memberRanges.
        /// </summary>
        public class MemberRange { public int startMemberIndex; public int endMemberIndex; }
        /// <summary>
        /// Removes numToRemove siblings right after the member, or right before it in a reversed
        /// hierarchy, then rebuilds the map. Siblings [a,b,c,d] at b with 2 remove c and d;
        /// reversed, at d with 2, remove b and c. Nothing changes while a considered filter is
        /// active.
        /// </summary>
        public void removeMembers(int hierarchyIndex, int memberIndex, int numToRemove, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::removeMembers called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return; }
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            QueryChunkMember parent = qcm.parent;
            if (considerFiltering && isFiltered()) { Global.DebugMessage("removeMembers with filtering considered is not supported.", Global.DebugMessageLevel.Warn); return; }
            int qcmHierarchyIndex = parent.getChildIndex(qcm);
            ArrayList children = new ArrayList(parent.children);
            int rangeIndex = qcmHierarchyIndex + 1;
            if (hierarchies[hierarchyIndex].isReversed()) rangeIndex = qcmHierarchyIndex - numToRemove;
            children.RemoveRange(rangeIndex, numToRemove);
            // setChildren expects the nearest non-dynamic hierarchy above, since dynamic
            // hierarchies have no tree level; the same lookup recurs wherever children are
            // replaced.
            int referenceHierarchy = hierarchyIndex - 1;
            if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
            setChildren(referenceHierarchy, parent, (QueryChunkMember[])children.ToArray(typeof(QueryChunkMember)));
            produceMap();
        }
        /// <summary>
        /// Each new node is a Clone of the original with only its member replaced. Insertion runs
        /// backwards at one fixed slot so the final order matches members: [a,b] with {x,y} after a
        /// gives [a,x,y,b]; reversed, before a, gives [x,y,a,b]. The public overload rebuilds the
        /// map afterwards.
        /// </summary>
        private void insertMembers(int hierarchyIndex, QueryChunkMember qcmOrig, Member[] members, bool considerFiltering)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::insertMembers called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            QueryChunkMember parent = qcmOrig.parent;
            if (considerFiltering && isFiltered()) { Global.DebugMessage("insertMembers with filtering considered is not supported.", Global.DebugMessageLevel.Warn); return; }
            int qcmHierarchyIndex = parent.getChildIndex(qcmOrig);
            ArrayList children = new ArrayList(parent.children);
            for (int i = members.Length - 1; i >= 0; i--)
            {
                QueryChunkMember qcm = (QueryChunkMember)qcmOrig.Clone();
                qcm.member = members[i];
                if (hierarchies[hierarchyIndex].isReversed()) children.Insert(qcmHierarchyIndex, qcm);
                else children.Insert(qcmHierarchyIndex + 1, qcm);
            }
            int referenceHierarchy = hierarchyIndex - 1;
            if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
            setChildren(referenceHierarchy, parent, (QueryChunkMember[])children.ToArray(typeof(QueryChunkMember)));
        }
        public void insertMembers(int hierarchyIndex, int memberIndex, Member[] members, bool considerFiltering)
        {
            QueryChunkMember qcmOrig = getQueryChunkMember(hierarchyIndex, memberIndex);
            insertMembers(hierarchyIndex, qcmOrig, members, considerFiltering);
            produceMap();
        }
        /// <summary>
        /// Replaces siblings with clones of the original node carrying the new members. In a
        /// single-block hierarchy they replace all children; otherwise only the original's block,
        /// at the position of that block's first child. Children [a(0), b(0), c(1)] with {x} set at
        /// a give [x, c].
        /// </summary>
        private void setMembers(QueryChunkMember qcmOrig, Member[] members, int hierarchyIndex)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::setMembers called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            QueryChunkMember parent = qcmOrig.parent;
            ArrayList qcms = new ArrayList();
            foreach (Member m in members)
            {
                QueryChunkMember qcm = (QueryChunkMember)qcmOrig.Clone();
                qcm.member = m;
                qcms.Add(qcm);
            }
            int referenceHierarchy = hierarchyIndex - 1;
            if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
            if (hasOnlyMainBlock(hierarchyIndex))
            {
                setChildren(referenceHierarchy, parent, (QueryChunkMember[])qcms.ToArray(typeof(QueryChunkMember)));
                return;
            }
            int blockIndex = qcmOrig.block;
            bool done = false;
            ArrayList childList = new ArrayList();
            foreach (QueryChunkMember ch in parent.children)
            {
                if (!done && ch.block == blockIndex)
                {
                    childList.AddRange((QueryChunkMember[])qcms.ToArray(typeof(QueryChunkMember)));
                    done = true;
                }
                if (ch.block != blockIndex) childList.Add(ch);

            }
            setChildren(referenceHierarchy, parent, (QueryChunkMember[])childList.ToArray(typeof(QueryChunkMember)));
        }
        public void setMembers(int hierarchyIndex, int memberIndex, Member[] members)
        {
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex)) { Global.DebugMessage("QueryChunk::setMembers called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return; }
            QueryChunkMember qcmOrig = getQueryChunkMember(hierarchyIndex, memberIndex);
            setMembers(qcmOrig, members, hierarchyIndex);
            produceMap();
        }
        public int mapSize()
        {
            if (!this.hasMap) return 0;
            // Counts cells, including the 1x1 placeholder of dynamic crossproduct mode.
            return _map.GetLength(0) * _map.GetLength(1);
        }

        /// <summary>
        /// Diagnostic count of tree nodes, root included, plus dynamic value nodes and non-null
        /// non-selected nodes. In crossproduct mode the tree count is checked against 1 plus the
        /// sum of non-dynamic cardinalities, since only first children carry the next level:
        /// cardinalities {2,3} expect 6 nodes.
        /// </summary>
        public int countQCMs()
        {
            int[] ctA = new int[1];
            ctA[0] = 0;
            countQCMs(_memberTree, ctA);
            if (isCrossproductMode())
            {
                if (this.hierarchies == null || this.hierarchies.Length == 0 || 
                    _crossproductCardinalities == null || _crossproductCardinalities.Length != this.hierarchies.Length) Global.DebugMessage("------------------------ countQCMs: Bad state!", Global.DebugMessageLevel.Info);
                else
                {
                    int derivedcnt = 0;
                    for (int i = 0; i < this.hierarchies.Length; i++)
                    {
                        if (!isDynamicMemberPropertyHandling() || !isDynamic(i)) derivedcnt += _crossproductCardinalities[i];
                    }
                    derivedcnt++;
                    if (derivedcnt != ctA[0]) Global.DebugMessage("------------------------ countQCMs: Expected " + derivedcnt + ", found " + ctA[0] + "!", Global.DebugMessageLevel.Info);
                }
            }
            if (isDynamicMemberPropertyHandling())
            {
                int cumulativecount = 0;
                if (_htMemberPropertyHierarchyMembers != null)
                {
                    ICollection keys = _htMemberPropertyHierarchyMembers.Keys;
                    if (keys != null && keys.Count > 0)
                    {
                        foreach (object key in keys)
                        {
                            QueryChunkMember[] qcms = (QueryChunkMember[])_htMemberPropertyHierarchyMembers[key];
                            if (qcms != null)
                            {
                                cumulativecount += qcms.Length;
                            }
                        }
                    }
                }
                if (_htMemberPropertyHierarchyNonSelectedMember != null)
                {
                    ICollection keys = _htMemberPropertyHierarchyNonSelectedMember.Keys;
                    if (keys != null && keys.Count > 0)
                    {
                        foreach (object key in keys)
                        {
                            if (_htMemberPropertyHierarchyNonSelectedMember[key] != null)
                            {
                                cumulativecount++;
                            }
                        }
                    }
                }
                ctA[0] += cumulativecount;
            }
            return ctA[0];
        }
        /// <summary>
        /// ctA is a one-element array so every recursion level adds to the same counter.
        /// </summary>
        private void countQCMs(QueryChunkMember qcm, int[] ctA)
        {
            ctA[0]++;
            if (qcm.children == null || qcm.children.Length == 0) return;
            foreach (QueryChunkMember child in qcm.children) countQCMs(child, ctA);

        }
        /// <summary>
        /// Adds the node for member memberIndex of tree level hierarchyIndex under parent, sizing
        /// the parent's children array on first use to that level's member count, then recurses
        /// into each member of the next level. hierarchyMembers and blocks are indexed by tree
        /// level, which toMapHierarchyIndex converts. In crossproduct mode only member 0 recurses:
        /// levels [[A,B],[X,Y]] give A with children X and Y and a childless B, where
        /// non-crossproduct mode gives B its own X and Y.
        /// </summary>
        private void produceInitialTree(QueryChunkMember parent, Member member, Member[][] hierarchyMembers, int hierarchyIndex, int[][] blocks, int memberIndex, Cube cube, OverrideProviderInterface opi)
        {
            int mapHierarchyIndex = toMapHierarchyIndex(hierarchyIndex);
            if (mapHierarchyIndex == -1) { Global.DebugMessage("QueryChunk::produceInitialTree produced a -1 map hierarchy index (hi:" + hierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return; }
            if (isDynamicMemberPropertyHandling() && isDynamic(mapHierarchyIndex)) { Global.DebugMessage("QueryChunk::produceInitialTree called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + mapHierarchyIndex + ", mi:" + memberIndex + ").", Global.DebugMessageLevel.Info); return; }
            Hierarchy mdh = hierarchies[mapHierarchyIndex].getMetaDataHierarchy(cube, opi);
            QueryChunkMember qcm = new QueryChunkMember();
            qcm.parent = parent;
            qcm.member = member;
            qcm.block = blocks[hierarchyIndex][memberIndex];
            ptFinal.start();
            if (parent.children == null)
            {
                int numKids = hierarchyMembers[hierarchyIndex].Length;
                parent.children = new QueryChunkMember[numKids];
            }
            parent.children[memberIndex] = qcm;
            ptFinal.end();
            if (isCrossproductMode() && memberIndex != 0) return;
            if (hierarchyIndex < hierarchyMembers.Length-1)
            {
                for (int i = 0; i < hierarchyMembers[hierarchyIndex+1].Length; i++) produceInitialTree(qcm, hierarchyMembers[hierarchyIndex+1][i], hierarchyMembers, hierarchyIndex+1, blocks, i, cube, opi);
            }
        }
        /// <summary>
        /// Fills out a stored display tree per block: the children in a block are collected, their
        /// common ancestor and every ancestor below it found, and the member set becomes what
        /// h.getMembers returns for those ancestors, or for the whole hierarchy when there is no
        /// common ancestor. That set, in the hierarchy's full order, replaces the children;
        /// existing nodes are reused and new ones are clones of the first child with block i.
        /// </summary>
        private void patchDisplayTree(QueryChunkMember member, Hierarchy[][] hierarchies, int hierarchyIndex)
        {
            if (slicer) return;
            if (member.children == null || member.children.Length == 0) return;
            int mapHierarchyIndex = toMapHierarchyIndex(hierarchyIndex);
            if (mapHierarchyIndex == -1) { Global.DebugMessage("QueryChunk::patchDisplayTree produced a -1 map hierarchy index (hi:" + hierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            if (isDynamicMemberPropertyHandling() && isDynamic(mapHierarchyIndex)) { Global.DebugMessage("QueryChunk::patchDisplayTree called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + mapHierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            // The hierarchies parameter, indexed by tree level and block, shadows the property;
            // this.hierarchies supplies the QueryHierarchy further down.
            Hierarchy[] displayHierarchiesA = hierarchies[hierarchyIndex];
            List<QueryChunkMember> patchedChildren = new List<QueryChunkMember>();
            for (int i = 0; i < displayHierarchiesA.Length; i++)
            {
                Hierarchy h = hierarchies[hierarchyIndex][i];
                int blockChildCount = 0;
                for (int j = 0; j < member.children.Length; j++) if (member.children[j].block == i) blockChildCount++;
                Dictionary<Member, int> indexInQueryHierarchyForMember = new Dictionary<Member, int>(blockChildCount);
                Member[] blockMembers = new Member[blockChildCount];
                int idx2 = 0;
                for (int j = 0; j < member.children.Length; j++)
                {
                    if (member.children[j].block == i)
                    {
                        Member mem = member.children[j].member;
                        // A member repeated within one block keeps only its first node, so the
                        // rebuilt children hold each member once.
                        if (!indexInQueryHierarchyForMember.ContainsKey(mem)) indexInQueryHierarchyForMember.Add(mem, j);
                        else Global.DebugMessage("Duplicate member found in same block in patchDisplayTree!", Global.DebugMessageLevel.Warn);
                        blockMembers[idx2] = mem;
                        idx2++;
                    }
                }
                Member[] ca = h.getCommonAncestors(blockMembers);
                Member root = null;
                if (ca != null && ca.Length > 0) root = ca[0];
                List<Member> ancestors = new List<Member>();
                Dictionary<Member, bool> ancestorTested = new Dictionary<Member, bool>();
                foreach (Member m in blockMembers)
                {
                    Member cur = h.getParent(m);
                    while (cur != root)
                    {
                        if (!ancestorTested.ContainsKey(cur))
                        {
                            ancestors.Add(cur);
                            ancestorTested.Add(cur, true);
                        }
                        cur = h.getParent(cur);
                    }
                }
                List<Member> mbrList = new List<Member>();
                QueryHierarchy queryHierarchy = this.hierarchies[mapHierarchyIndex];
                if (root == null) mbrList.AddRange(h.getMembers(false, queryHierarchy.isReversed()));
                else ancestors.Add(root);
                foreach (Member m in ancestors) mbrList.AddRange(h.getMembers(m, false, queryHierarchy.isReversed()));
                Dictionary<Member, bool> mbrs = new Dictionary<Member, bool>(mbrList.Count);
                foreach (Member m in mbrList) if (!mbrs.ContainsKey(m)) mbrs.Add(m, true);
                string key = h.dimensionTypeCode + Constants.Key_Separator + i;
                Member[] allMbrs = null;

                if (_dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock == null || !_dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock.TryGetValue(key, out allMbrs))
                {
                    allMbrs = h.getMembers(true, queryHierarchy.isReversed());
                    // Members for the first hierarchy are not cached.
                    if (hierarchyIndex > 0 && _dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock != null) _dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock.Add(key, allMbrs);
                }

                List<Member> orderedMbrs = new List<Member>(allMbrs.Length);
                for (int j = 0; j < allMbrs.Length; j++) if (mbrs.ContainsKey(allMbrs[j])) orderedMbrs.Add(allMbrs[j]);
                // Before the new children array is built, each existing child is patched in turn,
                // iterating a copy because patching can replace child arrays.
                foreach (QueryChunkMember qcm in new ArrayList(member.children)) patchDisplayTree(qcm, hierarchies, hierarchyIndex + 1);
                QueryChunkMember[] qcmArr = new QueryChunkMember[orderedMbrs.Count];
                for (int j = 0; j < orderedMbrs.Count; j++)
                {
                    int jIndex;
                    if (!indexInQueryHierarchyForMember.TryGetValue(orderedMbrs[j], out jIndex))
                    {
                        jIndex = -1;
                    }
                    if (jIndex >= 0) qcmArr[j] = member.children[jIndex];
                    else
                    {
                        QueryChunkMember clone = (QueryChunkMember)(member.children[0].Clone());
                        clone.member = orderedMbrs[j];
                        clone.block = i;
                        qcmArr[j] = clone;
                    }
                }
                patchedChildren.AddRange(qcmArr);
            }
            QueryChunkMember[] qcmsPatched = patchedChildren.ToArray();
            int referenceHierarchy = mapHierarchyIndex - 1;
            if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
            setChildren(referenceHierarchy, member, qcmsPatched);
        }
        /// <summary>
        /// Binds each deserialized node to a member by its memberCode in the display hierarchy of
        /// its block. An unresolved node in a slicer chunk takes the provider's default member when
        /// the hierarchy has it, else the first of getMembers(false, false). In other chunks an
        /// unresolved node is removed from its parent, and a node whose children were all removed
        /// is removed too, so ensureTreeAndMap can tell when nothing of the stored tree survives.
        /// </summary>
        private void resolveDisplayTree(QueryChunkMember parent, QueryChunkMember member, Hierarchy[][] hierarchies, int hierarchyIndex, OverrideProviderInterface opi)
        {
            int mapHierarchyIndex = toMapHierarchyIndex(hierarchyIndex);
            if (mapHierarchyIndex == -1) { Global.DebugMessage("QueryChunk::resolveDisplayTree produced a -1 map hierarchy index (hi:" + hierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            if (isDynamicMemberPropertyHandling() && isDynamic(mapHierarchyIndex)) { Global.DebugMessage("QueryChunk::resolveDisplayTree called for a member property dimension we are handling dynamically and the answer is not relevant (hi:" + mapHierarchyIndex + ").", Global.DebugMessageLevel.Info); return; }
            member.parent = parent;
            if (hierarchyIndex < hierarchies.Length && member.block < hierarchies[hierarchyIndex].Length) member.member = hierarchies[hierarchyIndex][member.block].getMember(member.memberCode);
            if (member.member == null)
            {
                if (slicer)
                {
                    member.member = opi.getReadDefaultMember(hierarchies[hierarchyIndex][member.block].dimensionTypeId);
                    if (member.member == null || hierarchies[hierarchyIndex][member.block].getMember(member.member.Id) == null) member.member = hierarchies[hierarchyIndex][member.block].getMembers(false, false)[0];
                }
                else
                {
                    ArrayList children = new ArrayList(member.parent.children);
                    children.Remove(member);
                    int referenceHierarchy = mapHierarchyIndex - 1;
                    if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
                    setChildren(referenceHierarchy, member.parent, (QueryChunkMember[])children.ToArray(typeof(QueryChunkMember)));
                    member.parent = null;
                    return;
                }
            }
            if (member.children != null && member.children.Length > 0)
            {
                foreach (QueryChunkMember qcm in new ArrayList(member.children)) resolveDisplayTree(member, qcm, hierarchies, hierarchyIndex + 1, opi);
                if (member.children.Length == 0)
                {
                    ArrayList children = new ArrayList(member.parent.children);
                    children.Remove(member);
                    int referenceHierarchy = mapHierarchyIndex - 1;
                    if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
                    setChildren(referenceHierarchy, member.parent, (QueryChunkMember[])children.ToArray(typeof(QueryChunkMember)));
                    member.parent = null;
                    return;
                }
            }
        }
        /// <summary>
        /// Gathers the distinct member codes on each tree level and hands each level's codes to its
        /// block-0 display hierarchy in one fetchMemberIdsAndStrings call, using the display mode
        /// of the QueryHierarchy at that index. ensureTreeAndMap calls it before resolveDisplayTree
        /// looks the codes up one by one.
        /// </summary>
        private void fetchDisplayTree(Hierarchy[][] hierarchies)
        {
            Global.DebugMessage("*********************** fetchDisplayTree start", Global.DebugMessageLevel.Dev);
            if (hierarchies == null || hierarchies.Length == 0) return;
            Dictionary<int, Dictionary<string, bool>> dictFetchMemberCodesByHierarchyIndex = new Dictionary<int, Dictionary<string, bool>>();
            fetchDisplayTree(_memberTree, 0, dictFetchMemberCodesByHierarchyIndex);
            if (dictFetchMemberCodesByHierarchyIndex.Keys.Count <= 0) return;
            foreach (int hierarchyIndex in dictFetchMemberCodesByHierarchyIndex.Keys)
            {
                if (hierarchies.Length <= hierarchyIndex) continue;
                if (hierarchies[hierarchyIndex] == null) continue;
                List<string> memberCodes = new List<string>(dictFetchMemberCodesByHierarchyIndex[hierarchyIndex].Keys.Count);
                foreach (string memberCode in dictFetchMemberCodesByHierarchyIndex[hierarchyIndex].Keys) memberCodes.Add(memberCode);
                hierarchies[hierarchyIndex][0].fetchMemberIdsAndStrings(memberCodes.ToArray(), this.hierarchies[hierarchyIndex].displayModeEnum);
            }
            Global.DebugMessage("*********************** fetchDisplayTree end", Global.DebugMessageLevel.Dev);
        }

        /// <summary>
        /// Dictionaries keyed by code act as sets; null codes are logged and skipped, but their
        /// children are still visited.
        /// </summary>
        private void fetchDisplayTree(QueryChunkMember parent, int hierarchyIndex, Dictionary<int, Dictionary<string, bool>> dictFetchMemberCodesByHierarchyIndex)
        {
            if (parent == null) return;
            if (parent.children == null) return;
            if (parent.children.Length == 0) return;
            foreach (QueryChunkMember qcm in parent.children)
            {
                if (!dictFetchMemberCodesByHierarchyIndex.ContainsKey(hierarchyIndex)) dictFetchMemberCodesByHierarchyIndex.Add(hierarchyIndex, new Dictionary<string, bool>());
                string memberCode = qcm.memberCode;
                if (memberCode == null)
                {
                    Global.DebugMessage("null member code found in QueryChunk::fetchDisplayTree!", Global.DebugMessageLevel.Warn);
                }
                else if (!dictFetchMemberCodesByHierarchyIndex[hierarchyIndex].ContainsKey(qcm.memberCode))
                {
                    dictFetchMemberCodesByHierarchyIndex[hierarchyIndex].Add(memberCode, true);
                }
                if (qcm.children != null && qcm.children.Length > 0) fetchDisplayTree(qcm, hierarchyIndex + 1, dictFetchMemberCodesByHierarchyIndex);
            }
        }

        /// <summary>
        /// Force a new order on the cells.
        /// order[i] is input as the index into the tuple map of the ith position in the respective results.
        /// This tells, in the query results (for use by tupledata); displayIndex=i, queryIndex=order[i]
        /// It also tells, given a displayIndex, the queryIndex it refers to and vice versa.
        /// </summary>
        /// <param name="order"></param>
        internal void setDisplayedOrder(int[] order)
        {
            // An order whose length differs from the current tuple count is ignored; null clears
            // the post-query order.
            if (order != null && order.Length != numTuples) return;
            _postQueryTupleOrder = order;
        }
        /// <summary>
        /// Returns query/tupledata index given display order index if postquery ordering is on, else displayIndex as is.  -1 indiciates out of range.
        /// </summary>
        /// <param name="displayIndex"></param>
        /// <returns></returns>
        internal int getQueryIndex(int displayIndex)
        {
            // With order {2,0,1}, display index 0 gives query index 2.
            if (_postQueryTupleOrder == null) return displayIndex;
            if (displayIndex < 0 || displayIndex >= numTuples) return -1;
            if (displayIndex >= _postQueryTupleOrder.Length) return -1;
            return _postQueryTupleOrder[displayIndex];
        }
        /// <summary>
        /// Returns display order index given query/tupledata index if postquery ordering is on, else queryIndex as is.  -1 indicates out of range.
        /// </summary>
        /// <param name="queryIndex"></param>
        /// <returns></returns>
        internal int getDisplayIndex(int queryIndex)
        {
            // Inverse of getQueryIndex by linear search: with order {2,0,1}, query index 2 gives
            // display index 0.
            if (_postQueryTupleOrder == null) return queryIndex;
            if (queryIndex < 0 || queryIndex >= numTuples) return -1;
            if (queryIndex >= _postQueryTupleOrder.Length) return -1;
            for (int i = 0; i < _postQueryTupleOrder.Length; i++) if (_postQueryTupleOrder[i] == queryIndex) return i;
            return -1;
        }
        /// <summary>
        /// Returns TupleHM objects that have client measures, as a dictionary keyed by query/tupledata index and with a value being a list of TupleHM objects that describe cells from the innermost cube to
        /// the outermost one.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public Dictionary<int, List<TupleHM>> getClientTuples(Query query)
        {
            // For each tuple, takes its cells from innermost to outermost hierarchy, client
            // hierarchies left out, and keeps that list when any of its members is not a server
            // member.
            Dictionary<int, List<TupleHM>> ret = new Dictionary<int, List<TupleHM>>();
            int n = numTuples;
            int numHierarchies = this.numHierarchies;
            for (int tupIndex = 0; tupIndex < n; tupIndex++)
            {
                List<TupleHM> tups = getCellAndSuperiorTuples(numHierarchies - 1, tupIndex, query);
                foreach (TupleHM tup in tups)
                {
                    if (!tup.member.isServer())
                    {
                        ret.Add(tupIndex, tups);
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns list of TupleHM objects that correspond to mapping the cell defined by hierarchyIndex (1 or more) and memberIndex to the cubes.
        /// The returned order matches that of hierarchyIndex and any superior hierarchies, which is in reverse nesting/cube order.
        /// If hierarchyIndex is the last (end of hierarchies) hierarchy index, the inner-most cube is typically returned.
        /// If includeClientHierarchies is false, which is the default, ignores corresponding tupleHM members.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <param name="memberIndex"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public List<TupleHM> getCellAndSuperiorTuples(int hierarchyIndex, int memberIndex, Query query, bool includeClientHierarchies = false)
        {
            // Index 2 yields entries for hierarchies 2, 1 and 0 in that order, skipping client
            // hierarchies unless asked; each entry pairs the tuple's member with the display
            // hierarchy of its block. Out-of-range input gives an empty list.
            if (query == null) return new List<TupleHM>();
            if (hierarchyIndex < 0 || hierarchyIndex >= this.numHierarchies) return new List<TupleHM>();
            if (memberIndex < 0 || memberIndex >= this.numTuples) return new List<TupleHM>();
            List<TupleHM> ret = new List<TupleHM>(hierarchyIndex + 1);
            for (; hierarchyIndex >= 0; hierarchyIndex--)
            {
                Hierarchy h = getHierarchy(hierarchyIndex, memberIndex, query.cube, query);
                if (h.isServer() || includeClientHierarchies)
                {
                    Member mbr = this.getMember(hierarchyIndex, memberIndex);
                    ret.Add(new TupleHM(mbr, h));
                }
            }
            return ret;
        }

        // Rebuilds the displayed map of this chunk from an axis descriptor returned by the server.
        internal void setAxisDescriptor(AxisDescriptor axisDescriptor, Query query, Cube cube, OverrideProviderInterface opi)
        {
            if (axisDescriptor == null || axisDescriptor.compressedMemberIds == null || axisDescriptor.dimTypeIds == null || axisDescriptor.compressedMemberIds.Length != axisDescriptor.dimTypeIds.Length) return;
            if (cube == null) return;
            // Every compressed column must decompress to the same length, the tuple count; any
            // mismatch or failure anywhere in this method returns early and keeps the current map.
            int numQueryOutputDimTypes = axisDescriptor.dimTypeIds.Length;
            int firstIndexSetSize = -1;
            Dictionary<int, int[]> dictionaryQueryOutputMemberIndicesById = new Dictionary<int, int[]>(numQueryOutputDimTypes);
            for(int i = 0;i < numQueryOutputDimTypes;i++)
            {
                int[] memberIds = CommonUtils.uncompressStringToIntArray(axisDescriptor.compressedMemberIds[i]);
                if (memberIds == null) return;
                if(firstIndexSetSize == -1) firstIndexSetSize = memberIds.Length;
                if(firstIndexSetSize != memberIds.Length) return;
                dictionaryQueryOutputMemberIndicesById.Add(axisDescriptor.dimTypeIds[i], memberIds);
            }
            // Rank and filter, not sort, fix an owner hierarchy: hierarchies up to it keep their
            // current members and only the hierarchies after it are rebuilt from the server Ids.
            // With -1 every hierarchy is rebuilt.
            int dimensionTypeIndexOfPresentationOrderOwner = getOrderByHierarchyIndex(query, false, true, true);
            int numChunkHierarchies = this.numHierarchies;
            string[,] newDisplayedMapMemberCodes = new string[numChunkHierarchies - (dimensionTypeIndexOfPresentationOrderOwner + 1), firstIndexSetSize];
            for (int chunkHierarchyIndex = dimensionTypeIndexOfPresentationOrderOwner + 1; chunkHierarchyIndex < numChunkHierarchies; chunkHierarchyIndex++)
            {
                QueryHierarchy curQueryHierarchy = this.hierarchies[chunkHierarchyIndex];
                // Client hierarchies leave their row of codes null; setDisplayedMap gives them
                // nodes without members.
                if (curQueryHierarchy.clientHierarchy) continue;
                Hierarchy curHierarchy = curQueryHierarchy.getMetaDataHierarchy(cube, opi);
                int[] dimensionIndicesForCurHierarchyType;
                if (!dictionaryQueryOutputMemberIndicesById.TryGetValue(curHierarchy.dimensionTypeId, out dimensionIndicesForCurHierarchyType)) return;
                curHierarchy.fetchMemberStrings(dimensionIndicesForCurHierarchyType, MetaDataEntity.DisplayMode.Code);
                int curQueryHierarchyDisplayedMapMemberCodesIndex = chunkHierarchyIndex - (dimensionTypeIndexOfPresentationOrderOwner + 1);
                // Member codes already looked up for this hierarchy, keyed by member Id.
                Dictionary<int, string> dictStringsByMetadataIndex = new Dictionary<int, string>(dimensionIndicesForCurHierarchyType.Length);
                for (int dimensionIndicesForCurHierarchyTypeIndex = 0; dimensionIndicesForCurHierarchyTypeIndex < dimensionIndicesForCurHierarchyType.Length; dimensionIndicesForCurHierarchyTypeIndex++)
                {
                    int dimensionIndexForCurHierarchyType = dimensionIndicesForCurHierarchyType[dimensionIndicesForCurHierarchyTypeIndex];
                    string memberCode = null;
                    // A repeated member Id reuses the code of the previous tuple.
                    if (dimensionIndicesForCurHierarchyTypeIndex > 0 && dimensionIndexForCurHierarchyType == dimensionIndicesForCurHierarchyType[dimensionIndicesForCurHierarchyTypeIndex - 1])
                    {
                        memberCode = newDisplayedMapMemberCodes[curQueryHierarchyDisplayedMapMemberCodesIndex, dimensionIndicesForCurHierarchyTypeIndex - 1];
                    }
                    if (memberCode == null && !dictStringsByMetadataIndex.TryGetValue(dimensionIndexForCurHierarchyType, out memberCode))
                    {
                        // Member 0 is not a real member; it gets an empty code.
                        if (dimensionIndexForCurHierarchyType == 0)
                        {
                            memberCode = string.Empty;
                        }
                        else
                        {
                             Member m = curHierarchy.getMember(dimensionIndexForCurHierarchyType);
                             if (m == null) return;
                             memberCode = m.Code;
                        }
                        dictStringsByMetadataIndex.Add(dimensionIndexForCurHierarchyType, memberCode);
                    }
                    if (memberCode == null) return;
                    newDisplayedMapMemberCodes[curQueryHierarchyDisplayedMapMemberCodesIndex, dimensionIndicesForCurHierarchyTypeIndex] = memberCode;
                }
            }
            
            int[] orderByOwnerMembers = null;
            // Owner members are numbered by range: each range of the current map, keyed by the
            // owner-level Ids of server hierarchies, gets its range number on first appearance,
            // and each returned tuple is tagged with the number of its key. Owner at index 0 with
            // ranges for Ids 5 and 7: returned owner Ids {5,5,7} give {0,0,1}. An unknown key ends
            // the update.
            if (dimensionTypeIndexOfPresentationOrderOwner >= 0 && dimensionTypeIndexOfPresentationOrderOwner < (numChunkHierarchies - 1))
            {
                Hierarchy[] hiers = new Hierarchy[dimensionTypeIndexOfPresentationOrderOwner + 1];
                for (int i = 0; i < dimensionTypeIndexOfPresentationOrderOwner + 1; i++) hiers[i] = this.hierarchies[i].getMetaDataHierarchy(cube, opi);
                Dictionary<string, int> orderByOwnerMemberIdComboKeyToUniqueOrderOwnerMemberIndex = new Dictionary<string, int>();
                int orderOwnerMemberIndexCounter = 0;
                foreach(MemberRange mr in this.memberRanges(dimensionTypeIndexOfPresentationOrderOwner))
                {
                    Member[] members = getMembers(mr.startMemberIndex).Take(dimensionTypeIndexOfPresentationOrderOwner + 1).ToArray();
                    string key = string.Empty;
                    // Order by member is only allowable for server dimension types, so client hierarchies are left out.
                    for (int i = 0; i < dimensionTypeIndexOfPresentationOrderOwner + 1; i++)
                    {
                        if (hiers[i].isServer()) key += members[i].Id + Constants.Key_Separator;
                    }
                    if (!orderByOwnerMemberIdComboKeyToUniqueOrderOwnerMemberIndex.ContainsKey(key)) orderByOwnerMemberIdComboKeyToUniqueOrderOwnerMemberIndex.Add(key, orderOwnerMemberIndexCounter);
                    orderOwnerMemberIndexCounter++;
                }
                orderByOwnerMembers = new int[firstIndexSetSize];
                for (int i = 0; i < firstIndexSetSize; i++)
                {
                    string key = string.Empty;
                    for (int j = 0; j < dimensionTypeIndexOfPresentationOrderOwner + 1; j++)
                    {
                        Hierarchy hier = hiers[j];
                        // Order by member is only allowable for server dimension types, so client hierarchies are left out.
                        if (hier.isServer()) key += dictionaryQueryOutputMemberIndicesById[hier.dimensionTypeId][i] + Constants.Key_Separator;
                    }
                    int orderByOwnerMemberIndex;
                    if(!orderByOwnerMemberIdComboKeyToUniqueOrderOwnerMemberIndex.TryGetValue(key, out orderByOwnerMemberIndex)) return;
                    orderByOwnerMembers[i] = orderByOwnerMemberIndex;
                }
            }
            setDisplayedMap(newDisplayedMapMemberCodes, cube, opi, dimensionTypeIndexOfPresentationOrderOwner, orderByOwnerMembers);
        }

        /// <summary>
        /// Returns whether this query chunk is being filtered by a WHERE or HAVING clause.
        /// </summary>
        [XmlIgnore()]
        public bool isChunkQueryFiltered { get; set; }
        /// <summary>
        /// Overrides the map with the given member codes from that point forward.  The passed in members do not
        /// respect sorts or ranks applied subsequently.
        /// </summary>
        /// <param name="mapMemberCodes"></param>
        /// <param name="orderByOwnerMembers"></param>
        private void setDisplayedMap(string[,] mapMemberCodes, Cube cube, OverrideProviderInterface opi, int orderByHierarchyIndex = -1, int[] orderByOwnerMembers = null)
        {
            // Builds a full override map of new nodes, block 0, for every hierarchy after the
            // owner and every tuple, with members looked up by code for server hierarchies only.
            // Without an owner a new root takes the first column; with one, consecutive tuples
            // with the same owner number get a new parent node, and their owner columns reuse the
            // existing owner nodes and ancestors. The result is stored as _mapOverride and mapped.
            if (mapMemberCodes == null) return;
            int hierarchiesCount = mapMemberCodes.GetLength(0);
            int tuplesCount = mapMemberCodes.GetLength(1);
            int numHierarches = this.numHierarchies;
            // Codes must cover exactly the hierarchies after the owner, and with an owner every
            // tuple needs an owner number.
            if (hierarchiesCount != (numHierarches - (orderByHierarchyIndex + 1))) return;
            if (hierarchiesCount <= 0 || tuplesCount <= 0) return;
            if (orderByHierarchyIndex != -1)
            {
                if (orderByOwnerMembers == null || orderByOwnerMembers.Length != tuplesCount) return;
            }
            QueryChunkMember[,] newOverrideMapMember = new QueryChunkMember[numHierarches, tuplesCount];
            for (int j = orderByHierarchyIndex + 1; j < numHierarches; j++)
            {
                Hierarchy h = getHierarchy(j, cube, opi);
                for (int i = 0; i < tuplesCount; i++)
                {
                    // Client hierarchies keep a null member; non-last levels get one child slot
                    // for the chain linked below.
                    QueryChunkMember qcm = new QueryChunkMember();
                    qcm.block = 0;
                    if (h.isServer()) qcm.member = h.getMember(mapMemberCodes[j - (orderByHierarchyIndex + 1), i]);
                    if (j != numHierarches - 1)
                    {
                        qcm.children = new QueryChunkMember[1];
                    }
                    newOverrideMapMember[j, i] = qcm;
                }
            }
            if (orderByHierarchyIndex == -1)
            {
                QueryChunkMember root = new QueryChunkMember();
                root.block = 0;
                root.children = new QueryChunkMember[tuplesCount];
                for (int k = 0; k < tuplesCount; k++)
                {
                    root.children[k] = newOverrideMapMember[0, k];
                    newOverrideMapMember[0, k].parent = root;
                }
            }
            else
            {
                List<QueryChunkMember> orderByOwnerMemberForUniqueOwnerMemberIdCombo = new List<QueryChunkMember>();
                foreach (MemberRange mr in this.memberRanges(orderByHierarchyIndex))
                {
                    // The owner node at the start of each current range stands for that range's
                    // owner members; list positions equal the range numbers setAxisDescriptor
                    // assigned.
                    QueryChunkMember qcm = getQueryChunkMember(orderByHierarchyIndex, mr.startMemberIndex);
                    orderByOwnerMemberForUniqueOwnerMemberIdCombo.Add(qcm);
                }
                List<int> uniqueOwnerMemberIndices = new List<int>(orderByOwnerMembers.Length);
                List<MemberRange> ownerIndexRange = new List<MemberRange>(orderByOwnerMembers.Length);
                int curUniqueOwnerMemberIndex=-1;
                MemberRange curMemberRange = new MemberRange();
                // Cuts orderByOwnerMembers into runs of equal numbers: {0,0,1,1,1} gives ranges
                // 0..1 and 2..4. The first range object only absorbs the end index -1 and is never
                // listed.
                for (int i = 0; i < orderByOwnerMembers.Length; i++)
                {
                    if (curUniqueOwnerMemberIndex != orderByOwnerMembers[i])
                    {
                        curMemberRange.endMemberIndex = i - 1;
                        curUniqueOwnerMemberIndex = orderByOwnerMembers[i];
                        uniqueOwnerMemberIndices.Add(curUniqueOwnerMemberIndex);
                        curMemberRange = new MemberRange();
                        curMemberRange.startMemberIndex = i;
                        ownerIndexRange.Add(curMemberRange);
                    }
                }
                curMemberRange.endMemberIndex = orderByOwnerMembers.Length - 1;
                for (int j = 0; j < ownerIndexRange.Count; j++)
                {
                    MemberRange mr = ownerIndexRange[j];
                    // Each run gets a fresh parent node whose children are the run's
                    // first-after-owner nodes.
                    QueryChunkMember parent = new QueryChunkMember();
                    parent.children = new QueryChunkMember[mr.endMemberIndex - mr.startMemberIndex + 1];
                    for (int i = mr.startMemberIndex; i <= mr.endMemberIndex; i++)
                    {
                        parent.children[i - mr.startMemberIndex] = newOverrideMapMember[orderByHierarchyIndex + 1, i];
                        newOverrideMapMember[orderByHierarchyIndex + 1, i].parent = parent;
                        QueryChunkMember parentTrav = orderByOwnerMemberForUniqueOwnerMemberIdCombo[uniqueOwnerMemberIndices[j]];
                        // Owner columns are filled by climbing parent links from the owner node;
                        // dynamic hierarchies have no tree level, so their cells stay null until
                        // produceMap fills dynamic members.
                        for (int k = orderByHierarchyIndex; k >= 0; k--)
                        {
                            if (!isDynamic(k))
                            {
                                newOverrideMapMember[k, i] = parentTrav;
                                parentTrav = parentTrav.parent;
                            }
                        }
                    }
                }
            }
            // Links each tuple's new nodes into a chain through children[0] and parent, so parent
            // walks work on the override map.
            for (int i = orderByHierarchyIndex + 1; i < (numHierarches - 1); i++)
            {
                for (int j = 0; j < tuplesCount; j++)
                {
                    newOverrideMapMember[i, j].children[0] = newOverrideMapMember[i + 1, j];
                    newOverrideMapMember[i + 1, j].parent = newOverrideMapMember[i, j];
                }
            }
            _mapOverride = newOverrideMapMember;
            produceMap();
        }

        /// <summary>
        /// Forces a display level order on the query chunk.
        /// members[i][j] is the jth member within the ith block of the hierarchy.  The members replace the children of every distinct
        /// parent at the given hierarchy index.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <param name="members"></param>
        /// <param name="cube"></param>
        /// <param name="opi"></param>
        public void setDisplayedHierarchyMembers(int hierarchyIndex, Member[][] members, Cube cube, OverrideProviderInterface opi)
        {
            // Replaces the children of every distinct parent at this hierarchy with nodes for
            // members, block j for members[j], cloned from the tuple's current node. A tuple is
            // skipped while its superior members match the last one handled, and crossproduct mode
            // handles tuple 0 only, since all tuples share one set of siblings. A dynamic
            // hierarchy instead takes members[0] as its selected values. Dependent dynamic
            // hierarchies are reloaded and the map rebuilt.
            if (!hasMap) produceMap();
            if (members == null || members.Length == 0) return;
            if (isDynamicMemberPropertyHandling() && isDynamic(hierarchyIndex))
            {
                Member[] mArr = members[0];
                setupDynamicMemberPropertyHierarchyMembers(hierarchyIndex, null, mArr);
                produceMap();
                return;
            }
            Hierarchy mbrHier = null;
            int lastParentMemberIndex = -1;
            for (int i = 0; i < getChunkNumTuples(); i++)
            {
                if (isCrossproductMode() && i > 0) break;
                QueryChunkMember qcmParent;
                QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, i);
                if (lastParentMemberIndex >= 0 && compareParents(hierarchyIndex, i, lastParentMemberIndex)) continue;
                qcmParent = qcm.parent;
                ArrayList children = new ArrayList();
                for (int j = 0; j < members.GetLength(0); j++)
                {
                    Member[] curMemberArr = mungeMemberDisplayList(members[j], hierarchies[hierarchyIndex], j, cube, opi);
                    foreach (Member m in curMemberArr)
                    {
                        if ((m.Id == Constants.FMSMemberPropertyAllID) && !slicer)
                        {
                            // Don't add the "_AL" member of a member property hierarchy outside the slicer.
                            if (mbrHier == null) mbrHier = getHierarchy(hierarchyIndex, cube, opi);
                            if (mbrHier != null && mbrHier.isMemberProperty()) continue;
                        }
                        QueryChunkMember child = (QueryChunkMember)qcm.Clone();
                        child.member = m;
                        child.block = j;
                        children.Add(child);
                    }
                }
                int referenceHierarchy = hierarchyIndex-1;
                if (isDynamicMemberPropertyHandling()) for (; referenceHierarchy >= 0 && isDynamic(referenceHierarchy); referenceHierarchy--) { }
                setChildren(referenceHierarchy, qcmParent, (QueryChunkMember[])children.ToArray(typeof(QueryChunkMember)));
                lastParentMemberIndex = i;
            }
            Hierarchy hierarchy = getHierarchy(hierarchyIndex, cube, opi);
            if (hierarchy != null && !hierarchy.isMemberProperty()) refreshDependentMemberPropertyHierarchyMembers(hierarchyIndex, cube, opi);
            produceMap();
        }
        /// <summary>
        /// Reloads the selected values of every dynamic hierarchy whose dependency is
        /// hierarchyIndex, from the first block of its navigable members.
        /// </summary>
        private void refreshDependentMemberPropertyHierarchyMembers(int hierarchyIndex, Cube cube, OverrideProviderInterface opi)
        {
            if (cube == null || opi == null) return;
            if (isDynamicMemberPropertyHandling())
            {
                if (_dynamicHierarchyDependencies == null || _dynamicHierarchyDependencies.Length == 0) return;
                for (int i = 0; i < hierarchies.Length; i++)
                {
                    if (isDynamic(i) && _dynamicHierarchyDependencies[i] == hierarchyIndex)
                    {
                        Hierarchy mdh = hierarchies[i].getMetaDataHierarchy(cube, opi);
                        Member[][] members = hierarchies[i].getNavigableMembers(cube, false, opi);
                        setupDynamicMemberPropertyHierarchyMembers(i, mdh, members[0]);
                    }
                }
            }
        }
        /// <summary>
        /// For a reversed hierarchy, returns the given members in the order of the block's display
        /// hierarchy, dropping any it does not list; client calculated members are matched by code
        /// and returned as the hierarchy's own instance. Given {c,a} and order {a,b,c} this yields
        /// {a,c}. Non-reversed hierarchies get the same array back.
        /// </summary>
        private Member[] mungeMemberDisplayList(Member[] members, QueryHierarchy qh, int block, Cube cube, OverrideProviderInterface opi)
        {
            if (!qh.isReversed()) return members;
            Member[] mbrsFromDim = qh.getDisplayHierarchies(cube, opi)[block].getMembers(true, true);
            ArrayList mArrMungedToMatchDimension = new ArrayList();
            ArrayList mArlFromExcel = new ArrayList(members);
            // Reorders the passed in members to match the order of the members in the dimension.
            // Client calculated members are matched by code.
            foreach (Member m in mbrsFromDim)
            {
                if (mArlFromExcel.Contains(m)) { mArrMungedToMatchDimension.Add(m); continue; }
                if (m.isClientCalculatedMember())
                {
                    foreach (Member mSpreadsheet in mArlFromExcel) { if (m.Code.CompareTo(mSpreadsheet.Code) == 0) { mArrMungedToMatchDimension.Add(m); break; } }
                    continue;
                }
            }
            return (Member[])mArrMungedToMatchDimension.ToArray(typeof(Member));
        }
        /// <summary>
        /// Siblings of tuple 0's node straight from the tree, so no filter narrows them; falls back
        /// to the displayed members when that node has no parent.
        /// </summary>
        public Member[][] getUnfilteredDisplayedHierarchyMembers(int hierarchyIndex, Cube cube, OverrideProviderInterface opi)
        {
            Member[] unfiltered = getMemberTreeSiblings(hierarchyIndex);
            if (unfiltered == null) return getDisplayedHierarchyMembers(hierarchyIndex, cube, opi);
            return new Member[][] { unfiltered };
        }
        private Member[] getMemberTreeSiblings(int hierarchyIndex, int memberIndex = 0)
        {
            QueryChunkMember qcm = getQueryChunkMember(hierarchyIndex, memberIndex);
            if (qcm == null || qcm.parent == null) return null;
            QueryChunkMember[] qcmKids = qcm.parent.children;
            if (qcmKids == null) return null;
            return qcmKids.Select(child => child.member).ToArray();
        }
        public Member[][] getDisplayedHierarchyMembers(int hierarchyIndex, Cube cube, OverrideProviderInterface opi)
        {
            // cube and opi are not used; tuple 0 with filtering considered decides the result.
            return getDisplayedHierarchyMembers(hierarchyIndex, 0, true);
        }
        public Member[][] getDisplayedHierarchyMembers(int hierarchyIndex, int memberIndex, bool considerFiltering = true)
        {
            return getLocalMembers(hierarchyIndex, memberIndex, considerFiltering);
        }
        /// <summary>
        /// Coarse list of all of the members in the hierarchy that make it into the query chunk. This can be used, but remember that it applies
        /// over all members, not just the leaves, and that some cubes actually have multiple natural leaves per hierarchy.  This will be correct
        /// if there is a single important leaf for the hierarchy.
        /// </summary>
        /// <param name="hierarchyIndex"></param>
        /// <returns></returns>
        public Member[] getQueriedHierarchyMembers(int hierarchyIndex)
        {
            #region perf timer
            PerfTimer pt = new PerfTimer("getQueriedHierarchyMembers NEW took {0}s.");
            pt.start();
            #endregion
            // Distinct members in first-seen tuple order; the dictionary serves as a set.
            Dictionary<Member, bool> tallyHashNonRedundantMembers = new Dictionary<Member, bool>(this.numTuples);
            List<Member> nonRedundantMembers = new List<Member>(this.numTuples);
            for (int i = 0; i < this.numTuples; i++)
            {
                Member mbr = getMember(hierarchyIndex, i);
                if (!tallyHashNonRedundantMembers.ContainsKey(mbr))
                {
                    nonRedundantMembers.Add(mbr);
                    tallyHashNonRedundantMembers.Add(mbr, true);
                }
            }
            Member[] memberArr = nonRedundantMembers.ToArray();
            #region perf timer
            pt.end();
            pt.display(Global.DebugMessageLevel.Info, 100);
            #endregion
            return memberArr;
        }
        /// <summary>
        /// Creates one free-standing node per member (block 0, no parent, no children) as the
        /// hierarchy's selected values and records its version. Outside the slicer, the member with
        /// Id Constants.FMSMemberPropertyNAID also gets its own separate node as the non-selected
        /// value; being a distinct object it never matches a selected node by reference, so sort
        /// gives it the trailing slot. Without such a member the non-selected entry is null.
        /// </summary>
        private void setupDynamicMemberPropertyHierarchyMembers(int hierarchyIndex, Hierarchy mdh, Member[] members)
        {
            if (mdh == null) mdh = _metaDataHierarchies[hierarchyIndex];
            if (mdh == null) { Global.DebugMessage("QueryChunk::setupDynamicMemberPropertyHierarchyMembers has a critical failure since no MetaData Hierarchy can be found.", Global.DebugMessageLevel.Info); return; }
            QueryHierarchy qh = hierarchies[hierarchyIndex];
            QueryChunkMember[] qcms = new QueryChunkMember[members.Length];
            for (int i = 0; i < members.Length; i++)
            {
                QueryChunkMember qcm = new QueryChunkMember();
                qcm.block = 0;
                qcm.children = null;
                qcm.member = members[i];
                qcm.memberCode = members[i].Code;
                qcm.parent = null;
                qcms[i] = qcm;
            }
            _dictMemberPropertyHierarchyVersion[qh.code] = qh.version();
            _htMemberPropertyHierarchyMembers[qh.code] = qcms;
            bool nonSelectedSet = false;
            if (!slicer)
            {
                Member mwMember = null;
                for (int i = 0; i < members.Length; i++)
                {
                    if (members[i].Id == Constants.FMSMemberPropertyNAID)
                    {
                        mwMember = members[i];
                        break;
                    }
                }
                if (mwMember != null)
                {
                    nonSelectedSet = true;
                    QueryChunkMember qcm = new QueryChunkMember();
                    qcm.block = 0;
                    qcm.children = null;
                    qcm.member = mwMember;
                    qcm.memberCode = mwMember.Code;
                    qcm.parent = null;
                    _htMemberPropertyHierarchyNonSelectedMember[qh.code] = qcm;
                }
            }
            if (!nonSelectedSet) { Global.DebugMessage("QueryChunk::setupDynamicMemberPropertyHierarchyMembers has a critical failure since it has been called for a slicer chunk or _NA could not be found.", Global.DebugMessageLevel.Info); _htMemberPropertyHierarchyNonSelectedMember[qh.code] = null; }
        }
        /// <summary>
        /// Needs markDynamicQueryHierarchies to have run, since isDynamic reads its results;
        /// rebuilds all dynamic tables and recounts the dynamic hierarchies.
        /// </summary>
        private void setupDynamicMemberPropertyHandling(Cube cube, OverrideProviderInterface opi)
        {
            if (!_dynamicMemberPropertyHandling) return;
            _dictMemberPropertyHierarchyVersion = new Dictionary<string, Version<QueryHierarchy>>();
            _htMemberPropertyHierarchyMembers = new Hashtable();
            _htMemberPropertyHierarchyNonSelectedMember = new Hashtable();
            _numMemberPropertyHierarchies = 0;
            for (int hierarchyIndex = 0; hierarchyIndex < hierarchies.Length; hierarchyIndex++)
            {
                if (isDynamic(hierarchyIndex))
                {
                    _numMemberPropertyHierarchies++;
                    Hierarchy mdh = hierarchies[hierarchyIndex].getMetaDataHierarchy(cube, opi);
                    Member[][] members = hierarchies[hierarchyIndex].getNavigableMembers(cube, false, opi);
                    setupDynamicMemberPropertyHierarchyMembers(hierarchyIndex, mdh, members[0]);
                }
            }
        }
        /// <summary>
        /// Pairs each hierarchy with an earlier one where exactly one of the two reports isFilter()
        /// and that one implements IMemberProperty whose serverHierarchy has the other's dimension
        /// type Id. If the later hierarchy is the member-property one it becomes a Label on the
        /// earlier; otherwise the earlier becomes a Grouper on the later, which is marked grouped.
        /// With P and a property C of P: [P, C] makes C a Label on 0; [C, P] makes C a Grouper on 1
        /// and P grouped.
        /// </summary>
        private void markDynamicQueryHierarchies(Cube cube, OverrideProviderInterface opi)
        {
            if (hierarchies == null || hierarchies.Length == 0) return;
            int hierarchyCount = hierarchies.Length;
            _metaDataHierarchies = new Hierarchy[hierarchyCount];
            _grouped = new bool[hierarchyCount];
            _dynamicTypes = new DynamicType[hierarchyCount];
            _dynamicHierarchyDependencies = new int[hierarchyCount];
            for (int i = 0; i < hierarchyCount; i++)
            {
                _metaDataHierarchies[i] = hierarchies[i].getMetaDataHierarchy(cube, opi);
                _grouped[i] = false;
                _dynamicTypes[i] = DynamicType.None;
                _dynamicHierarchyDependencies[i] = -1;
            }
            if (slicer) return; // Otherwise we may denormalize the slicer chunk if it only has one additional hierarchy where Grouper is in reality the response.
            if (hierarchyCount == 1) return;
            for (int i = hierarchyCount - 1; i > 0; i--)
            {
                Hierarchy hierarchyI = _metaDataHierarchies[i];
                for (int j = i - 1; j >= 0; j--)
                {
                    Hierarchy hierarchyJ = _metaDataHierarchies[j];
                    if (hierarchyI.isFilter() != hierarchyJ.isFilter())
                    {
                        IMemberProperty mp;
                        Hierarchy hh;
                        bool labelTypeCheck = false;
                        bool groupedTypeCheck = false;
                        if (hierarchyI.isFilter() && (hierarchyI is IMemberProperty)) { mp = (IMemberProperty)hierarchyI; hh = hierarchyJ; labelTypeCheck = true; }
                        else if (hierarchyJ.isFilter() && (hierarchyJ is IMemberProperty)) { mp = (IMemberProperty)hierarchyJ; hh = hierarchyI; groupedTypeCheck = true; }
                        else continue;
                        if (mp.serverHierarchy.dimensionTypeId == hh.dimensionTypeId)
                        {
                            if (labelTypeCheck)
                            {
                                // A Label takes the nearest match scanning backward; Grouper
                                // matches do not stop the scan.
                                if (_dynamicTypes[i] != DynamicType.None || _dynamicHierarchyDependencies[i] != -1) Global.DebugMessage("WARNING: Setting hierarchy to Label but it already has a dynamic type or dependency!", Global.DebugMessageLevel.Info);
                                _dynamicTypes[i] = DynamicType.Label;
                                _dynamicHierarchyDependencies[i] = j;
                                break;
                            }
                            else if (groupedTypeCheck)
                            {
                                if (_dynamicTypes[i] != DynamicType.None || _dynamicHierarchyDependencies[i] != -1) Global.DebugMessage("WARNING: Setting hierarchy to Grouped but it already has a dynamic type or dependency!", Global.DebugMessageLevel.Info);
                                _grouped[i] = true;
                                if (_dynamicTypes[j] != DynamicType.None || _dynamicHierarchyDependencies[j] != -1) Global.DebugMessage("WARNING: Setting hierarchy to Grouper but it already has a dynamic type or dependency!", Global.DebugMessageLevel.Info);
                                _dynamicTypes[j] = DynamicType.Grouper;
                                _dynamicHierarchyDependencies[j] = i;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Exposes async initialization-dependent method for use by client/caller to get client settings that are
        /// not available until after ensureTreeAndMap/displayState has been called, presumably after performing a getData query.
        /// Returns dictionary keyed by dimType Id's and with values being arrays of member codes in the display state.
        /// Must acquire cube and opi before calling this routine - Unless existing cube and opi are used that do not change after
        /// ensureTreeAndMap(cube, opi) is called - as the first call to ensureTreeAndMap will set up dynamic query hierarchies
        /// which is a requirement for the following:
        /// </summary>
        /// <returns></returns>
        internal Dictionary<int, string[]> getDisplayStateMemberCodes(Cube cube, OverrideProviderInterface opi)
        {
            // Returns, per dimension type Id, the distinct member codes on each level of the
            // pending display state, or of the live tree when none is pending. An empty result
            // comes back when cube or provider is missing, no tree exists, or, with dynamic
            // handling, the tree is deeper than the non-dynamic hierarchies.
            if (cube == null || opi == null) return new Dictionary<int, string[]>();
            QueryChunkMember displayStateRoot = _displayState;
            if (displayStateRoot == null) displayStateRoot = _memberTree;
            if (displayStateRoot == null) return new Dictionary<int, string[]>();
            bool useDisplayState;
            List<Hierarchy[]> displayStateHierarchies = getDisplayStateHierarchies(displayStateRoot, out useDisplayState, cube, opi);
            if (displayStateHierarchies == null || displayStateHierarchies.Count <= 0) return new Dictionary<int, string[]>();
            if (!useDisplayState) return new Dictionary<int, string[]>();
            Dictionary<int, Dictionary<string, bool>> dictFetchMemberCodesByHierarchyIndex = new Dictionary<int, Dictionary<string, bool>>();
            fetchDisplayTree(displayStateRoot, 0, dictFetchMemberCodesByHierarchyIndex);
            if (dictFetchMemberCodesByHierarchyIndex.Keys.Count <= 0) return new Dictionary<int, string[]>();
            Dictionary<int, string[]> ret = new Dictionary<int, string[]>();
            foreach (int hierarchyIndex in dictFetchMemberCodesByHierarchyIndex.Keys)
            {
                QueryHierarchy qh = this.hierarchies[hierarchyIndex];
                if (qh == null) continue;
                Hierarchy h = cube.getHierarchyByDimensionType(qh.dimensionTypeCode);
                if (h == null) continue;
                ret.Add(h.dimensionTypeId, dictFetchMemberCodesByHierarchyIndex[hierarchyIndex].Keys.ToArray());
            }
            return ret;
        }
        /// <summary>
        /// Lists the display hierarchies of each non-dynamic hierarchy, swapped for linked ones
        /// where getQueryHierarchies applies. With dynamic handling, useDisplayState turns false
        /// when the first-child chain is deeper than the list: three hierarchies with one dynamic
        /// give two entries, so a stored depth of three is rejected.
        /// </summary>
        private List<Hierarchy[]> getDisplayStateHierarchies(QueryChunkMember root, out bool useDisplayState, Cube cube, OverrideProviderInterface opi)
        {
            useDisplayState = true;
            int countHierarchies = hierarchies.Length;
            if (isDynamicMemberPropertyHandling()) countHierarchies -= _numMemberPropertyHierarchies;
            List<Hierarchy[]> displayStateHierarchies = new List<Hierarchy[]>();
            QueryHierarchy[] qhs = getQueryHierarchies(cube, opi, true);
            for (int i = 0; i < hierarchies.Length; i++)
            {
                if (!isDynamicMemberPropertyHandling() || !isDynamic(i)) displayStateHierarchies.Add(qhs[i].getDisplayHierarchies(cube, opi));
            }
            // The display state can only be used if its depth does not exceed the number of display state hierarchies.
            if (isDynamicMemberPropertyHandling())
            {
                int depthQC = 0;
                for (QueryChunkMember current = root; current.children != null && current.children.Length != 0; current = current.children[0])
                {
                    depthQC++;
                }
                if (depthQC > displayStateHierarchies.Count) useDisplayState = false;
            }

            return displayStateHierarchies;
        }
        /// <summary>
        /// This method has the effect of localizing a member tree in terms of the Cube in use at a given time.
        /// If no map exists, it regenerates the tree from the stored display state or, failing that, from the display members of the hierarchies.
        /// </summary>
        /// <param name="cube"></param>
        public void ensureTreeAndMap(Cube cube, OverrideProviderInterface opi, List<Member[][]> displayStateMembers = null)
        {
            // Marks dynamic hierarchies once per hierarchies assignment or reset. Without a map it
            // loads dynamic values, then uses the pending display state when it fits: fetched,
            // resolved and patched, and dropped if no first-level node survives. Otherwise a fresh
            // tree is built from displayStateMembers or each hierarchy's display members, and the
            // map is produced. An existing map is rebuilt only after refreshMap.
            if (!_markedDynamicQHs)
            {
                markDynamicQueryHierarchies(cube, opi);
                _markedDynamicQHs = true;
            }
            if (!hasMap)
            {
                setupDynamicMemberPropertyHandling(cube, opi); // This must be invoked before making further calls that expect the chunks "special behaviors" (see setCrossproductMode for handling that presumes this is being done here)
                bool treeInSync = true;
                if (_displayState == null || _displayState.children == null) treeInSync = false;
                else // Check that the QueryHierarchies are in sync with the display state that is waiting to be resolved:
                {
                    _memberTree = _displayState;
                    _displayState = null; // Remove so that this.displayState does not pre-empt what was just generated.
                    // if being deserialized, and the query has changed, the display state is bound to be off.  In this case, attempt to bring them in line
                    // and destroy the displayState if it cannot be made to fit.  In that case, the newly generated hierarchies and members will be okay.
                    // Otherwise, the retrieved display state will be used.

                    System.Collections.Generic.List<Hierarchy[]> displayStateHierarchies = getDisplayStateHierarchies(_memberTree, out treeInSync, cube, opi);
                    if (treeInSync)
                    {
                        fetchDisplayTree(displayStateHierarchies.ToArray());
                        foreach (QueryChunkMember qcm in new ArrayList(_memberTree.children)) resolveDisplayTree(_memberTree, qcm, displayStateHierarchies.ToArray(), 0, opi);
                        if (_memberTree.children.Length == 0) treeInSync = false;
                        else
                        {
                            PerfTimer pt = new PerfTimer("{0} seconds spent patching display tree.");
                            pt.start();
                            _dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock = new Dictionary<string, Member[]>();

                            patchDisplayTree(_memberTree, displayStateHierarchies.ToArray(), 0);

                            _dictDisplayHierarchyMembersByDimensionTypeCodeAndBlock = null; //Destroy the local dictionary.
                            pt.end();
                            pt.display(Global.DebugMessageLevel.Info, 100);
                        }
                    }
                }
                if (!treeInSync)
                {
                    int hierarchyCount = hierarchies.Length;
                    if (isDynamicMemberPropertyHandling()) hierarchyCount -= _numMemberPropertyHierarchies;
                    Member[][] arrOfMemberArraysFromOP = new Member[hierarchyCount][];
                    int[][] blocks = new int[hierarchyCount][];
                    int curFlatHierIdx = 0;
                    for (int h = 0; h < hierarchies.Length; h++)
                    {
                        if (!isDynamicMemberPropertyHandling() || !isDynamic(h))
                        {
                            bool isFilterAndMemberProperty = (slicer && _metaDataHierarchies != null && _metaDataHierarchies.Length > h && _metaDataHierarchies[h].isFilter() && (_metaDataHierarchies[h] is IMemberProperty));
                            // Caller-supplied members are flattened block by block, the block
                            // number being the index of the inner array: [[a,b],[c]] gives {a,b,c}
                            // with blocks {0,0,1}. A slicer's filter member-property hierarchy
                            // ignores them.
                            if (displayStateMembers != null && displayStateMembers.Count > h && displayStateMembers[h] != null
                                && !isFilterAndMemberProperty) // is MP in Slicer chunk
                            {
                                //We received members from a getData query.
                                int arraycnt = displayStateMembers[h].Length;
                                int membercnt = 0;
                                for (int i = 0; i < arraycnt; i++ )
                                {
                                    membercnt += displayStateMembers[h][i].Length;
                                }
                                Member[] members = new Member[membercnt];
                                blocks[curFlatHierIdx] = new int[membercnt];
                                int curIdx = 0;
                                for (int i = 0; i < arraycnt; i++)
                                {
                                    for (int j = 0; j < displayStateMembers[h][i].Length; j++)
                                    {
                                        members[curIdx] = displayStateMembers[h][i][j];
                                        blocks[curFlatHierIdx][curIdx] = i;
                                        curIdx++;
                                    }
                                }
                                arrOfMemberArraysFromOP[curFlatHierIdx] = members;
                            }
                            else arrOfMemberArraysFromOP[curFlatHierIdx] = hierarchies[h].getDisplayMembers(cube, out blocks[curFlatHierIdx], opi);
                            // In the slicer case, we only want to consider the default member:
                            if (slicer)
                            {
                                // The provider's default member for the main block's dimension
                                // type is used when there is one, else the first display member.
                                hierarchies[h].reset();
                                Member mbrForDisplay = null;
                                Hierarchy mbrHier = hierarchies[h].getMainBlockDisplayHierarchy(cube, opi);
                                if (mbrHier != null) mbrForDisplay = opi.getReadDefaultMember(mbrHier.dimensionTypeId);
                                if (mbrForDisplay == null) mbrForDisplay = arrOfMemberArraysFromOP[curFlatHierIdx][0];
                                arrOfMemberArraysFromOP[curFlatHierIdx] = new Member[] { mbrForDisplay };
                            }
                            // An empty member list falls back to the first member of the cube's
                            // hierarchy for that dimension type code, in block 0, so every level
                            // has at least one node.
                            if (arrOfMemberArraysFromOP[curFlatHierIdx] == null || arrOfMemberArraysFromOP[curFlatHierIdx].Length == 0)
                            {
                                Global.DebugMessage("In QueryChunk::ensureTreeAndMap display members were not found for hierarchy with dimension type code " + hierarchies[h].dimensionTypeCode, Global.DebugMessageLevel.Info);
                                Hierarchy mh = cube.getHierarchyByDimensionType(hierarchies[h].dimensionTypeCode);
                                if (mh != null)
                                {
                                    Member[] memberArrFailedBackoffReversedHierarchySkipping = mh.getMembers(false, false);
                                    if (memberArrFailedBackoffReversedHierarchySkipping != null && memberArrFailedBackoffReversedHierarchySkipping.Length > 0)
                                    {
                                        arrOfMemberArraysFromOP[curFlatHierIdx] = new Member[] { memberArrFailedBackoffReversedHierarchySkipping[0] };
                                        blocks[curFlatHierIdx] = new int[] { 0 };
                                    }
                                }
                            }
                            curFlatHierIdx++;
                        }
                    }
                    ptOld.reset();
                    ptNew.reset();
                    ptFinal.reset();
                    _memberTree = new QueryChunkMember();
                    // Builds the tree from the first level's members; produceInitialTree recurses
                    // through the remaining levels.
                    for (int i = 0; i < arrOfMemberArraysFromOP[0].Length; i++)
                    {
                        produceInitialTree(_memberTree, arrOfMemberArraysFromOP[0][i], arrOfMemberArraysFromOP, 0, blocks, i, cube, opi);
                    }
                    ptOld.display(Global.DebugMessageLevel.Info, 100);
                    ptNew.display(Global.DebugMessageLevel.Info, 100);
                    ptFinal.display(Global.DebugMessageLevel.Info, 100);
                }
                produceMap();
            }
            else
            {
                if (_refreshMap) produceMap();
            }
        }
        private void perfTest(int num)
        {
            Global.DebugMessage("Running QueryChunk::perfTest with " + num + " iterations.", Global.DebugMessageLevel.Info);
            PerfTimer pt = new PerfTimer("One-by-one: {0}s (ptOld)");
            pt.start();
            int[] arr = null;
            for (int i = 0; i < num; i++)
            {
                ArrayList arl = new ArrayList();
                if (arr != null) foreach (int kid in arr) arl.Add(kid);
                arl.Add(i);
                arr = (int[])arl.ToArray(typeof(int));
            }
            pt.end();
            pt.display(Global.DebugMessageLevel.Info, 100);
            for (int i = 0; i < num; i++) if (arr[i] != i) { Global.DebugMessage("BAD CONTENTS!", Global.DebugMessageLevel.Info); break; }

            PerfTimer ptA = new PerfTimer("All-at-once: {0}s");
            ptA.start();
            arr = null;
            for (int i = 0; i < num; i++)
            {
                ArrayList arl = null;
                if (arr == null) arl = new ArrayList();
                else arl = new ArrayList(arr);
                arl.Add(i);
                arr = (int[])arl.ToArray(typeof(int));
            }
            ptA.end();
            ptA.display(Global.DebugMessageLevel.Info, 100);
            for (int i = 0; i < num; i++) if (arr[i] != i) { Global.DebugMessage("BAD CONTENTS!", Global.DebugMessageLevel.Info); break; }

            PerfTimer ptB = new PerfTimer("Array: {0}s");
            ptB.start();
            arr = new int[num];
            for (int i = 0; i < num; i++) arr[i] = i;
            ptB.end();
            ptB.display(Global.DebugMessageLevel.Info, 100);
            for (int i = 0; i < num; i++) if (arr[i] != i) { Global.DebugMessage("BAD CONTENTS!", Global.DebugMessageLevel.Info); break; }

            PerfTimer ptC = new PerfTimer("To Array + 1 One-by-one: {0}s");
            ptC.start();
            arr = null;
            for (int i = 0; i < num; i++)
            {
                int[] arl = null;
                if (arr == null) arl = new int[1];
                else
                {
                    arl = new int[arr.Length + 1];
                    for (int j = 0; j < arr.Length; j++) arl[j] = arr[j];
                }
                arl[arl.Length - 1] = i;
                arr = arl;
            }
            ptC.end();
            ptC.display(Global.DebugMessageLevel.Info, 100);
            for (int i = 0; i < num; i++) if (arr[i] != i) { Global.DebugMessage("BAD CONTENTS!", Global.DebugMessageLevel.Info); break; }

            PerfTimer ptD = new PerfTimer("To Array + 1 All-at-once: {0}s (ptNew)");
            ptD.start();
            arr = null;
            for (int i = 0; i < num; i++)
            {
                int[] arl = null;
                if (arr == null) arl = new int[1];
                else
                {
                    arl = new int[arr.Length + 1];
                    arr.CopyTo(arl, 0);
                }
                arl[arl.Length - 1] = i;
                arr = arl;
            }
            ptD.end();
            ptD.display(Global.DebugMessageLevel.Info, 100);
            for (int i = 0; i < num; i++) if (arr[i] != i) { Global.DebugMessage("BAD CONTENTS!", Global.DebugMessageLevel.Info); return; }
        }

        /// <summary>
        /// Builds one axis per hierarchy from its block-0 display hierarchy's dimension and
        /// hierarchy IDs and the Ids of the distinct server members the tuples use, in first-seen
        /// order.
        /// </summary>
        public SingleDimAxis[] getAxis(Cube cube, OverrideProviderInterface opi)
        {
            ensureTreeAndMap(cube, opi);
            SingleDimAxis[] rowsAxis = new SingleDimAxis[numHierarchies];
            for (int j = 0; j < hierarchies.Length; j++)
            {
                rowsAxis[j] = new SingleDimAxis();
                rowsAxis[j].dimensionID = hierarchies[j].getDisplayHierarchies(cube, opi)[0].dimensionDTO.ID;
                rowsAxis[j].hierarchyID = hierarchies[j].getDisplayHierarchies(cube, opi)[0].Id;
                Member[] members = getQueriedHierarchyMembers(j);
                ArrayList arl = new ArrayList();
                for (int i = 0; i < members.Length; i++) if (members[i].isServer()) arl.Add(members[i]);
                members = (Member[])arl.ToArray(typeof(Member));
                int[] memberIDs = new int[members.Length];
                for (int i = 0; i < members.Length; i++) memberIDs[i] = members[i].Id;
                rowsAxis[j].setMemberIDs(memberIDs, true);
            }
            return rowsAxis;
        }


        /// <summary>
        /// All this does is turn _refreshMap true if the map is being trimmed.  ensureTreeAndMap then produces the map again
        /// if a map already exists.
        /// </summary>
        public void refreshMap()
        {
            if (_trimmingMap) _refreshMap = true;
        }
        /// <summary>
        /// Returns whether any tuple of this chunk has the given member Ids, one per hierarchy.  An Id of 0 matches any member.
        /// </summary>
        /// <param name="memberIds"></param>
        /// <returns></returns>
        public bool areMembersDisplayed(int[] memberIds)
        {
            int[] memberIndices;
            return areMembersDisplayed(memberIds, out memberIndices);
        }
        /// <summary>
        /// Needs one Id per hierarchy. memberIndices receives every matching tuple: Ids {5,0} match
        /// each tuple whose first member has Id 5.
        /// </summary>
        public bool areMembersDisplayed(int[] memberIds, out int[] memberIndices)
        {
            memberIndices = new int[0];
            if (memberIds == null || memberIds.Length == 0) return false;
            if (memberIds.Length != this.numHierarchies) return false;
            List<int> indices = new List<int>();
            for (int i = 0; i < numTuples; i++)
            {
                Member[] members = getMembers(i);
                // 0 is a wild card, since 0 is not a valid member ID.
                bool found = true;
                for (int j = 0; j < members.Length; j++) { if (memberIds[j] != 0 && members[j].Id != memberIds[j]) { found = false; break; } }
                if (found) indices.Add(i);
            }
            if (indices.Count <= 0) return false;
            memberIndices = indices.ToArray();
            return true;
        }
        public bool areAncestorsDisplayed(List<int[]> ancestorIdsPerHierarchy)
        {
            int[] memberIndices;
            return areAncestorsDisplayed(ancestorIdsPerHierarchy, out memberIndices);
        }
        /// <summary>
        /// ancestorIdsPerHierarchy indexed from 0 as the leftmost dimension in the chunk.  ancestorIdsPerHierarchy[0] is an array of Ids of Member candidates for that hierarchy.
        /// Every combination of the candidates is checked with areMembersDisplayed, where an Id of 0 matches any member.
        /// </summary>
        /// <param name="ancestorIdsPerHierarchy"></param>
        /// <param name="memberIndices"></param>
        /// <returns></returns>
        public bool areAncestorsDisplayed(List<int[]> ancestorIdsPerHierarchy, out int[] memberIndices)
        {
            // Stops at the first combination that MultipleListCollection yields with a matching
            // tuple; memberIndices holds that combination's matches, or an empty array when none
            // match.
            memberIndices = new int[0];
            if (ancestorIdsPerHierarchy == null || ancestorIdsPerHierarchy.Count <= 0) return false;
            int numHierarchies = this.numHierarchies;
            if (ancestorIdsPerHierarchy.Count != numHierarchies) return false;
            foreach (List<int> memberIdsList in new MultipleListCollection<int>(ancestorIdsPerHierarchy))
            {
                if (areMembersDisplayed(memberIdsList.ToArray(), out memberIndices)) return true;
            }
            return false;
        }
        /// <summary>
        /// Drops client hierarchies whose dimension type code the cube no longer has, then lets
        /// each remaining hierarchy handle missing member properties. Returns false when nothing
        /// changed. Otherwise a slicer chunk that lost hierarchies keeps its display state chain
        /// minus the removed levels, other chunks drop their display state, and the chunk is reset.
        /// </summary>
        public bool handleMissingMemberProperties(Cube cube)
        {
            if (cube == null) return false;
            if (hierarchies == null || hierarchies.Length == 0) return false;
            int initialQueryHierarchyCount = hierarchies.Length;
            List<QueryHierarchy> validQueryHierarchies = new List<QueryHierarchy>();
            bool[] isQueryHierarchyNecessary = new bool[initialQueryHierarchyCount];
            for (int i = 0; i < hierarchies.Length; i++)
            {
                isQueryHierarchyNecessary[i] = false;
                QueryHierarchy qh = hierarchies[i];
                if (!qh.clientHierarchy || cube.getHierarchyByDimensionType(qh.dimensionTypeCode) != null)
                {
                    validQueryHierarchies.Add(qh);
                    isQueryHierarchyNecessary[i] = true;
                }
            }
            // Reassigning goes through the setter, which rebuilds the versions when the array
            // changed.
            hierarchies = validQueryHierarchies.ToArray(); // This throws away the client hierarchies that no longer exist in the cube.
            if (hierarchies == null || hierarchies.Length == 0) return true;
            bool isQueryHierarchyCountMismatch = (hierarchies.Length != initialQueryHierarchyCount);
            bool isQueryHierarchyUpdated = false;
            foreach (QueryHierarchy qh in hierarchies)
            {
                if (qh.handleMissingMemberProperties(cube)) isQueryHierarchyUpdated = true;
            }
            if (!isQueryHierarchyUpdated && !isQueryHierarchyCountMismatch) return false;
            if (slicer)
            {
                if (isQueryHierarchyCountMismatch)
                {
                    if (_displayState != null && _displayState.children != null && _displayState.children.Length > 0)
                    {
                        List<QueryChunkMember> validDisplayStateMembers = new List<QueryChunkMember>();
                        QueryChunkMember qcm = _displayState.children[0];
                        int idx = 0;
                        // The slicer display state is one chain along first children; nodes of
                        // kept hierarchies are relinked in order, so a→b→c with the middle
                        // hierarchy removed becomes a→c.
                        while (qcm != null)
                        {
                            if (isQueryHierarchyNecessary[idx]) validDisplayStateMembers.Add(qcm);
                            if (qcm.children != null && qcm.children.Length > 0) qcm = qcm.children[0]; else qcm = null;
                            idx++;
                        }
                        if (validDisplayStateMembers.Count > 1)
                        {
                            for (int i = 0; i < validDisplayStateMembers.Count - 1; i++) validDisplayStateMembers[i].children = new QueryChunkMember[] { validDisplayStateMembers[i + 1] };
                        }
                        if (validDisplayStateMembers.Count > 0)
                        {
                            validDisplayStateMembers[validDisplayStateMembers.Count - 1].children = null;
                            _displayState.children[0] = validDisplayStateMembers[0];
                        }
                    }
                }
            }
            else _displayState = null;
            reset();
            return true;
        }
        /// <summary>
        /// Yields ranges of consecutive tuples sharing the members of hierarchies 0 through
        /// hierarchyIndex, found with getLocalMembersEndMemberIndex on the next hierarchy. Tuples
        /// (a1,b1),(a1,b2),(a2,b1) give 0..1 and 2..2 for index 0. A negative or last index yields
        /// one range over all tuples, 0..-1 when there are none.
        /// </summary>
        public System.Collections.IEnumerable memberRanges(int hierarchyIndex)
        {
            if (hierarchyIndex + 1 >= this.numHierarchies || hierarchyIndex < 0)
            {
                MemberRange mr = new MemberRange();
                mr.startMemberIndex = 0;
                mr.endMemberIndex = this.numTuples - 1;
                yield return mr;
                yield break;
            }
            int curIndex = 0;
            while (curIndex < this.numTuples)
            {
                MemberRange mr = new MemberRange();
                mr.startMemberIndex = curIndex;
                mr.endMemberIndex = getLocalMembersEndMemberIndex(hierarchyIndex + 1, curIndex);
                yield return mr;
                curIndex = mr.endMemberIndex + 1;
            }
        }
        public QueryHierarchy getMostInferiorQueryHierarchy()
        {
            if (hierarchies == null || hierarchies.Length == 0) return null;
            return hierarchies[hierarchies.Length - 1];
        }

        /// <summary>
        /// None for ordinary hierarchies; Label and Grouper as set by markDynamicQueryHierarchies.
        /// Dynamic hierarchies have no tree level and take their node per tuple from
        /// getDynamicMember.
        /// </summary>
        private enum DynamicType { None, Label, Grouper }
    }
}
