/*
 * Wizard step where the user writes the calculated member's formula, by typing or by inserting
 * operators and cell references through buttons and the cell selector. Edits are copied into the
 * shared CalculatedMemberData's _strFormula when the text box loses focus or the selector opens.
 * validate checks that stored string through the helper interface held in the shared data: first
 * against the metadata, then for web use when the checkbox is ticked. The check runs on leaving
 * the step and from the Validate button, which also saves user settings, including the checkbox's
 * bound state.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using QUASATORWizards;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class CalculatedMemberFormulaStep : BaseStep
    {
        #region Control Declarations


        private System.ComponentModel.IContainer components;
        private Button _btShowCellSelector;
        private Button _btAddition;
        private Button _btSubtraction;
        private Button _btMultiplication;
        private Button _btDivision;
        private Button _btValidate;
        private TextBox _tbFormula;
        private Button _btOpenParen;

        /// <summary>
        /// Data-bound to a user setting, so its state carries over once settings are saved.
        /// </summary>
        private CheckBox _ckValidateForWeb;
        private Panel panel1;


        private CalculatedMemberData _cmd;

        #endregion

        #region Initialization Code

        public CalculatedMemberFormulaStep(CalculatedMemberData cmd)	
        {
            _cmd = cmd;

            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Designer generated method
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedMemberFormulaStep));
            this._btShowCellSelector = new System.Windows.Forms.Button();
            this._btAddition = new System.Windows.Forms.Button();
            this._btSubtraction = new System.Windows.Forms.Button();
            this._btMultiplication = new System.Windows.Forms.Button();
            this._btDivision = new System.Windows.Forms.Button();
            this._btOpenParen = new System.Windows.Forms.Button();
            this._btValidate = new System.Windows.Forms.Button();
            this._tbFormula = new System.Windows.Forms.TextBox();
            this._ckValidateForWeb = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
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
            // 
            // _btShowCellSelector
            // 
            resources.ApplyResources(this._btShowCellSelector, "_btShowCellSelector");
            this._btShowCellSelector.Name = "_btShowCellSelector";
            this._btShowCellSelector.Click += new System.EventHandler(this._btShowCellSelector_Click);
            // 
            // _btAddition
            // 
            resources.ApplyResources(this._btAddition, "_btAddition");
            this._btAddition.Name = "_btAddition";
            this._btAddition.Click += new System.EventHandler(this._btAddition_Click);
            // 
            // _btSubtraction
            // 
            resources.ApplyResources(this._btSubtraction, "_btSubtraction");
            this._btSubtraction.Name = "_btSubtraction";
            this._btSubtraction.Click += new System.EventHandler(this._btSubtraction_Click);
            // 
            // _btMultiplication
            // 
            resources.ApplyResources(this._btMultiplication, "_btMultiplication");
            this._btMultiplication.Name = "_btMultiplication";
            this._btMultiplication.Click += new System.EventHandler(this._btMultiplication_Click);
            // 
            // _btDivision
            // 
            resources.ApplyResources(this._btDivision, "_btDivision");
            this._btDivision.Name = "_btDivision";
            this._btDivision.Click += new System.EventHandler(this._btDivision_Click);
            // 
            // _btOpenParen
            // 
            resources.ApplyResources(this._btOpenParen, "_btOpenParen");
            this._btOpenParen.Name = "_btOpenParen";
            this._btOpenParen.Tag = "";
            this._btOpenParen.Click += new System.EventHandler(this._btOpenParen_Click);
            // 
            // _btValidate
            // 
            resources.ApplyResources(this._btValidate, "_btValidate");
            this._btValidate.Name = "_btValidate";
            this._btValidate.Click += new System.EventHandler(this._btValidate_Click);
            // 
            // _tbFormula
            // 
            resources.ApplyResources(this._tbFormula, "_tbFormula");
            this._tbFormula.Name = "_tbFormula";
            this._tbFormula.Leave += new System.EventHandler(this._tbFormula_Leave);
            // 
            // Settings.Default
            // 
            this._ckValidateForWeb.Checked = global::Com.Garretra.Quasator.OfficeIntegration.Dialogs.Properties.Settings.Default._ckValidateForWeb_Checked;
            this._ckValidateForWeb.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Com.Garretra.Quasator.OfficeIntegration.Dialogs.Properties.Settings.Default, "_ckValidateForWeb_Checked", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // 
            // _ckValidateForWeb
            // 
            resources.ApplyResources(this._ckValidateForWeb, "_ckValidateForWeb");
            this._ckValidateForWeb.Name = "_ckValidateForWeb";
            this._ckValidateForWeb.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._btValidate);
            this.panel1.Controls.Add(this._ckValidateForWeb);
            this.panel1.Controls.Add(this._btShowCellSelector);
            this.panel1.Controls.Add(this._btAddition);
            this.panel1.Controls.Add(this._btSubtraction);
            this.panel1.Controls.Add(this._btOpenParen);
            this.panel1.Controls.Add(this._btMultiplication);
            this.panel1.Controls.Add(this._btDivision);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // CalculatedMemberFormulaStep
            // 
            this.Controls.Add(this._tbFormula);
            this.Controls.Add(this.panel1);
            this.Name = "CalculatedMemberFormulaStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.CalculatedMemberFormulaStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CalculatedMemberFormulaStep_ValidateStep);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion Control Declarations

        #region CreateCalculatedMemberFormulaStep Methods

        private void CalculatedMemberFormulaStep_ShowStep(object sender, System.EventArgs e)
        {
            // Name of the wizard and what this step is used for.
            this.Wizard.Title = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizFormulaStepTitle");

            // Wizard Step Title, in this case, the name of the wizard
            this.Wizard.Title2 = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizFormulaStepTitle2");

            // Text Message
            this.Wizard.Text = CalculatedMemberWizard.ResMgr.GetString("FMSNewCalculatedMemberWiz4");
            // Finish is enabled at this step, so the wizard can complete from here.
            Wizard.enableFinishButton();

            this.PreviousStep = "CalculatedMemberIdentificationStep";

            this.helpDisplayTopic = Constants.HelpTopic_WizCalcMemberFormula;


            // If there is no target provider, or its budget mode is not Regular,
            // disable the ckValidateForWeb checkbox.
			#region Disable ckValidateForWeb checkbox
            TargetProviderInterface tpi = ((ServerEntity)_cmd._table.getCube()).serverProvider.getTPI();
            // Web validation stays available only when the cube's server provider has a target
            // provider in Entry budget mode and the table is not supplemental. Otherwise the box
            // is forced off, and through its OnPropertyChanged binding the in-memory setting
            // becomes false too.
            if (tpi == null || tpi.getBudgetMode() != Constants.BudgetMode.Entry)
            {
                _ckValidateForWeb.Checked = false;
                _ckValidateForWeb.Enabled = false;
            }
            if(_cmd._table is Com.Garretra.Quasator.OfficeIntegration.View.SupplementalTable)
            {
                _ckValidateForWeb.Checked = false;
                _ckValidateForWeb.Enabled = false;
            }                        
			#endregion Disable ckValidateForWeb checkbox
            
            
            // Set up control.
			#region TextBox formula
            _btValidate.Text = CalculatedMemberWizard.ResMgr.GetString("FMSFormulaValidate");
            // Restores any formula kept in the shared data, for example after the cell selector
            // returns. An empty one starts from the formula prefix, and the caret goes to the end
            // so typing appends.
            _tbFormula.Text = _cmd._strFormula;
            if (_tbFormula.Text == null || _tbFormula.Text.Length < 1)
                _tbFormula.Text = Constants.FMSConstantExcelFormulaPrefix;
            _tbFormula.SelectionStart = _tbFormula.Text.Length;       

           	#endregion TextBox formula       

            this._tbFormula.Focus();

        }

        /// <summary>
        /// Stores the current text and flags that the wizard should resume at the formula step,
        /// then hands the shared data to the selector with this form as its owner.
        /// </summary>
        private void _btShowCellSelector_Click(object sender, System.EventArgs e)
        {
            _cmd._bBeginAtFormulaStep = true;
            _cmd._strFormula = _tbFormula.Text;

            _cmd._cmhi.showSelector(this.FindForm(), _cmd);

        }

        private void _btAddition_Click(object sender, System.EventArgs e)
        {
            addOperand(Constants.FMSAddition);
        }

        private void _btSubtraction_Click(object sender, System.EventArgs e)
        {
            addOperand(Constants.FMSSubtraction);

        }	

        private void _btMultiplication_Click(object sender, System.EventArgs e)
        {
            addOperand(Constants.FMSMultiplication);

        }	

        private void _btDivision_Click(object sender, System.EventArgs e)
        {
            addOperand(Constants.FMSDivision);


        }	

        /// <summary>
        /// When the caret is strictly inside the text, inserts the operator at the caret, replacing
        /// any selected text. At position 0 or at the end it appends instead and leaves any
        /// selection in place. Example: with text of length 4, caret 2 and selection length 1, the
        /// character at index 2 is removed, a one-character operator goes in at index 2, and the
        /// caret lands at 3.
        /// </summary>
        private void addOperand(string strOperand)
        {
            if (_tbFormula.SelectionStart > 0 && _tbFormula.SelectionStart < _tbFormula.Text.Length)
            {
                // The position is saved before Text is reassigned, so the insert and the new caret
                // both use the caret location from before the edit.
                int nLoc = _tbFormula.SelectionStart;

                if (_tbFormula.SelectionLength > 0)
                {
                    _tbFormula.Text = _tbFormula.Text.Remove(_tbFormula.SelectionStart, _tbFormula.SelectionLength);
                }

                _tbFormula.Text = _tbFormula.Text.Insert(nLoc, strOperand);
                _tbFormula.SelectionStart = nLoc + strOperand.Length;
                _tbFormula.SelectionLength = 0;
                _tbFormula.Focus();
            }
            else    // otherwise, add the operand to the end of the formula
            {
                _tbFormula.Text = _tbFormula.Text + strOperand;
                _tbFormula.SelectionStart = _tbFormula.Text.Length;
                _tbFormula.Focus();
            }
        }	

        /// <summary>
        /// Keeps _cmd._strFormula in step with the box, since validate and the cell selector read
        /// the formula from the shared data, not from the control.
        /// </summary>
        private void _tbFormula_Leave(object sender, System.EventArgs e)
        {
            _cmd._strFormula = _tbFormula.Text;
        }

        private void CalculatedMemberFormulaStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.validate())
                e.Cancel = true;
        }

        /// <summary>
        /// Validates the cell expression in this controls' text box against the metadata.
        /// </summary>
        /// <returns>true if the formula is valid, false otherwise.</returns>
        internal bool validate()
        {
            string strErrorMessage ="";

            // The metadata check runs first. Its error text is appended to the failure message,
            // and failing here skips the web check.
            if (!_cmd._cmhi.validateFormula(_cmd._strFormula, out strErrorMessage, _cmd))
            {
                MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidation") + strErrorMessage, CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidationCaption"));
                return false;                
            }

            if (_ckValidateForWeb.Checked)
            {
                bool bSuccess = false;
                System.Collections.Generic.List<string> messages = null;

                // An exception from the web check counts as a failure: it is traced, and its
                // message is added to any messages already returned.
                try
                {
                    bSuccess = _cmd._cmhi.validateCMForWeb(_cmd._strFormula, out messages);
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, "error for formula " + _cmd._strFormula + " : " + ex.Message, Global.DebugMessageLevel.Error);
                    if (messages == null)
                    {
                        messages = new System.Collections.Generic.List<string>();
                    }
                    messages.Add(ex.Message);
                }
                if (!bSuccess)
                {
                    // Puts each message on its own tab-indented line after a leading blank line.
                    // Two messages give a newline, then a tab and the first message, then a tab
                    // and the second, each line terminated.
                    System.IO.StringWriter sw = new System.IO.StringWriter();
                    sw.WriteLine();
                    for (int i = 0; i < messages.Count; i++)
                    {
                        sw.WriteLine("\t" + messages[i]);
                    }
                    MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidation") + sw.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// After addOperand the caret sits just past the inserted text, so stepping back one puts
        /// it before the last inserted character.
        /// </summary>
        private void _btOpenParen_Click(object sender, System.EventArgs e)
        {
            addOperand(Constants.FMSParens);

            // move the cursor pointer back 1 position so that the user will start typing in
            // between the 2 parens that we just entered
            _tbFormula.SelectionStart = _tbFormula.SelectionStart - 1;
        }

        /// <summary>
        /// Settings are saved whether or not validation passes, which persists the web-validation
        /// checkbox state through its binding.
        /// </summary>
        private void _btValidate_Click(object sender, System.EventArgs e)
        {
            if (this.validate())
                MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSFormulaValidated"));

            // save user settings
            Properties.Settings.Default.Save();
        }
        #endregion CreateCalculatedMemberFormulaStep Methods
    }
}
