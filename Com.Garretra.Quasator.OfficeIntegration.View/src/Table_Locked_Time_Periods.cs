using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Linq;
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table
    {
        /// <summary>
        /// Returns an array of the flexible locked time periods
        /// </summary>
        /// <param name="analysisMember">The analysis version member</param>
        /// <param name="timeMembers">A list of the time periods</param>
        /// <returns>Locked time periods</returns>
        public Member[] getLockedTimePeriods(Member analysisMember, Member[] timeMembers)
        {
            // The slice descriptor is edited in place below, so it is assumed to be a working copy
            // for this query only.
            SliceDescriptor sliceDescriptor = getSliceDescriptor();
            Cube cube = getQuery().cube;
            int timeHierarchy = cube.getTimeHierarchy().dimensionTypeId;
            int analysisHierarchy = cube.getAnalysisHierarchy().dimensionTypeId;
            int[] removedDimensionIdsFromRowsAndColumns = new int[] { timeHierarchy, analysisHierarchy };
            // Time and analysis are dropped from defaults and slicers because they are about to
            // become the explicit rows and columns axes; a hierarchy must not appear on two axes.
            purgeDimensionTypeIdFromAxis(sliceDescriptor.readDefaults, removedDimensionIdsFromRowsAndColumns);
            purgeDimensionTypeIdFromAxis(sliceDescriptor.writeDefaults, removedDimensionIdsFromRowsAndColumns);
            purgeDimensionTypeIdFromAxis(sliceDescriptor.slicers, removedDimensionIdsFromRowsAndColumns);
            List<int> serverSidedNavigableHierarchies = new List<int>();
            // Every non-filter hierarchy other than time and analysis is moved off rows and
            // columns, leaving time × version as the only grid.
            foreach (Hierarchy hierarchy in cube.hierarchies)
            {
                if (hierarchy.isFilter() || 
                    hierarchy.dimensionTypeId == timeHierarchy || 
                    hierarchy.dimensionTypeId == analysisHierarchy)
                    continue;

                serverSidedNavigableHierarchies.Add(hierarchy.dimensionTypeId);
            }

            int[] removedHierarchies;
            string[] removedMembers;
            purgeDimensionTypeIdFromAxis(sliceDescriptor.rows, serverSidedNavigableHierarchies.ToArray(),out removedHierarchies,out removedMembers);
            // Hierarchies removed from rows keep their removed members as one-member slicers, so
            // the protection query still scopes to them instead of widening to the whole
            // hierarchy.
            sliceDescriptor.slicers = addDimensionTypeIdsToOneMemberAxis(sliceDescriptor.slicers, removedHierarchies, removedMembers);
            purgeDimensionTypeIdFromAxis(sliceDescriptor.columns, serverSidedNavigableHierarchies.ToArray(), out removedHierarchies, out removedMembers);
            sliceDescriptor.slicers = addDimensionTypeIdsToOneMemberAxis(sliceDescriptor.slicers, removedHierarchies, removedMembers);
            AxisDescriptor timeAxisDescriptor = new AxisDescriptor();
            timeAxisDescriptor.dimTypeIds = new int[] { timeHierarchy };
            // The argument to compress differs between the two axes (1 for time, 0 for version);
            // keep each as it is when changing the axes.
            timeAxisDescriptor.compressedMemberIds = new string[] { timeMembers.Select(member => member.Id).ToArray().compress(1) };
            sliceDescriptor.rows = timeAxisDescriptor;
            AxisDescriptor versionAxisDescriptor = new AxisDescriptor();
            versionAxisDescriptor.dimTypeIds = new int[] { analysisHierarchy };
            versionAxisDescriptor.compressedMemberIds = new string[] { new int[] { analysisMember.Id }.compress(0) };
            sliceDescriptor.columns = versionAxisDescriptor;
            DataProtectionInfo protectionInformation = getProtectionInformation(Constants.CELL_PROTECTION_PERIOD_LOCK);
            // The slice now has the time members on rows and the single version member on columns,
            // so column 0 of the map holds one protection value per requested time member, in the
            // order of timeMembers.
            ProtectionMap protectionMap = getProtectionMap(sliceDescriptor, protectionInformation, cacheRatherThanSetBitsInMap: false);
            // Returns an empty array when no period carries the period-lock flag; the result keeps
            // the order of timeMembers.
            List<Member> lockedTimeMembers = new List<Member>(timeMembers.Length);
            int[] protectedResults = protectionMap.getColumn(0);
            // Index i of the protection column lines up with timeMembers[i] only because the rows
            // axis was built from timeMembers in that order.
            for (int i = 0; i < protectedResults.Length; i++)
            {
                if (CommonUtils.optionSet(protectedResults[i], Constants.CELL_PROTECTION_PERIOD_LOCK))
                    lockedTimeMembers.Add(timeMembers[i]);
            }

            return lockedTimeMembers.ToArray();
        }

        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Dev)
        {
            // the query and the protection map were always the focus, they're the biggest and most important objects stored
            getQuery().debugMemorySize(dbgMsgLvl);
            // This assumes the protection map was already loaded; a null map would throw here.
            _protectionMap.debugMemorySize(dbgMsgLvl);
        }

        /// <summary>
        /// Gets writeback and visibility rule versions for this table
        /// Do not include scenario version as that is already part of the query
        /// </summary>
        /// <returns>list of 2 IVersion objects, potentially null elements</returns>
        public List<IVersion> getVersionDependenciesForQuerySlice()
        {
            // Always two entries, writeback first then visibility rules; either may be null when
            // the book has no version for this cube.
            List<IVersion> versions = new List<IVersion>();
            int cubeID = getCube().Id;
            versions.Add(book.writebackVersionsByCubeId.get(cubeID));
            versions.Add(book.visibilityRuleVersionsByCubeId.get(cubeID));
            return versions;
        }



        /// <summary>
        /// This method tests the relationship determination methods using a random graph. We need to run the test multiple
        /// times to ensure that all the possible cases gets covered.
        /// </summary>
        public static void graphConnectionUnitTest()
        {
            // Debug routine that prints a random graph and its connection matrix; it returns
            // nothing and checks nothing, so its output has to be read by eye.
            var graph = new List<HashSet<int>>();

            // create a random graph as follows:
            // randomly select a maxMemberinEdage between 1 and half the number vertices
            //   randomly create an edge containing 2-4 vertices with the "degree" between 1-maxMemberinEdage
            //      randomly select a number vertices between 2-4 but make sure they don't repeat in the edge
            //      
            // If 4 is possible, the function will detect both direct and indirect connections, otherwise
            // it will be either 2 or 3
            var numVertices = 8;
            Random rnd = new Random();

            // select the number of edges
            var maxEdgeLength = rnd.Next(numVertices / 2) + 1;
            for (var bb = 0; bb < maxEdgeLength; bb++)
            {
                var edge = new HashSet<int>();

                // select the degree of this edge
                // the minimum allowed with the function is 2 which means only 2 members
                var degree = rnd.Next(2, 4);

                for (int pp = 0; pp < degree; pp++)
                {
                    // Vertices are numbered 1..numVertices so they match the printed header and
                    // row labels.
                    var selected = rnd.Next(numVertices) + 1;
                    while (edge.Contains(selected))
                        selected = rnd.Next(numVertices) + 1;

                    edge.Add(selected);
                }

                graph.Add(edge);
            }


            Global.DebugMessage("Graph:", Global.DebugMessageLevel.Dev);
            foreach (var graphEntry in graph)
            {
                var msg = "{ ";
                foreach (var vertex in graphEntry)
                    msg += vertex + ", ";

                // remove last 2 chars
                msg = msg.Substring(0, msg.Length - 2);
                msg += " }";
                Global.DebugMessage(msg, Global.DebugMessageLevel.Dev);
            }


            Global.DebugMessage("Connections:", Global.DebugMessageLevel.Dev);

            // print header
            var header = " ";
            // The header assumes single-digit vertex numbers so each column is one character wide;
            // raising numVertices above 9 misaligns it.
            for (var c = 1; c <= numVertices; c++)
                header += c;
            Global.DebugMessage(header, Global.DebugMessageLevel.Dev);

            // print rows
            for (int startRow = 1; startRow <= numVertices; startRow++)
            {
                var msg = $"{startRow}";
                for (int endRow2 = 1; endRow2 <= numVertices; endRow2++)
                {
                    var ret = getGraphConnection(graph, startRow, endRow2);
                    
                    switch (ret)
                    {
                        case GraphConnection.ConnectedAdjacent:
                            msg += "D";
                            break;
                        case GraphConnection.ConnectedNotAdjacent:
                            msg += "I";
                            break;
                        case GraphConnection.Identity:
                            msg += "-";
                            break;
                        case GraphConnection.NotConnected:
                            msg += " ";
                            break;
                    }
                }
                Global.DebugMessage(msg, Global.DebugMessageLevel.Dev);
            }
        }

        /// <summary>
        /// Breadth-first search over a hypergraph: each HashSet is one edge that links every vertex
        /// it holds. Identity when start equals end, ConnectedAdjacent when end shares an edge with
        /// start itself, ConnectedNotAdjacent when end is only reached through other vertices,
        /// NotConnected otherwise. Example: edges {1,2} and {2,3} give 1→2 adjacent and 1→3 not
        /// adjacent.
        /// </summary>
        private static GraphConnection getGraphConnection<T>(List<HashSet<T>> graph, T start, T end)
            where T : IComparable<T>
        {
            // testing graph relationship with itself
            if (start.Equals(end)) return GraphConnection.Identity;

            // set up structures for the graph search
            Queue<T> que = new Queue<T>();
            que.Enqueue(start);
            HashSet<T> done = new HashSet<T>(); // stores all vertices that are already visited to avoid cyclic recursions
            while (que.Count > 0)
            {
                T current = que.Dequeue();

                // node has already been evaluated, we can avoid revisiting the edges multiple times
                done.Add(current);

                foreach (var edge in graph)
                {
                    // check all edges containing the current node
                    if (edge.Contains(current))
                    {
                        foreach (var adjName in edge)
                        {
                            // Because the search is breadth first, end is seen from start's own
                            // edges before any other vertex is dequeued, so an adjacent pair is
                            // never reported as indirect.
                            if (adjName.Equals(end))
                                return (current.Equals(start)) ? GraphConnection.ConnectedAdjacent : GraphConnection.ConnectedNotAdjacent;
                            else
                            {
                                // if this adjacent member hasn't been visited and isn't in the queque, add it to the que
                                if (!done.Contains(adjName) && !que.Contains(adjName))
                                    que.Enqueue(adjName);
                            }                              
                        }
                    }
                }
            }

            // not connected
            return GraphConnection.NotConnected;
        }

        /// <summary>
        /// Gets all visibility rules relevant to filter behavior, relevance is defined as:
        /// 1) All hierarchies in rule are filters or may be promoted to slicers (including time and analysis hierarchies despite those being unconventional slicers)
        /// 2) At least one filter in the rule is a slicer on the current table
        /// </summary>
        /// <returns>A list of rules, each rule contains a HashSet of hierarchies, if the return is null, it means no relevant rules were found</returns>
        private List<HashSet<int>> getSystemFilterBehaviorRelevantRules()
        {
            // Returns null, not an empty list, when there are no rules, no query or no cube;
            // callers test with isNullOrEmpty.
            var rawRules = _visibilityRuleDimTypeIdSets;
            if (rawRules.isNullOrEmpty()) return null;
            var q = getQuery();
            if (q == null) return null;
            var c = q.cube;
            if (c == null) return null;

            // avoid repetitive dictionary searches by caching the lookups
            var dimCache = new Dictionary<string, int>();
            var chunkCache = new Dictionary<int, QueryChunk>();

            var ret = new List<HashSet<int>>(rawRules.Count);

            foreach (var rule in rawRules)
            {
                HashSet<int> ruleParticipants = new HashSet<int>();
                // 3 steps to determine if a rule is relevant:
                // 1) assume it's relevant until proven otherwise
                // 2) determine if each dimenison type id in the rule can be a slicer on current query
                // 3) determine if at least one dimension type id is an actual slicer (only then is
                //    current table behavior affected by the rule)
                var eligible = true;
                var hasSlicer = false;

                foreach (var ruleDim in rule.Keys)
                {
                    int ruleDimId;
                    if (!dimCache.TryGetValue(ruleDim, out ruleDimId))
                    {
                        // This assumes every dimension named in a rule exists in the cube; a
                        // missing one would throw here.
                        ruleDimId = c.getHierarchyByDimensionType(ruleDim).dimensionTypeId;
                        dimCache.Add(ruleDim, ruleDimId);
                    }

                    QueryChunk chunk;
                    if (!chunkCache.TryGetValue(ruleDimId, out chunk))
                    {
                        // A null chunk means the hierarchy is not on the query at all; such a
                        // dimension stays eligible, as it may still be promoted to a slicer.
                        chunk = q.getQueryChunkContainingHierarchy(ruleDimId);
                        chunkCache.Add(ruleDimId, chunk);
                    }

                    // One rule dimension on rows or columns makes the whole rule irrelevant to
                    // filter behaviour.
                    if (chunk != null && !chunk.slicer)
                    {
                        eligible = false;
                        break;
                    }

                    if (chunk != null && chunk.slicer)
                        hasSlicer = true;

                    // Participants are only added when the rule is kept, because of the break
                    // above.
                    ruleParticipants.Add(ruleDimId);
                }

                if (eligible && hasSlicer)
                {
                    ret.Add(ruleParticipants);
                }
            }

            return ret;
        }



        private bool isRulesParticipant(int dimensionTypeId, List<HashSet<int>> rules)
        {
            if (rules.isNullOrEmpty()) return false;

            foreach (var rule in rules)
            {
                if (rule.Contains(dimensionTypeId))
                    return true;
            }
            return false;
        }



        private SlicerStateBasedOnVisibilityRules.Relationship getVisibilityRulesRelationship(int dimensionTypeId1, int dimensionTypeId2, List<HashSet<int>> rules)
        {
            if (rules.isNullOrEmpty()) return SlicerStateBasedOnVisibilityRules.Relationship.None;

            // Each relevant rule acts as one hyperedge, so two dimensions in the same rule are
            // direct and dimensions linked only through a shared third dimension are indirect.
            var graphConnection = getGraphConnection(rules, dimensionTypeId1, dimensionTypeId2);
            // Identity is mapped to Direct, so a dimension compared with itself counts as directly
            // related.
            if (graphConnection == GraphConnection.Identity || graphConnection == GraphConnection.ConnectedAdjacent)
                return SlicerStateBasedOnVisibilityRules.Relationship.Direct;
            else if (graphConnection == GraphConnection.ConnectedNotAdjacent)
                return SlicerStateBasedOnVisibilityRules.Relationship.Indirect;
            else
                return SlicerStateBasedOnVisibilityRules.Relationship.Unrelated;
        }



        /// <summary>
        /// Fixed means the member is already settled and constrains the evaluated slicer; Floating
        /// means it may still change with it. The order of checks matters: off-table and target or
        /// listener dimensions are fixed before slicer position is considered.
        /// </summary>
        private SlicerStateBasedOnVisibilityRules.MemberScope getVisibilityRulesMemberScope(int hierarchyIndex, int dimensionTypeIdToEvaluate, HashSet<int> offTableServerDimensionTypeIds, bool targetHierarchyOrSharedSlicerListener)
        {
            // member scope is fixed for a dimension with an off table slice
            if (!offTableServerDimensionTypeIds.isNullOrEmpty() && offTableServerDimensionTypeIds.Contains(dimensionTypeIdToEvaluate))
                return SlicerStateBasedOnVisibilityRules.MemberScope.Fixed;

            if (isTargetHierarchyOrSharedSlicerListener(dimensionTypeIdToEvaluate))
                return SlicerStateBasedOnVisibilityRules.MemberScope.Fixed;

            if (targetHierarchyOrSharedSlicerListener)
            {
                // fixed members with off table slice would have been caught by earlier checks
                // since this is the off-table slicer, all remaining navigable members are floating
                return SlicerStateBasedOnVisibilityRules.MemberScope.Floating;
            }

            var q = getQuery();
            if (q == null) return SlicerStateBasedOnVisibilityRules.MemberScope.None;
            var c = q.cube;
            if (c == null) return SlicerStateBasedOnVisibilityRules.MemberScope.None;

            // A result of -1 means the dimension is not a slicer, and it then gets scope None and
            // is left out of the result.
            var offTableSlicerIndex = q.slicerQueryChunk.getHierarchyIndex(dimensionTypeIdToEvaluate, c, q);
            // this means this dimension doesn't have slice
            if (offTableSlicerIndex == -1)
                return SlicerStateBasedOnVisibilityRules.MemberScope.None;

            // Slicers earlier in the slicer chunk than the evaluated one count as fixed; slicers
            // at or after its position float.
            if (offTableSlicerIndex < hierarchyIndex)
                return SlicerStateBasedOnVisibilityRules.MemberScope.Fixed;

            return SlicerStateBasedOnVisibilityRules.MemberScope.Floating;
        }



        /// <summary>
        /// Maps each other rule dimension to its scope and relationship with the given slicer.
        /// Returns null when the dimension is not a slicer or is not in any relevant rule.
        /// </summary>
        private Dictionary<int, SlicerStateBasedOnVisibilityRules> getSlicerStatusVisibilityRulesStates(int dimensionTypeId)
        {
            var q = getQuery();
            if (q == null) return null;
            var c = q.cube;
            if (c == null) return null;
            if (!q.hasSlicers) return null;

            // the dimension must be a slicer
            var sliceIndex = q.slicerQueryChunk.getHierarchyIndex(dimensionTypeId, c, q);
            if (sliceIndex == -1) return null;

            // need to see if it is the designated slicer for a shared shortcut pair
            var sharedSliceListener = isTargetHierarchyOrSharedSlicerListener(dimensionTypeId);

            var rules = getSystemFilterBehaviorRelevantRules();
            if (rules.isNullOrEmpty()) return null;

            // the dimension must be in any of the the filter behavior relevant rule
            if (!isRulesParticipant(dimensionTypeId, rules)) return null;

            HashSet<int> ruleDimTypeIds = new HashSet<int>();
            foreach (var rule in rules)
            {
                ruleDimTypeIds.UnionWith(rule);
            }

            // we must intentionally remove the member that we are evaluating since we can't compare a dim to itself
            ruleDimTypeIds.Remove(dimensionTypeId);

            HashSet<int> availableOffTableSlices = new HashSet<int>();
            var availableHierarchies = q.getAvailableHierarchies(false);
            if (!availableHierarchies.isNullOrEmpty())
            {
                availableOffTableSlices = new HashSet<int>(availableHierarchies.Select(h => h.dimensionTypeId));
                availableOffTableSlices.IntersectWith(ruleDimTypeIds);
            }

            // next step is to determine the state and need to evaluate each filter dimension separately to find out

            var ret = new Dictionary<int, SlicerStateBasedOnVisibilityRules>();
            foreach (var ruleDimTypeId in ruleDimTypeIds)
            {
                var scope = getVisibilityRulesMemberScope(sliceIndex, ruleDimTypeId, availableOffTableSlices, sharedSliceListener);
                var relationship = getVisibilityRulesRelationship(dimensionTypeId, ruleDimTypeId, rules);
                // Dimensions with scope None are dropped; the relationship never returns None here
                // because the rules were already checked for being non-empty.
                if (scope != SlicerStateBasedOnVisibilityRules.MemberScope.None && relationship != SlicerStateBasedOnVisibilityRules.Relationship.None)
                    ret.Add(ruleDimTypeId, new SlicerStateBasedOnVisibilityRules(scope, relationship));
            }

            return ret;
        }



        private int[] getSlicerOffTableDimensionTypesMatchingState(int dimensionTypeId, SlicerStateBasedOnVisibilityRules.MemberScope memberScope = SlicerStateBasedOnVisibilityRules.MemberScope.Any, SlicerStateBasedOnVisibilityRules.Relationship relationship = SlicerStateBasedOnVisibilityRules.Relationship.Any)
        {
            var offTableSlicerStates = getSlicerStatusVisibilityRulesStates(dimensionTypeId);
            if (offTableSlicerStates == null)
                return null;
            // MemberScope and Relationship are matched as bit flags, so a caller can pass a
            // combination such as Direct | Indirect, and Any matches every value.
            return offTableSlicerStates.Where(kvp => (kvp.Value.memberScope & memberScope) != 0 && (kvp.Value.relationship & relationship) != 0).Select(kvp => kvp.Key).ToArray();
        }



        private bool isTargetHierarchyOrSharedSlicerListener(int dimensionTypeId)
        {
            var q = getQuery();
            if (q == null || q.cube == null)
                return false;
            var h = q.cube.getHierarchyByDimensionType(dimensionTypeId);
            if (h == null)
                return false;
            return isSharedSlicerListener(h) || h.isTargetHierarchy();
        }



        /// <summary>
        /// Asks the server which members of the floating, rule-related slicers stay valid after
        /// slicedHierarchy is set to slicedMember. Only slicers whose member has to change are
        /// returned; null means nothing to change or no answer.
        /// </summary>
        public Dictionary<Hierarchy, Member> getValidSlicerStateOnSlicerChange(Hierarchy slicedHierarchy, Member slicedMember)
        {
            if (slicedHierarchy == null || slicedMember == null)
                return null;

            int dimensionTypeId = slicedHierarchy.dimensionTypeId;

            var q = getQuery();
            if (q == null)
                return null;
            int index;
            var c = q.getQueryChunkContainingHierarchy(dimensionTypeId, out index);
            if (c == null || !c.slicer)
                return null;

            // we do not need to determine whether this floats or not because we'll be limiting the floated
            // nav'bl members to just those that utilize immediate scope rules in the first place
            var offTableFloatingDimTypes = getSlicerOffTableDimensionTypesMatchingState(dimensionTypeId, SlicerStateBasedOnVisibilityRules.MemberScope.Floating, SlicerStateBasedOnVisibilityRules.Relationship.Direct | SlicerStateBasedOnVisibilityRules.Relationship.Indirect);
            if (offTableFloatingDimTypes.isNullOrEmpty())
                return null;

            int filterCount = offTableFloatingDimTypes.Length;
            // One extra slot holds the changed slicer itself, added last with only its new member.
            var navigableFilters = new SingleDimAxis[filterCount + 1];

            for (int ii = 0; ii < filterCount; ii++)
            {
                var offTableFloatingDimTypeId = offTableFloatingDimTypes[ii];
                var offTableSlicerQueryHierarchy = q.getQueryHierarchy(offTableFloatingDimTypeId);
                var offTableSlicerMetaDataHierarchy = offTableSlicerQueryHierarchy.getMetaDataHierarchy(q.cube, q);
                var offTableSlicerAxis = new SingleDimAxis();
                offTableSlicerAxis.dimensionID = offTableSlicerMetaDataHierarchy.dimensionDTO.ID;
                offTableSlicerAxis.hierarchyID = offTableSlicerMetaDataHierarchy.Id;
                offTableSlicerAxis.setMemberIDs(
                    offTableSlicerQueryHierarchy.getNavigableMembersFlat(q.cube, q).Select(mNavigable => mNavigable.Id).ToArray(), true);
                navigableFilters[ii] = offTableSlicerAxis;
            }

            var slicerAxis = new SingleDimAxis();
            slicerAxis.dimensionID = slicedHierarchy.dimensionDTO.ID;
            slicerAxis.hierarchyID = slicedHierarchy.Id;
            slicerAxis.setMemberIDs(new int[] {slicedMember.Id}, true);
            navigableFilters[filterCount] = slicerAxis;

            var dpq = getProtectionInformation(-1).convertToODCSDPQ();
            var serverReq = new getValidSliceRequest();
            serverReq.dataProtectionQuery = dpq;
            serverReq.sliceDescriptor = getSliceDescriptor();
            serverReq.navigableSlicerList = navigableFilters;
            var serverRet = book.serverProvider.getODCS().getValidSlice(serverReq).response;

            // the service does not impose a standard for the order in which the "empty slice" options are returned, so
            // we have to have a fallback plan if the call fails since the sliceDescriptor is invalid
            if (serverRet == null || serverRet.slicers == null || serverRet.slicers.dimTypeIds == null || serverRet.slicers.dimTypeIds.Length == 0)
            {
                var empty = getSliceDescriptor();
                empty.rows = new AxisDescriptor();
                empty.rows.compressedMemberIds = new string[0];
                empty.rows.dimTypeIds = new int[0];
                empty.columns = new AxisDescriptor();
                empty.columns.compressedMemberIds = new string[0];
                empty.columns.dimTypeIds = new int[0];
                serverReq.dataProtectionQuery = dpq;
                serverReq.sliceDescriptor = empty;
                serverReq.navigableSlicerList = navigableFilters;
                serverRet = book.serverProvider.getODCS().getValidSlice(serverReq).response;
            }
            if (serverRet == null || serverRet.slicers == null)
                return null;
            // Dimension ids and member ids are parallel arrays; a length mismatch makes the whole
            // answer unusable.
            if (serverRet.slicers.dimTypeIds.isNullOrEmpty() || serverRet.slicers.compressedMemberIds.isNullOrEmpty() || serverRet.slicers.dimTypeIds.Length != serverRet.slicers.compressedMemberIds.Length)
                return null;

            Dictionary<Hierarchy, Member> values = new Dictionary<Hierarchy, Member>();
            for (int jj = 0; jj < serverRet.slicers.dimTypeIds.Length; jj++)
            {
                if (serverRet.slicers.compressedMemberIds[jj] != null)
                {
                    var slicerDimTypeId = serverRet.slicers.dimTypeIds[jj];
                    // The server may return slicers that were not asked to float; they are ignored
                    // so fixed slicers are never changed.
                    if (!offTableFloatingDimTypes.Contains(slicerDimTypeId))
                        continue;

                    var uncompressedMemberIds = serverRet.slicers.compressedMemberIds[jj].uncompress<int>();

                    // this should always be 1
                    if (uncompressedMemberIds.isNullOrEmpty())
                        continue;

                    var memberId = uncompressedMemberIds[0];

                    var slicedMemberInOtherHierarchy = q.getSlicedMember(slicerDimTypeId);
                    // A slicer that already shows the returned member is skipped, so the result
                    // holds only real changes.
                    if (slicedMemberInOtherHierarchy != null && memberId ==slicedMemberInOtherHierarchy.Id)
                        continue;

                    var queryHierarchyOtherHierarchy = q.getQueryHierarchy(slicerDimTypeId);
                    if (queryHierarchyOtherHierarchy == null)
                        continue;
                    var metaDataHierarchyOtherHierarchy = queryHierarchyOtherHierarchy.getMetaDataHierarchy(q.cube, q);
                    if (metaDataHierarchyOtherHierarchy == null)
                        continue;
                    var memberOtherHierarchy = metaDataHierarchyOtherHierarchy.getMember(memberId);
                    if (memberOtherHierarchy == null)
                        continue;

                    // Add would throw if the server returned the same dimension twice.
                    values.Add(metaDataHierarchyOtherHierarchy, memberOtherHierarchy);
                }
            }  
            return values;
        }



        /// <summary>
        /// Gets the navigable members of the given slicer that should be hidden based on the visibility rules
        /// of directly related off-table slicers with fixed members
        /// </summary>
        /// <returns>list of members which should be hidden</returns>
        public Member[] getHiddenSlicerMembersBasedOnVisibilityRules(int dimensionTypeId)
        {
            var q = getQuery();
            if (q == null || q.cube == null)
                return null;

            int index;
            var c = q.getQueryChunkContainingHierarchy(dimensionTypeId, out index);
            if (c == null || !c.slicer)
                return null;

            // Target hierarchies and shared slicer listeners are never masked.
            if (isTargetHierarchyOrSharedSlicerListener(dimensionTypeId))
                return null;

            // this method only wants to return those hierarchies which are 1) directly related 2) slicers which have a fixed member contained in the member mask
            var visMaskHiddenSlicersWithTableReliantRules = getSlicerOffTableDimensionTypesMatchingState(dimensionTypeId, SlicerStateBasedOnVisibilityRules.MemberScope.Fixed, SlicerStateBasedOnVisibilityRules.Relationship.Direct);
            if (visMaskHiddenSlicersWithTableReliantRules.isNullOrEmpty())
                return null;

            var slicerOffTableFixedMembers = new List<Member>(visMaskHiddenSlicersWithTableReliantRules.Length);
            foreach (var offTableDimTypeId in visMaskHiddenSlicersWithTableReliantRules)
            {
                Member m = q.getSlicedMember(offTableDimTypeId);

                // the slicer is a fixed member, so we can't walk the axis looking for the slicer off table member
                // if the slicer doesn't have that hierarchy on the table, we'll get a null and fall back to the read
                // default instead 
                if (m == null)
                    m = q.getReadDefaultMember(offTableDimTypeId);
                // The list stays parallel to visMaskHiddenSlicersWithTableReliantRules, so the
                // entry is kept even if the read default is null.
                slicerOffTableFixedMembers.Add(m);
            }

            var h = c.hierarchies[index];
            if (h == null) return null;

            var navigableForHierarchy = h.getNavigableMembersFlat(q.cube, q);
            if (navigableForHierarchy.isNullOrEmpty()) return null;

            var filteredMembers = getMembersContainingBitmask(Constants.CELL_VISIBILITY_ALL, dimensionTypeId, navigableForHierarchy, visMaskHiddenSlicersWithTableReliantRules, slicerOffTableFixedMembers.ToArray(), true);

            // nothing to hide
            if (filteredMembers.isNullOrEmpty())
                return null;

            // hide everything = don't hide anything since there would be no way to recover after doing so
            if (navigableForHierarchy.Length == filteredMembers.Length)
                return null;

            return filteredMembers;
        }
    }
}
