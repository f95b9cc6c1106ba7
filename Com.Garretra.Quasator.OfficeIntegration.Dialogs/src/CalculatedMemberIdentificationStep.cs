/*
 * A wizard step that collects the code, name and description of a calculated member and keeps them
 * in the shared CalculatedMemberData model. On show it fills the three boxes from the model. In
 * replace mode it takes the code from the chosen position member and locks the code box, and it
 * also copies and locks the name and description when the hierarchy has that member. Until the
 * user types in the name or description box, edits to the code are echoed into both. Leave
 * handlers copy each box into the model, and validate checks the model's code, not the box text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using GARRETRA.FM.Images;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class CalculatedMemberIdentificationStep : QUASATORWizards.BaseStep
	{
		private TextBox _tbCode;
		private System.Windows.Forms.Label _lbCode;
		private System.Windows.Forms.Label _lbName;
		private TextBox _tbName;
		private System.Windows.Forms.Label _lbDescription;
		private TextBox _tbDescription;
		private System.ComponentModel.IContainer components = null;

		private Panel panel1;
		private CalculatedMemberData _cmd;

		public string Code {
			get {
				return _tbCode.Text;
			}
		}
		public string CalculatedMemberName {
			get {
				return _tbName.Text;
			}
		}
		public string Description {
			get {
				return _tbDescription.Text;
			}
		}
		#region Constructor
		/// <summary>
		/// Starts true and is only ever set to false, so once a key is pressed in the name or
		/// description box, later code edits stop overwriting those boxes for the life of this
		/// step.
		/// </summary>
		private bool echoKeyStrokes = true;

		public CalculatedMemberIdentificationStep(CalculatedMemberData cmd)
		{
			_cmd = cmd;
			InitializeComponent();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedMemberIdentificationStep));
			this._tbCode = new System.Windows.Forms.TextBox();
			this._lbCode = new System.Windows.Forms.Label();
			this._lbName = new System.Windows.Forms.Label();
			this._tbName = new System.Windows.Forms.TextBox();
			this._lbDescription = new System.Windows.Forms.Label();
			this._tbDescription = new System.Windows.Forms.TextBox();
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
			// _tbCode
			// 
			resources.ApplyResources(this._tbCode, "_tbCode");
			this._tbCode.Name = "_tbCode";
			this._tbCode.Leave += new System.EventHandler(this._tbCode_Leave);
			this._tbCode.TextChanged += new System.EventHandler(this._tbCode_TextChanged);
			// 
			// _lbCode
			// 
			resources.ApplyResources(this._lbCode, "_lbCode");
			this._lbCode.Name = "_lbCode";
			// 
			// _lbName
			// 
			resources.ApplyResources(this._lbName, "_lbName");
			this._lbName.Name = "_lbName";
			// 
			// _tbName
			// 
			resources.ApplyResources(this._tbName, "_tbName");
			this._tbName.Name = "_tbName";
			this._tbName.Leave += new System.EventHandler(this._tbName_Leave);
			this._tbName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._tbName_KeyPress);
			// 
			// _lbDescription
			// 
			resources.ApplyResources(this._lbDescription, "_lbDescription");
			this._lbDescription.Name = "_lbDescription";
			// 
			// _tbDescription
			// 
			resources.ApplyResources(this._tbDescription, "_tbDescription");
			this._tbDescription.Name = "_tbDescription";
			this._tbDescription.Leave += new System.EventHandler(this._tbDescription_Leave);
			this._tbDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._tbDescription_KeyPress);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._tbDescription);
			this.panel1.Controls.Add(this._tbCode);
			this.panel1.Controls.Add(this._lbDescription);
			this.panel1.Controls.Add(this._lbCode);
			this.panel1.Controls.Add(this._tbName);
			this.panel1.Controls.Add(this._lbName);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// CalculatedMemberIdentificationStep
			// 
			this.Controls.Add(this.panel1);
			this.Name = "CalculatedMemberIdentificationStep";
			resources.ApplyResources(this, "$this");
			this.ShowStep += new System.EventHandler(this.CalculatedMemberIdentificationStep_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CalculatedMemberIdentificationStep_ValidateStep);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void CalculatedMemberIdentificationStep_ShowStep(object sender, EventArgs e)
		{
			Wizard.Title = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizIDStepTitle");
			Wizard.Title2 = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizIDStepTitle2");
			Wizard.Text = CalculatedMemberWizard.ResMgr.GetString("FMSNewCalculatedMemberWiz3");
			helpDisplayTopic = Constants.HelpTopic_WizCalcMemberIdentification;

			_lbCode.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyCode");
			_lbName.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyName");
			_lbDescription.Text = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemberPropertyDescription");

			// If the member is not found, the name and description boxes keep whatever read-only
			// state they already had.
			if (_cmd._cm.replaceMember) {
				_cmd._cm.code = _cmd._cm.positionMemberCode;
				_tbCode.ReadOnly = true;
				Member m = _cmd._selectedHierarchy.getMember(_cmd._cm.code);
				if (m != null) {
					_cmd._cm.name = m.Name;
					_cmd._cm.description = m.Description;
					_tbName.ReadOnly = true;
					_tbDescription.ReadOnly = true;
				}
			}
			else {
				_tbCode.ReadOnly = false;
				_tbName.ReadOnly = false;
				_tbDescription.ReadOnly = false;
			}

			// While echoing is on and the code box is editable, this assignment fires TextChanged,
			// which copies the code into both boxes and into the model's name and description
			// before the next two lines read them.
			_tbCode.Text = _cmd._cm.code;
			_tbDescription.Text = _cmd._cm.description;
			_tbName.Text = _cmd._cm.name;

			NextStep = "CalculatedMemberFormulaStep";
			PreviousStep = "CalculatedMemberPositionStep";

			_tbCode.Focus();
		}

		private void CalculatedMemberIdentificationStep_ValidateStep(object sender, CancelEventArgs e)
		{
			// Cancelling keeps the wizard on this step.
			if (! validate()) e.Cancel = true;
		}
		internal bool validate()
		{
			bool valid = true;
			// Supplemental tables skip the minimum-unique-length part of the code check.
			bool checkMinimumUniqueLength = ! (_cmd._table is SupplementalTable);
			_cmd._cm.setDimTypeIdInvalid();
			// Null and empty codes short-circuit before the table is asked.
			if (_cmd._cm.code == null || _cmd._cm.code.Length <= 0 || !_cmd._table.isCalcluatedMemberCodeValid(_cmd._cm.code, _cmd._cm.getDimTypeId(_cmd._query), checkMinimumUniqueLength)) {
				valid = false;
				// Chooses the message: an empty code or one starting or ending with a space gets
				// the "invalid" text, for example " Q1"; a code the table rejects for another
				// reason gets the other text.
				if (_cmd._cm.code == null || _cmd._cm.code.Length <= 0 || _cmd._cm.code.StartsWith(Constants.Character_Space) || _cmd._cm.code.EndsWith(Constants.Character_Space)) {
					MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSCalculatedMemberIDInvalidValidationMessage"));
				}
				else {
					MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSCalculatedMemberIDValidationMessage"));
				}
				_tbCode.Focus();
			}
			return valid;
		}

		private void _tbCode_Leave(object sender, EventArgs e)
		{
			// The model's code changes only here and on show, so validate sees the box text only
			// after the box has lost focus.
			_cmd._cm.code = _tbCode.Text;
		}

		private void _tbName_Leave(object sender, EventArgs e)
		{
			_cmd._cm.name = _tbName.Text;
		}

		private void _tbDescription_Leave(object sender, EventArgs e)
		{
			_cmd._cm.description = _tbDescription.Text;
		}

		private void _tbName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Any key in either box stops the echo from the code box.
			echoKeyStrokes = false;
		}

		private void _tbDescription_KeyPress(object sender, KeyPressEventArgs e)
		{
			echoKeyStrokes = false;
		}

		/// <summary>
		/// The echoed name and description are pushed into the model here; edits made in those
		/// boxes reach the model through their Leave handlers.
		/// </summary>
		private void _tbCode_TextChanged(object sender, EventArgs e)
		{
			// The read-only check keeps replace mode from echoing over a locked name and
			// description. For example, typing "REV" in an editable code box with echo on sets
			// name and description to "REV".
			if (echoKeyStrokes && ! _tbCode.ReadOnly) {
				_tbName.Text = _tbCode.Text;
				_tbDescription.Text = _tbCode.Text;
				_cmd._cm.name = _tbName.Text;
				_cmd._cm.description = _tbDescription.Text;
			}
		}
	}
}
