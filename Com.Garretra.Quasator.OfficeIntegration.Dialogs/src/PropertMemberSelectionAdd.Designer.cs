namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    partial class PropertMemberSelectionAdd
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertMemberSelectionAdd));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.operationPanel = new System.Windows.Forms.SplitContainer();
            this.itemsSelectedL = new System.Windows.Forms.Label();
            this.numItemsL = new System.Windows.Forms.Label();
            this.moveLeft = new System.Windows.Forms.Button();
            this.moveRight = new System.Windows.Forms.Button();
            this.selectedNoItemsLabel = new System.Windows.Forms.Label();
            this.chosenPropertiesLV = new System.Windows.Forms.ListBox();
            this.addButton = new System.Windows.Forms.Button();
            this.chosenPropertiesLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.operatorCB = new System.Windows.Forms.ComboBox();
            this.propertiesCB = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.okPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.propertyUpdatedLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.propertyOperatorPanelTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.operationPanel)).BeginInit();
            this.operationPanel.Panel2.SuspendLayout();
            this.operationPanel.SuspendLayout();
            this.okPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.propertyOperatorPanelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.operationPanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.moveLeft);
            this.splitContainer1.Panel2.Controls.Add(this.moveRight);
            this.splitContainer1.Panel2.Controls.Add(this.selectedNoItemsLabel);
            this.splitContainer1.Panel2.Controls.Add(this.chosenPropertiesLV);
            this.splitContainer1.Panel2.Controls.Add(this.addButton);
            this.splitContainer1.Panel2.Controls.Add(this.chosenPropertiesLabel);
            this.splitContainer1.TabStop = false;
            // 
            // operationPanel
            // 
            resources.ApplyResources(this.operationPanel, "operationPanel");
            this.operationPanel.Name = "operationPanel";
            // 
            // operationPanel.Panel2
            // 
            this.operationPanel.Panel2.Controls.Add(this.itemsSelectedL);
            this.operationPanel.Panel2.Controls.Add(this.numItemsL);
            this.operationPanel.TabStop = false;
            // 
            // itemsSelectedL
            // 
            resources.ApplyResources(this.itemsSelectedL, "itemsSelectedL");
            this.itemsSelectedL.Name = "itemsSelectedL";
            // 
            // numItemsL
            // 
            resources.ApplyResources(this.numItemsL, "numItemsL");
            this.numItemsL.Name = "numItemsL";
            // 
            // moveLeft
            // 
            resources.ApplyResources(this.moveLeft, "moveLeft");
            this.moveLeft.Name = "moveLeft";
            this.moveLeft.Click += new System.EventHandler(this.buttonMoveLeft_Click);
            // 
            // moveRight
            // 
            resources.ApplyResources(this.moveRight, "moveRight");
            this.moveRight.Name = "moveRight";
            this.moveRight.Click += new System.EventHandler(this.moveRight_Click);
            // 
            // selectedNoItemsLabel
            // 
            resources.ApplyResources(this.selectedNoItemsLabel, "selectedNoItemsLabel");
            this.selectedNoItemsLabel.Name = "selectedNoItemsLabel";
            // 
            // chosenPropertiesLV
            // 
            this.chosenPropertiesLV.AllowDrop = true;
            resources.ApplyResources(this.chosenPropertiesLV, "chosenPropertiesLV");
            this.chosenPropertiesLV.FormattingEnabled = true;
            this.chosenPropertiesLV.Name = "chosenPropertiesLV";
            this.chosenPropertiesLV.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.chosenPropertiesLV.DragDrop += new System.Windows.Forms.DragEventHandler(this.chosenPropertiesLV_DragDrop);
            this.chosenPropertiesLV.DragEnter += new System.Windows.Forms.DragEventHandler(this.chosenPropertiesLV_DragEnter);
            this.chosenPropertiesLV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chosenPropertiesLV_MouseDown);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // chosenPropertiesLabel
            // 
            resources.ApplyResources(this.chosenPropertiesLabel, "chosenPropertiesLabel");
            this.chosenPropertiesLabel.Name = "chosenPropertiesLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // operatorCB
            // 
            resources.ApplyResources(this.operatorCB, "operatorCB");
            this.operatorCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operatorCB.FormattingEnabled = true;
            this.operatorCB.Name = "operatorCB";
            this.operatorCB.SelectedIndexChanged += new System.EventHandler(this.operatorCB_SelectedIndexChanged);
            // 
            // propertiesCB
            // 
            resources.ApplyResources(this.propertiesCB, "propertiesCB");
            this.propertiesCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.propertiesCB.FormattingEnabled = true;
            this.propertiesCB.Name = "propertiesCB";
            this.propertiesCB.SelectedIndexChanged += new System.EventHandler(this.propertiesCB_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // okPanel
            // 
            this.okPanel.Controls.Add(this.pictureBox1);
            this.okPanel.Controls.Add(this.propertyUpdatedLabel);
            this.okPanel.Controls.Add(this.closeButton);
            resources.ApplyResources(this.okPanel, "okPanel");
            this.okPanel.Name = "okPanel";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // propertyUpdatedLabel
            // 
            resources.ApplyResources(this.propertyUpdatedLabel, "propertyUpdatedLabel");
            this.propertyUpdatedLabel.Name = "propertyUpdatedLabel";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Metadata.gif");
            // 
            // propertyOperatorPanelTop
            // 
            this.propertyOperatorPanelTop.Controls.Add(this.propertiesCB);
            this.propertyOperatorPanelTop.Controls.Add(this.label2);
            this.propertyOperatorPanelTop.Controls.Add(this.label1);
            this.propertyOperatorPanelTop.Controls.Add(this.operatorCB);
            resources.ApplyResources(this.propertyOperatorPanelTop, "propertyOperatorPanelTop");
            this.propertyOperatorPanelTop.Name = "propertyOperatorPanelTop";
            // 
            // PropertMemberSelectionAdd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.propertyOperatorPanelTop);
            this.Controls.Add(this.okPanel);
            this.Name = "PropertMemberSelectionAdd";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.operationPanel.Panel2.ResumeLayout(false);
            this.operationPanel.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.operationPanel)).EndInit();
            this.operationPanel.ResumeLayout(false);
            this.okPanel.ResumeLayout(false);
            this.okPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.propertyOperatorPanelTop.ResumeLayout(false);
            this.propertyOperatorPanelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox operatorCB;
        private System.Windows.Forms.ComboBox propertiesCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel okPanel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label chosenPropertiesLabel;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.ListBox chosenPropertiesLV;
        private System.Windows.Forms.Label selectedNoItemsLabel;
        private System.Windows.Forms.SplitContainer operationPanel;
        private System.Windows.Forms.Label itemsSelectedL;
        private System.Windows.Forms.Label numItemsL;
        private System.Windows.Forms.Label propertyUpdatedLabel;
        private System.Windows.Forms.Button moveRight;
        private System.Windows.Forms.Button moveLeft;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel propertyOperatorPanelTop;
    }
}
