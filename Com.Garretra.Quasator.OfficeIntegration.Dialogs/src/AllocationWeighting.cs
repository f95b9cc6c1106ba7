using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.Shared.AddIn;


namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class AllocationWeighting : System.Windows.Forms.Form, AllocMemberPanelInterface
    {
       
        /// <summary>
        /// These indices follow the order the columns are added in InitializeComponent:
        /// clDimension, clSource, clTargetEditStatus. Reordering the columns means changing them.
        /// </summary>
        static int DIMENSION_COLUMN_IDX = 0;
        static int MEMBERSELECT_COLUMN_IDX = 1;
        static int TARGETEDIT_COLUMN_IDX = 2;

        private View.Table _table;
        private Dictionary<string, AllocHierarchyMember> _allocHierDict;
        private bool _budgetCreateMode;
        private ResourceManager _rmT;
        public string CubeCode;

        // This table keeps track of the member panel for each hierarchy.  This allows the
        // previously edited path to remain on screen after switching back and forth between
        // different panels.
        private Dictionary<AllocHierarchyMember, AllocMemberPanel> _panelDict;
        // Since multiple panels are kept in our dictionary above, this will keep track of the
        // panel currently being displayed.  When we switch panels, we have to remove the current
        // panel to make set up the new one.
        private AllocMemberPanel _currentMemberPanel;
        // Set when we are in the middle of switching panels, and don't want to update the
        // datagrid with any relevant information from the new panel
        private bool _ignoreRowEdit;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbWeightModel;
        private System.Windows.Forms.ComboBox cbWeightModel;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btHelp;
        private System.Windows.Forms.DataGridView dgvDimension;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn clDimension;
        private System.Windows.Forms.DataGridViewTextBoxColumn clSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn clTargetEditStatus;
        private System.Windows.Forms.Label lbWeights;
 
        /// <summary>
        /// AllocationWeighting form constructor.  Takes the current table and cube and a hierarchy/member
        /// dictionary.  The dictionary is keyed by the hierarchy dimension code, and the member information
        /// for that hierarchy.  This allows to dialog to retain any differences between what is currently
        /// being specified and where user picks are sourced from.
        /// For example, there may be several generation of cubes present.  The target cube (from which
        /// we derive the time and pov), is never changed.  The 'measure' cube may change in this dialog.  Also,
        /// the user needs to be able to pick a member from any of the cubes present.
        /// </summary>
        public AllocationWeighting(Table table, Dictionary<string, AllocHierarchyMember> allocHierDict,
            List<Model.Cube> cubeList, bool budgetCreateMode)
        {
            InitializeComponent();
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);

            _table = table;
            _budgetCreateMode = budgetCreateMode;
            _currentMemberPanel = null;

            // Must run before _allocHierDict is assigned. Setting the combo's SelectedIndex can
            // raise cbWeightModel_SelectedIndexChanged, and that handler does nothing while the
            // dictionary is null. If the dictionary were assigned earlier, every hierarchy would
            // be reset against the first cube, which could clear members that cube lacks, and the
            // grid would be built twice.
            initializeCubeCombo(cubeList);

            _allocHierDict = allocHierDict;
            initializeDimensionDgv();
        }

        /// <summary>
        /// Initialize the combobox contatining all the cubes
        /// </summary>
        /// <param name="cubeList"></param>
        private void initializeCubeCombo(List<Model.Cube> cubeList)
        {
            if (cubeList != null && cubeList.Count > 0)
            {
                foreach (Model.Cube cube in cubeList)
                {
                    CubeComboItem cci = new CubeComboItem(cube);
                    this.cbWeightModel.Items.Add(cci);
                }
                // The first cube is selected by default. With a null or empty list the combo stays
                // empty and SelectedItem is null, so the callbacks below show an empty member
                // path.
                this.cbWeightModel.SelectedIndex = 0;
                // The weighting cube can only be changed while creating a budget. In view mode it
                // is shown read-only.
                this.cbWeightModel.Enabled = _budgetCreateMode;
            }
        }

        /// <summary>
        /// Initialize the Hierarchy/Member gridview.  This display a list of the 
        /// hericharies with the member selected for it's source of weighting
        /// </summary>
        private void initializeDimensionDgv()
        {
            // Rebuilding drops all rows, and the loop below replaces every panel, so edits held by
            // the old panels do not survive a cube change.
            dgvDimension.Rows.Clear();

            _panelDict = new Dictionary<AllocHierarchyMember, AllocMemberPanel>();

            // Hide the 'Target Edit' column when in Budget View mode
            if (!_budgetCreateMode)
            {
                this.dgvDimension.Columns[TARGETEDIT_COLUMN_IDX].Visible = false;
                // and update the column width
                int memColWidth = this.dgvDimension.Size.Width - this.dgvDimension.Columns[DIMENSION_COLUMN_IDX].Width -
                    this.dgvDimension.RowHeadersWidth;
                this.dgvDimension.Columns[MEMBERSELECT_COLUMN_IDX].Width = memColWidth;
            }
            
            // The internal table contains the cube to get weights for.  It also containts the
            // hierDict dictionary that contains the current selections made for the hiearchies
            if (_allocHierDict != null && _allocHierDict.Count > 0)
            {
                // Rows are labelled against the table's own query cube, while the panel callbacks
                // below use the cube chosen in the combo.
                Cube cube = _table.getQuery().cube;
               
                foreach (string dimTypeCode in _allocHierDict.Keys)
                {
                    // Retrieve the hierarchy and members from the dictionary.
                    AllocHierarchyMember allocHierMember = _allocHierDict[dimTypeCode];
                    Hierarchy hier = allocHierMember.hierarchy;
                    
                    
                    int rowIdx = this.dgvDimension.Rows.Add();
                    this.dgvDimension.Rows[rowIdx].Tag = allocHierMember;

                    // Update the dimension name
                    String dimName = hier.getDimensionDisplayString((Hierarchy.DimensionDisplayMode)
                        Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode));
                    this.dgvDimension.Rows[rowIdx].Cells[DIMENSION_COLUMN_IDX].Value = dimName;
                    
                    // Update the member path
                    String memPath = allocHierMember.getMemberString(cube);
                    this.dgvDimension.Rows[rowIdx].Cells[MEMBERSELECT_COLUMN_IDX].Value = memPath;

                    // Update whether we allow edits
                    string allowEditsString = _rmT.GetString("AllowEdits");
                    // only the 'do not allow' case needs a different string, since this status is shown
                    // either 'allow' or 'do not allow'.
                    if (_allocHierDict[dimTypeCode].allowEdits == false)
                    {
                        allowEditsString = _rmT.GetString("DoNotAllowEdits");
                    }

                    this.dgvDimension.Rows[rowIdx].Cells[TARGETEDIT_COLUMN_IDX].Value = allowEditsString;

                    // Create an AllocMemberPanel for each hierarchy.  So if you go back and forth
                    // highlighting the rows, the last edited path is preserved.
                    AllocMemberPanel allocMemPanel = createAllocMemberPanel(allocHierMember, cube);
                    // Keyed by object reference, since AllocHierarchyMember does not override
                    // Equals. This is the same instance stored in the row Tag, which is how
                    // RowEnter finds the panel. Add throws if one instance appears under two
                    // codes.
                    _panelDict.Add(_allocHierDict[dimTypeCode], allocMemPanel);
                }
            }
        }
      
        /// <summary>
        /// Create an AllocMemberPanel using the hierarchy attributes and current members
        /// </summary>
        /// <param name="ahm"></param>
        /// <param name="cube"></param>
        private AllocMemberPanel createAllocMemberPanel(AllocHierarchyMember ahm, Cube cube)
        {
            // The panel gets this form as its AllocMemberPanelInterface and reports member,
            // allow-edits and same-as-target changes through it.
            return new AllocMemberPanel(ahm, this, _budgetCreateMode, cube);
        }

        /// <summary>
        /// Get the display string for the specified dimension type and member code
        /// </summary>
        /// <param name="dimTypeCode"></param>
        /// <param name="memberCode"></param>
        /// <returns></returns>
        private string getMemberDisplayString(string dimTypeCode, string memberCode)
        {
            // Builds "Parent > Member" from the combo's cube, e.g. "Total > East" for member East
            // under Total. It gives just the member when there is no parent, and an empty string
            // when no cube is selected.
            String displayText = "";
            object selectedItem = this.cbWeightModel.SelectedItem;
            if (selectedItem != null)
            {
                Hierarchy hier = ((CubeComboItem)selectedItem).cube.getHierarchyByDimensionType(dimTypeCode); ;
                QueryHierarchy qHier = _table.getQuery().getQueryHierarchy(hier.dimensionTypeId);
                Member member = hier.getMember(memberCode);
                Member parent = hier.getParent(member);

                // Name is used when the query has no hierarchy for this dimension type.
                MetaDataEntity.DisplayMode displayMode = MetaDataEntity.DisplayMode.Name;
                if (qHier != null)
                {
                    displayMode = qHier.displayModeEnum;
                }
                displayText = member.getDisplayString(displayMode, null);
                if (parent != null)
                {
                    displayText = parent.getDisplayString(displayMode, null) + " > " + displayText;
                }

            }

            return (displayText);
        }


        /// <summary>
        /// The user hit 'OK', so stage the results in the AllocHierMap dictionary and return DialogResult.OK
        /// to the source dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOk_Click(object sender, EventArgs e)
        {
            // The caller reads CubeCode and the AllocHierarchyMember objects in the dictionary it
            // passed in. The rows refer to those same objects through their Tag.
            CubeComboItem selectedItem = (CubeComboItem)this.cbWeightModel.SelectedItem;
            if (selectedItem != null)
            {
                CubeCode = selectedItem.cube.Code;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// Cancel the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// Display the helpfile for this dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btHelp_Click(object sender, EventArgs e)
        {
            // The topic file name is the three constants joined with no separator.
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_WinAllocationWeights +
                Constants.HelpFile_Extension);
        }

        /// <summary>
        /// When the row changes, update the rightside panel for the selected row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvDimension_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Retrieve the AllocHierarchyMember assoicated with this selected row, and if
            // an AllocMemberPanel has been saved in our dict of pair objects, update the display.
            if (dgvDimension.Rows[e.RowIndex].Tag == null || _ignoreRowEdit)
            {
                return;
            }

            AllocHierarchyMember allocHierMemb =
                (AllocHierarchyMember)dgvDimension.Rows[e.RowIndex].Tag;

            if (_panelDict.ContainsKey(allocHierMemb))
            {
                object selectedItem = this.cbWeightModel.SelectedItem;
                if (selectedItem != null)
                {
                    CubeComboItem cci = (CubeComboItem)selectedItem;
                
                    // if the tree is showing, remove it live.  When we switch hierarchies
                    // we need to remove the current hierarchy member panel.
                    if (_currentMemberPanel != null)
                    {
                        // Removing the panel can move focus and raise RowEnter again while this
                        // handler is still running. The flag makes that nested call return at
                        // once, so panels are not swapped halfway through.
                        _ignoreRowEdit = true;
                        this.splitContainer1.Panel2.Controls.Remove(_currentMemberPanel);
                        _ignoreRowEdit = false;
                    }

                    // add the selected row hierarchy member panel
                    AllocMemberPanel allocMemPanel = _panelDict[allocHierMemb];
                    this.splitContainer1.Panel2.Controls.Add(allocMemPanel);
                    _currentMemberPanel = allocMemPanel; // save the current selected path.
                    // The tree is reloaded from the combo's current cube on every row entry, so a
                    // cube change shows up the next time a row is entered.
                    allocMemPanel.loadTreeView(cci.cube);
                }
            }
        }

        /// <summary>
        /// The treeview panel calls this function when the user selects new member so that 
        /// the gridview can be updated.
        /// 
        /// This function is no longer in use.
        /// </summary>
        /// <param name="mtn"></param>
        private void updateDGVWithMemberInfo(Model.MemberTreeNode mtn)
        {
            DataGridViewSelectedRowCollection dgvsrc = this.dgvDimension.SelectedRows;
            if (dgvsrc.Count == 1)
            {
                AllocHierarchyMember allocHierMember = (AllocHierarchyMember)dgvsrc[0].Tag;
                allocHierMember.memberSpecified = true;
                allocHierMember.member = mtn.member;

                object selectedItem = this.cbWeightModel.SelectedItem;
                string memPath = "";
                if (selectedItem != null)
                {
                    CubeComboItem cci = (CubeComboItem)selectedItem;
                    // Update the member path
                    memPath = allocHierMember.getMemberString(cci.cube);
                }
                dgvsrc[0].Cells[MEMBERSELECT_COLUMN_IDX].Value = memPath;
            }
        }

        #region AllocMemberPanelInterface method defintions

        /// <summary>
        /// The AllocMemberPanel calls this method to update the dgv when the user has selected a new member.
        /// </summary>
        public void memberUpdated()
        {
            // MultiSelect is off with full-row selection, so at most one row is selected. With
            // none selected, nothing is updated.
            DataGridViewSelectedRowCollection dgvsrc = this.dgvDimension.SelectedRows;
            if (dgvsrc.Count == 1)
            {
                AllocHierarchyMember allocHierMember = (AllocHierarchyMember)dgvsrc[0].Tag;

                object selectedItem = this.cbWeightModel.SelectedItem;
                string memPath = "";
                if (selectedItem != null)
                {
                    CubeComboItem cci = (CubeComboItem)selectedItem;
                    // Update the member path
                    memPath = allocHierMember.getMemberString(cci.cube);
                }
                dgvsrc[0].Cells[MEMBERSELECT_COLUMN_IDX].Value = memPath;
            }
        }


        /// <summary>
        /// This method is called when the allow others checkbox changes.  We query the DataGridView
        /// member and 'Resolve' the answer, which results in showing the checkbox or hiding it
        /// </summary>
        public void allowOthersUpdated()
        {
            DataGridViewSelectedRowCollection dgvsrc = this.dgvDimension.SelectedRows;
            if (dgvsrc.Count == 1)
            {
                AllocHierarchyMember allocHierMember = (AllocHierarchyMember)dgvsrc[0].Tag;

                // The allowEdits getter always answers false for the target hierarchy, so its row
                // always reads DoNotAllowEdits.
                if (allocHierMember.allowEdits)
                {
                    dgvsrc[0].Cells[TARGETEDIT_COLUMN_IDX].Value = _rmT.GetString("AllowEdits");
                }
                else
                {
                    dgvsrc[0].Cells[TARGETEDIT_COLUMN_IDX].Value = _rmT.GetString("DoNotAllowEdits");
                }
                     
            }

        }

        /// <summary>
        /// This method is called when the 'Same As Target' is checked.  Make sure the gridview
        /// is synchronized
        /// </summary>
        public void sameAsTargetUpdated()
        {
            // When no member is specified, getMemberString returns the translated SameAsTarget
            // text instead of a path.
            DataGridViewSelectedRowCollection dgvsrc = this.dgvDimension.SelectedRows;
            if (dgvsrc.Count == 1)
            {
                AllocHierarchyMember allocHierMember = (AllocHierarchyMember)dgvsrc[0].Tag;

                object selectedItem = this.cbWeightModel.SelectedItem;
                string memPath = "";
                if (selectedItem != null)
                {
                    CubeComboItem cci = (CubeComboItem)selectedItem;
                    // Update the member path
                    memPath = allocHierMember.getMemberString(cci.cube);
                }
                dgvsrc[0].Cells[MEMBERSELECT_COLUMN_IDX].Value = memPath;
            }
        }

        #endregion

        /// <summary>
        /// When the user switches the weighting cube, the members may change, so we want to reset all
        /// current members so they are valid under the new weighting cube
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbWeightModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_allocHierDict != null && _allocHierDict.Count > 0)
            {
                CubeComboItem cci = (CubeComboItem)((ComboBox)sender).SelectedItem;

                // Go through each hierarchy and reset the current seleciton for this cube
                foreach (string dimTypeCode in _allocHierDict.Keys)
                {
                    // Members missing from the new cube fall back to 'same as target' and lose
                    // their allow-edits flag; see reset.
                    _allocHierDict[dimTypeCode].reset(cci.cube);
                }

                // Update the Dimension/Member datagridview with new (valid members)
                initializeDimensionDgv();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllocationWeighting));
            this.lbWeightModel = new System.Windows.Forms.Label();
            this.cbWeightModel = new System.Windows.Forms.ComboBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btHelp = new System.Windows.Forms.Button();
            this.dgvDimension = new System.Windows.Forms.DataGridView();
            this.clDimension = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clTargetEditStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbWeights = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDimension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbWeightModel
            // 
            resources.ApplyResources(this.lbWeightModel, "lbWeightModel");
            this.lbWeightModel.Name = "lbWeightModel";
            // 
            // cbWeightModel
            // 
            this.cbWeightModel.FormattingEnabled = true;
            resources.ApplyResources(this.cbWeightModel, "cbWeightModel");
            this.cbWeightModel.Name = "cbWeightModel";
            this.cbWeightModel.SelectedIndexChanged += new System.EventHandler(this.cbWeightModel_SelectedIndexChanged);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btHelp
            // 
            resources.ApplyResources(this.btHelp, "btHelp");
            this.btHelp.Name = "btHelp";
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // dgvDimension
            // 
            this.dgvDimension.AllowUserToAddRows = false;
            this.dgvDimension.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvDimension, "dgvDimension");
            this.dgvDimension.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvDimension.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDimension.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clDimension,
            this.clSource,
            this.clTargetEditStatus});
            this.dgvDimension.MultiSelect = false;
            this.dgvDimension.Name = "dgvDimension";
            this.dgvDimension.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDimension.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDimension_RowEnter);
            // 
            // clDimension
            // 
            resources.ApplyResources(this.clDimension, "clDimension");
            this.clDimension.Name = "clDimension";
            this.clDimension.ReadOnly = true;
            // 
            // clSource
            // 
            resources.ApplyResources(this.clSource, "clSource");
            this.clSource.Name = "clSource";
            this.clSource.ReadOnly = true;
            // 
            // clTargetEditStatus
            // 
            resources.ApplyResources(this.clTargetEditStatus, "clTargetEditStatus");
            this.clTargetEditStatus.Name = "clTargetEditStatus";
            this.clTargetEditStatus.ReadOnly = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbWeights);
            this.splitContainer1.Panel1.Controls.Add(this.dgvDimension);
            this.splitContainer1.Panel1.Controls.Add(this.cbWeightModel);
            this.splitContainer1.Panel1.Controls.Add(this.lbWeightModel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btCancel);
            this.splitContainer1.Panel2.Controls.Add(this.btOk);
            this.splitContainer1.Panel2.Controls.Add(this.btHelp);
            // 
            // lbWeights
            // 
            resources.ApplyResources(this.lbWeights, "lbWeights");
            this.lbWeights.Name = "lbWeights";
            // 
            // AllocationWeighting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Name = "AllocationWeighting";
            ((System.ComponentModel.ISupportInitialize)(this.dgvDimension)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Utility class for the cube comboBox.  Contians a pair object for the toString method.
    /// Surfaces the cube for easy access
    /// </summary>
    public class CubeComboItem
    {
        private Model.Cube _cube;

        public Cube cube
        {
            get { return _cube; }
        }

        public CubeComboItem(Cube cube)
        {
            _cube = cube;
        }
        /// <summary>
        /// The ComboBox shows each item by its ToString, so entries read as their cube code.
        /// </summary>
        public override string ToString()
        {
            return (_cube.Code);
        }
    }
}
