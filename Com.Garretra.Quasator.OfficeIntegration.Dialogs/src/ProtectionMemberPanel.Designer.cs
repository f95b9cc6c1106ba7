namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    partial class ProtectionMemberPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionMemberPanel));
            this.dgvDimension = new System.Windows.Forms.DataGridView();
            this.clDimension = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clMembers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rbUnprotectAllow = new System.Windows.Forms.RadioButton();
            this.rbProtectBlock = new System.Windows.Forms.RadioButton();
            this.lblProtectUnprotect = new System.Windows.Forms.Label();
            this.lblNumDims = new System.Windows.Forms.Label();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnDiscard = new System.Windows.Forms.Button();
            this.PanelTreeView = new System.Windows.Forms.Panel();
            this.Panel4 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblNumMembers = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gbProtectMembers = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDimension)).BeginInit();
            this.Panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gbProtectMembers.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvDimension
            // 
            this.dgvDimension.AllowUserToAddRows = false;
            this.dgvDimension.AllowUserToDeleteRows = false;
            this.dgvDimension.AllowUserToResizeRows = false;
            this.dgvDimension.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvDimension.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvDimension.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvDimension.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDimension.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clDimension,
            this.clMembers});
            resources.ApplyResources(this.dgvDimension, "dgvDimension");
            this.dgvDimension.MultiSelect = false;
            this.dgvDimension.Name = "dgvDimension";
            this.dgvDimension.ReadOnly = true;
            this.dgvDimension.RowHeadersVisible = false;
            this.dgvDimension.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDimension.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDimension_RowEnter);
            // 
            // clDimension
            // 
            this.clDimension.FillWeight = 0.5833333F;
            resources.ApplyResources(this.clDimension, "clDimension");
            this.clDimension.Name = "clDimension";
            this.clDimension.ReadOnly = true;
            // 
            // clMembers
            // 
            this.clMembers.FillWeight = 1.416667F;
            resources.ApplyResources(this.clMembers, "clMembers");
            this.clMembers.Name = "clMembers";
            this.clMembers.ReadOnly = true;
            // 
            // rbUnprotectAllow
            // 
            resources.ApplyResources(this.rbUnprotectAllow, "rbUnprotectAllow");
            this.rbUnprotectAllow.Name = "rbUnprotectAllow";
            // 
            // rbProtectBlock
            // 
            resources.ApplyResources(this.rbProtectBlock, "rbProtectBlock");
            this.rbProtectBlock.Checked = true;
            this.rbProtectBlock.Name = "rbProtectBlock";
            this.rbProtectBlock.TabStop = true;
            this.rbProtectBlock.CheckedChanged += new System.EventHandler(this.rbProtect_CheckedChanged);
            // 
            // lblProtectUnprotect
            // 
            resources.ApplyResources(this.lblProtectUnprotect, "lblProtectUnprotect");
            this.lblProtectUnprotect.Name = "lblProtectUnprotect";
            // 
            // lblNumDims
            // 
            resources.ApplyResources(this.lblNumDims, "lblNumDims");
            this.lblNumDims.MinimumSize = new System.Drawing.Size(80, 20);
            this.lblNumDims.Name = "lblNumDims";
            // 
            // btnDone
            // 
            resources.ApplyResources(this.btnDone, "btnDone");
            this.btnDone.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnDone.Name = "btnDone";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnDiscard
            // 
            resources.ApplyResources(this.btnDiscard, "btnDiscard");
            this.btnDiscard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDiscard.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // PanelTreeView
            // 
            this.PanelTreeView.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.PanelTreeView, "PanelTreeView");
            this.PanelTreeView.Name = "PanelTreeView";
            // 
            // Panel4
            // 
            resources.ApplyResources(this.Panel4, "Panel4");
            this.Panel4.Controls.Add(this.btnHelp);
            this.Panel4.Controls.Add(this.lblNumMembers);
            this.Panel4.Controls.Add(this.btnDone);
            this.Panel4.Controls.Add(this.btnDiscard);
            this.Panel4.Name = "Panel4";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblNumMembers
            // 
            resources.ApplyResources(this.lblNumMembers, "lblNumMembers");
            this.lblNumMembers.MinimumSize = new System.Drawing.Size(185, 23);
            this.lblNumMembers.Name = "lblNumMembers";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbProtectMembers);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.PanelTreeView);
            // 
            // gbProtectMembers
            // 
            this.gbProtectMembers.Controls.Add(this.dgvDimension);
            this.gbProtectMembers.Controls.Add(this.rbUnprotectAllow);
            this.gbProtectMembers.Controls.Add(this.rbProtectBlock);
            this.gbProtectMembers.Controls.Add(this.lblProtectUnprotect);
            this.gbProtectMembers.Controls.Add(this.lblNumDims);
            resources.ApplyResources(this.gbProtectMembers, "gbProtectMembers");
            this.gbProtectMembers.Name = "gbProtectMembers";
            this.gbProtectMembers.TabStop = false;
            // 
            // ProtectionMemberPanel
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnDiscard;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.Panel4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProtectionMemberPanel";
            this.EnabledChanged += new System.EventHandler(this.ProtectionMemberPanel2_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDimension)).EndInit();
            this.Panel4.ResumeLayout(false);
            this.Panel4.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gbProtectMembers.ResumeLayout(false);
            this.gbProtectMembers.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbProtectMembers;
        private System.Windows.Forms.Label lblNumMembers;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Button btnDiscard;
        private System.Windows.Forms.RadioButton rbUnprotectAllow;
        private System.Windows.Forms.RadioButton rbProtectBlock;
        private System.Windows.Forms.Panel PanelTreeView;
        private System.Windows.Forms.Panel Panel4;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblProtectUnprotect;
        private System.Windows.Forms.Label lblNumDims;
        private System.Windows.Forms.DataGridView dgvDimension;
        private System.Windows.Forms.DataGridViewTextBoxColumn clDimension;
        private System.Windows.Forms.DataGridViewTextBoxColumn clMembers;
        private System.Windows.Forms.Button btnHelp;
    }
}
