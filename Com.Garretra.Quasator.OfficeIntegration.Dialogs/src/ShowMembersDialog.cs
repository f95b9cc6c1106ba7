using System;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Shows the members of one table hierarchy in the member selection panel its kind calls for
    /// (flat, hierarchical or target hierarchy). On OK queryHierarchy holds the members chosen.
    /// </summary>
    public class ShowMembersDialog : Form
    {
        private BaseMemberSelectionPanel _msp;
        private Button _btnOK;
        private QueryHierarchy _result;

        public ShowMembersDialog(Table table, QueryHierarchy selectedQH, Cube cube, Member selectedMember, Member[][] displayMembers,
            bool tableReadOnly, bool tableFreezeCells, bool isSlicer, OverrideProviderInterface opi, ProductState productState)
        {
            Constants.MSPType mspType = BaseMemberSelectionPanel.getMemberSelectionType(selectedQH, cube, opi);
            if (mspType == Constants.MSPType.Flat)
            {
                _msp = new MemberSelectionFlatPanel(isSlicer, productState, tableReadOnly);
            }
            else if (mspType == Constants.MSPType.TargetHierarchy)
            {
                _msp = new MemberSelectionTHPanel();
            }
            else
            {
                // the time panel is not built (see the README); time members are picked in the tree
                _msp = new MemberSelectionPanel();
            }
            Text = table.book.getUserTableName(table.name);
            Width = 640;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;
            _msp.Dock = DockStyle.Fill;
            Controls.Add(_msp);
            _btnOK = Helper.addOKCancelButtons(this);
            _btnOK.Enabled = !tableFreezeCells;
            _btnOK.Click += new EventHandler(btnOK_Click);

            _msp.opi = opi;
            _msp.queryHierarchy = (QueryHierarchy)selectedQH.Clone();
            _msp.hierarchy = selectedQH.getMetaDataHierarchy(cube, opi);
            _msp.cube = cube;
            _msp.displayMembers = displayMembers;
            _msp.selectedMember = selectedMember;
            _msp.freezeCells = tableFreezeCells;
            _msp.isSlicer = isSlicer;
            _msp.ChangedOutputValid += delegate { _btnOK.Enabled = !tableFreezeCells; };
            _msp.ChangedOutputInvalid += delegate { _btnOK.Enabled = false; };
            _msp.initShow(false, true);
        }

        public BaseMemberSelectionPanel memberSelectionPanel
        {
            get { return _msp; }
        }

        /// <summary>
        /// The query hierarchy of the members chosen; null until OK.
        /// </summary>
        public QueryHierarchy queryHierarchy
        {
            get { return _result; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _result = _msp.getQueryHierarchyFromSelectionState();
        }
    }
}
