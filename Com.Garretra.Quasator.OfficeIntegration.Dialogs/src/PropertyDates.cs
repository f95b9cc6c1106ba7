using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public partial class PropertyDates : UserControl
    {
        // _ruleType is only set for date or date range rules. Those include greater or equal, Less than or equal, less than or equal
        // _ruleType is not used for Within and All outside a range , since this are choosen in the PropertySelectDateRange dialg
        private PropertyFilterRule.RuleType _ruleType; // corresponds to a constant in PropertyFilterRule

        private PropertyDetailRuleDate _pdr;
        private PropertMemberSelectionAdd _pbms;

        ResourceManager _rmT;

        /// <summary>
        /// The designer wires both ValueChanged handlers inside InitializeComponent. They are
        /// removed right after it so that setting the starting dates below does not enable Add or
        /// hide the updated indicator. They are attached again at the end of the constructor.
        /// </summary>
        public PropertyDates(PropertyDetailRuleDate pdr, PropertyFilterRule.RuleType ruleType, PropertMemberSelectionAdd pbms)
        {
            _pdr = pdr;
            _ruleType = ruleType;
            _pbms = pbms;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
            InitializeComponent();
            date1.ValueChanged -= new EventHandler(date1_ValueChanged);
            date2.ValueChanged -= new EventHandler(date2_ValueChanged);

            // This runs for every rule, so date1 starts at today and date2 at tomorrow, even when
            // date2 is hidden later for a single-date rule.
            initializeDatesFor2DateRule();
            switch ( _ruleType )
            {
                    // greater or equal date
                case (PropertyFilterRule.RuleType.GreaterThanEqual) :
                    // less than or equal
                case (PropertyFilterRule.RuleType.LessThanEqual) :
                    // Single-date rules need only date1, and today is already a valid choice, so
                    // Add is enabled at once.
                    updateSingleDateRuleLabels();
                    date2hide();
                    _pbms.enableDisableAdd(true);
                    date1.MaxDate = DateTimePicker.MaximumDateTime;
                    break;
                case (PropertyFilterRule.RuleType.InclusiveBetween) :
                case (PropertyFilterRule.RuleType.ExclusiveNotBetween) :
                    updateTwoDateRuleLabels();
                    date2.Enabled = true;
                    break;
            }
            // For an already configured filter, the button reads Update and stays disabled until a
            // picker changes. Only the rule that was persisted gets its stored dates back. Picking
            // any other rule enables Add straight away with the default dates.
            if ( pdr.configured )
            {
                _pbms.changeAddToUpdate();
                _pbms.enableDisableAdd(false);
                // this _ruleType corresponds to the PropertyFilterRule ruleType constant.This constant is pssed into this PropertyDates
                // If we are on the same rule as configured then we should use the persisted values if they exist else 
                // these default current dates are used.
                if (_ruleType == pdr.rule)
                {
                    setDates(pdr.valuesChosenL);
                }
                // if we are being configured from another rule, the default should be configured as the persisted rule's values.
                // Once we click on a different rule to retrieve PropertyDates then we add as normal 
                if (_ruleType != pdr.rule)
                {
                    _pbms.enableDisableAdd(true);
                }
            }
             
            date1.ValueChanged += new EventHandler(date1_ValueChanged);
            date2.ValueChanged += new EventHandler(date2_ValueChanged);
            // This registers the control, so a later call to pdr.persistBeforeConfigure reaches
            // this instance. Before this line that call does nothing.
            pdr.propertyDates = this;
        }

        /// <summary>
        /// Both dates go through the same ShortDatePattern that persistBeforeConfigure writes and
        /// setDates parses. If the round trip fails, that picker keeps its previous value.
        /// </summary>
        private void initializeDatesFor2DateRule()
        {
            DateTime dt1, dt2;
            DateTime d1 = DateTime.Today;
            DateTime d2 = DateTime.Today.AddDays(1);
            if ( DateTime.TryParseExact(d1.ToShortDateString(), CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, null, System.Globalization.DateTimeStyles.None, out dt1) )
            {
                date1.Value = dt1;
                date1.MaxDate = DateTimePicker.MaximumDateTime;
            }
            if ( DateTime.TryParseExact(d2.ToShortDateString(), CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, null, System.Globalization.DateTimeStyles.None, out dt2) )
            {
                date2.Value = dt2; // tomorrow since equal to today and tomorrow are excluded
                // The value is set before MinDate, so the new MinDate equals it and does not move
                // it. The range end can never be before the day after today.
                date2.MinDate = date2.Value;
            }
        }
        /// <summary>
        /// Index 0 holds date1 and index 1 holds date2, as ShortDatePattern strings in the order
        /// persistBeforeConfigure adds them. With a null or empty list the defaults stay, and Add
        /// is enabled.
        /// </summary>
        private void setDates(List<string> valuesChosenL)
        {
            if ( valuesChosenL == null || valuesChosenL.Count <= 0 )
            {
                _pbms.enableDisableAdd(true);
                return;
            }
            bool got1 = false;
            DateTime dt1 = DateTime.Today;
            if ( DateTime.TryParseExact(valuesChosenL[0], CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, null, System.Globalization.DateTimeStyles.None, out dt1) )
            {
                // Both limits are widened before Value is assigned, because a DateTimePicker
                // throws ArgumentOutOfRangeException for a value outside MinDate..MaxDate.
                date1.MinDate = DateTimePicker.MinimumDateTime; // date1 is left unlimited so it is not limited by previously selected minDate.
                date1.MaxDate = DateTimePicker.MaximumDateTime; // do not limit the date1 max date so it won't muess up date2 later.
                date1.Value = dt1;
                got1 = true;
            }
            bool got2 = false;
            if ( date2.Visible && got1 )
            {
                DateTime dt2 = DateTime.Today;
                if ( DateTime.TryParseExact(valuesChosenL[1], CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, null, System.Globalization.DateTimeStyles.None, out dt2) )
                {
                    // Normally the range end must be at least the day after dt1. At
                    // MaximumDateTime one more day would put MinDate above MaxDate and throw, so
                    // MinDate equals dt1 there.
                    if ( dt1 == DateTimePicker.MaximumDateTime ) // need to allow date2 to be equal to next day to maximum day
                        date2.MinDate = dt1; 
                    else
                        date2.MinDate = dt1.AddDays(1);
                    date2.MaxDate = DateTimePicker.MaximumDateTime;
                    date2.Value = dt2;
                    got2 = true;
                }
            }
            if ( !date2.Visible && !got1 )
            {
                date1.Value = DateTime.Today;
            }
            else if (date2.Visible && ( !got1 || !got2 ))
            {
                // something wrong reinitialize when one or the other or both are wrong.
                // This would show red exclamation marks in the DateTimePicker if one is wrong so we prevent this here.
                initializeDatesFor2DateRule();
            }
        }
        private void updateSingleDateRuleLabels()
        {
            label1.Text = _rmT.GetString("PropertySingleDate");
        }
        private void updateTwoDateRuleLabels()
        {
            label1.Text = _rmT.GetString("PropertiesTwoDate");
        }
        private void date2hide()
        {
            date2Label.Visible = false;
            date2.Visible = false;
        }
        /// <summary>
        /// Single-date rules only re-enable Add, and switch it to Update when the filter was
        /// configured. Range rules also keep date2 after date1.
        /// </summary>
        private void date1_ValueChanged(object sender, EventArgs e)
        {
            switch ( _ruleType )
            {
                    // Equals
                case ( PropertyFilterRule.RuleType.Equals ) :

                    // greater or equal date
                case ( PropertyFilterRule.RuleType.GreaterThanEqual ) :
                    // less than or equal
                case ( PropertyFilterRule.RuleType.LessThanEqual ) :
                    if (_pdr.configured)
                        _pbms.changeAddToUpdate();
                    _pbms.enableDisableAdd(true);
                    break;

                case ( PropertyFilterRule.RuleType.InclusiveBetween ) :
                case ( PropertyFilterRule.RuleType.ExclusiveNotBetween ) :
                    // do not limit date1 because then the user might be confused
                    date2.Enabled = true;
                    // If date1 moves past date2, date2 is first set to date1. Raising MinDate to
                    // the day after date1 then moves date2 up to that day. Changing date2 here
                    // also fires date2_ValueChanged.
                    if ( date2.Value.Ticks < date1.Value.Ticks )
                    {
                        date2.Value = date1.Value;
                    }
                    date2.MinDate = date1.Value.AddDays(1); // tomorrow since all of today is included below
                    if (_pdr.configured)
                        _pbms.changeAddToUpdate();
                    _pbms.enableDisableAdd(true);
                    break;
            }
            // This runs for every rule, including rules the switch does not list.
            _pbms.hidePropertyUpdatedIndicator();
        }

        /// <summary>
        /// This re-applies date2's bounds so its minimum always stays the day after date1.
        /// </summary>
        private void date2_ValueChanged(object sender, EventArgs e)
        {
            switch ( _ruleType )
            {
                    // greater or equal date
                case ( PropertyFilterRule.RuleType.GreaterThanEqual ) :
                case ( PropertyFilterRule.RuleType.InclusiveBetween ) :
                case ( PropertyFilterRule.RuleType.ExclusiveNotBetween ) :
                    date2.MinDate = date1.Value.AddDays(1);
                    date2.MaxDate = DateTimePicker.MaximumDateTime;
                    _pbms.enableDisableAdd(true);
                    break;
            }
            _pbms.hidePropertyUpdatedIndicator();
        }
        /// <summary>
        /// This stores the current pickers as ShortDatePattern strings and records the rule, so
        /// that setDates can restore them when this rule is shown again.
        /// </summary>
        public void persistBeforeConfigure()
        {
           List<string> l = new List<string>();
            switch ( _ruleType )
            {
                    // Equals
                case ( PropertyFilterRule.RuleType.Equals ) :
                    // does not equal
                case ( PropertyFilterRule.RuleType.NotEquals ) :
                   l.AddRange(_pbms.getStringChosenValues());
                   break;
                case ( PropertyFilterRule.RuleType.GreaterThanEqual ) :
                case ( PropertyFilterRule.RuleType.LessThanEqual ) :
                    // One entry for single-date rules and two for ranges. setDates reads them by
                    // position.
                    l.Add(date1.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                    break;
                case ( PropertyFilterRule.RuleType.InclusiveBetween ) :
                case ( PropertyFilterRule.RuleType.ExclusiveNotBetween ) :
                    l.Add(date1.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                    l.Add(date2.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                    break;
            }
            // The previous list is emptied in place, so any other holder of that list object also
            // sees it empty.
            _pdr.valuesChosenL.Clear();
            _pdr.valuesChosenL = l;
            _pdr.rule = _ruleType;
        }
    }
}
