using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.View {
  /// <summary>
  /// Table is a View of a Book.
  /// </summary>
  public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface {
    #region Public Methods

    /// <summary>
    /// From the given ViewCoordinate selects/expands all members above the ViewCoordinate.
    /// </summary>
    /// <param name="vcoord">The View Coordinate on active cell</param>
    /// <param name="userInfo">Information about this operation which will be given to the policy.</param>
    /// <exception cref="IOException"></exception>
    public void FilterMembers(ViewCoordinate vcoord, Object userInfo) {
      // Locations come from the verb's user info when it carries at least one; otherwise the
      // single coordinate passed in is filtered. Either way the loop below always has one or more
      // locations.
      VerbLocInfo[] verbLocInfoArr = null;
      if (userInfo is VerbUserInfo && ((VerbUserInfo)userInfo).locs != null && ((VerbUserInfo)userInfo).locs.Length > 0) {
        verbLocInfoArr = ((VerbUserInfo)userInfo).locs;
      } else {
        verbLocInfoArr = new VerbLocInfo[]{new VerbLocInfo(vcoord)};
      }

      // Start from the existing filters so new crossings are appended to them rather than
      // replacing them.
      List<Crossing> crossings = new List<Crossing>();
      if (filters != null && filters.Length > 0) {
        crossings.AddRange(filters);
      }
      // Tracks whether any new crossing was added, so the table is refreshed only when the filter
      // set actually grew.
      bool changed = false;
      foreach (VerbLocInfo vli in verbLocInfoArr) {
        ViewCoordinate vc = vli.vcoord;
        if (checkFilterMembersEnabled(vc)) {
          Query query = getQuery();
          // Returning here leaves the existing filters untouched even if earlier locations
          // produced new crossings, because filters is only assigned after the loop.
          if (query == null) {
            return;
          }
          List<TupleHM> tupleHMs = getCellAndSuperiorTuples(vc, false);
          // A location with no cell or superior tuples contributes nothing, but the remaining
          // locations are still processed.
          if (tupleHMs == null) {
            continue;
          }
          Crossing newCrossing = new Crossing(tupleHMs.ToArray(), query);
          if (crossings.Count > 0) {
            bool found = false;
            // Duplicate crossings are skipped, including duplicates among locations in this same
            // call, since each new crossing is added to the list that later locations are compared
            // against.
            foreach (Crossing c in crossings) {
              if (c.equals(newCrossing, query)) {
                found = true;
                break;
              }
            }
            if (found) {
              continue;
            }
          }
          crossings.Add(newCrossing);
          changed = true;
        }
      }
      // Filters are replaced and the table refreshed once for the whole batch, not once per
      // location.
      if (changed) {
        filters = crossings.ToArray();
        refresh(true, false);
      }
    }

    /// <summary>
    /// Checks whether unfilter is blocked due to a table state or an overriding state such as
    /// this table having no filters, being read-only, or if the book is in Report mode.
    /// </summary>
    /// <param name="vcoord">The view coordinate on which to base the check of applicability of unfilter.</param>
    /// <returns>true if unfilter is enabled given the state and the location passed in.</returns>
    public bool checkUnfilterMembersEnabled(ViewCoordinate vcoord) {
      // if this table's cells are being kept frozen then it doesn't make sense to unfilter its data.
      if (freezeCells) {
        // Frozen cells take precedence over every other check, so unfilter stays disabled even for
        // read-only tables that have filters.
        return false;
      }
      if (filters == null || filters.Length == 0) {
        return false;
      }
      // read only tables can't do this because they have an open dpm
      if (readOnly) {
        // Read-only tables return enabled before the budget-mode check, so Query budget mode does
        // not block unfilter for them.
        return true;
      }
      TargetProviderInterface tgt = book.serverProvider.getTPI();
      // Only a non-null target provider in Query budget mode disables unfilter; with no provider,
      // unfilter stays enabled.
      if (tgt != null && tgt.getBudgetMode() == Constants.BudgetMode.Query) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Gets filter bundle key.
    /// </summary>
    /// <returns>filter bundle key.</returns>
    /// <example>"cubeIdTableName", e.g. "34cars"</example>
    public string getFilterBundleKey() {
      // The key is computed once and cached. Later changes to the table name or the query's cube
      // are not reflected, and getQuery() must return a query the first time this is called.
      if (_strFBKey == null) {
        Query query = getQuery();
        _strFBKey = query.cube.Id + this.name;
      }
      return _strFBKey;
    }

    /// <summary>
    /// This method changes the slicer member in the external server.
    /// </summary>
    /// <param name="slicerOrdinal">The ordinal slicer value of the member to be changed.</param>
    /// <param name="member">The member to be changed.</param>
    /// <exception cref="IOException"></exception>
    public void ChangeSlicer(int slicerOrdinal, Member member) {
      // A single change is sent through the batch path with refresh enabled, so it runs the same
      // visibility-rule adjustments.
      ChangeSlicers(new int[] { slicerOrdinal }, new Member[] { member }, true);
    }

    /// <summary>
    /// Pre-processing steps for ChangeSlicer operation.
    /// </summary>
    protected virtual void preChangeSlicer() {
      _changeSlicerInProgress = true;
    }

    /// <summary>
    /// Do stuff to be done after a change slicer operation is complete.
    /// </summary>
    protected virtual void postChangeSlicer() {
      _changeSlicerInProgress = false;
    }

    /// <summary>
    /// This method changes the given set of slicer members in the external server iteratively.
    /// Visibility rules will also be checked to modify the dependent slicers; the slicer will
    /// then be changed iteratively until all visibility rules are met.
    /// </summary>
    /// <param name="slicerOrdinals">The ordinal slicer values of the members to be changed. </param>
    /// <param name="members">The members to be changed.</param>
    /// <param name="refreshAfterChange">Allows the caller to defer the refresh</param>
    private void onChangeSlicer(int[] slicerOrdinals, Member[] members, bool refreshAfterChange) {

      // Any exception is traced and swallowed, so callers never see a failure. Slicers already set
      // before the failure stay set, and no change event or refresh follows.
      try {
        // Collects every ordinal changed, including dependent slicers adjusted by visibility
        // rules, without duplicates. It drives the change event and the refresh below.
        List<int> lSlicersChangedOrdinals = new List<int>();
        for (int i = 0; i < slicerOrdinals.Length; i++) {
          // The requested slicer is set first. The visibility-rule adjustment that follows is
          // computed for this member and may overwrite other slicers, including ones set earlier
          // in this same batch.
          ChangeSlicerInternal(slicerOrdinals[i], members[i], lSlicersChangedOrdinals);
          // Check visibility rules and adjust as needed to satisfy the rules
          // Do so if we tried to set the slicer and even if we did not because we might potentially
          // be required to adjust other members.
          if (!_preventVisibilityRulesAffectingSlicers) {
            // A failure while resolving visibility rules is traced and only skips the dependent
            // adjustment. The requested slicer change above still stands.
            try {
              Query query = getQuery();
              if (query != null && query.cube != null && query.hasSlicers) {
                Dictionary<Hierarchy, Member> slicerStateChanges = null;
                QueryChunk qSlicer = query.slicerQueryChunk;
                Hierarchy qh = qSlicer.getHierarchy(slicerOrdinals[i], query.cube, query, false);
                if (qh != null) {
                  slicerStateChanges = getValidSlicerStateOnSlicerChange(qh, members[i]);
                }
                // slicerStateChanges stays null when the hierarchy is not found, so the
                // extension's null check guards this loop.
                if (!slicerStateChanges.isNullOrEmpty()) {
                  foreach (KeyValuePair<Hierarchy, Member> qhmem in slicerStateChanges) {
                    Hierarchy mdh = qhmem.Key;
                    if (mdh != null) {
                      Member m = qhmem.Value;
                      if (m != null) {
                        int ordinal = qSlicer.getHierarchyIndex(mdh.dimensionTypeId, query.cube, query);
                        // Dependent hierarchies that are not in the slicer chunk get -1 and are
                        // skipped, because only slicers can be changed here.
                        if (ordinal != -1) {
                          Global.DebugMessage(mdh.dimensionTypeCode + " at ordinal " + ordinal +
                            " slicing to " + m.Code + ".", Global.DebugMessageLevel.Info);
                          ChangeSlicerInternal(ordinal, m, lSlicersChangedOrdinals);
                        }
                      }
                    }
                  }
                }
              }
            } catch(Exception e) {
              Global.TraceException(e, "Failed to get and set a valid slicer state for newly sliced member, reverting to previous behavior.", Global.DebugMessageLevel.Info);
            }
          }
        }

        // Nothing is updated, raised or refreshed when no slicer actually changed.
        if (lSlicersChangedOrdinals.Count > 0) {
          int[] cso = lSlicersChangedOrdinals.ToArray();
          Query q = getQuery();
          if (q == null || !q.hasSlicers) {
            return;
          }
          // cross-dimensions from slicers appear in row and column query chunks so changes
          // to slicers need to call updateAttributes() at least on rq and cq
          q.updateQueryChunks(new QueryChunk[]{
            q.rowQueryChunk, q.columnQueryChunk
            }, true);
          QueryChunk qSlicer = q.slicerQueryChunk;
          if (qSlicer == null) {
            return;
          }
          List<SharedSlicer> slicers = new List<SharedSlicer>();
          for (int i = 0; i < cso.Length; i++) {
            // Each changed ordinal is turned into a shared-slicer descriptor naming this table, so
            // dependent views can match the slicer by dimension type.
            Hierarchy mdh = qSlicer.hierarchies[cso[i]].getMetaDataHierarchy(q.cube, q);
            SharedSlicer sSlicer = new SharedSlicer(mdh.dimensionTypeCode, this.name, mdh.Code);
            slicers.Add(sSlicer);
          }
          SlicerChangeEventArgs args = new SlicerChangeEventArgs(lSlicersChangedOrdinals, slicers);
          invokedViewDependencyAttributeChangeEvent(this, args);
          // Skip metadata update, because we have already done that due to updateAttributes() above.
          viewNeedsRefresh(false, false, false, false);

          if (refreshAfterChange) {
            book.refresh();
          }
        }
      } catch (Exception e) {
        Global.TraceException(e, "onChangeSlicer failure.", Global.DebugMessageLevel.Error);
      }
      return;
    }

    /// <summary>
    /// This method changes the given set of slicer members in the external server iteratively.
    /// Visibility rules will also be checked to modify the dependent slicers; the slicers
    /// will then be changed iteratively until all visibility rules are met.
    /// </summary>
    /// <param name="slicerOrdinals">The ordinal slicer values of the members to be changed. </param>
    /// <param name="members">The members to be changed.</param>
    /// <param name="refreshAfterChange">Defers refresh</param>
    /// <exception cref="IOException"></exception>
    public void ChangeSlicers(int[] slicerOrdinals, Member[] members, bool refreshAfterChange = true) {
      // invalid or no slicer ordinal is given.
      if (slicerOrdinals == null || slicerOrdinals.Length == 0) {
        // Invalid input returns before preChangeSlicer, so the in-progress flag is never set for a
        // rejected call.
        return;
      }
      // invalid or no member is given.
      if (members == null || members.Length == 0) {
        return;
      }
      // invalid or no slicer ordinal or no member is given.
      if (slicerOrdinals.Length != members.Length) {
        // The two arrays are paired by index. Mismatched lengths are rejected rather than partly
        // applied.
        return;
      }

      // onChangeSlicer swallows its own exceptions, so postChangeSlicer is reached and the
      // in-progress flag is cleared after a failed change too.
      preChangeSlicer();
      onChangeSlicer(slicerOrdinals, members, refreshAfterChange);
      postChangeSlicer();
    }

    /// <summary>
    /// This method changes the slicer member in the external server.
    /// </summary>
    /// <param name="slicerOrdinal">The ordinal slicer value of the member to be changed. </param>
    /// <param name="member">The member to be changed.</param>
    /// <param name="lSlicersChangedOrdinals">A list of slicer ordinals that have changed -- adds
    ///                                       this slicer's ordinal if it is not already in the list
    ///                                       and the internal call successfully changes the slicer.</param>
    /// <exception cref="IOException"></exception>
    private void ChangeSlicerInternal(int slicerOrdinal, Member member, List<int> lSlicersChangedOrdinals) {

      Query query = getQuery();
      if (query == null) {
        return;
      }

      if (!query.hasSlicers) {
        return;
      }

      // The member replaces position 0 of the slicer hierarchy, so a slicer holds exactly one
      // member after this call.
      query.slicerQueryChunk.setMembers(slicerOrdinal, 0, new Member[]{
        member
      });

      // Axes tied to this slicer by visibility rules are updated right after the member is set,
      // before any balance-hierarchy handling.
      resetAxesBasedOnSlicer(query.slicerQueryChunk.hierarchies[slicerOrdinal]);

      // callers of changeSlicer() need the list of ordinals that changed as a result of
      // this call in oder to operate properly.  E.G. the selector needs to know what
      // it needs to refresh.  Since iterative calls to changeSlicer might need this, we
      // take in a list subparameter which adds this ordinal to the list if the change
      // was successful.
      if (lSlicersChangedOrdinals != null && !lSlicersChangedOrdinals.Contains(slicerOrdinal)) {
        // The ordinal is recorded whether or not the member actually differs from the previous
        // one.
        lSlicersChangedOrdinals.Add(slicerOrdinal);
      }

      Hierarchy mdh = query.slicerQueryChunk.hierarchies[slicerOrdinal].getMetaDataHierarchy(query.cube, query);
      // When a balance hierarchy is sliced, the axis that shows the summarized hierarchy is
      // re-scoped to match the sliced member.
      if (mdh.getHierarchyType() == Hierarchy.HierarchyType.ClientSummary) {
        ClientSummaryHierarchy2 balanceHierarchy = (ClientSummaryHierarchy2)mdh;
        int index = 0;
        // index receives the position of the summarized hierarchy inside the chunk that is
        // returned.
        QueryChunk qvcSumVC = query.getQueryChunkContainingHierarchy(balanceHierarchy.summarizedHierarchy.dimensionTypeId, out index);
        if (qvcSumVC != null) {
          Hierarchy displayedHierarchy = qvcSumVC.hierarchies[index].getDisplayHierarchies(query.cube, query)[0];
          Member balanceMember = displayedHierarchy.getMember(member.Id);
          Member[] balanceMembers;
          
          // "_All" and members missing from the displayed hierarchy both fall back to the full
          // member list. Otherwise the list is built from the matching member.
          if (member.Code.CompareTo("_All") == 0) {
            balanceMembers = displayedHierarchy.getMembers(false, qvcSumVC.hierarchies[index].isReversed());
          } else if (balanceMember == null) {
            balanceMembers = displayedHierarchy.getMembers(false, qvcSumVC.hierarchies[index].isReversed());
          } else {
            balanceMembers = displayedHierarchy.getMembers(balanceMember, false, qvcSumVC.hierarchies[index].isReversed());
          }

          qvcSumVC.setDisplayedHierarchyMembers(index, new Member[][]{
              balanceMembers
            }, query.cube, query);
        }
      }
    }

    /// <summary>
    /// Overload that resolves the metadata hierarchy for a query hierarchy. It does nothing when
    /// the hierarchy or the query is missing.
    /// </summary>
    private void resetAxesBasedOnSlicer(QueryHierarchy qhSlicer) {
      if (qhSlicer == null) {
        return;
      }
      Query query = getQuery();
      if (query == null) {
        return;
      }
      resetAxesBasedOnSlicer(qhSlicer.dimensionTypeCode, qhSlicer.isMemberPropertyHierarchy(),
        qhSlicer.getMetaDataHierarchy(query.cube, query));
    }

    /// <summary>
    /// Finds the row and column chunks holding dimensions linked to this slicer through visibility
    /// rules, and updates only those chunks.
    /// </summary>
    private void resetAxesBasedOnSlicer(string slicerDimTypeCode, bool isMemberPropertyHierarchy, Hierarchy mdh) {
      if (String.IsNullOrWhiteSpace(slicerDimTypeCode)) {
        return;
      }
      // ensure a scalar, non-varying member property hierarchy finds appropriate visibility rules.
      if (isMemberPropertyHierarchy && (mdh == null || !mdh.isMemberProperty())) {
        // A member-property slicer whose metadata is not a member property cannot be mapped to a
        // server hierarchy, so nothing is reset.
        return;
      }
      Query query = getQuery();
      if (query == null) {
        return;
      }
      HashSet<string> setOtherSlicerDimTypeCodesVisAffected = new HashSet<string>();
      if (isMemberPropertyHierarchy) {
        // For a member property, the only dimension affected is its underlying server hierarchy.
        Hierarchy hM = ((IMemberProperty)mdh).serverHierarchy;
        if (hM == null) {
          return;
        }
        setOtherSlicerDimTypeCodesVisAffected.Add(hM.dimensionTypeCode);
      } else {
        // If the slicer has visibility rules, keep track of the other slicer dimTypeCodes in the component
        List<Dictionary<string, bool>> vrDimTypeIdSets = _visibilityRuleDimTypeIdSets;
        if (vrDimTypeIdSets != null) {
          foreach (Dictionary<string, bool> vrDimTypeIdSet in vrDimTypeIdSets) {
            // Any rule set that contains the slicer adds all its other dimensions. A dimension
            // shared by several sets is added only once.
            if (vrDimTypeIdSet.ContainsKey(slicerDimTypeCode)) {
              foreach (string vrDimTypeId in vrDimTypeIdSet.Keys) {
                if (!vrDimTypeId.Equals(slicerDimTypeCode) && !setOtherSlicerDimTypeCodesVisAffected.Contains(vrDimTypeId)) {
                  setOtherSlicerDimTypeCodesVisAffected.Add(vrDimTypeId);
                }
              }
            }
          }
        }        
      }
      // maximum number of query chunks is 2 right now, so this list will mostly be there to hold them
      List<QueryChunk> queryChunksVisAffected = new List<QueryChunk>();
      bool queryChunkVisAffectedRowsSet = false;
      bool queryChunkVisAffectedColumnsSet = false;
      foreach (string dimTypeCode in setOtherSlicerDimTypeCodesVisAffected) {
        // the first iteration of the loop calls getHierarchyIndex once for row query chunk,
        // subsequent iterations skip this because we will have already determined whether or
        // not the query chunk self-referentially contains the dim type id we care about
        // from the hash set.
        if (!queryChunkVisAffectedRowsSet) {
          if (query.rowQueryChunk.getHierarchyIndex(dimTypeCode) != -1) {
            queryChunksVisAffected.Add(query.rowQueryChunk);
            queryChunkVisAffectedRowsSet = true;
          }
        }
        if (!queryChunkVisAffectedColumnsSet) {
          if (query.columnQueryChunk.getHierarchyIndex(dimTypeCode) != -1) {
            queryChunksVisAffected.Add(query.columnQueryChunk);
            queryChunkVisAffectedColumnsSet = true;
          }
        }
        // Both chunks are already scheduled, so further dimension codes cannot add anything.
        if (queryChunkVisAffectedRowsSet && queryChunkVisAffectedColumnsSet) {
          // Short circuit -- we know that the change it has impacted both row and
          // column query chunks, no more looking to do.
          break;
        }
      }
      if (queryChunksVisAffected.Count > 0) {
        // The false argument here differs from the true used after all slicers change in
        // onChangeSlicer.
        query.updateQueryChunks(queryChunksVisAffected.ToArray(), false);
      }
    }

    /// <summary>
    /// Refreshes the table first, then tells comment control about the expand or collapse, so
    /// comments are placed against the refreshed layout.
    /// </summary>
    private void maintainAndRefresh(ViewCoordinate vcoord) {
      refresh(true, false);
      book.commentControlInterface.tableExpandCollapse(vcoord, this);
    }

    /// <summary>
    /// Determines if the Table is in a writeable state.
    /// </summary>
    /// <param name="suppressHasDetailMembers">If true, suppresses calculation of hasDetailMembers</param>
    /// <returns>true if the Table is writeable.</returns>
    public virtual bool isWriteable(bool suppressHasDetailMembers = false) {
      // Read-only on the table or the book wins over query state. suppressHasDetailMembers is not
      // consulted here.
      if (readOnly) {
        return false;
      }
      if (book != null && book.readOnly) {
        return false;
      }
      // getQuery() must not return null here, because it is dereferenced without a check.
      if (getQuery().hasTransform) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Gets a calculated member if one is present in the supplied data chunk coordinate's crossing.
    /// 
    /// If accessibility is added to all component tuple members, the user must be blocked from
    /// updating the calculated member (K36).
    /// 
    /// If more than one calculated member is present at the data location, prefers the calculated
    /// member that is currently active.
    /// </summary>
    /// <param name="dccoord">Cell coordinate.</param>
    /// <returns>Calculated member if one is found at the location, null if not.</returns>
    private CalculatedMember getCalculatedMember(DataChunkCoordinate dccoord) {
      // Crossing tuples from both rows and columns are scanned. Filter hierarchies are excluded,
      // and the highest-priority active state wins.
      QueryCoordinate qcoord = dccoord.toQueryCoordinate(this);
      CalculatedMember uiMember = null;
      CalculatedMemberState uiState = null;
      // we really want both row and column tuples in order to determine which calculatedMember to attach to.
      TupleHM[] tuples = getQuery().getCrossing(qcoord, Constants.CrossingQueryMode.RowAndColumnOnly);
      foreach (TupleHM c2t in tuples) {
        // skip scenario and source in search for revised member(s)
        if (!c2t.hierarchy.isFilter() && c2t.member.isClientCalculatedMember()) {
          CalculatedMember calcMem = getCalculatedMember(c2t.member.Code, c2t.hierarchy.dimensionTypeId);
          if (calcMem != null) {
            CalculatedMemberState calcState = getCalculatedMemberState(calcMem);
            if (calcState != null) {
              // On a tie in priority, the first calculated member found is kept.
              if (uiMember == null || calcState.priority > uiState.priority) {
                uiMember = calcMem;
                uiState = calcState;
              }
            }
          }
        }
      }
      return uiMember;
    }

    /// <summary>
    /// Updates an existing calculated member if present, or creates a new one.
    /// </summary>
    /// <param name="vcoord">The location of the existing object.</param>
    /// <param name="formula">The formula to use in the calculated member.</param>
    /// <returns>true if the calculated member was updated, false if there was a failure or the calculated
    /// member could not be returned.</returns>
    public bool updateCalculatedMember(ViewCoordinate vcoord, String formula) {
      Chunk chunk = getChunk(vcoord);
      if (chunk == null) {
        return false;
      }
      // currently only supporting top-generation calc members in the axes
      if (chunk.type != Chunk.ChunkType.RowHeader && chunk.type != Chunk.ChunkType.ColumnHeader) {
        return false;
      }
      Member ownMem = getMember(vcoord);
      if (ownMem == null) {
        return false;
      }
      if (!ownMem.isClientCalculatedMember()) {
        // A plain member can be made calculated only in a column header of a SupplementalTable.
        // Every other table rejects it.
        if (this is SupplementalTable) {
          // For now, only supporting this in the column header.
          if (chunk.type != Chunk.ChunkType.ColumnHeader) {
            return false;
          }
          // Assume that the ownMember is the measure member
          CalculatedMember measCalm = ((SupplementalTable)this).makeMeasureMemberCalculated(ownMem, formula);
          addCalculatedMember(measCalm);
          CalculatedMemberState[] calmStates = getCalculatedMemberStates();
          // The new member's state is enabled by identity comparison and written back, so the
          // calculation takes effect right away.
          for (int i = 0; i < calmStates.Length; i++) {
            if (calmStates[i].getCalculatedMember(this) == measCalm) {
              calmStates[i].enabled = true;
            }
          }
          setCalculatedMemberStates(calmStates);
          return true;
        } else {
          // otherwise not supported.
          return false;
        }
      }
      // Existing calculated members are found by code and dimension type. Only the formula
      // changes; a missing definition returns false.
      CalculatedMember cm = getCalculatedMember(ownMem.Code,
        getHierarchy(vcoord).dimensionTypeId);
      if (cm == null) {
        return false;
      }
      cm.formulaUserLocale = formula;
      return true;
    }

    /// <summary>
    /// Updates an existing calculated value if present, or creates a new one.
    ///
    /// Does nothing if the passed data coordinate is readOnly or the associated query is not writeable.
    /// </summary>
    /// <param name="vcoord">The location of the existing object.</param>
    /// <param name="formula">The formula to use in the calculated value.</param>
    /// <param name="cancelled">Will be set to true if the calculated value cannot
    /// be added due to a locale "conflict" at an equivalent location and the 
    /// user chooses not to overwrite the existing calculated value at the 
    /// equivalent location.  False if we are OK adding the CV to the table </param>
    /// <exception cref="ArgumentException">if an invalid operation is tried</exception>
    public void updateCalculatedValue(ViewCoordinate vcoord, String formula, out bool cancelled) {
      // Every early return below leaves cancelled false, so a false value does not prove that a
      // value was written.
      cancelled = false;
      Chunk chunk = getChunk(vcoord);
      if (chunk == null) {
        return;
      }
      if (chunk.type != Chunk.ChunkType.Data) {
        return;
      }
      if (!isWriteable(false)) {
        return;
      }
      DataChunkCoordinate dccoord = vcoord.toDataChunkCoordinate((DataChunk)chunk);
      QueryCoordinate qcoord = dccoord.toQueryCoordinate(this);
      Query query = getQuery();
      // A null query skips this writeable check and does not stop the update.
      if (query != null && !query.isWriteable(qcoord)) {
        return;
      }

      // The lattice is indexed by zero-based data row and column.
      Crossing crossing = this.crossingLattice[dccoord.row, dccoord.column];
      CalculatedValue cv = getCalculatedValue(crossing);

      // if the calculated value we are adding isn't already on the table and we're adding it to 
      // a location that differs based on at least locale from the location that already has one
      // on it, warn the user before proceeding with whether to delete the existing one.
      //
      // Equivalency checking will see the two locations as equivalent and delete the one with
      // the wrong locale at attempted add time for a second calc member.

      if (cv == null) {
        // An equivalent match ignores currency, source and frequency. An equivalent value on this
        // table is replaced only after the user agrees.
        CalculatedValue equivCV = getCalculatedValueIgnoreEquivalents(crossing);
        if (equivCV != null) {
          if (AppMessageBox.Show(String.Format(_rmT.GetString("FMSCalculatedValueAtOtherEquivalents"),
                                equivCV.formula,
                                 getCalculatedValueCurrencyString(equivCV),
                                 getCalculatedValueSourceString(equivCV)),
                    (String)null, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.No) {
            cancelled = true;
            return;
          }
          // Removed so that this table does not keep two equivalent calculated values.
          removeCalculatedValue(equivCV);
        } else {
          Table owningTable = null;
          // Other tables are checked only when this table had no equivalent. The first table found
          // wins, and this table is included in the search again.
          equivCV = getCalculatedValueIgnoreEquivalentsAllTables(crossing, out owningTable);
          if (equivCV != null) {
            string oTName = "";
            if (owningTable != null) {
              oTName = owningTable.name;
            } else {
              oTName = _rmT.GetString("FMSUnknown");
            }
            if (AppMessageBox.Show(String.Format(_rmT.GetString("FMSCalculatedValueAtOtherTableEquivalents"),
                    equivCV.formula,
                    getCalculatedValueCurrencyString(equivCV),
                    oTName,
                    getCalculatedValueSourceString(equivCV)),
                    (String)null, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.No) {
              cancelled = true;
              return;
            } else {
              // With no owning table, the user is still asked but nothing is removed, and the new
              // value is added anyway.
              if (owningTable != null) {
                owningTable.removeCalculatedValue(equivCV);
              }
            }
          }
        }
        // Calculated values are stored by copying the array, so callers holding the old array do
        // not see the addition.
        cv = new CalculatedValue(crossing.getTuples(query), query);
        cv.setCalculatedValueInterface(this._cvi);
        ArrayList cvs;
        if (calculatedValues == null || calculatedValues.Length == 0) {
          cvs = new ArrayList();
        } else {
          cvs = new ArrayList(calculatedValues);
        }
        cvs.Add(cv);
        calculatedValues = (CalculatedValue[])cvs.ToArray(typeof(CalculatedValue));
      }
      // The formula is set on the existing value or the newly added one. An existing value at the
      // exact crossing is overwritten without asking.
      cv.formula = formula;
    }

    /// <summary>
    /// Removes the calculated value from the specified view coordinate.
    ///
    /// Does nothing if the passed data coordinate is readOnly or the associated query is not writeable.
    /// </summary>
    /// <param name="vcoord">Where to remove the calcluated value.</param>
    /// <param name="formula">Returns the formula from the removed CV (if one was removed).</param>
    /// <returns>The removed CalculatedValue, or null if one was not removed.</returns>
    /// <exception cref="ArgumentException">if an invalid operation is tried</exception>
    public CalculatedValue removeCalculatedValue(ViewCoordinate vcoord, out String formula) {
      formula = null;
      // With no calculated values there is nothing to remove, so this returns before any
      // coordinate or writeable checks.
      if (calculatedValues == null || calculatedValues.Length == 0) {
        return null;
      }
      Chunk chunk = getChunk(vcoord);
      if (chunk == null) {
        return null;
      }
      if (chunk.type != Chunk.ChunkType.Data) {
        return null;
      }
      if (!isWriteable(false)) {
        return null;
      }
      DataChunkCoordinate dccoord = vcoord.toDataChunkCoordinate((DataChunk)chunk);
      Crossing crossing = this.crossingLattice[dccoord.row, dccoord.column];
      CalculatedValue cv = getCalculatedValue(crossing);
      if (cv != null) {
        formula = cv.formula;
      }
      // When no value is at the crossing, cv is null and the call returns null without changing
      // anything.
      return removeCalculatedValue(cv);
    }

    /// <summary>
    /// Removes a CalculatedValue interface.
    /// </summary>
    /// <param name="cv">The interface to be removed.</param>
    /// <returns>The removed interface</returns>
    /// <exception cref="ArgumentException">if an invalid operation is tried</exception>
    public CalculatedValue removeCalculatedValue(CalculatedValue cv) {
      if (calculatedValues == null || calculatedValues.Length == 0) {
        return null;
      }
      if (cv == null) {
        return null;
      }
      ArrayList cvs = new ArrayList(calculatedValues);
      // Removal uses the ArrayList's Equals comparison and drops only the first match. A value not
      // in the list still gets returned, as if it had been removed.
      cvs.Remove(cv);
      calculatedValues = (CalculatedValue[])cvs.ToArray(typeof(CalculatedValue));
      return cv;
    }

    private CalculatedValue getCalculatedValue(Crossing crossing) {
      if (calculatedValues == null || calculatedValues.Length == 0) {
        return null;
      }
      Query query = getQuery();
      if (query == null) {
        return null;
      }
      if (query.cube == null) {
        return null;
      }
      foreach (CalculatedValue cv in calculatedValues) {
        // Exact crossing match; equivalent locations are handled by
        // getCalculatedValueIgnoreEquivalents.
        if (cv.equals(crossing, query)) {
          return cv;
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the currency dimension string of a calculated value.
    /// </summary>
    /// <param name="cv">The calculated value.</param>
    /// <returns>The currency.</returns>
    public String getCalculatedValueCurrencyString(CalculatedValue cv) {
      String unknown = _rmT.GetString("FMSUnknown");
      Query query = getQuery();
      if (query == null) {
        return unknown;
      }
      Cube cube = query.cube;
      if (cube == null) {
        return unknown;
      }
      Hierarchy hierarchy = cube.getCurrencyHierarchy();
      if (hierarchy == null) {
        return unknown;
      }
      return getCalculatedValueHierarchyString(cv, hierarchy);
    }

    /// <summary>
    /// Gets the source dimension string of a calculated value.
    /// </summary>
    /// <param name="cv">The calculated value.</param>
    /// <returns>The source string.</returns>
    public String getCalculatedValueSourceString(CalculatedValue cv) {
      String unknown = _rmT.GetString("FMSUnknown");
      Query query = getQuery();
      if (query == null) {
        return unknown;
      }
      Cube cube = query.cube;
      if (cube == null) {
        return unknown;
      }
      Hierarchy hierarchy = cube.getSourceHierarchy();
      if (hierarchy == null) {
        return unknown;
      }
      return getCalculatedValueHierarchyString(cv, hierarchy);
    }

    /// <summary>
    /// Gets a dimension string of a calculated value.
    /// </summary>
    /// <param name="cv">The calculated value.</param>
    /// <param name="h">The hierarchy of the dimension.</param>
    /// <returns>The string.</returns>
    public String getCalculatedValueHierarchyString(CalculatedValue cv, Hierarchy h) {
      String unknown = _rmT.GetString("FMSUnknown");
      if (cv == null) {
        return unknown;
      }
      if (h == null) {
        return unknown;
      }
      Query query = getQuery();
      if (query == null) {
        return unknown;
      }
      if (query.cube == null) {
        return unknown;
      }
      int dimID = h.dimensionDTO.ID;
      int hierID = h.Id;
      TupleHM[] tuples = cv.getTuples(query);
      if (tuples == null || tuples.Length < 1) {
        return unknown;
      }
      foreach (TupleHM tuple in tuples) {
        // A tuple matches only when both the dimension ID and the hierarchy ID agree. The first
        // non-null member's code is used.
        if (tuple.hierarchy.dimensionDTO.ID == dimID && tuple.hierarchy.Id == hierID) {
          Member m = tuple.member;
          if (m != null) {
            return m.Code;
          }
        }
      }
      return unknown;
    }

    /// <summary>
    /// Gets the location of a calculated value.
    /// </summary>
    /// <param name="cv">The calculated value</param>
    /// <param name="row">Return variable for the row location (-1 of the cv isn't found on the table)</param>
    /// <param name="column">Return variable for the column location (-1 if the cv isn't found on the table)</param>
    public void getLocation(CalculatedValue cv, out int row, out int column) {
      row = -1;
      column = -1;
      if (cv == null) {
        return;
      }
      if (calculatedValues == null || calculatedValues.Length == 0) {
        return;
      }
      if (this.chunks == null || this.chunks.Length == 0) {
        return;
      }
      Chunk dataChunk = null;
      foreach (Chunk ch in this.chunks) {
        if (ch.type == Chunk.ChunkType.Data) {
          dataChunk = ch;
          break;
        }
      }
      if (dataChunk == null) {
        return;
      }
      Query query = getQuery();
      if (query == null) {
        return;
      }
      if (query.cube == null) {
        return;
      }
      // The loop variables and the returned positions are one-based, while the lattice is
      // zero-based. For example, lattice cell [0,2] reports row 1, column 3.
      for (int r = 1; r <= dataChunk.height; r++) {
        for (int c = 1; c <= dataChunk.width; c++) {
          if (this.crossingLattice[r - 1, c - 1].equals(cv,query)) {
            row = r;
            column = c;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Get the members of the crossing for a given calculated value.
    /// </summary>
    /// <param name="cv">The calculated value.</param>
    /// <returns>The array of members. If there was an error, null is returned.</returns>
    public Member[] getCrossingMembers(CalculatedValue cv) {
      Query query = getQuery();
      if (query == null) {
        return null;
      }
      Cube cube = query.cube;
      if (cube == null) {
        return null;
      }
      if (cube.hierarchies == null || cube.hierarchies.Length == 0) {
        return null;
      }
      ArrayList mems = new ArrayList();
      foreach (Hierarchy h in cube.hierarchies) {
        // Hierarchies with no tuple in the value return the localized unknown text, not empty.
        // getMember then looks up that text like any other code.
        String memstr = getCalculatedValueHierarchyString(cv, h);
        if (memstr != null && memstr.CompareTo("") != 0 && memstr.Length > 0) {
          Member m = h.getMember(memstr);
          if (m != null) {
            mems.Add(m);
          }
        }
      }
      return (Member[])mems.ToArray(typeof(Member));
    }

    /// <summary>
    /// Checks if a crossing is equivalent all the calculate values of all the tables of the book.
    /// </summary>
    /// <param name="crossing">The cube crossing.</param>
    /// <returns>The calculated value that is equivalent to the crossing. 
    /// in which there is an equivalent exist. null otherwise. </returns>
    public CalculatedValue getCalculatedValueIgnoreEquivalentsAllTables(Crossing crossing, out Table owningTable) {
      if (book == null || book.views == null || book.views.Length == 0) {
        owningTable = null;
        return null;
      }
      foreach (View v in book.views) {
        if (v is Table) {
          Table t = (Table)v;
          CalculatedValue cv = t.getCalculatedValueIgnoreEquivalents(crossing);
          if (cv != null) {
            owningTable = t;
            return cv;
          }
        }
      }
      owningTable = null;
      return null;
    }

    /// <summary>
    /// Checks if a crossing is equivalent to any of this table's crossings.
    /// </summary>
    /// <param name="crossing">The cube crossing.</param>
    /// <returns>The calculated value in which there is an equivalent exist. null otherwise. </returns>
    private CalculatedValue getCalculatedValueIgnoreEquivalents(Crossing crossing) {
      if (calculatedValues == null || calculatedValues.Length == 0) {
        return null;
      }
      Query query = getQuery();
      if (query == null) {
        return null;
      }
      if (query.cube == null) {
        return null;
      }
      // Both sides are munged the same way so that currency, source and frequency differences are
      // ignored when comparing.
      Crossing newCrossing = this.mungeCrossingToEliminateEquivalents(crossing);
      foreach (CalculatedValue cv in calculatedValues) {
        Crossing c = this.mungeCrossingToEliminateEquivalents(cv);
        if (c.equals(newCrossing, query)) {
          return cv;
        }
      }
      return null;
    }

    /// <summary>
    /// Munges the crossing, pruning its dimensions to eliminate equivalent dimensions in the ignore parameters.
    /// Note, this has the side effect of potentially removing tuples from the crossings parameter -- this method
    /// does not copy the original crossing contents before potentially removing any tuples.
    /// </summary>
    /// <param name="crossing">the trans coord.</param>
    /// <param name="eliminateSource">ture if we need so else false. </param>
    /// <returns>The munged in which there is an equivalent exist. </returns>
    public Crossing mungeCrossingToEliminateEquivalents(Crossing crossing, bool eliminateSource) {
      // No copy is made here, so rs starts as the caller's own crossing object.
      Crossing rs = crossing;
      Query query = getQuery();
      if (query == null) {
        return rs;
      }
      Cube cube = query.cube;
      if (cube == null) {
        return rs;
      }

      // Eliminate the currency dimension
      Hierarchy hierarchy = cube.getCurrencyHierarchy();
      if (hierarchy != null) {
        rs = mungeCrossingToEliminateHierarchy(rs, hierarchy);
      }

      // Source is removed only when requested. Currency and frequency are always removed when the
      // cube defines them.
      if (eliminateSource) {
        // Eliminate the source dimension
        hierarchy = cube.getSourceHierarchy();
        if (hierarchy != null) {
          // Delete the source dimension
          rs = mungeCrossingToEliminateHierarchy(rs, hierarchy);
        }
      }

      hierarchy = cube.getFrequencyHierarchy();
      if (hierarchy != null) {
        rs = mungeCrossingToEliminateHierarchy(rs, hierarchy);
      }
      return rs;
    }

    /// <summary>
    /// Munges the crossing, pruning its dimensions to eliminate equivalent dimensions in the ignore parameters.
    /// Note, this has the side effect of potentially removing tuples from the crossings parameter -- this method
    /// does not copy the original crossing contents before potentially removing any tuples.
    /// </summary>
    /// <param name="crossing">the trans coord.</param>
    /// <returns>The munged coord.</returns>
    public Crossing mungeCrossingToEliminateEquivalents(Crossing crossing) {
      // The default overload removes the source dimension as well.
      return mungeCrossingToEliminateEquivalents(crossing, true);
    }
    #endregion
  }
}
