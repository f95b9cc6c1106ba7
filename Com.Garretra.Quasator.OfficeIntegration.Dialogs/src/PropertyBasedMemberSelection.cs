/*
 * Shows and edits the property filter rules of a member selection panel. The constructor builds a
 * check box, a three-column rule list and Add/Edit/Delete buttons. It reads the starting on/off
 * state from the panel's query hierarchy and attaches handlers only when editing is allowed. Add
 * and Edit open PropertMemberSelectionAdd with one editing rule for each member property of the
 * hierarchy. After each change, fillRules redraws the list from _rules, and changed passes the
 * filtering flag to the panel and rebuilds its preview. _rules is the list object the caller
 * passed in, so every Add, replace and Remove here also changes the caller's rules.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The property filter rules of a member selection panel: whether they apply, the list of
    /// rules, and Add/Edit/Delete, which open PropertMemberSelectionAdd. Changes go straight into
    /// the panel's rule list and the panel's preview is rebuilt.
    /// </summary>
    public class PropertyBasedMemberSelection : UserControl
    {
        private BaseMemberSelectionPanel _msp;
        /// <summary>
        /// The caller's own list, not a copy: addRule and btnDelete_Click change it in place.
        /// </summary>
        private List<PropertyFilterRule> _rules;
        private Hierarchy _hierarchy;
        private ResourceManager _rmT;

        private CheckBox cbUseFilters;
        private ListView lvRules;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;

        public PropertyBasedMemberSelection(BaseMemberSelectionPanel msp, bool preventEdit, bool freezeCells, List<PropertyFilterRule> rules, Hierarchy hierarchy)
        {
            _msp = msp;
            _rules = rules;
            _hierarchy = hierarchy;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);

            cbUseFilters = new CheckBox();
            cbUseFilters.Text = _rmT.GetString("PropertyFilteringRule");
            cbUseFilters.AutoSize = true;
            cbUseFilters.Dock = DockStyle.Top;

            lvRules = new ListView();
            lvRules.View = System.Windows.Forms.View.Details;
            lvRules.FullRowSelect = true;
            lvRules.HideSelection = false;
            lvRules.MultiSelect = false;
            lvRules.Dock = DockStyle.Fill;
            lvRules.Columns.Add(_rmT.GetString("PropertyFilteringProperty"), 120);
            lvRules.Columns.Add(_rmT.GetString("PropertyFilteringOperator"), 120);
            lvRules.Columns.Add(_rmT.GetString("PropertyFilteringValues"), 200);

            btnAdd = new Button();
            btnAdd.Text = _rmT.GetString("PropertiesAdd");
            btnEdit = new Button();
            btnEdit.Text = _rmT.GetString("PropertyFilteringEdit");
            btnDelete = new Button();
            btnDelete.Text = _rmT.GetString("PropertyFilteringDelete");
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Right;
            buttons.FlowDirection = FlowDirection.TopDown;
            buttons.AutoSize = true;
            buttons.Controls.Add(btnAdd);
            buttons.Controls.Add(btnEdit);
            buttons.Controls.Add(btnDelete);

            Controls.Add(lvRules);
            Controls.Add(buttons);
            Controls.Add(cbUseFilters);

            // the filters apply as the query hierarchy says, while there are rules
            _msp.usePropertyFiltering = _rules.Count > 0 && _msp.queryHierarchy != null && _msp.queryHierarchy.enablePropertyFilters;
            // The check box is set before CheckedChanged is attached below, so this starting state
            // does not call changed or rebuild the preview.
            cbUseFilters.Checked = _msp.usePropertyFiltering;
            fillRules();

            // Either flag makes the control read-only. No handler is attached then, so Edit and
            // Delete stay disabled for good and double-clicking a rule does nothing.
            bool editable = !preventEdit && !freezeCells;
            cbUseFilters.Enabled = editable;
            btnAdd.Enabled = editable;
            // Nothing is selected yet; lvRules_SelectedIndexChanged enables Edit and Delete once a
            // row is selected.
            btnEdit.Enabled = false;
            btnDelete.Enabled = false;

            if (editable)
            {
                cbUseFilters.CheckedChanged += new EventHandler(cbUseFilters_CheckedChanged);
                lvRules.SelectedIndexChanged += new EventHandler(lvRules_SelectedIndexChanged);
                lvRules.DoubleClick += new EventHandler(btnEdit_Click);
                btnAdd.Click += new EventHandler(btnAdd_Click);
                btnEdit.Click += new EventHandler(btnEdit_Click);
                btnDelete.Click += new EventHandler(btnDelete_Click);
            }
        }

        /// <summary>
        /// Takes a rule configured in PropertMemberSelectionAdd: it replaces the rule of the same
        /// property, or is added, and the filters then apply.
        /// </summary>
        public void addRule(PropertyDetailRule pdr)
        {
            PropertyFilterRule pfr = new PropertyFilterRule(pdr.propertyDetails, pdr.rule, null);
            // A null choice is stored as an empty array, which fillRules shows as an empty Values
            // column.
            pfr.valuesLocaleDependent = (pdr.valuesChosenL == null) ? new string[0] : pdr.valuesChosenL.ToArray();
            // Rules are matched by property code, so addRule keeps at most one rule per property.
            // For example, a second rule for the same property replaces the first at its place in
            // the list.
            int index = findRule(pdr.propertyDetails.code);
            if (index >= 0)
            {
                _rules[index] = pfr;
            }
            else
            {
                _rules.Add(pfr);
            }
            pdr.configured = true;
            fillRules();
            // When the box was unchecked, this raises CheckedChanged and calls changed. The call
            // below still updates the preview when the box was already checked and no event was
            // raised.
            cbUseFilters.Checked = true;
            changed();
        }

        private int findRule(string propertyCode)
        {
            // Linear search: the index of the first rule with this property code, or -1.
            for (int i = 0; i < _rules.Count; i++)
            {
                if (_rules[i].propertyCode == propertyCode)
                {
                    return i;
                }
            }
            return -1;
        }

        private void fillRules()
        {
            lvRules.BeginUpdate();
            lvRules.Items.Clear();
            foreach (PropertyFilterRule pfr in _rules)
            {
                // A rule whose property the hierarchy no longer lists is still shown, using its
                // raw code and its stored rule text.
                PropertyDetails pd = findProperty(pfr.propertyCode);
                PropertyDetailRule pdr = createRule(pd, pfr);
                ListViewItem item = new ListViewItem(pd == null ? pfr.propertyCode : pd.name);
                item.SubItems.Add(pdr == null ? pfr.rule : pdr.getDisplayStringForRule((int)pfr.ruleEnum));
                string[] values = pfr.valuesLocaleDependent;
                // Values are joined with the current culture's list separator; for example,
                // {"A","B"} with separator "," shows as "A,B".
                item.SubItems.Add(values == null ? "" : String.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, values));
                // The Tag holds the rule object itself, so Edit and Delete act on that exact entry
                // in _rules.
                item.Tag = pfr;
                lvRules.Items.Add(item);
            }
            lvRules.EndUpdate();
        }

        private PropertyDetails findProperty(string propertyCode)
        {
            // Returns null when the hierarchy reports no member properties or none of them has
            // this code.
            PropertyDetails[] pds = _hierarchy.getMemberProperties();
            if (pds != null)
            {
                foreach (PropertyDetails pd in pds)
                {
                    if (pd.code == propertyCode)
                    {
                        return pd;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The editing rule of a property, by its type, holding the property's existing filter.
        /// </summary>
        private PropertyDetailRule createRule(PropertyDetails pd, PropertyFilterRule pfr)
        {
            if (pd == null)
            {
                return null;
            }
            PropertyDetailRule pdr;
            switch (pd.type)
            {
                case PropertyDetails.PT_BOOL:
                    pdr = new PropertyDetailRuleBool(pd, pfr, _hierarchy);
                    break;
                case PropertyDetails.PT_DATE:
                    pdr = new PropertyDetailRuleDate(pd, pfr, _hierarchy);
                    break;
                case PropertyDetails.PT_INT:
                // Integer and double properties share the Int editing rule; any other type,
                // including an unknown one, falls back to the string rule.
                case PropertyDetails.PT_DOUBLE:
                    pdr = new PropertyDetailRuleInt(pd, pfr, _hierarchy);
                    break;
                default:
                    pdr = new PropertyDetailRuleString(pd, pfr, _hierarchy);
                    break;
            }
            if (pfr != null)
            {
                // An existing filter makes the editing rule start on that filter's operator.
                pdr.rule = pfr.ruleEnum;
            }
            return pdr;
        }

        private void showAddDialog(PropertyDetails updating)
        {
            // One entry for each member property, each carrying its existing filter if it has one,
            // so the dialog can switch between properties.
            Dictionary<PropertyDetails, PropertyDetailRule> rules = new Dictionary<PropertyDetails, PropertyDetailRule>();
            PropertyDetails[] pds = _hierarchy.getMemberProperties();
            if (pds != null)
            {
                foreach (PropertyDetails pd in pds)
                {
                    int index = findRule(pd.code);
                    rules.Add(pd, createRule(pd, index >= 0 ? _rules[index] : null));
                }
            }
            // Without member properties there is nothing to filter on, so no dialog is shown.
            if (rules.Count == 0)
            {
                return;
            }
            // updating names the property to open on, or is null for Add. The dialog gets this
            // control and the rule map, and it is disposed once it closes.
            using (PropertMemberSelectionAdd dialog = new PropertMemberSelectionAdd(_hierarchy, this, rules, updating))
            {
                dialog.ShowDialog(this);
            }
        }

        private void changed()
        {
            // Filtering is on only with the box checked and at least one rule, so deleting the
            // last rule turns it off even while the box stays checked.
            _msp.usePropertyFiltering = cbUseFilters.Checked && _rules.Count > 0;
            _msp.updatePreview();
        }

        private void cbUseFilters_CheckedChanged(object sender, EventArgs e)
        {
            changed();
        }

        private void lvRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool selected = lvRules.SelectedItems.Count > 0;
            btnEdit.Enabled = selected;
            btnDelete.Enabled = selected;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            showAddDialog(null);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }
            PropertyFilterRule pfr = (PropertyFilterRule)lvRules.SelectedItems[0].Tag;
            // If the rule's property is no longer in the hierarchy, findProperty returns null and
            // the dialog opens as it does for Add.
            showAddDialog(findProperty(pfr.propertyCode));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }
            _rules.Remove((PropertyFilterRule)lvRules.SelectedItems[0].Tag);
            fillRules();
            // Runs the selection check again on the refilled list, so Edit and Delete follow the
            // current selection.
            lvRules_SelectedIndexChanged(sender, e);
            changed();
        }
    }
}
