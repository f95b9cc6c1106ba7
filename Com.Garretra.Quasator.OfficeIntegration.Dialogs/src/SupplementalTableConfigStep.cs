/*
 * Lets the user choose the scope of supplemental details, global, formset or merge, through three
 * radio buttons and passes it on to the summary step. ShowStep sets the titles and the back and
 * next targets. When the wizard's detailsScope is already set, it shows that scope and disables
 * the step. Otherwise the step stays editable and defaults to Merge if no summary step exists yet.
 * ValidateStep reads the selected button into _suppConfig and then registers a summary step
 * carrying that scope.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class SupplementalTableConfigStep : QUASATORWizards.BaseStep
    {
        private OlapTable _sourceTable = null;
        private Hierarchy _detailSourceHierarchy = null;
        private Hierarchy _measureSourceHierarchy = null;
        private Query _sourceQuery = null;
        private Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalDataMeasureMember[] _sourceMeasureMembers = null;
        private Member[] _sourceAccMembers = null;
        /// <summary>
        /// Set from isAccStepPresent; it decides whether Back returns to the accounts step and is
        /// passed on to the summary step.
        /// </summary>
        public bool isPrevStepAccount = false;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbDetails;
        private System.Windows.Forms.RadioButton rbGlobalDetails;
        private System.Windows.Forms.RadioButton rbFormsetDetails;
        private bool _isPropertyStepPresent = false;
        private System.Collections.Generic.Dictionary<string, FMMeasureMemberInfo> _dictFMMemInfo;
        private System.Windows.Forms.RadioButton rbMergeDetails;
        /// <summary>
        /// The chosen scope. It holds the enum's default until ShowStep or saveScope sets it, and
        /// getDetailsScope returns it.
        /// </summary>
        private SupplementalDetailsScope _suppConfig;
        private System.Windows.Forms.Panel panel1;

        public SupplementalTableConfigStep(OlapTable sourceTable, Hierarchy detailSourceHierarchy,
            Hierarchy measureSourceHierarchy, SupplementalDataMeasureMember[] sourceMeasureMems, Member[] accMems, bool isAccStepPresent, bool isPropertyStepPresent, System.Collections.Generic.Dictionary<string, FMMeasureMemberInfo> dictFMMemInfo)
        {
            this._sourceTable = sourceTable;
            this._sourceQuery = _sourceTable.getQuery();
            this._detailSourceHierarchy = detailSourceHierarchy;
            this._measureSourceHierarchy = measureSourceHierarchy;
            this._sourceMeasureMembers = sourceMeasureMems;
            this._sourceAccMembers = accMems;
            this._dictFMMemInfo = dictFMMemInfo;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            isPrevStepAccount = isAccStepPresent;
            this._isPropertyStepPresent = isPropertyStepPresent;
        }

        public SupplementalTableConfigStep()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void SupplementalTableConfigStep_ShowStep(object sender, System.EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardConfigStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardConfigStepTitle2");

            // An existing summary step means the user has already gone forward once, so
            // _suppConfig keeps its earlier value instead of being reset to Merge.
            bool stepExists = false;
            
            this.NextStep = Constants.SuppTableSummStep;
            if (Wizard.GetStep(this.NextStep) != null)
                stepExists = true;

            // The back target is the accounts step first, then the properties step, then the
            // measure members step, depending on which steps were present.
            if (isPrevStepAccount)
                this.PreviousStep = Constants.SuppTableAccStep;
            else if (_isPropertyStepPresent)
                this.PreviousStep = Constants.SuppTableMeasurePropsStep;
            else
                this.PreviousStep = Constants.SuppTableMeasureMemsStep;

            Wizard.BackEnabled = true;
            Wizard.NextEnabled = true;
            base.helpDisplayTopic = Constants.HelpTopic_WizSuppDetailAvail;

            SupplementalDetailsScope retrievedScope = ((SupplementalTableWizard)(this.Wizard)).detailsScope;
            // NotSet means the wizard has not fixed a scope, so the user may choose one.
            if (SupplementalDetailsScope.NotSet.Equals(retrievedScope))
            {
                this.Enabled = true;
                if (stepExists == false)
                {
                    _suppConfig = SupplementalDetailsScope.Merge;
                }
            }
            else
            {
                // The wizard's scope is shown but the step is disabled, so its radio buttons
                // cannot change it.
                this._suppConfig = retrievedScope;
                this.Enabled = false;
            }
            checkCorrectButton();
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        /// <summary>
        /// Any value other than Global or Formset, NotSet included, selects the Merge button.
        /// </summary>
        private void checkCorrectButton()
        {
            if (_suppConfig.Equals(SupplementalDetailsScope.Global))
            {
                rbGlobalDetails.Checked = true;
            }
            else
            {
                if (_suppConfig.Equals(SupplementalDetailsScope.Formset))
                {
                    rbFormsetDetails.Checked = true;
                }
                else
                {
                    rbMergeDetails.Checked = true;
                }
            }
        }

        public SupplementalDetailsScope getDetailsScope()
        {
            return this._suppConfig;
        }

        /// <summary>
        /// Merge is the fallback whenever neither of the other two buttons is checked.
        /// </summary>
        private void saveScope()
        {
            if (rbGlobalDetails.Checked)
                _suppConfig = SupplementalDetailsScope.Global;
            else if (rbFormsetDetails.Checked)
                _suppConfig = SupplementalDetailsScope.Formset;
            else
                _suppConfig = SupplementalDetailsScope.Merge;
        }

        /// <summary>
        /// The scope is saved before createNextStep, so the summary step is built with the current
        /// choice.
        /// </summary>
        private void SupplementalTableConfigStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.saveScope();
            this.createNextStep();
        }

        /// <summary>
        /// Passes true for the config step being present, along with the account members received
        /// from the previous step.
        /// </summary>
        private void createNextStep()
        {
            if (Wizard != null)
            {
                Wizard.AddStep(Constants.SuppTableSummStep, new SupplementalTableSummaryStep(_sourceTable,
                    _detailSourceHierarchy, _measureSourceHierarchy, _sourceMeasureMembers, _sourceAccMembers, this.isPrevStepAccount, _isPropertyStepPresent, true, _dictFMMemInfo, getDetailsScope()));
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableConfigStep));
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.rbGlobalDetails = new System.Windows.Forms.RadioButton();
            this.rbFormsetDetails = new System.Windows.Forms.RadioButton();
            this.rbMergeDetails = new System.Windows.Forms.RadioButton();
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
            // gbDetails
            // 
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // rbGlobalDetails
            // 
            resources.ApplyResources(this.rbGlobalDetails, "rbGlobalDetails");
            this.rbGlobalDetails.Name = "rbGlobalDetails";
            // 
            // rbFormsetDetails
            // 
            resources.ApplyResources(this.rbFormsetDetails, "rbFormsetDetails");
            this.rbFormsetDetails.Name = "rbFormsetDetails";
            // 
            // rbMergeDetails
            // 
            resources.ApplyResources(this.rbMergeDetails, "rbMergeDetails");
            this.rbMergeDetails.Name = "rbMergeDetails";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rbGlobalDetails);
            this.panel1.Controls.Add(this.rbFormsetDetails);
            this.panel1.Controls.Add(this.rbMergeDetails);
            this.panel1.MinimumSize = new System.Drawing.Size(700, 363);
            this.panel1.Name = "panel1";
            // 
            // SupplementalTableConfigStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(700, 363);
            this.Name = "SupplementalTableConfigStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalTableConfigStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalTableConfigStep_ValidateStep);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
