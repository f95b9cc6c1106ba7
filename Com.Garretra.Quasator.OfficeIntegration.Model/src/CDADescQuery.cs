using System;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Server;

using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;


namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// CDADescQuery
    /// </summary>
    public class CDADescQuery : CDABaseQuery
    {

        ArrayList _cubeQueries = null;
        private ResourceManager _rmT;
        #region Constructor/Finalizer/Destructor

        /// <summary>
        /// Constructor for the CDADescQuery object.
        /// </summary>
        public CDADescQuery(ServerProviderInterface serverProvider,
                            CubeProviderInterface cubeProvider,
                            Hashtable htCDA)
            : base(serverProvider, cubeProvider, htCDA)
        {
            // Translated strings are read from the Translate resources embedded in this assembly.
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
        }
        #endregion  // Constructor/Finalizer/Destructor

        /// <summary>
        /// Overridden reset. Do this to clear out the cached queries.
        /// </summary>
        public override void reset()
        {
            base.reset();
            // With the list cleared, cube queries from before the reset are not executed again.
            _cubeQueries = null;
        }
        /// <summary>
        /// Adds a member description request.
        /// </summary>
        /// <param name="parms">An array holding the parameters needed to make a CDA member->property
        /// request. The expected array content is: Cube, Member, and Prop.</param>
        /// <param name="detectMissingMembers">True if missing members in query should be detected</param>
        /// <param name="missingMembersInformation">a MissingMembersInformation object with either the missing
        /// member information or null if no members were found missing.</param>
        /// <returns>True if the add was sucessful. False, otherwise.</returns>
        public override bool addCDAQuery(String[] parms, bool detectMissingMembers,
                                         out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            // Initialize output parameter
            missingMembersInformation = null;

            // Check for valid array
            if (null == parms || parms.Length != 3)
            {
                // Error if the array is empty or wrong length
                return false;
            }
            String cube = parms[0];
            String member = parms[1];
            String prop = parms[2];
            // Null or empty member or property text is rejected before the base class sees the
            // parameters, so nothing is cached for such a request.
            if (null == member || member.Length <= 0 || member.CompareTo("") == 0)
            {
                return false;
            }

            if (null == prop || prop.Length <= 0 || prop.CompareTo("") == 0)
            {
                return false;
            }

            if (!base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
            {
                return false;
            }
            // Try to get a handle on the cube.
            Cube c = getCube(cube);
            // An unknown cube fails the add after the base class has already accepted the
            // parameters.
            if (null == c)
            {
                return false;
            }
            // The list is created on first use, and reset sets it back to null. Queries added
            // after a reset start a fresh list.
            if (null == _cubeQueries)
            {
                //create the cube queries array
                _cubeQueries = new ArrayList();
            }
            //get or create the cubeDimensionMemberQuery
            CubeDimensionMemberQuery cdmq = CubeDimensionMemberQuery.fetch(c, _cubeQueries, _htCDA);
            if (null == cdmq)
            {
                // Error if there is no dimension query for this query found
                return false;
            }

            // If the dimension query is found, then add this request.
            TupleDimensionMemberQuery rc = cdmq.addDMRequest(member, prop);

            // Create the key from the parms and use it to cache the query content
            String key = createKey(parms);
            // The cached value stays a query object until execute replaces it with a description.
            _ht[key] = rc;
            return true;
        }
        public override object getCDAQuery(string[] parms)
        {
            object o = base.getCDAQuery(parms);
            // A null from the base class is returned as is, without adding the suffix.
            if (o == null)
                return null;
            // The virtual child suffix is matched at the end of the trimmed property text,
            // ignoring case. Only then is the translated text appended.
            if (parms[2].Trim().ToUpper().EndsWith(Constants.VirtualChild_Suffix.ToUpper()))
            {
                o = (string)o + _rmT.GetString("FMSVirtualChildString");
            }
            return o;
        }
        /// <summary>
        ///  Executes all descendant queries.
        /// </summary>
        public override void execute()
        {
            // Get a handle on the ServerWrapper object.
            // Retrieve our wrapper from the web service.
            ODCSWebServiceInterface wsOdcsw = serverProvider.getMetaData();

            // Loop through all the cubes
            try
            {
                if (null != _cubeQueries)
                {
                    foreach (CubeDimensionMemberQuery cdmq in _cubeQueries)
                    {
                        cdmq.execute(serverProvider, wsOdcsw);
                    }
                }
            }
            catch (Exception e)
            {
                // When a cube query fails, binding is skipped and every formula gets no result.
                Global.TraceException(e, Constants.CDADesc_Error_ExecuteFailed, Global.DebugMessageLevel.Error);
                setAllResults(null);
                return;
            }

            // Loop through the queries, binding the results.
            if (_ht != null)
            {
                // Make a copy of the keys
                // They are used in the reverse process of dereferencing the results
                // returned in the descResponses. And there is only one descResponse per
                // distinct MemberDescRequest, meaning, we may not be able to find
                // the result by traversing the _ht hashtable, so we will maintain a copy
                // of the keys
                ArrayList alKeys = new ArrayList();
                // The keys are copied first because every entry is replaced by a bundle in the
                // loop below. Changing a Hashtable while enumerating it would throw.
                System.Collections.IDictionaryEnumerator e = _ht.GetEnumerator();
                while (e.MoveNext())
                {
                    alKeys.Add(e.Key);
                }

                // for each front list member request, holds back end member id to result index
                Dictionary<MemberDescRequest, Dictionary<int, int>> dictMapMemberIdToArrayIndexOfMemberDescRequest = new Dictionary<MemberDescRequest, Dictionary<int, int>>();
                // for each front list member request, holds the number of member ids
                Dictionary<MemberDescRequest, int> dictMapArrayIndexOfMemberDescRequestToMemberCount
                    = new Dictionary<MemberDescRequest, int>();

                // start processing objects now
                ArrayList alMemberDescRequest = new ArrayList();
                // band in the described requests
                foreach (Object key in alKeys)
                {
                    // Get the original member->prop query object
                    TupleDimensionMemberQuery tdmq = (TupleDimensionMemberQuery)_ht[key];
                    // Create a holding object for the results of the
                    // query.
                    CDADescBundle bundle = new CDADescBundle();

                    // Cache the result holding bundle
                    _ht[key] = bundle;

                    // A null entry still gets a bundle with both indices at -1, so the second pass
                    // turns it into an empty string rather than dropping the key.
                    if (null != tdmq)
                    {
                        MemberDescRequest mdrq = null;
                        if (alMemberDescRequest.Count > 0)
                        {
                            for (int i = 0; i < alMemberDescRequest.Count; i++)
                            {
                                MemberDescRequest candidateMemberDescRequest = (MemberDescRequest)alMemberDescRequest[i];
                                // Requests are grouped only by as-of date and dimension id, so
                                // members of several cubes that share both end up in one
                                // MemberDescRequest.
                                if (candidateMemberDescRequest.asof == tdmq.asOf
                                    && candidateMemberDescRequest.dimId == tdmq.dimensionId)
                                {
                                    mdrq = candidateMemberDescRequest;
                                    // capture the front end index of MemberDescRequest.
                                    //  it is used as index to response contained in ODCS response
                                    bundle.mdrqIdx = i;
                                    int memberId = tdmq.memberId;
                                    bool foundIdx = false;
                                    // A member id already placed in this request reuses its slot,
                                    // so several keys asking for one member share a single
                                    // response entry and the id is not sent twice.
                                    if (dictMapMemberIdToArrayIndexOfMemberDescRequest.ContainsKey(candidateMemberDescRequest))
                                    {
                                        if (dictMapMemberIdToArrayIndexOfMemberDescRequest[candidateMemberDescRequest].ContainsKey(memberId))
                                        {
                                            bundle.descIdx = dictMapMemberIdToArrayIndexOfMemberDescRequest[candidateMemberDescRequest][memberId];
                                            foundIdx = true;
                                        }
                                    }
                                    if (foundIdx == false)
                                    {
                                        // back end member id is not yet in this request, append it
                                        Dictionary<int, int> idsToArrayIndex = dictMapMemberIdToArrayIndexOfMemberDescRequest[candidateMemberDescRequest];
                                        // The stored count is the next free slot. A request
                                        // holding three ids hands out slot 3 and then stores 4.
                                        int idxArrayPos = dictMapArrayIndexOfMemberDescRequestToMemberCount[candidateMemberDescRequest];
                                        bundle.descIdx = idxArrayPos;
                                        idsToArrayIndex.Add(memberId, bundle.descIdx);
                                        idxArrayPos++;
                                        dictMapArrayIndexOfMemberDescRequestToMemberCount[candidateMemberDescRequest] = idxArrayPos;

                                    }
                                    // Only the first matching request is used, so each as-of date
                                    // and dimension pair maps to exactly one request.
                                    break;
                                }
                            }
                        }

                        // No existing request matched, either because this is the first one or
                        // because no request shares this date and dimension. The new request
                        // starts with this member in slot 0 and a count of 1.
                        if (null == mdrq)
                        {
                            // add a new MemberDescRequest
                            mdrq = new MemberDescRequest();
                            mdrq.asof = tdmq.asOf;
                            mdrq.dimId = tdmq.dimensionId;
                            // The id array is sized and filled only after all keys have been seen,
                            // since the final count per request is not known until then.
                            mdrq.mbrIds = null;
                            alMemberDescRequest.Add(mdrq);
                            // capture the index of this MemberDescRequest.
                            //  it is used as index to response contained in ODCS response
                            bundle.mdrqIdx = alMemberDescRequest.Count - 1;
                            bundle.descIdx = 0;
                            Dictionary<int, int> idsToArrayIndex = new Dictionary<int, int>();
                            idsToArrayIndex.Add(tdmq.memberId, 0);
                            dictMapMemberIdToArrayIndexOfMemberDescRequest.Add(mdrq, idsToArrayIndex);
                            dictMapArrayIndexOfMemberDescRequestToMemberCount.Add(mdrq, 1);
                        }
                    }
                }

                // end processing objects now
                MemberDescRequest[] mdrqs = (MemberDescRequest[])alMemberDescRequest.ToArray(typeof(MemberDescRequest));

                // The memberInfoResponse that we are interested in
                MemberInfoResponse mir = null;

                // Fill the MemberDescRequests with their arrays
                if (null != mdrqs && mdrqs.Length > 0)
                {
                    // queue up the MemberDescRequest
                    foreach (MemberDescRequest mdrq in mdrqs)
                    {
                        // Each id sits at the slot recorded for it when first seen, so mbrIds
                        // follows first-seen order. If Alpha and Beta are first seen as slots 0
                        // and 1, then mbrIds is {Alpha, Beta}, and slot 1 of the response holds
                        // Beta's description.
                        mdrq.mbrIds = new int[dictMapArrayIndexOfMemberDescRequestToMemberCount[mdrq]];
                        Dictionary<int, int> mapIdToArrayIdx = dictMapMemberIdToArrayIndexOfMemberDescRequest[mdrq];
                        foreach (int backEndId in mapIdToArrayIdx.Keys)
                        {
                            mdrq.mbrIds[mapIdToArrayIdx[backEndId]] = backEndId;

                        }
                    }



                    // Build a request
                    MemberInfoRequest mi = new MemberInfoRequest();
                    // Assign the member description array to the request
                    mi.descRequests = mdrqs;
                    // Empty arrays for the remaining queries in the MemberInfoRequest
                    mi.nameRequests = new MemberNameRequest[0];
                    mi.propRequests = new MemberPropertyRequest[0];

                    // Make the request of the ODCS Web Service
                    try
                    {
                        getMemberInfoRequest gmir = new getMemberInfoRequest();
                        gmir.request = mi;
                        // Locale ids go with the request, so the descriptions come back in the
                        // languages the server provider lists.
                        gmir.localeIdList = serverProvider.getLocaleids();
                        mir = wsOdcsw.getMemberInfo(gmir).response;

                    }
                    catch (Exception ex)
                    {
                        // A failed call is traced and not rethrown, so the bindings below still
                        // run and give empty strings.
                        Global.TraceException(ex, Constants.CDADesc_Error_ExecuteFailed_2, Global.DebugMessageLevel.Error);
                    }
                }

                // Loop through again and assign the descriptions to the holding
                // bundles
                foreach (Object key in alKeys)
                {
                    // This holding bundle was set during the first pass above
                    CDADescBundle bundle = (CDADescBundle)_ht[key];
                    // The entry is cleared before the bundle is checked, so a key whose bundle is
                    // null stays null. It does not become empty text.
                    _ht[key] = null;
                    if (null != bundle)
                    {

                        String desc = null;

                        // If all indicies are valid, and we have a non-null result, then
                        // assign the description to the result.
                        if (bundle.mdrqIdx != -1 && bundle.descIdx != -1
                            && null != mir && null != mir.descResponses
                            && null != mir.descResponses[bundle.mdrqIdx]
                            && null != mir.descResponses[bundle.mdrqIdx].descs)
                        {
                            // mdrqIdx points to the same position in descResponses as in the
                            // request array, and descIdx to the same position in mbrIds. Both rely
                            // on the service answering in request order.
                            desc = mir.descResponses[bundle.mdrqIdx].descs[bundle.descIdx];
                        }

                        // If we don't have a valid description, then assign
                        // the empty string as the result.
                        if (null == desc)
                        {
                            _ht[key] = "";
                        }
                        else
                        {
                            _ht[key] = desc;
                        }
                    }
                }

                Global.DebugMessage(string.Format(Constants.CDADesc_Success_HashCreated, _ht.Count), Global.DebugMessageLevel.Info);
            }
        }

        /// <summary>
        /// Holds the indices of a query's result in the member info response.
        /// </summary>
        private class CDADescBundle
        {
            /// <summary>
            /// A value of -1 means no slot was assigned, and the description then becomes an empty
            /// string.
            /// </summary>
            internal int mdrqIdx = -1;
            internal int descIdx = -1;

            public CDADescBundle()
            {
            }
        }
    }
}
