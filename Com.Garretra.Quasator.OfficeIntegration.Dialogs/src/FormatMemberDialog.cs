/*
 * A dialog for choosing which members of a query hierarchy get formatted, and for reordering the
 * hierarchies used for member styles. The constructor fills the cbDim combo from the table's query
 * hierarchies and resolves a starting query hierarchy: the table's style hierarchy if one exists,
 * otherwise a new one created from the selected query hierarchy. initMemberSelectionPanel then
 * builds the first tab's selection panel for it. Whenever the combo changes, the current panel
 * state is saved into _changedHierarchies, keyed by dimension type id, and the panel is rebuilt.
 * OK validates and saves the current panel, and the caller then reads getChangedQueryHierarchies
 * and hierarchies.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class FormatMemberDialog : BaseForm
	{
        /// <summary>
        /// Panel currently hosted on tabPage1. It is replaced on every initMemberSelectionPanel
        /// call, and the queryHierarchy property, saveChanges and the OK check all read whichever
        /// panel is current.
        /// </summary>
        private BaseMemberSelectionPanel mspSelector;

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Handed to each new panel in initMemberSelectionPanel. This class itself only changes it
        /// through the displayMembers setter.
        /// </summary>
        private Member[][] _displayMembers = null;
        private bool _tableFreezeCells;
        private ResourceManager _rmT = null;

		private System.Windows.Forms.Button btnHelp;

        /// <summary>
        /// Set by initMemberSelectionPanel from the current query hierarchy. It picks the panel
        /// class and is read again by btnHelp_Click.
        /// </summary>
        private Constants.MSPType mspType = Constants.MSPType.Flat;

        private bool _bIsReadOnly = false;

        private QueryHierarchy _queryHierarchy;

        private Com.Garretra.Quasator.OfficeIntegration.View.Table _table;
        private Member _selectedMember = null;
        private bool _tableReadOnly = false;
        private bool _isSlicer = false;

        public Com.Garretra.Quasator.OfficeIntegration.View.FloatingProtectedRule fpRule;
        private Panel panel1;
        private Panel panel2;
        private OverrideProviderInterface _opi; 
        private Cube _cube;
        private TabControl tabControl1;
        private TabPage tabPage1;
        /// <summary>
        /// The designer creates this as a FormatMemberSelectionPanel, and initMemberSelectionPanel
        /// reassigns it to the panel it builds.
        /// </summary>
        private BaseMemberSelectionPanel msp;
        private Panel panel3;
        private Label lblDim;
        private ComboBox cbDim;
        private TabPage tabPage2;
        private HierarchyOrderSelector _hierarchySelectorOrder;
        private List<Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper> _excelStyleL;

        /// <summary>
        /// Return selected Hierarchies in their new order
        /// </summary>
        public Hierarchy[] hierarchies
        {
            get
            {
                Hierarchy[] h;
                bool[] hierarchySelected;
                // getHierarchies also reports a selection flag per hierarchy, but only the ordered
                // array is passed on.
                _hierarchySelectorOrder.getHierarchies(out h, out hierarchySelected);
                return h;
            }
        }
        /// <summary>
        /// The property queryHierarchy will have members set from selected member in select dialog
        /// </summary>
        public QueryHierarchy queryHierarchy
        {
            get
            {
                return mspSelector.queryHierarchy;
            }
        }

		public Member[][] displayMembers
		{
			get
			{
				return _displayMembers;
			}
			set
			{
                _displayMembers = value;
			}
		}
        public bool tableFreezeCells
		{
			get
			{
                return this._tableFreezeCells;
			}
			set
			{
                _tableFreezeCells = value;
			}
		}

        /// <summary>
        /// Maps a dimensionTypeId (boxed int) to a QHDisplayMembers. saveChanges removes any
        /// existing key before adding, so each dimension has at most one entry, holding its latest
        /// saved state.
        /// </summary>
        Hashtable _changedHierarchies = new Hashtable();

		#region public methods
        public FormatMemberDialog(Com.Garretra.Quasator.OfficeIntegration.View.Table table, QueryHierarchy selectedQH, Cube cube, Member selectedMember, bool tableReadOnly, bool tableFreezeCells, bool isSlicer, OverrideProviderInterface opi, List<Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper> excelStyleL)
		{
			InitializeComponent();
            this._excelStyleL = excelStyleL;
            _bIsReadOnly = tableReadOnly;
            _table = table;
            _cube = cube;
            _opi = opi;
            _selectedMember = selectedMember;
            _tableReadOnly = tableReadOnly;
            _tableFreezeCells = tableFreezeCells;
            _isSlicer = isSlicer;
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);
            // InitializeComponent attaches this handler. It is detached here so that setting
            // SelectedIndex below does not run a save and panel rebuild before _queryHierarchy
            // exists. It is reattached once the panel is built.
            cbDim.SelectedIndexChanged -= new System.EventHandler(cbDim_SelectedIndexChanged);
            int selectIndex = initHCombo(_table.getQuery(), selectedQH);
            // initHCombo returns 0 when nothing matches. This guard also forces index 0 when there
            // is no preselected hierarchy or the combo is empty of that index.
            if (selectedQH == null || selectIndex < 0 || selectIndex >= this.cbDim.Items.Count)
            {
                selectIndex = 0;
            }
            cbDim.SelectedIndex = selectIndex;
            HierarchyComboBoxListNode selectedH = (HierarchyComboBoxListNode)this.cbDim.Items[selectIndex];
            
            // With no preselected query hierarchy, the one of the selected combo node is used.
            if (selectedQH == null)
            {
                // For example, if item 0 shows a hierarchy with dimensionTypeId 4, the table
                // query's hierarchy for id 4 becomes the starting one.
                selectedQH = this._table.getQuery().getQueryHierarchy(selectedH.hierarchy.dimensionTypeId);
            }
            Hierarchy mdHierarchy = selectedQH.getMetaDataHierarchy(_cube, _opi);


            // An existing style hierarchy for this metadata hierarchy is preferred. Only when
            // there is none is a fresh one derived from selectedQH.
            this._queryHierarchy = table.getStyleHierarchy(mdHierarchy);
            if (this._queryHierarchy == null)
            {
                this._queryHierarchy = BaseMemberSelectionPanel.createQueryHierarchyS(selectedQH);
            }
            // The display mode always follows the table's query hierarchy, even when a stored
            // style hierarchy is reused.
            this._queryHierarchy.displayModeEnum = selectedQH.displayModeEnum;

            // Failures while building the panel are only traced, so the dialog still opens. In
            // that case mspSelector may be null or partly configured, and btnOK_Click checks for
            // null.
            try
            {
                initMemberSelectionPanel();
            }
            catch (Exception e)
            {
                Global.TraceException(e, "bookmark, factId, dimensioncodes, or memberCodes are not available", Global.DebugMessageLevel.Error);
            }
            cbDim.SelectedIndexChanged += new System.EventHandler(cbDim_SelectedIndexChanged);
            // table.dimDisplayMode holds an enum name as a string. Enum.Parse throws if it names
            // no DimensionDisplayMode value.
            Hierarchy.DimensionDisplayMode m = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode),this._table.dimDisplayMode);

            // Hierarchy Order Editor
            List<QueryHierarchy> allUsedQueryHierarchies = new List<QueryHierarchy>();
            QueryHierarchy[] columnQH;
            QueryHierarchy[] rowQH;
            QueryHierarchy[] slicerQH;
            columnQH = table.getQuery().columnQueryChunk.hierarchies;
            rowQH = table.getQuery().rowQueryChunk.hierarchies;
            allUsedQueryHierarchies.AddRange(columnQH);
            allUsedQueryHierarchies.AddRange(rowQH);
            if (table.getQuery().slicerQueryChunk != null)
            {
                slicerQH = table.getQuery().slicerQueryChunk.hierarchies;
                allUsedQueryHierarchies.AddRange(slicerQH);
            }
            // show hierarchies used by query before ones for cube
            Hierarchy[] h = _table.getMemberStyleHierarchyOrder();
            // With no stored style order, every hierarchy of the cube is offered instead.
            if (h.Length == 0 )
            {
                h = table.getQuery().cube.hierarchies;
            }
            // Every hierarchy in the order editor starts as selected.
            bool[] hselected = new bool[h.Length];
            for ( int i = 0; i<hselected.Length; i++) hselected[i] = true;

            // The panel current at this point is passed to the order editor through an explicit
            // cast to AddRemoveQueryHierarchy. That cast throws at runtime if the panel does not
            // implement the interface.
            _hierarchySelectorOrder = new HierarchyOrderSelector(h, allUsedQueryHierarchies.ToArray(),hselected, false, m, (AddRemoveQueryHierarchy)mspSelector, _table.getQuery());
            tabPage2.Controls.Add(_hierarchySelectorOrder);
        }
        #endregion public methods

        #region private methods
        /// <summary>
        /// Builds a fresh panel for _queryHierarchy and swaps it into tabPage1. _queryHierarchy
        /// must be set before this runs, because the panel's metadata hierarchy is derived from it.
        /// initShow is called last, after every property is assigned.
        /// </summary>
        private void initMemberSelectionPanel()
        {
            if (mspSelector != null)
            {
                // Unsubscribing keeps the replaced panel's events from reaching this dialog.
                mspSelector.ChangedOutputInvalid -= new BaseMemberSelectionPanel.ChangeOutputEventHandler(mspSelector_ChangedOutputInvalid);
                mspSelector.ChangedOutputValid -= new BaseMemberSelectionPanel.ChangeOutputEventHandler(mspSelector_ChangedOutputValid);
            }
            // A Flat type builds FormatMemberSelectionFlatPanel, and every other type builds
            // FormatMemberSelectionPanel. Either kind gets the same Excel style list for its
            // combo.
            mspType = BaseMemberSelectionPanel.getMemberSelectionType(this._queryHierarchy, _table.getQuery().cube, _opi);
            // Layout is suspended while the old panel is removed and the new one added, so the tab
            // is laid out once.
            this.SuspendLayout();
            if (mspType == Constants.MSPType.Flat )
            {
                msp = new FormatMemberSelectionFlatPanel(_isSlicer,_table);
                if (mspSelector != null)
                {
                    this.tabPage1.Controls.Remove(mspSelector);
                }
                ((FormatMemberSelectionFlatPanel)msp).setDataListCombo(this._excelStyleL);
                this.tabPage1.Controls.Add(msp);
            }
            else
            {
                if (mspSelector != null)
                {
                    this.tabPage1.Controls.Remove(mspSelector);
                }
                msp = new FormatMemberSelectionPanel(this._table);
                ((FormatMemberSelectionPanel)msp).setDataListCombo(this._excelStyleL);
                this.tabPage1.Controls.Add(msp);
            }
            this.mspSelector = msp;
            this.ResumeLayout();
            this.mspSelector.opi = _opi;
            // queryHierarchy is assigned before hierarchy because the next line derives hierarchy
            // from it.
            this.mspSelector.queryHierarchy = this._queryHierarchy;
            this.mspSelector.hierarchy = this._queryHierarchy.getMetaDataHierarchy(this._table.getQuery().cube,_opi);
            this.mspSelector.cube = this._table.getQuery().cube;
            this._table.getQuery().getQueryHierarchy(this.mspSelector.hierarchy.dimensionTypeId).queryChunk.getHierarchyIndex(this._queryHierarchy, _cube,_opi);
            this.mspSelector.displayMembers = this.displayMembers;
            this.mspSelector.selectedMember = this._selectedMember;
            this.mspSelector.freezeCells = this._tableFreezeCells;
            this.mspSelector.isSlicer = this._isSlicer;
            this.mspSelector.ChangedOutputInvalid += new BaseMemberSelectionPanel.ChangeOutputEventHandler(mspSelector_ChangedOutputInvalid);
            this.mspSelector.ChangedOutputValid += new BaseMemberSelectionPanel.ChangeOutputEventHandler(mspSelector_ChangedOutputValid);
            bool tabhidden = false;
            // BringToFront puts the panel at the front of the z-order. WinForms docks front
            // controls last, so the Fill panel takes the space left over by panel3.
            this.mspSelector.Dock = DockStyle.Fill;
            mspSelector.BringToFront();
            this.mspSelector.initShow(tabhidden, false);
        }
        #endregion private methods

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormatMemberDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.msp = new Com.Garretra.Quasator.OfficeIntegration.Dialogs.FormatMemberSelectionPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblDim = new System.Windows.Forms.Label();
            this.cbDim = new System.Windows.Forms.ComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilDimensions2
            // 
            this.ilDimensions2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions2.ImageStream")));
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
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";

            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnHelp);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.msp);
            this.tabPage1.Controls.Add(this.panel3);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // msp
            // 
            resources.ApplyResources(this.msp, "msp");
            this.msp.cube = null;
            this.msp.displayAllMembers = null;
            this.msp.displayMembers = null;
            this.msp.freezeCells = false;
            this.msp.hierarchy = null;
            this.msp.isSlicer = false;
            this.msp.Name = "msp";
            this.msp.queryChunk = null;
            this.msp.queryHierarchy = null;
            this.msp.selectedMember = null;
            this.msp.wizardLaunchReason = Constants.CTWLaunchReason.ReadOnlyTable;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblDim);
            this.panel3.Controls.Add(this.cbDim);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblDim
            // 
            resources.ApplyResources(this.lblDim, "lblDim");
            this.lblDim.Name = "lblDim";
            // 
            // cbDim
            // 
            this.cbDim.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDim.FormattingEnabled = true;
            resources.ApplyResources(this.cbDim, "cbDim");
            this.cbDim.Name = "cbDim";
            this.cbDim.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbDim_DrawItem);
            this.cbDim.SelectedIndexChanged += new System.EventHandler(this.cbDim_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // FormatMemberDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormatMemberDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no panel or no selected members, an error is shown and the dialog stays open.
            if (mspSelector == null || !mspSelector.anyMembersSelected())
            {
                AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"), null);
                return;
            }
            // A selection can still yield no query hierarchy, which is reported separately before
            // anything is saved.
            if (mspSelector.getQueryHierarchyFromSelectionState() == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSShowMemberNoShownMembers"), null);
                return;
            }
            this.saveChanges();
            // Setting DialogResult before Close lets the caller see OK from ShowDialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();

        }
        /// <summary>
        /// Copies the panel's derived query hierarchy fields into the panel's own queryHierarchy in
        /// place, then records the derived object in _changedHierarchies. The combo handler calls
        /// it before switching, so each hierarchy's edits survive a switch.
        /// </summary>
        private void saveChanges()
        {
            if (mspSelector == null)
            {
                return;
            }
            QueryHierarchy queryH = mspSelector.getQueryHierarchyFromSelectionState();
            if (queryH == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSShowMemberNoShownMembers"), null);
                return;
            }
            mspSelector.queryHierarchy.vcFilter = queryH.vcFilter;
            mspSelector.queryHierarchy.members = queryH.members;
            mspSelector.queryHierarchy.membersPeriodPre = queryH.membersPeriodPre;
            mspSelector.queryHierarchy.membersPeriodPost = queryH.membersPeriodPost;
            mspSelector.queryHierarchy.displayModeEnum = queryH.displayModeEnum;
            mspSelector.queryHierarchy.expandCollapseDirection = queryH.expandCollapseDirection;
            mspSelector.queryHierarchy.data = queryH.data;

            // The key is the dimensionTypeId. For example, saving dimension 3 twice removes the
            // first entry and adds the second, leaving one record.
            int hIndex = queryH.getMetaDataHierarchy(this._table.getQuery().cube,this._table.getQuery()).dimensionTypeId;
            if (_changedHierarchies.ContainsKey(hIndex))
            {
                _changedHierarchies.Remove(hIndex);
            }
            // The stored object is the newly derived queryH, not the panel's queryHierarchy,
            // paired with the panel's current display members.
            _changedHierarchies.Add(hIndex, new QHDisplayMembers(queryH,mspSelector.displayMembers));
        }
        /// <summary>
        /// Both out values are null when nothing was saved. Otherwise they are parallel arrays,
        /// where qhs[i] goes with displayMembers[i], in the Hashtable's enumeration order.
        /// </summary>
        public void getChangedQueryHierarchies(out QueryHierarchy[] qhs, out Member[][][] displayMembers)
        {
            qhs = null;
            displayMembers = null;
            if (_changedHierarchies == null || _changedHierarchies.Count < 1)
            {
                return;
            }
            ICollection coll = _changedHierarchies.Values;
            ArrayList qhlist = new ArrayList();
            ArrayList dmarlist = new ArrayList();
            foreach (QHDisplayMembers qqh in coll)
            {
                qhlist.Add(qqh.qh);
                dmarlist.Add(qqh.displayMembers);
            }
            qhs = (QueryHierarchy[])qhlist.ToArray(typeof(QueryHierarchy));
            displayMembers = (Member[][][])dmarlist.ToArray(typeof(Member[][]));
        }
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The help topic path is built by joining the help file name, the format-members topic
            // and the extension.
            if (mspType == Constants.MSPType.Flat)
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_FormatMembers + Constants.HelpFile_Extension);
            }
            else if (mspType == Constants.MSPType.Time)
            {
                if (_bIsReadOnly)
                    DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_FormatMembers + Constants.HelpFile_Extension);
                else
                    DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_FormatMembers + Constants.HelpFile_Extension);
            }
            else
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_FormatMembers + Constants.HelpFile_Extension);
            }
        }
        private void mspSelector_ChangedOutputInvalid(object sender, EventArgs e)
        {
        }
        private void mspSelector_ChangedOutputValid(object sender, EventArgs e)
        {
            // OK is enabled whenever the panel reports valid output.
            btnOK.Enabled = true;
        }


        /// <summary>
        /// Load Hierarchy Combobox. Set Active Combobox to QH if !=null
        /// </summary>
        /// <param name="q"></param>
        /// <param name="selectQH"></param>
        /// <returns></returns>
        private int initHCombo(Query q, QueryHierarchy selectQH)
        {
            Cube cube = q.cube;
            // -99 is a sentinel that only applies when selectQH is null, and the selectQH null
            // check below also keeps it from matching.
            int selectDimensionTypeId = -99;
            int selectIndex = 0;
            if (selectQH != null)
            {
                selectDimensionTypeId = selectQH.getMetaDataHierarchy(q.cube,q).dimensionTypeId;
            }
            Cursor.Current = Cursors.WaitCursor;
            ArrayList myList = new ArrayList();
            HierarchyComboBoxListNode[] HCBLNode;
            // Each query hierarchy of the table's query is resolved to its metadata hierarchy in
            // query order. That order decides the combo indexes.
            foreach (QueryHierarchy qh in _table.getQuery().getQueryHierarchies())
            {
                myList.Add(qh.getMetaDataHierarchy(cube,_table.getQuery()));
            }
            // Clearing before AddRange means repeated calls do not duplicate entries.
            cbDim.Items.Clear();
            HCBLNode = new HierarchyComboBoxListNode[myList.Count];
            int counter = 0;
            foreach (Hierarchy h in myList)
            {
                HCBLNode[counter] = new HierarchyComboBoxListNode(h, false);
                // For example, if the hierarchies have ids [2, 5, 7] and selectQH resolves to 5,
                // the method returns 1. If several share the id, the last one wins.
                if(selectQH != null && selectDimensionTypeId == h.dimensionTypeId)
                {
                    selectIndex = counter;
                }
                counter++;
            }
            cbDim.Items.AddRange(HCBLNode);

            return selectIndex;
        }

        private void cbDim_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The save must come first, because mspSelector still shows the previously selected
            // hierarchy.
            this.saveChanges();
            HierarchyComboBoxListNode selectedH = (HierarchyComboBoxListNode)((ComboBox)sender).SelectedItem;
            int hIndex = selectedH.hierarchy.dimensionTypeId;
            QueryHierarchy selectedQH = this._table.getQuery().getQueryHierarchy(hIndex);
            Member.DisplayMode m = selectedQH.displayModeEnum;
            // A hierarchy edited earlier in this dialog is restored from its saved entry.
            // Otherwise the table's style hierarchy is used, and a new one is created from the
            // query's hierarchy when neither exists.
            if (_changedHierarchies.ContainsKey(hIndex))
            {
                QHDisplayMembers members = (QHDisplayMembers)_changedHierarchies[hIndex];
                this._queryHierarchy = members.qh;
            }
            else 
            {
                this._queryHierarchy = this._table.getStyleHierarchy(selectedH.hierarchy);
            }
            if (this._queryHierarchy == null)
            {
                this._queryHierarchy = BaseMemberSelectionPanel.createQueryHierarchyS(selectedQH);
            }
            // The display mode is reset from the table query, even for a restored saved entry.
            this._queryHierarchy.displayModeEnum = m;

            this.initMemberSelectionPanel();
		}

        private void cbDim_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // cbDim is owner-drawn, and Index is -1 when there is no item to paint.
            if (e.Index >= 0)
            {
                HierarchyComboBoxListNode dim = ((HierarchyComboBoxListNode)((ComboBox)sender).Items[e.Index]);
                int imageIndex = getDimensionIconFromTypeRole(dim.hierarchy);
                e.DrawBackground();
                // Icon indexes of 9 or above are drawn from ilDimensions, and lower ones from
                // ilDimensions2. In both cases the text is placed to the right of the icon, offset
                // by ilDimensions2's image width.
                if (imageIndex >= 9) {
                    ilDimensions.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, imageIndex);
                    e.Graphics.DrawString(((HierarchyComboBoxListNode)cbDim.Items[e.Index]).hierarchy.getDimensionDisplayString((Hierarchy.DimensionDisplayMode)System.Enum.Parse(typeof(Hierarchy.DimensionDisplayMode),_table.dimDisplayMode)),
                        this.Font,
                        new SolidBrush(e.ForeColor),
                        e.Bounds.X + ilDimensions2.ImageSize.Width, e.Bounds.Y);

                }
                else {
                    ilDimensions2.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, imageIndex);
                    e.Graphics.DrawString(((HierarchyComboBoxListNode)cbDim.Items[e.Index]).hierarchy.getDimensionDisplayString((Hierarchy.DimensionDisplayMode)System.Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode)),
                        this.Font,
                        new SolidBrush(e.ForeColor),
                        e.Bounds.X + ilDimensions2.ImageSize.Width, e.Bounds.Y);

                }
               e.DrawFocusRectangle();
            }
        }
        /// <summary>
        /// Records one hierarchy's saved state: the query hierarchy derived at save time and the
        /// panel's display members at that moment.
        /// </summary>
        private class QHDisplayMembers
        {
            public QueryHierarchy qh;
            public Member[][] displayMembers;
            public QHDisplayMembers(QueryHierarchy queryH, Member[][] dispMems)
            {
                this.qh = queryH;
                this.displayMembers = dispMems;
            }
        }
	}
}
