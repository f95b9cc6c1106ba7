/*
 * Declares the client's calls to the FM Excel service for forms, form templates, midtier locks,
 * allocation, cell comments, reports, supplemental details, forecasting, custom analytics, tokens,
 * validation, writeback and cell rules. Most methods take one request wrapper and return a
 * matching response wrapper, as in a SOAP message pair. Some return arrays or nothing instead. The
 * namespace also holds completed-event handler delegates whose argument types match several of
 * these operations, such as acquireFormMidtierLock and addCellRules.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Abstracts away the functions the UI calls to perform OLAP and Table related operations
    /// </summary>
    public interface FMExcelServiceInterface {
        getEmailHostResponse getEmailHost( getEmailHostRequest getEmailHost );

        /// <summary>
        /// Unlike its neighbours, takes the locale ids directly instead of a request wrapper and
        /// returns the ResultIDOs as an array.
        /// </summary>
        ResultIDO[ ] getAllResultIDOs( Int32[ ] localeIds );

        getResultIDOResponse getResultIDO( getResultIDORequest getResultIDORequest );

        /// <summary>
        /// Both member lookups return bare Int32 id arrays rather than response objects.
        /// </summary>
        Int32[ ] getTimeLeafMembers( getTimeLeafMembersRequest objRequest );

        Int32[ ] getWriteMemberArray( getWriteMemberArrayRequest objGetWriteMemberArrayRequest );

        getVCubeStatusByCodeResponse getVCubeStatusByCode( getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest );

        getCellDetailsResponse getCellDetails( getCellDetailsRequest getCellDetailsRequest );

        /// <summary>
        /// Form set and single form midtier locks each come as an acquire call and a release call,
        /// and isFormLocked and isFormSetLocked further down ask about the same two scopes.
        /// </summary>
        acquireFormSetMidtierLockResponse acquireFormSetMidtierLock( acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest );

        getFormTemplateResponse getFormTemplate( getFormTemplateRequest getFormTemplate );

        getFormResponse getForm( getFormRequest getForm );

        getFormIDOResponse getFormIDO( getFormIDORequest getFormIDORequest );

        updateFormTemplateResponse updateFormTemplate( updateFormTemplateRequest updateFormTemplate );

        createFormTemplateResponse createFormTemplate( createFormTemplateRequest createFormTemplate );

        /// <summary>
        /// allocateAndOffset and allocateProportionally return WritebackResult arrays directly,
        /// while allocateDownProportionally returns a response wrapper.
        /// </summary>
        WritebackResult[ ] allocateAndOffset( allocateAndOffsetRequest allocateAndOffset );

        acquireFormMidtierLockResponse acquireFormMidtierLock( acquireFormMidtierLockRequest id );

        Int32[ ] getUserFormTemplateMemberIds( getUserFormTemplateMemberIdsRequest formSetId );

        isFormEditableResponse isFormEditable( isFormEditableRequest formId );

        releaseFormSetMidtierLockResponse releaseFormSetMidtierLock( releaseFormSetMidtierLockRequest releaseFormSetMidtierLock );

        /// <summary>
        /// checkOutForm and checkInForm each take a request named formId and form the two ends of a
        /// form check-out.
        /// </summary>
        checkOutFormResponse checkOutForm( checkOutFormRequest formId );

        WritebackResult[ ] allocateProportionally( allocateProportionallyRequest allocateProportionally );

        /// <summary>
        /// Batches several AllocateAcrossTimeRequest items in one call and returns strings rather
        /// than WritebackResult objects.
        /// </summary>
        String[ ] allocateAcrossTimeBulk( AllocateAcrossTimeRequest[ ] requests );

        /// <summary>
        /// runAction pairs with getRegisteredActions, which returns CustomActionDTO entries.
        /// </summary>
        runActionResponse runAction( runActionRequest runActionRequest );

        checkInFormResponse checkInForm( checkInFormRequest formId );

        getFormTemplateByIdResponse getFormTemplateById( getFormTemplateByIdRequest formTemplateId );

        CustomActionDTO[ ] getRegisteredActions( getRegisteredActionsRequest getRegisteredActions );

        releaseFormMidtierLockResponse releaseFormMidtierLock( releaseFormMidtierLockRequest releaseFormMidtierLock );

        removeFormTemplateResponse removeFormTemplate( removeFormTemplateRequest formTemplateId );

        /// <summary>
        /// Cell comment calls cover creation, update, single and bulk removal, and lookups; the
        /// DPQ-suffixed variants deal in crossings.
        /// </summary>
        createCellCommentResponse createCellComment( createCellCommentRequest createCellComment );

        removeCellCommentResponse removeCellComment( removeCellCommentRequest cellCommentID );

        updateCellCommentResponse updateCellComment( updateCellCommentRequest updateCellComment );

        getCellCommentCrossingsDPQResponse getCellCommentCrossingsDPQ( getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQ );

        CellCommentsDTO[ ] getCellComments( getCellCommentsRequest getCellComments );

        CellCommentContributingCrossingsDTO[ ] getContributingCellCommentsDPQ( getContributingCellCommentsDPQRequest getContributingCellCommentsDPQ );

        getCellCommentsByCrossingDPQResponse getCellCommentsByCrossingDPQ( getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQ );

        allocateDownProportionallyResponse allocateDownProportionally( allocateDownProportionallyRequest allocateDownProportionally );

        getCellCommentFormSetResponse getCellCommentFormSet( getCellCommentFormSetRequest getCellCommentFormSet );

        removeCellCommentsResponse removeCellComments( removeCellCommentsRequest removeCellComments );

        /// <summary>
        /// Report create, remove, update and get each wrap their argument in a request type; the
        /// parameter names show a report DTO or id inside.
        /// </summary>
        createReportResponse createReport( createReportRequest reportDTO );

        removeReportResponse removeReport( removeReportRequest reportDTO );

        updateReportResponse updateReport( updateReportRequest reportDTO );

        getReportResponse getReport( getReportRequest reportID );

        getTargetHierarchyScopedMembersResponse getTargetHierarchyScopedMembers( getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembers );

        reallocateTableResponse reallocateTable( reallocateTableRequest request );

        /// <summary>
        /// Supplemental details scope is read by form set id and written by a void setter. The
        /// remaining supplemental calls look up cell details, the schedule code and id, and the
        /// scope for a detail code.
        /// </summary>
        getSupplementalDetailsScopeResponse getSupplementalDetailsScope( getSupplementalDetailsScopeRequest formSetId );

        void setSupplementalDetailsScope( setSupplementalDetailsScopeRequest setSupplementalDetailsScope );

        getSupplementalCellDetailsResponse getSupplementalCellDetails( getSupplementalCellDetailsRequest getSupplementalCellDetails );

        getSupplementalScheduleCodeResponse getSupplementalScheduleCode( getSupplementalScheduleCodeRequest getSupplementalScheduleCode );

        getSupplementalScheduleIdResponse getSupplementalScheduleId( getSupplementalScheduleIdRequest getSupplementalScheduleId );

        getSupplementalScopeForDetailResponse getSupplementalScopeForDetail( getSupplementalScopeForDetailRequest detailCode );

        /// <summary>
        /// Forecasting and custom analytics each offer a prompt-values XML fetch, a run call, and a
        /// status call taking a request named requestId, so progress is asked for separately from
        /// starting the run.
        /// </summary>
        getForecastPromptValsXMLResponse getForecastPromptValsXML( getForecastPromptValsXMLRequest getForecastPromptValsXML );

        getForecastingStatusResponse getForecastingStatus( getForecastingStatusRequest requestId );

        runForecastingResponse runForecasting( runForecastingRequest forecastRequest );

        checkHPFLicenseResponse checkHPFLicense( checkHPFLicenseRequest checkHPFLicense );

        getStoredProcessListResponse getStoredProcessList( getStoredProcessListRequest getStoredProcessList );

        runCustomAnalyticsResponse runCustomAnalytics( runCustomAnalyticsRequest analyticsModelRequest );

        getCustomAnalyticsStatusResponse getCustomAnalyticsStatus( getCustomAnalyticsStatusRequest requestId );

        getCustomAnalyticsPromptValsXMLResponse getCustomAnalyticsPromptValsXML( getCustomAnalyticsPromptValsXMLRequest analyticsModelRequest );

        createIMAPResponse createIMAP( createIMAPRequest createIMAP );

        /// <summary>
        /// Tokens are stored with setToken, changed with updateToken and read with getToken, each
        /// through its own request and response pair.
        /// </summary>
        setTokenResponse setToken( setTokenRequest setToken );

        updateTokenResponse updateToken( updateTokenRequest updateToken );

        getTokenResponse getToken( getTokenRequest getToken );

        isFormLockedResponse isFormLocked( isFormLockedRequest formId );

        isFormSetLockedResponse isFormSetLocked( isFormSetLockedRequest formSetId );

        /// <summary>
        /// contentExists asks about content that deleteContent removes; the delete returns nothing.
        /// </summary>
        contentExistsResponse contentExists( contentExistsRequest contentExists );

        void deleteContent( deleteContentRequest deleteContent );

        /// <summary>
        /// Data validation runs at form set level or single form level, each with its own response
        /// type.
        /// </summary>
        performFormSetDataValidationResponse performFormSetDataValidation( performFormSetDataValidationRequest performFormSetDataValidation );

        performFormDataValidationResponse performFormDataValidation( performFormDataValidationRequest performFormDataValidation );

        /// <summary>
        /// writebackAndReconcile returns ExtendedWritebackResult entries; executeWriteback returns
        /// plain WritebackResult entries.
        /// </summary>
        ExtendedWritebackResult[ ] writebackAndReconcile( writebackAndReconcileRequest writebackAndReconcile );

        /// <summary>
        /// Among the cell rule calls only addCellRules returns a response; the form set update,
        /// protection rule setting, update and delete are void.
        /// </summary>
        void updateFormSetCellRules( updateFormSetCellRulesRequest updateFormSetCellRulesRequest );

        WritebackResult[ ] executeWriteback( executeWritebackRequest executeWritebackRequest );

        void setCellProtectionRules( setCellProtectionRulesRequest setCellProtectionRulesRequest );

        addCellRulesResponse addCellRules( addCellRulesRequest addCellRulesRequest );

        void updateCellRules( updateCellRulesRequest updateCellRulesRequest );

        void deleteCellRules( deleteCellRulesRequest deleteCellRulesRequest );

        DimensionMemberIdResponse[ ] getDefaultReadMembers( getDefaultReadMembersRequest getDefaultReadMembersRequest );

        /// <summary>
        /// Takes a batch of ChangedMetadataRequest items and answers with one response of changed
        /// metadata checksums.
        /// </summary>
        getChangedMetadataChecksumsResponse getChangedMetadataChecksums( ChangedMetadataRequest[] requests );
    }
}
