using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The File commands: the Book kept in its workbook (written when the workbook is saved or closed
    /// and for publishing, read back when it opens), Publish, Information Map, Go Offline, Save ›
    /// Template, Form Design and Validate for Web, and a batch publish asked for on the command line.
    /// </summary>
    public partial class ApplicationController
    {
        partial void addFileCommands()
        {
            commands["FMSMenuItemGoOffline"] = c => goOffline(c.book);
            commands["FMSMenuItemPublish"] = c => publish(c.book);
            commands["FMSMenuItemCreateIMap"] = createInformationMap;
            commands["FMSMenuItemSaveTemplate"] = c => saveForm(c.book, true);
            commands["FMSMenuItemSaveUserForm"] = c => saveForm(c.book, false);
            commands["FMSMenuItemValidateForWeb"] = c => validateForWeb(c.book);
            addSupplementalCommands();
            Addin.Events.saveChangesBeforeClose += onSaveChangesBeforeClose;
            Addin.Events.saveDynamicData += saveDynamicData;
            Addin.Events.afterLogOn += refreshRestoredBooks;
            _application.WorkbookOpen += onWorkbookOpen;
            _application.WorkbookBeforeSave += onWorkbookBeforeSave;
        }

        partial void removeFileCommands()
        {
            Addin.Events.saveChangesBeforeClose -= onSaveChangesBeforeClose;
            Addin.Events.saveDynamicData -= saveDynamicData;
            Addin.Events.afterLogOn -= refreshRestoredBooks;
            _application.WorkbookOpen -= onWorkbookOpen;
            _application.WorkbookBeforeSave -= onWorkbookBeforeSave;
        }

        /// <summary>A workbook about to be saved, or closed, takes its Book along.</summary>
        private void onWorkbookBeforeSave(Excel.Workbook wb, bool saveAsUI, ref bool cancel)
        {
            bookOf(wb).saveToWorkbook();
        }

        private void onSaveChangesBeforeClose(bool template)
        {
            bookOf(_application.ActiveWorkbook)?.saveToWorkbook();
        }

        /// <summary>An opened workbook that holds a Book gets it back, drawn afresh (or published, in a batch run).</summary>
        private void onWorkbookOpen(Excel.Workbook wb)
        {
            if (BookStore.read(wb) == null)
            {
                return;
            }
            BookController bc = bookOf(wb);
            if (BatchPublishArgs.Instance != null && BatchPublishArgs.Instance.performBatchPublish)
            {
                batchPublish(bc);
                return;
            }
            bc.book.refreshAllViews();
        }

        /// <summary>Books read back before their workbook was logged on are refreshed once it is.</summary>
        private bool refreshRestoredBooks()
        {
            foreach (BookController bc in _books.Values.Where(b => b.book.views != null && b.book.views.OfType<Table>().Any(t => t.chunks == null)))
            {
                bc.logOn();
                if (bc.book.serverProvider.isLoggedIn())
                {
                    bc.book.refreshAllViews();
                }
            }
            return true;
        }

        /// <summary>The active workbook, its Book written into it, copied to the given file.</summary>
        private void saveDynamicData(string tempFileName)
        {
            Excel.Workbook wb = _application.ActiveWorkbook;
            bookOf(wb).saveToWorkbook();
            wb.SaveCopyAs(tempFileName);
        }

        #region Go Offline

        /// <summary>
        /// Takes the book offline: its tables' data, members and cell rules are saved to a file beside
        /// the workbook (book.saveLocalState, and the launch user's own), then its server provider serves
        /// the tables from that file, and the workbook keeps the Book that says so.
        /// </summary>
        private void goOffline(BookController bc)
        {
            Book book = bc.book;
            string file = bc.offlineFileName();
            book.ofld = new OfflineData(file, new OfflineFileStorage(file), true);
            string error;
            User user = book.serverProvider.getTPI() as User;
            if (!book.saveLocalState(out error) || (user != null && !user.saveLocalState(book.ofld, book.serverProvider, out error)))
            {
                book.ofld = null;
                AppMessageBox.Show(string.IsNullOrEmpty(error) ? "The tables could not be saved for offline use." : error, CommonUtils.getFMSCaptionBoxString());
                return;
            }
            book.offline = true;
            book.ldmFileName = Path.GetFileName(file);
            ((ServerProvider)book.serverProvider).goOffline(book, false);
            bc.saveToWorkbook();
        }

        #endregion

        #region Publish and Information Map

        /// <summary>Publishes the active workbook, with its Book, to the folder and name chosen in the publish dialog.</summary>
        private void publish(BookController bc)
        {
            using (PublishDlg dlg = new PublishDlg(PublishDialogType.SelectFolder))
            {
                dlg.setDynamicReport();
                dlg.setValidExtension(GARRETRA.FM.Common.Constants.Excel2007_ExtX);
                dlg.setFileName(Path.GetFileNameWithoutExtension(bc.workbook.Name));
                dlg.changeTitleToPublishReport();
                dlg.showDialog();
                if (dlg.closeReason() != DialogResult.OK)
                {
                    return;
                }
                pushToContentStore(dlg.getFileName(), dlg.contentType, dlg.getParentFolderID(), dlg.description(), dlg.fileNameWithFolderPath(), true);
            }
        }

        /// <summary>
        /// A copy of the active workbook (its dynamic data written by saveDynamicData) pushed to the
        /// content store; the copy is deleted by the push. Returns where it went, or null.
        /// </summary>
        private string pushToContentStore(string name, string contentType, string parentFolderId, string description, string fullPath, bool tell)
        {
            string copy = Addin.Excel.SaveTempDocument(false);
            string url;
            if (!Publish.addToDocManagerPushToDav(copy, name, contentType, parentFolderId, description, false, fullPath, out url))
            {
                return null;
            }
            if (tell)
            {
                AppMessageBox.Show("Published to " + url, CommonUtils.getFMSCaptionBoxString());
            }
            return url;
        }

        /// <summary>
        /// Creates an information map of the active table's cube in the folder chosen in the dialog,
        /// showing the dimensions the table shows (rows, columns, then slicers).
        /// </summary>
        private void createInformationMap(TableCell cell)
        {
            Query q = cell.table.getQuery();
            using (PublishDlg dlg = new PublishDlg(PublishDialogType.InformationMap))
            {
                dlg.setIMAPReport("Create Information Map");
                dlg.setFileName(cell.table.userName);
                dlg.showDialog();
                if (dlg.closeReason() != DialogResult.OK)
                {
                    return;
                }
                createIMAPRequest request = new createIMAPRequest();
                request.name = dlg.getFileName();
                request.description = dlg.description();
                request.parentFolderID = dlg.getParentFolderID();
                request.vcubeId = q.cube.Id;
                request.dimensionTypeCodes = new[] { q.rowQueryChunk, q.columnQueryChunk, q.slicerQueryChunk }
                    .Where(qc => qc != null && qc.hierarchies != null).SelectMany(qc => qc.hierarchies).Select(qh => qh.dimensionTypeCode).ToArray();
                string path = cell.book.book.serverProvider.getFMExcelService().createIMAP(request).path;
                AppMessageBox.Show("Information map created: " + path, CommonUtils.getFMSCaptionBoxString());
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Save › Template (the form set's template, in form creation) and Save › Form Design (the
        /// form, in form entry): the held modifications are sent, then the workbook with its Book is
        /// saved to the server's form store under the template's or form's lock.
        /// </summary>
        private void saveForm(BookController bc, bool template)
        {
            ServerProviderInterface spi = bc.book.serverProvider;
            bc.pushPending();
            TargetProviderInterface tpi = spi.getTPI();
            int templateId = tpi == null ? -1 : tpi.getFormSetId();
            int formId = tpi == null ? -1 : tpi.getFormId();
            ProductService ps = new ProductService(spi, template);
            int token;
            string info;
            if (!ps.lockForm(templateId, template ? templateId : formId, out token, out info))
            {
                AppMessageBox.Show(info, CommonUtils.getFMSCaptionBoxString());
                return;
            }
            try
            {
                bc.saveToWorkbook();
                string copy = Path.GetTempFileName();
                bc.workbook.SaveCopyAs(copy);
                updateFormTemplateRequest request = new updateFormTemplateRequest();
                request.formTemplateId = template ? templateId : formId;
                request.token = token;
                request.formTemplate = new FormTemplateDTO { name = bc.workbook.Name, path = bc.workbook.Name };
                request.data = System.IO.File.ReadAllBytes(copy);
                System.IO.File.Delete(copy);
                int saved = spi.getFMExcelService().updateFormTemplate(request).formTemplateId;
                AppMessageBox.Show(string.Format("{0} saved as {1} {2}.", bc.workbook.Name, template ? "form template" : "the design of form", saved), CommonUtils.getFMSCaptionBoxString());
            }
            finally
            {
                ps.unlockForm(token, template ? templateId : formId);
            }
        }

        /// <summary>
        /// Validate for Web: every calculated member of the book's tables is checked as a web form
        /// computes it (validateCMForWeb); one message tells what would not be computed.
        /// </summary>
        private void validateForWeb(BookController bc)
        {
            List<string> problems = new List<string>();
            int checkedMembers = 0;
            foreach (Table t in (bc.book.views ?? new View.View[0]).OfType<Table>())
            {
                foreach (CalculatedMember cm in (t.calculatedMembers ?? new CalculatedMember[0]).Where(m => !string.IsNullOrEmpty(m.formulaInvariant)))
                {
                    List<string> messages;
                    checkedMembers++;
                    if (!CalculatedMembers.of(t).validateCMForWeb(cm.formulaInvariant, out messages))
                    {
                        problems.AddRange(messages.Select(m => t.userName + ", " + cm.name + ": " + m));
                    }
                }
            }
            AppMessageBox.Show(problems.Count > 0 ? string.Join("\n", problems)
                : string.Format("The {0} calculated members of {1} can be computed on the web.", checkedMembers, bc.workbook.Name), CommonUtils.getFMSCaptionBoxString());
        }

        #endregion

        #region batch publish

        /// <summary>
        /// A batch publish asked for on the command line (FM_Operation=BatchPublish with a settings
        /// file): log on as the settings say, refresh every table and publish the workbook to the
        /// settings' portal folder, with no dialog (a refused logon is printed, and nothing is
        /// published); then the request is complete.
        /// </summary>
        private void batchPublish(BookController bc)
        {
            BatchPublishArgs args = BatchPublishArgs.Instance;
            try
            {
                if (args.type != BatchPublishArgs.BatchPublishType.File)
                {
                    throw new NotSupportedException("Only a batch publish with a settings file is supported.");
                }
                BatchPublish settings = BatchPublish.read(args.settingsFile);
                DistributionPortal portal = settings.Distribution == null ? null : settings.Distribution.Item as DistributionPortal;
                if (portal == null)
                {
                    throw new InvalidOperationException(args.settingsFile + " names no portal to publish to.");
                }
                if (!Addin.Server(bc.workbook).IsLoggedOn())
                {
                    Addin.Server(bc.workbook).Logon(new BatchUser(settings.Environment, settings.User, settings.Password).getLogonUser());
                }
                bc.book.refreshAllViews();
                string contentType = portal.contentType ?? Addin.Excel.MetadataType(OfficeControllerBase.FileType.EXCEL);
                string fullPath = portal.filePath.TrimEnd('/') + "/" + portal.fileName;
                Publish.PathData[] paths = Publish.validateMetadataPaths(new[] { fullPath }, new[] { contentType });
                string folder = portal.parentFolderID ?? (paths.Length > 0 ? paths[0].parentFolderId : null);
                string url = pushToContentStore(portal.fileName, contentType, folder, portal.description, fullPath, false);
                Console.WriteLine(url == null ? "Batch publish failed." : "Batch published to " + url);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Batch publish", Global.DebugMessageLevel.Error);
                Console.WriteLine("Batch publish failed: " + ex.Message);
            }
            finally
            {
                args.complete();
            }
        }

        #endregion
    }
}
