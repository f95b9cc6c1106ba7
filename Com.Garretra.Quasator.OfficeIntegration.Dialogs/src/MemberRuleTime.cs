using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The dialog that edits the regular (not floating) time member rules of a query hierarchy
    /// in a member selection panel. On OK it holds the new query hierarchy and its rule nodes.
    /// </summary>
    public class MemberRuleTime : Form
    {
        private MemberSelectionPanel _msp;
        private ImageList _il;
        private QueryHierarchy _queryHierarchy;
        private QueryMemberTreeNode[] _queryMemberTreeNodes;

        public MemberRuleTime(QueryHierarchy qh, Cube cube, Member[][] displayMembers, ImageList il, OverrideProviderInterface opi, ProductState productState, bool istablereadonly)
        {
            _il = il;
            _queryHierarchy = qh;

            _msp = new MemberSelectionPanel();
            _msp.Dock = DockStyle.Fill;
            _msp.productState = productState;
            _msp.readOnlyTable = istablereadonly;
            _msp.opi = opi;
            _msp.cube = cube;
            _msp.queryHierarchy = qh;
            _msp.hierarchy = (qh == null) ? null : qh.getMetaDataHierarchy(cube, opi);
            _msp.displayMembers = displayMembers;

            Controls.Add(_msp);
            Helper.addOKCancelButtons(this).Click += new EventHandler(btnOK_Click);
            StartPosition = FormStartPosition.CenterParent;
            Width = 640;
            Height = 480;

            _msp.initShow(istablereadonly, false);
        }

        /// <summary>
        /// The edited query hierarchy (after OK).
        /// </summary>
        public QueryHierarchy queryHierarchy
        {
            get { return _queryHierarchy; }
        }

        /// <summary>
        /// The rule nodes of the edited query hierarchy (after OK); null when it has no rules.
        /// </summary>
        public QueryMemberTreeNode[] queryMemberTreeNodes
        {
            get { return _queryMemberTreeNodes; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _queryHierarchy = _msp.getQueryHierarchyFromSelectionState(out _queryMemberTreeNodes, _il);
        }
    }
}
