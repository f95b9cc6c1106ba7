/*
 * Shows a modal dialog for publishing the current document to a server folder. The user picks a
 * folder or an existing item, and enters a name and a description. On Load the dialog reads the
 * last folder from the registry, loads the tree, restores the saved state, then pre-fills values
 * from the document's properties. On Save it checks the name, then asks the content manager
 * service whether the folder already holds content with that name and type, and may prompt to
 * overwrite. It stores the found document ID, parent folder ID and content type for the caller to
 * read after the dialog closes. The dialog size and last folder are kept in a static field shared
 * by every instance, and the folder is also written to the registry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using GARRETRA.Shared.AddIn;
using System.Collections.Generic;
using System.Resources;

namespace GARRETRA.FM.Common
{
	public class PublishDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used for every localized message shown by this dialog except the document-manager read
		/// error.
		/// </summary>
		private static System.Resources.ResourceManager _rmT = new System.Resources.ResourceManager(typeof(Translate));
        /// <summary>
        /// Chooses the help topic that btnHelp_Click opens.
        /// </summary>
        private PublishDialogType publishDialogType;

		#region Class Declarations... included for clarity
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtDescription;
		private ContentTree treeDoc;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chkAllowRefresh;
		private System.Windows.Forms.Label lblSaveIn;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnNewFolder;
		#endregion
		/// <summary>
		/// Remembers the dialog's size and last folder between showings; PublishDlg holds one
		/// instance in a static field.
		/// </summary>
		private class DialogState
		{
			private int mWidth;
			private int mHeight;
			private string mServer;
			private string mRepository;
			/// <summary>
			/// Full tree path of the last selected node, built with the tree's PathSeparator; it
			/// may end in an item rather than a folder.
			/// </summary>
			private string mFolderPath;
			/// <summary>
			/// Like FolderPath but with an item's last segment removed, so it always ends at a
			/// folder; only SaveDialogState sets it.
			/// </summary>
			private string mFoldersOnly;

			public int Width
			{
				get { return mWidth; }
				set { mWidth = value; }
			}

			public int Height
			{
				get { return mHeight; }
				set { mHeight = value; }
			}

			public string Server
			{
				get { return mServer; }
				set { mServer = value; }
			}

			public string Repository
			{
				get { return mRepository; }
				set { mRepository = value; }
			}

			public string FolderPath
			{
				get { return mFolderPath; }
				set { mFolderPath = value; }
			}

			public string FoldersOnly
			{
				get { return mFoldersOnly; }
				set { mFoldersOnly = value; }
			}
		}

		// Member Variables
		private bool _writeableFolder = false;
		/// <summary>
		/// When true the length limit for names is 55 bytes instead of 32; only setDynamicReport
		/// sets it.
		/// </summary>
		private bool _dynamicReport = false;
		/// <summary>
		/// Static, so the size and folder chosen in one dialog carry over to the next one opened in
		/// the same process.
		/// </summary>
		private static PublishDlg.DialogState _dlgState = null;
		private int _fileFormat = Constants.Excel_2003_File_Format_xls_C;
		private OfficeControllerBase.FileType _fileType;
		private static System.Resources.ResourceManager _resources = new System.Resources.ResourceManager(typeof(Translate));
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Cleared when the user chooses the "don't ask again" answer in PublishReportExists; after
		/// that, every overwrite check passes without a prompt.
		/// </summary>
		private bool _showOverwrite = true;
		/// <summary>
		/// Appended to the typed name unless the name already ends with it; when empty, names are
		/// left as typed.
		/// </summary>
		private string _validExtension = "";
		private Boolean _promptOnOverwrite = true;
		/// <summary>
		/// Holds the existing document ID and content type found by verifyDocumentID; it stays
		/// empty until that succeeds.
		/// </summary>
		private DocIDContentType _docIDContentType = new DocIDContentType();
		private string _invalidCharacterSet = "";
		/// <summary>
		/// Substrings that make a name invalid; setIMAPReport appends more to it.
		/// </summary>
		private List<string> _invalidStringList = new List<string>();
		private string _parentFolderID = "";
		private string _contentType = "";
        private System.Windows.Forms.ToolTip newFolderToolTip;
        private Button btnHelp;

		/*
		 * Constructor
		 */
        public PublishDlg(PublishDialogType publishDialogType)
		{
			// InitializeComponent must run first because the tooltip and controls used below are
			// created there.
			InitializeComponent();

			_invalidCharacterSet = _rmT.GetString("InvalidFileChar");
            this.newFolderToolTip.SetToolTip(this.btnNewFolder, _rmT.GetString("NewFolderToolTip"));

			// These are the characters Windows does not allow in file names.
			_invalidStringList.Add("*");
			_invalidStringList.Add(":");
			_invalidStringList.Add("/");
			_invalidStringList.Add("\\");
			_invalidStringList.Add("?");
			_invalidStringList.Add("<");
			_invalidStringList.Add(">");
			_invalidStringList.Add("\"");
			_invalidStringList.Add("|");

            this.publishDialogType = publishDialogType;
		}

		protected override void Dispose(bool disposing)
		{
            // components owns the tooltip; the other controls are disposed through the form's
            // Controls collection by base.Dispose.
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDlg));
            this.lblSaveIn = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnNewFolder = new System.Windows.Forms.Button();
            this.chkAllowRefresh = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.newFolderToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.treeDoc = new GARRETRA.FM.Common.ContentTree();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSaveIn
            // 
            resources.ApplyResources(this.lblSaveIn, "lblSaveIn");
            this.lblSaveIn.Name = "lblSaveIn";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnHelp);
            this.panel3.Controls.Add(this.btnNewFolder);
            this.panel3.Controls.Add(this.chkAllowRefresh);
            this.panel3.Controls.Add(this.treeDoc);
            this.panel3.Controls.Add(this.txtDescription);
            this.panel3.Controls.Add(this.txtName);
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.lblSaveIn);
            this.panel3.Controls.Add(this.lblDescription);
            this.panel3.Controls.Add(this.lblName);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnNewFolder
            // 
            resources.ApplyResources(this.btnNewFolder, "btnNewFolder");
            this.btnNewFolder.Name = "btnNewFolder";
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // chkAllowRefresh
            // 
            resources.ApplyResources(this.chkAllowRefresh, "chkAllowRefresh");
            this.chkAllowRefresh.Checked = true;
            this.chkAllowRefresh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllowRefresh.Name = "chkAllowRefresh";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // treeDoc
            // 
            resources.ApplyResources(this.treeDoc, "treeDoc");
            this.treeDoc.fileType = OfficeControllerBase.FileType.EXCEL;
            this.treeDoc.HideSelection = false;
            this.treeDoc.IncludeContents = true;
            this.treeDoc.isDynamic = false;
            this.treeDoc.ItemHeight = 16;
            this.treeDoc.Name = "treeDoc";
            this.treeDoc.Sorted = true;
            this.treeDoc.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeDoc_BeforeExpand);
            this.treeDoc.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDoc_AfterSelect);
            // 
            // PublishDlg
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishDlg";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PublishDlg_Load);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/*
		 * EVENT HANDLING... 
		 */
		private void PublishDlg_Load(object sender, System.EventArgs e)
		{
			// The order matters: ReadRegistry fills _dlgState.FolderPath, which RestoreDialogState
			// looks up in the tree it has just loaded.
			ReadRegistry();
			// FullPath strings stored in the registry and in document properties are built with
			// this one-character separator, so it must be set before any node is looked up by
			// path; the public path getters later replace it with a forward slash.
			treeDoc.PathSeparator = new string('ÿ', 1);
			treeDoc.IncludeContents = true;
			RestoreDialogState();

			// Runs after the restore, so a folder stored in the document overrides the remembered
			// one; if that path is not found, SelectedNode becomes null and the fallback below
			// picks the first root.
			PrefillDocumentProperties();

			// Default to the first folder if there is nothing selected.
			if (treeDoc.SelectedNode == null && treeDoc.Nodes.Count > 0)
			{
				treeDoc.SelectedNode = treeDoc.Nodes[0];
			}

		}

		private void btnOK_Click(System.Object sender, System.EventArgs e)
		{
			// Set first so that passing every check closes the form with OK; each failure resets
			// it to None, which keeps the modal form open. That reset also overrides the Retry or
			// Cancel that verifyDocumentID may set.
			this.DialogResult = DialogResult.OK;

			// Validation and the existence check both use the name with its extension, e.g. "Q1"
			// becomes "Q1.xls" when _validExtension is ".xls".
			string fileName = addExtenstionToFileName();

			if (!validateFileName(fileName, true))
			{
				this.DialogResult = DialogResult.None;
				return;
			}

			if (!verifyDocumentID(fileName, _promptOnOverwrite, null))
			{
				this.DialogResult = DialogResult.None;
				return;
			}
			// The state is saved only after both checks pass, so getFilePath and the registry
			// reflect the accepted folder.
			SaveDialogState();
			Close();
		}

		/// <summary>
		/// "Sales" with ".xls" gives "Sales.xls"; "Sales.xls" is returned unchanged; with an empty
		/// extension EndsWith is always true, so the text comes back as typed.
		/// </summary>
		private string addExtenstionToFileName()
		{
			string fileName = txtName.Text;
			if (!fileName.EndsWith(_validExtension))
			{
				fileName = fileName + _validExtension;
			}
			return fileName;
		}

		/* Get the metadata folder from the selected node
		 *  - if a folder node is selected then use that
		 *  - if folder is not selected then get the parent of that node
		 */
		internal ContentTree.NodeData getDataForCurrentTreeNode()
		{
			// Requires a selected node. For an item node it returns the parent's data, so the
			// result names the folder to search or write into; a node with a null Tag yields null.
			ContentTree.NodeData data = (ContentTree.NodeData)treeDoc.SelectedNode.Tag;

			if (data != null && data.type != Constants.MetaType_Folder)
			{
				data = (ContentTree.NodeData)treeDoc.SelectedNode.Parent.Tag;
			}
			return data;
		}

		/// <summary>
		/// Asks with a Yes/No prompt; a server error is logged, shown to the user, and counts as
		/// "not ok" (false).
		/// </summary>
		public bool okToOverwrite(string fileName, string contentType)
		{
			try
			{
				ContentTree.NodeData data = getDataForCurrentTreeNode();
				
				return okToOverwrite(data, fileName, true,contentType,false);
			}
			catch (Exception e)
			{
				CommonGlobal.TraceException(e, e.Message, CommonGlobal.DebugMessageLevel.Error);
				AppMessageBox.Show(_rmT.GetString("ServerError"), null);
			}

			return false;
		}

		/// <summary>
		/// Asks with the PublishReportExists dialog, which offers a "don't ask again" answer;
		/// unlike okToOverwrite, a server error here is shown and then returns true.
		/// </summary>
		public bool okToOverwriteYesToAll(string fileName, string contentType)
		{
			try
			{
				ContentTree.NodeData data = getDataForCurrentTreeNode();

				return okToOverwrite(data, fileName, true, contentType, true);
			}
			catch (Exception e)
			{
				CommonGlobal.TraceException(e, e.Message, CommonGlobal.DebugMessageLevel.Error);
				AppMessageBox.Show(_rmT.GetString("ServerError"), null);
			}

			return true;
		}

		/* Verifies that the current SelectedNode is a folder that can be written to
		 * Determines if a file with the passed in name exits and than determines what document id to use
		 *  - sets the document id, parentFolderId, contentType for reuse
		 *  
		 *  - Returns true if the FileName is reusable
		 *  - returns false otherwise
		 */
		
		public bool verifyDocumentID(string fileName, bool prompt, string contentType)
		{
			try
			{
				// With no selection nodeData is null, so the overwrite check passes and the else
				// branch below rejects the call with a message.
				TreeNode node = treeDoc.SelectedNode;

				ContentTree.NodeData nodeData = node != null ? getDataForCurrentTreeNode() : null;

				if (!okToOverwrite(nodeData, fileName, prompt, contentType, false))
				{
					// Retry tells a caller using closeReason that the user should pick again.
					this.DialogResult = DialogResult.Retry;
					return false;
				}

				if (node != null)
				{
					// This runs a second server query for the same folder, and stores the match
					// (or an empty pair) for documentID and existingContentType.
					_docIDContentType = getDocumentIdContentType(nodeData, fileName, contentType);
					_parentFolderID = nodeData.ID;

					// The content type is the one for the configured file type, not the type of
					// any existing match.
					_contentType = Addin.Instance.AppController.MetadataType(_fileType);
				}
				else
				{
					AppMessageBox.Show(_rmT.GetString("SelectWritable"), null);
					this.DialogResult = DialogResult.Retry;
					return false;
				}
			}
			catch (Exception e)
			{
				CommonGlobal.TraceException(e, e.Message, CommonGlobal.DebugMessageLevel.Error);
				AppMessageBox.Show(_rmT.GetString("ServerError"), null);
				this.DialogResult = DialogResult.Retry;
				return false;
			}

			return true;
		}

		/* if the folder has no content of the passed in type with the passed in name 
		 *  - return true
		 * call function to determine if ok to overwrite
		 */
		private bool okToOverwrite(ContentTree.NodeData data, string filename, bool prompt,string contentType,Boolean yesToAll)
		{
			// With no folder data or name there is nothing to compare against, so the name counts
			// as free.
			if (data == null || filename == null)
			{
				CommonGlobal.DebugMessage("data and filename are null", CommonGlobal.DebugMessageLevel.Info);
				return true;
			}

			if (_showOverwrite == false)
			{
				return true;
			}

			bool okToOverwrite = true;
			string docID = "";

			// When no item matches, the returned object carries no document ID; a null ID passes,
			// an empty ID skips both prompts.
			DocIDContentType contentTypeWithReports = getDocumentIdContentType(data, filename,contentType);
			if (contentTypeWithReports != null)
			{
				docID = contentTypeWithReports.documentID;
			}

			if (docID == null)
				return true;

            // Yes overwrites only this item; OK overwrites and turns off later prompts on this
            // instance; Cancel refuses. Any other result leaves okToOverwrite true.
            if (!docID.Equals("") && prompt == true && yesToAll == true)
            {
                PublishReportExists dialog = new PublishReportExists(filename);

                dialog.ShowDialog();
                if (dialog.DialogResult == DialogResult.Yes)
                {
                    okToOverwrite = true;
                }
                else if (dialog.DialogResult == DialogResult.OK)
                {
                    _showOverwrite = false;
                    okToOverwrite = true;
                }
                else if (dialog.DialogResult == DialogResult.Cancel)
                {
                    okToOverwrite = false;
                }
            }
            else if (!docID.Equals("") && prompt == true)
            {
                if (AppMessageBox.Show(string.Format(_rmT.GetString("Msg.Prompt.OverwriteDAVFile"),
                        filename), _rmT.GetString("Msg.Prompt.Caption.OverwriteDAVFile"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    // Also marks the dialog result as Cancel for callers that read closeReason.
                    this.DialogResult = DialogResult.Cancel;
                    okToOverwrite = false;
                }
            }

			return okToOverwrite;
		}

		private DocIDContentType getDocumentIdContentType(ContentTree.NodeData data, string fileName, string contentType)
		{
			DocIDContentType docIDContentType = new DocIDContentType();

			string contentTypeWithReports = "";
			// With no explicit type the request filter is the file type's metadata type listed
			// twice with a comma, e.g. "T,T".
			if (contentType != null)
				contentTypeWithReports = contentType;
			else
				contentTypeWithReports = Addin.Instance.AppController.MetadataType(_fileType) + "," + Addin.Instance.AppController.MetadataType(_fileType);

			GARRETRA.FM.Common.FMContentManagerService.getFolderContentsRequest folderContentsParam = new GARRETRA.FM.Common.FMContentManagerService.getFolderContentsRequest();
			folderContentsParam.id = data.GUID;
			folderContentsParam.types = contentTypeWithReports;
			GARRETRA.FM.Common.FMContentManagerService.DetailedContentTO[] contentInformation = Addin.Server().ServerInformation.getContentManagerService().getFolderContents(folderContentsParam);

			string type1, type2;
			if (contentType != null)
			{
				type1 = contentType;
				type2 = contentType;
			}
			else
			{
				type1 = Addin.Instance.AppController.MetadataType(_fileType);
				type2 = Addin.Instance.AppController.MetadataType(_fileType);
			}
			// The name match ignores case and the type must match exactly; the first hit wins. For
			// example, "q1.xls" on the server matches "Q1.xls" typed by the user.
			foreach (GARRETRA.FM.Common.FMContentManagerService.DetailedContentTO detailedContent in contentInformation)
				if (String.Compare(detailedContent.name, fileName, true) == 0)
					if (detailedContent.type == type1 || detailedContent.type == type2)
					{
						docIDContentType.documentID = detailedContent.guid;
						docIDContentType.contentType = detailedContent.type;
						break;
					}
			return docIDContentType;
		}

		/// <summary>
		/// The name and description are filled only when the name box is still empty, so a name
		/// given through setFileName before showing is kept. For each value the prefixed property
		/// is read first, then the unprefixed one.
		/// </summary>
		private void PrefillDocumentProperties()
		{
			string value = "";

			// Reload the existing name and description.
			if (txtName.Text.Length <= 0)
			{
				// Try the GARRETRA. tag first
				value = Addin.Instance.AppController.GetProperty(true, Constants.DocProp_GARRETRAName);

				// If nothing there, try the unprefixed tag.
				if (value.Length == 0)
					value = Addin.Instance.AppController.GetProperty(false, Constants.DocProp_Name);

				txtName.Text = value;

				// Try the GARRETRA. tag first
				value = Addin.Instance.AppController.GetProperty(true, Constants.DocProp_GARRETRADescription);

				// If nothing there, try the unprefixed tag.
				if (value.Length == 0)
					value = Addin.Instance.AppController.GetProperty(false, Constants.DocProp_Description);

				txtDescription.Text = value;
			}

			// Locate the folder within the treeview.
			value = Addin.Instance.AppController.GetProperty(true, Constants.DocProp_GARRETRAFolder);

			// An empty property leaves the selection made by RestoreDialogState.
			if (value.Length != 0)
			{
				treeDoc.SelectedNode = treeDoc.FindNodeByPath(treeDoc.Nodes, value);
			}
		}

		/*
		 * Save Document properties
		 */
		public void SaveDocumentProperties()
		{
			// Requires a selected node. The folder is stored as a FullPath with the tree's
			// separator, which PrefillDocumentProperties later hands to FindNodeByPath.
			Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRAName, txtName.Text);
			Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRADescription, txtDescription.Text);
			Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRAFolder, treeDoc.SelectedNode.FullPath);
			Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRAServer, Addin.Server().ServerInformation.getHostName());
			Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRAPort, Addin.Server().ServerInformation.getPort().ToString());

			// Stored as "1" or "0" because document properties are written as strings here.
			if (Addin.Server().ServerInformation.getSecure())
			{
				Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRASecure, "1");
			}
			else
			{
				Addin.Instance.AppController.SetProperty(true, Constants.DocProp_GARRETRASecure, "0");
			}
		}

		private void SaveDialogState()
		{
			if (_dlgState == null)
			{
				_dlgState = new PublishDlg.DialogState();
			}
			_dlgState.Width = this.Width;
			_dlgState.Height = this.Height;

			_dlgState.FolderPath = treeDoc.SelectedNode.FullPath;
			string fullPath = treeDoc.SelectedNode.FullPath;
			// For an item such as "Shared<sep>Q1.xls" the last segment is cut, leaving "Shared"; a
			// folder path is kept whole.
			if (treeDoc.SelectedNode.Tag != null && ((ContentTree.NodeData)(treeDoc.SelectedNode.Tag)).type != Constants.MetaType_Folder)
			{
				int i = fullPath.LastIndexOf(treeDoc.PathSeparator);
				fullPath = fullPath.Remove(i);
			}
			_dlgState.FoldersOnly = fullPath;

			// Opened for writing, and created if missing; only the repository and full folder path
			// are persisted, while the size stays in memory.
			RegistryKey sfmKey = Registry.CurrentUser.OpenSubKey(Constants.RegKeyRoot, true);
			if (sfmKey == null)
			{
				sfmKey = Registry.CurrentUser.CreateSubKey(Constants.RegKeyRoot);
			}

			if (sfmKey != null)
			{
				sfmKey.SetValue(Constants.RegKeyPublishRepository, _dlgState.Repository);
				sfmKey.SetValue(Constants.RegKeyPublishFolder, _dlgState.FolderPath);
				sfmKey.Close();
			}
		}

		/*============================
		 * Valid length
		 */
		private bool isValidLength(string fileName)
		{
			if (fileName == null)
			{
				// Not logging.  This is page flow condition
				return false;
			}
			// The limit is in bytes of the system's default ANSI code page, so characters from a
			// multi-byte code page use up the limit faster than single-byte ones.
			int maxNumOfByte;
			if (_dynamicReport == true)
			{
				maxNumOfByte = 55;
			}
			else
			{
				maxNumOfByte = 32;
			}
			try
			{
				// An empty name fails, as does any name whose byte count exceeds the limit, e.g. a
				// 33-byte name when the limit is 32.
				return (fileName.Length > 0 && System.Text.Encoding.GetEncoding(0).GetByteCount(fileName) <= maxNumOfByte);
			}
			catch (Exception e)
			{
				CommonGlobal.TraceException(e, "", CommonGlobal.DebugMessageLevel.Error);
				return false;
			}
		}

		/*==========================
		 * Determine if file name is valid
		 */
		private bool isValidFileName(string fileName)
		{
			if (fileName == null)
			{
				// Not logging.  This is page flow condition
				return false;
			}

			// Any listed substring anywhere in the name rejects it; the check is case-sensitive
			// containment.
			foreach (string invalidChar in _invalidStringList)
			{
				if (fileName.Contains(invalidChar))
				{
					return false;
				}
			}
			return true;
		}

		/*===========================
		 * Restore state of dialog from registry..
		 * Repopulate ALL last selected contnet and folder values
		 */
		private void RestoreDialogState()
		{
			// The tree is rebuilt from the server on every Load, so node objects from an earlier
			// showing are never reused.
			treeDoc.Nodes.Clear();

			if (!treeDoc.LoadData())
			{
				AppMessageBox.Show(_resources.GetString("Msg.Error.DocMgrRead"),
					  _resources.GetString("Msg.Error.Caption.DocMgrRead"),
					  MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			if (_dlgState != null)
			{
				this.Width = _dlgState.Width;
				this.Height = _dlgState.Height;

				// If the saved path is no longer present, the first root is selected instead; the
				// selected node is expanded so its contents are loaded and visible.
				if (_dlgState.FolderPath != "")
				{
					treeDoc.SelectedNode = treeDoc.FindNodeByPath(treeDoc.Nodes, _dlgState.FolderPath);
					if (treeDoc.SelectedNode == null && treeDoc.Nodes.Count > 0)
						treeDoc.SelectedNode = treeDoc.Nodes[0];
					if (treeDoc.SelectedNode != null)
						treeDoc.SelectedNode.Expand();
				}
			}
		}

		/*==============================
		 * Parse the URL path using the path separator
		 */
		private string ParseDocumentURIPath(ref string path)
		{
			// The string is split at the last server URL separator: "Reports<sep>Q1" returns "Q1"
			// and leaves path "Reports". A separator at index 0 empties path; a trailing separator
			// returns an empty name; with no separator the whole string is the name and path
			// becomes "".
			string name = "";

			try
			{
				int sep = path.LastIndexOf(Constants.Server_URL_PathSeparator);
				if (sep != -1)
				{
					if (path.Length > sep + 1)
					{
						name = path.Substring(sep + 1);
					}
					else
					{
						name = "";
					}

					if (sep > 0)
					{
						path = path.Substring(0, sep);
					}
					else
					{
						path = "";
					}
				}
				else
				{
					name = path;
					path = "";
				}
			}
			catch (Exception e)
			{
				CommonGlobal.TraceException(e, "", CommonGlobal.DebugMessageLevel.Error);
			}
			return name;
		}

		private void ReadRegistry()
		{
			RegistryKey sfmKey = Registry.CurrentUser.OpenSubKey(Constants.RegKeyRoot, true);
			if (sfmKey == null)
			{
				sfmKey = Registry.CurrentUser.CreateSubKey(Constants.RegKeyRoot);
			}
			if (sfmKey != null)
			{
				// On first use the state takes the form's designer size, so RestoreDialogState
				// leaves the size unchanged.
				if (_dlgState == null)
				{
					_dlgState = new PublishDlg.DialogState();
					_dlgState.Width = this.Width;
					_dlgState.Height = this.Height;
				}
				// Missing values read as "", which RestoreDialogState treats as "no remembered
				// folder".
				_dlgState.Repository = sfmKey.GetValue(Constants.RegKeyPublishRepository, "").ToString();
				_dlgState.FolderPath = sfmKey.GetValue(Constants.RegKeyPublishFolder, "").ToString();
				sfmKey.Close();
			}		// end sfmKey != null
		}			// end ReadRegistry

		private void txtName_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void btnNewFolder_Click(object sender, System.EventArgs e)
		{
			ResourceManager resources = new ResourceManager(typeof(Translate));
			TreeNode selectedNode = treeDoc.SelectedNode;
			// Does nothing without a selected node; a selected node's Tag must be NodeData. For an
			// item, the new folder is created in the item's parent.
			if (selectedNode != null && ((ContentTree.NodeData)selectedNode.Tag).type != Constants.MetaType_Folder)
			{
				selectedNode = treeDoc.SelectedNode.Parent;
			}

			if (selectedNode != null)
			{

				CreateFolder createFolder = new CreateFolder();

				if (createFolder.ShowDialog(this) == DialogResult.OK && createFolder.FolderName.Length > 0)
				{

					if (!isFolderNameValid(createFolder.FolderName))
					{
						AppMessageBox.Show(resources.GetString("msg.error.foldernameinvalidspaces"), resources.GetString("msg.error.caption.folderexists"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}

					// Duplicate names are compared ignoring case, so "Reports" and "REPORTS"
					// clash.
					if (selectedNode.Nodes.Count > 0)
					{
						for (int i = 0; i < selectedNode.Nodes.Count; i++)
						{
							if (selectedNode.Nodes[i].Text.ToUpper() == createFolder.FolderName.ToUpper())
							{
								AppMessageBox.Show(resources.GetString("msg.error.folderexists"), resources.GetString("msg.error.caption.folderexists"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return;
							}
						}
					}

					try
					{
						// Tag holds folder data here, because an item selection was replaced by
						// its parent above.
						ContentTree.NodeData childData = (ContentTree.NodeData)selectedNode.Tag;

						GARRETRA.FM.Common.FMContentManagerService.createFolderRequest createFolderParam = new GARRETRA.FM.Common.FMContentManagerService.createFolderRequest();
						createFolderParam.parentGUID = childData.ID;
						createFolderParam.name = createFolder.FolderName;
						createFolderParam.description = createFolder.FolderDescription;
						Addin.Server().ServerInformation.getContentManagerService().createFolder(createFolderParam);
					}
					catch (Exception ex)
					{
						// A failed create is only logged; the tree is still reloaded and the new
						// folder simply will not be found.
						CommonGlobal.TraceException(ex, "", CommonGlobal.DebugMessageLevel.Error);
					}

					// The path is captured before the reload because clearing the tree discards
					// selectedNode; BeginUpdate/EndUpdate hide the rebuild from the screen.
					string path = selectedNode.FullPath;
					treeDoc.BeginUpdate();
					treeDoc.Nodes.Clear();
					treeDoc.LoadData();
					treeDoc.SelectedNode = treeDoc.FindNodeByPath(treeDoc.Nodes, path);
					if (treeDoc.SelectedNode != null)
					{
						treeDoc.SelectedNode.Expand();

						for (int i = 0; i < treeDoc.SelectedNode.Nodes.Count; i++)
						{
							TreeNode node = treeDoc.SelectedNode.Nodes[i];
							// This exact-case match selects the newly created folder so the user
							// can save straight into it.
							if (node.Text == createFolder.FolderName)
							{
								treeDoc.SelectedNode = node;
								break;
							}
						}
					}
					treeDoc.EndUpdate();
				}
			}
		}

		private bool isFolderNameValid(string name)
		{
			// Names with leading or trailing whitespace are rejected, e.g. " Data" or "Data ".
			if (name.Trim().Length != name.Length)
				return false;
			return true;
		}

		private void treeDoc_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = treeDoc.SelectedNode;

			// Reset before the checks so that an item of another type, or a failed permission
			// query, leaves the New Folder button disabled.
			_writeableFolder = false;
			if (node != null)
			{
				bool writeableFolder = false;
				ContentTree.NodeData data = (ContentTree.NodeData)node.Tag;
				// A folder's own permission is checked; the server permission name is
				// "WriteMemberMetadata".
				if (data.type == Constants.MetaType_Folder)
				{
					try
					{
						ContentTree.NodeData childData = (ContentTree.NodeData)node.Tag;
						
						GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedRequest permissionParam = new GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedRequest();
						permissionParam.GUID = childData.GUID;
						permissionParam.permission = "WriteMemberMetadata";
						GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedResponse permission = Addin.Server().ServerInformation.getContentManagerService().isPermissionGranted(permissionParam);
						
						writeableFolder = permission.permissionGranted;
					}
					catch (Exception ex)
					{
						CommonGlobal.TraceException(ex, "", CommonGlobal.DebugMessageLevel.Error);
					}
				}
				else if (data.type == Addin.Instance.AppController.MetadataType(_fileType) || data.type == Addin.Instance.AppController.MetadataType(_fileType))
				{
					// This way, name can be inputed/changed when replace file in the folder.
					txtName.Text = node.Text;

					char[] splitArray = new char[1];
					splitArray[0] = Convert.ToChar("\n");
					// Splitting on "\n" turns the stored description into separate TextBox lines.
					txtDescription.Lines = data.Description.Split(splitArray);

					try
					{
						// For an item the write permission comes from its containing folder.
						ContentTree.NodeData childData = (ContentTree.NodeData)node.Parent.Tag;
						
						GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedRequest permissionParam = new GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedRequest();
						permissionParam.GUID = childData.GUID;
						permissionParam.permission = "WriteMemberMetadata";
						GARRETRA.FM.Common.FMContentManagerService.isPermissionGrantedResponse permission = Addin.Server().ServerInformation.getContentManagerService().isPermissionGranted(permissionParam);

						writeableFolder = permission.permissionGranted;
					}
					catch (Exception ex)
					{
						CommonGlobal.TraceException(ex, "", CommonGlobal.DebugMessageLevel.Error);
					}

				}
				_writeableFolder = writeableFolder;
				btnNewFolder.Enabled = _writeableFolder;
			}
		}

		private void treeDoc_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
		    // Children are loaded when a node is expanded rather than all at once.
		    treeDoc.LoadFolderContents(e.Node);
		}
		
		private void txtDescription_TextChanged(object sender, System.EventArgs e)
		{

		}
		
		/**
		* Show the dialog.
		*/
		public void showDialog()
		{
			this.ShowDialog();
		}
		
		/**
		* Returns the reason the dialog was closed
		*/
		public DialogResult closeReason()
		{
			return this.DialogResult;
		}
		
		/**
		* Returns the repository the document should be stored in.
		*/
		public string repository()
		{
			// Returns "" before any state exists; otherwise the value read from the registry.
			string repos = "";
			if (_dlgState != null)
			{
				repos = _dlgState.Repository;
			}
			return repos;
		}
		
		/**
		* Returns the file path component of the document location.
		*/
		public string fileNameWithFolderPath()
		{
			// Depends on _dlgState, so call after the dialog has loaded. If the chosen path
			// already ends with the file name, e.g. "Shared/Q1.xls", it is returned as is.
			System.String name = _dlgState.FolderPath.Replace(treeDoc.PathSeparator, Constants.ForwardSlash_C);
			string fileName = addExtenstionToFileName();
			if (name.EndsWith(fileName))
			{
				return name;
			}
			else
			{
				// check for file extension
				int pos = name.LastIndexOf(Constants.Server_URL_PathSeparator);
				string shortPath = name;

				// When the path ends with the extension, an item with another name was selected,
				// so its segment is dropped. For example, "Shared/Old.xls" with file "New.xls"
				// gives "Shared" plus the separator plus "New.xls".
				if ((_validExtension != null && _validExtension.Length > 0) && 
                    name.EndsWith(_validExtension))
				{
					shortPath = name.Substring(0, pos);
				}
				else
				{
					shortPath = name;
				}

				return shortPath + Constants.Server_URL_PathSeparator + fileName;
			}			
		}

		/**
		* Returns the folder path component of the document location.
		*/
		public string folderPath()
		{
			// Uses the same rules as fileNameWithFolderPath but returns only the folder part,
			// unless the path already ends with the file name.
			System.String name = _dlgState.FolderPath.Replace(treeDoc.PathSeparator, Constants.ForwardSlash_C);
			string fileName = addExtenstionToFileName();
			if (name.EndsWith(fileName))
			{
				return name;
			}
			else
			{
				// check for file extension
				int pos = name.LastIndexOf(Constants.Server_URL_PathSeparator);
				string shortPath = name;

				if ((_validExtension != null && _validExtension.Length > 0) && 
                    name.EndsWith(_validExtension))
				{
					shortPath = name.Substring(0, pos);
				}
				else
				{
					shortPath = name;
				}

				return shortPath;
			}			
		}

		public string defaultFolder()
		{
			if (treeDoc == null)
			{
				return "";
			}
			else
			{
				try
				{
					// Returns the name of the first folder the tree reports, or "" when there are
					// none or the lookup throws.
					GARRETRA.FM.Common.FMContentManagerService.FolderTO[] folders = treeDoc.getFolders();
					if (folders != null && folders.Length > 0)
						return folders[0].name;
				}
				catch (Exception e)
				{
					CommonGlobal.TraceException(e, "Cannot retrieve default folder", CommonGlobal.DebugMessageLevel.Error);
					return "";
				}
				return "";
			}
		}
		
		public string getParentFolderID()
		{
			// Set only by a successful verifyDocumentID; "" until then.
			return this.parentFolderID;
		}

		/**
		* Sets the filename property of the dialog..
		* This is useful for VDM and other dialogs that want to
		* use a common look-n-feel
		*/
		public void setFileName(string filenm)
		{
			txtName.Text = filenm;
		}

		/**
		* Validates the name part of the document location.
		*/
		public bool validateFileName(string fileName, Boolean displayAlertMessage)
		{
			// Dont check extension - only the content
			if (_fileType != OfficeControllerBase.FileType.IMAP)
				fileName = (fileName != null && fileName.LastIndexOf(".") != -1) ? fileName.Substring(0, fileName.LastIndexOf(".")) : fileName;

			bool validFileName = isValidFileName(fileName);
			bool validLength = isValidLength(fileName);

			if (displayAlertMessage == false)
			{
				// Without alerts both checks run and the result is their conjunction, with nothing
				// shown to the user.
				return validFileName & validLength;
			}
			else
			{

				if (!validFileName)
				{
					AppMessageBox.Show(_invalidCharacterSet, null);
					return false;
				}
				else if (!validLength)
				{
					// The number shown in the message is 55 for dynamic reports; otherwise it is
					// 32 on a single-byte code page and 16 on any other.
					int maxBytesNumber = _dynamicReport == true ? 55 : 
						System.Text.Encoding.GetEncoding(0).IsSingleByte == true ? 32 : 16;
					AppMessageBox.Show(string.Format(_rmT.GetString("InvalidLength"),maxBytesNumber.ToString()), null);
					return false;
				}

				return true;
			}
		}

		public string getFileName()
		{
			return addExtenstionToFileName();
		}

		/**
		* Returns the file path (without the file name) of the document location.
		*/
		public string getFilePath()
		{
			// FoldersOnly is set only by SaveDialogState, so this is meaningful after a successful
			// Save.
			return _dlgState.FoldersOnly.Replace(treeDoc.PathSeparator, Constants.ForwardSlash_C);
		}

		/**
		* Returns the description part of the document location.
		*/
		public string description()
		{
			return txtDescription.Text;
		}
		public string documentID
		{
			// Empty until verifyDocumentID finds an existing item with the same name and type.
			get { return _docIDContentType.documentID; }
		}
		public string existingContentType
		{
			get 
			{
				string docType = "";
				// Returns "" when no pair is stored; otherwise the type of the matched item, which
				// may differ from contentType.
				if (_docIDContentType != null)
				{
					docType = _docIDContentType.contentType;
				}
				return docType;
			}
		}
		public string parentFolderID
		{
			get { return _parentFolderID; }
		}
		public string contentType
		{
			get { return _contentType; }
		}

		/**
		* Returns whether the document should automatically be kept current
		*/
		public bool allowRefresh()
		{
			return this.chkAllowRefresh.Checked;
		}

		/*
		 * Replace the text on the Save button from Save to OK
		 */
		public void changeSaveToOK()
		{
			btnSave.Text = _rmT.GetString("Ok");
		}
		
		/*
		 * Change text of title bar to "Publish Report"
		 */
		public void changeTitleToPublishReport()
		{
			this.Text = _rmT.GetString("PublishReport");
		}
		 
		/*
		 * Removes the AllowRefresh CheckBox from the dialog...
		 */
		public void removeCheckAllowRefresh()
		{
			this.chkAllowRefresh.Visible = false;
		}
		
		public void setDynamicReport()
		{
			// Raises the name limit to 55 bytes and switches the tree and content type to Excel;
			// call before showing so the tree loads with these settings.
			_dynamicReport = true;
            treeDoc.isDynamic = _dynamicReport;
			_fileType = OfficeControllerBase.FileType.EXCEL;
			_contentType = Addin.Instance.AppController.MetadataType(_fileType);
			treeDoc.fileType = _fileType;
		}

		public void setIMAPReport(string dialogTitle)
		{
			this.Text = dialogTitle;
			chkAllowRefresh.Checked = false;
			chkAllowRefresh.Enabled = false;
			chkAllowRefresh.Visible = false;
			_dynamicReport = false;
			// The tree is put in dynamic mode, but _dynamicReport stays false, so names are still
			// limited to 32 bytes.
			treeDoc.isDynamic = true;
			_fileType = OfficeControllerBase.FileType.IMAP;
			_contentType = Addin.Instance.AppController.MetadataType(_fileType);
			treeDoc.fileType = _fileType;

			// Invalid char list
			_invalidCharacterSet = _rmT.GetString("IMAPInvalidFileChar");
			// These are added on top of the base list; calling this twice only adds duplicate
			// entries, which does not change the result.
			_invalidStringList.Add(" ");
			_invalidStringList.Add("-");
			_invalidStringList.Add("'");
			_invalidStringList.Add("`");
			_invalidStringList.Add(".");
			_invalidStringList.Add("[");
			_invalidStringList.Add("]");
			_invalidStringList.Add("{");
			_invalidStringList.Add("}");
			_invalidStringList.Add("^");
			_invalidStringList.Add("@");
			_invalidStringList.Add("~");
		}

		public void setFileFormat(int fileFormat)
		{
			_fileFormat = fileFormat;
		}
		
		public int getFileFormat()
		{
			return _fileFormat;
		}

		public void setSrxReport()
		{
			// Call before showing: the tree type and content type set here drive the listing, the
			// overwrite lookup and the type checks in AfterSelect.
			_fileType = OfficeControllerBase.FileType.SRX;
			treeDoc.fileType = _fileType;
			_contentType = Addin.Instance.AppController.MetadataType(_fileType);
		}
		public void setPdfReport()
		{
			// Switches to PDF, with the same timing rule as setSrxReport.
			_fileType = OfficeControllerBase.FileType.PDF;
			_contentType = Addin.Instance.AppController.MetadataType(_fileType);
			treeDoc.fileType = _fileType;
		}

		public void setExcelStaticReport()
		{
			// Switches to static Excel, with the same timing rule as setSrxReport.
			_fileType = OfficeControllerBase.FileType.EXCELSTATIC;
			treeDoc.fileType = _fileType;
			_contentType = Addin.Instance.AppController.MetadataType(_fileType);
		}
		public void setValidExtension(string validExtension)
		{
			_validExtension = validExtension;
		}

		public void overwritePrompt(Boolean promptForOverwrite)
		{
			// When false, an existing item with the same name is accepted without any prompt when
			// Save is pressed.
			_promptOnOverwrite = promptForOverwrite;
		}

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Any other dialog type gives an empty topic, so only the help file prefix and
            // extension are joined.
            string helpTopic = publishDialogType == PublishDialogType.InformationMap
                ? Constants.HelpTopic_PublishInformationMap
                : publishDialogType == PublishDialogType.SelectFolder ? Constants.HelpTopic_PublishSelectFolder : string.Empty;
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + helpTopic + Constants.HelpFile_Extension);
        }
    }
}
