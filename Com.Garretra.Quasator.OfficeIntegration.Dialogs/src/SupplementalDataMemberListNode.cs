/*
 * Two UI item wrappers, one for list views and one for tree views, each hold a supplemental
 * measure member and show its name as the item text.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class SuppDataMemberListNode : ListViewItem
    {
        private SupplementalDataMeasureMember _sdmember;
        public SupplementalDataMeasureMember sdmember
        {
            get
            {
                return _sdmember;
            }
        }
        public SuppDataMemberListNode(SupplementalDataMeasureMember sdm)
        {
            _sdmember = sdm;
            // A null member is still stored, so sdmember returns null and Text keeps its default
            // instead of throwing on the name lookup.
            if (_sdmember == null)
            {
                return;
            }
            this.Text = _sdmember.name;
        }
    }

    public  class SuppDataMemberTreeNode : TreeNode
    {
        private SupplementalDataMeasureMember _sdmember;
        public SupplementalDataMeasureMember sdmember
        {
            get
            {
                return _sdmember;
            }
        }
        public SuppDataMemberTreeNode(SupplementalDataMeasureMember sdm)
        {
            _sdmember = sdm;
            // Same null handling as the list item: the member is stored first, and Text is set
            // only for a non-null member.
            if (_sdmember == null)
            {
                return;
            }
            this.Text = _sdmember.name;
        }
    }
}
