/*
 * Builds a fixed-size modal dialog entirely in code, with name and description boxes and OK and
 * Cancel buttons. The caller shows it, checks the DialogResult, and then reads FolderName and
 * FolderDescription. The caption and labels come from the Translate resources, and the button
 * texts reuse the Logon strings.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace GARRETRA.FM.Common
{
	/// <summary>Asks for the name and description of a new content folder.</summary>
	public class CreateFolder : Form
	{
		/// <summary>
		/// Reads strings from the resources tied to the Translate type; GetString gives null for a
		/// missing key, which leaves that control's text empty.
		/// </summary>
		private readonly ResourceManager m_Rm = new ResourceManager(typeof(Translate));
		private Label lblName;
		private TextBox txtName;
		private Label lblDescription;
		private TextBox txtDescription;
		private Button btnOK;
		private Button btnCancel;

		public CreateFolder()
		{
			lblName = new Label();
			txtName = new TextBox();
			lblDescription = new Label();
			txtDescription = new TextBox();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			lblName.Text = m_Rm.GetString("CreateFolder.Name");
			lblName.SetBounds(12, 15, 90, 20);
			txtName.SetBounds(108, 12, 260, 20);
			lblDescription.Text = m_Rm.GetString("CreateFolder.Description");
			lblDescription.SetBounds(12, 45, 90, 20);
			// Multiline, so the description can hold line breaks; FolderDescription returns it
			// unchanged.
			txtDescription.Multiline = true;
			txtDescription.SetBounds(108, 42, 260, 60);
			btnOK.Text = m_Rm.GetString("Logon.OK");
			// A button with a DialogResult closes the modal form with that result; AcceptButton
			// and CancelButton bind Enter and Esc to these buttons.
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(212, 112, 75, 23);
			btnCancel.Text = m_Rm.GetString("Logon.Cancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(293, 112, 75, 23);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(380, 147);
			Controls.AddRange(new Control[] { lblName, txtName, lblDescription, txtDescription, btnOK, btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = m_Rm.GetString("CreateFolder.Caption");
			ResumeLayout(false);
		}

		public string FolderName
		{
			// Trim strips surrounding whitespace, so "  Sales " gives "Sales"; a name made only of
			// spaces comes back as an empty string, and this form does not reject it.
			get { return txtName.Text.Trim(); }
		}

		public string FolderDescription
		{
			get { return txtDescription.Text; }
		}
	}
}
