/*
 * A wizard page that lists the choices made in the forecast wizard's earlier pages, rebuilt every
 * time the page is shown. ShowStep sets titles, enables Back and Finish, calls the wizard's
 * createOutputs, and only then fills the list from the wizard's Output properties and report
 * fields. addItems walks a chain of step names from the wizard's FirstStepName. Each addSteps call
 * appends a bold header row and indented detail rows, then returns the next name: Report, Time,
 * Analysis, BusinessDriver, BySlicer, then ForecastSummaryStep. Going Back sets a flag on the
 * wizard before the base navigation runs.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class ForecastSummaryStep : QUASATORWizards.BaseStep
    {
        /// <summary>
        /// Prefixes every detail row and also follows each member name joined into one row, so
        /// member rows end with a trailing indent.
        /// </summary>
        private String FormatIndent = Constants.Character_Indent;
        private String FormatSpace = Constants.Character_Space;

        /// <summary>
        /// Bold variant of the list's own font, assigned to every header row.
        /// </summary>
        private System.Drawing.Font fBold;

        /// <summary>
        /// prevStep is kept in _prevStep and assigned to PreviousStep on each show, so Back returns
        /// to the page given here.
        /// </summary>
        public ForecastSummaryStep(String prevStep)
            : base()
        {
            //Required for Windows Form Designer support
            InitializeComponent();
            //Help topic specific to this step
            this.helpDisplayTopic = Constants.HelpTopic_WizSummary;
            // Subscribing to ShowStep makes the summary reflect the wizard's state at display time
            // rather than at construction.
            ShowStep += new EventHandler(ForecastSummaryStep_ShowStep);
            // Must follow InitializeComponent, because lvSummary is only created there and its
            // Font is needed here.
            fBold = new System.Drawing.Font(lvSummary.Font, System.Drawing.FontStyle.Bold);
            this._prevStep = prevStep;
        }

        private void ForecastSummaryStep_ShowStep(object sender, EventArgs e)
        {
            Wizard.Title = ForecastWizard.ResMgr.GetString("ForecastSummaryStepTitle");
            Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastSummaryStepTitle2");
            Wizard.BackEnabled = true;//Back is enabled in all the steps            
            Wizard.enableFinishButton();
            // Reassigned on each show, so it is restored if changed while the page was away.
            this.PreviousStep = _prevStep;
            
            //Help topic specific to this step
            this.helpDisplayTopic = Constants.HelpTopic_WizSuppSummary;
            ((ForecastWizard)Wizard).createOutputs();


            //For the items need to be added only one column is required. The column width
            //should be the width of the listview.
            if (lvSummary.Columns.Count <= 0)
            {
                // The column is added only when none exists, because Columns persists across shows
                // while Items is cleared. Its width matches the client area, so one column spans
                // the list; HeaderStyle None hides its header.
                ColumnHeader col1 = new ColumnHeader();
                col1.Width = lvSummary.ClientRectangle.Width;
                lvSummary.Columns.Add(col1);
            }
            //For each step in the forecast wizard add the summary details
            // The list is cleared each time the page is shown, so changes made after going
            // Back appear here.
            lvSummary.Items.Clear();
            // Items were just cleared, so repeated shows do not duplicate rows.
            addItems();
        }

        /// <summary>
        /// Add items for each and every step
        /// </summary>
        private void addItems()
        {
            ForecastWizard wizard = ((ForecastWizard)Wizard);
            // Starting from FirstStepName lets the listing begin at whichever page the wizard
            // treats as first; later pages follow the fixed chain in addSteps.
            string stepName = wizard.FirstStepName;
            do
            {
                // The do-while makes at least one call. A name that no branch in addSteps handles
                // returns FinishStep, which ends the loop.
                stepName = addSteps(stepName);
            }
            while (stepName != FinishStep);

        }

        /// <summary>
        /// Add item to the list view control for respective forecast steps 
        /// </summary>
        /// <param name="stepName"></param>
        /// <returns></returns>
        private string addSteps(string stepName)
        {
            ForecastWizard wizard = ((ForecastWizard)Wizard);
            // Passed to every getMemberDisplayString and getDimensionString call so member ids are
            // rendered as display text.
            Com.Garretra.Quasator.OfficeIntegration.View.Table table = wizard.table;
            // Report page: a header, then three rows showing the localized report format,
            // ReportName and ReportLocation, in that order.
            if (stepName == Constants.ForecastReportStep)
            {
                ListViewItem stepHeader = new ListViewItem();
                stepHeader.Font = fBold;
                stepHeader.Text = ForecastWizard.ResMgr.GetString("ForecastReportStepTitle");
                stepHeader.ToolTipText = stepHeader.Text;
                lvSummary.Items.Add(stepHeader);

                ListViewItem reportTypeItem = new ListViewItem();
                reportTypeItem.Text = FormatIndent + wizard.ReportFormatStringLocalizable;
                reportTypeItem.ToolTipText = reportTypeItem.Text;
                lvSummary.Items.Add(reportTypeItem);

                ListViewItem folderPathItem = new ListViewItem();
                folderPathItem.Text = FormatIndent + wizard.ReportName;
                folderPathItem.ToolTipText = folderPathItem.Text;
                lvSummary.Items.Add(folderPathItem);

                ListViewItem reportNameItem = new ListViewItem();
                reportNameItem.Text = FormatIndent + wizard.ReportLocation;
                reportNameItem.ToolTipText = reportNameItem.Text;
                lvSummary.Items.Add(reportNameItem);

                // The returned name is what addItems passes to the next call, so the order of
                // branches here sets the order of sections in the list.
                return Constants.ForecastTimeStep;
            }
            else if (stepName == Constants.ForecastTimeStep)
            {
                ListViewItem stepHeader = new ListViewItem();
                stepHeader.Font = fBold;
                stepHeader.Text = ForecastWizard.ResMgr.GetString("ForecastTimeStepTitle");
                stepHeader.ToolTipText = stepHeader.Text;
                lvSummary.Items.Add(stepHeader);

                ListViewItem histItem = new ListViewItem();
                // Each Output object is cast to BaseBookForecastType to reach
                // getMemberDisplayString; an object of another type throws InvalidCastException
                // here.
                histItem.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputTime).getMemberDisplayString(table, wizard.OutputTime.HistoricalStartMember);
                histItem.ToolTipText = histItem.Text;
                lvSummary.Items.Add(histItem);

                ListViewItem startItem = new ListViewItem();
                startItem.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputTime).getMemberDisplayString(table, wizard.OutputTime.StartMember);
                startItem.ToolTipText = startItem.Text;
                lvSummary.Items.Add(startItem);

                ListViewItem endItem = new ListViewItem();
                endItem.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputTime).getMemberDisplayString(table, wizard.OutputTime.FinalMember);
                endItem.ToolTipText = endItem.Text;
                lvSummary.Items.Add(endItem);

                ListViewItem intervalsItem = new ListViewItem();
                // The interval count is inserted into the localized format string, so with
                // Intervals 12 the row reads as that resource text with 12 filled in.
                intervalsItem.Text = FormatIndent + String.Format(ForecastWizard.ResMgr.GetString("ForecastSummaryTimePeriods"), wizard.OutputTime.Intervals.ToString());
                intervalsItem.ToolTipText = intervalsItem.Text;
                lvSummary.Items.Add(intervalsItem);

                //Adding the Reuse Model text
                ListViewItem reuseItem = new ListViewItem();
                // The reuse row is listed only when ReuseModel is true; the item is created either
                // way but otherwise not added.
                if (wizard.OutputGlobal.ReuseModel)
                {
                    reuseItem.Text = FormatIndent + ForecastWizard.ResMgr.GetString("ForecastSummaryTimeReuseModel");
                    reuseItem.ToolTipText = reuseItem.Text;
                    lvSummary.Items.Add(reuseItem);
                }

                 // A fixed localized line, added on every pass through this branch.
                 ListViewItem freqandcurr = new ListViewItem();
                             freqandcurr.Text = FormatIndent + ForecastWizard.ResMgr.GetString("FMSForecastSummaryFrequencyAndCurrency");
                             freqandcurr.ToolTipText = freqandcurr.Text;
                             lvSummary.Items.Add(freqandcurr);


                return Constants.ForecastAnalysisStep;
            }
            else if (stepName == Constants.ForecastAnalysisStep)
            {
                ListViewItem stepHeader = new ListViewItem();
                stepHeader.Font = fBold;
                stepHeader.Text = ForecastWizard.ResMgr.GetString("ForecastAnalysisStepTitle");
                stepHeader.ToolTipText = stepHeader.Text;
                lvSummary.Items.Add(stepHeader);

                ListViewItem histData = new ListViewItem();
                histData.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputAnalysis).getMemberDisplayString(table, wizard.OutputAnalysis.HistoricalMember);
                histData.ToolTipText = histData.Text;
                lvSummary.Items.Add(histData);

                ListViewItem predData = new ListViewItem();
                predData.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputAnalysis).getMemberDisplayString(table, wizard.OutputAnalysis.ForecastMember);
                predData.ToolTipText = predData.Text;
                lvSummary.Items.Add(predData);

                // Upper bound, lower bound and confidence level rows appear only together, and
                // only when confidence values are requested.
                if (wizard.IncludeConfidenceValues)
                {
                    ListViewItem upperItem = new ListViewItem();
                    upperItem.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputAnalysis).getMemberDisplayString(table, wizard.OutputAnalysis.UpperConfidenceMember);
                    upperItem.ToolTipText = upperItem.Text;
                    lvSummary.Items.Add(upperItem);

                    ListViewItem lowerItem = new ListViewItem();
                    lowerItem.Text = FormatIndent + ((BaseBookForecastType)wizard.OutputAnalysis).getMemberDisplayString(table, wizard.OutputAnalysis.LowerConfidenceMember);
                    lowerItem.ToolTipText = lowerItem.Text;
                    lvSummary.Items.Add(lowerItem);

                    ListViewItem confItem = new ListViewItem();
                    confItem.Text = FormatIndent + wizard.OutputAnalysis.Confidence.ToString();
                    confItem.ToolTipText = confItem.Text;
                    lvSummary.Items.Add(confItem);
                }
                return Constants.ForecastBusinessDriverStep;
            }
            else if (stepName == Constants.ForecastBusinessDriverStep)
            {
                // One builder is reused for every row in this branch, so each row calls Clear
                // before appending.
                StringBuilder memberText = new StringBuilder("");

                ListViewItem stepHeader = new ListViewItem();
                stepHeader.Font = fBold;
                stepHeader.Text = ForecastWizard.ResMgr.GetString("ForecastBusinessDriverStepTitle");
                stepHeader.ToolTipText = stepHeader.Text;
                lvSummary.Items.Add(stepHeader);

                ListViewItem forecastItem = new ListViewItem();
                memberText.Clear();
                // Example: members A and B give indent, label, A, indent, B, indent.
                // ForecastMembers is enumerated with no null check, so it must not be null.
                foreach (string mem in wizard.OutputBusDriver.ForecastMembers)
                {
                    memberText.Append(((BaseBookForecastType)wizard.OutputBusDriver).getMemberDisplayString(table, mem) + FormatIndent);
                }
                forecastItem.Text = FormatIndent + ForecastWizard.ResMgr.GetString("ForecastSummaryForecastVariables") + memberText.ToString();
                forecastItem.ToolTipText = forecastItem.Text;
                lvSummary.Items.Add(forecastItem);

                ListViewItem predictorItem = new ListViewItem();
                memberText.Clear();
                // The predictor row is skipped for a null or empty list, so the section can end
                // with just the forecast and data source rows.
                if (wizard.OutputBusDriver.PredictorMembers != null && wizard.OutputBusDriver.PredictorMembers.Count > 0)
                {
                    foreach (string mem in wizard.OutputBusDriver.PredictorMembers)
                    {
                        memberText.Append(((BaseBookForecastType)wizard.OutputBusDriver).getMemberDisplayString(table, mem) + FormatIndent);
                    }
                    predictorItem.Text = FormatIndent + ForecastWizard.ResMgr.GetString("ForecastSummaryPredictorVariables") + memberText.ToString();
                    predictorItem.ToolTipText = predictorItem.Text;
                    lvSummary.Items.Add(predictorItem);
                }

                ListViewItem dataItem = new ListViewItem();
                // The data source row is always added, after any predictor row.
                dataItem.Text = FormatIndent + wizard.OutputBusDriver.DatasourceLocalized;
                dataItem.ToolTipText = dataItem.Text;
                lvSummary.Items.Add(dataItem);

                return Constants.ForecastBySlicerStep;
            }
            else if (stepName == Constants.ForecastBySlicerStep)
            {
                StringBuilder memberText = new StringBuilder("");
                
                // Each by-dimension gets its own bold header, built by putting the dimension's
                // text into the shared step title format.
                foreach (BookForecastBy by in wizard.OutputBy)
                {
                    ListViewItem stepItem = new ListViewItem();
                    stepItem.Font = fBold;
                    stepItem.Text = String.Format(ForecastWizard.ResMgr.GetString("ForecastBySlicerStepTitle"), ((BaseBookForecastType)by).getDimensionString(table));
                    stepItem.ToolTipText = stepItem.Text;
                    lvSummary.Items.Add(stepItem);
                    memberText.Clear();
                    // counter resets per dimension. Example: 12 members give rows of 5, 5 and then
                    // a remainder row of 2.
                    int counter = 0;
                    foreach (string mem in by.Members)
                    {
                        memberText.Append(((BaseBookForecastType)by).getMemberDisplayString(table, mem) + FormatIndent);
                        counter++;
                        //The by variables are shown in rows of at most 5 variables each.
                        if (counter >= 5)
                        {
                            ListViewItem fiveByVar = new ListViewItem();
                            fiveByVar.Text = FormatIndent + memberText.ToString();
                            fiveByVar.ToolTipText = fiveByVar.Text;
                            memberText.Clear();
                            counter = 0;
                            lvSummary.Items.Add(fiveByVar);
                        }
                    }
                    //Adding the remaining by variables that did not fill a whole row
                    if (memberText != null && memberText.Length > 0)
                    {
                        ListViewItem remainingByItem = new ListViewItem();
                        remainingByItem.Text = FormatIndent + memberText.ToString();
                        remainingByItem.ToolTipText = remainingByItem.Text;
                        lvSummary.Items.Add(remainingByItem);
                    }
                }
                // Slicers reuse the same header format but put all members in one row with no
                // wrapping; an empty Members list still adds a row containing only the indent.
                foreach (BookForecastSlicer slcr in wizard.OutputSlicer)
                {
                    ListViewItem stepItem = new ListViewItem();
                    stepItem.Font = fBold;
                    stepItem.Text = String.Format(ForecastWizard.ResMgr.GetString("ForecastBySlicerStepTitle"), ((BaseBookForecastType)slcr).getDimensionString(table));
                    stepItem.ToolTipText = stepItem.Text;
                    lvSummary.Items.Add(stepItem);

                    ListViewItem slcrItem = new ListViewItem();
                    memberText.Clear();
                    foreach (string mem in slcr.Members)
                    {
                        memberText.Append(((BaseBookForecastType)slcr).getMemberDisplayString(table, mem) + FormatIndent);
                    }
                    slcrItem.Text = FormatIndent + memberText.ToString();
                    slcrItem.ToolTipText = slcrItem.Text;
                    lvSummary.Items.Add(slcrItem);
                }
                // The next addSteps call receives ForecastSummaryStep as its step name.
                return Constants.ForecastSummaryStep;
            }
            // Fallback for names not matched above; returning FinishStep is what stops the loop in
            // addItems.
            return FinishStep;
        }

        protected override void OnBack()
        {
            ((ForecastWizard)Wizard).bySlicerStepBackButtonSelected = true;
            base.OnBack();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer;
            // the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastSummaryStep));
            this.lvSummary = new System.Windows.Forms.ListView();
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
            // lvSummary
            // 
            resources.ApplyResources(this.lvSummary, "lvSummary");
            this.lvSummary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSummary.HideSelection = false;
            this.lvSummary.Name = "lvSummary";
            this.lvSummary.ShowItemToolTips = true;
            this.lvSummary.UseCompatibleStateImageBehavior = false;
            this.lvSummary.View = System.Windows.Forms.View.Details;
            // 
            // ForecastSummaryStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvSummary);
            this.Name = "ForecastSummaryStep";
            this.ResumeLayout(false);

        }

        #endregion

        #region Instance Variables
        /// <summary>
        /// Created in InitializeComponent; the constructor reads its Font right after, and ShowStep
        /// rebuilds its columns and items.
        /// </summary>
        private System.Windows.Forms.ListView lvSummary;
        /// <summary>
        /// Name of the page to return to on Back, fixed at construction and applied on every show.
        /// </summary>
        private string _prevStep;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
