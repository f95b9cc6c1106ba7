namespace Com.Garretra.Quasator.OfficeIntegration.View
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
  using Com.Garretra.Quasator.OfficeIntegration.Model;
  using System.Linq;
  using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
  using System.Reflection;
  using System.Resources;
  using System.Xml.Serialization;
  #pragma warning disable
  
  using Diagnostics = System.Diagnostics;
  #pragma warning restore
  /*
   * Results of client side query planning (for populating cube, rows and cols)
   * */
  public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
  {
    /// <summary>
    /// Computes the row and column filter flags for a caller-supplied visibility map, with no
    /// caching. Like getTableAxesFilterResult it overwrites sd.rows, sd.columns and the slicers of
    /// sd, so pass a descriptor that may be changed.
    /// </summary>
    private TableAxesFilterResult getTableAxesFilterResultEx(SliceDescriptor sd, Dictionary<Int32, Dictionary<Int32, bool>> visibleMembersByDimensionType)
    {   // Note that this also modifies passed-in sd.
      int[] visibleToAllRowMap;
      int[] visibleToAllColMap;
      int[] rowIgnoredTuples;
      int[] colIgnoredTuples;

      var query = getQuery();
      sd.rows = trimAxisToTuplesWithVisibleMembers(query.rowQueryChunk, visibleMembersByDimensionType, out visibleToAllRowMap, out rowIgnoredTuples);
      sd.columns = trimAxisToTuplesWithVisibleMembers(query.columnQueryChunk, visibleMembersByDimensionType, out visibleToAllColMap, out colIgnoredTuples);
      trimSlicerAxisOfIgnoredMembers(sd);

      ProtectionMap protectionMap = null;
      // A protection map is only requested when both axes still have tuples after trimming.
      // Otherwise it stays null, and every tuple that is neither visible nor ignored is then
      // reported as filtered.
      if (sd.columns.numTuples > 0 && sd.rows.numTuples > 0)
      {
        protectionMap = getProtectionMap(true, sd);
      }
      var rowResult = getIsFilteredProtectionMap(query.rowQueryChunk, visibleToAllRowMap, protectionMap, rowIgnoredTuples);
      var colResult = getIsFilteredProtectionMap(query.columnQueryChunk, visibleToAllColMap, protectionMap, colIgnoredTuples);

      return new TableAxesFilterResult(rowResult, colResult);
    }

    /// <summary>
    /// Returns the cached result when one exists, so the visibility service is queried at most once
    /// until _filterSavedTableAxesFilterResult is cleared. The slice descriptor is fetched before
    /// the cache check, but it is only trimmed on a cache miss.
    /// </summary>
    private TableAxesFilterResult getTableAxesFilterResult() // Note that this mutates _sliceDescriptor.
    {
      var sd = getSliceDescriptor();
      if (_filterSavedTableAxesFilterResult != null)
        return _filterSavedTableAxesFilterResult;

      // Query model service to determine dimension-visibility situation.
      DimTypeMemberSelectors memberSelectors = null;
      DataProtectionQuery dataProtectionQuery = getProtectionInfo().convertToODCSDPQ();
      // The visibility service is only consulted when the protection query asks for non-table cell
      // visibility. In every other case an empty selector set is used.
      if ((dataProtectionQuery.bitMask & Model.Constants.CELL_VISIBILITY_NON_TABLE) != 0)
      {
        // A NotImplementedException from the server is swallowed silently, and other failures are
        // only traced. In both cases memberSelectors stays null and falls through to the empty set
        // below.
        try
        {
          getMembersFilteredByVisibilityRulesRequest request = new getMembersFilteredByVisibilityRulesRequest();
          request.dataProtectionQuery = dataProtectionQuery;
          request.dimTypeMemberSelectors = getDimTypeMemberSelectors(sd, false, true);
          getMembersFilteredByVisibilityRulesResponse odcsResponse = new getMembersFilteredByVisibilityRulesResponse();
          DimTypeMemberSelectors odcsDimTypeMemberSelectors = new DimTypeMemberSelectors();
          memberSelectors = book.serverProvider.getODCS().getMembersFilteredByVisibilityRules(request).dimTypeMemberSelectors;
        }
        catch (System.NotImplementedException) { } // Ignore.
        catch (Exception ex)
        {
          Global.TraceException(ex, ex.Message, Global.DebugMessageLevel.Error);
        } //  Ignore.
        // An empty selector set means no dimension type has a visible-member map.
        // trimAxisToTuplesWithVisibleMembers then leaves msgTupleToHide true for every tuple
        // except those holding a zero member.
        if (memberSelectors == null)
        {
          memberSelectors = new DimTypeMemberSelectors();
          memberSelectors.dimTypeIds = new int[0];
          memberSelectors.compressedMemberIds = new string[0];
        }
      }
      else
      {   // This is a work-around to match legacy behavior (in other UIs); the server doesn't return an empty array.
        memberSelectors = new DimTypeMemberSelectors();
        memberSelectors.dimTypeIds = new int[0];
        memberSelectors.compressedMemberIds = new string[0];
      }

      // Transpose to dictionary form.
      var visibleMembersByDimensionType = new Dictionary<Int32, Dictionary<Int32, bool>>();
      // dimTypeIds and compressedMemberIds are parallel arrays and are assumed to be the same
      // length. A repeated dimTypeId would make Add throw.
      for (int i = 0; i < memberSelectors.dimTypeIds.Length; i++)
      {
        int dimTypeId = memberSelectors.dimTypeIds[i];
        string cm = memberSelectors.compressedMemberIds[i];
        int[] memIDs = CommonUtils.uncompressStringToIntArray(cm);
        var d = new Dictionary<Int32, bool>(memIDs.Length);
        for (int j = 0; j < memIDs.Length; j++)
        {
          // A repeated member ID within one dimension would make Add throw.
          d.Add(memIDs[j], true);
        }
        // Server now returns the members that can be shared.  (Earlier versions of this code expected it to
        // return not-to-be-shared members.  This has become a simpler function, but we don't know when the server
        // changed to the simpler protocol.)
        visibleMembersByDimensionType.Add(dimTypeId, d);
      }

      // Get axis results and arrange to mask off the cells on any tuple which now refers to a hidden member.
      var query = getQuery();
      int[] visibleToAllRowMap;
      int[] visibleToAllColMap;
      int[] rowIgnoredTuples;
      int[] colIgnoredTuples;
      // Note that trimAxisToTuplesWithVisibleMembers also modifies sd.
      sd.rows = trimAxisToTuplesWithVisibleMembers(query.rowQueryChunk, visibleMembersByDimensionType, out visibleToAllRowMap, out rowIgnoredTuples);
      sd.columns = trimAxisToTuplesWithVisibleMembers(query.columnQueryChunk, visibleMembersByDimensionType, out visibleToAllColMap, out colIgnoredTuples);
      trimSlicerAxisOfIgnoredMembers(sd);

      ProtectionMap protectionMap = null;
      if (sd.columns.numTuples > 0 && sd.rows.numTuples > 0)
      {
        protectionMap = getProtectionMap(true, sd);
      }
      bool[] rowResult = getIsFilteredProtectionMap(query.rowQueryChunk, visibleToAllRowMap, protectionMap, rowIgnoredTuples);
      bool[] colResult = getIsFilteredProtectionMap(query.columnQueryChunk, visibleToAllColMap, protectionMap, colIgnoredTuples);

      _filterSavedTableAxesFilterResult = new TableAxesFilterResult(rowResult, colResult);
      return _filterSavedTableAxesFilterResult;
    }

    /// <summary>
    /// Rebuilds the slicer arrays only when at least one entry was dropped, so an untouched
    /// descriptor keeps its original arrays.
    /// </summary>
    private void trimSlicerAxisOfIgnoredMembers(SliceDescriptor sd)
    {
      // Remove from slice descriptor so as not to send to the server single tuples which consist only of
      // members which are completely hidden (which have crossings omitted by format entry).
      if (sd.slicers != null && !sd.slicers.compressedMemberIds.isNullOrEmpty())
      {
        int numTuples = sd.slicers.compressedMemberIds.Length;
        var compressedMemberIds = new List<string>(numTuples);
        var dimTypeIds = new List<int>(numTuples);
        Boolean ignoreTuple = false;
        for (int i = 0; i < numTuples; i++)
        {
          string cm = sd.slicers.compressedMemberIds[i];
          int[] memIDs = CommonUtils.uncompressStringToIntArray(cm);
          // An entry is dropped only when it decodes to exactly one member and that member is
          // zero. A single zero member marks a completely hidden member, so e.g. [0] is removed
          // while [0, 5] is kept.
          if (!memIDs.isNullOrEmpty() && memIDs.Length == 1 && memIDs[0] == 0)
          {
            ignoreTuple = true;
            continue;
          }
          compressedMemberIds.Add(cm);
          // The dimTypeIds entry is copied at the same index so the two slicer arrays stay
          // parallel.
          dimTypeIds.Add(sd.slicers.dimTypeIds[i]);
        }
        if (ignoreTuple)
        {
          sd.slicers.compressedMemberIds = compressedMemberIds.ToArray();
          sd.slicers.dimTypeIds = dimTypeIds.ToArray();
        }
      }
    }

    /// <summary>
    /// Return the result DataGrid structure, but mutate QueryChunks if needed so as not to ask
    /// for cube crossings composed entirely of members which are hidden, even if shareable.
    /// </summary>
    /// <param name="qc">the query chunk</param>
    /// <param name="visibleMembersByDimensionType">the protection information collected from
    /// the server</param>
    /// <returns>the correctly filtered grid axis description result</returns>
    private AxisDescriptor trimAxisToTuplesWithVisibleMembers(QueryChunk qc, Dictionary<Int32, Dictionary<Int32, bool>> visibleMembersByDimensionType, out int[] visibleToAllMap, out int[] ignoredTuples)
    {
      // The outputs stay null when the axis has no descriptor. getIsFilteredProtectionMap treats
      // null outputs as "everything filtered, nothing ignored".
      visibleToAllMap = null;
      ignoredTuples = null;
      var ad = getAxisDescriptor(qc);
      if (ad == null) return null;
      int nDims = ad.dimTypeIds.Length;
      int nTuples = qc.numTuples;

      // memIdsByDim is indexed [dimension][tuple].
      var memIdsByDim = RowContentsCache.getAxisMemberIds(ad);

      // First, trim away things that the visibility servicers says can not be shared.
      var msgTupleToHide = new Boolean[nTuples];
      // Every tuple starts as kept. Each dimension that has a visibility map can only clear a
      // tuple's flag, so a tuple survives only if all of its mapped dimensions hold a visible
      // member. Dimensions with no map put no constraint on the tuple.
      for (int t = 0; t < nTuples; t++)
      {
        msgTupleToHide[t] = true;
      }
      for (int d = 0; d < nDims; d++)
      {
        Dictionary<Int32, bool> memberMap = null;
        if (visibleMembersByDimensionType.TryGetValue(ad.dimTypeIds[d], out memberMap))
        {
          for (int t = 0; t < nTuples; t++)
          {
            if (msgTupleToHide[t])
            {
              msgTupleToHide[t] = memberMap.ContainsKey(memIdsByDim[d][t]);
            }
          }
        }
      }

      // Second, trim away things involving completely hidden (not to be shared) members, which we have
      // already culled in garden variety query protection assessments.
      var ignoredTupleL = new List<int>(nTuples);
      // A tuple with any zero member is moved to the ignored list and taken out of the kept set.
      // Ignored tuples are later reported as not filtered, and they are not sent on to the server.
      for (int t = 0; t < nTuples; t++)
      {
        for (int d = 0; d < nDims; d++)
        {
          if (memIdsByDim[d][t] == 0) // Zero means indeterminate (which can't happen) and hidden (which it can).
          {
            ignoredTupleL.Add(t);
            msgTupleToHide[t] = false;
            break;
          }
        }
      }
      ignoredTuples = ignoredTupleL.ToArray();

      // This pases the left-over tuples to the server, with the intention that it can re-enforce any
      // rules the Scenario Definer may have configured, e.g., to data protect writes (e.g., forecast
      // values from the past).  (Of course, the human conducting budget analysis can still try to do
      // exactly that.  But the server won't turn data warehouse data into a Protected data mess.)
      var tupleList = new List<int>(nTuples);
      for (int t = 0; t < nTuples; t++)
      {
        if (msgTupleToHide[t])
        {
          tupleList.Add(t);
        }
      }
      Global.DebugMessage(tupleList.Count + " of " + nTuples + " " + getQuery().getDebugLocationString(qc) + 
                          " tuples required according to getMembersFilteredByVisibilityRules().",
                          Global.DebugMessageLevel.Dev);

      // visibleToAllMap[v] is the original tuple index of the v-th kept tuple. Example: with kept
      // flags [T, F, T], the map is [0, 2].
      visibleToAllMap = tupleList.ToArray();
      // Each dimension's member list is rewritten to contain only the kept tuples, in the same
      // order as visibleToAllMap. This changes ad in place.
      for (int d = 0; d < nDims; d++)
      {
        int[] memIDs = CommonUtils.uncompressStringToIntArray(ad.compressedMemberIds[d]);
        var memIdList = new List<int>(memIDs.Length);
        for (int t = 0; t < nTuples; t++)
        {
          if (msgTupleToHide[t])
          {
            memIdList.Add(memIDs[t]);
          }
        }
        // The last argument is 0 for every dimension except the last, which gets 1. This argument
        // is passed through to compressIntArrayToString unchanged.
        ad.compressedMemberIds[d] = CommonUtils.compressIntArrayToString(memIdList.ToArray(), (d < nDims - 1) ? 0 : 1);
      }
      return ad;
    }

    /// <summary>
    /// Analyze cell protection metadata and model service visibility assessments to determine which
    /// tuples from grid axis descriptions have become obsolete and should not be sent to the server
    /// for cell protection handling.
    /// </summary>
    /// <param name="qc">the QueryChunk that needs to be filtered</param>
    /// <param name="visibleToAllMap">the map of visible membersIDs</param>
    /// <param name="pmVisible">the protection map</param>
    /// <returns>Which QueryChunks are filtered or not</returns>
    private bool[] getIsFilteredProtectionMap(QueryChunk qc, int[] visibleToAllMap, ProtectionMap pmVisible, int[] ignoredTuples)
    {
      // The result has one flag per original tuple, and true means filtered. Tuples that are not
      // in the visible map and not in the ignored list stay true.
      bool[] isFiltered = new bool[qc.numTuples];
      for (int t = 0; t < isFiltered.Length; t++)
      {
        isFiltered[t] = true;
      }
      if (visibleToAllMap != null && pmVisible != null)
      {
        for (int v = 0; v < visibleToAllMap.Length; v++)
        {
          // pmVisible is indexed by position v in the trimmed axis, and the result is written back
          // to the original tuple index.
          isFiltered[visibleToAllMap[v]] = pmVisible.isHidden(qc,v);
        }
      }
      if (ignoredTuples != null)
      {
        for (int i = 0; i < ignoredTuples.Length; i++)
        {
          // This step runs last, so an ignored tuple always ends up not filtered.
          isFiltered[ignoredTuples[i]] = false;
        }
      }
      int numRemaining = 0;
      for (int t = 0; t < isFiltered.Length; t++)
      {
        if (!isFiltered[t]) numRemaining++;
      }
      Global.DebugMessage(numRemaining + " of " + isFiltered.Length + 
        " tuples survived filtering (by getMembersFilteredByVisibilityRules and getCellMetadata).",
                          Global.DebugMessageLevel.Dev);

      return isFiltered;
    }

    /// <summary>
    /// Simple accessor for this Table's Cube, which can be null if there is no Query.
    /// </summary>
    /// <returns>cube the Cube, which can be null</returns>
    public Cube getCube()
    {
      Query query = getQuery();
      if (query == null) { return null; }
      return query.cube;
    }
    /// <summary>
    /// Combines the selectors of all slice parts in a fixed order: columns, read defaults (for
    /// reads only), rows, slicers, then write defaults (for writes only). The same dimension type
    /// can appear more than once across parts. dropEmptyDimensions removes entries whose member
    /// string is blank.
    /// </summary>
    public static DimTypeMemberSelectors getDimTypeMemberSelectors(SliceDescriptor sd, bool useWriteDefaults = false, bool dropEmptyDimensions = false)
    {
      var dtmsL = new List<DimTypeMemberSelectors>();
      dtmsL.Add(getDimTypeMemberSelectors(sd.columns));
      if (!useWriteDefaults)
        dtmsL.Add(getDimTypeMemberSelectors(sd.readDefaults)); // Retrieving, must be nice to DW data.
      dtmsL.Add(getDimTypeMemberSelectors(sd.rows));
      dtmsL.Add(getDimTypeMemberSelectors(sd.slicers));
      if (useWriteDefaults) // Writing, must be nice to DW data in as few places as possible.
        dtmsL.Add(getDimTypeMemberSelectors(sd.writeDefaults));

      var dimTypeIdsL = new List<int>();
      var compressedMemberIdsL = new List<string>();
      foreach (DimTypeMemberSelectors dtms in dtmsL)
      {
        if (dtms != null)
        {
          if (dropEmptyDimensions)
          {
            for (int d = 0; d < dtms.dimTypeIds.Length; d++)
            {
              if (!String.IsNullOrWhiteSpace(dtms.compressedMemberIds[d]))
              {
                dimTypeIdsL.Add(dtms.dimTypeIds[d]);
                compressedMemberIdsL.Add(dtms.compressedMemberIds[d]);
              }
            }
          }
          else
          {
            dimTypeIdsL.AddRange(dtms.dimTypeIds);
            compressedMemberIdsL.AddRange(dtms.compressedMemberIds);
          }
        }
      }
      return new DimTypeMemberSelectors() { dimTypeIds = dimTypeIdsL.ToArray(), compressedMemberIds = compressedMemberIdsL.ToArray() };
    }
    /// <summary>
    /// Returns null for a missing axis. Otherwise it gives one entry per axis dimension holding
    /// that dimension's distinct nonzero members in first-seen order. Zero members are excluded, so
    /// a dimension can end up with an empty list.
    /// </summary>
    private static DimTypeMemberSelectors getDimTypeMemberSelectors(AxisDescriptor ad)
    {
      if (ad == null)
        return null;
      int nDims = ad.dimTypeIds.Length;
      var uniqifier = new Dictionary<int, Dictionary<int, bool>>(nDims);
      foreach (int dimTypeId in ad.dimTypeIds)
      {
        // If the same dimension type appears twice on one axis, Add throws.
        uniqifier.Add(dimTypeId, new Dictionary<int,bool>(ad.numTuples));
      }
      var memIdsByDim = RowContentsCache.getAxisMemberIds(ad);
      for (int d = 0; d < nDims; d++)
      {
        Dictionary<int, bool> memIdSet = uniqifier[ad.dimTypeIds[d]];
        foreach (int memID in memIdsByDim[d])
        {
          if (memID != 0 && !memIdSet.ContainsKey(memID))
            memIdSet.Add(memID, true);
        }
      }
      var dtms = new DimTypeMemberSelectors();
      dtms.dimTypeIds = ad.dimTypeIds.ToArray();
      var compressedMemberIdsL = new List<string>(nDims);
      for (int d = 0; d < nDims; d++)
      {
        var memberIdsForThisDim = uniqifier[ad.dimTypeIds[d]].Keys.ToArray();
        compressedMemberIdsL.Add(CommonUtils.compressIntArrayToString(memberIdsForThisDim, 1));
      }
      dtms.compressedMemberIds = compressedMemberIdsL.ToArray();
      return dtms;
    }

    // --------------------------
    // cellCommentManager support
    // --------------------------


    /// <summary>
    /// Indicates if forms-based users are allowed to update the analytic configuration 
    /// of the local copy of the table (note this does not change the table on the SVR).
    /// </summary>
    [XmlAttribute(AttributeName="allowFormEntryAnalyticsChangeSTP")]
    public bool allowFormEntryAnalyticsChangeSTP 
    {
      get { return _allowFormEntryAnalyticsChangeSTP; }
      set { _allowFormEntryAnalyticsChangeSTP = value; }
    }

    /// <summary>
    /// Provide access to the table dependent cellCommentManager, used primarily to retrieve
    /// and update comment data between the server and the active "book" workbook cells.
    /// </summary>
    public CellCommentManager cellCommentManager
    {
      get
      {
        if (_cellCommentManager == null)
          _cellCommentManager = new CellCommentManager(getQuery(), book.serverProvider, book.reportID);
        return _cellCommentManager;
      }
    }
    // tableEventInterface support
    /// <summary>
    /// Access for tableEventInterface
    /// </summary>
    internal TableEventInterface tableEventInterface
    {
      get { return this._tableEventInterface; }
    }

    private List<Dictionary<string,Boolean>> _visibilityRuleDimTypeIdSets
    {
      get { return getVisibilityRuleDimTypeIdSets(); }
    }

    /// <summary>
    /// The result is cached and recomputed only when either the visibility-rule version for the
    /// cube or the query version has changed. Each listener is created lazily on first use.
    /// </summary>
    private List<Dictionary<string, Boolean>> getVisibilityRuleDimTypeIdSets()
    {
      if (book == null || book.serverProvider == null)
        return null;
      Query query = getQuery();
      if ((query == null) || (query.cube == null))
        return null;

      if (_visibilityRuleDimTypeIdSetsQueryVersionListener == null)
        _visibilityRuleDimTypeIdSetsQueryVersionListener = getQueryVersion();
      if (_visibilityRuleDimTypeIdSetsVersionListener == null)
        _visibilityRuleDimTypeIdSetsVersionListener = book.visibilityRuleVersionsByCubeId.get(query.cube.Id).version<IVersion>(true);

      if (__visibilityRuleDimTypeIdSets != null 
        && _visibilityRuleDimTypeIdSetsVersionListener.current 
        && _visibilityRuleDimTypeIdSetsQueryVersionListener.current)
        return __visibilityRuleDimTypeIdSets;  // Version unchanged; return old value.

      int formSetID = Model.Constants.invalidFormSetID; // Host servers tend to want this to be -1.
      TargetProviderInterface tPI = book.serverProvider.getTPI();
      if (tPI != null)
        formSetID = tPI.getFormSetId();

      getRuleParticipationDimensionTypeIdsRequest request = new getRuleParticipationDimensionTypeIdsRequest();
      request.vcubeId = query.cube.Id;
      request.formSetId = formSetID;
      request.bitMask = getQueryVisibilityRulesBitMask();
      request.filterMemberCombination = getFilterMemberCombinationsString();

      string[] allSetsNeeded = book.serverProvider.getODCS().getRuleParticipationDimensionTypeIds(request);
      __visibilityRuleDimTypeIdSets = new List<Dictionary<string,Boolean>>();
      if (!allSetsNeeded.isNullOrEmpty())
      {
        foreach (string cdtids in allSetsNeeded)
        {
          // Each returned set maps the dimension type code of each participating hierarchy to
          // true.
          __visibilityRuleDimTypeIdSets.Add(cdtids.uncompress<int>().ToDictionary(dimTypeId => { return query.cube.getHierarchyByDimensionType(dimTypeId).dimensionTypeCode; }, dimTypeId => { return true; }));
        }
      }
      // The listeners are marked current only after a successful rebuild. If the server call
      // throws, the next call tries again.
      _visibilityRuleDimTypeIdSetsVersionListener.update();
      _visibilityRuleDimTypeIdSetsQueryVersionListener.update();
      return __visibilityRuleDimTypeIdSets;
    }

    private List<Crossing> _supplementedCrossings = new List<Crossing>();
    private List<Crossing> protectedCrossings = new List<Crossing>();

    /// <summary>
    /// List to capture CalculatedMemberDefinition for front end servers to 
    /// privce to server for rows.
    /// </summary>
    private ArrayList _rowCalculatedMemberBundle = new ArrayList();

    /// <summary>
    /// List to capture CalculatedMemberDefinition for front end servers to 
    /// privce to server for cols.
    /// </summary>
    private ArrayList _columnCalculatedMemberBundle = new ArrayList();

    /// <summary>
    /// List to capture CalculatedMemberDefinition for front end servers to 
    /// privce to server for slicers.
    /// </summary>
    private ArrayList _slicerCalculatedMemberBundle = new ArrayList();

    /// <summary>
    /// Hierarchy and level labels can be displayed in Excel in several formats
    /// </summary>
    private Hierarchy.DimensionDisplayMode _dimDisplayMode = Hierarchy.DimensionDisplayMode.DimensionName;

    /// <summary>
    /// Controller for where (top or left) to show the slicer dimensions
    /// </summary>
    private string _slicersDimensionsLoc = "Left";

    /// <summary>
    /// Controler for how to hide dimension labels on slicers --
    /// None, one per tuple, each one on each row, or just one for the entire slicer
    /// </summary>
    private string _slicersHideSettings = "None";

    /// <summary>
    /// Used to coordinate with ODCS service operation (method) registerClientCalculatedMembers
    /// <para> Hint: keeps state of the request/error 
    /// </para>
    /// </summary>
    private int _cachedCalculatedMembersId = -1;
    /// <summary>
    /// Comments start out dirty, so the first refresh loads them.
    /// </summary>
    private bool _commentsDirty = true;

    /// <summary>
    /// In the table we persist a list of comment threads that are rendered on the next data refresh
    /// </summary>
    private List<CommentThread> _commentThreadL = new List<CommentThread>();

    //persisted state
    private bool _showComments = true;

    // runtime (non-persisted) progress tracking dictionaries; co-allocated on demand
    // only known to be used for contributing comment synchronization

    /// <summary>
    /// Track a mapping from commentID back to crossings the comment overlays.
    /// </summary>
    [XmlIgnore]
    private Dictionary<int, Crossing> _commentID_crossingDict = new Dictionary<int, Crossing>();

    /// <summary>
    /// Track a mapping from contributing commentID to non-restricted memberIDs that corresponds
    /// to partial comment ancestor contribution.
    /// </summary>
    [XmlIgnore]
    private Dictionary<int, int[]> _contribCommentID_actualMemidsDict = new Dictionary<int, int[]>();

    /// <summary>
    /// Track a mapping from contributing commentID to memberIDs (possibly restricted!) used for rendering.
    /// </summary>
    [XmlIgnore]
    private Dictionary<int, int[]> _contribCommentID_renderedMemidsDict = new Dictionary<int, int[]>();

    /// <summary>
    /// A distinct comment could involve (via different cube slices) more than one crossing for
    /// a given member. Track all comment IDs combined with each ancestor (actual or rendered)
    /// member ID for the overlay.
    /// </summary>
    private Dictionary<int, List<int>> _contribCommentAncestorMemids_CommentIDLDict = new Dictionary<int, List<int>>();

    private Dictionary<int, string> _dictMemberCodesToSyncByDimTypeIDs = new Dictionary<int, string>();

    /// <summary>
    /// This is a helper hash to keep track of delegates and the function that they are trying to map to
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, verbFunction> delegatesByName = new Dictionary<string, verbFunction>();

    /// <summary>
    /// No-op Constructor for configuration by serialization
    /// </summary>
    public Table()
    {
      _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.View.Translate", this.GetType().Assembly);
      // A scale of zero is treated as unset and replaced with 1.0.
      if (_scale == 0)
        _scale = 1.0;
      _doingDragAndDrop = false;

      // Initialize only things not consistent with arrival de-serialized
      this.applyNonTableVisibilityRules = true;
      this.tableAction = TableActionType.standardupdate;

      // helper delegates
      addVerbFunctionDelegates();
    }

    /// <summary>
    /// The keys are the verb names used to look up delegates. Calling this twice throws on the
    /// duplicate keys.
    /// </summary>
    private void addVerbFunctionDelegates()
    {
      delegatesByName.Add("HideMember", new verbFunction(this.HideMember));
      delegatesByName.Add("DrillDown", new verbFunction(this.DrillDown));
      delegatesByName.Add("DrillUp", new verbFunction(this.DrillUp));
      delegatesByName.Add("Expand", new verbFunction(this.Expand));
      delegatesByName.Add("ExpandAll", new verbFunction(this.ExpandAll));
      delegatesByName.Add("Collapse", new verbFunction(this.Collapse));
    }

    /// <summary>
    /// Builds a style for each name in the three style enums that matches a public property of this
    /// type. Names with no matching property are skipped. Each matching property must return a
    /// string.
    /// </summary>
    public void initTableStyles()
    {
      List<string> componentNameCandidates = new List<string>();
      foreach (string TSCommonString in Enum.GetNames(typeof(Constants.TableStylesCommon)))
      {
        componentNameCandidates.Add(TSCommonString);
      }
      foreach (string TSReadOnlyString in Enum.GetNames(typeof(Constants.TableStylesReadOnly)))
      {
        componentNameCandidates.Add(TSReadOnlyString);
      }
      foreach (string TSDataEntryString in Enum.GetNames(typeof(Constants.TableStylesDataEntry)))
      {
        componentNameCandidates.Add(TSDataEntryString);
      }
      Type thisType = this.GetType();
      _dictStyleByComponent = new Dictionary<string, StyleWrapper>(componentNameCandidates.Count);
      foreach (string componentNameCandidate in componentNameCandidates)
      {
        PropertyInfo prop = thisType.GetProperty(componentNameCandidate);
        if (prop != null)
        {
          string sv = (string)prop.GetValue(this, null);
          _dictStyleByComponent.Add(componentNameCandidate, new StyleWrapper(sv));
        }
      }
    }

    /// <summary>
    /// Tables have Query objects, which have Reference objects, which track version in this form.
    /// </summary>
    public Version<TableQueryVersion> getQueryVersion(bool initialDirty = true)
    {
      return new TableQueryVersion(this).version<TableQueryVersion>(initialDirty);
    }
    /// <summary>
    /// Tables have a query version that increments independent of the client calculated member version.
    /// </summary>
    protected void newQueryVersion()
    {
      _queryVersion++;
    }

    public virtual bool isSupplemented(Crossing crossing, SupplementalTable st = null)
    {
      return false;
    }

    public virtual bool hasAttachedSupplementalTables()
    {
      return false;
    }
    /// <summary>
    /// Tokens are refused for read-only books and tables, and in the forecasting-view and planning
    /// product states.
    /// </summary>
    public virtual bool supportsTokens()
    {
      if (book != null && book.readOnly) return false;
      if (readOnly) return false;
      if (book != null && book.serverProvider != null)
      {
        ProductState currentProductState = book.serverProvider.getProductState();
        if (currentProductState == ProductState.productStateForecastingView
          || currentProductState == ProductState.productStatePlanning)
        {
          return false;
        }
      }
      return true;
    }

    // Helper methods (these do no api calls)
    /// <summary>
    /// From a member and a Hierarchy object build an approriate crossing
    /// </summary>
    /// <param name="member">the member to create a crossing for</param>
    /// <param name="hier">the hierarchy to which the member belongs</param>
    /// <returns>the crossing for the member</returns>
    public Crossing crossingFromMember(Member member, Hierarchy hier)
    {
      if (member == null)
        return null;
      int memID = member.Id;
      int dtID = hier.dimensionTypeId;
      return new Crossing(new int[] { dtID }, new int[] { memID }, getQuery());
    }

    /// <summary>
    /// From a member and a ViewCoordinate build an approriate crossing
    /// </summary>
    /// <param name="member">the member to create a crossing for</param>
    /// <param name="coord">the view coordinate that gives us the hierarchy</param>
    /// <returns>the crossing for the member</returns>
    public Crossing crossingFromMember(Member member, ViewCoordinate coord)
    {
      if (member == null)
        return null;
      int memID = member.Id;
      int dtID = getHierarchy(coord).dimensionTypeId;
      return new Crossing(new int[] { dtID }, new int[] { memID }, getQuery());
    }

    /// <summary>
    /// Given a causal object return dimension labels, member labels, or some combination of both
    /// </summary>
    /// <param name="crossing">the crossing we want to get DisplayStrings from</param>
    /// <param name="dimensions">the string list dimensions labels passed back</param>
    /// <param name="members">the string list with member labels passed back</param>
    public void getCrossingDisplayStrings(Crossing crossing, out List<string> dimensions, out List<string> members)
    {
      dimensions = new List<string>();
      members = new List<string>();

      if (crossing == null)
        return;

      Query query = getQuery();

      if ((query == null) || (query.cube == null))
        return;

      TupleHM[] tuples = crossing.getTuples(query.cube);

      if (tuples == null || tuples.Length == 0)
        return;

      foreach (TupleHM tup in tuples)
      {
        string dimDisp = tup.hierarchy.getDimensionDisplayString(_dimDisplayMode);
        dimensions.Add(dimDisp);
      }

      foreach (TupleHM tup in tuples)
      {
        int dimID = tup.hierarchy.dimensionTypeId;
        QueryHierarchy qh = query.getQueryHierarchy(dimID);
        MetaDataEntity.DisplayMode memDispMode = MetaDataEntity.DisplayMode.Name;
        if (qh != null)
        {
          memDispMode = qh.displayModeEnum;
        }
        members.Add(tup.member.getDisplayString(memDispMode, false));
      }
    }

    /// <summary>
    /// Given a causal hierarchy return the appropriate representation
    /// <para> Hint: returns labels, codes or a combination of both</para>
    /// </summary>
    /// <param name="hierarchy">the hierarchy from which dimension display strings are to be extracted</param>
    /// <returns>the dimesion display string</returns>
    public string getDimensionDisplayString(Hierarchy hierarchy)
    {
      if (hierarchy == null)
        return null;
      return hierarchy.getDimensionDisplayString(dimDisplayModeEnum);
    }

    /// <summary>
    /// Given an Queryhierarchy object know if we are usign floating time rules and if the time is editable
    /// </summary>
    /// <param name="qhTime">the query hierarchy which will be analyzed to know whether or not is editable</param>
    /// <returns>bool to know if we are using floating time rules and if the time is editable</returns>
    protected virtual bool isFloatingTimeRuleEditable(QueryHierarchy qhTime)
    {
      return qhTime.isFloatingTimeRuleEditable();
    }

    /// <summary>
    /// Determine if a ViewCoordinate has floating time protection reasons
    /// </summary>
    /// <param name="vCoord">the viewCoordinate to consider</param>
    /// <returns></returns>
    public bool isFloatProtected(ViewCoordinate vCoord)
    {
      DataChunk dataChunk = getDataChunk();
      if (dataChunk == null)
        return false;
      DataChunkCoordinate dcCoord = vCoord.toDataChunkCoordinate(dataChunk);
      if (!dcCoord.isValid())
        return false;
      return isFloatProtected(dcCoord);
    }

    /// <summary>
    /// Determine if a DataChunkCoordinate has floating time protection reasons
    /// </summary>
    /// <param name="dcCoord">the DataChunkCoordinate to consider</param>
    /// <returns></returns>
    public bool isFloatProtected(DataChunkCoordinate dcCoord)
    {
      return ((isFloatProtected(dcCoord.toQueryCoordinate(this))));
    }

    /// <summary>
    /// Determine if a QueryCoordinate has floating time protection reasons
    /// </summary>
    /// <param name="qCoord">the QueryCoordinate to consider</param>
    /// <returns></returns>
    public bool isFloatProtected(QueryCoordinate qCoord)
    {
      // This assumes the cube always has a time hierarchy. The protected positions are indexed by
      // column or row, depending on which axis holds time.
      Query q = getQuery();
      Hierarchy timeH = q.cube.getTimeHierarchy();
      QueryChunk qcForTime = q.getQueryChunkContainingHierarchy(timeH.dimensionTypeId);
      QueryHierarchy qhTime = getQueryHierarchy(timeH.dimensionTypeId, true);
      if (qhTime == null)
        return false;
      if (isFloatingTimeRuleEditable(qhTime))
      {
        DataChunk dataChunk = null;
        foreach (Chunk chunk in this.chunks)
        {
          if (chunk is DataChunk)
          {
            dataChunk = (DataChunk)chunk;
            break;
          }
        }
        if (qcForTime != null && dataChunk != null && _axisProtectedPositions != null)
        {
          if (qcForTime == _query.columnQueryChunk)
          {
            return _axisProtectedPositions[qCoord.column];
          }
          else if (qcForTime == _query.rowQueryChunk)
          {
            return _axisProtectedPositions[qCoord.row];
          }
          else
          {
            // We have asked for filter info... fake it to be false
            return _axisProtectedPositions[0];
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Determine if a QueryCoordinate has cell protection reasons
    /// </summary>
    /// <param name="qcoord">coordinate space is query synonymous with grid</param>
    /// <param name="bitsProvided">override protection bits query with literal bits</param>
    /// <param name="bits">the protection bits to read if overriding</param>
    /// <returns>formerly were isCursorPositionProtected</returns>
    protected virtual bool isProtectedMember(QueryCoordinate qcoord, bool bitsProvided = false, int bits = 0)
    {
      if (bitsProvided)
      {
        return protectionMap.isProtectedMember(bits);
      }
      else
      {
        return protectionMap.isProtectedMember(qcoord);
      }
    }

    /// <summary>
    /// Determine if a ViewCoordinate has cell protection reasons
    /// </summary>
    /// <param name="vcoord">the cell where we want to know if it is protected or not</param>
    /// <returns>see above</returns>
    public bool isProtectedCell(ViewCoordinate vcoord)
    {
      if (this._protectionMap != null)
      {
        DataChunk dc = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
        DataChunkCoordinate dcc = vcoord.toDataChunkCoordinate(dc);
        // An invalid coordinate outside the data area is reported as not protected.
        if (!dcc.isValid()) return false; // invalid is not protected (cursor spaceship)
        if (this.isProtectedCell(dcc.toQueryCoordinate(this))) return true;
      }
      return false;
    }

    /// <summary>
    /// Determine if a QueryCoordinate has cell protection reasons
    /// </summary>
    /// <param name="qcoord">coordinate space is query synonymous with grid</param>
    /// <param name="protectionMap">the cell protection source (default null, means use the table default)</param>
    /// <param name="bitsProvided">override protection bits query with literal bits</param>
    /// <param name="bits">the protection bits to read if overriding</param>
    /// <returns>formerly were isCursorPositionProtected</returns>
    public virtual bool isProtectedCell(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
      bool bitsProvided = false, int bits = 0)
    {
      // A null argument falls back to the table's own protection map. The non-null fallback that
      // this depends on is not checked here.
      if (protectionMap == null)
      {
        protectionMap = this.protectionMap;
      }
      if (bitsProvided)
      {
        return protectionMap.isProtected(bits);
      }
      else
      {
        return protectionMap.isProtected(qcoord);
      }
    }
  }
}
