using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The value of a yes/no property filter: true or false. Like the other property value
    /// panels it enables Add on a change and keeps its value in the rule on persistBeforeConfigure.
    /// </summary>
    public class PropertyBool : UserControl
    {
        private PropertyFilterRule.RuleType _ruleType;
        private PropertyDetailRuleBool _pdr;
        private PropertMemberSelectionAdd _pbms;
        private RadioButton rbTrue;
        private RadioButton rbFalse;

        public PropertyBool(PropertyDetailRuleBool pdr, PropertyFilterRule.RuleType ruleType, PropertMemberSelectionAdd pbms)
        {
            _pdr = pdr;
            _ruleType = ruleType;
            _pbms = pbms;

            rbTrue = new RadioButton();
            rbTrue.Text = Boolean.TrueString;
            rbTrue.Top = 4;
            rbTrue.Left = 4;
            rbFalse = new RadioButton();
            rbFalse.Text = Boolean.FalseString;
            rbFalse.Top = rbTrue.Bottom + 4;
            rbFalse.Left = 4;
            Controls.Add(rbTrue);
            Controls.Add(rbFalse);

            // a configured rule shows its stored value, and Add reads Update until it changes
            bool value = true;
            if (pdr.configured && pdr.valuesChosenL != null && pdr.valuesChosenL.Count > 0)
            {
                Boolean.TryParse(pdr.valuesChosenL[0], out value);
                _pbms.changeAddToUpdate();
                _pbms.enableDisableAdd(_ruleType != pdr.rule);
            }
            else
            {
                _pbms.enableDisableAdd(true);
            }
            rbTrue.Checked = value;
            rbFalse.Checked = !value;

            rbTrue.CheckedChanged += new EventHandler(rb_CheckedChanged);
            pdr.propertyBool = this;
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (_pdr.configured)
            {
                _pbms.changeAddToUpdate();
            }
            _pbms.enableDisableAdd(true);
            _pbms.hidePropertyUpdatedIndicator();
        }

        /// <summary>
        /// Stores the chosen value and the rule in the property's rule.
        /// </summary>
        public void persistBeforeConfigure()
        {
            List<string> l = new List<string>();
            l.Add(rbTrue.Checked.ToString());
            _pdr.valuesChosenL = l;
            _pdr.rule = _ruleType;
        }
    }
}
