/*
 * Lets the user rename a supplemental detail and, outside HCM mode, edit its description. The
 * constructor stores the old values, fills the text boxes and picks which controls show. Clearing
 * the name disables OK. Clicking OK copies the box texts into the _new fields, which the caller
 * reads through getNewName, getNewDesc, nameChanged and desChanged once the dialog has closed. In
 * FM provider mode the dialog asks the server for the detail's scope and shows a translated
 * description of it. ContentPathInfo, declared alongside, is a plain holder for a path with its
 * parent folder id, document id and document type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// Dialog for editing the name and description of a supplemental detail.
	/// </summary>
	public class EditSupplementalDetailDialog : System.Windows.Forms.Form
	{

		/// <summary>
		/// The _new fields stay null until OK is clicked. The _old fields keep the constructor
		/// arguments for the change checks.
		/// </summary>
		private string _newDescription, _oldDescription;
		private string _newName, _oldName;
		private string _detailCode;

		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
        private Label lblDetailScope;
        private View.Book _book;

		private Button btnOK;
		private Button btnCancel;
		private bool _isHCM;
		private bool _isFMProvider;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region ------------ Disposal Method ------------ 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ------------ Windows Form Designer generated code ------------
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSupplementalDetailDialog));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
            this.lblDetailScope = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Clicked);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Clicked);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblDetailScope
            // 
            resources.ApplyResources(this.lblDetailScope, "lblDetailScope");
            this.lblDetailScope.Name = "lblDetailScope";
            // 
            // EditSupplementalDetailDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblDetailScope);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSupplementalDetailDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		#region ------------ Public Members ----------------
		/// <summary>
		/// DialogResult is preset to Cancel, so any close other than OK reports Cancel.
		/// setInitialText must run after InitializeComponent because it writes into the boxes
		/// created there. book is used only in FM provider mode, to reach the server.
		/// </summary>
		public EditSupplementalDetailDialog(string code, string oldName, string oldDescription, bool isHCM, bool isFMProvider, View.Book book)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_detailCode = code;
			_oldName = oldName;
			_oldDescription = oldDescription;
			_isHCM = isHCM;
			_isFMProvider = isFMProvider;
            _book = book;

            setInitialText();
			this.DialogResult = DialogResult.Cancel;
			setComponentVisibility();
		}

		public string getNewDesc()
		{
			return _newDescription;
		}

		public string getNewName()
		{
			return _newName;
		}

		public bool nameChanged()
		{
			// Uses string equality. If OK was never pressed, _newName is null, so any non-null old
			// name counts as changed. Read it only after an OK result.
			if (_newName != _oldName)
				return true;
			return false;
		}

		public bool desChanged()
		{
			if (_newDescription != _oldDescription)
				return true;
			return false;
		}
		#endregion

			#region ------------ Private Members ---------------

			private void setInitialText()
		{
			this.txtDescription.Text = _oldDescription;
			this.txtName.Text = _oldName;
		}

		private void setComponentVisibility()
		{
			// HCM mode wins: the description is hidden and the scope lookup is skipped, even when
			// isFMProvider is also true.
			if (_isHCM)
			{
				this.txtDescription.Enabled = false;
				this.txtDescription.Visible = false;
				this.lblDescription.Visible = false;
				return;
			}
			else if (_isFMProvider)
			{
                System.Resources.ResourceManager rMan = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
                lblDetailScope.Visible = true;
                Model.FMExcelService.FMExcelServiceInterface svc = _book.serverProvider.getFMExcelService();
                SupplementalDetailsScope scope = SupplementalDetailsScope.Global;
                // If the service call throws, the failure is logged at Info level and the label
                // keeps the text applied from resources.
                try
                {
                    Model.FMExcelService.getSupplementalScopeForDetailRequest request = new Model.FMExcelService.getSupplementalScopeForDetailRequest();
                    request.detailCode = _detailCode;
                    scope = (SupplementalDetailsScope)svc.getSupplementalScopeForDetail(request).scope;
                    // The key is built from the enum name. A scope of Global gives
                    // "SupplementalDetailsScope_Global_ScopeDescription", which is looked up in
                    // the Translate resources.
                    String key = "SupplementalDetailsScope_" + Enum.GetName(typeof(SupplementalDetailsScope), scope) + "_ScopeDescription";
                    lblDetailScope.Text = rMan.GetString(key);
                }
                catch (Exception )
                {
                    Global.DebugMessage("Failed to find detail with code " + _detailCode, Global.DebugMessageLevel.Info);
                }
			}
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			// A name that is empty or only whitespace disables OK, so the dialog cannot be
			// accepted with a blank name.
			if (txtName.Text.Trim().Length == 0)
			{
				this.btnOK.Enabled = false;
				return;
			}
			this.btnOK.Enabled = true;
		}

		#region ------------ Event Handlers --------------------
		private void btnOK_Clicked(object sender, EventArgs e)
		{
			// OK is set here because the designer gives this button DialogResult Cancel. The texts
			// are captured now so they stay readable after the form closes.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			this._newDescription = txtDescription.Text;
			this._newName = txtName.Text;
		}

		private void btnCancel_Clicked	(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		#endregion
		#endregion
	}

    /// <summary>
    /// Class to hold the parent folder ID, document ID and document type for the document
    /// whose path is the string pathString.
    /// </summary>
    public class ContentPathInfo
    {
        public string pathString;
        public string parentFolderId;
        public string documentId;
        public string docType;

        /// <summary>
        /// Stores the four values unchanged. Nothing here checks them.
        /// </summary>
        public ContentPathInfo(string pathString,
            string parentFolderId, string documentId,
            string docType)
        {
            this.pathString = pathString;
            this.parentFolderId = parentFolderId;
            this.documentId = documentId;
            this.docType = docType;
        }
    }
}
