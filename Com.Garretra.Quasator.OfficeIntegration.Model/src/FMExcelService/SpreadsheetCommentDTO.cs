namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentsDTO : FinanceDTO {
        
        private CellCommentDTO[] commentRepliesField;
        
        private int replyCountField;
        
        private CellCommentDTO topCommentField;
        
        [System.Xml.Serialization.XmlElementAttribute("commentReplies", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CellCommentDTO[] commentReplies {
            get {
                return this.commentRepliesField;
            }
            set {
                this.commentRepliesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int replyCount {
            get {
                return this.replyCountField;
            }
            set {
                this.replyCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CellCommentDTO topComment {
            get {
                return this.topCommentField;
            }
            set {
                this.topCommentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentDTO : FinanceDTO {
        
        private string authorNameField;
        
        private int commentIDField;
        
        private string commentTextField;
        
        private long creationDateTimeField;
        
        private string objectTypeNameField;
        
        private bool privateCommentField;
        
        private int scopeField;
        
        private string userIDField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authorName {
            get {
                return this.authorNameField;
            }
            set {
                this.authorNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int commentID {
            get {
                return this.commentIDField;
            }
            set {
                this.commentIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string commentText {
            get {
                return this.commentTextField;
            }
            set {
                this.commentTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long creationDateTime {
            get {
                return this.creationDateTimeField;
            }
            set {
                this.creationDateTimeField = value;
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
        public bool privateComment {
            get {
                return this.privateCommentField;
            }
            set {
                this.privateCommentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
    public partial class CellCommentContributingCrossingsDTO : FinanceDTO {
        
        private SingleDimAxis[] axesField;
        
        private int[] cardinalitiesField;
        
        private int[] commentIDsField;
        
        private string commentIDsStringField;
        
        private int[] flatCubeIndicesWithCommentsField;
        
        private string flatCubeIndicesWithCommentsStringField;
        
        private int[] multipliersField;
        
        private int numberOfCommentsField;
        
        [System.Xml.Serialization.XmlElementAttribute("axes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SingleDimAxis[] axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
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
}
