/*
 * Shows the members of one hierarchy as a checkbox tree and lets the user pair checked members
 * with a style picked from a drop-down. initShow builds the tree, from the table's query when a
 * table was given and otherwise from the hierarchy, loads the rule and style dictionaries from the
 * query hierarchy and marks styled nodes. The tree's handlers are detached during that build, so
 * its programmatic checks write no styles. Afterwards BeforeCheck selects the node being ticked
 * and AfterCheck calls setStyleOnNode, which records or removes that member's include rule and
 * style code in dictRuleType and styles. The selection is read back through
 * getQueryHierarchyFromSelectionState, and the label mode can be switched from the mode combo or
 * the tree's context menu.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class FormatMemberSelectionFlatPanel : BaseMemberSelectionPanel, FindSourceInterface, AddRemoveQueryHierarchy
	{
		/// <summary>
		/// Checkbox tree of members; its SelectedNode is the node that setStyleOnNode reads and
		/// updates, so selection and checking are tied together by treeViewSrc_OnBeforeCheck.
		/// </summary>
		private TreeView treeViewSrc;
		private System.ComponentModel.IContainer components;

		// for localization
		private ResourceManager _rmT;

		//add all the helper things here
		private Helper.LazyLoadingTreeViewHelper lazyLoadingTvHelperSrcTV = new Helper.LazyLoadingTreeViewHelper();

		//context menu (right-click menu)
		private ContextMenu contextMenu1;

		// find/search dialog
		private FindDialog _fDlg;
		private Button btnCheckAll;
		private ToolTip toolTip1;
		private Button btnFind;

		private Label lblMode;
		private System.Windows.Forms.ComboBox cbMode;
		private System.Windows.Forms.ImageList ilSource;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private CheckBox cbTotalsAtBottom;
		/// <summary>
		/// Holds the StyleWrapper items added by setDataListCombo; its selected item is the style
		/// applied to a checked node, and null means no style.
		/// </summary>
		private System.Windows.Forms.ComboBox _dataComboBox;
		private Label _dataLabel;
		private System.Windows.Forms.Button btnClearAll;
		/// <summary>
		/// When non-null, the tree and getMembers take their members from this table's query for
		/// the hierarchy's dimensionTypeId; when null they come from _hierarchy directly.
		/// </summary>
		private Com.Garretra.Quasator.OfficeIntegration.View.Table _table;

		/// <summary>
		/// bIsSlicer is stored in isSlicer and changes getVisibleNodesAsFlatList when no node is
		/// checked on a member property hierarchy.
		/// </summary>
		public FormatMemberSelectionFlatPanel(bool bIsSlicer, Com.Garretra.Quasator.OfficeIntegration.View.Table table)
		{
			this._table = table;
			this.mspType = Constants.MSPType.Flat;
			this.isSlicer = bIsSlicer;

			// Must run before the mode items are added and the handlers are attached, because it
			// creates cbMode, treeViewSrc and contextMenu1.
			InitializeComponent();

			this._rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);


			// The order of these five entries is the index order that cbMode_SelectedIndexChanged
			// maps to display modes (0 Code through 4 CodeAndDescription).
			cbMode.Items.AddRange(new object[] {
				this._rmT.GetString("FMSMemberSelectCBoxCode"),
				this._rmT.GetString("FMSMemberSelectCBoxName"),
				this._rmT.GetString("FMSMemberSelectCBoxDescription"),
				this._rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
				this._rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")
			});

			// A sixth entry, index 5, exists only in advanced labeling mode and maps to
			// IdAndDescription.
			if (Global.AdvancedMemberLabelingMode)
				cbMode.Items.Add(this._rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));

			InitEventHandlers();

			// These three handlers are attached once here and are not part of
			// InitEventHandlers/DisableEventHandlers, so they stay live while the other handlers
			// are detached.
			this.treeViewSrc.Invalidated += new InvalidateEventHandler(this.treeViewSrc_Invalidated);
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			this.treeViewSrc.EnabledChanged += new System.EventHandler(this.treeViewSrc_EnabledChanged);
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatMemberSelectionFlatPanel));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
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
			this._dataComboBox = new System.Windows.Forms.ComboBox();
			this._dataLabel = new System.Windows.Forms.Label();
			this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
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
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.btnCheckAll);
			this.splitContainer2.Panel2.Controls.Add(this.btnFind);
			this.splitContainer2.Panel2.Controls.Add(this.btnClearAll);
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
			this.panel1.Controls.Add(this._dataComboBox);
			this.panel1.Controls.Add(this._dataLabel);
			this.panel1.Controls.Add(this.cbTotalsAtBottom);
			this.panel1.Controls.Add(this.cbMode);
			this.panel1.Controls.Add(this.lblMode);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// _dataComboBox
			// 
			this._dataComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._dataComboBox, "_dataComboBox");
			this._dataComboBox.Name = "_dataComboBox";
			// 
			// _dataLabel
			// 
			resources.ApplyResources(this._dataLabel, "_dataLabel");
			this._dataLabel.Name = "_dataLabel";
			// 
			// cbTotalsAtBottom
			// 
			resources.ApplyResources(this.cbTotalsAtBottom, "cbTotalsAtBottom");
			this.cbTotalsAtBottom.Name = "cbTotalsAtBottom";
			// 
			// FormatMemberSelectionFlatPanel
			// 
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "FormatMemberSelectionFlatPanel";
			resources.ApplyResources(this, "$this");
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Initialization
		/// <summary>
		/// Attaches the tree, style-combo and mode-combo handlers; it is paired with
		/// DisableEventHandlers around every programmatic change of checks, selection or combos.
		/// </summary>
		private void InitEventHandlers()
		{
			treeViewSrc.AfterCheck += new TreeViewEventHandler(this.treeViewSrc_AfterCheck);
			treeViewSrc.BeforeSelect += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
			treeViewSrc.AfterSelect += new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeCheck += new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);

			_dataComboBox.SelectionChangeCommitted += new EventHandler(this._dataComboBox_SelectionChangeCommitted);

			cbMode.SelectedIndexChanged += new EventHandler(this.cbMode_SelectedIndexChanged);
		}

		/// <summary>
		/// Detaches the handlers attached by InitEventHandlers, so programmatic check and selection
		/// changes neither select nodes nor rewrite rules and styles.
		/// </summary>
		private void DisableEventHandlers()
		{
			treeViewSrc.BeforeSelect -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeSelect);
			treeViewSrc.AfterSelect -= new TreeViewEventHandler(this.treeViewSrc_OnAfterSelect);
			treeViewSrc.BeforeCheck -= new TreeViewCancelEventHandler(this.treeViewSrc_OnBeforeCheck);

			_dataComboBox.SelectionChangeCommitted -= new EventHandler(this._dataComboBox_SelectionChangeCommitted);

			cbMode.SelectedIndexChanged -= new EventHandler(this.cbMode_SelectedIndexChanged);

			treeViewSrc.AfterCheck -= new TreeViewEventHandler(this.treeViewSrc_AfterCheck);
		}
		#endregion

		#region Implementation of childs
		/// <summary>
		/// A null s keeps the current caption; the box is always made visible, and only its enabled
		/// state follows the argument.
		/// </summary>
		public override void setTotalsBoxTextAndEnable(String s, bool enabled)
		{
			if (s != null)
				cbTotalsAtBottom.Text = s;
			cbTotalsAtBottom.Visible = true;
			cbTotalsAtBottom.Enabled = enabled;
		}
		/// <summary>
		/// gets the checked status of totals-box
		/// </summary>
		/// <returns>checked true/false</returns>
		public override bool isTotalsBoxChecked()
		{
			return cbTotalsAtBottom.Checked;
		}
		///<summary> fills  combo box
		///</summary>
		public void setDataListCombo(List<Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper> dataList)
		{
			// Appends to the existing items, so calling this twice lists every style twice.
			_dataComboBox.Items.AddRange(dataList.ToArray());
		}

		/// <summary>
		/// initializes the source tree before the panel is shown
		/// </summary>
		public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
		{
			// The base call sets up the fields read below (selectedMember, _queryHierarchy), so it
			// has to come first.
			base.initShow(disableRuleSelection, showPropertyMemberSelection);
			this._selectedMember = selectedMember;

			// for mode
			this._modeSrc = _queryHierarchy.displayModeEnum;

			// After this the Popup handler attached in the constructor no longer fills the context
			// menu for the tree.
			contextMenu1.Popup -= new System.EventHandler(this.contextMenu1_Popup);

			// disabling the mode combo box
			cbMode.Enabled = false;

			// BeginUpdate suspends repainting while all nodes are rebuilt and relabelled; each
			// exit path below must reach EndUpdate.
			treeViewSrc.BeginUpdate();
			// initializing the trees with all the entries
			treeViewSrc.Nodes.Clear();
			// When init finds no members the tree shows a single plain text node and is disabled;
			// the EnabledChanged handler then greys it and disables the three buttons.
			if (!init())
			{
				treeViewSrc.Nodes.Add(_rmT.GetString("FMSTCErrorNoInfo")); //adding one node that shows an error message
				treeViewSrc.EndUpdate();
				treeViewSrc.Enabled = false;
				return;
			}
			// Handlers are detached before nodes are checked below, so AfterCheck does not call
			// setStyleOnNode for each of them during setup.
			DisableEventHandlers();
			this.initDisplayRulesState(treeViewSrc.Nodes);

			if (this._selectedMember != null)
			{
				bool isProperty = false;
				// Expands the tree to the member that was selected earlier, treated as a normal
				// member rather than a property.
				DrillTreeInitState(_selectedMember, isProperty, treeViewSrc);
			}

			// style: highlight nodes with applied style
			if (this._queryHierarchy.data != null && this._queryHierarchy.data.Length > 0)
			{
				// A query-hierarchy-wide style is copied onto every node and shown as a suffix
				// built from the StyleFormat resource.
				foreach (MemberTreeNode tn in getTreeNodesAsFlatList(treeViewSrc.Nodes))
				{
					tn.data = this._queryHierarchy.data;
					if (tn.data != null)
						tn.Text += String.Format(this._rmT.GetString("StyleFormat"), this._queryHierarchy.data);
				}
			}

			// Per-member styles loaded by init are then applied: a node whose member id has a
			// non-empty style gets the suffix and is checked.
			foreach (MemberTreeNode tn in getTreeNodesAsFlatList(treeViewSrc.Nodes))
			{
				Int32 mid = tn.member.Id;
				if (this.styles.ContainsKey(mid))
					tn.data = this.styles[mid];
				if (tn.data != null && !tn.data.Equals(""))
				{
					tn.Text += String.Format(this._rmT.GetString("StyleFormat"), tn.data);
					tn.Checked = true;
				}
			}

			treeViewSrc.EndUpdate();
			this.btnCheckAll.Enabled = true;
			this.btnClearAll.Enabled = true;
			this.btnFind.Enabled = true;

			treeViewSrc.Enabled = true;
			// Re-syncs the mode combo with _modeSrc before the handlers are re-attached, so
			// cbMode_SelectedIndexChanged does not react to it.
			changeModeComboBox(this._modeSrc, cbMode);
			InitEventHandlers();

			// tooltips
			toolTip1.SetToolTip(this.btnFind, _rmT.GetString("FMSToolTipFind"));
			toolTip1.SetToolTip(this.btnClearAll, _rmT.GetString("FMSToolTipClearAll"));
			toolTip1.SetToolTip(this.btnCheckAll, _rmT.GetString("FMSToolTipCheckAll"));
		}

		/// <summary>
		/// get all nodes
		/// </summary>
		/// <returns></returns>
		private bool init()
		{

			// With a table, the tree is filled from the query's copy of this hierarchy; without
			// one it comes from _hierarchy in the current label mode.
			if (_table != null)
				_table.getQuery().getQueryHierarchy(_hierarchy.dimensionTypeId).getMembersAsTree(cube, treeViewSrc.Nodes, _modeSrc, opi);
			else
				this._hierarchy.getMembersAsTree(treeViewSrc.Nodes, this._modeSrc, 0);
			// no info found - show error node
			if (treeViewSrc.Nodes.Count < 1)
				return false;

			// icons:
			this.lazyLoadingTvHelperSrcTV.UpdateIcons = true;

			// Points the lazy-loading helper at the same hierarchy, cube and label mode so nodes
			// loaded later match the ones built here.
			lazyLoadingTvHelperSrcTV.updateParams(this._hierarchy, this.cube, this._modeSrc, 2, this);

			// Both dictionaries are emptied before they are reloaded, so entries from an earlier
			// build do not survive.
			this.dictRuleType.Clear();
			this.styles.Clear();
			this.initStateArraysFromQueryHierarchy();

			return true;
		}


		/// <summary>
		/// set types (not options) of members - that's the icons for included members.
		/// tnList: list of tree nodes to set types
		/// </summary>
		public override void setRuleIcons(List<TreeNode> tnList)
		{
		}

		/// <summary>
		/// Chooses the icon from the hierarchy's dimensionTypeRole, using the server hierarchy's
		/// role for member properties; for example role 14 gives image 1, or 10 for a property, and
		/// any unlisted role gives 4, or 13.
		/// </summary>
		protected override void setRuleIconFromOptionArrays(MemberTreeNode tn)
		{
			// standard member icons: all child
			bool isProperty = false;
			int ht = this.hierarchy.dimensionTypeRole;
			if (this.hierarchy is IMemberProperty)
			{
				ht = ((IMemberProperty)hierarchy).serverHierarchy.dimensionTypeRole;
				isProperty = true;
			}
			switch (ht)
			{
				case 1:
					if (isProperty)
						tn.ImageIndex = 9;
					else
						tn.ImageIndex = 0;
					break;
				case 14:
					if (isProperty)
						tn.ImageIndex = 10;
					else
						tn.ImageIndex = 1;
					break;
				case 3:
					if (isProperty)
						tn.ImageIndex = 11;
					else
						tn.ImageIndex = 2;
					break;
				case 5:
					if (isProperty)
						tn.ImageIndex = 12;
					else
						tn.ImageIndex = 3;
					break;
				case 7:
					if (isProperty)
						tn.ImageIndex = 15;
					else
						tn.ImageIndex = 6;
					break;
				case 11:
					if (isProperty)
						tn.ImageIndex = 16;
					else
						tn.ImageIndex = 7;
					break;
				case 12:
					if (isProperty)
						tn.ImageIndex = 17;
					else
						tn.ImageIndex = 8;
					break;
				case 18:
					if (isProperty)
						tn.ImageIndex = 14;
					else
						tn.ImageIndex = 5;
					break;
				default:
					if (isProperty)
						tn.ImageIndex = 13;
					else
						tn.ImageIndex = 4;
					break;
			}
			// "-100" is the rule string used when the member has no entry in dictRuleType.
			String s = "-100";
			if (this.dictRuleType.ContainsKey(tn.member.Id))
			{
				QueryHierarchy.IncludeLeavesRollups rollupMembersRule, fileredMembersRule;
				bool includeMember;
				// Splits the stored rule value into the include flag and the two leaves/rollups
				// options, then turns them back into the string form.
				QueryHierarchy.getIncludeVariables(this.dictRuleType[tn.member.Id], out includeMember, out fileredMembersRule, out rollupMembersRule);
				s = Helper.getRule(includeMember, fileredMembersRule, rollupMembersRule);
			}
			// Every branch clears the check, so the node ends unchecked whatever its rule string
			// is.
			switch (s)
			{
				case "100":
					tn.Checked = false;
					break;
				case "-100":
					tn.Checked = false;
					break;
				default:
					tn.Checked = false;
					break;
			}
			// Matching the selected icon to the normal one keeps the icon from changing when the
			// node is selected.
			tn.SelectedImageIndex = tn.ImageIndex;
			// The rule string is kept in Tag, for example "100" or "-100".
			tn.Tag = s;

		}
		/// <summary>
		/// Selects the first null entry in the style combo with handlers detached; if there is
		/// none, the selection is left as it was.
		/// </summary>
		private void setDataComboToEmptyString()
		{
			for (int n = 0; n < this._dataComboBox.Items.Count; n++)
			{
				if (this._dataComboBox.Items[n] == null)
				{
					DisableEventHandlers();
					this._dataComboBox.SelectedIndex = n;
					InitEventHandlers();
					break;
				}
			}
		}
		/// <summary>
		/// applies the selected combo entry to all members
		/// </summary>
		private String rbAllMembers_checkChangedCommon()
		{
			// Handlers stay detached for the whole update, including the tree rebuild that
			// clearAllRules performs.
			DisableEventHandlers();
			String data = (String)_dataComboBox.SelectedItem;
			// Rebuilds the tree, so the suffixes appended below start from plain labels.
			this.clearAllRules();
			this._queryHierarchy.data = data;

			// The suffix is added only for a non-empty style, but every node's data is set, even
			// to null or "".
			bool applyStyle = this._queryHierarchy.data != null && !this._queryHierarchy.data.Equals("");
			foreach (MemberTreeNode tn in getTreeNodesAsFlatList(treeViewSrc.Nodes))
			{
				tn.data = data;
				if (applyStyle)
					tn.Text += String.Format(this._rmT.GetString("StyleFormat"), data);
			}
			this._queryHierarchy.data = data;
			// Disabling the tree also fires EnabledChanged, which greys it and disables the Check
			// All, Clear All and Find buttons.
			treeViewSrc.Enabled = false;
			InitEventHandlers();
			return data;
		}


		///<summary>creates a clone of queryHierarchy object on the basis of node status and
		///returns it</summary>
		public override QueryHierarchy getQueryHierarchyFromSelectionState()
		{
			// Both public entry points end in the base class's format-specific builder, which
			// works from dictRuleType and styles.
			return this.initQueryHierarchyFromStateArrays();
		}

		public override QueryHierarchy initQueryHierarchyFromStateArrays()
		{
			return base.initQueryHierarchyFromStateArraysForFormat();
		}

		protected override void initStateArraysFromQueryHierarchy()
		{
			QueryHierarchy qh = this._queryHierarchy;
			// With no members in the query hierarchy nothing is loaded, so after init both
			// dictionaries stay empty.
			if (this._queryHierarchy.members == null || this._queryHierarchy.members.Length == 0)
				return;
			// The out argument replaces the styles dictionary with the one read from the query
			// hierarchy; rules come back as parallel arrays of member ids and rule types.
			MemberSelectionHierarchyRule r = qh.getMemberSelectionHierarchyRules(this.cube, out this.styles, false, opi);
			for (int i = 0; i < r.memberIds.Length; i++)
			{
				int mid = r.memberIds[i];
				// The first occurrence of an id adds its rule; a repeated id can replace the
				// stored rule with the later one.
				if (this.dictRuleType.ContainsKey(mid))
				{
					if (!this.dictRuleType[mid].Equals(r.memberIds[i]))
						this.dictRuleType[mid] = r.memberSelectionRuleTypes[i];
				}
				else
					this.dictRuleType.Add(mid, r.memberSelectionRuleTypes[i]);
			}
		}

		/// <summary>
		/// returns the array of selected Nodes under selected node.
		/// </summary> 
		/// 

		public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
		{
			// Returns the same list as getSelectedVisibleNodesAsFlatList; both use the
			// visible-node walk.
			return getVisibleNodesAsFlatList(treeViewSrc.Nodes);
		}

		public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
		{
			return getVisibleNodesAsFlatList(treeViewSrc.Nodes);
		}

		/// <summary>
		/// Three cases: if any node is checked, only checked nodes that are roots or sit under
		/// expanded parents are returned; otherwise a slicer on a member property hierarchy gets
		/// one synthetic All node; otherwise every node is returned.
		/// </summary>
		protected override MemberTreeNode[] getVisibleNodesAsFlatList(TreeNodeCollection tnc)
		{
			List<MemberTreeNode> al = new List<MemberTreeNode>();
			//if any member is checked, collect the checked nodes that are visible
			if (getAllCheckedMembers(tnc).Length != 0)
			{
				// Example: root A is checked and collapsed with a checked child B, and root C is
				// unchecked but expanded with a checked child D; the result is A and D.
				foreach (MemberTreeNode tn in tnc)
				{
					getVisibleNodesAsFlatList(tn, al);
				}
			}
			//for a slicer on a member property hierarchy with no node checked
			//an All member node is used instead
			else if (this.isSlicer && this.hierarchy is MemberPropertyHierarchy)
			{
				// Built from the first root node's member, so at least one node must exist here.
				MemberTreeNode temp = new MemberTreeNode(createAllMemberForMemberPropertyHierarchy(((MemberTreeNode)treeViewSrc.Nodes[0]).member));
				al.Add(temp);
			}
			else
				al.AddRange(getTreeNodesAsFlatList(tnc));
			return al.ToArray();
		}
		/// <summary>
		/// Factory method: Create All Member for Member Property Hierarchy.
		/// </summary>
		/// <param name="mExisting"></param>
		/// <returns></returns>

		public static Member createAllMemberForMemberPropertyHierarchy(Member mExisting)
		{
			// Copies provider, hash, dimension and vcString from the existing member so the
			// synthetic All member belongs to the same dimension; its id and code come from
			// Constants and its name and description from MemberPropertyHierarchy.strAll.
			Member m = new Member("", mExisting.serverProvider);
			m.dmHash = mExisting.dmHash;
			m.dimensionDTO = mExisting.dimensionDTO;
			m.Id = Constants.FMSMemberPropertyAllID;
			m.asof = -1;
			m.vcString = mExisting.vcString;
			m.makeMemberPropertyValue("noowningquery");
			Server.ODCS.MemberDTO dto = new Server.ODCS.MemberDTO();
			dto.ID = m.Id;
			String name = MemberPropertyHierarchy.strAll;
			dto.code = Constants.FMSMemberPropertyAllCode;
			dto.description = name;
			dto.name = name;
			m.DTO = dto;
			return m;
		}

		/// <summary>
		/// recursive helper function for getVisibleMemeberAsFlatList
		/// </summary>
		/// <param name="tn"></param>
		/// <param name="al"></param>
		protected override void getVisibleNodesAsFlatList(MemberTreeNode tn, List<MemberTreeNode> al)
		{
			// A node adds itself only when it is a checked root; children are added by their
			// parent's loop, so each checked node is listed once.
			if (tn.Parent == null && tn.Checked)
			{
				al.Add(tn);
			}
			// Children of a collapsed node are never visited, so checked nodes beneath it are left
			// out.
			if (tn.IsExpanded)
			{
				foreach (MemberTreeNode ctn in tn.Nodes)
				{
					if (ctn.Checked)
					{
						al.Add(ctn);
					}
					getVisibleNodesAsFlatList(ctn, al);
				}
			}
		}
		public MemberTreeNode[] getTreeNodesAsFlatList()
		{
			return getTreeNodesAsFlatList(treeViewSrc.Nodes);
		}
		/// <summary>
		/// Checked members from the whole tree, expanded or not; this is an empty array when
		/// nothing is checked.
		/// </summary>
		public Member[] resolvedMembers()
		{
			return this.getAllCheckedMembers(this.treeViewSrc.Nodes);
		}
		//getting all the checked member from tree-nodes
		private Member[] getAllCheckedMembers(TreeNodeCollection tnc)
		{
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			foreach (MemberTreeNode tn in getTreeNodesAsFlatList(tnc))
			{
				if (tn.Checked)
					al.Add(tn.member);
			}
			// The typed ToArray gives a Member[] directly; an empty list gives an empty array.
			return (Member[])al.ToArray(typeof(Member));
		}
		#endregion

		#region Event Handlers of Source

		private void treeViewSrc_OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Cancels selection when the event carries no node.
			if (e.Node == null)
			{
				e.Cancel = true;
				return;
			}
			e.Node.SelectedImageIndex = e.Node.ImageIndex;
		}
		private void treeViewSrc_OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			// Shows the selected node's style in the combo; a node without data leaves the combo
			// unchanged.
			MemberTreeNode mtn = (MemberTreeNode)treeViewSrc.SelectedNode;
			if (mtn.data == null)
				return;
			String style = mtn.data;
			for (int i = 0; i < _dataComboBox.Items.Count; i++)
			{
				// Picks the first combo item whose Equals matches the node's style string.
				if (_dataComboBox.Items[i].Equals(style))
				{
					// SelectionChangeCommitted is detached around the programmatic selection so
					// setStyleOnNode is not run for it.
					this._dataComboBox.SelectionChangeCommitted -= new System.EventHandler(this._dataComboBox_SelectionChangeCommitted);
					_dataComboBox.SelectedIndex = i;
					this._dataComboBox.SelectionChangeCommitted += new System.EventHandler(this._dataComboBox_SelectionChangeCommitted);
					return;
				}
			}
		}

		#endregion


		#region find functionality
		/// <summary>
		/// Owning the find dialog by the top-level form keeps it tied to that form; only the latest
		/// dialog is kept in _fDlg for closeFindDialog.
		/// </summary>
		private void btnFind_Click(object sender, System.EventArgs e)
		{
			FindDialog fd = new FindDialog(this);
			Control c = this.TopLevelControl;
			if (c is Form)
				((Form)c).AddOwnedForm(fd);
			_fDlg = fd;
			fd.Show();
		}
		/// <summary>
		/// Closes the tracked find dialog after the base clean-up; earlier dialogs opened by
		/// repeated clicks are not tracked.
		/// </summary>
		public override void closeFindDialog()
		{
			base.closeFindDialog();
			if (_fDlg != null)
				_fDlg.Close();
		}
		/// <summary>
		/// Searches treeViewSrc through the base implementation, using the lazy-loading helper so
		/// members that are not loaded yet can be reached.
		/// </summary>
		public bool goToMember(String member, bool matchWholeWord, bool ignoreCase)
		{
			return goToMember(member, matchWholeWord, ignoreCase, treeViewSrc, false, lazyLoadingTvHelperSrcTV);
		}
		#endregion

		#region switching display mode

		/// <summary>
		/// Both branches use the same visible-node walk, so onlyVisibleNodes does not change the
		/// result.
		/// </summary>
		protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
		{
			MemberTreeNode[] tns;
			if (onlyVisibleNodes)
				tns = getSelectedVisibleNodesAsFlatList();
			else
				tns = getSelectedAllNodesAsFlatList();
			ArrayList al = new ArrayList();
			// With no nodes the result is null rather than an empty array.
			if (tns.Length != 0)
			{
				foreach (MemberTreeNode tn in tns)
				{
					Member m = new Member();
					m = tn.member;
					al.Add(m);
				}
				if (this._queryHierarchy != null)
				{
					Hierarchy h = this._queryHierarchy.getMainBlockDisplayHierarchy(this._cube, this.opi);
					// populate extra members filtered or rolled up
					if (h != null)
					{
						Member[] ms = h.getMembers(false, false);
						// The display hierarchy's members replace the node members only when there
						// are some and their count differs; for example 3 nodes and 5 hierarchy
						// members give the 5, while 3 and 3 keep the node members.
						if ((ms != null) && (ms.Length != 0) && (ms.Length != al.Count))
						{
							al.Clear();
							al.AddRange(ms);
						}
					}
				}
				Member[] ms2 = (Member[])(al.ToArray(typeof(Member)));
				// The result is a jagged array with exactly one row.
				return new Member[][] { ms2 };
			}
			return null;
		}





		#endregion

		#region context menu

		/// <summary>
		/// Rebuilds the menu on every popup, with item order Code, Name, Description, CodeAndName,
		/// CodeAndDescription and, in advanced mode, IdAndDescription; contextMenu1_changeMode
		/// relies on these indexes.
		/// </summary>
		protected void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			MenuItem miCode = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(this.contextMenu1_changeMode));
			MenuItem miName = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(this.contextMenu1_changeMode));
			MenuItem miDesc = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(this.contextMenu1_changeMode));
			MenuItem miCodeName = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(this.contextMenu1_changeMode));
			MenuItem miCodeDesc = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(this.contextMenu1_changeMode));
			MenuItem miIdDesc = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(this.contextMenu1_changeMode));

			contextMenu1.MenuItems.Clear();
			// Items are added only when the menu was opened over the tree; over any other control
			// it stays empty.
			if (contextMenu1.SourceControl == treeViewSrc)
			{

				// mode
				MetaDataEntity.DisplayMode m = this._modeSrc;
				if (m == MetaDataEntity.DisplayMode.Code)
					miCode.Checked = true;
				else if (m == MetaDataEntity.DisplayMode.Name)
					miName.Checked = true;
				else if (m == MetaDataEntity.DisplayMode.Description)
					miDesc.Checked = true;
				else if (m == MetaDataEntity.DisplayMode.CodeAndName)
					miCodeName.Checked = true;
				else if (m == MetaDataEntity.DisplayMode.CodeAndDescription)
					miCodeDesc.Checked = true;
				else if (Global.AdvancedMemberLabelingMode && m == MetaDataEntity.DisplayMode.IdAndDescription)
					miIdDesc.Checked = true;
				contextMenu1.MenuItems.Add(miCode);
				contextMenu1.MenuItems.Add(miName);
				contextMenu1.MenuItems.Add(miDesc);
				contextMenu1.MenuItems.Add(miCodeName);
				contextMenu1.MenuItems.Add(miCodeDesc);
				if (Global.AdvancedMemberLabelingMode)
					contextMenu1.MenuItems.Add(miIdDesc);
			}

		}

		/// <summary>
		/// Finds the chosen mode from the position of the clicked item and moves the check mark to
		/// it.
		/// </summary>
		private void contextMenu1_changeMode(System.Object sender, System.EventArgs e)
		{

			// Items 0 to 4 always exist when this runs, because the popup added them; item 5 is
			// touched only in advanced mode, where it was added.
			contextMenu1.MenuItems[0].Checked = false;
			contextMenu1.MenuItems[1].Checked = false;
			contextMenu1.MenuItems[2].Checked = false;
			contextMenu1.MenuItems[3].Checked = false;
			contextMenu1.MenuItems[4].Checked = false;
			if (Global.AdvancedMemberLabelingMode)
				contextMenu1.MenuItems[5].Checked = false;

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
			else if (Global.AdvancedMemberLabelingMode)
			{
				// In advanced mode an unmatched sender falls back to Code; without advanced mode
				// the handler returns without changing anything.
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

			// switch display mode
			if (_modeSrc == dm)
				return;
			// The new mode is passed to the mode combo through changeModeComboBox while
			// cbMode_SelectedIndexChanged is detached.
			cbMode.SelectedIndexChanged -= new System.EventHandler(this.cbMode_SelectedIndexChanged);
			changeModeComboBox(dm, cbMode);
			cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
		}
		#endregion
		#region rule setting
		private void treeViewSrc_OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
		{
			// Programmatic checks raise BeforeCheck too, so every check change first selects its
			// node; AfterCheck then applies the style to the node that was just ticked.
			this.treeViewSrc.SelectedNode = e.Node;
		}

		private void treeViewSrc_OnAfterCheck(object sender, TreeViewEventArgs e)
		{
			//no op
		}


		/// <summary>
		/// Builds the rule string from include, filtered and rollup digits; checked gives "100" and
		/// unchecked "-100", the forms tested in setRuleIconFromOptionArrays.
		/// </summary>
		private string updateRule(bool isChecked, int mid)
		{
			int includeRule;
			int filteredMembersRule;
			int rollupMembersRule;
			Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper st = null;
			st = getStyleFromCombo();
			if (isChecked)
			{
				includeRule = 1;
				filteredMembersRule = 0;
				rollupMembersRule = 0;

			}
			else
			{
				includeRule = -1;
				filteredMembersRule = 0;
				rollupMembersRule = 0;
			}
			string ss = includeRule.ToString() + filteredMembersRule.ToString() + rollupMembersRule.ToString();
			// Only members that already have entries are updated; new ids are not added to either
			// dictionary.
			if (dictRuleType.ContainsKey(mid))
				modifyDictRuleType(mid, Helper.getRuleFromStringRep(ss));
			if (styles.ContainsKey(mid))
			{
				modifyStylesDict(mid, st.code);
			}
			return ss;
		}
		/// <summary>
		/// Opens a find dialog the same way as btnFind_Click.
		/// </summary>
		private void lblFind_Click(object sender, System.EventArgs e)
		{
			FindDialog fd = new FindDialog(this);
			Control c = this.TopLevelControl;
			if (c is Form)
				((Form)c).AddOwnedForm(fd);
			_fDlg = fd;
			fd.Show();
		}


		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			// Only root nodes are checked; through the check events each one is selected in turn
			// and given the combo's current style.
			foreach (MemberTreeNode tn in treeViewSrc.Nodes)
				tn.Checked = true;
		}

		private void btnClearAll_Click(object sender, System.EventArgs e)
		{
			this.clearAllRules();
		}
		/// <summary>
		/// Rebuilds the tree from scratch with every root unchecked and its icon reset.
		/// </summary>
		private void clearAllRules()
		{
			DisableEventHandlers();
			// init fills the tree, resets and reloads both dictionaries and updates the
			// lazy-loading helper; its nodes are then thrown away and built again below.
			init();
			treeViewSrc.Nodes.Clear();

			// Without a table the rebuild passes 2 where init passes 0.
			if (_table != null)
				_table.getQuery().getQueryHierarchy(_hierarchy.dimensionTypeId).getMembersAsTree(cube, treeViewSrc.Nodes, this._modeSrc, opi);
			else
				this._hierarchy.getMembersAsTree(treeViewSrc.Nodes, this._modeSrc, 2);
			// Only root nodes get icons and rule tags here, and every one of them ends unchecked.
			for (int i = 0; i < treeViewSrc.Nodes.Count; i++)
				setRuleIconFromOptionArrays((MemberTreeNode)treeViewSrc.Nodes[i]);

			InitEventHandlers();
		}
		/// <summary>
		/// returns Does any member selected
		/// </summary> 
		/// 
		public override bool anyMembersSelected()
		{
			// Reports a selection whatever the check states are.
			return true;
		}
		#endregion
		#region mode combos

		private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			MetaDataEntity.DisplayMode dm;
			// Maps the combo index to a mode; any index without an entry, including -1, becomes
			// Name, and index 5 is IdAndDescription only in advanced mode.
			if (cbMode.SelectedIndex == 0)
				dm = MetaDataEntity.DisplayMode.Code;
			else if (cbMode.SelectedIndex == 1)
				dm = MetaDataEntity.DisplayMode.Name;
			else if (cbMode.SelectedIndex == 2)
				dm = MetaDataEntity.DisplayMode.Description;
			else if (cbMode.SelectedIndex == 3)
				dm = MetaDataEntity.DisplayMode.CodeAndName;
			else if (cbMode.SelectedIndex == 4)
				dm = MetaDataEntity.DisplayMode.CodeAndDescription;
			else if (Global.AdvancedMemberLabelingMode)
				if (cbMode.SelectedIndex == 5)
					dm = MetaDataEntity.DisplayMode.IdAndDescription;
				else
					dm = MetaDataEntity.DisplayMode.Name;
			else
				dm = MetaDataEntity.DisplayMode.Name;
			// switch display mode
			if (_modeSrc == dm)
				return;
			_modeSrc = dm;
			// Relabels the tree through the base class, then updates the helper so nodes loaded
			// later use the same mode.
			changeMemberDisplayMode(treeViewSrc, dm);
			this.lazyLoadingTvHelperSrcTV.updateParams(this._modeSrc);
		}
		/// <summary>
		/// Relabelling drops the style suffixes, so they are put back here from styles or from each
		/// node's data, and styled nodes are checked again.
		/// </summary>
		protected override void OnChangeMemberDisplayMode()
		{
			foreach (MemberTreeNode tn in getTreeNodesAsFlatList(treeViewSrc.Nodes))
			{
				Int32 mid = tn.member.Id;
				if (this.styles.ContainsKey(mid))
					tn.data = this.styles[mid];
				if (tn.data != null && !tn.data.Equals(""))
				{
					tn.Text += String.Format(this._rmT.GetString("StyleFormat"), tn.data);
					tn.Checked = true;
				}
			}
			// Re-applies the combo's style to the selected node through setStyleOnNode, as if the
			// user had committed that choice.
			this._dataComboBox_SelectionChangeCommitted(null, null);
			base.OnChangeMemberDisplayMode();
		}

		#endregion
		#region utility functions
		/// <summary>
		/// Runs on every invalidation of the tree, even while other handlers are detached, and
		/// raises the output-valid event only while at least one node is checked.
		/// </summary>
		private void treeViewSrc_Invalidated(object sender, InvalidateEventArgs e)
		{
			if (!isAnyNodeChecked(treeViewSrc.Nodes))
				OnChangeOutputInvalid(EventArgs.Empty);
			else
				OnChangeOutputValid(EventArgs.Empty);
		}
		/// <summary>
		/// The buttons follow the tree's enabled state, so disabling the tree also disables Check
		/// All, Clear All and Find.
		/// </summary>
		private void treeViewSrc_EnabledChanged(object sender, System.EventArgs e)
		{
			if (treeViewSrc.Enabled)
				treeViewSrc.BackColor = SystemColors.Window;
			else
				treeViewSrc.BackColor = SystemColors.Control;
			this.btnCheckAll.Enabled = treeViewSrc.Enabled;
			this.btnClearAll.Enabled = treeViewSrc.Enabled;
			this.btnFind.Enabled = treeViewSrc.Enabled;
		}
		/// <summary>
		/// Reports validity first, then records or removes the style of the node that BeforeCheck
		/// selected.
		/// </summary>
		private void treeViewSrc_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (!isAnyNodeChecked(treeViewSrc.Nodes))
				OnChangeOutputInvalid(EventArgs.Empty);
			else
				OnChangeOutputValid(EventArgs.Empty);
			setStyleOnNode();
		}
		#endregion
		#region AddRemoveQueryHierarchy Members

		/// <summary>
		/// removes the query hierarchy from the panel
		/// </summary>
		/// <param name="queryHierarchy">query hierarchy to be removed </param>
		public void removeQueryHierarchy(QueryHierarchy queryHierarchy)
		{
			//no op
		}

		/// <summary>
		/// adds a query hierarchy to the panel
		/// </summary>
		/// <param name="queryHierarchy">queryHierarchy to be added.</param>
		public void addQueryHierarchy(QueryHierarchy queryHierarchy)
		{
			//no op
		}

		#endregion
		#region Style
		/// <summary>
		/// Keeps one node's label, rule and style entries in step with its check state and the
		/// combo's current style.
		/// </summary>
		private void setStyleOnNode()
		{
			MemberTreeNode sn = (MemberTreeNode)treeViewSrc.SelectedNode;
			if (sn == null)
				return;
			bool check = sn.Checked;
			Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper sw = getStyleFromCombo();
			string val = null;
			// The label is reset to the plain display string first, so a suffix is never added
			// twice to the same node.
			sn.Text = sn.member.getDisplayString(_modeSrc, false);
			int mid = sn.member.Id;
			// A style is recorded only for a checked node and a selected style with a non-empty
			// code; otherwise the member's rule and style entries are both removed.
			if (check && sw != null && sw.code != null && sw.code.Length > 0)
			{
				val = sw.code;
				sn.Text += String.Format(this._rmT.GetString("StyleFormat"), sw.ToString());
				// The new rule is "include the member, no leaves or rollups", the same rule that
				// updateRule stores for a checked node.
				int newDefault = Helper.getRuleFromStringRep(Helper.getRule(true, QueryHierarchy.IncludeLeavesRollups.None, QueryHierarchy.IncludeLeavesRollups.None));
				if (dictRuleType.ContainsKey(sn.member.Id))
					modifyDictRuleType(mid, newDefault);
				else
					addRuleToDictRuleType(mid, newDefault);


				if (!styles.ContainsKey(mid))
					addStyleToStylesDict(mid, sw.code);
				else
					modifyStylesDict(mid, sw.code);

			}
			else
			{
				val = null;
				deleteRuleFromDictRuleType(mid);
				deleteStyleFromStylesDict(mid);
			}
			// data ends as the style code or null, and OnChangeMemberDisplayMode and
			// treeViewSrc_OnAfterSelect read it back.
			sn.data = val;
		}
		private void _dataComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			setStyleOnNode();
		}
		private Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper getStyleFromCombo()
		{
			Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper sw = null;
			// Returns null when nothing is selected, which setStyleOnNode treats as "no style".
			if (_dataComboBox.SelectedItem != null)
				sw = (Com.Garretra.Quasator.OfficeIntegration.View.StyleWrapper)_dataComboBox.SelectedItem;
			return sw;
		}
		#endregion

		/// <summary>
		/// With a table the members come from the query's navigable members; otherwise from the
		/// hierarchy with the same argument 2 used in clearAllRules.
		/// </summary>
		protected override Member[] getMembers()
		{
			Member[] ms = null;
			if (_table != null)
			{
				Member[][] msa = _table.getQuery().getQueryHierarchy(this._hierarchy.dimensionTypeId).getNavigableMembers(cube, opi);
				if (msa == null)
					return null; // done
				// The dictionary keeps one entry per distinct member across all rows; for example
				// rows [a, b] and [b, c] give a, b and c.
				Dictionary<Member, int> uniq = new Dictionary<Member, int>();
				for (int j = 0; j < msa.Length; j++)
					for (int i = 0; i < msa[j].Length; i++)
					{
						if (!uniq.ContainsKey(msa[j][i]))
							uniq.Add(msa[j][i], 1);
					}
				// Only the keys are used; the values just fill the dictionary.
				ms = (Member[])((new ArrayList(uniq.Keys)).ToArray(typeof(Member)));
			}
			else
			{
				ms = this._hierarchy.getMembers(true, false, 2);
			}
			return ms;
		}
	}
}
