/*
 * Hosts a member picker: a combo box chooses one of several query hierarchies and a checkbox tree
 * shows that hierarchy's members. For each hierarchy, a member-to-style-name map is held in
 * _queryHierarchyMemberData. The map is seeded from the constructor's bundles, and styled members
 * come back as checked nodes whenever a hierarchy is shown. SetStyle and ClearStylesUnchecked
 * write the current check state into that map and mark the hierarchy as changed.
 * getMemberStyleBundles later groups those changes by style. Every check change passes through
 * _addMemberInterface, which can veto a check. _numberCheckedMembers is kept in step with the
 * checks, and registered observers are told after user edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.View.Table;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Summary description for MemberDataSelector.
    /// </summary>
    public partial class MemberDataSelector : BaseControl, FindSourceInterface, AddRemoveQueryHierarchy, ObservableInterface
    {
        /// <summary>
        /// Name written for every checked member of the hierarchy being left when the selection
        /// changes in publish mode.
        /// </summary>
        public static string BLANK_STYLE = "__FM_BLANK_STYLE_FOR_MEMBER_SELECTOR__";
        /// <summary>
        /// Per hierarchy, the style name for each styled member; SaveStyleChanges finds existing
        /// entries by member Code, not by the Member key itself.
        /// </summary>
        private Dictionary<QueryHierarchy, Dictionary<Member, String>> _queryHierarchyMemberData = new Dictionary<QueryHierarchy, Dictionary<Member, String>>();
        private Query _query;
        private Hierarchy.DimensionDisplayMode _displayMode;
        public enum StripAllNA { Strip, DontStrip }
        public enum MemberPublish { Publish, DontPublish }
        private MemberPublish _publish;
        private StripAllNA _stripAllNA;
        /// <summary>
        /// Rebuilt on every tree load and keyed by member Code; when a code repeats in the tree,
        /// only the first node in depth-first order is kept.
        /// </summary>
        private Dictionary<String, MemberTreeNode> _memberMemberTreeNodeDict = new Dictionary<String, MemberTreeNode>();
        /// <summary>
        /// Hierarchies written through setStyleChecked; only these are reported by
        /// getMemberStyleBundles, and only these get ApplyModifiedStylesToNodes when shown again.
        /// </summary>
        private List<QueryHierarchy> _chgdHierarchies = new List<QueryHierarchy>();
        private AddMemberInterface _addMemberInterface;
        private List<ObserverInterface> _observers = new List<ObserverInterface>();
        /// <summary>
        /// Adjusted by countChecks only when a check change actually took effect; reset to zero on
        /// each tree rebuild and recounted in checkMember.
        /// </summary>
        private int _numberCheckedMembers;
        private List<QueryHierarchy> _queryHierarchies = new List<QueryHierarchy>();
        /// <summary>
        /// Starts null, so the publish-mode flush on the first selection returns at once inside
        /// setStyleChecked.
        /// </summary>
        private QueryHierarchy _previousQueryH;

        /// <summary>
        /// Running count of checked nodes in the current tree, not across all hierarchies.
        /// </summary>
        public int NumberCheckedMembers
        {
            get
            {
                return this._numberCheckedMembers;
            }
        }

        /// <summary>
        /// Same as the full constructor with StripAllNA.DontStrip.
        /// </summary>
        public MemberDataSelector(Query query, QueryHierarchy[] queryHierarchies, Dictionary<QueryHierarchy, System.Collections.Generic.List<MemberStyleBundle>> queryHierarchyMemberStyleBundle, Hierarchy.DimensionDisplayMode displayMode, MemberPublish publish,
            AddMemberInterface publishHierarchyMemberStep)
            : this(query, queryHierarchies, queryHierarchyMemberStyleBundle, displayMode, publish, StripAllNA.DontStrip, publishHierarchyMemberStep)
        {
        }

        /// <summary>
        /// Order matters: the fields and the style maps must be set before SelectedIndex is
        /// assigned at the end, because that assignment raises SelectedIndexChanged_cbDim, which
        /// builds the tree from them.
        /// </summary>
        public MemberDataSelector(Query query, QueryHierarchy[] queryHierarchies, Dictionary<QueryHierarchy, System.Collections.Generic.List<MemberStyleBundle>> queryHierarchyMemberStyleBundle, Hierarchy.DimensionDisplayMode displayMode,
                MemberPublish publish, StripAllNA stripAllNA, AddMemberInterface publishHierarchyMembersStep)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this._publish = publish;
            this._stripAllNA = stripAllNA;

            this._query = query;
            this._displayMode = displayMode;
            this._addMemberInterface = publishHierarchyMembersStep;

            // queryHierarchies must not be null; foreach over a null array throws.
            foreach (QueryHierarchy h in queryHierarchies)
            {
                this._queryHierarchies.Add(h);
            }

            if (queryHierarchyMemberStyleBundle != null)
            {
                foreach (KeyValuePair<QueryHierarchy, List<MemberStyleBundle>> keyValuePair in queryHierarchyMemberStyleBundle)
                {
                    QueryHierarchy queryH = keyValuePair.Key;
                    List<MemberStyleBundle> memberStyles = keyValuePair.Value;
                    Dictionary<Member, String> mStyles = new Dictionary<Member, string>();
                    if (memberStyles != null)
                    {
                        foreach (MemberStyleBundle memberStyleBundle in memberStyles)
                        {
                            string style = memberStyleBundle.styleName;
                            // A client-calculated member is swapped for the member with the same
                            // Id from the metadata hierarchy; when that lookup gives null, the
                            // member is dropped. A member may appear only once per hierarchy
                            // across all bundles, since Dictionary.Add throws on a repeated key.
                            foreach (Member m in new List<Member>(memberStyleBundle.members))
                            {
                                Member m2 = m;
                                if (m.isClientCalculatedMember())
                                {
                                    m2 = queryH.getMetaDataHierarchy(query.cube, query).getMember(((MetaDataEntity)m).Id);
                                }
                                if (m2 != null)
                                {
                                    mStyles.Add(m2, style);
                                }
                            }
                        }
                    }
                    // Hierarchies in the bundle map get an entry even when they are not in
                    // queryHierarchies.
                    _queryHierarchyMemberData.Add(queryH, mStyles);
                }
            }

            // Because dimType stays 0, the last hierarchy whose dimensionTypeId is 0 is
            // preselected. For type ids 3, 0, 0 the loop ends with selectedItem 2; with none
            // matching it stays 0.
            int selectedItem = 0;
            int dimType = 0;

            for (int i = 0; i < this._queryHierarchies.Count; i++)
            {
                QueryHierarchy queryH = this._queryHierarchies[i];
                Hierarchy h = queryH.getMetaDataHierarchy(query.cube, query);

                string s = h.getDimensionDisplayString(displayMode);
                cbDimType.Items.Add(s);
                if (h.dimensionTypeId == dimType)
                {
                    selectedItem = i;
                }

                // A single flat hierarchy hides the include-descendants option for the whole
                // control, and nothing in this class shows it again.
                if (queryH.getMetaDataHierarchy(_query.cube, _query).isFlatDimensionType())
                {
                    this._includeDescendantsCB.Visible = false;
                }
            }

            if (selectedItem < 0 || selectedItem >= cbDimType.Items.Count)
            {
                selectedItem = 0;
            }

            cbDimType.SelectedIndex = selectedItem;
        }

        /// <summary>
        /// This method is to be used with the MemberSelectDialog, a simpler star on the road to where
        /// getMemberStyleBundles will be going.
        /// </summary>
        /// <param name="hierMemStyleList"></param>
        /// <returns></returns>
        public bool getMemberStyleBundlesShortCut(out Dictionary<QueryHierarchy, System.Collections.Generic.List<MemberStyleBundle>> hierMemStyleList)
        {
            // Builds one bundle with an empty style name holding every checked member, parents
            // before children, keyed by the selected hierarchy. Returns false, with an empty
            // dictionary, when nothing is checked. Every tree node must be a MemberTreeNode for
            // the cast.
            hierMemStyleList = new Dictionary<QueryHierarchy, List<MemberStyleBundle>>();

            List<MemberStyleBundle> memberStyleBundleL = new List<MemberStyleBundle>();
            List<Member> checkedMembers = new List<Member>();
            foreach (TreeNode node in this.getTreeNodesAsFlatList(_treeViewMembers.Nodes))
            {
                if (node.Checked)
                {
                    MemberTreeNode mtn = (MemberTreeNode)node;
                    checkedMembers.Add(mtn.member);
                }
            }
            if (checkedMembers.Count <= 0)
            {
                return false;
            }
            MemberStyleBundle msb = new MemberStyleBundle();
            msb.styleName = "";
            msb.members = checkedMembers.ToArray();
            memberStyleBundleL.Add(msb);
            hierMemStyleList.Add(_queryHierarchies[cbDimType.SelectedIndex], memberStyleBundleL);
            return true;
        }

        /// <summary>
        /// Upon OK in the Properties dialog, this method is used to calculate what MemberStyleBundle
        /// Lists are to be applied to which Hierarchies.  That method is then passed into a dialog 
        /// and operated on.
        /// </summary>
        /// <param name="hierMemStyleList"></param>
        /// <returns></returns>
        public bool getMemberStyleBundles(out Dictionary<QueryHierarchy, System.Collections.Generic.List<MemberStyleBundle>> hierMemStyleList)
        {
            // Inverts each changed hierarchy's member-to-style map into one bundle per distinct
            // style. For example, A:red, B:blue, C:red gives red[A, C] and blue[B].
            bool anyAddded = false;
            hierMemStyleList = new Dictionary<QueryHierarchy, List<MemberStyleBundle>>();

            // Returns false when no hierarchy was changed, or when every changed hierarchy has an
            // empty map. Such hierarchies still get an entry with an empty list.
            if (_chgdHierarchies.Count > 0)
            {
                List<MemberStyleBundle> memberStyleBundleL = new List<MemberStyleBundle>();

                foreach (QueryHierarchy queryH in _chgdHierarchies)
                {
                    Dictionary<Member, String> memStyleMStyleString;
                    Dictionary<String, List<Member>> styleString_members = new Dictionary<String, List<Member>>();
                    if (_queryHierarchyMemberData.TryGetValue(queryH, out memStyleMStyleString))
                    {
                        foreach (KeyValuePair<Member, String> memberStylePair in memStyleMStyleString)
                        {
                            String styleString = memberStylePair.Value;

                            List<Member> members;
                            if (!styleString_members.TryGetValue(styleString, out members))
                            {
                                members = new List<Member>();
                                styleString_members.Add(styleString, members);
                            }
                            members.Add(memberStylePair.Key);
                        }
                    }

                    List<MemberStyleBundle> memberStyles = new List<MemberStyleBundle>();
                    foreach (KeyValuePair<String, List<Member>> keyValuePair in styleString_members)
                    {
                        MemberStyleBundle memberStyleBundle = new MemberStyleBundle();
                        memberStyleBundle.styleName = keyValuePair.Key;
                        memberStyleBundle.members = keyValuePair.Value.ToArray();
                        memberStyles.Add(memberStyleBundle);
                        anyAddded = true;
                    }

                    hierMemStyleList.Add(queryH, memberStyles); // put after s_s so's we don't add again
                }
            }
            return anyAddded;
        }

        /// <summary>
        /// This method is really just used for Multi-series typed queries (like timeseries and finance)
        /// </summary>
        public void checkMember(Member[] mA)
        {
            // Null or empty input, or an empty tree, leaves the checks and the count untouched.
            if (mA == null || mA.Length == 0)
            {
                return;
            }

            MemberTreeNode[] nodeA = getTreeNodesAsFlatList(_treeViewMembers.Nodes);
            if (nodeA == null || nodeA.Length == 0)
            {
                return;
            }

            // Turns the descendants option off, so that later user clicks check only the clicked
            // node.
            _includeDescendantsCB.Checked = false;

            // Matches by Id and checks only the first node with that Id. Setting Checked raises
            // BeforeCheck, so _addMemberInterface can refuse a member.
            foreach (Member m in mA)
            {
                int id = m.Id;
                foreach (MemberTreeNode n in nodeA)
                {
                    if (id == n.member.Id)
                    {
                        n.Checked = true;
                        break;
                    }
                }
            }
            // Recounts from scratch, so earlier drift in the running count is discarded.
            _numberCheckedMembers = 0;
            foreach (MemberTreeNode n in nodeA)
            {
                if (n.Checked)
                {
                    _numberCheckedMembers++;
                }
            }
        }

        /// <summary>
        /// A simple forced refresh of the tree
        /// </summary>
        public void selectSameIndex()
        {
            // Going through -1 raises SelectedIndexChanged_cbDim twice: first an empty tree, then
            // a rebuild of the same hierarchy, even though the index ends unchanged.
            int index = cbDimType.SelectedIndex;
            cbDimType.SelectedIndex = -1;
            cbDimType.SelectedIndex = index;
        }

        private void SelectedIndexChanged_cbDim(object sender, System.EventArgs e)
        {
            // Before the tree is replaced, the previous hierarchy's map is overwritten from its
            // tree. Unchecked members lose their entry; checked members get BLANK_STYLE, which
            // replaces any style they had.
            if (_publish == MemberPublish.Publish)
            {
                //clear last style on last selected query hierarchy, don't clear check marks
                ClearStylesUnchecked(this._previousQueryH);
                SetStyle(BLANK_STYLE, this._previousQueryH);
            }
            this._numberCheckedMembers = 0;
            this._memberMemberTreeNodeDict.Clear();
            // A selection of -1, as set by selectSameIndex or left after the last hierarchy is
            // removed, shows an empty tree.
            if (cbDimType.SelectedIndex < 0 || cbDimType.SelectedIndex >= _queryHierarchies.Count)
            {
                _treeViewMembers.BeginUpdate();
                _treeViewMembers.Nodes.Clear();
                _treeViewMembers.EndUpdate();
                _treeViewMembers.Show();
                return;
            }

            QueryHierarchy queryH = _queryHierarchies[cbDimType.SelectedIndex];
            this._previousQueryH = queryH;

            _treeViewMembers.BeginUpdate();
            _treeViewMembers.Nodes.Clear();

            Hierarchy h = queryH.getMetaDataHierarchy(_query.cube, _query);
            _treeViewMembers.ImageIndex = getMemberIconFromTypeRole(h);
            _treeViewMembers.SelectedImageIndex = getMemberIconFromTypeRole(h);

            // The tree holds only fresh nodes; checks come back solely from the style map below,
            // so unstyled checks on a hierarchy are lost when it is shown again.
            queryH.getMembersAsTree(_query.cube, _treeViewMembers.Nodes, queryH.displayModeEnum, _query);

            //rebuild member dictionary
            foreach (MemberTreeNode mtn in getTreeNodesAsFlatList(_treeViewMembers.Nodes))
            {
                if (!_memberMemberTreeNodeDict.ContainsKey(mtn.member.Code))
                {
                    _memberMemberTreeNodeDict.Add(mtn.member.Code, mtn);
                }
            }

            string dimSel = ((string)cbDimType.SelectedItem);

            // Both branches check the nodes of styled members. The modified path also handles a
            // hierarchy with no map entry by using an empty map.
            if (!_chgdHierarchies.Contains(queryH))
            {
                ApplySystemStylesToNodes(queryH);
            }
            else
            {
                _treeViewMembers.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(treeViewMembers_AfterCheck);
                ApplyModifiedStylesToNodes(queryH);
                _treeViewMembers.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(treeViewMembers_AfterCheck);
            }
            // Runs after the default icons are set, so calculated members keep their own icon.
            getSpecialDimensionIcons(_treeViewMembers.Nodes, h);

            _treeViewMembers.EndUpdate();
            _treeViewMembers.Show();
        }

        /// <summary>
        /// Recurses through the whole subtree and gives each client-calculated member the
        /// calculated icon for the hierarchy's dimension role.
        /// </summary>
        private void getSpecialDimensionIcons(TreeNodeCollection tnc, Hierarchy h)
        {
            if (tnc == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    MemberTreeNode mtn = (MemberTreeNode)tn;
                    if (mtn.member.isClientCalculatedMember())
                    {
                        mtn.ImageIndex = getCalculatedMemberDimensionIconFromTypeRole(h.dimensionTypeRole);
                        mtn.SelectedImageIndex = mtn.ImageIndex;
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes, h);
                }
            }
        }

        /// <summary>
        /// Owner-draw handler for the combo box. The dimension icon is drawn one pixel in from the
        /// left and the text is offset by the image width. Index -1 (no item) draws nothing.
        /// </summary>
        private void DrawItem_cbDim(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                Hierarchy h = this._queryHierarchies[e.Index].getMetaDataHierarchy(this._query.cube, this._query);

                int imageInt = getDimensionIconFromTypeRole(h);

                e.DrawBackground();
                ilDimensions.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, imageInt);
                e.Graphics.DrawString((string)cbDimType.Items[e.Index], this.Font,
                    new SolidBrush(e.ForeColor), e.Bounds.X + ilDimensions.ImageSize.Width, e.Bounds.Y);
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Pre-order, depth-first flattening: for root R with children A (child A1) and B, the
        /// result is [R, A, A1, B]. Every node must be a MemberTreeNode, or the typed foreach
        /// throws InvalidCastException.
        /// </summary>
        private MemberTreeNode[] getTreeNodesAsFlatList(TreeNodeCollection tnc)
        {
            ArrayList al = new ArrayList();

            foreach (MemberTreeNode mtn in tnc)
            {
                getTreeNodesAsFlatList(mtn, al);
            }
            return (MemberTreeNode[])al.ToArray(typeof(MemberTreeNode));
        }

        private void getTreeNodesAsFlatList(MemberTreeNode mtn, ArrayList al)
        {
            al.Add(mtn);

            foreach (MemberTreeNode mtn2 in mtn.Nodes)
            {
                getTreeNodesAsFlatList(mtn2, al);
            }
        }

        /// <summary>
        /// Opposite is ApplySystemStylesToNodes
        /// </summary>
        private void ApplyModifiedStylesToNodes(QueryHierarchy queryH)
        {
            Dictionary<Member, String> memStyleMStyleString;
            if (!_queryHierarchyMemberData.TryGetValue(queryH, out memStyleMStyleString))
            {
                memStyleMStyleString = new Dictionary<Member, String>();
            }

            applyStylesToTreeNodes(queryH, memStyleMStyleString);
        }

        /// <summary>
        /// Unlike ApplyModifiedStylesToNodes, does nothing at all when the hierarchy has no map
        /// entry.
        /// </summary>
        private void ApplySystemStylesToNodes(QueryHierarchy queryH)
        {
            Dictionary<Member, String> memStyleMStyleString;
            if (_queryHierarchyMemberData.TryGetValue(queryH, out memStyleMStyleString))
            {
                applyStylesToTreeNodes(queryH, memStyleMStyleString);
            }
        }

        /// <summary>
        /// Members are found in the tree by Code; styled members absent from the current tree are
        /// skipped.
        /// </summary>
        private void applyStylesToTreeNodes(QueryHierarchy queryH, Dictionary<Member, String> memberStyleD)
        {
            foreach (KeyValuePair<Member, String> keyValuePair in memberStyleD)
            {
                Member m = keyValuePair.Key;
                String style = keyValuePair.Value;

                MemberTreeNode mtn;
                if (_memberMemberTreeNodeDict.TryGetValue(m.Code, out mtn))
                {
                    ApplyStyleToTreeNode(style, mtn, queryH, false);
                }
            }
        }

        /// <summary>
        /// Checks an unchecked node only when a style is given. The re-read after setting Checked
        /// tells whether BeforeCheck cancelled the change, so the count rises only for checks that
        /// held.
        /// </summary>
        private void ApplyStyleToTreeNode(string style, MemberTreeNode mtn, QueryHierarchy queryH, bool save)
        {
            if (style != null && !mtn.Checked)
            {
                mtn.Checked = true;
                if (mtn.Checked)
                {
                    countChecks(true);
                }
            }

        }

        /// <summary>
        /// Updates the dictionary associated with the current query hierarchy where the association is Member-Style.
        /// Any existing entry for the member is replaced; if the style is null the entry is only removed.
        /// </summary>
        /// <param name="mtn"></param>
        /// <param name="style"></param>
        private void SaveStyleChanges(MemberTreeNode mtn, string style, QueryHierarchy queryH)
        {
            Dictionary<Member, String> memStyleMStyleString;
            if (!_queryHierarchyMemberData.TryGetValue(queryH, out memStyleMStyleString))
            {
                memStyleMStyleString = new Dictionary<Member, String>();
                _queryHierarchyMemberData.Add(queryH, memStyleMStyleString);
            }

            // Linear scan by Code, so an entry keyed by a different Member object with the same
            // Code is still replaced. The new key is the tree node's member.
            Member m = null;
            bool found = false;
            foreach (KeyValuePair<Member, String> keyValuePair in memStyleMStyleString)
            {
                if (keyValuePair.Key.Code == mtn.member.Code)
                {
                    m = keyValuePair.Key;
                    found = true;
                    break;
                }
            }
            if (found)
            {
                memStyleMStyleString.Remove(m);
            }
            if (style != null)
            { // there may be only detections of member modifications and the modifications being cleared
                memStyleMStyleString.Add(mtn.member, style);
            }
        }

        /// <summary>
        /// Runs for user clicks and for programmatic changes alike, and reports the intended new
        /// state to _addMemberInterface. The veto is honoured only when checking; an uncheck
        /// returns before e.Cancel is considered. A valid combo selection is required.
        /// </summary>
        private void _treeViewMembers_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            bool isChecked = e.Node.Checked;

            MemberTreeNode mtn = (MemberTreeNode)e.Node;
            Member m = mtn.member;
            QueryHierarchy queryH = _queryHierarchies[cbDimType.SelectedIndex];
            bool result = this._addMemberInterface.memberSelected(m, queryH, !isChecked);


            if (isChecked)
            {
                return;
            }

            if (!result)
            {
                e.Cancel = true;
            }
        }

        private void treeViewMembers_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Programmatic changes arrive with TreeViewAction.Unknown and are ignored here. They
            // are counted by their own callers.
            if (e.Action != TreeViewAction.Unknown)
            {
                _treeViewMembers.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(treeViewMembers_AfterCheck);
                bool isChecked = e.Node.Checked;
                MemberTreeNode mtn = (MemberTreeNode)e.Node;

                // Counts the clicked node, cascades to its descendants when that option is on, and
                // only then notifies observers once for the whole change.
                countChecks(isChecked);
                setCheckOnTreeView(mtn, isChecked);
                _treeViewMembers.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(treeViewMembers_AfterCheck);
                notifyObservers();
                Global.DebugMessage("NumChecked " + _numberCheckedMembers, Global.DebugMessageLevel.Info);
            }
        }

        private void notifyObservers()
        {
            foreach (ObserverInterface oI in _observers)
            {
                oI.Notify();
            }
        }

        /// <summary>
        /// Recurses into each child's subtree before setting that child, so deeper nodes change
        /// first. A change is counted only if it held after BeforeCheck.
        /// </summary>
        private void setCheckOnTreeView(TreeNode node, bool isChecked)
        {
            if (_includeDescendantsCB.Checked)
            {
                IEnumerator i = node.Nodes.GetEnumerator();
                while (i.MoveNext())
                {
                    TreeNode tn = (TreeNode)i.Current;
                    if (tn.Nodes.Count > 0)
                    {
                        setCheckOnTreeView(tn, isChecked);
                    }
                    if (tn.Checked != isChecked)
                    {
                        tn.Checked = isChecked;
                        if (tn.Checked == isChecked)
                        {
                            countChecks(isChecked);
                        }
                    }
                }
            }
        }

        private void countChecks(bool isChecked)
        {
            if (isChecked)
            {
                _numberCheckedMembers++;
            }
            else
            {
                _numberCheckedMembers--;
            }
        }

        private void Click_ClearAll(object sender, System.EventArgs e)
        {
            setCheck(false);
            notifyObservers();
        }

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            setCheck(true);
            notifyObservers();
        }

        /// <summary>
        /// Does nothing when there are no hierarchies. In publish mode, the current hierarchy's
        /// style map is emptied first. A check refused through BeforeCheck leaves that node
        /// unchanged and uncounted.
        /// </summary>
        private void setCheck(bool check)
        {
            if (cbDimType.Items.Count <= 0) return;
            _treeViewMembers.BeginUpdate();

            MemberTreeNode[] nodeA = getTreeNodesAsFlatList(_treeViewMembers.Nodes);

            if (_publish == MemberPublish.Publish)
            {
                Dictionary<Member, String> memStyleMStyleString;
                QueryHierarchy queryH = _queryHierarchies[cbDimType.SelectedIndex];
                if (_queryHierarchyMemberData.TryGetValue(queryH, out memStyleMStyleString))
                {
                    memStyleMStyleString.Clear();
                }
            }

            foreach (MemberTreeNode mtn in nodeA)
            {
                if (mtn.Checked != check)
                {
                    mtn.Checked = check;
                    if (mtn.Checked == check)
                    {
                        countChecks(check);
                    }
                }
            }
            _treeViewMembers.EndUpdate();
        }

        /// <summary>
        /// Opens a modeless find dialog with this control as its source. It is made an owned form
        /// of the top-level form when there is one.
        /// </summary>
        private void Click_ButtonFind(object sender, System.EventArgs e)
        {
            FindDialog fd = new FindDialog(this);
            Control c = TopLevelControl;
            if (c is Form)
            {
                ((Form)c).AddOwnedForm(fd);
            }
            fd.Show();
        }

        public bool goToMember(String member, bool matchWholeWord, bool ignoreCase)
        {
            return Helper.goToMember(_treeViewMembers, member, matchWholeWord, ignoreCase);
        }

        /// <summary>
        /// Based on the ok action, this method is used update the tree membership with the current query hierarchy
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(String style)
        {
            // Uses the current combo selection, which must be valid when hierarchies exist.
            if (_queryHierarchies.Count > 0)
            {
                QueryHierarchy queryH = _queryHierarchies[cbDimType.SelectedIndex];
                SetStyle(style, queryH);
            }
        }

        private void SetStyle(String style, QueryHierarchy queryH)
        {
            setStyleChecked(style, queryH, true);
        }

        /// <summary>
        /// Records the hierarchy as changed even when style is null. Nodes whose check state equals
        /// isChecked get the style saved, or their entry removed if style is null. The tree is
        /// walked children first.
        /// </summary>
        private void setStyleChecked(String style, QueryHierarchy queryH, bool isChecked)
        {
            if (queryH == null)
            {
                return;
            }

            _treeViewMembers.BeginUpdate();

            if (!_chgdHierarchies.Contains(queryH))
            {
                _chgdHierarchies.Add(queryH);
            }

            foreach (MemberTreeNode mtn in _treeViewMembers.Nodes)
            {
                ApplyStyleToMembers(mtn, style, queryH, isChecked);
            }

            MemberTreeNode[] nodeA = getTreeNodesAsFlatList(_treeViewMembers.Nodes);

            // Outside publish mode, styling checked nodes then unchecks them. With A checked and B
            // unchecked, SetStyle("bold") stores A:bold, unchecks A and lowers the count by one.
            // Unchecking cannot be vetoed by BeforeCheck.
            if (_publish == MemberPublish.DontPublish)
            {
                foreach (TreeNode mtn in nodeA)
                {
                    if (isChecked && mtn.Checked == isChecked)
                    {
                        mtn.Checked = !isChecked;
                        countChecks(!isChecked);
                    }
                }
            }

            _treeViewMembers.EndUpdate();
        }

        public void ClearStylesUnchecked()
        {
            if (_queryHierarchies.Count > 0)
            {
                QueryHierarchy queryH = _queryHierarchies[cbDimType.SelectedIndex];
                ClearStylesUnchecked(queryH);
            }
        }

        /// <summary>
        /// Removes the map entry of every unchecked node in the hierarchy; checked nodes are left
        /// alone.
        /// </summary>
        private void ClearStylesUnchecked(QueryHierarchy queryH)
        {
            setStyleChecked(null, queryH, false);
        }

        /// <summary>
        /// Checks every node and then removes the style of each checked node. Nodes whose check was
        /// refused stay unchecked and keep any entry, unless publish mode already emptied the map
        /// in setCheck.
        /// </summary>
        public void clearAllStyles()
        {
            setCheck(true);
            SetStyle(null);
        }

        /// <summary>
        /// Applies the style to the node and its descendants whose check state matches isChecked.
        /// </summary>
        private void ApplyStyleToMembers(MemberTreeNode mtn, String style, QueryHierarchy queryH, bool isChecked)
        {
            if (mtn.Nodes.Count > 0)
            {
                IEnumerator i = mtn.Nodes.GetEnumerator();
                while (i.MoveNext())
                {
                    MemberTreeNode fmmTN = (MemberTreeNode)i.Current;
                    ApplyStyleToMembers(fmmTN, style, queryH, isChecked);
                }
            }

            ApplyStyleToMember(mtn, style, queryH, isChecked);
        }

        private void ApplyStyleToMember(MemberTreeNode mtn, String style, QueryHierarchy queryH, bool isChecked)
        {
            if (mtn.Checked == isChecked)
            {
                ApplyStyleToTreeNode(style, mtn, queryH, true);
                SaveStyleChanges(mtn, style, queryH);
            }
        }


        /// <summary>
        /// Finds the combo item by its display string. When the removed entry was selected, the
        /// first remaining one is selected and the tree is rebuilt. The explicit rebuild is needed
        /// because SelectedIndex may already be 0 and then raises no event. Observers are notified
        /// even if the hierarchy was not present.
        /// </summary>
        public void removeQueryHierarchy(QueryHierarchy queryHierarchy)
        {
            if (_queryHierarchies.Contains(queryHierarchy))
            {
                Hierarchy h = queryHierarchy.getMetaDataHierarchy(_query.cube, _query);
                String dimDispString = h.getDimensionDisplayString(this._displayMode);

                int index = cbDimType.Items.IndexOf(dimDispString);
                int currentIndex = cbDimType.SelectedIndex;

                this.cbDimType.Items.Remove(dimDispString);
                this._queryHierarchies.Remove(queryHierarchy);

                if (index == currentIndex)
                {
                    if (cbDimType.Items.Count > 0)
                    {
                        cbDimType.SelectedIndex = 0;
                    }
                    SelectedIndexChanged_cbDim(null, null);
                }
            }
            notifyObservers();
        }

        /// <summary>
        /// Appends only a new hierarchy, but always rebuilds the current tree. In publish mode this
        /// first flushes the shown hierarchy's styles, and it resets the checks to the stored
        /// styles.
        /// </summary>
        public void addQueryHierarchy(QueryHierarchy queryHierarchy)
        {
            if (!_queryHierarchies.Contains(queryHierarchy))
            {
                Hierarchy h = queryHierarchy.getMetaDataHierarchy(_query.cube, _query);
                String dimDispString = h.getDimensionDisplayString(this._displayMode);

                cbDimType.Items.Add(dimDispString);
                _queryHierarchies.Add(queryHierarchy);
            }
            if (cbDimType.SelectedIndex < 0)
            {
                cbDimType.SelectedIndex = 0;
            }
            SelectedIndexChanged_cbDim(null, null);
            notifyObservers();
        }


        /// <summary>
        /// No duplicate check, so an observer added twice is notified twice.
        /// </summary>
        public void addObserver(Com.Garretra.Quasator.OfficeIntegration.Dialogs.ObserverInterface observerInterface)
        {
            _observers.Add(observerInterface);
        }

        public void removeObserver(Com.Garretra.Quasator.OfficeIntegration.Dialogs.ObserverInterface observerInterface)
        {
            _observers.Remove(observerInterface);
        }

    }
}
