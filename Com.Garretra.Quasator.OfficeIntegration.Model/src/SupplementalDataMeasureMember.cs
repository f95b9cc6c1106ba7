/*
 * Extends a member's code, name and description with a column operation, an edit rule, a value
 * type and an optional validation. isEditable decides editing from editRule and, for the
 * new-detail-only rule, from the detail member's state bits. setOverrideEditRule and
 * restoreOriginalEditRule share _originalEditRule to swap a rule in and back out. getDisplayString
 * builds the text shown for a given member under each display mode.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// SupplementalDataMeasureMember is a type of SupplementalDataMember
    /// </summary>
    public class SupplementalDataMeasureMember : SupplementalDataMember
    {
        public static int ColumnOperation_None = 0;
        public static int ColumnOperation_Total = 1;
        public static int ColumnOperation_Average = 2;

        public static int ValueType_Number = 0;
        public static int ValueType_String = 1;
        public static int ValueType_Date = 2;
        public static int ValueType_Timestamp = 3;
        public static int ValueType_Boolean = 4;
        public static int ValueType_Integer = 5;

        /// <summary>
        /// Edit rule codes read by isEditable; any other value in editRule makes isEditable return
        /// false.
        /// </summary>
        public static int EditRule_Always = 0;
        public static int EditRule_Never = 1;
        public static int EditRule_NewDetailMemberOnly = 2;

        public int columnOperation;
        public int editRule;
        private bool _isFM;

        public int valueType {
            get {
                return _valueType;
            }
            set { 
                _valueType = value;
            }
        }

        private int _valueType;

        public SupplementalDataMeasureMemberValidation validation { get; set; }

        public void setValidation(SupplementalDataMeasureMemberValidation validationParam)
        {
            validation = validationParam;
            // Booleans get a validation list built from Constants.boolValidationStrings in place
            // of the argument, so valueType must already be set; the constructor assigns
            // validation directly and does not take this step.
            if (valueType == ValueType_Boolean) // make plug-in pretend all booleans are enumerated listBoxes
            {
                validation = new SupplementalDataMeasureMemberValidation(Constants.boolValidationStrings);
            }
            
        }
        /// <summary>
        /// -1 marks that no override has happened yet; once set it keeps the first rule seen, even
        /// after restoreOriginalEditRule.
        /// </summary>
        private int _originalEditRule = -1;

        public SupplementalDataMeasureMember()
            : base()
        { 
            // default constructor
        }

        public SupplementalDataMeasureMember(string code, string name, string description, int columnOperation, int editRule, 
            int valueType, SupplementalDataMeasureMemberValidation validation, bool isFM)
            : base(code, name, description)
        {
            this.columnOperation = columnOperation;
            this.editRule = editRule;
            this.valueType = valueType;
            this.validation = validation;
            this._isFM = isFM;
        }

        /// <summary>
        /// Example: with editRule 2, a detail member whose memberState has the NewlyAdded bit set
        /// yields true, while a null detail member or one without that bit yields false.
        /// </summary>
        public bool isEditable(SupplementalDataDetailMember detailMember)
        {
            if (editRule == EditRule_Always)
            {
                return true;
            }
            else if (editRule == EditRule_Never)
            {
                return false;
            }
            else if (editRule == EditRule_NewDetailMemberOnly 
                && (detailMember != null && (detailMember.memberState & SupplementalDataDetailMember.MemberState_NewlyAdded) == SupplementalDataDetailMember.MemberState_NewlyAdded))
            {  
                return true;
            }
            return false;
        }

        public void setOverrideEditRule(int anOverrideEditRule)
        {
            // Only the first override records the original, so stacked overrides still restore to
            // the rule in place before any of them.
            if (_originalEditRule == -1)
            {
                _originalEditRule = this.editRule;
            }
            this.editRule = anOverrideEditRule;
        }

        public void restoreOriginalEditRule()
        {
            if (_originalEditRule != -1)
            {
                this.editRule = _originalEditRule;
            }
        }

        public bool getIsFM()
        {
            return _isFM;
        }

        /// <summary>
        /// Works on mem, not on this instance; falls back from description to name to code when the
        /// preferred text is null or empty, and returns the code for any other mode.
        /// </summary>
        public string getDisplayString(SupplementalDataMeasureMember mem, MetaDataEntity.DisplayMode mode)
        {
            if (mode == MetaDataEntity.DisplayMode.Code)
            {
                return mem.code;
            }

            else if (mode == MetaDataEntity.DisplayMode.Name)
            {
                if (mem.name == null || mem.name.Length <= 0 || mem.name.CompareTo("") == 0)
                {
                    return mem.code;
                }
                return mem.name;
            }

            else if (mode == MetaDataEntity.DisplayMode.Description)
            {
                if (mem.description == null || mem.description.Length <= 0 || mem.description.CompareTo("") == 0)
                {
                    if (mem.name == null || mem.name.Length <= 0 || mem.name.CompareTo("") == 0)
                    {
                        return mem.code;
                    }
                    return mem.name;
                }
                return mem.description;
            }

            else if (mode == MetaDataEntity.DisplayMode.CodeAndName)
            {
                // Example: code A1 with name Sales gives A1 followed by the formatted name; with
                // an empty name or a name equal to A1 the result is just A1.
                string suffix = getCodeSuffix(mem.code, mem.name);
                return mem.code + suffix;
            }

            else if (mode == MetaDataEntity.DisplayMode.CodeAndDescription)
            {
                string suffix = getCodeSuffix(mem.code, mem.description);
                return mem.code + suffix;
            }

            return mem.code;
        }

        private string getCodeSuffix(string memCode, string nameOrDes)
        {
            if (nameOrDes == null || nameOrDes.Length <= 0 || nameOrDes.CompareTo("") == 0)
            {
                return "";
            }

            // Skipping a text equal to the code keeps the code from being shown twice.
            if (nameOrDes.CompareTo(memCode) == 0)
            {
                return "";
            }

            return string.Format(Constants.DisplayMode_Template, nameOrDes);
        }
    }
}
