/*
 * Wires the forecast and op risk ribbon tags to handlers that build a wizard for the table under
 * the active cell. Each handler shows its wizard modally only when the wizard's constructor
 * reports it usable. The forecast path first fetches the server's prompt XML and gives its wizard
 * a PublishDocumentManager. That manager forwards each document-manager call to a folder-selection
 * PublishDlg and sends saving and path checks to the static Publish methods.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The Analytics commands: Forecast and Op Risk. Their wizards do the work themselves when
    /// closed with OK (the run against the server, its status and the settings kept in the book).
    /// </summary>
    public partial class ApplicationController
    {
        private void addAnalyticsCommands()
        {
            // Keys are ribbon tags: onButtonClick looks up a pressed tag here and passes the
            // located active cell, and a later assignment to the same tag replaces this one.
            commands["FMSMenuItemForecast"] = showForecast;
            commands["FMSMenuItemOpRisk"] = showOpRisk;
        }

        /// <summary>The forecast wizard of the active cell's table, over the server's forecast prompt group.</summary>
        private void showForecast(TableCell cell)
        {
            // The cell must lie in a table; a press elsewhere throws here, which onButtonClick
            // catches and shows.
            ServerProviderInterface spi = cell.table.book.serverProvider;
            // A server round trip on every press, with an empty request; the wizard gets the
            // returned XML string as it is.
            string promptGroupXML = spi.getFMExcelService().getForecastPromptValsXML(new getForecastPromptValsXMLRequest()).promptValsXML;
            bool valid;
            // valid is set by the constructor; each press builds a new publish dialog and manager,
            // and the workbook's name goes along.
            ForecastWizard wizard = new ForecastWizard(cell.table, promptGroupXML, spi, this, out valid,
                new PublishDocumentManager(new PublishDlg(PublishDialogType.SelectFolder)), cell.book.workbook.Name);
            // A wizard reported unusable is dropped without anything being shown from here.
            if (valid)
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>The op risk (custom analytics) wizard of the active cell's table.</summary>
        private void showOpRisk(TableCell cell)
        {
            bool valid;
            OpRiskWizard wizard = new OpRiskWizard(cell.table, cell.table.book.serverProvider, this, out valid);
            if (valid)
            {
                wizard.ShowDialog();
            }
        }
    }

    /// <summary>The document manager the forecast report step asks for its report's folder and name: the publish dialog.</summary>
    public class PublishDocumentManager : DocumentManagerInterface
    {
        /// <summary>
        /// The only state: every member forwards to this dialog except saveDocument and
        /// verifyContentServerPaths.
        /// </summary>
        private readonly PublishDlg _dialog;

        public PublishDocumentManager(PublishDlg dialog)
        {
            _dialog = dialog;
        }

        public void showDialog() { _dialog.showDialog(); }
        public string getFileName() { return _dialog.getFileName(); }
        public void setFileName(string fileName) { _dialog.setFileName(fileName); }
        public bool validateFileName(string fileName, bool displayAlertMessage) { return _dialog.validateFileName(fileName, displayAlertMessage); }
        public DialogResult closeReason() { return _dialog.closeReason(); }
        public string repository() { return _dialog.repository(); }
        public string fileNameWithFolderPath() { return _dialog.fileNameWithFolderPath(); }
        public string folderPath() { return _dialog.folderPath(); }
        public string defaultFolder() { return _dialog.defaultFolder(); }
        public string description() { return _dialog.description(); }
        public string getParentFolderId() { return _dialog.getParentFolderID(); }
        public string contentType() { return _dialog.contentType; }
        public void overwritePrompt(bool promptForOverwrite) { _dialog.overwritePrompt(promptForOverwrite); }
        public void setFileFormat(int fileFormat) { _dialog.setFileFormat(fileFormat); }
        public void setSrxReport() { _dialog.setSrxReport(); }
        public void setPdfReport() { _dialog.setPdfReport(); }
        public void setExcelStaticReport() { _dialog.setExcelStaticReport(); }
        /// <summary>
        /// The interface's dynamic-report name maps onto the dialog's setDynamicReport.
        /// </summary>
        public void setExcelDynamicReport() { _dialog.setDynamicReport(); }
        public void setValidExtension(string validExtension) { _dialog.setValidExtension(validExtension); }

        public bool saveDocument(string fileName, string destFileName, string contentType, string parentFolderId,
            string description, bool displayPromptIfDuplicateFound, string fullPathOfFile, out string sbipURL)
        {
            // Saving goes straight to Publish, not through the dialog; its result and sbipURL pass
            // through unchanged.
            return Publish.addToDocManagerPushToDav(fileName, destFileName, contentType, parentFolderId, description,
                displayPromptIfDuplicateFound, fullPathOfFile, out sbipURL);
        }

        public ContentPathInfo[] verifyContentServerPaths(string[] paths, string[] contentTypes)
        {
            // Array.ConvertAll keeps index order and length, so result i is the ContentPathInfo
            // built from the four fields of validated path i.
            return System.Array.ConvertAll(Publish.validateMetadataPaths(paths, contentTypes),
                p => new ContentPathInfo(p.pathString, p.parentFolderId, p.documentId, p.docType));
        }
    }
}
