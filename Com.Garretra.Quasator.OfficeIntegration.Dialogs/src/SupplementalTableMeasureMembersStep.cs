/*
 * Runs one step of a wizard where the user picks the measure members for a supplemental table,
 * moving them from a multi-select tree of available members (_tvAvail) into an ordered list
 * (lvMembers). When the step is shown, createMeasureMembers fills _measureMembers once: first the
 * filtered server members of the query's measure hierarchy, then any members the supplemental data
 * provider returns. Tree nodes in italic are already in the list and regular ones are still
 * available; the add and remove buttons, drag and drop and the move buttons change the list, and
 * after an add, a remove or a drop, saveMembers copies the list into _sourceMeasureMembers. On
 * ValidateStep the selection is saved and checked, the next step is chosen from the property,
 * account and config flags, and that step is built with the selected members. populateLV reads
 * both _measureMembers and prevSelectedMemberCodes, so it needs createMeasureMembers to have run
 * and the codes to be set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;
using System.Linq;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class SupplementalTableMeasureMembersStep : BaseStep, FindSourceInterface
    {

        /// <summary>
        /// Resource text appended to the display text of every member whose getIsFM() is true (see
        /// getDisplayText).
        /// </summary>
        private string _textFM = SupplementalTableWizard.ResMgr.GetString("TextFM");

        /// <summary>
        /// Set true in ShowStep when the wizard's provider code matches the built-in provider
        /// constant, and never reset here; when true, saveMembers decides from the selection
        /// whether the property step is needed, and ShowStep skips checkInvalidDims.
        /// </summary>
        public bool isBuiltInFMProvider;
        /// <summary>
        /// Chooses the measure properties step as the next step. ShowStep sets it for the built-in
        /// provider, createMeasureMembers clears it when the provider returns no members, and
        /// saveMembers recomputes it for the built-in provider.
        /// </summary>
        private bool _bPropertyStepPresent = false;
        /// <summary>
        /// True only for the built-in provider; setNextStep and createNextStep use it to pick the
        /// config step over the summary step when neither the property step nor the account step
        /// applies.
        /// </summary>
        private bool _bConfigStepPresent = false;
        /// <summary>
        /// Guards listView_DragOver so a call arriving while another is still inside it returns at
        /// once.
        /// </summary>
        private bool bDragOverBusy = false;

        /// <summary>
        /// Holds the find dialog last opened by btnFind_Click; this class only assigns it.
        /// </summary>
        private FindDialog _fDlg;
        /// <summary>
        /// Whether the query holds a chunk for the cube's account hierarchy; set by
        /// isAccountStepPresent and read by setAccMembers, so setAccMembers returns null until
        /// isAccountStepPresent has run.
        /// </summary>
        private bool _bAccPresent;
        /// <summary>
        /// True when the account hierarchy is in the query and checkLeafMems finds at least one
        /// usable account member.
        /// </summary>
        private bool _bAcc;
        /// <summary>
        /// Last result of isAccountStepPresent, copied by setNextStep; createNextStep uses it to
        /// decide whether to build the accounts step and passes it on to the steps it creates.
        /// </summary>
        private bool _bNextAccount;
        /// <summary>
        /// Result of the last checkTopDown call made by isAccountStepPresent.
        /// </summary>
        private bool _topDown;

        private OlapTable _sourceTable = null;

        /// <summary>
        /// The constructor derives _sourceQuery from this table once; setting this property
        /// afterwards does not change sourceQuery.
        /// </summary>
        public OlapTable sourceTable
        {
            get { return _sourceTable; }
            set { _sourceTable = value; }
        }


        private Query _sourceQuery = null;
        public Query sourceQuery
        {
            get { return _sourceQuery; }
            set { _sourceQuery = value; }
        }

        private Hierarchy _detailSourceHierarchy;
        public Hierarchy detailSourceHierarchy
        {
            get { return _detailSourceHierarchy; }
            set { _detailSourceHierarchy = value; }
        }

        private Hierarchy _measureSourceHierarchy;
        public Hierarchy measureSourceHierarchy
        {
            get { return _measureSourceHierarchy; }
            set { _measureSourceHierarchy = value; }
        }

        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        public SupplementalDataProviderInterface supplementalDataProviderInterface
        {
            get { return _supplementalDataProviderInterface; }
            set { _supplementalDataProviderInterface = value; }
        }


        /// <summary>
        /// Every member offered in the tree, built by createMeasureMembers: members from the query
        /// come first, provider members after them. It stays null when the query has no matching
        /// hierarchy or no navigable members.
        /// </summary>
        private SupplementalDataMeasureMember[] _measureMembers = null;
        /// <summary>
        /// Snapshot of the list view contents in list order, written by saveMembers and handed to
        /// the next steps and to setAccMembers.
        /// </summary>
        private SupplementalDataMeasureMember[] _sourceMeasureMembers = null;

        private SupplementalDataModelEnvironment _sdme;
        public SupplementalDataModelEnvironment sdme
        {
            get { return _sdme; }
            set { _sdme = value; }
        }

        private SupplementalDataUserEnvironment _sdue;
        public SupplementalDataUserEnvironment sdue
        {
            get { return _sdue; }
            set { _sdue = value; }
        }

        /// <summary>
        /// Codes to preselect when populateLV runs; getSelectedMems iterates it, so it must be
        /// non-null before then.
        /// </summary>
        private string[] _prevSelectedMemberCodes = null;
        public string[] prevSelectedMemberCodes
        {
            get { return _prevSelectedMemberCodes; }
            set { _prevSelectedMemberCodes = value; }
        }

        /// <summary>
        /// Members matched from prevSelectedMemberCodes, in the order of the codes; codes with no
        /// match in _measureMembers are dropped.
        /// </summary>
        private SupplementalDataMeasureMember[] _prevSelectedMembers = null;

		/// <summary>
		/// Maps each query member's code to its Member so getDisplayText can show it in the query's
		/// display mode. Dictionary.Add throws on a repeated code, so createMeasureMembers must not
		/// add the same members twice.
		/// </summary>
		private Dictionary<string, Member> _dictFMMemCodes = null;

		/// <summary>
		/// Starts as Code and is replaced by the query hierarchy's displayModeEnum in
		/// createMeasureMembers; getDisplayText uses it for members whose getIsFM() is true.
		/// </summary>
		private MetaDataEntity.DisplayMode _mode = MetaDataEntity.DisplayMode.Code;
		public MetaDataEntity.DisplayMode Mode { get { return _mode; } }
        
        /// <summary>
        /// sourceTable must be non-null because its query is read here. The drag and drop handlers
        /// are wired after InitializeComponent because the controls they attach to are created
        /// there.
        /// </summary>
        public SupplementalTableMeasureMembersStep(OlapTable sourceTable, SupplementalDataProviderInterface supplementalDataProviderInterface
            , Hierarchy detailSourceHierarchy, Hierarchy measureSourceHierarchy
        )
        {
            _sourceTable = sourceTable;
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
			_sourceQuery = sourceTable.getQuery();
            _detailSourceHierarchy = detailSourceHierarchy;
            _measureSourceHierarchy = measureSourceHierarchy;

            _dictFMMemCodes = new Dictionary<string, Member>();
            _mode = MetaDataEntity.DisplayMode.Code;

            InitializeComponent();
            initLVDragDrop();
        }

        /// <summary>
        /// Leaves the table, the query and the hierarchies null; they must be set through the
        /// properties before ShowStep runs, because createMeasureMembers, isAccountStepPresent and
        /// checkTopDown read them without null checks.
        /// </summary>
        public SupplementalTableMeasureMembersStep()
        {
            _sourceTable = null;
            _sourceQuery = null;
            _detailSourceHierarchy = null;
            _measureSourceHierarchy = null;
            _sourceMeasureMembers = null;

            _dictFMMemCodes = new Dictionary<string, Member>();
            _mode = MetaDataEntity.DisplayMode.Code;

            InitializeComponent();
            initLVDragDrop();
        }

        /// <summary>
        /// Disposes the designer container before the base class releases the rest of the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code from the Windows Form Designer

        /// <summary>
        /// Places the available tree with the find, add and remove buttons in the left panel of
        /// splitContainer1 and the member list with the up and down buttons in the right panel, and
        /// hooks this step's ShowStep and ValidateStep events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableMeasureMembersStep));
            this.iLButtons = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._tvAvail = new TreeViewMS.TreeViewMS();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnFind = new System.Windows.Forms.Button();
            this.lblMembers2 = new System.Windows.Forms.Label();
            this.lvMembers = new System.Windows.Forms.ListView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblMembers1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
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
            // 
            // iLButtons
            // 
            this.iLButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iLButtons.ImageStream")));
            this.iLButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.iLButtons.Images.SetKeyName(0, "ArrowAdd.gif");
            this.iLButtons.Images.SetKeyName(1, "ArrowMoveUp.gif");
            this.iLButtons.Images.SetKeyName(2, "ArrowMoveDown.gif");
            this.iLButtons.Images.SetKeyName(3, "ArrowRemove.gif");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._tvAvail);
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvMembers);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            // 
            // _tvAvail
            // 
            this._tvAvail.AllowDrop = true;
            resources.ApplyResources(this._tvAvail, "_tvAvail");
            this._tvAvail.FullRowSelect = true;
            this._tvAvail.isAllDescendents = false;
            this._tvAvail.ItemHeight = 16;
            this._tvAvail.Name = "_tvAvail";
            this._tvAvail.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("_tvAvail.SelectedNodes")));
            this._tvAvail.ShowLines = false;
            this._tvAvail.ShowPlusMinus = false;
            this._tvAvail.ShowRootLines = false;
            this._tvAvail.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvAvail_AfterSelect);
            this._tvAvail.GotFocus += new System.EventHandler(this._tvAvail_GotFocus);
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.btnRemove);
            this.splitContainer3.Panel2.Controls.Add(this.btnAdd);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.ImageList = this.iLButtons;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.ImageList = this.iLButtons;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnFind);
            this.panel2.Controls.Add(this.lblMembers2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // lblMembers2
            // 
            resources.ApplyResources(this.lblMembers2, "lblMembers2");
            this.lblMembers2.Name = "lblMembers2";
            // 
            // lvMembers
            // 
            this.lvMembers.AllowDrop = true;
            resources.ApplyResources(this.lvMembers, "lvMembers");
            this.lvMembers.FullRowSelect = true;
            this.lvMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMembers.Name = "lvMembers";
            this.lvMembers.SmallImageList = this.ilDimensions;
            this.lvMembers.UseCompatibleStateImageBehavior = false;
            this.lvMembers.View = System.Windows.Forms.View.Details;
            this.lvMembers.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
            this.lvMembers.SelectedIndexChanged += new System.EventHandler(this.lvMembers_SelectedIndexChanged);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnUp);
            this.splitContainer2.Panel2.Controls.Add(this.btnDown);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.ImageList = this.iLButtons;
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.ImageList = this.iLButtons;
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblMembers1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblMembers1
            // 
            resources.ApplyResources(this.lblMembers1, "lblMembers1");
            this.lblMembers1.Name = "lblMembers1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // SupplementalTableMeasureMembersStep
            // 
            this.Controls.Add(this.panel1);
            this.Name = "SupplementalTableMeasureMembersStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalTableMeasureMembersStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalTableMeasureMembersStep_ValidateStep);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The tree and the list share one DragDrop, DragEnter and ItemDrag handler each; the
        /// handlers tell the two apart by the type of the sender. DragOver is wired only on the
        /// list, in InitializeComponent.
        /// </summary>
        private void initLVDragDrop()
        {
            this._tvAvail.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this._tvAvail.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            this._tvAvail.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);

            this.lvMembers.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.lvMembers.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            this.lvMembers.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);

        }

        /// <summary>
        /// Multi-select tree: SelectedNodes, not only SelectedNode, decides what gets added. Every
        /// top-level node is cast to SuppDataMemberTreeNode when looked up.
        /// </summary>
        private TreeViewMS.TreeViewMS _tvAvail;
        private ImageList iLButtons;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer3;
        private Button btnRemove;
        private Button btnAdd;
        private Panel panel2;
        private Label lblMembers2;
        private SplitContainer splitContainer2;
        private Button btnUp;
        private Button btnDown;
        public ListView lvMembers;
        private Panel panel3;
        private Label lblMembers1;
        private Panel panel1;
        private Button btnFind;
        private System.ComponentModel.IContainer components;

        #region Step Logic and Event Handlers
        /// <summary>
        /// Runs each time the wizard shows this step: it sets the titles and navigation, fills the
        /// tree if it is still empty and, when nothing is selected yet, blocks Next and Finish.
        /// </summary>
        private void SupplementalTableMeasureMembersStep_ShowStep(object sender, EventArgs e)
        {

            this.Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasureMembersStepTitle");
            this.Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasureMembersStepTitle2");

            // Back always returns to the measure step.
            this.PreviousStep = Constants.SuppTableMeasureStep;

            // Only the built-in provider gets the property and config steps up front; for other
            // providers both flags keep whatever value they already had.
            if (((SupplementalTableWizard)this.Wizard).supplementalDataProviderCode == View.Constants.FMSupplementalDataProviderCode)
            {
                this.isBuiltInFMProvider = true;
                this._bPropertyStepPresent = true;
                this._bConfigStepPresent = true;
            }

            // Called before populateTV; createMeasureMembers may clear the property flag and call
            // setNextStep again, so the later call decides the final NextStep.
            setNextStep();
            this.Wizard.BackEnabled = true;

            helpDisplayTopic = Constants.HelpTopic_WizSuppMeasures;

            // populateTV builds the tree only while it has no nodes, so showing the step again
            // keeps the earlier tree and its italic marks.
            populateTV();

            // An empty list means nothing can go on, so closing the wizard prompts the user
            // instead of closing quietly.
            if (lvMembers.Items.Count <= 0)
            {
                this.Wizard.NextEnabled = false;
                this.Wizard.disableFinishButton();
                this.Wizard.AllowClose = AllowClose.AskIfNotFinish;

                if (!this.isBuiltInFMProvider)
                {
                    // For other providers the detail step checks the two hierarchies; the user may
                    // abort the whole wizard from here.
                    checkInvalidDims();
                }               
            }
        }

        /// <summary>
        /// Builds _measureMembers from the query's measure hierarchy plus the provider's members.
        /// It returns early, leaving _measureMembers null, when the query lacks the hierarchy or it
        /// has no navigable members; createSuppDataMemberTreeNodes treats that null as an empty
        /// list.
        /// </summary>
        private void createMeasureMembers()
        {
            Cube cube = sourceQuery.cube;
            QueryHierarchy qh = sourceQuery.getQueryHierarchy(this.measureSourceHierarchy.dimensionTypeId);
            if (qh == null)
                return;

            Member[] navigableMembers = qh.getNavigableMembersFlat(cube, sourceQuery);

            // Taken before the empty check, so the query's display mode applies even when no
            // members are found.
            _mode = qh.displayModeEnum;

            if (navigableMembers == null || navigableMembers.Length == 0)
                return;
            else
            {
                Dictionary<int, Member> navigableMembersDictionary;  // key=mem.getOrdinal, value = mem
                ArrayList measureMembersList = new ArrayList() ;
                // isTimeDimension is true only when dimensionTypeRole equals 1.
                bool isTimeDimension = (this.measureSourceHierarchy.dimensionTypeRole == 1) ? true : false;

                bool isFloatingTimeMemberRuleDifferent = false;
                List<Member> MembersOfSameLevel = new List<Member>();
                Hierarchy timeHier = this.sourceQuery.cube.getTimeHierarchy();
                // The same-level rule applies only when the measure hierarchy is the cube's time
                // hierarchy and the query hierarchy says its floating time rule is editable.
                if (timeHier != null && this.measureSourceHierarchy.dimensionTypeCode.Equals(timeHier.dimensionTypeCode))
                    isFloatingTimeMemberRuleDifferent = qh.isFloatingTimeRuleEditable();

                if (isFloatingTimeMemberRuleDifferent)
                {
                    // The allowed set is every member on the level of the time hierarchy's read
                    // default member.
                    Member floatingMember = timeHier.getReadDefault();
                    Member[] floatingMembersSameLevel = timeHier.getMembersOfSameLevel(floatingMember);
                    MembersOfSameLevel.AddRange(floatingMembersSameLevel);
                }

                navigableMembersDictionary = new Dictionary<int, Member>(navigableMembers.Length);
                // Only server members are kept. Under the floating time rule a member must also
                // lie on the read default's level; otherwise a member with children, when parents
                // in the query are not writable, is dropped only if isTimeDimension is true and
                // its AccountMember cast has writeableAccountType false. The cast runs only when
                // isTimeDimension is true, because && short-circuits.
                foreach (Member m in navigableMembers)
                {
                    if (m.isServer())
                    {
                        if (isFloatingTimeMemberRuleDifferent)
                        {
                            if (!MembersOfSameLevel.Contains(m))
                                continue;
                        }
                        else if (this.measureSourceHierarchy.hasChildren(m) && !this.sourceQuery.parentsAreWritable(this.measureSourceHierarchy))
                        {
                            if (isTimeDimension && !((AccountMember)m).writeableAccountType)
                                continue;
                        }                        
                        // Keyed by Id, so a repeated Id in navigableMembers throws here.
                        navigableMembersDictionary.Add(m.Id, m);
                    }
                }

                // pre-fetch short names and stash them away
                this.measureSourceHierarchy.fetchMemberStrings(navigableMembersDictionary.Keys.ToArray<int>());

                // The strings fetched just above are read here through Name and Description. Every
                // query member gets the Total and Average column operations together, the Always
                // edit rule and the Number value type.
                foreach (Member m in navigableMembersDictionary.Values)
                {
                    int columnOps = Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember.ColumnOperation_Total |
                                    Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember.ColumnOperation_Average;
                    int editRule = Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember.EditRule_Always;
                    int valueType = Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember.ValueType_Number;
                    // This can throw on a second run for the same codes, because the dictionary is
                    // never cleared; populateTV calls this method only while the tree is empty.
                    _dictFMMemCodes.Add(m.Code, m);
                    measureMembersList.Add(new Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember(m.Code, m.Name, m.Description
                                                                                                                , columnOps, editRule, valueType, null, true));
                }
                               
                // Provider members are added only when a provider was given; without one, the
                // property flag set in ShowStep is left as it is.
                if (_supplementalDataProviderInterface != null)
				{
					if (Wizard != null)
					{
						// The model and user environments are refreshed from the wizard when one
						// is attached; otherwise the values set through the properties are passed
						// on.
						_sdme = ((SupplementalTableWizard)Wizard).getSupplementalDataModelEnvironment();
						_sdue = ((SupplementalTableWizard)Wizard).getSupplementalDataUserEnvironment();
					}
					SupplementalDataHierarchy sdhDetail = new SupplementalDataHierarchy(_detailSourceHierarchy.dimensionTypeCode, _detailSourceHierarchy.dimensionTypeRole, _detailSourceHierarchy.dimensionDTO.code, _detailSourceHierarchy.Code);
					SupplementalDataHierarchy sdhMeasure = new SupplementalDataHierarchy(_measureSourceHierarchy.dimensionTypeCode, _measureSourceHierarchy.dimensionTypeRole, _measureSourceHierarchy.dimensionDTO.code, _measureSourceHierarchy.Code);
					SupplementalDataMeasureMember[] measureDimensionMembers = _supplementalDataProviderInterface
						.getMeasureDimensionMembers(sdme, sdhMeasure, sdhDetail, sdue);

					// When the provider has no members of its own, the property step is skipped
					// and the next step is picked again from the remaining flags.
					if (measureDimensionMembers == null || measureDimensionMembers.Length == 0)
					{
						_bPropertyStepPresent = false;
						setNextStep();
					}
					else
					{
						for (int j = 0; j < measureDimensionMembers.Length; j++)
						{
							measureMembersList.Add(measureDimensionMembers[j]);
						}
					}
				}
				// Converts to a typed array so the tree builder and the later steps receive
				// SupplementalDataMeasureMember[].
				_measureMembers = (Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember[])measureMembersList.ToArray(typeof(Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember));
			}

        }

        /// <summary>
        /// For a member with getIsFM() true, it looks up the query Member by code and uses that
        /// member's display string in _mode (not the mode argument), plus _textFM; if no query
        /// member matches, the raw code plus _textFM is shown. Any other member formats itself with
        /// the given mode.
        /// </summary>
        public string getDisplayText(SupplementalDataMeasureMember mem, MetaDataEntity.DisplayMode mode)
        {
            if (mem.getIsFM())
            {
                Member fmMember;
                if (_dictFMMemCodes.TryGetValue(mem.code, out fmMember))
                    return fmMember.getDisplayString(_mode, false) + _textFM;
                return mem.code + _textFM;
            }
            return mem.getDisplayString(mem, mode);
        }

        /// <summary>
        /// Picks NextStep in this order: the measure properties step, then the accounts step, then
        /// the config step, then the summary step. isAccountStepPresent runs first in every case
        /// because it refreshes _bAccPresent, _bAcc and _topDown, which setAccMembers and
        /// createNextStep read later.
        /// </summary>
        private void setNextStep()
        {
            bool nextAccount = isAccountStepPresent();
            if (nextAccount)
                _bNextAccount = true;
            else
                _bNextAccount = false;

            if (!_bPropertyStepPresent)
            {
                if (nextAccount)
                    this.NextStep = Constants.SuppTableAccStep;
                else if (_bConfigStepPresent)
                    this.NextStep = Constants.SuppTableConfigStep;
                else
                    this.NextStep = Constants.SuppTableSummStep;
            }
            else
                this.NextStep = Constants.SuppTableMeasurePropsStep;
        }

        /// <summary>
        /// Returns true only when the account hierarchy is in the query, checkLeafMems finds a
        /// usable account member, the workflow is not top-down, and neither the measure hierarchy
        /// nor the detail hierarchy is the account hierarchy. Example: when the measure hierarchy
        /// is the account hierarchy, it returns false even if every other condition holds.
        /// </summary>
        public bool isAccountStepPresent()
        {
            Hierarchy accountHierarchy = _sourceQuery.cube.getAccountHierarchy();
            bool accRelated = false;
            // A query with no chunk for the account dimension type means no account members to
            // supplement.
            if (_sourceQuery.getQueryChunkContainingHierarchy(accountHierarchy.dimensionTypeId) == null)
                _bAccPresent = false;
            else
                _bAccPresent = true;

            // if the acc is related, only then will the account members be checked
            if (_bAccPresent && checkLeafMems())
            {
                _bAcc = true;
            }
            else
            {
                // acc is not related
                _bAcc = false;
            }

            // checkTopDown runs whether or not the account hierarchy is present, so its side
            // effect on the wizard's topDown flag happens on every call.
            _topDown = checkTopDown();

            // only if we have ACC, the measure dimension is not ACC and everything's not TD, will the account dimension be present.
            if (!_bAcc || this._measureSourceHierarchy.dimensionTypeId == accountHierarchy.dimensionTypeId
                || _topDown || this._detailSourceHierarchy.dimensionTypeId == accountHierarchy.dimensionTypeId)
            {
                accRelated = false;
            }
            else
            {
                accRelated = true;
            }

            return accRelated;
        }

        /// <summary>
        /// Asks the detail step which dimensions are invalid for these two hierarchies. A null
        /// answer shows nothing; otherwise the user gets a Yes/No prompt and No aborts the wizard.
        /// </summary>
        private void checkInvalidDims()
        {
            string invalidDims = ((SupplementalTableDetailStep)this.Wizard.GetStep(Constants.SuppTableDetailStep)).
                                    checkInvalidDims(_detailSourceHierarchy, _measureSourceHierarchy);

            String errMsg = String.Format(SupplementalTableWizard.ResMgr.GetString(Constants.SuppProviderInvalidDims), invalidDims);

            if (invalidDims != null)
            {
                if (AppMessageBox.Show(errMsg, null, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.No)
                    abortWizard();
            }

        }

        /// <summary>
        /// Finishing from this step hands over to the wizard's own finish logic.
        /// </summary>
        protected override void OnFinish()
        {
            ((SupplementalTableWizard)this.Wizard).OnFinish();
        }

        /// <summary>
        /// Reads the crossing at query coordinate (0, 0) in ReadComplete mode and takes the member
        /// of the first tuple whose dimension type matches the detail hierarchy; if none matches,
        /// null is passed on. Returns true for TopDown or HybridTopDown and then also sets the
        /// wizard's topDown flag, which this method never sets back to false. Without a target
        /// provider the answer is false.
        /// </summary>
        public bool checkTopDown()
        {
            TupleHM[] crossingMems = sourceQuery.getCrossing(new QueryCoordinate(0, 0), Model.Constants.CrossingQueryMode.ReadComplete, false);
            Member mem = null;
            foreach (TupleHM tmp in crossingMems)
            {
                if (tmp.hierarchy.dimensionTypeId == _detailSourceHierarchy.dimensionTypeId)
                {
                    mem = tmp.member;
                    break;
                }
            }
            TargetProviderInterface tpi = sourceQuery.serverProvider.getTPI();
            if (tpi != null)
            {
                Model.Constants.WorkflowMethod wm = tpi.getWorkflowMethod(mem);
                if (wm == Model.Constants.WorkflowMethod.TopDown || wm == Model.Constants.WorkflowMethod.HybridTopDown)
                {
                    if (Wizard != null)
                        ((SupplementalTableWizard)Wizard).topDown = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts the buttons into add mode with everything disabled until a selection is made, then
        /// builds the tree once.
        /// </summary>
        public void populateTV()
        {
            this.btnAdd.Enabled = false;
            this.btnUp.Enabled = false;
            this.btnDown.Enabled = false;
            this.btnRemove.Enabled = false;
            //show add funtionality
            this.btnRemove.Visible = false;
            this.btnAdd.Visible = true;

            // The list uses the details view with its header hidden, so it needs exactly one
            // column, as wide as the list, for the item text to show; it is added only on the
            // first call.
            if (lvMembers.Columns.Count <= 0)
            {
                ColumnHeader ch = new ColumnHeader();
                ch.Width = lvMembers.ClientRectangle.Width;
                lvMembers.Columns.Add(ch);
            }

            if (_tvAvail.Nodes.Count <= 0)
            {
                createMeasureMembers();
                addMembers(_tvAvail, createSuppDataMemberTreeNodes(_measureMembers));
                
                // Scrolls to the first node and gives the tree focus, which fires
                // _tvAvail_GotFocus and sets the add button from the current selection.
                if (_tvAvail.Nodes.Count > 0)
                {
                    _tvAvail.BeginUpdate();
                    _tvAvail.Nodes[0].EnsureVisible();
                    _tvAvail.EndUpdate();
                    _tvAvail.Focus();
                }
            }
        }

        /// <summary>
        /// Wraps each member in a tree node labelled by getDisplayText and gives it an explicit
        /// regular font, the mark for a member not yet selected; any font the node already had is
        /// disposed first. A null array gives an empty result.
        /// </summary>
        private SuppDataMemberTreeNode[] createSuppDataMemberTreeNodes(SupplementalDataMeasureMember[] members)
        {
            if (members == null)
            {
                return new SuppDataMemberTreeNode[0];
            }

            ArrayList l = new ArrayList();

            foreach (SupplementalDataMeasureMember mem in members)
            {
                SuppDataMemberTreeNode treeNode = new SuppDataMemberTreeNode(mem);
                treeNode.Text = getDisplayText(treeNode.sdmember, this._mode);

                Font currentFont = treeNode.NodeFont;

                if (currentFont != null)
                    currentFont.Dispose();

                Font newFont = new Font(_tvAvail.Font, FontStyle.Regular);

                treeNode.NodeFont = newFont;

                l.Add(treeNode);
            }

            SuppDataMemberTreeNode[] ret = new SuppDataMemberTreeNode[l.Count];
            l.CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// Builds list items for the given members and marks each member's tree node italic, so the
        /// tree must already be filled for the marks to appear. A member with no tree node is still
        /// added to the list.
        /// </summary>
        private SuppDataMemberListNode[] createSuppDataMemberListNodes(SupplementalDataMeasureMember[] members)
        {
            ArrayList l = new ArrayList();

            // Get all avail measure members which exists in the measure in rows and disable them in TreeView
            foreach (SupplementalDataMeasureMember mem in members)
            {
                SuppDataMemberListNode lstNode = new SuppDataMemberListNode(mem);
                lstNode.Text = getDisplayText(lstNode.sdmember, this._mode);
                l.Add(lstNode);

                TreeNode node = getTreeNodeforMember(lstNode.sdmember);
                if (node != null)
                {
                    Font currentFont = node.NodeFont;
                    Font newFont = new Font(_tvAvail.Font, FontStyle.Italic);

                    node.NodeFont = newFont;
                    currentFont.Dispose();
                }
            }

            // Repaints the tree so the new italic fonts show at once.
            _tvAvail.Invalidate();

            SuppDataMemberListNode[] ret = new SuppDataMemberListNode[l.Count];
            l.CopyTo(ret);
            return ret;
        }        

        private void addMembers(ListView lv, SuppDataMemberListNode[] sdmlns)
        {       
            // Items are appended in array order after any items already in the list.
            lv.Items.AddRange(sdmlns);
        }

        private void addMembers(TreeView tv, SuppDataMemberTreeNode[] sdmtns)
        {
            addRangeTreeView(tv, sdmtns);
        }

        /// <summary>
        /// Sets the tree's own font to italic before adding the nodes, and a null array adds
        /// nothing. The nodes keep their explicit regular font, and the fonts created later derive
        /// from the tree font with the style set explicitly.
        /// </summary>
        private void addRangeTreeView(TreeView tv, SuppDataMemberTreeNode[] smtns)
        {
            if (smtns != null)
            {
                tv.Font = new Font(tv.Font, System.Drawing.FontStyle.Italic);
                tv.Nodes.AddRange(smtns);
            }
        }

        /// <summary>
        /// Fills the list from prevSelectedMemberCodes only while the list is empty, so an existing
        /// selection is never replaced. It does not call saveMembers, so _sourceMeasureMembers
        /// follows the list only after the next add, remove, drop or validation.
        /// </summary>
        public void populateLV()
        {
            if (lvMembers.Items.Count <= 0)
            {
                getSelectedMems();

                addMembers(lvMembers, createSuppDataMemberListNodes(_prevSelectedMembers));

                setSelectedMems();
            }
        }

        /// <summary>
        /// Matches each previous code to the first member in _measureMembers with the same code.
        /// Example: codes [B, A, X] against members [A, B] give [B, A]; X has no match and is
        /// dropped.
        /// </summary>
        private void getSelectedMems()
        {
            ArrayList l = new ArrayList();

            foreach (string code in this._prevSelectedMemberCodes)
            {
                for (int j = 0; j < _measureMembers.Length; j++)
                {
                    SupplementalDataMeasureMember mm = _measureMembers[j];
                    if (mm.code == code)
                    {
                        l.Add(mm);
                        break;
                    }
                }
            }

            _prevSelectedMembers = new SupplementalDataMeasureMember[l.Count];
            l.CopyTo(_prevSelectedMembers);
        }

        private void setSelectedMems()
        {
            foreach (SupplementalDataMeasureMember sdm in _prevSelectedMembers)
            {
                SuppDataMemberTreeNode node = getTreeNodeforMember(sdm);
                if (node != null)
                {
                    Font currentNodeFont = node.NodeFont;
                    Font newNodeFont = new Font(_tvAvail.Font, FontStyle.Italic);

                    node.NodeFont = newNodeFont;
                    currentNodeFont.Dispose();
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Linear search of the top-level tree nodes by member code; returns the first match or
        /// null.
        /// </summary>
        private SuppDataMemberTreeNode getTreeNodeforMember(SupplementalDataMeasureMember sm)
        {
            foreach (TreeNode node in _tvAvail.Nodes)
            {
                if (((SuppDataMemberTreeNode)node).sdmember.code == sm.code)
                    return (SuppDataMemberTreeNode)node;
            }
            return null;
        }

        /// <summary>
        /// Next is enabled exactly when the list holds at least one item; an empty list also
        /// disables Finish, while a non-empty one leaves Finish as it was.
        /// </summary>
        private void setBtnNext()
        {
            if (lvMembers.Items.Count <= 0)
            {
                this.Wizard.NextEnabled = false;
                this.Wizard.disableFinishButton();
            }
            else
                this.Wizard.NextEnabled = true;
        }

        /// <summary>
        /// Used when the step is hosted outside a wizard: the top-level control of the sender's
        /// parent is cast to TableProperties and told to update its OK button.
        /// </summary>
        private void setBtnOK(object sender)
        {
            if (sender is Button)
                ((TableProperties)((Button)sender).Parent.TopLevelControl).setOK();
            else if (sender is TreeView)
                ((TableProperties)((TreeView)sender).Parent.TopLevelControl).setOK();
            else if (sender is ListView)
                ((TableProperties)((ListView)sender).Parent.TopLevelControl).setOK();
        }

        /// <summary>
        /// Searches only the available tree, not the selected list.
        /// </summary>
        public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
        {
			return Helper.goToMember(this._tvAvail, member, matchWholeWord, ignoreCase);
		}
        #endregion

        #region Event Handlers Common to TreeView and ListView
        /// <summary>
        /// Opens the find dialog without blocking; making it an owned form of the top-level Form
        /// keeps it above that form.
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            FindDialog findDialog = new FindDialog(this);

            Control topLevelControl = this.TopLevelControl;
            if (topLevelControl is Form)
            {
                ((Form)topLevelControl).AddOwnedForm(findDialog);
            }

            _fDlg = findDialog;
            findDialog.Show();
        }
        #endregion 

        #region TreeView Event Handlers
        /// <summary>
        /// Appends the tree's selected nodes to the end of the list, updates Next or OK depending
        /// on whether a wizard hosts the step, and saves the selection last so the snapshot
        /// includes the new items.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (_tvAvail.SelectedNode == null)
                return;

            moveAvailTreeItemToList(_tvAvail, this.lvMembers, this.lvMembers.Items.Count);

            if (this.Wizard != null)
                setBtnNext();
            else
                setBtnOK(sender);
          
            _tvAvail.Focus();
            saveMembers();

        }

        /// <summary>
        /// Returns the list's selected items to the tree, then updates the buttons and the saved
        /// selection the same way btnAdd_Click does.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvMembers.SelectedItems == null)
                return;

            moveListItemsToAvailTree(lvMembers);

            if (this.Wizard != null)
                setBtnNext();
            else
                setBtnOK(sender);
            saveMembers();
        }


        /// <summary>
        /// Focus on the tree switches the shared button slot from remove to add. Add is disabled
        /// only when SelectedNodes exists and is empty; a null SelectedNodes leaves it enabled.
        /// </summary>
        private void _tvAvail_GotFocus(object sender, EventArgs e)
        {     
            this.btnRemove.Enabled = false;
            this.btnRemove.Visible = false;
            this.btnAdd.Visible=true;
            this.btnUp.Enabled = false;
            this.btnDown.Enabled = false;

            if (this._tvAvail.SelectedNodes != null && this._tvAvail.SelectedNodes.Count <= 0)
                this.btnAdd.Enabled = false;
            else
                this.btnAdd.Enabled = true;

        }

        /// <summary>
        /// Add is enabled whenever at least one tree node is selected.
        /// </summary>
        private void _tvAvail_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this._tvAvail.SelectedNodes.Count <= 0)
                this.btnAdd.Enabled = false;
            else
                this.btnAdd.Enabled = true;
        }

        #endregion

        #region ListView Event Handlers

        /// <summary>
        /// A selection in the list switches the shared slot to remove. Up is enabled when the first
        /// selected item is not at index 0, and Down when the last selected item is not the last
        /// row. Example: with 3 items and only index 2 selected, Up is enabled and Down is
        /// disabled; with a single item both stay disabled.
        /// </summary>
        private void lvMembers_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            this.btnAdd.Enabled = false;
            this.btnAdd.Visible = false;
            this.btnRemove.Visible = true;

            // Case if only 1 item has been added, up and down needs to be disabled
            if (lvMembers.Items.Count == 1)
            {
                this.btnUp.Enabled = false;
                this.btnDown.Enabled = false;

                if (lvMembers.SelectedItems.Count <= 0)
                    this.btnRemove.Enabled = false;
                else
                    this.btnRemove.Enabled = true;
            }
            else
            {
                if (lvMembers.SelectedItems.Count <= 0)
                {
                    this.btnUp.Enabled = false;
                    this.btnDown.Enabled = false;
                    this.btnRemove.Enabled = false;
                }
                else
                {
                    this.btnRemove.Enabled = true;
                    if (lvMembers.SelectedItems[0].Index > 0)
                        this.btnUp.Enabled = true;
                    else
                        this.btnUp.Enabled = false;

                    // BTNDOWN
                    if (lvMembers.SelectedItems[lvMembers.SelectedItems.Count - 1].Index < lvMembers.Items.Count - 1)
                        this.btnDown.Enabled = true;
                    else
                        this.btnDown.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Moves the selected items up by one place. Reordering does not call saveMembers, so
        /// ValidateStep's own save is what carries the new order into _sourceMeasureMembers.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            Helper.listViewMoveItemUp(this.lvMembers, 1, true);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            Helper.listViewMoveItemDown(this.lvMembers, 1, true);
        }
        #endregion

        #region Drag and Drop EventHandlers
        /// <summary>
        /// Drag payload that carries the dragged item together with the control it came from; the
        /// drop and enter handlers decide the direction from source.
        /// </summary>
        private class ListViewTransferObject
        {
            public object data;
            public object source;
            public ListViewTransferObject(object data, object source)
            {
                this.data = data;
                this.source = source;
            }
        }

        /// <summary>
        /// A drop on the tree returns the source list's selected items; a drop on the list inserts
        /// the tree's selected nodes at the row under the pointer. The finally block updates the
        /// buttons, focuses the target and saves the selection even when the move throws.
        /// </summary>
        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            ListViewTransferObject data = (ListViewTransferObject)e.Data.GetData(typeof(ListViewTransferObject));

            // Retrieve the client coordinates of the drop location.
            Point targetPoint = ((Control)sender).PointToClient(new Point(e.X, e.Y));

            try
            {
                // Move ListView items back to the TreeView
                if (sender is TreeViewMS.TreeViewMS)
                {
                    // Only a list can be the source of a drop on the tree; anything else dropped
                    // there moves nothing.
                    if (data.source is System.Windows.Forms.ListView)
                    {
                        ListView sourceListView = (System.Windows.Forms.ListView)data.source;
                        moveListItemsToAvailTree(sourceListView);
                    }
                }
                else if (sender is ListView)
                {
                    // The target for the TreeView item to drop.
                    ListView targetListView = (ListView)sender;
                    // The screen point was converted to client coordinates above because GetItemAt
                    // expects client coordinates.
                    ListViewItem targetListViewItem = targetListView.GetItemAt(targetPoint.X, targetPoint.Y);


                    int targetIndex;

                    // Dropping below the last row or on an empty list appends: both branches give
                    // Items.Count, which is 0 for an empty list.
                    if (targetListViewItem == null)
                    {
                        //Append the dragged node to end if it is dropped outside the range of already added nodes
                        if (targetListView.Items.Count == 0)
                            targetIndex = 0;
                        else
                            targetIndex = targetListView.Items.Count;
                    }
                    else
                        targetIndex = targetListViewItem.Index;

                    if (data.source is TreeViewMS.TreeViewMS)
                    {

                        ListView targetLV = (ListView)sender;
                        moveAvailTreeItemToList((TreeViewMS.TreeViewMS)data.source, targetLV, targetIndex);
                    }
                    
                    // Re-evaluates the add button for the tree's current selection after the move.
                    _tvAvail_AfterSelect(_tvAvail, new TreeViewEventArgs(_tvAvail.SelectedNode));

                }
            }
            finally
            {
                if (this.Wizard != null)
                    setBtnNext();
                else
                    setBtnOK(sender);
                ((Control)sender).Focus();
                saveMembers();
            }
        }


        /// <summary>
        /// Sets the allowed effect for a drag entering either control. A drag from the tree onto
        /// itself is refused, a drag from the list onto the tree and from the tree onto the list is
        /// a Move, and any other payload gets None. Exceptions are traced and the effect keeps
        /// whatever value it had reached.
        /// </summary>
        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            try
            {
                // Drags that carry no ListViewTransferObject, such as those from other
                // applications, keep the effect None.
                if (!e.Data.GetDataPresent(typeof(ListViewTransferObject)))
                    return;

                ListViewTransferObject transferObject = (ListViewTransferObject)e.Data.GetData(typeof(ListViewTransferObject));
                if (sender is TreeViewMS.TreeViewMS && transferObject.source is TreeViewMS.TreeViewMS)
                {
                    return;
                }
                else if (sender is TreeViewMS.TreeViewMS)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else if (transferObject.source is TreeViewMS.TreeViewMS)
                {
                    e.Effect = DragDropEffects.Move;
                    ListView listView = (ListView)sender;

                    foreach (TreeNode node in ((TreeViewMS.TreeViewMS)transferObject.source).SelectedNodes)
                    {
                        if (node is SuppDataMemberTreeNode)
                        {
                            SuppDataMemberListNode lvNode = new SuppDataMemberListNode(((SuppDataMemberTreeNode)node).sdmember);
                            if (checkIfPresent(lvNode))
                                return;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Starts a move drag from either control. A tree node that is dragged without being
        /// selected becomes the selected node first, because the drop moves the tree's selected
        /// nodes rather than the dragged item.
        /// </summary>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            object item = null;
            item = e.Item;

            // If it is a TreeViewItem
            if (sender == _tvAvail && !_tvAvail.SelectedNodes.Contains(e.Item))
                _tvAvail.SelectedNode = (TreeNode)e.Item;

            if (item != null)
                DoDragDrop(new ListViewTransferObject(item, sender), DragDropEffects.Move);

        }

        /// <summary>
        /// Scrolls the list so the row under the pointer stays visible while dragging over it.
        /// </summary>
        private void listView_DragOver(object sender, DragEventArgs e)
        {

            if (bDragOverBusy)
                return;

            ListView targetListView;
            targetListView = (ListView)sender;
            try
            {
                bDragOverBusy = true;
                Point targetPoint = targetListView.PointToClient(new Point(e.X, e.Y));
                ListViewItem targetListViewItem = targetListView.GetItemAt(targetPoint.X, targetPoint.Y);

                if (targetListViewItem != null)
                    targetListViewItem.EnsureVisible();
            }
            finally
            {
                bDragOverBusy = false;
            }

        }
        #endregion

        #region TreeView and ListView Modify Controls and Manipulation Methods

        /// <summary>
        /// Copies the selection into an array first because removing items changes SelectedItems
        /// during the loop. Each item's tree node goes back to a regular font and the item is
        /// removed; an exception is traced and swallowed, and items handled before it stay moved.
        /// </summary>
        private void moveListItemsToAvailTree(ListView lvSrc)
        {
            try
            {
                ListViewItem[] items = new ListViewItem[lvSrc.SelectedItems.Count];
                lvSrc.SelectedItems.CopyTo(items, 0);

                foreach (ListViewItem item in (new ArrayList(items)))
                {    
                    SuppDataMemberListNode n = (SuppDataMemberListNode)item;
                    TreeNode node = getTreeNodeforMember(n.sdmember);
                    if (node != null)
                    {
                        Font currentNodeFont = node.NodeFont;

                        Font newNodeFont = new Font(_tvAvail.Font, FontStyle.Regular);

                        node.NodeFont = newNodeFont;
                        currentNodeFont.Dispose();
                    }

                    lvSrc.Items.Remove(item);
                }
                _tvAvail.Focus();
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
            }
        }

        // Moves a Member from the TreeView to the ListView
        private void moveAvailTreeItemToList(TreeViewMS.TreeViewMS tvMS, ListView lvDest, int nInsertIndex)
        {
            try
            {
                // Walks the selected nodes backwards and inserts each one at the same index, so
                // they end up in forward order. Example: selected [A, B, C] at index 2 inserts C,
                // then B, then A at 2, leaving A, B and C at rows 2 to 4. Members whose code is
                // already in the list are skipped and their nodes keep their current font.
                for (int i = tvMS.SelectedNodes.Count - 1; i >= 0; i--)
                {
                    SuppDataMemberTreeNode n2 = (SuppDataMemberTreeNode)tvMS.SelectedNodes[i];
                    SuppDataMemberListNode n = new SuppDataMemberListNode(n2.sdmember);
                    n.Text = n2.Text;

                    if (!checkIfPresent(n))
                    {
                        lvDest.Items.Insert(nInsertIndex, n);

                        Font currentNodeFont = n2.NodeFont;
                        Font newNodeFont = new Font(_tvAvail.Font, FontStyle.Italic);

                        n2.NodeFont = newNodeFont;
                        currentNodeFont.Dispose();
                    }

                }
                _tvAvail.Invalidate();
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Compares by member code against lvMembers only, whatever list a caller is inserting
        /// into.
        /// </summary>
        private bool checkIfPresent(SuppDataMemberListNode sdmln)
        {

            for (int k = 0; k < lvMembers.Items.Count; k++)
            {
                if (((SuppDataMemberListNode)lvMembers.Items[k]).sdmember.code == sdmln.sdmember.code)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Step Event Handlers

        /// <summary>
        /// Saves first so the returned array reflects the list as it is now.
        /// </summary>
        public SupplementalDataMeasureMember[] getMeasureMembers()
        {
            this.saveMembers();
            return _sourceMeasureMembers;
        }

        /// <summary>
        /// Relies on _bAccPresent from the last isAccountStepPresent call. When the measure
        /// hierarchy is the account hierarchy, it returns the account members whose codes match the
        /// selected measures, skipping codes that match nothing. When the detail hierarchy is the
        /// account hierarchy, it returns every navigable server account that has no children, or
        /// all of them when parents are writable, and sets isEverythingSupplemented. In every other
        /// case it returns null.
        /// </summary>
        public Member[] setAccMembers(out bool isEverythingSupplemented)
        {
            if (_bAccPresent)
            {
                Cube oCube = _sourceQuery.cube;
                Hierarchy accountHierarchy = oCube.getAccountHierarchy();
                if (this._measureSourceHierarchy.dimensionTypeId == accountHierarchy.dimensionTypeId)
                {
                    ArrayList arrAcc = new ArrayList();
                    // Iterates _sourceMeasureMembers, so saveMembers must have run before this
                    // branch is reached.
                    foreach (SupplementalDataMeasureMember measure in this._sourceMeasureMembers)
                    {
						Member accountMember = accountHierarchy.getMember(measure.code);
						if (accountMember != null)
							arrAcc.Add(accountMember);
                    }
                    Member[] accounts = new Member[arrAcc.Count];
                    arrAcc.CopyTo(accounts);

                    isEverythingSupplemented = false;

                    return accounts;
                }
                else if (this._detailSourceHierarchy.dimensionTypeId == accountHierarchy.dimensionTypeId)
                {
                    isEverythingSupplemented = true;

                    Member[] accServerAll = sourceQuery.getQueryHierarchy(accountHierarchy.dimensionTypeId).getNavigableMembersFlat(oCube, sourceQuery);

                    ArrayList arrAccServer = new ArrayList();

                    foreach (Member m in accServerAll)
                    {
                        if (m.isServer())
                            if (!accountHierarchy.hasChildren(m) || sourceQuery.parentsAreWritable(accountHierarchy))
                            {
                                arrAccServer.Add(m);
                            }
                    }
                    Member[] accounts = new Member[arrAccServer.Count];
                    arrAccServer.CopyTo(accounts);

                    return accounts;
                }
                else
                {
                    isEverythingSupplemented = false;

                    return null;
                }
            }
            else
            {
                isEverythingSupplemented = false;

                return null;
            }
        }

        /// <summary>
        /// True when at least one navigable server account member has no children (or parents in
        /// the query are writable) and has writeableAccountType set. Every navigable member that
        /// passes the first two checks is cast to AccountMember.
        /// </summary>
        private bool checkLeafMems()
        {
            Cube oCube = _sourceQuery.cube;
            Hierarchy accountHierarchy = oCube.getAccountHierarchy();
            Member[] navigableAccountMembers = null;

            QueryHierarchy accountQH = _sourceQuery.getQueryHierarchy(accountHierarchy.dimensionTypeId);
            if (accountQH == null)
                return false;
            navigableAccountMembers = accountQH.getNavigableMembersFlat(oCube, sourceQuery);

            if (navigableAccountMembers == null || navigableAccountMembers.Length == 0)
                return false;

            ArrayList validNavigableAccountMembers = new ArrayList();
            foreach (Member accountMember in navigableAccountMembers)
            {
                if (accountMember.isServer())
                {
                    if (!accountHierarchy.hasChildren(accountMember) || sourceQuery.parentsAreWritable(accountHierarchy))
                    {
                        if (((AccountMember)accountMember).writeableAccountType)
                            validNavigableAccountMembers.Add(accountMember);
                    }
                }
            }
            if (validNavigableAccountMembers.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Registers the step that setNextStep chose, in the same order of preference, passing the
        /// saved selection. setAccMembers is called for the summary and property steps, and its
        /// isEverythingSupplemented output is discarded.
        /// </summary>
        private void createNextStep()
        {
            bool dummy = false;
            if (!_bPropertyStepPresent)
            {
                if (_bNextAccount)
                {
                    this.Wizard.AddStep(Constants.SuppTableAccStep, new SupplementalTableAccountsStep(_sourceTable,
                        _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers,
                        _bPropertyStepPresent, _bConfigStepPresent, null, SupplementalDetailsScope.Global));
                }
                else
                {
                    if (_bConfigStepPresent)
                    {
                        this.Wizard.AddStep(Constants.SuppTableConfigStep, new SupplementalTableConfigStep(_sourceTable,
                            _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers,
                       null, _bNextAccount, _bPropertyStepPresent, null));
                    }
                    else
                    {
                        this.Wizard.AddStep(Constants.SuppTableSummStep, new SupplementalTableSummaryStep(_sourceTable,
                            _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers, setAccMembers(out dummy),
                            _bNextAccount, _bPropertyStepPresent, _bConfigStepPresent, null, SupplementalDetailsScope.Global));
                    }
                }
            }
            else
            {
                this.Wizard.AddStep(Constants.SuppTableMeasurePropsStep, new SupplementalTableMeasurePropertiesStep(_sourceTable,
                    _supplementalDataProviderInterface, _detailSourceHierarchy, _measureSourceHierarchy, _bNextAccount,
                    _sourceMeasureMembers, setAccMembers(out dummy), this.sdme, this.sdue));
            }
        }

        /// <summary>
        /// Copies the list items, in list order, into _sourceMeasureMembers; an empty list gives an
        /// empty array, not null. For the built-in provider it also sets the property flag: true
        /// when at least one selected member has getIsFM() false, otherwise false. Example:
        /// selecting only members with getIsFM() true clears the flag, and adding one other member
        /// sets it again.
        /// </summary>
        private void saveMembers()
        {
            ArrayList l = new ArrayList();
            if (lvMembers.Items.Count > 0)
            {
                bool fullyPhasedMembers = false;
                foreach (ListViewItem o in lvMembers.Items)
                {
                    if (o is SuppDataMemberListNode)
                    {
                        SupplementalDataMeasureMember sdmm = ((SuppDataMemberListNode)o).sdmember;
                        l.Add(sdmm);

                        // For built-in FM provider, we only show property step
                        // if there is at least one non-FM measure selected in the list
                        if (this.isBuiltInFMProvider && !fullyPhasedMembers)
                        {
                            if (!sdmm.getIsFM())
                            {
                                fullyPhasedMembers = true;
                                this._bPropertyStepPresent = true;
                            }
                        }
                    }
                }

                // Reached only when the list has items, so emptying the list leaves the property
                // flag as it was.
                if (!fullyPhasedMembers)
                    _bPropertyStepPresent = false;
            }

            SupplementalDataMeasureMember[] ret = new SupplementalDataMeasureMember[l.Count];
            l.CopyTo(ret);
            _sourceMeasureMembers = ret;
        }

        /// <summary>
        /// Valid when no two selected codes map to the same string under SupplementalUtils.stripVC;
        /// a null selection counts as valid. The loop stops at the first repeated stripped code.
        /// </summary>
        public bool validateSelectedMembers()
        {
            bool measuresValid = true;
            if (_sourceMeasureMembers != null)
            {
                IDictionary measureDict = new Dictionary<string, bool>();
                for (int i = 0; i < _sourceMeasureMembers.Length; i++)
                {
                    string measureMembCode = SupplementalUtils.stripVC(_sourceMeasureMembers[i].code);
                    if (measureDict.Contains(measureMembCode))
                    {
                        // both rolled-up and fully stochastic members are selected
                        measuresValid = false;
                        break;
                    }
                    measureDict.Add(measureMembCode, true);
                }
            }

            return measuresValid;
        }

        /// <summary>
        /// The order matters: saving refreshes the property flag, setNextStep reads it and
        /// refreshes the account flags, and createNextStep builds the step from those flags. An
        /// invalid selection shows a stop message and cancels the move forward.
        /// </summary>
        private void SupplementalTableMeasureMembersStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.saveMembers();
            setNextStep();

            bool resultValue = validateSelectedMembers();
            if (!resultValue)
            {
                AppMessageBox.Show(SupplementalTableWizard.ResMgr.GetString(
                    Constants.SuppProviderInvalidMemsVCAndRollup), (string)null, MessageBoxButtons.OK, MessageBoxIcon.Stop);
               e.Cancel = true;
            }
            else
                createNextStep();
        }
  
        /// <summary>
        /// AllowClose is set to AlwaysAllow before Close, so the close is not held back by the AskIfNotFinish
        /// state set in ShowStep.
        /// </summary>
        private void abortWizard()
        {
            Wizard.DialogResult = System.Windows.Forms.DialogResult.Abort;
            Wizard.AllowClose = AllowClose.AlwaysAllow;
            Wizard.Close();
        }
        #endregion
        /// <summary>
        /// Wired to the right panel's Paint event in InitializeComponent; it draws nothing.
        /// </summary>
        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Wired to the left panel's Paint event; it draws nothing.
        /// </summary>
        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {
            
        }
        /// <summary>
        /// Wired to panel1's Paint event; it draws nothing.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
