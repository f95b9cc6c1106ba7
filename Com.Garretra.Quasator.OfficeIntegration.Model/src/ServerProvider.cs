/*
 * Holds the client's connection to the server and hands out web service proxies, keeping a
 * CommonServerProvider, login and offline flags, and service URLs cached after first lookup.
 * getODCS and getFMExcelService share one path: a local implementation when offline, null when not
 * logged in, and otherwise a new proxy built from the cached URL and ticket, wrapped by a caching
 * or override wrapper depending on cacheMetadata. Offline mode counts only while an
 * OfflineInterface is set, and logout clears the cached URLs so the next login resolves them
 * again. It also builds ExcelQueryOptions, optionally read from a log-request file, and keeps
 * supplemental-data SOAP proxies keyed by provider code.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Web.Services;
using System.IO;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ServerProvider : ServerProviderInterface
    {
        /// <summary>
        /// Service names passed to _csp.getServiceURL to look up each endpoint; each resolved URL
        /// is kept in its own cache field below.
        /// </summary>
        private const String FMEXCELSERVICE = "FMExcelService";
        private const String ODCSEXCELSERVICE = "ODCSExcelService";
        private const String SUPPLEMENTALDATASERVICE = "SupplementalDataService";
        /// <summary>
        /// Created lazily by getODCSCache and dropped by clearODCSCache; a later get then starts
        /// with a new, empty cache.
        /// </summary>
        private ODCSCache _odcsCache = null;
        /// <summary>
        /// Absolute URLs resolved from _csp; null or empty makes the next proxy request resolve
        /// them again, and logout resets both.
        /// </summary>
        private String _fmExcelServiceUrlcache = null;
        private String _odcsExcelServiceUrlcache = null;
        /// <summary>
        /// Unlike the two caches above, only a null value (not an empty string) makes
        /// getFMProviderUrl resolve this again.
        /// </summary>
        private String _fmProviderUrl = null;
        private ProductState _productState = ProductState.UnknownProductState;
        private GARRETRA.FM.Common.CommonServerProvider _csp;
        /// <summary>
        /// isLoggedIn also needs a connected _csp and no offline mode, so this flag alone does not
        /// mean logged in.
        /// </summary>
        private bool _loggedIn; // Determines whether the user has logged in.
        /// <summary>
        /// When non-null, proxies from getODCS and getFMExcelService are wrapped in cache wrappers
        /// that use it; otherwise they get override wrappers.
        /// </summary>
        public CacheMetadata cacheMetadata = null;
        private OfflineInterface _offlineInterface;// Interface used when offline
        private Int32[] _localeids;
        /// <summary>
        /// XmlIgnore keeps these settings out of XML serialization of this object.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Int32[] localeIds
        {
            get
            {
                return _localeids;
            }
            set
            {
                _localeids = value;
            }
        }

        private bool _odcslogconfigfilepresent;
        [System.Xml.Serialization.XmlIgnore]
        public bool ODCSLogConfigFilePresent
        {
            get
            {
                return _odcslogconfigfilepresent;
            }
            set
            {
                _odcslogconfigfilepresent = value;
            }
        }

        /// <summary>
        /// Returns the flag passed to the constructor; the file system is not checked here, so
        /// getExcelQueryOptions may still fail to open the file.
        /// </summary>
        public Boolean ODCSLogConfigFileExists()
        {
            return _odcslogconfigfilepresent;
        }

        private String _odcslogconfigfilename;
        [System.Xml.Serialization.XmlIgnore]
        public String ODCSLogConfigFileName
        {
            get
            {
                return _odcslogconfigfilename;
            }
            set
            {
                _odcslogconfigfilename = value;
            }
        }

        public String getODCSLogConfigFileName()
        {
            return _odcslogconfigfilename;
        }

        /// <summary>
        /// login runs first, so the startup debug output is written before the log file settings
        /// and progress bar wrapper are stored.
        /// </summary>
        public ServerProvider(GARRETRA.FM.Common.CommonServerProvider csp, bool filepresent, string filename, ProgressBarWrapperIterface progressBarWrapper)
        {
            login(csp);
            _fmExcelServiceUrlcache = null;
            _odcsExcelServiceUrlcache = null;
            _odcslogconfigfilepresent = filepresent;
            _odcslogconfigfilename = filename;
            _progressBarWrapper = progressBarWrapper;
        }

        /// <summary>
        /// Writes _csp's application output and the three resolved service URLs to the debug log,
        /// framed by separator lines.
        /// </summary>
        private void outputApplicationInfoDebugInformation()
        {
            Global.DebugMessage("================================", Global.DebugMessageLevel.Info);
            Global.DebugMessage("Application Location Information", Global.DebugMessageLevel.Info);
            Global.DebugMessage("--------------------------------", Global.DebugMessageLevel.Info);

            String NONE_WARNING = "None.";

            if (_csp == null)
            {
                Global.DebugMessage(NONE_WARNING, Global.DebugMessageLevel.Info);
            }
            else
            {
                // The three service URL lines are appended to the list from getApplicationOutput
                // before it is logged.
                List<String> applicationList = _csp.getApplicationOutput();
                applicationList.Add("FMExcelService is running against " + _csp.getServiceURL(ServerProvider.FMEXCELSERVICE) + ".");
                applicationList.Add("ODCSExcelService is running against " + _csp.getServiceURL(ServerProvider.ODCSEXCELSERVICE) + ".");
                applicationList.Add("SupplementalDataService is running against " + _csp.getServiceURL(ServerProvider.SUPPLEMENTALDATASERVICE) + ".");

                if (applicationList == null || applicationList.Count <= 0)
                {
                    Global.DebugMessage(NONE_WARNING, Global.DebugMessageLevel.Info);
                }
                else
                {
                    foreach (String output in applicationList)
                    {
                        Global.DebugMessage(output, Global.DebugMessageLevel.Info);
                    }
                }
            }

            Global.DebugMessage("================================", Global.DebugMessageLevel.Info);
        }

        public GARRETRA.FM.Common.CommonServerProvider getServerInfo()
        {
            return _csp;
        }

        /// <summary>
        /// Returns an empty string rather than null when no CommonServerProvider is held.
        /// </summary>
        public String getUserId()
        {
            if (_csp == null)
            {
                return String.Empty;
            }

            return _csp.goingAwayGetSecurityId();
        }

        private ProgressBarWrapperIterface _progressBarWrapper;

        private Boolean _offline = false;

        /// <summary>
        /// Does nothing if already offline. With retainOriginalOfflineFilename true the current
        /// OfflineInterface is kept, and if none was ever set isOffline stays false. Clearing
        /// _loggedIn means login must be called again after goOnline before online proxies are
        /// returned.
        /// </summary>
        public void goOffline(OfflineInterface offlineInterface, bool retainOriginalOfflineFilename)
        {
            if (isOffline()) return;
            if (!retainOriginalOfflineFilename)
            {
                _offlineInterface = offlineInterface;
            }
            _offline = true;
            _loggedIn = false;
        }

        /// <summary>
        /// Clears only the offline flag; _loggedIn stays false from goOffline, so getODCS returns
        /// null until login is called.
        /// </summary>
        public void goOnline()
        {
            if (!isOffline()) return;
            _offline = false;
        }

        /// <summary>
        /// Skips everything when already logged in. A null csp keeps the previously held provider,
        /// and _loggedIn is set even then, but isLoggedIn still reports false until a connected
        /// provider is held.
        /// </summary>
        public void login(GARRETRA.FM.Common.CommonServerProvider csp)
        {
            if (isLoggedIn()) return;
            _offline = false;
            if (csp != null)
            {
                _csp = csp;
            }

            outputApplicationInfoDebugInformation();

            _loggedIn = true;
        }
        /// <summary>
        /// Clearing the URL caches makes the next proxy request resolve URLs from the provider held
        /// at that time; the ODCS cache and supplemental proxies are kept.
        /// </summary>
        public void logout()
        {
            if (!isLoggedIn()) return;
            _loggedIn = false;
            _fmExcelServiceUrlcache = null;
            _odcsExcelServiceUrlcache = null;
            _fmProviderUrl = null;
        }
        /// <summary>
        /// All four conditions must hold: a provider is held, it reports connected, offline mode is
        /// not active and login has run.
        /// </summary>
        public Boolean isLoggedIn()
        {
            if (_csp != null && _csp.isConnected() && !isOffline() && _loggedIn)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The offline flag counts only while an OfflineInterface is set; with none, this returns
        /// false even after goOffline.
        /// </summary>
        public Boolean isOffline()
        {
            if (_offlineInterface == null) return false;
            return _offline ? true : false;
        }

        public ProductState getProductState()
        {
            return _productState;
        }
        public void setProductState(ProductState productState)
        {
            _productState = productState;
        }

        /// <summary>
        /// Converts a Windows LCID into two-letter language and region codes plus the Windows
        /// variant and asks ODCS for matching locale ids; for example 1033 gives language "en" and
        /// country "US". CultureInfo and RegionInfo throw for an LCID they do not support.
        /// </summary>
        public int[] queryLocaleids(int userlcid)
        {
            ODCSWebServiceInterface odcs = getODCS();
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(userlcid);
            System.Globalization.RegionInfo regionInfo = new System.Globalization.RegionInfo(userlcid);
            getLocaleIdsRequest req = new getLocaleIdsRequest();
            req.language = cultureInfo.TwoLetterISOLanguageName;
            req.country = regionInfo.TwoLetterISORegionName;
            req.variant = Constants.Windows_Variant;
            return odcs.getLocaleIds(req);
        }

        public int[] getLocaleids()
        {
            return localeIds;
        }

        public void setLocaleids(int[] localeids)
        {
            localeIds = localeids;
        }

        public ODCSWebServiceInterface getMetaData()
        {
            return getODCS();
        }

        /// <summary>
        /// A non-null supplemental provider gets a new ODCSWebServiceSupplementalDataProvider built
        /// with this ServerProvider; otherwise the plain ODCS proxy is returned.
        /// </summary>
        public ODCSWebServiceInterface getQuery(SupplementalDataProviderInterface universalDataProviderInterface)
        {
            if (universalDataProviderInterface != null)
            {
                return new ODCSWebServiceSupplementalDataProvider(universalDataProviderInterface, this);
            }
            return getQuery();
        }

        public ODCSWebServiceInterface getQuery()
        {
            return getODCS();
        }

        /// <summary>
        /// Same choice as getQuery with a supplemental provider.
        /// </summary>
        public ODCSWebServiceInterface getODCS(SupplementalDataProviderInterface universalDataProviderInterface)
        {
            if (universalDataProviderInterface != null)
            {
                return new ODCSWebServiceSupplementalDataProvider(universalDataProviderInterface, this);
            }
            return getODCS();
        }

        public ODCSWebServiceInterface getVCubes()
        {
            return getODCS();
        }

        public ODCSCache getODCSCache()
        {
            if (_odcsCache == null)
            {
                _odcsCache = new ODCSCache();
            }
            return _odcsCache;
        }
        public void clearODCSCache()
        {
            _odcsCache = null;
        }

        /// <summary>
        /// Each call builds a new ODCSWebService proxy with the provider's cached ticket-granting
        /// ticket; only the URL is cached between calls. Offline returns a local implementation
        /// over the OfflineInterface, and not logged in returns null.
        /// </summary>
        public ODCSWebServiceInterface getODCS()
        {
            if (isOffline()) return new ODCSWebServiceLocal(_offlineInterface);
            if (!isLoggedIn()) return null;
            if (String.IsNullOrEmpty(_odcsExcelServiceUrlcache))
            {
                // new Uri throws UriFormatException if the service URL is not absolute;
                // AbsoluteUri stores it in normalized form.
                Uri embeddedUri = new Uri(_csp.getServiceURL(ODCSEXCELSERVICE));
                _odcsExcelServiceUrlcache = embeddedUri.AbsoluteUri;
            }

            ODCSWebService service = null;
            // Times the proxy construction and passes the result to the debug log.
            PerfTimer perfTimer1 = new PerfTimer("PROXY: new Server.ODCS.ODCSWebService took {0}s.");
            perfTimer1.start();
            service = new ODCSWebService(_odcsExcelServiceUrlcache, _csp.getCachedTicketGrantingTicket());
            perfTimer1.end();
            perfTimer1.display(Global.DebugMessageLevel.Info,100);

            // A Global.WebClientTimeout of zero means no setting, so the default from Constants is
            // used.
            if (Global.WebClientTimeout != 0)
			{
				service.Timeout = Global.WebClientTimeout;
			}
			else
			{
				service.Timeout = Constants.WebClientTimeout_Default;
			}

            // cacheMetadata decides the wrapper type, so setting or clearing it affects only
            // proxies created afterwards.
            if (cacheMetadata != null)
            {
                return new ODCSWebServiceCache(service, cacheMetadata);
            }
            return new ODCSWebServiceOverride(service);
        }

        /// <summary>
        /// Returns null when no CommonServerProvider is held.
        /// </summary>
        public GARRETRA.FM.Common.FMAuthenticationService.FMAuthenticationService getFMAuthenticationService()
        {
            if (_csp == null) return null;
            return _csp.getAuthenticationService();
        }

        /// <summary>
        /// Follows the same steps as getODCS for the FM Excel service: local implementation
        /// offline, null when not logged in, otherwise a new proxy from the cached URL with the
        /// same timeout and wrapper rules.
        /// </summary>
        public FMExcelServiceInterface getFMExcelService()
        {
            if (isOffline()) return new FMExcelServiceLocal(_offlineInterface);
            if (!isLoggedIn()) return null;
            if (String.IsNullOrEmpty(_fmExcelServiceUrlcache))
            {
                Uri embeddedUri = new Uri(_csp.getServiceURL(FMEXCELSERVICE));
                _fmExcelServiceUrlcache = embeddedUri.AbsoluteUri;
            }
            FMExcelService.FMExcelService service = null;
            PerfTimer perfTimer1 = new PerfTimer("PROXY: new FMExcelService.FMExcelService took {0}s.");
            perfTimer1.start();
            service = new FMExcelService.FMExcelService(_fmExcelServiceUrlcache, _csp.getCachedTicketGrantingTicket());
            perfTimer1.end();
            perfTimer1.display(Global.DebugMessageLevel.Info,100);

			if (Global.WebClientTimeout != 0)
			{
				service.Timeout = Global.WebClientTimeout;
			}
			else
			{
				service.Timeout = Constants.WebClientTimeout_Default;
			}

            if (cacheMetadata != null)
            {
                return new FMExcelServiceCache(service, cacheMetadata);
            }
            return new FMExcelServiceOverride(service);
        }

        /// <summary>
        /// Builds query options from the arguments. A null qcto gives empty override arrays instead
        /// of null. When the log config flag is set, the whole file becomes logRequest and
        /// logrequestset is true; if reading fails the exception is traced, logRequest stays null
        /// and logrequestset stays false.
        /// </summary>
        public ExcelQueryOptions getExcelQueryOptions(out bool logrequestset, bool returnCellTypes, QueryCellTypeOverride qcto, String filterMemberCombinationRules, int visbilityRulesBitMask, int formId, int formSetId, bool excludeZeroValues)
        {
            ExcelQueryOptions exqo = new ExcelQueryOptions();
            exqo.logRequest = null;
            exqo.returnCellTypes = returnCellTypes;
            if (qcto != null)
            {
                exqo.cellTypeOverrideDimTypeIds = qcto.cellTypeOverrideDimTypeIds;
                exqo.cellTypeOverrideOldMemberIds = qcto.cellTypeOverrideOldMemberIds;
                exqo.cellTypeOverrideNewMemberIds = qcto.cellTypeOverrideNewMemberIds;
            }
            else
            {
                exqo.cellTypeOverrideDimTypeIds = new int[0];
                exqo.cellTypeOverrideOldMemberIds = new int[0];
                exqo.cellTypeOverrideNewMemberIds = new int[0];
            }
            // Lines are joined with no separator: lines "<a>" and "</a>" become "<a></a>".
            String logrequest = "";
            logrequestset = false;
            if (ODCSLogConfigFileExists())
            {
                String ODCSLogConfigFileName = getODCSLogConfigFileName();
                Global.DebugMessage("Found ODCS log configuration file: " + ODCSLogConfigFileName, Global.DebugMessageLevel.Info);
                try
                {
                    using (StreamReader sr = new StreamReader(ODCSLogConfigFileName))
                    {
                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            logrequest += line;
                        }
                    }
                    // Assigned only after the whole file is read, so a partial read never reaches
                    // the options.
                    exqo.logRequest = logrequest;
                    logrequestset = true;
                }
                catch (Exception e)
                {
                    Global.TraceException(e, Constants.ODCS_Config_File, Global.DebugMessageLevel.Error);
                }
            }

            exqo.filterMemberCombinationRules = filterMemberCombinationRules;
            exqo.visibilityRulesBitMask = visbilityRulesBitMask;
            exqo.formId = formId;
            exqo.formSetId = formSetId;
            return exqo;
        }

        public void setTPI(TargetProviderInterface tpi)
        {
            _tpi = tpi;
        }

        public TargetProviderInterface getTPI()
        {
            return _tpi;
        }

        public OfflineInterface getOfflineInterface()
        {
            return _offlineInterface;
        }

        public void setOfflineInterface(OfflineInterface offlineInterface)
        {
            _offlineInterface = offlineInterface;
        }

        private TargetProviderInterface _tpi;

        /// <summary>
        /// Created on the first addSupplementalProvider call; maps a supplemental provider code to
        /// its SOAP proxy.
        /// </summary>
        private Dictionary<String, Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService> _suppInstanceDictionary = null;

        /// <summary>
        /// Each call builds a new proxy for the url and replaces any proxy already stored under the
        /// same code. It reads the ticket from _csp, so a CommonServerProvider must be held.
        /// </summary>
        public void addSupplementalProvider(String suppProviderCode, String url)
        {
            if (_suppInstanceDictionary == null)
            {
                _suppInstanceDictionary = new Dictionary<String, Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService>();
            }
            if (!_suppInstanceDictionary.ContainsKey(suppProviderCode))
            {
                _suppInstanceDictionary.Add(suppProviderCode, null);
            }

            PerfTimer perfTimer1 = new PerfTimer("PROXY: new Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService took {0}s.");
            perfTimer1.start();
            GARRETRA.FM.Common.SOAPService service = new Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService(url, _csp.getCachedTicketGrantingTicket());
            perfTimer1.end();
            perfTimer1.display(Global.DebugMessageLevel.Info,100);


            // The proxy is created as the concrete supplemental service type, so this cast back to
            // it succeeds.
            _suppInstanceDictionary[suppProviderCode] = (Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService)service;
        }

        /// <summary>
        /// Returns null for an unknown code or a null entry; otherwise calls getCASTicket on the
        /// stored proxy and returns it.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData.SOAPServiceSupplementalDataService getSupplementalProvider(String suppProviderCode)
        {
            if (_suppInstanceDictionary == null || !_suppInstanceDictionary.ContainsKey(suppProviderCode) || _suppInstanceDictionary[suppProviderCode] == null) return null;
            GARRETRA.FM.Common.SOAPService originalProvider = _suppInstanceDictionary[suppProviderCode];
            if (originalProvider != null)
            {
                originalProvider.getCASTicket();
            }
            return _suppInstanceDictionary[suppProviderCode];
        }

        /// <summary>
        /// Resolves the SupplementalDataService URL once and keeps it until logout; returns null
        /// while offline or not logged in.
        /// </summary>
        public String getFMProviderUrl()
        {
            if (isOffline() || !isLoggedIn())
            {
                return null;
            }

            if (_fmProviderUrl == null)
            {
                Uri embeddedUri = new Uri(_csp.getServiceURL(SUPPLEMENTALDATASERVICE));
                _fmProviderUrl = embeddedUri.AbsoluteUri;
            }
            return _fmProviderUrl;
        }

        public ProgressBarWrapperIterface getProgressBarWrapper()
        {
            return _progressBarWrapper;
        }

        /// <summary>
        /// Calls getFMExcelService only for its side effect of filling the URL cache and discards
        /// the proxy; the result is still null when offline or not logged in.
        /// </summary>
        public string getFMExcelServiceURL()
        {
            if (String.IsNullOrEmpty(_fmExcelServiceUrlcache))
            {
                getFMExcelService();
            }
            return _fmExcelServiceUrlcache;
        }

		public void setTPOverrideInfo(TargetProviderOverrideInfo tpOverrideInfo)
		{
			_tpOverrideInfo = tpOverrideInfo;
		}

		public TargetProviderOverrideInfo getTPOverrideInfo()
		{
			return _tpOverrideInfo;
		}

		private TargetProviderOverrideInfo _tpOverrideInfo;
	}


    public class ApplicationInfo
    {
        public ApplicationInfo() { }

        public Boolean secure;
        public String machine;
        public int port;
        public String appname;
        public String path;
        public String uri;
    }

	/// <summary>
	/// Snapshot of a target provider's form set id, form id and budget mode; the private setters
	/// mean only the factory below fills them.
	/// </summary>
	public class TargetProviderOverrideInfo
	{
		public int formsetId { get; private set; }
		public int formId { get; private set; }
		public Constants.BudgetMode budgetMode { get; private set; }

		/// <summary>
		/// Returns null for a null provider, so callers can pass an optional override straight
		/// through.
		/// </summary>
		public static TargetProviderOverrideInfo getTargetProviderOverrideInfo(TargetProviderInterface tpiOverride)
		{
			if (tpiOverride == null)
			{
				return null;
			}
			else
			{
				return new TargetProviderOverrideInfo(tpiOverride);
			}
		}

		private TargetProviderOverrideInfo(TargetProviderInterface tpiOverride)
		{
			formsetId = tpiOverride.getFormSetId();
			formId = tpiOverride.getFormId();
			budgetMode = tpiOverride.getBudgetMode();
		}
	}
}
