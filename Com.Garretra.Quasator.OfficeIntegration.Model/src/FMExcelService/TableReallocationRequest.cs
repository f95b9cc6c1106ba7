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
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.planning.xsd.models.finance.solutions.garretra.com")]
	public class TableReallocationRequest {
		private string appIdField;

		private bool applyVisibilityRulesField;

		private int calculatedFmObjectIdField;

		private int[] dimensionIdsField;

		private DataProtectionQuery dataProtectionQueryField;

		private int[] excludedMemberIdsField;

		private int factSetIdField;

		private int formTargetDimensionIdField;

		private int formTargetMemberIdField;

		private int formulaFactSetIdField;

		private int maxErrorAllowedField;

		private int[] readMemberIdsField;

		private bool reconcileOnField;

		private string tableIdField;

		private int targetCurrencyMemberIdField;

		private int tokenField;

		private int weightVCubeIdField;

		private int[] weightsField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string appId
		{
			get
			{
				return this.appIdField;
			}
			set
			{
				this.appIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool applyVisibilityRules
		{
			get
			{
				return this.applyVisibilityRulesField;
			}
			set
			{
				this.applyVisibilityRulesField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int calculatedFmObjectId
		{
			get
			{
				return this.calculatedFmObjectIdField;
			}
			set
			{
				this.calculatedFmObjectIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("dimensionIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int[] dimensionIds
		{
			get
			{
				return this.dimensionIdsField;
			}
			set
			{
				this.dimensionIdsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DataProtectionQuery dataProtectionQuery
		{
			get
			{
				return this.dataProtectionQueryField;
			}
			set
			{
				this.dataProtectionQueryField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("excludedMemberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int[] excludedMemberIds
		{
			get
			{
				return this.excludedMemberIdsField;
			}
			set
			{
				this.excludedMemberIdsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int factSetId
		{
			get
			{
				return this.factSetIdField;
			}
			set
			{
				this.factSetIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int formTargetDimensionId
		{
			get
			{
				return this.formTargetDimensionIdField;
			}
			set
			{
				this.formTargetDimensionIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int formTargetMemberId
		{
			get
			{
				return this.formTargetMemberIdField;
			}
			set
			{
				this.formTargetMemberIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int formulaFactSetId
		{
			get
			{
				return this.formulaFactSetIdField;
			}
			set
			{
				this.formulaFactSetIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int maxErrorAllowed
		{
			get
			{
				return this.maxErrorAllowedField;
			}
			set
			{
				this.maxErrorAllowedField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("readMemberIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int[] readMemberIds
		{
			get
			{
				return this.readMemberIdsField;
			}
			set
			{
				this.readMemberIdsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool reconcileOn
		{
			get
			{
				return this.reconcileOnField;
			}
			set
			{
				this.reconcileOnField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tableId
		{
			get
			{
				return this.tableIdField;
			}
			set
			{
				this.tableIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int targetCurrencyMemberId
		{
			get
			{
				return this.targetCurrencyMemberIdField;
			}
			set
			{
				this.targetCurrencyMemberIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int token
		{
			get
			{
				return this.tokenField;
			}
			set
			{
				this.tokenField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int weightVCubeId
		{
			get
			{
				return this.weightVCubeIdField;
			}
			set
			{
				this.weightVCubeIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("weights", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int[] weights
		{
			get
			{
				return this.weightsField;
			}
			set
			{
				this.weightsField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
	public class DataProtectionQuery {
		private int vcubeIdField;

		private MemberSelectionHierarchyRule analysisHierarchyRulesOnFormSetField;

		private int appTypeField;

		private int bitMaskField;

		private int[] dimTypeIdsAllowNonLeafMemberInRangeField;

		private System.Nullable<int>[] dimTypeInRuleToIgnoreField;

		private string filterMemberCombinationRulesField;

		private int floatingTimeEndOffsetField;

		private bool floatingTimeOnField;

		private int floatingTimeStartOffsetField;

		private int formIdField;

		private int formSetIdField;

		private MemberSelectionHierarchyRule[] hierarchyRulesField;

		private int ignoreRuleBitMaskField;

		private bool readOnlyTableField;

		private int[] reconcileDimTypeIdField;

		private int[] reconcileHierarchyMaxLevelField;

		private bool rollupsWriteableField;

		private string tableIdField;

		public int vcubeId {
			get {
				return this.vcubeIdField;
			}
			set {
				this.vcubeIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElement()]
		public MemberSelectionHierarchyRule analysisHierarchyRulesOnFormSet {
			get {
				return this.analysisHierarchyRulesOnFormSetField;
			}
			set {
				this.analysisHierarchyRulesOnFormSetField = value;
			}
		}

		public int appType {
			get {
				return this.appTypeField;
			}
			set {
				this.appTypeField = value;
			}
		}

		public int bitMask {
			get {
				return this.bitMaskField;
			}
			set {
				this.bitMaskField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("dimTypeIdsAllowNonLeafMemberInRange")]
		public int[] dimTypeIdsAllowNonLeafMemberInRange {
			get {
				return this.dimTypeIdsAllowNonLeafMemberInRangeField;
			}
			set {
				this.dimTypeIdsAllowNonLeafMemberInRangeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("dimTypeInRuleToIgnore")]
		public System.Nullable<int>[] dimTypeInRuleToIgnore {
			get {
				return this.dimTypeInRuleToIgnoreField;
			}
			set {
				this.dimTypeInRuleToIgnoreField = value;
			}
		}

		[System.Xml.Serialization.XmlElement()]
		public string filterMemberCombinationRules {
			get {
				return this.filterMemberCombinationRulesField;
			}
			set {
				this.filterMemberCombinationRulesField = value;
			}
		}

		public int floatingTimeEndOffset {
			get {
				return this.floatingTimeEndOffsetField;
			}
			set {
				this.floatingTimeEndOffsetField = value;
			}
		}

		public bool floatingTimeOn {
			get {
				return this.floatingTimeOnField;
			}
			set {
				this.floatingTimeOnField = value;
			}
		}

		public int floatingTimeStartOffset {
			get {
				return this.floatingTimeStartOffsetField;
			}
			set {
				this.floatingTimeStartOffsetField = value;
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

		[System.Xml.Serialization.XmlElementAttribute("hierarchyRules")]
		public MemberSelectionHierarchyRule[] hierarchyRules {
			get {
				return this.hierarchyRulesField;
			}
			set {
				this.hierarchyRulesField = value;
			}
		}

		public int ignoreRuleBitMask {
			get {
				return this.ignoreRuleBitMaskField;
			}
			set {
				this.ignoreRuleBitMaskField = value;
			}
		}

		public bool readOnlyTable {
			get {
				return this.readOnlyTableField;
			}
			set {
				this.readOnlyTableField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("reconcileDimTypeId")]
		public int[] reconcileDimTypeId {
			get {
				return this.reconcileDimTypeIdField;
			}
			set {
				this.reconcileDimTypeIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("reconcileHierarchyMaxLevel")]
		public int[] reconcileHierarchyMaxLevel {
			get {
				return this.reconcileHierarchyMaxLevelField;
			}
			set {
				this.reconcileHierarchyMaxLevelField = value;
			}
		}

		public bool rollupsWriteable {
			get {
				return this.rollupsWriteableField;
			}
			set {
				this.rollupsWriteableField = value;
			}
		}

		[System.Xml.Serialization.XmlElement()]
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
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
	public class MemberSelectionHierarchyRule {
		private int dimensionTypeIDField;

		private bool includeVCsField;

		private int[] memberIdsField;

		private MemberPropertyFilterRule[] memberPropertyFilterRulesField;

		private int[] memberSelectionRuleTypesField;

		private int[] protectedMemberIdsField;

		public int dimensionTypeID {
			get {
				return this.dimensionTypeIDField;
			}
			set {
				this.dimensionTypeIDField = value;
			}
		}

		public bool includeVCs {
			get {
				return this.includeVCsField;
			}
			set {
				this.includeVCsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("memberIds")]
		public int[] memberIds {
			get {
				return this.memberIdsField;
			}
			set {
				this.memberIdsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("memberPropertyFilterRules")]
		public MemberPropertyFilterRule[] memberPropertyFilterRules {
			get {
				return this.memberPropertyFilterRulesField;
			}
			set {
				this.memberPropertyFilterRulesField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("memberSelectionRuleTypes")]
		public int[] memberSelectionRuleTypes {
			get {
				return this.memberSelectionRuleTypesField;
			}
			set {
				this.memberSelectionRuleTypesField = value;
			}
		}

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
	public class MemberPropertyFilterRule {
		private string operatorTypeField;

		private string propertyCodeField;

		private string[] valuesField;

		[System.Xml.Serialization.XmlElement()]
		public string operatorType {
			get {
				return this.operatorTypeField;
			}
			set {
				this.operatorTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlElement()]
		public string propertyCode {
			get {
				return this.propertyCodeField;
			}
			set {
				this.propertyCodeField = value;
			}
		}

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
}
