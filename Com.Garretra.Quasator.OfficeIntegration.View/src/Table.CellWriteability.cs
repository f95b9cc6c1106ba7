/*
 * Decides, for a table cell, whether it can be written, spread, allocated or reallocated, and
 * explains the result formula behind a cell. The getCellWriteability overload that takes a query
 * coordinate runs quick coordinate checks first. It then asks the query for the writeability of
 * each member in the crossing, and applies balance, statistical, protection and supplement rules
 * to a writeable outcome. The view-coordinate overloads map a cell to data-chunk and query
 * coordinates before delegating, and the spread, reallocation and writeback-type methods build on
 * those results. Formula text combines details fetched from the ODCS service with the cell types
 * and values of the previous query result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using static Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy;
using Com.Garretra.Quasator.OfficeIntegration.Server.Tools.DataUtils;
using Com.Garretra.Quasator.OfficeIntegration.Server.Tools;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Determines the writeability of a cell from its query coordinate and crossing.
        /// </summary>
        public MemberWriteability getCellWriteability(QueryCoordinate qcoord, TupleHM[] tuples, bool spreadingCheck, bool protectedCheck, bool supplementedCheck)
        {
            // Do some inexpensive checks first
            MemberWriteability mw = MemberWriteability.Writeable;
            // An invalid coordinate skips the fast checks, so a crossing alone can still be
            // judged; any non-writeable fast result is returned at once.
            if (qcoord.isValid())
            {
                mw = fastCellWritabilityChecks(qcoord);
                if (mw != MemberWriteability.Writeable)
                {
                    return mw;
                }
            }

            // With no crossing nothing more can be checked, and mw is Writeable here because any
            // other fast result has already returned.
            if (tuples == null)
            {
                return mw;
            }

            Query query = getQuery();
            // These flags are gathered across the tuple loop and used only when the final result
            // is writeable. balanceReadOnly and statNonFreqBalance come from the account member,
            // detail marks any writable roll-up, and rollUp marks one on the time dimension.
            bool balanceReadOnly = false;
            bool rollUp = false;
            bool detail = false;
            bool statNonFreqBalance = false;

            // Each non-filter tuple overwrites mw, so after the loop mw holds the value for the
            // tuple that stopped the loop, or for the last non-filter tuple. If every tuple is a
            // filter, mw stays Writeable. Without spreadingCheck the loop stops at the first value
            // other than Writeable or WritableRollUpMember; with it, at the first value other than
            // Writeable or CrossingHasFormula.
            foreach (TupleHM tuple in tuples)
            {
                Hierarchy hier;

                // FFs need special treatment as they are display only
                if (tuple.hierarchy is DisplayHierarchy)
                {
                    // A display hierarchy is judged through its metadata hierarchy, but the
                    // dimension role checks below still read the tuple's own hierarchy.
                    hier = ((DisplayHierarchy)tuple.hierarchy).metaDataHierarchy;
                }
                else
                {
                    hier = tuple.hierarchy;
                }

                // Ignore any filters because they are always read-only
                if (hier.isFilter())
                {
                    continue;
                }

                if (tuple.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    // The member is cast to AccountMember; if several tuples have the account
                    // role, the last one sets both flags.
                    AccountMember fin = (AccountMember)tuple.member;
                    balanceReadOnly = fin.isBalance();
                    statNonFreqBalance = fin.isStatisticalNonFrequency();
                }

                // The third argument is true here, while isCrossingWritableRollUp passes false for
                // the same lookup.
                mw = query.getMemberWriteability(hier, tuple.member, true);
                // A measure that is writeable only beside a newly added detail member is upgraded
                // to Writeable when the cube's hasNewlyAddedDetailMember returns true for this
                // crossing.
                if (mw == MemberWriteability.MeasureWriteableOnlyIfDetailMemberNewlyAdded && query.cube.hasNewlyAddedDetailMember(tuples))
                {
                    mw = MemberWriteability.Writeable;
                }
                if (mw == MemberWriteability.WritableRollUpMember)
                {
                    detail = true;
                    // Example: a time member reported as WritableRollUpMember sets both detail and
                    // rollUp, while a roll-up on any other dimension sets only detail.
                    if (tuple.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Time)
                    {
                        rollUp = true;
                    }
                }
                // The continue inside the switch resumes the foreach; the break in the default
                // case only leaves the switch, so the break after it ends the loop.
                if (!spreadingCheck)
                {
                    switch (mw)
                    {
                        case MemberWriteability.Writeable:
                        case MemberWriteability.WritableRollUpMember:
                            continue;
                        default:
                            break;
                    }
                    break;
                }
                else if (mw != MemberWriteability.Writeable && mw != MemberWriteability.CrossingHasFormula)
                {
                    break;
                }
            }

            // Only the two writeable outcomes get the further checks; every other value is
            // returned unchanged.
            switch (mw)
            {
                case MemberWriteability.Writeable:
                case MemberWriteability.WritableRollUpMember:
                    // Example: if one dimension yields WritableRollUpMember and the last tuple
                    // yields Writeable, mw ends as Writeable but detail is true, so the cell is
                    // reported as a roll-up.
                    if (detail && (mw == MemberWriteability.Writeable))
                    {
                        // Though the cell is explicitly writeable, this seems to be an indirect update
                        mw = MemberWriteability.WritableRollUpMember;
                    }

                    // A balance account crossed with a time roll-up is refused before any
                    // statistical check runs.
                    if (rollUp && balanceReadOnly)
                    {
                        return MemberWriteability.BalanceRollUpNotWritable;
                    }
                    else if ((mw == MemberWriteability.WritableRollUpMember) && statNonFreqBalance)
                    {
                        return MemberWriteability.StatisticalNonFrequencyRollupNotWritable;
                    }
                    else if (statNonFreqBalance)
                    {
                        // This point is reached only for a non-roll-up statistical non-frequency
                        // cell. Any server hierarchy whose read default member ID is nonzero and
                        // has children makes the cell not writable.
                        var hierarchies = query.getAvailableHierarchies(true);
                        if (hierarchies != null && hierarchies.Length > 0)
                        {
                            foreach (var aHier in hierarchies)
                            {
                                if (aHier.isServer())
                                {
                                    int readDefMID = aHier.getReadDefaultMemberID();
                                    if (readDefMID != 0 && aHier.hasChildren(readDefMID))
                                    {
                                        return MemberWriteability.StatisticalNonFrequencyRollupNotWritable;
                                    }
                                }
                            }
                        }

                        // Next the cell's member of the source hierarchy is located. In a slicer
                        // chunk the index is 0; on rows or columns it is the coordinate's row or
                        // column. With an invalid coordinate, or a chunk that is neither rows nor
                        // columns, rowOrColIndex stays -1 and this check is skipped.
                        var hier = query.cube.getSourceHierarchy();
                        if (hier != null)
                        {
                            int nonSlicerPos;
                            QueryChunk qc = query.getQueryChunkContainingHierarchy(hier.dimensionTypeId, out nonSlicerPos);
                            if (qc != null)
                            {
                                int rowOrColIndex = 0;
                                if (!qc.slicer)
                                {
                                    rowOrColIndex = -1;
                                    if (qcoord.isValid())
                                    {
                                        if (qc == query.rowQueryChunk)
                                        {
                                            rowOrColIndex = qcoord.row;
                                        }
                                        else if (qc == query.columnQueryChunk)
                                        {
                                            rowOrColIndex = qcoord.column;
                                        }
                                    }
                                }
                                if (rowOrColIndex >= 0)
                                {
                                    var mem = qc.getMember(nonSlicerPos, rowOrColIndex);
                                    // A member code that differs from
                                    // AdjustmentType_Default_Write_Member blocks the write; a null
                                    // member or a null code lets the cell through.
                                    if (mem != null && mem.Code != null && mem.Code.CompareTo(AdjustmentType_Default_Write_Member) != 0)
                                    {
                                        return MemberWriteability.StatisticalNonFrequencyRollupNotWritable;
                                    }
                                }
                            }
                        }
                    }
                    // Protection is looked up only for a valid coordinate, and only when the
                    // caller asks for it.
                    if (protectedCheck && qcoord.isValid() && anyProtectionOn(qcoord))
                    {
                        return MemberWriteability.ProtectedMember;
                    }
                    // Create a new coordinate object for storing the measure tuple
                    Crossing crossParam = new Crossing(tuples, query);

                    // The Crossing is built even when supplementedCheck is false; isSupplemented
                    // then receives it with a null second argument.
                    if (supplementedCheck && this.isSupplemented(crossParam, null))
                    {
                        return MemberWriteability.SupplementedMember;
                    }

                    break;
                default:
                    break;
            }
            // Returns WritableRollUpMember or Writeable for cells that passed every rule,
            // otherwise the value that stopped the checks.
            return mw;
        }

        /// <summary>
        /// Maps the view coordinate to data-chunk and then query coordinates and runs the fast
        /// checks before the write crossing is built. It always requests the protection and
        /// supplement checks, and spreadingCheck chooses the loop's stopping rule. The called
        /// overload repeats the fast checks when queryRC is valid.
        /// </summary>
        private MemberWriteability getCellWriteability(ViewCoordinate vcoord, bool spreadingCheck)
        {
            DataChunkCoordinate chunkRC = vcoord.toDataChunkCoordinate(getDataChunk());
            QueryCoordinate queryRC = chunkRC.toQueryCoordinate(this);

            MemberWriteability mw = fastCellWritabilityChecks(queryRC);
            if (mw != MemberWriteability.Writeable)
            {
                return mw;
            }

            TupleHM[] tuple = getWriteCompleteCrossing(vcoord, false);
            return getCellWriteability(queryRC, tuple, spreadingCheck, true, true);
        }

        /// <summary>
        /// The public entry uses the non-spreading rule, so WritableRollUpMember counts as
        /// writeable; isCellSpreadable uses the spreading rule instead.
        /// </summary>
        public MemberWriteability getCellWriteability(ViewCoordinate vcoord)
        {
            return getCellWriteability(vcoord, false);
        }

        /// <summary>
        /// This method should be used only to get rendered cells count of a query chunk.
        /// </summary>
        /// <param name="qc"></param>
        /// <returns></returns>
        public int getRenderedCellsCount(QueryChunk qc)
        {
            // A result of -1 means no count: there are no rendered cells, no chunk, no query, or
            // the chunk is neither the row nor the column chunk or has no index array.
            if (_hasNoRenderCells)
            {
                return -1;
            }

            if (qc == null)
            {
                return -1;
            }
            // return 1 for slicer
            if (qc.slicer)
            {
                return 1;
            }
            Query query = getQuery();
            if (query == null)
            {
                return -1;
            }
            if (qc == query.rowQueryChunk && _rowQueryMemberIndices != null)
            {
                // The count is the number of rendered positions, each stored as an index into the
                // chunk's members.
                return _rowQueryMemberIndices.Length;
            }
            else if (qc == query.columnQueryChunk && _columnQueryMemberIndices != null)
            {
                return _columnQueryMemberIndices.Length;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// This method should be used only to get rendered cell member of a query chunk.
        /// </summary>
        /// <param name="qc"></param>
        /// <param name="hierarchyIndex"></param>
        /// <param name="renderedCellIndex"></param>
        /// <returns></returns>
        public Member getRenderedCellMember(QueryChunk qc, int hierarchyIndex, int renderedCellIndex)
        {
            // Returns null for a missing chunk or query, a chunk that is neither rows nor columns,
            // a missing index array, or a renderedCellIndex outside 0 to Length-1.
            if (qc == null)
            {
                return null;
            }
            // the indices are always 0 for slicer
            if (qc.slicer)
            {
                return qc.getMember(hierarchyIndex, 0);
            }
            Query query = getQuery();
            if (query == null)
            {
                return null;
            }
            if (qc == query.rowQueryChunk
                    && _rowQueryMemberIndices != null
                    && renderedCellIndex >= 0 && renderedCellIndex < _rowQueryMemberIndices.Length)
            {
                // renderedCellIndex is translated into the chunk's own member position; for
                // example, with indices {0, 2, 5}, rendered cell 2 reads chunk position 5.
                return qc.getMember(hierarchyIndex, _rowQueryMemberIndices[renderedCellIndex]);
            }
            else if (qc == query.columnQueryChunk
                    && _columnQueryMemberIndices != null
                    && renderedCellIndex >= 0 && renderedCellIndex < _columnQueryMemberIndices.Length)
            {
                return qc.getMember(hierarchyIndex, _columnQueryMemberIndices[renderedCellIndex]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reports whether the crossing holds a writable roll-up member, and sets timeRollUp when
        /// it lies on the time dimension. Time tuples are checked in the first pass and return at
        /// once. In the second pass, other dimensions count only if their dimension ID is not in
        /// the list from getDimensionsOffTheTable.
        /// </summary>
        private bool isCrossingWritableRollUp(TupleHM[] tuples, out bool timeRollUp)
        {
            Query qry = getQuery();

            timeRollUp = false;
            // if this crossing belongs to non-writeback cube.
            if (!qry.parentsAreWritable())
            {
                // Without writable parents no roll-up can be written, so the result is false and
                // timeRollUp stays false.
                return false;
            }
            // Holds the dimension IDs of every non-time tuple, which are passed to
            // getDimensionsOffTheTable.
            List<int> rawMembers = new List<int>();
            // Starts empty so the Contains check below still works when there are no non-time
            // tuples.
            int[] lnonWributeMem = new int[0];

            // Loop1, with all the dimensions, segregate time-rollup
            foreach (TupleHM tuple in tuples)
            {
                if (tuple.hierarchy.dimensionTypeRole != Constants.DimTypeRole_Time)
                {
                    rawMembers.Add(tuple.hierarchy.dimensionDTO.ID);
                }
                else
                {
                    // Time hierarchy
                    if (getQuery().getMemberWriteability(tuple.hierarchy, tuple.member, false) == MemberWriteability.WritableRollUpMember)
                    {
                        timeRollUp = true;
                        return true;
                    }
                }
            }
            //Non writeback members map
            if (rawMembers.Count > 0)
            {
                // lnonWributeMem receives the dimension IDs returned by getDimensionsOffTheTable;
                // roll-ups on those dimensions are ignored in the second pass.
                lnonWributeMem = getDimensionsOffTheTable(rawMembers.ToArray());
            }

            foreach (TupleHM tuple in tuples)
            {
                if (tuple.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Time)
                {
                    continue;
                }
                if (getQuery().getMemberWriteability(tuple.hierarchy, tuple.member, false) == MemberWriteability.WritableRollUpMember
                    && !lnonWributeMem.Contains(tuple.hierarchy.dimensionDTO.ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the roll-up findings to a writeback type. Without writable parents the type is
        /// always LeafWrite. Precedence is: a non-time roll-up with automatic allocation gives
        /// AutoAllocationWrite, then a time roll-up gives TimeRollUpWrite, then a non-time roll-up
        /// gives NonTimeRollUpWrite, and otherwise LeafWrite.
        /// </summary>
        public WritebackType getWritebackType(TupleHM[] tuples, bool automaticAllocationEnabled)
        {
            if (!getQuery().parentsAreWritable())
            {
                return WritebackType.LeafWrite;
            }
            bool lTimeRollUp = false;
            bool lOtherDimRollUp = false;
            // isCrossingWritableRollUp returns as soon as it finds a time roll-up, so lTimeRollUp
            // and lOtherDimRollUp are never both true.
            if (isCrossingWritableRollUp(tuples, out lTimeRollUp))
            {
                if (!lTimeRollUp)
                    lOtherDimRollUp = true;
            }
            if (lOtherDimRollUp && automaticAllocationEnabled)
            {
                return WritebackType.AutoAllocationWrite;
            }
            else if (lTimeRollUp)
            {
                return WritebackType.TimeRollUpWrite;
            }
            else if (lOtherDimRollUp)
            {
                return WritebackType.NonTimeRollUpWrite;
            }

            return WritebackType.LeafWrite;
        }

        public WritebackType getWritebackType(Crossing crossing, bool automaticAllocationEnabled)
        {
            // Resolves the crossing into tuples against the current query, then applies the same
            // rules.
            TupleHM[] tuples = crossing.getTuples(getQuery());
            return getWritebackType(tuples, automaticAllocationEnabled);
        }

        public bool isCellSpreadable(ViewCoordinate vcoord)
        {
            // Uses the spreading rule, where CrossingHasFormula also counts; WritableRollUpMember
            // and every other value make the cell not spreadable.
            MemberWriteability mw = getCellWriteability(vcoord, true);
            if (mw == MemberWriteability.Writeable || mw == MemberWriteability.CrossingHasFormula)
            {
                return true;
            }
            return false;
        }

        public bool isTableAllocateable()
        {
            // True only when isWriteable(false) holds and a server provider, its TPI and a query
            // all exist.
            if (!isWriteable(false))
            {
                return false;
            }
            var provider = book.serverProvider;
            {
                if (provider == null) return false;
                if (provider.getTPI() == null) return false;
                if (getQuery() == null) return false;
            }
            return true;
        }

        public bool isCellAllocationWeightCompliant(ViewCoordinate vcoord)
        {
            // Adds two requirements to isTableAllocateable: a chunk at the coordinate and
            // automatic allocation being enabled. The cell's value and writeability are not
            // consulted.
            if (!isTableAllocateable())
            {
                return false;
            }
            if (getChunk(vcoord) == null)
            {
                return false;
            }
            if (!automaticAllocationEnabled())
            {
                return false;
            }
            return true;
        }

        public bool isCellReallocatable(DataChunk dch, ViewCoordinate vcoord)
        {
            // Requires a valid coordinate in the given data chunk, a nonzero double value there,
            // and WritableRollUpMember from the non-spreading check. For example, a cell holding
            // 0.0 or a string is never reallocatable.
            DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dch);
            if (!dcoord.isValid())
                return false;

            // The type test also rejects null and boxed non-double values before the cast.
            if (!(dch.value[dcoord.row, dcoord.column] is double))
                return false;
            if ((Double)(dch.value[dcoord.row, dcoord.column]) == 0.0)
                return false;

            if (this.getCellWriteability(vcoord) != MemberWriteability.WritableRollUpMember)
                return false;

            return true;
        }

        public bool isTableReallocatable()
        {
            // Requires allocation support, automatic allocation, and at least one displayed
            // analysis member whose Id is among the cube's writeable analysis members from the
            // TPI.
            if (!isTableAllocateable())
            {
                return false;
            }
            if (!automaticAllocationEnabled())
            {
                return false;
            }

            Cube cube = getQuery().cube;

            int[] writeableMembers = book.serverProvider.getTPI().getWriteableAnalysisMembers(cube);
            // A null or empty list of writeable analysis members ends the check early.
            if(writeableMembers.isNullOrEmpty()) return false;
            
            bool foundWriteable = false;
            foreach (var member in getDisplayedAnalysisMembers())
            {
                if (writeableMembers.Contains(member.Id))
                {
                    foundWriteable = true;
                    break;
                }
            }

            if (!foundWriteable)
            {
                return false;
            }
            return true;
        }

        public bool isCellAllocateable(ViewCoordinate vcoord)
        {
            // The cell must be a non-calculated data cell. After that the write crossing's time
            // member, its analysis member and that member's workflow method decide the result, in
            // that order.
            if (!isTableAllocateable())
            {
                return false;
            }
            Chunk ch = getChunk(vcoord);
            if (ch == null)
            {
                return false;
            }
            if (ch.type != Chunk.ChunkType.Data)
            {
                return false;
            }
            DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate((DataChunk)ch);
            if (((DataChunk)ch).attributeMap.isCalculatedMember(dcoord))
            {
                return false;
            }
            TupleHM[] tc = getWriteCompleteCrossing(vcoord, false);
            Query query = getQuery();
            Hierarchy timeHier = query.cube.getTimeHierarchy();
            if (timeHier != null)
            {
                Member timeMbr = null;
                // Tuples are matched by metadata Id; if several tuples match the time hierarchy,
                // the last one is used.
                foreach (TupleHM tup in tc)
                {
                    if (((MetaDataEntity)(tup.hierarchy)).Id == ((MetaDataEntity)timeHier).Id)
                    {
                        timeMbr = tup.member;
                    }
                }
                if (timeMbr != null)
                {
                    // The cell is rejected when its time member has children in the time
                    // hierarchy; a crossing without a time member skips this check.
                    bool isLeaf = timeHier.hasChildren(timeMbr);
                    if (isLeaf)
                    {
                        return false;
                    }
                }
            }

            Hierarchy analysisHier = query.cube.getAnalysisHierarchy();

            // With no analysis hierarchy in the cube, or no member of it in the crossing, the cell
            // is not allocatable.
            if (analysisHier == null)
                return false;

            Member analysisMbr = null;
            foreach (TupleHM tup in tc)
            {
                if (((MetaDataEntity)(tup.hierarchy)).Id == ((MetaDataEntity)analysisHier).Id)
                {
                    analysisMbr = tup.member;
                }
            }
            if (analysisMbr == null)
                return false;

            TargetProviderInterface tpi = book.serverProvider.getTPI();
            // The TPI must list the analysis member as writeable for this cube before its workflow
            // method is looked up.
            if (!tpi.isWriteableAnalysisMember(analysisMbr, query.cube))
            {
                return false;
            }
            WorkflowMethod wfm = tpi.getWorkflowMethod(analysisMbr);

            // Only BottomUp and HybridBottomUp can allow allocation; TopDown, HybridTopDown and
            // any other method return false.
            switch (wfm)
            {
                case WorkflowMethod.BottomUp:
                case WorkflowMethod.HybridBottomUp:
                    {
                        int targetDimension = tpi.getTargetDimension();
                        bool isAllocteable = false;

                        // Filter tuples are skipped. Off the target dimension, when parents are
                        // writable, a member with children rejects the cell unless its role is
                        // parameter or time-delta parameter. On the target dimension, a virtual
                        // member is replaced by its parent, and a non-virtual one rejects the cell
                        // while automatic allocation is enabled.
                        foreach (TupleHM tup in tc)
                        {
                            if (tup.hierarchy.isFilter())
                            {
                                continue;
                            }
                            if (tup.member.dimensionDTO.ID != targetDimension)
                            {
                                if (query.parentsAreWritable())
                                {
                                    if (tup.hierarchy.dimensionTypeRole != (int)ParameterInterface.dimensionTypeRole.PARAMETER
                                        && tup.hierarchy.dimensionTypeRole != (int)ParameterInterface.dimensionTypeRole.TIMEDELTAPARAMETER
                                        && tup.hierarchy.hasChildren(tup.member))
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                Member member1 = tup.member;
                                if (member1.isVirtual())
                                {
                                    member1 = tup.hierarchy.getParent(member1);
                                }
                                else
                                {
                                    if (this.automaticAllocation != null && this.automaticAllocation.enabled)
                                    {
                                        // Works for cross dimensional rules. Don't do anything.
                                        return false;
                                    }
                                }
                                if (tup.hierarchy.hasChildren(member1))
                                {
                                    // The cell becomes allocatable once a target-dimension member,
                                    // or the parent of a virtual member, has children; later
                                    // tuples can still reject it.
                                    isAllocteable = true;
                                }
                            }
                        }
                        // False when no target-dimension tuple had a member with children.
                        return isAllocteable;
                    }
                case WorkflowMethod.TopDown:
                case WorkflowMethod.HybridTopDown:
                    {
                        return false;
                    }
                default:
                    {
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// getValueForDisplay without directly modifying raw data in the CellValue object
        /// </summary>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public double getValueForDisplay(double originalValue, Query.balanceType bt, bool isStatisticalBalance)
        {
            // Delegates to the query with the table's flipDebits, flipCredits and scale settings,
            // so every display conversion uses the same table-level options.
            return getQuery().getValueForDisplay(originalValue, bt, isStatisticalBalance, this.flipDebits, this.flipCredits, this.scale);
        }

        public double getValueForWriteback(double originalValue, Query.balanceType bt, bool isStatisticalBalance)
        {
            // Passes the same three table settings to the query's writeback conversion as
            // getValueForDisplay passes to the display one.
            return getQuery().getValueForWriteback(originalValue, bt, isStatisticalBalance, this.flipDebits, this.flipCredits, this.scale);
        }

        /// <summary>
        /// getValueForWriteback without directly modifying raw data in the CellValue object
        /// </summary>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public override double getValueForWriteback(TupleHM[] tuples, double originalValue)
        {
            // Derives the balance type and the statistical-balance flag from the crossing itself,
            // so cells on different accounts can convert differently.
            Query qry = getQuery();
            Query.balanceType bt = qry.getCrossingBalanceType(tuples);
            bool isStatisticalBalance = qry.isStatisticalBalance(tuples);

            return getValueForWriteback(originalValue, bt, isStatisticalBalance);
        }

        QueryCoordinate getQueryCoordinate(ViewCoordinate vcoord)
        {
            // Returns QueryCoordinate.Invalid for a cell outside any data chunk, such as a header;
            // the result lookups below turn that into Unknown, false or NaN.
            Chunk chunk = getChunk(vcoord);
            if (chunk == null || chunk.type != Chunk.ChunkType.Data)
            {
                return QueryCoordinate.Invalid;
            }
            return vcoord.toDataChunkCoordinate((DataChunk)chunk).toQueryCoordinate(this);
        }

        public CellTypes getQueryResultCellType(ViewCoordinate vcoord)
        {
            QueryCoordinate query = getQueryCoordinate(vcoord);
            if (!query.isValid())
            {
                return CellTypes.Unknown;
            }
            Query qry = this.getQuery();
            if (qry == null)
            {
                return CellTypes.Unknown;
            }
            // Cell types come from the previous query result; when it carries none, the type is
            // Unknown.
            if (!qry.previousResult.hasResultsCellTypes())
            {
                return CellTypes.Unknown;
            }
            return Query.getCellType(qry.previousResult.resultsCellTypes(query));
        }

        FormulaDetails getQueryResultFormulaDetails(ViewCoordinate vcoord)
        {
            // Returns null when the cell has no result formula, the provider is missing or logged
            // out, there is no query or cube, or no ODCS service; otherwise it asks the server for
            // formula details of the cell's read crossing.
            if (!hasQueryResultFormula(vcoord))
            {
                return null;
            }
            if (book == null || book.serverProvider == null || !book.serverProvider.isLoggedIn())
            {
                return null;
            }
            Query qry = getQuery();
            if (qry == null || qry.cube == null)
            {
                return null;
            }
            var provider = book.serverProvider;
            ODCSWebServiceInterface odcs = provider.getODCS();
            if (odcs == null)
            {
                return null;
            }
            FormulaDetails fd = null;
            try
            {
                TupleHM[] tc = getReadCompleteCrossing(vcoord, false);

                ArrayList aldimtype = new ArrayList();
                ArrayList almembers = new ArrayList();
                // Only server-defined hierarchies with server-defined members go into the request,
                // and both lists are appended together so they stay aligned by index.
                foreach (TupleHM tuple in tc)
                {
                    // Only defined members
                    if (tuple.hierarchy.isServer() && tuple.member.isServer())
                    {
                        aldimtype.Add(tuple.hierarchy.dimensionTypeId);
                        almembers.Add(tuple.member.Id);
                    }
                }

                getFormulaDetailsRequest fdreq = new getFormulaDetailsRequest();
                fdreq.vcubeId = qry.cube.Id;
                // ArrayList.ToArray with typeof(int) produces typed int arrays, which are then
                // cast for the request fields.
                fdreq.dimTypeIdList = (int[])aldimtype.ToArray(typeof(int));
                fdreq.memberIdList = (int[])almembers.ToArray(typeof(int));
                // Send Locale IDs from server settings.
                fdreq.localeIdList = provider.getLocaleids();

                fd = odcs.getFormulaDetails(fdreq).formulaDetails;
            }
            catch
            {
                // Any exception while building the crossing or calling the service yields null
                // instead of propagating.
                return null;
            }
            return fd;
        }

        /// <summary>
        /// Gets the formula text for a query result cell
        /// </summary>
        /// <param name="vcoord"></param>
        /// <returns></returns>
        public string getQueryResultFormulaText(ViewCoordinate vcoord)
        {
            // Builds a multi-line text: a heading with the formula type and target dimension type
            // code, then tab-indented lines for the formula text, the right-hand tuples and the
            // description, and finally an explanation line if any tuple was flagged invalid.
            FormulaDetails fd = getQueryResultFormulaDetails(vcoord);
            if (fd == null)
            {
                return null;
            }

            Query qry = getQuery();
            if (qry == null || qry.cube == null)
            {
                return null;
            }

            Global.DebugMessage("FormulaDetails fetched for formula ID " + fd.formulaId.ToString() + ".", Global.DebugMessageLevel.Dev);

            // get formula type
            string formulaType = "";
            // The cell type chooses the formula type label; any type not listed here falls back to
            // FMSUnknown.
            CellTypes ct = getQueryResultCellType(vcoord);
            if (ct == CellTypes.PlanningModelingFormula)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeModeling");
            }
            else if (ct == CellTypes.ProvisionalDriverFormula)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeDriver");
            }
            else if (ct == CellTypes.ReportingFormula)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeReporting");
            }
            else if (ct == CellTypes.ModelingFormulaRollup)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeModelingRollUp");
            }
            else if (ct == CellTypes.DriverFormulaRollup)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeDriverRollUp");
            }
            else if (ct == CellTypes.ReportingFormulaVCRollup)
            {
                formulaType = _rmT.GetString("FMSGetFormulaTextFormulaTypeReportingRollUp");
            }
            else
            {
                formulaType = _rmT.GetString("FMSUnknown");
            }

            // get LHS
            string dimTypeID = "";
            // The target's dimension type code comes from the cube's hierarchy for fd.dimTypeId,
            // or FMSUnknown when the cube has none.
            Hierarchy dimTypeFromKey = qry.cube.getHierarchyByDimensionType(fd.dimTypeId);
            if (dimTypeFromKey != null)
            {
                dimTypeID = dimTypeFromKey.dimensionTypeCode;
            }
            else
            {
                dimTypeID = _rmT.GetString("FMSUnknown");
            }

            string text = String.Format(_rmT.GetString("FMSGetFormulaTextDimType"), formulaType, dimTypeID);

            // get RHS formula text
            if (fd.formulaText != null && fd.formulaText.Length > 0)
            {
                string formulaText = fd.formulaText;
                // Formula text longer than Table_FormulaText_FormulaMaxDisplayChars is cut to that
                // length and followed by the truncation marker.
                if (formulaText.Length > Constants.Table_FormulaText_FormulaMaxDisplayChars)
                {
                    formulaText = formulaText.Substring(0, Constants.Table_FormulaText_FormulaMaxDisplayChars) + _rmT.GetString("FMSGetFormulaTextFormulaTruncated");
                }

                text += "\n\t" + String.Format(_rmT.GetString("FMSGetFormulaTextFormula"), formulaText);
            }

            // get RHS dimensions and their respective members
            bool showInvalidTupleExplanation = false;
            // Tuples are shown only when both code arrays are non-empty and of equal length,
            // because entries are paired by index.
            if (fd.rhsDimTypeCodes != null
                && fd.rhsDimTypeCodes.Length != 0
                && fd.rhsMemberCodes != null
                && fd.rhsMemberCodes.Length != 0
                && fd.rhsDimTypeCodes.Length == fd.rhsMemberCodes.Length
                )
            {
                string tupleFormatString = _rmT.GetString("FMSGetFormulaTextFormulaRHSTuple");
                string tupleSeparator = _rmT.GetString("FMSGetFormulaTextFormulaRHSTupleSeparator");
                string tupleInvalidFormatString = _rmT.GetString("FMSGetFormulaTextFormulaRHSTupleInvalid");

                string tupleFormatted = "";
                // Members are checked only when the cell's result value is NaN; each invalid pair
                // gets the invalid marker placed before its formatted text.
                bool shouldCheckTupleMembers = double.IsNaN(getQueryResultValue(vcoord));
                for (int i = 0; i < fd.rhsDimTypeCodes.Length; i++)
                {
                    if (shouldCheckTupleMembers)
                    {
                        bool isTupleMemberInvalid = false;
                        // A pair is invalid when the cube has no hierarchy for its dimension type
                        // code, or that hierarchy has no member with its member code.
                        Hierarchy tupleDimTypeFromKey = qry.cube.getHierarchyByDimensionType(fd.rhsDimTypeCodes[i]);
                        if (tupleDimTypeFromKey == null)
                        {
                            isTupleMemberInvalid = true;
                        }
                        else if (tupleDimTypeFromKey.getMember(fd.rhsMemberCodes[i]) == null)
                        {
                            isTupleMemberInvalid = true;
                        }

                        if (isTupleMemberInvalid)
                        {
                            showInvalidTupleExplanation = true;
                            tupleFormatted += tupleInvalidFormatString;
                        }
                    }

                    tupleFormatted += String.Format(tupleFormatString, fd.rhsDimTypeCodes[i], fd.rhsMemberCodes[i]);

                    // The separator goes between pairs but not after the last; for example, three
                    // pairs give A, separator, B, separator, C.
                    if (i < fd.rhsDimTypeCodes.Length - 1)
                    {
                        tupleFormatted += tupleSeparator;
                    }
                }

                text += "\n\t" + String.Format(_rmT.GetString("FMSGetFormulaTextFormulaRHS"), tupleFormatted);
            }

            // get description
            if (fd.targetDescription != null
                && fd.targetDescription.Length > 0
                )
            {
                text += "\n\t" + String.Format(_rmT.GetString("FMSGetFormulaTextDescription"), fd.targetDescription);
            }

            // show invalid tuple explanation
            if (showInvalidTupleExplanation)
            {
                // The explanation is appended once, however many pairs were invalid.
                text += "\n" + _rmT.GetString("FMSGetFormulaTextFormulaRHSTupleInvalidExplanation");
            }

            return text;
        }


        /// <summary>
        /// Indicates whether query result is available and if the input view coordinate
        /// has a result-formula assigned to it.
        /// </summary>
        public bool hasQueryResultFormula(ViewCoordinate vcoord)
        {
            // True only for a data-chunk cell whose query coordinate is flagged as a formula
            // result in the previous query result.
            Chunk chunk = getChunk(vcoord);
            if (chunk == null || chunk.type != Chunk.ChunkType.Data)
            {
                return false;
            }
            QueryCoordinate query = vcoord.toDataChunkCoordinate((DataChunk)chunk).toQueryCoordinate(this);
            return hasQueryResultFormula(query);
        }

        bool hasQueryResultFormula(QueryCoordinate qcoord)
        {
            if (!qcoord.isValid())
            {
                return false;
            }
            Query qry = this.getQuery();
            if (qry == null)
            {
                return false;
            }
            // A previous result that carries no formula flags reports no formula for any cell.
            if (!qry.previousResult.hasIsFormulaResult())
            {
                return false;
            }
            return qry.previousResult.isFormulaResult(qcoord);
        }

        /// <summary>
        /// If query result is available for the query result cell in question
        /// then this function returns the cell value as made available by
        /// the query result.  Never returns null.  Instead, NaN is returned
        /// if access to the cell results was unavailable.
        /// </summary>
        /// <param name="qcoord"></param>
        /// <returns></returns>
        public double getQueryResultValue(QueryCoordinate qcoord)
        {
            if (!qcoord.isValid())
            {
                return Double.NaN;
            }
            Query qry = getQuery();
            if (qry == null)
            {
                return Double.NaN;
            }
            // Reads the value from the previous query result; values are not recomputed here.
            return qry.previousResult.results(qcoord);
        }
        /// <summary>
        /// If query result is available for the query result cell in question
        /// then this function returns the cell value as made available by
        /// the query result.  Never returns null.  Instead, NaN is returned
        /// if access to the cell results was unavailable.
        /// </summary>
        /// <param name="vcoord"></param>
        /// <returns></returns>
        public double getQueryResultValue(ViewCoordinate vcoord)
        {
            // The view coordinate is validated first; a valid cell outside any data chunk still
            // ends as NaN through the Invalid query coordinate.
            if (!vcoord.isValid())
            {
                return Double.NaN;
            }
            return getQueryResultValue(getQueryCoordinate(vcoord));
        }

        public object[,] getCDAStyleHeader()
        {
            // Builds a 3x3 grid. The first row holds the styles label, the scale label and the
            // scale. The second and third rows hold the debits and credits labels, each followed
            // by 1 when the matching flip flag is off and -1 when it is on.
            object[,] styles = new object[,]
            {
                                        { _rmT.GetString("FMSCDAStyleHeaderStyles"), _rmT.GetString("FMSCDAStyleHeaderScale"), this.scale },
                                        { "",  _rmT.GetString("FMSCDAStyleHeaderDebitsPositive"), null },
                                        { null, null, null }
            };
            // Example: with flipDebits false and flipCredits true, the last column holds 1 in the
            // second row and -1 in the third.
            styles[1, 2] = !this.flipDebits ? 1 : -1;
            styles[2, 0] = "";
            styles[2, 1] = _rmT.GetString("FMSCDAStyleHeaderCreditsNegative");
            styles[2, 2] = !this.flipCredits ? 1 : -1;

            return styles;
        }

        public Cube[] getCompatibleCubes()
        {
            // bOverride defaults to false, so an editable table gets null.
            return getCompatibleCubes(false);
        }

        public Cube[] getCompatibleCubes(bool bOverride)
        {
            // searchWithDimAndHierIds defaults to false.
            return getCompatibleCubes(bOverride, false);
        }
        public Cube[] getCompatibleCubes(bool bOverride, bool searchWithDimAndHierIds)
        {
            // An editable table gets null unless bOverride is set; a read-only table, or an
            // override, goes on to the query's compatibility check over every cube response in the
            // book.
            if (!readOnly && !bOverride)
            {
                return null;
            }

            Query qry = getQuery();
            if (qry == null)
            {
                return null;
            }
            int[] cubeIndexes;
            // cubeIndexes is filled together with the responses and passed on with them.
            VCubeResponse[] vcr = book.getAllVCubeResponses(out cubeIndexes);
            return qry.getCompatibleCubes(vcr, cubeIndexes, searchWithDimAndHierIds);

        }

        public Member[] getFilteredSlicerMembers(int dimensionTypeId)
        {
            // The second argument defaults to false.
            return getFilteredSlicerMembers(dimensionTypeId, false);
        }
    }
}
