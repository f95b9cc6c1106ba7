namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VCubeChangedMetadataRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyChangedMetadataRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HierarchyChangedMetadataRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VCubeChangedMetadataRequest))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.example")]
    public abstract class ChangedMetadataRequest {
        
        private int changeTypeField;
        
        private int objectIDField;

        [System.Xml.Serialization.SoapIgnoreAttribute()]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="checksum")]
        public long checksum;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int changeType {
            get {
                return this.changeTypeField;
            }
            set {
                this.changeTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int objectID {
            get {
                return this.objectIDField;
            }
            set {
                this.objectIDField = value;
            }
        }
    }

    public class LSDBaseEntityID {
        
        private int idField;
        
        private string objectIdField;

        private System.Nullable<int> untypedIDField;

        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }

        public System.Nullable<int> untypedID {
            get {
                return this.untypedIDField;
            }
            set {
                this.untypedIDField = value;
            }
        }
    }

    public class LSDBaseEntityID1 {
        
        private System.Nullable<int> untypedIDField;

        public System.Nullable<int> untypedID {
            get {
                return this.untypedIDField;
            }
            set {
                this.untypedIDField = value;
            }
        }
    }

    public class LSDDimensionID : LSDBaseEntityID {
    }
    
    public class LSDLinkedSlicerID : LSDBaseEntityID1 {
    }
    
    public class LSDMemberID : LSDBaseEntityID {

        private bool vcField;

        private bool isVirtualChildField;

        private bool wildcardField;

        public bool VC {
            get {
                return this.vcField;
            }
            set {
                this.vcField = value;
            }
        }

        public bool isVirtualChild {
            get {
                return this.isVirtualChildField;
            }
            set {
                this.isVirtualChildField = value;
            }
        }

        public bool wildcard {
            get {
                return this.wildcardField;
            }
            set {
                this.wildcardField = value;
            }
        }
    }

    public abstract class LSDBaseFinanceDTO {
        
        private LSDBaseEntityID1 baseEntityIdField;
        
        private string objectIdField;
        
        private int objectStateField;

        public LSDBaseEntityID1 baseEntityId {
            get {
                return this.baseEntityIdField;
            }
            set {
                this.baseEntityIdField = value;
            }
        }
        
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public int objectState {
            get {
                return this.objectStateField;
            }
            set {
                this.objectStateField = value;
            }
        }
    }

    public abstract class LSDFinanceDTO : LSDBaseFinanceDTO {
        
        private string descriptionField;
        private string nameField;

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    public class LSDLinkedSlicerDTO : LSDFinanceDTO {
        
        private LSDLinkedSlicerID idField;
        private int includeLeavesField;
        private int includeMemberField;
        private int includeRollupsField;
        private string objectTypeNameField;
        private int setIdField;
        private LSDDimensionID sourceDimensionIdField;
        private LSDMemberID sourceMemberIdField;
        private LSDDimensionID targetDimensionIdField;
        private LSDMemberID targetMemberIdField;

        public LSDLinkedSlicerID id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int includeLeaves {
            get {
                return this.includeLeavesField;
            }
            set {
                this.includeLeavesField = value;
            }
        }
        
        public int includeMember {
            get {
                return this.includeMemberField;
            }
            set {
                this.includeMemberField = value;
            }
        }
        
        public int includeRollups {
            get {
                return this.includeRollupsField;
            }
            set {
                this.includeRollupsField = value;
            }
        }
        
        public string objectTypeName {
            get {
                return this.objectTypeNameField;
            }
            set {
                this.objectTypeNameField = value;
            }
        }
        
        public int setId {
            get {
                return this.setIdField;
            }
            set {
                this.setIdField = value;
            }
        }
        
        public LSDDimensionID sourceDimensionId {
            get {
                return this.sourceDimensionIdField;
            }
            set {
                this.sourceDimensionIdField = value;
            }
        }
        
        public LSDMemberID sourceMemberId {
            get {
                return this.sourceMemberIdField;
            }
            set {
                this.sourceMemberIdField = value;
            }
        }
        
        public LSDDimensionID targetDimensionId {
            get {
                return this.targetDimensionIdField;
            }
            set {
                this.targetDimensionIdField = value;
            }
        }
        
        public LSDMemberID targetMemberId {
            get {
                return this.targetMemberIdField;
            }
            set {
                this.targetMemberIdField = value;
            }
        }
    }
}
