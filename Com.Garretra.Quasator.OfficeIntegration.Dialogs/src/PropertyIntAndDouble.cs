/*
 * Lets the user enter one or two numeric bounds for a filter rule, treating the input as int or
 * double depending on a constructor flag. The constructor fills both combo boxes with the
 * available values that parse as that type. It shows one or two boxes depending on the rule type
 * and registers itself on the detail rule. If that rule was configured before, it restores the
 * saved values and revalidates them. After that, every text change, selection change or focus loss
 * revalidates the input and turns the Add button on the shared PropertMemberSelectionAdd on or
 * off. persistBeforeConfigure writes the box texts back into valuesChosenL.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
  public class PropertyIntAndDouble : UserControl
  {
    /// <summary>
    /// Holds the configured flag, the previously saved rule type and valuesChosenL, which the
    /// change checks compare the current input against.
    /// </summary>
    private PropertyDetailRuleInt _propertyDetailRule;
    private PropertMemberSelectionAdd _propertMemberSelectionAdd;
    private PropertyFilterRule.RuleType _ruleType;
    /// <summary>
    /// Chooses between double.Parse and int.Parse for every validation and comparison in this
    /// control.
    /// </summary>
    private bool _isDouble;
    private ResourceManager _rmT;
    private IContainer components;
    private ComboBox int1CB;
    private ComboBox int2CB;
    private Label startLabel;
    private Label endLabel;
    private Label errorLabel;
    private PictureBox pictureBox1;
    private ImageList imageList1;
    private Label int1ValidL;
    private Label int2ValidL;
    private Label errorLabel1;

    public PropertyIntAndDouble(PropertyDetailRuleInt pdr, PropertyFilterRule.RuleType ruleType, PropertMemberSelectionAdd pbms, bool isDouble)
    {
      this.InitializeComponent();
      this._rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
      this.pictureBox1.Image = this.imageList1.Images[0];
      this._isDouble = isDouble;
      this._propertyDetailRule = pdr;
      this._propertMemberSelectionAdd = pbms;
      this._ruleType = ruleType;
      // Add starts disabled and is only enabled later by the validation methods.
      this._propertMemberSelectionAdd.enableDisableAdd(false);
      this._propertMemberSelectionAdd.enableDisableAdd(false);
      // Any value that fails to parse as the current type is skipped by the empty catch. For
      // example, "3.5" is dropped when _isDouble is false. Values that parse are listed trimmed,
      // so " 7 " appears as "7".
      string[] strings = pdr.allAvailableStringValues;
      if (strings != null && strings.Length != 0)
      {
        foreach (string theInt in strings)
        {
          try
          {
            if (this._isDouble)
              double.Parse(theInt);
            else
              int.Parse(theInt);
            if (theInt != null)
            {
              this.int1CB.Items.Add((object) theInt.Trim());
              this.int2CB.Items.Add((object) theInt.Trim());
            }
          }
          catch
          {
          }
        }
      }
      // Single-bound rules show the one-number label and hide the second box. Range rules show the
      // two-number label and enable the second box. Any other rule type leaves the designer layout
      // as it is.
      switch (this._ruleType)
      {
        case PropertyFilterRule.RuleType.GreaterThanEqual:
        case PropertyFilterRule.RuleType.LessThanEqual:
          this.singleIntLabelChange();
          this.int2hide();
          break;
        case PropertyFilterRule.RuleType.InclusiveBetween:
        case PropertyFilterRule.RuleType.ExclusiveNotBetween:
          this.twoIntLabelChange();
          this.int2CB.Enabled = true;
          break;
      }
      pdr.propertyInt = this;
      // An unconfigured rule stops here, leaving empty boxes and Add disabled.
      if (!pdr.configured)
        return;
      this._propertMemberSelectionAdd.changeAddToUpdate();
      // Values are restored before revalidating, so Add ends up enabled only if the restored input
      // differs from the saved state or the rule type changed.
      this.setValues(pdr.valuesChosenL);
      switch (this._ruleType)
      {
        case PropertyFilterRule.RuleType.GreaterThanEqual:
        case PropertyFilterRule.RuleType.LessThanEqual:
          this.int1Changed();
          break;
        case PropertyFilterRule.RuleType.InclusiveBetween:
        case PropertyFilterRule.RuleType.ExclusiveNotBetween:
          this.twoIntLabelChange();
          this.int2CB.Enabled = true;
          this.int1Changed();
          this.int2Changed();
          break;
      }
    }

    /// <summary>
    /// Only SelectedIndexChanged is detached while values are set; assigning Text still raises
    /// TextChanged and so still validates. A value that fails to parse leaves its box unchanged. An
    /// empty list throws on values[0], which the catch absorbs before the Count check returns.
    /// </summary>
    private void setValues(List<string> values)
    {
      if (values == null)
        return;
      this.int1CB.SelectedIndexChanged -= new EventHandler(this.int1CB_SelectedIndexChanged);
      try
      {
        if (values[0] != null)
        {
          if (this._isDouble)
            double.Parse(values[0]);
          else
            int.Parse(values[0]);
          this.int1CB.SelectedItem = (object) values[0].Trim();
          this.int1CB.Text = values[0].Trim();
        }
      }
      catch
      {
      }
      this.int1CB.SelectedIndexChanged += new EventHandler(this.int1CB_SelectedIndexChanged);
      if (values.Count <= 1)
        return;
      this.int2CB.SelectedIndexChanged -= new EventHandler(this.int2CB_SelectedIndexChanged);
      try
      {
        if (values[1] != null)
        {
          if (this._isDouble)
            double.Parse(values[1]);
          else
            int.Parse(values[1]);
          this.int2CB.SelectedItem = (object) values[1].Trim();
          this.int2CB.Text = values[1].Trim();
        }
      }
      catch
      {
      }
      this.int2CB.SelectedIndexChanged += new EventHandler(this.int2CB_SelectedIndexChanged);
    }

    /// <summary>
    /// Replaces the saved values with the trimmed box texts: one for single-bound rules, two for
    /// range rules. The texts are not re-parsed here. The button then switches from Add to Update.
    /// </summary>
    public void persistBeforeConfigure()
    {
      this._propertyDetailRule.valuesChosenL.Clear();
      switch (this._ruleType)
      {
        case PropertyFilterRule.RuleType.GreaterThanEqual:
        case PropertyFilterRule.RuleType.LessThanEqual:
          this._propertyDetailRule.valuesChosenL.Add(this.int1CB.Text.Trim());
          break;
        case PropertyFilterRule.RuleType.InclusiveBetween:
        case PropertyFilterRule.RuleType.ExclusiveNotBetween:
          this._propertyDetailRule.valuesChosenL.Add(this.int1CB.Text.Trim());
          this._propertyDetailRule.valuesChosenL.Add(this.int2CB.Text.Trim());
          break;
      }
      this._propertMemberSelectionAdd.changeAddToUpdate();
    }

    private void int1CB_TextChanged(object sender, EventArgs e)
    {
      this.int1Changed();
    }

    private void int2CB_TextChanged(object sender, EventArgs e)
    {
      this.int2Changed();
    }

    private void int1CB_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.int1Changed();
    }

    private void int2CB_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.int2Changed();
    }

    /// <summary>
    /// An invalid first number always disables Add. Range rules also go through the ordering check
    /// against the second box.
    /// </summary>
    private void int1Changed()
    {
      this._propertMemberSelectionAdd.hidePropertyUpdatedIndicator();
      if (!this.int1Valid())
      {
        this._propertMemberSelectionAdd.enableDisableAdd(false);
        return;
      }
      switch (this._ruleType)
      {
        case PropertyFilterRule.RuleType.GreaterThanEqual:
        case PropertyFilterRule.RuleType.LessThanEqual:
          this._propertMemberSelectionAdd.enableDisableAdd(this.singleIntRuleShouldEnableAdd());
          break;
        case PropertyFilterRule.RuleType.InclusiveBetween:
        case PropertyFilterRule.RuleType.ExclusiveNotBetween:
          this.validateNumbersEnableAdd2IntRule();
          break;
      }
    }

    /// <summary>
    /// Sets the red invalid label as a side effect as well as returning the result.
    /// </summary>
    private bool int1Valid()
    {
      try
      {
        if (this._isDouble)
          double.Parse(this.int1CB.Text);
        else
          int.Parse(this.int1CB.Text);
        this.int1ValidL.Visible = false;
      }
      catch
      {
        this.int1ValidL.Visible = true;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Example: if the saved rule is GreaterThanEqual with "10" and the user types "10" under the
    /// same rule, this returns false. Typing "12", or any input under a different rule type,
    /// returns true.
    /// </summary>
    private bool singleIntRuleShouldEnableAdd()
    {
      if (this._propertyDetailRule.rule != this._ruleType)
        return true;
      if (this._propertyDetailRule.configured && !this.firstIntChanged())
        return false;
      return true;
    }

    /// <summary>
    /// Validates only the second box and then defers to the range check, which re-parses the first
    /// box too.
    /// </summary>
    private void int2Changed()
    {
      this._propertMemberSelectionAdd.hidePropertyUpdatedIndicator();
      try
      {
        if (this._isDouble)
          double.Parse(this.int2CB.Text);
        else
          int.Parse(this.int2CB.Text);
        this.int2ValidL.Visible = false;
      }
      catch
      {
        this.int2ValidL.Visible = true;
        this._propertMemberSelectionAdd.enableDisableAdd(false);
        return;
      }
      this.validateNumbersEnableAdd2IntRule();
    }

    /// <summary>
    /// The second bound must be strictly greater than the first. For example, 5 and 5 shows the
    /// ordering error and disables Add, while 5 and 6 passes. A valid range with an unchanged rule
    /// type and both numbers equal to the saved ones keeps Add disabled.
    /// </summary>
    private void validateNumbersEnableAdd2IntRule()
    {
      bool greaterThan = false;
      if (!this.int1Valid())
      {
        this._propertMemberSelectionAdd.enableDisableAdd(false);
        return;
      }
      try
      {
        try
        {
          // If the second text fails to parse (for example, when it is empty), Add is disabled
          // without showing the ordering error.
          if (!this._isDouble)
          {
            if (int.Parse(this.int2CB.Text) <= int.Parse(this.int1CB.Text))
              greaterThan = true;
          }
          else if (double.Parse(this.int2CB.Text) <= double.Parse(this.int1CB.Text))
            greaterThan = true;
        }
        catch
        {
          this._propertMemberSelectionAdd.enableDisableAdd(false);
          return;
        }
        if (greaterThan)
        {
          this.showErrorString();
          this._propertMemberSelectionAdd.enableDisableAdd(false);
          return;
        }
        this.hideErrorString();
      }
      catch
      {
        this._propertMemberSelectionAdd.enableDisableAdd(false);
        return;
      }
      // A configured rule whose type was switched counts as a change, even when the numbers are
      // the same.
      if (this._propertyDetailRule.configured && this._propertyDetailRule.rule != this._ruleType)
      {
        this._propertMemberSelectionAdd.enableDisableAdd(true);
        return;
      }
      if (!this.firstIntChanged() && !this.secondIntChanged() && this._propertyDetailRule.configured)
      {
        this._propertMemberSelectionAdd.enableDisableAdd(false);
        return;
      }
      this._propertMemberSelectionAdd.enableDisableAdd(true);
    }

    /// <summary>
    /// Compares numerically, so "010" and "10" count as the same. Returns true when there is no
    /// saved value or when either side fails to parse.
    /// </summary>
    private bool firstIntChanged()
    {
      if (this._propertyDetailRule.configured && this._propertyDetailRule.valuesChosenL.Count > 0)
      {
        if (this._isDouble)
        {
          try
          {
            if (double.Parse(this.int1CB.Text) == double.Parse(this._propertyDetailRule.valuesChosenL[0]))
              return false;
          }
          catch
          {
            return true;
          }
        }
        else
        {
          try
          {
            if (int.Parse(this.int1CB.Text) == int.Parse(this._propertyDetailRule.valuesChosenL[0]))
              return false;
          }
          catch
          {
            return true;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Same check as firstIntChanged, but against the second saved value, which exists only when
    /// valuesChosenL holds at least two entries.
    /// </summary>
    private bool secondIntChanged()
    {
      if (this._propertyDetailRule.configured && this._propertyDetailRule.valuesChosenL.Count > 1)
      {
        if (this._isDouble)
        {
          try
          {
            if (double.Parse(this.int2CB.Text) == double.Parse(this._propertyDetailRule.valuesChosenL[1]))
              return false;
          }
          catch
          {
            return true;
          }
        }
        else
        {
          try
          {
            if (int.Parse(this.int2CB.Text) == int.Parse(this._propertyDetailRule.valuesChosenL[1]))
              return false;
          }
          catch
          {
            return true;
          }
        }
      }
      return true;
    }

    public void int2hide()
    {
      this.endLabel.Visible = false;
      this.int2CB.Visible = false;
    }

    /// <summary>
    /// Reads the label text from the Translate resource under the key PropertySingleInt.
    /// </summary>
    private void singleIntLabelChange()
    {
      this.startLabel.Text = this._rmT.GetString("PropertySingleInt");
    }

    private void twoIntLabelChange()
    {
      this.startLabel.Text = this._rmT.GetString("PropertiesTwoInt");
    }

    /// <summary>
    /// The ordering error shows the warning icon and both red labels together.
    /// </summary>
    private void showErrorString()
    {
      this.pictureBox1.Visible = true;
      this.errorLabel.Visible = true;
      this.errorLabel1.Visible = true;
    }

    private void hideErrorString()
    {
      this.pictureBox1.Visible = false;
      this.errorLabel.Visible = false;
      this.errorLabel1.Visible = false;
    }

    /// <summary>
    /// Revalidates on focus loss, so text committed without a selection change is still checked.
    /// </summary>
    private void int1CB_Leave(object sender, EventArgs e)
    {
      this.int1Changed();
    }

    private void int2CB_Leave(object sender, EventArgs e)
    {
      this.int2Changed();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Each combo box raises TextChanged, SelectedIndexChanged and Leave;
    /// setValues temporarily unhooks SelectedIndexChanged. The image at index 0 of imageList1 is
    /// the one the constructor puts into pictureBox1.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (PropertyIntAndDouble));
      this.int1CB = new ComboBox();
      this.int2CB = new ComboBox();
      this.startLabel = new Label();
      this.endLabel = new Label();
      this.errorLabel = new Label();
      this.pictureBox1 = new PictureBox();
      this.imageList1 = new ImageList(this.components);
      this.int1ValidL = new Label();
      this.int2ValidL = new Label();
      this.errorLabel1 = new Label();
      ((ISupportInitialize) this.pictureBox1).BeginInit();
      this.SuspendLayout();
      this.int1CB.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.int1CB.FormattingEnabled = true;
      componentResourceManager.ApplyResources((object) this.int1CB, "int1CB");
      this.int1CB.Name = "int1CB";
      this.int1CB.SelectedIndexChanged += new EventHandler(this.int1CB_SelectedIndexChanged);
      this.int1CB.TextChanged += new EventHandler(this.int1CB_TextChanged);
      this.int1CB.Leave += new EventHandler(this.int1CB_Leave);
      this.int2CB.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.int2CB.FormattingEnabled = true;
      componentResourceManager.ApplyResources((object) this.int2CB, "int2CB");
      this.int2CB.Name = "int2CB";
      this.int2CB.SelectedIndexChanged += new EventHandler(this.int2CB_SelectedIndexChanged);
      this.int2CB.TextChanged += new EventHandler(this.int2CB_TextChanged);
      this.int2CB.Leave += new EventHandler(this.int2CB_Leave);
      componentResourceManager.ApplyResources((object) this.startLabel, "startLabel");
      this.startLabel.Name = "startLabel";
      componentResourceManager.ApplyResources((object) this.endLabel, "endLabel");
      this.endLabel.Name = "endLabel";
      componentResourceManager.ApplyResources((object) this.errorLabel, "errorLabel");
      this.errorLabel.ForeColor = Color.Red;
      this.errorLabel.Name = "errorLabel";
      componentResourceManager.ApplyResources((object) this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      this.imageList1.ImageStream = (ImageListStreamer) componentResourceManager.GetObject("imageList1.ImageStream");
      this.imageList1.TransparentColor = Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "StatusWarning.gif");
      componentResourceManager.ApplyResources((object) this.int1ValidL, "int1ValidL");
      this.int1ValidL.ForeColor = Color.Red;
      this.int1ValidL.Name = "int1ValidL";
      componentResourceManager.ApplyResources((object) this.int2ValidL, "int2ValidL");
      this.int2ValidL.ForeColor = Color.Red;
      this.int2ValidL.Name = "int2ValidL";
      componentResourceManager.ApplyResources((object) this.errorLabel1, "errorLabel1");
      this.errorLabel1.ForeColor = Color.Red;
      this.errorLabel1.Name = "errorLabel1";
      componentResourceManager.ApplyResources((object) this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.errorLabel1);
      this.Controls.Add((Control) this.int2ValidL);
      this.Controls.Add((Control) this.int1ValidL);
      this.Controls.Add((Control) this.pictureBox1);
      this.Controls.Add((Control) this.errorLabel);
      this.Controls.Add((Control) this.endLabel);
      this.Controls.Add((Control) this.startLabel);
      this.Controls.Add((Control) this.int2CB);
      this.Controls.Add((Control) this.int1CB);
      this.Name = nameof (PropertyIntAndDouble);
      ((ISupportInitialize) this.pictureBox1).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
