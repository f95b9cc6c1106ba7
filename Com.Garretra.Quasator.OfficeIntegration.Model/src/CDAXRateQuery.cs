/*
 * Collects cross-rate formulas, each naming a cube, rate type, from and to currencies, analysis
 * member and time period, and later fetches one rate per formula into _ht. addCDAQuery resolves
 * the members to ids, finds or creates a per-cube CubeRateQuery holding cached dimension type ids
 * and distinct rate type codes, and stores a RateQuery under the formula key. execute must follow
 * the adds: it looks up ids for each cube's rate type codes, sends one XRateRequest per formula,
 * and replaces each RateQuery in _ht with its rate or NaN.
 */
using System;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for CDAXRateQuery.
	/// </summary>
	public class CDAXRateQuery : CDABaseQuery
	{
		/// <summary>
		/// Per-cube entries in the order stored; RateQuery.cubeRateQueryIdx and the id lookup
		/// responses in execute both index into this list.
		/// </summary>
		private ArrayList _cubeRateQueries;

		public CDAXRateQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA) : base(serverProvider, cubeProvider, htCDA)
		{
		}

		public override void reset()
		{
			base.reset();
			
			_cubeRateQueries = null;
		}

		/// <summary>
		/// Needs exactly six entries; any other count is rejected. Member ids are stored in a fixed
		/// order, from currency, to currency, analysis, time, which execute relies on when it reads
		/// members[0] to members[3].
		/// </summary>
		public override bool addCDAQuery(String[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
		{
            missingMembersInformation = null;

			//"CDAXRate"
			//"CubeName"
            //"RateType" 
			//"FromCurrency" "ToCurrency"
			//"AnalysisMember" 
			//"TimePeriod"
			int count = 6;
			
			if (parms == null || parms.Length != count)
			{
				return false;
			}

			//other parameters are validated by base.addCDAQuery(...)
			if (!base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
			{
				return false;
			}
			
			String cubeName = parms[0];
			String rateType = parms[1];
			String fromCurrency = parms[2];
			String toCurrency = parms[3];
			String analysisMember = parms[4];
			String timePeriod = parms[5];
            ArrayList membersAL = new ArrayList();

			Cube cube = getCube(cubeName);
			if (cube == null)
			{
				return false;
			}
			
			#region Get from if we already have a Query

			int index = -1;
			bool found = false;
			CubeRateQuery cubeRateQuery = null; 
            
			// Reuses the cube's entry so all its rate type codes go into one id lookup.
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

			if (!found)
			{
				cubeRateQuery = new CubeRateQuery();
				cubeRateQuery.cube = cube;

				// The four dimension type ids are cached once per cube; if any of these calls
				// throws, or returns null so the property read throws, the formula is rejected and
				// nothing is stored.
				try
				{
					cubeRateQuery.fcDimTypeId = cube.getCurrencyHierarchy().dimensionTypeId;
					cubeRateQuery.tcDimTypeId = cube.getToCurrencyDetails().dimTypeId;
					cubeRateQuery.analysisDimTypeId = cube.getAnalysisHierarchy().dimensionTypeId;
					cubeRateQuery.timeDimTypeId = cube.getTimeHierarchy().dimensionTypeId;
					cubeRateQuery.asOf = cube.getXRateTypeDetails().asof;
				}
				catch (Exception e)
				{

					Global.TraceException(e, Constants.CDARate_Error_CubeRateQueryCreationFailed, Global.DebugMessageLevel.Error);
					return false;
				}
			}

			#endregion

			#region Get From Currency Member Id
			Hierarchy currency = cube.getCurrencyHierarchy();
            if (currency == null)
            {
                    return false;
            }

            Member fromCurrencyMember = currency.getMember(fromCurrency);
            if (fromCurrencyMember == null)
            {
                    return false;
            }
            membersAL.Add(fromCurrencyMember.Id);

            #endregion

            #region Get To Currency Member Id
            // Both currencies are looked up in the same currency hierarchy, so an unknown
            // to-currency code rejects the formula like an unknown from-currency.
            Member toCurrencyMember = currency.getMember(toCurrency);
            if (toCurrencyMember == null)
            {
                    return false;
            }
            membersAL.Add(toCurrencyMember.Id);

            #endregion

            #region Get Analysis Member Id
            Hierarchy analysis = cube.getAnalysisHierarchy();
            if (analysis == null)
            {
                    return false;
            }

            Member analysisMemberObj = analysis.getMember(analysisMember);
            if (analysisMemberObj == null)
            {
                    return false;
            }
            membersAL.Add(analysisMemberObj.Id);
            #endregion

            #region Get Time Member Id
            Hierarchy time = cube.getTimeHierarchy();
            if (time == null)
            {
                    return false;
            }

            Member timeMember = time.getMember(timePeriod);
            if (timeMember == null)
            {
                    return false;
            }
            int memberId = timeMember.Id;
            // A virtual time member is sent as the id from getVCParentID.
            if (timeMember.isVirtual())
            {
                    memberId = timeMember.getVCParentID();
            }
            membersAL.Add(memberId);
            #endregion


			// A new cube entry is stored only once every member resolved, so rejected formulas
			// leave none behind.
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
			// The rate type code serves as the member code whose id execute looks up in the rate
			// type dimension.
			rateQuery.rateType = rateType;
			rateQuery.members = (int[])(membersAL.ToArray(typeof(int)));

			#region Rate Member Add
			// Codes are kept once each; their order is the order sent in the lookup and so the
			// order of the returned ids.
			if (cubeRateQuery.rateMembersAL == null)
			{
				cubeRateQuery.rateMembersAL = new ArrayList();
				cubeRateQuery.rateMembersAL.Add(rateQuery.rateType);
			}
			else if (!cubeRateQuery.rateMembersAL.Contains(rateQuery.rateType))
			{
				cubeRateQuery.rateMembersAL.Add(rateQuery.rateType);
			}
			#endregion

			String key = createKey(parms);

			// A repeated key overwrites the earlier query.
			_ht[key] = rateQuery;

			return true;
		}

		/// <summary>
		/// Executes the queued queries and replaces them in _ht with their results.
		/// </summary>
		public override void execute()
		{
			if (_cubeRateQueries == null || _cubeRateQueries.Count <= 0)
			{
				return;
			}

			ODCSWebServiceInterface ODCSWebService = serverProvider.getODCS();

			DimensionMemberIdResponse[] responses = null;

			#region GetIds
			try 
			{
				// One request per cube entry in list order, so responses[ii] belongs to
				// _cubeRateQueries[ii].
				DimensionMemberIdRequest[] requests = new DimensionMemberIdRequest[_cubeRateQueries.Count];
				for (int ii = 0; ii < _cubeRateQueries.Count; ii++)
				{
					CubeRateQuery cubeRateQuery = (CubeRateQuery)(_cubeRateQueries[ii]);
					DimensionMemberIdRequest request = new DimensionMemberIdRequest();
					request.asofDateTime = cubeRateQuery.asOf;
					request.dimensionCode = cubeRateQuery.cube.getXRateTypeDetails().dimCode;
					request.memberCodes = (String[])(cubeRateQuery.rateMembersAL.ToArray(typeof(String)));
					requests[ii] = request;
				}

				responses = CubeDimensionMemberQuery.getDimensionMemberIds(requests, _htCDA, serverProvider, ODCSWebService);
			}
			catch (Exception e)
			{
				Global.TraceException(e, Constants.CDARate_Error_GetDimensionMemberIdsFailed, Global.DebugMessageLevel.Error);
			}

			#endregion


			if (_ht != null)
			{
				ArrayList keysAL = new ArrayList();
				// Keys are copied first since _ht is written to while looping.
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
					// Until a request is made the bundle keeps -1 indices, which end as NaN.
					_ht[key] = bundle;

					if (rateQuery != null)
					{
						int cubeRateIdx = rateQuery.cubeRateQueryIdx;
						CubeRateQuery cubeRateQuery = ((CubeRateQuery)(_cubeRateQueries[cubeRateIdx]));
						
						if (cubeRateQuery != null && responses != null)
						{
							ArrayList dimTypeIdsAL = new ArrayList();
							ArrayList memberIdsAL  = new ArrayList();

							// The crossing pairs the cached dimension types with the member ids in
							// the fixed order addCDAQuery stored them.
							dimTypeIdsAL.Add(cubeRateQuery.fcDimTypeId);
                            memberIdsAL.Add(rateQuery.members[0]);

							dimTypeIdsAL.Add(cubeRateQuery.tcDimTypeId);
                            memberIdsAL.Add(rateQuery.members[1]);

							dimTypeIdsAL.Add(cubeRateQuery.analysisDimTypeId);
                            memberIdsAL.Add(rateQuery.members[2]);

							dimTypeIdsAL.Add(cubeRateQuery.timeDimTypeId);
                            memberIdsAL.Add(rateQuery.members[3]);

							// responses is non-null here. If the id lookup threw, no request is
							// sent and the result is NaN.
							dimTypeIdsAL.Add(responses[cubeRateIdx].dimTypeId);
							int memberId = 0;
							if (cubeRateQuery.rateMembersAL != null && cubeRateQuery.rateMembersAL.Count > 0)
							{
								if (rateQuery.rateType.CompareTo("") != 0)
								{
									// Position in rateMembersAL equals position in mbrIds, because
									// the lookup sent the codes in that order.
									int idx = cubeRateQuery.rateMembersAL.IndexOf(rateQuery.rateType);

									if ((responses[cubeRateIdx].mbrIds != null) && (responses[cubeRateIdx].mbrIds.Length != 0) && (idx != -1))
									{
										memberId = responses[cubeRateIdx].mbrIds[idx];
									}
								}
							}
							// An id of 0 counts as unresolved: no request is made and the result
							// is NaN.
							if (memberId != 0)
							{
								memberIdsAL.Add(memberId);
								int[] dimensionTypeIds = (int[])(dimTypeIdsAL.ToArray(typeof(int)));
								int[] memberIds = (int[])(memberIdsAL.ToArray(typeof(int))); 

								// No batching here: each formula gets its own request with a
								// single crossing, so rateIdx is always 0.
								XRateRequest rateRequest = new XRateRequest();

								rateRequest.crossings = new Server.ODCS.Crossing[1];
								rateRequest.crossings[0] = new Server.ODCS.Crossing();
								rateRequest.crossings[0].mbrIds = memberIds;
								rateRequest.dimTypeIds = dimensionTypeIds;
								rateRequest.vcubeId = cubeRateQuery.cube.Id;

								requestsAL.Add(rateRequest);
								bundle.requestIdx = requestsAL.Count - 1;
								bundle.rateIdx = 0;
							}
						}
					}
				}

				XRateRequest[] xRateRequests = (XRateRequest[])(requestsAL.ToArray(typeof(XRateRequest)));
				RateResponse[] rateResponses = null;
				if (xRateRequests != null && xRateRequests.Length != 0)
				{
					try
					{
						// The XRateRequest array is copied into the RateRequest array getRates
						// takes; a throw is traced and leaves every result as NaN.
						RateRequest[] rateRequests = new RateRequest[xRateRequests.Length];
						for (int ii = 0; ii < rateRequests.Length; ii++)
						{
							rateRequests[ii] = xRateRequests[ii];
						}

						rateResponses = serverProvider.getODCSCache().getRates(ODCSWebService, rateRequests, serverProvider);
					}
					catch (Exception e)
					{
						Global.TraceException(e, Constants.CDARate_Error_GetRatesFailed, Global.DebugMessageLevel.Error);
					}
				}

				// Each bundle becomes rates[rateIdx] of the response at requestIdx, or NaN if
				// anything on that path is missing.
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
				Global.DebugMessage(string.Format(Constants.CDAXRate_Success_HashCreated, _ht.Count), Global.DebugMessageLevel.Info);
			}
		}
		/// <summary>
		/// Per-cube state: the cube, its distinct rate type codes in lookup order, the four cached
		/// dimension type ids and the as-of value for the id lookup.
		/// </summary>
		private class CubeRateQuery
		{
			public Cube cube;
			/// <summary>
			/// We will send the cube's RateType.DimCode
			/// </summary>
			public ArrayList rateMembersAL;
			public int fcDimTypeId;
			public int tcDimTypeId;
			public int analysisDimTypeId;
			public int timeDimTypeId;
			public long asOf;
		}
		
		/// <summary>
		/// One accepted formula: its cube entry index, its rate type code and its four member ids.
		/// </summary>
		private class RateQuery
		{
			public int cubeRateQueryIdx = -1;
			public String rateType = null;
			public int[] members;
		}

		/// <summary>
		/// Request and crossing index of a formula's rate, both -1 when no request was made.
		/// </summary>
		private class CDARateBundle
		{
			internal int requestIdx = -1;
			internal int rateIdx = -1;
		}
	}
}
