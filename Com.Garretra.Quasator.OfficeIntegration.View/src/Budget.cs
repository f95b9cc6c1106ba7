/*
 * Holds budget settings that are serialized to XML as attributes plus two member arrays. The
 * workflowMethod getter falls back to the bottom-up constant for any empty or unrecognized value,
 * and getWorkflowMethod maps the result onto the WorkflowMethod enum. isModeCreate and
 * getBudgetMode map mode onto BudgetMode. The constructor sets the three target ids to -1.
 */
using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Budget
    {
        #region private instance members for properties

        /// <summary>
        /// private mode
        /// </summary>
        private string _mode;

        /// <summary>
        /// private targetDimensionId
        /// </summary>
        private int _targetDimensionId;

        /// <summary>
        /// private targetHierarchyId
        /// </summary>
        private int _targetHierarchyId;

        /// <summary>
        /// private targetMemberId
        /// </summary>
        private int _targetMemberId;

        /// <summary>
        /// private formTemplateId
        /// </summary>
        private int _formTemplateId;

        /// <summary>
        /// private formSetId
        /// </summary>
        private int _formSetId;

        /// <summary>
        /// private formSetName
        /// </summary>
        private string _formSetName;

        /// <summary>
        /// formId
        /// </summary>
        private int _formId;

        /// <summary>
        /// identifies the formset publish path
        /// </summary>
        private string _publishPath;

        /// <summary>
        /// members
        /// </summary>
        private XMLMember[] _members;

        /// <summary>
        /// excludedMembers
        /// </summary>
        private XMLMember[] _excludedMembers;

        /// <summary>
        /// workflowMethod
        /// </summary>
        private string _workflowMethod;

        /// <summary>
        /// topLevelMember
        /// </summary>
        private bool _topLevelMember;

        #endregion

        #region Properties
        [System.Xml.Serialization.XmlAttribute(AttributeName = "mode")]
        public string mode { get { return _mode; } set { _mode = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "targetDimensionId")]
        public int targetDimensionId { get { return _targetDimensionId; } set { _targetDimensionId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "targetHierarchyId")]
        public int targetHierarchyId { get { return _targetHierarchyId; } set { _targetHierarchyId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "targetMemberId")]
        public int targetMemberId { get { return _targetMemberId; } set { _targetMemberId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "formTemplateId")]
        public int formTemplateId { get { return _formTemplateId; } set { _formTemplateId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "formSetId")]
        public int formSetId { get { return _formSetId; } set { _formSetId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "formSetName")]
        public string formSetName { get { return _formSetName; } set { _formSetName = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "formId")]
        public int formId { get { return _formId; } set { _formId = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "publishPath")]
        public string publishPath { get { return _publishPath; } set { _publishPath = value; } }

        /// <summary>
        /// Serialized as a Members wrapper element holding one Member element per XMLMember;
        /// ExcludedMembers below uses the same item name.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "Members")]
        [System.Xml.Serialization.XmlArrayItem("Member", typeof(XMLMember))]
        public XMLMember[] members { get { return _members; } set { _members = value; } }

        [System.Xml.Serialization.XmlArray(ElementName = "ExcludedMembers")]
        [System.Xml.Serialization.XmlArrayItem("Member", typeof(XMLMember))]
        public XMLMember[] excludedMembers { get { return _excludedMembers; } set { _excludedMembers = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "workflowMethod")]
        public string workflowMethod
        {
            // Null or empty stored values read back as the bottom-up constant. So do values that
            // match none of the bottom-up, hybrid and top-down constants, compared
            // case-insensitively. A match returns the stored text unchanged, so a value differing
            // from a constant only in letter case keeps its own casing. Because XML serialization
            // reads this getter, an unrecognized value is written out as the bottom-up constant.
            get
            {
                string retVal = Constants.Budget_workflowMethod_bottomUp;
                if (_workflowMethod != null && (_workflowMethod.Length > 0))
                {
                    if ((_workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_bottomUp.ToUpper()) != 0) && (_workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_hybrid.ToUpper()) != 0) && (_workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_topDown.ToUpper()) != 0))
                    {
                        retVal = Constants.Budget_workflowMethod_bottomUp;
                    }
                    else
                    {
                        retVal = _workflowMethod;
                    }
                }
                return retVal;
            }
            // Stores any value unchecked; normalization happens only on read.
            set { _workflowMethod = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "topLevelMember")]
        public bool topLevelMember { get { return _topLevelMember; } set { _topLevelMember = value; } }

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public Budget()
        {
            // The target ids start at -1, while formTemplateId, formSetId and formId stay 0 and
            // topLevelMember stays false.
            _targetDimensionId = -1;
            _targetHierarchyId = -1;
            _targetMemberId = -1;
        }

        /// <summary>
        /// Compares mode case-insensitively against the create-mode constant; a null mode gives
        /// false.
        /// </summary>
        public bool isModeCreate()
        {
            if (this.mode != null && this.mode.ToUpper().CompareTo(Constants.FMSConstantBudgetModeCreate.ToUpper()) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any mode other than create, including null or unknown text, is treated as entry.
        /// </summary>
        public Constants.BudgetMode getBudgetMode()
        {
            if (isModeCreate())
            {
                return Constants.BudgetMode.Create;
            }
            return Constants.BudgetMode.Entry;
        }

        /// <summary>
        /// Compares the normalized workflowMethod value case-insensitively. The bottom-up constant
        /// gives BottomUp, the hybrid constant gives HybridTopDown, and the top-down constant gives
        /// TopDown, with None as the fallthrough.
        /// </summary>
        public Constants.WorkflowMethod getWorkflowMethod(Member analysisMember)
        {
            if (this.workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_bottomUp.ToUpper()) == 0)
            {
                return Constants.WorkflowMethod.BottomUp;
            }
            else if (this.workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_hybrid.ToUpper()) == 0)
            {
                return Constants.WorkflowMethod.HybridTopDown;
            }
            else if (this.workflowMethod.ToUpper().CompareTo(Constants.Budget_workflowMethod_topDown.ToUpper()) == 0)
            {
                return Constants.WorkflowMethod.TopDown;
            }
            return Constants.WorkflowMethod.None;
        } //getWorkflowMethod

    } //Budget

}
