/*
 * Holds the per-workbook state of Book: XML-serialized settings and content such as views,
 * queries, calculated members, write-back transactions, forecasts and comment options, next to
 * runtime-only objects marked XmlIgnore such as the server provider, refresh manager, caches and
 * timers. The parameterless constructor creates the refresh and write-back managers first, because
 * XmlSerializer calls it before it runs the property setters. The views setter then registers each
 * view with the refresh manager, and the writeBackTransactions property passes data through to the
 * write-back manager. Assigning serverProvider pushes the provider into every query and into each
 * table's cell comment manager. The effective write-back-on-refresh setting combines the saved
 * flag with an override, read-only mode and the target provider's workflow method. An in-memory
 * index maps fact set ID and crossing code string to comment threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Comment;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
	{
		private int _version;
		[XmlAttribute(AttributeName = "version")]
		public int version { get { return _version; } set { _version = value; } }
		private string _versionString;
		[XmlAttribute(AttributeName = "versionString")]
		public string versionString { get { return _versionString; } set { _versionString = value; } }
		/// <summary>
		/// Read by createSupplementalDataProvider to load the SupplementalDataProviderConfig for
		/// any provider code other than the FM one.
		/// </summary>
		private string _suppProviderConfigFileLocation;
		[XmlAttribute(AttributeName = "supplementalProviderConfigFileLocation")]
		public string supplementalProviderConfigFileLocation { get { return _suppProviderConfigFileLocation; } set { _suppProviderConfigFileLocation = value; } }
		/// <summary>
		/// Runtime-only label that starts empty and is not written to XML, unlike the attributes
		/// above it.
		/// </summary>
		private string _suppLabel = string.Empty;
		[XmlIgnore]
		public string suppLabel { get { return _suppLabel; } set { _suppLabel = value; } }
		private string _suppProviderLabel = string.Empty;
		[XmlIgnore]
		public string suppProviderLabel { get { return _suppProviderLabel; } set { _suppProviderLabel = value; } }
		private bool _offline;
		[XmlAttribute(AttributeName = "offline")]
		public bool offline { get { return _offline; } set { _offline = value; } }
		private string _ldmFileName;
		[XmlAttribute(AttributeName = "ldmFileName")]
		public string ldmFileName { get { return _ldmFileName; } set { _ldmFileName = value; } }
		/// <summary>
		/// The attributes map XML elements to View subclasses: "Table" to OlapTable, "DataTable" to
		/// DataTable, and SupplementalTable under its default element name.
		/// </summary>
		private View[] _views;
		[XmlArray(ElementName = "Views")]
		[XmlArrayItem(typeof(OlapTable), ElementName = "Table")]
		[XmlArrayItem(typeof(SupplementalTable))]
		[XmlArrayItem(typeof(DataTable), ElementName = "DataTable")]
		public View[] views
		{
			get
			{
				return this._views;
			}
			set
			{
				// A null or empty array is stored without registering anything; otherwise each
				// view in the new array is added to refreshManager, which the constructor has
				// already created by the time the serializer calls this setter.
				this._views = value;
				if (this._views.isNullOrEmpty())
				{
					return;
				}
				foreach (View v in _views){
					refreshManager.addView(v);
				}
			}
		}
		private RefreshManager _refreshManager;
		[XmlIgnore]
		public RefreshManager refreshManager { get { return _refreshManager; } set { _refreshManager = value; } }

		/// <summary>
		/// Each query gets the server provider and this book as its cube provider whenever
		/// serverProvider is assigned.
		/// </summary>
		private global::Com.Garretra.Quasator.OfficeIntegration.Model.Query[] _queries;
		[XmlArray(ElementName = "Queries")]
		public global::Com.Garretra.Quasator.OfficeIntegration.Model.Query[] queries
		{
			get
			{
				return this._queries;
			}
			set
			{
				this._queries = value;
			}
		}
		private ViewEventInterface _vei;
		[XmlIgnore]
		public ViewEventInterface vei
		{
			get
			{
				return this._vei;
			}
			set
			{
				this._vei = value;
			}
		}
		private LocaleInterface _li;
		[XmlIgnore]
		public LocaleInterface li
		{
			get
			{
				return this._li;
			}
			set
			{
				this._li = value;
			}
		}
		private RefreshActiveInterface _rai;
		[XmlIgnore]
		public RefreshActiveInterface rai
		{
			get
			{
				return this._rai;
			}
			set
			{
				this._rai = value;
			}
		}
		private OfflineData _ofld;
		[XmlIgnore]
		public OfflineData ofld
		{
			get
			{
				return this._ofld;
			}
			set
			{
				this._ofld = value;
			}
		}
		/// <summary>
		/// Returns null with a warning when no server provider is set; otherwise it builds a
		/// DataUniverse from the current provider on first use, caches it in _du and returns its
		/// cubes.
		/// </summary>
		[XmlIgnore]
		public Cube[] cubes
		{
			get
			{
				if (serverProvider == null)
				{
					global::Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("book:cubes ServerProvider is null.", global::Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessageLevel.Warn);
					return null;
				}
				if (this._du == null)
				{
					global::Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("book:cubes DataUniverse is null.", global::Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessageLevel.Warn);
					this._du = new DataUniverse(serverProvider);
				}
				return this._du.cubes;
			}
		}
		private ServerProviderInterface _serverProvider;
		[XmlIgnore]
		public ServerProviderInterface serverProvider
		{
			get
			{
				return this._serverProvider;
			}
			set
			{
				// The field is assigned before the later steps because initializeCommentManager
				// reads serverProvider back to hand it to each table.
				this._serverProvider = value;
				clearDPICache();
				//skip if no query exists..
				if (queries != null && queries.Length > 0)
				{
					foreach (global::Com.Garretra.Quasator.OfficeIntegration.Model.Query q in this._queries)
					{
						q.serverProvider = this._serverProvider;
						q.cubeProvider = this;
					}
				}
				this.initializeCommentManager();
			}
		}
		/// <summary>
		/// Persisted so view names made by getNextUniqueViewName keep counting from where the saved
		/// book left off.
		/// </summary>
		private long _counter;
		[XmlAttribute(AttributeName = "counter")]
		public long counter
		{
			get
			{
				return this._counter;
			}
			set
			{
				this._counter = value;
			}
		}
		private long _numHiddenCalculatedValues;
		[XmlAttribute(AttributeName = "numHiddenCalculatedValues")]
		public long numHiddenCalculatedValues
		{
			get
			{
				return this._numHiddenCalculatedValues;
			}
			set
			{
				this._numHiddenCalculatedValues = value;
			}
		}
		private long _numCalculatedMemberTemplates;
		[XmlAttribute(AttributeName = "numCalculatedMemberTemplates")]
		public long numCalculatedMemberTemplates
		{
			get
			{
				return this._numCalculatedMemberTemplates;
			}
			set
			{
				this._numCalculatedMemberTemplates = value;
			}
		}
		private bool _readOnly;
		[XmlIgnore]
		public bool readOnly
		{
			get
			{
				return this._readOnly;
			}
			set
			{
				this._readOnly = value;
			}
		}
		private bool _destroyTransientData;
		[XmlIgnore]
		public bool destroyTransientData
		{
			get
			{
				return this._destroyTransientData;
			}
			set
			{
				this._destroyTransientData = value;
			}
		}
		/// <summary>
		/// Created in the constructor and exposed read-only; it is not written to XML.
		/// </summary>
		private Hashtable _htCDA;
		[XmlIgnore]
		public Hashtable htCDA
		{
			get
			{
				return this._htCDA;
			}
		}

		/// <summary>
		/// When true, writebackOnRefresh reports false whatever the saved flag says.
		/// </summary>
		[XmlIgnore]
		public bool wborOverride;

		private bool _writebackOnRefresh = true;
		// The book keeps its own flag: the rules below turn it off for a user, not for the form.
		[XmlAttribute(AttributeName = "WritebackOnRefresh")]
		public bool writebackOnRefreshFlag
		{
			get { return this._writebackOnRefresh; }
			set { this._writebackOnRefresh = value; }
		}
		[XmlIgnore]
		public bool writebackOnRefresh
		{
			get
			{
				if (this.wborOverride)
				{
					return false;
				}
				if (readOnly)
				{
					return false;
				}
				if (serverProvider != null)
				{
					TargetProviderInterface tpi = serverProvider.getTPI();
					if (tpi != null)
					{
						global::Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WorkflowMethod lWfMethod = tpi.getWorkflowMethod(null);
						if ( lWfMethod == global::Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WorkflowMethod.SelectLevel || lWfMethod == global::Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WorkflowMethod.None)
						{
							return false;
						}
					}
				}

				return this._writebackOnRefresh;
			}
			set
			{
				this._writebackOnRefresh = value;
			}
		}
		/// <summary>
		/// Starts at the shared default constant and is saved as the IntellWritebackTimeInSecs
		/// attribute.
		/// </summary>
		private int _intellWritebackTimeInSecs = Constants.Default_IntelligentWritebackTimeInSeconds;
		[XmlAttribute(AttributeName = "IntellWritebackTimeInSecs")]
		public int intellWritebackTimeInSecs
		{
			get
			{
				return this._intellWritebackTimeInSecs;
			}
			set
			{
				this._intellWritebackTimeInSecs = value;
			}
		}

		private bool _refreshActiveSheetOnly = true;
		[XmlAttribute(AttributeName = "RefreshActiveSheetOnly")]
		public bool refreshActiveSheetOnly
		{
			get
			{
				return this._refreshActiveSheetOnly;
			}
			set
			{
				this._refreshActiveSheetOnly = value;
			}
		}

		/// <summary>
		/// Holds one entry per cube code, added by setCalculatedMembersByCube when missing.
		/// </summary>
		private global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube[] _calculatedMembersByCube;
		[XmlArray(ElementName = "CalculatedMembers")]
		public global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube[] calculatedMembersByCube
		{
			get
			{
				return this._calculatedMembersByCube;
			}
			set
			{
				this._calculatedMembersByCube = value;
			}
		}
		private bool _allowFormEntryForecasting;
		[XmlAttribute(AttributeName = "allowFormEntryForecasting")]
		public bool allowFormEntryForecasting
		{
			get
			{
				return this._allowFormEntryForecasting;
			}
			set
			{
				this._allowFormEntryForecasting = value;
			}
		}

		private bool _allowFormEntryForecastingChangeReuseModel;
		[XmlAttribute(AttributeName = "allowFormEntryForecastingChangeReuseModel")]
		public bool allowFormEntryForecastingChangeReuseModel
		{
			get
			{
				return this._allowFormEntryForecastingChangeReuseModel;
			}
			set
			{
				this._allowFormEntryForecastingChangeReuseModel = value;
			}

		}

		private View _inCalculatedMembersDialogOwner;
		[XmlIgnore]
		public View inCalculatedMembersDialogOwner
		{
			get
			{
				return this._inCalculatedMembersDialogOwner;
			}
			set
			{
				this._inCalculatedMembersDialogOwner = value;
			}
		}
		private WriteBackManager _writeBackManager;
		[XmlIgnore]
		public WriteBackManager writeBackManager
		{
			get
			{
				return this._writeBackManager;
			}
			set
			{
				this._writeBackManager = value;
			}
		}
		/// <summary>
		/// Created empty in the constructor; callers change its contents because there is no
		/// setter.
		/// </summary>
		private Dictionary<string, bool> _viewsNeedRefreshList;
		[XmlIgnore]
		public Dictionary<string, bool> viewsNeedRefreshList
		{
			get
			{
				return this._viewsNeedRefreshList;
			}
		}
		/// <summary>
		/// Has no backing field of its own: it reads and writes writeBackManager.transactions.
		/// Without a manager it returns null and drops assigned values. The constructor creates the
		/// manager, so deserialized transactions reach it.
		/// </summary>
		[XmlArray(ElementName = "WriteBackTransactions")]
		[XmlArrayItem(typeof(WriteBackTransaction), ElementName = "Transaction")]
		public WriteBackTransaction[] writeBackTransactions
		{
			get
			{
				if (this._writeBackManager == null)
				{
					return null;
				}
				return this._writeBackManager.transactions;
			}
			set
			{
				if (this._writeBackManager == null)
				{
					return;
				}
				this._writeBackManager.transactions = value;
			}
		}
		private bool _commentsAllowed;
		[XmlAttribute(AttributeName = "CommentsAllowed")]
		public bool commentsAllowed
		{
			get { return this._commentsAllowed; }
			set { this._commentsAllowed = value; }
		}
		private int _reportID;
		[XmlAttribute(AttributeName = "ReportID")]
		public int reportID
		{
			get { return this._reportID; }
			set { this._reportID = value; }
		}
		private CommentScope _reportScope;
		[XmlAttribute(AttributeName = "ReportScope")]
		public CommentScope reportScope
		{
			get { return this._reportScope; }
			set { this._reportScope = value; }
		}
		private string _reportCreator = "";
		[XmlAttribute(AttributeName = "ReportCreator")]
		public string reportCreator
		{
			get { return this._reportCreator; }
			set { this._reportCreator = value; }
		}
		/// <summary>
		/// -1 until assigned; not written to XML.
		/// </summary>
		private int _entityToken = -1;
		[XmlIgnore]
		public int entityToken
		{
			get
			{
				return this._entityToken;
			}
			set
			{
				this._entityToken = value;
			}
		}

		/// <summary>
		/// Four runtime-only version containers keyed by cube ID, each created when the book is
		/// built.
		/// </summary>
		[XmlIgnore]
		public global::Com.Garretra.Quasator.OfficeIntegration.Model.VersionStandaloneContainer<int> writebackVersionsByCubeId = new VersionStandaloneContainer<int>();
		[XmlIgnore]
		public VersionStandaloneContainer<int> protectionRuleVersionsByCubeId = new VersionStandaloneContainer<int>();
		[XmlIgnore]
		public VersionStandaloneContainer<int> visibilityRuleVersionsByCubeId = new VersionStandaloneContainer<int>();
		[XmlIgnore]
		public VersionStandaloneContainer<int> holdVersionsByCubeId = new VersionStandaloneContainer<int>();
		private BookWriteBackContext _writeBackContext;
		[XmlIgnore]
		public BookWriteBackContext writeBackContext
		{
			get { return this._writeBackContext; }
			set { this._writeBackContext = value; }
		}

		/// <summary>
		/// Comment index: fact set ID, then crossing code string, then the comment threads stored
		/// for that crossing.
		/// </summary>
		private Dictionary<int, Dictionary<string, List<CommentThread>>> _factsetId_IdCrossingStringtoCommentDict =
			new Dictionary<int, Dictionary<string, List<CommentThread>>>();

		//transitent to avoid continuous need for computation..
		private bool _isForecastingAvailable;
		/// <summary>
		/// Set on the first provider-backed read of isForecastingAvailable, so chkForecastAvailable
		/// runs only once.
		/// </summary>
		private bool _isForecastingAvailInitialized = false;
		[XmlIgnore]
		public bool isForecastingAvailable
		{
			// Without a server provider it returns false and leaves the cache untouched, so the
			// check runs once a provider exists. The availability result is cached, but readOnly
			// is applied on every read, so switching read-only takes effect at once.
			get
			{
				if (this._serverProvider == null)
				{
					return false;
				}

				if (!_isForecastingAvailInitialized)
				{
					this._isForecastingAvailInitialized = true;
					bool lAvailable = this.chkForecastAvailable();
					this._isForecastingAvailable = lAvailable;
					return lAvailable && !this.readOnly;
				}
				else
				{
					return (this._isForecastingAvailable && !this.readOnly);
				}
			}
		}

		private DataUniverse _du;

		/// <summary>
		/// XmlSerializer uses this constructor, so the resources, hashtable, write-back manager
		/// bound to this book, refresh list and refresh manager all exist before any property
		/// setter runs.
		/// </summary>
		public Book()
		{
			//avoids multiple calls to entry point..
			this._rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.View.Translate", this.GetType().Assembly);
			this._htCDA = new Hashtable();
			this._writeBackManager = new WriteBackManager(this);
			this._viewsNeedRefreshList = new Dictionary<string, bool>();
			this._refreshManager = new RefreshManager();
		}
		private System.Resources.ResourceManager _rmT;
		private CommentControlInterface _commentControlInterface;
		/// <summary>
		/// Chains to the parameterless constructor so all managers are built, then records version
		/// details and the comment control.
		/// </summary>
		public Book(int version, string versionString, CommentControlInterface cci) : this()
		{

			this._version = version;
			this._versionString = versionString;
			this._commentControlInterface = cci;
		}

		/// <summary>
		/// Passes the current server provider to the cell comment manager of each Table view; other
		/// views are skipped, and a null or empty views array does nothing.
		/// </summary>
		public void initializeCommentManager()
		{
			if (views != null && views.Length > 0)
			{
				foreach (View v in this.views)
				{
					if (v is Table)
					{
						((Table)v).cellCommentManager.updateSPI(this.serverProvider);
					}
				}
			}
		}

		/// <summary>
		/// Linear search using an ordinal string comparison; returns the first entry whose cube
		/// code matches, or null.
		/// </summary>
		public global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube getCalculatedMembersByCube(string cubeCode)
		{
			if (calculatedMembersByCube != null && calculatedMembersByCube.Length > 0)
			{
				foreach (global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube cmbc in calculatedMembersByCube)
				{
					if (cmbc.cubeCode.CompareTo(cubeCode) == 0)
					{
						return cmbc;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Finds or appends the entry for cubeCode, replaces its members, then calls
		/// calculatedMembersUpdated on each Table whose query uses that cube. Example: entries [A]
		/// and a call for B give [A, B], and only the B tables are notified.
		/// </summary>
		public global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube setCalculatedMembersByCube(string cubeCode, global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMember[] cms)
		{
			global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube cmbc = getCalculatedMembersByCube(cubeCode);
			if (cmbc == null)
			{
				// Arrays have a fixed size, so the entries are copied to an ArrayList, the new one
				// appended, and a typed array rebuilt for the property.
				ArrayList allByCube = new ArrayList();
				if (calculatedMembersByCube != null)
				{
					allByCube.AddRange(calculatedMembersByCube);
				}
				cmbc = new global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube();
				cmbc.cubeCode = cubeCode;
				allByCube.Add(cmbc);
				calculatedMembersByCube = (global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube[])allByCube.ToArray(typeof(global::Com.Garretra.Quasator.OfficeIntegration.Model.CalculatedMembersByCube));
			}
			cmbc.calculatedMembers = cms;
			foreach (View v in views)
			{
				Table table = v as Table;
				if (table != null)
				{
					global::Com.Garretra.Quasator.OfficeIntegration.Model.Query q = table.getQuery();
					if (q != null && q.cubeCode.CompareTo(cmbc.cubeCode) == 0)
					{
						table.calculatedMembersUpdated();
					}
				}
			}
			return cmbc;
		}

		public string getNextUniqueTableName()
		{
			return getNextUniqueViewName(Constants.ViewTypes.NewTable);
		}
		/// <summary>
		/// Joins the enum member name with the current counter, then increments it. Example:
		/// counter 3 with NewTable gives "NewTable3" and leaves 4. One counter serves every view
		/// type, so numbers never repeat across types within a book.
		/// </summary>
		public string getNextUniqueViewName(Constants.ViewTypes obtype)
		{
			string res = System.Enum.GetName(typeof(Constants.ViewTypes), obtype) + _counter;
			_counter++;
			return res;
		}

		/// <summary>
		/// Resets each Table view; other view types are left as they are.
		/// </summary>
		public void refreshAllTableMetadata()
		{
			foreach (View v in this.views)
			{
				if (v is Table)
				{
					((Table)v).reset();
				}
			}
		}
		/// <summary>
		/// With no cause, every supplemental table is queued. With a cause, only tables with the
		/// same detail hierarchy dimension type and owner member code are queued, each reloading
		/// its detail chunk first. A single refresh, limited to the queued views, runs only when at
		/// least one matched.
		/// </summary>
		public void refreshAllSuppTables(SupplementalTable causeOfRefresh = null)
		{
			List<string> refreshViewNames = new List<string>();
			string ownerCode = null;
			string dimTypeCode = null;
			if (causeOfRefresh != null)
			{
				ownerCode = causeOfRefresh.detailHierarchyOwnerMemberCode;
				dimTypeCode = causeOfRefresh.detailHierarchyDimensionTypeCode;
			}
			foreach (View v1 in views)
			{
				SupplementalTable set = v1 as SupplementalTable;
				if (set != null)
				{
					if (causeOfRefresh == null)
					{
						refreshViewNames.Add(set.name);
					}
					else
					{
						if (set.detailHierarchyDimensionTypeCode.Equals(dimTypeCode) && set.detailHierarchyOwnerMemberCode.Equals(ownerCode))
						{
							set.refreshDetailChunk();
							refreshViewNames.Add(set.name);
						}
					}
				}
			}
			if (refreshViewNames.Count > 0)
			{
				refreshManager.setSpecifyViewsToRefresh(refreshViewNames);
				this.refresh();
			}
		}
		private Dictionary<string, WriteBackProviderInterface> _dpiCache;
		/// <summary>
		/// A null code gives null. The FM code builds a SOAP provider using the server provider's
		/// FM URL. Any other code goes through the configuration file, and a missing configuration
		/// gives null.
		/// </summary>
		public SupplementalDataProviderInterface createSupplementalDataProvider(string aSuppProviderCode, object applicationContext)
		{
			if (aSuppProviderCode == null)
				return null;
			// We can create a supp that gets content from the FM Supplemental Data Provider service
			if (aSuppProviderCode.Equals(Constants.FMSupplementalDataProviderCode))
			{
				string hostUrl = serverProvider.getFMProviderUrl();
				return new global::Com.Garretra.Quasator.OfficeIntegration.Model.SOAPServiceDataProvider(serverProvider, aSuppProviderCode, hostUrl);
			}

			// Any other code means that the configuration file should be read to create the
			// appropriate SupplementalDataProvider 
			SupplementalDataProviderConfig aptrConfig = SupplementalDataProviderConfig.getInstance(supplementalProviderConfigFileLocation);
			if (aptrConfig == null)
				return null;
			return aptrConfig.createProvider(serverProvider, aSuppProviderCode, aSuppProviderCode, applicationContext);
		}

		/// <summary>
		/// Reads the display name from the Translate resources loaded in the constructor.
		/// </summary>
		public string getHCMProviderDisplayString()
		{
			return _rmT.GetString(Constants.HCMSupplementalDataProviderDisplayNameKey);
		}

		public string getFMProviderDisplayString()
		{
			return _rmT.GetString(Constants.FMSupplementalDataProviderDisplayNameKey);
		}

		/// <summary>
		/// Delegates to getDataProviderInterface.
		/// </summary>
		public WriteBackProviderInterface getWriteBackProvider(string providerName)
		{
			return this.getDataProviderInterface(providerName);
		}

		/// <summary>
		/// Forwards the records and response handler to the given consumer.
		/// </summary>
		public void completeWriteBackRecords(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh, List<WriteBackData> records)
		{
			wbci.completeWriteBackRecords(wbrh, records);
		}

		/// <summary>
		/// True only when write-back on refresh is in effect and either there is no manager or it
		/// reports committed work still to sync for WBM_All. Example: effective flag true with
		/// nothing pending gives false.
		/// </summary>
		public bool writebackOnRefreshPendingRecords()
		{
			if (!this.writebackOnRefresh)
			{
				return false;
			}
			if(writeBackManager != null && !writeBackManager.anyCommittedWorkToBeSynced(global::Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WBM_All))
			{
				return false;
			}

			return true;
		}

		#region ContributingComments
		/// <summary>
		/// Returns the stored list itself, so changes by the caller alter the index; null when the
		/// fact set or crossing has no entry.
		/// </summary>
		public List<CommentThread> getCommentFromCrossing(int factSetID, Crossing crossing)
		{
			List<CommentThread> toRet = null;
			Dictionary<string, List<CommentThread>> lDict;
			string crossingString = crossing.crossingCodes;
			if (_factsetId_IdCrossingStringtoCommentDict.TryGetValue(factSetID, out lDict))
			{
				lDict.TryGetValue(crossingString, out toRet);
			}
			return toRet;
		}

		/// <summary>
		/// Adds the thread under the crossing's code string, first removing an equal thread so it
		/// appears once, at the end. Example: [t1, t2] with t1 set again becomes [t2, t1].
		/// </summary>
		public void setCommentForCrossing(int factSetID, Crossing crossing, CommentThread comment)
		{
			Dictionary<string, List<CommentThread>> lDict;
			string crossingString = crossing.crossingCodes;
			if (!_factsetId_IdCrossingStringtoCommentDict.TryGetValue(factSetID, out lDict))
			{
				lDict = new Dictionary<string, List<CommentThread>>();
				List<CommentThread> newList = new List<CommentThread>();
				newList.Add(comment);
				lDict.Add(crossingString, newList);
				_factsetId_IdCrossingStringtoCommentDict.Add(factSetID, lDict);
			}
			else
			{
				List<CommentThread> toRet;
				if (!lDict.TryGetValue(crossingString, out toRet))
				{
					toRet = new List<CommentThread>();
				}
				else
				{
					// Dictionary.Add throws on an existing key, so the entry is removed before the
					// list is added back.
					lDict.Remove(crossingString);
				}
				
				if(toRet.Contains(comment))
				{
					toRet.Remove(comment);
				}
				toRet.Add(comment);
				
				lDict.Add(crossingString, toRet);
				_factsetId_IdCrossingStringtoCommentDict.Remove(factSetID);
				_factsetId_IdCrossingStringtoCommentDict.Add(factSetID, lDict);
			}
		}

		/// <summary>
		/// Looks up contributing threads by their contributing crossing and others by their own
		/// crossing, so a thread must have been stored under that same code. A null thread is
		/// ignored. Missing entries are only logged, and a crossing whose list becomes empty is
		/// dropped while the fact set entry stays.
		/// </summary>
		public void removeCommentFromCrossing(int factSetID, CommentThread commentThread)
		{
			if(commentThread == null)
			{
				return;
			}
			Dictionary<string, List<CommentThread>> lDict;
			if (!_factsetId_IdCrossingStringtoCommentDict.TryGetValue(factSetID, out lDict))
			{
				Global.DebugMessage("Deleting Comment, but factset to commentcrossing dict null. " 
					+ commentThread.crossing.crossingCodes
					, Global.DebugMessageLevel.Error);
			} else
			{
				string crossingString = commentThread.crossing.crossingCodes;
				if(commentThread is ContributingCommentThread)
				{
					crossingString = ((ContributingCommentThread)commentThread).contributingCrossing.crossingCodes;
				}
				List<CommentThread> toRet;
				if(lDict.TryGetValue(crossingString, out toRet))
				{
					if(!toRet.Contains(commentThread))
					{
						Global.DebugMessage("Removal of comment failed for crossing: " + crossingString, Global.DebugMessageLevel.Error);
					} else
					{
						toRet.Remove(commentThread);
						if(toRet.Count <= 0)
						{
							lDict.Remove(crossingString);
						}
					}
				} else
				{
					Global.DebugMessage("CommentThread delete, crossing code not in dict." + crossingString, Global.DebugMessageLevel.Error);
				}
			}
		}
		#endregion

		[XmlIgnore]
		public CommentControlInterface commentControlInterface
		{
			get { return this._commentControlInterface; }
			set { this._commentControlInterface = value; }
		}
		/// <summary>
		/// Runtime-only; not written to XML.
		/// </summary>
		private bool _showContributingComments;
		[XmlIgnore]
		public bool showContributingComments
		{
			get { return this._showContributingComments; }
			set { this._showContributingComments = value; }
		}
		[XmlArray(ElementName = "Forecasts")]
		public Forecast[] forecasts
		{
			get { return _forecasts; }
			set { _forecasts = value; }
		}
		[XmlArray(ElementName = "Analytics")]
		public Analytics[] analytics
		{
			get { return _analytics; }
			set { _analytics = value; }
		}

		/// <summary>
		/// Finds the Table holding the written data; returns null if there is none or it is not a
		/// Table. Every other Table whose cube shares its writeable fact set ID is flagged through
		/// viewNeedsRefresh. The returned array holds only the source view.
		/// </summary>
		private View[] updateRefreshListWithCommonViewFactSetIds(WriteBackData wbd)
		{
			List<View> viewsToRefresh = new List<View>();
			View lView = getViewWithWriteback(wbd, false);
			if (lView == null)
			{
				return null;
			}
			if (!(lView is Table))
			{
				return null;
			}
			viewsToRefresh.Add(lView);
			global::Com.Garretra.Quasator.OfficeIntegration.Model.Query lq = ((Table)lView).getQuery();
			foreach (View view in views)
			{
				if (!view.Equals(lView))
				{
					if (view is Table)
					{
						Table tableView = (Table)view;
						global::Com.Garretra.Quasator.OfficeIntegration.Model.Query o = tableView.getQuery();
						if (lq.cube.writeableFactSetID == o.cube.writeableFactSetID)
						{
							tableView.viewNeedsRefresh(false, false, false, false);

						}
					}
				}
			}
			return viewsToRefresh.ToArray();
		}

		// Saved query hierarchy navigation control
		// Used only on load to plan the restore..
		[XmlIgnore]
		public bool setSavedQueryHierarchySubsetsToTrue;
		/// <summary>
		/// Saved as an attribute; the field above it is runtime-only.
		/// </summary>
		private bool _savedQueryHierarchySubsets;
		[XmlAttribute(AttributeName = "savedQueryHierarchySubsets")]
		public bool savedQueryHierarchySubsets
		{
			get
			{
				return _savedQueryHierarchySubsets;
			}
			set
			{
				_savedQueryHierarchySubsets = value;
			}
		}

		private Forecast[] _forecasts;
		private Analytics[] _analytics;

		/// <summary>
		/// Performance timers by name; runtime-only, like the timers below.
		/// </summary>
		[XmlIgnore]
		public Dictionary<PerfTimerName, PerfTimer> timerDict;
		private int _beginBookTransCount;
		private bool _writingToServerAllowed;
		private bool _supplementalTransaction;

		private PerfTimer ptTotalSave;

		private PerfTimer ptTableSave;
		private PerfTimer ptTemplateSave;
		private PerfTimer ptDimHier;
		private PerfTimer ptWriteMem;
		private PerfTimer ptTimeLeaf;
		private PerfTimer ptPropInfo;
		private PerfTimer ptGetPartic;

		private PerfTimer ptClientAttr;
		private PerfTimer ptLinkedSlicers;

		/// <summary>
		/// Runtime-only map from string keys to written values.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Object> dictWrittenValuesByCV;
		private int _refCt;
		[XmlIgnore]
		public PerfTimer ptRefreshTotal;
		[XmlIgnore]
		public PerfTimer ptFormulaCells;
		[XmlIgnore]
		private List<PerfTimer> ptUpdateResultsRecord = new List<PerfTimer>();
		private Hashtable _htLinkedTableNames;
		/// <summary>
		/// Runtime-only flags, not written to XML.
		/// </summary>
		[XmlIgnore]
		public bool inBookRefresh;
		[XmlIgnore]
		public bool allowFormulaCellsFetch;
	}
}
