/*
 * Provides a publish-wizard step where the user chooses whether the batch publish settings are
 * kept: not at all, embedded, or written to an external file whose path is typed or picked in a
 * save dialog. Radio-button handlers keep one shared file name and the enabled state of the
 * dependent controls in sync. Each change reruns one validation, which also drives the wizard's
 * Next and Finish buttons. Callers read the choice back through the public query methods and
 * updatePublishInfo. On Finish, the step itself serializes the wizard's batch publish to the
 * chosen file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.IO;
using System.Resources;
using System.Reflection;

using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants;
using Extensions = Com.Garretra.Quasator.OfficeIntegration.Model.Extensions;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace QUASATORWizards
{
    public class PublishReportExportXML : BaseStep
    {
        private PublishWizard _publishWizard;
        /// <summary>
        /// Looks up the step's localized titles, dialog filter and failure message by key.
        /// </summary>
        private ResourceManager _rmT;
        private PublishFileTypeReportScopeStep _reportScopeFileType;
        /// <summary>
        /// Sibling step fetched from the wizard in the constructor; _saveSettingsRB_CheckedChanged
        /// asks it whether loaded settings were embedded or external, and for the loaded file path.
        /// </summary>
        private PublishReportTypeStep _reportTypeStep;
        /// <summary>
        /// Set by the first run of _saveSettingsRB_CheckedChanged, so loaded settings are copied
        /// into the controls only once.
        /// </summary>
        private bool _readXML = false;

        /// <summary>
        /// Owns the tooltips, so Dispose releases them together.
        /// </summary>
        private IContainer components;
        private Button _saveXMLButton;
        private TextBox _saveXMLExternalTB;
        private RadioButton _saveEmbeddedRB;
        private RadioButton _saveExternalRB;
        private SaveFileDialog _saveFileDialog;
        private ToolTip _localFileNameToolTip;
        private ToolTip _xmlToolTip;
        private ToolTip _docMgrEmbeddedToolTip;
        private ToolTip _docMgrExternalToolTip;
        private CheckBox _publishReportNowCB;
        private RadioButton _doNotSave;
        private RadioButton _saveSettingsRB;
        /// <summary>
        /// Holds _doNotSave and _saveSettingsRB, so those two form a radio group apart from the
        /// embedded/external pair placed directly on the step.
        /// </summary>
        private Panel panel1;

        /// <summary>
        /// External path shared by the text box, the save dialog and the writer; empty means no
        /// path, which makes saveXMLExternal false.
        /// </summary>
        private string _xmlFileName = "";

        /// <summary>
        /// The sibling steps are fetched by key, so the wizard must already hold them when this
        /// step is built; the casts throw if a key maps to a step of another type.
        /// </summary>
        public PublishReportExportXML(PublishWizard publishWizard)
        {
            _publishWizard = publishWizard;
            ShowStep += new EventHandler(showStep);
            ValidateStep += new CancelEventHandler(validateStep);
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
            InitializeComponent();
            _reportScopeFileType = (PublishFileTypeReportScopeStep)_publishWizard.GetStep(Constants.PublishFileTypeReportScopeStep);
            _reportTypeStep = (PublishReportTypeStep)_publishWizard.GetStep(Constants.PublishReportTypeStep);
        }

        /// <summary>
        /// Runs each time the step is shown. The summary step is built only on the first show,
        /// while NextStep is still empty, and is linked both ways so Back from the summary returns
        /// here.
        /// </summary>
        private void showStep(object sender, EventArgs e)
        {
            this.StepTitle = _rmT.GetString("PublishReportExportXMLst");
            this.Wizard.Title2 = _rmT.GetString("PublishReportExportXMLTitle2");
            this.helpDisplayTopic = Constants.HelpTopic_WizExportXML;
            if (string.IsNullOrEmpty(NextStep))
            {
                //create next step
                PublishSummary publishSummary = new PublishSummary(_publishWizard);
                _publishWizard.AddStep(Constants.PublishSummary, publishSummary);
                this.NextStep = Constants.PublishSummary;
                publishSummary.PreviousStep = Constants.PublishReportExportXML;
            }
            if (string.IsNullOrEmpty(PreviousStep))
            {
                // Falls back to the location step when no earlier step set the back link.
                PreviousStep = Constants.PublishReportLocationStep;
            }

            _publishWizard.NextEnabled = true;
            _publishWizard.enableFinishButton();
        }

        /// <summary>
        /// Blocks leaving the step while enableNextFinish reports the choice invalid, which also
        /// leaves Next and Finish disabled.
        /// </summary>
        private void validateStep(object sender, CancelEventArgs e)
        {
            if (!enableNextFinish())
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// sets the enabled statuses of the next and finish buttons based on the validation of the selected options
        /// </summary>
        /// <returns>true if the selected options are valid</returns>
        private bool enableNextFinish()
        {
            // Only one combination is invalid: save-settings selected, neither do-not-save nor
            // embedded checked, and no file name, for example external chosen with an empty box.
            // Any other combination stays valid, including one where no radio is checked at all.
            bool valid = true;
            if (_doNotSave.Checked == true)
            {
                valid = true;
            }
            else if (_saveEmbeddedRB.Checked)
            {
                valid = true;
            }
            else if (_saveSettingsRB.Checked && string.IsNullOrEmpty(_xmlFileName) == true)
            {
                valid = false;
            }

            if (valid)
            {
                _publishWizard.NextEnabled = true;
                _publishWizard.enableFinishButton();
            }
            else
            {
                _publishWizard.NextEnabled = false;
                _publishWizard.disableFinishButton();
            }

            return valid;
        }


        /// <summary>
        /// Only external with a non-empty path needs a file written here; embedded and do-not-save
        /// choices skip straight to base.OnFinish.
        /// </summary>
        protected override void OnFinish()
        {
            //if chose save as external file but the file is external must save it now
            if(saveXMLExternal())
            {
                BatchPublish batchPublish = _publishWizard.getBatchPublish();
                saveTheExternalXML(batchPublish);
            }
            base.OnFinish();
        }

        /// <summary>
        /// Returns true when external is not selected. Returns false when the path is empty, and
        /// false after showing the localized failure message if serialization or writing throws.
        /// StreamWriter on a path creates or overwrites the file.
        /// </summary>
        public bool saveTheExternalXML(BatchPublish batchPublish)
        {
            bool result = true;
            if (_saveExternalRB.Checked)
            {
                if (_xmlFileName == null || _xmlFileName.Length <= 0)
                {
                    return false;
                }
                string xmlContents = "";
                try
                {
                    Global.DebugMessage("saving batch publish to external file " + _xmlFileName, Global.DebugMessageLevel.Dev);
                    xmlContents = batchPublish.toXML(false);

                    Global.DebugMessage("batch publish string \n" + xmlContents, Global.DebugMessageLevel.Dev);

                    StreamWriter sw = new StreamWriter(_xmlFileName);
                    sw.WriteLine(xmlContents);
                    Global.DebugMessage("saved batch publish to external file", Global.DebugMessageLevel.Dev);
                    sw.Close();
                }
                catch (System.InvalidOperationException e)
                {
                    // InvalidOperationException is traced under its own text, but the user sees
                    // the same message as for any other error.
                    AppMessageBox.Show(_rmT.GetString("PublishSaveFail"));
                    Global.TraceException(e, "Export batch publish xml to external file failed ", Global.DebugMessageLevel.Error);
                    result = false;
                }
                catch (Exception e)
                {
                    AppMessageBox.Show(_rmT.GetString("PublishSaveFail"));
                    Global.TraceException(e, "Error saving Batch Publish info to external file ", Global.DebugMessageLevel.Error);
                    result = false;
                }

            }
            return result;
        }

        /// <summary>
        /// When not saving, only saveXML is cleared and the other fields keep their values.
        /// Otherwise only the field for the chosen target is written, embedded flag or external
        /// path, plus the publish-now flag.
        /// </summary>
        public void updatePublishInfo(PublishInfo publishInfo)
        {
            if(!saveXML())
            {
                publishInfo.saveXML = false;
                return;
            }
            else
            {
                publishInfo.saveXML = true;
                if (saveXMLEmbedded())
                {
                    publishInfo.saveXMLEmbedded = true;
                }
                else if (saveXMLExternal())
                {
                    publishInfo.saveXMLLocal = _xmlFileName;
                }
                publishInfo.runPublishNow = _publishReportNowCB.Checked;
            }
        }

        /// <summary>
        /// External with an empty path and embedded unchecked gives false even though do-not-save
        /// is off.
        /// </summary>
        public bool saveXML()
        {
            if(_doNotSave.Checked)
            {
                return false;
            }
            if(saveXMLExternal())
            {
                return true;
            }
            return _saveEmbeddedRB.Checked;
        }

        public bool saveXMLEmbedded()
        {
            return _saveEmbeddedRB.Checked;
        }

        /// <summary>
        /// The path check makes an external choice without a file count as no external save.
        /// </summary>
        public bool saveXMLExternal()
        {
            if (_saveExternalRB.Checked && string.IsNullOrEmpty(_xmlFileName) == false)
            {
                return true;
            }
            return false;
        }

        public string saveXMLExternalFileName()
        {
            return _xmlFileName;
        }

        /// <summary>
        /// Only the change to checked revalidates, since embedded is always a valid target.
        /// </summary>
        private void _saveEmbeddedRB_CheckedChanged(object sender, EventArgs e)
        {
            if (this._saveEmbeddedRB.Checked)
            {
                _publishWizard.NextEnabled = true;
                enableNextFinish();
            }
        }

        /// <summary>
        /// The path box and browse button are usable only while external is selected.
        /// </summary>
        private void _saveExternalRB_CheckedChanged(object sender, EventArgs e)
        {
            if (this._saveExternalRB.Checked)
            {
                _saveXMLExternalTB.Enabled = true;
                _saveXMLButton.Enabled = true;
            }
            else
            {
                _saveXMLExternalTB.Enabled = false;
                _saveXMLButton.Enabled = false;
            }
        }

        /// <summary>
        /// Clears both targets and publish-now, so saveXML and updatePublishInfo see no stale
        /// selection. Unchecking external, if it was selected, also disables the path controls
        /// through its handler.
        /// </summary>
        private void _doNotSave_CheckedChanged(object sender, EventArgs e)
        {
            if(_doNotSave.Checked)
            {
                _publishWizard.NextEnabled = true;
                this._publishReportNowCB.Checked = false;
                this._saveEmbeddedRB.Checked = false;
                this._saveExternalRB.Checked = false;
            }
        }

        /// <summary>
        /// The dialog opens preset with the current text. On OK, Constants.XMLEnding is appended
        /// when the name lacks it, so a name picked without that ending is stored with it. Setting
        /// the box text also fires _saveXMLExternalTB_TextChanged, which copies the same value back
        /// and revalidates.
        /// </summary>
        private void _saveXMLButton_Click(object sender, EventArgs e)
        {
            _saveFileDialog.Filter = _rmT.GetString("xmlFilter");
            _saveFileDialog.Title = _rmT.GetString("xmlExtension");
            _saveFileDialog.FileName = _saveXMLExternalTB.Text;
            if (_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                _xmlFileName = _saveFileDialog.FileName;
                if (!_xmlFileName.EndsWith(Constants.XMLEnding))
                {
                    _xmlFileName += Constants.XMLEnding;
                }
                _saveXMLExternalTB.Text = _xmlFileName;
                _localFileNameToolTip.SetToolTip(_saveXMLExternalTB, _xmlFileName);
                enableNextFinish();
            }
        }

        private void _saveReportToContentServerTBExternal_TextChanged(object sender, EventArgs e)
        {
            _xmlFileName = _saveXMLExternalTB.Text;
            if (!_xmlFileName.EndsWith(Constants.XMLEnding))
            {
                _xmlFileName += Constants.XMLEnding;
            }
            _saveXMLExternalTB.Text = _xmlFileName;
            _localFileNameToolTip.SetToolTip(_saveXMLExternalTB, _xmlFileName);
            enableNextFinish();
        }

        /// <summary>
        /// Copies typed text as is, without adding the ending, so emptying the box makes an
        /// external choice invalid at once.
        /// </summary>
        private void _saveXMLExternalTB_TextChanged(object sender, EventArgs e)
        {
            _xmlFileName = _saveXMLExternalTB.Text;
            enableNextFinish();
        }

        /// <summary>
        /// Fires on both check and uncheck. On its first call, and only when the wizard holds
        /// loaded publish info, it restores the saved target: embedded is selected directly. A
        /// saved external path is put in the box and external is checked with the TextChanged and
        /// CheckedChanged handlers detached, so neither one runs mid-setup; the code below then
        /// sets the path controls.
        /// </summary>
        private void _saveSettingsRB_CheckedChanged(object sender, EventArgs e)
        {
            if (!_readXML && _publishWizard.loadedPublishInfo != null)
            {
                //set the embedded buttons based on file name
                if (_reportTypeStep.loadXML())
                {
                    if (_reportTypeStep.loadEmbedded())
                    {
                        _saveEmbeddedRB.Enabled = true;
                        _saveExternalRB.Enabled = true;
                        _publishReportNowCB.Enabled = true;
                        _saveEmbeddedRB.Checked = true;
                    }
                    else
                    {
                        string xmlFileLoc = _reportTypeStep.loadXMLFile();
                        if (!string.IsNullOrEmpty(xmlFileLoc))
                        {
                            this._saveXMLExternalTB.TextChanged -= _saveXMLExternalTB_TextChanged;
                            _saveXMLExternalTB.Text = xmlFileLoc;
                            _xmlFileName = xmlFileLoc;
                            this._saveXMLExternalTB.TextChanged += _saveXMLExternalTB_TextChanged;

                            // set the saveXML externally
                            this._saveExternalRB.CheckedChanged -= _saveExternalRB_CheckedChanged;
                            this._saveExternalRB.Checked = true;
                            this._saveExternalRB.CheckedChanged += _saveExternalRB_CheckedChanged;
                        }
                    }
                }
                // Set even when no XML was loaded, so the restore is tried only once.
                _readXML = true;
            }
            // The two target radios and publish-now are enabled only while save-settings is
            // selected.
            if (_saveSettingsRB.Checked)
            {
                _saveEmbeddedRB.Enabled = true;
                _saveExternalRB.Enabled = true;
                _publishReportNowCB.Enabled = true;
            }
            else
            {
                _saveEmbeddedRB.Enabled = false;
                _saveExternalRB.Enabled = false;
                _publishReportNowCB.Enabled = false;
            }
            // Unless external is selected, the path controls are disabled and embedded becomes the
            // default target; this also runs on uncheck.
            if(_saveExternalRB.Checked)
            {
                this._saveXMLExternalTB.Enabled = true;
                this._saveXMLButton.Enabled = true;
            }
            else
            {
                this._saveXMLExternalTB.Enabled = false;
                this._saveXMLButton.Enabled = false;
                this._saveEmbeddedRB.Checked = true;
            }

            enableNextFinish();
        }

        /// <summary>
        /// Releases the tooltip container before the base control's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Do-not-save starts checked, so a new step defaults to saving nothing. Each of the four
        /// choice radios, the path box and the browse button is wired to its handler above. Layout
        /// is suspended while properties are applied from resources, and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishReportExportXML));
            this._saveFileDialog = new SaveFileDialog();
            this._localFileNameToolTip = new ToolTip(this.components);
            this._xmlToolTip = new ToolTip(this.components);
            this._docMgrEmbeddedToolTip = new ToolTip(this.components);
            this._docMgrExternalToolTip = new ToolTip(this.components);
            this._publishReportNowCB = new CheckBox();
            this._saveExternalRB = new RadioButton();
            this._saveEmbeddedRB = new RadioButton();
            this._saveXMLButton = new Button();
            this._saveXMLExternalTB = new TextBox();
            this._doNotSave = new RadioButton();
            this._saveSettingsRB = new RadioButton();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilDimensions
            // 
            this.ilDimensions.ImageStream = ((ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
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
            this.ilMemberDimensions.ImageStream = ((ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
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
            // _publishReportNowCB
            // 
            resources.ApplyResources(this._publishReportNowCB, "_publishReportNowCB");
            this._publishReportNowCB.Name = "_publishReportNowCB";
            this._publishReportNowCB.UseVisualStyleBackColor = true;
            // 
            // _saveExternalRB
            // 
            resources.ApplyResources(this._saveExternalRB, "_saveExternalRB");
            this._saveExternalRB.Name = "_saveExternalRB";
            this._saveExternalRB.UseVisualStyleBackColor = true;
            this._saveExternalRB.CheckedChanged += new EventHandler(this._saveExternalRB_CheckedChanged);
            // 
            // _saveEmbeddedRB
            // 
            resources.ApplyResources(this._saveEmbeddedRB, "_saveEmbeddedRB");
            this._saveEmbeddedRB.Name = "_saveEmbeddedRB";
            this._saveEmbeddedRB.UseVisualStyleBackColor = true;
            this._saveEmbeddedRB.CheckedChanged += new EventHandler(this._saveEmbeddedRB_CheckedChanged);
            // 
            // _saveXMLButton
            // 
            resources.ApplyResources(this._saveXMLButton, "_saveXMLButton");
            this._saveXMLButton.Name = "_saveXMLButton";
            this._saveXMLButton.UseVisualStyleBackColor = true;
            this._saveXMLButton.Click += new EventHandler(this._saveXMLButton_Click);
            // 
            // _saveXMLExternalTB
            // 
            resources.ApplyResources(this._saveXMLExternalTB, "_saveXMLExternalTB");
            this._saveXMLExternalTB.Name = "_saveXMLExternalTB";
            this._saveXMLExternalTB.TextChanged += new EventHandler(this._saveXMLExternalTB_TextChanged);
            // 
            // _doNotSave
            // 
            resources.ApplyResources(this._doNotSave, "_doNotSave");
            this._doNotSave.Checked = true;
            this._doNotSave.Name = "_doNotSave";
            this._doNotSave.TabStop = true;
            this._doNotSave.UseVisualStyleBackColor = true;
            this._doNotSave.CheckedChanged += new EventHandler(this._doNotSave_CheckedChanged);
            // 
            // _saveSettingsRB
            // 
            resources.ApplyResources(this._saveSettingsRB, "_saveSettingsRB");
            this._saveSettingsRB.Name = "_saveSettingsRB";
            this._saveSettingsRB.TabStop = true;
            this._saveSettingsRB.UseVisualStyleBackColor = true;
            this._saveSettingsRB.CheckedChanged += new EventHandler(this._saveSettingsRB_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._doNotSave);
            this.panel1.Controls.Add(this._saveSettingsRB);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PublishReportExportXML
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._publishReportNowCB);
            this.Controls.Add(this._saveExternalRB);
            this.Controls.Add(this._saveEmbeddedRB);
            this.Controls.Add(this._saveXMLButton);
            this.Controls.Add(this._saveXMLExternalTB);
            this.Controls.Add(this.panel1);
            this.Name = "PublishReportExportXML";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
