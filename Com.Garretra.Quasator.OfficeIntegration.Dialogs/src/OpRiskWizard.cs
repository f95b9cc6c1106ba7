/*
 * Windows Forms wizard that collects the settings for a custom analytics stored-process run
 * against one table, submits the run to the middle tier and follows it to completion. The
 * constructor first checks that no earlier job holds the book's token. It then copies the table's
 * query and lists the server's stored processes. It reuses the book's saved analytics when their
 * stored process is still offered, and sorts the cube's server hierarchies into table and
 * non-table sets before any step is shown. Wizard steps fill the role and result of each
 * defaultHierDict entry, and those decide which dimensions are sent as Bys and which as slicers.
 * Closing with OK calls callMidTierForcast, which builds the request and book analytics through
 * prepareOutput, submits the run, and starts a background thread that polls status with growing
 * delays before reporting the outcome and saving the request back on the book.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using com.garretra.prompts;
using com.garretra.prompts.definitions;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;
using QUASATORWizards;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Component = System.ComponentModel.Component;
using System.Resources;
using Hierarchy = Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy;
using Member = Com.Garretra.Quasator.OfficeIntegration.Model.Member;
using FMExcelService = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs{
    /// <summary>
    /// An instance is usable only when the constructor's valid out value is true; every rejection
    /// path clears it before returning.
    /// </summary>
    public class OpRiskWizard : BaseWizard {
        /// <summary>
        /// Shared source for every localized message, caption and title in the class, read from the
        /// Translate resources of this assembly.
        /// </summary>
        public static ResourceManager ResMgr = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", System.Reflection.Assembly.GetExecutingAssembly());
        public bool bySlicerStepBackButtonSelected = false;
        private bool _includeConfidenceValues = true;
        private System.Threading.Thread _pollThread;
        /// <summary>
        /// Request id of the job being polled; createPollingThread sets it before starting the
        /// thread, and the thread reads it for every status call.
        /// </summary>
        private int _currentId;
        /// <summary>
        /// Form set and form ids stay -1 until setFormIdsAndMode reads them from the target
        /// provider; both are copied into the analytics request.
        /// </summary>
        private int _formSetId = -1;
        private int _formId = -1;

        private string _promptGroupXML;
        /// <summary>
        /// Saved prompt-values XML, taken from the book's existing analytics request when its
        /// stored process is still offered by the server.
        /// </summary>
        private string _pvXML;
        private com.garretra.prompts.PromptValues _pv;

        internal Com.Garretra.Quasator.OfficeIntegration.View.BookForecastGlobal OutputGlobal { get; set; }
        internal Com.Garretra.Quasator.OfficeIntegration.View.BookForecastAnalysis OutputAnalysis { get; set; }
        internal Com.Garretra.Quasator.OfficeIntegration.View.BookForecastBusDriver OutputBusDriver { get; set; }
        internal Com.Garretra.Quasator.OfficeIntegration.View.BookForecastTime OutputTime { get; set; }
        internal List<Com.Garretra.Quasator.OfficeIntegration.View.BookForecastBy> OutputBy { get; set; }
        internal List<Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer> OutputSlicer { get; set; }
        private Com.Garretra.Quasator.OfficeIntegration.Model.ServerProviderInterface _spi;
        /// <summary>
        /// Fetched from the server provider on every access rather than cached in a field.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelServiceInterface FmExcelService { get { return _spi.getFMExcelService(); } }
        private Com.Garretra.Quasator.OfficeIntegration.View.Table _table;
        public Table table { get { return _table; } set { _table = value; } }
        private Com.Garretra.Quasator.OfficeIntegration.Model.Query _query;
        public Query Query {
            get { return _query; }
            set { _query = value; }
        }
        /// <summary>
        /// Parses the table's dimDisplayMode string into the enum, so that string must name an enum
        /// member or Enum.Parse throws; with no table the value falls back to DimensionDescription.
        /// </summary>
        public Hierarchy.DimensionDisplayMode tableDisplayMode {
            get {
                if (_table != null)
                    return (Hierarchy.DimensionDisplayMode)System.Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode);

                return Hierarchy.DimensionDisplayMode.DimensionDescription;
            }
        }
        public bool IncludeConfidenceValues {
            get { return _includeConfidenceValues; }
            set { _includeConfidenceValues = value; }
        }

        public string PromptGroupXML { get { return _promptGroupXML; } set { _promptGroupXML = value; } }
        public String PromptValsXML { get { return _pvXML; } set { _pvXML = value; } }
        public PromptValues PromptVals { set { _pv = value; } get { return _pv; } }

        public string StpName { get { return _stpName; } set { _stpName = value; } }
        public string StpDescription { get { return _stpDescription; } set { _stpDescription = value; } }
        public bool UseExisting { get { return _useExisting; } set { _useExisting = value; } }

        private string _stpName;
        private string _stpDescription;
        private bool _useExisting;
        private bool _formUserMode;
        public bool FormUserMode { get { return _formUserMode; } set { _formUserMode = value; } }
        /// <summary>
        /// One entry per table hierarchy; wizard steps set each entry's role and results, which
        /// getSlicerOutput, createBookAnalytics, isOutputByReadyForFinish and the combination
        /// checks read later.
        /// </summary>
        public Dictionary<string, HierarchyTreeMember> defaultHierDict = new Dictionary<string, HierarchyTreeMember>(); 
        /// <summary>
        /// These three lists are rebuilt by initHierarchies; the two code lists are stored in each
        /// BookAnalytics and later handed back to isValid to see whether the table layout changed.
        /// </summary>
        private List<Hierarchy> _nonTableHierarchies = new List<Hierarchy>();
        private List<string> _nonTableHierarchyCodes = new List<string>();
        private List<string> _tableHierarchyCodes = new List<string>();
        private Com.Garretra.Quasator.OfficeIntegration.Model.ProgressBarWrapperIterface _pbw;
        /// <summary>
        /// Parallel arrays from getStoredProcessList: index i in both describes the same stored
        /// process.
        /// </summary>
        private string[] _STPNames;
        private string[] _STPDescriptions;
        private Com.Garretra.Quasator.OfficeIntegration.View.BookAnalytics _bookAnalytics;
        public BookAnalytics BookAnalytics { get { return _bookAnalytics; } set { _bookAnalytics = value; } }
        private OpRiskPromptsMgr _orpManager;
        public OpRiskPromptsMgr OrpManager { get { return _orpManager; } set { _orpManager = value; } }
        /// <summary>
        /// Compared with _orpManager in validateSTPInputs, where input and output counts must
        /// match.
        /// </summary>
        private OpRiskPromptsMgr _orpManagerServer;
        public OpRiskPromptsMgr OrpManagerServer { get { return _orpManagerServer; } set { _orpManagerServer = value; } }
        public Dictionary<promptTypes, List<OpRiskPrompt>> DictPromptTypes { get { return dictPromptTypes; } set { dictPromptTypes = value; } }
        private Dictionary<promptTypes, List<OpRiskPrompt>> dictPromptTypes = new Dictionary<promptTypes, List<OpRiskPrompt>>();

        public bool EnableBusinessStepBackButton = true;
        /// <summary>
        /// Built by prepareOutput and submitted by callMidTierForcast; saveAnalyticsToBook stores
        /// the book analytics made from it.
        /// </summary>
        private FMExcelService.AnalyticsModelRequest _analyticsModelRequest;
        private Com.Garretra.Quasator.OfficeIntegration.View.IApplicationController _appControlIntf;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Wizard for gathering the parameters needed to run 
        /// the dialog.
        /// </summary>
        public OpRiskWizard(Table table, Com.Garretra.Quasator.OfficeIntegration.Model.ServerProviderInterface spi, Com.Garretra.Quasator.OfficeIntegration.View.IApplicationController appControlIntf, out bool valid)
        {
            // valid starts true and is cleared on every early exit, which may happen before
            // InitializeComponent runs or right after Close, so callers must check it before using
            // the wizard.
            valid = true;
            _table = table;
            _spi = spi;
            _appControlIntf = appControlIntf;
            // Kept so the cube and server providers can be put back onto the XML copy made below.
            Com.Garretra.Quasator.OfficeIntegration.Model.Query tableQueryBeforeCopy = table.getQuery();
            // Must run first: _formUserMode decides below whether member ids are relaxed and
            // whether a saved stored process may be swapped.
            setFormIdsAndMode();
            // On a job still holding the token the constructor returns with valid false, before
            // any controls are initialized.
            if (previousJobProcessing())
            {
                GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskUnavailablePreviousForecast"), null);
                valid = false;
                return;
            }

            // The wizard edits its own deep copy so the table's query stays untouched; the
            // providers are then reassigned from the original so the copy works with the same cube
            // and server objects.
            _query = _table.getQuery().deepCopyViaXML<Com.Garretra.Quasator.OfficeIntegration.Model.Query>();
            _query.cubeProvider = tableQueryBeforeCopy.cubeProvider;
            _query.serverProvider = tableQueryBeforeCopy.serverProvider;
            // Only for non-form users is every query hierarchy flagged to ignore user-readable
            // member ids.
            if (!_formUserMode)
            {
                foreach (Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy qh in _query.getQueryHierarchies())
                {
                    qh.ignoreUserReadableMbrIds = true;
                }
            }

            
            InitializeComponent();



            try
            {

                // Replaces the AskIfNotFinish that InitializeComponent set just before, so closing
                // the wizard never asks for confirmation.
                AllowClose = AllowClose.AlwaysAllow;

                //test to see if server is there
                _table.book.serverProvider.getLocaleids();               

                // The getLocaleids call above acts as a reachability probe; any exception from it
                // or from the list request lands in the catch at the end, which shows the
                // prompt-group message and closes the wizard.
                FMExcelService.getStoredProcessListRequest sPLRequest = new FMExcelService.getStoredProcessListRequest();
                AnalyticsModelResponse sPListRE = this.FmExcelService.getStoredProcessList(sPLRequest).analyticsModel;
                // A resultCode of -1 marks a failed list request; an empty or missing name or
                // description list is rejected with the same message.
                if (sPListRE.resultCode == -1)
                {
                    GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskUnavailablePromptGroup"), null);
                    valid = false;
                    this.Close();
                    return;
                }

                if (sPListRE.SPDescriptions == null || sPListRE.SPDescriptions.Length < 1 ||  sPListRE.storedProcesses == null || sPListRE.storedProcesses.Length < 1)
                {
                    GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskUnavailablePromptGroup"), null);
                    valid = false;
                    this.Close();
                    return;
                }
                _STPNames = sPListRE.storedProcesses;
                _STPDescriptions = sPListRE.SPDescriptions;
                _bookAnalytics = null;
                // Saved analytics are reused only when their stored process name exactly matches
                // one the server still lists; then the name, description and saved prompt values
                // are adopted and UseExisting is set.
                Com.Garretra.Quasator.OfficeIntegration.View.Analytics analytics = table.book.getAnalytics(table.name);
                if (analytics != null)
                {
                    bool found = false;
                    for (int i = 0; i < _STPNames.Length; i++)
                    {
                        if (_STPNames[i] == analytics.bookAnalytics.StpName)
                        {
                            _stpName = _STPNames[i];
                            _stpDescription = _STPDescriptions[i];
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        _bookAnalytics = analytics.bookAnalytics;
                        _useExisting = true;
                        _pvXML = _bookAnalytics.AnrRequest.analyticsPromptValuesXML;
                    }
                    //logic here for a form user with a table with a different stp as the one saved in book - unavailable for this form.
                    else if (_formUserMode && !table.allowFormEntryAnalyticsChangeSTP)
                    {
                        // The message is formatted with the saved stored process name so the form
                        // user sees which one is no longer available.
                        GARRETRA.FM.Common.AppMessageBox.Show(string.Format(ResMgr.GetString("FMSOpRiskUnavailableSTP"), analytics.bookAnalytics.StpName), null);
                        valid = false;
                        this.Close();
                        return;

                    }
                }
                else
                {

                    // With no saved analytics, a form user on a table that forbids changing the
                    // stored process has nothing that can be run.
                    if (_formUserMode && !table.allowFormEntryAnalyticsChangeSTP)
                    {
                        GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskFomUserUnavailableSTP"), null);
                        valid = false;
                        this.Close();
                        return;

                    }
                }
                
                //load hierarchies
                string progressTitle = ResMgr.GetString("OpRiskProgressTitle");
                string progressMessage = ResMgr.GetString("OpRiskProgressMessage");
                this.Text = ResMgr.GetString("OpRiskWizard");

                // Hooks the handler that adds the stored-process step as the wizard's first step.
                LoadSteps += new EventHandler(OpRiskWizard_LoadSteps);

                // Must come before the checks below, which read _nonTableHierarchies and the
                // query's default members.
                initHierarchies();
                if (_nonTableHierarchies != null && _nonTableHierarchies.Count > 0)
                {
                    foreach (Hierarchy h in _nonTableHierarchies)
                    {
                        // ACCOUNT, ANALYSIS and TIME have to be on the table; finding any of them
                        // among the non-table hierarchies ends the wizard.
                        if (h.dimensionTypeCode == "ACCOUNT" || h.dimensionTypeCode == "ANALYSIS" || h.dimensionTypeCode == "TIME")
                        {
                            GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskNonTable"), null);
                            valid = false;
                            this.Close();
                            return;
                        }
                    }
                }

                Global.DebugMessage("Prompting XML received from midTier()\n" + _promptGroupXML, Global.DebugMessageLevel.Warn);
                string errorDimension;
                string errorMember;
                // Each non-table dimension needs a writable default member, since its defaults are
                // sent with the request; the message names the first failing member and dimension.
                if (!validateNonTableDefaults(out errorDimension, out errorMember))
                {
                    if (_pbw != null)
                        _pbw.StopAndClose();
                    GARRETRA.FM.Common.AppMessageBox.Show(string.Format(ResMgr.GetString("FMSOpRiskUnavailableNontableDefaults"), errorMember, errorDimension), null);
                    valid = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the server calls or hierarchy setup shows the generic
                // prompt-group message, is traced, and closes the wizard.
                valid = false;
                GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskUnavailablePromptGroup"), null);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.TraceException(ex, "OpRisk Exception calling midTier.");
                this.Close();
                return;
            }
        }
        public void setExistingAndBookAnalytics()
        {

            // Clears the saved state first, so when no listed stored process matches, UseExisting
            // ends false and BookAnalytics null while the current name and description are kept.
            // Matching uses the same exact-name search as the constructor.
            _bookAnalytics = null;
            _useExisting = false;

            //section below is set form mode logic - needed here because the use existing check box does not appear in that instance
            Com.Garretra.Quasator.OfficeIntegration.View.Analytics analytics = table.book.getAnalytics(table.name);
            if (analytics != null)
            {
                bool found = false;
                for (int i = 0; i < _STPNames.Length; i++)
                {
                    if (_STPNames[i] == analytics.bookAnalytics.StpName)
                    {
                        _stpName = _STPNames[i];
                        _stpDescription = _STPDescriptions[i];
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    _bookAnalytics = analytics.bookAnalytics;
                    _useExisting = true;
                    _pvXML = _bookAnalytics.AnrRequest.analyticsPromptValuesXML;
                }
            }
        }


        public bool hasTableHierarchiesChanged(Com.Garretra.Quasator.OfficeIntegration.View.BookAnalytics ba)
        {
            // Delegates to the saved BookAnalytics with the current table and non-table hierarchy
            // codes; _bookAnalytics must be set before this is called.
            return (!_bookAnalytics.isValid(_tableHierarchyCodes, _nonTableHierarchyCodes));

        }

        private bool previousJobProcessing()
        {
            FMExcelService.AnalyticsModelRequest amr = new FMExcelService.AnalyticsModelRequest();
            // The application id comes from the provider's budget mode; the request carries the
            // book's entity token and the custom analytics sub-application id.
            string appId = CommonUtils.getAppTypeString(_table.book.serverProvider.getTPI().getBudgetMode());
            FMExcelService.getTokenRequest req = new FMExcelService.getTokenRequest();
            req.appId = appId;
            req.token = _table.book.entityToken;
            req.subAppId = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.CUSTOM_ANALYTICS_SUBAPP_ID;
            // A token of -1 means no job holds it and a new run may start; any other value counts
            // as a job still processing.
            if (FmExcelService.getToken(req).token == -1)
                return false;
            else return true;
        }
        private bool validateNonTableDefaults(out string hierarchy, out string member)
        {
            // Stops at the first failing hierarchy. A missing write default reports only the
            // hierarchy name and leaves member null; a default that is neither Writeable nor
            // WritableRollUpMember reports the dimension description and member name. With no
            // non-table hierarchies it returns true.
            hierarchy = null;
            member = null;
            //Validate non table defaults
            if (_nonTableHierarchies != null && _nonTableHierarchies.Count > 0)
            {
                foreach (Hierarchy h in _nonTableHierarchies)
                {

                    Member defaultMember = _query.getWriteDefaultMember(h.dimensionTypeId);
                    if (defaultMember == null)
                    {
                        hierarchy = h.Name;
                        return false;
                    }

                    Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability mbrWriteability = _query.getMemberWriteability(h, defaultMember, true);

                    // Only Writeable and WritableRollUpMember count as writable here. Any other
                    // writeability rejects the default.
                    if (mbrWriteability != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability.Writeable &&  mbrWriteability != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability.WritableRollUpMember)
                    {
                        hierarchy = h.getDimensionDisplayString(Hierarchy.DimensionDisplayMode.DimensionDescription);
                        member = defaultMember.Name;
                        return false;
                    }
                }

            }
            return true;
        }

        public bool validateSTPInputs()
        {
            // Rejects saved analytics when their cube id differs from the table's cube or the two
            // prompt managers disagree on input or output counts, then checks prompt combinations.
            // _bookAnalytics, _orpManager and _orpManagerServer must all be set.
            if (_bookAnalytics.AnrRequest.CubeId != _table.getCube().Id)
            {

                return false;

            }

            if (_orpManager.NumInputs != _orpManagerServer.NumInputs)
            {

                return false;

            }
            if (_orpManager.NumOutputs != _orpManagerServer.NumOutputs)
            {


                return false;

            }
            //here is where we check combinations
            int errorPromptIndex;

                 // The index of the failing prompt is not used here; only pass or fail is
                 // returned.
                 if (!_orpManager.validateCombinations(out errorPromptIndex,  _table, _query, defaultHierDict, true))
                 {
                 return false;
                 }
            return true;

        }

        public bool validateBysAndSlicers(OpRiskPromptsMgr orpMgr)
        {
            // Works on copies so that removing matched keys leaves defaultHierDict and the
            // non-table list unchanged.
            List<Hierarchy> otHierList = new List<Hierarchy>(_nonTableHierarchies);
            Dictionary<string, HierarchyTreeMember> hierTreeDict = new Dictionary<string, HierarchyTreeMember>(defaultHierDict);

            if (_bookAnalytics == null)
            {
                return false;
            }

            // The saved By count must equal the manager's LastByIndex; for example 2 saved Bys
            // against a LastByIndex of 3 fails at once.
            if (_bookAnalytics.baBys == null || _bookAnalytics.baBys.Count != orpMgr.LastByIndex)
            {
                return false;
            }

            foreach (BookForecastBy bforecastby in _bookAnalytics.baBys)
            {
                // Each saved By must name a table dimension; the key is then removed from the
                // copy, so a second By or a slicer for the same dimension fails its lookup.
                if (!hierTreeDict.ContainsKey(bforecastby.DimTypeCode))
                {
                    // Building the debug text may throw; that exception is dropped so the false
                    // result is still returned.
                    try
                    {
                        Global.DebugMessage("Saved Bys did not validate." + bforecastby.getDimensionCode(table) + " Dimension is not on the table", Global.DebugMessageLevel.Warn);
                    }
                    catch { }
                    return false;
                }

                hierTreeDict.Remove(bforecastby.DimTypeCode);
                if (!bforecastby.isValid(_table, _query))
                {
                    try
                    {
                        Global.DebugMessage("Saved Bys did not validate." + bforecastby.getDimensionCode(table), Global.DebugMessageLevel.Warn);
                    }
                    catch { }
                    return false;
                }
            }


            // Non-table dimension codes, each of which a saved slicer may consume only once.
            Dictionary<string, bool> otHierDict = new Dictionary<string, bool>();
            if (otHierList != null && otHierList.Count > 0)
            {
                foreach (Hierarchy h in otHierList)
                {
                    otHierDict.Add(h.dimensionTypeCode, false);
                }
            }

            // Table-dimension slicers are checked with isValid and non-table ones with
            // isValidNonTable against the cube's hierarchy; a slicer on any other dimension, or a
            // repeat of one already matched, fails.
            foreach (BookAnalyticsSlicer bslicer in _bookAnalytics.baSlicers)
            {
                if (hierTreeDict.ContainsKey(bslicer.DimTypeCode))
                {
                    hierTreeDict.Remove(bslicer.DimTypeCode);
                    if (!bslicer.isValid(_table, _query))
                    {
                        try
                        {
                            Global.DebugMessage("Saved Slicers did not validate." + bslicer.getDimensionCode(_table), Global.DebugMessageLevel.Warn);
                        }
                        catch { }
                        return false;
                    }
                }
                else if (otHierDict.ContainsKey(bslicer.DimTypeCode))
                {
                    otHierDict.Remove(bslicer.DimTypeCode);
                    if (!bslicer.isValidNonTable(_query, _table.getCube().getHierarchyByDimensionType(bslicer.DimTypeCode)))
                    {
                        try
                        {
                            Global.DebugMessage("Saved NonTable Slicers did not validate." + bslicer.getDimensionCode(table), Global.DebugMessageLevel.Warn);
                        }
                        catch { }
                        return false;
                    }
                }
                else
                {
                    //saved dimension not on the table anymore.
                    try
                    {
                        Global.DebugMessage("Saved Slicers did not validate." + bslicer.getDimensionCode(_table) + " Dimension not found.", Global.DebugMessageLevel.Warn);
                    }
                    catch { }
                    return false;
                }
            }
            return true;
        }

        public void stepInitializationComplete(string stepName)
        {
            // Closes the progress wrapper once the stored-process step reports it has finished
            // initializing; any other step, or no wrapper, does nothing.
            if (stepName == Constants.OpRiskSTPStep)
            {
                if (_pbw == null)
                    return;
                _pbw.StopAndClose();
            }
        }
        private void OpRiskWizard_LoadSteps(object sender, EventArgs e)
        {
            if (_table == null)
            {
                return;
            }
            // The stored-process step is always the first step and receives the parallel name and
            // description arrays.
            FirstStepName = Constants.OpRiskSTPStep;
            OpRiskStoredProcessStep step = new OpRiskStoredProcessStep(_STPNames, _STPDescriptions);
            AddStep(FirstStepName, step);
        }

        protected override void OnFinishClicked(EventArgs e)
        {
            base.OnFinishClicked(e);
        }

        private void setFormIdsAndMode()
        {
            // With no target provider both ids stay -1. A form id above zero turns on form user
            // mode: 12 gives true, while 0 or -1 leaves it false.
            TargetProviderInterface t = _table.book.serverProvider.getTPI();
            if (t != null)
            { _formSetId = t.getFormSetId(); _formId = t.getFormId(); }

            if (_formId > 0)
                _formUserMode = true;
        }


      
        public static PromptValues createPromptValues(string pgXML)
        {
            PromptGroup pg = null;
            try
            {
                // The XML is fed to the parser as UTF-8 bytes; a parse exception is traced and
                // null is returned.
                pg = PromptUtil.newObjectFromXML(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(pgXML)), null, null) as PromptGroup;
            }
            catch (System.Exception ex)
            {
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.TraceException(ex, "OpRisk Exception creating Start Prompt Group.");
                if (pg == null)
                    return null;
            }

            return new PromptValues(pg);
        }

        public static System.Collections.Hashtable GetAllParameters(PromptValuesInterface pg)
        {
            System.Collections.Hashtable hashTable = new System.Collections.Hashtable();

            // Keys are prompt names, with a null name stored as the empty string; when several
            // definitions share a name only the first is kept.
            foreach (PromptDefinitionInterface prompt in pg.getPromptGroup().getPromptDefinitions(true))
            {
                string paramName = prompt.getPromptName();
                if (paramName == null)
                    paramName = String.Empty;
                System.Diagnostics.Trace.WriteLine(" promptName is " + paramName);

                // this will handle multiple parameter names
                if (!hashTable.Contains(paramName))
                {

                    hashTable.Add(paramName, prompt);
                }
            }

            return hashTable;
        }

        public static void getTreeNodesAsFlatList(MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
        {
            // Walks the tree depth-first, parent before children; member codes must be unique
            // across the whole tree or Dictionary.Add throws.
            treeDict.Add(tn.member.Code, tn);
            foreach (MemberTreeNode node in tn.Nodes)
            {
                getTreeNodesAsFlatList(node, treeDict);
            }
        }

        public static Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
        {
            // The capacity covers only the top-level nodes; the dictionary grows as children are
            // added.
            Dictionary<string, MemberTreeNode> tnDict = new Dictionary<string, MemberTreeNode>(tnc.Count);

            foreach (MemberTreeNode tn in tnc)
            {
                getTreeNodesAsFlatList(tn, tnDict);
            }

            return tnDict;
        }

        private FMExcelService.AnalyticsModelRequest createAnalyticsRequest(bool formUserMode)
        {
            // Request type 1 marks a table request and 2 a form request, picked by formUserMode.
            int requestTypeTable = 1;
            int requestTypeForm = 2;

            
            
            FMExcelService.AnalyticsModelRequest amr = new FMExcelService.AnalyticsModelRequest();
            if (formUserMode)
            {
                amr.requestType = requestTypeForm;
            }
            else
            {
                 amr.requestType = requestTypeTable;
            }
           
            
            // Protection info for the whole table is captured here and turned into the request's
            // data protection query at the end; the book is also asked to send this table's
            // protection info to the middle tier if needed.
            DataProtectionInfo protectionInfo = _table.getProtectionInformation(-1);
            
            List<string> ids = new List<string>();
            ids.Add(_table.name);
            _table.book.setDataProtectionInfoInMidtierIfNeeded(ids);
            int vCubeId = _table.getCube().Id;

            // Roll-up writability of the table's non-time members decides whether VC delta logic
            // is applied.
            amr.applyVCDeltaLogic = _table.nonTimeRollUpWritable;
            amr.clientTableId = _table.name;


            // Also writes the current prompt values into _pv, which the debug output below reads.
            string analyticsPromptValuesXML = getOutputPromptXML();
            amr.analyticsPromptValuesXML = analyticsPromptValuesXML;
            amr.analyticsStoredProcessName = _stpName;
            string[] byDimCodes;
            // Null By member codes abort the request, which makes prepareOutput return false.
            string[] byMbrCodes = _orpManager.getByOutput(out byDimCodes);
            if (byMbrCodes == null)
            {
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("CreateAnalyticsRequest By Mem Codes are NULL", Global.DebugMessageLevel.Warn);
                return null;
            }
            amr.byVarDIMCodes = byDimCodes;
            amr.encodedByVarDIMMemberCodes = byMbrCodes;

            byMbrCodes = null;
            string[] slicerDimCodes;
            // The slicer dimension and member arrays stay aligned by index: table slicers first,
            // then non-table default members.
            byMbrCodes = getSlicerOutput(out slicerDimCodes, byDimCodes);
            amr.slicerDIMCodes = slicerDimCodes;
            amr.encodedSlicerDIMMemberCodes = byMbrCodes;
            amr.formId = _formId;
            amr.formsetId = _formSetId;
            // The book's entity token is sent as the lock token, the same token
            // previousJobProcessing checks.
            amr.lockToken = _table.book.entityToken;
            amr.vCubeId = vCubeId;

            amr.dataProtectionQuery = protectionInfo.convertToDPQ();

            // Logging is wrapped so a null stored process name or array (string.Join throws on
            // null) cannot keep the request from being returned.
            try
            {
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest STPName is \n" + amr.analyticsStoredProcessName.ToString(), Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest applyVCDeltaLogic is \n" + amr.applyVCDeltaLogic.ToString(), Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest clientTable is \n" + amr.clientTableId, Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest formsetId, formId, lockToken, and vcubeId are \n" + amr.formsetId.ToString() + "\r\n" + amr.formId.ToString() + "\r\n" + amr.lockToken.ToString() + "\r\n" + amr.vCubeId.ToString() + "\r\n", Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest By Dim Codes:  \n" + ConvertStringArrayToStringJoin(amr.byVarDIMCodes), Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest By Mem Codes:  \n" + ConvertStringArrayToStringJoin(amr.encodedByVarDIMMemberCodes), Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest Slicer Dim Codes:  \n" + ConvertStringArrayToStringJoin(amr.slicerDIMCodes), Global.DebugMessageLevel.Warn);
                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("AnalyticsRequest Slicer Mem Codes:  \n" + ConvertStringArrayToStringJoin(amr.encodedSlicerDIMMemberCodes), Global.DebugMessageLevel.Warn);

                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("Prompting Values sent to midTier()\n" + displayPromptValues(_pv) + "\r\n\r\n", Global.DebugMessageLevel.Warn);

                Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("Prompting XML sent to midTier()\n" + amr.analyticsPromptValuesXML + "\r\n\r\n", Global.DebugMessageLevel.Warn);
            }
            catch { }
            return amr;
        }
        private static string ConvertStringArrayToStringJoin(string[] array)
        {
            // For example an array of "A" and "B" becomes "A * B".
            return string.Join(" * ", array);
        }

        private string getOutputPromptXML()
        {
            // Fixed prompts keep their values; each other prompt copies its entered value into
            // _pv, and a failure on one prompt is skipped so the rest are still set. _pv and
            // _orpManager must be set.
            foreach (OpRiskPrompt orp in _orpManager.getAllOpRiskPrompt())
            {
                try
                {
                    if (orp.Pd.isFixed()) continue;
                    _pv.setPromptValue(orp.Pd, orp.Val);
                }
                catch { }
            }
            return XmlUtil.promptModelToPrettyString(_pv);
        }

        private string[] getSlicerOutput(out string[] dimCodes, string[] dimCodesBy)
        {
            List<string> lMbrCodes = new List<string>();
            List<string> lDimCodes = new List<string>();
            List<string> lNOTMbrCodes = new List<string>();
            List<string> lNOTDimCodes = new List<string>();

            Dictionary<string, bool> dimCodesByDict = new Dictionary<string, bool>();
            foreach (string s in dimCodesBy)
            {
                dimCodesByDict.Add(s, false);
            }

            Dictionary<string, HierarchyTreeMember> hierTreeDict = defaultHierDict;
            foreach (string hierKey in hierTreeDict.Keys)
            {
                // ACCOUNT, ANALYSIS and TIME never become slicers.
                if (hierKey == "ACCOUNT" || hierKey == "ANALYSIS" || hierKey == "TIME")
                    continue;

                // Slicer-step entries always add their members; By-step entries add only when the
                // step produced a slicer rather than a By. Each dimension's members are encoded
                // into one string, paired at the same index with the dimension's DTO code.
                if ((hierTreeDict[hierKey].role == Constants.ForecastType.ForecastSlicerStep))
                {
                    Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer bookslicer = (Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer)hierTreeDict[hierKey].results;
                    lMbrCodes.Add(StringListPersistence.encode(bookslicer.Members.ToArray(), false));
                    lDimCodes.Add(hierTreeDict[hierKey].hierarchy.dimensionDTO.code);
                }
                else if (hierTreeDict[hierKey].role == Constants.ForecastType.ByStep)
                {
                    if (hierTreeDict[hierKey].results is Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer)
                    {
                        Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer bookslicer = (Com.Garretra.Quasator.OfficeIntegration.View.BookAnalyticsSlicer)hierTreeDict[hierKey].results;
                        lMbrCodes.Add(StringListPersistence.encode(bookslicer.Members.ToArray(), false));
                        lDimCodes.Add(hierTreeDict[hierKey].hierarchy.dimensionDTO.code);

                    }

                }
            }
            // Non-table dimensions follow, each with its read and write default members, keeping
            // both lists aligned.
            createOutputsFromNonTableHierarchies(out lNOTMbrCodes, out lNOTDimCodes);
            if (lNOTDimCodes != null && lNOTDimCodes.Count > 0)
                lDimCodes.AddRange(lNOTDimCodes);

            if (lNOTMbrCodes != null && lNOTMbrCodes.Count > 0)
                lMbrCodes.AddRange(lNOTMbrCodes);

            dimCodes = lDimCodes.ToArray();
            return lMbrCodes.ToArray();
        }

        private BookAnalytics createBookAnalytics(FMExcelService.AnalyticsModelRequest analyticsModelRequest)
        {
            List<BookForecastBy> lbookbys = new List<BookForecastBy>();
            List<BookAnalyticsSlicer> lbookslicers = new List<BookAnalyticsSlicer>();
            BookAnalytics bookAnalytics = null;
            Dictionary<string, HierarchyTreeMember> hierTreeDict = defaultHierDict;
            try
            {
                // Sorts step results by role: slicer steps give slicers, forecast-By steps give
                // Bys, and By steps go by the runtime type of their result. A result of the wrong
                // type fails its cast, and the catch then returns null.
                foreach (string hierKey in hierTreeDict.Keys)
                {
                    if (hierKey == "ACCOUNT" || hierKey == "ANALYSIS" || hierKey == "TIME")
                        continue;

                    if ((hierTreeDict[hierKey].role == Constants.ForecastType.ForecastSlicerStep))
                    {
                        lbookslicers.Add((BookAnalyticsSlicer)hierTreeDict[hierKey].results);
                    }
                    else if (hierTreeDict[hierKey].role == Constants.ForecastType.ForecastByStep)
                    {
                        lbookbys.Add((BookForecastBy)hierTreeDict[hierKey].results);
                    }
                    else if (hierTreeDict[hierKey].role == Constants.ForecastType.ByStep)
                    {
                        if (hierTreeDict[hierKey].results is BookAnalyticsSlicer)
                        {
                            lbookslicers.Add((BookAnalyticsSlicer)hierTreeDict[hierKey].results);
                        }
                        else if (hierTreeDict[hierKey].results is BookForecastBy)
                        {
                            lbookbys.Add((BookForecastBy)hierTreeDict[hierKey].results);

                        }
                    

                    }
                }

                // The request is wrapped for storage together with the stored process name and
                // both hierarchy code lists, which isValid compares later.
                AnalyticsModelRequestLocal amrl = new AnalyticsModelRequestLocal(analyticsModelRequest);
                bookAnalytics = new BookAnalytics(_stpName, amrl, lbookbys, lbookslicers, _tableHierarchyCodes, _nonTableHierarchyCodes);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "OpRisk Exception createBookAnalytics.");
                bookAnalytics = null;
            }
            return bookAnalytics;
        }
        public bool prepareOutput()
        {
            // When the request comes back null the previous _bookAnalytics is kept; otherwise it
            // is replaced, even by null.
            _analyticsModelRequest = createAnalyticsRequest(_formUserMode);
            if (_analyticsModelRequest == null)
            {
                Global.DebugMessage("AnalyticalRequest is null", Global.DebugMessageLevel.Warn);
                return false;
            }

            _bookAnalytics = createBookAnalytics(_analyticsModelRequest);


            if (_bookAnalytics == null)
            {
                return false;
            }
            return true;
        }

        public bool isOutputByReadyForFinish()
        {
            Dictionary<string, HierarchyTreeMember> hierTreeDict = defaultHierDict;
            // Counts By and forecast-By entries whose result is a BookForecastBy; any of them
            // without members fails at once, and the count must equal LastByIndex. For example
            // LastByIndex 2 with one filled By and one By step that produced a slicer counts 1 and
            // fails. Exceptions are traced and give false.
            int byCheckNum = _orpManager.LastByIndex;
            int byCount = 0;
            try
            {
                foreach (string hierKey in hierTreeDict.Keys)
                {
                    if (hierKey == "ACCOUNT" || hierKey == "ANALYSIS" || hierKey == "TIME")
                        continue;


                    if ((hierTreeDict[hierKey].role == Constants.ForecastType.ByStep) || hierTreeDict[hierKey].role == Constants.ForecastType.ForecastByStep)
                    {
                        if (hierTreeDict[hierKey].results is BookForecastBy)
                        {
                            byCount++;
                            Com.Garretra.Quasator.OfficeIntegration.View.BookForecastBy bookby = (Com.Garretra.Quasator.OfficeIntegration.View.BookForecastBy)hierTreeDict[hierKey].results;
                            if (bookby == null || bookby.Members == null || bookby.Members.Count < 1)
                                return false;
                        }
                    }
                }
                if (byCheckNum == byCount)
                return true;
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "OpRisk Exception isOutputByReadyForFinish.");
            }
            return false;
        }

        public bool isOutputReady()
        {
            int errorIndex;
            // Evaluated left to right and stops at the first false; prepareOutput runs first, so
            // the request and book analytics are rebuilt even when the later checks fail.
            return (prepareOutput() && isOutputByReadyForFinish() && OrpManager.validateCombinations(out errorIndex, _table, _query, defaultHierDict, true));
        }

        private void callMidTierForcast()
        {
            // Pending records are pushed before the request is built and sent.
            _appControlIntf.pushPendingRecordsForCurrentBookController();
            prepareOutput();
            FMExcelService.AnalyticsModelResponse analyticsModelResp = null;
            try
            {
                Global.DebugMessage("Calling runCustomAnalytics()", Global.DebugMessageLevel.Warn);
                FMExcelService.runCustomAnalyticsRequest runAnalyticsReq = new FMExcelService.runCustomAnalyticsRequest();
                runAnalyticsReq.analyticsModel = _analyticsModelRequest;
                analyticsModelResp = this.FmExcelService.runCustomAnalytics(runAnalyticsReq).analyticsModel;
                // An immediate failure shows the reason and still saves the request to the book;
                // otherwise polling starts with the returned request id.
                if (analyticsModelResp.resultCode == Com.Garretra.Quasator.OfficeIntegration.Model.Constants.FORECASTRESPONSE_FAILED)
                {
                    showError(analyticsModelResp);                    
                    saveAnalyticsToBook();
                    return;
                }
                createPollingThread(analyticsModelResp.requestId);
            }
            catch (Exception ex)
            {
                // Any exception shows the generic failure text and still saves the analytics to
                // the book.
                Global.TraceException(ex, "");
                GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString(Constants.OpRiskFailure_Resource_Prefix + "FMSOpRiskFailed"), ResMgr.GetString("FMSMessageBoxCaptionProduct"));
                saveAnalyticsToBook();
            }
        }

        private void createPollingThread (int requestId)
        {

            // Only one poll runs at a time: a live earlier poll thread is aborted before
            // _currentId is replaced.
            if (_pollThread != null && _pollThread.IsAlive)
            {
                _pollThread.Abort();
            }
            _currentId = requestId;
            System.Threading.ThreadStart ts = new System.Threading.ThreadStart(opRiskThreadProc);
            _pollThread = new System.Threading.Thread(ts);
            // Set to STA because the thread shows Windows Forms message boxes.
            _pollThread.SetApartmentState(System.Threading.ApartmentState.STA);
            _pollThread.Start();
        }

        private void opRiskThreadProc()
        {
            PerfTimer pt = new PerfTimer("{0} seconds to complete the forecast.");
            pt.start();
            // The form is made topmost while the submitted notice is showing, then restored.
            bool oldVal = this.TopMost;
            this.TopMost = true;
            GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskSubmitted"), null);
            this.TopMost = oldVal;
            FMExcelService.AnalyticsModelResponse analyticsModelResp = null;
            try
            {

                FMExcelService.getCustomAnalyticsStatusRequest req = new FMExcelService.getCustomAnalyticsStatusRequest();
                req.id = _currentId;
                analyticsModelResp = this.FmExcelService.getCustomAnalyticsStatus(req).analyticsModel;

                int loopCount = 0;
                // Polls until FAILED or IMPORTCOMPLETE. Waits grow: 5 seconds for the first 10
                // polls (loopCount 0 to 9), 10 seconds for the next 5 (10 to 14), then 30 seconds
                // with no upper bound, so the first 15 waits add up to 100 seconds.
                while (analyticsModelResp.resultCode != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.FORECASTRESPONSE_FAILED && analyticsModelResp.resultCode != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.FORECASTRESPONSE_IMPORTCOMPLETE)
                {
                    if (loopCount <= 9)
                    {
                        System.Threading.Thread.Sleep(5000);
                        loopCount++;
                    }
                    else if (loopCount > 9 && loopCount < 15)
                    {
                        System.Threading.Thread.Sleep(10000);
                        loopCount++;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(30000);
                    }
                    FMExcelService.getCustomAnalyticsStatusRequest reqLoop = new FMExcelService.getCustomAnalyticsStatusRequest();
                    reqLoop.id = _currentId;
                    analyticsModelResp = this.FmExcelService.getCustomAnalyticsStatus(reqLoop).analyticsModel;
                }
                pt.end();
                pt.display(Global.DebugMessageLevel.Warn, 100);
                Global.DebugMessage("Out of Loop of OpRiskThreadProc", Global.DebugMessageLevel.Warn);
            }
            catch (Exception ex)
            {
                // After an exception the last response is kept, or null if the first status call
                // failed, and the outcome is reported from it.
                Global.TraceException(ex, "Exception in the opRiskThreadProc");
            }
            finally
            {
                this.TopMost = oldVal;
            }
            // Null gives the generic failure, IMPORTCOMPLETE the completion notice, and anything
            // else (FAILED, or a non-final code left by an exception) the detailed error; the
            // analytics are saved in every case.
            if (analyticsModelResp == null)
            {
                GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString(Constants.OpRiskFailure_Resource_Prefix + "FMSOpRiskFailed"), ResMgr.GetString("FMSMessageBoxCaptionProduct"));
            }
            else if (analyticsModelResp.resultCode == Com.Garretra.Quasator.OfficeIntegration.Model.Constants.FORECASTRESPONSE_IMPORTCOMPLETE)
            {
                GARRETRA.FM.Common.AppMessageBox.Show(ResMgr.GetString("FMSOpRiskCompleted"), null);
            }
            else
            {
                showError(analyticsModelResp);                
                Global.DebugMessage("Custom Analytics failed with the following error code: " + analyticsModelResp.resultCode.ToString(), Global.DebugMessageLevel.Warn);
            }
            saveAnalyticsToBook();
        }

        private void saveAnalyticsToBook()
        {
            try
            {
                List<Analytics> al = new List<Analytics>();
                Com.Garretra.Quasator.OfficeIntegration.View.BookAnalytics bookAnalytics = _bookAnalytics;
                // A table with no saved analytics gets a new entry with id -1; an existing entry
                // has its book analytics replaced in place. Exceptions are traced, not raised.
                Analytics analytics = getBooksAnalytics(table);
                if (analytics == null)
                {
                    Analytics tempAnalytics = new Analytics(_table.name, -1, bookAnalytics);

                    if (tempAnalytics != null)
                    {
                        _table.book.addAnalytics(tempAnalytics);
                    }
                }
                else
                {
                    analytics.bookAnalytics = bookAnalytics;
                }
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Exception in the AnalyticsThreadProc saving the analysis");
            }
        }

        private void showError(Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.AnalyticsModelResponse amr)
        {
            string returnString = "";
            Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes analyticsmodelReasonCode = getAnalyticsReasonCode(amr);
            // The generic reason gives the plain failure text; any other reason appends, after
            // CRLF, the resource named by the failure prefix plus the enum name, e.g. the prefix
            // followed by CLIENT_VALIDATION_INVALID_INPUT_DATA.
            if (analyticsmodelReasonCode != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.FAILED_TO_RUN_FORECAST)
            {
                string analyticsmodelReasonCodeString = Enum.GetName(typeof(Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes), analyticsmodelReasonCode);
                returnString = ResMgr.GetString("OpRiskFailure_FMSOpRiskFailed") + Constants.Character_CRLF + ResMgr.GetString(Constants.OpRiskFailure_Resource_Prefix + analyticsmodelReasonCodeString);
            }
            else
            {
                returnString = ResMgr.GetString(Constants.OpRiskFailure_Resource_Prefix + "FMSOpRiskFailed");
            }

            Global.DebugMessage("Custom Analytics error reason is " + Enum.GetName(typeof(Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes), analyticsmodelReasonCode) + ".", Global.DebugMessageLevel.Warn);
            GARRETRA.FM.Common.AppMessageBox.Show(returnString, ResMgr.GetString("FMSMessageBoxCaptionProduct"));
        }

        public Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes getAnalyticsReasonCode(AnalyticsModelResponse anr)
        {
            Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes reasonCode;

            // Maps the server's integer failedReason onto the enum; any value not listed becomes
            // FAILED_TO_RUN_FORECAST, which showError reports as the plain failure.
            switch (anr.failedReason)
            {
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FAILED_ROW_AND_COLUMN:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FAILED_ROW_AND_COLUMN;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FAILED_GRID_ANALYTICS:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FAILED_GRID_ANALYTICS;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FORM_DEFAULT:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.AXIS_DERIVE_FORM_DEFAULT;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.MEMBER_MATCH_FAILED_ROW_AND_COLUMN:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.MEMBER_MATCH_FAILED_ROW_AND_COLUMN;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.MEMBER_MATCH_FAILED_GRID_ANALYTICS:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.CLIENT_VALIDATION_INVALID_TABLE_SIZE;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.NO_SELECTED_MEMBERS_FOUND_IN_RECORDS:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.NO_SELECTED_MEMBERS_FOUND_IN_RECORDS;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.CLIENT_VALIDATION_INVALID_INPUT_DATA:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.CLIENT_VALIDATION_INVALID_INPUT_DATA;
                    break;
                case (int)Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.CLIENT_VALIDATION_INVALID_TABLE_SIZE:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.CLIENT_VALIDATION_INVALID_TABLE_SIZE;
                    break;
                default:
                    reasonCode = Com.Garretra.Quasator.OfficeIntegration.Model.Constants.AnalyticsModelReasonCodes.FAILED_TO_RUN_FORECAST;
                    break;
            }

            return reasonCode;
        }

        private void initPromptValues()
        {
            PromptGroupInterface pgi= _pv.getPromptGroup();

            // Walks each distinct prompt name; a non-null value from initPVFromOutputs is stored,
            // and null is stored only when useNull asks for it. _pv must be set.
            System.Collections.Hashtable ht = GetAllParameters(_pv);

            PromptDefinitionInterface pd = null;

            bool useNull = false;
            foreach (string key in ht.Keys)
            {

                pd = _pv.getPromptDefinition(key, true);
                object pvRes = initPVFromOutputs(key, out useNull);

                if (pvRes != null && pd != null)
                {
                    _pv.setPromptValue(pd, pvRes);
                }

                if (pvRes == null && pd != null & useNull)
                {
                    _pv.setPromptValue(pd, pvRes);
                }

            }
        }
        private object initPVFromOutputs(string promptName, out bool useNull)
        {
            useNull = false;
            return null;
        }
        public static Analytics getBooksAnalytics(Table t)
        {

            // Null or empty analytics give null; otherwise the first entry whose tableName
            // compares equal to the table name with culture-aware CompareTo is returned.
            if (t.book.analytics != null && t.book.analytics.Length != 0)
            {


                foreach (Analytics analytics in t.book.analytics)
                {
                    if (analytics.tableName.CompareTo(t.name) == 0)
                    {
                        return analytics;
                    }
                }
            }
            return null;
        }
        private void createOutputsFromNonTableHierarchies(out List<string> lMems, out List<string> lDims)
        {
            lMems = new List<string>();
            lDims = new List<string>();

            if (_nonTableHierarchies != null && _nonTableHierarchies.Count > 0)
            {
                string readMbrCode;
                string wtMbrCode;

                foreach (Hierarchy h in _nonTableHierarchies)
                {
                    // Both defaults must exist, as their Code is read directly; each non-table
                    // dimension adds one encoded pair, read default first and write default
                    // second, plus its DTO code.
                    readMbrCode = _query.getReadDefaultMember(h.dimensionTypeId).Code;
                    wtMbrCode = _query.getWriteDefaultMember(h.dimensionTypeId).Code;
                    string[] hierMbrCodeArr = new List<string>(new string[] { readMbrCode, wtMbrCode }).ToArray();
                    lMems.Add(StringListPersistence.encode(hierMbrCodeArr, false));
                    lDims.Add(h.dimensionDTO.code);
                }


            }
        }


        private bool isOffTable(int dimTypeId)
        {
            // True when dimTypeId matches any hierarchy from getAvailableHierarchies(true); a null
            // or empty result gives false. initHierarchies sends such hierarchies to the non-table
            // lists.
            Hierarchy[] hierList = _query.getAvailableHierarchies(true);


            if (hierList != null && hierList.Length != 0)
            {
                foreach (Hierarchy h in hierList)
                {

                    if (h.dimensionTypeId == dimTypeId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #region HierarchyTreeMgmt
        /// <summary>
        /// Clears and rebuilds all four collections, so it can be called again. Only server
        /// hierarchies are included. Off-table ones go to the non-table lists, and table ones are
        /// keyed by dimension type code (the analysis role's under ANALYSIS, the name the steps look it up by).
        /// </summary>
        public void initHierarchies()
        {
            defaultHierDict.Clear();
            _nonTableHierarchies.Clear();
            _tableHierarchyCodes.Clear();
            _nonTableHierarchyCodes.Clear();
            Hierarchy[] visHierarchies = _table.getCube().getVisibleHierarchies();

            bool isOTDim = false;
            foreach (Hierarchy h in visHierarchies)
            {
                isOTDim = false;
                if (h.isServer())
                {


                    if (isOffTable(h.dimensionTypeId))
                    {

                        isOTDim = true;
                    }

                    QueryHierarchy qh = null;
                    if (_query != null)
                    {
                        qh = _query.getQueryHierarchy(h.dimensionTypeId);
                    }

                    // The member display mode defaults to Name and takes the query hierarchy's
                    // mode when the query has one for this dimension; the dimension display mode
                    // always comes from the table.
                    MetaDataEntity.DisplayMode hierarchyDispMode = MetaDataEntity.DisplayMode.Name;
                    if (qh != null)
                    {
                        hierarchyDispMode = qh.displayModeEnum;
                    }

                    HierarchyTreeMember htm = null;

                    htm = new HierarchyTreeMember(h, (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode), hierarchyDispMode);
                    if (isOTDim)
                    {
                        _nonTableHierarchies.Add(h);
                        _nonTableHierarchyCodes.Add(h.dimensionTypeCode);
                    }
                    else
                    {
                        // Keys must be unique: Add throws on a repeated dimension type code or on
                        // a second analysis-role hierarchy.
                        defaultHierDict.Add(h.dimensionTypeRole == Com.Garretra.Quasator.OfficeIntegration.Model.Constants.DimTypeRole_Analysis ? "ANALYSIS" : h.dimensionTypeCode, htm);
                        _tableHierarchyCodes.Add(h.dimensionTypeCode);
                    }

                }
            }

        }
        #endregion HierarchyTreeMgmt

        #region non-table unused
        public Hierarchy getHierarchyFromDimTypeCode(string dimensionTypeCode)
        {
            // No table gives null; otherwise the hierarchy is looked up on the table's cube by
            // dimension type code.
            if (_table == null) return null;
            return _table.getCube().getHierarchyByDimensionType(dimensionTypeCode);
        }

        public string getDimensionDisplayString(string dimensionTypeCode)
        {
            Hierarchy h = getHierarchyFromDimTypeCode(dimensionTypeCode);
            // An unknown code yields Constants.Character_Null instead of a display string.
            if (h == null) return Constants.Character_Null;
            return h.getDimensionDisplayString(_table.dimDisplayModeEnum);
        }
        #endregion

        #region override methods
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closing with OK submits the run from here, after the base handling; any other result
            // closes without submitting.
            if (DialogResult == DialogResult.OK)
            {
                callMidTierForcast();
                return;
            }
        }
        #endregion

        #region printtesting stuff
        public static promptTypes getPromptType(string sPType)
        {
            // IsDefined needs an exact-case member name; any other text, including a different
            // casing, gives UNKNOWN.
            if (Enum.IsDefined(typeof(promptTypes), sPType))
                return (promptTypes)Enum.Parse(typeof(promptTypes), sPType, true);
            else
                return promptTypes.UNKNOWN;
        }

        public static string displayPromptValues(PromptValues pv)
        {
            PromptDefinitionInterface pdi = null;
            string pDiKey, pdValue;
            StringBuilder sb = new StringBuilder("");

            try
            {
                // A null values object gives Constants.Character_Null. Each named prompt prints as
                // name = value on its own line; a value that is not a string fails the cast and
                // its line is skipped, and an outer failure returns what was built so far.
                if (pv == null) return Constants.Character_Null;
                foreach (PromptDefinitionInterface pdf in pv.getPromptGroup().getPromptDefinitions(true))
                {
                    pDiKey = pdf.getPromptName();
                    if (pDiKey != null)
                    {
                        try
                        {
                            pdi = pv.getPromptDefinition(pDiKey, true);
                            pdValue = (string)(object)pv.getPromptValue(pdi);
                            sb.Append(pDiKey + " = " + pdValue + "\r\n");
                        }
                        catch { }
                    }
                }
            }
            catch { }
            return sb.ToString();
        }
        #endregion

        #region InitializeComponents
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, then always lets the base
            // wizard release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies localized resources to the inherited buttons and the form, makes Next answer the
        /// Enter key and Cancel the Escape key, and sets AllowClose to AskIfNotFinish.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskWizard));
	        this.SuspendLayout();
	        // cancel
	        // 
	        resources.ApplyResources(this.cancel, "cancel");
	        // back
	        // 
	        resources.ApplyResources(this.back, "back");
            // next
            // 
            resources.ApplyResources(next, "next");
            this.next.Click += new System.EventHandler(this.OpRiskWizard_LoadSteps);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            // main_finish
            // 
            resources.ApplyResources(this.finish, "finish");

	        AcceptButton = next;
            AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancel;
            Name = "ForecastWizard";
            LoadSteps += new EventHandler(OpRiskWizard_LoadSteps);            
            ResumeLayout(false);
            PerformLayout();

        }
    }
        #endregion InitializeComponents
}
