/*
 * Shows one hierarchy's members as a checkbox tree and turns the user's choice into a selection:
 * either every member, or only the checked members, each of which is kept as an include rule in
 * dictRuleType. initShow loads the tree through init(), restores saved rules and check states, and
 * picks the radio mode from whether any node came back checked. Checking or unchecking a node goes
 * through treeViewSrc_AfterCheck, which updates the node's Tag and the rule dictionary and then
 * raises valid or invalid output events. The label mode (code, name, description and so on) can be
 * changed from the combo box or the tree's context menu, and both are kept in step. A non-modal
 * find dialog calls back into goToMember to locate members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Dialogs.Helper;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A flat variant of the member selection panel: only top-level nodes are acted on by Check All
    /// and Clear All, and every checked node is stored as a rule with no leaf or rollup options.
    /// </summary>
    public class MemberSelectionFlatPanel : BaseMemberSelectionPanel, FindSourceInterface
    {
        /// <summary>
        /// Holds the members. Its Checked states are the source of truth for which members are
        /// selected in rules mode.
        /// </summary>
        private TreeView treeViewSrc;
		
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Given the same hierarchy, cube and display mode as the tree in init(), and updated again
        /// whenever the display mode changes, so that nodes loaded later match the nodes already
        /// shown.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();
        
        /// <summary>
        /// Looks up the localized strings for combo items, menu items, tooltips and the error node
        /// from the Translate resources in this assembly.
        /// </summary>
        private ResourceManager _rmT;
        
        private ContextMenu contextMenu1;
        
        /// <summary>
        /// Holds the last find dialog opened, so that closeFindDialog can close it; each click on
        /// Find replaces it with a new dialog.
        /// </summary>
        private FindDialog _fDlg = null;
        
        private Button btnCheckAll;

        private ToolTip toolTip1;
        private Button btnFind;
        private Label lblMode;
        private ComboBox cbMode;
        private RadioButton rbRules;
        private RadioButton rbAllMembers;
        private ImageList ilSource;
        private Panel panel1;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private CheckBox cbTotalsAtBottom;
        private Button btnClearAll;
        private ProductState _productState;
        public ProductState productState
        {
            get
            {
                return _productState;
            }
        }

        private bool _readOnlyTable = true;

        #region Constructor

        /// <summary>
        /// The fields are set before InitializeComponent runs. The combo items are added in a fixed
        /// order, and cbMode_SelectedIndexChanged maps indices to display modes by that order: 0
        /// Code, 1 Name, 2 Description, 3 CodeAndName, 4 CodeAndDescription, and 5 IdAndDescription
        /// only when advanced labeling is on.
        /// </summary>
        public MemberSelectionFlatPanel(bool bIsSlicer, ProductState productState, bool readOnlyTable)
        {
            mspType = Constants.MSPType.Flat;
            isSlicer = bIsSlicer;
            _productState = productState;
            _readOnlyTable = readOnlyTable;

            InitializeComponent();

            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);
            cbMode.Items.AddRange(new object[] {
            _rmT.GetString("FMSMemberSelectCBoxCode"),
            _rmT.GetString("FMSMemberSelectCBoxName"),
            _rmT.GetString("FMSMemberSelectCBoxDescription"),
            _rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
            _rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")});

            if (Global.AdvancedMemberLabelingMode)
            {
                cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
            }

            // By default the panel starts in all-members mode. BackColor is set by hand here
            // because treeViewSrc_EnabledChanged is not attached until the end of the constructor,
            // so disabling the tree at this point would not grey it.
            if (!rbAllMembers.Checked && !rbRules.Checked)
            {
                rbAllMembers.Checked = true;
                treeViewSrc.BackColor = SystemColors.Control;
                treeViewSrc.Enabled = false;
            }

            // Attaches the handlers that DisableEventHandlers can later remove. The three handlers
            // attached below are not part of that pair, so they stay attached while initShow runs
            // with the others detached.
            InitEventHandlers();

            //Gets fired when the contents of the treeViewSrc becomes invalid
            treeViewSrc.Invalidated += new InvalidateEventHandler(treeViewSrc_Invalidated);

            //Gets FIRED when user specifically checks/unchecks a node
            treeViewSrc.AfterCheck += treeViewSrc_AfterCheck;

            //Determines the Backcolor of the treeview on enabled changed event
            treeViewSrc.EnabledChanged += new EventHandler(treeViewSrc_EnabledChanged);
        }
        #endregion

        #region Display Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container, which owns the image list and the tooltip created
            // in InitializeComponent.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberSelectionFlatPanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.rbAllMembers = new System.Windows.Forms.RadioButton();
            this.rbRules = new System.Windows.Forms.RadioButton();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ilSource = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblMode = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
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
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeViewSrc);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.rbAllMembers);
            this.splitContainer2.Panel1.Controls.Add(this.rbRules);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnCheckAll);
            this.splitContainer2.Panel2.Controls.Add(this.btnFind);
            this.splitContainer2.Panel2.Controls.Add(this.btnClearAll);
            // 
            // rbAllMembers
            // 
            resources.ApplyResources(this.rbAllMembers, "rbAllMembers");
            this.rbAllMembers.Name = "rbAllMembers";
            this.rbAllMembers.TabStop = true;
            // 
            // rbRules
            // 
            resources.ApplyResources(this.rbRules, "rbRules");
            this.rbRules.Name = "rbRules";
            this.rbRules.TabStop = true;
            // 
            // btnCheckAll
            // 
            resources.ApplyResources(this.btnCheckAll, "btnCheckAll");
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // treeViewSrc
            // 
            this.treeViewSrc.CheckBoxes = true;
            this.treeViewSrc.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.treeViewSrc, "treeViewSrc");
            this.treeViewSrc.HideSelection = false;
            this.treeViewSrc.ImageList = this.ilSource;
            this.treeViewSrc.ItemHeight = 16;
            this.treeViewSrc.Name = "treeViewSrc";
            this.treeViewSrc.ShowRootLines = false;
            // 
            // ilSource
            // 
            this.ilSource.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSource.ImageStream")));
            this.ilSource.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSource.Images.SetKeyName(0, "");
            this.ilSource.Images.SetKeyName(1, "");
            this.ilSource.Images.SetKeyName(2, "");
            this.ilSource.Images.SetKeyName(3, "");
            this.ilSource.Images.SetKeyName(4, "");
            this.ilSource.Images.SetKeyName(5, "");
            this.ilSource.Images.SetKeyName(6, "");
            this.ilSource.Images.SetKeyName(7, "");
            this.ilSource.Images.SetKeyName(8, "");
            this.ilSource.Images.SetKeyName(9, "");
            this.ilSource.Images.SetKeyName(10, "");
            this.ilSource.Images.SetKeyName(11, "");
            this.ilSource.Images.SetKeyName(12, "");
            this.ilSource.Images.SetKeyName(13, "");
            this.ilSource.Images.SetKeyName(14, "");
            this.ilSource.Images.SetKeyName(15, "");
            this.ilSource.Images.SetKeyName(16, "");
            this.ilSource.Images.SetKeyName(17, "");
            // 
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbTotalsAtBottom);
            this.panel1.Controls.Add(this.cbMode);
            this.panel1.Controls.Add(this.lblMode);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cbTotalsAtBottom
            // 
            resources.ApplyResources(this.cbTotalsAtBottom, "cbTotalsAtBottom");
            this.cbTotalsAtBottom.Name = "cbTotalsAtBottom";
            // 
            // MemberSelectionFlatPanel
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "MemberSelectionFlatPanel";
            resources.ApplyResources(this, "$this");
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Paired with DisableEventHandlers, which removes the same set of delegates. A delegate
        /// built from the same instance method compares equal, so -= removes what += added.
        /// cbMode_SelectedIndexChanged is also attached in InitializeComponent, so after this call
        /// it is subscribed twice.
        /// </summary>
        private void InitEventHandlers()
        {
            treeViewSrc.AfterCheck += new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
            treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
            contextMenu1.Popup += new EventHandler(contextMenu1_Popup);
            treeViewSrc.BeforeCheck += new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
            cbMode.SelectedIndexChanged += new EventHandler(cbMode_SelectedIndexChanged);

            rbRules.CheckedChanged += new EventHandler(rbRules_CheckedChanged);
            rbAllMembers.CheckedChanged += new EventHandler(rbAllMembers_CheckedChanged);
        }

        /// <summary>
        /// Lets initShow change radio buttons, check states and the combo box without running the
        /// user-facing handlers. Without it, rbAllMembers_CheckedChanged would call clearAllRules
        /// while the saved state is being restored.
        /// </summary>
        private void DisableEventHandlers()
        {
            treeViewSrc.AfterCheck -= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
            treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
            contextMenu1.Popup -= new EventHandler(contextMenu1_Popup);
            treeViewSrc.BeforeCheck -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
            cbMode.SelectedIndexChanged -= new EventHandler(cbMode_SelectedIndexChanged);

            rbRules.CheckedChanged -= new EventHandler(rbRules_CheckedChanged);
            rbAllMembers.CheckedChanged -= new EventHandler(rbAllMembers_CheckedChanged);
        }

        #endregion

        #region BaseMemberSelectionPanel Method overrides

        /// <summary>
        /// A null string keeps the current caption. The box is always made visible, and enabled
        /// only as the caller asks.
        /// </summary>
        public override void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
            if (s != null)
                cbTotalsAtBottom.Text = s;

            cbTotalsAtBottom.Visible = true;
            cbTotalsAtBottom.Enabled = enabled;
        }

        public override bool isTotalsBoxChecked()
        {
            return cbTotalsAtBottom.Checked;
        }

        /// <summary>
        /// Sends the call on to the three-argument overload with member reordering turned off.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            initShow(disableRuleSelection, showPropertyMemberSelection, false);
        }

        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            // Member reordering is passed to the base as false whatever the caller asks for,
            // because this flat panel has no reorder support.
            base.initShow(disableRuleSelection, showPropertyMemberSelection, false);

            _selectedMember = selectedMember;

            _modeSrc = _queryHierarchy.displayModeEnum;

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();

            // Member property hierarchies show only the tree and the mode controls: the radio
            // buttons, totals box and all three buttons are hidden.
            if (_hierarchy != null && _hierarchy.isMemberProperty())
            {
                rbAllMembers.Visible = false;
                rbRules.Visible = false;
                cbTotalsAtBottom.Visible = false;
                btnCheckAll.Visible = false;
                btnClearAll.Visible = false;
                btnFind.Visible = false;
            }

            // If loading yields no nodes, a single message node replaces the tree and the method
            // returns early. Handlers were not detached yet, and the tooltips are not set on this
            // path.
            if (!init())
            {
                treeViewSrc.Nodes.Add(_rmT.GetString("FMSTCErrorNoInfo"));
                treeViewSrc.EndUpdate();
                treeViewSrc.Enabled = false;
                return;
            }

            DisableEventHandlers();

            // Restores check states from the saved rules before the radio mode is chosen, so that
            // the check on the next lines sees the restored nodes.
            initDisplayRulesState(treeViewSrc.Nodes);

            if (_selectedMember != null)
            {
                bool inThreadExpansion = false;
                DrillTreeInitState(_selectedMember, inThreadExpansion, treeViewSrc);
            }

            treeViewSrc.EndUpdate();

            // The radio mode is worked out from the data: any checked node means rules mode with
            // the buttons enabled; no checked node means all-members mode with the buttons
            // disabled.
            if (isAnyNodeChecked(treeViewSrc.Nodes))
            {
                rbAllMembers.Checked = false;
                rbRules.Checked = true;
                btnCheckAll.Enabled = true;
                btnClearAll.Enabled = true;
                btnFind.Enabled = true;
            }
            else
            {
                rbAllMembers.Checked = true;
                rbRules.Checked = false;

                btnCheckAll.Enabled = false;
                btnClearAll.Enabled = false;
                btnFind.Enabled = false;
            }

            // The tree is editable only in rules mode. Setting Enabled also raises
            // treeViewSrc_EnabledChanged, which stays attached here and brings the buttons and
            // background colour in line with the tree.
            treeViewSrc.Enabled = rbRules.Checked;

            changeModeComboBox(_modeSrc, cbMode);

            // Handlers are attached again only after all state changes are done. The two lock-down
            // blocks below then remove BeforeSelect a second time, because InitEventHandlers has
            // just added it back.
            InitEventHandlers();

            // Locks the selection to what was restored. Find stays enabled here, but
            // treeViewSrc_EnabledChanged has already set its state when the tree was disabled.
            if (disableRuleSelection)
            {
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.Enabled = false;
                btnCheckAll.Enabled = false;
                btnClearAll.Enabled = false;

                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
            }

            // The same lock-down as above, used when cells are frozen.
            if (_freezeCells)
            {
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.Enabled = false;
                btnCheckAll.Enabled = false;
                btnClearAll.Enabled = false;

                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
            }

            //Tooltip states
            toolTip1.SetToolTip(btnFind, _rmT.GetString("FMSToolTipFind"));
            toolTip1.SetToolTip(btnClearAll, _rmT.GetString("FMSToolTipClearAll"));
            toolTip1.SetToolTip(btnCheckAll, _rmT.GetString("FMSToolTipCheckAll"));
        }
        
        /// <summary>
        /// Fills the root level of the tree in the current display mode. It returns false when
        /// nothing was added, which initShow treats as the error case.
        /// </summary>
        private bool init()
        {
            _hierarchy.getMembersAsTree(treeViewSrc.Nodes, _modeSrc, 2L, null);

            if (treeViewSrc.Nodes.Count < 1)
            {
                return false;
            }
            // The lazy-loading helper gets the same hierarchy, cube, mode and level value as the
            // load above, so later loads are consistent with the first.
            lazyLoadingTvHelperSrcTV.UpdateIcons = true;
            lazyLoadingTvHelperSrcTV.updateParams(_hierarchy, cube, _modeSrc, 2L, this);

            //Clear the dict before initStateArraysFromQueryHierarchy happens
            dictRuleType.Clear();
            
            // Rebuilds dictRuleType from the query hierarchy. Because of the Clear just above,
            // running initShow again starts from an empty dictionary.
            initStateArraysFromQueryHierarchy();

            return true;
        }

        public override void setRuleIcons(List<TreeNode> tnList)
        {

        }

        /// <summary>
        /// Over-ridden
        /// </summary>
        /// <param name="tn"></param>
        protected override void setRuleIconFromOptionArrays(MemberTreeNode tn)
        {
            // Works out the node icon from the dimension type role. For a member property the role
            // comes from the underlying server hierarchy and a second set of icons is used.
            bool bIsMemberProp = false;
            int dtRole = hierarchy.dimensionTypeRole;
            if (hierarchy is IMemberProperty)
            {
                dtRole = ((IMemberProperty)hierarchy).serverHierarchy.dimensionTypeRole;
                bIsMemberProp = true;
            }
            
            // A member-property icon is always 9 above the plain one. For example, role 5 gives 3
            // for a plain hierarchy and 12 for a member property, and any role not listed gives 4
            // or 13. Indices 0 through 17 match the 18 images in ilSource.
            switch (dtRole)
            {
                case 1:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 9;
                    }
                    else
                    {
                        tn.ImageIndex = 0;
                    }
                    break;
                
                case 14:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 10;
                    }
                    else
                    {
                        tn.ImageIndex = 1;
                    }
                    break;
                
                case 3:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 11;
                    }
                    else
                    {
                        tn.ImageIndex = 2;
                    }
                    break;
                
                case 5:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 12;
                    }
                    else
                    {
                        tn.ImageIndex = 3;
                    }
                    break;
                
                case 7:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 15;
                    }
                    else
                    {
                        tn.ImageIndex = 6;
                    }
                    break;
                
                case 11:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 16;
                    }
                    else
                    {
                        tn.ImageIndex = 7;
                    }
                    break;
                
                case 12:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 17;
                    }
                    else
                    {
                        tn.ImageIndex = 8;
                    }
                    break;
                
                case 18:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 14;
                    }
                    else
                    {
                        tn.ImageIndex = 5;
                    }
                    break;
                
                default:
                    if (bIsMemberProp)
                    {
                        tn.ImageIndex = 13;
                    }
                    else
                    {
                        tn.ImageIndex = 4;
                    }
                    break;
            }

            // A member with no entry in dictRuleType gets "-100", the same string updateRule
            // builds for an unchecked node.
            String ruleStr = "-100";
            if (dictRuleType.ContainsKey(tn.member.Id))
            {
                bool childInclude;
                QueryHierarchy.IncludeLeavesRollups leafInclude;
                QueryHierarchy.IncludeLeavesRollups rollups;

                // Splits the stored rule into its three parts and rebuilds the string form. A
                // checked rule from updateRule comes back as "100".
                QueryHierarchy.getIncludeVariables(dictRuleType[tn.member.Id], out childInclude, out leafInclude, out rollups);

                ruleStr = Helper.getRule(childInclude, leafInclude, rollups);
            }

            // Only "100" leaves the node checked. Any other rule string, including ones this panel
            // never builds, shows as unchecked.
            switch (ruleStr)
            {
                case "100":
                    tn.Checked = true;
                    break;
                case "-100":
                    tn.Checked = false;
                    break;
                default:
                    tn.Checked = false;
                    break;
            }

            // Keeps the same icon when the node is selected.
            tn.SelectedImageIndex = tn.ImageIndex;

            // set the tag after setting the check state
            tn.Tag = ruleStr;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Switching to all-members mode unchecks every top-level node. Each uncheck raises
        /// AfterCheck, which removes that member's rule, so no leftover rules remain in the
        /// dictionary.
        /// </summary>
        private void rbAllMembers_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbAllMembers.Checked) return;

            rbRules.Checked = false;
            clearAllRules();
            treeViewSrc.Enabled = false;
        }

        /// <summary>
        /// Rules mode only enables the tree. Existing checks are kept.
        /// </summary>
        private void rbRules_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbRules.Checked) return;

            rbAllMembers.Checked = false;
            treeViewSrc.Enabled = true;
        }

        #endregion

        #region Query Creation and Handling
        protected override QueryHierarchy createQueryHierarchy(QueryHierarchy queryHierarchy)
        {
            return base.createQueryHierarchy(queryHierarchy);
        }

        /// <summary>
        /// The query hierarchy is built from the rule state arrays, not read from the tree
        /// directly.
        /// </summary>
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {
            return initQueryHierarchyFromStateArrays();
        }
        
        /// <summary>
        /// Both the all and visible variants go through the same visibility-aware walk over the
        /// tree roots.
        /// </summary>
        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return getVisibleNodesAsFlatList(this.treeViewSrc.Nodes);
        }

        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            return getVisibleNodesAsFlatList(this.treeViewSrc.Nodes);
        }

        /// <summary>
        /// The no-checks case is tested with a full walk of the tree, while the checked case below
        /// collects only what getVisibleNodesAsFlatList(tn, al) can reach.
        /// </summary>
        protected override MemberTreeNode[] getVisibleNodesAsFlatList(TreeNodeCollection tnc)
        {
            List<MemberTreeNode> visibleNodesList = new List<MemberTreeNode>();

            //In case no nodes have been checked, a slicer on a member property hierarchy gets
            //a single "All" member; otherwise all the members are taken.
            if (getAllCheckedMembers(tnc).Length == 0)
            {
                // Uses the first root node as a template, which init() guarantees exists by
                // returning false on an empty tree.
                if (isSlicer && hierarchy is MemberPropertyHierarchy)
                {
                    MemberTreeNode tn = new MemberTreeNode
                        (createAllMemberForMemberPropertyHierarchy(((MemberTreeNode) treeViewSrc.Nodes[0]).member));
                    visibleNodesList.Add(tn);
                }
                else
                {
                    visibleNodesList.AddRange(getTreeNodesAsFlatList(tnc));
                }
            }
            else
            {
                foreach (MemberTreeNode tn in tnc)
                {
                    getVisibleNodesAsFlatList(tn, visibleNodesList);
                }
            }
            return visibleNodesList.ToArray();
        }

        // Helper - creates "All" member in a memberPropertyHierarchy
        public static Member createAllMemberForMemberPropertyHierarchy(Member mExisting)
        {
            Member m = new Member("", mExisting.serverProvider);
            m.dmHash = mExisting.dmHash;
            m.dimensionDTO = mExisting.dimensionDTO;
            m.Id = Constants.FMSMemberPropertyAllID;
            m.asof = -1;
            m.vcString = mExisting.vcString;
            m.makeMemberPropertyValue("noowningquery");

            MemberDTO dto = new MemberDTO();
            dto.ID = m.Id;
            string displayName = MemberPropertyHierarchy.strAll;
            dto.code = Constants.FMSMemberPropertyAllCode;
            dto.description = displayName;
            dto.name = displayName;

            m.DTO = dto;
            return m;
        }

        /// <summary>
        /// A depth-first walk in tree order. A root is added only if it is checked, and children
        /// are looked at only under expanded nodes, so checked members under a collapsed node are
        /// left out. Each checked child is added before its own subtree is walked.
        /// </summary>
        protected override void getVisibleNodesAsFlatList(MemberTreeNode tn, List<MemberTreeNode> al)
        {
            if (tn.Parent == null)
            {
                if(tn.Checked)
                {
                    al.Add(tn);
                }
            }
            if (tn.IsExpanded)
            {
                foreach (MemberTreeNode child in tn.Nodes)
                {
                    if (child.Checked)
                    {
                        al.Add(child);
                    }
                    getVisibleNodesAsFlatList(child, al);
                }
            }
        }

        public MemberTreeNode[] getTreeNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(treeViewSrc.Nodes);
        }

        /// <summary>
        /// In rules mode only the checked members are returned, otherwise every member in the tree.
        /// </summary>
        public Member[] resolvedMembers()
        {
            if (rbRules.Checked)
                return getAllCheckedMembers(treeViewSrc.Nodes);
            else
                return getAllMembers(treeViewSrc.Nodes);
        }

        //Get all checked members
        private Member[] getAllCheckedMembers(TreeNodeCollection tnc)
        {
            // Returns an empty array, not null, when nothing is checked. getVisibleNodesAsFlatList
            // relies on this for its Length test.
            ArrayList lst = new ArrayList();
            foreach (MemberTreeNode mtn in getTreeNodesAsFlatList(tnc))
            {
                if (mtn.Checked)
                    lst.Add(mtn.member);
            }
            return (Member[])lst.ToArray(typeof(Member));
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// A null node cancels the selection. Otherwise the selected icon is set to the normal
        /// icon, so selecting a node does not change its picture.
        /// </summary>
        private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == null)
            {
                e.Cancel = true;
                return;
            }

            e.Node.SelectedImageIndex = e.Node.ImageIndex;
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            // The dialog is owned by the top-level form, not shown modally, so the user can keep
            // working in the tree while it stays open.
            FindDialog fDlg = new FindDialog(this);
            //We are not marking dialog modal, we need to do this so we can allow the user
            //find something and then go back to the member selection dialog and select it.
            Control cTop = TopLevelControl;
            if (cTop is Form)
            {
                ((Form)cTop).AddOwnedForm(fDlg);
            }
            _fDlg = fDlg;
            fDlg.Show();
        }

        /// <summary>
        /// Closes only the most recent find dialog kept in _fDlg.
        /// </summary>
        public override void closeFindDialog()
        {
            base.closeFindDialog();

            if (_fDlg != null)
            {
                _fDlg.Close();
            }
        }

        /// <summary>
        /// Go to a member in the tree; called by the find dialog.
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
        {
            // Searches treeViewSrc with the lazy-loading helper, so the search can reach members
            // that are loaded on demand.
            return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, false, lazyLoadingTvHelperSrcTV);
        }

        /// <summary>
        /// Get the selected nodes (only the visible ones if onlyVisibleNodes is true) as a member array.
        /// When the display hierarchy of the current selection state holds a different number of members,
        /// those members are used instead.
        /// </summary>
        /// <returns>Array of members mapping to a query hierarchy</returns>
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            // Collects the members of the chosen nodes. If the display hierarchy of the current
            // selection state returns a non-empty member list of a different length, that list
            // replaces them. For example, 3 checked nodes against a display hierarchy of 5 members
            // returns the 5; equal counts keep the nodes' own members.
            MemberTreeNode[] visibleNodesList;
            if (onlyVisibleNodes)
            {
                visibleNodesList = getSelectedVisibleNodesAsFlatList();
            }
            else
            {
                visibleNodesList = getSelectedAllNodesAsFlatList();
            }

            ArrayList al = new ArrayList();
            if (visibleNodesList.Length > 0)
            {
                foreach (MemberTreeNode tn in visibleNodesList)
                {
                    Member commandStream = new Member();
                    commandStream = tn.member;
                    al.Add(commandStream);
                }
                
                if (_queryHierarchy != null)
                {
                    Hierarchy h = getQueryHierarchyFromSelectionState().getMainBlockDisplayHierarchy(_cube, opi);
                    if (h != null)
                    {
                        Member[] members = h.getMembers(false, false);
                        if (members != null && members.Length != 0)
                        {
                            if (members.Length != al.Count)
                            {
                                al.Clear();
                                al.AddRange(members);
                            }
                        }
                    }
                }

                // The result is one row holding all the members. With no nodes, null is returned
                // instead of an empty array.
                Member[] mlist = (Member[])al.ToArray(typeof(Member));
                return new Member[][] {
                                        mlist
                                      };
            }
            return null;
        }

        protected void contextMenu1_Popup(object sender, EventArgs e)
        {
            MenuItem contextMenu1_Code = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(contextMenu1_changeMode));
            MenuItem contextMenu1_Name = new MenuItem(_rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(contextMenu1_changeMode));
            MenuItem contextMenu1_Description = new MenuItem(_rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem contextMenu1_CodeAndName = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(contextMenu1_changeMode));
            MenuItem contextMenu1_CodeAndDescription = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem ccontextMenu1_IdAndDescription = new MenuItem(_rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(contextMenu1_changeMode));

            // The menu is rebuilt from new items on every popup. Items are added only when the
            // menu opens over the tree, and their order sets the indices that
            // contextMenu1_changeMode compares against.
            contextMenu1.MenuItems.Clear();
            if (contextMenu1.SourceControl == treeViewSrc)
            {
                MetaDataEntity.DisplayMode dm = _modeSrc;
                if (dm == MetaDataEntity.DisplayMode.Code)
                {
                    contextMenu1_Code.Checked = true;
                }
                else if (dm == MetaDataEntity.DisplayMode.Name)
                {
                    contextMenu1_Name.Checked = true;
                }
                else if (dm == MetaDataEntity.DisplayMode.Description)
                {
                    contextMenu1_Description.Checked = true;
                }
                else if (dm == MetaDataEntity.DisplayMode.CodeAndName)
                {
                    contextMenu1_CodeAndName.Checked = true;
                }
                else if (dm == MetaDataEntity.DisplayMode.CodeAndDescription)
                {
                    contextMenu1_CodeAndDescription.Checked = true;
                }
                else if(Global.AdvancedMemberLabelingMode == true && dm == MetaDataEntity.DisplayMode.IdAndDescription)
                {
                    ccontextMenu1_IdAndDescription.Checked = true;
                }

                contextMenu1.MenuItems.Add(contextMenu1_Code);
                contextMenu1.MenuItems.Add(contextMenu1_Name);
                contextMenu1.MenuItems.Add(contextMenu1_Description);
                contextMenu1.MenuItems.Add(contextMenu1_CodeAndName);
                contextMenu1.MenuItems.Add(contextMenu1_CodeAndDescription);
                if (Global.AdvancedMemberLabelingMode == true)
                {
                    contextMenu1.MenuItems.Add(ccontextMenu1_IdAndDescription);
                }                
            }
        }

        private void contextMenu1_changeMode(object sender, EventArgs e)
        {
            // Clears every check mark first, so that exactly one item ends up checked when a known
            // item is clicked.
            contextMenu1.MenuItems[0].Checked = false;
            contextMenu1.MenuItems[1].Checked = false;
            contextMenu1.MenuItems[2].Checked = false;
            contextMenu1.MenuItems[3].Checked = false;
            contextMenu1.MenuItems[4].Checked = false;

            if (Global.AdvancedMemberLabelingMode == true)
            {
                contextMenu1.MenuItems[5].Checked = false;
            }            

            MetaDataEntity.DisplayMode dm;
            if (sender == contextMenu1.MenuItems[0])
            {
                dm = MetaDataEntity.DisplayMode.Code;
                contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[1])
            {
                dm = MetaDataEntity.DisplayMode.Name;
                contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[2])
            {
                dm = MetaDataEntity.DisplayMode.Description;
                contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[3])
            {
                dm = MetaDataEntity.DisplayMode.CodeAndName;
                contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[4])
            {
                dm = MetaDataEntity.DisplayMode.CodeAndDescription;
                contextMenu1.MenuItems[4].Checked = true;
            }
            else if (Global.AdvancedMemberLabelingMode == true)
            {
                if (sender == contextMenu1.MenuItems[5])
                {
                    dm = MetaDataEntity.DisplayMode.IdAndDescription;
                    contextMenu1.MenuItems[5].Checked = true;
                }
                else
                {
                    dm = MetaDataEntity.DisplayMode.Code;
                    contextMenu1.MenuItems[0].Checked = true;
                }
            }
            else
            {
                return;
            }

            if (_modeSrc == dm)
                return;

            // Only the subscription added by InitEventHandlers is removed around the combo update.
            // The one attached in InitializeComponent is still in place during changeModeComboBox.
            cbMode.SelectedIndexChanged -= new EventHandler(cbMode_SelectedIndexChanged);
            changeModeComboBox(dm, cbMode);
            cbMode.SelectedIndexChanged += new EventHandler(cbMode_SelectedIndexChanged);
        }

        /// <summary>
        /// Selects the node being checked, so the checked node is also the selected one.
        /// </summary>
        private void treeViewSrc_OnBeforeCheck(Object sender, TreeViewCancelEventArgs e)
        {
            treeViewSrc.SelectedNode = e.Node;
        }

        private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Builds the three-part rule string: a checked node gives "1"+"0"+"0" = "100", an
        /// unchecked one gives "-1"+"0"+"0" = "-100". The dictionary is changed here only if mid
        /// already has an entry; adding and removing entries is left to treeViewSrc_AfterCheck.
        /// </summary>
        private String updateRule(bool isChecked, int mid)
        {
            int childInt;
            int leafInt;
            int rollupsInt;

            if (isChecked)
            {
                childInt = 1;
                leafInt = 0;
                rollupsInt = 0;
            }
            else
            {
                childInt = -1;
                leafInt = 0;
                rollupsInt = 0;
            }

            String rule = childInt.ToString() + leafInt.ToString() + rollupsInt.ToString();

            if (dictRuleType.ContainsKey(mid))
            {
                modifyDictRuleType(mid, Helper.getRuleFromStringRep(rule));
            }

            return rule;
        }

        /// <summary>
        /// Does the same as btnFind_Click: it opens a non-modal find dialog owned by the top-level
        /// form and keeps it in _fDlg.
        /// </summary>
        private void lblFind_Click(object sender, EventArgs e)
        {
            FindDialog fDlg = new FindDialog(this);
            //We are not marking dialog modal, we need to do this so we can allow the user
            //find something and then go back to the member selection dialog and select it.
            Control cTop = TopLevelControl;
            if (cTop is Form)
            {
                ((Form)cTop).AddOwnedForm(fDlg);
            }
            _fDlg = fDlg;
            fDlg.Show();
        }

        /// <summary>
        /// Checks only the top-level nodes. Each change raises AfterCheck, which adds a rule for
        /// that member.
        /// </summary>
        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (MemberTreeNode temp in treeViewSrc.Nodes)
            {
                temp.Checked = true;
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // clear all rules - across all nodes
            clearAllRules();
        }

        /// <summary>
        /// Unchecks only the top-level nodes. Each change raises AfterCheck, which removes that
        /// member's rule.
        /// </summary>
        private void clearAllRules()
        {
            foreach (MemberTreeNode temp in treeViewSrc.Nodes)
            {
                temp.Checked = false;
            }
        }

        /// <summary>
        /// Always true for this panel, because all-members mode counts as a selection.
        /// </summary>
        public override bool anyMembersSelected()
        {
            return true;
        }

        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            MetaDataEntity.DisplayMode dm;
            // Indices follow the order in which the constructor adds the items. An index outside
            // them, such as -1 with nothing selected, falls back to Name.
            if (cbMode.SelectedIndex == 0)
            {
                dm = MetaDataEntity.DisplayMode.Code;
            }
            else if (cbMode.SelectedIndex == 1)
            {
                dm = MetaDataEntity.DisplayMode.Name;
            }
            else if (cbMode.SelectedIndex == 2)
            {
                dm = MetaDataEntity.DisplayMode.Description;
            }
            else if (cbMode.SelectedIndex == 3)
            {
                dm = MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (cbMode.SelectedIndex == 4)
            {
                dm = MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Global.AdvancedMemberLabelingMode == true)
            {
                if (cbMode.SelectedIndex == 5)
                {
                    dm = MetaDataEntity.DisplayMode.IdAndDescription;
                }
                else
                {
                    dm = MetaDataEntity.DisplayMode.Name;
                }
            }
            else
            {
                dm = MetaDataEntity.DisplayMode.Name;
            }

            // Returns early when the mode is unchanged, so a second call for the same selection
            // does nothing.
            if (_modeSrc == dm)
                return;

            // The new mode is stored before the tree is relabeled, and the lazy-loading helper is
            // told about it so later loads use the same labels.
            _modeSrc = dm;
            changeMemberDisplayMode(treeViewSrc, dm);
            lazyLoadingTvHelperSrcTV.updateParams(_modeSrc);
        }

        /// <summary>
        /// All-members mode is always valid. In rules mode the output is valid only while at least
        /// one node is checked.
        /// </summary>
        private void treeViewSrc_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (rbAllMembers.Checked)
            {
                OnChangeOutputValid(EventArgs.Empty);
                return;
            }

            if (!isAnyNodeChecked(treeViewSrc.Nodes))
            {
                OnChangeOutputInvalid(EventArgs.Empty);
            }
            else
            {
                OnChangeOutputValid(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Check All, Clear All and Find always follow the tree's state.
        /// </summary>
        private void treeViewSrc_EnabledChanged(object sender, EventArgs e)
        {
            // A disabled tree gets the Control colour so it looks greyed.
            if (treeViewSrc.Enabled)
                treeViewSrc.BackColor = SystemColors.Window;
            else
                treeViewSrc.BackColor = SystemColors.Control; 

            btnCheckAll.Enabled = treeViewSrc.Enabled;

            btnClearAll.Enabled = treeViewSrc.Enabled;
            btnFind.Enabled = treeViewSrc.Enabled;
        }

        /// <summary>
        /// The rule for this node is updated first, then added to dictRuleType if the node is
        /// checked and the member has no entry yet, or deleted if the node is unchecked. For
        /// example, checking member 42 with no entry gives "100" and adds it; unchecking it gives
        /// "-100", changes the existing entry and then deletes it.
        /// </summary>
        private void treeViewSrc_AfterCheck(object sender, TreeViewEventArgs e)
        {
            MemberTreeNode mtn = (MemberTreeNode) e.Node;            
            int mid = mtn.member.Id;
            string rule = updateRule(e.Node.Checked, mid);
            e.Node.Tag = rule;

            if (mtn.Checked)
            {
                if (!dictRuleType.ContainsKey(mid))
                {
                    addRuleToDictRuleType(mid, Helper.getRuleFromStringRep(rule));
                }
            }
            else
            {
                deleteRuleFromDictRuleType(mid);
            }

            //Check on the selection and then accordingly validate the panel
            if (rbAllMembers.Checked)
            {
                OnChangeOutputValid(EventArgs.Empty);
                return;
            }

            if (!isAnyNodeChecked(treeViewSrc.Nodes))
            {
                OnChangeOutputInvalid(EventArgs.Empty);
            }
            else
            {
                OnChangeOutputValid(EventArgs.Empty);
            }

            // Raised only in rules mode, after the validity event.
            onUserInitiatedChange(EventArgs.Empty);
        }

        /// <summary>
        /// Only the totals box is hidden; this panel has no other controls for this call to change.
        /// </summary>
        public override void hideVCFilterAndQHReversed()
        {
            cbTotalsAtBottom.Visible = false;            
        }

        #endregion
    }
}
