/*
 * Collects single-cell lookups, each a cube code followed by dimension-code/member-key pairs, and
 * groups them into shared cube queries so that many cells come back from a few server calls.
 * addCDAQuery resolves a lookup's hierarchies and members and merges its member IDs into the
 * CubeQuery with the same cube and tuple signature. It then stores a pending TupleQuery under the
 * lookup's key in _ht. splitUpSparseCubeQueries can then break a large, mostly unused cube query
 * into several smaller ones. execute runs the cube queries and replaces every pending entry in _ht
 * with its cell value. getFailedKeyValueFromCache and cacheRecovery serve lookups that were not in
 * the batch, either from results already in memory or by rebuilding and re-running a cube query
 * once enough such misses pile up.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Batches lookup requests into CubeQuery objects held in _cubeQueries; the per-key state lives
    /// in the inherited _ht, which holds a TupleQuery per key until execute swaps it for the value.
    /// </summary>
    public class CDAGetQuery : CDABaseQuery
    {
        /// <summary>
        /// CubeQuery instances shared by all lookups added since the last reset; null until the
        /// first successful add or cache recovery creates the list.
        /// </summary>
        private System.Collections.ArrayList _cubeQueries = null;
        /// <summary>
        /// The TupleQuery built by the most recent successful addCDAQuery, read back through the
        /// tuples property.
        /// </summary>
        private TupleQuery _tq = null;
        /// <summary>
        /// Optional static timers; each timed section calls start and end only when its timer is
        /// non-null, so leaving them null turns off measurement without other changes.
        /// </summary>
        public static PerfTimer ptAddQueryBaseAddQuery = null;
        public static PerfTimer ptAddQueryGetCube = null;
        public static PerfTimer ptAddQueryGetHierarchies = null;
        public static PerfTimer ptAddQueryGetIDs = null;
        public static PerfTimer ptAddQueryGenerateTupleSignature = null;
        public static PerfTimer ptAddQueryAddCDAGetToCubeQuery = null;
        public static PerfTimer ptAddQueryCreateKey = null;
        #region Construction & Properties

        /// <summary>
        /// Passes all providers and the lookup table straight to the base class; no batching state
        /// exists until addCDAQuery runs.
        /// </summary>
        public CDAGetQuery(ServerProviderInterface serverProvider
            , CubeProviderInterface cubeProvider
            , System.Collections.Hashtable htCDA)
            : base(serverProvider, cubeProvider, htCDA)
        {
        }

        /// <summary>
        /// Tuples of the last lookup added; it reads _tq directly, so a successful addCDAQuery has
        /// to come first.
        /// </summary>
        public TupleHM[] tuples
        {
            get
            {
                return _tq.tuples;
            }
        }
        #endregion
        #region reset

        /// <summary>
        /// Drops every batched cube query along with the base state, so the next add starts a new
        /// grouping.
        /// </summary>
        public override void reset()
        {
            base.reset();
            _cubeQueries = null;
        }

        #endregion

        #region Add
        /// <summary>
        /// Returns true only when the lookup is fully resolved and queued. With
        /// detectMissingMembers set, missingMembersInformation names the cube and every member key
        /// whose ID has not been fetched yet, and in that case the method returns false without
        /// queuing anything.
        /// </summary>
        public override bool addCDAQuery(string[] parms, bool detectMissingMembers, out MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;
            if (test)
            {
                // For the purpose of demonstrating an issue
                for (int i = 0; i < parms.Length; ++i)
                {
                    if (parms[i].CompareTo("YR1997") == 0)
                    {
                        parms[i] = "YR1998";
                    }
                }
            }
            // Each dimension takes two entries after the cube code, its code and then its member
            // key, so the shortest valid input has three entries.
            int iQuadDCode = 2;
            if (parms == null || parms.Length < 1 + iQuadDCode)
            {
                return false;
            }
            if (ptAddQueryBaseAddQuery != null) ptAddQueryBaseAddQuery.start();
            // The base class checks the request first; if it refuses, nothing is parsed or queued
            // here.
            if (!base.addCDAQuery(parms, detectMissingMembers,  out missingMembersInformation))
            {
                if (ptAddQueryBaseAddQuery != null) ptAddQueryBaseAddQuery.end();
                return false;
            }
            if (ptAddQueryBaseAddQuery != null) ptAddQueryBaseAddQuery.end();
            // Splits, for example, [C, D1, m1, D2, m2] into cube code C and the pairs list [D1,
            // m1, D2, m2].
            string cubeCode = parms[0];
            string[] otherParms = new string[parms.Length - 1];
            for (int i = 0; i < parms.Length - 1; ++i)
            {
                otherParms[i] = parms[i + 1];
            }

            int otherParmsCount = otherParms.Length;
            if (otherParmsCount < iQuadDCode) return false;
            // An odd count would leave a dimension code with no member key, so it is refused.
            if (otherParmsCount % iQuadDCode != 0) return false;

            // Even positions of the pairs list hold dimension codes; the loop below reads them.
            // For [D1, m1, D2, m2], dimCodes becomes [D1, D2].
            int dimCount = otherParmsCount / iQuadDCode;
            string[] dimCodes = new string[dimCount];
            int ctUDim = 0;
            for (int i = 0; i < otherParmsCount;)
            {
                dimCodes[ctUDim++] = otherParms[i];
                i += iQuadDCode;
            }

            // Odd positions hold member keys, aligned index by index with dimCodes; here mkeys
            // becomes [m1, m2].
            string[] mkeys = new string[dimCount];
            ctUDim = 0;
            for (int i = 1; i < otherParmsCount;)
            {
                mkeys[ctUDim++] = otherParms[i];
                i += iQuadDCode;
            }
            if (ptAddQueryGetCube != null) ptAddQueryGetCube.start();
            Cube cube = getCube(cubeCode);
            if (ptAddQueryGetCube != null) ptAddQueryGetCube.end();
            // An unknown cube code ends the add before any missing-member record is created.
            if (cube == null) return false;

            if (detectMissingMembers)
            {
                missingMembersInformation = new MissingMembersInformation();
                missingMembersInformation.cube = cube;
            }
            if (ptAddQueryGetHierarchies != null) ptAddQueryGetHierarchies.start();
            // Dimension codes are looked up upper-cased, so codes in the request match regardless
            // of letter case.
            Dictionary<string, Hierarchy> dimensionDTOByCode = getHierarchiesByDimensionCodeUpper(cube);
            if (ptAddQueryGetHierarchies != null) ptAddQueryGetHierarchies.end();
            // dimcodes and memberkeys positions are connected, and must be sorted prior to signature creation
            if (ptAddQueryGetIDs != null) ptAddQueryGetIDs.start();
            // Dimensions that do not resolve are left out of the signature here; Pass 1 below
            // rejects the whole request in that case anyway.
            ArrayList arrayListDHTupleIds = new System.Collections.ArrayList();
            // recover a list of dimension, hierarchy sorted by dimension
            for (int i = 0; i < dimCount; ++i)
            {
                Hierarchy hierarchy = null;
                if (dimensionDTOByCode.TryGetValue(dimCodes[i].ToUpper(), out hierarchy))
                {
                    arrayListDHTupleIds.Add(new DHTupleId(hierarchy.dimensionDTO.ID, hierarchy.Id));
                }
            }
            // sort the dimension , hierarchy list
            arrayListDHTupleIds.Sort(new DHTupleIdComparer());
            if (ptAddQueryGetIDs != null) ptAddQueryGetIDs.end();

            if (ptAddQueryGenerateTupleSignature != null) ptAddQueryGenerateTupleSignature.start();

            // Builds the signature from dimension/hierarchy ID pairs in dimension-ID order, so
            // requests naming the same dimensions in any order share one cube query. Pairs (5,7)
            // and (3,4) give "3", separator, "4", separator, "5", separator, "7"; the trailing
            // separator characters are then trimmed.
            string tupleSignature = "";
            foreach (DHTupleId dtuple in arrayListDHTupleIds)
            {
                tupleSignature += dtuple.dId + Constants.Key_Separator + dtuple.hId + Constants.Key_Separator;
            }
            tupleSignature = tupleSignature.TrimEnd(Constants.Key_Separator.ToCharArray());

            if (ptAddQueryGenerateTupleSignature != null) ptAddQueryGenerateTupleSignature.end();

            // A cube query is reused only when both the cube ID and the signature match; the first
            // such match wins.
            bool cubeQueryExists = false;
            CubeQuery cq = null;
            if (_cubeQueries != null && _cubeQueries.Count > 0)
            {
                foreach (object item in _cubeQueries)
                {
                    cq = (CubeQuery)item;
                    if (cq.cube.Id == cube.Id && cq.tupleSignature.CompareTo(tupleSignature) == 0)
                    {
                        cubeQueryExists = true;
                        break;
                    }
                }
            }

            if (ptAddQueryAddCDAGetToCubeQuery != null) ptAddQueryAddCDAGetToCubeQuery.start();

            // A new CubeQuery is joined to _cubeQueries only at the end, after Pass 2, so an early
            // return leaves the list unchanged.
            if (!cubeQueryExists)
            {
                cq = new CubeQuery();
                cq.cube = cube;
                cq.tupleSignature = tupleSignature;    
            }

            // For each axis, maps member ID to its position in that axis's member array; execute
            // passes it to BaseQuery.getValue.
            if (cq.dictSDAMemberIdIndexDicts == null)
            {
                cq.dictSDAMemberIdIndexDicts = new Dictionary<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis, Dictionary<int, int>>();
            }

            ArrayList tupleHMs = new ArrayList();
            bool fetchMemberIds = false;

            // Pass 1
            Hierarchy[] hierarchies = new Hierarchy[dimCount];
            for (int i = 0; i < dimCount; ++i)
            {
                try
                {
                    Hierarchy hierarchy = null;
                    if (!dimensionDTOByCode.TryGetValue(dimCodes[i].ToUpper(), out hierarchy))
                    {
                        // Any dimension code not found in the cube rejects the whole request.
                        return false;
                    }
                    hierarchies[i] = hierarchy;
                    if (detectMissingMembers)
                    {
                        string memberKey = mkeys[i];
                        // Only members whose IDs have not been fetched yet are recorded; every
                        // dimension is checked first, so the caller gets all missing keys at once.
                        if (!hierarchy.hasFetchedMemberId(memberKey))
                        {
                            missingMembersInformation.add(hierarchy, memberKey);
                            fetchMemberIds = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                }
            }
            // Any missing member ends the add here, before Pass 2 touches the shared cube query.
            if (fetchMemberIds)
            {
                return false;
            }
            // Pass 2
            for (int i = 0; i < dimCount; ++i)
            {
                try
                {
                    Hierarchy hierarchy = hierarchies[i];
                    if (hierarchy == null) return false;
                    string memberKey = mkeys[i];
                    Member member = hierarchy.getMember(memberKey);
                    // A member key the hierarchy cannot resolve rejects the request. Axes and
                    // member IDs added for earlier dimensions in this loop stay in the cube query.
                    if (member == null)
                    {
                        return false;
                    }
                    int dimensionId = hierarchy.dimensionDTO.ID;
                    int hierarchyId = hierarchy.Id;
                    Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis foundSDA = null;
                    // Finds this dimension's axis by dimension ID and hierarchy ID; each pair gets
                    // at most one axis per cube query.
                    if (cq.SDAs != null && cq.SDAs.Length != 0)
                    {
                        foreach (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda in cq.SDAs)
                        {
                            if (sda.dimensionID == dimensionId
                                && sda.hierarchyID == hierarchyId)
                            {
                                foundSDA = sda;
                                break;
                            }
                        }
                    }
                    if (foundSDA == null)
                    {
                        foundSDA = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis();
                        foundSDA.dimensionID = dimensionId;
                        foundSDA.hierarchyID = hierarchyId;
                        ArrayList arrayListSDAs;
                        // SDAs is a plain array, so a new axis is added by copying it into a list,
                        // appending, and converting it back.
                        if (cq.SDAs == null || cq.SDAs.Length == 0)
                        {
                            arrayListSDAs = new ArrayList();
                        }
                        else
                        {
                            arrayListSDAs = new ArrayList(cq.SDAs);
                        }
                        arrayListSDAs.Add(foundSDA);
                        cq.SDAs = (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[])arrayListSDAs.ToArray(typeof(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis));
                    }

                    int memberId = member.Id;
                    Dictionary<int, int> dictMemberIdIndex;
                    // Each axis gets its own index dictionary the first time a member is added
                    // through it.
                    if (!cq.dictSDAMemberIdIndexDicts.TryGetValue(foundSDA, out dictMemberIdIndex))
                    {
                        dictMemberIdIndex = new Dictionary<int, int>();
                        cq.dictSDAMemberIdIndexDicts.Add(foundSDA, dictMemberIdIndex);
                    }

                    bool bExistingMemberId = false;
                    // The dictionary only matters once the axis has members; for an empty axis the
                    // member is always appended.
                    int[] currentMemberIds = foundSDA.getMemberIDs();
                    if (currentMemberIds != null && currentMemberIds.Length != 0)
                    {
                        if (dictMemberIdIndex.ContainsKey(memberId))
                        {
                            bExistingMemberId = true;
                        }
                    }

                    // Appends the member ID and records its position. For axis members [11, 42],
                    // adding 42 changes nothing, while adding 7 gives [11, 42, 7] and maps 7 to
                    // index 2.
                    if (!bExistingMemberId)
                    {
                        int[] arrayMemberIds;
                        if (currentMemberIds == null || currentMemberIds.Length == 0)
                        {
                            arrayMemberIds = new int[1];
                        }
                        else
                        {
                            arrayMemberIds = new int[currentMemberIds.Length + 1];
                            currentMemberIds.CopyTo(arrayMemberIds, 0);
                        }
                        arrayMemberIds[arrayMemberIds.Length - 1] = memberId;
                        foundSDA.setMemberIDs(arrayMemberIds, true);
                        if (!dictMemberIdIndex.ContainsKey(memberId))
                        {
                            dictMemberIdIndex.Add(memberId, arrayMemberIds.Length - 1);
                        }
                    }
                    // TupleHM order follows the request's dimension order, not the sorted
                    // signature order.
                    tupleHMs.Add(new TupleHM(member, hierarchy, ""));
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                }
            }

            // Registers the new cube query only after both passes succeeded.
            if (!cubeQueryExists)
            {
                if (_cubeQueries == null)
                {
                    _cubeQueries = new System.Collections.ArrayList();
                }
                _cubeQueries.Add(cq);
            }
            if (ptAddQueryAddCDAGetToCubeQuery != null) ptAddQueryAddCDAGetToCubeQuery.end();


            if (ptAddQueryCreateKey != null) ptAddQueryCreateKey.start();
            TupleQuery tq = null;

            tq = new TupleQuery();
            tq.cubeQuery = cq;
            tq.tuples = (TupleHM[])tupleHMs.ToArray(typeof(TupleHM));
            // Track # of CDAGets assigned to each CubeQuery to help later with sparse query splitting logic
            // Note: Assignment is not confirmed until query is executed
            tq.cubeQuery.numAssignedCDAGets++;
            _tq = tq;

            string key = createKey(parms);
            // The entry stays a TupleQuery until execute replaces it with the value read from the
            // cube query's result.
            _ht[key] = tq;

            if (ptAddQueryCreateKey != null) ptAddQueryCreateKey.end();

            return true;
        }

        /// <summary>
        /// Runs between the adds and execute. For each cube query with assigned lookups, it finds
        /// the axes holding more than one member, multiplies their sizes, and picks the smallest
        /// such axis as the split axis. If the query is large and mostly unused, it creates one new
        /// query per member of that axis and moves each lookup to the matching one.
        /// </summary>
        public void splitUpSparseCubeQueries()
        {
            // Because this stays true, the original cube query is never removed. It keeps running
            // in execute, and every moved lookup records it in originalCubeQuery so the two
            // results can be compared.
            bool bDeleteOriginalCubeQuery = true;
            // Look for sparse cube queries 
            if (_cubeQueries != null && _cubeQueries.Count > 0)
            {
                if (_ht == null)
                {
                    return;
                }
                // copy the list so can add elements to original list as needed without worrying about enumerator
                foreach (CubeQuery cubeQuery in new ArrayList(_cubeQueries))
                {
                    if (cubeQuery.numAssignedCDAGets > 0)
                    {
                        int iSize = 1;
                        Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sdaCandidateForSplit = null;
                        int numMultipleMemberDims = 0;
                        // For axes sized 8, 40 and 50, iSize is 16000, numMultipleMemberDims is 3,
                        // and the 8-member axis becomes the split candidate; on a tie, the earlier
                        // axis is kept.
                        foreach (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda in cubeQuery.SDAs)
                        {
                            int[] memberIdArray = sda.getMemberIDs();
                            if (memberIdArray != null)
                            {
                                int memberIdArrayLength = memberIdArray.Length;
                                if (memberIdArrayLength > 1)
                                {
                                    ++numMultipleMemberDims;
                                    iSize *= memberIdArrayLength;
                                    if (sdaCandidateForSplit == null)
                                    {
                                        sdaCandidateForSplit = sda;
                                    }
                                    else
                                    {
                                        int[] members = sdaCandidateForSplit.getMemberIDs();
                                        if (memberIdArrayLength < members.Length)
                                        {
                                            sdaCandidateForSplit = sda;
                                        }
                                    }
                                }
                            }							
                        }
                        // Splitting is only considered when more than two axes hold several
                        // members; axes with one member do not change iSize.
                        if (numMultipleMemberDims > 2)
                        {
                            // With 2000 lookups against 16000 cells, the ratio is 0.125. That is
                            // at most 0.25 and iSize is at least 10000, so the query counts as
                            // sparse.
                            double ratio = (double)(cubeQuery.numAssignedCDAGets) / (double)(iSize);
                            Global.DebugMessage("Query will return " + iSize + " values of which "
                                + cubeQuery.numAssignedCDAGets + " (" + ratio * 100 + "%) are needed."
                                , Global.DebugMessageLevel.Info);
                            // Define as sparse query if < 25% of results will be used and there is at least 10,000 results
                            if (ratio <= 0.25 && iSize >= 10000)
                            {
                                int[] memberIds = sdaCandidateForSplit.getMemberIDs();
                                // Max 10 new CubeQueries
                                if (memberIds.Length <= 10)
                                {
                                    Global.DebugMessage("Query is sparse, splitting it up.", Global.DebugMessageLevel.Info);
                                    // Create duplicate SDAs, but with single members
                                    Hashtable hashTableMemberId2cubeQuery = new Hashtable();
                                    CubeQuery[] cqArray = new CubeQuery[memberIds.Length];
                                    // New query c keeps the cube, the signature, the axis order
                                    // and the excluded members. Its split axis holds only member
                                    // c, axes with at most one member are copied as they are, and
                                    // other multi-member axes start empty and are refilled from
                                    // the moved lookups below.
                                    for (int c = 0; c < cqArray.Length; ++c)
                                    {
                                        cqArray[c] = new CubeQuery();
                                        cqArray[c].cube = cubeQuery.cube;
                                        cqArray[c].tupleSignature = cubeQuery.tupleSignature;
                                        cqArray[c].SDAs = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[cubeQuery.SDAs.Length];
                                        for (int a = 0; a < cqArray[c].SDAs.Length; ++a)
                                        {
                                            cqArray[c].SDAs[a] = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis();
                                            cqArray[c].SDAs[a].dimensionID = cubeQuery.SDAs[a].dimensionID;
                                            cqArray[c].SDAs[a].setExcludedMemberIDs(cubeQuery.SDAs[a].getExcludedMemberIDs(), true);
                                            cqArray[c].SDAs[a].hierarchyID = cubeQuery.SDAs[a].hierarchyID;
                                            int[] memberIdarray = cubeQuery.SDAs[a].getMemberIDs();
                                            if (cubeQuery.SDAs[a].dimensionID == sdaCandidateForSplit.dimensionID 
                                                && cubeQuery.SDAs[a].hierarchyID == sdaCandidateForSplit.hierarchyID)
                                            {
                                                int mId = memberIdarray[c];
                                                cqArray[c].SDAs[a].setMemberIDs(new int[] {memberIdarray[c]}, true);
                                                // Maps each member of the split axis to the new
                                                // query that owns it, so lookups can be routed by
                                                // their member ID.
                                                hashTableMemberId2cubeQuery[mId] = cqArray[c];
                                            }
                                            else
                                            {
                                                if (memberIdarray.Length <= 1)
                                                {
                                                    cqArray[c].SDAs[a].setMemberIDs(memberIdarray, true);
                                                }
                                                else
                                                {
                                                    cqArray[c].SDAs[a].setMemberIDs(new int[0], true);
                                                }
                                            }
                                        }
                                    }
                                    if (!bDeleteOriginalCubeQuery)
                                    {
                                        _cubeQueries.Remove(cubeQuery);
                                    }
                                    _cubeQueries.AddRange(cqArray);
                                    // Reset cube queries for cdaget's
                                    int individualDimensionIndex = -1;

                                    // Keys are copied first because changing _ht while enumerating
                                    // it would invalidate the enumerator.
                                    ArrayList listKeys = new ArrayList();
                                    IDictionaryEnumerator enumerator = _ht.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        listKeys.Add(enumerator.Key);
                                    }
                                    foreach (object key in listKeys)
                                    {
                                        if (_ht[key] is TupleQuery)
                                        {
                                            TupleQuery tq = (TupleQuery)_ht[key];
                                            if (tq != null && cubeQuery == tq.cubeQuery)
                                            {
                                                // This key uses the CubeQuery we split up
                                                if (individualDimensionIndex == -1)
                                                {
                                                    for (int t = 0; t < tq.tuples.Length; ++t)
                                                    {
                                                        if (tq.tuples[t].hierarchy.dimensionDTO.ID == sdaCandidateForSplit.dimensionID
                                                            && tq.tuples[t].hierarchy.Id == sdaCandidateForSplit.hierarchyID)
                                                        {
                                                            individualDimensionIndex = t;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (individualDimensionIndex != -1)
                                                {
                                                    int mId = tq.tuples[individualDimensionIndex].member.Id;
                                                    // Moves the lookup to the new query that holds its
                                                    // member of the split axis; the original's
                                                    // numAssignedCDAGets is not reduced.
                                                    if (hashTableMemberId2cubeQuery.ContainsKey(mId))
                                                    {
                                                        // reassign to new CubeQuery
                                                        tq.cubeQuery = (CubeQuery)hashTableMemberId2cubeQuery[mId];
                                                        // Track # of CDAGets assigned to each CubeQuery to help later with sparse query splitting logic
                                                        // Note: Assignment is not confirmed until query is executed
                                                        tq.cubeQuery.numAssignedCDAGets++;
                                                        if (bDeleteOriginalCubeQuery)
                                                        {
                                                            // Track original cube for potential result check of split cube end results
                                                            tq.originalCubeQuery = cubeQuery;
                                                        }

                                                        // Fix SDA to be inclusive of all member ids of the cube being replaced
                                                        for (int i = 0; i < cubeQuery.SDAs.Length; ++i)
                                                        {
                                                            if (cubeQuery.SDAs[i].getMemberIDs().Length > 1)
                                                            {
                                                                if (cubeQuery.SDAs[i].dimensionID != sdaCandidateForSplit.dimensionID
                                                                        || cubeQuery.SDAs[i].hierarchyID != sdaCandidateForSplit.hierarchyID)
                                                                {

                                                                    bool found = false;
                                                                    int replacementMemberId = 0;
                                                                    for (int j = 0; j < tq.tuples.Length; ++j)
                                                                    {
                                                                        if (tq.tuples[j].hierarchy.dimensionDTO.ID == cubeQuery.SDAs[i].dimensionID
                                                                            && tq.tuples[j].hierarchy.Id == cubeQuery.SDAs[i].hierarchyID)
                                                                        {
                                                                            found = true;
                                                                            replacementMemberId = tq.tuples[j].member.Id;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (found)
                                                                    {
                                                                        bool memberIdFound = false;
                                                                        int[] currentMemberIds = tq.cubeQuery.SDAs[i].getMemberIDs();
                                                                        for (int j = 0; j < currentMemberIds.Length; ++j)
                                                                        {
                                                                            if (replacementMemberId == currentMemberIds[j])
                                                                            {
                                                                                memberIdFound = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                        if (!memberIdFound)
                                                                        {
                                                                            ArrayList arrayListMemberIds = new ArrayList(currentMemberIds);
                                                                            arrayListMemberIds.Add(replacementMemberId);
                                                                            tq.cubeQuery.SDAs[i].setMemberIDs((int[])arrayListMemberIds.ToArray(typeof(int)), true);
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
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs every batched cube query and resolves every pending lookup.
        /// </summary>
        public override void execute()
        {
            execute(null);
        }
        /// <summary>
        /// A null argument runs all cube queries. A specific CubeQuery runs only that one and
        /// resolves only the pending lookups pointing at it, which is how cacheRecovery rebuilds a
        /// single query.
        /// </summary>
        private void execute(CubeQuery cubeQuery_execute)
        {
            // With nothing batched, _ht is left untouched.
            if (_cubeQueries == null || _cubeQueries.Count <= 0) return;

            try
            {
                
                var query = serverProvider.getQuery();
                
                foreach (CubeQuery cq in _cubeQueries)
                {
                    if (cubeQuery_execute == null || cubeQuery_execute == cq)
                    {
                        Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] sdaNew; string strUniqueMDX_onlySpecified; string strUniqueMDX_includeCreationOnlyFileDefaultValues;
                        // Stores the server result on the cube query. The axes used for the
                        // request are kept in SDAsOriginal, and the axes the call returns replace
                        // SDAs; getValue reads the returned ones.
                        cq.ors = BaseQuery.execute(this.serverProvider, cq.cube, cq.SDAs, out sdaNew, out strUniqueMDX_onlySpecified, out strUniqueMDX_includeCreationOnlyFileDefaultValues, cq, false, false, false);
                        cq.SDAsOriginal = cq.SDAs;
                        cq.SDAs = sdaNew;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // If any query fails, the error is logged and no entry in _ht is resolved, so all
                // of them stay pending TupleQuery objects.
                Global.TraceException(ex, Constants.CDAGet_Error_ExecuteFailed, Global.DebugMessageLevel.Error);
                return;
            }
            if (_ht != null)
            {
                // Keys are copied before the loop because each resolved entry is written back into
                // _ht.
                ArrayList listKeys = new ArrayList();
                IDictionaryEnumerator enumerator = _ht.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    listKeys.Add(enumerator.Key);
                }
                foreach (object key in listKeys)
                {
                    // Entries that already hold values from an earlier execute are no longer
                    // TupleQuery objects, so they are skipped.
                    if (_ht[key] is TupleQuery)
                    {
                        TupleQuery tq = (TupleQuery)_ht[key];
                        if (tq != null)
                        {
                            // If user has specified a specific cube query then we only want to get the unique key-value pairs that use the cube query
                            // If no specific cube query has been specified we want to get all key-value pairs
                            if (cubeQuery_execute == null || cubeQuery_execute == tq.cubeQuery)
                            {
                                char cellType;
                                _ht[key] = BaseQuery.getValue(tq.cubeQuery.cube, tq.cubeQuery.ors, tq.cubeQuery.SDAs, tq.tuples, out cellType, tq.cubeQuery, tq.cubeQuery.dictSDAMemberIdIndexDicts);
                                // For lookups moved by splitUpSparseCubeQueries, the value is read
                                // again from the original query's result. A mismatch is only
                                // logged; the split value stays in _ht.
                                if (tq.originalCubeQuery != null)
                                {
                                    char cellType2;
                                    double valueSpecificSD = BaseQuery.getValue(tq.originalCubeQuery.cube, tq.originalCubeQuery.ors, tq.originalCubeQuery.SDAs
                                        , tq.tuples, out cellType2, tq.originalCubeQuery);
                                    double valueSplit = (double)_ht[key];
                                    if (valueSpecificSD != valueSplit)
                                    {
                                        Global.DebugMessage("Original (" + valueSplit + ") and split cube (" + valueSpecificSD + ") result do not match!"
                                            , Global.DebugMessageLevel.Info);
                                    }
                                }
                            }
                        }
                        else
                        {
                            _ht[key] = Double.NaN;
                        }
                    }
                }
                Global.DebugMessage(string.Format(
                    Constants.CDAGet_Success_HashCreated
                    , _ht.Count.ToString()
                    ), Global.DebugMessageLevel.Info);
            }
        }
        #endregion
        #region Other Methods

        /// <summary>
        /// Serves a lookup that was not answered in the batch. It reuses the matching executed cube
        /// query when that query's original axes already contain every member asked for; otherwise
        /// it hands over to cacheRecovery. It returns null for malformed input, an unknown cube, or
        /// an unresolvable dimension or member.
        /// </summary>
        public object getFailedKeyValueFromCache(string[] parms)
        {
            bool bNewCubeQueryNeeded = false;
            // Uses the same layout as addCDAQuery: the cube code, then dimension-code/member-key
            // pairs, with at least three entries and an even number after the cube code.
            int iQuadDCode = 2; 
            if (parms == null || parms.Length < 1 + iQuadDCode)
            {
                return null;
            }

            string cubeCode = parms[0];
            string[] otherParms = new string[parms.Length - 1];
            for (int i = 0; i < parms.Length - 1; ++i)
            {
                otherParms[i] = parms[i + 1];
            }

            int otherParmsCount = otherParms.Length;
            if (otherParmsCount < iQuadDCode) return null;
            if (otherParmsCount % iQuadDCode != 0) return null;

            int dimCount = otherParmsCount / iQuadDCode;

            ArrayList listDimensions = new ArrayList();
            for (int i = 0; i < otherParmsCount; )
            {
                listDimensions.Add(otherParms[i]);
                i += iQuadDCode;
            }

            ArrayList listMemberKeys = new ArrayList();
            for (int i = 1; i < otherParmsCount; )
            {
                listMemberKeys.Add(otherParms[i]);
                i += iQuadDCode;
            }

            Cube cube = getCube(cubeCode);

            if (cube == null) return null;
            ArrayList arrayListDHTupleIds = new ArrayList();
            for (int i = 0; i < dimCount; ++i)
            {
                // Unlike addCDAQuery, dimension codes are matched with CompareTo against each
                // hierarchy's dimension code rather than through the upper-cased dictionary; the
                // first hierarchy matching a code is used.
                foreach (Hierarchy hierarchy in cube.hierarchies)
                {
                    if (hierarchy.dimensionDTO.code.CompareTo(listDimensions[i]) == 0)
                    {
                        arrayListDHTupleIds.Add(new DHTupleId(hierarchy.dimensionDTO.ID, hierarchy.Id));
                        break;
                    }
                }
            }
            // The signature is built exactly as in addCDAQuery, so it finds the cube query a
            // batched lookup on the same dimensions would have used.
            arrayListDHTupleIds.Sort(new DHTupleIdComparer());
            string tupleSignature = "";
            foreach (DHTupleId dtuple in arrayListDHTupleIds)
            {
                tupleSignature += dtuple.dId + Constants.Key_Separator + dtuple.hId + Constants.Key_Separator;
            }
            tupleSignature = tupleSignature.TrimEnd(Constants.Key_Separator.ToCharArray());
            bool bFoundCubeQuery = false;
            CubeQuery cq = null;
            if (_cubeQueries != null && _cubeQueries.Count > 0)
            {
                foreach (object item in _cubeQueries)
                {
                    cq = (CubeQuery)item;
                    if (cq.cube.Id == cube.Id && cq.tupleSignature.CompareTo(tupleSignature) == 0)
                    {
                        bFoundCubeQuery = true;
                        break;
                    }
                }
            }

            // cubeQuery does not yet exist, we need to create it with just this dimension
            if (!bFoundCubeQuery)
            {
                // The new query has no axes or result; every dimension below then marks a new
                // query as needed, and this query goes to cacheRecovery.
                cq = new CubeQuery();
                cq.cube = cube;
                cq.tupleSignature = tupleSignature;
                bNewCubeQueryNeeded = true;
            }

            ArrayList tupleHMs = new ArrayList();
            for (int i = 0; i < dimCount; ++i)
            {
                try
                {
                    Hierarchy hierarchy = null;
                    string dimension = (string)listDimensions[i];
                    int dimensionDTOId = -1;
                    int hierarchyId = -1;
                    foreach (Hierarchy h in cube.hierarchies)
                    {
                        if (h.dimensionDTO.code.CompareTo(dimension) == 0)
                        {
                            dimensionDTOId = h.dimensionDTO.ID;
                            hierarchyId = h.Id;
                            hierarchy = h;
                            break;
                        }
                    }
                    if (hierarchy == null) return null;

                    string memberKey = (string)listMemberKeys[i];
                    Member member = hierarchy.getMember(memberKey);
                    if (member == null) return null;

                    Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis foundSDA = null;
                    // Checks against SDAsOriginal, the axes sent to the server, because execute
                    // replaced SDAs with the axes the server returned.
                    if (cq.SDAsOriginal != null && cq.SDAsOriginal.Length != 0)
                    {
                        foreach (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda in cq.SDAsOriginal)
                        {
                            if (sda.dimensionID == dimensionDTOId
                                && sda.hierarchyID == hierarchyId)
                            {
                                foundSDA = sda;
                                break;
                            }
                        }
                    }
                    if (foundSDA == null)
                    {
                        bNewCubeQueryNeeded = true;
                    }

                    int memberId = member.Id;
                    bool bExistingMemberId = false;
                    int[] currentMemberIds = null;
                    if(foundSDA !=  null && foundSDA.getMemberIDs() != null) currentMemberIds = foundSDA.getMemberIDs();
                    if (foundSDA != null && currentMemberIds != null && currentMemberIds.Length != 0)
                    {
                        for (int j = 0; j < currentMemberIds.Length; ++j)
                        {
                            if (currentMemberIds[j] == memberId)
                            {
                                bExistingMemberId = true;
                                break;
                            }
                        }
                    }

                    // A member missing from the original axis means the in-memory result cannot
                    // hold this cell.
                    if (!bExistingMemberId)
                    {                        
                        if (memberKey != null && dimension != null)
                        {
                            Global.DebugMessage("Member " + memberKey + " of dimension " + dimension + " not found and noted for cache recovery purposes.", Global.DebugMessageLevel.Warn);
                        }
                        bNewCubeQueryNeeded = true;
                    }

                    // Once a new query is needed, no more tuples are collected, since the
                    // in-memory result will not be read.
                    if (!bNewCubeQueryNeeded)
                    {
                        tupleHMs.Add(new TupleHM(member, hierarchy, ""));
                    }
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                }
            }

            if (bNewCubeQueryNeeded)
            {
                // Try to recreate the cube
                return cacheRecovery(parms, cq);
            }
            else
            {
                // Use existing cube in memory to grab value
                char cellType;
                // Reads the cell from the stored result and the returned axes, the same pair
                // execute uses.
                return BaseQuery.getValue(cq.cube, cq.ors, cq.SDAs, (TupleHM[])tupleHMs.ToArray(typeof(TupleHM)), out cellType, cq);
            }
        }

        /// <summary>
        /// Counts misses per cube query and saves their parms, returning null so the caller can
        /// fetch the single value another way. Every CDAGetRecacheThreshold-th miss replays all
        /// saved lookups, runs just this cube query, and returns what getCDAQuery yields for the
        /// current parms.
        /// </summary>
        private object cacheRecovery(string[] parms, CubeQuery cubeQuery)
        {
            // With recovery switched off globally, misses are neither counted nor saved.
            if (!Global.bCDAGetCacheRecovery) return null;
	
            if (cubeQuery == null)
            {
                return null;
            }
            // add cube query to list of cube queries and track it's invocations
            if (_cubeQueries == null)
            {
                _cubeQueries = new System.Collections.ArrayList();
            }
            // A fresh query from getFailedKeyValueFromCache is added to the batch once, so later
            // misses with the same signature find it.
            if (_cubeQueries.Count <= 0 || !_cubeQueries.Contains(cubeQuery))
            {
                _cubeQueries.Add(cubeQuery);
            }
            // track invocation and parms
            ++cubeQuery.individualCDAGetCt;
            // The current parms are saved before the threshold check, so the rebuild also includes
            // the lookup that triggers it.
            cubeQuery.parmsSavedAL.Add((string[])parms);
            string strCubeDescription = "";
            if (cubeQuery.cube != null)
            {
                strCubeDescription += "cube ID " + cubeQuery.cube.Id + " ";
                if (cubeQuery.cube.Code != null && cubeQuery.cube.Code.Length > 0)
                {
                    strCubeDescription += "(" + cubeQuery.cube.Code + ") ";
                }
            }
            if (cubeQuery.tupleSignature != null && cubeQuery.tupleSignature.Length > 0)
            {
                strCubeDescription += "with tuple signature (dimension ID / hierarchy ID) " + cubeQuery.tupleSignature;
            }
            // Don't recache until we've attempted to many times
            if ((cubeQuery.individualCDAGetCt % Global.CDAGetRecacheThreshold) != 0)
            {    
                Global.DebugMessage("Allowing server query for individual value (#" 
                    + (cubeQuery.individualCDAGetCt % Global.CDAGetRecacheThreshold) + " of " + (Global.CDAGetRecacheThreshold - 1)
                    + " allowed for " + strCubeDescription + ")."
                    , Global.DebugMessageLevel.Info);
                return null;
            }

            Global.DebugMessage("", Global.DebugMessageLevel.Info);
            Global.DebugMessage("**************************************************", Global.DebugMessageLevel.Info);
            Global.DebugMessage("Cache recovery kicking in, rebuilding large query. (" 
                + strCubeDescription + ")", Global.DebugMessageLevel.Info);
            Global.DebugMessage("**************************************************", Global.DebugMessageLevel.Info);
            Global.DebugMessage("", Global.DebugMessageLevel.Info);
            // Rebuild self
            foreach (string [] item in cubeQuery.parmsSavedAL)
            {

                addCDAQuery(item);
            }
            // Cleared so the next round of misses starts a new list; individualCDAGetCt keeps
            // counting.
            cubeQuery.parmsSavedAL.Clear();
            execute(cubeQuery);
            return getCDAQuery(parms);
        }
        #endregion

        #region classes
        /// <summary>
        /// One batched server request: a cube, its axes, the result, and the bookkeeping used for
        /// splitting and recovery. It is passed as the override provider to BaseQuery.execute and
        /// getValue. Its overrides return nothing except the read and write defaults, which come
        /// from the cube's hierarchy for the dimension type.
        /// </summary>
        private class CubeQuery : OverrideProviderInterface
        {
            public Cube cube;
            /// <summary>
            /// Axes sent to the server until execute runs; after that, the axes the server
            /// returned.
            /// </summary>
            public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] SDAs;
            /// <summary>
            /// Set by execute to the axes as they were sent; getFailedKeyValueFromCache checks
            /// requested members against it.
            /// </summary>
            public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] SDAsOriginal;
            public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.QueryResult ors;
            /// <summary>
            /// Sorted dimension-ID/hierarchy-ID list built by addCDAQuery; together with the cube
            /// ID it decides whether lookups share this query.
            /// </summary>
            public string tupleSignature;
            /// <summary>
            /// Misses routed through cacheRecovery; compared with CDAGetRecacheThreshold by modulo.
            /// </summary>
            public int individualCDAGetCt = 0;
            /// <summary>
            /// Lookups assigned by addCDAQuery or by a split; splitUpSparseCubeQueries only
            /// considers queries where this is above zero.
            /// </summary>
            public int numAssignedCDAGets = 0;
            /// <summary>
            /// Parameter arrays of misses saved since the last rebuild, replayed and cleared by
            /// cacheRecovery.
            /// </summary>
            public System.Collections.ArrayList parmsSavedAL = new System.Collections.ArrayList();
            /// <summary>
            /// For each axis, member ID to position in that axis's member array, filled by
            /// addCDAQuery.
            /// </summary>
            public Dictionary<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis, Dictionary<int, int>> dictSDAMemberIdIndexDicts;
            #region OverrideProviderInterface Members

            public QueryCellTypeOverride getQueryCellTypeOverride()
            {
                return null;
            }

            public Member getLinkedQueryMember(int dimensionTypeId, out LinkedQueryReturnCode lqrc)
            {
                lqrc = LinkedQueryReturnCode.LQRC_UnknownError;
                return null;
            }

            public bool hasLinkedQueryMembers()
            {
                return false;
            }

            public QueryHierarchy getLinkedQueryHierarchy(int dimensionTypeId, out LinkedQueryReturnCode lqrc)
            {
                lqrc = LinkedQueryReturnCode.LQRC_UnknownError;
                return null;
            }

            /// <summary>
            /// Returns null when no cube is set or the cube has no hierarchy for the dimension
            /// type.
            /// </summary>
            public Member getReadDefaultMember(int dimensionTypeId)
            {
                if (cube == null)
                {
                    return null;
                }
                Hierarchy hierarchyResult = cube.getHierarchyByDimensionType(dimensionTypeId);
                if(hierarchyResult == null)
                {
                    return null;
                }
                return hierarchyResult.getReadDefault();
            }

            public Member getWriteDefaultMember(int dimensionTypeId)
            {
                if (cube == null)
                {
                    return null;
                }
                Hierarchy hierarchyResult = cube.getHierarchyByDimensionType(dimensionTypeId);
                if(hierarchyResult == null)
                {
                    return null;
                }
                return hierarchyResult.getWriteDefault();
            }
            #endregion
            public ClientCalculatedMemberInterface getClientCalculatedMemberInterface()
            {
                return null;
            }

            /// <summary>
            /// Returns the cube's hierarchy for the dimension type, or null without a cube.
            /// </summary>
            public Hierarchy getHierarchy(int dimTypeId)
            {
                if (cube == null)
                {
                    return null;
                }
                return cube.getHierarchyByDimensionType(dimTypeId);
            }

            public Query getQuery()
            {
                return null;
            }
        }

        /// <summary>
        /// A pending lookup: its tuples in request order, the cube query that answers it, and after
        /// a split the original query used for the result comparison in execute.
        /// </summary>
        private class TupleQuery
        {
            public TupleHM[] tuples;
            public CubeQuery cubeQuery;
            public CubeQuery originalCubeQuery;
        }

        /// <summary>
        /// Dimension ID and hierarchy ID of one requested dimension, used only to build tuple
        /// signatures.
        /// </summary>
        private class DHTupleId
        {
            public int dId;
            public int hId;

            public DHTupleId(int dId, int hId)
            {
                this.dId = dId;
                this.hId = hId;
            }
        }

        /// <summary>
        /// Orders by dimension ID ascending; hierarchy IDs are not compared.
        /// </summary>
        private class DHTupleIdComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                int dIdA = ((DHTupleId)a).dId;
                int dIdB = ((DHTupleId)b).dId;
                return dIdA - dIdB;
            }
        }
        #endregion
    }
}
