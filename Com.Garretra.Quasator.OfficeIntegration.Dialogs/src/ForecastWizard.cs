/*
 * Runs a forecasting wizard over one workbook table. The constructor copies the table's query and
 * sorts the cube's server hierarchies into on-table entries and off-table defaults. It refuses to
 * open while an earlier forecast still holds the book's token, or when an off-table default member
 * is not writable, and it pre-loads any forecast settings saved in the book. On Finish,
 * createOutputs gathers each hierarchy's results into the Output* fields. On an OK close,
 * initPromptValues copies those results into the prompt group and callMidTierForcast submits the
 * request to the Excel service. A background STA thread then polls the request status, reports the
 * outcome and saves the settings back into the book's forecasts.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.garretra.prompts;
using com.garretra.prompts.definitions;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;
using AllowClose=QUASATORWizards.AllowClose;
using DebugMessageLevel=Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessageLevel;
using Hierarchy=Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy;
using Member=Com.Garretra.Quasator.OfficeIntegration.Model.Member;
using MetaDataEntity=Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity;
using ModelConstants=Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using FMExcelService=Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Wizard form whose shared state is the copied query, defaultHierDict and the Output* fields.
    /// The steps and the finish handler fill this state, and the closing handler turns it into a
    /// server request.
    /// </summary>
    public class ForecastWizard : BaseWizard
    {
        #region public properties, constructors

        /// <summary>
        /// Lookup for all user-visible text in the wizard. It is built once per process from the
        /// Translate resources embedded in this assembly.
        /// </summary>
        public static ResourceManager ResMgr = new ResourceManager
        ("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Prompt names that initPVFromOutputs recognises. It compares them with the upper-cased
        /// prompt name, so each value here must itself be upper case to ever match.
        /// </summary>
        public const string ForecastMacro_ANALYSIS_FORECAST_LOWER_MEMBER = "ANALYSIS_FORECAST_LOWER_MEMBER";
        public const string ForecastMacro_ANALYSIS_FORECAST_MEMBER = "ANALYSIS_FORECAST_MEMBER";
        public const string ForecastMacro_ANALYSIS_FORECAST_UPPER_MEMBER = "ANALYSIS_FORECAST_UPPER_MEMBER";
        public const string ForecastMacro_ANALYSIS_MEMBER_HISTORICAL = "ANALYSIS_MEMBER_HISTORICAL";
        public const string ForecastMacro_BY_VARS_DIMENSION_CODES = "BY_VARS_DIMENSION_CODES";
        public const string ForecastMacro_BY_VARS_DIMENSION_CODES0 = "BY_VARS_DIMENSION_CODES0";
        public const string ForecastMacro_BY_VARS_DIMENSION_CODES1 = "BY_VARS_DIMENSION_CODES1";
        public const string ForecastMacro_BY_VARS_DIMENSION_CODES2 = "BY_VARS_DIMENSION_CODES2";
        public const string ForecastMacro_BY_VARS_DIMENSION_CODES_COUNT = "BY_VARS_DIMENSION_CODES_COUNT";
        public const string ForecastMacro_BY_VARS_MEMBER_CODES = "BY_VARS_MEMBER_CODES";
        public const string ForecastMacro_BY_VARS_MEMBER_CODES0 = "BY_VARS_MEMBER_CODES0";
        public const string ForecastMacro_BY_VARS_MEMBER_CODES1 = "BY_VARS_MEMBER_CODES1";
        public const string ForecastMacro_BY_VARS_MEMBER_CODES2 = "BY_VARS_MEMBER_CODES2";
        public const string ForecastMacro_BY_VARS_MEMBER_CODES_COUNT = "BY_VARS_MEMBER_CODES_COUNT";
        public const string ForecastMacro_CONFIDENCE_INTERVAL = "CONFIDENCE_INTERVAL";
        public const string ForecastMacro_FORECAST_START_TIME_MEMBER_CODE = "FORECAST_START_TIME_MEMBER_CODE";
        public const string ForecastMacro_FORECAST_VARS_DIMENSION_CODE = "FORECAST_VARS_DIMENSION_CODE";
        public const string ForecastMacro_FORECAST_VARS_MEMBER_CODES = "FORECAST_VARS_MEMBER_CODES";
        public const string ForecastMacro_FORECAST_VARS_MEMBER_CODES_COUNT = "FORECAST_VARS_MEMBER_CODES_COUNT";
        public const string ForecastMacro_NUM_TIME_INTERVALS_TO_FORECAST = "NUM_TIME_INTERVALS_TO_FORECAST";
        public const string ForecastMacro_PREDICTOR_SOURCE = "PREDICTOR_SOURCE";
        public const string ForecastMacro_PREDICTOR_VARIABLES = "PREDICTOR_VARIABLES";
        public const string ForecastMacro_PREDICTOR_VARIABLES_COUNT = "PREDICTOR_VARIABLES_COUNT";
        public const string ForecastMacro_SLICER_DIM_CODES = "SLICER_DIM_CODES";
        public const string ForecastMacro_SLICER_DIM_CODES_COUNT = "SLICER_DIM_CODES_COUNT";
        public const string ForecastMacro_SLICER_MEMBER_CODES = "SLICER_MEMBER_CODES";
        public const string ForecastMacro_SLICER_MEMBER_CODES_COUNT = "SLICER_MEMBER_CODES_COUNT";
        public const string ForecastMacro_TIME_HIERARCHY_CODE = "TIME_HIERARCHY_CODE";
        public const string ForecastMacro_MODEL_CODE = "MODEL_CODE";
        public const string ForecastMacro_TIME_LEAF_LEVEL = "TIME_LEAF_LEVEL";
        public const string ForecastMacro_HISTORICAL_START_TIME_MEMBER = "HISTORICAL_START_TIME_MEMBER";
        public const string ForecastMacro_FM_FORECASTING_REPORT_FORMAT = "FM_FORECASTING_REPORT_FORMAT";
        public const string ForecastMacro_FM_FORECASTING_REPORT_LOCATION = "FM_FORECASTING_REPORT_LOCATION";
        public const string ForecastMacro_FM_FORECASTING_REPORT_NAME = "FM_FORECASTING_REPORT_NAME";

        public static string ForecastValue_PredictorSource_Future = "Choice Estimate Future Values";
        public static string ForecastValue_PredictorSource_Supplied = "Choice Use Supplied Values";
        /// <summary>
        /// Wire values for the report format. ReportFormatString returns one of these three for the
        /// FM_FORECASTING_REPORT_FORMAT prompt.
        /// </summary>
        public static string ForecastValue_ReportFormatNone = "NONE";
        public static string ForecastValue_ReportFormatShort = "SHORT";
        public static string ForecastValue_ReportFormatLong = "LONG";


        /// <summary>
        /// Results gathered by createOutputs. saveForecast stores them in the book and
        /// initPVFromOutputs reads them to fill prompts, so they are null or empty until a finish
        /// has run or createInputs has restored a saved forecast.
        /// </summary>
        internal BookForecastGlobal OutputGlobal
        {
            get { return _outputGlobal; }
            set { _outputGlobal = value; }
        }
        internal BookForecastAnalysis OutputAnalysis
        {
            get { return _outputAnalysis; }
            set { _outputAnalysis = value; }
        }
        internal BookForecastBusDriver OutputBusDriver
        {
            get { return _outputBusDriver; }
            set { _outputBusDriver = value; }
        }
        internal BookForecastTime OutputTime
        {
            get { return _outputTime; }
            set { _outputTime = value; }
        }
        internal List<BookForecastBy> OutputBy
        {
            get { return _outputBy; }
            set { _outputBy = value; }
        }
        internal List<BookForecastSlicer> OutputSlicer
        {
            get { return _outputSlicer; }
            set { _outputSlicer = value; }
        }

        /// <summary>
        /// Fetched from the server provider on every access rather than held in a field.
        /// </summary>
        private FMExcelService.FMExcelServiceInterface _fmExcelService { get { return _spi.getFMExcelService(); } }

        public Table table
        {
            get { return _table; }
            set { _table = value; }
        }
        public Com.Garretra.Quasator.OfficeIntegration.Model.Query Query
        {
            get { return _query; }
            set { _query = value; }
        }
        /// <summary>
        /// Parses the table's dimDisplayMode string into the enum, and Enum.Parse throws if the
        /// string names no member. With no table, the dimension-name mode is returned.
        /// </summary>
        public Hierarchy.DimensionDisplayMode tableDisplayMode
        {
            get
            {
                if (_table != null)
                {
                    return (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode);
                }
                else
                {
                    return Hierarchy.DimensionDisplayMode.DimensionName;
                }
            }
        }
        public DocumentManagerInterface DocumentManagerInterface
        {
            get { return _documentManagerInterface; }
            set { _documentManagerInterface = value; }
        }
        public bool IncludeConfidenceValues
        {
            get { return _includeConfidenceValues; }
            set { _includeConfidenceValues = value; }
        }

        public ReportFormatEnum ReportFormat
        {
            get { return _reportFormat; }
            set { _reportFormat = value; }
        }
        /// <summary>
        /// Maps the format enum to the wire strings: longFormat gives LONG, shortFormat gives
        /// SHORT, and any other value, including an unset field, gives NONE.
        /// </summary>
        public string ReportFormatString
        {
            get
            {
                if (_reportFormat == ReportFormatEnum.longFormat)
                {
                    return ForecastValue_ReportFormatLong;
                }
                else if (_reportFormat == ReportFormatEnum.shortFormat)
                {
                    return ForecastValue_ReportFormatShort;
                }
                else
                {
                    return ForecastValue_ReportFormatNone;
                }
            }
        }
        /// <summary>
        /// Same mapping as ReportFormatString, but it returns translated text for display instead
        /// of the wire value.
        /// </summary>
        public string ReportFormatStringLocalizable
        {
            get
            {
                if (_reportFormat == ReportFormatEnum.longFormat)
                {
                    return ResMgr.GetString("ForecastReportFormatLong");
                }
                else if (_reportFormat == ReportFormatEnum.shortFormat)
                {
                    return ResMgr.GetString("ForecastReportFormatShort");
                }
                else
                {
                    return ResMgr.GetString("ForecastReportFormatNone");
                }
            }
        }
        public string ReportLocation
        {
            get { return _reportLocation; }
            set { _reportLocation = value; }
        }
        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }
        public bool UseExistingForecastModel
        {
            get { return _useExistingForecastModel; }
            set { _useExistingForecastModel = value; }
        }
        public bool FormUserMode
        {
            get { return _formUserMode; }
            set { _formUserMode = value; }
        }
	    #endregion public properties, constructors

        #region private fields
        /// <summary>
        /// Defaults used when the book holds no saved forecast for this table. createInputs
        /// overwrites them from stored global settings, and sets _useExistingForecastModel to false
        /// when there is nothing to reuse.
        /// </summary>
        private bool _includeConfidenceValues = true;
        private string _reportLocation = "";
        private string _reportName = "";
        private bool _useExistingForecastModel = true;
        #endregion private fields

        #region private instance fields

        /// <summary>
        /// Raw prompt group XML received from the server. The constructor parses it into _pv
        /// through createPromptValues.
        /// </summary>
        private string _promptGroupXML;
        private com.garretra.prompts.PromptValues _pv;
        /// <summary>
        /// createForecastThread writes _currentForecastId before it starts the thread, and
        /// forecastThreadProc reads it for every status poll.
        /// </summary>
        private Thread _forecastThread;
        private int _currentForecastId;
        private BookForecastGlobal _outputGlobal;
        private BookForecastAnalysis _outputAnalysis;
        private BookForecastBusDriver _outputBusDriver;
        private BookForecastTime _outputTime;
        private List<BookForecastBy> _outputBy;
        private List<BookForecastSlicer> _outputSlicer;
        /// <summary>
        /// Set to the cube code by createOutputs and sent as the MODEL_CODE prompt.
        /// </summary>
        private string _outputModel;
        /// <summary>
        /// Both stay -1 when the target provider is missing. A form id above zero switches the
        /// wizard into form user mode.
        /// </summary>
        private int _formSetId = -1;
        private int _formId = -1;

        private ServerProviderInterface _spi;
        private Table _table;
        private Com.Garretra.Quasator.OfficeIntegration.Model.Query _query;
        private DocumentManagerInterface _documentManagerInterface;
        private ReportFormatEnum _reportFormat;
        private bool _formUserMode;
        private string _workbookName;
        /// <summary>
        /// Progress bar started in the constructor. It is closed by stepInitializationComplete, or
        /// by the constructor's failure paths.
        /// </summary>
        private ProgressBarWrapperIterface _pbw;
        public bool bySlicerStepBackButtonSelected;

        /// <summary>
        /// Keyed by dimension type code, with one entry per on-table hierarchy built by
        /// initHierarchies. The same dictionary is handed to ForecastTimeStep, and
        /// initHTMWithInputs and createOutputs use each entry's results.
        /// </summary>
        public Dictionary<string, HierarchyTreeMember> defaultHierDict = new Dictionary<string, HierarchyTreeMember>();
        /// <summary>
        /// Off-table hierarchies, filled by initHierarchies. Their default members are checked by
        /// validateNonTableDefaults and sent as slicers by createOutputsFromNonTableHierarchies.
        /// </summary>
        private List<Hierarchy> _nonTableHierarchies = new List<Hierarchy>();
        IApplicationController _appControlIntf;
        private System.ComponentModel.IContainer components;
        #endregion private instance fields

        /// <summary>
        /// The valid flag tells the caller whether the wizard can be shown. Every early return and
        /// the catch block set it to false, closing the progress bar first wherever it was already
        /// started.
        /// </summary>
        public ForecastWizard(Table table, string promptGroupXML, ServerProviderInterface spi, IApplicationController appControlIntf, out bool valid,
                DocumentManagerInterface documentManagerInterface, string workbookName)
        {
            valid = true;

            _table = table;
            _promptGroupXML = promptGroupXML;
            _spi = spi;
            _appControlIntf = appControlIntf;
            _documentManagerInterface = documentManagerInterface;
            _workbookName = workbookName;

            // Kept so that its providers can be copied onto the deep copy made further down.
            Query tableQuery = _table.getQuery();
            
            // Check for Forecast not mapped error condition early.
            setFormIdsAndMode();  

            // setFormIdsAndMode must run before this check, because the message chosen here
            // depends on _formUserMode.
            if (previousForecastProcessing())
            {
                // No need to create any further models
                if (_formUserMode)
                AppMessageBox.Show(ResMgr.GetString("FMSForecastUnavailablePreviousForecastForm"), null);
                else
                AppMessageBox.Show(ResMgr.GetString("FMSForecastUnavailablePreviousForecastTemplate"), null);
                valid = false;
                return;
            }

            // Shifted down to run after taking care of the error condition  above
            _query = _table.getQuery().deepCopyViaXML();
            // The XML copy is given the same cube and server providers as the table's query. The
            // progress bar below is taken from that server provider.
            _query.cubeProvider = tableQuery.cubeProvider;
            _query.serverProvider = tableQuery.serverProvider;
            if (_formUserMode == false)
            {
                foreach (QueryHierarchy qh in _query.getQueryHierarchies())
                {
                    qh.ignoreUserReadableMbrIds = true;  // the App dialogs won't work with user readable ids
                }
            }
            
            InitializeComponent();
            
            _pbw = _query.serverProvider.getProgressBarWrapper();
            try
            {
                // Closing the wizard before it finishes asks the user to confirm.
                AllowClose = AllowClose.AskIfNotFinish;
                string title = ResMgr.GetString("ForecastProgressTitle");
                string msg = ResMgr.GetString("ForecastProgressMessage");
                // The marquee bar stays up until stepInitializationComplete sees the report step
                // finish its set-up, or until a failure path below closes it.
                _pbw.StartAndShow(0, ProgressBarStyle.Marquee, 0, title, msg);
                Text = ResMgr.GetString("ForecastWizard");
                LoadSteps += new EventHandler(ForecastWizard_LoadSteps);
                // Must run before validateNonTableDefaults, which reads _nonTableHierarchies, and
                // before createInputs, which restores saved results into defaultHierDict.
                initHierarchies();
                
                Global.DebugMessage("Prompting XML received from midTier()\n" + promptGroupXML, DebugMessageLevel.Dev);
                string displayName, displayMember;
                if (validateNonTableDefaults(out displayName, out displayMember) == false)
                {
                    if (_pbw != null)
                    {
                        _pbw.StopAndClose();
                    }
                    // displayMember is null when the hierarchy has no write default, and
                    // String.Format renders it as empty text.
                    AppMessageBox.Show(String.Format(ResMgr.GetString("FMSForecastUnavailableNontableDefaults"), displayMember, displayName), null);
                    valid = false;
                    return;
                }
                
                // Restored settings are held in fields and in defaultHierDict entries; they reach
                // the prompt values only in initPromptValues on an OK close.
                createInputs();
                _pv = createPromptValues(promptGroupXML);
                if (_pv == null)
                {
                    if (_pbw != null)
                    {
                        _pbw.StopAndClose();

                    }

                        AppMessageBox.Show(ResMgr.GetString("FMSForecastUnavailablePromptGroup"), null);
                        valid = false;
                }
            }
            catch (Exception ex)
            {
                // The wizard is not usable after a failed set-up.
                Global.TraceException(ex, "Forecasting Exception initializing the wizard.");
                if (_pbw != null)
                {
                    _pbw.StopAndClose();
                }
                valid = false;
            }
        }

        /// <summary>
        /// Asks the service for the forecast token on this book's entity, under the current app
        /// type and the forecast sub-app. A token of -1 means nothing is pending and the method
        /// returns false; any other value returns true, and the constructor then refuses to open
        /// the wizard.
        /// </summary>
        private bool previousForecastProcessing()
        {
            FMExcelService.ForecastRequest request = new FMExcelService.ForecastRequest();
            string appType = CommonUtils.getAppTypeString(table.book.serverProvider.getTPI().getBudgetMode());
            getTokenRequest tokenrequest = new getTokenRequest();
            tokenrequest.appId = appType;
            tokenrequest.token = table.book.entityToken;
            tokenrequest.subAppId = ModelConstants.FORECAST_SUBAPPTYPE_STR;
            if (_fmExcelService.getToken(tokenrequest).token == -1)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks each off-table hierarchy's write default member. It returns false at the first
        /// hierarchy without a default, reporting only its name with member left null. It also
        /// returns false at the first default whose writeability is neither Writeable nor
        /// WritableRollUpMember, reporting the dimension display name and member name. With no
        /// off-table hierarchies it returns true.
        /// </summary>
        private bool validateNonTableDefaults(out string hierarchy, out string member)
        {
            hierarchy = null;
            member = null;
            if (_nonTableHierarchies != null && _nonTableHierarchies.Count > 0)
            {
                foreach (Hierarchy htm in _nonTableHierarchies)
                {
                    Member defaultMbr = _query.getWriteDefaultMember(htm.dimensionTypeId);
                    if (defaultMbr == null)
                    {
                        hierarchy = htm.Name;
                        return false;
                    }
                    ModelConstants.MemberWriteability mWritablity = _query.getMemberWriteability(htm, defaultMbr, true);
                    // WritableRollUpMember is accepted as well as Writeable. Any other writeability blocks the
                    // forecast.
                    if (mWritablity != ModelConstants.MemberWriteability.Writeable && mWritablity != ModelConstants.MemberWriteability.WritableRollUpMember)
                    {
                        hierarchy = htm.getDimensionDisplayString(Hierarchy.DimensionDisplayMode.DimensionName);
                        member = defaultMbr.Name;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Called with a step name. Only the report step's name closes the progress bar, so the bar
        /// covers set-up until that step is ready.
        /// </summary>
        public void stepInitializationComplete(string stepName)
        {
            if (stepName == Constants.ForecastReportStep)
            {
                if (_pbw != null)
                {
                    _pbw.StopAndClose();
                }
            }

        }

        #region private methods
        #region Forecasting Request Construction methods
        /// <summary>
        /// Registers the report step as the first step and the time step after it, passing the time
        /// step the shared defaultHierDict. Without a table, no steps are added.
        /// </summary>
        private void ForecastWizard_LoadSteps(object sender, EventArgs e)
        {
            if (_table == null)
            {
                return;
            }

            FirstStepName = Constants.ForecastReportStep;

            // Add the wizard steps
            ForecastReportStep step1 = new ForecastReportStep();
            AddStep(FirstStepName, step1);

            ForecastTimeStep step2 = new ForecastTimeStep(_table, defaultHierDict);
            AddStep(Constants.ForecastTimeStep, step2);

            step1.NextStep = Constants.ForecastTimeStep;
        }

        /// <summary>
        /// Each step type's OnFinish validates its own input. A false result returns early, so the
        /// dialog stays open and the outputs are not rebuilt.
        /// </summary>
        protected override void OnFinishClicked(EventArgs e)
        {
           
            if (currentStep is ForecastReportStep)
            {
                if (!((ForecastReportStep)currentStep).OnFinish())
                {
                    return;
                }
            }
            else if (currentStep is ForecastTimeStep)
            {
                if (!((ForecastTimeStep)currentStep).OnFinish())
                {
                    return;
                }
            } 
            else if (currentStep is ForecastAnalysisStep)
            {
                if (!((ForecastAnalysisStep)currentStep).OnFinish())
                {
                    return;
                }
            } 
            else if (currentStep is ForecastBusinessDriverStep)
            {
                if (!((ForecastBusinessDriverStep)currentStep).OnFinish())
                {
                    return;
                }
            }
            else if (currentStep is ForecastBySlicerStep)
            {
                if (!((ForecastBySlicerStep)currentStep).OnFinish())
                {
                    return;
                }
            }

            // Outputs are rebuilt only after the current step has accepted its input, and before
            // the base class finishes the dialog.
            createOutputs();


            base.OnFinishClicked(e);
        }

        /// <summary>
        /// Reads the form set and form ids from the target provider. A form id above zero turns on
        /// form user mode; otherwise the mode keeps its current value.
        /// </summary>
        private void setFormIdsAndMode()
        {
            TargetProviderInterface tpi = _table.book.serverProvider.getTPI();

            if (tpi != null)
            {
                _formSetId = tpi.getFormSetId();
                _formId = tpi.getFormId();
            }

            if (_formId > 0)
            {
                _formUserMode = true;
            }
        }

        /// <summary>
        /// Parses the prompt group XML as UTF-8 and wraps the group in prompt values. A parse
        /// failure is traced and null is returned, which the constructor treats as an unusable
        /// wizard.
        /// </summary>
        public static com.garretra.prompts.PromptValues createPromptValues(string pgXML)
        {
            PromptGroup pg = null;
            try
            {
                pg = (PromptGroup)PromptUtil.newObjectFromXML(new MemoryStream(Encoding.UTF8.GetBytes(pgXML)), null, null);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Forecasting Exception creating Start Prompt Group.");
                if (pg == null)
                {
                    return null;
                }
            }

            return new com.garretra.prompts.PromptValues(pg);
        }

        /// <summary>
        /// Returns all parameters from the prompt group and its subgroups. 
        /// </summary>
        public static Hashtable GetAllParameters(com.garretra.prompts.PromptValuesInterface pg)
        {
            Hashtable parameters = new Hashtable();

            foreach (PromptDefinitionInterface prompt in pg.getPromptGroup().getPromptDefinitions(true))
            {
                string promptName = prompt.getPromptName();
                if (promptName == null)
                    promptName = String.Empty;
                Trace.WriteLine(" promptName is " + promptName);
                if (!(parameters.Contains(promptName)))
                {
                    parameters.Add(promptName, prompt);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Builds the service request from the wizard fields and the table. It returns null when
        /// data protection cannot be set on the midtier.
        /// </summary>
        private ForecastRequest createForecastRequest(bool formUserMode, string forecastXMLParams)
        {
            // Form user mode sends request type 2; template mode sends request type 1.
            int requestType_FORECAST_TEMPLATE = 1;
            int requestType_CONVERT_TEMPLATE_TO_FORM = 2;

            ForecastRequest oForecastRequest = new ForecastRequest();
            if (formUserMode)
            {
                oForecastRequest.requestType = requestType_CONVERT_TEMPLATE_TO_FORM;
            }
            else
            {
                oForecastRequest.requestType = requestType_FORECAST_TEMPLATE;
            }

            // Protection information is read before the midtier call, and then converted into the
            // request's data protection query.
            DataProtectionInfo dpi = _table.getProtectionInformation(-1);

            List<string> tableNames = new List<string>();
            tableNames.Add(_table.name);
            // On failure, callMidTierForcast sees null and stops without calling the forecast
            // service or showing a message.
            if (!_table.book.setDataProtectionInfoInMidtierIfNeeded(tableNames))
            {
                Global.DebugMessage("Could not create forecast request due to not being able to set token information on the midtier.", DebugMessageLevel.Info);
                return null;
            }
            
            // Populate 
            int vCubeId = _table.getCube().Id;
            oForecastRequest.applyVCDeltaLogic = _table.nonTimeRollUpWritable;
            oForecastRequest.clientTableId = _table.name;
            oForecastRequest.forecastPromptValuesXML = forecastXMLParams;
            oForecastRequest.formId = _formId;
            oForecastRequest.formsetId = _formSetId;
            oForecastRequest.includeUpperAndLower = _includeConfidenceValues;
            oForecastRequest.lockToken = _table.book.entityToken;
            oForecastRequest.useExistingForecastModel = _useExistingForecastModel;
            oForecastRequest.vCubeId = vCubeId;
            oForecastRequest.dataProtectionQuery = dpi.convertToDPQ();

            // Logging only. Any failure while building these strings is swallowed so that it
            // cannot block the request.
            try
            {
                Global.DebugMessage("ForecastRequest applyVCDeltaLogic is \n" + oForecastRequest.applyVCDeltaLogic, DebugMessageLevel.Dev);
                Global.DebugMessage("ForecastRequest includeUpperAndLower is \n" + oForecastRequest.includeUpperAndLower, DebugMessageLevel.Dev);
                Global.DebugMessage("ForecastRequest useExistingForecastModel is \n" + oForecastRequest.useExistingForecastModel, DebugMessageLevel.Dev);
                Global.DebugMessage("ForecastRequest clientTable is \n" + oForecastRequest.clientTableId, DebugMessageLevel.Dev);
                Global.DebugMessage("ForecastRequest formsetId, formId, lockToken, and vcubeId are \n" + oForecastRequest.formsetId + "\r\n" + oForecastRequest.formId + "\r\n" + oForecastRequest.lockToken + "\r\n" + oForecastRequest.vCubeId + "\r\n", DebugMessageLevel.Dev);
            }
            catch
            { }
            return oForecastRequest;
        }

        /// <summary>
        /// Serializes the filled prompt values, submits the forecast and hands the accepted request
        /// id to the polling thread.
        /// </summary>
        private void callMidTierForcast()
        {
            // Pending records are pushed first, so the server forecasts against the user's latest
            // edits.
            _appControlIntf.pushPendingRecordsForCurrentBookController();
            string forecastXMLParams = XmlUtil.promptModelToPrettyString(_pv);
            Global.DebugMessage("Prompting XML sending to runForecasting()\n" + forecastXMLParams, DebugMessageLevel.Dev);
            ForecastResponse forecastResponse = null;
            ForecastRequest forecastRequest = null;
            
            forecastRequest = createForecastRequest(_formUserMode, forecastXMLParams);
            if (forecastRequest == null)
            {
                Global.DebugMessage("ForecastRequest is null", DebugMessageLevel.Dev);
                return;
            }
            
            try
            {
                Global.DebugMessage("Calling runForecasting()", DebugMessageLevel.Dev);

                FMExcelService.runForecastingRequest request = new FMExcelService.runForecastingRequest();
                request.request = forecastRequest;
                forecastResponse = _fmExcelService.runForecasting(request).forecastResponse;

                // On an immediate failure, the reason is shown and the settings are still saved
                // into the book, so the next run starts from them.
                if (forecastResponse.resultCode == ModelConstants.FORECASTRESPONSE_FAILED)
                {
                    // call display MessageBox that includes the failure reason
                    showForecastError(forecastResponse);
                    saveForecast();
                    return;
                }
               
                // Acceptance is not completion; the outcome is reported by forecastThreadProc.
                createForecastThread(forecastResponse.requestId);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "");
                AppMessageBox.Show(ResMgr.GetString(Constants.ForecastFailure_Resource_Prefix + "FMSForecastFailed"), ResMgr.GetString("FMSMessageBoxCaptionProduct"));
                saveForecast();
            }
        }

        /// <summary>
        /// Aborts a poller that is still running before replacing it, so only one thread polls at a
        /// time and _currentForecastId always belongs to the live thread.
        /// </summary>
        private void createForecastThread(int requestId)
        {
            if (_forecastThread != null && _forecastThread.IsAlive)
                _forecastThread.Abort();

            _currentForecastId = requestId;
            ThreadStart forecastThreadStart = new ThreadStart(forecastThreadProc);
            _forecastThread = new Thread(forecastThreadStart);
            // The thread is set to a single-threaded apartment, since it shows message boxes.
            _forecastThread.SetApartmentState(ApartmentState.STA);
            _forecastThread.Start();
        }

        /// <summary>
        /// Shows the submitted notice, then polls the request status until it reads import-complete
        /// or failed. It then reports the outcome and saves the settings.
        /// </summary>
        private void forecastThreadProc()
        {
            PerfTimer timer = new PerfTimer("{0} seconds to complete the forecast.");
            timer.start();
            

            // TopMost is raised only while the submitted notice shows, and it is restored again in
            // the finally block.
            bool topMost = TopMost;

            // MessageBox blocking the forecast execution seems to be acceptible, since any 
            // subsequent forecast will likely cause conflicts in the midTier.  If this needs
            // to be changed later, we can make it a modeless box via a new interface.
            TopMost = true;
            AppMessageBox.Show(ResMgr.GetString("FMSForecastSubmitted"), null);
            TopMost = topMost;
            ForecastResponse forecastResponse = null;
            
            try
            {
                FMExcelService.getForecastingStatusRequest request = new FMExcelService.getForecastingStatusRequest();
                request.requestId = _currentForecastId;

                forecastResponse = _fmExcelService.getForecastingStatus(request).forecastResponse;

                // Polling backs off. count 0 to 9 waits 5 seconds (50 seconds in all), count 10 to
                // 14 waits 10 seconds (another 50), and from count 15 every wait is 30 seconds
                // with no limit.
                int count = 0;
                while ((forecastResponse.resultCode != ModelConstants.FORECASTRESPONSE_FAILED) &&
                        (forecastResponse.resultCode != ModelConstants.FORECASTRESPONSE_IMPORTCOMPLETE))
                {
                    if (count <= 9)
                    {
                        Thread.Sleep(5000);
                        count++;
                    }
                    else if (count > 9 && count < 15)
                    {
                        Thread.Sleep(10000);
                        count++;
                    }
                    else
                    {
                        Thread.Sleep(30000);
                    }

                    request = new FMExcelService.getForecastingStatusRequest();
                    request.requestId = _currentForecastId;
                    forecastResponse = _fmExcelService.getForecastingStatus(request).forecastResponse;
                }
                timer.end();
                timer.display(DebugMessageLevel.Dev, 100L);
                Global.DebugMessage("Out of Loop of forecastThreadProc", DebugMessageLevel.Dev);
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Exception in the forecastThreadProc");
            }
            finally
            {
                TopMost = topMost;
            }
            


            // forecastResponse is still null only when the first status call threw. If a later
            // poll throws, the last response received is used and falls to the error branch.
            if (forecastResponse == null)
            {
                AppMessageBox.Show(ResMgr.GetString(Constants.ForecastFailure_Resource_Prefix + "FMSForecastFailed"), ResMgr.GetString("FMSMessageBoxCaptionProduct"));
            }
            else if (forecastResponse.resultCode == ModelConstants.FORECASTRESPONSE_IMPORTCOMPLETE)
            {
                    AppMessageBox.Show(ResMgr.GetString("FMSForecastCompleted"), null);
            }
            else
            {
                showForecastError(forecastResponse);
                Global.DebugMessage("Forecast Failed with the following error code: " + forecastResponse.resultCode, DebugMessageLevel.Dev);
            }
            // Runs for every outcome, including a failure.
            saveForecast();
        }

        /// <summary>
        /// Stores the current Output* fields as a BookForecast on the book. Any exception is traced
        /// and not rethrown.
        /// </summary>
        private void saveForecast()
        {
            try
            {
                List<Forecast> forecasts = new List<Forecast>();
                BookForecast bookForecast = new BookForecast(_outputGlobal, _outputAnalysis, _outputBusDriver, _outputBy, _outputSlicer, _outputTime);
                Forecast forecast = getBooksForecast(table);
                if (forecast == null)
                {
                    // A new entry gets id -1 and is appended to a rebuilt copy of the book's
                    // forecasts array. An existing entry has only the slot for the current mode
                    // replaced, which keeps template settings and user-form settings apart.
                    Forecast newForecast = new Forecast(table.name, -1, bookForecast, _formUserMode);
                    if (table.book.forecasts != null && table.book.forecasts.Length > 0)
                    {
                        foreach (Forecast temp in table.book.forecasts)
                        {
                            forecasts.Add(temp);
                        }
                    }
                    forecasts.Add(newForecast);
                    table.book.forecasts = forecasts.ToArray();

                }
                else
                {
                    if (_formUserMode == false)
                    {
                        forecast.formTemplateForecast = bookForecast;
                    }
                    else
                    {
                        forecast.userFormForecast = bookForecast;
                    }
                }
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Exception in the forecastThreadProc saving the forecast");
            }
        }


 
        /// <summary>
        /// A specific reason shows the general failure text, a line break, then the resource named
        /// by the prefix plus the reason's enum name. The general reason shows only the prefixed
        /// generic text.
        /// </summary>
        private void showForecastError(ForecastResponse fr)
        {
            string messageString = "";

            ModelConstants.ForecastReasonCodes reasonFailure = getForecastReasonCode(fr);
            if (reasonFailure != ModelConstants.ForecastReasonCodes.FMS_GENERAL_FORECAST_FAILURE)
            {
                string enumName = Enum.GetName(typeof(ModelConstants.ForecastReasonCodes), reasonFailure);
                messageString = ResMgr.GetString("ForecastFailure_FMSForecastFailed") + Constants.Character_CRLF + ResMgr.GetString(Constants.ForecastFailure_Resource_Prefix + enumName);
            }
            else
            {
                messageString = ResMgr.GetString(Constants.ForecastFailure_Resource_Prefix + "FMSForecastFailed");
            }

            Global.DebugMessage("Forecast error reason is " + Enum.GetName(typeof(ModelConstants.ForecastReasonCodes), reasonFailure) + ".", DebugMessageLevel.Dev);

            // Show MessageBox
            AppMessageBox.Show(messageString, ResMgr.GetString("FMSMessageBoxCaptionProduct"));
        }

        /// <summary>
        /// Converts the response's integer failure reason into the enum. Any value without a case
        /// maps to FMS_GENERAL_FORECAST_FAILURE.
        /// </summary>
        public ModelConstants.ForecastReasonCodes getForecastReasonCode(ForecastResponse fr)
        {
            switch (fr.failedReason)
            {
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_NO_ENOUGH_HISTORY:
                    return ModelConstants.ForecastReasonCodes.FORECAST_NO_ENOUGH_HISTORY;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_INSUFFICIENT_TIME_RO_TARGET:
                    return ModelConstants.ForecastReasonCodes.FORECAST_INSUFFICIENT_TIME_RO_TARGET;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_DEPENDENT_VAR_MISSING:
                    return ModelConstants.ForecastReasonCodes.FORECAST_DEPENDENT_VAR_MISSING;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_INDEPENDENT_VAR_MISSING:
                    return ModelConstants.ForecastReasonCodes.FORECAST_INDEPENDENT_VAR_MISSING;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_MULTIDIMENSIONAL_BY:
                    return ModelConstants.ForecastReasonCodes.FORECAST_MULTIDIMENSIONAL_BY;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_MULTIDIMENSIONAL_SLICER:
                    return ModelConstants.ForecastReasonCodes.FORECAST_MULTIDIMENSIONAL_SLICER;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_OVERLAP_SLICER:
                    return ModelConstants.ForecastReasonCodes.FORECAST_OVERLAP_SLICER;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_UNEXPECTED_INTERVALS_MISSING:
                    return ModelConstants.ForecastReasonCodes.FORECAST_INSUFFICIENT_LEVEL_ACCESS;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_NO_PREDICTORS_VALUES:
                    return ModelConstants.ForecastReasonCodes.FORECAST_NO_PREDICTORS_VALUES;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_PREDICTOR_VALUES_MISSING:
                    return ModelConstants.ForecastReasonCodes.FORECAST_PREDICTOR_VALUES_MISSING;
                case (int)ModelConstants.ForecastReasonCodes.FORECAST_INSUFFICIENT_LEVEL_ACCESS:
                    return ModelConstants.ForecastReasonCodes.FORECAST_INSUFFICIENT_LEVEL_ACCESS;
                default:
                    return ModelConstants.ForecastReasonCodes.FMS_GENERAL_FORECAST_FAILURE;
            }
        }

        /// <summary>
        /// Fills every prompt, subgroups included, from the outputs built on Finish. It runs only
        /// on an OK close, just before the request is sent.
        /// </summary>
        private void initPromptValues()
        {
            com.garretra.prompts.groups.PromptGroupInterface pg = _pv.getPromptGroup();

            Hashtable parameters = GetAllParameters(_pv);
            com.garretra.prompts.definitions.PromptDefinitionInterface pd = null;
            bool useNull;

            foreach (string pName in parameters.Keys)
            {
                pd = _pv.getPromptDefinition(pName, true);
                object pv = initPVFromOutputs(pName, out useNull);

                if (pv != null && pd != null)
                {
                    _pv.setPromptValue(pd, pv);
                }

                // A null value is written only when initPVFromOutputs asks for it through useNull,
                // which happens for PREDICTOR_VARIABLES with no predictors. Other nulls, such as
                // unknown prompt names, keep the prompt's existing value.
                if (pv == null && pd != null)
                {
                    if (useNull)
                    {
                        _pv.setPromptValue(pd, pv);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value for one prompt, matched case-insensitively by upper-casing the name.
        /// It returns null for names not listed.
        /// </summary>
        private object initPVFromOutputs(string promptName, out bool useNull)
        {
            useNull = false;
            List<string> list;
            string promptName2 = promptName.ToUpper();
            switch (promptName2)
            {
                case ForecastMacro_ANALYSIS_FORECAST_LOWER_MEMBER:
                    // A single member is sent as a one-element string list encoded by
                    // StringListPersistence. Multi-valued prompts return a List<string> holding
                    // one encoded entry per dimension or member.
                    return StringListPersistence.encode(new string[] { _outputAnalysis.LowerConfidenceMember }, false);

                case ForecastMacro_ANALYSIS_FORECAST_MEMBER:
                    return StringListPersistence.encode(new string[] { _outputAnalysis.ForecastMember }, false);

                case ForecastMacro_ANALYSIS_FORECAST_UPPER_MEMBER:
                    return StringListPersistence.encode(new string[] { _outputAnalysis.UpperConfidenceMember }, false);

                case ForecastMacro_ANALYSIS_MEMBER_HISTORICAL:
                    return StringListPersistence.encode(new string[] { _outputAnalysis.HistoricalMember }, false);

                // One entry per By output, in the order createOutputs added them. Both By count
                // prompts report that same list length.
                case ForecastMacro_BY_VARS_DIMENSION_CODES:
                    list = new List<string>();
                    foreach (BookForecastBy bFCBy in _outputBy)
                    {
                        list.Add(StringListPersistence.encode(new string[] { bFCBy.getDimensionCode(_table) }, false));
                    }
                    return list;

                case ForecastMacro_BY_VARS_DIMENSION_CODES_COUNT:
                    return _outputBy.Count;

                case ForecastMacro_BY_VARS_MEMBER_CODES:
                    list = new List<string>();
                    foreach (BookForecastBy bFCBy in _outputBy)
                    {
                        string[] membCodes = bFCBy.Members.ToArray();
                        list.Add(StringListPersistence.encode(membCodes, false));
                    }
                    return list;

                case ForecastMacro_BY_VARS_MEMBER_CODES_COUNT:
                    return _outputBy.Count;

                case ForecastMacro_CONFIDENCE_INTERVAL:
                    return _outputAnalysis.Confidence;

                case ForecastMacro_FORECAST_START_TIME_MEMBER_CODE:
                    return StringListPersistence.encode(new string[] { _outputTime.StartMember }, false);

                case ForecastMacro_HISTORICAL_START_TIME_MEMBER:
                    return StringListPersistence.encode(new string[] { _outputTime.HistoricalStartMember }, false);

                case ForecastMacro_FORECAST_VARS_DIMENSION_CODE:
                    return StringListPersistence.encode(new string[] { _outputBusDriver.getDimensionCode(_table) }, false);

                case ForecastMacro_FORECAST_VARS_MEMBER_CODES:
                    list = new List<string>();
                    foreach (string tmpStr in _outputBusDriver.ForecastMembers)
                    {
                        list.Add(StringListPersistence.encode(new string[] { tmpStr }, false));
                    }
                    return list;

                case ForecastMacro_FORECAST_VARS_MEMBER_CODES_COUNT:
                    return _outputBusDriver.ForecastMembers.Count;

                case ForecastMacro_NUM_TIME_INTERVALS_TO_FORECAST:
                    return _outputTime.Intervals;

                case ForecastMacro_PREDICTOR_SOURCE:
                    return StringListPersistence.encode(new string[] { _outputBusDriver.Datasource }, false);

                // An empty or missing predictor list sets useNull, so the prompt is cleared rather
                // than left at an older value. The count prompt below then sends 0.
                case ForecastMacro_PREDICTOR_VARIABLES:
                    list = new List<string>();
                    if (_outputBusDriver.PredictorMembers == null || _outputBusDriver.PredictorMembers.Count < 1)
                    {
                        useNull = true;
                        return null;
                    }
                    foreach (string tmpStr in _outputBusDriver.PredictorMembers)
                    {
                        list.Add(StringListPersistence.encode(new string[] { tmpStr }, false));
                    }
                    return list;

                case ForecastMacro_PREDICTOR_VARIABLES_COUNT:
                    if (_outputBusDriver.PredictorMembers == null || _outputBusDriver.PredictorMembers.Count < 1)
                    {
                        return 0;
                    }
                    return _outputBusDriver.PredictorMembers.Count;

                case ForecastMacro_SLICER_DIM_CODES:
                    list = new List<string>();
                    foreach (BookForecastSlicer bFCSlicer in _outputSlicer)
                    {
                        list.Add(StringListPersistence.encode(new string[] { bFCSlicer.getDimensionCode(_table) }, false));
                    }
                    return list;

                case ForecastMacro_SLICER_DIM_CODES_COUNT:
                    return _outputSlicer.Count;

                case ForecastMacro_SLICER_MEMBER_CODES:
                    list = new List<string>();
                    foreach (BookForecastSlicer bFCSlicer in _outputSlicer)
                    {
                        string[] slicerMembCodes = bFCSlicer.Members.ToArray();
                        list.Add(StringListPersistence.encode(slicerMembCodes, false));
                    }
                    return list;

                case ForecastMacro_SLICER_MEMBER_CODES_COUNT:
                    return _outputSlicer.Count;

                case ForecastMacro_TIME_HIERARCHY_CODE:
                    return StringListPersistence.encode(new string[] { _outputTime.getDimensionCode(_table) }, false);

                case ForecastMacro_MODEL_CODE:
                    return StringListPersistence.encode(new string[] { _outputModel }, false);
                case ForecastMacro_FM_FORECASTING_REPORT_FORMAT:
                    return ReportFormatString;
                case ForecastMacro_FM_FORECASTING_REPORT_NAME:
                    // The report name gets the file ending expected by the report step before it
                    // is sent. The step must already be registered, which ForecastWizard_LoadSteps
                    // does.
                    ForecastReportStep createForecastPage = (ForecastReportStep)GetStep(Constants.ForecastReportStep);
                    string rn = ReportName;
                    createForecastPage.appendCorrectFileEnding(ref rn);
                    return rn;
                case ForecastMacro_FM_FORECASTING_REPORT_LOCATION:
                    return ReportLocation;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the first saved forecast whose table name equals the table's name. It returns
        /// null when the book has none.
        /// </summary>
        public static Forecast getBooksForecast(Table t)
        {
            if (t.book.forecasts != null && t.book.forecasts.Length > 0)
            {
                foreach (Forecast forecast in t.book.forecasts)
                {
                    if (forecast.forecastTableName.CompareTo(t.name) == 0)
                    {
                        return forecast;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Create the outputs special case for any hierarchies that are not on the table that need
        /// their defaults set.
        /// </summary>
        private void createOutputsFromNonTableHierarchies()
        {

            if (_nonTableHierarchies != null && _nonTableHierarchies.Count > 0)
            {
                string readCode, writeCode;
                foreach (Hierarchy offTableHtm in _nonTableHierarchies)
                {
                    // Each off-table hierarchy becomes a slicer carrying two codes, read default
                    // then write default, such as [R, W].
                    readCode = _query.getReadDefaultMember(offTableHtm.dimensionTypeId).Code;
                    writeCode = _query.getWriteDefaultMember(offTableHtm.dimensionTypeId).Code;
                    List<string> memberCodes = new List<string>();
                    // NOTE: Always send the read member first and the write member second for OffTable attributes
                    memberCodes.Add(readCode);
                    memberCodes.Add(writeCode);
                    // These slicers are appended after any slicers restored from defaultHierDict,
                    // so createOutputs must have reset _outputSlicer beforehand.
                    _outputSlicer.Add(new BookForecastSlicer(offTableHtm.dimensionTypeCode, MetaDataEntity.DisplayMode.Code, memberCodes, null));
                }
            }
        }

        /// <summary>
        /// Returns true when the dimension type id appears in the query's
        /// getAvailableHierarchies(true) list; otherwise, or when that list is empty, it returns
        /// false.
        /// </summary>
        private bool isOffTable(int dimTypeId)
        {
            Hierarchy[] offTableAttributes = _query.getAvailableHierarchies(true);
            // If not part of table heirarchies
            if (offTableAttributes != null && offTableAttributes.Length > 0)
            {
                foreach (Hierarchy htm in offTableAttributes)
                {
                    if (htm.dimensionTypeId == dimTypeId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Builds the wizard's view of the cube. Only server hierarchies are kept, and those whose
        /// role is in the excluded list are skipped. Off-table hierarchies go to
        /// _nonTableHierarchies; the rest go to defaultHierDict with the table's display mode and
        /// the query hierarchy's display mode, which defaults to Code.
        /// </summary>
        private void initHierarchies()
        {
            Hierarchy[] hierarchies = _table.getCube().getVisibleHierarchies();
            // Hierarchies whose dimensionTypeRole is in this list are left out of both
            // collections.
            ArrayList removedHierarchies = new ArrayList(new int[] {
                18,
                5,
                              });
            bool offTable = false;
            foreach (Hierarchy htm in hierarchies)
            {
                offTable = false;
                if (htm.isServer() && !removedHierarchies.Contains(htm.dimensionTypeRole))
                {
                    if (isOffTable(htm.dimensionTypeId))
                    {
                        // A role-3 hierarchy found by isOffTable is still treated as on the table.
                        if (htm.dimensionTypeRole == 3)
                        {
                            offTable = false;
                        }
                        else
                        {
                            offTable = true;
                        }
                    }
                    QueryHierarchy tempQH = null;
                    if (_query != null)
                    {
                        tempQH = _query.getQueryHierarchy(htm.dimensionTypeId);
                    }
                    MetaDataEntity.DisplayMode tempDisplayMode = MetaDataEntity.DisplayMode.Code;
                    if (tempQH != null)
                    {
                        tempDisplayMode = tempQH.displayModeEnum;
                    }
                    HierarchyTreeMember tempHTMr = null;
                    tempHTMr = new HierarchyTreeMember(htm,
                                        (Hierarchy.DimensionDisplayMode)Enum.Parse(
                                            typeof(Hierarchy.DimensionDisplayMode), _table.dimDisplayMode),
                                        tempDisplayMode);

                    if (offTable)
                    {
                        _nonTableHierarchies.Add(htm);
                    }
                    else
                    {
                        // Dictionary.Add throws on a repeated dimension type code. In the
                        // constructor, that exception lands in the catch block and marks the
                        // wizard invalid.
                        defaultHierDict.Add(htm.dimensionTypeCode, tempHTMr);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the cube hierarchy for a dimension type code, and returns null when there is no
        /// table.
        /// </summary>
        public Hierarchy getHierarchyFromDimTypeCode(string dimensionTypeCode)
        {
            if (_table == null)
            {
                return null;
            }

            return _table.getCube().getHierarchyByDimensionType(dimensionTypeCode);
        }

        /// <summary>
        /// Returns Constants.Character_Null when no hierarchy matches; otherwise it returns the
        /// display string in the table's display mode.
        /// </summary>
        public string getDimensionDisplayString(string dimensionTypeCode)
        {
            Hierarchy hierarchy = getHierarchyFromDimTypeCode(dimensionTypeCode);
            if (hierarchy == null)
            {
                return Constants.Character_Null;
            }

            return hierarchy.getDimensionDisplayString(_table.dimDisplayModeEnum);

        }
        /// <summary>
        /// Resets all outputs, then fills them from every defaultHierDict entry and from the
        /// off-table defaults. It is called on Finish, and by createInputs when a saved forecast is
        /// fully reusable.
        /// </summary>
        public void createOutputs()
        {
            _outputGlobal = null;
            _outputAnalysis = null;
            _outputBusDriver = null;
            _outputBy = new List<BookForecastBy>();
            _outputSlicer = new List<BookForecastSlicer>();
            _outputTime = null;
            _outputModel = _table.getCube().Code;

            // Built from the current fields, and replaced if any entry holds a BookForecastGlobal.
            _outputGlobal = new BookForecastGlobal(_includeConfidenceValues, _useExistingForecastModel, _reportFormat, _reportLocation, _reportName);
            foreach (string dimTypeCode in defaultHierDict.Keys)
            {
                HierarchyTreeMember outputValue = defaultHierDict[dimTypeCode];
                createIndividualOutput(outputValue);
            }
            createOutputsFromNonTableHierarchies();
        }

        /// <summary>
        /// Routes an entry's results by type. Single outputs take the last matching entry, By and
        /// slicer results accumulate, and null or other types are ignored.
        /// </summary>
        private void createIndividualOutput(HierarchyTreeMember htm)
        {
            if (htm.results is BookForecastGlobal)
            {
                _outputGlobal = (BookForecastGlobal)htm.results;
                return;
            }
            if (htm.results is BookForecastAnalysis)
            {
                _outputAnalysis = (BookForecastAnalysis)htm.results;
                return;
            }
            if (htm.results is BookForecastTime)
            {
                _outputTime = (BookForecastTime)htm.results;
                return;
            }
            if (htm.results is BookForecastBusDriver)
            {
                _outputBusDriver = (BookForecastBusDriver)htm.results;
                return;
            }
            if (htm.results is BookForecastBy)
            {
                _outputBy.Add((BookForecastBy)htm.results);
                return;
            }
            if (htm.results is BookForecastSlicer)
            {
                _outputSlicer.Add((BookForecastSlicer)htm.results);
                return;
            }
        }
        #endregion
        #region create forecast wizard inputs

        /// <summary>
        /// Restores the wizard from the forecast saved for this table. It sets fields, stores
        /// accepted parts in defaultHierDict entries, and enables or disables Finish depending on
        /// whether every part is reusable.
        /// </summary>
        private void createInputs()
        {
            initReportName();

            Forecast currentForecast = ForecastWizard.getBooksForecast(this.table);

            if (currentForecast == null)
            {
                _useExistingForecastModel = false;
                return;
            }

            BookForecast bookForecast;

            bool isUsingForecastFormTemplateSettings = false;
            // Form user mode prefers its own saved settings and falls back to the template's.
            // Template mode uses only the template's settings.
            if (_formUserMode)
            {
                if (currentForecast.userFormForecast != null)
                {
                    bookForecast = currentForecast.userFormForecast;
                }
                else
                {
                    bookForecast = currentForecast.formTemplateForecast;
                    isUsingForecastFormTemplateSettings = true;
                }
            }
            else
            {
                bookForecast = currentForecast.formTemplateForecast;
            }

            if (bookForecast == null)
            {
                _useExistingForecastModel = false;
                return;
            }


            // Finish is enabled first; any part that fails in initHTMWithInputs disables it again.
            bool createModel = true;
            enableFinishButton();
            if (_formUserMode)
            {
                _useExistingForecastModel = true;
            }
            else
            {
                _useExistingForecastModel = true;
            }
            if (bookForecast.bfGlobal != null)
            {
                _includeConfidenceValues = bookForecast.bfGlobal.IncludeConfidenceValues;
                _reportLocation = bookForecast.bfGlobal.ReportLocation;
                // When falling back to the template's settings, the template's report name is not
                // taken, so the name derived from this workbook stays.
                if (!isUsingForecastFormTemplateSettings)
                {
                    _reportName = bookForecast.bfGlobal.ReportName;
                }

                _reportFormat = bookForecast.bfGlobal.ReportFormat;
            }
            if (string.IsNullOrEmpty(_reportName))
            {
                initReportName();
            }

            string dimTypeCd = bookForecast.bfTime.DimTypeCode;
            // Each part is tried even after an earlier one fails. The ternary keeps createModel
            // false once any restore fails, so true, false, true gives false.
            createModel = initHTMWithInputs(dimTypeCd, bookForecast.bfTime) ? createModel : false;
            dimTypeCd = bookForecast.bfAnalysis.DimTypeCode;
            createModel = initHTMWithInputs(dimTypeCd, bookForecast.bfAnalysis) ? createModel : false;
            dimTypeCd = bookForecast.bfBusDriver.DimTypeCode;
            createModel = initHTMWithInputs(dimTypeCd, bookForecast.bfBusDriver) ? createModel : false;

            // Template mode makes restored By and slicer query hierarchies ignore user-readable
            // member ids, matching the copied query set up in the constructor.
            bool queryReadOnly = false;

            if (this._formUserMode == false)
            {
                queryReadOnly = true;  // the App dialogs won't work with user readable ids
            }


            if (bookForecast.bfBys != null && bookForecast.bfBys.Count > 0)
            {
                foreach (BookForecastBy byModel in bookForecast.bfBys)
                {
                    dimTypeCd = byModel.DimTypeCode;
                    if (byModel.QHierarchy != null)
                    {
                        byModel.QHierarchy.ignoreUserReadableMbrIds = queryReadOnly;
                    }

                    createModel = initHTMWithInputs(dimTypeCd, byModel) ? createModel : false;
                }
            }
            if (bookForecast.bfSlicers != null && bookForecast.bfSlicers.Count > 0)
            {
                foreach (BookForecastSlicer byModel in bookForecast.bfSlicers)
                {
                    dimTypeCd = byModel.DimTypeCode;
                    if (byModel.QHierarchy != null)
                    {
                        byModel.QHierarchy.ignoreUserReadableMbrIds = queryReadOnly;
                    }

                    createModel = initHTMWithInputs(dimTypeCd, byModel) ? createModel : false;
                }
            }

            // Outputs are built from the restored parts only when all of them were accepted;
            // otherwise the user has to work through the steps again.
            if (createModel)
            {
                createOutputs();
            }
        }

        /// <summary>
        /// Strips the extension after the last Constants.Character_Period. For an 11-character name
        /// with that character at index 6, the first 6 characters are kept. Names of length 3 or
        /// less, or with the character missing or at index 0, are used whole.
        /// </summary>
        private void initReportName()
        {
            // Check workbookName of the current workbook
            // Set ReportName to workbookName without extension
            int extIdx = _workbookName.LastIndexOf(Constants.Character_Period);
            if (_workbookName.Length > 3 && extIdx > 0)
            {
                _reportName = _workbookName.Substring(0, extIdx);
            }
            else
            {
                _reportName = _workbookName;
            }
        }

        /// <summary>
        /// Initializes the HierarchyTreeMember with the input parameter based on the InputDimTypeCode and _query.
        /// </summary>
        private bool initHTMWithInputs(string inputDimTypeCd, object oBookForecastType)
        {
            HierarchyTreeMember tempHTM = null;
            foreach (string dimTypeCode in defaultHierDict.Keys)
            {
                if (dimTypeCode == inputDimTypeCd)
                {
                    tempHTM = defaultHierDict[dimTypeCode];
                    break;
                }
            }
            // With no on-table entry for the code, slicers are accepted, because off-table slicers
            // are rebuilt from current defaults by createOutputsFromNonTableHierarchies. Any other
            // type blocks reuse and disables Finish.
            if (tempHTM == null)
            {
                if (oBookForecastType is BookForecastSlicer)
                {
                    return true;
                }
                disableFinishButton();
                return false;
            }

            try
            {
                // A saved part that no longer fits the current table and query is rejected and
                // disables Finish. An exception during the check is treated the same way.
                if (!((BaseBookForecastType)oBookForecastType).isValid(_table, _query))
                {
                    try
                    {
                        Global.DebugMessage("ForecastWizard: " + tempHTM.hierarchy.Code + " not valid for reuse", DebugMessageLevel.Dev);
                    }
                    catch
                    {
                    }
                    disableFinishButton();
                    return false;
                }

                // Only accepted parts become the entry's results, where createOutputs picks them
                // up.
                tempHTM.results = oBookForecastType;
                return true;
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "");
                disableFinishButton();
            }
            return false;
        }
        #endregion create forecast wizard inputs
        /// <summary>
        /// The base handler runs first. Only an OK result fills the prompts and submits the
        /// forecast, so cancelling sends nothing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult == DialogResult.OK)
            {
                initPromptValues();
                callMidTierForcast();
            }
            return;
        }

        /// <summary>
        /// Disposes designer components when disposing from code, then lets the base form release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Applies localized layout from the form's resources to the inherited buttons and the form
        /// itself. It makes next the accept button and cancel the cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForecastWizard));
            SuspendLayout();
            // 
            // cancel
            // 
            resources.ApplyResources(cancel, "cancel");
            // 
            // back
            // 
            resources.ApplyResources(back, "back");
            // 
            // next
            // 
            resources.ApplyResources(next, "next");
            next.Click += new EventHandler(ForecastWizard_LoadSteps);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            // 
            // finish
            // 
            resources.ApplyResources(finish, "finish");
            // 
            // ForecastWizard
            // 
            AcceptButton = next;
            AllowClose = AllowClose.AskIfNotFinish;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancel;
            Name = "ForecastWizard";
            LoadSteps += new EventHandler(ForecastWizard_LoadSteps);
            ResumeLayout(false);
            PerformLayout();

        }//end InitializeComponent
        #endregion

        #endregion private methods
    }
}
