/*
 * Sends a search text and two checkbox options to a FindSourceInterface, which moves to a matching
 * member and reports whether it found one. After a successful search the Find button is relabelled
 * with the translated Find Next text. Editing the text puts the original label back. A failed
 * search shows a message box built from the Translate strings. The Close button hands the search
 * text to an owning MemberBrowser.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// Dialog for finding a member by text.
	/// </summary>
	public class FindDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox _bCase;
		private System.Windows.Forms.Button _bFind;
		private System.Windows.Forms.TextBox _text;
		private System.Windows.Forms.Label _label1;
		private System.Windows.Forms.Button _bClose;
		private System.Windows.Forms.CheckBox _bWhole;
		private System.Resources.ResourceManager _rmT;
		private System.Windows.Forms.RichTextBox _RTF;

		/// <summary>
		/// Can be null, and then Find does nothing.
		/// </summary>
		private FindSourceInterface _findSource = null;

		public FindDialog(FindSourceInterface findSource)
		{
            _findSource = findSource;

			InitializeComponent();

			// Reads the Translate resources, which supply the Find Next label.
			this._rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
		}


		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindDialog));
			this._text = new System.Windows.Forms.TextBox();
			this._label1 = new System.Windows.Forms.Label();
			this._bFind = new System.Windows.Forms.Button();
			this._bClose = new System.Windows.Forms.Button();
			this._bCase = new System.Windows.Forms.CheckBox();
			this._bWhole = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// _text
			// 
			resources.ApplyResources(this._text, "_text");
			this._text.Name = "_text";
			this._text.TextChanged += new System.EventHandler(this._text_TextChanged);
			// 
			// _label1
			// 
			resources.ApplyResources(this._label1, "_label1");
			this._label1.Name = "_label1";
			// 
			// _bFind
			// 
			resources.ApplyResources(this._bFind, "_bFind");
			this._bFind.Name = "_bFind";
			this._bFind.Click += new System.EventHandler(this._bFind_Click);
			// 
			// _bClose
			// 
			this._bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._bClose, "_bClose");
			this._bClose.Name = "_bClose";
			this._bClose.Click += new System.EventHandler(this._bClose_Click);
			// 
			// _bCase
			// 
			resources.ApplyResources(this._bCase, "_bCase");
			this._bCase.Name = "_bCase";
			// 
			// _bWhole
			// 
			resources.ApplyResources(this._bWhole, "_bWhole");
			this._bWhole.Name = "_bWhole";
			// 
			// FindDialog
			// 
			this.AcceptButton = this._bFind;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._bClose;
			this.Controls.Add(this._bWhole);
			this.Controls.Add(this._bCase);
			this.Controls.Add(this._bClose);
			this.Controls.Add(this._bFind);
			this.Controls.Add(this._label1);
			this.Controls.Add(this._text);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		/// <summary>
		/// Plain get/set of a RichTextBox reference supplied by the caller.
		/// </summary>
		public RichTextBox TextControl
		{
			get
			{
				return this._RTF;
			}
			set
			{
				this._RTF = value;
			}
		}
		private void OnFind(object sender, EventArgs e)
		{
			if (_findSource == null)
				return;

			bool wholeWord = this._bWhole.Checked;
			bool matchCase = !this._bCase.Checked;

			if (!_findSource.goToMember(this._text.Text, wholeWord, matchCase))
				AppMessageBox.Show(ResMgr.GetString("FMSFindMsg"), ResMgr.GetString("FMSFindError"));

		}

		private void OnUpdateFind(object sender, EventArgs e)
		{
		}

		private void _bClose_Click(object sender, EventArgs e)
		{
			ReturnFieldValue();
			Close();
		}

		private void _bFind_Click(object sender, EventArgs e)
		{
			ResourceManager _rm = new System.Resources.ResourceManager(typeof(FindDialog));
			if (_findSource == null)
				return;

			bool wholeWord = this._bWhole.Checked;
			bool matchCase = !this._bCase.Checked;

			// goToMember gets the text and both options. When it returns false a message box
			// appears and the button label is left unchanged.
			if (!_findSource.goToMember(this._text.Text, wholeWord, matchCase))
			{
				AppMessageBox.Show(ResMgr.GetString("FMSFindMsg"), ResMgr.GetString("FMSFindError"));
				return;
			}

			this._bFind.Text = _rmT.GetString("FMSFindNext");
		}

		private void _text_TextChanged(object sender, System.EventArgs e)
		{
			ResourceManager _rm = new System.Resources.ResourceManager(typeof(FindDialog));

			// Restores the label for _bFind from the form's own resources, undoing the Find Next
			// text set after a successful search.
			this._bFind.Text = _rm.GetString("_bFind.Text");
		}

		private void _text_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Static, so every instance shares it. It loads the same Translate resources as _rmT, from
		/// the executing assembly.
		/// </summary>
		public static System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate",System.Reflection.Assembly.GetExecutingAssembly());

		public void ReturnFieldValue()
		{
			// Only a MemberBrowser owner receives the text, and only when the text is non-empty.
			// An empty box therefore leaves the browser's previous findWord in place.
			if (this.Owner is MemberBrowser)
			{
				MemberBrowser memBrowser = (MemberBrowser)this.Owner;

				if (this._text.Text != "") 
				{
					memBrowser.findWord = this._text.Text;
				}
			}
		}
	}
}
