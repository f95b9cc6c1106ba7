namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://query.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtendedWritebackResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TableReallocationResult))]
    public partial class WritebackResult {
        
        private bool hasErrorField;
        
        private int[] resultsField;
        
        public bool hasError {
            get {
                return this.hasErrorField;
            }
            set {
                this.hasErrorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("results")]
        public int[] results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://query.xsd.client.odcs.solutions.garretra.com")]
    public partial class ExtendedWritebackResult : WritebackResult {
        
        private int[] dimensionIdsField;
        
        private int[] failureCauseCellMemberIdsField;
        
        [System.Xml.Serialization.XmlElementAttribute("dimensionIds")]
        public int[] dimensionIds {
            get {
                return this.dimensionIdsField;
            }
            set {
                this.dimensionIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("failureCauseCellMemberIds")]
        public int[] failureCauseCellMemberIds {
            get {
                return this.failureCauseCellMemberIdsField;
            }
            set {
                this.failureCauseCellMemberIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class TableReallocationResult : WritebackResult {
        
        private string[] compressedFailureHoldMemberIdsField;
        
        private string[] compressedFailureMemberIdsField;
        
        private bool completedField;
        
        private int[] failureDimensionIdsField;
        
        private int[] failureHoldIndicesField;
        
        private int numFailureCellsField;
        
        private int numTotalCellsField;
        
        [System.Xml.Serialization.XmlElementAttribute("compressedFailureHoldMemberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] compressedFailureHoldMemberIds {
            get {
                return this.compressedFailureHoldMemberIdsField;
            }
            set {
                this.compressedFailureHoldMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("compressedFailureMemberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] compressedFailureMemberIds {
            get {
                return this.compressedFailureMemberIdsField;
            }
            set {
                this.compressedFailureMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool completed {
            get {
                return this.completedField;
            }
            set {
                this.completedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("failureDimensionIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] failureDimensionIds {
            get {
                return this.failureDimensionIdsField;
            }
            set {
                this.failureDimensionIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("failureHoldIndices", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] failureHoldIndices {
            get {
                return this.failureHoldIndicesField;
            }
            set {
                this.failureHoldIndicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numFailureCells {
            get {
                return this.numFailureCellsField;
            }
            set {
                this.numFailureCellsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int numTotalCells {
            get {
                return this.numTotalCellsField;
            }
            set {
                this.numTotalCellsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class WritebackOptions {
        
        private bool rollupWriteMembersUsedField;
        
        private bool useRTOLAPField;
        
        public bool rollupWriteMembersUsed {
            get {
                return this.rollupWriteMembersUsedField;
            }
            set {
                this.rollupWriteMembersUsedField = value;
            }
        }
        
        public bool useRTOLAP {
            get {
                return this.useRTOLAPField;
            }
            set {
                this.useRTOLAPField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://query.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CubeWritebackDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllocationCubeWritebackDTO))]
    public partial class AbstractWritebackDTO {
        
        private int vCubeField;
        
        private int calculatedFmObjectIdField;
        
        private int factSetIdField;
        
        private int fmObjectIdField;
        
        private int formulaFactSetIdField;
        
        private string objectTypeNameField;
        
        private double newValueField;
        
        private double oldValueField;
        
        public int VCube {
            get {
                return this.vCubeField;
            }
            set {
                this.vCubeField = value;
            }
        }
        
        public int calculatedFmObjectId {
            get {
                return this.calculatedFmObjectIdField;
            }
            set {
                this.calculatedFmObjectIdField = value;
            }
        }
        
        public int factSetId {
            get {
                return this.factSetIdField;
            }
            set {
                this.factSetIdField = value;
            }
        }
        
        public int fmObjectId {
            get {
                return this.fmObjectIdField;
            }
            set {
                this.fmObjectIdField = value;
            }
        }
        
        public int formulaFactSetId {
            get {
                return this.formulaFactSetIdField;
            }
            set {
                this.formulaFactSetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string objectTypeName {
            get {
                return this.objectTypeNameField;
            }
            set {
                this.objectTypeNameField = value;
            }
        }
        
        public double newValue {
            get {
                return this.newValueField;
            }
            set {
                this.newValueField = value;
            }
        }
        
        public double oldValue {
            get {
                return this.oldValueField;
            }
            set {
                this.oldValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://query.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllocationCubeWritebackDTO))]
    public partial class CubeWritebackDTO : AbstractWritebackDTO {
        
        private string compressedCurrencyIdsField;
        
        private string[] compressedExcludedMemberIdsField;
        
        private string[] compressedMemberIdsField;
        
        private string[] compressedReadMemberIdsField;
        
        private int crossingCountField;
        
        private int[] dimensionIdsField;
        
        private int[] excludedDimensionIdsField;
        
        private double[] newValuesField;
        
        private double[] oldValuesField;
        
        private string tableIdField;
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedCurrencyIds {
            get {
                return this.compressedCurrencyIdsField;
            }
            set {
                this.compressedCurrencyIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("compressedExcludedMemberIds")]
        public string[] compressedExcludedMemberIds {
            get {
                return this.compressedExcludedMemberIdsField;
            }
            set {
                this.compressedExcludedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("compressedReadMemberIds")]
        public string[] compressedReadMemberIds {
            get {
                return this.compressedReadMemberIdsField;
            }
            set {
                this.compressedReadMemberIdsField = value;
            }
        }
        
        public int crossingCount {
            get {
                return this.crossingCountField;
            }
            set {
                this.crossingCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("dimensionIds")]
        public int[] dimensionIds {
            get {
                return this.dimensionIdsField;
            }
            set {
                this.dimensionIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("excludedDimensionIds")]
        public int[] excludedDimensionIds {
            get {
                return this.excludedDimensionIdsField;
            }
            set {
                this.excludedDimensionIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("newValues")]
        public double[] newValues {
            get {
                return this.newValuesField;
            }
            set {
                this.newValuesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("oldValues")]
        public double[] oldValues {
            get {
                return this.oldValuesField;
            }
            set {
                this.oldValuesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string tableId {
            get {
                return this.tableIdField;
            }
            set {
                this.tableIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://query.xsd.client.odcs.solutions.garretra.com")]
    public partial class AllocationCubeWritebackDTO : CubeWritebackDTO {
        
        private int allocationDimensionIndexField;
        
        private string compressedSourceMemberIdsField;
        
        public int allocationDimensionIndex {
            get {
                return this.allocationDimensionIndexField;
            }
            set {
                this.allocationDimensionIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedSourceMemberIds {
            get {
                return this.compressedSourceMemberIdsField;
            }
            set {
                this.compressedSourceMemberIdsField = value;
            }
        }
    }
}
