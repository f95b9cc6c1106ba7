/*
 * Runs one step of a Windows Forms forecast wizard. The step lets the user pick members of one
 * not-yet-used hierarchy, either as a "by" variable or as a slicer. On ShowStep it builds a combo
 * box of the hierarchies whose wizard role is still unused, fills the member selection panel for
 * the chosen one, and registers the next step in the chain. When the user moves on, ValidateStep
 * gathers the panel's selection, checks that the members are writeable and meet the by/slicer
 * rules, then writes a BookForecastBy or BookForecastSlicer result and a new role back into the
 * wizard's shared defaultHierDict. The next step reads that dictionary when it is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using System.ComponentModel;
using System.Diagnostics;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Each instance is added to the wizard under the name ForecastBySlicerStep plus its step
    /// number, so the steps form a numbered chain that ends at the summary step.
    /// </summary>
    public class ForecastBySlicerStep: QUASATORWizards.BaseStep
    {

        /// <summary>
        /// The hierarchy currently chosen in cbDims; it drives member loading, validation and
        /// saving.
        /// </summary>
        private HierarchyTreeMember _htm;
        /// <summary>
        /// A hierarchy entry for the combo box that also holds the members picked for it, rebuilt
        /// from any earlier wizard result.
        /// </summary>
        public class HierarchyMembersClass: HierarchyTreeMember

        {
            public HierarchyMembersClass() { }

            public HierarchyMembersClass(Hierarchy h, Hierarchy.DimensionDisplayMode displayMode, MetaDataEntity.DisplayMode memberMode)
                : base(h, displayMode, memberMode)
            {
                _mems = new List<Member>(); // mems needed for DropDowns
            }

            /// <summary>
            /// Copies an entry from the wizard dictionary and works out its role again from the
            /// type of its stored result rather than keeping htm.role. A hierarchy that was reset
            /// to unused but still holds a BookForecastBy result comes back as ForecastByStep, with
            /// its earlier members resolved by name through getMember. When results is null, the
            /// role copied from htm stays.
            /// </summary>
            public HierarchyMembersClass(HierarchyTreeMember htm)
            {
                _memberMode = htm.MemberMode ;
                _h = htm.hierarchy ;
                _role = htm.role ;
                _hierarchyString = htm.ToString();
                _mems = new List<Member>(); // mems needed for DropDowns

                results = htm.results;
                if (results == null)
                    return;
                if (results is BookForecastBy)
                {
                    foreach (string m in ((BookForecastBy)results).Members)
                    {
                        _mems.Add(_h.getMember(m));
                    }
                    _role = Constants.ForecastType.ForecastByStep;
                }
                else if (results is BookForecastSlicer)
                {
                    foreach (string m in ((BookForecastSlicer)results).Members)
                    {
                        _mems.Add(_h.getMember(m));
                    }
                    _role = Constants.ForecastType.ForecastSlicerStep;
                }
                else
                    _role = Constants.ForecastType.ForecastUnusedStep ;
                
            }
            private List<Member> _mems;
            public List<Member> mems
            {
                get { return _mems; }
                set { _mems = value; }
            }
        }

        private ResourceManager _rmT;
        private string _stepName;
        private int _stepNumber;
        private QueryHierarchy _qh;
        /// <summary>
        /// The query hierarchy read from the panel's selection state during saveMembers;
        /// saveOutputsToWizard stores it in the result.
        /// </summary>
        private QueryHierarchy _qhForecast;
        private Member[][] _displayStateMembers;
        private Query _query;
        private OverrideProviderInterface _opi;
        /// <summary>
        /// The hierarchies offered in cbDims, keyed like the wizard's defaultHierDict;
        /// saveOutputsToWizard looks entries up by dimension type code, so the keys must be those
        /// codes.
        /// </summary>
        private Dictionary<string, ForecastBySlicerStep.HierarchyMembersClass> _dictHiers = new Dictionary<string, ForecastBySlicerStep.HierarchyMembersClass>();
        private ArrayList _mems = new ArrayList();
        private Boolean _tableReadOnly = false;

        #region constructors
        /// <summary>
        /// The constructor only wires the events; the query and the hierarchies are read later, in
        /// ShowStep, because the wizard state they depend on is set by the earlier steps.
        /// </summary>
        public ForecastBySlicerStep(int stepNumber )
        {
            InitializeComponent();
            helpDisplayTopic = Constants.HelpTopic_WizForecastSelectMembers;
            _rmT = QUASATORWizards.DemoWizard.ResMgr;
            _stepNumber = stepNumber;
            _stepName = Constants.ForecastBySlicerStep + stepNumber.ToString();
            this.ShowStep += new EventHandler(this.ForecastBySlicerStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.ForecastBySlicerStep_ValidateStep);
        }
        #endregion

        /// <summary>
        /// Runs again each time the chosen hierarchy changes, so it unhooks the panel's validity
        /// handlers first; otherwise every change would add another pair of subscriptions. It needs
        /// _qh, _query and _opi, so initMembers must run first.
        /// </summary>
        private void initMemberSelectionPanel()
        {
            if (_msp != null)
            {
                _msp.ChangedOutputInvalid -= new BaseMemberSelectionPanel.ChangeOutputEventHandler(msp_ChangedOutputInvalid);
                _msp.ChangedOutputValid -= new BaseMemberSelectionPanel.ChangeOutputEventHandler(msp_ChangedOutputValid);
            }

            Constants.MSPType mSPType = BaseMemberSelectionPanel.getMemberSelectionType(_qh, _query.cube, _opi );
            bool showBrowseCheckbox = true;
            // The browse checkbox is hidden for time dimensions and for target-hierarchy panels.
            if (_htm.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Time)
                showBrowseCheckbox = false;
            if (mSPType == Constants.MSPType.TargetHierarchy)
                showBrowseCheckbox = false;

            Hierarchy displayHier = _qh.createDisplayHierarchy(((ForecastWizard)Wizard).table.getCube(), _query, false /* no calcs */);
            QueryHierarchy qhUser = null;

            // A hierarchy that already has a result restores its saved query hierarchy and its
            // by/slicer mode. Without a result it starts from a copy of the query's hierarchy with
            // no members chosen.
            if (_htm.role == Constants.ForecastType.ForecastByStep)
            {
                qhUser = ((BookForecastBy)_htm.results).QHierarchy;
                _msp.setByVariable(true);
            }
            else if (_htm.role == Constants.ForecastType.ForecastSlicerStep)
            {
                qhUser = ((BookForecastSlicer)_htm.results).QHierarchy;
                _msp.setByVariable(false);
            }
            _msp.opi = _opi ;
            if (qhUser == null)
            {
                qhUser = _qh.Clone() as QueryHierarchy;
                qhUser.members = null;
            }
            qhUser.hierarchyOverride = displayHier ;
            _msp.queryHierarchy = qhUser ;
            _msp.hierarchy = _msp.queryHierarchy.getMetaDataHierarchy(_query.cube, _opi);
            _msp.cube = _query.cube ;
            _msp.selectedMember = null;
            _msp.freezeCells = false;
            _msp.isSlicer = false;
            _msp.ChangedOutputInvalid += new BaseMemberSelectionPanel.ChangeOutputEventHandler(msp_ChangedOutputInvalid);
            _msp.ChangedOutputValid += new BaseMemberSelectionPanel.ChangeOutputEventHandler(msp_ChangedOutputValid );
            bool allowTransferEditing = false;
            bool freezeCells = false;
            allowTransferEditing = false;

            // On a writeable table without a server provider or target provider, the panel gets
            // the plain initShow and the method returns early. In that case the forecast-specific
            // setup below, including enableByVariable, is skipped.
            if (!_tableReadOnly)
            { 
                ServerProviderInterface sp = _msp.cube.serverProvider;
                TargetProviderInterface tpi = null;
                if (sp != null)
                    tpi = sp.getTPI();
                if (sp == null || tpi == null)
                {
                    _msp.initShow(false, showBrowseCheckbox, false);
                    return;
                }
            }

            _msp.Dock = DockStyle.Fill;
            _msp.BringToFront();
            _msp.initShowForecast(freezeCells, showBrowseCheckbox, allowTransferEditing);
            ForecastWizard fw = (ForecastWizard)Wizard;
            // The by-variable choice can be changed only when the wizard is not reusing an
            // existing forecast model.
            _msp.enableByVariable(!fw.UseExistingForecastModel);
        }

        /// <summary>
        /// The panel raises these events as its selection becomes invalid or valid, which keeps the
        /// wizard's Next button in step with it.
        /// </summary>
        void msp_ChangedOutputInvalid(object sender, EventArgs e)
        {
            Wizard.NextEnabled = false;
        }

        void msp_ChangedOutputValid(object sender, EventArgs e)
        {
            Wizard.NextEnabled = true ;
        }

        /// <summary>
        /// Both navigation overrides record the direction in a wizard flag. The ShowStep of
        /// whichever step is shown next reads that flag to decide whether to release its hierarchy.
        /// </summary>
        protected override void OnBack()
        {
            _msp.closeFindDialog();
            ((ForecastWizard)Wizard).bySlicerStepBackButtonSelected = true;
            Trace.WriteLine("OBack   " + _stepName + "::: " + PreviousStep);
            base.OnBack();
        }

        protected override void OnNext()
        {
            _msp.closeFindDialog();
            ((ForecastWizard)Wizard).bySlicerStepBackButtonSelected = false;
            Trace.WriteLine("OnNext   " + _stepName + "::: " + PreviousStep + ":::" + NextStep );
            base.OnNext();
        }

        /// <summary>
        /// Cancelling the event keeps the wizard on this step; validateResults has already shown
        /// any message.
        /// </summary>
        private void ForecastBySlicerStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!validateResults())
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Runs the same checks as ValidateStep, which also save the outputs; it returns false so
        /// the caller can stop finishing.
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
        /// The checks run in order: there must be at least one chosen member, all chosen members
        /// must be writeable, then the mode rule applies. In by-variable mode no chosen member may
        /// be an ancestor of another; in slicer mode at most one member is allowed. The outputs are
        /// saved to the wizard only after every check passes. Any exception is logged and counts as
        /// failure.
        /// </summary>
        private bool validateResults()
        {
            try
            {
                List<Member> chosenMembers = null;
                chosenMembers = this.saveMembers();
                if ((chosenMembers == null) || (chosenMembers.Count < 1))
                {
                    return false;
                }

                List<Member> lReadMems;
                if (hasNonWriteableMembers(chosenMembers.ToArray(), _htm.hierarchy, out  lReadMems ))
                {
                    MetaDataEntity.DisplayMode useMode = default(MetaDataEntity.DisplayMode);
                    if (_qh != null)
                        useMode = _qh.displayModeEnum;
                    string fmt;
                    string memlist = Constants.Character_CRLF;
                    if (lReadMems.Count == 1)
                    {
                        fmt = _rmT.GetString("FMSForecastNonWriteableErrorSingular");
                        memlist += lReadMems[0].getDisplayString(useMode, false);
                    }
                    else 
                    {
                        fmt = _rmT.GetString("FMSForecastNonWriteableErrorPlural");
                        // The plural message lists at most five members. The counter reaches 5
                        // after the fifth name is added, and since 5 > 4 the loop stops.
                        int ii = 0;
                        foreach (Member m in lReadMems)
                        {
                            memlist += m.getDisplayString(useMode, false) + Constants.Character_CRLF ;
                            ii++;
                            if (ii > 4)
                            {
                                break;
                            }
                        }
                    }
                    AppMessageBox.Show(String.Format(fmt, memlist ) );
                    return false;
                }

                if (_msp.isByVariable())
                {
                    bool bAnyAncestors = _htm.hierarchy.hasAncestorRelations(chosenMembers.ToArray());
                    if (bAnyAncestors)
                    {
                        AppMessageBox.Show(_rmT.GetString("FMSForecastBySelectionError"));
                        return false;
                    }
                }
                else
                {
                    if (chosenMembers.Count > 1)
                    {
                        AppMessageBox.Show(_rmT.GetString("FMSForecastSlicerSelectionError"));
                        return false;
                    }
                }
                saveOutputsToWizard();
                return true;
            }
            catch (Exception e)
            {
                Global.DebugMessage("ForecastBySlicerStep_Validate exception: " + e.Message, Global.DebugMessageLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns true when any member fails the writeability check. The failing members are
        /// returned in lReadMems in input order, and the list is empty, never null, for null or
        /// empty input. The wizard table's nonTimeRollUpWritable flag is read only for members
        /// reported as plain Writeable.
        /// </summary>
        public bool hasNonWriteableMembers(Member[] ms, Hierarchy hierarchy, out List <Member> lReadMems )
        {
            bool hasNonWriteables = false;
            lReadMems = new List<Member>();
            if (ms == null || ms.Length == 0)
            {
                return hasNonWriteables;
            }
            foreach (Member m in ms)
            {
                Constants.MemberWriteability writeability = _query.getMemberWriteability(hierarchy, m, true);

                // WritableRollUpMember counts as acceptable. Only explicit non-writeable
                // values, or Writeable on a table whose non-time roll-ups cannot be written, are
                // collected.
                if (writeability != Constants.MemberWriteability.Writeable &&
                    writeability != Constants.MemberWriteability.WritableRollUpMember )
                {
                    hasNonWriteables = true;
                    lReadMems.Add(m);
                    try { Global.DebugMessage("ForecastBySlicerStep_Validate member invalid " + m.Name + " " + writeability.ToString(), Global.DebugMessageLevel.Error); }
                    catch { }
                    continue;
                }
                if (writeability == Constants.MemberWriteability.Writeable)
                    {
                        ForecastWizard fw = (ForecastWizard)Wizard;
                        if (!fw.table.nonTimeRollUpWritable)
                        {
                        hasNonWriteables = true;
                        lReadMems.Add(m);
                        try { Global.DebugMessage("ForecastBySlicerStep_Validate member invalid " + m.Name + " " + writeability.ToString(), Global.DebugMessageLevel.Error); }
                        catch { }
                    }
                    continue;
                }
            }
            return hasNonWriteables;
        }

        /// <summary>
        /// Works out the back target: step 0 returns to the business driver step, and step n
        /// returns to step n-1.
        /// </summary>
        private void ForecastBySlicerStep_ShowStep(object sender, System.EventArgs e)
        {
            if (_stepNumber == 0)
            {
                PreviousStep = Constants.ForecastBusinessDriverStep;
            }
            else
            {
                PreviousStep = Constants.ForecastBySlicerStep + (_stepNumber-1).ToString();  
            }
            Wizard.BackEnabled = true;
            _query = ((ForecastWizard)Wizard).Query;
            // When the user came back to this step with Back, the hierarchy this step used before
            // is set to unused in the wizard dictionary. initAvailHierarchies, which lists only
            // unused hierarchies, can then offer it again.
            if ((((ForecastWizard)Wizard).bySlicerStepBackButtonSelected == true) && (_htm != null))
            {                
                returnToUnusedRole(_htm.hierarchy.dimensionTypeCode);
            }
            
           // Setting the data source and index can raise SelectedIndexChanged, which also loads
           // members. The explicit steps below still set _htm and call initMembers when the event
           // does not fire.
           initAvailHierarchies();
           cbDims.SelectedIndexChanged += new EventHandler(cbDims_SelectedIndexChanged);
           cbDims.DataSource = _dictHiers.Values.ToArray();
           cbDims.SelectedIndex = 0;
            // makes sure _htm has been set so that this set can be saved
            _htm = (HierarchyTreeMember)cbDims.Items[0];
            Wizard.Title = string.Format(ForecastWizard.ResMgr.GetString("ForecastBySlicerStepTitle"), _htm.ToString());
             Wizard.Title2 = ForecastWizard.ResMgr.GetString("ForecastBySlicerStepTitle2");
            initMembers();      
            createNextStep();
            return;
        }

        /// <summary>
        /// Switching hierarchies reloads the query hierarchy and rebuilds the member panel for the
        /// new selection.
        /// </summary>
        private void cbDims_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            _htm = (HierarchyTreeMember)cb.SelectedItem;
            initMembers();
        
        }

        /// <summary>
        /// A step registers the step after it while it is being shown. Example: three unused
        /// hierarchies at step 0 register step 1. Once step 0 saves, step 1 sees two unused
        /// hierarchies and registers step 2. Step 2 sees one and registers the summary step.
        /// </summary>
        private void createNextStep()
        {
            if (_dictHiers.Count == 1)
            {
                NextStep = Constants.ForecastSummaryStep;
                Wizard.AddStep( NextStep, new ForecastSummaryStep(this._stepName));
            }
            else
            {
                NextStep = Constants.ForecastBySlicerStep + (_stepNumber+1).ToString();
                Wizard.AddStep(NextStep, new ForecastBySlicerStep(_stepNumber+1));
            }
            Wizard.NextEnabled = isOkToEnableNext();
       }

        /// <summary>
        /// Only hierarchies whose wizard role is ForecastUnusedStep are offered. Those already
        /// claimed by an earlier step are left out.
        /// </summary>
        private void initAvailHierarchies()
        {
            MetaDataEntity.DisplayMode memberMode = (MetaDataEntity.DisplayMode)((ForecastWizard)Wizard).tableDisplayMode;
            _dictHiers.Clear();

            Dictionary<string, HierarchyTreeMember> defaultHierDict = ((ForecastWizard)Wizard).defaultHierDict;
            foreach (string locKey in defaultHierDict.Keys)
            {
                
                // dict contains all possible combos of ID/Code vs DD/LBL
                // reclassify results using ID/Code display options needed later
                if (defaultHierDict[locKey].role == Constants.ForecastType.ForecastUnusedStep )
                {
                    // Member strings are fetched in both Code and Name modes so that the display
                    // mode chosen later can be met.
                    defaultHierDict[locKey].hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.Code);
                    defaultHierDict[locKey].hierarchy.fetchAllMemberStrings(MetaDataEntity.DisplayMode.Name);
                    _dictHiers.Add(locKey, new ForecastBySlicerStep.HierarchyMembersClass(defaultHierDict[locKey]) );
                }
            }
        }

        /// <summary>
        /// Expects dimTypeCode to be a key in defaultHierDict; an absent key throws
        /// KeyNotFoundException.
        /// </summary>
        private void returnToUnusedRole(string dimTypeCode)
        {           
            ((ForecastWizard)Wizard).defaultHierDict[dimTypeCode].role = Constants.ForecastType.ForecastUnusedStep;
        }

        /// <summary>
        /// _qh stays as it was when _query is null, but _opi is still assigned from _query before
        /// the panel is rebuilt.
        /// </summary>
        private void initMembers()
        {
            if (_query != null)
            {
                _qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
            }

            _opi = (OverrideProviderInterface)_query;
            initMemberSelectionPanel();
        }

        #region treenode helpers

        // retrieve all member codes from the workspace tree, dragged from either
        // the available or choices pane
        private void getTreeNodesAsFlatList(MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
        {
            // Dictionary.Add throws ArgumentException when two nodes share a member code.
            treeDict.Add(tn.member.Code, tn); // dups can cause serious problems
            foreach (MemberTreeNode child in tn.Nodes)
            {
                getTreeNodesAsFlatList(child, treeDict);
            }
        }

        private Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
        {
            Dictionary<string, MemberTreeNode> dict = new Dictionary<string, MemberTreeNode>(tnc.Count);
            foreach (MemberTreeNode tn in tnc)
            {
                getTreeNodesAsFlatList(tn, dict);
            }
            return dict;
        }

        /// <summary>
        /// Matches on member Code, not on display name. Each call rebuilds the whole flattened
        /// dictionary.
        /// </summary>
        private TreeNode findTreeNodeMember(TreeNodeCollection tnc, string name)
        {
            Dictionary<string, MemberTreeNode> dict = getTreeNodesAsDictionary(tnc);
            if (dict.ContainsKey(name))
            {
                return dict[name];
            }
            else
                return null;
        }

        /// <summary>
        /// Linear scan comparing member codes against the items in the list view.
        /// </summary>
        private bool checkIfPresent(string s, ListView lvDest)
        {
            // Flag to check if this member has already been added to the destination tree
            for (int i = 0; i < lvDest.Items.Count; i++)
            {
                if (((MemberListNode)lvDest.Items[i]).member.Code == s)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Finds the combo entry whose text matches the chosen hierarchy, ignoring case, and clears
        /// its member list. It then refreshes _qhForecast from the panel and refills the list with
        /// the panel's navigable members, flattened. Returns null when no entry matches, when there
        /// is no selection state, or when the selection yields no members.
        /// </summary>
        private List<Member> saveMembers()
        {
            if (_htm == null)
                return null;
            string check = _htm.ToString().ToUpper();
            HierarchyMembersClass htm = null;
            foreach (string hierarchyNameInComboBox in _dictHiers.Keys )
            {
                if (_dictHiers[hierarchyNameInComboBox].ToString().ToUpper().CompareTo(check) == 0)
                {
                    htm =  _dictHiers[hierarchyNameInComboBox];
                    htm.mems.Clear();
                    // if somehow already forecast need to ensure qh is refreshed
                    copyInfoFromQHtomspSelector();
                    if (_qhForecast != null)
                    {
                        Member[] clMems = _qhForecast.getNavigableMembersFlat(_query.cube, _query);
                        if (clMems == null || clMems.Length < 1)
                        {
                            return null;
                        }
                        foreach (Member m in clMems)
                        {
                           htm.mems.Add( m );
                        }
                        return htm.mems;
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// When the panel has no selection state, a message is shown and _qhForecast stays null, so
        /// saveMembers returns null. The member logging below writes at most 15 names from the
        /// first row of displayMembers, plus the last name when the row is longer than 15.
        /// </summary>
        private void copyInfoFromQHtomspSelector()
        {
            _qhForecast = _msp.getQueryHierarchyFromSelectionState();
            if (_qhForecast == null)
            {
                AppMessageBox.Show(_rmT.GetString("FMSShowMemberNoShownMembers"));
                return;
            }
            _msp.queryHierarchy = _qhForecast.Clone() as QueryHierarchy;
            _displayStateMembers = _msp.displayMembers;
            if (_displayStateMembers != null)
            {
                 Global.DebugMessage("ForecastWizard: # displayStateMembers: " + _displayStateMembers.Length, Global.DebugMessageLevel.Error);
            }
            else
            {
                Global.DebugMessage("ForecastWizard: # displayStateMembers: is null", Global.DebugMessageLevel.Error);
            }
            if (_displayStateMembers == null)
            {
                return;
            }
            if (_displayStateMembers[0].Length > 15)
            {
                for (int i = 0; i < _displayStateMembers[0].Length; i++)
                {
                    if (i == 15)
                    {
                        Global.DebugMessage("ForecastWizard: Skip to last member ... ", Global.DebugMessageLevel.Error);
                        Global.DebugMessage("ForecastWizard: displayStateMembers " + _displayStateMembers[0][_displayStateMembers[0].Length-1].Name, Global.DebugMessageLevel.Error);
                        return;
                    }
                    Global.DebugMessage("ForecastWizard: displayStateMembers " + _displayStateMembers[0][i].Name, Global.DebugMessageLevel.Error);
                }
            }
            else
            {
                for (int i = 0; i < _displayStateMembers[0].Length; i++)
                {
                    Global.DebugMessage("ForecastWizard: displayStateMembers " + _displayStateMembers[0][i].Name, Global.DebugMessageLevel.Error);
                }
            }
        }

          

        /// <summary>
        /// Copies seven filter, ordering and display settings from qh onto the panel's current
        /// query hierarchy; members is assigned by reference.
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

        /// <summary>
        /// Next is enabled only when a panel exists and it reports at least one destination node.
        /// </summary>
        private bool isOkToEnableNext()
        {
            if (_msp == null)
                return false;
            return _msp.anyDestinationNodes();
        }

        /// <summary>
        /// Saves only members for which isServer() is true, stored by Code. The result object,
        /// BookForecastBy or BookForecastSlicer, replaces any earlier one, and the role it sets
        /// removes this hierarchy from the lists of later steps.
        /// </summary>
        private void saveOutputsToWizard()
        {
            if (_htm == null)
                return;

            Dictionary<string, HierarchyTreeMember> defaultHierDict = ((ForecastWizard)Wizard).defaultHierDict;
            string dtc = _htm.hierarchy.dimensionTypeCode;
            List<string> dispMems = new List<string>();
            foreach (Member m in _dictHiers[dtc].mems)
            {
                if (m.isServer())
                {
                    dispMems.Add(m.Code);
                }
            }
            MetaDataEntity.DisplayMode injectedDM = _msp.getDisplayMode();
            if (_msp.isByVariable())
            {
                defaultHierDict[dtc].results = new Com.Garretra.Quasator.OfficeIntegration.View.BookForecastBy(_dictHiers[dtc].hierarchy.dimensionTypeCode, injectedDM, dispMems, _qhForecast);
                defaultHierDict[dtc].role = Constants.ForecastType.ForecastByStep;
            }
            else
            {
                defaultHierDict[dtc].results = new Com.Garretra.Quasator.OfficeIntegration.View.BookForecastSlicer(_dictHiers[dtc].hierarchy.dimensionTypeCode, injectedDM, dispMems, _qhForecast);
                defaultHierDict[dtc].role = Constants.ForecastType.ForecastSlicerStep;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbDims;
        private ForecastMemberSelectionPanel _msp;

        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Builds the controls: a label, the hierarchy combo box and the member selection panel,
        /// all inside one panel, with layouts and images taken from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Com.Garretra.Quasator.OfficeIntegration.Dialogs.ForecastBySlicerStep));
            this.label1 = new System.Windows.Forms.Label();
            this.cbDims = new System.Windows.Forms.ComboBox();
            this._msp = new Com.Garretra.Quasator.OfficeIntegration.Dialogs.ForecastMemberSelectionPanel();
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
            this.ilMemberDimensions.Images.SetKeyName(0, "Dimension_Account.gif");
            this.ilMemberDimensions.Images.SetKeyName(1, "Dimension_Analysis.gif");
            this.ilMemberDimensions.Images.SetKeyName(2, "Dimension_Currency.gif");
            this.ilMemberDimensions.Images.SetKeyName(3, "Dimension_Custom.gif");
            this.ilMemberDimensions.Images.SetKeyName(4, "Dimension_Org.gif");
            this.ilMemberDimensions.Images.SetKeyName(5, "Dimension_Source.gif");
            this.ilMemberDimensions.Images.SetKeyName(6, "Dimension_Time.gif");
            this.ilMemberDimensions.Images.SetKeyName(7, "Dimension_Trader.gif");
            this.ilMemberDimensions.Images.SetKeyName(8, "Account.gif");
            this.ilMemberDimensions.Images.SetKeyName(9, "Analysis.gif");
            this.ilMemberDimensions.Images.SetKeyName(10, "Currency.gif");
            this.ilMemberDimensions.Images.SetKeyName(11, "Custom.gif");
            this.ilMemberDimensions.Images.SetKeyName(12, "Org.gif");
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
            this.panel1.Controls.Add(this._msp);
            this.panel1.Controls.Add(this.cbDims);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ForecastBySlicerStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Name = "ForecastBySlicerStep";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
