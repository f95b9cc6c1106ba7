/*
 * Drives one wizard page that picks a dimension and its members for a "by" position or a slicer
 * position of the OpRisk wizard. On show, getStepState decides whether to rebuild the page. A
 * rebuild runs initAvailHierarchies to fill the combo, then initMembers and
 * initMemberSelectionPanel to configure the member panel, and createNextStep to chain the
 * following by, slicer or summary step. On Next or Finish, validateResults calls saveMembers to
 * gather the selection, checks writeability, and then saveOutputsToWizard writes results and a
 * role into the wizard's defaultHierDict. That role field is the state shared by all steps: a
 * dimension marked ForecastUnusedStep is free to pick, while a by or slicer role means some step
 * has claimed it and Back releases it.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using DisplayMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode;
using QUASATORWizards;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Each by position and each slicer position gets its own instance. createNextStep registers it
    /// with the wizard under a step name ending in its 1-based position, and reuses it when that
    /// name is already registered.
    /// </summary>
    public class OpRiskBySlicerStep : BaseStep
    {
        /// <summary>
        /// Result of getStepState, taken from this step's dimension role at show time. First means
        /// no dimension is chosen yet. FowardReturnNoChange means the dimension has been released
        /// back to unused. ForwardReturnChange means it is still claimed and the step is reached
        /// going forward. BackReturnNoChange means it is still claimed and the step is reached
        /// through Back.
        /// </summary>
        private enum State
        {
            First = 0,
            FowardReturnNoChange,
            ForwardReturnChange,
            BackReturnNoChange
        }

        /// <summary>
        /// The dimension entry chosen in the combo; it stays null until the first show.
        /// </summary>
        private HierarchyTreeMember _htm;
        /// <summary>
        /// Available dimensions keyed by dimension type code, rebuilt on every show; each entry's
        /// mems holds the members saved by saveMembers.
        /// </summary>
        private readonly Dictionary<string, HierarchyMembersClass> _dictHiers = new Dictionary<string, HierarchyMembersClass>();
        private readonly ArrayList _mems = new ArrayList();
        private System.Resources.ResourceManager _rmT;
        /// <summary>
        /// The by prompt for this position, fetched from OrpManager only on a by step's first show;
        /// saveOutputsToWizard writes PromptValue and BySlicerMems back into it.
        /// </summary>
        private OpRiskPrompt _orpBy;
        /// <summary>
        /// _qh is the query's own hierarchy for the current dimension; _qhForecast is the hierarchy
        /// built from the panel's selection state and stored with the results.
        /// </summary>
        private QueryHierarchy _qh, _qhForecast;
        private Member[][] _displayStateMembers;
        private Com.Garretra.Quasator.OfficeIntegration.Model.Query _query;
        private Com.Garretra.Quasator.OfficeIntegration.Model.OverrideProviderInterface _opi;
        private bool _tableReadOnly;

        /// <summary>
        /// The slicer number and slicer total are only meaningful for slicer steps, where the first
        /// show copies them into _currentIndex and _lastIndex.
        /// </summary>
        private int _slicerNum;
        private int _slicerTotal;
        private int _currentIndex;
        /// <summary>
        /// For by steps this is refreshed from OrpManager.LastByIndex on every show, so the title
        /// and next-step choice follow the current by count.
        /// </summary>
        private int _lastIndex;
        private bool _isBy = true;
        /// <summary>
        /// Set once prepareOutput succeeds; until then a valid panel change re-enables Next but
        /// never Finish.
        /// </summary>
        private bool isReadyForFinish;
        private IContainer components;
        /// <summary>
        /// Used by createNextStep for by positions 2 onwards; the slicer number and total stay 0.
        /// </summary>
        public OpRiskBySlicerStep(int byStepNumber)
        {
            InitializeComponent();
            _rmT = DemoWizard.ResMgr;
            _currentIndex = byStepNumber;
            _isBy = true;
            _slicerNum = 0;
            _slicerTotal = 0;
            ShowStep += OpRiskBySlicerStep_ShowStep;
            ValidateStep += OpRiskBySlicerStep_ValidateStep;
        }


        /// <summary>
        /// Slicer steps are built here with their 1-based number and the total slicer count. With
        /// the defaults the step is a by step whose _currentIndex stays 0.
        /// </summary>
        public OpRiskBySlicerStep(bool isBy = true, int slicerNum = 0, int slicerTotal = 0)
        {
            InitializeComponent();
            _rmT = DemoWizard.ResMgr;
            _isBy = isBy;
            _slicerNum = slicerNum;
            _slicerTotal = slicerTotal;
            ShowStep += OpRiskBySlicerStep_ShowStep;
            ValidateStep += OpRiskBySlicerStep_ValidateStep;
        }


        /// <summary>
        /// Points the member panel at the current _htm and _qh, so _query, _qh and _htm must be set
        /// first, as initMembers does. It also seeds the panel with any selection saved earlier for
        /// this dimension.
        /// </summary>
        private void initMemberSelectionPanel()
        {
            // Handlers are removed before being re-added at the end, because this runs on every
            // combo change; without this each call would add another subscription.
            if (_msp != null)
            {
                _msp.ChangedOutputInvalid -= msp_ChangedOutputInvalid;
                _msp.ChangedOutputValid -= msp_ChangedOutputValid;
            }
            Constants.MSPType opriskType = BaseMemberSelectionPanel.getMemberSelectionType(_qh, _query.cube, _opi);
            bool showFilters = true;
            // Filters are hidden for slicer steps, for time-role dimensions and when the panel
            // type resolves to TargetHierarchy.
            if (!_isBy || _htm.hierarchy.dimensionTypeRole == Constants.DimensionRoleType.Time || opriskType == Constants.MSPType.TargetHierarchy)
            {
                showFilters = false;
            }

            _msp.IsBy = _isBy;
            Hierarchy hisOverrideH = _qh.createDisplayHierarchy(((OpRiskWizard)Wizard).table.getCube(), _query);
            QueryHierarchy hisOverrideQH = null;
            // Looks for a saved selection in the entry's own results first, then in the wizard's
            // book analytics list by dimension type code. The list loop does not break, so the
            // last matching entry wins.
            if (_isBy)
            {
                if ((_htm.results != null) && (_htm.results is BookForecastBy) && (((BookForecastBy)_htm.results).QHierarchy != null))
                {
                    hisOverrideQH = ((BookForecastBy)_htm.results).QHierarchy;
                }
                else if (((OpRiskWizard)Wizard).BookAnalytics != null)
                {
                    List<BookForecastBy> l1 = ((OpRiskWizard)Wizard).BookAnalytics.baBys;
                    if (l1 != null && l1.Count > 0)
                    {
                        foreach (BookForecastBy b in l1)
                        {
                            if (b.DimTypeCode == _htm.hierarchy.dimensionTypeCode)
                            {
                                hisOverrideQH = b.QHierarchy;
                            }
                        }
                    }
                }
            }
            else if ((_htm.results != null) && (_htm.results is BookAnalyticsSlicer) && (((BookForecastSlicer)(BookAnalyticsSlicer)_htm.results).QHierarchy != null))
            {
                hisOverrideQH = ((BookForecastSlicer)(BookAnalyticsSlicer)_htm.results).QHierarchy;
            }
            else if (((OpRiskWizard)Wizard).BookAnalytics != null)
            {
                List<BookAnalyticsSlicer> l1 = ((OpRiskWizard)Wizard).BookAnalytics.baSlicers;
                if (l1 != null && l1.Count > 0)
                {
                    foreach (BookAnalyticsSlicer b in l1)
                    {
                        if (b.DimTypeCode == _htm.hierarchy.dimensionTypeCode)
                        {
                            hisOverrideQH = ((BookForecastSlicer)b).QHierarchy;
                        }
                    }
                }
            }


            _msp.opi = _opi;
            // With no saved selection, a clone of the query hierarchy with its members cleared is
            // used, so the panel opens with nothing chosen. In both branches the result receives
            // the display override and becomes the panel's query hierarchy.
            if (hisOverrideQH == null)
            {
                hisOverrideQH = (QueryHierarchy)_qh.Clone();
                hisOverrideQH.members = null;
            }
            else
            {
                hisOverrideQH.reset();
            }
            hisOverrideQH.hierarchyOverride = hisOverrideH;
            _msp.queryHierarchy = hisOverrideQH;


            // The metadata hierarchy is derived from the query hierarchy just assigned, so this
            // must follow that assignment.
            _msp.hierarchy = _msp.queryHierarchy.getMetaDataHierarchy(_query.cube, _opi);
            _msp.cube = _query.cube;
            _msp.selectedMember = null;
            _msp.freezeCells = false;
            _msp.isSlicer = false;
            _msp.ChangedOutputInvalid += msp_ChangedOutputInvalid;
            _msp.ChangedOutputValid += msp_ChangedOutputValid;
            bool _useQHAssignment = false;

            bool isLocked = false;
            isLocked = false;
            // On a writable table whose cube lacks a server provider or target provider, the panel
            // is shown through initShow and the method returns before the docking and forecast
            // initialisation below.
            if (!_tableReadOnly)
            {
                ServerProviderInterface spi = _msp.cube.serverProvider;
                TargetProviderInterface tpi = null;

                if (spi != null)
                {
                    tpi = spi.getTPI();
                }
                if (spi == null || tpi == null)
                {
                    _msp.initShow(false, showFilters, false);
                    return;
                }
            }
            _msp.Dock = DockStyle.Fill;
            _msp.BringToFront();
            _msp.initShowForecast(_useQHAssignment, showFilters, isLocked);
        }

        private void msp_ChangedOutputInvalid(object sender, System.EventArgs e)
        {
            // Any invalid panel output blocks both Next and Finish.
            Wizard.NextEnabled = false;
            Wizard.disableFinishButton();
        }

        private void msp_ChangedOutputValid(object sender, System.EventArgs e)
        {
            Wizard.NextEnabled = true;
            // Next comes back with any valid output, but Finish only after this step has found the
            // output ready.
            if (isReadyForFinish)
            {
                Wizard.enableFinishButton();
            }
        }

        /// <summary>
        /// Saving before releasing matters. saveOutputsToWizard stores results and sets a by or
        /// slicer role, then returnToUnusedRole clears only the role. The stored results are what
        /// initMemberSelectionPanel picks up when the user comes forward again. The flag lets the
        /// previous step's getStepState report BackReturnNoChange.
        /// </summary>
        protected override void OnBack()
        {
            _msp.closeFindDialog();
            ((OpRiskWizard)Wizard).bySlicerStepBackButtonSelected = true;
            saveMembers();
            saveOutputsToWizard();
            returnToUnusedRole(_htm.hierarchy.dimensionTypeCode);
            base.OnBack();
        }

        /// <summary>
        /// Clears the flag so the step shown next is not treated as a Back return.
        /// </summary>
        protected override void OnNext()
        {
            _msp.closeFindDialog();
            ((OpRiskWizard)Wizard).bySlicerStepBackButtonSelected = false;
            base.OnNext();
        }


        void OpRiskBySlicerStep_ValidateStep(object sender, CancelEventArgs e)
        {
            // Cancelling the event keeps the wizard on this page.
            if (!validateResults())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs the same validation as Next, so a successful Finish has also written this step's
        /// outputs to the wizard.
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
        /// Fails when nothing is selected or any selected member is not writeable. It also fails
        /// when a slicer step holds more than one member. Only after all checks pass does it save
        /// the outputs. Any exception is logged and treated as a failed validation.
        /// </summary>
        private bool validateResults()
        {
            try
            {
                List<Member> children = null;
                children = saveMembers();
                if (children == null || children.Count < 1)
                {
                    return false;
                }

                List<Member> mallowed;
                if (hasNonWriteableMembers(children.ToArray(), _htm.hierarchy, out mallowed))
                {
                    DisplayMode dm = default(DisplayMode);
                    if (_qh != null)
                    {
                        dm = _qh.displayModeEnum;
                    }

                    string s;
                    string appendString = Constants.Character_CRLF;
                    // One bad member is shown without a trailing line break. With seven bad
                    // members the count reaches 5 on the fifth name and 5 > 4 breaks the loop, so
                    // at most five names are listed.
                    if (mallowed.Count == 1)
                    {
                        s = _rmT.GetString("FMSOpRiskNonWriteableErrorSingular");
                        appendString += mallowed[0].getDisplayString(dm, false);
                    }
                    else
                    {
                        s = _rmT.GetString("FMSOpRiskNonWriteableErrorPlural");
                        int cnt = 0;
                        foreach (Member m1 in mallowed)
                        {
                            appendString += m1.getDisplayString(dm, false) + Constants.Character_CRLF;
                            cnt++;
                            if (cnt > 4)
                            {
                                break;
                            }
                        }
                    }
                    AppMessageBox.Show(string.Format(s, appendString));
                    return false;
                }

                // A slicer position takes exactly one member, while a by position may take many.
                if (!_isBy)
                {
                    if (children.Count > 1)
                    {
                        AppMessageBox.Show(_rmT.GetString("FMSOpRiskSlicerSelectionError"));
                        return false;
                    }
                }

                saveOutputsToWizard();

                return true;
            }
            catch (Exception exc)
            {
                Global.DebugMessage("OpRiskBySlicerStep_Validate exception: " + exc.Message, Global.DebugMessageLevel.Error);
                return false;
            }
        }



        /// <summary>
        ///     returns true if any member is not writeable
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="hierarchy"></param>
        /// <param name="lReadMems"></param>
        /// <returns></returns>
        public bool hasNonWriteableMembers(Member[] ms, Hierarchy hierarchy, out List<Member> lReadMems)
        {

            // The out list is always created, so callers get an empty list rather than null when
            // ms is null or empty. Each member lands in the list at most once, because the two
            // tests below exclude each other. Example: Writeable A, WritableRollUpMember B on a
            // table without nonTimeRollUpWritable, and any other value for C give true with the
            // list [B, C].
            bool hasIssue = false;
            lReadMems = new List<Member>();
            if (ms == null || ms.Length == 0)
            {
                return false;
            }

            foreach (Member m in ms)
            {
                Constants.MemberWriteability mw = _query.getMemberWriteability(hierarchy, m, true);
                // Anything other than WritableRollUpMember or Writeable is unwritable, whatever the
                // table setting.
                if ((mw != Constants.MemberWriteability.WritableRollUpMember) && (mw != Constants.MemberWriteability.Writeable))
                {
                    hasIssue = true;
                    lReadMems.Add(m);

                    // Logging is wrapped so that a failure while building the message cannot abort
                    // the check.
                    try
                    {
                        Global.DebugMessage("OpRiskBySlicerStep_Validate member invalid " + m.Name + " " + mw.ToString(), Global.DebugMessageLevel.Error);
                    }
                    catch
                    {
                    }
                }

                // A writable roll-up member passes the first test but still counts as unwritable unless
                // the table allows non-time roll-ups to be written.
                if ((mw == Constants.MemberWriteability.WritableRollUpMember) && (!((OpRiskWizard)Wizard).table.nonTimeRollUpWritable))
                {
                    hasIssue = true;
                    lReadMems.Add(m);
                    try
                    {
                        Global.DebugMessage("OpRiskBySlicerStep_Validate member invalid " + m.Name + " " + mw.ToString(), Global.DebugMessageLevel.Error);
                    }
                    catch
                    {
                    }
                }
            }
            return hasIssue;
        }
    

        /// <summary>
        ///     getStepState returns the state we are in
        /// </summary>
        /// <returns></returns>
        private State getStepState()
        {
            if (_htm != null)
            {
                // The flag is consumed here, so only the first show after a Back sees
                // BackReturnNoChange.
                Dictionary<string, HierarchyTreeMember> hierDict = ((OpRiskWizard)Wizard).defaultHierDict;
                string dt = _htm.hierarchy.dimensionTypeCode;

                if (hierDict[dt].role == Constants.ForecastType.ForecastByStep || hierDict[dt].role == Constants.ForecastType.ForecastSlicerStep)
                {
                    if (((OpRiskWizard)Wizard).bySlicerStepBackButtonSelected)
                    {
                        ((OpRiskWizard)Wizard).bySlicerStepBackButtonSelected = false;
                        return State.BackReturnNoChange;
                    }
                    return State.ForwardReturnChange;
                }
                return State.FowardReturnNoChange;
            }
            return State.First;
        }

        private void OpRiskBySlicerStep_ShowStep(object sender, System.EventArgs e)
        {
            bool useQHAssignment = false;
            // Finish starts disabled and is only re-enabled by the readiness checks further down.
            Wizard.disableFinishButton();

            _msp.setByVariable(_isBy);
            string formatResource;
            if (_isBy)
            {
                formatResource = "OpRiskByStepTitle";
                _lastIndex = ((OpRiskWizard)Wizard).OrpManager.LastByIndex;
            }
            else
            {
                formatResource = "OpRiskSlicerStepTitle";
            }
            
            State state = getStepState();
            
            if (_htm != null)
            {
                // Only BackReturnNoChange can reach this with _htm set, because First means _htm
                // is null. A step revisited through Back therefore frees its dimension, and
                // validation claims it again on Next.
                if ((state != State.FowardReturnNoChange) && (state != State.ForwardReturnChange))
                {
                    returnToUnusedRole(_htm.hierarchy.dimensionTypeCode);
                }
                if (state == State.ForwardReturnChange)
                {
                    // A still-claimed dimension reached going forward is dropped, so the first
                    // combo entry is picked instead.
                    _htm = null;
                }
            }
            // A Back return keeps the panel, combo and selection exactly as they were and only
            // refreshes the titles and the Finish state.
            if (state == State.BackReturnNoChange)
            {
                //  DO NOT RE-INITIALIZE ANYTHING

                Wizard.Title = string.Format(OpRiskWizard.ResMgr.GetString(formatResource), _currentIndex.ToString(), _lastIndex.ToString());
                if (_isBy)
                {
                    Wizard.Title2 = Constants.Character_Null;
                }
                else
                {
                    Wizard.Title2 = string.Format(OpRiskWizard.ResMgr.GetString("OpRiskSlicerStepTitle2"), _htm.ToString());
                }
                if (((OpRiskWizard)Wizard).isOutputByReadyForFinish())
                {
                    Wizard.enableFinishButton();
                }
                else
                {
                    Wizard.disableFinishButton();
                }
                return;
            }

            string currDim = null;
            // Remembers the released dimension by code so it can be reselected after the combo is
            // rebuilt.
            if ((state == State.FowardReturnNoChange) && (_htm != null))
            {
                currDim = _htm.hierarchy.dimensionDTO.code;
            }

            // First-show wiring for Back navigation. By position 1 goes back to the last business
            // driver step, and by position n to Constants.OpRiskByStep followed by n-1. Slicer
            // position 1 goes back to the last by step, and slicer n to slicer n-1.
            if (state == State.First)
            {
                if (_isBy)
                {
                    _orpBy = ((OpRiskWizard)Wizard).OrpManager.getCombinationBy(_currentIndex);
                    if (_currentIndex == 1)
                    {
                        int lastCombo = ((OpRiskWizard)Wizard).OrpManager.LastComboIndex;
                        PreviousStep = Constants.OpRiskBusinessDriverStep + lastCombo.ToString();
                    }
                    else
                    {
                        PreviousStep = Constants.OpRiskByStep + (_currentIndex - 1).ToString();
                    }


                    label1.Text = _orpBy.Display;
                    // The prompt's value is the dimension code to preselect. IsFixed makes that
                    // dimension mandatory, so the wizard closes if it is not on offer.
                    currDim = (string)_orpBy.Val;
                    useQHAssignment = _orpBy.IsFixed;
                }
                else
                {


                    _currentIndex = _slicerNum;
                    _lastIndex = _slicerTotal;
                    if (_currentIndex == 1)
                    {
                        int lastBy = ((OpRiskWizard)Wizard).OrpManager.LastByIndex;
                        PreviousStep = Constants.OpRiskByStep + lastBy.ToString();
                    }
                    else
                    {
                        PreviousStep = Constants.OpRiskSlicerStep + (_currentIndex - 1).ToString();
                    }


                    label1.Text = Constants.Character_Null;
                    // With the combo hidden, a slicer step always takes the first entry in the
                    // rebuilt combo.
                    cbDims.Visible = false;
                }
            }

            Wizard.Title = string.Format(OpRiskWizard.ResMgr.GetString(formatResource), _currentIndex.ToString(), _lastIndex.ToString());
            Wizard.BackEnabled = true;

            _query = ((OpRiskWizard)Wizard).Query;
            if (_isBy)
            {
                helpDisplayTopic = Constants.HelpTopic_WizWizCustomAnalyticsByMembers;
            }
            else
            {
                helpDisplayTopic = Constants.HelpTopic_WizWizCustomAnalyticsSlicerMembers;
            }
            // The combo is refilled from the dimensions that are currently unused, so dimensions
            // claimed by other steps are not offered.
            initAvailHierarchies();
            cbDims.DataSource = _dictHiers.Values.ToArray();
            if (currDim != null)
            {
                for (int i = 0; i < cbDims.Items.Count; i++)
                {
                    if (((HierarchyTreeMember)cbDims.Items[i]).hierarchy.dimensionDTO.code == currDim)
                    {
                        _htm = (HierarchyTreeMember)cbDims.Items[i];
                        cbDims.SelectedIndex = i;
                        break;
                    }
                }

                if (_htm == null)
                {
                    if (useQHAssignment)
                    {
                        AppMessageBox.Show(string.Format(_rmT.GetString("FMSOpRiskByHierarchyNotFoundError"), currDim));
                        ((OpRiskWizard)Wizard).Close();
                        return;
                    }
                    else
                    {
                        cbDims.SelectedIndex = 0;
                        _htm = (HierarchyTreeMember)cbDims.Items[0];
                    }
                }
            }
            else
            {
                cbDims.SelectedIndex = 0;
                _htm = (HierarchyTreeMember)cbDims.Items[0];
            }

            cbDims.SelectedIndexChanged += cbDims_SelectedIndexChanged;
            if (_isBy)
            {
                Wizard.Title2 = Constants.Character_Null;
            }
            else
            {
                Wizard.Title2 = string.Format(OpRiskWizard.ResMgr.GetString("OpRiskSlicerStepTitle2"), _htm.ToString());
            }
            // Next enablement in createNextStep depends on the panel's destination nodes, so the
            // panel has to be built first.
            initMembers();
            createNextStep();
            // For slicer steps, Finish waits until the saved slicer count equals the slicer total.
            // The later checks can override this. The final resolved-members check disables Finish
            // whenever the panel resolves nothing.
            if (((OpRiskWizard)Wizard).prepareOutput())
            {
                isReadyForFinish = true;
                if (_isBy)
                {
                    Wizard.enableFinishButton();
                }
                else
                {
                    BookAnalytics book = ((OpRiskWizard)Wizard).BookAnalytics;
                    if (book.baSlicers != null && book.baSlicers.Count == _slicerTotal)
                    {
                        Wizard.enableFinishButton();
                    }
                }
            }
            if (isReadyForFinish)
            {
                if (((OpRiskWizard)Wizard).isOutputByReadyForFinish())
                {
                    Wizard.enableFinishButton();
                }
                else
                {

                    Wizard.disableFinishButton();
                }
            }

            Member[] resMembers = null;
            resMembers = _msp.resolvedMembers();
            if ((resMembers == null) || (resMembers.Length < 1))
            {
                Wizard.disableFinishButton();
            }
        }

        void cbDims_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // Switching dimension rebuilds the panel for the new dimension and does not save the
            // previous selection.
            _htm = (HierarchyTreeMember)cb.SelectedItem;
            initMembers();
        }

        /// <summary>
        /// Example for by steps: with _lastIndex 2, step 1 chains by step 2. At step 2, fewer than
        /// 2 counted dimensions lead to the summary step. With 4 counted, it chains slicer 1 with a
        /// total of 3. The minus one is for this step's own dimension, which is still counted
        /// because its role stays unused until validation. A step already registered under the name
        /// is reused with its state.
        /// </summary>
        private void createNextStep()
        {
            if (_isBy)
            {
                if (_currentIndex < _lastIndex)
                {
                    NextStep = Constants.OpRiskByStep + (_currentIndex + 1).ToString();
                    if (Wizard.GetStep(Constants.OpRiskByStep + (_currentIndex + 1).ToString()) == null)
                    {
                        Wizard.AddStep(NextStep, new OpRiskBySlicerStep(_currentIndex + 1));
                    }
                }
                else if (cbDimsItemsNoFilter.Count < 2)
                {
                    NextStep = Constants.OpRiskSummaryStep;
                    if (Wizard.GetStep(Constants.OpRiskSummaryStep) == null)
                    {
                        Wizard.AddStep(NextStep, new OpRiskSummaryStep(Constants.OpRiskByStep + _lastIndex.ToString()));
                    }
                }
                else
                {
                    int slicerNum = 1;
                    NextStep = Constants.OpRiskSlicerStep + slicerNum.ToString();
                    if (Wizard.GetStep(NextStep) == null)
                    {
                        Wizard.AddStep(NextStep, new OpRiskBySlicerStep(false, 1, (cbDimsItemsNoFilter.Count - 1)));
                    }

                }
            }
            else
            {

                if (_currentIndex < _lastIndex)
                {

                    NextStep = Constants.OpRiskSlicerStep + (_currentIndex + 1).ToString();
                    if (Wizard.GetStep(NextStep) == null)
                    {
                        Wizard.AddStep(NextStep, new OpRiskBySlicerStep(false, _currentIndex + 1, _slicerTotal));
                    }
                }
                else
                {
                    NextStep = Constants.OpRiskSummaryStep;
                    if (Wizard.GetStep(NextStep) == null)
                    {
                        Wizard.AddStep(NextStep, new OpRiskSummaryStep(Constants.OpRiskSlicerStep + _lastIndex.ToString()));
                    }
                }
            }
            Wizard.NextEnabled = isOkToEnableNext();
        }

        /// <summary>
        /// This list is rebuilt on each call to initAvailHierarchies, so the counts in
        /// createNextStep reflect the current show.
        /// </summary>
        private readonly List<string> cbDimsItemsNoFilter = new List<string>();
        /// <summary>
        /// ACCOUNT, ANALYSIS and TIME are never offered or counted. In by steps CURRENCY, FREQUENCY
        /// and SOURCE are counted but not offered. Any other dimension is offered and counted only
        /// while its role is unused, after its member strings are fetched in both name and code
        /// display modes.
        /// </summary>
        private void initAvailHierarchies()
        {
            _ = ((OpRiskWizard)Wizard).tableDisplayMode;
            _dictHiers.Clear();
            cbDimsItemsNoFilter.Clear();
            Dictionary<string, HierarchyTreeMember> _defaultHierDict = ((OpRiskWizard)Wizard).defaultHierDict;

            foreach (string dimTypeCode in _defaultHierDict.Keys)
            {
                if (dimTypeCode == "ACCOUNT")
                {
                    continue;
                }

                if (dimTypeCode == "ANALYSIS")
                {
                    continue;
                }

                if (dimTypeCode == "TIME")
                {
                    continue;
                }

                if (_isBy)
                {
                    if (dimTypeCode == "CURRENCY")
                    {
                        cbDimsItemsNoFilter.Add(dimTypeCode);
                        continue;
                    }
                    if (dimTypeCode == "FREQUENCY")
                    {
                        cbDimsItemsNoFilter.Add(dimTypeCode);
                        continue;
                    }
                    if (dimTypeCode == "SOURCE")
                    {
                        cbDimsItemsNoFilter.Add(dimTypeCode);
                        continue;
                    }
                }
                if (_defaultHierDict[dimTypeCode].role == Constants.ForecastType.ForecastUnusedStep)
                {
                    _defaultHierDict[dimTypeCode].hierarchy.fetchAllMemberStrings(DisplayMode.Name);
                    _defaultHierDict[dimTypeCode].hierarchy.fetchAllMemberStrings(DisplayMode.Code);
                    _dictHiers.Add(dimTypeCode, new HierarchyMembersClass(_defaultHierDict[dimTypeCode]));
                    cbDimsItemsNoFilter.Add(dimTypeCode);
                }
            }
        }

        /// <summary>
        /// Frees the dimension, so initAvailHierarchies offers it again and getStepState no longer
        /// treats it as claimed.
        /// </summary>
        private void returnToUnusedRole(string dimTypeCode)
        {
            ((OpRiskWizard)Wizard).defaultHierDict[dimTypeCode].role = Constants.ForecastType.ForecastUnusedStep;
        }

        private void initMembers()
        {

            if (_query != null)
            {
                // The query hierarchy is looked up by the chosen dimension's type id.
                // initMemberSelectionPanel then depends on it.
                _qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
            }
            _opi = (Com.Garretra.Quasator.OfficeIntegration.Model.OverrideProviderInterface)_query;
            initMemberSelectionPanel();
        }

        private void getTreeNodesAsFlatList(MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
        {
            // Depth-first walk keyed by member code; Dictionary.Add throws if two nodes share a
            // code.
            treeDict.Add(tn.member.Code, tn);
            foreach (MemberTreeNode node in tn.Nodes)
            {
                getTreeNodesAsFlatList(node, treeDict);
            }
        }

        private Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
        {
            // The capacity is only the top-level node count; the dictionary grows as nested nodes
            // are added.
            Dictionary<string, MemberTreeNode> treeDict = new Dictionary<string, MemberTreeNode>(tnc.Count);

            foreach (MemberTreeNode node in tnc)
            {
                getTreeNodesAsFlatList(node, treeDict);
            }

            return treeDict;
        }

        private TreeNode findTreeNodeMember(TreeNodeCollection tnc, string name)
        {
            // The whole tree is flattened on every call, and the name argument is matched against
            // member codes.
            Dictionary<string, MemberTreeNode> treeNodesDict = getTreeNodesAsDictionary(tnc);
            if (treeNodesDict.ContainsKey(name))
            {
                return treeNodesDict[name];
            }
            return null;
        }

        bool checkIfPresent(string s, ListView lvDest)
        {
            // Linear scan over the list view items, comparing member codes.
            for (int i = 0; i < lvDest.Items.Count; i++)
            {
                if (((MemberListNode)(object)lvDest.Items[i]).member.Code == s)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the _dictHiers entry whose display string matches _htm's, ignoring case. It clears
        /// that entry's mems and snapshots the panel into _qhForecast. If the panel resolves at
        /// least one member, mems is filled from _qhForecast's flat navigable members. The live
        /// mems list is returned. A null return still leaves mems cleared.
        /// </summary>
        private List<Member> saveMembers()
        {
            if (_htm == null)
            {
                return null;
            }
            String hierString = _htm.ToString().ToUpper();
            HierarchyMembersClass hmc = null;
            foreach (string code in _dictHiers.Keys)
            {
                if (_dictHiers[code].ToString().ToUpper().CompareTo(hierString) == 0)
                {
                    hmc = _dictHiers[code];
                    hmc.mems.Clear();
                    copyInfoFromQHtomspSelector();
                    Member[] children = null;
                    children = _msp.resolvedMembers();
                    if (children == null || children.Length < 1)
                    {
                        return null;
                    }

                    if (_qhForecast != null)
                    {
                        Member[] children2 = _qhForecast.getNavigableMembersFlat(_query.cube, _query);
                        if (children2 == null || children2.Length < 1)
                        {
                            return null;
                        }
                        foreach (Member m in children2)
                        {
                            hmc.mems.Add(m);
                        }
                        return hmc.mems;
                    }
                    return null;
                }
            }
            return null;
        }

        private void copyInfoFromQHtomspSelector()
        {
            // A null result shows a message and leaves _qhForecast null, which makes saveMembers
            // return null.
            _qhForecast = _msp.getQueryHierarchyFromSelectionState();
            if (_qhForecast == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSShowMemberNoShownMembers"));
                return;
            }

            // The panel gets a Clone() of the snapshot rather than the instance kept in
            // _qhForecast.
            _msp.queryHierarchy = (QueryHierarchy)_qhForecast.Clone();
            _displayStateMembers = _msp.displayMembers;
        }

        /// <summary>
        /// Copies the filter, members, display mode, expand direction, property filters and reorder
        /// rules from qh into the panel's current hierarchy one setting at a time.
        /// </summary>
        private void copyInfoFromQHtomspSelector(QueryHierarchy qh)
        {
            _msp.queryHierarchy.vcFilter = qh.vcFilter;
            _msp.queryHierarchy.members = qh.members;
            _msp.queryHierarchy.displayModeEnum = qh.displayModeEnum;
            _msp.queryHierarchy.expandCollapseDirection = qh.expandCollapseDirection;
            _msp.queryHierarchy.propertyFilterRules = qh.propertyFilterRules;
            _msp.queryHierarchy.enablePropertyFilters = qh.enablePropertyFilters;
            _msp.queryHierarchy.displayMemberReorderRules = qh.displayMemberReorderRules;
        }

        private bool isOkToEnableNext()
        {
            // Without a panel both Next and Finish are blocked.
            if (_msp == null)
            {
                Wizard.disableFinishButton();
                return false;
            }
            return _msp.anyDestinationNodes();
        }

        /// <summary>
        /// Expects saveMembers to have filled _dictHiers for the current dimension. Only server
        /// members are kept, by code. The branch follows the panel's by flag, which ShowStep sets
        /// through setByVariable.
        /// </summary>
        private void saveOutputsToWizard()
        {
            if (_htm == null)
            {
                return;
            }

            Dictionary<string, HierarchyTreeMember> hierDict = ((OpRiskWizard)Wizard).defaultHierDict;
            string dt = _htm.hierarchy.dimensionTypeCode;
            List<string> serverMems = new List<string>();

            foreach (Member mem in _dictHiers[dt].mems)
            {
                if (mem.isServer())
                {
                    serverMems.Add(mem.Code);
                }
            }

            DisplayMode dm = _msp.getDisplayMode();
            
            if (_msp.isByVariable())
            {
                // A by step needs _orpBy, which is only set on its first show.
                _orpBy.PromptValue = _htm.hierarchy.dimensionDTO.code;


                _orpBy.BySlicerMems = serverMems;

                hierDict[dt].results = new BookForecastBy(_dictHiers[dt].hierarchy.dimensionTypeCode, dm, serverMems, _qhForecast);
                hierDict[dt].role = Constants.ForecastType.ForecastByStep;
            }
            else
            {
                // A slicer's two entries both hold the first server member. For example [M1, M2]
                // gives [M1, M1], and no server members give two Character_Null entries.
                List<string> lSlices = new List<string>();
                if (serverMems != null && serverMems.Count > 0)
                {
                    lSlices.Add(serverMems[0]);
                    lSlices.Add(serverMems[0]);
                }
                else
                {
                    lSlices.Add(Constants.Character_Null);
                    lSlices.Add(Constants.Character_Null);
                }
                hierDict[dt].results = new BookAnalyticsSlicer(_dictHiers[dt].hierarchy.dimensionTypeCode, dm, lSlices, _qhForecast);
                hierDict[dt].role = Constants.ForecastType.ForecastSlicerStep;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer components container before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the label and dimension combo sit in the top split panel and the member
        /// panel fills a panel in the bottom one. Text, sizes and images come from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskBySlicerStep));
            this.label1 = new System.Windows.Forms.Label();
            this.cbDims = new System.Windows.Forms.ComboBox();
            this._msp = new Com.Garretra.Quasator.OfficeIntegration.Dialogs.OpRiskMemberSelectionPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbDims
            // 
            this.cbDims.FormattingEnabled = true;
            resources.ApplyResources(this.cbDims, "cbDims");
            this.cbDims.Name = "cbDims";
            // 
            // _msp
            // 
            resources.ApplyResources(this._msp, "_msp");
            this._msp.cube = null;
            this._msp.displayAllMembers = null;
            this._msp.displayMemberReorderRuleL = null;
            this._msp.displayMembers = null;
            this._msp.freezeCells = false;
            this._msp.hierarchy = null;
            this._msp.IsBy = true;
            this._msp.isSlicer = false;
            this._msp.Name = "_msp";
            this._msp.queryChunk = null;
            this._msp.queryHierarchy = null;
            this._msp.selectedMember = null;
            this._msp.usePropertyFiltering = false;
            this._msp.wizardLaunchReason = Constants.CTWLaunchReason.ReadOnlyTable;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._msp);
            this.panel1.Name = "panel1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.cbDims);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // OpRiskBySlicerStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Name = "OpRiskBySlicerStep";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private OpRiskMemberSelectionPanel _msp;
        private Label label1;
        private ComboBox cbDims;
        private Panel panel1;
        private SplitContainer splitContainer1;


        /// <summary>
        /// A dimension entry that also carries the members saved for it.
        /// </summary>
        private class HierarchyMembersClass : HierarchyTreeMember
        {
            public HierarchyMembersClass()
            {
            }

            public HierarchyMembersClass(Hierarchy h, Hierarchy.DimensionDisplayMode displayMode, MetaDataEntity.DisplayMode memberMode)
                : base(h, displayMode, memberMode)
            {
                _mems = new List<Member>();
            }

            /// <summary>
            /// Copies the mode, hierarchy, role, display string and results from a wizard entry, so
            /// a saved selection stays reachable from the combo. The role is the value at copy
            /// time.
            /// </summary>
            public HierarchyMembersClass(HierarchyTreeMember htm)
            {
                _memberMode = htm.MemberMode;
                _h = htm.hierarchy;
                _role = htm.role;
                _hierarchyString = htm.ToString();
                _mems = new List<Member>();
                results = htm.results;
            }

            public List<Member> mems
            {
                get { return _mems; }
                set
                {
                    _mems = value;
                }
            }

            private List<Member> _mems;
        }
    }
}
