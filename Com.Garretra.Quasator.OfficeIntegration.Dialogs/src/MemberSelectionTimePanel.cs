/*
 * Lets the user define the time-dimension part of a QueryHierarchy as a list of rules, and shows
 * the members those rules resolve to. initShow clones the caller's hierarchy into _queryHierarchy.
 * It then builds the rule tree treeViewSrc from the pre period members, the regular members
 * (grouped under a localized root node), the post period members and a property-filtering node,
 * and fills tvDest with the resolved members, each tagged with its block. Add, Edit, Remove and
 * the up/down labels change the rule tree or the working copy, and updateQueryHierarchy or
 * updateDestTree then rebuild the lists and the resolved tree from it; whether a period rule sits
 * above or below the root node decides if it is pre or post. getQueryHierarchyFromSelectionState
 * writes the working copy's rules back into the hierarchy that initShow received. Event handlers
 * are detached around programmatic changes to the trees and radio buttons so that building the
 * panel does not clear its own rules.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using DisplayMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Time-specific member selection panel; it also serves as a find source through goToMember,
    /// which searches the rule tree rather than the resolved tree.
    /// </summary>
    public class MemberSelectionTimePanel : BaseMemberSelectionPanel, FindSourceInterface
    {
        /// <summary>
        /// Rule tree. Its top-level nodes are QueryMemberTreeNodes for the pre period rules, the
        /// regular time rule root, the post period rules and the property-filtering node, and
        /// updateQueryHierarchy reads the working query hierarchy back from their order.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewSrc;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Localized rule captions filled in the constructor. Index n is the caption for ilSource
        /// image n, so setRuleIconFromOptionRule can pick a node's text from its ImageIndex.
        /// </summary>
        private string[] dataArray;
        /// <summary>
        /// Static so that the static createPropertyFilteringRuleTimeNode can read it. It is
        /// assigned in every constructor, so that method needs at least one panel to have been
        /// constructed first.
        /// </summary>
        internal static ResourceManager _rmT;
        private System.Windows.Forms.CheckBox cbTotalsAtBottom;
        /// <summary>
        /// Resolved member tree, holding TimeMemberTreeNodes whose block number comes from the
        /// display hierarchy that produced them; getDisplayMemberArray groups by that block.
        /// </summary>
        private System.Windows.Forms.TreeView tvDest;
        private ContextMenu contextMenu1;
        private Label label3;
        private Splitter splitter1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Label lblMode;
        private ComboBox cbMode;
        private RadioButton rbAllMembers;
        private RadioButton rbRules;
        private Label lblUp;
        private Label lblDown;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnRemove;
        private ListBox lbAdd;
        /// <summary>
        /// Add menu shown under btnAdd. It is rebuilt on every popup with a regular time member
        /// entry and, outside CDA tables, a floating time member entry.
        /// </summary>
        private ContextMenu contextMenu2;
        private ImageList imageListDims;
        private ImageList ilSource;
        /// <summary>
        /// The caller's hierarchy as received by initShow. The working clone lives in
        /// _queryHierarchy, and getQueryHierarchyFromSelectionState writes the clone's rules back
        /// into this object.
        /// </summary>
        private QueryHierarchy savedQueryHierarchy = null;//same qh sent in to be modified.
        private SplitContainer splitContainer1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private SplitContainer splitContainer2;
        /// <summary>
        /// Set from outside the panel. It is passed to both rule dialogs, and enableButtons uses it
        /// to decide whether Add stays available while a floating rule exists.
        /// </summary>
        public bool istablereadonly;
        private ProductState _productState;
        /// <summary>
        /// Image indexes into ilSource. getRuleFromQueryPeriodMember chooses among them from the
        /// signs of a period member's range start and end, and from whether the two are equal.
        /// </summary>
        private const int DEFAULT_RULE_ICON = 9;
        private const int SINGLE_LEFT_ARROW = 10;
        private const int SINGLE_RIGHT_ARROW = 11;
        private const int FULL_RANGE = 17;
        private const int DOUBLE_LEFT_ARROW = 16;
        private const int DOUBLE_RIGHT_ARROW = 14;
        private const int SINGLE_RIGHT_ARROW_WITH_DEFAULT = 12;
        private const int SINGLE_LEFT_ARROW_WITH_DEFAULT = 15;
        /// <summary>
        /// Remembered from initShow so that clearAllRules can keep the rule tree disabled after
        /// rebuilding it.
        /// </summary>
        private bool _disableRuleSelection;
        /// <summary>
        /// Lazy-loading helper bound to the working hierarchy and the display mode. goToMember
        /// searches through it, and cbMode_SelectedIndexChanged passes it each new mode.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTVHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();

        #region constructor
        //----------------------------------------------------------------------
        //	Constructor:	
        //----------------------------------------------------------------------
        public MemberSelectionTimePanel(ProductState productState)
        {
            // Reordering and property member selection stay off until initShow supplies the real
            // flags.
            _showMemberReorder = false;
            _showPropertyMemberSelection = false;
            mspType = Constants.MSPType.Hierarchical;
            _productState = productState;

            //screen init
            InitializeComponent();
            // The resource manager must exist before dataArray and the combo items below, which
            // are all read from it.
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate",
                this.GetType().Assembly);
            // Nine captions: indexes 0 to 7 line up with the eight named rule images at the start
            // of ilSource, and index 8 is the no-rule caption.
            dataArray = new String[9];
            dataArray[0] = _rmT.GetString("FMSMemberSelectRuleMember");
            dataArray[1] = _rmT.GetString("FMSMemberSelectRuleMemberChildren");
            dataArray[2] = _rmT.GetString("FMSMemberSelectRuleMemberDescendants");
            dataArray[3] = _rmT.GetString("FMSMemberSelectRuleMemberLeaf");
            dataArray[4] = _rmT.GetString("FMSMemberSelectRuleChildren");
            dataArray[5] = _rmT.GetString("FMSMemberSelectRuleDescendants");
            dataArray[6] = _rmT.GetString("FMSMemberSelectRuleLeaf");
            dataArray[7] = _rmT.GetString("FMSMemberSelectRuleNoMember");
            dataArray[8] = _rmT.GetString("FMSMemberSelectRuleNoRule");
            // The order of the combo items is fixed, because cbMode_SelectedIndexChanged maps
            // indexes 0 to 4 to Code, Name, Description, CodeAndName and CodeAndDescription.
            this.cbMode.Items.AddRange(new object[] { _rmT.GetString("FMSMemberSelectCBoxCode"),
													    _rmT.GetString("FMSMemberSelectCBoxName"),
													    _rmT.GetString("FMSMemberSelectCBoxDescription"),
                                                        _rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
                                                        _rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")}); 
			// The sixth item, at index 5, exists only in advanced labeling mode. This matches the
			// extra IdAndDescription branches in cbMode_SelectedIndexChanged and in both context
			// menu handlers.
			if (Global.AdvancedMemberLabelingMode)
			{
				this.cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
			}

            //current state info?
            _modeSrc = DisplayMode.Name;
            // initShow detaches these handlers again while it builds the trees, and reattaches
            // them at its end.
            InitEventHandlers();
            // tvDest_Invalidated reports after each repaint whether the resolved tree is empty, so
            // the panel's output validity follows what tvDest shows.
            tvDest.Invalidated += new InvalidateEventHandler(tvDest_Invalidated);
            // The rule tree's background colour follows its enabled state.
            treeViewSrc.EnabledChanged += new EventHandler(treeViewSrc_EnabledChanged);
        }//end of constructor

        /// <summary>
        /// Disposes the designer container, which owns the image lists and the tool tip, before the
        /// base class releases everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion constructor
        #region Windows Form Designer generated code
        //----------------------------------------------------------------------
        //	InitializeComponent:	
        //----------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberSelectionTimePanel));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.rbAllMembers = new System.Windows.Forms.RadioButton();
            this.rbRules = new System.Windows.Forms.RadioButton();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ilSource = new System.Windows.Forms.ImageList(this.components);
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            this.tvDest = new System.Windows.Forms.TreeView();
            this.imageListDims = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblMode = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.lblUp = new System.Windows.Forms.Label();
            this.lblDown = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lbAdd = new System.Windows.Forms.ListBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.rbAllMembers);
            this.splitContainer2.Panel1.Controls.Add(this.rbRules);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.treeViewSrc);
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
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
            // treeViewSrc
            // 
            this.treeViewSrc.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.treeViewSrc, "treeViewSrc");
            this.treeViewSrc.HideSelection = false;
            this.treeViewSrc.ImageList = this.ilSource;
            this.treeViewSrc.ItemHeight = 16;
            this.treeViewSrc.Name = "treeViewSrc";
            this.treeViewSrc.ShowLines = false;
            this.treeViewSrc.AfterSelect += new TreeViewEventHandler(treeViewSrc_AfterSelect);
            // 
            // ilSource
            // 
            this.ilSource.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSource.ImageStream")));
            this.ilSource.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSource.Images.SetKeyName(0, "SelectThisMember.gif");
            this.ilSource.Images.SetKeyName(1, "SelectCurrentAndChildren.gif");
            this.ilSource.Images.SetKeyName(2, "SelectCurrentAndDescendants.gif");
            this.ilSource.Images.SetKeyName(3, "SelectCurrentAndLeaves.gif");
            this.ilSource.Images.SetKeyName(4, "SelectChildren.gif");
            this.ilSource.Images.SetKeyName(5, "SelectDescendants.gif");
            this.ilSource.Images.SetKeyName(6, "SelectLeaves.gif");
            this.ilSource.Images.SetKeyName(7, "SelectNoMember.gif");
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
            // cbTotalsAtBottom
            // 
            resources.ApplyResources(this.cbTotalsAtBottom, "cbTotalsAtBottom");
            this.cbTotalsAtBottom.Name = "cbTotalsAtBottom";
            // 
            // tvDest
            // 
            this.tvDest.BackColor = System.Drawing.SystemColors.Control;
            this.tvDest.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.tvDest, "tvDest");
            this.tvDest.ImageList = this.imageListDims;
            this.tvDest.ItemHeight = 16;
            this.tvDest.Name = "tvDest";
            this.tvDest.DoubleClick += new System.EventHandler(this.tvDest_DoubleClick);
            // 
            // imageListDims
            // 
            this.imageListDims.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDims.ImageStream")));
            this.imageListDims.TransparentColor = System.Drawing.Color.White;
            this.imageListDims.Images.SetKeyName(0, "");
            this.imageListDims.Images.SetKeyName(1, "");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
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
            this.cbMode.SelectedIndexChanged += new EventHandler(cbMode_SelectedIndexChanged);
            // 
            // lblUp
            // 
            resources.ApplyResources(this.lblUp, "lblUp");
            this.lblUp.Name = "lblUp";
            this.lblUp.Click += new EventHandler(lblUp_Click);
            // 
            // lblDown
            // 
            resources.ApplyResources(this.lblDown, "lblDown");
            this.lblDown.Name = "lblDown";
            this.lblDown.Click += new EventHandler(lblDown_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.ContextMenu = this.contextMenu2;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new EventHandler(btnRemove_Click);
            // 
            // lbAdd
            // 
            this.lbAdd.Items.AddRange(new object[] {
            resources.GetString("lbAdd.Items"),
            resources.GetString("lbAdd.Items1")});
            resources.ApplyResources(this.lbAdd, "lbAdd");
            this.lbAdd.Name = "lbAdd";
            this.lbAdd.LostFocus += new System.EventHandler(this.lbAdd_LostFocus);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1.Controls.Add(this.panel3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblUp);
            this.panel3.Controls.Add(this.lblDown);
            this.panel3.Controls.Add(this.lbAdd);
            this.panel3.Controls.Add(this.btnAdd);
            this.panel3.Controls.Add(this.btnEdit);
            this.panel3.Controls.Add(this.btnRemove);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tvDest);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbMode);
            this.panel1.Controls.Add(this.cbTotalsAtBottom);
            this.panel1.Controls.Add(this.lblMode);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // MemberSelectionTimePanel
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.splitter1);
            this.Name = "MemberSelectionTimePanel";
            resources.ApplyResources(this, "$this");
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }//end of InitializeComponent	
        #endregion Windows Form Designer generated code

        //non-windows designer generated code

        #region Init private variables
        //----------------------------------------------------------------------
        //	InitEventHandlers:	
        //----------------------------------------------------------------------
        private void InitEventHandlers()
        {
            // InitializeComponent also attaches cbMode_SelectedIndexChanged, so after this call
            // that handler is subscribed twice, and DisableEventHandlers removes only the one
            // added here.
            treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
            contextMenu1.Popup += new System.EventHandler(contextMenu1_Popup);
            cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            rbRules.CheckedChanged += new EventHandler(this.rbRules_CheckedChanged);
            rbAllMembers.CheckedChanged += new EventHandler(this.rbAllMembers_CheckedChanged);
            contextMenu2.Popup += new EventHandler(contextMenu2_Popup);
        }//end of InitEventHandlers

        /// <summary>
        /// Mirror of InitEventHandlers. Callers use it so that programmatic changes to the radio
        /// buttons, the combo or the selected node do not run rbAllMembers_CheckedChanged or
        /// rbRules_CheckedChanged, which would clear all rules.
        /// </summary>
        private void DisableEventHandlers()
        {
            treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
            contextMenu1.Popup -= new System.EventHandler(contextMenu1_Popup);
            cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            rbRules.CheckedChanged -= new EventHandler(this.rbRules_CheckedChanged);
            rbAllMembers.CheckedChanged -= new EventHandler(this.rbAllMembers_CheckedChanged);
            contextMenu2.Popup -= new EventHandler(contextMenu2_Popup);
        }//end of DisableEventHandlers

        //----------------------------------------------------------------------
        //	initShow:	
        //      works on a copy of queryHierarchy and uses it to populate the panel
        //----------------------------------------------------------------------
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            // Two-flag overload; member reordering stays off.
            this.initShow(disableRuleSelection, showPropertyMemberSelection, false);
        }

        /// <summary>
        /// The order of steps matters. The hierarchy is cloned first, the base class initializes,
        /// the rule tree is built with handlers detached, the resolved tree is filled, and the
        /// disable, freeze and slicer restrictions are applied last so they override any earlier
        /// enabling.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            //set globals
            savedQueryHierarchy = queryHierarchy;//to pass back to caller if modified
            // All edits go to this clone. The caller's object is changed only by
            // getQueryHierarchyFromSelectionState.
            _queryHierarchy = copyQueryHierarchy(queryHierarchy);
            _disableRuleSelection = disableRuleSelection;
            _showPropertyMemberSelection = showPropertyMemberSelection;
            _showMemberReorder = showMemberReorder;

            //populate
            base.initShow(disableRuleSelection, showPropertyMemberSelection, showMemberReorder);
            _selectedMember = selectedMember;
            // The display mode comes from the working copy, so the tree text, the combo and the
            // context menu check marks agree with the stored hierarchy.
            _modeSrc = _queryHierarchy.displayModeEnum;

            // Attached before the next line, so when setting Checked changes the value, the
            // expand/collapse direction is already written into the working copy.
            cbTotalsAtBottom.CheckedChanged += new EventHandler(this.cbTotalsAtBottom_CheckedChanged);
            cbTotalsAtBottom.Checked = _queryHierarchy.isReversed();
            // Detached so that initTreeFromQueryHierarchy, which may check rbAllMembers, and the
            // radio changes below cannot trigger clearAllRules.
            DisableEventHandlers();
            initTreeFromQueryHierarchy();
            lazyLoadingTVHelperSrcTV.UpdateIcons = true;
            // Binds the lazy-loading helper to the new working copy before the rule tree can be
            // searched.
            lazyLoadingTVHelperSrcTV.updateParams(_queryHierarchy, cube, 2, false, opi, null, this);
            // Any rule node means rules mode, with the first node selected. An empty rule tree
            // means all-members mode.
            if (treeViewSrc.Nodes.Count > 0)
            {
                treeViewSrc.SelectedNode = treeViewSrc.Nodes[0];
                this.rbAllMembers.Checked = false;
                this.rbRules.Checked = true;
            }
            else
            {
                this.rbAllMembers.Checked = true;
                this.rbRules.Checked = false;
            }
            // The rule tree is usable only in rules mode.
            treeViewSrc.Enabled = this.rbRules.Checked;

            changeModeComboBox(_modeSrc, cbMode);

            // With rule selection disabled, the tree, both radio buttons and all three buttons are
            // turned off, and BeforeSelect is unhooked.
            if (disableRuleSelection)
            {
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.Enabled = false;
                this.rbAllMembers.Enabled = false;
                this.rbRules.Enabled = false;
                btnAdd.Enabled = false;
                btnEdit.Enabled = false;
                btnRemove.Enabled = false;
            }

            tvDest.BeginUpdate();

            tvDest.Nodes.Clear();
            long memberRequestExclusion = 0;
            // When a main block display hierarchy exists, it is filled only if it reports members
            // to display. With no main block, members are requested without that check.
            if (_queryHierarchy.getMainBlockDisplayHierarchy(cube, opi) != null)
            {
                if (_queryHierarchy.getMainBlockDisplayHierarchy(cube, opi).hasMembersToDisplay)
                {
                    getMembersAsTree(tvDest.Nodes, _queryHierarchy, memberRequestExclusion);
                }
            }
            else
            {
                getMembersAsTree(tvDest.Nodes, _queryHierarchy, memberRequestExclusion);
            }
            // Client calculated members get their own icon once the tree is filled.
            getSpecialDimensionIcons(tvDest.Nodes);

            // When earlier displayed members are known, the parents of matching nodes are
            // expanded.
            if (_displayMembers != null)
            {
                showDisplayState(tvDest.Nodes);
            }

            // CDA tables show the resolved members fully expanded, without plus/minus glyphs and
            // with their own label.
            if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                label3.Text = _rmT.GetString("FMSTCMSPDestTreeLabel");
                tvDest.BackColor = System.Drawing.SystemColors.Control;
                //Since we don't have rules on columns...expand it for them.
                tvDest.ExpandAll();
                tvDest.ShowPlusMinus = false;
            }
            tvDest.EndUpdate();
            // Frozen cells make the whole panel read-only, including the resolved tree and the
            // totals box; enableButtons then returns early so these controls stay off.
            if (_freezeCells)
            {
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.Enabled = false;
                tvDest.Enabled = false;
                cbTotalsAtBottom.Enabled = false;
                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
                btnAdd.Enabled = false;
                btnEdit.Enabled = false;
                btnRemove.Enabled = false;
            }
            // A slicer gets a disabled totals box and its own destination label.
            if (isSlicer)
            {
                cbTotalsAtBottom.Enabled = false;
                tvDest.BackColor = System.Drawing.SystemColors.Control;
                label3.Text = _rmT.GetString("FMSMemberSelectDestLabel3");
            }
            // Reattached only after every programmatic state change above is done.
            InitEventHandlers();
        }//end of initShow

        //----------------------------------------------------------------------
        //	setTotalsBoxTextAndEnable:
        //
        //      overridden
        //----------------------------------------------------------------------
        public override void setTotalsBoxTextAndEnable(String s, bool enabled)
        {
            // A null text keeps the current caption, and the box is made visible in either case.
            if (s != null)
                cbTotalsAtBottom.Text = s;
            cbTotalsAtBottom.Visible = true;
            cbTotalsAtBottom.Enabled = enabled;
        }

        //----------------------------------------------------------------------
        //	isTotalsBoxChecked:
        //
        //      overridden
        //----------------------------------------------------------------------	
        public override bool isTotalsBoxChecked()
        {
            return cbTotalsAtBottom.Checked;
        }
        #endregion Init private variables

        #region Init Method Source/Destination trees
        //----------------------------------------------------------------------     
        //	getMembersAsTree:
        //----------------------------------------------------------------------
        private void getMembersAsTree(TreeNodeCollection tnc, QueryHierarchy qh, long memberRequestExclusion)
        {
            // One scratch node is reused for every display hierarchy. Its children are cleared
            // first, so each hierarchy's members are copied into tnc only once, tagged with that
            // hierarchy's block.
            TreeNode tn = new System.Windows.Forms.TreeNode();

            Hierarchy[] OpiHierarchies = qh.getDisplayHierarchies(cube, opi);
            for (int i = 0; i < OpiHierarchies.Length; i++)
            {
                tn.Nodes.Clear();
                OpiHierarchies[i].getMembersAsTree(tn.Nodes, _modeSrc, memberRequestExclusion, null);
                // Each hierarchy returned here is cast to QueryHierarchy.DisplayHierarchy so that
                // its block number can be read.
                addToDisplayPaneWithBlockInfo(tnc, tn.Nodes, _modeSrc, ((QueryHierarchy.DisplayHierarchy)OpiHierarchies[i]).block);
            }
        } //end of getMembersAsTree  

        /// <summary>
        /// Recursively copies a member tree into new TimeMemberTreeNodes, so the scratch nodes are
        /// never moved, and every node in the subtree gets the same block number.
        /// </summary>
        private void addToDisplayPaneWithBlockInfo(System.Windows.Forms.TreeNodeCollection tncDisplayPane, System.Windows.Forms.TreeNodeCollection tncSource, MetaDataEntity.DisplayMode displayMode, int block)
        {
            // A null or empty source ends the recursion.
            if (tncSource == null || tncSource.Count <= 0)
            {
                return;
            }
            foreach (MemberTreeNode tnSource in tncSource)
            {
                TimeMemberTreeNode tnDest = new TimeMemberTreeNode(tnSource.member, displayMode, block);
                tncDisplayPane.Add(tnDest);
                if (tnSource.Nodes != null && tnSource.Nodes.Count > 0)
                {
                    addToDisplayPaneWithBlockInfo(tnDest.Nodes, tnSource.Nodes, displayMode, block);
                }
            }
        }

        //----------------------------------------------------------------------
        //	initTreeFromQueryHierarchy:	
        //----------------------------------------------------------------------
        private void initTreeFromQueryHierarchy(bool clearAllRules = false)
        {
            //Get any pre rules
            ArrayList alQueryMemberTreeNodes = new ArrayList();

            // The top-level order is built as pre period rules, then the regular time rule root,
            // then post period rules, then the property-filtering node. isQmtnPre and
            // updateQueryHierarchy depend on pre rules staying above the root and post rules below
            // it.
            string option;
            int icon;
            if (_queryHierarchy.membersPeriodPre != null && _queryHierarchy.membersPeriodPre.Length > 0)
            {
                foreach (QueryPeriodMember qpmPre in _queryHierarchy.membersPeriodPre)
                {
                    // A null caption comes only from a null entry, and it ends this list, so later
                    // entries of the same list are not shown.
                    option = getRuleFromQueryPeriodMember(qpmPre, out icon);
                    if (option == null)
                    {
                        break;
                    }
                    QueryMemberTreeNode qmtnPre = new QueryMemberTreeNode(qpmPre, option, icon);
                    alQueryMemberTreeNodes.Add(qmtnPre);
                }
            }

            if (_queryHierarchy.members != null && _queryHierarchy.members.Length > 0)
            {
                // This call already adds the root to treeViewSrc. The final AddRange below
                // replaces the whole tree, so the root ends up between the pre and post rules.
                QueryMemberTreeNode qmtn = initTreeNodeFromRegularTimeMembers(false);
                if (qmtn != null)
                {
                    alQueryMemberTreeNodes.Add(qmtn);
                }
            }

            if (_queryHierarchy.membersPeriodPost != null && _queryHierarchy.membersPeriodPost.Length > 0)
            {
                foreach (QueryPeriodMember qpmPost in _queryHierarchy.membersPeriodPost)
                {
                    option = getRuleFromQueryPeriodMember(qpmPost, out icon);
                    if (option == null)
                    {
                        break;
                    }
                    QueryMemberTreeNode qmtnPost = new QueryMemberTreeNode(qpmPost, option, icon);
                    alQueryMemberTreeNodes.Add(qmtnPost);
                }
            }

            // Property filtering rules appear as one node after all the others.
            if (hasAnyPropertyFilteringRules(_queryHierarchy))
            {
                QueryMemberTreeNode[] qmtns = createPropertyFilteringRuleTimeNode(_queryHierarchy);
                if (qmtns != null)
                {
                    alQueryMemberTreeNodes.AddRange(qmtns);
                }
            }
            else if ((_queryHierarchy.members == null || _queryHierarchy.members.Length == 0) &&
                (!clearAllRules || treeViewSrc.Nodes.Count > 0))
            {//reset the allmembers and rules to the correct states
                // Reached when there are no regular members and no property rules. clearAllRules
                // empties the tree before calling with clearAllRules true, so on that path Count
                // is 0 and rbAllMembers is not forced on.
                treeViewSrc.BeginUpdate();
                treeViewSrc.Nodes.Clear();
                treeViewSrc.EndUpdate();
                this.rbAllMembers.Checked = true;
            }

            // When any nodes were collected, the tree is rebuilt in the collected order and the
            // last node is selected. With none collected, the tree is not touched here.
            if (alQueryMemberTreeNodes.Count > 0)
            {
                treeViewSrc.BeginUpdate();
                treeViewSrc.Nodes.Clear();
                treeViewSrc.Nodes.AddRange((QueryMemberTreeNode[])alQueryMemberTreeNodes.ToArray(typeof(QueryMemberTreeNode)));
                treeViewSrc.SelectedNode = (TreeNode)(treeViewSrc.Nodes[alQueryMemberTreeNodes.Count - 1]);
                treeViewSrc.EndUpdate();
            }
        }
        //----------------------------------------------------------------------
        //	over-write this method to add display state
        //-------------------------------------------------------------	
        protected override void showDisplayState(System.Windows.Forms.TreeNodeCollection tnc)
        {
            // Keys combine a member Id with the outer index of _displayMembers, matching the
            // Id_block key built for each TimeMemberTreeNode; member X in the second row gives
            // "X_1". A repeated key is stored once.
            Hashtable ht = new Hashtable();
            for (int i = 0; i < _displayMembers.GetLength(0); i++)
                for (int j = 0; j < _displayMembers[i].Length; j++)
                {
                    string key = _displayMembers[i][j].Id + "_" + i;
                    if (!ht.Contains(key))
                        ht.Add(key, _displayMembers[i][j]);
                }
            showDisplayState(ht, tnc);
        }//end of showDisplayState
        //----------------------------------------------------------------------
        //	over-write this method to add display state
        //-------------------------------------------------------------	
        protected override void showDisplayState(System.Collections.Hashtable ht, System.Windows.Forms.TreeNodeCollection tnc)
        {
            if (tnc == null)
                return;
            // Every level is visited. The parent of each node whose Id and block match a displayed
            // member is expanded, while a matching top-level node has no parent, so nothing is
            // expanded for it.
            foreach (MemberTreeNode tn in tnc)
            {
                string key = tn.member.Id + "_" + ((TimeMemberTreeNode)tn).block;
                if (ht.Contains(key) && tn.Parent != null)
                    tn.Parent.Expand();
                showDisplayState(ht, tn.Nodes);
            }
        }//end of showDisplayState
        //----------------------------------------------------------------------
        //	initTreeNodeFromRegularTimeMembers
        //---------------------------------------------------------------------- 
        private QueryMemberTreeNode initTreeNodeFromRegularTimeMembers(bool isClearing)
        {
            // The root's caption is the localized time rule root text. isTMRootNode, getTMRootNode
            // and btnRemove_Click recognise the root by comparing against this same string.
            QueryMemberTreeNode qmtn1 = new QueryMemberTreeNode(_rmT.GetString("FMSMemberSelectTimeRuleRoot"));
            // The main block's regular members are loaded, with their rules, as children of the
            // root.
            _queryHierarchy.getMainBlockMembersWithRulesAsTree(cube, qmtn1.Nodes, opi);

            // Returns null, and adds nothing, when the main block yields no rule nodes.
            if (qmtn1.Nodes.Count > 0)
            {
                initIconsAndRulesForRegularRules(qmtn1.Nodes, _queryHierarchy);
                treeViewSrc.BeginUpdate();
                treeViewSrc.Nodes.Add(qmtn1);
                treeViewSrc.SelectedNode = qmtn1;
                treeViewSrc.EndUpdate();
                return qmtn1;
            }
            return null;
        }
        //----------------------------------------------------------------------
        //	initIconsAndRulesForRegularRules
        //---------------------------------------------------------------------- 
        private void initIconsAndRulesForRegularRules(TreeNodeCollection tnc, QueryHierarchy qh)
        {
            if (tnc == null)
            {
                return;
            }

            // All levels are flattened, so nested rule nodes also get an icon and a caption.
            QueryMemberTreeNode[] arrayOfQMTNs = getQueryTreeNodesAsFlatList(tnc);
            if (arrayOfQMTNs == null)
            {
                return;
            }

            foreach (QueryMemberTreeNode qmtn in arrayOfQMTNs)
            {
                string optionRule = getOptionRuleFromQueryMember(qmtn.qm, qh);
                setRuleIconFromOptionRule(optionRule, qmtn, qh);
            }
        }
        //----------------------------------------------------------------------
        //	setRuleIconFromOptionRule
        //---------------------------------------------------------------------- 
        private void setRuleIconFromOptionRule(String optionRule, QueryMemberTreeNode tn, QueryHierarchy qh)
        {
            // Each three-digit code from getOptionRuleFromQueryMember maps to one ilSource image
            // and to the caption at the same dataArray index. For example, an included member with
            // rollups and leaves both set to Children gives "111", image 1 and dataArray[1].
            // Unknown codes use Node_Icon_NoRule.
            switch (optionRule)
            {
                case ("100"):
                    tn.ImageIndex = 0;
                    break;
                case ("111"):
                    tn.ImageIndex = 1;
                    break;
                case ("122"):
                    tn.ImageIndex = 2;
                    break;
                case ("102"):
                    tn.ImageIndex = 3;
                    break;
                case ("011"):
                    tn.ImageIndex = 4;
                    break;
                case ("022"):
                    tn.ImageIndex = 5;
                    break;
                case ("002"):
                    tn.ImageIndex = 6;
                    break;
                case ("000"):
                    tn.ImageIndex = 7;
                    break;
                case ("-100"):
                    tn.ImageIndex = Node_Icon_NoRule;
                    break;
                default:
                    tn.ImageIndex = Node_Icon_NoRule;
                    break;
            }
            // The caption is looked up by ImageIndex, so the image order in ilSource and the
            // caption order in dataArray must stay aligned.
            tn.setText(dataArray[tn.ImageIndex], qh.displayModeEnum);
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = optionRule;
        }
        #endregion Init Method Source/Destination trees

        #region Methods to Implement por action on demand

        //----------------------------------------------------------------------
        //	getQueryHierarchyFromSelectionState:	
        //----------------------------------------------------------------------
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {        
            // Writes the working copy's rules, filters, mode and direction into the caller's
            // object, then uses that same object as the working copy from now on.
            QueryHierarchy qh = updateQueryHierarchyProperties(savedQueryHierarchy, _queryHierarchy);            
            _queryHierarchy = qh;
            return qh;
        }        

        //----------------------------------------------------------------------
        //	setExpandCollapseDirection:	
        //----------------------------------------------------------------------
        public override void setExpandCollapseDirection(QueryHierarchy qh)
        {
            // A checked totals-at-bottom box maps to the 'before' direction constant, and an
            // unchecked box to 'after'.
            if (cbTotalsAtBottom.Checked)
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_before;
            }
            else
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_after;
            }
        }

        //----------------------------------------------------------------------
        //	getSelectedAllNodesAsFlatList:	
        //----------------------------------------------------------------------
        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(tvDest.Nodes);
        }


        //----------------------------------------------------------------------
        //	getSelectedVisibleNodesAsFlatList
        //
        //	Overriden for when the user presses Control-Return
        //  Cloned from BaseMemberSelectionPanel
        //----------------------------------------------------------------------
        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            // Only the nodes currently visible in the resolved tree are returned, unlike
            // getSelectedAllNodesAsFlatList.
            return getVisibleNodesAsFlatList(tvDest.Nodes);
        }

        //----------------------------------------------------------------------
        //	getQueryTreeNodesAsFlatList:	
        //
        // The QueryHierarchy is now owned by the tree in the *src panel.  This
        // method traverses the panel, returning the QueryMemberTreeNodes as containing
        // all necessary info to rempopulate the Query Hierarchy from analysis.
        // With the recent addition of both pre and post time members, setting
        // the query hierarchy from original time member info is no longer possible.  It
        // must be created here in the panel.
        //
        // We return the QueryMemberTreeNode, because it will contain all necessary info
        // to populate the query hierarchy (ie rl, pre:post, ...).
        //----------------------------------------------------------------------
        public QueryMemberTreeNode[] getQueryTreeNodesAsFlatList(TreeNodeCollection tnc)
        {
            // Pre-order flattening: each top-level node is followed by all its descendants before
            // the next top-level node. Root R with children a and b, followed by P, gives R, a, b,
            // P.
            ArrayList al = new ArrayList();
            foreach (QueryMemberTreeNode tn in tnc)
            {
                getQueryTreeNodesAsFlatList(tn, al);
            }
            return (QueryMemberTreeNode[])al.ToArray(typeof(QueryMemberTreeNode));
        }
        public void getQueryTreeNodesAsFlatList(QueryMemberTreeNode mtn, ArrayList al)
        {  //refer to MemberSelectionPanel.getTreeNodesAsFlatList to see why the duplication
            al.Add(mtn);
            foreach (QueryMemberTreeNode child in mtn.Nodes)
            {
                getQueryTreeNodesAsFlatList(child, al);
            }
        }
        /// <summary>
        /// The same pre-order walk, for any TreeNode type.
        /// </summary>
        public void getTreeNodesAsFlatList(TreeNode mtn, ArrayList al)
        {  //refer to MemberSelectionPanel.getTreeNodesAsFlatList to see why the duplication
            al.Add(mtn);
            foreach (TreeNode child in mtn.Nodes)
            {
                getTreeNodesAsFlatList(child, al);
            }
        }
        public MemberTreeNode[] getTreeNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(treeViewSrc.Nodes);
        }

        public Member[] resolvedMembers()
        {
            // The members resolved by the current rules, read from the destination tree.
            return getAllMembers(tvDest.Nodes);
        }

        #endregion Methods to Implement por action on demand

        #region Methods to Implement Find

        //----------------------------------------------------------------------
        //  treeViewSrc_OnBeforeSelect
        //----------------------------------------------------------------------
        private void treeViewSrc_OnBeforeSelect(Object sender, TreeViewCancelEventArgs e)
        {
            // A selection without a node is cancelled.
            if (e.Node == null)
                e.Cancel = true;
        }

        //----------------------------------------------------------------------
        //	closeFindDialog
        //----------------------------------------------------------------------
        public override void closeFindDialog()
        {
            base.closeFindDialog();
        }
        //----------------------------------------------------------------------
        //  goToMember
        //----------------------------------------------------------------------    
        public bool goToMember(String member, bool matchWholeWord, bool ignoreCase)
        {
            // Find works on the rule tree through its lazy-loading helper.
            return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, false, lazyLoadingTVHelperSrcTV);
        }

        #endregion Methods to Implement Find

        #region panel overload Methods

        //----------------------------------------------------------------------
        //	getDisplayMemberArray
        //	The display mode panel uses this method to display selected members in member boxes
        //  MemberArray = Member[arrayDimensionBlocks][arrayMemberInDimensionBlock]
        //----------------------------------------------------------------------
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            // Splits the flat destination list into runs of consecutive nodes with the same block,
            // one inner array per run. Blocks 0, 0, 1, 0 give three arrays of 2, 1 and 1 members.
            // A missing working copy, or no nodes, gives null.
            if (_queryHierarchy == null)
                return null;
            MemberTreeNode[] selMems;
            if (onlyVisibleNodes)
                selMems = getSelectedVisibleNodesAsFlatList();
            else
                selMems = getSelectedAllNodesAsFlatList();


            ArrayList arr2 = new ArrayList();
            if (selMems.Length > 0)
            {
                ArrayList ala = new ArrayList();
                int blockNum = ((TimeMemberTreeNode)selMems[0]).block;
                foreach (MemberTreeNode mtn in selMems)
                {
                    // A change of block closes the current run, so a block that appears again
                    // later starts a new run.
                    if (((TimeMemberTreeNode)mtn).block != blockNum)
                    {
                        ala.Add(new ArrayList(arr2));
                        arr2.Clear();
                        blockNum = ((TimeMemberTreeNode)mtn).block;
                    }
                    Member m = mtn.member;
                    arr2.Add(m);
                }
                // The last run is closed after the loop.
                ala.Add(new ArrayList(arr2));
                Member[][] arr3 = new Member[ala.Count][];
                for (int i = 0; i < ala.Count; i++)
                    arr3[i] = (Member[])((ArrayList)ala[i]).ToArray(typeof(Member));
                return arr3;
            }
            return null;
        }
        #endregion panel overload Methods
        #region Misc Events

        //-------------------------------------------------------------------------
        //	cbInclude_DrawItem
        //------------------------------------------------------------------------- 
        private void cbInclude_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Owner draw: the ilSource image at the item's index is drawn on the left, and the
            // text is shifted right by the image width, so item n must correspond to image n.
            e.DrawBackground();

            ilSource.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);
            e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), this.Font,
                new SolidBrush(e.ForeColor), e.Bounds.X + ilSource.ImageSize.Width, e.Bounds.Y);
            e.DrawFocusRectangle();
        }//end of cbInclude_DrawItem
        #endregion
        #region Context Menu Event Handlers

        //----------------------------------------------------------------------------
        //	contextMenu1_Popup
        //----------------------------------------------------------------------------
        protected void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            // Items are rebuilt on every popup so that the check mark follows the current
            // _modeSrc. For any source control other than the two trees, the menu stays empty.
            MenuItem mi1 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCode"), new System.EventHandler(contextMenu1_changeMode));
            MenuItem mi2 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuName"), new System.EventHandler(contextMenu1_changeMode));
            MenuItem mi3 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuDescription"), new System.EventHandler(contextMenu1_changeMode));
            MenuItem mi4 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndName"), new System.EventHandler(contextMenu1_changeMode));
            MenuItem mi5 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new System.EventHandler(contextMenu1_changeMode));
            MenuItem mi6 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new System.EventHandler(contextMenu1_changeMode));

            contextMenu1.MenuItems.Clear();
            if (contextMenu1.SourceControl == treeViewSrc || contextMenu1.SourceControl == tvDest)
            {
                switch (_modeSrc)
                {
                    case DisplayMode.Code:
                        mi1.Checked = true;
                        break;
                    case DisplayMode.Name:
                        mi2.Checked = true;
                        break;
                    case DisplayMode.Description:
                        mi3.Checked = true;
                        break;
                    case DisplayMode.CodeAndName:
                        mi4.Checked = true;
                        break;
                    case DisplayMode.CodeAndDescription:
                        mi5.Checked = true;
                        break;
					// IdAndDescription is checked only when advanced mode also adds its item.
					case DisplayMode.IdAndDescription:
						if(Global.AdvancedMemberLabelingMode)
						{
							mi6.Checked = true;
						}
						break;
				}
                contextMenu1.MenuItems.Add(mi1);
                contextMenu1.MenuItems.Add(mi2);
                contextMenu1.MenuItems.Add(mi3);
                contextMenu1.MenuItems.Add(mi4);
                contextMenu1.MenuItems.Add(mi5);
                if (Global.AdvancedMemberLabelingMode)
                {
                    contextMenu1.MenuItems.Add(mi6);
                }
            }
        }//end of contextMenu1_popup

        //---------------------------------------------------------------------------
        //	contextMenu1_changeMode
        //
        //  Called when a display mode menu item is selected
        //---------------------------------------------------------------------------
        private void contextMenu1_changeMode(object sender, System.EventArgs e)
        {
            // Menu positions 0 to 5 mirror the combo indexes, and the clicked item ends up with
            // the only check mark.
            contextMenu1.MenuItems[0].Checked = false;
            contextMenu1.MenuItems[1].Checked = false;
            contextMenu1.MenuItems[2].Checked = false;
            contextMenu1.MenuItems[3].Checked = false;
            contextMenu1.MenuItems[4].Checked = false;
			if(Global.AdvancedMemberLabelingMode)
			{
				contextMenu1.MenuItems[5].Checked = false;
			}
            DisplayMode dmSrc;
            if (sender == contextMenu1.MenuItems[0])
            {
                dmSrc = DisplayMode.Code;
                contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[1])
            {
                dmSrc = DisplayMode.Name;
                contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[2])
            {
                dmSrc = DisplayMode.Description;
                contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[3])
            {
                dmSrc = DisplayMode.CodeAndName;
                contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[4])
            {
                dmSrc = DisplayMode.CodeAndDescription;
                contextMenu1.MenuItems[4].Checked = true;
            }
			else if (Global.AdvancedMemberLabelingMode)
			{
				// In advanced mode an unknown sender falls back to Code; without advanced mode it
				// is ignored.
				if(sender == contextMenu1.MenuItems[5])
				{
					dmSrc = DisplayMode.IdAndDescription;
					contextMenu1.MenuItems[5].Checked = true;
				}
				else
				{
					dmSrc = DisplayMode.Code;
					contextMenu1.MenuItems[0].Checked = true;
				}
			}
            else
                return;
            // Nothing changes when the chosen mode is already current.
            if (_modeSrc == dmSrc)
                return;
            // changeModeComboBox moves the combo to the chosen mode. One subscription of
            // cbMode_SelectedIndexChanged is taken off around the call and put back afterwards.
            cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            changeModeComboBox(dmSrc, cbMode);
            cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
        }//end of contextMenu1_changeMode

        //---------------------------------------------------------------------------
        //	contextMenu2_changeMode
        //
        //  Called when the (0) Regular Time member or (1) Floating Time member 
        //  is selected
        //---------------------------------------------------------------------------
        private void contextMenu2_changeMode(object sender, System.EventArgs e)
        {
            // Index 0 opens the regular time rule dialog and index 1 the floating time rule
            // dialog; any other sender does nothing.
            int index;//0(normalTModSelect) or 1(FltTModSelect)
            if (sender == contextMenu2.MenuItems[0])
                index = 0;
            else if (sender == contextMenu2.MenuItems[1])
                index = 1;
            else
                return;
            showAddDialogs(index);
        }//end of contextMenu2_changeMode

        #endregion Context Menu Event Handlers

        #region General methods
        /// <summary>
        /// Always reports a selection, whatever the trees hold.
        /// </summary>
        public override bool anyMembersSelected()
        {
            return true;
        }

        /// <summary>
        /// Removes every rule from the working copy, rebuilds the rule tree with handlers detached,
        /// and refreshes the destination. With tryDestClear true the destination stays empty; with
        /// false, updateDestTree still requests members even though no rules remain.
        /// </summary>
        private void clearAllRules(bool tryDestClear)
        {
            //remove members from query hierachy
            _queryHierarchy.members = null;
            _queryHierarchy.membersPeriodPre = null;
            _queryHierarchy.membersPeriodPost = null;
            // Property filters are switched off on both the copy and the panel.
            _queryHierarchy.enablePropertyFilters = false;
            usePropertyFiltering = false;
            if (_queryHierarchy != null)
            {
                _queryHierarchy.reset();
            }

            //remmove from left side
            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();
            DisableEventHandlers();
            // Passing true tells initTreeFromQueryHierarchy not to force rbAllMembers on, since
            // the tree was just emptied.
            initTreeFromQueryHierarchy(true);
            treeViewSrc.EndUpdate();
            InitEventHandlers();

            // Rule selection stays disabled when initShow was told to disable it.
            if (_disableRuleSelection)
            {
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.Enabled = false;
            }
            //remove from right side
            updateDestTree(_queryHierarchy, tryDestClear);
        }

        /// <summary>
        /// A double-click expands every resolved node in one batched update.
        /// </summary>
        private void tvDest_DoubleClick(object sender, EventArgs e)
        {
            tvDest.BeginUpdate();
            tvDest.ExpandAll();
            tvDest.EndUpdate();
        }
        #endregion
        #region HACK GroupBox Events

        //FMS all members/rules selection	
        private void rbAllMembers_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only when the button becomes checked; unchecking it from rbRules_CheckedChanged
            // returns here at once.
            if (this.rbAllMembers.Checked == false)
                return;
            this.rbRules.Checked = false;
            // Passing false keeps the destination filled after the rules are gone.
            clearAllRules(false);
            treeViewSrc.Enabled = false;
            // enableButtons may turn Add on, so Add is switched off right afterwards.
            enableButtons();
            btnAdd.Enabled = false;
            return;
        }
        //FMS all members/rules selection
        private void rbRules_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbRules.Checked == false)
                return;
            // Passing true leaves the destination empty until a rule is added.
            clearAllRules(true);
            // Unchecking rbAllMembers runs its handler, which returns at once.
            rbAllMembers.Checked = false;
            treeViewSrc.Enabled = true;
            if (treeViewSrc.Nodes.Count > 0)
                treeViewSrc.SelectedNode = treeViewSrc.Nodes[0];
            enableButtons();
        }

        #endregion HACK GroupBox Events

        #region Button Events
        //----------------------------------------------------------------------
        //	btnEdit_Click:	
        //
        //	A floating time member is edited with MemberRuleFloatTime, which returns
        //	a queryHierarchy and an updated QueryMemberTreeNode; the pre or post list
        //	and the selected node are then refreshed.
        //	Any other node is edited with showMemberRuleTime.
        //----------------------------------------------------------------------
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            QueryHierarchy qh = this._queryHierarchy;
            // Edit needs a selected node; enableButtons disables the button whenever none is
            // selected.
            QueryMemberTreeNode qmtn = (QueryMemberTreeNode)treeViewSrc.SelectedNode;
            if (qmtn.isAQueryPeriodMember())
            {
                // Whether the rule is pre or post is decided before the dialog opens, from the
                // node's place relative to the root.
                bool pre = isQmtnPre(qmtn);//refresh the appropriate list (pre|post) if user okays

                MemberRuleFloatTime mrft = new MemberRuleFloatTime(queryHierarchy, qmtn, this._cube, this.ilSource, this.opi, istablereadonly, _productState);
                mrft.ShowDialog();
                if (mrft.DialogResult == DialogResult.OK)
                {
                    qh = mrft.queryHierarchy;
                    if (qh != null)
                    {
                        mrft.queryHierarchy.members = qh.members;
                        mrft.queryHierarchy.displayModeEnum = qh.displayModeEnum;
                        mrft.queryHierarchy.expandCollapseDirection = qh.expandCollapseDirection;

                        ArrayList al = new ArrayList();
                        // The edited entry replaces its equal in the pre or post list and keeps
                        // its position. When that list is missing, the edited member becomes its
                        // only entry.
                        QueryPeriodMember[] currList = _queryHierarchy.membersPeriodPre;
                        if (!pre) currList = _queryHierarchy.membersPeriodPost;
                        if (currList == null)
                        {
                            al.Add((QueryPeriodMember)mrft.queryMemberTreeNode.qm);
                        }
                        else
                        {
                            foreach (QueryPeriodMember qpm in currList)
                            {
                                if (qpm.Equals((QueryPeriodMember)qmtn.qm))
                                {
                                    al.Add((QueryPeriodMember)mrft.queryMemberTreeNode.qm);
                                }
                                else
                                {
                                    al.Add(qpm);
                                }
                            }
                        }
                        setQHMembersPeriodArray(pre, al);//note the local QueryHierarchy is updated here

                        treeViewSrc.BeginUpdate();
                        // The existing tree node is updated in place, so its position, and with it
                        // its pre/post status, stays the same.
                        qmtn.UpdateNode(mrft.queryMemberTreeNode);
                        treeViewSrc.EndUpdate();
                        // Rebuilds all three lists from the tree and refreshes the destination.
                        updateQueryHierarchy(_queryHierarchy);
                        return;//Nothing more to do here since the update was limited to QueryMemberTreeNode                        		
                    }
                }
            }
            else
            {
                // Regular rules are edited as a whole through the time rule dialog, which also
                // rebuilds the rule tree on OK.
                showMemberRuleTime(ref qh);
                updateDestTree(_queryHierarchy, true);
            }
        }//end of btnEdit_Click

        /// <summary>
        /// The root is recognised by its caption alone, so any node with the same localized text
        /// counts as the root.
        /// </summary>
        private bool isTMRootNode(QueryMemberTreeNode qmtn)
        {
            String root = _rmT.GetString("FMSMemberSelectTimeRuleRoot");
            if (qmtn.Text.CompareTo(root) == 0)
                return true;
            return false;
        }//end of isTMRootNode

        /// <summary>
        /// Returns the first top-level node captioned as the root, or null.
        /// </summary>
        private QueryMemberTreeNode getTMRootNode(TreeNodeCollection tnc)
        {
            String root = _rmT.GetString("FMSMemberSelectTimeRuleRoot");
            foreach (QueryMemberTreeNode qtn in tnc)
            {
                if (qtn.Text.CompareTo(root) == 0)
                    return qtn;
            }
            return null;
        }//end of getTMRootNode

        //determines where top level float time member nodes are pre or post (ie list).
        private bool isQmtnPre(QueryMemberTreeNode qmTreenode)
        {
            // Top-level nodes are scanned in order. Finding the node before the root means pre
            // (true); reaching the root first means post (false); finding neither also gives true.
            // With [P1, Root, P2], P1 is pre and P2 is post, and without a root every period rule
            // is pre.
            foreach (QueryMemberTreeNode qmtn in treeViewSrc.Nodes)
            {
                if (qmTreenode.Equals(qmtn))
                {//could be more than once??
                    return true;
                }
                else if (isTMRootNode(qmtn))
                    return false;
            }
            return true;
        }

        //----------------------------------------------------------------------
        //	btnAdd_Click:	
        //----------------------------------------------------------------------
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // Opens the add menu at the button's top-left corner; its items call showAddDialogs.
            Point loc = new Point(0, 0);
            contextMenu2.Show(btnAdd, loc);
        }//end of btnAdd_Click

        //----------------------------------------------------------------------
        //	showAddDialogs
        //  
        //  showMemberRuleTime     = Regular Time member
        //      op: updates member side of hierarchy
        //
        //  MemberRuleFloatTime    = Floating Time member
        //      op: updates either the pre or post member side of the hierarchy
        //
        //  Called from contextMenu2_changeMode
        //  index = 0=MemberRuleTime, 1=MemberRuleFloatTime
        //----------------------------------------------------------------------
        private void showAddDialogs(int index)
        {
            QueryHierarchy qh = this._queryHierarchy;
            if (index == 0)
            {
                showMemberRuleTime(ref qh);
            }
            else if (index == 1)
            {
                // The floating rule dialog starts from an empty node and works on the panel's
                // queryHierarchy.
                MemberRuleFloatTime mrt2 = new MemberRuleFloatTime(queryHierarchy, new QueryMemberTreeNode(), this._cube, this.ilSource, this.opi, istablereadonly, _productState);
                mrt2.istablereadonly = istablereadonly;
                mrt2.ShowDialog();
                if (mrt2.DialogResult == DialogResult.OK && _queryHierarchy != null)
                {
                    // The new node is not in the tree yet, so isQmtnPre never finds it: it goes to
                    // the post list when a root node exists, and to the pre list otherwise.
                    bool pre = isQmtnPre(mrt2.queryMemberTreeNode);
                    addQPMToTree(pre, mrt2.queryMemberTreeNode);//only the pre/post lists are updated here
                    _queryHierarchy.reset();
                }
            }
            // The destination is refreshed even when a dialog was cancelled.
            updateDestTree(_queryHierarchy, true);
            lbAdd.Visible = false;
            btnAdd.Focus();
        }//end of showAddDialogs

        /// <summary>
        /// Returns the dialog's rule nodes, or null if the dialog was cancelled or returned no
        /// hierarchy; on OK, qh refers to the dialog's hierarchy.
        /// </summary>
        private QueryMemberTreeNode[] showMemberRuleTime(ref QueryHierarchy qh)
        {
            QueryMemberTreeNode[] qmtns = null;
            MemberRuleTime mrt1 = new MemberRuleTime(qh, cube, null, ilSource, opi, _productState, istablereadonly);

            mrt1.ShowDialog();
            if (mrt1.DialogResult == DialogResult.OK)
            {
                qh = mrt1.queryHierarchy;
                if (qh != null)
                {
                    mrt1.queryHierarchy.members = qh.members;
                    mrt1.queryHierarchy.displayModeEnum = qh.displayModeEnum;
                    mrt1.queryHierarchy.expandCollapseDirection = qh.expandCollapseDirection;

                    qmtns = mrt1.queryMemberTreeNodes;
                    if (qmtns != null)
                    {
                        ArrayList al = new ArrayList();
                        foreach (QueryMemberTreeNode qmtn in qmtns)
                        {
                            al.Add(qmtn.qm);
                        }
                        // The dialog's members replace the working copy's regular members only
                        // when the copy already had some; otherwise the copy's members are set to
                        // null.
                        if (_queryHierarchy.members != null && _queryHierarchy.members.Length > 0)
                        {
                            _queryHierarchy.members = (QueryMember[])al.ToArray(typeof(QueryMember));
                        }
                        else
                        {
                            _queryHierarchy.members = null;
                        }
                    }
                    // After reset, the rule tree is rebuilt from the working copy by
                    // updateRegularTimeMembers.
                    _queryHierarchy.reset();
                    updateRegularTimeMembers(qmtns);
                }
            }
            return qmtns;
        }//end of showMemberRuleTime

        /// <summary>
        /// Appends a period member to the end of the pre or post list, and adds its node as the
        /// last top-level node.
        /// </summary>
        private void addQPMToTree(bool preQpm, QueryMemberTreeNode qmtn)
        {
            ArrayList al = new ArrayList();
            if (qmtn.qm != null)
            {
                int ruleIcon;
                // The range decides the node's icon.
                String option = getRuleFromQueryPeriodMember((QueryPeriodMember)qmtn.qm, out ruleIcon);
                qmtn.ImageIndex = ruleIcon;
                qmtn.SelectedImageIndex = qmtn.ImageIndex;
            }

            QueryPeriodMember[] currList = _queryHierarchy.membersPeriodPre;
            if (!preQpm) currList = _queryHierarchy.membersPeriodPost;
            // A missing list becomes a list with one entry.
            if (currList == null)
            {
                al.Add((QueryPeriodMember)qmtn.qm);
            }
            else
            {
                foreach (QueryPeriodMember qpm in currList)
                {
                    al.Add(qpm);
                }
                al.Add((QueryPeriodMember)qmtn.qm);//will be used by caller to set rules
            }
            setQHMembersPeriodArray(preQpm, al);//note the local QueryHierarchy is updated here

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Add(qmtn);
            treeViewSrc.SelectedNode = qmtn;
            treeViewSrc.EndUpdate();
        }

        /// <summary>
        /// Inserts a period member directly after the selected top-level node, both in the tree and
        /// after the equal entry in the pre or post list. An empty tree simply gets the node as its
        /// only entry.
        /// </summary>
        private void addQPMToTreeX(bool preQpm, QueryMemberTreeNode qmtn)
        {
            ArrayList al = new ArrayList();

            //attach the rule icon to the dropped treeNode, which was pulled out of the queryHierarchy
            //as a QueryMemberTreeNode, which carries rule info
            treeViewSrc.BeginUpdate();
            if (qmtn.qm != null)
            {
                int ruleIcon;
                String option = getRuleFromQueryPeriodMember((QueryPeriodMember)qmtn.qm, out ruleIcon);
                qmtn.ImageIndex = ruleIcon;
                qmtn.SelectedImageIndex = qmtn.ImageIndex;
            }

            if (treeViewSrc.Nodes.Count == 0)
            {//simplist case
                treeViewSrc.Nodes.Add(qmtn);
                al.Add(qmtn.qm);
                treeViewSrc.SelectedNode = qmtn;
                setQHMembersPeriodArray(preQpm, al);//note the local QueryHierarchy is updated here
                treeViewSrc.EndUpdate();
                return;
            }

            QueryMemberTreeNode qmtnOld = (QueryMemberTreeNode)treeViewSrc.SelectedNode;
            ArrayList newTopLevelList = new ArrayList();//contains QueryMemberTreeNode
            foreach (QueryMemberTreeNode qmtn2 in treeViewSrc.Nodes)
            {
                if (qmtn2.Equals(qmtnOld))
                {//found it  - append the dropped member
                    newTopLevelList.Add(qmtn2);
                    newTopLevelList.Add(qmtn);
                }
                else
                {
                    newTopLevelList.Add(qmtn2);
                }
            }
            //regenerate treeViewSrc for sibling arrangment of regular time v. preTime v. postTime
            treeViewSrc.Nodes.Clear();
            // The tree is regenerated from the new top-level order, so the new node sits next to
            // the node that was selected.
            treeViewSrc.Nodes.AddRange((QueryMemberTreeNode[])newTopLevelList.ToArray(typeof(QueryMemberTreeNode)));

            //update the query hierarchy - so we can use it in the Edit menu Click
            QueryPeriodMember[] currList = _queryHierarchy.membersPeriodPre;
            if (!preQpm) currList = _queryHierarchy.membersPeriodPost;
            if (currList == null)
            {
                al.Add((QueryPeriodMember)qmtn.qm);
            }
            else
            {
                foreach (QueryPeriodMember qpm in currList)
                {
                    if (qpm.Equals(qmtnOld.qm))
                    {
                        al.Add(qpm);
                        al.Add((QueryPeriodMember)qmtn.qm);
                    }
                    else
                    {
                        al.Add(qpm);
                    }
                }
            }
            setQHMembersPeriodArray(preQpm, al);//note the local QueryHierarchy is updated here
            if (treeViewSrc.Nodes.Count > 0)
            {
                // The last top-level node is selected after the rebuild.
                treeViewSrc.SelectedNode = treeViewSrc.Nodes[treeViewSrc.Nodes.Count - 1];
            }
            treeViewSrc.EndUpdate();
        }

        /// <summary>
        /// Replaces the whole pre or post array with the list's contents; an empty list gives an
        /// empty array, not null.
        /// </summary>
        private void setQHMembersPeriodArray(bool preQPM, ArrayList al)
        {
            if (preQPM)
            {
                _queryHierarchy.membersPeriodPre = (QueryPeriodMember[])al.ToArray(typeof(QueryPeriodMember));
            }
            else
            {
                _queryHierarchy.membersPeriodPost = (QueryPeriodMember[])al.ToArray(typeof(QueryPeriodMember));
            }
        }

        //----------------------------------------------------------------------
        //	cbMode_SelectedIndexChanged
        //----------------------------------------------------------------------
        private void cbMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			DisplayMode dm;
            // Maps the combo index to a mode in the order the constructor added the items. Any
            // other index, including -1, gives Name.
            if (cbMode.SelectedIndex == 0)
                dm = DisplayMode.Code;
            else if (cbMode.SelectedIndex == 1)
                dm = DisplayMode.Name;
            else if (cbMode.SelectedIndex == 2)
                dm = DisplayMode.Description;
            else if (cbMode.SelectedIndex == 3)
                dm = DisplayMode.CodeAndName;
            else if (cbMode.SelectedIndex == 4)
                dm = DisplayMode.CodeAndDescription;
			else if (Global.AdvancedMemberLabelingMode)
			{
				if(cbMode.SelectedIndex == 5)
					dm = DisplayMode.IdAndDescription;
				else
					dm = DisplayMode.Name;
			}
			else
				dm = DisplayMode.Name;
            // Re-selecting the current mode does nothing.
            if (_modeSrc == dm)
                return;
            _modeSrc = dm;

            if(_queryHierarchy != null) {
                // The working copy stores the mode, so getQueryHierarchyFromSelectionState and
                // later rebuilds use it.
                _queryHierarchy.displayModeEnum = _modeSrc;
            }

            // Only the destination tree text and the lazy-loading helper follow the change here.
            changeMemberDisplayMode(tvDest, dm);
            lazyLoadingTVHelperSrcTV.updateParams(_modeSrc);
        }//end of cbMode_SelectedIndexChanged
         #endregion

        #region Misc Methods
        //----------------------------------------------------------------------
        //	updateRegularTimeMembers:	
        //----------------------------------------------------------------------
        public void updateRegularTimeMembers(QueryMemberTreeNode[] qmtns)
        {
            // The rule tree is rebuilt from the working copy, which already holds the dialog's
            // result.
            initTreeFromQueryHierarchy();
        }//end of updateRegularTimeMembers

        //----------------------------------------------------------------------
        //	updateFloatTimeMembers:	
        //----------------------------------------------------------------------
        public void updateFloatTimeMembers(QueryMemberTreeNode qmtn)
        {
            // Appends a node at the end of the rule tree without touching the query lists.
            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Add(qmtn);
            treeViewSrc.SelectedNode = qmtn;
            treeViewSrc.EndUpdate();
        }//end of updateFloatTimeMembers	

        //----------------------------------------------------------------------
        //	updateDestTree:	
        //----------------------------------------------------------------------
        private void updateDestTree(QueryHierarchy qh, bool tryClear)
        {
            // Rebuilds the resolved tree from qh. The old top-level nodes are kept for expandTree,
            // members are built into a scratch node, and the result is moved into tvDest with each
            // top-level node expanded.
            tvDest.BeginUpdate();
            //Save expanded nodes
            MemberTreeNode[] mtns = new MemberTreeNode[tvDest.Nodes.Count];
            tvDest.Nodes.CopyTo(mtns, 0);
            ArrayList expandedNodes = new ArrayList(mtns);

            tvDest.Nodes.Clear();

            // With tryClear and no rules at all, the tree stays empty unless property filters are
            // enabled and have rules.
            if (tryClear && qh.members == null && qh.membersPeriodPre == null && qh.membersPeriodPost == null)
            {
                if (!qh.enablePropertyFilters || qh.propertyFilterRules == null)
                {
                    tvDest.EndUpdate();
                    return;
                }
            }

            TreeNode tn = new System.Windows.Forms.TreeNode();
            long memberRequestExclusion = 0;
            if (qh.getMainBlockDisplayHierarchy(cube, opi) != null)
            {
                if (qh.getMainBlockDisplayHierarchy(cube, opi).hasMembersToDisplay)
                {
                    getMembersAsTree(tn.Nodes, qh, memberRequestExclusion);
                }
            }
            else
            {
                getMembersAsTree(tn.Nodes, qh, memberRequestExclusion);
            }

            if (_displayMembers != null)
            {
                showDisplayState(tvDest.Nodes);
            }

            expandTree(tn.Nodes, expandedNodes);
            MemberTreeNode[] newTn = new MemberTreeNode[tn.Nodes.Count];
            tn.Nodes.CopyTo(newTn, 0);
            tvDest.Nodes.AddRange(newTn);
            foreach (MemberTreeNode node in newTn)
            {
                // Every new top-level node is expanded, whatever its earlier state.
                int index = tvDest.Nodes.IndexOf(node);
                tvDest.Nodes[index].Expand();
            }
            tvDest.EndUpdate();
            // Scrolls back to the first resolved node.
            if (tvDest.Nodes.Count > 0)
                tvDest.Nodes[0].EnsureVisible();

            getSpecialDimensionIcons(tvDest.Nodes);
        }//end of updateDestTree
        //-----------------------------------------
        //flag the client calculated members with an icon specific to that member
        //-----------------------------------------
        private void getSpecialDimensionIcons(TreeNodeCollection tnc)
        {
            // Walks every level. Client calculated members get image 1 of imageListDims; other
            // nodes keep their icons.
            if (tnc == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    MemberTreeNode mtn = (MemberTreeNode)tn;
                    if (mtn.member.isClientCalculatedMember())
                    {
                        mtn.ImageIndex = 1;
                        mtn.SelectedImageIndex = mtn.ImageIndex;
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes);
                }
            }
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            bool clear = false;
            // Remove is enabled only with a selected node, so qmtn is expected to be set.
            QueryMemberTreeNode qmtn = (QueryMemberTreeNode)treeViewSrc.SelectedNode;
            ArrayList alist = new ArrayList();

            //first do the pre|post re-set.  
            //remove the member from the query hierarachy
            if (qmtn.isAQueryPeriodMember())
            {
                bool pre = isQmtnPre(qmtn);//is it pre(TRUE) or post?                                
                QueryPeriodMember[] currList = _queryHierarchy.membersPeriodPre;
                if (!pre) currList = _queryHierarchy.membersPeriodPost;
                // A missing list is treated as empty. The stored lists are rebuilt from the tree
                // by updateQueryHierarchy once the node is removed.
                foreach (QueryPeriodMember qpm in currList ?? new QueryPeriodMember[0])
                {
                    if (!qpm.Equals((QueryPeriodMember)qmtn.qm))
                    {
                        alist.Add(qpm);
                    }
                }
                if (alist.Count == 0)
                    currList = null;
                else
                    currList = (QueryPeriodMember[])alist.ToArray(typeof(QueryPeriodMember));
                

                //remove from panel
                treeViewSrc.BeginUpdate();
                treeViewSrc.Nodes.Remove(qmtn);
                treeViewSrc.EndUpdate();

                updateQueryHierarchy(_queryHierarchy);
            }

            //for small green node do the regular time stuff (else is 99% of the time)
            else
            {                                        
                // Removing the root removes all regular rules at once.
                String rootNodeText = _rmT.GetString("FMSMemberSelectTimeRuleRoot");
                if (qmtn.Text.CompareTo(rootNodeText) == 0)
                {
                    clear = true;
                    _queryHierarchy.members = null;
                }
                else if (qmtn.Text.CompareTo(_rmT.GetString("PropertyFilteringRule")) == 0)
                {
                    // Removing the property-filtering node switches filters off and drops their
                    // rules.
                    if(_queryHierarchy.enablePropertyFilters)
                    {
                        _queryHierarchy.enablePropertyFilters = false;
                        _queryHierarchy.propertyFilterRules = null;
                    }
                }
                else
                {
                    // Any other node is a single regular rule, removed from members by equality;
                    // if none remain, members becomes null.
                    foreach (QueryMember qm in _queryHierarchy.members)
                    {
                        if (!qm.Equals((QueryMember)qmtn.qm))
                        {
                            alist.Add(qm);
                        }
                    }

                    if (alist.Count == 0)
                    {
                        _queryHierarchy.members = null;
                    }
                    else
                    {
                        _queryHierarchy.members = (QueryMember[])alist.ToArray(typeof(QueryMember));
                    }
                }

                //remove from panel
                treeViewSrc.BeginUpdate();
                // When no regular members remain, the root node is removed. If there is no root, a
                // selected property-filtering node is removed instead.
                if (clear || _queryHierarchy.members == null)
                {//remove the root which houses the regular (not pre|post)time rules
                    QueryMemberTreeNode qmtnRemove = getTMRootNode(treeViewSrc.Nodes);
                    if (qmtnRemove != null)
                    {
                        treeViewSrc.Nodes.Remove(qmtnRemove);
                    }
                    else if (qmtn.Text.CompareTo(_rmT.GetString("PropertyFilteringRule")) == 0)
                    {
                        treeViewSrc.BeginUpdate();
                        treeViewSrc.Nodes.Remove(qmtn);
                        treeViewSrc.EndUpdate();
                    }
                }
                else
                {
                    treeViewSrc.Nodes.Remove(qmtn);
                }
                treeViewSrc.EndUpdate();
                updateQueryHierarchy(_queryHierarchy);
            }
            enableButtons();
        }
        /// <summary>
        /// Swaps the selected top-level node with the one above it by rebuilding the top-level
        /// list; [A, B, C] with C selected becomes [A, C, B]. Moving a period rule across the root
        /// switches it between pre and post when updateQueryHierarchy rebuilds the lists.
        /// </summary>
        private void lblUp_Click(object sender, EventArgs e)
        {
            QueryMemberTreeNode qmtnUp = (QueryMemberTreeNode)treeViewSrc.SelectedNode;
            if (qmtnUp == null || qmtnUp.PrevNode == null)
                return;

            QueryMemberTreeNode qmtnDown;
            ArrayList al = new ArrayList();
            for (int i = 0; i < treeViewSrc.Nodes.Count; i++)
            {
                // The last node is added unchanged and ends the loop; an earlier swap has already
                // skipped past its partner.
                if (i == treeViewSrc.Nodes.Count - 1)
                {//last node
                    al.Add((QueryMemberTreeNode)treeViewSrc.Nodes[i]);
                    break;
                }
                else if (treeViewSrc.Nodes[i].NextNode.Equals(qmtnUp))
                {
                    qmtnDown = (QueryMemberTreeNode)treeViewSrc.Nodes[i];
                    al.Add(qmtnUp);
                    al.Add(qmtnDown);
                    // Skips the node just added as the swap partner.
                    i++;//already handled so skip next iteration
                }
                else
                {
                    al.Add((QueryMemberTreeNode)treeViewSrc.Nodes[i]);
                }
            }

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();
            treeViewSrc.Nodes.AddRange((QueryMemberTreeNode[])al.ToArray(typeof(QueryMemberTreeNode)));
            treeViewSrc.SelectedNode = qmtnUp;
            treeViewSrc.EndUpdate();
            updateQueryHierarchy(_queryHierarchy);
        }
        /// <summary>
        /// Mirror of lblUp_Click, where the selected node trades places with the node below it; [A,
        /// B, C] with A selected becomes [B, A, C].
        /// </summary>
        private void lblDown_Click(object sender, EventArgs e)
        {
            QueryMemberTreeNode qmtnDown = (QueryMemberTreeNode)treeViewSrc.SelectedNode;
            if (qmtnDown == null || qmtnDown.NextNode == null)
                return;

            QueryMemberTreeNode qmtnUp;
            ArrayList al = new ArrayList();
            for (int i = 0; i < treeViewSrc.Nodes.Count; i++)
            {
                if (i == treeViewSrc.Nodes.Count - 1)
                {//last node
                    al.Add((QueryMemberTreeNode)treeViewSrc.Nodes[i]);
                    break;
                }
                else if (treeViewSrc.Nodes[i].Equals(qmtnDown))
                {
                    qmtnUp = (QueryMemberTreeNode)treeViewSrc.Nodes[i].NextNode;
                    al.Add(qmtnUp);
                    al.Add(qmtnDown);
                    i++;//already handled so skip next iteration
                }
                else
                {
                    al.Add((QueryMemberTreeNode)treeViewSrc.Nodes[i]);
                }
            }

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();
            treeViewSrc.Nodes.AddRange((QueryMemberTreeNode[])al.ToArray(typeof(QueryMemberTreeNode)));
            treeViewSrc.SelectedNode = qmtnDown;
            treeViewSrc.EndUpdate();
            updateQueryHierarchy(_queryHierarchy);
        }
        private void enableButtons()
        {
            // Frozen cells leave every control as initShow set it.
            if (_freezeCells)
                return;
            // With no selection or an empty tree, only Add is available.
            if (treeViewSrc.SelectedNode == null || treeViewSrc.Nodes.Count < 1)
            {
                btnEdit.Enabled = false;
                btnRemove.Enabled = false;
                lblUp.Enabled = false;
                lblDown.Enabled = false;
                btnAdd.Enabled = true;
                return;
            }

            // A regular rule under the root can be edited or removed, but not moved, and nothing
            // can be added while it is selected.
            if (treeViewSrc.SelectedNode.Parent != null
                && isTMRootNode((QueryMemberTreeNode)treeViewSrc.SelectedNode.Parent))
            {
                lblUp.Enabled = false;
                lblDown.Enabled = false;
                btnEdit.Enabled = true;
                btnRemove.Enabled = true;
                btnAdd.Enabled = false;
                return;
            }

            // A single top-level node has nothing to swap with.
            if (treeViewSrc.Nodes.Count == 1)
            {
                lblUp.Enabled = false;
                lblDown.Enabled = false;
            }
            else
            {
                lblUp.Enabled = true;
                lblDown.Enabled = true;
            }
            btnEdit.Enabled = true;
            btnRemove.Enabled = true;
            // Add needs no non-period node at top level, and, unless the table is read-only, no
            // floating rule either. A tree holding only one floating rule therefore leaves Add
            // enabled only for a read-only table.
            btnAdd.Enabled = !hasTimeMemberRule() &&
                ((istablereadonly) || (!istablereadonly && !hasFloatingTimeRule()));

            // Form entry on an editable table fixes the rule list: Edit, Add and Remove are all
            // turned off.
            if (_productState == ProductState.FormEntry && !istablereadonly)
            {
                btnEdit.Enabled = false;
                btnAdd.Enabled = false;
                btnRemove.Enabled = false;
            }
        }
        private void treeViewSrc_AfterSelect(object sender, TreeViewEventArgs e)
        {
            enableButtons();
        }
        /// <summary>
        /// Only top-level nodes are checked.
        /// </summary>
        private bool hasFloatingTimeRule()
        {
            if (this.treeViewSrc.Nodes == null || this.treeViewSrc.Nodes.Count == 0)
            {
                return false;
            }
            foreach (QueryMemberTreeNode node in treeViewSrc.Nodes)
            {
                if (node.isAQueryPeriodMember())
                {
                    return true;
                }                
            }
            return false;
        }
        /// <summary>
        /// Any top-level node that is not a period member counts, including the root and the
        /// property-filtering node.
        /// </summary>
        private bool hasTimeMemberRule()
        {
            if (this.treeViewSrc.Nodes == null || this.treeViewSrc.Nodes.Count == 0)
            {
                return false;
            }
            foreach (QueryMemberTreeNode node in treeViewSrc.Nodes)
            {
                if (!node.isAQueryPeriodMember())
                {
                    return true;
                }
            }
            return false;
        }
        //called on all changes to query hierarchy via treeviewsrc nodes
        private void updateQueryHierarchy(QueryHierarchy qh)
        {
            //redo qh rules based upon top level nodes; update dest tree
            ArrayList al1 = new ArrayList();
            // Rebuilds the pre, post and regular lists from the top-level order of the rule tree.
            // Period nodes go to pre or post through isQmtnPre, every descendant of other nodes
            // (flattened in pre-order) becomes a regular member, and empty lists become null.
            ArrayList al2 = new ArrayList();
            ArrayList al3 = new ArrayList();//for regular members
            foreach (QueryMemberTreeNode qmtn in treeViewSrc.Nodes)
            {
                if (qmtn.isAQueryPeriodMember())
                {
                    if (isQmtnPre(qmtn))
                    {
                        al1.Add(qmtn.qm);
                    }
                    else
                    {
                        al2.Add(qmtn.qm);
                    }
                }
                else
                {
                    QueryMemberTreeNode[] qmtns = getQueryTreeNodesAsFlatList(qmtn.Nodes);
                    // A failure while collecting regular members is traced, and the members
                    // gathered up to that point are kept.
                    try
                    {
                        foreach (QueryMemberTreeNode qmtn1 in qmtns)
                        {
                            al3.Add(qmtn1.qm);
                        }
                    }
                    catch (Exception e)
                    {
                        Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Dev);
                    }
                }
            }
            if (al1.Count > 0)
            {
                qh.membersPeriodPre = (QueryPeriodMember[])al1.ToArray(typeof(QueryPeriodMember));
            }
            else
            {
                qh.membersPeriodPre = null;
            }

            if (al2.Count > 0)
            {
                qh.membersPeriodPost = (QueryPeriodMember[])al2.ToArray(typeof(QueryPeriodMember));
            }
            else
            {
                qh.membersPeriodPost = null;
            }

            if (al3.Count > 0)
            {
                qh.members = (QueryMember[])al3.ToArray(typeof(QueryMember));
            }
            else
            {
                qh.members = null;
            }

            if (qh != null)
            {
                qh.reset(); //to force rendering with new rule changes
            }
            // The destination is refreshed from the rebuilt hierarchy, and left empty when nothing
            // remains.
            updateDestTree(qh, true);
        }//end of updateQueryHierarchy

        private void lbAdd_LostFocus(object sender, EventArgs e)
        {//not used anymoe - context menu is present.
            lbAdd.Visible = false;
        }
        private void contextMenu2_Popup(object sender, EventArgs e)
        {
            List<MenuItem> list = new List<MenuItem>();

            // Entry 0 always adds a regular time member; entry 1, for floating members, exists
            // only outside CDA tables.
            MenuItem mi1 = new MenuItem(_rmT.GetString("FMSTimeMember"),
                new System.EventHandler(contextMenu2_changeMode));
            list.Add(mi1);
            if (_wizardLaunchReason != Constants.CTWLaunchReason.CDATable)
            {
                MenuItem mi2 = new MenuItem(_rmT.GetString("FMSFloatTimeMember"),
                    new System.EventHandler(contextMenu2_changeMode));
                list.Add(mi2);
            }
            contextMenu2.MenuItems.Clear();
            // Items are added only when the menu was opened from btnAdd.
            if (contextMenu2.SourceControl == btnAdd)
            {
                contextMenu2.MenuItems.AddRange(list.ToArray());
                // The regular time member entry is disabled when a floating rule or the root
                // already exists; the floating entry stays enabled.
                if (hasFloatingTimeRule())
                {
                    contextMenu2.MenuItems[0].Enabled = false;//disable the regular time member add only
                }
                if (getTMRootNode(treeViewSrc.Nodes) != null)
                {
                    contextMenu2.MenuItems[0].Enabled = false;//disable the regular time member add only
                }
            }
        }//end of contextMenu2_popup


        //will return null options if the query period member is missing
        private String getRuleFromQueryPeriodMember(QueryPeriodMember qpm, out int ruleIcon)
        {
            // The icon comes from the signs of rangeStart and rangeEnd. Equal values give the
            // default, single-left or single-right icon for zero, negative or positive. A positive
            // start with a negative end gives FULL_RANGE; otherwise a positive start gives
            // DOUBLE_RIGHT_ARROW and a negative end DOUBLE_LEFT_ARROW; a zero start or zero end
            // gives the arrow-with-default icons; anything left gives FULL_RANGE. For example,
            // start -3 and end 0 give SINGLE_LEFT_ARROW_WITH_DEFAULT.
            ruleIcon = DEFAULT_RULE_ICON;
            if (qpm == null)
            {
                return null;
            }
            if (qpm.rangeStart == qpm.rangeEnd)
            {
                if (qpm.rangeStart == 0)
                {
                    ruleIcon = DEFAULT_RULE_ICON;
                }
                else if (qpm.rangeStart < 0)
                {
                    ruleIcon = SINGLE_LEFT_ARROW;
                }
                else
                {
                    ruleIcon = SINGLE_RIGHT_ARROW;
                }
            }
            else if ((qpm.rangeStart > 0) && (qpm.rangeEnd < 0))
            {
                ruleIcon = FULL_RANGE;
            }
            else if ((qpm.rangeStart > 0) || (qpm.rangeEnd < 0))
            {
                if (qpm.rangeEnd < 0)
                {
                    ruleIcon = DOUBLE_LEFT_ARROW;
                }
                if (qpm.rangeStart > 0)
                {
                    ruleIcon = DOUBLE_RIGHT_ARROW;
                }
            }
            else if (qpm.rangeStart == 0)
            {
                ruleIcon = SINGLE_RIGHT_ARROW_WITH_DEFAULT;
            }
            else if (qpm.rangeEnd == 0)
            {
                ruleIcon = SINGLE_LEFT_ARROW_WITH_DEFAULT;
            }
            else
            {
                ruleIcon = FULL_RANGE;
            }

            // The caption is FMSFormulaRule1 followed by the signed start offset and, when the two
            // differ, FMSFormulaRule2 followed by the signed end offset; a zero offset adds
            // nothing. Start 1 and end 3 read as rule1 " + 1" rule2 " + 3".
            String option = _rmT.GetString("FMSFormulaRule1");
            if (qpm.rangeStart < 0)
            {
                // A negative offset is shown as " - " with its magnitude, so -2 gives " - 2".
                option = option + " - " + (qpm.rangeStart * -1);
            }
            else if (qpm.rangeStart > 0)
            {
                option = option + " + " + qpm.rangeStart;
            }
            if (qpm.rangeStart != qpm.rangeEnd)
            {
                option += _rmT.GetString("FMSFormulaRule2");
                if (qpm.rangeEnd < 0)
                {
                    option = option + " - " + (qpm.rangeEnd * -1);
                }
                else if (qpm.rangeEnd > 0)
                {
                    option = option + " + " + qpm.rangeEnd;
                }
            }
            return option;
        }//end of getRuleFromQueryPeriodMember

        /// <summary>
        /// Builds the three-digit code that setRuleIconFromOptionRule reads: the include flag, then
        /// the rollups digit, then the leaves digit, each 0 for Descendants, 1 for Children and 2
        /// otherwise. An included member with rollups Descendants and leaves of any other value
        /// gives "102".
        /// </summary>
        private String getOptionRuleFromQueryMember(QueryMember qm, QueryHierarchy qh)
        {
            int first;//give a value of 1 if the member is included and 0 if it is not
            if (qm.include)
            {
                first = 1;
            }
            else
            {
                first = 0;
            }

            int second;
            switch (qh.getIncludeLeavesRollupsEnum(qm.includeLeaves))
            {
                case QueryHierarchy.IncludeLeavesRollups.Descendants:
                    second = 0;
                    break;
                case QueryHierarchy.IncludeLeavesRollups.Children:
                    second = 1;
                    break;
                default:
                    second = 2;
                    break;
            }

            int third;
            switch (qh.getIncludeLeavesRollupsEnum(qm.includeRollups))
            {
                case QueryHierarchy.IncludeLeavesRollups.Descendants:
                    third = 0;
                    break;
                case QueryHierarchy.IncludeLeavesRollups.Children:
                    third = 1;
                    break;
                default:
                    third = 2;
                    break;
            }
            // The rollups digit comes before the leaves digit in the code.
            return first.ToString() + third.ToString() + second.ToString();
        }//end of getOptionRuleFromQM

        private void cbTotalsAtBottom_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the working copy's direction in step with the check box.
            if (_queryHierarchy != null)
            {
                setExpandCollapseDirection(_queryHierarchy);
            }
        }

        private QueryHierarchy copyQueryHierarchy(QueryHierarchy origQH)
        {
            // The panel works on this clone. A new QueryChunk carrying the slicer flag is attached
            // only while the panel has none, so later calls leave the clone's queryChunk as Clone
            // produced it.
            QueryHierarchy refinedQH = (QueryHierarchy)origQH.Clone();
            if (_queryChunk == null)
            {
                _queryChunk = new QueryChunk();
                _queryChunk.slicer = this.isSlicer;
                refinedQH.queryChunk = _queryChunk;
            }
            return refinedQH;
        }

        private QueryHierarchy updateQueryHierarchyProperties(QueryHierarchy cachedQH, QueryHierarchy modifiedQH)
        {
            // Writes into cachedQH itself, which is also returned. The mode comes from the panel,
            // the direction and property filters from modifiedQH, and all three rule lists are
            // cleared and then copied from modifiedQH into new arrays. An empty source array
            // leaves the target list null.
            QueryHierarchy refinedQH = cachedQH;//includes rules, members, Ids, etc

            refinedQH.displayModeEnum = _modeSrc;
            // This value is replaced on the next line by the working copy's direction, which
            // cbTotalsAtBottom_CheckedChanged keeps matching the check box.
            setExpandCollapseDirection(refinedQH);
            //set to what the user may have changed
            refinedQH.expandCollapseDirection = modifiedQH.expandCollapseDirection;
            //set rules back to empty
            refinedQH.members = null;
            refinedQH.membersPeriodPre = null;
            refinedQH.membersPeriodPost = null;
            //copy the property filters
            refinedQH.enablePropertyFilters = modifiedQH.enablePropertyFilters;
            refinedQH.propertyFilterRules = modifiedQH.propertyFilterRules;
            //set rules from the dest panel
            ArrayList al = new ArrayList();
            if (modifiedQH.members != null)
            {
                foreach (QueryMember qm in modifiedQH.members)
                {
                    al.Add(qm);
                }
                if (al.Count > 0)
                {
                    refinedQH.members = (QueryMember[])al.ToArray(typeof(QueryMember));
                }
                al.Clear();
            }
            if (modifiedQH.membersPeriodPre != null)
            {
                foreach (QueryPeriodMember qpmPre in modifiedQH.membersPeriodPre)
                {
                    al.Add(qpmPre);
                }
                if (al.Count > 0)
                {
                    refinedQH.membersPeriodPre = (QueryPeriodMember[])al.ToArray(typeof(QueryPeriodMember));
                }
                al.Clear();
            }
            if (modifiedQH.membersPeriodPost != null)
            {
                foreach (QueryPeriodMember qpmPre in modifiedQH.membersPeriodPost)
                    al.Add(qpmPre);
                if (al.Count > 0)
                {
                    refinedQH.membersPeriodPost = (QueryPeriodMember[])al.ToArray(typeof(QueryPeriodMember));
                }
            }
            if (refinedQH != null)
            {
                refinedQH.reset(); //to force rendering with new rule changes
            }
            return refinedQH;
        }

        private void tvDest_Invalidated(object sender, InvalidateEventArgs e)
        {
            // An empty resolved tree marks the panel's output invalid, and any node makes it
            // valid.
            if (tvDest.Nodes == null || tvDest.Nodes.Count < 1)
            {
                OnChangeOutputInvalid(EventArgs.Empty);
                return;
            }
            OnChangeOutputValid(EventArgs.Empty);
        }
        private void treeViewSrc_EnabledChanged(object sender, EventArgs e)
        {
            // A disabled rule tree uses the control background colour, an enabled one the window
            // colour.
            if (treeViewSrc.Enabled)
            {
                treeViewSrc.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                treeViewSrc.BackColor = System.Drawing.SystemColors.Control;
            }
        }
        public override void hideVCFilterAndQHReversed()
        {
            // setTotalsBoxTextAndEnable shows the box again.
            cbTotalsAtBottom.Visible = false;
        }
        #endregion
        //FMS create a fake time node that can be clicked on to invoke property filtering rules editing
        public static QueryMemberTreeNode[] createPropertyFilteringRuleTimeNode(QueryHierarchy qh)
        {
            // Only its caption identifies this node: btnRemove_Click compares against the same
            // PropertyFilteringRule string. It is not a period member and has no children, so
            // updateQueryHierarchy adds no members for it.
            if (hasAnyPropertyFilteringRules(qh))
            {
                Member dummyMember = Hierarchy.getDummyMember();

                QueryMemberTreeNode tn = new QueryMemberTreeNode();
                QueryMember qm = new QueryMember(dummyMember.Code);
                tn.qm = qm;
                tn.m = dummyMember;
                tn.Text = _rmT.GetString("PropertyFilteringRule");
                return new QueryMemberTreeNode[] { tn };
            }
            return null;
        }
        private static bool hasAnyPropertyFilteringRules(QueryHierarchy qh)
        {
            // Property filtering counts only when it is enabled and holds at least one rule.
            if(!qh.enablePropertyFilters || qh.propertyFilterRules == null || qh.propertyFilterRules.Length == 0)
            {
                return false;
            }
            return true;
        }
    }//end of class MemberSelectionTimePanel
}
