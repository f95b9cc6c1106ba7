using System;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Picks one member of a hierarchy from its member tree, opened at the member given. On OK
    /// the member picked is slicerMember.
    /// </summary>
    public class SelectSlicerMembers : Form
    {
        private TreeView _tvMembers;
        private Button _btnOK;
        private Member _slicerMember;

        public SelectSlicerMembers(QueryHierarchy qh, Member selectedMember, Hierarchy hierarchy, Member[][] displayMembers, Cube cube,
            OverrideProviderInterface opi, bool readOnly, bool singleSelection, Member[] selectedMembers, SharedSlicer[] sharedSlicers,
            int maxChecked, bool showOneLevelAnyway)
        {
            _slicerMember = selectedMember;

            _tvMembers = new TreeView();
            _tvMembers.Dock = DockStyle.Fill;
            _tvMembers.HideSelection = false;
            _tvMembers.AfterSelect += new TreeViewEventHandler(tvMembers_AfterSelect);
            _tvMembers.DoubleClick += new EventHandler(tvMembers_DoubleClick);

            Controls.Add(_tvMembers);
            _btnOK = Helper.addOKCancelButtons(this);
            _btnOK.Enabled = !readOnly && selectedMember != null;
            StartPosition = FormStartPosition.CenterParent;
            Width = 400;
            Height = 480;

            MetaDataEntity.DisplayMode mode = (qh == null) ? MetaDataEntity.DisplayMode.Name : qh.displayModeEnum;
            if (hierarchy != null)
            {
                _tvMembers.BeginUpdate();
                hierarchy.getMembersAsTree(_tvMembers.Nodes, mode, Helper.getMembersAsTreeRequest(Int32.MaxValue, 0L, 0, false, null));
                if (selectedMember != null)
                {
                    bool found = false;
                    Member[] ancestors = hierarchy.getAncestors(selectedMember, true) ?? new Member[0];
                    Helper.LazyLoadingTreeViewHelper.drillLazyLoadedTree(selectedMember, ancestors, ref found, _tvMembers.Nodes, _tvMembers);
                }
                else if (showOneLevelAnyway && _tvMembers.Nodes.Count > 0)
                {
                    _tvMembers.Nodes[0].Expand();
                }
                _tvMembers.EndUpdate();
            }
            if (readOnly)
            {
                _tvMembers.AfterSelect -= new TreeViewEventHandler(tvMembers_AfterSelect);
            }
        }

        /// <summary>
        /// The member picked (after OK), else the one the dialog opened at.
        /// </summary>
        public Member slicerMember
        {
            get { return _slicerMember; }
        }

        private void tvMembers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            MemberTreeNode mtn = e.Node as MemberTreeNode;
            if (mtn != null && mtn.member != null && !mtn.isDummyNode())
            {
                _slicerMember = mtn.member;
                _btnOK.Enabled = true;
            }
        }

        private void tvMembers_DoubleClick(object sender, EventArgs e)
        {
            if (_btnOK.Enabled)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
