/*
 * Lets a comment thread from another table show on this table's cells when its crossing can be
 * mapped onto this table's query, and builds the header, slicer and empty chunks from which the
 * table's layout is made. contributingCommentVerifyandAdd matches the comment's tuples against the
 * slicer, row and column hierarchies. It moves each unrendered member up to a displayed ancestor
 * that the hierarchy's member rules allow, and only then records the comment ID in the table's
 * comment dictionaries and calls setBit on the data chunk's attribute map.
 * fillContribCommentsAssocArrays fills caller-supplied parallel arrays, walking hierarchies in
 * slicer, row, column order. The row and column header builders copy only the rows and columns
 * flagged in a filter array, and chunkShouldBeProcessed decides which chunk types are rebuilt
 * during a writeback refresh.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using SingleDimAxis = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Returns true and sets renderedCrossing only when all checks below pass; otherwise
        /// returns false with renderedCrossing null. Every false return comes before the table's
        /// comment dictionaries and attribute bits are touched, so a rejected comment leaves them
        /// unchanged.
        /// </summary>
        public bool contributingCommentVerifyandAdd(Table otherTable, CommentThread commentThread, out Crossing renderedCrossing)
        {
            TupleHM[] contribTuples;
            TupleHM[] contribQueryTuples;

            Query q = getQuery();

            renderedCrossing = null;

            // The comment's crossing is read as tuples of the other table's cube. These original
            // tuples are kept for the mismatch check on dimensions this table doesn't show.
            contribQueryTuples = commentThread.crossing.getTuples(otherTable.getQuery().cube);

            // The tuples are recast onto this table's cube, so the rest of the method works in
            // this table's hierarchies and member IDs.
            Crossing contribQueryCrossing = new Crossing(Query.getCrossing(q.cube, contribQueryTuples, Constants.commentCrossingQueryMode, false), q.cube);

            contribQueryCrossing = mungeCrossingToEliminateEquivalents(contribQueryCrossing, false);

            contribTuples = contribQueryCrossing.getTuples(q.cube);

            // A null or empty result means nothing of the comment lands on this cube.
            if (contribTuples == null || contribTuples.Length == 0)
            {
                return false;
            }

            // All five dictionaries are keyed by the same tuple objects. The hierarchy, its chunk
            // and its index within the chunk are filled together. The member ID is added once the
            // tuple is examined, and contribTupleToDimensionIndexDict receives the member ID at
            // which the comment will be rendered.
            Dictionary<TupleHM, QueryHierarchy> contribTupleToQhDict = new Dictionary<TupleHM, QueryHierarchy>();
            Dictionary<TupleHM, QueryChunk> contribTupleToQcDict = new Dictionary<TupleHM, QueryChunk>();
            Dictionary<TupleHM, int> contribTupleToQueryHierarchyIndexDict = new Dictionary<TupleHM, int>();
            Dictionary<TupleHM, int> contribTupleToDimensionIndexDict = new Dictionary<TupleHM, int>();
            Dictionary<TupleHM, int> contribTupleToMemberIdDict = new Dictionary<TupleHM, int>();

            DataChunk queryDataChunk = getDataChunk();

            //Associate the set of tuples on the Exporting cube
            //with their entities on the exporting view
            if (q.hasSlicers)
            {
                // Each loop pairs a tuple with every hierarchy of its dimension. Dictionary.Add
                // throws ArgumentException if one tuple matches a second hierarchy, whether in the
                // same chunk or in another.
                for (int j = 0; j < q.slicerQueryChunk.hierarchies.Length; j++)
                {
                    QueryHierarchy qh = q.slicerQueryChunk.hierarchies[j];
                    Hierarchy qhh = qh.getMetaDataHierarchy(q.cube, q);
                    for (int i = 0; i < contribTuples.Length; i++)
                    {
                        TupleHM t = contribTuples[i];
                        if (t.hierarchy.dimensionDTO.ID == qhh.dimensionDTO.ID)
                        {
                            contribTupleToQhDict.Add(t, qh);
                            contribTupleToQcDict.Add(t, q.slicerQueryChunk);
                            contribTupleToQueryHierarchyIndexDict.Add(t, j);
                        }
                    }
                }
            }
            // Row and column chunks are matched like the slicer chunk. After these loops, the
            // dictionaries hold every tuple whose dimension the table shows.
            for (int j = 0; j < q.rowQueryChunk.hierarchies.Length; j++)
            {
                QueryHierarchy qh = q.rowQueryChunk.hierarchies[j];
                Hierarchy qhh = qh.getMetaDataHierarchy(q.cube, q);
                for (int i = 0; i < contribTuples.Length; i++)
                {
                    TupleHM t = contribTuples[i];
                    if (t.hierarchy.dimensionDTO.ID == qhh.dimensionDTO.ID)
                    {
                        contribTupleToQhDict.Add(t, qh);
                        contribTupleToQcDict.Add(t, q.rowQueryChunk);
                        contribTupleToQueryHierarchyIndexDict.Add(t, j);
                    }
                }
            }
            for (int j = 0; j < q.columnQueryChunk.hierarchies.Length; j++)
            {
                QueryHierarchy qh = q.columnQueryChunk.hierarchies[j];
                Hierarchy qhh = qh.getMetaDataHierarchy(q.cube,q);
                for (int i = 0; i < contribTuples.Length; i++)
                {
                    TupleHM t = contribTuples[i];
                    if (t.hierarchy.dimensionDTO.ID == qhh.dimensionDTO.ID)
                    {
                        contribTupleToQhDict.Add(t, qh);
                        contribTupleToQcDict.Add(t, q.columnQueryChunk);
                        contribTupleToQueryHierarchyIndexDict.Add(t, j);
                    }
                }
            }

            //Check that for each exporting tuple that isn't in contribTupleToQhDict,
            //it doesn't conflict with contributing comment tuples we actually want to put
            //onto the importing
            List<TupleHM> nonContextualTuples = new List<TupleHM>();
            // A tuple is found when any mapped tuple shares its dimension. Tuples left over belong
            // to dimensions that no slicer, row or column hierarchy of this table shows.
            foreach(TupleHM contribTuple in contribTuples)
            {
                int dim = contribTuple.hierarchy.dimensionDTO.ID;

                bool found = false;
                foreach(KeyValuePair<TupleHM, QueryHierarchy> pair in contribTupleToQhDict)
                {
                    TupleHM t = pair.Key;
                    if (dim == t.hierarchy.dimensionDTO.ID)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    //Didn't find it on importing cube as a contribTuple
                    nonContextualTuples.Add(contribTuple);
                }
            }

            if (nonContextualTuples != null && nonContextualTuples.Count > 0)
            {
                foreach (TupleHM nonContextualTuple in nonContextualTuples)
                {
                    int dim = nonContextualTuple.hierarchy.dimensionDTO.ID;
                    // Only the first original tuple of the same dimension is compared. Equal
                    // member IDs accept the tuple, different IDs reject the whole comment, and a
                    // dimension absent from the original crossing is let through. Example:
                    // original Region 12 against recast Region 12 passes; against 15 it returns
                    // false.
                    foreach (TupleHM contribQueryTuple in contribQueryTuples)
                    {
                        if (dim == contribQueryTuple.hierarchy.dimensionDTO.ID)
                        {
                            if (nonContextualTuple.member.Id != contribQueryTuple.member.Id)
                            {
                                //There's a mismatch, don't contribute
                                return false;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<TupleHM, QueryHierarchy> pair in contribTupleToQhDict)
            {
                TupleHM t = pair.Key;
                QueryHierarchy qh = pair.Value;

                QueryChunk qc;

                // Both lookups succeed for every mapped tuple, because the three dictionaries were
                // filled at the same point.
                if (contribTupleToQcDict.TryGetValue(t, out qc) == false)
                {
                    return false;
                }

                int j;
                if (contribTupleToQueryHierarchyIndexDict.TryGetValue(t, out j) == false)
                {
                    return false;
                }

                // The comment's own member ID is kept before any ancestor search, so it is stored
                // even when the comment ends up shown at an ancestor.
                contribTupleToMemberIdDict.Add(t, t.member.Id);
               
                Member[] renderedMembers = qc.getQueriedHierarchyMembers(j);

                // renderedMemberIdDict collects only the rendered members seen before a match.
                // When there is no match it holds all of them, and that set is what
                // getNavigableDisplayedAncestor searches. A rendered member ID that appears twice
                // makes Add throw.
                Dictionary<int, bool> renderedMemberIdDict = new Dictionary<int, bool>();
                bool importingIsASubsetOfExporting = false;
                foreach (Member renderedMember in renderedMembers)
                {
                    if (renderedMember.Id == t.member.Id)
                    {
                        importingIsASubsetOfExporting = true;
                        // A member that is itself rendered is recorded as its own rendered member
                        // ID.
                        contribTupleToDimensionIndexDict.Add(t, renderedMember.Id);
                        break;
                    }
                    renderedMemberIdDict.Add(renderedMember.Id, true);
                }

                if (importingIsASubsetOfExporting == false)
                {
                    bool breaking;

                    int memid = t.member.Id;
                    int currentMemid = t.member.Id;
                    Hierarchy h = qh.getMetaDataHierarchy(q.cube, q);

                    int levelsFromMem = 0;

                    bool checkingCurrentlySelectedMembers = false;
                    QueryMember[] queryMembersA = null;
                    Dictionary<int, QueryMember> queryMembersDict = new Dictionary<int, QueryMember>();

                    // Member rules are consulted only when qh has member selections and at least
                    // one of their codes resolves in the hierarchy. Otherwise the tuple is
                    // accepted as it is.
                    bool importTupleIsValid = false;

                    //Do we need to look at member selections at all?
                    if (qh.members == null || qh.members.Length == 0)
                        importTupleIsValid = true;
                    else
                    {
                        bool foundOneOfTheInfoMembers = false;
                        foreach (QueryMember qm in qh.members)
                        {
                            if (h.getMember(qm.code) != null)
                            {
                                foundOneOfTheInfoMembers = true;
                                break;
                            }
                        }

                        if (foundOneOfTheInfoMembers == false)
                            importTupleIsValid = true;
                        else
                        {
                            // Whether the starting member has children is computed once and passed
                            // to every rule check up the chain.
                            checkingCurrentlySelectedMembers = h.hasChildren(memid);
                            queryMembersA = qh.members;
                        }
                    }

                    // Walks from the member toward the root. The nearest member with a QueryMember
                    // decides: it accepts when its rule includes the member at levelsFromMem steps
                    // up, and it rejects otherwise. Reaching ID 0, or a parent of -1, without a
                    // decision leaves the tuple rejected. Example: member 40 has no QueryMember
                    // and its parent 30 has one that includes at level 1, so the tuple is
                    // accepted.
                    while (importTupleIsValid == false)
                    {
                        if (memid == 0) //top of the tree
                        {
                            break;
                        }

                        // Lookups go through queryMembersDict, which lives only for this tuple's
                        // walk.
                        QueryMember qm = getQueryMemberForMemberId(h, queryMembersA, queryMembersDict, memid, qh);

                        breaking = false;

                        if (qm != null)
                        {
                            if (qh.isMemberIncludedByRule(qm, levelsFromMem, checkingCurrentlySelectedMembers))
                            {
                                importTupleIsValid = true;
                                break;
                            }
                            else
                            {
                                //The member is explicitly excluded via a rule
                                importTupleIsValid = false;
                                breaking = true;
                            }
                        }

                        if (breaking)
                            break;

                        levelsFromMem++;
                        // Each step up adds one level, which the next rule check receives.
                        memid = h.getParent(memid);

                        //The member is directly excluded
                        if (memid == -1)
                        {
                            break;
                        }
                    }

                    if (!importTupleIsValid)
                    {
                        return false;
                    }

                    Dictionary<int, int> hmemids = new Dictionary<int, int>();
                    // With the rules passed, the member is mapped to a displayed ancestor found
                    // through renderedMemberIdDict. A result of 0 means none was found, and the
                    // comment is rejected.
                    int returnmemid = qh.getNavigableDisplayedAncestor(q,currentMemid, renderedMemberIdDict, hmemids);
                    if (returnmemid == 0)
                        return false;

                    contribTupleToDimensionIndexDict.Add(t, returnmemid);
                }


            }

            // Only tuples that reached contribTupleToDimensionIndexDict appear here. One loop
            // fills all three importing arrays, so index z in each refers to the same tuple.
            int[] importingTupleMemids = new int[contribTupleToDimensionIndexDict.Count];
            int[] importingTupleDimids = new int[contribTupleToDimensionIndexDict.Count];
            int[] importingTupleDimTypeIds = new int[contribTupleToDimensionIndexDict.Count];
            int[] contribActualMemids = new int[contribTupleToMemberIdDict.Count];
            int z = 0;
            //fill arrays with proper count
            foreach (KeyValuePair<TupleHM, int> pair in contribTupleToDimensionIndexDict)
            {
                importingTupleDimids[z] = pair.Key.hierarchy.dimensionDTO.ID;
                importingTupleDimTypeIds[z] = pair.Key.hierarchy.dimensionTypeId;
                importingTupleMemids[z] = pair.Value;
                z++;
            }

            z = 0;
            // contribActualMemids comes from its own dictionary and holds the comment's original
            // member IDs rather than the rendered ones.
            foreach (KeyValuePair<TupleHM, int> pair in contribTupleToMemberIdDict)
            {
                contribActualMemids[z] = contribTupleToMemberIdDict[pair.Key];
                z++;
            }

            // Coordinates are looked up from the rendered member IDs and their dimension IDs. An
            // empty result rejects the comment.
            QueryCoordinate[] queryCoordinates = getQueryCoordinates(importingTupleMemids, importingTupleDimids, false);

            if (queryCoordinates == null || queryCoordinates.Length == 0)
            {
                return false;
            }

            // Comments are grouped by the hash of their rendered member IDs, so comments rendered
            // at the same members share one list. The list is created on first use.
            int memberhash = contribCommentMemberIDHashcode(importingTupleMemids);
            List<int> cidList;
            if (contribCommentAncestorMemids_CommentIDLDict.TryGetValue(memberhash, out cidList) == false)
            {
                cidList = new List<int>();
                contribCommentAncestorMemids_CommentIDLDict.Add(memberhash, cidList);
            }

            cidList.Add(commentThread.comment.commentID);
            // Both dictionaries are keyed by comment ID and filled with Add, so adding the same
            // comment twice on one table throws ArgumentException.
            _contribCommentID_actualMemidsDict.Add(commentThread.comment.commentID, contribActualMemids);
            _contribCommentID_renderedMemidsDict.Add(commentThread.comment.commentID, importingTupleMemids);

            foreach(QueryCoordinate qc in queryCoordinates)
            {
                DataChunkCoordinate dcc = getDataChunkCoordinate(qc);

                // setBit is called with 1024 for every data chunk cell that the comment's
                // coordinates cover.
                queryDataChunk.attributeMap.setBit(dcc, 1024);
            }

            // The returned crossing is built from dimension type IDs and rendered member IDs, so
            // it points to where the comment is shown, not to its original members.
            renderedCrossing = new Crossing(importingTupleDimTypeIds, importingTupleMemids, q);
            return true;
        }

        /// <summary>
        /// Folds the IDs in order as result = 31 * result + id, starting from 1, so order matters.
        /// {5, 7} gives 31 + 5 = 36, then 36 * 31 + 7 = 1123, while {7, 5} gives 1183. Null gives
        /// 0, an empty array gives 1, and large values wrap in the default unchecked context.
        /// Different arrays can produce the same hash.
        /// </summary>
        public static int contribCommentMemberIDHashcode(int[] memberIDs)
        {
            if (memberIDs == null)
            {
                return 0;
            }

            int result = 1;

            foreach (int element in memberIDs)
                result = 31 * result + element;

            return result; 
        }


        /// <summary>
        /// Counts slicer, row and column hierarchies, skipping member-property hierarchies and
        /// those whose dimension type is the cube's currency or frequency type. Example: slicers
        /// for currency and region, a row hierarchy for account and a column hierarchy for
        /// frequency give 2.
        /// </summary>
        static int countCommentHierarchiesOnTable(Query q)
        {
            int numComments = 0;
            int currencydimid = q.cube.getCurrencyHierarchy().dimensionTypeId;
            int freqdimid = q.cube.getFrequencyHierarchy().dimensionTypeId;
            List<int> _dimids = new List<int>();
            List<int> _dimTypeIds = new List<int>();

            if (q.hasSlicers)
            {
                for (int j = 0; j < q.slicerQueryChunk.hierarchies.Length; j++)
                {
                    int qhdimid = q.slicerQueryChunk.hierarchies[j].getDimTypeId(q.cube);
                    if (q.slicerQueryChunk.hierarchies[j].isMemberPropertyHierarchy() == false &&
                        qhdimid != currencydimid && qhdimid != freqdimid)
                    {
                        Hierarchy h = q.slicerQueryChunk.hierarchies[j].getMetaDataHierarchy(q.cube, q);
                        _dimids.Add(h.dimensionDTO.ID);
                        _dimTypeIds.Add(h.dimensionTypeId);
                        numComments++;
                    }
                }
            }
            for (int j = 0; j < q.rowQueryChunk.hierarchies.Length; j++)
            {
                int qhdimid = q.rowQueryChunk.hierarchies[j].getDimTypeId(q.cube);
                if (q.rowQueryChunk.hierarchies[j].isMemberPropertyHierarchy() == false &&
                    qhdimid != currencydimid && qhdimid != freqdimid)
                {
                    Hierarchy h = q.rowQueryChunk.hierarchies[j].getMetaDataHierarchy(q.cube, q);
                    _dimids.Add(h.dimensionDTO.ID);
                    _dimTypeIds.Add(h.dimensionTypeId);
                    numComments++;
                }
            }
            for (int j = 0; j < q.columnQueryChunk.hierarchies.Length; j++)
            {
                int qhdimid = q.columnQueryChunk.hierarchies[j].getDimTypeId(q.cube);
                if (q.columnQueryChunk.hierarchies[j].isMemberPropertyHierarchy() == false &&
                    qhdimid != currencydimid && qhdimid != freqdimid)
                {
                    Hierarchy h = q.columnQueryChunk.hierarchies[j].getMetaDataHierarchy(q.cube, q);
                    _dimids.Add(h.dimensionDTO.ID);
                    _dimTypeIds.Add(h.dimensionTypeId);
                    numComments++;
                }
            }
            return numComments;
        }

        //this grabs the QueryMember for the given member ID, getting from dictionary as possible, and remembering as found
        QueryMember getQueryMemberForMemberId(Hierarchy h, QueryMember[] queryMembersA, Dictionary<int, QueryMember> queryMembersDict, int mid, QueryHierarchy qh)
        {
            // Hits are cached in queryMembersDict by member ID. A null result is not cached, so a
            // member with no QueryMember is looked up again each time it is asked for.
            QueryMember qm;
            if (queryMembersDict.TryGetValue(mid, out qm) == true)
            {
                return qm;
            }
            else
            {
                qm = qh.getQueryMember(h, mid, queryMembersA);
                if (qm != null)
                {
                    queryMembersDict.Add(mid, qm);
                }
                return qm;
            }
        }

        /// <summary>
        /// Returns the number of slots written to dimSearchA and its parallel arrays, walking
        /// slicer, then row, then column hierarchies. The caller must size those arrays for at
        /// least every hierarchy of the query. Chunk type codes are 0 for slicer, 2 for row and 1
        /// for column.
        /// </summary>
        private int fillContribCommentsAssocArrays(Query q, CellCommentContributingCrossingsDTO contribReturn, 
            int[] dimSearchA, bool[] contributingDimensions,
            QueryChunk[] queryChunkA, int[] hierarchyIndexA, int[] chunkTypeA, Hierarchy[] hierarchyA, int[] dimids, 
            TupleHM[] requestTHM)
        {
            int dimSearchArrayIndex = 0;
            int dimidIndex = 0;
            List<int> memidlist = new List<int>();

            int flatCubeIndexWithComment = 0;
            // Only the first flat cube index with a comment is decoded into tuples. With none, a
            // warning is logged and ArgumentException is thrown.
            if (contribReturn.flatCubeIndicesWithComments != null && contribReturn.flatCubeIndicesWithComments.Length > 0)
            {
                flatCubeIndexWithComment = contribReturn.flatCubeIndicesWithComments[0];
            }
            else
            {
                Global.DebugMessage("There are no contributing comments", Global.DebugMessageLevel.Warn);
                throw new ArgumentException();
            }

            SingleDimAxis[] serverleafaxes = ODCSWrapper.toServerODCSSingleDimAxis(contribReturn.axes);
            // tupHMA holds the tuples of that single cell, and each hierarchy below searches it by
            // dimension ID.
            TupleHM[] tupHMA = BaseQuery.getTuples(flatCubeIndexWithComment, contribReturn.cardinalities, contribReturn.multipliers, serverleafaxes, q);
            
            // These are dimensionDTO.ID values, which is what the helper compares each hierarchy's
            // ID against.
            int currencydimid = q.cube.getCurrencyHierarchy().dimensionDTO.ID;
            int freqdimid = q.cube.getFrequencyHierarchy().dimensionDTO.ID;

            if (q.hasSlicers)
            {
                for (int i = 0; i < q.slicerQueryChunk.hierarchies.Length; i++)
                {
                    QueryHierarchy qh = q.slicerQueryChunk.hierarchies[i];

                    fillContribCommentsAssocArray(q, tupHMA, dimSearchA, contributingDimensions, queryChunkA, hierarchyIndexA, 
                        hierarchyA, dimids, ref dimSearchArrayIndex, ref dimidIndex, i, qh, q.slicerQueryChunk, 
                        chunkTypeA, 0, currencydimid, freqdimid);
                }
            }
            for (int i = 0; i < q.rowQueryChunk.hierarchies.Length; i++)
            {
                QueryHierarchy qh = q.rowQueryChunk.hierarchies[i];
                fillContribCommentsAssocArray(q, tupHMA, dimSearchA, contributingDimensions, queryChunkA, hierarchyIndexA, 
                    hierarchyA, dimids, ref dimSearchArrayIndex, ref dimidIndex, i, qh, q.rowQueryChunk, 
                    chunkTypeA, 2, currencydimid, freqdimid);
            }
            for (int i = 0; i < q.columnQueryChunk.hierarchies.Length; i++)
            {
                QueryHierarchy qh = q.columnQueryChunk.hierarchies[i];
                fillContribCommentsAssocArray(q, tupHMA, dimSearchA, contributingDimensions, queryChunkA, hierarchyIndexA, 
                    hierarchyA, dimids, ref dimSearchArrayIndex, ref dimidIndex, i, qh, q.columnQueryChunk, 
                    chunkTypeA, 1, currencydimid, freqdimid);
            }
            return dimSearchArrayIndex;
        }

        /// <summary>
        /// Writes at most one slot for qh. A currency, frequency or client-side hierarchy gets a
        /// slot of -1 and false and advances only dimSearchArrayIndex. Otherwise, the first tuple
        /// of the same dimension gives a slot holding its tupHMA index, and its dimension ID and
        /// type ID go to dimids and _contribCommentDimTypeids at dimIdIndex, advancing both
        /// counters. With no matching tuple nothing is written, so slots need not line up
        /// one-to-one with hierarchies.
        /// </summary>
        private void fillContribCommentsAssocArray(Query q, TupleHM[] tupHMA, int[] dimSearchA, bool[] contributingDimensions,
            QueryChunk[] queryChunkA, int[] hierarchyIndexA, Hierarchy[] hierarchyA, int[] dimids, ref int dimSearchArrayIndex, 
            ref int dimIdIndex, int hierIndex, QueryHierarchy qh, QueryChunk queryChunk, int[] chunkTypeA, int chunkType,
            int chi, int fhi)
        {

            Hierarchy h = qh.getMetaDataHierarchy(q.cube, q);
            bool clientSide = !h.isServer();
            int hid = h.dimensionDTO.ID;

            bool isChunkOrFreqHierarchy = false;
            if (hid == chi || hid == fhi)
            {
                isChunkOrFreqHierarchy = true;
            }

            if (isChunkOrFreqHierarchy || clientSide)
            {
                // Example: a currency slicer followed by a row hierarchy matched by tupHMA[2]
                // gives slot 0 as -1 and false, slot 1 as 2 and true, and the row hierarchy's ID
                // in dimids[0].
                dimSearchA[dimSearchArrayIndex] = -1;
                contributingDimensions[dimSearchArrayIndex] = false;
                queryChunkA[dimSearchArrayIndex] = queryChunk;
                hierarchyIndexA[dimSearchArrayIndex] = hierIndex;
                hierarchyA[dimSearchArrayIndex] = h;
                chunkTypeA[dimSearchArrayIndex] = chunkType;
                dimSearchArrayIndex++;
                return;
            }

            for (int j = 0; j < tupHMA.Length; j++)
            {
                if (tupHMA[j].hierarchy.dimensionDTO.ID == h.dimensionDTO.ID)
                {
                    dimSearchA[dimSearchArrayIndex] = j;
                    contributingDimensions[dimSearchArrayIndex] = true;
                    queryChunkA[dimSearchArrayIndex] = queryChunk;
                    hierarchyIndexA[dimSearchArrayIndex] = hierIndex;
                    hierarchyA[dimSearchArrayIndex] = h;
                    dimids[dimIdIndex] = h.dimensionDTO.ID;
                    _contribCommentDimTypeids[dimIdIndex] = h.dimensionTypeId;
                    chunkTypeA[dimSearchArrayIndex] = chunkType;
                    dimSearchArrayIndex++;
                    dimIdIndex++;
                    break;
                }
            }
        }


        /// <summary>
        /// A 1-by-1 column header holding an empty string with no indent.
        /// </summary>
        private Chunk buildEmptyColumnChunk()
        {
            HeaderChunk emptyHeaderChunk = new HeaderChunk();
            emptyHeaderChunk.value = new object[1, 1];
            emptyHeaderChunk.value[0, 0] = "";
            emptyHeaderChunk.indent = new int[1, 1];
            emptyHeaderChunk.indent[0, 0] = 0;
            emptyHeaderChunk.type = Chunk.ChunkType.ColumnHeader;
            return emptyHeaderChunk;
        }

        /// <summary>
        /// Same placeholder shape as buildEmptyColumnChunk, typed as a row header.
        /// </summary>
        private Chunk buildEmptyRowChunk()
        {
            HeaderChunk emptyHeaderChunk = new HeaderChunk();
            emptyHeaderChunk.value = new object[1, 1];
            emptyHeaderChunk.value[0, 0] = "";
            emptyHeaderChunk.type = Chunk.ChunkType.RowHeader;
            emptyHeaderChunk.indent = new int[1, 1];
            emptyHeaderChunk.indent[0, 0] = 0;
            return emptyHeaderChunk;
        }

        /// <summary>
        /// Builds the column headers: one row per hierarchy of the column query chunk and one
        /// column per query column that survives filtering, in the order of the data chunk.
        /// </summary>
        private Chunk buildColumnChunk(bool ignoreColumnFilter, bool[] fcolsA, int columns, int fcolCt, Query q)
        {
            QueryChunk qc = q.columnQueryChunk;
            int hierarchies = qc.numHierarchies;
            HeaderChunk columnHeaderChunk = new HeaderChunk();
            columnHeaderChunk.type = Chunk.ChunkType.ColumnHeader;
            columnHeaderChunk.value = new object[hierarchies, fcolCt];
            columnHeaderChunk.indent = new int[hierarchies, fcolCt];
            // c walks every query column while fc advances only for kept ones, so fcolCt must
            // equal the number of kept columns, or columns when the filter is ignored. Example: 4
            // columns with fcolsA {true, false, true, true} and fcolCt 3 put query columns 0, 2
            // and 3 at header columns 0, 1 and 2.
            for (int c = 0, fc = 0; c < columns; c++)
            {
                if (ignoreColumnFilter || fcolsA[c])
                {
                    for (int h = 0; h < hierarchies; h++)
                    {
                        int indent;
                        columnHeaderChunk.value[h, fc] = getHeaderCell(qc, h, c, q, out indent);
                        columnHeaderChunk.indent[h, fc] = indent;
                    }
                    fc++;
                }
            }
            cleanupIndentation(columnHeaderChunk, fcolsA, ignoreColumnFilter);
            return columnHeaderChunk;
        }

        /// <summary>
        /// Builds the row headers: one column per hierarchy of the row query chunk and one row per
        /// query row that survives filtering, in the order of the data chunk.
        /// </summary>
        private Chunk buildRowChunk(bool ignoreRowFilter, bool[] frowsA, int rows, int frowCt, Query q)
        {
            QueryChunk qc = q.rowQueryChunk;
            int hierarchies = qc.numHierarchies;
            HeaderChunk rowHeaderChunk = new HeaderChunk();
            rowHeaderChunk.type = Chunk.ChunkType.RowHeader;
            rowHeaderChunk.value = new object[frowCt, hierarchies];
            rowHeaderChunk.indent = new int[frowCt, hierarchies];
            // Same filtering as buildColumnChunk, transposed: fr advances only for kept rows, and
            // frowCt must match that count.
            for (int r = 0, fr = 0; r < rows; r++)
            {
                if (ignoreRowFilter || frowsA[r])
                {
                    for (int h = 0; h < hierarchies; h++)
                    {
                        int indent;
                        rowHeaderChunk.value[fr, h] = getHeaderCell(qc, h, r, q, out indent);
                        rowHeaderChunk.indent[fr, h] = indent;
                    }
                    fr++;
                }
            }
            cleanupIndentation(rowHeaderChunk, frowsA, ignoreRowFilter);
            return rowHeaderChunk;
        }

        /// <summary>
        /// A header cell shows the member in its query hierarchy's display mode. Its indent is the
        /// member's depth (number of ancestors) in the hierarchy it is displayed from; the header
        /// builders then make it relative to the member's block.
        /// </summary>
        private string getHeaderCell(QueryChunk qc, int hierarchyIndex, int memberIndex, Query q, out int indent)
        {
            indent = 0;
            Member m = qc.getMember(hierarchyIndex, memberIndex);
            if (m == null)
            {
                // An empty cell shows an empty string with indent 0.
                return "";
            }
            // The hierarchy is resolved for each cell from both indices, so cells in one header
            // line can take their depth from different hierarchies. A missing hierarchy or
            // ancestor list leaves indent 0.
            Hierarchy h = qc.getHierarchy(hierarchyIndex, memberIndex, q.cube, q);
            if (h != null)
            {
                Member[] ancestors = h.getAncestors(m, true);
                if (ancestors != null)
                {
                    indent = ancestors.Length;
                }
            }
            return m.getDisplayString(qc.hierarchies[hierarchyIndex].displayModeEnum, false);
        }


        /// <summary>
        /// Returns null when the built chunk reports no visible slicers. A slicer's row count is 1
        /// when the query has a linked member for its dimension type with LQRC_Ok; otherwise it is
        /// the number of navigable members, or 0 when there are none.
        /// </summary>
        private SlicerChunk buildSlicerChunk(int slicers, Query q)
        {
            Hierarchy[] dims = new Hierarchy[slicers];
            bool[] singleSelect = new bool[slicers];
            int[] dimRows = new int[slicers];
            for (int i = 0; i < slicers; i++)
            {
                dims[i] = null;
                singleSelect[i] = false;
                dimRows[i] = 0;

                Hierarchy slicerDimension = q.slicerQueryChunk.hierarchies[i].getMainBlockDisplayHierarchy(q.cube, q);
                // Without a main display hierarchy, the first of the slicer's display hierarchies
                // is used.
                if (slicerDimension == null)
                {
                    //info members are still not set as the "display members" for a hierarchy
                    slicerDimension = q.slicerQueryChunk.hierarchies[i].getDisplayHierarchies(q.cube, q)[0];
                }
                if (slicerDimension != null)
                {
                    dims[i] = slicerDimension;

                    LinkedQueryReturnCode lqrc = LinkedQueryReturnCode.LQRC_NoLinkedTable;
                    Member lqm = q.getLinkedQueryMember(slicerDimension.dimensionTypeId, out lqrc);
                    if (lqm != null && lqrc == LinkedQueryReturnCode.LQRC_Ok)                                                  
                    {
                        singleSelect[i] = true;
                        dimRows[i] = 1;
                    }
                    else
                    {
                        Member[] hierMembers = q.slicerQueryChunk.hierarchies[i].getNavigableMembersFlat(q.cube, q);
                        if ((hierMembers != null) && (hierMembers.Length > 0))
                        {
                            dimRows[i] = hierMembers.Length;
                        }
                    }
                }
            }

            SlicerChunk.DimensionsLoc loc = SlicerChunk.DimensionsLoc.Left;
            // slicersDimensionsLoc and slicersHideSettings are parsed case-insensitively. Any
            // parse failure, including a null string, leaves the defaults Left and None.
            try
            {
                loc = (SlicerChunk.DimensionsLoc)Enum.Parse(typeof(SlicerChunk.DimensionsLoc), slicersDimensionsLoc, true);
            }
            catch (Exception e)
            {
            }

            SlicerChunk.HideSettings hide = SlicerChunk.HideSettings.None;
            try
            {
                hide = (SlicerChunk.HideSettings)Enum.Parse(typeof(SlicerChunk.HideSettings), slicersHideSettings, true);
            }
            catch (Exception e)
            {
            }
                
            
            SlicerChunk emptySlicerChunk = new SlicerChunk(slicersHorizontal, slicersSpacer, loc, slicersWrapThreshold, hide, singleSelect, dimRows);
            emptySlicerChunk.type = Chunk.ChunkType.SlicerSelector;

            // Visibility is checked before the value grid is allocated.
            if (emptySlicerChunk.getNumVisibleSlicers() <= 0)
            {
                return null;
            }

            int width = emptySlicerChunk.getWidth();
            int height = emptySlicerChunk.getHeight();

            emptySlicerChunk.value = new object[height, width];

            // Each slicer with a hierarchy gets its dimension caption in _dimDisplayMode and its
            // first member in the hierarchy's display mode. Slicers without one stay blank.
            for (int i = 0; i < slicers; i++)
            {
                Hierarchy dim = dims[i];
                if (dim != null)
                {
                    string dimdisplaystring = dim.getDimensionDisplayString(_dimDisplayMode);
                    string val = q.slicerQueryChunk.getMember(i, 0).getDisplayString
                        (q.slicerQueryChunk.hierarchies[i].displayModeEnum,false);
                    emptySlicerChunk.populate(i, dimdisplaystring, val);
                }
            }

            return emptySlicerChunk;
        }


        /// <summary>
        /// Outside a writeback refresh, every chunk type is processed. During one, data, filter and
        /// rank chunks always are, and so are dirty types. The slicer selector is processed only
        /// while a slicer change is in progress. Blank and drill-path chunks are skipped, other
        /// non-header types are processed, and headers are rebuilt only under a transform or when
        /// the active filter covers their axis.
        /// </summary>
        virtual public bool chunkShouldBeProcessed(Chunk.ChunkType chunktype)
        {
            if (book.refreshManager.refreshResultingFromWriteback() == false)
            {
                return true;
            }

            if (chunktype == Chunk.ChunkType.Data)
                return true;

            if (chunktype == Chunk.ChunkType.Filter || chunktype == Chunk.ChunkType.Rank)
            {
                return true;
            }

            if (_dirtyChunkTypes != null && _dirtyChunkTypes.Contains(chunktype))
                return true;

            if (_changeSlicerInProgress && chunktype == Chunk.ChunkType.SlicerSelector)
                return true;

            if (chunktype == Chunk.ChunkType.Blank || chunktype == Chunk.ChunkType.DrillPath || chunktype == Chunk.ChunkType.SlicerSelector)
                return false;

            if (chunktype != Chunk.ChunkType.RowHeader && chunktype != Chunk.ChunkType.ColumnHeader)
                return true;

            if (getQuery().hasTransform) 
                return true;

            bool isZeros;

            //if no tidying is on, then don't mess with the header chunks
            if (filteringIsOn(out isZeros) == false)
                return false;

            // Only one location setting is read: the zero filter's when isZeros is true, the NaN
            // filter's otherwise. Example: zero filtering on Rows only rebuilds the row header but
            // not the column header. The non-short-circuit & gives the same result as && on these
            // bools.
            if (isZeros)
            {
                Table.FilterLocations locations = getFilterLocationsEnum(filterZerosLocations);
                bool rows = (locations == Table.FilterLocations.Rows || locations == Table.FilterLocations.RowsAndColumns);
                bool columns = (locations == Table.FilterLocations.Columns || locations == Table.FilterLocations.RowsAndColumns);
                if (chunktype == Chunk.ChunkType.RowHeader & rows)
                {
                    return true;
                }
                if (chunktype == Chunk.ChunkType.ColumnHeader & columns)
                {
                    return true;
                }
            }
            else
            {
                Table.FilterLocations locations = getFilterLocationsEnum(filterNaNLocations);
                bool rows = (locations == Table.FilterLocations.Rows || locations == Table.FilterLocations.RowsAndColumns);
                bool columns = (locations == Table.FilterLocations.Columns || locations == Table.FilterLocations.RowsAndColumns);
                if (chunktype == Chunk.ChunkType.RowHeader & rows)
                {
                    return true;
                }
                if (chunktype == Chunk.ChunkType.ColumnHeader & columns)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns the index of the first chunk of that type, or -1. chunks and each of its
        /// elements are dereferenced, so none may be null.
        /// </summary>
        public int getIndexOfExistingChunk(Chunk.ChunkType chunktype)
        {
            for (int i = 0; i < chunks.Length; i++)
            {
                if ((chunks[i].type == chunktype))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same search as getIndexOfExistingChunk, returning the first matching chunk itself, or
        /// null.
        /// </summary>
        public Chunk getExistingChunk(Chunk.ChunkType chunktype)
        {
            Chunk reschunk = null;
            for (int i = 0; i < chunks.Length && (reschunk == null); i++)
            {
                Chunk curchunk = chunks[i];
                if ((curchunk.type == chunktype))
                {
                    reschunk = curchunk;
                }
            }

            return reschunk;
        }

        /// <summary>
        /// The base table adds no custom chunks and returns null for none.
        /// </summary>
        virtual protected Chunk[] getCustomChunks()
        {
            return null;
        }

        /// <summary>
        /// Empty in the base table; an override can place the chunks.
        /// </summary>
        virtual protected void layoutChunks()
        {
        }

        /// <summary>
        /// With no book or refresh manager the view counts as refreshed; otherwise the refresh
        /// manager is asked by the view's name.
        /// </summary>
        public bool viewHasBeenRefreshedAtLeastOnce()
        {
            if (book == null || book.refreshManager == null) return true;
            return book.refreshManager.hasViewBeenRefreshedAtLeastOnce(name);
        }
    }
}
