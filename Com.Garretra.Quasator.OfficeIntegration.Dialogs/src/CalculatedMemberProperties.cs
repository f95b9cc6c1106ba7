/*
 * Implements a modal properties dialog for one calculated member, held in the CalculatedMemberData
 * passed to the constructor. On Load it fills the controls from _cmd._cm and _cmd._strFormula, and
 * disables every editing control when the table's freezeCells is set. The formula box copies its
 * text into _cmd._strFormula on every change, so validation and the cell selector always work on
 * the current text. OK runs validate(), writes the fields back into _cmd._cm, calls
 * updateAffectedTables and closes. The chosen position member is kept in its own field until OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs.Properties;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class CalculatedMemberProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btOK;
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.Button _btHelp;
		private System.Windows.Forms.TabControl _tcPanel;
		private System.Windows.Forms.TabPage _tpGeneral;
		private System.Windows.Forms.TabPage _tpFormula;
		private System.Windows.Forms.GroupBox _gbIdentification;
		private System.Windows.Forms.GroupBox _gbPosition;
		private System.Windows.Forms.TextBox _tbDescription;
		private System.Windows.Forms.Label _lbDescription;
		private System.Windows.Forms.TextBox _tbName;
		private System.Windows.Forms.Label _lbName;
		private System.Windows.Forms.Label _lbCode;
		private System.Windows.Forms.TextBox _tbCode;
		private System.Windows.Forms.RadioButton _rbBefore;
		private System.Windows.Forms.RadioButton _rbAfter;
		private System.Windows.Forms.Button _btShowMembers;
		private System.Windows.Forms.TextBox _tbFormula;
		private System.Windows.Forms.Button _btValidate;
		private System.Windows.Forms.Button _btDivision;
		private System.Windows.Forms.Button _btMultiplication;
		private System.Windows.Forms.Button _btSubtraction;
		private System.Windows.Forms.Button _btAddition;
		private System.Windows.Forms.Button _btShowCellSelector;
		private System.Windows.Forms.Label _lbFormula;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private TextBox _tbMember;
		private Button _btOpenParen;
		private CalculatedMemberData _cmd;
        /// <summary>
        /// Help topic shown by the Help button; _tcPanel_SelectedIndexChanged switches it between
        /// the General and Formula topics.
        /// </summary>
        private string _strHelp = Constants.HelpTopic_WinCalcMembersPropertiesTabGeneral;
		/// <summary>
		/// Working copy of the position member code, set in the constructor. The member picker
		/// changes it, and it reaches _cmd._cm only on OK, so Cancel leaves the model untouched.
		/// </summary>
		private string _strPositionMemberCode;
		private CheckBox _ckValidateForWeb;
		private RadioButton _rbReplaceMember;

		/// <summary>
		/// Reads cmd._cm before the controls exist, so both cmd and cmd._cm must be non-null here.
		/// </summary>
		public CalculatedMemberProperties(CalculatedMemberData cmd)
		{
			_cmd = cmd;
			_strPositionMemberCode = _cmd._cm.positionMemberCode;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedMemberProperties));
			this._btOK = new System.Windows.Forms.Button();
			this._btCancel = new System.Windows.Forms.Button();
			this._btHelp = new System.Windows.Forms.Button();
			this._tcPanel = new System.Windows.Forms.TabControl();
			this._tpGeneral = new System.Windows.Forms.TabPage();
			this._gbPosition = new System.Windows.Forms.GroupBox();
			this._rbReplaceMember = new System.Windows.Forms.RadioButton();
			this._btShowMembers = new System.Windows.Forms.Button();
			this._tbMember = new System.Windows.Forms.TextBox();
			this._rbAfter = new System.Windows.Forms.RadioButton();
			this._rbBefore = new System.Windows.Forms.RadioButton();
			this._gbIdentification = new System.Windows.Forms.GroupBox();
			this._tbDescription = new System.Windows.Forms.TextBox();
			this._lbDescription = new System.Windows.Forms.Label();
			this._tbName = new System.Windows.Forms.TextBox();
			this._lbName = new System.Windows.Forms.Label();
			this._lbCode = new System.Windows.Forms.Label();
			this._tbCode = new System.Windows.Forms.TextBox();
			this._tpFormula = new System.Windows.Forms.TabPage();
			this._ckValidateForWeb = new System.Windows.Forms.CheckBox();
			this._lbFormula = new System.Windows.Forms.Label();
			this._tbFormula = new System.Windows.Forms.TextBox();
			this._btValidate = new System.Windows.Forms.Button();
			this._btOpenParen = new System.Windows.Forms.Button();
			this._btDivision = new System.Windows.Forms.Button();
			this._btMultiplication = new System.Windows.Forms.Button();
			this._btSubtraction = new System.Windows.Forms.Button();
			this._btAddition = new System.Windows.Forms.Button();
			this._btShowCellSelector = new System.Windows.Forms.Button();
			this._tcPanel.SuspendLayout();
			this._tpGeneral.SuspendLayout();
			this._gbPosition.SuspendLayout();
			this._gbIdentification.SuspendLayout();
			this._tpFormula.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btOK
			// 
			this._btOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btOK.Location = new System.Drawing.Point(328, 432);
			this._btOK.Name = "_btOK";
			this._btOK.Size = new System.Drawing.Size(75, 23);
			this._btOK.TabIndex = 1;
			this._btOK.Text = "OK";
			this._btOK.Click += new System.EventHandler(this._btOK_Click);
			// 
			// _btCancel
			// 
			this._btCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btCancel.Location = new System.Drawing.Point(408, 432);
			this._btCancel.Name = "_btCancel";
			this._btCancel.Size = new System.Drawing.Size(75, 23);
			this._btCancel.TabIndex = 2;
			this._btCancel.Text = "Cancel";
			this._btCancel.Click += new System.EventHandler(this._btCancel_Click);
			// 
			// _btHelp
			// 
			this._btHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btHelp.Location = new System.Drawing.Point(488, 432);
			this._btHelp.Name = "_btHelp";
			this._btHelp.Size = new System.Drawing.Size(75, 23);
			this._btHelp.TabIndex = 3;
			this._btHelp.Text = "&Help";
			this._btHelp.Click += new System.EventHandler(this._btHelp_Click);
			// 
			// _tcPanel
			// 
			this._tcPanel.Controls.Add(this._tpGeneral);
			this._tcPanel.Controls.Add(this._tpFormula);
			this._tcPanel.Location = new System.Drawing.Point(5, 8);
			this._tcPanel.Name = "_tcPanel";
			this._tcPanel.SelectedIndex = 0;
			this._tcPanel.Size = new System.Drawing.Size(565, 408);
			this._tcPanel.TabIndex = 0;
			this._tcPanel.TabStop = false;
			this._tcPanel.SelectedIndexChanged += new System.EventHandler(this._tcPanel_SelectedIndexChanged);
			// 
			// _tpGeneral
			// 
			this._tpGeneral.Controls.Add(this._gbPosition);
			this._tpGeneral.Controls.Add(this._gbIdentification);
			this._tpGeneral.Location = new System.Drawing.Point(4, 22);
			this._tpGeneral.Name = "_tpGeneral";
			this._tpGeneral.Size = new System.Drawing.Size(557, 382);
			this._tpGeneral.TabIndex = 0;
			this._tpGeneral.Text = "G";
			// 
			// _gbPosition
			// 
			this._gbPosition.Controls.Add(this._rbReplaceMember);
			this._gbPosition.Controls.Add(this._btShowMembers);
			this._gbPosition.Controls.Add(this._tbMember);
			this._gbPosition.Controls.Add(this._rbAfter);
			this._gbPosition.Controls.Add(this._rbBefore);
			this._gbPosition.Location = new System.Drawing.Point(8, 240);
			this._gbPosition.Name = "_gbPosition";
			this._gbPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._gbPosition.Size = new System.Drawing.Size(535, 128);
			this._gbPosition.TabIndex = 1;
			this._gbPosition.TabStop = false;
			this._gbPosition.Text = "Position";
			// 
			// _rbReplaceMember
			// 
			this._rbReplaceMember.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._rbReplaceMember.Location = new System.Drawing.Point(24, 12);
			this._rbReplaceMember.Name = "_rbReplaceMember";
			this._rbReplaceMember.Size = new System.Drawing.Size(500, 20);
			this._rbReplaceMember.TabIndex = 6;
			this._rbReplaceMember.Text = "Replace Member";
			// 
			// _btShowMembers
			// 
			this._btShowMembers.Image = ((System.Drawing.Image)(resources.GetObject("_btShowMembers.Image")));
			this._btShowMembers.Location = new System.Drawing.Point(240, 65);
			this._btShowMembers.Name = "_btShowMembers";
			this._btShowMembers.Size = new System.Drawing.Size(32, 23);
			this._btShowMembers.TabIndex = 2;
			this._btShowMembers.Click += new System.EventHandler(this._btShowMembers_Click);
			// 
			// _tbMember
			// 
			this._tbMember.Location = new System.Drawing.Point(24, 68);
			this._tbMember.Name = "_tbMember";
			this._tbMember.Size = new System.Drawing.Size(200, 20);
			this._tbMember.TabIndex = 1;
			// 
			// _rbAfter
			// 
			this._rbAfter.Location = new System.Drawing.Point(24, 94);
			this._rbAfter.Name = "_rbAfter";
			this._rbAfter.Size = new System.Drawing.Size(504, 24);
			this._rbAfter.TabIndex = 3;
			this._rbAfter.Text = "After member";
			this._rbAfter.CheckedChanged += new System.EventHandler(this._rbAfter_CheckedChanged);
			// 
			// _rbBefore
			// 
			this._rbBefore.Location = new System.Drawing.Point(24, 38);
			this._rbBefore.Name = "_rbBefore";
			this._rbBefore.Size = new System.Drawing.Size(504, 24);
			this._rbBefore.TabIndex = 0;
			this._rbBefore.Text = "Before member";
			// 
			// _gbIdentification
			// 
			this._gbIdentification.Controls.Add(this._tbDescription);
			this._gbIdentification.Controls.Add(this._lbDescription);
			this._gbIdentification.Controls.Add(this._tbName);
			this._gbIdentification.Controls.Add(this._lbName);
			this._gbIdentification.Controls.Add(this._lbCode);
			this._gbIdentification.Controls.Add(this._tbCode);
			this._gbIdentification.Location = new System.Drawing.Point(8, 8);
			this._gbIdentification.Name = "_gbIdentification";
			this._gbIdentification.Size = new System.Drawing.Size(535, 216);
			this._gbIdentification.TabIndex = 0;
			this._gbIdentification.TabStop = false;
			this._gbIdentification.Text = "Identification";
			// 
			// _tbDescription
			// 
			this._tbDescription.Location = new System.Drawing.Point(16, 136);
			this._tbDescription.Multiline = true;
			this._tbDescription.Name = "_tbDescription";
			this._tbDescription.Size = new System.Drawing.Size(320, 64);
			this._tbDescription.TabIndex = 2;
			// 
			// _lbDescription
			// 
			this._lbDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._lbDescription.Location = new System.Drawing.Point(16, 112);
			this._lbDescription.Name = "_lbDescription";
			this._lbDescription.Size = new System.Drawing.Size(100, 23);
			this._lbDescription.TabIndex = 5;
			this._lbDescription.Text = "Description:";
			this._lbDescription.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _tbName
			// 
			this._tbName.Location = new System.Drawing.Point(16, 88);
			this._tbName.Name = "_tbName";
			this._tbName.Size = new System.Drawing.Size(320, 20);
			this._tbName.TabIndex = 1;
			this._tbName.TextChanged += new System.EventHandler(this._tbName_TextChanged);
			// 
			// _lbName
			// 
			this._lbName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._lbName.Location = new System.Drawing.Point(16, 64);
			this._lbName.Name = "_lbName";
			this._lbName.Size = new System.Drawing.Size(100, 23);
			this._lbName.TabIndex = 4;
			this._lbName.Text = "Name:";
			this._lbName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _lbCode
			// 
			this._lbCode.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this._lbCode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._lbCode.Location = new System.Drawing.Point(16, 24);
			this._lbCode.Name = "_lbCode";
			this._lbCode.Size = new System.Drawing.Size(100, 16);
			this._lbCode.TabIndex = 3;
			this._lbCode.Text = "Code:";
			this._lbCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _tbCode
			// 
			this._tbCode.Location = new System.Drawing.Point(16, 40);
			this._tbCode.Name = "_tbCode";
			this._tbCode.Size = new System.Drawing.Size(320, 20);
			this._tbCode.TabIndex = 0;
			// 
			// _tpFormula
			// 
			this._tpFormula.Controls.Add(this._ckValidateForWeb);
			this._tpFormula.Controls.Add(this._lbFormula);
			this._tpFormula.Controls.Add(this._tbFormula);
			this._tpFormula.Controls.Add(this._btValidate);
			this._tpFormula.Controls.Add(this._btOpenParen);
			this._tpFormula.Controls.Add(this._btDivision);
			this._tpFormula.Controls.Add(this._btMultiplication);
			this._tpFormula.Controls.Add(this._btSubtraction);
			this._tpFormula.Controls.Add(this._btAddition);
			this._tpFormula.Controls.Add(this._btShowCellSelector);
			this._tpFormula.Location = new System.Drawing.Point(4, 22);
			this._tpFormula.Name = "_tpFormula";
			this._tpFormula.Size = new System.Drawing.Size(557, 382);
			this._tpFormula.TabIndex = 1;
			this._tpFormula.Text = "F";
			this._tpFormula.Click += new System.EventHandler(this._tpFormula_Click);
			// 
			// _ckValidateForWeb
			// 
			this._ckValidateForWeb.AutoSize = true;
			this._ckValidateForWeb.Checked = Settings.Default._ckValidateForWeb_Checked;
			this._ckValidateForWeb.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Com.Garretra.Quasator.OfficeIntegration.Dialogs.Properties.Settings.Default, "_ckValidateForWeb_Checked", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._ckValidateForWeb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._ckValidateForWeb.Location = new System.Drawing.Point(380, 347);
			this._ckValidateForWeb.Name = "_ckValidateForWeb";
			this._ckValidateForWeb.Size = new System.Drawing.Size(130, 17);
			this._ckValidateForWeb.TabIndex = 9;
			this._ckValidateForWeb.Text = "Validate for web forms";
			this._ckValidateForWeb.UseVisualStyleBackColor = true;
			// 
			// _lbFormula
			// 
			this._lbFormula.Location = new System.Drawing.Point(8, 8);
			this._lbFormula.Name = "_lbFormula";
			this._lbFormula.Size = new System.Drawing.Size(100, 16);
			this._lbFormula.TabIndex = 8;
			this._lbFormula.Text = "Formula";
			this._lbFormula.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _tbFormula
			// 
			this._tbFormula.Location = new System.Drawing.Point(8, 32);
			this._tbFormula.Multiline = true;
			this._tbFormula.Name = "_tbFormula";
			this._tbFormula.Size = new System.Drawing.Size(536, 296);
			this._tbFormula.TabIndex = 0;
			this._tbFormula.TextChanged += new System.EventHandler(this._tbFormula_TextChanged);
			// 
			// _btValidate
			// 
			this._btValidate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btValidate.Location = new System.Drawing.Point(285, 344);
			this._btValidate.Name = "_btValidate";
			this._btValidate.Size = new System.Drawing.Size(75, 23);
			this._btValidate.TabIndex = 7;
			this._btValidate.Text = "Validate";
			this._btValidate.Click += new System.EventHandler(this._btValidate_Click);
			// 
			// _btOpenParen
			// 
			this._btOpenParen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this._btOpenParen.Image = ((System.Drawing.Image)(resources.GetObject("_btOpenParen.Image")));
			this._btOpenParen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btOpenParen.Location = new System.Drawing.Point(233, 344);
			this._btOpenParen.Name = "_btOpenParen";
			this._btOpenParen.Size = new System.Drawing.Size(35, 23);
			this._btOpenParen.TabIndex = 6;
			this._btOpenParen.Tag = "";
			this._btOpenParen.Click += new System.EventHandler(this._btOpenParen_Click);
			// 
			// _btDivision
			// 
			this._btDivision.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this._btDivision.Image = ((System.Drawing.Image)(resources.GetObject("_btDivision.Image")));
			this._btDivision.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btDivision.Location = new System.Drawing.Point(193, 344);
			this._btDivision.Name = "_btDivision";
			this._btDivision.Size = new System.Drawing.Size(35, 23);
			this._btDivision.TabIndex = 5;
			this._btDivision.Click += new System.EventHandler(this._btDivision_Click);
			// 
			// _btMultiplication
			// 
			this._btMultiplication.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this._btMultiplication.Image = ((System.Drawing.Image)(resources.GetObject("_btMultiplication.Image")));
			this._btMultiplication.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btMultiplication.Location = new System.Drawing.Point(153, 344);
			this._btMultiplication.Name = "_btMultiplication";
			this._btMultiplication.Size = new System.Drawing.Size(35, 23);
			this._btMultiplication.TabIndex = 4;
			this._btMultiplication.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this._btMultiplication.Click += new System.EventHandler(this._btMultiplication_Click);
			// 
			// _btSubtraction
			// 
			this._btSubtraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
			this._btSubtraction.Image = ((System.Drawing.Image)(resources.GetObject("_btSubtraction.Image")));
			this._btSubtraction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btSubtraction.Location = new System.Drawing.Point(113, 344);
			this._btSubtraction.Name = "_btSubtraction";
			this._btSubtraction.Size = new System.Drawing.Size(35, 23);
			this._btSubtraction.TabIndex = 3;
			this._btSubtraction.Click += new System.EventHandler(this._btSubtraction_Click);
			// 
			// _btAddition
			// 
			this._btAddition.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this._btAddition.Image = ((System.Drawing.Image)(resources.GetObject("_btAddition.Image")));
			this._btAddition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btAddition.Location = new System.Drawing.Point(73, 344);
			this._btAddition.Name = "_btAddition";
			this._btAddition.Size = new System.Drawing.Size(35, 23);
			this._btAddition.TabIndex = 2;
			this._btAddition.Click += new System.EventHandler(this._btAddition_Click);
			// 
			// _btShowCellSelector
			// 
			this._btShowCellSelector.Image = ((System.Drawing.Image)(resources.GetObject("_btShowCellSelector.Image")));
			this._btShowCellSelector.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btShowCellSelector.Location = new System.Drawing.Point(17, 344);
			this._btShowCellSelector.Name = "_btShowCellSelector";
			this._btShowCellSelector.Size = new System.Drawing.Size(40, 23);
			this._btShowCellSelector.TabIndex = 1;
			this._btShowCellSelector.Click += new System.EventHandler(this._btShowCellSelector_Click);
			// 
			// CalculatedMemberProperties
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(584, 471);
			this.ControlBox = false;
			this.Controls.Add(this._btOK);
			this.Controls.Add(this._btCancel);
			this.Controls.Add(this._btHelp);
			this.Controls.Add(this._tcPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CalculatedMemberProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Properties";
			this.Load += new System.EventHandler(this.CalculatedMemberProperties_Load);
			this.Closed += new System.EventHandler(this.CalculatedMemberProperties_Closed);
			this._tcPanel.ResumeLayout(false);
			this._tpGeneral.ResumeLayout(false);
			this._gbPosition.ResumeLayout(false);
			this._gbPosition.PerformLayout();
			this._gbIdentification.ResumeLayout(false);
			this._gbIdentification.PerformLayout();
			this._tpFormula.ResumeLayout(false);
			this._tpFormula.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Saves the current formula and sets _bStartAtPropertiesFormula before opening the
		/// selector. A properties dialog loaded with this data then opens on the Formula tab with
		/// this text.
		/// </summary>
		private void _btShowCellSelector_Click(object sender, System.EventArgs e)
		{
			_cmd._strFormula = _tbFormula.Text;
			_cmd._bStartAtPropertiesFormula = true;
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
		/// Inserts an operator at the caret. If the caret is strictly inside the text, any
		/// selection is replaced. If the caret is at position 0 or at the end, the operand is
		/// appended instead. Example: text "A1B2", caret at 2, operand "+" gives "A1+B2" with the
		/// caret at 3.
		/// </summary>
		private void addOperand(string strOperand)
		{
			if (_tbFormula.SelectionStart > 0 && _tbFormula.SelectionStart < _tbFormula.Text.Length)
			{
				int nStart = _tbFormula.SelectionStart;
				
				if (_tbFormula.SelectionLength > 0)
				{
					_tbFormula.Text = _tbFormula.Text.Remove(_tbFormula.SelectionStart, _tbFormula.SelectionLength);
				}

				// Uses the saved nStart instead of reading SelectionStart again after Text has
				// been reassigned.
				_tbFormula.Text = _tbFormula.Text.Insert(nStart, strOperand);

				_tbFormula.SelectionStart = nStart + strOperand.Length;
				_tbFormula.SelectionLength = 0;
				_tbFormula.Focus();

			}
			else
			{
				_tbFormula.Text += strOperand;
				_tbFormula.SelectionStart = _tbFormula.Text.Length;
				_tbFormula.Focus();
			}

		}

		/// <summary>
		/// Localises the captions, then copies the member into the controls. Each editing control
		/// is enabled only while the table's cells are not frozen.
		/// </summary>
		private void CalculatedMemberProperties_Load(object sender, System.EventArgs e)
		{	
			_gbIdentification.Text = ResMgr.GetString("FMSCalcMemWizIDStepTitle");
            _gbPosition.Text = ResMgr.GetString("FMSCalcMemWizPositionStepTitle");

            _btCancel.Text = ResMgr.GetString("FMSTCWizardCancel");
            _btHelp.Text = ResMgr.GetString("FMSTCWizardHelp");
            _lbCode.Text = ResMgr.GetString("FMSCalcMemberPropertyCode");
            _lbName.Text = ResMgr.GetString("FMSCalcMemberPropertyName");
            _lbFormula.Text = ResMgr.GetString("FMSCalcMemberPropertyFormula:");
            _lbDescription.Text = ResMgr.GetString("FMSCalcMemberPropertyDescription");
            _rbAfter.Text = ResMgr.GetString("FMSCalcMemberPropertyAfterMember");
            _rbBefore.Text = ResMgr.GetString("FMSCalcMemberPropertyBeforeMember");
            _btOK.Text = ResMgr.GetString("FMSCalculatedMemberOk");
            _tpFormula.Text = ResMgr.GetString("FMSCalcMemberPropertyTabFormula");
            _tpGeneral.Text = ResMgr.GetString("FMSCalcMemberPropertyTabGeneral");
			// With frozen cells OK is disabled, so the dialog becomes view-only; Cancel and Help
			// remain available.
			_btOK.Enabled = !_cmd._table.freezeCells;

			_ckValidateForWeb.Text = ResMgr.GetString("FMSFormulaValidateForWeb");
			_btValidate.Text = ResMgr.GetString("FMSFormulaValidate");
			_btValidate.Enabled = !_cmd._table.freezeCells;
			_ckValidateForWeb.Enabled = !_cmd._table.freezeCells;
			// Supplemental tables never get web validation. Unchecking here also updates the bound
			// Settings value in memory, because the binding in InitializeComponent uses
			// OnPropertyChanged.
			if (_cmd._table is OfficeIntegration.View.SupplementalTable)
			{
				_ckValidateForWeb.Checked = false;
				_ckValidateForWeb.Enabled = false;
			}

            _tbCode.Text = _cmd._cm.code;
            _tbDescription.Text = _cmd._cm.description;
            _tbDescription.Enabled = !_cmd._table.freezeCells;
            _tbName.Text = _cmd._cm.name;
            _tbName.Enabled = !_cmd._table.freezeCells;
            _tbFormula.Text = _cmd._strFormula;
            _tbFormula.Enabled = !_cmd._table.freezeCells;
            _tbMember.Text = _cmd._cm.positionMemberCode;
            _tbMember.Enabled = !_cmd._table.freezeCells;
            _btShowMembers.Enabled = !_cmd._table.freezeCells;
            // Exactly one of After and Before starts checked, taken from positionAfter.
            _rbAfter.Checked = _cmd._cm.positionAfter;
            _rbAfter.Enabled = !_cmd._table.freezeCells;
            _rbBefore.Checked = !_cmd._cm.positionAfter;
            _rbBefore.Enabled = !_cmd._table.freezeCells;
            _btAddition.Enabled = !_cmd._table.freezeCells;
            _btSubtraction.Enabled = !_cmd._table.freezeCells;
            _btMultiplication.Enabled = !_cmd._table.freezeCells;
            _btDivision.Enabled = !_cmd._table.freezeCells;
            _btOpenParen.Enabled = !_cmd._table.freezeCells;
            _btShowCellSelector.Enabled = !_cmd._table.freezeCells;

			// The flag is reset as it is consumed, so the next plain open starts on the General
			// tab with the caret at the end of the name.
			if (_cmd._bStartAtPropertiesFormula)
			{
				_cmd._bStartAtPropertiesFormula = false;
				_tcPanel.SelectedTab = _tpFormula;
				_tbFormula.Focus();
			}
			else
			{
				_tbName.SelectionStart = _tbName.Text.Length;
				_tbName.Focus();
			}
            // The code box is never editable. OK still writes _tbCode.Text back, which is the code
            // loaded here.
            _tbCode.Enabled = false;
            _rbReplaceMember.Visible = false;
            _rbReplaceMember.Enabled = false;
            // In replace-member mode a checked radio button that cannot be toggled is shown. Both
            // group boxes are disabled, so only the formula can change.
            if (_cmd._cm.replaceMember)
            {
                _rbReplaceMember.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyReplaceMember");
                _rbReplaceMember.Visible = true;
                _rbReplaceMember.AutoCheck = false;
                _rbReplaceMember.Checked = true;
                _gbIdentification.Enabled = false;
                _gbPosition.Enabled = false;
            }
		}

		/// <summary>
		/// Keeps the window title as the localised caption, a dash, then the current name.
		/// </summary>
		private void _tbName_TextChanged(object sender, System.EventArgs e)
		{
			this.Text = ResMgr.GetString("FMSCalulatedMemberProperties") + "-" + _tbName.Text;
		}

		/// <summary>
		/// Searches the tree depth first, matching each MemberTreeNode's Member.Code against every
		/// non-null code and storing the match in that code's slot. nFound counts matches rather
		/// than filled slots. A code matched at two nodes counts twice, and the later member stays
		/// in the slot.
		/// </summary>
		private void findMembers(TreeNodeCollection tnc, string[] arCodes, Member[] foundMembers, int nPrevFound, out int nFound)
		{
			nFound = nPrevFound;
			foreach (TreeNode tn in tnc)
			{
				if (tn is MemberTreeNode)
				{
					MemberTreeNode mtn = (MemberTreeNode)tn;
					// Example: with codes {"C1","P"}, matching C1 gives nFound 1, then matching P
					// gives 2, which equals the length and ends the search.
					for (int i = 0; i != arCodes.Length; ++i)
					{
						if (arCodes[i] != null && mtn.member.Code.CompareTo(arCodes[i]) == 0)
						{
							foundMembers[i] = mtn.member;
							++nFound;
							if (nFound == foundMembers.Length)
							{
								// This return leaves only the current level. Callers higher up see
								// the full count at the check after their recursive call and
								// break.
								return;
							}
							
						}
					}
				}				
				if (tn.Nodes != null && tn.Nodes.Count > 0)
				{
					// Passes the running count down so the stopping test covers matches made
					// anywhere in the tree.
					findMembers(tn.Nodes, arCodes, foundMembers, nFound, out nFound);
					if (nFound == foundMembers.Length)
						break;
				}
			}
		}

		/// <summary>
		/// Returns false for a null tree, a null code array or an empty one. Returns true when at
		/// least one code matched, so callers must null-check each slot. An exception is traced and
		/// gives false, possibly leaving a partly filled array.
		/// </summary>
		private bool findMembers(TreeNodeCollection tnc, string[] arCodes, out Member[] foundMembers)
		{
			foundMembers = null;
			try
			{
				if (tnc == null || arCodes == null || arCodes.Length == 0)
				{
					return false;
				}
				
				foundMembers = new Member[arCodes.Length];

				int nFound = 0;
				int t;
				for (t = 0; t != foundMembers.Length; ++t)
				{
					foundMembers[t] = null;
				}

				findMembers(tnc, arCodes, foundMembers, nFound, out nFound);
				if (nFound > 0)
				{
					return true;
				}
			}
			catch(Exception eGARRETRA)
			{
				Global.TraceException(eGARRETRA, "", Global.DebugMessageLevel.Error);			
			}
			return false;
		}
		/// <summary>
		/// Builds a member tree for the calculated member's dimension. A query hierarchy is used
		/// when present, otherwise the cube's hierarchy. The tree is used to find this member and
		/// the current position member, and the picker dialog then chooses a new position member.
		/// </summary>
		private void _btShowMembers_Click(object sender, System.EventArgs e)
		{
			TreeNode root = new TreeNode();
			
			Hierarchy hier = null;
			QueryHierarchy qh = _cmd._table.getQuery().getQueryHierarchy(_cmd._cm.getDimTypeId(_cmd._table.getQuery()));
			if (qh != null)
			{
				//multidimensional provider
				qh.getMembersAsTree(_cmd._query.cube, root.Nodes, qh.displayModeEnum, (OverrideProviderInterface)_cmd._query, 0L, null, int.MinValue);
			}
			else
			{
				//one dimensional provider
				hier = _cmd._cm.getHierarchy(_cmd._query.cube);
				if (hier != null)
				{
					hier.getMembersAsTree(root.Nodes, MetaDataEntity.DisplayMode.Code, 0L, null);
				}				
			}

			Member mDim = null;
			Member mTemp = null;
			Member[] arTempMember = null;
			try
			{
				// Slot 0 is the calculated member's own code and slot 1 the position member code;
				// a null position code is skipped by the search.
				if (findMembers(root.Nodes, new string[]{_cmd._cm.code, _strPositionMemberCode},
					out arTempMember))
				{
					mDim = arTempMember[0];
					mTemp = arTempMember[1];
				}
			}
			catch(Exception eGARRETRA)
			{
				Global.TraceException(eGARRETRA, "", Global.DebugMessageLevel.Error);			
			}
			Member[] arDim = null;
			if (mDim != null)
			{
				arDim = new Member[]{mDim};
			}

			// When the position member is not in the tree, the picker starts from the data's
			// selected member.
			if (mTemp == null)
			{
				mTemp = _cmd._selectedMember;
			}
			bool bShowOneLevelAnyway = false;
			// _cmd._cm was already dereferenced above, so reaching this line means the flag
			// becomes true.
			if (_cmd._cm != null)
				bShowOneLevelAnyway = true;

			Member[] arSelectedMember = new Member[]{mTemp};

			//max NUMBER OF CHECKED MEMBERS
			int nMax = 0;
			SelectSlicerMembers dialog = new SelectSlicerMembers(qh, mTemp, hier, new Member[][]{arDim}, _cmd._query.cube, (OverrideProviderInterface)_cmd._query, _cmd._table.readOnly, 
				true, arSelectedMember, _cmd._table.sharedSlicers, nMax, bShowOneLevelAnyway);
			
			dialog.ShowDialog();

			// Only the picker changes the position. Text typed into _tbMember is never read back,
			// because OK saves _strPositionMemberCode.
			if (dialog.DialogResult == DialogResult.OK)
			{
				_strPositionMemberCode = dialog.slicerMember.Code;
				_tbMember.Text = _strPositionMemberCode;
			}
		}

		/// <summary>
		/// If validation fails, the dialog stays open and nothing is written to the model.
		/// </summary>
		private void _btOK_Click(object sender, System.EventArgs e)
		{
			if (validate())
			{
				_cmd._cm.name = _tbName.Text;
				_cmd._cm.code = _tbCode.Text;
				_cmd._cm.description = _tbDescription.Text;
                _cmd._cm.positionAfter = _rbAfter.Checked;
				_cmd._cm.positionMemberCode = _strPositionMemberCode;
				// A formula without FMSConstantExcelFormulaPrefix gets it prepended; one that
				// already starts with it is kept as is. Assigning the box also refreshes
				// _cmd._strFormula through TextChanged.
				if (_tbFormula.Text != null && !_tbFormula.Text.StartsWith(Constants.FMSConstantExcelFormulaPrefix))
				{
					_tbFormula.Text = Constants.FMSConstantExcelFormulaPrefix + _tbFormula.Text;
				}
				_cmd._cm.formulaUserLocale = _tbFormula.Text;
				_cmd.updateAffectedTables(_cmd._cm);
				this.Close();
			}
			
		}

		private void _btCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();	
		}

		/// <summary>
		/// Runs after both OK and Cancel. The flag is cleared before reopening the calculated
		/// members dialog so that dialog is shown only once.
		/// </summary>
		private void CalculatedMemberProperties_Closed(object sender, System.EventArgs e)
		{
			if (_cmd._bShowCalculatedMembersDialog)
			{
				//i.e. we have come through the wizard, and not from the Calculated members department
				_cmd._bShowCalculatedMembersDialog = false;
				_cmd._cmhi.ShowCalculatedMembersDialog(_cmd);
			}
		}

		private void _rbAfter_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Failure messages are shown inside validate(), so only success is reported here. Settings
		/// are saved whatever the result, which persists the web-validation checkbox.
		/// </summary>
		private void _btValidate_Click(object sender, System.EventArgs e)
		{
			if (validate())
			{
				MessageBox.Show(ResMgr.GetString("FMSFormulaValidated"));
			}
			Settings.Default.Save();
		}

		/// <summary>
		/// Moves the caret one character back from where addOperand left it, so it sits before the
		/// last character of FMSParens.
		/// </summary>
		private void _btOpenParen_Click(object sender, System.EventArgs e)
		{
			addOperand(Constants.FMSParens);
			_tbFormula.SelectionStart = _tbFormula.SelectionStart - 1;
		}

		/// <summary>
		/// Validates _cmd._strFormula, which TextChanged keeps equal to the formula box. The
		/// formula check runs first. The web check runs only when that passes and the checkbox is
		/// ticked. Any failure shows a message and returns false.
		/// </summary>
		private bool validate()
		{
			string error = "";
			if (! _cmd._cmhi.validateFormula(_cmd._strFormula, out error, _cmd))
			{
				System.Windows.Forms.MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidation")
					+ error, CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidationCaption"));
				return false;
			}
			else
			{
				if (_ckValidateForWeb.Checked)
				{
					bool bVal = false;
					System.Collections.Generic.List<string> lstErr = null;
					try
					{
						bVal = _cmd._cmhi.validateCMForWeb(_cmd._strFormula, out lstErr);
					}
					catch (System.Exception e)
					{
						// An exception from the web check is turned into one more error line, and
						// bVal stays false so the check fails.
						Global.TraceException(e, "error for formula " + _cmd._strFormula + " : " + e.Message, Global.DebugMessageLevel.Error);
						if (lstErr == null)
						{
							lstErr = new System.Collections.Generic.List<string>();
						}
						lstErr.Add(e.Message);
					}
					if (!bVal)
					{
						// Lists each web error on its own tab-indented line under the failure
						// caption.
						System.IO.StringWriter sw = new System.IO.StringWriter();
						sw.WriteLine();
						for (int i = 0; i < lstErr.Count; ++i)
						{
							sw.WriteLine("\t" + lstErr[i]);
						}
						System.Windows.Forms.MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSFormulaFailedValidation")
														+ sw.ToString());
						return false;
					}
				}
			}
			return true;
		}

		private void _tcPanel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Tabs are matched by their Name strings, so renaming a tab page in the designer stops
			// the help topic and focus from switching.
			if (_tcPanel.SelectedTab.Name.CompareTo("_tpFormula") == 0)
			{
                _strHelp = Constants.HelpTopic_WinCalcMembersPropertiesTabFormula;
				_tbFormula.SelectionStart = _tbFormula.Text.Length;
				_tbFormula.Focus();
			}
			else if (_tcPanel.SelectedTab.Name.CompareTo("_tpGeneral") == 0)
			{
                _strHelp = Constants.HelpTopic_WinCalcMembersPropertiesTabGeneral;
				_tbCode.SelectionStart = _tbCode.Text.Length;
				_tbCode.Focus();
			}
			
		}

		/// <summary>
		/// Keeps _cmd._strFormula in step with the box; validate() and the cell selector read that
		/// field, not the control.
		/// </summary>
		private void _tbFormula_TextChanged(object sender, System.EventArgs e)
		{
			_cmd._strFormula = _tbFormula.Text;
		}

        private void _btHelp_Click(object sender, System.EventArgs e)
        {
            // The help path is the file name constant, then the current topic, then the extension.
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + _strHelp + Constants.HelpFile_Extension);			
        }

		private void _tpFormula_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Shared by all instances for this dialog's captions. Validation messages are read from
		/// CalculatedMemberWizard.ResMgr instead.
		/// </summary>
		public static System.Resources.ResourceManager ResMgr = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());
	}
}
