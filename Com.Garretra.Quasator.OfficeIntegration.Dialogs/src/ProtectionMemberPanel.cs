/*
 * Edits one protection or visibility rule through a grid of dimensions beside a member selection
 * panel. Each grid row is tagged with its dimension's TreeMemberObject from the shared dictionary.
 * Entering a row swaps that object's msp into PanelTreeView through changePanel,
 * setSelectedMembers and loadMSP, seeding it from the stored member ids and rule types. Whenever
 * the msp reports a changed output, afterCheckAdditionalTasks copies its selection back into the
 * dictionaries and updateDGVMembers refreshes the row text and the Done button. The owning
 * ProtectionMapDialog drives the panel through updatePanelUsingRule and resetPanels, and receives
 * the result through createOrEditRule; _ruleChanged and _ruleTypeChanged decide whether leaving
 * asks for confirmation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.View.CellMetadataHandler;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public partial class ProtectionMemberPanel : Form
    {
        #region Private Vars
        /// <summary>
        /// Looks up localised strings from the Translate resources in this assembly; labels, radio
        /// texts and message box texts all come through it.
        /// </summary>
        private System.Resources.ResourceManager _rm = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", typeof(ProtectionMemberPanel).Assembly);
        /// <summary>
        /// Hierarchy of the dimension currently shown; populateDGView and setSelectedMembers keep
        /// it in step with _membersSelected.
        /// </summary>
        private Hierarchy _hSelected;
        /// <summary>
        /// Dimension whose msp is hosted in PanelTreeView; many handlers dereference it, so it must
        /// be set once construction ends.
        /// </summary>
        private TreeMemberObject _membersSelected;
        private MetaDataEntity.DisplayMode _mode;
        /// <summary>
        /// Static, so every instance shares the cube, opi and pState set by the most recently
        /// constructed panel.
        /// </summary>
        public static Cube cube;
        public static OverrideProviderInterface opi;
        public static ProductState pState;
        /// <summary>
        /// Member state per dimension, keyed by dimension type code. It is the caller's dictionary,
        /// not a copy, so edits here are visible to whoever passed it in.
        /// </summary>
        private Dictionary<string, TreeMemberObject> _dictTMbyDimTypeCd;
        private static Hierarchy.DimensionDisplayMode _hierDispMode;

        /// <summary>
        /// Owning dialog; its ruleCreationMode, ReadonlyMode and EmptyRule flags steer button
        /// states and exit handling here.
        /// </summary>
        private ProtectionMapDialog _pm;

        public bool isDialogOpen;

        /// <summary>
        /// Set by the first user edit in a member panel; together with _ruleTypeChanged it makes
        /// confirmExitRule ask before leaving.
        /// </summary>
        private bool _ruleChanged = false;
        private bool _ruleTypeChanged = false;
        /// <summary>
        /// Compared with the read and write protect type constants to pick the texts and the help
        /// topic.
        /// </summary>
        private Int32 _protectType;


        #endregion
        #region Public Methods


        public TreeMemberObject membersSelected { get { return _membersSelected; } }
        public MetaDataEntity.DisplayMode mode { get { return this._mode; } set { this._mode = value; } }


        #endregion
        #region Constructor and Initialize Methods

        /// <summary>
        /// Builds the grid from dictHierMems and makes the first dimension current; the constructor
        /// itself loads no member panel into PanelTreeView.
        /// </summary>
        public ProtectionMemberPanel(Cube cube, OverrideProviderInterface opi, ProductState pState,
                                    Dictionary<string, TreeMemberObject> dictHierMems,
                                    Hierarchy.DimensionDisplayMode hierDispMode, ProtectionMapDialog pm, Int32 protectType)
        {
            InitializeComponent();
            setComponentAnchors();

            this.isDialogOpen = true;
            ProtectionMemberPanel.cube = cube;
            ProtectionMemberPanel.opi = opi;
            ProtectionMemberPanel.pState = pState;
            _hierDispMode = hierDispMode;
            _pm = pm;
            _protectType = protectType;

            // For the read type, the block/allow wording and the visibility title replace the
            // designer texts; other types keep them.
            if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                rbProtectBlock.Text = _rm.GetString("RBBlock"); 
                rbUnprotectAllow.Text = _rm.GetString("RBAllow");
                this.Text = _rm.GetString("CreateVisibilityRule");
            }

            _dictTMbyDimTypeCd = dictHierMems;
            populateDGView();
            // Reads mode from the first dimension, which populateDGView has just made current;
            // running this before populateDGView would dereference a null _membersSelected.
            _mode = this._membersSelected.mode;
            // The designer already checks rbProtectBlock, so this assignment normally raises no
            // CheckedChanged and _ruleTypeChanged stays false.
            this.rbProtectBlock.Checked = true;

            initializePanel();
        }

        /// <summary>
        /// Adds one read-only row per dictionary entry, in the dictionary's enumeration order.
        /// Column 0 holds the dimension name in the chosen display mode and column 1 the member
        /// summary. Tag holds the TreeMemberObject, which later handlers cast back.
        /// </summary>
        private void populateDGView()
        {
            if (_dictTMbyDimTypeCd != null && _dictTMbyDimTypeCd.Count > 0)
            {
                foreach (string dimTypeCode in _dictTMbyDimTypeCd.Keys)
                {
                    TreeMemberObject tm = _dictTMbyDimTypeCd[dimTypeCode];
                    Hierarchy h = ProtectionMemberPanel.cube.getHierarchyByDimensionType(dimTypeCode);
                    Int32 rowIndex = dgvDimension.Rows.Add();
                    dgvDimension.Rows[rowIndex].Tag = tm;
                    dgvDimension.Rows[rowIndex].Cells[0].Value = h.getDimensionDisplayString(_hierDispMode);
                    dgvDimension.Rows[rowIndex].Cells[1].Value = tm.getMembersToDisplay();
                    // Each member panel needs the cube before loadMSP can show it.
                    tm.msp.cube = ProtectionMemberPanel.cube;
                }
            }

            // The first row becomes the current dimension, but the grid selection is cleared so no
            // row is highlighted.
            _membersSelected = (TreeMemberObject)dgvDimension.Rows[0].Tag;
            _hSelected = _membersSelected.hierarchy;
            dgvDimension.ClearSelection();

            lblNumDims.Text = string.Format(_rm.GetString("lblNumDimsText"), dgvDimension.Rows.Count);
        }

        /// <summary>
        /// Moves the form to point (0,0) and shows the no-members text and the dimension count.
        /// </summary>
        private void initializePanel()
        {
            System.Drawing.Point pt = new System.Drawing.Point(0, 0);
            this.Location = pt;
            lblNumMembers.Text = string.Format(_rm.GetString("lblNoMemsText"));
            lblNumDims.Text = string.Format(_rm.GetString("lblNumDimsText"), dgvDimension.Rows.Count);
        }

        /// <summary>
        /// Makes the dimension's msp the only child of PanelTreeView, sizes it to this form's
        /// client area and shows it for queryHierarchy, with the vcFilter option turned off and
        /// hidden.
        /// </summary>
        private void loadMSP(QueryHierarchy queryHierarchy, TreeMemberObject tmSelected)
        {
            tmSelected.msp.Location = this.ClientRectangle.Location;
            tmSelected.msp.Size = this.ClientSize;
            tmSelected.msp.queryHierarchy = queryHierarchy;
            tmSelected.msp.Visible = true;

            PanelTreeView.Controls.Clear();
            PanelTreeView.Controls.Add(tmSelected.msp);
            // These handlers are added on each load; both call afterCheckAdditionalTasks, so any
            // output change is copied back into the dictionaries.
            tmSelected.msp.ChangedOutputInvalid += msp_ChangedOutputInvalid;
            tmSelected.msp.ChangedOutputValid += msp_ChangedOutputValid;
            tmSelected.msp.queryHierarchy.vcFilter = false;
            tmSelected.msp.initShow(false, false);
            tmSelected.msp.hideVCFilterAndQHReversed();  

            // Once the rule is marked changed there is no first edit left to watch for, so the
            // one-shot handler is attached only while _ruleChanged is false.
            if (!_ruleChanged)
            {
                tmSelected.msp.userInitiatedChange += msp_UserInitiatedChange;
            }
        }

        #endregion



        #region Private Methods

        /// <summary>
        /// Switches to tm's dimension and rebuilds its member panel from the stored selection. The
        /// old msp stops reporting user changes first, so only the shown panel can set
        /// _ruleChanged. The new current object is the dictionary entry for tm's dimension code,
        /// while tm's own stored members seed the query. honorRBSelection is not read.
        /// </summary>
        public void setSelectedMembers(TreeMemberObject tm, bool honorRBSelection)
        {
            if (tm != null)
            {
                _membersSelected.msp.userInitiatedChange -= msp_UserInitiatedChange;

                _membersSelected = _dictTMbyDimTypeCd[tm.hierarchy.dimensionTypeCode];                
                _hSelected = _membersSelected.hierarchy;
                QueryHierarchy qhNew = new QueryHierarchy(_hSelected.dimensionTypeCode);

                // Stored members become one rule whose parallel arrays pair each member id with
                // its rule type. Example: dictSelectedMems {5, 9} with dictSelectedMemRules {5→1,
                // 9→2} gives memberIds [5, 9] and memberSelectionRuleTypes [1, 2], in dictionary
                // order. Rule types are looked up by id, so both dictionaries must hold the same
                // ids.
                if (tm.dictSelectedMems != null && tm.dictSelectedMems.Count > 0)
                {
                    //mine the mem settings
                    MemberSelectionHierarchyRule ruleNew = new MemberSelectionHierarchyRule();
                    ruleNew.memberIds = new Int32[tm.dictSelectedMems.Count];
                    ruleNew.memberSelectionRuleTypes = new Int32[tm.dictSelectedMemRules.Count];
                    ruleNew.dimensionTypeID = qhNew.getDimTypeId(cube);

                    Int32 i = 0;
                    foreach (KeyValuePair<Int32, Member> kvp in tm.dictSelectedMems)
                    {
                        ruleNew.memberIds[i] = kvp.Value.Id;
                        ruleNew.memberSelectionRuleTypes[i] = tm.dictSelectedMemRules[kvp.Value.Id];
                        i++;
                    }

                    qhNew.setMemberSelectionHierarchyRules(cube, ruleNew);
                }

                // Loading the panel and then reading it back makes the dictionaries and row text
                // match what the panel actually shows.
                loadMSP(qhNew, _membersSelected);
                afterCheckAdditionalTasks();
            }
        }

        /// <summary>
        /// Copies the current msp's selection into the current dimension's two dictionaries, sets
        /// the member count label, then refreshes the grid text and the Done button. The
        /// dictionaries are cleared first, so a null query hierarchy leaves the dimension with no
        /// members.
        /// </summary>
        private void afterCheckAdditionalTasks()
        {
            if (_dictTMbyDimTypeCd.ContainsKey(_membersSelected.hierarchy.dimensionTypeCode))
            {
                QueryHierarchy qhSelected = _membersSelected.msp.getQueryHierarchyFromSelectionState();
                _membersSelected.dictSelectedMems.Clear();
                _membersSelected.dictSelectedMemRules.Clear();

                if (qhSelected != null)
                {
                    MemberSelectionHierarchyRule rule = qhSelected.getMemberSelectionHierarchyRules(cube);

                    if (rule.memberIds.Length == 0)
                    {
                        lblNumMembers.Text = string.Format(_rm.GetString("lblNoMemsText"), rule.memberIds.Length);
                    }
                    else
                    {
                        // memberIds and memberSelectionRuleTypes are parallel, so index walks
                        // both; a repeated id is added once and keeps its first rule type.
                        Int32 index = 0;
                        foreach (Int32 id in rule.memberIds)
                        {
                            if (!(_membersSelected.dictSelectedMems.ContainsKey(id)))
                                _membersSelected.dictSelectedMems.Add(id, _membersSelected.hierarchy.getMember(id));
                            if (!(_membersSelected.dictSelectedMemRules.ContainsKey(id)))
                                _membersSelected.dictSelectedMemRules.Add(id, (Byte)rule.memberSelectionRuleTypes[index]);
                            index++;
                        }

                        // Picks singular or plural text: one id uses lbl1MemText, while three ids
                        // format lblNumMemsText with 3.
                        string sNumMems = "lbl1MemText";
                        if (rule.memberIds.Length > 1)
                        {
                            sNumMems = "lblNumMemsText";
                        }

                        lblNumMembers.Text = string.Format(_rm.GetString(sNumMems), rule.memberIds.Length);
                    }
                }
                updateDGVMembers(false);
            }
        }

        /// <summary>
        /// With empty false, refreshes the current row's member text and recomputes EmptyRule and
        /// Done. With empty true, wipes every dimension's selection and reloads each panel in turn,
        /// leaving the last row's dimension shown.
        /// </summary>
        public void updateDGVMembers(bool empty)
        {
            if (!empty)
            {
                if (_membersSelected != null)
                {
                    for (int i = 0; i < dgvDimension.Rows.Count; i++)
                    {
                        if (_membersSelected.Equals((TreeMemberObject)dgvDimension.Rows[i].Tag))
                        {
                            dgvDimension.Rows[i].Cells[1].Value = _membersSelected.getMembersToDisplay();
                            break;
                        }
                    }
                }

                // Rows are scanned in order. A row without members disables Done and sets
                // EmptyRule. The first row with members, in rule creation mode and outside
                // read-only mode, enables Done and ends the scan. Example: rows [empty, selected]
                // end enabled; rows [selected, empty] with creation mode off end disabled.
                for (int i = 0; i < dgvDimension.Rows.Count; i++)
                {
                    TreeMemberObject tmTemp = (TreeMemberObject)dgvDimension.Rows[i].Tag;
                    if (tmTemp.dictSelectedMems != null && tmTemp.dictSelectedMems.Count > 0)
                    {
                        if (_pm.ruleCreationMode && !_pm.ReadonlyMode)
                        {
                            _pm.EmptyRule = false;
                            this.btnDone.Enabled = true;
                            return;
                        }
                    }
                    else
                    {
                        _pm.EmptyRule = true;
                        this.btnDone.Enabled = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < dgvDimension.Rows.Count; i++)
                {
                    TreeMemberObject tm = (TreeMemberObject)dgvDimension.Rows[i].Tag;
                    dgvDimension.Rows[i].Cells[1].Value = string.Empty;
                    tm.dictSelectedMems.Clear();
                    tm.dictSelectedMemRules.Clear();
                    setSelectedMembers(tm, false);
                }
            }
        }

        /// <summary>
        /// Loads tm's dimension into the member panel and enables the form, but only when tm's code
        /// is in the dictionary. Re-entering the dimension already shown does nothing unless
        /// ignoreEqualPanel forces a reload.
        /// </summary>
        public void changePanel(TreeMemberObject tm, bool ignoreEqualPanel)
        {
            if (_dictTMbyDimTypeCd.ContainsKey(tm.hierarchy.dimensionTypeCode))
            {
                //return if the we are selecting the same tab user was already on ignoreEqualPanel is false
                //this handles selection change by the rule-->unprotect button
                if (tm == _membersSelected && PanelTreeView.Controls.Contains(_membersSelected.msp) && !(ignoreEqualPanel))
                    return;

                this.Enabled = true;

                setSelectedMembers(tm, false);
            }
        }

        /// <summary>
        /// Shows an existing rule: picks the radio for its rule type, blanks all member text,
        /// clears each dimension's stored selection and loads each dimension the rule lists. The
        /// change flags are reset afterwards, because the radio change and panel loads here are not
        /// user edits.
        /// </summary>
        public void updatePanelUsingRule(RuleObject ruleSelected)
        {
            // Any rule type other than the block type selects the allow/unprotect radio.
            if (ruleSelected.ruleType.CompareTo(Model.Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE) == 0)
            {
                this.rbProtectBlock.Checked = true;
            }
            else
            {
                this.rbUnprotectAllow.Checked = true;
            }

            for (int i = 0; i < dgvDimension.Rows.Count; i++)
            {
                dgvDimension.Rows[i].Cells[1].Value = string.Empty;
            }

            
            if (ruleSelected.memsPerDim != null && ruleSelected.memsPerDim.Count > 0)
            {
                for (int i = 0; i < dgvDimension.Rows.Count; i++)
                {
                    TreeMemberObject tmObject = (TreeMemberObject)dgvDimension.Rows[i].Tag;                    
                    tmObject.dictSelectedMems.Clear();
                    tmObject.dictSelectedMemRules.Clear();
                    // Points each dictionary entry at the object tagged on its row, so lookups by
                    // code and the grid rows share one object.
                    _dictTMbyDimTypeCd[tmObject.hierarchy.dimensionTypeCode] = tmObject;
                }

                foreach (string dimTypeCode in ruleSelected.memsPerDim.Keys)
                {
                    for (int i = 0; i < dgvDimension.Rows.Count; i++)
                    {
                        TreeMemberObject tmObject = (TreeMemberObject)dgvDimension.Rows[i].Tag;
                        if (tmObject.hierarchy.dimensionTypeCode.CompareTo(dimTypeCode) == 0)
                        {
                            if (!(_dictTMbyDimTypeCd.ContainsKey(dimTypeCode)))
                            {
                                _dictTMbyDimTypeCd.Add(dimTypeCode, tmObject);
                            }

                            tmObject.setSelectedMems(ruleSelected.memsPerDim[dimTypeCode], ruleSelected.memRulesPerDim[dimTypeCode]);

                            // Passing true reloads the panel even when this dimension is already
                            // shown, so the newly set members appear.
                            changePanel(tmObject, true);
                            dgvDimension.Rows[i].Cells[1].Value = tmObject.getMembersToDisplay();
                            break;
                        }
                    }
                }
            }

            this._ruleChanged = false;
            this._ruleTypeChanged = false;
            // Removing before adding avoids attaching the handler a second time when loadMSP has
            // already attached it.
            _membersSelected.msp.userInitiatedChange -= msp_UserInitiatedChange;
            _membersSelected.msp.userInitiatedChange += msp_UserInitiatedChange;
        }


        /// <summary>
        /// One-shot: the first user edit marks the rule changed and detaches the handler; later
        /// edits are not tracked.
        /// </summary>
        private void msp_UserInitiatedChange(object sender, EventArgs e)
        {
            if (_ruleChanged)
                return;

            _ruleChanged = true;
            _membersSelected.msp.userInitiatedChange -= msp_UserInitiatedChange;          
        }


        /// <summary>
        /// Read-only mode greys the grid and disables member editing, the radios and Done, while
        /// keeping Discard usable. Otherwise enable toggles the same controls and Discard, leaving
        /// Done as updateDGVMembers set it.
        /// </summary>
        public void resetPanels(bool enable)
        {
            if (_pm.ReadonlyMode)
            {
                this.dgvDimension.RowsDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                this.dgvDimension.ClearSelection();

                PanelTreeView.Enabled = false;
                _membersSelected.msp.Enabled = false;
                rbProtectBlock.Enabled = false;
                rbUnprotectAllow.Enabled = false;
                this.btnDone.Enabled = false;
                this.btnDiscard.Enabled = true;
            }
            else
            {
                if (enable)
                {
                    this.dgvDimension.RowsDefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    this.dgvDimension.RowsDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                }

                this.dgvDimension.ClearSelection();

                PanelTreeView.Enabled = enable;
                _membersSelected.msp.Enabled = enable;
                rbProtectBlock.Enabled = enable;
                rbUnprotectAllow.Enabled = enable;
                this.btnDiscard.Enabled = enable;
            }
        }

        /// <summary>
        /// Returns true when the panel must stay open. With no pending change, the outcome counts
        /// as No without asking. While closing only Yes or No is offered; otherwise Cancel is also
        /// offered and keeps rule creation mode on. Yes saves the rule with the current radio
        /// choice; No drops the existing rule and resets the dialog's buttons.
        /// </summary>
        private bool confirmExitRule(bool closing)
        {
            DialogResult result;
            bool stayProtectionMemberPanel = false;
            if (_ruleChanged || _ruleTypeChanged)
            {
                if (!closing)
                {
                    result = AppMessageBox.Show(_rm.GetString("ConfirmExitRule"), string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                }
                else
                {
                    result = AppMessageBox.Show(_rm.GetString("ConfirmExitRule"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }

            }
            else
            {
                result = DialogResult.No;
            }

            if (result.CompareTo(DialogResult.Yes) == 0)
            {
                _pm.ruleCreationMode = false;
                _pm.createOrEditRule(this.rbProtectBlock.Checked);
            }
            else if (result.CompareTo(DialogResult.No) == 0)
            {
                _pm.ruleCreationMode = false;
                _pm.ExistingRule = null;
                _pm.EmptyRule = false;
                _pm.resetButtons(true, true, false);
            }
            else
            {
                _pm.ruleCreationMode = true;
                stayProtectionMemberPanel = true;
            }
            return stayProtectionMemberPanel;
        }

        #endregion
        #region Events

        /// <summary>
        /// Returns the live dictionary, so callers read, and can change, the same per-dimension
        /// state this panel edits.
        /// </summary>
        public Dictionary<string, TreeMemberObject> getMembersSelected()
        {
            return _dictTMbyDimTypeCd;
        }



        //when the row changes change the treeview
        private void dgvDimension_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Before any row is selected, the row being entered is used; otherwise the first
            // selected row is used. Rows without a tag are ignored.
            TreeMemberObject tm = null;
            if (dgvDimension.SelectedRows.Count <= 0)
            {
                tm = (TreeMemberObject)dgvDimension.Rows[e.RowIndex].Tag;
            }
            else
            {
                tm = (TreeMemberObject)dgvDimension.SelectedRows[0].Tag;
            }
            if (tm == null)
                return;
            changePanel(tm, false);
        }

        /// <summary>
        /// Hiding rather than closing keeps this form and its member panels alive for reuse; after
        /// the rule is saved, the owning dialog is re-enabled and focused.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            if(_pm.ReadonlyMode)
            {
                return;
            }
            _pm.EmptyRule = false;
            _pm.ruleCreationMode = false;
            _pm.createOrEditRule(this.rbProtectBlock.Checked);
            this.isDialogOpen = true;
            this.Hide();
            _pm.Enabled = true;
            _pm.Focus();
        }

        /// <summary>
        /// Escape also raises this, because the button is the form's CancelButton. With a non-empty
        /// rule outside read-only mode the user may be asked to confirm, and a Cancel answer keeps
        /// the panel open.
        /// </summary>
        private void btnDiscard_Click(object sender, EventArgs e)
        {    
            if(!(_pm.ReadonlyMode))            
            {
                if (!_pm.EmptyRule)
                {
                    if (confirmExitRule(false))
                    {
                        return;
                    }                    
                }
                else
                {
                    _pm.ruleCreationMode = false;
                }
            }
            else
            {
                _pm.ruleCreationMode = false;
            }

            this.isDialogOpen = true;
            this.Hide();
            _pm.Enabled = true;
            _pm.Focus();
        }

        /// <summary>
        /// Both output events, valid or not, resync the stored selection with the panel.
        /// </summary>
        void msp_ChangedOutputInvalid(object sender, EventArgs e)
        {
            afterCheckAdditionalTasks();
        }

        void msp_ChangedOutputValid(object sender, EventArgs e)
        {
            afterCheckAdditionalTasks();
        }
        
        /// <summary>
        /// Tints the current member panel to match the form's enabled state.
        /// </summary>
        private void ProtectionMemberPanel2_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                _membersSelected.msp.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                _membersSelected.msp.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// Wired only to rbProtectBlock, but that button's Checked flips whenever either radio is
        /// chosen, so both directions land here.
        /// </summary>
        private void rbProtect_CheckedChanged(object sender, EventArgs e)
        {
            updateDGVMembers(false);
            this._ruleTypeChanged = true;
        }

        /// <summary>
        /// Protect types other than read and write show no help.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE)
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_ProtectionMemberPanel + Constants.HelpFile_Extension);
            }
            else if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_VisibilityMemberPanel + Constants.HelpFile_Extension);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Runs right after InitializeComponent. Docked controls (gbProtectMembers, PanelTreeView
        /// and Panel4) follow their Dock setting, and the rest resize with the form through these
        /// anchors.
        /// </summary>
        private void setComponentAnchors()
        {
            btnDone.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            btnDiscard.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            Panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            PanelTreeView.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblNumMembers.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblNumDims.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvDimension.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            gbProtectMembers.Dock = DockStyle.Fill;
            PanelTreeView.Dock = DockStyle.Fill;
            Panel4.Dock = DockStyle.Bottom;

        }
        #endregion
    }

}
