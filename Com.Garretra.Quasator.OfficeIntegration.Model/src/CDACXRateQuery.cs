namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Server.ODCS;

    public class CDACXRateQuery : CDABaseQuery
    {
        // 1 XRateCheck instance per CubePMP
        private ArrayList _cubeRateQueries;

        public CDACXRateQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA)
            : base(serverProvider, cubeProvider, htCDA)
        {
        }

        public override void reset()
        {
            base.reset();
            _cubeRateQueries = null;
        }

        public override bool addCDAQuery(string[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;
            // Layout: parms[0] schema, parms[2] rate member code, parms[3] source-currency member,
            // parms[4] member looked up in the currency hierarchy, parms[5] analysis member,
            // parms[6] as-of time member; pairs follow from index 7. parms[1] is not read here.
            int cubeParms = 7;
            if (parms == null || parms.Length < cubeParms)
            {
                return false;
            }
            if (!base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
            {
                return false;
            }

            string schemaName = parms[0];
            string rate = parms[2];
            string toSourceCurrency = parms[3];
            string actual = parms[4];
            string analysis = parms[5];
            string asof = parms[6];
            string[] parmsInParentheses = new string[parms.Length - cubeParms];
            for (int i = 0; i < parms.Length - cubeParms; i++)
            {
                parmsInParentheses[i] = parms[i + cubeParms];
            }

            int parmsInParenth = 0;
            if (parmsInParentheses != null && parmsInParentheses.Length != 0)
            {
                parmsInParenth = parmsInParentheses.Length;
            }

            int recordNum = 2;

            // The trailing items must form dimension/member pairs. Example: 11 parms leave 4
            // items, so 2 hierarchies.
            if (parmsInParenth % recordNum != 0)
            {
                return false;
            }
            // calc how many hierarchies are in this cda            
            int hierarchyCount = parmsInParenth/recordNum;


            // create array of hierarchy names from the comma-separated cda
            string[] arrayOfHierarchies = new string[hierarchyCount];
            int j = 0;
            for (int i = 0; i < parmsInParenth; i += 2)
            {
                arrayOfHierarchies[j++] = parmsInParentheses[i];
            }


            // create array of member Codes from the comma-separated cda 
            string[] arrayOfMembers = new string[hierarchyCount];
            j = 0;
            for (int i = 1; i < parmsInParenth; i += 2)
            {
                arrayOfMembers[j++] = parmsInParentheses[i];
            }
            
            Cube cube = getCube(schemaName);
            if (cube == null)
            {
                return false;
            }

            // fetch cube rate query object
            int cubeRateQueryIdx = -1;
            bool foundCubeRateQuery = false;
            CubeRateQuery cubeRateQuery = null;
            if (_cubeRateQueries != null && _cubeRateQueries.Count > 0)
            {
                for (int i = 0; i < _cubeRateQueries.Count; i++)
                {
                    cubeRateQuery = (CubeRateQuery)_cubeRateQueries[i];
                    if (cubeRateQuery.cube.Id == cube.Id)
                    {
                        cubeRateQueryIdx = i;
                        foundCubeRateQuery = true;
                        break;
                    }
                }
            }
            if (!foundCubeRateQuery)
            {
                cubeRateQuery = new CubeRateQuery();
                cubeRateQuery.cube = cube;
                try
                {
                    cubeRateQuery.tcDimTypeId = cube.getToCurrencyDetails().dimTypeId;
                    cubeRateQuery.asOf = cube.getXRateTypeDetails().asof;
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, Constants.CDARate_Error_CubeRateQueryCreationFailed, Global.DebugMessageLevel.Error);
                    return false;
                }
            }

            // fill out dims and members arrays
            ArrayList dimensionTypes = new ArrayList();
            ArrayList dimensionIds = new ArrayList();
            ArrayList members = new ArrayList();


            Dictionary<string, Hierarchy> dict = getHierarchiesByDimensionCodeUpper(cube);

            // An exception inside one pair is traced and the query is rejected, so the arrays
            // never come out shorter than hierarchyCount.
            for (int i = 0; i < hierarchyCount; i++)
            {
                try
                { 


                    Hierarchy hierarchy;
                    if (dict.TryGetValue(arrayOfHierarchies[i].ToUpper(), out hierarchy))
                    {
                        int hierarchyTypeId = hierarchy.dimensionTypeId;
                        int hierarchyDimensionId = hierarchy.dimensionDTO.ID;
                        int hierarchyId = hierarchy.Id;
                    }
                    else
                    {
                        hierarchy = null;
                    }

                    if (hierarchy == null )
                    {
                        return false;
                    }
                    Member member = hierarchy.getMember(arrayOfMembers[i]);

                    if (member == null)
                    {
                        return false;
                    }

                    dimensionTypes.Add(hierarchy.dimensionTypeId);
                    dimensionIds.Add(hierarchy.dimensionDTO.ID);
                    int gchMemId = member.Id;
                    // Virtual members are replaced by their parent id before being sent.
                    if (member.isVirtual())
                    {
                        gchMemId = member.getVCParentID();
                    }
                    members.Add(gchMemId);
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                    return false;
                }
            }
            
            // add entity
            Hierarchy currencyHierarchy = cube.getCurrencyHierarchy();
            if (currencyHierarchy == null)
            {
                return false;
            }

            // The currency dimension type is added once, but two currency members are looked up:
            // the source-currency id goes into members and the rateMember id is stored separately
            // as toCurrencyMemberId.
            dimensionTypes.Add(currencyHierarchy.dimensionTypeId);
            dimensionIds.Add(currencyHierarchy.dimensionDTO.ID);
            Member entityMember = currencyHierarchy.getMember(toSourceCurrency);
            if (entityMember == null)
            {
                return false;
            }
            members.Add(entityMember.Id);

            // add rate
            Member rateMember = currencyHierarchy.getMember(actual);
            if (rateMember == null)
            {
                return false;
            }

            // add type
            Hierarchy analysisHierarchy = cube.getAnalysisHierarchy();
            if (analysisHierarchy == null)
            {
                return false;
            }
            dimensionTypes.Add(analysisHierarchy.dimensionTypeId);
            dimensionIds.Add(analysisHierarchy.dimensionDTO.ID);
            Member typeMember = analysisHierarchy.getMember(analysis);
            if (typeMember == null)
            {
                return false;
            }
            members.Add(typeMember.Id);

            // add time id
            Hierarchy dateHierarchy = cube.getTimeHierarchy();
            if (dateHierarchy == null)
            {
                return false;
            }
            dimensionTypes.Add(dateHierarchy.dimensionTypeId);
            dimensionIds.Add(dateHierarchy.dimensionDTO.ID);
            Member memberObj = dateHierarchy.getMember(asof);
            if (memberObj == null)
            {
                return false;
            }
            int asofMemberId = memberObj.Id;
            if (memberObj.isVirtual())
            {
                asofMemberId = memberObj.getVCParentID();
            }
            members.Add(asofMemberId);

            // at this point we had all dims and members to make this rate request
            if (!foundCubeRateQuery)
            {
                if (_cubeRateQueries == null)
                {
                    _cubeRateQueries = new ArrayList();
                }

                _cubeRateQueries.Add(cubeRateQuery);
                cubeRateQueryIdx = _cubeRateQueries.Count - 1;
            }

            // create RateQuery
            RateQuery rq = null;
            rq = new RateQuery();
            rq.cubeRateQueryIdx = cubeRateQueryIdx;
            rq.rateMember = rate;
            rq.toCurrencyMemberId = rateMember.Id;
            if (dimensionTypes.Count > 0)
            {
                rq.dimensionTypes = (int[])dimensionTypes.ToArray(typeof(int));
            }
            else
            {
                rq.dimensionTypes = null;
            }
            if (members.Count > 0)
            {
                rq.members = (int[])members.ToArray(typeof(int));
            }
            else
            {
                rq.members = null;
            }

            if (cubeRateQuery.rateMembersAL == null)
            {
                cubeRateQuery.rateMembersAL = new ArrayList();
                cubeRateQuery.rateMembersAL.Add(rq.rateMember);
            }
            else
            {
                // rateMembersAL keeps each rate code once; its order sets the order of member
                // codes sent in execute, and IndexOf into that list later picks the resolved id.
                if (!cubeRateQuery.rateMembersAL.Contains(rq.rateMember))
                {
                    cubeRateQuery.rateMembersAL.Add(rq.rateMember);
                }
            }

            // add rate query to the hashtable
            string key = createKey(parms);
            // The stored RateQuery is replaced with a CDARateBundle and then with a double during
            // execute, so before execute the table holds RateQuery objects.
            _ht[key] = rq;
            return true;
        }



        private string getXRateRequestKey(int cubeId, int[] dimTypeIdsA)
        {
            if (dimTypeIdsA == null || dimTypeIdsA.Length == 0)
            {
                return null;
            }

            // Example: cube 5 with dimension types {1,2} gives "5" + separator + "1" + separator +
            // "2".
            string xRateRequestKey = cubeId.ToString();

            for (int i = 0; i < dimTypeIdsA.Length; i++)
            {
                xRateRequestKey += Constants.Key_Separator + dimTypeIdsA[i];
            }

            return xRateRequestKey;
        }

        public override void execute()
        {
            if (_cubeRateQueries == null || _cubeRateQueries.Count <= 0)
            {
                return;
            }
            
            // 1) Get all dimension member ids that are needed            
            ODCSWebServiceInterface odcs = serverProvider.getODCS();
            DimensionMemberIdResponse[] dimMbrIdResponses = null;
            try
            {
                DimensionMemberIdRequest[] dimMbrIdReqs = new DimensionMemberIdRequest[_cubeRateQueries.Count];
                for (int i = 0; i < _cubeRateQueries.Count; i++)
                {
                    CubeRateQuery cubeRateQueryI = (CubeRateQuery)_cubeRateQueries[i];
                    DimensionMemberIdRequest dimMbrIdReqI = new DimensionMemberIdRequest();
                    dimMbrIdReqI.asofDateTime = cubeRateQueryI.asOf;
                    dimMbrIdReqI.dimensionCode = cubeRateQueryI.cube.getXRateTypeDetails().dimCode;
                    dimMbrIdReqI.memberCodes = (string[])cubeRateQueryI.rateMembersAL.ToArray(typeof(string));
                    dimMbrIdReqs[i] = dimMbrIdReqI;
                }

                // One request per cube, in _cubeRateQueries order, so response index i matches
                // cubeRateQueryIdx i. If this fails the responses stay null and the values below
                // end up NaN.
                dimMbrIdResponses = CubeDimensionMemberQuery.getDimensionMemberIds(dimMbrIdReqs, _htCDA, serverProvider, odcs);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, Constants.CDARate_Error_GetDimensionMemberIdsFailed, Global.DebugMessageLevel.Error);
            }

            if (_ht != null)
            {
                // 2) Create required XRateRequests

                // Uses a hashmap to find existing XRateRequests
                // xRateRequest object for each unique cubeId|dimTypeIdsA key
                Dictionary<string, XRateRequest> xRateRequestKeyObject = new Dictionary<string, XRateRequest>();

                // Uses a hashmap to find the array position of an xRateRequest object
                // key is the cubeId|dimTypeIdsA 
                // value is the array position
                Dictionary<string, int> xRateRequestKeyIdx = new Dictionary<string, int>();

                // load the CDARateBundles, in static array, to set the XRateRequest idx and rate idx              
                ArrayList al = new ArrayList();
                
                IDictionaryEnumerator enumerator = _ht.GetEnumerator();
                
                while (enumerator.MoveNext())
                {
                    // The keys are copied first because the loop below assigns new values to _ht
                    // while iterating, which a live enumerator does not allow.
                    al.Add(enumerator.Key);
                }

                // this "xRateRequest" object will only be used to hold the list of XrateRequests that need calculation
                // the actual staticArray is used to go through each one and assign a rate to each key
                ArrayList xRateRequestAL = new ArrayList();

                foreach (object keyObj in al)
                {
                    RateQuery rateQuery = (RateQuery)_ht[keyObj];
                    CDARateBundle cdaRateBundle = new CDARateBundle();
                    _ht[keyObj] = cdaRateBundle;
                    if (rateQuery != null)
                    {
                        int cubeRateQueryIdx = rateQuery.cubeRateQueryIdx;
                        //Do not need to check for boundaries since it was already checked before being put in the RateQuery
                        CubeRateQuery cubeRateQuery = (CubeRateQuery)_cubeRateQueries[cubeRateQueryIdx];
                        if (cubeRateQuery != null && dimMbrIdResponses != null)
                        {
                            int[] dimTypeIdsA = rateQuery.dimensionTypes;
                            if (dimTypeIdsA == null)
                            {
                                dimTypeIdsA = new int[0];
                            }
                            int[] mbrIdsA = rateQuery.members;
                            if (mbrIdsA == null)
                            {
                                mbrIdsA = new int[0];
                            }


                            ArrayList dtemp = new ArrayList(dimTypeIdsA);
                            ArrayList mtemp = new ArrayList(mbrIdsA);

                            // The rate dimension type is added even when the rate id later
                            // resolves to 0; in that case the bundle keeps index -1 and the value
                            // ends up NaN.
                            dtemp.Add(dimMbrIdResponses[cubeRateQueryIdx].dimTypeId);
                            int idRateMember = 0;
                            if (cubeRateQuery.rateMembersAL != null
                                && cubeRateQuery.rateMembersAL.Count > 0
                                && rateQuery.rateMember.CompareTo(String.Empty) != 0)
                            {
                                int idIdx = cubeRateQuery.rateMembersAL.IndexOf(rateQuery.rateMember);
                                if (dimMbrIdResponses[cubeRateQueryIdx].mbrIds != null
                                    && dimMbrIdResponses[cubeRateQueryIdx].mbrIds.Length > 0
                                    && idIdx != -1
                                    )
                                {
                                    idRateMember = dimMbrIdResponses[cubeRateQueryIdx].mbrIds[idIdx];
                                }
                            }
                            if (idRateMember != 0)
                            {
                                mtemp.Add(idRateMember);
                                // The to-currency dimension is appended after the rate dimension
                                // so that dimTypeIds and mbrIds stay aligned position by position.
                                dtemp.Add(cubeRateQuery.tcDimTypeId);
                                mtemp.Add(rateQuery.toCurrencyMemberId);

                                dimTypeIdsA = (int[])dtemp.ToArray(typeof(int));
                                mbrIdsA = (int[])mtemp.ToArray(typeof(int));
                                // Check if we already have a similar request (cubeId and dimTypeIds)
                                string xRateRequestKey = getXRateRequestKey(cubeRateQuery.cube.Id, dimTypeIdsA);

                                if (xRateRequestKey != null && xRateRequestKey.Length > 0)
                                {
                                    // there is not need to create a new xRateRequest object
                                    XRateRequest xRateRequest2 = null;
                                    int xRateArrayIdx = -1;
                                    // Requests with the same cube and dimension-type order share
                                    // one XRateRequest; each new crossing is appended, and its
                                    // position becomes rateIdx in the response's rates array.
                                    if (xRateRequestKeyObject.TryGetValue(xRateRequestKey, out xRateRequest2)
                                        && xRateRequestKeyIdx.TryGetValue(xRateRequestKey, out xRateArrayIdx)
                                        )
                                    {
                                        int numCrossings = xRateRequest2.crossings.Length;
                                        // The array is grown by copying on each append, so cost is
                                        // quadratic in the number of crossings for one shared key.
                                        Server.ODCS.Crossing[] crossings = new Server.ODCS.Crossing[numCrossings + 1];
                                        xRateRequest2.crossings.CopyTo(crossings, 0);
                                        Server.ODCS.Crossing crossing = new Server.ODCS.Crossing();
                                        crossing.mbrIds = mbrIdsA;

                                        crossings[numCrossings] = crossing;
                                        xRateRequest2.crossings = crossings;
                                        cdaRateBundle.requestIdx = xRateArrayIdx;
                                        cdaRateBundle.rateIdx = numCrossings;
                                    }
                                    else
                                    {
                                        // create the XrateRequest
                                        xRateRequest2 = new XRateRequest();
                                        xRateRequest2.crossings = new Server.ODCS.Crossing[1];
                                        xRateRequest2.crossings[0] = new Server.ODCS.Crossing();
                                        xRateRequest2.crossings[0].mbrIds = mbrIdsA;
                                        xRateRequest2.dimTypeIds = dimTypeIdsA;
                                        xRateRequest2.vcubeId = cubeRateQuery.cube.Id;

                                        // put new object in the XRateRequest AL that needs to be calculated
                                        xRateRequestAL.Add(xRateRequest2);

                                        // these need to be set so the executing code knows what to do with the calculated XrateRequest object
                                        cdaRateBundle.requestIdx = xRateRequestAL.Count - 1;
                                        cdaRateBundle.rateIdx = 0;

                                        // we add these to the hashMap, next time we need to calculate an XrateRequest that has the same dimensions, we can use the same object
                                        xRateRequestKeyObject.Add(xRateRequestKey, xRateRequest2);
                                        xRateRequestKeyIdx.Add(xRateRequestKey, cdaRateBundle.requestIdx);
                                    }
                                }
                            }
                        }
                    }
                }

                // 3) get required rate (from ODCS Cache)

                // convert the ArrayList of XrateRequest objects (that still need to be calculated) to a staticArray

                XRateRequest[] xRateRequestArray = (XRateRequest[])xRateRequestAL.ToArray(typeof(XRateRequest));
                RateResponse[] rateResponseArray = null;

                // do not try to get the rates, if all the responses have already been calcuated from odcs cache
                if (xRateRequestArray != null && xRateRequestArray.Length != 0)
                {
                    try
                    {
                        // pass the XrateRequest staticArray to the ODCS cache, it will calculate the rates
                        RateRequest[] rReqs = new RateRequest[xRateRequestArray.Length];
                        for (int i = 0; i < rReqs.Length; i++)
                        {
                            rReqs[i] = xRateRequestArray[i];
                        }

                        rateResponseArray = serverProvider.getODCSCache().getRates(odcs, rReqs, serverProvider);
                    }
                    catch (Exception ex)
                    {
                        Global.TraceException(ex, Constants.CDARate_Error_GetRatesFailed, Global.DebugMessageLevel.Error);
                    }
                }


                // set the rates on the orginal keys

                // for all cda requests, goes through all of the CDARateQuery objects and updated their value with the right cross rate value
                foreach (object keyObj in al)
                {
                    CDARateBundle cdaRateBundle = (CDARateBundle)_ht[keyObj];

                    // set all to "NaN", if there is any problem a "NaN" will be returned
                    // this is where we get the initial return values, the cda function returns either the good values, or NaN
                    _ht[keyObj] = Double.NaN;

                    if (cdaRateBundle != null)
                    {
                        double rateCalculated = Double.NaN;
                        // this "if" statement sees if we need to get a value from the recently calculated rateCalculated object from the XrateDataService (from WebServices or otherwise)
                        if (cdaRateBundle.requestIdx != -1
                            && cdaRateBundle.rateIdx != -1
                            && rateResponseArray != null
                            && rateResponseArray[cdaRateBundle.requestIdx] != null
                            && rateResponseArray[cdaRateBundle.requestIdx].rates != null)
                        {
                            // to get value from newly calculated xrate request
                            rateCalculated = rateResponseArray[cdaRateBundle.requestIdx].rates[cdaRateBundle.rateIdx];
                        }

                        // sets the RIGHT function return values. 
                        _ht[keyObj] = rateCalculated;
                    }
                }

                Global.DebugMessage(String.Format(Constants.CDACXRate_Success_HashCreated, _ht.Count), Global.DebugMessageLevel.Info);
            }
        }


        // 1 instance of CubeRateQuery per cube
        private class CubeRateQuery
        {
            public Cube cube;
            public ArrayList rateMembersAL;
            public int tcDimTypeId;
            public Int64 asOf;
        }

        // 1 instance per RATE(member,entity,dim,mem)
        private class RateQuery
        {
            public string rateMember;
            public int toCurrencyMemberId;
            public int[] dimensionTypes;
            public int[] members;
            /// <summary>
            /// Stays -1 only if unset; addCDAQuery always assigns it before storing.
            /// </summary>
            public int cubeRateQueryIdx = -1;
        }

        private class CDARateBundle
        {
            /// <summary>
            /// -1 marks "no rate request"; execute reads this to return NaN.
            /// </summary>
            internal int requestIdx = -1;
            internal int rateIdx = -1;
        }
    }
}
