namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    using System.Diagnostics;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ODCSExcelSoap11", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberDimensionTypeIdSet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WritebackOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberDetailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseEntityID))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DTO))]
    public class ODCSWebService : GARRETRA.FM.Common.SOAPService, ODCSWebServiceInterface {
        
        private System.Threading.SendOrPostCallback getCellProtectionRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getHierarchyMemberPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getHierarchyMemberPropertyValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMemberInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getHierarchyMemberRelationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFormulaDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellMetadataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPropertyIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLocaleIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback findMemberIdsByRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMemberIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVCubeDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCompressedRatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCellTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCurrentDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getValidSliceOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUniqueHierarchyMemberPropertyValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDimensionMemberIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getAllCellProtectionRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPropertyDetailsOperationCompleted;

        private System.Threading.SendOrPostCallback getWritebackOrderOperationCompleted;

        private System.Threading.SendOrPostCallback getMembersFilteredByVisibilityRulesOperationCompleted;

        private System.Threading.SendOrPostCallback executeCubeQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback findMemberIdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getAllCellMetadataOperationCompleted;
        
        private System.Threading.SendOrPostCallback getRuleParticipationDimensionTypeIdsOperationCompleted;

        private System.Threading.SendOrPostCallback getRatesOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public ODCSWebService(string entireURL, string ticketGrantingTicket)
            : base(entireURL, ticketGrantingTicket, false)
        {
            if (IsLocalFileSystemWebService(this.Url))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((IsLocalFileSystemWebService(base.Url) 
                            && (this.useDefaultCredentialsSetExplicitly == false) 
                            && (IsLocalFileSystemWebService(value) == false))) {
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
        
        /// <remarks/>
        public event getCellProtectionRulesCompletedEventHandler getCellProtectionRulesCompleted;
        
        /// <remarks/>
        public event getHierarchyMemberPropertiesCompletedEventHandler getHierarchyMemberPropertiesCompleted;
        
        /// <remarks/>
        public event getHierarchyMemberPropertyValuesCompletedEventHandler getHierarchyMemberPropertyValuesCompleted;
        
        /// <remarks/>
        public event executeQueryCompletedEventHandler executeQueryCompleted;
        
        /// <remarks/>
        public event getMemberInfoCompletedEventHandler getMemberInfoCompleted;
        
        /// <remarks/>
        public event getHierarchyMemberRelationsCompletedEventHandler getHierarchyMemberRelationsCompleted;
        
        /// <remarks/>
        public event getFormulaDetailsCompletedEventHandler getFormulaDetailsCompleted;
        
        /// <remarks/>
        public event getCellMetadataCompletedEventHandler getCellMetadataCompleted;
        
        /// <remarks/>
        public event getPropertyIdsCompletedEventHandler getPropertyIdsCompleted;
        
        /// <remarks/>
        public event getLocaleIdsCompletedEventHandler getLocaleIdsCompleted;
        
        /// <remarks/>
        public event findMemberIdsByRuleCompletedEventHandler findMemberIdsByRuleCompleted;
        
        /// <remarks/>
        public event getMemberIdsCompletedEventHandler getMemberIdsCompleted;
        
        /// <remarks/>
        public event getVCubeDetailsCompletedEventHandler getVCubeDetailsCompleted;
        
        /// <remarks/>
        public event getCompressedRatesCompletedEventHandler getCompressedRatesCompleted;
        
        /// <remarks/>
        public event getCellTypesCompletedEventHandler getCellTypesCompleted;
        
        /// <remarks/>
        public event getCurrentDateTimeCompletedEventHandler getCurrentDateTimeCompleted;
        
        /// <remarks/>
        public event getValidSliceCompletedEventHandler getValidSliceCompleted;
        
        /// <remarks/>
        public event getUniqueHierarchyMemberPropertyValuesCompletedEventHandler getUniqueHierarchyMemberPropertyValuesCompleted;
        
        /// <remarks/>
        public event getDimensionMemberIdsCompletedEventHandler getDimensionMemberIdsCompleted;
        
        /// <remarks/>
        public event getAllCellProtectionRulesCompletedEventHandler getAllCellProtectionRulesCompleted;
        
        /// <remarks/>
        public event getPropertyDetailsCompletedEventHandler getPropertyDetailsCompleted;

        /// <remarks/>
        public event getWritebackOrderCompletedEventHandler getWritebackOrderCompleted;

        /// <remarks/>
        public event getMembersFilteredByVisibilityRulesCompletedEventHandler getMembersFilteredByVisibilityRulesCompleted;

        /// <remarks/>
        public event executeCubeQueryCompletedEventHandler executeCubeQueryCompleted;
        
        /// <remarks/>
        public event findMemberIdsCompletedEventHandler findMemberIdsCompleted;
        
        /// <remarks/>
        public event getAllCellMetadataCompletedEventHandler getAllCellMetadataCompleted;
        
        /// <remarks/>
        public event getRuleParticipationDimensionTypeIdsCompletedEventHandler getRuleParticipationDimensionTypeIdsCompleted;

        public event getRatesCompletedEventHandler getRatesCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getCellProtectionRulesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("cellProtectionRuleList", IsNullable=false)]
        public CellProtectionRuleDTO[] getCellProtectionRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getCellProtectionRulesRequest getCellProtectionRulesRequest) {
            object[] results = this.Invoke("getCellProtectionRules", new object[] {
                        getCellProtectionRulesRequest});
            return ((CellProtectionRuleDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void getCellProtectionRulesAsync(getCellProtectionRulesRequest getCellProtectionRulesRequest) {
            this.getCellProtectionRulesAsync(getCellProtectionRulesRequest, null);
        }
        
        /// <remarks/>
        public void getCellProtectionRulesAsync(getCellProtectionRulesRequest getCellProtectionRulesRequest, object userState) {
            if ((this.getCellProtectionRulesOperationCompleted == null)) {
                this.getCellProtectionRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellProtectionRulesOperationCompleted);
            }
            this.InvokeAsync("getCellProtectionRules", new object[] {
                        getCellProtectionRulesRequest}, this.getCellProtectionRulesOperationCompleted, userState);
        }
        
        private void OngetCellProtectionRulesOperationCompleted(object arg) {
            if ((this.getCellProtectionRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellProtectionRulesCompleted(this, new getCellProtectionRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getHierarchyMemberPropertiesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public HierarchyMemberPropertyResponse[] getHierarchyMemberProperties([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest) {
            object[] results = this.Invoke("getHierarchyMemberProperties", new object[] {
                        getHierarchyMemberPropertiesRequest});
            return ((HierarchyMemberPropertyResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getHierarchyMemberPropertiesAsync(getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest) {
            this.getHierarchyMemberPropertiesAsync(getHierarchyMemberPropertiesRequest, null);
        }
        
        /// <remarks/>
        public void getHierarchyMemberPropertiesAsync(getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest, object userState) {
            if ((this.getHierarchyMemberPropertiesOperationCompleted == null)) {
                this.getHierarchyMemberPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetHierarchyMemberPropertiesOperationCompleted);
            }
            this.InvokeAsync("getHierarchyMemberProperties", new object[] {
                        getHierarchyMemberPropertiesRequest}, this.getHierarchyMemberPropertiesOperationCompleted, userState);
        }
        
        private void OngetHierarchyMemberPropertiesOperationCompleted(object arg) {
            if ((this.getHierarchyMemberPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getHierarchyMemberPropertiesCompleted(this, new getHierarchyMemberPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getHierarchyMemberPropertyValuesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public HierarchyMemberPropertyValueResponse[] getHierarchyMemberPropertyValues([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest) {
            object[] results = this.Invoke("getHierarchyMemberPropertyValues", new object[] {
                        getHierarchyMemberPropertyValuesRequest});
            return ((HierarchyMemberPropertyValueResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getHierarchyMemberPropertyValuesAsync(getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest) {
            this.getHierarchyMemberPropertyValuesAsync(getHierarchyMemberPropertyValuesRequest, null);
        }
        
        /// <remarks/>
        public void getHierarchyMemberPropertyValuesAsync(getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest, object userState) {
            if ((this.getHierarchyMemberPropertyValuesOperationCompleted == null)) {
                this.getHierarchyMemberPropertyValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetHierarchyMemberPropertyValuesOperationCompleted);
            }
            this.InvokeAsync("getHierarchyMemberPropertyValues", new object[] {
                        getHierarchyMemberPropertyValuesRequest}, this.getHierarchyMemberPropertyValuesOperationCompleted, userState);
        }
        
        private void OngetHierarchyMemberPropertyValuesOperationCompleted(object arg) {
            if ((this.getHierarchyMemberPropertyValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getHierarchyMemberPropertyValuesCompleted(this, new getHierarchyMemberPropertyValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("executeQueryResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public executeQueryResponse executeQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] executeQueryRequest executeQueryRequest) {
            object[] results = this.Invoke("executeQuery", new object[] {
                        executeQueryRequest});
            return ((executeQueryResponse)(results[0]));
        }
        
        /// <remarks/>
        public void executeQueryAsync(executeQueryRequest executeQueryRequest) {
            this.executeQueryAsync(executeQueryRequest, null);
        }
        
        /// <remarks/>
        public void executeQueryAsync(executeQueryRequest executeQueryRequest, object userState) {
            if ((this.executeQueryOperationCompleted == null)) {
                this.executeQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteQueryOperationCompleted);
            }
            this.InvokeAsync("executeQuery", new object[] {
                        executeQueryRequest}, this.executeQueryOperationCompleted, userState);
        }
        
        private void OnexecuteQueryOperationCompleted(object arg) {
            if ((this.executeQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.executeQueryCompleted(this, new executeQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMemberInfoResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getMemberInfoResponse getMemberInfo([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getMemberInfoRequest getMemberInfoRequest) {
            object[] results = this.Invoke("getMemberInfo", new object[] {
                        getMemberInfoRequest});
            return ((getMemberInfoResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getMemberInfoAsync(getMemberInfoRequest getMemberInfoRequest) {
            this.getMemberInfoAsync(getMemberInfoRequest, null);
        }
        
        /// <remarks/>
        public void getMemberInfoAsync(getMemberInfoRequest getMemberInfoRequest, object userState) {
            if ((this.getMemberInfoOperationCompleted == null)) {
                this.getMemberInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMemberInfoOperationCompleted);
            }
            this.InvokeAsync("getMemberInfo", new object[] {
                        getMemberInfoRequest}, this.getMemberInfoOperationCompleted, userState);
        }
        
        private void OngetMemberInfoOperationCompleted(object arg) {
            if ((this.getMemberInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMemberInfoCompleted(this, new getMemberInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getHierarchyMemberRelationsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public HierarchyMemberRelationsResponse[] getHierarchyMemberRelations([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] MemberRelationsRequest[] getHierarchyMemberRelationsRequest) {
            object[] results = this.Invoke("getHierarchyMemberRelations", new object[] {
                        getHierarchyMemberRelationsRequest});
            return ((HierarchyMemberRelationsResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getHierarchyMemberRelationsAsync(MemberRelationsRequest[] getHierarchyMemberRelationsRequest) {
            this.getHierarchyMemberRelationsAsync(getHierarchyMemberRelationsRequest, null);
        }
        
        /// <remarks/>
        public void getHierarchyMemberRelationsAsync(MemberRelationsRequest[] getHierarchyMemberRelationsRequest, object userState) {
            if ((this.getHierarchyMemberRelationsOperationCompleted == null)) {
                this.getHierarchyMemberRelationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetHierarchyMemberRelationsOperationCompleted);
            }
            this.InvokeAsync("getHierarchyMemberRelations", new object[] {
                        getHierarchyMemberRelationsRequest}, this.getHierarchyMemberRelationsOperationCompleted, userState);
        }
        
        private void OngetHierarchyMemberRelationsOperationCompleted(object arg) {
            if ((this.getHierarchyMemberRelationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getHierarchyMemberRelationsCompleted(this, new getHierarchyMemberRelationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFormulaDetailsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getFormulaDetailsResponse getFormulaDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getFormulaDetailsRequest getFormulaDetailsRequest) {
            object[] results = this.Invoke("getFormulaDetails", new object[] {
                        getFormulaDetailsRequest});
            return ((getFormulaDetailsResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getFormulaDetailsAsync(getFormulaDetailsRequest getFormulaDetailsRequest) {
            this.getFormulaDetailsAsync(getFormulaDetailsRequest, null);
        }
        
        /// <remarks/>
        public void getFormulaDetailsAsync(getFormulaDetailsRequest getFormulaDetailsRequest, object userState) {
            if ((this.getFormulaDetailsOperationCompleted == null)) {
                this.getFormulaDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFormulaDetailsOperationCompleted);
            }
            this.InvokeAsync("getFormulaDetails", new object[] {
                        getFormulaDetailsRequest}, this.getFormulaDetailsOperationCompleted, userState);
        }
        
        private void OngetFormulaDetailsOperationCompleted(object arg) {
            if ((this.getFormulaDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFormulaDetailsCompleted(this, new getFormulaDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCellMetadataResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getCellMetadataResponse getCellMetadata([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getCellMetadataRequest getCellMetadataRequest) {
            object[] results = this.Invoke("getCellMetadata", new object[] {
                        getCellMetadataRequest});
            return ((getCellMetadataResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getCellMetadataAsync(getCellMetadataRequest getCellMetadataRequest) {
            this.getCellMetadataAsync(getCellMetadataRequest, null);
        }
        
        /// <remarks/>
        public void getCellMetadataAsync(getCellMetadataRequest getCellMetadataRequest, object userState) {
            if ((this.getCellMetadataOperationCompleted == null)) {
                this.getCellMetadataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellMetadataOperationCompleted);
            }
            this.InvokeAsync("getCellMetadata", new object[] {
                        getCellMetadataRequest}, this.getCellMetadataOperationCompleted, userState);
        }
        
        private void OngetCellMetadataOperationCompleted(object arg) {
            if ((this.getCellMetadataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellMetadataCompleted(this, new getCellMetadataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getPropertyIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("propertyIdList", IsNullable=false)]
        public int[] getPropertyIds([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("propertyCodeList", IsNullable=false)] string[] getPropertyIdsRequest) {
            object[] results = this.Invoke("getPropertyIds", new object[] {
                        getPropertyIdsRequest});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void getPropertyIdsAsync(string[] getPropertyIdsRequest) {
            this.getPropertyIdsAsync(getPropertyIdsRequest, null);
        }
        
        /// <remarks/>
        public void getPropertyIdsAsync(string[] getPropertyIdsRequest, object userState) {
            if ((this.getPropertyIdsOperationCompleted == null)) {
                this.getPropertyIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPropertyIdsOperationCompleted);
            }
            this.InvokeAsync("getPropertyIds", new object[] {
                        getPropertyIdsRequest}, this.getPropertyIdsOperationCompleted, userState);
        }
        
        private void OngetPropertyIdsOperationCompleted(object arg) {
            if ((this.getPropertyIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPropertyIdsCompleted(this, new getPropertyIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getLocaleIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("localeIdList", IsNullable=false)]
        public int[] getLocaleIds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getLocaleIdsRequest getLocaleIdsRequest) {
            object[] results = this.Invoke("getLocaleIds", new object[] {
                        getLocaleIdsRequest});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void getLocaleIdsAsync(getLocaleIdsRequest getLocaleIdsRequest) {
            this.getLocaleIdsAsync(getLocaleIdsRequest, null);
        }
        
        /// <remarks/>
        public void getLocaleIdsAsync(getLocaleIdsRequest getLocaleIdsRequest, object userState) {
            if ((this.getLocaleIdsOperationCompleted == null)) {
                this.getLocaleIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLocaleIdsOperationCompleted);
            }
            this.InvokeAsync("getLocaleIds", new object[] {
                        getLocaleIdsRequest}, this.getLocaleIdsOperationCompleted, userState);
        }
        
        private void OngetLocaleIdsOperationCompleted(object arg) {
            if ((this.getLocaleIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLocaleIdsCompleted(this, new getLocaleIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("findMemberIdsByRuleResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public findMemberIdsByRuleResponse findMemberIdsByRule([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] findMemberIdsByRuleRequest findMemberIdsByRuleRequest) {
            object[] results = this.Invoke("findMemberIdsByRule", new object[] {
                        findMemberIdsByRuleRequest});
            return ((findMemberIdsByRuleResponse)(results[0]));
        }
        
        /// <remarks/>
        public void findMemberIdsByRuleAsync(findMemberIdsByRuleRequest findMemberIdsByRuleRequest) {
            this.findMemberIdsByRuleAsync(findMemberIdsByRuleRequest, null);
        }
        
        /// <remarks/>
        public void findMemberIdsByRuleAsync(findMemberIdsByRuleRequest findMemberIdsByRuleRequest, object userState) {
            if ((this.findMemberIdsByRuleOperationCompleted == null)) {
                this.findMemberIdsByRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfindMemberIdsByRuleOperationCompleted);
            }
            this.InvokeAsync("findMemberIdsByRule", new object[] {
                        findMemberIdsByRuleRequest}, this.findMemberIdsByRuleOperationCompleted, userState);
        }
        
        private void OnfindMemberIdsByRuleOperationCompleted(object arg) {
            if ((this.findMemberIdsByRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findMemberIdsByRuleCompleted(this, new findMemberIdsByRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getMemberIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("compressedMemberIdsList", IsNullable=false)]
        public string[] getMemberIds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getMemberIdsRequest getMemberIdsRequest) {
            object[] results = this.Invoke("getMemberIds", new object[] {
                        getMemberIdsRequest});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void getMemberIdsAsync(getMemberIdsRequest getMemberIdsRequest) {
            this.getMemberIdsAsync(getMemberIdsRequest, null);
        }
        
        /// <remarks/>
        public void getMemberIdsAsync(getMemberIdsRequest getMemberIdsRequest, object userState) {
            if ((this.getMemberIdsOperationCompleted == null)) {
                this.getMemberIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMemberIdsOperationCompleted);
            }
            this.InvokeAsync("getMemberIds", new object[] {
                        getMemberIdsRequest}, this.getMemberIdsOperationCompleted, userState);
        }
        
        private void OngetMemberIdsOperationCompleted(object arg) {
            if ((this.getMemberIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMemberIdsCompleted(this, new getMemberIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getVCubeDetailsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public VCubeResponse[] getVCubeDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getVCubeDetailsRequest getVCubeDetailsRequest) {
            object[] results = this.Invoke("getVCubeDetails", new object[] {
                        getVCubeDetailsRequest});
            return ((VCubeResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getVCubeDetailsAsync(getVCubeDetailsRequest getVCubeDetailsRequest) {
            this.getVCubeDetailsAsync(getVCubeDetailsRequest, null);
        }
        
        /// <remarks/>
        public void getVCubeDetailsAsync(getVCubeDetailsRequest getVCubeDetailsRequest, object userState) {
            if ((this.getVCubeDetailsOperationCompleted == null)) {
                this.getVCubeDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVCubeDetailsOperationCompleted);
            }
            this.InvokeAsync("getVCubeDetails", new object[] {
                        getVCubeDetailsRequest}, this.getVCubeDetailsOperationCompleted, userState);
        }
        
        private void OngetVCubeDetailsOperationCompleted(object arg) {
            if ((this.getVCubeDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVCubeDetailsCompleted(this, new getVCubeDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getCompressedRatesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public RateResponse[] getCompressedRates([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] CompressedRateRequest[] getCompressedRatesRequest) {
            object[] results = this.Invoke("getCompressedRates", new object[] {
                        getCompressedRatesRequest});
            return ((RateResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getCompressedRatesAsync(CompressedRateRequest[] getCompressedRatesRequest) {
            this.getCompressedRatesAsync(getCompressedRatesRequest, null);
        }
        
        /// <remarks/>
        public void getCompressedRatesAsync(CompressedRateRequest[] getCompressedRatesRequest, object userState) {
            if ((this.getCompressedRatesOperationCompleted == null)) {
                this.getCompressedRatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCompressedRatesOperationCompleted);
            }
            this.InvokeAsync("getCompressedRates", new object[] {
                        getCompressedRatesRequest}, this.getCompressedRatesOperationCompleted, userState);
        }
        
        private void OngetCompressedRatesOperationCompleted(object arg) {
            if ((this.getCompressedRatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCompressedRatesCompleted(this, new getCompressedRatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getCellTypesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("cellTypeList", IsNullable=false)]
        public string[] getCellTypes([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] CellTypeRequest[] getCellTypesRequest) {
            object[] results = this.Invoke("getCellTypes", new object[] {
                        getCellTypesRequest});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void getCellTypesAsync(CellTypeRequest[] getCellTypesRequest) {
            this.getCellTypesAsync(getCellTypesRequest, null);
        }
        
        /// <remarks/>
        public void getCellTypesAsync(CellTypeRequest[] getCellTypesRequest, object userState) {
            if ((this.getCellTypesOperationCompleted == null)) {
                this.getCellTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCellTypesOperationCompleted);
            }
            this.InvokeAsync("getCellTypes", new object[] {
                        getCellTypesRequest}, this.getCellTypesOperationCompleted, userState);
        }
        
        private void OngetCellTypesOperationCompleted(object arg) {
            if ((this.getCellTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCellTypesCompleted(this, new getCellTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCurrentDateTimeResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getCurrentDateTimeResponse getCurrentDateTime([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] object getCurrentDateTimeRequest) {
            object[] results = this.Invoke("getCurrentDateTime", new object[] {
                        getCurrentDateTimeRequest});
            return ((getCurrentDateTimeResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getCurrentDateTimeAsync(object getCurrentDateTimeRequest) {
            this.getCurrentDateTimeAsync(getCurrentDateTimeRequest, null);
        }
        
        /// <remarks/>
        public void getCurrentDateTimeAsync(object getCurrentDateTimeRequest, object userState) {
            if ((this.getCurrentDateTimeOperationCompleted == null)) {
                this.getCurrentDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCurrentDateTimeOperationCompleted);
            }
            this.InvokeAsync("getCurrentDateTime", new object[] {
                        getCurrentDateTimeRequest}, this.getCurrentDateTimeOperationCompleted, userState);
        }
        
        private void OngetCurrentDateTimeOperationCompleted(object arg) {
            if ((this.getCurrentDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCurrentDateTimeCompleted(this, new getCurrentDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getValidSliceResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getValidSliceResponse getValidSlice([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getValidSliceRequest getValidSliceRequest) {
            object[] results = this.Invoke("getValidSlice", new object[] {
                        getValidSliceRequest});
            return ((getValidSliceResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getValidSliceAsync(getValidSliceRequest getValidSliceRequest) {
            this.getValidSliceAsync(getValidSliceRequest, null);
        }
        
        /// <remarks/>
        public void getValidSliceAsync(getValidSliceRequest getValidSliceRequest, object userState) {
            if ((this.getValidSliceOperationCompleted == null)) {
                this.getValidSliceOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetValidSliceOperationCompleted);
            }
            this.InvokeAsync("getValidSlice", new object[] {
                        getValidSliceRequest}, this.getValidSliceOperationCompleted, userState);
        }
        
        private void OngetValidSliceOperationCompleted(object arg) {
            if ((this.getValidSliceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getValidSliceCompleted(this, new getValidSliceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getUniqueHierarchyMemberPropertyValuesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("valueList", IsNullable=false)]
        public string[] getUniqueHierarchyMemberPropertyValues([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest) {
            object[] results = this.Invoke("getUniqueHierarchyMemberPropertyValues", new object[] {
                        getUniqueHierarchyMemberPropertyValuesRequest});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void getUniqueHierarchyMemberPropertyValuesAsync(getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest) {
            this.getUniqueHierarchyMemberPropertyValuesAsync(getUniqueHierarchyMemberPropertyValuesRequest, null);
        }
        
        /// <remarks/>
        public void getUniqueHierarchyMemberPropertyValuesAsync(getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest, object userState) {
            if ((this.getUniqueHierarchyMemberPropertyValuesOperationCompleted == null)) {
                this.getUniqueHierarchyMemberPropertyValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUniqueHierarchyMemberPropertyValuesOperationCompleted);
            }
            this.InvokeAsync("getUniqueHierarchyMemberPropertyValues", new object[] {
                        getUniqueHierarchyMemberPropertyValuesRequest}, this.getUniqueHierarchyMemberPropertyValuesOperationCompleted, userState);
        }
        
        private void OngetUniqueHierarchyMemberPropertyValuesOperationCompleted(object arg) {
            if ((this.getUniqueHierarchyMemberPropertyValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUniqueHierarchyMemberPropertyValuesCompleted(this, new getUniqueHierarchyMemberPropertyValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getDimensionMemberIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable=false)]
        public DimensionMemberIdResponse[] getDimensionMemberIds([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] DimensionMemberIdRequest[] getDimensionMemberIdsRequest) {
            object[] results = this.Invoke("getDimensionMemberIds", new object[] {
                        getDimensionMemberIdsRequest});
            return ((DimensionMemberIdResponse[])(results[0]));
        }
        
        /// <remarks/>
        public void getDimensionMemberIdsAsync(DimensionMemberIdRequest[] getDimensionMemberIdsRequest) {
            this.getDimensionMemberIdsAsync(getDimensionMemberIdsRequest, null);
        }
        
        /// <remarks/>
        public void getDimensionMemberIdsAsync(DimensionMemberIdRequest[] getDimensionMemberIdsRequest, object userState) {
            if ((this.getDimensionMemberIdsOperationCompleted == null)) {
                this.getDimensionMemberIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDimensionMemberIdsOperationCompleted);
            }
            this.InvokeAsync("getDimensionMemberIds", new object[] {
                        getDimensionMemberIdsRequest}, this.getDimensionMemberIdsOperationCompleted, userState);
        }
        
        private void OngetDimensionMemberIdsOperationCompleted(object arg) {
            if ((this.getDimensionMemberIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDimensionMemberIdsCompleted(this, new getDimensionMemberIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getAllCellProtectionRulesResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("cellProtectionRuleList", IsNullable=false)]
        public CellProtectionRuleDTO[] getAllCellProtectionRules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest) {
            object[] results = this.Invoke("getAllCellProtectionRules", new object[] {
                        getAllCellProtectionRulesRequest});
            return ((CellProtectionRuleDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void getAllCellProtectionRulesAsync(getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest) {
            this.getAllCellProtectionRulesAsync(getAllCellProtectionRulesRequest, null);
        }
        
        /// <remarks/>
        public void getAllCellProtectionRulesAsync(getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest, object userState) {
            if ((this.getAllCellProtectionRulesOperationCompleted == null)) {
                this.getAllCellProtectionRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllCellProtectionRulesOperationCompleted);
            }
            this.InvokeAsync("getAllCellProtectionRules", new object[] {
                        getAllCellProtectionRulesRequest}, this.getAllCellProtectionRulesOperationCompleted, userState);
        }
        
        private void OngetAllCellProtectionRulesOperationCompleted(object arg) {
            if ((this.getAllCellProtectionRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllCellProtectionRulesCompleted(this, new getAllCellProtectionRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getPropertyDetailsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("propertyDetailsList", IsNullable=false)]
        public PropertyDetails[] getPropertyDetails([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("propertyCodeList", IsNullable=false)] string[] getPropertyDetailsRequest) {
            object[] results = this.Invoke("getPropertyDetails", new object[] {
                        getPropertyDetailsRequest});
            return ((PropertyDetails[])(results[0]));
        }
        
        /// <remarks/>
        public void getPropertyDetailsAsync(string[] getPropertyDetailsRequest) {
            this.getPropertyDetailsAsync(getPropertyDetailsRequest, null);
        }
        
        /// <remarks/>
        public void getPropertyDetailsAsync(string[] getPropertyDetailsRequest, object userState) {
            if ((this.getPropertyDetailsOperationCompleted == null)) {
                this.getPropertyDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPropertyDetailsOperationCompleted);
            }
            this.InvokeAsync("getPropertyDetails", new object[] {
                        getPropertyDetailsRequest}, this.getPropertyDetailsOperationCompleted, userState);
        }
        
        private void OngetPropertyDetailsOperationCompleted(object arg) {
            if ((this.getPropertyDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPropertyDetailsCompleted(this, new getPropertyDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getWritebackOrderResponse", Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("writebackOrderList", IsNullable = false)]
        public int[] getWritebackOrder([System.Xml.Serialization.XmlElementAttribute(Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")] getWritebackOrderRequest getWritebackOrderRequest)
        {
            object[] results = this.Invoke("getWritebackOrder", new object[] {
                        getWritebackOrderRequest});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void getWritebackOrderAsync(getWritebackOrderRequest getWritebackOrderRequest)
        {
            this.getWritebackOrderAsync(getWritebackOrderRequest, null);
        }
        
        /// <remarks/>
        public void getWritebackOrderAsync(getWritebackOrderRequest getWritebackOrderRequest, object userState)
        {
            if ((this.getWritebackOrderOperationCompleted == null))
            {
                this.getWritebackOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWritebackOrderOperationCompleted);
            }
            this.InvokeAsync("getWritebackOrder", new object[] {
                        getWritebackOrderRequest}, this.getWritebackOrderOperationCompleted, userState);
        }
        
        private void OngetWritebackOrderOperationCompleted(object arg)
        {
            if ((this.getWritebackOrderCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getWritebackOrderCompleted(this, new getWritebackOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElement("getMembersFilteredByVisibilityRulesResponse", Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")]
        public getMembersFilteredByVisibilityRulesResponse getMembersFilteredByVisibilityRules([System.Xml.Serialization.XmlElementAttribute(Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")] getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest)
        {
            object[] results = this.Invoke("getMembersFilteredByVisibilityRules", new object[] {
                        getMembersFilteredByVisibilityRulesRequest});
            return ((getMembersFilteredByVisibilityRulesResponse)(results[0]));
        }

        /// <remarks/>
        public void getMembersFilteredByVisibilityRulesAsync(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest)
        {
            this.getMembersFilteredByVisibilityRulesAsync(getMembersFilteredByVisibilityRulesRequest, null);
        }

        /// <remarks/>
        public void getMembersFilteredByVisibilityRulesAsync(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest, object userState)
        {
            if ((this.getMembersFilteredByVisibilityRulesOperationCompleted == null))
            {
                this.getMembersFilteredByVisibilityRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMembersFilteredByVisibilityRulesOperationCompleted);
            }
            this.InvokeAsync("getMembersFilteredByVisibilityRules", new object[] {
                        getMembersFilteredByVisibilityRulesRequest}, this.getMembersFilteredByVisibilityRulesOperationCompleted, userState);
        }

        private void OngetMembersFilteredByVisibilityRulesOperationCompleted(object arg)
        {
            if ((this.getMembersFilteredByVisibilityRulesCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMembersFilteredByVisibilityRulesCompleted(this, new getMembersFilteredByVisibilityRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("executeCubeQueryResponse", Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")]
        public executeCubeQueryResponse executeCubeQuery([System.Xml.Serialization.XmlElementAttribute(Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")] executeCubeQueryRequest executeCubeQueryRequest)
        {
            object[] results = this.Invoke("executeCubeQuery", new object[] {
                        executeCubeQueryRequest});
            return ((executeCubeQueryResponse)(results[0]));
        }
        
        /// <remarks/>
        public void executeCubeQueryAsync(executeCubeQueryRequest executeCubeQueryRequest)
        {
            this.executeCubeQueryAsync(executeCubeQueryRequest, null);
        }
        
        /// <remarks/>
        public void executeCubeQueryAsync(executeCubeQueryRequest executeCubeQueryRequest, object userState)
        {
            if ((this.executeCubeQueryOperationCompleted == null))
            {
                this.executeCubeQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteCubeQueryOperationCompleted);
            }
            this.InvokeAsync("executeCubeQuery", new object[] {
                        executeCubeQueryRequest}, this.executeCubeQueryOperationCompleted, userState);
        }
        
        private void OnexecuteCubeQueryOperationCompleted(object arg)
        {
            if ((this.executeCubeQueryCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.executeCubeQueryCompleted(this, new executeCubeQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("findMemberIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public findMemberIdsResponse findMemberIds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] findMemberIdsRequest findMemberIdsRequest) {
            object[] results = this.Invoke("findMemberIds", new object[] {
                        findMemberIdsRequest});
            return ((findMemberIdsResponse)(results[0]));
        }
        
        /// <remarks/>
        public void findMemberIdsAsync(findMemberIdsRequest findMemberIdsRequest) {
            this.findMemberIdsAsync(findMemberIdsRequest, null);
        }
        
        /// <remarks/>
        public void findMemberIdsAsync(findMemberIdsRequest findMemberIdsRequest, object userState) {
            if ((this.findMemberIdsOperationCompleted == null)) {
                this.findMemberIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfindMemberIdsOperationCompleted);
            }
            this.InvokeAsync("findMemberIds", new object[] {
                        findMemberIdsRequest}, this.findMemberIdsOperationCompleted, userState);
        }
        
        private void OnfindMemberIdsOperationCompleted(object arg) {
            if ((this.findMemberIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findMemberIdsCompleted(this, new findMemberIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAllCellMetadataResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        public getAllCellMetadataResponse getAllCellMetadata([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getAllCellMetadataRequest getAllCellMetadataRequest) {
            object[] results = this.Invoke("getAllCellMetadata", new object[] {
                        getAllCellMetadataRequest});
            return ((getAllCellMetadataResponse)(results[0]));
        }
        
        /// <remarks/>
        public void getAllCellMetadataAsync(getAllCellMetadataRequest getAllCellMetadataRequest) {
            this.getAllCellMetadataAsync(getAllCellMetadataRequest, null);
        }
        
        /// <remarks/>
        public void getAllCellMetadataAsync(getAllCellMetadataRequest getAllCellMetadataRequest, object userState) {
            if ((this.getAllCellMetadataOperationCompleted == null)) {
                this.getAllCellMetadataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllCellMetadataOperationCompleted);
            }
            this.InvokeAsync("getAllCellMetadata", new object[] {
                        getAllCellMetadataRequest}, this.getAllCellMetadataOperationCompleted, userState);
        }
        
        private void OngetAllCellMetadataOperationCompleted(object arg) {
            if ((this.getAllCellMetadataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllCellMetadataCompleted(this, new getAllCellMetadataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getRuleParticipationDimensionTypeIdsResponse", Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("compressedDimTypeIdList", IsNullable=false)]
        public string[] getRuleParticipationDimensionTypeIds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com")] getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest) {
            object[] results = this.Invoke("getRuleParticipationDimensionTypeIds", new object[] {
                        getRuleParticipationDimensionTypeIdsRequest});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void getRuleParticipationDimensionTypeIdsAsync(getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest) {
            this.getRuleParticipationDimensionTypeIdsAsync(getRuleParticipationDimensionTypeIdsRequest, null);
        }
        
        /// <remarks/>
        public void getRuleParticipationDimensionTypeIdsAsync(getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest, object userState) {
            if ((this.getRuleParticipationDimensionTypeIdsOperationCompleted == null)) {
                this.getRuleParticipationDimensionTypeIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRuleParticipationDimensionTypeIdsOperationCompleted);
            }
            this.InvokeAsync("getRuleParticipationDimensionTypeIds", new object[] {
                        getRuleParticipationDimensionTypeIdsRequest}, this.getRuleParticipationDimensionTypeIdsOperationCompleted, userState);
        }
        
        private void OngetRuleParticipationDimensionTypeIdsOperationCompleted(object arg) {
            if ((this.getRuleParticipationDimensionTypeIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRuleParticipationDimensionTypeIdsCompleted(this, new getRuleParticipationDimensionTypeIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getRatesResponse", Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("responseList", IsNullable = false)]
        public RateResponse[] getRates([System.Xml.Serialization.XmlArrayAttribute(Namespace = "http://services.xsd.client.odcs.solutions.garretra.com")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable = false)] RateRequest[] getRatesRequest)
        {
            object[] results = this.Invoke("getRates", new object[] {
                        getRatesRequest});
            return ((RateResponse[])(results[0]));
        }

        /// <remarks/>
        public void getRatesAsync(RateRequest[] getRatesRequest)
        {
            this.getRatesAsync(getRatesRequest, null);
        }

        /// <remarks/>
        public void getRatesAsync(RateRequest[] getRatesRequest, object userState)
        {
            if ((this.getRatesOperationCompleted == null))
            {
                this.getRatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRatesOperationCompleted);
            }
            this.InvokeAsync("getRates", new object[] {
                        getRatesRequest}, this.getRatesOperationCompleted, userState);
        }

        private void OngetRatesOperationCompleted(object arg)
        {
            if ((this.getRatesCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRatesCompleted(this, new getRatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        /// <remarks/>
        public void CancelAsync(object userState) {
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

#pragma warning restore 1591
