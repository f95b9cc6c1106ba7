/*
 * Keeps a supplemental table in step with the source query and table it depends on.
 * ViewDependencyAttributeChanged receives source events and routes slicer, selection, pivot and
 * property changes to handlers, and most paths end in viewNeedsRefresh.
 * syncSuppScheduleWithSourceChanges rebuilds the supplemental query's slicer chunk from the source
 * query's regular hierarchies, restores the measure members and prunes supplemented crossings
 * whose account has left the source. It then calls updateQueryChunks and re-applies the slicers
 * saved earlier. The methods share table state: the supplemental cube, the cached detail and
 * measure hierarchies, the detail owner member code, SupplementedCrossings, _accountMemberCodes
 * and the measure code and offset arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public partial class SupplementalTable : Table, SupplementalTableInterface
	{
		/// <summary>
		/// Snapshots the supplemental slicer selections before the slicer chunk can be replaced,
		/// and re-applies them only after updateQueryChunks. When needRefresh is false, only the
		/// snapshot, updateQueryChunks and the restore run. addSlicerHierarchies then stays empty,
		/// so the slicer chunk and the provider-valid slicer dimensions are left unchanged.
		/// </summary>
		private void syncSuppScheduleWithSourceChanges(Query srcQuery, Query suppQuery, bool needRefresh)
		{
			//Sync Source Cube Changed
			if (getQuery().cubeCode.CompareTo(getSourceQuery().cubeCode + Constants.SupplementalTableCubeCodeAppender + name) != 0)
				syncSourceModelChange();

			#region Supp: Refresh all source slicers since source query changed
			// Keyed by dimension type id, so each dimension keeps one sliced member to restore
			// after the chunks are rebuilt.
			Dictionary<Int32, Member> srcSlicedMembers = new Dictionary<Int32, Member>();

			//scrape slicers on supp side
			if (suppQuery.hasSlicers)
			{
				for (int ss = 0; ss < suppQuery.slicerQueryChunk.hierarchies.Length; ss++)
				{
					int srcDimTypeId = suppQuery.slicerQueryChunk.hierarchies[ss].getDimTypeId(suppQuery);
					srcSlicedMembers.Add(srcDimTypeId, suppQuery.getSlicedMember(srcDimTypeId));
				}
			}

			// Holds clones of the source's regular hierarchies. Its count later decides whether a
			// new slicer chunk is built (otherwise the chunk is set to null) and whether the valid
			// slicer dimensions are recomputed.
			List<QueryHierarchy> addSlicerHierarchies = new List<QueryHierarchy>();

			#region Checking, and restoring currently sliced (From supp query) measure members that match source query measure members.
			// Only this branch stores the new source query cookie and rebuilds measures, crossings
			// and slicers.
			if (needRefresh)
			{
				//Set New cookie.
				_sourceQueryCookie = srcQuery.queryCookie;

				#region Create all queryhierarchies
				// Collects the source hierarchies in the order rows, columns, then slicers when
				// the source has any.
				List<QueryHierarchy> allQHs = new List<QueryHierarchy>();
				allQHs.AddRange(srcQuery.rowQueryChunk.hierarchies);
				allQHs.AddRange(srcQuery.columnQueryChunk.hierarchies);
				if (srcQuery.hasSlicers)
					allQHs.AddRange(srcQuery.slicerQueryChunk.hierarchies);
				#endregion

				#region Manage All Query Hierarchies, including client hierarchies.

				//Things to do with qhs
				//2) Qhs that are clientQhs (need to place into supp query correctly (determine dimension))
				//3) Qhs that are not client detail or measure qhs (go into client slicers)

				QueryHierarchy clientMeasureQH = null;
				QueryHierarchy clientDetailQH = null;
				List<QueryHierarchy> regularQHs = new List<QueryHierarchy>();

				// Sorts each hierarchy by code: a detail code match becomes clientDetailQH and a
				// measure code match becomes clientMeasureQH, and a later match replaces an
				// earlier one. Other hierarchies are kept only if they are not client hierarchies,
				// so any remaining client hierarchy is dropped.
				foreach (QueryHierarchy qh in allQHs)
				{
					if (qh.code.CompareTo(detailHierarchyDimensionTypeCode) == 0)
					{
						clientDetailQH = qh;
						continue;
					}

					if (qh.code.CompareTo(measureHierarchyDimensionTypeCode) == 0)
					{
						clientMeasureQH = qh;
						continue;
					}

					if (!qh.clientHierarchy)
						regularQHs.Add(qh);
				}

				// With no detail hierarchy on any source axis, the owner member falls back to the
				// source detail hierarchy's write default.
				if (clientDetailQH == null)
					setDetailOwnerMemberToWriteDefault();

				//Copy all to the new add slicer QH
				foreach (QueryHierarchy qh in regularQHs)
					addSlicerHierarchies.Add((QueryHierarchy)qh.Clone());
				#endregion

				#region Restore All Measure Members
				ClientMeasureHierarchy newMeasureHierarchy = getMeasureHierarchy();

				// The full measure list is read before the floating time info is reset and before
				// filtering, so members dropped in an earlier sync can be restored when they
				// become navigable again.
				SupplementalDataMeasureMember[] suppFullListOfMeasureMembers = newMeasureHierarchy.getSupplementalDataMeasureMembers();

				// Reset the Floating Time Rule
				setFloatingTimeInfo(suppFullListOfMeasureMembers, srcQuery);

				#region First Try to check for a RuleSet Issue by loading just time and switching on floating members
				// grab the time hierarchy to query members AND determine if we need to change floating measures
				if (initFloatingTimeRuleMeasures(srcQuery))
				{
					// Floating time path: only the codes of the navigable members of the source
					// time hierarchy count, and changeFloatingTimeMeasures rebuilds the cube's
					// measures from _measureMemberCodes.
					Hierarchy srcTimeHier = srcQuery.cube.getTimeHierarchy();

					Dictionary<string, bool> dictNavigableMems = srcQuery.getQueryHierarchy(srcTimeHier.dimensionTypeId).getNavigableMembersFlat(srcQuery.cube, srcQuery).ToDictionary(kvp => kvp.Code, kvp => true);

					changeFloatingTimeMeasures(suppFullListOfMeasureMembers, srcTimeHier, dictNavigableMems);
				}
				else // non-floating time.  Handle as in the previous implementation
				{
					// grab the navigable members of the measure hierarchy
					Dictionary<string, bool> dictNavigableMems = new Dictionary<string, bool>();

					// With no client measure hierarchy in the source, the dictionary stays empty,
					// so every FM member is dropped below and only non-FM members stay.
					if (clientMeasureQH != null)
						dictNavigableMems = clientMeasureQH.getNavigableMembersFlat(srcQuery.cube, srcQuery).ToDictionary(mem => mem.Code, mem => true);

					List<SupplementalDataMeasureMember> restoredMeasureMembers = new List<SupplementalDataMeasureMember>();

					foreach (SupplementalDataMeasureMember mem in suppFullListOfMeasureMembers)
					{
						// Example: A (not FM), B (FM and navigable) and C (FM but not navigable)
						// become the list A, B.
						if (!mem.getIsFM() || dictNavigableMems.ContainsKey(mem.code))
							restoredMeasureMembers.Add(mem);
					}

					setMeasureMembers(restoredMeasureMembers.ToArray(), false);
				}
				#endregion

				#endregion

				#region Restore currently sliced calculations (from supp query) for missing measure members.
				// Determine if measure changed, and fix up accounts if required
				Hierarchy srcAccHier = suppQuery.cube.getAccountHierarchy();

				#region Get the query chunk containing the account hierarchy.
				// The account hierarchy comes from the supplemental query's cube, but the chunk
				// holding it is looked up in the source query. A null chunk skips all account and
				// crossing fix-up.
				QueryChunk queryChunkContainingAccountHier = null;

				if (srcAccHier != null)
					queryChunkContainingAccountHier = srcQuery.getQueryChunkContainingHierarchy(srcAccHier.dimensionTypeId);

				#endregion

				List<Member> membersToSet = new List<Member>();
				Dictionary<string, Member> indivMembersToSet = new Dictionary<string, Member>();

				if (queryChunkContainingAccountHier != null)
				{
					bool withinMeasureHierarchy = false;

					// When the account dimension is the measure dimension itself, crossings are
					// not fixed up. The account list is still read for the slicer step.
					if (newMeasureHierarchy.dimensionTypeCode.CompareTo(srcAccHier.dimensionTypeCode) == 0)
						withinMeasureHierarchy = true;

					// Index of the account hierarchy within that chunk. Its navigable members,
					// keyed by code, become the set of accounts the source still shows.
					int srcAccountQCHindex = queryChunkContainingAccountHier.getHierarchyIndex(srcAccHier.dimensionTypeCode);

					// now get what the source accounts are from the source query.
					indivMembersToSet = queryChunkContainingAccountHier.hierarchies[srcAccountQCHindex].getNavigableMembersFlat(srcQuery.cube, srcQuery).ToDictionary(mem => mem.Code, mem => mem);

					//Slightly new implementation if QC contains accounts.
					if (!withinMeasureHierarchy)
					{
						//Remember fix up accounts based upon supplemented crossings
						if (isEverythingSupplemented)
						{
							// Everything-supplemented mode starts over from the source accounts.
							// Because _accountMemberCodes was just cleared, the ContainsKey check
							// can only skip codes put back into it during this loop.
							SupplementedCrossings.Clear();
							_accountMemberCodes.Clear();
							foreach (string accCode in indivMembersToSet.Keys)
								if (!_accountMemberCodes.ContainsKey(accCode))
									supplementForDetails(indivMembersToSet[accCode], srcAccHier);
						}
						else
						{
							// Pruning runs only when crossings exist and the table is not
							// top-down.
							if (!SupplementedCrossings.isNullOrEmpty() && !_topDown)
							{
								//Fix Up the supp tables accounts
								List<string> supplementedCrossingAccountCodes = new List<string>();
								Dictionary<Crossing, bool> validCrossings = new Dictionary<Crossing, bool>();
								// Each crossing keeps the first tuple in the account dimension
								// whose member the source still shows. The break records exactly
								// one account per crossing, and crossings without such a tuple are
								// not kept.
								foreach (Crossing supplementedCrossing in SupplementedCrossings)
								{
									TupleHM[] crossingTuples = supplementedCrossing.getTuples(srcQuery.cube);
									if (crossingTuples != null)
									{
										foreach (TupleHM tuple in crossingTuples)
										{
											if (tuple.hierarchy.dimensionTypeCode.CompareTo(srcAccHier.dimensionTypeCode) == 0 && indivMembersToSet.ContainsKey(tuple.member.Code))
											{
												membersToSet.Add(tuple.member);
												validCrossings.Add(supplementedCrossing, true);
												supplementedCrossingAccountCodes.Add(tuple.member.Code);
												break;
											}
										}
									}
								}

								// The state is rewritten only when some crossing failed. Example:
								// of 3 crossings, one's account left the source, so 2 crossings
								// remain and _accountMemberCodes is rebuilt from their 2 codes.
								if (validCrossings.Count != SupplementedCrossings.Count)
								{
									SupplementedCrossings.Clear();
									_accountMemberCodes.Clear();
									SupplementedCrossings.AddRange(validCrossings.Keys);
									_accountMemberCodes = supplementedCrossingAccountCodes.ToDictionary(key => key, key => true);
								}
							}
						}
					}
				}

				#endregion

				#region Set all required source stuff.
				// Replaces the supplemental slicer chunk wholesale with the cloned regular
				// hierarchies. An empty list sets it to null.
				if (addSlicerHierarchies.Count > 0)
				{
					suppQuery.slicerQueryChunk = new QueryChunk();
					suppQuery.slicerQueryChunk.slicer = true;
					suppQuery.slicerQueryChunk.hierarchies = addSlicerHierarchies.ToArray();

					// Only when the source account hierarchy sits on rows or columns: its clone in
					// the slicer is given an explicit member list instead of the cloned one.
					if (queryChunkContainingAccountHier != null && !queryChunkContainingAccountHier.slicer)
					{
						for (int sh = 0; sh < suppQuery.slicerQueryChunk.hierarchies.Length; sh++)
						{
							if (suppQuery.slicerQueryChunk.hierarchies[sh].code.CompareTo(srcAccHier.dimensionTypeCode) == 0)
							{
								List<QueryMember> suppQueryAccountMembers = new List<QueryMember>();
								// Starts from the accounts of the surviving crossings. In
								// everything-supplemented mode with none of those, it uses all
								// source accounts instead.
								List<Member> accountMembers = new List<Member>(membersToSet);

								//Determine if should use everything anyway because of other source side important considerations.
								//Empty account code list means that the source hierarchy is clean meaning that we need to fix it.
								if (isEverythingSupplemented && accountMembers.Count <= 0)
									accountMembers.AddRange(indivMembersToSet.Values);

								// Each account becomes an included query member with neither
								// leaves nor rollups, so the slicer holds exactly these members.
								foreach (Member queryMemberCode in accountMembers)
								{
									QueryMember setMemberObject = new QueryMember(queryMemberCode.Code);
									setMemberObject.include = true;
									setMemberObject.includeLeaves = Constants.QueryEntity_includeLeavesRollups_none;
									setMemberObject.includeRollups = Constants.QueryEntity_includeLeavesRollups_none;

									suppQueryAccountMembers.Add(setMemberObject);
								}
								suppQuery.slicerQueryChunk.hierarchies[sh].members = suppQueryAccountMembers.ToArray();
								break;
							}
						}
					}
				}
				else
					suppQuery.slicerQueryChunk = null;
				#endregion
			}
			#endregion

			// Update all QueryChunk structures and encoded member references to reflect the new setup.  This must happen before
			// trying to restore any Source slicers
			suppQuery.updateQueryChunks(null, true);

			// Saved selections are re-applied by dimension type id. A dimension that no longer
			// accepts the member only produces a debug message and keeps the selection that
			// updateQueryChunks left.
			if (suppQuery.hasSlicers)
			{
				foreach (KeyValuePair<Int32, Member> slicerKVP in srcSlicedMembers)
				{
					if (!suppQuery.setSlicedMember(slicerKVP.Key, slicerKVP.Value.Code, true, true))
						Global.DebugMessage(String.Format("Slicer was not restored for member code {0}", slicerKVP.Value.Code), Global.DebugMessageLevel.Dev);
				}
			}

			// Recomputes which slicer dimensions the provider allows from the metadata hierarchies
			// of the new slicer clones. The cached hierarchy list is cleared and the getter is
			// called right away to fill it again.
			if (addSlicerHierarchies.Count > 0)
			{
				List<Hierarchy> allValidHierarchies = new List<Hierarchy>();

				foreach (QueryHierarchy qh in addSlicerHierarchies)
				{
					allValidHierarchies.Add(qh.getMetaDataHierarchy(srcQuery.cube, srcQuery));
				}

				_slicerDimensionsTypeCodes = getProviderValidSlicerDimensions(allValidHierarchies, _supplementalDataProviderInterface.getSupplementalTableInterface(), _supplementalDataProviderInterface).ToArray();
				_providerValidSlicerHierarchies = null;
				getProviderValidSlicerHierarchies();
			}

			#endregion
		}

		/// <summary>
		/// Handles slicer changes only after the table has been refreshed once. First the impacted
		/// shared slicers are processed. Then the changed slicer ordinals are checked against the
		/// source slicer chunk, and any missing source query, slicer chunk or measure hierarchy
		/// ends the method.
		/// </summary>
		private void handleSourceSlicerChange(ViewDependencyChangeEventArgs vdce)
		{
			if (!(vdce is SlicerChangeEventArgs))
				return;

			if (!viewHasBeenRefreshedAtLeastOnce())// supplemental table is not initialized then return
				return;

			SlicerChangeEventArgs scea = (SlicerChangeEventArgs)vdce;

			List<SharedSlicer> queriedSlicerSSList;
			queriedSlicerSSList = sharedSlicersThatAreImpacted(scea.impactedSSList);

			processSlicerChanges(queriedSlicerSSList.ToArray());
			//Because of Async operation .. we look at earlier queried data and see what slicer has changed. than we refresh the data again.
			if (scea.slicersChangedOrdinalsList != null && scea.slicersChangedOrdinalsList.Count > 0)
			{
				Query srcQuery = getSourceQuery();
				if (srcQuery == null) return;
				QueryChunk slicerQC = srcQuery.slicerQueryChunk;
				if (slicerQC == null) return;
				ClientMeasureHierarchy measureHierarchy = getMeasureHierarchy();
				if (measureHierarchy == null) return;

				bool isDetailChunkChanged = false;
				Member newDetailMember = null;

				for (int i = 0; i < scea.slicersChangedOrdinalsList.Count; ++i)
				{
					// Ordinals index the source slicer chunk's hierarchies. A detail-dimension
					// change takes that hierarchy's first member as the new owner and ends the
					// loop.
					QueryHierarchy qh = slicerQC.hierarchies[scea.slicersChangedOrdinalsList[i]];
					if (detailHierarchyDimensionTypeCode.CompareTo(qh.dimensionTypeCode) == 0)
					{
						isDetailChunkChanged = true;
						newDetailMember = slicerQC.getMember(scea.slicersChangedOrdinalsList[i], 0);
						break;

					}

					// Uses the same index i for impactedSSList as for the ordinals, pairing the
					// i-th changed ordinal with the i-th impacted shared slicer. A
					// measure-hierarchy match sets the flag but picks no member.
					if (scea.impactedSSList != null && scea.impactedSSList.Count > 0 &&
						scea.impactedSSList[i].dimTypeCode.CompareTo(measureHierarchy.dimensionTypeCode) == 0 &&
						scea.impactedSSList[i].hierarchyCode.CompareTo(measureHierarchy.Code) == 0)
					{
						isDetailChunkChanged = true;
						continue;
					}
				}

				// Totals and replacement values are scraped before the refresh is requested, and
				// the owner member is set after it.
				if (isDetailChunkChanged)
				{
					tableEventInterface.scrapeTotalsAndReplacementCMsToSave(this);
					viewNeedsRefresh(false, false, false, false);
				}

				if (newDetailMember != null)
					setDetailOwnerMember(newDetailMember);
			}

		}

		/// <summary>
		/// This routine checks the scea to see if (a) we need to handle the event, and (b) what the new source code is.
		/// </summary>
		/// <param name="scea"></param>
		private bool processSourceTableChanges(SelectionChangeEventArgs scea)
		{
			// Works out a new detail owner member from a source selection and returns true only if
			// setting it reported a change. Any exception is traced at Info level and the result
			// stays false.
			PerfTimer timer = new PerfTimer("SupplementalTable.processSourceTableChanges took {0} secs.");
			timer.start();
			OlapTable sourceTable = getSourceTable();
			List<ViewCoordinate> coordinates = sourceTable.tableEventInterface.getSelectedCellCoords();
			ViewCoordinate vc = scea.vcoord;
			Member newSourceMember = scea.newSourceMember;
			Hierarchy newSourceHierarchy = scea.changedSourceHierarchy;
			bool changedDetailMember = false;
			try
			{
				// The chunk type comes from the event's coordinate, which is read before vc is
				// replaced by the first selected cell. Member and crossing lookups below then use
				// that selected cell.
				Chunk vc_loc = sourceTable.getChunk(vc);
				bool vcSelected = false;
				if (coordinates != null && coordinates.Count > 0)
				{
					vcSelected = true;
					vc = coordinates[0];
				}

				TupleHM[] crossings = null;
				QueryHierarchy oldQueryHierarchy = null;
				string oldChangedhierarchyCode = null;
				Member oldNewSourceMember = null;

				#region Determine the selected member or crossing.
				// Priority: an explicit member and hierarchy from the event when no cell is
				// selected. Otherwise a data cell gives its full crossing, and a row or column
				// header gives its hierarchy code and member.
				if (!vcSelected && newSourceMember != null && newSourceHierarchy != null)
				{
					oldNewSourceMember = newSourceMember;
					oldChangedhierarchyCode = newSourceHierarchy.dimensionTypeCode;
				}
				else if (vc_loc != null && vc_loc.type == Chunk.ChunkType.Data)
				{
					// Find out what member within the measure hierarchy this belongs to.
					crossings = sourceTable.getReadCompleteCrossing(vc, true);
				}
				else if (vc_loc != null)
				{
					if (vc_loc.type == Chunk.ChunkType.RowHeader || vc_loc.type == Chunk.ChunkType.ColumnHeader)
					{
						oldQueryHierarchy = sourceTable.getQueryHierarchy(vc);
						if (oldQueryHierarchy != null)
							oldChangedhierarchyCode = ((QueryEntity)oldQueryHierarchy).code;

						oldNewSourceMember = sourceTable.getMember(vc);
					}
				}
				#endregion

				#region Check for return
				// Without a crossing, both a hierarchy code and a member are needed, or nothing
				// changes.
				if (crossings == null)
				{
					if (oldChangedhierarchyCode == null || oldNewSourceMember == null)
						return false;
				}

				// A header or explicit member counts only if it belongs to the detail dimension.
				// Crossings are filtered later in scrapeAndSetDetailOwner.
				if ((oldChangedhierarchyCode != null) && oldChangedhierarchyCode.CompareTo(detailHierarchyDimensionTypeCode) != 0)
					return false;
				#endregion

				#region Set New measure Member
				if (crossings != null)
					changedDetailMember = scrapeAndSetDetailOwner(crossings);
				else if (oldNewSourceMember != null)
					changedDetailMember = scrapeAndSetDetailOwner(oldNewSourceMember);
				#endregion

			}
			catch (Exception ex)
			{
				Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Info);
			}

			timer.end();
			timer.display(Global.DebugMessageLevel.Dev, 100);

			return changedDetailMember;
		}

		/// <summary>
		/// A changed detail owner marks this view for refresh and then refreshes the whole book.
		/// Exceptions are traced at Info level and go no further.
		/// </summary>
		private void handleSourceSelectionChange(ViewDependencyChangeEventArgs vdce)
		{
			if (!(vdce is SelectionChangeEventArgs))
				return;

			try
			{
				SelectionChangeEventArgs scea = (SelectionChangeEventArgs)vdce;

				if (processSourceTableChanges(scea))
				{
					viewNeedsRefresh(false, false, false, false);
					book.refresh();
				}
			}
			catch (Exception ex)
			{
				Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Info);
			}
		}

		/// <summary>
		/// Takes from the parallel lists only the entries flagged true whose dimension is neither
		/// detail nor measure. It appends those whose dimension type code is not yet among the
		/// current shared slicers. Example: current {A, B} and new {B, C} give {A, B, C}. Entries
		/// flagged false are ignored here.
		/// </summary>
		private void linkSlicerReferences(List<SharedSlicer> ssList, List<bool> linkUnlinkBoolList)
		{
			List<SharedSlicer> tempList = new List<SharedSlicer>();
			for (int i = 0; i < ssList.Count; ++i)
			{
				if (linkUnlinkBoolList[i] && detailHierarchyDimensionTypeCode.CompareTo(ssList[i].dimTypeCode) != 0
						  && measureHierarchyDimensionTypeCode.CompareTo(ssList[i].dimTypeCode) != 0)
					tempList.Add(ssList[i]);
			}
			if (tempList.Count > 0)
			{
				// The debug message names the table by the text after the last dot of ToString.
				string fullname = this.ToString();
				int lastdotindex = fullname.LastIndexOf(".");
				Global.DebugMessage(
					(fullname.Substring(lastdotindex + 1)) + " table got a link slicer view event. ",
					Global.DebugMessageLevel.Dev);

				List<SharedSlicer> newListOfSSToSet = null;
				SharedSlicer[] currentShareStack = getSharedSlicers();
				if (currentShareStack == null || currentShareStack.Length == 0)
				{
					newListOfSSToSet = tempList;
				}
				else
				{
					Dictionary<String, SharedSlicer> sharedSlicerDictionary =
					 (from ss in currentShareStack
					  select ss).ToDictionary(ss => ss.dimTypeCode);

					newListOfSSToSet = new List<SharedSlicer>(getSharedSlicers());
					foreach (SharedSlicer ss in tempList)
					{
						if (!sharedSlicerDictionary.ContainsKey(ss.dimTypeCode))
						{
							newListOfSSToSet.Add(ss);
						}
					}
				}
				setSharedSlicers(newListOfSSToSet.ToArray());
				viewNeedsRefresh(false, false, false, false);
			}
		}

		/// <summary>
		/// Calls the base handler first. It ignores events that are not view-dependency events or
		/// are of any other change type.
		/// </summary>
		protected override void ViewDependencyAttributeChanged(Object sender, EventArgs e)
		{
			base.ViewDependencyAttributeChanged(sender, e);

			//We don't care about new worksheet events since our re-retrieval will handle that.
			if (e == null || (!(e is ViewDependencyChangeEventArgs)))
				return;

			ViewDependencyChangeEventArgs vdce = (ViewDependencyChangeEventArgs)e;
			ViewDependencyChangeEventArgs.ViewDependencyChangeType cType = vdce.getChangeType();

			if (cType != ViewDependencyChangeEventArgs.ViewDependencyChangeType.SlicerChange &&
				cType != ViewDependencyChangeEventArgs.ViewDependencyChangeType.SelectionChange &&
				cType != ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPivotOperation &&
				cType != ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPropertiesChanged)
				return;

			Global.DebugMessage("Supplemental table got a view dependency attribute change event. " + name,
						 Global.DebugMessageLevel.Dev);

			if (cType == ViewDependencyChangeEventArgs.ViewDependencyChangeType.SlicerChange)
			{
				handleSourceSlicerChange(vdce);
			}
			else if (cType == ViewDependencyChangeEventArgs.ViewDependencyChangeType.SelectionChange)
			{
				handleSourceSelectionChange(vdce);
			}
			else if (cType == ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPivotOperation)
			{
				ViewPivotOperationEventArgs pvdce = (ViewPivotOperationEventArgs)vdce;
				linkSlicerReferences(pvdce.ssToBeLinkedOrUnlinkedList, pvdce.ssLinkedOrUnlinkedBoolList);

				if (pvdce.dimTypeCodesMovedOnOffRowsColsList != null && pvdce.dimTypeCodesMovedOnOffRowsColsList.Count > 0)
				{
					// Moving the detail or measure dimension on or off rows or columns needs a
					// refresh.
					if (pvdce.dimTypeCodesMovedOnOffRowsColsList.Contains(detailHierarchyDimensionTypeCode)
									 || pvdce.dimTypeCodesMovedOnOffRowsColsList.Contains(measureHierarchyDimensionTypeCode))
					{
						viewNeedsRefresh(false, false, false, false);
					}

				}

				// Linking or unlinking a detail or measure shared slicer also needs a refresh. The
				// method returns on the first such slicer, but may already have requested a
				// refresh above.
				if (pvdce.ssToBeLinkedOrUnlinkedList != null && pvdce.ssToBeLinkedOrUnlinkedList.Count > 0)
				{
					for (int i = 0; i < pvdce.ssToBeLinkedOrUnlinkedList.Count; ++i)
					{
						SharedSlicer ss = pvdce.ssToBeLinkedOrUnlinkedList[i];
						if (ss.dimTypeCode.CompareTo(detailHierarchyDimensionTypeCode) == 0
						|| ss.dimTypeCode.CompareTo(measureHierarchyDimensionTypeCode) == 0)
						{
							viewNeedsRefresh(false, false, false, false);
							return;
						}
					}
				}

			}
			else if (cType == ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPropertiesChanged)
			{
				viewNeedsRefresh(false, false, false, false);
			}
		}

		/// <summary>
		/// Saves the current totals and replacement values before the owner member changes, and
		/// returns setDetailOwnerMember's result.
		/// </summary>
		private bool scrapeAndSetDetailOwner(Member newMember)
		{
			tableEventInterface.scrapeTotalsAndReplacementCMsToSave(this);

			// Set New measure.
			return setDetailOwnerMember(newMember);
		}

		/// <summary>
		/// Uses only the first tuple in the detail dimension. A null or empty crossing, or one with
		/// no detail tuple, gives false without scraping.
		/// </summary>
		private bool scrapeAndSetDetailOwner(TupleHM[] tuples)
		{
			#region Looking for If the tuple is on the left axis detail hierarchy.  otherwise ignore it.
			if (tuples == null || tuples.Length == 0)
				return false;

			foreach (TupleHM tuple in tuples)
			{
				if (detailHierarchyDimensionTypeCode.CompareTo(tuple.hierarchy.dimensionTypeCode) == 0)
				{
					return scrapeAndSetDetailOwner(tuple.member);
				}
			}

			return false;
			#endregion
		}

		/// <summary>
		/// The base step runs first, then totals and replacement values are scraped before the
		/// slicer changes.
		/// </summary>
		protected override void preChangeSlicer()
		{
			base.preChangeSlicer();
			tableEventInterface.scrapeTotalsAndReplacementCMsToSave(this);
		}

		/// <summary>
		/// Rebuilds the cube's measure list in the order of _measureMemberCodes. It changes nothing
		/// and returns false when there are no offsets or their count differs from the codes.
		/// Existing members are reused, and FM ones only while their code is navigable. Missing
		/// codes that exist in the time hierarchy and are navigable become new members with total
		/// and average column operations. Example: codes [M1, T2] with M1 present and not FM, and
		/// T2 absent but navigable, give [M1, new T2].
		/// </summary>
		private bool changeFloatingTimeMeasures(SupplementalDataMeasureMember[] currentMeasureMembers, Hierarchy timeHier, Dictionary<string, bool> dictNavigableMems)
		{
			// don't mess with this if there are no offsets
			if (_measureMemberOffsets == null)
				return false;

			if (_measureMemberOffsets != null && _measureMemberOffsets.Length != _measureMemberCodes.Length)
				return false;

			List<SupplementalDataMeasureMember> newMembers = new List<SupplementalDataMeasureMember>(_measureMemberCodes.Length);

			// build a lookup table for the existing measure members
			// this way we can reuse the measures that are there.
			Dictionary<string, SupplementalDataMeasureMember> currentMeasuresLU = currentMeasureMembers.ToDictionary(kvp => kvp.code, kvp => kvp);

			foreach (string memCode in _measureMemberCodes)
			{
				SupplementalDataMeasureMember currMem;
				if (currentMeasuresLU.TryGetValue(memCode, out currMem))
				{
					if (!currMem.getIsFM() || dictNavigableMems.ContainsKey(memCode))
						newMembers.Add(currMem);
					continue;
				}
				else
				{
					Member tMem = timeHier.getMember(memCode);

					if (tMem != null && dictNavigableMems.ContainsKey(memCode))
					{
						SupplementalDataMeasureMember newMem = new SupplementalDataMeasureMember(tMem.Code, tMem.Name, tMem.Description, SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average,
							SupplementalDataMeasureMember.EditRule_Always, SupplementalDataMeasureMember.ValueType_Number, null, true);

						newMembers.Add(newMem);
					}
				}
			}
			// The result goes straight to the supplemental cube, not through setMeasureMembers as
			// on the non-floating path.
			_supplementalTableCube.setSupplementalDataMeasureMembers(newMembers.ToArray());

			return true;
		}

		#region SubBehaviors
		/// <summary>
		/// Order: rebuild the source model, refresh the detail chunk, then the measure chunk, then
		/// the base reset.
		/// </summary>
		public override void reset()
		{
			syncSourceModelChange();
			refreshDetailChunk();
			refreshMeasureChunk(true);
			base.reset();
		}
		#endregion

		/// <summary>
		/// Creates a new supplemental cube and carries the schedule id over. The cached detail and
		/// measure hierarchies are cleared only after the new cube exists, and the getters are
		/// called right away to refill them. The stored owner member code is then applied again.
		/// </summary>
		public void syncSourceModelChange()
		{
			_supplementalTableCube = createSupplementalDataCube();
			_supplementalTableCube.scheduleId = _scheduleId;

			_clientDetailHierarchy = null;
			getDetailHierarchy();

			_clientMeasureHierarchy = null;
			getMeasureHierarchy();

			//If detailOwnerMember not set then default user to its default member.
			setDetailOwnerMember(_detailHierarchyOwnerMemberCode);
		}

		/// <summary>
		/// Stores the write default code of the cube's source detail hierarchy and then applies it.
		/// </summary>
		private void setDetailOwnerMemberToWriteDefault()
		{
			_detailHierarchyOwnerMemberCode = _supplementalTableCube.sourceDetailHierarchy.getWriteDefault().Code;
			setDetailOwnerMember(_detailHierarchyOwnerMemberCode);
		}
	}
}
