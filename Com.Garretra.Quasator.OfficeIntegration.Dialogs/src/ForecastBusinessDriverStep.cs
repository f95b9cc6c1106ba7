/*
 * Runs the business-driver step of the forecast wizard. The user picks one hierarchy from a combo
 * and moves its members into forecast and predictor lists on an embedded member panel. On each
 * show, the step finds the panel's child controls by name and fills the combo from the wizard's
 * shared hierarchy dictionary. It preselects the hierarchy whose saved results are a
 * business-driver result, then rebuilds the member tree and restores earlier choices. Next stays
 * enabled only while at least one forecast member is chosen. On validation, chosen members are
 * checked for writeability, a business-driver result is stored on the selected hierarchy, and
 * roles in the shared dictionary are rewritten before the slicer step is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;
using TreeViewMS;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// This class contains the Business Driver step
    /// </summary>
    public class ForecastBusinessDriverStep : BaseStep
    {
        /// <summary>
        /// Panel holding the hierarchy combo, member tree, forecast and predictor lists and
        /// data-source combo; the control fields below point at its children, found by name in
        /// ShowStep, and stay null until the step is first shown.
        /// </summary>
        private ForecastMemberPanel _fmp;

        private ComboBox _cbDims;
        private TreeViewMS.TreeViewMS _tvMems;
        private ComboBox _cbDataSource;
        private ListView _lvForecastVars;
        private ListView _lvPredictorVars;

        /// <summary>
        /// Hierarchy currently selected in the combo; the combo's SelectedIndexChanged handler sets
        /// it, and validateResults stores the business-driver results on it.
        /// </summary>
        private HierarchyTreeMember _htm;
        private Com.Garretra.Quasator.OfficeIntegration.View.Table _table;
        /// <summary>
        /// Query taken from the wizard on every show; used to build the member tree, pick the
        /// display mode for messages and judge member writeability.
        /// </summary>
        private Query _query;

        /// <summary>
        /// Hierarchies offered in the combo, rebuilt by initAvailHierarchies on every show; its
        /// values become the combo's data source, so the index that method returns is meant as a
        /// combo position.
        /// </summary>
        private Dictionary<string, HierarchyTreeMember> _dictHiers = new Dictionary<string, HierarchyTreeMember>();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set up the wizard step with its buttons.
        /// </summary>
        public ForecastBusinessDriverStep()
        {
            // Only builds the controls; no show or validate handlers are attached and no table is
            // set for an instance made this way.
            InitializeComponent();
        }
        /// <summary>
        /// Wires the show and validate handlers; the table supplies the cube when the member tree
        /// is built.
        /// </summary>
        public ForecastBusinessDriverStep(View.Table table)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            this.helpDisplayTopic = Constants.HelpTopic_WizForecastBusinessDriver;
            ShowStep += new EventHandler(ForecastBusinessDriverStep_ShowStep);
            ValidateStep += new System.ComponentModel.CancelEventHandler(ForecastBusinessDriverStep_ValidateStep);

            _table = table;
        }

        /// <summary>
        /// Handler for the panel's OnVarsChanged event. A data-source choice only applies with
        /// predictor members, so with none the panel is reset to the future source and the combo is
        /// disabled. Next is then re-evaluated from the forecast list. Always returns true.
        /// </summary>
        private bool MyEvents_OnVarsChanged()
        {
            if (_lvPredictorVars.Items != null && _lvPredictorVars.Items.Count > 0)
            {
                _cbDataSource.Enabled = true;
            }
            else
            {
                _fmp.setDataSource(ForecastWizard.ForecastValue_PredictorSource_Future);
                _cbDataSource.Enabled = false;
            }
            Wizard.NextEnabled = isOkToEnableNext();
            return true;
        }

        /// <summary>
        /// Capture OnNext.  We really only need to do things if we've changed
        /// something on the members panel
        /// </summary>
        protected override void OnNext()
        {
            //close any open dialog
            _fmp.closeFindDialog();
            ((ForecastWizard)Wizard).bySlicerStepBackButtonSelected = false;
            // The find dialog is closed and the slicer step's back flag cleared before base
            // navigation runs.
            base.OnNext();
            return;
        }
        /// <summary>
        /// Capture OnBack event.  No real work to be done.
        /// </summary>
        protected override void OnBack()
        {
            // Closes the panel's find dialog before navigating back, as OnNext does.
            _fmp.closeFindDialog();
            base.OnBack();
            return;
        }
        /// <summary>
        /// Determine the available hierarchies.  Our list of avaliable hierarchies is determined by the 
        /// table's filter.
        /// </summary>
        private int initAvailHierarchies()
        {
            int tableDisplayMode = (int)((ForecastWizard)Wizard).tableDisplayMode;
            _dictHiers.Clear();

            Dictionary<string, HierarchyTreeMember> filtHiers = ((ForecastWizard)Wizard).defaultHierDict;
            int dimIndex = 0;
            int ret = 0;
            // Only hierarchies in the unused, business-driver, by or slicer roles are offered, so
            // time and analysis hierarchies never appear. dimIndex counts only offered
            // hierarchies, so ret is a position among them. Example: keys visited as A (time), B
            // (unused), C (results are BookForecastBusDriver) give _dictHiers {B, C} and ret 1. If
            // none has business-driver results ret stays 0; if several do, the last one visited
            // wins.
            foreach (string key in filtHiers.Keys)
            {
                if ((filtHiers[key].role == Constants.ForecastType.ForecastUnusedStep) ||
                    (filtHiers[key].role == Constants.ForecastType.ForecastBusinessDriverStep) ||
                    (filtHiers[key].role == Constants.ForecastType.ForecastByStep) ||
                    (filtHiers[key].role == Constants.ForecastType.ForecastSlicerStep))
                {
                    _dictHiers.Add(key, filtHiers[key]);
                    if (filtHiers[key].results is BookForecastBusDriver)
                    {
                        ret = dimIndex;
                    }
                    dimIndex++;
                }
            }
            return ret;
        }
        /// <summary>
        /// Initialize the tree control's available member lists.
        /// </summary>
        private void initMembers()
        {
            // Does nothing until ShowStep has found the tree. Clearing the tree's selection and
            // nodes and the panel's lists first means a hierarchy switch starts from empty
            // forecast and predictor lists.
            if (_tvMems != null)
            {
                _tvMems.SelectedNodes.Clear();
                _tvMems.Nodes.Clear();
                _fmp.clearListviews();            

                QueryHierarchy queryHier = null;
                if (_query != null)
                {
                    queryHier = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
                }
                // If the query has no entry for the hierarchy's dimension type, the tree stays
                // empty but still gets the dimension icon.
                if (queryHier != null)
                {
                    queryHier.getMembersAsTree(_table.getCube(), _tvMems.Nodes, _htm.MemberMode, _query);
                }
            
                // The icon is chosen from the hierarchy's dimension type role and is used for both
                // normal and selected nodes.
                int iIconI = _fmp.getDimensionIconFromTypeRole(_htm.hierarchy.dimensionTypeRole);

                _tvMems.ImageIndex = iIconI;
                _tvMems.SelectedImageIndex = iIconI;
                _tvMems.Refresh();
            }
        }
        /// <summary>
        /// Validate input for this step.  We need to store off the text that the user selected
        /// in designer, and if it so happens that the user went to the "foreaast by" dimension and
        /// selected a hierarchy, we need to delete all those parameters.
        /// </summary>
        private void ForecastBusinessDriverStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A failed check cancels the move and leaves the roles in the shared dictionary
            // untouched.
            if (!validateResults())
            {
                e.Cancel = true;
                return;
            }

            Dictionary<string, HierarchyTreeMember> defHiers = ((ForecastWizard)Wizard).defaultHierDict;
            string dimNameCode = _htm.hierarchy.dimensionTypeCode;
            // Every hierarchy except time and analysis ones is first reset to unused, then the one
            // whose key equals the selected dimension type code is promoted. Because keys are
            // unique, at most one hierarchy ends with the business-driver role. Stale
            // BookForecastBusDriver results on any other hierarchy are replaced with a plain
            // BaseBookForecastType.
            foreach (string name in defHiers.Keys)
            {
                if (defHiers[name].role != Constants.ForecastType.ForecastTimeStep && defHiers[name].role != Constants.ForecastType.ForecastAnalysisStep)
                {
                    defHiers[name].role = Constants.ForecastType.ForecastUnusedStep;
                }

                if (name.CompareTo(dimNameCode) == 0)
                {
                    defHiers[name].role = Constants.ForecastType.ForecastBusinessDriverStep;
                }
                else if (defHiers[name].results is BookForecastBusDriver)
                {
                    //This logic ensure at backed end, users selection in hier dim belongs to only one dim
                    defHiers[name].results = new BaseBookForecastType();
                }
            }
            // Runs once validation has passed, so the next step and the Next button
            // state stay current.
            createNextStep();

            //return the panel consistently to its initial state.
            _cbDims.SelectedIndexChanged -= new System.EventHandler(_cbDims_SelectedIndexChanged);
        }
        /// <summary>
        /// Runs the same checks and result storage as validation, but does not rewrite roles or
        /// create the next step.
        /// </summary>
        public bool OnFinish()
        {
            if (!validateResults())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the chosen forecast and predictor codes from the panel and resolves each to a
        /// Member of the selected hierarchy. It rejects the step if any forecast member, or else
        /// any predictor member, is not writeable. With no hierarchy selected it stores nothing and
        /// returns true. Any exception is traced and reported as failure.
        /// </summary>
        private bool validateResults()
        {
            List<string> lForecastMemCode = new List<string>();
            List<string> lPredictorMemCode = new List<string>();
            List<Member> lForecastMem = new List<Member>();
            List<Member> lPredictorMem = new List<Member>();
            Dictionary<string, HierarchyTreeMember> defHiers = ((ForecastWizard)Wizard).defaultHierDict;
            try
            {
                //collect the results from the panel
                if (_htm != null)
                {
                    Hierarchy _hier = _htm.hierarchy;
                    foreach (string memCode in _fmp.getChosenForecastMemberCodes())
                    {
                        lForecastMemCode.Add(memCode);
                        lForecastMem.Add(_hier.getMember(memCode));
                    }
                    string[] pred_mems = _fmp.getChosenPredictorMemberCodes();
                    // Predictors are optional; a null or empty array leaves both predictor lists
                    // empty.
                    if (pred_mems != null && pred_mems.Length > 0)
                    {
                        foreach (string memCode in pred_mems)
                        {
                            lPredictorMemCode.Add(memCode);
                            lPredictorMem.Add(_hier.getMember(memCode));
                        }
                    }
                    List<Member> neList;
                    // Forecast members are checked first. Predictors are checked only when every
                    // forecast member passes, so at most one message is shown per call.
                    if (hasNonWriteableMembers(lForecastMem.ToArray(), _htm.hierarchy, out neList))
                    {
                        string messageTemplate;
                        string message = Constants.Character_CRLF;
                        QueryHierarchy qh = null;
                        if (_query != null)
                        {
                            qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
                        }
                        // Members are named in the message with the query hierarchy's display
                        // mode, falling back to Name when the query has no entry for this
                        // dimension.
                        MetaDataEntity.DisplayMode displayMode = MetaDataEntity.DisplayMode.Name;
                        if (qh != null)
                        {
                            displayMode = qh.displayModeEnum;
                        }
                        // The text starts with a line break. One member uses the singular
                        // template; several use the plural one and are listed one per line, up to
                        // five. Example: with seven failing members, the loop breaks when i
                        // reaches 5, so only the first five appear.
                        if (neList.Count == 1)
                        {
                            messageTemplate = ForecastWizard.ResMgr.GetString("FMSForecastNonWriteableErrorSingular");
                            message = message + neList[0].getDisplayString(displayMode, false);
                        }
                        else
                        {
                            messageTemplate = ForecastWizard.ResMgr.GetString("FMSForecastNonWriteableErrorPlural");
                            int i = 0;
                            foreach (Member m in neList)
                            {
                                message = message + m.getDisplayString(displayMode, false) + Constants.Character_CRLF;
                                //maximum 5 members at a time
                                i++;
                                if (i > 4)
                                {
                                    break;
                                }
                            }
                        }
                        // The collected member text is formatted into the resource template, and
                        // the step reports failure after the box closes.
                        AppMessageBox.Show(string.Format(messageTemplate, message), null);
                        return false;
                    }
                    else if (lPredictorMem != null && lPredictorMem.Count > 0)
                    {
                        neList.Clear();
                        // Same check and message as for forecast members, applied to the chosen
                        // predictors.
                        if (hasNonWriteableMembers(lPredictorMem.ToArray(), _htm.hierarchy, out neList))
                        {
                            string messageTemplate;
                            string message = Constants.Character_CRLF;
                            QueryHierarchy qh = null;
                            if (_query != null)
                            {
                                qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
                            }
                            MetaDataEntity.DisplayMode displayMode = MetaDataEntity.DisplayMode.Name;
                            if (qh != null)
                            {
                                displayMode = qh.displayModeEnum;
                            }
                            if (neList.Count == 1)
                            {
                                messageTemplate = ForecastWizard.ResMgr.GetString("FMSForecastNonWriteableErrorSingular");
                                message = message + neList[0].getDisplayString(displayMode, false);
                            }
                            else
                            {
                                messageTemplate = ForecastWizard.ResMgr.GetString("FMSForecastNonWriteableErrorPlural");
                                int i = 0;
                                foreach (Member m in neList)
                                {
                                    message = message + m.getDisplayString(displayMode, false) + Constants.Character_CRLF;
                                    //maximum 5 members at a time
                                    i++;
                                    if (i > 4)
                                    {
                                        break;
                                    }
                                }
                            }
                            AppMessageBox.Show(string.Format(messageTemplate, message), null);
                            return false;
                        }
                    }
                    // Reached only when no chosen member failed. The stored result is what
                    // initUIFromSavedValues restores and what initAvailHierarchies uses to
                    // preselect the hierarchy on a later show.
                    _htm.results = new BookForecastBusDriver(_htm.hierarchy.dimensionTypeCode, 
                        _htm.MemberMode, lForecastMemCode, lPredictorMemCode, _fmp.getDataSource(), _fmp.getDataSourceLocalized());
                }
            }
            catch (Exception ex)
            {
                // Failures are traced at info level only; the user sees no message and the step
                // simply does not advance.
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Info);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Asks the query for each member's writeability. Plain writeable members pass, writable
        /// roll-ups pass only when the wizard's table allows non-time roll-up writes, and every
        /// other value fails. lReadMems is always a new list and is empty for null or empty input.
        /// Example: X writeable, Y a roll-up with roll-up writes off, Z read-only gives true and
        /// [Y, Z].
        /// </summary>
        public bool hasNonWriteableMembers(Member[] ms, Hierarchy hierarchy, out List<Member> lReadMems)
        {
            bool hasNonWriteable = false;
            lReadMems = new List<Member>();
            if (ms == null || ms.Length == 0)
            {
                return false;
            }
            foreach (Member m in ms)
            {
                Constants.MemberWriteability iTmp = _query.getMemberWriteability(hierarchy, m, true);
                if ((iTmp != Constants.MemberWriteability.WritableRollUpMember) && (iTmp != Constants.MemberWriteability.Writeable))
                {
                    hasNonWriteable = true;
                    lReadMems.Add(m);
                }
                // A writable roll-up member (written by allocation to lower levels) counts as non-writable
                // unless the table allows writing to non-time roll-ups. The two checks are
                // exclusive, so each member is added to the list at most once.
                if ((iTmp == Constants.MemberWriteability.WritableRollUpMember) && (!((ForecastWizard)Wizard).table.nonTimeRollUpWritable))
                {
                    hasNonWriteable = true;
                    lReadMems.Add(m);
                }
            }
            return hasNonWriteable;
        }
        /// <summary>
        /// Setup this page on "show"
        /// </summary>
        private void ForecastBusinessDriverStep_ShowStep(object sender, EventArgs e)
        {
            // Runs on every show, so the query and the hierarchy list are re-read each time the
            // step appears.
            Wizard.Title = ForecastWizard.ResMgr.GetString("ForecastBusinessDriverStepTitle");
            Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastBusinessDriverStepTitle2");

            this.PreviousStep = Constants.ForecastAnalysisStep;
            _query = ((ForecastWizard)Wizard).Query;

            //enabled back button
            Wizard.BackEnabled = true;

            //get the combobox out of the panel and put the acceptable values in there.
            int iPreSelected = initAvailHierarchies();
            // Child controls are searched by name through nested controls; each name must exist in
            // the panel, or indexing [0] throws.
            Control[] combos = _fmp.Controls.Find("cbDims", true);
            _cbDims = (ComboBox)combos[0];
            _cbDims.DataSource = _dictHiers.Values.ToArray();
            combos = null;

            //let's get the available members tree and save off that
            combos = _fmp.Controls.Find("_tvAvail", true);
            _tvMems = (TreeViewMS.TreeViewMS)(combos[0]);
            combos = null;
            combos = _fmp.Controls.Find("cbDataSource", true);
            _cbDataSource = (ComboBox)combos[0];
            // The data-source combo starts at its first entry; saved results may replace it later
            // through setDataSource.
            _cbDataSource.SelectedIndex = 0;
            combos = null;
            combos = _fmp.Controls.Find("lvForecastVars", true);
            _lvForecastVars = (ListView)combos[0];
            // Leaving the forecast list re-evaluates whether Next is allowed.
            _lvForecastVars.Validated += new EventHandler(_lvForecastVars_Validated);
            combos = null;
            combos = _fmp.Controls.Find("lvPredictorVars", true);
            _lvPredictorVars = (ListView)combos[0];

            //show the members available for the first selected.
            _cbDims.SelectedIndex = -1;
            // Index -1 is set before subscribing, so the handler first fires for the preselection
            // below, which sets _htm and builds the tree; ValidateStep removes this handler again.
            _cbDims.SelectedIndexChanged += new System.EventHandler(_cbDims_SelectedIndexChanged);
            if ((_cbDims.Items != null) && (_cbDims.Items.Count > 0))
            {
                _cbDims.SelectedIndex = iPreSelected;
            }
            initMembers();
            // Saved codes are matched against tree nodes, so the tree must be built before
            // restoring.
            initUIFromSavedValues();
            // Next is set from the forecast list as restored above.
            createNextStep();
            // Same rule as MyEvents_OnVarsChanged: the data-source combo is usable only with
            // predictor members.
            if (_lvPredictorVars.Items != null && _lvPredictorVars.Items.Count > 0)
            {
                _cbDataSource.Enabled = true;
            }
            else
            {
                _cbDataSource.Enabled = false;
            }
            // The panel's event is static and is reached through the class rather than the
            // instance.
            ForecastMemberPanel.MyEvents.OnVarsChanged += new FMPEvents.OnVarsChangedEventHandler(this.MyEvents_OnVarsChanged);

            // When the wizard reuses an existing forecast model, the panel is disabled after being
            // filled, so saved choices show but cannot be changed.
            if (((ForecastWizard)Wizard).UseExistingForecastModel)
            {
                _fmp.Enabled = false;
                return;
            }
        }

        private void _lvForecastVars_Validated(object sender, EventArgs e)
        {
            Wizard.NextEnabled = isOkToEnableNext();
        }
        /// <summary>
        /// Only BookForecastBusDriver results are restored. Saved forecast codes are matched to
        /// tree nodes, selected and moved to the forecast list, then predictor codes are moved to
        /// the predictor list the same way. Codes with no node in the tree are skipped. The saved
        /// data source is applied last.
        /// </summary>
        private void initUIFromSavedValues()
        {
            //need to initialize the UI components based on the most recently saved results from this 
            //step.  This just initializes the UI for people who might have canceled out of the wizard..
            if (_htm == null || _htm.results == null)
            {
                return;
            }
            if (!(_htm.results is BookForecastBusDriver))
            {
                return;
            }

            List<string> memsToMove = ((BookForecastBusDriver)_htm.results).ForecastMembers;
            ArrayList treeNodesToMove = new ArrayList();
            
            if (memsToMove != null && memsToMove.Count > 0)
            {
                foreach (string memberCode in memsToMove)
                {
                    //ok, now we need to select the nodes in the tree 
                    TreeNode t = null;
                    t = _fmp.findTreeNodeMember(_tvMems.Nodes, memberCode);
                    if(t!=null)
                    treeNodesToMove.Add(t);
                }
                _tvMems.SelectedNodes.AddRange(treeNodesToMove);
                _fmp.moveAvailTreeItemToListForecast(_tvMems, 0);
            }

            memsToMove = ((BookForecastBusDriver)_htm.results).PredictorMembers;
            treeNodesToMove.Clear();
            if (memsToMove != null && memsToMove.Count > 0)
            {
                foreach (string memberCode in memsToMove)
                {
                    //ok, now we need to select the nodes in the tree 
                    TreeNode t = null;
                    t = _fmp.findTreeNodeMember(_tvMems.Nodes, memberCode);

                    if (t != null)
                        treeNodesToMove.Add(t);
                }
                _tvMems.SelectedNodes.AddRange(treeNodesToMove);
                _fmp.moveAvailTreeItemToListPredictor(_tvMems, 0);
            }
            _fmp.setDataSource(((BookForecastBusDriver)_htm.results).Datasource);
        }
        private TreeNode getTreeNodeforMember(string sm)
        {
            foreach (TreeNode t in _tvMems.Nodes)
            {
                if (((MemberTreeNode)t).member.Code == sm)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Remembers the previous hierarchy's dimension type code, switches _htm to the new combo
        /// item and rebuilds the tree. Finish is disabled only when a previous hierarchy existed
        /// and the new one has a different code. The first selection, or reselecting the same
        /// dimension, leaves Finish alone.
        /// </summary>
        private void _cbDims_SelectedIndexChanged(object sender, EventArgs e)
        {
            string lastDim = "";
            bool isLastDimExists = false;
            if (_htm != null)
            {
                lastDim = _htm.hierarchy.dimensionTypeCode;
                isLastDimExists = true;
            }

            ComboBox cb = (ComboBox)sender;
            _htm = (HierarchyTreeMember)cb.SelectedItem;

            initMembers();

            if (isLastDimExists)
            {
                if (_htm == null)
                {
                    return;
                }
                if (_htm.hierarchy.dimensionTypeCode.CompareTo(lastDim) != 0)
                {
                    //disable finish button since user changed hierarchy... they need to walk through the full wizard
                    //for the final result to be correct
                    ((ForecastWizard)Wizard).disableFinishButton();
                }
            }
        }
        /// <summary>
        /// This method generates the next step... since the next step is the same for any 
        /// dimension.
        /// </summary>
        private void createNextStep()
        {
            // The key is the slicer step constant with suffix 0. The step is added only when the
            // wizard has none under that key, so repeated shows and validations reuse one slicer
            // step instance.
            NextStep = Constants.ForecastBySlicerStep + "0";
            if (Wizard.GetStep(Constants.ForecastBySlicerStep + "0") == null)
            {
                Wizard.AddStep(NextStep, new ForecastBySlicerStep(0));
            }

            //Set Next available only when members are selected in forecast panel
            Wizard.NextEnabled = isOkToEnableNext();
        }

        /// <summary>
        /// Next requires at least one forecast member; predictors are not required.
        /// </summary>
        private bool isOkToEnableNext()
        {
            string[] sForecastMems = _fmp.getChosenForecastMemberCodes();
            if (sForecastMems != null && sForecastMems.Length > 0)
                return true;
            else
                return false;
        }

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
        /// Loads both dimension image lists from the step's resources, creates the member panel,
        /// applies resource layout to it and to the step, and adds the panel to the step's
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastBusinessDriverStep));
            this._fmp = new ForecastMemberPanel();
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
            // _fmp
            // 
            resources.ApplyResources(this._fmp, "_fmp");
            this._fmp.Name = "_fmp";
            // 
            // ForecastBusinessDriverStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._fmp);
            this.Name = "ForecastBusinessDriverStep";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
