/*
 * Runs one forecast wizard step where the user picks, from the analysis hierarchy, a
 * historical-data member and a forecast member, plus upper and lower limit members and a
 * confidence level when confidence values are wanted. When the step is shown, it finds the
 * analysis hierarchy in the wizard's shared dictionary, fills the four combo boxes, restores
 * earlier choices and registers the business-driver step as next. The boxes check one another: an
 * item already chosen in another box is drawn gray, and picking it anyway clears the pick.
 * Validation and finish turn the picks into a BookForecastAnalysis stored on the hierarchy entry,
 * and validation also resets the roles of the wizard's other hierarchies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// ShowStep must run before ValidateStep or OnFinish, because _htm and _table are only assigned
    /// there.
    /// </summary>
    public class ForecastAnalysisStep : BaseStep
    {
        /// <summary>
        /// The wizard's table, copied in ShowStep; it supplies the cube for member lookups and is
        /// handed to the next step.
        /// </summary>
        private Table _table;
        public string outputHistorical;
        public string outputForcast;
        public string outputUpper;
        public string outputLower;

        /// <summary>
        /// The wizard dictionary entry for the analysis hierarchy, found in ShowStep; its results
        /// field holds the saved picks, so they survive leaving and re-entering the step.
        /// </summary>
        private HierarchyTreeMember _htm;
        private IContainer components;
        private ComboBox cbHistoricalDataMember;
        private Label lblHistoricalData;
        private ComboBox cbForecastMember;
        private Label lblForcastMember;
        private ComboBox cbUpperLimit;
        private Label lblUpperLimit;
        private ComboBox cbLowerLimit;
        private Label lblLowerLimit;
        private ImageList ilDrawItem;
        private NumericUpDown nudConfidenceInterval;
        private Label lblConfidenceInterval;
        private CheckBox cbConfidence;

        #region COMBO BOX MANAGEMENT
        /// <summary>
        /// The four member boxes that check one another for duplicate picks; each member-box
        /// handler walks this list.
        /// </summary>
        List<ComboBox> _comboBoxes = new List<ComboBox>();

        List<int> _usedIndices = new List<int>();

        public ForecastAnalysisStep(Table table)
        {
            // Must run first, because the combo box fields are null until the designer code
            // creates them.
            InitializeComponent();
            helpDisplayTopic = Constants.HelpTopic_WizForecastAnalysis;

            //Add all comboboxes to a list so that they can all be
            //examined for member selections
            #region
            _comboBoxes.Add(cbForecastMember);
            _comboBoxes.Add(cbHistoricalDataMember);
            _comboBoxes.Add(cbUpperLimit);
            _comboBoxes.Add(cbLowerLimit);
            #endregion

            #region EVENT HANDLERS
            // ShowStep fills the boxes and ValidateStep turns the picks into results; both are
            // events of the step base class.
            ShowStep += this.ForecastAnalysisStep_ShowStep;
            ValidateStep += this.ForecastAnalysisStep_ValidateStep;

            //Disable any member that has already been selected in a different combobox
            #region DISABLE ITEMS
            //Disable already used selection items
            cbHistoricalDataMember.DrawItem += membersCombo_DrawItem;
            // DrawItem is raised only because the designer sets each box to OwnerDrawFixed; one
            // handler serves all four boxes.
            cbForecastMember.DrawItem += membersCombo_DrawItem;
            cbUpperLimit.DrawItem += membersCombo_DrawItem;
            cbLowerLimit.DrawItem += membersCombo_DrawItem;
            //affect next enable if selection changes to an invalid result...
            cbHistoricalDataMember.SelectedIndexChanged += membersCombo_SelectedIndexChanged;
            // Each selection change checks for a clash and recomputes whether Next is allowed.
            cbForecastMember.SelectedIndexChanged += membersCombo_SelectedIndexChanged;
            cbUpperLimit.SelectedIndexChanged += membersCombo_SelectedIndexChanged;
            cbLowerLimit.SelectedIndexChanged += membersCombo_SelectedIndexChanged;
            //Make sure the selected indices have been refreshed
            cbHistoricalDataMember.DropDown += membersCombo_DropDown;
            cbForecastMember.DropDown += membersCombo_DropDown;
            cbUpperLimit.DropDown += membersCombo_DropDown;
            cbLowerLimit.DropDown += membersCombo_DropDown;
            #endregion DISABLE ITEMS
            #endregion
        }


        private void membersCombo_DropDown(System.Object sender, System.EventArgs e)
        {
            ComboBox selectedCombo = (ComboBox)sender;
            //Clear the list
            _usedIndices.Clear();
            if (_comboBoxes != null)
            {
                foreach (ComboBox combo in _comboBoxes)
                {
                    if (!ReferenceEquals(combo, selectedCombo))
                    {
                        if (combo.SelectedIndex > -1)
                        {
                            _usedIndices.Add(combo.SelectedIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rejects a pick that duplicates another box's text. Resetting the index to -1 raises this
        /// event again, but on that pass isSelectedSomewhere returns false for index -1, so there
        /// is only one extra call, and Next is recomputed on both passes.
        /// </summary>
        private void membersCombo_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            ComboBox selectedCombo = (ComboBox)sender;
            //The item formerly selected here was somewhere else - set to default
            if (isSelectedSomewhere(selectedCombo))
            {
                selectedCombo.SelectedIndex = -1;
            }
            Wizard.NextEnabled = isOkToEnableNext();
        }

        /// <summary>
        /// Compares this box's current text with the current text of every other box. Text is
        /// compared instead of indices because the historical box lists all hierarchy members while
        /// the other three list filtered members, so one member can sit at different indices. A box
        /// with nothing selected (index -1) never counts as a clash.
        /// </summary>
        private bool isSelectedSomewhere(ComboBox selectedComboBox)
        {
            if (selectedComboBox.SelectedIndex < 0)
            {
                return false;
            }
            else
            {
                string _search = selectedComboBox.Text;
                foreach (ComboBox combo in _comboBoxes)
                {
                    if (!ReferenceEquals(combo, selectedComboBox))
                    {
                        if (_search.CompareTo(combo.Text) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same test for any list item instead of the selected one, used while each row is drawn.
        /// The cast needs the box's items to be MemberTracker objects, which initMembers supplies.
        /// A box is never compared with itself, so its own pick is not grayed on its own account.
        /// </summary>
        private bool isSelectedSomewhere(ComboBox selectedComboBox, int selectedIndex)
        {
            MemberTracker _mt = (MemberTracker)selectedComboBox.Items[selectedIndex];
            //This is just a string compare.  Simple enough...
            string _search = _mt.ToString();
            
            foreach (ComboBox combo in _comboBoxes)
            {
                if (!ReferenceEquals(combo, selectedComboBox))
                {
                    if (_search.CompareTo(combo.Text) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //Custom drawitem for combo boxes to disable memebers
        //already selected in other comboBoxes
        //---------------------------------------------------
        private void membersCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to draw, such as an empty edit area, and then
            // nothing is painted.
            if ((e.Index >= 0))
            {                
                e.DrawBackground();
                SolidBrush _brush;
                                
                // A clashing row is only painted gray and can still be chosen; the
                // SelectedIndexChanged handler then undoes the pick.
                if (isSelectedSomewhere((ComboBox)sender, e.Index))
                {
                     _brush = new SolidBrush(SystemColors.GrayText);
                }
                else
                {
                    _brush = new SolidBrush(e.ForeColor);
                }

                string _s = ((ComboBox)sender).Items[e.Index].ToString();
                e.Graphics.DrawString(_s, this.Font, _brush, e.Bounds.X, e.Bounds.Y);

                e.DrawFocusRectangle();
                // A brush is created for each row, so it is disposed after each draw.
                _brush.Dispose();
            }
        }
        #endregion
        #region VALIDATION
        /// <summary>
        /// Cancels the move when results cannot be built, then reassigns roles: each entry not
        /// holding the time role becomes unused, and the entry whose key equals the analysis
        /// dimension type code becomes the analysis entry. Example: entries for time, analysis and
        /// account end as time, analysis and unused. The role update and next-step registration run
        /// whether or not the move was cancelled.
        /// </summary>
        private void ForecastAnalysisStep_ValidateStep(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!validateResults())
            {
                e.Cancel = true;
            }

            //determine the roles and make sure
            //all other steps are correspondingly changed.
            Dictionary<string, HierarchyTreeMember> _htms = ((ForecastWizard)Wizard).defaultHierDict;
            string _dimTypeCode = _htm.hierarchy.dimensionTypeCode;
            foreach (string key in _htms.Keys)
            {
                if (_htms[key].role != Constants.ForecastType.ForecastTimeStep)
                {
                    _htms[key].role = Constants.ForecastType.ForecastUnusedStep;
                }
                // Runs after the unused reset in the same pass, so the analysis entry ends with
                // the analysis role even though it was just marked unused.
                if (key.CompareTo(_dimTypeCode) == 0)
                {
                    _htms[key].role = Constants.ForecastType.ForecastAnalysisStep;
                }
            }

            createNextStep();
        }

        /// <summary>
        /// Builds and stores results as validation does, but leaves roles and the next step
        /// untouched; returns false when building fails.
        /// </summary>
        public bool OnFinish()
        {
            if (!validateResults())
            {
                return false;
            }
            return true;
        }

        //Make sure that things are peachy.
        private bool validateResults()
        {
            // Writes the confidence flag to the wizard, then replaces _htm.results with a new
            // BookForecastAnalysis built from the current picks. An empty required box gives a
            // null SelectedItem; the exception is traced and false is returned, while the flag
            // stays written.
            try
            {
                ((ForecastWizard)Wizard).IncludeConfidenceValues = cbConfidence.Checked;
                // Without confidence values, both limit members are set to
                // Constants.Character_Null and the level is fixed at 0.95, whatever the boxes
                // show.
                if (!cbConfidence.Checked)
                {
                    _htm.results = new BookForecastAnalysis(_htm.hierarchy.dimensionTypeCode,
                        _htm.MemberMode,
                        ((MemberTracker)cbHistoricalDataMember.SelectedItem).MemCode,
                        ((MemberTracker)cbForecastMember.SelectedItem).MemCode,
                        Constants.Character_Null,
                        Constants.Character_Null,
                        0.95m);
                }
                else
                {
                    _htm.results = new BookForecastAnalysis(_htm.hierarchy.dimensionTypeCode,
                        _htm.MemberMode,
                        ((MemberTracker)cbHistoricalDataMember.SelectedItem).MemCode,
                        ((MemberTracker)cbForecastMember.SelectedItem).MemCode,
                        ((MemberTracker)cbUpperLimit.SelectedItem).MemCode,
                        ((MemberTracker)cbLowerLimit.SelectedItem).MemCode,
                        nudConfidenceInterval.Value);
                }
            }
            catch (Exception _ex)
            {
                Global.TraceException(_ex, "", Global.DebugMessageLevel.Error);
                return false;
            }
            return true;
        }
        #endregion
        #region UTILITY FUNCTIONS
        /// <summary>
        /// Fills the four boxes. The historical box gets every member the hierarchy returns. The
        /// forecast, upper and lower boxes get the same writable candidates, each in its own list
        /// of MemberTracker objects, so the three bindings keep separate selections. Needs _htm and
        /// _table, which ShowStep sets first.
        /// </summary>
        private void initMembers()
        {
            QueryHierarchy _qh = null;
            Query _q = ((ForecastWizard)Wizard).Query;
            if (_q != null)
            {
                try
                {
                    // A failed lookup is treated like having no query hierarchy, so the code falls
                    // through to the index branch or leaves the three lists empty.
                    _qh = _q.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
                }
                catch { _qh = null; }
            }
            Member[] _members = _htm.hierarchy.getMembers(true, false);

            Member[] _qhMembers = null;
            if (_qh != null)
            {
                _qhMembers = _qh.getNavigableMembersFlat(_table.getCube(), _q);
            }

            List<MemberTracker> _mtlMembers = new List<MemberTracker>();
            List<MemberTracker> _mtlHistory = new List<MemberTracker>();
            List<MemberTracker> _mtlUpper = new List<MemberTracker>();
            List<MemberTracker> _mtlLower = new List<MemberTracker>();

            //Check to see if there are any analysis rules in this table.
            TargetProviderInterface _tpi = _table.book.serverProvider.getTPI();
            bool _useIndices = false;
            int[] _inds = null;
            if (_tpi != null)
            {
                //These are specific accepted writable members for a certain cube.  If this array is null,
                //all members under the analysis hierarchy are added.
                _inds = _tpi.getWriteableAnalysisMembers(_table.getCube());
            }

            // An empty array is treated like null, so no writable-member rule applies.
            if (_inds != null && _inds.Length != 0)
            {
                _useIndices = true;
            }

            //First the simple ones.  
            foreach (Member _mem in _members)
            {
                _mtlMembers.Add(new MemberTracker(_mem, _htm.MemberMode));
            }
            //If there are analysis rules at play and no navigable members,
            //the writable members are taken from the hierarchy.
            if (_useIndices && (_qhMembers == null || _qhMembers.Length < 1))
            {
                // There is a rule but no navigable members, so the candidates are built straight
                // from the writable indices through the hierarchy.
                Hierarchy _hier = _htm.hierarchy;
                foreach (int _ind in _inds)
                {
                    Member _mem = _hier.getMember(_ind);
                    _mtlHistory.Add(new MemberTracker(_mem, _htm.MemberMode));
                    _mtlUpper.Add(new MemberTracker(_mem, _htm.MemberMode));
                    _mtlLower.Add(new MemberTracker(_mem, _htm.MemberMode));
                }
            }
            else if (_qhMembers != null)
            {
                //Some of the members are already checked out:
                foreach (Member _mem in _qhMembers)
                {
                    // With a rule, only navigable members whose Id is in the writable list are
                    // kept. Example: writable {4, 7} and navigable Ids {3, 4, 5} leave only member
                    // 4.
                    if (_useIndices)
                    {
                        if (containsValue(_inds, _mem.Id))
                        {
                            _mtlHistory.Add(new MemberTracker(_mem, _htm.MemberMode));
                            _mtlUpper.Add(new MemberTracker(_mem, _htm.MemberMode));
                            _mtlLower.Add(new MemberTracker(_mem, _htm.MemberMode));
                        }
                    }
                    else
                    {
                        _mtlHistory.Add(new MemberTracker(_mem, _htm.MemberMode));
                        _mtlUpper.Add(new MemberTracker(_mem, _htm.MemberMode));
                        _mtlLower.Add(new MemberTracker(_mem, _htm.MemberMode));
                    }
                }
            }
            // If neither branch ran (no navigable members and no rule), the forecast and limit
            // boxes get empty lists, and Next stays disabled because the forecast text is empty.
            cbHistoricalDataMember.DataSource = _mtlMembers;
            cbForecastMember.DataSource = _mtlHistory;
            cbUpperLimit.DataSource = _mtlUpper;
            cbLowerLimit.DataSource = _mtlLower;
        }

        /// <summary>
        /// Linear search; a null or empty array matches nothing.
        /// </summary>
        private bool containsValue(int[] arr, int val)
        {
            if (arr == null || arr.Length < 1)
            {
                return false;
            }

            foreach (int x in arr)
            {
                if (val == x)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
        #region STEP EVENT HANDLERS
        /// <summary>
        /// Order matters: the analysis entry and table must be set before initMembers reads them,
        /// the boxes must be filled before initUIFromSavedValues selects in them, and
        /// createNextStep comes last so Next reflects the restored picks.
        /// </summary>
        private void ForecastAnalysisStep_ShowStep(System.Object sender, System.EventArgs e)
        {
            Wizard.Title = ForecastWizard.ResMgr.GetString("ForecastAnalysisStepTitle");
            Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastAnalysisStepTitle2");
            PreviousStep = Constants.ForecastTimeStep;
            Wizard.BackEnabled = true;

            //htms includes all of the hierarchies turned on in the previous step.
            //(need to determine which have actually been turned on..  time could be
            //off sometimes....) time cannot be unchecked anyway, so it doesn't matter.
            Dictionary<string, HierarchyTreeMember> _htms = ((ForecastWizard)Wizard).defaultHierDict;

            _table = ((ForecastWizard)Wizard).table;
            Hierarchy.DimensionDisplayMode _dimDispMode
                = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode);
            
            foreach (string key in _htms.Keys)
            {
                HierarchyTreeMember _htmTmp = _htms[key];
                // The first hierarchy whose dimension type role is 3 is taken as the analysis one.
                // If none matches, _htm keeps its previous value, and initMembers needs it set.
                if (_htmTmp.hierarchy.dimensionTypeRole == 3) //ANALYSIS
                {
                    _htm = _htmTmp;
                    _htm.role = Constants.ForecastType.ForecastAnalysisStep;
                    break;
                }
            }
            initMembers();
            initUIFromSavedValues();
            createNextStep();
        }

        #region FIELD INITIALIZATION
        //set the previously determined values to what they had been before
        private void initUIFromSavedValues()
        {
            //get saved values if there are any...
            if (_htm.results == null)
            {
                return;
            }
            // Historical and forecast picks are restored whatever the confidence flag is, since
            // both are always required.
            string _history = ((BookForecastAnalysis)_htm.results).HistoricalMember;
            string _forecast = ((BookForecastAnalysis)_htm.results).ForecastMember;
            MemberTracker.selectUIItem(cbHistoricalDataMember, _history);
            MemberTracker.selectUIItem(cbForecastMember, _forecast);

            //IncludeConfidenceValues gets updated in the checkchanged event....
            cbConfidence.CheckedChanged -= cbConfidence_CheckedChanged;
            // The handler is detached while Checked is set, so the restore does not write the flag
            // back to the wizard; onCbConfidenceChange(false) then applies the enabled states the
            // handler would have set.
            cbConfidence.Checked = ((ForecastWizard)Wizard).IncludeConfidenceValues;
            onCbConfidenceChange(false);
            cbConfidence.CheckedChanged += cbConfidence_CheckedChanged;

            // Limit members and level are read only when confidence was on; otherwise the reset
            // from onCbConfidenceChange remains.
            if (cbConfidence.Checked)
            {
                string _upper = ((BookForecastAnalysis)_htm.results).UpperConfidenceMember;
                string _lower = ((BookForecastAnalysis)_htm.results).LowerConfidenceMember;
                decimal _confidence = ((BookForecastAnalysis)_htm.results).Confidence;

                MemberTracker.selectUIItem(cbUpperLimit, _upper);
                MemberTracker.selectUIItem(cbLowerLimit, _lower);

                // The level is restored only if it fits the spinner, since an out-of-range Value
                // throws: between 0.05 and 1 and a multiple of the 0.05 increment. Example: a
                // saved 0.90 leaves remainder 0 and is applied; 0.93 leaves 0.03 and the spinner
                // keeps its value.
                if (_confidence <= nudConfidenceInterval.Maximum
                    && _confidence >= nudConfidenceInterval.Minimum
                    && _confidence%nudConfidenceInterval.Increment == 0)
                {
                    nudConfidenceInterval.Value = _confidence;
                }
            }
        }
        #endregion
        //Notify the controller of the next step and initialize controls
        //necessary for the next program flow
        private void createNextStep()
        {
            // Registers a new business-driver step on the same table each time it runs, from
            // ShowStep and from ValidateStep, then recomputes Next.
            NextStep = Constants.ForecastBusinessDriverStep;
            Wizard.AddStep(NextStep, new ForecastBusinessDriverStep(_table));
            Wizard.NextEnabled = isOkToEnableNext();
        }

        /// <summary>
        /// Next needs historical and forecast text. The two limit boxes are required only while the
        /// confidence box is ticked.
        /// </summary>
        private bool isOkToEnableNext()
        {
            //unset
            if (cbForecastMember.Text == null || cbForecastMember.Text.Length < 1)
            {
                return false;
            }

            if (cbHistoricalDataMember.Text == null || cbHistoricalDataMember.Text.Length < 1)
            {
                return false;
            }

            //optional ins
            if (cbConfidence.Checked)
            {
                if (cbLowerLimit.Text == null || cbLowerLimit.Text.Length < 1)
                {
                    return false;
                }

                if ((cbUpperLimit.Text == null) || (cbUpperLimit.Text.Length < 1))
                {
                    return false;
                }
            }
            return true;
        }

        private void cbConfidence_CheckedChanged(object sender, EventArgs e)
        {
            onCbConfidenceChange(true);
        }

        /// <summary>
        /// Unticking clears the limit boxes' text and resets the level to 0.95, and ticking or
        /// unticking sets the enabled state of the limit controls. The argument decides whether the
        /// wizard's IncludeConfidenceValues is updated; the restore path passes false.
        /// </summary>
        private void onCbConfidenceChange(bool setWizardValue)
        {

            bool _result = cbConfidence.Checked;
            if (!_result)
            {
                cbUpperLimit.Text = Constants.Character_Null;
                cbLowerLimit.Text = Constants.Character_Null;
                nudConfidenceInterval.Value = 0.95m;
            }
            lblUpperLimit.Enabled = _result;
            lblLowerLimit.Enabled = _result;
            lblConfidenceInterval.Enabled = _result;
            cbUpperLimit.Enabled = _result;
            cbLowerLimit.Enabled = _result;
            nudConfidenceInterval.Enabled = _result;

            if (setWizardValue)
            {
                ((ForecastWizard)Wizard).IncludeConfidenceValues = _result;
            }
            // Recomputed here because ticking makes the limit boxes required.
            Wizard.NextEnabled = isOkToEnableNext();
        }
        #endregion
        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: each member box is OwnerDrawFixed, which is what raises DrawItem. The
        /// spinner shows two decimals, with minimum 0.05, maximum 1, increment 0.05 and default
        /// 0.95. The CheckedChanged hookup here is the one initUIFromSavedValues detaches and
        /// reattaches.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastAnalysisStep));
            this.cbHistoricalDataMember = new System.Windows.Forms.ComboBox();
            this.lblHistoricalData = new System.Windows.Forms.Label();
            this.cbForecastMember = new System.Windows.Forms.ComboBox();
            this.lblForcastMember = new System.Windows.Forms.Label();
            this.cbUpperLimit = new System.Windows.Forms.ComboBox();
            this.lblUpperLimit = new System.Windows.Forms.Label();
            this.cbLowerLimit = new System.Windows.Forms.ComboBox();
            this.lblLowerLimit = new System.Windows.Forms.Label();
            this.ilDrawItem = new System.Windows.Forms.ImageList(this.components);
            this.nudConfidenceInterval = new System.Windows.Forms.NumericUpDown();
            this.lblConfidenceInterval = new System.Windows.Forms.Label();
            this.cbConfidence = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudConfidenceInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // ilDimensions
            // 
            this.ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
            this.ilDimensions.Images.SetKeyName(0, "");
            this.ilDimensions.Images.SetKeyName(1, "");
            this.ilDimensions.Images.SetKeyName(2, "");
            this.ilDimensions.Images.SetKeyName(3, "");
            this.ilDimensions.Images.SetKeyName(4, "");
            this.ilDimensions.Images.SetKeyName(5, "");
            this.ilDimensions.Images.SetKeyName(6, "");
            this.ilDimensions.Images.SetKeyName(7, "");
            this.ilDimensions.Images.SetKeyName(8, "");
            this.ilDimensions.Images.SetKeyName(9, "");
            this.ilDimensions.Images.SetKeyName(10, "");
            this.ilDimensions.Images.SetKeyName(11, "");
            this.ilDimensions.Images.SetKeyName(12, "");
            this.ilDimensions.Images.SetKeyName(13, "");
            this.ilDimensions.Images.SetKeyName(14, "");
            this.ilDimensions.Images.SetKeyName(15, "");
            this.ilDimensions.Images.SetKeyName(16, "");
            this.ilDimensions.Images.SetKeyName(17, "");
            this.ilDimensions.Images.SetKeyName(18, "");
            this.ilDimensions.Images.SetKeyName(19, "");
            this.ilDimensions.Images.SetKeyName(20, "");
            this.ilDimensions.Images.SetKeyName(21, "");
            this.ilDimensions.Images.SetKeyName(22, "");
            this.ilDimensions.Images.SetKeyName(23, "");
            this.ilDimensions.Images.SetKeyName(24, "");
            this.ilDimensions.Images.SetKeyName(25, "");
            this.ilDimensions.Images.SetKeyName(26, "");
            // 
            // ilMemberDimensions
            // 
            this.ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
            this.ilMemberDimensions.Images.SetKeyName(0, "");
            this.ilMemberDimensions.Images.SetKeyName(1, "");
            this.ilMemberDimensions.Images.SetKeyName(2, "");
            this.ilMemberDimensions.Images.SetKeyName(3, "");
            this.ilMemberDimensions.Images.SetKeyName(4, "");
            this.ilMemberDimensions.Images.SetKeyName(5, "");
            this.ilMemberDimensions.Images.SetKeyName(6, "");
            this.ilMemberDimensions.Images.SetKeyName(7, "");
            this.ilMemberDimensions.Images.SetKeyName(8, "");
            this.ilMemberDimensions.Images.SetKeyName(9, "");
            this.ilMemberDimensions.Images.SetKeyName(10, "");
            this.ilMemberDimensions.Images.SetKeyName(11, "");
            this.ilMemberDimensions.Images.SetKeyName(12, "");
            this.ilMemberDimensions.Images.SetKeyName(13, "AccountAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(14, "SourceAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(15, "AnalysisAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(16, "CurrencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(17, "OrgAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(18, "TimeAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(19, "TraderAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(20, "FrequencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(21, "CustomAttributeDimension.gif");
            // 
            // cbHistoricalDataMember
            // 
            this.cbHistoricalDataMember.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbHistoricalDataMember.FormattingEnabled = true;
            resources.ApplyResources(this.cbHistoricalDataMember, "cbHistoricalDataMember");
            this.cbHistoricalDataMember.Name = "cbHistoricalDataMember";
            // 
            // lblHistoricalData
            // 
            resources.ApplyResources(this.lblHistoricalData, "lblHistoricalData");
            this.lblHistoricalData.Name = "lblHistoricalData";
            // 
            // cbForecastMember
            // 
            this.cbForecastMember.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbForecastMember.FormattingEnabled = true;
            resources.ApplyResources(this.cbForecastMember, "cbForecastMember");
            this.cbForecastMember.Name = "cbForecastMember";
            // 
            // lblForcastMember
            // 
            resources.ApplyResources(this.lblForcastMember, "lblForcastMember");
            this.lblForcastMember.Name = "lblForcastMember";
            // 
            // cbUpperLimit
            // 
            this.cbUpperLimit.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUpperLimit.FormattingEnabled = true;
            resources.ApplyResources(this.cbUpperLimit, "cbUpperLimit");
            this.cbUpperLimit.Name = "cbUpperLimit";
            // 
            // lblUpperLimit
            // 
            resources.ApplyResources(this.lblUpperLimit, "lblUpperLimit");
            this.lblUpperLimit.Name = "lblUpperLimit";
            // 
            // cbLowerLimit
            // 
            this.cbLowerLimit.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbLowerLimit.FormattingEnabled = true;
            resources.ApplyResources(this.cbLowerLimit, "cbLowerLimit");
            this.cbLowerLimit.Name = "cbLowerLimit";
            // 
            // lblLowerLimit
            // 
            resources.ApplyResources(this.lblLowerLimit, "lblLowerLimit");
            this.lblLowerLimit.Name = "lblLowerLimit";
            // 
            // ilDrawItem
            // 
            this.ilDrawItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDrawItem.ImageStream")));
            this.ilDrawItem.TransparentColor = System.Drawing.Color.White;
            this.ilDrawItem.Images.SetKeyName(0, "");
            this.ilDrawItem.Images.SetKeyName(1, "");
            this.ilDrawItem.Images.SetKeyName(2, "");
            this.ilDrawItem.Images.SetKeyName(3, "");
            this.ilDrawItem.Images.SetKeyName(4, "");
            this.ilDrawItem.Images.SetKeyName(5, "");
            this.ilDrawItem.Images.SetKeyName(6, "");
            this.ilDrawItem.Images.SetKeyName(7, "");
            this.ilDrawItem.Images.SetKeyName(8, "");
            this.ilDrawItem.Images.SetKeyName(9, "");
            this.ilDrawItem.Images.SetKeyName(10, "");
            this.ilDrawItem.Images.SetKeyName(11, "");
            this.ilDrawItem.Images.SetKeyName(12, "");
            this.ilDrawItem.Images.SetKeyName(13, "");
            this.ilDrawItem.Images.SetKeyName(14, "");
            this.ilDrawItem.Images.SetKeyName(15, "");
            this.ilDrawItem.Images.SetKeyName(16, "");
            this.ilDrawItem.Images.SetKeyName(17, "");
            // 
            // nudConfidenceInterval
            // 
            this.nudConfidenceInterval.DecimalPlaces = 2;
            this.nudConfidenceInterval.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            resources.ApplyResources(this.nudConfidenceInterval, "nudConfidenceInterval");
            this.nudConfidenceInterval.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudConfidenceInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudConfidenceInterval.Name = "nudConfidenceInterval";
            this.nudConfidenceInterval.Value = new decimal(new int[] {
            95,
            0,
            0,
            131072});
            // 
            // lblConfidenceInterval
            // 
            resources.ApplyResources(this.lblConfidenceInterval, "lblConfidenceInterval");
            this.lblConfidenceInterval.Name = "lblConfidenceInterval";
            // 
            // cbConfidence
            // 
            resources.ApplyResources(this.cbConfidence, "cbConfidence");
            this.cbConfidence.Name = "cbConfidence";
            this.cbConfidence.UseVisualStyleBackColor = true;
            this.cbConfidence.CheckedChanged += new System.EventHandler(this.cbConfidence_CheckedChanged);
            // 
            // ForecastAnalysisStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cbConfidence);
            this.Controls.Add(this.nudConfidenceInterval);
            this.Controls.Add(this.lblConfidenceInterval);
            this.Controls.Add(this.cbLowerLimit);
            this.Controls.Add(this.lblLowerLimit);
            this.Controls.Add(this.cbUpperLimit);
            this.Controls.Add(this.lblUpperLimit);
            this.Controls.Add(this.cbForecastMember);
            this.Controls.Add(this.lblForcastMember);
            this.Controls.Add(this.cbHistoricalDataMember);
            this.Controls.Add(this.lblHistoricalData);
            this.Name = "ForecastAnalysisStep";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudConfidenceInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
