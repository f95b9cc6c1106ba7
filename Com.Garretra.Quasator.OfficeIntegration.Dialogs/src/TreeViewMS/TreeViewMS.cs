/*
 * Extends the tree view so several nodes can be selected at once. The selected nodes are kept in
 * the public m_coll list and shown by setting each node's highlight colors. OnBeforeSelect reads
 * the Ctrl and Shift keys, cancels the native selection, then adds, removes or fills a range in
 * the list and raises AfterSelect through the base method. A plain click falls through to
 * OnAfterSelect, which replaces the list with the clicked node. When the code itself moves
 * SelectedNode, m_lastNode and _NewSelection mark that node so the events it raises leave the list
 * alone. With isAllDescendents set, each node that is added or removed takes all its descendants
 * with it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TreeViewMS
{
    /// <summary>
    /// Tree view that allows several nodes to be selected with the Ctrl and Shift keys
    /// </summary>
    public class TreeViewMS : TreeView
    {
        /// <summary>
        /// Nodes in the multi-selection, in the order they were added; each one is painted with the
        /// highlight colors while it is listed.
        /// </summary>
        public ArrayList m_coll;
        /// <summary>
        /// Node that OnBeforeSelect has just made SelectedNode itself; the events raised for that
        /// node see the match and skip list changes, and OnAfterSelect clears the field.
        /// </summary>
        protected TreeNode m_lastNode;
        /// <summary>
        /// Anchor of a Shift range: replaced on every selection made without Shift, and kept while
        /// Shift is held.
        /// </summary>
        protected TreeNode m_firstNode;
        /// <summary>
        /// Node picked to take over SelectedNode when a Ctrl-click removes the current one; its
        /// BeforeSelect passes through, and OnAfterSelect adds it back without clearing the list.
        /// </summary>
        protected TreeNode _NewSelection;
        /// <summary>
        /// Former SelectedNode removed by a Ctrl-click; the next Ctrl or Shift selection of it that
        /// is not already listed is cancelled once, and this field is cleared.
        /// </summary>
        protected TreeNode _thrownAway;
        /// <summary>
        /// While set, selections pass through without touching the list, and OnAfterSelect raises
        /// no AfterSelect until _OverrideNode (or any node, if it is null) becomes SelectedNode.
        /// </summary>
        public bool _bOverrideSelect;
        public TreeNode _OverrideNode;
        /// <summary>
        /// When true, add, remove and range operations include every descendant, and Shift ranges
        /// also walk through collapsed branches.
        /// </summary>
        private bool _isAllDescendents;
        /// <summary>
        /// True until the first AfterSelect that is not an override; until then OnBeforeSelect
        /// never intercepts, so the first click always takes the native path.
        /// </summary>
        private bool bFirstSelection = true;

        public TreeViewMS()
        {
            m_coll = new ArrayList();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Unpaints the listed nodes before the base raises LostFocus; m_coll itself is kept.
            paintHideSelectionNodes();
            base.OnLostFocus(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        public ArrayList SelectedNodes
        {
            get { return m_coll; }
            set
            {
                // The old nodes are unpainted and the old list is cleared before the new one is
                // stored, so assigning the very list the getter returned leaves it empty; the new
                // list's nodes are then painted.
                removePaintFromNodes();
                if (m_coll != null)
                {
                    m_coll.Clear();
                }
                m_coll = value;
                paintSelectedNodes();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A Ctrl-click on the node that already is SelectedNode does not move the native
            // selection, so BeforeSelect is raised here by hand to let that click toggle the node
            // out of the list; OnAfterSelect follows only if that call left m_lastNode set.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control && e.Button == MouseButtons.Left)
            {
                TreeNode clickedNode = GetNodeAt(e.X, e.Y);
                if (clickedNode == SelectedNode)
                {
                    TreeViewCancelEventArgs cancelArgs = new TreeViewCancelEventArgs(clickedNode, false, TreeViewAction.ByMouse);
                    OnBeforeSelect(cancelArgs);
                    if (m_lastNode != null)
                    {
                        TreeViewEventArgs selectArgs = new TreeViewEventArgs(clickedNode);
                        OnAfterSelect(selectArgs);
                    }
                }
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            bool isControl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            bool isShift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            // The anchor moves to this node unless Shift extends from an existing anchor.
            if (!isShift || m_firstNode == null)
            {
                m_firstNode = e.Node;
            }
            // Plain clicks, the very first selection, the replacement node chosen below and
            // override selections all take the native path unchanged.
            if (!isControl && !isShift || (bFirstSelection || e.Node == _NewSelection || _bOverrideSelect))
            {
                return;
            }
            // Re-entry caused by the SelectedNode = e.Node step further down; let it complete.
            if (m_lastNode == e.Node)
            {
                return;
            }
            // From here on the native selection is cancelled, the list is edited by hand, and
            // AfterSelect is raised through the base method so the list reset in the override does
            // not run.
            e.Cancel = true;
            if (isControl && m_coll.Contains(e.Node))
            {
                // The node being removed holds the native selection, so another listed node moves
                // there first. That node is taken out of the list so OnAfterSelect adds it back.
                // If no other node is listed, SelectedNode becomes null.
                if (SelectedNode == e.Node)
                {
                    _thrownAway = SelectedNode;
                    _NewSelection = null;
                    foreach (TreeNode node in m_coll)
                    {
                        if (node != SelectedNode)
                        {
                            _NewSelection = node;
                            break;
                        }
                    }
                    if (_NewSelection != null)
                    {
                        m_coll.Remove(_NewSelection);
                    }
                    SelectedNode = _NewSelection;
                }
                // Unpaint while e.Node is still listed so its own colors are reset too, then
                // repaint the remaining nodes.
                removePaintFromNodes();
                m_coll.Remove(e.Node);
                if (_isAllDescendents)
                {
                    foreach (TreeNode child in allChilds(e.Node))
                    {
                        if (m_coll.Contains(child))
                        {
                            m_coll.Remove(child);
                        }
                    }
                }
                base.OnAfterSelect(new TreeViewEventArgs(e.Node));
                paintSelectedNodes();
                return;
            }
            if (_thrownAway == e.Node)
            {
                _thrownAway = null;
                return;
            }
            // Ctrl alone adds the node and its descendants, then moves SelectedNode to it;
            // m_lastNode lets the nested events for that move pass without clearing the list.
            if (isControl && !isShift)
            {
                if (!m_coll.Contains(e.Node))
                {
                    m_coll.Add(e.Node);
                    if (_isAllDescendents)
                    {
                        foreach (TreeNode child in allChilds(e.Node))
                        {
                            if (!m_coll.Contains(child))
                            {
                                m_coll.Add(child);
                            }
                        }
                    }
                    e.Cancel = true;
                    m_lastNode = e.Node;
                    SelectedNode = e.Node;
                }
                else
                {
                    removePaintFromNodes();
                    m_coll.Remove(e.Node);
                    if (_isAllDescendents)
                    {
                        foreach (TreeNode child in allChilds(e.Node))
                        {
                            if (m_coll.Contains(child))
                            {
                                m_coll.Remove(child);
                            }
                        }
                    }
                }
                base.OnAfterSelect(new TreeViewEventArgs(e.Node));
                paintSelectedNodes();
                return;
            }
            if (isShift)
            {
                // Shift alone replaces the list with the range; Ctrl+Shift appends the range to
                // it.
                if (!isControl)
                {
                    removePaintFromNodes();
                    m_coll.Clear();
                }
                Queue queue = new Queue();
                TreeNode startNode = m_firstNode;
                TreeNode endNode = e.Node;
                // Orders the range from top to bottom, swapping the ends if the clicked node is
                // not below the anchor. Example: anchor at visible row 5 and click at row 2 gives
                // a walk over rows 2, 3 and 4, and row 5 is added after the loop.
                if (!isUpper(startNode, endNode))
                {
                    startNode = e.Node;
                    endNode = m_firstNode;
                }
                do
                {
                    if (!m_coll.Contains(startNode))
                    {
                        queue.Enqueue(startNode);
                    }
                    // With descendants the walk is a pre-order pass that enters collapsed
                    // branches; otherwise it follows visible rows only. It stops at endNode or at
                    // the end of the tree.
                    if (_isAllDescendents)
                    {
                        startNode = NextNode(startNode);
                    }
                    else
                    {
                        startNode = startNode.NextVisibleNode;
                    }
                } while (!endNode.Equals(startNode) && startNode != null);
                // The loop never visits endNode, so it is added here; nodes already listed are
                // skipped so none appears twice.
                if (!m_coll.Contains(endNode))
                {
                    queue.Enqueue(endNode);
                }
                if (_isAllDescendents)
                {
                    foreach (TreeNode child in allChilds(endNode))
                    {
                        if (!m_coll.Contains(child))
                        {
                            queue.Enqueue(child);
                        }
                    }
                }
                // The queued nodes are appended in one step, in top-to-bottom order.
                m_coll.AddRange(queue);
                base.OnAfterSelect(new TreeViewEventArgs(e.Node));
                paintSelectedNodes();
                return;
            }
            if (m_coll != null && m_coll.Count > 0)
            {
                removePaintFromNodes();
                m_coll.Clear();
            }
            m_coll.Add(e.Node);
            base.OnAfterSelect(new TreeViewEventArgs(e.Node));
            paintSelectedNodes();
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            // An override selection leaves the list alone and raises no AfterSelect; the flag ends
            // once the awaited node is SelectedNode, and the list is then repainted.
            if (_bOverrideSelect)
            {
                if (_OverrideNode == null || _OverrideNode == SelectedNode)
                {
                    _bOverrideSelect = false;
                    _OverrideNode = null;
                    paintSelectedNodes();
                }
                return;
            }
            bFirstSelection = false;
            // Second half of the move made inside OnBeforeSelect: consume the marker and keep the
            // list.
            if (m_lastNode == e.Node)
            {
                m_lastNode = null;
                return;
            }
            // A plain selection replaces the list, except for the replacement node picked after a
            // Ctrl-removal, which is added back to the existing list.
            if (m_coll != null && m_coll.Count > 0 && e.Node != _NewSelection)
            {
                removePaintFromNodes();
                m_coll.Clear();
            }
            _NewSelection = null;
            if (!m_coll.Contains(e.Node))
            {
                m_coll.Add(e.Node);
                if (_isAllDescendents)
                {
                    foreach (TreeNode child in allChilds(e.Node))
                    {
                        if (!m_coll.Contains(child))
                        {
                            m_coll.Add(child);
                        }
                    }
                    paintSelectedNodes();
                }
            }
            base.OnAfterSelect(e);
        }

        /// <summary>
        /// True when parentNode is childNode itself or one of its ancestors, found by walking
        /// Parent links up to the root.
        /// </summary>
        protected bool isParent(TreeNode parentNode, TreeNode childNode)
        {
            if (parentNode == childNode)
            {
                return true;
            }
            TreeNode current = childNode;
            bool found = false;
            while (!found && current != null)
            {
                current = current.Parent;
                found = current == parentNode;
            }
            return found;
        }

        public void paintSelectedNodes()
        {
            // Any exception is swallowed, and nodes painted before it keep their new colors.
            try
            {
                if (m_coll == null)
                {
                    return;
                }
                foreach (TreeNode node in m_coll)
                {
                    node.BackColor = SystemColors.Highlight;
                    node.ForeColor = SystemColors.HighlightText;
                }
            }
            catch
            {
            }
        }

        public void removePaintFromNodes()
        {
            try
            {
                if (m_coll == null)
                {
                    return;
                }
                if (m_coll.Count == 0)
                {
                    return;
                }
                // The reset colors come from the tree of the first listed node; if that node is in
                // no tree, the resulting exception is swallowed and no node is reset.
                TreeNode firstNode = (TreeNode)m_coll[0];
                Color backColor = firstNode.TreeView.BackColor;
                Color foreColor = firstNode.TreeView.ForeColor;
                foreach (TreeNode node in m_coll)
                {
                    node.BackColor = backColor;
                    node.ForeColor = foreColor;
                }
            }
            catch
            {
            }
        }

        public void paintHideSelectionNodes()
        {
            try
            {
                if (m_coll == null)
                {
                    return;
                }
                if (m_coll.Count == 0)
                {
                    return;
                }
                // Colors come from SelectedNode's tree, so nothing is unpainted when no node holds
                // the native selection.
                if (SelectedNode == null)
                {
                    return;
                }
                TreeNode selected = SelectedNode;
                Color backColor = selected.TreeView.BackColor;
                Color foreColor = selected.TreeView.ForeColor;
                foreach (TreeNode node in m_coll)
                {
                    node.BackColor = backColor;
                    node.ForeColor = foreColor;
                }
            }
            catch
            {
            }
        }

        public bool isAllDescendents
        {
            get { return _isAllDescendents; }
            set { _isAllDescendents = value; }
        }

        /// <summary>
        /// True when node2 is reached from node1 by walking visible nodes downward, including when
        /// both are the same node; false for a null argument, or when node2 is above node1 or
        /// hidden.
        /// </summary>
        private bool isUpper(TreeNode node1, TreeNode node2)
        {
            if (node1 == null || node2 == null)
            {
                return false;
            }
            TreeNode current = node1;
            while (!current.Equals(node2))
            {
                current = current.NextVisibleNode;
                if (current == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// All descendants in pre-order, not including node itself; a leaf gives an empty list.
        /// </summary>
        private ArrayList allChilds(TreeNode node)
        {
            ArrayList children = new ArrayList();
            if (node.Nodes != null)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    children.Add(child);
                    children.AddRange(allChilds(child));
                }
            }
            return children;
        }

        /// <summary>
        /// Pre-order successor over the whole tree, ignoring expansion: the first child, else the
        /// next sibling, else the next sibling of the nearest ancestor that has one. Example: for
        /// the last child of A, where A has a sibling B, the result is B; after the last node it is
        /// null.
        /// </summary>
        private TreeNode NextNode(TreeNode node)
        {
            if (node.FirstNode != null)
            {
                return node.FirstNode;
            }
            if (node.NextNode != null)
            {
                return node.NextNode;
            }
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.NextNode != null)
                {
                    return parent.NextNode;
                }
            }
            return null;
        }
    }
}
