using System;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Query;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using MemberDescRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberDescRequest;
using MemberInfoRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberInfoRequest;
using MemberInfoResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberInfoResponse;
using MemberNameRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberNameRequest;
using MemberPropertyRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyRequest;
using SingleDimAxis = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// This type of form element is used to traverse an Excel Workbook and replace the place holders for form element's with the actual data that is retrieved from a BI Server.
    /// </summary>
    public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
    {
        /// <summary>
        /// Function that produces the template string given the <see cref="Com.Garretra.Quasator.OfficeIntegration.Model.Query.LocalSDABundle"/>.
        /// </summary>
        /// <param name="lsdab">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Model.Query.LocalSDABundle"/>) </param>
        /// <returns>(<see cref="System.String"/>) the template string.</returns>
        private String generateTemplateString(LocalSDABundle lsdab)
        {
            // Starts as null, so an empty SDA table returns null rather than an empty string; with
            // keys, null plus a string yields just that string.
            String templateString = null;

            // Keys come from a Hashtable, so their order in the template string follows hash
            // order, not insertion order; callers comparing template strings rely on the same set
            // of keys producing the same string within one table.
            IDictionaryEnumerator ide = lsdab.htSDAs.GetEnumerator();
            Boolean first = true;
            while (ide.MoveNext())
            {
                // The delimiter goes before every key except the first, so three keys give "k1",
                // delimiter, "k2", delimiter, "k3" with no trailing delimiter.
                if (!first)
                {
                    templateString += OfflineData.OfflineTemplateDelimiter.ToString();
                }
                else
                {
                    first = false;
                }
                templateString += (String)ide.Key;
            }
            return templateString;
        }

        /// <summary>
        /// Generates a unique visibility rule key purely for OFL use case.
        /// </summary>
        /// <param name="cubeId">(<see cref="System.Int32"/>) cube id</param>
        /// <param name="formSetId">(<see cref="System.Int32"/>) form set id</param>
        /// <param name="visibilityRuleBitMask">(<see cref="System.Int32"/>) visibility rule bit mask</param>
        /// <param name="filterMemberCombinationString">(<see cref="System.String"/>) string of filter member combos</param>
        /// <returns>String key</returns>
        private String getRuleParticipatingCubeKey(int cubeId, int formSetId, int visibilityRuleBitMask, String filterMemberCombinationString)
        {
            // Builds cube id, form set id, bit mask and filter string joined by the visibility
            // rule delimiter; cube 5, form set 2, mask 3 and filter "f" yield "5", delim, "2",
            // delim, "3", delim, "f".
            return cubeId.ToString()
                + OfflineData.OfflineVisibilityRuleDelimiter.ToString()
                + formSetId.ToString()
                + OfflineData.OfflineVisibilityRuleDelimiter.ToString()
                + visibilityRuleBitMask
                + OfflineData.OfflineVisibilityRuleDelimiter.ToString()
                + filterMemberCombinationString;
        }

        /// <summary>
        /// Loop through the provided hierarchies and see if the hierarchy is a server hierarchy.
        /// If so, then scan for property information and if found, collect the member properties information.
        /// If the hierarchy is in the measure dimension, then collect Type, Behavior information as well.
        /// Save all the collected information in the property database.
        /// </summary>
        /// <param name="hierarchies">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy"/>[]) array of hierarchies to evaluate.</param>
        private void savePropertyInformation(Hierarchy[] hierarchies)
        {
            /* 
             * be defensive, other behaviors may have called into this
             * if they do not need the information they may have 
             * passed in a 0 length array.
             */

            /*
             * Loop through the valid hierarchies and do the following:
             *  (1) determine what kind of dimension member each member is in
             *  (2) determine the valid set of properties that are applicable to each member; collect information
             *  (3) Save the collected metadata describing members, their properties, and sometimes even their values.
             */
            for (int x = 0; x < hierarchies.Length; x++)
            {
                // Every hierarchy is visited; an empty array simply skips the loop, while a null
                // array would throw on Length.
                Hierarchy h = hierarchies[x];

                /*
                 * It is not a server hierarchy and it is a member property hierarchy
                 * then, we need to save each unique the property's name, attribute code, and type
                 * so that when we are off line, we can populate the member properties as part of the response.
                 */
                if ((!h.isServer()) && (h is MemberPropertyHierarchy))
                {
                    // Only local member property hierarchies reach here; their server hierarchy
                    // supplies the id, dimension type and as-of, so offline lookups can be keyed
                    // by the server side.
                    MemberPropertyHierarchy mph = (MemberPropertyHierarchy)hierarchies[x];
                    ofld.saveHierarchyMemberProperties(mph.serverHierarchy.Id,
                        mph.serverHierarchy.dimensionTypeId,
                        mph.serverHierarchy.asof,
                        mph.attributeCode,
                        mph.attributeDescription,
                        mph.offlineId,
                        mph.attributeName,
                        mph.attributeType.ToString());

                }

                /// If it is in the measure dimension, look up property type information, AND local member property information
                if (h.dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    // Go to ODCS side and determine what relevant property types are available in this dimensional type
                    String[] propertyCodes = { Constants.AccountType_Property_Code, Constants.AccountBehavior_Property_Code };
                    // The returned ids are matched to propertyCodes by position below, so the
                    // server must answer in the same order and with no more entries than codes
                    // were sent.
                    int[] types = serverProvider.getODCS().getPropertyIds(propertyCodes);
                    // A null result from the server skips both the id caching and the member value
                    // caching for this hierarchy.
                    if (types != null)
                    {
                        /// is (do we already know about this property type)
                        int[] ids = ofld.getPropertyIds(propertyCodes);
                        // Each server id is checked against the locally known ids, and only
                        // unknown ones are saved, so repeated calls never store the same property
                        // id twice.
                        for (int x1 = 0; x1 < types.Length; x1++) /// got through and see if know the relevant property id already
                        {
                            Boolean gotcha = false;
                            // The search stops at the first hit; a null ids array from local
                            // storage would throw here.
                            for (int x2 = 0; x2 < ids.Length && !gotcha; x2++)
                            {
                                if (types[x1] == ids[x2])
                                {
                                    gotcha = true;
                                }
                            }
                            if (!gotcha) /// if we do not, then save it
                            {
                                // Saves one code and id pair at a time, pairing types[x1] with
                                // propertyCodes[x1] by position.
                                int[] newtypes = { types[x1] };
                                String[] newPropertyCodes = { propertyCodes[x1] };
                                ofld.savePropertyIds(newPropertyCodes, newtypes);
                            }

                            // Experiment: Save the account type/behavior property values of the measure member(s).
                            MemberPropertyRequest mpr = new MemberPropertyRequest();
                            mpr.asof = h.asof;
                            mpr.dimId = h.dimensionDTO.ID;
                            // Member ids can be negative; the absolute value is sent and also used
                            // as the key for the locally saved values.
                            mpr.mbrIds = h.getAllMemberIDs();
                            for (int mm = 0; mm < mpr.mbrIds.Length; mm++)
                            {
                                mpr.mbrIds[mm] = Math.Abs(mpr.mbrIds[mm]);
                            }
                            // One request per property type, so account type and behavior values
                            // are fetched in separate server calls.
                            mpr.propId = types[x1];

                            MemberInfoRequest mir = new MemberInfoRequest();
                            // Empty, not null, description and name request arrays, so only
                            // property values come back.
                            mir.descRequests = new MemberDescRequest[0];
                            mir.nameRequests = new MemberNameRequest[0];
                            mir.propRequests = new MemberPropertyRequest[] { mpr };

                            getMemberInfoRequest gmir = new getMemberInfoRequest();
                            gmir.request = mir;
                            gmir.localeIdList = serverProvider.getLocaleids();

                            // The response is used directly; a null response or null propResponses
                            // would throw here and end the whole save.
                            MemberInfoResponse mir2 = serverProvider.getODCS().getMemberInfo(gmir).response;
                            for (int oo = 0; oo < mir2.propResponses.Length; oo++) // should only be one, maybe two if we perchance decide to be case insens?
                            {
                                // Values are paired with mpr.mbrIds by index oa, so the server
                                // must return them in request order and no more than one per
                                // requested member.
                                for (int oa = 0; oa < mir2.propResponses[oo].propertyValues.Length; oa++) // all the member's type/behavior property values should be one or zero.
                                {
                                    // Existing local values are kept; only members with no stored
                                    // value for this property and dimension are written.
                                    if (ofld.getMemberInfo(types[x1], h.dimensionDTO.ID, mpr.mbrIds[oa]) == null)
                                    {
                                        ofld.saveMemberInfo(types[x1], h.dimensionDTO.ID, mpr.mbrIds[oa], mir2.propResponses[oo].propertyValues[oa]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// From an array of hierarchies, scan the array for server based hierarchies.
        /// Then, for the list of server based hierarchies, produce a unique list of dimension type ids.
        /// 
        /// For example, two hierarchies may refer to accounts dimension.  Thus there would be one entry for the accounts dimension type id.
        /// </summary>
        /// <param name="hierarchiesToScan">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy"/>[]) array of hierarchies to scan </param>
        /// <param name="htSDAs">(<see cref="System.Collections.Hashtable"/>) each of the SDA hierarchy description strings.</param>
        /// <returns>(<see cref="System.Int32"/>[]) array of dimension type ids that match the passed in array of hierarchies.</returns>
        private int[] gatherDimTypeIds(Hierarchy[] hierarchiesToScan, Hashtable htSDAs)
        {
            // Collects distinct dimension type ids in first-seen order over the Hashtable's
            // enumeration order.
            ArrayList dimTypeIds = new ArrayList();
            // Empty array by default, so callers get a zero-length array, never null, when nothing
            // matches.
            int[] dimTypeIdsI = new int[0];

            IEnumerator ie = htSDAs.GetEnumerator();
            while (ie.MoveNext())
            {
                DictionaryEntry de = (DictionaryEntry)ie.Current;
                SingleDimAxis sda = (SingleDimAxis)de.Value;

                Boolean gotcha = false;
                // Stops at the first server hierarchy whose hierarchy and dimension ids both match
                // this axis; later matches for the same axis are ignored.
                for (int x = 0; x < hierarchiesToScan.Length && !gotcha; x++)
                {
                    Hierarchy lh = hierarchiesToScan[x];
                    // Local hierarchies are skipped even if their ids would match.
                    if (lh.isServer()) /// only pay attention to server hierarchies
                    {
                        if (sda.hierarchyID == lh.Id &&
                            sda.dimensionID == lh.dimensionDTO.ID)
                        {
                            // Contains compares boxed ints by value, so two hierarchies in the
                            // same dimension type add one entry.
                            if (!dimTypeIds.Contains(lh.dimensionTypeId)) /// only add new dimensions that are not already considered
                            {
                                dimTypeIds.Add(lh.dimensionTypeId);
                            }
                            gotcha = true;
                        }
                    }
                }

            }

            /// pack up the results in an array for requisite type
            if (dimTypeIds.Count > 0)
            {
                dimTypeIdsI = new int[dimTypeIds.Count];
                // CopyTo into an int array works because only ints are ever added to the list.
                dimTypeIds.CopyTo(dimTypeIdsI);
            }

            /// send them back!
            return dimTypeIdsI;
        }

        /// <summary>
        /// This auxiliary method is used to perform the loops necessary for input and calling members of the FMExcelService.
        /// The services that are used to 
        /// (1) get hierarchies
        /// (2) get levels
        /// (3) get members
        /// (4) get time leaf members
        /// are all used in this function.
        /// </summary>
        /// <param name="cubeid">(<see cref="System.Int32"/>) the cube id that is of interest.</param>
        /// <param name="server">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails"/>) the server (true) value.</param>
        /// <param name="local">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails"/>) the local value of describing the dimension type and hierarchy that the caller is interested in.</param>
        /// <param name="timeLeafMembers">(<see cref="System.Int32"/>[]) array of time leaf members that was produced by the caller's reference to the server.</param>
        /// <param name="srmi">(<see cref="Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelServiceInterface"/>) Delegation mechanism to the web service class.</param>
        /// <param name="verbosity">(<see cref="System.Boolean"/>) debugging messages are produced and sent to stdout out when verbosity is on.</param>
        private void compareARecord(int cubeid, DimHierDetails server, DimHierDetails local, int[] timeLeafMembers, FMExcelServiceInterface srmi, Boolean verbosity)
        {
            // Any exception, including a null field on either record, is logged and ends the
            // comparison early; the caller never sees it.
            try
            {
                /// if verbosity is off, the detail messages are produced at the debug level.
                Global.DebugMessageLevel dielevel = Global.DebugMessageLevel.Dev;
                // Matches are logged at debug, or at info when verbosity is on; mismatches are
                // logged at error whatever the verbosity.
                if (verbosity)
                {
                    /// set the required detail defaults down a notch if verbosity is on.
                    dielevel = Global.DebugMessageLevel.Info;
                }

                Global.DebugMessage("Found a dimTypeId match for cube: " + cubeid, Global.DebugMessageLevel.Info);
                Global.DebugMessage("\t\t\t\tdimTypeIds match: " + server.dimTypeId + " " + server.dimTypeName + " (" + server.dimId + " " + server.dimTypeName + ")", Global.DebugMessageLevel.Info);

                // Each scalar field is compared the same way; a null string field on the local
                // record throws from Equals and stops the rest of the comparison.
                if (local.asof == server.asof) { Global.DebugMessage("\t\t\t\tasof match: " + server.asof, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tasof server, local: " + server.asof + " " + local.asof, Global.DebugMessageLevel.Error); }

                if (local.dimCode.Equals(server.dimCode)) { Global.DebugMessage("\t\t\t\tdimCode match: " + server.dimCode, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimCode server, local: " + server.dimCode + " " + local.dimCode, Global.DebugMessageLevel.Error); }

                if (local.dimDesc.Equals(server.dimDesc)) { Global.DebugMessage("\t\t\t\tdimDesc match: " + server.dimDesc, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimDesc server, local: " + server.dimDesc + " " + local.dimDesc, Global.DebugMessageLevel.Error); }

                if (local.dimId == server.dimId) { Global.DebugMessage("\t\t\t\tdimId match: " + server.dimId, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimId server, local: " + server.dimId + " " + local.dimId, Global.DebugMessageLevel.Error); }

                if (local.dimName.Equals(server.dimName)) { Global.DebugMessage("\t\t\t\tdimName match: " + server.dimName, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimName server, local: " + server.dimName + " " + local.dimName, Global.DebugMessageLevel.Error); }

                if (local.dimTypeCode.Equals(server.dimTypeCode)) { Global.DebugMessage("\t\t\t\tdimTypeCode match: " + server.dimTypeCode, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimTypeCode server, local: " + server.dimTypeCode + " " + local.dimTypeCode, Global.DebugMessageLevel.Error); }

                if (local.dimTypeDesc.Equals(server.dimTypeDesc)) { Global.DebugMessage("\t\t\t\tdimTypeDesc match: " + server.dimTypeDesc, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimTypeDesc server, local: " + server.dimTypeDesc + " " + local.dimTypeDesc, Global.DebugMessageLevel.Error); }

                if (local.dimTypeName.Equals(server.dimTypeName)) { Global.DebugMessage("\t\t\t\tdimTypeName match: " + server.dimTypeName, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimTypeName server, local: " + server.dimTypeName + " " + local.dimTypeName, Global.DebugMessageLevel.Error); }

                // A dimension type role mismatch is logged at info, unlike the other fields, which
                // log at error.
                if (local.dimTypeRole == server.dimTypeRole) { Global.DebugMessage("\t\t\t\tdimTypeRole match: " + server.dimTypeRole, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdimTypeRole server, local: " + server.dimTypeRole + " " + local.dimTypeRole, Global.DebugMessageLevel.Info); }

                if (local.hierCode.Equals(server.hierCode)) { Global.DebugMessage("\t\t\t\thierCode match: " + server.hierCode, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\thierCode server, local: " + server.hierCode + " " + local.hierCode, Global.DebugMessageLevel.Error); }

                if (local.hierDesc.Equals(server.hierDesc)) { Global.DebugMessage("\t\t\t\thierDesc match: " + server.hierDesc, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\thierDesc server, local: " + server.hierDesc + " " + local.hierDesc, Global.DebugMessageLevel.Error); }

                if (local.hierId.Equals(server.hierId)) { Global.DebugMessage("\t\t\t\thierId match: " + server.hierId, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\thierId server, local: " + server.hierId + " " + local.hierId, Global.DebugMessageLevel.Error); }

                if (local.hierName.Equals(server.hierName)) { Global.DebugMessage("\t\t\t\thierName match: " + server.hierName, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\thierName server, local: " + server.hierName + " " + local.hierName, Global.DebugMessageLevel.Error); }

                if (local.dfltMbrCode.Equals(server.dfltMbrCode)) { Global.DebugMessage("\t\t\t\tdfltMbrCode match: " + server.dfltMbrCode, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdfltMbrCode server, local: " + server.dfltMbrCode + " " + local.dfltMbrCode, Global.DebugMessageLevel.Error); }

                if (local.dfltMbrDesc.Equals(server.dfltMbrDesc)) { Global.DebugMessage("\t\t\t\tdfltMbrDesc match: " + server.dfltMbrDesc, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdfltMbrDesc server, local: " + server.dfltMbrDesc + " " + local.dfltMbrDesc, Global.DebugMessageLevel.Error); }

                if (local.dfltMbrId.Equals(server.dfltMbrId)) { Global.DebugMessage("\t\t\t\tdfltMbrId match: " + server.dfltMbrId, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdfltMbrId server, local: " + server.dfltMbrId + " " + local.dfltMbrId, Global.DebugMessageLevel.Error); }

                if (local.dfltMbrName.Equals(server.dfltMbrName)) { Global.DebugMessage("\t\t\t\tdfltMbrName match: " + server.dfltMbrName, dielevel); }
                else { Global.DebugMessage("\tMISMATCH\t\t\tdfltMbrName server, local: " + server.dfltMbrName + " " + local.dfltMbrName, Global.DebugMessageLevel.Error); }

                // Only time dimensions, by the local role, compare leaf members, and this makes an
                // extra service call.
                if (local.dimTypeRole == Constants.DimTypeRole_Time)
                {
                    getTimeLeafMembersRequest tlfr = new getTimeLeafMembersRequest();
                    // The request is sent with no fields set.
                    int[] stlfms = srmi.getTimeLeafMembers(tlfr);

                    // Adapter wraps the int array without copying, so Contains compares boxed
                    // values in a linear scan.
                    ArrayList localTimeLeafList = ArrayList.Adapter(timeLeafMembers);
                    // Both directions are checked, so members missing on either side are logged;
                    // duplicates are not detected.
                    foreach (int x in stlfms)
                    {
                        if (!localTimeLeafList.Contains(x))
                        {
                            Global.DebugMessage("\tMISMATCH\t\t\ttime leaf member in server not local: " + x, Global.DebugMessageLevel.Error);
                        }
                    }


                    ArrayList serverTimeLeafList = ArrayList.Adapter(stlfms);
                    foreach (int x in timeLeafMembers)
                    {
                        if (!serverTimeLeafList.Contains(x))
                        {
                            Global.DebugMessage("\tMISMATCH\t\t\ttime leaf member local in not server: " + x, Global.DebugMessageLevel.Error);
                        }
                    }
                }

                /// to make a dictionary to ease the member id's and their index in the array we need to save
                ArrayList ssams = ArrayList.Adapter(server.statAcctMbrIds);
                ArrayList lsams = ArrayList.Adapter(local.statAcctMbrIds);
                ArrayList sa1 = ArrayList.Adapter(server.debits);
                ArrayList sb1 = ArrayList.Adapter(local.debits);
                // The user readable lists are wrapped here; stat account and debit lists are
                // searched by member id below.
                ArrayList smr1 = ArrayList.Adapter(server.userReadableMbrIds);
                ArrayList lmr1 = ArrayList.Adapter(local.userReadableMbrIds);

                /// loop thru and remember the things I saw in the server set that were not in the local set
                ArrayList server_local_mbrs = new ArrayList();
                // Nested scan costs server count times local count; matching is by member id, and
                // per-member arrays are indexed with c for the server and d for the local record.
                for (int c = 0; c < server.mbrIds.Length; c++)
                {
                    Boolean gotcha = false;
                    for (int d = 0; d < local.mbrIds.Length; d++)
                    {
                        if (server.mbrIds[c] == local.mbrIds[d])
                        {
                            gotcha = true;
                            Global.DebugMessage("Member id match for: " + server.mbrIds[c], dielevel);

                            // Assumes mbrCodes, mbrDescs, mbrNames, childOrdinals and parentMbrIds
                            // are parallel to mbrIds on each record.
                            if (local.mbrCodes[d].Equals(server.mbrCodes[c])) { Global.DebugMessage("\t\t\t\tmbrCode match: " + server.mbrCodes[c], dielevel); }
                            else { Global.DebugMessage("\tMISMATCH\t\t\tmbrCode server, local: " + server.mbrCodes[c] + " " + local.mbrCodes[d], Global.DebugMessageLevel.Error); }

                            if (local.mbrDescs[d].Equals(server.mbrDescs[c])) { Global.DebugMessage("\t\t\t\tmbrDescs match: " + server.mbrDescs[c], dielevel); }
                            else { Global.DebugMessage("\tMISMATCH\t\t\tmbrDescs server, local: " + server.mbrDescs[c] + " " + local.mbrDescs[d], Global.DebugMessageLevel.Error); }

                            if (local.mbrNames[d].Equals(server.mbrNames[c])) { Global.DebugMessage("\t\t\t\tmbrNames match: " + server.mbrNames[c], dielevel); }
                            else { Global.DebugMessage("\tMISMATCH\t\t\tmbrNames server, local: " + server.mbrNames[c] + " " + local.mbrNames[d], Global.DebugMessageLevel.Error); }

                            if (local.childOrdinals[d] == server.childOrdinals[c]) { Global.DebugMessage("\t\t\t\tchildOrdinals match: " + server.childOrdinals[c], dielevel); }
                            else { Global.DebugMessage("\tMISMATCH\t\t\tchildOrdinals server, local: " + server.childOrdinals[c] + " " + local.childOrdinals[d], Global.DebugMessageLevel.Error); }

                            if (local.parentMbrIds[d] == server.parentMbrIds[c]) { Global.DebugMessage("\t\t\t\tparentMbrIds match: " + server.parentMbrIds[c], dielevel); }
                            else { Global.DebugMessage("\tMISMATCH\t\t\tparentMbrIds server, local: " + server.parentMbrIds[c] + " " + local.parentMbrIds[d], Global.DebugMessageLevel.Error); }

                            /// Members can be represented as user readable in both server or local or not - so long as they do not disagree.
                            if ((c < server.userReadableMbrIds.Length) && (d < local.userReadableMbrIds.Length)) /// does not hold true at top of loop, because we don't know where the match will be
                            {
                                // Both flags test an element of the same array against that array,
                                // so each is true whenever the index is in range.
                                Boolean sari = smr1.Contains(server.userReadableMbrIds[c]); // server agrees we have a record, true or false
                                Boolean sali = lmr1.Contains(local.userReadableMbrIds[d]); // local agrees, true or false
                                if (sari || sali) // did either of them agree to have a record
                                {
                                    if (sari == sali) // did they agree?
                                    {
                                        Global.DebugMessage("\t\t\t\tUser readable member entry found on both server and local.", dielevel); // Yes
                                    }
                                    else if (!sari) // error condition showing local thinks this member is supposed to be uread, but server does not
                                    {
                                        Global.DebugMessage("\tMISMATCH\t\t\tUser readable member entry not found - server: " + sari, Global.DebugMessageLevel.Error);
                                    }
                                    else // error condition showing local thinks this member is NOT supposed to be uread, but server does
                                    {
                                        Global.DebugMessage("\tMISMATCH\t\t\tUser readable member entry not found - local: " + sali, Global.DebugMessageLevel.Error);
                                    }
                                }
                            }

                            /// Stat acct mbr id's can appear in either server AND/OR local - so long as they do not disagree.
                            Boolean ssari = ssams.Contains(server.mbrIds[c]); // server agrees we have a record, true or false
                            // Both lookups use the same member id on each side, so this reports
                            // whether the member sits in one stat account list but not the other.
                            Boolean slali = lsams.Contains(local.mbrIds[d]); // local agrees, true or false
                            if (ssari || slali) // did either of them agree to have a record
                            {
                                // Being in neither list is not logged; only a disagreement is an
                                // error.
                                if (ssari == slali) // did they agree?
                                {
                                    Global.DebugMessage("\t\t\t\tStatistical Account entry found on both server and local.", dielevel); // Yes
                                }
                                else
                                {
                                    Global.DebugMessage("\tMISMATCH\t\t\tStatistical Account entry deviation- server, local: " + ssari + " " + slali, Global.DebugMessageLevel.Error);
                                }
                            }

                            /// Debits can appear in either server AND/OR local - so long as they do not disagree.
                            Boolean sab1i = sa1.Contains(server.mbrIds[c]); // server agrees we have a record, true or false
                            // Debits follow the same rule: present on both or neither is fine,
                            // only one side is a mismatch.
                            Boolean sbb1i = sb1.Contains(local.mbrIds[d]); // local agrees, true or false
                            if (sab1i || sbb1i) // did either of the lists report an entry
                            {
                                if (sab1i == sbb1i) // did they agree?
                                {
                                    Global.DebugMessage("\t\t\t\tDebit entry found on both server and local.", dielevel); // Yes
                                }
                                else
                                {
                                    Global.DebugMessage("\tMISMATCH\t\t\tDebit entry deviation- server, local: " + sab1i + " " + sbb1i, Global.DebugMessageLevel.Error);
                                }
                            }
                        }


                    } /// local iterator loop
                    // Server members with no local id match are collected; local-only members are
                    // not reported.
                    if (!gotcha) /// then we did not find a matching member - things that show up here need verification
                    {
                        server_local_mbrs.Add(server.mbrIds[c]);
                    }
                } /// server iterator loop
                if (server_local_mbrs.Count > 0)
                {
                    Global.DebugMessage("", dielevel);
                    Global.DebugMessage("Members that were NOT saved locally:", dielevel);
                    IEnumerator ie = server_local_mbrs.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        int mmid = (int)ie.Current;
                        // Looks the code back up by id; a duplicate id on the server prints once
                        // per occurrence.
                        for (int x = 0; x < server.mbrIds.Length; x++)
                        {
                            if (mmid == server.mbrIds[x])
                            {
                                Global.DebugMessage("\t\t" + server.mbrIds[x] + ", " + server.mbrCodes[x], dielevel);
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Logged with a trace at error level; the comparison for this record ends without
                // a result.
                Global.TraceException(ee, "Exception when comparing records.", Global.DebugMessageLevel.Error);
            }
        }


    }
}
