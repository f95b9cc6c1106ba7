/*
 * Adds member-navigation behaviour to the Table view: member style bundles, drill down and up,
 * expand and collapse, hide, availability checks for protect and filter actions, and a leaf-level
 * detail query for a data cell. Availability checks share a pattern of guards: frozen cells, no
 * rendered cells, a QueryChunk found at the view coordinate by getQueryChunk, navigability, and
 * the budget mode reported by the server's target provider. The drill, expand, collapse and hide
 * actions first re-run their own check, then edit the members of that QueryChunk at the hierarchy
 * and member index it returns, and then call maintainAndRefresh. Drill actions raise a selection
 * change event only after the refresh, so the selection lands in the rebuilt data area. Style
 * order is stored as dimension type codes in _styleOrderDimensionTypeCodes and is resolved against
 * the current cube each time it is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /* Represents a view containing metadata dimensions and
     * data hierarchies. */
    public partial class Table : View, ClientCalculatedMemberInterface,
        SortInterface, FilterInterface, TableInformationInterface
    {

        // ************** Style Information Methods ***************

        public MemberStyleBundle[] getMemberStyleBundles(Hierarchy hierarchy)
        {
            // Groups the navigable members of the style hierarchy that matches the given hierarchy
            // by the style name each member carries, giving one bundle per distinct name. Every
            // missing input, a hierarchy with no members and a case where no member has a style
            // all return null, not an empty array.
            if (hierarchy == null)
            {
                return null;
            }

            Query query = getQuery();

            if (query == null)
            {
                return null;
            }

            Cube cube = query.cube;

            if (cube == null)
            {
                return null;
            }

            // The style hierarchy is found by dimension type id among _styleHierarchies, so the
            // hierarchy passed in only selects which one is used.
            QueryHierarchy queryHierarchy = getStyleHierarchy(hierarchy);

            if (queryHierarchy == null)
            {
                return null;
            }

            // For member property hierarchies, the query hierarchy is reset and member formatting
            // is switched on before its members are read. The reset therefore happens on every
            // call for that kind of hierarchy.
            if (hierarchy.isMemberProperty())
            {
                queryHierarchy.reset();
                queryHierarchy.memberFormatting = true;
            }

            Member[] members = queryHierarchy.getNavigableMembersFlat(cube, query);

            if (members == null || members.Length == 0)
            {
                return null;
            }

            // Names for all the members are requested in one call before the loop, which then asks
            // for style data one member at a time.
            Hierarchy metaDataHierarchy = queryHierarchy.getMetaDataHierarchy(cube, query);

            if (metaDataHierarchy != null)
            {
                metaDataHierarchy.fetchMemberStrings(members.Select(member => member.Id).ToArray(), MetaDataEntity.DisplayMode.Name);
            }

            // Maps each style name to its bundle, so the same name on many members yields one
            // bundle.
            Hashtable styleNameVMSBHash = new Hashtable();

            for(int i = 0; i < members.Length; i++)
            {
                // A null or empty style name means the member has no style and is left out of
                // every bundle.
                string styleName = queryHierarchy.getMemberData(members[i].Id, query.cube, query);
                if (styleName != null && styleName.CompareTo("") != 0)
                {
                    MemberStyleBundle vmsb = null;
                    if (!styleNameVMSBHash.ContainsKey(styleName))
                    {
                        vmsb = new MemberStyleBundle();
                        vmsb.styleName = styleName;
                        styleNameVMSBHash[styleName] = vmsb;
                    }
                    else
                    {
                        vmsb = (MemberStyleBundle)styleNameVMSBHash[styleName];
                    }

                    if (vmsb != null)
                    {
                        // The bundle's member array is rebuilt on each addition by copying the old
                        // array and appending, so members keep the order they had in the flat
                        // navigable list.
                        ArrayList membersList = new ArrayList();
                        if (vmsb.members != null)
                        {
                            membersList.AddRange(vmsb.members);
                        }
                        membersList.Add(members[i]);

                        vmsb.members = (Member[])membersList.ToArray(typeof(Member));
                    }
                }
            }


            // Values is never null on a Hashtable, so in practice only the count decides this. No
            // bundles means no member had a non-empty style name.
            if (styleNameVMSBHash.Values == null || styleNameVMSBHash.Values.Count <= 0)
            {
                return null;
            }
            ArrayList resultList = new ArrayList();

            // Bundles come out in Hashtable enumeration order, which does not follow the order in
            // which style names were first seen.
            foreach (MemberStyleBundle memberStyleBundle2 in styleNameVMSBHash.Values)
            {
                resultList.Add(memberStyleBundle2);
            }

            return (MemberStyleBundle[])resultList.ToArray(typeof(MemberStyleBundle));
        }


        /* Sets the order in which the style hierarchies
         * apply to the current view here, stored as the
         * dimension type codes of the given hierarchies.
         * Parameters: An array of Hierarchy
         * Returns: None
         */
        public void setMemberStyleHierarchyOrder(
            Hierarchy[] hierarchies)
        {
            // A null or empty argument clears the order to an empty array rather than null.
            if (hierarchies == null || hierarchies.Length == 0)
            {
                _styleOrderDimensionTypeCodes = new string[0];
                return;
            }

            ArrayList dimTypeCodesList = new ArrayList();

            // Null entries are skipped, so the stored order can be shorter than the array passed
            // in. Only dimensionTypeCode is kept, not the Hierarchy objects.
            for(int i = 0; i < hierarchies.Length; i++)
            {
                if (hierarchies[i] != null)
                {
                    dimTypeCodesList.Add(hierarchies[i].dimensionTypeCode);
                }
            }

            _styleOrderDimensionTypeCodes = (string[])dimTypeCodesList.ToArray(typeof(string));
        }

        /* Gets the hierarchies ordered in the way the
         * style hierarchies apply to the current view here.
         * The most direct member
         * will have its style name applied.
         * Parameters: None
         * Returns: An array of Hierarchy;
         */
        public Hierarchy[] getMemberStyleHierarchyOrder()
        {
            // Returns null when there is no query or cube, but an empty array when no order has
            // been stored.
            Query query = getQuery();
            if (query == null)
            {
                return null;
            }

            Cube cube = query.cube;
            if (cube == null)
            {
                return null;
            }

            ArrayList hierarchyList = new ArrayList();

            // Each stored code is looked up in the current cube. Codes the cube no longer has are
            // dropped silently, so the result can hold fewer hierarchies than were set.
            if (_styleOrderDimensionTypeCodes != null && _styleOrderDimensionTypeCodes.Length > 0)
            {
                for (int i = 0; i < _styleOrderDimensionTypeCodes.Length; i++)
                {
                    Hierarchy hierarchy = cube.getHierarchyByDimensionType(_styleOrderDimensionTypeCodes[i]);
                    if (hierarchy != null)
                    {
                        hierarchyList.Add(hierarchy);
                    }
                }
            }

            return (Hierarchy[])hierarchyList.ToArray(typeof(Hierarchy));
        }

        public QueryHierarchy getStyleHierarchy(Hierarchy hierarchy)
        {
            // Returns the first entry of _styleHierarchies whose dimension type id, resolved
            // through the current query, equals the hierarchy's dimensionTypeId. Null if none
            // matches or if there is no query.
            if (hierarchy == null)
            {
                return null;
            }

            if (_styleHierarchies == null || _styleHierarchies.Length == 0)
            {
                return null;
            }

            Query query = getQuery();

            if (query == null)
            {
                return null;
            }
            for (int i = 0; i < _styleHierarchies.Length; i++)
            {
                if (_styleHierarchies[i].getDimTypeId(query) == hierarchy.dimensionTypeId)
                {
                    return _styleHierarchies[i];
                }
            }
            return null;
        }
        /**********************************************************/

        /*
         * Returns the position that the selection should be on,
         * following a drill up or drill down verb.
         * Given: The type of chunk that the selection is in prior
         * to the drill verb, and the view coordinate prior to the
         * drill verb.
         */
        private ViewCoordinate getPostDrillViewCoordinate(Chunk.ChunkType ctype, 
            ViewCoordinate preVcoord)
        {
            // The data chunk is read on every call and assumed to exist. Example: with the data
            // chunk starting at row 5, column 3, a row-header selection at (8,1) moves to (5,1),
            // and a column-header selection at (2,7) moves to (2,3).
            Chunk dataChunk = getExistingChunk(Chunk.ChunkType.Data);
            ViewCoordinate retVC = ViewCoordinate.Invalid;
            if (ctype == Chunk.ChunkType.RowHeader)
            {
                retVC = new ViewCoordinate(dataChunk.startRow, preVcoord.column);
            }
            else if (ctype == Chunk.ChunkType.ColumnHeader)
            {
                retVC = new ViewCoordinate(preVcoord.row, dataChunk.startColumn);
            }
            else
            {
                // Any chunk type other than a row or column header sends the selection to the
                // top-left data cell.
                retVC = new ViewCoordinate(dataChunk.startRow, dataChunk.startColumn);
            }
            return retVC;

        }

        public bool checkDrillDownEnabled(ViewCoordinate vcoord)
        {
            // The order of checks matters: a member and hierarchy must exist at the coordinate
            // before the query chunk is consulted. Drilling down is only offered when the member
            // has children in its hierarchy.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            Member m = getMember(vcoord);
            if ((object)m == null)
            {
                return false;
            }

            Hierarchy h = getHierarchy(vcoord, true);
            if ((object)h == null)
            {
                return false;
            }
            int hierarchyIndex;
            int memberIndex;

            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            //metadata chunks and existing OM chunks
            if (queryChunk == null)
            {
                return false;
            }
            //client side cmbrs, sigs, zeroes, marks, et al.
            if (!queryChunk.isNavigable(hierarchyIndex, getQuery()))
            {
                return false;
            }

            //For the hierarchy, are there children?
            if (h.hasChildren(m))
            {
                    return true;
            }

            return false;
        }

        public void DrillDown(int row_View, int column_View, object userInfo)
        {
            // The chunk is read before the drill because its type, taken from the layout before
            // the change, decides where the selection goes afterwards.
            ViewCoordinate vcoord = new ViewCoordinate(row_View, column_View);
            Chunk existingChunk = getChunk(vcoord);

            if (!checkDrillDownEnabled(vcoord))
            {
                return;
            }
            int hierarchyIndex;
            int memberIndex;

            // Query Chunk check is superfluous here
            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return;
            }
            // Drill down replaces the member at this position with its children, unlike Expand,
            // which inserts children beside the member and keeps it.
            Member member = queryChunk.getMember(hierarchyIndex, memberIndex);
            // Call the desired subset of members
            queryChunk.setMembers(hierarchyIndex, memberIndex, 
                getHierarchy(vcoord, true).getMembers(member, false, false));


            // The selection event is raised only after maintainAndRefresh, so the data chunk start
            // used by getPostDrillViewCoordinate reflects the rebuilt layout.
            maintainAndRefresh(vcoord);

            SelectionChangeEventArgs evt = new SelectionChangeEventArgs(
                getPostDrillViewCoordinate(existingChunk.type, vcoord));
            invokedViewDependencyAttributeChangeEvent(this, evt);
        }

        public bool checkDrillUpEnabled(ViewCoordinate vcoord)
        {
            // Mirrors checkDrillDownEnabled, but requires the member to have a parent instead of
            // children.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            Member m = getMember(vcoord);
            if ((object)m == null)
            {
                return false;
            }

            Hierarchy h = getHierarchy(vcoord, true);
            if ((object)h == null)
            {
                return false;
            }
            int hierarchyIndex;
            int memberIndex;

            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            //metadata chunks and existing OM chunks
            if (queryChunk == null)
            {
                return false;
            }
            //client side cmbrs, sigs, zeroes, marks, et al.
            if (!queryChunk.isNavigable(hierarchyIndex, getQuery()))
            {
                return false;
            }

            //For the hierarchy, is there a parent?
            if (h.getParent(m) != null)
            {
                    return true;
            }

            return false;
        }
        
        public void DrillUp(int row_View, int column_View, object userInfo)
        {
            ViewCoordinate vcoord = new ViewCoordinate(row_View, column_View);
            Chunk existingChunk = getChunk(vcoord);
            if (!checkDrillUpEnabled(vcoord))
            {
                return;
            }
            int hierarchyIndex;
            int memberIndex;

            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return;
            }
            Member member = queryChunk.getMember(hierarchyIndex, memberIndex);
            Query query = getQuery();
            if (query == null) {
                return;
            }
            // The final true argument is passed the same way in DrillDown's getHierarchy, Expand
            // and Collapse.
            Hierarchy hier = queryChunk.getHierarchy(hierarchyIndex, memberIndex, query.cube, query, true);

            // Obtain parent node
            // One or two levels up
            Member leftmostMember = hier.getParent(member);
            // The check only guarantees a parent; the grandparent may be null, which picks the
            // top-level branch below.
            Member parentMember = hier.getParent(leftmostMember);
            
            Member[] members;
            if (parentMember == null)
                members = hier.getMembers(false, false);
            else
                members = hier.getMembers(parentMember, false, false);

            // Call the desired subset of members
            queryChunk.setMembers(hierarchyIndex, memberIndex, members);


            maintainAndRefresh(vcoord);

            // Unlike DrillDown, the event also carries the parent member and hierarchy, along with
            // the target coordinate.
            SelectionChangeEventArgs evt = new SelectionChangeEventArgs(
                getPostDrillViewCoordinate(existingChunk.type, vcoord), 
                leftmostMember, hier);
            invokedViewDependencyAttributeChangeEvent(this, evt);
        }

        /*
         * Returns the query collapse information at the vcoord specified
         *
         * Parameters: vcoord The coordinate that we want to get hierarchy, members, and query chunk stuff at
         * out Member out The member at the view coordinate
         * out Hierarchy out The hierarchy at the view coordinate
         * out int out The index of the hierarchy query chunk at the view coordinate
         * out int out The index of the member at the specified query chunk
         * out QueryChunk out The query chunk at the view coordinate
         * A bool specifying if we found the info we wanted, true if found
         */
        private bool getCollapseExpandInformation(ViewCoordinate vcoord, out Member m, 
            out Hierarchy h, out int hierarchyIndex, out int memberIndex,
            out QueryChunk queryChunk)
        {
            // Every out parameter is set before the first early return, so callers always see
            // defined values (null or -1) on failure.
            h = null;
            hierarchyIndex = -1;
            memberIndex = -1;
            queryChunk = null;
            m = getMember(vcoord);
            if ((object)m == null)
            {
                return false;
            }

            h = getHierarchy(vcoord, true);
            if ((object)h == null)
            {
                return false;
            }
            // A member without children can be neither expanded nor collapsed, so this information
            // lookup fails for leaves.
            if (!h.hasChildren(m))
            {
                return false;
            }
            queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            //Metadata chunks and existing OM chunks
            if (queryChunk == null)
            {
                return false;
            }
            //Client side cmbrs, sigs, zeroes, marks, et al.
            if (!queryChunk.isNavigable(hierarchyIndex, getQuery()))
            {
                return false;
            }
            return true;
        }

        public bool checkCollapseOrExpandEnabled(ViewCoordinate vcoord)
        {
            // The two private checks are complementary: for a member that passes
            // getCollapseExpandInformation, exactly one of them is true. So this returns true
            // whenever that lookup succeeds and cells are not frozen or unrendered.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            Member m;

            Hierarchy h;

            int hierarchyIndex;

            int memberIndex;

            QueryChunk queryChunk;

            if (!getCollapseExpandInformation(vcoord, out m, out h,
                out hierarchyIndex, out memberIndex, out queryChunk))
            {
                return false;
            }

            return (checkCollapseEnabled(m, h, hierarchyIndex, memberIndex, queryChunk) ||
                checkExpandEnabled(m, h, hierarchyIndex, memberIndex, queryChunk));
        }

        public bool checkExpandEnabled(ViewCoordinate vcoord)
        {
            // Public wrapper that runs the shared guards and then decides expandability from the
            // neighbouring local member.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            Member m;

            Hierarchy h;

            int hierarchyIndex;

            int memberIndex;

            QueryChunk queryChunk;

            if (!getCollapseExpandInformation(vcoord, out m, out h, 
                out hierarchyIndex, out memberIndex, out queryChunk))
            {
                return false;
            }

            return checkExpandEnabled(m, h, hierarchyIndex, memberIndex, queryChunk);
        }

        private bool checkExpandEnabled(Member m, Hierarchy h, int hierarchyIndex,
            int memberIndex, QueryChunk queryChunk)
        {
            // In a reversed hierarchy, children are placed before their parent, so the neighbour
            // checked is the previous member, not the next one.
            if (queryChunk.hierarchies[hierarchyIndex].isReversed())
            {
                // If nothing precedes the member, no child can be shown, so the member counts as
                // not yet expanded.
                if (queryChunk.isFirstLocalMember(hierarchyIndex, memberIndex, false))
                {
                    return true;
                }
                Member prevMember = queryChunk.getPreviousLocalMember(hierarchyIndex,
                    memberIndex, false);
                // A neighbour whose parent is not this member means the member's children are not
                // shown next to it, so it can be expanded.
                if (h.getParent(prevMember) != m)
                {
                    return true;
                }
            }
            else
            {
                // In normal order, children follow their parent. The last local member therefore
                // has no visible children and can be expanded.
                if (queryChunk.isLastLocalMember(hierarchyIndex, memberIndex, false))
                {
                    return true;
                }
                Member nextMember = queryChunk.getNextLocalMember(hierarchyIndex,
                    memberIndex, false);
                if (h.getParent(nextMember) != m)
                {
                    return true;
                }
            }
            return false;
        }

        public void Expand(int row_View, int column_View, object userInfo)
        {
            // Single-level expand: only the member's direct children are inserted.
            Expand(new ViewCoordinate(row_View, column_View), userInfo, false);
        }
        public void ExpandAll(int row_View, int column_View, object userInfo)
        {
            // Full expand: all descendants are inserted.
            Expand(new ViewCoordinate(row_View, column_View), userInfo, true);
        }
        
        private void Expand(ViewCoordinate vcoord, object userInfo, bool all)
        {
            // The check guarantees a member with children that is not already shown expanded.
            if (!checkExpandEnabled(vcoord))
            {
                return;
            }
            int hierarchyIndex;
            int memberIndex;

            // Query Chunk check is superfluous here
            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return;
            }
            Member member = queryChunk.getMember(hierarchyIndex, memberIndex);
            Query query = getQuery();
            if (query == null)
            {
                return;
            }
            Hierarchy hier = queryChunk.getHierarchy(hierarchyIndex, memberIndex, query.cube, query, true);
            // The query hierarchy at the coordinate supplies both the display mode for fetched
            // names and the reversed flag, which orders the inserted members.
            QueryHierarchy queryHier = getQueryHierarchy(vcoord);
            if (all)
            {
                // For a full expand, names and codes for the whole subtree are fetched in one call
                // before the members are requested.
                hier.fetchDescendentMemberStringsAndCodes(member.Id, 
                    queryHier.displayModeEnum);
            }

            Member[] members = hier.getMembers(member, all, queryHier.isReversed());

            // Call the desired subset of members
            queryChunk.insertMembers(hierarchyIndex, memberIndex, members, false);

            maintainAndRefresh(vcoord);
        }

        public bool checkCollapseEnabled(ViewCoordinate vcoord)
        {
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            Member m;

            Hierarchy h;

            int hierarchyIndex;

            int memberIndex;

            QueryChunk queryChunk;

            if (!getCollapseExpandInformation(vcoord, out m, out h,
                out hierarchyIndex, out memberIndex, out queryChunk))
            {
                return false;
            }

            return checkCollapseEnabled(m, h, hierarchyIndex, memberIndex, queryChunk);
        }

        private bool checkCollapseEnabled(Member m, Hierarchy h, int hierarchyIndex,
            int memberIndex, QueryChunk queryChunk)
        {
            // Mirror of the expand check: the member counts as expanded only when its adjacent
            // local member, previous if reversed and next otherwise, is its direct child.
            if (queryChunk.hierarchies[hierarchyIndex].isReversed())
            {
                if (!queryChunk.isFirstLocalMember(hierarchyIndex, memberIndex, false))
                {
                    Member prevMember = queryChunk.getPreviousLocalMember(hierarchyIndex,
                        memberIndex, false);
                    if (h.getParent(prevMember) == m)
                    {
                        return true;
                    }
                }
            }
            else if (!queryChunk.isLastLocalMember(hierarchyIndex, memberIndex, false))
            {
                Member nextMember = queryChunk.getNextLocalMember(hierarchyIndex,
                    memberIndex, false);
                if (h.getParent(nextMember) == m)
                {
                    return true;
                }
            }
            return false;
        }

        // Uses existing parent data rather than MD generated - may show children
        //  not in MD hierarchy, but ones that were added by other expand
        //   or drill ops
        public void Collapse(int row_View, int column_View, object userInfo)
        {
            // The check guarantees that at least the adjacent member is a direct child, so at
            // least one member is removed.
            ViewCoordinate vcoord = new ViewCoordinate(row_View, column_View);
            if (!checkCollapseEnabled(vcoord))
            {
                return;
            }
            int hierarchyIndex;
            int memberIndex;

            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return;
            }
            Member member = queryChunk.getMember(hierarchyIndex, memberIndex);
            Query query = getQuery();
            if (query == null)
            {
                return;
            }
            Hierarchy hier = queryChunk.getHierarchy(hierarchyIndex, memberIndex, query.cube,
                query, true);

            int startIndex;
            int endIndex;

            // The code treats localMembers[startIndex] as the member being collapsed and walks
            // outward from it.
            Member[] localMembers = queryChunk.getLocalMembers(hierarchyIndex, memberIndex,
                out startIndex, out endIndex, false)[endIndex];
            QueryHierarchy qh = queryChunk.hierarchies[hierarchyIndex];

            // step and limitIndex set the walk direction: forward to the end in normal order,
            // backward to index -1 when reversed, matching where children sit.
            int step = 1;
            int limitIndex = localMembers.Length;
            if (qh.isReversed())
            {
                step = -1;
                limitIndex = -1;
            }
            else
            {
                step = 1;
                limitIndex = localMembers.Length;
            }
            int numberToRemove = 0;
            // Counts every member beyond the collapsed one that has it somewhere in its ancestor
            // chain. Example, normal order [A, A1, A1a, A2, B] with startIndex 0: A1, A1a and A2
            // reach A, B does not, so numberToRemove is 3.
            for (int i = startIndex + step; i != limitIndex; i += step)
            {
                Member parent = hier.getParent(localMembers[i]);
                // Walks up the ancestor chain until the collapsed member is found or the chain
                // ends at null, so deeper descendants from earlier expand or drill operations are
                // counted too.
                while (parent != null)
                {
                    if (parent == localMembers[startIndex])
                    {
                        numberToRemove++;
                        break;
                    }
                    parent = hier.getParent(parent);
                }
            }
            // removeMembers takes a count, not a list.
            queryChunk.removeMembers(hierarchyIndex, memberIndex, numberToRemove, false);
            maintainAndRefresh(vcoord);
        }
        /**********************************************************
         *       Collapse and Expand
         **********************************************************/

        /**********************************************************
         *       Protect Member Actions Methods
         **********************************************************/
        public bool checkProtectMemberActionsEnabled(
            ViewCoordinate vcoord, Member member, bool restrictTargetHierarchy)
        {
            // Read-only views and frozen cells never offer protect actions.
            if (freezeCells || readOnly)
            {
                return false;
            }

            int hierarchyIndex;
            int memberIndex;
            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);

            if (queryChunk == null)
            {
                return false;
            }

            // Only members in the main block of the query chunk qualify.
            if (!queryChunk.isMainBlockMember(hierarchyIndex, memberIndex))
            {
                return false;
            }

            // With no target provider, protect actions are allowed. With one, they are allowed
            // only in ProtectTarget budget mode, subject to the checks below.
            TargetProviderInterface targetProvider = book.serverProvider.getTPI();
            if (targetProvider != null)
            {
                if (targetProvider.getBudgetMode() == Constants.BudgetMode.ProtectTarget)
                {
                    Query query = getQuery();
                    Hierarchy hier = null;
                    // An out-of-range hierarchy index, or one with no query hierarchy, disables
                    // the action.
                    if (queryChunk.hierarchies.Length > hierarchyIndex && 
                        queryChunk.hierarchies[hierarchyIndex] != null)
                    {
                        hier = query.cube.getHierarchyByDimensionType(
                        queryChunk.hierarchies[hierarchyIndex].getDimTypeId(query));
                    }
                    else
                    {
                        return false;
                    }

                    // A member that is writeable in any way disables the action. When member is
                    // null, this check is skipped.
                    if (hier != null && member != null && query.getMemberWriteability(hier, member, true) !=
                        Constants.MemberWriteability.NotWriteable)
                    {
                        return false;
                    }

                    // When restrictTargetHierarchy is set, the provider's target hierarchy within
                    // its target dimension is excluded. A -1 from the provider means no target and
                    // lets the action through.
                    if (hier != null & restrictTargetHierarchy)
                    {
                        int targetDimension = targetProvider.getTargetDimension();
                        if (targetDimension != -1 && hier.dimensionDTO.ID == targetDimension)
                        {
                            int targetHierarchy = targetProvider.getTargetHierarchy(targetDimension);
                            if (targetHierarchy != -1 && hier.Id == targetHierarchy)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /**********************************************************
         *       End of Protect Member Actions Methods
         **********************************************************/

        /**********************************************************
         *      Hide
         **********************************************************/

        public bool checkHideEnabled(ViewCoordinate vcoord)
        {
            // Same frozen-cell and rendered-cell guards as the navigation checks.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            int hierarchyIndex;
            int memberIndex;
            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return false;
            }
            // Members of member property hierarchies cannot be hidden. The bounds checks keep the
            // index lookup from running on a missing or short array.
            if (queryChunk.hierarchies != null && hierarchyIndex >= 0 &&
                hierarchyIndex < queryChunk.hierarchies.Length &&
                queryChunk.hierarchies[hierarchyIndex] != null &&
                queryChunk.hierarchies[hierarchyIndex].isMemberPropertyHierarchy())
            {
                return false;
            }
            if (!queryChunk.isMainBlockMember(hierarchyIndex, memberIndex))
            {
                return false;
            }
            // Budget rules apply only to editable views. LockMembers mode adds no restriction
            // here, ProtectTarget excludes the target hierarchy, and ManageBudget disables hiding
            // entirely.
            if (!readOnly)
            {
                TargetProviderInterface targetProvider = book.serverProvider.getTPI();
                if (targetProvider != null)
                {
                    Constants.BudgetMode budgetMode = targetProvider.getBudgetMode();
                    if (budgetMode != Constants.BudgetMode.LockMembers)
                    {
                        if (budgetMode == Constants.BudgetMode.ProtectTarget)
                        {
                            Hierarchy hier = null;
                            if (queryChunk.hierarchies.Length > hierarchyIndex &&
                               queryChunk.hierarchies[hierarchyIndex] != null)
                            {
                                // getQuery is called twice here, unlike the protect check, which
                                // reads the query once.
                                hier = getQuery().cube.getHierarchyByDimensionType(
                                queryChunk.hierarchies[hierarchyIndex].getDimTypeId(getQuery()));
                            }
                            else
                            {
                                return false;
                            }
                            int targetDimension = targetProvider.getTargetDimension();
                            if (targetDimension != -1 && hier != null && hier.dimensionDTO.ID == targetDimension)
                            {
                                int targetHierarchy = targetProvider.getTargetHierarchy(targetDimension);
                                if (targetHierarchy != -1 && hier.Id == targetHierarchy)
                                {
                                    return false;
                                }
                            }
                        }
                        else if (budgetMode == Constants.BudgetMode.ManageBudget)
                        {
                            return false;
                        }
                    }
                }
            }
            // Hiding needs more than one local member, so that something remains visible.
            if (queryChunk.getNumLocalMembers(hierarchyIndex, memberIndex) > 1)
            {
                int offset;
                int size;
                Member[] localMembers = queryChunk.getLocalMembers(hierarchyIndex, memberIndex, 
                    out offset, out size)[size];
                Hierarchy hierarchy = getHierarchy(vcoord, true);
                if (hierarchy == null)
                {
                    return false;
                }
                // In filter hierarchies, the NA and All member-property ids do not count. The
                // count stops at two, which is enough to decide. Example: [All, NA, X] gives a
                // count of 1, so hiding is refused.
                if(hierarchy.isFilter())
                {
                    int validMemberCount = 0;
                    for (int i = 0; i < localMembers.Length; i++)
                    {
                        if (localMembers[i].Id != Constants.FMSMemberPropertyNAID &&
                            localMembers[i].Id != Constants.FMSMemberPropertyAllID)
                        {
                            validMemberCount++;
                            if (validMemberCount > 1)
                            {
                                break;
                            }
                        }
                    }
                    if (validMemberCount <= 1)
                    {
                        return false;
                    }
                }
                // Client calculated members, and the NA and All member-property values, are never
                // hidden.
                Member clientSelectedMember = getMember(vcoord);
                if (clientSelectedMember.isClientCalculatedMember())
                {
                    return false;
                }
                if (clientSelectedMember.isMemberPropertyValue())
                {
                    if (clientSelectedMember.Id == Constants.FMSMemberPropertyNAID ||
                    clientSelectedMember.Id == Constants.FMSMemberPropertyAllID)
                    {
                        return false;
                    }
                }
                // Hiding is offered only if some other local member is neither the selected member
                // nor one for which isAncestor(clientSelectedMember, mem) is true.
                foreach (Member mem in localMembers)
                {
                    if (mem != clientSelectedMember && !hierarchy.isAncestor(
                        clientSelectedMember, mem))

                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        ///  Assumes view coordinate is in this view
        /// </summary>
        public void HideMember(int row_View, int column_View, object userInfo)
        {
            ViewCoordinate vcoord = new ViewCoordinate(row_View, column_View);
            ArrayList qcList = new ArrayList();
            VerbLocInfo[] locArray = null;
            // A VerbUserInfo carrying locations applies the hide to all of them at once. Otherwise
            // only the clicked coordinate is used.
            if (userInfo is VerbUserInfo && ((VerbUserInfo)userInfo).locs != null &&
                ((VerbUserInfo)userInfo).locs.Length > 0)
            {
                locArray = ((VerbUserInfo)userInfo).locs;
            }
            else
            {
                locArray = new VerbLocInfo[1];
                locArray[0] = new VerbLocInfo(vcoord);
            }
            for (int i = 0; i < locArray.Length; i++)
            {
                ViewCoordinate redoViewCoord = locArray[i].vcoord;
                // Each location is re-checked on its own. Locations that fail the check are
                // skipped without stopping the rest.
                if (checkHideEnabled(redoViewCoord))
                {
                    int hierarchyIndex;
                    int memberIndex;
                    QueryChunk queryChunk = getQueryChunk(redoViewCoord, out hierarchyIndex, out memberIndex);
                    if (queryChunk != null)
                    {
                        // Each affected chunk is recorded once, so it is reset only once after all
                        // edits.
                        if (!qcList.Contains(queryChunk))
                        {
                            qcList.Add(queryChunk);
                        }
                        Member clientSelectedMember = queryChunk.getMember(hierarchyIndex, memberIndex);
                        if (clientSelectedMember != null)
                        {
                            int memberId = clientSelectedMember.Id;
                            Query query = getQuery();
                            if (query != null)
                            {
                                Hierarchy hier = queryChunk.getHierarchy(hierarchyIndex, query.cube, query, false);
                                if (hier != null)
                                {
                                    QueryHierarchy qh = queryChunk.hierarchies[hierarchyIndex];
                                    QueryMember qm = null;
                                    if (qh.members != null && qh.members.Length > 0)
                                    {
                                        // Looks for an existing query member with the same member
                                        // id, so an already listed member is only switched off,
                                        // not added twice.
                                        foreach (QueryMember hMem in qh.members)
                                        {
                                            if (hMem.getMemberId(hier) == memberId)
                                            {
                                                qm = hMem;
                                                break;
                                            }
                                        }
                                    }
                                    // A member not yet listed is appended by its code. The array
                                    // is rebuilt because QueryMember[] cannot grow in place.
                                    if (qm == null)
                                    {
                                        qm = new QueryMember(clientSelectedMember.Code);
                                        ArrayList qmList;
                                        if (qh.members != null && qh.members.Length > 0)
                                        {
                                            qmList = new ArrayList(qh.members);
                                        }
                                        else
                                        {
                                            qmList = new ArrayList();
                                        }
                                        qmList.Add(qm);
                                        qh.members = (QueryMember[])qmList.ToArray(typeof(QueryMember));
                                    }
                                    // Hiding works by excluding the query member rather than
                                    // removing it, so it stays in the hierarchy's member list.
                                    qm.include = false;
                                }
                            }
                        }
                    }
                }
            }
            // Chunks are reset only after all query members have been edited. A single
            // maintainAndRefresh then rebuilds the view from the original coordinate.
            if (qcList != null && qcList.Count > 0)
            {
                foreach (Object o in qcList)
                {
                    ((QueryChunk)o).reset();
                }
            }
            maintainAndRefresh(vcoord);
        }

        /// <summary>
        /// The detail of a data cell: the leaf crossings that make up its value (each member of the
        /// cell's crossing replaced by the leaves below it; a parent's virtual child mirrors the
        /// parent, so it is no leaf below it) that hold a value, one row each with the leaf members'
        /// names and the value. Null when the coordinate is not a data cell.
        /// </summary>
        public System.Data.DataTable DrillDetail(ViewCoordinate vcoord, object userInfo)
        {
            // One tuple per hierarchy of the cell's crossing. An empty crossing means the
            // coordinate is not a data cell.
            TupleHM[] tuples = getWriteCompleteCrossing(vcoord, false);
            if (tuples == null || tuples.Length == 0)
            {
                return null;
            }
            Query q = getQuery();
            System.Data.DataTable detail = new System.Data.DataTable("Detail");
            List<SingleDimAxis> axes = new List<SingleDimAxis>();
            foreach (TupleHM tuple in tuples)
            {
                List<int> leaves = new List<int>();
                // Depth-first walk down to the leaves. Children are reversed before pushing so
                // they pop in their original order. Example: 10 with children 11 and 12, where 11
                // has children 13 and 14, gives leaves 13, 14, 12.
                Stack<int> open = new Stack<int>(new[] { tuple.member.Id });
                while (open.Count > 0)
                {
                    int id = open.Pop();
                    List<int> children = tuple.hierarchy.getChildren(id);
                    if (children == null || children.Count == 0)
                        leaves.Add(id);
                    else
                        children.Where(c => !Member.isVirtual(c)).Reverse().ToList().ForEach(open.Push);
                }
                // Each hierarchy becomes one query axis holding its leaf ids, and the axes are
                // sent in tuple order.
                SingleDimAxis sda = new SingleDimAxis();
                sda.dimensionID = tuple.hierarchy.dimensionDTO.ID;
                sda.hierarchyID = tuple.hierarchy.Id;
                sda.setMemberIDs(leaves.ToArray(), true);
                axes.Add(sda);
            }
            SingleDimAxis[] resultAxes;
            string diagnostics, history;
            // One server query over the cross product of all leaf sets. A null result yields null,
            // not an empty table.
            QueryResult qr = BaseQuery.execute(book.serverProvider, q.cube, axes.ToArray(), out resultAxes, out diagnostics, out history, null, false, false, false);
            if (qr == null)
            {
                return null;
            }
            // Result axes are matched back to tuples by hierarchy id, so the column order follows
            // the returned axes.
            Hierarchy[] hierarchies = resultAxes.Select(a => tuples.First(t => t.hierarchy.Id == a.hierarchyID).hierarchy).ToArray();
            foreach (Hierarchy h in hierarchies)
            {
                // Member columns take the hierarchy names and hold strings, the DataTable default.
                // Only the value column is typed as double.
                detail.Columns.Add(h.Name);
            }
            detail.Columns.Add("Value", typeof(double));
            // Each entry pairs a flat cell index in valuesIndices with a value in values at the
            // same position. NaN entries are cells without a value and produce no row.
            for (int i = 0; qr.valuesIndices != null && i < qr.valuesIndices.Length; i++)
            {
                if (Double.IsNaN(qr.values[i]))
                    continue;
                object[] row = new object[hierarchies.Length + 1];
                for (int a = 0; a < hierarchies.Length; a++)
                {
                    // The flat index is split into per-axis positions. Example with multipliers 1
                    // and 3 and cardinalities 3 and 4: index 7 gives 7/1%3 = 1 on the first axis
                    // and 7/3%4 = 2 on the second.
                    int memberId = resultAxes[a].getMemberIDs()[qr.valuesIndices[i] / qr.multipliers[a] % qr.cardinalities[a]];
                    row[a] = hierarchies[a].getMember(memberId).Name;
                }
                row[hierarchies.Length] = qr.values[i];
                detail.Rows.Add(row);
            }
            return detail;
        }

        /**********************************************************
         *       End of Hide
         **********************************************************/
        
        /**********************************************************
         *       Filter/Prompt Methods
         **********************************************************/
        public bool checkFilterMembersEnabled(ViewCoordinate vcoord)
        {
            // Frozen cells, unrendered cells, coordinates without a query chunk and slicer chunks
            // never allow filtering.
            if (freezeCells)
            {
                return false;
            }
            if(_hasNoRenderCells)
            {
                return false;
            }
            int hierarchyIndex;

            int memberIndex;

            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return false;
            }
            if (queryChunk.slicer)
            {
                return false;
            }

            // Budget rules apply only to editable views, with the same mode split as
            // checkHideEnabled.
            if (!readOnly)
            {
                TargetProviderInterface targetProvider = book.serverProvider.getTPI();

                if (targetProvider != null)
                {
                    Constants.BudgetMode budgetMode = targetProvider.getBudgetMode();
                    if (budgetMode != Constants.BudgetMode.LockMembers)
                    {
                        if (budgetMode == Constants.BudgetMode.ProtectTarget)
                        {
                            int targetDimension = targetProvider.getTargetDimension();
                            if (targetDimension != -1)
                            {
                                int targetHierarchy = targetProvider.getTargetHierarchy(targetDimension);
                                if (targetHierarchy != -1)
                                {
                                    // Walks from the selected hierarchy index down to 0, so
                                    // filtering is refused if the target hierarchy is at this
                                    // position or at any earlier hierarchy in the chunk.
                                    while (hierarchyIndex >= 0)
                                    {
                                        Query query = getQuery();
                                        if (query == null)
                                        {
                                            return false;
                                        }
                                        Hierarchy hier = queryChunk.getHierarchy(hierarchyIndex, memberIndex, query.cube, query, false);
                                        if (hier.dimensionDTO.ID == targetDimension && hier.Id == targetHierarchy)
                                        {
                                            return false;
                                        }

                                        hierarchyIndex--;
                                    }
                                }
                            }
                        }
                        else if (budgetMode == Constants.BudgetMode.ManageBudget)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public List<TupleHM> getCellAndSuperiorTuples(ViewCoordinate vcoord, bool includeClientHierarchies = false)
        {
            // Every failure path returns an empty list, never null, so callers can enumerate the
            // result directly.
            if (!vcoord.isValid())
            {
                return new List<TupleHM>();
            }
            Query query = getQuery();
            if (query == null)
            {
                return new List<TupleHM>();
            }
            int hierarchyIndex;
            int memberIndex;
            QueryChunk queryChunk = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
            if (queryChunk == null)
            {
                return new List<TupleHM>();
            }
            else
            {
                // The chunk builds the tuples from the hierarchy and member indexes.
                // includeClientHierarchies is passed through unchanged.
                return queryChunk.getCellAndSuperiorTuples(hierarchyIndex, memberIndex,
                    query, includeClientHierarchies);
            }
        }
    }
}
