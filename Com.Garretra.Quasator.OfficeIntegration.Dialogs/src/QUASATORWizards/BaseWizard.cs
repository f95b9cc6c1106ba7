/*
 * Hosts named wizard steps in a fixed-size dialog and moves between them by name. Steps are kept
 * in _steps by name. showStep hides the current step, adds the new one to the step panel the first
 * time it is shown, and raises its ShowStep. OnLoad raises LoadSteps so a derived wizard can
 * register steps, then shows FirstStepName. Back and Next pass control to the current step, which
 * validates and calls showStep. Finish lets the step finish and then closes with OK, and OnClosing
 * uses AllowClose and _finishing to decide whether to ask the user first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace QUASATORWizards
{
    /// <summary>
    /// A dialog showing named steps one at a time, with Back, Next, Finish, Cancel and Help.
    /// A derived wizard adds its first steps in LoadSteps and names FirstStepName; steps add the
    /// ones after them as they go.
    /// </summary>
    public class BaseWizard : Form
    {
        protected Button cancel;
        protected Button back;
        protected Button next;
        protected Button buttonHelp;
        protected Button finish;

        private Panel _header;
        private Label _title;
        private Label _title2;
        private Panel _stepPanel;
        private LineFrame _lineHeader;
        private LineFrame _lineButtons;

        /// <summary>
        /// Maps step names to steps. A step's control joins _stepPanel only when it is first shown,
        /// so a registered step that was never shown is not in the panel.
        /// </summary>
        private Dictionary<string, BaseStep> _steps = new Dictionary<string, BaseStep>();
        private BaseStep _currentStep;
        private string _firstStepName = String.Empty;
        /// <summary>
        /// By default the user is asked before any close except one made by Finish.
        /// </summary>
        private AllowClose _allowClose = AllowClose.AskIfNotFinish;
        // set while Finish closes the wizard
        private bool _finishing;

        /// <summary>
        /// Raised from OnLoad before the first step is shown; handlers add steps and may set
        /// FirstStepName.
        /// </summary>
        public event EventHandler LoadSteps;

        public BaseWizard()
        {
            cancel = new Button();
            back = new Button();
            next = new Button();
            buttonHelp = new Button();
            finish = new Button();
            _header = new Panel();
            _title = new Label();
            _title2 = new Label();
            _stepPanel = new Panel();
            _lineHeader = new LineFrame();
            _lineButtons = new LineFrame();

            // Layout is suspended while the controls are built; ResumeLayout(false) at the end
            // skips an immediate layout pass.
            SuspendLayout();
            _title.Font = new Font(SystemFonts.DialogFont, FontStyle.Bold);
            _title.Location = new Point(12, 8);
            _title.Size = new Size(600, 18);
            _title.Name = "title";
            _title2.Location = new Point(24, 28);
            _title2.Size = new Size(600, 28);
            _title2.Name = "title2";
            _header.BackColor = SystemColors.Window;
            _header.Dock = DockStyle.Top;
            _header.Height = 60;
            _header.Controls.Add(_title);
            _header.Controls.Add(_title2);
            _lineHeader.Dock = DockStyle.Top;
            _lineButtons.Dock = DockStyle.Bottom;
            _stepPanel.Dock = DockStyle.Fill;
            _stepPanel.Name = "stepPanel";

            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 44;
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Text = "Help";
            buttonHelp.Location = new Point(8, 10);
            back.Name = "back";
            back.Text = "< Back";
            back.Location = new Point(300, 10);
            next.Name = "next";
            next.Text = "Next >";
            next.Location = new Point(380, 10);
            finish.Name = "finish";
            finish.Text = "Finish";
            finish.Location = new Point(470, 10);
            cancel.Name = "cancel";
            cancel.Text = "Cancel";
            cancel.Location = new Point(560, 10);
            buttons.Controls.Add(buttonHelp);
            buttons.Controls.Add(back);
            buttons.Controls.Add(next);
            buttons.Controls.Add(finish);
            buttons.Controls.Add(cancel);

            // WinForms docks the last-added control first. So buttons takes the bottom, then the
            // lower line, then the header and the line under it, and the Fill step panel gets the
            // space left over.
            Controls.Add(_stepPanel);
            Controls.Add(_lineHeader);
            Controls.Add(_header);
            Controls.Add(_lineButtons);
            Controls.Add(buttons);
            ClientSize = new Size(664, 560);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);

            // Back and Finish start disabled and Next stays enabled; steps turn Finish on through
            // enableFinishButton.
            back.Enabled = false;
            finish.Enabled = false;

            back.Click += new EventHandler(back_Click);
            next.Click += new EventHandler(next_Click);
            finish.Click += new EventHandler(finish_Click);
            cancel.Click += new EventHandler(cancel_Click);
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
        }

        #region Properties

        public AllowClose AllowClose
        {
            get { return _allowClose; }
            set { _allowClose = value; }
        }

        public string FirstStepName
        {
            get { return _firstStepName; }
            set { _firstStepName = value; }
        }

        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string Title2
        {
            get { return _title2.Text; }
            set { _title2.Text = value; }
        }

        /// <summary>
        /// next_Click also checks this flag before passing Next to the step.
        /// </summary>
        public bool NextEnabled
        {
            get { return next.Enabled; }
            set { next.Enabled = value; }
        }

        public bool BackEnabled
        {
            get { return back.Enabled; }
            set { back.Enabled = value; }
        }

        /// <summary>
        /// The step shown now; null before the first step is shown.
        /// </summary>
        public BaseStep currentStep
        {
            get { return _currentStep; }
        }

        #endregion Properties

        #region Steps

        /// <summary>
        /// Adds the step under the name, replacing a step added before under that name.
        /// </summary>
        public void AddStep(string name, BaseStep step)
        {
            BaseStep old;
            // The replaced step's control leaves the panel unless it is the same object or the
            // step on screen. In that case it stays visible while its name now points to the new
            // step.
            if (_steps.TryGetValue(name, out old) && old != step && old != _currentStep)
            {
                _stepPanel.Controls.Remove(old);
            }
            // Setting Wizard lets the step's OnNext and OnBack call showStep.
            step.Wizard = this;
            _steps[name] = step;
        }

        /// <summary>
        /// The step added under the name, or null.
        /// </summary>
        public BaseStep GetStep(string name)
        {
            BaseStep step;
            // A null name returns null instead of reaching the dictionary lookup, which would
            // throw on a null key.
            if (name != null && _steps.TryGetValue(name, out step))
            {
                return step;
            }
            return null;
        }

        public void RemoveStep(string name)
        {
            BaseStep step = GetStep(name);
            if (step != null)
            {
                _steps.Remove(name);
                // A removed step that is on screen stays shown and stays in _currentStep, so its
                // Back and Next still work through its own step names.
                if (step != _currentStep)
                {
                    _stepPanel.Controls.Remove(step);
                }
            }
        }

        /// <summary>
        /// Forgets every step except the one shown.
        /// </summary>
        public void ClearSteps()
        {
            // The shown step keeps its control in the panel and stays current, even though no name
            // refers to it any more.
            foreach (BaseStep step in _steps.Values)
            {
                if (step != _currentStep)
                {
                    _stepPanel.Controls.Remove(step);
                }
            }
            _steps.Clear();
        }

        /// <summary>
        /// Shows the named step in place of the current one and raises its ShowStep. An unknown
        /// name leaves the current step shown.
        /// </summary>
        public void showStep(string name)
        {
            BaseStep step = GetStep(name);
            if (step == null)
            {
                return;
            }
            // Earlier steps are hidden, not removed, so their controls and the values entered in
            // them stay in the panel.
            if (_currentStep != null && _currentStep != step)
            {
                _currentStep.Visible = false;
            }
            // The first display docks the step into the panel; later displays only change its
            // visibility.
            if (!_stepPanel.Controls.Contains(step))
            {
                step.Dock = DockStyle.Fill;
                _stepPanel.Controls.Add(step);
            }
            _currentStep = step;
            step.Visible = true;
            step.BringToFront();
            // ShowStep is raised on every display, including when the current step is shown again
            // by its own name.
            step.raiseShowStep();
        }

        public void enableFinishButton()
        {
            finish.Enabled = true;
        }

        public void disableFinishButton()
        {
            finish.Enabled = false;
        }

        #endregion Steps

        #region Events

        /// <summary>
        /// Raises LoadSteps and shows the first step.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (LoadSteps != null)
            {
                LoadSteps(this, EventArgs.Empty);
            }
            // An empty or unknown FirstStepName shows nothing, which leaves the step panel empty.
            showStep(_firstStepName);
        }

        /// <summary>
        /// Finish: the current step finishes, then the wizard closes with OK.
        /// </summary>
        protected virtual void OnFinishClicked(EventArgs e)
        {
            if (_currentStep != null)
            {
                _currentStep.performFinish();
            }
            // If the wizard was disposed during the step's finish work, this returns without
            // setting DialogResult.
            if (IsDisposed)
            {
                return;
            }
            // Marks this close as coming from Finish, so OnClosing does not ask under
            // AskIfNotFinish.
            _finishing = true;
            DialogResult = DialogResult.OK;
            // Setting DialogResult already closes a modal dialog; Close is needed only when the
            // wizard is shown modeless.
            if (!Modal)
            {
                Close();
            }
        }

        protected virtual void OnCancelClicked(EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
        }

        /// <summary>
        /// Ask asks the user before any close, AskIfNotFinish before a close other than Finish, and
        /// AlwaysAllow closes without asking. A close the user refuses keeps the wizard open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // For example, under AskIfNotFinish a close by Cancel or the title bar asks the user,
            // while a close by Finish (_finishing set, DialogResult OK) does not.
            bool ask = _allowClose == AllowClose.Ask
                || (_allowClose == AllowClose.AskIfNotFinish && !(_finishing && DialogResult == DialogResult.OK));
            // Cleared at once, so a refused close or any later close is not mistaken for Finish.
            _finishing = false;
            // No question is asked when the close was already cancelled.
            if (ask && !e.Cancel)
            {
                ResourceManager rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", typeof(BaseWizard).Assembly);
                if (MessageBox.Show(this, rm.GetString("WizardCloseQuestion"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }

        private void back_Click(object sender, EventArgs e)
        {
            if (_currentStep != null)
            {
                _currentStep.performBack();
            }
        }

        private void next_Click(object sender, EventArgs e)
        {
            // Next is passed to the step only while the button is enabled and a step is shown.
            if (_currentStep != null && next.Enabled)
            {
                _currentStep.performNext();
            }
        }

        private void finish_Click(object sender, EventArgs e)
        {
            OnFinishClicked(e);
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            OnCancelClicked(e);
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Help opens the topic built from the help file name, the step's topic and the
            // extension. A step without a topic makes Help do nothing.
            if (_currentStep != null && !String.IsNullOrEmpty(_currentStep.helpDisplayTopic))
            {
                GARRETRA.Shared.AddIn.DialogHelpLocator.DisplayTopic(
                    Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.HelpFile_Name + _currentStep.helpDisplayTopic
                    + Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants.HelpFile_Extension);
            }
        }

        #endregion Events
    }
}
