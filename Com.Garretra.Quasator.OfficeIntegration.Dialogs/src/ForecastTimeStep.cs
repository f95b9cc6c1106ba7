using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// ForecastTimeStep is the step in the Forecast Wizard where the user selects the historical, start and
    /// final time members for the forecast.
    /// </summary>
    internal class ForecastTimeStep : QUASATORWizards.BaseStep
    {

        #region Private members

        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.ComboBox cbStartMember;
        private System.Windows.Forms.Label lblHistoricalStartMember;
        private System.Windows.Forms.ComboBox cbHistoricalStartMember;
        private System.Windows.Forms.Label lblFinalMember;
        private System.Windows.Forms.CheckBox cbModelReuse;
        private System.Windows.Forms.ComboBox cbFinalMember;
        private System.Windows.Forms.GroupBox gbTime;
        private System.Windows.Forms.GroupBox gbModel;

        private ResourceManager _rmT;

        // This is set to true when the ShowStep event has completed, so that we don't cause some any of the
        // UI events to fire before ShowStep.
        private bool _initShowComplete = false;

        // Reference to CubeView Table object
        private View.Table _table;

        // Reference to dialog page variable
        private List<MemberTracker> _lMemsHistoricalDS = new List<MemberTracker>();
        private List<MemberTracker> _lMemsStartDS = new List<MemberTracker>();
        private List<MemberTracker> _lMemsFinalDS = new List<MemberTracker>();

        // Reference to the HierarchyTreeMember for the Time hierarchy in CubeView
        private HierarchyTreeMember _htm;

        // Reference to the member selected/deselected in the CubeView Table object.
        private Model.QueryHierarchy _qh;

        // Reference to the cube associated with the forecast operation.
        private Model.Cube _cube;

        // Reference to the query associated with the forecast operation.
        private Model.Query _query;

        // All leaf members will be placed in this dictionary.  The member index (location in the 
        // hierarchy) will be the key, and the member id will be the value associated with the key.
        // The purpose of this dictionary is to be able to look up member members quickly when 
        // the user selects a member in the cbHistoricalStartMember combobox.
        private Dictionary<int, int> _dictAllLeafMem = new Dictionary<int, int>();

        // This dictionary stores members that are allowable to the user.  The key is the member's
        // index in the hierarchy.  Therefore, the members are guaranteed to be unique.  The 
        // array value stores the member's id.
        private Dictionary<int, int> _dictSameLevelMem = new Dictionary<int, int>();


        #endregion

        #region Constructor

        public ForecastTimeStep(View.Table table, Dictionary<String, HierarchyTreeMember> defaultHierDict)
        {
            InitializeComponent();
            _rmT = QUASATORWizards.DemoWizard.ResMgr;

            helpDisplayTopic = Constants.HelpTopic_WizForecastTime;

            _table = table; 

            ShowStep += new EventHandler(this.ForecastTimeStep_ShowStep);
            ValidateStep += new CancelEventHandler(this.ForecastTimeStep_ValidateStep);

           // The cube is taken once at construction and reused for every navigable-member lookup
           // on this step.
           _cube = _table.getCube();
        }

        #endregion

        #region UI Events

        private void cbFinalMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            Wizard.NextEnabled = enableNext();
        }

        /// <summary>
        /// After the Final list is rebuilt, its selection is cleared so a Final member from the
        /// previous Start cannot remain selected.
        /// </summary>
        private void cbStartMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the Final member combobox
            updateFinalMemberData();

            // Set the selection of the Final member combobox
            cbFinalMember.SelectedIndex = -1;

            // Update the Next Button state
            Wizard.NextEnabled = enableNext();
        }

        /// <summary>
        /// Changing the historical member invalidates the Start choice. Start is rebuilt and
        /// deselected, which also empties the Final list through its handler.
        /// </summary>
        private void cbHistoricalStartMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the Start member combobox
            updateStartMemberData();

            // Set the selection of the Start member combobox
            cbStartMember.SelectedIndex = -1;

            Wizard.NextEnabled = enableNext();
        }

        /// <summary>
        /// This method populates the Starting combo box by finding all leaf members that occur below the previously
        /// selected historical leaf member in the Hierarchy.
        /// </summary>
        private void updateStartMemberData()
        {
            MemberTracker selectedLeaf = (MemberTracker)cbHistoricalStartMember.SelectedItem;
            Member memToProcess = _htm.hierarchy.getMember(selectedLeaf.MemCode);
              
            // Get all of the leaf members at or below the starting historical member
            _lMemsStartDS.Clear();

            // Get the detail members associated with the Query
            Member[] detail = _qh.getNavigableLeafMembersFlat(_cube, _query);
            int[] hleaves  = _htm.hierarchy.leafMembers;
            // Convert the integer ids to Member instances
            List<Member> listh = new List<Model.Member>(hleaves.Length);
            foreach( int id in hleaves )
            {
                Member mem = _htm.hierarchy.getMember(id);
                if( mem != null )
                    listh.Add(mem); 
            }
            Member[] hier = listh.ToArray();

            // If either source is empty, the Start list stays cleared but the combobox is not
            // rebound. It keeps showing the previous binding until the next successful update.
            if (detail == null || detail.Length < 1 || hier == null || hier.Length < 1)
            {
                Global.DebugMessage("ForecastTimeStep: No navigable members are available for the Start member", Global.DebugMessageLevel.Error);
                return;
            }

            // Now merge the detail and hiearchy members accessible by the query by keeping only those
            // member ids that exist in both arrays.
            // Create a list of the common members
            List<Member> mCommon = new List<Member>();

            // Iterate over all the detail members
            foreach (Member mDetail in detail)
            {
                // Find the member in the hierarchy and add that member to the result.
                foreach( Member mHier in hier )
                {
                    // The inner loop keeps the order of the detail array and adds each matching
                    // member once, stopping at the first hit. The cost is detail length times
                    // hierarchy leaf count.
                    if (mDetail.Id == mHier.Id)
                    {
                        mCommon.Add(mDetail);
                        break;
                    }
                }
            }
            
            if (mCommon == null || mCommon.Count < 1)
            {
                Global.DebugMessage("ForecastTimeStep: No navigable members exist at the same level as the historical member for the Start member", Global.DebugMessageLevel.Error);
                return;
            }
            Member[] members = mCommon.ToArray();

            // Now figure out which members appear later than selectedLeaf in the index of the current list of writable
            // members.
            int indexTrackerHistorical = 0;
            // The value stored in _dictAllLeafMem is the member's position in
            // hierarchy.leafMembers, not its id. Positions are compared below to decide what comes
            // later in time.
            if (!_dictAllLeafMem.TryGetValue(memToProcess.Id, out indexTrackerHistorical))
            {
                Global.DebugMessage("ForecastTimeStep: Could not find the choosen historical member in the hierarchy.", Global.DebugMessageLevel.Error);
                return;
            }

            // Now cycle through the current writeable members, and determine which of those members
            // come after the selected historical member.  Therefore, the users can select the Historical member
            // to mark the end of history, and the start member which marks the beginning of the forecasted data.
            _dictSameLevelMem.Clear();
            int indexTrackerWriteable = 0;
            Member[] writTimeMems = null;
            bool bWritTimeMemsEmptyNonZeroDue2Err = false;
            // A true result with a null array is treated as an error that closes the wizard. A
            // true result with an array restricts Start candidates to those ids. A false result
            // means no writeable-member filtering is applied at all.
            bWritTimeMemsEmptyNonZeroDue2Err = _table.getWriteableMembersFromFloatingTime(_query, _qh, out writTimeMems);
            Dictionary<int, bool> dWritTimeMemIds = new Dictionary<int, bool>();
            
            // Wizard.Close is only reached after ShowStep has finished. During the first binding
            // in ShowStep the error is silently ignored, and an empty Start list is produced
            // instead.
            if( bWritTimeMemsEmptyNonZeroDue2Err && writTimeMems == null )
            {
                // If this runs before ShowStep has completed, the wizard window is not ready yet,
                // so we need to resolve this safely with a check on _initShowComplete.
                if (_initShowComplete)
                {
                    AppMessageBox.Show(_rmT.GetString("FMSForecastTimeNonWriteableError"), null);
                    Wizard.Close();
                }
            }
            if (bWritTimeMemsEmptyNonZeroDue2Err && writTimeMems != null)
            {
                foreach (Member memWTM in writTimeMems)
                {
                    // Dictionary.Add throws on a duplicate id, so writTimeMems is expected to hold
                    // each member only once.
                    dWritTimeMemIds.Add(memWTM.Id, true);
                }
            }
            
            
            // We know the detail members are a subset of the history members.  So
            // we only need to look for detail members that presently exist at a location
            // later in the list than the choosen start member.
            for (int i = 0; i < members.Length; i++)
            {
                // The comparison is strict, so the chosen historical member itself is never
                // offered as a Start member. For example, with historical position 5, only
                // positions 6 and up qualify.
                if (_dictAllLeafMem.TryGetValue(members[i].Id, out indexTrackerWriteable) 
                    && indexTrackerWriteable > indexTrackerHistorical)
                {
                    Member mWriteable = _htm.hierarchy.getMember(members[i].Id);
                    // Check the writeability of this member
                    if (_query.getMemberWriteability(_htm.hierarchy, mWriteable, true) != Model.Constants.MemberWriteability.Writeable)
                        continue;      // Remove from the startable list
                    
                    // Both branches record the position in _dictSameLevelMem.
                    // updateFinalMemberData uses that position to order Final candidates after the
                    // chosen Start.
                    if (bWritTimeMemsEmptyNonZeroDue2Err)
                    {
                        if (dWritTimeMemIds.ContainsKey(members[i].Id) != false)
                        {
                            // It is in the list, so add it to the startable list
                            _dictSameLevelMem.Add(members[i].Id, indexTrackerWriteable);
                            _lMemsStartDS.Add(new MemberTracker(mWriteable, _htm.MemberMode));
                        }
                    }
                    else
                    {
                        _dictSameLevelMem.Add(members[i].Id, indexTrackerWriteable);
                        _lMemsStartDS.Add(new MemberTracker(mWriteable, _htm.MemberMode));
                    }
                }
            }

            if (_dictSameLevelMem == null || _dictSameLevelMem.Count < 1)
            {
                // If this runs before ShowStep has completed, the wizard window is not ready yet,
                // so we need to resolve this safely with a check on _initShowComplete.
                if (_initShowComplete)
                {
                    AppMessageBox.Show(_rmT.GetString("FMSForecastTimeForecastEmptyError"), null);
                }
            }
            
            // Clearing the DataSource before reassigning the same list instance forces the
            // combobox to rebind to the changed contents. Each assignment can raise
            // SelectedIndexChanged, which in turn rebuilds the Final list.
            cbStartMember.SelectedIndex = -1;
            cbStartMember.DataSource = null;
            cbStartMember.DataSource = _lMemsStartDS;
        }
    
        /// <summary>
        /// Updates the list of valid members that can go in the Final combo box.
        /// </summary>
        private void updateFinalMemberData()
        {
            if( _lMemsStartDS == null || _lMemsStartDS.Count < 1)
            {
                Global.DebugMessage("ForecastTimeStep: Cannot create Final Time list. No navigable members are available for the Start member", Global.DebugMessageLevel.Error);
                _lMemsFinalDS.Clear();
                cbFinalMember.DataSource = null;
                return;
            }

            // With no Start selection the Final list is emptied, so enableNext sees empty Final
            // text and keeps Next disabled.
            if (cbStartMember.SelectedIndex < 0)
            {
                _lMemsFinalDS.Clear();
                cbFinalMember.DataSource = null;
                return;
            }

            string sCode = ((MemberTracker)cbStartMember.SelectedItem).MemCode;
            Member m = _htm.hierarchy.getMember(sCode);

            _lMemsFinalDS.Clear();

            int indexTrackerWriteable = 0;
            // The Start member must have been recorded by updateStartMemberData. Otherwise the
            // Final list is left cleared and the combobox is not rebound.
            if (!_dictSameLevelMem.TryGetValue(m.Id, out indexTrackerWriteable))
            {
                Global.DebugMessage("ForecastTimeStep: Could not find the choosen start member in the hierarchy.", Global.DebugMessageLevel.Error);
                return;
            }

            foreach (KeyValuePair<int, int> kvPair in _dictSameLevelMem)
            {
                // Final candidates must lie strictly after the Start position. A Start at the last
                // allowed position therefore yields an empty Final list.
                if (kvPair.Value > indexTrackerWriteable)
                {
                    Member tempM = _htm.hierarchy.getMember(kvPair.Key);
                    _lMemsFinalDS.Add(new MemberTracker(tempM, _htm.MemberMode));
                }
           }

            cbFinalMember.SelectedIndex = -1;
            cbFinalMember.DataSource = null;
            cbFinalMember.DataSource = _lMemsFinalDS;
        }

        #endregion

        #region User Interface

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastTimeStep));
            this.lblStartTime = new System.Windows.Forms.Label();
            this.cbStartMember = new System.Windows.Forms.ComboBox();
            this.lblFinalMember = new System.Windows.Forms.Label();
            this.cbFinalMember = new System.Windows.Forms.ComboBox();
            this.lblHistoricalStartMember = new System.Windows.Forms.Label();
            this.cbHistoricalStartMember = new System.Windows.Forms.ComboBox();
            this.cbModelReuse = new System.Windows.Forms.CheckBox();
            this.gbTime = new System.Windows.Forms.GroupBox();
            this.gbModel = new System.Windows.Forms.GroupBox();
            this.gbTime.SuspendLayout();
            this.gbModel.SuspendLayout();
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
            // lblStartTime
            // 
            resources.ApplyResources(this.lblStartTime, "lblStartTime");
            this.lblStartTime.Name = "lblStartTime";
            // 
            // cbStartMember
            // 
            this.cbStartMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartMember.FormattingEnabled = true;
            resources.ApplyResources(this.cbStartMember, "cbStartMember");
            this.cbStartMember.Name = "cbStartMember";
            // 
            // lblFinalMember
            // 
            resources.ApplyResources(this.lblFinalMember, "lblFinalMember");
            this.lblFinalMember.Name = "lblFinalMember";
            // 
            // cbFinalMember
            // 
            this.cbFinalMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFinalMember.FormattingEnabled = true;
            resources.ApplyResources(this.cbFinalMember, "cbFinalMember");
            this.cbFinalMember.Name = "cbFinalMember";
            // 
            // lblHistoricalStartMember
            // 
            resources.ApplyResources(this.lblHistoricalStartMember, "lblHistoricalStartMember");
            this.lblHistoricalStartMember.Name = "lblHistoricalStartMember";
            // 
            // cbHistoricalStartMember
            // 
            this.cbHistoricalStartMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHistoricalStartMember.FormattingEnabled = true;
            resources.ApplyResources(this.cbHistoricalStartMember, "cbHistoricalStartMember");
            this.cbHistoricalStartMember.Name = "cbHistoricalStartMember";
            // 
            // cbModelReuse
            // 
            resources.ApplyResources(this.cbModelReuse, "cbModelReuse");
            this.cbModelReuse.Name = "cbModelReuse";
            this.cbModelReuse.UseVisualStyleBackColor = true;
            // 
            // gbTime
            // 
            resources.ApplyResources(this.gbTime, "gbTime");
            this.gbTime.Controls.Add(this.lblHistoricalStartMember);
            this.gbTime.Controls.Add(this.lblFinalMember);
            this.gbTime.Controls.Add(this.lblStartTime);
            this.gbTime.Controls.Add(this.cbFinalMember);
            this.gbTime.Controls.Add(this.cbHistoricalStartMember);
            this.gbTime.Controls.Add(this.cbStartMember);
            this.gbTime.Name = "gbTime";
            this.gbTime.TabStop = false;
            // 
            // gbModel
            // 
            resources.ApplyResources(this.gbModel, "gbModel");
            this.gbModel.Controls.Add(this.cbModelReuse);
            this.gbModel.Name = "gbModel";
            this.gbModel.TabStop = false;
            // 
            // ForecastTimeStep
            // 
            this.Controls.Add(this.gbModel);
            this.Controls.Add(this.gbTime);
            this.Name = "ForecastTimeStep";
            resources.ApplyResources(this, "$this");
            this.gbTime.ResumeLayout(false);
            this.gbTime.PerformLayout();
            this.gbModel.ResumeLayout(false);
            this.gbModel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Initializes the lists for the UI 
        /// </summary>
        private void initMembers()
        {
            // The three lists are cleared in place rather than replaced, because the comboboxes
            // stay bound to these same instances.
            _lMemsHistoricalDS.Clear();
            _lMemsStartDS.Clear();
            _lMemsFinalDS.Clear();

            foreach (KeyValuePair<int, int> kvPair in _dictAllLeafMem)
            {
                // The historical list follows the enumeration order of _dictAllLeafMem, which is
                // filled in leafMembers order.
                _lMemsHistoricalDS.Add(new MemberTracker(_htm.hierarchy.getMember(kvPair.Key), _htm.MemberMode));
            }

            // Set the data sources for the controls
            cbHistoricalStartMember.DataSource = _lMemsHistoricalDS;
            cbStartMember.DataSource = _lMemsStartDS;
            cbFinalMember.DataSource = _lMemsFinalDS;
        }

        /// <summary>
        /// Returns the ids of all members that are not leaves. It returns null when the hierarchy
        /// reports no leaf members.
        /// </summary>
        private List<Int32> createFilterAllExceptLeaves( Hierarchy h )
        {
            int[] leafMemIds = h.leafMembers;
            Member[] allMem = h.getMembers(true, false); 
            
            // Create the filter
            Dictionary<Int32, bool> dictLMem = new Dictionary<int, bool>();
            if (leafMemIds == null || leafMemIds.Length < 1)
            {
                return null;
            }
            else
            {
                foreach (Int32 id in leafMemIds)
                {
                    // Dictionary.Add throws if leafMembers repeats an id.
                    dictLMem.Add(id, true);
                }
            }

            if (dictLMem == null || dictLMem.Count < 1)
            {
                return null;
            }

            List<Int32> lFilteredMemIds = new List<Int32>();
            
            
            foreach (Member member in allMem)
            {
              if( !dictLMem.ContainsKey(member.Id) )
                  lFilteredMemIds.Add(h.getMember(member.Id).Id);
            }
            return lFilteredMemIds; 
        }
        #endregion

        #region Wizard Page Events

        /// <summary>
        /// This method is called when the user first clicks the Next button in the Forecast Report page.  
        /// </summary>
        /// <returns> None </returns>
        private void ForecastTimeStep_ShowStep(object sender, EventArgs e)
        {
            try
            {
                // The flag stays false while the lists are first bound, so the message boxes in
                // updateStartMemberData are suppressed until the window is ready.
                _initShowComplete = false;

                // Configure the Wizard UI items.
                Wizard.Title = ForecastWizard.ResMgr.GetString("ForecastTimeStepTitle");
                Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastTimeStepTitle2");
                PreviousStep = Constants.ForecastReportStep;
                _query = ((ForecastWizard)Wizard).Query;
                Wizard.BackEnabled = true;

                // Parse the dimension display mode of the table
                Model.Hierarchy.DimensionDisplayMode d = (Model.Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Model.Hierarchy.DimensionDisplayMode),
                    _table.dimDisplayMode);

                // Find the time dimension info from CubeView
                foreach (String type in ((ForecastWizard)Wizard).defaultHierDict.Keys)
                {
                    HierarchyTreeMember t = ((ForecastWizard)Wizard).defaultHierDict[type];
                    // Time dimension role
                    if (t.hierarchy.dimensionTypeRole == 11)
                    {
                        _htm = t; // Current default time hierarchy
                        _htm.role = Constants.ForecastType.ForecastTimeStep;         // Set role of time dimension
                        break;
                    }
                }

                // Get the query hierarchy for time and put it into the table
                _qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);

                // Build the historical start member list
                // Filter out the non leaf members from this step
                _dictAllLeafMem.Clear();
                int[] leafMemIds = _htm.hierarchy.leafMembers;

                if (leafMemIds == null || leafMemIds.Length < 1)
                {
                    Global.DebugMessage("ForecastTimeStep: No navigable members are available for the Start member", Global.DebugMessageLevel.Error);
                    return;
                }
                else
                {
                    // Each leaf id maps to its zero-based position in leafMembers. For example,
                    // ids [40, 12, 33] become 40→0, 12→1, 33→2.
                    int tempCnt = 0;
                    foreach (int t in leafMemIds)
                    {
                        _dictAllLeafMem.Add(t, tempCnt);
                        tempCnt++;
                    }
                }

                // Configure the Wizard UI items.
                cbModelReuse.CheckedChanged += new EventHandler(this.cbModelReuse_CheckedChanged);
                cbModelReuse.Checked = ((ForecastWizard)Wizard).UseExistingForecastModel;

                cbHistoricalStartMember.SelectedIndexChanged += new EventHandler(this.cbHistoricalStartMember_SelectedIndexChanged);
                cbStartMember.SelectedIndexChanged += new EventHandler(this.cbStartMember_SelectedIndexChanged);
                cbFinalMember.SelectedIndexChanged += new EventHandler(this.cbFinalMember_SelectedIndexChanged);

                // Set the data sources for the Historical, Start and Final member comboboxes
                initMembers();

                // Restore values that may have been saved from a previous forecast operation.
                initUIFromSavedValues();

                // Create the ForecastAnalysis page and add it to the Wizard.
                createNextStep();
            }
            catch
            {
                
            }
            finally
            {
                // Record that the step initialization has occurred, and allow the model to release it if possible.
                _initShowComplete = true;
                ((ForecastWizard)Wizard).stepInitializationComplete(Constants.ForecastTimeStep);
            }
        }

        private void cbModelReuse_CheckedChanged(object sender, EventArgs e)
        {
            if( Wizard != null )
                Wizard.NextEnabled = enableNext();
        }

        /// <summary>
        /// Calculates the number of intervals between the start and final members.
        /// </summary>
        /// <returns></returns>
        private int calculateTimeIntervals()
        {
            int startIndex = 0;
            int finalIndex = 0;
            
            // Get the selected members and find the indices of these in the entire list of 
            // members at the same level
            string sStart = ((MemberTracker)cbStartMember.SelectedItem).MemCode;
            string sEnd = ((MemberTracker)cbFinalMember.SelectedItem).MemCode;
            Member mStart = _htm.hierarchy.getMember(sStart);
            Member mEnd = _htm.hierarchy.getMember(sEnd);
            
            // Retrieve the list of time members that exist at the same level as the 
            // start member.
            Member[] members = _htm.hierarchy.getMembersOfSameLevel(mStart);
            // A member not found in the same-level list leaves its index at 0, which the count
            // then uses as is.
            for (int i = 0; i < members.Length; i++)
            {
                if (members[i].Id == mStart.Id)
                {
                    startIndex = i;
                }
                if (members[i].Id == mEnd.Id)
                {
                    finalIndex = i;
                }
            }

            // Both ends are counted. For example, Start at index 3 and Final at index 7 among
            // same-level members give 7 - 3 + 1 = 5 periods.
            return finalIndex - startIndex + 1;
        }
        #endregion

        #region Initialize UI Values

        /// <summary>
        /// This method initializes the UI controls for this page in the wizard from saved results.
        /// </summary>
        private void initUIFromSavedValues()
        {
            // Continue only if there are saved results.
            if (_htm.results == null)
                return;

            // Cast the object to BookForecastTime:BookForecast object instance.
            string sHistoricalStartMemberCode = ((BookForecastTime)_htm.results).HistoricalStartMember;
            string sStartMemberCode = ((BookForecastTime)_htm.results).StartMember;
            string sFinalMemberCode = ((BookForecastTime)_htm.results).FinalMember;
            // Intervals is read here but not applied to any control. The count is recomputed from
            // the selections in validateResults.
            decimal intervals = ((BookForecastTime)_htm.results).Intervals;

            // The order matters. Selecting the historical member rebuilds the Start list, and
            // selecting Start rebuilds the Final list. A later selection only finds its code once
            // the earlier one has filled its list.
            MemberTracker.selectUIItem(cbHistoricalStartMember, sHistoricalStartMemberCode);
            MemberTracker.selectUIItem(cbStartMember, sStartMemberCode);
            MemberTracker.selectUIItem(cbFinalMember, sFinalMemberCode);
        }

        #endregion

        #region Page Cancel Event

        /// <summary>
        /// This method is run when the user clicks the Next button
        /// </summary>
        /// <param name="sender"> Object reference (Not Used)</param>
        /// <param name="e"> Event Information(Not Used)</param>
        private void ForecastTimeStep_ValidateStep(object sender, CancelEventArgs e)
        {

            // To continue, there must be historical members to forecast.
            if (!validateResults())
            {
                // Cancelling only stops the page change. The role updates, the model-reuse flag
                // and createNextStep below still run.
                e.Cancel = true;
            }

            // Update the state of the hierarchies so that only the time hierarchy
            // is marked for this step.
            Dictionary<String, HierarchyTreeMember> hierDict = ((ForecastWizard)Wizard).defaultHierDict;
            String sMeasCode = _htm.hierarchy.dimensionTypeCode;
            foreach (String type in hierDict.Keys)
            {
                hierDict[type].role = Constants.ForecastType.ForecastUnusedStep;
                // Every hierarchy is first marked unused, then only the one whose key equals the
                // time hierarchy's dimensionTypeCode is marked for this step.
                if (type.CompareTo(sMeasCode) == 0)
                {
                    hierDict[type].role = Constants.ForecastType.ForecastTimeStep;
                }
            }

            ((ForecastWizard)Wizard).UseExistingForecastModel = cbModelReuse.Checked;

            createNextStep();
        }

        #endregion

        #region Page Finish Event

        /// <summary> 
        /// This method is run when the user hits the Finish button in the wizard.
        /// </summary>
        /// <returns> None </returns>
        public bool OnFinish()
        {
            // Continue then only if there are  members to forecast
            if (!validateResults())
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Helper Methods

        private bool validateResults()
        {
            try
            {
                // A missing selection makes one of the casts yield null, and reading MemCode then
                // throws. The catch turns this into false, so _htm.results is replaced only when
                // all three members are chosen.
                _htm.results =
                    new View.BookForecastTime(_htm.hierarchy.dimensionTypeCode, _htm.MemberMode,
                    ((MemberTracker)cbHistoricalStartMember.SelectedItem).MemCode, 
                    ((MemberTracker)cbStartMember.SelectedItem).MemCode, 
                    ((MemberTracker)cbFinalMember.SelectedItem).MemCode, 
                    (Decimal)calculateTimeIntervals());
            }
            catch(Exception ex)
            {
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                return false;
            }
            
            return true;
        }

        private void createNextStep()
        {
            NextStep = Constants.ForecastAnalysisStep;
            // This runs on every ShowStep and every ValidateStep, each time passing a new
            // ForecastAnalysisStep under the same step key.
            Wizard.AddStep(NextStep, new ForecastAnalysisStep(_table));

            // Now determine if we need to enable the Next button.
            Wizard.NextEnabled = enableNext();
        }

        /// <summary>
        /// Determines whether the Next button should be enabled.
        /// </summary>
        /// <returns>Returns true if the Next button can be enabled, otherwise false.  False is returned if 
        /// the combo boxes have no selections</returns>
        private bool enableNext()
        {
            try
            {
                // Determine whether the Historical member combo box has a selection
                if (cbHistoricalStartMember.Text == null || cbHistoricalStartMember.Text.Length < 1)
                {
                    return false;
                }

                // Determine whether the Start member combo box has a selection
                if (cbStartMember.Text == null || cbStartMember.Text.Length < 1)
                {
                    return false;
                }

                // Determine whether the Final member combo box has a selection
                if (cbFinalMember.Text == null || cbFinalMember.Text.Length < 1)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
