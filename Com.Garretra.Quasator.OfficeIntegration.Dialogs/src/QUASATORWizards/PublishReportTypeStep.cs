/*
 * A wizard page where the user either starts a new report, static or dynamic, or loads an existing
 * publish definition embedded in the document or read from an external XML file. Each control
 * handler writes the shared PublishWizard state (loadedPublishInfo, enableFinish, NextEnabled) and
 * rewires the wizard's step chain through NextStep. Static reports and loaded definitions get a
 * report-scope step as the next step, while dynamic reports drop the following steps and enable
 * Finish at once. A dynamic report's content-server path comes from the document-manager dialog
 * into _fileName, which publishDistribution splits into folder and name. showStep rebuilds this
 * state each time the page appears, and validateStep stops the user leaving while required input
 * is missing.
 */
namespace QUASATORWizards
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a PublishReportTypeStep-Step instance.
    /// </summary>
    public class PublishReportTypeStep : BaseStep
    {
        /// <summary>
        /// Owning wizard; every handler reads or writes its shared state, so it must be set before
        /// any handler runs.
        /// </summary>
        private PublishWizard _publishWizard;
        /// <summary>
        /// Translated strings for titles and the invalid-character message; it is created after
        /// InitializeComponent, which is fine only because no handler runs during that call.
        /// </summary>
        private System.Resources.ResourceManager _rmT;
        /// <summary>
        /// Indexes into _reportTypeCB: item 0 is the static report and item 1 the dynamic one, in
        /// the order the resource items are added.
        /// </summary>
        private int STATIC = 0;
        private int DYNAMIC = 1;
        /// <summary>
        /// Full content-server path of the dynamic report, filled only after the location dialog
        /// returns OK; an empty value means no location has been chosen yet.
        /// </summary>
        private string _fileName = "";
        /// <summary>
        /// Trimmed description returned by the document-manager dialog; empty hides both
        /// description labels.
        /// </summary>
        private string _description = "";
        private ToolTip _fileNameToolTip = new ToolTip(new Container());
        private ToolTip _descriptionToolTip = new ToolTip(new Container());

        private IContainer components;
        private Button _locationButton;
        private TextBox _nameTextBox;
        private Label label5;
        private TextBox _locationTextBox;
        private Label _descriptionLabelLabel;
        private Label _locationLabelHeader;
        private Label _nameLabel;
        private Panel panel2;
        private Label _descriptionLabel;
        private Panel panel1;
        private RadioButton _externalFileRB;
        private RadioButton _embeddedRB;
        private RadioButton _loadXMLRB;
        private ComboBox _reportTypeCB;
        private RadioButton createNewReportRB;
        private Button _loadXMLButton;
        private TextBox _xmlFileNameTB;
        private Label label1;
        private OpenFileDialog _loadXMLFileDialog;

        /// <summary>
        /// Constructor for the <see cref="QUASATORWizards.PublishReportTypeStep"/> class to control the Publish Report Type Step page.
        /// </summary>
        public PublishReportTypeStep(PublishWizard publishWizard)
        {
            // Builds the controls first; the handlers wired inside it are attached after the
            // initial Checked values are set, so none fires while _publishWizard is still null.
            this.InitializeComponent();
            this._publishWizard = publishWizard;

            // Page-level events raised by the wizard when the page is shown and when the user
            // tries to leave it.
            this.ShowStep += new EventHandler(this.showStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.validateStep);
            this._rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
        }

        /// <summary>
        /// Gets the publish distribution which was chosen in this step.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo.PublishDistribution publishDistribution
        {
            get
            {
                // Static reports have no distribution here, so callers get null.
                if (!this.dynamic)
                {
                    return null;
                }

                // With path "/A/B/Sales" the last separator is at 4, giving name "Sales" and
                // folderPath "/A/B/"; with no separator slashIndex is -1, so name is the whole
                // path and folderPath is empty.
                int slashIndex = this._fileName.LastIndexOf(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.Character_ForwardSlash);
                string name = this._fileName.Substring(slashIndex + 1);
                string folderPath = this._fileName.Substring(0, slashIndex + 1);
                // Content type, parent folder and description are read back from the document
                // manager, so they reflect its last dialog state rather than fields of this page.
                string contentType = this._publishWizard.documentManagerInterface.contentType();
                string parentFolderId = this._publishWizard.documentManagerInterface.getParentFolderId();
                string description = this._publishWizard.documentManagerInterface.description();
                return new Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo.PublishDistribution(folderPath, name, contentType, parentFolderId, description, PublishVariant.excelDynamic);
            }
        }

        /// <summary>
        /// Gets whether this step chose dynamic report was selected or not.
        /// </summary>
        public bool dynamic
        {
            // A SelectedIndex of -1 (nothing selected) counts as not dynamic.
            get { return this._reportTypeCB.SelectedIndex == this.DYNAMIC; }
        }

        /// <summary>
        /// Sets or gets the report name entered into this step.
        /// </summary>
        public string reportName
        {
            get { return this._nameTextBox.Text; }
            set { this._nameTextBox.Text = value; }
        }

        /// <summary>
        /// Removes the previous extension name (indicated by a period, &quot;.&quot;) from the file name.
        /// </summary>
        /// <param name="fn">
        /// <see cref="string"/> value that specifies the file name to strip.
        /// </param>
        /// <returns>
        /// Returns a <see cref="string"/> value indicating the file name without the extension portion.
        /// </returns>
        private string removeExtension(string fn)
        {
            // Cuts at the last period only: "Sales.v2.xlsx" becomes "Sales.v2", ".hidden" becomes
            // empty, and a name without a period is returned unchanged.
            if (fn.LastIndexOf(".") > -1)
            {
                fn = fn.Substring(0, fn.LastIndexOf("."));
            }
            return fn;
        }

        /// <summary>
        /// This method should make sure that I do not have an invalid file.  Right now, really
        /// only invalid character checking.  By file I mean filename.
        ///  windows illegal filename chars   &lt;   \   /   :   *   ?   &quot;   &gt;   |
        /// </summary>
        /// <param name="fileName">
        /// <see cref="string"/> value that specifies the file name to check.
        /// </param>
        /// <returns>
        /// Returns a <see cref="bool"/> value indicating true if the file name is valid, false otherwise.
        /// </returns>
        private bool validFileName(string fileName)
        {
            // Null or empty fails first; after that a name fails if it holds any of the nine
            // characters * : / \ ? < > " |, the same set _nameTextBox_TextChanged strips out.
            if (fileName == null || fileName.Length <= 0)
            {
                return false;
            }
            if (fileName.Contains("*"))
            {
                return false;
            }
            if (fileName.Contains(":"))
            {
                return false;
            }
            if (fileName.Contains("/"))
            {
                return false;
            }
            if (fileName.Contains("\\"))
            {
                return false;
            }
            if (fileName.Contains("?"))
            {
                return false;
            }
            if (fileName.Contains("<"))
            {
                return false;
            }
            if (fileName.Contains(">"))
            {
                return false;
            }
            if (fileName.Contains("\""))
            {
                return false;
            }
            if (fileName.Contains("|"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raised both when this option is checked and when it is unchecked because the load option
        /// was picked; the two options sit together in panel2 and form one radio group.
        /// </summary>
        private void createNewReportRB_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = false;
            if (this.createNewReportRB.Checked)
            {
                // Choosing a new report discards any loaded definition and its steps, so Finish
                // stays off until the new path is complete again.
                this._publishWizard.resetStepsNewXMLLoaded();
                enable = true;
                this._publishWizard.enableFinish = false;
                this._publishWizard.loadedPublishInfo = null;
                // Any non-empty name re-adds the report-scope step; an empty one removes the next
                // step and blocks Finish.
                if (!string.IsNullOrEmpty(this._nameTextBox.Text))
                {
                    this.enableNextReportScope();
                }
                else
                {
                    this.disableNext();
                }
            }
            // The new-report inputs are usable only while this option is checked.
            this._nameTextBox.Enabled = enable;
            this._reportTypeCB.Enabled = enable;
            this._locationButton.Enabled = enable;
        }

        /// <summary>
        /// Indicates whether the option to load an existing publish definition was chosen.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="bool"/> value of true if the load option was chosen, false otherwise.
        /// </returns>
        public bool loadXML()
        {
            return this._loadXMLRB.Checked;
        }

        /// <summary>
        /// Indicates that the information to run the publish is Embedded within the Office document.
        /// </summary>
        /// <returns>
        /// <see cref="bool"/> value indicating true if the load embedded option was chosen, false otherwise.
        /// </returns>
        public bool loadEmbedded()
        {
            return this._embeddedRB.Checked;
        }

        /// <summary>
        /// Returns the name of the file that should be loaded into the wizard.
        /// </summary>
        /// <returns>
        /// <see cref="string"/> value that specifies the file name to load.
        /// </returns>
        public string loadXMLFile()
        {
            // The file is parsed again here, so calling this repeats readXMLFile's side effects:
            // the wizard receives a new PublishInfo, the name box is rewritten, and a parse error
            // shows a message box.
            if (string.IsNullOrEmpty(this._xmlFileNameTB.Text))
            {
                return "";
            }
            if (this._externalFileRB.Checked && this.readXMLFile(this._xmlFileNameTB.Text) != null)
            {
                return this._xmlFileNameTB.Text;
            }
            return "";
        }

        /// <summary>
        /// NextStep is cleared first so the later calls start from no next step.
        /// </summary>
        private void loadXMLRB_CheckedChanged(object sender, EventArgs e)
        {
            this.NextStep = "";
            if (this._loadXMLRB.Checked)
            {
                this._publishWizard.resetStepsNewXMLLoaded();
                // Without an embedded definition the embedded option is disabled and the external
                // option is checked, which raises _externalFileRB_CheckedChanged.
                if (this._publishWizard.embeddedPublishInfo == null)
                {
                    this._embeddedRB.Enabled = false;
                    this._externalFileRB.Checked = true;
                }
                else
                {
                    this._embeddedRB.Enabled = true;
                }
                this._externalFileRB.Enabled = true;
                // Loaded definitions go through the static path; if the index actually changes,
                // _reportTypeCB_SelectedIndexChanged runs.
                this._reportTypeCB.SelectedIndex = this.STATIC;
                // The embedded definition needs no path, so the path box and browse button are
                // disabled.
                if (this._embeddedRB.Checked)
                {
                    Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo = this._publishWizard.embeddedPublishInfo;
                    if (publishInfo != null)
                    {
                        this.loadingXMLSetButtons(publishInfo);
                    }
                    this._loadXMLButton.Enabled = false;
                    this._xmlFileNameTB.Enabled = false;
                    this._loadXMLButton.Enabled = false;
                    return;
                }
                // The external path reloads whatever is already in the path box, so returning to
                // this option restores an earlier choice.
                this._xmlFileNameTB.Enabled = true;
                this._loadXMLButton.Enabled = true;
                this.loadXMLFileFromTextBox(this._xmlFileNameTB.Text);
                return;
            }
            // Leaving the load option disables its sub-options and drops the loaded definition.
            this._embeddedRB.Enabled = false;
            this._externalFileRB.Enabled = false;
            this._xmlFileNameTB.Enabled = false;
            this._loadXMLButton.Enabled = false;
            this._publishWizard.loadedPublishInfo = null;
        }

        /// <summary>
        /// Finds the file name of the first distribution in the given publish info and
        /// plugs it into our wizard.
        /// </summary>
        private void extractFileNameFromPublishInfo(Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo)
        {
            // A single distribution takes priority; otherwise the first entry of
            // publishDistributionsSepFiles in enumeration order is used, and an empty collection
            // leaves the name box unchanged.
            if (publishInfo == null)
            {
                return;
            }
            if (publishInfo.publishDistribution != null)
            {
                this._nameTextBox.Text = publishInfo.publishDistribution.fileName;
                return;
            }
            foreach (KeyValuePair<string, Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo.PublishDistribution> distribution in publishInfo.publishDistributionsSepFiles)
            {
                this._nameTextBox.Text = distribution.Value.fileName;
                break;
            }
        }

        /// <summary>
        /// Both branches first remove the current next step and block Finish, then rebuild the
        /// state for the chosen type.
        /// </summary>
        private void _reportTypeCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool visible = false;
            if (this._reportTypeCB.SelectedIndex == this.STATIC)
            {
                this.disableNext();
                // A static report continues only with a name that passes validFileName.
                if (this.validFileName(this._nameTextBox.Text))
                {
                    this.enableNextReportScope();
                }
                this.showHideForDynamic(false);
            }
            else
            {
                visible = true;
                this.disableNext();
                // A dynamic report enables Finish only when its location passes the content-server
                // check in validateDynamicFilePath.
                if (!this.validateDynamicFilePath())
                {
                    this.Wizard.disableFinishButton();
                }
                else
                {
                    this.dynamicReportEnableFinish();
                }
            }
            this.showHideForDynamic(visible);
        }

        /// <summary>
        /// Runs only when checked; a null embedded definition reaches loadingXMLSetButtons and
        /// blocks Next and Finish.
        /// </summary>
        private void _embeddedRB_CheckedChanged(object sender, EventArgs e)
        {
            if (this._embeddedRB.Checked)
            {
                this._xmlFileNameTB.Enabled = false;
                this._loadXMLButton.Enabled = false;
                Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo = this._publishWizard.embeddedPublishInfo;
                this.loadingXMLSetButtons(publishInfo);
            }
        }

        private void _externalFileRB_CheckedChanged(object sender, EventArgs e)
        {
            if (this._externalFileRB.Checked)
            {
                this._loadXMLButton.Enabled = true;
                this._xmlFileNameTB.Enabled = true;
                // The loaded definition is cleared before reloading because an empty path box does
                // not reset it in loadXMLFileFromTextBox, so a definition from the embedded option
                // would otherwise stay active.
                this._publishWizard.loadedPublishInfo = null;
                this.loadXMLFileFromTextBox(this._xmlFileNameTB.Text);
            }
        }

        private void _loadXMLButton_Click(object sender, EventArgs e)
        {
            // Only .xml files are offered; cancelling leaves the path box and state untouched.
            this._loadXMLFileDialog.Filter = "XML Files|*.xml";
            if (this._loadXMLFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this._xmlFileNameTB.Text = this._loadXMLFileDialog.FileName;
            // Setting Text raises TextChanged only when the path differs, so this explicit load
            // also covers picking the same file again.
            this.loadXMLFileFromTextBox(this._xmlFileNameTB.Text);
        }

        private void loadXMLFileFromTextBox(string filename)
        {
            // An empty path blocks Next and Finish but leaves loadedPublishInfo as it was.
            if (string.IsNullOrEmpty(filename))
            {
                this._publishWizard.NextEnabled = false;
                this._publishWizard.enableFinish = false;
                return;
            }
            Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo = this.readXMLFile(filename);
            this.loadingXMLSetButtons(publishInfo);
        }

        /// <summary>
        /// Based on the Publish Info provided set the buttons and overall Wizard knowledge of the state.
        /// </summary>
        private void loadingXMLSetButtons(Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo)
        {
            // Finish is enabled only if the definition validates, but Next to the report-scope
            // step is offered either way.
            if (publishInfo != null)
            {
                this._publishWizard.loadedPublishInfo = publishInfo;
                this.extractFileNameFromPublishInfo(publishInfo);
                if (!publishInfo.validate())
                {
                    this._publishWizard.enableFinish = false;
                }
                else
                {
                    this._publishWizard.enableFinish = true;
                }
                // The steps are reset and NextStep cleared before enableNextReportScope, so it
                // installs a new scope step built after the reset.
                this._publishWizard.resetStepsNewXMLLoaded();
                this.NextStep = "";
                this.enableNextReportScope();
                return;
            }
            // A missing or unreadable definition leaves nothing loaded and blocks both Next and
            // Finish.
            this._publishWizard.loadedPublishInfo = null;
            this._publishWizard.NextEnabled = false;
            this._publishWizard.enableFinish = false;
        }

        /// <summary>
        /// Every keystroke in the path box tries to read and parse the file once a file exists at
        /// that path. A path with no file behind it only blocks Next and Finish.
        /// </summary>
        private void _xmlFileNameTB_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this._xmlFileNameTB.Text) && !System.IO.File.Exists(this._xmlFileNameTB.Text))
            {
                this.loadingXMLSetButtons(null);
                return;
            }
            // An empty box also ends here and is blocked by loadXMLFileFromTextBox; an existing
            // file is parsed, and each failed parse shows its own message box.
            this.loadXMLFileFromTextBox(this._xmlFileNameTB.Text);
        }

        /// <summary>
        /// Reads the whole file and deserializes a BatchPublish, which the wizard turns into the
        /// PublishInfo it keeps; a null result or any exception (missing file, malformed XML)
        /// yields null, and an exception's message is also shown to the user.
        /// </summary>
        private Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo readXMLFile(string filename)
        {
            try
            {
                Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublish batchPublish = Com.Garretra.Quasator.OfficeIntegration.Model.Extensions.fromXML<Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublish>(System.IO.File.ReadAllText(filename));
                if (batchPublish != null)
                {
                    Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo publishInfo = this._publishWizard.setFileLoadedPublishInfo(batchPublish);
                    this.extractFileNameFromPublishInfo(publishInfo);
                    return publishInfo;
                }
            }
            catch (Exception ex)
            {
                GARRETRA.FM.Common.AppMessageBox.Show(ex.Message, (string)null);
            }
            return null;
        }

        /// <summary>
        /// Gets the corresponding extention for the selected option.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="string"/> value indicating the file extension for the current selection.
        /// </returns>
        private string getCorrectExtension()
        {
            // Walks fileFilters in enumeration order to the entry at the combo's index and keeps
            // the value from its first period, so a value "*.abc" gives ".abc".
            int selectedIndex = this._reportTypeCB.SelectedIndex;
            int index = 0;
            string extension = "";
            foreach (KeyValuePair<string, string> filter in this._publishWizard.fileFilters)
            {
                if (index == selectedIndex)
                {
                    extension = filter.Value;
                    // A value without a period makes IndexOf return -1, and Substring then throws
                    // ArgumentOutOfRangeException; an index beyond the filters returns an empty
                    // extension.
                    extension = extension.Substring(extension.IndexOf("."));
                    break;
                }
                index++;
            }
            return extension;
        }

        private void _nameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.validFileName(this._nameTextBox.Text))
            {
                // An empty box resets the dynamic location and description and blocks Next and
                // Finish; the handler is detached while Text is set so it does not run again.
                if (this._nameTextBox.Text.Length < 1)
                {
                    this._nameTextBox.TextChanged -= new EventHandler(this._nameTextBox_TextChanged);
                    this._nameTextBox.Text = "";
                    this._nameTextBox.TextChanged += new EventHandler(this._nameTextBox_TextChanged);
                    this._locationTextBox.Text = this._fileName = "";
                    this._descriptionLabel.Text = this._description = "";
                    this._descriptionLabelLabel.Visible = false;
                    this._publishWizard.NextEnabled = false;
                    this._publishWizard.enableFinish = false;
                    return;
                }
                // Drops every invalid character wherever it is. Setting Text raises TextChanged
                // again, so the cleaned text is checked once more before the message below appears.
                string cleaned = this._nameTextBox.Text;
                foreach (char invalidChar in "*:/\\?<>\"|")
                {
                    cleaned = cleaned.Replace(invalidChar.ToString(), "");
                }
                this._nameTextBox.Text = cleaned;
                GARRETRA.FM.Common.AppMessageBox.Show(this._rmT.GetString("FMSInvalidFileChar"), (string)null);
                return;
            }
            // Names of 1 to 55 characters are accepted; at 56 or more the final else removes the
            // next step and blocks Finish.
            if (this._nameTextBox.Text.Length > 0 && this._nameTextBox.Text.Length < 56 && this._reportTypeCB.SelectedIndex == this.STATIC)
            {
                this.enableNextReportScope();
                return;
            }
            if (this._nameTextBox.Text.Length > 0 && this._nameTextBox.Text.Length < 56 && this._reportTypeCB.SelectedIndex == this.DYNAMIC)
            {
                // A dynamic report with no location chosen yet changes nothing; once a location
                // exists, the new name replaces the file part of the path and Finish is enabled.
                if (!string.IsNullOrEmpty(this._fileName))
                {
                    this.updateFilenameFromTextBox();
                    this.dynamicReportEnableFinish();
                }
            }
            else
            {
                this.disableNext();
            }
        }

        /// <summary>
        /// Keeps the folder part of _fileName and swaps the file name: "/A/B/Old" with name "New"
        /// becomes "/A/B/New", and updateFileName then adds the Excel ending.
        /// </summary>
        private void updateFilenameFromTextBox()
        {
            if (!this.validFileName(this._nameTextBox.Text))
            {
                GARRETRA.FM.Common.AppMessageBox.Show(this._rmT.GetString("FMSInvalidFileChar"), (string)null);
                return;
            }
            char forwardSlash = '/';
            if (this._fileName.LastIndexOf(forwardSlash) > 0)
            {
                this._fileName = this._fileName.Substring(0, this._fileName.LastIndexOf(forwardSlash) + 1);
            }
            this._fileName += this._nameTextBox.Text;
            this.updateFileName();
        }

        /// <summary>
        /// Removes the current next step from the wizard so Next leads nowhere, and turns off
        /// Finish.
        /// </summary>
        private void disableNext()
        {
            if (this.NextStep != null && !this.NextStep.Equals(""))
            {
                this.Wizard.RemoveStep(this.NextStep);
            }
            this.NextStep = "";
            this.Wizard.disableFinishButton();
        }

        /// <summary>
        /// Hiding also clears the location box and description, but not _fileName.
        /// </summary>
        private void showHideForDynamic(bool visible)
        {
            this._locationButton.Enabled = visible;
            this._locationButton.Visible = visible;
            this._locationTextBox.Visible = visible;
            if (!visible)
            {
                this._locationTextBox.Text = "";
                this._descriptionLabel.Text = "";
                this._description = "";
            }
            // The description labels appear only when there is a description and the dynamic
            // controls are visible.
            if (string.IsNullOrEmpty(this._description))
            {
                this._descriptionLabel.Visible = false;
                this._descriptionLabelLabel.Visible = false;
            }
            else
            {
                this._descriptionLabel.Visible = visible;
                this._descriptionLabelLabel.Visible = visible;
            }
            this._locationLabelHeader.Visible = visible;
        }

        private void _staticReportRB_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void _locationButton_Click(object sender, EventArgs e)
        {
            string name = this._nameTextBox.Text;
            int nameStart = 0;
            // An empty name is allowed and opens the dialog without one; a name with invalid
            // characters stops here with a message.
            if (!string.IsNullOrEmpty(this._nameTextBox.Text) && !this.validFileName(this._nameTextBox.Text))
            {
                GARRETRA.FM.Common.AppMessageBox.Show(this._rmT.GetString("FMSInvalidFileChar"), (string)null);
                return;
            }
            name = this.removeExtension(name);
            // Sets up the document manager for a dynamic Excel report in the binary workbook
            // format before showing its dialog.
            this._publishWizard.documentManagerInterface.setFileName(name);
            this._publishWizard.documentManagerInterface.setExcelDynamicReport();
            this._publishWizard.documentManagerInterface.setFileFormat(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.EXCEL_2007_FILE_FORMAT_xlsB_C);
            this._publishWizard.documentManagerInterface.setValidExtension(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.ExcelEnding);
            this._publishWizard.documentManagerInterface.showDialog();
            // Cancelling the dialog keeps the previous location, description and name.
            if (this._publishWizard.documentManagerInterface.closeReason() != DialogResult.OK)
            {
                return;
            }
            this._fileName = this._publishWizard.documentManagerInterface.fileNameWithFolderPath();
            this._description = this._publishWizard.documentManagerInterface.description();
            this._description = this._description.Trim();
            if (this._description.Length > 0)
            {
                this._descriptionLabel.Visible = true;
                this._descriptionLabelLabel.Visible = true;
                this._descriptionToolTip.SetToolTip(this._descriptionLabel, this._description);
                this._descriptionLabel.Text = this._description;
            }
            else
            {
                this._descriptionLabel.Visible = false;
                this._descriptionLabelLabel.Visible = false;
            }
            // The name box is set with its handler detached so that writing the chosen file name
            // back does not run the rename logic in _nameTextBox_TextChanged.
            this.updateFileName();
            this._nameTextBox.TextChanged -= new EventHandler(this._nameTextBox_TextChanged);
            nameStart = this._fileName.LastIndexOf(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.Character_ForwardSlash);
            // For "/A/B/Sales" plus the ending, the separator at 4 moves nameStart to 5 and the
            // box gets "Sales" plus the ending; with no separator the whole path is used.
            if (nameStart > 0)
            {
                nameStart++;
            }
            else if (nameStart < 0)
            {
                nameStart = 0;
            }
            this._nameTextBox.Text = this._fileName.Substring(nameStart);
            this._nameTextBox.TextChanged += new EventHandler(this._nameTextBox_TextChanged);
            // Finish is enabled without the content-server check; validateStep runs that check
            // when the user tries to leave.
            this.dynamicReportEnableFinish();
        }

        /// <summary>
        /// Adds the Excel ending only if it is missing, so calling this again never doubles it, and
        /// mirrors the path into the location box and its tooltip.
        /// </summary>
        private void updateFileName()
        {
            string excelEnding = Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.ExcelEnding;
            if (!this._fileName.EndsWith(excelEnding))
            {
                this._fileName += excelEnding;
            }
            this._locationTextBox.Text = this._fileName;
            this._fileNameToolTip.SetToolTip(this._locationTextBox, this._fileName);
        }

        /// <summary>
        /// A dynamic report ends on this page: the next step and the summary step are removed from
        /// the chain and Finish is enabled.
        /// </summary>
        private void dynamicReportEnableFinish()
        {
            if (this.NextStep != null)
            {
                this.Wizard.RemoveStep(this.NextStep);
            }
            this.Wizard.RemoveStep(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.PublishSummary);
            this.Wizard.enableFinishButton();
        }

        /// <summary>
        /// Any other next step is replaced by a new scope step, while an existing scope step is
        /// kept with its state; a null NextStep skips the swap but Next is still enabled.
        /// </summary>
        private void enableNextReportScope()
        {
            if (this.NextStep != null && !this.NextStep.Equals(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.PublishFileTypeReportScopeStep))
            {
                this.Wizard.RemoveStep(this.NextStep);
                this.Wizard.AddStep(Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.PublishFileTypeReportScopeStep, new PublishFileTypeReportScopeStep(this._publishWizard));
                this.NextStep = Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.PublishFileTypeReportScopeStep;
            }
            this._publishWizard.NextEnabled = true;
        }

        private void loadXML_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Titles and help topic are set on every show because the wizard shares them between
        /// pages.
        /// </summary>
        private void showStep(object sender, EventArgs e)
        {
            this.StepTitle = this._rmT.GetString("PublishReportTypeStepst");
            this.Wizard.Title2 = this._rmT.GetString("PublishReportTypeStepTitle2");
            this.helpDisplayTopic = Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.HelpTopic_WizReportTypeStep;
            // Defaults to the static type when nothing is selected; this raises
            // _reportTypeCB_SelectedIndexChanged before the checks below.
            if (this._reportTypeCB.SelectedIndex < 0)
            {
                this._reportTypeCB.SelectedIndex = this.STATIC;
            }
            // Dynamic reports enable Finish once a location exists, and static reports continue
            // once a name is present; otherwise the next step is removed.
            if (this._reportTypeCB.SelectedIndex == this.DYNAMIC)
            {
                if (!string.IsNullOrEmpty(this._fileName))
                {
                    this.dynamicReportEnableFinish();
                    return;
                }
                this.disableNext();
                return;
            }
            if (!string.IsNullOrEmpty(this._nameTextBox.Text))
            {
                this.enableNextReportScope();
                return;
            }
            this.disableNext();
        }

        /// <summary>
        /// Asks the document manager to verify the location as a dynamic Excel report path; it
        /// passes only if the first result has a parent folder id, and an empty location fails
        /// without a call.
        /// </summary>
        private bool validateDynamicFilePath()
        {
            if (string.IsNullOrEmpty(this._locationTextBox.Text))
            {
                return false;
            }
            string[] paths = new string[] { this._locationTextBox.Text };
            string[] types = new string[] { Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.MetaType_ExcelReportDynamic };
            Com.Garretra.Quasator.OfficeIntegration.Dialogs.ContentPathInfo[] pathInfos = this._publishWizard.documentManagerInterface.verifyContentServerPaths(paths, types);
            return pathInfos != null && pathInfos.Length != 0 && !string.IsNullOrEmpty(pathInfos[0].parentFolderId);
        }

        /// <summary>
        /// Cancels leaving the page: a dynamic report needs a verified location, and a static one
        /// needs a non-empty name.
        /// </summary>
        private void validateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this._reportTypeCB.SelectedIndex == this.DYNAMIC)
            {
                if (string.IsNullOrEmpty(this._locationTextBox.Text))
                {
                    e.Cancel = true;
                    return;
                }
                if (!this.validateDynamicFilePath())
                {
                    e.Cancel = true;
                }
            }
            else if (string.IsNullOrEmpty(this._nameTextBox.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Disposes the designer container before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from resources; createNewReportRB and _loadXMLRB sit in
        /// panel2 and _embeddedRB and _externalFileRB in panel1, so they form two separate radio
        /// groups, each with its first option checked.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishReportTypeStep));
            this._loadXMLFileDialog = new OpenFileDialog();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this._loadXMLButton = new Button();
            this._xmlFileNameTB = new TextBox();
            this.label1 = new Label();
            this._externalFileRB = new RadioButton();
            this._embeddedRB = new RadioButton();
            this._loadXMLRB = new RadioButton();
            this._reportTypeCB = new ComboBox();
            this.createNewReportRB = new RadioButton();
            this.label5 = new Label();
            this._locationTextBox = new TextBox();
            this._descriptionLabel = new Label();
            this._descriptionLabelLabel = new Label();
            this._locationButton = new Button();
            this._locationLabelHeader = new Label();
            this._nameLabel = new Label();
            this._nameTextBox = new TextBox();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilDimensions
            // 
            this.ilDimensions.ImageStream = (ImageListStreamer)resources.GetObject("ilDimensions.ImageStream");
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
            this.ilMemberDimensions.ImageStream = (ImageListStreamer)resources.GetObject("ilMemberDimensions.ImageStream");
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
            // panel2
            // 
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this._loadXMLRB);
            this.panel2.Controls.Add(this._reportTypeCB);
            this.panel2.Controls.Add(this.createNewReportRB);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this._locationTextBox);
            this.panel2.Controls.Add(this._descriptionLabel);
            this.panel2.Controls.Add(this._descriptionLabelLabel);
            this.panel2.Controls.Add(this._locationButton);
            this.panel2.Controls.Add(this._locationLabelHeader);
            this.panel2.Controls.Add(this._nameLabel);
            this.panel2.Controls.Add(this._nameTextBox);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._loadXMLButton);
            this.panel1.Controls.Add(this._xmlFileNameTB);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this._externalFileRB);
            this.panel1.Controls.Add(this._embeddedRB);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _loadXMLButton
            // 
            resources.ApplyResources(this._loadXMLButton, "_loadXMLButton");
            this._loadXMLButton.Name = "_loadXMLButton";
            this._loadXMLButton.UseVisualStyleBackColor = true;
            this._loadXMLButton.Click += new EventHandler(this._loadXMLButton_Click);
            // 
            // _xmlFileNameTB
            // 
            resources.ApplyResources(this._xmlFileNameTB, "_xmlFileNameTB");
            this._xmlFileNameTB.Name = "_xmlFileNameTB";
            this._xmlFileNameTB.TextChanged += new EventHandler(this._xmlFileNameTB_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _externalFileRB
            // 
            resources.ApplyResources(this._externalFileRB, "_externalFileRB");
            this._externalFileRB.Name = "_externalFileRB";
            this._externalFileRB.UseVisualStyleBackColor = true;
            this._externalFileRB.CheckedChanged += new EventHandler(this._externalFileRB_CheckedChanged);
            // 
            // _embeddedRB
            // 
            resources.ApplyResources(this._embeddedRB, "_embeddedRB");
            this._embeddedRB.Checked = true;
            this._embeddedRB.Name = "_embeddedRB";
            this._embeddedRB.TabStop = true;
            this._embeddedRB.UseVisualStyleBackColor = true;
            this._embeddedRB.CheckedChanged += new EventHandler(this._embeddedRB_CheckedChanged);
            // 
            // _loadXMLRB
            // 
            resources.ApplyResources(this._loadXMLRB, "_loadXMLRB");
            this._loadXMLRB.Name = "_loadXMLRB";
            this._loadXMLRB.UseVisualStyleBackColor = true;
            this._loadXMLRB.CheckedChanged += new EventHandler(this.loadXMLRB_CheckedChanged);
            // 
            // _reportTypeCB
            // 
            this._reportTypeCB.FormattingEnabled = true;
            this._reportTypeCB.Items.AddRange(new object[] {
                resources.GetString("_reportTypeCB.Items"),
                resources.GetString("_reportTypeCB.Items1")});
            resources.ApplyResources(this._reportTypeCB, "_reportTypeCB");
            this._reportTypeCB.Name = "_reportTypeCB";
            this._reportTypeCB.SelectedIndexChanged += new EventHandler(this._reportTypeCB_SelectedIndexChanged);
            // 
            // createNewReportRB
            // 
            resources.ApplyResources(this.createNewReportRB, "createNewReportRB");
            this.createNewReportRB.Checked = true;
            this.createNewReportRB.Name = "createNewReportRB";
            this.createNewReportRB.TabStop = true;
            this.createNewReportRB.UseVisualStyleBackColor = true;
            this.createNewReportRB.CheckedChanged += new EventHandler(this.createNewReportRB_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _locationTextBox
            // 
            resources.ApplyResources(this._locationTextBox, "_locationTextBox");
            this._locationTextBox.Name = "_locationTextBox";
            this._locationTextBox.TabStop = false;
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // _descriptionLabelLabel
            // 
            resources.ApplyResources(this._descriptionLabelLabel, "_descriptionLabelLabel");
            this._descriptionLabelLabel.Name = "_descriptionLabelLabel";
            // 
            // _locationButton
            // 
            resources.ApplyResources(this._locationButton, "_locationButton");
            this._locationButton.Name = "_locationButton";
            this._locationButton.UseVisualStyleBackColor = true;
            this._locationButton.Click += new EventHandler(this._locationButton_Click);
            // 
            // _locationLabelHeader
            // 
            resources.ApplyResources(this._locationLabelHeader, "_locationLabelHeader");
            this._locationLabelHeader.Name = "_locationLabelHeader";
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.TextChanged += new EventHandler(this._nameTextBox_TextChanged);
            // 
            // PublishReportTypeStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.Controls.Add(this.panel2);
            this.Name = "PublishReportTypeStep";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
