/*
 * A wizard step that lets the user choose where a new calculated member goes: after, before, or in
 * place of a member of the selected hierarchy. On show it builds the hierarchy's member tree, sets
 * icons, and finds the node of the preselected member. For writable supplemental tables it also
 * builds a filtered list of members that may be replaced. The radio buttons and the tree selection
 * write positionAfter, replaceMember, positionMemberCode and code into the shared model. Toggling
 * the replace option swaps the tree between the two node arrays and disables Next when the chosen
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using GARRETRA.FM.Images;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class CalculatedMemberPositionStep : QUASATORWizards.BaseStep
	{
		private RadioButton _rbBeforeMember;
		private RadioButton _rbAfterMember;
		private TreeView _tvMember;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The node whose member Id matches the preselected member, found by
		/// setDefaultSelectedNode; null when there is no match.
		/// </summary>
		private TreeNode _defaultSelectedNode;
		private System.Windows.Forms.Label _lbMember;
		private RadioButton _rbReplaceMember;
		private Panel panel1;
		/// <summary>
		/// Filled only on show for writable supplemental tables; it holds nodes from the displayed
		/// tree, not from the name-mode tree.
		/// </summary>
		private TreeNode[] _eligibleMemsForReplacement;
		/// <summary>
		/// Top-level nodes of the full member tree, used for after/before placement.
		/// </summary>
		private TreeNode[] _eligibleMemsForAfterOrBefore;
		private CalculatedMemberData _cmd;

		#region Constructor
		public CalculatedMemberPositionStep(CalculatedMemberData cmd)
		{
			_cmd = cmd;
			InitializeComponent();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedMemberPositionStep));
			this._rbBeforeMember = new System.Windows.Forms.RadioButton();
			this._rbAfterMember = new System.Windows.Forms.RadioButton();
			this._lbMember = new System.Windows.Forms.Label();
			this._tvMember = new System.Windows.Forms.TreeView();
			this._rbReplaceMember = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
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
			// _rbBeforeMember
			// 
			resources.ApplyResources(this._rbBeforeMember, "_rbBeforeMember");
			this._rbBeforeMember.Name = "_rbBeforeMember";
			// 
			// _rbAfterMember
			// 
			this._rbAfterMember.Checked = true;
			resources.ApplyResources(this._rbAfterMember, "_rbAfterMember");
			this._rbAfterMember.Name = "_rbAfterMember";
			this._rbAfterMember.TabStop = true;
			this._rbAfterMember.CheckedChanged += new System.EventHandler(this._rbAfterMember_CheckedChanged);
			// 
			// _lbMember
			// 
			resources.ApplyResources(this._lbMember, "_lbMember");
			this._lbMember.Name = "_lbMember";
			this._lbMember.Tag = "";
			// 
			// _tvMember
			// 
			resources.ApplyResources(this._tvMember, "_tvMember");
			this._tvMember.FullRowSelect = true;
			this._tvMember.HideSelection = false;
			this._tvMember.ImageList = this.ilMemberDimensions;
			this._tvMember.ItemHeight = 16;
			this._tvMember.Name = "_tvMember";
			this._tvMember.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvMember_AfterSelect);
			// 
			// _rbReplaceMember
			// 
			resources.ApplyResources(this._rbReplaceMember, "_rbReplaceMember");
			this._rbReplaceMember.Name = "_rbReplaceMember";
			this._rbReplaceMember.CheckedChanged += new System.EventHandler(this._rbReplaceMember_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._rbAfterMember);
			this.panel1.Controls.Add(this._rbReplaceMember);
			this.panel1.Controls.Add(this._lbMember);
			this.panel1.Controls.Add(this._rbBeforeMember);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// CalculatedMemberPositionStep
			// 
			this.Controls.Add(this._tvMember);
			this.Controls.Add(this.panel1);
			this.Name = "CalculatedMemberPositionStep";
			resources.ApplyResources(this, "$this");
			this.ShowStep += new System.EventHandler(this.CalculatedMemberPositionStep_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CalculatedMemberPositionStep_ValidateStep);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CalculatedMemberPositionStep_ShowStep(object sender, EventArgs e)
		{
			Wizard.Title = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizPositionStepTitle");
			Wizard.Title2 = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizPositionStepTitle2");
			Wizard.Text = CalculatedMemberWizard.ResMgr.GetString("FMSNewCalculatedMemberWiz2");

			NextStep = "CalculatedMemberIdentificationStep";
			PreviousStep = "CalculatedMemberDimensionStep";
			helpDisplayTopic = Constants.HelpTopic_WizCalcMemberPosition;

			_rbAfterMember.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyAfterMember");
			_rbBeforeMember.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyBeforeMember");
			_rbReplaceMember.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyReplaceMember");
			_lbMember.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPositionMember");

			// The replace option is offered only for writable supplemental tables.
			if (_cmd._table is SupplementalTable && _cmd._table.isWriteable(true)) {		// Only show this for supplemental tables.
				_rbReplaceMember.Visible = true;
			}
			else {
				_rbReplaceMember.Visible = false;
			}


			if (_cmd != null && _cmd._selectedHierarchy != null) {
				try {
					Hierarchy selHier = _cmd._selectedHierarchy;

					int nIcon = getMemberIconFromTypeRole(selHier);
					int nCalcMemberDimIcon = getCalculatedMemberDimensionIconFromTypeRole(selHier.dimensionTypeRole);

					TreeNode tn = new TreeNode();

					QueryHierarchy qh = _cmd._query.getQueryHierarchy(selHier.dimensionTypeId);
					// CodeAndName is the display mode when the query has no hierarchy for this
					// dimension type.
					MetaDataEntity.DisplayMode dispMode = MetaDataEntity.DisplayMode.CodeAndName;
					if (qh != null) {
						dispMode = qh.displayModeEnum;
					}

					// tn is only a container; the returned array holds its top-level children, and
					// the icon passes walk those same nodes. Calculated-member icons are set
					// second so they override the default icon.
					TreeNode[] members = getMembersAsTree(tn, selHier, qh, dispMode);
					setDefaultImageIcon(nIcon, tn.Nodes);
					setCalculatedMemberDimensionIcons(nCalcMemberDimIcon, tn.Nodes);
					_defaultSelectedNode = null;
					setDefaultSelectedNode(tn);

					_tvMember.Nodes.Clear();

					if (_cmd._table is SupplementalTable && _cmd._table.isWriteable(true)) {    // Only show this for supplemental tables.
						ClientMeasureHierarchy cmh = ((SupplementalTable)_cmd._table).getMeasureHierarchy();

						TreeNode ltn = new TreeNode();
						// Must use normal to get the caption, otherwise it gets the client name, which we don't have.
						TreeNode[] membersNormal = getMembersAsTree(ltn, selHier, qh, MetaDataEntity.DisplayMode.Name);
						// NOTE: These two trees must have the same number of nodes because they're parallel arrays.
						List<TreeNode> eligible = new List<TreeNode>();

						// Both arrays are indexed by n. A node is eligible when the measure
						// hierarchy finds its name, neither that member nor the node's member is
						// client-calculated, and its supplemental measure member has the Always
						// edit rule.
						for (int n = 0; n < members.Length; n++) {
							TreeNode t = membersNormal[n];
							String name = t.Text;
							Member m = cmh.getMember(name);  // See where member is valid.
							if (m != null) {
								Member cmt = null;
								if (t is MemberTreeNode) {
									cmt = ((MemberTreeNode)t).member;
								}
								if (!m.isClientCalculatedMember()) {
									if (cmt == null || (!cmt.isClientCalculatedMember())) {
										//Not a client member...Check supplemental data capabilities (Reserve, Adjust, Allocate)
										SupplementalDataMeasureMember smm = cmh.getSupplementalDataMeasureMember(m);
										if (smm != null) {
											if (smm.editRule == SupplementalDataMeasureMember.EditRule_Always) {
												eligible.Add(members[n]);
											}
										}
									}
								}
							}
						}
						TreeNode[] tna = new TreeNode[eligible.Count];
						eligible.CopyTo(tna);
						_eligibleMemsForReplacement = tna;
					}

					_eligibleMemsForAfterOrBefore = members;
					// Set radiobuttons.
					if ((_cmd._cm).replaceMember) {
						// Setting Checked fires _rbReplaceMember_CheckedChanged when the state
						// changes, which writes the model and fills the tree.
						_rbReplaceMember.Checked = true;
					}
					else {
						_rbAfterMember.Checked = _cmd._cm.positionAfter;
						_rbBeforeMember.Checked = !(_cmd._cm.positionAfter);
					}
					// The Clear avoids adding the replacement nodes twice when the radio change
					// above already filled the tree.
					if (_rbReplaceMember.Checked) {
						_tvMember.Nodes.Clear();
						_tvMember.Nodes.AddRange(_eligibleMemsForReplacement);
					}
					else {
						_tvMember.Nodes.AddRange(members);
					}

					// Selection priority is the saved position code, then the preselected member's
					// node, then the top node. Each assignment fires AfterSelect, which updates
					// the model.
					if (_cmd._cm != null && _cmd._cm.positionMemberCode != null && _cmd._cm.positionMemberCode != "") {
						TreeNode t = Helper.findTreeNodeMember(_tvMember.Nodes, _cmd._cm.positionMemberCode);
						if (t != null)
							_tvMember.SelectedNode = t;
					}
					else if (_defaultSelectedNode != null) {
						_tvMember.SelectedNode = _defaultSelectedNode;
					}
					else {
						_tvMember.SelectedNode = _tvMember.TopNode;
					}
				}
				catch (Exception ex) {
					// Exceptions are traced and swallowed, and the step shows whatever was built
					// before the failure.
					Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
				}
			}
		}

		/// <summary>
		/// Fills tn.Nodes from one of three sources. A role of 11 uses the query's main-block
		/// display hierarchy, another role with a query hierarchy asks that hierarchy, and no query
		/// hierarchy falls back to the hierarchy itself. The top-level nodes are returned as an
		/// array.
		/// </summary>
		private TreeNode[] getMembersAsTree(TreeNode tn, Hierarchy hr, QueryHierarchy qh, MetaDataEntity.DisplayMode dispMode)
		{
			long props = 0;
			if (qh != null) {
				if (hr.dimensionTypeRole == 11) {
					QueryHierarchy.DisplayHierarchy compositeMeasureHierarchy = qh.getMainBlockDisplayHierarchy(_cmd._query.cube, _cmd._query);
					compositeMeasureHierarchy.getMembersAsTree(tn.Nodes, dispMode, props, null);
				}
				else {
					qh.getMembersAsTree(_cmd._query.cube, tn.Nodes, dispMode, _cmd._query, props, null, Int32.MinValue);
				}
			}
			else {
				hr.getMembersAsTree(tn.Nodes, dispMode, props, null);
			}
			TreeNode[] members = new TreeNode[tn.Nodes.Count];
			tn.Nodes.CopyTo(members, 0);
			return members;
		}

		/// <summary>
		/// Searches depth-first and stops at the first node whose member Id equals the preselected
		/// member's. It returns false and sets nothing when no member is preselected.
		/// </summary>
		private bool setDefaultSelectedNode(TreeNode tn)
		{
			if (tn is MemberTreeNode) {
				MemberTreeNode mtn = (MemberTreeNode)tn;
				if (_cmd._selectedMember != null) {
					if (mtn.member.Id == _cmd._selectedMember.Id) {
						_defaultSelectedNode = mtn;
						return true;
					}
				}
			}
			if (tn.Nodes.Count > 0) {
				foreach (TreeNode t in tn.Nodes) {
					if (setDefaultSelectedNode(t)) {
						return true;
					}
				}
			}
			return false;
		}

		private void _tvMember_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_tvMember.SelectedNode == null) {
				_cmd._cm.positionMemberCode = "";
				return;
			}
			// The cast assumes every node in the tree is a MemberTreeNode.
			MemberTreeNode mtn = (MemberTreeNode)_tvMember.SelectedNode;

			_cmd._cm.positionMemberCode = mtn.member.Code;
			// In replace mode the new member takes the chosen member's code. Otherwise code, name
			// and description are cleared, so the identification step starts empty.
			if (_rbReplaceMember.Checked) {
				_cmd._cm.code = _cmd._cm.positionMemberCode;
			}
			else {
				_cmd._cm.code = null;
				_cmd._cm.name = null;
				_cmd._cm.description = null;
			}
		}

		/// <summary>
		/// No checks are made here, so this step never cancels navigation.
		/// </summary>
		private void CalculatedMemberPositionStep_ValidateStep(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// The before button has no handler, so positionAfter follows the after button's state
		/// alone.
		/// </summary>
		private void _rbAfterMember_CheckedChanged(object sender, EventArgs e)
		{
			(_cmd._cm).positionAfter = _rbAfterMember.Checked;
		}

		private void _rbReplaceMember_CheckedChanged(object sender, EventArgs e)
		{
			(_cmd._cm).replaceMember = _rbReplaceMember.Checked;
			TreeNode selectedTree = null;
			// The previous node is remembered so it can be reselected after the tree is refilled.
			if (_tvMember.SelectedNode != null) selectedTree = _tvMember.SelectedNode;
			if (_rbReplaceMember.Checked) {
				_tvMember.Nodes.Clear();
				_tvMember.Nodes.AddRange(_eligibleMemsForReplacement);
			}
			else {
				_tvMember.Nodes.Clear();
				_tvMember.Nodes.AddRange(_eligibleMemsForAfterOrBefore);
			}
			// An empty list, for example a supplemental table with no Always-editable measures,
			// disables Next.
			if (_tvMember.Nodes.Count == 0) {
				Wizard.NextEnabled = false;
			}
			else {
				Wizard.NextEnabled = true;
				_tvMember.SelectedNode = selectedTree;
				if (_tvMember.SelectedNode == null)
					_tvMember.SelectedNode = _tvMember.TopNode;
			}

		}

		/// <summary>
		/// Recursively sets both icon indexes on every node at every depth.
		/// </summary>
		private void setDefaultImageIcon(int nIndex, TreeNodeCollection tnc)
		{
			if (tnc == null)
				return;

			for (int i = 0; i < tnc.Count; i++) {
				tnc[i].ImageIndex = nIndex;
				tnc[i].SelectedImageIndex = nIndex;
				setDefaultImageIcon(nIndex, tnc[i].Nodes);
			}
		}

		/// <summary>
		/// Recursively gives client-calculated members their own icon. It runs after
		/// setDefaultImageIcon so these icons win.
		/// </summary>
		private void setCalculatedMemberDimensionIcons(int nIndex, TreeNodeCollection tnc)
		{
			if (tnc == null)
				return;

			foreach (TreeNode t in tnc) {
				if (t is MemberTreeNode) {
					MemberTreeNode mtn = (MemberTreeNode)t;
					if (mtn.member.isClientCalculatedMember()) {
						mtn.ImageIndex = nIndex;
						mtn.SelectedImageIndex = nIndex;
					}
				}

				if (t.Nodes.Count > 0) {
					setCalculatedMemberDimensionIcons(nIndex, t.Nodes);
				}
			}
		}
	}
}
