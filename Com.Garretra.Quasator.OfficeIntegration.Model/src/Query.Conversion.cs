using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        // Obsoleted -- This has been replaced by Server providers being passed into this class's methods,
        // because previously, this would cause a memory leak due to the static event holding a reference
        // to the Server Provider ref (if it were to point to a provider that had considerable memory)
        [XmlIgnore]
        public static QueryEventInterface _QueryEventInterface = null;

        /// <summary>
        /// Frequency codes the client recognises. The entries run in two parallel groups of eight,
        /// to-date forms first and then the same letters with an A suffix.
        /// </summary>
        public static string[] clientFrequencyMembers =
        {
            "PTD", "LTD", "YTD", "HTD", "QTD", "MTD", "WTD", "DTD", "PA", "LA", "YA", "HA", "QA", "MA", "WA", "DA"
        };

        /// <summary>
        /// The query contains a string indicating the cube to which it is connected. If other cubes are also connected using the same
        /// underlying mapping, then the query should still be compatible. This function returns a list of these other so-called
        /// "compatible cubes".
        /// </summary>
        /// <returns>an array of cubes whose attributes/aggregates could substitute for these query members, or null if none/error</returns>
        public Cube[] getCompatibleCubesXX()
        {
            // Without a cube provider no cube list exists, so null means nothing could be checked.
            // An empty array means cubes were checked and none matched.
            if (cubeProvider == null) { return null; }

            // Get a complete list of dimension type codes in the query
            ArrayList complete_dimtype_list = new ArrayList();
            // Column hierarchies are collected first, then row, then slicer. The order does not
            // affect the result because every id must be found regardless.
            complete_dimtype_list.AddRange(columnQueryChunk.hierarchies);
            complete_dimtype_list.AddRange(rowQueryChunk.hierarchies);
            if (hasSlicers) { complete_dimtype_list.AddRange(slicerQueryChunk.hierarchies); }
            ArrayList complete_dimtype_idlist = new ArrayList();
            foreach (QueryHierarchy qh in complete_dimtype_list)
            {
                // Ids can repeat across axes. A duplicate only repeats the same lookup and cannot
                // change the outcome.
                complete_dimtype_idlist.Add(qh.getDimTypeId(this));
            }

            Cube[] allCubes = cubeProvider.getCubes();
            ArrayList compatibleCubes = new ArrayList();
            foreach (Cube cube in allCubes)
            {

                Hierarchy[] h_arr = cube.hierarchies;
                // A cube with no hierarchies is skipped instead of counted as compatible. Note
                // that a query with no hierarchies at all would match every other cube.
                if (h_arr == null || h_arr.Length == 0) { continue; }

                // Determine if all the query members are in this other cube
                bool isCompatible = true;
                // A cube is compatible only if every dimension type id in the query appears on at
                // least one of its hierarchies.
                foreach (int id in complete_dimtype_idlist)
                {
                    bool foundThisID = false;
                    foreach (Hierarchy h in h_arr)
                    {
                        if (h.dimensionTypeId == id)
                        {
                            foundThisID = true;
                            break;
                        }
                    }

                    // Did not find this dimtype, not compatible
                    if (!foundThisID) { isCompatible = false; break; }
                }

                // Add to the list of compatible cubes
                if (isCompatible)
                {
                    compatibleCubes.Add(cube);
                }
            }
            // The ArrayList is untyped, so it is copied to a typed Cube array before returning.
            Cube[] compatibleCubesArr = (Cube[])compatibleCubes.ToArray(typeof(Cube));

            return compatibleCubesArr;
        }

        /// <summary>
        /// The display mode is stored in QueryHierarchy. However, use
        /// this function to determine the display mode for this the member
        /// of this dimensionTypeId, if any.
        /// </summary>
        /// <param name="dimTypeId"></param>
        /// <returns></returns>
        public MetaDataEntity.DisplayMode getDisplayModeEnum(int dimTypeId)
        {
            // A hierarchy that is not on any axis falls back to showing by Name.
            QueryHierarchy qh = getQueryHierarchy(dimTypeId);
            if (qh == null) { return MetaDataEntity.DisplayMode.Name; }
            return qh.displayModeEnum;
        }

        /// <summary>
        /// IDs are now Codes. Convert the deprecated ID field to a Code using the
        /// set CubeProvider and whatever cubes are available.
        /// </summary>
        public void convertCubeIDtoCode()
        {
            // -1 marks "already converted or never set", so a query that was converted earlier
            // does nothing here.
            if (_cubeIdDeprecated == -1) { return; }
            if (cubeProvider == null) { return; }
            Cube[] cubesArr = cubeProvider.getCubes();
            if (cubesArr == null || cubesArr.Length == 0) { return; }
            foreach (Cube c in cubesArr)
            {
                // The loop does not break after a match, so if two cubes share the id, the last
                // one wins.
                if (c.Id == _cubeIdDeprecated)
                {
                    cubeCode = c.Code;
                    // The id is reset as soon as a match is found. The check after the loop relies
                    // on this to tell whether the conversion succeeded.
                    _cubeIdDeprecated = -1;
                }
            }
            // If the id is still set here, no cube matched. The query keeps its old code and only
            // a warning is logged.
            if (_cubeIdDeprecated != -1)
            {
                Global.DebugMessage("WARNING: Could not convert cube id " + _cubeIdDeprecated + " for query " + _name + ".", Global.DebugMessageLevel.Warn);
            }
        }

        /// <summary>
        /// Recursively convert ODCS frequency members to client members
        /// </summary>
        /// <param name="qc"></param>
        public static void convertFrequency(QueryChunk qc, Query q)
        {
            if (qc == null || q == null) { return; }
            if (qc != null)
            {
                // qc.hierarchies is assumed to be non-null and is not checked.
                for (int i = 0; i < qc.hierarchies.Length; i++)
                {
                    QueryHierarchy qh = qc.hierarchies[i];
                    // The vcFilter flag is cleared on every hierarchy, not only on the frequency
                    // ones.
                    qh.vcFilter = false;
                    if (qh.isClientFrequency())
                    {
                        Hierarchy h = qh.convertFrequency(q.cube);
                        if (h != null)
                        {
                            // Display-state depth 0 is the root node, so hierarchy i sits at tree
                            // depth i + 1. For example, the second hierarchy (i = 1) is converted
                            // at depth 2.
                            convertFrequencyDisplayState(qc.displayState, 0, i + 1, h);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Walks the display tree to frequencyLevel and converts only the nodes at that depth.
        /// Deeper subtrees are never visited.
        /// </summary>
        private static void convertFrequencyDisplayState(QueryChunkMember qcm, int currentLevel, int frequencyLevel, Hierarchy fh)
        {
            if (qcm == null || fh == null) { return; }
            if (currentLevel > frequencyLevel) { return; }
            if (currentLevel == frequencyLevel) { qcm.convertFrequency(fh); return; }
            if (qcm.children == null || qcm.children.Length == 0) { return; }
            foreach (QueryChunkMember qc in qcm.children)
            {
                convertFrequencyDisplayState(qc, currentLevel + 1, frequencyLevel, fh);
            }
        }

        /// <summary>
        /// Recursively convert IDs to codes in a QueryChunk
        /// </summary>
        /// <param name="qc"></param>
        public static void convertIdToCode(QueryChunk qc, Query q)
        {
            if (qc == null || q == null) { return; }
            if (q.cube == null) { return; }
            // Each hierarchy's display members are converted using the hierarchy returned for it.
            // A null return skips the display-state update for that hierarchy.
            for (int i = 0; i < qc.hierarchies.Length; i++)
            {
                Hierarchy h = qc.hierarchies[i].convertIdToCode(q.cube);
                if (h != null)
                {
                    convertIdToCodeDisplayState(qc.displayState, 0, i + 1, h);
                }
            }
        }

        /// <summary>
        /// Same depth rule as convertFrequencyDisplayState: the root is depth 0 and hierarchy i is
        /// at depth i + 1.
        /// </summary>
        private static void convertIdToCodeDisplayState(QueryChunkMember qcm, int currentLevel, int hLevel, Hierarchy h)
        {
            if (qcm == null || h == null) { return; }
            if (currentLevel > hLevel) { return; }
            if (currentLevel == hLevel) { qcm.convertIdToCode(h); return; }
            if (qcm.children == null || qcm.children.Length == 0) { return; }
            foreach (QueryChunkMember qc in qcm.children)
            {
                convertIdToCodeDisplayState(qc, currentLevel + 1, hLevel, h);
            }
        }

        /// <summary>
        /// Converts Member Attributes based on how naming of member attribute hierarchies depended on their source
        /// hierarchies changing in Summer 2014
        /// </summary>
        /// <param name="qc"></param>
        /// <param name="q"></param>
        public static void convertMemberAttributeHierarchyNameToCode(QueryChunk qc, Query q)
        {
            if (qc == null || q == null) { return; }
            if (q.cube == null) { return; }
            for (int i = 0; i < qc.hierarchies.Length; i++)
            {
                QueryHierarchy qh = qc.hierarchies[i];
                // Only client hierarchies are renamed. Server hierarchies keep their codes.
                if (qh.clientHierarchy)
                {
                    qh.code = q.cube.getCorrectMemberAttributeHierarchyCode(qh.code);
                }
            }
        }

        /// <summary>
        /// Converts Member Property Measures to Source Dimension Property Filter Rules.
        /// </summary>
        /// <param name="qc"></param>
        /// <param name="q"></param>
        public static void convertMemberPropertyMSRsToSourcePFRs(QueryChunk qc, Query q)
        {
            if (qc == null || q == null) { return; }
            if (q.cube == null) { return; }

            for (int i = 0; i < qc.hierarchies.Length; i++)
            {
                QueryHierarchy qh = qc.hierarchies[i];
                // Only client hierarchies that have explicit member selections are turned into
                // filter rules.
                if (qh.clientHierarchy && qh.members != null && qh.members.Length > 0)
                {
                    // The property hierarchy is looked up on the cube, and its server hierarchy
                    // must itself be on the query to receive the rule.
                    Hierarchy h = q.cube.getHierarchyByDimensionType(qh.dimensionTypeCode);
                    if (h != null && h is IMemberProperty)
                    {
                        Server.ODCS.PropertyDetails pd = ((IMemberProperty)h).propertyDetails;
                        if (pd != null)
                        {
                            Hierarchy serverHierarchy = ((IMemberProperty)h).serverHierarchy;
                            if (serverHierarchy != null)
                            {
                                QueryHierarchy sourceQueryHierarchy = q.getQueryHierarchy(serverHierarchy.dimensionTypeId);
                                if (sourceQueryHierarchy != null)
                                {
                                    // On the source query hierarchy, we want to add the following query property filter rules:

                                    // First, if there are any include values, put all includes into a list, otherwise, put all excludes
                                    // into a list as the default.

                                    // Second, if there are any include values, the rule is PropertyFilterRule.RuleType.Equals, otherwise
                                    // its PropertyFilterRule.RuleType.NotEquals

                                    // Finally, clear members

                                    List<PropertyFilterRule> pfrules = new List<PropertyFilterRule>();
                                    // Existing rules on the source hierarchy are kept, and the new
                                    // rule is appended after them.
                                    if (sourceQueryHierarchy.propertyFilterRules != null && sourceQueryHierarchy.propertyFilterRules.Length > 0)
                                    {
                                        pfrules.AddRange(sourceQueryHierarchy.propertyFilterRules);
                                    }

                                    List<string> memberCodes;
                                    PropertyFilterRule.RuleType ruleType = PropertyFilterRule.RuleType.Equals;
                                    try
                                    {
                                        // Included members win. Excluded members are used, with a
                                        // NotEquals rule, only when nothing is included.
                                        memberCodes = qh.members.Where(qm => qm.include).Select(qm => qm.code).ToList();
                                        if (memberCodes == null || memberCodes.Count <= 0)
                                        {
                                            memberCodes = qh.members.Where(qm => !qm.include).Select(qm => qm.code).ToList();
                                            ruleType = PropertyFilterRule.RuleType.NotEquals;
                                        }

                                        // If there isn't anything at this point, do nothing
                                        if (memberCodes == null || memberCodes.Count <= 0) { continue; }

                                        // The selections are stored as formatted display values,
                                        // so they must be mapped to the invariant codes the source
                                        // dimension filters on.
                                        List<string> invariantMemberCodes = convertFormattedMemberPropertyValuesToInvariants(h, memberCodes);

                                        // Handle errors
                                        if (invariantMemberCodes == null || invariantMemberCodes.Count <= 0) { continue; }
                                        memberCodes = invariantMemberCodes;
                                    }
                                    catch (Exception e)
                                    {
                                        Global.DebugMessage("Conversion of " + qh.dimensionTypeCode + "'s MSRs to PFRs on " + sourceQueryHierarchy.dimensionTypeCode + " failed.", Global.DebugMessageLevel.Warn);
                                        Global.DebugMessage(e.StackTrace, Global.DebugMessageLevel.Warn);
                                        // On failure the hierarchy is skipped and its members are
                                        // kept, so the selection survives.
                                        continue;
                                    }

                                    // Continue with setting the property filter rules
                                    if (memberCodes != null && memberCodes.Count > 0)
                                    {
                                        // Now we actually add
                                        pfrules.Add(new PropertyFilterRule(pd, ruleType, memberCodes.ToArray()));
                                    }

                                    // Set the final property filter rules
                                    sourceQueryHierarchy.propertyFilterRules = pfrules.ToArray();
                                    // Filters are switched on even if no rule was added in this
                                    // pass.
                                    sourceQueryHierarchy.enablePropertyFilters = true;

                                    // Clear members
                                    qh.members = null;
                                }
                            }
                        }
                    }
                }
            }

            // While we're at it, convert anything on the slicers, if there are any
            try
            {
                // The slicer display state is a single chain: each level has one member, at
                // children[0], and level i corresponds to hierarchy i.
                if (qc.slicer)
                {
                    QueryHierarchy[] qhs = qc.hierarchies;
                    // displayState and its first child are not checked for null here. Any
                    // exception is caught below and only logged.
                    QueryChunkMember slicerQCM = qc.displayState.children[0];
                    for (int i = 0; i < qhs.Length; i++)
                    {
                        if (slicerQCM == null) { break; }
                        QueryHierarchy qh = qhs[i];
                        if (qh.clientHierarchy)
                        {
                            Hierarchy h = q.cube.getHierarchyByDimensionType(qh.dimensionTypeCode);
                            // Only member-property hierarchies with a non-empty code are
                            // converted. The others just advance down the chain.
                            if (h != null && h is IMemberProperty && ((IMemberProperty)h).propertyDetails != null && slicerQCM.memberCode != null && slicerQCM.memberCode.CompareTo("") != 0)
                            {
                                List<string> memberCodes = new List<string>();
                                memberCodes.Add(slicerQCM.memberCode);
                                List<string> invariantMemberCodes = convertFormattedMemberPropertyValuesToInvariants(h, memberCodes);

                                // Handle errors
                                if (invariantMemberCodes != null && invariantMemberCodes.Count > 0 && invariantMemberCodes[0] != null)
                                {
                                    slicerQCM.memberCode = invariantMemberCodes[0];
                                }
                            }
                        }
                        // A shorter chain ends the loop early through the null check at the top of
                        // the loop.
                        if (slicerQCM.children != null && slicerQCM.children.Length > 0)
                        {
                            slicerQCM = slicerQCM.children[0];
                        }
                        else
                        {
                            slicerQCM = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Global.DebugMessage("Conversion of slicer display state member property formatted codes to invariant codes failed.", Global.DebugMessageLevel.Warn);
                Global.DebugMessage(e.StackTrace, Global.DebugMessageLevel.Warn);
            }
        }

        /// <summary>
        /// Given a hierarchy that happens to be a type of member property hierarchy, a master property member code, and
        /// a list of values in the format the master property member's property dimension uses, we return the client-side invariant format
        /// into which the source dimension recognizes the values.  This is so we can use values formatted for setting member property
        /// measures when we instead set property filter rules referencing that same member property.  If there's any errors, we return
        /// null.
        /// </summary>
        /// <param name="h"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static List<string> convertFormattedMemberPropertyValuesToInvariants(Hierarchy h, List<string> values)
        {
            // Returns null when there is no property detail or no input. The callers treat null as
            // a failure and skip the conversion.
            if (h == null || !(h is IMemberProperty)) { return null; }
            if (values == null || values.Count <= 0) { return null; }
            Server.ODCS.PropertyDetails pd = ((IMemberProperty)h).propertyDetails;
            if (pd == null) { return null; }

            List<string> resultStrs = new List<string>();
            // ToDictionary throws if two members share a Name. The callers catch that and log it.
            Dictionary<string, string> namesToInvariantCodes = h.getMembers(true, false).ToDictionary(memberPropertyValueMember => memberPropertyValueMember.Name, memberPropertyValueMember => memberPropertyValueMember.Code);
            foreach (string str in values)
            {
                if (str == null) { continue; }
                // The "none" display text maps to a fixed none code instead of being looked up.
                if (str.CompareTo(MemberPropertyHierarchy.strNone) == 0) { resultStrs.Add(Constants.FMSMemberPropertyNoneCode); continue; }
                string invariant;
                if (!namesToInvariantCodes.TryGetValue(str, out invariant))
                {
                    // For property type 4, a value that is not found is passed through unchanged.
                    // For any other type it is dropped, so the result can be shorter than the
                    // input.
                    if (pd.type == 4)
                    {
                        // Note that if we get here,
                        // we didn't find the translation from the formatted value to codes because we don't have the
                        // range this value might fall in enabled, so just trust the master property dimension
                        // has been formatted by Administrator to the expectations of the source dimension
                        resultStrs.Add(str);
                    }
                    continue;
                }
                resultStrs.Add(invariant);
            }

            return resultStrs;
        }

        /// <summary>
        /// Looks for values, such as slicers, coming off of metadata that may require user intervention to select the appropriate replacement
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        public bool handleMissingMemberProperties(Cube cube)
        {
            if (cube == null) { return false; }

            bool foundSomethingToFixForDisplay = false;
            // Every chunk is asked, and none stops early, so all chunks get the chance to fix
            // themselves.
            foreach (QueryChunk qc in chunks)
            {
                if (qc.handleMissingMemberProperties(cube))
                {
                    foundSomethingToFixForDisplay = true;
                }
            }

            // NOTE: Currently, the only reason we handle missing member property slicers is if the user removes
            // all of the hierarchies from the slicer axis.
            if (slicerQueryChunk != null)
            {
                if (slicerQueryChunk.hierarchies == null || slicerQueryChunk.hierarchies.Length == 0)
                {
                    // An empty slicer axis is removed entirely, and that counts as a change.
                    slicerQueryChunk = null;
                    foundSomethingToFixForDisplay = true;
                }
            }

            if (!foundSomethingToFixForDisplay) { return false; }
            // Any change invalidates the cached previous result, so the query is re-run.
            _previousResult = null;
            return true;
        }

        /// <summary>
        /// Convenience method to get a querychunk for a given dimension type id
        /// </summary>
        /// <param name="dimType">dim type ID</param>
        /// <returns>QueryChunk containing hierarchy associated with dimType, or null if not found</returns>
        public QueryChunk getQueryChunkContainingHierarchy(int dimType)
        {
            int hidx = -1;
            return getQueryChunkContainingHierarchy(dimType, out hidx);
        }

        /// <summary>
        /// Convenience method to get a querychunk for a given dimension type id
        /// </summary>
        /// <param name="dimType">dim type ID</param>
        /// <param name="hidx">the index of the found hierarchy in its query chunk</param>
        /// <returns>QueryChunk containing hierarchy associated with dimType, or null if not found</returns>
        public QueryChunk getQueryChunkContainingHierarchy(int dimType, out int hidx)
        {
            // Search order is row, then column, then slicer, and the first match wins. A null row
            // chunk stops the search completely, even if the column axis is set.
            hidx = -1;
            QueryChunk qc = rowQueryChunk;
            if (qc == null) { return null; }
            if (qc.hierarchies != null)
            {
                for (int i = 0; i < qc.hierarchies.Length; i++)
                {
                    if (qc.hierarchies[i].getDimTypeId(this) == dimType) { hidx = i; return qc; }
                }
            }
            qc = columnQueryChunk;
            if (qc == null) { return null; }
            if (qc.hierarchies != null)
            {
                for (int i = 0; i < qc.hierarchies.Length; i++)
                {
                    if (qc.hierarchies[i].getDimTypeId(this) == dimType) { hidx = i; return qc; }
                }
            }
            // The slicer axis is searched only when hasSlicers is true.
            if (hasSlicers)
            {
                qc = slicerQueryChunk;
                if (qc == null) { return null; }
                if (qc.hierarchies != null)
                {
                    for (int i = 0; i < qc.hierarchies.Length; i++)
                    {
                        if (qc.hierarchies[i].getDimTypeId(this) == dimType) { hidx = i; return qc; }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Convenience method to get a querychunk for a given dimension type code
        /// </summary>
        /// <param name="dimTypeCode">dim type code</param>
        /// <returns>QueryChunk containing hierarchy associated with dimType, or null if not found</returns>
        public QueryChunk getQueryChunkContainingHierarchy(string dimTypeCode)
        {
            // Unlike the overload that takes an id, this one walks every chunk, and it does not
            // guard against null hierarchies or null codes.
            foreach (QueryChunk qc in chunks)
            {
                foreach (QueryHierarchy qh in qc.hierarchies)
                {
                    if (qh.dimensionTypeCode.CompareTo(dimTypeCode) == 0)
                    {
                        return qc;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Convenience method to get a querychunk based on a role
        /// </summary>
        /// <param name="axis">axis (i.e., Row, Column, Slicer)</param>
        /// <returns>QueryChunk associated with a role, or null if not found</returns>
        public QueryChunk getQueryChunk(Constants.Axis axis)
        {
            if (axis == Constants.Axis.Row)
            {
                return rowQueryChunk;
            }
            if (axis == Constants.Axis.Column)
            {
                return columnQueryChunk;
            }
            // Asking for the slicer axis returns null when hasSlicers is false, even if a slicer
            // chunk object exists.
            if (axis == Constants.Axis.Slicer && hasSlicers)
            {
                return slicerQueryChunk;
            }
            return null;
        }

        /// <summary>
        /// Convenience method to get a hierarchy
        /// </summary>
        /// <param name="qh"></param>
        /// <returns></returns>
        public Hierarchy getMetadataHierarchy(QueryHierarchy qh)
        {
            if (qh == null) { return null; }
            return qh.getMetaDataHierarchy(cube, this);
        }

        /// <summary>
        /// Convenience method to get a query hierarchy for a given dimension type id
        /// </summary>
        /// <param name="dimType">dim type ID</param>
        /// <returns>QueryHierarchy associated with dimType, or null if not found</returns>
        public QueryHierarchy getQueryHierarchy(int dimType)
        {
            int hidx = -1;
            QueryChunk qc = getQueryChunkContainingHierarchy(dimType, out hidx);
            if (qc == null) { return null; }
            // A bounds check guards against hierarchies changing after the index was found.
            if (qc.hierarchies == null || hidx < 0 || hidx >= qc.hierarchies.Length) { return null; }
            return qc.hierarchies[hidx];
        }

        /// <summary>
        /// Get array of all QueryHierarchies
        /// </summary>
        /// <returns></returns>
        public QueryHierarchy[] getQueryHierarchies()
        {
            System.Collections.ArrayList qhlist = new System.Collections.ArrayList();
            if (this.hasSlicers)
            {
                // The result is ordered slicer first, then row, then column. The row and column
                // chunks must be non-null.
                foreach (QueryHierarchy qh in this.slicerQueryChunk.hierarchies)
                {
                    qhlist.Add(qh);
                }
            }
            foreach (QueryHierarchy qh in this.rowQueryChunk.hierarchies)
            {
                qhlist.Add(qh);
            }
            foreach (QueryHierarchy qh in this.columnQueryChunk.hierarchies)
            {
                qhlist.Add(qh);
            }
            if (qhlist == null || qhlist.Count < 1) { return null; }
            return (QueryHierarchy[])qhlist.ToArray(typeof(QueryHierarchy));
        }

        /// <summary>
        /// Dimension role 18 is treated as frequency and role 1 as account. If a role repeats, the
        /// last occurrence wins, and -1 means not found.
        /// </summary>
        public static void getFreqAndAcctMembers(TupleHM[] crossingTuples, out Member freqMem, out int freqIdx, out AccountMember acctMem, out int acctIdx)
        {
            freqIdx = -1;
            acctIdx = -1;
            freqMem = null;
            acctMem = null;

            int crossingTuplesLen = crossingTuples.Length;
            for (int i = 0; i < crossingTuplesLen; i++)
            {
                TupleHM x = crossingTuples[i];
                if (x.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Frequency) { freqIdx = i; freqMem = x.member; }
                // The member at an account-role position is cast to AccountMember. The cast throws
                // for any other member type.
                if (x.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Account) { acctIdx = i; acctMem = (AccountMember)x.member; }
            }
        }

        public void updateQueryChunks(QueryChunk[] qcs = null, bool ensureTreeAndMap = true)
        {
            QueryChunk[] tqcs = qcs;
            // With no chunks given, all three axes are updated. A null slicer is skipped inside
            // updateQueryChunk.
            if (tqcs == null || tqcs.Length == 0) { tqcs = new QueryChunk[] { rowQueryChunk, columnQueryChunk, slicerQueryChunk }; }
            foreach (QueryChunk qc in tqcs)
            {
                updateQueryChunk(qc, ensureTreeAndMap);
            }
        }

        public void updateQueryChunk(QueryChunk qc, bool ensureTreeAndMap = true)
        {
            if (qc == null) { return; }
            // Chunks not on this query's axes are left untouched.
            if (getPosition(qc) == Constants.Axis.OffTable) { return; }
            // The chunk is reset before rebuilding, so any tree left from before is discarded.
            qc.reset();
            if (ensureTreeAndMap) { qc.ensureTreeAndMap(cube, this); }
        }

        private Constants.Axis getPosition(QueryChunk qc)
        {
            if (qc == rowQueryChunk) { return Constants.Axis.Row; }
            if (qc == columnQueryChunk) { return Constants.Axis.Column; }
            if (hasSlicers && qc == slicerQueryChunk) { return Constants.Axis.Slicer; }
            return Constants.Axis.OffTable;
        }

        /// <summary>
        /// Get a list of balance types for all accounts affected by the transform.  Note that in the all measures axis case, this will
        /// be 1 vice 0.  For any of the 4 other cases, as they specifically refer to a certain account, we assume therefore the list will
        /// only have one entry.
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        public List<TransformAccountInformation> getTransformAccountInformation(SliceTransform transform)
        {
            List<TransformAccountInformation> tais = new List<TransformAccountInformation>();
            if (transform == null) { return tais; }
            // cube is assumed to be set, along with its account hierarchy.
            Hierarchy ah = cube.getAccountHierarchy();
            int accountHierarchyId = ah.dimensionTypeId;

            // Extract the transform parameter that tells us crossings of account
            int accountHierarchyIdx;
            QueryChunk qc = getQueryChunkContainingHierarchy(accountHierarchyId, out accountHierarchyIdx);
            // A qc of null means the account hierarchy is not on any axis.
            bool accountIsOnSlicerAxis = qc != null && qc.slicer;

            // Also track the desired account, crossing on either the measure axis or a 'measure' parameter
            // Also track parameter crossings of the account independently - we handle the measure-axis & parameter
            // accounts slightly differently based on whether or not there's an account ID of one column or row axis
            bool hadDesiredAccountOnDesiredAxis = false;
            int desiredAccountId = 0;
            if (!string.IsNullOrEmpty(transform.measure))
            {
                // The account picked out by the transform's measure crossing becomes the desired
                // account, and it is always marked as supported.
                Crossing c = new Crossing(transform.measure, this);
                var tpl = c.getTuple(accountHierarchyId, this);
                if (tpl != null)
                {
                    TransformAccountInformation.LocationAndRole lar = TransformAccountInformation.LocationAndRole.MeasureOnMeasureAxis;
                    if (accountIsOnSlicerAxis) { lar = TransformAccountInformation.LocationAndRole.MeasureOnSlicerAxis; }
                    AccountMember accountMember = (AccountMember)tpl.member;
                    tais.Add(new TransformAccountInformation(accountMember, lar, true, accountMember.balanceType, accountMember.statisticalBalance));
                    hadDesiredAccountOnDesiredAxis = true;
                    desiredAccountId = accountMember.Id;
                }
            }
            Dictionary<int, bool> parameterCrossedAccountIds = new Dictionary<int, bool>();
            if (transform.parameters != null && transform.parameters.Length > 0)
            {
                for (int i = 0; i < transform.parameters.Length; i++)
                {
                    // Only parameters named "crossing" can pick out an account.
                    if (transform.parameters[i].name != "crossing")
                    {
                        continue;
                    }
                    Crossing c = new Crossing(transform.parameters[i].parameterValue, this);
                    var tpl = c.getTuple(accountHierarchyId, this);
                    if (tpl != null)
                    {
                        TransformAccountInformation.LocationAndRole lar = TransformAccountInformation.LocationAndRole.ParameterOnMeasureAxis;
                        if (accountIsOnSlicerAxis) { lar = TransformAccountInformation.LocationAndRole.ParameterOnSlicerAxis; }
                        AccountMember accountMember = (AccountMember)tpl.member;
                        tais.Add(new TransformAccountInformation(accountMember, lar, true, accountMember.balanceType, accountMember.statisticalBalance));
                        // don't care if we get overlaps because we just want to know sliced status of the account
                        if (!parameterCrossedAccountIds.ContainsKey(accountMember.Id)) { parameterCrossedAccountIds.Add(accountMember.Id, true); }
                    }
                }
            }

            // Determine the various cases that the account hierarchy is sliced according to the query
            bool accountIsOffTableOrDataless = qc == null;
            // The account is on a row or column axis but the measure named no account, so it lies
            // opposite to the measure.
            bool accountIsOnTableOppositeAxisToMeasure = !accountIsOffTableOrDataless && !accountIsOnSlicerAxis && !hadDesiredAccountOnDesiredAxis;

            // Test if neither off table nor dataless and this wasn't the "spcific account on table somewhere", then we have to
            // the account hierarchy is being sliced but not specifically
            if ((!accountIsOnSlicerAxis) && (!accountIsOffTableOrDataless) && (!accountIsOnTableOppositeAxisToMeasure))
            {
                // The account is on the table and the measure named it, so the entries above are
                // the whole answer.
                return tais;
            }

            // Account IS off table or dataless, or is on the table but perpendicular to the desired transform measure, OR
            // Account IS on slicer axis (because of whole axis, but can be because ALL without parameter too)

            // In this case, the sliced single member is usually the right thing to show, so get it.  If there's more
            // than one, we apply special rules discussed further below.
            AccountMember sliceSwampedActMem = null;
            TransformAccountInformation.LocationAndRole sliceSwampedLar = TransformAccountInformation.LocationAndRole.OnOppositeAxis;
            if (accountIsOffTableOrDataless)
            {
                sliceSwampedLar = TransformAccountInformation.LocationAndRole.OffQuery;
            }
            else if (accountIsOnSlicerAxis)
            {
                sliceSwampedLar = TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToNonMeasureNonParameter;
            }

            // Initalize assumptions about if the transform would work
            bool transformSupported = true;
            // Start by assuming the transform is supported. Only the opposite-axis branch can turn
            // this off.
            balanceType overallAccountsBalanceType = balanceType.None;
            bool overallAccountsStatisticalBalance = false;

            // If off table or dataless, or on the slicer axis, find the single account identified by the slice
            if (accountIsOffTableOrDataless || accountIsOnSlicerAxis)
            {

                // Cell (0, 0) is read because sliced and off-table hierarchies are the same for
                // every cell. The first server account found is taken as the slice.
                TupleHM[] thss = getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.ReadComplete);
                for (int i = 0; i < thss.Length; i++)
                {
                    if (thss[i].hierarchy.dimensionTypeRole != Constants.DimTypeRole_Account) { continue; }
                    if (!thss[i].member.isServer()) { continue; }
                    sliceSwampedActMem = (AccountMember)thss[i].member;
                    overallAccountsBalanceType = sliceSwampedActMem.balanceType;
                    overallAccountsStatisticalBalance = sliceSwampedActMem.statisticalBalance;

                    // In dataless or off table case, important to exit at this point
                    if (!accountIsOnSlicerAxis) { break; }
                    // Otherwise, we've got more work to do if we're on the slicer axis if this slice member is the account we want on the measure axis
                    if (sliceSwampedActMem.Id == desiredAccountId) { sliceSwampedLar = TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToMeasure; break; }
                    // Or if we're on the slicer axis and this slice member is a parameter account we have access to, we know it's safe to do the transform with this account.
                    if (!parameterCrossedAccountIds.ContainsKey(sliceSwampedActMem.Id)) { break; }
                    // The sliced account is one of the parameter accounts, so the parameter role
                    // is recorded.
                    sliceSwampedLar = TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToParameter;
                    break;
                }
            }
            // If on the table opposite to the measure, we have to check whether all the accounts match
            else if (accountIsOnTableOppositeAxisToMeasure)
            {
                // accountHierarchyIdx is valid here because qc is non-null on this path.
                Member[] hms = qc.hierarchies[accountHierarchyIdx].getNavigableMembersFlat(cube, this);

                // Then, we filter accounts by any member properties on the account that get sliced
                if (hms != null && hms.Length > 0)
                {
                    List<Member> filteredMembers = filterMembersBySlicedMemberPropertyValues(ah, hms.ToList());
                    if (filteredMembers != null && filteredMembers.Count > 0)
                    {
                        hms = filteredMembers.ToArray();
                    }
                    else
                    {
                        // If filtering leaves nothing, the transform keeps its default of
                        // supported with no balance type.
                        hms = null;
                    }
                }

                // Continue as normal with filtered results
                if (hms != null && hms.Length > 0)
                {
                    // This branch starts as unsupported. It becomes supported only when at least
                    // one server member has a balance type, and stays supported only if all such
                    // types agree. For example, Debit and Debit gives supported Debit, while Debit
                    // and Credit gives unsupported.
                    transformSupported = false;
                    // The result is statistical only if every server member is statistical.
                    overallAccountsStatisticalBalance = true;
                    balanceType overallAccountsBalanceType2 = balanceType.None;
                    for (int i = 0; i < hms.Length; i++)
                    {
                        // For this to matter, has to not be the "whole axis" pseudo-element
                        if (!hms[i].isServer()) { continue; }
                        if (!((AccountMember)hms[i]).statisticalBalance) { overallAccountsStatisticalBalance = false; }
                        balanceType memBalanceType = ((AccountMember)hms[i]).balanceType;
                        if (memBalanceType != balanceType.None)
                        {

                            // If not already set ...
                            if (overallAccountsBalanceType2 == balanceType.None)
                            {
                                overallAccountsBalanceType2 = memBalanceType;
                                // ... assume it's alright, because we're perpendicular on the table, all members of this query
                                // have to have at least one common crossing.  Therefore, if we currently don't have an overall account
                                // balance type, it is safe to just set to the currently checked member's account type.
                                transformSupported = true;
                            }
                            else if (memBalanceType != overallAccountsBalanceType2)
                            {
                                transformSupported = false; break;
                            }
                        }
                    }
                    if (transformSupported)
                    {
                        // We know that all the members had the same balance type, just use it for the outside of this loop, too
                        overallAccountsBalanceType = overallAccountsBalanceType2;
                    }
                }
            }

            // Now we have either a successful slice "swap", or, a failed slice swap, but determination of the degree of failure

            tais.Add(new TransformAccountInformation(sliceSwampedActMem, sliceSwampedLar, transformSupported, overallAccountsBalanceType, overallAccountsStatisticalBalance));
            return tais;
        }

        /// <summary>
        /// Get display values
        /// </summary>
        /// <param name="originalValue"></param>
        /// <param name="isStatisticalBalance"></param>
        /// <param name="isFlipped"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public double getValueForDisplay(double originalValue, bool isStatisticalBalance, bool isFlipped, double scale)
        {
            double value = originalValue;
            // The sign is flipped before scaling. Scaling is skipped when the scale is 1, when it
            // is 0 (to avoid dividing by zero), and for statistical accounts. For example, 5000
            // flipped at scale 1000 shows as -5.
            if (isFlipped) { value = value * -1.0d; }
            if (scale != 1.0d && !isStatisticalBalance && scale != 0.0d) { value = value / scale; }
            return value;
        }

        /// <summary>
        /// Get display values
        /// </summary>
        /// <returns></returns>
        public double getValueForDisplay(double originalValue, balanceType bt, bool isStatisticalBalance, bool flipDebits, bool flipCredits, double scale)
        {
            double value = originalValue;
            // The sign is flipped only when the balance type matches the flag that is switched on.
            // Accounts with balance type None are never flipped.
            if (bt != balanceType.None)
            {
                if (bt == balanceType.Debit && flipDebits) { value = value * -1.0d; }
                else if (bt == balanceType.Credit && flipCredits) { value = value * -1.0d; }
            }
            if (scale != 1.0d && !isStatisticalBalance && scale != 0.0d) { value = value / scale; }
            return value;
        }

        /// <summary>
        /// Get value for writeback
        /// </summary>
        /// <returns></returns>
        public double getValueForWriteback(double originalValue, bool isStatisticalBalance, bool isFlipped, double scale)
        {
            double value = originalValue;
            // This is the inverse of the display conversion: multiply by the scale instead of
            // dividing. For example, -5 flipped at scale 1000 is written back as 5000.
            if (isFlipped) { value = value * -1.0d; }
            if (!isStatisticalBalance && scale != 0.0d) { value = value * scale; }
            return value;
        }

        /// <summary>
        /// Get value for writeback
        /// </summary>
        /// <returns></returns>
        public double getValueForWriteback(double originalValue, balanceType bt, bool isStatisticalBalance, bool flipDebits, bool flipCredits, double scale)
        {
            double value = originalValue;
            if (bt != balanceType.None)
            {
                if (bt == balanceType.Debit && flipDebits) { value = value * -1.0d; }
                else if (bt == balanceType.Credit && flipCredits) { value = value * -1.0d; }
            }
            // This applies the same flip rule as the display overload, then reverses the division
            // by multiplying by the scale.
            if (!isStatisticalBalance && scale != 0.0d) { value = value * scale; }
            return value;
        }

        public string getDebugLocationString(QueryChunk qc)
        {
            if (qc == null) { return String.Empty; }
            if (qc.slicer) { return "slicer"; }
            // Anything that is neither a slicer nor the row chunk is reported as a column,
            // including chunks that are not on the query.
            if (qc != rowQueryChunk) { return "column"; }
            return "row";
        }

        /// <summary>
        /// Create a Query
        /// </summary>
        /// <param name="name"></param>
        /// <param name="spi"></param>
        /// <param name="cpi"></param>
        /// <param name="cube"></param>
        /// <param name="columnQueryHierarchies"></param>
        /// <param name="rowQueryHierarchies"></param>
        /// <param name="slicerQueryHierarchies"></param>
        /// <param name="columnDisplayMembers"></param>
        /// <param name="rowDisplayMembers"></param>
        /// <param name="slicerDisplayMembers"></param>
        /// <returns></returns>
        public static Query create(string name, ServerProviderInterface spi, CubeProviderInterface cpi, Cube cube, List<QueryHierarchy> columnQueryHierarchies, List<QueryHierarchy> rowQueryHierarchies, List<QueryHierarchy> slicerQueryHierarchies, List<Member[][]> columnDisplayMembers, List<Member[][]> rowDisplayMembers, List<Member[][]> slicerDisplayMembers)
        {
            Query query = new Query(name, spi);
            query.cube = cube;
            query.cubeProvider = cpi;

            query.columnQueryChunk = new QueryChunk();
            query.columnQueryChunk.hierarchies = columnQueryHierarchies.ToArray();
            foreach (QueryHierarchy qh in query.columnQueryChunk.hierarchies) { qh.queryChunk = query.columnQueryChunk; }
            query.columnQueryChunk.ensureTreeAndMap(query.cube, query, columnDisplayMembers);
            // Each entry of columnDisplayMembers sets the displayed members for the hierarchy at
            // the same index.
            for (int i = 0; i < columnDisplayMembers.Count; i++) { query.columnQueryChunk.setDisplayedHierarchyMembers(i, columnDisplayMembers[i], query.cube, query); }

            query.rowQueryChunk = new QueryChunk();
            query.rowQueryChunk.hierarchies = rowQueryHierarchies.ToArray();
            foreach (QueryHierarchy qh in query.rowQueryChunk.hierarchies) { qh.queryChunk = query.rowQueryChunk; }
            query.rowQueryChunk.ensureTreeAndMap(query.cube, query, rowDisplayMembers);
            for (int i = 0; i < rowDisplayMembers.Count; i++) { query.rowQueryChunk.setDisplayedHierarchyMembers(i, rowDisplayMembers[i], query.cube, query); }

            if (slicerQueryHierarchies != null && slicerQueryHierarchies.Count > 0)
            {
                query.slicerQueryChunk = new QueryChunk();
                // The slicer flag must be set before the tree is built so the chunk is treated as
                // a slicer.
                query.slicerQueryChunk.slicer = true;
                query.slicerQueryChunk.hierarchies = slicerQueryHierarchies.ToArray();
                foreach (QueryHierarchy qh in query.slicerQueryChunk.hierarchies) { qh.queryChunk = query.slicerQueryChunk; }
                query.slicerQueryChunk.ensureTreeAndMap(query.cube, query, slicerDisplayMembers);
                for (int i = 0; i < slicerDisplayMembers.Count; i++)
                {
                    Member[][] oneM = new Member[1][];
                    Member[][] displayMembers = slicerDisplayMembers[i];
                    // A slicer shows only one member per hierarchy, so only the first member of
                    // the first tuple is used.
                    oneM[0] = new Member[] { displayMembers[0][0] };
                    query.slicerQueryChunk.setDisplayedHierarchyMembers(i, oneM, query.cube, query);
                }
            }

            return query;
        }

        public Version<QueryMetadataVersion> getMetadataVersion(bool initialDirty = true)
        {
            return new QueryMetadataVersion(this).version(initialDirty);
        }

        /// <summary>
        /// Debug memory consumption
        /// </summary>
        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info)
        {
            // Must do in order because cellmetadatacache has many entities that reference the query cache
            if (previousResult != null) { previousResult.debugMemorySize(dbgMsgLvl); }
            if (cellMetadataCache != null) { cellMetadataCache.debugMemorySize(dbgMsgLvl); }
            if (queryCache != null) { queryCache.debugMemorySize(dbgMsgLvl); }
        }

        public class LocalSDABundle
        {
            public Cube cube;
            public Query query;
            public Hashtable htSDAs = new Hashtable();
            public bool prunedAtLeastOnce;

            public LocalSDABundle()
            {
                prunedAtLeastOnce = false;
            }
        }

        public class TransformAccountInformation
        {
            public AccountMember member { get; private set; }
            public LocationAndRole locationAndRole { get; private set; }
            public bool hasAllCreditsOrAllDebits { get; private set; }
            public balanceType balanceType { get; private set; }
            public bool statisticalBalance { get; private set; }

            public TransformAccountInformation(AccountMember member, LocationAndRole locationAndRole, bool hasAllCreditsOrAllDebits, balanceType balanceType, bool statisticalBalance)
            {
                this.member = member;
                this.locationAndRole = locationAndRole;
                this.hasAllCreditsOrAllDebits = hasAllCreditsOrAllDebits;
                this.balanceType = balanceType;
                this.statisticalBalance = statisticalBalance;
            }
            public enum LocationAndRole
            {
                // If everywhere and everything is ok (we still have a member in this case...)
                MeasureOnMeasureAxis, MeasureOnSlicerAxis, ParameterOnMeasureAxis, ParameterOnSlicerAxis,
                // If we're off query, of we're on query but sliced, possibly having a specific value for the member in the slice, or possibly not having a specific value for the member in the slice

                // Note that, this really has a missing member, if this happens
                OffQuery,
                // You need to change the slice to a measure in this case
                OnSlicerAxisSlicedToNonMeasureNonParameter, OnSlicerAxisSlicedToMeasure, OnSlicerAxisSlicedToParameter,

                // Note that in this case, one or more members are missing...
                OnOppositeAxis
            }
        }

        public class QueryMetadataVersion : IVersion
        {
            public Query query;
            [XmlIgnore]
            public int currentVersion { get { return getCurrentVersion(); } }

            public QueryMetadataVersion(Query query)
            {
                this.query = query;
            }

            private int getCurrentVersion()
            {
                bool changedAnyQueryChunkOnQuery = false;
                // All three chunks are always checked. The checks are not short-circuited, so
                // every version is updated.
                if (updateQueryChunkVersion(query._rowQueryChunkVersion, query._rowQueryChunk)) { changedAnyQueryChunkOnQuery = true; }
                if (updateQueryChunkVersion(query._columnQueryChunkVersion, query._columnQueryChunk)) { changedAnyQueryChunkOnQuery = true; }
                if (updateQueryChunkVersion(query._slicerQueryChunkVersion, query._slicerQueryChunk)) { changedAnyQueryChunkOnQuery = true; }
                if (changedAnyQueryChunkOnQuery)
                {
                    // Any change to a chunk bumps the query's metadata version.
                    query.newMetadataVersion();
                }
                return query._metadataVersion;
            }

            private bool updateQueryChunkVersion(Version<QueryChunk> queryChunkVersion, QueryChunk queryChunk)
            {
                if (queryChunkVersion == null && queryChunk == null)
                {
                    return false;
                }
                if ((queryChunkVersion == null) != (queryChunk == null))
                {
                    Global.DebugMessage("One but not the other of a QueryChunk and its Version was null.  This should not happen!", Global.DebugMessageLevel.Info);
                    // A mismatch is treated as a change, which forces a new version instead of
                    // failing.
                    return true;
                }
                if (queryChunkVersion.obj != queryChunk)
                {
                    Global.DebugMessage("Query's stored Version of QueryChunk does not match Query's QueryChunk.  This should not happen!", Global.DebugMessageLevel.Info);
                    return true;
                }
                // This returns whether the chunk's own version moved.
                return queryChunkVersion.update();
            }
        }

        private enum HierarchyLocation { Row, Column, Other };

        public enum balanceType { Debit, Credit, None }

    }

}
