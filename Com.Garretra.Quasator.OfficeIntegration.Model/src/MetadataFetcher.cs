/*
 * Loads member metadata for one dimension type and hierarchy of a cube from the ODCS service on
 * demand, merging it into one growing DimHierDetails whose parallel arrays are indexed by a
 * member-id-to-slot map. The public fetch methods get related ids from getMemberRelations, which
 * answers from stored parent ids when relation flags show the set is complete, and otherwise from
 * a one-shot cache or the server. They then pass the ids to fetchMembersEx, which requests only
 * the option bits each member still lacks. Per-option counts compared with the hierarchy size let
 * isAllFetched skip work. Static batch methods seed the per-instance caches for several dimensions
 * with combined server calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Each instance is tied to the cube id, dimension type id, hierarchy id, role and as-of value
	/// passed to the constructor. Every request it builds carries them, and getMemberRelations
	/// returns an empty result for a request whose cube or dimension type differs.
	/// </summary>
	public class MetadataFetcher
	{
		/// <summary>
		/// The two optional cache dictionaries are kept by reference, so responses this instance
		/// consumes are also removed from the caller's dictionaries. Passing null replaces the
		/// field initializers' empty dictionaries with null, and getCachedResponse then reports a
		/// miss for every lookup, which sends those calls to the server. Construction itself makes
		/// the hierarchy-info, member-count and initial fetch calls through initialize.
		/// </summary>
		public MetadataFetcher( ServerProviderInterface serverProviderInterface
								, int cubeId
								, int dimensionTypeRole
								, int dimensionTypeId
								, int hierarchyId
								, long asof
								, Dictionary<VCubeDetailRequest[], VCubeResponse[]> getVCubeDetailsCache = null
								, Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]> getMemberRelationsCache = null
							  )
		{
			// Cleared here and by getDHDs. Only fetchMembersEx sets it, when merged parent,
			// child-ordinal or leaf data added members or changed stored values.
			_refreshRelationships = false;
			_serverProviderInterface = serverProviderInterface;
			_cubeId = cubeId;
			_dimensionTypeRole = dimensionTypeRole;
			_dimensionTypeId = dimensionTypeId;
			_hierarchyId = hierarchyId;
			_asof = asof;
			_getVCubeDetailsCache = getVCubeDetailsCache;
			_getMemberRelationsCache = getMemberRelationsCache;

			// The member arrays start empty rather than null because fetchMembersEx reads their
			// Length to place new members and copies them into larger arrays when a response
			// brings unseen ids.
			_fetchedDHD = new DimHierDetails();
			_fetchedDHD.childOrdinals = new int[0];
			_fetchedDHD.debits = new int[0];
			_fetchedDHD.isLeaf = new bool[0];
			_fetchedDHD.mbrCodes = new string[0];
			_fetchedDHD.mbrDescs = new string[0];
			_fetchedDHD.mbrIds = new int[0];
			_fetchedDHD.mbrNames = new string[0];
			_fetchedDHD.parentMbrIds = new int[0];
			_fetchedDHD.statAcctMbrIds = new int[0];
			_fetchedDHD.userReadableMbrIds = new int[0];
			_fetchedDHD.ignoreBalanceTypeMemIds = new int[0];
			// Maps a member id to its slot in the parallel arrays of _fetchedDHD. A slot never
			// moves once it is given, and this map's Count is what numFetched reports.
			_fetchedDHDIndexByMemberID = new Dictionary<int, int>();

			// Null means the property list has not been loaded yet. getMemberProperties fills it
			// and registers one MemberPropertyValues table per property id in the dictionary
			// below.
			_memberProperties = null;
			_dictMemberPropertyValuesByPropertyId = new Dictionary<int, MemberPropertyValues>();

			// Makes server calls, or consumes seeded cache entries, before the constructor
			// returns. Exceptions from the hierarchy-info and relation service calls on this path
			// are not caught, so they leave the constructor.
			initialize();
		}

		/// <summary>
		/// Counts members that own a slot, whatever options were fetched for them. A member fetched
		/// only for its code counts the same as one fetched with every option.
		/// </summary>
		public int numFetched
		{
			get { return _fetchedDHDIndexByMemberID.Count; }
		}

		/// <summary>
		/// Read this after fetches. When it is true, call getDHDs, which hands back the updated
		/// details and clears the flag.
		/// </summary>
		public bool refreshRelationships
		{
			get { return _refreshRelationships; }
		}

		/// <summary>
		/// Asks the server provider on every access instead of keeping the interface, so each
		/// remote call uses whatever getMetaData returns at that moment.
		/// </summary>
		private ODCSWebServiceInterface _odcsWebServiceInterface
		{
			get { return _serverProviderInterface.getMetaData(); }
		}

		/// <summary>
		/// Returns true when either progressive threshold is a real limit, meaning positive and
		/// below int.MaxValue, so the member count must be known before choosing what to fetch up
		/// front. With the current static values the relationships threshold is int.MaxValue, but
		/// the code-name-description threshold is 30000. The inner test therefore does not return
		/// false, and the method returns true.
		/// </summary>
		private static bool initialMetadataFetchOptionsNeedsCount()
		{
			if(_fetchRelationshipsProgressivelyThreshold <= 0 || _fetchRelationshipsProgressivelyThreshold == int.MaxValue)
			{
				if(_fetchCodeNameDescriptionProgressivelyThreshold <= 0 || _fetchCodeNameDescriptionProgressivelyThreshold == int.MaxValue)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Turns the thresholds into the option bits fetched at construction. When no count is
		/// needed, a threshold of int.MaxValue means always fetch and a non-positive one means
		/// never fetch. Otherwise each group is fetched when the count is at or below its
		/// threshold. With the current values, a count of 12000 gives Relationships plus
		/// CodeNameDesc (2 | 100 = 102), 50000 gives only Relationships (2), and an unknown count
		/// of -1 gives None.
		/// </summary>
		private static int getInitialMetadataFetchOptions(int hierarchyMemberCount = -1) 
		{
			int initialMetadataFetchOptions = MetadataFetchOptions_None;

			if(!initialMetadataFetchOptionsNeedsCount())
			{
				// In this branch each threshold is either int.MaxValue or non-positive, so no
				// count is consulted.
				if(_fetchRelationshipsProgressivelyThreshold == int.MaxValue)
					initialMetadataFetchOptions |= MetadataFetchOptions_Relationships;

				if(_fetchCodeNameDescriptionProgressivelyThreshold == int.MaxValue)
					initialMetadataFetchOptions |= MetadataFetchOptions_CodeNameDesc;

				return initialMetadataFetchOptions;
			}

			// We need the count, so if the count is not yet determined, wait until the count is known before doing fetching to prevent unneeded two-un-needed calls:
			if(hierarchyMemberCount == -1)
				return MetadataFetchOptions_None;

			// The thresholds are long and the count is an int, so a threshold of int.MaxValue
			// admits any count.
			if(hierarchyMemberCount <= _fetchRelationshipsProgressivelyThreshold)
				initialMetadataFetchOptions |= MetadataFetchOptions_Relationships;

			if(hierarchyMemberCount <= _fetchCodeNameDescriptionProgressivelyThreshold)
				initialMetadataFetchOptions |= MetadataFetchOptions_CodeNameDesc;

			return initialMetadataFetchOptions;
		}

		/// <summary>
		/// The order matters: header data first, then the count (only when a threshold needs it),
		/// then the option bits derived from that count, then one fetch of the whole hierarchy for
		/// those bits. _hierarchyMemberCount stays -1 when the count is skipped or the count
		/// request gets no response.
		/// </summary>
		private void initialize()
		{
			// Always fetch basic hierarchy information:
			fetchHierarchyInfo();

			// Go ahead and fetch the count as most hierarchies are small:
			if(initialMetadataFetchOptionsNeedsCount())
				_hierarchyMemberCount = getHierarchyMemberCount();

			// Based on the nember count, do initial fetching of optional pieces of metadata:
			int initialMetadataFetchOptions = getInitialMetadataFetchOptions(_hierarchyMemberCount);
			// With no bits chosen, nothing more is loaded now. The getters and fetch methods load
			// members lazily later.
			if(initialMetadataFetchOptions == MetadataFetchOptions_None)
				return;

			// Fetches every descendant of the root id 0, so the chosen bits end up loaded for the
			// whole hierarchy, unless the relation or details call returns nothing.
			fetchAll(initialMetadataFetchOptions);

			// OK, well we count after, this means we did not need the count to initially fetch relationships and code-name-description.
			// We could've not gone ahead and fetched that stuff and then would be "properly delayed" as we would have waited to get a hierarchy member count.
			// But we didn't, so our final fetched count is the entire hierarchy member count in all cases.  Go ahead and get that informaiton here.
			if(_hierarchyMemberCount == -1)
			{
				// we didn't need it, but we better figure out the count now we know something about metadataFetch options...
				_hierarchyMemberCount = getHierarchyMemberCount();

				// Reached only when the count was not needed first. When the fetched bits included
				// Relationships, fetchDescendents has flagged the root with AllDescendents under
				// that option. The count request is then answered by getMemberRelations from the
				// parent ids already in _fetchedDHD, not by the server.
				Global.DebugMessage("initialize: Delayed getting hierarchy member count, determined it is " + _hierarchyMemberCount + " from actual fetched information."
					, Global.DebugMessageLevel.Dev
				);
			}
		}

		/// <summary>
		/// The returned array is new, but its single element is the live _fetchedDHD object. Later
		/// fetches keep mutating that object and replace its arrays when they grow.
		/// </summary>
		public DimHierDetails[] getDHDs()
		{
			_refreshRelationships = false;

			return new DimHierDetails[] { _fetchedDHD };
		}

		/// <summary>
		/// Returns the same live object as getDHDs, but leaves the refresh flag untouched.
		/// </summary>
		public DimHierDetails getFetchedDimHierDetails()
		{
			return _fetchedDHD;
		}

		/// <summary>
		/// dfltMbrId is written only by fetchHierarchyInfo. When that call got no usable response,
		/// this returns the value left by the DimHierDetails constructor.
		/// </summary>
		public int getReadDefaultMemberId()
		{
			if(_fetchedDHD == null)
				return 0;

			return _fetchedDHD.dfltMbrId;
		}

		/// <summary>
		/// Equivalent to fetchDescendents on the root id 0, which getMemberRelations and the local
		/// tree walks treat as the parent of the top-level members.
		/// </summary>
		public void fetchAll(int metadataFetchOptions)
		{
			fetchDescendents(0, metadataFetchOptions);
		}

		/// <summary>
		/// Every relation-based fetch follows the same order. It skips when the bits are loaded for
		/// the whole hierarchy or the relation is already flagged for mid, then gets the related
		/// ids and flags mid. Finally it loads details for the ids and flags them with the
		/// relations the fetched set also covers for them.
		/// </summary>
		public void fetchDescendents(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			// getFetchedRelationsState has already intersected the flags of every requested
			// option, so a member done for Code but not for Name does not pass when both are
			// requested.
			if((fetchedRelationsState & FetchedRelations_AllDescendents) == FetchedRelations_AllDescendents)
				return;

			int[] childrenIDs = getDescendents(mid, MemberRelationsRequestDepthConstants.MRReqDepth_AllDescendents);
			// mid is flagged before the empty check so that a leaf's empty answer is remembered
			// and not requested again. AllDescendents implies the narrower children, grandchildren
			// and leaf sets, so those flags are set with it.
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_AllDescendents | FetchedRelations_Children | FetchedRelations_ChildrenAndGrandChildren | FetchedRelations_LeafDescendents);

			if(childrenIDs == null || childrenIDs.Length == 0)
				return;
			else
				fetchMembersEx(childrenIDs, metadataFetchOptions);
			
			// Each returned descendant gets these flags because all of its own descendants and all
			// of its siblings are inside the fetched set. Its siblings are the other children of
			// its parent, which is mid or another descendant.
			int newFetchedRelationsState = FetchedRelations_AllDescendents | FetchedRelations_Children | FetchedRelations_ChildrenAndGrandChildren | FetchedRelations_LeafDescendents | FetchedRelations_Siblings;
			// From the root, every member's ancestors and the children of those ancestors are also
			// in the fetched set, so the ancestor flags can be added.
			if(mid == 0)
				newFetchedRelationsState |= FetchedRelations_AllAncestors | FetchedRelations_AncestorCaterpillar;

			updateFetchedRelationsState(childrenIDs, metadataFetchOptions, newFetchedRelationsState);
		}

		/// <summary>
		/// Loads only the leaves below mid. mid gets just the LeafDescendents flag because its
		/// inner members were not loaded.
		/// </summary>
		public void fetchLeafDescendents(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_LeafDescendents) == FetchedRelations_LeafDescendents)
				return;

			int[] leafDescendentIDs = getLeafDescendents(mid, MemberRelationsRequestDepthConstants.MRReqDepth_AllDescendents);
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_LeafDescendents);

			if(leafDescendentIDs == null || leafDescendentIDs.Length == 0)
			{
				return;
			}
			else
			{
				fetchMembersEx(leafDescendentIDs, metadataFetchOptions);
			}
			// A leaf has no descendants, so each returned leaf can be flagged complete for every
			// descendant relation.
			updateFetchedRelationsState(leafDescendentIDs, metadataFetchOptions, FetchedRelations_AllDescendents | FetchedRelations_Children | FetchedRelations_ChildrenAndGrandChildren | FetchedRelations_LeafDescendents);
		}

		/// <summary>
		/// The caterpillar from getMemberRelations is every member whose parent is an ancestor of
		/// mid, with 0 standing for the top. It therefore contains mid's ancestors, their siblings,
		/// mid itself and mid's siblings.
		/// </summary>
		public void fetchAncestorCaterpillar(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);
			if((fetchedRelationsState & FetchedRelations_AncestorCaterpillar) == FetchedRelations_AncestorCaterpillar)
				return;

			int[] ancestorCaterpillar = getAncestorCaterpillar(mid);
			// Knowing that set gives mid its parent, all of its ancestors and its siblings, so
			// those flags are set together with AncestorCaterpillar.
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_Parent | FetchedRelations_AllAncestors | FetchedRelations_AncestorCaterpillar | FetchedRelations_Siblings);
			
			if(ancestorCaterpillar == null || ancestorCaterpillar.Length == 0)
				return;
			else
				fetchMembersEx(ancestorCaterpillar, metadataFetchOptions);

			// The same flags hold for every caterpillar member. Its ancestors are a subset of
			// mid's ancestors, and its siblings are children of one of those ancestors. Everything
			// in its own caterpillar is in this set too.
			updateFetchedRelationsState(ancestorCaterpillar, metadataFetchOptions, FetchedRelations_Parent | FetchedRelations_AllAncestors | FetchedRelations_AncestorCaterpillar | FetchedRelations_Siblings);
		}

		public void fetchTopLevelMembers(int metadataFetchOptions)
		{
			fetchChildren(0, metadataFetchOptions);
		}

		/// <summary>
		/// Loads only the direct parent. parentChain[0] is taken as the parent; in the locally
		/// built chain, ancestors are appended from the parent upwards.
		/// </summary>
		public void fetchParent(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_Parent) == FetchedRelations_Parent)
				return;

			int[] parentChain = getParentChain(mid);

			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_Parent);
			
			if(parentChain == null || parentChain.Length == 0)
				return;

			int parentId = parentChain[0];

			fetchMembersEx(new[] { parentId }, metadataFetchOptions);

			// OR-ing FetchedRelations_None claims no relations for the parent. It only creates
			// zero entries for the parent in the option dictionaries.
			updateFetchedRelationsState(new[] { parentId }, metadataFetchOptions, FetchedRelations_None);
		}

		public void fetchAncestors(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_AllAncestors) == FetchedRelations_AllAncestors)
				return;

			// The chain is requested up to root id 0, which getMemberRelations sets for
			// ParentChain requests.
			int[] parentChain = getParentChain(mid);
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_AllAncestors | FetchedRelations_Parent);
			
			if(parentChain == null || parentChain.Length == 0)
				return;
			else
				fetchMembersEx(parentChain, metadataFetchOptions);

			// Every ancestor's own ancestors lie further up the same chain, so each gets
			// AllAncestors and Parent.
			updateFetchedRelationsState(parentChain, metadataFetchOptions, FetchedRelations_Parent | FetchedRelations_AllAncestors);
		}

		/// <summary>
		/// Loads two levels below mid with one relation request, then separates children from
		/// grandchildren so each group gets the right flags.
		/// </summary>
		public void fetchChildrenAndGrandchildren(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_ChildrenAndGrandChildren) == FetchedRelations_ChildrenAndGrandChildren)
				return;

			int[] childrenAndGrandchildrenIDs = getChildrenAndGrandchildren(mid);
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_ChildrenAndGrandChildren | FetchedRelations_Children);
			
			if(childrenAndGrandchildrenIDs == null || childrenAndGrandchildrenIDs.Length == 0)
			{
				return;
			}
			else
			{
				fetchMembersEx(childrenAndGrandchildrenIDs, metadataFetchOptions);
				// Every returned member's siblings are in the set. A child's siblings are the
				// other children, and a grandchild's siblings are the other children of the same
				// child.
				updateFetchedRelationsState(childrenAndGrandchildrenIDs, metadataFetchOptions, FetchedRelations_Siblings);
			}

			// When the options include Relationships, the Children flag just set on mid lets
			// getMemberRelations answer this from _fetchedDHD without a server call. With other
			// options this is a second relation request.
			int[] childrenIDs = getChildren(mid);
			if(childrenIDs == null || childrenIDs.Length == 0)
				return;
			// A child's own children are the grandchildren already loaded, so each child is
			// flagged Children.
			updateFetchedRelationsState(childrenIDs, metadataFetchOptions, FetchedRelations_Children);

			// Grandchildren are counted by subtraction: 10 returned ids with 3 children leave 7
			// grandchildren.
			int numGrandChildren = childrenAndGrandchildrenIDs.Length - childrenIDs.Length;
			if(numGrandChildren <= 0)
				return;

			// The children go into a lookup so the scan below keeps, in the order returned, only
			// the ids that are not children.
			Dictionary<int, bool> dictChildrenIDs = new Dictionary<int, bool>(childrenIDs.Length);
			for(int i = 0; i < childrenIDs.Length; i++)
				dictChildrenIDs.Add(childrenIDs[i], true);

			int[] grandChildrenIDs = new int[numGrandChildren];
			int grandChildrenIndex = 0;
			for(int i = 0; i < childrenAndGrandchildrenIDs.Length; i++)
			{
				if(!dictChildrenIDs.ContainsKey(childrenAndGrandchildrenIDs[i]))
				{
					grandChildrenIDs[grandChildrenIndex] = childrenAndGrandchildrenIDs[i];
					grandChildrenIndex++;
				}
			}
			// Each grandchild's parent is one of the loaded children, so only the Parent flag is
			// justified.
			updateFetchedRelationsState(grandChildrenIDs, metadataFetchOptions, FetchedRelations_Parent);
		}

		/// <summary>
		/// This is also how fetchTopLevelMembers works, passing root id 0. The children of 0 are
		/// the members whose stored parent is 0.
		/// </summary>
		public void fetchChildren(int mid, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_Children) == FetchedRelations_Children)
				return;

			int[] childrenIDs = getChildren(mid);
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_Children);
			
			if(childrenIDs == null || childrenIDs.Length == 0)
			{
				return;
			}
			else
			{
				fetchMembersEx(childrenIDs, metadataFetchOptions);
				// Each child's siblings are the other children just loaded.
				updateFetchedRelationsState(childrenIDs, metadataFetchOptions, FetchedRelations_Siblings);
			}
		}
		
		public void fetchSiblingsAndMember(int mid, int metadataFetchOptions)
		{
			fetchSiblings(mid, metadataFetchOptions, true);
		}

		public void fetchSiblings(int mid, int metadataFetchOptions)
		{
			fetchSiblings(mid, metadataFetchOptions, false);
		}

		/// <summary>
		/// Shared by fetchSiblings and fetchSiblingsAndMember. getSiblings filters mid out of the
		/// sibling list, so mid must be added explicitly when its own data is wanted.
		/// </summary>
		private void fetchSiblings(int mid, int metadataFetchOptions, bool includeRequestingMember)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			int fetchedRelationsState = getFetchedRelationsState(mid, metadataFetchOptions);

			if((fetchedRelationsState & FetchedRelations_Siblings) == FetchedRelations_Siblings)
				return;

			int[] siblingIDs = getSiblings(mid);
			updateFetchedRelationsState(new[] { mid }, metadataFetchOptions, FetchedRelations_Siblings);
			
			if(siblingIDs == null || siblingIDs.Length == 0)
			{
				// A member without siblings still gets its own data loaded through fetchMember,
				// which repeats the all-fetched check.
				if(includeRequestingMember)
					fetchMember(mid, metadataFetchOptions);
				return;
			}

			if(includeRequestingMember)
			{
				// we also need the member requested, but also the rest of the sibling member data...
				List<int> requestIDs = new List<int>(siblingIDs.Length + 1);
				requestIDs.AddRange(siblingIDs);
				requestIDs.Add(mid); // we need to get the requested member information too...

				// mid goes last in the same details request, so one getVCubeDetails call covers
				// both the member and its siblings.
				fetchMembersEx(requestIDs.ToArray(), metadataFetchOptions);
			}
			else
			{
				fetchMembersEx(siblingIDs, metadataFetchOptions);
			}
			
			// The siblings share mid's parent, so each has the others and mid as siblings, and all
			// of them are now loaded.
			updateFetchedRelationsState(siblingIDs, metadataFetchOptions, FetchedRelations_Siblings);
		}

		/// <summary>
		/// Loads details only. No relation flags change, so later relation fetches for this member
		/// still query relations.
		/// </summary>
		public void fetchMember(int mid, int metadataFetchOptions)
		{
			fetchMembers(new[] { mid }, metadataFetchOptions);
		}

		public void fetchMembers(int[] mids, int metadataFetchOptions)
		{
			if(isAllFetched(metadataFetchOptions))
				return;

			fetchMembersEx(mids, metadataFetchOptions);
		}

		public void fetchMember(string mcode, int metadataFetchOptions)
		{
			fetchMembers(new[] { mcode }, metadataFetchOptions);
		}

		/// <summary>
		/// Codes are first resolved to ids through getMemberIds. Only codes whose id already owns a
		/// slot in _fetchedDHD have their details fetched here; newly resolved ids just get a
		/// code-to-id mapping.
		/// </summary>
		public void fetchMembers(string[] mcodes, int metadataFetchOptions)
		{
			metadataFetchOptions |= MetadataFetchOptions_Code; // every time we fetch somthing by code we now need to be able to answer more code questions for it by ID later (not thrash on the server like we used to)...

			if(isAllFetched(metadataFetchOptions))
				return;

			if(mcodes == null || mcodes.Length == 0)
				return;

			List<string> nonHierarchyMemberCodes;
			List<int> mids = getMemberIds(mcodes, out nonHierarchyMemberCodes);

			if(mids == null || mids.Count <= 0)
				return;

			// Logged only when bits beyond Code were requested. For a Code-only request, the
			// mapping recorded by getMemberIds already answers getMemberIDfromCode.
			if(nonHierarchyMemberCodes != null && nonHierarchyMemberCodes.Count > 0 && metadataFetchOptions != MetadataFetchOptions_Code)
			{
				String strNonHierarchyMemberCodes = "";
				foreach(String nonHierarchyMemberCode in nonHierarchyMemberCodes)
					strNonHierarchyMemberCodes += nonHierarchyMemberCode + ", ";
				
				Global.DebugMessage("The following member codes were not confirmed as hierarchy members and the fetch of metadata fetch options " + metadataFetchOptions + " was not performed: " + strNonHierarchyMemberCodes
					, Global.DebugMessageLevel.Info
				);
			}

			if(mids.Count > 0)
				fetchMembersEx(mids.ToArray(), metadataFetchOptions);
		}

		/// <summary>
		/// Working set for resolving a batch of codes. memberIds and alreadyFailed run parallel to
		/// the requested codes. missingIndices and unfetchedMemberCodes list, in the same order,
		/// the codes that still need a server answer and where each answer belongs.
		/// </summary>
		private class UnfetchedMemberInformation
		{
			public int[] 			memberIds;
			public bool[] 			alreadyFailed;
			public List < int > 	missingIndices;
			public List < string > 	unfetchedMemberCodes;

			public UnfetchedMemberInformation( int[] 		memberIds
											 , bool[] 		alreadyFailed
											 , List < int > missingIndices
											 , List < string> unfetchedMemberCodes
						) {
				this.memberIds 				= memberIds;
				this.alreadyFailed 			= alreadyFailed;
				this.missingIndices			= missingIndices;
				this.unfetchedMemberCodes 	= unfetchedMemberCodes;
			}
			/// <summary>
			/// The server returns one id per unfetched code in request order, and each id is
			/// written back at its code's position. Example: codes [A, B, C] with A already mapped
			/// to 7 give missingIndices [1, 2]; a server answer of [12, 0] turns memberIds into [7,
			/// 12, 0]. Returns false when the answer is empty, leaving memberIds untouched.
			/// </summary>
			public Boolean patchInNewlyFetchedMemberIds( String memberIdsString ) {
				if(memberIdsString == null || memberIdsString.Length <= 0)
					return false;

				int[] partialMemberIDs = CommonUtils.uncompressStringToIntArray(memberIdsString);
				if(partialMemberIDs == null || partialMemberIDs.Length == 0)
					return false;

				for(int i=0; i<partialMemberIDs.Length; ++i)
					memberIds[missingIndices[i]] = partialMemberIDs[i];

				return true;
			}
		}
		/// <summary>
		/// Codes are matched upper-cased, so lookups ignore letter case. A code seen before
		/// resolves from the mapping, a code that failed before resolves to 0 without a server
		/// call, and only the rest are queued. The queued codes keep their original case for the
		/// server request. Null or empty mcodes give null.
		/// </summary>
		private UnfetchedMemberInformation getUnfetchedMemberInformation( String[] mcodes ) {
			if(mcodes == null || mcodes.Length == 0)
				return null;
			// Mappings from ALL REQUESTED CODES
			int numMcodes = mcodes.Length;
			int[] memberIds = new int[numMcodes];
			bool[] alreadyFailed = new bool[numMcodes];
			// Indices/details about remaining unfetched AMONG REQUESTED CODES
			List<int> missingIndices = new List<int>(numMcodes);
			List<string> unfetchedMemberCodes = new List<string>(numMcodes);

			for(int i=0; i<numMcodes; ++i)
			{
				string mcodeUpper = mcodes[i].ToUpper();
				if(!_dictMemberIDbyCode.TryGetValue(mcodeUpper, out memberIds[i]))
				{
					if(_dictFailedServerFetchbyMemberCode.ContainsKey(mcodeUpper))
					{
						memberIds[i] = 0; // definitely this hierarchy mapping doesn't resolve...the answer is definitely zero (albeit, by association)...
						alreadyFailed[i] = true;
						continue;
					}

					unfetchedMemberCodes.Add(mcodes[i]);
					missingIndices.Add(i);
				}
			}

			return new UnfetchedMemberInformation( memberIds
												 , alreadyFailed
												 , missingIndices
												 , unfetchedMemberCodes
						);
		}
		/// <summary>
		/// Resolves codes to ids, going to the server only for codes that are neither mapped nor
		/// failed. Returns the ids that already own a slot in _fetchedDHD. Codes whose id is known
		/// but not yet loaded are reported through nonHierarchyMemberCodes. Returns null when
		/// nothing was requested or the server lookup gave no answer.
		/// </summary>
		private List<int> getMemberIds( String[] mcodes
									  , out List<String> nonHierarchyMemberCodes
					) {
			nonHierarchyMemberCodes = null;
			if(mcodes == null || mcodes.Length == 0)
				return null;

			UnfetchedMemberInformation mcui = getUnfetchedMemberInformation(mcodes);
			if(mcui == null)
				return null;

			List<string> unfetchedMemberCodes = mcui.unfetchedMemberCodes;
			if(unfetchedMemberCodes.Count > 0)
			{
				// only go to the server if necessary [since getMemberIds always returns cached results
				// when you provide the exact request exectued the first time]
				String memberIds = getCachedMemberIdsResponse(unfetchedMemberCodes.ToArray());
				if(memberIds == null)
				{
					Global.DebugMessage("Going remote for getMemberIds (in fetchMembers) -- fetching " + unfetchedMemberCodes.Count + " of " + mcodes.Length + " total requested member IDs."
						, Global.DebugMessageLevel.Info
					);
					// Counted for the report built by performDiagnostics.
					_numCallsToGetMemberIds++;

					MemberIdRequest memberIdRequest = new MemberIdRequest();
					memberIdRequest.dimensionTypeId = _dimensionTypeId;
					memberIdRequest.memberCodes = unfetchedMemberCodes.ToArray();

					getMemberIdsRequest request = new getMemberIdsRequest();
					request.vcubeId = _cubeId;
					request.memberIdRequestList = new[] { memberIdRequest };

					// Not cached, ask the server for it...
					String[] compressedResult = _odcsWebServiceInterface.getMemberIds(request);

					// An empty answer returns null without marking any code as failed, so the same
					// codes are requested again next time.
					if(compressedResult == null || compressedResult.Length == 0)
						return null;

					// One MemberIdRequest was sent, so its answer is the first element.
					memberIds = compressedResult[0];
				}

				if(!mcui.patchInNewlyFetchedMemberIds(memberIds))
					return null;
			}

			// First pass: ids still 0 after the server answer are recorded as failed codes so they
			// are not sent again. Codes that failed earlier are already in that dictionary and are
			// skipped.
			int[] allMemberIds			 = mcui.memberIds;
			bool[] alreadyFailed		 = mcui.alreadyFailed;

			List<int> aggregateMids = new List<int>(allMemberIds.Length);
			for(int i=0; i<allMemberIds.Length; ++i)
			{
				if(allMemberIds[i] == 0)
				{
					if(!alreadyFailed[i])
					{
						String mcodeUpper = mcodes[i].ToUpper();
						// The same code can appear twice in one request. Its second zero finds the
						// key just added and only logs.
						if(_dictFailedServerFetchbyMemberCode.ContainsKey(mcodeUpper))
							Global.DebugMessage("Already added key " + mcodeUpper + " to our failed server fetch dictionary, skipping."
								, Global.DebugMessageLevel.Dev
							);
						else
							_dictFailedServerFetchbyMemberCode.Add(mcodeUpper, true);
					}
					continue;
				}

				aggregateMids.Add(allMemberIds[i]);
			}

			List<int> mids = new List<int>(aggregateMids.Count);
			nonHierarchyMemberCodes = new List<string>(aggregateMids.Count);

			// Second pass: an id without a slot gets its code mapping stored for
			// getMemberIDfromCode and is reported as a non-hierarchy code instead of being
			// returned. Only ids already loaded go back for detail fetching.
			for(int i=0; i<allMemberIds.Length; ++i)
			{
				int memberId = allMemberIds[i];
				if(memberId == 0)
					continue;

				if(!_fetchedDHDIndexByMemberID.ContainsKey(memberId))
				{
					String mcodeUpper = mcodes[i].ToUpper();
					if(!_dictMemberIDbyCode.ContainsKey(mcodeUpper))
						_dictMemberIDbyCode.Add(mcodeUpper, memberId);

					nonHierarchyMemberCodes.Add(mcodes[i]);
					continue;
				}

				mids.Add(memberId);
			}
			return mids;
		}

		/// <summary>
		/// code must not be null, since it is upper-cased before the lookup. On a miss, a Code-only
		/// fetchMembers call resolves the code through getMemberIds, which stores the mapping.
		/// Returns 0 when, for example, the server resolves the code to 0 or gives no answer.
		/// </summary>
		public int getMemberIDfromCode(string code)
		{
			int mid;
			if(_dictMemberIDbyCode.TryGetValue(code.ToUpper(), out mid))
				return mid;

			fetchMembers(new[] { code }, MetadataFetchOptions_None);

			if(_dictMemberIDbyCode.TryGetValue(code.ToUpper(), out mid))
				return mid;

			return 0;
		}

		/// <summary>
		/// Checks only the code-to-id mapping, ignoring letter case. No server call is made.
		/// </summary>
		public bool hasFetchedMemberId(string code)
		{
			if(code == null || code.Length <= 0)
				return false;

			return _dictMemberIDbyCode.ContainsKey(code.ToUpper());
		}

		/// <summary>
		/// getString returns the code only when the Code bit is recorded for mid, mid owns a slot,
		/// and the stored code is not null. Otherwise the member is loaded together with its
		/// siblings and the lookup is repeated. Null means the code is still unavailable.
		/// </summary>
		public string getMemberCode(int mid)
		{
			string code = getString(mid, _fetchedDHD.mbrCodes, MetadataFetchOptions_Code);
			if(code != null)
				return code;

			fetchSiblingsAndMember(mid, MetadataFetchOptions_Code);

			return getString(mid, _fetchedDHD.mbrCodes, MetadataFetchOptions_Code);
		}

		/// <summary>
		/// Same pattern as getMemberCode, using the Name bit and the name array.
		/// </summary>
		public string getMemberName(int mid)
		{
			string name = getString(mid, _fetchedDHD.mbrNames, MetadataFetchOptions_Name);
			if(name != null)
				return name;

			fetchSiblingsAndMember(mid, MetadataFetchOptions_Name);

			return getString(mid, _fetchedDHD.mbrNames, MetadataFetchOptions_Name);
		}

		/// <summary>
		/// Same pattern as getMemberCode, using the Desc bit and the description array.
		/// </summary>
		public string getMemberDescription(int mid)
		{
			string desc = getString(mid, _fetchedDHD.mbrDescs, MetadataFetchOptions_Desc);
			if(desc != null)
				return desc;

			fetchSiblingsAndMember(mid, MetadataFetchOptions_Desc);

			return getString(mid, _fetchedDHD.mbrDescs, MetadataFetchOptions_Desc);
		}

		/// <summary>
		/// Loaded once per instance: a seeded cache entry is tried first, then
		/// Cube.getHierarchyMemberProperties. A missing response or a null properties list leaves
		/// _memberProperties null, so the next call asks again.
		/// </summary>
		public PropertyDetails[] getMemberProperties()
		{
			if(_memberProperties != null)
				return _memberProperties;

			HierarchyMemberPropertyRequest request = new HierarchyMemberPropertyRequest();
			request.asof = _asof;
			request.dimTypeId = _dimensionTypeId;
			request.hierarchyId = _hierarchyId;

			HierarchyMemberPropertyResponse[] responseList = getCachedHierarchyMemberPropertiesResponse(new[] { request });

			// If we didn't get it from a previously cached call, go to the server for it:
			if(responseList == null)
				responseList = Cube.getHierarchyMemberProperties(new[] { _hierarchyId }, new[] { _dimensionTypeId }, new[] { _dimensionTypeRole }, new[] { _asof }, _serverProviderInterface);

			if(responseList == null || responseList.Length == 0)
				return null;

			if(responseList[0] == null)
				return null;

			// Each listed property gets an empty value table. getUniqueMemberPropertyValues and
			// getMemberPropertyValues return null for a property id without a table, so this
			// method must run before them.
			_memberProperties = responseList[0].properties;
			if(_memberProperties != null)
			{
				foreach(PropertyDetails pd in _memberProperties)
				{
					if(!_dictMemberPropertyValuesByPropertyId.ContainsKey(pd.id))
						_dictMemberPropertyValuesByPropertyId.Add(pd.id, new MemberPropertyValues());
				}
			}

			int numProperties = 0;
			if(!_memberProperties.isNullOrEmpty())
				numProperties = _memberProperties.Length;

			Global.DebugMessage("getHierarchyMemberProperties (in getMemberProperties) for hierarchy " + _hierarchyId + " fetched " + numProperties + " properties."
				, Global.DebugMessageLevel.Info
			); 

			return _memberProperties;
		}

		/// <summary>
		/// Returns null until getMemberProperties has registered the property. The full list of
		/// distinct values is fetched once per property and then served from the table.
		/// </summary>
		public String[] getUniqueMemberPropertyValues(PropertyDetails propertyDetails)
		{
			if(propertyDetails == null)
				return null;

			MemberPropertyValues mpv;
			if(!_dictMemberPropertyValuesByPropertyId.TryGetValue(propertyDetails.id, out mpv))
				return null;

			if(mpv.allUniqueFetched)
				return mpv.propertyValues;

			String[] uniqueMemberPropertyValues = getUniqueMemberPropertyValuesServer(propertyDetails);

			if(uniqueMemberPropertyValues == null)
				return null;

			// uniqueFetched renumbers any per-member values already loaded so their indices point
			// into the complete list.
			mpv.uniqueFetched(uniqueMemberPropertyValues);

			return mpv.propertyValues;
		}

		/// <summary>
		/// Requests only members not yet in the property's table, with virtual ids reduced to their
		/// parent ids. The result is keyed by the ids as passed in. Returns null for null arguments
		/// or an unregistered property.
		/// </summary>
		public Dictionary<int, string> getMemberPropertyValues(PropertyDetails propertyDetails, int[] memberIds)
		{
			if(propertyDetails == null)
				return null;

			if(memberIds == null || memberIds.Length == 0)
				return null;

			MemberPropertyValues mpv;
			if(!_dictMemberPropertyValuesByPropertyId.TryGetValue(propertyDetails.id, out mpv))
				return null;

			int[] unfetchedMemberIds = mpv.getUnfetchedMemberIds(memberIds);
			if(unfetchedMemberIds != null && unfetchedMemberIds.Length != 0)
			{
				HierarchyMemberPropertyValueResponse hmpvrp = getMemberPropertyValuesServer(propertyDetails, unfetchedMemberIds);

				if(hmpvrp != null)
				{
					// Members the server left out are given Constants.FMSMemberPropertyNoneCode,
					// so they are stored as known and not requested again.
					fillOutMissingValueMembers(unfetchedMemberIds, hmpvrp);
					
					// After fillOutMissingValueMembers, the value list is non-empty whenever a
					// member was missing, so such members are still stored.
					if(hmpvrp.propertyValues != null && hmpvrp.propertyValues.Length != 0)
						mpv.updateFetched(hmpvrp);
				}
			}

			return mpv.getPropertyValuesByMemberId(memberIds);
		}
		
		/// <summary>
		/// Exceptions from the service call are logged and swallowed.
		/// </summary>
		private String[] getUniqueMemberPropertyValuesServer(PropertyDetails propertyDetails)
		{
			if(propertyDetails == null)
				return null;

			Global.DebugMessage("Going remote for getUniqueHierarchyMemberPropertyValues (in getMemberPropertyValues) -- property ID is " + propertyDetails.id + ", property code is " + propertyDetails.code + ", hierarchy is " + _hierarchyId + "."
				, Global.DebugMessageLevel.Info
			);

				// REMOTE CALL:getUniqueHierarchyMemberProperyValues BELOW:

			String[] uniqueMemberPropertyValues = null;
			try
			{
				getUniqueHierarchyMemberPropertyValuesRequest request = new getUniqueHierarchyMemberPropertyValuesRequest();
				request.hierId = _hierarchyId;
				request.propId = propertyDetails.id;
				request.asof = _asof;

				uniqueMemberPropertyValues = _odcsWebServiceInterface.getUniqueHierarchyMemberPropertyValues(request);
			}
			catch(Exception e)
			{
				Global.DebugMessage("Call to ODCS' getUniqueHierarchyMemberPropertyValues failed.", Global.DebugMessageLevel.Warn);
				Global.DebugMessage(e.StackTrace, Global.DebugMessageLevel.Warn);
			}
			// An empty or failed answer still becomes a one-entry list holding the none code.
			// uniqueFetched stores that list as complete, so this instance does not ask the server
			// again for this property.
			if(uniqueMemberPropertyValues == null || uniqueMemberPropertyValues.Length == 0)
			{
				uniqueMemberPropertyValues = new String[] { Constants.FMSMemberPropertyNoneCode };
			}
			else
			{
				// Null values are replaced by the none code because uniqueFetched uses the values
				// as dictionary keys, which cannot be null.
				uniqueMemberPropertyValues = uniqueMemberPropertyValues.Select(umpv => umpv == null ? Constants.FMSMemberPropertyNoneCode : umpv).ToArray();
			}

			return uniqueMemberPropertyValues;
		}

		/// <summary>
		/// A null memberIds is logged as all members. Exceptions from the service call are not
		/// caught here and reach the caller of getMemberPropertyValues.
		/// </summary>
		private HierarchyMemberPropertyValueResponse getMemberPropertyValuesServer(PropertyDetails propertyDetails, int[] memberIds)
		{
			if(propertyDetails == null)
				return null;

			string numberOfMembers = "all";
			if(memberIds != null)
				numberOfMembers = "" + memberIds.Length;

			Global.DebugMessage("Going remote for getHierarchyMemberPropertyValues (in getMemberPropertyValues) -- property ID is " + propertyDetails.id + ", property code is " + propertyDetails.code + ", number of members is " + numberOfMembers + ", hierarchy is " + _hierarchyId + "."
				, Global.DebugMessageLevel.Info
			);

				// REMOTE CALL:getHierarchyMemberProperyValues BELOW:

			HierarchyMemberPropertyValueRequest request = new HierarchyMemberPropertyValueRequest();
			request.asof = _asof;
			request.compressedMemberIds = CommonUtils.compressIntArrayToString(memberIds, 1, false);
			request.dimTypeId = _dimensionTypeId;
			request.hierarchyId = _hierarchyId;
			request.propertyId = propertyDetails.id;

			getHierarchyMemberPropertyValuesRequest multiRequest = new getHierarchyMemberPropertyValuesRequest();
			multiRequest.localeIdList = _serverProviderInterface.getLocaleids();
			multiRequest.requestList = new[] { request };

			HierarchyMemberPropertyValueResponse[] responseList = _odcsWebServiceInterface.getHierarchyMemberPropertyValues(multiRequest);
			if(responseList == null || responseList.Length == 0)
				return null;

			if(responseList[0].memberIds != null)
				Global.DebugMessage("getHierarchyMemberPropertyValues returned " + responseList[0].memberIds.Length + " members' property values."
					, Global.DebugMessageLevel.Info
				);

			// Only the first response is used because a single request was sent.
			return responseList[0];
		}

		/// <summary>
		/// Adds the none code for every requested non-virtual id the response omits, keeping
		/// memberIds and indexes parallel. Example: requested [5, 6, 7], response ids [5], indexes
		/// [0] and values ["X"] become values ["X", none], ids [5, 6, 7] and indexes [0, 1, 1].
		/// Nothing changes when the two arrays differ in length or nothing is missing.
		/// </summary>
		public static void fillOutMissingValueMembers(int[] requestedMemberIds, HierarchyMemberPropertyValueResponse hmpvrp)
		{
			if(requestedMemberIds == null || requestedMemberIds.Length == 0)
				return;

			if(hmpvrp == null)
				return;

			int[] requestMemberIds	= hmpvrp.memberIds;
			int[] requestIndices	= hmpvrp.indexes;

			if(requestMemberIds == null)
				requestMemberIds = new int[0];

			if(requestIndices == null)
				requestIndices = new int[0];

			if(requestMemberIds.Length != requestIndices.Length)
				return;

			Dictionary<int, bool> dictReturnedMemberIds = new Dictionary<int,bool>(requestMemberIds.Length);
			for(int i=0; i<requestMemberIds.Length; ++i)
			{
				if(!dictReturnedMemberIds.ContainsKey(requestMemberIds[i]))
					dictReturnedMemberIds.Add(requestMemberIds[i], true);
			}

			List<int> missingMemberIds = new List<int>(requestedMemberIds.Length);
			for(int i=0; i<requestedMemberIds.Length; ++i)
			{
				int requestedMemberId = requestedMemberIds[i];
				// Virtual ids are skipped; getMemberPropertyValues has already replaced them with
				// their parent ids.
				if(Member.isVirtual(requestedMemberId))
					continue;

				if(!dictReturnedMemberIds.ContainsKey(requestedMemberId))
					missingMemberIds.Add(requestedMemberId);
			}

			int numMissing = missingMemberIds.Count;
			if(numMissing <= 0)
				return;

			if(hmpvrp.propertyValues == null || hmpvrp.propertyValues.Length == 0)
			{
				hmpvrp.propertyValues = new String[] { Constants.FMSMemberPropertyNoneCode };
			}
			else
			{
				List<String> newPropertyValues = hmpvrp.propertyValues.ToList();
				newPropertyValues.Add(Constants.FMSMemberPropertyNoneCode);
				hmpvrp.propertyValues = newPropertyValues.ToArray();
			}

			int newNoneCodeValueIndex = hmpvrp.propertyValues.Length - 1;

			int[] newMemberIds = new int[requestMemberIds.Length + numMissing];
			int[] newIndices = new int[requestIndices.Length + numMissing];
			requestMemberIds.CopyTo(newMemberIds, 0);
			requestIndices.CopyTo(newIndices, 0);
			missingMemberIds.CopyTo(newMemberIds, requestMemberIds.Length);
			for(int i=requestIndices.Length; i<newIndices.Length; ++i)
				newIndices[i] = newNoneCodeValueIndex;

			hmpvrp.memberIds = newMemberIds;
			hmpvrp.indexes = newIndices;
			// The compressed copies are rebuilt so they match the extended arrays.
			hmpvrp.compressedMemberIds = CommonUtils.compressIntArrayToString(newMemberIds, 1, false);
			hmpvrp.compressedIndexes = CommonUtils.compressIntArrayToString(newIndices, 0, false);
		}

		/// <summary>
		/// Builds one log report of per-option counts and remote call totals.
		/// </summary>
		private void performDiagnostics()
		{
			string diagnostics = "\nDiagnostics for vcubeId " + _cubeId + ", hierarchyId " + _hierarchyId + ", and dimensionTypeId " + _dimensionTypeId + ":\n";
			diagnostics += "   Total number of members is " + _hierarchyMemberCount + "\n";
			diagnostics += "   Fetched status:\n";

			int[] metadataFetchOptionsList = getMetadataFetchOptionsList();
			for(int i=0, listCount=metadataFetchOptionsList.Length; i<listCount; ++i)
			{
				int metadataFetchOption = metadataFetchOptionsList[i];

				int numMembersFetched;
				if(_dictFetchedMemberCountByMetadataFetchOption.TryGetValue(metadataFetchOption, out numMembersFetched))
				{
					string metadataFetchOptionDescription;
					if(metadataFetchOption == MetadataFetchOptions_AccountMemberInfo)
						metadataFetchOptionDescription = "AccountMemberInfo";
					else if(metadataFetchOption == MetadataFetchOptions_Code)
						metadataFetchOptionDescription = "Code";
					else if(metadataFetchOption == MetadataFetchOptions_Name)
						metadataFetchOptionDescription = "Name";
					else if(metadataFetchOption == MetadataFetchOptions_Desc)
						metadataFetchOptionDescription = "Desc";
					else if(metadataFetchOption == MetadataFetchOptions_Relationships)
						metadataFetchOptionDescription = "Relationships";
					else if(metadataFetchOption == MetadataFetchOptions_UserReadableMembers)
						metadataFetchOptionDescription = "UserReadableMembers";
					else
						metadataFetchOptionDescription = "<Unknown>";

					// Percent of the hierarchy count: 250 fetched out of 1000 members gives 25.
					// The figures mean something only once _hierarchyMemberCount is known, because
					// it is -1 until then.
					int percentFetched = (int) (((float)numMembersFetched / (float)_hierarchyMemberCount) * (float)100);
					diagnostics += "      " + numMembersFetched + " (" + percentFetched + "%) have fetched " + metadataFetchOptionDescription + "\n";
				}
			}

			int numFetched = _fetchedDHDIndexByMemberID.Keys.Count;
			int percentOverallfetched = (int) (((float)numFetched / (float)_hierarchyMemberCount) * (float)100);
			diagnostics += "      Total of " + numFetched + " (" + percentOverallfetched + "%)\n";
			diagnostics += "   " + _numCallsToGetMemberRelations + " calls to getMemberRelations, " + _numCallsToGetMemberIds + " to getMemberIds, " + _numCallsToGetMetadataObjectIds + " to getMetadataObjectIds, and " + _numCallsToGetVCubeDetails + " to getVCubeDetails\n";
			diagnostics += "   refreshRelationships is " + (_refreshRelationships ? "true" : "false");

			Global.DebugMessage(diagnostics
				, Global.DebugMessageLevel.Info
			);
		}

		/// <summary>
		/// Built once and shared by all instances: the six single-bit options, in a fixed order.
		/// CodeNameDesc is a combination rather than a bit, so it is not listed. Masks are tested
		/// against this list one bit at a time.
		/// </summary>
		private int[] getMetadataFetchOptionsList()
		{
			if(_metadataFetchOptionsList == null)
			{
				_metadataFetchOptionsList = new List<int>() {
						MetadataFetchOptions_AccountMemberInfo // account member information
					,	MetadataFetchOptions_Code // code
					,	MetadataFetchOptions_Name // name
					,	MetadataFetchOptions_Desc // description
					,	MetadataFetchOptions_Relationships // relationships
					,	MetadataFetchOptions_UserReadableMembers // user readable members
				}.ToArray(); // quit requiring all metadata for every node-fetched
			}
			return _metadataFetchOptionsList;
		}
		/// <summary>
		/// A mask counts as fully loaded when, for every listed bit it contains, the fetched count
		/// equals the hierarchy member count. Example: mask 36 (Code | Name) on a 500-member
		/// hierarchy needs both counts at 500. A mask with no listed bit, such as None, passes at
		/// once, so fetches for None return immediately. A positive answer is memoized per exact
		/// mask value and not checked again.
		/// </summary>
		private bool isAllFetched(int metadataFetchOptions)
		{
			if(_fetchedAllByMetadataFetchOptions.ContainsKey(metadataFetchOptions))
				return true;
			
			int[] metadataFetchOptionsList = getMetadataFetchOptionsList();
			for(int i=0, listCount=metadataFetchOptionsList.Length; i<listCount; ++i)
			{
				int metadataFetchOption = metadataFetchOptionsList[i];

				// if the option was queried
				if((metadataFetchOptions & metadataFetchOption) == metadataFetchOption)
				{
					int numMembersFetched;
					if(!_dictFetchedMemberCountByMetadataFetchOption.TryGetValue(metadataFetchOption, out numMembersFetched))
						numMembersFetched = 0;

					if(numMembersFetched != _hierarchyMemberCount)
						return false;
				}
			}

			// Everything queried is all fetched...
			_fetchedAllByMetadataFetchOptions.Add(metadataFetchOptions, true);
			return true;
		}
		/// <summary>
		/// Returns one relation-state dictionary per listed bit in the mask, creating each on first
		/// use. CodeNameDesc (100) contains the Code, Name and Desc bits and yields three. A mask
		/// without any listed bit yields an empty list.
		/// </summary>
		private List< Dictionary<int,int> > getDictFetchedRelationsStateByMemberIDList(int metadataFetchOptions)
		{
			List< Dictionary<int,int> > dictStateList = new List<Dictionary<int,int>>();

			Dictionary<int,int> dictState;
			if((metadataFetchOptions & MetadataFetchOptions_AccountMemberInfo) == MetadataFetchOptions_AccountMemberInfo)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_AccountMemberInfo, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_AccountMemberInfo, dictState);
				}
				dictStateList.Add(dictState);
			}
			if((metadataFetchOptions & MetadataFetchOptions_Code) == MetadataFetchOptions_Code)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_Code, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_Code, dictState);
				}
				dictStateList.Add(dictState);
			}
			if((metadataFetchOptions & MetadataFetchOptions_Name) == MetadataFetchOptions_Name)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_Name, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_Name, dictState);
				}
				dictStateList.Add(dictState);
			}
			if((metadataFetchOptions & MetadataFetchOptions_Desc) == MetadataFetchOptions_Desc)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_Desc, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_Desc, dictState);
				}
				dictStateList.Add(dictState);
			}
			if((metadataFetchOptions & MetadataFetchOptions_Relationships) == MetadataFetchOptions_Relationships)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_Relationships, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_Relationships, dictState);
				}
				dictStateList.Add(dictState);
			}
			if((metadataFetchOptions & MetadataFetchOptions_UserReadableMembers) == MetadataFetchOptions_UserReadableMembers)
			{
				if(!_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.TryGetValue(MetadataFetchOptions_UserReadableMembers, out dictState))
				{
					dictState = new Dictionary<int,int>();
					_dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption.Add(MetadataFetchOptions_UserReadableMembers, dictState);
				}
				dictStateList.Add(dictState);
			}
			return dictStateList;
		}
		/// <summary>
		/// A relation counts as known only when the dictionary of every requested bit has it, so
		/// the flags are intersected. Example: if Code holds 6 (Children | AllDescendents) and Name
		/// holds 2 (Children) for mid, Code | Name gives 2. A member absent from any one dictionary
		/// gives None.
		/// </summary>
		private int getFetchedRelationsState(int mid, int metadataFetchOptions)
		{
			List< Dictionary<int,int> > dictFetchedRelationsStateByMemberIDList = getDictFetchedRelationsStateByMemberIDList(metadataFetchOptions);
			if(dictFetchedRelationsStateByMemberIDList.Count <= 0)
				return FetchedRelations_None;

			// Starting from all flags lets the AND only narrow the result. The loop stops early
			// once nothing is left.
			int fetchedState = FetchedRelations_All; // break when nothing is returned...
			foreach(Dictionary<int,int> dictFetchedRelationsStateByMemberID in dictFetchedRelationsStateByMemberIDList)
			{
				int stateFromDictionary;
				if(!dictFetchedRelationsStateByMemberID.TryGetValue(mid, out stateFromDictionary))
					stateFromDictionary = FetchedRelations_None;

				fetchedState &= stateFromDictionary;

				if(fetchedState == FetchedRelations_None)
					break;
			}
			return fetchedState;
		}
		/// <summary>
		/// ORs the new flags into every requested bit's dictionary for each id, so flags accumulate
		/// and are never cleared. A value of None still creates a zero entry.
		/// </summary>
		private void updateFetchedRelationsState(int[] mids, int metadataFetchOptions, int newFetchedRelationsState)
		{
			List< Dictionary<int,int> > dictFetchedRelationsStateByMemberIDList = getDictFetchedRelationsStateByMemberIDList(metadataFetchOptions);
			if(dictFetchedRelationsStateByMemberIDList.Count <= 0)
				return;

			foreach(Dictionary<int,int> dictFetchedRelationsStateByMemberID in dictFetchedRelationsStateByMemberIDList)
			{
				for(int i = 0; i < mids.Length; i++)
				{
					int fetchedRelationsState;
					if(dictFetchedRelationsStateByMemberID.TryGetValue(mids[i], out fetchedRelationsState))
					{
						fetchedRelationsState |= newFetchedRelationsState;
					}
					else
					{
						fetchedRelationsState = newFetchedRelationsState;
					}

					dictFetchedRelationsStateByMemberID[mids[i]] = fetchedRelationsState;
				}
			}
		}
		/// <summary>
		/// Returns the requested bits not yet recorded as fetched for mid, or 0 when all are
		/// recorded. Example: recorded 4 (Code) and requested 36 (Code | Name) give 4 ^ 36 = 32 and
		/// 36 &amp; 32 = 32, so only Name is missing. An unknown member needs every requested bit.
		/// </summary>
		private int getChangedMetadataFetchOptionsState(int mid, int metadataFetchOptions)
		{
			int stateFromDictionary;
			if(_dictMetadataFetchOptionsStateByMemberID.TryGetValue(mid, out stateFromDictionary))
			{
				// Broken out for clarity [no && with inverted result]
				if((stateFromDictionary & metadataFetchOptions) == metadataFetchOptions)
					return 0;

				return metadataFetchOptions & ( stateFromDictionary ^ metadataFetchOptions );
			}
			else
			{
				return metadataFetchOptions;
			}
		}
		/// <summary>
		/// Records bits after a response arrives, so getChangedMetadataFetchOptionsState stops
		/// asking for them.
		/// </summary>
		private void updateMetadataFetchOptionsState(int mid, int metadataFetchOptions)
		{
			int currentMetadataFetchOptions;
			if(_dictMetadataFetchOptionsStateByMemberID.TryGetValue(mid, out currentMetadataFetchOptions))
			{
				if((currentMetadataFetchOptions & metadataFetchOptions) == metadataFetchOptions)
					return;
				else
				{
					_dictMetadataFetchOptionsStateByMemberID[mid] = currentMetadataFetchOptions | metadataFetchOptions;
				}
			}
			else
			{
				_dictMetadataFetchOptionsStateByMemberID.Add(mid, metadataFetchOptions);
			}
		}
		/// <summary>
		/// Returns null unless the bit is recorded for mid, mid owns a slot, and the array holds a
		/// non-null string at that slot.
		/// </summary>
		private string getString(int mid, string[] stringArray, int metadataFetchOptions)
		{
			int fetchedOptions;
			if(!_dictMetadataFetchOptionsStateByMemberID.TryGetValue(mid, out fetchedOptions))
				return null;

			if((fetchedOptions & metadataFetchOptions) != metadataFetchOptions)
				return null;

			int fetchedIndex;
			if(!_fetchedDHDIndexByMemberID.TryGetValue(mid, out fetchedIndex))
				return null;

			if(stringArray == null || stringArray.Length <= fetchedIndex || stringArray[fetchedIndex] == null)
				return null;

			return stringArray[fetchedIndex];
		}

		/// <summary>
		/// numMems may be negative, because fetchMembersEx subtracts again when a details call
		/// throws.
		/// </summary>
		private void updateFetchedMemberCount(int metadataFetchOption, int numMems)
		{
			int previousFetchedMemberCount;
			if(_dictFetchedMemberCountByMetadataFetchOption.TryGetValue(metadataFetchOption, out previousFetchedMemberCount))
				_dictFetchedMemberCountByMetadataFetchOption[metadataFetchOption] = previousFetchedMemberCount + numMems;
			else
				_dictFetchedMemberCountByMetadataFetchOption.Add(metadataFetchOption, numMems);
		}

		/// <summary>
		/// Each Code, Name, Desc or Relationships bit also asks for member ids, because
		/// fetchMembersEx places every returned value by the id at the same position in the
		/// response. AccountMemberInfo maps to debits and statistical accounts. Relationships maps
		/// to parents, child ordinals and leaf flags.
		/// </summary>
		private static int getVCubeDetailRequestOptions(int requestMetadataFetchOptions)
		{
			int options = 0;

			if((requestMetadataFetchOptions & MetadataFetchOptions_UserReadableMembers) == MetadataFetchOptions_UserReadableMembers)
			{
				options |= Constants.VCubeDetailRequestFlag_UserReadableMembers;
			}
			if((requestMetadataFetchOptions & MetadataFetchOptions_AccountMemberInfo) == MetadataFetchOptions_AccountMemberInfo)
			{
				options = options
						| Constants.VCubeDetailRequestFlag_Debits
						| Constants.VCubeDetailRequestFlag_StatisticalAccounts
						;
			}
			if((requestMetadataFetchOptions & MetadataFetchOptions_Relationships) == MetadataFetchOptions_Relationships)
			{
				options = options
						| Constants.VCubeDetailRequestFlag_MemberIds
						| Constants.VCubeDetailRequestFlag_MemberRelationships
						| Constants.VCubeDetailRequestFlag_IsLeaf
						;
			}
			if((requestMetadataFetchOptions & MetadataFetchOptions_Code) == MetadataFetchOptions_Code)
			{
				options = options
						| Constants.VCubeDetailRequestFlag_MemberIds
						| Constants.VCubeDetailRequestFlag_MemberCodes
						;
			}
			if((requestMetadataFetchOptions & MetadataFetchOptions_Name) == MetadataFetchOptions_Name)
			{
				options = options
						| Constants.VCubeDetailRequestFlag_MemberIds
						| Constants.VCubeDetailRequestFlag_MemberNames
						;
			}
			if((requestMetadataFetchOptions & MetadataFetchOptions_Desc) == MetadataFetchOptions_Desc)
			{
				options = options
						| Constants.VCubeDetailRequestFlag_MemberIds
						| Constants.VCubeDetailRequestFlag_MemberDescs
						;
			}
			return options;
		}

		/// <summary>
		/// Example: Relationships (2) on an account dimension becomes 2 | 8 | 16 = 26; on any other
		/// role it becomes 2 | 16 = 18.
		/// </summary>
		private static int modifyMetadataFetchOptions(int dimensionTypeRole, int metadataFetchOptions)
		{
			// Columns and Rows don't need debits, but we have no facility to track role at the member level, so fetch when asking for response member relationship information:
			if((metadataFetchOptions & MetadataFetchOptions_Relationships) == MetadataFetchOptions_Relationships)
			{
				if(dimensionTypeRole == Constants.DimTypeRole_Account)
					metadataFetchOptions |= MetadataFetchOptions_AccountMemberInfo;

				metadataFetchOptions |= MetadataFetchOptions_UserReadableMembers; // these come back in all calls, so we need to populate it...
			}

			return metadataFetchOptions;
		}

		/// <summary>
		/// Overload for callers that only want the request objects; fetchMemberStrings uses it to
		/// queue batched requests.
		/// </summary>
		private VCubeDetailRequest[] getVCubeDetailsRequests(int[] mids, int metadataFetchOptions)
		{
			System.Collections.Generic.Dictionary<int, int> dictRequestMemberCtByMetadataFetchOption;
			System.Collections.Generic.Dictionary<int, int> requestmids;
			return getVCubeDetailsRequests(mids, metadataFetchOptions, out dictRequestMemberCtByMetadataFetchOption, out requestmids);
		}

		/// <summary>
		/// Groups members by the exact set of bits they still lack, with one request per group.
		/// Example: ids 10 and 11 missing Code | Name (36) and id 12 missing only Name (32) give
		/// two requests, one for {10, 11} and one for {12}. requestmids maps each id to its missing
		/// bits, and dictRequestMemberCtByMetadataFetchOption counts members per group;
		/// fetchMembersEx relies on both. Returns null when nothing is missing or everything is
		/// loaded.
		/// </summary>
		private VCubeDetailRequest[] getVCubeDetailsRequests(int[] mids, int metadataFetchOptions, out Dictionary<int, int> dictRequestMemberCtByMetadataFetchOption, out Dictionary<int, int> requestmids)
		{
			dictRequestMemberCtByMetadataFetchOption = new Dictionary<int, int>();
			requestmids = new Dictionary<int, int>();

			if(isAllFetched(metadataFetchOptions))
				return null;

			if(mids == null || mids.Length == 0)
				return null;

			// The role-dependent extra bits are added before the comparison, so they are also
			// requested and recorded.
			metadataFetchOptions = modifyMetadataFetchOptions(_dimensionTypeRole, metadataFetchOptions);

			for(int i = 0; i < mids.Length; i++)
			{
				int mid = mids[i];
				// Duplicate ids in mids are requested once.
				if(!requestmids.ContainsKey(mid))
				{
					int changedOptions = getChangedMetadataFetchOptionsState(mid, metadataFetchOptions);
					if(changedOptions != MetadataFetchOptions_None)
						requestmids.Add(mid, changedOptions);
				}
			}

			if(requestmids.Count <= 0)
				return null;

			// count the number of members per unique fetch options
			foreach(int mid in requestmids.Keys)
			{
				int options = requestmids[mid];

				int optionCount;
				if(dictRequestMemberCtByMetadataFetchOption.TryGetValue(options, out optionCount))
					dictRequestMemberCtByMetadataFetchOption[options] = optionCount + 1;
				else
					dictRequestMemberCtByMetadataFetchOption[options] = 1;
			}
			VCubeDetailRequest[] requests = new VCubeDetailRequest[dictRequestMemberCtByMetadataFetchOption.Keys.Count];

			int requestsIndex = 0;
			foreach(int opt in dictRequestMemberCtByMetadataFetchOption.Keys)
			{
				VCubeDetailRequest request = new VCubeDetailRequest();
				request.dimTypeIds = new[] { _dimensionTypeId };
				int optionCount = dictRequestMemberCtByMetadataFetchOption[opt];
				int[] reqmids = new int[optionCount];
				int reqmidsIndex = 0;
				foreach(int mid in requestmids.Keys) 
				{
					if(requestmids[mid] == opt)
					{
						reqmids[reqmidsIndex] = mid;
						reqmidsIndex++;
					}
				}
				// One compressed id list, because the request names a single dimension type.
				request.compressedMemberIds = new string[] { CommonUtils.compressIntArrayToString(reqmids, 1, false) };
				int options = getVCubeDetailRequestOptions(opt);
				request.options = options;
				request.vcubeId = _cubeId;

				requests[requestsIndex] = request;
				requestsIndex++;
			}

			return requests;
		}

		/// <summary>
		/// Merges member details into _fetchedDHD. Fetched counts are raised before the call and
		/// lowered again if it throws. A seeded cache entry is used instead of the server when one
		/// matches exactly. Response i is paired with request i. New ids get the next free slots,
		/// the arrays grow, and each requested field is copied into the slots. Finally the refresh
		/// flag is raised if relationship data changed.
		/// </summary>
		private void fetchMembersEx(int[] mids, int metadataFetchOptions)
		{
			Dictionary<int, int> dictRequestMemberCtByMetadataFetchOption;
			Dictionary<int, int> requestmids;
			VCubeDetailRequest[] requests = getVCubeDetailsRequests(mids, metadataFetchOptions, out dictRequestMemberCtByMetadataFetchOption, out requestmids);

			if(requests == null)
				return;

			// Counts are raised for every bit of every group before the call, by the number of
			// members in the group.
			foreach(int options in dictRequestMemberCtByMetadataFetchOption.Keys)
			{
				int optionCount = dictRequestMemberCtByMetadataFetchOption[options];
				int[] reqmids = new int[optionCount];
				int reqmidsIndex = 0;
				foreach(int mid in requestmids.Keys)
				{
					if(requestmids[mid] == options)
					{
						reqmids[reqmidsIndex] = mid;
						reqmidsIndex++;
					}
				}
				// reqmids[0] exists because every group counted at least one member.
				string queryDescriptor = optionCount + " members (first Id is " + reqmids[0] + ") from vcubeId " + _cubeId + ", hierarchyId " + _hierarchyId + ", and dimensionTypeId " + _dimensionTypeId + " querying for: ";

				if((options & MetadataFetchOptions_UserReadableMembers) == MetadataFetchOptions_UserReadableMembers)
				{
					int numUserReadableMembers = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_UserReadableMembers, numUserReadableMembers);
					queryDescriptor += "UserReadableMembers ";
				}
				if((options & MetadataFetchOptions_AccountMemberInfo) == MetadataFetchOptions_AccountMemberInfo)
				{
					int numAccountMemberInformation = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_AccountMemberInfo, numAccountMemberInformation);
					queryDescriptor += "AccountMemberInfo ";
				}
				if((options & MetadataFetchOptions_Relationships) == MetadataFetchOptions_Relationships)
				{
					int numRelationships = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_Relationships, numRelationships);
					queryDescriptor += "Relationships ";
				}
				if((options & MetadataFetchOptions_Code) == MetadataFetchOptions_Code)
				{
					int numCode = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_Code, numCode);
					queryDescriptor += "Code ";
				}
				if((options & MetadataFetchOptions_Name) == MetadataFetchOptions_Name)
				{
					int numName = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_Name, numName);
					queryDescriptor += "Name ";
				}
				if((options & MetadataFetchOptions_Desc) == MetadataFetchOptions_Desc)
				{
					int numDesc = optionCount;
					updateFetchedMemberCount(MetadataFetchOptions_Desc, numDesc);
					queryDescriptor += "Desc ";
				}

				Global.DebugMessage(queryDescriptor
					, Global.DebugMessageLevel.Info
				);
			}

			// A seeded entry matches only when the whole request array serializes identically, and
			// it is removed once used.
			VCubeResponse[] responses = getCachedVCubeDetailsResponse(requests);
			if(responses == null)
			{
				Global.DebugMessage("Going remote for getVCubeDetails (in fetchMembers).", Global.DebugMessageLevel.Info);
				try
				{
					getVCubeDetailsRequest request = new getVCubeDetailsRequest();
					request.requestList = requests;
					request.localeIdList = _serverProviderInterface.getLocaleids();

					responses = _odcsWebServiceInterface.getVCubeDetails(request);
					// The counter is incremented only after the call returns, so a thrown call is
					// not counted. In that case the fetched counts raised above are lowered again,
					// responses stays null and the method returns with no state changed.
					_numCallsToGetVCubeDetails++;
				}
				catch(Exception e)
				{
					Global.DebugMessage("Remote call to getVCubeDetails (in fetchMembers) failed.", Global.DebugMessageLevel.Warn);
					// Each bit of each group gives back the members it was counted for above,
					// restoring the counts to their values before this call.
					foreach(KeyValuePair<int, int> optionsToCount in dictRequestMemberCtByMetadataFetchOption)
					{
						foreach(int metadataFetchOption in getMetadataFetchOptionsList())
						{
							if((optionsToCount.Key & metadataFetchOption) == metadataFetchOption)
								updateFetchedMemberCount(metadataFetchOption, -optionsToCount.Value);
						}
					}
					Global.DebugMessage(e.StackTrace, Global.DebugMessageLevel.Dev);
				}
			}

			if(responses == null || responses.Length == 0)
				return;

			// Update relationship information [we don't know if etc -- which results in a lot of false positives, but this only highlights...]
			bool cachedDHDNeedsRelationshipUpdate = false;
			// Responses are matched to requests by position, one axis per request.
			for(int i = 0; i < responses.Length; i++)
			{
				VCubeResponse response = responses[i];
				// A missing or empty response ends the merge. Later responses in the batch are
				// skipped, and the refresh flag at the end is not reached.
				if(response == null || response.axes == null || response.axes.Length == 0)
					return;

				VCubeDetailRequest request = requests[i];

				// Update dictionary that tracks which requests were successful...
				if(request.compressedMemberIds != null && request.compressedMemberIds.Length != 0)
				{
					// States are recorded from the ids sent in the request, each with the bits it
					// lacked. An id the server did not return is therefore still marked as fetched
					// for those bits.
					int[] mbrIds = CommonUtils.uncompressStringToIntArray(request.compressedMemberIds[0]);
					if(mbrIds != null && mbrIds.Length != 0)
					{
						for(int j = 0; j < mbrIds.Length; j++)
						{
							int mid = mbrIds[j];
							updateMetadataFetchOptionsState(mid, requestmids[mid]);
						}
					}
				}

				DimHierDetails dhd = response.axes[0];

				int originalNumMembers = 0;
				int additionalNumMembers = 0;

				// Unknown ids get consecutive new slots. Example: with 5 members held and response
				// ids [3, 9, 11] where 3 is known, 9 gets slot 5 and 11 gets slot 6;
				// originalNumMembers is 5 and additionalNumMembers is 2.
				if(dhd.mbrIds != null && dhd.mbrIds.Length != 0)
				{
					int newNumMembers = _fetchedDHD.mbrIds.Length;
					originalNumMembers = newNumMembers;
					for(int j = 0; j < dhd.mbrIds.Length; j++)
					{
						int mid = dhd.mbrIds[j];
						if(!_fetchedDHDIndexByMemberID.ContainsKey(mid))
						{
							_fetchedDHDIndexByMemberID.Add(mid, newNumMembers);
							newNumMembers++;
						}					
					}
					int totalNumMembers = newNumMembers;
					additionalNumMembers = totalNumMembers - originalNumMembers;

					// Only the per-member arrays are resized. Debits, statistical accounts and
					// user-readable ids are id lists kept apart from the slots.
					if(additionalNumMembers > 0)
					{
						// Have to resize and copy the arrays and put in the new information:
						int[] newChildOrdinals = new int[totalNumMembers];
						_fetchedDHD.childOrdinals.CopyTo(newChildOrdinals, 0);
						_fetchedDHD.childOrdinals = newChildOrdinals;

						bool[] newIsLeaf = new bool[totalNumMembers];
						_fetchedDHD.isLeaf.CopyTo(newIsLeaf, 0);
						_fetchedDHD.isLeaf = newIsLeaf;

						string[] newMbrCodes = new string[totalNumMembers];
						_fetchedDHD.mbrCodes.CopyTo(newMbrCodes, 0);
						_fetchedDHD.mbrCodes = newMbrCodes;

						string[] newMbrDescs = new string[totalNumMembers];
						_fetchedDHD.mbrDescs.CopyTo(newMbrDescs, 0);
						_fetchedDHD.mbrDescs = newMbrDescs;

						int[] newMbrIds = new int[totalNumMembers];
						_fetchedDHD.mbrIds.CopyTo(newMbrIds, 0);
						_fetchedDHD.mbrIds = newMbrIds;

						string[] newMbrNames = new string[totalNumMembers];
						_fetchedDHD.mbrNames.CopyTo(newMbrNames, 0);
						_fetchedDHD.mbrNames = newMbrNames;

						int[] newParentMbrIds = new int[totalNumMembers];
						_fetchedDHD.parentMbrIds.CopyTo(newParentMbrIds, 0);
						_fetchedDHD.parentMbrIds = newParentMbrIds;
					}
				}

				// Copy over all information we got back:
				if((request.options & Constants.VCubeDetailRequestFlag_MemberRelationships) == Constants.VCubeDetailRequestFlag_MemberRelationships)
				{
					if(dhd.childOrdinals != null && dhd.childOrdinals.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						// When the response has exactly as many entries as there are new slots,
						// the values are copied as a block starting at the first new slot, in
						// response order. Otherwise each value goes to its member's slot by id.
						if(additionalNumMembers == dhd.childOrdinals.Length)
						{
							dhd.childOrdinals.CopyTo(_fetchedDHD.childOrdinals, originalNumMembers);
							cachedDHDNeedsRelationshipUpdate = true;
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								int val = dhd.childOrdinals[j];
								if(!cachedDHDNeedsRelationshipUpdate)
								{
									// The first value that lands in a new slot or differs from
									// what was stored raises the flag.
									if(index >= originalNumMembers || _fetchedDHD.childOrdinals[index] != val)
									{
										cachedDHDNeedsRelationshipUpdate = true;
									}
								}
								_fetchedDHD.childOrdinals[index] = val;
							}
						}
					}
				}

				if((request.options & Constants.VCubeDetailRequestFlag_Debits) == Constants.VCubeDetailRequestFlag_Debits)
				{
					// Debits are kept as a set: _dictDebits drops repeats, and new ids are
					// appended to the existing array.
					if(dhd.debits != null && dhd.debits.Length != 0)
					{
						List<int> debits = new List<int>();
						
						debits.AddRange(_fetchedDHD.debits);

						bool newDebits = false;

						foreach(int debit in dhd.debits)
						{
							if(!_dictDebits.ContainsKey(debit))
							{
								_dictDebits.Add(debit, true);
								debits.Add(debit);
								newDebits = true;
							}
						}

						if(newDebits)
							_fetchedDHD.debits = debits.ToArray();
					}
				}

				// Leaf flags use the same placement rules as child ordinals.
				if((request.options & Constants.VCubeDetailRequestFlag_IsLeaf) == Constants.VCubeDetailRequestFlag_IsLeaf)
				{
					if(dhd.isLeaf != null && dhd.isLeaf.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.isLeaf.Length)
						{
							dhd.isLeaf.CopyTo(_fetchedDHD.isLeaf, originalNumMembers);
							cachedDHDNeedsRelationshipUpdate = true;
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								bool val = dhd.isLeaf[j];
								if(!cachedDHDNeedsRelationshipUpdate)
								{
									if(index >= originalNumMembers || _fetchedDHD.isLeaf[index] != val)
									{
										cachedDHDNeedsRelationshipUpdate = true;
									}
								}
								_fetchedDHD.isLeaf[index] = val;
							}
						}
					}
				}

				// Besides being stored, each code is mapped, upper-cased, to its id. An existing
				// mapping is kept, so the first id seen for a code wins.
				if((request.options & Constants.VCubeDetailRequestFlag_MemberCodes) == Constants.VCubeDetailRequestFlag_MemberCodes)
				{
					if(dhd.mbrCodes != null && dhd.mbrCodes.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.mbrCodes.Length)
						{
							dhd.mbrCodes.CopyTo(_fetchedDHD.mbrCodes, originalNumMembers);

							// Need to set up code:id mapping for the real codes (virtuals aren't expected to appear in any searches, but they were re-getting fetched back, so we need _some_ cache back to something...)

							for(int j=0; j<dhd.mbrIds.Length; ++j)
							{
								String mcode = dhd.mbrCodes[j].ToUpper();
								if(!_dictMemberIDbyCode.ContainsKey(mcode))
									_dictMemberIDbyCode.Add(mcode, dhd.mbrIds[j]);
							}
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								_fetchedDHD.mbrCodes[index] = dhd.mbrCodes[j];

								// Need to set up code:id mapping for the real codes (virtuals aren't expected to appear in any searches, but they were re-getting fetched back, so we need _some_ cache back to something...)
								String mcode = dhd.mbrCodes[j].ToUpper();
								if(!_dictMemberIDbyCode.ContainsKey(mcode))
									_dictMemberIDbyCode.Add(mcode, mid);
							}
						}
					}
				}

				// Descriptions, ids and names below use the same block-or-per-slot placement as
				// codes, without touching the refresh flag.
				if((request.options & Constants.VCubeDetailRequestFlag_MemberDescs) == Constants.VCubeDetailRequestFlag_MemberDescs)
				{
					if(dhd.mbrDescs != null && dhd.mbrDescs.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.mbrDescs.Length)
						{
							dhd.mbrDescs.CopyTo(_fetchedDHD.mbrDescs, originalNumMembers);
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								_fetchedDHD.mbrDescs[index] = dhd.mbrDescs[j];
							}
						}
					}
				}

				if((request.options & Constants.VCubeDetailRequestFlag_MemberIds) == Constants.VCubeDetailRequestFlag_MemberIds)
				{
					if(dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.mbrIds.Length)
						{
							dhd.mbrIds.CopyTo(_fetchedDHD.mbrIds, originalNumMembers);
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								_fetchedDHD.mbrIds[index] = dhd.mbrIds[j];
							}
						}
					}
				}

				if((request.options & Constants.VCubeDetailRequestFlag_MemberNames) == Constants.VCubeDetailRequestFlag_MemberNames)
				{
					if(dhd.mbrNames != null && dhd.mbrNames.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.mbrNames.Length)
						{
							dhd.mbrNames.CopyTo(_fetchedDHD.mbrNames, originalNumMembers);
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								_fetchedDHD.mbrNames[index] = dhd.mbrNames[j];
							}
						}
					}
				}

				// Parent ids follow the same rules as child ordinals and raise the refresh flag
				// the same way. The local relation walks in getMemberRelations read these values.
				if((request.options & Constants.VCubeDetailRequestFlag_MemberRelationships) == Constants.VCubeDetailRequestFlag_MemberRelationships)
				{
					if(dhd.parentMbrIds != null && dhd.parentMbrIds.Length != 0 && dhd.mbrIds != null && dhd.mbrIds.Length != 0)
					{
						if(additionalNumMembers == dhd.parentMbrIds.Length)
						{
							dhd.parentMbrIds.CopyTo(_fetchedDHD.parentMbrIds, originalNumMembers);
							cachedDHDNeedsRelationshipUpdate = true;
						}
						else
						{
							for(int j = 0; j < dhd.mbrIds.Length; j++)
							{
								int mid = dhd.mbrIds[j];
								int index = _fetchedDHDIndexByMemberID[mid];
								int val = dhd.parentMbrIds[j];
								if(!cachedDHDNeedsRelationshipUpdate)
								{
									if(index >= originalNumMembers || _fetchedDHD.parentMbrIds[index] != val)
									{
										cachedDHDNeedsRelationshipUpdate = true;
									}
								}
								_fetchedDHD.parentMbrIds[index] = val;
							}
						}
					}
				}

				if((request.options & Constants.VCubeDetailRequestFlag_StatisticalAccounts) == Constants.VCubeDetailRequestFlag_StatisticalAccounts)
				{
					// Statistical account ids are handled as a set, like debits.
					if(dhd.statAcctMbrIds != null && dhd.statAcctMbrIds.Length != 0)
					{
						List<int> statAcctMbrIds = new List<int>();
						
						statAcctMbrIds.AddRange(_fetchedDHD.statAcctMbrIds);

						bool addedStatAccts = false;

						foreach(int statAcct in dhd.statAcctMbrIds)
						{
							if(!_dictStatAcctMbrIds.ContainsKey(statAcct))
							{
								_dictStatAcctMbrIds.Add(statAcct, true);
								statAcctMbrIds.Add(statAcct);
								addedStatAccts = true;
							}
						}

						if(addedStatAccts)
							_fetchedDHD.statAcctMbrIds = statAcctMbrIds.ToArray();
					}
				}

				if((request.options & Constants.VCubeDetailRequestFlag_UserReadableMembers) == Constants.VCubeDetailRequestFlag_UserReadableMembers)
				{
					// User-readable ids are handled as a set, like debits.
					if(dhd.userReadableMbrIds != null && dhd.userReadableMbrIds.Length != 0)
					{
						List<int> userReadableMbrIds = new List<int>();

						userReadableMbrIds.AddRange(_fetchedDHD.userReadableMbrIds);

						bool addedUserReadableMemberIds = false;

						foreach(int userReadableMemberId in dhd.userReadableMbrIds)
						{
							if(!_dictUserReadableMbrIds.ContainsKey(userReadableMemberId))
							{
								_dictUserReadableMbrIds.Add(userReadableMemberId, true);
								userReadableMbrIds.Add(userReadableMemberId);
								addedUserReadableMemberIds = true;
							}
						}

						if(addedUserReadableMemberIds)
							_fetchedDHD.userReadableMbrIds = userReadableMbrIds.ToArray();
					}
				}
			}
			// This method only sets the flag; getDHDs clears it.
			if(cachedDHDNeedsRelationshipUpdate)
				_refreshRelationships = true;
		}

		/// <summary>
		/// Loads the header fields of the dimension, hierarchy and default member. The request has
		/// a single null member list and the Basic and default-label flags, the same shape
		/// initializeFromCubeInfo seeds, so a batch-created instance reads its header from the
		/// cache.
		/// </summary>
		private void fetchHierarchyInfo()
		{
			VCubeDetailRequest request = new VCubeDetailRequest();
			request.dimTypeIds = new[] { _dimensionTypeId };
			request.compressedMemberIds = new string[] { null };
			int options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels;
			request.options = options;
			request.vcubeId = _cubeId;

			Global.DebugMessage("Hierarchy information from vcubeId " + _cubeId + ", hierarchyId " + _hierarchyId + ", and dimensionTypeId " + _dimensionTypeId + " fetched."
				, Global.DebugMessageLevel.Dev
			); 

			VCubeResponse[] responses = getCachedVCubeDetailsResponse(new[] { request });

			if(responses == null)
			{
				Global.DebugMessage("Going remote for getVCubeDetails (in fetchHierarchyInfo).", Global.DebugMessageLevel.Info);
				// Unlike in fetchMembersEx, the call is counted before it is made, and exceptions
				// are not caught.
				_numCallsToGetVCubeDetails++;

				getVCubeDetailsRequest getVCubeDetailsRequest = new getVCubeDetailsRequest();
				getVCubeDetailsRequest.requestList = new[] { request };
				getVCubeDetailsRequest.localeIdList = _serverProviderInterface.getLocaleids();

				responses = _odcsWebServiceInterface.getVCubeDetails(getVCubeDetailsRequest);
			}

			if(responses == null || responses.Length == 0)
				return;

			if(responses[0] == null || responses[0].axes == null || responses[0].axes.Length == 0)
				return;
			
			// Only the first axis is read, and the member arrays already in _fetchedDHD are left
			// alone.
			DimHierDetails dhd = responses[0].axes[0];

			_fetchedDHD.asof = dhd.asof;
			_fetchedDHD.dfltMbrCode = dhd.dfltMbrCode;
			_fetchedDHD.dfltMbrDesc = dhd.dfltMbrDesc;
			_fetchedDHD.dfltMbrName = dhd.dfltMbrName;
			_fetchedDHD.dfltMbrId = dhd.dfltMbrId;
			_fetchedDHD.dimCode = dhd.dimCode;
			_fetchedDHD.dimDesc = dhd.dimDesc;
			_fetchedDHD.dimName = dhd.dimName;
			_fetchedDHD.dimId = dhd.dimId;
			_fetchedDHD.dimTypeCode = dhd.dimTypeCode;
			_fetchedDHD.dimTypeDesc = dhd.dimTypeDesc;
			_fetchedDHD.dimTypeName = dhd.dimTypeName;
			_fetchedDHD.dimTypeId = dhd.dimTypeId;
			_fetchedDHD.dimTypeRole = dhd.dimTypeRole;
			_fetchedDHD.hidden = dhd.hidden;
			_fetchedDHD.hierCode = dhd.hierCode;
			_fetchedDHD.hierDesc = dhd.hierDesc;
			_fetchedDHD.hierName = dhd.hierName;
			_fetchedDHD.hierId = dhd.hierId;
			_fetchedDHD.ordinal = dhd.ordinal;
		}

		/// <summary>
		/// Builds a one-member relation request. The depth is encoded only for descendant or
		/// leaf-descendant options. Parent-chain and caterpillar requests get root id 0, so the
		/// walk stops at the top. A count-only request, when answered locally, returns counts
		/// without id lists.
		/// </summary>
		private MemberRelationsResponse[] getMemberRelations(int mid, int memberRelationsRequestOption, int depth, bool countOnly)
		{
			MemberRelationsRequest request = new MemberRelationsRequest();
			request.countOnly = countOnly;
			if((memberRelationsRequestOption & MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents)
				request.compressedDescRelativeDepth = CommonUtils.compressIntArrayToString(new[] { depth }, 0, false);
			request.dimTypeId = _dimensionTypeId;
			request.compressedMemberIds = CommonUtils.compressIntArrayToString(new[] { mid }, 0, false);
			request.options = memberRelationsRequestOption;
			request.vcubeId = _cubeId;
			if((memberRelationsRequestOption & MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents)
				request.compressedLeafDescRelativeDepth = CommonUtils.compressIntArrayToString(new[] { depth }, 0, false);
			if((memberRelationsRequestOption & MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar) == MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar || (memberRelationsRequestOption & MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain) == MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain) {
				int rootMemberId = 0;
				request.compressedRootMemberIds = CommonUtils.compressIntArrayToString(new[] { rootMemberId }, 0, false);
			}
			return getMemberRelations(request, _serverProviderInterface.getLocaleids());
		}

		/// <summary>
		/// Returns an empty array when no response came. Callers also check for null, which the
		/// response field itself may hold.
		/// </summary>
		private int[] getParentChain(int mid)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain, 0, false);

			if(respose == null || respose.Length == 0)
				return new int[0];

			return respose[0].ancestorIds;
		}

		/// <summary>
		/// mid is removed from the list, so callers never see a member as its own sibling.
		/// </summary>
		private int[] getSiblings(int mid)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings, 0, false);

			if(respose == null || respose.Length == 0)
				return new int[0];

			int numSiblings = respose[0].siblingIds.Length;
			List<int> siblingIDs = new List<int>(numSiblings);
			for(int i = 0; i < numSiblings; i++)
			{
				int sibMemberId = respose[0].siblingIds[i];
				if(sibMemberId != mid)
					siblingIDs.Add(sibMemberId);
			}

			return siblingIDs.ToArray();
		}

		/// <summary>
		/// Depth 1 makes the local walk accept only members whose stored parent is mid itself.
		/// </summary>
		private int[] getChildren(int mid)
		{
			return getDescendents(mid, 1);
		}

		/// <summary>
		/// Depth 2 also accepts members whose grandparent is mid.
		/// </summary>
		private int[] getChildrenAndGrandchildren(int mid)
		{
			return getDescendents(mid, 2);
		}

		/// <summary>
		/// Depth counts parent steps in the local walk, and -1 means no limit.
		/// </summary>
		private int[] getDescendents(int mid, int depth)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents, depth, false);

			if(respose == null || respose.Length == 0)
				return new int[0];

			return respose[0].descendentIds;
		}

		private int[] getLeafDescendents(int mid, int depth)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents, depth, false);

			if(respose == null || respose.Length == 0)
				return new int[0];

			return respose[0].leafDescendentIds;
		}

		private int[] getAncestorCaterpillar(int mid)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar, 0, false);

			if(respose == null || respose.Length == 0)
				return new int[0];

			return respose[0].ancestorCaterpillarIds;
		}

		/// <summary>
		/// A count-only descendant request from the root. It returns -1 when no response came,
		/// which leaves the count unknown.
		/// </summary>
		private int getHierarchyMemberCount()
		{
			return getDescendentCount(0, MemberRelationsRequestDepthConstants.MRReqDepth_AllDescendents);
		}

		private int getChildrenCount(int mid)
		{
			return getDescendentCount(mid, MemberRelationsRequestDepthConstants.MRReqDepth_Children);
		}

		private int getDescendentCount(int mid, int depth)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents, depth, true);

			if(respose == null || respose.Length == 0)
				return -1;

			return respose[0].descendentCount;
		}

		private int getLeafDescendentCount(int mid, int depth)
		{
			MemberRelationsResponse[] respose = getMemberRelations(mid, MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents, depth, true);

			if(respose == null || respose.Length == 0)
				return -1;

			return respose[0].leafDescendentCount;
		}

		/// <summary>
		/// Answers a relation request from _fetchedDHD when the data it needs is known to be
		/// loaded, and otherwise from a seeded cache entry or the server. Local answers walk the
		/// stored parent ids and fill in counts, plus compressed id lists unless countOnly is set.
		/// </summary>
		private MemberRelationsResponse[] getMemberRelations(MemberRelationsRequest request, int[] localeIds)
		{
			if(request == null)
				return new MemberRelationsResponse[0];

			int[] mids = CommonUtils.uncompressStringToIntArray(request.compressedMemberIds);

			if(mids == null || mids.Length == 0)
				return new MemberRelationsResponse[0];

			int[] depthsDescendents = CommonUtils.uncompressStringToIntArray(request.compressedDescRelativeDepth);

			int[] depthsLeafDescendents = CommonUtils.uncompressStringToIntArray(request.compressedLeafDescRelativeDepth);

			int[] rootMemberIds = CommonUtils.uncompressStringToIntArray(request.compressedRootMemberIds);

			// A request for another cube or dimension type gets an empty result.
			if(request.vcubeId != _cubeId)
				return new MemberRelationsResponse[0];

			if(request.dimTypeId != _dimensionTypeId)
				return new MemberRelationsResponse[0];

			// Local answering is allowed when Relationships is loaded for the whole hierarchy, or
			// when every id has the flag for each requested relation under the Relationships bit.
			// One missing flag sends the whole request to the cache or the server.
			bool locallyFilled = true;
			if(!isAllFetched(MetadataFetchOptions_Relationships))
			{
				for(int i = 0; i < mids.Length; i++)
				{
					int fetchedOptions = getFetchedRelationsState(mids[i], MetadataFetchOptions_Relationships);

					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents)
					{
						// Requests built here carry one id and one depth, so index i is 0 and both
						// arrays line up.
						if(depthsDescendents[i] == MemberRelationsRequestDepthConstants.MRReqDepth_Children)
						{
							if((fetchedOptions & FetchedRelations_Children) != FetchedRelations_Children)
							{
								locallyFilled = false;
								break;
							}
						}
						else if(depthsDescendents[i] == MemberRelationsRequestDepthConstants.MRReqDepth_ChildrenAndGrandchildren)
						{
							if((fetchedOptions & FetchedRelations_ChildrenAndGrandChildren) != FetchedRelations_ChildrenAndGrandChildren)
							{
								locallyFilled = false;
								break;
							}
						}
						else
						{
							// Any other depth, including unlimited, requires the AllDescendents
							// flag.
							if((fetchedOptions & FetchedRelations_AllDescendents) != FetchedRelations_AllDescendents)
							{
								locallyFilled = false;
								break;
							}
						}
					}
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents)
					{
						if((fetchedOptions & FetchedRelations_LeafDescendents) != FetchedRelations_LeafDescendents)
						{
							locallyFilled = false;
							break;
						}
					}
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain) == MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain)
					{
						if((fetchedOptions & FetchedRelations_AllAncestors) != FetchedRelations_AllAncestors)
						{
							locallyFilled = false;
							break;
						}
					}
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings) == MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings)
					{
						if((fetchedOptions & FetchedRelations_Siblings) != FetchedRelations_Siblings)
						{
							locallyFilled = false;
							break;
						}
					}
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar) == MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar)
					{
						if((fetchedOptions & FetchedRelations_AncestorCaterpillar) != FetchedRelations_AncestorCaterpillar)
						{
							locallyFilled = false;
							break;
						}
					}
				}
			} 

			if(!locallyFilled)
			{
				// A seeded response is consumed and returned as it is.
				MemberRelationsResponse[] responses = getCachedMemberRelationsResponse(new[] { request });
				if(responses != null)
					return responses;

				Global.DebugMessage("Going remote for getMemberRelations(countOnly: " + request.countOnly.ToString() + ") (in getMemberRelations).", Global.DebugMessageLevel.Info);

				_numCallsToGetMemberRelations++;
				
				MemberRelationsRequest[] requestList = new[] { request };
				HierarchyMemberRelationsResponse[] serverResponse = _odcsWebServiceInterface.getHierarchyMemberRelations(requestList);

				// Callers handle null here like an empty response.
				if(serverResponse == null || serverResponse.Length == 0)
					return null;

				// Server answers are not added to any cache.
				return serverResponse[0].memberRelations;
			}

			List<MemberRelationsResponse> mrss = new List<MemberRelationsResponse>();

			for(int i=0; i<mids.Length; ++i)
			{
				int currentMid = mids[i];
				MemberRelationsResponse mrs = new MemberRelationsResponse();
				List<int> descendentList = new List<int>();
				List<int> leafDescendentList = new List<int>();
				List<int> caterpillarList = new List<int>();
				List<int> ancestorList = new List<int>();
				List<int> siblingList = new List<int>();
				// An id without a slot, other than the root 0, gets an empty response with zero
				// counts.
				if(currentMid == 0 || _fetchedDHDIndexByMemberID.ContainsKey(currentMid))
				{
					int parentMid = 0;
					if(currentMid != 0)
					{
						parentMid = _fetchedDHD.parentMbrIds[_fetchedDHDIndexByMemberID[currentMid]];
					}
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain) == MemberRelationsRequestOptionsConstants.MRReqOptions_ParentChain)
					{
						int current = currentMid;
						int parent = parentMid;
						int rootAid = 0;
						if(rootMemberIds != null && rootMemberIds.Length > i)
						{
							rootAid = rootMemberIds[i];
						}
						// Walks up the stored parents until reaching 0, -1 or the root id, adding
						// each parent. Example: member 40, whose parent is 30, whose parent is 20,
						// whose parent is 0, gets [30, 20]. The walk relies on every ancestor
						// having a slot, which the AllAncestors flag checked above stands for.
						while(parent != 0)
						{
							if(parent == -1)
								break;

							ancestorList.Add(parent);
							if(parent == rootAid)
							{
								break;
							}
							else
							{
								current = parent;
								parent = _fetchedDHD.parentMbrIds[_fetchedDHDIndexByMemberID[current]];
							}
						}
					}

					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents
						|| (request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents
						|| (request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings) == MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings)
					{
						// One pass over all loaded members serves descendants, leaf descendants
						// and siblings for the current id.
						for(int candidateIndex = 0; candidateIndex < _fetchedDHD.mbrIds.Length; candidateIndex++)
						{
							int candidateMid = _fetchedDHD.mbrIds[candidateIndex];
							if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents)
							{
								int currentCandidateMid = candidateMid;
								int currentCandidateParentMid = _fetchedDHD.parentMbrIds[candidateIndex];
								int stepsRemaining = 0;
								bool isMatch = false;
								int maxDepth = -1;
								if(depthsDescendents != null && depthsDescendents.Length > i)
									maxDepth = depthsDescendents[i];
								if(maxDepth == -1)
									maxDepth = int.MaxValue; // all the way to the bottom...
								// Climbs from the candidate's parent, allowing up to maxDepth
								// checks. Example: member 50 has parent 40, whose parent is 30,
								// and descendants of 30 are requested. At depth 1 the first check
								// sees 40 and the loop ends without a match; at depth 2 the second
								// check sees 30 and matches.
								while((stepsRemaining < maxDepth))
								{
									if(currentCandidateParentMid == currentMid)
									{
										isMatch = true;
										break;
									}
									else if(currentCandidateParentMid == 0 || currentCandidateParentMid == -1)
									{
										// top of hierarchy, we are done...
										break;
									}
									else
									{
										currentCandidateMid = currentCandidateParentMid;
										int currentCandidateIndex;
										// A parent without a slot ends the climb without a match,
										// so members whose chain up to the current id passes
										// through an unloaded member are not reported.
										if(!_fetchedDHDIndexByMemberID.TryGetValue(currentCandidateMid, out currentCandidateIndex))
											break;
										currentCandidateParentMid = _fetchedDHD.parentMbrIds[currentCandidateIndex];
										stepsRemaining++;
									}
								}
								if(isMatch)
									descendentList.Add(candidateMid);
							}
							if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents) == MemberRelationsRequestOptionsConstants.MRReqOptions_LeafDescendents)
							{
								int currentCandidateMid = candidateMid;
								int currentCandidateParentMid = _fetchedDHD.parentMbrIds[candidateIndex];
								int stepsRemaining = 0;
								bool isMatch = false;
								int maxDepth = -1;
								if(depthsLeafDescendents != null && depthsLeafDescendents.Length > i)
									maxDepth = depthsLeafDescendents[i];
								if(maxDepth == -1)
									maxDepth = int.MaxValue; // all the way to the bottom...
								while(stepsRemaining < maxDepth)
								{
									if(currentCandidateParentMid == currentMid)
									{
										isMatch = true;
										break;
									}
									else if(currentCandidateParentMid == 0 || currentCandidateParentMid == -1)
									{
										// top of hierarchy, we are done...
										break;
									}
									else
									{
										currentCandidateMid = currentCandidateParentMid;
										int currentCandidateIndex;
										if(!_fetchedDHDIndexByMemberID.TryGetValue(currentCandidateMid, out currentCandidateIndex))
											break;
										currentCandidateParentMid = _fetchedDHD.parentMbrIds[currentCandidateIndex];
										stepsRemaining++;
									}
								}
								// Same climb as above, using the leaf depth; then only members
								// whose leaf flag is set are kept.
								if(isMatch && _fetchedDHD.isLeaf[_fetchedDHDIndexByMemberID[candidateMid]])
									leafDescendentList.Add(candidateMid);
							}

							if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings) == MemberRelationsRequestOptionsConstants.MRReqOptions_Siblings)
							{
								// Siblings share the current id's stored parent. For the root 0,
								// whose parent is taken as 0, this lists the top-level members.
								if(_fetchedDHD.parentMbrIds[candidateIndex] == parentMid)
								{
									if(_fetchedDHD.mbrIds[candidateIndex] != currentMid)
									{
										siblingList.Add(candidateMid);
									}
								}
							}
						}
					}

					// Collects the ancestors as in the parent-chain walk, then takes every loaded
					// member whose parent is one of them.
					if((request.options & MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar) == MemberRelationsRequestOptionsConstants.MRReqOptions_AncestorCaterpillar)
					{
						Dictionary<int, bool> ancestorDict = new Dictionary<int, bool>();

						int current = currentMid;
						int parent = parentMid;
						int rootAid = 0;
						if(rootMemberIds != null && rootMemberIds.Length > i)
						{
							rootAid = rootMemberIds[i];
						}
						while(parent != 0)
						{
							if(parent == -1)
								break;

							ancestorDict.Add(parent, true);
							if(parent == rootAid)
							{
								break;
							}
							else
							{
								current = parent;
								parent = _fetchedDHD.parentMbrIds[_fetchedDHDIndexByMemberID[current]];
							}
						}

						// Reached the root, so the top-level members (whose parent is 0) belong to the caterpillar as well
						if(parent == 0)
						{
							ancestorDict.Add(0, true);
						}

						for(int candidateIndex = 0; candidateIndex < _fetchedDHD.mbrIds.Length; candidateIndex++)
						{
							if(ancestorDict.ContainsKey(_fetchedDHD.parentMbrIds[candidateIndex]))
							{
								caterpillarList.Add(_fetchedDHD.mbrIds[candidateIndex]);
							}
						}
						
						// A non-zero root id that was reached is added as well, since it is not
						// the child of any collected ancestor.
						if(rootAid != 0 && ancestorDict.ContainsKey(rootAid))
						{
							caterpillarList.Add(rootAid);
						}
					}
				}

				// Counts are always filled in; the id lists only when countOnly is false.
				mrs.ancestorCount = ancestorList.Count;
				if(!request.countOnly)
					mrs.compressedAncestorIds = CommonUtils.compressIntArrayToString(ancestorList.ToArray(), 1, false);

				mrs.descendentCount = descendentList.Count;
				if(!request.countOnly)
					mrs.compressedDescendentIds = CommonUtils.compressIntArrayToString(descendentList.ToArray(), 1, false);

				mrs.leafDescendentCount = leafDescendentList.Count;
				if(!request.countOnly)
					mrs.compressedLeafDescendentIds = CommonUtils.compressIntArrayToString(leafDescendentList.ToArray(), 1, false);

				mrs.siblingCount = siblingList.Count;
				if(!request.countOnly)
					mrs.compressedSiblingIds = CommonUtils.compressIntArrayToString(siblingList.ToArray(), 1, false);

				mrs.ancestorCaterpillarCount = caterpillarList.Count;
				if(!request.countOnly)
					mrs.compressedAncestorCaterpillarIds = CommonUtils.compressIntArrayToString(caterpillarList.ToArray(), 1, false);

				mrss.Add(mrs);
			}

			return mrss.ToArray();
		}

		/// <summary>
		/// Requests are compared by their concatenated toXML text, so two arrays match when they
		/// serialize identically, regardless of reference. Two nulls match; a null and a non-null
		/// do not.
		/// </summary>
		private static bool compareRequests<T>(T[] requests1, T[] requests2) where T : class, new()
		{
			if(requests1 == null || requests2 == null)
				return requests1 == requests2;

			if(requests1.Length != requests2.Length)
				return false;

			string x = string.Empty;
			for(int i = 0; i < requests1.Length; i++)
				x += requests1[i].toXML();

			string y = string.Empty;
			for(int i = 0; i < requests2.Length; i++)
				y += requests2[i].toXML();

			return x.Equals(y);
		}

		/// <summary>
		/// The cache dictionaries are keyed by array references, so a newly built request array can
		/// never be found by key lookup; this method scans every key with compareRequests instead.
		/// A hit is removed by default, so each seeded response serves one lookup. The method
		/// returns right after removing, so enumeration does not continue over the changed
		/// dictionary.
		/// </summary>
		private static R[] getCachedResponse<T, R>(Dictionary<T[], R[]> cache, T[] requests, bool removeFromCache = true) where T : class, new()
		{
			if(cache == null)
				return null;

			if(cache.Keys.Count <= 0)
				return null;

			// Compare all requests in detail, no short-cut allowed...
			foreach(T[] request in cache.Keys)
			{
				if(compareRequests<T>(requests, request))
				{
					R[] response = cache[request];
					if(removeFromCache)
						cache.Remove(request);
					return response;
				}
			}

			Global.DebugMessage("FAILED TO GET CACHED RESPONSE WHILE THERE WERE CACHED RESPONSES!"
				, Global.DebugMessageLevel.Info
			);
			// Couldn't find it, just return null...
			return null;
		}

		/// <summary>
		/// Uses the same matching as getCachedResponse without removing anything. It is used to
		/// avoid storing a second entry for an equal request.
		/// </summary>
		private static bool cacheContains<T, R>(Dictionary<T[], R[]> cache, T[] requests) where T : class, new() 
		{
			if(cache == null)
				return false;

			if(cache.Keys.Count <= 0)
				return false;

			// Compare all requests in detail, no short-cut allowed...
			foreach(T[] request in cache.Keys)
			{
				if(compareRequests<T>(requests, request))
					return true;
			}

			return false;
		}

		private VCubeResponse[] getCachedVCubeDetailsResponse(VCubeDetailRequest[] requests)
		{
			return getCachedResponse<VCubeDetailRequest, VCubeResponse>(_getVCubeDetailsCache, requests);
		}

		private MemberRelationsResponse[] getCachedMemberRelationsResponse(MemberRelationsRequest[] requests)
		{
			return getCachedResponse<MemberRelationsRequest, MemberRelationsResponse>(_getMemberRelationsCache, requests);
		}

		private HierarchyMemberPropertyResponse[] getCachedHierarchyMemberPropertiesResponse(HierarchyMemberPropertyRequest[] requests)
		{
			return getCachedResponse<HierarchyMemberPropertyRequest, HierarchyMemberPropertyResponse>(_getHierarchyMemberPropertiesCache, requests);
		}

		/// <summary>
		/// Wrapper so a list of codes can be stored in the generic cache, which requires class
		/// types with a parameterless constructor.
		/// </summary>
		public class MemberIdsRequest
		{
			public string[]		memberCodes;
		}
		/// <summary>
		/// Wrapper holding the compressed id answer for one MemberIdsRequest.
		/// </summary>
		public class MemberIdsResponse
		{
			public string		compressedMemberIds;
		}
		/// <summary>
		/// Returns the compressed ids seeded for exactly this code list, or null. A hit is removed
		/// from the cache.
		/// </summary>
		private string getCachedMemberIdsResponse(string[] requests)
		{
			MemberIdsRequest req = new MemberIdsRequest();
			req.memberCodes = requests;
			MemberIdsResponse[] res = getCachedResponse<MemberIdsRequest, MemberIdsResponse>(_getMemberIdsCache, new[] {req});

			if(res == null || res.Length == 0)
				return null;

			return res[0].compressedMemberIds;
		}

		/// <summary>
		/// Seeds one property-list response unless an equal request is already stored;
		/// getMemberProperties consumes it. The constructor does not replace this cache, so the
		/// field initializer's dictionary is the one used.
		/// </summary>
		internal void cacheMemberPropertyCall(HierarchyMemberPropertyRequest request, HierarchyMemberPropertyResponse response)
		{
			HierarchyMemberPropertyRequest[] hmprros = new[] { request };
			
			if(cacheContains<HierarchyMemberPropertyRequest, HierarchyMemberPropertyResponse>(_getHierarchyMemberPropertiesCache, hmprros))
				return;

			_getHierarchyMemberPropertiesCache.Add(hmprros, new[] { response });
		}
		/// <summary>
		/// Seeds the answer to one getMemberIds request, so a later getMemberIds call with the same
		/// code list reads it instead of going to the server.
		/// </summary>
		private void cacheMemberIdsCall(string[] request, String response)
		{
			MemberIdsRequest miReq = new MemberIdsRequest();
			miReq.memberCodes = request;
			MemberIdsRequest[] miRequests = new[] { miReq };
			
			if(cacheContains<MemberIdsRequest, MemberIdsResponse>(_getMemberIdsCache, miRequests))
				return;

			MemberIdsResponse miRes = new MemberIdsResponse();
			miRes.compressedMemberIds = response;
			_getMemberIdsCache.Add(miRequests, new[] { miRes });
		}

		// Batch MetadataFetcher creation shenanigans (that includes root-member fetching as well, but we didn't have the time to split them out, argh)...
		internal static Dictionary<int, MetadataFetcher> initializeFromCubeInfo(ServerProviderInterface serverProviderInterface, int cubeId, VCubeComponentDTOHolder cubeInfo, DimHierDetails[] dhds)
		{
			// Creates one fetcher per dimension type found in both cubeInfo and dhds. It first
			// seeds per-dimension caches so each constructor finds its header, count,
			// root-descendant relation and initial details responses ready. The seeding makes at
			// most one count call, one relation call and one details call for all dimensions
			// together. Returns an empty dictionary when batching is off, an input is missing,
			// nothing overlaps, or anything throws.
			if(!_allowBatchPreFetch)
				return new Dictionary<int, MetadataFetcher>();

			if(serverProviderInterface == null || cubeInfo == null || dhds == null || dhds.Length == 0)
				return new Dictionary<int, MetadataFetcher>();

			try
			{
				// Produce reference index to dimensionTypeId array:
				Dictionary<int, int> dictDimensionTypeIndexByDimensionTypeId = new Dictionary<int, int>();
				// For a repeated dimension type, the first position wins. That position also
				// indexes dimensionTypeRoles, hierarchyDTOs and pinnedDateTimes below.
				for(int i = 0; i < cubeInfo.dimensionTypes.Length; i++)
				{
					int dimensionTypeId = cubeInfo.dimensionTypes[i];
					if(!dictDimensionTypeIndexByDimensionTypeId.ContainsKey(dimensionTypeId))
						dictDimensionTypeIndexByDimensionTypeId.Add(dimensionTypeId, i);
				}
				if(dictDimensionTypeIndexByDimensionTypeId.Count <= 0)
					return new Dictionary<int, MetadataFetcher>();

				// Produce reference to DimHierDetails array by dimensionTypeId:
				Dictionary<int, DimHierDetails> dictDimHierDetailsByDimensionTypeId = dhds.ToDictionary(dhd => dhd.dimTypeId, dhd => dhd);

				// Prepare lists that intersect the cubeInfo dimension type IDs and those of the DimHierDetails supplied:
				List<int> dimensionTypeIdsToPrepareEventually = new List<int>();
				// Only dimension types present in both inputs are prepared. A repeated dimTypeId
				// in dhds has already made ToDictionary throw, which the catch turns into an empty
				// result.
				foreach(int dimensionTypeId in dictDimensionTypeIndexByDimensionTypeId.Keys)
				{
					if(dictDimHierDetailsByDimensionTypeId.ContainsKey(dimensionTypeId))
						dimensionTypeIdsToPrepareEventually.Add(dimensionTypeId);
				}
				if(dimensionTypeIdsToPrepareEventually.Count <= 0)
					return new Dictionary<int, MetadataFetcher>();

				int[] hierarchyMemberLocaleIds = serverProviderInterface.getLocaleids();

				// Prepare above-wide caches:
				Dictionary<int, Dictionary<VCubeDetailRequest[], VCubeResponse[]>> getVCubeDetailsCacheByDimensionTypeId = new Dictionary<int, Dictionary<VCubeDetailRequest[], VCubeResponse[]>>();
				Dictionary<int, Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]>> getMemberRelationsCacheByDimensionTypeId = new Dictionary<int, Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]>>();
				foreach(int dimensionTypeId in dimensionTypeIdsToPrepareEventually)
				{
					getVCubeDetailsCacheByDimensionTypeId.Add(dimensionTypeId, new Dictionary<VCubeDetailRequest[], VCubeResponse[]>());
					getMemberRelationsCacheByDimensionTypeId.Add(dimensionTypeId, new Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]>());
				}

				// Do above-wide vcubeDetails for all dimensions, pass it on to each installer (which could not know about each other to accomplish this because it is before hierarchy pinning...):
				foreach(int dimensionTypeId in dimensionTypeIdsToPrepareEventually)
				{
					Dictionary<VCubeDetailRequest[], VCubeResponse[]> dict = getVCubeDetailsCacheByDimensionTypeId[dimensionTypeId];

					int dimensionTypeIdIndex = dictDimensionTypeIndexByDimensionTypeId[dimensionTypeId];

					// Seeds the header response with a request built exactly like
					// fetchHierarchyInfo's, answered by the caller's DimHierDetails instead of a
					// server call.
					VCubeDetailRequest vdr = new VCubeDetailRequest();
					vdr.dimTypeIds = new int[] { cubeInfo.dimensionTypes[dimensionTypeIdIndex] };
					vdr.compressedMemberIds = new string[] { null };
					vdr.options = Constants.VCubeDetailRequestFlag_Basic 
									| Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels
									;
					vdr.vcubeId = cubeId;

					VCubeResponse vr = new VCubeResponse();
					vr.axes = new DimHierDetails[1];
					vr.axes[0] = dictDimHierDetailsByDimensionTypeId[dimensionTypeId];

					dict.Add(new[] { vdr }, new[] { vr });
				}

				// Do above-wide getMemberRelations for all dimensions, pass it on to each installer (which could not know about each other to accomplish this because it is before hierarchy pinning...):
				Dictionary<int, int> rootDescendentCount = new Dictionary<int, int>(); // main reason for existence is number of members above-wide.  Member relationships cached is more of a "side-effect" that reduces total number of server calls during fast-entry selection.
				// The count-only root request matches the one getHierarchyMemberCount builds, so
				// each constructor reads its count from the cache.
				if(initialMetadataFetchOptionsNeedsCount())
				{
					Dictionary<int, MemberRelationsResponse> descendentResponse = cacheMemberRelationsRootDescendents(cubeId, serverProviderInterface, dimensionTypeIdsToPrepareEventually, null, getMemberRelationsCacheByDimensionTypeId, true); // VEDS count...
					foreach(KeyValuePair<int, MemberRelationsResponse> dimensionTypeIdToMemberRelationsResponse in descendentResponse)
					{
						MemberRelationsResponse mrs = dimensionTypeIdToMemberRelationsResponse.Value;
						rootDescendentCount.Add( dimensionTypeIdToMemberRelationsResponse.Key, mrs.descendentCount); 
					}
				}

				Dictionary<int, int> dictModMetadataFetchOptionsByDimensionTypeId = new Dictionary<int, int>(); // for the rest of the cacheing we need modified metadataFetchOptions...
				foreach(int dimensionTypeId in dimensionTypeIdsToPrepareEventually)
				{
					int count;
					if(!rootDescendentCount.TryGetValue(dimensionTypeId, out count))
						count = -1;

					// Dimensions without a count get -1, which yields None when a count is needed.
					dictModMetadataFetchOptionsByDimensionTypeId.Add(dimensionTypeId, getInitialMetadataFetchOptions(count));
				}
				// Dimensions whose options came out None are skipped. The rest get their full
				// root-descendant list, in a request built to match each constructor's
				// fetchDescendents call on the root.
				Dictionary<int, MemberRelationsResponse> bigResult = cacheMemberRelationsRootDescendents(cubeId, serverProviderInterface, dimensionTypeIdsToPrepareEventually, dictModMetadataFetchOptionsByDimensionTypeId, getMemberRelationsCacheByDimensionTypeId, false); // Big real call...

				// Transpose what happened (we have big results) in above-wide fetch (IE we need to explicitly cache results to the root member individually because that is also a thing--MRReqDepth_Descendents request from root as if it was a member)...
				Dictionary<int, int[]> dictRootDescendentsByDimensionTypeId = new Dictionary<int, int[]>();
				foreach(KeyValuePair<int, MemberRelationsResponse> dimensionTypeIdToMemberRelationsResponse in bigResult)
				{
					MemberRelationsResponse mrr = dimensionTypeIdToMemberRelationsResponse.Value;
					if(mrr.descendentIds != null && mrr.descendentIds.Length >= 0)
						dictRootDescendentsByDimensionTypeId.Add(dimensionTypeIdToMemberRelationsResponse.Key, mrr.descendentIds);
				}

				List<VCubeDetailRequest> queuedVCubeDetailRequests = new List<VCubeDetailRequest>();

				foreach(int dimensionTypeId in dictRootDescendentsByDimensionTypeId.Keys)
				{
					// Applies the same role-based additions fetchMembersEx makes, so the queued
					// request asks for the flags the constructor will ask for. A cache hit still
					// requires the constructor's own request to serialize identically.
					int metadataFetchOptions = dictModMetadataFetchOptionsByDimensionTypeId[dimensionTypeId];

					metadataFetchOptions = modifyMetadataFetchOptions(cubeInfo.dimensionTypeRoles[dictDimensionTypeIndexByDimensionTypeId[dimensionTypeId]], metadataFetchOptions);

					int options = getVCubeDetailRequestOptions(metadataFetchOptions);

					VCubeDetailRequest vcubeDetailsRequest = new VCubeDetailRequest();
					vcubeDetailsRequest.compressedMemberIds = new[] { dictRootDescendentsByDimensionTypeId[dimensionTypeId].compress<int>(1, false) };
					vcubeDetailsRequest.dimTypeIds = new[] { dimensionTypeId };
					vcubeDetailsRequest.options = options;
					vcubeDetailsRequest.vcubeId = cubeId;

					queuedVCubeDetailRequests.Add(vcubeDetailsRequest);
				}
				// Makes one consolidated getVCubeDetails call and splits the answers back per
				// dimension type into the seeded caches.
				handleVCubeDetailsCaching(serverProviderInterface, queuedVCubeDetailRequests, getVCubeDetailsCacheByDimensionTypeId);

				// Now install all the MetadataFetchers into the dictionary that we set out in the beginning as _the_ replacement for the original...
				Dictionary<int, MetadataFetcher> metadataFetchersByDimensionTypeId = new Dictionary<int, MetadataFetcher>();

				foreach(int dimensionTypeId in dimensionTypeIdsToPrepareEventually)
				{
					int index = dictDimensionTypeIndexByDimensionTypeId[dimensionTypeId];
					// Each constructor runs now and consumes its seeded entries. Role, hierarchy
					// id and pinned time come from the same cubeInfo position as the dimension
					// type.
					MetadataFetcher fetcher = new MetadataFetcher(serverProviderInterface, cubeId, cubeInfo.dimensionTypeRoles[index], dimensionTypeId, cubeInfo.hierarchyDTOs[index].ID, cubeInfo.pinnedDateTimes[index], getVCubeDetailsCacheByDimensionTypeId[dimensionTypeId], getMemberRelationsCacheByDimensionTypeId[dimensionTypeId]);
					metadataFetchersByDimensionTypeId.Add(dimensionTypeId, fetcher);
				}
				return metadataFetchersByDimensionTypeId;
			}
			catch(Exception e)
			{
				Global.DebugMessage("Batch MetadataFetcher creation failed, falling back to traditional individual creation."
					, Global.DebugMessageLevel.Info
				);
				Global.DebugMessage(e.StackTrace
					, Global.DebugMessageLevel.Dev
				);
				// Fetchers already created are discarded, and the caller gets an empty dictionary.
				return new Dictionary<int, MetadataFetcher>();
			}
		}

		/// <summary>
		/// Preloads details for the given codes and ids across several fetchers using batched
		/// calls. Codes not yet mapped are resolved in one getMemberIds call, whose answers are
		/// seeded into each fetcher's id cache and consumed by its getMemberIds. Each fetcher's
		/// missing details are then requested in one consolidated getVCubeDetails call, seeded into
		/// its details cache, and read back by fetchMembers. Failures are logged, and whatever was
		/// already loaded stays.
		/// </summary>
		internal static void fetchMemberStrings(ServerProviderInterface serverProviderInterface, int cubeId, Dictionary<int, MetadataFetcher> metadataFetchersByDimensionTypeId, Dictionary<int, List<string>> memberCodesByDimensionTypeId = null, Dictionary<int, List<int>> memberIdsByDimensionTypeId = null, Dictionary<int, MetaDataEntity.DisplayMode> displayModesByDimensionTypeId = null)
		{
			if(!_allowBatchPreFetch)
				return;

			if(serverProviderInterface == null || metadataFetchersByDimensionTypeId == null || metadataFetchersByDimensionTypeId.Count <= 0)
				return;

			Global.DebugMessage("MetadataFetcher::fetchMemberStrings begin."
				, Global.DebugMessageLevel.Dev
			);

			try
			{
				Dictionary<int, List<int>> cachedMemberIdsByDimensionTypeId = new Dictionary<int, List<int>>();
				if(memberCodesByDimensionTypeId != null && memberCodesByDimensionTypeId.Count > 0)
				{
					Dictionary<int, List<String>> unknownMemberCodesByDimensionTypeId = new Dictionary<int, List<String>>();
					foreach(KeyValuePair<int, List<String>> kvp in memberCodesByDimensionTypeId)
					{
						int key = kvp.Key;
						List<String> requestedMemberCodes = kvp.Value;

						MetadataFetcher metadataFetcher;
						if(metadataFetchersByDimensionTypeId.TryGetValue(key, out metadataFetcher) && metadataFetcher != null)
						{
							MetaDataEntity.DisplayMode displayMode;
							if(displayModesByDimensionTypeId == null || !displayModesByDimensionTypeId.TryGetValue(key, out displayMode))
								displayMode = MetaDataEntity.DisplayMode.Code;

							List<int> alreadyFetchedMemberIds;
							// Splits the requested codes into those that still need the server and
							// the non-zero ids already known for the rest.
							List<String> unfetchedMemberCodes = getUnfetchedMemberCodes(metadataFetcher, requestedMemberCodes.ToArray(), out alreadyFetchedMemberIds);

							if(unfetchedMemberCodes != null && unfetchedMemberCodes.Count > 0)
								unknownMemberCodesByDimensionTypeId.Add(key, unfetchedMemberCodes);

							if(alreadyFetchedMemberIds != null && alreadyFetchedMemberIds.Count > 0)
								cachedMemberIdsByDimensionTypeId.addList(key, alreadyFetchedMemberIds, true);
						}
					}

					List<MemberIdRequest> miRequests = new List<MemberIdRequest>();
					foreach(KeyValuePair<int, List<String>> kvp in unknownMemberCodesByDimensionTypeId)
					{
						MemberIdRequest miRequest = new MemberIdRequest();
						miRequest.dimensionTypeId = kvp.Key;
						miRequest.memberCodes = kvp.Value.ToArray();

						miRequests.Add(miRequest);
					}

					if(miRequests.Count > 0)
					{
						getMemberIdsRequest request = new getMemberIdsRequest();
						request.vcubeId = cubeId;
						request.memberIdRequestList = miRequests.ToArray();

						String[] serverResult = serverProviderInterface.getODCS().getMemberIds(request);

						if(serverResult != null && serverResult.Length != 0)
						{
							// Answers are paired with the MemberIdRequests by position, one per
							// dimension type.
							for(int i=0; i<serverResult.Length; ++i)
							{
								String compressedMemberIdResult = serverResult[i];
								MemberIdRequest miRequest = miRequests[i];

								int localDimensionTypeId = miRequest.dimensionTypeId;
								String[] localMemberCodes = miRequest.memberCodes;

								MetadataFetcher metadataFetcher;
								if(metadataFetchersByDimensionTypeId.TryGetValue(localDimensionTypeId, out metadataFetcher) && metadataFetcher != null)
								{
									// The seeded code list is built from the same codes that
									// getMemberIds recomputes below, so the lookup there finds it.
									metadataFetcher.cacheMemberIdsCall(localMemberCodes, compressedMemberIdResult);

									// Zero ids mean unresolved codes and are left out of the
									// detail preload.
									cachedMemberIdsByDimensionTypeId.addList(localDimensionTypeId, compressedMemberIdResult.uncompress<int>().Where(mid => mid != 0).ToList(), true);
								}
							}
						}
					}

					foreach(KeyValuePair<int, List<String>> kvp in unknownMemberCodesByDimensionTypeId)
					{
						int key = kvp.Key;
						String[] localMemberCodes = kvp.Value.ToArray();

						MetadataFetcher metadataFetcher;
						if(metadataFetchersByDimensionTypeId.TryGetValue(key, out metadataFetcher) && metadataFetcher != null)
						{
							MetaDataEntity.DisplayMode displayMode;
							if(displayModesByDimensionTypeId == null || !displayModesByDimensionTypeId.TryGetValue(key, out displayMode))
								displayMode = MetaDataEntity.DisplayMode.Code;

							int metadataFetchOptions = Hierarchy.getMetadataFetchOptions(displayMode);

							List<String> nonMembers;
							// This consumes the seeded answer and records code-to-id mappings and
							// failed codes in the fetcher.
							metadataFetcher.getMemberIds(localMemberCodes, out nonMembers); // can't get all of the other metadata for a member or easily make one without its ID being fetched (which happens above)
						}
					}
				}

				if(memberIdsByDimensionTypeId != null && memberIdsByDimensionTypeId.Count > 0)
				{
					foreach(KeyValuePair<int, List<Int32>> kvp in memberIdsByDimensionTypeId)
					{
						int key = kvp.Key;
						List<int> earlierFetchedMemberIds = kvp.Value;

						cachedMemberIdsByDimensionTypeId.addList(key, earlierFetchedMemberIds.Where(mid => mid != 0).ToList() /* don't request the root member (doesn't really exist)...*/, false);
					}
				}

				// metadataFetchersByDimensionTypeId needs fetching of these member ids performed...
				if(cachedMemberIdsByDimensionTypeId.Count > 0)
				{
					// Requests are built from each fetcher's own state, so only the bits it still
					// lacks are requested.
					List<VCubeDetailRequest> remainingVCubeDetailsRequests = new List<VCubeDetailRequest>();
					foreach(KeyValuePair<int, List<Int32>> kvp in cachedMemberIdsByDimensionTypeId)
					{
						int key = kvp.Key;
						int[] memberIds = kvp.Value.ToArray();

						if(memberIds != null && memberIds.Length > 0)
						{
							MetadataFetcher metadataFetcher;
							if(metadataFetchersByDimensionTypeId.TryGetValue(key, out metadataFetcher) && metadataFetcher != null)
							{
								MetaDataEntity.DisplayMode displayMode;
								if(displayModesByDimensionTypeId == null || !displayModesByDimensionTypeId.TryGetValue(key, out displayMode))
									displayMode = MetaDataEntity.DisplayMode.Code;

								int metadataFetchOptions = Hierarchy.getMetadataFetchOptions(displayMode);
								metadataFetchOptions = metadataFetchOptions | MetadataFetchOptions_Code; // this function already exists, this one can only use IDs for everything right now [makes more sense this way and doesn't cost time up front as is happens later in the game, also is from Desc, Code, or Name mode--but Relationships stuff probably won't be orders of magnitude off by only Desc, Code, or Name modes]...

								VCubeDetailRequest[] vdrs = metadataFetcher.getVCubeDetailsRequests(memberIds, metadataFetchOptions);
								if(vdrs != null)
									remainingVCubeDetailsRequests.AddRange(vdrs);
							}
						}
					}

					// These are the fetchers' live cache dictionaries, so
					// handleVCubeDetailsCaching writes straight into them.
					Dictionary<int, Dictionary<VCubeDetailRequest[], VCubeResponse[]>> getVCubeDetailsCacheByDimensionTypeId = metadataFetchersByDimensionTypeId.ToDictionary(kvp => kvp.Key, kvp => kvp.Value._getVCubeDetailsCache);

					handleVCubeDetailsCaching(serverProviderInterface, remainingVCubeDetailsRequests, getVCubeDetailsCacheByDimensionTypeId);

					foreach(KeyValuePair<int, List<Int32>> kvp in cachedMemberIdsByDimensionTypeId)
					{
						int key = kvp.Key;
						List<int> memberIds = kvp.Value;

						MetadataFetcher metadataFetcher;
						if(metadataFetchersByDimensionTypeId.TryGetValue(key, out metadataFetcher) && metadataFetcher != null)
						{
							MetaDataEntity.DisplayMode displayMode;
							if(displayModesByDimensionTypeId == null || !displayModesByDimensionTypeId.TryGetValue(key, out displayMode))
								displayMode = MetaDataEntity.DisplayMode.Code;

							int metadataFetchOptions = Hierarchy.getMetadataFetchOptions(displayMode);
							metadataFetchOptions = metadataFetchOptions | MetadataFetchOptions_Code; // this function already exists, this one can only use IDs for everything right now [makes more sense this way and doesn't cost time up front as is happens later in the game, also is from Desc, Code, or Name mode--but Relationships stuff probably won't be orders of magnitude off by only Desc, Code, or Name modes]...

							// fetchMembers rebuilds the requests from the same ids and bits, and
							// reads the seeded responses when they serialize identically.
							metadataFetcher.fetchMembers(memberIds.ToArray(), metadataFetchOptions);
						}
					}
				}
			}
			catch(Exception e)
			{
				// Entries already seeded and members already loaded stay in place.
				Global.DebugMessage("Batch MetadataFetcher fetch of member information failed, falling back to traditional individual fetches."
					, Global.DebugMessageLevel.Info
				);
				Global.DebugMessage(e.StackTrace
					, Global.DebugMessageLevel.Dev
				);
			}

			Global.DebugMessage("MetadataFetcher::fetchMemberStrings end."
				, Global.DebugMessageLevel.Dev
			);
		}

		/// <summary>
		/// Merges queued requests that share the same option flags into one request per flag value.
		/// A new dimension type is appended with its id list; a repeated one gets the union of the
		/// ids, in first-seen order. Example: ids {2, 3} merged with {1, 2} for the same dimension
		/// give {2, 3, 1}. The first request of each flag value is changed in place.
		/// </summary>
		private static Dictionary<int, VCubeDetailRequest> consolidateVCubeDetailRequests(List<VCubeDetailRequest> queuedVCubeDetailRequests)
		{
			if(queuedVCubeDetailRequests == null)
				return new Dictionary<int, VCubeDetailRequest>();

			Dictionary<int, VCubeDetailRequest> requestsByOption = new Dictionary<int, VCubeDetailRequest>();
			foreach(VCubeDetailRequest request in queuedVCubeDetailRequests)
			{
				int options = request.options;
				if(!requestsByOption.TryGetValue(options, out VCubeDetailRequest request2))
				{
					requestsByOption.Add(options, request);
				}
				else
				{
					// We need to unite this query with an existing query, so first turn the back into a dictionary...
					Dictionary<int, int> dimensionTypeIndexByDimensionTypeId = new Dictionary<int, int>(request2.dimTypeIds.Length);
					for(int i=0; i<request2.dimTypeIds.Length; ++i)
					{
						int dimensionTypeId = request2.dimTypeIds[i];									
						if(!dimensionTypeIndexByDimensionTypeId.ContainsKey(dimensionTypeId))
							dimensionTypeIndexByDimensionTypeId.Add(dimensionTypeId, i);
					}

					for(int i=0; i<request.dimTypeIds.Length; ++i) // QUEUELOOP
					{
						if(request.compressedMemberIds == null || request.compressedMemberIds.Length <= i || request.compressedMemberIds[i] == null)
						{
							Global.DebugMessage("queuedVCubeDetailRequest.compressedMemberIds is missing.  This should not happen."
								, Global.DebugMessageLevel.Info
							);
						}

						int dimensionTypeId = request.dimTypeIds[i];

						int dimensionTypeIdIndex;
						if(!dimensionTypeIndexByDimensionTypeId.TryGetValue(dimensionTypeId, out dimensionTypeIdIndex))
						{
							List<int> dimensionTypeIds = request2.dimTypeIds.ToList();
							dimensionTypeIds.Add(dimensionTypeId);
							request2.dimTypeIds = dimensionTypeIds.ToArray();

							List<string> compressedMemberIds = request2.compressedMemberIds.ToList();
							compressedMemberIds.Add(request.compressedMemberIds[i]);
							request2.compressedMemberIds = compressedMemberIds.ToArray();

							dimensionTypeIndexByDimensionTypeId.Add(dimensionTypeId, dimensionTypeIds.Count - 1);
						}
						else
						{
							// We want to unite with an existing query, so collect the member IDs of both requests without duplicates...
							int[] currentResult = request2.compressedMemberIds[dimensionTypeIdIndex].uncompress<int>();
							Dictionary<int, bool> currentResultsByMemberID = new Dictionary<int, bool>(currentResult.Length);
							for(int j=0; j<currentResult.Length; ++j)
							{
								int mid = currentResult[j];
								if(!currentResultsByMemberID.ContainsKey(mid))
									currentResultsByMemberID.Add(mid, true);								
							}
	
							List<int> newMemberIds = currentResult.ToList();
	
							foreach(int mid in request.compressedMemberIds[i].uncompress<int>())
							{
								if(!currentResultsByMemberID.ContainsKey(mid))
								{
									newMemberIds.Add(mid);
									currentResultsByMemberID.Add(mid, true);
								}
							}
							// Replace the query with an updated query that contains all of the ids requested by either query...
							request2.compressedMemberIds[dimensionTypeIdIndex] = newMemberIds.ToArray().compress<int>(1, false); // replace...
						}
					} // end for[QUEUELOOP]
				} // end else [if a query with the given disambiguator (set of options) does not exist]
			} // end foreach[queuedVCubeDetailRequests]

			return requestsByOption;
		}

		/// <summary>
		/// Sends one root-descendant request per dimension type in a single server call and pairs
		/// the answers with the requests by position. Each answer is stored in that dimension's
		/// relation cache under a one-element request array. The answer per dimension is returned
		/// when exactly one came back. When optionsByDimensionTypeId is given, dimensions whose
		/// options are None are skipped.
		/// </summary>
		private static Dictionary<int, MemberRelationsResponse> cacheMemberRelationsRootDescendents(int cubeId, ServerProviderInterface serverProviderInterface, List<int> applicableDimensionTypeIds, Dictionary<int, int> optionsByDimensionTypeId, Dictionary<int, Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]>> getMemberRelationsCacheByDimensionTypeId, bool countOnly)
		{
			Dictionary<int, MemberRelationsResponse> returnValue = new Dictionary<int, MemberRelationsResponse>();

			// Kick off the BIG CALL by kicking off a bunch of smaller related calls for each dimType/hier combo...
			Dictionary<int, MemberRelationsRequest> requestsByDimensionTypeId = new Dictionary<int, MemberRelationsRequest>();
			foreach(int dimensionTypeId in applicableDimensionTypeIds)
			{
				// Every dimension in the list must have an entry here, because the indexer throws
				// for a missing key.
				if(optionsByDimensionTypeId != null && optionsByDimensionTypeId[dimensionTypeId] == MetadataFetchOptions_None)
				{
					continue;
				}
				MemberRelationsRequest mrr = new MemberRelationsRequest();
				mrr.countOnly = countOnly;
				mrr.compressedDescRelativeDepth = CommonUtils.compressIntArrayToString(new[] { MemberRelationsRequestDepthConstants.MRReqDepth_AllDescendents }, 0, false);
				mrr.dimTypeId = dimensionTypeId;
				mrr.compressedMemberIds = CommonUtils.compressIntArrayToString(new[] { 0 /* root member */ }, 0, false);
				mrr.options = MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents;
				mrr.vcubeId = cubeId;
				requestsByDimensionTypeId.Add(dimensionTypeId, mrr);
			}

			List<MemberRelationsRequest> mrrList = new List<MemberRelationsRequest>();
			foreach(int dimensionTypeId in requestsByDimensionTypeId.Keys)
			{
				MemberRelationsRequest mrr = requestsByDimensionTypeId[dimensionTypeId];
				mrrList.Add(mrr);
			}
			HierarchyMemberRelationsResponse[] hmrrs = serverProviderInterface.getMetaData().getHierarchyMemberRelations(mrrList.ToArray());

			if(hmrrs != null && hmrrs.Length != 0)
			{
				for(int i=0; i<hmrrs.Length; ++i)
				{
					HierarchyMemberRelationsResponse hmrr = hmrrs[i];
					if(hmrr == null) // how did we get here?
						continue;

					MemberRelationsRequest mrr = mrrList[i];
					if(mrr == null) // how did we get here?
						continue;

					int dimTypeIdFromMrr = mrr.dimTypeId;
					MemberRelationsResponse[] mrrs = hmrr.memberRelations;
					if(mrrs == null || mrrs.Length == 0)
						continue;
					else
					{
						if(mrrs != null && mrrs.Length == 1)
							returnValue.Add(dimTypeIdFromMrr, mrrs[0]);
						// Each key is a new array, so Add never collides, and an equal earlier
						// request stays as a separate entry.
						getMemberRelationsCacheByDimensionTypeId[dimTypeIdFromMrr].Add(new[] { mrr }, mrrs);
					}
				} // end for				
			} // end if

			return returnValue;
		}

		/// <summary>
		/// After one consolidated call, response i belongs to consolidated request i, and its axis
		/// j belongs to that request's dimension type j and id list j. Each piece becomes a
		/// one-dimension request and response, and all pieces of one dimension are stored as a
		/// single cache entry, in request order. Example: requests R1 (dims [7, 9]) and R2 (dims
		/// [7]) give dimension 7 the entry [R1 for 7, R2 for 7] and dimension 9 the entry [R1 for
		/// 9].
		/// </summary>
		private static void handleVCubeDetailsCaching(ServerProviderInterface serverProviderInterface, List<VCubeDetailRequest> requests, Dictionary<int, Dictionary<VCubeDetailRequest[], VCubeResponse[]>> getVCubeDetailsCacheByDimensionTypeId)
		{
			if(serverProviderInterface == null)
				return;

			if(requests == null || requests.Count <= 0)
				return;

			if(getVCubeDetailsCacheByDimensionTypeId == null || getVCubeDetailsCacheByDimensionTypeId.Count <= 0)
				return;

			// Unite all of the requests that have the same options...
			Dictionary<int, VCubeDetailRequest> requestsByOption = consolidateVCubeDetailRequests(requests);

			if(requestsByOption == null || requestsByOption.Count <= 0)
				return;

			// Values is read once, so the array order used for the call is the order the responses
			// are matched against.
			VCubeDetailRequest[] rawVCubeDetailsRequests = requestsByOption.Values.ToArray();

			getVCubeDetailsRequest vcubeDetailsRequest = new getVCubeDetailsRequest();
			vcubeDetailsRequest.requestList = rawVCubeDetailsRequests;
			vcubeDetailsRequest.localeIdList = serverProviderInterface.getLocaleids();

			VCubeResponse[] rawVcubeDetails = serverProviderInterface.getMetaData().getVCubeDetails(vcubeDetailsRequest);

			if(rawVcubeDetails == null || rawVcubeDetails.Length == 0)
				return;

			// Make lists that contain the dimTypeId as index into matching requests and responses...
			Dictionary<int, List<VCubeDetailRequest>> vdrsUnglardedByDimensionTypeId = new Dictionary<int, List<VCubeDetailRequest>>();
			Dictionary<int, List<VCubeResponse>> vdrsUnglardedByDimensionTypeId2 = new Dictionary<int, List<VCubeResponse>>();
			for(int i = 0; i < rawVcubeDetails.Length; i++)
			{
				VCubeResponse response = rawVcubeDetails[i];
				VCubeDetailRequest request = rawVCubeDetailsRequests[i];
				for(int j = 0; j < response.axes.Length; j++)
				{
					DimHierDetails dhd = response.axes[j];
					int dimensionTypeId = request.dimTypeIds[j];
					VCubeDetailRequest req = new VCubeDetailRequest();
					req.compressedMemberIds = new[] { request.compressedMemberIds[j] };
					req.dimTypeIds = new int[] { dimensionTypeId };
					req.options = request.options;
					req.vcubeId = request.vcubeId;
					VCubeResponse res = new VCubeResponse();
					res.axes = new[] { dhd };

					List<VCubeDetailRequest> requestsForDimensionType;
					if(!vdrsUnglardedByDimensionTypeId.TryGetValue(dimensionTypeId, out requestsForDimensionType)) 
					{
						requestsForDimensionType = new List<VCubeDetailRequest>();
						vdrsUnglardedByDimensionTypeId.Add(dimensionTypeId, requestsForDimensionType);
					}
					requestsForDimensionType.Add(req);

					List<VCubeResponse> responsesForDimensionType;
					if(!vdrsUnglardedByDimensionTypeId2.TryGetValue(dimensionTypeId, out responsesForDimensionType))
					{
						responsesForDimensionType = new List<VCubeResponse>();
						vdrsUnglardedByDimensionTypeId2.Add(dimensionTypeId, responsesForDimensionType);
					}
					responsesForDimensionType.Add(res);
				}
			}

			// Store results in the _getVCubeDetailsCache by dimension type ID...
			foreach(KeyValuePair<int, List<VCubeDetailRequest>> dimTypeIdToVCubeDetailsRequests in vdrsUnglardedByDimensionTypeId)
			{
				int dimTypeId = dimTypeIdToVCubeDetailsRequests.Key;
				VCubeDetailRequest[] dimensionRequests = dimTypeIdToVCubeDetailsRequests.Value.ToArray();
				VCubeResponse[] dimensionResponses = vdrsUnglardedByDimensionTypeId2[dimTypeId].ToArray();
				Dictionary<VCubeDetailRequest[], VCubeResponse[]> getter;
				// Dimensions without a cache dictionary here get nothing, and an equal entry
				// already stored is not duplicated.
				if(getVCubeDetailsCacheByDimensionTypeId.TryGetValue(dimTypeId, out getter))
				{
					if(!cacheContains<VCubeDetailRequest, VCubeResponse>(getter, dimensionRequests))
						getter.Add(dimensionRequests, dimensionResponses);
				}
			}
		}

		/// <summary>
		/// Uses the fetcher's code mapping and failure list. Both outputs are null when no codes
		/// were given.
		/// </summary>
		private static List<String> getUnfetchedMemberCodes(MetadataFetcher metadataFetcher, String[] mcodes, out List<int> alreadyFetchedMemberIds)
		{
			alreadyFetchedMemberIds = null;

			UnfetchedMemberInformation mcui = metadataFetcher.getUnfetchedMemberInformation(mcodes);
			if(mcui == null)
				return null;

			alreadyFetchedMemberIds = mcui.memberIds.Where(mid => mid != 0).ToList();

			return mcui.unfetchedMemberCodes;
		}

		// Soon to be changeable to some kind of real configurability
		public const int MetadataFetchOptions_Relationships			= 2;
		/// <summary>
		/// 100 is the sum of the Code (4), Name (32) and Desc (64) bits, so it is used as a mask
		/// covering all three.
		/// </summary>
		public const int MetadataFetchOptions_CodeNameDesc			= 100;

		/// <summary>
		/// These single-bit options, together with Relationships (2), are the bits tracked per
		/// member and counted per hierarchy.
		/// </summary>
		public const int MetadataFetchOptions_Code					= 4;
		public const int MetadataFetchOptions_Name					= 32;
		public const int MetadataFetchOptions_Desc					= 64; // DE19685 -- we must have desc sometimes, lets just stop with the crazy FMS-early-return-by-centage way of just escaping OE at this point...

		// WE ACTUALLY DO USE THESE TO PROPERTLY FETCH TOP-LEVEL MEMBERS BRIEFLY ONLY (WHEN relationships THREHOLD is exceeded)...
		public const int MetadataFetchOptions_None					= 0;

		/// <summary>
		/// Private bits, added by modifyMetadataFetchOptions rather than requested by callers.
		/// </summary>
		private const int MetadataFetchOptions_AccountMemberInfo		= 8;
		private const int MetadataFetchOptions_UserReadableMembers	= 16;

		/// <summary>
		/// Static and shared by all instances; getInitialMetadataFetchOptions reads them. With
		/// these values, once the count is known, relationships are always loaded at construction,
		/// and codes, names and descriptions only for hierarchies of up to 30000 members.
		/// </summary>
		private static long _fetchRelationshipsProgressivelyThreshold = int.MaxValue;
		private static long _fetchCodeNameDescriptionProgressivelyThreshold = 30000;
		/// <summary>
		/// When false, initializeFromCubeInfo and fetchMemberStrings return at once without any
		/// server call.
		/// </summary>
		private static bool _allowBatchPreFetch = true;

		private const bool _expectingImmediateCacheUsage = true;

		private bool _refreshRelationships;

		private ServerProviderInterface _serverProviderInterface;

		private int _cubeId;
		private int _dimensionTypeRole;
		private int _dimensionTypeId;
		private int _hierarchyId;
		/// <summary>
		/// -1 until a count is obtained.
		/// </summary>
		private int _hierarchyMemberCount = -1;
		private long _asof;
		private DimHierDetails _fetchedDHD;
		private Dictionary<int, int> _fetchedDHDIndexByMemberID;
		/// <summary>
		/// Fetched member count per single bit, which isAllFetched compares against the hierarchy
		/// count.
		/// </summary>
		private Dictionary<int, int> _dictFetchedMemberCountByMetadataFetchOption = new Dictionary<int, int>();
		private Dictionary<int, bool> _dictDebits = new Dictionary<int, bool>();
		private Dictionary<int, bool> _dictStatAcctMbrIds = new Dictionary<int, bool>();
		private Dictionary<int, bool> _dictUserReadableMbrIds = new Dictionary<int, bool>();

		// Number of requests at present (debugging)
		private int _numCallsToGetMemberRelations = 0;
		private int _numCallsToGetVCubeDetails = 0;
		private int _numCallsToGetMetadataObjectIds = 0;
		private int _numCallsToGetMemberIds = 0;

		/// <summary>
		/// Per member, the option bits whose details have arrived.
		/// </summary>
		private Dictionary<int, int> _dictMetadataFetchOptionsStateByMemberID = new Dictionary<int, int>();
		/// <summary>
		/// Per option bit and then per member, the relation flags known to be fully loaded for that
		/// member under that bit.
		/// </summary>
		private Dictionary<int, Dictionary<int, int> > _dictDictFetchedRelationsStateByMemberIDbyMetadataFetchOption = new Dictionary<int, Dictionary<int, int> >();
		/// <summary>
		/// Relation flags are single bits, so a member's state can hold several at once.
		/// </summary>
		private const int FetchedRelations_Parent					= 1;
		private const int FetchedRelations_Children				= 2;
		private const int FetchedRelations_AllDescendents			= 4;
		private const int FetchedRelations_Siblings				= 8;
		private const int FetchedRelations_LeafDescendents		= 16;
		private const int FetchedRelations_AllAncestors			= 32;
		private const int FetchedRelations_ChildrenAndGrandChildren	= 64;
		private const int FetchedRelations_AncestorCaterpillar	= 128; // parents, parent's siblings, etc
		private const int FetchedRelations_None					= 0;
		private const int FetchedRelations_All					= 255; // bitwise OR of all of the above
		
		/// <summary>
		/// Upper-cased code to member id; the first id stored for a code is kept.
		/// </summary>
		private Dictionary<string, int> _dictMemberIDbyCode = new Dictionary<string, int>();
		/// <summary>
		/// Upper-cased codes the server resolved to 0. They resolve to 0 from then on without
		/// another request.
		/// </summary>
		private Dictionary<string, bool> _dictFailedServerFetchbyMemberCode = new Dictionary<string, bool>();
		/// <summary>
		/// Seeded caches, consumed one entry at a time. The constructor replaces the first two with
		/// the dictionaries passed in, which may be null.
		/// </summary>
		private Dictionary<VCubeDetailRequest[], VCubeResponse[]> _getVCubeDetailsCache = new Dictionary<VCubeDetailRequest[], VCubeResponse[]>();
		private Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]> _getMemberRelationsCache = new Dictionary<MemberRelationsRequest[], MemberRelationsResponse[]>();
		private Dictionary<HierarchyMemberPropertyRequest[], HierarchyMemberPropertyResponse[]> _getHierarchyMemberPropertiesCache = new Dictionary<HierarchyMemberPropertyRequest[], HierarchyMemberPropertyResponse[]>();
		private Dictionary<MemberIdsRequest[], MemberIdsResponse[]> _getMemberIdsCache = new Dictionary<MemberIdsRequest[], MemberIdsResponse[]>();

		private static int[] _metadataFetchOptionsList = null;

		/// <summary>
		/// Masks already found to be fully loaded.
		/// </summary>
		private Dictionary<int, bool> _fetchedAllByMetadataFetchOptions = new Dictionary<int, bool>();

		private PropertyDetails[] _memberProperties;
		private Dictionary<int, MemberPropertyValues> _dictMemberPropertyValuesByPropertyId;

		/// <summary>
		/// Compact store of one property's values. _memberIds and _indices run parallel, and each
		/// index points into _propertyValues, which holds each distinct value once.
		/// _fetchedMPVIndexByMemberId finds a member's position and
		/// _dictPropertyValuesIndexByPropertyValue finds a value's position. Virtual ids are stored
		/// under their parent ids.
		/// </summary>
		private class MemberPropertyValues
		{
			private bool _allUniqueFetched;
			private int[] _memberIds;
			private int[] _indices;
			private String[] _propertyValues;

			private Dictionary<int, int> _fetchedMPVIndexByMemberId;
			private Dictionary<string, int> _dictPropertyValuesIndexByPropertyValue;

			public bool allUniqueFetched
			{
				get { return _allUniqueFetched; }
			}

			public String[] propertyValues
			{
				get { return _propertyValues; }
			}

			public MemberPropertyValues()
			{
				_memberIds = new int[0];
				_indices = new int[0];
				_propertyValues = new String[0];
				_fetchedMPVIndexByMemberId = new Dictionary<int, int>();
				_dictPropertyValuesIndexByPropertyValue = new Dictionary<string, int>();
			}

			/// <summary>
			/// Replaces the value list with the complete distinct list and renumbers the stored
			/// indices. Example: values ["B", "A"] with indices [0, 1, 0] and a full list ["A",
			/// "B", "C"] give the remap [1, 0] and indices [1, 0, 1]. A stored value missing from
			/// the full list becomes -1, which getPropertyValuesByMemberId skips. Runs at most
			/// once.
			/// </summary>
			public void uniqueFetched(String[] uniqueMemberPropertyValues)
			{
				if(_allUniqueFetched)
					return;

				if(uniqueMemberPropertyValues == null)
					return;

				// Rebuilt from the full list so its positions match the new array.
				_dictPropertyValuesIndexByPropertyValue.Clear();
				for(int i = 0; i < uniqueMemberPropertyValues.Length; ++i)
					_dictPropertyValuesIndexByPropertyValue.Add(uniqueMemberPropertyValues[i], i);

				if(_indices != null && _indices.Length != 0)
				{
					// map from the old uniques to the new...
					int[] remapArray = new int[_propertyValues.Length];
					for(int i = 0; i < _propertyValues.Length; ++i)
					{
						String localPropertyValue = _propertyValues[i];

						int uniqueIndex;
						if(!_dictPropertyValuesIndexByPropertyValue.TryGetValue(localPropertyValue, out uniqueIndex))
							uniqueIndex = -1;

						remapArray[i] = uniqueIndex;
					}

					// go through what we already have and remap through the array we made above...
					for(int i = 0; i < _indices.Length; ++i)
					{
						int indexToRemap = _indices[i];
						_indices[i] = remapArray[indexToRemap];
					}
				}

				_propertyValues = uniqueMemberPropertyValues;
				_allUniqueFetched = true;
			}

			/// <summary>
			/// Virtual ids are reduced to their parent ids and repeats are dropped. An empty array
			/// means every member is already known.
			/// </summary>
			public int[] getUnfetchedMemberIds(int[] memberIds)
			{
				if(memberIds == null)
					return null;

				Dictionary<int, bool> memberIdsToFetch = new Dictionary<int, bool>(memberIds.Length);
				for(int i = 0; i < memberIds.Length; i++)
				{
					int memberId = memberIds[i];
					if(Member.isVirtual(memberId))
						memberId = Member.getVCParentID(memberId);

					if(!_fetchedMPVIndexByMemberId.ContainsKey(memberId) && !memberIdsToFetch.ContainsKey(memberId))
						memberIdsToFetch.Add(memberId, true);
				}

				return memberIdsToFetch.Keys.ToArray();
			}

			/// <summary>
			/// Translates the server's value indices into this table: values not yet held are
			/// appended and indexed, and each new member is stored with its local index. Example:
			/// held ["A"], server values ["B", "A"], member 5 at 0 and member 6 at 1 give held
			/// ["A", "B"], with member 5 at 1 and member 6 at 0. Members already held, out-of-range
			/// indices and null values are skipped.
			/// </summary>
			public void updateFetched(HierarchyMemberPropertyValueResponse hmpvrp)
			{
				if(hmpvrp == null)
					return;

				int[] indices = hmpvrp.indexes;
				if(indices == null || indices.Length == 0)
					return;

				int[] memberIds = hmpvrp.memberIds;
				if(memberIds == null || memberIds.Length == 0)
					return;

				// guard against an unpartnered server bug?
				if(indices.Length != memberIds.Length)
					return;

				String[] propertyValues = hmpvrp.propertyValues;
				if(propertyValues == null)
					return;

				// will do a list all of the stuff below...
				List<int> newMemberIds = new List<int>(memberIds.Length);
				Dictionary<int, bool> dictNewMemberIds = new Dictionary<int, bool>(memberIds.Length);
				List<int> newIndices = new List<int>(indices.Length);
				List<String> newPropertyValues = new List<String>(propertyValues.Length);

				// Positions for newly seen values start after the values already held.
				int newUniquesStartIndex = _propertyValues.Length;

				for(int i = 0; i < memberIds.Length; i++)
				{
					// We can't store multi-members as separate copies -- hashing by a particular member ID would save incorrectly, or the same member ID again and again for any virtual member...
					int memberId = memberIds[i];
					if(Member.isVirtual(memberId))
						memberId = Member.getVCParentID(memberId);

					if(!_fetchedMPVIndexByMemberId.ContainsKey(memberId) && !dictNewMemberIds.ContainsKey(memberId))
					{	
						int propertyValuesIndex = indices[i];
						if(propertyValuesIndex < 0 || propertyValuesIndex >= propertyValues.Length)
							continue;

						String propertyValue = propertyValues[propertyValuesIndex];
						if(propertyValue == null)
							continue;

						int localPropertyValuesIndex;
						if(!_dictPropertyValuesIndexByPropertyValue.TryGetValue(propertyValue, out localPropertyValuesIndex))
						{
							localPropertyValuesIndex = newUniquesStartIndex;
							_dictPropertyValuesIndexByPropertyValue.Add(propertyValue, localPropertyValuesIndex);
							newUniquesStartIndex++; // keep transposing into *OUR* properties vs.  the local return value for the new items only...
							newPropertyValues.Add(propertyValue);
						}

						newMemberIds.Add(memberId);
						newIndices.Add(localPropertyValuesIndex);
						dictNewMemberIds.Add(memberId, true);
					}
				}

				// New members are appended, so existing positions in _fetchedMPVIndexByMemberId
				// stay valid.
				int startIndex = _memberIds.Length;

				int[] allMemberIds = new int[startIndex + newMemberIds.Count];

				_memberIds.CopyTo(allMemberIds, 0);
				newMemberIds.CopyTo(allMemberIds, startIndex);

				_memberIds = allMemberIds;

				for(int i = 0; i < newMemberIds.Count; i++)
					_fetchedMPVIndexByMemberId.Add(newMemberIds[i], startIndex + i);

				int[] allIndices = new int[_indices.Length + newIndices.Count];

				_indices.CopyTo(allIndices, 0);
				newIndices.CopyTo(allIndices, _indices.Length);

				_indices = allIndices;

				String[] allPropertyValues = new String[_propertyValues.Length + newPropertyValues.Count];

				_propertyValues.CopyTo(allPropertyValues, 0);
				newPropertyValues.CopyTo(allPropertyValues, _propertyValues.Length);

				_propertyValues = allPropertyValues;
			}

			/// <summary>
			/// Looks up each virtual id through its parent but keys the result by the id as passed.
			/// Ids with no stored value or a -1 index are left out.
			/// </summary>
			public Dictionary<int, String> getPropertyValuesByMemberId(int[] memberIds)
			{
				if(memberIds == null)
					return null;

				Dictionary<int, String> propertyValuesByMemberId = new Dictionary<int, String>();
				for(int i = 0; i < memberIds.Length; i++)
				{
					int memberId = memberIds[i];
					if(Member.isVirtual(memberId))
						memberId = Member.getVCParentID(memberId);

					int index;
					if(_fetchedMPVIndexByMemberId.TryGetValue(memberId, out index) && index >= 0 && index <= _indices.Length)
					{
						int indicesSubIndex = _indices[index];
						if(indicesSubIndex >= 0 && indicesSubIndex < _propertyValues.Length)
						{
							String propertyValue = _propertyValues[indicesSubIndex];
							if(propertyValue != null)
								propertyValuesByMemberId[memberIds[i]] = propertyValue; // VERY IMPORTANT:  WE WANT TO MAKE SURE THE REVERSE LOOKUP IS OPEN ENDED WITH A VIRTUAL MEMBER!!!!!
						}
					}
				}
				return propertyValuesByMemberId;
			}
		}
	}
}
