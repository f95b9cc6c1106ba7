namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    partial class GlobalPropertiesPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalPropertiesPanel));
            this.reportScope = new System.Windows.Forms.RadioButton();
            this.cycleScope = new System.Windows.Forms.RadioButton();
            this.removeAllComments = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dontAllowComments = new System.Windows.Forms.RadioButton();
            this.allowComments = new System.Windows.Forms.RadioButton();
            this.cbRefreshActiveOnly = new System.Windows.Forms.CheckBox();
            this.cbAllowFormEntryForecasting = new System.Windows.Forms.CheckBox();
            this.cbManwriteback = new System.Windows.Forms.CheckBox();
            this.cbAllowFormEntryAnalyticsChangeSTP = new System.Windows.Forms.CheckBox();
            this.nmUpDownIntellTime = new System.Windows.Forms.NumericUpDown();
            this.lbIntellTime = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmUpDownIntellTime)).BeginInit();
            this.SuspendLayout();
            // 
            // reportScope
            // 
            resources.ApplyResources(this.reportScope, "reportScope");
            this.reportScope.Name = "reportScope";
            this.reportScope.TabStop = true;
            this.reportScope.UseVisualStyleBackColor = true;
            // 
            // cycleScope
            // 
            resources.ApplyResources(this.cycleScope, "cycleScope");
            this.cycleScope.Name = "cycleScope";
            this.cycleScope.TabStop = true;
            this.cycleScope.UseVisualStyleBackColor = true;
            // 
            // removeAllComments
            // 
            resources.ApplyResources(this.removeAllComments, "removeAllComments");
            this.removeAllComments.Name = "removeAllComments";
            this.removeAllComments.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.dontAllowComments);
            this.groupBox1.Controls.Add(this.allowComments);
            this.groupBox1.Controls.Add(this.removeAllComments);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.reportScope);
            this.panel1.Controls.Add(this.cycleScope);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dontAllowComments
            // 
            resources.ApplyResources(this.dontAllowComments, "dontAllowComments");
            this.dontAllowComments.Name = "dontAllowComments";
            this.dontAllowComments.TabStop = true;
            this.dontAllowComments.UseVisualStyleBackColor = true;
            // 
            // allowComments
            // 
            resources.ApplyResources(this.allowComments, "allowComments");
            this.allowComments.Name = "allowComments";
            this.allowComments.TabStop = true;
            this.allowComments.UseVisualStyleBackColor = true;
            this.allowComments.CheckedChanged += new System.EventHandler(this.allowComments_CheckedChanged);
            // 
            // cbRefreshActiveOnly
            // 
            resources.ApplyResources(this.cbRefreshActiveOnly, "cbRefreshActiveOnly");
            this.cbRefreshActiveOnly.Checked = true;
            this.cbRefreshActiveOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRefreshActiveOnly.Name = "cbRefreshActiveOnly";
            this.cbRefreshActiveOnly.UseVisualStyleBackColor = true;
            // 
            // cbAllowFormEntryForecasting
            // 
            resources.ApplyResources(this.cbAllowFormEntryForecasting, "cbAllowFormEntryForecasting");
            this.cbAllowFormEntryForecasting.Name = "cbAllowFormEntryForecasting";
            this.cbAllowFormEntryForecasting.UseVisualStyleBackColor = true;
            // 
            // cbManwriteback
            // 
            resources.ApplyResources(this.cbManwriteback, "cbManwriteback");
            this.cbManwriteback.Name = "cbManwriteback";
            this.cbManwriteback.UseVisualStyleBackColor = true;
            this.cbManwriteback.CheckedChanged += new System.EventHandler(this.cbManwriteback_CheckedChanged);
            // 
            // cbAllowFormEntryAnalyticsChangeSTP
            // 
            resources.ApplyResources(this.cbAllowFormEntryAnalyticsChangeSTP, "cbAllowFormEntryAnalyticsChangeSTP");
            this.cbAllowFormEntryAnalyticsChangeSTP.Name = "cbAllowFormEntryAnalyticsChangeSTP";
            this.cbAllowFormEntryAnalyticsChangeSTP.UseVisualStyleBackColor = true;
            // 
            // nmUpDownIntellTime
            // 
            resources.ApplyResources(this.nmUpDownIntellTime, "nmUpDownIntellTime");
            this.nmUpDownIntellTime.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.nmUpDownIntellTime.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nmUpDownIntellTime.Name = "nmUpDownIntellTime";
            this.nmUpDownIntellTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lbIntellTime
            // 
            resources.ApplyResources(this.lbIntellTime, "lbIntellTime");
            this.lbIntellTime.Name = "lbIntellTime";
            // 
            // GlobalPropertiesPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbIntellTime);
            this.Controls.Add(this.nmUpDownIntellTime);
            this.Controls.Add(this.cbAllowFormEntryAnalyticsChangeSTP);
            this.Controls.Add(this.cbManwriteback);
            this.Controls.Add(this.cbAllowFormEntryForecasting);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbRefreshActiveOnly);
            this.Name = "GlobalPropertiesPanel";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmUpDownIntellTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton reportScope;
        private System.Windows.Forms.RadioButton cycleScope;
        private System.Windows.Forms.CheckBox removeAllComments;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton dontAllowComments;
        private System.Windows.Forms.RadioButton allowComments;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbRefreshActiveOnly;
        private System.Windows.Forms.CheckBox cbAllowFormEntryForecasting;
        private System.Windows.Forms.CheckBox cbManwriteback;
        private System.Windows.Forms.CheckBox cbAllowFormEntryAnalyticsChangeSTP;
        private System.Windows.Forms.NumericUpDown nmUpDownIntellTime;
        private System.Windows.Forms.Label lbIntellTime;
    }
}
