/*
 * Turns requests made of a cube code, dimension and member into member names fetched from the
 * metadata service. addCDAQuery checks the three parameters, registers a tuple query with the cube
 * query list, and stores it in the result table under a key built from the parameters. execute
 * must run afterwards: it resolves those members, then batches every name lookup into one
 * getMemberInfo call, grouped by as-of value and dimension. After a successful execute, each key
 * holds a name string, which is empty when no name came back. getCDAQuery reads that string and
 * appends a translated marker for virtual-child members.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CDANameQuery : CDABaseQuery
    {
        /// <summary>
        /// Cube-level queries built up by addCDAQuery and executed before any name is requested.
        /// The list is null until the first formula is accepted and again after reset.
        /// </summary>
        private ArrayList _cubeQueries;

        /// <summary>
        /// Source of translated strings; here it supplies only the virtual-child marker that
        /// getCDAQuery appends.
        /// </summary>
        private ResourceManager _rmT;

        public CDANameQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA) : base(serverProvider, cubeProvider, htCDA)
        {
            // GetType returns the runtime type, so the resources are read from the assembly that
            // declares the instance's actual class.
            this._rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", base.GetType().Assembly);
        }

        /// <summary>
        /// Accepts a formula only when all of these hold: there are exactly three parameters,
        /// dimension and member are non-empty, the base registration succeeds, and both the cube
        /// and its cube query can be obtained. Every other case returns false.
        /// </summary>
        public override bool addCDAQuery(string[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;
            if (parms != null && parms.Length == 3)
            {
                string cubeCode = parms[0];
                string dimension = parms[1];
                string member = parms[2];
                if (dimension != null && dimension.Length > 0 && dimension.CompareTo("") != 0)
                {
                    // Because && short-circuits, the base call runs only after the member check
                    // passes. It is also the step that sets missingMembersInformation.
                    if (member != null && member.Length > 0 && member.CompareTo("") != 0 && base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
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
                        // The same list is passed on every call, so cube queries persist across
                        // formulas until reset. A null result rejects the formula.
                        CubeDimensionMemberQuery cubeDimensionMemberQuery = CubeDimensionMemberQuery.fetch(cube, this._cubeQueries, base._htCDA);
                        if (cubeDimensionMemberQuery == null)
                        {
                            return false;
                        }
                        TupleDimensionMemberQuery tupleDimensionMemberQuery = cubeDimensionMemberQuery.addDMRequest(dimension, member);
                        string key = base.createKey(parms);
                        // Any existing entry under the same key is overwritten by the new tuple
                        // query.
                        base._ht[key] = tupleDimensionMemberQuery;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works in three passes over the result table. First, each tuple query is swapped for a
        /// CDANameBundle that records where its name will sit in the batched request. Next, a
        /// single getMemberInfo call is made. Finally, each bundle is swapped for its name string.
        /// </summary>
        public override void execute()
        {
            ODCSWebServiceInterface metaData = base.serverProvider.getMetaData();
            try
            {
                // Member resolution runs first, because the tuple queries only get their member
                // ids, dimension ids and as-of values here. If any of it throws, every formula
                // gets no result.
                if (this._cubeQueries != null)
                {
                    foreach (CubeDimensionMemberQuery _cubeQuery in this._cubeQueries)
                    {
                        _cubeQuery.execute(base.serverProvider, metaData);
                    }
                }
            }
            catch (Exception exception)
            {
                Global.TraceException(exception, Constants.CDAName_Error_ExecuteFailed, Global.DebugMessageLevel.Error);
                // setAllResults is given null and execute returns before any name request is
                // built.
                setAllResults(null);
                return;
            }
            if (this._ht != null)
            {
                // The keys are copied first because the loops below assign values into the
                // Hashtable, which would invalidate an enumerator over its live Keys collection.
                ArrayList arrayLists = new ArrayList();
                foreach (object key in this._ht.Keys)
                {
                    arrayLists.Add(key);
                }
                // memberNameRequests maps each grouped request to a table of member id → position
                // in its mbrIds array, and nums holds the next free position per request. Both are
                // keyed by the same objects that arrayLists1 holds.
                Dictionary<MemberNameRequest, Dictionary<int, int>> memberNameRequests = new Dictionary<MemberNameRequest, Dictionary<int, int>>();
                Dictionary<MemberNameRequest, int> nums = new Dictionary<MemberNameRequest, int>();
                ArrayList arrayLists1 = new ArrayList();
                foreach (object queryKey in arrayLists)
                {
                    TupleDimensionMemberQuery item = (TupleDimensionMemberQuery)this._ht[queryKey];
                    CDANameQuery.CDANameBundle cDANameBundle = new CDANameQuery.CDANameBundle();
                    // The bundle replaces the entry before the null check. A null entry therefore
                    // becomes a bundle with both indices at -1, which later yields an empty
                    // string.
                    this._ht[queryKey] = cDANameBundle;
                    if (item == null)
                    {
                        continue;
                    }
                    MemberNameRequest memberNameRequest = null;
                    // Requests are grouped by as-of value and dimension id. Example: members 10,
                    // 20 and 10 in one dimension with the same as-of share request 0 and get
                    // nameIdx 0, 1 and 0. A member in another dimension opens request 1 with
                    // nameIdx 0.
                    if (arrayLists1.Count <= 0)
                    {
                        MemberNameRequest memberNameRequest1 = new MemberNameRequest()
                        {
                            asof = item.asOf,
                            dimId = item.dimensionId,
                            mbrIds = null
                        };
                        arrayLists1.Add(memberNameRequest1);
                        cDANameBundle.mnrqIdx = arrayLists1.Count - 1;
                        cDANameBundle.nameIdx = 0;
                        Dictionary<int, int> nums1 = new Dictionary<int, int>()
                        {
                            { item.memberId, 0 }
                        };
                        memberNameRequests.Add(memberNameRequest1, nums1);
                        nums.Add(memberNameRequest1, 1);
                    }
                    else
                    {
                        for (int i = 0; i < arrayLists1.Count; i++)
                        {
                            MemberNameRequest memberNameRequest2 = (MemberNameRequest)arrayLists1[i];
                            if (memberNameRequest2.asof != item.asOf || memberNameRequest2.dimId != item.dimensionId)
                            {
                                continue;
                            }
                            memberNameRequest = memberNameRequest2;
                            cDANameBundle.mnrqIdx = i;
                            int num = item.memberId;
                            bool flag = false;
                            // A member already queued in this request reuses its position, so a
                            // duplicate member is asked for only once.
                            if (memberNameRequests.ContainsKey(memberNameRequest2) && memberNameRequests[memberNameRequest2].ContainsKey(num))
                            {
                                cDANameBundle.nameIdx = memberNameRequests[memberNameRequest2][num];
                                flag = true;
                            }
                            if (!flag)
                            {
                                // A new member takes the current count as its position, and the
                                // count then grows by one.
                                Dictionary<int, int> item1 = memberNameRequests[memberNameRequest2];
                                int item2 = nums[memberNameRequest2];
                                cDANameBundle.nameIdx = item2;
                                item1.Add(num, cDANameBundle.nameIdx);
                                item2++;
                                nums[memberNameRequest2] = item2;
                            }
                            break;
                        }
                        // No request matched the as-of value and dimension, so a new one is opened
                        // with this member at position 0.
                        if (memberNameRequest == null)
                        {
                            MemberNameRequest memberNameRequest3 = new MemberNameRequest()
                            {
                                asof = item.asOf,
                                dimId = item.dimensionId,
                                mbrIds = null
                            };
                            arrayLists1.Add(memberNameRequest3);
                            cDANameBundle.mnrqIdx = arrayLists1.Count - 1;
                            cDANameBundle.nameIdx = 0;
                            Dictionary<int, int> nums2 = new Dictionary<int, int>()
                            {
                                { item.memberId, 0 }
                            };
                            memberNameRequests.Add(memberNameRequest3, nums2);
                            nums.Add(memberNameRequest3, 1);
                        }
                    }
                }
                MemberNameRequest[] array = (MemberNameRequest[])arrayLists1.ToArray(typeof(MemberNameRequest));
                MemberInfoResponse response = null;
                if (array != null && array.Length != 0)
                {
                    MemberNameRequest[] memberNameRequestArray = array;
                    for (int j = 0; j < memberNameRequestArray.Length; j++)
                    {
                        MemberNameRequest memberNameRequest4 = memberNameRequestArray[j];
                        // mbrIds is sized to the request's member count, and each id is written at
                        // its recorded position. For the example above, request 0 becomes [10,
                        // 20].
                        memberNameRequest4.mbrIds = new int[nums[memberNameRequest4]];
                        Dictionary<int, int> memberNameRequests1 = memberNameRequests[memberNameRequest4];
                        foreach (int num1 in memberNameRequests1.Keys)
                        {
                            memberNameRequest4.mbrIds[memberNameRequests1[num1]] = num1;
                        }
                    }
                    MemberInfoRequest mir = new MemberInfoRequest();
                    // Only name requests are filled; description and property requests are sent as
                    // empty arrays.
                    mir.descRequests = new MemberDescRequest[0];
                    mir.nameRequests = array;
                    mir.propRequests = new MemberPropertyRequest[0];
                    try
                    {
                        getMemberInfoRequest gmir = new getMemberInfoRequest();
                        gmir.request = mir;
                        gmir.localeIdList = base.serverProvider.getLocaleids();
                        response = metaData.getMemberInfo(gmir).response;
                    }
                    catch (Exception exception)
                    {
                        // On failure, response stays null, so every formula falls through to an
                        // empty string below.
                        Global.TraceException(exception, Constants.CDAName_Error_ExecuteFailed_2, Global.DebugMessageLevel.Error);
                    }
                }
                foreach (object queryKey in arrayLists)
                {
                    CDANameQuery.CDANameBundle cDANameBundle1 = (CDANameQuery.CDANameBundle)this._ht[queryKey];
                    this._ht[queryKey] = null;
                    if (cDANameBundle1 == null)
                    {
                        continue;
                    }
                    string str = null;
                    // Names are read by the bundle's two indices. This relies on nameResponses
                    // following the order of the requests, and on names following the order of
                    // each mbrIds array.
                    if (cDANameBundle1.mnrqIdx != -1 && cDANameBundle1.nameIdx != -1 && response != null && response.nameResponses != null && response.nameResponses[cDANameBundle1.mnrqIdx] != null && response.nameResponses[cDANameBundle1.mnrqIdx].names != null)
                    {
                        str = response.nameResponses[cDANameBundle1.mnrqIdx].names[cDANameBundle1.nameIdx];
                    }
                    // A missing name is stored as an empty string rather than null.
                    if (str == null)
                    {
                        this._ht[queryKey] = "";
                    }
                    else
                    {
                        this._ht[queryKey] = str;
                    }
                }
                Global.DebugMessage(string.Format(Constants.CDAName_Success_HashCreated, this._ht.Count), Global.DebugMessageLevel.Info);
            }
        }

        public override object getCDAQuery(string[] parms)
        {
            object cDAQuery = base.getCDAQuery(parms);
            if (cDAQuery == null)
            {
                return null;
            }
            // If the member parameter, after trimming and compared without regard to case, ends
            // with the virtual-child suffix, the translated marker is appended to the stored name.
            if (parms[2].Trim().ToUpper().EndsWith(Constants.VirtualChild_Suffix.ToUpper()))
            {
                cDAQuery = string.Concat(cDAQuery, this._rmT.GetString("FMSVirtualChildString"));
            }
            return cDAQuery;
        }

        /// <summary>
        /// Also drops the cube queries, so the next round of addCDAQuery calls starts with a new
        /// list.
        /// </summary>
        public override void reset()
        {
            base.reset();
            this._cubeQueries = null;
        }

        /// <summary>
        /// Links a formula to its result. mnrqIdx is the index of its request in the batch, and
        /// nameIdx is its position within that request's mbrIds. A value of -1 means nothing was
        /// requested.
        /// </summary>
        private class CDANameBundle
        {
            internal int mnrqIdx = -1;

            internal int nameIdx = -1;

            public CDANameBundle()
            {
            }
        }
    }
}
