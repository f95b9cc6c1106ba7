/*
 * Gives the model one FMExcelServiceInterface implementation whose methods each hand their
 * argument to the object returned by getSOAPService() and return that call's result as is. No
 * method adds state, validation, caching or exception handling, so any fault raised by the remote
 * call reaches the caller unchanged. Every method is virtual, which lets a subclass replace one
 * operation and still reach the remote call through base. FMExcelServiceCache does this for
 * getAllResultIDOs: it tries its metadata cache first and calls base.getAllResultIDOs to
 * cross-check a cache hit or to recover when the cache path throws. The class keeps nothing
 * between calls, so it imposes no call order; pairing locks, check-outs and their releases is left
 * to callers.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Transparently wraps the FMExcelService proxy, forwarding every FMExcelServiceInterface
	/// call to it. Subclasses such as FMExcelServiceCache override individual calls.
	/// </summary>
	public class FMExcelServiceOverride : SOAPServiceOverride<FMExcelService.FMExcelService>, FMExcelServiceInterface
	{
		#region Constructor

		/// <summary>
		/// Initialize a proxy for the service, using the underlying service.
		/// </summary>
		/// <param name="fmes">Service to proxy for.</param>
		public FMExcelServiceOverride(FMExcelService.FMExcelService fmes) : base(fmes)
		{
		}

		#endregion

		#region Proxy routines

		/// <summary>
		/// Like each method below, the request reference is passed on without checks and the
		/// service's response object is returned itself, so a null request or a null response is
		/// handled, or not, by the service.
		/// </summary>
		public virtual getEmailHostResponse getEmailHost(getEmailHostRequest getEmailHost)
		{
			return getSOAPService().getEmailHost(getEmailHost);
		}

		/// <summary>
		/// FMExcelServiceCache calls this through base in two places: to compare a cache hit
		/// against the server when Global.bTableCubeQuery is set, and again as its fallback after
		/// any exception on the cache path, so a change here alters both.
		/// </summary>
		public virtual ResultIDO[] getAllResultIDOs(int[] localeIds)
		{
			// The localeIds array goes out as given; what an empty or null array yields depends on
			// the service alone.
			return getSOAPService().getAllResultIDOs(localeIds);
		}

		public virtual getResultIDOResponse getResultIDO(getResultIDORequest getResultIDORequest)
		{
			return getSOAPService().getResultIDO(getResultIDORequest);
		}

		public virtual int[] getTimeLeafMembers(getTimeLeafMembersRequest objRequest)
		{
			return getSOAPService().getTimeLeafMembers(objRequest);
		}

		public virtual int[] getWriteMemberArray(getWriteMemberArrayRequest objGetWriteMemberArrayRequest)
		{
			return getSOAPService().getWriteMemberArray(objGetWriteMemberArrayRequest);
		}

		public virtual getVCubeStatusByCodeResponse getVCubeStatusByCode(getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest)
		{
			return getSOAPService().getVCubeStatusByCode(getVCubeStatusByCodeRequest);
		}

		public virtual getCellDetailsResponse getCellDetails(getCellDetailsRequest getCellDetailsRequest)
		{
			return getSOAPService().getCellDetails(getCellDetailsRequest);
		}

		/// <summary>
		/// This class records no held locks; a caller that acquires a form-set lock must itself
		/// call releaseFormSetMidtierLock, also when the work in between throws.
		/// </summary>
		public virtual acquireFormSetMidtierLockResponse acquireFormSetMidtierLock(acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest)
		{
			return getSOAPService().acquireFormSetMidtierLock(acquireFormSetMidtierLockRequest);
		}

		public virtual getFormTemplateResponse getFormTemplate(getFormTemplateRequest getFormTemplate)
		{
			return getSOAPService().getFormTemplate(getFormTemplate);
		}

		public virtual getFormResponse getForm(getFormRequest getForm)
		{
			return getSOAPService().getForm(getForm);
		}

		public virtual getFormIDOResponse getFormIDO(getFormIDORequest getFormIDORequest)
		{
			return getSOAPService().getFormIDO(getFormIDORequest);
		}

		/// <summary>
		/// The workbook bytes in the request's data field are sent as base64Binary by the XML
		/// serializer; the response carries the formTemplateId the service reports the template is
		/// kept under.
		/// </summary>
		public virtual updateFormTemplateResponse updateFormTemplate(updateFormTemplateRequest updateFormTemplate)
		{
			return getSOAPService().updateFormTemplate(updateFormTemplate);
		}

		public virtual createFormTemplateResponse createFormTemplate(createFormTemplateRequest createFormTemplate)
		{
			return getSOAPService().createFormTemplate(createFormTemplate);
		}

		/// <summary>
		/// Returns the service's WritebackResult array directly rather than a response wrapper,
		/// with no merging or filtering of the results.
		/// </summary>
		public virtual WritebackResult[] allocateAndOffset(allocateAndOffsetRequest allocateAndOffset)
		{
			return getSOAPService().allocateAndOffset(allocateAndOffset);
		}

		/// <summary>
		/// As with the form-set lock, the lock taken here is not tracked, so only the caller's own
		/// call to releaseFormMidtierLock frees it.
		/// </summary>
		public virtual acquireFormMidtierLockResponse acquireFormMidtierLock(acquireFormMidtierLockRequest id)
		{
			return getSOAPService().acquireFormMidtierLock(id);
		}

		public virtual int[] getUserFormTemplateMemberIds(getUserFormTemplateMemberIdsRequest formSetId)
		{
			return getSOAPService().getUserFormTemplateMemberIds(formSetId);
		}

		public virtual isFormEditableResponse isFormEditable(isFormEditableRequest formId)
		{
			return getSOAPService().isFormEditable(formId);
		}

		public virtual releaseFormSetMidtierLockResponse releaseFormSetMidtierLock(releaseFormSetMidtierLockRequest releaseFormSetMidtierLock)
		{
			return getSOAPService().releaseFormSetMidtierLock(releaseFormSetMidtierLock);
		}

		/// <summary>
		/// Check-out state is not kept here; matching each checkOutForm with a checkInForm is the
		/// caller's job.
		/// </summary>
		public virtual checkOutFormResponse checkOutForm(checkOutFormRequest formId)
		{
			return getSOAPService().checkOutForm(formId);
		}

		public virtual WritebackResult[] allocateProportionally(allocateProportionallyRequest allocateProportionally)
		{
			return getSOAPService().allocateProportionally(allocateProportionally);
		}

		/// <summary>
		/// All requests travel in one remote call and the string array comes back unchanged; no
		/// pairing of results to requests is done here, so callers must rely on the service's
		/// ordering.
		/// </summary>
		public virtual string[] allocateAcrossTimeBulk(AllocateAcrossTimeRequest[] requests)
		{
			return getSOAPService().allocateAcrossTimeBulk(requests);
		}

		public virtual runActionResponse runAction(runActionRequest runActionRequest)
		{
			return getSOAPService().runAction(runActionRequest);
		}

		public virtual checkInFormResponse checkInForm(checkInFormRequest formId)
		{
			return getSOAPService().checkInForm(formId);
		}

		public virtual getFormTemplateByIdResponse getFormTemplateById(getFormTemplateByIdRequest formTemplateId)
		{
			return getSOAPService().getFormTemplateById(formTemplateId);
		}

		public virtual CustomActionDTO[] getRegisteredActions(getRegisteredActionsRequest getRegisteredActions)
		{
			return getSOAPService().getRegisteredActions(getRegisteredActions);
		}

		/// <summary>
		/// An exception from this call also propagates unchanged, so a caller releasing in cleanup
		/// code must handle it to avoid masking the original failure.
		/// </summary>
		public virtual releaseFormMidtierLockResponse releaseFormMidtierLock(releaseFormMidtierLockRequest releaseFormMidtierLock)
		{
			return getSOAPService().releaseFormMidtierLock(releaseFormMidtierLock);
		}

		public virtual removeFormTemplateResponse removeFormTemplate(removeFormTemplateRequest formTemplateId)
		{
			return getSOAPService().removeFormTemplate(formTemplateId);
		}

		public virtual createCellCommentResponse createCellComment(createCellCommentRequest createCellComment)
		{
			return getSOAPService().createCellComment(createCellComment);
		}

		public virtual removeCellCommentResponse removeCellComment(removeCellCommentRequest cellCommentID)
		{
			return getSOAPService().removeCellComment(cellCommentID);
		}

		public virtual updateCellCommentResponse updateCellComment(updateCellCommentRequest updateCellComment)
		{
			return getSOAPService().updateCellComment(updateCellComment);
		}

		public virtual getCellCommentCrossingsDPQResponse getCellCommentCrossingsDPQ(getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQ)
		{
			return getSOAPService().getCellCommentCrossingsDPQ(getCellCommentCrossingsDPQ);
		}

		public virtual CellCommentsDTO[] getCellComments(getCellCommentsRequest getCellComments)
		{
			return getSOAPService().getCellComments(getCellComments);
		}

		public virtual CellCommentContributingCrossingsDTO[] getContributingCellCommentsDPQ(getContributingCellCommentsDPQRequest getContributingCellCommentsDPQ)
		{
			return getSOAPService().getContributingCellCommentsDPQ(getContributingCellCommentsDPQ);
		}

		public virtual getCellCommentsByCrossingDPQResponse getCellCommentsByCrossingDPQ(getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQ)
		{
			return getSOAPService().getCellCommentsByCrossingDPQ(getCellCommentsByCrossingDPQ);
		}

		public virtual allocateDownProportionallyResponse allocateDownProportionally(allocateDownProportionallyRequest allocateDownProportionally)
		{
			return getSOAPService().allocateDownProportionally(allocateDownProportionally);
		}

		public virtual getCellCommentFormSetResponse getCellCommentFormSet(getCellCommentFormSetRequest getCellCommentFormSet)
		{
			return getSOAPService().getCellCommentFormSet(getCellCommentFormSet);
		}

		public virtual removeCellCommentsResponse removeCellComments(removeCellCommentsRequest removeCellComments)
		{
			return getSOAPService().removeCellComments(removeCellComments);
		}

		public virtual createReportResponse createReport(createReportRequest reportDTO)
		{
			return getSOAPService().createReport(reportDTO);
		}

		public virtual removeReportResponse removeReport(removeReportRequest reportDTO)
		{
			return getSOAPService().removeReport(reportDTO);
		}

		public virtual updateReportResponse updateReport(updateReportRequest reportDTO)
		{
			return getSOAPService().updateReport(reportDTO);
		}

		public virtual getReportResponse getReport(getReportRequest reportID)
		{
			return getSOAPService().getReport(reportID);
		}

		public virtual getTargetHierarchyScopedMembersResponse getTargetHierarchyScopedMembers(getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembers)
		{
			return getSOAPService().getTargetHierarchyScopedMembers(getTargetHierarchyScopedMembers);
		}

		public virtual reallocateTableResponse reallocateTable(reallocateTableRequest request)
		{
			return getSOAPService().reallocateTable(request);
		}

		public virtual getSupplementalDetailsScopeResponse getSupplementalDetailsScope(getSupplementalDetailsScopeRequest formSetId)
		{
			return getSOAPService().getSupplementalDetailsScope(formSetId);
		}

		/// <summary>
		/// Returns nothing, so success shows only as the absence of an exception; deleteContent,
		/// updateFormSetCellRules, setCellProtectionRules, updateCellRules and deleteCellRules work
		/// the same way.
		/// </summary>
		public virtual void setSupplementalDetailsScope(setSupplementalDetailsScopeRequest setSupplementalDetailsScope)
		{
			getSOAPService().setSupplementalDetailsScope(setSupplementalDetailsScope);
		}

		public virtual getSupplementalCellDetailsResponse getSupplementalCellDetails(getSupplementalCellDetailsRequest getSupplementalCellDetails)
		{
			return getSOAPService().getSupplementalCellDetails(getSupplementalCellDetails);
		}

		public virtual getSupplementalScheduleCodeResponse getSupplementalScheduleCode(getSupplementalScheduleCodeRequest getSupplementalScheduleCode)
		{
			return getSOAPService().getSupplementalScheduleCode(getSupplementalScheduleCode);
		}

		public virtual getSupplementalScheduleIdResponse getSupplementalScheduleId(getSupplementalScheduleIdRequest getSupplementalScheduleId)
		{
			return getSOAPService().getSupplementalScheduleId(getSupplementalScheduleId);
		}

		public virtual getSupplementalScopeForDetailResponse getSupplementalScopeForDetail(getSupplementalScopeForDetailRequest detailCode)
		{
			return getSOAPService().getSupplementalScopeForDetail(detailCode);
		}

		public virtual getForecastPromptValsXMLResponse getForecastPromptValsXML(getForecastPromptValsXMLRequest getForecastPromptValsXML)
		{
			return getSOAPService().getForecastPromptValsXML(getForecastPromptValsXML);
		}

		/// <summary>
		/// Each status query is a separate forwarded call with no caching, so a caller polling for
		/// a forecast's progress gets the service's current answer every time.
		/// </summary>
		public virtual getForecastingStatusResponse getForecastingStatus(getForecastingStatusRequest requestId)
		{
			return getSOAPService().getForecastingStatus(requestId);
		}

		public virtual runForecastingResponse runForecasting(runForecastingRequest forecastRequest)
		{
			return getSOAPService().runForecasting(forecastRequest);
		}

		public virtual checkHPFLicenseResponse checkHPFLicense(checkHPFLicenseRequest checkHPFLicense)
		{
			return getSOAPService().checkHPFLicense(checkHPFLicense);
		}

		public virtual getStoredProcessListResponse getStoredProcessList(getStoredProcessListRequest getStoredProcessList)
		{
			return getSOAPService().getStoredProcessList(getStoredProcessList);
		}

		public virtual runCustomAnalyticsResponse runCustomAnalytics(runCustomAnalyticsRequest analyticsModelRequest)
		{
			return getSOAPService().runCustomAnalytics(analyticsModelRequest);
		}

		/// <summary>
		/// Like getForecastingStatus, nothing is remembered between calls; repeated polls each
		/// reach the service.
		/// </summary>
		public virtual getCustomAnalyticsStatusResponse getCustomAnalyticsStatus(getCustomAnalyticsStatusRequest requestId)
		{
			return getSOAPService().getCustomAnalyticsStatus(requestId);
		}

		public virtual getCustomAnalyticsPromptValsXMLResponse getCustomAnalyticsPromptValsXML(getCustomAnalyticsPromptValsXMLRequest analyticsModelRequest)
		{
			return getSOAPService().getCustomAnalyticsPromptValsXML(analyticsModelRequest);
		}

		/// <summary>
		/// The request's dimensionTypeCodes array is serialized as repeated sibling
		/// dimensionTypeCodes elements in array order, so the order callers build it in is the
		/// order the service receives; the response returns the content-store path as a plain
		/// string.
		/// </summary>
		public virtual createIMAPResponse createIMAP(createIMAPRequest createIMAP)
		{
			return getSOAPService().createIMAP(createIMAP);
		}

		/// <summary>
		/// The token calls setToken, updateToken and getToken share no local state, so a value set
		/// through one is visible to the others only as far as the service keeps it.
		/// </summary>
		public virtual setTokenResponse setToken(setTokenRequest setToken)
		{
			return getSOAPService().setToken(setToken);
		}

		public virtual updateTokenResponse updateToken(updateTokenRequest updateToken)
		{
			return getSOAPService().updateToken(updateToken);
		}

		public virtual getTokenResponse getToken(getTokenRequest getToken)
		{
			return getSOAPService().getToken(getToken);
		}

		public virtual isFormLockedResponse isFormLocked(isFormLockedRequest formId)
		{
			return getSOAPService().isFormLocked(formId);
		}

		public virtual isFormSetLockedResponse isFormSetLocked(isFormSetLockedRequest formSetId)
		{
			return getSOAPService().isFormSetLocked(formSetId);
		}

		/// <summary>
		/// Content existence is not cached, so a deleteContent between two calls is reflected at
		/// once in the second answer.
		/// </summary>
		public virtual contentExistsResponse contentExists(contentExistsRequest contentExists)
		{
			return getSOAPService().contentExists(contentExists);
		}

		public virtual void deleteContent(deleteContentRequest deleteContent)
		{
			getSOAPService().deleteContent(deleteContent);
		}

		public virtual performFormSetDataValidationResponse performFormSetDataValidation(performFormSetDataValidationRequest performFormSetDataValidation)
		{
			return getSOAPService().performFormSetDataValidation(performFormSetDataValidation);
		}

		public virtual performFormDataValidationResponse performFormDataValidation(performFormDataValidationRequest performFormDataValidation)
		{
			return getSOAPService().performFormDataValidation(performFormDataValidation);
		}

		/// <summary>
		/// Returns ExtendedWritebackResult rather than WritebackResult, unlike executeWriteback and
		/// the allocation calls; the array is passed back untouched.
		/// </summary>
		public virtual ExtendedWritebackResult[] writebackAndReconcile(writebackAndReconcileRequest writebackAndReconcile)
		{
			return getSOAPService().writebackAndReconcile(writebackAndReconcile);
		}

		public virtual void updateFormSetCellRules(updateFormSetCellRulesRequest updateFormSetCellRulesRequest)
		{
			getSOAPService().updateFormSetCellRules(updateFormSetCellRulesRequest);
		}

		public virtual WritebackResult[] executeWriteback(executeWritebackRequest executeWritebackRequest)
		{
			return getSOAPService().executeWriteback(executeWritebackRequest);
		}

		public virtual void setCellProtectionRules(setCellProtectionRulesRequest setCellProtectionRulesRequest)
		{
			getSOAPService().setCellProtectionRules(setCellProtectionRulesRequest);
		}

		public virtual addCellRulesResponse addCellRules(addCellRulesRequest addCellRulesRequest)
		{
			return getSOAPService().addCellRules(addCellRulesRequest);
		}

		public virtual void updateCellRules(updateCellRulesRequest updateCellRulesRequest)
		{
			getSOAPService().updateCellRules(updateCellRulesRequest);
		}

		public virtual void deleteCellRules(deleteCellRulesRequest deleteCellRulesRequest)
		{
			getSOAPService().deleteCellRules(deleteCellRulesRequest);
		}

		/// <summary>
		/// Returns the service's DimensionMemberIdResponse array unchanged, with no defaulting
		/// applied here when it is empty or null.
		/// </summary>
		public virtual DimensionMemberIdResponse[] getDefaultReadMembers(getDefaultReadMembersRequest getDefaultReadMembersRequest)
		{
			return getSOAPService().getDefaultReadMembers(getDefaultReadMembersRequest);
		}

		/// <summary>
		/// Takes a bare ChangedMetadataRequest array rather than a request wrapper and forwards it
		/// as given; since this class caches nothing, subclasses that keep metadata locally are the
		/// place to use these checksums.
		/// </summary>
		public virtual getChangedMetadataChecksumsResponse getChangedMetadataChecksums(ChangedMetadataRequest[] requests)
		{
			return getSOAPService().getChangedMetadataChecksums(requests);
		}

		#endregion
	}
}
