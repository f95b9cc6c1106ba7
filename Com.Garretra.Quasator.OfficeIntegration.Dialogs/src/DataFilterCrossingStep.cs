/*
 * Wraps the crossing page in a Windows Forms wizard step, hosting the WPF control through an
 * ElementHost. InitializeComponent builds that control from _dfInfo and _isComparatorStep and
 * passes this step to it as the caller, so the constructor must assign those fields first. When
 * the step is shown, it sets titles, help and back/next targets for three paths: the main filter
 * step leads to the operator step, the comparator step goes back to the operator step and on to
 * the summary, and a rank leads to the rank parameter step. On Next, the matching following step
 * is created and added to the wizard.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using QUASATORWizards;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class DataFilterCrossingStep : BaseStep
    {

        #region Member Variables
        private DataFilterInfo _dfInfo;
        private Boolean _isFilter;
        private Boolean _isComparatorStep;
        #endregion

        #region Properties
        /// <summary>
        /// Read by code outside the step; it is also passed to the hosted control when the control
        /// is built.
        /// </summary>
        public Boolean isComparatorStep
        {
            get { return _isComparatorStep; }
            set { _isComparatorStep = value; }
        }
        #endregion

        #region Constructors

        public DataFilterCrossingStep(DataFilterInfo dfInfo, Boolean isComparatorStep)
        {
            this._dfInfo = dfInfo;
            this._isFilter = dfInfo.isFilter;
            this._isComparatorStep = isComparatorStep;
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                Global.DebugMessage(e.Message + e.StackTrace, Global.DebugMessageLevel.Info);
            }
        }
        #endregion

        #region Event Handlers

        private void DataFilterCrossingStep_ShowStep(object sender, EventArgs e)
        {
            // The user is asked before the wizard closes. The page's Excel selector switches this
            // to always allow.
            Wizard.AllowClose = QUASATORWizards.AllowClose.Ask;
            Wizard.Title = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardCrossingStepTitle"); ;
            if (_isFilter)
            {
                this.helpDisplayTopic = Constants.HelpTopic_WizDataFilterCrossingStep;
                Wizard.Title2 = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardCrossingStepTitle2");
                if (!_isComparatorStep)
                {
                    // The main filter step is the first step, so there is no way back.
                    Wizard.BackEnabled = false;
                    PreviousStep = String.Empty;
                    NextStep = Constants.DataFilterOperatorStep;
                }
                else
                {
                    Wizard.BackEnabled = true;
                    PreviousStep = Constants.DataFilterOperatorStep;
                    NextStep = Constants.DataFilterSummaryStep;
                }

            }
            else
            {
                this.helpDisplayTopic = Constants.HelpTopic_WizRankCrossingStep;
                Wizard.Title2 = DataFilterWizard.ResMgr.GetString("FMSDataFilterWizardRankCrossingStepTitle2");
                Wizard.BackEnabled = false;
                PreviousStep = String.Empty;
                NextStep = Constants.DataFilterRankParameterStep;
            }

            // The hosted control gets the first say on Next each time the step is shown.
            Wizard.NextEnabled = dfCrossing.checkNextEnabled();
        }


        /// <summary>
        /// this method is called when the next button is called in the wizard
        /// this method adds the filter operator step to the wizard
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        private void DataFilterCrossingStep_ValidateStep(object sender, CancelEventArgs e)
        {
            // A new step instance is added on every Next, so it is built from _dfInfo as it stands
            // at that moment.
            if (_isFilter)
            {
                if (_isComparatorStep)
                {
                    // For the comparator, the whole wizard must pass validation first; setting
                    // Cancel keeps the user on this step.
                    if (((DataFilterWizard)Wizard).validate())
                    {
                        Wizard.AddStep(Constants.DataFilterSummaryStep, new DataFilterSummaryStep(_dfInfo));
                    }
                    else
                    {
                        e.Cancel = true;
                    }

                }
                else
                {
                    Wizard.AddStep(Constants.DataFilterOperatorStep, new DataFilterOperatorStep(_dfInfo));
                }
            }
            else//rank
            {
                Wizard.AddStep(Constants.DataFilterRankParameterStep, new DataRankParameterStep(_dfInfo));

            }
        }
        #endregion

        #region Public Methods

        #endregion

        #region Private Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Variables
        private DataFilterBuildCrossing dfCrossing;


        /// <summary>
        /// this method initializes the design surface
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFilterCrossingStep));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.dfCrossing = new DataFilterBuildCrossing(_dfInfo, _isComparatorStep, this);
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
            this.elementHost1.Child = this.dfCrossing;
            // 
            // DataFilterCrossingStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "DataFilterCrossingStep";
            this.ShowStep += new System.EventHandler(this.DataFilterCrossingStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.DataFilterCrossingStep_ValidateStep);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        #endregion
    }
}
