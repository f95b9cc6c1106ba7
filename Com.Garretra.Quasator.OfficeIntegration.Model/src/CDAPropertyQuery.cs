/*
 * Resolves requests made of a cube code, dimension, member and property name into property values
 * from the metadata service. addCDAQuery checks the four parameters and registers a tuple query
 * with the cube query list. It then stores that query, paired with the property name, in the
 * result table. execute resolves the members and looks up the id and type of each distinct
 * property name. It then batches every value lookup into one getMemberInfo call, grouped by as-of
 * value, dimension and property id, and writes back locale-formatted values or error strings.
 * Values of the functional currency property are turned from an id into the code of the matching
 * currency member.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CDAPropertyQuery : CDABaseQuery
    {
        /// <summary>
        /// Cube-level queries gathered by addCDAQuery. execute runs them before any property
        /// lookup, and reset sets the list back to null.
        /// </summary>
        private ArrayList _cubeQueries;

        public CDAPropertyQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA) : base(serverProvider, cubeProvider, htCDA)
        {
        }

        /// <summary>
        /// Accepts a formula only when all of these hold: there are exactly four parameters,
        /// dimension, member and property name are non-empty, the base registration succeeds, and
        /// both the cube and its cube query can be obtained. Otherwise it returns false.
        /// </summary>
        public override bool addCDAQuery(string[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;
            if (parms != null && parms.Length == 4)
            {
                string cubeCode = parms[0];
                string dimension = parms[1];
                string member = parms[2];
                string propertyName = parms[3];
                if (dimension != null && dimension.Length > 0 && dimension.CompareTo("") != 0)
                {
                    // Because && stops at the first false operand, the base call runs only after
                    // the three string checks pass.
                    if (member != null && member.Length > 0 && member.CompareTo("") != 0 && propertyName != null && propertyName.Length > 0 && propertyName.CompareTo("") != 0 && base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
                    {
                        Cube cube = base.getCube(cubeCode);
                        if (cube == null)
                        {
                            return false;
                        }
                        if (this._cubeQueries == null)
                        {
                            this._cubeQueries = new ArrayList();
                        }
                        CubeDimensionMemberQuery cubeDimensionMemberQuery = CubeDimensionMemberQuery.fetch(cube, this._cubeQueries, base._htCDA);
                        if (cubeDimensionMemberQuery == null)
                        {
                            return false;
                        }
                        TupleDimensionMemberQuery tupleDimensionMemberQuery = cubeDimensionMemberQuery.addDMRequest(dimension, member);
                        // The property name travels with the tuple query because execute groups
                        // lookups by property id as well as by member.
                        CDAPropertyQuery.PropertyTupleDimensionMemberQuery propertyTupleDimensionMemberQuery = new CDAPropertyQuery.PropertyTupleDimensionMemberQuery()
                        {
                            property = propertyName,
                            tq = tupleDimensionMemberQuery
                        };
                        string key = base.createKey(parms);
                        // Any existing entry under the same key is overwritten.
                        base._ht[key] = propertyTupleDimensionMemberQuery;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works in passes over the result table. It resolves members, then makes one
        /// property-detail call for all distinct names. Next, each entry is replaced by a
        /// CDAPropertyBundle holding its ids and batch positions. After one getMemberInfo call,
        /// each bundle is replaced by its value or an error string.
        /// </summary>
        public override void execute()
        {
            ODCSWebServiceInterface metaData = base.serverProvider.getMetaData();
            try
            {
                // Members are resolved here, before their dimension, member and as-of values are
                // read below. If this throws, setAllResults is given the has-no-property error
                // string and execute returns.
                foreach (CubeDimensionMemberQuery _cubeQuery in this._cubeQueries)
                {
                    _cubeQuery.execute(base.serverProvider, metaData);
                }
            }
            catch (Exception exception)
            {
                Global.TraceException(exception, Constants.CDAProperty_Error_ExecuteFailed, Global.DebugMessageLevel.Error);
                setAllResults(CDA.getCDAErrorString("CDAOutputMemberHasntPropertyString"));
                return;
            }
            if (this._ht != null)
            {
                // Keys are copied so that values can be reassigned without enumerating the
                // Hashtable's live key collection.
                ArrayList arrayLists = new ArrayList();
                foreach (object key in this._ht.Keys)
                {
                    arrayLists.Add(key);
                }
                // Holds distinct property names in first-seen order; formulas asking for A, B, A
                // give [A, B]. The IndexOf lookup below assumes these positions line up with the
                // details returned for them.
                ArrayList arrayLists1 = new ArrayList();
                foreach (object queryKey in arrayLists)
                {
                    CDAPropertyQuery.PropertyTupleDimensionMemberQuery item = (CDAPropertyQuery.PropertyTupleDimensionMemberQuery)this._ht[queryKey];
                    if (arrayLists1.Contains(item.property))
                    {
                        continue;
                    }
                    arrayLists1.Add(item.property);
                }
                int[] numArray = null;
                PropertyDetails[] propertyDetail = null;
                Constants.PropertyTypes[] propertyTypes = null;
                try
                {
                    // On failure, propertyDetail and numArray stay null. Every formula then keeps
                    // propertyId 0 and ends with the invalid-property error string.
                    propertyDetail = metaData.getPropertyDetails((string[])arrayLists1.ToArray(typeof(string)));
                }
                catch (Exception exception)
                {
                    Global.TraceException(exception, Constants.CDAProperty_Error_ExecuteFailed_3, Global.DebugMessageLevel.Error);
                }
                if (propertyDetail != null)
                {
                    // numArray and propertyTypes run parallel to propertyDetail, which is read by
                    // the same index as the name list.
                    propertyTypes = new Constants.PropertyTypes[propertyDetail.Length];
                    numArray = new int[propertyDetail.Length];
                    for (int i = 0; i < propertyDetail.Length; i++)
                    {
                        numArray[i] = propertyDetail[i].id;
                        // The service's numeric type is cast straight to the enum; it later
                        // selects how the value is formatted for the locale.
                        propertyTypes[i] = (Constants.PropertyTypes)propertyDetail[i].type;
                    }
                }
                // Same grouping as for names: per request, a table of member id → position in
                // mbrIds, plus the next free position.
                Dictionary<MemberPropertyRequest, Dictionary<int, int>> memberPropertyRequests = new Dictionary<MemberPropertyRequest, Dictionary<int, int>>();
                Dictionary<MemberPropertyRequest, int> nums = new Dictionary<MemberPropertyRequest, int>();
                ArrayList arrayLists2 = new ArrayList();
                foreach (object obj in arrayLists)
                {
                    CDAPropertyQuery.PropertyTupleDimensionMemberQuery propertyTupleDimensionMemberQuery = (CDAPropertyQuery.PropertyTupleDimensionMemberQuery)this._ht[obj];
                    // propertyId starts at 0 rather than the field's default of -1, because 0
                    // marks a formula whose property was not resolved. Such bundles are skipped
                    // here and reported as an invalid property at the end.
                    CDAPropertyQuery.CDAPropertyBundle cDAPropertyBundle = new CDAPropertyQuery.CDAPropertyBundle()
                    {
                        propertyId = 0
                    };
                    this._ht[obj] = cDAPropertyBundle;
                    if (propertyTupleDimensionMemberQuery == null)
                    {
                        continue;
                    }
                    TupleDimensionMemberQuery tupleDimensionMemberQuery = propertyTupleDimensionMemberQuery.tq;
                    if (tupleDimensionMemberQuery == null)
                    {
                        // Skipping here also leaves propertyId at 0.
                        continue;
                    }
                    if (arrayLists1 != null && arrayLists1.Count > 0 && propertyTupleDimensionMemberQuery.property.CompareTo("") != 0)
                    {
                        int num = arrayLists1.IndexOf(propertyTupleDimensionMemberQuery.property);
                        // num is -1 when the name is absent from the list. In that case, or when
                        // no details came back, the property stays unresolved.
                        if (numArray != null && numArray.Length != 0 && num != -1)
                        {
                            cDAPropertyBundle.propertyId = numArray[num];
                            cDAPropertyBundle.attributeType = propertyTypes[num];
                            // The functional currency property returns an id, so the bundle keeps
                            // the tuple query in order to reach its cube's currency hierarchy
                            // later.
                            if (propertyTupleDimensionMemberQuery.property.CompareTo(Constants.FunctionalCurrency_Code) == 0)
                            {
                                cDAPropertyBundle.tq = tupleDimensionMemberQuery;
                                cDAPropertyBundle.convertIDtoCode = true;
                            }
                        }
                    }
                    if (cDAPropertyBundle.propertyId == 0)
                    {
                        continue;
                    }
                    MemberPropertyRequest memberPropertyRequest = null;
                    // A request is shared when as-of value, dimension id and property id all
                    // match. Example: members 7 and 8 of one dimension asking for the same
                    // property share request 0 with valueIdx 0 and 1. Member 7 asking for another
                    // property opens request 1 with valueIdx 0.
                    if (arrayLists2.Count > 0)
                    {
                        for (int j = 0; j < arrayLists2.Count; j++)
                        {
                            MemberPropertyRequest memberPropertyRequest1 = (MemberPropertyRequest)arrayLists2[j];
                            if (memberPropertyRequest1.asof != tupleDimensionMemberQuery.asOf || memberPropertyRequest1.dimId != tupleDimensionMemberQuery.dimensionId || memberPropertyRequest1.propId != cDAPropertyBundle.propertyId)
                            {
                                continue;
                            }
                            memberPropertyRequest = memberPropertyRequest1;
                            cDAPropertyBundle.mprqIdx = j;
                            int num1 = tupleDimensionMemberQuery.memberId;
                            bool flag = false;
                            // A member already in this request reuses its position, so each member
                            // is sent once per request.
                            if (memberPropertyRequests.ContainsKey(memberPropertyRequest1) && memberPropertyRequests[memberPropertyRequest1].ContainsKey(num1))
                            {
                                cDAPropertyBundle.valueIdx = memberPropertyRequests[memberPropertyRequest1][num1];
                                flag = true;
                            }
                            if (!flag)
                            {
                                // A new member takes the current count as its position, and the
                                // count then goes up by one.
                                Dictionary<int, int> item = memberPropertyRequests[memberPropertyRequest1];
                                int item1 = nums[memberPropertyRequest1];
                                cDAPropertyBundle.valueIdx = item1;
                                item.Add(num1, cDAPropertyBundle.valueIdx);
                                item1++;
                                nums[memberPropertyRequest1] = item1;
                            }
                            break;
                        }
                        // No matching request exists yet, so a new one is opened with this member
                        // at position 0.
                        if (memberPropertyRequest == null)
                        {
                            MemberPropertyRequest memberPropertyRequest2 = new MemberPropertyRequest()
                            {
                                asof = tupleDimensionMemberQuery.asOf,
                                dimId = tupleDimensionMemberQuery.dimensionId,
                                mbrIds = null,
                                propId = cDAPropertyBundle.propertyId
                            };
                            arrayLists2.Add(memberPropertyRequest2);
                            cDAPropertyBundle.mprqIdx = arrayLists2.Count - 1;
                            cDAPropertyBundle.valueIdx = 0;
                            Dictionary<int, int> nums1 = new Dictionary<int, int>()
                            {
                                { tupleDimensionMemberQuery.memberId, 0 }
                            };
                            memberPropertyRequests.Add(memberPropertyRequest2, nums1);
                            nums.Add(memberPropertyRequest2, 1);
                        }
                    }
                    else
                    {
                        // This is the first resolved formula, since the request list is still
                        // empty.
                        MemberPropertyRequest memberPropertyRequest3 = new MemberPropertyRequest()
                        {
                            asof = tupleDimensionMemberQuery.asOf,
                            dimId = tupleDimensionMemberQuery.dimensionId,
                            mbrIds = null,
                            propId = cDAPropertyBundle.propertyId
                        };
                        arrayLists2.Add(memberPropertyRequest3);
                        cDAPropertyBundle.mprqIdx = arrayLists2.Count - 1;
                        cDAPropertyBundle.valueIdx = 0;
                        Dictionary<int, int> nums2 = new Dictionary<int, int>()
                        {
                            { tupleDimensionMemberQuery.memberId, 0 }
                        };
                        memberPropertyRequests.Add(memberPropertyRequest3, nums2);
                        nums.Add(memberPropertyRequest3, 1);
                    }
                }
                MemberPropertyRequest[] array = (MemberPropertyRequest[])arrayLists2.ToArray(typeof(MemberPropertyRequest));
                MemberInfoResponse response = null;
                if (array != null && array.Length != 0)
                {
                    MemberPropertyRequest[] memberPropertyRequestArray = array;
                    for (int k = 0; k < memberPropertyRequestArray.Length; k++)
                    {
                        MemberPropertyRequest memberPropertyRequest4 = memberPropertyRequestArray[k];
                        // mbrIds is sized to the member count and filled by position. In the
                        // example, request 0 becomes [7, 8].
                        memberPropertyRequest4.mbrIds = new int[nums[memberPropertyRequest4]];
                        Dictionary<int, int> memberPropertyRequests1 = memberPropertyRequests[memberPropertyRequest4];
                        foreach (int num2 in memberPropertyRequests1.Keys)
                        {
                            memberPropertyRequest4.mbrIds[memberPropertyRequests1[num2]] = num2;
                        }
                    }
                    // Only property requests are sent; name and description requests are empty
                    // arrays.
                    MemberInfoRequest mir = new MemberInfoRequest();
                    mir.descRequests = new MemberDescRequest[0];
                    mir.nameRequests = new MemberNameRequest[0];
                    mir.propRequests = array;
                    try
                    {
                        getMemberInfoRequest gmir = new getMemberInfoRequest();
                        gmir.request = mir;
                        gmir.localeIdList = base.serverProvider.getLocaleids();
                        response = metaData.getMemberInfo(gmir).response;
                    }
                    catch (Exception exception)
                    {
                        // With response left null, every formula with a resolved property gets the
                        // has-no-property error string below.
                        Global.TraceException(exception, Constants.CDAProperty_Error_ExecuteFailed_4, Global.DebugMessageLevel.Error);
                    }
                }
                foreach (object queryKey in arrayLists)
                {
                    CDAPropertyQuery.CDAPropertyBundle cDAPropertyBundle1 = (CDAPropertyQuery.CDAPropertyBundle)this._ht[queryKey];
                    this._ht[queryKey] = null;
                    if (cDAPropertyBundle1 == null)
                    {
                        continue;
                    }
                    // The property id was never resolved, so the formula gets the invalid-property
                    // error string.
                    if (cDAPropertyBundle1.propertyId == 0)
                    {
                        this._ht[queryKey] = CDA.getCDAErrorString("CDAOutputInvalidPropertyString");
                    }
                    else
                    {
                        string item2 = null;
                        Constants.PropertyTypes propertyType = cDAPropertyBundle1.attributeType;
                        // Values are read by request index and member position. This relies on
                        // propResponses following request order, and on propertyValues following
                        // the order of each mbrIds array.
                        if (cDAPropertyBundle1.mprqIdx != -1 && cDAPropertyBundle1.valueIdx != -1 && response != null && response.propResponses != null && response.propResponses[cDAPropertyBundle1.mprqIdx] != null && response.propResponses[cDAPropertyBundle1.mprqIdx].propertyValues != null)
                        {
                            item2 = response.propResponses[cDAPropertyBundle1.mprqIdx].propertyValues[cDAPropertyBundle1.valueIdx];
                        }
                        if (item2 == null)
                        {
                            this._ht[queryKey] = CDA.getCDAErrorString("CDAOutputMemberHasntPropertyString");
                        }
                        else if (!cDAPropertyBundle1.convertIDtoCode || cDAPropertyBundle1.tq == null)
                        {
                            // The raw value is formatted for the locale according to the property
                            // type. An empty result leaves the entry null, as set just above.
                            string[] localeDependentStrings = PropertyFilterRule.getLocaleDependentStrings(new string[] { item2 }, propertyType);
                            if (localeDependentStrings != null && localeDependentStrings.Length != 0)
                            {
                                this._ht[queryKey] = localeDependentStrings[0];
                            }
                        }
                        else
                        {
                            try
                            {
                                // The value is parsed as an id and replaced by the code of that
                                // member in the cube's currency hierarchy. Any exception, such as
                                // from a non-numeric value, keeps the raw value and logs the
                                // exception message.
                                Member member = cDAPropertyBundle1.tq.cube.getCurrencyHierarchy().getMember(int.Parse(item2));
                                this._ht[queryKey] = member.Code;
                            }
                            catch (Exception exception)
                            {
                                this._ht[queryKey] = item2;
                                Global.DebugMessage(string.Format(Constants.CDAProperty_Warning_FunctionalCurrencyCodeConversion, exception.Message), Global.DebugMessageLevel.Info);
                            }
                        }
                    }
                }
                Global.DebugMessage(string.Format(Constants.CDAProperty_Success_HashCreated, this._ht.Count), Global.DebugMessageLevel.Info);
            }
        }

        /// <summary>
        /// Also drops the cube queries, so the next batch starts with a new list.
        /// </summary>
        public override void reset()
        {
            base.reset();
            this._cubeQueries = null;
        }

        /// <summary>
        /// Entry stored in the result table between addCDAQuery and execute.
        /// </summary>
        private class PropertyTupleDimensionMemberQuery
        {
            public string property;

            public TupleDimensionMemberQuery tq;

            public PropertyTupleDimensionMemberQuery()
            {
            }
        }

        /// <summary>
        /// Per-formula state carried from the request-building pass of execute to its result pass.
        /// </summary>
        private class CDAPropertyBundle
        {
            internal int propertyId = -1;

            /// <summary>
            /// Set only for the functional currency property, and acted on only when tq is also
            /// set.
            /// </summary>
            internal bool convertIDtoCode;

            /// <summary>
            /// Index of the formula's request in the batch; -1 when no request was built.
            /// </summary>
            internal int mprqIdx = -1;

            /// <summary>
            /// Position of the member within that request's mbrIds, which is also where its value
            /// is read from the response.
            /// </summary>
            internal int valueIdx = -1;

            internal TupleDimensionMemberQuery tq;

            /// <summary>
            /// Property type taken from the property details and passed to the locale formatting.
            /// </summary>
            internal Constants.PropertyTypes attributeType;

            public CDAPropertyBundle()
            {
            }
        }
    }
}
