/*
 * A wizard step that hosts a DataRankParameter control inside an ElementHost, for editing rank
 * parameters of a data filter. The shared DataFilterInfo is passed both to the hosted control and
 * to the summary step. On show, the step sets the titles, the neighbouring step keys, the help
 * topic and the Next button state. On Next, it registers a fresh summary step.
 */
using System.ComponentModel;
using QUASATORWizards;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class DataRankParameterStep : BaseStep
    {
        private DataRankParameter drParameter;
        private DataFilterInfo _dfInfo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        /// <summary>
        /// Public constructor
        /// </summary>
        public DataRankParameterStep(DataFilterInfo dfInfo)
        {
            this._dfInfo = dfInfo;
            // _dfInfo must be assigned first, because InitializeComponent builds the
            // DataRankParameter from it.
            InitializeComponent();
        }

        private void DataRankParameterStep_ShowStep(object sender, System.EventArgs e)
        {
            Wizard.Title = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardRankParameterStepTitle");
            Wizard.Title2 = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardRankParameterStepTitle2");
            this.PreviousStep = Constants.DataFilterCrossingStep;
            this.NextStep = Constants.DataFilterSummaryStep;
            Wizard.BackEnabled = true;
            // The Next button state comes from the hosted control's own check each time the step
            // is shown.
            Wizard.NextEnabled = this.drParameter.checkNextEnabled();
            helpDisplayTopic = Constants.HelpTopic_WizDataRankParameterStep;
        }

        /// <summary>
        /// Validate step is executed when you click the Next button
        /// </summary>
        private void DataRankParameterStep_ValidateStep(object sender, CancelEventArgs e)
        {
            // A new summary step is built on every Next, so it always reflects the current
            // DataFilterInfo.
            this.NextStep = Constants.DataFilterSummaryStep;

            // Create a new step instance always
            Wizard.AddStep(Constants.DataFilterSummaryStep, new DataFilterSummaryStep(_dfInfo));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFilterOperatorStep));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.drParameter = new DataRankParameter(_dfInfo, this);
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
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Child = this.drParameter;
            // 
            // DataRankParameterStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "DataRankParameterStep";
            this.ShowStep += new System.EventHandler(this.DataRankParameterStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.DataRankParameterStep_ValidateStep);
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent
    }
}
