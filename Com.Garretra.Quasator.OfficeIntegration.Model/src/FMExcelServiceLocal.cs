/*
 * Serves the Excel service interface from data held locally instead of through a remote call,
 * delegating to the OfflineInterface given at construction. Only three operations read data:
 * result IDOs, time leaf members of a vcube and write members for a result. Each of these fetches
 * from getOfflineData() at the moment of the call. Three more return a fixed placeholder: an empty
 * crossings response, an empty token update response, and null for target hierarchy scoped
 * members. Every other operation throws, with System.Exception up to deleteContent and
 * NotSupportedException from performFormSetDataValidation onward, so a caller's catch clause has
 * to match the type used by each method.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class FMExcelServiceLocal : FMExcelServiceInterface
    {
        /// <summary>
        /// Set once by the constructor and never reassigned. It is the single source of every piece
        /// of offline data this class returns.
        /// </summary>
        private OfflineInterface _offlineInterface;

        /// <summary>
        /// Stores the reference without checking it. A null argument is accepted here and only
        /// shows up later as a NullReferenceException. That happens only in getAllResultIDOs,
        /// getTimeLeafMembers and getWriteMemberArray, since no other method reads the field.
        /// </summary>
        public FMExcelServiceLocal(OfflineInterface offlineInterface)
        {
            _offlineInterface = offlineInterface;
        }
        /// <summary>
        /// Returns whatever result IDOs the offline data holds, unfiltered. localeIds is never
        /// read, so a call with [1, 2], an empty array or null yields the same array.
        /// getOfflineData() is called anew on each call rather than cached, so the result reflects
        /// what the interface returns at that moment.
        /// </summary>
        public ResultIDO[] getAllResultIDOs(int[] localeIds)
        {
            return _offlineInterface.getOfflineData().getResultIDOs();
        }

        /// <summary>
        /// Unlike getAllResultIDOs, this single-IDO lookup has no offline path and throws
        /// System.Exception on every call, whatever the request holds.
        /// </summary>
        public getResultIDOResponse getResultIDO(getResultIDORequest objGetResultIDORequest)
        {
            throw new Exception("Offline implementation of getResultIDO not supported.");
        }

        /// <summary>
        /// Forwards only vcubeId from the request to the offline data; any other request fields are
        /// ignored. The receiver expression is evaluated before the argument, so with a null
        /// request getOfflineData() is still called and the NullReferenceException comes from
        /// reading vcubeId.
        /// </summary>
        public int[] getTimeLeafMembers(getTimeLeafMembersRequest objGetTimeLeafMembersRequest)
        {
            return _offlineInterface.getOfflineData().getTimeLeafMembers(objGetTimeLeafMembersRequest.vcubeId);
        }

        /// <summary>
        /// Looks up write members by resultId and dimensionIdList, both passed on from the request
        /// unchecked. The returned int array is whatever the offline data gives back for that pair.
        /// </summary>
        public int[] getWriteMemberArray(getWriteMemberArrayRequest objGetWriteMemberArrayRequest)
        {
            return _offlineInterface.getOfflineData().getWriteMembers(objGetWriteMemberArrayRequest.resultId, objGetWriteMemberArrayRequest.dimensionIdList);
        }

        public getVCubeStatusByCodeResponse getVCubeStatusByCode(getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest)
        {
            throw new Exception("Offline implementation of getVCubeStatusByCode not supported.");
        }

        public getCellDetailsResponse getCellDetails(getCellDetailsRequest objGetCellDetailsRequest)
        {
            throw new Exception("Offline implementation of getCellDetails not supported.");
        }

        /// <summary>
        /// Midtier locks cannot be acquired offline. This method, acquireFormMidtierLock and both
        /// release methods all throw, so a caller that acquires before editing and releases
        /// afterwards fails at the acquire step.
        /// </summary>
        public acquireFormSetMidtierLockResponse acquireFormSetMidtierLock(acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest)
        {
            throw new Exception("Offline implementation of acquireFormSetMidtierLock not supported.");
        }

        public getFormTemplateResponse getFormTemplate(getFormTemplateRequest getFormTemplate)
        {
            throw new Exception("Offline implementation of getFormTemplate not supported.");
        }

        public getFormResponse getForm(getFormRequest getForm)
        {
            throw new Exception("Offline implementation of getForm not supported.");
        }

        public getFormIDOResponse getFormIDO(getFormIDORequest getFormIDO)
        {
            throw new Exception("Offline implementation of getFormIDO not supported.");
        }

        public updateFormTemplateResponse updateFormTemplate(updateFormTemplateRequest dto)
        {
            throw new Exception("Offline implementation of updateFormTemplate not supported.");
        }

        public createFormTemplateResponse createFormTemplate(createFormTemplateRequest dto)
        {
            throw new Exception("Offline implementation of createFormTemplate not supported.");
        }

        /// <summary>
        /// None of the allocation operations works offline. This one, allocateProportionally,
        /// allocateAcrossTimeBulk, allocateDownProportionally and reallocateTable each throw before
        /// looking at their argument.
        /// </summary>
        public WritebackResult[] allocateAndOffset(allocateAndOffsetRequest allocateAndOffset)
        {
            throw new Exception("Offline implementation of allocateAndOffset not supported.");
        }

        public acquireFormMidtierLockResponse acquireFormMidtierLock(acquireFormMidtierLockRequest id)
        {
            throw new Exception("Offline implementation of acquireFormMidtierLock not supported.");
        }

        public int[] getUserFormTemplateMemberIds(getUserFormTemplateMemberIdsRequest formSetId)
        {
            throw new Exception("Offline implementation of getUserFormTemplateMemberIds not supported.");
        }

        public isFormEditableResponse isFormEditable(isFormEditableRequest formId)
        {
            throw new Exception("Offline implementation of isFormEditable not supported.");
        }

        public releaseFormSetMidtierLockResponse releaseFormSetMidtierLock(releaseFormSetMidtierLockRequest releaseFormSetMidtierLock)
        {
            throw new Exception("Offline implementation of releaseFormSetMidtierLock not supported.");
        }

        /// <summary>
        /// Check-out and check-in both throw, so no form can change checkout state through this
        /// class.
        /// </summary>
        public checkOutFormResponse checkOutForm(checkOutFormRequest formId)
        {
            throw new Exception("Offline implementation of checkoutForm not supported.");
        }

        public WritebackResult[] allocateProportionally(allocateProportionallyRequest allocateProportionally)
        {
            throw new Exception("Offline implementation of allocateProportionally not supported.");
        }

        /// <summary>
        /// Throws even for an empty or null requests array, because the array is never examined.
        /// </summary>
        public string[] allocateAcrossTimeBulk(AllocateAcrossTimeRequest[] requests)
        {
            throw new Exception("Offline implementation of allocateAcrossTimeBulk not supported.");
        }

        public runActionResponse runAction(runActionRequest runAction)
        {
            throw new Exception("Offline implementation of runAction not supported.");
        }

        public checkInFormResponse checkInForm(checkInFormRequest formId)
        {
            throw new Exception("Offline implementation of checkinForm not supported.");
        }

        public getFormTemplateByIdResponse getFormTemplateById(getFormTemplateByIdRequest formTemplateId)
        {
            throw new Exception("Offline implementation of getFormTemplateById not supported.");
        }

        public CustomActionDTO[] getRegisteredActions(getRegisteredActionsRequest getRegisteredActions)
        {
            throw new Exception("Offline implementation of getRegisteredActions not supported.");
        }

        public releaseFormMidtierLockResponse releaseFormMidtierLock(releaseFormMidtierLockRequest releaseFormMidtierLock)
        {
            throw new Exception("Offline implementation of releaseFormMidtierLock not supported.");
        }

        public removeFormTemplateResponse removeFormTemplate(removeFormTemplateRequest formTemplateId)
        {
            throw new Exception("Offline implementation of removeFormTemplate not supported.");
        }

        /// <summary>
        /// Creating and updating cell comments throw. The crossings query below is the one comment
        /// operation that returns without error.
        /// </summary>
        public createCellCommentResponse createCellComment(createCellCommentRequest createCellComment)
        {
            throw new Exception("Offline implementation of createCellComment not supported.");
        }

        public updateCellCommentResponse updateCellComment(updateCellCommentRequest updateCellComment)
        {
            throw new Exception("Offline implementation of updateCellComment not supported.");
        }

        /// <summary>
        /// Unlike its neighbours, this returns a freshly constructed response instead of throwing.
        /// Callers asking for comment crossings get an object holding the response type's default
        /// field values rather than an error. Each call creates a new instance, so callers that
        /// change the response do not affect later calls.
        /// </summary>
        public getCellCommentCrossingsDPQResponse getCellCommentCrossingsDPQ(getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQ)
        {
            return new getCellCommentCrossingsDPQResponse();
        }

        public CellCommentsDTO[] getCellComments(getCellCommentsRequest getCellComments)
        {
            throw new Exception("Offline implementation of getCellComments not supported.");
        }

        /// <summary>
        /// This overload takes a bare comment id and returns int. It throws just as the
        /// request-based overload further down does, so neither form of removal works here.
        /// </summary>
        public int removeCellComment(int cellCommentID)
        {
            throw new Exception("Offline implementation of removeCellComment not supported.");
        }

        public CellCommentContributingCrossingsDTO[] getContributingCellCommentsDPQ(getContributingCellCommentsDPQRequest getContributingCellCommentsDPQ)
        {
            throw new Exception("Offline implementation of getContributingCellCommentsDPQ not supported.");
        }

        public getCellCommentFormSetResponse getCellCommentFormSet(getCellCommentFormSetRequest formSetId)
        {
            throw new Exception("Offline implementation of getCellCommentFormSet not supported.");
        }

        public removeCellCommentResponse removeCellComment(removeCellCommentRequest removeCellComment)
        {
            throw new Exception("Offline implementation of removeCellComment not supported.");
        }

        public removeCellCommentsResponse removeCellComments(removeCellCommentsRequest removeCellComment)
        {
            throw new Exception("Offline implementation of removeCellComments not supported.");
        }

        public getCellCommentsByCrossingDPQResponse getCellCommentsByCrossingDPQ(getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQ)
        {
            throw new Exception("Offline implementation of getCellCommentsByCrossingsDPQ not supported.");
        }

        /// <summary>
        /// Report create, remove, update and get all throw. This class never consults the offline
        /// data for reports.
        /// </summary>
        public createReportResponse createReport(createReportRequest reportDTO)
        {
            throw new Exception("Offline implementation of createReport not supported.");
        }

        public removeReportResponse removeReport(removeReportRequest reportDTO)
        {
            throw new Exception("Offline implementation of removeReport not supported.");
        }

        public updateReportResponse updateReport(updateReportRequest reportDTO)
        {
            throw new Exception("Offline implementation of updateReport not supported.");
        }

        public getReportResponse getReport(getReportRequest reportID)
        {
            throw new Exception("Offline implementation of getReport not supported.");
        }

        public getTargetHierarchyScopedMembersResponse getTargetHierarchyScopedMembers(getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembers)
        {
            // Returns null rather than throwing or returning an empty response. Callers must
            // null-check the result before reading it. This is the only method in the class that
            // yields null.
            return null;
        }

        public allocateDownProportionallyResponse allocateDownProportionally(allocateDownProportionallyRequest allocateDownProportionally)
        {
            throw new Exception("Offline implementation of allocateDownProportionally not supported.");
        }

        public reallocateTableResponse reallocateTable(reallocateTableRequest request)
        {
            throw new Exception("Offline implementation of reallocateTable not supported.");
        }

        public getSupplementalDetailsScopeResponse getSupplementalDetailsScope(getSupplementalDetailsScopeRequest formSetId)
        {
            throw new Exception("Offline implementation of getSupplementalDetailsScope not supported.");
        }

        /// <summary>
        /// A void setter that still throws, so callers cannot treat a missing return value as a
        /// silent no-op.
        /// </summary>
        public void setSupplementalDetailsScope(setSupplementalDetailsScopeRequest setSupplementalDetailsScope)
        {
            throw new Exception("Offline implementation of setSupplementalDetailsScope not supported.");
        }

        /// <summary>
        /// Forecasting prompt values, status and runs all throw, so a forecast cannot be started or
        /// polled through this class.
        /// </summary>
        public getForecastPromptValsXMLResponse getForecastPromptValsXML(getForecastPromptValsXMLRequest getForecastPromptValsXML)
        {
            throw new Exception("Offline implementation of getForecastPromptValsXML not supported.");
        }

        public getForecastingStatusResponse getForecastingStatus(getForecastingStatusRequest requestId)
        {
            throw new Exception("Offline implementation of getForecastingStatus not supported.");
        }

        public runForecastingResponse runForecasting(runForecastingRequest forecastRequest)
        {
            throw new Exception("Offline implementation of runFormForecasting not supported.");
        }

        public getStoredProcessListResponse getStoredProcessList(getStoredProcessListRequest localeId)
        {
            throw new Exception("Offline implementation of getStoredProcessList not supported.");
        }

        /// <summary>
        /// Custom analytics runs, status checks and prompt values likewise throw, regardless of the
        /// request contents.
        /// </summary>
        public runCustomAnalyticsResponse runCustomAnalytics(runCustomAnalyticsRequest analyticsModelRequest)
        {
            throw new Exception("Offline implementation of runCustomAnalytics not supported.");
        }

        public getCustomAnalyticsStatusResponse getCustomAnalyticsStatus(getCustomAnalyticsStatusRequest requestId)
        {
            throw new Exception("Offline implementation of getCustomAnalyticsStatus not supported.");
        }

        public getCustomAnalyticsPromptValsXMLResponse getCustomAnalyticsPromptValsXML(getCustomAnalyticsPromptValsXMLRequest analyticsModelRequest)
        {
            throw new Exception("Offline implementation of getCustomAnalyticsPromptValsXML not supported.");
        }

        public checkHPFLicenseResponse checkHPFLicense(checkHPFLicenseRequest checkHPFLicense)
        {
            throw new Exception("Offline implementation of checkHPFLicense not supported.");
        }

        public createIMAPResponse createIMAP(createIMAPRequest createIMAP)
        {
            throw new Exception("Offline implementation of createIMAP not supported.");
        }

        public getSupplementalCellDetailsResponse getSupplementalCellDetails(getSupplementalCellDetailsRequest getSupplementalCellDetails)
        {
            throw new Exception("Offline implementation of getSupplementalCellDetails not supported.");
        }

        public setTokenResponse setToken(setTokenRequest setToken)
        {
            throw new Exception("Offline implementation of setToken not supported.");
        }

        /// <summary>
        /// Accepts and ignores the token update, returning a new response with default field
        /// values, while setToken and getToken beside it throw. An offline session can therefore
        /// call updateToken without error but cannot set or read a token.
        /// </summary>
        public updateTokenResponse updateToken(updateTokenRequest updateToken)
        {
            return new updateTokenResponse();
        }

        public getTokenResponse getToken(getTokenRequest getToken)
        {
            throw new Exception("Offline implementation of getToken not supported.");
        }

        public isFormLockedResponse isFormLocked(isFormLockedRequest formId)
        {
            throw new Exception("Offline implementation of isFormLocked not supported.");
        }

        public isFormSetLockedResponse isFormSetLocked(isFormSetLockedRequest formSetId)
        {
            throw new Exception("Offline implementation of isFormSetLocked not supported.");
        }

        /// <summary>
        /// Supplemental schedule code and id lookups throw, as do the supplemental scope and cell
        /// detail methods, so no supplemental data is reachable here.
        /// </summary>
        public getSupplementalScheduleCodeResponse getSupplementalScheduleCode(getSupplementalScheduleCodeRequest getSupplementalScheduleCode)
        {
            throw new Exception("Offline implementation of getSupplementalScheduleCode not supported.");
        }

        public getSupplementalScheduleIdResponse getSupplementalScheduleId(getSupplementalScheduleIdRequest getSupplementalScheduleId)
        {
            throw new Exception("Offline implementation of getSupplementalScheduleId not supported.");
        }

        public getSupplementalScopeForDetailResponse getSupplementalScopeForDetail(getSupplementalScopeForDetailRequest detailCode)
        {
            throw new Exception("Offline implementation of getSupplementalScopeForDetail not supported.");
        }

        public getEmailHostResponse getEmailHost(getEmailHostRequest getEmailHost)
        {
            throw new Exception("Offline implementation of getEmailHost not supported.");
        }

        public contentExistsResponse contentExists(contentExistsRequest contentExists)
        {
            throw new Exception("Offline implementation of contentExists not supported.");
        }

        /// <summary>
        /// Throws for any request; nothing is deleted, and contentExists above gives no way to
        /// check first.
        /// </summary>
        public void deleteContent(deleteContentRequest deleteContent)
        {
            throw new Exception("Offline implementation of delete not supported.");
        }

        public performFormSetDataValidationResponse performFormSetDataValidation(performFormSetDataValidationRequest performFormSetDataValidation)
        {
            // From here to the end of the class, methods throw System.NotSupportedException
            // instead of plain System.Exception. A handler for NotSupportedException catches these
            // but not the earlier ones. catch (Exception) catches both, because
            // NotSupportedException derives from Exception.
            throw new System.NotSupportedException("Offline implementation not supported");
        }

        public performFormDataValidationResponse performFormDataValidation(performFormDataValidationRequest performFormDataValidation)
        {
            throw new System.NotSupportedException("Offline implementation not supported");
        }

        /// <summary>
        /// Writeback with reconcile has no offline path. With executeWriteback also throwing, no
        /// entered values are written back through this class.
        /// </summary>
        public ExtendedWritebackResult[] writebackAndReconcile(writebackAndReconcileRequest writebackAndReconcile)
        {
            throw new System.NotSupportedException("Offline implementation writeback/reconcile not supported.");
        }

        /// <summary>
        /// The cell rule setters and editors, including setCellProtectionRules, addCellRules,
        /// updateCellRules and deleteCellRules, all throw, so rules cannot be changed offline.
        /// </summary>
        public void updateFormSetCellRules(updateFormSetCellRulesRequest updateFormSetCellRulesRequest)
        {
            throw new System.NotSupportedException("Offline implementation updateFormSetCellRules not supported.");
        }

        public WritebackResult[] executeWriteback(executeWritebackRequest executeWritebackRequest)
        {
            throw new System.NotSupportedException("Offline implementation of executeWriteback not supported.");
        }

        public void setCellProtectionRules(setCellProtectionRulesRequest setCellProtectionRulesRequest)
        {
            throw new System.NotSupportedException("Offline implementation of setCellProtectionRules not supported.");
        }

        public addCellRulesResponse addCellRules(addCellRulesRequest addCellRulesRequest)
        {
            throw new System.NotSupportedException("Offline implementation of addCellRules not supported.");
        }

        public void updateCellRules(updateCellRulesRequest updateCellRules)
        {
            throw new System.NotSupportedException("Offline implementation of updateCellRules not supported.");
        }

        public void deleteCellRules(deleteCellRulesRequest objDeleteCellRules)
        {
            throw new System.NotSupportedException("Offline implementation of deleteCellRules not supported.");
        }

        /// <summary>
        /// Default read members are not available here, even though write members are served by
        /// getWriteMemberArray from the offline data.
        /// </summary>
        public DimensionMemberIdResponse[] getDefaultReadMembers(getDefaultReadMembersRequest vcubeId)
        {
            throw new System.NotSupportedException("Offline implementation of getDefaultReadMembers not supported.");
        }

        /// <summary>
        /// Throws for any input, including an empty requests array, since the array is never
        /// examined.
        /// </summary>
        public getChangedMetadataChecksumsResponse getChangedMetadataChecksums(ChangedMetadataRequest[] requests)
        {
            throw new System.NotSupportedException("Offline implementation of getChangedMetadataChecksums not supported.");
        }
    }
}
