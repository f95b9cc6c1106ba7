/*
 * Contract for posting an array of member names with a MemberBrowser.directionKey, plus a
 * parameterless SetText call.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public interface PostToExcel
    {
        void Post(string[] memberNames, MemberBrowser.directionKey dirKey);

        void SetText();
    }
}
