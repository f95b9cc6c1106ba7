/*
 * A wizard page where the user picks a report format (none, short or long) and, for formats other
 * than none, a report name and folder, all of which it writes back to the ForecastWizard. When the
 * page is shown it fetches the document manager from the wizard, fills the format combo, loads the
 * saved name and location, and only then attaches its change handlers. ValidateStep and OnFinish
 * both go through validateResults, which first copies the choices into the wizard and then, unless
 * the format is none, checks the name through the document manager and checks that a location is
 * set. The location button opens the document manager's dialog for the PDF ending and splits the
 * chosen path into a base name and a folder.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    using Com.Garretra.Quasator.OfficeIntegration.Model;
    using Com.Garretra.Quasator.OfficeIntegration.View;

	/// <summary>
	/// Summary description for ForecastReportStep (is a subclass of BaseStep).
	/// </summary>
	public class ForecastReportStep : QUASATORWizards.BaseStep
	{
		/// <summary>
		/// Taken from the wizard in ShowStep and null before that, so btnLocation_Click,
		/// initNameAndLocation and the name check in validateResults all depend on ShowStep having
		/// run first.
		/// </summary>
		private DocumentManagerInterface _documentManagerInterface = null;  // need this to lauch file dialog
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblReportFormat;
		private System.Windows.Forms.ComboBox cbReportFormat;
        private System.Windows.Forms.Label lblReportName;
		private System.Windows.Forms.TextBox tbReportName;
		private System.Windows.Forms.TextBox tbLocation;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Button btnLocation;

		public ForecastReportStep()
		{
			InitializeComponent();

			this.helpDisplayTopic = Constants.HelpTopic_WizForecastReport;

            // The step's events are wired here, but the control change handlers are wired in
            // ShowStep after the fields are filled.
            this.ShowStep += new System.EventHandler(forecastReportStep_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(forecastReportStep_ValidateStep);
            // The combo is owner-drawn (DrawMode.OwnerDrawFixed in InitializeComponent), so
            // without this handler its items are not painted.
            this.cbReportFormat.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.combo_DrawItem);
        }

        private void tbLocation_TextChanged(object sender, EventArgs e)
        {
            // Re-evaluates Next whenever the folder text changes, including the change made after
            // the browse dialog.
            this.Wizard.NextEnabled = isOkToEnableNext();
        }
        private void tbReportName_TextChanged(object sender, EventArgs e)
        {
            this.Wizard.NextEnabled = isOkToEnableNext();
        }

		/// <summary>
		/// Order matters: the document manager must be fetched before initNameAndLocation uses it,
		/// and the handlers are subscribed last so that preselecting the combo and setting the
		/// texts do not run them.
		/// </summary>
		private void forecastReportStep_ShowStep(object sender, EventArgs e)
		{
            // required to enable navigation between wizard steps
            ((ForecastWizard)this.Wizard).stepInitializationComplete(Constants.ForecastReportStep);

            this.Wizard.Title  = ForecastWizard.ResMgr.GetString("ForecastReportStepTitle");
			this.Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastReportStepTitle2");
			// Back is disabled while this step is shown.
			this.Wizard.BackEnabled = false;

            this._documentManagerInterface = ((ForecastWizard)this.Wizard).DocumentManagerInterface;

            initReportFormat();
            initNameAndLocation();
            createNextStep();

            this.cbReportFormat.SelectedIndexChanged += new System.EventHandler(this.combo_SelectedIndexChanged);
            this.tbReportName.TextChanged += new System.EventHandler(this.tbReportName_TextChanged);
            this.tbLocation.TextChanged += new System.EventHandler(this.tbLocation_TextChanged);
        }

        private void combo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // DrawItem can arrive with Index -1 when there is no item to paint, and indexing Items
            // with -1 would throw.
            if (e.Index >= 0)
            {
                e.DrawBackground();
                SolidBrush brush = new SolidBrush(e.ForeColor);
                // Each item is a KeyValuePair of format and localized label, and the label is what
                // gets drawn.
                string s = ((System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>)((ComboBox)sender).Items[e.Index]).Value;
                e.Graphics.DrawString(s, this.Font, brush, e.Bounds.X, e.Bounds.Y);
                e.DrawFocusRectangle();
                brush.Dispose();
            }
        }

		/// <summary>
		/// Method:		forecastReportStep_ValidateStep
		/// Purpose:	This method is called when the user presses the Next, Finish, or Cancel button. 
		///				If the e.cancel field is set to true, the page will not change (or the wizard will not
		///				close in the case of the Cancel button.
		/// </summary>
		private void forecastReportStep_ValidateStep(object sender, CancelEventArgs e)
		{
            // A failed check cancels the page change, but the Next state is refreshed in either
            // case.
            if (!validateResults(true))
            {
                e.Cancel = true;
            }

            createNextStep();
		}

        // initReportFormat
        // Fills combo with possible report formats, the choses the default from the IM value
        private void initReportFormat()
        {
            this.cbReportFormat.DisplayMember = "Value";

            // The order of these Add calls fixes the indexes 0, 1 and 2 that the switch below
            // relies on, so reordering them means changing the SelectedIndex values too.
            this.cbReportFormat.Items.Add(new System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>(ReportFormatEnum.noneFormat, ForecastWizard.ResMgr.GetString("ForecastReportFormatNone")));
            this.cbReportFormat.Items.Add(new System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>(ReportFormatEnum.shortFormat, ForecastWizard.ResMgr.GetString("ForecastReportFormatShort")));
            this.cbReportFormat.Items.Add(new System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>(ReportFormatEnum.longFormat, ForecastWizard.ResMgr.GetString("ForecastReportFormatLong")));
            switch (((ForecastWizard)this.Wizard).ReportFormat)
            {
                case ReportFormatEnum.shortFormat:
                    this.cbReportFormat.SelectedIndex = 1;
                    break;
                case ReportFormatEnum.longFormat:
                    this.cbReportFormat.SelectedIndex = 2;
                    break;
                case ReportFormatEnum.noneFormat:
                // Unknown values are treated as none, which selects the first item and disables
                // name entry and the browse button.
                default:
                    this.cbReportFormat.SelectedIndex = 0;
                   this.tbReportName.Enabled = false;
                   this.btnLocation.Enabled = false;
                    break;
            }
        }

        private ReportFormatEnum getSelectedFormatEnum()
        {
            return ((System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>)this.cbReportFormat.SelectedItem).Key;
        }

        private string getSelectedFormat()
        {
            return ((System.Collections.Generic.KeyValuePair<ReportFormatEnum, string>)this.cbReportFormat.SelectedItem).Value;
        }

        private void initNameAndLocation()
        {
            // Reselects the saved format by matching the Key, and falls back to index 0 when no
            // item matches.
            ReportFormatEnum reportFormat = ((ForecastWizard)this.Wizard).ReportFormat;
            string reportLocation = ((ForecastWizard)this.Wizard).ReportLocation;
            // A null or empty saved location is replaced by the document manager's default folder.
            if (String.IsNullOrEmpty(reportLocation))
            {
                this.tbLocation.Text = this._documentManagerInterface.defaultFolder();
            }
            else
            {
                this.tbLocation.Text = reportLocation;
            }
            this.tbReportName.Text = ((ForecastWizard)this.Wizard).ReportName;
            foreach (System.Collections.Generic.KeyValuePair<ReportFormatEnum, string> item in this.cbReportFormat.Items)
            {
                if (item.Key == reportFormat)
                {
                    // The ComboBox finds this item by Equals, and for KeyValuePair that compares
                    // both key and value.
                    this.cbReportFormat.SelectedItem = item;
                    return;
                }
            }
            this.cbReportFormat.SelectedIndex = 0;
        }

		//
        // OnFinish function
		//
		public bool OnFinish()
		{
            // Returns true only when validateResults passes, with alert messages allowed.
            if (!validateResults(true))
            {
                return false;
            }
            return true;
        }

        private bool validateResults(bool displayAlertMessage = false)
        {
            ReportFormatEnum finalFormat;

            // The wizard is updated before any check runs, so it keeps the entered values even
            // when validation then fails. With no selection, unboxing a null SelectedItem throws,
            // and that is logged and reported as false.
            try
            {
                finalFormat = getSelectedFormatEnum();
                ((ForecastWizard)this.Wizard).ReportFormat = finalFormat;
                ((ForecastWizard)this.Wizard).ReportLocation = tbLocation.Text;
                ((ForecastWizard)this.Wizard).ReportName = tbReportName.Text;
            }
            catch (Exception exc)
            {
                Global.TraceException(exc, String.Empty, Global.DebugMessageLevel.Info);
                return false;
            }
            // The none format needs no file, so the name and location checks are skipped.
            if (finalFormat != ReportFormatEnum.noneFormat)
            {
                // Validate report name
                if (!isReportNameValid(displayAlertMessage))
                {
                    return false;
                }
                // Validate location is set
                if (!isReportLocationValid())
                {
                    return false;
                }
            }
            return true;
        }

		private void combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            ComboBox combo = (ComboBox) sender;

            // Name, folder and browse controls are enabled only for formats that produce a file.
            if (getSelectedFormatEnum() == ReportFormatEnum.noneFormat)
			{
                this.tbLocation.Enabled = false;
                this.btnLocation.Enabled = false;
                this.tbReportName.Enabled = false;
			}
			else
			{
                this.tbLocation.Enabled = true;
				this.btnLocation.Enabled = true;
                this.tbReportName.Enabled = true;
			}
            this.Wizard.NextEnabled = isOkToEnableNext();
        }

        private void createNextStep()
        {
            this.Wizard.NextEnabled = isOkToEnableNext();
        }

        /// <summary>
        /// Only checks that the selected format has a non-empty label; the name and location are
        /// checked later in validateResults.
        /// </summary>
        private bool isOkToEnableNext()
        {
            string strVal = getSelectedFormat();
            if ((strVal == null) || (strVal.Length < 1))
            {   // have to pick one, can't continue until a report format is selected
                return false;
            }
            return true;
        }

        private bool isReportNameValid(bool displayAlertMessage = false)
        {
            // Whether an invalid name is reported to the user is left to the document manager
            // through the flag passed here.
            return this._documentManagerInterface.validateFileName(this.tbReportName.Text, displayAlertMessage);
        }
        private bool isReportLocationValid()
        {
            if (String.IsNullOrEmpty(this.tbLocation.Text))
            {
                return false;
            }
            return true;
        }

        private void btnName_Click(object sender, System.EventArgs e)
        {
        }

		//
		//	button Location: Open Save file dialog.
		//
        private void btnLocation_Click(object sender, System.EventArgs e)
        {
            // Primes the dialog with the current name minus the PDF ending and restricts it to
            // that ending; a close result other than OK leaves both text boxes unchanged.
            string nameWithExtension = this.tbReportName.Text;
            string fullname = "";
            char[] sep = {'/', '\\'};
            int stindex = 0;
            nameWithExtension = removeExtension(nameWithExtension);
            this._documentManagerInterface.setFileName(nameWithExtension);
            this._documentManagerInterface.setValidExtension(getFileExtension());

            this._documentManagerInterface.showDialog();
            if (this._documentManagerInterface.closeReason() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            fullname = _documentManagerInterface.fileNameWithFolderPath();
            // Ensures the returned path ends with the PDF ending before it is split.
            appendCorrectFileEnding(ref fullname);
            if (fullname.LastIndexOf(sep[0]) > -1)
            {
                stindex = fullname.LastIndexOf(sep[0]);
            }


            this.tbReportName.Text = fullname;       //  include folder path
            // Example: "C:\Reports\q3.pdf" gives 10 here and 11 after the increment, so Substring
            // yields "q3.pdf" and removeExtension yields "q3". With no separator the -1 becomes 0
            // and the whole string is kept.
            stindex = fullname.LastIndexOfAny(sep);
            if (stindex > 0)
            {
                stindex++;
            }
            else if (stindex < 0)
            {
                stindex = 0;
            }
            this.tbReportName.Text = removeExtension(fullname.Substring(stindex));   //  strip to basename
            // The folder is taken from the document manager rather than from the parsed path.
            this.tbLocation.Text = this._documentManagerInterface.folderPath();

            this.Wizard.NextEnabled = isOkToEnableNext();
        }

        private string getFileExtension()
        {
            // The same ending is returned whatever format is selected.
            return Constants.PDFEnding;
        }

        public void appendCorrectFileEnding(ref string filename)
        {
            string extension = getFileExtension();
            // The comparison is case-sensitive, so a name ending in a different letter case gets a
            // second ending appended.
            if (!filename.EndsWith(extension))
            {
                filename = filename + extension;
            }
        }

        private string removeExtension(string fn)
        {
            string extension = getFileExtension();
            if (fn.EndsWith(extension))
            {
                // Cuts at the last '.', so only the final dotted part goes; a name without the
                // ending comes back unchanged.
                fn = fn.Substring(0, fn.LastIndexOf("."));
            }
            return fn;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components owned by the designer container are released only on an explicit dispose.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastReportStep));
            this.lblReportFormat = new System.Windows.Forms.Label();
            this.cbReportFormat = new System.Windows.Forms.ComboBox();
            this.lblReportName = new System.Windows.Forms.Label();
            this.tbReportName = new System.Windows.Forms.TextBox();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnLocation = new System.Windows.Forms.Button();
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
            // lblReportFormat
            // 
            resources.ApplyResources(this.lblReportFormat, "lblReportFormat");
            this.lblReportFormat.Name = "lblReportFormat";
            // 
            // cbReportFormat
            // 
            this.cbReportFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbReportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReportFormat.FormattingEnabled = true;
            resources.ApplyResources(this.cbReportFormat, "cbReportFormat");
            this.cbReportFormat.Name = "cbReportFormat";
            // 
            // lblReportName
            // 
            resources.ApplyResources(this.lblReportName, "lblReportName");
            this.lblReportName.Name = "lblReportName";
            // 
            // tbReportName
            // 
            resources.ApplyResources(this.tbReportName, "tbReportName");
            this.tbReportName.Name = "tbReportName";
            // 
            // tbLocation
            // 
            resources.ApplyResources(this.tbLocation, "tbLocation");
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.ReadOnly = true;
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            // 
            // btnLocation
            // 
            resources.ApplyResources(this.btnLocation, "btnLocation");
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // ForecastReportStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnLocation);
            this.Controls.Add(this.tbLocation);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.tbReportName);
            this.Controls.Add(this.lblReportName);
            this.Controls.Add(this.cbReportFormat);
            this.Controls.Add(this.lblReportFormat);
            this.Name = "ForecastReportStep";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
