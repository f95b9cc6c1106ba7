/*
 * Collects rate formulas and resolves each one's cube, analysis members and time period to numeric
 * ids, then fetches all rates in batches, leaving one double per formula key in _ht. addCDAQuery
 * checks one formula and finds or creates the per-cube CubeRateQuery that gathers distinct rate
 * member codes. It then stores a RateQuery under the formula's key. execute must run after all
 * adds. It first looks up ids for every cube's rate member codes in one call. It then groups
 * formulas that share a cube and dimension type order into one PRateRequest each. Finally it swaps
 * each RateQuery in _ht for its rate or NaN.
 */
using System;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for CDARateQuery.
	/// </summary>
	public class CDARateQuery : CDABaseQuery
	{
		/// <summary>
		/// Per-cube CubeRateQuery entries in the order they were stored; RateQuery.cubeRateQueryIdx
		/// and the id lookup responses in execute both index into this list by position. Null until
		/// a formula is accepted, and again after reset.
		/// </summary>
		private ArrayList _cubeRateQueries;

		public CDARateQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA) : base(serverProvider, cubeProvider, htCDA)
		{
		}

		/// <summary>
		/// Drops the per-cube list after the base reset, so a later execute with no new formulas
		/// returns at once.
		/// </summary>
		public override void reset()
		{
			base.reset();

			_cubeRateQueries = null;
		}

		/// <summary>
		/// Reads one formula as cube name, rate type (parms[1], not read here), rate member code,
		/// analysis member, time period, then optional hierarchy/member pairs. Returns false when
		/// the array is short, the pairs are odd, or any cube, hierarchy or member can't be found;
		/// the fail checks after the base call return before _ht is written. Example: {cube, type,
		/// code, analysis, period, Region, North} carries one pair, Region with North.
		/// </summary>
		public override bool addCDAQuery(String[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;

            //"CDARate"
            //"CubeName"
            //"RateType"
            //"FromCurrency"
            //"AnalysisMember" 
            //"TimePeriod"
            //"HierarchyN" "MemberN".....

            int countBeforeCurrencyPairs = 5;

            // Fewer than five entries can't hold the fixed fields; exactly five means a formula
            // with no pairs.
            if (parms == null || parms.Length < countBeforeCurrencyPairs)
            {
                return false;
            }

            //other parameters are validated by base.addCDAQuery(...)
            if (!base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
            {
                return false;
            }

            String cubeName = parms[0];
            String fromCurrency = parms[2];
            String analysysMember = parms[3];
            String timePeriod = parms[4];

            // Copies everything after the five fixed fields; seven entries give two trailing
            // items, one hierarchy/member pair.
            String[] analysisInformation = new String[parms.Length - countBeforeCurrencyPairs];
            for (int idx = 0; idx < analysisInformation.Length; idx++)
            {
                analysisInformation[idx] = parms[idx + countBeforeCurrencyPairs];
            }

            int analysisInfoLength = 0;
            if (analysisInformation != null && analysisInformation.Length != 0)
            {
                analysisInfoLength = analysisInformation.Length;
            }

            int arraySize = 2;
            // An odd count would leave a hierarchy without its member, so the formula is rejected;
            // for example eight entries give three trailing items and fail here.
            if (analysisInfoLength % arraySize != 0)
            {
                return false;
            }

            int length = analysisInfoLength / arraySize;
            String[] analysisMembersHierarchies = new String[length];
            int offset = 0;

            // Even positions hold hierarchy codes and odd positions member codes; offset keeps
            // both arrays aligned, so entry ii of each belongs to the same pair.
            for (int idx = 0; idx < analysisInfoLength; idx += arraySize) 
            {
				analysisMembersHierarchies[offset++] = analysisInformation[idx];
			}

            String[] analysisMembersOnly = new String[length];
			offset = 0;

			for (int idx = 1; idx < analysisInfoLength; idx += arraySize) 
            {
				analysisMembersOnly[offset++] = analysisInformation[idx];
			}

            Cube cube = getCube(cubeName);
            if (cube == null)
            {
                return false;
            }
            
           # region Get from if we already have a Query

            // Looks for an entry with the same cube Id so that every formula on one cube shares a
            // single member id lookup in execute.
            int index = -1;
            bool found = false;
            CubeRateQuery cubeRateQuery = null; 
            
            if (_cubeRateQueries != null && _cubeRateQueries.Count > 0)
            {
                for (int ii = 0; ii < _cubeRateQueries.Count; ii++)
                {
                    cubeRateQuery = (CubeRateQuery)(_cubeRateQueries[ii]);
                    if (cubeRateQuery.cube.Id == cube.Id)
                    {
                        index = ii;
                        found = true;
                        break;
                    }
                }
            }

            // The new entry is built here but only stored in _cubeRateQueries after every member
            // below resolves, so a rejected formula leaves no cube entry behind.
            if (!found)
            {
                cubeRateQuery = new CubeRateQuery();
                cubeRateQuery.cube = cube;

                try
                {
                    // The as-of value goes with this cube's id lookup in execute; a throw while
                    // reading the rate type details rejects the formula.
                    cubeRateQuery.asOf = cube.getRateTypeDetails().asof;
                }
                catch (Exception e)
                {
                    Global.TraceException(e, Constants.CDARate_Error_CubeRateQueryCreationFailed, Global.DebugMessageLevel.Error);
                    return false;
                }

            }

            #endregion

            #region Add Analysis members
            ArrayList dimensionTypesAL = new ArrayList();
            ArrayList dimensionIdsAL = new ArrayList();
            ArrayList membersAL = new ArrayList();

            // Keys are dimension codes in upper case, so the formula's hierarchy codes are matched
            // without regard to case via the ToUpper below.
            Dictionary<string, Hierarchy> hierarchiesByDimension = getHierarchiesByDimensionCodeUpper(cube);

            # endregion
            
            // Failures inside the try are traced and return false for the whole formula, as a
            // missing hierarchy or member does.
            for (int ii = 0; ii < (length); ii++)
            {
                //Get Hierarchy and its Id
                try
                {
                    Hierarchy hierarchy = null;
                    
                    if(hierarchiesByDimension.TryGetValue(analysisMembersHierarchies[ii].ToUpper(), out hierarchy))
                    {
                        int dimensionTypeId = hierarchy.dimensionTypeId;
                        int dimensionID = hierarchy.dimensionDTO.ID;
                        int hierarchyid = hierarchy.Id;
                    }
                    else
                    {
                        hierarchy = null;
                    }

                    if (hierarchy == null) 
                    {
                        return false;
                    }

                    Member member = hierarchy.getMember(analysisMembersOnly[ii]);
                    if (member == null) 
                    {
                        return false;
                    }

                    // dimensionTypesAL and membersAL grow in step, one entry each per dimension,
                    // and their order becomes the member order of the crossing sent in execute.
                    dimensionTypesAL.Add(hierarchy.dimensionTypeId);
                    dimensionIdsAL.Add(hierarchy.dimensionDTO.ID);
                    int memberID = member.Id;
                    // For a virtual member the id from getVCParentID is sent in place of its own
                    // Id; the time member below is handled the same way.
                    if (member.isVirtual()) 
                    {
						memberID = member.getVCParentID();
					}

                    membersAL.Add(memberID);

                }
                catch(Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                    return false;
                }

            }

            #region Get Analysis Member Id
            // After the optional pairs, the analysis hierarchy and then the time hierarchy are
            // appended, so the last two dimensions of each formula here are analysis then time.
            Hierarchy currency = cube.getAnalysisHierarchy();
            if (currency == null)
            {
                return false;
            }
            dimensionTypesAL.Add(currency.dimensionTypeId);
            dimensionIdsAL.Add(currency.dimensionDTO.ID);

            Member fromCurrencyMember = currency.getMember(analysysMember);
            if (fromCurrencyMember == null)
            {
                return false;
            }
            membersAL.Add(fromCurrencyMember.Id);

            #endregion

            #region Get Time Member Id
            Hierarchy time = cube.getTimeHierarchy();
            if (time == null)
            {
                return false;
            }
            dimensionTypesAL.Add(time.dimensionTypeId);
            dimensionIdsAL.Add(time.dimensionDTO.ID);

            Member timeMember = time.getMember(timePeriod);
            if (timeMember == null)
            {
                return false;
            }
            int memberId = timeMember.Id;
            if (timeMember.isVirtual())
            {
                memberId = timeMember.getVCParentID();
            }
            membersAL.Add(memberId);
            #endregion


            // Only now, with every lookup passed, is a new cube entry stored; index is its
            // position, which execute uses to reach both the entry and its id response.
            if (!found)
            {
                if (_cubeRateQueries == null)
                {
                    _cubeRateQueries = new ArrayList();
                }

                _cubeRateQueries.Add(cubeRateQuery);
                index = _cubeRateQueries.Count - 1;
            }

            RateQuery rateQuery = null;
            rateQuery = new RateQuery();
            rateQuery.cubeRateQueryIdx = index;
            rateQuery.rateMember = fromCurrency;

            if (dimensionTypesAL.Count > 0)
            {
                rateQuery.dimensionTypes = (int[])dimensionTypesAL.ToArray(typeof(int));
            }
            else
            {
                rateQuery.dimensionTypes = null;
            }

            if (membersAL.Count > 0)
            {
                rateQuery.members = (int[])membersAL.ToArray(typeof(int));
            }
            else
            {
                rateQuery.members = null;
            }

            #region Rate Member Add

            // Rate member codes are kept once each; execute finds a formula's code with IndexOf
            // and reads the id at that same position in the lookup response, so position here must
            // equal position in the request.
            if (cubeRateQuery.rateMembersAL == null)
            {
                cubeRateQuery.rateMembersAL = new ArrayList();
                cubeRateQuery.rateMembersAL.Add(rateQuery.rateMember);
            }
            else if (!cubeRateQuery.rateMembersAL.Contains(rateQuery.rateMember))
            {
                cubeRateQuery.rateMembersAL.Add(rateQuery.rateMember);
            }
            #endregion

            // Formulas that produce the same key overwrite each other, so only the last one is
            // computed; execute later replaces this RateQuery with a double.
            String key = createKey(parms);

            _ht[key] = rateQuery;

            return true;
        }

        /// <summary>
        /// Builds the batching key from the cube Id and the dimension type ids in order. Example:
        /// cube 12 with types {4, 9, 2} gives "12" followed by "4", "9" and "2", each preceded by
        /// Constants.Key_Separator. Returns null when there are no types.
        /// </summary>
        private String getPRateRequestKey(int cubeId, int[] dimTypeIdsA)
        {
            if (dimTypeIdsA == null || dimTypeIdsA.Length == 0)
            {
                return null;
            }

            String key = cubeId.ToString();
            for (int i = 0; i < dimTypeIdsA.Length; i++)
            {
                key += Constants.Key_Separator + dimTypeIdsA[i].ToString();
            }

            return key;
        }

        /// <summary>
        /// Executes the queued queries and replaces them in _ht with their results.
        /// </summary>
        public override void execute()
        {
            // Nothing was accepted since the last reset, so _ht is left untouched.
            if (_cubeRateQueries == null || _cubeRateQueries.Count <= 0)
            {
                return;
            }

            ODCSWebServiceInterface ODCSWebService = serverProvider.getODCS();

            DimensionMemberIdResponse[] responses = null;

            #region GetIds
            try
            {
                // One lookup request per cube entry in list order, so responses[ii] belongs to
                // _cubeRateQueries[ii]; each asks for the ids of that cube's distinct rate member
                // codes in the rate type's dimension.
                DimensionMemberIdRequest[] requests = new DimensionMemberIdRequest[_cubeRateQueries.Count];
                for (int ii = 0; ii < _cubeRateQueries.Count; ii++)
                {
                    CubeRateQuery cubeRateQuery = (CubeRateQuery)(_cubeRateQueries[ii]);
                    DimensionMemberIdRequest request = new DimensionMemberIdRequest();
                    request.asofDateTime = cubeRateQuery.asOf;
                    request.dimensionCode = cubeRateQuery.cube.getRateTypeDetails().dimCode;
                    request.memberCodes = (String[])(cubeRateQuery.rateMembersAL.ToArray(typeof(String)));
                    requests[ii] = request;
                }

                // If this call throws, responses stays null, and every formula then resolves to
                // NaN.
                responses = CubeDimensionMemberQuery.getDimensionMemberIds(requests, _htCDA, serverProvider, ODCSWebService);
            }
            catch (Exception e)
            {
                Global.TraceException(e, Constants.CDARate_Error_GetDimensionMemberIdsFailed, Global.DebugMessageLevel.Error);
            }

            #endregion

            if (_ht != null)
            {
                Dictionary<string, PRateRequest> requestsDict = new Dictionary<string, PRateRequest>();
                Dictionary<string, int> requestIdxDict = new Dictionary<string, int>();
                
                // Keys are copied first because the loops below assign into _ht, and a Hashtable
                // enumerator fails once the table changes.
                ArrayList keysAL = new ArrayList();
                IDictionaryEnumerator i = _ht.GetEnumerator();

                while (i.MoveNext()) 
                {
                    keysAL.Add(i.Key);
                }

                ArrayList requestsAL = new ArrayList();
                foreach (Object key in keysAL)
                {
                    RateQuery rateQuery = (RateQuery)(_ht[key]);

                    CDARateBundle bundle = new CDARateBundle();
                    // The bundle replaces the query at once; if any check below fails it keeps
                    // requestIdx and rateIdx at -1 and the key ends as NaN.
                    _ht[key] = bundle;

                    if (rateQuery != null)
                    {
                        int cubeRateIdx = rateQuery.cubeRateQueryIdx;
                        CubeRateQuery cubeRateQuery = ((CubeRateQuery)(_cubeRateQueries[cubeRateIdx]));
                        
                        if (cubeRateQuery != null && responses != null)
                        {
                            int[] dimensionTypeIds = rateQuery.dimensionTypes;

                            if (dimensionTypeIds == null)
                            {
                                dimensionTypeIds = new int[0];
                            }

                            int[] memberIds = rateQuery.members;

                            if (memberIds == null)
                            {
                                memberIds = new int[0];
                            }

                            ArrayList dimTypeIdsAL = new ArrayList(dimensionTypeIds);
                            ArrayList memberIdsAL  = new ArrayList(memberIds);

                            // The rate dimension type goes last, after the formula's own
                            // dimensions, and its member id is appended in the matching last
                            // position once found.
                            dimTypeIdsAL.Add(responses[cubeRateIdx].dimTypeId);
                            int memberId = 0;
                            if (cubeRateQuery.rateMembersAL != null && cubeRateQuery.rateMembersAL.Count > 0)
                            {
                                if (rateQuery.rateMember.CompareTo("") != 0)
                                {
                                    // A code's position in rateMembersAL equals its position in
                                    // mbrIds, since the lookup sent the codes in that order.
                                    // Example: codes {A, B} with ids {51, 0} give A the id 51,
                                    // while B gets 0 and is skipped below.
                                    int idx = cubeRateQuery.rateMembersAL.IndexOf(rateQuery.rateMember);

                                    if ((responses[cubeRateIdx].mbrIds != null) && (responses[cubeRateIdx].mbrIds.Length != 0) && (idx != -1))
                                    {
                                        memberId = responses[cubeRateIdx].mbrIds[idx];
                                    }
                                }
                            }
                            // An id of 0 is treated as unresolved, so no request is added and the
                            // formula ends as NaN.
                            if (memberId != 0)
                            {
                                memberIdsAL.Add(memberId);
                                dimensionTypeIds = (int[])(dimTypeIdsAL.ToArray(typeof(int)));
                                memberIds = (int[])(memberIdsAL.ToArray(typeof(int))); 

                                // Formulas on the same cube with the same dimension type order
                                // share one PRateRequest, each adding one crossing of member ids.
                                String phKey = getPRateRequestKey(cubeRateQuery.cube.Id, dimensionTypeIds);

                                if (phKey != null && phKey.Length > 0)
                                {
                                    PRateRequest rateRequest = null;
                                    int requestIdx = -1;

                                    // Example: a first formula creates request 0 with crossing 0;
                                    // a second with the same key grows the crossing array to two
                                    // by copying, and its bundle records request 0, rate 1, where
                                    // its value sits in that response's rates.
                                    if (requestsDict.TryGetValue(phKey, out rateRequest)
                                        && requestIdxDict.TryGetValue(phKey, out requestIdx))
                                    {
                                        int crossingIndex = rateRequest.crossings.Length;
                                        Server.ODCS.Crossing[] crossings = new Server.ODCS.Crossing[crossingIndex + 1];
                                        rateRequest.crossings.CopyTo(crossings, 0);
                                        crossings[crossingIndex] = new Server.ODCS.Crossing();
                                        crossings[crossingIndex].mbrIds = memberIds;
                                        rateRequest.crossings = crossings;

                                        bundle.requestIdx = requestIdx;
                                        bundle.rateIdx = crossingIndex;

                                        continue;
                                    }

                                    // First formula for this key: the request's index in
                                    // requestsAL is also the index of its response from getRates.
                                    rateRequest = new PRateRequest();

                                    rateRequest.crossings = new Server.ODCS.Crossing[1];
                                    rateRequest.crossings[0] = new Server.ODCS.Crossing();
                                    rateRequest.crossings[0].mbrIds = memberIds;
                                    rateRequest.dimTypeIds = dimensionTypeIds;
                                    rateRequest.vcubeId = cubeRateQuery.cube.Id;

                                    requestsAL.Add(rateRequest);

                                    bundle.requestIdx = requestsAL.Count - 1;
                                    bundle.rateIdx = 0;

                                    requestsDict.Add(phKey, rateRequest);
                                    requestIdxDict.Add(phKey, bundle.requestIdx);

                                }
                            }
                        }
                    }
                }

                PRateRequest[] pRateRequests = (PRateRequest[])(requestsAL.ToArray(typeof(PRateRequest)));
                RateResponse[] rateResponses = null;
                // Each PRateRequest is placed into a RateRequest array, the type getRates takes; a
                // throw is traced and leaves every result as NaN.
                if (pRateRequests != null && pRateRequests.Length != 0)
                {
                    try
                    {
                        RateRequest[] rateRequests = new RateRequest[pRateRequests.Length];
                        for (int ii = 0; ii < rateRequests.Length; ii++)
                        {
                            rateRequests[ii] = pRateRequests[ii];
                        }

                        rateResponses = serverProvider.getODCSCache().getRates(ODCSWebService, rateRequests, serverProvider);
                    }
                    catch (Exception e)
                    {
                        Global.TraceException(e, Constants.CDARate_Error_GetRatesFailed, Global.DebugMessageLevel.Error);
                    }
                }

                // Second pass turns each bundle into its result: rates[rateIdx] of the response at
                // requestIdx, or NaN when no request was made or the response or its rates are
                // missing.
                foreach (Object key in keysAL)
                {
                    CDARateBundle newBundle = (CDARateBundle)(_ht[key]);
                    _ht[key] = double.NaN;

                    if (newBundle != null)
                    {
                        double tempAnswer = double.NaN;
                        if (newBundle.requestIdx != -1 && newBundle.rateIdx != -1 &&
                            rateResponses != null &&
                            rateResponses[newBundle.requestIdx] != null &&
                            rateResponses[newBundle.requestIdx].rates != null)
                        {
                            tempAnswer = rateResponses[newBundle.requestIdx].rates[newBundle.rateIdx];
                        }

                        _ht[key] = tempAnswer;
                    }

                }
                Global.DebugMessage(string.Format(Constants.CDARate_Success_HashCreated, _ht.Count), Global.DebugMessageLevel.Info);
            }
        }

        /// <summary>
        /// Shared state for all formulas on one cube: the cube, its distinct rate member codes in
        /// lookup order, and the as-of value sent with the id lookup.
        /// </summary>
        private class CubeRateQuery
        {
            public Cube cube;
            /// <summary>
            /// We will send the cube's RateType.DimCode
            /// </summary>
            public ArrayList rateMembersAL;
            public long asOf;
        }

        /// <summary>
        /// One accepted formula awaiting execute: its cube entry index, its rate member code, and
        /// parallel arrays of dimension type ids and member ids.
        /// </summary>
        private class RateQuery
        {
            public int cubeRateQueryIdx = -1;
            public String rateMember = null;
            public int[] dimensionTypes;
            public int[] members;
        }

        /// <summary>
        /// Where a formula's rate sits in the getRates output, as request index and crossing index;
        /// both stay -1 when no request was made.
        /// </summary>
        private class CDARateBundle
        {
            internal int requestIdx = -1;
            internal int rateIdx = -1;
        }
    }
}
