/*
 * Provides WinForms helpers for the dialogs: moving selected ListView rows, text search over a
 * TreeView that wraps around from the current selection, three-digit rule strings for include,
 * rollups and leaves with their int and image-index mappings, members-as-tree requests and an
 * OK/Cancel button row. FindHelper searches lazily loaded trees on the server and keeps the found
 * member ids and a cursor in static fields, so a repeated call with the same parameters acts as
 * Find Next. For trees that are not lazily loaded it falls back to the client-side text walk in
 * Helper.goToMember. LazyLoadingTreeViewHelper holds a tree's loading context, replaces a node's
 * dummy child with real children when the node expands, and drills down to a found member by
 * expanding its ancestors.
 */
using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using QueryHierarchy = Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy;
using System.Linq;
using Hierarchy = Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy;
using System.Text.RegularExpressions;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Holds only static helpers plus two nested classes; the public constructor sets up no state.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Lookup for the dialogs' translated strings; treeView_BeforeExpand reads its StyleFormat
        /// entry to format member data appended to node text.
        /// </summary>
        static ResourceManager _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());

        public Helper() { }


        public static WorkflowMethod getBudgetWorkFlowMethod(TargetProviderInterface tpi)
        {
            // A null cast to Member picks the getWorkflowMethod overload that takes a Member,
            // asking the provider for its method without naming a member.
            return tpi.getWorkflowMethod((Member)null);
        }
        // Move all selected items in ListView so that it is placed after moveToRow index
        #region listViewMoveSelectedItems

        //=****************************** listViewMoveItemAfter ******************************=
        public static void listViewMoveItemAfter(ListView lv, int moveToRow)
        {
            int moveToIndex = moveToRow;

            // Only the first selected item, the one with the lowest index, is compared with the
            // target row: at or after it the block moves up, otherwise down, and both calls pass
            // false so the items go as a block to the target rather than one step. With nothing
            // selected SelectedItems[0] throws, and this call is outside any try.
            if (lv.SelectedItems[0].Index >= moveToIndex)
                listViewMoveItemUp(lv, moveToIndex, false);
            else
                listViewMoveItemDown(lv, moveToIndex, false);
        } //=****************************** listViewMoveItemAfter ******************************=


        //=****************************** moveItemUp ******************************=
        // Move all selected items in ListView up
        public static void listViewMoveItemUp(ListView lv, int moveIndex = 1, bool moveOneUp = true)
        {
            try
            {
                // The selection is copied into an array first, top item first, so the loop works
                // on a fixed list that the Remove and Insert calls below cannot alter.
                ListViewItem[] items = new ListViewItem[lv.SelectedItems.Count];
                lv.SelectedItems.CopyTo(items, 0);
                // Repaint is suspended until EndUpdate so the list redraws once after all moves.
                lv.BeginUpdate();
                for (int i = 0; i < items.Length; i++)
                {
                    ListViewItem item = items[i];
                    // Example with one-step moves and selected indices 0, 1 and 3: the first two
                    // get Math.Max(-1, 0) = 0 and Math.Max(0, 1) = 1 and stay, the third gets
                    // Math.Max(2, 2) = 2 and moves up one.
                    int index = item.Index;

                    if (moveOneUp) // If moving 1 at a time move selected indices up 1; those at the top stay
                        moveIndex = Math.Max(index - 1, i);
                    lv.Items.Remove(item);
                    lv.Items.Insert(moveIndex, item);
                    // In block mode moveIndex starts at the target row and grows by one per item,
                    // so items at 3 and 4 moved to row 1 land at 1 and 2 in their old order; in
                    // one-step mode this increment is overwritten on the next pass.
                    moveIndex++;
                }
                lv.EndUpdate();
            }
            catch (Exception e)
            {
                // Any exception is logged at Error level and swallowed, so callers never see it;
                // focus still returns to the list below.
                Global.TraceException(e, "", Global.DebugMessageLevel.Error);
            }
            lv.Focus();
        } //=************************ moveItemUp ************************=


        //=****************************** moveItemDown ******************************=
        // Move all selected items in ListView down
        public static void listViewMoveItemDown(ListView lv, int moveIndex = 1, bool moveOneDown = true)
        {
            try
            {
                ListViewItem[] items = new ListViewItem[lv.SelectedItems.Count];
                lv.SelectedItems.CopyTo(items, 0);
                lv.BeginUpdate();
                // Works from the bottom selected item upwards so an item moved down one step never
                // passes over a selected item not yet handled.
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    if (moveOneDown)
                    {
                        ListViewItem item = items[i];
                        // The cap Count - Length + i keeps the last selected item at most on the
                        // final row and each earlier one a row above it; with five items and
                        // indices 3 and 4 selected, index 4 gets Math.Min(5, 4) = 4 and index 3
                        // gets Math.Min(4, 3) = 3, so neither moves.
                        moveIndex = Math.Min(item.Index + 1, lv.Items.Count - items.Length + i);	// If moving 1 at a time move selected indices down 1; those at the bottom stay

                        lv.Items.Remove(item);
                        lv.Items.Insert(moveIndex, item);
                    }
                    else
                    {
                        // Block mode takes items top first, and removing an item above moveIndex
                        // shifts the target up one, which moveIndex - 1 allows for: with rows x0,
                        // A, B, x3, x4, x5 and moveIndex 5, A and then B are each removed and
                        // inserted at 4, giving x0, x3, x4, A, B, x5, so the block ends just above
                        // the item that was at row 5.
                        ListViewItem item = items[items.Length - 1 - i];

                        lv.Items.Remove(item);
                        lv.Items.Insert(moveIndex - 1, item);
                    }
                }
                lv.EndUpdate();
            }
            catch (Exception e)
            {
                // As in listViewMoveItemUp, failures are only logged and focus still returns to
                // the list.
                Global.TraceException(e, "", Global.DebugMessageLevel.Error);
            }
            lv.Focus();
        } //=************************ moveItemDown ************************=

        #endregion

        //=********************** Tree Helpers *******************=
        #region Tree_Helpers

        /// <summary>
        /// DrillTree - find a member in a tree given TreeView and Collection of TreeNodes
        /// </summary>
        /// <param name="tv">TreeView</param>
        /// <param name="tnc">TreeNodeCollection</param>
        /// <param name="member">string name of member to find</param>
        /// <param name="matchWholeWord">Match the whole text only</param>
        /// <param name="ignoreCase">Options to ignore case</param>
        /// <param name="memberFound">found member in tree</param>
        public static void DrillTree(TreeView tv, TreeNodeCollection tnc, String member, bool matchWholeWord, bool ignoreCase, ref bool memberFound)
        {
            TreeNode nextNode;
            var currentNode = tv.SelectedNode;
            // The search covers every node under tv.Nodes as one flat pre-order array, parent
            // before children; an empty tree returns with memberFound unchanged.
            var tns = getTreeNodesAsFlatList(tv.Nodes);
            if (tns.Length == 0)
            {
                return;
            }

            nextNode = null;
            if (currentNode != null)
            {
                // The start is the node after the current selection in pre-order, wrapping to the
                // first node when the selection is the last entry.
                for (int ii = 0; ii < tns.Length; ii++)
                {
                    if (currentNode == tns[ii])
                    {
                        if (ii == tns.Length - 1)
                        {
                            nextNode = tns[0];
                        }
                        else
                        {
                            nextNode = tns[ii + 1];
                        }
                        break;
                    }
                }
            }
            // With no selection, or a selected node not in the array, the search starts at the
            // first node.
            if (nextNode == null)
            {
                nextNode = tns[0];
            }

            // The walk ends when it gets back to the selected node; with no selection currentNode
            // is null, so it ends when getNextNode runs off the end after one pass.
            while (nextNode != currentNode)
            {
                if (!memberFound)
                {
                    //=*************** Get Item ***************=
                    String item = nextNode.Text;
                    if (!memberFound)
                    {
                        if (matchWholeWord)
                        {
                            // Whole-word matching is String.Compare equality, case-insensitive
                            // when ignoreCase is set.
                            memberFound = (String.Compare(item, member, ignoreCase) == 0);
                        }
                        else
                        {
                            var itemLength = item.Length;
                            var needleLength = member.Length;
                            // Otherwise the member text slides along the node text one position at
                            // a time: for node text Revenue and member ven, positions 0 to 4 are
                            // tried and position 2 matches. A member longer than the text never
                            // enters the loop, and an empty member matches at position 0.
                            for (int i = 0; itemLength - i >= needleLength; i++)
                            {
                                if (String.Compare(item, i, member, 0, needleLength, ignoreCase) == 0)
                                {
                                    memberFound = true;
                                    break;
                                }
                            }
                        }
                        if (memberFound) // found member
                        {
                            // A match selects the node, scrolls it into view and stops the walk;
                            // the new selection is the visible result of the search.
                            tv.BeginUpdate();
                            tv.SelectedNode = nextNode;
                            tv.SelectedNode.EnsureVisible();
                            tv.EndUpdate();
                            memberFound = true;
                            break;
                        }
                    } //=*************** Get Item ***************=
                    else
                    {
                        DrillTree(tv, nextNode.Nodes, member, matchWholeWord, ignoreCase, ref memberFound);
                    }
                }
                //=*************** Get Next Node ***************=
                nextNode = getNextNode(nextNode, tns);
                // The walk wraps to the first node only when something was selected, so it can go
                // round to the selection and stop there.
                if (currentNode != null && nextNode == null)
                {
                    nextNode = tns[0];
                }
            } //=********************* While *********************=

            // The loop never visits the selected node itself, so it is tested last; a match here
            // leaves the selection in place and only sets memberFound.
            if (currentNode != null && memberFound == false)
            {
                String item = currentNode.Text;
                if (matchWholeWord)
                {
                    memberFound = (String.Compare(item, member, ignoreCase) == 0);
                }
                else
                {
                    int itemLength = item.Length;
                    int needleLength = member.Length;
                    for (int i = 0; itemLength - i >= needleLength; i++)
                    {
                        if (String.Compare(item, i, member, 0, needleLength, ignoreCase) == 0)
                        {
                            memberFound = true;
                            break;
                        }
                    }
                }
            }
        } //=********************* DrillTree *********************=


        /// <summary>
        /// getNextNode - helper method to get next Node
        /// </summary>
        /// <param name="currentNode"></param>
        /// <param name="tns"></param>
        /// <returns></returns>
        public static TreeNode getNextNode(TreeNode currentNode, TreeNode[] tns)
        {
            // Scans for currentNode's position on every call and returns the following entry, or
            // null when currentNode is the last entry or absent.
            for (int ii = 0; ii < tns.Length; ii++)
            {
                if (currentNode == tns[ii])
                {
                    if (ii == tns.Length - 1)
                    {
                        return null;
                    }
                    return tns[ii + 1];
                }
            }
            return null;
        }

        /// <summary>
        /// getTreeNodesAsFlatList - helper method to get TreeNodes
        /// </summary>
        /// <param name="tnc"></param>
        /// <returns></returns>
        public static TreeNode[] getTreeNodesAsFlatList(TreeNodeCollection tnc)
        {
            // Each root is added with its whole subtree before the next root, giving the same
            // pre-order as the recursive overload.
            ArrayList al = new ArrayList();
            foreach (TreeNode tn in tnc)
            {
                getTreeNodesAsFlatList(tn, al);
            }

            // ToArray with the element type yields a typed TreeNode array rather than object[].
            return (TreeNode[])al.ToArray(typeof(TreeNode));
        }

        /// <summary>
        /// getTreeNodesAsFlatList - helper method to get TreeNodes
        /// </summary>
        /// <param name="mtn"></param>
        /// <param name="al"></param>
        public static void getTreeNodesAsFlatList(TreeNode mtn, ArrayList al)
        {
            // The node goes in before its children, which is the order DrillTree and getNextNode
            // rely on.
            al.Add(mtn);
            foreach (TreeNode n in mtn.Nodes)
            {
                getTreeNodesAsFlatList(n, al);
            }
        }

        /// <summary>
        /// getTreeNodesAsFlatList - helper method to get TreeNodes in a collection with keys string
        /// </summary>
        public static void getTreeNodesAsFlatList(Com.Garretra.Quasator.OfficeIntegration.Model.MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
        {
            // Keys are member codes; Dictionary.Add throws ArgumentException when two nodes share
            // a code, and the foreach cast throws InvalidCastException on any node that is not a
            // MemberTreeNode.
            treeDict.Add(tn.member.Code, tn);
            foreach (Com.Garretra.Quasator.OfficeIntegration.Model.MemberTreeNode n in tn.Nodes)
            {
                getTreeNodesAsFlatList(n, treeDict);
            }
        }

        public static Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
        {
            // The capacity covers only the top-level nodes; the dictionary grows as subtrees are
            // added.
            Dictionary<string, MemberTreeNode> Dict = new Dictionary<string, MemberTreeNode>(tnc.Count);
            foreach (Com.Garretra.Quasator.OfficeIntegration.Model.MemberTreeNode tn in tnc)
            {
                getTreeNodesAsFlatList(tn, Dict);
            }

            return Dict;
        }

        public static TreeNode findTreeNodeMember(TreeNodeCollection tnc, String name)
        {
            // Builds the full code dictionary on every call and matches name against member codes
            // exactly, case-sensitive by the default comparer; returns null when absent.
            Dictionary<string, MemberTreeNode> Dict = getTreeNodesAsDictionary(tnc);
            if (Dict.ContainsKey(name))
            {
                return Dict[name];
            }
            return null;
        }


        //=********************** DrillTree *******************=
        /// <summary>
        /// DrillTree - goto where the member lives in the tree.
        /// Stops when currentNode = null  OR memberFound is true.
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="member"></param>
        /// <param name="matchWholeWord"></param>
        /// <param name="ignoreCase"></param>
        public static bool goToMember(TreeView tv, String member, bool matchWholeWord, bool ignoreCase)
        {
            bool found = false;
            // Repaint is held for the whole search; DrillTree's own BeginUpdate and EndUpdate pair
            // nests inside this one.
            tv.BeginUpdate();
            if (tv.SelectedNode == null || tv.SelectedNode.NextNode == null)
            {
                DrillTree(tv, tv.Nodes, member, matchWholeWord, ignoreCase, ref found);
            }
            else
            {
                DrillTree(tv, tv.SelectedNode.NextNode.Nodes, member, matchWholeWord, ignoreCase, ref found);
            }
            // A miss clears the selection, so the next search starts again from the first node.
            if (!found)
            {
                tv.SelectedNode = null;
            }
            tv.EndUpdate();

            tv.Focus();
            return found;
        } //=********************** DrillTree *******************=

        #endregion

        #region Rule_Helpers

        public static string getRule(QueryMember qm, QueryHierarchy.IncludeLeavesRollups iru, QueryHierarchy.IncludeLeavesRollups il)
        {
            return getRule(qm.include, iru, il);
        }
        /// <summary>
        /// Encodes a rule as three digits, include (1 or 0) then rollups then leaves, where None is
        /// 0, Children 1 and any other value 2; include with Descendants rollups and no leaves
        /// gives 120.
        /// </summary>
        public static string getRule(bool include, QueryHierarchy.IncludeLeavesRollups iru, QueryHierarchy.IncludeLeavesRollups il)
        {
            int includeint = (include)? 1 : 0;
            int ilint = (il == QueryHierarchy.IncludeLeavesRollups.None) ? 0 : (il == QueryHierarchy.IncludeLeavesRollups.Children) ? 1 : 2;
            int iruint = (iru == QueryHierarchy.IncludeLeavesRollups.None) ? 0 : (iru == QueryHierarchy.IncludeLeavesRollups.Children) ? 1 : 2;
            return includeint.ToString() + iruint.ToString() + ilint.ToString();
        }
        public static string getRule(QueryMember qm)
        {
            int includeint = (qm.include) ? 1 : 0;

            string r = qm.includeRollups;
            // A stored value equal to neither the none nor the children constant counts as 2; a
            // null includeRollups or includeLeaves throws NullReferenceException at Equals.
            int iruint = (r.Equals(QueryEntity_includeLeavesRollups_none)) ? 0 : (r.Equals(QueryEntity_includeLeavesRollups_children)) ? 1 : 2;
            
            r = qm.includeLeaves;
            int ilint = (r.Equals(QueryEntity_includeLeavesRollups_none)) ? 0 : (r.Equals(QueryEntity_includeLeavesRollups_children)) ? 1 : 2;
            return includeint.ToString() + iruint.ToString() + ilint.ToString();
        }


        /// <summary>
        /// Decodes a rule string back to an int through QueryHierarchy.getRuleInt; only the ten
        /// listed strings set their own digits, and any other string, such as 112, takes the
        /// default branch like -100.
        /// </summary>
        public static int getRuleFromStringRep(string rule)
        {
            int include;
            int iru;
            int il;
            switch (rule)
            {
                case ("100"): { include = 1; iru = 0; il = 0; break; }
                case ("111"): { include = 1; iru = 1; il = 1; break; }
                case ("122"): { include = 1; iru = 2; il = 2; break; }
                case ("120"): { include = 1; iru = 2; il = 0; break; }
                case ("102"): { include = 1; iru = 0; il = 2; break; }

                case ("011"): { include = 0; iru = 1; il = 1; break; }
                case ("022"): { include = 0; iru = 2; il = 2; break; }
                case ("002"): { include = 0; iru = 0; il = 2; break; }
                case ("020"): { include = 0; iru = 2; il = 0; break; }

                case ("000"): { include = 0; iru = 0; il = 0; break; }
                case ("-100"): { include = -1; iru = 0; il = 0; break; }
                default: { include = -1; iru = 0; il = 0; break; }
            }
            bool inc = false;
            // Only include == 1 sets inc, so 0 and -1 both pass false: 000, -100 and any unlisted
            // string all yield getRuleInt(false, None, None).
            if (include == 1) { inc = true; }
            QueryHierarchy.IncludeLeavesRollups iruIlr = (iru == 0) ? QueryHierarchy.IncludeLeavesRollups.None : (iru == 1) ? QueryHierarchy.IncludeLeavesRollups.Children : QueryHierarchy.IncludeLeavesRollups.Descendants;
            QueryHierarchy.IncludeLeavesRollups ilIlr = (il == 0) ? QueryHierarchy.IncludeLeavesRollups.None : (il == 1) ? QueryHierarchy.IncludeLeavesRollups.Children : QueryHierarchy.IncludeLeavesRollups.Descendants;
            return QueryHierarchy.getRuleInt(inc, iruIlr, ilIlr);
        }
        public static int getImageIndexfromRule(string rule)
        {
            // 100 gives 0; other included rules with a 1 and no 2 give 1; 102 gives 3; other
            // included rules containing a 2 give 2; 000 gives 7; excluded rules with a 1 and no 2
            // give 4; 002 gives 6; other excluded rules containing a 2 give 5; anything else,
            // including -100, gives 9, and 8 is never returned.
            switch (rule)
            {
                case "000": return 7;
                case "001": return 4;
                case "010": return 4;
                case "011": return 4;
                case "100": return 0;
                case "101": return 1;
                case "110": return 1;
                case "111": return 1;
                case "002": return 6;
                case "012": return 5;
                case "020": return 5;
                case "021": return 5;
                case "022": return 5;
                case "102": return 3;
                case "112": return 2;
                case "120": return 2;
                case "121": return 2;
                case "122": return 2;
                case "-100": return 9;
                default: return 9;
            }
        }

        #endregion

        /// <summary>
        /// treeView_BeforeExpand uses this with depth 1 below the expanded node's member id, its
        /// stored exclusion value and, in slicer mode, the deletion map as the member filter.
        /// </summary>
        public static Hierarchy.MembersAsTreeRequest getMembersAsTreeRequest(int targetDepth, long mr, int rootMemId = 0, bool createDummyChild = true, Dictionary<int, bool> dictFilterMembers = null)
        {
            Hierarchy.MembersAsTreeRequest request = new Hierarchy.MembersAsTreeRequest();
            request.targetDepth = targetDepth;
            request.memberRequestExclusion = mr;
            request.rootMemberId = rootMemId;
            request.createDummyChildNode = createDummyChild;
            request.filterMembersD = dictFilterMembers;
            return request;
        }

        /// <summary>
        /// Adds OK and Cancel at the bottom right of a simple dialog, as its accept and cancel
        /// buttons, and returns OK. Add the docked-to-fill content before, so the buttons keep
        /// their row.
        /// </summary>
        public static Button addOKCancelButtons(Form form)
        {
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            // With right-to-left flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK to its left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            form.Controls.Add(buttons);
            // AcceptButton and CancelButton let Enter and Escape press OK and Cancel; each
            // button's DialogResult sets the form's result and closes it when it is shown with
            // ShowDialog.
            form.AcceptButton = btnOK;
            form.CancelButton = btnCancel;
            return btnOK;
        }

        /// <summary>
        /// All state is static, so one search session is shared by every tree: a call with the same
        /// FindParams as the previous one moves to the next stored result, while a different lookup
        /// clears the results and queries the server again.
        /// </summary>
        public class FindHelper
        {
            /// <summary>
            /// Key of a search: lookup text, display mode, the two match options and the TreeView,
            /// which is compared by reference.
            /// </summary>
            private class FindParams
            {

                private String _lookupString;

                private Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode _mode;
                private bool _matchWholeWord;
                private bool _ignoreCase;
                private TreeView _tv;

                public FindParams(String lookupStr, Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode mode, bool matchWholeWord, bool ignoreCase, TreeView tv)
                {
                    this._lookupString = lookupStr;
                    this._mode = mode;
                    this._matchWholeWord = matchWholeWord;
                    this._ignoreCase = ignoreCase;
                    this._tv = tv;
                }

                public override bool Equals(object obj)
                {
                    // A null argument, such as the null _lookupParams before any search, compares
                    // unequal, so the first search always starts fresh; lookup texts are compared
                    // with the culture-sensitive CompareTo.
                    FindParams other = (FindParams)obj;
                    if (obj == null || GetType() != obj.GetType())
                    {
                        return false;
                    }

                    if (this._lookupString.CompareTo(other._lookupString) != 0) return false;
                    if (this._mode != other._mode) return false;
                    if (this._matchWholeWord != other._matchWholeWord) return false;
                    if (this._ignoreCase != other._ignoreCase) return false;
                    if (this._tv != other._tv) return false;

                    return true;
                }

                public override int GetHashCode()
                {
                    // Combines the same five fields Equals compares, with multiplier 31, so equal
                    // keys hash alike.
                    int prime = 31;
                    int hashCode = 1;
                    hashCode = prime * hashCode + _lookupString.GetHashCode();
                    hashCode = prime * hashCode + _mode.GetHashCode();
                    hashCode = prime * hashCode + _matchWholeWord.GetHashCode();
                    hashCode = prime * hashCode + _ignoreCase.GetHashCode();
                    hashCode = prime * hashCode + _tv.GetHashCode();

                    return hashCode;
                }
            }

            //The list of findResults that we maintain
            private static int[] _findResults = null;

            //This index points to the list of findResults that we maintain
            private static int _indexPtr = 0;

            //An hierarchy that we reuse
            private static Hierarchy _hier = null;

            //Parameters as to what parameters we use when searching
            private static FindParams _lookupParams = null;

            //Override of managing nulls that doesn't lead to stack overflows
            private static bool memIsNull = false;
            /// <summary>
            /// Marks the result index where the current run of ids missing from _hier began;
            /// drillToCorrectMember stops skipping when the cursor gets back to it.
            /// </summary>
            private static int initIndexAtFirstNull = 0;

            public static bool goToMember(TreeView tv, String member, bool matchWholeWord, bool ignoreCase, bool isLazyLoadedTree, Helper.LazyLoadingTreeViewHelper lazyLoader)

            {
                // lazyLoader.mode is read before anything else, so lazyLoader must not be null
                // even for a tree that is not lazily loaded.
                FindParams flp = new FindParams(member, lazyLoader.mode, matchWholeWord, ignoreCase, tv);

                //Check if the findhelper lookup is the same as before. We don't want to keep re-initing 
                if (flp.Equals(_lookupParams))
                {
                    // Same parameters as last time are treated as Find Next over the stored
                    // results.
                    return goToMember(tv, member, matchWholeWord, ignoreCase, isLazyLoadedTree, lazyLoader, true);
                }
                else
                {
                    // New parameters become the key, and cursor, results and hierarchy are reset
                    // before a fresh server lookup.
                    _lookupParams = flp;
                    _indexPtr = 0;
                    _findResults = null;
                    _hier = null;
                    return goToMember(tv, member, matchWholeWord, ignoreCase, isLazyLoadedTree, lazyLoader, false);
                }
            }

            public static bool goToMember(TreeView tv, String member, bool matchWholeWord, bool ignoreCase, bool isLazyLoadedTree, Helper.LazyLoadingTreeViewHelper lazyLoader, bool findNext)
            {
                //If this is not a Lazy Loaded Tree, we are safe to use the old goToMember
                if (!isLazyLoadedTree)
                {
                    // Trees that are not lazily loaded use the client-side text walk, with no
                    // server call and no use of the stored results.
                    return Helper.goToMember(tv, member, matchWholeWord, ignoreCase);
                }

                bool found = false;

                //if the user hit "Find Next", we don't want to lookup members again, just go the next one in the list we made
                if (findNext)
                {
                    if (_findResults != null && _findResults.Length != 0)
                    {
                        // Find Next reuses the stored ids; after a fresh search with no hits
                        // _findResults is null, so this returns false without asking the server
                        // again until the parameters change.
                        drillToCorrectMember(tv, lazyLoader, ref found);
                    }
                    return found;
                }


                // Name search is the default and stays in effect for any display mode not listed
                // below; the two combined modes send the sum of both search constants.
                int filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Name;

                switch (lazyLoader.mode)
                {
                    case MetaDataEntity.DisplayMode.Code:
                        filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Code;
                        break;
                    case MetaDataEntity.DisplayMode.Name:
                        filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Name;
                        break;
                    case MetaDataEntity.DisplayMode.Description:
                        filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Description;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndDescription:
                        filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Code + Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Description;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndName:
                        filterType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Code + Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsSearchConstants.FindMemberIdsSearch_Name;
                        break;
                }

                Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsCompare compareType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsCompare.CONTAINS;
                if (matchWholeWord)
                {
                    compareType = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsCompare.EQUALS;
                }

                // EQUALS for whole-word, CONTAINS otherwise; parsing the enum's own name yields
                // its underlying integer value for the request.
                int compareIdx = (int)Enum.Parse(typeof(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsCompare), Enum.GetName(typeof(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.FindMemberIdsCompare), compareType));

                int dimTypeId = 0;

                //We need to get the dimension type
                Hierarchy hier = lazyLoader.hierarchy;
                QueryHierarchy qh = lazyLoader.queryHier;
                // The dimension type and the hierarchy used later come from lazyLoader.hierarchy
                // when set; otherwise from the query hierarchy, taking its main-block display
                // hierarchy when it has a main block and else the first display hierarchy. With
                // neither set, dimTypeId stays 0.
                if (hier != null)
                {
                    dimTypeId = hier.dimensionTypeId;
                }
                else if (qh != null)
                {
                    if (!qh.hasMainBlock())
                    {
                        hier = qh.getDisplayHierarchies(lazyLoader.cube, lazyLoader.opi)[0];
                    }
                    else
                    {
                        hier = qh.getMainBlockDisplayHierarchy(lazyLoader.cube, lazyLoader.opi);
                    }

                    dimTypeId = qh.getDimTypeId(lazyLoader.cube);
                }

                int vcubeId = lazyLoader.cube.Id;

                ServerProviderInterface spi = lazyLoader.cube.serverProvider;
                // Without a server provider the search logs at Info level and reports not found;
                // any reset done by the caller stays in place.
                if (spi == null)
                {
                    Global.DebugMessage(@"GoToMember serverProvider is null", Global.DebugMessageLevel.Info);
                    return false;
                }

                Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.findMemberIdsRequest request = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.findMemberIdsRequest();
                request.vcubeId = vcubeId;
                request.dimTypeId = dimTypeId;
                request.lookup = member;
                request.filterType = filterType;
                request.compareIdx = compareIdx;
                // The server flag is the inverse of ignoreCase.
                request.caseSensitive = !ignoreCase;
                request.localeIdList = spi.getLocaleids();

                Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.findMemberIdsResponse response = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.findMemberIdsResponse();

                response = spi.getODCS().findMemberIds(request);
                // The server returns member ids packed into a compressed string, unpacked here
                // into an int array.
                int[] findMemberResult = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(response.compressedMemberIds);

                // No hits returns false and leaves _findResults as it was, which is null after a
                // reset.
                if (findMemberResult == null || findMemberResult.Length == 0)
                {
                    found = false;
                    return found;
                }
                else
                {
                    // A copy of the ids and the hierarchy are kept for later Find Next calls, then
                    // result 0 is shown.
                    _findResults = new int[findMemberResult.Length];
                    findMemberResult.CopyTo(_findResults, 0);
                    _indexPtr = 0; //the first result
                    _hier = hier; //for the next Find Next
                    drillToCorrectMember(tv, lazyLoader, ref found);
                    return found;
                }
            }

            /// <summary>
            /// Method to take a specific result and drill down the tree view to it
            /// </summary>
            /// <param name="tv"></param>
            /// <param name="lazyLoader"></param>
            /// <param name="memberFound"></param>
            private static void drillToCorrectMember(TreeView tv, Helper.LazyLoadingTreeViewHelper lazyLoader, ref bool memberFound)
            {
                int memberResult = _findResults[_indexPtr];
                // Shows the result at _indexPtr and advances the cursor with wrap, so repeated
                // Find Next cycles through the ids; the id is passed to fetchAncestorCaterpillar
                // on _hier before getMember looks it up.
                _hier.fetchAncestorCaterpillar(memberResult, lazyLoader.mode);

                Member[] ancestors;

                Member target = _hier.getMember(memberResult);
                // An id that _hier cannot resolve is logged and skipped by trying the following
                // ids in turn.
                if (target == null)
                {
                    Global.DebugMessage(string.Format(@"Member {0} was not found in hierarchy.", memberResult), Global.DebugMessageLevel.Warn);


                    // Only the first miss records where the run began; nested calls for later
                    // misses keep that start.
                    if (!memIsNull)
                    {
                        initIndexAtFirstNull = _indexPtr;
                    }
                    memIsNull = true;

                    // Each pass moves the cursor on, wrapping to 0 past the end, and stops with
                    // memberFound false once it reaches the first missed index again, after every
                    // id has been tried.
                    while (memIsNull)
                    {
                        _indexPtr++;
                        if ((_indexPtr >= _findResults.Length) && (_indexPtr != initIndexAtFirstNull))
                        {
                            _indexPtr = 0;
                        }
                        if (_indexPtr == initIndexAtFirstNull)
                        {
                            memIsNull = false;
                            memberFound = false;
                            return;
                        }

                        drillToCorrectMember(tv, lazyLoader, ref memberFound);
                        // The nested call left the cursor just past the result it showed; stepping
                        // back one, with wrap, lets the increment at the end of this call land
                        // there. With ids a, b where a is unresolved: b is shown, the cursor goes
                        // 1, then 2 wrapped to 0, back to 1, then 0 again, so the next Find Next
                        // starts at a and skips to b.
                        _indexPtr--;
                        if (_indexPtr < 0)
                        {
                            _indexPtr = _findResults.Length - 1;
                        }
                    }

                }
                else
                {
                    memIsNull = false;
                    ancestors = _hier.getAncestors(target, true);
                    tv.BeginUpdate();
                    // The ancestors, fetched with the second argument true, guide
                    // drillLazyLoadedTree from the top of the tree; repaint is held until the
                    // EndUpdate below.
                    Helper.LazyLoadingTreeViewHelper.drillLazyLoadedTree(target, ancestors, ref memberFound, tv.Nodes, tv);
                }

                // A failed drill clears the selection, which the partial drill may have left on an
                // ancestor.
                if (!memberFound)
                {
                    tv.SelectedNode = null;
                }
                tv.EndUpdate();

                tv.Focus();

                //We shouldn't have to increment the index if we forced a search back after memIsNull = true.
                _indexPtr++;
                // Wraps so the next Find Next after the last id starts again at the first.
                if (_indexPtr >= _findResults.Length)
                {
                    _indexPtr = 0;
                }
            }
        }

        /// <summary>
        /// Per-tree loading context, set through an updateParams overload before the tree is
        /// expanded: a Hierarchy or a QueryHierarchy with cube, display mode and exclusion value.
        /// treeView_BeforeExpand uses it to load children on demand, and FindHelper reads it
        /// through the read-only properties.
        /// </summary>
        public class LazyLoadingTreeViewHelper
        {
            private Hierarchy _h;
            private QueryHierarchy _qh;
            private OverrideProviderInterface _opi;
            private MetaDataEntity.DisplayMode _mode;
            private Cube _cube;
            private long _memReqExclusion;
            private bool slicerDialog;
            private Dictionary<int, bool> _deletionMemberIDsD;
            private BaseMemberSelectionPanel _baseMsp;
            private bool _updateIcons;

            public Hierarchy hierarchy
            {
                get { return this._h; }
            }

            public QueryHierarchy queryHier
            {
                get { return this._qh; }
            }

            public OverrideProviderInterface opi
            {
                get { return this._opi; }
            }

            public MetaDataEntity.DisplayMode mode
            {
                get { return this._mode; }
            }

            public Cube cube
            {
                get { return this._cube; }
            }

            /// <summary>
            /// When set, and a selection panel was given, freshly loaded children get checked state
            /// and rule icons from that panel.
            /// </summary>
            public bool UpdateIcons
            {
                set { this._updateIcons = value; }
                get { return this._updateIcons; }
            }

            /// <summary>
            /// Changes only the display mode used for later loads and searches.
            /// </summary>
            public void updateParams(Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode mode)
            {
                this._mode = mode;
            }
            /// <summary>
            /// Hierarchy context with a zero exclusion value; like the next overload it turns
            /// slicer mode off but leaves any earlier _qh, _opi and deletion map, and
            /// treeView_BeforeExpand prefers _h whenever it is set.
            /// </summary>
            public void updateParams(Hierarchy h, Cube cube, Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode mode, BaseMemberSelectionPanel baseMsp)
            {
                this._h = h;
                this._cube = cube;
                this._mode = mode;
                this._memReqExclusion = 0;
                this.slicerDialog = false;
                this._baseMsp = baseMsp;
            }

            public void updateParams(Hierarchy h, Cube cube, MetaDataEntity.DisplayMode mode, long mr, BaseMemberSelectionPanel baseMsp)
            {
                this._h = h;
                this._cube = cube;
                this._mode = mode;
                this._memReqExclusion = mr;
                this.slicerDialog = false;
                this._baseMsp = baseMsp;
            }


            /// <summary>
            /// The display mode comes from the query hierarchy itself, and slicer chooses the
            /// filtered loading branch of treeView_BeforeExpand; _h is not cleared here.
            /// </summary>
            public void updateParams(QueryHierarchy qh, Cube cube, long mr, bool slicer, OverrideProviderInterface opi, Dictionary<int, bool> deletionMemberIDsD, BaseMemberSelectionPanel baseMsp)
            {
                this._qh = qh;
                this._cube = cube;
                this._mode = this._qh.displayModeEnum;
                this._memReqExclusion = mr;
                this._opi = opi;
                this.slicerDialog = slicer;
                this._deletionMemberIDsD = deletionMemberIDsD;
                this._baseMsp = baseMsp;
            }
            /// <summary>
            /// This function will orchestrate building the kids of the given Node
            /// </summary>
            public void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
            {
                // Loads only when the node still holds a single dummy child, the placeholder for
                // unloaded children; later expands find real children and do nothing. The cast
                // throws if that child is not a MemberTreeNode.
                if ((e.Node.Nodes.Count == 1)
                    &&
                    (((MemberTreeNode)e.Node.Nodes[0]).isDummyNode())
                    )
                {
                    //==================== Remove Dummy Node ===============
                    e.Node.Nodes.Clear();

                    if (slicerDialog == false) //Old logic is for target selection and not in prompting member slicers
                    {
                        // Asks for one level below the expanded node's member, with the stored
                        // exclusion value and a dummy child requested by default.
                        Hierarchy.MembersAsTreeRequest request = Helper.getMembersAsTreeRequest(1, this._memReqExclusion, ((MemberTreeNode)e.Node).member.Id);

                        if (this._h != null)
                        {
                            this._h.getMembersAsTree(e.Node.Nodes, this._mode, request);
                        }

                        else if (this._qh != null)
                        {
                            if (e.Node is TimeMemberTreeNode)
                            {
                                // A time node passes its own block; other nodes pass
                                // Int32.MinValue, handled as the comment below describes.
                                this._qh.getMembersAsTree(this._cube, e.Node.Nodes, this._mode, this._opi, request, ((TimeMemberTreeNode)e.Node).block);
                            }
                            //either prompting or not necessarily time slicer
                            //the block Int.MinValue means a block will be calculated based on if there are prompted time members or not.
                            //If there are prompts, then that block will be looked for and used, if not, Block.NumMembersInBlock is the block.

                            else
                            {
                                this._qh.getMembersAsTree(this._cube, e.Node.Nodes, this._mode, this._opi, request, Int32.MinValue);
                            }


                            foreach (MemberTreeNode mtn in e.Node.Nodes)
                            {
                                if (!mtn.isDummyNode())
                                {
                                    // Each real child gets its data fetched only while still null,
                                    // and non-empty data is appended to its text through the
                                    // StyleFormat format string.
                                    if (mtn.data == null)
                                    {
                                        mtn.data = this._qh.getMemberData(mtn.member.Id, this.cube, this.opi);
                                    }

                                    if (!string.IsNullOrEmpty(mtn.data))
                                    {
                                        mtn.Text += string.Format(_rmT.GetString("StyleFormat"),
                                            mtn.data);
                                    }
                                }

                            }
                        }

                        // The new children are gathered into a List<TreeNode> for the panel calls
                        // below.
                        List<TreeNode> lookupList = new List<TreeNode>(e.Node.Nodes.Count);
                        TreeNode[] tns = new TreeNode[e.Node.Nodes.Count];
                        e.Node.Nodes.CopyTo(tns, 0);

                        //Place the elements in the step above into the lookupList
                        lookupList.AddRange(tns);

                        if (this._updateIcons && this._baseMsp != null)
                        {
                            // Checked state and rule icons are set first, then the rule icons, for
                            // the new children only.
                            this._baseMsp.setCheckedStateAndRuleIcons(lookupList, false);
                            this._baseMsp.setRuleIcons(lookupList);
                        }
                    }// If slicerdialog - hierarchy parameter should be of QueryHierarchy type
                    else
                    {
                        // Slicer mode always loads from _qh, passes the deletion map as the member
                        // filter, and skips the data text and icon steps.
                        Hierarchy.MembersAsTreeRequest request = Helper.getMembersAsTreeRequest(1, this._memReqExclusion, ((MemberTreeNode)e.Node).member.Id, true, _deletionMemberIDsD);

                        if (e.Node is TimeMemberTreeNode)
                        {
                            this._qh.getMembersAsTree(this._cube, e.Node.Nodes, this._mode, this._opi, request, ((TimeMemberTreeNode)e.Node).block);
                        }
                        else
                        {
                            this._qh.getMembersAsTree(this._cube, e.Node.Nodes, this._mode, this._opi, request, Int32.MinValue);
                        }
                    }
                }
            }

            /// <summary>
            /// This function will drill a LazyLoadedTree down to the given member and select it
            /// </summary>
            public static void drillLazyLoadedTree(Member m, Member[] ancestors, ref bool memberFound, TreeNodeCollection tnc, TreeView tv, bool expandNode = true)
            {
                // Tries each top-level node in turn; the first one under which drill finds the
                // member ends the search with it selected, scrolled into view and, when expandNode
                // is set and it has children, expanded. If none matches, memberFound is left
                // unchanged.
                List<Member> ancestorList = new List<Member>(ancestors);
                foreach (TreeNode tn in tnc)
                {
                    TreeNode tnFound = null;
                    drill(m.Id, tn, ancestorList, ref tnFound, tv);
                    if (tnFound != null)
                    {
                        memberFound = true;
                        tv.BeginUpdate();
                        tv.SelectedNode = tnFound;
                        tv.SelectedNode.EnsureVisible();
                        if (tv.SelectedNode.GetNodeCount(false) > 0)
                        {
                            if (expandNode)
                                tv.SelectedNode.Expand();
                        }
                        tv.EndUpdate();
                        return;
                    }
                }
            }


            private static void drill(int mid, TreeNode tn, List<Member> ancestors, ref TreeNode tnFound, TreeView tv)
            {
                if (tnFound != null)
                    return;
                // Only nodes whose member is in the ancestor list are opened; List.Contains
                // compares with Member's Equals.
                if (ancestors.Contains(((MemberTreeNode)tn).member))
                {
                    tv.BeginUpdate();
                    tv.SelectedNode = tn;
                    tv.SelectedNode.EnsureVisible();
                    // Expand raises BeforeExpand, so with treeView_BeforeExpand attached the dummy
                    // child is replaced by loaded children before the loop reads tn.Nodes.
                    tv.SelectedNode.Expand();
                    tv.EndUpdate();
                    foreach (TreeNode tn2 in tn.Nodes)
                    {
                        // A child with the target id ends the drill; other children are tried in
                        // turn, but only ancestors are opened further.
                        if (((MemberTreeNode)tn2).member.Id != mid)
                        {
                            drill(mid, tn2, ancestors, ref tnFound, tv);
                        }
                        else
                        {
                            Global.DebugMessage(@"Found member " + tn2.Text, Global.DebugMessageLevel.Info);
                            tnFound = tn2; return;
                        }
                    }
                }
                else
                {
                    // A node whose member is not an ancestor is matched by id only when the
                    // ancestor list is empty; otherwise this branch ends here.
                    if (ancestors == null || ancestors.Count == 0)
                        if (((MemberTreeNode)tn).member.Id == mid)
                    {
                        Global.DebugMessage(@"Found member " + tn.Text, Global.DebugMessageLevel.Info);
                        tnFound = tn;
                        return;
                    }
                }
            }
        }
    }
}
