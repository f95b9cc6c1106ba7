using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUASATORWizards
{
    /// <summary>
    /// One page of a BaseWizard. The wizard shows it, raising ShowStep; Next raises ValidateStep and,
    /// unless cancelled, moves to NextStep; Back moves to PreviousStep.
    /// </summary>
    public class BaseStep : UserControl
    {
        private BaseWizard _wizard;
        private string _nextStep = String.Empty;
        private string _previousStep = String.Empty;
        private string _helpDisplayTopic = String.Empty;

        // image lists the steps' designer code fills
        protected ImageList ilDimensions = new ImageList();
        protected ImageList ilMemberDimensions = new ImageList();

        /// <summary>
        /// The step name that follows the last step: a walk along the steps ends there.
        /// </summary>
        public const string FinishStep = "FinishStep";

        public event EventHandler ShowStep;
        public event CancelEventHandler ValidateStep;

        public BaseStep()
        {
        }

        /// <summary>
        /// The dimension icon of a type role in ilDimensions (as the dialogs' panels use).
        /// </summary>
        protected int getDimensionIconFromTypeRole(int dimTypeRole)
        {
            return Com.Garretra.Quasator.OfficeIntegration.Dialogs.BaseControl.getDimensionIconFromTypeRole(dimTypeRole);
        }

        /// <summary>
        /// The member icon of a hierarchy's type role in ilMemberDimensions; client attribute
        /// hierarchies use the attribute icons after the 13 plain ones.
        /// </summary>
        protected int getMemberIconFromTypeRole(Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h)
        {
            if (h == null)
            {
                return 0;
            }
            if (h is Com.Garretra.Quasator.OfficeIntegration.Model.IMemberProperty)
            {
                return getDimensionIconFromTypeRole(((Com.Garretra.Quasator.OfficeIntegration.Model.IMemberProperty)h).serverHierarchy.dimensionTypeRole) + 13;
            }
            return getDimensionIconFromTypeRole(h.dimensionTypeRole);
        }

        protected int getCalculatedMemberDimensionIconFromTypeRole(int dimTypeRole)
        {
            return Com.Garretra.Quasator.OfficeIntegration.Dialogs.BaseControl.getCalculatedMemberDimensionIconFromTypeRole(dimTypeRole);
        }

        /// <summary>
        /// The wizard the step was added to; null until then.
        /// </summary>
        [Browsable(false)]
        public BaseWizard Wizard
        {
            get { return _wizard; }
            set { _wizard = value; }
        }

        public string NextStep
        {
            get { return _nextStep; }
            set { _nextStep = value; }
        }

        public string PreviousStep
        {
            get { return _previousStep; }
            set { _previousStep = value; }
        }

        /// <summary>
        /// The step's own title (the wizard shows its Title and Title2).
        /// </summary>
        public string StepTitle { get; set; }

        /// <summary>
        /// Set by a step the wizard may finish on.
        /// </summary>
        public bool IsFinished { get; set; }

        public string helpDisplayTopic
        {
            get { return _helpDisplayTopic; }
            set { _helpDisplayTopic = value; }
        }

        /// <summary>
        /// Raises ShowStep; called by the wizard each time the step becomes the current one.
        /// </summary>
        internal void raiseShowStep()
        {
            if (ShowStep != null)
            {
                ShowStep(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises ValidateStep; false when a handler cancelled.
        /// </summary>
        internal bool raiseValidateStep()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (ValidateStep != null)
            {
                ValidateStep(this, e);
            }
            return !e.Cancel;
        }

        internal void performNext()
        {
            OnNext();
        }

        internal void performBack()
        {
            OnBack();
        }

        internal void performFinish()
        {
            OnFinish();
        }

        /// <summary>
        /// Next: the step validates itself and, unless refused, the wizard shows NextStep.
        /// </summary>
        protected virtual void OnNext()
        {
            if (_wizard != null && raiseValidateStep())
            {
                _wizard.showStep(_nextStep);
            }
        }

        /// <summary>
        /// Back: the wizard shows PreviousStep.
        /// </summary>
        protected virtual void OnBack()
        {
            if (_wizard != null)
            {
                _wizard.showStep(_previousStep);
            }
        }

        /// <summary>
        /// Finish, before the wizard closes; nothing to do here.
        /// </summary>
        protected virtual void OnFinish()
        {
        }
    }
}
