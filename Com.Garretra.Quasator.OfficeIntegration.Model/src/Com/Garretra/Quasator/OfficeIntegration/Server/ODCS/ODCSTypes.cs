namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// One axis of a cube query: a dimension/hierarchy and its members (and excluded members) in the
    /// compressed form of CommonUtils.compressIntArrayToString.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class SingleDimAxis {
        
        private string compressedExcludedMemberIDsField;
        
        private string compressedMemberIDsField;
        
        private int dimensionIDField;
        
        private int hierarchyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedExcludedMemberIDs {
            get {
                return this.compressedExcludedMemberIDsField;
            }
            set {
                this.compressedExcludedMemberIDsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIDs {
            get {
                return this.compressedMemberIDsField;
            }
            set {
                this.compressedMemberIDsField = value;
            }
        }
        
        /// <remarks/>
        public int dimensionID {
            get {
                return this.dimensionIDField;
            }
            set {
                this.dimensionIDField = value;
            }
        }
        
        /// <remarks/>
        public int hierarchyID {
            get {
                return this.hierarchyIDField;
            }
            set {
                this.hierarchyIDField = value;
            }
        }
        
        private int[] _memberIDs;
        
        private int[] _excludedMemberIDs;
        
        /// <summary>
        /// The member ids, read from compressedMemberIDs on first use.
        /// </summary>
        public int[] getMemberIDs() {
            if (_memberIDs == null) _memberIDs = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedMemberIDs);
            return _memberIDs;
        }
        
        /// <summary>
        /// Stores the ids and their compressed form; array is the compressor's flag for
        /// writing repeated ids as back references.
        /// </summary>
        public void setMemberIDs(int[] memberIDs, bool array) {
            this._memberIDs = memberIDs;
            this.compressedMemberIDs = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.compressIntArrayToString(memberIDs, 1, array);
        }
        
        public int[] getExcludedMemberIDs() {
            if (_excludedMemberIDs == null) _excludedMemberIDs = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedExcludedMemberIDs);
            return _excludedMemberIDs;
        }
        
        public void setExcludedMemberIDs(int[] excludedMemberIDs, bool array) {
            this._excludedMemberIDs = excludedMemberIDs;
            this.compressedExcludedMemberIDs = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.compressIntArrayToString(excludedMemberIDs, 1, array);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class SliceDescriptor {
        
        private AxisDescriptor columnsField;
        
        private AxisDescriptor readDefaultsField;
        
        private AxisDescriptor rowsField;
        
        private AxisDescriptor slicersField;
        
        private int vcubeIdField;
        
        private AxisDescriptor writeDefaultsField;
        
        /// <remarks/>
        public AxisDescriptor columns {
            get {
                return this.columnsField;
            }
            set {
                this.columnsField = value;
            }
        }
        
        /// <remarks/>
        public AxisDescriptor readDefaults {
            get {
                return this.readDefaultsField;
            }
            set {
                this.readDefaultsField = value;
            }
        }
        
        /// <remarks/>
        public AxisDescriptor rows {
            get {
                return this.rowsField;
            }
            set {
                this.rowsField = value;
            }
        }
        
        /// <remarks/>
        public AxisDescriptor slicers {
            get {
                return this.slicersField;
            }
            set {
                this.slicersField = value;
            }
        }
        
        /// <remarks/>
        public int vcubeId {
            get {
                return this.vcubeIdField;
            }
            set {
                this.vcubeIdField = value;
            }
        }
        
        /// <remarks/>
        public AxisDescriptor writeDefaults {
            get {
                return this.writeDefaultsField;
            }
            set {
                this.writeDefaultsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class SliceResponse : CellMetadataResponse {
        
        private AxisDescriptor slicersField;
        
        /// <remarks/>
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
    public partial class QueryResult {
        
        private AxisDescriptor[] axesField;
        
        private int[] cardinalitiesField;
        
        private bool compressedField;
        
        private string compressedKnownCellTypesIndicesField;
        
        private string compressedValuesIndicesField;
        
        private string errorCodesField;
        
        private int executionTimeField;
        
        private string knownCellTypesField;
        
        private string logField;
        
        private int[] multipliersField;
        
        private AxisDescriptor scopeField;
        
        private double[] valuesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("axes")]
        public AxisDescriptor[] axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cardinalities")]
        public int[] cardinalities {
            get {
                return this.cardinalitiesField;
            }
            set {
                this.cardinalitiesField = value;
            }
        }
        
        /// <remarks/>
        public bool compressed {
            get {
                return this.compressedField;
            }
            set {
                this.compressedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedKnownCellTypesIndices {
            get {
                return this.compressedKnownCellTypesIndicesField;
            }
            set {
                this.compressedKnownCellTypesIndicesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedValuesIndices {
            get {
                return this.compressedValuesIndicesField;
            }
            set {
                this.compressedValuesIndicesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string errorCodes {
            get {
                return this.errorCodesField;
            }
            set {
                this.errorCodesField = value;
            }
        }
        
        /// <remarks/>
        public int executionTime {
            get {
                return this.executionTimeField;
            }
            set {
                this.executionTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string knownCellTypes {
            get {
                return this.knownCellTypesField;
            }
            set {
                this.knownCellTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string log {
            get {
                return this.logField;
            }
            set {
                this.logField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("multipliers")]
        public int[] multipliers {
            get {
                return this.multipliersField;
            }
            set {
                this.multipliersField = value;
            }
        }
        
        /// <remarks/>
        public AxisDescriptor scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("values")]
        public double[] values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
        
        private int[] _valuesIndices;
        
        /// <summary>
        /// Read from compressedValuesIndices on first use; setting it replaces the cached array only.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int[] valuesIndices {
            get {
                if (_valuesIndices == null) _valuesIndices = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedValuesIndices);
                return _valuesIndices;
            }
            set {
                _valuesIndices = value;
            }
        }
        
        private int[] _knownCellTypesIndices;
        
        /// <summary>
        /// Read from compressedKnownCellTypesIndices on first use; setting it replaces the cached array only.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int[] knownCellTypesIndices {
            get {
                if (_knownCellTypesIndices == null) _knownCellTypesIndices = Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedKnownCellTypesIndices);
                return _knownCellTypesIndices;
            }
            set {
                _knownCellTypesIndices = value;
            }
        }
        
        /// <summary>
        /// One cell type character per cell, filled in by the local providers.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string cellTypes { get; set; }
        
        /// <summary>
        /// Set by the client when the query has no cells.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool empty { get; set; }
        
        /// <summary>
        /// Set by the client: true when valuesIndices count down the columns first.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isColumnMajor { get; set; }
    }
    
    /// <summary>
    /// A member property; type holds a Constants.PropertyTypes value (the PT_ constants).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class PropertyDetails {
        
        private string codeField;
        
        private string descriptionField;
        
        private int idField;
        
        private string nameField;
        
        private int typeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public const int PT_BOOL = (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.PropertyTypes.Boolean;
        
        public const int PT_INT = (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.PropertyTypes.Integer;
        
        public const int PT_STRING = (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.PropertyTypes.String;
        
        public const int PT_DOUBLE = (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.PropertyTypes.Double;
        
        public const int PT_DATE = (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.PropertyTypes.Date;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class HierarchyMemberPropertyResponse {
        
        private PropertyDetails[] propertiesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("properties")]
        public PropertyDetails[] properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class HierarchyMemberPropertyRequest {
        
        private long asofField;
        
        private int dimTypeIdField;
        
        private int hierarchyIdField;
        
        /// <remarks/>
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        /// <remarks/>
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class HierarchyMemberPropertyValueRequest {
        
        private long asofField;
        
        private string compressedMemberIdsField;
        
        private int dimTypeIdField;
        
        private int hierarchyIdField;
        
        private int propertyIdField;
        
        /// <remarks/>
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        /// <remarks/>
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        public int hierarchyId {
            get {
                return this.hierarchyIdField;
            }
            set {
                this.hierarchyIdField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class HierarchyMemberRelationsResponse {
        
        private MemberRelationsResponse[] memberRelationsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberRelations")]
        public MemberRelationsResponse[] memberRelations {
            get {
                return this.memberRelationsField;
            }
            set {
                this.memberRelationsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberRelationsRequest {
        
        private string compressedDescRelativeDepthField;
        
        private string compressedLeafDescRelativeDepthField;
        
        private string compressedMemberIdsField;
        
        private string compressedRootMemberIdsField;
        
        private bool countOnlyField;
        
        private int dimTypeIdField;
        
        private int optionsField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDescRelativeDepth {
            get {
                return this.compressedDescRelativeDepthField;
            }
            set {
                this.compressedDescRelativeDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafDescRelativeDepth {
            get {
                return this.compressedLeafDescRelativeDepthField;
            }
            set {
                this.compressedLeafDescRelativeDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedRootMemberIds {
            get {
                return this.compressedRootMemberIdsField;
            }
            set {
                this.compressedRootMemberIdsField = value;
            }
        }
        
        /// <remarks/>
        public bool countOnly {
            get {
                return this.countOnlyField;
            }
            set {
                this.countOnlyField = value;
            }
        }
        
        /// <remarks/>
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        public int options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class VCubeDetailRequest {
        
        private string[] compressedMemberIdsField;
        
        private int[] dimTypeIdsField;
        
        private int optionsField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public int[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
        
        /// <remarks/>
        public int options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class VCubeResponse {
        
        private DimHierDetails[] axesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("axes")]
        public DimHierDetails[] axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellTypeRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PRateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XRateRequest))]
    public partial class RateRequest {
        
        private Crossing[] crossingsField;
        
        private int[] dimTypeIdsField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("crossings")]
        public Crossing[] crossings {
            get {
                return this.crossingsField;
            }
            set {
                this.crossingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public int[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class CellTypeRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class PRateRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class XRateRequest : RateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class Crossing {
        
        private int[] mbrIdsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrIds")]
        public int[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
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
    public partial class CompressedRateRequest {
        
        private int[] dimTypeIdsField;
        
        private int[] memberIdsField;
        
        private int[] varyingMemberIdsField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public int[] dimTypeIds {
            get {
                return this.dimTypeIdsField;
            }
            set {
                this.dimTypeIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberIds")]
        public int[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("varyingMemberIds")]
        public int[] varyingMemberIds {
            get {
                return this.varyingMemberIdsField;
            }
            set {
                this.varyingMemberIdsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class CompressedPRateRequest : CompressedRateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class CompressedXRateRequest : CompressedRateRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class RateResponse {
        
        private double[] ratesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rates")]
        public double[] rates {
            get {
                return this.ratesField;
            }
            set {
                this.ratesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimensionMemberIdRequest {
        
        private long asofDateTimeField;
        
        private string dimensionCodeField;
        
        private string[] memberCodesField;
        
        /// <remarks/>
        public long asofDateTime {
            get {
                return this.asofDateTimeField;
            }
            set {
                this.asofDateTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimensionCode {
            get {
                return this.dimensionCodeField;
            }
            set {
                this.dimensionCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberCodes")]
        public string[] memberCodes {
            get {
                return this.memberCodesField;
            }
            set {
                this.memberCodesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimensionMemberIdResponse {
        
        private int dimIdField;
        
        private int dimTypeIdField;
        
        private int[] mbrIdsField;
        
        /// <remarks/>
        public int dimId {
            get {
                return this.dimIdField;
            }
            set {
                this.dimIdField = value;
            }
        }
        
        /// <remarks/>
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrIds")]
        public int[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class FormulaDetails {
        
        private int dimTypeIdField;
        
        private int formulaIdField;
        
        private string formulaTextField;
        
        private string[] rhsDimTypeCodesField;
        
        private string[] rhsMemberCodesField;
        
        private string targetDescriptionField;
        
        /// <remarks/>
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        public int formulaId {
            get {
                return this.formulaIdField;
            }
            set {
                this.formulaIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string formulaText {
            get {
                return this.formulaTextField;
            }
            set {
                this.formulaTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rhsDimTypeCodes")]
        public string[] rhsDimTypeCodes {
            get {
                return this.rhsDimTypeCodesField;
            }
            set {
                this.rhsDimTypeCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rhsMemberCodes")]
        public string[] rhsMemberCodes {
            get {
                return this.rhsMemberCodesField;
            }
            set {
                this.rhsMemberCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string targetDescription {
            get {
                return this.targetDescriptionField;
            }
            set {
                this.targetDescriptionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberInfoRequest {
        
        private MemberDescRequest[] descRequestsField;
        
        private MemberNameRequest[] nameRequestsField;
        
        private MemberPropertyRequest[] propRequestsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("descRequests")]
        public MemberDescRequest[] descRequests {
            get {
                return this.descRequestsField;
            }
            set {
                this.descRequestsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nameRequests")]
        public MemberNameRequest[] nameRequests {
            get {
                return this.nameRequestsField;
            }
            set {
                this.nameRequestsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("propRequests")]
        public MemberPropertyRequest[] propRequests {
            get {
                return this.propRequestsField;
            }
            set {
                this.propRequestsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberPropertyRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberNameRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberDescRequest))]
    public partial class MemberDetailRequest {
        
        private long asofField;
        
        private int dimIdField;
        
        private int[] mbrIdsField;
        
        /// <remarks/>
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        /// <remarks/>
        public int dimId {
            get {
                return this.dimIdField;
            }
            set {
                this.dimIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrIds")]
        public int[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberPropertyRequest : MemberDetailRequest {
        
        private int propIdField;
        
        /// <remarks/>
        public int propId {
            get {
                return this.propIdField;
            }
            set {
                this.propIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberNameRequest : MemberDetailRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDescRequest : MemberDetailRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberInfoResponse {
        
        private MemberDescResponse[] descResponsesField;
        
        private MemberNameResponse[] nameResponsesField;
        
        private MemberPropertyResponse[] propResponsesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("descResponses")]
        public MemberDescResponse[] descResponses {
            get {
                return this.descResponsesField;
            }
            set {
                this.descResponsesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nameResponses")]
        public MemberNameResponse[] nameResponses {
            get {
                return this.nameResponsesField;
            }
            set {
                this.nameResponsesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("propResponses")]
        public MemberPropertyResponse[] propResponses {
            get {
                return this.propResponsesField;
            }
            set {
                this.propResponsesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDescResponse {
        
        private string[] descsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("descs")]
        public string[] descs {
            get {
                return this.descsField;
            }
            set {
                this.descsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberNameResponse {
        
        private string[] namesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("names")]
        public string[] names {
            get {
                return this.namesField;
            }
            set {
                this.namesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberPropertyResponse {
        
        private string[] propertyValuesField;
        
        /// <remarks/>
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
    public partial class MemberIdRequest {
        
        private int dimensionTypeIdField;
        
        private string[] memberCodesField;
        
        /// <remarks/>
        public int dimensionTypeId {
            get {
                return this.dimensionTypeIdField;
            }
            set {
                this.dimensionTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberCodes")]
        public string[] memberCodes {
            get {
                return this.memberCodesField;
            }
            set {
                this.memberCodesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class WritebackOrderRequest {
        
        private string[] compressedMemberIdsField;
        
        private int[] dimensionIdsField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimensionIds")]
        public int[] dimensionIds {
            get {
                return this.dimensionIdsField;
            }
            set {
                this.dimensionIdsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class DimTypeMemberSelectors {
        
        private string[] compressedMemberIdsField;
        
        private int[] dimTypeIdsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class DataProtectionQuery {
        
        private MemberSelectionHierarchyRule analysisHierarchyRulesOnFormSetField;
        
        private int appTypeField;
        
        private int bitMaskField;
        
        private int[] dimTypeIdsAllowNonLeafMemberInRangeField;
        
        private string filterMemberCombinationRulesField;
        
        private int floatingTimeEndOffsetField;
        
        private bool floatingTimeOnField;
        
        private int floatingTimeStartOffsetField;
        
        private int formIdField;
        
        private int formSetIdField;
        
        private MemberSelectionHierarchyRule[] hierarchyRulesField;
        
        private bool readOnlyTableField;
        
        private int[] reconcileDimTypeIdField;
        
        private int[] reconcileHierarchyMaxLevelField;
        
        private bool rollupsWriteableField;
        
        private string tableIdField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        public MemberSelectionHierarchyRule analysisHierarchyRulesOnFormSet {
            get {
                return this.analysisHierarchyRulesOnFormSetField;
            }
            set {
                this.analysisHierarchyRulesOnFormSetField = value;
            }
        }
        
        /// <remarks/>
        public int appType {
            get {
                return this.appTypeField;
            }
            set {
                this.appTypeField = value;
            }
        }
        
        /// <remarks/>
        public int bitMask {
            get {
                return this.bitMaskField;
            }
            set {
                this.bitMaskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeIdsAllowNonLeafMemberInRange")]
        public int[] dimTypeIdsAllowNonLeafMemberInRange {
            get {
                return this.dimTypeIdsAllowNonLeafMemberInRangeField;
            }
            set {
                this.dimTypeIdsAllowNonLeafMemberInRangeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string filterMemberCombinationRules {
            get {
                return this.filterMemberCombinationRulesField;
            }
            set {
                this.filterMemberCombinationRulesField = value;
            }
        }
        
        /// <remarks/>
        public int floatingTimeEndOffset {
            get {
                return this.floatingTimeEndOffsetField;
            }
            set {
                this.floatingTimeEndOffsetField = value;
            }
        }
        
        /// <remarks/>
        public bool floatingTimeOn {
            get {
                return this.floatingTimeOnField;
            }
            set {
                this.floatingTimeOnField = value;
            }
        }
        
        /// <remarks/>
        public int floatingTimeStartOffset {
            get {
                return this.floatingTimeStartOffsetField;
            }
            set {
                this.floatingTimeStartOffsetField = value;
            }
        }
        
        /// <remarks/>
        public int formId {
            get {
                return this.formIdField;
            }
            set {
                this.formIdField = value;
            }
        }
        
        /// <remarks/>
        public int formSetId {
            get {
                return this.formSetIdField;
            }
            set {
                this.formSetIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("hierarchyRules")]
        public MemberSelectionHierarchyRule[] hierarchyRules {
            get {
                return this.hierarchyRulesField;
            }
            set {
                this.hierarchyRulesField = value;
            }
        }
        
        /// <remarks/>
        public bool readOnlyTable {
            get {
                return this.readOnlyTableField;
            }
            set {
                this.readOnlyTableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reconcileDimTypeId")]
        public int[] reconcileDimTypeId {
            get {
                return this.reconcileDimTypeIdField;
            }
            set {
                this.reconcileDimTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reconcileHierarchyMaxLevel")]
        public int[] reconcileHierarchyMaxLevel {
            get {
                return this.reconcileHierarchyMaxLevelField;
            }
            set {
                this.reconcileHierarchyMaxLevelField = value;
            }
        }
        
        /// <remarks/>
        public bool rollupsWriteable {
            get {
                return this.rollupsWriteableField;
            }
            set {
                this.rollupsWriteableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string tableId {
            get {
                return this.tableIdField;
            }
            set {
                this.tableIdField = value;
            }
        }
        
        /// <remarks/>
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
    public partial class MemberSelectionHierarchyRule {
        
        private int dimensionTypeIDField;
        
        private bool includeVCsField;
        
        private int[] memberIdsField;
        
        private MemberPropertyFilterRule[] memberPropertyFilterRulesField;
        
        private int[] memberSelectionRuleTypesField;
        
        private int[] protectedMemberIdsField;
        
        /// <remarks/>
        public int dimensionTypeID {
            get {
                return this.dimensionTypeIDField;
            }
            set {
                this.dimensionTypeIDField = value;
            }
        }
        
        /// <remarks/>
        public bool includeVCs {
            get {
                return this.includeVCsField;
            }
            set {
                this.includeVCsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberIds")]
        public int[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberPropertyFilterRules")]
        public MemberPropertyFilterRule[] memberPropertyFilterRules {
            get {
                return this.memberPropertyFilterRulesField;
            }
            set {
                this.memberPropertyFilterRulesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberSelectionRuleTypes")]
        public int[] memberSelectionRuleTypes {
            get {
                return this.memberSelectionRuleTypesField;
            }
            set {
                this.memberSelectionRuleTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("protectedMemberIds")]
        public int[] protectedMemberIds {
            get {
                return this.protectedMemberIdsField;
            }
            set {
                this.protectedMemberIdsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberPropertyFilterRule {
        
        private string operatorTypeField;
        
        private string propertyCodeField;
        
        private string[] valuesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string operatorType {
            get {
                return this.operatorTypeField;
            }
            set {
                this.operatorTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string propertyCode {
            get {
                return this.propertyCodeField;
            }
            set {
                this.propertyCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("values")]
        public string[] values {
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
    public partial class CellMetadataRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class WritebackOptions {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDimensionTypeIdSet {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemberID))]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberID : BaseEntityID {
        
        private bool virtualChildField;
        
        private bool wildcardField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool virtualChild {
            get {
                return this.virtualChildField;
            }
            set {
                this.virtualChildField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool wildcard {
            get {
                return this.wildcardField;
            }
            set {
                this.wildcardField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellProtectionRuleDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DimTypeMemberSelectorDTO))]
    public abstract partial class DTO {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public partial class CellProtectionRuleDTO : DTO {
        
        private DimTypeMemberSelectorDTO[] dimTypeMemberSelectorsField;
        
        private int idField;
        
        private int levelField;
        
        private int orderField;
        
        private int protectTypeField;
        
        private int ruleTypeField;
        
        private int targetObjectIdField;
        
        private int vcubeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dimTypeMemberSelectors", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DimTypeMemberSelectorDTO[] dimTypeMemberSelectors {
            get {
                return this.dimTypeMemberSelectorsField;
            }
            set {
                this.dimTypeMemberSelectorsField = value;
            }
        }
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int protectType {
            get {
                return this.protectTypeField;
            }
            set {
                this.protectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ruleType {
            get {
                return this.ruleTypeField;
            }
            set {
                this.ruleTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int targetObjectId {
            get {
                return this.targetObjectIdField;
            }
            set {
                this.targetObjectIdField = value;
            }
        }
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimTypeMemberSelectorDTO : DTO {
        
        private int cellProtectionRuleIdField;
        
        private int dimensionTypeIdField;
        
        private int idField;
        
        private MemberID[] memberIdsField;
        
        private byte[] memberSelectionRuleField;
        
        private string selectorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int cellProtectionRuleId {
            get {
                return this.cellProtectionRuleIdField;
            }
            set {
                this.cellProtectionRuleIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int dimensionTypeId {
            get {
                return this.dimensionTypeIdField;
            }
            set {
                this.dimensionTypeIdField = value;
            }
        }
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("memberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberID[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte[] memberSelectionRule {
            get {
                return this.memberSelectionRuleField;
            }
            set {
                this.memberSelectionRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string selector {
            get {
                return this.selectorField;
            }
            set {
                this.selectorField = value;
            }
        }
    }
    
    /// <summary>
    /// How findMemberIds compares the lookup text; the request carries the enum value as compareIdx.
    /// </summary>
    public enum FindMemberIdsCompare {
        EQUALS,
        CONTAINS
    }
}
