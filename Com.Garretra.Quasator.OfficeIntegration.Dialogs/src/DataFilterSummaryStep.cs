/*
 * Final wizard step that hosts the DataFilterSummary page in an ElementHost. When shown, it sets
 * the titles and help topic, points Back at whichever step leads here, and enables Finish without
 * any check. It has no validation handler, so whether the dialog closes is decided by the wizard's
 * own finish handling.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System;
using QUASATORWizards;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class DataFilterSummaryStep : BaseStep
    {
        #region Class Variables

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            Justification="The variable is tracked in the Dispose Method")]
        DataFilterSummary dfSummary;
        
        private DataFilterInfo _dfInfo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        #endregion //

        #region Constructor/Destructor
        public DataFilterSummaryStep(DataFilterInfo dfInfo)
        {
            _dfInfo = dfInfo;
            InitializeComponent();
        }
        #endregion //

        private void DataFilterSummaryStep_ShowStep(object sender, System.EventArgs e)
        {
            Wizard.Title = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardSummaryStepTitle");
            Wizard.Title2 = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardSummaryStepTitle2");
            helpDisplayTopic = Constants.HelpTopic_WizSummary;
            // The Back target mirrors the forward route. Filters return to the operator step, or
            // to the comparator crossing step for a crossing comparison; ranks return to the rank
            // parameter step.
            if (_dfInfo.isFilter)
            {
                if (!_dfInfo.Comparator.ComparatorIsCrossing)
                {
                    PreviousStep = Constants.DataFilterOperatorStep;
                }
                else
                {
                    PreviousStep = Constants.DataFilterCrossingComparatorStep;
                }
            }
            else 
            {
                PreviousStep = Constants.DataFilterRankParameterStep;
            }
            Wizard.BackEnabled = true;
            Wizard.enableFinishButton();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFilterSummaryStep));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            // initilializing the WPF data panel
            dfSummary = new DataFilterSummary(_dfInfo);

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


            // Create the ElementHost control for hosting the
            // WPF UserControl.
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;

            // Assign the WPF UserControl to the ElementHost control's
            // Child property.
            this.elementHost1.Child = dfSummary;

            // 
            // DataFilterSummaryStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);

            this.Name = "DataFilterSummaryStep";
            this.ShowStep += new System.EventHandler(this.DataFilterSummaryStep_ShowStep);
            this.ResumeLayout(false);

        }
    }
}
