/*
 * A wizard dialog that gathers the settings for a supplemental table and exposes them as
 * properties once the user finishes. The constructor stores the book, the Excel application object
 * and the HCM flag, and the LoadSteps handler adds a provider selection step as the first step.
 * OnFinish marks the dialog OK and closes it. OnClosing then copies every result from the summary
 * step into the fields read by the public properties. Setting supplementalDataProviderCode also
 * sets detailsScope, either from the FM Excel service or as Global, so
 * FMProviderSuppScheduleExists and book must be set before it.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;


namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Results such as measureMembers, sdpi and dictFMMemInfo are filled only after the dialog
    /// closes with DialogResult.OK; before that they keep their initial or caller-set values.
    /// </summary>
    public class SupplementalTableWizard : BaseWizard
    {
        #region class data members

        /// <summary>
        /// Passed unchanged to the provider selection step when steps are loaded.
        /// </summary>
        bool _isHCMAvailable;
        
        /// <summary>
        /// Kept as a plain object and handed to the first step; this class never uses it directly.
        /// </summary>
        object _applicationExcel;

        System.ComponentModel.IContainer components;

        Book _book;

        string _supplementalDataProviderCode;

        bool _isEverythingSupplemented;

        bool _topDown;

        /// <summary>
        /// Read once, at step loading, to seed the first step, and replaced by the summary step's
        /// table on an OK close.
        /// </summary>
        OlapTable _sourceTable = null;

        /// <summary>
        /// If still null, getSupplementalDataModelEnvironment fills it from the detail step and
        /// keeps it for later calls.
        /// </summary>
        Query _sourceQuery = null;

        Hierarchy _detailSourceHierarchy = null;

        Hierarchy _measureSourceHierarchy = null;

        SupplementalDataMeasureMember[] _measureMembers;

        string[] _providerValidSlicerDimensionTypeCodes;

        Member[] _sourceAccMembers = null;

        SupplementalDataProviderInterface _supplementalDataProviderInterface;

        Dictionary<string, FMMeasureMemberInfo> _dictFMMemInfo = null;

        /// <summary>
        /// Written by the provider code setter or by OnClosing, whichever runs last.
        /// </summary>
        SupplementalDetailsScope _detailsScope;

        /// <summary>
        /// Read by the supplementalDataProviderCode setter, so it must be set before that property
        /// to have any effect.
        /// </summary>
        bool _FMProviderSuppScheduleExists;

        #endregion

        #region public hooks

        public Book book
        {
            get
            {
                return _book;
            }

            set
            {
                _book = value;
            }
        }

        public OlapTable sourceTable
        {
            get
            {
                return _sourceTable;
            }

            set
            {
                _sourceTable = value;
            }
        }

        public Query sourceQuery
        {
            get
            {
                return _sourceQuery;
            }

            set
            {
                _sourceQuery = value;
            }
        }

        public Hierarchy detailSourceHierarchy
        {
            get
            {
                return _detailSourceHierarchy;
            }

            set
            {
                _detailSourceHierarchy = value;
            }
        }

        public Hierarchy measureSourceHierarchy
        {
            get
            {
                return _measureSourceHierarchy;
            }

            set
            {
                _measureSourceHierarchy = value;
            }
        }

        /// <summary>
        /// Assigning this property has a side effect: it recomputes detailsScope and may make a
        /// call to the server.
        /// </summary>
        public string supplementalDataProviderCode
        {
            get
            {
                return _supplementalDataProviderCode;
            }

            set
            {
                _supplementalDataProviderCode = value;
                bool b = false;
                // Equals is called on the new value, so assigning null throws a
                // NullReferenceException after the field is already stored.
                if (supplementalDataProviderCode.Equals(View.Constants.FMSupplementalDataProviderCode))
                {
                    b = true;
                }
                // A server round trip happens only for the FM provider code when a supplemental
                // schedule exists; every other case skips the service.
                if (_FMProviderSuppScheduleExists && b)
                {
                    FMExcelServiceInterface f = _book.serverProvider.getFMExcelService();
                    getSupplementalDetailsScopeRequest r = new getSupplementalDetailsScopeRequest();
                    // Sends -1 as the form set id when the server provider has no TPI object.
                    r.formSetId = getFormsetID();
                    int s = f.getSupplementalDetailsScope(r).scope;
                    // The integer scope from the response is cast directly to the enum.
                    detailsScope = (SupplementalDetailsScope)s;
                }
                else
                {
                    // Used for any other provider code, and for the FM provider when no schedule
                    // exists.
                    detailsScope = SupplementalDetailsScope.Global;
                }
            }
        }

        public SupplementalDataMeasureMember[] measureMembers
        {
            get
            {
                return _measureMembers;
            }

            set
            {
                _measureMembers = value;
            }
        }

        public Member[] sourceAccMembers
        {
            get
            {
                return _sourceAccMembers;
            }

            set
            {
                _sourceAccMembers = value;
            }
        }

        public string[] providerValidSlicerDimensionTypeCodes
        {
            get
            {
                return _providerValidSlicerDimensionTypeCodes;
            }

            set
            {
                _providerValidSlicerDimensionTypeCodes = value;
            }
        }

        public bool isEverythingSupplemented
        {
            get
            {
                return _isEverythingSupplemented;
            }

            set
            {
                _isEverythingSupplemented = value;
            }
        }

        public bool topDown
        {
            get
            {
                return _topDown;
            }

            set
            {
                _topDown = value;
            }
        }

        public SupplementalDataProviderInterface sdpi
        {
            get
            {
                return _supplementalDataProviderInterface;
            }
        }

        public Dictionary<string, FMMeasureMemberInfo> dictFMMemInfo
        {
            get
            {
                return _dictFMMemInfo;
            }
        }

        public SupplementalDetailsScope detailsScope
        {
            get
            {
                return _detailsScope;
            }

            set
            {
                _detailsScope = value;
            }
        }

        public bool FMProviderSuppScheduleExists
        {
            get
            {
                return _FMProviderSuppScheduleExists;
            }

            set
            {
                _FMProviderSuppScheduleExists = value;
            }
        }

        #endregion
        
        #region constructors, destructors, and initializers

        /// <summary>
        /// Fields are stored before InitializeComponent, so they are already in place when
        /// LoadSteps later builds the first step.
        /// </summary>
        public SupplementalTableWizard(Book book, object applicationExcel, bool isHCMAvailable) : base()
        {
            this._isHCMAvailable = isHCMAvailable;
            this._book = book;
            this._applicationExcel = applicationExcel;
            InitializeComponent();
            // The title comes from the shared Translate resource manager rather than from the
            // designer resources.
            this.Text = ResMgr.GetString("FMSSupplementalTableWiz");
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by all instances; it looks up strings in the Translate resources embedded in the
        /// executing assembly.
        /// </summary>
        public static global::System.Resources.ResourceManager ResMgr = 
            new global::System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", 
            System.Reflection.Assembly.GetExecutingAssembly());

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableWizard));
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
            // SupplementalTableWizard
            // 
            this.AcceptButton = this.next;
            this.AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.Name = "SupplementalTableWizard";
            this.LoadSteps += new System.EventHandler(this.SupplementalTableWizard_LoadSteps);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// With no book the handler returns early, so no first step is registered.
        /// </summary>
        private void SupplementalTableWizard_LoadSteps(object sender, EventArgs e)
        {
            if (_book == null)
            {
                return;
            }
            FirstStepName = Constants.SuppTableProviderStep;
            // Uses _sourceTable as it is at load time, so a caller who wants a preselected table
            // must set sourceTable before the steps load.
            SupplementalProviderSelectionStep firstStep = new SupplementalProviderSelectionStep(_book, this._sourceTable, _applicationExcel, _isHCMAvailable);
            AddStep(FirstStepName, firstStep);
        }
        
        /// <summary>
        /// Returns -1 when the server provider gives back no TPI object. It goes through the book
        /// property, so it needs a non-null book.
        /// </summary>
        private int getFormsetID()
        {
            int formSetID = -1;

            // Get the TPI object from the server prvider
            TargetProviderInterface tpi = book.serverProvider.getTPI();
            if (tpi != null)
            {
                formSetID = tpi.getFormSetId();
            }

            return formSetID;
        }
        /// <summary>
        /// The model code always comes from the source query. Only the formula set name and id
        /// depend on the TPI object.
        /// </summary>
        public SupplementalDataModelEnvironment getSupplementalDataModelEnvironment()
        {
            string modelCode;
            string formulaSetName;
            int formSetID;

            if (_sourceQuery == null)
            {
                // The cast assumes the step registered under SuppTableDetailStep is a
                // SupplementalTableDetailStep; a step of another type throws InvalidCastException.
                SupplementalTableDetailStep details = (SupplementalTableDetailStep)GetStep(Constants.SuppTableDetailStep);
                _sourceQuery = details.getQuery();
            }
            modelCode = _sourceQuery.cubeCode;

            // Initialize
            formulaSetName = "";
            // These defaults, an empty name and id -1, are what the environment gets when there is
            // no TPI object.
            formSetID = -1;

            // Get the TPI object from the server prvider
            TargetProviderInterface tpi = _book.serverProvider.getTPI();
            if (tpi != null)
            {
                // Use what we got from the modelling server
                formulaSetName = tpi.getFormSetName();
                // If it was null, make it empty
                if (formulaSetName == null)
                {
                    // Keeps the name sent to the provider non-null even when the modelling server
                    // returns none.
                    formulaSetName = "";
                }

                formSetID = tpi.getFormSetId();
            }

            // Populate our model environment to send to the provider
            return new SupplementalDataModelEnvironment(modelCode, formulaSetName, formSetID);
        }

        /// <summary>
        /// Takes no state from the wizard except _book.
        /// </summary>
        public SupplementalDataUserEnvironment getSupplementalDataUserEnvironment()
        {

            // Use the existing routine that is used by FM RI
            return View.SupplementalTable.getSupplementalDataUserEnvironment(_book);
        }

        /// <summary>
        /// AllowClose is set to AlwaysAllow first so the close below cannot be refused by the wizard's
        /// own close handling.
        /// </summary>
        public void OnFinish()
        {

            AllowClose = QUASATORWizards.AllowClose.AlwaysAllow;

            // Show that we finished
            DialogResult = DialogResult.OK;
            // Close raises OnClosing, and because DialogResult is already OK, the summary step
            // results are copied there.
            Close();
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handler runs first. The copy below depends only on DialogResult and does
            // not look at e.Cancel.
            base.OnClosing(e);

            // On cancel or any other result the properties keep their earlier values.
            if (DialogResult == DialogResult.OK)
            {
                // Requires a SupplementalTableSummaryStep to be registered under
                // SuppTableSummStep; otherwise the cast fails while closing.
                SupplementalTableSummaryStep summStep = (SupplementalTableSummaryStep)GetStep(Constants.SuppTableSummStep);
                _sourceTable = summStep.getTable();
                _detailSourceHierarchy = summStep.getDetail();
                _measureSourceHierarchy = summStep.getMeasure();
                _measureMembers = summStep.getMeasures();
                _providerValidSlicerDimensionTypeCodes = summStep.getproviderValidSlicerDimensionTypeCodes();
                _sourceAccMembers = summStep.getAccounts();
                _isEverythingSupplemented = summStep.isEverythingSupplemented;
                // The field is assigned directly, bypassing the property setter, so no scope query
                // is made here; the scope comes from the summary step two lines below.
                _supplementalDataProviderCode = summStep.getProvider();
                _supplementalDataProviderInterface = summStep.getSDPI();
                _dictFMMemInfo = summStep.getFMMeasureInfo();
                _detailsScope = summStep.getDetailsScopeInfo();
            }
        }

        /// <summary>
        /// A typed wrapper over CollectionBase that casts items from the untyped inner ArrayList.
        /// </summary>
        public class ObjectList<ItemType> : System.Collections.CollectionBase
        {
            public int Add(ItemType value)
            {
                // Returns the index of the new item; using InnerList skips CollectionBase's
                // OnInsert and OnValidate hooks.
                return (InnerList.Add(value));
            }

            /// <summary>
            /// Appends the items in array order; a null array throws when the foreach starts.
            /// </summary>
            public void Add(ItemType[] valueArray)
            {
                foreach (ItemType queryString in valueArray)
                {
                    InnerList.Add(queryString);
                }
            }

            public void Remove(ItemType value)
            {
                // ArrayList.Remove drops only the first equal item and does nothing if none
                // matches.
                InnerList.Remove(value);
            }

            /// <summary>
            /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
            /// list.
            /// </summary>
            public ItemType this[int index]
            {
                get
                {
                    return ((ItemType)InnerList[index]);
                }
                set
                {
                    InnerList[index] = value;
                }
            }
        }

        #endregion
    }
}
