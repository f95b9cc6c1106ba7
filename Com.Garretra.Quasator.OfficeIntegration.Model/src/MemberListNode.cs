/*
 * Displays one Member as a ListView row. Each constructor and RefreshMemberText writes the same
 * Text: the member's display string, or the localized "bad member" resource when the member or its
 * DTO is null. The DTO check reads the DTO property, which loads the DTO on first access if it is
 * not set yet.
 */
using System.Windows.Forms;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

///@file MemberListNode.cs
///@brief Member list node houses a member, suitable for display in list views

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /*!
     * The member list node encapsulates a single member for display in ListView. 
     *      
     */
    public class MemberListNode : ListViewItem
    {
        private Member _member;
        private ResourceManager _rmT;
        private MetaDataEntity.DisplayMode _displayMode;

        public Member member
        {
            get { return _member; }
        }

        /// <summary>
        /// Leaves _displayMode at the enum default (Code), while Text is built in Description mode.
        /// </summary>
        public MemberListNode(Member m)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
            _member = m;
            if (_member == null || _member.DTO == null)
            {
                this.Text = _rmT.GetString("MemberListNodeBadMember");
                return;
            }
            this.Text = _member.getDisplayString(MetaDataEntity.DisplayMode.Description, false);
        }

        public MemberListNode(Member m, MetaDataEntity.DisplayMode displayMode)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
            _member = m;
            _displayMode = displayMode;
            if (_member == null || _member.DTO == null)
            {
                this.Text = _rmT.GetString("MemberListNodeBadMember");
                return;
            }
            this.Text = _member.getDisplayString(_displayMode, false);
        }

        /// <summary>
        /// The mode is stored before the null check, so it is kept even when the member is bad.
        /// </summary>
        public void RefreshMemberText(MetaDataEntity.DisplayMode displayMode)
        {
            _displayMode = displayMode;
            if (_member == null || _member.DTO == null)
            {
                this.Text = _rmT.GetString("MemberListNodeBadMember");
                return;
            }
            // suppressVirtualChild is false, so in Name or Description mode a virtual member
            // (negative Id) gets vcString appended.
            this.Text = _member.getDisplayString(_displayMode, false);
        }
    }
}
