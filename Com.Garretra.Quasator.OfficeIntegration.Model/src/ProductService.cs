/*
 * Calls the server's Excel service to take and release midtier locks on either form sets
 * (templates) or forms (reports), and checks whether the current user holds a template's midtier
 * lock. The constructor flag fixes which pair of service calls is used. lockForm hands back an
 * entity token, and unlockForm needs that token with the same form id to release the lock.
 * Messages shown to the user come from localized resources. Each method returns false without
 * calling the Excel service when no service is available.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using System.Resources;
    using System.Windows.Forms;
    using System.Reflection;
    using GARRETRA.FM.Common;
    using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

    /// <summary>
    /// Description of ProductService
    /// </summary>
    public class ProductService
    {         
        // _templateCreateOrEdit = true then context is templateUploadDownload
        // _templateCreateOrEdit = false then context is reportUploadDownload
        private ServerProviderInterface _serverProvider = null;
        /// <summary>
        /// Fixed at construction: true selects the form-set check, lock and release calls in
        /// lockForm and unlockForm, and false selects the per-form calls.
        /// </summary>
        private bool _templateCreateOrEdit = false;
        private ResourceManager _rmT;

        public ProductService(ServerProviderInterface spi, bool templateCreateOrEdit)
        {
            this._serverProvider = spi;
            this._templateCreateOrEdit = templateCreateOrEdit;
            // Message texts and dialog captions used below are looked up by key in this resource
            // set, loaded from the executing assembly.
            this._rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Aquire the midtier lock on the report or fset/template and display appropriate message as per data lock
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="formId"></param>
        /// <param name="entityToken"></param>
        /// <param name="infoMsg"></param>
        /// <returns></returns>
        public bool lockForm(int templateId, int formId, out int entityToken, out string infoMsg)
        {
          bool success = false;
          // Both outputs get defaults first so every return path leaves them set: entityToken
          // stays -1 and infoMsg stays empty unless a lock is taken or refused.
          infoMsg = "";
          entityToken = -1;
          FMExcelServiceInterface fmws = _serverProvider.getFMExcelService();
          if (fmws != null)
          {
            if (_templateCreateOrEdit == true)
            {
              // 1) check template lock
              isFormSetLockedRequest fmlr = new isFormSetLockedRequest();
              fmlr.formSetId = formId;
              // A non-zero lock flag means the form set is already locked. The flag is turned into
              // a user message, and no midtier lock is attempted.
              int lockFlag = fmws.isFormSetLocked(fmlr).lockBitFlag;
              if (lockFlag != 0)
              {
                infoMsg = CommonUtils.getLockedErrorMessage(lockFlag);

                return false;
              }

              // 2) aquire midtier lock
              acquireFormSetMidtierLockRequest tmlr = new acquireFormSetMidtierLockRequest();
              tmlr.formTemplateId = templateId;
              // The response is the token that identifies this lock; callers keep it and pass it
              // to unlockForm.
              entityToken = fmws.acquireFormSetMidtierLock(tmlr).response;
              success = true;
            }
            else // report context
            {
              isFormLockedRequest frmlr = new isFormLockedRequest();
              frmlr.formId = formId;
              // Runs the same check-then-acquire sequence as the template branch, but against the
              // single form.
              int lockFlag = fmws.isFormLocked(frmlr).lockBitFlag;
              if (lockFlag != 0)
              {
                infoMsg = CommonUtils.getLockedErrorMessage(lockFlag);

                return false;
              }

              // 2) aquire midtier lock
              acquireFormMidtierLockRequest rrl = new acquireFormMidtierLockRequest();
              rrl.formId = formId;
              entityToken = fmws.acquireFormMidtierLock(rrl).response;
              success = true;
            }
          }

          return success;
        }

        /// <summary>
        /// Releasing the midtier lock on the report or fset/template
        /// </summary>
        /// <param name="entityTokenId"></param>
        /// <param name="formId"></param>
        /// <returns></returns>
        public bool unlockForm(int entityTokenId, int formId)
        {
          bool success = false;
          FMExcelServiceInterface fmws = _serverProvider.getFMExcelService();
          if (fmws != null)
          {
            if (_templateCreateOrEdit == true)
            {
              // release midtier lock on template
              releaseFormSetMidtierLockRequest ftlr = new releaseFormSetMidtierLockRequest();
              // The form id is sent as the template id, together with the token obtained from
              // lockForm.
              ftlr.formTemplateId = formId;
              ftlr.token = entityTokenId;
              // The release call's result is not inspected, so success only shows that the service
              // was reachable.
              fmws.releaseFormSetMidtierLock(ftlr);
              success = true;
            }
            else // report context
            {
              // 1) release report lock
              releaseFormMidtierLockRequest frlr = new releaseFormMidtierLockRequest();
              frlr.formId = formId;
              frlr.token = entityTokenId;
              fmws.releaseFormMidtierLock(frlr);
              success = true;
            }
          }

          return success;
        }

        public bool userHasTemplateLocked(int formTemplateId)
        {
          bool success = false;
          FMExcelServiceInterface fmws = _serverProvider.getFMExcelService();
          // This user id is compared with the template's midtier lock owner below.
          string user = _serverProvider.getUserId();
          if (fmws != null)
          {
            getFormTemplateByIdRequest frequest = new getFormTemplateByIdRequest();
            frequest.formTemplateId = formTemplateId;
            FormTemplateDTO ft = fmws.getFormTemplateById(frequest).formTemplateDTO;

            // user has template locked if midtierLockUser property is not null
            if (ft.midtierLockUser != null)
            {
              // Only a lock owner that compares equal to the current user id counts as holding the
              // lock. Any other owner gets a message naming that owner.
              if (ft.midtierLockUser.CompareTo(user) == 0)
              {
                success = true;
              }
              else
              {
                AppMessageBox.Show(string.Format(_rmT.GetString("FMSMessageSaveTemplateOtherUserLock"), ft.midtierLockUser), _rmT.GetString("FMSMessageBoxCaptionProduct"));
                success = false;
              }
            }
            else
            {
              // A template with no midtier lock owner also fails, with a message naming the
              // current user.
              AppMessageBox.Show(string.Format(_rmT.GetString("FMSMessageSaveTemplateUserNoLock"), user), _rmT.GetString("FMSMessageBoxCaptionProduct"));
              success = false;
            }
          }
          else
          {
            // When there is no service, the failure is logged as an error and also shown to the
            // user.
            Global.DebugMessage(_rmT.GetString("FMSMessageLogWebFailure"), Global.DebugMessageLevel.Error);
            AppMessageBox.Show(_rmT.GetString("FMSMessageSaveTemplateNullWebService"), _rmT.GetString("FMSMessageBoxCaptionProduct"));
            success = false;
          }

          return success;
        }
    }
}
