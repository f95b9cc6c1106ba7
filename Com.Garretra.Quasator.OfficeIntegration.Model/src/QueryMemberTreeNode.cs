/*
 * A Windows Forms tree node that holds a QueryMember and an optional Member, and builds its label
 * from a rule string. When the Member and its DTO are both present, the label is the DTO's display
 * string followed by the rule in parentheses; otherwise it is the rule alone. UpdateNode copies
 * another node's state into this one, and setText rebuilds the label.
 */
using System.Windows.Forms;


namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class QueryMemberTreeNode : TreeNode
    {
        private QueryMember _qm;
        private Member _m;
        private MetaDataEntity.DisplayMode _displayMode;

        public QueryMember qm
        {
            get
            {
                return _qm;
            }
            set
            {
                _qm = value;
            }
        }
        public Member m
        {
            get
            {
                return _m;
            }
            set
            {
                _m = value;
            }
        }

        public QueryMemberTreeNode(QueryMember qm, Member m, string rule, int imgIndex)
        {
            _m = m;
            _qm = qm;
            ImageIndex = imgIndex;
            SelectedImageIndex = imgIndex;
            // This constructor always uses the Description display mode.
            _displayMode = MetaDataEntity.DisplayMode.Description;
            if (_m == null || _m.DTO == null)
            {
                Text = rule;
            }
            else
            {
                Text = MetaDataEntity.getDisplayString(_m.DTO, _displayMode, "") + Constants.Character_Space + Constants.Character_LeftParen + rule + Constants.Character_RightParen;
            }
        }
        /// <summary>
        /// Leaves the query member, member and text at their defaults.
        /// </summary>
        public QueryMemberTreeNode() { }
        public QueryMemberTreeNode(QueryMember qm, string rule, int imgIndex)
        {
            _m = null;
            _qm = qm;
            Text = rule;
            ImageIndex = imgIndex;
            SelectedImageIndex = imgIndex;
        }

        /// <summary>
        /// Sets no image index, so the node keeps the tree's default image.
        /// </summary>
        public QueryMemberTreeNode(QueryMember qm, Member m, string rule, MetaDataEntity.DisplayMode displayMode)
        {
            _m = m;
            _qm = qm;
            _displayMode = displayMode;
            if (_m == null || _m.DTO == null)
            {
                Text = rule;
            }
            else
            {
                Text = MetaDataEntity.getDisplayString(_m.DTO, _displayMode, "") + Constants.Character_Space + Constants.Character_LeftParen + rule + Constants.Character_RightParen;
            }
        }

        public QueryMemberTreeNode(string rule)
        {
            Text = rule;
            // Nodes that carry only a rule get the fixed image index 8.
            ImageIndex = 8;
            SelectedImageIndex = 8;
        }

        public bool isAQueryPeriodMember()
        {
            // Returns false when qm is null, because the is check fails on null.
            return (qm is QueryPeriodMember);
        }

        public void UpdateNode(QueryMemberTreeNode newQmtn)
        {
            // _m is not copied, so this node keeps its own Member.
            _qm = newQmtn._qm;
            _displayMode = newQmtn._displayMode;
            ImageIndex = newQmtn.ImageIndex;
            // Takes the copied ImageIndex, not the other node's SelectedImageIndex.
            SelectedImageIndex = ImageIndex;
            Text = newQmtn.Text;
        }

        /// <summary>
        /// dMode applies to this label only; _displayMode is not updated.
        /// </summary>
        public void setText(string rule, MetaDataEntity.DisplayMode dMode)
        {
            if (_m == null || _m.DTO == null)
            {
                Text = rule;
            }
            else
            {
                Text = MetaDataEntity.getDisplayString(_m.DTO, dMode, "") + Constants.Character_Space + Constants.Character_LeftParen + rule + Constants.Character_RightParen;
            }
        }
    }
}
