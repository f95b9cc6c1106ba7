/*
 * Loads a table's data-entry settings into the panel's controls, keeps the controls consistent
 * while the user edits, and writes the changes back when checkForWritableParentChange is called.
 * The constructor records the original automatic-allocation, non-time roll-up and time roll-up
 * values in the _old fields. checkForWritableParentChange compares the controls against those
 * values to decide what to write to the Table and Query. The three top checkboxes exclude each
 * other through their CheckedChanged handlers, and the radio handlers enable the pattern and
 * analysis combos. MemberComboItem supplies the analysis combo entries; the first entry is a "same
 * as selected" marker rather than a member.
 */
using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Resources;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{  
    public class DataEntryPanel : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.CheckBox cbEnterTimeParents;
        private System.Windows.Forms.CheckBox cbEnterNonTimeParents;
        private System.Windows.Forms.CheckBox cbAutoAllocate;
        private System.Windows.Forms.GroupBox gpSpreadOptions;
        private System.Windows.Forms.RadioButton rbSpreadPattern;
        private System.Windows.Forms.RadioButton rbSpreadEvenly;
        private System.Windows.Forms.RadioButton rbSpreadProportPriorYear;
        private System.Windows.Forms.RadioButton rbSpreadProportionally;
        private System.Windows.Forms.ComboBox cmbPattern;
        private System.Windows.Forms.CheckBox cbAllowUserChange; 
        private System.Windows.Forms.Label lbAnalysisMember;
        private System.Windows.Forms.ComboBox cmbAnalysis;
        private Table _table;
        private Query _query;
        /// <summary>
        /// Snapshot taken in the constructor; checkForWritableParentChange compares the checkbox
        /// against it to detect a switch on or off.
        /// </summary>
        private bool _oldAutoAllocation;
        private bool _oldRollUpsWritable;
        /// <summary>
        /// The table's existing time roll-up object, or null; checkForWritableParentChange reuses
        /// and modifies it when present, so earlier spread settings survive being switched off.
        /// </summary>
        private WritableTimeRollUp _oldTimeRollUpsWritable;

        private System.ComponentModel.IContainer components;

        #region initialize

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="table">Current table</param>
        /// <param name="budgetCreateMode">true when the options may be freely changed</param>
        public DataEntryPanel(Table table, bool budgetCreateMode)
        {
            this._table = table;
            // Cached because getAnalysisMembers and checkForWritableParentChange both read the
            // cube and hierarchies from it.
            this._query = table.getQuery();
           
            // Must run before any control is touched, since the combos and checkboxes are created
            // here.
            InitializeComponent();

            ResourceManager resMagr = new ResourceManager(
                "Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate",
                this.GetType().Assembly);

            //combo box for predefinedPattern
            foreach(int key in Enum.GetValues(typeof(WritableTimeRollUp.PredefinedPattern)))
            {
                // Items are added in enum value order, and the pattern choice is converted between
                // combo index and enum value by plain casts, so this relies on the enum values
                // running 0, 1, 2 and so on.
                string value = resMagr.GetString(((WritableTimeRollUp.PredefinedPattern)key).ToString());
                cmbPattern.Items.Add(value);
            }
            //combo box for analysisMember
            getAnalysisMembers(_query.cube);
            // Defaults are set before the saved settings are read, so a table without time roll-up
            // info keeps the first pattern and the "same as selected" analysis entry.
            cmbPattern.SelectedIndex = 0;
            cmbAnalysis.SelectedIndex = 0;

            //get current information 
            cbAutoAllocate.Checked = false; 
            // With no automatic allocation object, the box stays unchecked and _oldAutoAllocation
            // stays false.
            if (null != _table.automaticAllocation)
            {
                cbAutoAllocate.Checked = _table.automaticAllocation.enabled;
                _oldAutoAllocation = _table.automaticAllocation.enabled;
            }

            // Setting Checked fires the handlers, so the order matters: if saved data has both
            // auto allocation and non-time parents on, this later assignment unchecks and disables
            // auto allocation, and non-time parents win.
            cbEnterNonTimeParents.Checked = _table.nonTimeRollUpWritable;
            _oldRollUpsWritable = _table.nonTimeRollUpWritable;

            _oldTimeRollUpsWritable = _table.timeRollUpInfo;
            // When null, the time checkbox and spread radios keep their designer defaults, with
            // proportional spreading selected.
            if (null != _oldTimeRollUpsWritable)
            {
                cbEnterTimeParents.Checked = _oldTimeRollUpsWritable.enabled;
                setSpreadOptionValue(_oldTimeRollUpsWritable.spreadPatternEnum);
                cmbPattern.SelectedIndex = (int)_oldTimeRollUpsWritable.predefinedPatternEnum;
                // findMemberCodeIndex falls back to 0, so an unknown saved code shows as "same as
                // selected".
                cmbAnalysis.SelectedIndex = this.findMemberCodeIndex(_oldTimeRollUpsWritable.analysisMemberCode);
                // Set explicitly because the radio handlers only fire when a radio's state
                // actually changes, and proportional is already checked by default.
                cmbAnalysis.Enabled = (_oldTimeRollUpsWritable.spreadPatternEnum == WritableTimeRollUp.SpreadPattern.SpreadProportional
                    || _oldTimeRollUpsWritable.spreadPatternEnum == WritableTimeRollUp.SpreadPattern.SpreadProportionalPreviousYear);
                cbAllowUserChange.Checked = _oldTimeRollUpsWritable.editableOptions;
            }

            // In create mode all top checkboxes are re-enabled and then the exclusion rules are
            // applied again. For example, a table with non-time parents on ends with auto
            // allocation disabled.
            if (budgetCreateMode)
            {
                cbAutoAllocate.Enabled = true;
                cbEnterNonTimeParents.Enabled = true;
                cbEnterTimeParents.Enabled = true;
                cbAllowUserChange.Enabled = true;

                if (cbEnterNonTimeParents.Checked || cbEnterTimeParents.Checked)
                    cbAutoAllocate.Enabled = false;

                if (cbAutoAllocate.Checked)
                {
                    cbEnterNonTimeParents.Enabled = false;
                    cbEnterTimeParents.Enabled = false;
                }
            }
            else
            {
                // Outside create mode the spread group is editable only if the saved options allow
                // user change. The allow-change box sits inside that group, so it cannot be
                // toggled either way: it is disabled when checked, and it is inside a disabled
                // group when not.
                gpSpreadOptions.Enabled = cbAllowUserChange.Checked;
                cbAllowUserChange.Enabled = !cbAllowUserChange.Checked;
            }        
        }

        /// <summary>
        /// find index of the corresponding member in combobox
        /// </summary>
        /// <param name="code">memberCode</param>
        /// <returns>index</returns>
        private int findMemberCodeIndex(string code)
        {
            // Linear scan that returns the position of the first item whose code compares equal.
            // It returns 0, the "same as selected" entry, when nothing matches, including a null
            // code.
            int index = 0;
            foreach (MemberComboItem mci in cmbAnalysis.Items)
            {
                if (mci.getMemberCode().CompareTo(code) == 0)
                {
                    return index;
                }
                index++;
            }

            return 0;
        }

        /// <summary>
        /// get analysis members and populate combobox
        /// </summary>
        /// <param name="cube">cube</param>
        private void getAnalysisMembers(Cube cube)
        {
            Hierarchy analysisHier = cube.getAnalysisHierarchy();
            Member[] members = analysisHier.getMembers(true, false);

            //get current display mode
            _query.getCrossingAnalysisMember(new QueryCoordinate(0, 0));
            MetaDataEntity.DisplayMode dm = MetaDataEntity.DisplayMode.Name;
            QueryHierarchy qryHier = _query.getQueryHierarchy(analysisHier.dimensionTypeId);
            if (null!=qryHier)
                dm = qryHier.displayModeEnum;

            // The marker item has no member; sameAsSelected must be set, or getMemberCode and
            // ToString would dereference the null member.
            MemberComboItem mci = new MemberComboItem(null, dm);
            mci.sameAsSelected = true;
            cmbAnalysis.Items.Add(mci);
            foreach (Member mem in members)
            {
                mci = new MemberComboItem(mem, dm);
                cmbAnalysis.Items.Add(mci);
            }
        }

        /// <summary>
        /// make the corresponding radio button checked
        /// </summary>
        /// <param name="valueEnum"></param>
        private void setSpreadOptionValue(WritableTimeRollUp.SpreadPattern valueEnum)
        {
            // Checking one radio clears the others in the group. A value matching none of the four
            // cases leaves the current selection unchanged.
            if (valueEnum == WritableTimeRollUp.SpreadPattern.SpreadProportional)
            {
                rbSpreadProportionally.Checked = true;
                return;
            }
            if (valueEnum == WritableTimeRollUp.SpreadPattern.SpreadProportionalPreviousYear)
            {
                rbSpreadProportPriorYear.Checked = true;
                return;
            }
            if (valueEnum == WritableTimeRollUp.SpreadPattern.SpreadEvenly)
            {
                rbSpreadEvenly.Checked = true;
                return;
            }
            if (valueEnum == WritableTimeRollUp.SpreadPattern.SpreadPredefinedPattern)
            {
                rbSpreadPattern.Checked = true;
                return;
            }
        }

        /// <summary>
        /// return the spread option value based on which radio button is checked
        /// </summary>
        private WritableTimeRollUp.SpreadPattern getSpreadOptionValue()
        {
            // Checked in a fixed order. If no radio is checked, it falls back to
            // SpreadProportional, the designer default.
            if (rbSpreadProportionally.Checked)
                return WritableTimeRollUp.SpreadPattern.SpreadProportional;

            if (rbSpreadProportPriorYear.Checked)
                return WritableTimeRollUp.SpreadPattern.SpreadProportionalPreviousYear;

            if (rbSpreadEvenly.Checked)
                return WritableTimeRollUp.SpreadPattern.SpreadEvenly;

            if (rbSpreadPattern.Checked)
                return WritableTimeRollUp.SpreadPattern.SpreadPredefinedPattern;

            return WritableTimeRollUp.SpreadPattern.SpreadProportional;
        }

        #endregion initialize

        #region public_methods
        /// <summary>
        /// check for any writable change in the filter and add appropriate 
        /// modification to the table object in model
        /// </summary>
        public void checkForWritableParentChange()
        {
            // Writes only the settings that differ from the snapshot taken at construction, except
            // the time roll-up options, which are rewritten whenever time parents are checked.
            bool changed = false;

            //check for change in automatic allocation option
            if( (cbAutoAllocate.Checked) && (!_oldAutoAllocation) )
            {
                if (null == _table.automaticAllocation)
                {
                    _table.automaticAllocation = new AutomaticAllocation();
                    _table.automaticAllocation.cubeCode = _query.cube.Code;
                }

                // specify pipe-member for source hierarchy if not specified yet
                bool containsSourceHier = false;
                Hierarchy srcHierarchy = _query.cube.getSourceHierarchy();
                if (null != _table.automaticAllocation.specifiedMembers &&
                    _table.automaticAllocation.specifiedMembers.Count > 0)
                {
                    foreach( DimTypeMemberCode specMember in _table.automaticAllocation.specifiedMembers)
                    {
                        // A match is by dimension type code. An existing entry for the source
                        // hierarchy is kept as is, and none is added.
                        if (specMember.dimTypeCode.CompareTo(srcHierarchy.dimensionTypeCode) == 0)
                        {
                            containsSourceHier = true;
                            break;
                        }
                    }
                }
                if (!containsSourceHier)
                {
                    if (null == _table.automaticAllocation.specifiedMembers)
                        _table.automaticAllocation.specifiedMembers = new System.Collections.Generic.List<DimTypeMemberCode>();

                    // Adds the source hierarchy member looked up by the model constant, only when
                    // no entry for that dimension type exists yet.
                    DimTypeMemberCode dtmc = new DimTypeMemberCode(srcHierarchy.dimensionTypeCode,
                        srcHierarchy.getMember(Model.Constants.AdjustmentType_Allowed_Parent_Editable_Member).Code);
                    _table.automaticAllocation.specifiedMembers.Add(dtmc);
                }

                _table.automaticAllocation.enabled = true;
                changed = true;
            }
            else if ( !(cbAutoAllocate.Checked) && (_oldAutoAllocation) )
            {
                // Turning it off only clears the flag and keeps the object and its specified
                // members, so turning it on again reuses them.
                if (null != _table.automaticAllocation)
                    _table.automaticAllocation.enabled = false;
                changed = true;
            }               


            //check for change in enter non-time parent option
            if (this._oldRollUpsWritable != cbEnterNonTimeParents.Checked)
            {
                _table.nonTimeRollUpWritable = cbEnterNonTimeParents.Checked;
                _query.rollUpsAreWritable = cbEnterNonTimeParents.Checked;
                changed = true;
            }
            // Parent writability is recalculated only when auto allocation or non-time parents
            // changed; time roll-up changes alone do not trigger it.
            if (changed)
                _table.calculateAndSetParentsWritable();


            //check for change in enter time parent and other spread options
            if ( ((null != _oldTimeRollUpsWritable) && (_oldTimeRollUpsWritable.enabled)) != cbEnterTimeParents.Checked 
                 || cbEnterTimeParents.Checked )
            {
                //reuse the old one if there is one, so that its values are retained 
                //just in case they are turned back on; otherwise create a new one
                WritableTimeRollUp timeRollUpInfo = _oldTimeRollUpsWritable;
                if (null == timeRollUpInfo)
                    timeRollUpInfo = new WritableTimeRollUp();

                if (cbEnterTimeParents.Checked)
                {
                    timeRollUpInfo.enabled = true;
                    timeRollUpInfo.spreadPatternEnum = this.getSpreadOptionValue();
                    // SelectedItem is never null here, because the constructor always selects at
                    // least index 0 and the marker entry is always present.
                    timeRollUpInfo.analysisMemberCode = ((MemberComboItem)cmbAnalysis.SelectedItem).getMemberCode();
                    timeRollUpInfo.predefinedPatternEnum = (WritableTimeRollUp.PredefinedPattern)cmbPattern.SelectedIndex;
                    timeRollUpInfo.editableOptions = cbAllowUserChange.Checked;
                }
                else
                    timeRollUpInfo.enabled = false;

                // Assigns the table the reused object or the new one, so a switch-off keeps the
                // previous spread choices in it.
                _table.timeRollUpInfo = timeRollUpInfo;
            }
        }
        #endregion public_methods

        #region eventHandler

        //handle logic of disable/enable child options on 
        //press of "enter nonTime parent" checkbox
        private void cbEnterNonTimeParents_CheckedChanged(object sender, EventArgs e)
        {
            //whenever nontime is checked, uncheck auto and disable auto 
            //only re-enable auto if nontime is not checked
            if (cbEnterNonTimeParents.Checked)
            {
                // If auto allocation was checked, clearing it fires its handler, which re-enables
                // both parent boxes before auto allocation itself is disabled.
                cbAutoAllocate.Checked = false;
                cbAutoAllocate.Enabled = false;
            }
            else
            {
                // Auto allocation becomes available again only when neither parent checkbox is
                // checked.
                if (!cbEnterTimeParents.Checked)
                    cbAutoAllocate.Enabled = true;
            }
        }

        //handle logic of disable/enable child options on 
        //press of "enter time parent" checkbox
        private void cbEnterTimeParents_CheckedChanged(object sender, EventArgs e)
        {
            //whenever time is checked, uncheck auto and disable auto;  enable option choices
            //only re-enable auto if time is not checked
            if (cbEnterTimeParents.Checked)
            {
                cbAutoAllocate.Checked = false;
                cbAutoAllocate.Enabled = false;
                gpSpreadOptions.Enabled = true;
            }
            else
            {
                // Spread options are editable only while time parents are checked.
                gpSpreadOptions.Enabled = false;
                if (!cbEnterNonTimeParents.Checked)
                    cbAutoAllocate.Enabled = true;            
            }
        }

        //handle logic of disable/enable child options on 
        //press of "auto allocate" checkbox
        private void cbAutoAllocate_CheckedChanged(object sender, EventArgs e)
        {
            //whenever auto is checked, uncheck nontime and time and disable both
            //re-enable nontime and time when auto unchecked
            if (cbAutoAllocate.Checked)
            {
                // Clearing each parent box fires its own handler, which may re-enable auto
                // allocation. That is harmless because auto allocation is already checked here.
                cbEnterNonTimeParents.Checked = false;
                cbEnterNonTimeParents.Enabled = false;
                cbEnterTimeParents.Checked = false;
                cbEnterTimeParents.Enabled = false;
                gpSpreadOptions.Enabled = false;
            }
            else
            {
                // Re-enabling does not restore the earlier checks; the user must tick them again.
                cbEnterNonTimeParents.Enabled = true;
                cbEnterTimeParents.Enabled = true;
            }
        }

        //event when pattern radio button is checked
        private void rbSpreadPattern_CheckedChanged(object sender, EventArgs e)
        {
            // The pattern combo is enabled only with the predefined pattern radio. rbSpreadEvenly
            // has no handler, so selecting it affects the combos only through the handler of the
            // radio it unchecks.
            if (rbSpreadPattern.Checked)
            {
                cmbPattern.Enabled = true;
            }
            else
                cmbPattern.Enabled = false;
        }

        //event when proportionally is checked
        private void rbSpreadProportionally_CheckedChanged(object sender, EventArgs e)
        {
            // The proportional and prior-year radios both drive the analysis combo, because only
            // these two spread choices use an analysis member.
            if (rbSpreadProportionally.Checked)
            {
                cmbAnalysis.Enabled = true;
            }
            else
                cmbAnalysis.Enabled = false;

        }

        //event when proportion with prior year is checked
        private void rbSpreadProportPriorYear_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSpreadProportPriorYear.Checked)
            {
                cmbAnalysis.Enabled = true;
            }
            else
                cmbAnalysis.Enabled = false;
        }

        #endregion eventHandler

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataEntryPanel));
            this.gpSpreadOptions = new System.Windows.Forms.GroupBox();
            this.lbAnalysisMember = new System.Windows.Forms.Label();
            this.cmbAnalysis = new System.Windows.Forms.ComboBox();
            this.cbAllowUserChange = new System.Windows.Forms.CheckBox();
            this.cmbPattern = new System.Windows.Forms.ComboBox();
            this.rbSpreadPattern = new System.Windows.Forms.RadioButton();
            this.rbSpreadEvenly = new System.Windows.Forms.RadioButton();
            this.rbSpreadProportPriorYear = new System.Windows.Forms.RadioButton();
            this.rbSpreadProportionally = new System.Windows.Forms.RadioButton();
            this.cbEnterTimeParents = new System.Windows.Forms.CheckBox();
            this.cbEnterNonTimeParents = new System.Windows.Forms.CheckBox();
            this.cbAutoAllocate = new System.Windows.Forms.CheckBox();
            this.gpSpreadOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpSpreadOptions
            // 
            this.gpSpreadOptions.Controls.Add(this.lbAnalysisMember);
            this.gpSpreadOptions.Controls.Add(this.cmbAnalysis);
            this.gpSpreadOptions.Controls.Add(this.cbAllowUserChange);
            this.gpSpreadOptions.Controls.Add(this.cmbPattern);
            this.gpSpreadOptions.Controls.Add(this.rbSpreadPattern);
            this.gpSpreadOptions.Controls.Add(this.rbSpreadEvenly);
            this.gpSpreadOptions.Controls.Add(this.rbSpreadProportPriorYear);
            this.gpSpreadOptions.Controls.Add(this.rbSpreadProportionally);
            resources.ApplyResources(this.gpSpreadOptions, "gpSpreadOptions");
            this.gpSpreadOptions.Name = "gpSpreadOptions";
            this.gpSpreadOptions.TabStop = false;
            // 
            // lbAnalysisMember
            // 
            resources.ApplyResources(this.lbAnalysisMember, "lbAnalysisMember");
            this.lbAnalysisMember.Name = "lbAnalysisMember";
            // 
            // cmbAnalysis
            // 
            this.cmbAnalysis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAnalysis.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAnalysis, "cmbAnalysis");
            this.cmbAnalysis.Name = "cmbAnalysis";
            // 
            // cbAllowUserChange
            // 
            resources.ApplyResources(this.cbAllowUserChange, "cbAllowUserChange");
            this.cbAllowUserChange.Name = "cbAllowUserChange";
            this.cbAllowUserChange.UseVisualStyleBackColor = true;
            // 
            // cmbPattern
            // 
            this.cmbPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbPattern, "cmbPattern");
            this.cmbPattern.FormattingEnabled = true;
            this.cmbPattern.Name = "cmbPattern";
            // 
            // rbSpreadPattern
            // 
            resources.ApplyResources(this.rbSpreadPattern, "rbSpreadPattern");
            this.rbSpreadPattern.Name = "rbSpreadPattern";
            this.rbSpreadPattern.UseVisualStyleBackColor = true;
            this.rbSpreadPattern.CheckedChanged += new System.EventHandler(this.rbSpreadPattern_CheckedChanged);
            // 
            // rbSpreadEvenly
            // 
            resources.ApplyResources(this.rbSpreadEvenly, "rbSpreadEvenly");
            this.rbSpreadEvenly.Name = "rbSpreadEvenly";
            this.rbSpreadEvenly.UseVisualStyleBackColor = true;
            // 
            // rbSpreadProportPriorYear
            // 
            resources.ApplyResources(this.rbSpreadProportPriorYear, "rbSpreadProportPriorYear");
            this.rbSpreadProportPriorYear.Name = "rbSpreadProportPriorYear";
            this.rbSpreadProportPriorYear.UseVisualStyleBackColor = true;
            this.rbSpreadProportPriorYear.CheckedChanged += new System.EventHandler(this.rbSpreadProportPriorYear_CheckedChanged);
            // 
            // rbSpreadProportionally
            // 
            resources.ApplyResources(this.rbSpreadProportionally, "rbSpreadProportionally");
            this.rbSpreadProportionally.Checked = true;
            this.rbSpreadProportionally.Name = "rbSpreadProportionally";
            this.rbSpreadProportionally.TabStop = true;
            this.rbSpreadProportionally.UseVisualStyleBackColor = true;
            this.rbSpreadProportionally.CheckedChanged += new System.EventHandler(this.rbSpreadProportionally_CheckedChanged);
            // 
            // cbEnterTimeParents
            // 
            resources.ApplyResources(this.cbEnterTimeParents, "cbEnterTimeParents");
            this.cbEnterTimeParents.Name = "cbEnterTimeParents";
            this.cbEnterTimeParents.UseVisualStyleBackColor = true;
            this.cbEnterTimeParents.CheckedChanged += new System.EventHandler(this.cbEnterTimeParents_CheckedChanged);
            // 
            // cbEnterNonTimeParents
            // 
            resources.ApplyResources(this.cbEnterNonTimeParents, "cbEnterNonTimeParents");
            this.cbEnterNonTimeParents.Name = "cbEnterNonTimeParents";
            this.cbEnterNonTimeParents.UseVisualStyleBackColor = true;
            this.cbEnterNonTimeParents.CheckedChanged += new System.EventHandler(this.cbEnterNonTimeParents_CheckedChanged);
            // 
            // cbAutoAllocate
            // 
            resources.ApplyResources(this.cbAutoAllocate, "cbAutoAllocate");
            this.cbAutoAllocate.Name = "cbAutoAllocate";
            this.cbAutoAllocate.UseVisualStyleBackColor = true;
            this.cbAutoAllocate.CheckedChanged += new System.EventHandler(this.cbAutoAllocate_CheckedChanged);
            // 
            // DataEntryPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpSpreadOptions);
            this.Controls.Add(this.cbEnterTimeParents);
            this.Controls.Add(this.cbAutoAllocate);
            this.Controls.Add(this.cbEnterNonTimeParents);
            this.Name = "DataEntryPanel";
            this.gpSpreadOptions.ResumeLayout(false);
            this.gpSpreadOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion InitializeComponent
    }

    /// <summary>
    /// A combo entry that pairs a member with the display mode used for its text. ComboBox shows
    /// ToString, and the panel reads the chosen code through getMemberCode.
    /// </summary>
    public class MemberComboItem
    {
        public bool sameAsSelected;

        Member _member;
        MetaDataEntity.DisplayMode _dm;

        public MemberComboItem(Member member, MetaDataEntity.DisplayMode dm)
        {
            _member = member;
            _dm = dm;
            sameAsSelected = false;
        }

        public string getMemberCode()
        {
            if (sameAsSelected)
                return Model.Constants.SAMEASSELECTED;
            // For a normal entry the member must be non-null; only the marker entry may be built
            // without one.
            return _member.Code;
        }

        public override string ToString()
        {
            if (sameAsSelected)
            {
                // The translated label is looked up again on every ToString call, for example each
                // time the combo repaints its text.
                ResourceManager resManager = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
                return resManager.GetString("SameAsTarget");
            }
            else
                return _member.getDisplayString(_dm, false);
        }
    }
}
