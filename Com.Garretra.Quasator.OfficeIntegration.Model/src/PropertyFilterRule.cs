/*
 * Describes one filter condition on a member property, made of a property code, its type, a
 * comparison rule and a list of values. The condition is serialized as XML attributes and
 * elements, and the class decides whether a given property value passes it. The string members
 * rule and propertyType hold enum member names, and the typed ruleEnum and propertyTypeEnum views
 * parse them on each read. evaluate first settles blank and none inputs using a lazily cached
 * includeNone flag. It then parses the rule values by property type under the invariant culture
 * and passes numeric and multi-value boolean comparisons to a generic helper. Two static
 * converters map values between the invariant form kept in values and the current culture's
 * display form, which valuesLocaleDependent exposes.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;

    #region PFR

    public class PropertyFilterRule : ICloneable
    {
        /// <summary>
        /// The rule attribute stores these member names, not the numbers, because ruleEnum's setter
        /// uses Enum.GetName. Unknown is what ruleEnum reports for a missing or unrecognized name,
        /// and with Unknown, evaluate returns false for every input.
        /// </summary>
        public enum RuleType
        {
            Unknown = -1,
            Equals = 0,
            NotEquals = 1,
            GreaterThan = 2,
            GreaterThanEqual = 3,
            LessThan = 4,
            LessThanEqual = 5,
            InclusiveBetween = 6,
            ExclusiveNotBetween = 7
        }

        /// <summary>
        /// _includeNone is only meaningful while _includeNoneCached is true. The values setter
        /// clears that flag, so assigning a new array forces a recompute, but editing elements of
        /// the existing array in place does not.
        /// </summary>
        private bool _includeNone;
        private bool _includeNoneCached;
        /// <summary>
        /// Holds values in invariant-culture form, which may include the none code; evaluate parses
        /// them with invariant number formatting.
        /// </summary>
        private string[] _values;
        private bool _hidden;

        [XmlAttribute(AttributeName = "propertyCode")]
        public string propertyCode { get; set; }

        [XmlAttribute(AttributeName = "propertyType")]
        public string propertyType { get; set; }

        [XmlAttribute(AttributeName = "rule")]
        public string rule { get; set; }

        /// <summary>
        /// Serialized as a Values element with one Value child per string, in array order.
        /// </summary>
        [XmlArray(ElementName = "Values")]
        [XmlArrayItem(ElementName = "Value", Type = typeof(string))]
        public string[] values
        {
            get
            {
                return _values;
            }

            set
            {
                _values = value;
                this._includeNoneCached = false;
            }
        }

        [XmlAttribute(AttributeName = "hidden")]
        public bool hidden
        {
            get
            {
                return _hidden;
            }

            set
            {
                this._hidden = value;
            }
        }

        [XmlIgnore]
        public Constants.PropertyTypes propertyTypeEnum
        {
            get
            {
                // IsDefined with a string only accepts an exact, case-sensitive member name, so
                // only such names reach Parse. A null, misspelled or differently cased name reads
                // back as Invalid.
                if (propertyType != null && Enum.IsDefined(typeof(Constants.PropertyTypes), propertyType))
                {
                    return (Constants.PropertyTypes)Enum.Parse(typeof(Constants.PropertyTypes), propertyType, true);
                }
                else
                {
                    return Constants.PropertyTypes.Invalid;
                }
            }

            set
            {
                // GetName returns null for a value not defined in the enum, which leaves
                // propertyType null; the getter then reads it back as Invalid.
                propertyType = Enum.GetName(typeof(Constants.PropertyTypes), value);
            }
        }

        [XmlIgnore]
        public RuleType ruleEnum
        {
            get
            {
                // Same name check as propertyTypeEnum: a null or unmatched rule name gives
                // Unknown.
                if (rule != null && Enum.IsDefined(typeof(RuleType), rule))
                {
                    return (RuleType)Enum.Parse(typeof(RuleType), rule, true);
                }
                else
                {
                    return RuleType.Unknown;
                }
            }

            set
            {
                rule = Enum.GetName(typeof(RuleType), value);
            }
        }

        [XmlIgnore]
        public string[] valuesLocaleDependent
        {
            get
            {
                // Converts on every read using the current property type. The setter also depends
                // on propertyTypeEnum, so propertyType must be set before assigning here, or the
                // values pass through unconverted apart from the none label.
                return getLocaleDependentStrings(this.values, this.propertyTypeEnum);
            }

            set
            {
                values = getInvariantStrings(value, this.propertyTypeEnum);
            }
        }

        [XmlIgnore]
        public string debugString
        {
            get
            {
                string svalues = "";
                // Each value is followed by ", ", so values {"1","2"} produce "values=1, 2, ".
                this.values.ToList().ForEach(val => svalues += (val + ", "));

                return "code=" + this.propertyCode + ", type=" + this.propertyType + ", op=" + this.rule + ", values=" + svalues;
            }
        }

        [XmlIgnore]
        public bool includeNone
        {
            get
            {
                // Once computed, the answer is reused until the values setter clears the cached
                // flag.
                if (this._includeNoneCached)
                {
                    return this._includeNone;
                }

                this._includeNone = false;
                if (this.values != null && this.values.Length != 0)
                {
                    // True when any value equals the none code exactly. A null or empty values
                    // array leaves it false.
                    this._includeNone = this.values.Any(val => val.CompareTo(Constants.FMSMemberPropertyNoneCode) == 0);
                }

                this._includeNoneCached = true;
                return this._includeNone;
            }
        }

        public PropertyFilterRule()
        {
        }

        public PropertyFilterRule(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.PropertyDetails propertyDetails, RuleType rule, string[] values)
        {
            this.propertyCode = propertyDetails.code;
            // The numeric type from the details is cast to the enum, and the setter stores its
            // name. A number with no matching member leaves propertyType null, which then reads as
            // Invalid.
            this.propertyTypeEnum = (Constants.PropertyTypes)propertyDetails.type;
            this.ruleEnum = rule;
            this.values = values;
        }

        public object Clone()
        {
            PropertyFilterRule pfr = new PropertyFilterRule();

            pfr.propertyCode = this.propertyCode;
            pfr.propertyType = this.propertyType;
            pfr.rule = this.rule;
            // Strings are copied into a fresh array so the clone and the original never share one.
            // An empty source array is not copied, so the clone's values stays null. The clone
            // recomputes its includeNone cache on first use.
            if (this.values != null && this.values.Length != 0)
            {
                string[] tmp = new string[this.values.Length];
                for (int i = 0; i < this.values.Length; i++)
                {
                    tmp[i] = this.values[i];
                }

                pfr.values = tmp;
            }

            pfr.hidden = this.hidden;

            return pfr;
        }

        /// <summary>
        /// Returns true represents a match
        /// sample usage (use and versus or cause this to return true only if all individual row pv/pfr combos evaluate true         
        /// evaluatedRowPass = evaluatedRowPass && pfr.evaluate(thisRowPropertyValue)
        /// </summary>
        /// <param name="pv">incoming value to check</param>
        /// <returns></returns>
        public bool evaluate(string pv)
        {
            // special check for blank string matching on garretra view (not having explicit multiplePropertyValuesAreBLANK attribute
            // but wanting to treat it as such)
            if (pv != null && pv.Trim().CompareTo("") == 0)
            {
                // A blank or all-space input for a String property is compared as the empty
                // string. For any other type it counts as no value, so the none handling below
                // takes it. For example, "  " on an Integer property becomes null.
                if (this.propertyTypeEnum == Constants.PropertyTypes.String)
                {
                    pv = "";
                }
                else
                {
                    pv = null;
                }
            }

            // The input counts as none when it is null or exactly the none code.
            bool incomingBucketValueIsNone = pv == null // null represents *no* prop value at all 
                || (pv != null && pv.CompareTo(Constants.FMSMemberPropertyNoneCode) == 0); // "none" represents prop value explicitly set to "none" because its NA for ex

            // check 'special bucket values' (None or null, if they were passed in as designated filter 'types' of values to check for equality with. 
            // sets aside special problems checking if a pv is the actual bucket value the pfr considers none or null explicitly as well check
            // cached result since it'll be fast for repeat calls
            if (incomingBucketValueIsNone && this.ruleEnum != RuleType.Equals && this.ruleEnum != RuleType.NotEquals)
            {
                // Range and ordering rules never match a none input, whatever the values list
                // holds.
                return false;
            }

            // The cached property is read once into a local for both branches below.
            bool _includeNone = this.includeNone;
            if (incomingBucketValueIsNone && _includeNone)
            {
                // When the values list contains the none code, Equals matches a none input and
                // NotEquals rejects it.
                if (this.ruleEnum == RuleType.NotEquals)
                {
                    return false;
                }
                else
                {
                    // handles in a uniform way all other rules besides NotEquals, which we handled above..
                    return true;
                }
            }
            else if (incomingBucketValueIsNone && !_includeNone)
            {
                // When the list lacks the none code, NotEquals passes a none input and Equals
                // fails it.
                if (this.ruleEnum == RuleType.NotEquals)
                {
                    return true;
                }
                else
                {
                    // handles in a uniform way all other rules besides NotEquals, which we handled above..
                    return false;
                }
            }

            // skip stripping 'none' value from backing array since it could interfere with pairwise comp needed for range rule types (might start at 0, etc)
            string[] _values = (this.values ?? new string[0]).Where(val => val.CompareTo(Constants.FMSMemberPropertyNoneCode) != 0).ToArray();
            // this shouldnt happen anymore since if front end filing ui came up with it, must have passed the uifilter/verifyuiconstraints() first which
            // passes like above, over exteremes since it like backend having filter without respective none bucket included in filter search itself...
            if (_values.Length == 0)
            {
                // Reaching here means the input is a real value. If no values remain after none
                // codes are stripped, NotEquals passes every real value and all other rules fail.
                // Only this local copy is stripped; the values property keeps the none code.
                if (this.ruleEnum == RuleType.NotEquals)
                {
                    // special case - this is how the UI encodes __all buckets but only known to be None__ to be searched for when using NotEquals filter type...       
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Stays false unless a branch assigns it. A parse exception inside the try skips the
            // assignment, so malformed input or rule values make the rule fail after a logged
            // warning.
            bool evaluatedRowPass = false;
            // Numbers are read with invariant formatting, which matches the form
            // getInvariantStrings writes into values.
            NumberFormatInfo nfInvariantInfo = NumberFormatInfo.InvariantInfo;
            try
            {
                if (this.propertyTypeEnum == Constants.PropertyTypes.Boolean)
                {
                    // bool.TryParse() would ignore extraneous whitespace (ok) or ElementstoLowerCase (not cool)...
                    // but just parse here raw and let the exception handling catch the latter format structure issues..
                    bool pvb = bool.Parse(pv);
                    bool pfv0 = bool.Parse(_values[0]);
                    bool[] pfvs = _values.Select(svalue => bool.Parse(svalue)).ToArray();
                    // With one boolean value, only Equals and NotEquals assign a result, and any
                    // other rule leaves it false.
                    if (pfvs.Length == 1)
                    {
                        if (this.ruleEnum == RuleType.Equals)
                        {
                            evaluatedRowPass = pvb == pfv0;
                        }
                        else if (this.ruleEnum == RuleType.NotEquals)
                        {
                            evaluatedRowPass = pvb != pfv0;
                        }
                    }
                    else
                    {
                        // With several boolean values, false is passed as the second bound. Equals
                        // then matches any listed value, and NotEquals requires the input to
                        // differ from all of them.
                        evaluatedRowPass = evaluate(pvb, pfv0, false, pfvs, this);
                    }
                }
                else if (this.propertyTypeEnum == Constants.PropertyTypes.Date)
                {
                    // Date inputs and values are compared as 64-bit integers.
                    long pvl = long.Parse(pv);
                    long pfv0 = long.Parse(_values[0]);
                    // When only one value is given, the upper bound defaults to the type's
                    // maximum. InclusiveBetween with {"5"} then means at least 5, and
                    // ExclusiveNotBetween means below 5. The same holds for the Double and Integer
                    // branches.
                    long pfv1 = long.MaxValue;
                    if (_values.Length >= 2)
                    {
                        pfv1 = long.Parse(_values[1]);
                    }
                    long[] pfvs = _values.Select(svalue => long.Parse(svalue)).ToArray();

                    evaluatedRowPass = evaluate(pvl, pfv0, pfv1, pfvs, this);
                }
                else if (this.propertyTypeEnum == Constants.PropertyTypes.Double)
                {
                    double pvd = double.Parse(pv, nfInvariantInfo);
                    double pfv0 = double.Parse(_values[0], nfInvariantInfo);
                    double pfv1 = double.MaxValue;
                    if (_values.Length >= 2)
                    {
                        pfv1 = double.Parse(_values[1], nfInvariantInfo);
                    }
                    double[] pfvs = _values.Select(svalue => double.Parse(svalue, nfInvariantInfo)).ToArray();

                    evaluatedRowPass = evaluate(pvd, pfv0, pfv1, pfvs, this);
                }
                else if (this.propertyTypeEnum == Constants.PropertyTypes.Integer)
                {
                    // Example: values {"10","5"} with InclusiveBetween and input "7" give pfv0 10
                    // and pfv1 5. The helper orders these into 5..10, so 7 passes.
                    int pvi = int.Parse(pv, nfInvariantInfo);
                    int pfv0 = int.Parse(_values[0], nfInvariantInfo);
                    int pfv1 = int.MaxValue;
                    if (_values.Length >= 2)
                    {
                        pfv1 = int.Parse(_values[1], nfInvariantInfo);
                    }
                    int[] pfvs = _values.Select(svalue => int.Parse(svalue, nfInvariantInfo)).ToArray();

                    evaluatedRowPass = evaluate(pvi, pfv0, pfv1, pfvs, this);
                }
                else if (this.propertyTypeEnum == Constants.PropertyTypes.String)
                {
                    // no string range operators compare for filter ops, just exact values, though can check to see if it matches one of designated filter v
                    bool found = false;
                    // Strings are matched with string.CompareTo, a culture-sensitive,
                    // case-sensitive comparison. Only Equals and NotEquals assign a result, so
                    // every other rule fails for String properties.
                    foreach (string s in _values)
                    {
                        if (s.CompareTo(pv) == 0)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (this.ruleEnum == RuleType.Equals)
                    {
                        evaluatedRowPass = found;
                    }
                    else if (this.ruleEnum == RuleType.NotEquals)
                    {
                        evaluatedRowPass = !found;
                    }
                }
            }
            catch
            {
                // The warning includes the rule's code, type, operator and values. The returned
                // result remains false.
                Global.DebugMessage("Failed to evaluate property filtering rule: " + this.debugString, Global.DebugMessageLevel.Warn);
            }

            return evaluatedRowPass;
        }

        /// <summary>
        /// Function that translates an invariant culture string to a locale specific one to display for meta-data dialogs
        /// </summary>
        /// <param name="invariantStrings"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string[] getLocaleDependentStrings(string[] invariantStrings, Constants.PropertyTypes type)
        {
            // Null input gives null output. Otherwise each element maps one-to-one, keeping length
            // and order.
            if (invariantStrings == null)
            {
                return null;
            }

            string[] localeStrings = new string[invariantStrings.Length];
            NumberFormatInfo nfInvariantInfo = NumberFormatInfo.InvariantInfo;
            for (int i = 0; i < invariantStrings.Length; i++)
            {
                // The none code is shown as the strNone label whatever the type, and
                // getInvariantStrings maps that label back.
                if (invariantStrings[i].CompareTo(Constants.FMSMemberPropertyNoneCode) == 0)
                {
                    localeStrings[i] = MemberPropertyHierarchy.strNone;
                }
                else if (type == Constants.PropertyTypes.Double)
                {
                    double dvalue;
                    if (double.TryParse(invariantStrings[i], NumberStyles.Number, nfInvariantInfo, out dvalue))
                    {
                        // The current culture's number format is cloned with 45 decimals so the
                        // "N" format does not round, and trailing zeros are trimmed afterwards.
                        // With "." as decimal separator and "," as group separator, "1234.5"
                        // becomes "1,234.500…0" and then "1,234.5". "3" becomes "3.000…", then
                        // "3.", and is then cut at the separator to give "3".
                        NumberFormatInfo nfInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
                        nfInfo.NumberDecimalDigits = 45;
                        localeStrings[i] = dvalue.ToString("N", nfInfo);
                        // trim off any trailing zeros and any trailing decimal point if appropriate
                        string separator = nfInfo.NumberDecimalSeparator;
                        int decimalConjunction = localeStrings[i].LastIndexOf(separator, StringComparison.CurrentCulture);
                        if (decimalConjunction != -1)
                        {
                            localeStrings[i] = localeStrings[i].TrimEnd('0');
                            if (localeStrings[i].EndsWith(separator, StringComparison.CurrentCulture))
                            {
                                // The separator index was found before trimming, and trimming only
                                // removes trailing characters, so the index still points at the
                                // separator.
                                localeStrings[i] = localeStrings[i].Substring(0, decimalConjunction);
                            }
                        }
                    }
                    else
                    {
                        // invalid locale double
                        localeStrings[i] = invariantStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Integer)
                {
                    int ivalue;
                    if (int.TryParse(invariantStrings[i], NumberStyles.Integer, nfInvariantInfo, out ivalue))
                    {
                        // The parsed integer is written out with the current culture's default
                        // formatting.
                        localeStrings[i] = ivalue.ToString();
                    }
                    else
                    {
                        // invalid locale int
                        localeStrings[i] = invariantStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Date)
                {
                    DateTime dt;
                    // Invariant dates must exactly match PROPERTY_DATE_FORMAT and are shown in the
                    // current culture's short date pattern. Text that does not match is kept
                    // unchanged.
                    if (DateTime.TryParseExact(invariantStrings[i], Constants.PROPERTY_DATE_FORMAT, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt))
                    {
                        localeStrings[i] = dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    }
                    else
                    {
                        // invalid locale dateTime
                        localeStrings[i] = invariantStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Boolean)
                {
                    bool bvalue;
                    if (bool.TryParse(invariantStrings[i], out bvalue))
                    {
                        if (bvalue)
                        {
                            // Booleans are shown with the display labels strTrue and strFalse,
                            // which getInvariantStrings also accepts back.
                            localeStrings[i] = CommonUtils.strTrue;
                        }
                        else
                        {
                            localeStrings[i] = CommonUtils.strFalse;
                        }
                    }
                    else
                    {
                        //invalid locale bool
                        localeStrings[i] = invariantStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.String)
                {
                    localeStrings[i] = invariantStrings[i];
                }
                else
                {
                    // Types not listed above, including Invalid, pass through unchanged.
                    localeStrings[i] = invariantStrings[i];
                }
            }

            return localeStrings;
        }

        /// <summary>
        /// Function that translates an locale-specific string into its invariant culture counterpart for devices and backend querying
        /// </summary>
        /// <param name="localeDependentStrings"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string[] getInvariantStrings(string[] localeDependentStrings, Constants.PropertyTypes type)
        {
            // Null input gives null output. Each element otherwise maps one-to-one, keeping length
            // and order.
            if (localeDependentStrings == null)
            {
                return null;
            }

            string[] invariantStrings = new string[localeDependentStrings.Length];
            IFormatProvider nfInvariantInfo = NumberFormatInfo.InvariantInfo;
            for (int i = 0; i < localeDependentStrings.Length; i++)
            {
                // The none label is turned back into the none code before any type-specific
                // parsing.
                if (localeDependentStrings[i].CompareTo(MemberPropertyHierarchy.strNone) == 0)
                {
                    invariantStrings[i] = Constants.FMSMemberPropertyNoneCode;
                }
                else if (type == Constants.PropertyTypes.Double)
                {
                    double dvalue;
                    // Parsing without a provider uses the current culture, and the output uses the
                    // invariant one. In a culture with "," as decimal separator, "1,5" becomes
                    // "1.5".
                    if (double.TryParse(localeDependentStrings[i], out dvalue))
                    {
                        invariantStrings[i] = dvalue.ToString(nfInvariantInfo);
                    }
                    else
                    {
                        // invalid format
                        invariantStrings[i] = localeDependentStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Integer)
                {
                    int ivalue;
                    if (int.TryParse(localeDependentStrings[i], out ivalue))
                    {
                        // Reads the integer in the current culture and writes it in invariant
                        // form.
                        invariantStrings[i] = ivalue.ToString(nfInvariantInfo);
                    }
                    else
                    {
                        // invalid format
                        invariantStrings[i] = localeDependentStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Date)
                {
                    DateTime dt;
                    // The null provider means the current culture. The text must match the short
                    // date pattern exactly and is rewritten in PROPERTY_DATE_FORMAT.
                    if (DateTime.TryParseExact(localeDependentStrings[i], CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, null, DateTimeStyles.None, out dt))
                    {
                        invariantStrings[i] = dt.ToString(Constants.PROPERTY_DATE_FORMAT, DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        // invalid format
                        invariantStrings[i] = localeDependentStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.Boolean)
                {
                    bool bvalue;
                    // bool.TryParse accepts true or false in any letter case. Otherwise the text
                    // is compared, upper-cased, against the display labels. Either way the stored
                    // value is lowercase "true" or "false".
                    if (bool.TryParse(localeDependentStrings[i], out bvalue))
                    {
                        invariantStrings[i] = bvalue.ToString().ToLowerInvariant();
                    }
                    else if (localeDependentStrings[i].ToUpper().CompareTo(CommonUtils.strTrue.ToUpper()) == 0)
                    {
                        invariantStrings[i] = true.ToString().ToLowerInvariant();
                    }
                    else if (localeDependentStrings[i].ToUpper().CompareTo(CommonUtils.strFalse.ToUpper()) == 0)
                    {
                        invariantStrings[i] = false.ToString().ToLowerInvariant();
                    }
                    else
                    {
                        // invalid format
                        invariantStrings[i] = localeDependentStrings[i];
                    }
                }
                else if (type == Constants.PropertyTypes.String)
                {
                    invariantStrings[i] = localeDependentStrings[i];
                }
                else
                {
                    // Types not listed above pass through unchanged.
                    invariantStrings[i] = localeDependentStrings[i];
                }
            }

            return invariantStrings;
        }

        /// <summary>
        /// Evaluates single explicit value or inclusive/exclusive range, else it checks the designated values of the incoming values array directly against pv
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pv"></param>
        /// <param name="pfv0"></param>
        /// <param name="pfv1"></param>
        /// <param name="pfvs"></param>
        /// <param name="pfr"></param>
        /// <returns></returns>
        private static bool evaluate<T>(T pv, T pfv0, T pfv1, T[] pfvs, PropertyFilterRule pfr) where T : IComparable<T>
        {
            // Stays false for any rule not handled below, such as Unknown.
            bool evaluatedRowPass = false;

            // order the range bounds so that lowerBound never exceeds upperBound
            T lowerBound = pfv0;
            T upperBound = pfv1;
            // Ordering the bounds lets range rules work whichever order the two values were
            // entered in. For example, 10 and 5 become 5..10.
            if (pfv0.CompareTo(pfv1) > 0)
            {
                lowerBound = pfv1;
                upperBound = pfv0;
            }

            if (pfr.ruleEnum == RuleType.Equals)
            {
                // Equals passes when the input equals any element and stops at the first match.
                // pfv0 is used only when no array is supplied.
                if (pfvs != null && pfvs.Length != 0)
                {
                    for (int i = 0; i < pfvs.Length; i++)
                    {
                        evaluatedRowPass = (pv.CompareTo(pfvs[i]) == 0);
                        if (evaluatedRowPass)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    evaluatedRowPass = pv.CompareTo(pfv0) == 0;
                }
            }
            else if (pfr.ruleEnum == RuleType.ExclusiveNotBetween)
            {
                // Passes only outside the closed range. With 5..10, an input of 10 fails and 11
                // passes.
                evaluatedRowPass = pv.CompareTo(lowerBound) < 0 || pv.CompareTo(upperBound) > 0;
            }
            else if (pfr.ruleEnum == RuleType.GreaterThan)
            {
                // Single-bound rules compare against pfv0 only and ignore any further values.
                evaluatedRowPass = pv.CompareTo(pfv0) > 0;
            }
            else if (pfr.ruleEnum == RuleType.GreaterThanEqual)
            {
                evaluatedRowPass = pv.CompareTo(pfv0) >= 0;
            }
            else if (pfr.ruleEnum == RuleType.InclusiveBetween)
            {
                evaluatedRowPass = pv.CompareTo(lowerBound) >= 0 && pv.CompareTo(upperBound) <= 0;
            }
            else if (pfr.ruleEnum == RuleType.LessThan)
            {
                evaluatedRowPass = pv.CompareTo(pfv0) < 0;
            }
            else if (pfr.ruleEnum == RuleType.LessThanEqual)
            {
                evaluatedRowPass = pv.CompareTo(pfv0) <= 0;
            }
            else if (pfr.ruleEnum == RuleType.NotEquals)
            {
                // NotEquals passes only when the input differs from every element, and stops at
                // the first equal one.
                if (pfvs != null && pfvs.Length != 0)
                {
                    for (int i = 0; i < pfvs.Length; i++)
                    {
                        evaluatedRowPass = pv.CompareTo(pfvs[i]) != 0;
                        if (!evaluatedRowPass)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    evaluatedRowPass = pv.CompareTo(pfv0) != 0;
                }
            }

            return evaluatedRowPass;
        }
    }

    #endregion
}
