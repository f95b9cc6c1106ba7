/*
 * Turns a member tree node into a list row that shows the node text, also as its tooltip, carries
 * the member's Code as Tag and uses an image chosen by the caller.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class ListViewItemMemberText : ListViewItem
    {
        #region  Constructor

        public ListViewItemMemberText(MemberTreeNode mtn, int imageIdx)
        {
            Text = mtn.Text;
            Tag = ((MetaDataEntity)mtn.member).Code;
            ImageIndex = imageIdx;
            ToolTipText = Text;
        }
        #endregion
    }
}
