/*
 * Lets the user move members from an "available" tree into two lists, forecast variables and
 * predictor variables, using add and remove buttons or drag and drop. addAvailables builds the
 * tree: dimension hierarchies become top-level nodes, and member-property hierarchies are held
 * back, then hung under the top-level node with the same dimensionTypeId. Placing a node creates a
 * ListViewItem whose Tag is the member code and turns the node italic; removing it restores a
 * regular font. Each move fires MyEvents.FireOnVarsChanged, and drops also snapshot both lists'
 * tags. MyEvents goes through the static instance the constructor records, so a panel must exist
 * before it is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Acts as an observable through _observerList and as a find target: FindDialog receives this
    /// panel and calls goToMember.
    /// </summary>
    public class ForecastMemberPanel : BaseControl, ObservableInterface, FindSourceInterface
    {
        #region  private static variable
        /// <summary>
        /// Set by every constructor call, so it always points at the most recently built panel.
        /// MyEvents dereferences it, so reading MyEvents before any panel exists throws
        /// NullReferenceException.
        /// </summary>
        private static ForecastMemberPanel pThis;
        internal static ForecastMemberPanel Instance
        {
            get
            {
                return pThis;
            }
        }
        #endregion

        #region private variable
        /// <summary>
        /// When false, createHierarchyTreeNodes drops member-property hierarchies instead of
        /// queuing them, so they never reach the tree. It has to be set before addAvailables runs.
        /// </summary>
        public bool _bShowMemberAttributes = true;
        public System.Collections.ArrayList _impactedSharedSlicerAL;
        public ArrayList _activeSourceDimTypeCodeAL = new ArrayList();
        /// <summary>
        /// Dimension type ids, cleared by InitShow. parentMemberPropertyHierarchyTreeNodes reads
        /// this list and _alRowDimTypes to shift icons, and _tvAvail_AfterSelect reads them to
        /// decide which add button may be enabled.
        /// </summary>
        private ArrayList _alColumnDimTypes = new ArrayList();
        private ArrayList _alRowDimTypes = new ArrayList();
        /// <summary>
        /// Member-property tree nodes waiting to be parented. createHierarchyTreeNodes appends to
        /// it and only InitShow empties it, so repeated addAvailables calls accumulate entries; the
        /// parenting pass skips nodes that are already attached.
        /// </summary>
        private ArrayList _alMemberPropertyHierarchyTreeNodes = new ArrayList();
        #endregion

        #region private variables
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbDataSource;
        private Label lblDataSource;
        private System.Windows.Forms.ListView lvForecastVars;
        private System.Windows.Forms.Button _btForecastVarsAdd;
        private System.Windows.Forms.Button _btForecastVarsRemove;
        private System.Windows.Forms.ColumnHeader chDimensionRow;
        private System.Windows.Forms.ColumnHeader chColumns;
        private System.Windows.Forms.ComboBox cbDims;
        private System.Windows.Forms.Label lblForecastVars;
        private System.Windows.Forms.Label lblPredictorVars;
        private System.Windows.Forms.Panel panel3;
        private TreeViewMS.TreeViewMS treeViewMS1;
        private TreeViewMS.TreeViewMS _tvAvail;
        private System.Windows.Forms.Label lblAvail;
        private System.Windows.Forms.Button _btPredictorVarsAdd;
        private System.Windows.Forms.Button _btPredictorVarsRemove;
        private System.Windows.Forms.ListView lvPredictorVars;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ImageList ilAccount;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private ImageList ilTime;
        private ImageList ilOrganization;
        private ImageList ilFrequency;
        private ImageList ilTrader;
        private ImageList ilCurrency;
        private ImageList ilCustom;
        private ImageList ilAdjustment;
        private ImageList ilAnalysis;
        private ColumnHeader chDimensionSlicer;
        private Button btnFind;
        private FindDialog _fDlg;
        #endregion

        /// <summary>
        /// While true, _tvAvail_AfterSelect returns at once and leaves the add buttons as they are,
        /// and list selection never enables a remove button.
        /// </summary>
        public bool lockAvailableTree = false;
        private ResourceManager _rmT;
        protected ImageList ilDimensions2;
        /// <summary>
        /// Passed to getDimensionDisplayString when nodes are created, so changing it later does
        /// not relabel nodes that already exist.
        /// </summary>
        public Hierarchy.DimensionDisplayMode dimDisplay = Hierarchy.DimensionDisplayMode.DimensionName;
        private enum DimensionImages
        {
            Custom = 0,
            Account,
            AdjType,
            Analysis,
            Currency,
            Organization,
            Time,
            Frequency
        }

        #region Observer Interface methods

        /// <summary>
        /// updateObservers notifies entries in the order they were added. An observer added twice
        /// is notified twice, and removeObserver removes only its first occurrence, as List.Remove
        /// does.
        /// </summary>
        private List<ObserverInterface> _observerList = new List<ObserverInterface>();
        #endregion

        #region Constructor
        /// <summary>
        /// The order matters. _rmT must be set before initializeLocalizationStrings reads strings
        /// from it, and InitializeComponent must run first because it creates the column headers
        /// those strings go into. The _arrPredSource field initializer has already run, so the Tag
        /// assignment sees a filled array.
        /// </summary>
        public ForecastMemberPanel()
        {
            _rmT = QUASATORWizards.DemoWizard.ResMgr;
            InitializeComponent();
            initializeLocalizationStrings();
            // Overrides the Sorted = true set in InitializeComponent, so nodes keep the order in
            // which addAvailables supplies them.
            _tvAvail.Sorted = false;
            // The Tag array runs parallel to the combo's resource items: item i stands for
            // _arrPredSource[i]. getDataSource and setDataSource both rely on this.
            cbDataSource.Tag = _arrPredSource;
            InitListViewsDragDrop();
            pThis = this;
            _events = new FMPEvents();
        }

        /// <summary>
        /// Both headers get the same localized resource string.
        /// </summary>
        private void initializeLocalizationStrings()
        {
            chDimensionRow.Text = _rmT.GetString("FMSTCHeaderDimension");
            chDimensionSlicer.Text = _rmT.GetString("FMSTCHeaderDimension");
        }
        #endregion

        #region GUI function
        /// <summary>
        /// Builds the layout. The split container's left panel holds the available tree, the
        /// dimension combo and the Find button; the right panel holds the data source combo and the
        /// two list views, each with its own add and remove buttons. Both tree views send
        /// AfterSelect to _tvAvail_AfterSelect. ilDimensions and ilMemberDimensions are filled from
        /// resource streams here but are not constructed in this method.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ForecastMemberPanel));
            this.chDimensionSlicer = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnFind = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbDims = new System.Windows.Forms.ComboBox();
            this._tvAvail = new TreeViewMS.TreeViewMS();
            this.panel3 = new System.Windows.Forms.Panel();
            this.treeViewMS1 = new TreeViewMS.TreeViewMS();
            this.lblAvail = new System.Windows.Forms.Label();
            this.lblDataSource = new System.Windows.Forms.Label();
            this.cbDataSource = new System.Windows.Forms.ComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._btPredictorVarsAdd = new System.Windows.Forms.Button();
            this.lvPredictorVars = new System.Windows.Forms.ListView();
            this.chDimensionRow = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._btForecastVarsAdd = new System.Windows.Forms.Button();
            this.lvForecastVars = new System.Windows.Forms.ListView();
            this.chColumns = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._btPredictorVarsRemove = new System.Windows.Forms.Button();
            this._btForecastVarsRemove = new System.Windows.Forms.Button();
            this.lblForecastVars = new System.Windows.Forms.Label();
            this.lblPredictorVars = new System.Windows.Forms.Label();
            this.ilAccount = new System.Windows.Forms.ImageList(this.components);
            this.ilTime = new System.Windows.Forms.ImageList(this.components);
            this.ilOrganization = new System.Windows.Forms.ImageList(this.components);
            this.ilFrequency = new System.Windows.Forms.ImageList(this.components);
            this.ilTrader = new System.Windows.Forms.ImageList(this.components);
            this.ilCurrency = new System.Windows.Forms.ImageList(this.components);
            this.ilCustom = new System.Windows.Forms.ImageList(this.components);
            this.ilAdjustment = new System.Windows.Forms.ImageList(this.components);
            this.ilAnalysis = new System.Windows.Forms.ImageList(this.components);
            this.ilDimensions2 = new System.Windows.Forms.ImageList(this.components);
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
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
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnFind);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.cbDims);
            this.panel2.Controls.Add(this._tvAvail);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.lblAvail);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbDims
            // 
            this.cbDims.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDims.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDims.FormattingEnabled = true;
            resources.ApplyResources(this.cbDims, "cbDims");
            this.cbDims.Name = "cbDims";
            this.cbDims.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbDim_DrawItem);
            // 
            // _tvAvail
            // 
            resources.ApplyResources(this._tvAvail, "_tvAvail");
            this._tvAvail.AllowDrop = true;
            this._tvAvail.FullRowSelect = true;
            this._tvAvail.HideSelection = false;
            this._tvAvail.ImageList = ilMemberDimensions;
            this._tvAvail.isAllDescendents = false;
            this._tvAvail.ItemHeight = 16;
            this._tvAvail.Name = "_tvAvail";
            this._tvAvail.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("_tvAvail.SelectedNodes")));
            this._tvAvail.Sorted = true;
            this._tvAvail.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvAvail_AfterSelect);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.treeViewMS1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // treeViewMS1
            // 
            resources.ApplyResources(this.treeViewMS1, "treeViewMS1");
            this.treeViewMS1.AllowDrop = true;
            this.treeViewMS1.FullRowSelect = true;
            this.treeViewMS1.HideSelection = false;
            this.treeViewMS1.isAllDescendents = false;
            this.treeViewMS1.ItemHeight = 16;
            this.treeViewMS1.Name = "treeViewMS1";
            this.treeViewMS1.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("treeViewMS1.SelectedNodes")));
            this.treeViewMS1.Sorted = true;
            this.treeViewMS1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvAvail_AfterSelect);
            // 
            // lblAvail
            // 
            resources.ApplyResources(this.lblAvail, "lblAvail");
            this.lblAvail.Name = "lblAvail";
            // 
            // lblDataSource
            // 
            resources.ApplyResources(this.lblDataSource, "lblDataSource");
            this.lblDataSource.Name = "lblDataSource";
            // 
            // cbDataSource
            // 
            resources.ApplyResources(this.cbDataSource, "cbDataSource");
            this.cbDataSource.FormattingEnabled = true;
            this.cbDataSource.Items.AddRange(new object[] {
            resources.GetString("cbDataSource.Items"),
            resources.GetString("cbDataSource.Items1")});
            this.cbDataSource.Name = "cbDataSource";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._btPredictorVarsAdd);
            this.splitContainer1.Panel2.Controls.Add(this.lblDataSource);
            this.splitContainer1.Panel2.Controls.Add(this.lvPredictorVars);
            this.splitContainer1.Panel2.Controls.Add(this.cbDataSource);
            this.splitContainer1.Panel2.Controls.Add(this._btForecastVarsAdd);
            this.splitContainer1.Panel2.Controls.Add(this.lvForecastVars);
            this.splitContainer1.Panel2.Controls.Add(this._btPredictorVarsRemove);
            this.splitContainer1.Panel2.Controls.Add(this._btForecastVarsRemove);
            this.splitContainer1.Panel2.Controls.Add(this.lblForecastVars);
            this.splitContainer1.Panel2.Controls.Add(this.lblPredictorVars);
            // 
            // _btPredictorVarsAdd
            // 
            resources.ApplyResources(this._btPredictorVarsAdd, "_btPredictorVarsAdd");
            this._btPredictorVarsAdd.Name = "_btPredictorVarsAdd";
            this._btPredictorVarsAdd.Click += new System.EventHandler(this._btPredictor_AddNodes);
            // 
            // lvPredictorVars
            // 
            resources.ApplyResources(this.lvPredictorVars, "lvPredictorVars");
            this.lvPredictorVars.AllowDrop = true;
            this.lvPredictorVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDimensionRow});
            this.lvPredictorVars.FullRowSelect = true;
            this.lvPredictorVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvPredictorVars.HideSelection = false;
            this.lvPredictorVars.LargeImageList = ilMemberDimensions;
            this.lvPredictorVars.Name = "lvPredictorVars";
            this.lvPredictorVars.SmallImageList = ilMemberDimensions;
            this.lvPredictorVars.UseCompatibleStateImageBehavior = false;
            this.lvPredictorVars.View = System.Windows.Forms.View.Details;
            this.lvPredictorVars.SelectedIndexChanged += new System.EventHandler(this.listViewRow_SelectedIndexChanged);
            this.lvPredictorVars.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
            // 
            // chDimensionRow
            // 
            resources.ApplyResources(this.chDimensionRow, "chDimensionRow");
            // 
            // _btForecastVarsAdd
            // 
            resources.ApplyResources(this._btForecastVarsAdd, "_btForecastVarsAdd");
            this._btForecastVarsAdd.Name = "_btForecastVarsAdd";
            this._btForecastVarsAdd.Click += new System.EventHandler(this._btForecast_AddNodes);
            // 
            // lvForecastVars
            // 
            resources.ApplyResources(this.lvForecastVars, "lvForecastVars");
            this.lvForecastVars.AllowDrop = true;
            this.lvForecastVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chColumns});
            this.lvForecastVars.FullRowSelect = true;
            this.lvForecastVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvForecastVars.HideSelection = false;
            this.lvForecastVars.LargeImageList = ilMemberDimensions;
            this.lvForecastVars.Name = "lvForecastVars";
            this.lvForecastVars.SmallImageList = ilMemberDimensions;
            this.lvForecastVars.UseCompatibleStateImageBehavior = false;
            this.lvForecastVars.View = System.Windows.Forms.View.Details;
            this.lvForecastVars.SelectedIndexChanged += new System.EventHandler(this.listViewCol_SelectedIndexChanged);
            this.lvForecastVars.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
            // 
            // chColumns
            // 
            resources.ApplyResources(this.chColumns, "chColumns");
            // 
            // _btPredictorVarsRemove
            // 
            resources.ApplyResources(this._btPredictorVarsRemove, "_btPredictorVarsRemove");
            this._btPredictorVarsRemove.Name = "_btPredictorVarsRemove";
            this._btPredictorVarsRemove.Click += new System.EventHandler(this._btPredictor_RemoveNodes);
            // 
            // _btForecastVarsRemove
            // 
            resources.ApplyResources(this._btForecastVarsRemove, "_btForecastVarsRemove");
            this._btForecastVarsRemove.Name = "_btForecastVarsRemove";
            this._btForecastVarsRemove.Click += new System.EventHandler(this._btForecast_RemoveNodes);
            // 
            // lblForecastVars
            // 
            resources.ApplyResources(this.lblForecastVars, "lblForecastVars");
            this.lblForecastVars.Name = "lblForecastVars";
            // 
            // lblPredictorVars
            // 
            resources.ApplyResources(this.lblPredictorVars, "lblPredictorVars");
            this.lblPredictorVars.Name = "lblPredictorVars";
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
            // ilDimensions2
            // 
            this.ilDimensions2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions2.ImageStream")));
            this.ilDimensions2.TransparentColor = System.Drawing.Color.White;
            this.ilDimensions2.Images.SetKeyName(0, "");
            this.ilDimensions2.Images.SetKeyName(1, "");
            this.ilDimensions2.Images.SetKeyName(2, "");
            this.ilDimensions2.Images.SetKeyName(3, "");
            this.ilDimensions2.Images.SetKeyName(4, "");
            this.ilDimensions2.Images.SetKeyName(5, "");
            this.ilDimensions2.Images.SetKeyName(6, "");
            this.ilDimensions2.Images.SetKeyName(7, "");
            this.ilDimensions2.Images.SetKeyName(8, "");
            this.ilDimensions2.Images.SetKeyName(9, "");
            // 
            // ForecastMemberPanel
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "ForecastMemberPanel";
            resources.ApplyResources(this, "$this");
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region "Private functions"
        #region "UI functions"
        /// <summary>
        /// The tree and both lists share one DragDrop, DragEnter and ItemDrag handler each, and
        /// every handler branches on the type of sender. DragOver is wired only to the two lists,
        /// in InitializeComponent.
        /// </summary>
        private void InitListViewsDragDrop()
        {
            // AVAILABLE TREE VIEW
            _tvAvail.DragDrop += new DragEventHandler(this.listView_DragDrop);
            _tvAvail.DragEnter += new DragEventHandler(this.listView_DragEnter);
            _tvAvail.ItemDrag += new ItemDragEventHandler(this.listView_ItemDrag);

            //COLUMNS
            lvForecastVars.DragDrop += new DragEventHandler(this.listView_DragDrop);
            lvForecastVars.DragEnter += new DragEventHandler(this.listView_DragEnter);
            lvForecastVars.ItemDrag += new ItemDragEventHandler(this.listView_ItemDrag);

            // ROWS
            lvPredictorVars.DragDrop += new DragEventHandler(this.listView_DragDrop);
            lvPredictorVars.DragEnter += new DragEventHandler(this.listView_DragEnter);
            lvPredictorVars.ItemDrag += new ItemDragEventHandler(this.listView_ItemDrag);
        }

        /// <summary>
        /// Returns the panel to an empty state: both lists, the tree, its selection and every
        /// pending or type-id list are cleared, the tree and all four buttons are disabled, and the
        /// data-source key array is put back on the combo's Tag.
        /// </summary>
        public void InitShow()
        {
            lvForecastVars.Items.Clear();
            lvPredictorVars.Items.Clear();
            _tvAvail.Nodes.Clear();
            _tvAvail.SelectedNodes.Clear();
            _alMemberPropertyHierarchyTreeNodes.Clear();
            _alColumnDimTypes.Clear();
            _alRowDimTypes.Clear();

            _tvAvail.Enabled = false;
            _btForecastVarsAdd.Enabled = false;
            _btForecastVarsRemove.Enabled = false;
            _btPredictorVarsRemove.Enabled = false;
            _btPredictorVarsAdd.Enabled = false;

            cbDataSource.Tag = _arrPredSource;
        }

        /// <summary>
        /// Valid only when both the forecast list and the predictor list hold at least one item.
        /// </summary>
        public bool InitValidate()
        {
            if (lvForecastVars.Items.Count == 0 || lvPredictorVars.Items.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports only whether a current node exists, so it returns 1 even when several nodes are
        /// multi-selected.
        /// </summary>
        public int numAvail()
        {
            if (_tvAvail.SelectedNode != null)
                return 1;
            return 0;
        }

        private int numSelectedHierarchies(ListView lv)
        {
            return lv.Items.Count;
        }

        /// <summary>
        /// NOT USED!!!!!!!
        /// </summary>
        /// <param name="activeLinkAL"></param>
        /// <param name="dimTypeCode"></param>
        /// <returns></returns>
        private bool checkForSharedSlicerFont(ArrayList activeLinkAL, string dimTypeCode)
        {
            // An empty list yields false without calling Contains, and Contains uses the strings'
            // Equals.
            bool result = false;
            if (activeLinkAL.Count > 0 && activeLinkAL.Contains(dimTypeCode))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// NOT USED!!!!!!!
        /// </summary>
        private void updateImpactedTable(ArrayList ssAL, SharedSlicer ss)
        {
            // Adds ss unless an entry already has both the same dimTypeCode and the same
            // hierarchyCode, compared with string.CompareTo, which is culture-sensitive. A null
            // list is ignored.
            if (ssAL != null)
            {
                bool impDim = false;
                foreach (SharedSlicer tn in ssAL)
                {
                    if (tn.dimTypeCode.CompareTo(ss.dimTypeCode) == 0 &&
                        tn.hierarchyCode.CompareTo(ss.hierarchyCode) == 0)
                    {
                        impDim = true;
                        break;
                    }
                }
                if (!impDim)
                {
                    ssAL.Add(ss);
                }
            }
        }

        /// <summary>
        /// Selected members are removed from the list view; their tree nodes get a regular font again.
        /// Fires the variables changed event.
        /// </summary>
        private void moveListItemsToAvailTree(ListView lvSrc)
        {
            try
            {
                // The selection is copied to an array before the loop because removing items from
                // lvSrc.Items while enumerating SelectedItems would change the collection being
                // enumerated.
                ListViewItem[] arItemRemove = new ListViewItem[lvSrc.SelectedItems.Count];
                lvSrc.SelectedItems.CopyTo(arItemRemove, 0);
                ArrayList alItemRemove = new ArrayList(arItemRemove);
                foreach (ListViewItem lvi in alItemRemove)
                {
                    // The lookup matches on the displayed text, which moveAvailTreeItemToList
                    // copied from the node into the item.
                    TreeNode tn = getTreeNodeforMember(lvi.Text);
                    if (tn != null)
                    {
                        // Each node gets its own new Font. The old one is disposed, because a Font
                        // holds a GDI handle, unless it is the tree's shared font; a null NodeFont
                        // means the node was using the tree font.
                        Font previousFont = tn.NodeFont;
                        Font newTNFont = new System.Drawing.Font(_tvAvail.Font, FontStyle.Regular);
                        tn.NodeFont = newTNFont;
                        if (previousFont != null && previousFont != tn.TreeView.Font)
                        {
                            previousFont.Dispose();
                        }
                    }
                    lvSrc.Items.Remove(lvi);
                }
                // Fires once after the whole batch, even when no items were selected and nothing
                // was removed.
                MyEvents.FireOnVarsChanged();
                _tvAvail.Focus();
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so items removed before a failure stay
                // removed and the event is not fired.
                Global.TraceException(e, "", Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Scans only the top-level nodes of _tvAvail and returns the first node whose text matches
        /// exactly, or null.
        /// </summary>
        private TreeNode getTreeNodeforMember(string sm)
        {
            foreach (TreeNode tn in _tvAvail.Nodes)
            {
                if (tn.Text == sm) // member code
                {
                    return tn;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first walk that keys every node by member.Code. Every descendant must be a
        /// MemberTreeNode or the cast throws, and a repeated code makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private void getTreeNodesAsFlatList(MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
        {
            treeDict.Add(tn.member.Code, tn);
            foreach (MemberTreeNode n in tn.Nodes)
            {
                getTreeNodesAsFlatList(n, treeDict);
            }
        }

        /// <summary>
        /// (Requested only one place). Gets all from _tvAvail.Nodes.
        /// </summary>
        /// <param name="tnc"></param>
        /// <returns></returns>
        private Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
        {
            // The capacity hint counts only the top-level nodes; the dictionary grows as
            // descendants are added.
            Dictionary<string, MemberTreeNode> treeDict = new Dictionary<string,MemberTreeNode>(tnc.Count);
            foreach (MemberTreeNode tn in tnc)
            {
                getTreeNodesAsFlatList(tn, treeDict);
            }
            return treeDict;
        }

        /// <summary>
        /// Rebuilds the full dictionary on every call, so each lookup costs a walk of the whole
        /// tree. The key is the member code, not the node text.
        /// </summary>
        public TreeNode findTreeNodeMember(TreeNodeCollection tnc, string name)
        {
            Dictionary<string, MemberTreeNode> treeDict = getTreeNodesAsDictionary(tnc);
            if (treeDict.ContainsKey(name))
            {
                return treeDict[name];
            }
            return null;
        }


        /// <summary>
        /// Items dropped into COLUMNS or ROWS
        /// </summary>
        public void moveAvailTreeItemToListForecast(TreeViewMS.TreeViewMS tvMS, int nInsertIndex)
        {
            moveAvailTreeItemToList(tvMS, lvForecastVars, nInsertIndex);
        }
        public void moveAvailTreeItemToListPredictor(TreeViewMS.TreeViewMS tvMS, int nInsertIndex)
        {
            moveAvailTreeItemToList(tvMS, lvPredictorVars, nInsertIndex);
        }

        /// <summary>
        /// Existing entries are skipped: checkIfPresent looks in both lists, so a member can sit in
        /// only one of them, once. With list [X,Y], selection [A,B,C] and index 2, the backward
        /// loop inserts C, then B, then A at index 2, giving X,Y,A,B,C. Insert throws if
        /// nInsertIndex is greater than the item count; the callers pass Count or a dropped-on
        /// index.
        /// </summary>
        public void moveAvailTreeItemToList(TreeViewMS.TreeViewMS tvMS, ListView lvDest, int nInsertIndex)
        {
            try
            {
                // backward loop keeps the selection order, since each item is inserted at the same index
                for (int i = tvMS.SelectedNodes.Count - 1; i >= 0; i--)
                {
                    TreeNode tn = (TreeNode)tvMS.SelectedNodes[i];
                    ListViewItem lvi = new ListViewItem(tn.Text);
                    lvi.Text = tn.Text; //member code
                    lvi.Tag = ((MemberTreeNode)tn).member.Code; // member code
                    // Uses the tree's default ImageIndex, not the image of the node being placed.
                    lvi.ImageIndex = tvMS.ImageIndex;
                    if (checkIfPresent(lvi.Text, lvDest) == false)
                    {
                        lvDest.Items.Insert(nInsertIndex, lvi);

                        // Italic marks a node as placed; moveListItemsToAvailTree switches it back
                        // to regular. The old font is disposed as in that method.
                        Font previousFont = tn.NodeFont;
                        Font newTNFont = new System.Drawing.Font(_tvAvail.Font, FontStyle.Italic);
                        tn.NodeFont = newTNFont;
                        if (previousFont != null && previousFont != tn.TreeView.Font)
                        {
                            previousFont.Dispose();
                        }
                    }
                }

                // Invalidate and the event run even when every selected node was already placed
                // and nothing was inserted.
                _tvAvail.Invalidate();
                MyEvents.FireOnVarsChanged();
            }
            catch (Exception e)
            {
                Global.TraceException(e, "", Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Checks whether the member code string s already exists in either list view
        /// </summary>
        private bool checkIfPresent(string s, ListView lvDest)
        {
            // The other list is whichever one lvDest is not: a destination other than
            // lvForecastVars makes the forecast list the one checked first.
            ListView lvSrc = null;
            lvSrc = (lvDest == lvForecastVars) ? lvPredictorVars : lvForecastVars;
            for (int i = 0; i < lvSrc.Items.Count; i++)
            {
                if (lvSrc.Items[i].Text == s)
                {
                    return true;
                }
            }

            for (int i = 0; i < lvDest.Items.Count; i++)
            {
                if (lvDest.Items[i].Text == s)
                {
                    // item exists already in this listview
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A member removed
        /// </summary>
        private void updateTreeNodesItalic(ListView lvSrc)
        {
            // Walks every item in lvSrc, not only the selected ones, and resets the matching tree
            // nodes to a regular font while leaving the items in the list. Calling it before
            // clearing a list keeps the tree fonts consistent.
            try
            {
                ListViewItem[] arItemRemove = new ListViewItem[lvSrc.Items.Count];
                lvSrc.Items.CopyTo(arItemRemove, 0);
                ArrayList alItemRemove = new ArrayList(arItemRemove);
                foreach (ListViewItem lvi in alItemRemove)
                {
                    TreeNode tn = getTreeNodeforMember(lvi.Text);
                    if (tn != null)
                    {
                        Font previousFont = tn.NodeFont;
                        Font newTNFont = new System.Drawing.Font(_tvAvail.Font, FontStyle.Regular);
                        tn.NodeFont = newTNFont;
                        if (previousFont != null && previousFont != tn.TreeView.Font)
                            previousFont.Dispose();
                        
                    }
                }
            }
            catch (Exception e)
            {
                Global.TraceException(e, "", Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first node, by position, whose hierarchy has the
        /// given dimensionTypeId. Every node it visits is cast to HierarchyTreeNode.
        /// </summary>
        private TreeNode getTreeNodeByDimType(TreeNodeCollection tnc, int dimType)
        {
            for (int i = 0; i < tnc.Count; i++)
            {
                HierarchyTreeNode htn = (HierarchyTreeNode)tnc[i];
                if (htn.hierarchy.dimensionTypeId == dimType)
                {
                    return htn;
                }
                else if (tnc[i].Nodes.Count > 0)
                {
                    TreeNode ttn = getTreeNodeByDimType(tnc[i].Nodes, dimType);
                    if (ttn != null)
                    {
                        return ttn;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        private void moveSelectedListItems(ListView src, ListView dest)
        {
            foreach (ListViewItem lvi in src.SelectedItems)
            {
                src.Items.Remove(lvi);
                dest.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Appends at the end of the forecast list by passing the current item count as the insert
        /// index.
        /// </summary>
        private void _btForecast_AddNodes(object sender, EventArgs e)
        {
            if (_tvAvail.SelectedNode == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
                return;
            }
            moveAvailTreeItemToList(_tvAvail, lvForecastVars, lvForecastVars.Items.Count);
        }

        private void _btForecast_RemoveNodes(object sender, EventArgs e)
        {
            if (lvForecastVars.SelectedItems == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
                return;
            }
            // With no items selected, the move removes nothing but still fires the vars-changed
            // event.
            moveListItemsToAvailTree(lvForecastVars);
        }

        private void _btPredictor_RemoveNodes(object sender, EventArgs e)
        {
            if (lvPredictorVars.SelectedItems == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
                return;
            }
            moveListItemsToAvailTree(lvPredictorVars);
        }

        private void _btPredictor_AddNodes(object sender, EventArgs e)
        {
            if (_tvAvail.SelectedNode == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
                return;
            }
            // Appends at the end of the predictor list by passing its current item count.
            moveAvailTreeItemToList(_tvAvail, lvPredictorVars, lvPredictorVars.Items.Count);
        }

        /// <summary>
        /// merges forecast membercodes and predictor membercodes to a regular array
        /// </summary>
        public string[] getChosenMemberCodes()
        {
            // Forecast codes come first, then predictor codes. For example, forecast [F1] and
            // predictor [P1,P2] give [F1,P1,P2]. The Count checks do not change the result.
            ArrayList alForecastVars = new ArrayList(getChosenForecastMemberCodes());
            ArrayList alTotalMembers = new ArrayList();
            if (alForecastVars.Count > 0)
            {
                foreach (string h in alForecastVars)
                {
                    alTotalMembers.Add(h);
                }
            }
            ArrayList alPredictorVars = new ArrayList(getChosenPredictorMemberCodes());

            if (alPredictorVars.Count > 0)
            {
                foreach (string h in alPredictorVars)
                {
                    alTotalMembers.Add(h);
                }
            }
            return (string[])alTotalMembers.ToArray(typeof(string));
        }

        public string[] getChosenPredictorMemberCodes()
        {
            return getChosenMemberCodes(lvPredictorVars);
        }

        public string[] getChosenForecastMemberCodes()
        {
            return getChosenMemberCodes(lvForecastVars);
        }

        /// <summary>
        /// retrieves the array of MDS members selected in the ListView
        /// </summary>
        public string[] getChosenMemberCodes(ListView lv)
        {
            // An empty list returns an empty array, not null. ArrayList.ToArray(typeof(string))
            // throws InvalidCastException if any Tag is not a string; moveAvailTreeItemToList
            // stores the member code as a string.
            ArrayList arr = new ArrayList();
            if (lv.Items == null || lv.Items.Count < 1)
            {
                return (string[])arr.ToArray(typeof(string));
            }
            foreach (ListViewItem lvi in lv.Items)
            { // returns the member code
                arr.Add(lvi.Tag);
            }
            return (string[])arr.ToArray(typeof(string));
        }

        public string getDataSource()
        {
            // Turns the selected row into its key through the parallel Tag array; selecting the
            // second row returns ForecastWizard.ForecastValue_PredictorSource_Supplied. With no
            // selection, SelectedIndex is -1 and the indexing throws IndexOutOfRangeException.
            return ((String[])cbDataSource.Tag)[cbDataSource.SelectedIndex];
        }
        public string getDataSourceLocalized()
        {
            // Returns the localized display text rather than the key.
            return cbDataSource.Text;
        }
        public void setDataSource(string s)
        {
            // Uses the culture-sensitive string.CompareTo to find the key. A key that matches
            // nothing, or a missing or empty Tag, leaves the current selection unchanged.
            if (cbDataSource.Tag != null && ((String[])cbDataSource.Tag).Length > 0)
            {
                for (int i = 0; i < ((String[])cbDataSource.Tag).Length; i++)
                {
                    if (((String[])cbDataSource.Tag)[i].CompareTo(s) == 0)
                    {
                        cbDataSource.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds selected hierarchies
        /// </summary>
        public void addRangeListView(HierarchyListNode[] hlns, ListView lv)
        {
            // Appends the nodes as they are, with no duplicate check and no change to tree fonts.
            lv.Items.AddRange(hlns);
        }

        /// <summary>
        /// Adds all hierarchies to the available tree.
        /// </summary>
        public void addAvailables(Hierarchy[] hs)
        {
            HierarchyTreeNode[] ar = createHierarchyTreeNodes(hs);
            addRangeTreeView(ar);

            // Member property hierarchies are parented AFTER all dimensions are added to the tree,
            // so that their parent dimensions already exist there.
            parentMemberPropertyHierarchyTreeNodes(bInit: true);
        }

        /// <summary>
        /// (1) Parents MemberProperty hierarchies in a dimension.
        /// _alMemberPropertyHierarchyTreeNodes contains all accessible MemberProperty hierarchies that may be attached to the tree.
        /// (2) Parents ALL accessible(!) MemberProperties to their dimension in the tree
        /// (3) Relation dimension-memberproperty parenting IS DIFFERENT THAN the relation in MDS!!!!
        /// </summary>
        private void parentMemberPropertyHierarchyTreeNodes(bool bInit = false)
        {
            // Each queued member-property node is matched to a top-level node by the
            // dimensionTypeId of its serverHierarchy. A node with no matching dimension is not
            // attached and stays queued for the next pass.
            foreach (HierarchyTreeNode tn in _alMemberPropertyHierarchyTreeNodes)
            {
                int dimTypeId = ((IMemberProperty)tn.hierarchy).serverHierarchy.dimensionTypeId;
                foreach (HierarchyTreeNode tnTvAvail in _tvAvail.Nodes)
                {// current hierarchy's dimension to which this member property hierarchy belongs
                    if (dimTypeId == tnTvAvail.hierarchy.dimensionTypeId)
                    {
                        // Already a child of this dimension, so it is neither added again nor
                        // reselected.
                        if (tnTvAvail.Nodes.Contains(tn))                                    // it is already there
                        {
                            break;
                        }


                        tn.ImageIndex = base.getDimensionIconFromTypeRole(tn.hierarchy);    // get icon (dimension changed, type role is the same)
                        // Whether the id is found in the column list or the row list, the icon
                        // index drops by one, so 7 becomes 6. Both branches have the same effect.
                        if (_alColumnDimTypes.Contains(dimTypeId))
                        {
                            tn.ImageIndex -= 1;
                        }
                        else if (_alRowDimTypes.Contains(dimTypeId))
                        {
                            tn.ImageIndex -= 1;
                        }
                        tn.SelectedImageIndex = tn.ImageIndex;
                        tnTvAvail.Nodes.Add(tn);                                            // add to the tree

                        // During the initial build, nothing is selected. Later passes select the
                        // new node, which raises AfterSelect and re-evaluates the add buttons.
                        if (bInit)
                            break;
                        _tvAvail.SelectedNode = tn;
                        break;          // there may be only one dimension instance in one server (if not first, the for loop assures to do nothing)
                    }
                }
            }
        }

        /// <summary>
        /// Adds all hierarchies to the available tree. 
        /// </summary>
        /// <param name="htns"></param>
        private void addRangeTreeView(HierarchyTreeNode[] htns)
        {
            if (htns != null)
            {
                // Replaces the tree font with a regular-style copy of the current one each time
                // nodes are added.
                _tvAvail.Font = new System.Drawing.Font(_tvAvail.Font, FontStyle.Regular);
                _tvAvail.Nodes.AddRange(htns);
            }
        }


        /// <summary>
        /// A member-property node shows its property name; any other node shows the code or label
        /// chosen by dimDisplay. The node's icon comes from the base class lookup by type role.
        /// </summary>
        private HierarchyTreeNode createHierarchyTreeNode(Hierarchy h)
        {
            HierarchyTreeNode tmp = new HierarchyTreeNode(h);
            if (h is IMemberProperty)
            {
                tmp.Text = ((IMemberProperty)h).memberPropertyName; // CODE
            }
            else
            {
                tmp.Text = h.getDimensionDisplayString(this.dimDisplay); // CODE or LABEL
            }


            tmp.ImageIndex = base.getDimensionIconFromTypeRole(h);
            tmp.SelectedImageIndex = tmp.ImageIndex;
            tmp.NodeFont = new System.Drawing.Font(_tvAvail.Font, FontStyle.Regular);

            return tmp;
        }


        /// <summary>
        /// Creates tree nodes. Collects member hierarchies separately (will be checked if it is possible to add them into the tree).
        /// </summary>
        public HierarchyTreeNode[] createHierarchyTreeNodes(Hierarchy[] arHierarchy)
        {
            // Splits the input. Dimensions go into the returned array in their input order; member
            // properties go to _alMemberPropertyHierarchyTreeNodes, or are dropped when
            // _bShowMemberAttributes is false. For example, [D1, MP1, D2] returns [D1, D2] and
            // queues MP1.
            ArrayList alTreeNodes = new ArrayList();

            for (int i = 0; i < arHierarchy.Length; i++) // loop thru the array using the filtered data
            {
                HierarchyTreeNode tmp = createHierarchyTreeNode(arHierarchy[i]);
                if (tmp.hierarchy.isMemberProperty())    // to be added later on. See parentMemberPropertyHierarchyTreeNodes method.
                {
                    if (_bShowMemberAttributes)
                        _alMemberPropertyHierarchyTreeNodes.Add(tmp);
                }
                else // It is a dimension
                {
                    alTreeNodes.Add(tmp);
                }
            }// end for

            // instantiate new array with the size of the arraylist and copy the arraylist to the array
            HierarchyTreeNode[] arret = new HierarchyTreeNode[alTreeNodes.Count];
            alTreeNodes.CopyTo(arret, 0); // the 0 is the start index for the arraylist

            return arret; //to be added outside
        }

        private HierarchyListNode createHierarchyListNode(Hierarchy h)
        {
            HierarchyListNode tmp = new HierarchyListNode(h);
            tmp.ImageIndex = base.getDimensionIconFromTypeRole(h); // no child is needed.

            if (h is IMemberProperty)
            {
                IMemberProperty mph = (IMemberProperty)h;
                // The resource string is a composite format: {0} receives memberPropertyName and
                // {1} the display string of the serverHierarchy.
                string sLabel = _rmT.GetString("FMSMemberAttributeListViewString"); //  {memberPropertyName} ({serverHierarchy.code})
                sLabel = string.Format(sLabel, mph.memberPropertyName, mph.serverHierarchy.getDimensionDisplayString(this.dimDisplay));
                tmp.Text = sLabel;
            }
            else
            {
                tmp.Text = h.getDimensionDisplayString(this.dimDisplay);
            }

            return tmp;
        }

        public HierarchyListNode[] createHierarchyListNodes(Hierarchy[] hs)
        {
            // The final node gets the same image index and text that createHierarchyListNode
            // computed, so both values survive the replacement.
            HierarchyListNode[] arret = new HierarchyListNode[hs.Length];
            for (int i = 0; i < hs.Length; i++)
            {
                arret[i] = createHierarchyListNode(hs[i]);
                string sText = arret[i].Text;

                // The node from createHierarchyListNode is replaced; the text set there is carried
                // over to the new node.
                arret[i] = new HierarchyListNode(hs[i]);
                arret[i].ImageIndex = base.getDimensionIconFromTypeRole(hs[i]); // no child is needed.
                arret[i].Text = sText;
            }

            return arret;
        }
        /// <summary>
        /// Public pass-through to the static BaseControl lookup that takes a raw type-role value.
        /// </summary>
        public int getDimensionIconFromTypeRole(int dimTypeRole)
        {
            return BaseControl.getDimensionIconFromTypeRole(dimTypeRole);
        }

        /// <summary>
        /// DragEnter has already ruled out data that is not a ListViewTransferObject. Dropping onto
        /// the tree removes the current selection of the source list. Dropping onto a list inserts
        /// at the item under the cursor, or at 0 when the list is empty, or at Count-1 otherwise.
        /// So dropping below the last of 3 items inserts at index 2, ahead of that last item.
        /// </summary>
        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            ListViewTransferObject movingLVTO = (ListViewTransferObject)e.Data.GetData(typeof(ListViewTransferObject));

            Point tmpLocation = ((Control)sender).PointToClient(new Point(e.X, e.Y));

            try
            {
                if (sender is TreeViewMS.TreeViewMS) // the sender is the available tree view
                {
                    if (movingLVTO.source is ListView) // moving into the available tree; drag and drop inside one treeview is not supported!
                    {
                        ListView fromLV = (ListView)movingLVTO.source; // move MDS members back to the Available ListView
                        moveListItemsToAvailTree(fromLV);
                    }
                    return;
                } // END sender - available tree


                // Else, the sender is either columns or rows listView
                if (sender is ListView)
                {
                    ListViewItem lastItem = ((ListView)sender).GetItemAt(tmpLocation.X, tmpLocation.Y);
                    int nLastItemIndex;
                    if (lastItem == null)
                    {
                        nLastItemIndex = (((ListView)sender).Items.Count == 0) ? 0 : ((ListView)sender).Items.Count - 1;
                    }
                    else
                    {
                        nLastItemIndex = lastItem.Index;
                    }

                    if (movingLVTO.source is TreeViewMS.TreeViewMS)
                    {
                        ListView fromLV = (ListView)sender; // insert MDS hierarchies to the target ListView (Columns or Rows)
                        moveAvailTreeItemToList((TreeViewMS.TreeViewMS)movingLVTO.source, fromLV, nLastItemIndex);
                    }
                    // Re-runs the add-button rules, because the drop may have changed the tree
                    // selection.
                    _tvAvail_AfterSelect(_tvAvail, new TreeViewEventArgs(_tvAvail.SelectedNode));
                } // END sender - columns or rows listView
            }
            finally
            {
                // Runs even after the early return in the tree branch, so the member snapshots
                // follow every drop.
                saveMembers();
            }
        }

        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            // Starts at None, so any early return refuses the drop. The tree accepts items only
            // from a list, and a list accepts items only from the tree; a drag from one list to
            // the other stays at None.
            e.Effect = DragDropEffects.None;
            try
            {
                if (! e.Data.GetDataPresent(typeof(ListViewTransferObject)))
                {
                    return; // effect NONE
                }
                
                // check if drop is valid and if it is a copy or something else
                ListViewTransferObject movingLVTO = (ListViewTransferObject)e.Data.GetData(typeof(ListViewTransferObject));

                if (sender is TreeViewMS.TreeViewMS) // drop on the Available Hierarchies treeview
                {
                    if (movingLVTO.source is TreeViewMS.TreeViewMS)
                        return; // effect NONE
                    // the source is the columns or the rows listview
                    e.Effect = DragDropEffects.Move;
                    return;
                } // END Available Hierarchies treeview
                

                // Else, the target is either Columns or Rows listview
                // to the Rows and Columns data views we can move from the available treeview or from the row/column views
                if (movingLVTO.source is TreeViewMS.TreeViewMS)
                {
                    e.Effect = DragDropEffects.Move;

                    ListView movHere = (ListView)sender;
                    foreach (TreeNode tn in ((TreeViewMS.TreeViewMS)movingLVTO.source).SelectedNodes)
                    {
                        if (checkIfPresent(tn.Text, movHere)) // tn.Text == code
                        {
                            return;
                        }
                    }
                }
                else // we move from Columns or Rows listview => dragging is valid only to either Columns or Rows (not in both at once)
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception exception)
            {
                Global.TraceException(exception, "", Global.DebugMessageLevel.Error);
            }
        }

        /// <summary>
        /// A tree node that is grabbed outside the current selection becomes the selection. This
        /// matters because the drop acts on the selection, not on the item carried in the transfer
        /// object.
        /// </summary>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            object tmp = null;

            tmp = e.Item; // clicked item

            if (sender == _tvAvail && ! _tvAvail.SelectedNodes.Contains(e.Item))
            {
                _tvAvail.SelectedNode = (TreeNode)e.Item;
            }
            if (tmp != null)
            {
                this.DoDragDrop(new ListViewTransferObject(tmp, sender), DragDropEffects.Move);
            }
        }

        /// <summary>
        /// A re-entrancy guard, since EnsureVisible can scroll the list while a DragOver is still
        /// being handled. The handler casts sender to ListView, and it is wired only to the two
        /// lists.
        /// </summary>
        private bool bDragOverBusy = false;
        private void listView_DragOver(object sender, DragEventArgs e)
        {
            // take care of re-entrancy
            if (bDragOverBusy == true)	//	if we were already busy, bail.
            {
                return;
            }
            ListView lvCurrent = (ListView)sender;
            try
            {
                bDragOverBusy = true;

                Point cp = lvCurrent.PointToClient(new Point(e.X, e.Y));    // get the location
                ListViewItem dragToItem = lvCurrent.GetItemAt(cp.X, cp.Y);  // see what item we are dragging over
                if (dragToItem != null) // if we are over an item, make it visible (it may be scrolled out of sight)
                {
                    dragToItem.EnsureVisible();
                }
            }
            finally
            {
                bDragOverBusy = false;
            }
        }

        /// <summary>
        /// Reads _tvAvail whichever tree raised the event. For each selected member-property node,
        /// adding to the forecast list needs its parent's type id in _alColumnDimTypes or the
        /// parent itself selected; adding to the predictor list needs the id in _alRowDimTypes or
        /// the parent selected. For example, a lone property whose parent id is only in the row
        /// list leaves forecast add off and predictor add on. Selections of dimension nodes only
        /// keep both buttons enabled.
        /// </summary>
        private void _tvAvail_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (lockAvailableTree)
                return;

            Boolean isColMemberEnabledToAdd = true;
            Boolean isRowMemberEnabledToAdd = true;

            if (_tvAvail.SelectedNode == null)
            { // nothing selected
                _btForecastVarsAdd.Enabled = false;
                _btPredictorVarsAdd.Enabled = false;
                return;
            }

            foreach (TreeNode tn in _tvAvail.SelectedNodes)
            {
                if (tn is HierarchyTreeNode && ((HierarchyTreeNode)tn).hierarchy.isMemberProperty())
                {
                    HierarchyTreeNode tnParent = (HierarchyTreeNode)tn.Parent;
                    Boolean isParentCol = _tvAvail.SelectedNodes.Contains(tnParent);
                    Boolean parentTypeIsTime = _alColumnDimTypes.Contains(tnParent.hierarchy.dimensionTypeId);
                    Boolean parentTypeIsClass = _alRowDimTypes.Contains(tnParent.hierarchy.dimensionTypeId);

                    if (!parentTypeIsTime && !isParentCol)
                    {
                        isColMemberEnabledToAdd = false;
                    }

                    if (!parentTypeIsClass && !isParentCol)
                    {
                        isRowMemberEnabledToAdd = false;
                    }
                }
            }

            _btForecastVarsAdd.Enabled = isColMemberEnabledToAdd;
            _btPredictorVarsAdd.Enabled = isRowMemberEnabledToAdd;
        }

        /// <summary>
        /// No selection always disables the forecast remove button; a selection enables it only
        /// while the tree is unlocked.
        /// </summary>
        private void listViewCol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvForecastVars.SelectedItems.Count == 0)
            {
                _btForecastVarsRemove.Enabled = false;
                return;
            }
            if (!lockAvailableTree)
            {
                _btForecastVarsRemove.Enabled = true;
            }
        }

        /// <summary>
        /// The same rule as the forecast list, applied to the predictor remove button.
        /// </summary>
        private void listViewRow_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvPredictorVars.SelectedItems.Count == 0)
            {
                _btPredictorVarsRemove.Enabled = false;
                return;
            }
            if (!lockAvailableTree)
            {
                _btPredictorVarsRemove.Enabled = true;
            }
        }

        /// <summary>
        /// Tree fonts are left italic; updateTreeNodesItalic resets them and needs the items still
        /// present to find their nodes.
        /// </summary>
        public void clearListviews()
        {
            lvForecastVars.Items.Clear();
            lvPredictorVars.Items.Clear();
        }
        #endregion

        #region Observer Functions
        public void addObserver(ObserverInterface observerInterface)
        {
            _observerList.Add(observerInterface);
        }

        public void removeObserver(ObserverInterface observerInterface)
        {
            _observerList.Remove(observerInterface);
        }

        /// <summary>
        /// Calls Notify synchronously on each registered observer, in list order.
        /// </summary>
        private void updateObservers()
        {
            foreach (ObserverInterface obj in _observerList)
            {
                obj.Notify();
            }
        }
        #endregion
        #endregion

        #region "ForecastMemberPanelEvent"

        #region "New Event frame work constructs"
        private ArrayList _forecastMems = new ArrayList(); //  <string>
        private ArrayList _predictorMems = new ArrayList(); // <string>
        /// <summary>
        /// Static access to the events of whichever panel was constructed last.
        /// </summary>
        public static FMPEvents MyEvents
        {
            get
            {
                return Instance._events;
            }
        }

        //Save the values from the listview
        private void saveMembers()
        {
            // Both snapshots are rebuilt from scratch out of the items' Tags, keeping list order.
            // listView_DragDrop calls this after every drop; the add and remove buttons do not, so
            // after a button move the snapshots reflect the last drop.
            _forecastMems.Clear();
            _predictorMems.Clear();
            if (lvForecastVars.Items.Count > 0)
            {
                foreach (ListViewItem it in lvForecastVars.Items)
                {
                    _forecastMems.Add(it.Tag);
                }
            }

            if (lvPredictorVars.Items.Count > 0)
            {
                foreach (ListViewItem it in lvPredictorVars.Items)
                {
                    _predictorMems.Add(it.Tag);
                }
            }
        }

        private FMPEvents _events;
        #endregion

        #endregion
        #region "Helper class: ListViewTransferObject"
        /// <summary>
        /// The payload of a drag: the grabbed item and the control it came from. Its private type
        /// is also the data format that DragEnter and DragDrop check for.
        /// </summary>
        private class ListViewTransferObject
        {
            public object data;
            public object source; // the sender: available _tvAvail = source is TreeViewMS.TreeViewMS; col-row = source is ListView

            public ListViewTransferObject(object data, object source)
            {
                this.data = data;
                this.source = source;
            }
        }
        #endregion
        /// <summary>
        /// The order must match the combo's two resource items, because the selected index picks
        /// the key from this array.
        /// </summary>
        private string[] _arrPredSource = { ForecastWizard.ForecastValue_PredictorSource_Future, ForecastWizard.ForecastValue_PredictorSource_Supplied };

        #region  Find

        /// <summary>
        /// The dialog is made an owned form when the panel sits in a Form, so it stays above that
        /// form. Each click opens a new dialog, and _fDlg keeps only the latest, so closeFindDialog
        /// closes only that one.
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            FindDialog dlg = new FindDialog(this);
            Control parent = this.TopLevelControl;
            if (parent is Form)
            {
                ((Form)parent).AddOwnedForm(dlg);
            }
            _fDlg = dlg;
            dlg.Show();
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
            // Delegates the search to FindHelper on the available tree, passing fixed values for
            // the last four arguments.
            return Helper.FindHelper.goToMember(_tvAvail, member, matchWholeWord, ignoreCase, false, null, false);
        }

        #endregion

        #region Hierachy Combobox
        /// <summary>
        /// Index -1 is skipped because the combo can ask to draw with no item. Items must be
        /// HierarchyTreeMember or the cast throws. Icon indexes of 9 or more are drawn from
        /// ilDimensions and lower ones from ilDimensions2, which holds ten images. In both cases
        /// the text is offset by the width of an ilDimensions2 image.
        /// </summary>
        private void cbDim_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                HierarchyTreeMember item = (HierarchyTreeMember)((ComboBox)sender).Items[e.Index];
                int dim = base.getDimensionIconFromTypeRole(item.hierarchy);
                e.DrawBackground();
                if (dim >= 9)
                {
                    ilDimensions.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, dim);
                    e.Graphics.DrawString(item.ToString(), this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + ilDimensions2.ImageSize.Width, e.Bounds.Y);
                }
                else
                {
                    ilDimensions2.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, dim);
                    e.Graphics.DrawString(item.ToString(), this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + ilDimensions2.ImageSize.Width, e.Bounds.Y);
                }
                e.DrawFocusRectangle();
            }
        }
        #endregion
    }
}
