/*
 * Hosts a two-tree member selection panel: the user checks members in the left tree (treeViewSrc)
 * and picks an include rule for each in cbInclude, and the right tree (tvDest) previews the
 * members those rules resolve to. Each check or rule change is written into the inherited
 * dictRuleType, keyed by member id; maintainTVDisplayState then builds a QueryHierarchy from that
 * state and reloads the preview, reopening the branches that were expanded. A rule travels as a
 * three-character string made of an include-self digit, a descendant digit and a rollup digit, and
 * it maps to a combo index, an icon index and a caption. initShow must run before the panel is
 * used: it loads both trees, restores saved rules with handlers detached, and chooses between
 * rules mode and all-members mode. Both trees load lazily through helper objects, and each helper
 * must be given the current display mode whenever the labels change.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class ForecastMemberSelectionPanel : BaseMemberSelectionPanel, FindSourceInterface
    {
        #region Control Variables & Setup
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Rule captions in combo order: member, children, leaves, no member, no rule. Each
        /// caption's index is also the rule index used by updateRule, by the icon helpers and by
        /// the images in ilDrawItem, so reordering the array breaks all of them.
        /// </summary>
        private string[] dataArray;
        private ResourceManager _rmT;
        private System.Windows.Forms.ContextMenu contextMenu1;
        /// <summary>
        /// Last rule other than no rule that was committed in cbInclude. It starts at 0, so a newly
        /// checked node with no stored rule gets the member rule.
        /// </summary>
        private int Rule_Last_Selected;
        /// <summary>
        /// Set in treeViewSrc_OnAfterCheck just before that handler assigns Checked itself. The
        /// next BeforeCheck clears the flag and cancels that change.
        /// </summary>
        private bool cancelCheckEvent;
        /// <summary>
        /// The find dialog opened most recently, kept so closeFindDialog can close it. Each click
        /// of btnFind replaces it with a new dialog.
        /// </summary>
        private FindDialog _fDlg;
        private System.Windows.Forms.Splitter splitter1;
        private ToolTip toolTip1;
        private ImageList ilAccount;
        private ImageList ilAdjustment;
        private ImageList ilAnalysis;
        private ImageList ilCurrency;
        private ImageList ilOrganization;
        private ImageList ilCustom;
        private ImageList imageList1;
        /// <summary>
        /// The rule combo has five entries. Index 4 is both the last entry and the no-rule entry,
        /// so the three constants with value 4 all name the same combo slot.
        /// </summary>
        protected const int Rule_Size_Forecast = 5;
        protected const int Rule_Last_Index_Forecast = 4;
        protected const int Rule_None_Index_Forecast = 4;
        protected const int Rule_Icon_Disable_Forecast = 4;
        private ImageList ilDrawItem;
        private ImageList ilSrcDefault;
        private ImageList ilFrequency;
        private ImageList ilTrader;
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
        private CheckBox cbVirtualChildren;
        private ComboBox cbInclude;
        private Label lblSelection;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private ImageList ilTime;
        /// <summary>
        /// Each tree has its own lazy-loading helper attached to its BeforeExpand event. Whenever a
        /// tree is reloaded, its helper must get the new hierarchy, cube and display mode through
        /// updateParams, or later expansions fetch members with the old settings.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperDestTV = new Helper.LazyLoadingTreeViewHelper();
        /// <summary>
        /// Stored by initShow so that clearAllRules can detach the same handlers and disable the
        /// source tree again after it rebuilds the tree.
        /// </summary>
        private bool _disableRuleSelection;

        /// <summary>
        /// Icon for a node without a rule of its own when isChildrenRules reports rules among its
        /// child nodes; see treeViewSrc_OnBeforeCheck.
        /// </summary>
        protected override int Node_Icon_Rule
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Icon for a node with no rule, chosen wherever the rule string is "-100" or unrecognised.
        /// </summary>
        protected override int Node_Icon_NoRule
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Offset added by getParentRuleIconFromOptionString for a children rule: rule icons 0–3
        /// become 6–9, which fits the ten images loaded into each source image list.
        /// </summary>
        protected override int Icon_Rule_Index_Modifer
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// Setup runs in order: InitializeComponent creates the controls, the resource manager then
        /// supplies the captions for both combos, and InitEventHandlers runs only after the combos
        /// have been filled.
        /// </summary>
        public ForecastMemberSelectionPanel()
        {
            mspType = Constants.MSPType.Hierarchical;

            InitializeComponent();
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);

            // The fill order must match the rule index constants: entry 4 is the slot that
            // Rule_None_Index_Forecast refers to.
            dataArray = new string[(Rule_Size_Forecast)];
            dataArray[0] = _rmT.GetString("FMSMemberSelectRuleMember");
            dataArray[1] = _rmT.GetString("FMSMemberSelectRuleChildren");
            dataArray[2] = _rmT.GetString("FMSMemberSelectRuleLeaf");
            dataArray[3] = _rmT.GetString("FMSMemberSelectRuleNoMember");
            dataArray[4] = _rmT.GetString("FMSMemberSelectRuleNoRule");

            // With dataArray as its data source, the combo lists these five captions.
            cbInclude.DataSource = dataArray;

            // cbMode_SelectedIndexChanged maps items back to display modes by position in this
            // order: code, name, description, code and name, code and description, then the
            // optional ID and description at index 5.
            cbMode.Items.AddRange(new object[] {
                _rmT.GetString("FMSMemberSelectCBoxCode"),
				_rmT.GetString("FMSMemberSelectCBoxName"),
				_rmT.GetString("FMSMemberSelectCBoxDescription"),
				_rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
				_rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")
            });

            // Only populate the ID/Description if the eManager AdvancedMemberLabelingMode setting
            // is enabled
            if (Global.AdvancedMemberLabelingMode)
            {
                cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
            }

            // make sure we stay in synch with the combo box items
            _modeSrc = MetaDataEntity.DisplayMode.Name;
            // The virtual-children box starts hidden; initShow sets only its checked and enabled
            // state.
            cbVirtualChildren.Visible = false;
            InitEventHandlers();
            // Every invalidation of the preview tree raises the output-valid or output-invalid
            // event again, chosen by whether the tree has nodes.
            tvDest.Invalidated += new InvalidateEventHandler(tvDest_Invalidated);
            // The two EnabledChanged handlers grey out a disabled tree. The source tree's handler
            // also makes the Clear All and Find buttons follow that tree's enabled state.
            treeViewSrc.EnabledChanged += new EventHandler(treeViewSrc_EnabledChanged);
            tvDest.EnabledChanged += new EventHandler(tvDest_EnabledChanged);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the image lists and the tooltip that InitializeComponent registered
            // with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // This method is called by the constructor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastMemberSelectionPanel));
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.cbByVar = new System.Windows.Forms.CheckBox();
            this.cbVirtualChildren = new System.Windows.Forms.CheckBox();
            this.cbInclude = new System.Windows.Forms.ComboBox();
            this.lblSelection = new System.Windows.Forms.Label();
            this.ilAccount = new System.Windows.Forms.ImageList(this.components);
            this.ilAnalysis = new System.Windows.Forms.ImageList(this.components);
            this.ilAdjustment = new System.Windows.Forms.ImageList(this.components);
            this.ilCurrency = new System.Windows.Forms.ImageList(this.components);
            this.ilOrganization = new System.Windows.Forms.ImageList(this.components);
            this.ilCustom = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ilDrawItem = new System.Windows.Forms.ImageList(this.components);
            this.ilSrcDefault = new System.Windows.Forms.ImageList(this.components);
            this.ilFrequency = new System.Windows.Forms.ImageList(this.components);
            this.ilTrader = new System.Windows.Forms.ImageList(this.components);
            this.ilTime = new System.Windows.Forms.ImageList(this.components);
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.propertyRulesPanel = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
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
            // 
            // splitContainer3
            // 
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
            this.treeViewSrc.CheckBoxes = true;
            this.treeViewSrc.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.treeViewSrc, "treeViewSrc");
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
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Delete.gif");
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
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Name = "lblPreview";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.cbMode);
            this.panel2.Controls.Add(this.cbTotalsAtBottom);
            this.panel2.Controls.Add(this.tvDest);
            this.panel2.Controls.Add(this.lblMode);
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
            this.tvDest.ContextMenu = this.contextMenu1;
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
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClearAll);
            this.panel1.Controls.Add(this.btnFind);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Click += new System.EventHandler(this.btn_ClearAll_Click);
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.splitter1);
            this.Name = "ForecastMemberSelectionPanel";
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
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Init Methods
        /// <summary>
        /// Must remain the exact mirror of DisableEventHandlers. Callers detach the handlers,
        /// change trees or radios in code, then call this. Calling it twice without a detach in
        /// between subscribes every handler twice.
        /// </summary>
        private void InitEventHandlers()
        {
            this.treeViewSrc.AfterSelect += new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.cbInclude.SelectionChangeCommitted += new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
            this.cbInclude.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbInclude_DrawItem);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            this.treeViewSrc.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
            this.treeViewSrc.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            this.cbInclude.EnabledChanged += new EventHandler(cbInclude_EnabledChanged);
            this.rbRules.CheckedChanged += new System.EventHandler(this.rbRules_CheckedChanged);
            this.rbAllMembers.CheckedChanged += new System.EventHandler(this.rbAllMembers_CheckedChanged);

            // The lazy helpers handle BeforeExpand, so they load the children of a node when it is
            // first expanded.
            this.treeViewSrc.BeforeExpand += new TreeViewCancelEventHandler(lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
            this.tvDest.BeforeExpand += new TreeViewCancelEventHandler(lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so calling this while handlers
        /// are already off does no harm.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
            this.cbInclude.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(this.cbInclude_DrawItem);
            this.contextMenu1.Popup -= new System.EventHandler(this.contextMenu1_Popup);
            this.treeViewSrc.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
            this.treeViewSrc.BeforeCheck -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            this.cbInclude.EnabledChanged -= new EventHandler(cbInclude_EnabledChanged);
            this.rbRules.CheckedChanged -= new System.EventHandler(this.rbRules_CheckedChanged);
            this.rbAllMembers.CheckedChanged -= new System.EventHandler(this.rbAllMembers_CheckedChanged);

            this.treeViewSrc.BeforeExpand -= new TreeViewCancelEventHandler(lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
            this.tvDest.BeforeExpand -= new TreeViewCancelEventHandler(lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
        }

        /// <summary>
        /// Called by the base class around its own edits of the source tree. Only the source tree's
        /// select and check handlers are affected; the combo and radio handlers stay attached.
        /// </summary>
        protected override void disableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.treeViewSrc.BeforeCheck -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }

        protected override void enableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect += new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.treeViewSrc.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }
        #endregion

        #region Rules Methods
        /// <summary>
        /// The combo index and the icon index are equal except for no rule. Index 4 maps to
        /// Node_Icon_NoRule (5) because icon 4 is Node_Icon_Rule. Example: leaves (2) gives icon 2;
        /// no rule (4) gives icon 5.
        /// </summary>
        protected int getNodeIconIndexFromRuleIndex(int ruleIndex)
        {
            int nodeIconIndex;
            if (ruleIndex == Rule_None_Index_Forecast)
            {
                nodeIconIndex = Node_Icon_NoRule;
            }
            else
            {
                nodeIconIndex = ruleIndex;
            }
            return nodeIconIndex;
        }

        /// <summary>
        /// Reads the node's rule from dictRuleType, where a missing entry counts as "-100", then
        /// sets the node's icon, check state and Tag. Example: a stored children rule yields "011",
        /// so the node gets ImageIndex 1 and is checked.
        /// </summary>
        protected override void setRuleIconFromOptionArrays(MemberTreeNode tn)
        {
            string rule = "-100";
            if (dictRuleType.ContainsKey(tn.member.Id))
            {
                bool isChildrenRule;
                QueryHierarchy.IncludeLeavesRollups rollupRule, descRule;
                // getIncludeVariables splits the stored rule type into its parts, and
                // Helper.getRule joins them back into the three-character string that the switch
                // below matches.
                QueryHierarchy.getIncludeVariables(dictRuleType[tn.member.Id], out isChildrenRule, out descRule, out rollupRule);

                rule = Helper.getRule(isChildrenRule, descRule, rollupRule);
            }

            switch (rule)
            {
                case "100":
                    {
                        tn.ImageIndex = 0;
                        tn.Checked = true;
                        break;
                    }
                case "011":
                    {
                        tn.ImageIndex = 1;
                        tn.Checked = true;
                        break;
                    }
                case "002":
                    {
                        tn.ImageIndex = 2;
                        tn.Checked = true;
                        break;
                    }
                case "000":
                    {
                        tn.ImageIndex = 3;
                        tn.Checked = true;
                        break;
                    }
                case "-100":
                    {
                        tn.ImageIndex = Node_Icon_NoRule;
                        tn.Checked = false;
                        break;
                    }
                default:
                    {
                        tn.ImageIndex = Node_Icon_NoRule; 
                        tn.Checked = false;
                        break;
                    }
            }//switch

            // Copying the icon to SelectedImageIndex keeps the rule icon visible when the node is
            // selected.
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = rule;
        }

        /// <summary>
        /// Picks the icon for a rule string, shifted by Icon_Rule_Index_Modifer when isChildrenRule
        /// is true. Example: "002" gives 2, or 2 + 6 = 8 for a children rule. "-100" and unknown
        /// strings always give Node_Icon_NoRule, with no shift.
        /// </summary>
        protected override int getParentRuleIconFromOptionString(string optionString, bool isChildrenRule)
        {
            int imageIndex;
            if (isChildrenRule)
            {
                imageIndex = Icon_Rule_Index_Modifer;
            }
            else
            {
                imageIndex = 0;
            }
            switch (optionString)
            {
                case "100":
                    {                        
                        return imageIndex;
                    }
                case "011":
                    {                        
                        return (1 + imageIndex);
                    }
                case "002":
                    {                        
                        return (2 + imageIndex);
                    }
                case "000":
                    {                        
                        return (3 + imageIndex);
                    }
                case "-100":
                    {
                        return Node_Icon_NoRule;
                    }
                default:
                    {
                        return Node_Icon_NoRule;
                    }
            }//switch
        }

        /// <summary>
        /// For this panel the index sits one step off from the combo: no rule ("-100") maps to
        /// index 4, and any unmatched rule maps to 5. dataArray has Rule_Size_Forecast (5) entries,
        /// so text index 5 is used only when the caller passes a longer array; otherwise the
        /// no-rule text is returned.
        /// </summary>
        protected override string getMemberRuleFromOptionsValue(string rule, out int imgIndex, string[] dataArray)
        {
            switch (rule)
            {
                case "100":
                    {                        
                        imgIndex = 0;
                        return dataArray[0];
                    }
                case "011":
                    {                        
                        imgIndex = 1;
                        return dataArray[1];
                    }
                case "002":
                    {                        
                        imgIndex = 2;
                        return dataArray[2];
                    }
                case "000":
                    {                        
                        imgIndex = 3;
                        return dataArray[3];
                    }
                case "-100":
                    {                        
                        imgIndex = 4;
                        return dataArray[4];
                    }
                default:
                    {                        
                        // The dataArray used here is the parameter, which hides the field;
                        // getQueryHierarchyFromSelectionState passes the field.
                        imgIndex = 5;
                        return dataArray.Length > 5 ? dataArray[5] : dataArray[Rule_None_Index_Forecast];
                    }
            }//switch
        }

        /// <summary>
        /// Sets cbInclude.SelectedIndex as a side effect and also returns it. Because the index is
        /// set in code, SelectionChangeCommitted does not fire and no rule is rewritten. Missing
        /// and unrecognised rules both end on index 4, no rule.
        /// </summary>
        private int getComboSelectionFromRuleDict(MemberTreeNode tn)
        {
            string rule = "-100";
            if (dictRuleType.ContainsKey(tn.member.Id))
            {
                bool isChildrenRule;
                QueryHierarchy.IncludeLeavesRollups rollupRule, descRule;
                QueryHierarchy.getIncludeVariables(dictRuleType[tn.member.Id], out isChildrenRule, out descRule, out rollupRule);
                rule = Helper.getRule(isChildrenRule, descRule, rollupRule);
            }

            switch (rule)
            {
                case "100":
                    {
                        cbInclude.SelectedIndex = 0;                        
                        break;
                    }
                case "011":
                    {
                        cbInclude.SelectedIndex = 1;                        
                        break;
                    }
                case "002":
                    {
                        cbInclude.SelectedIndex = 2;                        
                        break;
                    }
                case "000":
                    {
                        cbInclude.SelectedIndex = 3;                        
                        break;
                    }
                case "-100":
                    {
                        cbInclude.SelectedIndex = 4;                        
                        break;
                    }
                default:
                    {
                        cbInclude.SelectedIndex = 4;                        
                        break;
                    }
            }//switch
            return cbInclude.SelectedIndex;
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Runs the full initShow, then locks the panel in rules mode with both radios disabled. If
        /// initShow chose all-members mode, setting rbRules here raises rbRules_CheckedChanged,
        /// which empties the preview and enables the source tree.
        /// </summary>
        public void initShowForecast(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            initShow(disableRuleSelection, showPropertyMemberSelection, showMemberReorder);
            rbAllMembers.Checked = false;
            rbAllMembers.Enabled = false;

            this.rbRules.Checked = true;
            this.rbRules.Enabled = false;
        }

        /// <summary>
        /// The two-flag overload, with member reorder off.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            initShow(disableRuleSelection, showPropertyMemberSelection, false);
        }

        /// <summary>
        /// base.initShow must come first, because every later step reads _hierarchy and
        /// _queryHierarchy.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            _disableRuleSelection = disableRuleSelection;
            base.initShow(disableRuleSelection, showPropertyMemberSelection, showMemberReorder);

            // when the hierarchy is of type analysis and has attributes defined to it,
            // then we want to ensure that the members tab gets removed...
            if (_hierarchy != null && _hierarchy.isFlatDimensionType())
            {
                // Flat dimension types hide the rule combo and its label, the virtual-children box
                // and the totals box.
                initShowForAnalysisWithProperties(disableRuleSelection, showPropertyMemberSelection);
            }

            setImageIndexFromDimensionTypeRole(_hierarchy.dimensionTypeRole);

            // Kept disabled until treeViewSrc_OnAfterSelect enables it for a selected node that
            // has a rule.
            cbInclude.Enabled = false;
            _modeSrc = _queryHierarchy.displayModeEnum;
            cbTotalsAtBottom.Checked = _queryHierarchy.isReversed();
            _vcFilter = _queryHierarchy.vcFilter;
            // vcFilter true means virtual children are filtered out, so the box shows the inverse:
            // vcFilter false leaves it checked.
            if (_vcFilter == false)
            {
                cbVirtualChildren.Checked = true;
            }
            else
            {
                cbVirtualChildren.Checked = false;
            }

            // For non-virtual-child types the box is disabled. Otherwise it is enabled only when
            // hasVirtualChildren finds a virtual member; with none it is unchecked and disabled.
            if (_hierarchy.isNonVirtualChildDimensionType())
            {
                cbVirtualChildren.Enabled = false;
            }
            else if (hasVirtualChildren())
            {
                cbVirtualChildren.Enabled = true; // don't enable or disable if no virtual children
            }
            else
            {
                cbVirtualChildren.Checked = false;
                cbVirtualChildren.Enabled = false;
            }

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();

            // If loading fails, the source tree shows a single error text node and is disabled,
            // and the rest of the setup, including the preview, is skipped.
            if (!init(false))
            {
                treeViewSrc.Nodes.Add(_rmT.GetString("FMSTCErrorNoInfo"));
                treeViewSrc.EndUpdate();
                treeViewSrc.Enabled = false;
                return;
            }
            // Handlers are detached while saved rules are painted into the tree, so the checks
            // that initDisplayRulesState sets do not run the check handlers, which would rewrite
            // dictRuleType and rebuild the preview for each node. They stay detached while the
            // radios are set below, so those assignments do not call clearAllRules.
            DisableEventHandlers();
            initDisplayRulesState(treeViewSrc.Nodes);
            treeViewSrc.EndUpdate();

            // if this is a Time Selection Panel, it requires at least one selection
            // so we don't check if radio buttons are enabled.
            bool isTimePanel = this.Parent.GetType() == typeof(MemberRuleTime);
            bool disabledSelectEvent = false;
            // if both rules and all members are disabled 
            // then just show the rules
            if (!(rbAllMembers.Enabled || rbRules.Enabled))
            {
                treeViewSrc.Enabled = true;
                // if all are disabled and there is no selection,
                // then throw a message because all output will be invalid since treeviews are disabled
                if (!isAnyNodeChecked(treeViewSrc.Nodes))
                {
                    if (isTimePanel)
                    {
                        disabledSelectEvent = true;
                        OnChangeOutputInvalid(EventArgs.Empty);
                    }
                    else
                    {
                        rbAllMembers.Checked = true;
                        rbRules.Checked = false;
                        treeViewSrc.Enabled = this.rbRules.Checked;
                    }
                }
                else
                {
                    rbRules.Checked = true;
                    rbAllMembers.Checked = false;
                    treeViewSrc.Enabled = this.rbRules.Checked;
                }
            }
            else
            {
                if (isAnyNodeChecked(treeViewSrc.Nodes))
                {
                    rbAllMembers.Checked = false;
                    rbRules.Checked = true;
                    treeViewSrc.Enabled = this.rbRules.Checked;
                }
                else
                {
                    rbAllMembers.Checked = true;
                    rbRules.Checked = false;
                    treeViewSrc.Enabled = this.rbRules.Checked;
                }
            }

            changeModeComboBox(_modeSrc, cbMode);
            InitEventHandlers();

            treeViewSrc.BeginUpdate();
            if (_selectedMember != null)
            {
                bool success = false;
                // Expands the lazily loaded source tree down to _selectedMember. The callee sets
                // success; this method does not read it.
                drillLazyLoadedTree(_selectedMember, ref success, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);              // move to the selected node if there is one                
            }
            treeViewSrc.EndUpdate();

            // Detaches only the select handlers and the combo commit handler. The check handlers
            // stay attached, but the tree is disabled.
            if (disableRuleSelection)
            {
                this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
                this.cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                treeViewSrc.Enabled = false;
                cbInclude.Enabled = false;
                btnClearAll.Enabled = false;
                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
                cbVirtualChildren.Enabled = false;
            }

            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();

            // Skipped for a time panel with no selection, so the preview stays empty.
            if (!disabledSelectEvent)
            {
                // h is used only for the validity checks; the tree below is filled from a second
                // call to getMainBlockDisplayHierarchy.
                QueryHierarchy.DisplayHierarchy h = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);

                if (h == null || !isValidNavigableState(h))
                {
                    tvDest.Nodes.Clear();
                }
                else if (!_queryHierarchy.hasMainBlock())
                {
                    tvDest.Nodes.Clear();
                }
                else
                {
                    QueryHierarchy.DisplayHierarchy dh = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);
                    Model.Global.DebugMessage("Lazy loading the destination tree", Model.Global.DebugMessageLevel.Dev);
                    dh.getMembersAsTree(tvDest.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(2, 0, 0, true, null));

                    // Points the preview's lazy helper at the hierarchy just loaded, so expanding
                    // preview nodes fetches from it.
                    lazyLoadingTvHelperDestTV.updateParams(dh, cube, _modeSrc, this);
                }
            }

            // if no input was passed in, then select the topnode.
            if (_displayMembers != null)
            {
                showDisplayState(tvDest.Nodes);
            }
            else
            {
                foreach (TreeNode tn in tvDest.Nodes)
                {
                    tn.Expand();
                }
                if (tvDest.Nodes.Count > 0)
                {
                    tvDest.TopNode = tvDest.Nodes[0];
                }
            }

            tvDest.EndUpdate();

            // Runs after EndUpdate, over the nodes loaded so far. Nodes that lazy loading adds
            // later are updated again when the preview is next rebuilt.
            getSpecialDimensionIcons(tvDest.Nodes);
            cbTotalsAtBottom.Enabled = true;

            // Frozen cells lock both trees, the rule combo, the clear button, the totals box and
            // the radios, whatever the other flags say.
            if (_freezeCells)
            {
                this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
                this.cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                treeViewSrc.Enabled = false;
                tvDest.Enabled = false;
                cbInclude.Enabled = false;
                btnClearAll.Enabled = false;
                cbTotalsAtBottom.Enabled = false;
                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
            }

            // With no node selected in the source tree, there is no node a rule could apply to.
            if (treeViewSrc.SelectedNode == null)
            {
                cbInclude.Enabled = false;
            }

            toolTip1.SetToolTip(this.btnFind, this._rmT.GetString("FMSToolTipFind"));
            toolTip1.SetToolTip(this.btnClearAll, this._rmT.GetString("FMSToolTipClearAll"));

            // The property rule panel is shown only when property selection is requested and the
            // hierarchy is a server hierarchy with member properties; in every other case it is
            // removed.
            if (showPropertyMemberSelection && _hierarchy != null && _hierarchy.isServer())
            {
                if (_hierarchy.hasMemberProperties())
                {
                    if (_queryHierarchy.propertyFilterRules != null && _queryHierarchy.propertyFilterRules.Length > 0)
                    {
                        // copy all the property filters over
                        propertyFilterRuleL = new List<PropertyFilterRule>();
                        for (int i = 0; i < _queryHierarchy.propertyFilterRules.Length; i++)
                        {
                            // The list is built from Clone results instead of holding the query
                            // hierarchy's array; getQueryHierarchyFromSelectionState later writes
                            // the list out as the new rule array.
                            propertyFilterRuleL.Add((PropertyFilterRule)_queryHierarchy.propertyFilterRules[i].Clone());
                        }
                    }
                    else
                    {
                        propertyFilterRuleL = new List<PropertyFilterRule>();
                    }

                    propertyRulesPanel.Controls.Clear();
 
                    // The property panel receives this panel, the lock flags and the shared
                    // propertyFilterRuleL list it edits.
                    PropertyBasedMemberSelection propertyRulesSelectionPanel = new PropertyBasedMemberSelection(this, disableRuleSelection, _freezeCells, propertyFilterRuleL, _hierarchy);
                    propertyRulesPanel.Controls.Add(propertyRulesSelectionPanel);
                    propertyRulesSelectionPanel.Dock = DockStyle.Fill;
                    
                    // Added again only if an earlier initShow removed it, so the panel is never
                    // added twice.
                    if (!splitContainer1.Panel1.Controls.Contains(propertyRulesPanel))
                    {
                        this.splitContainer1.Panel1.Controls.Add(propertyRulesPanel);
                    }
                }
                else
                {
                    this.splitContainer1.Panel1.Controls.Remove(propertyRulesPanel);
                }

            }
            else
            {
                this.splitContainer1.Panel1.Controls.Remove(propertyRulesPanel);
            }
        }

        /// <summary>
        /// A null text keeps the current caption. The box is always made visible, which undoes the
        /// hiding done by initShowForAnalysisWithProperties or hideVCFilterAndQHReversed.
        /// </summary>
        public override void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
            if (s != null)
            {
                cbTotalsAtBottom.Text = s;
            }

            cbTotalsAtBottom.Visible = true;
            cbTotalsAtBottom.Enabled = enabled;
        }

        public override bool isTotalsBoxChecked()
        {
            return cbTotalsAtBottom.Checked;
        }

        private void initShowForAnalysisWithProperties(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            lblSelection.Visible = false;
            cbInclude.Visible = false;
            cbVirtualChildren.Visible = false;
            cbTotalsAtBottom.Visible = false;
        }

        /// <summary>
        /// Checks to see if this hierarchy has members that are virtual
        /// </summary>
        private bool hasVirtualChildren()
        {

            // Returns false for a null hierarchy or an empty member list, and true at the first
            // member whose isVirtual is true.
            if (_hierarchy == null)
            {
                return false;
            }
            Member[] memA = _hierarchy.getMembers(true, false);
            if (memA == null || memA.Length < 1)
            {
                return false;
            }
            foreach (Member mem in memA)
            {
                if (mem.isVirtual())
                {
                    return true;
                }
            }

            return false;

        }

        /// <param name="isClearing">Set to true when there is a clear event and we only want the hierarchy</param>
        private bool init(bool isClearing)
        {
            // Loads the top of the source tree, wires its lazy helper, clears dictRuleType and,
            // unless clearing, reloads rules from the query hierarchy. Returns false when the tree
            // is still empty; initShow then shows the error node, while clearAllRules ignores the
            // result.
            if (treeViewSrc.Nodes == null)
            {
                return false;
            }
            Model.Global.DebugMessage("Lazy loading the source tree", Model.Global.DebugMessageLevel.Dev);
            // Member strings for code and name and for ID and description are fetched for the
            // whole hierarchy before the tree is built.
            _hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.CodeAndName);
            _hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.IdAndDescription);
            long tier = 2;
            _hierarchy.getMembersAsTree(treeViewSrc.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(1, tier, 0, true, null));
            // UpdateIcons on the source helper gives nodes loaded on expand their rule icons; the
            // preview helper has it turned off below.
            lazyLoadingTvHelperSrcTV.UpdateIcons = true;
            lazyLoadingTvHelperSrcTV.updateParams(_hierarchy, cube, _modeSrc, tier, this);

            if (treeViewSrc.Nodes.Count < 1)
            {
                return false;
            }
            lazyLoadingTvHelperDestTV.UpdateIcons = false; // don't UpdateIcons for the destination tree

            // With isClearing true, as in clearAllRules, the method ends with no rules at all.
            dictRuleType.Clear();


            if (!isClearing)
            {
                initStateArraysFromQueryHierarchy();
            }


            return true;

        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets a new QueryHierarchy instance built from the existing selection state
        /// </summary>
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {
            return initQueryHierarchyFromStateArrays();
        }

        /// <summary>
        /// Creates a new querychunk and initializes the querychunk based on the treeviews and images associated with the listing window into a Queryhierarchy object
        /// </summary>
        public override QueryHierarchy initQueryHierarchyFromStateArrays()
        {
            // After the base builds the hierarchy, vcFilter is set to the inverse of the
            // virtual-children box: checked means virtual children are kept.
            QueryHierarchy qh = base.initQueryHierarchyFromStateArrays();
            if (qh != null)
            {
                // set any specific information here
                qh.vcFilter = !(cbVirtualChildren.Checked);
            }

            return qh;
        }

        public override void setExpandCollapseDirection(QueryHierarchy qh)
        {
            // A checked totals box sets the "before" direction; unchecked sets "after".
            if (this.cbTotalsAtBottom.Checked)
            {
                qh.expandCollapseDirection = Model.Constants.QueryHierarchy_expandCollapseDirection_before;
            }
            else
            {
                qh.expandCollapseDirection = Model.Constants.QueryHierarchy_expandCollapseDirection_after;
            }
        }

        /// <summary>
        /// Both flat lists come from the preview tree, either every node or only the visible ones.
        /// </summary>
        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(tvDest.Nodes);
        }

        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            return getVisibleNodesAsFlatList(tvDest.Nodes);
        }

        /// <summary>
        /// Get all the tree nodes from the source tree.
        /// </summary>
        public MemberTreeNode[] getTreeNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(this.treeViewSrc.Nodes);
        }

        public Member[] resolvedMembers()
        {
            return getAllMembers(tvDest.Nodes);
        }
        /// <summary>
        /// With leavesOnly, the result comes from _queryHierarchy and _cube rather than from the
        /// nodes in tvDest.
        /// </summary>
        public Member[] resolvedMembers(bool leavesOnly)
        {
            if (!leavesOnly)
            {
                return resolvedMembers();
            }
            else
            {
                return _queryHierarchy.getNavigableLeafMembersFlat(_cube, opi);
            }
        }

        #endregion
        #region Event Methods

        /// <summary>
        /// Handles a rule picked by the user for the selected node. updateRule changes only an
        /// existing dictRuleType entry, so for an unchecked node the pick shows only in its icon
        /// and Tag until the node is checked. The preview is rebuilt before the icons change, but
        /// from the rule dictionary, which is already updated. Without a cube the method returns
        /// before touching any icons.
        /// </summary>
        private void cbInclude_OnSelectionChangeCommitted(object sender, EventArgs e)
        {

            this.Cursor = Cursors.WaitCursor;
            string se = updateRule(memIdFromSelectedNode(treeViewSrc, null));

            if (this.cube == null)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            maintainTVDisplayState(false);

            treeViewSrc.BeginUpdate();
            // Choosing no rule on a checked node unchecks it, which goes through the check
            // handlers; the unchecking path of AfterCheck removes the node's entry.
            if (cbInclude.SelectedIndex == Rule_None_Index_Forecast && treeViewSrc.SelectedNode.Checked)
            {
                treeViewSrc.SelectedNode.Checked = false;
            }
            // The rule combo index is mapped to the icon index, so the first four images of
            // the source image list must follow the combo order: member, children, leaves,
            // exclude; no rule uses its own icon.
            treeViewSrc.SelectedNode.SelectedImageIndex = treeViewSrc.SelectedNode.ImageIndex = getNodeIconIndexFromRuleIndex(cbInclude.SelectedIndex);
            treeViewSrc.SelectedNode.Tag = se;

            setRuleIcons(treeViewSrc.SelectedNode);

            treeViewSrc.EndUpdate();
            this.Cursor = Cursors.Default;

            // No rule is never remembered, so Rule_Last_Selected always names a real rule for the
            // next node that gets checked.
            if (cbInclude.SelectedIndex != Rule_None_Index_Forecast)
            {
                Rule_Last_Selected = cbInclude.SelectedIndex;
            }

        }

        /// <summary>
        /// Builds the rule string by joining three digits: children gives "0" + "1" + "1" = "011",
        /// and no rule gives "-1" + "0" + "0" = "-100". Only an existing dictRuleType entry is
        /// changed; entries are added and removed in treeViewSrc_OnAfterCheck. The string is
        /// returned in either case so callers can store it in Tag.
        /// </summary>
        private string updateRule(int mid)
        {
            int includeSelf;
            int desc;
            int rollup;

            switch (cbInclude.SelectedIndex)
            {
                case (int)Rule_Index_Forecast.MEMBER:
                    {
                        includeSelf = 1;
                        desc = 0;
                        rollup = 0;
                        break;
                    }
                case (int)Rule_Index_Forecast.CHILDREN:
                    {
                        includeSelf = 0;
                        desc = 1;
                        rollup = 1;
                        break;
                    }
                case (int)Rule_Index_Forecast.LEAF:
                    {
                        includeSelf = 0;
                        desc = 0;
                        rollup = 2;
                        break;
                    }
                case (int)Rule_Index_Forecast.NO_MEMBER:
                    {
                        includeSelf = 0;
                        desc = 0;
                        rollup = 0;
                        break;
                    }
                case Rule_None_Index_Forecast:
                    {
                        includeSelf = -1;
                        desc = 0;
                        rollup = 0;
                        break;
                    }
                default:
                    {
                        includeSelf = -1;
                        desc = 0;
                        rollup = 0;
                        break;
                    }
            }//switch
            string se = includeSelf.ToString() + desc.ToString() + rollup.ToString();

            if (dictRuleType.ContainsKey(mid))
            {
                modifyDictRuleType(mid, Helper.getRuleFromStringRep(se));
            }

            return se;
        }

        /// <summary>
        /// Sets cbInclude to the node's stored rule. A node without one (index 4) leaves the combo
        /// disabled, so a rule can be edited only on a node that already has one.
        /// </summary>
        private void treeViewSrc_OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }
            if (getComboSelectionFromRuleDict((MemberTreeNode)(e.Node)) == Rule_Last_Index_Forecast)
            {
                cbInclude.Enabled = false;
            }
            else
            {
                cbInclude.Enabled = true;
            }
        }

        /// <summary>
        /// A null node cancels the selection. Otherwise the node's current icon is copied to
        /// SelectedImageIndex, so selecting it does not swap in the tree's default selected image.
        /// </summary>
        private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == null)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                e.Node.SelectedImageIndex = e.Node.ImageIndex;
            }
        }

        /// <summary>
        /// Depends on treeViewSrc_OnBeforeCheck having already set cbInclude for this node, because
        /// updateRule reads the combo's index.
        /// </summary>
        private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            TreeNode tn = e.Node;
            MemberTreeNode mtn = (MemberTreeNode)tn;
            int mid = mtn.member.Id;
            string se = updateRule(mid);
            mtn.Tag = se;

            List<TreeNode> tnL = new List<TreeNode>();
            TreeNode node = tn;
            // Collects the node and every ancestor up to the root, so the icons along the whole
            // path can show that a descendant has a rule.
            while (node.Parent != null)
            {
                tnL.Add(node);
                node = node.Parent;
            }
            // add the last node
            tnL.Add(node);

            // Check-Node  Unchecked to Checked
            if (e.Node.Checked)
            {
                if (cbInclude.SelectedIndex == Rule_None_Index_Forecast)
                {
                    cancelCheckEvent = true;
                    e.Node.Checked = false;
                    cbInclude.Enabled = false;
                }

                // An entry is added only if none exists, so checking a node again keeps its
                // current rule type.
                if (!dictRuleType.ContainsKey(mid))
                {
                    addRuleToDictRuleType(mid, Helper.getRuleFromStringRep(se));
                }
                setRuleIcons(tnL);
            }//if checked

            else                                                        // Check-Node  Checked to Unchecked
            {
                // Unchecking removes the rule, resets the icons along the path to the root, and
                // disables the combo.
                deleteRuleFromDictRuleType(mid);
                resetIconOnNodes(tnL);
                cbInclude.Enabled = false;
            }

            // Without a cube the preview cannot resolve members, so only the source tree and
            // dictRuleType change.
            if (this.cube == null)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            updateTVDest();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// In all-members mode without property filtering, the preview is rebuilt with a reorder
        /// rebuild and output is always reported valid. Otherwise validity follows the node count
        /// of the rebuilt preview.
        /// </summary>
        public override void updatePreview(bool reorderRebuild = false)
        {
            MemberTreeNode selectedNode = (MemberTreeNode)(tvDest.SelectedNode);
            if (rbAllMembers.Checked && !this.usePropertyFiltering)
            {
                maintainTVDisplayState(true); 
                drillToSelectedMember(selectedNode);
                getSpecialDimensionIcons(tvDest.Nodes);
                OnChangeOutputValid(EventArgs.Empty);
                return;
            }
            else
            {
                maintainTVDisplayState(reorderRebuild);
                drillToSelectedMember(selectedNode);
                getSpecialDimensionIcons(tvDest.Nodes);
                // Called directly to raise output-valid or output-invalid from the node count of
                // the rebuilt tree.
                tvDest_Invalidated(null, null);
            }
        }
        /// <summary>
        /// Rebuilding recreates the preview nodes, so the old selected node serves only to supply
        /// its member, and the new tree is drilled down to that member.
        /// </summary>
        private void drillToSelectedMember(MemberTreeNode mtnSelected)
        {
            // restore the selected node
            if (mtnSelected != null)
            {
                bool success = false;
                QueryHierarchy qh = initQueryHierarchyFromStateArrays();
                if (qh == null)
                {
                    return;
                }
                QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(cube, opi);
                drillLazyLoadedTree(mtnSelected.member, ref success, tvDest.Nodes, tvDest, (Hierarchy)dh, _modeSrc, true);
            }
        }
        /// <summary>
        /// Expanded states are recorded by member id from the current preview before it is cleared,
        /// so the rebuild can reopen the same branches. The BeginUpdate here is closed by EndUpdate
        /// inside updateTreeView or rebuildDestTreeView.
        /// </summary>
        private void maintainTVDisplayState(bool reorderRebuild)
        {
            // if there is a query hierarchy, then manipulate the rest of the treeview
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh != null)
            {
                // Walk through the treeview nodes, starting with the current destination tree state

                tvDest.BeginUpdate();

                Dictionary<int, bool> htExpandedByMemId = buildDictionary(tvDest.Nodes);                

                if (reorderRebuild)
                {
                    rebuildDestTreeView(qh, htExpandedByMemId, reorderRebuild);
                }
                else
                {
                    updateTreeView(qh, htExpandedByMemId, reorderRebuild);
                }
            }
            else
            {
                tvDest.BeginUpdate();
                tvDest.Nodes.Clear();
                // For a CDA table launch the preview is fully expanded and the plus/minus buttons
                // are hidden.
                if (this._wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
                {
                    tvDest.ExpandAll();
                    tvDest.ShowPlusMinus = false;        
                }
                tvDest.EndUpdate();
            }
        }
        /// <summary>
        /// An empty member list or a missing main block leaves the preview empty, except in
        /// all-members mode with property filtering, where the rebuild still runs.
        /// </summary>
        private void updateTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder)
        {
            tvDest.Nodes.Clear();
            bool hasMembersToShow = true;

            if (qh.members == null || qh.members.Length < 1)
            {
                if ((!rbAllMembers.Checked || !usePropertyFiltering))
                {
                    tvDest.Nodes.Clear();
                    hasMembersToShow = false;
                }
            }

            // if there is no main block, show no members
            if (hasMembersToShow && !qh.hasMainBlock())
            {
                if ((!rbAllMembers.Checked || !usePropertyFiltering))
                {
                    tvDest.Nodes.Clear();
                    hasMembersToShow = false;
                }
            }

            if (hasMembersToShow)
            {
                rebuildDestTreeView(qh, htExpandedByMemId, reorder);
            }

            // for CDA, force to select all the children
            if (this._wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                tvDest.ExpandAll();
                tvDest.ShowPlusMinus = false;
            }

            tvDest.EndUpdate();
        }

        /// <summary>
        /// Expects tvDest to be in BeginUpdate, and ends the update on every path. Nodes are built
        /// under a detached temporary TreeNode and then moved into tvDest with one AddRange.
        /// </summary>
        private void rebuildDestTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder)
        {
            tvDest.Nodes.Clear();

            QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(cube, opi);

            if (dh.hasMembersToDisplay)
            {
                // A reorder rebuild skips the empty-member check and always loads the display
                // hierarchy.
                if (!reorder)
                {
                    if (qh.members == null || qh.members.Length < 1)
                    {
                        if ((!rbAllMembers.Checked || !usePropertyFiltering))
                        {
                            tvDest.Nodes.Clear();
                            tvDest.EndUpdate();
                            return;
                        }

                    }
                }

                TreeNode tmpTN = new TreeNode();
                dh.getMembersAsTree(tmpTN.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(2, 0, 0, true, null));

                lazyLoadingTvHelperDestTV.updateParams(dh, cube, _modeSrc, this);

                MemberTreeNode[] mtnA = new MemberTreeNode[tmpTN.Nodes.Count];
                tmpTN.Nodes.CopyTo(mtnA, 0);


                tvDest.Nodes.AddRange(mtnA);
                
                // expandTree2 reopens the branches recorded by member id, then every top-level
                // node is expanded.
                this.expandTree2(tvDest.Nodes, htExpandedByMemId);
                foreach (TreeNode tn in tvDest.Nodes)
                {
                    tn.Expand();
                }
            }
            else
            {
                tvDest.Nodes.Clear();
            }
            tvDest.EndUpdate();
        }
        #endregion
        #region Event Methods

        /// <summary>
        /// Rebuilds the preview from the current rules, then marks client-calculated members with
        /// their icon.
        /// </summary>
        private void updateTVDest()
        {
            maintainTVDisplayState(false);

            getSpecialDimensionIcons(tvDest.Nodes);
        }

        /// <summary>
        /// Runs before AfterCheck and sets cbInclude so that updateRule there reads the intended
        /// rule. When checking, the combo shows the node's stored rule, or Rule_Last_Selected if it
        /// has none. When unchecking, the combo shows no rule.
        /// </summary>
        private void treeViewSrc_OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (this.cancelCheckEvent)
            {
                this.cancelCheckEvent = false;
                e.Cancel = true;
                return;
            }

            cancelCheckEvent = false;
            // Selecting the node makes it the target of later combo commits.
            treeViewSrc.SelectedNode = e.Node;
            if (!e.Node.Checked)
            {
                cbInclude.Enabled = true;
                getComboSelectionFromRuleDict((MemberTreeNode)(e.Node));
                if (cbInclude.SelectedIndex == Rule_None_Index_Forecast)
                {
                    cbInclude.SelectedIndex = Rule_Last_Selected;
                    e.Node.ImageIndex = getNodeIconIndexFromRuleIndex(Rule_Last_Selected);
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                    return;
                }
            }
            else
            {
                if (cbInclude.SelectedIndex != Rule_None_Index_Forecast)
                {
                    cbInclude.SelectedIndex = Rule_None_Index_Forecast;
                }
                // An unchecked node shows Node_Icon_Rule when isChildrenRules reports rules among
                // its child nodes, and Node_Icon_NoRule otherwise.
                if (isChildrenRules(e.Node.Nodes))
                {
                    e.Node.ImageIndex = Node_Icon_Rule;
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                }
                else
                {
                    e.Node.ImageIndex = Node_Icon_NoRule;
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                }
            }
        }

        /// <summary>
        /// Opens a new modeless find dialog on each click. As an owned form of the top-level form
        /// it stays above that window.
        /// </summary>
        private void btnFind_Click(object sender, System.EventArgs e)
        {
            FindDialog f = new FindDialog(this);

            // Make FindDialog an owned form of the parent Window.
            Control top = this.TopLevelControl;
            if (top is Form)
            {
                ((Form)top).AddOwnedForm(f);
            }
            _fDlg = f;
            f.Show();
        }

        public void closeFindDialog()
        {
            if (_fDlg != null)
            {
                _fDlg.Close();
            }
        }

        public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
        {
            // Searches the source tree through the base implementation and passes along the source
            // tree's lazy-loading helper.
            return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, true, lazyLoadingTvHelperSrcTV);
        }

        /// <summary>
        /// Returns the preview's members as a jagged array with a single row, or null when the
        /// preview has no nodes.
        /// </summary>
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            MemberTreeNode[] mtnA;
            if (onlyVisibleNodes)
            {
                mtnA = getSelectedVisibleNodesAsFlatList();
            }
            else
            {
                mtnA = getSelectedAllNodesAsFlatList();
            }

            ArrayList arAllMem = new ArrayList();
            if (mtnA.Length != 0)
            {
                for (int i = 0; i < mtnA.Length; i++)
                {
                    Model.Member memTemp = new Model.Member();
                    memTemp = mtnA[i].member;
                    arAllMem.Add(memTemp);
                }
                Model.Member[] memArr = (Model.Member[])arAllMem.ToArray(typeof(Model.Member));
                Member[][] addMem;
                addMem = new Member[][] { memArr };
                return addMem;
            }
            return null;
        }

        #endregion
        #region draw methods
        /// <summary>
        /// Draws the image at the item's own index from ilDrawItem, so its five images must follow
        /// the dataArray order. The text starts after the image width.
        /// </summary>
        private void cbInclude_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            ilDrawItem.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);
            e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(),
                this.Font, new SolidBrush(e.ForeColor),
                e.Bounds.X + ilDrawItem.ImageSize.Width,
                e.Bounds.Y);

            e.DrawFocusRectangle();
        }
        #endregion
        #region contex menu
        /// <summary>
        /// The menu is rebuilt on every popup and stays empty unless it opens over one of the two
        /// trees. Items are added in the order contextMenu1_changeMode uses to identify them by
        /// index, and the current _modeSrc is checked.
        /// </summary>
        protected void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            MenuItem m1 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(contextMenu1_changeMode));
            MenuItem m2 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(contextMenu1_changeMode));
            MenuItem m3 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem m4 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(contextMenu1_changeMode));
            MenuItem m5 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(contextMenu1_changeMode));

            // This menu item only becomes visible/active if the AdvancedMemberLabelingMode setting is
            // on.  Otherwise, it is disabled from view.
            MenuItem m6 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(contextMenu1_changeMode));

            contextMenu1.MenuItems.Clear();
            if (contextMenu1.SourceControl == treeViewSrc || contextMenu1.SourceControl == tvDest)
            {
                switch (_modeSrc)
                {
                    case MetaDataEntity.DisplayMode.Code:
                        m1.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Name:
                        m2.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Description:
                        m3.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndName:
                        m4.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndDescription:
                        m5.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.IdAndDescription:
                        if (Model.Global.AdvancedMemberLabelingMode)
                        {
                            m6.Checked = true;
                        }
                        break;
                }

                contextMenu1.MenuItems.Add(m1);
                contextMenu1.MenuItems.Add(m2);
                contextMenu1.MenuItems.Add(m3);
                contextMenu1.MenuItems.Add(m4);
                contextMenu1.MenuItems.Add(m5);

                // Only add to the menu if the eManager AdvancedMemberLabelingMode setting is on
                if (Global.AdvancedMemberLabelingMode)
                {                    
                    contextMenu1.MenuItems.Add(m6);
                }
            }
        }

        /// <summary>
        /// Identifies the clicked item by its position, so items must stay in the order Popup adds
        /// them. An unmatched sender falls back to Code when ID and description labeling is on, and
        /// otherwise returns. For a changed mode, cbMode is updated with its SelectedIndexChanged
        /// handler detached for the duration.
        /// </summary>
        private void contextMenu1_changeMode(object sender, System.EventArgs e)
        {
            contextMenu1.MenuItems[0].Checked = false;
            contextMenu1.MenuItems[1].Checked = false;
            contextMenu1.MenuItems[2].Checked = false;
            contextMenu1.MenuItems[3].Checked = false;
            contextMenu1.MenuItems[4].Checked = false;

            // Only displayed if the eManager AdvancedMemberLabelingMode setting is on
            if (Global.AdvancedMemberLabelingMode)
            {
                contextMenu1.MenuItems[5].Checked = false;
            }

            MetaDataEntity.DisplayMode newMode;
            if (sender == contextMenu1.MenuItems[0])
            {
                newMode = MetaDataEntity.DisplayMode.Code;
                contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[1])
            {
                newMode = MetaDataEntity.DisplayMode.Name;
                contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[2])
            {
                newMode = MetaDataEntity.DisplayMode.Description;
                contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[3])
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndName;
                contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[4])
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndDescription;
                contextMenu1.MenuItems[4].Checked = true;
            }
            // Only displayed if the eManager AdvancedMemberLabelingMode setting is on
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (sender == contextMenu1.MenuItems[5])
                {
                    newMode = MetaDataEntity.DisplayMode.IdAndDescription;
                    contextMenu1.MenuItems[5].Checked = true;
                }
                else
                {
                    newMode = MetaDataEntity.DisplayMode.Code;
                    contextMenu1.MenuItems[0].Checked = true;
                }
            }
            else
            {
                return;
            }

            if (_modeSrc == newMode)
            {
                return;
            }
            cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            changeModeComboBox(newMode, cbMode);
            cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
        }
        #endregion
        #region Image Index Methods

        /// <summary>
        /// Each listed role value selects its own ten-image list for the source tree, and any other
        /// value uses ilCustom. Rule icons use the same indexes 0–9 in every list, so all the lists
        /// must share one layout.
        /// </summary>
        private void setImageIndexFromDimensionTypeRole(int dimTypeRole)
        {
            switch (dimTypeRole)
            {
                case 1:
                    {
                        treeViewSrc.ImageList = ilAccount;
                        break;
                    }
                case 14:
                    {
                        treeViewSrc.ImageList = ilAdjustment;
                        break;
                    }
                case 3:
                    {
                        treeViewSrc.ImageList = ilAnalysis;
                        break;
                    }
                case 5:
                    {
                        treeViewSrc.ImageList = ilCurrency;
                        break;
                    }
                case 7:
                    {
                        treeViewSrc.ImageList = ilOrganization;
                        break;
                    }
                case 11:
                    {
                        treeViewSrc.ImageList = ilTime;
                        break;
                    }
                case 12:
                    {
                        treeViewSrc.ImageList = ilTrader;
                        break;
                    }
                case 18:
                    {
                        treeViewSrc.ImageList = ilFrequency;
                        break;
                    }
                default:
                    {
                        treeViewSrc.ImageList = ilCustom;
                        break;
                    }
            }

            // The preview tree's default icon depends on the hierarchy type role, not on rules.
            tvDest.ImageIndex = getMemberIconFromTypeRole(_hierarchy);
            tvDest.SelectedImageIndex = tvDest.ImageIndex;
        }

        /// <summary>
        /// Walks the whole subtree recursively and gives client-calculated members the
        /// calculated-member icon. continue also skips the children of a node for which isDummyNode
        /// is true.
        /// </summary>
        private void getSpecialDimensionIcons(TreeNodeCollection tnc)
        {
            if (tnc == null)
            {
                return;
            }

            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    MemberTreeNode mtn = (MemberTreeNode)tn;
                    if (mtn.isDummyNode())
                    {
                        continue;
                    }
                    
                    if (mtn.member.isClientCalculatedMember())
                    {
                        mtn.ImageIndex = getCalculatedMemberDimensionIconFromTypeRole(_hierarchy.dimensionTypeRole); 
                        mtn.SelectedImageIndex = mtn.ImageIndex;
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes);
                }
            }
        }
        #endregion
        #region Antiquated Code

        /// <summary>
        /// Checks to see if any member in the member tree is selected. By default this 
        /// Member Exclude or Member Include Children rule is applied to all members by default, no
        /// extra user input is needed to select, therefore always returns true.
        /// <remarks>
        /// This method originates from similar, but different logic used in the older UI to validate that there is
        /// a valid member selection, based on the MSP type, in that MSP logic was if extra information on a selection
        /// was required then the selection state was not valid.
        /// </remarks>
        /// </summary>
        /// <returns>anyMemberSelected true if a member is selectd, false otherwise.</returns>
        public override bool anyMembersSelected()
        {

            return true;
        }

        /// <summary>
        /// Reloads the source tree with init(true), which leaves dictRuleType empty, repaints its
        /// rule state with handlers detached, and reloads the preview only in all-members mode. In
        /// rules mode the preview stays empty.
        /// </summary>
        private void clearAllRules()
        {

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();

            init(true);

            // Show store all the current dest member selection state, and remove it from the destination, then 
            // traverse the source and set that selection back in after the source has been cleared
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();

            DisableEventHandlers();
            initDisplayRulesState(treeViewSrc.Nodes);
            treeViewSrc.EndUpdate();

            InitEventHandlers();
           
            treeViewSrc.BeginUpdate();

            if (_selectedMember != null)
            {
                bool success = false;
                drillLazyLoadedTree(_selectedMember, ref success, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);              // move to the selected node if there is one                
            }
            treeViewSrc.EndUpdate();

            if (_disableRuleSelection)
            {
                this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
                this.cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                treeViewSrc.Enabled = false;
                cbInclude.Enabled = false;
            }

            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();

            // With no main block, the first display hierarchy is used in place of the main one.
            if (rbAllMembers.Checked)
            {
                long tier = 0;
                QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(cube, opi);

                if (!dh.hasMembersToDisplay)
                {
                    tvDest.Nodes.Clear();
                }
                else if (!qh.hasMainBlock())
                {
                    dh = qh.getDisplayHierarchies(cube, opi)[0];
                }

                // For a CDA table the preview is loaded in full and expanded. Handlers are
                // detached during ExpandAll so no lazy or other handler runs for each node.
                if (this._wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
                {
                    Model.Global.DebugMessage("Fully loading the destination tree for CDA", Model.Global.DebugMessageLevel.Dev);
                    dh.fetchAllMemberStrings(_modeSrc);
                    dh.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);
                    DisableEventHandlers();
                    tvDest.ExpandAll();
                    InitEventHandlers();
                    tvDest.ShowPlusMinus = false;
                    if (getMemberSelectionType(queryHierarchy, cube) == Constants.MSPType.Time)
                    {
                        cbVirtualChildren.Enabled = false;
                    }
                }
                else
                {
                    // Outside CDA the preview loads lazily and its helper gets the new hierarchy.
                    dh.getMembersAsTree(tvDest.Nodes, _modeSrc, Helper.getMembersAsTreeRequest(2, tier, 0, true, null));
                    lazyLoadingTvHelperDestTV.updateParams(dh, cube, _modeSrc, this);
                }
            }
            tvDest.EndUpdate();
        }

        private void btn_ClearAll_Click(object sender, System.EventArgs e)
        {
            clearAllRules();
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Maps the combo position to a display mode in the order the constructor added the items;
        /// any other position falls back to Name. If the mode is unchanged it returns at once.
        /// Otherwise both trees are relabelled and both lazy helpers are updated, so nodes loaded
        /// later use the same labels.
        /// </summary>
        private void cbMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MetaDataEntity.DisplayMode newMode;

            if (this.cbMode.SelectedIndex == 0)
            {
                newMode = MetaDataEntity.DisplayMode.Code;
            }
            else if (this.cbMode.SelectedIndex == 1)
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }
            else if (this.cbMode.SelectedIndex == 2)
            {
                newMode = MetaDataEntity.DisplayMode.Description;
            }
            else if (this.cbMode.SelectedIndex == 3)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (this.cbMode.SelectedIndex == 4)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Global.AdvancedMemberLabelingMode && this.cbMode.SelectedIndex == 5)
            {
                newMode = MetaDataEntity.DisplayMode.IdAndDescription;
            }
            else
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }

            if (this._modeSrc == newMode)
            {
                return;
            }
            this._modeSrc = newMode;

            changeMemberDisplayMode(treeViewSrc, newMode, true);
            changeMemberDisplayMode(tvDest, newMode, true);

            lazyLoadingTvHelperDestTV.updateParams(this._modeSrc);
            lazyLoadingTvHelperSrcTV.updateParams(this._modeSrc);

            cbMode.Focus();
        }

        private void cbInclude_EnabledChanged(object sender, System.EventArgs e)
        {
            // A disabled rule combo gets the control background so it looks inactive.
            if (!((ComboBox)sender).Enabled)
            {
                cbInclude.BackColor = SystemColors.Control;
            }
            else
            {
                cbInclude.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Replaces the lazily loaded preview with the whole display hierarchy, fully loaded and
        /// expanded.
        /// </summary>
        private void tvDest_DoubleClick(object sender, EventArgs e)
        {
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }
            Hierarchy h = (Hierarchy)(qh.getMainBlockDisplayHierarchy(cube, opi));
            h.fetchAllMemberStrings(_modeSrc);
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            h.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);
            tvDest.ExpandAll();
            tvDest.EndUpdate();
        }

        /// <summary>
        /// Switching to all members discards every rule through clearAllRules. With property filter
        /// rules present, the preview is rebuilt from them; otherwise the tree loaded by
        /// clearAllRules is expanded. In both cases the source tree and combo are disabled.
        /// </summary>
        private void rbAllMembers_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbAllMembers.Checked)
            {
                return;
            }

            rbRules.Checked = false;
            clearAllRules();
            if (usePropertyFiltering && propertyFilterRuleL != null && propertyFilterRuleL.Count > 0)
            {
                updatePreview(false);
            }
            else
            {
                rbAllMembersChecked();
            }
            
            cbInclude.Enabled = false;
            treeViewSrc.Enabled = false;
        }

        private void rbAllMembersChecked()
        {
            foreach(TreeNode tn in tvDest.Nodes)
            {
                tn.Expand();
            }
            if (tvDest.Nodes.Count > 0)
            {
                tvDest.TopNode = tvDest.Nodes[0];
            }
            
            cbInclude.Enabled = false;
            treeViewSrc.Enabled = false;
        }

        /// <summary>
        /// Entering rules mode empties the preview, which stays empty until a node is checked.
        /// </summary>
        private void rbRules_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbRules.Checked)
            {
                return;
            }
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            tvDest.EndUpdate();

            rbAllMembers.Checked = false;
            treeViewSrc.Enabled = true;
        }

        /// <summary>
        /// Builds a fresh QueryHierarchy from the panel state, creating _queryChunk on first use.
        /// For each rule it also produces a QueryMemberTreeNode whose text is the member label
        /// followed by the rule caption. With no rules, both members and qmtns come back null.
        /// </summary>
        public QueryHierarchy getQueryHierarchyFromSelectionState(out QueryMemberTreeNode[] qmtns, System.Windows.Forms.ImageList img)
        {
            QueryHierarchy qh = createQueryHierarchy(_queryHierarchy);

            if (_queryChunk == null)
            {
                _queryChunk = new QueryChunk();
                _queryChunk.slicer = isSlicer;
            }
            qh.queryChunk = _queryChunk;

            qh.displayModeEnum = _modeSrc;

            setExpandCollapseDirection(qh);

            if (propertyFilterRuleL != null && propertyFilterRuleL.Count > 0)
            {
                qh.propertyFilterRules = propertyFilterRuleL.ToArray();
            }
            else
            {
                qh.propertyFilterRules = null;
            }
            qh.enablePropertyFilters = usePropertyFiltering;

            //	build a list for all members with rule defined for it.
            List<QueryMemberTreeNode> qmtnL = new List<QueryMemberTreeNode>();

            if (dictRuleType != null && dictRuleType.Count > 0)
            {
                {
                    MemberSelectionHierarchyRule msh = new MemberSelectionHierarchyRule();
                    msh.memberIds = new int[dictRuleType.Count];
                    msh.memberSelectionRuleTypes = new int[dictRuleType.Count];
                    msh.dimensionTypeID = qh.getDimTypeId(cube);
                    int i = 0;

                    // Member ids and rule types fill two parallel arrays in dictionary enumeration
                    // order: position i in one matches position i in the other.
                    foreach (KeyValuePair<int, int> kVP in dictRuleType)
                    {
                        msh.memberIds[i] = kVP.Key;
                        msh.memberSelectionRuleTypes[i] = kVP.Value;
                        i++;
                    }

                    List<QueryMember> qmL = qh.setMemberSelectionHierarchyRules(cube, msh);
                    qh.members = qmL.ToArray();

                    foreach (QueryMember qm in qmL)
                    {
                        Member mem = _hierarchy.getMember(qm.getMemberId(_hierarchy));

                        string rule = Helper.getRule(qm);
                        int imgInd;
                        string optionString = getMemberRuleFromOptionsValue(rule, out imgInd, dataArray);
                        // Joins the member's display string, Character_Space, Character_LeftParen,
                        // the rule caption and Character_RightParen into one label.
                        optionString = MetaDataEntity.getDisplayString(mem.DTO, _modeSrc, Constants.Character_Null) + Constants.Character_Space + Constants.Character_LeftParen + optionString + Constants.Character_RightParen;

                        qmtnL.Add(new QueryMemberTreeNode(qm, mem, optionString, imgInd));                        
                    }
                    qmtns = qmtnL.ToArray();
                }
                // Returns null for a state that isValidNavigableState rejects, although qmtns has
                // already been filled.
                if (!isValidNavigableState(qh.getMainBlockDisplayHierarchy(_cube, opi)))
                {
                    return null;
                }
                return qh;
            }
            else
            {
                qh.members = null;
                qmtns = null;
                return qh;
            }
        }
        /// <summary>
        /// An empty preview reports invalid output and any node reports valid; the handler is also
        /// called directly with null arguments.
        /// </summary>
        private void tvDest_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (tvDest.Nodes == null || tvDest.Nodes.Count < 1)
            {
                OnChangeOutputInvalid(EventArgs.Empty);
            }
            else
            {
                OnChangeOutputValid(EventArgs.Empty);
            }
        }
        private void treeViewSrc_EnabledChanged(object sender, System.EventArgs e)
        {
            if (treeViewSrc.Enabled)
            {
                treeViewSrc.BackColor = SystemColors.Window;
            }
            else
            {
                treeViewSrc.BackColor = SystemColors.Control;
            }
            btnClearAll.Enabled = treeViewSrc.Enabled;
            btnFind.Enabled = treeViewSrc.Enabled;
        }

        private void tvDest_EnabledChanged(object sender, System.EventArgs e)
        {
            if (tvDest.Enabled)
            {
                tvDest.BackColor = SystemColors.Window;
            }
            else
            {
                tvDest.BackColor = SystemColors.Control;
            }
        }

        private void cbVirtualChildren_CheckedChanged(object sender, EventArgs e)
        {
            setVcFilter();

            if (rbAllMembers.Checked)
            {
                _displayMembers = getDisplayMemberArray(true);
                clearAllRules();

                // when there is an 'include all' selection state and a new query hierarchy is created
                // with a preset state, then we want to reselect
                if (_displayMembers != null)
                {
                    showDisplayState(tvDest.Nodes);
                }
            }
            else
            {
                updateTVDest();
            }
        }
        /// <summary>
        /// True only when the preview tree holds at least one node.
        /// </summary>
        public bool anyDestinationNodes()
        {
            if (tvDest.Nodes == null || tvDest.Nodes.Count < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The box and vcFilter are inverses. The value is also pushed into _queryHierarchy when
        /// one exists.
        /// </summary>
        private void setVcFilter()
        {
            _vcFilter = !(cbVirtualChildren.Checked);
            if (this._queryHierarchy != null)
            {
                this._queryHierarchy.vcFilter = _vcFilter;
            }
        }

        public bool isByVariable()
        {
            return cbByVar.Checked;
        }

        public void setByVariable(bool chk)
        {
            cbByVar.Checked = chk;
        }

        /// <summary>
        /// Returns the value just assigned.
        /// </summary>
        public bool enableByVariable(bool bEnable)
        {
            return cbByVar.Enabled = bEnable;
        }

        public Model.MetaDataEntity.DisplayMode getDisplayMode()
        {
            return _modeSrc;
        }

        private void tvDest_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            Member mem = ((MemberTreeNode)e.Node).member;
            int selMemId = -1;

            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }
            Hierarchy ch = (Hierarchy)qh.getMainBlockDisplayHierarchy(cube, opi);
            selMemId = ch.getParent(mem.Id);
            List<int> memIdAlist = ch.getChildren(selMemId);
        }

        /// <summary>
        /// Checking the hidden box makes initQueryHierarchyFromStateArrays write vcFilter as false,
        /// so virtual children are kept.
        /// </summary>
        public override void hideVCFilterAndQHReversed()
        {
            this.cbVirtualChildren.Checked = true;
            this.cbVirtualChildren.Visible = false;
            this.cbTotalsAtBottom.Visible = false;
        }

        private void cbByVar_CheckedChanged(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
