using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

using DisplayMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Used to format strings to be used to select members using MDX.
	/// If the member code requires escapes (double bracket as is MDX syntax),
	/// the code is updated with the escapes.
	/// </summary>
	static internal class MDXGenerator
	{
		/// <summary>
		/// Both flags are constants, so the generator always defines named sets and always refers
		/// to them by name instead of inlining them.
		/// </summary>
		private const bool _defineNamedSets = true;
		private const bool _useNamedSets = true;

		/// <summary>
		/// When true, all navigable sets on an axis are emitted as one combined named set rather
		/// than one named set each.
		/// </summary>
		private static bool _combineNamedSets = true;

		internal class MDXBundle
		{
			internal bool[] serverTupleRow;
			internal bool[] serverTupleColumn;
		}

		/// <summary>
		/// Used to avoid using built in or MDX reserved function names
		/// in as set names.
		/// </summary>
		private static Dictionary<String, bool> _dictMDXReservedStrings
		{
			get
			{
				if (__dictMDXReservedStrings == null)
				{
					Global.DebugMessage("Building MDX reserved tokens dictionary, should only be done once.", Global.DebugMessageLevel.Info);

					__dictMDXReservedStrings = Constants.MDXReservedTokens.ToDictionary(
							reservedFunctionName => reservedFunctionName.ToUpper(),
							reservedFunctionName => true
						);
				}

				return __dictMDXReservedStrings;
			}
		}
		private static Dictionary<String, bool> __dictMDXReservedStrings = null;

		internal static String generateMDXMemberSetString(List<TupleHM[]> thms, bool allowIgnore = true)
		{
			return generateMDXMemberSetString(thms, out _, allowIgnore);
		}

		/// <summary>
		/// A code can be written bare only when it is purely alphabetic and is not a reserved
		/// token, compared case-insensitively.
		/// </summary>
		private static bool isValidMDXCode(String code)
		{
			if (!CommonUtils.isAlpha(code))
			{
				return false;
			}
			if (_dictMDXReservedStrings.ContainsKey(code.ToUpper()))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any other code is bracketed, and closing brackets are doubled. For example, a]b becomes
		/// [a]]b].
		/// </summary>
		private static String getMDXSafeCode(String code)
		{
			String mdxSafeCode = code;
			if (!isValidMDXCode(code))
			{
				mdxSafeCode = mdxSafeCode.Replace("]", "]]"); //Replace single bracket with double brackets.
				mdxSafeCode = "[" + mdxSafeCode + "]"; //Enclose in brackets.
			}
			return mdxSafeCode;
		}

		private static String generateMDXCrossJoinMemberSetString(TupleSets tupleSets, List<MemberSetTupleProviderInterface> memberSets, bool useNamedSets, bool combineNamedSets, bool allowIgnore = true)
		{
			if (memberSets == null || memberSets.Count <= 0)
			{
				return String.Empty;
			}
			String strReturn = String.Empty;

			// Names Sets should be combined in 1 Set and used as is
			List<MemberSetTupleProviderInterface> memberSetsToUse = memberSets;
			// With combined named sets, every member set from the first NavigableSet onward is
			// covered by the single combined set, so the list is cut off after that set.
			if (useNamedSets && combineNamedSets)
			{
				memberSetsToUse = new List<MemberSetTupleProviderInterface>(memberSets.Count);
				foreach (MemberSetTupleProviderInterface memberSet in memberSets)
				{
					memberSetsToUse.Add(memberSet);
					if (memberSet is NavigableSet)
					{
						break;
					}
				}
			}
			int memberSetsCount = memberSetsToUse.Count;

			// N sets nest as N-1 CrossJoin( calls. For sets A, B, C this gives CrossJoin(A,
			// CrossJoin(B, C)), and the loop below closes the N-1 parentheses.
			for (int i = 0; i < memberSetsCount; i++)
			{
				if (i < memberSetsCount - 1)
				{
					strReturn += "CrossJoin(";
				}

				// if NavigableSet, we create a Set.
				if (useNamedSets && memberSetsToUse[i] is NavigableSet)
				{
					if (combineNamedSets)
					{
						strReturn += getMDXSafeCode(tupleSets.getNavigableSetsSetName(true));
					}
					else
					{
						strReturn += getMDXSafeCode(((NavigableSet)memberSetsToUse[i]).setName);
					}
				}
				else  // This is a TupleSetMember with multiple hierarchies on same axis
				{
					List<TupleHM[]> tuples = memberSetsToUse[i].getMemberSetTuples(true, !allowIgnore);
					// if CrossJoining members, need the set
					if (memberSetsCount > 1)
					{
						strReturn += "{";
					}
					strReturn += generateMDXMemberSetString(tuples, allowIgnore);
					if (memberSetsCount > 1)
					{
						strReturn += "}";
					}
				}
				if (i < memberSetsCount - 1)
				{
					strReturn += Constants.Character_CommaSpace;
				}
			}
			for (int i = 0; i < memberSetsCount - 1; i++)
			{
				strReturn += Constants.Character_RightParen;
			}

			return strReturn;
		}

		private static String generateMDXMemberSetString(TupleSets tupleSets, TupleSet tupleSet, out bool[] serverTuple, bool allowIgnore = true)
		{
			serverTuple = null;
			if (tupleSet == null)
			{
				return String.Empty;
			}
			List<MemberSetTupleProviderInterface> memberSets = tupleSet.getMemberSets(true);

			if (memberSets == null || memberSets.Count <= 0)
			{
				return String.Empty;
			}
			return generateMDXCrossJoinMemberSetString(tupleSets, memberSets, true, _combineNamedSets, allowIgnore);
		}

		/// <summary>
		/// Builds a comma-separated list of tuples. Only server hierarchies produce output, and
		/// each tuple is parenthesised only when more than one server hierarchy is present.
		/// serverTuple[i] ends up false when tuple i holds any client member.
		/// </summary>
		private static String generateMDXMemberSetString(List<TupleHM[]> thmsALInput, out bool[] serverTuple, bool allowIgnore = true)
		{
			serverTuple = null;

			int numTuples = 0;
			int numHierarchies = 0;

			if (thmsALInput == null || thmsALInput.Count <= 0)
			{ return ""; }

			// The hierarchy layout is taken from the first tuple, so every tuple is expected to
			// have the same length and the same hierarchy order as tuple 0.
			if (thmsALInput[0] == null || thmsALInput[0].Length == 0)
			{ return ""; }


			List<TupleHM[]> thmsAL = new List<TupleHM[]>(thmsALInput.Count);

			for (int i = 0; i < thmsALInput.Count; i++)
			{
				TupleHM[] thmTuple = thmsALInput[i];
				bool accept = true;
				// When ignores are not allowed, tuples that put a client member on a server
				// hierarchy are dropped rather than emitted with the .Ignore suffix.
				if (!allowIgnore)
				{
					for (int j = 0; j < thmTuple.Length; j++)
					{
						TupleHM thm = thmTuple[j];
						if (thm.hierarchy.isServer() && !thm.member.isServer())
						{
							accept = false;
							break;
						}
					}
				}
				if (accept)
				{
					thmsAL.Add(thmTuple);
				}
			}

			if (thmsAL.Count <= 0)
			{ return ""; }
			numTuples = thmsAL[0].Length;


			Hierarchy[] aHierarchy = new Hierarchy[numTuples];
			String[] dimensionCodes = new String[numTuples];


			// Count server hierarchies
			for(int i = 0; i < numTuples; i++)
			{
				Hierarchy hierarchy = thmsAL[0][i].hierarchy;
				aHierarchy[i] = hierarchy;
				dimensionCodes[i] = getMDXSafeCode(hierarchy.dimensionTypeCode);
				if (hierarchy.isServer())
				{
					numHierarchies++;
				}
			}

			// None found exit
			if (numHierarchies <= 0)
			{ return ""; }
			
			// Initialize server member key list
			serverTuple = new bool[thmsAL.Count];

			// Assume every tuple is a server tuple until a client member is found
			for (int i = 0; i < serverTuple.Length; i++)
			{
				serverTuple[i] = true;
			}

			// Calculate exact length for string builder
			int strCapacity = 0;

			// This pass must mirror the append pass below exactly. Any change to the output format
			// has to be made in both loops, or the precomputed capacity drifts.
			for (int i = 0; i < thmsAL.Count; i++)
			{
				if (numHierarchies > 1)
				{
					// "("
					strCapacity++;
				}
				int currHierarchies = 0;
				for (int j = 0; j < numTuples; j++)
				{
					if (aHierarchy[j].isServer())
					{
						currHierarchies++;
						String dimCode = dimensionCodes[j];
						Member member = thmsAL[i][j].member;
						String memberCode = member.Code;
						bool isVirtual = member.isVirtual();

						// The code is trimmed and the virtual-child suffix is cut off, and .VC is
						// appended afterwards. This assumes the trimmed code ends with that
						// suffix, otherwise Substring can throw.
						if (isVirtual)
						{
							memberCode = memberCode.Trim();
							memberCode = memberCode.Substring(0, memberCode.Length - Constants.VirtualChild_Suffix.Length);
						}

						// : dimension code + "."
						strCapacity += dimCode.Length + 1;
						// : member code
						strCapacity += getMDXSafeCode(memberCode).Length;

						if (!member.isServer())
						{
							// .Ignore
							strCapacity += 7;
							serverTuple[i] = false;
						}
						if (isVirtual)
						{
							// .VC
							strCapacity += 3;
						}
						if (currHierarchies < numHierarchies)
						{
							// ", "
							strCapacity += 2;
						}
					}
				}
				if (numHierarchies > 1)
				{
					// ")"
					strCapacity++;
				}
				if (i < thmsAL.Count - 1)
				{
					// ", "
					strCapacity += 2;
				}
			}

			// Construct string
			StringBuilder sb = new StringBuilder(strCapacity + 1);


			for (int i = 0; i < thmsAL.Count; i++)
			{
				if (numHierarchies > 1)
				{
					sb.Append("(");
				}

				int currHierarchies = 0;
				for (int j = 0; j < numTuples; j++)
				{
					if (aHierarchy[j].isServer())
					{
						currHierarchies++;
						String dimCode = dimensionCodes[j];
						Member member = thmsAL[i][j].member;
						String memberCode = member.Code;
						bool isVirtual = member.isVirtual();

						if (isVirtual)
						{
							memberCode = memberCode.Trim();
							memberCode = memberCode.Substring(0, memberCode.Length - Constants.VirtualChild_Suffix.Length);
						}

						sb.Append(dimCode + ".");
						sb.Append(getMDXSafeCode(memberCode));

						if (!member.isServer())
						{
							sb.Append(".Ignore");
							serverTuple[i] = false;
						}
						if(isVirtual)
						{
							sb.Append(".VC");
						}
						if (currHierarchies < numHierarchies)
						{
							sb.Append(", ");
						}
					}
				}
				if (numHierarchies > 1)
				{
					sb.Append(")");
				}
				if (i < thmsAL.Count - 1)
				{
					sb.Append(", ");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds an "exclude {...}" clause from the excluded members of the target provider's
		/// dimension and hierarchy. An empty string is returned whenever any step yields nothing,
		/// so the clause is simply left out.
		/// </summary>
		private static String generateMDXStringExcluded(Query q, bool allowIgnore = true)
		{
			// Get the special rows/columns target provider
			TargetProviderInterface tpi = q.serverProvider.getTPI();				
			
			if(tpi == null)
			{ return ""; }

			// Get the Cube level members set as an Excluded
			int dimensionTypeID = tpi.getTargetDimension();

			// -1 means no target dimension or hierarchy.
			if(dimensionTypeID == -1)
			{ return ""; }

			int hierarchyID = tpi.getTargetHierarchy(dimensionTypeID);

			if(hierarchyID == -1)
			{ return ""; }

			int[] excludedMemberIDs = tpi.getExcludedMembers(dimensionTypeID, hierarchyID);

			if(excludedMemberIDs == null || excludedMemberIDs.Length == 0)
			{ return ""; }

			Hierarchy	hierarchy	= null;
			foreach (Hierarchy h in q.cube.hierarchies)
			{
				if (h.dimensionDTO.ID == dimensionTypeID && h.Id == hierarchyID)
				{
					hierarchy = h;
					break;
				}
			}

			if (hierarchy == null)
			{ return ""; }

			// Fetch and cache all members
			hierarchy.fetchMemberStrings(excludedMemberIDs, DisplayMode.Code);

			// Create List of Tuples from Excluded Member IDs
			List<TupleHM[]>	members = new List<TupleHM[]>();
			
			foreach (int memberID in excludedMemberIDs)
			{
				Member member = hierarchy.getMember(memberID);
				
				if(member != null)
				{
					TupleHM	thm = new TupleHM(member, hierarchy, "");
					members.Add(new TupleHM[] { thm });
				}
			}

			if (members == null || members.Count <= 0)
			{ return ""; }
			
			// Generate MDX Excluded String
			return "exclude " +
					"{" +
					generateMDXMemberSetString(members, allowIgnore) +
					"}";
		}

		private static String generateMDXAxisString(Query q, QueryChunk qc, out bool[] serverTuple, out TupleSets tsRet, bool allowIgnore = true, AxisDescriptor axisDescriptor = null)
		{
			serverTuple = null;
			tsRet = null;

			bool bIsFiltered = q.isFiltered(qc);
			bool bIsRanked = q.isRanked(qc);

			//get the hierarchy rank of the outer most hierarchy to filter out
			int hierarchyIndexFilter = int.MinValue;
			// Filtering and ranking apply to the hierarchy just inside the order-by hierarchy,
			// falling back to index 0. int.MinValue marks that no filter or rank applies.
			if (bIsFiltered || bIsRanked)
			{
				hierarchyIndexFilter = 0;

				int orderByHierIndex = qc.getOrderByHierarchyIndex(q, false, true, true);

				if (orderByHierIndex >= 0 && orderByHierIndex < qc.numHierarchies - 1)
				{
					hierarchyIndexFilter = orderByHierIndex + 1;
				}
			}

			//get the hierarchy rank of the outer most hierarchy to rank out
			int hierarchyIndexRank = int.MinValue;
			if (bIsRanked)
			{
				hierarchyIndexRank = 0;

				int orderByHierIndex = qc.getOrderByHierarchyIndex(q, false, true, false);

				if (orderByHierIndex >= 0 && orderByHierIndex < qc.numHierarchies - 1)
				{
					hierarchyIndexRank = orderByHierIndex + 1;
				}
			}

			List<List<TupleHM[]>> planes = q.getTupleSets(qc, out tsRet, hierarchyIndexFilter, hierarchyIndexRank, axisDescriptor);

			if (planes == null)
			{
				return String.Empty;
			}

			String axisString = String.Empty;

			// Create Filter Slice Transform for filtering cross-joins
			FilterQuerySliceTransform sliceTransformFilter = null;
			if (bIsFiltered)
			{
				sliceTransformFilter = new FilterQuerySliceTransform(q, q.activeFilter);
			}

			// Create Rank Slice Transform for ranking cross-joins
			RankQuerySliceTransform sliceTransformRank = null;
			if (bIsRanked)
			{
				sliceTransformRank = new RankQuerySliceTransform(q, q.activeRank);
			}

			// Iterate over planes and create MDX from TupleHMs
			for (int i = 0; i < planes.Count; i++)
			{
				// The TupleSets rendering is tried first, and the raw tuples are used when it
				// yields nothing. serverTuple is set only by the raw-tuple path, so after the loop
				// it reflects the last plane only.
				String strNextAxisMDX = String.Empty;
				// Try TupleSets to create MDX first
				if (tsRet != null)
				{
					strNextAxisMDX = generateMDXMemberSetString(tsRet, tsRet.tupleSets[i], out serverTuple, allowIgnore);
				}
				// Try TupleHMs to create MDX
				if (String.IsNullOrEmpty(strNextAxisMDX))
				{
					strNextAxisMDX = generateMDXMemberSetString(planes[i], out serverTuple, allowIgnore);
				}
				// Pass generated MDX through filter slice transaction if this query is being filtered
				if (bIsFiltered)
				{
					// The filter is applied before the rank, so ranking wraps the already-filtered
					// set.
					strNextAxisMDX = sliceTransformFilter.getMDXString(strNextAxisMDX, false);
				}
				// Pass generated MDX through rank slice transaction if this query is being ranked
				if (bIsRanked)
				{
					strNextAxisMDX = sliceTransformRank.getMDXString(strNextAxisMDX, false);
				}

				axisString += strNextAxisMDX;

				if (i < planes.Count - 1)
				{
					axisString += Constants.Character_CommaSpace;
				}
			}

			return axisString;
		}

		internal static String generateMDXString(Query q, SliceDescriptor sliceDescriptorOverride = null, bool allowIgnore = true)
		{
			return generateMDXString(q, out _, sliceDescriptorOverride, allowIgnore);
		}

		/// <summary>
		/// Generate the MDX query string
		/// </summary>
		/// <param name="q"></param>
		/// <returns></returns>
		internal static String generateMDXString(Query q, out MDXBundle mdxBundle, SliceDescriptor sliceDescriptorOverride = null, bool allowIgnore = true)
		{
			mdxBundle = new MDXBundle();

			// Time processing for debugging.
			PerfTimer t = new PerfTimer("{0} seconds to generate MDX string.");
			t.start();

			// MDX format string for the query
			// with x as set
			//  [Account].[A#Account].members
			// 	CrossJoin([Rate].[RATE].&[Current Year], [Currency].[CURRENCY].&[Converted]) 
			// select {[Time].[TIME].&[TLY], [Time].[TIME].&[TCY]} on columns, { CrossJoin({[Account].[Account].&[1240800]},x) } on rows 
			// from [Demo_Cash_Plan] where ([Product].[PROD].&[Total], [Geography].[GEO].&[A10205]) 
			// exclude { [Account].[CUMTSDEP],[Account].[CUMTSAV],[Account].[CUMTSCHK],[Account].[CUMTSFP],[Account].[CUMTSLOANS],[Account].[CUMTSFPPAYMT],[Account].[CUMTSLOANPAYMT],[Account].[CUMTSCPTLEXP],[Account].[CUMTSDACLSRES],[Account].[CUMTSDACLS],[Account].[CUMTSNETLNCOINC],[Account].[CUMTSNETCLSRESERVES],[Account].[CUMTSNETINCOME] }
			String formatString = "{0} select {{{1}}} on columns, {{{2}}} on rows from {3} {4} {5}";
			String withString = string.Empty;
			List<NavigableSet> columnNavigationableSets = null;
			List<NavigableSet> rowNavigationableSets = null;

			bool useSliceMembers = sliceDescriptorOverride != null;

			// Generate Column MDX

			TupleSets ts;

			AxisDescriptor columnAxisDescriptor = null;
			AxisDescriptor rowAxisDescriptor = null;

			if (useSliceMembers)
			{
				columnAxisDescriptor = sliceDescriptorOverride.columns;
				rowAxisDescriptor = sliceDescriptorOverride.rows;
			}


			// Axes must be generated before the with clause, because the named sets come from the
			// TupleSets these calls return.
			String colAxisString = generateMDXAxisString(q, q.columnQueryChunk, out mdxBundle.serverTupleColumn, out ts, allowIgnore, columnAxisDescriptor);
			if (ts != null)
			{
				columnNavigationableSets = ts.getNavigableSets(true);
			}
			String rowAxisString = generateMDXAxisString(q, q.rowQueryChunk, out mdxBundle.serverTupleRow, out TupleSets ts2, allowIgnore, rowAxisDescriptor);
			if (ts2 != null)
			{
				rowNavigationableSets = ts2.getNavigableSets(true);
			}

			// Named sets definitions
			if ((columnNavigationableSets != null && columnNavigationableSets.Count > 0) 
				|| (rowNavigationableSets != null && rowNavigationableSets.Count > 0))
			{
				withString += "with ";
				String setStringFormat = "set {0} as {{{1}}} ";

				if (_combineNamedSets)
				{
					if (columnNavigationableSets != null && columnNavigationableSets.Count > 0)
					{
						// The set definition itself is expanded inline (useNamedSets false), so it
						// doesn't refer to its own name.
						String setString = generateMDXCrossJoinMemberSetString(ts, columnNavigationableSets.ToList<MemberSetTupleProviderInterface>(), false, false, allowIgnore);
						if (setString != String.Empty)
						{
							withString += String.Format(setStringFormat, getMDXSafeCode(ts.getNavigableSetsSetName(true)), setString);
						}
					}

					if (rowNavigationableSets != null && rowNavigationableSets.Count > 0)
					{
						String setString = generateMDXCrossJoinMemberSetString(ts2, rowNavigationableSets.ToList<MemberSetTupleProviderInterface>(), false, false, allowIgnore);
						if (setString != String.Empty)
						{
							withString += String.Format(setStringFormat, getMDXSafeCode(ts2.getNavigableSetsSetName(true)), setString);
						}
					}
				}
				else
				{
					List<NavigableSet> allNavigableSets = new List<NavigableSet>();
					if (columnNavigationableSets != null && columnNavigationableSets.Count > 0)
					{
						allNavigableSets.AddRange(columnNavigationableSets);
					}
					if (rowNavigationableSets != null && rowNavigationableSets.Count > 0)
					{
						allNavigableSets.AddRange(rowNavigationableSets);
					}
					foreach (NavigableSet ns in allNavigableSets)
					{
						List<TupleHM[]> setTuples = ns.getMemberSetTuples(false, !allowIgnore);
						withString += String.Format(setStringFormat, getMDXSafeCode(ns.setName), generateMDXMemberSetString(setTuples, allowIgnore));
					}
				}

				// Removes the trailing space left by the set format.
				withString = withString.Trim();
			}

			// Generate Where (slicer/context) section.
			TupleHM[] crossingTuples = q.getCrossing(new QueryCoordinate(0, 0),
													 Constants.CrossingQueryMode.ReadAllButRowAndColumn
													 , false);

			// We are not removing any tuple keys at this point even if they don't belong to any key set
			// since we do not need to apply the where to a pivot client query. For Warning Descriptors
			// the the where should have been run through a client query first.
			String whereString = generateMDXMemberSetString(new List<TupleHM[]>() { crossingTuples }, allowIgnore);
			if (whereString != null && whereString.Length > 0 && whereString.CompareTo("") != 0)
			{
				whereString = "where " + whereString;
			} 

			// Generate the cube name
			String cubeString = getMDXSafeCode(q.cube.Code);
			
			// Generate exclusions list
			String excludedString = generateMDXStringExcluded(q, allowIgnore);

			// Build the query
			String mdxQuery = String.Format(formatString, new object[] { withString, colAxisString, rowAxisString, cubeString, whereString, excludedString }).Trim();
			t.end();

			t.display(Global.DebugMessageLevel.Info, 100);

			return mdxQuery;
		}
	}
}
