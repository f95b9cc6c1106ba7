/*
 * Models a query against a cube: row, column and optional slicer chunks, named data filters, and a
 * rank and a sort, each tied to one chunk by reference identity. The cube is resolved lazily from
 * a provider by its code. A metadata version counter goes up whenever the cube code changes or a
 * chunk is assigned. Whether roll-ups (parents) are writable is asked of the provider once and
 * then cached. Other methods build cell-type overrides from read and write default members, read
 * and change the members chosen in slicers, and narrow member lists to those matching the sliced
 * member-property values. reset clears cached results and cube metadata, and then resets the
 * chunks.
 */
using System.Xml.Serialization;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        /// <summary>
        /// These role ids are compared with Hierarchy.dimensionTypeRole. 11 routes a hierarchy to
        /// the time roll-up setting and allows the display-hierarchy search in setSlicedMember. 14
        /// marks the hierarchy that turns off gathering queried measures in
        /// getQueryCellTypeOverride. 18 enables the read-default-override lookup in
        /// getWriteDefaultMember.
        /// </summary>
        private const int TimeDimensionRoleIdValue = 11;
        private const int MultidimensionalMeasuresRoleIdValue = 14;
        private const int MeasuresRoleIdValue = 18;

        /// <summary>
        /// Starts at -1 and is only stored and returned through cubeIdDeprecated, which is
        /// serialized as the cubeId attribute.
        /// </summary>
        private int _cubeIdDeprecated = -1;
        private int _writeabilityMaskCookie = int.MinValue;

        /// <summary>
        /// Only ever incremented, through newMetadataVersion, by cubeCode changes and by chunk
        /// assignments.
        /// </summary>
        private int _metadataVersion = 0;
        /// <summary>
        /// Set back to null by resetQueryCache, which reset calls on every path.
        /// </summary>
        private QueryCache queryCache = null;

        /// <summary>
        /// These record which chunk each transform currently applies to. The isFiltered, isRanked
        /// and isSorted checks compare them by reference, so an equal but separate chunk instance
        /// does not count as transformed.
        /// </summary>
        private QueryChunk _filteredQueryChunk = null;
        private QueryChunk _rankedQueryChunk = null;
        private SortSliceTransform _activeSort = null;
        private QueryChunk _sortedQueryChunk = null;

        /// <summary>
        /// Dropped by reset on every path, including the early return taken for supplemental table
        /// cubes.
        /// </summary>
        [XmlIgnore]
        public CellMetadataCache cellMetadataCache = null;

        private string _name;
        [XmlAttribute(AttributeName = "name")]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Named filter combinations, serialized under DataFilters. activeFilter picks the one
        /// whose name matches appliedDataFilter.
        /// </summary>
        [XmlArray(ElementName = "DataFilters")]
        [XmlArrayItem(ElementName = "DataFilterCombination", Type = typeof(SliceTransforms))]
        public SliceTransforms[] dataFilters { get; set; }

        [XmlAttribute(AttributeName = "appliedDataFilter")]
        public string appliedDataFilter { get; set; }

        /// <summary>
        /// Returns null when appliedDataFilter is null or empty, when there is no filter list, or
        /// when no name matches. Entries with a null name are skipped. The first exact,
        /// case-sensitive match wins.
        /// </summary>
        [XmlIgnore]
        public SliceTransforms activeFilter
        {
            get
            {
                if (appliedDataFilter == null || appliedDataFilter == string.Empty)
                    return null;
                if (dataFilters == null)
                    return null;
                foreach (SliceTransforms slicerDataFilter in dataFilters)
                {
                    if (slicerDataFilter.name != null)
                    {
                        if (slicerDataFilter.name == appliedDataFilter)
                            return slicerDataFilter;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// True only when qc is the very instance stored as the filtered chunk; a null qc gives
        /// false. The casts to object force a reference comparison even if QueryChunk overloads ==.
        /// </summary>
        public bool isFiltered(QueryChunk qc)
        {
            if (qc == null)
                return false;
            if (_filteredQueryChunk != null)
            {
                if ((object)_filteredQueryChunk == (object)qc)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only the row and column chunks are checked, so a transform recorded against the slicer
        /// chunk is never reported here.
        /// </summary>
        public bool isFiltered()
        {
            return (isFiltered(rowQueryChunk) || isFiltered(columnQueryChunk));
        }

        /// <summary>
        /// clearTransforms sets this to null together with _rankedQueryChunk, so both are cleared
        /// at the same time.
        /// </summary>
        [XmlElement(ElementName = "Rank")]
        public RankSliceTransform activeRank { get; set; }

        public bool isRanked(QueryChunk qc)
        {
            if (qc == null)
                return false;
            if (_rankedQueryChunk != null)
            {
                if ((object)_rankedQueryChunk == (object)qc)
                    return true;
            }
            return false;
        }

        public bool isRanked()
        {
            return (isRanked(rowQueryChunk) || isRanked(columnQueryChunk));
        }

        /// <summary>
        /// True only when the ranked chunk's order-by index points at a hierarchy other than its
        /// last one. With 3 hierarchies, index 0 or 1 gives true, while 2 or -1 gives false. No
        /// ranked chunk also gives false.
        /// </summary>
        public bool isRankOrderedBy() {
            if (_rankedQueryChunk == null)
                return false;
            int rankOrderByHierarchyIndex = _rankedQueryChunk.rankOrderByHierarchyIndex;
            if (rankOrderByHierarchyIndex < 0)
                return false;
            if (rankOrderByHierarchyIndex >= (_rankedQueryChunk.numHierarchies - 1))
                return false;
            return true;
        }

        [XmlElement(ElementName = "Sort")]
        public SortSliceTransform activeSort
        {
            get
            {
                return _activeSort;
            }
            // The undo call has to run before _sortedQueryChunk is cleared, because it receives
            // that chunk. Any assignment, even of the same sort, leaves no sorted chunk, so
            // isSorted is false until _sortedQueryChunk is set again.
            set
            {
                setDisplayedOrder(_sortedQueryChunk, null);	// undo the previously sorted query chunk
                _sortedQueryChunk = null;
                _activeSort = value;
            }
        }

        /// <summary>
        /// Unlike the filter and rank checks, this also needs an active sort, so a sorted chunk
        /// left behind without a sort does not count.
        /// </summary>
        internal bool isSorted(QueryChunk qc)
        {
            if (qc == null)
                return false;
            if (_activeSort == null)
                return false;
            if (_sortedQueryChunk != null)
            {
                if ((object)_sortedQueryChunk == (object)qc)
                    return true;
            }
            return false;
        }

        private bool isSorted()
        {
            return (isSorted(rowQueryChunk) || isSorted(columnQueryChunk));
        }

        /// <summary>
        /// Answers for one chunk: true if that exact instance is sorted, ranked or filtered.
        /// </summary>
        public bool isTransformed(QueryChunk qc)
        {
            if (isSorted(qc))
                return true;
            if (isRanked(qc))
                return true;
            if (isFiltered(qc))
                return true;
            return false;
        }

        /// <summary>
        /// With ignoreSort set, only rank and filter are considered. hasTransform passes false and
        /// so counts all three.
        /// </summary>
        public bool isTransformed(bool ignoreSort = false)
        {
            if (!ignoreSort)
            {
                if (isSorted())
                    return true;
            }
            if (isRanked())
                return true;
            if (isFiltered())
                return true;
            return false;
        }

        [XmlIgnore]
        public bool hasTransform
        {
            get
            {
                return isTransformed(false);
            }
        }

        /// <summary>
        /// The sort is cleared through the activeSort setter, so the sorted chunk's displayed order
        /// is undone first. The rank, the applied filter, both chunk references and the whole
        /// dataFilters list are then dropped.
        /// </summary>
        public void clearTransforms()
        {
            activeSort = null;
            activeRank = null;
            _rankedQueryChunk = null;
            appliedDataFilter = null;
            _filteredQueryChunk = null;
            dataFilters = null;
        }

        /// <summary>
        /// Reading this goes through the cube getter and may resolve the cube from the provider. It
        /// is non-null only for a SupplementalTableCube.
        /// </summary>
        [XmlIgnore]
        public SupplementalDataProviderInterface supplementalDataProviderInterface
        {
            get
            {
                Cube c = cube;
                if (c == null)
                    return null;
                if (!(c is SupplementalTableCube))
                    return null;
                return ((SupplementalTableCube)c).supplementalDataProviderInterface;
            }
        }

        private Cube _cube;
        private string _cubeCode;
        private CubeProviderInterface _cubeProvider;
        private QueryChunk _rowQueryChunk;
        /// <summary>
        /// Each snapshot is taken when the matching chunk property is assigned, and is null when
        /// the chunk is null.
        /// </summary>
        private Version<QueryChunk> _rowQueryChunkVersion;
        private QueryChunk _columnQueryChunk;
        private Version<QueryChunk> _columnQueryChunkVersion;
        private QueryChunk _slicerQueryChunk;
        private Version<QueryChunk> _slicerQueryChunkVersion;
        private ReadDefaultOverride[] _readDefaultOverrides;
        private QuerySlice _previousResult = null;
        private SingleDimAxis[] _cubeSDAs;
        [XmlIgnore]
        public TableInformationInterface tableInformationInterface = null;

        private string _diagnosticsString = null;
        private string _diagnosticsODCSQueryHistoryString = null;
        private string _diagnosticsODCSMDXString = null;

        [XmlIgnore]
        public bool skipMemberWriteabilityCheckOnIsWriteable = false;
        [XmlIgnore]
        public QueryBatchWrite qbw = null;

        /// <summary>
        /// The getter resolves the cube lazily: when none is cached and a provider exists, it
        /// fetches by cubeCode and keeps the result until reset drops it. Without a provider it
        /// returns null.
        /// </summary>
        [XmlIgnore]
        public Cube cube
        {
            get
            {
                if ((_cube == null) && (cubeProvider != null))
                {
                    _cube = cubeProvider.getCube(cubeCode);
                }
                return _cube;
            }
            // The value must be non-null, since its Code is read. Assigning it also sets cubeCode,
            // which bumps the metadata version when the code differs.
            set
            {
                _cube = value;
                cubeCode = _cube.Code;
            }
        }

        [XmlAttribute(AttributeName = "cubeId")]
        public int cubeIdDeprecated
        {
            get {
                return _cubeIdDeprecated;
            }
            set {
                _cubeIdDeprecated = value;
            }
        }
        /// <summary>
        /// Serialized as the cubeCode attribute. The setter bumps the metadata version only on a
        /// real change.
        /// </summary>
        [XmlAttribute(AttributeName = "cubeCode")]
        public string cubeCode
        {
            get
            {
                return _cubeCode;
            }
            // When both codes are non-null the comparison ignores case: changing "abc" to "ABC"
            // does not bump the version, but "abc" to "abd" does. Going from null to a value, or
            // back to null, also bumps it. The new casing is always stored.
            set
            {
                if ((_cubeCode != null) && (value != null))
                {
                    if (!(_cubeCode.ToUpper().Equals(value.ToUpper())))
                        newMetadataVersion();
                }
                else if (_cubeCode != value)
                    newMetadataVersion();
                _cubeCode = value;
            }
        }

        [XmlIgnore]
        public CubeProviderInterface cubeProvider
        {
            get
            {
                return _cubeProvider;
            }
            set
            {
                _cubeProvider = value;
            }
        }

        /// <summary>
        /// Every assignment, even of the same instance, replaces the version snapshot and bumps the
        /// metadata version. The column and slicer setters below follow the same steps.
        /// </summary>
        [XmlElement(ElementName = "Row")]
        public QueryChunk rowQueryChunk
        {
            get
            {
                return _rowQueryChunk;
            }
            set
            {
                _rowQueryChunk = value;
                _rowQueryChunkVersion = getQueryChunkVersion(_rowQueryChunk);
                newMetadataVersion();
            }
        }

        [XmlElement(ElementName = "Column")]
        public QueryChunk columnQueryChunk
        {
            get
            {
                return _columnQueryChunk;
            }
            set
            {
                _columnQueryChunk = value;
                _columnQueryChunkVersion = getQueryChunkVersion(_columnQueryChunk);
                newMetadataVersion();
            }
        }

        [XmlElement(ElementName = "Slicers")]
        public QueryChunk slicerQueryChunk
        {
            get
            {
                return _slicerQueryChunk;
            }
            set
            {
                _slicerQueryChunk = value;
                _slicerQueryChunkVersion = getQueryChunkVersion(_slicerQueryChunk);
                newMetadataVersion();
            }
        }

        /// <summary>
        /// A null chunk gives a null snapshot instead of a call on null.
        /// </summary>
        private Version<QueryChunk> getQueryChunkVersion(QueryChunk qc)
        {
            if (qc == null)
                return null;
            return qc.version(true);
        }

        /// <summary>
        /// The getter takes overrides from the supplemental table when the cube has one, and
        /// otherwise returns the stored array. A value set through the setter may therefore not be
        /// what the getter, or XML serialization, returns.
        /// </summary>
        [XmlArray(ElementName = "ReadDefaultOverrides")]
        [XmlArrayItem(ElementName = "ReadDefaultOverride", Type = typeof(ReadDefaultOverride))]
        public ReadDefaultOverride[] readDefaultOverrides
        {
            get
            {
                return getReadDefaultOverrides();
            }
            set
            {
                _readDefaultOverrides = value;
            }
        }

        private ReadDefaultOverride[] getReadDefaultOverrides()
        {
            if (supplementalDataProviderInterface != null)
            {
                SupplementalTableInterface sti = supplementalDataProviderInterface.getSupplementalTableInterface();
                if (sti != null)
                    return sti.getReadDefaultOverrides();
            }
            return _readDefaultOverrides;
        }

        /// <summary>
        /// Returns the cached slice if there is one. Otherwise it calls execute(true), so merely
        /// reading this property can run a query.
        /// </summary>
        [XmlIgnore]
        public QuerySlice previousResult
        {
            get
            {
                if (_previousResult != null)
                    return _previousResult;
                return execute(true);
            }
        }

        [XmlIgnore]
        internal SingleDimAxis[] cubeSDAs
        {
            get
            {
                return _cubeSDAs;
            }
        }

        /// <summary>
        /// Needs a slicer chunk with at least one hierarchy. The slicer methods below return early
        /// when this is false.
        /// </summary>
        [XmlIgnore]
        public bool hasSlicers
        {
            get
            {
                if ((slicerQueryChunk != null) && (slicerQueryChunk.hierarchies != null) && (slicerQueryChunk.hierarchies.Length > 0))
                    return true;
                return false;
            }
        }

        [XmlIgnore]
        public string diagnosticsString
        {
            get
            {
                return _diagnosticsString;
            }
        }

        [XmlIgnore]
        public string diagnosticsODCSQueryHistoryString
        {
            get
            {
                return _diagnosticsODCSQueryHistoryString;
            }
        }

        [XmlIgnore]
        public string diagnosticsODCSMDXString
        {
            get
            {
                return (_diagnosticsODCSMDXString);
            }
        }

        /// <summary>
        /// Called from the cubeCode and chunk setters to signal that cached metadata may be stale.
        /// </summary>
        protected void newMetadataVersion()
        {
            _metadataVersion++;
        }

        private int _queryCookie = 0;

        [XmlIgnore]
        public int queryCookie
        {
            get
            {
                return _queryCookie;
            }
        }

        [XmlAttribute(AttributeName = "RollUpsAreWritable")]
        public bool rollUpsAreWritable
        {
            // The server's workflow method can veto writable roll-ups: HybridTopDown and
            // BottomUp always return false, whatever the stored value.
            get {
                // Without a server provider or target provider interface, the stored flag is
                // returned unchanged. XML serialization reads through this getter, so a vetoed
                // value is written as false.
                if (serverProvider == null)
                    return _rollUpsAreWritable;
                TargetProviderInterface serverProvider_tpi = serverProvider.getTPI();
                if (serverProvider_tpi == null)
                    return _rollUpsAreWritable;
                Constants.WorkflowMethod wm = serverProvider_tpi.getWorkflowMethod(null);
                if (wm == Constants.WorkflowMethod.HybridTopDown)
                    return false;
                if (wm == Constants.WorkflowMethod.BottomUp)
                    return false;
                return _rollUpsAreWritable;
            }
            set {
                _rollUpsAreWritable = value;
            }
        }
        private bool _rollUpsAreWritable = false;

        /// <summary>
        /// Created by each constructor from the Translate resources in this assembly.
        /// </summary>
        private ResourceManager _rmT;

        /// <summary>
        /// A new list is built on each call. Row and column are always added, even when null, and
        /// the slicer chunk only when hasSlicers holds. hasValidCrossings treats a null entry as
        /// invalid.
        /// </summary>
        [XmlIgnore]
        public List<QueryChunk> chunks
        {
            get
            {
                List<QueryChunk> al = new List<QueryChunk>();
                al.Add(rowQueryChunk);
                al.Add(columnQueryChunk);
                if (hasSlicers)
                    al.Add(slicerQueryChunk);
                return al;
            }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. The other constructors also
        /// pass the name to the base class and set the name property.
        /// </summary>
        public Query() : base()
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
        }

        public Query(string name, ServerProviderInterface serverProvider) : base(name, serverProvider)
        {
            this.name = name;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
        }

        public Query(string name, ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider) : base(name, serverProvider)
        {
            this.name = name;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            _cubeProvider = cubeProvider;
        }

        /// <summary>
        /// Walks chunks, then query hierarchies, then display hierarchies. It returns false as soon
        /// as any level is null or empty, a chunk is entirely filtered, or a display hierarchy is
        /// not in a valid navigable state. Without slicers, only the row and column chunks are
        /// checked.
        /// </summary>
        public bool hasValidCrossings()
        {
            List<QueryChunk> chunks = this.chunks;
            if ((chunks == null) || (chunks.Count == 0))
                return false;
            foreach (var chunk in chunks)
            {
                if (chunk == null)
                    return false;
                if (chunk.allFiltered)
                    return false;	// if all members are filtered, then there cannot possibly be a valid crossing
                QueryHierarchy[] chunkHiers = chunk.hierarchies;
                if ((chunkHiers == null) || (chunkHiers.Length == 0))
                    return false;
                foreach (var hier in chunkHiers)
                {
                    if (hier == null)
                        return false;
                    QueryHierarchy.DisplayHierarchy[] displayHiers = hier.getDisplayHierarchies(cube, this);
                    if ((displayHiers == null) || (displayHiers.Length == 0))
                        return false;
                    foreach (var displayHier in displayHiers)
                    {
                        if (displayHier == null)
                            return false;
                        if (!(displayHier.isValidNavigableState()))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each Set flag marks its value as cached. After the first lookup, or an explicit
        /// setParentsWritable or setTimeParentsWritable call, the provider is no longer asked, and
        /// reset does not clear these flags.
        /// </summary>
        private bool _parentsAreWritableSet = false;
        private bool _parentsAreWritable = false;
        private bool _timeParentsAreWritableSet = false;
        private bool _timeParentsAreWritable = false;
        [XmlIgnore]
        public ClientCalculatedMemberInterface ccmi = null;

        private ArrayList _writeCompleteTHMs;
        private ArrayList _readCompleteTHMs;
        private ArrayList _slicerTHMs;
        private ArrayList _rdoTHMs;
        private ArrayList _wdoTHMs;
        private ArrayList _rowAxisTHMs;
        private ArrayList _columnAxisTHMs;
        private ArrayList _lqTHMs;
        public bool useLinkedHierarchyInTuples;

        public void setParentsWritable(bool flag)
        {
            _parentsAreWritable = flag;
            _parentsAreWritableSet = true;
        }

        public void setTimeParentsWritable(bool flag)
        {
            _timeParentsAreWritable = flag;
            _timeParentsAreWritableSet = true;
        }

        /// <summary>
        /// The first call asks the cube provider and caches the answer. With no provider it caches
        /// false, so a provider attached later is never consulted for this value.
        /// </summary>
        private bool nonTimeParentsAreWritable()
        {
            if (_parentsAreWritableSet)
                return _parentsAreWritable;
            if (_cubeProvider != null)
            {
                if (_cubeProvider.isQueryConsumerNonTimeWritableRollUps(this))
                {
                    setParentsWritable(true);
                    return _parentsAreWritable;
                }
            }
            setParentsWritable(false);
            return _parentsAreWritable;
        }

        /// <summary>
        /// Mirrors the non-time lookup, but asks the provider about time roll-ups and caches the
        /// result in the time flags.
        /// </summary>
        private bool timeParentsAreWritable()
        {
            if (_timeParentsAreWritableSet)
                return _timeParentsAreWritable;
            if (_cubeProvider != null)
            {
                if (_cubeProvider.isQueryConsumerTimeWritableRollUps(this))
                {
                    setTimeParentsWritable(true);
                    return _timeParentsAreWritable;
                }
            }
            setTimeParentsWritable(false);
            return _timeParentsAreWritable;
        }

        /// <summary>
        /// The || short-circuits: when non-time parents are writable, the time setting is neither
        /// looked up nor cached.
        /// </summary>
        public bool parentsAreWritable()
        {
            return (nonTimeParentsAreWritable() || timeParentsAreWritable());
        }

        /// <summary>
        /// hier must be non-null. Role 11 uses the time setting and every other role uses the
        /// non-time one.
        /// </summary>
        public bool parentsAreWritable(Hierarchy hier)
        {
            if (hier.dimensionTypeRole.CompareTo(TimeDimensionRoleIdValue) == 0)
                return timeParentsAreWritable();
            return nonTimeParentsAreWritable();
        }

        /// <summary>
        /// Reading cube here may first resolve it from the cube provider, so the new server
        /// provider is passed on to a freshly fetched cube as well.
        /// </summary>
        protected override void onSetServerProvider()
        {
            if (cube != null)
                cube.serverProvider = serverProvider;
        }

        public void resetQueryCache()
        {
            queryCache = null;
        }

        /// <summary>
        /// Cached results are dropped first. For a supplemental table cube the method stops there,
        /// leaving the previous result and the chunks untouched.
        /// </summary>
        public void reset(bool refetchMetadata = true)
        {
            cellMetadataCache = null;
            resetQueryCache();
            Cube _cube = this._cube;	// avoid the overhead of triggering the resolving of the cube
            if ((_cube != null) && (_cube is SupplementalTableCube))
                return;
            if (_cube != null)
            {
                // After the refetch the cached cube is dropped, so the next cube access resolves
                // it again through the provider by cubeCode.
                if (refetchMetadata)
                {
                    _cube.refetchMetaData();
                    this._cube = null;
                }
            }
            _previousResult = null;
            resetQueryChunks();
        }

        /// <summary>
        /// The row and column chunks must both be non-null, since they are reset without a check;
        /// the slicer chunk is optional.
        /// </summary>
        public void resetQueryChunks()
        {
            _rowQueryChunk.reset();
            _columnQueryChunk.reset();
            if (_slicerQueryChunk != null)
                _slicerQueryChunk.reset();
        }

        /// <summary>
        /// Decides whether the cell is period-to-date or year-to-date. With a batch write (qbw)
        /// set, its frequency member settles the answer at once: YTD gives true, any non-PTD
        /// frequency gives false. PTD gives true only when the batch account member is a balance
        /// account. If the batch has no account member, its cached indices pick the members from
        /// the write-complete crossing. When qbw is null both indices stay -1, and
        /// getFreqAndAcctMembers scans the crossing for them.
        /// </summary>
        public static bool isToDateFrequency(Query query, QueryCoordinate qcoord)
        {
            bool ptd = false;
            int freqIndex = -1;
            int acctIndex = -1;
            if (query.qbw != null)
            {
                if (query.qbw.frequencyMem != null)
                {
                    if (query.qbw.frequencyMem.Code.CompareTo(Constants.Frequency_YTD_Member) == 0)
                        return true;
                    else if (query.qbw.frequencyMem.Code.CompareTo(Constants.Frequency_PTD_Member) == 0)
                        ptd = true;
                    else
                        return false;
                }
                if (ptd && (query.qbw.acctMem != null))
                {
                    if (query.qbw.acctMem.isBalance())
                        return true;
                    else
                        return false;
                }
                freqIndex = query.qbw.freqIndex;
                acctIndex = query.qbw.acctIndex;
            }
            Member frequencyMem = null;
            AccountMember acctMem = null;
            TupleHM[] thms = query.getCrossing(qcoord, Constants.CrossingQueryMode.WriteComplete, false);
            if (freqIndex != -1)
                frequencyMem = thms[query.qbw.freqIndex].member;
            if (acctIndex != -1)
                acctMem = (AccountMember)thms[query.qbw.acctIndex].member;
            if ((frequencyMem == null) || (acctMem == null))
                getFreqAndAcctMembers(thms, out frequencyMem, out freqIndex, out acctMem, out acctIndex);
            if ((frequencyMem == null) || (acctMem == null))
                return false;
            // Final rule: YTD always counts. PTD counts only for an account with a behavior that
            // is a balance, so a PTD income account gives false. Any other frequency gives false.
            if (frequencyMem.Code.CompareTo(Constants.Frequency_YTD_Member) == 0)
                return true;
            if (frequencyMem.Code.CompareTo(Constants.Frequency_PTD_Member) == 0)
            {
                if ((acctMem.accountBehavior != null) && (acctMem.isBalance()))
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Collects override triples in three parallel lists: dimension type id, read id and write
        /// id. The first pass covers available server hierarchies whose read and write defaults
        /// differ. The second pass covers the source hierarchy's allowed-parent-editable adjustment
        /// member. The third covers roll-ups filtered out for writing. Null is returned when
        /// nothing was collected.
        /// </summary>
        public QueryCellTypeOverride getQueryCellTypeOverride()
        {
            ArrayList hierList = new ArrayList();
            ArrayList readDefaultMemberIdsList = new ArrayList();
            ArrayList writeDefaultMemberIdsList = new ArrayList();

            // Retrieve all missing hierarchies from the query
            // If the hierarchy is not in the query, retrieve the member, if
            // the read_default and write_default members are different, then
            // set the write_default member into the override arrays using the
            // read_default member as the key

            bool needToGatherLQMembers = true;
            // needToGatherLQMembers stays true unless a hierarchy with role 14 is available. lqMem
            // is set only when that hierarchy has a linked query member.
            Member lqMem = null;
            Hierarchy[] availHiers = getAvailableHierarchies(true);
            if ((availHiers != null) && (availHiers.Length > 0))
            {
                foreach (Hierarchy availHier in availHiers)
                {
                    if (availHier.isServer())
                    {
                        if (availHier.dimensionTypeRole == MultidimensionalMeasuresRoleIdValue)
                            needToGatherLQMembers = false;
                        Member rdm;
                        Member wdm;
                        // A hierarchy bound to a linked query member is skipped entirely: its read
                        // and write defaults are not compared.
                        if (hasLinkedQueryMembers())
                        {
                            LinkedQueryReturnCode rc = LinkedQueryReturnCode.LQRC_Ok;
                            Member lqm = getLinkedQueryMember(availHier.dimensionTypeId, out rc);
                            if (lqm != null)
                            {
                                if (availHier.dimensionTypeRole == MultidimensionalMeasuresRoleIdValue)
                                    lqMem = lqm;
                                continue;
                            }
                        }
                        rdm = getReadDefaultMember(availHier.dimensionTypeId);
                        wdm = getWriteDefaultMember(availHier.dimensionTypeId);
                        if ((rdm != null) && (wdm != null) && (rdm != wdm))
                        {
                            hierList.Add(availHier.dimensionTypeId);
                            readDefaultMemberIdsList.Add(rdm.Id);
                            writeDefaultMemberIdsList.Add(wdm.Id);
                        }
                    }
                }
            }
            // Measures hierarchy overrides
            if (needToGatherLQMembers || (lqMem != null))
            {
                if (cube != null)
                {
                    Hierarchy sourceHier = cube.getSourceHierarchy();
                    Member[] emms = null;
                    if (needToGatherLQMembers)
                    {
                        int hierIndex = -1;
                        // If the source hierarchy is on no chunk, emms stays null and this pass
                        // adds nothing. The cube's source hierarchy must be non-null here.
                        QueryChunk qc = getQueryChunkContainingHierarchy(sourceHier.dimensionTypeId, out hierIndex);
                        if ((qc != null) && (hierIndex != -1))
                            emms = qc.getQueriedHierarchyMembers(hierIndex);
                    }
                    else if (lqMem != null)
                        emms = new Member[] { lqMem };
                    Member aptemMember;
                    Member paiim;
                    aptemMember = sourceHier.getMember(Constants.AdjustmentType_Allowed_Parent_Editable_Member);
                    paiim = sourceHier.getWriteDefault();
                    // At most one triple comes from this pass, mapping the adjustment member to
                    // the source hierarchy's write default. The loop stops at the first match.
                    if ((emms != null) && (emms.Length > 0) && (aptemMember != null) && (paiim != null))
                    {
                        foreach (Member emm in emms)
                        {
                            if (emm.Id == aptemMember.Id)
                            {
                                hierList.Add(sourceHier.dimensionTypeId);
                                readDefaultMemberIdsList.Add(aptemMember.Id);
                                writeDefaultMemberIdsList.Add(paiim.Id);
                                break;
                            }
                        }
                    }
                }
            }

            // Add overrides for hierarchies that have write-filtered-out roll-ups.
            if (cube != null)
            foreach (Hierarchy hier in cube.hierarchies)
            {
                // Only server hierarchies with at least one filtered-out roll-up are examined.
                if (hier.rollUpsFilteredOut != null && hier.rollUpsFilteredOut.Count > 0 && hier.isServer())
                {
                    // Used as a set of member ids that appear in the query; Dictionary.Add throws
                    // ArgumentException if the same id is added twice.
                    Dictionary<int, int> queryMembers = new Dictionary<int, int>();
                    int hierIdx;
                    QueryChunk foundChunk = getQueryChunkContainingHierarchy(hier.dimensionTypeId, out hierIdx);
                    if (foundChunk != null)
                    {
                        Member[] queriedHierarchyMembers = foundChunk.getQueriedHierarchyMembers(hierIdx);
                        if (queriedHierarchyMembers != null)
                            foreach (Member qhm in queriedHierarchyMembers)
                                queryMembers.Add(qhm.Id, 0);
                    }
                    else
                    {
                        // A hierarchy on no axis contributes the one member it has in the
                        // read-complete crossing of cell (0, 0), taken from the first tuple entry
                        // for that dimension.
                        TupleHM[] thms = this.getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.ReadComplete, false);
                        if (thms != null)
                        {
                            foreach (TupleHM thm in thms)
                            {
                                if (hier.dimensionTypeId == thm.hierarchy.dimensionTypeId)
                                {
                                    queryMembers.Add(thm.member.Id, 0);
                                    break;
                                }
                            }
                        }
                    }

                    // Each filtered-out roll-up that is also queried is marked with a negated
                    // write id. For member 42 an existing triple (dim, 7, 42) becomes (dim, 7,
                    // -42). If no triple matches, (dim, 42, -42) is added.
                    foreach (int memberId in hier.rollUpsFilteredOut.Keys)
                    {
                        bool found = false;
                        if (queryMembers.ContainsKey(memberId))
                        {
                            for (int i = 0; i < hierList.Count; i++)
                            {
                                if ((int)hierList[i] == hier.dimensionTypeId && (int)writeDefaultMemberIdsList[i] == memberId)
                                {
                                    writeDefaultMemberIdsList[i] = -1 * memberId;   // should automatically convert to object
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                hierList.Add(hier.dimensionTypeId);
                                readDefaultMemberIdsList.Add(memberId);
                                writeDefaultMemberIdsList.Add(-1 * memberId);   // should automatically convert to object
                            }
                        }
                    }
                }
            }

            // The three lists must stay equal in length because they are passed as parallel
            // arrays. An empty result gives null, not an override object.
            if ((hierList.Count > 0) && (hierList.Count == readDefaultMemberIdsList.Count) && (hierList.Count == writeDefaultMemberIdsList.Count))
                return (new QueryCellTypeOverride((int[])hierList.ToArray(typeof(int)), (int[])readDefaultMemberIdsList.ToArray(typeof(int)), (int[])writeDefaultMemberIdsList.ToArray(typeof(int))));
            return null;
        }

        /// <summary>
        /// Returns null when there is no cube, no hierarchy for the dimension type, or the
        /// hierarchy is a filter. For the measures role (18), the first read default override for
        /// the same dimension supplies a member code. If that code resolves to a member, that
        /// member is used; otherwise the hierarchy's write default is used. With an override code
        /// of "ACT" that the hierarchy lacks, the write default is returned.
        /// </summary>
        public Member getWriteDefaultMember(int dimensionTypeId)
        {
            if (cube == null)
                return null;
            Hierarchy hier = cube.getHierarchyByDimensionType(dimensionTypeId);
            if (hier == null)
                return null;
            if (hier.isFilter())
                return null;
            Member member = null;
            if (hier.dimensionTypeRole == MeasuresRoleIdValue)
            {
                // see if there's a read default override which we can use to come up with a valid write default
                ReadDefaultOverride[] rdos = readDefaultOverrides;
                if ((rdos != null) && (rdos.Length > 0))
                {
                    string measureCode = "";
                    foreach (ReadDefaultOverride override_ in rdos)
                    {
                        if (override_.dimensionTypeId == dimensionTypeId)
                        {
                            measureCode = override_.memberCode;
                            break;
                        }
                    }
                    if (measureCode.CompareTo("") != 0)
                    {
                        member = hier.getMember(measureCode);
                    }
                }
            }
            if (member == null)
                member = hier.getWriteDefault();
            return member;
        }

        /// <summary>
        /// Applies only to member-property slicer hierarchies. The default -1 covers all of them,
        /// while any other value limits the check to those whose server hierarchy has that
        /// dimension type id.
        /// </summary>
        public void refreshMemberPropertySlicers(int dimTypeId = -1)
        {
            if (!hasSlicers)
                return;
            if (cube == null)
                return;
            QueryChunk qc = slicerQueryChunk;
            for (int hierIndex = 0; hierIndex < qc.hierarchies.Length; hierIndex++)
            {
                QueryHierarchy hier = qc.hierarchies[hierIndex];
                if (hier.isMemberPropertyHierarchy())
                {
                    Hierarchy mpHier = hier.getMetaDataHierarchy(cube, this);
                    if (mpHier != null)
                    {
                        IMemberProperty imp = mpHier as IMemberProperty;
                        if (imp != null)
                        {
                            if ((dimTypeId == -1) || ((imp.serverHierarchy != null) && (imp.serverHierarchy.dimensionTypeId == dimTypeId)))
                            {
                                Member[] navigableMembers = hier.getNavigableMembersFlat(cube, this);
                                if ((navigableMembers != null) && (navigableMembers.Length > 0))
                                {
                                    // The navigable members are put in a dictionary for lookup;
                                    // Dictionary.Add requires each navigable member to be
                                    // distinct.
                                    Dictionary<Member, bool> dictNavigableMembers = new Dictionary<Member, bool>(navigableMembers.Length);
                                    foreach (Member navigableMember in navigableMembers)
                                        dictNavigableMembers.Add(navigableMember, true);

                                    Member[][] members = qc.getDisplayedHierarchyMembers(hierIndex, cube, this);
                                    if ((members != null) && (members.Length > 0))
                                    {
                                        // Only the first member of the first displayed tuple, the
                                        // current slicer member, is checked. If it is not
                                        // navigable, the slicer switches to the first navigable
                                        // member.
                                        Member[] membersArr = members[0];
                                        if ((membersArr != null) && (membersArr.Length > 0))
                                        {
                                            Member member = membersArr[0];
                                            if ((member != null) && (!dictNavigableMembers.ContainsKey(member)))
                                            {
                                                // If the first member (which is the slicer member) isn't a valid navigable member then change the member to the first navigable member
                                                qc.setDisplayedHierarchyMembers(hierIndex, new Member[][] {
                                                    new Member[] { navigableMembers[0] }
                                                }, cube, this);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The two arrays are parallel. Null, empty or mismatched arrays give false before anything
        /// changes. Otherwise every pair is tried and successful changes are kept: with three pairs
        /// where the second fails, the first and third are applied and false is returned.
        /// </summary>
        public bool setSlicedMembers(int[] dimTypeIds, string[] memberCodes, bool onFailUseFirstNavigable = false, bool ignoreLinkedQueryMembers = false)
        {
            bool ret = true;
            if ((dimTypeIds == null) || (dimTypeIds.Length == 0) || (memberCodes == null) || (memberCodes.Length == 0) || (dimTypeIds.Length != memberCodes.Length))
                return false;
            for (int i = 0; i < dimTypeIds.Length; i++)
            {
                int dimTypeId = dimTypeIds[i];
                string memberCode = memberCodes[i];
                if (!setSlicedMember(dimTypeId, memberCode, onFailUseFirstNavigable, ignoreLinkedQueryMembers))
                    ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns false for an empty code, no cube, no slicers, or a dimension that is not on the
        /// slicer chunk. Unless ignoreLinkedQueryMembers is set, a dimension driven by a linked
        /// query also gives false, leaving the slicer unchanged.
        /// </summary>
        public bool setSlicedMember(int dimTypeId, string memberCode, bool onFailUseFirstNavigable = false, bool ignoreLinkedQueryMembers = false)
        {
            if ((memberCode == null) || (memberCode.Length <= 0))
                return false;
            if (cube == null)
                return false;
            if (!hasSlicers)
                return false;
            int foundHierIndex = 0;
            QueryChunk slicerChunk = getQueryChunkContainingHierarchy(dimTypeId, out foundHierIndex);
            if (slicerChunk == null)
                return false;
            if (!slicerChunk.slicer)
                return false;
            QueryHierarchy slicerQuery = slicerChunk.hierarchies[foundHierIndex];
            if (!ignoreLinkedQueryMembers)
            {
                LinkedQueryReturnCode rc;
                QueryHierarchy lqh = getLinkedQueryHierarchy(dimTypeId, out rc);
                if (lqh != null)
                    return false;
            }
            // Without a main-block display hierarchy, the code is searched across all display
            // hierarchies, but only when the hierarchy is unknown or has the time role. The first
            // display hierarchy containing the code wins. If none does, the first display
            // hierarchy is kept so the fallback below can still draw from it.
            Hierarchy slicerDisplayHier = slicerQuery.getMainBlockDisplayHierarchy(cube, this);
            Member foundMember = null;
            if (slicerDisplayHier == null)
            {
                Hierarchy hier = getHierarchy(dimTypeId);
                // Searching the display hierarchies only happens for the time dimension role
                if (hier != null && hier.dimensionTypeRole != TimeDimensionRoleIdValue)
                    return false;
                Hierarchy[] displayHiers = slicerQuery.getDisplayHierarchies(cube, this);
                if ((displayHiers == null) || (displayHiers.Length == 0))
                    return false;
                for (int displayHiersIdx = 0; displayHiersIdx < displayHiers.Length; displayHiersIdx++)
                {
                    if (displayHiers[displayHiersIdx] != null)
                    {
                        foundMember = displayHiers[displayHiersIdx].getMember(memberCode);
                        if (foundMember != null)
                        {
                            slicerDisplayHier = displayHiers[displayHiersIdx];
                            break;
                        }
                    }
                }
                if (slicerDisplayHier == null)
                {
                    slicerDisplayHier = displayHiers[0];
                    if (slicerDisplayHier == null)
                        return false;
                }
            }
            else
                foundMember = slicerDisplayHier.getMember(memberCode);
            // The fallback takes element 0 of getMembers(false, false), so that call must return
            // at least one member.
            if (foundMember == null)
            {
                if (onFailUseFirstNavigable)
                    foundMember = slicerDisplayHier.getMembers(false, false)[0];
                else
                    return false;
            }
            // The slicer hierarchy's displayed members are replaced by a single one-member tuple.
            slicerChunk.setDisplayedHierarchyMembers(foundHierIndex, new Member[][] { new Member[] { foundMember } }, cube, this);
            return true;
        }

        /// <summary>
        /// dimTypeIds stays null when there are no slicers. Otherwise it runs parallel to the
        /// result, with one entry per slicer hierarchy; an entry is null where getSlicedMember
        /// finds no member.
        /// </summary>
        public Member[] getSlicedMembers(out int[] dimTypeIds)
        {
            dimTypeIds = null;
            if (!hasSlicers)
                return null;
            QueryChunk qc = slicerQueryChunk;
            int hierCount = qc.hierarchies.Length;
            Member[] members = new Member[hierCount];
            dimTypeIds = new int[hierCount];
            for (int ctr = 0; ctr < hierCount; ctr++)
            {
                dimTypeIds[ctr] = qc.hierarchies[ctr].getDimTypeId(this);
                members[ctr] = getSlicedMember(dimTypeIds[ctr]);
            }
            return members;
        }

        /// <summary>
        /// A linked query member takes precedence over the member shown in the slicer. The chunk's
        /// tree and map are ensured before the displayed members are read, and the first member of
        /// the first tuple is returned, or null if there is none.
        /// </summary>
        public Member getSlicedMember(int dimTypeId)
        {
            if (!hasSlicers)
                return null;
            int foundHierIndex = 0;
            QueryChunk slicerChunk = getQueryChunkContainingHierarchy(dimTypeId, out foundHierIndex);
            if (slicerChunk == null)
                return null;
            if (!slicerChunk.slicer)
                return null;
            LinkedQueryReturnCode rc;
            Member lqMember = getLinkedQueryMember(dimTypeId, out rc);
            if (lqMember != null)
                return lqMember;
            slicerChunk.ensureTreeAndMap(cube, this, null);
            Member[][] members = slicerChunk.getDisplayedHierarchyMembers(foundHierIndex, 0, true);
            if ((members == null) || (members.Length == 0) || (members[0] == null) || (members[0].Length == 0))
                return null;
            return members[0][0];
        }

        /// <summary>
        /// Maps each property of the dimension's member-property slicers to its sliced member. The
        /// first slicer for a given property wins, and members with the FMSMemberPropertyAllID id
        /// are left out. Returns null without slicers and an empty dictionary when nothing matches.
        /// </summary>
        internal Dictionary<PropertyDetails, Member> getSlicedMemberPropertyValues(int dimensionTypeId)
        {
            if (!hasSlicers)
                return null;
            Dictionary<PropertyDetails, Member> dictMPVsByPropertyDetails = new Dictionary<PropertyDetails, Member>();
            foreach (QueryHierarchy hier in slicerQueryChunk.hierarchies)
            {
                if (hier.isMemberPropertyHierarchy())
                {
                    Hierarchy mpHier = hier.getMetaDataHierarchy(cube, this);

                    if (mpHier != null && mpHier.isMemberProperty())
                    {
                        IMemberProperty imp = (IMemberProperty)mpHier;

                        if (imp.serverHierarchy != null && imp.serverHierarchy.dimensionTypeId == dimensionTypeId)
                        {
                            if (!dictMPVsByPropertyDetails.ContainsKey(imp.propertyDetails))
                            {
                                Member member = getSlicedMember(mpHier.dimensionTypeId);
                                if (member != null && member.Id != Constants.FMSMemberPropertyAllID)
                                {
                                    dictMPVsByPropertyDetails.Add(imp.propertyDetails, member);
                                }
                            }
                        }
                    }
                }
            }
            return dictMPVsByPropertyDetails;
        }

        /// <summary>
        /// Each sliced property applies an Equals filter to the output of the previous one, so a
        /// member id survives only if it matches every property value. Null or empty input gives
        /// null. With no property values, the ids are returned unchanged as a new list.
        /// </summary>
        internal List<int> filterMembersByMemberPropertyValues(Hierarchy hierarchy, List<int> memberIds, Dictionary<PropertyDetails, Member> dictMPVsByPropertyDetails)
        {
            if (memberIds == null || memberIds.Count <= 0)
                return null;
            int[] readableMemberIds;
            readableMemberIds = memberIds.ToArray();
            if (dictMPVsByPropertyDetails != null && dictMPVsByPropertyDetails.Count > 0)
            {
                foreach (PropertyDetails propertyDetails in dictMPVsByPropertyDetails.Keys)
                {
                    PropertyFilterRule pfr = new PropertyFilterRule(propertyDetails, PropertyFilterRule.RuleType.Equals, new string[] { dictMPVsByPropertyDetails[propertyDetails].Code });
                    readableMemberIds = QueryHierarchy.DisplayHierarchy.executePropertyFilter(propertyDetails, pfr, readableMemberIds, hierarchy);
                }
            }
            if (readableMemberIds != null)
                return readableMemberIds.ToList();
            else
                return null;
        }

        /// <summary>
        /// A null hierarchy gives null. Otherwise the sliced property values for its dimension type
        /// drive the id filter.
        /// </summary>
        private List<int> filterMembersBySlicedMemberPropertyValues(Hierarchy hierarchy, List<int> memberIds)
        {
            if (hierarchy == null)
                return null;
            return filterMembersByMemberPropertyValues(hierarchy, memberIds, getSlicedMemberPropertyValues(hierarchy.dimensionTypeId));
        }

        /// <summary>
        /// Works on ids and maps survivors back to the first Member seen with each id. Null is
        /// returned when nothing survives. When the survivor count equals the input count, the
        /// input members are returned as a new list in their original order rather than looked up.
        /// </summary>
        internal List<Member> filterMembersBySlicedMemberPropertyValues(Hierarchy hierarchy, List<Member> members)
        {
            if (members == null || members.Count <= 0)
                return null;
            List<int> memberIds = new List<int>(members.Count);
            Dictionary<int, Member> dictMembersByMemberId = new Dictionary<int, Member>();
            foreach (Member member in members)
            {
                int memberId = member.Id;
                memberIds.Add(memberId);
                if (!dictMembersByMemberId.ContainsKey(memberId))
                    dictMembersByMemberId.Add(memberId, member);
            }
            List<int> memberIdsMPsFiltered = filterMembersBySlicedMemberPropertyValues(hierarchy, memberIds);
            if (memberIdsMPsFiltered == null || memberIdsMPsFiltered.Count <= 0)
                return null;
            if (memberIdsMPsFiltered.Count == members.Count)
                return members.ToList();
            Member[] membersMPsFiltered = new Member[memberIdsMPsFiltered.Count];
            for (int i = 0; i < memberIdsMPsFiltered.Count; i++)
            {
                membersMPsFiltered[i] = dictMembersByMemberId[memberIdsMPsFiltered[i]];
            }
            return membersMPsFiltered.ToList();
        }
    }
}
