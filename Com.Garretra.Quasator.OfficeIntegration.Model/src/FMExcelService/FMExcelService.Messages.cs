namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class HierarchyMemberRelationsResponse {
        
        private MemberRelationsResponse[] memberRelationsField;
        
        private System.Nullable<int> bogusPropertyField;

        private bool bogusPropertyFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute("memberRelations")]
        public MemberRelationsResponse[] memberRelations {
            get {
                return this.memberRelationsField;
            }
            set {
                this.memberRelationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bogusPropertySpecified {
            get {
                return this.bogusPropertyFieldSpecified;
            }
            set {
                this.bogusPropertyFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class MemberRelationsResponse {
        
        private int ancestorCaterpillarCountField;

        private int ancestorCountField;

        private string compressedAncestorCaterpillarIdsField;

        private string compressedAncestorIdsField;

        private string compressedDescendentIdsField;

        private string compressedLeafDescendentIdsField;

        private string compressedSiblingIdsField;

        private int descendentCountField;

        private int leafDescendentCountField;

        private int siblingCountField;

        public int ancestorCaterpillarCount {
            get {
                return this.ancestorCaterpillarCountField;
            }
            set {
                this.ancestorCaterpillarCountField = value;
            }
        }
        
        public int ancestorCount {
            get {
                return this.ancestorCountField;
            }
            set {
                this.ancestorCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedAncestorCaterpillarIds {
            get {
                return this.compressedAncestorCaterpillarIdsField;
            }
            set {
                this.compressedAncestorCaterpillarIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedAncestorIds {
            get {
                return this.compressedAncestorIdsField;
            }
            set {
                this.compressedAncestorIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDescendentIds {
            get {
                return this.compressedDescendentIdsField;
            }
            set {
                this.compressedDescendentIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafDescendentIds {
            get {
                return this.compressedLeafDescendentIdsField;
            }
            set {
                this.compressedLeafDescendentIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedSiblingIds {
            get {
                return this.compressedSiblingIdsField;
            }
            set {
                this.compressedSiblingIdsField = value;
            }
        }
        
        public int descendentCount {
            get {
                return this.descendentCountField;
            }
            set {
                this.descendentCountField = value;
            }
        }
        
        public int leafDescendentCount {
            get {
                return this.leafDescendentCountField;
            }
            set {
                this.leafDescendentCountField = value;
            }
        }
        
        public int siblingCount {
            get {
                return this.siblingCountField;
            }
            set {
                this.siblingCountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class MemberRelationsRequest {
        
        private string compressedDescRelativeDepthField;

        private string compressedLeafDescRelativeDepthField;

        private string compressedMemberIdsField;

        private string compressedRootMemberIdsField;

        private bool countOnlyField;

        private int dimTypeIdField;

        private int optionsField;

        private int vcubeIdField;

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDescRelativeDepth {
            get {
                return this.compressedDescRelativeDepthField;
            }
            set {
                this.compressedDescRelativeDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafDescRelativeDepth {
            get {
                return this.compressedLeafDescRelativeDepthField;
            }
            set {
                this.compressedLeafDescRelativeDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedRootMemberIds {
            get {
                return this.compressedRootMemberIdsField;
            }
            set {
                this.compressedRootMemberIdsField = value;
            }
        }
        
        public bool countOnly {
            get {
                return this.countOnlyField;
            }
            set {
                this.countOnlyField = value;
            }
        }
        
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        public int options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
        
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class HierarchyMemberPropertyResponse {
        
        private PropertyDetails[] propertiesField;
        
        private System.Nullable<int> bogusPropertyField;

        private bool bogusPropertyFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute("properties")]
        public PropertyDetails[] properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bogusPropertySpecified {
            get {
                return this.bogusPropertyFieldSpecified;
            }
            set {
                this.bogusPropertyFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class PropertyDetails {
        
        private string codeField;
        
        private string descriptionField;
        
        private int idField;
        
        private string nameField;
        
        private int typeField;
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class HierarchyMemberPropertyRequest {
        
        private long asofField;
        
        private int dimTypeIdField;
        
        private int hierarchyIdField;
        
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        public int hierarchyId {
            get {
                return this.hierarchyIdField;
            }
            set {
                this.hierarchyIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class DimTypeMemberSelectors {
        
        private string[] compressedMemberIdsField;
        
        private System.Nullable<int>[] dimTypeIdsField;
        
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public System.Nullable<int>[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class HierarchyMemberPropertyValueResponse {
        
        private string compressedIndexesField;
        
        private string compressedMemberIdsField;
        
        private string[] propertyValuesField;
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedIndexes {
            get {
                return this.compressedIndexesField;
            }
            set {
                this.compressedIndexesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("propertyValues")]
        public string[] propertyValues {
            get {
                return this.propertyValuesField;
            }
            set {
                this.propertyValuesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class HierarchyMemberPropertyValueRequest {
        
        private long asofField;
        
        private string compressedMemberIdsField;
        
        private int dimTypeIdField;
        
        private int hierarchyIdField;
        
        private int propertyIdField;
        
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        public int hierarchyId {
            get {
                return this.hierarchyIdField;
            }
            set {
                this.hierarchyIdField = value;
            }
        }
        
        public int propertyId {
            get {
                return this.propertyIdField;
            }
            set {
                this.propertyIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class QueryResult {
        
        private AxisDescriptor[] axesField;
        
        private System.Nullable<int>[] cardinalitiesField;
        
        private bool compressedField;
        
        private string compressedKnownCellTypesIndicesField;
        
        private string compressedValuesIndicesField;
        
        private string errorCodesField;
        
        private int executionTimeField;
        
        private string knownCellTypesField;
        
        private string logField;
        
        private System.Nullable<int>[] multipliersField;
        
        private AxisDescriptor scopeField;
        
        private System.Nullable<double>[] valuesField;
        
        [System.Xml.Serialization.XmlElementAttribute("axes")]
        public AxisDescriptor[] axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cardinalities")]
        public System.Nullable<int>[] cardinalities {
            get {
                return this.cardinalitiesField;
            }
            set {
                this.cardinalitiesField = value;
            }
        }
        
        public bool compressed {
            get {
                return this.compressedField;
            }
            set {
                this.compressedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedKnownCellTypesIndices {
            get {
                return this.compressedKnownCellTypesIndicesField;
            }
            set {
                this.compressedKnownCellTypesIndicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedValuesIndices {
            get {
                return this.compressedValuesIndicesField;
            }
            set {
                this.compressedValuesIndicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string errorCodes {
            get {
                return this.errorCodesField;
            }
            set {
                this.errorCodesField = value;
            }
        }
        
        public int executionTime {
            get {
                return this.executionTimeField;
            }
            set {
                this.executionTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string knownCellTypes {
            get {
                return this.knownCellTypesField;
            }
            set {
                this.knownCellTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string log {
            get {
                return this.logField;
            }
            set {
                this.logField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("multipliers")]
        public System.Nullable<int>[] multipliers {
            get {
                return this.multipliersField;
            }
            set {
                this.multipliersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("values")]
        public System.Nullable<double>[] values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class AxisDescriptor {
        
        private string[] compressedMemberIdsField;
        
        private int[] dimTypeIdsField;
        
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public int[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class ExcelQueryOptions {
        
        private System.Nullable<int>[] cellTypeOverrideDimTypeIdsField;
        
        private System.Nullable<int>[] cellTypeOverrideNewMemberIdsField;
        
        private System.Nullable<int>[] cellTypeOverrideOldMemberIdsField;
        
        private bool cellVisibilityAppliedField;
        
        private string filterMemberCombinationRulesField;
        
        private int formIdField;
        
        private int formSetIdField;
        
        private System.Nullable<int>[] ignoreNaNAxisIdxsField;
        
        private System.Nullable<int>[] ignoreZeroAxisIdxsField;
        
        private string logRequestField;
        
        private bool returnCellTypesField;
        
        private bool returnCellTypesRollupFormulaInfoField;
        
        private bool returnCellTypesTimeRollupFormulaInfoField;
        
        private int visibilityRulesBitMaskField;
        
        [System.Xml.Serialization.XmlElementAttribute("cellTypeOverrideDimTypeIds")]
        public System.Nullable<int>[] cellTypeOverrideDimTypeIds {
            get {
                return this.cellTypeOverrideDimTypeIdsField;
            }
            set {
                this.cellTypeOverrideDimTypeIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cellTypeOverrideNewMemberIds")]
        public System.Nullable<int>[] cellTypeOverrideNewMemberIds {
            get {
                return this.cellTypeOverrideNewMemberIdsField;
            }
            set {
                this.cellTypeOverrideNewMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cellTypeOverrideOldMemberIds")]
        public System.Nullable<int>[] cellTypeOverrideOldMemberIds {
            get {
                return this.cellTypeOverrideOldMemberIdsField;
            }
            set {
                this.cellTypeOverrideOldMemberIdsField = value;
            }
        }
        
        public bool cellVisibilityApplied {
            get {
                return this.cellVisibilityAppliedField;
            }
            set {
                this.cellVisibilityAppliedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string filterMemberCombinationRules {
            get {
                return this.filterMemberCombinationRulesField;
            }
            set {
                this.filterMemberCombinationRulesField = value;
            }
        }
        
        public int formId {
            get {
                return this.formIdField;
            }
            set {
                this.formIdField = value;
            }
        }
        
        public int formSetId {
            get {
                return this.formSetIdField;
            }
            set {
                this.formSetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ignoreNaNAxisIdxs")]
        public System.Nullable<int>[] ignoreNaNAxisIdxs {
            get {
                return this.ignoreNaNAxisIdxsField;
            }
            set {
                this.ignoreNaNAxisIdxsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ignoreZeroAxisIdxs")]
        public System.Nullable<int>[] ignoreZeroAxisIdxs {
            get {
                return this.ignoreZeroAxisIdxsField;
            }
            set {
                this.ignoreZeroAxisIdxsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string logRequest {
            get {
                return this.logRequestField;
            }
            set {
                this.logRequestField = value;
            }
        }
        
        public bool returnCellTypes {
            get {
                return this.returnCellTypesField;
            }
            set {
                this.returnCellTypesField = value;
            }
        }
        
        public bool returnCellTypesRollupFormulaInfo {
            get {
                return this.returnCellTypesRollupFormulaInfoField;
            }
            set {
                this.returnCellTypesRollupFormulaInfoField = value;
            }
        }
        
        public bool returnCellTypesTimeRollupFormulaInfo {
            get {
                return this.returnCellTypesTimeRollupFormulaInfoField;
            }
            set {
                this.returnCellTypesTimeRollupFormulaInfoField = value;
            }
        }
        
        public int visibilityRulesBitMask {
            get {
                return this.visibilityRulesBitMaskField;
            }
            set {
                this.visibilityRulesBitMaskField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompressedPRateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompressedXRateRequest))]
    public class CompressedRateRequest {
        
        private System.Nullable<int>[] dimTypeIdsField;
        
        private System.Nullable<int>[] memberIdsField;
        
        private System.Nullable<int>[] varyingMemberIdsField;
        
        private int vcubeIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public System.Nullable<int>[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("memberIds")]
        public System.Nullable<int>[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("varyingMemberIds")]
        public System.Nullable<int>[] varyingMemberIds {
            get {
                return this.varyingMemberIdsField;
            }
            set {
                this.varyingMemberIdsField = value;
            }
        }
        
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class CompressedPRateRequest : CompressedRateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class CompressedXRateRequest : CompressedRateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellTypeRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PRateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XRateRequest))]
    public class RateRequest {
        
        private Crossing[] crossingsField;
        
        private System.Nullable<int>[] dimTypeIdsField;
        
        private int vcubeIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("crossings")]
        public Crossing[] crossings {
            get {
                return this.crossingsField;
            }
            set {
                this.crossingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public System.Nullable<int>[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
        
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class Crossing {
        
        private System.Nullable<int>[] mbrIdsField;
        
        private System.Nullable<int> bogusPropertyField;

        private bool bogusPropertyFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute("mbrIds")]
        public System.Nullable<int>[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bogusPropertySpecified {
            get {
                return this.bogusPropertyFieldSpecified;
            }
            set {
                this.bogusPropertyFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class CellTypeRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class PRateRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class XRateRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SliceResponse))]
    public class CellMetadataResponse {
        
        private string compressedFlatIndicesField;
        
        private string compressedProtectionBitsField;
        
        private int heldFormCellCountField;
        
        private int heldFormSetCellCountField;
        
        private int hiddenCellCountField;
        
        private int protectedCellCountField;
        
        private int protectedFormLevelCountField;
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedFlatIndices {
            get {
                return this.compressedFlatIndicesField;
            }
            set {
                this.compressedFlatIndicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedProtectionBits {
            get {
                return this.compressedProtectionBitsField;
            }
            set {
                this.compressedProtectionBitsField = value;
            }
        }
        
        public int heldFormCellCount {
            get {
                return this.heldFormCellCountField;
            }
            set {
                this.heldFormCellCountField = value;
            }
        }
        
        public int heldFormSetCellCount {
            get {
                return this.heldFormSetCellCountField;
            }
            set {
                this.heldFormSetCellCountField = value;
            }
        }
        
        public int hiddenCellCount {
            get {
                return this.hiddenCellCountField;
            }
            set {
                this.hiddenCellCountField = value;
            }
        }
        
        public int protectedCellCount {
            get {
                return this.protectedCellCountField;
            }
            set {
                this.protectedCellCountField = value;
            }
        }
        
        public int protectedFormLevelCount {
            get {
                return this.protectedFormLevelCountField;
            }
            set {
                this.protectedFormLevelCountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class SliceResponse : CellMetadataResponse {
        
        private AxisDescriptor slicersField;
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor slicers {
            get {
                return this.slicersField;
            }
            set {
                this.slicersField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class SliceDescriptor {
        
        private int vcubeIdField;
        
        private AxisDescriptor columnsField;
        
        private AxisDescriptor readDefaultsField;
        
        private AxisDescriptor rowsField;
        
        private AxisDescriptor slicersField;
        
        private AxisDescriptor writeDefaultsField;
        
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor columns {
            get {
                return this.columnsField;
            }
            set {
                this.columnsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor readDefaults {
            get {
                return this.readDefaultsField;
            }
            set {
                this.readDefaultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor rows {
            get {
                return this.rowsField;
            }
            set {
                this.rowsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor slicers {
            get {
                return this.slicersField;
            }
            set {
                this.slicersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public AxisDescriptor writeDefaults {
            get {
                return this.writeDefaultsField;
            }
            set {
                this.writeDefaultsField = value;
            }
        }
    }
}
