/*
 * Holds the state of a member selection panel: the query hierarchy being edited, its metadata
 * hierarchy, cube, override provider and query chunk, plus dictionaries keyed by member id that
 * hold each member's rule type and, for format panels, its style.
 * initStateArraysFromQueryHierarchy fills the rule dictionary from an existing query hierarchy,
 * the add, modify and delete helpers change it while the user edits, and
 * initQueryHierarchyFromStateArrays turns it back into a fresh query hierarchy. The tree helpers
 * walk TreeNodeCollections recursively to give each member node a check state and an icon from its
 * rule, and to restore expanded nodes after a rebuild. Many virtual members are empty or return
 * defaults here, for derived panels to override. The events report user edits and whether the
 * built output is valid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The base of the member selection panels: the hierarchy's members in a tree, the user's
    /// selection and rules, and the query hierarchy built from them.
    /// </summary>
    public class BaseMemberSelectionPanel : BaseControl
    {
        /// <summary>
        /// Same signature as EventHandler; the two events below can only be invoked from this
        /// class, so derived panels raise them through OnChangeOutputValid and
        /// OnChangeOutputInvalid.
        /// </summary>
        public delegate void ChangeOutputEventHandler(object sender, EventArgs e);

        public event ChangeOutputEventHandler ChangedOutputValid;
        public event ChangeOutputEventHandler ChangedOutputInvalid;

        /// <summary>
        /// Raised when the user changes the selection (a rule, a check), not when code does.
        /// </summary>
        public event EventHandler userInitiatedChange;

        public Constants.MSPType mspType;

        /// <summary>
        /// Rule indexes of the forecast panel's include combo box.
        /// </summary>
        protected enum Rule_Index_Forecast { MEMBER, CHILDREN, LEAF, NO_MEMBER }

        #region state shared by the panels

        /// <summary>
        /// Supplies the code of every query hierarchy built here; while it is null,
        /// initQueryHierarchyFromStateArrays returns null and initStateArraysFromQueryHierarchy
        /// does nothing.
        /// </summary>
        protected QueryHierarchy _queryHierarchy;
        protected QueryHierarchy queryHierarchySubset;
        protected Hierarchy _hierarchy;
        protected Cube _cube;
        protected OverrideProviderInterface _opi;
        /// <summary>
        /// Created on first build with slicer taken from isSlicer, then reused, so a later change
        /// to isSlicer does not reach an existing chunk.
        /// </summary>
        protected QueryChunk _queryChunk;
        protected Member _selectedMember;
        /// <summary>
        /// Blocks of members the table shows; showDisplayState skips null blocks and null members.
        /// </summary>
        protected Member[][] _displayMembers;
        protected Member[][] _displayAllMembers;
        protected bool _freezeCells;
        protected bool _vcFilter;
        protected bool _showPropertyMemberSelection;
        protected bool _showMemberReorder;
        protected Constants.CTWLaunchReason _wizardLaunchReason;
        /// <summary>
        /// Copied into each built query hierarchy as its display mode; Name unless a derived panel
        /// changes it.
        /// </summary>
        protected MetaDataEntity.DisplayMode _modeSrc = MetaDataEntity.DisplayMode.Name;

        /// <summary>
        /// The rule type of each member with a rule, by member id.
        /// </summary>
        protected Dictionary<int, int> dictRuleType = new Dictionary<int, int>();

        /// <summary>
        /// The style code of each member with a style, by member id (format panels).
        /// </summary>
        protected Dictionary<int, string> styles = new Dictionary<int, string>();

        /// <summary>
        /// Copied as an array only when it has entries; null or empty gives null
        /// propertyFilterRules.
        /// </summary>
        protected List<PropertyFilterRule> propertyFilterRuleL;
        /// <summary>
        /// Copied only when it has entries; otherwise the built hierarchy keeps whatever
        /// createQueryHierarchy gave it.
        /// </summary>
        public List<DisplayMemberReorderRule> displayMemberReorderRuleL;

        public bool isSlicer;
        /// <summary>
        /// Copied to enablePropertyFilters whether or not any filter rules exist.
        /// </summary>
        public bool usePropertyFiltering;

        /// <summary>
        /// Plain pass-through; setting it does not refill dictRuleType, which only
        /// initStateArraysFromQueryHierarchy loads from it.
        /// </summary>
        public QueryHierarchy queryHierarchy
        {
            get { return _queryHierarchy; }
            set { _queryHierarchy = value; }
        }

        public Hierarchy hierarchy
        {
            get { return _hierarchy; }
            set { _hierarchy = value; }
        }

        public Cube cube
        {
            get { return _cube; }
            set { _cube = value; }
        }

        public OverrideProviderInterface opi
        {
            get { return _opi; }
            set { _opi = value; }
        }

        public QueryChunk queryChunk
        {
            get { return _queryChunk; }
            set { _queryChunk = value; }
        }

        public Member selectedMember
        {
            get { return _selectedMember; }
            set { _selectedMember = value; }
        }

        public Member[][] displayMembers
        {
            get { return _displayMembers; }
            set { _displayMembers = value; }
        }

        public Member[][] displayAllMembers
        {
            get { return _displayAllMembers; }
            set { _displayAllMembers = value; }
        }

        public bool freezeCells
        {
            get { return _freezeCells; }
            set { _freezeCells = value; }
        }

        public Constants.CTWLaunchReason wizardLaunchReason
        {
            get { return _wizardLaunchReason; }
            set { _wizardLaunchReason = value; }
        }

        #endregion

        /// <summary>
        /// Sets nothing: the dictionaries start empty and the display mode starts at Name.
        /// </summary>
        public BaseMemberSelectionPanel()
        {
        }

        /// <summary>
        /// The panel a query hierarchy needs: time hierarchies get the time panel, target
        /// hierarchies the target hierarchy panel, flat dimensions the flat panel.
        /// </summary>
        public static Constants.MSPType getMemberSelectionType(QueryHierarchy qh, Cube cube, OverrideProviderInterface opi = null)
        {
            // A null query hierarchy, or one whose metadata hierarchy cannot be found, falls back
            // to Hierarchical.
            Hierarchy h = (qh == null) ? null : qh.getMetaDataHierarchy(cube, opi);
            if (h == null)
            {
                return Constants.MSPType.Hierarchical;
            }
            // The order decides overlaps: a time hierarchy that is also a target or flat one gets
            // Time, and a target one that is also flat gets TargetHierarchy.
            if (h.dimensionTypeRole == Constants.DimTypeRole_Time)
            {
                return Constants.MSPType.Time;
            }
            if (h.isTargetHierarchy())
            {
                return Constants.MSPType.TargetHierarchy;
            }
            if (h.isFlatDimensionType())
            {
                return Constants.MSPType.Flat;
            }
            return Constants.MSPType.Hierarchical;
        }

        /// <summary>
        /// A new, empty query hierarchy on the same hierarchy code.
        /// </summary>
        public static QueryHierarchy createQueryHierarchyS(QueryHierarchy queryHierarchy)
        {
            // Only the code is carried over; members, chunk, display mode and filters are set
            // afterwards by initQueryHierarchyFromStateArrays.
            return new QueryHierarchy(queryHierarchy.code);
        }

        /// <summary>
        /// disableRuleSelection is not read here; the two overloads do not call each other, so a
        /// derived panel overriding one does not change the other.
        /// </summary>
        public virtual void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            _showPropertyMemberSelection = showPropertyMemberSelection;
        }

        public virtual void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            _showPropertyMemberSelection = showPropertyMemberSelection;
            _showMemberReorder = showMemberReorder;
        }

        public virtual void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
        }

        public virtual bool isTotalsBoxChecked()
        {
            return false;
        }

        /// <summary>
        /// The base returns null; derived panels give their own result.
        /// </summary>
        public virtual QueryHierarchy getQueryHierarchyFromSelectionState()
        {
            return null;
        }

        /// <summary>
        /// A query hierarchy built from the panel's state: display mode, property filters and the
        /// member rules in dictRuleType. Null when the rules give nothing navigable.
        /// </summary>
        public virtual QueryHierarchy initQueryHierarchyFromStateArrays()
        {
            // Passes no data, so the built members carry none.
            return initQueryHierarchyFromStateArrays(null);
        }

        /// <summary>
        /// As initQueryHierarchyFromStateArrays, with each member's style kept as its data.
        /// </summary>
        protected QueryHierarchy initQueryHierarchyFromStateArraysForFormat()
        {
            // Passes the styles dictionary, so each member with a style gets its style code as
            // data alongside its rule.
            return initQueryHierarchyFromStateArrays(styles);
        }

        /// <summary>
        /// Worker for both public forms: it copies the panel state onto a new hierarchy, then
        /// either leaves it unrestricted or turns the rules into members and checks that the result
        /// can be navigated.
        /// </summary>
        private QueryHierarchy initQueryHierarchyFromStateArrays(Dictionary<int, string> dataByMemberId)
        {
            if (_queryHierarchy == null)
            {
                return null;
            }
            // Virtual, so a derived panel can choose what the new hierarchy starts with.
            QueryHierarchy qh = createQueryHierarchy(_queryHierarchy);
            if (_queryChunk == null)
            {
                _queryChunk = new QueryChunk();
                _queryChunk.slicer = isSlicer;
            }
            qh.queryChunk = _queryChunk;
            qh.displayModeEnum = _modeSrc;
            // Empty hook here; panels with an expand or collapse direction set it on the
            // hierarchy.
            setExpandCollapseDirection(qh);
            qh.propertyFilterRules = (propertyFilterRuleL != null && propertyFilterRuleL.Count > 0) ? propertyFilterRuleL.ToArray() : null;
            qh.enablePropertyFilters = usePropertyFiltering;
            if (displayMemberReorderRuleL != null && displayMemberReorderRuleL.Count > 0)
            {
                qh.displayMemberReorderRules = displayMemberReorderRuleL.ToArray();
            }
            // This path skips the navigable check, so with no rules the result is never null.
            if (dictRuleType == null || dictRuleType.Count == 0)
            {
                // no rules: the whole hierarchy
                qh.members = null;
                return qh;
            }
            // memberIds and memberSelectionRuleTypes are parallel arrays in the dictionary's
            // enumeration order; for example {12→3, 40→7} gives memberIds [12, 40] and types [3,
            // 7].
            MemberSelectionHierarchyRule msh = new MemberSelectionHierarchyRule();
            msh.memberIds = new int[dictRuleType.Count];
            msh.memberSelectionRuleTypes = new int[dictRuleType.Count];
            msh.dimensionTypeID = qh.getDimTypeId(_cube);
            int i = 0;
            foreach (KeyValuePair<int, int> kvp in dictRuleType)
            {
                msh.memberIds[i] = kvp.Key;
                msh.memberSelectionRuleTypes[i] = kvp.Value;
                i++;
            }
            // through the override provider when there is one, so hierarchy overrides count
            List<QueryMember> members = qh.setMemberSelectionHierarchyRules(_cube, msh, dataByMemberId, _opi == null, _opi);
            // A null member list stays null instead of becoming an empty array.
            qh.members = (members == null) ? null : members.ToArray();
            // Members are already set when this check runs, but a failing state returns null, so
            // callers never receive a hierarchy that cannot be navigated.
            if (!isValidNavigableState(qh.getMainBlockDisplayHierarchy(_cube, _opi)))
            {
                return null;
            }
            return qh;
        }

        public virtual void setExpandCollapseDirection(QueryHierarchy qh)
        {
        }

        /// <summary>
        /// The base has no tree, so these defaults return empty arrays and false.
        /// </summary>
        public virtual MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return new MemberTreeNode[0];
        }

        public virtual MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            return new MemberTreeNode[0];
        }

        public virtual void closeFindDialog()
        {
        }

        public virtual bool anyMembersSelected()
        {
            return false;
        }

        public virtual void hideVCFilterAndQHReversed()
        {
        }

        public virtual void updatePreview(bool reorderRebuild = false)
        {
        }

        /// <summary>
        /// Shows on each node of the list (a node and its ancestors) its own rule, marked when a
        /// descendant carries a rule too, or, with no rule of its own, whether a descendant does.
        /// </summary>
        public virtual void setRuleIcons(List<TreeNode> tnList)
        {
            // Example with the default icons: a node whose rule is "111" (position 1 in
            // ruleStrings) shows 1, or 11 if a descendant also has a rule; a node without a rule
            // shows 8 when a descendant has one and 9 otherwise. Nodes that are not member nodes
            // are skipped.
            foreach (TreeNode tn in tnList)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                if (mtn == null || mtn.member == null)
                {
                    continue;
                }
                // Searches only the descendants, never the node itself, and walks the whole
                // subtree, so each node costs the size of its subtree.
                bool childrenRules = isChildrenRules(mtn.Nodes);
                if (dictRuleType.ContainsKey(mtn.member.Id))
                {
                    mtn.ImageIndex = getParentRuleIconFromOptionString(getMemberRule(mtn.member.Id), childrenRules);
                }
                else
                {
                    mtn.ImageIndex = childrenRules ? Node_Icon_Rule : Node_Icon_NoRule;
                }
                // Matching the selected icon keeps the icon from changing when the node is
                // selected.
                mtn.SelectedImageIndex = mtn.ImageIndex;
            }
        }

        /// <summary>
        /// Sets the rule icons of a node and of its ancestors.
        /// </summary>
        public void setRuleIcons(TreeNode tn)
        {
            // Collects the node and then each ancestor up to the root, so a change to one node's
            // rule refreshes every node above it.
            List<TreeNode> tnList = new List<TreeNode>();
            while (tn != null)
            {
                tnList.Add(tn);
                tn = tn.Parent;
            }
            setRuleIcons(tnList);
        }

        /// <summary>
        /// The icons of nodes whose rule was removed: the rule icon stays while a descendant still
        /// has a rule.
        /// </summary>
        protected void resetIconOnNodes(List<TreeNode> tnList)
        {
            // Nodes that still have their own rule keep their icon; unlike setRuleIcons, nodes
            // that are not member nodes are reset too.
            foreach (TreeNode tn in tnList)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                if (mtn != null && mtn.member != null && dictRuleType.ContainsKey(mtn.member.Id))
                {
                    continue;
                }
                tn.ImageIndex = isChildrenRules(tn.Nodes) ? Node_Icon_Rule : Node_Icon_NoRule;
                tn.SelectedImageIndex = tn.ImageIndex;
            }
        }

        public virtual void setCheckedStateAndRuleIcons(List<TreeNode> tnList, bool eventCheck)
        {
            // Unless this runs from a check event, the check and select handlers are suspended so
            // that setting Checked below does not fire them; the hooks are empty here and act only
            // when derived panels override them.
            if (!eventCheck)
            {
                disableTVSrcCheckSelectEvents();
            }
            foreach (TreeNode tn in tnList)
            {
                if (tn is MemberTreeNode)
                {
                    // Expects each member node to have a member, since its id is read without a
                    // null check.
                    setRuleIconFromOptionArrays((MemberTreeNode)tn);
                }
            }
            if (!eventCheck)
            {
                enableTVSrcCheckSelectEvents();
            }
        }

        protected virtual Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            return null;
        }

        /// <summary>
        /// The two flags go straight to Hierarchy.getMembers; a panel without a hierarchy gets
        /// null.
        /// </summary>
        protected virtual Member[] getMembers()
        {
            if (_hierarchy == null)
            {
                return null;
            }
            return _hierarchy.getMembers(true, false);
        }

        protected virtual void OnChangeMemberDisplayMode()
        {
        }

        protected virtual void disableTVSrcCheckSelectEvents()
        {
        }

        protected virtual void enableTVSrcCheckSelectEvents()
        {
        }

        protected virtual MemberTreeNode[] getVisibleNodesAsFlatList(TreeNodeCollection tnc)
        {
            // Top-level nodes are always included; deeper nodes only when every ancestor is
            // expanded.
            List<MemberTreeNode> al = new List<MemberTreeNode>();
            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    getVisibleNodesAsFlatList((MemberTreeNode)tn, al);
                }
            }
            return al.ToArray();
        }

        protected virtual void getVisibleNodesAsFlatList(MemberTreeNode tn, List<MemberTreeNode> al)
        {
            // The node goes in before its children, so the list follows the order they appear in
            // the tree.
            al.Add(tn);
            if (tn.IsExpanded)
            {
                foreach (TreeNode child in tn.Nodes)
                {
                    if (child is MemberTreeNode)
                    {
                        getVisibleNodesAsFlatList((MemberTreeNode)child, al);
                    }
                }
            }
        }

        /// <summary>
        /// Every member node of the tree, parents before their children.
        /// </summary>
        protected MemberTreeNode[] getTreeNodesAsFlatList(TreeNodeCollection tnc)
        {
            // Includes collapsed nodes; nodes that are not member nodes are left out, but their
            // children are still visited.
            List<MemberTreeNode> al = new List<MemberTreeNode>();
            addTreeNodes(tnc, al);
            return al.ToArray();
        }

        private void addTreeNodes(TreeNodeCollection tnc, List<MemberTreeNode> al)
        {
            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    al.Add((MemberTreeNode)tn);
                }
                addTreeNodes(tn.Nodes, al);
            }
        }

        /// <summary>
        /// The members of every node of the tree (dummy nodes of lazily loaded trees left out).
        /// </summary>
        protected Member[] getAllMembers(TreeNodeCollection tnc)
        {
            // Dummy nodes only fill collapsed branches of lazily loaded trees, so their members
            // are not real entries.
            List<Member> members = new List<Member>();
            foreach (MemberTreeNode tn in getTreeNodesAsFlatList(tnc))
            {
                if (tn.member != null && !tn.isDummyNode())
                {
                    members.Add(tn.member);
                }
            }
            return members.ToArray();
        }

        protected bool isAnyNodeChecked(TreeNodeCollection tnc)
        {
            // Depth-first and stops at the first checked node, collapsed branches included.
            foreach (TreeNode tn in tnc)
            {
                if (tn.Checked || isAnyNodeChecked(tn.Nodes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a node below holds a rule.
        /// </summary>
        protected bool isChildrenRules(TreeNodeCollection tnc)
        {
            // Nodes that are not member nodes are still searched below.
            foreach (TreeNode tn in tnc)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                if (mtn != null && mtn.member != null && dictRuleType.ContainsKey(mtn.member.Id))
                {
                    return true;
                }
                if (isChildrenRules(tn.Nodes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The member id of the tree's selected node, else of the given node; -1 without either.
        /// </summary>
        protected int memIdFromSelectedNode(TreeView tv, TreeNode tn)
        {
            // The selected node wins: if it is a member node without a member the result is -1 and
            // the given node is not tried; the given node is used only when the selection is not a
            // member node.
            MemberTreeNode mtn = (tv.SelectedNode as MemberTreeNode) ?? (tn as MemberTreeNode);
            if (mtn == null || mtn.member == null)
            {
                return -1;
            }
            return mtn.member.Id;
        }

        /// <summary>
        /// Adding overwrites an existing rule, modify changes only an existing entry, and delete
        /// does nothing for an absent id; the style helpers below follow the same rules.
        /// </summary>
        protected void addRuleToDictRuleType(int mid, int rule)
        {
            dictRuleType[mid] = rule;
        }

        protected void modifyDictRuleType(int mid, int rule)
        {
            if (dictRuleType.ContainsKey(mid))
            {
                dictRuleType[mid] = rule;
            }
        }

        protected void deleteRuleFromDictRuleType(int mid)
        {
            dictRuleType.Remove(mid);
        }

        protected void addStyleToStylesDict(int mid, string style)
        {
            styles[mid] = style;
        }

        protected void modifyStylesDict(int mid, string style)
        {
            if (styles.ContainsKey(mid))
            {
                styles[mid] = style;
            }
        }

        protected void deleteStyleFromStylesDict(int mid)
        {
            styles.Remove(mid);
        }

        /// <summary>
        /// The expanded state of every node, by member id, for expandTree2 after a rebuild.
        /// </summary>
        protected Dictionary<int, bool> buildDictionary(TreeNodeCollection tnc)
        {
            // Walks nodes in tree order, so if two nodes share a member id the later one's state
            // wins.
            Dictionary<int, bool> d = new Dictionary<int, bool>();
            foreach (MemberTreeNode tn in getTreeNodesAsFlatList(tnc))
            {
                if (tn.member != null)
                {
                    d[tn.member.Id] = tn.IsExpanded;
                }
            }
            return d;
        }

        /// <summary>
        /// Expands again the nodes that were expanded before a rebuild (see buildDictionary).
        /// </summary>
        protected void expandTree2(TreeNodeCollection tnc, Dictionary<int, bool> expandedByMemberId)
        {
            // Goes down only through expanded nodes, so a node under a parent that was not
            // expanded is not reached; nodes already expanded are never collapsed.
            if (expandedByMemberId == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                bool expanded;
                if (mtn != null && mtn.member != null && expandedByMemberId.TryGetValue(mtn.member.Id, out expanded) && expanded)
                {
                    tn.Expand();
                    expandTree2(tn.Nodes, expandedByMemberId);
                }
            }
        }

        /// <summary>
        /// Expands the new nodes whose counterpart (same member) among the old nodes was expanded.
        /// </summary>
        protected void expandTree(TreeNodeCollection tnc, System.Collections.ArrayList oldNodes)
        {
            // Each new node is matched by member id against the old nodes at the same level; the
            // first expanded match wins and its children become the old list for the next level
            // down.
            if (oldNodes == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                if (mtn == null || mtn.member == null)
                {
                    continue;
                }
                foreach (TreeNode old in oldNodes)
                {
                    MemberTreeNode oldMtn = old as MemberTreeNode;
                    if (oldMtn != null && oldMtn.member != null && oldMtn.member.Id == mtn.member.Id && old.IsExpanded)
                    {
                        tn.Expand();
                        expandTree(tn.Nodes, new System.Collections.ArrayList(old.Nodes));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the member in the tree (FindSourceInterface), in a lazily loaded tree through its
        /// loader.
        /// </summary>
        protected bool goToMember(string member, bool matchWholeWord, bool ignoreCase, TreeView tv, bool isLazyLoadedTree, Helper.LazyLoadingTreeViewHelper lazyLoader)
        {
            // Finding and selecting the node, including loading branches of a lazy tree, is left
            // to the find helper.
            return Helper.FindHelper.goToMember(tv, member, matchWholeWord, ignoreCase, isLazyLoadedTree, lazyLoader);
        }

        /// <summary>
        /// Drills a lazily loaded tree down to the member and selects it.
        /// </summary>
        protected void drillLazyLoadedTree(Member m, ref bool memberFound, TreeNodeCollection tnc, TreeView tv, Hierarchy h, MetaDataEntity.DisplayMode mode, bool expandNode)
        {
            // With no member or hierarchy it returns at once and memberFound stays as passed in.
            if (m == null || h == null)
            {
                return;
            }
            Member[] ancestors = h.getAncestors(m, true);
            // The ancestors give the path to load and expand from the root down to the member; a
            // null list is passed as empty.
            Helper.LazyLoadingTreeViewHelper.drillLazyLoadedTree(m, ancestors ?? new Member[0], ref memberFound, tnc, tv, expandNode);
        }

        /// <summary>
        /// Selects the member in the tree when the panel opens.
        /// </summary>
        protected void DrillTreeInitState(Member m, bool expandNode, TreeView tv)
        {
            // Whether the member was found is not used here; BeginUpdate and EndUpdate hold off
            // repainting while nodes load and expand.
            bool found = false;
            tv.BeginUpdate();
            drillLazyLoadedTree(m, ref found, tv.Nodes, tv, _hierarchy, _modeSrc, expandNode);
            tv.EndUpdate();
        }

        /// <summary>
        /// Relabels the tree's member nodes in the display mode; all levels when includeChildren.
        /// </summary>
        protected void changeMemberDisplayMode(TreeView tv, MetaDataEntity.DisplayMode mode, bool includeChildren = false)
        {
            tv.BeginUpdate();
            changeMemberDisplayMode(tv.Nodes, mode, includeChildren);
            tv.EndUpdate();
        }

        private void changeMemberDisplayMode(TreeNodeCollection tnc, MetaDataEntity.DisplayMode mode, bool includeChildren)
        {
            foreach (TreeNode tn in tnc)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                // Only member nodes with a DTO that are not dummies are relabelled, and the
                // tooltip mirrors the new text; without includeChildren only the top level is
                // touched.
                if (mtn != null && mtn.member != null && mtn.member.DTO != null && !mtn.isDummyNode())
                {
                    mtn.Text = mtn.member.getDisplayString(mode, false);
                    mtn.ToolTipText = mtn.Text;
                }
                if (includeChildren)
                {
                    changeMemberDisplayMode(tn.Nodes, mode, includeChildren);
                }
            }
        }

        /// <summary>
        /// Selects the display mode in the mode combo box (items in Constants.ModeIndex order).
        /// </summary>
        protected void changeModeComboBox(MetaDataEntity.DisplayMode mode, ComboBox cb)
        {
            // Any mode not listed falls back to the Name entry.
            int index;
            switch (mode)
            {
                case MetaDataEntity.DisplayMode.Code:
                    index = (int)Constants.ModeIndex.Code;
                    break;
                case MetaDataEntity.DisplayMode.Description:
                    index = (int)Constants.ModeIndex.Description;
                    break;
                case MetaDataEntity.DisplayMode.CodeAndName:
                    index = (int)Constants.ModeIndex.CodeAndName;
                    break;
                case MetaDataEntity.DisplayMode.CodeAndDescription:
                    index = (int)Constants.ModeIndex.CodeAndDescription;
                    break;
                case MetaDataEntity.DisplayMode.IdAndDescription:
                    index = (int)Constants.ModeIndex.IdAndDescription;
                    break;
                default:
                    index = (int)Constants.ModeIndex.Name;
                    break;
            }
            // An index past the end of the combo box leaves its selection unchanged.
            if (index < cb.Items.Count)
            {
                cb.SelectedIndex = index;
            }
        }

        protected bool isValidNavigableState(Hierarchy h)
        {
            // A display hierarchy judges its own state; any other non-null hierarchy counts as
            // valid and null as invalid.
            if (h is QueryHierarchy.DisplayHierarchy)
            {
                return ((QueryHierarchy.DisplayHierarchy)h).isValidNavigableState();
            }
            return h != null;
        }

        protected virtual QueryHierarchy createQueryHierarchy(QueryHierarchy queryHierarchy)
        {
            return createQueryHierarchyS(queryHierarchy);
        }

        protected virtual void initStateArraysFromQueryHierarchy()
        {
            // Does nothing without members; it does not clear dictRuleType first, so older entries
            // stay and entries for the same id are overwritten.
            if (_queryHierarchy == null || _queryHierarchy.members == null || _queryHierarchy.members.Length == 0)
            {
                return;
            }
            Dictionary<int, string> dataByMemberId;
            // The data by member id is read but not kept here; the rule arrays are expected to
            // match in length, since both are indexed by i.
            MemberSelectionHierarchyRule msh = _queryHierarchy.getMemberSelectionHierarchyRules(_cube, out dataByMemberId, _opi == null, _opi);
            if (msh == null || msh.memberIds == null)
            {
                return;
            }
            for (int i = 0; i < msh.memberIds.Length; i++)
            {
                dictRuleType[msh.memberIds[i]] = msh.memberSelectionRuleTypes[i];
            }
        }

        /// <summary>
        /// The node's check and icon from its rule: the icon index is the rule's index in the
        /// include combo box.
        /// </summary>
        protected virtual void setRuleIconFromOptionArrays(MemberTreeNode tn)
        {
            // No rule, or a rule string not in ruleStrings, leaves the node unchecked with the
            // no-rule icon; any other rule checks it and uses the rule's combo box index as its
            // icon.
            string rule = getMemberRule(tn.member.Id);
            int index = getRuleIndex(rule);
            if (index == Rule_None_Index)
            {
                tn.ImageIndex = Node_Icon_NoRule;
                tn.Checked = false;
            }
            else
            {
                tn.ImageIndex = index;
                tn.Checked = true;
            }
            tn.SelectedImageIndex = tn.ImageIndex;
            // The node keeps its rule string in Tag.
            tn.Tag = rule;
        }

        /// <summary>
        /// The rule string of the member's rule in dictRuleType; "-100" (no rule) without one.
        /// </summary>
        private string getMemberRule(int mid)
        {
            // A member without an entry gets the no-rule string; otherwise the rule type is split
            // into an include flag and two IncludeLeavesRollups values, and Helper.getRule turns
            // these back into a rule string.
            int ruleType;
            if (!dictRuleType.TryGetValue(mid, out ruleType))
            {
                return "-100";
            }
            bool include;
            QueryHierarchy.IncludeLeavesRollups rollupRule, descRule;
            QueryHierarchy.getIncludeVariables(ruleType, out include, out descRule, out rollupRule);
            return Helper.getRule(include, descRule, rollupRule);
        }

        /// <summary>
        /// The rule strings of the include combo box, in its order (Constants.RuleCbBoxIndex); the
        /// last is "no rule".
        /// </summary>
        private static readonly string[] ruleStrings = { "100", "111", "122", "102", "011", "022", "002", "000", "-100" };

        private const int Rule_None_Index = (int)Constants.RuleCbBoxIndex.NoRule;

        private static int getRuleIndex(string rule)
        {
            // Any string not in the table is treated as no rule, so unknown rules never yield an
            // out-of-range icon.
            int index = Array.IndexOf(ruleStrings, rule);
            return (index < 0) ? Rule_None_Index : index;
        }

        /// <summary>
        /// Turns the no-rule index into the no-rule icon; any other rule index is already its icon
        /// index.
        /// </summary>
        protected int getNodeIconIndexFromRuleIndex(int ruleIndex)
        {
            return (ruleIndex == Rule_None_Index) ? Node_Icon_NoRule : ruleIndex;
        }

        /// <summary>
        /// Icons shifted by this show a rule that comes from a parent.
        /// </summary>
        protected virtual int Icon_Rule_Index_Modifer
        {
            // Example: the rule at combo box index 2 on a node with a rule below it shows icon 12.
            get { return 10; }
        }

        /// <summary>
        /// A node with no rule of its own under which a rule is set.
        /// </summary>
        protected virtual int Node_Icon_NoRule
        {
            get { return 9; }
        }

        protected virtual int Node_Icon_Rule
        {
            get { return 8; }
        }

        protected virtual int getParentRuleIconFromOptionString(string optionString, bool isChildrenRule)
        {
            int index = getRuleIndex(optionString);
            if (index == Rule_None_Index)
            {
                return Node_Icon_NoRule;
            }
            // The shifted icon is used only when a descendant also has a rule; without a rule only
            // the no-rule icon is returned, with no shift.
            return isChildrenRule ? index + Icon_Rule_Index_Modifer : index;
        }

        /// <summary>
        /// The include combo box text of a rule string, and its icon index.
        /// </summary>
        protected virtual string getMemberRuleFromOptionsValue(string rule, out int imgIndex, string[] dataArray)
        {
            // dataArray is indexed by the rule's position, or by the no-rule index for unknown
            // strings, so it needs an entry at each of them.
            imgIndex = getRuleIndex(rule);
            return dataArray[imgIndex];
        }

        protected virtual void initDisplayRulesState(TreeNodeCollection tnc)
        {
            // Order matters: the first pass sets checks and plain rule icons with events
            // suspended, and setRuleIcons then replaces the icons with ones that also account for
            // rules below each node.
            MemberTreeNode[] mtn = getTreeNodesAsFlatList(tnc);
            List<TreeNode> tnList = new List<TreeNode>(mtn);
            setCheckedStateAndRuleIcons(tnList, false);
            setRuleIcons(tnList);
        }

        /// <summary>
        /// Expands the parents of the members the table displays, so they show.
        /// </summary>
        protected virtual void showDisplayState(TreeNodeCollection tnc)
        {
            if (_displayMembers == null)
            {
                return;
            }
            // The hashtable removes duplicate member ids across blocks and skips null blocks and
            // members.
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            foreach (Member[] block in _displayMembers)
            {
                if (block == null)
                {
                    continue;
                }
                foreach (Member m in block)
                {
                    if (m != null && !ht.Contains(m.Id))
                    {
                        ht.Add(m.Id, m);
                    }
                }
            }
            showDisplayState(ht, tnc);
        }

        protected virtual void showDisplayState(System.Collections.Hashtable ht, TreeNodeCollection tnc)
        {
            if (tnc == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                // Only the direct parent of a shown member is expanded; the recursion goes into
                // every node, collapsed or not.
                if (mtn != null && mtn.member != null && ht.Contains(mtn.member.Id) && tn.Parent != null)
                {
                    tn.Parent.Expand();
                }
                showDisplayState(ht, tn.Nodes);
            }
        }

        /// <summary>
        /// Derived panels call this after user actions only, so changes made by code do not raise
        /// userInitiatedChange.
        /// </summary>
        protected void onUserInitiatedChange(EventArgs e)
        {
            if (userInitiatedChange != null)
            {
                userInitiatedChange(this, e);
            }
        }

        protected void OnChangeOutputValid(EventArgs e)
        {
            if (ChangedOutputValid != null)
            {
                ChangedOutputValid(this, e);
            }
        }

        protected void OnChangeOutputInvalid(EventArgs e)
        {
            if (ChangedOutputInvalid != null)
            {
                ChangedOutputInvalid(this, e);
            }
        }
    }
}
