namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    // Data types of the FMExcelService messages that no other file of the proxy holds, and the
    // members the add-in uses that the partial DTOs elsewhere in this folder lack.
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FinanceDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResultIDO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellDetailsDTO))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xsd.models.finance.solutions.garretra.com")]
    public abstract partial class BaseFinanceDTO {
        
        private int objectStateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int objectState {
            get {
                return this.objectStateField;
            }
            set {
                this.objectStateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberID))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public abstract partial class BaseEntityID {
        
        private int idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class FormDTO : FinanceDTO {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class FormTemplateDTO : TemplateDTO {
        
        private string midtierLockUserField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string midtierLockUser {
            get {
                return this.midtierLockUserField;
            }
            set {
                this.midtierLockUserField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.garretra.com")]
    public partial class CustomActionDTO {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.core.xsd.models.finance.solutions.garretra.com")]
    public partial class ForecastRequest {
        
        private bool applyVCDeltaLogicField;
        
        private string clientTableIdField;
        
        private DataProtectionQuery dataProtectionQueryField;
        
        private string forecastPromptValuesXMLField;
        
        private int formIdField;
        
        private int formsetIdField;
        
        private bool includeUpperAndLowerField;
        
        private int lockTokenField;
        
        private int requestTypeField;
        
        private bool useExistingForecastModelField;
        
        private int vCubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool applyVCDeltaLogic {
            get {
                return this.applyVCDeltaLogicField;
            }
            set {
                this.applyVCDeltaLogicField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string clientTableId {
            get {
                return this.clientTableIdField;
            }
            set {
                this.clientTableIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataProtectionQuery dataProtectionQuery {
            get {
                return this.dataProtectionQueryField;
            }
            set {
                this.dataProtectionQueryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string forecastPromptValuesXML {
            get {
                return this.forecastPromptValuesXMLField;
            }
            set {
                this.forecastPromptValuesXMLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formId {
            get {
                return this.formIdField;
            }
            set {
                this.formIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formsetId {
            get {
                return this.formsetIdField;
            }
            set {
                this.formsetIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool includeUpperAndLower {
            get {
                return this.includeUpperAndLowerField;
            }
            set {
                this.includeUpperAndLowerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int lockToken {
            get {
                return this.lockTokenField;
            }
            set {
                this.lockTokenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int requestType {
            get {
                return this.requestTypeField;
            }
            set {
                this.requestTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool useExistingForecastModel {
            get {
                return this.useExistingForecastModelField;
            }
            set {
                this.useExistingForecastModelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vCubeId {
            get {
                return this.vCubeIdField;
            }
            set {
                this.vCubeIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.core.xsd.models.finance.solutions.garretra.com")]
    public partial class ForecastResponse {
        
        private int failedReasonField;
        
        private int requestIdField;
        
        private int resultCodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int failedReason {
            get {
                return this.failedReasonField;
            }
            set {
                this.failedReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int requestId {
            get {
                return this.requestIdField;
            }
            set {
                this.requestIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int resultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.core.xsd.models.finance.solutions.garretra.com")]
    public partial class AnalyticsModelRequest {
        
        private string analyticsPromptValuesXMLField;
        
        private string analyticsStoredProcessNameField;
        
        private bool applyVCDeltaLogicField;
        
        private string[] byVarDIMCodesField;
        
        private string clientTableIdField;
        
        private DataProtectionQuery dataProtectionQueryField;
        
        private string[] encodedByVarDIMMemberCodesField;
        
        private string[] encodedSlicerDIMMemberCodesField;
        
        private int formIdField;
        
        private int formsetIdField;
        
        private int lockTokenField;
        
        private int requestTypeField;
        
        private string[] slicerDIMCodesField;
        
        private int vCubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string analyticsPromptValuesXML {
            get {
                return this.analyticsPromptValuesXMLField;
            }
            set {
                this.analyticsPromptValuesXMLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string analyticsStoredProcessName {
            get {
                return this.analyticsStoredProcessNameField;
            }
            set {
                this.analyticsStoredProcessNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool applyVCDeltaLogic {
            get {
                return this.applyVCDeltaLogicField;
            }
            set {
                this.applyVCDeltaLogicField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("byVarDIMCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] byVarDIMCodes {
            get {
                return this.byVarDIMCodesField;
            }
            set {
                this.byVarDIMCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string clientTableId {
            get {
                return this.clientTableIdField;
            }
            set {
                this.clientTableIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataProtectionQuery dataProtectionQuery {
            get {
                return this.dataProtectionQueryField;
            }
            set {
                this.dataProtectionQueryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("encodedByVarDIMMemberCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] encodedByVarDIMMemberCodes {
            get {
                return this.encodedByVarDIMMemberCodesField;
            }
            set {
                this.encodedByVarDIMMemberCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("encodedSlicerDIMMemberCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] encodedSlicerDIMMemberCodes {
            get {
                return this.encodedSlicerDIMMemberCodesField;
            }
            set {
                this.encodedSlicerDIMMemberCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formId {
            get {
                return this.formIdField;
            }
            set {
                this.formIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formsetId {
            get {
                return this.formsetIdField;
            }
            set {
                this.formsetIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int lockToken {
            get {
                return this.lockTokenField;
            }
            set {
                this.lockTokenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int requestType {
            get {
                return this.requestTypeField;
            }
            set {
                this.requestTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("slicerDIMCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] slicerDIMCodes {
            get {
                return this.slicerDIMCodesField;
            }
            set {
                this.slicerDIMCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vCubeId {
            get {
                return this.vCubeIdField;
            }
            set {
                this.vCubeIdField = value;
            }
        }
    }
    
    public partial class ReportDTO {
        
        private int idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    public partial class ResultIDO {
        
        private int idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <summary>
    /// Values of ReportDTO.cellCommentScope; they match Comment.CommentScope (FORMSET = 0, CYCLE = 1).
    /// </summary>
    public static class CellCommentScopeDTO {
        
        public const int formSet = 0;
        
        public const int cycle = 1;
    }
}
