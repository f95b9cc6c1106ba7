/*
 * Removes the virtual-child suffix from member codes: from one code, from each entry of an array
 * in place, or while rebuilding measure members into a new array. The rest are plain data holders
 * for supplemental model and user settings, members, validation limits and FM measure member
 * display info. FMMeasureMemberInfo keeps its column operation and edit rule as strings for XML
 * attributes. It reads and writes them through enum-typed properties that fall back to a default
 * when the string is missing or unknown.
 */
using System;
using System.Xml;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Provide various utilities.
    /// </summary>
    public class SupplementalUtils
    {
        /// <summary>
        /// Remove "-vc" from string (if present).
        /// </summary>
        /// <param name="memCode"> String to operate upon </param>
        /// <returns> String with "-vc" removed </returns>
        public static String stripVC(String memCode)
        {
            // A null code is returned as null, so arrays with missing entries pass through.
            if (memCode == null)
            {
                return memCode;
            }
            // Only a trailing suffix is removed; the same text earlier in the code is left alone.
            if (!memCode.EndsWith(Constants.VirtualChild_Suffix))
            {
                return memCode;
            }
            // Exactly one copy of the suffix is cut off, so a code ending in it twice keeps one
            // copy. For example, with a three-character suffix, an eight-character code becomes
            // its first five characters.
            memCode = memCode.Substring(0, memCode.Length - Constants.VirtualChild_Suffix.Length);
            return memCode;
        }

        /// <summary>
        /// Overwrites the entries of the caller's array and returns that same array, so the input
        /// changes too. A null array gives null, and null entries stay null through stripVC.
        /// </summary>
        public static String[] stripVCArray(String[] memCodeArray)
        {
            if (memCodeArray == null)
            {
                return null;
            }

            for (int i = 0; i < memCodeArray.Length; i++)
            {
                memCodeArray[i] = SupplementalUtils.stripVC(memCodeArray[i]);
            }
            return memCodeArray;
        }

        /// <summary>
        /// Make a deep copy of passed in array, stripping off "-vc" from codes
        /// </summary>
        public static SupplementalDataMeasureMember[] cloneAndStripVCArray(SupplementalDataMeasureMember[] memArray)
        {
            if (memArray == null)
            {
                return null;
            }
            // A new array and new member objects are built, so the input members keep their
            // original codes. A null entry in memArray throws when its code is read.
            SupplementalDataMeasureMember[] result = new SupplementalDataMeasureMember[memArray.Length];
            for (int i = 0; i < memArray.Length; i++)
            {
                result[i] = new SupplementalDataMeasureMember(
                    SupplementalUtils.stripVC(memArray[i].code),
                    memArray[i].name,
                    memArray[i].description,
                    memArray[i].columnOperation,
                    memArray[i].editRule,
                    memArray[i].valueType,
                    memArray[i].validation,
                    memArray[i].getIsFM());
            }
            return result;
        }
    }

    public class SupplementalDataModelEnvironment
    {
        public String modelCode;
        public String formName;
        public int formId;

        public SupplementalDataModelEnvironment()
        {
        }

        public SupplementalDataModelEnvironment(String modelCode, String formName, int formId)
        {
            this.modelCode = modelCode;
            this.formName = formName;
            this.formId = formId;
        }
    }

    public class SupplementalDataUserEnvironment
    {
        public String userToken;
        public String localeToken;

        public SupplementalDataUserEnvironment()
        {
        }

        public SupplementalDataUserEnvironment(String userToken, String localeToken)
        {
            this.userToken = userToken;
            this.localeToken = localeToken;
        }
    }

    public class SupplementalDataMember
    {
        public String code;
        public String name;
        public String description;

        public SupplementalDataMember(){
        }

        public SupplementalDataMember(String code, String name, String description)
        {
            this.code = code;
            this.name = name;
            this.description = description;
        }

    }
    public class SupplementalDataDetailMember : SupplementalDataMember
    {
        /// <summary>
        /// Holds one of the MemberState_ values below. The parameterless constructor leaves it at
        /// 0, which matches MemberState_Default.
        /// </summary>
        public int memberState;

        /// <summary>Constant to describe state of member - default</summary>
        public static int MemberState_Default = 0;

        /// <summary>Constant to describe state of member - added</summary>
        public static int MemberState_NewlyAdded = 1;
        public SupplementalDataDetailMember():base() {
        }
        public SupplementalDataDetailMember(String code, String name, String description, int memberState) : base(code, name, description)
        {
            this.memberState = memberState;
        }

    }

    public class SupplementalDataMeasureMemberValidation
    {
        public double minValue;
        public double maxValue;
        public String[] validStrings;

        public SupplementalDataMeasureMemberValidation()
        {
        }

        /// <summary>
        /// A numeric range rule sets validStrings to an empty array rather than null, so callers
        /// can read its length without a null check.
        /// </summary>
        public SupplementalDataMeasureMemberValidation(double minValue, double maxValue)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
            validStrings = new String[0];
        }

        public SupplementalDataMeasureMemberValidation(String[] validStrings)
        {
            // NaN marks the range as unused for a string-list rule. Any comparison with NaN is
            // false, so tests must use double.IsNaN rather than ==.
            this.minValue = Double.NaN;
            this.maxValue = Double.NaN;
            this.validStrings = validStrings;
        }
    }

    // Purpose: To provide a set of display and control properties for a single measure member.
    public class FMMeasureMemberInfo
    {
        #region fields & properties
        private String _code;
        /// <summary>
        /// The string properties are serialized as XML attributes, while the enum views are
        /// XmlIgnore. Only these string forms are written and read back.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "code")]
        public String code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        private String _columnOperation;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "columnOperation")]
        public String columnOperation
        {
            get
            {
                return _columnOperation;
            }
            set
            {
                _columnOperation = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public SupplementalDataMeasureColumnOperation colOperationEnum
        {
            get
            {
                // Enum.IsDefined matches names exactly, case included, so the case-insensitive
                // Parse is reached only for exact names. For example, "none" in lower case fails
                // IsDefined and falls back to the None default rather than parsing.
                if ((columnOperation != null) && Enum.IsDefined(typeof(SupplementalDataMeasureColumnOperation), columnOperation))
                {
                    return (SupplementalDataMeasureColumnOperation)Enum.Parse(typeof(SupplementalDataMeasureColumnOperation), columnOperation, true);
                }
                else
                {
                    return SupplementalDataMeasureColumnOperation.None; // default setting.
                }
            }
            set
            {
                // Stores the enum's name. An undefined numeric enum value gives null from
                // Enum.GetName, which the getter then reads back as None.
                columnOperation = Enum.GetName(typeof(SupplementalDataMeasureColumnOperation), value);
            }
        }

        private String _editRule;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "editRule")]
        public String editRule
        {
            get
            {
                return _editRule;
            }
            set
            {
                _editRule = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public SupplementalDataMeasureEditRule editRuleEnum
        {
            get
            {
                // Same exact-name check as colOperationEnum; a null or unknown editRule reads as
                // Never.
                if ((editRule != null) && Enum.IsDefined(typeof(SupplementalDataMeasureEditRule), editRule))
                {
                    return (SupplementalDataMeasureEditRule)Enum.Parse(typeof(SupplementalDataMeasureEditRule), editRule, true);
                }
                else
                {
                    return SupplementalDataMeasureEditRule.Never; // default setting.
                }
            }
            set
            {
                // An undefined enum value stores null here, which the getter reports as Never.
                editRule = Enum.GetName(typeof(SupplementalDataMeasureEditRule), value);
            }
        }

        private bool _isFMMember;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "isFMMember")]
        public bool isFMMember
        {
            get
            {
                return _isFMMember;
            }
            set
            {
                _isFMMember = value;
            }
        }
        private bool _promptForNewDetails;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "promptForNewDetails")]
        public bool promptForNewDetails
        {
            get
            {
                return _promptForNewDetails;
            }
            set
            {
                _promptForNewDetails = value;
            }
        }
        #endregion

        #region Constructors
        public FMMeasureMemberInfo()
        {
        }

        /// <summary>
        /// The strings are stored unchecked; a value that is not an exact enum name only shows up
        /// later as the default through colOperationEnum or editRuleEnum.
        /// </summary>
        public FMMeasureMemberInfo(String code, String columnOp, String editRule, bool isFM, bool promptForNewDetails)
        {
            _code = code;
            _columnOperation = columnOp;
            _editRule = editRule;
            _isFMMember = isFM;
            _promptForNewDetails = promptForNewDetails;
        }

        /// <summary>
        /// Goes through the enum setters, so the backing strings always hold enum names; an
        /// undefined value leaves them null.
        /// </summary>
        public FMMeasureMemberInfo(String code, SupplementalDataMeasureColumnOperation columnOp, SupplementalDataMeasureEditRule editRule, bool isFM, bool promptForNewDetails)
        {
            _code = code;
            colOperationEnum = columnOp;
            editRuleEnum = editRule;
            _isFMMember = isFM;
            _promptForNewDetails = promptForNewDetails;
        }
        #endregion
    }
}
