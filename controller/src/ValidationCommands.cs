using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// Check Validation: the pane over the workbook's tables. It runs the validation on the server
    /// when it loads (DataValidationResults does the run and the highlights of the rule chosen).
    /// </summary>
    public partial class ApplicationController
    {
        private void addValidationCommands()
        {
            commands["FMSMenuItemRMBCheckValidation"] = showCheckValidation;
        }

        private void showCheckValidation(TableCell cell)
        {
            CheckValidation pane = new CheckValidation
            {
                tables = cell.book.book.views.OfType<Table>().ToList(),
                serviceProviderInterface = cell.table.book.serverProvider,
                applicationController = this,
                workbookName = cell.book.workbook.Name
            };
            Form form = WPFDialog.GetWPFControlWithinContainer<Form>(pane);
            form.FormClosed += delegate { pane.visibilityChanged(false); };
            form.Show();
        }
    }
}
