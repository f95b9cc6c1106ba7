/*
 * Lets the user pick members of one hierarchy with two trees. The left tree (treeViewSrc) lists
 * members with checkboxes and loads them lazily. Checking a node stores an inclusion rule for that
 * member in dictRuleType, and the rule is chosen in the owner-drawn cbInclude combo. After each
 * rule change a QueryHierarchy is rebuilt from the rule state, and the right tree (tvDest) is
 * redrawn as a lazily loaded preview of the resolved members, reopening nodes that were expanded
 * before. initShow must run first: it fills both trees from _queryHierarchy and _hierarchy and
 * sets the radio, combo and property-filter state. Handlers are detached and reattached around
 * bulk tree changes so that filling the trees does not set off rule updates or preview rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Images;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs {
	/// <summary>
	/// Summary description for OpRiskMemberSelectionPanel.
	/// </summary>
	public class OpRiskMemberSelectionPanel:BaseMemberSelectionPanel, FindSourceInterface {
		private ComboBox cbInclude;
		private Label lblSelection;
		private ContextMenu contextMenu1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The nine localized rule labels bound to cbInclude. A label's position is the rule index
		/// used by updateRule and getComboSelectionFromRuleDict, and index 8 means no rule.
		/// </summary>
		private string[] dataArray;
		private ImageList ilSrcDefault;

		private ResourceManager _rmT;
		private ImageList ilDrawItem;
		private ImageList ilAccount;
		private ImageList ilOrganization;
		private ImageList ilFrequency;
		private ImageList ilTrader;
		private ImageList ilCurrency;
		private ImageList ilCustom;
		private ImageList ilAdjustment;
		private ImageList ilAnalysis;
		private ImageList ilTime;
		/// <summary>
		/// Last rule index committed in cbInclude other than 8. treeViewSrc_OnBeforeCheck puts it
		/// back in the combo when a node without a rule is checked, so a new check reuses the
		/// previous rule.
		/// </summary>
		private int Rule_Last_Selected;
		/// <summary>
		/// Set by treeViewSrc_OnAfterCheck just before it unchecks a node itself. The next
		/// treeViewSrc_OnBeforeCheck clears it and cancels that check change.
		/// </summary>
		private bool cancelCheckEvent;
		/// <summary>
		/// One lazy loader per tree, hooked to that tree's BeforeExpand. updateParams tells each
		/// loader which hierarchy, cube and display mode to load children from, so it must be
		/// called again whenever a tree is refilled from a new hierarchy.
		/// </summary>
		private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();
		private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperDestTV = new Helper.LazyLoadingTreeViewHelper();
		/// <summary>
		/// The last find dialog opened by btnFind_Click. closeFindDialog closes only this one.
		/// </summary>
		private FindDialog _fDlg;
		private Splitter splitter1;
		private Label lblPreview;
		private Panel panel2;
		private ComboBox cbMode;
		private CheckBox cbTotalsAtBottom;
		private TreeView tvDest;
		private Label lblMode;
		private SplitContainer splitContainer2;
		private RadioButton rbRules;
		private RadioButton rbAllMembers;
		private Label lblLeftTree;
		private Button btnFind;
		private Button btnClearAll;
		private Panel propertyRulesPanel;
		private SplitContainer splitContainer3;
		private TreeView treeViewSrc;
		private CheckBox cbByVar;
		private SplitContainer splitContainer1;
		private ToolTip toolTip1;
		private CheckBox cbVirtualChildren;
		private ImageList imageList1;
		/// <summary>
		/// Copied from initShow's argument so that clearAllRules can lock the source tree again
		/// after rebuilding it.
		/// </summary>
		private bool _disableRuleSelection;

		/// <summary>
		/// When false, the rule label and combo are hidden and every node is forced to the no-rule
		/// index 8. IsBy must be set before initShow for it to take effect there.
		/// </summary>
		private bool _isBy = true;

		/// <summary>
		/// The constructor builds the designer controls and then replaces cbInclude's contents with
		/// nine localized rule labels, in the same order as updateRule's switch. cbMode gets five
		/// display modes, plus a sixth only in advanced labeling mode, matching the index checks in
		/// cbMode_SelectedIndexChanged.
		/// </summary>
		public OpRiskMemberSelectionPanel() {
			mspType = Constants.MSPType.Hierarchical;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Required for Localized Form 
			//
			_rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate",GetType().Assembly);
			// Positions 0 to 8 of this array are the rule indices. 0 to 7 are concrete rules and 8
			// is no rule.
			this.dataArray = new string[9];
            this.dataArray[0] = this._rmT.GetString("FMSMemberSelectRuleMember");
		    this.dataArray[1] = this._rmT.GetString("FMSMemberSelectRuleMemberChildren");
            this.dataArray[2] = this._rmT.GetString("FMSMemberSelectRuleMemberDescendants");
            this.dataArray[3] = this._rmT.GetString("FMSMemberSelectRuleMemberLeaf");
            this.dataArray[4] = this._rmT.GetString("FMSMemberSelectRuleChildren");
            this.dataArray[5] = this._rmT.GetString("FMSMemberSelectRuleDescendants");
            this.dataArray[6] = this._rmT.GetString("FMSMemberSelectRuleLeaf");
            this.dataArray[7] = this._rmT.GetString("FMSMemberSelectRuleNoMember");
            this.dataArray[8] = this._rmT.GetString("FMSMemberSelectRuleNoRule");

            // Once bound, cbInclude.SelectedIndex indexes dataArray directly, and
            // cbInclude_DrawItem draws image e.Index of ilDrawItem next to each label.
            this.cbInclude.DataSource = dataArray;
			this.cbMode.Items.AddRange(new object[] {
					_rmT.GetString("FMSMemberSelectCBoxCode"),
					_rmT.GetString("FMSMemberSelectCBoxName"),
					_rmT.GetString("FMSMemberSelectCBoxDescription"),
					_rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
					_rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")
					});
			// The sixth entry appears only under this flag, and cbMode_SelectedIndexChanged maps
			// index 5 to IdAndDescription only under the same flag.
			if(Global.AdvancedMemberLabelingMode) {
				this.cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
			}
			// Default display mode until initShow reads the stored mode from _queryHierarchy.
			this._modeSrc = MetaDataEntity.DisplayMode.Name;

			// Hidden by default. initShow still sets its checked and enabled state, and its
			// inverted value becomes vcFilter on every rebuilt query hierarchy.
			cbVirtualChildren.Visible=false;
			InitEventHandlers();
			// Following events fired when the TreeView selectedNode is drawn for the first time 
			this.tvDest.Invalidated += new InvalidateEventHandler(this.tvDest_Invalidated);
			this.treeViewSrc.EnabledChanged += new EventHandler(this.treeViewSrc_EnabledChanged);
			this.tvDest.EnabledChanged += new EventHandler(this.tvDest_EnabledChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		} // dispose

		/// <summary>
		/// Designer layout. splitContainer1.Panel1 holds the source tree with its rule controls,
		/// the property-rule panel and the radio/button strip. Panel2 holds the preview tree with
		/// the display-mode controls. The per-dimension image lists are all loaded here, and
		/// setImageIndexFromDimensionTypeRole later picks one of them for the source tree.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskMemberSelectionPanel));
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.cbByVar = new System.Windows.Forms.CheckBox();
            this.cbVirtualChildren = new System.Windows.Forms.CheckBox();
            this.cbInclude = new System.Windows.Forms.ComboBox();
            this.lblSelection = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.lblPreview = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            this.tvDest = new System.Windows.Forms.TreeView();
            this.lblMode = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.rbRules = new System.Windows.Forms.RadioButton();
            this.rbAllMembers = new System.Windows.Forms.RadioButton();
            this.lblLeftTree = new System.Windows.Forms.Label();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.propertyRulesPanel = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ilSrcDefault = new System.Windows.Forms.ImageList(this.components);
            this.ilDrawItem = new System.Windows.Forms.ImageList(this.components);
            this.ilAccount = new System.Windows.Forms.ImageList(this.components);
            this.ilOrganization = new System.Windows.Forms.ImageList(this.components);
            this.ilFrequency = new System.Windows.Forms.ImageList(this.components);
            this.ilTrader = new System.Windows.Forms.ImageList(this.components);
            this.ilCurrency = new System.Windows.Forms.ImageList(this.components);
            this.ilCustom = new System.Windows.Forms.ImageList(this.components);
            this.ilAdjustment = new System.Windows.Forms.ImageList(this.components);
            this.ilAnalysis = new System.Windows.Forms.ImageList(this.components);
            this.ilTime = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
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
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.treeViewSrc);
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.cbByVar);
            this.splitContainer3.Panel2.Controls.Add(this.cbVirtualChildren);
            this.splitContainer3.Panel2.Controls.Add(this.cbInclude);
            this.splitContainer3.Panel2.Controls.Add(this.lblSelection);
            // 
            // treeViewSrc
            // 
            resources.ApplyResources(this.treeViewSrc, "treeViewSrc");
            this.treeViewSrc.CheckBoxes = true;
            this.treeViewSrc.HideSelection = false;
            this.treeViewSrc.ItemHeight = 16;
            this.treeViewSrc.Name = "treeViewSrc";
            // 
            // cbByVar
            // 
            resources.ApplyResources(this.cbByVar, "cbByVar");
            this.cbByVar.Name = "cbByVar";
            this.cbByVar.CheckedChanged += new System.EventHandler(this.cbByVar_CheckedChanged);
            // 
            // cbVirtualChildren
            // 
            resources.ApplyResources(this.cbVirtualChildren, "cbVirtualChildren");
            this.cbVirtualChildren.Name = "cbVirtualChildren";
            // 
            // cbInclude
            // 
            this.cbInclude.BackColor = System.Drawing.SystemColors.Window;
            this.cbInclude.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbInclude, "cbInclude");
            this.cbInclude.Items.AddRange(new object[] {
            resources.GetString("cbInclude.Items"),
            resources.GetString("cbInclude.Items1"),
            resources.GetString("cbInclude.Items2"),
            resources.GetString("cbInclude.Items3"),
            resources.GetString("cbInclude.Items4"),
            resources.GetString("cbInclude.Items5"),
            resources.GetString("cbInclude.Items6"),
            resources.GetString("cbInclude.Items7")});
            this.cbInclude.Name = "cbInclude";
            // 
            // lblSelection
            // 
            resources.ApplyResources(this.lblSelection, "lblSelection");
            this.lblSelection.Name = "lblSelection";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Name = "lblPreview";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cbMode);
            this.panel2.Controls.Add(this.cbTotalsAtBottom);
            this.panel2.Controls.Add(this.tvDest);
            this.panel2.Controls.Add(this.lblMode);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // cbTotalsAtBottom
            // 
            resources.ApplyResources(this.cbTotalsAtBottom, "cbTotalsAtBottom");
            this.cbTotalsAtBottom.Name = "cbTotalsAtBottom";
            // 
            // tvDest
            // 
            resources.ApplyResources(this.tvDest, "tvDest");
            this.tvDest.ImageList = this.ilMemberDimensions;
            this.tvDest.ItemHeight = 16;
            this.tvDest.Name = "tvDest";
            this.tvDest.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDest_AfterSelect);
            this.tvDest.DoubleClick += new System.EventHandler(this.tvDest_DoubleClick);
            // 
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.rbRules);
            this.splitContainer2.Panel1.Controls.Add(this.rbAllMembers);
            this.splitContainer2.Panel1.Controls.Add(this.lblLeftTree);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnFind);
            this.splitContainer2.Panel2.Controls.Add(this.btnClearAll);
            // 
            // rbRules
            // 
            this.rbRules.Checked = true;
            resources.ApplyResources(this.rbRules, "rbRules");
            this.rbRules.Name = "rbRules";
            this.rbRules.TabStop = true;
            // 
            // rbAllMembers
            // 
            resources.ApplyResources(this.rbAllMembers, "rbAllMembers");
            this.rbAllMembers.Name = "rbAllMembers";
            // 
            // lblLeftTree
            // 
            resources.ApplyResources(this.lblLeftTree, "lblLeftTree");
            this.lblLeftTree.Name = "lblLeftTree";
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
            this.btnClearAll.Click += new System.EventHandler(this.btn_ClearAll_Click);
            // 
            // propertyRulesPanel
            // 
            resources.ApplyResources(this.propertyRulesPanel, "propertyRulesPanel");
            this.propertyRulesPanel.Name = "propertyRulesPanel";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel1.Controls.Add(this.propertyRulesPanel);
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.lblPreview);
            // 
            // ilSrcDefault
            // 
            this.ilSrcDefault.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSrcDefault.ImageStream")));
            this.ilSrcDefault.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSrcDefault.Images.SetKeyName(0, "");
            this.ilSrcDefault.Images.SetKeyName(1, "");
            this.ilSrcDefault.Images.SetKeyName(2, "");
            this.ilSrcDefault.Images.SetKeyName(3, "");
            this.ilSrcDefault.Images.SetKeyName(4, "");
            this.ilSrcDefault.Images.SetKeyName(5, "");
            this.ilSrcDefault.Images.SetKeyName(6, "");
            this.ilSrcDefault.Images.SetKeyName(7, "");
            this.ilSrcDefault.Images.SetKeyName(8, "");
            this.ilSrcDefault.Images.SetKeyName(9, "");
            this.ilSrcDefault.Images.SetKeyName(10, "");
            this.ilSrcDefault.Images.SetKeyName(11, "");
            this.ilSrcDefault.Images.SetKeyName(12, "");
            this.ilSrcDefault.Images.SetKeyName(13, "");
            this.ilSrcDefault.Images.SetKeyName(14, "");
            this.ilSrcDefault.Images.SetKeyName(15, "");
            this.ilSrcDefault.Images.SetKeyName(16, "");
            this.ilSrcDefault.Images.SetKeyName(17, "");
            // 
            // ilDrawItem
            // 
            this.ilDrawItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDrawItem.ImageStream")));
            this.ilDrawItem.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDrawItem.Images.SetKeyName(0, "");
            this.ilDrawItem.Images.SetKeyName(1, "");
            this.ilDrawItem.Images.SetKeyName(2, "");
            this.ilDrawItem.Images.SetKeyName(3, "");
            this.ilDrawItem.Images.SetKeyName(4, "");
            this.ilDrawItem.Images.SetKeyName(5, "");
            this.ilDrawItem.Images.SetKeyName(6, "");
            this.ilDrawItem.Images.SetKeyName(7, "");
            this.ilDrawItem.Images.SetKeyName(8, "");
            // 
            // ilAccount
            // 
            this.ilAccount.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAccount.ImageStream")));
            this.ilAccount.TransparentColor = System.Drawing.Color.Transparent;
            this.ilAccount.Images.SetKeyName(0, "");
            this.ilAccount.Images.SetKeyName(1, "");
            this.ilAccount.Images.SetKeyName(2, "");
            this.ilAccount.Images.SetKeyName(3, "");
            this.ilAccount.Images.SetKeyName(4, "");
            this.ilAccount.Images.SetKeyName(5, "");
            this.ilAccount.Images.SetKeyName(6, "");
            this.ilAccount.Images.SetKeyName(7, "");
            this.ilAccount.Images.SetKeyName(8, "");
            this.ilAccount.Images.SetKeyName(9, "");
            this.ilAccount.Images.SetKeyName(10, "");
            this.ilAccount.Images.SetKeyName(11, "");
            this.ilAccount.Images.SetKeyName(12, "");
            this.ilAccount.Images.SetKeyName(13, "");
            this.ilAccount.Images.SetKeyName(14, "");
            this.ilAccount.Images.SetKeyName(15, "");
            this.ilAccount.Images.SetKeyName(16, "");
            this.ilAccount.Images.SetKeyName(17, "");
            // 
            // ilOrganization
            // 
            this.ilOrganization.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilOrganization.ImageStream")));
            this.ilOrganization.TransparentColor = System.Drawing.Color.Transparent;
            this.ilOrganization.Images.SetKeyName(0, "");
            this.ilOrganization.Images.SetKeyName(1, "");
            this.ilOrganization.Images.SetKeyName(2, "");
            this.ilOrganization.Images.SetKeyName(3, "");
            this.ilOrganization.Images.SetKeyName(4, "");
            this.ilOrganization.Images.SetKeyName(5, "");
            this.ilOrganization.Images.SetKeyName(6, "");
            this.ilOrganization.Images.SetKeyName(7, "");
            this.ilOrganization.Images.SetKeyName(8, "");
            this.ilOrganization.Images.SetKeyName(9, "");
            this.ilOrganization.Images.SetKeyName(10, "");
            this.ilOrganization.Images.SetKeyName(11, "");
            this.ilOrganization.Images.SetKeyName(12, "");
            this.ilOrganization.Images.SetKeyName(13, "");
            this.ilOrganization.Images.SetKeyName(14, "");
            this.ilOrganization.Images.SetKeyName(15, "");
            this.ilOrganization.Images.SetKeyName(16, "");
            this.ilOrganization.Images.SetKeyName(17, "");
            // 
            // ilFrequency
            // 
            this.ilFrequency.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFrequency.ImageStream")));
            this.ilFrequency.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFrequency.Images.SetKeyName(0, "");
            this.ilFrequency.Images.SetKeyName(1, "");
            this.ilFrequency.Images.SetKeyName(2, "");
            this.ilFrequency.Images.SetKeyName(3, "");
            this.ilFrequency.Images.SetKeyName(4, "");
            this.ilFrequency.Images.SetKeyName(5, "");
            this.ilFrequency.Images.SetKeyName(6, "");
            this.ilFrequency.Images.SetKeyName(7, "");
            this.ilFrequency.Images.SetKeyName(8, "");
            this.ilFrequency.Images.SetKeyName(9, "");
            this.ilFrequency.Images.SetKeyName(10, "");
            this.ilFrequency.Images.SetKeyName(11, "");
            this.ilFrequency.Images.SetKeyName(12, "");
            this.ilFrequency.Images.SetKeyName(13, "");
            this.ilFrequency.Images.SetKeyName(14, "");
            this.ilFrequency.Images.SetKeyName(15, "");
            this.ilFrequency.Images.SetKeyName(16, "");
            this.ilFrequency.Images.SetKeyName(17, "");
            // 
            // ilTrader
            // 
            this.ilTrader.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTrader.ImageStream")));
            this.ilTrader.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTrader.Images.SetKeyName(0, "");
            this.ilTrader.Images.SetKeyName(1, "");
            this.ilTrader.Images.SetKeyName(2, "");
            this.ilTrader.Images.SetKeyName(3, "");
            this.ilTrader.Images.SetKeyName(4, "");
            this.ilTrader.Images.SetKeyName(5, "");
            this.ilTrader.Images.SetKeyName(6, "");
            this.ilTrader.Images.SetKeyName(7, "");
            this.ilTrader.Images.SetKeyName(8, "");
            this.ilTrader.Images.SetKeyName(9, "");
            this.ilTrader.Images.SetKeyName(10, "");
            this.ilTrader.Images.SetKeyName(11, "");
            this.ilTrader.Images.SetKeyName(12, "");
            this.ilTrader.Images.SetKeyName(13, "");
            this.ilTrader.Images.SetKeyName(14, "");
            this.ilTrader.Images.SetKeyName(15, "");
            this.ilTrader.Images.SetKeyName(16, "");
            this.ilTrader.Images.SetKeyName(17, "");
            // 
            // ilCurrency
            // 
            this.ilCurrency.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCurrency.ImageStream")));
            this.ilCurrency.TransparentColor = System.Drawing.Color.Transparent;
            this.ilCurrency.Images.SetKeyName(0, "");
            this.ilCurrency.Images.SetKeyName(1, "");
            this.ilCurrency.Images.SetKeyName(2, "");
            this.ilCurrency.Images.SetKeyName(3, "");
            this.ilCurrency.Images.SetKeyName(4, "");
            this.ilCurrency.Images.SetKeyName(5, "");
            this.ilCurrency.Images.SetKeyName(6, "");
            this.ilCurrency.Images.SetKeyName(7, "");
            this.ilCurrency.Images.SetKeyName(8, "");
            this.ilCurrency.Images.SetKeyName(9, "");
            this.ilCurrency.Images.SetKeyName(10, "");
            this.ilCurrency.Images.SetKeyName(11, "");
            this.ilCurrency.Images.SetKeyName(12, "");
            this.ilCurrency.Images.SetKeyName(13, "");
            this.ilCurrency.Images.SetKeyName(14, "");
            this.ilCurrency.Images.SetKeyName(15, "");
            this.ilCurrency.Images.SetKeyName(16, "");
            this.ilCurrency.Images.SetKeyName(17, "");
            // 
            // ilCustom
            // 
            this.ilCustom.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCustom.ImageStream")));
            this.ilCustom.TransparentColor = System.Drawing.Color.Transparent;
            this.ilCustom.Images.SetKeyName(0, "");
            this.ilCustom.Images.SetKeyName(1, "");
            this.ilCustom.Images.SetKeyName(2, "");
            this.ilCustom.Images.SetKeyName(3, "");
            this.ilCustom.Images.SetKeyName(4, "");
            this.ilCustom.Images.SetKeyName(5, "");
            this.ilCustom.Images.SetKeyName(6, "");
            this.ilCustom.Images.SetKeyName(7, "");
            this.ilCustom.Images.SetKeyName(8, "");
            this.ilCustom.Images.SetKeyName(9, "");
            this.ilCustom.Images.SetKeyName(10, "");
            this.ilCustom.Images.SetKeyName(11, "");
            this.ilCustom.Images.SetKeyName(12, "");
            this.ilCustom.Images.SetKeyName(13, "");
            this.ilCustom.Images.SetKeyName(14, "");
            this.ilCustom.Images.SetKeyName(15, "");
            this.ilCustom.Images.SetKeyName(16, "");
            this.ilCustom.Images.SetKeyName(17, "");
            // 
            // ilAdjustment
            // 
            this.ilAdjustment.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAdjustment.ImageStream")));
            this.ilAdjustment.TransparentColor = System.Drawing.Color.Transparent;
            this.ilAdjustment.Images.SetKeyName(0, "");
            this.ilAdjustment.Images.SetKeyName(1, "");
            this.ilAdjustment.Images.SetKeyName(2, "");
            this.ilAdjustment.Images.SetKeyName(3, "");
            this.ilAdjustment.Images.SetKeyName(4, "");
            this.ilAdjustment.Images.SetKeyName(5, "");
            this.ilAdjustment.Images.SetKeyName(6, "");
            this.ilAdjustment.Images.SetKeyName(7, "");
            this.ilAdjustment.Images.SetKeyName(8, "");
            this.ilAdjustment.Images.SetKeyName(9, "");
            this.ilAdjustment.Images.SetKeyName(10, "");
            this.ilAdjustment.Images.SetKeyName(11, "");
            this.ilAdjustment.Images.SetKeyName(12, "");
            this.ilAdjustment.Images.SetKeyName(13, "");
            this.ilAdjustment.Images.SetKeyName(14, "");
            this.ilAdjustment.Images.SetKeyName(15, "");
            this.ilAdjustment.Images.SetKeyName(16, "");
            this.ilAdjustment.Images.SetKeyName(17, "");
            // 
            // ilAnalysis
            // 
            this.ilAnalysis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAnalysis.ImageStream")));
            this.ilAnalysis.TransparentColor = System.Drawing.Color.Transparent;
            this.ilAnalysis.Images.SetKeyName(0, "");
            this.ilAnalysis.Images.SetKeyName(1, "");
            this.ilAnalysis.Images.SetKeyName(2, "");
            this.ilAnalysis.Images.SetKeyName(3, "");
            this.ilAnalysis.Images.SetKeyName(4, "");
            this.ilAnalysis.Images.SetKeyName(5, "");
            this.ilAnalysis.Images.SetKeyName(6, "");
            this.ilAnalysis.Images.SetKeyName(7, "");
            this.ilAnalysis.Images.SetKeyName(8, "");
            this.ilAnalysis.Images.SetKeyName(9, "");
            this.ilAnalysis.Images.SetKeyName(10, "");
            this.ilAnalysis.Images.SetKeyName(11, "");
            this.ilAnalysis.Images.SetKeyName(12, "");
            this.ilAnalysis.Images.SetKeyName(13, "");
            this.ilAnalysis.Images.SetKeyName(14, "");
            this.ilAnalysis.Images.SetKeyName(15, "");
            this.ilAnalysis.Images.SetKeyName(16, "");
            this.ilAnalysis.Images.SetKeyName(17, "");
            // 
            // ilTime
            // 
            this.ilTime.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTime.ImageStream")));
            this.ilTime.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTime.Images.SetKeyName(0, "");
            this.ilTime.Images.SetKeyName(1, "");
            this.ilTime.Images.SetKeyName(2, "");
            this.ilTime.Images.SetKeyName(3, "");
            this.ilTime.Images.SetKeyName(4, "");
            this.ilTime.Images.SetKeyName(5, "");
            this.ilTime.Images.SetKeyName(6, "");
            this.ilTime.Images.SetKeyName(7, "");
            this.ilTime.Images.SetKeyName(8, "");
            this.ilTime.Images.SetKeyName(9, "");
            this.ilTime.Images.SetKeyName(10, "");
            this.ilTime.Images.SetKeyName(11, "");
            this.ilTime.Images.SetKeyName(12, "");
            this.ilTime.Images.SetKeyName(13, "");
            this.ilTime.Images.SetKeyName(14, "");
            this.ilTime.Images.SetKeyName(15, "");
            this.ilTime.Images.SetKeyName(16, "");
            this.ilTime.Images.SetKeyName(17, "");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Delete.gif");
            // 
            // OpRiskMemberSelectionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.splitter1);
            this.Name = "OpRiskMemberSelectionPanel";
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Attaches every handler that reacts to rule, selection, check, mode and radio changes,
		/// plus each lazy loader's BeforeExpand. Each call adds one more subscription, so it is
		/// paired with DisableEventHandlers around bulk tree work in initShow and clearAllRules.
		/// </summary>
		private void InitEventHandlers() {
			treeViewSrc.AfterSelect			+= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeSelect		+= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
			cbInclude.SelectionChangeCommitted	+= new EventHandler(cbInclude_OnSelectionChangeCommitted);
			cbInclude.DrawItem			+= new DrawItemEventHandler(cbInclude_DrawItem);
			contextMenu1.Popup			+= new EventHandler(this.contextMenu1_Popup);
			treeViewSrc.AfterCheck			+= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
			treeViewSrc.BeforeCheck			+= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
			this.cbMode.SelectedIndexChanged			+= new EventHandler(this.cbMode_SelectedIndexChanged);
			this.cbInclude.EnabledChanged				+= new EventHandler(this.cbInclude_EnabledChanged);
			this.rbRules.CheckedChanged					+= new EventHandler(this.rbRules_CheckedChanged);
			this.rbAllMembers.CheckedChanged			+= new EventHandler(this.rbAllMembers_CheckedChanged);
			// While detached, expanding a node does not load its children, which is why full loads
			// use ExpandAll with these detached.
			treeViewSrc.BeforeExpand	+= new TreeViewCancelEventHandler(this.lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
			tvDest.BeforeExpand			+= new TreeViewCancelEventHandler(this.lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
		}
		
		/// <summary>
		/// Removes the same delegates InitEventHandlers adds. While they are off, programmatic
		/// checks, selections and radio changes do not update dictRuleType, rebuild the preview or
		/// clear the rules.
		/// </summary>
		private void DisableEventHandlers() {
			treeViewSrc.AfterSelect				-= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeSelect			-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
			cbInclude.SelectionChangeCommitted	-= new EventHandler(cbInclude_OnSelectionChangeCommitted);
			cbInclude.DrawItem			-= new DrawItemEventHandler(cbInclude_DrawItem);
			contextMenu1.Popup			-= new EventHandler(this.contextMenu1_Popup);
			treeViewSrc.AfterCheck				-= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
			treeViewSrc.BeforeCheck				-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
			this.cbMode.SelectedIndexChanged	-= new EventHandler(this.cbMode_SelectedIndexChanged);
			this.cbInclude.EnabledChanged		-= new EventHandler(this.cbInclude_EnabledChanged);
			this.rbRules.CheckedChanged			-= new EventHandler(this.rbRules_CheckedChanged);
			this.rbAllMembers.CheckedChanged	-= new EventHandler(this.rbAllMembers_CheckedChanged);
			treeViewSrc.BeforeExpand			-= new TreeViewCancelEventHandler(this.lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
			tvDest.BeforeExpand					-= new TreeViewCancelEventHandler(this.lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
		}
		
		/// <summary>
		/// Lets the base class silence only the source tree's check and select handlers while it
		/// changes nodes itself. It leaves the combo, radio and expand handlers attached.
		/// </summary>
		protected override void disableTVSrcCheckSelectEvents() {
			treeViewSrc.AfterSelect		-= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeSelect	-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
			treeViewSrc.BeforeCheck		-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
			treeViewSrc.AfterCheck		-= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
		}
		
		/// <summary>
		/// Counterpart of disableTVSrcCheckSelectEvents. Calling it without a matching disable adds
		/// a second subscription.
		/// </summary>
		protected override void enableTVSrcCheckSelectEvents() {
			treeViewSrc.AfterSelect		+= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeSelect	+= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
			treeViewSrc.BeforeCheck		+= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
			treeViewSrc.AfterCheck		+= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
		}
		
		/// <summary>
		/// Runs the normal initShow and then fixes the panel in rule mode with both radio buttons
		/// disabled. If initShow had chosen all members, checking rbRules here raises
		/// rbRules_CheckedChanged, which empties the preview and enables the source tree.
		/// </summary>
		public void initShowForecast(bool disableRuleSelection, bool showPropertyMemberSelection,bool showMemberReorder){
			initShow(disableRuleSelection, showPropertyMemberSelection,showMemberReorder);
			this.rbAllMembers.Checked = false;
			this.rbAllMembers.Enabled = false;
				
			this.rbRules.Checked = true;
			this.rbRules.Enabled = false;
			// Outside by mode the rule controls are hidden, because initShow has already forced
			// the no-rule index.
			if (!_isBy) {
				this.lblSelection.Visible = false;
				this.cbInclude.Visible = false;
			}
		}
		/// <summary>
		/// Same as the three-argument overload with showMemberReorder false.
		/// </summary>
		public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection) {
			initShow(disableRuleSelection, showPropertyMemberSelection, false);
    }
		/// <summary>
		/// Main entry point. The steps run in this order: base setup, flat-dimension layout, icon
		/// set, mode and flags read from _queryHierarchy, source tree filled with handlers off,
		/// radio choice, drill to _selectedMember, rule lock, preview build, frozen-cell lock,
		/// property-filter panel. Calling initShow again reloads the source tree from scratch.
		/// </summary>
		public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder) {
			_disableRuleSelection = disableRuleSelection;
			base.initShow(disableRuleSelection, showPropertyMemberSelection,showMemberReorder);
			// Flat dimension types have no rule, virtual-children or totals controls.
			if(_hierarchy != null && _hierarchy.isFlatDimensionType()) {
				initShowForAnalysisWithProperties(disableRuleSelection, showPropertyMemberSelection);
			}
			// initShow needs a non-null _hierarchy, because from here on it is dereferenced
			// without a check.
			setImageIndexFromDimensionTypeRole(_hierarchy.dimensionTypeRole);
			// The combo stays disabled until a source node is selected. treeViewSrc_OnAfterSelect
			// enables it only when that node has a rule.
			this.cbInclude.Enabled = false;
			//AdvancedRules no longer valid if hierarchic dimension 
			if(!_isBy) {
				// Outside by mode every node starts with the no-rule index 8, and the fallback
				// rule is reset to 0 (member only).
				Rule_Last_Selected = 0;
				this.cbInclude.SelectedIndex = 8;
			}
			this._modeSrc = _queryHierarchy.displayModeEnum;
			// The totals box mirrors isReversed, and setExpandCollapseDirection turns it back into
			// before or after when a hierarchy is built.
			cbTotalsAtBottom.Checked = _queryHierarchy.isReversed();
			_vcFilter = _queryHierarchy.vcFilter;
			// The checkbox is the inverse of vcFilter. A stored vcFilter of true shows the box
			// unchecked, and initQueryHierarchyFromStateArrays inverts it again.
			cbVirtualChildren.Checked = !_vcFilter;
			if (_hierarchy.isNonVirtualChildDimensionType()) {
				cbVirtualChildren.Enabled=false;
			}else {
				cbVirtualChildren.Enabled=true;
			}
			// The source tree is refilled inside BeginUpdate. If init fails, a single error node
			// is shown, the tree is disabled and initShow stops before the preview or the property
			// panel is touched.
			treeViewSrc.BeginUpdate();
			treeViewSrc.Nodes.Clear();
			if(init(false)==false) {
				treeViewSrc.Nodes.Add(_rmT.GetString("FMSTCErrorNoInfo"));
				treeViewSrc.EndUpdate();
				this.treeViewSrc.Enabled=false;

				return;
			}
			// Handlers are off from here to InitEventHandlers. initDisplayRulesState can then
			// check nodes, and the radio assignments below can run, without adding rules, clearing
			// them or rebuilding the preview.
			DisableEventHandlers();

			initDisplayRulesState(treeViewSrc.Nodes);
			treeViewSrc.EndUpdate();

			// This is an exact type comparison, so a parent derived from MemberRuleTime does not
			// count. Parent must also be set by the time initShow runs.
			bool isMemberRuleTime = (Parent.GetType() == typeof(MemberRuleTime));
			bool memberRuleTimeNoSelection = false;

			// With both radio buttons disabled, the source tree is enabled. If no node is checked,
			// a MemberRuleTime parent gets an invalid-output notification and an empty preview,
			// and any other parent is switched to all members.
			if((rbAllMembers.Enabled==false) && (rbRules.Enabled==false)) {
				this.treeViewSrc.Enabled=true;
				if(isAnyNodeChecked(treeViewSrc.Nodes)==false) {
					if(isMemberRuleTime) {
						memberRuleTimeNoSelection=true;
						OnChangeOutputInvalid(EventArgs.Empty);
					} else {
						this.rbAllMembers.Checked=true;
						this.rbRules.Checked=false;
						this.treeViewSrc.Enabled=this.rbRules.Checked;
					}
				} else {
					this.rbRules.Checked=true;
					this.rbAllMembers.Checked=false;
					this.treeViewSrc.Enabled=this.rbRules.Checked;
				}
			} else {
				// Otherwise the radio choice follows the rule state: any checked source node
				// selects rules mode, and none selects all members. The source tree is enabled
				// only in rules mode.
				if(isAnyNodeChecked(treeViewSrc.Nodes)==true) {
					this.rbAllMembers.Checked=false;
					this.rbRules.Checked=true;
					this.treeViewSrc.Enabled=this.rbRules.Checked;
				} else {
					this.rbAllMembers.Checked=true;
					this.rbRules.Checked=false;
					this.treeViewSrc.Enabled=this.rbRules.Checked;
				}
			}
      
      
			// Syncs cbMode to _modeSrc before the handlers are reattached, so the sync itself does
			// not relabel the trees.
			changeModeComboBox(_modeSrc, cbMode);
			InitEventHandlers();
			treeViewSrc.BeginUpdate();
			// Expands and loads the source tree down to the member that was selected before, so it
			// is visible and selected.
			if(_selectedMember!=null) {
				bool foundMember = false;
				drillLazyLoadedTree(_selectedMember, ref foundMember, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);
			}
			treeViewSrc.EndUpdate();
			
			// Locked rule selection removes the select and combo handlers and disables the rule
			// controls. The check handlers stay attached, but the disabled tree cannot be clicked.
			if(disableRuleSelection==true) {
				treeViewSrc.AfterSelect			-= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
				treeViewSrc.BeforeSelect		-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
				cbInclude.SelectionChangeCommitted	-= new EventHandler(cbInclude_OnSelectionChangeCommitted);
				this.treeViewSrc.Enabled				= false;
				this.cbInclude.Enabled					= false;
				this.btnClearAll.Enabled				= false;
				this.rbAllMembers.Enabled				= false;
				this.rbRules.Enabled					= false;
				this.cbVirtualChildren.Enabled				= false;

			} 
			tvDest.BeginUpdate();
			tvDest.Nodes.Clear();
			// The preview is skipped only in the MemberRuleTime case with no checked node.
			// Otherwise it comes from the main block of _queryHierarchy.
			if(memberRuleTimeNoSelection==false) {
				// A missing or non-navigable main block, or a hierarchy without a main block,
				// leaves the preview empty.
				QueryHierarchy.DisplayHierarchy mainBlk = _queryHierarchy.getMainBlockDisplayHierarchy(cube,opi);
				// errors place no members to display
				if(mainBlk == null || !isValidNavigableState(mainBlk)){
					tvDest.Nodes.Clear();
				}else if(!_queryHierarchy.hasMainBlock() ){
					tvDest.Nodes.Clear();
				}
				else{
					// initialize raw selections
					QueryHierarchy.DisplayHierarchy displayHierarchy = _queryHierarchy.getMainBlockDisplayHierarchy(cube,opi);
					Global.DebugMessage("Lazy loading the destination tree", Global.DebugMessageLevel.Dev);				
					// Loads only the first part of the tree. The lazy loader fills deeper nodes on
					// expand, so updateParams must get this same display hierarchy.
					displayHierarchy.getMembersAsTree(tvDest.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(2,0,0,true,null));
					// initialize the lazy loader
					this.lazyLoadingTvHelperDestTV.updateParams(displayHierarchy, cube, _modeSrc, this);
				}
			}
			// reset the displaystate
			if(_displayMembers != null) {
				showDisplayState(tvDest.Nodes);
			} else {
				foreach (TreeNode tn in tvDest.Nodes) {
					tn.Expand();
				}
				if(tvDest.Nodes.Count>0){
					tvDest.TopNode = tvDest.Nodes[0];
				}
			}
			tvDest.EndUpdate();

			// Runs after the nodes exist, giving client-calculated members their own icon.
			getSpecialDimensionIcons(tvDest.Nodes);
			
			cbTotalsAtBottom.Enabled = true;
			
			// Frozen cells lock both trees, the rule controls and the totals box, on top of any
			// rule-selection lock above.
			if(_freezeCells) {
				treeViewSrc.AfterSelect				-= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
				treeViewSrc.BeforeSelect			-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
				cbInclude.SelectionChangeCommitted	-= new EventHandler(cbInclude_OnSelectionChangeCommitted);
				this.treeViewSrc.Enabled=false;
				this.tvDest.Enabled=false;
				this.cbInclude.Enabled=false;
				this.btnClearAll.Enabled=false;
				this.cbTotalsAtBottom.Enabled=false;
				this.rbAllMembers.Enabled=false;
				this.rbRules.Enabled=false;
			} 
			// Rule edits always act on SelectedNode, so the combo must stay off while nothing is
			// selected.
			if(treeViewSrc.SelectedNode == null){
				cbInclude.Enabled = false;
			}
			toolTip1.SetToolTip(btnFind, _rmT.GetString("FMSToolTipFind"));
			toolTip1.SetToolTip(btnClearAll, _rmT.GetString("FMSToolTipClearAll"));
			
			// The property panel is shown only for server hierarchies that have member properties.
			// In every other case it is removed from the layout.
			if(showPropertyMemberSelection && _hierarchy != null && _hierarchy.isServer() ) {
				if(_hierarchy.hasMemberProperties() ) {
					// copy the property filters locally
					if(_queryHierarchy.propertyFilterRules!=null && _queryHierarchy.propertyFilterRules.Length > 0){
						this.propertyFilterRuleL = new List<PropertyFilterRule>();
						for(int i=0; i<_queryHierarchy.propertyFilterRules.Length; i++){
							this.propertyFilterRuleL.Add((PropertyFilterRule)_queryHierarchy.propertyFilterRules[i].Clone());
						}			
					}else{
						this.propertyFilterRuleL = new List<PropertyFilterRule>();
					}

					this.propertyRulesPanel.Controls.Clear();
					PropertyBasedMemberSelection ps =new PropertyBasedMemberSelection(this,disableRuleSelection,this._freezeCells,this.propertyFilterRuleL,_hierarchy);
					this.propertyRulesPanel.Controls.Add(ps);
					ps.Dock= DockStyle.Fill;		
					// An earlier initShow may have removed the panel, so it is added back when
					// needed.
					if(!splitContainer1.Panel1.Controls.Contains(propertyRulesPanel)){
						this.splitContainer1.Panel1.Controls.Add(this.propertyRulesPanel);
					}
				} else {
					splitContainer1.Panel1.Controls.Remove(this.propertyRulesPanel);	
				}
			}else{
				splitContainer1.Panel1.Controls.Remove(this.propertyRulesPanel);		
			}
		} // initShow
		
		/// <summary>
		/// Clears the existing value and replace with the passed String, enables the check box only if it is so indicated
		/// </summary>
		/// <param name="s"></param>
		/// <param name="enabled"></param>
		public override void setTotalsBoxTextAndEnable(String s, Boolean enabled){
			// A null s keeps the current text. The box is made visible in every case.
			if(s!=null){
				this.cbTotalsAtBottom.Text = s;
			}
			this.cbTotalsAtBottom.Visible = true;
			this.cbTotalsAtBottom.Enabled = enabled;
		}//setCheckBoxText
		
		/// <summary>
		/// Returns the state of the cb.
		/// </summary>
		/// <returns></returns>
		public override bool isTotalsBoxChecked(){
			return cbTotalsAtBottom.Checked;
		}
		
		/// <summary>
		/// For flat dimension types, hides the rule controls, the virtual-children box and the
		/// totals box.
		/// </summary>
		private void initShowForAnalysisWithProperties(bool disableRuleSelection, bool showPropertyMemberSelection) {
			// Make Rule Selection control unavailable as all the string rules are null and Include rule is null.
			this.lblSelection.Visible = false;
			this.cbInclude.Visible = false;
			// Make VCFilterControl unavailable as Virtual Children data is a flat set
			// .we do waant to pass the information on to the query->for any calcs
			this.cbVirtualChildren.Visible = false;
			// Make TotalsAtBottom Control invisible
			this.cbTotalsAtBottom.Visible = false;
		}
		
		//uses:_queryHierarchy.members, _hierarchy
		//sets: treeViewSrc.Nodes, dictRuleType
		private bool init(bool isClearing) {
			// Fills the source tree from _hierarchy and prepares its lazy loader. It returns false
			// when the tree has no nodes. With isClearing true it leaves dictRuleType empty
			// instead of reloading the rules from _queryHierarchy, which is how clearAllRules
			// resets every rule.
			if(treeViewSrc.Nodes == null)return false;
			Global.DebugMessage("Lazy loading the source tree", Global.DebugMessageLevel.Dev);				
			// Strings for two display modes are fetched before any nodes are built.
			_hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.CodeAndName);
			_hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.IdAndDescription);
			
			// The same mid is passed to the tree request and to the lazy loader, so nodes loaded
			// later match the first load.
			long mid = 2;
			_hierarchy.getMembersAsTree(treeViewSrc.Nodes, _modeSrc,  Helper.getMembersAsTreeRequest(1, mid, 0, true, null));
			// Only the source loader updates icons, because source icons show rule state and
			// preview icons are fixed per dimension.
			this.lazyLoadingTvHelperSrcTV.UpdateIcons=true;
			this.lazyLoadingTvHelperSrcTV.updateParams(_hierarchy, cube,_modeSrc, mid, this);
			if(treeViewSrc.Nodes.Count < 1) return false;
			this.lazyLoadingTvHelperDestTV.UpdateIcons=false;
			// The rule dictionary is emptied on every load and refilled only when not clearing.
			dictRuleType.Clear();
			if(!isClearing){
				initStateArraysFromQueryHierarchy();
			}
			return true;
		} // init

		// non optimal
		// uses queryHierarchy.members, cbInclude
		//iterate thr' the _queryHierarchy members and set the dictruletypes and confirm set against the node
		public override QueryHierarchy getQueryHierarchyFromSelectionState() {
			// Delegates to initQueryHierarchyFromStateArrays, so the virtual-children flag is
			// applied here too.
			QueryHierarchy qh = initQueryHierarchyFromStateArrays();
			
			return qh;
		}//getQueryHierarchyFromSelectionState
		
		/// <summary>
		/// override of the inherited method to deal with vcFilter
		/// 
		/// </summary>
		/// <returns></returns>
		public override QueryHierarchy initQueryHierarchyFromStateArrays() {
			// The base class builds the hierarchy from the rule state, and this override
			// overwrites vcFilter with the inverse of the checkbox. A null result is passed
			// through unchanged.
			QueryHierarchy qh = base.initQueryHierarchyFromStateArrays();
			if(qh != null){
				qh.vcFilter = !this.cbVirtualChildren.Checked;
			}
			return qh;
			
		}//initQueryHierarchyFromStateArrays
		
		
		/// <summary>
		/// insert expandCollapseDirection=before, only if the user requests totalsB 
		/// this is important to preserve the backwards compatibility
		/// </summary>
		/// <param name="qh"></param>
		public override void setExpandCollapseDirection(QueryHierarchy qh) {
			// A checked totals box gives the before direction, and an unchecked one gives after.
			if(cbTotalsAtBottom.Checked==true) {
				qh.expandCollapseDirection=Model.Constants.QueryHierarchy_expandCollapseDirection_before;
			} else {
				qh.expandCollapseDirection=Model.Constants.QueryHierarchy_expandCollapseDirection_after;
			}
		}//setExpandCollapseDirection
		
		/// <summary>
		/// The COnvenience method that calls the TreeView static method
		/// returns all the nodes that have been selected
		/// </summary>
		/// <returns>An array of MemberTreeNodes for destination</returns>
		public override MemberTreeNode[] getSelectedAllNodesAsFlatList() {
			// Flattens every node of the preview tree, expanded or not.
			return getTreeNodesAsFlatList(tvDest.Nodes);
		}//getSelectedAllNodesAsFlatList

		/// <summary>
		/// The convenience method that calls the TreeView's static method
		/// returns all the visible nodes that are selected.
		/// </summary>
		/// <returns>An array of visible MemberTreeNodes for the destination</returns>
		public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList() {
			// Flattens only the preview nodes that are currently visible.
			return getVisibleNodesAsFlatList(tvDest.Nodes);
		}//getSelectedVisibleNodesAsFlatList
		
		/// <summary>
		/// Returns all the nodes of the source Tree Displayed into a list
		/// </summary>
		/// <returns>An Array of MemberTreeNodes from the source</returns>
		public MemberTreeNode[] getTreeNodesAsFlatList() {
			// Flattens the source tree's loaded nodes.
			return getTreeNodesAsFlatList(treeViewSrc.Nodes);
		}//getTreeNodesAsFlatList

		public Member[] resolvedMembers() {
			return getAllMembers(tvDest.Nodes);
		}
		/// <summary>
		/// With leavesOnly, asks _queryHierarchy for its navigable leaves without looking at the
		/// preview tree. Otherwise it collects members from tvDest's nodes.
		/// </summary>
		public Member[] resolvedMembers(bool leavesOnly){
			if(!leavesOnly){
				return resolvedMembers();
			}else{
				return this._queryHierarchy.getNavigableLeafMembersFlat(this._cube,opi);
			}
		
		}//resolvedMembers
		//---------------------------- Event Handlers ----------------------------//
		/// <summary>
		/// cleans the dictionary and redraws the dest control. sets the rule in the dictionary
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbInclude_OnSelectionChangeCommitted(object sender, EventArgs e) {
			// Applies the rule just picked in cbInclude to the selected source node. It updates
			// that member's dictRuleType entry if there is one, rebuilds the preview, stores the
			// rule string in the node's Tag and shows the rule as the node's icon. The combo can
			// only be used while a node is selected, because SelectedNode is dereferenced here.
			this.Cursor = Cursors.WaitCursor;
			//value is in treeViewSrc.SelectedNode.Tag; cheat by calling off tag
			string ruleSelected=this.updateRule(memIdFromSelectedNode(treeViewSrc, null));
			// Without a cube, updateRule has already run but the node's icon and Tag are left as
			// they were.
			if(cube==null) {
				this.Cursor=Cursors.Default;
				return;
			}
			maintainTVDisplayState(false);
			treeViewSrc.BeginUpdate();
			// Picking no rule on a checked node unchecks it. That raises AfterCheck, which removes
			// the member's rule and resets the parent icons.
			if(cbInclude.SelectedIndex==8 && treeViewSrc.SelectedNode.Checked==true) {
				treeViewSrc.SelectedNode.Checked=false;
			}
			// The combo index doubles as the image index, so a node's icon in the source image
			// list matches its rule.
			treeViewSrc.SelectedNode.SelectedImageIndex = treeViewSrc.SelectedNode.ImageIndex = cbInclude.SelectedIndex ;
			treeViewSrc.SelectedNode.Tag=ruleSelected;
			this.setRuleIcons(treeViewSrc.SelectedNode);
			treeViewSrc.EndUpdate();
			this.Cursor = Cursors.Default;
			// Index 8 is never remembered, so the next fresh check falls back to a concrete rule.
			if(cbInclude.SelectedIndex!=8) {
				Rule_Last_Selected = cbInclude.SelectedIndex;
			}
		}//cbInclude_OnSelectionChangeCommitted
		
		/// <summary>
		/// Updates the Rule dictionary for the passed member.
		/// </summary>
		/// <param name="memId">the member Id of the selected node who's rule has to be updated</param>
		/// <returns></returns>
		private string updateRule(int memId) {
			// Turns the cbInclude index into a rule string of member, leaves and rollups digits.
			// Index 1 gives "111", index 3 gives "102", index 6 gives "002", and index 8 or any
			// out-of-range index gives "-100". It changes only an existing dictRuleType entry. New
			// entries are added by treeViewSrc_OnAfterCheck.
			int member;
			int leaves;
			int rollups;
			switch(cbInclude.SelectedIndex) {
				case 0:
				member=1;
				leaves=0;
				rollups=0;
				break;
				case 1:
				// chidlren
				  member=1;
				  leaves=1;
				  rollups=1;
					break;
				case 2:
				  member=1;
				  leaves=2;
				  rollups=2;
					  break;
				case 3:
				  //leaves
				  member=1;
				  leaves=0;
				  rollups=2;
					break;
				case 4:
					member=0;
				  leaves=1;
				  rollups=1;
					break;
				case 5:
					member=0;
				  leaves=2;
				  rollups=2;
	        break;
				case 6:
					member=0;
				  leaves=0;
				  rollups=2;
					break;
				case 7:
					member=0;
				  leaves=0;
				  rollups=0;
					break;
				case 8:
				member=-1;
				leaves=0;
				rollups=0;
				break;
				default:
				  member=-1;
				  leaves=0;
				  rollups=0;
				break;
			}
			// Concatenation, not addition: member -1 with zeros gives the four-character "-100",
			// which getComboSelectionFromRuleDict maps back to index 8.
			string rule=member+""+leaves+""+rollups;
				
			// A member without an entry gets no rule here. The returned string is still stored in
			// the node's Tag by the caller.
			if(dictRuleType.ContainsKey(memId)){
				modifyDictRuleType(memId,Helper.getRuleFromStringRep(rule));
			}
			return rule;
		}//updateRule
	  
	  
		/// <summary>
		/// Interface implemented to maintain selection 
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		private void treeViewSrc_OnAfterSelect(object sender, TreeViewEventArgs e) {
			// Keeps the combo in step with the newly selected node. getComboSelectionFromRuleDict
			// sets cbInclude.SelectedIndex from the node's rule as a side effect. The combo is
			// then enabled only in by mode and only when the node has a rule.
			if(e.Node==null)return;
		  int ident = getComboSelectionFromRuleDict((MemberTreeNode)e.Node);
		  if (!_isBy) {
				cbInclude.Enabled = false;
				cbInclude.Visible = false;
			}else if(ident == 8)
				cbInclude.Enabled = false;
			else
				cbInclude.Enabled = true;
		}//treeViewSrc_OnAfterSelect
		
		/// <summary>
		/// Invalidate any press of the select key on the click of the node
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e) {
			// A null node cancels the selection. Otherwise the selected image is set to the normal
			// image, so selecting a node does not hide its rule icon.
			if(e.Node == null) {
				e.Cancel = true;
				return;
			}
		  e.Node.SelectedImageIndex = e.Node.ImageIndex;
		}//treeViewSrc_OnBeforeSelect
		
		/// <summary>
		/// Updates the Rule Dictionary for the selected node, and also sets all the parent/grandparent 
		/// chains Icon if the Node is Checked, else deletes the checked nodes' child Rules recurisvely
		/// and resets the parent chain
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">returning the changed node checked or unchecked </param>
		private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e){
			// Runs after a source node's checkbox flips. It stores the combo's rule in the Tag,
			// then either records the rule and marks the whole ancestor chain, or removes the rule
			// and resets the chain's icons. Finally it rebuilds the preview when a cube is
			// present.
			this.Cursor = Cursors.WaitCursor;
			TreeNode node = e.Node;
			MemberTreeNode mNode = (MemberTreeNode) node;
			int id = mNode.member.Id;
			String rule = updateRule(id);
			mNode.Tag = rule;
			//build the parent Chain for the node=set the parentchain icon
			List<TreeNode> parentChain =new List<TreeNode>();
			// The chain runs from the node up to the root, with the root last. Checking a
			// grandchild gives [grandchild, child, root].
			while(node.Parent != null) {
				parentChain.Add(node);
				node =node.Parent;
			}
			//add the node as all the nodes that exist b/ its parent
			parentChain.Add(node);
			
			if(e.Node.Checked){ //ccheked
				// The combo still shows no rule, so the check is undone. The flag makes the
				// BeforeCheck raised by this uncheck cancel itself and clear the flag.
				if(cbInclude.SelectedIndex == 8){
					cancelCheckEvent = true; //no one gave a rule for this node 
					e.Node.Checked = false;
					this.cbInclude.Enabled = false;
				}
				// An entry that already exists keeps the value that updateRule just wrote.
				if(!dictRuleType.ContainsKey(id)) {
					addRuleToDictRuleType(id,Helper.getRuleFromStringRep(rule));
				}
				this.setRuleIcons(parentChain);
			}else{ //unchecked
				//delete from dictionary
				deleteRuleFromDictRuleType(id);
				//reset parent icons if node checked
		    	resetIconOnNodes(parentChain);
		        cbInclude.Enabled = false;
			} 
			// similate the same for the dest tree view
			if(cube==null) {
				this.Cursor=Cursors.Default;
				return; //we dont have the data yet..return
			}
			//update the preview for the DestTreeView
			updateTVDest();
			this.Cursor=Cursors.Default;
		}//treeViewSrc_OnAfterCheck
	  
	  	/// <summary>
	  	/// Runs before a checkbox flips, so e.Node.Checked still holds the old state. It selects
	  	/// the node first, which raises AfterSelect. It then sets cbInclude so that the updateRule
	  	/// call in the following AfterCheck reads the right rule for that node.
	  	/// </summary>
	  	private void treeViewSrc_OnBeforeCheck(object sender, TreeViewCancelEventArgs e) {
  			// Consumes the flag set by treeViewSrc_OnAfterCheck and cancels only that one change.
  			if(cancelCheckEvent ==true){
  				cancelCheckEvent = false;
  				e.Cancel = true;
  				return;
  			}	
  			cancelCheckEvent = false;
			
			treeViewSrc.SelectedNode = e.Node;
			if(!e.Node.Checked) {
				if (!_isBy) {
					cbInclude.Enabled = false;
					cbInclude.Visible = false;
				} else {
					cbInclude.Enabled = true;
				}				
				this.getComboSelectionFromRuleDict((MemberTreeNode) e.Node);
				// Flat dimension types always start a new check with rule 0 (member only).
				if (_hierarchy.isFlatDimensionType()) {
					Rule_Last_Selected=0;
				}
			  	// A node with no rule gets the last rule used, and its icon is set now so it shows
			  	// before AfterCheck runs.
			  	if(cbInclude.SelectedIndex==8) {
			  		cbInclude.SelectedIndex = Rule_Last_Selected;
			  		
					e.Node.ImageIndex =
				  	  getNodeIconIndexFromRuleIndex(Rule_Last_Selected);
					e.Node.SelectedImageIndex=e.Node.ImageIndex;			  		
			  	}
			} else {
		        // When unchecking, the combo is set to 8, so AfterCheck's updateRule returns
		        // "-100". The icon then shows whether any child still carries a rule.
		        if(this.cbInclude.SelectedIndex != 8){
			        this.cbInclude.SelectedIndex = 8;
		        }
		        if(isChildrenRules(e.Node.Nodes)){
			        e.Node.ImageIndex = Node_Icon_Rule;
					e.Node.SelectedImageIndex=e.Node.ImageIndex;
		        }else{
			        e.Node.ImageIndex = Node_Icon_NoRule;
					e.Node.SelectedImageIndex=e.Node.ImageIndex;
		        }
			}
		}
	
		/// <summary>
		/// Update the preview according to the passed parameters. 
		/// </summary>
		/// <param name="reorderRebuild">if true remembers which parents have been expanded / which have not been expanded
		/// button.</param>
		/// We are only updating a few things so we are not using the drill to TV and rebuild methods.
		public override void updatePreview(bool reorderRebuild = false) {

			// Remembers the selected preview node so it can be drilled back into view after the
			// rebuild.
			MemberTreeNode selected = (MemberTreeNode)tvDest.SelectedNode;

			// All members without property filtering always fully rebuilds the preview and reports
			// valid output. Otherwise the preview is rebuilt or updated according to
			// reorderRebuild, and validity is decided by whether any preview nodes remain.
			if (rbAllMembers.Checked && !usePropertyFiltering) {
				// click all members clear the selection filter for unexpanded nodes
				maintainTVDisplayState(true);
				drillToSelectedMember(selected);
				getSpecialDimensionIcons(tvDest.Nodes);
				OnChangeOutputValid(EventArgs.Empty);
				return;
			}else{
				maintainTVDisplayState(reorderRebuild);
				drillToSelectedMember(selected);
				getSpecialDimensionIcons(tvDest.Nodes);
				tvDest_Invalidated(null, null);
			}
					
		}//updatePreview
		
		/// <summary>
		/// Builds a fresh query hierarchy from the rule state and drills the lazily loaded preview
		/// down to the given member, so its nodes are loaded and shown. A null node does nothing.
		/// </summary>
		private void drillToSelectedMember(MemberTreeNode mtnSelected){
			if (mtnSelected != null) {
				bool foundMember = false;
				QueryHierarchy qhPlay = initQueryHierarchyFromStateArrays();
				QueryHierarchy.DisplayHierarchy displayHierarchy=qhPlay.getMainBlockDisplayHierarchy(cube,opi);
				this.drillLazyLoadedTree(mtnSelected.member, ref foundMember, tvDest.Nodes, tvDest, displayHierarchy, this._modeSrc, true);								
			}
		}//drillToSelectedMember
	
		/// <summary>
		/// Keep track of the tv expansion, clear existing selections
		/// </summary>
		private void maintainTVDisplayState(bool reorderRebuild){
			// Records which preview members are expanded, keyed by member id, and then rebuilds
			// the preview from the current rule state. A null hierarchy just empties the tree.
			// BeginUpdate is called here, and the matching EndUpdate is in updateTreeView or
			// rebuildDestTreeView, or in the else branch below.
			MemberTreeNode[] mtnArray;
			ArrayList alTn;
			QueryHierarchy qh = initQueryHierarchyFromStateArrays();
			if(qh != null){
				tvDest.BeginUpdate();
				mtnArray = new MemberTreeNode[tvDest.Nodes.Count];
				tvDest.Nodes.CopyTo(mtnArray,0);	
				alTn = new ArrayList(mtnArray);
				Dictionary<int, bool> htExpandedByMemId = buildDictionary(tvDest.Nodes);
				// A reorder rebuild goes straight to rebuildDestTreeView, which also skips the
				// empty-members check.
				if(reorderRebuild) {
					rebuildDestTreeView(qh, htExpandedByMemId, reorderRebuild);
				} else {
					updateTreeView(qh, htExpandedByMemId, reorderRebuild);
				}
			}else{
				tvDest.BeginUpdate();
				tvDest.Nodes.Clear();
				// CDA-table launches show the preview fully expanded, without expand glyphs.
				if(_wizardLaunchReason==Constants.CTWLaunchReason.CDATable) {
					tvDest.ExpandAll();
					tvDest.ShowPlusMinus=false;
				}
				tvDest.EndUpdate();
			}
		}//maintainTVDisplayState
		
		/// <summary>
		/// Decides whether a preview can be shown. No members, or no main block, gives an empty
		/// tree. The one exception is all-members mode with property filtering, where members come
		/// from the filters rather than from rules.
		/// </summary>
		private void updateTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder) {
			tvDest.Nodes.Clear();
			bool showPreview = true;
			if(qh.members == null || qh.members.Length < 1){
				if(this.rbAllMembers.Checked && this.usePropertyFiltering){
					//cascade through to the building of the preview tree
				}else{
					tvDest.Nodes.Clear();
					showPreview = false;
				}
			}
			if(showPreview && !qh.hasMainBlock()){
				if(this.rbAllMembers.Checked && this.usePropertyFiltering){
					//cascade through to the building of the preview tree
				}else{
					tvDest.Nodes.Clear();
					showPreview = false;
				}
			}
			
			if(showPreview){
				rebuildDestTreeView(qh,htExpandedByMemId, reorder);
			}
			
			// The CDA-table layout is applied even when the tree was left empty.
			if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable) {
				tvDest.ExpandAll();
				tvDest.ShowPlusMinus = false;
			}
			tvDest.EndUpdate();
		}//updateTreeView
		
		/// <summary>
		/// Builds the preview from the main block of qh. The nodes are built under a TreeNode that
		/// is not in any tree and are then moved into tvDest with one AddRange. The expansion
		/// recorded in htExpandedByMemId is restored, and the top-level nodes are expanded.
		/// </summary>
		private void rebuildDestTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder){
			tvDest.Nodes.Clear();
			QueryHierarchy.DisplayHierarchy mainBlk =qh.getMainBlockDisplayHierarchy(cube,opi);
			if(mainBlk.hasMembersToDisplay){
				bool showPreview = true;
				if(!reorder){
					// The empty-members check applies only when not reordering, with the same
					// property-filtering exception as updateTreeView.
					if(qh.members == null || qh.members.Length < 1){
						if(this.rbAllMembers.Checked && this.usePropertyFiltering){
							//cascade through to the building of the preview tree
						}else{
							tvDest.Nodes.Clear();
							showPreview = false;
						}
					}
				}
				if(showPreview){
					TreeNode hiddenTN=new TreeNode();
					
					mainBlk.getMembersAsTree(hiddenTN.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(2,0,0,true,null));
					// initialize the lazy loader
					lazyLoadingTvHelperDestTV.updateParams(mainBlk, cube, _modeSrc, this);
					// copy the tns to the treeview
					MemberTreeNode[] mtnTopLevelNodes = new MemberTreeNode[hiddenTN.Nodes.Count];
					hiddenTN.Nodes.CopyTo(mtnTopLevelNodes,0);
					tvDest.Nodes.AddRange(mtnTopLevelNodes);	
					// expand all the nodes
					this.expandTree2(tvDest.Nodes, htExpandedByMemId);
					foreach (TreeNode tn in tvDest.Nodes) {
						tn.Expand();
					}
				}
			}else{
				tvDest.Nodes.Clear();
			}
			
			tvDest.EndUpdate();
		}//rebuildDestTreeView
		
		/// <summary>
		/// Refreshes the preview without a full rebuild and then reapplies the calculated-member
		/// icons.
		/// </summary>
		private void updateTVDest(){
			maintainTVDisplayState(false);
			getSpecialDimensionIcons(tvDest.Nodes);
		}//updateTVDest
		
		/// <summary>
		/// Reverse of updateRule. The stored rule is split into its member, leaves and rollups
		/// parts, rebuilt as a string and mapped to a combo index. A member with no entry keeps
		/// "-100" and gets index 8. Any string not listed also gives 8. Setting SelectedIndex in
		/// code does not raise SelectionChangeCommitted, so no rule is rewritten here.
		/// </summary>
		private int getComboSelectionFromRuleDict(MemberTreeNode tn) {
			string stringRep = "-100";
			if(dictRuleType.ContainsKey(tn.member.Id)){
				Boolean isMember;
				QueryHierarchy.IncludeLeavesRollups leaves;
				QueryHierarchy.IncludeLeavesRollups rollups;
				QueryHierarchy.getIncludeVariables(this.dictRuleType[tn.member.Id], out isMember, out leaves, out rollups);
				stringRep = Helper.getRule(isMember,leaves,rollups);
			}
			switch(stringRep) {
				//members
				case "100":cbInclude.SelectedIndex=0;break;
				//children
				case "111":cbInclude.SelectedIndex=1;break;
				//descendants
				case "122":cbInclude.SelectedIndex=2;break;
				//leaves
				case "102":cbInclude.SelectedIndex=3;break;
				//children
				case "011":cbInclude.SelectedIndex=4;break;
				//descendants
				case "022":cbInclude.SelectedIndex=5;break;
				//leaves
				case "002":cbInclude.SelectedIndex=6;break;
				//no member
				case "000":cbInclude.SelectedIndex=7;break;
				//no rule
				case "-100":cbInclude.SelectedIndex=8;break;
				default:cbInclude.SelectedIndex=8; break;
			}
			
			return cbInclude.SelectedIndex;
		}
		
		/// <summary>
		/// Opens a modeless find dialog. When the top-level control is a Form, the dialog is owned
		/// by it so it stays above that form. The reference is kept so closeFindDialog can close
		/// it.
		/// </summary>
		private void btnFind_Click(object sender, EventArgs e) {
			FindDialog fDlg = new FindDialog(this);
			Control mdParent = this.TopLevelControl;
			if(mdParent is Form){
				((Form) mdParent).AddOwnedForm(fDlg);
			}
			this._fDlg = fDlg;
			fDlg.Show();
		}//btnFind_Click
		
		/// <summary>
		/// Closes only the most recently opened dialog.
		/// </summary>
		public void closeFindDialog() {
			if(this._fDlg != null) {
				this._fDlg.Close();
			}
		}//closeFindDialog
		/// <summary>
		/// Move the selected node to the given member
		/// </summary>
		/// <param name="member"></param>
		/// <returns>true if the member is not found, else false</returns>
		public Boolean goToMember(String member, Boolean matchWholeWord, Boolean ignoreCase) {
			// Searches the source tree and uses its lazy loader, so members that are not loaded
			// yet can still be found.
			return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, true, lazyLoadingTvHelperSrcTV);
		}

		/// <summary>
		/// Takes the folowwing parameters
		/// </summary>
		protected override Member[][] getDisplayMemberArray(Boolean onlyVisibleNodes) {
			// Collects the preview's members, either all nodes or only the visible ones, into a
			// jagged array with a single row. Three preview nodes give an array with one row of
			// three members. No nodes gives null.
			MemberTreeNode[] selectedNodes; 
			if (onlyVisibleNodes){ // return visible nodes
				selectedNodes= getSelectedVisibleNodesAsFlatList();
			} else { // return all nodes
				selectedNodes= getSelectedAllNodesAsFlatList();
			}
			ArrayList displayMemberAL = new ArrayList();
			if(selectedNodes.Length > 0){
				foreach (MemberTreeNode mtn in selectedNodes){
					Member member = new Member();
					member =  mtn.member;
					displayMemberAL.Add(member);
				}
				Member[] memberList =  (Member[])(displayMemberAL.ToArray(typeof(Member)));
				return new Member[][]{memberList};
			}
			return null;
		}
		
		/// <summary>
		/// Draws each rule label with the image of the same index from ilDrawItem. The nine images
		/// set in InitializeComponent line up with the nine labels, and the text starts one image
		/// width to the right.
		/// </summary>
		private void cbInclude_DrawItem(object sender, DrawItemEventArgs e) {
			e.DrawBackground();
			ilDrawItem.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);
			e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(),
			this.Font, new SolidBrush(e.ForeColor),
				e.Bounds.X + ilDrawItem.ImageSize.Width, e.Bounds.Y);

			e.DrawFocusRectangle();
		}//cbInclude_DrawItem

	/// <summary>
	/// Rebuilds the display-mode menu each time it opens, with a checkmark on the current _modeSrc.
	/// Items are added only when the menu opens over one of the two trees. The IdAndDescription
	/// item exists only in advanced labeling mode.
	/// </summary>
	protected void contextMenu1_Popup(object sender, EventArgs e) {
			MenuItem menuItemCode = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(contextMenu1_changeMode));
			MenuItem menuItemName = new MenuItem(_rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(contextMenu1_changeMode));
			MenuItem menuItemDes  = new MenuItem(_rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(contextMenu1_changeMode));
			MenuItem menuItemCodeName = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(contextMenu1_changeMode));
			MenuItem menuItemCodeDes = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(contextMenu1_changeMode));
			MenuItem menuIdAndDes = new MenuItem(_rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(contextMenu1_changeMode));

			contextMenu1.MenuItems.Clear();
			if((contextMenu1.SourceControl == treeViewSrc) || (contextMenu1.SourceControl == tvDest)){
				switch (_modeSrc) {
					case MetaDataEntity.DisplayMode.Code:
						menuItemCode.Checked = true;
						break;
					case MetaDataEntity.DisplayMode.Name:
						menuItemName.Checked = true;
						break;
					case MetaDataEntity.DisplayMode.Description:
						menuItemDes.Checked = true;
						break;	 
					case MetaDataEntity.DisplayMode.CodeAndName:
						menuItemCodeName.Checked = true;
						break;	 
					case MetaDataEntity.DisplayMode.CodeAndDescription:
						menuItemCodeDes.Checked = true;
						break;	
					case MetaDataEntity.DisplayMode.IdAndDescription:
						if(Global.AdvancedMemberLabelingMode) {
							menuIdAndDes.Checked = true;
						}
						break;	 
					default:
			    break;
				}
				contextMenu1.MenuItems.Add(menuItemCode);
				contextMenu1.MenuItems.Add(menuItemName);
				contextMenu1.MenuItems.Add(menuItemDes);
				contextMenu1.MenuItems.Add(menuItemCodeName);
				contextMenu1.MenuItems.Add(menuItemCodeDes);
				if(Global.AdvancedMemberLabelingMode) {
					contextMenu1.MenuItems.Add(menuIdAndDes);
				}
			}
		}//contextMenu1_Popup
	
		/// <summary>
		/// Maps the clicked item to a display mode by its position, which matches the order used in
		/// contextMenu1_Popup. It moves the checkmark and hands the new mode to changeModeComboBox.
		/// The combo's SelectedIndexChanged handler is detached meanwhile, so
		/// cbMode_SelectedIndexChanged does not react to that change.
		/// </summary>
		private void contextMenu1_changeMode(object sender, EventArgs e) {
			contextMenu1.MenuItems[0].Checked = false;
			contextMenu1.MenuItems[1].Checked = false;
			contextMenu1.MenuItems[2].Checked = false;
			contextMenu1.MenuItems[3].Checked = false;
			contextMenu1.MenuItems[4].Checked = false;
			if(Global.AdvancedMemberLabelingMode) {
				// A sixth item exists only in advanced labeling mode, so index 5 is touched only
				// then.
				contextMenu1.MenuItems[5].Checked = false;
			}
			MetaDataEntity.DisplayMode modeType;
			if (sender == contextMenu1.MenuItems[0]) {
				modeType = MetaDataEntity.DisplayMode.Code;
				contextMenu1.MenuItems[0].Checked = true;
			} else if(sender == contextMenu1.MenuItems[1]) {
				modeType = MetaDataEntity.DisplayMode.Name;
				contextMenu1.MenuItems[1].Checked = true;
			} else if(sender == contextMenu1.MenuItems[2]) {
				modeType = MetaDataEntity.DisplayMode.Description;
				contextMenu1.MenuItems[2].Checked = true;
			} else if(sender == contextMenu1.MenuItems[3]) {
				modeType = MetaDataEntity.DisplayMode.CodeAndName;
				contextMenu1.MenuItems[3].Checked = true;
			}	else if(sender == contextMenu1.MenuItems[4]) {
				modeType = MetaDataEntity.DisplayMode.CodeAndDescription;
				contextMenu1.MenuItems[4].Checked = true;
			}	else if(Global.AdvancedMemberLabelingMode) {
				if(sender == contextMenu1.MenuItems[5]) {
					modeType = MetaDataEntity.DisplayMode.IdAndDescription;
					contextMenu1.MenuItems[5].Checked = true;
				} else {
					modeType = MetaDataEntity.DisplayMode.Code;
					contextMenu1.MenuItems[0].Checked = true;
				}
			} else {
				return;
			}
			// Picking the mode already in use changes nothing beyond the checkmarks.
			if(_modeSrc == modeType){
				return;
			}
			this.cbMode.SelectedIndexChanged -= new EventHandler(this.cbMode_SelectedIndexChanged);		
			changeModeComboBox(modeType, cbMode);
			this.cbMode.SelectedIndexChanged += new EventHandler(this.cbMode_SelectedIndexChanged);		
		}//contextMenu1_changeMode
	
		/// <summary>
		/// Picks the source tree's image list from the dimension type role. Roles 1, 14, 3, 5, 7,
		/// 11, 12 and 18 each have their own list, and any other role uses ilCustom. The preview's
		/// default icon is then taken from the hierarchy.
		/// </summary>
		private void setImageIndexFromDimensionTypeRole(int dimTypeRole){
			switch (dimTypeRole) {
				case 1:
					treeViewSrc.ImageList=ilAccount;
					break;
				case 14:
					treeViewSrc.ImageList=ilAdjustment;
					break;
				case 3:
					treeViewSrc.ImageList=ilAnalysis;
					break;
				case 5:
					treeViewSrc.ImageList=ilCurrency;
					break;
				case 7:
					treeViewSrc.ImageList=ilOrganization;
					break;
				case 11:
					treeViewSrc.ImageList=ilTime;
					break;
				case 12:
					treeViewSrc.ImageList=ilTrader;
					break;
				case 18:
					treeViewSrc.ImageList=ilFrequency;
					break;
				default:
					treeViewSrc.ImageList=ilCustom;
					break;
			} //switch
			tvDest.ImageIndex = getMemberIconFromTypeRole(_hierarchy);
			tvDest.SelectedImageIndex = tvDest.ImageIndex;
		}//setImageIndexFromDimensionTypeRole
		
		/// <summary>
		/// Has to be finetuned, for calculated members and other special members like total members 
		/// if the same would compromise pref with decent size hierarchies
		/// </summary>
		/// <param name="tnc"></param>
		private void getSpecialDimensionIcons(TreeNodeCollection tnc){
			// Walks the loaded nodes recursively and gives client-calculated members the
			// calculated-member icon for this dimension type. Nodes for which isDummyNode is true
			// are skipped together with their children. A null collection returns at once.
			if(tnc == null) {
				return;
			}
			foreach(TreeNode tn in tnc){
				if(tn is MemberTreeNode){
					MemberTreeNode node = (MemberTreeNode) tn;
					if(node.isDummyNode()) {
						continue;
					}
					if(node.member.isClientCalculatedMember()){
						node.ImageIndex = getCalculatedMemberDimensionIconFromTypeRole(this._hierarchy.dimensionTypeRole);
						node.SelectedImageIndex = node.ImageIndex;
					}
				}
				if(tn.Nodes.Count > 0){
					getSpecialDimensionIcons(tn.Nodes);
				}
			}
		}//getSpecialDimensionIcons
		
		/// <summary>
		/// Checks all the members selected
		/// </summary>
		/// <returns>true if any members are selected, else returns false</returns>
		public override bool anyMembersSelected(){
			return true;
		}//anyMembersSelected
		
		/// <summary>
		/// Run the init method after confirming you want to clear the contents of the right tree view
		/// </summary>
		private void clearAllRules() {
			// Resets every rule. init(true) reloads the source tree with an empty rule dictionary,
			// and the rule-free hierarchy is built right after. The rule state is redrawn with
			// handlers off, and the tree is drilled back to _selectedMember. The rule lock from
			// initShow is applied again. In all-members mode the preview is reloaded from that
			// rule-free hierarchy, and in rules mode it is left empty.
			treeViewSrc.BeginUpdate();
			treeViewSrc.Nodes.Clear();
			init(true);
			QueryHierarchy displayedQH = initQueryHierarchyFromStateArrays();
			
			DisableEventHandlers();
			
			initDisplayRulesState(treeViewSrc.Nodes);
			treeViewSrc.EndUpdate();

			InitEventHandlers();
			treeViewSrc.BeginUpdate();
			if(_selectedMember!=null) {
				bool foundMember = false;
				drillLazyLoadedTree(_selectedMember, ref foundMember, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);
			}
			treeViewSrc.EndUpdate();

			if(this._disableRuleSelection) {
				treeViewSrc.AfterSelect			-= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
				treeViewSrc.BeforeSelect		-= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
				cbInclude.SelectionChangeCommitted	-= new EventHandler(cbInclude_OnSelectionChangeCommitted);
				this.treeViewSrc.Enabled				= false;
				this.cbInclude.Enabled					= false;
			} 
			tvDest.BeginUpdate();
			tvDest.Nodes.Clear();
			if(rbAllMembers.Checked) {
				long mid = 0;
				QueryHierarchy.DisplayHierarchy mainBlk = displayedQH.getMainBlockDisplayHierarchy(cube,opi);
				// An empty main block clears the tree, and loading below still runs against the
				// same block. A hierarchy without a main block uses its first display hierarchy
				// instead.
				if(!mainBlk.hasMembersToDisplay) {
					tvDest.Nodes.Clear();
				}else if(!displayedQH.hasMainBlock()){
					mainBlk = displayedQH.getDisplayHierarchies(cube,opi)[0];
				}
				// For CDA tables the whole tree is loaded eagerly. It is expanded with handlers
				// detached, so the lazy loaders do not act on the nodes that are already loaded.
				if(_wizardLaunchReason==Constants.CTWLaunchReason.CDATable) {
					Global.DebugMessage("Fully loading the destination tree for CDA", Global.DebugMessageLevel.Dev);				
					mainBlk.fetchAllMemberStrings(_modeSrc);
					mainBlk.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);
					DisableEventHandlers();
					tvDest.ExpandAll();
					InitEventHandlers();
					tvDest.ShowPlusMinus=false;
					// For the Time selection type, the virtual-children box is disabled in this
					// layout.
					if(getMemberSelectionType(queryHierarchy, cube) == Constants.MSPType.Time) {
						cbVirtualChildren.Enabled = false;
					}
				} else {
					mainBlk.getMembersAsTree(tvDest.Nodes, _modeSrc,  Helper.getMembersAsTreeRequest(2, mid, 0, true, null));
					// initialize the lazy loader
					this.lazyLoadingTvHelperDestTV.updateParams(mainBlk, cube, _modeSrc, this);
				}
			}
			tvDest.EndUpdate();
		}//clearAll
		
		private void btn_ClearAll_Click(object sender, EventArgs e) {
			clearAllRules();
		} // btn_ClearAll_Click
		
		/// <summary>
		/// Maps the cbMode index to a display mode. Index 5 means IdAndDescription only in advanced
		/// mode, and any other unmatched index falls back to Name. A real change relabels both
		/// trees and passes the mode to both lazy loaders, so nodes loaded later use it too.
		/// </summary>
		private void cbMode_SelectedIndexChanged(object sender, EventArgs e) {
			MetaDataEntity.DisplayMode modeType;
			if(this.cbMode.SelectedIndex == 0) {
				modeType = MetaDataEntity.DisplayMode.Code;
			}else if(this.cbMode.SelectedIndex == 1) {
				modeType = MetaDataEntity.DisplayMode.Name;
			}else if(this.cbMode.SelectedIndex == 2) {
				modeType = MetaDataEntity.DisplayMode.Description;
			}else if(this.cbMode.SelectedIndex == 3) {
				modeType = MetaDataEntity.DisplayMode.CodeAndName;
			}else if(this.cbMode.SelectedIndex == 4) {
				modeType = MetaDataEntity.DisplayMode.CodeAndDescription;
			}else if(Global.AdvancedMemberLabelingMode && (this.cbMode.SelectedIndex == 5)) {
				modeType = MetaDataEntity.DisplayMode.IdAndDescription;
			}else {
				modeType = MetaDataEntity.DisplayMode.Name;
			}
			if(_modeSrc == modeType){
				return;
			}
			_modeSrc= modeType;
			
			changeMemberDisplayMode(treeViewSrc, modeType, true);
			changeMemberDisplayMode(tvDest, modeType,true);
			// notify the lazy loader of the changed modes
			this.lazyLoadingTvHelperDestTV.updateParams(this._modeSrc);
			this.lazyLoadingTvHelperSrcTV.updateParams(this._modeSrc);
			this.cbMode.Focus();
		}//cbMode_SelectedIndexChanged
		
		/// <summary>
		/// Enabled gives the Window background and disabled gives the Control background.
		/// </summary>
		private void cbInclude_EnabledChanged(object sender, EventArgs e) {
			if(((ComboBox)sender).Enabled) {
				this.cbInclude.BackColor=SystemColors.Window;
			} else {
				this.cbInclude.BackColor=SystemColors.Control;
			}
		}//cbInclude_EnabledChanged

		/// <summary>
		/// Loads every member of the preview hierarchy into the destination tree and expands it fully.
		/// </summary>
		private void tvDest_DoubleClick(object sender, EventArgs e) {
			// Replaces the lazy preview with the complete display hierarchy. All member strings
			// for the current mode are fetched first, and the whole tree is then built and
			// expanded. Nothing happens when the rule state gives no hierarchy.
			QueryHierarchy qh = initQueryHierarchyFromStateArrays();
			if(qh == null) {
				return;
			}
			Hierarchy hier = qh.getMainBlockDisplayHierarchy(cube, opi);
			hier.fetchAllMemberStrings(_modeSrc);
			tvDest.BeginUpdate();
			tvDest.Nodes.Clear();
			hier.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);
			tvDest.ExpandAll();
			tvDest.EndUpdate();
		}//tvDest_DoubleClick

		/// <summary>
		/// Reacts only when all members becomes checked. It clears every rule and then shows either
		/// a property-filtered preview or the reloaded full preview. The rule controls end up
		/// disabled.
		/// </summary>
		private void rbAllMembers_CheckedChanged(object sender, EventArgs e) {
			if(!rbAllMembers.Checked) {
				return;
			}
			rbRules.Checked = false;
			clearAllRules();
			if(usePropertyFiltering && propertyFilterRuleL != null && propertyFilterRuleL.Count > 0) {
				updatePreview(false);
			} else {
				rbAllMembersChecked();
			}
			cbInclude.Enabled = false;
			treeViewSrc.Enabled = false;
		}//rbAllMembers_CheckedChanged

		/// <summary>
		/// Expands the top-level preview nodes, scrolls to the first one and disables the rule
		/// controls.
		/// </summary>
		private void rbAllMembersChecked() {
			foreach (TreeNode tn in tvDest.Nodes) {
				tn.Expand();
			}
			if(tvDest.Nodes.Count > 0) {
				tvDest.TopNode = tvDest.Nodes[0];
			}
			cbInclude.Enabled = false;
			treeViewSrc.Enabled = false;
		}//rbAllMembersChecked

		/// <summary>
		/// Rules mode starts with an empty preview, which is filled as nodes are checked, and with
		/// the source tree enabled.
		/// </summary>
		private void rbRules_CheckedChanged(object sender, EventArgs e) {
			if(!rbRules.Checked) {
				return;
			}
			tvDest.BeginUpdate();
			tvDest.Nodes.Clear();
			tvDest.EndUpdate();
			rbAllMembers.Checked = false;
			treeViewSrc.Enabled = true;
		}//rbRules_CheckedChanged

		/// <summary>
		/// Builds the query hierarchy from the rule dictionary and returns a labelled node for every resolved query member.
		/// </summary>
		/// <param name="qmtns">the labelled nodes, or null when no rules are set</param>
		/// <param name="img">not used</param>
		/// <returns>the query hierarchy, or null when the rules give no navigable state</returns>
		public QueryHierarchy getQueryHierarchyFromSelectionState(out QueryMemberTreeNode[] qmtns, ImageList img) {
			// Builds a new hierarchy based on _queryHierarchy, adds the current mode, direction
			// and property filters, and resolves the rule dictionary into query members. For each
			// resolved member it builds a labelled node that combines the display string with the
			// rule label. Without rules, members and qmtns are null and the hierarchy is still
			// returned.
			QueryHierarchy qh = createQueryHierarchy(_queryHierarchy);
			// The query chunk is created once and reused by later calls. Its slicer flag is taken
			// from isSlicer only at creation.
			if(_queryChunk == null) {
				_queryChunk = new QueryChunk();
				_queryChunk.slicer = isSlicer;
			}
			qh.queryChunk = _queryChunk;
			qh.displayModeEnum = _modeSrc;
			setExpandCollapseDirection(qh);
			if(propertyFilterRuleL != null && propertyFilterRuleL.Count > 0) {
				qh.propertyFilterRules = propertyFilterRuleL.ToArray();
			} else {
				qh.propertyFilterRules = null;
			}
			qh.enablePropertyFilters = usePropertyFiltering;
			List<QueryMemberTreeNode> nodes = new List<QueryMemberTreeNode>();
			if(dictRuleType != null && dictRuleType.Count > 0) {
				MemberSelectionHierarchyRule hierarchyRule = new MemberSelectionHierarchyRule();
				// Parallel arrays filled in dictionary enumeration order, so index i pairs a
				// member id with its rule. Entries 42→r1 and 7→r2 give ids [42,7] and types
				// [r1,r2].
				hierarchyRule.memberIds = new int[dictRuleType.Count];
				hierarchyRule.memberSelectionRuleTypes = new int[dictRuleType.Count];
				hierarchyRule.dimensionTypeID = qh.getDimTypeId(cube);
				int i = 0;
				foreach (KeyValuePair<int, int> entry in dictRuleType) {
					hierarchyRule.memberIds[i] = entry.Key;
					hierarchyRule.memberSelectionRuleTypes[i] = entry.Value;
					i++;
				}
				List<QueryMember> queryMembers = qh.setMemberSelectionHierarchyRules(cube, hierarchyRule);
				qh.members = queryMembers.ToArray();
				foreach (QueryMember qm in queryMembers) {
					Member member = _hierarchy.getMember(qm.getMemberId(_hierarchy));
					string rule = Helper.getRule(qm);
					int ruleIndex;
					// ruleIndex receives the position of the matching label in dataArray, which
					// the node keeps for its icon.
					string label = getMemberRuleFromOptionsValue(rule, out ruleIndex, dataArray);
					// The label is the member's display string in the current mode, then
					// Character_Space, Character_LeftParen, the rule label and
					// Character_RightParen.
					label = MetaDataEntity.getDisplayString(member.DTO, _modeSrc, Constants.Character_Null) + Constants.Character_Space + Constants.Character_LeftParen + label + Constants.Character_RightParen;
					nodes.Add(new QueryMemberTreeNode(qm, member, label, ruleIndex));
				}
				qmtns = nodes.ToArray();
				// qmtns is already filled when this returns null for a non-navigable state.
				if(!isValidNavigableState(qh.getMainBlockDisplayHierarchy(_cube, opi))) {
					return null;
				}
				return qh;
			}
			qh.members = null;
			qmtns = null;
			return qh;
		}//getQueryHierarchyFromSelectionState
		
		// Following handler is called when the dest TreeView node is fully displayed for the first time 
		private void tvDest_Invalidated(object sender, InvalidateEventArgs e) {
			// Raised on every invalidation of the preview. An empty preview reports invalid output
			// and any node reports valid, so listeners can get the same notice repeatedly.
			if (tvDest.Nodes == null ||  tvDest.Nodes.Count < 1) {
				OnChangeOutputInvalid(EventArgs.Empty);				
				return;
			} 
			OnChangeOutputValid(EventArgs.Empty);
		}//tvDest_Invalidated
		
		/// <summary>
		/// A disabled source tree also disables Clear All and Find, and its background is set to
		/// the Control color.
		/// </summary>
		private void treeViewSrc_EnabledChanged(object sender, EventArgs e) {
			if(treeViewSrc.Enabled==true){
				treeViewSrc.BackColor = SystemColors.Window;
			}else{
				treeViewSrc.BackColor = SystemColors.Control;
			}
			btnClearAll.Enabled=treeViewSrc.Enabled;
			btnFind.Enabled=treeViewSrc.Enabled;
		}// treeViewSrc_EnabledChanged
		
		private void tvDest_EnabledChanged(object sender, EventArgs e) {
			if(tvDest.Enabled==true){
				tvDest.BackColor = SystemColors.Window;
			}else{
				tvDest.BackColor = SystemColors.Control;
			}
		}//tvDest_EnabledChanged

		/// <summary>
		/// Stores the new filter. In all-members mode it saves the visible preview members,
		/// rebuilds through clearAllRules and restores that display state. In rules mode it
		/// refreshes the preview from the current rules.
		/// </summary>
		private void cbVirtualChildren_CheckedChanged(object sender, System.EventArgs e) {
			setVcFilter();
			if(rbAllMembers.Checked){
				this._displayMembers = this.getDisplayMemberArray(true);
				this.clearAllRules();
				if(this._displayMembers != null){
					this.showDisplayState(tvDest.Nodes);
				}
			}else{
				updateTVDest();
			}
		}
		/// <summary>
		/// method protecting the maintenance of the vcFilter member variable
		/// </summary>
		private void setVcFilter() {
			// Checked means virtual children are shown, so the filter is the inverse. It is also
			// written to _queryHierarchy when there is one.
			this._vcFilter = !cbVirtualChildren.Checked;
			if(_queryHierarchy != null){
				_queryHierarchy.vcFilter = this._vcFilter;
			}
			
		}//setVcFilter

		/// <summary>
		/// Convenience method for the next class whose destination may change frequently.
		/// </summary>
		/// <returns></returns>
		public bool anyDestinationNodes(){
			if (tvDest.Nodes == null ||  tvDest.Nodes.Count < 1) {
				return false;
			} 
			return true;
		}//anyDestinationNodes

		/// <summary>
		/// Read by initShow, initShowForecast and the source tree handlers. A change after initShow
		/// affects only later events and later initShow calls.
		/// </summary>
		public bool IsBy {
			get { return this._isBy; }
			set { this._isBy = value; }
		}

		public bool isByVariable() {
			return this.cbByVar.Checked;
		}

		public void setByVariable(bool chk) {
			this.cbByVar.Checked = chk;
		}

		/// <summary>
		/// Returns the value just assigned.
		/// </summary>
		public bool enableByVariable(bool bEnable) {
			return this.cbByVar.Enabled = bEnable;
		}
		
		public MetaDataEntity.DisplayMode getDisplayMode(){
			return this._modeSrc;
		}

	   private void tvDest_AfterSelect(object sender, TreeViewEventArgs e) {
		 // Resolves the parent of the selected member in the preview's display hierarchy. The
		 // getChildren call after it exists for the cache loading described in the comment below.
		 Member member = ((MemberTreeNode)e.Node).member;
		 int parentId = -1;
		 QueryHierarchy qh = initQueryHierarchyFromStateArrays();
		 if(qh == null){
			 return;
		 }
		 Hierarchy hier = qh.getMainBlockDisplayHierarchy(cube,opi);
		 parentId = hier.getParent(member.Id);
		 //Call the getChildren to preload the cache if cache miss. 
		 //cache miss due to this is because the drilled member has only child memebers will
		 //load in descending direction and does nothing in the ascending direction.
		 //so parents of this member are cache miss. To prevent this cache miss, we call the get children.
		 List<int> children = hier.getChildren(parentId);
	}
		/// <summary>
		/// Forces virtual children on, so later rebuilt hierarchies get vcFilter false, and hides
		/// both the virtual-children box and the totals box.
		/// </summary>
		public override void hideVCFilterAndQHReversed() {
			cbVirtualChildren.Checked = true;
			cbVirtualChildren.Visible = false;
			cbTotalsAtBottom.Visible = false;
		}

		private void cbByVar_CheckedChanged(object sender, System.EventArgs e) {
		
		}//cbByVar_CheckedChanged
	}
}
