namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.core.xsd.models.finance.solutions.garretra.com")]
    public partial class getRegisteredActionsRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDimensionTypeIdSet {
        
        private int dimensionTypeIdField;
        
        private bool includeVCsField;
        
        private MemberID[] memberIdsField;
        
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
        public bool includeVCs {
            get {
                return this.includeVCsField;
            }
            set {
                this.includeVCsField = value;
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
    }
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://model.xsd.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CellProtectionRuleDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DimTypeMemberSelectorDTO))]
    public abstract partial class DTO {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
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
        [System.Xml.Serialization.XmlElementAttribute("dimTypeMemberSelectors")]
        public DimTypeMemberSelectorDTO[] dimTypeMemberSelectors {
            get {
                return this.dimTypeMemberSelectorsField;
            }
            set {
                this.dimTypeMemberSelectorsField = value;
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
        public int level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        /// <remarks/>
        public int order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
        
        /// <remarks/>
        public int protectType {
            get {
                return this.protectTypeField;
            }
            set {
                this.protectTypeField = value;
            }
        }
        
        /// <remarks/>
        public int ruleType {
            get {
                return this.ruleTypeField;
            }
            set {
                this.ruleTypeField = value;
            }
        }
        
        /// <remarks/>
        public int targetObjectId {
            get {
                return this.targetObjectIdField;
            }
            set {
                this.targetObjectIdField = value;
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimTypeMemberSelectorDTO : DTO {
        
        private int cellProtectionRuleIdField;
        
        private System.Nullable<int> dimensionTypeIdField;
        
        private int idField;
        
        private MemberID[] memberIdsField;
        
        private byte[] memberSelectionRuleField;
        
        private string selectorField;
        
        /// <remarks/>
        public int cellProtectionRuleId {
            get {
                return this.cellProtectionRuleIdField;
            }
            set {
                this.cellProtectionRuleIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> dimensionTypeId {
            get {
                return this.dimensionTypeIdField;
            }
            set {
                this.dimensionTypeIdField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("memberIds")]
        public MemberID[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] memberSelectionRule {
            get {
                return this.memberSelectionRuleField;
            }
            set {
                this.memberSelectionRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string selector {
            get {
                return this.selectorField;
            }
            set {
                this.selectorField = value;
            }
        }
    }
    
    /// <remarks/>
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
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimensionMemberIdResponse {
        
        private int dimIdField;
        
        private int dimTypeIdField;
        
        private System.Nullable<int>[] mbrIdsField;
        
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
        public System.Nullable<int>[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
            }
        }
    }
    
    /// <remarks/>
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
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDescResponse {
        
        private string[] descsField;
        
        private System.Nullable<int> bogusPropertyField;
        
        private bool bogusPropertyFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberNameResponse {
        
        private string[] namesField;
        
        private System.Nullable<int> bogusPropertyField;
        
        private bool bogusPropertyFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberPropertyResponse {
        
        private string[] propertyValuesField;
        
        private System.Nullable<int> bogusPropertyField;
        
        private bool bogusPropertyFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberDescRequest : MemberDetailRequest {
    }
    
    /// <remarks/>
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
        
        private System.Nullable<int>[] mbrIdsField;
        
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
        public System.Nullable<int>[] mbrIds {
            get {
                return this.mbrIdsField;
            }
            set {
                this.mbrIdsField = value;
            }
        }
    }
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class MemberNameRequest : MemberDetailRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class RateResponse {
        
        private System.Nullable<double>[] ratesField;
        
        private System.Nullable<int> bogusPropertyField;
        
        private bool bogusPropertyFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rates")]
        public System.Nullable<double>[] rates {
            get {
                return this.ratesField;
            }
            set {
                this.ratesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class WritebackOrderRequest {
        
        private int vcubeIdField;
        
        private string[] compressedMemberIdsField;
        
        private System.Nullable<int>[] dimensionIdsField;
        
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
        public System.Nullable<int>[] dimensionIds {
            get {
                return this.dimensionIdsField;
            }
            set {
                this.dimensionIdsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class VCubeResponse {
        
        private DimHierDetails[] axesField;
        
        private System.Nullable<int> bogusPropertyField;
        
        private bool bogusPropertyFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public System.Nullable<int> bogusProperty {
            get {
                return this.bogusPropertyField;
            }
            set {
                this.bogusPropertyField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimHierDetails {
        
        private long asofField;
        
        private string compressedChildOrdinalsField;
        
        private string compressedDebitsField;
        
        private string compressedLeafsField;
        
        private string compressedMbrIdsField;
        
        private string compressedParentMbrIdsField;
        
        private string compressedStatAcctMbrIdsField;
        
        private string compressedUserReadableMbrIdsField;
        
        private string dfltMbrCodeField;
        
        private string dfltMbrDescField;
        
        private int dfltMbrIdField;
        
        private string dfltMbrNameField;
        
        private string dimCodeField;
        
        private string dimDescField;
        
        private int dimIdField;
        
        private string dimNameField;
        
        private string dimTypeCodeField;
        
        private string dimTypeDescField;
        
        private int dimTypeIdField;
        
        private string dimTypeNameField;
        
        private int dimTypeRoleField;
        
        private bool hiddenField;
        
        private string hierCodeField;
        
        private string hierDescField;
        
        private int hierIdField;
        
        private string hierNameField;
        
        private string[] mbrCodesField;
        
        private string[] mbrDescsField;
        
        private string[] mbrNamesField;
        
        private int ordinalField;
        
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
        public string compressedChildOrdinals {
            get {
                return this.compressedChildOrdinalsField;
            }
            set {
                this.compressedChildOrdinalsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDebits {
            get {
                return this.compressedDebitsField;
            }
            set {
                this.compressedDebitsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafs {
            get {
                return this.compressedLeafsField;
            }
            set {
                this.compressedLeafsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMbrIds {
            get {
                return this.compressedMbrIdsField;
            }
            set {
                this.compressedMbrIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedParentMbrIds {
            get {
                return this.compressedParentMbrIdsField;
            }
            set {
                this.compressedParentMbrIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedStatAcctMbrIds {
            get {
                return this.compressedStatAcctMbrIdsField;
            }
            set {
                this.compressedStatAcctMbrIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedUserReadableMbrIds {
            get {
                return this.compressedUserReadableMbrIdsField;
            }
            set {
                this.compressedUserReadableMbrIdsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrCode {
            get {
                return this.dfltMbrCodeField;
            }
            set {
                this.dfltMbrCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrDesc {
            get {
                return this.dfltMbrDescField;
            }
            set {
                this.dfltMbrDescField = value;
            }
        }
        
        /// <remarks/>
        public int dfltMbrId {
            get {
                return this.dfltMbrIdField;
            }
            set {
                this.dfltMbrIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrName {
            get {
                return this.dfltMbrNameField;
            }
            set {
                this.dfltMbrNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimCode {
            get {
                return this.dimCodeField;
            }
            set {
                this.dimCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimDesc {
            get {
                return this.dimDescField;
            }
            set {
                this.dimDescField = value;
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
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimName {
            get {
                return this.dimNameField;
            }
            set {
                this.dimNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeCode {
            get {
                return this.dimTypeCodeField;
            }
            set {
                this.dimTypeCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeDesc {
            get {
                return this.dimTypeDescField;
            }
            set {
                this.dimTypeDescField = value;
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
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeName {
            get {
                return this.dimTypeNameField;
            }
            set {
                this.dimTypeNameField = value;
            }
        }
        
        /// <remarks/>
        public int dimTypeRole {
            get {
                return this.dimTypeRoleField;
            }
            set {
                this.dimTypeRoleField = value;
            }
        }
        
        /// <remarks/>
        public bool hidden {
            get {
                return this.hiddenField;
            }
            set {
                this.hiddenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierCode {
            get {
                return this.hierCodeField;
            }
            set {
                this.hierCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierDesc {
            get {
                return this.hierDescField;
            }
            set {
                this.hierDescField = value;
            }
        }
        
        /// <remarks/>
        public int hierId {
            get {
                return this.hierIdField;
            }
            set {
                this.hierIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierName {
            get {
                return this.hierNameField;
            }
            set {
                this.hierNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrCodes")]
        public string[] mbrCodes {
            get {
                return this.mbrCodesField;
            }
            set {
                this.mbrCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrDescs")]
        public string[] mbrDescs {
            get {
                return this.mbrDescsField;
            }
            set {
                this.mbrDescsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mbrNames")]
        public string[] mbrNames {
            get {
                return this.mbrNamesField;
            }
            set {
                this.mbrNamesField = value;
            }
        }
        
        /// <remarks/>
        public int ordinal {
            get {
                return this.ordinalField;
            }
            set {
                this.ordinalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class VCubeDetailRequest {
        
        private string[] compressedMemberIdsField;
        
        private System.Nullable<int>[] dimTypeIdsField;
        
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
        public System.Nullable<int>[] dimTypeIds {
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
}
