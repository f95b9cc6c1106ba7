/*
 * Filters keystrokes so only digits and a few number-related characters reach the text. The
 * KeyPress handler wired up in InitializeComponent does the check, using the current culture's
 * currency separators.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// Text box that accepts only numeric input.
	/// </summary>
	public class DoubleTextBox : System.Windows.Forms.TextBox
	{
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Default constructor
		/// </summary>
		public DoubleTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DoubleTextBox_KeyPress);

		}
		

		private void DoubleTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Passing false for useUserOverride gives the culture's default separators and ignores
			// changes the user made in Windows regional settings.
			System.Globalization.CultureInfo currentCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name, false);
			char[] decimals = currentCulture.NumberFormat.CurrencyDecimalSeparator.ToCharArray();
			char[] groups = currentCulture.NumberFormat.CurrencyGroupSeparator.ToCharArray();
			

			ArrayList allowedChars = new ArrayList();


			// A decimal separator is accepted only when the box has text that does not yet contain
			// it. With '.', the text "12" accepts '.', but "12.5" and an empty box reject it. Only
			// the whole text is checked, not the caret position or selection.
			foreach (char i in decimals)
			{
				if ((this.Text.IndexOf(i) == -1)  && (this.Text.Length >0))
				{
					allowedChars.Add(i);
				}	
			}		
			

			foreach(char i in groups)
			{
				allowedChars.Add(i);
			}

			allowedChars.Add((char)8); //backspace
			// A minus sign is accepted while the text has none, wherever the caret is.
			if (this.Text.IndexOf('-') == -1)
				allowedChars.Add('-');

			// Setting Handled drops the keystroke. Digits are judged by char.IsDigit.
			if (!char.IsDigit(e.KeyChar) && !allowedChars.Contains(e.KeyChar))
			{
				e.Handled=true;
			}

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
