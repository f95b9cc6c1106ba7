using System;
using System.Windows.Forms;
using System.Resources;

///@file MemberTreeNode.cs
///@brief Member tree node houses a member, suitable for display (via 'add a child' method) in tree views

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class BaseTreeNode : TreeNode
    {
        /// <summary>
        /// May be null; MemberTreeNode shows a placeholder text for this case.
        /// </summary>
        private Member _member;
        public Member member
        {
            get { return _member; }
        }

        public BaseTreeNode() : base() { }

        public BaseTreeNode(Member m)
        {
            this._member = m;
        }

         
    }

        /*!
     * @class MemberTreeNode
     * The TreeNode object encapsulates a single member object for display in local query tree representation.
     *      
     */
    public class MemberTreeNode : BaseTreeNode
    {
        private String _data;

        public bool isDummyNode()
        {
            // member may be null for a placeholder node; such a node is not a dummy.
            if (member != null && member.Id == Hierarchy.getDummyMember().Id)
            {
                return true;
            }
            return false;
        }

        public MemberTreeNode(Member m) : base(m)
        {
            ResourceManager rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
            if (member == null || member.DTO == null)
            {
                this.Text = rmT.GetString("MemberTreeNodeBadMember");
            }
            else
            {
                this.Text = member.getDisplayString(MetaDataEntity.DisplayMode.Description, false);
            }
            // The tooltip copies the text once; later changes to Text do not update it.
            this.ToolTipText = this.Text;
        }

        public MemberTreeNode(Member m, MetaDataEntity.DisplayMode displayMode) : base(m)
        {
            ResourceManager rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
            if (member == null || member.DTO == null)
            {
                this.Text = rmT.GetString("MemberTreeNodeBadMember");
            }
            else
            {
                this.Text = member.getDisplayString(displayMode, false);
            }
            this.ToolTipText = this.Text;
        }

        public MemberListNode getAsListNode(MetaDataEntity.DisplayMode displayMode)
        {
            // A new list node is created on each call; it shares the same Member object.
            return new MemberListNode(this.member, displayMode);
        }

        public String data
        {
            set
            {
                _data = value;
            }

            get
            {
                return _data;
            }
        }
    }
}
