namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.cycle.xsd.models.finance.solutions.garretra.com")]
    public partial class ResultIDO : BaseFinanceDTO {
        
        private SimpleVCubeIDO vCubeIdoField;
        
        private int budgetFactSetIdField;
        
        private bool compositeResultField;
        
        private bool displayCreditsPositiveField;
        
        private bool displayDebitsPositiveField;
        
        private bool lockedField;
        
        private string objectTypeNameField;
        
        private int timeDefaultReadMemberIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SimpleVCubeIDO VCubeIdo {
            get {
                return this.vCubeIdoField;
            }
            set {
                this.vCubeIdoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int budgetFactSetId {
            get {
                return this.budgetFactSetIdField;
            }
            set {
                this.budgetFactSetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool compositeResult {
            get {
                return this.compositeResultField;
            }
            set {
                this.compositeResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool displayCreditsPositive {
            get {
                return this.displayCreditsPositiveField;
            }
            set {
                this.displayCreditsPositiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool displayDebitsPositive {
            get {
                return this.displayDebitsPositiveField;
            }
            set {
                this.displayDebitsPositiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string objectTypeName {
            get {
                return this.objectTypeNameField;
            }
            set {
                this.objectTypeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int timeDefaultReadMemberId {
            get {
                return this.timeDefaultReadMemberIdField;
            }
            set {
                this.timeDefaultReadMemberIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.garretra.com")]
    public partial class CellDetailsDTO : BaseFinanceDTO {
        
        private int bookmarkField;
        
        private string[] columnHeadersField;
        
        private bool completeField;
        
        private string[] crossingsField;
        
        private long[] timestampsField;
        
        private string[] userIDsField;
        
        private double[] valuesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int bookmark {
            get {
                return this.bookmarkField;
            }
            set {
                this.bookmarkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("columnHeaders", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] columnHeaders {
            get {
                return this.columnHeadersField;
            }
            set {
                this.columnHeadersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool complete {
            get {
                return this.completeField;
            }
            set {
                this.completeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("crossings", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] crossings {
            get {
                return this.crossingsField;
            }
            set {
                this.crossingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("timestamps", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long[] timestamps {
            get {
                return this.timestampsField;
            }
            set {
                this.timestampsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("userIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] userIDs {
            get {
                return this.userIDsField;
            }
            set {
                this.userIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("values", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double[] values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }
}
