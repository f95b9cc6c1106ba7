/*
 * A wizard step that lists stored processes by description, lets the user pick one, and turns that
 * process's prompt definitions into prompt managers on the owning OpRiskWizard. Showing the step
 * fills the list once, rebuilds the wizard's step chain and may lock the list to a stored choice,
 * while each selection change turns Next on or off. Validation, run on leaving the step or through
 * OnFinish, copies the selection into the wizard, fetches the prompt group XML from the service
 * and calls createPromptsDict. When an existing analytics definition is reused, stored prompt
 * values are merged into the server's current prompts, and saved by and slicer members are put
 * back onto the default hierarchies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;



using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using com.garretra.prompts.definitions;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class OpRiskStoredProcessStep : QUASATORWizards.BaseStep
    {
        #region definitions and initializations

        private System.Resources.ResourceManager _rmT;        
        private ListView lvSTP;
        private ColumnHeader columnHeaderDescription;
        /// <summary>
        /// List items are built once in the constructor and added to lvSTP the first time the step
        /// is shown.
        /// </summary>
        private List<STPListNode> _lSTPDS = new List<STPListNode>();
        /// <summary>
        /// Read and cleared in createPromptsDict, and only on the branch that does not reuse an
        /// existing definition, where it triggers a hierarchy reset.
        /// </summary>
        public bool returningFromBack = false;

        /// <summary>
        /// Holds the prompt group XML from the last successful validation, so createPromptsDict can
        /// build prompt values from it.
        /// </summary>
        string _promptGroupXML = null;
        #endregion

        #region constructor
        /// <summary>
        /// 
        /// OpRiskStoredProcessStep
        /// 
        /// </summary>
        public OpRiskStoredProcessStep(string[] stpNames, string[] stpDescriptions)
        {
            InitializeComponent();

            // Names and descriptions are paired by index, and the loop runs over the descriptions,
            // so stpNames needs at least as many entries as stpDescriptions.
            for (int a = 0; a < stpDescriptions.Length; a++)
            {
                _lSTPDS.Add(new STPListNode(stpNames[a], stpDescriptions[a]));
            }
                        
            _rmT = QUASATORWizards.DemoWizard.ResMgr;

            this.helpDisplayTopic = Constants.HelpTopic_WizCustomAnalyticsSTP;
            this.ShowStep += new EventHandler(OpRiskStoredProcessStep_ShowStep);
            this.ValidateStep += new CancelEventHandler(OpRiskStoredProcessStep_ValidateStep);
            this.lvSTP.SelectedIndexChanged += new EventHandler(lvSTP_SelectedIndexChanged);
        }
        #endregion

        #region initialize component
        /// <summary>
        /// This method is called from the constructor to initialize the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskStoredProcessStep));
            this.lvSTP = new System.Windows.Forms.ListView();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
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
            // lvSTP
            // 
            this.lvSTP.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderDescription});
            resources.ApplyResources(this.lvSTP, "lvSTP");
            this.lvSTP.FullRowSelect = true;
            this.lvSTP.HideSelection = false;
            this.lvSTP.MultiSelect = false;
            this.lvSTP.Name = "lvSTP";
            this.lvSTP.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvSTP.UseCompatibleStateImageBehavior = false;
            this.lvSTP.View = System.Windows.Forms.View.Details;

            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // OpRiskStoredProcessStep
            // 
            this.Controls.Add(this.lvSTP);
            this.Name = "OpRiskStoredProcessStep";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        #region STP Step show step etc
        /// <summary>
        /// Any exception in the body is swallowed, so the finally block always reports to the
        /// wizard that this step has finished initialising.
        /// </summary>
        private void OpRiskStoredProcessStep_ShowStep(object sender, EventArgs e)
        {
            try
            {
                Wizard.Title = OpRiskWizard.ResMgr.GetString("OpRiskStoredProcessStepTitle");
                Wizard.Title2 = OpRiskWizard.ResMgr.GetString("OpRiskStoredProcessStepTitle2");
                Wizard.disableFinishButton();

                ((OpRiskWizard)Wizard).setExistingAndBookAnalytics();
                // Items are added only the first time the step is shown.
                if (lvSTP.Items.Count == 0)
                    lvSTP.Items.AddRange(_lSTPDS.ToArray());

                // Only the stored process step is registered before createNextStep runs, so there
                // is nothing for Back to return to.
                this.Wizard.BackEnabled = false;
                createNextStep(); //Required for the 'select' event on data fields below

                OpRiskWizard orw = (OpRiskWizard)Wizard;
                // If an existing definition is reused, its table forbids changing the stored
                // process, and the wizard is in form user mode, the stored process is selected and
                // the list is locked so the user cannot change it.
                if (orw.UseExisting && !orw.table.allowFormEntryAnalyticsChangeSTP && orw.FormUserMode)
                {
                    foreach( STPListNode stpn in lvSTP.Items )
                    {
                        // Items are matched on name rather than on the description shown, because
                        // name is the value kept in StpName.
                        if (stpn.name == orw.StpName)
                        {
                            stpn.Selected = true;
                            break;
                        }
                    }

                    lvSTP.Enabled = false;
                }
                else
                {
                    lvSTP.Enabled = true;
                }

            }
            catch
            {

            }
            finally
            {
                if (Wizard != null)
                    ((OpRiskWizard)Wizard).stepInitializationComplete(Constants.OpRiskSTPStep);
            }
        }

        private void OpRiskStoredProcessStep_ValidateStep(object sender, CancelEventArgs e)
        {
            // When validation fails, the step is kept visible and the move is cancelled.
            if (!validateResults())
            {
                if (!this.Visible)
                    this.Visible = true;
                e.Cancel = true;
            }

            // Runs even after a failed validation, so the step chain is rebuilt and Next is
            // re-evaluated from the current selection.
            createNextStep();
        }

        /// <summary>
        /// 
        /// lvSTP_SelectedIndexChanged
        /// 
        /// </summary>
        private void lvSTP_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Wizard.NextEnabled = this.enableNext();
        }

        #endregion

        /// <summary>
        /// Lets the wizard's finish path run the same checks and prompt building as leaving the
        /// step.
        /// </summary>
        public bool OnFinish()
        {
            if (!validateResults())
            {
                     return false;
            }
            return true;
        }

        private bool validateResults()
        {
            // With no selection, StpName and StpDescription keep their earlier values, so the
            // prompt fetch below uses whatever process name was stored before.
            if (lvSTP.SelectedItems != null && lvSTP.SelectedItems.Count>0)
            {
                ((OpRiskWizard)Wizard).StpName = ((STPListNode)lvSTP.SelectedItems[0]).name;
                ((OpRiskWizard)Wizard).StpDescription = ((STPListNode)lvSTP.SelectedItems[0]).description;
            }

            //GET PROMPTS
            string promptGroupXML = null;
            try
            {
                promptGroupXML = getPromptGroupValues();
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                // A service or parse failure is traced and treated as a failed validation rather
                // than passed on to the caller.
                return false;
            }

            if (promptGroupXML == null)
            {
                return false;
            }
            else
            {
                _promptGroupXML = promptGroupXML;                
                return createPromptsDict();
            }
        }

        /// <summary>
        /// Switches the hosting form to a wait cursor before moving on, since the next step is
        /// built by the base call.
        /// </summary>
        protected override void OnNext()
        {
            Form f = this.FindForm();
            if (f != null)
            {
                f.Cursor = Cursors.WaitCursor;
            }
            base.OnNext();
        }

        private bool createPromptsDict()
        {
            OpRiskWizard orw = (OpRiskWizard)Wizard;
            Dictionary<promptTypes, List<OpRiskPrompt>> dictPrompts = ((OpRiskWizard)Wizard).DictPromptTypes;
            // Empties the wizard's shared prompt dictionary; the local variable is later replaced
            // by a new dictionary built from the prompt values.
            dictPrompts.Clear();

            com.garretra.prompts.PromptValues pvRet = null;
            com.garretra.prompts.PromptValues pvRetServer = null;

            // For a reused definition two sets of prompt values exist: pvRet, parsed from the XML
            // stored with the definition, and pvRetServer, built from the group just fetched from
            // the server.
            if (((OpRiskWizard)Wizard).UseExisting)
            {

                try
                {
                    pvRet = (com.garretra.prompts.PromptValues)com.garretra.prompts.PromptUtil.newObjectFromXML(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(((OpRiskWizard)Wizard).PromptValsXML)), null, null);
                }
                catch(Exception e)
                {
                    Global.TraceException(e, "OpRisk Exception creating Prompt Values from stored XML.", Global.DebugMessageLevel.Error);
                    pvRet = null;
                }

                // The wizard's PromptVals always take the server version in this branch, even when
                // the stored XML could not be parsed.
                pvRetServer = createPromptValues(_promptGroupXML);
                ((OpRiskWizard)Wizard).PromptVals = pvRetServer;
            }
            else
            {
                pvRet = createPromptValues(_promptGroupXML);
                ((OpRiskWizard)Wizard).PromptVals = pvRet;
            }

            // A missing or unparsable value set fails validation on either branch.
            if (pvRet == null)
            {
                return false;
            }

            dictPrompts = createPromptsDictFromPromptValues(pvRet);
            ((OpRiskWizard)Wizard).OrpManager = new OpRiskPromptsMgr(dictPrompts);  

            if (((OpRiskWizard)Wizard).UseExisting)
            {
                if (pvRetServer != null)
                {
                    System.Collections.Generic.Dictionary<promptTypes, List<OpRiskPrompt>> dictPromptsServer =
                        createPromptsDictFromPromptValues(pvRetServer);
                    ((OpRiskWizard)Wizard).OrpManagerServer = new OpRiskPromptsMgr(dictPromptsServer);
                }

                // Saved analytics cannot be reapplied if none exist, if they name no process, or
                // if they name a different one. In that case hierarchies are reset, the server
                // prompts are used as they stand, and the saved analytics are dropped.
                if (orw.BookAnalytics == null || orw.BookAnalytics.StpName == null ||
                    orw.StpName != orw.BookAnalytics.StpName)
                {
                    orw.initHierarchies();
                    ((OpRiskWizard)Wizard).PromptVals = pvRetServer;
                    ((OpRiskWizard)Wizard).OrpManager = ((OpRiskWizard)Wizard).OrpManagerServer;
                    orw.BookAnalytics = null;
                    return true;
                }

                if (orw.BookAnalytics != null)
                {
                    // Saved analytics are also dropped when the table's hierarchies differ from
                    // the ones they were built on, but the hierarchies are not reset here.
                    if (orw.hasTableHierarchiesChanged(orw.BookAnalytics))
                    {
                        ((OpRiskWizard)Wizard).PromptVals = pvRetServer;
                        ((OpRiskWizard)Wizard).OrpManager = ((OpRiskWizard)Wizard).OrpManagerServer;
                        orw.BookAnalytics = null;
                        return true;
                    }
                }

                //validate inputs
                bool b1 = ((OpRiskWizard)Wizard).validateSTPInputs();
                bool b2 = ((OpRiskWizard)Wizard).validateBysAndSlicers(((OpRiskWizard)Wizard).OrpManagerServer);
                // Invalid stored inputs or bys and slicers only disable Finish; the merge below
                // still runs and the step still passes validation.
                if (!(b1 && b2))
                {
                    Wizard.disableFinishButton();
                }

                // Dictionary.Add throws on a repeated key, so prompt names from the server manager
                // have to be unique.
                Dictionary<string, OpRiskPrompt> dicPrompts = new Dictionary<string, OpRiskPrompt>();
                foreach (OpRiskPrompt orp in ((OpRiskWizard)Wizard).OrpManagerServer.getAllOpRiskPrompt())
                {
                    dicPrompts.Add(orp.Name, orp);
                }

                // Only stored values for prompts the server still defines are copied; stored
                // prompts the server no longer has are dropped, and new server prompts keep their
                // defaults.
                foreach (OpRiskPrompt orp in ((OpRiskWizard)Wizard).OrpManager.getAllOpRiskPrompt())
                {
                    if (dicPrompts.ContainsKey(orp.Name))
                    {
                        orw.OrpManagerServer.setPromptValue(orp.Name, orp.Val);
                    }
                }

                ((OpRiskWizard)Wizard).OrpManager = ((OpRiskWizard)Wizard).OrpManagerServer;

                //THIS IS WHERE WE HANDLE THE OTHER STPS FALLBACK PREWIZARD VALUES IF WE CHANGE THE STP IN COA
                if (orw.BookAnalytics != null)
                {
                    string s = null;
                    HierarchyTreeMember htm;
                    OpRiskPrompt prompt = null;
                    //create the new bas and slicers
                    foreach (BookForecastBy bfb in orw.BookAnalytics.baBys)
                    {
                        prompt = null;
                        s = bfb.DimTypeCode;
                        // Each saved by whose dimension type has a default hierarchy gets a fresh
                        // BookForecastBy built from its saved members and hierarchy. Its members
                        // are also copied onto the matching by prompt, if the merged manager has
                        // one for that dimension.
                        if (orw.defaultHierDict.ContainsKey(s))
                        {
                            htm = orw.defaultHierDict[s];
                            htm.results = new BookForecastBy(htm.hierarchy.dimensionTypeCode, htm.MemberMode,
                                bfb.Members, bfb.QHierarchy);

                            prompt = orw.OrpManager.getBy(htm.hierarchy.dimensionDTO.code);
                            if (prompt != null)
                            {
                                prompt.BySlicerMems = bfb.Members;
                            }
                        }
                    }

                    // Slicers are restored the same way, but there is no matching prompt to
                    // update.
                    foreach (BookAnalyticsSlicer bas in orw.BookAnalytics.baSlicers)
                    {
                        s = bas.DimTypeCode;
                        if (orw.defaultHierDict.ContainsKey(s))
                        {
                            htm = orw.defaultHierDict[s];
                            htm.results = new BookAnalyticsSlicer(htm.hierarchy.dimensionTypeCode, htm.MemberMode,
                                bas.Members, bas.QHierarchy);
                        }
                    }
                }

            }
            else if(returningFromBack)
            {
                returningFromBack = false;
                orw.initHierarchies();
            }
            return true;
        }

        /// <summary>
        /// Method returns a dictionary of the PromptTypes and it's subsequent list of essence prompt wrappers
        /// from the given PromptValues object.
        /// </summary>
        private Dictionary<promptTypes, List<OpRiskPrompt>> createPromptsDictFromPromptValues(com.garretra.prompts.PromptValues pv)
        {
            // Groups prompts by the type parsed from each parameter name. Time inputs and outputs
            // get the multi-value wrapper, and every other type gets the plain one.
            Dictionary<promptTypes, List<OpRiskPrompt>> retDict = new Dictionary<promptTypes, List<OpRiskPrompt>>();
            retDict.Clear();

            com.garretra.prompts.groups.PromptGroupInterface pgi = pv.getPromptGroup();
            Hashtable ht = ForecastWizard.GetAllParameters(pv);
            com.garretra.prompts.definitions.PromptDefinitionInterface promptDefInt = null;
            string sName;
            string numbering = null;
            promptTypes ptEnum;

            int numint;
            int len;
            int number = 0;

            foreach (string ss in ht.Keys)
            {
                // This key is left out, so it never becomes a prompt.
                if (ss != "_collection_url")
                {
                    promptDefInt = pv.getPromptDefinition(ss, true);
                    // A key such as "Rate_3" splits at its last underscore into the name "Rate"
                    // and number 3. If the part after the underscore is not an integer, the whole
                    // key is the name and the number is 0.
                    len = ss.LastIndexOf('_');
                    sName = ss.Substring(0, len);
                    numbering = ss.Split('_').Last();
                    numint = 0;
                    if (numbering != null)
                    {
                        if (int.TryParse(numbering, out numint))
                            number = numint;
                        else
                        {
                            sName = ss;
                            number = 0;
                        }
                    }
                    
                    ptEnum = OpRiskWizard.getPromptType(sName);
                    OpRiskPrompt orp;

                    if (ptEnum == promptTypes.INPUT_TIME || ptEnum == promptTypes.OUTPUT_TIME)
                    {
                        orp = new OpRiskPromptMultiValue(promptDefInt, pv, sName, number);
                    }
                    else
                    {
                        orp = new OpRiskPrompt(promptDefInt, pv, sName, number);
                    }

                    if (retDict.ContainsKey(ptEnum))
                    {
                        retDict[ptEnum].Add(orp);
                    }
                    else
                    {
                        retDict.Add(ptEnum, new List<OpRiskPrompt>());
                        retDict[ptEnum].Add(orp);
                    }
                }
            }

            return retDict;
        }
        
        /// <summary>
        /// Returns null only when the XML cannot be parsed into a prompt group; otherwise the group
        /// is wrapped in new prompt values.
        /// </summary>
        public com.garretra.prompts.PromptValues createPromptValues(string pgXML)
        {
            com.garretra.prompts.groups.PromptGroup pg = null;
            try
            {
                pg = (com.garretra.prompts.groups.PromptGroup)com.garretra.prompts.PromptUtil.newObjectFromXML(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(pgXML)), null, null);
            }
            catch (Exception e)
            {
                Global.TraceException(e, "OpRisk Exception creating Start Prompt Group.", Global.DebugMessageLevel.Error);
                if (pg == null)
                    return null;
            }
            return new com.garretra.prompts.PromptValues(pg);
        }

        private string getPromptGroupValues()
        {
            Model.FMExcelService.AnalyticsModelRequest amr = new Model.FMExcelService.AnalyticsModelRequest();
            amr.analyticsStoredProcessName = ((OpRiskWizard)Wizard).StpName;
            Model.FMExcelService.AnalyticsModelResponse amresp;
            Model.FMExcelService.getCustomAnalyticsPromptValsXMLRequest caPrompts = new Model.FMExcelService.getCustomAnalyticsPromptValsXMLRequest();
            caPrompts.analyticsModel = amr;
            amresp = ((OpRiskWizard)Wizard).FmExcelService.getCustomAnalyticsPromptValsXML(caPrompts).analyticsModel;
            // A result code of -1 from the service means no prompt group, which validateResults
            // treats as a failure.
            if (amresp.resultCode == -1)
                return null;

            string promptGroupXML = amresp.promptValsXML;
            if (promptGroupXML != null)
                Global.DebugMessage("CustomAnalyticsPrompting XML received from midTier()\n" + promptGroupXML,
                    Global.DebugMessageLevel.Dev);

            return promptGroupXML;
        }
        #region create next step
        /// <summary>
        /// Clears every registered step and rebuilds the chain as this step followed by business
        /// driver step 1. The switch has only a default case, so the result does not depend on the
        /// previous first step, and each call creates a new business driver step.
        /// </summary>
        private void createNextStep()
        {
            string s = Wizard.FirstStepName;

            base.Wizard.ClearSteps();
            switch (s)
            {
                default:
                    Wizard.FirstStepName = Constants.OpRiskSTPStep;
                    Wizard.AddStep(Wizard.FirstStepName, this);

                    // Appends the text "1" to the step-name constant, matching the number given to
                    // the step's constructor.
                    NextStep = Constants.OpRiskBusinessDriverStep + 1.ToString();
                    Wizard.AddStep(NextStep, new OpRiskBusinessDriverStep(1));
                    break;
            }
            Wizard.NextEnabled = this.enableNext();
        }

        /// <summary>
        /// Next is allowed only while an item is selected; any exception while reading the
        /// selection counts as no selection.
        /// </summary>
        private bool enableNext()
        {
            try
            {
                if (lvSTP.SelectedItems == null || lvSTP.SelectedItems.Count < 1)
                    return false;
            }
            catch { return false; }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// 
    /// STPListNode
    /// 
    /// </summary>
    public class STPListNode : ListViewItem
    {
        #region Attributes
        private string _name;
        private string _description;

        /// <summary>
        /// 
        /// name
        /// 
        /// </summary>
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// 
        /// description
        /// 
        /// </summary>
        public string description
        {
            get { return _description; }
            set
            {
                _description = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 
        /// STPListNode
        /// 
        /// </summary>
        public STPListNode(string name, string description)
        {
            _name = name;
            _description = description;
            // The list shows and sorts by the description, while name stays hidden as the key
            // compared against StpName.
            Text = _description;
        }
        #endregion
    }
}
