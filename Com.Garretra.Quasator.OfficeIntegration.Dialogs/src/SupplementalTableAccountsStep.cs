/*
 * Shows the writable account members of the source query in a checkbox list and keeps a snapshot
 * of the checked ones for the later wizard steps. On ShowStep it sets the titles and the back and
 * next steps, then fills the list once. Every change to a single item or to the "all" checkbox
 * updates a running count of checked items, brings the other control into line, and rebuilds the
 * snapshot in _sourceAccMembers. ValidateStep records whether every item is checked, saves the
 * snapshot and registers either the config or the summary step, built from that snapshot. When
 * Wizard is null the step restores its checks from _suppTable, and changes are reported to the
 * TableProperties top-level control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    internal class SupplementalTableAccountsStep : QUASATORWizards.BaseStep
    {
        private OlapTable _sourceTable = null;
        public OlapTable sourceTable
        {
            get
            {
                return _sourceTable;
            }
            set
            {
                _sourceTable = value;
            }
        }
        private SupplementalTable _suppTable = null;
        private Hierarchy _detailSourceHierarchy = null;
        private Hierarchy _measureSourceHierarchy = null;
        public System.Windows.Forms.ListView lvAccounts;
        /// <summary>
        /// Running count of checked items, kept between 0 and Items.Count by lvAccounts_ItemChecked
        /// and reset to 0 or Items.Count by chbAll_CheckedChanged; it drives the state of chbAll.
        /// </summary>
        private int _checkBoxCounter = 0;
        private Query _sourceQuery = null;
        private Member[] _accMembers = null;
        private Hierarchy _accHierarchy = null;
        private SupplementalDataMeasureMember[] _sourceMeasureMembers = null;
        public Query sourceQuery
        {
            get
            {
                return _sourceQuery;
            }
            set
            {
                _sourceQuery = value;
            }
        }
        /// <summary>
        /// Snapshot of the checked members that saveMembers rebuilds, getAccMembers returns and
        /// createNextStep hands on; it stays null until the first save that runs.
        /// </summary>
        private Member[] _sourceAccMembers = null;
        public SupplementalTable suppTable
        {
            get
            {
                return _suppTable;
            }

            set
            {
                _suppTable = value;
            }
        }
        /// <summary>
        /// Starts as Name but createMemberListNodes replaces it with the query hierarchy's display
        /// mode, which then sets both the item texts and the resource key of the column header.
        /// </summary>
        private MetaDataEntity.DisplayMode _mode = MetaDataEntity.DisplayMode.Name;
        public MetaDataEntity.DisplayMode Mode
        {
            get
            {
                return _mode;
            }
        }
        private System.Windows.Forms.ColumnHeader columnHeaderAcc;
        private System.Windows.Forms.CheckBox chbAll;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Recomputed on ValidateStep: it stays true only if no item is unchecked, so an empty list
        /// also gives true.
        /// </summary>
        public bool isEverythingSupplemented = true;
        private bool _bPropertyStepPresent;
        private bool _bConfigStepPresent;
        private System.Collections.Generic.Dictionary<string, FMMeasureMemberInfo> _dictFMMemInfo;
        /// <summary>
        /// Cleared while the list is first filled, so the check-all that follows does not yet write
        /// a snapshot.
        /// </summary>
        private bool _bUpdateSaveMembers = true;
        private SupplementalDetailsScope _scope;

        /// <summary>
        /// The query is read from sourceTable at once, so sourceTable must not be null.
        /// </summary>
        public SupplementalTableAccountsStep(OlapTable sourceTable, Hierarchy detailSourceHierarchy,
            Hierarchy measureSourceHierarchy, SupplementalDataMeasureMember[] sourceMeasureMembers,
            bool propertyStepPresent, bool configStepPresent, System.Collections.Generic.Dictionary<string, FMMeasureMemberInfo> dictFMMemInfo, SupplementalDetailsScope scope)
        {
            this._sourceTable = sourceTable;
            this._sourceQuery = _sourceTable.getQuery();
            this._detailSourceHierarchy = detailSourceHierarchy;
            this._measureSourceHierarchy = measureSourceHierarchy;
            this._sourceMeasureMembers = sourceMeasureMembers;
            this._bPropertyStepPresent = propertyStepPresent;
            this._bConfigStepPresent = configStepPresent;
            this._dictFMMemInfo = dictFMMemInfo;
            this._scope = scope;
            _mode = MetaDataEntity.DisplayMode.Name;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        /// <summary>
        /// This constructor leaves every data source null; createMemberListNodes reads
        /// _sourceQuery, so sourceQuery must be set before populateLV is called on an empty list.
        /// </summary>
        public SupplementalTableAccountsStep()
        {
            _sourceTable = null;
            _suppTable = null;
            _sourceQuery = null;
            _detailSourceHierarchy = null;
            _measureSourceHierarchy = null;
            _sourceMeasureMembers = null;
            this._mode = MetaDataEntity.DisplayMode.Name;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableAccountsStep));
            this.lvAccounts = new System.Windows.Forms.ListView();
            this.columnHeaderAcc = new System.Windows.Forms.ColumnHeader();
            this.chbAll = new System.Windows.Forms.CheckBox();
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
            this.lvAccounts.CheckBoxes = true;
            this.lvAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderAcc});
            resources.ApplyResources(this.lvAccounts, "lvAccounts");
            this.lvAccounts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAccounts.MultiSelect = false;
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            this.lvAccounts.View = System.Windows.Forms.View.Details;
            this.lvAccounts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvAccounts_ItemChecked);
            // 
            // columnHeaderAcc
            // 
            resources.ApplyResources(this.columnHeaderAcc, "columnHeaderAcc");
            // 
            // chbAll
            // 
            resources.ApplyResources(this.chbAll, "chbAll");
            this.chbAll.Name = "chbAll";
            this.chbAll.UseMnemonic = false;
            this.chbAll.UseVisualStyleBackColor = true;
            this.chbAll.CheckedChanged += new System.EventHandler(this.chbAll_CheckedChanged);
            // 
            // SupplementalTableAccountsStep
            // 
            this.Controls.Add(this.chbAll);
            this.Controls.Add(this.lvAccounts);
            this.Name = "SupplementalTableAccountsStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalTableAccountsStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalTableAccountsStep_ValidateStep);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Handles the ShowStep event. Executed after the step has been shown.
        /// </summary>
        private void SupplementalTableAccountsStep_ShowStep(object sender, System.EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardAccountsStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardAccountsStepTitle2");

            // The back target must match the steps the wizard actually holds: the properties step
            // when present, otherwise the measure members step.
            if (_bPropertyStepPresent)
            {
                this.PreviousStep = Constants.SuppTableMeasurePropsStep;
            }
            else
            {
                this.PreviousStep = Constants.SuppTableMeasureMemsStep;
            }

            // Matches the choice in createNextStep, which registers the step under the same
            // constant before it is shown.
            if (_bConfigStepPresent)
            {
                this.NextStep = Constants.SuppTableConfigStep;
            }
            else
            {
                this.NextStep = Constants.SuppTableSummStep;
            }
            Wizard.BackEnabled = true;
            base.helpDisplayTopic = Constants.HelpTopic_WizSuppAccounts;
            populateLV();
        }

        public void populateLV()
        {
            // Fills the list only on the first show. ItemChecked is detached during AddRange so
            // the counter and the snapshot are not touched. If chbAll.Checked = true changes the
            // box, chbAll_CheckedChanged checks every item and sets the counter to Items.Count.
            // Its saveMembers does nothing because _bUpdateSaveMembers is still false.
            if (this.lvAccounts.Items.Count <= 0)
            {
                this._bUpdateSaveMembers = false;
                this.lvAccounts.ItemChecked -= new System.Windows.Forms.ItemCheckedEventHandler(this.lvAccounts_ItemChecked);
                this.addMembers(this.createMemberListNodes());
                this.lvAccounts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvAccounts_ItemChecked);
                this.chbAll.Checked = true;
                this._bUpdateSaveMembers = true;
            }
            if (this.lvAccounts.Items.Count > 0)
            {
                columnHeaderAcc.Text = Constants.Character_Indent + Constants.Character_Space + SupplementalTableWizard.ResMgr.GetString(_mode.ToString());
                // In a wizard only Next is enabled. Without one, the checks are restored from
                // _suppTable, which must then be set.
                if (Wizard != null)
                {
                    Wizard.NextEnabled = true;
                }
                else
                {
                    if (_suppTable.isEverythingSupplemented)
                    {
                        chbAll.Checked = true;
                    }
                    else
                    {
                        // Clearing chbAll may uncheck every item through its handler. Then each
                        // supplemented code checks the first item whose member Code equals it, and
                        // codes that match no item are ignored.
                        chbAll.Checked = false;
                        foreach (string accCode in _suppTable.getSupplementedAccountMemberCodes().Keys)
                        {
                            for (int i = 0; i < this.lvAccounts.Items.Count; i++)
                            {
                                MemberListNode node = (MemberListNode)this.lvAccounts.Items[i];
                                if (node != null)
                                {
                                    if (((MetaDataEntity)node.member).Code == accCode)
                                    {
                                        node.Checked = true;
                                        _checkBoxCounter++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one node per account member of the query's account hierarchy that passes three
        /// tests. The member must be a server member. It must be a leaf, or the query must report
        /// that parents of that hierarchy are writable. Its account type must be writeable. Every
        /// member that passes the first two tests is cast to AccountMember.
        /// </summary>
        private MemberListNode[] createMemberListNodes()
        {
            Cube sourceCube = _sourceQuery.cube;
            _accHierarchy = sourceCube.getAccountHierarchy();
            QueryHierarchy queryHier = _sourceQuery.getQueryHierarchy(_accHierarchy.dimensionTypeId);

            // The members come as one flat list, so the result has no tree structure; each node's
            // text uses the mode taken from the query hierarchy.
            _accMembers = queryHier.getNavigableMembersFlat(sourceCube, _sourceQuery);
            _mode = queryHier.displayModeEnum;
            ArrayList tempNodes = new ArrayList(_accMembers.Length);
            foreach (Member m in _accMembers)
            {
                if ((m.isServer()))
                {
                    if (!_accHierarchy.hasChildren(m) || sourceQuery.parentsAreWritable(_accHierarchy))
                    {

                        if (((AccountMember)m).writeableAccountType)
                        {
                            MemberListNode mln = new MemberListNode(m);
                            mln.Text = m.getDisplayString(_mode, false);
                            tempNodes.Add(mln);
                        }
                    }
                }
            }
            MemberListNode[] nodeArray = new MemberListNode[tempNodes.Count];
            tempNodes.CopyTo(nodeArray);
            return nodeArray;
        }

        private void addMembers(MemberListNode[] mlns)
        {
            lvAccounts.Items.AddRange(mlns);
            return;
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        /// <summary>
        /// Example with 3 items and the counter at 2: checking the third item raises the counter to
        /// 3 and chbAll becomes checked, while unchecking any item lowers it to 2 and chbAll is
        /// cleared. The chbAll handler is detached while chbAll is set, so setting it does not
        /// check or uncheck every item in turn.
        /// </summary>
        public void lvAccounts_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {
            setBtnNext(sender);

            //update checkbox counter
            if (e.Item.Checked && _checkBoxCounter < lvAccounts.Items.Count)   //user+item checked so increment counter
            {
                _checkBoxCounter++;
            }
            else if (_checkBoxCounter > 0)     //otherwise decrement counter
            {
                _checkBoxCounter--;
            }

            //update chbAll
            chbAll.CheckedChanged -= new System.EventHandler(this.chbAll_CheckedChanged);
            if (_checkBoxCounter < lvAccounts.Items.Count)
            {
                chbAll.Checked = false;
            }
            else if (_checkBoxCounter == lvAccounts.Items.Count)
            {
                chbAll.Checked = true;
            }
            chbAll.CheckedChanged += new System.EventHandler(this.chbAll_CheckedChanged);

            saveMembers();
        }

        /// <summary>
        /// Sets every item to chbAll's state with ItemChecked detached, so the per-item counting is
        /// skipped and the counter is set directly to Items.Count or 0.
        /// </summary>
        private void chbAll_CheckedChanged(object sender, System.EventArgs e)
        {
            bool eventAll = false;

            if (chbAll.Checked == true)
            {
                eventAll = true;
            }

            lvAccounts.ItemChecked -= new System.Windows.Forms.ItemCheckedEventHandler(this.lvAccounts_ItemChecked);
            foreach (ListViewItem item in lvAccounts.Items)
            {
                item.Checked = eventAll;
            }
            lvAccounts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvAccounts_ItemChecked);

            //matching the checkbox counter with the new states
            _checkBoxCounter = eventAll ? lvAccounts.Items.Count : 0;

            setBtnNext(sender);
            saveMembers();
        }

        /// <summary>
        /// With a wizard, Next is enabled only while at least one item is checked. Having none
        /// checked also disables Finish and sets the close mode to AskIfNotFinish. Without a
        /// wizard, the top-level control is cast to TableProperties and told through setOK.
        /// </summary>
        private void setBtnNext(object sender)
        {
            if (Wizard != null)
            {
                if (lvAccounts.CheckedItems.Count > 0)
                {
                    Wizard.NextEnabled = true;
                }
                else
                {
                    Wizard.NextEnabled = false;
                    Wizard.disableFinishButton();
                    Wizard.AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
                }
            }
            else if (sender is System.Windows.Forms.ListView)
            {
                ((TableProperties)((ListView)sender).Parent.TopLevelControl).setOK();
            }
            else if (sender is System.Windows.Forms.CheckBox && lvAccounts.Parent.TopLevelControl != null)
            {
                ((TableProperties)lvAccounts.Parent.TopLevelControl).setOK();
            }
        }

        /// <summary>
        /// Returns the latest snapshot, which may be null if no save has run yet.
        /// </summary>
        public Member[] getAccMembers()
        {
            return _sourceAccMembers;
        }

        /// <summary>
        /// Registers the step that ShowStep named as NextStep and passes it the snapshot, with true
        /// marking that this accounts step is present.
        /// </summary>
        private void createNextStep()
        {
            if (Wizard != null)
            {
                if (_bConfigStepPresent)
                {
                    Wizard.AddStep(Constants.SuppTableConfigStep, new SupplementalTableConfigStep(_sourceTable,
                        _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers, _sourceAccMembers, true, _bPropertyStepPresent, _dictFMMemInfo));
                }
                else
                {
                    Wizard.AddStep(Constants.SuppTableSummStep, new SupplementalTableSummaryStep(_sourceTable,
                        _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers, _sourceAccMembers, true, _bPropertyStepPresent, _bConfigStepPresent, _dictFMMemInfo,  _scope));
                }
            }
        }

        /// <summary>
        /// Rebuilds the snapshot from scratch in list order, so unchecked items drop out. When
        /// _bUpdateSaveMembers is false the previous snapshot is left as it was.
        /// </summary>
        private void saveMembers()
        {
            if (_bUpdateSaveMembers)
            {
                ArrayList tempAcctMembers = new ArrayList();
                foreach (ListViewItem item in lvAccounts.Items)
                {
                    if (item != null && item.Checked)
                    {
                        tempAcctMembers.Add(((MemberListNode)item).member);
                    }
                }

                Member[] acctMemArray = new Member[tempAcctMembers.Count];
                tempAcctMembers.CopyTo(acctMemArray);
                _sourceAccMembers = acctMemArray;
            }
        }

        /// <summary>
        /// The flag is set and the snapshot saved before createNextStep, so the step it builds gets
        /// the final selection.
        /// </summary>
        private void SupplementalTableAccountsStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            isEverythingSupplemented = true;
            foreach (ListViewItem item in lvAccounts.Items)
            {
                if (item.Checked == false)
                {
                    isEverythingSupplemented = false;
                    break;
                }
            }
            saveMembers();

            this.createNextStep();
        }
    }
}
