namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FMExcelSoap11", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberIdRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FormulaDetails))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DimensionMemberIdRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberInfoResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberInfoRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RateResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WritebackOrderRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VCubeResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VCubeDetailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyMemberRelationsResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberRelationsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyMemberPropertyResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyMemberPropertyRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DimTypeMemberSelectors))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyMemberPropertyValueResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyMemberPropertyValueRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExcelQueryOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberDetailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompressedRateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellMetadataResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SliceDescriptor))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataValidationErrorResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseEntityID))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseFinanceDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractWritebackDTO))]
    public class FMExcelService : GARRETRA.FM.Common.SOAPService, FMExcelServiceInterface {
        
        private System.Threading.SendOrPostCallback getRegisteredActionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback allocateDownProportionallyOperationCompleted;
        
        private System.Threading.SendOrPostCallback runForecastingOperationCompleted;
        
        private System.Threading.SendOrPostCallback getForecastingStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeWritebackOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeCellCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback getReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback performFormSetDataValidationOperationCompleted;
        
        private System.Threading.SendOrPostCallback allocateAndOffsetOperationCompleted;
        
        private System.Threading.SendOrPostCallback createFormTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFormTemplateByIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback contentExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback performFormDataValidationOperationCompleted;
        
        private System.Threading.SendOrPostCallback getContributingCellCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback runActionOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSupplementalScheduleCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUserFormTemplateMemberIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTimeLeafMembersOperationCompleted;
        
        private System.Threading.SendOrPostCallback getAllResultIDOsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSupplementalScopeForDetailOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentFormSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback releaseFormMidtierLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTargetHierarchyScopedMembersOperationCompleted;
        
        private System.Threading.SendOrPostCallback getResultIDOOperationCompleted;
        
        private System.Threading.SendOrPostCallback cellCommentManagerDebugEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateCellCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback releaseFormSetMidtierLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateCellRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback allocateAcrossTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCustomAnalyticsStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback addCellRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback writebackAndReconcileOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentsByCrossingDPQOperationCompleted;
        
        private System.Threading.SendOrPostCallback acquireFormSetMidtierLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback isFormEditableOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDefaultReadMembersOperationCompleted;
        
        private System.Threading.SendOrPostCallback acquireFormMidtierLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkInFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateFormTemplateNoDAVOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkHPFLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSupplementalDetailsScopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getContributingCellCommentsDPQOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkOutFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateFormTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentsByCrossingOperationCompleted;
        
        private System.Threading.SendOrPostCallback allocateAcrossTimeBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeFormTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getWriteMemberArrayOperationCompleted;
        
        private System.Threading.SendOrPostCallback allocateProportionallyOperationCompleted;
        
        private System.Threading.SendOrPostCallback isFormSetLockedOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSupplementalCellDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVCubeStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeCellCommentsByCycleOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFormTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback getContentServerQueryStringOperationCompleted;
        
        private System.Threading.SendOrPostCallback setCellProtectionRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getForecastPromptValsXMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback reallocateTableOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFormIDOOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentCrossingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCustomAnalyticsPromptValsXMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback setTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentCrossingsDPQOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeCellCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback createIMAPOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteCellRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback setSupplementalDetailsScopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeCellCommentsByReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback getEmailHostOperationCompleted;
        
        private System.Threading.SendOrPostCallback getContentServerUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback createCellCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVCubeStatusByCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getChangedMetadataChecksumsOperationCompleted;
        
        private System.Threading.SendOrPostCallback setCellCommentManagerDebugEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback isFormLockedOperationCompleted;
        
        private System.Threading.SendOrPostCallback createReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback getStoredProcessListOperationCompleted;
        
        private System.Threading.SendOrPostCallback runCustomAnalyticsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSupplementalScheduleIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateFormSetCellRulesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public FMExcelService(string entireURL, string ticketGrantingTicket) : 
                base(entireURL, ticketGrantingTicket, false) {
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event getRegisteredActionsCompletedEventHandler getRegisteredActionsCompleted;
        
        public event allocateDownProportionallyCompletedEventHandler allocateDownProportionallyCompleted;
        
        public event runForecastingCompletedEventHandler runForecastingCompleted;
        
        public event getForecastingStatusCompletedEventHandler getForecastingStatusCompleted;
        
        public event executeWritebackCompletedEventHandler executeWritebackCompleted;
        
        public event removeCellCommentCompletedEventHandler removeCellCommentCompleted;
        
        public event getReportCompletedEventHandler getReportCompleted;
        
        public event performFormSetDataValidationCompletedEventHandler performFormSetDataValidationCompleted;
        
        public event allocateAndOffsetCompletedEventHandler allocateAndOffsetCompleted;
        
        public event createFormTemplateCompletedEventHandler createFormTemplateCompleted;
        
        public event getFormTemplateByIdCompletedEventHandler getFormTemplateByIdCompleted;
        
        public event contentExistsCompletedEventHandler contentExistsCompleted;
        
        public event getCellDetailsCompletedEventHandler getCellDetailsCompleted;
        
        public event performFormDataValidationCompletedEventHandler performFormDataValidationCompleted;
        
        public event getContributingCellCommentsCompletedEventHandler getContributingCellCommentsCompleted;
        
        public event runActionCompletedEventHandler runActionCompleted;
        
        public event getSupplementalScheduleCodeCompletedEventHandler getSupplementalScheduleCodeCompleted;
        
        public event getUserFormTemplateMemberIdsCompletedEventHandler getUserFormTemplateMemberIdsCompleted;
        
        public event getTimeLeafMembersCompletedEventHandler getTimeLeafMembersCompleted;
        
        public event getAllResultIDOsCompletedEventHandler getAllResultIDOsCompleted;
        
        public event getSupplementalScopeForDetailCompletedEventHandler getSupplementalScopeForDetailCompleted;
        
        public event getCellCommentFormSetCompletedEventHandler getCellCommentFormSetCompleted;
        
        public event releaseFormMidtierLockCompletedEventHandler releaseFormMidtierLockCompleted;
        
        public event getTargetHierarchyScopedMembersCompletedEventHandler getTargetHierarchyScopedMembersCompleted;
        
        public event getResultIDOCompletedEventHandler getResultIDOCompleted;
        
        public event cellCommentManagerDebugEnabledCompletedEventHandler cellCommentManagerDebugEnabledCompleted;
        
        public event updateCellCommentCompletedEventHandler updateCellCommentCompleted;
        
        public event releaseFormSetMidtierLockCompletedEventHandler releaseFormSetMidtierLockCompleted;
        
        public event updateCellRulesCompletedEventHandler updateCellRulesCompleted;
        
        public event allocateAcrossTimeCompletedEventHandler allocateAcrossTimeCompleted;
        
        public event getCustomAnalyticsStatusCompletedEventHandler getCustomAnalyticsStatusCompleted;
        
        public event addCellRulesCompletedEventHandler addCellRulesCompleted;
        
        public event writebackAndReconcileCompletedEventHandler writebackAndReconcileCompleted;
        
        public event getCellCommentsByCrossingDPQCompletedEventHandler getCellCommentsByCrossingDPQCompleted;
        
        public event acquireFormSetMidtierLockCompletedEventHandler acquireFormSetMidtierLockCompleted;
        
        public event isFormEditableCompletedEventHandler isFormEditableCompleted;
        
        public event getDefaultReadMembersCompletedEventHandler getDefaultReadMembersCompleted;
        
        public event acquireFormMidtierLockCompletedEventHandler acquireFormMidtierLockCompleted;
        
        public event checkInFormCompletedEventHandler checkInFormCompleted;
        
        public event getTokenCompletedEventHandler getTokenCompleted;
        
        public event updateFormTemplateNoDAVCompletedEventHandler updateFormTemplateNoDAVCompleted;
        
        public event checkHPFLicenseCompletedEventHandler checkHPFLicenseCompleted;
        
        public event removeReportCompletedEventHandler removeReportCompleted;
        
        public event getSupplementalDetailsScopeCompletedEventHandler getSupplementalDetailsScopeCompleted;
        
        public event getContributingCellCommentsDPQCompletedEventHandler getContributingCellCommentsDPQCompleted;
        
        public event checkOutFormCompletedEventHandler checkOutFormCompleted;
        
        public event updateFormTemplateCompletedEventHandler updateFormTemplateCompleted;
        
        public event getCellCommentsByCrossingCompletedEventHandler getCellCommentsByCrossingCompleted;
        
        public event allocateAcrossTimeBulkCompletedEventHandler allocateAcrossTimeBulkCompleted;
        
        public event removeFormTemplateCompletedEventHandler removeFormTemplateCompleted;
        
        public event getWriteMemberArrayCompletedEventHandler getWriteMemberArrayCompleted;
        
        public event allocateProportionallyCompletedEventHandler allocateProportionallyCompleted;
        
        public event isFormSetLockedCompletedEventHandler isFormSetLockedCompleted;
        
        public event getSupplementalCellDetailsCompletedEventHandler getSupplementalCellDetailsCompleted;
        
        public event getVCubeStatusCompletedEventHandler getVCubeStatusCompleted;
        
        public event updateTokenCompletedEventHandler updateTokenCompleted;
        
        public event removeCellCommentsByCycleCompletedEventHandler removeCellCommentsByCycleCompleted;
        
        public event getFormTemplateCompletedEventHandler getFormTemplateCompleted;
        
        public event updateReportCompletedEventHandler updateReportCompleted;
        
        public event getFormCompletedEventHandler getFormCompleted;
        
        public event getContentServerQueryStringCompletedEventHandler getContentServerQueryStringCompleted;
        
        public event setCellProtectionRulesCompletedEventHandler setCellProtectionRulesCompleted;
        
        public event getForecastPromptValsXMLCompletedEventHandler getForecastPromptValsXMLCompleted;
        
        public event reallocateTableCompletedEventHandler reallocateTableCompleted;
        
        public event getFormIDOCompletedEventHandler getFormIDOCompleted;
        
        public event getCellCommentCrossingsCompletedEventHandler getCellCommentCrossingsCompleted;
        
        public event getCustomAnalyticsPromptValsXMLCompletedEventHandler getCustomAnalyticsPromptValsXMLCompleted;
        
        public event setTokenCompletedEventHandler setTokenCompleted;
        
        public event getCellCommentCrossingsDPQCompletedEventHandler getCellCommentCrossingsDPQCompleted;
        
        public event removeCellCommentsCompletedEventHandler removeCellCommentsCompleted;
        
        public event deleteContentCompletedEventHandler deleteContentCompleted;
        
        public event createIMAPCompletedEventHandler createIMAPCompleted;
        
        public event deleteCellRulesCompletedEventHandler deleteCellRulesCompleted;
        
        public event getCellCommentsCompletedEventHandler getCellCommentsCompleted;
        
        public event setSupplementalDetailsScopeCompletedEventHandler setSupplementalDetailsScopeCompleted;
        
        public event removeCellCommentsByReportCompletedEventHandler removeCellCommentsByReportCompleted;
        
        public event getEmailHostCompletedEventHandler getEmailHostCompleted;
        
        public event getContentServerUrlCompletedEventHandler getContentServerUrlCompleted;
        
        public event createCellCommentCompletedEventHandler createCellCommentCompleted;
        
        public event getVCubeStatusByCodeCompletedEventHandler getVCubeStatusByCodeCompleted;
        
        public event getChangedMetadataChecksumsCompletedEventHandler getChangedMetadataChecksumsCompleted;
        
        public event setCellCommentManagerDebugEnabledCompletedEventHandler setCellCommentManagerDebugEnabledCompleted;
        
        public event isFormLockedCompletedEventHandler isFormLockedCompleted;
        
        public event createReportCompletedEventHandler createReportCompleted;
        
        public event getStoredProcessListCompletedEventHandler getStoredProcessListCompleted;
        
        public event runCustomAnalyticsCompletedEventHandler runCustomAnalyticsCompleted;
        
        public event getSupplementalScheduleIdCompletedEventHandler getSupplementalScheduleIdCompleted;
        
        public event updateFormSetCellRulesCompletedEventHandler updateFormSetCellRulesCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getRegisteredActionsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public CustomActionDTO[] getRegisteredActions([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getRegisteredActionsRequest getRegisteredActionsRequest) {
            object[] results = this.Invoke("getRegisteredActions", new object[] {
                        getRegisteredActionsRequest});
            return ((CustomActionDTO[])(results[0]));
        }
        
        public void getRegisteredActionsAsync(getRegisteredActionsRequest getRegisteredActionsRequest) {
            this.getRegisteredActionsAsync(getRegisteredActionsRequest, null);
        }
        
        public void getRegisteredActionsAsync(getRegisteredActionsRequest getRegisteredActionsRequest, object userState) {
            if ((this.getRegisteredActionsOperationCompleted == null)) {
                this.getRegisteredActionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRegisteredActionsOperationCompleted);
            }
            this.InvokeAsync("getRegisteredActions", new object[] {
                        getRegisteredActionsRequest}, this.getRegisteredActionsOperationCompleted, userState);
        }
        
        private void OngetRegisteredActionsOperationCompleted(object arg) {
            if ((this.getRegisteredActionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRegisteredActionsCompleted(this, new getRegisteredActionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("allocateDownProportionallyResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public allocateDownProportionallyResponse allocateDownProportionally([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] allocateDownProportionallyRequest allocateDownProportionallyRequest) {
            object[] results = this.Invoke("allocateDownProportionally", new object[] {
                        allocateDownProportionallyRequest});
            return ((allocateDownProportionallyResponse)(results[0]));
        }
        
        public void allocateDownProportionallyAsync(allocateDownProportionallyRequest allocateDownProportionallyRequest) {
            this.allocateDownProportionallyAsync(allocateDownProportionallyRequest, null);
        }
        
        public void allocateDownProportionallyAsync(allocateDownProportionallyRequest allocateDownProportionallyRequest, object userState) {
            if ((this.allocateDownProportionallyOperationCompleted == null)) {
                this.allocateDownProportionallyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnallocateDownProportionallyOperationCompleted);
            }
            this.InvokeAsync("allocateDownProportionally", new object[] {
                        allocateDownProportionallyRequest}, this.allocateDownProportionallyOperationCompleted, userState);
        }
        
        private void OnallocateDownProportionallyOperationCompleted(object arg) {
            if ((this.allocateDownProportionallyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.allocateDownProportionallyCompleted(this, new allocateDownProportionallyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("runForecastingResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public runForecastingResponse runForecasting([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] runForecastingRequest runForecastingRequest) {
            object[] results = this.Invoke("runForecasting", new object[] {
                        runForecastingRequest});
            return ((runForecastingResponse)(results[0]));
        }
        
        public void runForecastingAsync(runForecastingRequest runForecastingRequest) {
            this.runForecastingAsync(runForecastingRequest, null);
        }
        
        public void runForecastingAsync(runForecastingRequest runForecastingRequest, object userState) {
            if ((this.runForecastingOperationCompleted == null)) {
                this.runForecastingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrunForecastingOperationCompleted);
            }
            this.InvokeAsync("runForecasting", new object[] {
                        runForecastingRequest}, this.runForecastingOperationCompleted, userState);
        }
        
        private void OnrunForecastingOperationCompleted(object arg) {
            if ((this.runForecastingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.runForecastingCompleted(this, new runForecastingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getForecastingStatusResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getForecastingStatusResponse getForecastingStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getForecastingStatusRequest getForecastingStatusRequest) {
            object[] results = this.Invoke("getForecastingStatus", new object[] {
                        getForecastingStatusRequest});
            return ((getForecastingStatusResponse)(results[0]));
        }
        
        public void getForecastingStatusAsync(getForecastingStatusRequest getForecastingStatusRequest) {
            this.getForecastingStatusAsync(getForecastingStatusRequest, null);
        }
        
        public void getForecastingStatusAsync(getForecastingStatusRequest getForecastingStatusRequest, object userState) {
            if ((this.getForecastingStatusOperationCompleted == null)) {
                this.getForecastingStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetForecastingStatusOperationCompleted);
            }
            this.InvokeAsync("getForecastingStatus", new object[] {
                        getForecastingStatusRequest}, this.getForecastingStatusOperationCompleted, userState);
        }
        
        private void OngetForecastingStatusOperationCompleted(object arg) {
            if ((this.getForecastingStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getForecastingStatusCompleted(this, new getForecastingStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("executeWritebackResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("resultList", IsNullable=false)]
        public WritebackResult[] executeWriteback([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] executeWritebackRequest executeWritebackRequest) {
            object[] results = this.Invoke("executeWriteback", new object[] {
                        executeWritebackRequest});
            return ((WritebackResult[])(results[0]));
        }
        
        public void executeWritebackAsync(executeWritebackRequest executeWritebackRequest) {
            this.executeWritebackAsync(executeWritebackRequest, null);
        }
        
        public void executeWritebackAsync(executeWritebackRequest executeWritebackRequest, object userState) {
            if ((this.executeWritebackOperationCompleted == null)) {
                this.executeWritebackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteWritebackOperationCompleted);
            }
            this.InvokeAsync("executeWriteback", new object[] {
                        executeWritebackRequest}, this.executeWritebackOperationCompleted, userState);
        }
        
        private void OnexecuteWritebackOperationCompleted(object arg) {
            if ((this.executeWritebackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.executeWritebackCompleted(this, new executeWritebackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeCellCommentResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeCellCommentResponse removeCellComment([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeCellCommentRequest removeCellCommentRequest) {
            object[] results = this.Invoke("removeCellComment", new object[] {
                        removeCellCommentRequest});
            return ((removeCellCommentResponse)(results[0]));
        }
        
        public void removeCellCommentAsync(removeCellCommentRequest removeCellCommentRequest) {
            this.removeCellCommentAsync(removeCellCommentRequest, null);
        }
        
        public void removeCellCommentAsync(removeCellCommentRequest removeCellCommentRequest, object userState) {
            if ((this.removeCellCommentOperationCompleted == null)) {
                this.removeCellCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveCellCommentOperationCompleted);
            }
            this.InvokeAsync("removeCellComment", new object[] {
                        removeCellCommentRequest}, this.removeCellCommentOperationCompleted, userState);
        }
        
        private void OnremoveCellCommentOperationCompleted(object arg) {
            if ((this.removeCellCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeCellCommentCompleted(this, new removeCellCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getReportResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getReportResponse getReport([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getReportRequest getReportRequest) {
            object[] results = this.Invoke("getReport", new object[] {
                        getReportRequest});
            return ((getReportResponse)(results[0]));
        }
        
        public void getReportAsync(getReportRequest getReportRequest) {
            this.getReportAsync(getReportRequest, null);
        }
        
        public void getReportAsync(getReportRequest getReportRequest, object userState) {
            if ((this.getReportOperationCompleted == null)) {
                this.getReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetReportOperationCompleted);
            }
            this.InvokeAsync("getReport", new object[] {
                        getReportRequest}, this.getReportOperationCompleted, userState);
        }
        
        private void OngetReportOperationCompleted(object arg) {
            if ((this.getReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getReportCompleted(this, new getReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("performFormSetDataValidationResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public performFormSetDataValidationResponse performFormSetDataValidation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] performFormSetDataValidationRequest performFormSetDataValidationRequest) {
            object[] results = this.Invoke("performFormSetDataValidation", new object[] {
                        performFormSetDataValidationRequest});
            return ((performFormSetDataValidationResponse)(results[0]));
        }
        
        public void performFormSetDataValidationAsync(performFormSetDataValidationRequest performFormSetDataValidationRequest) {
            this.performFormSetDataValidationAsync(performFormSetDataValidationRequest, null);
        }
        
        public void performFormSetDataValidationAsync(performFormSetDataValidationRequest performFormSetDataValidationRequest, object userState) {
            if ((this.performFormSetDataValidationOperationCompleted == null)) {
                this.performFormSetDataValidationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnperformFormSetDataValidationOperationCompleted);
            }
            this.InvokeAsync("performFormSetDataValidation", new object[] {
                        performFormSetDataValidationRequest}, this.performFormSetDataValidationOperationCompleted, userState);
        }
        
        private void OnperformFormSetDataValidationOperationCompleted(object arg) {
            if ((this.performFormSetDataValidationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.performFormSetDataValidationCompleted(this, new performFormSetDataValidationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("allocateAndOffsetResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public WritebackResult[] allocateAndOffset([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] allocateAndOffsetRequest allocateAndOffsetRequest) {
            object[] results = this.Invoke("allocateAndOffset", new object[] {
                        allocateAndOffsetRequest});
            return ((WritebackResult[])(results[0]));
        }
        
        public void allocateAndOffsetAsync(allocateAndOffsetRequest allocateAndOffsetRequest) {
            this.allocateAndOffsetAsync(allocateAndOffsetRequest, null);
        }
        
        public void allocateAndOffsetAsync(allocateAndOffsetRequest allocateAndOffsetRequest, object userState) {
            if ((this.allocateAndOffsetOperationCompleted == null)) {
                this.allocateAndOffsetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnallocateAndOffsetOperationCompleted);
            }
            this.InvokeAsync("allocateAndOffset", new object[] {
                        allocateAndOffsetRequest}, this.allocateAndOffsetOperationCompleted, userState);
        }
        
        private void OnallocateAndOffsetOperationCompleted(object arg) {
            if ((this.allocateAndOffsetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.allocateAndOffsetCompleted(this, new allocateAndOffsetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createFormTemplateResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public createFormTemplateResponse createFormTemplate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] createFormTemplateRequest createFormTemplateRequest) {
            object[] results = this.Invoke("createFormTemplate", new object[] {
                        createFormTemplateRequest});
            return ((createFormTemplateResponse)(results[0]));
        }
        
        public void createFormTemplateAsync(createFormTemplateRequest createFormTemplateRequest) {
            this.createFormTemplateAsync(createFormTemplateRequest, null);
        }
        
        public void createFormTemplateAsync(createFormTemplateRequest createFormTemplateRequest, object userState) {
            if ((this.createFormTemplateOperationCompleted == null)) {
                this.createFormTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateFormTemplateOperationCompleted);
            }
            this.InvokeAsync("createFormTemplate", new object[] {
                        createFormTemplateRequest}, this.createFormTemplateOperationCompleted, userState);
        }
        
        private void OncreateFormTemplateOperationCompleted(object arg) {
            if ((this.createFormTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createFormTemplateCompleted(this, new createFormTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFormTemplateByIdResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getFormTemplateByIdResponse getFormTemplateById([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getFormTemplateByIdRequest getFormTemplateByIdRequest) {
            object[] results = this.Invoke("getFormTemplateById", new object[] {
                        getFormTemplateByIdRequest});
            return ((getFormTemplateByIdResponse)(results[0]));
        }
        
        public void getFormTemplateByIdAsync(getFormTemplateByIdRequest getFormTemplateByIdRequest) {
            this.getFormTemplateByIdAsync(getFormTemplateByIdRequest, null);
        }
        
        public void getFormTemplateByIdAsync(getFormTemplateByIdRequest getFormTemplateByIdRequest, object userState) {
            if ((this.getFormTemplateByIdOperationCompleted == null)) {
                this.getFormTemplateByIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFormTemplateByIdOperationCompleted);
            }
            this.InvokeAsync("getFormTemplateById", new object[] {
                        getFormTemplateByIdRequest}, this.getFormTemplateByIdOperationCompleted, userState);
        }
        
        private void OngetFormTemplateByIdOperationCompleted(object arg) {
            if ((this.getFormTemplateByIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFormTemplateByIdCompleted(this, new getFormTemplateByIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("contentExistsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public contentExistsResponse contentExists([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] contentExistsRequest contentExistsRequest) {
            object[] results = this.Invoke("contentExists", new object[] {
                        contentExistsRequest});
            return ((contentExistsResponse)(results[0]));
        }
        
        public void contentExistsAsync(contentExistsRequest contentExistsRequest) {
            this.contentExistsAsync(contentExistsRequest, null);
        }
        
        public void contentExistsAsync(contentExistsRequest contentExistsRequest, object userState) {
            if ((this.contentExistsOperationCompleted == null)) {
                this.contentExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OncontentExistsOperationCompleted);
            }
            this.InvokeAsync("contentExists", new object[] {
                        contentExistsRequest}, this.contentExistsOperationCompleted, userState);
        }
        
        private void OncontentExistsOperationCompleted(object arg) {
            if ((this.contentExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.contentExistsCompleted(this, new contentExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellDetailsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellDetailsResponse getCellDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellDetailsRequest getCellDetailsRequest) {
            object[] results = this.Invoke("getCellDetails", new object[] {
                        getCellDetailsRequest});
            return ((getCellDetailsResponse)(results[0]));
        }
        
        public void getCellDetailsAsync(getCellDetailsRequest getCellDetailsRequest) {
            this.getCellDetailsAsync(getCellDetailsRequest, null);
        }
        
        public void getCellDetailsAsync(getCellDetailsRequest getCellDetailsRequest, object userState) {
            if ((this.getCellDetailsOperationCompleted == null)) {
                this.getCellDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellDetailsOperationCompleted);
            }
            this.InvokeAsync("getCellDetails", new object[] {
                        getCellDetailsRequest}, this.getCellDetailsOperationCompleted, userState);
        }
        
        private void OngetCellDetailsOperationCompleted(object arg) {
            if ((this.getCellDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellDetailsCompleted(this, new getCellDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("performFormDataValidationResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public performFormDataValidationResponse performFormDataValidation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] performFormDataValidationRequest performFormDataValidationRequest) {
            object[] results = this.Invoke("performFormDataValidation", new object[] {
                        performFormDataValidationRequest});
            return ((performFormDataValidationResponse)(results[0]));
        }
        
        public void performFormDataValidationAsync(performFormDataValidationRequest performFormDataValidationRequest) {
            this.performFormDataValidationAsync(performFormDataValidationRequest, null);
        }
        
        public void performFormDataValidationAsync(performFormDataValidationRequest performFormDataValidationRequest, object userState) {
            if ((this.performFormDataValidationOperationCompleted == null)) {
                this.performFormDataValidationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnperformFormDataValidationOperationCompleted);
            }
            this.InvokeAsync("performFormDataValidation", new object[] {
                        performFormDataValidationRequest}, this.performFormDataValidationOperationCompleted, userState);
        }
        
        private void OnperformFormDataValidationOperationCompleted(object arg) {
            if ((this.performFormDataValidationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.performFormDataValidationCompleted(this, new performFormDataValidationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getContributingCellCommentsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public CellCommentContributingCrossingsDTO[] getContributingCellComments([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getContributingCellCommentsRequest getContributingCellCommentsRequest) {
            object[] results = this.Invoke("getContributingCellComments", new object[] {
                        getContributingCellCommentsRequest});
            return ((CellCommentContributingCrossingsDTO[])(results[0]));
        }
        
        public void getContributingCellCommentsAsync(getContributingCellCommentsRequest getContributingCellCommentsRequest) {
            this.getContributingCellCommentsAsync(getContributingCellCommentsRequest, null);
        }
        
        public void getContributingCellCommentsAsync(getContributingCellCommentsRequest getContributingCellCommentsRequest, object userState) {
            if ((this.getContributingCellCommentsOperationCompleted == null)) {
                this.getContributingCellCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetContributingCellCommentsOperationCompleted);
            }
            this.InvokeAsync("getContributingCellComments", new object[] {
                        getContributingCellCommentsRequest}, this.getContributingCellCommentsOperationCompleted, userState);
        }
        
        private void OngetContributingCellCommentsOperationCompleted(object arg) {
            if ((this.getContributingCellCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getContributingCellCommentsCompleted(this, new getContributingCellCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("runActionResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public runActionResponse runAction([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] runActionRequest runActionRequest) {
            object[] results = this.Invoke("runAction", new object[] {
                        runActionRequest});
            return ((runActionResponse)(results[0]));
        }
        
        public void runActionAsync(runActionRequest runActionRequest) {
            this.runActionAsync(runActionRequest, null);
        }
        
        public void runActionAsync(runActionRequest runActionRequest, object userState) {
            if ((this.runActionOperationCompleted == null)) {
                this.runActionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrunActionOperationCompleted);
            }
            this.InvokeAsync("runAction", new object[] {
                        runActionRequest}, this.runActionOperationCompleted, userState);
        }
        
        private void OnrunActionOperationCompleted(object arg) {
            if ((this.runActionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.runActionCompleted(this, new runActionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSupplementalScheduleCodeResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getSupplementalScheduleCodeResponse getSupplementalScheduleCode([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getSupplementalScheduleCodeRequest getSupplementalScheduleCodeRequest) {
            object[] results = this.Invoke("getSupplementalScheduleCode", new object[] {
                        getSupplementalScheduleCodeRequest});
            return ((getSupplementalScheduleCodeResponse)(results[0]));
        }
        
        public void getSupplementalScheduleCodeAsync(getSupplementalScheduleCodeRequest getSupplementalScheduleCodeRequest) {
            this.getSupplementalScheduleCodeAsync(getSupplementalScheduleCodeRequest, null);
        }
        
        public void getSupplementalScheduleCodeAsync(getSupplementalScheduleCodeRequest getSupplementalScheduleCodeRequest, object userState) {
            if ((this.getSupplementalScheduleCodeOperationCompleted == null)) {
                this.getSupplementalScheduleCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSupplementalScheduleCodeOperationCompleted);
            }
            this.InvokeAsync("getSupplementalScheduleCode", new object[] {
                        getSupplementalScheduleCodeRequest}, this.getSupplementalScheduleCodeOperationCompleted, userState);
        }
        
        private void OngetSupplementalScheduleCodeOperationCompleted(object arg) {
            if ((this.getSupplementalScheduleCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSupplementalScheduleCodeCompleted(this, new getSupplementalScheduleCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getUserFormTemplateMemberIdsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("memberIdList", IsNullable=false)]
        public int[] getUserFormTemplateMemberIds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getUserFormTemplateMemberIdsRequest getUserFormTemplateMemberIdsRequest) {
            object[] results = this.Invoke("getUserFormTemplateMemberIds", new object[] {
                        getUserFormTemplateMemberIdsRequest});
            return ((int[])(results[0]));
        }
        
        public void getUserFormTemplateMemberIdsAsync(getUserFormTemplateMemberIdsRequest getUserFormTemplateMemberIdsRequest) {
            this.getUserFormTemplateMemberIdsAsync(getUserFormTemplateMemberIdsRequest, null);
        }
        
        public void getUserFormTemplateMemberIdsAsync(getUserFormTemplateMemberIdsRequest getUserFormTemplateMemberIdsRequest, object userState) {
            if ((this.getUserFormTemplateMemberIdsOperationCompleted == null)) {
                this.getUserFormTemplateMemberIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUserFormTemplateMemberIdsOperationCompleted);
            }
            this.InvokeAsync("getUserFormTemplateMemberIds", new object[] {
                        getUserFormTemplateMemberIdsRequest}, this.getUserFormTemplateMemberIdsOperationCompleted, userState);
        }
        
        private void OngetUserFormTemplateMemberIdsOperationCompleted(object arg) {
            if ((this.getUserFormTemplateMemberIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUserFormTemplateMemberIdsCompleted(this, new getUserFormTemplateMemberIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getTimeLeafMembersResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("memberIdList", IsNullable=false)]
        public int[] getTimeLeafMembers([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getTimeLeafMembersRequest getTimeLeafMembersRequest) {
            object[] results = this.Invoke("getTimeLeafMembers", new object[] {
                        getTimeLeafMembersRequest});
            return ((int[])(results[0]));
        }
        
        public void getTimeLeafMembersAsync(getTimeLeafMembersRequest getTimeLeafMembersRequest) {
            this.getTimeLeafMembersAsync(getTimeLeafMembersRequest, null);
        }
        
        public void getTimeLeafMembersAsync(getTimeLeafMembersRequest getTimeLeafMembersRequest, object userState) {
            if ((this.getTimeLeafMembersOperationCompleted == null)) {
                this.getTimeLeafMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTimeLeafMembersOperationCompleted);
            }
            this.InvokeAsync("getTimeLeafMembers", new object[] {
                        getTimeLeafMembersRequest}, this.getTimeLeafMembersOperationCompleted, userState);
        }
        
        private void OngetTimeLeafMembersOperationCompleted(object arg) {
            if ((this.getTimeLeafMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTimeLeafMembersCompleted(this, new getTimeLeafMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getAllResultIDOsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public ResultIDO[] getAllResultIDOs([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("localeIdList", IsNullable=false)] int[] getAllResultIDOsRequest) {
            object[] results = this.Invoke("getAllResultIDOs", new object[] {
                        getAllResultIDOsRequest});
            return ((ResultIDO[])(results[0]));
        }
        
        public void getAllResultIDOsAsync(int[] getAllResultIDOsRequest) {
            this.getAllResultIDOsAsync(getAllResultIDOsRequest, null);
        }
        
        public void getAllResultIDOsAsync(int[] getAllResultIDOsRequest, object userState) {
            if ((this.getAllResultIDOsOperationCompleted == null)) {
                this.getAllResultIDOsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllResultIDOsOperationCompleted);
            }
            this.InvokeAsync("getAllResultIDOs", new object[] {
                        getAllResultIDOsRequest}, this.getAllResultIDOsOperationCompleted, userState);
        }
        
        private void OngetAllResultIDOsOperationCompleted(object arg) {
            if ((this.getAllResultIDOsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllResultIDOsCompleted(this, new getAllResultIDOsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSupplementalScopeForDetailResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getSupplementalScopeForDetailResponse getSupplementalScopeForDetail([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getSupplementalScopeForDetailRequest getSupplementalScopeForDetailRequest) {
            object[] results = this.Invoke("getSupplementalScopeForDetail", new object[] {
                        getSupplementalScopeForDetailRequest});
            return ((getSupplementalScopeForDetailResponse)(results[0]));
        }
        
        public void getSupplementalScopeForDetailAsync(getSupplementalScopeForDetailRequest getSupplementalScopeForDetailRequest) {
            this.getSupplementalScopeForDetailAsync(getSupplementalScopeForDetailRequest, null);
        }
        
        public void getSupplementalScopeForDetailAsync(getSupplementalScopeForDetailRequest getSupplementalScopeForDetailRequest, object userState) {
            if ((this.getSupplementalScopeForDetailOperationCompleted == null)) {
                this.getSupplementalScopeForDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSupplementalScopeForDetailOperationCompleted);
            }
            this.InvokeAsync("getSupplementalScopeForDetail", new object[] {
                        getSupplementalScopeForDetailRequest}, this.getSupplementalScopeForDetailOperationCompleted, userState);
        }
        
        private void OngetSupplementalScopeForDetailOperationCompleted(object arg) {
            if ((this.getSupplementalScopeForDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSupplementalScopeForDetailCompleted(this, new getSupplementalScopeForDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellCommentFormSetResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellCommentFormSetResponse getCellCommentFormSet([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentFormSetRequest getCellCommentFormSetRequest) {
            object[] results = this.Invoke("getCellCommentFormSet", new object[] {
                        getCellCommentFormSetRequest});
            return ((getCellCommentFormSetResponse)(results[0]));
        }
        
        public void getCellCommentFormSetAsync(getCellCommentFormSetRequest getCellCommentFormSetRequest) {
            this.getCellCommentFormSetAsync(getCellCommentFormSetRequest, null);
        }
        
        public void getCellCommentFormSetAsync(getCellCommentFormSetRequest getCellCommentFormSetRequest, object userState) {
            if ((this.getCellCommentFormSetOperationCompleted == null)) {
                this.getCellCommentFormSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentFormSetOperationCompleted);
            }
            this.InvokeAsync("getCellCommentFormSet", new object[] {
                        getCellCommentFormSetRequest}, this.getCellCommentFormSetOperationCompleted, userState);
        }
        
        private void OngetCellCommentFormSetOperationCompleted(object arg) {
            if ((this.getCellCommentFormSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentFormSetCompleted(this, new getCellCommentFormSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("releaseFormMidtierLockResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public releaseFormMidtierLockResponse releaseFormMidtierLock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] releaseFormMidtierLockRequest releaseFormMidtierLockRequest) {
            object[] results = this.Invoke("releaseFormMidtierLock", new object[] {
                        releaseFormMidtierLockRequest});
            return ((releaseFormMidtierLockResponse)(results[0]));
        }
        
        public void releaseFormMidtierLockAsync(releaseFormMidtierLockRequest releaseFormMidtierLockRequest) {
            this.releaseFormMidtierLockAsync(releaseFormMidtierLockRequest, null);
        }
        
        public void releaseFormMidtierLockAsync(releaseFormMidtierLockRequest releaseFormMidtierLockRequest, object userState) {
            if ((this.releaseFormMidtierLockOperationCompleted == null)) {
                this.releaseFormMidtierLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreleaseFormMidtierLockOperationCompleted);
            }
            this.InvokeAsync("releaseFormMidtierLock", new object[] {
                        releaseFormMidtierLockRequest}, this.releaseFormMidtierLockOperationCompleted, userState);
        }
        
        private void OnreleaseFormMidtierLockOperationCompleted(object arg) {
            if ((this.releaseFormMidtierLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.releaseFormMidtierLockCompleted(this, new releaseFormMidtierLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getTargetHierarchyScopedMembersResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getTargetHierarchyScopedMembersResponse getTargetHierarchyScopedMembers([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembersRequest) {
            object[] results = this.Invoke("getTargetHierarchyScopedMembers", new object[] {
                        getTargetHierarchyScopedMembersRequest});
            return ((getTargetHierarchyScopedMembersResponse)(results[0]));
        }
        
        public void getTargetHierarchyScopedMembersAsync(getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembersRequest) {
            this.getTargetHierarchyScopedMembersAsync(getTargetHierarchyScopedMembersRequest, null);
        }
        
        public void getTargetHierarchyScopedMembersAsync(getTargetHierarchyScopedMembersRequest getTargetHierarchyScopedMembersRequest, object userState) {
            if ((this.getTargetHierarchyScopedMembersOperationCompleted == null)) {
                this.getTargetHierarchyScopedMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTargetHierarchyScopedMembersOperationCompleted);
            }
            this.InvokeAsync("getTargetHierarchyScopedMembers", new object[] {
                        getTargetHierarchyScopedMembersRequest}, this.getTargetHierarchyScopedMembersOperationCompleted, userState);
        }
        
        private void OngetTargetHierarchyScopedMembersOperationCompleted(object arg) {
            if ((this.getTargetHierarchyScopedMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTargetHierarchyScopedMembersCompleted(this, new getTargetHierarchyScopedMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getResultIDOResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getResultIDOResponse getResultIDO([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getResultIDORequest getResultIDORequest) {
            object[] results = this.Invoke("getResultIDO", new object[] {
                        getResultIDORequest});
            return ((getResultIDOResponse)(results[0]));
        }
        
        public void getResultIDOAsync(getResultIDORequest getResultIDORequest) {
            this.getResultIDOAsync(getResultIDORequest, null);
        }
        
        public void getResultIDOAsync(getResultIDORequest getResultIDORequest, object userState) {
            if ((this.getResultIDOOperationCompleted == null)) {
                this.getResultIDOOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetResultIDOOperationCompleted);
            }
            this.InvokeAsync("getResultIDO", new object[] {
                        getResultIDORequest}, this.getResultIDOOperationCompleted, userState);
        }
        
        private void OngetResultIDOOperationCompleted(object arg) {
            if ((this.getResultIDOCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getResultIDOCompleted(this, new getResultIDOCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("cellCommentManagerDebugEnabledResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public cellCommentManagerDebugEnabledResponse cellCommentManagerDebugEnabled([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] object cellCommentManagerDebugEnabledRequest) {
            object[] results = this.Invoke("cellCommentManagerDebugEnabled", new object[] {
                        cellCommentManagerDebugEnabledRequest});
            return ((cellCommentManagerDebugEnabledResponse)(results[0]));
        }
        
        public void cellCommentManagerDebugEnabledAsync(object cellCommentManagerDebugEnabledRequest) {
            this.cellCommentManagerDebugEnabledAsync(cellCommentManagerDebugEnabledRequest, null);
        }
        
        public void cellCommentManagerDebugEnabledAsync(object cellCommentManagerDebugEnabledRequest, object userState) {
            if ((this.cellCommentManagerDebugEnabledOperationCompleted == null)) {
                this.cellCommentManagerDebugEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OncellCommentManagerDebugEnabledOperationCompleted);
            }
            this.InvokeAsync("cellCommentManagerDebugEnabled", new object[] {
                        cellCommentManagerDebugEnabledRequest}, this.cellCommentManagerDebugEnabledOperationCompleted, userState);
        }
        
        private void OncellCommentManagerDebugEnabledOperationCompleted(object arg) {
            if ((this.cellCommentManagerDebugEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cellCommentManagerDebugEnabledCompleted(this, new cellCommentManagerDebugEnabledCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateCellCommentResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public updateCellCommentResponse updateCellComment([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateCellCommentRequest updateCellCommentRequest) {
            object[] results = this.Invoke("updateCellComment", new object[] {
                        updateCellCommentRequest});
            return ((updateCellCommentResponse)(results[0]));
        }
        
        public void updateCellCommentAsync(updateCellCommentRequest updateCellCommentRequest) {
            this.updateCellCommentAsync(updateCellCommentRequest, null);
        }
        
        public void updateCellCommentAsync(updateCellCommentRequest updateCellCommentRequest, object userState) {
            if ((this.updateCellCommentOperationCompleted == null)) {
                this.updateCellCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateCellCommentOperationCompleted);
            }
            this.InvokeAsync("updateCellComment", new object[] {
                        updateCellCommentRequest}, this.updateCellCommentOperationCompleted, userState);
        }
        
        private void OnupdateCellCommentOperationCompleted(object arg) {
            if ((this.updateCellCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateCellCommentCompleted(this, new updateCellCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("releaseFormSetMidtierLockResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public releaseFormSetMidtierLockResponse releaseFormSetMidtierLock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] releaseFormSetMidtierLockRequest releaseFormSetMidtierLockRequest) {
            object[] results = this.Invoke("releaseFormSetMidtierLock", new object[] {
                        releaseFormSetMidtierLockRequest});
            return ((releaseFormSetMidtierLockResponse)(results[0]));
        }
        
        public void releaseFormSetMidtierLockAsync(releaseFormSetMidtierLockRequest releaseFormSetMidtierLockRequest) {
            this.releaseFormSetMidtierLockAsync(releaseFormSetMidtierLockRequest, null);
        }
        
        public void releaseFormSetMidtierLockAsync(releaseFormSetMidtierLockRequest releaseFormSetMidtierLockRequest, object userState) {
            if ((this.releaseFormSetMidtierLockOperationCompleted == null)) {
                this.releaseFormSetMidtierLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreleaseFormSetMidtierLockOperationCompleted);
            }
            this.InvokeAsync("releaseFormSetMidtierLock", new object[] {
                        releaseFormSetMidtierLockRequest}, this.releaseFormSetMidtierLockOperationCompleted, userState);
        }
        
        private void OnreleaseFormSetMidtierLockOperationCompleted(object arg) {
            if ((this.releaseFormSetMidtierLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.releaseFormSetMidtierLockCompleted(this, new releaseFormSetMidtierLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void updateCellRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateCellRulesRequest updateCellRulesRequest) {
            this.Invoke("updateCellRules", new object[] {
                        updateCellRulesRequest});
        }
        
        public void updateCellRulesAsync(updateCellRulesRequest updateCellRulesRequest) {
            this.updateCellRulesAsync(updateCellRulesRequest, null);
        }
        
        public void updateCellRulesAsync(updateCellRulesRequest updateCellRulesRequest, object userState) {
            if ((this.updateCellRulesOperationCompleted == null)) {
                this.updateCellRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateCellRulesOperationCompleted);
            }
            this.InvokeAsync("updateCellRules", new object[] {
                        updateCellRulesRequest}, this.updateCellRulesOperationCompleted, userState);
        }
        
        private void OnupdateCellRulesOperationCompleted(object arg) {
            if ((this.updateCellRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateCellRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("allocateAcrossTimeResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public allocateAcrossTimeResponse allocateAcrossTime([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] AllocateAcrossTimeRequest allocateAcrossTimeRequest) {
            object[] results = this.Invoke("allocateAcrossTime", new object[] {
                        allocateAcrossTimeRequest});
            return ((allocateAcrossTimeResponse)(results[0]));
        }
        
        public void allocateAcrossTimeAsync(AllocateAcrossTimeRequest allocateAcrossTimeRequest) {
            this.allocateAcrossTimeAsync(allocateAcrossTimeRequest, null);
        }
        
        public void allocateAcrossTimeAsync(AllocateAcrossTimeRequest allocateAcrossTimeRequest, object userState) {
            if ((this.allocateAcrossTimeOperationCompleted == null)) {
                this.allocateAcrossTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnallocateAcrossTimeOperationCompleted);
            }
            this.InvokeAsync("allocateAcrossTime", new object[] {
                        allocateAcrossTimeRequest}, this.allocateAcrossTimeOperationCompleted, userState);
        }
        
        private void OnallocateAcrossTimeOperationCompleted(object arg) {
            if ((this.allocateAcrossTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.allocateAcrossTimeCompleted(this, new allocateAcrossTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCustomAnalyticsStatusResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCustomAnalyticsStatusResponse getCustomAnalyticsStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCustomAnalyticsStatusRequest getCustomAnalyticsStatusRequest) {
            object[] results = this.Invoke("getCustomAnalyticsStatus", new object[] {
                        getCustomAnalyticsStatusRequest});
            return ((getCustomAnalyticsStatusResponse)(results[0]));
        }
        
        public void getCustomAnalyticsStatusAsync(getCustomAnalyticsStatusRequest getCustomAnalyticsStatusRequest) {
            this.getCustomAnalyticsStatusAsync(getCustomAnalyticsStatusRequest, null);
        }
        
        public void getCustomAnalyticsStatusAsync(getCustomAnalyticsStatusRequest getCustomAnalyticsStatusRequest, object userState) {
            if ((this.getCustomAnalyticsStatusOperationCompleted == null)) {
                this.getCustomAnalyticsStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCustomAnalyticsStatusOperationCompleted);
            }
            this.InvokeAsync("getCustomAnalyticsStatus", new object[] {
                        getCustomAnalyticsStatusRequest}, this.getCustomAnalyticsStatusOperationCompleted, userState);
        }
        
        private void OngetCustomAnalyticsStatusOperationCompleted(object arg) {
            if ((this.getCustomAnalyticsStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCustomAnalyticsStatusCompleted(this, new getCustomAnalyticsStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("addCellRulesResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public addCellRulesResponse addCellRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] addCellRulesRequest addCellRulesRequest) {
            object[] results = this.Invoke("addCellRules", new object[] {
                        addCellRulesRequest});
            return ((addCellRulesResponse)(results[0]));
        }
        
        public void addCellRulesAsync(addCellRulesRequest addCellRulesRequest) {
            this.addCellRulesAsync(addCellRulesRequest, null);
        }
        
        public void addCellRulesAsync(addCellRulesRequest addCellRulesRequest, object userState) {
            if ((this.addCellRulesOperationCompleted == null)) {
                this.addCellRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddCellRulesOperationCompleted);
            }
            this.InvokeAsync("addCellRules", new object[] {
                        addCellRulesRequest}, this.addCellRulesOperationCompleted, userState);
        }
        
        private void OnaddCellRulesOperationCompleted(object arg) {
            if ((this.addCellRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addCellRulesCompleted(this, new addCellRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("writebackAndReconcileResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("resultList", IsNullable=false)]
        public ExtendedWritebackResult[] writebackAndReconcile([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] writebackAndReconcileRequest writebackAndReconcileRequest) {
            object[] results = this.Invoke("writebackAndReconcile", new object[] {
                        writebackAndReconcileRequest});
            return ((ExtendedWritebackResult[])(results[0]));
        }
        
        public void writebackAndReconcileAsync(writebackAndReconcileRequest writebackAndReconcileRequest) {
            this.writebackAndReconcileAsync(writebackAndReconcileRequest, null);
        }
        
        public void writebackAndReconcileAsync(writebackAndReconcileRequest writebackAndReconcileRequest, object userState) {
            if ((this.writebackAndReconcileOperationCompleted == null)) {
                this.writebackAndReconcileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnwritebackAndReconcileOperationCompleted);
            }
            this.InvokeAsync("writebackAndReconcile", new object[] {
                        writebackAndReconcileRequest}, this.writebackAndReconcileOperationCompleted, userState);
        }
        
        private void OnwritebackAndReconcileOperationCompleted(object arg) {
            if ((this.writebackAndReconcileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.writebackAndReconcileCompleted(this, new writebackAndReconcileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellCommentsByCrossingDPQResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellCommentsByCrossingDPQResponse getCellCommentsByCrossingDPQ([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQRequest) {
            object[] results = this.Invoke("getCellCommentsByCrossingDPQ", new object[] {
                        getCellCommentsByCrossingDPQRequest});
            return ((getCellCommentsByCrossingDPQResponse)(results[0]));
        }
        
        public void getCellCommentsByCrossingDPQAsync(getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQRequest) {
            this.getCellCommentsByCrossingDPQAsync(getCellCommentsByCrossingDPQRequest, null);
        }
        
        public void getCellCommentsByCrossingDPQAsync(getCellCommentsByCrossingDPQRequest getCellCommentsByCrossingDPQRequest, object userState) {
            if ((this.getCellCommentsByCrossingDPQOperationCompleted == null)) {
                this.getCellCommentsByCrossingDPQOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentsByCrossingDPQOperationCompleted);
            }
            this.InvokeAsync("getCellCommentsByCrossingDPQ", new object[] {
                        getCellCommentsByCrossingDPQRequest}, this.getCellCommentsByCrossingDPQOperationCompleted, userState);
        }
        
        private void OngetCellCommentsByCrossingDPQOperationCompleted(object arg) {
            if ((this.getCellCommentsByCrossingDPQCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentsByCrossingDPQCompleted(this, new getCellCommentsByCrossingDPQCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("acquireFormSetMidtierLockResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public acquireFormSetMidtierLockResponse acquireFormSetMidtierLock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest) {
            object[] results = this.Invoke("acquireFormSetMidtierLock", new object[] {
                        acquireFormSetMidtierLockRequest});
            return ((acquireFormSetMidtierLockResponse)(results[0]));
        }
        
        public void acquireFormSetMidtierLockAsync(acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest) {
            this.acquireFormSetMidtierLockAsync(acquireFormSetMidtierLockRequest, null);
        }
        
        public void acquireFormSetMidtierLockAsync(acquireFormSetMidtierLockRequest acquireFormSetMidtierLockRequest, object userState) {
            if ((this.acquireFormSetMidtierLockOperationCompleted == null)) {
                this.acquireFormSetMidtierLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnacquireFormSetMidtierLockOperationCompleted);
            }
            this.InvokeAsync("acquireFormSetMidtierLock", new object[] {
                        acquireFormSetMidtierLockRequest}, this.acquireFormSetMidtierLockOperationCompleted, userState);
        }
        
        private void OnacquireFormSetMidtierLockOperationCompleted(object arg) {
            if ((this.acquireFormSetMidtierLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.acquireFormSetMidtierLockCompleted(this, new acquireFormSetMidtierLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("isFormEditableResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public isFormEditableResponse isFormEditable([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] isFormEditableRequest isFormEditableRequest) {
            object[] results = this.Invoke("isFormEditable", new object[] {
                        isFormEditableRequest});
            return ((isFormEditableResponse)(results[0]));
        }
        
        public void isFormEditableAsync(isFormEditableRequest isFormEditableRequest) {
            this.isFormEditableAsync(isFormEditableRequest, null);
        }
        
        public void isFormEditableAsync(isFormEditableRequest isFormEditableRequest, object userState) {
            if ((this.isFormEditableOperationCompleted == null)) {
                this.isFormEditableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisFormEditableOperationCompleted);
            }
            this.InvokeAsync("isFormEditable", new object[] {
                        isFormEditableRequest}, this.isFormEditableOperationCompleted, userState);
        }
        
        private void OnisFormEditableOperationCompleted(object arg) {
            if ((this.isFormEditableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isFormEditableCompleted(this, new isFormEditableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getDefaultReadMembersResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public DimensionMemberIdResponse[] getDefaultReadMembers([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getDefaultReadMembersRequest getDefaultReadMembersRequest) {
            object[] results = this.Invoke("getDefaultReadMembers", new object[] {
                        getDefaultReadMembersRequest});
            return ((DimensionMemberIdResponse[])(results[0]));
        }
        
        public void getDefaultReadMembersAsync(getDefaultReadMembersRequest getDefaultReadMembersRequest) {
            this.getDefaultReadMembersAsync(getDefaultReadMembersRequest, null);
        }
        
        public void getDefaultReadMembersAsync(getDefaultReadMembersRequest getDefaultReadMembersRequest, object userState) {
            if ((this.getDefaultReadMembersOperationCompleted == null)) {
                this.getDefaultReadMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDefaultReadMembersOperationCompleted);
            }
            this.InvokeAsync("getDefaultReadMembers", new object[] {
                        getDefaultReadMembersRequest}, this.getDefaultReadMembersOperationCompleted, userState);
        }
        
        private void OngetDefaultReadMembersOperationCompleted(object arg) {
            if ((this.getDefaultReadMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDefaultReadMembersCompleted(this, new getDefaultReadMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("acquireFormMidtierLockResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public acquireFormMidtierLockResponse acquireFormMidtierLock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] acquireFormMidtierLockRequest acquireFormMidtierLockRequest) {
            object[] results = this.Invoke("acquireFormMidtierLock", new object[] {
                        acquireFormMidtierLockRequest});
            return ((acquireFormMidtierLockResponse)(results[0]));
        }
        
        public void acquireFormMidtierLockAsync(acquireFormMidtierLockRequest acquireFormMidtierLockRequest) {
            this.acquireFormMidtierLockAsync(acquireFormMidtierLockRequest, null);
        }
        
        public void acquireFormMidtierLockAsync(acquireFormMidtierLockRequest acquireFormMidtierLockRequest, object userState) {
            if ((this.acquireFormMidtierLockOperationCompleted == null)) {
                this.acquireFormMidtierLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnacquireFormMidtierLockOperationCompleted);
            }
            this.InvokeAsync("acquireFormMidtierLock", new object[] {
                        acquireFormMidtierLockRequest}, this.acquireFormMidtierLockOperationCompleted, userState);
        }
        
        private void OnacquireFormMidtierLockOperationCompleted(object arg) {
            if ((this.acquireFormMidtierLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.acquireFormMidtierLockCompleted(this, new acquireFormMidtierLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("checkInFormResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public checkInFormResponse checkInForm([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] checkInFormRequest checkInFormRequest) {
            object[] results = this.Invoke("checkInForm", new object[] {
                        checkInFormRequest});
            return ((checkInFormResponse)(results[0]));
        }
        
        public void checkInFormAsync(checkInFormRequest checkInFormRequest) {
            this.checkInFormAsync(checkInFormRequest, null);
        }
        
        public void checkInFormAsync(checkInFormRequest checkInFormRequest, object userState) {
            if ((this.checkInFormOperationCompleted == null)) {
                this.checkInFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckInFormOperationCompleted);
            }
            this.InvokeAsync("checkInForm", new object[] {
                        checkInFormRequest}, this.checkInFormOperationCompleted, userState);
        }
        
        private void OncheckInFormOperationCompleted(object arg) {
            if ((this.checkInFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkInFormCompleted(this, new checkInFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getTokenResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getTokenResponse getToken([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getTokenRequest getTokenRequest) {
            object[] results = this.Invoke("getToken", new object[] {
                        getTokenRequest});
            return ((getTokenResponse)(results[0]));
        }
        
        public void getTokenAsync(getTokenRequest getTokenRequest) {
            this.getTokenAsync(getTokenRequest, null);
        }
        
        public void getTokenAsync(getTokenRequest getTokenRequest, object userState) {
            if ((this.getTokenOperationCompleted == null)) {
                this.getTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTokenOperationCompleted);
            }
            this.InvokeAsync("getToken", new object[] {
                        getTokenRequest}, this.getTokenOperationCompleted, userState);
        }
        
        private void OngetTokenOperationCompleted(object arg) {
            if ((this.getTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTokenCompleted(this, new getTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateFormTemplateNoDAVResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public updateFormTemplateNoDAVResponse updateFormTemplateNoDAV([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateFormTemplateNoDAVRequest updateFormTemplateNoDAVRequest) {
            object[] results = this.Invoke("updateFormTemplateNoDAV", new object[] {
                        updateFormTemplateNoDAVRequest});
            return ((updateFormTemplateNoDAVResponse)(results[0]));
        }
        
        public void updateFormTemplateNoDAVAsync(updateFormTemplateNoDAVRequest updateFormTemplateNoDAVRequest) {
            this.updateFormTemplateNoDAVAsync(updateFormTemplateNoDAVRequest, null);
        }
        
        public void updateFormTemplateNoDAVAsync(updateFormTemplateNoDAVRequest updateFormTemplateNoDAVRequest, object userState) {
            if ((this.updateFormTemplateNoDAVOperationCompleted == null)) {
                this.updateFormTemplateNoDAVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateFormTemplateNoDAVOperationCompleted);
            }
            this.InvokeAsync("updateFormTemplateNoDAV", new object[] {
                        updateFormTemplateNoDAVRequest}, this.updateFormTemplateNoDAVOperationCompleted, userState);
        }
        
        private void OnupdateFormTemplateNoDAVOperationCompleted(object arg) {
            if ((this.updateFormTemplateNoDAVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateFormTemplateNoDAVCompleted(this, new updateFormTemplateNoDAVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("checkHPFLicenseResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public checkHPFLicenseResponse checkHPFLicense([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] checkHPFLicenseRequest checkHPFLicenseRequest) {
            object[] results = this.Invoke("checkHPFLicense", new object[] {
                        checkHPFLicenseRequest});
            return ((checkHPFLicenseResponse)(results[0]));
        }
        
        public void checkHPFLicenseAsync(checkHPFLicenseRequest checkHPFLicenseRequest) {
            this.checkHPFLicenseAsync(checkHPFLicenseRequest, null);
        }
        
        public void checkHPFLicenseAsync(checkHPFLicenseRequest checkHPFLicenseRequest, object userState) {
            if ((this.checkHPFLicenseOperationCompleted == null)) {
                this.checkHPFLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckHPFLicenseOperationCompleted);
            }
            this.InvokeAsync("checkHPFLicense", new object[] {
                        checkHPFLicenseRequest}, this.checkHPFLicenseOperationCompleted, userState);
        }
        
        private void OncheckHPFLicenseOperationCompleted(object arg) {
            if ((this.checkHPFLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkHPFLicenseCompleted(this, new checkHPFLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeReportResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeReportResponse removeReport([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeReportRequest removeReportRequest) {
            object[] results = this.Invoke("removeReport", new object[] {
                        removeReportRequest});
            return ((removeReportResponse)(results[0]));
        }
        
        public void removeReportAsync(removeReportRequest removeReportRequest) {
            this.removeReportAsync(removeReportRequest, null);
        }
        
        public void removeReportAsync(removeReportRequest removeReportRequest, object userState) {
            if ((this.removeReportOperationCompleted == null)) {
                this.removeReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveReportOperationCompleted);
            }
            this.InvokeAsync("removeReport", new object[] {
                        removeReportRequest}, this.removeReportOperationCompleted, userState);
        }
        
        private void OnremoveReportOperationCompleted(object arg) {
            if ((this.removeReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeReportCompleted(this, new removeReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSupplementalDetailsScopeResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getSupplementalDetailsScopeResponse getSupplementalDetailsScope([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getSupplementalDetailsScopeRequest getSupplementalDetailsScopeRequest) {
            object[] results = this.Invoke("getSupplementalDetailsScope", new object[] {
                        getSupplementalDetailsScopeRequest});
            return ((getSupplementalDetailsScopeResponse)(results[0]));
        }
        
        public void getSupplementalDetailsScopeAsync(getSupplementalDetailsScopeRequest getSupplementalDetailsScopeRequest) {
            this.getSupplementalDetailsScopeAsync(getSupplementalDetailsScopeRequest, null);
        }
        
        public void getSupplementalDetailsScopeAsync(getSupplementalDetailsScopeRequest getSupplementalDetailsScopeRequest, object userState) {
            if ((this.getSupplementalDetailsScopeOperationCompleted == null)) {
                this.getSupplementalDetailsScopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSupplementalDetailsScopeOperationCompleted);
            }
            this.InvokeAsync("getSupplementalDetailsScope", new object[] {
                        getSupplementalDetailsScopeRequest}, this.getSupplementalDetailsScopeOperationCompleted, userState);
        }
        
        private void OngetSupplementalDetailsScopeOperationCompleted(object arg) {
            if ((this.getSupplementalDetailsScopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSupplementalDetailsScopeCompleted(this, new getSupplementalDetailsScopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getContributingCellCommentsDPQResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public CellCommentContributingCrossingsDTO[] getContributingCellCommentsDPQ([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getContributingCellCommentsDPQRequest getContributingCellCommentsDPQRequest) {
            object[] results = this.Invoke("getContributingCellCommentsDPQ", new object[] {
                        getContributingCellCommentsDPQRequest});
            return ((CellCommentContributingCrossingsDTO[])(results[0]));
        }
        
        public void getContributingCellCommentsDPQAsync(getContributingCellCommentsDPQRequest getContributingCellCommentsDPQRequest) {
            this.getContributingCellCommentsDPQAsync(getContributingCellCommentsDPQRequest, null);
        }
        
        public void getContributingCellCommentsDPQAsync(getContributingCellCommentsDPQRequest getContributingCellCommentsDPQRequest, object userState) {
            if ((this.getContributingCellCommentsDPQOperationCompleted == null)) {
                this.getContributingCellCommentsDPQOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetContributingCellCommentsDPQOperationCompleted);
            }
            this.InvokeAsync("getContributingCellCommentsDPQ", new object[] {
                        getContributingCellCommentsDPQRequest}, this.getContributingCellCommentsDPQOperationCompleted, userState);
        }
        
        private void OngetContributingCellCommentsDPQOperationCompleted(object arg) {
            if ((this.getContributingCellCommentsDPQCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getContributingCellCommentsDPQCompleted(this, new getContributingCellCommentsDPQCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("checkOutFormResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public checkOutFormResponse checkOutForm([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] checkOutFormRequest checkOutFormRequest) {
            object[] results = this.Invoke("checkOutForm", new object[] {
                        checkOutFormRequest});
            return ((checkOutFormResponse)(results[0]));
        }
        
        public void checkOutFormAsync(checkOutFormRequest checkOutFormRequest) {
            this.checkOutFormAsync(checkOutFormRequest, null);
        }
        
        public void checkOutFormAsync(checkOutFormRequest checkOutFormRequest, object userState) {
            if ((this.checkOutFormOperationCompleted == null)) {
                this.checkOutFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckOutFormOperationCompleted);
            }
            this.InvokeAsync("checkOutForm", new object[] {
                        checkOutFormRequest}, this.checkOutFormOperationCompleted, userState);
        }
        
        private void OncheckOutFormOperationCompleted(object arg) {
            if ((this.checkOutFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkOutFormCompleted(this, new checkOutFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateFormTemplateResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public updateFormTemplateResponse updateFormTemplate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateFormTemplateRequest updateFormTemplateRequest) {
            object[] results = this.Invoke("updateFormTemplate", new object[] {
                        updateFormTemplateRequest});
            return ((updateFormTemplateResponse)(results[0]));
        }
        
        public void updateFormTemplateAsync(updateFormTemplateRequest updateFormTemplateRequest) {
            this.updateFormTemplateAsync(updateFormTemplateRequest, null);
        }
        
        public void updateFormTemplateAsync(updateFormTemplateRequest updateFormTemplateRequest, object userState) {
            if ((this.updateFormTemplateOperationCompleted == null)) {
                this.updateFormTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateFormTemplateOperationCompleted);
            }
            this.InvokeAsync("updateFormTemplate", new object[] {
                        updateFormTemplateRequest}, this.updateFormTemplateOperationCompleted, userState);
        }
        
        private void OnupdateFormTemplateOperationCompleted(object arg) {
            if ((this.updateFormTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateFormTemplateCompleted(this, new updateFormTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellCommentsByCrossingResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellCommentsByCrossingResponse getCellCommentsByCrossing([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentsByCrossingRequest getCellCommentsByCrossingRequest) {
            object[] results = this.Invoke("getCellCommentsByCrossing", new object[] {
                        getCellCommentsByCrossingRequest});
            return ((getCellCommentsByCrossingResponse)(results[0]));
        }
        
        public void getCellCommentsByCrossingAsync(getCellCommentsByCrossingRequest getCellCommentsByCrossingRequest) {
            this.getCellCommentsByCrossingAsync(getCellCommentsByCrossingRequest, null);
        }
        
        public void getCellCommentsByCrossingAsync(getCellCommentsByCrossingRequest getCellCommentsByCrossingRequest, object userState) {
            if ((this.getCellCommentsByCrossingOperationCompleted == null)) {
                this.getCellCommentsByCrossingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentsByCrossingOperationCompleted);
            }
            this.InvokeAsync("getCellCommentsByCrossing", new object[] {
                        getCellCommentsByCrossingRequest}, this.getCellCommentsByCrossingOperationCompleted, userState);
        }
        
        private void OngetCellCommentsByCrossingOperationCompleted(object arg) {
            if ((this.getCellCommentsByCrossingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentsByCrossingCompleted(this, new getCellCommentsByCrossingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("allocateAcrossTimeBulkResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public string[] allocateAcrossTimeBulk([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] AllocateAcrossTimeRequest[] allocateAcrossTimeBulkRequest) {
            object[] results = this.Invoke("allocateAcrossTimeBulk", new object[] {
                        allocateAcrossTimeBulkRequest});
            return ((string[])(results[0]));
        }
        
        public void allocateAcrossTimeBulkAsync(AllocateAcrossTimeRequest[] allocateAcrossTimeBulkRequest) {
            this.allocateAcrossTimeBulkAsync(allocateAcrossTimeBulkRequest, null);
        }
        
        public void allocateAcrossTimeBulkAsync(AllocateAcrossTimeRequest[] allocateAcrossTimeBulkRequest, object userState) {
            if ((this.allocateAcrossTimeBulkOperationCompleted == null)) {
                this.allocateAcrossTimeBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnallocateAcrossTimeBulkOperationCompleted);
            }
            this.InvokeAsync("allocateAcrossTimeBulk", new object[] {
                        allocateAcrossTimeBulkRequest}, this.allocateAcrossTimeBulkOperationCompleted, userState);
        }
        
        private void OnallocateAcrossTimeBulkOperationCompleted(object arg) {
            if ((this.allocateAcrossTimeBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.allocateAcrossTimeBulkCompleted(this, new allocateAcrossTimeBulkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeFormTemplateResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeFormTemplateResponse removeFormTemplate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeFormTemplateRequest removeFormTemplateRequest) {
            object[] results = this.Invoke("removeFormTemplate", new object[] {
                        removeFormTemplateRequest});
            return ((removeFormTemplateResponse)(results[0]));
        }
        
        public void removeFormTemplateAsync(removeFormTemplateRequest removeFormTemplateRequest) {
            this.removeFormTemplateAsync(removeFormTemplateRequest, null);
        }
        
        public void removeFormTemplateAsync(removeFormTemplateRequest removeFormTemplateRequest, object userState) {
            if ((this.removeFormTemplateOperationCompleted == null)) {
                this.removeFormTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveFormTemplateOperationCompleted);
            }
            this.InvokeAsync("removeFormTemplate", new object[] {
                        removeFormTemplateRequest}, this.removeFormTemplateOperationCompleted, userState);
        }
        
        private void OnremoveFormTemplateOperationCompleted(object arg) {
            if ((this.removeFormTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeFormTemplateCompleted(this, new removeFormTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getWriteMemberArrayResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("memberIdList", IsNullable=false)]
        public int[] getWriteMemberArray([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getWriteMemberArrayRequest getWriteMemberArrayRequest) {
            object[] results = this.Invoke("getWriteMemberArray", new object[] {
                        getWriteMemberArrayRequest});
            return ((int[])(results[0]));
        }
        
        public void getWriteMemberArrayAsync(getWriteMemberArrayRequest getWriteMemberArrayRequest) {
            this.getWriteMemberArrayAsync(getWriteMemberArrayRequest, null);
        }
        
        public void getWriteMemberArrayAsync(getWriteMemberArrayRequest getWriteMemberArrayRequest, object userState) {
            if ((this.getWriteMemberArrayOperationCompleted == null)) {
                this.getWriteMemberArrayOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWriteMemberArrayOperationCompleted);
            }
            this.InvokeAsync("getWriteMemberArray", new object[] {
                        getWriteMemberArrayRequest}, this.getWriteMemberArrayOperationCompleted, userState);
        }
        
        private void OngetWriteMemberArrayOperationCompleted(object arg) {
            if ((this.getWriteMemberArrayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getWriteMemberArrayCompleted(this, new getWriteMemberArrayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("allocateProportionallyResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public WritebackResult[] allocateProportionally([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] allocateProportionallyRequest allocateProportionallyRequest) {
            object[] results = this.Invoke("allocateProportionally", new object[] {
                        allocateProportionallyRequest});
            return ((WritebackResult[])(results[0]));
        }
        
        public void allocateProportionallyAsync(allocateProportionallyRequest allocateProportionallyRequest) {
            this.allocateProportionallyAsync(allocateProportionallyRequest, null);
        }
        
        public void allocateProportionallyAsync(allocateProportionallyRequest allocateProportionallyRequest, object userState) {
            if ((this.allocateProportionallyOperationCompleted == null)) {
                this.allocateProportionallyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnallocateProportionallyOperationCompleted);
            }
            this.InvokeAsync("allocateProportionally", new object[] {
                        allocateProportionallyRequest}, this.allocateProportionallyOperationCompleted, userState);
        }
        
        private void OnallocateProportionallyOperationCompleted(object arg) {
            if ((this.allocateProportionallyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.allocateProportionallyCompleted(this, new allocateProportionallyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("isFormSetLockedResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public isFormSetLockedResponse isFormSetLocked([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] isFormSetLockedRequest isFormSetLockedRequest) {
            object[] results = this.Invoke("isFormSetLocked", new object[] {
                        isFormSetLockedRequest});
            return ((isFormSetLockedResponse)(results[0]));
        }
        
        public void isFormSetLockedAsync(isFormSetLockedRequest isFormSetLockedRequest) {
            this.isFormSetLockedAsync(isFormSetLockedRequest, null);
        }
        
        public void isFormSetLockedAsync(isFormSetLockedRequest isFormSetLockedRequest, object userState) {
            if ((this.isFormSetLockedOperationCompleted == null)) {
                this.isFormSetLockedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisFormSetLockedOperationCompleted);
            }
            this.InvokeAsync("isFormSetLocked", new object[] {
                        isFormSetLockedRequest}, this.isFormSetLockedOperationCompleted, userState);
        }
        
        private void OnisFormSetLockedOperationCompleted(object arg) {
            if ((this.isFormSetLockedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isFormSetLockedCompleted(this, new isFormSetLockedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSupplementalCellDetailsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getSupplementalCellDetailsResponse getSupplementalCellDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getSupplementalCellDetailsRequest getSupplementalCellDetailsRequest) {
            object[] results = this.Invoke("getSupplementalCellDetails", new object[] {
                        getSupplementalCellDetailsRequest});
            return ((getSupplementalCellDetailsResponse)(results[0]));
        }
        
        public void getSupplementalCellDetailsAsync(getSupplementalCellDetailsRequest getSupplementalCellDetailsRequest) {
            this.getSupplementalCellDetailsAsync(getSupplementalCellDetailsRequest, null);
        }
        
        public void getSupplementalCellDetailsAsync(getSupplementalCellDetailsRequest getSupplementalCellDetailsRequest, object userState) {
            if ((this.getSupplementalCellDetailsOperationCompleted == null)) {
                this.getSupplementalCellDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSupplementalCellDetailsOperationCompleted);
            }
            this.InvokeAsync("getSupplementalCellDetails", new object[] {
                        getSupplementalCellDetailsRequest}, this.getSupplementalCellDetailsOperationCompleted, userState);
        }
        
        private void OngetSupplementalCellDetailsOperationCompleted(object arg) {
            if ((this.getSupplementalCellDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSupplementalCellDetailsCompleted(this, new getSupplementalCellDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getVCubeStatusResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getVCubeStatusResponse getVCubeStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getVCubeStatusRequest getVCubeStatusRequest) {
            object[] results = this.Invoke("getVCubeStatus", new object[] {
                        getVCubeStatusRequest});
            return ((getVCubeStatusResponse)(results[0]));
        }
        
        public void getVCubeStatusAsync(getVCubeStatusRequest getVCubeStatusRequest) {
            this.getVCubeStatusAsync(getVCubeStatusRequest, null);
        }
        
        public void getVCubeStatusAsync(getVCubeStatusRequest getVCubeStatusRequest, object userState) {
            if ((this.getVCubeStatusOperationCompleted == null)) {
                this.getVCubeStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVCubeStatusOperationCompleted);
            }
            this.InvokeAsync("getVCubeStatus", new object[] {
                        getVCubeStatusRequest}, this.getVCubeStatusOperationCompleted, userState);
        }
        
        private void OngetVCubeStatusOperationCompleted(object arg) {
            if ((this.getVCubeStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVCubeStatusCompleted(this, new getVCubeStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateTokenResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public updateTokenResponse updateToken([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateTokenRequest updateTokenRequest) {
            object[] results = this.Invoke("updateToken", new object[] {
                        updateTokenRequest});
            return ((updateTokenResponse)(results[0]));
        }
        
        public void updateTokenAsync(updateTokenRequest updateTokenRequest) {
            this.updateTokenAsync(updateTokenRequest, null);
        }
        
        public void updateTokenAsync(updateTokenRequest updateTokenRequest, object userState) {
            if ((this.updateTokenOperationCompleted == null)) {
                this.updateTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateTokenOperationCompleted);
            }
            this.InvokeAsync("updateToken", new object[] {
                        updateTokenRequest}, this.updateTokenOperationCompleted, userState);
        }
        
        private void OnupdateTokenOperationCompleted(object arg) {
            if ((this.updateTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateTokenCompleted(this, new updateTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeCellCommentsByCycleResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeCellCommentsByCycleResponse removeCellCommentsByCycle([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeCellCommentsByCycleRequest removeCellCommentsByCycleRequest) {
            object[] results = this.Invoke("removeCellCommentsByCycle", new object[] {
                        removeCellCommentsByCycleRequest});
            return ((removeCellCommentsByCycleResponse)(results[0]));
        }
        
        public void removeCellCommentsByCycleAsync(removeCellCommentsByCycleRequest removeCellCommentsByCycleRequest) {
            this.removeCellCommentsByCycleAsync(removeCellCommentsByCycleRequest, null);
        }
        
        public void removeCellCommentsByCycleAsync(removeCellCommentsByCycleRequest removeCellCommentsByCycleRequest, object userState) {
            if ((this.removeCellCommentsByCycleOperationCompleted == null)) {
                this.removeCellCommentsByCycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveCellCommentsByCycleOperationCompleted);
            }
            this.InvokeAsync("removeCellCommentsByCycle", new object[] {
                        removeCellCommentsByCycleRequest}, this.removeCellCommentsByCycleOperationCompleted, userState);
        }
        
        private void OnremoveCellCommentsByCycleOperationCompleted(object arg) {
            if ((this.removeCellCommentsByCycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeCellCommentsByCycleCompleted(this, new removeCellCommentsByCycleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFormTemplateResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getFormTemplateResponse getFormTemplate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getFormTemplateRequest getFormTemplateRequest) {
            object[] results = this.Invoke("getFormTemplate", new object[] {
                        getFormTemplateRequest});
            return ((getFormTemplateResponse)(results[0]));
        }
        
        public void getFormTemplateAsync(getFormTemplateRequest getFormTemplateRequest) {
            this.getFormTemplateAsync(getFormTemplateRequest, null);
        }
        
        public void getFormTemplateAsync(getFormTemplateRequest getFormTemplateRequest, object userState) {
            if ((this.getFormTemplateOperationCompleted == null)) {
                this.getFormTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFormTemplateOperationCompleted);
            }
            this.InvokeAsync("getFormTemplate", new object[] {
                        getFormTemplateRequest}, this.getFormTemplateOperationCompleted, userState);
        }
        
        private void OngetFormTemplateOperationCompleted(object arg) {
            if ((this.getFormTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFormTemplateCompleted(this, new getFormTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateReportResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public updateReportResponse updateReport([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateReportRequest updateReportRequest) {
            object[] results = this.Invoke("updateReport", new object[] {
                        updateReportRequest});
            return ((updateReportResponse)(results[0]));
        }
        
        public void updateReportAsync(updateReportRequest updateReportRequest) {
            this.updateReportAsync(updateReportRequest, null);
        }
        
        public void updateReportAsync(updateReportRequest updateReportRequest, object userState) {
            if ((this.updateReportOperationCompleted == null)) {
                this.updateReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateReportOperationCompleted);
            }
            this.InvokeAsync("updateReport", new object[] {
                        updateReportRequest}, this.updateReportOperationCompleted, userState);
        }
        
        private void OnupdateReportOperationCompleted(object arg) {
            if ((this.updateReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateReportCompleted(this, new updateReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFormResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getFormResponse getForm([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getFormRequest getFormRequest) {
            object[] results = this.Invoke("getForm", new object[] {
                        getFormRequest});
            return ((getFormResponse)(results[0]));
        }
        
        public void getFormAsync(getFormRequest getFormRequest) {
            this.getFormAsync(getFormRequest, null);
        }
        
        public void getFormAsync(getFormRequest getFormRequest, object userState) {
            if ((this.getFormOperationCompleted == null)) {
                this.getFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFormOperationCompleted);
            }
            this.InvokeAsync("getForm", new object[] {
                        getFormRequest}, this.getFormOperationCompleted, userState);
        }
        
        private void OngetFormOperationCompleted(object arg) {
            if ((this.getFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFormCompleted(this, new getFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getContentServerQueryStringResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getContentServerQueryStringResponse getContentServerQueryString([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getContentServerQueryStringRequest getContentServerQueryStringRequest) {
            object[] results = this.Invoke("getContentServerQueryString", new object[] {
                        getContentServerQueryStringRequest});
            return ((getContentServerQueryStringResponse)(results[0]));
        }
        
        public void getContentServerQueryStringAsync(getContentServerQueryStringRequest getContentServerQueryStringRequest) {
            this.getContentServerQueryStringAsync(getContentServerQueryStringRequest, null);
        }
        
        public void getContentServerQueryStringAsync(getContentServerQueryStringRequest getContentServerQueryStringRequest, object userState) {
            if ((this.getContentServerQueryStringOperationCompleted == null)) {
                this.getContentServerQueryStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetContentServerQueryStringOperationCompleted);
            }
            this.InvokeAsync("getContentServerQueryString", new object[] {
                        getContentServerQueryStringRequest}, this.getContentServerQueryStringOperationCompleted, userState);
        }
        
        private void OngetContentServerQueryStringOperationCompleted(object arg) {
            if ((this.getContentServerQueryStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getContentServerQueryStringCompleted(this, new getContentServerQueryStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void setCellProtectionRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] setCellProtectionRulesRequest setCellProtectionRulesRequest) {
            this.Invoke("setCellProtectionRules", new object[] {
                        setCellProtectionRulesRequest});
        }
        
        public void setCellProtectionRulesAsync(setCellProtectionRulesRequest setCellProtectionRulesRequest) {
            this.setCellProtectionRulesAsync(setCellProtectionRulesRequest, null);
        }
        
        public void setCellProtectionRulesAsync(setCellProtectionRulesRequest setCellProtectionRulesRequest, object userState) {
            if ((this.setCellProtectionRulesOperationCompleted == null)) {
                this.setCellProtectionRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetCellProtectionRulesOperationCompleted);
            }
            this.InvokeAsync("setCellProtectionRules", new object[] {
                        setCellProtectionRulesRequest}, this.setCellProtectionRulesOperationCompleted, userState);
        }
        
        private void OnsetCellProtectionRulesOperationCompleted(object arg) {
            if ((this.setCellProtectionRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setCellProtectionRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getForecastPromptValsXMLResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getForecastPromptValsXMLResponse getForecastPromptValsXML([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getForecastPromptValsXMLRequest getForecastPromptValsXMLRequest) {
            object[] results = this.Invoke("getForecastPromptValsXML", new object[] {
                        getForecastPromptValsXMLRequest});
            return ((getForecastPromptValsXMLResponse)(results[0]));
        }
        
        public void getForecastPromptValsXMLAsync(getForecastPromptValsXMLRequest getForecastPromptValsXMLRequest) {
            this.getForecastPromptValsXMLAsync(getForecastPromptValsXMLRequest, null);
        }
        
        public void getForecastPromptValsXMLAsync(getForecastPromptValsXMLRequest getForecastPromptValsXMLRequest, object userState) {
            if ((this.getForecastPromptValsXMLOperationCompleted == null)) {
                this.getForecastPromptValsXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetForecastPromptValsXMLOperationCompleted);
            }
            this.InvokeAsync("getForecastPromptValsXML", new object[] {
                        getForecastPromptValsXMLRequest}, this.getForecastPromptValsXMLOperationCompleted, userState);
        }
        
        private void OngetForecastPromptValsXMLOperationCompleted(object arg) {
            if ((this.getForecastPromptValsXMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getForecastPromptValsXMLCompleted(this, new getForecastPromptValsXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("reallocateTableResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public reallocateTableResponse reallocateTable([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] reallocateTableRequest reallocateTableRequest) {
            object[] results = this.Invoke("reallocateTable", new object[] {
                        reallocateTableRequest});
            return ((reallocateTableResponse)(results[0]));
        }
        
        public void reallocateTableAsync(reallocateTableRequest reallocateTableRequest) {
            this.reallocateTableAsync(reallocateTableRequest, null);
        }
        
        public void reallocateTableAsync(reallocateTableRequest reallocateTableRequest, object userState) {
            if ((this.reallocateTableOperationCompleted == null)) {
                this.reallocateTableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreallocateTableOperationCompleted);
            }
            this.InvokeAsync("reallocateTable", new object[] {
                        reallocateTableRequest}, this.reallocateTableOperationCompleted, userState);
        }
        
        private void OnreallocateTableOperationCompleted(object arg) {
            if ((this.reallocateTableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.reallocateTableCompleted(this, new reallocateTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFormIDOResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getFormIDOResponse getFormIDO([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getFormIDORequest getFormIDORequest) {
            object[] results = this.Invoke("getFormIDO", new object[] {
                        getFormIDORequest});
            return ((getFormIDOResponse)(results[0]));
        }
        
        public void getFormIDOAsync(getFormIDORequest getFormIDORequest) {
            this.getFormIDOAsync(getFormIDORequest, null);
        }
        
        public void getFormIDOAsync(getFormIDORequest getFormIDORequest, object userState) {
            if ((this.getFormIDOOperationCompleted == null)) {
                this.getFormIDOOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFormIDOOperationCompleted);
            }
            this.InvokeAsync("getFormIDO", new object[] {
                        getFormIDORequest}, this.getFormIDOOperationCompleted, userState);
        }
        
        private void OngetFormIDOOperationCompleted(object arg) {
            if ((this.getFormIDOCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFormIDOCompleted(this, new getFormIDOCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellCommentCrossingsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellCommentCrossingsResponse getCellCommentCrossings([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentCrossingsRequest getCellCommentCrossingsRequest) {
            object[] results = this.Invoke("getCellCommentCrossings", new object[] {
                        getCellCommentCrossingsRequest});
            return ((getCellCommentCrossingsResponse)(results[0]));
        }
        
        public void getCellCommentCrossingsAsync(getCellCommentCrossingsRequest getCellCommentCrossingsRequest) {
            this.getCellCommentCrossingsAsync(getCellCommentCrossingsRequest, null);
        }
        
        public void getCellCommentCrossingsAsync(getCellCommentCrossingsRequest getCellCommentCrossingsRequest, object userState) {
            if ((this.getCellCommentCrossingsOperationCompleted == null)) {
                this.getCellCommentCrossingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentCrossingsOperationCompleted);
            }
            this.InvokeAsync("getCellCommentCrossings", new object[] {
                        getCellCommentCrossingsRequest}, this.getCellCommentCrossingsOperationCompleted, userState);
        }
        
        private void OngetCellCommentCrossingsOperationCompleted(object arg) {
            if ((this.getCellCommentCrossingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentCrossingsCompleted(this, new getCellCommentCrossingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCustomAnalyticsPromptValsXMLResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCustomAnalyticsPromptValsXMLResponse getCustomAnalyticsPromptValsXML([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCustomAnalyticsPromptValsXMLRequest getCustomAnalyticsPromptValsXMLRequest) {
            object[] results = this.Invoke("getCustomAnalyticsPromptValsXML", new object[] {
                        getCustomAnalyticsPromptValsXMLRequest});
            return ((getCustomAnalyticsPromptValsXMLResponse)(results[0]));
        }
        
        public void getCustomAnalyticsPromptValsXMLAsync(getCustomAnalyticsPromptValsXMLRequest getCustomAnalyticsPromptValsXMLRequest) {
            this.getCustomAnalyticsPromptValsXMLAsync(getCustomAnalyticsPromptValsXMLRequest, null);
        }
        
        public void getCustomAnalyticsPromptValsXMLAsync(getCustomAnalyticsPromptValsXMLRequest getCustomAnalyticsPromptValsXMLRequest, object userState) {
            if ((this.getCustomAnalyticsPromptValsXMLOperationCompleted == null)) {
                this.getCustomAnalyticsPromptValsXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCustomAnalyticsPromptValsXMLOperationCompleted);
            }
            this.InvokeAsync("getCustomAnalyticsPromptValsXML", new object[] {
                        getCustomAnalyticsPromptValsXMLRequest}, this.getCustomAnalyticsPromptValsXMLOperationCompleted, userState);
        }
        
        private void OngetCustomAnalyticsPromptValsXMLOperationCompleted(object arg) {
            if ((this.getCustomAnalyticsPromptValsXMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCustomAnalyticsPromptValsXMLCompleted(this, new getCustomAnalyticsPromptValsXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setTokenResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public setTokenResponse setToken([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] setTokenRequest setTokenRequest) {
            object[] results = this.Invoke("setToken", new object[] {
                        setTokenRequest});
            return ((setTokenResponse)(results[0]));
        }
        
        public void setTokenAsync(setTokenRequest setTokenRequest) {
            this.setTokenAsync(setTokenRequest, null);
        }
        
        public void setTokenAsync(setTokenRequest setTokenRequest, object userState) {
            if ((this.setTokenOperationCompleted == null)) {
                this.setTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetTokenOperationCompleted);
            }
            this.InvokeAsync("setToken", new object[] {
                        setTokenRequest}, this.setTokenOperationCompleted, userState);
        }
        
        private void OnsetTokenOperationCompleted(object arg) {
            if ((this.setTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setTokenCompleted(this, new setTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellCommentCrossingsDPQResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getCellCommentCrossingsDPQResponse getCellCommentCrossingsDPQ([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQRequest) {
            object[] results = this.Invoke("getCellCommentCrossingsDPQ", new object[] {
                        getCellCommentCrossingsDPQRequest});
            return ((getCellCommentCrossingsDPQResponse)(results[0]));
        }
        
        public void getCellCommentCrossingsDPQAsync(getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQRequest) {
            this.getCellCommentCrossingsDPQAsync(getCellCommentCrossingsDPQRequest, null);
        }
        
        public void getCellCommentCrossingsDPQAsync(getCellCommentCrossingsDPQRequest getCellCommentCrossingsDPQRequest, object userState) {
            if ((this.getCellCommentCrossingsDPQOperationCompleted == null)) {
                this.getCellCommentCrossingsDPQOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentCrossingsDPQOperationCompleted);
            }
            this.InvokeAsync("getCellCommentCrossingsDPQ", new object[] {
                        getCellCommentCrossingsDPQRequest}, this.getCellCommentCrossingsDPQOperationCompleted, userState);
        }
        
        private void OngetCellCommentCrossingsDPQOperationCompleted(object arg) {
            if ((this.getCellCommentCrossingsDPQCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentCrossingsDPQCompleted(this, new getCellCommentCrossingsDPQCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeCellCommentsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeCellCommentsResponse removeCellComments([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeCellCommentsRequest removeCellCommentsRequest) {
            object[] results = this.Invoke("removeCellComments", new object[] {
                        removeCellCommentsRequest});
            return ((removeCellCommentsResponse)(results[0]));
        }
        
        public void removeCellCommentsAsync(removeCellCommentsRequest removeCellCommentsRequest) {
            this.removeCellCommentsAsync(removeCellCommentsRequest, null);
        }
        
        public void removeCellCommentsAsync(removeCellCommentsRequest removeCellCommentsRequest, object userState) {
            if ((this.removeCellCommentsOperationCompleted == null)) {
                this.removeCellCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveCellCommentsOperationCompleted);
            }
            this.InvokeAsync("removeCellComments", new object[] {
                        removeCellCommentsRequest}, this.removeCellCommentsOperationCompleted, userState);
        }
        
        private void OnremoveCellCommentsOperationCompleted(object arg) {
            if ((this.removeCellCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeCellCommentsCompleted(this, new removeCellCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void deleteContent([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] deleteContentRequest deleteContentRequest) {
            this.Invoke("deleteContent", new object[] {
                        deleteContentRequest});
        }
        
        public void deleteContentAsync(deleteContentRequest deleteContentRequest) {
            this.deleteContentAsync(deleteContentRequest, null);
        }
        
        public void deleteContentAsync(deleteContentRequest deleteContentRequest, object userState) {
            if ((this.deleteContentOperationCompleted == null)) {
                this.deleteContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteContentOperationCompleted);
            }
            this.InvokeAsync("deleteContent", new object[] {
                        deleteContentRequest}, this.deleteContentOperationCompleted, userState);
        }
        
        private void OndeleteContentOperationCompleted(object arg) {
            if ((this.deleteContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteContentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createIMAPResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public createIMAPResponse createIMAP([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] createIMAPRequest createIMAPRequest) {
            object[] results = this.Invoke("createIMAP", new object[] {
                        createIMAPRequest});
            return ((createIMAPResponse)(results[0]));
        }
        
        public void createIMAPAsync(createIMAPRequest createIMAPRequest) {
            this.createIMAPAsync(createIMAPRequest, null);
        }
        
        public void createIMAPAsync(createIMAPRequest createIMAPRequest, object userState) {
            if ((this.createIMAPOperationCompleted == null)) {
                this.createIMAPOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateIMAPOperationCompleted);
            }
            this.InvokeAsync("createIMAP", new object[] {
                        createIMAPRequest}, this.createIMAPOperationCompleted, userState);
        }
        
        private void OncreateIMAPOperationCompleted(object arg) {
            if ((this.createIMAPCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createIMAPCompleted(this, new createIMAPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void deleteCellRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] deleteCellRulesRequest deleteCellRulesRequest) {
            this.Invoke("deleteCellRules", new object[] {
                        deleteCellRulesRequest});
        }
        
        public void deleteCellRulesAsync(deleteCellRulesRequest deleteCellRulesRequest) {
            this.deleteCellRulesAsync(deleteCellRulesRequest, null);
        }
        
        public void deleteCellRulesAsync(deleteCellRulesRequest deleteCellRulesRequest, object userState) {
            if ((this.deleteCellRulesOperationCompleted == null)) {
                this.deleteCellRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteCellRulesOperationCompleted);
            }
            this.InvokeAsync("deleteCellRules", new object[] {
                        deleteCellRulesRequest}, this.deleteCellRulesOperationCompleted, userState);
        }
        
        private void OndeleteCellRulesOperationCompleted(object arg) {
            if ((this.deleteCellRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteCellRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getCellCommentsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("cellCommentList", IsNullable=false)]
        public CellCommentsDTO[] getCellComments([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getCellCommentsRequest getCellCommentsRequest) {
            object[] results = this.Invoke("getCellComments", new object[] {
                        getCellCommentsRequest});
            return ((CellCommentsDTO[])(results[0]));
        }
        
        public void getCellCommentsAsync(getCellCommentsRequest getCellCommentsRequest) {
            this.getCellCommentsAsync(getCellCommentsRequest, null);
        }
        
        public void getCellCommentsAsync(getCellCommentsRequest getCellCommentsRequest, object userState) {
            if ((this.getCellCommentsOperationCompleted == null)) {
                this.getCellCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellCommentsOperationCompleted);
            }
            this.InvokeAsync("getCellComments", new object[] {
                        getCellCommentsRequest}, this.getCellCommentsOperationCompleted, userState);
        }
        
        private void OngetCellCommentsOperationCompleted(object arg) {
            if ((this.getCellCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellCommentsCompleted(this, new getCellCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void setSupplementalDetailsScope([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] setSupplementalDetailsScopeRequest setSupplementalDetailsScopeRequest) {
            this.Invoke("setSupplementalDetailsScope", new object[] {
                        setSupplementalDetailsScopeRequest});
        }
        
        public void setSupplementalDetailsScopeAsync(setSupplementalDetailsScopeRequest setSupplementalDetailsScopeRequest) {
            this.setSupplementalDetailsScopeAsync(setSupplementalDetailsScopeRequest, null);
        }
        
        public void setSupplementalDetailsScopeAsync(setSupplementalDetailsScopeRequest setSupplementalDetailsScopeRequest, object userState) {
            if ((this.setSupplementalDetailsScopeOperationCompleted == null)) {
                this.setSupplementalDetailsScopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSupplementalDetailsScopeOperationCompleted);
            }
            this.InvokeAsync("setSupplementalDetailsScope", new object[] {
                        setSupplementalDetailsScopeRequest}, this.setSupplementalDetailsScopeOperationCompleted, userState);
        }
        
        private void OnsetSupplementalDetailsScopeOperationCompleted(object arg) {
            if ((this.setSupplementalDetailsScopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSupplementalDetailsScopeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeCellCommentsByReportResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public removeCellCommentsByReportResponse removeCellCommentsByReport([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] removeCellCommentsByReportRequest removeCellCommentsByReportRequest) {
            object[] results = this.Invoke("removeCellCommentsByReport", new object[] {
                        removeCellCommentsByReportRequest});
            return ((removeCellCommentsByReportResponse)(results[0]));
        }
        
        public void removeCellCommentsByReportAsync(removeCellCommentsByReportRequest removeCellCommentsByReportRequest) {
            this.removeCellCommentsByReportAsync(removeCellCommentsByReportRequest, null);
        }
        
        public void removeCellCommentsByReportAsync(removeCellCommentsByReportRequest removeCellCommentsByReportRequest, object userState) {
            if ((this.removeCellCommentsByReportOperationCompleted == null)) {
                this.removeCellCommentsByReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveCellCommentsByReportOperationCompleted);
            }
            this.InvokeAsync("removeCellCommentsByReport", new object[] {
                        removeCellCommentsByReportRequest}, this.removeCellCommentsByReportOperationCompleted, userState);
        }
        
        private void OnremoveCellCommentsByReportOperationCompleted(object arg) {
            if ((this.removeCellCommentsByReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeCellCommentsByReportCompleted(this, new removeCellCommentsByReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getEmailHostResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getEmailHostResponse getEmailHost([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getEmailHostRequest getEmailHostRequest) {
            object[] results = this.Invoke("getEmailHost", new object[] {
                        getEmailHostRequest});
            return ((getEmailHostResponse)(results[0]));
        }
        
        public void getEmailHostAsync(getEmailHostRequest getEmailHostRequest) {
            this.getEmailHostAsync(getEmailHostRequest, null);
        }
        
        public void getEmailHostAsync(getEmailHostRequest getEmailHostRequest, object userState) {
            if ((this.getEmailHostOperationCompleted == null)) {
                this.getEmailHostOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEmailHostOperationCompleted);
            }
            this.InvokeAsync("getEmailHost", new object[] {
                        getEmailHostRequest}, this.getEmailHostOperationCompleted, userState);
        }
        
        private void OngetEmailHostOperationCompleted(object arg) {
            if ((this.getEmailHostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEmailHostCompleted(this, new getEmailHostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getContentServerUrlResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getContentServerUrlResponse getContentServerUrl([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getContentServerUrlRequest getContentServerUrlRequest) {
            object[] results = this.Invoke("getContentServerUrl", new object[] {
                        getContentServerUrlRequest});
            return ((getContentServerUrlResponse)(results[0]));
        }
        
        public void getContentServerUrlAsync(getContentServerUrlRequest getContentServerUrlRequest) {
            this.getContentServerUrlAsync(getContentServerUrlRequest, null);
        }
        
        public void getContentServerUrlAsync(getContentServerUrlRequest getContentServerUrlRequest, object userState) {
            if ((this.getContentServerUrlOperationCompleted == null)) {
                this.getContentServerUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetContentServerUrlOperationCompleted);
            }
            this.InvokeAsync("getContentServerUrl", new object[] {
                        getContentServerUrlRequest}, this.getContentServerUrlOperationCompleted, userState);
        }
        
        private void OngetContentServerUrlOperationCompleted(object arg) {
            if ((this.getContentServerUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getContentServerUrlCompleted(this, new getContentServerUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createCellCommentResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public createCellCommentResponse createCellComment([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] createCellCommentRequest createCellCommentRequest) {
            object[] results = this.Invoke("createCellComment", new object[] {
                        createCellCommentRequest});
            return ((createCellCommentResponse)(results[0]));
        }
        
        public void createCellCommentAsync(createCellCommentRequest createCellCommentRequest) {
            this.createCellCommentAsync(createCellCommentRequest, null);
        }
        
        public void createCellCommentAsync(createCellCommentRequest createCellCommentRequest, object userState) {
            if ((this.createCellCommentOperationCompleted == null)) {
                this.createCellCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateCellCommentOperationCompleted);
            }
            this.InvokeAsync("createCellComment", new object[] {
                        createCellCommentRequest}, this.createCellCommentOperationCompleted, userState);
        }
        
        private void OncreateCellCommentOperationCompleted(object arg) {
            if ((this.createCellCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createCellCommentCompleted(this, new createCellCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getVCubeStatusByCodeResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getVCubeStatusByCodeResponse getVCubeStatusByCode([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest) {
            object[] results = this.Invoke("getVCubeStatusByCode", new object[] {
                        getVCubeStatusByCodeRequest});
            return ((getVCubeStatusByCodeResponse)(results[0]));
        }
        
        public void getVCubeStatusByCodeAsync(getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest) {
            this.getVCubeStatusByCodeAsync(getVCubeStatusByCodeRequest, null);
        }
        
        public void getVCubeStatusByCodeAsync(getVCubeStatusByCodeRequest getVCubeStatusByCodeRequest, object userState) {
            if ((this.getVCubeStatusByCodeOperationCompleted == null)) {
                this.getVCubeStatusByCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVCubeStatusByCodeOperationCompleted);
            }
            this.InvokeAsync("getVCubeStatusByCode", new object[] {
                        getVCubeStatusByCodeRequest}, this.getVCubeStatusByCodeOperationCompleted, userState);
        }
        
        private void OngetVCubeStatusByCodeOperationCompleted(object arg) {
            if ((this.getVCubeStatusByCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVCubeStatusByCodeCompleted(this, new getVCubeStatusByCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getChangedMetadataChecksumsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getChangedMetadataChecksumsResponse getChangedMetadataChecksums([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] ChangedMetadataRequest[] getChangedMetadataChecksumsRequest) {
            object[] results = this.Invoke("getChangedMetadataChecksums", new object[] {
                        getChangedMetadataChecksumsRequest});
            return ((getChangedMetadataChecksumsResponse)(results[0]));
        }
        
        public void getChangedMetadataChecksumsAsync(ChangedMetadataRequest[] getChangedMetadataChecksumsRequest) {
            this.getChangedMetadataChecksumsAsync(getChangedMetadataChecksumsRequest, null);
        }
        
        public void getChangedMetadataChecksumsAsync(ChangedMetadataRequest[] getChangedMetadataChecksumsRequest, object userState) {
            if ((this.getChangedMetadataChecksumsOperationCompleted == null)) {
                this.getChangedMetadataChecksumsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetChangedMetadataChecksumsOperationCompleted);
            }
            this.InvokeAsync("getChangedMetadataChecksums", new object[] {
                        getChangedMetadataChecksumsRequest}, this.getChangedMetadataChecksumsOperationCompleted, userState);
        }
        
        private void OngetChangedMetadataChecksumsOperationCompleted(object arg) {
            if ((this.getChangedMetadataChecksumsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getChangedMetadataChecksumsCompleted(this, new getChangedMetadataChecksumsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void setCellCommentManagerDebugEnabled([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] setCellCommentManagerDebugEnabledRequest setCellCommentManagerDebugEnabledRequest) {
            this.Invoke("setCellCommentManagerDebugEnabled", new object[] {
                        setCellCommentManagerDebugEnabledRequest});
        }
        
        public void setCellCommentManagerDebugEnabledAsync(setCellCommentManagerDebugEnabledRequest setCellCommentManagerDebugEnabledRequest) {
            this.setCellCommentManagerDebugEnabledAsync(setCellCommentManagerDebugEnabledRequest, null);
        }
        
        public void setCellCommentManagerDebugEnabledAsync(setCellCommentManagerDebugEnabledRequest setCellCommentManagerDebugEnabledRequest, object userState) {
            if ((this.setCellCommentManagerDebugEnabledOperationCompleted == null)) {
                this.setCellCommentManagerDebugEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetCellCommentManagerDebugEnabledOperationCompleted);
            }
            this.InvokeAsync("setCellCommentManagerDebugEnabled", new object[] {
                        setCellCommentManagerDebugEnabledRequest}, this.setCellCommentManagerDebugEnabledOperationCompleted, userState);
        }
        
        private void OnsetCellCommentManagerDebugEnabledOperationCompleted(object arg) {
            if ((this.setCellCommentManagerDebugEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setCellCommentManagerDebugEnabledCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("isFormLockedResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public isFormLockedResponse isFormLocked([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] isFormLockedRequest isFormLockedRequest) {
            object[] results = this.Invoke("isFormLocked", new object[] {
                        isFormLockedRequest});
            return ((isFormLockedResponse)(results[0]));
        }
        
        public void isFormLockedAsync(isFormLockedRequest isFormLockedRequest) {
            this.isFormLockedAsync(isFormLockedRequest, null);
        }
        
        public void isFormLockedAsync(isFormLockedRequest isFormLockedRequest, object userState) {
            if ((this.isFormLockedOperationCompleted == null)) {
                this.isFormLockedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisFormLockedOperationCompleted);
            }
            this.InvokeAsync("isFormLocked", new object[] {
                        isFormLockedRequest}, this.isFormLockedOperationCompleted, userState);
        }
        
        private void OnisFormLockedOperationCompleted(object arg) {
            if ((this.isFormLockedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isFormLockedCompleted(this, new isFormLockedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createReportResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public createReportResponse createReport([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] createReportRequest createReportRequest) {
            object[] results = this.Invoke("createReport", new object[] {
                        createReportRequest});
            return ((createReportResponse)(results[0]));
        }
        
        public void createReportAsync(createReportRequest createReportRequest) {
            this.createReportAsync(createReportRequest, null);
        }
        
        public void createReportAsync(createReportRequest createReportRequest, object userState) {
            if ((this.createReportOperationCompleted == null)) {
                this.createReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateReportOperationCompleted);
            }
            this.InvokeAsync("createReport", new object[] {
                        createReportRequest}, this.createReportOperationCompleted, userState);
        }
        
        private void OncreateReportOperationCompleted(object arg) {
            if ((this.createReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createReportCompleted(this, new createReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getStoredProcessListResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getStoredProcessListResponse getStoredProcessList([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getStoredProcessListRequest getStoredProcessListRequest) {
            object[] results = this.Invoke("getStoredProcessList", new object[] {
                        getStoredProcessListRequest});
            return ((getStoredProcessListResponse)(results[0]));
        }
        
        public void getStoredProcessListAsync(getStoredProcessListRequest getStoredProcessListRequest) {
            this.getStoredProcessListAsync(getStoredProcessListRequest, null);
        }
        
        public void getStoredProcessListAsync(getStoredProcessListRequest getStoredProcessListRequest, object userState) {
            if ((this.getStoredProcessListOperationCompleted == null)) {
                this.getStoredProcessListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetStoredProcessListOperationCompleted);
            }
            this.InvokeAsync("getStoredProcessList", new object[] {
                        getStoredProcessListRequest}, this.getStoredProcessListOperationCompleted, userState);
        }
        
        private void OngetStoredProcessListOperationCompleted(object arg) {
            if ((this.getStoredProcessListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStoredProcessListCompleted(this, new getStoredProcessListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("runCustomAnalyticsResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public runCustomAnalyticsResponse runCustomAnalytics([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] runCustomAnalyticsRequest runCustomAnalyticsRequest) {
            object[] results = this.Invoke("runCustomAnalytics", new object[] {
                        runCustomAnalyticsRequest});
            return ((runCustomAnalyticsResponse)(results[0]));
        }
        
        public void runCustomAnalyticsAsync(runCustomAnalyticsRequest runCustomAnalyticsRequest) {
            this.runCustomAnalyticsAsync(runCustomAnalyticsRequest, null);
        }
        
        public void runCustomAnalyticsAsync(runCustomAnalyticsRequest runCustomAnalyticsRequest, object userState) {
            if ((this.runCustomAnalyticsOperationCompleted == null)) {
                this.runCustomAnalyticsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrunCustomAnalyticsOperationCompleted);
            }
            this.InvokeAsync("runCustomAnalytics", new object[] {
                        runCustomAnalyticsRequest}, this.runCustomAnalyticsOperationCompleted, userState);
        }
        
        private void OnrunCustomAnalyticsOperationCompleted(object arg) {
            if ((this.runCustomAnalyticsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.runCustomAnalyticsCompleted(this, new runCustomAnalyticsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSupplementalScheduleIdResponse", Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
        public getSupplementalScheduleIdResponse getSupplementalScheduleId([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] getSupplementalScheduleIdRequest getSupplementalScheduleIdRequest) {
            object[] results = this.Invoke("getSupplementalScheduleId", new object[] {
                        getSupplementalScheduleIdRequest});
            return ((getSupplementalScheduleIdResponse)(results[0]));
        }
        
        public void getSupplementalScheduleIdAsync(getSupplementalScheduleIdRequest getSupplementalScheduleIdRequest) {
            this.getSupplementalScheduleIdAsync(getSupplementalScheduleIdRequest, null);
        }
        
        public void getSupplementalScheduleIdAsync(getSupplementalScheduleIdRequest getSupplementalScheduleIdRequest, object userState) {
            if ((this.getSupplementalScheduleIdOperationCompleted == null)) {
                this.getSupplementalScheduleIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSupplementalScheduleIdOperationCompleted);
            }
            this.InvokeAsync("getSupplementalScheduleId", new object[] {
                        getSupplementalScheduleIdRequest}, this.getSupplementalScheduleIdOperationCompleted, userState);
        }
        
        private void OngetSupplementalScheduleIdOperationCompleted(object arg) {
            if ((this.getSupplementalScheduleIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSupplementalScheduleIdCompleted(this, new getSupplementalScheduleIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare, OneWay=true)]
        public void updateFormSetCellRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")] updateFormSetCellRulesRequest updateFormSetCellRulesRequest) {
            this.Invoke("updateFormSetCellRules", new object[] {
                        updateFormSetCellRulesRequest});
        }
        
        public void updateFormSetCellRulesAsync(updateFormSetCellRulesRequest updateFormSetCellRulesRequest) {
            this.updateFormSetCellRulesAsync(updateFormSetCellRulesRequest, null);
        }
        
        public void updateFormSetCellRulesAsync(updateFormSetCellRulesRequest updateFormSetCellRulesRequest, object userState) {
            if ((this.updateFormSetCellRulesOperationCompleted == null)) {
                this.updateFormSetCellRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateFormSetCellRulesOperationCompleted);
            }
            this.InvokeAsync("updateFormSetCellRules", new object[] {
                        updateFormSetCellRulesRequest}, this.updateFormSetCellRulesOperationCompleted, userState);
        }
        
        private void OnupdateFormSetCellRulesOperationCompleted(object arg) {
            if ((this.updateFormSetCellRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateFormSetCellRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
