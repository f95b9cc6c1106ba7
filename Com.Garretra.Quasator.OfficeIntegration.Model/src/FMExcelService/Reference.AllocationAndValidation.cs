namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class AllocateAcrossTimeRequest {
        
        private string appIdField;
        
        private bool applyVisibilityRulesField;
        
        private int calculatedFmObjectIDField;

        private int[] defaultReadMemberIDsField;
        
        private int factSetIDField;
        
        private int formulaFactSetIDField;
        
        private int predefinedSpreadingPatternField;
        
        private int proportionalSpreadAnalysisMemberIDField;
        
        private DataProtectionQuery protectionQueryField;

        private int[] sourceDimensionIDsField;

        private int[] sourceMemberIDsField;

        private double sourceValueField;
        
        private int spreadingPatternField;
        
        private int tokenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string appId {
            get {
                return this.appIdField;
            }
            set {
                this.appIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool applyVisibilityRules {
            get {
                return this.applyVisibilityRulesField;
            }
            set {
                this.applyVisibilityRulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int calculatedFmObjectID {
            get {
                return this.calculatedFmObjectIDField;
            }
            set {
                this.calculatedFmObjectIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("defaultReadMemberIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] defaultReadMemberIDs {
            get {
                return this.defaultReadMemberIDsField;
            }
            set {
                this.defaultReadMemberIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int factSetID {
            get {
                return this.factSetIDField;
            }
            set {
                this.factSetIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formulaFactSetID {
            get {
                return this.formulaFactSetIDField;
            }
            set {
                this.formulaFactSetIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int predefinedSpreadingPattern {
            get {
                return this.predefinedSpreadingPatternField;
            }
            set {
                this.predefinedSpreadingPatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int proportionalSpreadAnalysisMemberID {
            get {
                return this.proportionalSpreadAnalysisMemberIDField;
            }
            set {
                this.proportionalSpreadAnalysisMemberIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataProtectionQuery protectionQuery {
            get {
                return this.protectionQueryField;
            }
            set {
                this.protectionQueryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sourceDimensionIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] sourceDimensionIDs {
            get {
                return this.sourceDimensionIDsField;
            }
            set {
                this.sourceDimensionIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sourceMemberIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] sourceMemberIDs {
            get {
                return this.sourceMemberIDsField;
            }
            set {
                this.sourceMemberIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double sourceValue {
            get {
                return this.sourceValueField;
            }
            set {
                this.sourceValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int spreadingPattern {
            get {
                return this.spreadingPatternField;
            }
            set {
                this.spreadingPatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllocateAcrossTimeReconcileRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AutoAllocationReconcileRequest))]
    public partial class BasicAutoAllocationRequest {
        
        private bool applyVisibilityRulesField;
        
        private int formTargetDimensionIdField;
        
        private int formTargetMemberIdField;

        private int[] readMemberIdsField;
        
        private bool reallocateExistingSourceField;
        
        private int targetCurrencyMemberIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool applyVisibilityRules {
            get {
                return this.applyVisibilityRulesField;
            }
            set {
                this.applyVisibilityRulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formTargetDimensionId {
            get {
                return this.formTargetDimensionIdField;
            }
            set {
                this.formTargetDimensionIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formTargetMemberId {
            get {
                return this.formTargetMemberIdField;
            }
            set {
                this.formTargetMemberIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("readMemberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] readMemberIds {
            get {
                return this.readMemberIdsField;
            }
            set {
                this.readMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool reallocateExistingSource {
            get {
                return this.reallocateExistingSourceField;
            }
            set {
                this.reallocateExistingSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int targetCurrencyMemberId {
            get {
                return this.targetCurrencyMemberIdField;
            }
            set {
                this.targetCurrencyMemberIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class AllocateAcrossTimeReconcileRequest : BasicAutoAllocationRequest {
        
        private int predefinedSpreadingPatternField;
        
        private int proportionalSpreadAnalysisMemberIDField;
        
        private int spreadingPatternField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int predefinedSpreadingPattern {
            get {
                return this.predefinedSpreadingPatternField;
            }
            set {
                this.predefinedSpreadingPatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int proportionalSpreadAnalysisMemberID {
            get {
                return this.proportionalSpreadAnalysisMemberIDField;
            }
            set {
                this.proportionalSpreadAnalysisMemberIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int spreadingPattern {
            get {
                return this.spreadingPatternField;
            }
            set {
                this.spreadingPatternField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class AutoAllocationReconcileRequest : BasicAutoAllocationRequest {
        
        private int weightVCubeIdField;
        
        private string compressedWeightsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int weightVCubeId {
            get {
                return this.weightVCubeIdField;
            }
            set {
                this.weightVCubeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string compressedWeights {
            get {
                return this.compressedWeightsField;
            }
            set {
                this.compressedWeightsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class TargetHierarchyScopedMembersResponse {
        
        private int[] memberIDsField;
        
        private string memberIDsCompressedStringField;

        private bool[] writableField;

        private string writableCompressedStringField;
        
        [System.Xml.Serialization.XmlElementAttribute("memberIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] memberIDs {
            get {
                return this.memberIDsField;
            }
            set {
                this.memberIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string memberIDsCompressedString {
            get {
                return this.memberIDsCompressedStringField;
            }
            set {
                this.memberIDsCompressedStringField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("writable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool[] writable {
            get {
                return this.writableField;
            }
            set {
                this.writableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string writableCompressedString {
            get {
                return this.writableCompressedStringField;
            }
            set {
                this.writableCompressedStringField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CubeDescriptor {
        
        private SingleDimAxis[] axesField;
        
        private int vCubeIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("axes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SingleDimAxis[] axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class DataValidationRule {
        
        private string displayStringField;
        
        private string nameField;
        
        private int ruleTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string displayString {
            get {
                return this.displayStringField;
            }
            set {
                this.displayStringField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ruleType {
            get {
                return this.ruleTypeField;
            }
            set {
                this.ruleTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class DataValidationTableResponse {
        
        private string ruleIDsField;

        private DataValidationRule[] rulesField;
        
        private CubeDescriptor scopeField;
        
        private string tableCodeField;
        
        private string tupleIdxsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ruleIDs {
            get {
                return this.ruleIDsField;
            }
            set {
                this.ruleIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("rules", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataValidationRule[] rules {
            get {
                return this.rulesField;
            }
            set {
                this.rulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CubeDescriptor scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string tableCode {
            get {
                return this.tableCodeField;
            }
            set {
                this.tableCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string tupleIdxs {
            get {
                return this.tupleIdxsField;
            }
            set {
                this.tupleIdxsField = value;
            }
        }
    }
   
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataValidationLargeScopeError))]
    public abstract partial class DataValidationErrorResponse {
        
        private int ruleIDField;
        
        private string ruleNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ruleID {
            get {
                return this.ruleIDField;
            }
            set {
                this.ruleIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ruleName {
            get {
                return this.ruleNameField;
            }
            set {
                this.ruleNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class DataValidationLargeScopeError : DataValidationErrorResponse {
        
        private int honoredCellThresholdPerRuleField;
        
        private int[] ruleHonoredCardinalitiesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int honoredCellThresholdPerRule {
            get {
                return this.honoredCellThresholdPerRuleField;
            }
            set {
                this.honoredCellThresholdPerRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ruleHonoredCardinalities", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] ruleHonoredCardinalities {
            get {
                return this.ruleHonoredCardinalitiesField;
            }
            set {
                this.ruleHonoredCardinalitiesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class DataValidationResponse {
        
        private bool failedField;
        
        private DataValidationLargeScopeError[] largeScopeErrorsField;
        
        private DataValidationTableResponse[] tableResponsesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool failed {
            get {
                return this.failedField;
            }
            set {
                this.failedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("largeScopeErrors", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataValidationLargeScopeError[] largeScopeErrors {
            get {
                return this.largeScopeErrorsField;
            }
            set {
                this.largeScopeErrorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("tableResponses", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataValidationTableResponse[] tableResponses {
            get {
                return this.tableResponsesField;
            }
            set {
                this.tableResponsesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.cycle.xsd.models.finance.solutions.garretra.com")]
    public partial class SimpleVCubeIDO {
        
        private string codeField;
        
        private string descriptionField;
        
        private int idField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xsd.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentFormSetDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentCrossingsDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentCrossingsQueryResultDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentsDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellCommentContributingCrossingsDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FormDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FormTemplateDTO))]
    public abstract partial class FinanceDTO : BaseFinanceDTO {
        
        private string descriptionField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentFormSetDTO : FinanceDTO {
        
        private bool allowCellCommentsField;
        
        private int cellCommentScopeField;
        
        private int formSetIDField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool allowCellComments {
            get {
                return this.allowCellCommentsField;
            }
            set {
                this.allowCellCommentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int cellCommentScope {
            get {
                return this.cellCommentScopeField;
            }
            set {
                this.cellCommentScopeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formSetID {
            get {
                return this.formSetIDField;
            }
            set {
                this.formSetIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentCrossingsDTO : FinanceDTO {
        
        private int[] cardinalitiesField;

        private int[] commentIDsField;
        
        private string commentIDsStringField;
        
        private int[] flatCubeIndicesWithCommentsField;

        private string flatCubeIndicesWithCommentsStringField;
        
        private int[] multipliersField;
        
        private int numberOfCommentsField;
        
        [System.Xml.Serialization.XmlElementAttribute("cardinalities", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] cardinalities {
            get {
                return this.cardinalitiesField;
            }
            set {
                this.cardinalitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("commentIDs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] commentIDs {
            get {
                return this.commentIDsField;
            }
            set {
                this.commentIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string commentIDsString {
            get {
                return this.commentIDsStringField;
            }
            set {
                this.commentIDsStringField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("flatCubeIndicesWithComments", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] flatCubeIndicesWithComments {
            get {
                return this.flatCubeIndicesWithCommentsField;
            }
            set {
                this.flatCubeIndicesWithCommentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string flatCubeIndicesWithCommentsString {
            get {
                return this.flatCubeIndicesWithCommentsStringField;
            }
            set {
                this.flatCubeIndicesWithCommentsStringField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("multipliers", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] multipliers {
            get {
                return this.multipliersField;
            }
            set {
                this.multipliersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numberOfComments {
            get {
                return this.numberOfCommentsField;
            }
            set {
                this.numberOfCommentsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class ReportDTO : FinanceDTO {
        
        private bool allowCellCommentsField;
        
        private int cellCommentScopeField;
        
        private string objectTypeNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool allowCellComments {
            get {
                return this.allowCellCommentsField;
            }
            set {
                this.allowCellCommentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int cellCommentScope {
            get {
                return this.cellCommentScopeField;
            }
            set {
                this.cellCommentScopeField = value;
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentCrossingsQueryResultDTO : FinanceDTO {
        
        private CellCommentsDTO[] cellCommentsDTOsField;
        
        private int[] crossingCorrelationIndicesField;
        
        private int numberOfCellCommentsField;
        
        [System.Xml.Serialization.XmlElementAttribute("cellCommentsDTOs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CellCommentsDTO[] cellCommentsDTOs {
            get {
                return this.cellCommentsDTOsField;
            }
            set {
                this.cellCommentsDTOsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("crossingCorrelationIndices", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] crossingCorrelationIndices {
            get {
                return this.crossingCorrelationIndicesField;
            }
            set {
                this.crossingCorrelationIndicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numberOfCellComments {
            get {
                return this.numberOfCellCommentsField;
            }
            set {
                this.numberOfCellCommentsField = value;
            }
        }
    }
}
