/*
 * Runs a dialog for defining one property-based filter rule. The user picks a property in
 * propertiesCB and an operator in operatorCB, edits values in an editor built for that property
 * type, and commits the rule to the PropertyBasedMemberSelection with the Add/Update button. Rules
 * are looked up by property code in _propStringToPropDetailRulesD, which the constructor fills
 * once, and each handler rereads the rule for the current combo item. Changing the property
 * rebuilds the operator list, and changing the operator rebuilds the editor in
 * operationPanel.Panel1. The enabled state of addButton marks an uncommitted change, and closing
 * while it is enabled asks whether to save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

using GARRETRA.FM.Images;
using System.Resources;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public partial class PropertMemberSelectionAdd : Form
    {
        /// <summary>
        /// Operator indices below this value are edited with the string list editor, whatever the
        /// property type. It is compared with operatorCB.SelectedIndex, so it depends on the order
        /// that getRuleStrings returns.
        /// </summary>
        private static int _numStringOperationsStatic = 2;
        private Hierarchy _hierarchy;
        /// <summary>
        /// Keyed by PropertyDetails.code, so handlers can recover the rule from the code of the
        /// selected PropertyCBItem. Dictionary.Add throws ArgumentException if two entries in the
        /// input share a code.
        /// </summary>
        private Dictionary<string, PropertyDetailRule> _propStringToPropDetailRulesD = new Dictionary<string, PropertyDetailRule>();
        /// <summary>
        /// Replaced each time showPropertyStrings runs; dragLeft and moveItemsRight move values to
        /// and from whichever instance is current.
        /// </summary>
        private PropertyStrings _propertyStringsPanel;
        /// <summary>
        /// The object that addButton_Click passes committed rules to through addRule.
        /// </summary>
        private PropertyBasedMemberSelection _propertyBasedMemberSelection;
        /// <summary>
        /// Looks up all user-visible text for this dialog by key, such as PropertiesAdd and
        /// ConfirmExitProperty.
        /// </summary>
        private ResourceManager _rmT;

        /// <summary>
        /// Opens the dialog in add mode by passing null for the property being updated, so no
        /// property is preselected.
        /// </summary>
        public
            PropertMemberSelectionAdd(
                Hierarchy hierarchy, 
                PropertyBasedMemberSelection pbms,
                Dictionary<PropertyDetails, PropertyDetailRule> pdpdrD
            ) : this(hierarchy, pbms, pdpdrD, null)
        {
        }

        public
            PropertMemberSelectionAdd(
                Hierarchy hierarchy, 
                PropertyBasedMemberSelection pbms,
                Dictionary<PropertyDetails, PropertyDetailRule> propDetToPropDetailRulesD,
                PropertyDetails updatingPropertyDetails
            )
        {
            // An absent or empty dictionary is logged at Error level, and the constructor returns
            // before InitializeComponent, leaving every field unset.
            if ((propDetToPropDetailRulesD == null) || (propDetToPropDetailRulesD.Count <= 0))
            {
                Global.DebugMessage("PropertMemberSelectionAdd dictionary of propertyDetails is null", Global.DebugMessageLevel.Error);
                return;
            }
            _hierarchy = hierarchy;
            _propertyBasedMemberSelection = pbms;
            // Must run before anything below touches a control.
            this.InitializeComponent();

            // well this is really hacky, but i need it to look like v3.
            pictureBox1.Image = imageList1.Images[0];
            // Adds a LineSeparator docked along the top edge of okPanel, above the close button
            // and updated indicator.
            LineSeparator ls = new LineSeparator();
            this.okPanel.Controls.Add(ls);
            ls.Dock = DockStyle.Top;
            
            PropertyDetailRule thisPropertyDetailRule = null;
            // Created before propertiesCB gets a selection, because
            // propertiesCB_SelectedIndexChanged reads it when the selection is set below.
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);

            int thisIndex = -1;
            // Fills the property combo and the code-to-rule map in dictionary order. It also
            // records the combo index of the first entry whose code matches
            // updatingPropertyDetails.
            foreach (KeyValuePair <PropertyDetails,PropertyDetailRule> kvp in propDetToPropDetailRulesD)
            {
                // use name, add code
                PropertyCBItem cbi = new PropertyCBItem(kvp.Key.name, kvp.Key.code);
                this.propertiesCB.Items.Add(cbi);
                this._propStringToPropDetailRulesD.Add(kvp.Key.code, kvp.Value);
                // The thisIndex == -1 test keeps the first match only. IndexOf uses
                // PropertyCBItem.Equals, which compares both name and code.
                if ((updatingPropertyDetails != null) && (thisIndex == -1) && (updatingPropertyDetails.code.Equals(kvp.Key.code)))
                {
                    thisPropertyDetailRule = kvp.Value;
                    thisIndex = this.propertiesCB.Items.IndexOf(cbi);
                }
            }
            // Update mode. Setting SelectedIndex raises propertiesCB_SelectedIndexChanged, which
            // builds the operator list and editor for this property. The rest of the block then
            // forces the operator back to the stored rule.
            if (updatingPropertyDetails != null)
            {
                // we are updating an existing rule. Suppress displaying as that causes events.
                this.propertiesCB.SelectedIndex = thisIndex;
                // Reads the rule again by code. If no code matched, thisIndex stays -1, the lookup
                // fails, and the constructor logs and returns.
                if (!this._propStringToPropDetailRulesD.TryGetValue(updatingPropertyDetails.code, out thisPropertyDetailRule))
                {
                    Global.DebugMessage("PropertMemberSelectionAdd no rule associated", Global.DebugMessageLevel.Error);
                    return;
                }

                // The stored rule enum as an int, which getDisplayStringForRule converts to the
                // matching operator text.
                int propType = (int)thisPropertyDetailRule.rule;
                // set the combo so it's the rule we have
                this.setOperatorCombo(thisPropertyDetailRule);

                string index = thisPropertyDetailRule.getDisplayStringForRule(propType);
                // IndexOf returns -1 when the text is not in the list, which leaves the operator
                // combo with no selection.
                int thisItem = this.operatorCB.Items.IndexOf(index);
                // The handler is detached so that this selection does not rebuild the value
                // editor. It is reattached at once, so later user changes still raise it. Removal
                // works with a new delegate because delegates compare by target and method.
                this.operatorCB.SelectedIndexChanged -= new EventHandler(operatorCB_SelectedIndexChanged);
                this.operatorCB.SelectedIndex = thisItem;
                this.operatorCB.SelectedIndexChanged += new EventHandler(operatorCB_SelectedIndexChanged);
            }
            propertiesCB.Focus();
        }

        /// <summary>
        /// Besides allowing a commit, the enabled state doubles as the flag for an unsaved change
        /// that closeButton_Click checks before closing.
        /// </summary>
        public void enableDisableAdd(bool enabled)
        {
            this.addButton.Enabled = enabled;
        }

        /// <summary>
        /// Hides the icon and label that confirm a commit. Each editing step calls this so the
        /// confirmation disappears as soon as the user changes something.
        /// </summary>
        public void hidePropertyUpdatedIndicator()
        {
            this.pictureBox1.Visible = false;
            this.propertyUpdatedLabel.Visible = false;
        }

        public void showPropertyUpdatedIndicator()
        {
            this.pictureBox1.Visible = true;
            this.propertyUpdatedLabel.Visible = true;
        }

        /// <summary>
        /// An enabled addButton means there is an uncommitted change. Yes commits through
        /// addButton_Click and then closes, No closes without committing, and Cancel keeps the
        /// dialog open.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            if (this.addButton.Enabled == true)
            {
                // need to prompt for save or not
                DialogResult dr = AppMessageBox.Show(
                    String.Format(_rmT.GetString("ConfirmExitProperty"), this.propertiesCB.Text),
                    string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                // CompareTo on the enum returns 0 only when both values are equal.
                if (dr.CompareTo(DialogResult.Yes) == 0)
                {
                    //save the changes
                    this.addButton_Click(null, null);
                }
                else if (dr.CompareTo(DialogResult.Cancel) == 0)
                {
                    // dont do anything
                    return;
                }
            }
            this.Close();
        }

        /// <summary>
        /// Resets the operator list, the editor panel, the string list controls and addButton, and
        /// then rebuilds them for the chosen property. Each SelectedIndex assignment below raises
        /// operatorCB_SelectedIndexChanged, which creates the matching editor.
        /// </summary>
        private void propertiesCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int chosenItem = this.propertiesCB.SelectedIndex;
            PropertyCBItem pcb = (PropertyCBItem)this.propertiesCB.SelectedItem;
            string propertyCode = pcb.code;
            this.operatorCB.Items.Clear();
            this.operatorCB.SelectedText = "";
            this.operatorCB.Refresh();

            this.operationPanel.Panel1.Controls.Clear();
            this.showHidePropertyStringComponents(false);
            enableDisableAdd(false);
            PropertyDetailRule propertyRule;
            if (!this._propStringToPropDetailRulesD.TryGetValue(propertyCode, out propertyRule))
            {
                Global.DebugMessage("PropertyMemberSelectionAdd propertiesCB selected index no pdr", Global.DebugMessageLevel.Error);
                return;
            }
            // This is the property's data type, which differs from the rule operator used further
            // down.
            int propType = propertyRule.propertyDetails.type;
            // set the combo so it's the rule we have
            this.setOperatorCombo(propertyRule);

            // Boolean properties start on the first operator. The later assignment of index 0 in
            // the unconfigured branch then leaves the index unchanged.
            if (propType == PropertyDetails.PT_BOOL)
            {
                this.operatorCB.SelectedIndex = 0;
            }

            // A configured rule reopens on its stored operator, and the button switches to Update
            // wording. An unconfigured rule gets Add wording and the first operator.
            if (propertyRule.configured)
            {
                // If the rule is configured we dont want to allow
                // the user to change the value.
                int propTypeForRuleUsed = (int)propertyRule.rule;

                string index = propertyRule.getDisplayStringForRule(propTypeForRuleUsed);
                int thisItem = this.operatorCB.Items.IndexOf(index);
                this.operatorCB.SelectedIndex = thisItem;

                // already configured and we just display with the correct operator.
                this.changeAddToUpdate();
            }
            else
            {
                this.addButton.Text = _rmT.GetString("PropertiesAdd");
                this.propertyUpdatedLabel.Text = _rmT.GetString("PropertiesAddedToList");
                this.operatorCB.SelectedIndex = 0;
            }

            hidePropertyUpdatedIndicator();
        }

        /// <summary>
        /// Switches the commit button and the confirmation label to their update wording. It does
        /// not change whether the button is enabled.
        /// </summary>
        public void changeAddToUpdate()
        {
            this.addButton.Text = _rmT.GetString("PropertiesUpdate");
            this.propertyUpdatedLabel.Text = _rmT.GetString("PropertiesPropertyUpdated");
        }


        /// <summary>
        /// Refills operatorCB in the order getRuleStrings returns, and that order gives the indices
        /// compared with _numStringOperationsStatic.
        /// </summary>
        private void setOperatorCombo(PropertyDetailRule pdr)
        {
            this.operatorCB.Items.Clear();
            foreach (string s in pdr.getRuleStrings())
            {
                this.operatorCB.Items.Add(s);
            }
        }

        /// <summary>
        /// Rebuilds the value editor for the chosen operator. For example, index 0 or 1 shows the
        /// string list editor for any type, while index 3 on a PT_DATE property shows
        /// PropertyDates. A type outside the switch only hides the string list controls.
        /// </summary>
        private void operatorCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int chosenItem = this.propertiesCB.SelectedIndex;
            PropertyCBItem pcb = (PropertyCBItem)this.propertiesCB.SelectedItem;
            string propertyCode = pcb.code;
            PropertyDetailRule propertyRule;
            if (!this._propStringToPropDetailRulesD.TryGetValue(propertyCode, out propertyRule))
            {
                return;
            }
            string operatorSelected = (string)this.operatorCB.SelectedItem;
            // Converts the operator text back into a RuleType for the editor. The stored rule is
            // changed only when addButton_Click runs.
            PropertyFilterRule.RuleType newRule = propertyRule.getRuleForString(operatorSelected);
            this.showHidePropertyStringComponents(false);
            int propType = propertyRule.propertyDetails.type;

            if (this.operatorCB.SelectedIndex < _numStringOperationsStatic )
            {
                this.showPropertyStrings(propertyRule, newRule);
            }
            else
            {
                // its one of the other operators
                switch (propType)
                {
                    case PropertyDetails.PT_STRING:
                        this.showPropertyStrings(propertyRule, newRule);
                        break;
                    case PropertyDetails.PT_BOOL:
                        this.showPropertyBool(propertyRule, newRule);
                        break;
                    case PropertyDetails.PT_DATE:
                        this.showPropertyDates(propertyRule, newRule);
                        break;
                    case PropertyDetails.PT_DOUBLE:
                        // PT_DOUBLE shares the int editor, and showPropertyInt tells the two types
                        // apart by the property type.
                        this.showPropertyInt(propertyRule, newRule);
                        break;
                    case PropertyDetails.PT_INT:
                        this.showPropertyInt(propertyRule, newRule);
                        break;
                    default:
                        break;
                }
            }

        hidePropertyUpdatedIndicator();
        }


        /// <summary>
        /// Builds the editor for a list of string values. PropertyStrings shows the available
        /// values, and chosenPropertiesLV holds the chosen ones. Each chosen value is copied to the
        /// right-hand list and marked unavailable in the panel, so it does not appear on both
        /// sides.
        /// </summary>
        private void showPropertyStrings(PropertyDetailRule propertyRule, PropertyFilterRule.RuleType ruleType)
        {
            this.chosenPropertiesLV.Items.Clear();
            this.operationPanel.Panel1.Controls.Clear();

            string[] allAvailable = propertyRule.allAvailableStringValues;
            _propertyStringsPanel = new PropertyStrings(allAvailable, propertyRule.valuesChosenL, this);

            // Shows the total count of possible values, for example "12" followed by the
            // Propertiesitems text.
            numItemsL.Text = allAvailable.Length.ToString() + _rmT.GetString("Propertiesitems");

            foreach (string propertyStringSelected in propertyRule.valuesChosenL)
            {
                this.chosenPropertiesLV.Items.Add(propertyStringSelected);
                _propertyStringsPanel.itemUnavailable(propertyStringSelected);
            }

            this.operationPanel.Panel1.Controls.Add(_propertyStringsPanel);
            _propertyStringsPanel.Dock = DockStyle.Fill;

            this.showHidePropertyStringComponents(true);

            // On a configured rule whose operator was changed, the change alone counts as an edit,
            // so Update is enabled whenever at least one value is chosen.
            if (propertyRule.configured == true)
            {
                if (propertyRule.rule != ruleType)
                {
                    if (this.chosenPropertiesLV.Items.Count > 0)
                    {
                        enableDisableAdd(true);
                    }
                    else
                    {
                        enableDisableAdd(false);
                    }
                    this.changeAddToUpdate();
                }
            }

            // With values present, the enabled state is set again by comparing them with the
            // stored rule. With none, only the "no items" text is shown.
            if (this.chosenPropertiesLV.Items.Count > 0)
            {
                this.selectedNoItemsLabel.Text = this.chosenPropertiesLV.Items.Count.ToString() + _rmT.GetString("Propertiesitems");
                this.itemsMovedEnableDisableAdd();
            }
            else
            {
                this.selectedNoItemsLabel.Text = _rmT.GetString("PropertiesNoItems");
            }
        }

        /// <summary>
        /// The cast to PropertyDetailRuleDate throws InvalidCastException if the rule for a PT_DATE
        /// property is another subtype. The bool and int editors below cast the same way.
        /// </summary>
        private void showPropertyDates(PropertyDetailRule pdr, PropertyFilterRule.RuleType ruleType)
        {
            this.operationPanel.Panel1.Controls.Clear();
            PropertyDates pi = new PropertyDates((PropertyDetailRuleDate)pdr, ruleType, this);
            this.operationPanel.Panel1.Controls.Add(pi);
            pi.Dock = DockStyle.Fill;
        }

        private void showPropertyBool(PropertyDetailRule pdr, PropertyFilterRule.RuleType ruleType)
        {
            this.operationPanel.Panel1.Controls.Clear();
            PropertyBool pi = new PropertyBool((PropertyDetailRuleBool)pdr, ruleType, this);
            this.operationPanel.Panel1.Controls.Add(pi);
            pi.Dock = DockStyle.Fill;
        }

        private void showPropertyInt(PropertyDetailRule pdr, PropertyFilterRule.RuleType ruleType)
        {
            this.operationPanel.Panel1.Controls.Clear();
            // Both PT_INT and PT_DOUBLE rules are PropertyDetailRuleInt, and this flag tells the
            // editor which number type to handle.
            Boolean isDouble = pdr.propertyDetails.type == PropertyDetails.PT_DOUBLE;
            PropertyIntAndDouble pi = new PropertyIntAndDouble((PropertyDetailRuleInt)pdr, ruleType, this,isDouble);
            this.operationPanel.Panel1.Controls.Add(pi);
            pi.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Toggles the seven controls used only by the string list editor. addButton is not among
        /// them and stays visible for every editor.
        /// </summary>
        private void showHidePropertyStringComponents(bool visible)
        {
            // If we are configuring a string property, then we need
            // to show the extra controls.
            this.chosenPropertiesLabel.Visible = visible;
            this.chosenPropertiesLV.Visible = visible;
            this.moveRight.Visible = visible;
            this.moveLeft.Visible = visible;
            this.selectedNoItemsLabel.Visible = visible;
            this.numItemsL.Visible = visible;
            this.itemsSelectedL.Visible = visible;
        }

        private void moveRight_Click(object sender, EventArgs e)
        {
            this.moveItemsRight();
        }

        private void buttonMoveLeft_Click(object sender, EventArgs e)
        {
            this.dragLeft();
        }

        /// <summary>
        /// Moves the values selected in chosenPropertiesLV back to the available side of the string
        /// panel. The values are copied out first, because removing items while walking
        /// SelectedIndices would shift the remaining indices.
        /// </summary>
        public void dragLeft()
        {
            List<string> chosenObjectsToUpdateL = new List<string>();
            ListBox.SelectedIndexCollection sel = this.chosenPropertiesLV.SelectedIndices;
            List<string> chosenObjectToRemoveL = new List<string>();

            foreach (int index in sel)
            {
                string s = (string)this.chosenPropertiesLV.Items[index];
                chosenObjectsToUpdateL.Add(s);
                chosenObjectToRemoveL.Add(s);
            }

            foreach (String s in chosenObjectToRemoveL)
            {
                // Items.Remove removes by value, so it deletes the first entry equal to each
                // selected string.
                chosenPropertiesLV.Items.Remove(s);
            }
            // rather than passing the LV, might as well just pass the list, as everything chosen should be there.
            _propertyStringsPanel.selectedStringsAvailable(chosenObjectsToUpdateL);

                // After removal the add state is worked out again. An empty list disables
                // addButton directly, because a rule with no values cannot be committed.
                if (chosenPropertiesLV.Items.Count > 0)
                {
                    this.selectedNoItemsLabel.Text = chosenPropertiesLV.Items.Count.ToString() + _rmT.GetString("Propertiesitems");
                    this.itemsMovedEnableDisableAdd();
                }
                else
                {
                    this.selectedNoItemsLabel.Text = _rmT.GetString("PropertiesNoItems");
                    enableDisableAdd(false);
                }

                hidePropertyUpdatedIndicator();
        }

        /// <summary>
        /// Enables addButton when the edit differs from the stored rule. An unconfigured rule
        /// always counts as different, and a changed operator also counts. Otherwise the chosen
        /// values are compared with valuesChosenL in both directions, ignoring order.
        /// </summary>
        private void itemsMovedEnableDisableAdd()
        {
            string propertyCode = ((PropertyCBItem)this.propertiesCB.SelectedItem).code;
            PropertyDetailRule propertyRule;
            if (!this._propStringToPropDetailRulesD.TryGetValue(propertyCode, out propertyRule))
            {
                return;
            }

            if (propertyRule.configured == false)
            {
                this.enableDisableAdd(true);
                return;
            }
            else
            {
                this.changeAddToUpdate();
                string operatorSelected = (string)this.operatorCB.SelectedItem;
                PropertyFilterRule.RuleType newRule = propertyRule.getRuleForString(operatorSelected);

                if (propertyRule.rule != newRule)
                {
                    this.enableDisableAdd(true);
                    return;
                }

                // now need to see if we have deselected all or not
                bool isRuleDiff = false;
                // Looks for a chosen value that the stored rule lacks. For example, stored {A, B}
                // and list {A, C} stops at C.
                foreach(string s in this.chosenPropertiesLV.Items)
                {
                    if (!propertyRule.valuesChosenL.Contains(s))
                    {
                        // we have a new item in the list lets enable the update button
                        isRuleDiff = true;
                        break;
                    }
                }
                // Looks for a stored value that is now missing. For example, stored {A, B} and
                // list {A} finds B, while list {B, A} finds nothing and leaves addButton disabled.
                if (!isRuleDiff)
                {
                    // still possible we deleted some items from the list
                    foreach (string s in propertyRule.valuesChosenL)
                    {
                        if (!this.chosenPropertiesLV.Items.Contains(s))
                        {
                            isRuleDiff = true;
                            break;
                        }
                    }
                }

                this.enableDisableAdd(isRuleDiff);
            }
        }

        /// <summary>
        /// Sets the "items selected" label. A count of 0 or less shows the "no items selected"
        /// text, and 3 shows "3" followed by the PropertiesItemsSelected text.
        /// </summary>
        public void updateNumSelectedItems(int count)
        {
            if (count > 0)
            {
                this.itemsSelectedL.Text = count.ToString() + _rmT.GetString("PropertiesItemsSelected");
            }
            else
            {
                this.itemsSelectedL.Text = _rmT.GetString("PropertiesNoItemsSelected");
            }
        }

        /// <summary>
        /// Starts a drag of the item under the pointer and records this list box as the source.
        /// Clicks below the last item give an index out of range and start no drag.
        /// </summary>
        private void chosenPropertiesLV_MouseDown(object sender, MouseEventArgs e)
        {
            Int32 index = this.chosenPropertiesLV.IndexFromPoint(e.X, e.Y);
            if (index >= 0 && index < this.chosenPropertiesLV.Items.Count)
            {
                this.chosenPropertiesLV.DoDragDrop(new ListBoxTransferObject(this.chosenPropertiesLV.Items[index], this.chosenPropertiesLV), DragDropEffects.Copy);
            }
        }

        private void chosenPropertiesLV_DragEnter(object sender, DragEventArgs e)
        {
            // Only ListBoxTransferObject payloads are accepted, and any other data shows the
            // no-drop cursor.
            e.Effect = e.Data.GetDataPresent(typeof(ListBoxTransferObject)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// A drop that started in chosenPropertiesLV itself is ignored. For other sources the
        /// payload is not read, and moveItemsRight moves whatever the string panel reports as
        /// selected.
        /// </summary>
        private void chosenPropertiesLV_DragDrop(object sender, DragEventArgs e)
        {
            ListBoxTransferObject transferObject = (ListBoxTransferObject)e.Data.GetData(typeof(ListBoxTransferObject));
            if (transferObject.listbox == chosenPropertiesLV)
            {
                return;
            }
            this.moveItemsRight();
        }

        /// <summary>
        /// Asks the string panel for its selected values and appends each one not already in
        /// chosenPropertiesLV, so duplicates are skipped. For example, list {A} plus selection {A,
        /// B} gives {A, B}.
        /// </summary>
        private void moveItemsRight()
        {
            // rather than passing the LV, might as well just pass the list, as everything chosen should be there.
            List<String> selectedStrings = this._propertyStringsPanel.selectedStringsUnavailable();
            foreach (String s in selectedStrings)
            {
                Int32 numItems = this.chosenPropertiesLV.Items.Count;
                Boolean found = false;
                for (Int32 i = 0; i < numItems; i++)
                {
                    // Equals on the boxed item compares string contents, so a value already in the
                    // list is not added again.
                    if (chosenPropertiesLV.Items[i].Equals(s))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    chosenPropertiesLV.Items.Add(s); 
                }
            }
            // Refreshes the count label and add state the same way dragLeft does.
            if (this.chosenPropertiesLV.Items.Count > 0)
            {
                this.selectedNoItemsLabel.Text = this.chosenPropertiesLV.Items.Count.ToString() + _rmT.GetString("Propertiesitems");
                this.itemsMovedEnableDisableAdd();
            }
            else
            {
                this.selectedNoItemsLabel.Text = _rmT.GetString("PropertiesNoItems");
                enableDisableAdd(false);
            }

            hidePropertyUpdatedIndicator();
        }

        /// <summary>
        /// Writes the operator and values into the shared PropertyDetailRule object and registers
        /// it with addRule. The first _numStringOperationsStatic operators store the chosen string
        /// list, and the other operators call persistBeforeConfigure on the rule. closeButton_Click
        /// calls this with null arguments, which works because neither parameter is read.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            int chosenItem = this.propertiesCB.SelectedIndex;
            PropertyCBItem pcb = (PropertyCBItem)this.propertiesCB.SelectedItem;
            string propertyCode = pcb.code;
            string op = this.operatorCB.Text;
            PropertyDetailRule propertyRule;
            if (!this._propStringToPropDetailRulesD.TryGetValue(propertyCode, out propertyRule))
            {
                return;
            }
            int propType = propertyRule.propertyDetails.type;
            propertyRule.rule = propertyRule.getRuleForString(this.operatorCB.Text);
            if (this.operatorCB.SelectedIndex < _numStringOperationsStatic)
            {
                // its one of the first 2
                List<string> stList = this.getStringChosenValues();
                propertyRule.valuesChosenL = stList;
            }
            else
            {
                propertyRule.persistBeforeConfigure();
            }
            PropertyFilterRule.RuleType newRule = propertyRule.getRuleForString(op);
            propertyRule.rule = newRule;
            _propertyBasedMemberSelection.addRule(propertyRule);
            // Shows the confirmation and disables the button, so closing right after a commit does
            // not prompt.
            this.showPropertyUpdatedIndicator();
            // now we have added set this false
            addButton.Enabled = false;
        }

        /// <summary>
        /// Returns a new list of the chosen values in display order, so later edits to the list box
        /// do not change a committed rule.
        /// </summary>
        public List<string> getStringChosenValues()
        {
            List<string> l = new List<string>();
            foreach (string s in this.chosenPropertiesLV.Items)
            {
                l.Add(s);
            }
            return l;
        }

    } // end class
    /// <summary>
    /// Combo box entry that shows a property's name while carrying its code, which is the key for
    /// rule lookups.
    /// </summary>
    internal class PropertyCBItem
    {
        public string name;
        public string code;

        public PropertyCBItem(string name, string code)
        {
            this.name = name;
            this.code = code;
        }
        /// <summary>
        /// ListBox and ComboBox display items through ToString, so the combo lists names.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Two items are equal only when both code and name match. IndexOf in the constructor
        /// relies on this.
        /// </summary>
        public override Boolean Equals(System.Object obj)
        {
            PropertyCBItem p = (PropertyCBItem)obj;
            if (p.code != this.code)
            {
                return false;
            }
            if (p.name != this.name)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Computes 31 + hash(name) + hash(code), with overflow wrapping in the default unchecked
        /// context. Items that are equal share both fields, so they always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            const int prime = 31;
            int result = 1;
            result = prime * result + this.name.GetHashCode() + this.code.GetHashCode();
            return result;
        }
    }
    /// <summary>
    /// Drag payload that holds the dragged item and the list box it came from, so a drop handler
    /// can tell a drop onto the source list apart from a drop from elsewhere.
    /// </summary>
    public class ListBoxTransferObject
    {
        public object data;
        public ListBox listbox;

        public ListBoxTransferObject(object data, ListBox source)
        {
            this.data = data;
            this.listbox = source;
        }
    }


} // end namespace
