using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
	public class FormIDO {
		
		private ActionDTO[] actionsField;
		
		private int allowableFormEditorsField;
		
		private bool authorField;
		
		private System.Nullable<int> checkOutStateField;
		
		private System.Nullable<System.DateTime> checkoutTimeField;
		
		private string checkoutUserField;
		
		private bool currentReviewerField;
		
		private bool descendentField;
		
		private string descriptionField;
		
		private string displayStateField;
		
		private System.Nullable<System.DateTime> dueDateField;
		
		private System.Nullable<long> dueDateOffsetField;
		
		private bool editedField;
		
		private int formSetIdField;
		
		private bool hasAttachmentsField;
		
		private int idField;
		
		private bool inheritedField;
		
		private bool leafField;
		
		private bool lockedField;
		
		private System.Nullable<int> midtierLockStateField;
		
		private System.Nullable<System.DateTime> midtierLockTimeField;
		
		private string midtierLockUserField;
		
		private string nameField;
		
		private string objectTypeNameField;
		
		private bool overdueField;
		
		private bool processingField;
		
		private bool readOnlyField;
		
		private int reviewOrderField;
		
		private bool reviewerField;
		
		private string stateField;
		
		private MemberID targetMemberIdField;
		
		private int workflowMethodField;
		
		[System.Xml.Serialization.XmlElementAttribute("actions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ActionDTO[] actions {
			get {
				return this.actionsField;
			}
			set {
				this.actionsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int allowableFormEditors {
			get {
				return this.allowableFormEditorsField;
			}
			set {
				this.allowableFormEditorsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool author {
			get {
				return this.authorField;
			}
			set {
				this.authorField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Nullable<int> checkOutState {
			get {
				return this.checkOutStateField;
			}
			set {
				this.checkOutStateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Nullable<System.DateTime> checkoutTime {
			get {
				return this.checkoutTimeField;
			}
			set {
				this.checkoutTimeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string checkoutUser {
			get {
				return this.checkoutUserField;
			}
			set {
				this.checkoutUserField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool currentReviewer {
			get {
				return this.currentReviewerField;
			}
			set {
				this.currentReviewerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool descendent {
			get {
				return this.descendentField;
			}
			set {
				this.descendentField = value;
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
		public string displayState {
			get {
				return this.displayStateField;
			}
			set {
				this.displayStateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Nullable<System.DateTime> dueDate {
			get {
				return this.dueDateField;
			}
			set {
				this.dueDateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Nullable<long> dueDateOffset {
			get {
				return this.dueDateOffsetField;
			}
			set {
				this.dueDateOffsetField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool edited {
			get {
				return this.editedField;
			}
			set {
				this.editedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int formSetId {
			get {
				return this.formSetIdField;
			}
			set {
				this.formSetIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hasAttachments {
			get {
				return this.hasAttachmentsField;
			}
			set {
				this.hasAttachmentsField = value;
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
		public bool inherited {
			get {
				return this.inheritedField;
			}
			set {
				this.inheritedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool leaf {
			get {
				return this.leafField;
			}
			set {
				this.leafField = value;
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
		public System.Nullable<int> midtierLockState {
			get {
				return this.midtierLockStateField;
			}
			set {
				this.midtierLockStateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Nullable<System.DateTime> midtierLockTime {
			get {
				return this.midtierLockTimeField;
			}
			set {
				this.midtierLockTimeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string midtierLockUser {
			get {
				return this.midtierLockUserField;
			}
			set {
				this.midtierLockUserField = value;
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
		public string objectTypeName {
			get {
				return this.objectTypeNameField;
			}
			set {
				this.objectTypeNameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool overdue {
			get {
				return this.overdueField;
			}
			set {
				this.overdueField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool processing {
			get {
				return this.processingField;
			}
			set {
				this.processingField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool readOnly {
			get {
				return this.readOnlyField;
			}
			set {
				this.readOnlyField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int reviewOrder {
			get {
				return this.reviewOrderField;
			}
			set {
				this.reviewOrderField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool reviewer {
			get {
				return this.reviewerField;
			}
			set {
				this.reviewerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string state {
			get {
				return this.stateField;
			}
			set {
				this.stateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public MemberID targetMemberId {
			get {
				return this.targetMemberIdField;
			}
			set {
				this.targetMemberIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int workflowMethod {
			get {
				return this.workflowMethodField;
			}
			set {
				this.workflowMethodField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.planning.xsd.models.finance.solutions.garretra.com")]
	public class ActionDTO {
		
		private string nameField;
		
		private string messageField;
		
		private bool notifyUsersField;
		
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
		public string message {
			get {
				return this.messageField;
			}
			set {
				this.messageField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool notifyUsers {
			get {
				return this.notifyUsersField;
			}
			set {
				this.notifyUsersField = value;
			}
		}
	}
}
