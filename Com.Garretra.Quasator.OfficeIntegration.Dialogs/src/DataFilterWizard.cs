/*
 * Wizard dialog that drives creating or editing a data filter, or a rank, over one shared
 * DataFilterInfo. The constructor captures the query and mode, wraps an existing DataFilter or
 * creates a new one, then builds the form. LoadSteps registers the first crossing step, or starts
 * at the comparator crossing step when asked; further steps add the ones after them as the user
 * moves on. Finish is refused when a crossing comparison has the same crossing on both sides. On
 * close, a finished filter is stored in the DataFilter list, replacing the edited entry or
 * appending, and the data filter dialog is shown with it.
 */
using System;
using System.Text;
using System.Windows;
using System.Reflection;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Collections.ObjectModel;
using QUASATORWizards;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    // the derived wizard class process configuration
	public class DataFilterWizard : BaseWizard
    {
		#region Constructor/Destructor

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId="Com.Garretra.Quasator.OfficeIntegration.Dialogs.DataFilterWizard.validate()", 
            Justification = "Not a user facing string.")]
        public static ResourceManager ResMgr = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Static field initializers run once, at type initialization, so these texts use the UI
        /// culture current at that moment.
        /// </summary>
        public static String NoMemberSelected = ResMgr.GetString(Constants.DataFilterNoMemberSelected);
        public static String SelectionRequired = ResMgr.GetString(Constants.DataFilterMemberSelectionRequired);

        Query _query;
        bool _beginAtComparatorStep;
        public DataFilterInfo dfInfo;
        public bool isFilter;

        public DataFilter dataFilter;

        // constructor
        public DataFilterWizard(DataFilterInfo dfInfoParam, DataFilter existingFilterInfo)
        {
            _query = dfInfoParam.query;
            isFilter = dfInfoParam.isFilter;
            // Read before the form is built, because LoadSteps later uses it to choose the first
            // step.
            _beginAtComparatorStep = dfInfoParam.userInfo.beginAtComparatorStep;

            dfInfo = dfInfoParam;
            initDataFilter(existingFilterInfo);

            InitializeComponent();

            if (isFilter)
            {
                this.Text = ResMgr.GetString("FMSDataFilterWiz");
            }
            else 
            {
                this.Text = ResMgr.GetString("FMSDataRankWiz");
            }
		}
		#endregion //

        private System.ComponentModel.IContainer components;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFilterWizard));
            this.SuspendLayout();
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            // 
            // back
            // 
            resources.ApplyResources(this.back, "back");
            this.back.UseVisualStyleBackColor = true;
            // 
            // next
            // 
            resources.ApplyResources(this.next, "next");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            // 
            // finish
            // 
            resources.ApplyResources(this.finish, "finish");
            // 
            // DataFilterWizard
            //
            this.AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
            this.AcceptButton = this.next;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;

            this.Name = "DataFilterWizard";
            this.LoadSteps += new System.EventHandler(this.DataFilterWizard_LoadSteps);
            this.Closed += new System.EventHandler(this.DataFilterWizard_Closed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // This method is to validate the crossing before closing the wizard
        public bool validate() 
        {
            // Only crossing comparisons need this check; any other rule passes.
            if (!dfInfo.Comparator.ComparatorIsCrossing)
            {
                return true;
            }
            else if (checkRuleIsValid())
            {
                return true;
            }
            else 
            {
                AppMessageBox.Show(ResMgr.GetString("InvalidRule"), ResMgr.GetString("Error"), 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
        }

        // called when the finish button is clicked
        protected override void OnFinishClicked(EventArgs e)
        {
            // An invalid rule returns without setting DialogResult or calling the base handler, so
            // the user stays in the wizard after the error message.
            if(!validate())
            {
                return;
            }
            // Switching to AlwaysAllow lets the dialog close without the not-finished prompt set
            // in InitializeComponent.
            this.AllowClose = QUASATORWizards.AllowClose.AlwaysAllow;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            base.OnFinishClicked(e);
        }

        // the method to initialzie the data filter object; pass to the next wizard
        private void initDataFilter(DataFilter existingFilterInfo) 
        {
            // An existing filter holder is reused for editing. Otherwise a new one is made, with
            // this DataFilterInfo as its current filter.
            dataFilter = existingFilterInfo;
            if (existingFilterInfo == null)
            { 
                dataFilter = new DataFilter(_query, dfInfo.fshi, dfInfo.userInfo);
                dataFilter.currentFilter = dfInfo;
            }
        }

        // check if the selected crossing members are same
        private bool checkRuleIsValid() 
        {
            // Builds a crossing string for each side; equal strings mean the filter and the
            // comparator cross the same dims, so the rule is rejected.
            string s1 = dfInfo.constructCrossing(dfInfo.SelectedDims);
            string s2 = dfInfo.constructCrossing(dfInfo.Comparator.SelectedDims);

            if (s1.CompareTo(s2) == 0) 
            {
                return false;
            }
            return true;
        }

        private void DataFilterWizard_LoadSteps(object sender, EventArgs e)
        {
            FirstStepName = Constants.DataFilterCrossingStep;
            AddStep(FirstStepName, new DataFilterCrossingStep(dfInfo, false));
        	// When starting at the comparator, the operator and comparator steps are registered up
        	// front, because the user does not pass through the steps that would otherwise lead
        	// there. The first crossing step stays registered so that Back can still reach it.
        	if (dfInfo.isFilter && _beginAtComparatorStep)
        		{
            		FirstStepName = Constants.DataFilterCrossingComparatorStep;
		            AddStep(Constants.DataFilterOperatorStep, new DataFilterOperatorStep(dfInfo));
		            AddStep(Constants.DataFilterCrossingComparatorStep, new DataFilterCrossingStep(dfInfo, true));
        		}
        }

        private void DataFilterWizard_Closed(Object sender, EventArgs e)
        {
            // the wizard is only used to create fitler for now. but just in case we move in a different route later on...
            if(dfInfo.isFilter)
            {
                // Cleared on every close, so the next wizard built from this userInfo starts at
                // the first step again.
                dfInfo.userInfo.beginAtComparatorStep = false;
                if (DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // create
                    if (dataFilter.filters == null)
                    {
                        dataFilter.filters = new ObservableCollection<DataFilterInfo>();
                    }
                    if (dataFilter.editRule)
                    {
                        // Replaces the entry at editIndex, so editIndex must lie within the
                        // existing list.
                        dataFilter.filters[dataFilter.editIndex] = dfInfo;
                    }
                    else
                    {
                        dataFilter.filters.Add(dfInfo);
                    }
                }
                // Runs on cancel as well as on finish, so the data filter dialog is shown with the
                // list as it now stands.
                dfInfo.fshi.showDataFilterDialog(dataFilter);
            }
        }
    } // end of class
}  // end of namespace
