/*
 * Holds one property's filter settings: the chosen rule, the chosen values as strings, and whether
 * they came from an existing filter. Each subclass fills ruleDisplayStringD with the rules its
 * property type offers, mapping each rule to a translated label. getRuleStrings and
 * getRuleForString use that table to convert between labels and rules. The date, bool and number
 * subclasses keep a reference to an editor control, and persistBeforeConfigure forwards to that
 * editor. For dates, PropertyDates registers itself through propertyDates and then writes its
 * picker values and rule back into valuesChosenL and rule.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Globalization;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class PropertyDetailRule
    {
        protected ResourceManager _rmT;

        private Hierarchy _hierarchy;

        /// <summary>
        /// Lazy cache for the distinct values this property has in the hierarchy, filled on the
        /// first read.
        /// </summary>
        private string[] _allAvailableStringValues;
        public string[] allAvailableStringValues
        {
            get
            {
                // With no hierarchy the getter returns null on every read. If the lookup returns
                // null, the lookup runs again on the next read.
                if (_allAvailableStringValues == null && _hierarchy != null)
                {
                    _allAvailableStringValues = _hierarchy.getUniqueMemberPropertyValues(propertyDetails, true);
                }
                return _allAvailableStringValues;
            }
        }

        /// <summary>
        /// Starts as an empty list, so display strings work before anything is chosen. The setter
        /// lets an editor swap in a new list, as PropertyDates.persistBeforeConfigure does.
        /// </summary>
        protected List<String> _chosenValues = new List<string>();
        public List<String> valuesChosenL
        {
            get { return _chosenValues; }
            set { _chosenValues = value; }
        }

        /// <summary>
        /// True only when the object was built from an existing filter rule. PropertyDates reads it
        /// to turn its Add action into Update.
        /// </summary>
        private bool _configured;
        public bool configured
        {
            get
            {
                return _configured;
            }
            set
            {
                _configured = value;
            }
        }

        private PropertyDetails _propertyDetails;
        public PropertyDetails propertyDetails
        {
            get
            {
                return _propertyDetails;
            }
            set
            {
                _propertyDetails = value;
            }
        }

        /// <summary>
        /// Holds either a RuleType value or -1 for "no rule yet". PropertyDates compares it with
        /// its own rule to decide whether to load the saved values.
        /// </summary>
        private PropertyFilterRule.RuleType _rule;
        public PropertyFilterRule.RuleType rule
        {
            get
            {
                return _rule;
            }
            set
            {
                _rule = value;
            }
        }

        /// <summary>
        /// Keys are RuleType values cast to int. The base constructor leaves the table empty, and
        /// each subclass constructor fills it.
        /// </summary>
        protected Dictionary<int, string> ruleDisplayStringD = new Dictionary<int, string>();

        /// <summary>
        /// The base version returns an empty string; the subclasses override it to join the chosen
        /// values.
        /// </summary>
        public virtual string getDisplayString()
        {
            return "";
        }
        public virtual string serverString()
        {
            return "";
        }
        /// <summary>
        /// A rule with no entry in the table returns null, because TryGetValue sets the out value
        /// to its default on a miss.
        /// </summary>
        public virtual string getDisplayStringForRule(int theRule)
        {
            string theString = null;
            ruleDisplayStringD.TryGetValue(theRule, out theString);
            return theString;
        }
        /// <summary>
        /// Returns the labels in the dictionary's enumeration order, not sorted.
        /// </summary>
        public virtual List<string> getRuleStrings()
        {
            List<string> theLs = new List<string>();
            foreach ( KeyValuePair<int, string> kvp in ruleDisplayStringD )
            {
                theLs.Add(kvp.Value);
            }
            return theLs;
        }
        /// <summary>
        /// Reverse lookup by exact, case-sensitive label. If no label matches, it returns -1, the
        /// same value used for an unconfigured rule, so callers cannot tell the two cases apart. If
        /// two rules shared a label, the first one enumerated would win.
        /// </summary>
        public virtual PropertyFilterRule.RuleType getRuleForString(string ruleStrng)
        {
            PropertyFilterRule.RuleType theRule = (PropertyFilterRule.RuleType)(-1);
            foreach ( KeyValuePair<int, string> kvp in ruleDisplayStringD )
            {
                if ( kvp.Value.Equals(ruleStrng) ) { theRule = (PropertyFilterRule.RuleType)kvp.Key; break; }
            }
            return theRule;
        }

        /// <summary>
        /// A non-null pfr means the filter already exists. Its rule and locale-dependent values are
        /// copied as they are, and the rule counts as configured. A null pfr leaves no values and marks
        /// the rule as -1.
        /// </summary>
        public PropertyDetailRule(PropertyDetails propertyDetails, PropertyFilterRule pfr, Hierarchy hierarchy)
        {
            _propertyDetails = propertyDetails;
            _hierarchy = hierarchy;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
            if ( pfr != null )
            {
                _rule = pfr.ruleEnum;
                // The values are copied into a new list, so later clearing or replacing the list
                // does not touch the filter's array.
                valuesChosenL = new List<string>();
                if ( pfr.valuesLocaleDependent != null && pfr.valuesLocaleDependent.Length > 0 )
                {
                    foreach ( String theValue in pfr.valuesLocaleDependent )
                    {
                        valuesChosenL.Add(theValue);
                    }
                }
                // An existing filter counts as configured even if it carried no values; in that
                // case valuesChosenL stays empty.
                configured = true;
            }
            else
            {
                // -1 does not name a RuleType member. It marks "no rule chosen", so it will never
                // equal a rule passed into PropertyDates.
                _rule = (PropertyFilterRule.RuleType)(-1);
                configured = false;
            }
        }

        /// <summary>
        /// No-op by default; subclasses with an attached editor forward to it.
        /// </summary>
        public virtual void persistBeforeConfigure()
        {
        }
    }

    public class PropertyDetailRuleString : PropertyDetailRule
    {
        private List<string> _availableValues = new List<string>();

        public PropertyDetailRuleString(PropertyDetails propertyDetails, PropertyFilterRule pfr, Hierarchy hierarchy)
            : base(propertyDetails, pfr, hierarchy)
        {
            ruleDisplayStringD.Clear();
            // String properties offer only the Equals and NotEquals rules.
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.Equals, _rmT.GetString("PropertiesEquals"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.NotEquals, _rmT.GetString("PropertiesDoesNotEqual"));
        }

        public override string getDisplayString()
        {
            StringBuilder sb = new StringBuilder();
            // A separator is appended after every value, and the trailing one is cut off below.
            // For example, with a comma separator, "a" and "b" give "a,b," and then "a,b".
            foreach ( String value in _chosenValues )
            {
                sb.Append(value);
                sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
            }
            String s = sb.ToString();
            // An empty list gives an empty string, so nothing is cut. A single value "x" gives
            // "x," and is trimmed to "x".
            if ( s.Length > 1 ) { s = s.Substring(0, s.Length - 1); }
            return s;
        }
    }

    public class PropertyDetailRuleDate : PropertyDetailRule
    {
        /// <summary>
        /// Stays null until the PropertyDates constructor registers itself. Until then
        /// persistBeforeConfigure saves nothing.
        /// </summary>
        private PropertyDates _propertyDates;
        public PropertyDetailRuleDate(PropertyDetails propertyDetails, PropertyFilterRule pfr, Hierarchy hierarchy)
            : base(propertyDetails, pfr, hierarchy)
        {
            ruleDisplayStringD.Clear();
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.Equals, _rmT.GetString("PropertiesEquals"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.NotEquals, _rmT.GetString("PropertiesDoesNotEqual"));
            // Besides equality, dates offer on/before, on/after and two range rules. PropertyDates
            // shows one picker for the first two and two pickers for the ranges.
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.LessThanEqual, _rmT.GetString("PropertiesOnOrBeforeDate"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.GreaterThanEqual, _rmT.GetString("PropertiesOnOrAfterDate"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.InclusiveBetween, _rmT.GetString("PropertiesWithinRangeInclusive"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.ExclusiveNotBetween, _rmT.GetString("PropertiesAllExclusive"));
        }
        public PropertyDates propertyDates
        {
            set
            {
                _propertyDates = value;
            }
            get
            {
                return _propertyDates;
            }
        }
        public override void persistBeforeConfigure()
        {
            // Hands saving to the date control, which replaces valuesChosenL and sets rule from
            // its pickers.
            if ( _propertyDates != null ) { _propertyDates.persistBeforeConfigure(); }
        }
        public override string getDisplayString()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            // The separator is written before every value except the first, so no trimming is
            // needed. Two range dates A and B give "A,B" when the separator is a comma.
            foreach ( String value in _chosenValues )
            {
                if ( !first ) { sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator); }
                first = false;
                sb.Append(value);
            }
            return sb.ToString();
        }

    }
    public class PropertyDetailRuleBool : PropertyDetailRule
    {
        private PropertyBool _propertyBool;
        public PropertyDetailRuleBool(PropertyDetails propertyDetails, PropertyFilterRule pfr, Hierarchy hierarchy)
            : base(propertyDetails, pfr, hierarchy)
        {
            ruleDisplayStringD.Clear();
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.Equals, _rmT.GetString("PropertiesEquals"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.NotEquals, _rmT.GetString("PropertiesDoesNotEqual"));
        }

        public override string getDisplayString()
        {
            StringBuilder sb = new StringBuilder();
            // Guards against a null list, which the valuesChosenL setter allows.
            if ( valuesChosenL != null && valuesChosenL.Count > 0 )
            {
                bool first = true;
                foreach ( String value in _chosenValues )
                {
                    if ( !first ) { sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator); }
                    first = false;
                    sb.Append(value);
                }
            }
            return sb.ToString();
        }
        public PropertyBool propertyBool
        {
            get
            {
                return _propertyBool;
            }
            set
            {
                _propertyBool = value;
            }
        }
        public override void persistBeforeConfigure()
        {
            // Hands saving to the attached PropertyBool editor, if one is set.
            if ( _propertyBool != null ) { _propertyBool.persistBeforeConfigure(); }
        }
    }

    public class PropertyDetailRuleInt : PropertyDetailRule
    {
        private Constants.PropertyTypes _propertyType;
        public Constants.PropertyTypes propertyType
        {
            get { return _propertyType; }
        }
        private PropertyIntAndDouble _propertyInt;
        public PropertyIntAndDouble propertyInt
        {
            get
            {
                return _propertyInt;
            }
            set
            {
                _propertyInt = value;
            }
        }
        public PropertyDetailRuleInt(PropertyDetails propertyDetails, PropertyFilterRule pfr, Hierarchy hierarchy)
            : base(propertyDetails, pfr, hierarchy)
        {
            // Only Integer is treated as Integer; every other type value passed to this class is
            // treated as Double.
            if ( propertyDetails.type == (int)Constants.PropertyTypes.Integer )
            {
                _propertyType = Constants.PropertyTypes.Integer;
            }
            else
            {
                _propertyType = Constants.PropertyTypes.Double;
            }
            ruleDisplayStringD.Clear();
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.Equals, _rmT.GetString("PropertiesEquals"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.NotEquals, _rmT.GetString("PropertiesDoesNotEqual"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.InclusiveBetween, _rmT.GetString("PropertiesWithinRangeInclusive"));
            // Number ranges use the "outside range" label, while the date class labels the same
            // rule with its own text.
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.ExclusiveNotBetween, _rmT.GetString("PropertiesOutsideRangeExclusive"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.GreaterThanEqual, _rmT.GetString("PropertiesGreaterThanEqual"));
            ruleDisplayStringD.Add((int)PropertyFilterRule.RuleType.LessThanEqual, _rmT.GetString("PropertiesLessThanEqual"));
        }
        public override void persistBeforeConfigure()
        {
            // Forwards to the number editor only once it has been assigned through propertyInt.
            if ( _propertyInt != null ) { _propertyInt.persistBeforeConfigure(); }
        }
        public override string getDisplayString()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach ( String value in _chosenValues )
            {
                // Same joining as the date version: a separator before every value except the
                // first, with no trailing separator.
                if ( !first ) { sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator); }
                first = false;
                sb.Append(value);
            }
            return sb.ToString();
        }
    }
}
