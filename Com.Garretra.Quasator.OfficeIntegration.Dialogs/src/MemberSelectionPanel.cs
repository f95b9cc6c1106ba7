/*
 * A WinForms panel for building member-selection rules on one hierarchy while previewing the
 * members those rules produce. The left tree, treeViewSrc, is lazily loaded from _hierarchy;
 * checking a node stores a rule for that member in the base class's dictRuleType, and the include
 * combo box chooses which rule. After each change a QueryHierarchy is rebuilt from that state and
 * the right tree, tvDest, is reloaded from its main-block display hierarchy, with expanded nodes
 * kept open. initShow must run before the panel is used. Handlers are detached whenever the code
 * itself changes checks, selections or modes.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants; 
#endregion
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Advanced member Selection
    /// </summary>
    public class MemberSelectionPanel : BaseMemberSelectionPanel, FindSourceInterface
    {
        #region UI vars
        
        /// <summary>
        /// left tree
        /// </summary>
        private System.Windows.Forms.TreeView treeViewSrc;

        /// <summary>
        /// the options combo box
        /// </summary>
        private System.Windows.Forms.ComboBox cbInclude;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// contents of the options combo box
        /// </summary>
        private string[] dataArray;

        /// <summary>
        /// Resource manager
        /// </summary>
        private ResourceManager _rmT;

        /// <summary>
        /// total at bottom
        /// </summary>
        private System.Windows.Forms.CheckBox cbTotalsAtBottom;

        /// <summary>
        /// the destination tree
        /// </summary>
        private System.Windows.Forms.TreeView tvDest;

        /// <summary>
        /// Copy and paste context menu of the treeview
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu1;

        /// <summary>
        /// value of rule selected from the include combo box, used to set iconIndex of a node before it is selected
        /// </summary>
        private int  Rule_Last_Selected;

        /// <summary>
        /// setting to true will deactivate the checking of nodes when setting the iconIndex of the node being unchecked
        /// </summary>
        private bool cancelCheckEvent;

        /// <summary>
        /// the ProductState that this MemberSelectionPanel is in -- recorded at setProductState()
        /// </summary>
        private ProductState _productState;

        /// <summary>
        /// find dialog
        /// </summary>
        private FindDialog _fDlg;
        /// <summary>
        /// Docked on the panel itself next to splitContainer1, which holds both trees; it takes no
        /// part in any logic below.
        /// </summary>
        private Splitter splitter1;
        private ToolTip toolTip1;

        /// <summary>
        /// Opens a FindDialog over the source tree. treeViewSrc_EnabledChanged ties its Enabled
        /// state to the source tree, and setRuleRadioGroupStateForHierarchySubsetting can also
        /// switch it on.
        /// </summary>
        private Button btnFind;
        /// <summary>
        /// Runs clearAllRules. It is disabled in initShow when cells are frozen or rule selection
        /// is off, and otherwise follows the source tree's Enabled state.
        /// </summary>
        private Button btnClearAll;
        private Label lblMode;
        /// <summary>
        /// Entries are added in a fixed order: code, name, description, code and name, code and
        /// description, then id and description only in advanced labeling mode.
        /// cbMode_SelectedIndexChanged maps positions back to display modes, so the order must
        /// match that method.
        /// </summary>
        private ComboBox cbMode;
        /// <summary>
        /// The two buttons switch between previewing every member and previewing only what the
        /// checked rules produce. Each CheckedChanged handler acts only when its own button becomes
        /// checked, and it unchecks the other one in code.
        /// </summary>
        private RadioButton rbAllMembers;
        private RadioButton rbRules;
        private Label lblLeftTree;

        /// <summary>
        /// draw item image list
        /// </summary>
        private ImageList ilDrawItem;
        /// <summary>
        /// account view src image list
        /// </summary>
        private ImageList ilAccount;
        /// <summary>
        /// adjustment view src image list
        /// </summary>
        private ImageList ilAdjustment;
        /// <summary>
        /// analysis view src image list
        /// </summary>
        private ImageList ilAnalysis;
        /// <summary>
        /// currency view src image list
        /// </summary>
        private ImageList ilCurrency;
        /// <summary>
        /// org view src image list
        /// </summary>
        private ImageList ilOrganization;
        /// <summary>
        /// time view src image list
        /// </summary>
        private ImageList ilTime;
        /// <summary>
        /// custom view src image list
        /// </summary>
        private ImageList ilCustom;
        /// <summary>
        /// trader image list
        /// </summary>
        private ImageList ilTrader;
        /// <summary>
        /// frequency image list
        /// </summary>
        private ImageList ilFrequency;
        /// <summary>
        /// contains the image list been set
        /// </summary>
        private ImageList ilSrcDefault;

        /// <summary>
        /// preview label
        /// </summary>
        private Label lblPreview;

        /// <summary>
        /// selection label
        /// </summary>
        private Label lblSelection;

        /// <summary>
        /// splitter for inner controls
        /// </summary>
        private SplitContainer splitContainer1;

        /// <summary>
        /// panel for src tree
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// panel for dest tree
        /// </summary>
        private Panel panel2;

        /// <summary>
        /// splitter for selection label
        /// </summary>
        private SplitContainer splitContainer2;

        /// <summary>
        /// splitter for tree
        /// </summary>
        private SplitContainer splitContainer3;
        
        /// <summary>
        /// hide/unhide the virtual children
        /// </summary>
        private CheckBox cbVirtualChildren;

        /// <summary>
        /// Hosts a PropertyBasedMemberSelection child built in initShow. The panel is added to
        /// splitContainer1.Panel1 only for server hierarchies that have member properties, and is
        /// removed in every other case.
        /// </summary>
        private Panel propertyRulesPanel;

        /// <summary>
        /// Being a child of panel2 is the switch for reordering: reorderMember and
        /// tvDest_AfterSelect return at once when this panel is not in panel2.Controls.
        /// </summary>
        private Panel memberReorderPanel;
        private Button memberReorderUpButton;
        private Button memberReorderDownButton;
        /// <summary>
        /// Enabled once displayMemberReorderRuleL holds at least one rule, and disabled again when
        /// its click handler discards the list.
        /// </summary>
        private Button deleteReorderRulesButton;

        /// <summary>
        /// Supplies the single image shown on deleteReorderRulesButton.
        /// </summary>
        private ImageList imageList1;

        /// <summary>
        /// Saved by initShow so that clearAllRules can detach the selection handlers and disable
        /// the source tree again. clearAllRules needs this because it reloads the tree and
        /// re-attaches every handler.
        /// </summary>
        private bool _disableRuleSelection;

        #endregion

        #region Model and get/set methods

        /// <summary>
        /// Plain accessor over _productState with no side effects.
        /// </summary>
        public ProductState productState
        {
            get { return _productState; }
            set { _productState = value; }
        }

        /// <summary>
        /// Backed by _readOnlyTable, which starts as true.
        /// </summary>
        public bool readOnlyTable
        {
            get { return _readOnlyTable; }
            set { _readOnlyTable = value; }
        }
        bool _readOnlyTable = true;

        /// <summary>
        /// Each helper is attached to its own tree's BeforeExpand event and loads child nodes on
        /// demand. Its parameters (hierarchy, cube, display mode) must be refreshed through
        /// updateParams whenever the tree is reloaded or the display mode changes. Otherwise nodes
        /// expanded later would load with stale settings.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();
        /// <summary>
        /// The destination helper is pointed at the display hierarchy built from the current rules,
        /// not at _hierarchy. init sets its UpdateIcons to false, while the source helper gets
        /// true.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperDestTV = new Helper.LazyLoadingTreeViewHelper();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MemberSelectionPanel()
            : base()
        {
            // set the type of the control
            mspType = (Constants.MSPType.Hierarchical);
            // MS windows gen code
            InitializeComponent();

            // load up resource strings for this pane
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);



            // initialize the Include combo box with the options
            dataArray = new String[9];
            // A position in dataArray is the rule index used throughout: updateRule turns it into
            // a three-digit rule string, getComboSelectionFromRuleDict turns that string back into
            // a position, and the same index picks the image in ilDrawItem and in the source
            // tree's image list. Index 8 stands for no rule.
            dataArray[0] = _rmT.GetString("FMSMemberSelectRuleMember");
            dataArray[1] = _rmT.GetString("FMSMemberSelectRuleMemberChildren");
            dataArray[2] = _rmT.GetString("FMSMemberSelectRuleMemberDescendants");
            dataArray[3] = _rmT.GetString("FMSMemberSelectRuleMemberLeaf");		//  u(2)h(0)l(2)
            dataArray[4] = _rmT.GetString("FMSMemberSelectRuleChildren");
            dataArray[5] = _rmT.GetString("FMSMemberSelectRuleDescendants");
            dataArray[6] = _rmT.GetString("FMSMemberSelectRuleLeaf");			//	u(0)h(0)l(2)
            dataArray[7] = _rmT.GetString("FMSMemberSelectRuleNoMember");		//	u(0)h(0)l(0)
            dataArray[8] = _rmT.GetString("FMSMemberSelectRuleNoRule");		  //	u(-1)h(0)l(0)  
            // Binding the array makes cbInclude.SelectedIndex match the dataArray positions used
            // by updateRule.
            cbInclude.DataSource = dataArray;

            // These display-mode labels must stay in the same order that
            // cbMode_SelectedIndexChanged and changeModeComboBox expect.
            this.cbMode.Items.AddRange(new Object[] {				
                                                        this._rmT.GetString("FMSMemberSelectCBoxCode"),
                                                        this._rmT.GetString("FMSMemberSelectCBoxName"),
                                                        this._rmT.GetString("FMSMemberSelectCBoxDescription"),
                                                        this._rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
                                                        this._rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")                        
                                          });
            // The sixth entry exists only in advanced labeling mode, which is why every index-5
            // check below is also guarded by this flag.
            if (Com.Garretra.Quasator.OfficeIntegration.Model.Global.AdvancedMemberLabelingMode)
            {
                this.cbMode.Items.Add(this._rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));  
            }
            // A default display mode that stays in effect until initShow copies displayModeEnum
            // from _queryHierarchy.
            this._modeSrc = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Name;

            // This must run after InitializeComponent, because the handlers are attached to
            // controls that method creates.
            this.InitEventHandlers();
            // Invalidated fires whenever tvDest is redrawn. The handler uses it to tell listeners
            // whether the preview currently holds any nodes.
            tvDest.Invalidated += new InvalidateEventHandler(tvDest_Invalidated);
            // Both trees grey their background when disabled. The source tree also carries its
            // Enabled state over to Clear All and Find.
            treeViewSrc.EnabledChanged +=new EventHandler(treeViewSrc_EnabledChanged);
            tvDest.EnabledChanged += new EventHandler(tvDest_EnabledChanged);
            
        }//MemberSelectionPanel

        #endregion      

        #region UI coding
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the image lists and the tooltip created in InitializeComponent.
            // base.Dispose releases the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberSelectionPanel));
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.treeViewSrc = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ilSrcDefault = new System.Windows.Forms.ImageList(this.components);
            this.cbInclude = new System.Windows.Forms.ComboBox();
            this.cbVirtualChildren = new System.Windows.Forms.CheckBox();
            this.lblSelection = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.rbAllMembers = new System.Windows.Forms.RadioButton();
            this.rbRules = new System.Windows.Forms.RadioButton();
            this.lblLeftTree = new System.Windows.Forms.Label();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyRulesPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tvDest = new System.Windows.Forms.TreeView();
            this.memberReorderPanel = new System.Windows.Forms.Panel();
            this.deleteReorderRulesButton = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.memberReorderUpButton = new System.Windows.Forms.Button();
            this.memberReorderDownButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            this.lblMode = new System.Windows.Forms.Label();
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
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.memberReorderPanel.SuspendLayout();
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
            this.ilMemberDimensions.Images.SetKeyName(0, "AccountConceptDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(1, "AccountStandardDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(2, "AccountAccountDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(3, "AnalysisConceptDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(4, "AnalysisStandardDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(5, "AnalysisAnalysisDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(6, "CurrencyConceptDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(7, "CurrencyStandardDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(8, "CurrencyCurrencyDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(9, "OrgConceptDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(10, "OrgStandardDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(11, "OrgOrgDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(12, "TimeConceptDimension.gif");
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
            this.splitContainer3.Panel1.Controls.Add(this.treeViewSrc);
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.cbInclude);
            this.splitContainer3.Panel2.Controls.Add(this.cbVirtualChildren);
            this.splitContainer3.Panel2.Controls.Add(this.lblSelection);
            resources.ApplyResources(this.splitContainer3.Panel2, "splitContainer3.Panel2");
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
            this.splitContainer2.Panel1.Controls.Add(this.lblLeftTree);
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnFind);
            this.splitContainer2.Panel2.Controls.Add(this.btnClearAll);
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            // 
            // rbAllMembers
            // 
            resources.ApplyResources(this.rbAllMembers, "rbAllMembers");
            this.rbAllMembers.Name = "rbAllMembers";
            // 
            // rbRules
            // 
            resources.ApplyResources(this.rbRules, "rbRules");
            this.rbRules.Name = "rbRules";
            this.rbRules.TabStop = true;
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
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.lblPreview);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // propertyRulesPanel
            // 
            resources.ApplyResources(this.propertyRulesPanel, "propertyRulesPanel");
            this.propertyRulesPanel.Name = "propertyRulesPanel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tvDest);
            this.panel2.Controls.Add(this.memberReorderPanel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            // memberReorderPanel
            // 
            this.memberReorderPanel.Controls.Add(this.deleteReorderRulesButton);
            this.memberReorderPanel.Controls.Add(this.memberReorderUpButton);
            this.memberReorderPanel.Controls.Add(this.memberReorderDownButton);
            resources.ApplyResources(this.memberReorderPanel, "memberReorderPanel");
            this.memberReorderPanel.Name = "memberReorderPanel";
            // 
            // deleteReorderRulesButton
            // 
            resources.ApplyResources(this.deleteReorderRulesButton, "deleteReorderRulesButton");
            this.deleteReorderRulesButton.ImageList = this.imageList1;
            this.deleteReorderRulesButton.Name = "deleteReorderRulesButton";
            this.toolTip1.SetToolTip(this.deleteReorderRulesButton, resources.GetString("deleteReorderRulesButton.ToolTip"));
            this.deleteReorderRulesButton.UseVisualStyleBackColor = true;
            this.deleteReorderRulesButton.Click += new System.EventHandler(this.deleteReorderRulesButton_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Delete.gif");
            // 
            // memberReorderUpButton
            // 
            resources.ApplyResources(this.memberReorderUpButton, "memberReorderUpButton");
            this.memberReorderUpButton.Name = "memberReorderUpButton";
            this.toolTip1.SetToolTip(this.memberReorderUpButton, resources.GetString("memberReorderUpButton.ToolTip"));
            this.memberReorderUpButton.Click += new System.EventHandler(this.memberReorderUpButton_Click);
            // 
            // memberReorderDownButton
            // 
            resources.ApplyResources(this.memberReorderDownButton, "memberReorderDownButton");
            this.memberReorderDownButton.Name = "memberReorderDownButton";
            this.toolTip1.SetToolTip(this.memberReorderDownButton, resources.GetString("memberReorderDownButton.ToolTip"));
            this.memberReorderDownButton.Click += new System.EventHandler(this.memberReorderDownButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbMode);
            this.panel1.Controls.Add(this.cbTotalsAtBottom);
            this.panel1.Controls.Add(this.lblMode);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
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
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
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
            // MemberSelectionPanel
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.splitter1);
            this.Name = "MemberSelectionPanel";
            resources.ApplyResources(this, "$this");
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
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
            this.panel2.ResumeLayout(false);
            this.memberReorderPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// initialize the event handlers used by the UI
        /// </summary>
        private void InitEventHandlers()
        {
            // Every subscription here has a matching removal in DisableEventHandlers. Calling this
            // method again without DisableEventHandlers in between would subscribe each handler a
            // second time, so the two calls must stay paired.
            this.treeViewSrc.AfterSelect += new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
            this.cbInclude.SelectionChangeCommitted += new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
            this.cbInclude.DrawItem += new DrawItemEventHandler(this.cbInclude_DrawItem);

            this.contextMenu1.Popup += new EventHandler(this.contextMenu1_Popup);

            //dealing with checking and unchecking checkboxes on leftTreeNodes
            this.treeViewSrc.AfterCheck += new TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
            // BeforeCheck runs before AfterCheck for the same click. It sets cbInclude's
            // selection, and updateRule then reads that selection when AfterCheck runs.
            this.treeViewSrc.BeforeCheck += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);

            // mode selection events
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            
            // Only changes cbInclude's back color to show its enabled state.
            this.cbInclude.EnabledChanged += new System.EventHandler(cbInclude_EnabledChanged);


            this.rbRules.CheckedChanged += new System.EventHandler(this.rbRules_CheckedChanged);
            this.rbAllMembers.CheckedChanged += new System.EventHandler(this.rbAllMembers_CheckedChanged);

            cbVirtualChildren.CheckedChanged += cbVirtualChildren_CheckedChanged;

            // Lazy loading runs through these BeforeExpand handlers. Detaching them, as
            // DisableEventHandlers does, means an expand does not fetch children.
            this.treeViewSrc.BeforeExpand += lazyLoadingTvHelperSrcTV.treeView_BeforeExpand;
            this.tvDest.BeforeExpand += lazyLoadingTvHelperDestTV.treeView_BeforeExpand;
        }//InitEventHandlers
        /// <summary>
        /// removes the event handlers used by the UI
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removal works with a freshly built delegate because delegate equality compares
            // target and method, not instance identity.
            this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);

            //dealing with checking and unchecking checkboxes on leftTreeNodes
            this.treeViewSrc.AfterCheck -= new TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
            this.treeViewSrc.BeforeCheck -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);


            // mode selection events
            this.cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            this.cbInclude.EnabledChanged -= new System.EventHandler(cbInclude_EnabledChanged);
            this.cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
            this.cbInclude.DrawItem -= new DrawItemEventHandler(this.cbInclude_DrawItem);
            this.contextMenu1.Popup -= new EventHandler(this.contextMenu1_Popup);
            this.rbRules.CheckedChanged -= new System.EventHandler(this.rbRules_CheckedChanged);
            this.rbAllMembers.CheckedChanged -= new System.EventHandler(this.rbAllMembers_CheckedChanged);
            cbVirtualChildren.CheckedChanged -= cbVirtualChildren_CheckedChanged;

            this.treeViewSrc.BeforeExpand -= lazyLoadingTvHelperSrcTV.treeView_BeforeExpand;
            this.tvDest.BeforeExpand -= lazyLoadingTvHelperDestTV.treeView_BeforeExpand;
        }//DisableEventHandlers

        /// <summary>
        /// Lets the base class change source-tree checks and selections from code without running
        /// the rule logic in the handlers. Every call must be followed by
        /// enableTVSrcCheckSelectEvents, or the tree stops responding to the user.
        /// </summary>
        protected override void disableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);

            //dealing with checking and unchecking checkboxes on leftTreeNodes
            this.treeViewSrc.BeforeCheck -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck -= new TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }

        protected override void enableTVSrcCheckSelectEvents()
        {
            this.treeViewSrc.AfterSelect += new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
            this.treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);

            //dealing with checking and unchecking checkboxes on leftTreeNodes
            this.treeViewSrc.BeforeCheck += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);
            this.treeViewSrc.AfterCheck += new TreeViewEventHandler(this.treeViewSrc_OnAfterCheck);
        }

        #endregion

        #region public methods--used by other classes and panels

        /// <summary>
        /// initializes the  panel by filling in the tree control..
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            // Passing false for showMemberReorder means the reorder panel is removed from panel2.
            initShow(disableRuleSelection, showPropertyMemberSelection, false);

        }//initShow

        /// <summary>
        /// initializes the  panel by filling in the tree control..
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            // Kept so clearAllRules can apply the same restrictions again after it rebuilds the
            // source tree.
            _disableRuleSelection = disableRuleSelection;
            base.initShow(disableRuleSelection, showPropertyMemberSelection, showMemberReorder);

            // A MemberRuleTime parent hides the totals option for attribute hierarchies. With no
            // checked rule in that case, the destination tree is left empty and the output is
            // reported invalid.
            bool timeRulesCase = (this.Parent.GetType() == typeof(MemberRuleTime));
            if (_hierarchy != null)
            {
                resetVisibilityOfComponents(timeRulesCase);
            }

            // Reordering is offered only when it is requested, the query hierarchy is not
            // client-side and cells are not frozen. In every other case the panel is taken out of
            // panel2.
            if (showMemberReorder)
            {
                if (!_queryHierarchy.clientHierarchy && !_freezeCells)
                {
                    if (!this.panel2.Controls.Contains(memberReorderPanel))
                    {
                        this.panel2.Controls.Add(memberReorderPanel);
                    }
                }
                else
                {
                    this.panel2.Controls.Remove(memberReorderPanel);
                }
            }
            else
            {
                this.panel2.Controls.Remove(memberReorderPanel);
            }

            // Chooses the source image list for the dimension type before any nodes load, so rule
            // icon indexes resolve against the right images.
            setImageIndexFromDimensionTypeRole(_hierarchy.dimensionTypeRole);
            // Stays disabled until a source node that carries a rule is selected;
            // treeViewSrc_OnAfterSelect enables it.
            cbInclude.Enabled = false;

            this._modeSrc = this._queryHierarchy.displayModeEnum;

            // The Totals at bottom box mirrors the query hierarchy's reversed state.
            // setExpandCollapseDirection later turns the box back into a direction.
            this.cbTotalsAtBottom.Checked = this._queryHierarchy.isReversed();


            // Detached first so that restoring the checkbox does not run
            // cbVirtualChildren_CheckedChanged, which can reset all rules.
            cbVirtualChildren.CheckedChanged -= cbVirtualChildren_CheckedChanged;

            // vcFilter true means virtual children are filtered out, so the box is unchecked;
            // false leaves it checked.
            _vcFilter = _queryHierarchy.vcFilter;
            if (!_vcFilter)
            {
                cbVirtualChildren.Checked = true;
            }
            else
            {
                cbVirtualChildren.Checked = false;
            }

            // Hierarchies without virtual children keep the box disabled. The handler is attached
            // again only in the other branch.
            if (_hierarchy.isNonVirtualChildDimensionType())
            {
                cbVirtualChildren.Enabled = false;
            }
            else
            {
                cbVirtualChildren.Enabled = true;
                cbVirtualChildren.CheckedChanged += cbVirtualChildren_CheckedChanged;   
            }

            // Update mode is held across the load and the rule restore, so the cleared tree does
            // not repaint in between.
            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();

            // init(false) loads the top-level members and restores dictRuleType from
            // _queryHierarchy. If it fails, a single message node is shown, the tree is disabled,
            // and the method returns before the destination tree is built.
            if (!init(false))
            {
                treeViewSrc.Nodes.Add(this._rmT.GetString("FMSTCErrorNoInfo"));
                treeViewSrc.EndUpdate();
                treeViewSrc.Enabled = false;
                return;
            }

            //it is important that the following call be here rather than any earlier
            //   because we need all 3 state arrays to be instantiated--this is what init() is for
            DisableEventHandlers();
            // Handlers are detached at this point, so setting check marks and icons from the
            // restored rules does not raise AfterCheck and rewrite those rules.
            initDisplayRulesState(treeViewSrc.Nodes);
            treeViewSrc.EndUpdate();

            bool dontdisplaytreeView1 = false;
            // When both radio buttons are disabled, the mode is still set from whether any rule is
            // checked. In the time-rules case with no checked rule, the output is reported invalid
            // and the destination tree is skipped.
            if (!rbAllMembers.Enabled && !rbRules.Enabled)
            {
                treeViewSrc.Enabled = true;
                if (!isAnyNodeChecked(treeViewSrc.Nodes))
                {
                    if (timeRulesCase)
                    {
                        dontdisplaytreeView1 = true;
                        OnChangeOutputInvalid(EventArgs.Empty);
                    }
                    else
                    {
                        rbAllMembers.Checked = true;
                        rbRules.Checked = false;
                        treeViewSrc.Enabled = rbRules.Checked;
                    }
                }
                else
                {
                    rbRules.Checked = true;
                    rbAllMembers.Checked = false;
                    treeViewSrc.Enabled = rbRules.Checked;
                }
            }
            else if (isAnyNodeChecked(treeViewSrc.Nodes))
            {
                // A checked rule anywhere in the tree means rules mode. Setting
                // treeViewSrc.Enabled from rbRules.Checked keeps the tree usable only in that
                // mode.
                rbAllMembers.Checked = false;
                rbRules.Checked = true;
                treeViewSrc.Enabled = rbRules.Checked;
            }
            else
            {
                // With nothing checked, the panel starts in all-members mode and the source tree
                // is disabled.
                rbAllMembers.Checked = true;
                rbRules.Checked = false;
                treeViewSrc.Enabled = rbRules.Checked;
            }
            // A query hierarchy subset can override the choice above and lock both radio buttons.
            setRuleRadioGroupStateForHierarchySubsetting();
            // Selects the cbMode entry for _modeSrc while handlers are still detached, so
            // cbMode_SelectedIndexChanged does not run here.
            changeModeComboBox(this._modeSrc, this.cbMode);

            // InitEventHandlers re-adds every handler that DisableEventHandlers removed above,
            // including cbMode and cbVirtualChildren.
            this.InitEventHandlers();

            treeViewSrc.BeginUpdate();
            if (_selectedMember != null)
            {
                bool found = false;
                // Expands the lazily loaded ancestors of _selectedMember until it is found, so the
                // member passed in by the caller becomes visible.
                drillLazyLoadedTree(_selectedMember, ref found, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);
            }
            treeViewSrc.EndUpdate();

            // Read-only rule mode: the selection and include handlers are detached and every rule
            // control is disabled. The destination tree stays usable.
            if (disableRuleSelection)
            {
                treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);

                cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                cbVirtualChildren.CheckedChanged -= cbVirtualChildren_CheckedChanged;
                
                treeViewSrc.Enabled = false;
                cbInclude.Enabled = false;
                btnClearAll.Enabled = false;

                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;

                cbVirtualChildren.Enabled = false;
            }

            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            if (!dontdisplaytreeView1)
            {
                // The destination tree is built only when a main-block display hierarchy exists
                // and is in a navigable state; otherwise it is left empty.
                QueryHierarchy.DisplayHierarchy dh = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);
                if (dh == null || !isValidNavigableState(dh))
                {
                    tvDest.Nodes.Clear();
                }
                else
                {
                    if (_queryHierarchy.hasMainBlock())
                    {
                        Hierarchy tempDH = (Hierarchy)_queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);
                        long cacheKeyToken = 0;
                        Global.DebugMessage("Lazy loading the destination tree", Global.DebugMessageLevel.Dev);
                        tempDH.getMembersAsTree(tvDest.Nodes, _modeSrc, Helper.getMembersAsTreeRequest((int)MemberStringsLoader.SubTreeTraversalMode.EXPANSION, cacheKeyToken, 0, true, null));
                        // The destination helper must point at the same display hierarchy and mode
                        // used for the load, so nodes expanded later match.
                        lazyLoadingTvHelperDestTV.updateParams(tempDH, cube, _modeSrc, this);
                    }
                    else
                    {
                        tvDest.Nodes.Clear();
                    }
                }
            }

            // With saved _displayMembers, showDisplayState restores the previous expansion.
            // Without them, only the top-level nodes are expanded and the tree is scrolled to its
            // first node.
            if (this._displayMembers != null)
            {
                this.showDisplayState(this.tvDest.Nodes);
            }
            else
            {
                foreach (TreeNode tn in this.tvDest.Nodes)
                {
                    tn.Expand();
                }
                if (tvDest.Nodes.Count > 0)
                {
                    tvDest.TopNode = tvDest.Nodes[0];
                }
            }
            // A CDA table shows a fully loaded, read-only-looking preview. All member strings are
            // fetched and the whole tree is built at once.
            if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                lblPreview.Text = this._rmT.GetString("FMSTCMSPDestTreeLabel");
                tvDest.BackColor = SystemColors.Control;
                Hierarchy tempDH = (Hierarchy)_queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);

                Global.DebugMessage("Fully loading the destination tree for CDA", Global.DebugMessageLevel.Dev);
                tempDH.fetchAllMemberStrings(_modeSrc);

                tvDest.Nodes.Clear();
                tempDH.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);

                // ExpandAll runs with the lazy BeforeExpand handlers detached, so they do nothing
                // on this already fully loaded tree.
                DisableEventHandlers();
                tvDest.ExpandAll();
                InitEventHandlers();

                tvDest.ShowPlusMinus = false;

                if (getMemberSelectionType(queryHierarchy, cube) == Constants.MSPType.Time)
                {
                    cbVirtualChildren.Enabled = false;
                }
            }
            tvDest.EndUpdate();
            // Runs after the final load, because every reload creates new nodes with default
            // icons.
            getSpecialDimensionIcons(tvDest.Nodes);

            cbTotalsAtBottom.Enabled = true;

            // Frozen cells lock both trees and every rule control, including the Totals at bottom
            // box that was just enabled.
            if (_freezeCells)
            {
                treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
                cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);

                treeViewSrc.Enabled = false;
                tvDest.Enabled = false;
                cbInclude.Enabled = false;
                btnClearAll.Enabled = false;
                cbTotalsAtBottom.Enabled = false;

                rbAllMembers.Enabled = false;
                rbRules.Enabled = false;
            }

            // A slicer has no totals placement, so the box is disabled and the preview gets the
            // slicer label.
            if (this.isSlicer)
            {
                this.cbTotalsAtBottom.Enabled = false;
                tvDest.BackColor = SystemColors.Control;
                this.lblPreview.Text = this._rmT.GetString("FMSMemberSelectDestLabel3");
            }
            // No selected source node means no rule to edit, so the include box stays disabled.
            if (this.treeViewSrc.SelectedNode == null)
            {
                this.cbInclude.Enabled = false;
            }


            this.toolTip1.SetToolTip(this.btnFind, _rmT.GetString("FMSToolTipFind"));
            this.toolTip1.SetToolTip(this.btnClearAll, _rmT.GetString("FMSToolTipClearAll"));


            // Property filters apply only to server hierarchies with member properties. Each
            // existing rule is copied through Clone into propertyFilterRuleL, so the child panel
            // edits that list and not the array in _queryHierarchy.
            if (showPropertyMemberSelection && _hierarchy != null && _hierarchy.isServer())
            {
                if (_hierarchy.hasMemberProperties())
                {
                    if (_queryHierarchy.propertyFilterRules != null && _queryHierarchy.propertyFilterRules.Length > 0)
                    {
                        propertyFilterRuleL = new List<PropertyFilterRule>();
                        for (int ii = 0; ii < _queryHierarchy.propertyFilterRules.Length; ii++)
                        {
                            propertyFilterRuleL.Add((PropertyFilterRule)_queryHierarchy.propertyFilterRules[ii].Clone());
                        }
                    }
                    else
                    {
                        propertyFilterRuleL = new List<PropertyFilterRule>();
                    }

                    propertyRulesPanel.Controls.Clear();

                    // Editing is blocked when rule selection is disabled or a hierarchy subset is
                    // in use.
                    bool preventEdit = disableRuleSelection || queryHierarchySubset != null;

                    PropertyBasedMemberSelection upperPanel =
                        new PropertyBasedMemberSelection(this, preventEdit, _freezeCells, propertyFilterRuleL, _hierarchy);
                    propertyRulesPanel.Controls.Add(upperPanel);
                    upperPanel.Dock = DockStyle.Fill;

                    if (!this.splitContainer1.Panel1.Controls.Contains(propertyRulesPanel))
                    {
                        this.splitContainer1.Panel1.Controls.Add(propertyRulesPanel);
                    }
                }
                else
                {
                    this.splitContainer1.Panel1.Controls.Remove(this.propertyRulesPanel);
                }
            }
            else
            {
                this.splitContainer1.Panel1.Controls.Remove(this.propertyRulesPanel);
            }

            // Reorder rules kept from an earlier session can be deleted right away.
            if (displayMemberReorderRuleL != null && displayMemberReorderRuleL.Count > 0)
            {
                this.deleteReorderRulesButton.Enabled = true;
            }
        }//initShow


        /// <summary>
        /// Sets the text and enable state of the panel's options combobox.
        /// </summary>
        /// <param name="s">the new value to display</param>
        /// <param name="enabled">true to enable the combo box</param>
        public override void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
            // A null text keeps the current caption. The box is made visible whatever enabled
            // value is passed.
            if (s != null)
            {
                cbTotalsAtBottom.Text = s;
            }
            cbTotalsAtBottom.Visible = true;
            cbTotalsAtBottom.Enabled = enabled;
        }//setTotalsBoxTextAndEnable


        /// <summary>
        /// Whether totals at bottom check box is checked
        /// </summary>
        /// <returns>Whether totals at bottom check </returns>
        public override bool isTotalsBoxChecked()
        {
            return cbTotalsAtBottom.Checked;
        }//isTotalsBoxChecked

        /// <summary>
        /// Set the rule radio groups on or off depending on whether we're doing hierarchy subsetting or not.
        /// </summary>
        private void setRuleRadioGroupStateForHierarchySubsetting()
        {
            // Without a subset this method changes nothing. A subset with rules forces rules mode
            // and locks both radio buttons; a subset without rules selects all members and leaves
            // both buttons usable.
            if (this.queryHierarchySubset != null)
            {
                if (this.queryHierarchySubset.hasMemberSelectionRules())
                {
                    this.rbAllMembers.Checked = false;
                    this.rbAllMembers.Enabled = false;
                    this.rbRules.Checked = true;
                    this.rbRules.Enabled = false;
                    this.btnFind.Enabled = true;
                }
                else
                {
                    this.rbAllMembers.Checked = true;
                    this.rbAllMembers.Enabled = true;
                    this.rbRules.Checked = false;
                    this.rbRules.Enabled = true;
                    this.btnFind.Enabled = true;
                }
            }
        }//setRuleRadioGroupStateForHierarchySubsetting

        /// <summary>
        /// sets the visibility of various components based on the Hierarchy type--
        /// AttributeHierarchies can have the mem options but not the virtual children options
        /// FlatHierarchies have neither
        /// </summary>
        /// <param name="timeRulesCase">true if this is from a Rule by Member for Time wizard</param>
        private void resetVisibilityOfComponents(bool timeRulesCase)
        {
            // Flat hierarchies hide the rule and totals controls. Attribute hierarchies hide only
            // virtual children, plus totals in the time-rules case. For example, an attribute
            // hierarchy in the time-rules case hides the virtual-children and totals boxes and
            // leaves the visibility of lblSelection and cbInclude unchanged.
            bool flatHierarchy = _hierarchy.isFlatDimensionType();
            bool attributeHierarchy = _hierarchy.isNonVirtualChildDimensionType();
            if (flatHierarchy || attributeHierarchy)
            {
                cbVirtualChildren.Visible = false;
                if (flatHierarchy)
                {
                    lblSelection.Visible = false;
                    cbTotalsAtBottom.Visible = false;
                    cbInclude.Visible = false;
                }
                else
                {
                    if (timeRulesCase)
                    {//no reversed option for time rules
                        cbTotalsAtBottom.Visible = false;
                    }
                    else
                    {//attribute hierarchies for ordinary MSPs
                        lblSelection.Visible = true;
                        cbInclude.Visible = true;
                        cbTotalsAtBottom.Visible = true;
                    }
                }
            }
            else
            {
                cbVirtualChildren.Visible = true;
                cbTotalsAtBottom.Visible = true;
                lblSelection.Visible = true;
                cbInclude.Visible = true;
            }
        }//resetVisibilityOfComponents


        /// <summary>
        /// Set visibility of VC and Rules on 
        /// </summary>
        /// <param name="visible"></param>
        public void setMSPUIForAllocation(bool visible)
        {
            // Shows or hides the totals and virtual-children boxes together. Their Enabled state
            // is not changed.
            cbTotalsAtBottom.Visible = visible;
            cbVirtualChildren.Visible = visible;

        }//setMSPUIForAllocation


        /// <summary>
        /// hides/changes the default contents of MemberSelectionPanel UI so that it can be used
        /// for the ConsumedBy member selection in the RulesByMemberTime wizard
        /// </summary>
        public void initConsumedByMemberTimeRule()
        {
            // Hides the totals and display-mode controls and enables the radio buttons and the
            // destination tree, which gets the consumed-by label. The virtual-children box is
            // disabled and hidden.
            cbTotalsAtBottom.Hide();
            lblMode.Hide();
            cbMode.Hide();
            
            tvDest.Enabled = true;
            tvDest.BackColor = SystemColors.Control;
            lblPreview.Text = this._rmT.GetString("FMSMemberSelectDestLabel4");
            lblLeftTree.Visible = true;
            lblLeftTree.Enabled = true;
            rbAllMembers.Visible = true;
            rbRules.Visible = true;
            rbAllMembers.Enabled = true;
            rbRules.Enabled = true;
            cbVirtualChildren.Enabled = false;
            cbVirtualChildren.Visible = false;
        }//initConsumedByMemberTimeRule


        #endregion

        #region private methods

        /// <summary>
        /// initializes the tree.....
        /// </summary>
        /// <param name="isClearing"> true to get the tree to expand to the level
        ///  setting or see how many lines are expanded
        /// </param>
        private bool init(bool isClearing)
        {
            // Returns false, so the caller shows an error node, when there is no node collection
            // or when loading yields no top-level nodes.
            if (treeViewSrc.Nodes == null)
            {
                return false;
            }

            Global.DebugMessage("Lazy loading the source tree", Global.DebugMessageLevel.Dev);
            long cacheKeyToken = 2;
            // The source tree is loaded with the SELECTION traversal mode and cache token 2. The
            // destination tree uses EXPANSION and token 0.
            _hierarchy.getMembersAsTree(treeViewSrc.Nodes, _modeSrc, Helper.getMembersAsTreeRequest((int)MemberStringsLoader.SubTreeTraversalMode.SELECTION, cacheKeyToken, 0, true, null));
            lazyLoadingTvHelperSrcTV.UpdateIcons = true;
            lazyLoadingTvHelperSrcTV.updateParams(_hierarchy, cube, _modeSrc, cacheKeyToken, this);

            // An empty hierarchy counts as a failure. In that case dictRuleType is not cleared.
            if (treeViewSrc.Nodes.Count < 1)
            {
                return false;
            }

            lazyLoadingTvHelperDestTV.UpdateIcons = false;


            // All rules are dropped. With isClearing true (the Clear All path) they are not
            // restored from _queryHierarchy, so the panel starts with no rules.
            dictRuleType.Clear();
            if (!isClearing)
            {
                initStateArraysFromQueryHierarchy();
            }

            return true;

        }//init


        /// <summary>
        /// gets the QueryHierarchy based on the current state found in the Disaply panel controls
        /// </summary>
        /// <returns></returns>
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {
            return initQueryHierarchyFromStateArrays();
        }//getQueryHierarchyFromSelectionState()


        /// <summary>
        /// gets the QueryHierarchy based on the state found on the current panel.
        /// </summary>
        /// <returns></returns>
        public override QueryHierarchy initQueryHierarchyFromStateArrays()
        {
            // Adds the virtual-children setting on top of the base result. A null result, which
            // callers treat as having no valid rules, is passed through unchanged.
            QueryHierarchy qh = base.initQueryHierarchyFromStateArrays();
            if (qh != null)
            {
                qh.vcFilter = !cbVirtualChildren.Checked;
            }
            return qh;
        }//initQueryHierarchyFromStateArrays

        /// <summary>
        /// A checked Totals at bottom box maps to the before direction, and an unchecked box maps
        /// to after.
        /// </summary>
        public override void setExpandCollapseDirection(QueryHierarchy qh)
        {
            if (cbTotalsAtBottom.Checked)
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_before;
            }
            else
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_after;
            }
        }//setExpandCollapseDirection        

        /// <summary>
        /// Gets the treenodes of the selected(destination) tree (all of them) as a flat list ordered so that a depth-first search
        /// of the tree will yield these nodes in the same order as they appear in the List.
        /// </summary>
        /// <returns></returns>
        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(tvDest.Nodes);
        }//getSelectedAllNodesAsFlatList

        /// <summary>
        /// Like getSelectedAllNodesAsFlatList, but limited to nodes currently visible in tvDest.
        /// cbVirtualChildren_CheckedChanged uses it to remember what to show again.
        /// </summary>
        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
            return getVisibleNodesAsFlatList(tvDest.Nodes);
        }//getSelectedVisibleNodesAsFlatList

        /// <summary>
        /// Flattens the source tree instead of the destination tree.
        /// </summary>
        public MemberTreeNode[] getTreeNodesAsFlatList()
        {
            return getTreeNodesAsFlatList(treeViewSrc.Nodes);
        }//getTreeNodesAsFlatList

        /// <summary>
        /// Gets the leaf nodes of the tree..as currently modified by the member selection tables
        /// </summary>
        /// <returns></returns>
        public Member[] resolvedLeafMembers()
        {
            // Builds a fresh QueryHierarchy from the current panel state and asks it for the
            // navigable leaf members.
            return getQueryHierarchyFromSelectionState().getNavigableLeafMembersFlat(_cube, opi);
        }//resolvedLeafMembers

        #endregion

        #region eventHandlers

        /// <summary>
        /// event handler for cbInclude (include combobox)..
        /// this is an event handler for the selection change committed, so it is only executed when the user
        /// selects from a pulldown list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbInclude_OnSelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted is raised only by user action. Setting SelectedIndex from
            // code elsewhere does not reach this handler.
            this.Cursor = Cursors.WaitCursor;
            // updateRule updates the member's existing dictRuleType entry, if there is one, and
            // returns the three-digit rule string stored in the node's Tag.
            string sRule = updateRule(memIdFromSelectedNode(treeViewSrc, null));
            // Without a cube the rule is already recorded, but the preview and icons are left as
            // they were.
            if (cube == null)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            // Rebuilds the destination tree from the updated rules before the source node's icon
            // is refreshed.
            maintainTVDisplayState(false);

            treeViewSrc.BeginUpdate();
            // Choosing no rule on a checked node unchecks it. That raises BeforeCheck and
            // AfterCheck, which remove the rule and refresh the preview.
            if (cbInclude.SelectedIndex == 8 && treeViewSrc.SelectedNode.Checked)
            {
                treeViewSrc.SelectedNode.Checked = false;
            }
                // The node icon index equals the combo index, because the source image lists keep
                // rule icons at the same positions as dataArray.
                treeViewSrc.SelectedNode.SelectedImageIndex = treeViewSrc.SelectedNode.ImageIndex = this.cbInclude.SelectedIndex;
            treeViewSrc.SelectedNode.Tag = sRule;
            setRuleIcons(treeViewSrc.SelectedNode);
            treeViewSrc.EndUpdate();
            this.Cursor = Cursors.Default;

            // Save the selected item for future use
            if (cbInclude.SelectedIndex != 8)
            {
                // Keeps the last real rule, so the next time a node is checked,
                // treeViewSrc_OnBeforeCheck can preselect it.
                Rule_Last_Selected = cbInclude.SelectedIndex;
            }

            onUserInitiatedChange(EventArgs.Empty);
        }//cbInclude_OnSelectionChangeCommitted



        /// <summary>
        /// Maps the combobox selection to the string representation of the rule.
        /// </summary>
        /// <param name="mid">member id</param>
        /// <returns></returns>
        private string updateRule(int mid)
        {
            // Each combo index maps to three digits: a member-itself flag (-1 meaning no rule),
            // then two levels that appear to be 0, 1 or 2. Unknown indexes fall back to the
            // no-rule values.
            int unchecked1, checked2, leaf;
            switch (cbInclude.SelectedIndex)
            {
                case 0:
                    unchecked1 = 1;
                    checked2 = 0;
                    leaf = 0;
                    break;
                case 1:
                    unchecked1 = 1;
                    checked2 = 1;
                    leaf = 1;
                    break;
                case 2:
                    unchecked1 = 1;
                    checked2 = 2;
                    leaf = 2;
                    break;
                case 3:
                    unchecked1 = 1;
                    checked2 = 0;
                    leaf = 2;
                    break;
                case 4:
                    unchecked1 = 0;
                    checked2 = 1;
                    leaf = 1;
                    break;
                case 5:
                    unchecked1 = 0;
                    checked2 = 2;
                    leaf = 2;
                    break;
                case 6:
                    unchecked1 = 0;
                    checked2 = 0;
                    leaf = 2;
                    break;
                case 7:
                    unchecked1 = 0;
                    checked2 = 0;
                    leaf = 0;
                    break;
                case 8:
                    unchecked1 = -1;
                    checked2 = 0;
                    leaf = 0;
                    break;
                default:
                    unchecked1 = -1;
                    checked2 = 0;
                    leaf = 0;
                    break;
            }
            // Concatenating the digits gives the rule string. For example, index 3 gives 1, 0, 2,
            // which becomes "102", and index 8 gives "-100", the same no-rule key that
            // getComboSelectionFromRuleDict uses.
            string sRule = unchecked1.ToString() + checked2.ToString() + leaf.ToString();
            // modify the node's info
            if (dictRuleType.ContainsKey(mid))
            {
                // Only an existing entry is changed here. New entries are added by
                // treeViewSrc_OnAfterCheck when a node becomes checked.
                modifyDictRuleType(mid, Helper.getRuleFromStringRep(sRule));
            }

            return sRule;

        }//updateRule



        /// <summary>
        /// event handler for Selected Node (left tree)..when the user clicks on a different member on the left...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewSrc_OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            MemberTreeNode tn = (MemberTreeNode)e.Node;
            if (tn == null)
            {//this should never happen
                return;
            }
            // Sets cbInclude from the node's stored rule without raising SelectionChangeCommitted.
            // A node with no rule gets 8, which leaves the box disabled.
            int index = getComboSelectionFromRuleDict(tn);
            if (index == 8)
            {//no rule
                cbInclude.Enabled = false;
            }
            else
            {
                cbInclude.Enabled = true;
            }
        }//treeViewSrc_OnAfterSelect

        /// <summary>
        /// event handler for Selected Node (left tree)..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == null)
            {
                e.Cancel = true;
                return;
            }
            // Keeps the selected icon equal to the rule icon, so selecting a node does not change
            // how its rule looks.
            e.Node.SelectedImageIndex = e.Node.ImageIndex;
        }// treeViewSrc_OnBeforeSelect


        /// <summary>
        /// This method would also update the right tree and the filtered left tree appropriately(left tree might not be 
        /// filtered though).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            TreeNode tn = e.Node;
            MemberTreeNode mtn1 = (MemberTreeNode)tn;
            int mid = mtn1.member.Id;
            // The rule comes from cbInclude, which treeViewSrc_OnBeforeCheck set just before this
            // event.
            string sRule = updateRule(mid);
            mtn1.Tag = sRule;
            List<TreeNode> a = new List<TreeNode>();
            TreeNode parentNode;
            // Collects the node and all its ancestors, the node first and the root last. For a
            // node two levels deep the list is node, parent, root, and the icon helpers update the
            // whole path.
            while (tn.Parent != null)
            {
                a.Add(tn);
                parentNode = tn.Parent;
                tn = parentNode;
            }
            a.Add(tn);
            if (e.Node.Checked)
            {
                // If no rule is selected, the node is unchecked again. cancelCheckEvent tells
                // treeViewSrc_OnBeforeCheck to consume the next check event and cancel it.
                if (cbInclude.SelectedIndex == 8)
                {
                    //Cancel Checked event
                    cancelCheckEvent = true;
                    e.Node.Checked = false;
                    cbInclude.Enabled = false;
                }
                // An existing entry is kept, so re-checking a node does not replace its rule here.
                if (!dictRuleType.ContainsKey(mid))
                {
                    addRuleToDictRuleType(mid, Helper.getRuleFromStringRep(sRule));
                }
                setRuleIcons(a);
            }
            else
            {                
                // Unchecking removes the member's rule and resets icons along the ancestor path.
                deleteRuleFromDictRuleType(mid);
                resetIconOnNodes(a);
                cbInclude.Enabled = false;
            }
            if (cube == null)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            // The destination tree is rebuilt before listeners are told about the change, so they
            // see the new preview.
            updateTVDest();
            this.Cursor = Cursors.Default;

            onUserInitiatedChange(EventArgs.Empty);
        }//treeViewSrc_OnAfterCheck

        /// <summary>
        /// reorderRebuild true rebuilds the destination tree directly and skips the empty-members
        /// test, so reordering can still refresh a tree that has no explicit rule members.
        /// </summary>
        public override void updatePreview(bool reorderRebuild = false)
        {
            MemberTreeNode mtnSelected = (MemberTreeNode)this.tvDest.SelectedNode;
            // All-members mode without property filtering always rebuilds and reports valid
            // output. Otherwise validity follows whether tvDest has nodes, through
            // tvDest_Invalidated.
            if (this.rbAllMembers.Checked && !usePropertyFiltering)
            {
                maintainTVDisplayState(true);
                drillToSelectedMember(mtnSelected);
                getSpecialDimensionIcons(this.tvDest.Nodes);
                OnChangeOutputValid(EventArgs.Empty);   //don't need the check for rule by member
            }
            else
            {
                maintainTVDisplayState(reorderRebuild);
                drillToSelectedMember(mtnSelected, !reorderRebuild);
                getSpecialDimensionIcons(this.tvDest.Nodes);

                tvDest_Invalidated(null, null);
            }

        }//updatePreview


        /// <summary>
        /// Finds the previously selected member in the rebuilt tree by expanding lazily loaded
        /// ancestors. With expandNode false the member's own node is not expanded.
        /// </summary>
        private void drillToSelectedMember(MemberTreeNode mtnSelected, bool expandNode = true)
        {
            if (mtnSelected != null)
            {
                bool found = false;
                QueryHierarchy qh = initQueryHierarchyFromStateArrays();
                drillLazyLoadedTree(mtnSelected.member, ref found, tvDest.Nodes, tvDest, qh.getMainBlockDisplayHierarchy(cube, opi), _modeSrc, expandNode);
            }
        }//drillToSelectedMember

        /// <summary>
        /// Rebuilds tvDest from a fresh QueryHierarchy. BeginUpdate is called here, and the
        /// matching EndUpdate is issued inside updateTreeView or rebuildDestTreeView.
        /// </summary>
        private void maintainTVDisplayState(bool reorderRebuild)
        {
            //create a QueryHierarchy containing the currently eligible members of the cube as given
            //  by the formula in the include combo box and update the tree accordingly.
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh != null)
            {

                tvDest.BeginUpdate();

                MemberTreeNode[] expArr = new MemberTreeNode[tvDest.Nodes.Count];
                tvDest.Nodes.CopyTo(expArr, 0);
                // Records which destination nodes are expanded, keyed by member id, so expandTree2
                // can reopen them in the rebuilt tree.
                Dictionary<int, bool> ht = buildDictionary(tvDest.Nodes);

                if (reorderRebuild)
                {
                    rebuildDestTreeView(qh, ht, reorderRebuild);
                }
                else
                {
                    updateTreeView(qh, ht, reorderRebuild);
                }

                // The block below runs only when no valid QueryHierarchy could be built; it leaves
                // the preview empty.
                return;
            }//if
            {
                //qh == null..no valid rules
                tvDest.BeginUpdate();
                tvDest.Nodes.Clear();

                // CDA previews are never collapsible, even when empty.
                if (this._wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
                {
                    tvDest.ExpandAll();
                    tvDest.ShowPlusMinus = false;
                }

                tvDest.EndUpdate();
            }

        }//maintainTVDisplayState

        private void updateTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder)
        {
            tvDest.Nodes.Clear(); 
            // No rule members means an empty preview. The exception is all-members mode with
            // property filtering, where the filters alone define the members.
            if ((qh.members == null || qh.members.Length < 1) && !(this.rbAllMembers.Checked && this.usePropertyFiltering))
            {
                tvDest.Nodes.Clear();
            }
            else
            {
                // Only a main block produces preview rows. Without one, the tree stays empty.
                if (qh.hasMainBlock() || (this.rbAllMembers.Checked && this.usePropertyFiltering))
                {
                    rebuildDestTreeView(qh, htExpandedByMemId, reorder);
                }
                else
                {
                    tvDest.Nodes.Clear();
                }
            }
            // CDA previews stay fully expanded and do not show expand buttons.
            if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                tvDest.ExpandAll();
                tvDest.ShowPlusMinus = false;
            }

            tvDest.EndUpdate();

        }//updateTreeView


        private void rebuildDestTreeView(QueryHierarchy qh, Dictionary<int, bool> htExpandedByMemId, bool reorder)
        {
            tvDest.Nodes.Clear();
            QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(cube, opi);
            // A display hierarchy that has nothing to show leaves the tree empty.
            if (!dh.hasMembersToDisplay)
            {
                tvDest.Nodes.Clear();
            }
            else
            {
                // Unless this is a reorder rebuild, an empty member list yields an empty tree.
                // All-members mode with property filtering is again the exception.
                if (!reorder && (qh.members == null || qh.members.Length < 1) && !(this.rbAllMembers.Checked && this.usePropertyFiltering))
                {
                    tvDest.Nodes.Clear();
                }
                else
                {
                    // Nodes are loaded beneath a detached TreeNode and then added to tvDest as one
                    // range.
                    TreeNode tempTop = new TreeNode();
                    long cacheKeyToken = 0;
                    ((Hierarchy)dh).getMembersAsTree(tempTop.Nodes, _modeSrc, Helper.getMembersAsTreeRequest((int)MemberStringsLoader.SubTreeTraversalMode.EXPANSION, cacheKeyToken, 0, true, null));
                    // The destination helper is re-pointed at this display hierarchy, so later
                    // expansions load from it.
                    lazyLoadingTvHelperDestTV.updateParams((Hierarchy)dh, cube, _modeSrc, this);
                    MemberTreeNode[] arr = new MemberTreeNode[tempTop.Nodes.Count];
                    tempTop.Nodes.CopyTo(arr, 0);
                    tvDest.Nodes.AddRange(arr);
                    // Reopens nodes recorded as expanded before the rebuild, then expands every
                    // top-level node.
                    expandTree2(tvDest.Nodes, htExpandedByMemId);
                    foreach (TreeNode tn in this.tvDest.Nodes)
                    {
                        tn.Expand();
                    }
                }
            }
            // Ends the update started by maintainTVDisplayState, then scrolls to the first node.
            tvDest.EndUpdate();
            if (tvDest.Nodes.Count > 0)
            {
                tvDest.TopNode = tvDest.Nodes[0];
            }
        }//rebuildDestTreeView

        /// <summary>
        /// Refreshes the destination tree from the current rules.
        /// </summary>
        private void updateTVDest()
        {
            // Each preview rebuild creates new nodes, so calculated-member icons must be applied
            // again afterwards.
            maintainTVDisplayState(false);
            getSpecialDimensionIcons(tvDest.Nodes);
        }//updateTVDest


        /// <summary>
        /// Cancel the event if the changes can not be made
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewSrc_OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // cancelCheckEvent is set by treeViewSrc_OnAfterCheck when no rule is chosen. It
            // blocks exactly one check change and is then cleared.
            if (cancelCheckEvent)
            {//user has initiated a change in the multiselect combobox (it changed the check state of all the nodes)
                //turning this event off back on
                cancelCheckEvent = false;
                //not allowing the node check state to be changed by the TreeView
                e.Cancel = true;
                return;
            }
            cancelCheckEvent = false;
            // Selecting the node raises AfterSelect, which sets cbInclude from the node's stored
            // rule before the logic below runs.
            treeViewSrc.SelectedNode = e.Node;
            //selecting the node will set the combo-box appropriately 

            // change the cbInclude's selection to be the last selected item
            if (!e.Node.Checked)
            {
                cbInclude.Enabled = true;
                getComboSelectionFromRuleDict((MemberTreeNode)e.Node);
                // Flat hierarchies always start again from the first rule instead of the last one
                // used.
                if (_hierarchy.isFlatDimensionType())
                {
                    Rule_Last_Selected = 0;//reset the default selection.
                }
                // A node with no stored rule takes the last rule chosen. That choice is shown in
                // the combo and in the node icon, and AfterCheck then reads it.
                if (cbInclude.SelectedIndex == 8)
                {
                    this.cbInclude.SelectedIndex = Rule_Last_Selected;
                    e.Node.ImageIndex = getNodeIconIndexFromRuleIndex(Rule_Last_Selected);
                    e.Node.SelectedImageIndex = e.Node.ImageIndex;
                }
            }//if
            else
            {
                // need to force the right icon for the node
                if (cbInclude.SelectedIndex != 8)
                {
                    // A node being unchecked loses its rule, so the combo shows no rule. The node
                    // icon then depends on whether any descendant still has a rule.
                    cbInclude.SelectedIndex = 8;
                }
                // check to see if any of the childnodes are checked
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
        }//treeViewSrc_OnBeforeCheck



        /// <summary>
        /// gets the drop down list selection (rule) based on the rule in the ruleDict
        /// updates the selectedImageIndex and the Nextnode parameter to reflect the new rule
        /// </summary>
        /// <param name="tn"></param> The tn from the left tree that should be looked up
        /// <returns></returns>
        private int getComboSelectionFromRuleDict(MemberTreeNode tn)
        {
            // "-100" is the no-rule key, the same string updateRule builds for index 8. It is used
            // when the member has no entry in dictRuleType.
            string ruleStringRep = "-100";
            if (dictRuleType.ContainsKey(tn.member.Id))
            {
                bool unchecked1; QueryHierarchy.IncludeLeavesRollups checked1, leaf;
                // The stored integer rule is split back into its three parts and formatted by
                // Helper.getRule into the same three-digit form updateRule produces.
                QueryHierarchy.getIncludeVariables(dictRuleType[tn.member.Id],
                    out unchecked1, out checked1, out leaf);
                ruleStringRep = Helper.getRule(unchecked1, checked1, leaf);
            }
            // The inverse of updateRule's table. For example, "102" selects index 3, and any
            // string not listed selects 8 (no rule).
            switch (ruleStringRep)
            {
                case "100":
                    this.cbInclude.SelectedIndex = 0;
                    break;
                case "111":
                    this.cbInclude.SelectedIndex = 1;
                    break;
                case "122":
                    this.cbInclude.SelectedIndex = 2;
                    break;
                case "102":
                    this.cbInclude.SelectedIndex = 3;
                    break;
                case "011":
                    this.cbInclude.SelectedIndex = 4;
                    break;
                case "022":
                    this.cbInclude.SelectedIndex = 5;
                    break;
                case "002":
                    this.cbInclude.SelectedIndex = 6;
                    break;
                case "000":
                    this.cbInclude.SelectedIndex = 7;
                    break;
                case "-100":
                    this.cbInclude.SelectedIndex = 8;
                    break;
                default:
                    this.cbInclude.SelectedIndex = 8;
                    break;
            }

            return cbInclude.SelectedIndex;
        }//getComboSelectionFromRuleDict


        private void rbAllMembers_CheckedChanged(Object sender, EventArgs e)
        {
            if (!rbAllMembers.Checked)
            {
                return;
            }
            rbRules.Checked = false;
            // Entering all-members mode drops every rule. clearAllRules reloads the source tree
            // and, because rbAllMembers is now checked, fills the preview with all members.
            clearAllRules();
            // With property filters in use, the preview is rebuilt from those filters instead of
            // just being expanded.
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

        /// <summary>
        /// Expands the top-level preview nodes and disables rule editing. The reorder buttons are
        /// disabled because no member is selected for moving.
        /// </summary>
        private void rbAllMembersChecked()
        {
            foreach (TreeNode tn in tvDest.Nodes)
            {
                tn.Expand();
            }
            if (tvDest.Nodes.Count > 0)
            {
                tvDest.TopNode = tvDest.Nodes[0];
            }
            cbInclude.Enabled = false;
            treeViewSrc.Enabled = false;
            memberReorderUpButton.Enabled = false;
            memberReorderDownButton.Enabled = false;
        }

        /// <summary>
        /// Switching to rules mode empties the preview until a rule is checked, and enables the
        /// source tree.
        /// </summary>
        private void rbRules_CheckedChanged(Object sender, EventArgs e)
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
        #endregion
  

        #region methods supporting the find dialog

        /// <summary>
        /// event handler to invoke the serach widget
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFind_Click(object sender, EventArgs e)
        {
            // A new dialog is created on each click. It is owned by the top-level form, if there
            // is one, so it stays above that form, and only the latest dialog is kept in _fDlg.
            FindDialog fDlg = new FindDialog(this);
            Control mainForm=this.TopLevelControl;
            if (mainForm is Form)
            {
                ((Form)mainForm).AddOwnedForm(fDlg);
            }
            _fDlg = fDlg;
            fDlg.Show();
        }//btnFind_Click

        /// <summary>
        /// closes the find dialog
        /// </summary>
        public override void closeFindDialog()
        {
            // Only the most recently opened dialog is closed, and only if one was opened.
            base.closeFindDialog();

            if (_fDlg != null)
            {
                _fDlg.Close();
            }
        }//closeFindDialog

        /// <summary>
        /// go through the rule tree and highlite the nodes that are found
        /// </summary>
        /// <param name="member">Name of the member to search for</param>
        /// <param name="matchWholeWord">whether to match the whole word</param>
        /// <param name="ignoreCase">whether to be case sensitive</param>
        public bool goToMember(String member, bool matchWholeWord, bool ignoreCase)
        {
            // Searches the source tree and passes its lazy-loading helper, which the shared search
            // receives for nodes not loaded yet.
            return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, true, lazyLoadingTvHelperSrcTV);
        }//goToMember
        #endregion methods supporting the find dialog


        /// <summary>
        /// Wraps the destination members in a jagged array with a single row, and returns null when
        /// the tree is empty.
        /// </summary>
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            MemberTreeNode[] arr;
            if (onlyVisibleNodes)
            {
                arr = this.getSelectedVisibleNodesAsFlatList();
            }
            else
            {
                arr = this.getSelectedAllNodesAsFlatList();
            }
            ArrayList tmp = new ArrayList();
            if (arr.Length != 0)
            {
                foreach (MemberTreeNode tn in arr)
                {
                    Member m = new Member();
                    m = tn.member;
                    tmp.Add(m);
                }
                Member[] members = (Member[])tmp.ToArray(typeof(Member));
                Member[][] toReturn = { members };
                return toReturn;
            }

            return null;
        }//getDisplayMemberArray



        #region context menu overrides

        /// <summary>
        /// event handler that paints the drawItem images in the combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbInclude_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The icon drawn is the ilDrawItem image at the item's own index, and the text starts
            // one image width to the right of it.
            e.DrawBackground();
            ilDrawItem.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);
            e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + ilDrawItem.ImageSize.Width, e.Bounds.Y);
            e.DrawFocusRectangle();
        }//drawItem


        /// <summary>
        /// event handler for the context menu before it pops up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            // Menu items are rebuilt on every popup, so the check mark always reflects the current
            // _modeSrc.
            MenuItem menuItem1 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(this.contextMenu1_changeMode));
            MenuItem menuItem2 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(this.contextMenu1_changeMode));
            MenuItem menuItem3 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(this.contextMenu1_changeMode));
            MenuItem menuItem4 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(this.contextMenu1_changeMode));
            MenuItem menuItem5 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(this.contextMenu1_changeMode));
            MenuItem menuItem6 = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(this.contextMenu1_changeMode));
            

            this.contextMenu1.MenuItems.Clear();

            // Display-mode items appear only when the menu opens over one of the two trees.
            // Otherwise the menu stays empty.
            if (this.contextMenu1.SourceControl == this.treeViewSrc || this.contextMenu1.SourceControl == this.tvDest)
            {
                // set which member has the check mark
                switch (this._modeSrc)
                {
                    case MetaDataEntity.DisplayMode.Code:
                        menuItem1.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Name:
                        menuItem2.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.Description:
                        menuItem3.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndName:
                        menuItem4.Checked = true;
                        break;
                    case MetaDataEntity.DisplayMode.CodeAndDescription:
                        menuItem5.Checked = true;
                        break;
                        
                    default:
                        if (Global.AdvancedMemberLabelingMode && this._modeSrc == MetaDataEntity.DisplayMode.IdAndDescription)
                        {
                            menuItem6.Checked = true;
                        }
                        break;
                }//switch

                this.contextMenu1.MenuItems.Add(menuItem1);
                this.contextMenu1.MenuItems.Add(menuItem2);
                this.contextMenu1.MenuItems.Add(menuItem3);
                this.contextMenu1.MenuItems.Add(menuItem4);
                this.contextMenu1.MenuItems.Add(menuItem5);
                if (Global.AdvancedMemberLabelingMode)
                {
                    this.contextMenu1.MenuItems.Add(menuItem6); 
                }
            }
        }//contextMenu1_Popup

        /// <summary>
        /// event handler to change the display mode for the left tree
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenu1_changeMode(Object sender, System.EventArgs e)
        {


            // remove all check marks
            this.contextMenu1.MenuItems[0].Checked = false;
            this.contextMenu1.MenuItems[1].Checked = false;
            this.contextMenu1.MenuItems[2].Checked = false;
            this.contextMenu1.MenuItems[3].Checked = false;
            this.contextMenu1.MenuItems[4].Checked = false;

            // The sixth item exists only in advanced labeling mode, so clearing it is guarded by
            // the same flag that added it.
            if (Global.AdvancedMemberLabelingMode)
            {
                this.contextMenu1.MenuItems[5].Checked = false;
            }

            MetaDataEntity.DisplayMode dm;


            // The mode is found by comparing the clicked item with the menu items by position, so
            // the menu order must match the order built in contextMenu1_Popup.
            if (sender == this.contextMenu1.MenuItems[0])
            {
                dm = MetaDataEntity.DisplayMode.Code;
                this.contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[1])
            {
                dm = MetaDataEntity.DisplayMode.Name;
                this.contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[2])
            {
                dm = MetaDataEntity.DisplayMode.Description;
                this.contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[3])
            {
                dm = MetaDataEntity.DisplayMode.CodeAndName;
                this.contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[4])
            {
                dm = MetaDataEntity.DisplayMode.CodeAndDescription;
                this.contextMenu1.MenuItems[4].Checked = true;     
            }
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (sender == this.contextMenu1.MenuItems[5])
                {
                    dm = MetaDataEntity.DisplayMode.IdAndDescription;
                    this.contextMenu1.MenuItems[5].Checked = true;
                }
                else //default
                {
                    // An unknown sender in advanced mode falls back to Code. Without advanced mode
                    // it exits with no change.
                    dm = MetaDataEntity.DisplayMode.Code;
                    this.contextMenu1.MenuItems[0].Checked = true;
                }
            }
            else
            {
                return;
            }

            // Choosing the mode that is already active does nothing.
            if (_modeSrc == dm)
            {
                return;
            }
            
            // changeModeComboBox moves cbMode to the new mode. The detach and re-attach around it
            // are paired, so the number of subscriptions stays the same.
            cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
            changeModeComboBox(dm, cbMode);
            cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            


        }//contextMenu1_changeMode
        #endregion


        /// <summary>
        /// Set the icon for members in the dest treeview
        /// </summary>
        /// <param name="dimTypeRole"></param>
        private void setImageIndexFromDimensionTypeRole(int dimTypeRole)
        {
            //need to get are source tree icons relevant to the dimension
            switch (dimTypeRole)
            {
                // Each dimension type gets its own source image list, and any type not listed
                // falls back to the custom list. All these lists hold the rule icons at the same
                // positions.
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
            //base class has the list for the destination members
            tvDest.ImageIndex = getMemberIconFromTypeRole(_hierarchy);
            // The destination tree's default icon comes from the base class, for the hierarchy's
            // dimension type.
            tvDest.SelectedImageIndex = tvDest.ImageIndex;
        }//setImageIndexFromDimensionTypeRole


        /// <summary>
        /// resets the image index of the programmed metrics
        /// </summary>
        /// <param name="tnc"></param>
        private void getSpecialDimensionIcons(TreeNodeCollection tnc)
        {
            // Walks the tree recursively and gives client-calculated members the calculated-member
            // icon for the dimension type.
            if (tnc == null)
            {
                return;
            }
            foreach (TreeNode tn in tnc)
            {
                if (tn is MemberTreeNode)
                {
                    MemberTreeNode mtn = (MemberTreeNode)tn;
                    // Dummy nodes are skipped together with their children, because continue also
                    // skips the recursion below.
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

                // Nodes that are not MemberTreeNode still have their children visited.
                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes);
                }
                
            }
        }//getSpecialDimensionIcons

        /// <summary>
        /// The result does not depend on the selection state at all.
        /// </summary>
        public override bool anyMembersSelected()
        {
            // Always return that member are selected for FMS
            return true;       
        }    


        #region Clear button

        /// <summary>
        /// construct the Rule and Property rules that correspond to default, "Select All" setting.
        /// And update the preview panel on right.
        /// </summary>
        private void clearAllRules()
        {
            // Reloads the source tree with isClearing true, so dictRuleType ends up empty and the
            // QueryHierarchy built next reflects no rules.
            treeViewSrc.BeginUpdate();
            treeViewSrc.Nodes.Clear();

            //re-initialize data in arrays
            init(true);

            QueryHierarchy qh = initQueryHierarchyFromStateArrays();

            DisableEventHandlers();
            // Marks are applied with handlers detached, and every handler is attached again
            // afterwards.
            initDisplayRulesState(treeViewSrc.Nodes);
            treeViewSrc.EndUpdate();

            InitEventHandlers();

            treeViewSrc.BeginUpdate();
            // Brings _selectedMember back into view in the reloaded tree.
            if (_selectedMember != null)
            {
                bool found = false;
                drillLazyLoadedTree(_selectedMember, ref found, treeViewSrc.Nodes, treeViewSrc, _hierarchy, _modeSrc, true);
            }
            treeViewSrc.EndUpdate();

            // InitEventHandlers re-attached the selection handlers, so read-only rule mode has to
            // detach them again.
            if (_disableRuleSelection)
            {
                treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
                treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
                cbInclude.SelectionChangeCommitted -= new EventHandler(this.cbInclude_OnSelectionChangeCommitted);
                treeViewSrc.Enabled = false;
                cbInclude.Enabled = false;
            }
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            // Only all-members mode repopulates the preview. In rules mode the preview stays empty
            // until a rule is checked.
            if (this.rbAllMembers.Checked)
            {
                long cacheKeyToken = 0;
                QueryHierarchy.DisplayHierarchy tempDH1 = qh.getMainBlockDisplayHierarchy(cube, opi);
                // With members to show but no main block, the first display hierarchy is used
                // instead.
                if (!tempDH1.hasMembersToDisplay)
                {
                    tvDest.Nodes.Clear();
                }
                else
                {
                    if (!qh.hasMainBlock())
                    {
                        tempDH1 = (qh.getDisplayHierarchies(cube, opi))[0];
                    }
                }
                // CDA loads everything and expands it with lazy handlers detached. Other launches
                // load lazily and point the destination helper at the hierarchy.
                if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
                {
                    Global.DebugMessage("Fully loading the destination tree for CDA", Global.DebugMessageLevel.Dev);
                    ((Hierarchy)tempDH1).fetchAllMemberStrings(_modeSrc);
                    ((Hierarchy)tempDH1).getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);

                    DisableEventHandlers();
                    tvDest.ExpandAll();
                    InitEventHandlers();

                    tvDest.ShowPlusMinus = false;
                    if (getMemberSelectionType(queryHierarchy, cube) == Constants.MSPType.Time)
                    {
                        cbVirtualChildren.Enabled = false;
                    }
                }//if
                else
                {
                    ((Hierarchy)tempDH1).getMembersAsTree(tvDest.Nodes, _modeSrc, Helper.getMembersAsTreeRequest((int)MemberStringsLoader.SubTreeTraversalMode.EXPANSION, cacheKeyToken, 0, true, null));
                    // The helper must follow the display hierarchy just used for loading, so later
                    // expansions come from the same source.
                    lazyLoadingTvHelperDestTV.updateParams((Hierarchy)tempDH1, cube, _modeSrc, this);
                }
            }
            tvDest.EndUpdate();

        }//clearAllRules

        /// <summary>
        /// event handler for the clear all button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ClearAll_Click(object sender, EventArgs e)
        {
            // Both trees are rebuilt, but the radio-button state is kept.
            clearAllRules();
        }//btn_ClearAll_Click

        #endregion

        #region change names and codes
        /// <summary>
        /// Changes the display mode of both trees
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbMode_SelectedIndexChanged(Object sender, System.EventArgs e)
        {

            // cbMode positions map to display modes in the order the items were added. Any
            // position not listed falls back to Name.
            MetaDataEntity.DisplayMode newMode;
            if (cbMode.SelectedIndex == 0)
            {
                newMode = MetaDataEntity.DisplayMode.Code;
            }
            else if (cbMode.SelectedIndex == 1)
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }
            else if (cbMode.SelectedIndex == 2)
            {
                newMode = MetaDataEntity.DisplayMode.Description;
            }
            else if (cbMode.SelectedIndex == 3)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (cbMode.SelectedIndex == 4)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (cbMode.SelectedIndex == 5)
                {
                    newMode = MetaDataEntity.DisplayMode.IdAndDescription;
                }
                else //default
                {
                    newMode = MetaDataEntity.DisplayMode.Name;
                }
            }
            else
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }

            // Stops here when the mode is unchanged, so both trees are not relabeled again.
            if (this._modeSrc == newMode)
            {
                return;
            }

            this._modeSrc = newMode;

            // Relabels the existing nodes in both trees without reloading them.
            changeMemberDisplayMode(treeViewSrc, this._modeSrc, true);
            changeMemberDisplayMode(tvDest, this._modeSrc, true);

            // update the cache to reflect the new mode
            lazyLoadingTvHelperDestTV.updateParams(this._modeSrc);
            // Both helpers must also switch modes, or nodes loaded on later expansion would use
            // the old labels.
            lazyLoadingTvHelperSrcTV.updateParams(this._modeSrc);

            // Focus goes back to the combo box after the trees are relabeled.
            cbMode.Focus();
        }//cbMode_SelectedIndexChanged

        #endregion

        /// <summary>
        /// The back color follows the Enabled state, matching the trees' handlers.
        /// </summary>
        private void cbInclude_EnabledChanged(object sender, EventArgs e)
        {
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
        /// For CDA, full load happens at the beginning, so do a full load for destination here.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvDest_DoubleClick(object sender, EventArgs e)
        {
            // Does nothing when there are no valid rules.
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }
            Hierarchy tempDH1 = (Hierarchy)qh.getMainBlockDisplayHierarchy(cube, opi);
            // Every member string is fetched first, and then the whole preview is rebuilt and
            // fully expanded, replacing the lazily loaded nodes.
            tempDH1.fetchAllMemberStrings(_modeSrc);
            tvDest.BeginUpdate();
            tvDest.Nodes.Clear();
            tempDH1.getMembersAsTree(tvDest.Nodes, _modeSrc, 0, null);
            tvDest.ExpandAll();
            tvDest.EndUpdate();
        }




        /// <summary>
        /// Builds a QueryHierarchy from the panel state and also returns one display node per rule
        /// member. When the rules produce a display hierarchy that is not navigable, it returns
        /// null, but qmtns is still filled.
        /// </summary>
        public QueryHierarchy getQueryHierarchyFromSelectionState(out QueryMemberTreeNode[] qmtns, ImageList img)
        {
            QueryHierarchy qhSelected = createQueryHierarchy(_queryHierarchy);

            // A QueryChunk is created once and reused, with its slicer flag taken from this panel.
            if (_queryChunk == null)
            {
                _queryChunk = new QueryChunk();
                _queryChunk.slicer = this.isSlicer;
            }
            qhSelected.queryChunk = _queryChunk;
            
            // Copies the display mode and the totals direction chosen on the panel into the
            // result.
            qhSelected.displayModeEnum = this._modeSrc;
            this.setExpandCollapseDirection(qhSelected);

            // An empty filter list is stored as null, not as an empty array.
            if (propertyFilterRuleL != null && propertyFilterRuleL.Count > 0)
            {
                qhSelected.propertyFilterRules = propertyFilterRuleL.ToArray();
            }
            else
            {
                qhSelected.propertyFilterRules = null;   
            }


            qhSelected.enablePropertyFilters = usePropertyFiltering;

            List<QueryMemberTreeNode> qmtnL = new List<QueryMemberTreeNode>();
            if (this.dictRuleType != null && this.dictRuleType.Count > 0)
            {
                //convert the stateArrays.dictRuleType to a MemberSelectionHierarchyRule and set this
                //up for this QH
                int[] mids = new int[this.dictRuleType.Count];
                // Two parallel arrays are filled in dictionary enumeration order, so memberIds[i]
                // and memberSelectionRuleTypes[i] describe the same member.
                int[] rules = new int[this.dictRuleType.Count];
                MemberSelectionHierarchyRule mshrule = new MemberSelectionHierarchyRule();
                mshrule.memberIds = mids;
                mshrule.memberSelectionRuleTypes = rules;
                int dimTypeId = qhSelected.getDimTypeId(cube);
                mshrule.dimensionTypeID = dimTypeId;

                int index = 0;
                foreach (KeyValuePair<int, int> kvp in dictRuleType)
                {
                    mshrule.memberIds[index] = kvp.Key;
                    mshrule.memberSelectionRuleTypes[index] = kvp.Value;
                    index++;
                }
                // The hierarchy turns the rule into query members, which become its members list.
                List<QueryMember> qmL = qhSelected.setMemberSelectionHierarchyRules(cube, mshrule);
                qhSelected.members = qmL.ToArray();




                foreach (QueryMember qm in qmL)
                {
                    Member member = _hierarchy.getMember(qm.getMemberId(_hierarchy));
                    string existingRuleRep = Helper.getRule(qm);
                    int uncheckedIndex;
                    // Turns the rule string back into its dataArray label and also returns
                    // uncheckedIndex for the node.
                    string mStr = getMemberRuleFromOptionsValue(existingRuleRep, out uncheckedIndex, dataArray);

                    // Labels each node as the member's display string followed by the rule label
                    // in parentheses, for example a member shown as "Sales" with a children rule
                    // reads Sales (label for that rule).
                    mStr = MetaDataEntity.getDisplayString(member.DTO,
                        _modeSrc,
                        Constants.Character_Null) + Constants.Character_Space + Constants.Character_LeftParen + mStr
                                           + Constants.Character_RightParen;
                    QueryMemberTreeNode qmtn = new QueryMemberTreeNode(qm, member,
                        mStr,
                        uncheckedIndex);
                    qmtnL.Add(qmtn);
                }

                qmtns = qmtnL.ToArray();
                if (!isValidNavigableState(qhSelected.getMainBlockDisplayHierarchy(_cube, opi)))
                {
                    return null;
                }
                else
                {
                    return qhSelected;
                }

            }

            //no rules
            qhSelected.members = null;
            // With no rules, the result has no members and no display nodes, and is returned
            // without the navigability check.
            qmtns = null;
            return qhSelected;
        }//getQueryHierarchyFromSelectionState


        /// <summary>
        /// Output counts as valid exactly when the preview holds at least one node. Both arguments
        /// are ignored, so updatePreview calls this with nulls.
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
        }//tvDest_Invalidated

        private void treeViewSrc_EnabledChanged(object sender, EventArgs e)
        {
            if (treeViewSrc.Enabled)
            {
                treeViewSrc.BackColor = SystemColors.Window;
            }
            else
            {
                treeViewSrc.BackColor = SystemColors.Control;
            }
            // Clear All and Find have no effect without a usable source tree, so they follow its
            // Enabled state.
            btnClearAll.Enabled = treeViewSrc.Enabled;
            btnFind.Enabled = treeViewSrc.Enabled;
        }//treeViewSrc_EnabledChanged

        private void tvDest_EnabledChanged(object sender, EventArgs e)
        {
            if (tvDest.Enabled)
            {
                tvDest.BackColor = SystemColors.Window;
            }
            else
            {
                tvDest.BackColor = SystemColors.Control;
            }
        }//tvDest_EnabledChanged

        /// <summary>
        /// setVcFilter runs first, so the rebuilt QueryHierarchy already reflects the new
        /// virtual-children choice.
        /// </summary>
        void cbVirtualChildren_CheckedChanged(object sender, EventArgs e)
        {
            setVcFilter();
            if (rbAllMembers.Checked)
            {
                // In all-members mode, the visible preview members are saved before clearAllRules
                // rebuilds everything, and showDisplayState then restores them.
                _displayMembers = getDisplayMemberArray(true);
                //clearAllRules does not preserve the members already selected or the state of the include combo box
                this.clearAllRules();

                if (_displayMembers != null)
                {
                    showDisplayState(this.tvDest.Nodes);
                }
            }
            else
            {
                // In rules mode, the rules are kept and only the preview is rebuilt.
                this.updateTVDest();
            }
        }//cbVirtualChildren_CheckedChanged

        /// <summary>
        /// set the vcFilter in the statearrays and the _queryHierarchy.
        /// 
        /// the _queryHierarchy.vcFilter is used in the call to getWhereClause while the state array is used
        /// to initialize the QH
        /// </summary>
        private void setVcFilter()
        {
            // A checked box means virtual children are shown, so the filter is the inverse. Both
            // the panel state and _queryHierarchy are updated.
            _vcFilter = !cbVirtualChildren.Checked;
            if (_queryHierarchy != null)
            {
                _queryHierarchy.vcFilter = _vcFilter;
            }
        }//setVcFilter

        /// <summary>
        /// An offset of -1 moves the selected member one place earlier among its siblings, and +1
        /// one place later.
        /// </summary>
        private void memberReorderUpButton_Click(object sender, EventArgs e)
        {
            this.reorderMember(-1);
        }

        private void memberReorderDownButton_Click(object sender, EventArgs e)
        {
            this.reorderMember(1);
        }

        /// <summary>
        /// </summary>
        /// <param name="offset"> the file format we'll apply is to have the original ordering have odd 
        /// ordinal numbers (1, 3, 5.....), so this offset will be -1 if we're moving the member up
        /// and +1 if we're  moving it down.. then the final ordering rule for this member will be recorded
        /// with the ordinal that is between e preceding and following member.</param>
        private void reorderMember(int offset)
        {
            // Does nothing unless the reorder panel is showing.
            if (!this.panel2.Controls.Contains(this.memberReorderPanel))
            {
                return;
            }

            if (this.displayMemberReorderRuleL == null)
            {
                this.displayMemberReorderRuleL = new List<DisplayMemberReorderRule>();
            }

            List<DisplayMemberReorderRule> rules = this.displayMemberReorderRuleL;

            //this selected member will be the one that is moved
            MemberTreeNode mtnSelected = (MemberTreeNode)this.tvDest.SelectedNode;
            // The destination tree's selected node is the member being moved.
            Member selectedMember = mtnSelected.member;

            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }

            QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(this.cube, opi);
            //need to do this again here because it's possible that the previous ordering rule ALREADY reordered
            //this member, and we need to know that relative to all the existing rules to reinforce this ordering
            List<int> childrenL;
            bool firstChild, lastChild;
            // Gets the selected member's siblings in their current displayed order, including
            // earlier reorder rules, and sets the buttons as a side effect.
            this.enableMemberReorderButtons(dh, selectedMember, out childrenL, out firstChild, out lastChild);
            

            DisplayMemberReorderRule currentRule =null;
            DisplayMemberReorderRule tail = null;
            bool existingRuleToOverride = false;

            // Rules identify the parent by code. A member with no parent is stored under the
            // display hierarchy's root code.
            Member parent = ((Hierarchy)qh.getDisplayHierarchies(this.cube, opi)[0]).getParent(selectedMember);
            string parentCode = "";
            if (parent == null)
            {
                parentCode = QueryHierarchy.DisplayHierarchy.RootCode;               
            }
            else
            {
                parentCode = ((MetaDataEntity)parent).Code;
            }

            // When the last rule already moves this member, repeated clicks update that rule
            // instead of adding another. Any other member gets a new rule appended.
            tail = rules.Count > 0 ? rules[rules.Count - 1] : null;
            
            if (tail != null && tail.displayMemberCode == selectedMember.Code)
            {
                currentRule = tail;
            }
            else
            {
                currentRule = new DisplayMemberReorderRule();
                existingRuleToOverride = true;
            }

            //only add this to the rule list if it actually moves something..
            //this requires checking the nodes around this member
            bool foundChild = false;
            int ii;
            // Finds the member's position among its displayed siblings. If it is not among them,
            // no rule is recorded.
            for (ii = 0; ii<childrenL.Count; ii++)
            {
                if (childrenL[ii] == ((MetaDataEntity)selectedMember).Id)
                {
                    foundChild=true;
                    break;
                }
            }
            if (!foundChild)
            {
                return;
            }

            // The new ordinal is the current position plus the offset. For example, with siblings
            // 10, 20, 30 and 30 selected, the position is 2, and moving up stores ordinal 1.
            currentRule.displayMemberChildOrdinal = ii + offset;
            currentRule.displayMemberCode = selectedMember.Code;
            currentRule.displayParentMemberCode = parentCode;

            // Despite its name, the flag is true when a new rule was created. Only new rules are
            // appended, so the list keeps the order in which moves were made.
            if (existingRuleToOverride)
            {
                //keeps the order of the relative reordering
                rules.Add(currentRule);
            }

            this.deleteReorderRulesButton.Enabled = true;
            // Rebuilds the preview in reorder mode so the move shows at once, and expands the
            // moved member.
            this.updatePreview(true);

            // Both buttons are disabled and then set again from the member's new position among
            // its siblings.
            this.memberReorderUpButton.Enabled = false;
            this.memberReorderDownButton.Enabled = false;

            qh = initQueryHierarchyFromStateArrays();
            dh = null;
            if (qh == null)
            {
                return;
            }
            dh = qh.getMainBlockDisplayHierarchy(this.cube, opi);
            this.enableMemberReorderButtons(dh, selectedMember, out childrenL, out firstChild, out lastChild);

            //So the focus doesn't move away from the treeview
            this.tvDest.Focus();

        }//reorderMember

        /// <summary>
        /// Reports whether the member is its parent's first or last displayed child. This method
        /// only ever enables buttons, so callers disable them beforehand when needed.
        /// </summary>
        private void enableMemberReorderButtons(QueryHierarchy.DisplayHierarchy dh, Member m,
            out List<int> childrenL, out bool first, out bool last)
        {

            first = false;
            last = false;
            
            int parent = ((Hierarchy)dh).getParent(((MetaDataEntity)m).Id);
            childrenL = ((Hierarchy)dh).getChildren(parent);
            // With no siblings, or a single one, there is nothing to reorder, and both flags stay
            // false.
            if (childrenL == null || childrenL.Count <= 1)
            {
                return;
            }

            if (childrenL[0] == ((MetaDataEntity)m).Id)
            {
                first = true;
            }
            if (childrenL[childrenL.Count - 1] == ((MetaDataEntity)m).Id)
            {
                last = true;
            }

            // The first child cannot move up and the last cannot move down. A middle child gets
            // both buttons.
            if (!first)
            {
                this.memberReorderUpButton.Enabled = true;
            }
            if (!last)
            {
                this.memberReorderDownButton.Enabled = true;
            }
        }//enableMemberReorderButtons

        /// <summary>
        /// Runs the same sibling test as enableMemberReorderButtons for the newly selected node,
        /// after disabling both buttons.
        /// </summary>
        private void tvDest_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!this.panel2.Controls.Contains(this.memberReorderPanel))
            {
                return;
            }

            this.memberReorderUpButton.Enabled = false;
            this.memberReorderDownButton.Enabled = false;

            MemberTreeNode mtn = (MemberTreeNode)e.Node;
            Member m = mtn.member;

            int parent = -1;
            
            QueryHierarchy qh = initQueryHierarchyFromStateArrays();
            if (qh == null)
            {
                return;
            }
            Hierarchy dh = (Hierarchy)qh.getMainBlockDisplayHierarchy(this.cube, opi);
            // The parent and sibling order come from the display hierarchy built from the current
            // rules, so earlier reorderings are taken into account.
            parent = dh.getParent(((MetaDataEntity)m).Id);
            List<int> childrenL = dh.getChildren(parent);
            // A member with no siblings leaves both buttons disabled.
            if (childrenL == null || childrenL.Count <= 1)
            {
                return;
            }

            bool first = false;
            bool last = false;
            if (childrenL[0] == ((MetaDataEntity)m).Id)
            {
                first = true;
            }
            if (childrenL[childrenL.Count-1] == ((MetaDataEntity)m).Id)
            {
                last = true;
            }

            if (!first)
            {
                this.memberReorderUpButton.Enabled = true;
            }
            if (!last)
            {
                this.memberReorderDownButton.Enabled = true;
            }
        }//tvDest_AfterSelect

        private void deleteReorderRulesButton_Click(object sender, EventArgs e)
        {
            // All reorder rules are dropped, and the preview is rebuilt without reorder mode,
            // returning to the natural order.
            this.displayMemberReorderRuleL = new List<DisplayMemberReorderRule>();
            this.updatePreview(false);
       
            this.deleteReorderRulesButton.Enabled = false;
        }//deleteReorderRulesButton_Click

        #region hide rules

        /// <summary>
        /// hides the virtual children and rules options panel to the right of the member selection panel..
        /// </summary>
        public override void hideVCFilterAndQHReversed()
        {
            // The box is checked before it is hidden, so virtual children stay shown. If the box
            // was unchecked and its handler is subscribed, this raises
            // cbVirtualChildren_CheckedChanged.
            this.cbVirtualChildren.Checked=true;
            cbVirtualChildren.Visible = false;
            this.cbTotalsAtBottom.Visible = false;
        }//hideVCFilterAndQHReversed

        #endregion hide rules
    }//MemberSelectionPanel class
}//namespace
