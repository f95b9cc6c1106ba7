/*
 * Base WPF control for the data filter wizard pages: it holds the WinForms wizard step that hosts
 * the page and uses that step's Wizard to switch the Next and Finish buttons. callerStep must be
 * set before either toggle method runs, because both read _callerStep.Wizard without checking the
 * step itself for null.
 */
using System.Windows.Controls;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class BaseFilterWizardStep : UserControl
    {
        private QUASATORWizards.BaseStep _callerStep;

        public QUASATORWizards.BaseStep callerStep
        {
            get { return _callerStep; }
            set { _callerStep = value; }
        }

        /// <summary>
        /// Disabling Next also disables Finish, so a page that fails its check cannot be finished
        /// either. Enabling Next leaves Finish as it was.
        /// </summary>
        public void toggleNextBtn(bool param)
        {
            // Does nothing while the step is not yet attached to a wizard.
            if (_callerStep.Wizard != null)
            {
                if (param)
                {
                    _callerStep.Wizard.NextEnabled = true;
                }
                else
                {
                    _callerStep.Wizard.NextEnabled = false;
                    _callerStep.Wizard.disableFinishButton();
                }
            }
        }

        public void toggleFinishBtn(bool param)
        {
            if (_callerStep.Wizard != null)
            {
                if (param)
                {
                    _callerStep.Wizard.enableFinishButton();
                }
                else
                {
                    _callerStep.Wizard.disableFinishButton();
                }
            }
        }
    }
}
