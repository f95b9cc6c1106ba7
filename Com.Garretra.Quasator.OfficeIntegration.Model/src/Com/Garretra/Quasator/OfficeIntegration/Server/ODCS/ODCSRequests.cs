namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class executeCubeQueryRequest {
        
        private int vcubeIdField;
        
        private SingleDimAxis[] axisListField;
        
        private Com.Garretra.Quasator.OfficeIntegration.Model.ExcelQueryOptions optionsField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("axisList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SingleDimAxis[] axisList {
            get {
                return this.axisListField;
            }
            set {
                this.axisListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Com.Garretra.Quasator.OfficeIntegration.Model.ExcelQueryOptions options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class executeCubeQueryResponse {
        
        private QueryResult queryResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public QueryResult queryResult {
            get {
                return this.queryResultField;
            }
            set {
                this.queryResultField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class executeQueryRequest {
        
        private string mdxField;
        
        private Com.Garretra.Quasator.OfficeIntegration.Model.ExcelQueryOptions optionsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdx {
            get {
                return this.mdxField;
            }
            set {
                this.mdxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Com.Garretra.Quasator.OfficeIntegration.Model.ExcelQueryOptions options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class executeQueryResponse {
        
        private QueryResult queryResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public QueryResult queryResult {
            get {
                return this.queryResultField;
            }
            set {
                this.queryResultField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class findMemberIdsRequest {
        
        private int vcubeIdField;
        
        private int dimTypeIdField;
        
        private string lookupField;
        
        private int filterTypeField;
        
        private int compareIdxField;
        
        private bool caseSensitiveField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string lookup {
            get {
                return this.lookupField;
            }
            set {
                this.lookupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int filterType {
            get {
                return this.filterTypeField;
            }
            set {
                this.filterTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int compareIdx {
            get {
                return this.compareIdxField;
            }
            set {
                this.compareIdxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool caseSensitive {
            get {
                return this.caseSensitiveField;
            }
            set {
                this.caseSensitiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class findMemberIdsResponse {
        
        private string compressedMemberIdsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class findMemberIdsByRuleRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class findMemberIdsByRuleResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getAllCellMetadataRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getAllCellMetadataResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getAllCellProtectionRulesRequest {
        
        private int vcubeIdField;
        
        private int formSetIdField;
        
        private int formIdField;
        
        private int ruleMaskField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formSetId {
            get {
                return this.formSetIdField;
            }
            set {
                this.formSetIdField = value;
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
        public int ruleMask {
            get {
                return this.ruleMaskField;
            }
            set {
                this.ruleMaskField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getCellProtectionRulesRequest {
        
        private int vcubeIdField;
        
        private int formSetIdField;
        
        private int formIdField;
        
        private int ruleMaskField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formSetId {
            get {
                return this.formSetIdField;
            }
            set {
                this.formSetIdField = value;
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
        public int ruleMask {
            get {
                return this.ruleMaskField;
            }
            set {
                this.ruleMaskField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getCellMetadataRequest {
        
        private SliceDescriptor sliceDescriptorField;
        
        private DataProtectionQuery dataProtectionQueryField;
        
        private int queryOptionsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SliceDescriptor sliceDescriptor {
            get {
                return this.sliceDescriptorField;
            }
            set {
                this.sliceDescriptorField = value;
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
        public int queryOptions {
            get {
                return this.queryOptionsField;
            }
            set {
                this.queryOptionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getCellMetadataResponse {
        
        private CellMetadataResponse responseField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CellMetadataResponse response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getCurrentDateTimeResponse {
        
        private long currentDateTimeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long currentDateTime {
            get {
                return this.currentDateTimeField;
            }
            set {
                this.currentDateTimeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getFormulaDetailsRequest {
        
        private int vcubeIdField;
        
        private int[] dimTypeIdListField;
        
        private int[] memberIdListField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] dimTypeIdList {
            get {
                return this.dimTypeIdListField;
            }
            set {
                this.dimTypeIdListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] memberIdList {
            get {
                return this.memberIdListField;
            }
            set {
                this.memberIdListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getFormulaDetailsResponse {
        
        private FormulaDetails formulaDetailsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FormulaDetails formulaDetails {
            get {
                return this.formulaDetailsField;
            }
            set {
                this.formulaDetailsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getHierarchyMemberPropertiesRequest {
        
        private HierarchyMemberPropertyRequest[] requestListField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HierarchyMemberPropertyRequest[] requestList {
            get {
                return this.requestListField;
            }
            set {
                this.requestListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getHierarchyMemberPropertyValuesRequest {
        
        private HierarchyMemberPropertyValueRequest[] requestListField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HierarchyMemberPropertyValueRequest[] requestList {
            get {
                return this.requestListField;
            }
            set {
                this.requestListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getLocaleIdsRequest {
        
        private string languageField;
        
        private string countryField;
        
        private string variantField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string variant {
            get {
                return this.variantField;
            }
            set {
                this.variantField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getMemberIdsRequest {
        
        private int vcubeIdField;
        
        private MemberIdRequest[] memberIdRequestListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberIdRequestList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberIdRequest[] memberIdRequestList {
            get {
                return this.memberIdRequestListField;
            }
            set {
                this.memberIdRequestListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getMemberInfoRequest {
        
        private MemberInfoRequest requestField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberInfoRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getMemberInfoResponse {
        
        private MemberInfoResponse responseField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberInfoResponse response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getMembersFilteredByVisibilityRulesRequest {
        
        private DataProtectionQuery dataProtectionQueryField;
        
        private DimTypeMemberSelectors dimTypeMemberSelectorsField;
        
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
        public DimTypeMemberSelectors dimTypeMemberSelectors {
            get {
                return this.dimTypeMemberSelectorsField;
            }
            set {
                this.dimTypeMemberSelectorsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getMembersFilteredByVisibilityRulesResponse {
        
        private DimTypeMemberSelectors dimTypeMemberSelectorsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DimTypeMemberSelectors dimTypeMemberSelectors {
            get {
                return this.dimTypeMemberSelectorsField;
            }
            set {
                this.dimTypeMemberSelectorsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getRuleParticipationDimensionTypeIdsRequest {
        
        private int vcubeIdField;
        
        private int formSetIdField;
        
        private int bitMaskField;
        
        private string filterMemberCombinationField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formSetId {
            get {
                return this.formSetIdField;
            }
            set {
                this.formSetIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int bitMask {
            get {
                return this.bitMaskField;
            }
            set {
                this.bitMaskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string filterMemberCombination {
            get {
                return this.filterMemberCombinationField;
            }
            set {
                this.filterMemberCombinationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getUniqueHierarchyMemberPropertyValuesRequest {
        
        private int hierIdField;
        
        private int propIdField;
        
        private long asofField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int hierId {
            get {
                return this.hierIdField;
            }
            set {
                this.hierIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int propId {
            get {
                return this.propIdField;
            }
            set {
                this.propIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getVCubeDetailsRequest {
        
        private VCubeDetailRequest[] requestListField;
        
        private int[] localeIdListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VCubeDetailRequest[] requestList {
            get {
                return this.requestListField;
            }
            set {
                this.requestListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("localeIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] localeIdList {
            get {
                return this.localeIdListField;
            }
            set {
                this.localeIdListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getValidSliceRequest {
        
        private SliceDescriptor sliceDescriptorField;
        
        private DataProtectionQuery dataProtectionQueryField;
        
        private SingleDimAxis[] navigableSlicerListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SliceDescriptor sliceDescriptor {
            get {
                return this.sliceDescriptorField;
            }
            set {
                this.sliceDescriptorField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("navigableSlicerList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SingleDimAxis[] navigableSlicerList {
            get {
                return this.navigableSlicerListField;
            }
            set {
                this.navigableSlicerListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getValidSliceResponse {
        
        private SliceResponse responseField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SliceResponse response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.xsd.client.odcs.solutions.garretra.com", IsNullable=false)]
    public partial class getWritebackOrderRequest {
        
        private WritebackOrderRequest requestField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WritebackOrderRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
    }
}
