/*
 * A WinForms control that lets the user choose, for one hierarchy of an allocation, one of three
 * options: the same member as the target, a member from a tree, or, for time hierarchies, a number
 * of periods. Each control event writes the choice straight into the shared AllocHierarchyMember
 * and then notifies the AllocMemberPanelInterface owner. State also flows the other way:
 * checkMemberSpecifiedForPanel on the hierarchy member calls back resolveMemberSpecified or
 * resolveTimeMemberSpecified to set the controls. A find dialog searches the tree through the
 * FindSourceInterface methods.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs {
	public class AllocMemberPanel : UserControl, FindSourceInterface {

		/// <summary>
		/// Holds the selection state. The event handlers change it in place rather than keeping a
		/// copy.
		/// </summary>
		private AllocHierarchyMember _ahm;
		private AllocMemberPanelInterface _ampi;
		private bool _budgetCreateMode;
		private Cube _cube;

		/// <summary>
		/// Remembers the most recently opened find dialog, and only that one is closed by
		/// closeFindDialog.
		/// </summary>
		private FindDialog _fDlg;

		public AllocMemberPanel(AllocHierarchyMember ahm, AllocMemberPanelInterface ampi,
				bool budgetCreateMode, Cube cube)
			: this() {
			_ahm = ahm;
			_ampi = ampi;
			_budgetCreateMode = budgetCreateMode;
			// Stays null until refreshTreeView records the cube the tree was built from.
			// loadTreeView later compares against that cube.
			_cube = null;

			Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Dock = DockStyle.None;

			if (!_budgetCreateMode) {
				cbAllowOtherUsers.Visible = false;
			}
			// Must run after _ahm is set, because both the tree build and the state callback read
			// it.
			loadOnInit(cube);

			gbAllocMember.Text = _ahm.hierarchy.getDimensionDisplayString(Hierarchy.DimensionDisplayMode.DimensionDescription);

			// Keeps the Find button in step with the tree, which the radio button handlers enable
			// and disable.
			this.tvMembers.EnabledChanged += new EventHandler(tvMembers_EnabledChanged);
		}

		private void tvMembers_EnabledChanged(object sender, EventArgs e) {
			btnFind.Enabled = tvMembers.Enabled;
		}

		public AllocMemberPanel() {
			InitializeComponent();
		}

		#region FindHandling
		private void refreshTreeView(Cube cube) {
			_cube = cube;

			// Looks the hierarchy up in the given cube by dimension type, so the tree shows that
			// cube's members.
			Hierarchy h = cube.getHierarchyByDimensionType(_ahm.hierarchy.dimensionTypeCode);

			tvMembers.Nodes.Clear();
			MetaDataEntity.DisplayMode dm = MetaDataEntity.DisplayMode.Description;
			// Uses Description unless the query has its own display mode for this dimension type.
			QueryHierarchy qh = _ahm.query.getQueryHierarchy(h.dimensionTypeId);
			if (qh != null) {
				dm = qh.displayModeEnum;
			}

			h.getMembersAsTree(tvMembers.Nodes, dm, 0, null);

		}
		#endregion

		private void loadOnInit(Cube cube) {
			refreshTreeView(cube);
			_ahm.checkMemberSpecifiedForPanel(this);
		}

		public void resolveMemberSpecified() {
			if (_ahm.memberSpecified) {
				if (_ahm.member != null) {
					// Setting SelectedNode can raise AfterSelect, which writes the member back
					// into _ahm and notifies the owner.
					TreeNode tn = Helper.findTreeNodeMember(tvMembers.Nodes, _ahm.member.Code);
					tvMembers.SelectedNode = tn;
					tvMembers.Select();
					rbMemberSelect.Checked = true;
				}
			} else {
				rbSameAsTarget.Checked = true;
			}
		}

		public void resolveTimeMemberSpecified(int numPeriods) {
			rbSamePeriod.Checked = true;
			// NumericUpDown.Value throws ArgumentOutOfRangeException when numPeriods lies outside
			// the control's Minimum and Maximum.
			nmPeriods.Value = numPeriods;
		}

		private void setUpAllocMemberGraphics() {
			if (_ahm.hierarchy.dimensionTypeRole != Constants.DimTypeRole_Time) {
				rbSamePeriod.Visible = false;
				nmPeriods.Visible = false;
				// For non-time hierarchies the period controls are hidden and the tree moves up
				// into their slot, growing by the gap so its bottom edge stays put. For example, a
				// tree at Y=80 and a period box at Y=50 gives a tree at Y=50 that is 30 pixels
				// taller.
				int verticalDiff = tvMembers.Location.Y - nmPeriods.Location.Y;
				rbMemberSelect.Location = rbSamePeriod.Location;
				tvMembers.Location = nmPeriods.Location;
				Size ns = new Size(tvMembers.Size.Width, tvMembers.Size.Height + verticalDiff);
				tvMembers.Size = ns;
			} else {
				rbSamePeriod.Visible = true;
				nmPeriods.Visible = true;
			}

			// Reapplies the stored choice once the visibility of the period controls is settled.
			_ahm.checkMemberSpecifiedForPanel(this);

			// Setting cbAllowOtherUsers.Checked fires its handler, which writes allowEdits and
			// notifies the owner.
			if (_ahm.allowEdits || _budgetCreateMode) {
				gbAllocMember.Enabled = true;
				if (_ahm.allowEdits)
					cbAllowOtherUsers.Checked = true;
				else
					cbAllowOtherUsers.Checked = false;
			} else {
				gbAllocMember.Enabled = false;
				cbAllowOtherUsers.Checked = false;
			}
		}
		public void loadTreeView(Cube cube) {
			// Rebuilds the tree only on first use or when a different cube is passed.
			if (_cube == null || cube != _cube) {
				refreshTreeView(cube);
			}
			setUpAllocMemberGraphics();

			// disableEditing locks the group even when allowEdits or budget create mode would
			// otherwise enable it.
			if (!_ahm.disableEditing()) {
				if (_ahm.allowEdits || _budgetCreateMode) {
					gbAllocMember.Enabled = true;
					if (_ahm.allowEdits) cbAllowOtherUsers.Checked = true;
					else cbAllowOtherUsers.Checked = false;
					return;
				}
			}
			gbAllocMember.Enabled = false;
			cbAllowOtherUsers.Checked = false;

		}

		private void rbSameAsTarget_CheckedChanged(object sender, EventArgs e) {
			if (rbSameAsTarget.Checked) {
				_ahm.memberSpecified = false;
				tvMembers.Enabled = false;
			}
			// The owner is notified on both check and uncheck, so switching between radio buttons
			// produces two notifications.
			_ampi.sameAsTargetUpdated();
		}

		private void rbMemberSelect_CheckedChanged(object sender, EventArgs e) {
			if (rbMemberSelect.Checked) {
				_ahm.memberSpecified = true;
				tvMembers.Enabled = true;
			}
			_ampi.sameAsTargetUpdated();
		}

		private void cbAllowOtherUsers_CheckedChanged(object sender, EventArgs e) {
			if (cbAllowOtherUsers.Checked) {
				_ahm.allowEdits = true;
			} else {
				_ahm.allowEdits = false;
			}
			_ampi.allowOthersUpdated();
		}

		private void tvMembers_AfterSelect(object sender, TreeViewEventArgs e) {
			// The cast throws InvalidCastException if the selected node is not a MemberTreeNode.
			MemberTreeNode mtn = ((MemberTreeNode)(e.Node));
			_ahm.memberSpecified = true;
			_ahm.member = mtn.member;
			_ampi.memberUpdated();
		}

		private void rbSamePeriod_CheckedChanged(object sender, EventArgs e) {
			// Only time members carry a period count. For any other member the event changes
			// nothing and the owner is not notified.
			if (_ahm is AllocHierarchyTimeMember) {
				AllocHierarchyTimeMember ahtm = (AllocHierarchyTimeMember)_ahm;
				if (rbSamePeriod.Checked) {
					nmPeriods.Enabled = true;
					ahtm.timePeriodSpecified = true;
				} else {
					nmPeriods.Enabled = false;
					ahtm.timePeriodSpecified = false;
				}
				_ampi.sameAsTargetUpdated();
			}
		}

		private void nmPeriods_ValueChanged(object sender, EventArgs e) {
			if (_ahm is AllocHierarchyTimeMember) {
				AllocHierarchyTimeMember ahtm = (AllocHierarchyTimeMember)_ahm;
				// decimal.ToInt32 truncates toward zero, so 2.7 becomes 2.
				ahtm.numTimePeriods = decimal.ToInt32(nmPeriods.Value);
				_ampi.sameAsTargetUpdated();
			}
		}

		private void btnFind_Click(object sender, EventArgs e) {
			FindDialog fDlg = new FindDialog(this);
			// Making the dialog an owned form of the top-level Form keeps it above that form and
			// closes it along with it.
			Control c = this.TopLevelControl;
			if (c is Form) {
				((Form)c).AddOwnedForm(fDlg);
			}
			_fDlg = fDlg;
			fDlg.Show();
		}

		public void closeFindDialog() {
			if (_fDlg != null)
				_fDlg.Close();
		}

		public bool goToMember(string member, bool matchWholeWord, bool ignoreCase) {
			return Helper.goToMember(this.tvMembers, member, matchWholeWord, ignoreCase);
		}

		#region Control Generated code

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllocMemberPanel));
			this.gbAllocMember = new System.Windows.Forms.GroupBox();
			this.nmPeriods = new System.Windows.Forms.NumericUpDown();
			this.rbSamePeriod = new System.Windows.Forms.RadioButton();
			this.cbAllowOtherUsers = new System.Windows.Forms.CheckBox();
			this.tvMembers = new System.Windows.Forms.TreeView();
			this.rbMemberSelect = new System.Windows.Forms.RadioButton();
			this.rbSameAsTarget = new System.Windows.Forms.RadioButton();
			this.btnFind = new System.Windows.Forms.Button();
			this.gbAllocMember.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmPeriods)).BeginInit();
			this.SuspendLayout();
			// 
			// gbAllocMember
			// 
			resources.ApplyResources(this.gbAllocMember, "gbAllocMember");
			this.gbAllocMember.BackColor = System.Drawing.SystemColors.Control;
			this.gbAllocMember.Controls.Add(this.btnFind);
			this.gbAllocMember.Controls.Add(this.nmPeriods);
			this.gbAllocMember.Controls.Add(this.rbSamePeriod);
			this.gbAllocMember.Controls.Add(this.cbAllowOtherUsers);
			this.gbAllocMember.Controls.Add(this.tvMembers);
			this.gbAllocMember.Controls.Add(this.rbMemberSelect);
			this.gbAllocMember.Controls.Add(this.rbSameAsTarget);
			this.gbAllocMember.Name = "gbAllocMember";
			this.gbAllocMember.TabStop = false;
			// 
			// nmPeriods
			// 
			resources.ApplyResources(this.nmPeriods, "nmPeriods");
			this.nmPeriods.Name = "nmPeriods";
			this.nmPeriods.ValueChanged += new System.EventHandler(this.nmPeriods_ValueChanged);
			// 
			// rbSamePeriod
			// 
			resources.ApplyResources(this.rbSamePeriod, "rbSamePeriod");
			this.rbSamePeriod.Name = "rbSamePeriod";
			this.rbSamePeriod.UseVisualStyleBackColor = true;
			this.rbSamePeriod.CheckedChanged += new System.EventHandler(this.rbSamePeriod_CheckedChanged);
			// 
			// cbAllowOtherUsers
			// 
			resources.ApplyResources(this.cbAllowOtherUsers, "cbAllowOtherUsers");
			this.cbAllowOtherUsers.Name = "cbAllowOtherUsers";
			this.cbAllowOtherUsers.UseVisualStyleBackColor = true;
			this.cbAllowOtherUsers.CheckedChanged += new System.EventHandler(this.cbAllowOtherUsers_CheckedChanged);
			// 
			// tvMembers
			// 
			resources.ApplyResources(this.tvMembers, "tvMembers");
			this.tvMembers.Name = "tvMembers";
			this.tvMembers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMembers_AfterSelect);
			// 
			// rbMemberSelect
			// 
			resources.ApplyResources(this.rbMemberSelect, "rbMemberSelect");
			this.rbMemberSelect.Name = "rbMemberSelect";
			this.rbMemberSelect.UseVisualStyleBackColor = true;
			this.rbMemberSelect.CheckedChanged += new System.EventHandler(this.rbMemberSelect_CheckedChanged);
			// 
			// rbSameAsTarget
			// 
			resources.ApplyResources(this.rbSameAsTarget, "rbSameAsTarget");
			this.rbSameAsTarget.Checked = true;
			this.rbSameAsTarget.Name = "rbSameAsTarget";
			this.rbSameAsTarget.TabStop = true;
			this.rbSameAsTarget.UseVisualStyleBackColor = true;
			this.rbSameAsTarget.CheckedChanged += new System.EventHandler(this.rbSameAsTarget_CheckedChanged);
			// 
			// btnFind
			// 
			resources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.Name = "btnFind";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// AllocMemberPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbAllocMember);
			this.Name = "AllocMemberPanel";
			this.gbAllocMember.ResumeLayout(false);
			this.gbAllocMember.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmPeriods)).EndInit();
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbAllocMember;
		private System.Windows.Forms.CheckBox cbAllowOtherUsers;
		private System.Windows.Forms.TreeView tvMembers;
		private System.Windows.Forms.RadioButton rbMemberSelect;
		private System.Windows.Forms.RadioButton rbSameAsTarget;
		private System.Windows.Forms.RadioButton rbSamePeriod;
		private System.Windows.Forms.NumericUpDown nmPeriods;
		private System.Windows.Forms.Button btnFind;
		#endregion
	}
}
