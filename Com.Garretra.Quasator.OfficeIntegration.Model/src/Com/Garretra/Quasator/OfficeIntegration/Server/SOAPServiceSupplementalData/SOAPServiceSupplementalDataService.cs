namespace Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData {
    using Com.Garretra.Quasator.OfficeIntegration.Model;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="suppBinding", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SupplementalDataMember))]
    public class SOAPServiceSupplementalDataService : GARRETRA.FM.Common.SOAPService {

        private System.Threading.SendOrPostCallback testThrowExceptionOperationCompleted;

        private System.Threading.SendOrPostCallback removeDetailDimensionMemberOperationCompleted;

        private System.Threading.SendOrPostCallback createSupplementalScheduleOperationCompleted;

        private System.Threading.SendOrPostCallback getDetailDimensionMembersOperationCompleted;

        private System.Threading.SendOrPostCallback getStatusOperationCompleted;

        private System.Threading.SendOrPostCallback updateSupplementalScheduleOperationCompleted;

        private System.Threading.SendOrPostCallback getValidDimensionsOperationCompleted;

        private System.Threading.SendOrPostCallback copyDetailDimensionMemberOperationCompleted;

        private System.Threading.SendOrPostCallback getMeasureDimensionMembersOperationCompleted;

        private System.Threading.SendOrPostCallback updateDetailDimensionMemberOperationCompleted;

        private System.Threading.SendOrPostCallback getDetailDimensionMemberPromptOperationCompleted;

        private System.Threading.SendOrPostCallback getValuesOperationCompleted;

        private System.Threading.SendOrPostCallback getMemberTypeNamesOperationCompleted;

        private System.Threading.SendOrPostCallback synchSupplementalSchedulesOperationCompleted;

        private System.Threading.SendOrPostCallback getKnownCurrenciesOperationCompleted;

        private System.Threading.SendOrPostCallback cancelDetailDimensionMemberPromptOperationCompleted;

        private System.Threading.SendOrPostCallback setValuesOperationCompleted;

        private System.Threading.SendOrPostCallback deleteSupplementalScheduleOperationCompleted;

        public SOAPServiceSupplementalDataService() {
        }

        public SOAPServiceSupplementalDataService(string url, string ticketGrantingTicket) :
                base(url, ticketGrantingTicket, true) {
        }

        /// <remarks/>
        public event testThrowExceptionCompletedEventHandler testThrowExceptionCompleted;

        /// <remarks/>
        public event removeDetailDimensionMemberCompletedEventHandler removeDetailDimensionMemberCompleted;

        /// <remarks/>
        public event createSupplementalScheduleCompletedEventHandler createSupplementalScheduleCompleted;

        /// <remarks/>
        public event getDetailDimensionMembersCompletedEventHandler getDetailDimensionMembersCompleted;

        /// <remarks/>
        public event getStatusCompletedEventHandler getStatusCompleted;

        /// <remarks/>
        public event updateSupplementalScheduleCompletedEventHandler updateSupplementalScheduleCompleted;

        /// <remarks/>
        public event getValidDimensionsCompletedEventHandler getValidDimensionsCompleted;

        /// <remarks/>
        public event copyDetailDimensionMemberCompletedEventHandler copyDetailDimensionMemberCompleted;

        /// <remarks/>
        public event getMeasureDimensionMembersCompletedEventHandler getMeasureDimensionMembersCompleted;

        /// <remarks/>
        public event updateDetailDimensionMemberCompletedEventHandler updateDetailDimensionMemberCompleted;

        /// <remarks/>
        public event getDetailDimensionMemberPromptCompletedEventHandler getDetailDimensionMemberPromptCompleted;

        /// <remarks/>
        public event getValuesCompletedEventHandler getValuesCompleted;

        /// <remarks/>
        public event getMemberTypeNamesCompletedEventHandler getMemberTypeNamesCompleted;

        /// <remarks/>
        public event synchSupplementalSchedulesCompletedEventHandler synchSupplementalSchedulesCompleted;

        /// <remarks/>
        public event getKnownCurrenciesCompletedEventHandler getKnownCurrenciesCompleted;

        /// <remarks/>
        public event cancelDetailDimensionMemberPromptCompletedEventHandler cancelDetailDimensionMemberPromptCompleted;

        /// <remarks/>
        public event setValuesCompletedEventHandler setValuesCompleted;

        /// <remarks/>
        public event deleteSupplementalScheduleCompletedEventHandler deleteSupplementalScheduleCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void testThrowException([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] testThrowExceptionRequest testThrowExceptionRequest) {
            this.Invoke("testThrowException", new object[] {
                        testThrowExceptionRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BegintestThrowException(testThrowExceptionRequest testThrowExceptionRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("testThrowException", new object[] {
                        testThrowExceptionRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndtestThrowException(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void testThrowExceptionAsync(testThrowExceptionRequest testThrowExceptionRequest) {
            this.testThrowExceptionAsync(testThrowExceptionRequest, null);
        }

        /// <remarks/>
        public void testThrowExceptionAsync(testThrowExceptionRequest testThrowExceptionRequest, object userState) {
            if ((this.testThrowExceptionOperationCompleted == null)) {
                this.testThrowExceptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OntestThrowExceptionOperationCompleted);
            }
            this.InvokeAsync("testThrowException", new object[] {
                        testThrowExceptionRequest}, this.testThrowExceptionOperationCompleted, userState);
        }

        private void OntestThrowExceptionOperationCompleted(object arg) {
            if ((this.testThrowExceptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.testThrowExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void removeDetailDimensionMember([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] removeDetailDimensionMemberRequest removeDetailDimensionMemberRequest) {
            this.Invoke("removeDetailDimensionMember", new object[] {
                        removeDetailDimensionMemberRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BeginremoveDetailDimensionMember(removeDetailDimensionMemberRequest removeDetailDimensionMemberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeDetailDimensionMember", new object[] {
                        removeDetailDimensionMemberRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndremoveDetailDimensionMember(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void removeDetailDimensionMemberAsync(removeDetailDimensionMemberRequest removeDetailDimensionMemberRequest) {
            this.removeDetailDimensionMemberAsync(removeDetailDimensionMemberRequest, null);
        }

        /// <remarks/>
        public void removeDetailDimensionMemberAsync(removeDetailDimensionMemberRequest removeDetailDimensionMemberRequest, object userState) {
            if ((this.removeDetailDimensionMemberOperationCompleted == null)) {
                this.removeDetailDimensionMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDetailDimensionMemberOperationCompleted);
            }
            this.InvokeAsync("removeDetailDimensionMember", new object[] {
                        removeDetailDimensionMemberRequest}, this.removeDetailDimensionMemberOperationCompleted, userState);
        }

        private void OnremoveDetailDimensionMemberOperationCompleted(object arg) {
            if ((this.removeDetailDimensionMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDetailDimensionMemberCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createSupplementalScheduleResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        public createSupplementalScheduleResponse createSupplementalSchedule([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] createSupplementalScheduleRequest createSupplementalScheduleRequest) {
            object[] results = this.Invoke("createSupplementalSchedule", new object[] {
                        createSupplementalScheduleRequest});
            return ((createSupplementalScheduleResponse)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegincreateSupplementalSchedule(createSupplementalScheduleRequest createSupplementalScheduleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createSupplementalSchedule", new object[] {
                        createSupplementalScheduleRequest}, callback, asyncState);
        }

        /// <remarks/>
        public createSupplementalScheduleResponse EndcreateSupplementalSchedule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createSupplementalScheduleResponse)(results[0]));
        }

        /// <remarks/>
        public void createSupplementalScheduleAsync(createSupplementalScheduleRequest createSupplementalScheduleRequest) {
            this.createSupplementalScheduleAsync(createSupplementalScheduleRequest, null);
        }

        /// <remarks/>
        public void createSupplementalScheduleAsync(createSupplementalScheduleRequest createSupplementalScheduleRequest, object userState) {
            if ((this.createSupplementalScheduleOperationCompleted == null)) {
                this.createSupplementalScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateSupplementalScheduleOperationCompleted);
            }
            this.InvokeAsync("createSupplementalSchedule", new object[] {
                        createSupplementalScheduleRequest}, this.createSupplementalScheduleOperationCompleted, userState);
        }

        private void OncreateSupplementalScheduleOperationCompleted(object arg) {
            if ((this.createSupplementalScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createSupplementalScheduleCompleted(this, new createSupplementalScheduleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getDetailDimensionMembersResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("members", IsNullable=false)]
        public SupplementalDataDetailMember[] getDetailDimensionMembers([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getDetailDimensionMembersRequest getDetailDimensionMembersRequest) {
            object[] results = this.Invoke("getDetailDimensionMembers", new object[] {
                        getDetailDimensionMembersRequest});
            return ((SupplementalDataDetailMember[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetDetailDimensionMembers(getDetailDimensionMembersRequest getDetailDimensionMembersRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDetailDimensionMembers", new object[] {
                        getDetailDimensionMembersRequest}, callback, asyncState);
        }

        /// <remarks/>
        public SupplementalDataDetailMember[] EndgetDetailDimensionMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupplementalDataDetailMember[])(results[0]));
        }

        /// <remarks/>
        public void getDetailDimensionMembersAsync(getDetailDimensionMembersRequest getDetailDimensionMembersRequest) {
            this.getDetailDimensionMembersAsync(getDetailDimensionMembersRequest, null);
        }

        /// <remarks/>
        public void getDetailDimensionMembersAsync(getDetailDimensionMembersRequest getDetailDimensionMembersRequest, object userState) {
            if ((this.getDetailDimensionMembersOperationCompleted == null)) {
                this.getDetailDimensionMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDetailDimensionMembersOperationCompleted);
            }
            this.InvokeAsync("getDetailDimensionMembers", new object[] {
                        getDetailDimensionMembersRequest}, this.getDetailDimensionMembersOperationCompleted, userState);
        }

        private void OngetDetailDimensionMembersOperationCompleted(object arg) {
            if ((this.getDetailDimensionMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDetailDimensionMembersCompleted(this, new getDetailDimensionMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getStatusResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("status", IsNullable=false)]
        public string[] getStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getStatusRequest getStatusRequest) {
            object[] results = this.Invoke("getStatus", new object[] {
                        getStatusRequest});
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetStatus(getStatusRequest getStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getStatus", new object[] {
                        getStatusRequest}, callback, asyncState);
        }

        /// <remarks/>
        public string[] EndgetStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public void getStatusAsync(getStatusRequest getStatusRequest) {
            this.getStatusAsync(getStatusRequest, null);
        }

        /// <remarks/>
        public void getStatusAsync(getStatusRequest getStatusRequest, object userState) {
            if ((this.getStatusOperationCompleted == null)) {
                this.getStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetStatusOperationCompleted);
            }
            this.InvokeAsync("getStatus", new object[] {
                        getStatusRequest}, this.getStatusOperationCompleted, userState);
        }

        private void OngetStatusOperationCompleted(object arg) {
            if ((this.getStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStatusCompleted(this, new getStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void updateSupplementalSchedule([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] updateSupplementalScheduleRequest updateSupplementalScheduleRequest) {
            this.Invoke("updateSupplementalSchedule", new object[] {
                        updateSupplementalScheduleRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BeginupdateSupplementalSchedule(updateSupplementalScheduleRequest updateSupplementalScheduleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateSupplementalSchedule", new object[] {
                        updateSupplementalScheduleRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndupdateSupplementalSchedule(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void updateSupplementalScheduleAsync(updateSupplementalScheduleRequest updateSupplementalScheduleRequest) {
            this.updateSupplementalScheduleAsync(updateSupplementalScheduleRequest, null);
        }

        /// <remarks/>
        public void updateSupplementalScheduleAsync(updateSupplementalScheduleRequest updateSupplementalScheduleRequest, object userState) {
            if ((this.updateSupplementalScheduleOperationCompleted == null)) {
                this.updateSupplementalScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateSupplementalScheduleOperationCompleted);
            }
            this.InvokeAsync("updateSupplementalSchedule", new object[] {
                        updateSupplementalScheduleRequest}, this.updateSupplementalScheduleOperationCompleted, userState);
        }

        private void OnupdateSupplementalScheduleOperationCompleted(object arg) {
            if ((this.updateSupplementalScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateSupplementalScheduleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getValidDimensionsResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("dimensionValidity", IsNullable=false)]
        public int[] getValidDimensions([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getValidDimensionsRequest getValidDimensionsRequest) {
            object[] results = this.Invoke("getValidDimensions", new object[] {
                        getValidDimensionsRequest});
            return ((int[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetValidDimensions(getValidDimensionsRequest getValidDimensionsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getValidDimensions", new object[] {
                        getValidDimensionsRequest}, callback, asyncState);
        }

        /// <remarks/>
        public int[] EndgetValidDimensions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }

        /// <remarks/>
        public void getValidDimensionsAsync(getValidDimensionsRequest getValidDimensionsRequest) {
            this.getValidDimensionsAsync(getValidDimensionsRequest, null);
        }

        /// <remarks/>
        public void getValidDimensionsAsync(getValidDimensionsRequest getValidDimensionsRequest, object userState) {
            if ((this.getValidDimensionsOperationCompleted == null)) {
                this.getValidDimensionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetValidDimensionsOperationCompleted);
            }
            this.InvokeAsync("getValidDimensions", new object[] {
                        getValidDimensionsRequest}, this.getValidDimensionsOperationCompleted, userState);
        }

        private void OngetValidDimensionsOperationCompleted(object arg) {
            if ((this.getValidDimensionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getValidDimensionsCompleted(this, new getValidDimensionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void copyDetailDimensionMember([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] copyDetailDimensionMemberRequest copyDetailDimensionMemberRequest) {
            this.Invoke("copyDetailDimensionMember", new object[] {
                        copyDetailDimensionMemberRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BegincopyDetailDimensionMember(copyDetailDimensionMemberRequest copyDetailDimensionMemberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("copyDetailDimensionMember", new object[] {
                        copyDetailDimensionMemberRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndcopyDetailDimensionMember(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void copyDetailDimensionMemberAsync(copyDetailDimensionMemberRequest copyDetailDimensionMemberRequest) {
            this.copyDetailDimensionMemberAsync(copyDetailDimensionMemberRequest, null);
        }

        /// <remarks/>
        public void copyDetailDimensionMemberAsync(copyDetailDimensionMemberRequest copyDetailDimensionMemberRequest, object userState) {
            if ((this.copyDetailDimensionMemberOperationCompleted == null)) {
                this.copyDetailDimensionMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyDetailDimensionMemberOperationCompleted);
            }
            this.InvokeAsync("copyDetailDimensionMember", new object[] {
                        copyDetailDimensionMemberRequest}, this.copyDetailDimensionMemberOperationCompleted, userState);
        }

        private void OncopyDetailDimensionMemberOperationCompleted(object arg) {
            if ((this.copyDetailDimensionMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyDetailDimensionMemberCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getMeasureDimensionMembersResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("members", IsNullable=false)]
        public SupplementalDataMeasureMember[] getMeasureDimensionMembers([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getMeasureDimensionMembersRequest getMeasureDimensionMembersRequest) {
            object[] results = this.Invoke("getMeasureDimensionMembers", new object[] {
                        getMeasureDimensionMembersRequest});
            return ((SupplementalDataMeasureMember[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetMeasureDimensionMembers(getMeasureDimensionMembersRequest getMeasureDimensionMembersRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMeasureDimensionMembers", new object[] {
                        getMeasureDimensionMembersRequest}, callback, asyncState);
        }

        /// <remarks/>
        public SupplementalDataMeasureMember[] EndgetMeasureDimensionMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupplementalDataMeasureMember[])(results[0]));
        }

        /// <remarks/>
        public void getMeasureDimensionMembersAsync(getMeasureDimensionMembersRequest getMeasureDimensionMembersRequest) {
            this.getMeasureDimensionMembersAsync(getMeasureDimensionMembersRequest, null);
        }

        /// <remarks/>
        public void getMeasureDimensionMembersAsync(getMeasureDimensionMembersRequest getMeasureDimensionMembersRequest, object userState) {
            if ((this.getMeasureDimensionMembersOperationCompleted == null)) {
                this.getMeasureDimensionMembersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMeasureDimensionMembersOperationCompleted);
            }
            this.InvokeAsync("getMeasureDimensionMembers", new object[] {
                        getMeasureDimensionMembersRequest}, this.getMeasureDimensionMembersOperationCompleted, userState);
        }

        private void OngetMeasureDimensionMembersOperationCompleted(object arg) {
            if ((this.getMeasureDimensionMembersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMeasureDimensionMembersCompleted(this, new getMeasureDimensionMembersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void updateDetailDimensionMember([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] updateDetailDimensionMemberRequest updateDetailDimensionMemberRequest) {
            this.Invoke("updateDetailDimensionMember", new object[] {
                        updateDetailDimensionMemberRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BeginupdateDetailDimensionMember(updateDetailDimensionMemberRequest updateDetailDimensionMemberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateDetailDimensionMember", new object[] {
                        updateDetailDimensionMemberRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndupdateDetailDimensionMember(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void updateDetailDimensionMemberAsync(updateDetailDimensionMemberRequest updateDetailDimensionMemberRequest) {
            this.updateDetailDimensionMemberAsync(updateDetailDimensionMemberRequest, null);
        }

        /// <remarks/>
        public void updateDetailDimensionMemberAsync(updateDetailDimensionMemberRequest updateDetailDimensionMemberRequest, object userState) {
            if ((this.updateDetailDimensionMemberOperationCompleted == null)) {
                this.updateDetailDimensionMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateDetailDimensionMemberOperationCompleted);
            }
            this.InvokeAsync("updateDetailDimensionMember", new object[] {
                        updateDetailDimensionMemberRequest}, this.updateDetailDimensionMemberOperationCompleted, userState);
        }

        private void OnupdateDetailDimensionMemberOperationCompleted(object arg) {
            if ((this.updateDetailDimensionMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateDetailDimensionMemberCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDetailDimensionMemberPromptResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        public getDetailDimensionMemberPromptResponse getDetailDimensionMemberPrompt([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getDetailDimensionMemberPromptRequest getDetailDimensionMemberPromptRequest) {
            object[] results = this.Invoke("getDetailDimensionMemberPrompt", new object[] {
                        getDetailDimensionMemberPromptRequest});
            return ((getDetailDimensionMemberPromptResponse)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetDetailDimensionMemberPrompt(getDetailDimensionMemberPromptRequest getDetailDimensionMemberPromptRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDetailDimensionMemberPrompt", new object[] {
                        getDetailDimensionMemberPromptRequest}, callback, asyncState);
        }

        /// <remarks/>
        public getDetailDimensionMemberPromptResponse EndgetDetailDimensionMemberPrompt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getDetailDimensionMemberPromptResponse)(results[0]));
        }

        /// <remarks/>
        public void getDetailDimensionMemberPromptAsync(getDetailDimensionMemberPromptRequest getDetailDimensionMemberPromptRequest) {
            this.getDetailDimensionMemberPromptAsync(getDetailDimensionMemberPromptRequest, null);
        }

        /// <remarks/>
        public void getDetailDimensionMemberPromptAsync(getDetailDimensionMemberPromptRequest getDetailDimensionMemberPromptRequest, object userState) {
            if ((this.getDetailDimensionMemberPromptOperationCompleted == null)) {
                this.getDetailDimensionMemberPromptOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDetailDimensionMemberPromptOperationCompleted);
            }
            this.InvokeAsync("getDetailDimensionMemberPrompt", new object[] {
                        getDetailDimensionMemberPromptRequest}, this.getDetailDimensionMemberPromptOperationCompleted, userState);
        }

        private void OngetDetailDimensionMemberPromptOperationCompleted(object arg) {
            if ((this.getDetailDimensionMemberPromptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDetailDimensionMemberPromptCompleted(this, new getDetailDimensionMemberPromptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getValuesResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        public getValuesResponse getValues([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getValuesRequest getValuesRequest) {
            object[] results = this.Invoke("getValues", new object[] {
                        getValuesRequest});
            return ((getValuesResponse)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetValues(getValuesRequest getValuesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getValues", new object[] {
                        getValuesRequest}, callback, asyncState);
        }

        /// <remarks/>
        public getValuesResponse EndgetValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getValuesResponse)(results[0]));
        }

        /// <remarks/>
        public void getValuesAsync(getValuesRequest getValuesRequest) {
            this.getValuesAsync(getValuesRequest, null);
        }

        /// <remarks/>
        public void getValuesAsync(getValuesRequest getValuesRequest, object userState) {
            if ((this.getValuesOperationCompleted == null)) {
                this.getValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetValuesOperationCompleted);
            }
            this.InvokeAsync("getValues", new object[] {
                        getValuesRequest}, this.getValuesOperationCompleted, userState);
        }

        private void OngetValuesOperationCompleted(object arg) {
            if ((this.getValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getValuesCompleted(this, new getValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getMemberTypeNamesResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("names", IsNullable=false)]
        public string[] getMemberTypeNames([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getMemberTypeNamesRequest getMemberTypeNamesRequest) {
            object[] results = this.Invoke("getMemberTypeNames", new object[] {
                        getMemberTypeNamesRequest});
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetMemberTypeNames(getMemberTypeNamesRequest getMemberTypeNamesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMemberTypeNames", new object[] {
                        getMemberTypeNamesRequest}, callback, asyncState);
        }

        /// <remarks/>
        public string[] EndgetMemberTypeNames(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public void getMemberTypeNamesAsync(getMemberTypeNamesRequest getMemberTypeNamesRequest) {
            this.getMemberTypeNamesAsync(getMemberTypeNamesRequest, null);
        }

        /// <remarks/>
        public void getMemberTypeNamesAsync(getMemberTypeNamesRequest getMemberTypeNamesRequest, object userState) {
            if ((this.getMemberTypeNamesOperationCompleted == null)) {
                this.getMemberTypeNamesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMemberTypeNamesOperationCompleted);
            }
            this.InvokeAsync("getMemberTypeNames", new object[] {
                        getMemberTypeNamesRequest}, this.getMemberTypeNamesOperationCompleted, userState);
        }

        private void OngetMemberTypeNamesOperationCompleted(object arg) {
            if ((this.getMemberTypeNamesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMemberTypeNamesCompleted(this, new getMemberTypeNamesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void synchSupplementalSchedules([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] synchSupplementalSchedulesRequest synchSupplementalSchedulesRequest) {
            this.Invoke("synchSupplementalSchedules", new object[] {
                        synchSupplementalSchedulesRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BeginsynchSupplementalSchedules(synchSupplementalSchedulesRequest synchSupplementalSchedulesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("synchSupplementalSchedules", new object[] {
                        synchSupplementalSchedulesRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndsynchSupplementalSchedules(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void synchSupplementalSchedulesAsync(synchSupplementalSchedulesRequest synchSupplementalSchedulesRequest) {
            this.synchSupplementalSchedulesAsync(synchSupplementalSchedulesRequest, null);
        }

        /// <remarks/>
        public void synchSupplementalSchedulesAsync(synchSupplementalSchedulesRequest synchSupplementalSchedulesRequest, object userState) {
            if ((this.synchSupplementalSchedulesOperationCompleted == null)) {
                this.synchSupplementalSchedulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsynchSupplementalSchedulesOperationCompleted);
            }
            this.InvokeAsync("synchSupplementalSchedules", new object[] {
                        synchSupplementalSchedulesRequest}, this.synchSupplementalSchedulesOperationCompleted, userState);
        }

        private void OnsynchSupplementalSchedulesOperationCompleted(object arg) {
            if ((this.synchSupplementalSchedulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.synchSupplementalSchedulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getKnownCurrenciesResponse", Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("isoCurrencyCodes", IsNullable=false)]
        public string[] getKnownCurrencies([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] getKnownCurrenciesRequest getKnownCurrenciesRequest) {
            object[] results = this.Invoke("getKnownCurrencies", new object[] {
                        getKnownCurrenciesRequest});
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BegingetKnownCurrencies(getKnownCurrenciesRequest getKnownCurrenciesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getKnownCurrencies", new object[] {
                        getKnownCurrenciesRequest}, callback, asyncState);
        }

        /// <remarks/>
        public string[] EndgetKnownCurrencies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public void getKnownCurrenciesAsync(getKnownCurrenciesRequest getKnownCurrenciesRequest) {
            this.getKnownCurrenciesAsync(getKnownCurrenciesRequest, null);
        }

        /// <remarks/>
        public void getKnownCurrenciesAsync(getKnownCurrenciesRequest getKnownCurrenciesRequest, object userState) {
            if ((this.getKnownCurrenciesOperationCompleted == null)) {
                this.getKnownCurrenciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetKnownCurrenciesOperationCompleted);
            }
            this.InvokeAsync("getKnownCurrencies", new object[] {
                        getKnownCurrenciesRequest}, this.getKnownCurrenciesOperationCompleted, userState);
        }

        private void OngetKnownCurrenciesOperationCompleted(object arg) {
            if ((this.getKnownCurrenciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getKnownCurrenciesCompleted(this, new getKnownCurrenciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void cancelDetailDimensionMemberPrompt([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] cancelDetailDimensionMemberPromptRequest cancelDetailDimensionMemberPromptRequest) {
            this.Invoke("cancelDetailDimensionMemberPrompt", new object[] {
                        cancelDetailDimensionMemberPromptRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BegincancelDetailDimensionMemberPrompt(cancelDetailDimensionMemberPromptRequest cancelDetailDimensionMemberPromptRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("cancelDetailDimensionMemberPrompt", new object[] {
                        cancelDetailDimensionMemberPromptRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndcancelDetailDimensionMemberPrompt(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void cancelDetailDimensionMemberPromptAsync(cancelDetailDimensionMemberPromptRequest cancelDetailDimensionMemberPromptRequest) {
            this.cancelDetailDimensionMemberPromptAsync(cancelDetailDimensionMemberPromptRequest, null);
        }

        /// <remarks/>
        public void cancelDetailDimensionMemberPromptAsync(cancelDetailDimensionMemberPromptRequest cancelDetailDimensionMemberPromptRequest, object userState) {
            if ((this.cancelDetailDimensionMemberPromptOperationCompleted == null)) {
                this.cancelDetailDimensionMemberPromptOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelDetailDimensionMemberPromptOperationCompleted);
            }
            this.InvokeAsync("cancelDetailDimensionMemberPrompt", new object[] {
                        cancelDetailDimensionMemberPromptRequest}, this.cancelDetailDimensionMemberPromptOperationCompleted, userState);
        }

        private void OncancelDetailDimensionMemberPromptOperationCompleted(object arg) {
            if ((this.cancelDetailDimensionMemberPromptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelDetailDimensionMemberPromptCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void setValues([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] setValuesRequest setValuesRequest) {
            this.Invoke("setValues", new object[] {
                        setValuesRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BeginsetValues(setValuesRequest setValuesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setValues", new object[] {
                        setValuesRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EndsetValues(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void setValuesAsync(setValuesRequest setValuesRequest) {
            this.setValuesAsync(setValuesRequest, null);
        }

        /// <remarks/>
        public void setValuesAsync(setValuesRequest setValuesRequest, object userState) {
            if ((this.setValuesOperationCompleted == null)) {
                this.setValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetValuesOperationCompleted);
            }
            this.InvokeAsync("setValues", new object[] {
                        setValuesRequest}, this.setValuesOperationCompleted, userState);
        }

        private void OnsetValuesOperationCompleted(object arg) {
            if ((this.setValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setValuesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void deleteSupplementalSchedule([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")] deleteSupplementalScheduleRequest deleteSupplementalScheduleRequest) {
            this.Invoke("deleteSupplementalSchedule", new object[] {
                        deleteSupplementalScheduleRequest});
        }

        /// <remarks/>
        public System.IAsyncResult BegindeleteSupplementalSchedule(deleteSupplementalScheduleRequest deleteSupplementalScheduleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteSupplementalSchedule", new object[] {
                        deleteSupplementalScheduleRequest}, callback, asyncState);
        }

        /// <remarks/>
        public void EnddeleteSupplementalSchedule(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void deleteSupplementalScheduleAsync(deleteSupplementalScheduleRequest deleteSupplementalScheduleRequest) {
            this.deleteSupplementalScheduleAsync(deleteSupplementalScheduleRequest, null);
        }

        /// <remarks/>
        public void deleteSupplementalScheduleAsync(deleteSupplementalScheduleRequest deleteSupplementalScheduleRequest, object userState) {
            if ((this.deleteSupplementalScheduleOperationCompleted == null)) {
                this.deleteSupplementalScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteSupplementalScheduleOperationCompleted);
            }
            this.InvokeAsync("deleteSupplementalSchedule", new object[] {
                        deleteSupplementalScheduleRequest}, this.deleteSupplementalScheduleOperationCompleted, userState);
        }

        private void OndeleteSupplementalScheduleOperationCompleted(object arg) {
            if ((this.deleteSupplementalScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteSupplementalScheduleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
