/*
 * Runs data validation for a workbook's tables on a background worker and swaps in one control
 * template to show the outcome: loading, scope too large, success, or a grid of failed rules.
 * Selecting a rule in the grid fills nextCrossings with that rule's failed crossings, sorted. Next
 * and Previous then move crossings between nextCrossings, currentCrossing and previousCrossings,
 * with previousCrossings kept most-recent-first. The first Next press captures a DisplaySnapshot
 * of every table so the return button can restore the views. Each table's CrossingsUnhilited event
 * prunes those crossings from the rule and both lists, and refresh moves the control and its
 * subscriptions to another workbook.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Interaction logic for checkvalidation.xaml
    /// </summary>
    public partial class CheckValidation : UserControl, Com.Garretra.Quasator.OfficeIntegration.Dialogs.ICustomTaskPane
    {
        /// <summary>
        /// The selection handler compares with &gt;=, so a rule with exactly 100 crossings also
        /// shows the more-than-limit panel.
        /// </summary>
        private static int RECORD_LIMIT = 100;

        /// <summary>
        /// Shared by all instances and created by the first constructor call; the next field caches
        /// the not-displayed message format the same way.
        /// </summary>
        private static ResourceManager _rm = null;
        private static string _validationCrossingNoDisplayedText = null;

        /// <summary>
        /// Crossings dropped by navigateToNextCrossing because their table reported the member not
        /// selected for display. The count builds up across Next presses until resetCrossings and
        /// is formatted into the cached message.
        /// </summary>
        private int numberOfSkippedCrossings = 0;
        /// <summary>
        /// Null until the first Next press since the last return; while non-null, the table views
        /// have been captured and the return button is visible.
        /// </summary>
        private List< DisplaySnapshot > displaySnapshots = null;

        /// <summary>
        /// The crossing last navigated to. It is null before any navigation, after a reset, or once
        /// a table reports it unhilited.
        /// </summary>
        private TableCrossing currentCrossing = null;

        public ServerProviderInterface serviceProviderInterface { get; set; }
        public List<Table> tables { get; set; }
        public IApplicationController applicationController { get; set; }

        public String workbookName { get; set; }
        /// <summary>
        /// Set when validation starts and cleared when the worker completes; promptIfTableIsDirty
        /// also sets it.
        /// </summary>
        public bool isDataValidationRunning { get; set; }

        /// <summary>
        /// Makes the Loaded handler run validation and subscribe only once; refresh reads it to
        /// decide whether existing subscriptions must move to the new tables.
        /// </summary>
        private Boolean isFirstTimeLoaded = true;

        /// <summary>
        /// Crossings still ahead; index 0 is the next one to visit.
        /// </summary>
        private List<TableCrossing> nextCrossings = new List<TableCrossing>();
        /// <summary>
        /// Crossings already visited, most recent at index 0, so Previous takes from the front.
        /// </summary>
        private List<TableCrossing> previousCrossings = new List<TableCrossing>();

        public CheckValidation()
        {
            if (null == _rm)
            {
                _rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);
            }
            if (null == _validationCrossingNoDisplayedText)
            {
                _validationCrossingNoDisplayedText = _rm.GetString("ValidationCrossingNotDisplayed");
            }
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, hence the first-time
        /// guard. tables must already be assigned here.
        /// </summary>
        private void checkValidation_Loaded(Object sender, RoutedEventArgs e)
        {
            if (isFirstTimeLoaded)
            {
                runDataValidationInBackground();
                isFirstTimeLoaded = false;
                tables.ForEach(i => i.CrossingsUnhilited += CrossingsUnhilited);
            }
        }

        private void bw_DoWork(Object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread; BackgroundWorker passes e.Result to
            // RunWorkerCompleted, which it raises on the starting thread's synchronization context
            // (the WPF dispatcher here).
            e.Result = runValidation();
        }

        private void bw_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Results are new, so any earlier navigation snapshot no longer applies to what is
            // shown.
            returnToOriginalView.Visibility = Visibility.Hidden;

            DataValidationResponse response = e.Result as DataValidationResponse;

            // A null result shows the ordinary grid template with no items bound.
            if (response == null)
            {
                loadTemplate("DataGridLoaded");
            }
            else
            {
                // Only the first large-scope error is reported. It replaces the whole result even
                // if table responses are present.
                if ((response.largeScopeErrors != null) && (response.largeScopeErrors.Count() > 0) && (response.largeScopeErrors[0] != null))
                {
                    loadTemplate("DataGridScopeTooLarge");
                    TextBlock block = (TextBlock)((ControlTemplate)FindResource("DataGridScopeTooLarge")).FindName("ErrorMessage", dataGridContent);
                    String ruleName = ((DataValidationErrorResponse)response.largeScopeErrors[0]).ruleName;
                    long maxAllowed = response.largeScopeErrors[0].honoredCellThresholdPerRule;
                    // The crossing count is the product of the rule's cardinalities, so it starts
                    // at 1; cardinalities 200, 50 and 3 give 30,000, shown by N0 as "30,000" in an
                    // en-US culture.
                    long actual = 1;
                    foreach (int dim in response.largeScopeErrors[0].ruleHonoredCardinalities)
                    {
                        actual *= dim;
                    }
                    block.Text = String.Format("Data validation rule \"{0}\" has {1} crossings. The maximum number allowed is {2}. Adjust the scope for the rule and re-try data validation."
                        , ruleName, actual.ToString("N0"), maxAllowed.ToString("N0"));
                }
                else if (response.tableResponses == null)
                {
                    loadTemplate("DataGridSuccess");
                }
                else
                {
                    loadTemplate("DataGridLoaded");
                    // Each display row carries its own tableCrossings list, which the selection
                    // handler reads.
                    IList<DataValidationDisplay> values = DataValidationResults.convertToDataValidationDisplay(response.tableResponses, tables);
                    ((DataGrid)((ControlTemplate)FindResource("DataGridLoaded")).FindName(
                         "validationRulesDataGrid", dataGridContent)).ItemsSource = values;
                }
            }
            // Cleared whichever template was loaded.
            isDataValidationRunning = false;
        }

        private void btnRunValidation_Click(Object sender, RoutedEventArgs e)
        {            
            // When the controller returns false, validation is not started.
            if (!applicationController.promptToSaveTemplateIfTableIsDirty())
            {
				return;
            }
            runDataValidationInBackground();
        }

        private void validationRulesDataGrid_SelectedCellsChanged(Object sender, SelectedCellsChangedEventArgs e)
        {
            // Highlights from the previously selected rule are cleared before the new rule's
            // failures are highlighted.
            unhilightAllTables();
            pnlMoreThanOneHundredCrossings.Visibility = Visibility.Collapsed;
            // The grid exists only while the loaded template is applied; otherwise only the
            // unhighlighting is pushed to the sheets.
            var table = (DataGrid)dataGridContent.Template.FindName("validationRulesDataGrid", dataGridContent);
            if (null == table)
            {
                refreshAllTables();
                return;
            }
            var selectedValidationRule = table.SelectedItem as DataValidationDisplay;

            // Navigation history and the skipped count start fresh for each selected rule.
            resetCrossings();
            var newNextCrossingList = new List<TableCrossing>();
            if (selectedValidationRule != null)
            {
                // sort reorders the rule's own list in place. Copying it into a new list lets
                // navigation remove items from nextCrossings without shrinking the rule's list.
                sort(selectedValidationRule.tableCrossings).ForEach(i => newNextCrossingList.Add(i));
            }
            nextCrossings = newNextCrossingList;
            // The threshold is checked against the rule's full crossing list.
            if (selectedValidationRule != null && selectedValidationRule.tableCrossings.Count >= RECORD_LIMIT)
            {
                pnlMoreThanOneHundredCrossings.Visibility = Visibility.Visible;
            }
            updateNextPreviousButtonState();

			// Highlight first, then one refresh pushes both the unhighlighting and the new
			// highlights to the views.
			highlightAllFailedCrossings();
			refreshAllTables();
        }

        private void previousButton_Click(Object sender, RoutedEventArgs e)
        {
            // True only when a table is dirty and the save prompt returns false; navigation is
            // then skipped. After a save, validation is rerun and navigation continues on the
            // current lists.
            if (promptIfTableIsDirty())
            {
                return;
            }

            navigateToPreviousCrossing();
            updateNextPreviousButtonState();
        }

        private void nextButton_Click(Object sender, RoutedEventArgs e)
        {
            if (promptIfTableIsDirty())
            {
                return;
            }

            // Snapshots are taken once per navigation session, so later Next presses keep the
            // pre-navigation views for the return button.
            if (displaySnapshots == null)
            {
                returnToOriginalView.Visibility = Visibility.Visible;
                displaySnapshots = new List<DisplaySnapshot>();
                tables.ForEach(i => 
                    displaySnapshots.Add(DisplaySnapshot.create(i))
                );
            }
            navigateToNextCrossing();
            updateNextPreviousButtonState();
        }

        private void helpButton_Click(Object sender, RoutedEventArgs e)
        {
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_WinDataValidation + Constants.HelpFile_Extension);
        }

        private void btnReturnToOriginalView_Click(Object sender, RoutedEventArgs e)
        {
            if (displaySnapshots != null)
            {
                // Restores each table's captured view, then drops history and clears the grid
                // selection.
                displaySnapshots.ForEach(i => i.reactivate());
            }
            resetCrossings();
            displaySnapshots = null;
            returnToOriginalView.Visibility = Visibility.Hidden;
            ((DataGrid)((ControlTemplate)FindResource("DataGridLoaded")).FindName("validationRulesDataGrid", dataGridContent)).SelectedIndex = -1;
            refreshAllTables();
        }

        public void visibilityChanged(Boolean visible)
        {
            // Hiding the pane removes validation highlights from the sheets; showing it again does
            // not restore them.
            if (!visible)
            { 
                unhilightAllTables();
                refreshAllTables();
            }
        }

        /// <summary>
        /// e.crossingCodes holds the codes of crossings a table no longer highlights; they are
        /// removed wherever they are matched by Contains.
        /// </summary>
        protected void CrossingsUnhilited(Object sender, CrossingsUnhilitedEventArgs e)
        {
            var dataGrid = (DataGrid)dataGridContent.Template.FindName("validationRulesDataGrid", dataGridContent);
            if (null == dataGrid)
            {
                return;
            }
            var selectedValidationRule = dataGrid.SelectedItem as DataValidationDisplay;
            if (selectedValidationRule == null)
            {
                return;
            }

            // Clearing currentCrossing keeps it from being pushed into history by the next Next or
            // Previous press.
            if (currentCrossing != null && e.crossingCodes.Contains(currentCrossing.crossing.crossingCodes))
            {
                currentCrossing = null;
            }
            // Also pruned from the rule's list, so reselecting the rule does not bring these
            // crossings back.
            selectedValidationRule.tableCrossings.RemoveAll(i => e.crossingCodes.Contains(i.crossing.crossingCodes));
            previousCrossings.RemoveAll(i => e.crossingCodes.Contains(i.crossing.crossingCodes));
            nextCrossings.RemoveAll(i => e.crossingCodes.Contains(i.crossing.crossingCodes));
            updateNextPreviousButtonState();
        }

        public void refresh(List<Table> workbookTables, ServerProviderInterface serviceProviderInterface,
                IApplicationController applicationController, String workbookName)
        {
            // Calling refresh again for the same workbook keeps the current results; workbookName
            // must already be non-null here.
            if (this.workbookName.Equals(workbookName))
            {
                return;
            }
            // Before the first Loaded, no handlers are attached yet, and Loaded will subscribe to
            // whatever tables holds at that point.
            if (!isFirstTimeLoaded)
            {
                this.tables.ForEach(i => i.CrossingsUnhilited -= CrossingsUnhilited);
                workbookTables.ForEach(i => i.CrossingsUnhilited += CrossingsUnhilited);
            }
            this.tables = workbookTables;
            this.serviceProviderInterface = serviceProviderInterface;
            this.applicationController = applicationController;
            this.workbookName = workbookName;
            // Results from the previous workbook are discarded; the deactivated template shows
            // until validation runs again.
            loadTemplate("DataGridFormDeactivated");
        }

        private void loadTemplate(String templateName)
        {
            dataGridContent.Template = (ControlTemplate)FindResource(templateName);
            // ApplyTemplate builds the template's visual tree immediately, so FindName calls made
            // right after loadTemplate can find the named parts.
            dataGridContent.ApplyTemplate();

            if (templateName == "DataGridLoading")
            {
                // The loading template hosts a Windows Forms PictureBox; its spinner image is set
                // each time this template is loaded.
                System.Windows.Forms.PictureBox pb = (System.Windows.Forms.PictureBox)((ControlTemplate)FindResource("DataGridLoading")).
                    FindName("pictureBoxLoading", dataGridContent);
                pb.Image = GARRETRA.FM.Images.Images.GetBitmap(GARRETRA.FM.Images.Images.IMAGEID.LoadingSpinner);
            }
        }

        private void runDataValidationInBackground()
        {
            // Pending records are pushed on the UI thread before the worker starts, so the
            // validation run includes them.
            loadTemplate("DataGridLoading");
            isDataValidationRunning = true;
            applicationController.pushPendingRecordsForCurrentBookController();

            // A new worker is created for each run and has no cancellation.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        private DataValidationResponse runValidation()
        {
            return DataValidationResults.run(serviceProviderInterface, tables);
        }

        /// <summary>
        /// Advances to the next crossing that can be shown. Crossings the table reports FailureMemberNotSelectedForDisplay
        /// are counted as skipped and dropped, and the loop moves on; any other result stops it.
        /// </summary>
        private void navigateToNextCrossing()
        {
            // The initial value matters only when nextCrossings is empty and the loop body never
            // runs.
            NavigateToCrossingResult result = NavigateToCrossingResult.SuccessChangedDisplayState;
            while (nextCrossings.Count > 0)
            {
                // The crossing being left goes to the front of the history. Skipped crossings
                // never reach this line, because currentCrossing is cleared after each skip.
                if (currentCrossing != null)
                {
                    previousCrossings.Insert(0, currentCrossing);
                }
                currentCrossing = nextCrossings[0];
                result = currentCrossing.table.navigateToCrossing(currentCrossing.crossing, Constants.CrossingQueryMode.Queried, false);
                if (result == NavigateToCrossingResult.SuccessChangedDisplayState)
                {
                    // Navigating changed the table's display state, which can change the
                    // visibility and active-sheet sort keys. The list is re-sorted and its new
                    // front is selected, and this front may differ from the crossing just
                    // navigated to.
                    nextCrossings = sort(nextCrossings);
                    currentCrossing = nextCrossings[0];
                    currentCrossing.table.tableController.selectCrossing(currentCrossing.crossing, Constants.CrossingQueryMode.Queried, false);
                }
                else if (result == NavigateToCrossingResult.FailureMemberNotSelectedForDisplay)
                {
                    numberOfSkippedCrossings += 1;
                }

                // The front element is removed whatever the result; after a re-sort it is the
                // crossing just selected.
                nextCrossings.RemoveAt(0);
                if (result != NavigateToCrossingResult.FailureMemberNotSelectedForDisplay)
                {
                    break;
                }
                currentCrossing = null;
            }
            // For example, if three crossings remain and the table reports each as not selected
            // for display, the list empties and the message shows a count of 3, and no table
            // refresh follows.
            if ((nextCrossings.Count == 0) && (numberOfSkippedCrossings > 0))
            {
                System.Windows.MessageBox.Show(String.Format(_validationCrossingNoDisplayedText, numberOfSkippedCrossings));
                return;
            }
            if (currentCrossing != null)
            {
			    currentCrossing.table.refresh(false, false);
            }
        }

        private void navigateToPreviousCrossing()
        {
            // Mirrors Next: the crossing being left returns to the front of nextCrossings.
            // previousCrossings must be non-empty, and the Previous button is only enabled in that
            // case.
            if (currentCrossing != null)
            {
                nextCrossings.Insert(0, currentCrossing);
            }
            currentCrossing = previousCrossings[0];
            previousCrossings.RemoveAt(0);

            // The navigation result is ignored here and the lists are not re-sorted.
            currentCrossing.table.navigateToCrossing(currentCrossing.crossing, Constants.CrossingQueryMode.Queried, false);
            if (currentCrossing != null)
            {
                currentCrossing.table.refresh(false, false);
            }    
        }

        private void resetCrossings()
        {
            nextCrossings = new List<TableCrossing>();
            previousCrossings = new List<TableCrossing>();
            currentCrossing = null;
            numberOfSkippedCrossings = 0;
        }

        private void highlightAllFailedCrossings()
        {
            // The selected rule's failures are highlighted only while the loaded grid exists and a
            // row is selected.
            DataGrid dataGrid = (DataGrid)dataGridContent.Template.FindName("validationRulesDataGrid", dataGridContent);
            if (null == dataGrid)
            {
                return;
            }
            DataValidationDisplay selectedValidationRule = dataGrid.SelectedItem as DataValidationDisplay;
            if (selectedValidationRule == null)
            {
                return;
            }

            DataValidationResults.highlightFailedCrossings(selectedValidationRule);
        }

        private void refreshAllTables()
        {
            if (tables != null && tables.Count > 0)
            {
                Book firstBook = null;
                foreach (var table in tables)
                {
                    // Every table is marked for refresh. Book.refresh is then called once, on the
                    // first non-null book found.
                    table.viewNeedsRefresh(false, false, false, true);
                    if (firstBook == null)
                    {
                        firstBook = table.book;
                    }
                }
                if (firstBook != null)
                {
                    firstBook.refresh();
                }
            }
        }

        private void unhilightAllTables()
        {
            // Unlike refreshAllTables, this expects tables to be non-null.
            tables.ForEach(i => i.tableController.unhilightAllCrossings());
        }


        private Boolean promptIfTableIsDirty()
        {
            bool areAnyTablesDirty = false;
            // The call comes before ||, so hasDirtyTable runs on every table even after a dirty
            // one is found.
            tables.ForEach(i => areAnyTablesDirty = i.tableController.hasDirtyTable() || areAnyTablesDirty);
            if (!areAnyTablesDirty)
            {
                return false;
            }
            isDataValidationRunning = true;
            if (!applicationController.promptToSaveTemplateIfTableIsDirty())
            {
				return true;
            }
            runDataValidationInBackground();
            return false;
        }

        /// <summary>
        /// Sorts the list in place and returns that same list. Each comparison builds two
        /// comma-separated string keys and compares them with string.CompareTo, which uses the
        /// current culture.
        /// </summary>
        private List<TableCrossing> sort(List<TableCrossing> tableCrossings)
        {
            tableCrossings.Sort((c1, c2) =>
            {
                StringBuilder sortKey1 = new StringBuilder();
                StringBuilder sortKey2 = new StringBuilder();

                bool c1CrossingVisible = c1.table.isCrossingVisible(c1.crossing, Constants.CrossingQueryMode.Queried, true);
                bool c1InActiveSheet = c1.table.tableController.isTableOnActiveWorksheet();
                bool c2CrossingVisible = c2.table.isCrossingVisible(c2.crossing, Constants.CrossingQueryMode.Queried, true);
                bool c2InActiveSheet = c2.table.tableController.isTableOnActiveWorksheet();

                // A crossing that is visible, on a table on the active sheet, in table Sales
                // starts with "0,0,Sales,"; a hidden one on another sheet starts with
                // "1,1,Sales,", so visible crossings on the active sheet come first.
                sortKey1.Append(c1CrossingVisible ? "0" : "1").Append(",");
                sortKey1.Append(c1InActiveSheet ? "0" : "1").Append(",");
                sortKey2.Append(c2CrossingVisible ? "0" : "1").Append(",");
                sortKey2.Append(c2InActiveSheet ? "0" : "1").Append(",");

                sortKey1.Append(c1.table.name).Append(",");
                sortKey2.Append(c2.table.name).Append(",");

                // Crossings whose flags or table names differ are ordered by that prefix alone;
                // otherwise slicer members and cell position refine the key.
                int compare = sortKey1.ToString().CompareTo(sortKey2.ToString());
                if (compare != 0)
                {
                    return compare;
                }

                //add slicer members
                Query c1Query = c1.table.getQuery();
                if (c1Query.hasSlicers)
                {
                    // The slicer dimension type ids come from c1's query and are used to filter
                    // the tuples of both crossings.
                    var dict = c1Query.slicerQueryChunk.hierarchies.ToList().ToDictionary(qh => qh.getDimTypeId(c1Query), qh => true);

                    TupleHM[] tuples1 = c1.crossing.getTuples(c1.table.getQuery());
                    TupleHM[] tuples2 = c2.crossing.getTuples(c2.table.getQuery());
                    
                    // Member Ids are appended in tuple order for tuples in slicer dimensions only.
                    for (int i = 0; i < tuples1.Length; i++)
                    {
                        if (dict.ContainsKey(tuples1[i].hierarchy.dimensionTypeId))
                        {
                            sortKey1.Append(tuples1[i].member.Id).Append(",");
                        }
                        if (dict.ContainsKey(tuples2[i].hierarchy.dimensionTypeId))
                        {
                            sortKey2.Append(tuples2[i].member.Id).Append(",");
                        }
                    }
                }

                var aqc1 = c1.table.getQueryCoordinateFromCrossing(c1.crossing);
                var aqc2 = c2.table.getQueryCoordinateFromCrossing(c2.crossing);
                
                // Both row numbers are padded to the same width so digits line up. With rows 9 and
                // 12 the width is 2, so " 9" sorts before "12", whereas unpadded "9" would sort
                // after "12". A missing coordinate counts as the 10 digits of int.MaxValue.
                int row1Size = Math.Max(((aqc1 == null || aqc1.Length == 0) ? Int32.MaxValue.ToString().Length : aqc1[0].row.ToString().Length), ((aqc2 == null || aqc2.Length == 0) ? Int32.MaxValue.ToString().Length : aqc2[0].row.ToString().Length));
                int col1Size = Math.Max(((aqc1 == null || aqc1.Length == 0) ? Int32.MaxValue.ToString().Length : aqc1[0].column.ToString().Length), ((aqc2 == null || aqc2.Length == 0) ? Int32.MaxValue.ToString().Length : aqc2[0].column.ToString().Length));
                if (aqc1 != null && aqc1.Length != 0)
                {
                    sortKey1.Append(aqc1[0].row.ToString().PadLeft(row1Size)).Append(",").Append(aqc1[0].column.ToString().PadLeft(col1Size));
                }
                else
                {
                    // A crossing with no query coordinate gets int.MaxValue in place of a row and
                    // column, so it tends to sort after crossings with a located cell.
                    sortKey1.Append(int.MaxValue);
                }
                if (aqc2 != null && aqc2.Length != 0)
                {
                    sortKey2.Append(aqc2[0].row.ToString().PadLeft(row1Size)).Append(",").Append(aqc2[0].column.ToString().PadLeft(col1Size));
                }
                else
                {
                    sortKey2.Append(int.MaxValue);
                }

                return sortKey1.ToString().CompareTo(sortKey2.ToString());
            });
            return tableCrossings;
        }


        private void updateNextPreviousButtonState()
        {
            // Each button is enabled only while its list has entries.
            btnPrevious.IsEnabled = previousCrossings.Count > 0;
            btnNext.IsEnabled = nextCrossings.Count > 0;
        }
    }
}
