using System;
using System.Reflection;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using QUASATORWizards;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The wizard that creates a calculated member: dimension, position, identification and
    /// formula steps over one CalculatedMemberData. It also holds what the steps and the
    /// properties dialog share: the dialogs' strings and the way dimensions are named in them.
    /// </summary>
    public class CalculatedMemberWizard : BaseWizard
    {
        public static ResourceManager ResMgr = new ResourceManager
        ("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());

        public static Hierarchy.DimensionDisplayMode dimDisplay = Hierarchy.DimensionDisplayMode.DimensionName;

        private CalculatedMemberData _cmd;

        public CalculatedMemberWizard(CalculatedMemberData cmd)
        {
            _cmd = cmd;
            this.Text = ResMgr.GetString("FMSNewCalculatedMemberWiz1");
            this.Name = "CalculatedMemberWizard";
            this.AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
            this.AcceptButton = this.next;
            this.CancelButton = this.cancel;
            this.LoadSteps += new EventHandler(this.CalculatedMemberWizard_LoadSteps);
        }

        public CalculatedMemberData calculatedMemberData
        {
            get { return _cmd; }
        }

        private void CalculatedMemberWizard_LoadSteps(object sender, EventArgs e)
        {
            AddStep("CalculatedMemberDimensionStep", new CalculatedMemberDimensionStep(_cmd));
            AddStep("CalculatedMemberPositionStep", new CalculatedMemberPositionStep(_cmd));
            AddStep("CalculatedMemberIdentificationStep", new CalculatedMemberIdentificationStep(_cmd));
            AddStep("CalculatedMemberFormulaStep", new CalculatedMemberFormulaStep(_cmd));
            // Back from the cell selector the wizard opens where it was left: at the formula.
            FirstStepName = _cmd._bBeginAtFormulaStep ? "CalculatedMemberFormulaStep" : "CalculatedMemberDimensionStep";
            _cmd._bBeginAtFormulaStep = false;
        }

        /// <summary>
        /// Finish closes with OK only when the formula validates.
        /// </summary>
        protected override void OnFinishClicked(EventArgs e)
        {
            CalculatedMemberFormulaStep formulaStep = currentStep as CalculatedMemberFormulaStep;
            if (formulaStep != null && !formulaStep.validate())
            {
                return;
            }
            this.AllowClose = QUASATORWizards.AllowClose.AlwaysAllow;
            base.OnFinishClicked(e);
        }
    }
}
