using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Xml.Serialization;
using GARRETRA.ParameterPrompting.RunTime;
using Com.Garretra.Quasator.OfficeIntegration.Server;
using DataProtectionQuery = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DataProtectionQuery;
using SingleDimAxis = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        private void refreshContributingCommentsDataChunk(Query q, DataChunk dc)
        {
            // Any failure while matching or marking is traced and swallowed, so a bad crossing
            // leaves earlier mask bits set and the rest of the comments unmarked rather than
            // failing the refresh.
            try
            {
                // The crossing is taken at the table's first data cell, with the comment crossing
                // query mode, so it covers the whole table rather than a single cell.
                DataChunkCoordinate firstCellDCCoord = new DataChunkCoordinate(0, 0);
                QueryCoordinate firstCellQCoord = firstCellDCCoord.toQueryCoordinate(this);


                //  ok, I need to do some work around this to figure out  when an empty row or column is meant to be visible
                // check CommentIntegration for details on how this should work/is the spec
                TupleHM[] tuples = q.getCrossing(firstCellQCoord, Constants.commentCrossingQueryMode, false);
                Crossing crossingToUse = new Crossing(tuples, q.cube);
                // Equivalent members are merged before anything else, so one underlying cell is
                // not counted once per equivalent member.
                crossingToUse = mungeCrossingToEliminateEquivalents(crossingToUse, false);

                CellCommentContributingCrossingsDTO[] contribCCCcrossingsDTO;

                List<PerfTimer> perfTimers = new List<PerfTimer>();
                PerfTimer contribCommentTimer = new PerfTimer("Contributing Comments - it took {0} seconds to process contributing comments");
                perfTimers.Add(contribCommentTimer);
                PerfTimer contribCommentRetrievalTimer = new PerfTimer("           -  {0} seconds to retrieve from server");
                perfTimers.Add(contribCommentRetrievalTimer);
                PerfTimer determineIfContribCommentTimer = new PerfTimer("           -  {0} seconds to determine if contributing");
                perfTimers.Add(determineIfContribCommentTimer);
                contribCommentTimer.start();
                contribCommentRetrievalTimer.start();

                DataProtectionQuery dataProtectionQuery = null;
                // do not care if we are showing all comments (not only the versions the user is allowed to see)
                int cellContentsAccessViewBitMask = getQueryVisibilityRulesBitMask();

                // The visibility bit mask decides which comment versions the server returns, so it
                // must be built before the contributing comments are fetched.
                DataProtectionInfo dpi = getProtectionInformation(cellContentsAccessViewBitMask);
                dataProtectionQuery = dpi.convertToDPQ();
                // we get the crossings in the selection
                bool success = cellCommentManager.getContributingCommentCrossings(tuples, out contribCCCcrossingsDTO, dataProtectionQuery);
                // A failed fetch returns before the retrieval timer ends and before any timer is
                // displayed, so nothing is logged for that refresh.
                if (!success) return;

                contribCommentRetrievalTimer.end();

                // Only the first crossing's flattened index string is tested; if it is empty the
                // whole refresh stops here even when later crossings carry comments.
                if (contribCCCcrossingsDTO == null || contribCCCcrossingsDTO.Length == 0 || String.IsNullOrEmpty(contribCCCcrossingsDTO[0].flatCubeIndicesWithCommentsString)) return;
                // row, col, slicer

                // initializations

                int totNumDimsInvolved = 0;
                int numCommentDimensionsOnTable = 0;
                // This count sizes contribCommentIsUsed0 and commentIDArray, and
                // totalCommentsCount indexes both, so it must count exactly the comments the
                // second pass walks.
                int potentialContributingCommentCount = 0; // this is how many we build tuples for
                #region assoc arrays
                // For each hierarchy slot this holds the position of its member ID inside the
                // member ID array decoded from a flat cube index.
                int[] selectedIndicesForNumberOfContributingComments; // need this to know which of all the corssings are selected.  The only discriminator is the hierarchy ID, which is wierd
                             // to separate.
                bool[] areMembersInDimensionAreSelected;
                QueryChunk[]
                    queryChunks; // the query chunk holding each hierarchy
                int[] hierarchiesArray; // query chunk hierarchy index


                // each of these below has one entry for the hierarchy of the same index in query chunk
                Hierarchy[] hierarHierarcArray;
                int[] associatedAxisTypeArray;
                Dictionary<int, int[]>
                    memberIdArraysForRenderedComments; // we want to keep track of the memids that we are showing but not the actual ones we fetched from the SDC
                Dictionary<int, int[]>
                    memberIdArraysForAllComments; // we want to keep track of the memids that are contributing for the applic sort/etc.
                Dictionary<int, int[]> fullMemberIdArraysForAllComments;
                int[] commentIDArray;
                Dictionary<int, QueryMember>[] queryMembersDictArry; // there is a dict for each query chunk entry to record processing done
                #endregion // assoc arrays

                // The first pass only decodes and counts; nothing is marked until the table's
                // hierarchy layout is known.
                foreach (var comDTO in contribCCCcrossingsDTO)
                {
                    if (!String.IsNullOrEmpty(comDTO.flatCubeIndicesWithCommentsString) &&
                        !String.IsNullOrEmpty(comDTO.flatCubeIndicesWithCommentsString))
                    {

                        comDTO.flatCubeIndicesWithComments = CommonUtils.uncompressStringToIntArray(comDTO.flatCubeIndicesWithCommentsString, comDTO.numberOfComments);
                        comDTO.commentIDs = CommonUtils.uncompressStringToIntArray(comDTO.commentIDsString, comDTO.numberOfComments);

                        // When the two decoded arrays differ in length the crossing adds nothing
                        // to the count, yet the second pass still walks its indices, so the count
                        // and the indices walked can disagree.
                        if (comDTO.flatCubeIndicesWithComments.Length != comDTO.commentIDs.Length)
                        {
                            Global.DebugMessage("ERROR: Contributing comments build data chunk, the number of flat indices and the number of comments is NOT equal", Global.DebugMessageLevel.Info);
                        }
                        else
                        {
                            // Example: crossings with 3 and 5 comments give a count of 8, so the
                            // second pass uses indices 0 to 7.
                            potentialContributingCommentCount += comDTO.flatCubeIndicesWithComments.Length;
                        }
                    }
                }

                numCommentDimensionsOnTable = countCommentHierarchiesOnTable(q);
                // Every row, column and slicer hierarchy is a slot, comment hierarchies included;
                // only the selected slots go into the narrower munged arrays.
                totNumDimsInvolved =
                    (q.rowQueryChunk.hierarchies.Length + q.columnQueryChunk.hierarchies.Length); // includes all comment hiers
                if (q.hasSlicers)
                    totNumDimsInvolved += q.slicerQueryChunk.hierarchies.Length; //considers comment hiers

                Global.DebugMessage(" Num Dimensions to consider " + totNumDimsInvolved, Global.DebugMessageLevel.Info);
                Global.DebugMessage("There are potentially " + potentialContributingCommentCount + " contributing comments", Global.DebugMessageLevel.Info);

                #region assoc arrays inits
                selectedIndicesForNumberOfContributingComments = new int[totNumDimsInvolved];
                areMembersInDimensionAreSelected = new bool[totNumDimsInvolved];
                queryChunks = new QueryChunk[totNumDimsInvolved];
                hierarchiesArray = new int[totNumDimsInvolved];
                hierarHierarcArray = new Hierarchy[totNumDimsInvolved];
                // these two get created here, based upon the number of comment dimensions on the table
                // they get populated later where we track indices and such
                _contribCommentDimDTOids = new int[numCommentDimensionsOnTable];
                _contribCommentDimTypeids = new int[numCommentDimensionsOnTable];
                associatedAxisTypeArray = new int[totNumDimsInvolved];
                bool[] contribCommentIsUsed0 = new bool[potentialContributingCommentCount];
                memberIdArraysForRenderedComments = new Dictionary<int, int[]>();
                memberIdArraysForAllComments = new Dictionary<int, int[]>();
                fullMemberIdArraysForAllComments = new Dictionary<int, int[]>();
                commentIDArray = new int[potentialContributingCommentCount];
                // One lookup cache per slot, so a member ID already resolved to a query member is
                // not searched again on later comments.
                queryMembersDictArry = new Dictionary<int, QueryMember>[selectedIndicesForNumberOfContributingComments.Length];
                #endregion // assoc arrays inits
                for (int numDimsToFetchIdx = 0;
                    numDimsToFetchIdx < selectedIndicesForNumberOfContributingComments.Length;
                    numDimsToFetchIdx++)
                {
                    queryMembersDictArry[numDimsToFetchIdx] = new Dictionary<int, QueryMember>();
                }

                // Only the first crossing's axes are used to map slots to axes and member
                // positions, so every crossing is assumed to share that layout.
                fillContribCommentsAssocArrays(q, contribCCCcrossingsDTO[0],
                                               selectedIndicesForNumberOfContributingComments,
                                               areMembersInDimensionAreSelected,
                                               queryChunks, hierarchiesArray,
                                               associatedAxisTypeArray, hierarHierarcArray,
                                               _contribCommentDimDTOids, tuples);

                PerfTimer dimDisplayedPerfTimer = new PerfTimer(
                    "           -     {0} seconds to displayed members dict contains key");

                perfTimers.Add(dimDisplayedPerfTimer);
                PerfTimer getNavigableAncestorPerfTimer = new PerfTimer(
                    "           -     {0} seconds to getNavigabableAncestor");
                perfTimers.Add(getNavigableAncestorPerfTimer);

                // ok, we now process comments
                int totalCommentsCount = -1;

                determineIfContribCommentTimer.start();
                foreach (var currentCrossingCCC in contribCCCcrossingsDTO)
                {
                    if (currentCrossingCCC.flatCubeIndicesWithComments != null)
                    {
                        SingleDimAxis[] currentOdcsAxes =
                            ODCSWrapper.toServerODCSSingleDimAxis(currentCrossingCCC.axes);
                        for (int contribCommentIdx = 0;
                            contribCommentIdx < currentCrossingCCC.flatCubeIndicesWithComments.Length;
                            contribCommentIdx++)
                        {
                            totalCommentsCount++;
                            // Turns the flat cube index back into one member ID per server axis,
                            // using the crossing's cardinalities and multipliers.
                            int[] memberIDsFromFlatIndex = BaseQuery.getMemberIds(
                                currentCrossingCCC.flatCubeIndicesWithComments[contribCommentIdx],
                                currentCrossingCCC.cardinalities, currentCrossingCCC.multipliers, currentOdcsAxes);

                            // ok, build what  the table might be (minus comments dims)

                            int[] mamIDsMunged =
                                new int[numCommentDimensionsOnTable]; // proposed mem id's for CommentTable after eliminating comment  dims for the contributing comment

                            int
                                mamIDsMungedIdx = 0;
                            List<int> rowsMemberIDs = new List<int>();
                            List<int> colsMemberIDs = new List<int>();
                            List<int> slicersMemberIDs = new List<int>();
                            for (int i = 0; i < selectedIndicesForNumberOfContributingComments.Length; i++)
                            {
                                int idx = selectedIndicesForNumberOfContributingComments[i];
                                // Slots that are not selected still add a 0 to their axis list, so
                                // each axis list keeps one entry per hierarchy on that axis.
                                if (areMembersInDimensionAreSelected[i])
                                {
                                    mamIDsMunged[mamIDsMungedIdx] = memberIDsFromFlatIndex[idx];
                                    mamIDsMungedIdx++;
                                }

                                // Axis type codes: 0 is slicer, 1 is column, 2 is row.
                                switch (associatedAxisTypeArray[i])
                                {
                                    case 0:
                                        if (areMembersInDimensionAreSelected[i])
                                        {
                                            slicersMemberIDs.Add(memberIDsFromFlatIndex[idx]);
                                        }
                                        else
                                            slicersMemberIDs.Add(0);

                                        break;
                                    case 2:
                                        if (areMembersInDimensionAreSelected[i])
                                        {
                                            rowsMemberIDs.Add(memberIDsFromFlatIndex[idx]);
                                        }
                                        else
                                            rowsMemberIDs.Add(0);


                                        break;
                                    case 1:
                                        if (areMembersInDimensionAreSelected[i])
                                        {
                                            colsMemberIDs.Add(memberIDsFromFlatIndex[idx]);
                                        }
                                        else
                                            colsMemberIDs.Add(0);


                                        break;
                                }
                            }

                            // so, if any of mamIdsMunged dimensions and members matches the "local address" for comments, count 'em
                            // one for rows, one for cols, one for slicers
                            bool matches = true;
                            // The slicer check runs only when the query has slicers; an axis fails
                            // as soon as any of its member IDs is not displayed.
                            if (q.hasSlicers && !q.slicerQueryChunk.areMembersDisplayed(slicersMemberIDs.ToArray()))
                            {
                                matches = false;
                            }

                            if (matches && !q.rowQueryChunk.areMembersDisplayed(rowsMemberIDs.ToArray()))
                            {
                                matches = false;
                            }

                            if (matches && !q.columnQueryChunk.areMembersDisplayed(colsMemberIDs.ToArray()))
                            {
                                matches = false;
                            }

                            if (matches)
                            {
                                contribCommentIsUsed0[totalCommentsCount] = true;
                            }
                            else
                            {
                                // if certain above conditions are met, we need to check ancestors
                                for (int i = 0;
                                    i < selectedIndicesForNumberOfContributingComments.Length;
                                    i++)
                                {
                                    if (areMembersInDimensionAreSelected[i])
                                    {
                                        // only need to do this if there is NO match
                                        QueryChunk qc = queryChunks[i];
                                        int hierarchyIndex = hierarchiesArray[i];
                                        QueryHierarchy qhier = qc.hierarchies[hierarchyIndex];
                                        Hierarchy shier = hierarHierarcArray[i];
                                        // a "{comment user]" hierarchy
                                        bool isMatch = false;
                                        int memIdx = selectedIndicesForNumberOfContributingComments[i];
                                        int origMemId = memberIDsFromFlatIndex[memIdx];
                                        int memId = origMemId; // make a copy so we don't tromp it
                                        int nestLevel = 0; // displayed as a child of the memid's ancestors
                                        bool hasChildren = false;
                                        QueryMember[] testQueryMembers = null;
                                        // this is a special case - comment hierarchies have no members hanging off of them (they are not well-behaved)

                                        if (qhier.members == null || qhier.members.Length == 0)
                                        {
                                            isMatch = true;
                                        }
                                        else
                                        {
                                            bool atLeastOneQueryMemberGood = false;
                                            foreach (QueryMember qms in qhier.members)
                                            {
                                                if (shier.getMember(qms.code) != null)
                                                {
                                                    atLeastOneQueryMemberGood = true;
                                                    break;
                                                }
                                            }

                                            if (!atLeastOneQueryMemberGood)
                                            {
                                                isMatch = true;
                                            }
                                            else
                                            {
                                                hasChildren = shier.hasChildren(origMemId);
                                                testQueryMembers = qhier.members;
                                                // Walks up from the comment's member; nestLevel
                                                // rises one per step so the inclusion rule can judge
                                                // the member as a nested descendant of the first
                                                // displayed query member found.
                                                while (!isMatch)
                                                {
                                                    if (memId != 0)
                                                    {
                                                        QueryMember tQM = getQueryMemberForMemberId(shier, testQueryMembers,
                                                                                                    queryMembersDictArry[i],
                                                                                                    memId, qhier);
                                                        // The first ancestor that maps to a query member
                                                        // decides alone; if its rule rejects it, no higher
                                                        // ancestor is tried.
                                                        if (tQM != null)
                                                        {
                                                            if (qhier.isMemberIncludedByRule(tQM, nestLevel, hasChildren))
                                                            {
                                                                isMatch = true;
                                                                break;
                                                            }

                                                            isMatch = false;
                                                            break;
                                                        }


                                                        nestLevel = nestLevel + 1;
                                                        memId = shier.getParent(memId);
                                                        // A parent of -1 or a member ID of 0 ends the walk
                                                        // without a match.
                                                        if (memId == -1)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }



                                        if (!isMatch)
                                        {
                                            contribCommentIsUsed0[totalCommentsCount] = true;
                                            break;
                                        }
                                    }
                                }

                                // The comment survived the per-slot test; next, whole ancestor
                                // chains are matched against each axis.
                                if (!contribCommentIsUsed0[totalCommentsCount])
                                {
                                    // we didn't break out with any the above as a candidate, so we shall grab 'em
                                    // we have all our colsMemIds and rowsMemIds and slicserMemIds - so we need to build our ancestors
                                    List<int[]> colsMemberAncestorsIncludingSelf = new List<int[]>();
                                    List<int[]> rowsMemberAncestorsIncludingSelf = new List<int[]>();
                                    List<int[]> slicersMemberAncestorsIncludingSelf = new List<int[]>();
                                    int colsMemIdsIdx = 0;
                                    for (int ith = 0; ith < selectedIndicesForNumberOfContributingComments.Length; ith++)
                                    {
                                        if (contribCommentIsUsed0[totalCommentsCount])
                                        {
                                            break;
                                        }
                                        Hierarchy hier = hierarHierarcArray[ith];
                                        int thisMemId = 0;
                                        if (areMembersInDimensionAreSelected[ith])
                                        {
                                            // colsMemIdsIdx steps through mamIDsMunged over all
                                            // selected slots, not just column slots, despite its
                                            // name.
                                            thisMemId = mamIDsMunged[colsMemIdsIdx];
                                            colsMemIdsIdx++;
                                        }

                                        switch (associatedAxisTypeArray[ith])
                                        {
                                            case 2:
                                                rowsMemberAncestorsIncludingSelf.Add(
                                                    getParents(thisMemId, hier)); //parent chain & self
                                                break;
                                            case 1:
                                                colsMemberAncestorsIncludingSelf.Add(getParents(thisMemId, hier));
                                                break;
                                            case 0:
                                                slicersMemberAncestorsIncludingSelf.Add(getParents(thisMemId, hier));
                                                break;
                                        }
                                    }

                                    int[] testSlicersMemIds = null;
                                    int[] testRowsMemIds = null;
                                    int[] testColsMemIds = null;
                                    bool tableHasMatch = true;
                                    // Each passing check sets the out array of displayed IDs used
                                    // below; a failed slicer check skips the row and column
                                    // checks, so their out arrays stay null.
                                    if (q.hasSlicers &&
                                        !q.slicerQueryChunk.areAncestorsDisplayed(slicersMemberAncestorsIncludingSelf,
                                                                                  out testSlicersMemIds))
                                    {
                                        tableHasMatch = false;
                                    }

                                    if (tableHasMatch &&
                                        !q.rowQueryChunk.areAncestorsDisplayed(rowsMemberAncestorsIncludingSelf,
                                                                               out testRowsMemIds))
                                    {
                                        tableHasMatch = false;
                                    }

                                    if (tableHasMatch &&
                                        !q.columnQueryChunk.areAncestorsDisplayed(colsMemberAncestorsIncludingSelf,
                                                                                  out testColsMemIds))
                                    {
                                        tableHasMatch = false;
                                    }

                                    if (!tableHasMatch)
                                    {
                                        contribCommentIsUsed0[totalCommentsCount] = true;
                                    }
                                    else
                                    {
                                        // things get a little weird here.  We need to repeat the exact treatment we used to build mamIdsMunged, except we have at most one entry
                                        // per dimension/hierarchy/axistype
                                        int[] testAllAxesMemIds =
                                            new int[
                                                numCommentDimensionsOnTable]; // proposed mem id's for CommentTable after eliminating comment  dims for the contributing comment
                                        int testAllAxesMemIdsIdx = 0;
                                        if (q.hasSlicers)
                                        {
                                            // Only the first displayed match on each axis is used
                                            // to rebuild member IDs, so each dimension gets at
                                            // most one entry.
                                            Member[] sMems = q.slicerQueryChunk.getMembers(testSlicersMemIds[0]);
                                            for (int i = 0; i < sMems.Length; i++)
                                            {
                                                // An ancestor list whose first entry is 0 is an
                                                // unselected slot and adds nothing, which keeps this
                                                // array aligned with mamIDsMunged.
                                                if (slicersMemberAncestorsIncludingSelf[i][0] != 0)
                                                {
                                                    Member qm = sMems[i];
                                                    testAllAxesMemIds[testAllAxesMemIdsIdx] = qm.Id;
                                                    testAllAxesMemIdsIdx++;
                                                }
                                            }
                                        }

                                        Member[] rMems = q.rowQueryChunk.getMembers(testRowsMemIds[0]);
                                        for (int i = 0; i < rMems.Length; i++)
                                        {
                                            if (rowsMemberAncestorsIncludingSelf[i][0] != 0)
                                            {
                                                Member qm = rMems[i];
                                                testAllAxesMemIds[testAllAxesMemIdsIdx] = qm.Id;
                                                testAllAxesMemIdsIdx++;
                                            }
                                        }

                                        Member[] cMems = q.columnQueryChunk.getMembers(testColsMemIds[0]);
                                        for (int i = 0; i < cMems.Length; i++)
                                        {
                                            if (colsMemberAncestorsIncludingSelf[i][0] != 0)
                                            {
                                                Member qm = cMems[i];
                                                testAllAxesMemIds[testAllAxesMemIdsIdx] = qm.Id;
                                                testAllAxesMemIdsIdx++;
                                            }
                                        }


                                        // Dictionary.Add throws on a duplicate key; keys are
                                        // unique here because totalCommentsCount only grows.
                                        memberIdArraysForAllComments.Add(totalCommentsCount, mamIDsMunged);
                                        // build the FULL array to use to generate our contributing membs
                                        fullMemberIdArraysForAllComments.Add(totalCommentsCount, testAllAxesMemIds);

                                        commentIDArray[totalCommentsCount] = currentCrossingCCC.commentIDs[contribCommentIdx];
                                        // With unique keys this lookup always misses, so every
                                        // kept comment stores its munged IDs.
                                        if (!memberIdArraysForRenderedComments.TryGetValue(totalCommentsCount,
                                             out int[] _))
                                        {
                                            // we ONLY want to add the member id Array for the first crossing we process for the comment ... dups aren't useful
                                            memberIdArraysForRenderedComments.Add(totalCommentsCount, mamIDsMunged);
                                        }


                                    }
                                }
                            }
                        }
                    }
                }

                determineIfContribCommentTimer.end();

                PerfTimer updateMaskTableToMarkContribCømmentPerfTimer =
                    new PerfTimer(
                        "           -  {0} seconds to update masktable and generate crossings - last part");
                perfTimers.Add(updateMaskTableToMarkContribCømmentPerfTimer);
                PerfTimer getDataChunkCoordFromQCoordTimer = new PerfTimer(
                    "           -     {0} seconds to get data chunk coord from qcoord, set masktable");
                perfTimers.Add(getDataChunkCoordFromQCoordTimer);

                int commentContributeCount = 0;
                updateMaskTableToMarkContribCømmentPerfTimer.start();
                // The second pass reuses totalCommentsCount as a plain index, from 0 to the
                // potential count.
                for (totalCommentsCount = 0;
                    totalCommentsCount < contribCommentIsUsed0.Length;
                    totalCommentsCount++)
                {
                    // A false flag means the comment contributes to a shown cell.
                    if (!contribCommentIsUsed0[totalCommentsCount])
                    {
                        int commentID = commentIDArray[totalCommentsCount];
                        commentContributeCount += 1;

                        // now we translate our memid's into dcc's.   We should be able to use a QueryCoordinate
                        if (fullMemberIdArraysForAllComments.TryGetValue(totalCommentsCount, out int[] ary))
                        {

                            // Comments whose rebuilt member IDs hash alike share one list, so the
                            // mask is set once per distinct crossing, not once per comment.
                            int memidHashcode = contribCommentMemberIDHashcode(ary);
                            List<int> hashedContribCommentLst;
                            if (!contribCommentAncestorMemids_CommentIDLDict.ContainsKey(memidHashcode))
                            {
                                QueryCoordinate[] oneCrossingOnlyToEliminatePossibleEquivRepetitions =
                                    getQueryCoordinates(ary, _contribCommentDimDTOids, false);
                                // With no query coordinates the comment is skipped entirely: it is
                                // counted but not linked to any crossing.
                                if (oneCrossingOnlyToEliminatePossibleEquivRepetitions == null) continue;

                                getDataChunkCoordFromQCoordTimer.start();

                                foreach (QueryCoordinate qCoord in
                                         oneCrossingOnlyToEliminatePossibleEquivRepetitions)
                                {
                                    DataChunkCoordinate dataChunkCoord =
                                        getDataChunkCoordinate(qCoord);
                                    // Bit 1024 in the attribute map marks the cell as having a
                                    // contributing comment.
                                    dc.attributeMap.setBit(dataChunkCoord, 1024);

                                }

                                getDataChunkCoordFromQCoordTimer.end();
                            }

                            if (!contribCommentAncestorMemids_CommentIDLDict.TryGetValue(
                                    memidHashcode, out hashedContribCommentLst))
                            {
                                hashedContribCommentLst = new List<int>();
                                contribCommentAncestorMemids_CommentIDLDict.Add(memidHashcode,
                                                         hashedContribCommentLst);

                            }

                            hashedContribCommentLst.Add(commentID);
                            // Add throws if the same comment ID is seen twice; the outer catch
                            // would then stop the rest of the marking.
                            _contribCommentID_renderedMemidsDict.Add(commentID, ary);
                            if (memberIdArraysForRenderedComments.TryGetValue(totalCommentsCount,
                                     out int[] renderedAry))
                            {
                                _contribCommentID_actualMemidsDict.Add(commentID, renderedAry);
                            }

                        }

                    }
                }

                updateMaskTableToMarkContribCømmentPerfTimer.end();
                contribCommentTimer.end();
                Global.DebugMessage(
                    "Number of contributing comments that are contributing are: " + commentContributeCount,
                    Global.DebugMessageLevel.Info);

                // Each timer logs only when it passes the 100 threshold passed here.
                foreach (var t in perfTimers) t.display(Global.DebugMessageLevel.Info, 100L);
            }
            catch (Exception e)
            {
                Global.TraceException(e, "Could not process contributing comments", Global.DebugMessageLevel.Info);
            }
        }

        /// <summary>
        /// Returns an array of the parent nodes of the passed memberId, in an array - element 0 is this memberid
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="hierarchy"></param>
        /// <returns></returns>
        private int[] getParents(int memberId, Hierarchy hierarchy)
        {
            List<int> memberIdsLst = new List<int>();
            memberIdsLst.Add(memberId);
            // 0 and -1 end the walk at once; a null hierarchy gives just the member itself.
            if (memberId != 0 && hierarchy != null && memberId != -1)
            {
                // The start member is added again on the first step, so it appears at both index 0
                // and index 1. Example: 7 with parent 3 and root parent 0 gives [7, 7, 3].
                for (int memId = memberId; memId != 0; memId = hierarchy.getParent(memId))
                {
                    memberIdsLst.Add(memId);
                }
            }

            return memberIdsLst.ToArray();
        }


        #region treatment code
        /// <summary>
        /// We need to know if a particular comment applies to a crossing.  We have to take into account equivalents, for multiple source dimensions, various axistypes (row member match, but not column modember, etc)
        /// </summary>
        /// <param name="origTable"></param>
        /// <param name="crossing"></param>
        /// <returns></returns>
        public bool commentCrossingExists(Table origTable, Crossing crossing)
        {
            TupleHM[] mungedXTupleHMA, xTupleHMA;
            if (!commentsGetTupleHMThisAndOtherTableForCrossing(origTable, crossing, out mungedXTupleHMA, out xTupleHMA))
                return false;


            // A crossing with a different number of tuples after the equivalents merge can never
            // match.
            if (xTupleHMA.Length != mungedXTupleHMA.Length) // we have a dim the condition tuples don't have
            {
                return false;
            }

            // Okay, we know that there isn't some dims in the crossing that are not in the condition crossing...
            foreach (var xTupleHM in xTupleHMA) // for each  dimension in the origTable's crossing
            {
                bool foundOne = false;
                bool isMatch = false;
                // Matching is by dimension ID and member ID, so two hierarchies of one dimension
                // can match each other.
                int xdimensionOID = xTupleHM.hierarchy.dimensionDTO.ID;
                int xmemberID = xTupleHM.member.Id;
                foreach (var condTupleHM in mungedXTupleHMA)
                {
                    // iterate over the different dimension tuples for hierarchy dimensions for the crossing for the this comment - these are the things
                    // should be matched (is the crossing for this comment active?
                    if (condTupleHM.hierarchy.dimensionDTO.ID == xdimensionOID)
                    {
                        // we found the same dim, now, the members have to match indidivually
                        foundOne = true;
                        // ReSharper disable once PossibleNullReferenceException
                        if (condTupleHM.member.Id == xmemberID)
                        {
                            isMatch = true;
                            break;
                        }
                    }

                }
                // Each tuple of the original crossing needs a same-dimension tuple with the same
                // member ID.
                if (!foundOne || !isMatch) // couldn't find the pair from origcrossing for this table comment pairing
                    return false;
            }

            return true;
        }

        private bool commentsGetTupleHMThisAndOtherTableForCrossing(Table origTable, Crossing crossing,
                                                                   out TupleHM[] mungedTupleHM,
                                                                   out TupleHM[] origTupleHMA)
        {

            Query q = getQuery();

            mungedTupleHM = null;
            origTupleHMA = null;
            QueryCoordinate[] qcA = getQueryCoordinateFromCrossing(crossing);
            // Only the first query coordinate of the crossing is used to fetch this table's
            // crossing.
            if (qcA == null || qcA.Length == 0) return false;
            // default crossing query mode gets us the intersecting- we want all members
            Crossing modifiedCrossing = new Crossing(q.getCrossing(qcA[0], Constants.commentCrossingQueryMode, false),
                                                     q.cube);
            modifiedCrossing = mungeCrossingToEliminateEquivalents(modifiedCrossing, false);
            mungedTupleHM = modifiedCrossing.getTuples(q.cube);

            Query origTableQuery = origTable.getQuery();
            origTupleHMA = crossing.getTuples(origTableQuery.cube);
            return true;
        }
        #endregion

        /// <summary>
        /// Removes a comment from all aspects of this table - for example, contributing comments, count, linked cell comments, etc.  It returns a Crossing.
        /// We are not updating the single flash comment here, so  the caller will need to do that
        /// It is our belief that we do not also need to remove this comment's attribution from any other element
        /// (if there are two comments on the same cell, and this comment is remove, the second comment will be "linked" to the cell).  So we don't delete it from any
        /// other element.  This can happen if someone changes the data supporting the cell after adding comments, but hasn't yet refreshed the sheet.  This is an interim
        /// and fleeting situation, so we are addressing it at a later time.
        /// </summary>
        /// <param name="commentThread"></param>
        /// <returns>The crossing likely being used currently by other comments (if any - it may be null - so caution is advised)</returns>
        public Crossing contributingCommentRemove(CommentThread commentThread)
        {
            // Only comments recorded with rendered member IDs during refresh are removed here;
            // other comments return null.
            if (_contribCommentID_actualMemidsDict.TryGetValue(commentThread.comment.commentID, out int[] actualDictAry))
            {
                _contribCommentID_actualMemidsDict.Remove(commentThread.comment.commentID);
                if (_contribCommentID_renderedMemidsDict.TryGetValue(commentThread.comment.commentID, out int[] oldDictAry))
                {
                    //  We use the original rendered memid array to check to get the hashid.
                    if (contribCommentAncestorMemids_CommentIDLDict.TryGetValue(contribCommentMemberIDHashcode(oldDictAry), out System.Collections.Generic.List<int> lstOfCommentsOnID))
                    {
                        lstOfCommentsOnID.Remove(commentThread.comment.commentID);
                    }
                    // If the hash was never found, lstOfCommentsOnID is null here, and this line
                    // throws.
                    if (lstOfCommentsOnID.Count <= 0)
                    {
                        //  We're signalling that the mem is no longer a contributing member
                        contribCommentAncestorMemids_CommentIDLDict.Remove(contribCommentMemberIDHashcode(oldDictAry));
                        Query q = getQuery();
                        return new Crossing(_contribCommentDimTypeids,
                                            oldDictAry, // this was the rendered crossing which has the original dimid, simply with the new memid (might be 0 for all members on the table)
                                            // we need to look for the right crossing - the best way to do this is to look for the *original* memid just as
                                            // prior commenst did
                                            q);
                    }




                }
            }
            return null;
        }
    }
}
