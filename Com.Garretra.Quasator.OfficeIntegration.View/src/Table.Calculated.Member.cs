using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	/// <summary>
	/// Summary description for Table.
	/// </summary>
	public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
	{
		/// <summary>
		/// Returns the slicer members that visibility rules would hide, or null before the first
		/// refresh or on failure. Failures are traced and swallowed so the caller's styling pass is
		/// not interrupted.
		/// </summary>
		public Member[] getFilteredSlicerMembers(int dimensionTypeId, bool beforeInitialRefresh)
		{
			Member[] rVal = null;
			// This is during the initial SOT refresh process.  The look-cache (filtered slicer members)
			// is not yet available, from that process.  Therefore, we will return "null" in this case.
			if(beforeInitialRefresh)
				return rVal;
			try
			{
				// Looks up the page-axis visibility for the slicer member based on the current context
				// query and the context of this dimension type (current visible members for its dimension
				// type on the rows/ columns axes).  This is accessed in the StyleConverter to appropriately
				// grey the text of the page-axis-visibility (PAV) members which would not show if this 
				// slicer member was selected.
				rVal = getHiddenSlicerMembersBasedOnVisibilityRules(dimensionTypeId);
			}
			catch(Exception exc)
			{
				Global.TraceException(exc,
					"Failure to get hidden slicer members based on visibility rules.",
					Global.DebugMessageLevel.Info);
			}
			return rVal;
		}
		
		/// <summary>
		/// Keeps the current slicer member if it is navigable and not hidden by visibility rules;
		/// otherwise picks the first navigable member that is not hidden. changed is true only when
		/// a different member is returned, and null means no valid member exists.
		/// </summary>
		public Member getValidSlicerMember(int slicerOrdinal, out bool changed)
		{
			changed = false;
			Query query = getQuery();
			if(query == null || query.cube == null)
				return null;
			if(!query.hasSlicers)
				return null;
			if(query.slicerQueryChunk.hierarchies.Length <= slicerOrdinal)
				return null;

			QueryHierarchy queryHierarchy = query.slicerQueryChunk.hierarchies[slicerOrdinal];

			Hierarchy hierarchy = query.cube.getHierarchyByDimensionType(queryHierarchy.dimensionTypeCode);
			if(hierarchy == null)
				return null;

			Member selectedMember = query.slicerQueryChunk.getMember(slicerOrdinal, 0);
			if(selectedMember == null)
				return null;
			
			Member[] navigableMembers = queryHierarchy.getNavigableMembersFlat(query.cube, query);
			if(navigableMembers == null || navigableMembers.Length == 0)
				return null;

			bool selectedMemberInNavigableMembers = navigableMembers.Contains(selectedMember);

			// This overload is outside this file; the two-argument version above takes the flag
			// that suppresses the lookup.
			Member[] filteredSlicerMembers = getFilteredSlicerMembers(hierarchy.dimensionTypeId);

			bool hasFilteredSlicerMembers = (filteredSlicerMembers != null && filteredSlicerMembers.Length > 0);
			bool selectedMemberInFilteredSlicerMembers = (hasFilteredSlicerMembers && filteredSlicerMembers.Contains(selectedMember));

			if( selectedMemberInNavigableMembers && !selectedMemberInFilteredSlicerMembers )
				return selectedMember;

			// With no hidden members, the first navigable member is used when the selection is not
			// navigable.
			Member candidateMember = navigableMembers[0];
			if( hasFilteredSlicerMembers )
			{
				// Built as a lookup so each navigable member is checked in constant time; Add
				// throws if filteredSlicerMembers repeats a member.
				Dictionary<Member, bool> dict = new Dictionary<Member, bool>(filteredSlicerMembers.Length);
				foreach(Member member in filteredSlicerMembers)
					dict.Add(member, true);
				candidateMember = null;
				foreach(Member member in navigableMembers)
				{
					if(!dict.ContainsKey(member))
					{
						candidateMember = member;
						break;
					}
				}
			}

			if(candidateMember == null)
				return null;

			changed = true;
			return candidateMember;
		}

		/// <summary>
		/// This will return the correct query chunk member, either using the setting in the passed QueryChunkMember
		/// parameter or by taking into account linked query slicer settings (pushed down the linked query list)
		/// </summary>
		/// <param name="dimTypeId"></param>
		/// <param name="qcm"></param>
		/// <returns></returns>
		public String resolveCorrectQueryChunkMember(int dimTypeId, QueryChunkMember qcm = null, Cube c = null)
		{
			// Check to see whether we require a linked query member
			String linkedQueryMemberCode = null;
			LinkedQueryReturnCode code;
			bool isSuppTable = (this is SupplementalTable);
			Query linkedQuerySource = getQuery().getLinkedQuerySource(dimTypeId, out code, isSuppTable, c);
			if (linkedQuerySource != null)
			{
				// Find the table which represents this linked query
				Table sourceTable = null;
				foreach(View v in book.views)
				{
					if(v is Table)
					{
						Table t = (Table)v;
						if (t.getQuery().name.CompareTo(linkedQuerySource.name) == 0)
						{
							sourceTable = t;
							// Have we already refreshed this linked table at some point before including if the button in the tab bar was pushed
							// (in order to reset the issued bit)?  If so, don't do it again.
							if (refreshedLinkedTables.ContainsKey(sourceTable.book.serverProvider.getTPI().getFormId().ToString()) &&
							    refreshedLinkedTables.ContainsValue(sourceTable.name))
							{
								break;
							}
							Query linkedQuery = sourceTable.getQuery();
							// Rows and columns of the linked query are rebuilt before recursing,
							// so the linked table's slicer resolution sees its current axes.
							linkedQuery.updateQueryChunks(new QueryChunk[] { linkedQuery.rowQueryChunk, linkedQuery.columnQueryChunk }, true);
							refreshedLinkedTables.Add(sourceTable.book.serverProvider.getTPI().getFormId().ToString(), sourceTable.name);
							break;
						}
					}
				}
				if (sourceTable != null)
					linkedQueryMemberCode = sourceTable.resolveCorrectQueryChunkMember(dimTypeId);
			}
			
			// if there is no passed query chunk member, do an attempt to find it via the slicer query chunk
			if (qcm == null)
				qcm = findQueryChunkMemberInSlicerChunk(dimTypeId);

			// NOTE: the query chunk member from the slicer query chunk seems to be problematic in so much as looking it up again with the member calls
			// c.getSource() results in it not having an id, code, actual member value, etc. (all null or -1).  Because of this, the best I can do is to
			// take the query chunk member from the slicer query chunk and make the min
			String filteredMemberCode = null;
			// Filtering is only worked out when no linked member was found, because a linked code
			// takes priority anyway.
			if (linkedQueryMemberCode == null)
				filteredMemberCode = resolveFilteredMembers(dimTypeId, qcm);
			
			// Member code from lower linked query of this hierarchy type takes priority over the current query member code
			String required = ( linkedQueryMemberCode == null ? filteredMemberCode : linkedQueryMemberCode );

			// Alter the required query chunk if:
			// -- linkedQueryMemberCode switched the query chunk
			// -- filteredMemberCode switched the query chunk
			if ( required != null && qcm != null && qcm.memberCode != required )
			{
				qcm.memberCode = required;
				if (c == null)
					c = this.getCube();

				// need to call ensureQueryChunkConsistency after this to make sure that order remains consistent.
				if (c != null)
				{
					// qcm.member is replaced only when it was already set, so a query chunk member
					// that had no member object keeps only the new code.
					Member member = c.getHierarchyByDimensionType(dimTypeId).getMember(required);
					if (qcm.member != null && member != null)
					{
						qcm.member = member;
						qcm.member.Code = member.Code;
					}
				}

				// Note: save off the changed/ required member in some kind of hash table, so that when the visible member list is updated in the library
				// (which happens towards the end of a Refresh), we can make the list reflect what we put in the hash table.
				_dictMemberCodesToSyncByDimTypeIDs.Add(dimTypeId, required);
			}
			return ( qcm == null ? required : qcm.memberCode );
		}

		private String resolveFilteredMembers(int dimTypeId, QueryChunkMember qcm)
		{
			if (qcm == null)
				return null;
			
			String filteredMemberCode = null;
			Member[] filteredMembers = getFilteredSlicerMembers(dimTypeId, false);

			if (filteredMembers != null && filteredMembers.Length > 0)
			{
				// ToDictionary throws on duplicate member Ids.
				Dictionary<int, bool> filteredMembersDictionary = filteredMembers.ToDictionary(member => member.Id, member => true);

				Query query = getQuery();
				if (query != null)
				{
					Cube c = query.cube;
					if (c != null)
					{
						Hierarchy h = c.getHierarchyByDimensionType(dimTypeId);
						if (h != null)
							h.fetchMemberStrings(filteredMembersDictionary.Keys.ToArray());
					}
				}

				// NOTE: In some cases (think complex linked query setups), pushing down the linked query ends in a no-op
				// and therefore the member is not found in the filtered member list.  In that case, we should avoid doing
				// any substitutions and require (!) the user to fix the link query combination.
				List<string> memberCodes = new List<string>();
				for(int i = 0; i < filteredMembers.Length; i++)
					memberCodes.Add(filteredMembers[i].Code);
					
				// Only when the current code is among the hidden members is a replacement sought:
				// the first main-block member that is not hidden. If every member is hidden, the
				// result stays null and nothing is changed.
				if (memberCodes.Contains(qcm.memberCode))
				{
					// Get the main block display hierarchy and notice the members for that one.
					// get the "first member" not present in the filtered slicer members dictionary
					// If we find one, set this string.
					QueryHierarchy qh = query.getQueryHierarchy(dimTypeId);
					Hierarchy mainBlockDisplayHierarchy = qh.getMainBlockDisplayHierarchy(query.cube, query);
					if (mainBlockDisplayHierarchy == null)
						mainBlockDisplayHierarchy = qh.getDisplayHierarchies(query.cube, query)[0];
					if (mainBlockDisplayHierarchy != null)
					{
						Member[] mainBlockMembers = mainBlockDisplayHierarchy.getMembers(true, false);
						if (mainBlockMembers != null && mainBlockMembers.Length > 0)
						{
							for (int i = 0; i < mainBlockMembers.Length; i++)
							{
								if(!filteredMembersDictionary.ContainsKey(mainBlockMembers[i].Id))
								{
									filteredMemberCode = mainBlockMembers[i].Code;
									break;
								}
							}
						}
					}
				}
				else
				{
					// In this case, the filtered member list is not valid (which is okay, we are not performing all of the checks which the server would perform).
					filteredMemberCode = null;
				}
			}
						
			return filteredMemberCode;
		}

		/// <summary>
		/// The slicer display state is a single chain, one level per slicer hierarchy, following
		/// children[0] at each step; the level index matches the hierarchy ordinal. Returns null if
		/// the chain ends before the dimension type is reached.
		/// </summary>
		private QueryChunkMember findQueryChunkMemberInSlicerChunk(int dimTypeID)
		{
			Query q = getQuery();
			if (q == null)
				return null;
			
			if (q.slicerQueryChunk == null)
				return null;
			if (q.slicerQueryChunk.hierarchies == null || q.slicerQueryChunk.hierarchies.Length == 0)
				return null;
			if (q.slicerQueryChunk.displayState == null)
				return null;
			if (q.slicerQueryChunk.displayState.children == null || q.slicerQueryChunk.displayState.children.Length == 0)
				return null;
			
			QueryHierarchy[] qhs = q.slicerQueryChunk.hierarchies;
			QueryChunkMember result = q.slicerQueryChunk.displayState.children[0];
			for (int i=0; i<qhs.Length; i++)
			{
				if (result == null)
					break;
				if (qhs[i].getDimTypeId(q) == dimTypeID )
					return result;
				if (result.children != null && result.children.Length > 0)
					result = result.children[0];
				else
					result = null;
			}
			return null;
		}
		
		
		private void resetQueryChunks(QueryChunk[] qcs = null, bool ensureTreeAndMap = true)
		{
			Query query = getQuery();
			if(query == null)
				return;
			query.updateQueryChunks(qcs, ensureTreeAndMap);
		}
		
		public bool isCrossingVisible(Crossing crossing, Com.Garretra.Quasator.OfficeIntegration.Model.Constants.CrossingQueryMode cqm, bool removeEquivalents)
		{
			DataChunkCoordinate[] dccs = this.getDataChunkCoordinates(crossing, cqm, removeEquivalents);
			if (dccs == null || dccs.Length == 0)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Returns SuccessDidNotChangeDisplayState when the crossing is already visible and
		/// selectable, or when crossing or query is null.
		/// </summary>
		public NavigateToCrossingResult navigateToCrossing(Crossing crossing, Com.Garretra.Quasator.OfficeIntegration.Model.Constants.CrossingQueryMode cqm, bool removeEquivalents)
		{
			NavigateToCrossingResult result = NavigateToCrossingResult.SuccessDidNotChangeDisplayState;
			
			if (crossing == null)
				return result;

			if(!isCrossingVisible(crossing, cqm, removeEquivalents))
			{
				Query query = getQuery();
				if (query == null)
					return result;
				
				// navigate the query to the crossing, if it is not visible
				#region Slicer code
				if(query.hasSlicers)
				{
					TupleHM[] tuples = crossing.getTuples(query);
					
					if(tuples != null && tuples.Length > 0)
					{
						bool dirty = false;
						
						// KEY:   linked query tuple
						// VALUE: always set to "true", this lets me use a dictionary as a hashset.
						Dictionary<int, bool> hasSlicedTupleLinked = new Dictionary<int, bool>();
						
						// First check for navigation across linked queries down the list.
						if (query.hasLinkedQueryMembers())
						{
							foreach(TupleHM tuple in tuples)
							{
								int dimTypeId = tuple.hierarchy.dimensionTypeId;
								LinkedQueryReturnCode linkedQueryReturnCode;
								Query linkedQuery = query.getLinkedQuerySource(dimTypeId, out linkedQueryReturnCode);
								if (linkedQuery != null &&
									linkedQueryReturnCode == LinkedQueryReturnCode.LQRC_Ok &&
							        linkedQuery.hasSlicers)
								{
									Table linkedQueryTable = null;
									foreach(View v in book.views) {
										// Assignment, not break: when several views hold this same
										// query object, the last one in book.views is the one
										// whose slicer gets changed.
										if( v is Table && ((Table)v).getQuery() == linkedQuery )
											linkedQueryTable = (Table)v;
									}
									if (linkedQueryTable != null)
									{
										try
										{
											// The flag stays raised only for the ChangeSlicer
											// call; the finally block clears it even if the call
											// throws, so visibility rules are not left switched
											// off for later slicer changes.
											_preventVisibilityRulesAffectingSlicers = true;
											linkedQueryTable.ChangeSlicer(linkedQuery.slicerQueryChunk.getHierarchyIndex(dimTypeId, linkedQuery.cube, linkedQuery), tuple.member);
										}
										finally
										{
											_preventVisibilityRulesAffectingSlicers = false;
										}
										dirty = true;
										// Dimension types recorded here are skipped in the local
										// slicer pass below, so a tuple already pushed to a linked
										// table is not applied to this table's slicer too. Add
										// throws on a duplicate key, so two tuples of the same
										// dimension type that both reach this point would raise an
										// exception.
										hasSlicedTupleLinked.Add(dimTypeId, true);
									}		
								}
							}							
						}
									
						Dictionary<int, Member> ht = new Dictionary<int, Member>();
						foreach(TupleHM tuple in tuples)
						{
							int dimTypeId = tuple.hierarchy.dimensionTypeId;
							if (hasSlicedTupleLinked.ContainsKey(dimTypeId))
								continue;

							int index = query.slicerQueryChunk.getHierarchyIndex(dimTypeId, query.cube, query);
							// Only slicer positions whose current member differs by Id are
							// collected, so tuples that already match cause no change and no
							// refresh. getMember(index, 0) is dereferenced without a null check.
							if(index != -1 && query.slicerQueryChunk.getMember(index, 0).Id != tuple.member.Id)
								ht.Add(index, tuple.member);
						}
						if (ht.Count > 0)
						{
							var kvps = ht.ToList();
							try
							{
								_preventVisibilityRulesAffectingSlicers = true;
								// All changed slicer positions go through one ChangeSlicers call,
								// with keys and values taken from the same list so index i of both
								// arrays stays paired.
								ChangeSlicers(kvps.Select(kvp => kvp.Key).ToList().ToArray(), kvps.Select(kvp => kvp.Value).ToList().ToArray(), true);
							}
							finally
							{
								_preventVisibilityRulesAffectingSlicers = false;
							}
							dirty = true;
						}						
						
						// I would like to do this to prevent a large number of refreshes.
						if (dirty)
						{
							Global.DebugMessage("Calling ITableController::selectCrossing due to changed slicer members.", Global.DebugMessageLevel.Info);
							if(tableController.selectCrossing(crossing, cqm, removeEquivalents))
								return NavigateToCrossingResult.SuccessChangedDisplayState;
						}
					}
				}
				#endregion
				
				Global.DebugMessage("Calling Query::navigateToCrossing as crossing still not shown.", Global.DebugMessageLevel.Info);
				if(!query.navigateToCrossing(crossing))
					return NavigateToCrossingResult.FailureMemberNotSelectedForDisplay;
				result = NavigateToCrossingResult.SuccessChangedDisplayState;
				// The refresh must run before the final selectCrossing below, otherwise the newly
				// navigated members are not yet on screen to select.
				refresh(true, false);
			}
			
			if(!tableController.selectCrossing(crossing, cqm, removeEquivalents))
				return NavigateToCrossingResult.FailureMemberNotSelectedForDisplay;
			return result;
		}
		
		/// <summary>
		/// Each removed member's query chunk is added once to qcsAL, so the caller resets every
		/// affected chunk a single time.
		/// </summary>
		private void removeCalculatedMembersFromQuery(CalculatedMember[] cms, ArrayList qcsAL)
		{
			foreach(CalculatedMember cm in cms)
				removeCalculatedMemberFromQuery(cm, qcsAL);
		}
		
		private void removeCalculatedMemberFromQuery(CalculatedMember cm, ArrayList qcsAL)
		{
			if (cm == null)
				return;
			Query query = getQuery();
			if (query == null)
				return;
			QueryChunk qc = query.getQueryChunkContainingHierarchy(cm.getDimTypeId(query));
			if (qc != null)
			{
				if (!qcsAL.Contains( qc ))
					qcsAL.Add( qc );
			}
			_cmi.removeCalculatedMembers(new CalculatedMember[] { cm } );
		}

		private void addCalculatedMembersToQuery(CalculatedMember[] cms, ArrayList qcsAL)
		{
			foreach(CalculatedMember cm in cms)
				addCalculatedMemberToQuery(cm, qcsAL);
		}

		private void addCalculatedMemberToQuery(CalculatedMember cm, ArrayList qcsAL)
		{
			if (cm == null)
				return;
			Query query = getQuery();
			if (query == null)
				return;
			QueryChunk qc = query.getQueryChunkContainingHierarchy(cm.getDimTypeId(query));
			if (qc != null)
			{
				if (!qcsAL.Contains( qc ))
					qcsAL.Add( qc );
			}
			_cmi.addCalculatedMembers(new CalculatedMember[] { cm } );
		}

		public void calculatedMembersUpdated() 
		{
			if (book.inCalculatedMembersDialogOwner == null)
				Global.DebugMessage( ">>> Table.calculatedMembersUpdated() calling for a refresh in the non-CM dialog case.", Global.DebugMessageLevel.Info );
			
			// While the calculated members dialog is open, only its owning table reacts; other
			// tables ignore the update.
			if (book.inCalculatedMembersDialogOwner != null && book.inCalculatedMembersDialogOwner != this)
				return;
			
			Query query = getQuery();
			CalculatedMember[] cms = calculatedMembers;
			if (query == null)
				return;
			if (cms == null || cms.Length == 0)
				return;

			ArrayList qcsAL = new ArrayList();
			foreach (CalculatedMember cm in cms)
			{
				int dimTypeId = cm.getDimTypeId(query);
				QueryChunk qc = query.getQueryChunkContainingHierarchy(dimTypeId);
				if(qc != null)
				{
					if (!qcsAL.Contains(qc))
						qcsAL.Add(qc);
				}
			}
			// Only chunks that hold a hierarchy of some calculated member are rebuilt; no refresh
			// runs when none match.
			if (qcsAL.Count > 0)
			{
				resetQueryChunks((QueryChunk[])qcsAL.ToArray(typeof(QueryChunk)), true);
				refresh(true, false);
			}
		}
		
		/// <summary>
		/// Codes must be non-empty, have no leading or trailing space, must not clash with a server
		/// member if requested, and must not match a calculated member of the same dimension type,
		/// ignoring case.
		/// </summary>
		public bool isCalcluatedMemberCodeValid( String code, int dimTypeId, bool preventServerMemberCodes )
		{
			if (code == null || code.Length <= 0)
				return false;
			
			if (code.StartsWith(Constants.One_Space) || code.EndsWith(Constants.One_Space))
				return false;

			// Cannot be an existing server member.
			if(preventServerMemberCodes)
			{
				Hierarchy hier = getHierarchy(dimTypeId);
				if(hier != null && hier.getMember(code) != null) return false;
			}
			
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return true;
			
			Query query = getQuery();
			if (query == null)
				return true;
			foreach (CalculatedMember cm in calculatedMembers)
				if (cm.getDimTypeId(query) == dimTypeId && cm.code.ToUpper().CompareTo(code.ToUpper()) == 0)
					return false;
			return true;
		}
		
		public CalculatedMember createCalculatedMember()
		{
			CalculatedMember calculatedMember = new CalculatedMember();
			calculatedMember.setCalculatedMemberInterface(_cmi);
			calculatedMember.cubeCode = getQuery().cube.Code;
			return calculatedMember;
		}
		
		public void addCalculatedMember(CalculatedMember cm)
		{
			// A member that has the same dimension type and exact code as an existing one is
			// ignored silently.
			if(cm == null) return;
			
			if(calculatedMembers != null && calculatedMembers.Length > 0)
			{
				Query query = getQuery();
				if(query == null)
					return;
				foreach(CalculatedMember cal in calculatedMembers)
					if(cal.getDimTypeId(query) == cm.getDimTypeId(query) && cal.code.CompareTo(cm.code) == 0)
						return;
			}
			
			ArrayList qms;
			if(calculatedMembers == null || calculatedMembers.Length == 0)
				qms = new ArrayList();
			else
				qms = new ArrayList(calculatedMembers);
			qms.Add(cm);
			// The array is replaced before the query chunk is reset, so the reset sees the new
			// member.
			calculatedMembers = (CalculatedMember[])qms.ToArray(typeof(CalculatedMember));
			ArrayList qcs = new ArrayList();
			addCalculatedMemberToQuery(cm, qcs);
			resetQueryChunks((QueryChunk[])qcs.ToArray(typeof(QueryChunk)), true);
		}
		
		public void removeCalculatedMember(String code, int dimTypeId)
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return;
			
			ArrayList qms = new ArrayList();
			CalculatedMember found = null;
			Query query = getQuery();
			if (query == null)
				return;
			foreach (CalculatedMember cm in calculatedMembers)
			{
				if(cm.getDimTypeId(query) == dimTypeId && cm.code.CompareTo(code) == 0)
					found = cm;
				else
					qms.Add(cm);
			}
			
			if (found != null)
			{
				calculatedMembers = (CalculatedMember[])qms.ToArray(typeof(CalculatedMember));
				ArrayList qcs = new ArrayList();
				removeCalculatedMemberFromQuery(found, qcs);
				resetQueryChunks((QueryChunk[])qcs.ToArray(typeof(QueryChunk)), true);
			}
		}
		
		public void removeCalculatedMember(CalculatedMember cmRemove)
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return;
			
			ArrayList qms = new ArrayList();
			CalculatedMember found = null;
			foreach (CalculatedMember cm in calculatedMembers)
			{
				// Compared by reference, so a copy with equal code is not removed.
				if ( cm == cmRemove )
					found = cm;
				else
					qms.Add( cm );				
			}
			
			if (found != null)
			{
				calculatedMembers = (CalculatedMember[])qms.ToArray(typeof(CalculatedMember));
				ArrayList qcs = new ArrayList();
				removeCalculatedMemberFromQuery(found, qcs);
				resetQueryChunks((QueryChunk[])qcs.ToArray(typeof(QueryChunk)), true);
			}
		}
						
		public void removeCalculatedMembers( int dimTypeId ) 
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return;
			
			ArrayList qms = new ArrayList();
			ArrayList toRemove = new ArrayList();
			Query query = getQuery();
			if (query == null)
				return;
			foreach (CalculatedMember cm in calculatedMembers)
			{
				if(cm.getDimTypeId(query) == dimTypeId)
					toRemove.Add(cm);
				else
					qms.Add(cm);
			}
			
			if (toRemove.Count > 0)
			{
				calculatedMembers = (CalculatedMember[])qms.ToArray(typeof(CalculatedMember));
				ArrayList qcs = new ArrayList();
				removeCalculatedMembersFromQuery((CalculatedMember[])toRemove.ToArray(typeof(CalculatedMember)), qcs);
				resetQueryChunks((QueryChunk[])qcs.ToArray(typeof(QueryChunk)), true);
			}
		}
		
		public bool hasCalculatedMembers()
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return false;
			return true;
		}
		
		public bool hasCalculatedMembers(int dimTypeId)
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return false;
			
			Query query = getQuery();
			if (query == null)
				return false;
			foreach (CalculatedMember cm in calculatedMembers)
				if (cm.getDimTypeId(query) == dimTypeId)
					return true;
			return false;
		}
		
		public CalculatedMember getCalculatedMember(String code, int dimTypeId)
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return null;
			
			Query query = getQuery();
			if (query == null)
				return null;
			foreach (CalculatedMember cm in calculatedMembers)
				if (cm.getDimTypeId(query) == dimTypeId && cm.code.CompareTo(code) == 0)
					return cm;
			return null;
		}

		public CalculatedMember getCalculatedMember(String code, String dimTypeCode)
		{
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return null;

			Query query = getQuery();
			if (query == null)
				return null;
			foreach (CalculatedMember cm in calculatedMembers)
				if (cm.dimTypeCode.CompareTo(dimTypeCode) == 0 && cm.code.CompareTo(code) == 0)
					return cm;
			return null;
		}

		public CalculatedMember[] getCalculatedMembers()
		{
			// Returns null, not an empty array, when there are none.
			if (calculatedMembers == null || calculatedMembers.Length == 0)
				return null;
			
			return calculatedMembers;
		}

	}
}
