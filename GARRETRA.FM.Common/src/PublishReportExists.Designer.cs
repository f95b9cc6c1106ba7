namespace GARRETRA.FM.Common
{
    partial class PublishReportExists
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishReportExists));
            this._yesB = new System.Windows.Forms.Button();
            this._yesToAllB = new System.Windows.Forms.Button();
            this._cancelB = new System.Windows.Forms.Button();
            this._label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _yesB
            // 
            resources.ApplyResources(this._yesB, "_yesB");
            this._yesB.Name = "_yesB";
            this._yesB.UseVisualStyleBackColor = true;
            this._yesB.Click += new System.EventHandler(this._yesB_Click);
            // 
            // _yesToAllB
            // 
            resources.ApplyResources(this._yesToAllB, "_yesToAllB");
            this._yesToAllB.Name = "_yesToAllB";
            this._yesToAllB.UseVisualStyleBackColor = true;
            this._yesToAllB.Click += new System.EventHandler(this._yesToAllB_Click);
            // 
            // _cancelB
            // 
            resources.ApplyResources(this._cancelB, "_cancelB");
            this._cancelB.Name = "_cancelB";
            this._cancelB.UseVisualStyleBackColor = true;
            this._cancelB.Click += new System.EventHandler(this._cancelB_Click);
            // 
            // _label
            // 
            resources.ApplyResources(this._label, "_label");
            this._label.Name = "_label";
            // 
            // PublishReportExists
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._label);
            this.Controls.Add(this._cancelB);
            this.Controls.Add(this._yesToAllB);
            this.Controls.Add(this._yesB);
            this.Name = "PublishReportExists";
            this.Load += new System.EventHandler(this.PublishReportExists_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button _yesB;
        private System.Windows.Forms.Button _yesToAllB;
        private System.Windows.Forms.Button _cancelB;
        private System.Windows.Forms.Label _label;
    }
}
