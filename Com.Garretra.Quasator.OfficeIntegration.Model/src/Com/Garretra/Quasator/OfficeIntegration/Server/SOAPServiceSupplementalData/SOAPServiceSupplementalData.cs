namespace Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData {
    using Com.Garretra.Quasator.OfficeIntegration.Model;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
    public partial class synchSupplementalSchedulesRequest {
        
        private SupplementalDataModelEnvironment modelEnvField;
        
        private int[] scheduleIdsField;
        
        private bool deleteDataField;
        
        private SupplementalDataUserEnvironment userEnvField;
        
        public SupplementalDataModelEnvironment modelEnv {
            get {
                return this.modelEnvField;
            }
            set {
                this.modelEnvField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("scheduleIds")]
        public int[] scheduleIds {
            get {
                return this.scheduleIdsField;
            }
            set {
                this.scheduleIdsField = value;
            }
        }
        
        public bool deleteData {
            get {
                return this.deleteDataField;
            }
            set {
                this.deleteDataField = value;
            }
        }
        
        public SupplementalDataUserEnvironment userEnv {
            get {
                return this.userEnvField;
            }
            set {
                this.userEnvField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
    public partial class cancelDetailDimensionMemberPromptRequest {
        
        private SupplementalDataModelEnvironment modelEnvField;
        
        private SupplementalDataHierarchy detailDimensionField;
        
        private string detailParentMemberCodeField;
        
        private SupplementalDataTuple[] slicersField;
        
        private string previousPromptGroupXMLField;
        
        private SupplementalDataUserEnvironment userEnvField;
        
        public SupplementalDataModelEnvironment modelEnv {
            get {
                return this.modelEnvField;
            }
            set {
                this.modelEnvField = value;
            }
        }
        
        public SupplementalDataHierarchy detailDimension {
            get {
                return this.detailDimensionField;
            }
            set {
                this.detailDimensionField = value;
            }
        }
        
        public string detailParentMemberCode {
            get {
                return this.detailParentMemberCodeField;
            }
            set {
                this.detailParentMemberCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("slicers")]
        public SupplementalDataTuple[] slicers {
            get {
                return this.slicersField;
            }
            set {
                this.slicersField = value;
            }
        }
        
        public string previousPromptGroupXML {
            get {
                return this.previousPromptGroupXMLField;
            }
            set {
                this.previousPromptGroupXMLField = value;
            }
        }
        
        public SupplementalDataUserEnvironment userEnv {
            get {
                return this.userEnvField;
            }
            set {
                this.userEnvField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
    public partial class setValuesRequest {
        
        private SupplementalDataModelEnvironment modelEnvField;
        
        private int scheduleIdField;
        
        private SupplementalDataCubeCrossings crossingsField;
        
        private SupplementalDataUserEnvironment userEnvField;
        
        public SupplementalDataModelEnvironment modelEnv {
            get {
                return this.modelEnvField;
            }
            set {
                this.modelEnvField = value;
            }
        }
        
        public int scheduleId {
            get {
                return this.scheduleIdField;
            }
            set {
                this.scheduleIdField = value;
            }
        }
        
        public SupplementalDataCubeCrossings crossings {
            get {
                return this.crossingsField;
            }
            set {
                this.crossingsField = value;
            }
        }
        
        public SupplementalDataUserEnvironment userEnv {
            get {
                return this.userEnvField;
            }
            set {
                this.userEnvField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garretra.com/schema/solutions/hcm/FMIntegration")]
    public partial class deleteSupplementalScheduleRequest {
        
        private SupplementalDataModelEnvironment modelEnvField;
        
        private int scheduleIdField;
        
        private bool deleteDataField;
        
        private SupplementalDataUserEnvironment userEnvField;
        
        public SupplementalDataModelEnvironment modelEnv {
            get {
                return this.modelEnvField;
            }
            set {
                this.modelEnvField = value;
            }
        }
        
        public int scheduleId {
            get {
                return this.scheduleIdField;
            }
            set {
                this.scheduleIdField = value;
            }
        }
        
        public bool deleteData {
            get {
                return this.deleteDataField;
            }
            set {
                this.deleteDataField = value;
            }
        }
        
        public SupplementalDataUserEnvironment userEnv {
            get {
                return this.userEnvField;
            }
            set {
                this.userEnvField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class createSupplementalScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal createSupplementalScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createSupplementalScheduleResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createSupplementalScheduleResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getDetailDimensionMembersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal getDetailDimensionMembersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SupplementalDataDetailMember[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SupplementalDataDetailMember[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getMeasureDimensionMembersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal getMeasureDimensionMembersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SupplementalDataMeasureMember[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SupplementalDataMeasureMember[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getDetailDimensionMemberPromptCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal getDetailDimensionMemberPromptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getDetailDimensionMemberPromptResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getDetailDimensionMemberPromptResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getValuesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal getValuesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getValuesResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getValuesResponse)(this.results[0]));
            }
        }
    }
}
