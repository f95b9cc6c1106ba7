/*
 * Builds a member browsing window entirely in code and posts the names of chosen members to the
 * sheet through a PostToExcel. Choosing a cube refills the hierarchy list and selects its first
 * entry, which in turn rebuilds the member tree, so selecting the first cube in the constructor
 * fills the whole window. The find dialog is given this form as its FindSourceInterface, which
 * exposes the find word, its options and goToMember. Posting hands the checked or selected names
 * and the chosen direction to PostToExcel and then refreshes its text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A member browsing window: pick a cube, one of its hierarchies and members of it, and post
    /// their names into the sheet down a column or across a row from the active cell. It owns the
    /// find dialog, which hands it the words to look for.
    /// </summary>
    public class MemberBrowser : Form, FindSourceInterface
    {
        /// <summary>
        /// Where names posted to the sheet go from the active cell: down a column or across a row.
        /// </summary>
        public enum directionKey
        {
            /// <summary>
            /// Down is the default: its radio button starts checked, and the direction property
            /// falls back to it.
            /// </summary>
            Down,
            Across
        }

        /// <summary>
        /// Find state starts with an empty word, case-insensitive and not whole-word.
        /// </summary>
        private string _findWord = "";
        private bool _wholeWord;
        private bool _ignoreCase = true;

        /// <summary>
        /// Used without a null check when the window loads and after each post, so it must not be
        /// null.
        /// </summary>
        private PostToExcel _post;
        private ComboBox _cbCube;
        private ComboBox _cbHierarchy;
        private TreeView _tvMembers;
        private RadioButton _rbDown;
        private RadioButton _rbAcross;
        private Button _btFind;
        private Button _btPost;

        public MemberBrowser(Cube[] cubes, PostToExcel post)
        {
            _post = post;
            Text = "Member Labels";
            Width = 420;
            Height = 520;
            StartPosition = FormStartPosition.CenterParent;

            _tvMembers = new TreeView();
            _tvMembers.Dock = DockStyle.Fill;
            _tvMembers.CheckBoxes = true;
            _tvMembers.HideSelection = false;
            _cbCube = new ComboBox();
            _cbCube.Dock = DockStyle.Top;
            _cbCube.DropDownStyle = ComboBoxStyle.DropDownList;
            _cbHierarchy = new ComboBox();
            _cbHierarchy.Dock = DockStyle.Top;
            _cbHierarchy.DropDownStyle = ComboBoxStyle.DropDownList;

            _rbDown = new RadioButton();
            _rbDown.Text = "Down";
            // Both radio buttons sit in the same panel, so WinForms keeps only one of them
            // checked.
            _rbDown.Checked = true;
            _rbAcross = new RadioButton();
            _rbAcross.Text = "Across";
            _btFind = new Button();
            _btFind.Text = "Find...";
            _btPost = new Button();
            _btPost.Text = "Post";
            Button btClose = new Button();
            btClose.Text = "Close";
            // With DialogResult set, the button closes the window when it is shown modally; as
            // CancelButton it also answers the Esc key.
            btClose.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.AddRange(new Control[] { _rbDown, _rbAcross, _btFind, _btPost, btClose });

            // WinForms docks controls in reverse order of the Controls collection, so the buttons
            // take the bottom first, the cube box then takes the top, the hierarchy box goes under
            // it and the tree fills what is left; adding them in another order moves them.
            Controls.Add(_tvMembers);
            Controls.Add(_cbHierarchy);
            Controls.Add(_cbCube);
            Controls.Add(buttons);
            CancelButton = btClose;

            // Both combo boxes show the Name property of their Cube or Hierarchy items.
            _cbCube.DisplayMember = "Name";
            _cbHierarchy.DisplayMember = "Name";
            // The handlers are wired before any item is selected, so selecting the first cube
            // below cascades into the hierarchy list and the tree.
            _cbCube.SelectedIndexChanged += new EventHandler(cbCube_SelectedIndexChanged);
            _cbHierarchy.SelectedIndexChanged += new EventHandler(cbHierarchy_SelectedIndexChanged);
            _btFind.Click += new EventHandler(btFind_Click);
            _btPost.Click += new EventHandler(btPost_Click);

            // With null or no cubes nothing gets selected and the window stays empty.
            if (cubes != null)
            {
                _cbCube.Items.AddRange(cubes);
            }
            if (_cbCube.Items.Count > 0)
            {
                _cbCube.SelectedIndex = 0;
            }
        }

        public string findWord
        {
            get { return _findWord; }
            set { _findWord = value; }
        }

        public bool wholeWord
        {
            get { return _wholeWord; }
            set { _wholeWord = value; }
        }

        public bool ignoreCase
        {
            get { return _ignoreCase; }
            set { _ignoreCase = value; }
        }

        public Cube cube
        {
            get { return _cbCube.SelectedItem as Cube; }
            set { _cbCube.SelectedItem = value; }
        }

        public Hierarchy hierarchy
        {
            get { return _cbHierarchy.SelectedItem as Hierarchy; }
            set { _cbHierarchy.SelectedItem = value; }
        }

        public directionKey direction
        {
            // Across only when its button is checked; in every other case Down.
            get { return _rbAcross.Checked ? directionKey.Across : directionKey.Down; }
            set { _rbAcross.Checked = value == directionKey.Across; _rbDown.Checked = value == directionKey.Down; }
        }

        /// <summary>
        /// The member tree of the hierarchy; its checked members are the ones posted.
        /// </summary>
        public TreeView memberTree
        {
            get { return _tvMembers; }
        }

        /// <summary>
        /// The names of the checked members in tree order; with none checked, the selected one.
        /// </summary>
        public string[] getMemberNames()
        {
            List<string> names = new List<string>();
            // Walks the nodes flattened by Helper, skipping nodes that are not MemberTreeNode or
            // carry no member.
            foreach (TreeNode tn in Helper.getTreeNodesAsFlatList(_tvMembers.Nodes))
            {
                MemberTreeNode mtn = tn as MemberTreeNode;
                if (tn.Checked && mtn != null && mtn.member != null)
                {
                    names.Add(mtn.member.Name);
                }
            }
            // The selected node counts only when nothing is checked; if neither applies, the array
            // is empty.
            MemberTreeNode selected = _tvMembers.SelectedNode as MemberTreeNode;
            if (names.Count == 0 && selected != null && selected.member != null)
            {
                names.Add(selected.member.Name);
            }
            return names.ToArray();
        }

        /// <summary>
        /// Selects the next member whose name matches (FindSourceInterface).
        /// </summary>
        public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
        {
            return Helper.goToMember(_tvMembers, member, matchWholeWord, ignoreCase);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // PostToExcel refreshes its text when the window loads and again after each post.
            _post.SetText();
        }

        private void cbCube_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing drops the previous cube's hierarchies; for a null cube or one without
            // hierarchies nothing is selected.
            _cbHierarchy.Items.Clear();
            if (cube != null)
            {
                _cbHierarchy.Items.AddRange(cube.hierarchies);
            }
            if (_cbHierarchy.Items.Count > 0)
            {
                _cbHierarchy.SelectedIndex = 0;
            }
        }

        private void cbHierarchy_SelectedIndexChanged(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate stop the tree repainting while it is rebuilt; the rebuild
            // shows member names and expands every level.
            _tvMembers.BeginUpdate();
            _tvMembers.Nodes.Clear();
            if (hierarchy != null)
            {
                hierarchy.getMembersAsTree(_tvMembers.Nodes, MetaDataEntity.DisplayMode.Name);
                _tvMembers.ExpandAll();
            }
            _tvMembers.EndUpdate();
        }

        private void btFind_Click(object sender, EventArgs e)
        {
            // The dialog is disposed after use, and ReturnFieldValue is called only once it has
            // closed.
            using (FindDialog fd = new FindDialog(this))
            {
                fd.Owner = this;
                fd.ShowDialog(this);
                fd.ReturnFieldValue();
            }
        }

        private void btPost_Click(object sender, EventArgs e)
        {
            string[] names = getMemberNames();
            // With no names nothing is posted and the text is not refreshed.
            if (names.Length > 0)
            {
                _post.Post(names, direction);
                _post.SetText();
            }
        }
    }
}
