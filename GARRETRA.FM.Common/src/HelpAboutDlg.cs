/*
 * Builds a small fixed, centred About dialog in code, with two public labels the caller fills in
 * before showing it and one OK button that closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The About box: a legend line and a version line, filled in by OfficeMenuBase.HelpAbout.
	/// </summary>
	public class HelpAboutDlg : Form
	{
		public Label label1;
		public Label label2;
		private Button btnOK;

		public HelpAboutDlg()
		{
			label1 = new Label();
			label2 = new Label();
			btnOK = new Button();
			SuspendLayout();
			label1.SetBounds(12, 12, 360, 40);
			label2.SetBounds(12, 58, 360, 40);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(297, 104, 75, 23);
			AcceptButton = btnOK;
			// Enter and Esc both press OK, so closing the dialog by keyboard always yields
			// DialogResult.OK.
			CancelButton = btnOK;
			ClientSize = new Size(384, 139);
			Controls.AddRange(new Control[] { label1, label2, btnOK });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
		}
	}
}
