namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs {
    partial class MemberDataSelector {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberDataSelector));
            this.panel1 = new System.Windows.Forms.Panel();
            this._treeViewMembers = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this._includeDescendantsCB = new System.Windows.Forms.CheckBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.lblDim = new System.Windows.Forms.Label();
            this.cbDimType = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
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
            // panel1
            // 
            this.panel1.Controls.Add(this._treeViewMembers);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _treeViewMembers
            // 
            this._treeViewMembers.CheckBoxes = true;
            resources.ApplyResources(this._treeViewMembers, "_treeViewMembers");
            this._treeViewMembers.HideSelection = false;
            this._treeViewMembers.ImageList = this.ilMemberDimensions;
            this._treeViewMembers.Name = "_treeViewMembers";
            this._treeViewMembers.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this._treeViewMembers_BeforeCheck);
            this._treeViewMembers.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMembers_AfterCheck);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnCheckAll);
            this.panel3.Controls.Add(this._includeDescendantsCB);
            this.panel3.Controls.Add(this.btnFind);
            this.panel3.Controls.Add(this.btnClearAll);
            this.panel3.Controls.Add(this.lblDim);
            this.panel3.Controls.Add(this.cbDimType);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // btnCheckAll
            // 
            resources.ApplyResources(this.btnCheckAll, "btnCheckAll");
            this.btnCheckAll.Name = "btnCheckAll";
            this.toolTip1.SetToolTip(this.btnCheckAll, resources.GetString("btnCheckAll.ToolTip"));
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // _includeDescendantsCB
            // 
            resources.ApplyResources(this._includeDescendantsCB, "_includeDescendantsCB");
            this._includeDescendantsCB.Name = "_includeDescendantsCB";
            this._includeDescendantsCB.UseVisualStyleBackColor = true;
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.toolTip1.SetToolTip(this.btnFind, resources.GetString("btnFind.ToolTip"));
            this.btnFind.Click += new System.EventHandler(this.Click_ButtonFind);
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.toolTip1.SetToolTip(this.btnClearAll, resources.GetString("btnClearAll.ToolTip"));
            this.btnClearAll.Click += new System.EventHandler(this.Click_ClearAll);
            // 
            // lblDim
            // 
            resources.ApplyResources(this.lblDim, "lblDim");
            this.lblDim.Name = "lblDim";
            // 
            // cbDimType
            // 
            this.cbDimType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDimType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDimType.FormattingEnabled = true;
            resources.ApplyResources(this.cbDimType, "cbDimType");
            this.cbDimType.Name = "cbDimType";
            this.cbDimType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawItem_cbDim);
            this.cbDimType.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged_cbDim);
            // 
            // MemberDataSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "MemberDataSelector";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Label lblDim;
        private System.Windows.Forms.ComboBox cbDimType;
        private System.Windows.Forms.TreeView _treeViewMembers;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox _includeDescendantsCB;
        private System.Windows.Forms.Button btnCheckAll;
        private System.Windows.Forms.ToolTip toolTip1;

    }
}
