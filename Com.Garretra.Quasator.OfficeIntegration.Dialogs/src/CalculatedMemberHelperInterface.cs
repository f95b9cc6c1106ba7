using System.Collections.Generic;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// What the calculated member steps and properties ask of the code that started them.
    /// </summary>
    public interface CalculatedMemberHelperInterface
    {
        void showSelector(Form owner, CalculatedMemberData cmd);
        bool validateFormula(string formula, out string errorMessage, CalculatedMemberData cmd);
        bool validateCMForWeb(string formula, out List<string> messages);
        void ShowCalculatedMembersDialog(CalculatedMemberData cmd);
    }
}
