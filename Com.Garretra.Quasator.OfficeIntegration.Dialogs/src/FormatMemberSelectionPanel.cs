/*
 * Lets the user attach inclusion rules and formatting styles to members of one hierarchy, and
 * previews the result. The left tree (treeViewSrc) loads lazily and has checkboxes. Checking a
 * node, or changing the rule combo (cbInclude) or the style combo (_dataComboBox), writes a rule
 * code into dictRuleType and a style code into styles, both keyed by member id. updateTVDest turns
 * those two dictionaries into a QueryHierarchy and redraws the right-hand preview tree (tvDest),
 * which getQueryHierarchyFromSelectionState and resolvedMembers later read back. Many handlers
 * change controls that raise further events, so most steps wrap their work in disableEventHandlers
 * and initEventHandlers. initShow must run before the trees or dictionaries are used, because it
 * loads the source tree and the saved rules.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class FormatMemberSelectionPanel : BaseMemberSelectionPanel, FindSourceInterface, AddRemoveQueryHierarchy
    {
        private System.Windows.Forms.TreeView treeViewSrc;
        private System.Windows.Forms.ComboBox cbInclude;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Localized rule labels in combo order. getQueryHierarchyFromSelectionState also passes
        /// this array to getMemberRuleFromOptionsValue to turn a stored rule back into its label.
        /// </summary>
        String[] dataArray;
        private System.Resources.ResourceManager _rmT = null;
        /// <summary>
        /// Position of the exclude entry, the eighth string in dataArray. updateRule encodes it as
        /// rule "000", and getStyleFromCombo drops any style while it is chosen.
        /// </summary>
        private const int Rule_Exclude_Index = 7;
        /// <summary>
        /// Last rule index other than NoRule chosen in cbInclude. treeViewSrc_OnBeforeCheck
        /// restores it when a node without a rule is checked, so a fresh check reuses the previous
        /// rule.
        /// </summary>
        private int Rule_Last_Selected = 0;
        /// <summary>
        /// Last non-zero style index, restored together with Rule_Last_Selected. Index 0 is not
        /// recorded because it is the reset value this class assigns itself.
        /// </summary>
        private int Style_Last_Selected = 0;
        /// <summary>
        /// One-shot flag. It is set just before code unchecks a node, and it makes the next
        /// treeViewSrc_OnBeforeCheck clear it and cancel that change instead of running the usual
        /// combo logic.
        /// </summary>
        private bool cancelCheckEvent = false;
        private System.Windows.Forms.TreeView tvDest;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private int drawItem = 1;
        /// <summary>
        /// Display hierarchy taken from the table's query in init. It is stored as
        /// hierarchyOverride on every QueryHierarchy this panel creates, and stays null when the
        /// panel has no table.
        /// </summary>
        private Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy _ho;
        /// <summary>
        /// Most recent FindDialog opened by btnFind_Click. closeFindDialog closes only this one.
        /// </summary>
        private FindDialog _fDlg;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Label lblSelection;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Label lblLeftTree;
        private System.Windows.Forms.ImageList ilDrawItem;
        private System.Windows.Forms.ImageList ilAccount;
        private System.Windows.Forms.ImageList ilAdjustment;
        private System.Windows.Forms.ImageList ilAnalysis;
        private System.Windows.Forms.ImageList ilCurrency;
        private System.Windows.Forms.ImageList ilOrganization;
        private System.Windows.Forms.ImageList ilTime;
        private System.Windows.Forms.ImageList ilCustom;
        private System.Windows.Forms.ImageList ilTrader;
        private System.Windows.Forms.ImageList ilFrequency;
        private System.Windows.Forms.ImageList ilSrcDefault;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.CheckBox cbVirtualChildren;
        private System.Windows.Forms.CheckBox cbTotalsAtBottom;
        private Label _dataLabel;
        private ComboBox _dataComboBox;
        /// <summary>
        /// When null, the source tree is filled straight from _hierarchy. Otherwise it is filled
        /// from the table's query, and a SupplementalTable also locks the virtual-children box.
        /// </summary>
        private Table _table = null;
        /// <summary>
        /// cbInclude_OnSelectionChangeCommitted compares updateRule's result with this value and
        /// stops early on a match.
        /// </summary>
        private const string BAD_OPTION_STRING_C = "BAD";

        /// <summary>
        /// Delegates with a null table, so init and getMembers take their hierarchy-only branches.
        /// </summary>
        public FormatMemberSelectionPanel() : this(null)
        {
        }

        public FormatMemberSelectionPanel(Table table)
        {
            _table = table;
            base.mspType = Constants.MSPType.Hierarchical;

            InitializeComponent();

            // Stays hidden until setTotalsBoxTextAndEnable makes it visible.
            cbTotalsAtBottom.Visible = false;

            // The combos, menus, tooltips and labels all take their localized strings from this
            // Translate resource set.
            _rmT = new System.Resources.ResourceManager(@"Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);

            // The order must match the indices updateRule switches on: positions 0 to 6 are the
            // include rules, 7 is Rule_Exclude_Index and 8 is NoRule. ilDrawItem holds nine images
            // in this same order for cbInclude_DrawItem.
            dataArray = new String[] { _rmT.GetString("FMSMemberSelectRuleMember"),
             _rmT.GetString("FMSMemberSelectRuleMemberChildren"),
             _rmT.GetString("FMSMemberSelectRuleMemberDescendants"),
             _rmT.GetString("FMSMemberSelectRuleMemberLeaf"),
             _rmT.GetString("FMSMemberSelectRuleChildren"),
             _rmT.GetString("FMSMemberSelectRuleDescendants"),
             _rmT.GetString("FMSMemberSelectRuleLeaf"),
             _rmT.GetString("FMSMemberSelectRuleNoMember"),                //Exclude
             _rmT.GetString("FMSMemberSelectRuleNoRule")};
            // Binding makes dataArray the combo's list, so SelectedIndex values refer to positions
            // in this array and not to the designer items.
            this.cbInclude.DataSource = dataArray;

            // These five entries line up with the ModeIndex values that
            // cbMode_SelectedIndexChanged and updateStyleInSource map to display modes.
            cbMode.Items.AddRange(new object[] {
            _rmT.GetString("FMSMemberSelectCBoxCode"),
            _rmT.GetString("FMSMemberSelectCBoxName"),
            _rmT.GetString("FMSMemberSelectCBoxDescription"),
            _rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
            _rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")});
            // The sixth entry exists only in advanced labeling mode. The mode handlers likewise
            // accept IdAndDescription only when this flag is set, and fall back to Name otherwise.
            if (Global.AdvancedMemberLabelingMode)
            {
                cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
            }
            // Default label mode until initShow replaces it with the query hierarchy's saved mode.
            _modeSrc = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;

            // Attaches the handler set that initEventHandlers and disableEventHandlers toggle. The
            // handlers added below are not part of that set.
            initEventHandlers();
            treeViewSrc.EnabledChanged += new System.EventHandler(treeViewSrc_EnabledChanged);
            this.tvDest.Invalidated += new InvalidateEventHandler(tvDest_Invalidated);
            this.tvDest.EnabledChanged += new System.EventHandler(tvDest_EnabledChanged);
            this.cbInclude.EnabledChanged += new System.EventHandler(cbInclude_EnabledChanged);
            // Rebuilds the mode menu on each popup. initShow detaches this handler again.
            this.contextMenu1.Popup += new System.EventHandler(contextMenu1_Popup);
            // Panel2 holds the rule and style controls and is the fixed panel, so resizing goes to
            // the tree while Panel2 keeps at least 117 pixels.
            this.splitContainer3.Panel2MinSize = 117;
        }

        /// <summary>
        /// Disposes the designer container, which owns the image lists and the tooltip created with
        /// it. Child controls are released through base.Dispose.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-generated layout. ilDimensions and ilMemberDimensions are declared by the base
        /// panel and get their images here. tvDest uses ilMemberDimensions, while treeViewSrc
        /// starts with ilSrcDefault until setImageIndexFromDimensionTypeRole swaps in a set for the
        /// dimension type. Resource keys must match the .resx entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatMemberSelectionPanel));
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ilSrcDefault = new System.Windows.Forms.ImageList(this.components);
            this._dataComboBox = new System.Windows.Forms.ComboBox();
            this._dataLabel = new System.Windows.Forms.Label();
            this.cbInclude = new System.Windows.Forms.ComboBox();
            this.cbVirtualChildren = new System.Windows.Forms.CheckBox();
            this.lblSelection = new System.Windows.Forms.Label();
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            this.tvDest = new System.Windows.Forms.TreeView();
            this.lblPreview = new System.Windows.Forms.Label();
            this.ilDrawItem = new System.Windows.Forms.ImageList(this.components);
            this.ilAccount = new System.Windows.Forms.ImageList(this.components);
            this.ilAnalysis = new System.Windows.Forms.ImageList(this.components);
            this.ilAdjustment = new System.Windows.Forms.ImageList(this.components);
            this.ilCurrency = new System.Windows.Forms.ImageList(this.components);
            this.ilOrganization = new System.Windows.Forms.ImageList(this.components);
            this.ilTime = new System.Windows.Forms.ImageList(this.components);
            this.ilCustom = new System.Windows.Forms.ImageList(this.components);
            this.ilFrequency = new System.Windows.Forms.ImageList(this.components);
            this.ilTrader = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnFind = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.lblMode = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.lblLeftTree = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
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
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            this.splitContainer3.Panel1.Controls.Add(this.treeViewSrc);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this._dataComboBox);
            this.splitContainer3.Panel2.Controls.Add(this._dataLabel);
            this.splitContainer3.Panel2.Controls.Add(this.cbInclude);
            this.splitContainer3.Panel2.Controls.Add(this.cbVirtualChildren);
            this.splitContainer3.Panel2.Controls.Add(this.lblSelection);
            // 
            // treeViewSrc
            // 
            this.treeViewSrc.CheckBoxes = true;
            this.treeViewSrc.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.treeViewSrc, "treeViewSrc");
            this.treeViewSrc.HideSelection = false;
            this.treeViewSrc.ImageList = this.ilSrcDefault;
            this.treeViewSrc.ItemHeight = 16;
            this.treeViewSrc.Name = "treeViewSrc";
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
            // _dataComboBox
            // 
            resources.ApplyResources(this._dataComboBox, "_dataComboBox");
            this._dataComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._dataComboBox.Name = "_dataComboBox";
            // 
            // _dataLabel
            // 
            resources.ApplyResources(this._dataLabel, "_dataLabel");
            this._dataLabel.Name = "_dataLabel";
            // 
            // cbInclude
            // 
            resources.ApplyResources(this.cbInclude, "cbInclude");
            this.cbInclude.BackColor = System.Drawing.SystemColors.Window;
            this.cbInclude.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            // cbVirtualChildren
            // 
            resources.ApplyResources(this.cbVirtualChildren, "cbVirtualChildren");
            this.cbVirtualChildren.Name = "cbVirtualChildren";
            // 
            // lblSelection
            // 
            resources.ApplyResources(this.lblSelection, "lblSelection");
            this.lblSelection.Name = "lblSelection";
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
            this.tvDest.DoubleClick += new System.EventHandler(this.tvDest_DoubleClick);
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Name = "lblPreview";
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
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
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
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
            // 
            // cbMode
            // 
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Name = "cbMode";
            // 
            // lblLeftTree
            // 
            resources.ApplyResources(this.lblLeftTree, "lblLeftTree");
            this.lblLeftTree.Name = "lblLeftTree";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.lblPreview);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lblLeftTree);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnFind);
            this.splitContainer2.Panel2.Controls.Add(this.btnClearAll);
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
            // FormatMemberSelectionPanel
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.splitter1);
            this.Name = "FormatMemberSelectionPanel";
            resources.ApplyResources(this, "$this");
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// True while the handler set below is attached. Because this is a plain flag and not a
        /// count, an inner initEventHandlers call reattaches everything, even if an outer caller
        /// disabled the handlers and has not yet re-enabled them.
        /// </summary>
        bool _eventHandlersInited = false;
        /// <summary>
        /// A second call while the handlers are attached does nothing, so this path never
        /// subscribes a handler twice.
        /// </summary>
        private void initEventHandlers()
        {
            if (_eventHandlersInited == false)
            {
                treeViewSrc.AfterSelect += new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
                treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.AfterCheck += new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
                treeViewSrc.BeforeCheck += new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
                this.cbInclude.SelectionChangeCommitted += new System.EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                this._dataComboBox.SelectedIndexChanged += new System.EventHandler(this._dataComboBox_OnSelectionChangeCommitted);
                this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
                cbVirtualChildren.CheckedChanged += new EventHandler(cbVirtualChildren_CheckedChanged);
                cbInclude.DrawItem += new DrawItemEventHandler(cbInclude_DrawItem);
                // The lazy-loading helpers fill child nodes when a node expands. Toggling them
                // with the rest means expansions made while handlers are detached load nothing.
                treeViewSrc.BeforeExpand += new TreeViewCancelEventHandler(_lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
                tvDest.BeforeExpand += new TreeViewCancelEventHandler(_lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
                _eventHandlersInited = true;
            }
        }

        /// <summary>
        /// Separate helpers for the two trees. The source helper is configured in init and the
        /// preview helper in updateTVDest, and cbMode_SelectedIndexChanged passes the display mode
        /// to both.
        /// </summary>
        Helper.LazyLoadingTreeViewHelper _lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();

        Helper.LazyLoadingTreeViewHelper _lazyLoadingTvHelperDestTV = new Helper.LazyLoadingTreeViewHelper();

        /// <summary>
        /// Detaches the same set that initEventHandlers adds. Removing with a new delegate instance
        /// works because delegates compare equal by target and method.
        /// </summary>
        private void disableEventHandlers()
        {
            if (_eventHandlersInited == true)
            {
                _eventHandlersInited = false;
                cbInclude.DrawItem -= new DrawItemEventHandler(cbInclude_DrawItem);
                treeViewSrc.AfterSelect -= new TreeViewEventHandler(treeViewSrc_OnAfterSelect);
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeSelect);
                treeViewSrc.AfterCheck -= new TreeViewEventHandler(treeViewSrc_OnAfterCheck);
                treeViewSrc.BeforeCheck -= new TreeViewCancelEventHandler(treeViewSrc_OnBeforeCheck);
                this.cbInclude.SelectionChangeCommitted -= new System.EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                this._dataComboBox.SelectedIndexChanged -= new System.EventHandler(this._dataComboBox_OnSelectionChangeCommitted);
                this.cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
                cbVirtualChildren.CheckedChanged -= new EventHandler(cbVirtualChildren_CheckedChanged);
                treeViewSrc.BeforeExpand -= new TreeViewCancelEventHandler(_lazyLoadingTvHelperSrcTV.treeView_BeforeExpand);
                tvDest.BeforeExpand -= new TreeViewCancelEventHandler(_lazyLoadingTvHelperDestTV.treeView_BeforeExpand);
            }
        }

        /// <summary>
        /// Removes only the four source-tree check and select handlers and leaves
        /// _eventHandlersInited alone. Each call must be paired with enableTVSrcCheckSelectEvents,
        /// because enabling without a prior disable subscribes those handlers a second time.
        /// </summary>
        protected override void disableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect -= new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.treeViewSrc.BeforeCheck -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }

        protected override void enableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.treeViewSrc.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }

        /// <summary>
        /// Prepares the panel for a hierarchy. It loads the saved mode, totals and virtual-children
        /// settings from _queryHierarchy, rebuilds the source tree with the saved rules, drills
        /// down to the selected member and fills the preview. If loading yields no nodes, it shows
        /// a single error node, disables the tree and returns before building the preview.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            base.initShow(disableRuleSelection, showPropertyMemberSelection);

            // Picks the icon set before any nodes are created, so the loaded nodes index into the
            // right image list.
            setImageIndexFromDimensionTypeRole(_hierarchy.dimensionTypeRole);

            cbInclude.Enabled = false;            
            _dataComboBox.Enabled = false;
            _selectedMember = this.selectedMember;
            _modeSrc = this._queryHierarchy.displayModeEnum;
            // A reversed query hierarchy shows as a checked totals box, and
            // setExpandCollapseDirection writes the box back as a direction.
            cbTotalsAtBottom.Checked = this._queryHierarchy.isReversed();


            if (_table is SupplementalTable)
            {
                cbVirtualChildren.Enabled = false;
            }
            else
            {
                // The box shows the inverse of vcFilter: vcFilter false means the box is checked.
                // setVcFilter and initQueryHierarchyFromStateArrays invert it back the same way.
                _vcFilter = this._queryHierarchy.vcFilter;

                if (_vcFilter == false)
                    cbVirtualChildren.Checked = true;
                else
                    cbVirtualChildren.Checked = false;

                // Dimension types that have no virtual children keep the box disabled.
                if (_hierarchy.isNonVirtualChildDimensionType())
                    cbVirtualChildren.Enabled = false;
                else
                    cbVirtualChildren.Enabled = true;
            }
            // From here on, opening the context menu no longer rebuilds the label-mode items.
            this.contextMenu1.Popup -= new System.EventHandler(this.contextMenu1_Popup);
            cbMode.Enabled = false;

            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();
            // init(false) also reloads dictRuleType and styles from the query hierarchy. A false
            // result means no top-level node was loaded.
            if (init(false) == false)
            {
                treeViewSrc.Nodes.Add(_rmT.GetString("FMSTCErrorNoInfo"));
                treeViewSrc.EndUpdate();
                treeViewSrc.Enabled = false;
                return;
            }

            initDisplayRulesState(treeViewSrc.Nodes);
            treeViewSrc.EndUpdate();
            // Handlers are detached while the mode combo is set, so cbMode_SelectedIndexChanged
            // does not relabel the tree that was just loaded.
            disableEventHandlers();            
                        
            treeViewSrc.Enabled = true;            
            
            changeModeComboBox(_modeSrc, cbMode);
            initEventHandlers();
          
            treeViewSrc.BeginUpdate();


           // Expands the lazily loaded tree down to the saved member. The ref signature requires
           // exclude, and its value is not read afterwards.
           if (_selectedMember != null)
           {
               bool exclude = false;
               drillLazyLoadedTree(_selectedMember,
                            ref exclude,
                            treeViewSrc.Nodes, treeViewSrc, 
                            _hierarchy, _modeSrc, true);    
           }
            
            
            treeViewSrc.EndUpdate();
            
            
            // Builds the preview from the rules that were just loaded.
            updateTVDest();
            
            if (isSlicer)
            {
                cbTotalsAtBottom.Enabled = false;
                lblPreview.Text = _rmT.GetString("FMSMemberSelectDestLabel3");
            }
            // With no selected node, the rule and style combos have nothing to edit, so they stay
            // disabled.
            if (treeViewSrc.SelectedNode == null)
            {
                cbInclude.Enabled = false;
                _dataComboBox.Enabled = false;
            }
            toolTip1.SetToolTip(btnFind, _rmT.GetString("FMSToolTipFind"));
            toolTip1.SetToolTip(btnClearAll, _rmT.GetString("FMSToolTipClearAll"));
        }

        /// <summary>
        /// Appends the style choices as StyleWrapper items, which setDataComboTo matches by code
        /// and getStyleFromCombo casts back. The items are added, not replaced, so a second call
        /// duplicates them.
        /// </summary>
        public void setDataListCombo(List<StyleWrapper> dataList)
        {
            this._dataComboBox.Items.AddRange(dataList.ToArray());
        }

        /// <summary>
        /// A null text keeps the current caption. In every case the box becomes visible, undoing
        /// the constructor's hiding.
        /// </summary>
        public override void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
            if ((null != s))
            {
                this.cbTotalsAtBottom.Text = s;
            }

            this.cbTotalsAtBottom.Visible = true;

            this.cbTotalsAtBottom.Enabled = enabled;
        }

        public override bool isTotalsBoxChecked() { return this.cbTotalsAtBottom.Checked; }

        /// <summary>
        /// Refills the empty source tree with its top level and points the source lazy helper at
        /// the same data. With a table, the first display hierarchy of the table's query hierarchy
        /// becomes _ho, and a temporary QueryHierarchy carrying it does the loading. Without a
        /// table, _hierarchy loads directly. Both rule dictionaries are cleared: isClearing true
        /// leaves them empty, and false repopulates them from the query hierarchy. Returns false
        /// when no node was loaded.
        /// </summary>
        private bool init(bool isClearing)
        {
            if (treeViewSrc.Nodes == null)
                return false;
            disableEventHandlers();

            Global.DebugMessage("Lazy loading the source tree", Global.DebugMessageLevel.Dev);

            _lazyLoadingTvHelperSrcTV.UpdateIcons = true;
            long ptrNonVirtual = 0 ;

            if (_table != null)
            {   //Table
                Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy qh = _table.getQuery().getQueryHierarchy(_hierarchy.dimensionTypeId);
                // Only the first display hierarchy is used, and an empty result throws here.
                _ho = qh.getDisplayHierarchies(_table.getCube(), _table.getQuery())[0];
                QueryHierarchy qhTemp = new QueryHierarchy(qh.code);
                qhTemp.hierarchyOverride = _ho;
                qhTemp.getMembersAsTree(cube, treeViewSrc.Nodes, _modeSrc, opi,
                           Helper.getMembersAsTreeRequest(1, 
                            ptrNonVirtual, 
                           0, true));
                _lazyLoadingTvHelperSrcTV.updateParams(qhTemp, cube, ptrNonVirtual, false, opi, null, this);
            }
            else
            {   //Hierarchy                
                _hierarchy.getMembersAsTree(treeViewSrc.Nodes, _modeSrc,
                            Helper.getMembersAsTreeRequest(1, ptrNonVirtual, 0, true));

                _lazyLoadingTvHelperSrcTV.updateParams(_hierarchy, cube, _modeSrc, ptrNonVirtual, this);
            }

            initEventHandlers();
            if (treeViewSrc.Nodes.Count < 1)
            {
                
                return false;
            }
            _lazyLoadingTvHelperDestTV.UpdateIcons = false;

            dictRuleType.Clear();
            styles.Clear();
            if (isClearing == false)
                initStateArraysFromQueryHierarchy();  //On load initializes this so you can move between setting rules.

            return true;
        }

        /// <summary>
        /// Applies the loaded rules to the source tree by giving each node its rule icon and style
        /// suffix. It always works on treeViewSrc.Nodes, and returns without changes when no node
        /// is checked.
        /// </summary>
        protected override void initDisplayRulesState(TreeNodeCollection tnc)
        {
            if (treeViewSrc.Nodes == null)
                return;


            MemberTreeNode[] mtn = getTreeNodesAsFlatList(treeViewSrc.Nodes);

            if (mtn == null)
            {
                return;           
            }

            if (isAnyNodeChecked(treeViewSrc.Nodes) == false)
            {
               return;
            }


            disableEventHandlers();

            List<TreeNode> tempList = new List<TreeNode>(mtn.Length);
            tempList.AddRange(mtn);

            // Passing true tells setCheckedStateAndRuleIcons not to toggle the tree handlers
            // itself. They are already detached; its enable step would add them while
            // _eventHandlersInited is false, and initEventHandlers below would then attach them a
            // second time.
            setCheckedStateAndRuleIcons(tempList, true); 
            setRuleIcons(tempList); 

            initEventHandlers();
        }

        /// <summary>
        /// For each node, sets the rule icon, copies its style from styles into data and appends
        /// the formatted style to Text. Because Text is appended to, nodes must not already carry a
        /// suffix. With eventCheck false it detaches the source-tree check and select handlers
        /// while it runs. Every item must be a MemberTreeNode, or the loop's cast throws.
        /// </summary>
        public override void setCheckedStateAndRuleIcons(List<TreeNode> tnList, bool eventCheck)
        {            
            if (!eventCheck)
                disableTVSrcCheckSelectEvents();
            foreach (MemberTreeNode tn in tnList)
            {
                setRuleIconFromOptionArrays(tn);
                String style = "";
                if (styles.ContainsKey(tn.member.Id))
                {
                    style = styles[tn.member.Id];
                }
                tn.data = style;

                if ((style != null) && (style.Equals("") == false))
                {                
                     // Example: a node labelled Sales with style Bold gets the StyleFormat
                     // resource pattern applied to Bold, and the result is appended after Sales.
                     tn.Text += String.Format(_rmT.GetString("StyleFormat"), style);
                }                
            }
            if (!eventCheck)
                enableTVSrcCheckSelectEvents();
        }



        #region MemberSelectionInterface Members

        /// <summary>
        /// Rebuilt from dictRuleType and styles on every call, so the result always reflects the
        /// current rules.
        /// </summary>
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {
            return initQueryHierarchyFromStateArrays();
        }

        #endregion

        /// <summary>
        /// Builds the base format variant, then sets vcFilter to the inverse of the
        /// virtual-children box and _ho as hierarchy override. A null result passes through
        /// unchanged.
        /// </summary>
        public override QueryHierarchy initQueryHierarchyFromStateArrays()
        {
            QueryHierarchy qh = base.initQueryHierarchyFromStateArraysForFormat();
            if (qh != null)
            {
                qh.vcFilter = !(cbVirtualChildren.Checked);
                qh.hierarchyOverride = this._ho;
            }
            return qh;
        }

        /// <summary>
        /// Loads saved rules into dictRuleType (member id to rule type) and replaces styles through
        /// the out parameter. Returns early when the query hierarchy has no members. An exception
        /// is traced, and whatever was added before it stays.
        /// </summary>
        protected override void initStateArraysFromQueryHierarchy()
        {
            try
            {           
                if (_queryHierarchy.members == null || _queryHierarchy.members.Length == 0)
                    return;
                // The two arrays of msh run in parallel: memberIds[i] has rule type
                // memberSelectionRuleTypes[i].
                MemberSelectionHierarchyRule msh = queryHierarchy.getMemberSelectionHierarchyRules(cube, out styles, false, opi);
                for (int i = 0; i < msh.memberIds.Length; i++)
                {
                    int id = msh.memberIds[i];
                    // An id that is already present is never passed to Add, which would throw on a
                    // duplicate key.
                    if (dictRuleType.ContainsKey(id))
                    {
                        if (dictRuleType[id].Equals(msh.memberIds[i]) == false)
                        {
                            dictRuleType[id] = msh.memberSelectionRuleTypes[i];
                        }
                    }
                    else
                    {
                        dictRuleType.Add(id, msh.memberSelectionRuleTypes[i]);
                    }
                }
                

            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "", Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Creates a bare hierarchy holding only the same code and the display override. Callers
        /// add the query chunk, the mode and the direction.
        /// </summary>
        protected override Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy createQueryHierarchy(Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy queryHierarchy)
        {
            QueryHierarchy qh = new QueryHierarchy(queryHierarchy.code);
            qh.hierarchyOverride = this._ho;
            return qh;
        }

        /// <summary>
        /// A checked totals box maps to the before direction, an unchecked one to after.
        /// </summary>
        public override void setExpandCollapseDirection(Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy qh)
        {
            if (cbTotalsAtBottom.Checked)
                qh.expandCollapseDirection = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.QueryHierarchy_expandCollapseDirection_before;
            else
                qh.expandCollapseDirection = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.QueryHierarchy_expandCollapseDirection_after;
        }

        /// <summary>
        /// Reads the preview tree, so the result is what the rules resolve to, not the checked
        /// source nodes.
        /// </summary>
        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(this.tvDest.Nodes);
        }

        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            return getVisibleNodesAsFlatList(this.tvDest.Nodes);
        }


        //Special use only!!!
        public MemberTreeNode[] getTreeNodesAsFlatList()
        {
            // Unlike the overrides above, this flattens the source tree, including nodes that
            // carry no rule.
            return getTreeNodesAsFlatList(this.treeViewSrc.Nodes);
        }

        /// <summary>
        /// Every member currently in the preview tree, at all levels.
        /// </summary>
        public Member[] resolvedMembers()
        {
            return getAllMembers(this.tvDest.Nodes);
        }
        /// <summary>
        /// With leavesOnly, returns only preview nodes that hold no child nodes at call time, in
        /// tree order. Example: A with children B and C, where C has child D, gives B and D.
        /// </summary>
        public Member[] resolvedMembers(bool leavesOnly)
        {
            if (!leavesOnly)
            {
                return resolvedMembers();
            }
            else
            {
                ArrayList al = new ArrayList();
                foreach (TreeNode n in this.tvDest.Nodes)
                {
                    resolvedMembersLeavesOnly(n, al);
                }
                return (Member[])al.ToArray(typeof(Member));
            }
        }

        /// <summary>
        /// Depth-first helper. A null node adds nothing, and every leaf must be a MemberTreeNode.
        /// </summary>
        private void resolvedMembersLeavesOnly(TreeNode tn, ArrayList al)
        {
            if (tn == null)
            {
                return;
            }
            if ((tn.Nodes == null) || (tn.Nodes.Count <= 0))
            {
                al.Add(((MemberTreeNode)tn).member);
            }
            else
            {
                foreach (TreeNode tnn in tn.Nodes)
                {
                    resolvedMembersLeavesOnly(tnn, al);
                }
            }            
        }

        /// <summary>
        /// Handles SelectedIndexChanged, so it also runs when code sets the index. That is why
        /// setDataComboTo and the select handler detach handlers first. When the selected source
        /// node is checked, it reapplies rule and style through
        /// cbInclude_OnSelectionChangeCommitted.
        /// </summary>
        private void _dataComboBox_OnSelectionChangeCommitted(object sender, System.EventArgs e)
        {
            Global.DebugMessage("_dataComboBox_OnSelectionChangeCommitted", Global.DebugMessageLevel.Info);
            try
            {
                disableEventHandlers();

                // Index 0 is the reset value this class assigns, so only real choices are
                // remembered.
                if (_dataComboBox.SelectedIndex != 0)
                {
                    Style_Last_Selected = _dataComboBox.SelectedIndex;
                }
                if ((treeViewSrc.SelectedNode != null) && (treeViewSrc.SelectedNode.Checked))
                {
                    cbInclude_OnSelectionChangeCommitted(sender, e);
                    
                }
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, ex.Message, Global.DebugMessageLevel.Dev);
            }
            finally
            {
                // Runs even after an exception, so a failure does not leave the handlers detached.
                initEventHandlers();
            }
        }

        /// <summary>
        /// Writes the current rule and style to the selected source node. It updates the
        /// dictionaries through updateRule, stores the style code in data, and rebuilds Text from
        /// the member's display string plus the style suffix. Rebuilding instead of appending keeps
        /// the suffix from repeating. It requires a selected MemberTreeNode.
        /// </summary>
        private void updateStyleInSource()
        {
            Global.DebugMessage("updateStyleInSource", Global.DebugMessageLevel.Info);
            String style = "";
            StyleWrapper sw = null;
            
            sw = getStyleFromCombo();
            
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            MemberTreeNode tn = (MemberTreeNode)treeViewSrc.SelectedNode;
            // Refreshes this member's dictionary entries from the combos before the label is
            // redrawn.
            updateRule(tn.member.Id);
            //Set style if it's not empty
           
            String styleText = "";
            if (sw != null)
            {
                // The label shows the wrapper's ToString text, while data stores its code.
                style = sw.ToString();
            }

            if ((style != null) && (style.Equals("") == false))
            {
                styleText = String.Format(_rmT.GetString("StyleFormat"), style);

            }
            
            treeViewSrc.BeginUpdate();

            if (sw == null)
            {
                tn.data = null;
            }
            else
            {
                tn.data = sw.code;
            }
            Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode dMode;
            // Same index-to-mode mapping as cbMode_SelectedIndexChanged. Any unknown index yields
            // Name.
            if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Code)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Code;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Name)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Description)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Description;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.CodeAndName)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.CodeAndDescription)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (cbMode.SelectedIndex == (int)Constants.ModeIndex.IdAndDescription)
                {
                    dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.IdAndDescription;
                }
                else
                {
                    dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
                }
            }
            else
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
            }

            tn.Text = tn.member.getDisplayString(dMode, false);

            tn.Text += styleText;
            treeViewSrc.EndUpdate();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }  

        /// <summary>
        /// Returns the chosen style, or null when none is chosen or the rule is exclude or NoRule,
        /// because those two rules carry no style.
        /// </summary>
        private StyleWrapper getStyleFromCombo()
        {
            StyleWrapper sw = null;

            if (_dataComboBox.SelectedItem != null)
            {
                sw = (StyleWrapper)_dataComboBox.SelectedItem;
            }
            if (cbInclude.SelectedIndex == Rule_Exclude_Index || cbInclude.SelectedIndex == (int)Constants.RuleCbBoxIndex.NoRule)
            {//Exclude and NoRule
                sw = null;

            }   
            return sw;
        }
        /// <summary>
        /// Like getStyleFromCombo, but also turns an empty code into null, so
        /// treeViewSrc_OnAfterCheck never stores an empty code through this path.
        /// </summary>
        private String getStyleCodeFromCombo()
        {
            StyleWrapper sw = getStyleFromCombo();
            if (sw == null)
            {
                return null;
            }
            if (sw.code.Length < 1)
            {
                return null;
            }
            return sw.code;
        }
        /// <summary>
        /// Applies a committed rule choice to the selected source node. It updates the
        /// dictionaries, refreshes the preview, then sets the node's check state, icon and Tag, and
        /// finally redraws its label through updateStyleInSource. Choosing NoRule on a checked node
        /// unchecks it, which runs the check handlers. SelectionChangeCommitted fires only for user
        /// choices, so setting SelectedIndex in code never reaches this method.
        /// </summary>
        private void cbInclude_OnSelectionChangeCommitted(object sender, System.EventArgs e)
        {
            Global.DebugMessage("cbInclude_OnSelectionChangeCommitted", Global.DebugMessageLevel.Info);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // memIdFromSelectedNode resolves the member id of the selected source node.
            String rule = updateRule(memIdFromSelectedNode(treeViewSrc, null));
            if (rule.Equals(BAD_OPTION_STRING_C))
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            // Without a cube the preview cannot be built, so the node is left untouched.
            if (cube == null)
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            
            updateTVDest();

            treeViewSrc.BeginUpdate();
            if ((cbInclude.SelectedIndex == (int)Constants.RuleCbBoxIndex.NoRule) && (treeViewSrc.SelectedNode.Checked))//No style
            {
                treeViewSrc.SelectedNode.Checked = false;
            }

            // The rule index doubles as the image index, so the tree's image list must keep the
            // rule icons in combo order.
            treeViewSrc.SelectedNode.SelectedImageIndex = cbInclude.SelectedIndex;
            treeViewSrc.SelectedNode.Tag = rule;
            setRuleIcons(treeViewSrc.SelectedNode);
            treeViewSrc.EndUpdate();
            this.Cursor = System.Windows.Forms.Cursors.Default;
            if (cbInclude.SelectedIndex != (int)Constants.RuleCbBoxIndex.NoRule)//No Rule
            {
                // NoRule is never remembered, so a later check restores a real rule.
                Rule_Last_Selected = cbInclude.SelectedIndex;
            }
            updateStyleInSource();
        }



        /// <summary>
        /// Encodes the rule chosen in cbInclude as three digits: lChildren, rChildren, leaf.
        /// MemberChildren gives "111", Leaf gives "002", exclude gives "000", and NoRule gives -1,
        /// 0, 0, which is "-100". The rule and style are written to the dictionaries only for a
        /// member that already has entries; treeViewSrc_OnAfterCheck adds new members.
        /// getComboSelectionFromRuleDict reverses the same strings.
        /// </summary>
        private String updateRule(int mid)
        {
            int lChildren;
            int rChildren;
            int leaf;

            switch (cbInclude.SelectedIndex)
            {
                case (int)Constants.RuleCbBoxIndex.Member:
                    lChildren = 1;
                    rChildren = 0;
                    leaf = 0;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.MemberChildren:
                    lChildren = 1;
                    rChildren = 1;
                    leaf = 1;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.MemberDescendants:
                    lChildren = 1;
                    rChildren = 2;
                    leaf = 2;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.MemberLeaf:
                    lChildren = 1;
                    rChildren = 0;
                    leaf = 2;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.Children:
                    lChildren = 0;
                    rChildren = 1;
                    leaf = 1;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.Descendants:
                    lChildren = 0;
                    rChildren = 2;
                    leaf = 2;
                    _dataComboBox.Enabled = true;
                    break;
                case (int)Constants.RuleCbBoxIndex.Leaf:
                    lChildren = 0;
                    rChildren = 0;
                    leaf = 2;
                    _dataComboBox.Enabled = true;
                    break;
                case Rule_Exclude_Index:
                    lChildren = 0;
                    rChildren = 0;
                    leaf = 0;                    
                    _dataComboBox.Enabled = false;
                    break;
                case (int)Constants.RuleCbBoxIndex.NoRule:
                    lChildren = -1;
                    rChildren = 0;
                    leaf = 0;
                    _dataComboBox.Enabled = false;
                    break;
                default:
                    lChildren = -1;
                    rChildren = 0;
                    leaf = 0;
                    break;
            }
            _dataComboBox.Enabled = true;

            StyleWrapper sw = null;
            sw = getStyleFromCombo();

            String style = null;

            if (sw != null)
            {
                style = sw.code;

            }
             
            String rule = lChildren.ToString() + rChildren.ToString() + leaf.ToString();
            if (dictRuleType.ContainsKey(mid))
            {
                modifyDictRuleType(mid, Helper.getRuleFromStringRep(rule));
            }
            
            // The style is null here for exclude and NoRule, and for members with no style chosen.
            if (styles.ContainsKey(mid))
            {
                modifyStylesDict(mid, style);
            }
            return rule;
        }

        /// <summary>
        /// Syncs the combos with the newly selected node. cbInclude is set from dictRuleType, and a
        /// node without a rule locks both combos. For a checked node, the style combo is set from
        /// the node's data.
        /// </summary>
        private void treeViewSrc_OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            Global.DebugMessage("treeViewSrc_OnAfterSelect", Global.DebugMessageLevel.Info);
            if (e.Node == null)
                return;

            if (getComboSelectionFromRuleDict((MemberTreeNode)e.Node) == (int)Constants.RuleCbBoxIndex.NoRule)
            {
                cbInclude.Enabled = false;
                _dataComboBox.Enabled = false;
                // Detached so that resetting the style index does not run
                // _dataComboBox_OnSelectionChangeCommitted.
                disableEventHandlers();
                _dataComboBox.SelectedIndex = 0;
                initEventHandlers();
            }
            else //Not No Rule
            {
                cbInclude.Enabled = true;
                _dataComboBox.Enabled = true;
            }

            if (e.Node.Checked == true)
            {   
                //set up style
                String style = ((MemberTreeNode)e.Node).data;
                if ((style == null ) || (style.Equals("")))
                {
                    setDataComboToEmptyString();                 
                }
                else
                {
                    setDataComboTo(style);                    
                }
               
            }
        }

        /// <summary>
        /// Copies the normal icon into the selected icon, so a node looks the same when selected.
        /// </summary>
        private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            Global.DebugMessage("treeViewSrc_OnBeforeSelect", Global.DebugMessageLevel.Info);
            if (e.Node == null)
            {
                e.Cancel = true;
                return;
            }
            e.Node.SelectedImageIndex = e.Node.ImageIndex;
        }

        /// <summary>
        /// Records or removes the rule for the node just toggled, using the combo state that
        /// treeViewSrc_OnBeforeCheck prepared. tnList holds the node and every ancestor up to the
        /// root, so the icons along that path can be updated together. The preview is rebuilt only
        /// when a cube exists.
        /// </summary>
        private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            Global.DebugMessage("treeViewSrc_OnAfterCheck", Global.DebugMessageLevel.Info);
            

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            TreeNode tn = e.Node;

            int mtnId = ((MemberTreeNode)tn).member.Id;
            String rule = updateRule(mtnId);
            
            ((MemberTreeNode)tn).Tag = rule;

            List<TreeNode> tnList = new List<TreeNode>();//up to root

            while (tn.Parent != null)
            {
                tnList.Add(tn);
                tn = tn.Parent;
            }
            tnList.Add(tn);

            if (e.Node.Checked)
            {
                if (cbInclude.SelectedIndex == (int)Constants.RuleCbBoxIndex.NoRule)//No Rule
                {
                    // Setting Checked re-enters BeforeCheck. The flag makes that call cancel and
                    // return without touching the combos.
                    cancelCheckEvent = true;
                    e.Node.Checked = false;
                    cbInclude.Enabled = false;
                    _dataComboBox.Enabled = false;

                }
                // Only new members are added here, because updateRule above already updated
                // existing entries.
                if (dictRuleType.ContainsKey(mtnId) == false)
                {
                    addRuleToDictRuleType(mtnId, Helper.getRuleFromStringRep(rule));                    
                }

                if (styles.ContainsKey(mtnId) == false)
                {
                    addStyleToStylesDict(mtnId, getStyleCodeFromCombo());
                }

                setRuleIcons(tnList);
            }
            else //unchecked
            {
                // Unchecking removes both the rule and the style for the member.
                deleteRuleFromDictRuleType(mtnId);
                deleteStyleFromStylesDict(mtnId);

                resetIconOnNodes(tnList);
                cbInclude.Enabled = false;
                _dataComboBox.Enabled = false;
            }
            if (cube == null)
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            updateTVDest();


            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the preview from the dictionaries. It builds a QueryHierarchy, records which
        /// preview nodes were expanded, clears the tree, and loads the top levels only when there
        /// are members or a whole-hierarchy style, a main block, and members to display. It then
        /// restores expansion, expands the roots, adds each node's style suffix and gives
        /// calculated members their icon. Handlers stay detached throughout, so expanding nodes
        /// does not reach the lazy helper.
        /// </summary>
        private void updateTVDest()
        {
            Global.DebugMessage("updateTVDest", Global.DebugMessageLevel.Info);
            disableEventHandlers();            
            
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh != null)
            {
                tvDest.BeginUpdate();                
                // Expansion snapshot taken before Clear. expandTree2 applies it to the rebuilt
                // nodes.
                Dictionary<int, Boolean> tmpHasChildrenList = buildDictionary(tvDest.Nodes);
           
                tvDest.Nodes.Clear();
                
                if ((qh.members == null || qh.members.Length < 1) && (qh.data == null || qh.data.Equals("")))
                {
                    tvDest.Nodes.Clear();
                }
                else if (qh.hasMainBlock() == false)
                {
                    tvDest.Nodes.Clear();                    
                }
                else if (qh.getMainBlockDisplayHierarchy(cube,opi).hasMembersToDisplay)
                {
                    if ((qh.members == null || qh.members.Length < 1) && (qh.data == null || qh.data.Equals("")))
                    {
                        tvDest.Nodes.Clear();
                    }
                    else
                    {
                        // Loads into a detached node first, then moves the nodes over with a
                        // single AddRange.
                        TreeNode tn = new TreeNode();
                        qh.getMembersAsTree(cube, tn.Nodes, _modeSrc, opi, 
                                        Helper.getMembersAsTreeRequest(2, 0, 0, true));
                        // Points the preview's lazy helper at this new hierarchy, so nodes
                        // expanded later load from it.
                        _lazyLoadingTvHelperDestTV.updateParams(qh, cube, 0, false, opi, null, this);
                        MemberTreeNode[] tnArray = new MemberTreeNode[tn.Nodes.Count];
                        tn.Nodes.CopyTo(tnArray, 0);
                        tvDest.Nodes.AddRange(tnArray);
                        expandTree2(tvDest.Nodes, tmpHasChildrenList);
                        foreach (TreeNode tnTmp in tvDest.Nodes)
                        {
                            tnTmp.Expand();
                        }
                    }
                }
                else//none should show
                {
                    tvDest.Nodes.Clear();                    
                    
                }
                MemberTreeNode[] allMembers = getTreeNodesAsFlatList(tvDest.Nodes);
                Global.DebugMessage(" updateTVDest count " + allMembers.Length, Global.DebugMessageLevel.Info);
                // Without a whole-hierarchy style, each member's own style is looked up. Otherwise
                // that one style labels every node. Dummy nodes are skipped in both cases.
                if (qh.data == null || qh.data.Equals(""))
                {
                    foreach (MemberTreeNode tn in allMembers)
                    {
                        Member m1 = tn.member;
                        if (tn.isDummyNode() == false)
                        {
                            tn.data = qh.getMemberData(m1.Id, cube, opi);
                            if ((tn.data != null) && (tn.data.Equals("") == false))
                            {
                                tn.Text += String.Format(_rmT.GetString("StyleFormat"), tn.data);
                            }
                        }
                    }
                }
                else
                {
                    foreach (MemberTreeNode tn in allMembers)
                    {
                        if (tn.isDummyNode() == false)
                        {
                            tn.data = qh.data;
                            if ((tn.data != null) && (tn.data.Equals("") == false))
                            {
                                tn.Text += String.Format(_rmT.GetString("StyleFormat"), tn.data);
                            }
                        }
                    }
                }



                tvDest.EndUpdate();
            }
            else
            {   
                tvDest.BeginUpdate();
                tvDest.Nodes.Clear();
                tvDest.EndUpdate();
            }

            getSpecialDimensionIcons(tvDest.Nodes);
            initEventHandlers();
        }
        
        /// <summary>
        /// Runs before a check changes and prepares the combos that treeViewSrc_OnAfterCheck reads.
        /// It first selects the node, which runs the select handlers. When checking, the node's
        /// saved rule is loaded, and a node without one gets Rule_Last_Selected and
        /// Style_Last_Selected. When unchecking, the combos go to NoRule and style 0, and the icon
        /// shows whether any child still holds a rule. The node's label is then rebuilt.
        /// </summary>
        private void treeViewSrc_OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            Global.DebugMessage("treeViewSrc_OnBeforeCheck", Global.DebugMessageLevel.Info);

            if (cancelCheckEvent)
            {
                cancelCheckEvent = false;
                e.Cancel = true;
                return;
            }
            else
            {
                cancelCheckEvent = false;
                treeViewSrc.SelectedNode = e.Node;
                if (!e.Node.Checked)
                {
                    cbInclude.Enabled = true;
                    _dataComboBox.Enabled = true;
                    getComboSelectionFromRuleDict((MemberTreeNode)e.Node);
                    if (cbInclude.SelectedIndex == (int)Constants.RuleCbBoxIndex.NoRule)//No rule
                    {
                        cbInclude.SelectedIndex = Rule_Last_Selected;
                        // This fires _dataComboBox_OnSelectionChangeCommitted, which reapplies
                        // rules only for a checked node, and this node is not checked yet.
                        _dataComboBox.SelectedIndex = Style_Last_Selected;
                        e.Node.ImageIndex = getNodeIconIndexFromRuleIndex(Rule_Last_Selected);
                        e.Node.SelectedImageIndex = e.Node.ImageIndex;                       
                        
                    }
                }
                else
                {
                    if (cbInclude.SelectedIndex != (int)Constants.RuleCbBoxIndex.NoRule)
                    {
                        _dataComboBox.SelectedIndex = 0;
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.NoRule;
                    }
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
            updateStyleInSource();
        }
        
        /// <summary>
        /// Sets cbInclude from the member's stored rule and returns the resulting index.
        /// QueryHierarchy.getIncludeVariables splits the stored type, and Helper.getRule rejoins it
        /// into the strings updateRule builds. A member without an entry keeps "-100" and maps to
        /// NoRule. Setting SelectedIndex here does not raise SelectionChangeCommitted. On an
        /// exception it returns 0.
        /// </summary>
        private int getComboSelectionFromRuleDict(MemberTreeNode tn)
        {
            int index = 0;
            String rule = "-100";

            try
            {
                if (dictRuleType.ContainsKey(tn.member.Id))
                {
                    bool include;
                    QueryHierarchy.IncludeLeavesRollups lChildrenIs;
                    QueryHierarchy.IncludeLeavesRollups rChildrenIs;
                    QueryHierarchy.getIncludeVariables(dictRuleType[tn.member.Id], out include, out lChildrenIs, out rChildrenIs);
                    rule = Helper.getRule(include, lChildrenIs, rChildrenIs);
                }
                switch (rule)
                {
                    case "100":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.Member;
                        break;
                    case "111":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.MemberChildren;
                        break;
                    case "122":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.MemberDescendants;
                        break;
                    case "102":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.MemberLeaf;
                        break;
                    case "011":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.Children;
                        break;
                    case "022":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.Descendants;
                        break;
                    case "002":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.Leaf;
                        break;
                    // "000" is the string updateRule writes for Rule_Exclude_Index.
                    case "000":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.NoMember;
                        break;
                    case "-100":
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.NoRule;
                        break;
                    default:
                        cbInclude.SelectedIndex = (int)Constants.RuleCbBoxIndex.NoRule;
                        break;

                }
                return cbInclude.SelectedIndex;
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "mtn " + tn, Global.DebugMessageLevel.Error);
            }

            return index;
        }
        /// <summary>
        /// Opens a modeless find dialog owned by the top-level form, which keeps it above that form
        /// and closes it along with it. Each click creates a new dialog, and _fDlg remembers only
        /// the latest.
        /// </summary>
        private void btnFind_Click(object sender, System.EventArgs e)
        {
            FindDialog fDlg = new FindDialog(this);
            Control c = this.TopLevelControl;
            if (c is Form)
            {
                Form f = (Form)c;
                f.AddOwnedForm(fDlg);
            }
            _fDlg = fDlg;
            fDlg.Show();
        }

        public override void closeFindDialog()
        {
            base.closeFindDialog();
            if(_fDlg!=null)
            {
                _fDlg.Close();
            }
            
        }

        /// <summary>
        /// Searches the source tree and passes its lazy helper along with it.
        /// </summary>
        public bool goToMember(String member, bool matchWholeWord, bool ignoreCase)
        {
          return  goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, true, _lazyLoadingTvHelperSrcTV);
        }

        /// <summary>
        /// Returns a single row holding the preview's members, either all of them or only the
        /// visible ones. An empty preview returns null instead of an empty array.
        /// </summary>
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            MemberTreeNode[] mtnArray;
            if (onlyVisibleNodes)
            {
                mtnArray = getSelectedVisibleNodesAsFlatList();
            }
            else
            {
                mtnArray = getSelectedAllNodesAsFlatList();
            }
            ArrayList toReturn = new ArrayList();
            if (mtnArray.Length != 0)
            {
                foreach (MemberTreeNode mtn in mtnArray)
                {
                    Member m = new Member();
                    m = mtn.member;
                    toReturn.Add(m);
                }
                Member[] toSend = (Member[])toReturn.ToArray(typeof(Member));

                return new Member[][] { toSend };
            }
            return null;
        }

        /// <summary>
        /// Owner-draw for cbInclude. It draws the ilDrawItem image at the item's index, then the
        /// text shifted right by the image width, so ilDrawItem's nine images must follow
        /// dataArray's nine entries. Handlers are detached while drawing.
        /// </summary>
        private void cbInclude_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem++;

            disableEventHandlers();
            e.DrawBackground();
            ilDrawItem.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);

            e.Graphics.DrawString
                (((ComboBox)sender).Items[e.Index].ToString(),
                Font, new SolidBrush(e.ForeColor),
                e.Bounds.X + ilDrawItem.ImageSize.Width,
                e.Bounds.Y);
            e.DrawFocusRectangle();
            initEventHandlers();
        }

        /// <summary>
        /// Rebuilds the menu on every popup, but only when it opens over one of the two trees, and
        /// checks the item matching _modeSrc. contextMenu1_changeMode relies on item positions 0 to
        /// 5.
        /// </summary>
        protected void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            Global.DebugMessage("contextMenu1_Popup", Global.DebugMessageLevel.Dev);
            MenuItem mi1 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi2 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi3 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi4 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi5 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi6 = new MenuItem(_rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(contextMenu1_changeMode));

            contextMenu1.MenuItems.Clear();
            if ((contextMenu1.SourceControl == treeViewSrc) || (contextMenu1.SourceControl == tvDest))
            {
                switch (_modeSrc)
                {
                    case MetaDataEntity.DisplayMode.Code:
                        mi1.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Name:
                        mi2.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Description:
                        mi3.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndName:
                        mi4.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndDescription:
                        mi5.Checked = true;
                        break;
                    default:
                        if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
                        {
                            if (_modeSrc == MetaDataEntity.DisplayMode.IdAndDescription)
                            {
                                mi6.Checked = true;
                            }
                        }
                        break;
                }
                contextMenu1.MenuItems.Add(mi1);
                contextMenu1.MenuItems.Add(mi2);
                contextMenu1.MenuItems.Add(mi3);
                contextMenu1.MenuItems.Add(mi4);
                contextMenu1.MenuItems.Add(mi5);
                if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
                {
                    contextMenu1.MenuItems.Add(mi6);
                }
            }
        }

        /// <summary>
        /// Finds the clicked item by position, checks only that item and forwards the mode to
        /// changeModeComboBox with handlers detached, so cbMode_SelectedIndexChanged does not run
        /// for this change. An unknown sender falls back to Code in advanced mode and is ignored
        /// otherwise.
        /// </summary>
        private void contextMenu1_changeMode(object sender, System.EventArgs e)
        {
            Global.DebugMessage("contextMenu1_changeMode", Global.DebugMessageLevel.Dev);
            contextMenu1.MenuItems[0].Checked = false;
            contextMenu1.MenuItems[1].Checked = false;
            contextMenu1.MenuItems[2].Checked = false;
            contextMenu1.MenuItems[3].Checked = false;
            contextMenu1.MenuItems[4].Checked = false;
            if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
            {
                contextMenu1.MenuItems[5].Checked = false;
            }
            MetaDataEntity.DisplayMode dMode;

            if (sender == contextMenu1.MenuItems[0])
            {
                dMode = MetaDataEntity.DisplayMode.Code;
                contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[1])
            {
                dMode = MetaDataEntity.DisplayMode.Name;
                contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[2])
            {
                dMode = MetaDataEntity.DisplayMode.Description;
                contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[3])
            {
                dMode = MetaDataEntity.DisplayMode.CodeAndName;
                contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == contextMenu1.MenuItems[4])
            {
                dMode = MetaDataEntity.DisplayMode.CodeAndDescription;
                contextMenu1.MenuItems[4].Checked = true;
            }
            else if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
            {
                if (sender == contextMenu1.MenuItems[5])
                {
                    dMode = MetaDataEntity.DisplayMode.IdAndDescription;
                    contextMenu1.MenuItems[5].Checked = true;
                }
                else
                {//Default to Code if something went wrong with the context menu...
                    dMode = MetaDataEntity.DisplayMode.Code;
                    contextMenu1.MenuItems[0].Checked = true;

                }
            }
            else return;

            if (_modeSrc != dMode)
            {
                disableEventHandlers();
                changeModeComboBox(dMode, cbMode);
                initEventHandlers();
            }
        }
        /// <summary>
        /// Chooses the source tree's icon set from the dimension type role, using the custom set
        /// for any other role. It also sets the preview's default icon from the hierarchy.
        /// </summary>
        private void setImageIndexFromDimensionTypeRole(int dimTypeRole)
        {
            switch (dimTypeRole)
            {
                case (int)Constants.DimensionType.ACCOUNT:
                    treeViewSrc.ImageList = ilAccount;
                    break;
                case (int)Constants.DimensionType.ADJUSTMENT:
                    treeViewSrc.ImageList = ilAdjustment;
                    break;
                case (int)Constants.DimensionType.ANALYSIS:
                    treeViewSrc.ImageList = ilAnalysis;
                    break;
                case (int)Constants.DimensionType.CURRENCY:
                    treeViewSrc.ImageList = ilCurrency;
                    break;
                case (int)Constants.DimensionType.ORGANIZATION:
                    treeViewSrc.ImageList = ilOrganization;
                    break;
                case (int)Constants.DimensionType.TIME:
                    treeViewSrc.ImageList = ilTime;
                    break;
                case (int)Constants.DimensionType.TRADER:
                    treeViewSrc.ImageList = ilTrader;
                    break;
                case (int)Constants.DimensionType.FREQUENCY:
                    treeViewSrc.ImageList = ilFrequency;
                    break;
                default:
                    treeViewSrc.ImageList = ilCustom;
                    break;
            }
            tvDest.ImageIndex = this.getMemberIconFromTypeRole(_hierarchy);
            tvDest.SelectedImageIndex = tvDest.ImageIndex;
        }

        /// <summary>
        /// Walks the tree recursively and gives client-calculated members the calculated-member
        /// icon for this dimension role instead of the default preview icon.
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
                    MemberTreeNode mTn = (MemberTreeNode)tn;
                    if (mTn.member.isClientCalculatedMember())
                    {
                        mTn.ImageIndex = getCalculatedMemberDimensionIconFromTypeRole(_hierarchy.dimensionTypeRole);
                        mTn.SelectedImageIndex = mTn.ImageIndex;
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes);
                }
            }
        }


        #region SelectionPanel Members

        /// <summary>
        /// Always reports a selection, whether or not any rule exists.
        /// </summary>
        public override bool anyMembersSelected()
        {
            return true;
        }

        #endregion


        /// <summary>
        /// Discards all rules and styles. It reloads the source tree with init(true), which leaves
        /// both dictionaries empty, drills back to the selected member, and empties the preview
        /// directly instead of rebuilding it.
        /// </summary>
        private void clearAllRules()
        {
            Global.DebugMessage("clearAllRules", Global.DebugMessageLevel.Dev);
            
            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();
            
            init(true);
            
            initQueryHierarchyFromStateArrays();
            
            if (_selectedMember != null)
            {
                bool exclude = false;
                drillLazyLoadedTree(_selectedMember,
                             ref exclude,
                             treeViewSrc.Nodes, treeViewSrc,
                             _hierarchy, _modeSrc, true);
            }
            
            
            treeViewSrc.EndUpdate();
            
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            tvDest.EndUpdate();
        }

        private void btn_ClearAll_Click(object sender, EventArgs e)
        {
            Global.DebugMessage("btn_ClearAll_Click", Global.DebugMessageLevel.Dev);
            clearAllRules();
        }

        /// <summary>
        /// Maps the chosen index to a display mode, accepting IdAndDescription only in advanced
        /// mode and using Name for anything else. When the mode differs from _modeSrc, it relabels
        /// both trees and gives both lazy helpers the new mode so nodes loaded later use it. It
        /// then reapplies the selected node's rule and style and rebuilds the preview.
        /// </summary>
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            Global.DebugMessage("cbMode_SelectedIndexChanged", Global.DebugMessageLevel.Dev);
            Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode dMode;
            if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Code)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Code;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Name)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.Description)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Description;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.CodeAndName)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (cbMode.SelectedIndex == (int)Constants.ModeIndex.CodeAndDescription)
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
            {
                if (cbMode.SelectedIndex == (int)Constants.ModeIndex.IdAndDescription)
                {
                    dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.IdAndDescription;
                }
                else
                {
                    dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
                }
            }
            else
            {
                dMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;
            }

            if (_modeSrc != dMode)
            {
                _modeSrc = dMode;
                disableEventHandlers();

                changeMemberDisplayMode(treeViewSrc, dMode, true);
               
                changeMemberDisplayMode(tvDest, dMode, true);              

                _lazyLoadingTvHelperDestTV.updateParams(this._modeSrc);
                _lazyLoadingTvHelperSrcTV.updateParams(this._modeSrc);

                // Reapplies the rule and style of the selected checked node and redraws its label
                // in the new mode.
                _dataComboBox_OnSelectionChangeCommitted(sender, e);
                updateTVDest();

                initEventHandlers();
                this.cbMode.Focus();
            }
        }

        /// <summary>
        /// The owner-drawn combo has an explicit Window back color, so its disabled look is set by
        /// hand.
        /// </summary>
        private void cbInclude_EnabledChanged(object sender, EventArgs e)
        {
            if (((ComboBox)sender).Enabled == false)
            {
                cbInclude.BackColor = SystemColors.Control;
                return;
            }
            cbInclude.BackColor = SystemColors.Window;
        }

      

        /// <summary>
        /// Loads the whole display hierarchy fully expanded, then rebuilds through updateTVDest,
        /// whose expansion snapshot is taken from that expanded tree.
        /// </summary>
        private void tvDest_DoubleClick(object sender, EventArgs e)
        {
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }
            // The cast requires the main-block display hierarchy to be a Hierarchy.
            Hierarchy h = (Hierarchy)qh.getMainBlockDisplayHierarchy(cube, opi);
            h.fetchAllMemberStrings(_modeSrc);
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            h.getMembersAsTree(this.tvDest.Nodes, _modeSrc, 0);
            tvDest.ExpandAll();
            tvDest.EndUpdate();
            updateTVDest();
        }

        /// <summary>
        /// Clears all rules and applies the style combo's choice to the whole hierarchy, through
        /// data on both the new and the stored query hierarchy. It then refreshes the preview and
        /// locks the source tree and both combos.
        /// </summary>
        private QueryHierarchy rbAllMembers_CheckedChangedCommon()
        {
            this.clearAllRules();
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            StyleWrapper sw = null;
            
            sw = getStyleFromCombo();
            if(sw!=null)
            {
                qh.data = sw.code;            
            }
            else 
            {
                qh.data = null;
            }
            _queryHierarchy.data = qh.data;
            this.updateTVDest();
            cbInclude.Enabled = false;
            _dataComboBox.Enabled = false;
            treeViewSrc.Enabled = false;
            return qh;
        }





        /// <summary>
        /// Selects the first null item, if there is one, with handlers detached. Otherwise the
        /// selection is unchanged.
        /// </summary>
        private void setDataComboToEmptyString()
        {
            for (int i = 0; i < _dataComboBox.Items.Count; i++)
            {
                if (_dataComboBox.Items[i] == null)
                {
                    disableEventHandlers();
                    _dataComboBox.SelectedIndex = i;
                    initEventHandlers();
                    break;
                }
            }

        }
        /// <summary>
        /// Selects the item whose StyleWrapper code equals style. An unmatched style is logged and
        /// the selection left unchanged, and a null or empty style falls back to
        /// setDataComboToEmptyString.
        /// </summary>
        private void setDataComboTo(String style)
        {
            if ((style == null) || style.Equals(""))
            {
                setDataComboToEmptyString();
                return;
            }
            else
            {
                bool found = false;
                for (int i = 0; i < _dataComboBox.Items.Count; i++)
                {
                    if (((StyleWrapper)_dataComboBox.Items[i]).code.Equals(style))
                    {

                        this.disableEventHandlers();
                        _dataComboBox.SelectedIndex = i;
                        this.initEventHandlers();
                        found = true;
                        break;
                    }                  
                }
                if (found == false)
                {
                    Global.DebugMessage("FormatMemberSelectionPanel, attempt to set style string to " + style, Global.DebugMessageLevel.Dev);
                }
            }
        }


        /// <summary>
        /// Builds the final QueryHierarchy plus one labelled node per resulting member. The query
        /// chunk is created once, marked as slicer or not, and reused afterwards. Dictionary
        /// entries are copied into parallel arrays, and the hierarchy resolves them with styles
        /// into QueryMembers. Each node's text is the member's display string, a space and the rule
        /// label in parentheses. Returns null when the result is not navigable, although qmtns is
        /// already set by then. With no rules, both members and qmtns are null.
        /// </summary>
        public QueryHierarchy getQueryHierarchyFromSelectionState(out QueryMemberTreeNode[] qmtns, ImageList img)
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

            List<QueryMemberTreeNode> qstList = new List<QueryMemberTreeNode>();

            if ((dictRuleType != null) && (dictRuleType.Count > 0))
            {
                String ruleText;
                int iconIndex;
                MemberSelectionHierarchyRule msh = new MemberSelectionHierarchyRule();
                msh.memberIds = new int[dictRuleType.Count];
                msh.memberSelectionRuleTypes = new int[dictRuleType.Count];
                msh.dimensionTypeID = qh.getDimTypeId(cube);
                int i = 0;
                // Dictionary order decides the array order, and i keeps both arrays aligned.
                foreach (KeyValuePair<int,int> kvp in dictRuleType)
                {
                    msh.memberIds[i] = kvp.Key;
                    msh.memberSelectionRuleTypes[i] = kvp.Value;
                    i++;
                }
                List<QueryMember> qml = qh.setMemberSelectionHierarchyRules(cube, msh, styles, false, opi);
                qh.members = qml.ToArray();

                foreach (QueryMember qm in qml)
                {
                    Member m = _hierarchy.getMember(qm.getMemberId(_hierarchy));
                    ruleText = Helper.getRule(qm);
                    ruleText = getMemberRuleFromOptionsValue(ruleText, out iconIndex, dataArray);
                    ruleText = MetaDataEntity.getDisplayString(m.DTO, _modeSrc, Constants.Character_Null)
                        + Constants.Character_Space + Constants.Character_LeftParen + ruleText + Constants.Character_RightParen;
                    qstList.Add(new QueryMemberTreeNode(qm, m, ruleText, iconIndex));
                }
                qmtns = qstList.ToArray();
                if (isValidNavigableState(qh.getMainBlockDisplayHierarchy(_cube,opi)) == false)
                {
                    return null;
                }
            }
            else
            {
                qh.members = null;
                qmtns = null;
            }

            return qh;

        }

        /// <summary>
        /// On every invalidation of the preview, raises output-invalid when the preview is empty
        /// and output-valid otherwise.
        /// </summary>
        private void tvDest_Invalidated(object sender, InvalidateEventArgs e)
        {
            if ((tvDest.Nodes == null) || (tvDest.Nodes.Count < 1))
            {
                this.OnChangeOutputInvalid(EventArgs.Empty);
            }
            else
            {
                OnChangeOutputValid(EventArgs.Empty);
            }
        }

        
        /// <summary>
        /// The Clear all and Find buttons follow the source tree's enabled state.
        /// </summary>
        private void treeViewSrc_EnabledChanged(object sender, EventArgs e)
        {
            if (treeViewSrc.Enabled == true)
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

        private void tvDest_EnabledChanged(object sender, EventArgs e)
        {
            if (tvDest.Enabled == true)
            {
                tvDest.BackColor = SystemColors.Window;
            }
            else
            {
                tvDest.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Updates vcFilter first, so the rebuilt preview reflects the new filter.
        /// </summary>
        private void cbVirtualChildren_CheckedChanged(Object o, EventArgs e)
        {
            Global.DebugMessage("cbVirtualChildren_CheckedChanged", Global.DebugMessageLevel.Dev);
            setVcFilter();
            updateTVDest();
        }
        /// <summary>
        /// Stores the inverse of the box in the field and, when a query hierarchy is present, in it
        /// too.
        /// </summary>
        private void setVcFilter()
        {
            _vcFilter = !(cbVirtualChildren.Checked);
            if (_queryHierarchy != null)
            {
                _queryHierarchy.vcFilter = _vcFilter;
            }
        }





        #region AddRemoveQueryHierarchy Members

        /// <summary>
        /// Both AddRemoveQueryHierarchy members have empty bodies, so calls through that interface
        /// leave the panel unchanged.
        /// </summary>
        public void removeQueryHierarchy(QueryHierarchy queryHierarchy)
        {
        }

        public void addQueryHierarchy(QueryHierarchy queryHierarchy)
        {
        }

        #endregion

        /// <summary>
        /// Returns the members the panel works with. With a table, it flattens the jagged
        /// navigable-member array into distinct members; for example, [[A,B],[B,C]] gives A, B and
        /// C. A null array returns null. Without a table, it asks the hierarchy directly.
        /// </summary>
        protected override Member[] getMembers()
        {
            Member[] toReturn;
            if (_table != null)
            {
                Member[][] temp = _table.getQuery().getQueryHierarchy(_hierarchy.dimensionTypeId).getNavigableMembers(this.cube,opi);
                if (temp == null)
                {
                    return null;
                }
                Dictionary<Member, int> memberToFlatten = new Dictionary<Member, int>();
                for (int i = 0; i < temp.Length; i++)
                {
                    for (int j = 0; j < temp[i].Length; j++)
                    {
                        if (memberToFlatten.ContainsKey(temp[i][j]) == false)
                        {
                            memberToFlatten.Add(temp[i][j], 1);
                        }
                    }
                }
                ArrayList a = new ArrayList(memberToFlatten.Keys);
                toReturn = (Member[])a.ToArray(typeof(Member));
            }
            else
            {
                toReturn = _hierarchy.getMembers(true, false, 2);
            }
            return toReturn;
        }
    }
}
