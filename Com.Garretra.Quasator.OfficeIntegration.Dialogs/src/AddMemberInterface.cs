using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Told by a MemberDataSelector when a member is checked or unchecked; false refuses a check.
    /// </summary>
    public interface AddMemberInterface
    {
        bool memberSelected(Member member, QueryHierarchy queryHierarchy, bool isChecked);
    }
}
