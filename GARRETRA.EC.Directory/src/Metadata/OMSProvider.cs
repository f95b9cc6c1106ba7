/*
 * Connects to a metadata server through a COM object factory, walking the configured host/port
 * list until one node accepts, prompting for credentials when a login is rejected, and then
 * reshaping that list to match the cluster the server itself reports. Once connected, the single
 * COM connection held in m_iOMI backs the other members. String class names are switched to
 * per-class get, put and delete handlers, folder trees are fetched by building XMLSelect queries,
 * and permission checks go through a security interface cast from the same object. Callers must
 * Connect first unless ConnectOnDemand is set, and m_State decides whether Initialize runs and
 * whether the connected event fires. GetObjects and GetObject serialise their dispatch on m_Sync.
 */
namespace GARRETRA.EC.Directory.Metadata
{
    using System.Collections.ObjectModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Linq;

    using log4net;

    using GARRETRA.EC.Directory.Metadata.Utilities;
    using GARRETRA.EC.Directory.WebServices;
    using GARRETRA.EC.Utilities;

    using GARRETRAObjectManager;

    public sealed partial class OMSProvider : Provider, IOMSObject
    {
        private const string c_OMRV92CLSID = "0217E202-B560-11DB-AD91-001083FF6836";
        private const string c_WorkspaceServerCLSID = "440196D4-90F0-11D0-9F41-00A024BB830C";
        private const string c_GridServerCLSID = "D7E796B4-654C-4ab3-B690-657EE79309FB";
        private const string c_OLAPServerCLSID = "f3f46472-1e31-11d5-87c2-00c04f38f9f6";
        private const string c_SPServerCLSID = "15931E31-667F-11D5-8804-00C04F35AC8C";
        private const string c_BadMetadata = "Unexpected metadata found while processing object:";

        /// <summary>
        /// 268435456 is 2^28, so as a flag it sets bit 28 and keeps the value below the sign bit of
        /// the 32-bit field.
        /// </summary>
        private const int c_TrustedOMSFlag = 268435456; // first unused bit in a 32 bit field.  Metadata treats the field as
        // a signed integer - so it can't exceed 2 ^ 31.

        private const int c_OMSFlags = 8580; // 8448 + 128 + 4 - visible + set by server (4098 is bit pattern for x24130 / x3582)

        /// <summary>
        /// Maps repository IDs of the form "A0000001.&lt;prefix&gt;" to the values returned by
        /// GetRepositoryForObject; as a StringDictionary its keys are compared case-insensitively.
        /// </summary>
        private readonly StringDictionary m_RepositoriesById = new StringDictionary();
        /// <summary>
        /// Lock object that GetObjects and GetObject hold for the whole class dispatch, so only one
        /// of those requests uses the COM connection at a time.
        /// </summary>
        private object m_Sync = new object();

        /// <summary>
        /// Holds the connection that was live when Impersonate ran; the next MakeConnection(host,
        /// port) releases it after the replacement connection has been created.
        /// </summary>
        private SASOMI.IOMI m_iTrustOMI;
        /// <summary>
        /// The live COM connection; Connect copies it into m_Connection and casts it to the
        /// security interfaces, and Disconnect releases it and sets it to null.
        /// </summary>
        private SASOMI.IOMI m_iOMI;
        private SASOMI.ISecurity_1_1 m_iSecurity;
        private SASOMI.ISecurityAdmin m_iSecurityAdmin;
        /// <summary>
        /// Set to this instance by Connect, so the folder and cluster queries call GetObjects
        /// through the IOMSObject interface.
        /// </summary>
        private IOMSObject m_iOMSObject;

        private Dictionary<string, ActionInfo> m_ActionInfo = new Dictionary<string, ActionInfo>();

        // Folders/Libraries are cached in a Dictionary for fast lookup & high reuse. Since folders/libraries provide no
        // path info, we need to keep track of the parent path folder for possible install
        private Dictionary<string, OMSObject> m_FolderCache = new Dictionary<string, OMSObject>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Cleared on Disconnect together with m_FolderCache, so neither survives a reconnect.
        /// </summary>
        private Dictionary<string, StringDictionary> m_WebServiceConfigurationProperties = new Dictionary<string, StringDictionary>();
        
        // OMSObject associated with current user's 
        private OMSObject m_OMSPerson;

        private string m_FoundationID;
        private string m_BIPServiceID;
        private string m_TaskFolderID;
        private string m_WIPURI;

        /// <summary>
        /// Turned on and off by the Trace setter; the OMSTrace instance in m_Trace is kept when
        /// tracing stops, so its results stay readable.
        /// </summary>
        private bool m_fTrace;
        private bool m_fCreateUserFolder;

        private OMSTrace m_Trace;

        /// <summary>
        /// Restore makes Connect skip both Initialize and the connected event. Disposing lets
        /// Initialize run but suppresses the event. Connect always ends in Connected, and
        /// Disconnect resets the state to None.
        /// </summary>
        private eConnectionState m_State;

        private RallaDex m_ServiceRegistryUnsecured;
        private RallaDex m_ServiceRegistrySecured;

        /// <summary>
        /// Maps an object class name to a key to a list of XML record strings. The "OMFolder" entry
        /// under key "/" holds the root folder records read by GetFolderHierarchy, each with Type
        /// and ID child elements.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> m_Cache;  // dude - down inside this crazy thing we use a string list

        private bool m_IncludeHiddenObjects;

        /// <summary>
        /// Asks the security interface whether the current connection holds a named permission on
        /// one object, addressed as "OMSOBJ:&lt;class&gt;/&lt;id&gt;". For example, class "Tree"
        /// and ID "A5X.B7" become "OMSOBJ:Tree/A5X.B7". The eligibility output is discarded. A
        /// COMException yields true so the caller enforces security itself, and any other exception
        /// propagates unchanged.
        /// </summary>
        public bool CheckAuthorization(string authorization, string objectClass, string objectID)
        {
            try
            {
                string objectString = string.Format(
                        CultureInfo.InvariantCulture,
                        "OMSOBJ:{0}/{1}",
                        objectClass,
                        objectID);

                string eligibility;
                bool isAuthorized;
                m_iSecurity.IsAuthorized(
                    string.Empty,
                    objectString,
                    authorization,
                    out eligibility,
                    out isAuthorized);
                return isAuthorized;
            }
            catch (COMException cex)
            {
                s_Logger.Error("ISecurity.IsAuthorized call failed");
                s_Logger.Error("Message from exception follows:");
                s_Logger.Error("  " + cex.Message);

                // error here indicates calling user may not be registered, which means that probaly all 
                // authorization checks will fail.  Consumer apps cannot tell difference between user not 
                // registered and not having permission, so we just return true and let app enforce it's security
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fixes the permission name to "Read"; the class and ID pass straight through to
        /// CheckAuthorization.
        /// </summary>
        public bool CheckReadAccess(string objectClass, string objectID)
        {
            return CheckAuthorization("Read", objectClass, objectID);
        }

        public bool CheckWriteAccess(string objectClass, string objectID)
        {
            return CheckAuthorization("WriteMetadata", objectClass, objectID);
        }

        /// <summary>
        /// Fixes both the permission and the class, so this always checks member-write rights on a
        /// Tree object.
        /// </summary>
        public bool CheckWriteContentsAccess(string objectID)
        {
            return CheckAuthorization("WriteMemberMetadata", "Tree", objectID);
        }

        public override void Connect()
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.Debug("Enter: Connect() for: " + this.HostNames + " : " + this.Ports);
            }

            this.MakeConnection();
            this.m_Connection = this.m_iOMI;
            // Both casts use "as", so either field is null when the COM object lacks that
            // interface; they must follow MakeConnection, which replaces m_iOMI.
            this.m_iSecurity = this.m_iOMI as SASOMI.ISecurity_1_1;
            this.m_iSecurityAdmin = this.m_iOMI as SASOMI.ISecurityAdmin;

            // Metadata servers support IOMSObject directly
            this.m_iOMSObject = this;

            // A Restore reconnect reuses existing state without rerunning Initialize or notifying
            // listeners, while Disposing still initializes but stays silent.
            if (this.m_State != eConnectionState.Restore)
            {
                this.Initialize();

                if (this.m_State != eConnectionState.Disposing)
                {
                    this.FireProviderConnected();
                }
            }

            // Set last, so a failed MakeConnection or Initialize leaves the previous state in
            // place.
            this.m_State = eConnectionState.Connected;
        }

        /// <summary>
        /// Releases the COM connection with FinalReleaseComObject, which drops the wrapper's
        /// reference count to zero at once, then clears the folder and web-service caches.
        /// m_iTrustOMI and m_Cache are left as they are; Clear empties the latter.
        /// </summary>
        public override void Disconnect()
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.Debug("Enter: Disconnect() for: " + this.HostNames + " : " + this.Ports);
            }

            this.m_State = eConnectionState.None;

            if (this.m_iOMI != null)
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.m_iOMI);
                this.m_iOMI = null;
            }

            this.m_Connection = null;

            this.m_FolderCache.Clear();

            this.m_WebServiceConfigurationProperties.Clear();
            
            s_Logger.Info(string.Format(
                CultureInfo.InvariantCulture,
                "Provider disconnected \"{0}\"",
                this.DisplayName));
        }

        /// <summary>
        /// Empties each per-class dictionary inside m_Cache without removing the class keys. After
        /// Clear, m_Cache["OMFolder"] still exists but lacks "/", which makes GetFolderHierarchy
        /// repopulate the root folders. Nothing happens if the cache was never built.
        /// </summary>
        internal override void Clear()
        {
            if (this.m_Cache == null)
            {
                return;
            }

            foreach (Dictionary<string, List<string>> html in this.m_Cache.Values)
            {
                html.Clear();
            }
        }

        /// <summary>
        /// Marks the provider as being torn down so that a later Connect skips
        /// FireProviderConnected; Connect still ends by setting Connected.
        /// </summary>
        internal void Disposing()
        {
            s_Logger.Warn("Disposing - Avoid firing connection events");
            this.m_State = eConnectionState.Disposing;
        }

        /// <summary>
        /// Connects with the current credentials, then asks the bridge connection for a new ID
        /// bound to userid and stores the returned name and password as this provider's
        /// credentials. The current connection is kept in m_iTrustOMI. The new credentials take
        /// effect on the next MakeConnection, which also releases that kept connection. Any
        /// failure, including the connection not exposing the bridge interface, is logged and
        /// rethrown as a Connection MetadataException carrying connection details.
        /// </summary>
        internal void Impersonate(string userid)
        {
            if (string.IsNullOrEmpty(userid))
            {
                throw new ArgumentNullException("userid");
            }

            this.MakeConnection();

            try
            {
                string name;
                string password;
                GARRETRACombridge.ICombridgeConnection conn = this.m_iOMI as GARRETRACombridge.ICombridgeConnection;
                conn.GetNewID(userid, out name, out password);

                this.m_Userid = name;
                this.m_Password = password;

                this.m_iTrustOMI = this.m_iOMI;
            }
            catch (Exception ex)
            {
                s_Logger.Error(string.Format(CultureInfo.InvariantCulture, "Impersonation failed for {0}", this.m_Userid));
                s_Logger.Error("Message from exception follows:");
                s_Logger.Error("  " + ex.Message);

                MetadataException mex = new MetadataException(eErrorCode.Connection, "Connection failed", ex);
                DumpConnectionInfo(mex);

                throw mex;
            }
        }

        public Collection<OMSObject> GetFolderHierarchy(bool filterSystem)
        {

            /*
             * Call PopulateRootFolders() since it results in a call to PopulateCache
             * We need entries in the cache for root folders (OMSObjectHierarchy.MetadataRoot)
             */
            if (!this.m_Cache.ContainsKey("OMFolder") || !this.m_Cache["OMFolder"].ContainsKey("/"))
            {
                PopulateRootFolders();
            }

            List<string> list = this.m_Cache["OMFolder"]["/"];

            if (!m_Cache.ContainsKey("OMFolder") || !m_Cache["OMFolder"].ContainsKey("/"))
            {
                throw new MetadataException(eErrorCode.MetadataMissing, "Unable to determine root folders");
            }

            StringBuilder searchString = new StringBuilder();

            bool first = true;

            XElement el;

            foreach (var i in list)
            {
                // First() throws InvalidOperationException if a record has no Type or ID
                // descendant, so each cached root record must carry both.
                el = XElement.Parse(i);

                string t = el.Descendants("Type").Select(el2 => el2).First().Value;

                if (filterSystem && t == "System")
                {
                    continue;
                }
                
                string id = el.Descendants("ID").Select(el2 => el2).First().Value;
                
                searchString.AppendFormat(
                    "{0}@ID='{1}'",
                    first ? string.Empty : " or ",
                    id);

                // The flag places " or " only between terms, never before the first.
                first = false;
            }

            // The search sits in an XMLSelect element with the template appended right after it,
            // forming the single options string that GetObjects receives.
            string s = string.Format("<XMLSelect search=\"Tree[{0}]\"/>", searchString.ToString());
            // The template asks for the listed Tree attributes plus the SubTrees association, so
            // each returned object carries its direct child trees.
            Collection<OMSObject> colTocs = m_iOMSObject.GetObjects(
                "Tree",
                s + "<Templates><Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">  <SubTrees/></Tree></Templates>");

            return colTocs;
        }

        /// <summary>
        /// Uses the same template as the other overloads, restricted to the one tree with the given
        /// metadata ID; the ID is inserted into the search text as is.
        /// </summary>
        public Collection<OMSObject> GetFolderHierarchy(string rootMetadataId)
        {
            string s = string.Format("<XMLSelect search=\"Tree[@ID='{0}']\"/>", rootMetadataId);

            Collection<OMSObject> colTocs = m_iOMSObject.GetObjects(
                "Tree",
                s + "<Templates><Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">  <SubTrees/></Tree></Templates>");

            return colTocs;
        }

        public Collection<OMSObject> GetFolderHierarchy(string[] rootMetadataIds)
        {
            StringBuilder searchString = new StringBuilder();

            bool first = true;

            foreach (string id in rootMetadataIds)
            {
                searchString.AppendFormat(
                    "{0}@ID='{1}'",
                    first ? string.Empty : " or ",
                    id);

                first = false;
            }

            string s = string.Format(
                "<XMLSelect search=\"Tree[{0}]\"/>",
                searchString.ToString());

            Collection<OMSObject> colTocs = m_iOMSObject.GetObjects(
                "Tree",
                s + "<Templates><Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">  <SubTrees/></Tree></Templates>");

            return colTocs;
        }

        /// <summary>
        /// Connects first when ConnectOnDemand is set and no connection exists, then switches on
        /// the class name to a per-class reader under m_Sync. An unknown class name throws
        /// ObjectNotSupported, with connection details and the class name in the exception data.
        /// </summary>
        public override List<string> GetObjects(
            string className,
            string[] parms)
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.DebugFormat(
                    "Enter: GetObjects(className = {0}, parms = {1})",
                    className,
                    parms == null ? "null" : parms.ToString());
            }

            if (this.ConnectOnDemand && this.m_Connection == null)
            {
                this.Connect();
            }

            // Unlike GetObject, PutObject and DeleteObject, a still-missing connection returns
            // null here instead of throwing, so callers must check for null.
            if (this.m_Connection == null)
            {
                return null;
            }

            List<string> results;
            lock (this.m_Sync)
            {
                string omsObjectClass = className;
                switch (omsObjectClass)
                {
                    // The three server classes share one reader; the class name selects the server
                    // type, while the association name and third argument stay the same.
                    case "Server":
                    case "OlapServer":
                    case "StoredProcessServer":
                        results = this.GetServers(className, "ServerContext", "GARRETRA Application Server");
                        break;
                    case "Library":
                        results = this.GetLibraries(parms);
                        break;
                    case "User":
                        results = this.GetUsers();
                        break;
                    case "Group":
                        results = this.GetGroups();
                        break;
                    case "Identity":
                        results = this.GetIdentities(parms);
                        break;
                    case "Action":
                        results = this.GetActions(parms);
                        break;
                    // Each content class in this list goes through one generic reader keyed by
                    // class name, with parms passed through unchanged.
                    case "EGProject":
                    case "SGAWorkspace":
                    case "AMOExcelDocument":
                    case "AMOWordDocument":
                    case "AMOPPDocument":
                    case "InformationMap":
                    case "OMCube":
                    case "OMDataset":
                    case "OMFile":
                    case "OMLibrary":
                    case "OMFolder":
                    case "Prompt":
                    case "PromptGroup":
                    case "StoredProcess":
                    case "Report":
                    case "Dashboard":
                    case "Indicator":
                    case "StMReport":
                    case "BIReport":
                        results = this.GetOMObjects(className, parms);
                        break;
                    default:
                        {
                            MetadataException x = new MetadataException(eErrorCode.ObjectNotSupported, "Requested object type not supported by OMS provider");
                            this.DumpConnectionInfo(x);
                            x.Data["className"] = className;

                            throw x;
                        }
                }
            }

            return results;
        }

        /// <summary>
        /// Follows the same connect-on-demand rule as GetObjects, but a missing connection throws
        /// InvalidOperationException. Only Login and the three server classes are supported. The
        /// server cases read the server name from parms[0], so parms must hold at least one
        /// element.
        /// </summary>
        internal override string GetObject(
            string className,
            string[] parms)
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.DebugFormat(
                    "Enter: GetObject(className = {0}, parms = {1})",
                    className,
                    parms == null ? "null" : parms.ToString());
            }

            if (this.ConnectOnDemand && this.m_Connection == null)
            {
                this.Connect();
            }

            if (this.m_Connection == null)
            {
                throw new InvalidOperationException("Connection to metadata server is required");
            }

            string result;
            string user;
            lock (this.m_Sync)
            {
                switch (className)
                {
                    case "Login":
                        // GetLogin also returns a second value through its out parameter, which
                        // this path discards.
                        result = this.GetLogin(parms, out user);
                        break;
                    case "Server":
                    case "OlapServer":
                    case "StoredProcessServer":
                        result = this.GetServer(parms[0], className, "ServerContext");
                        break;
                    default:
                        {
                            MetadataException x = new MetadataException(eErrorCode.ObjectNotSupported, "Requested object type not supported by Provider");
                            this.DumpConnectionInfo(x);
                            x.Data["className"] = className;

                            throw x;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one object described by xmlStr. Document-style classes all go through PutProject
        /// with a class-specific type string such as "Project.EG", while logins, folders, actions
        /// and files have their own writers.
        /// </summary>
        internal override void PutObject(
            string className,
            string xmlStr)
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.DebugFormat(
                    "Enter: PutObject(className = {0}, xmlStr = {1})",
                    className,
                    xmlStr);
            }

            if (this.ConnectOnDemand && this.m_Connection == null)
            {
                this.Connect();
            }

            if (this.m_Connection == null)
            {
                throw new InvalidOperationException("Connection to metadata server is required");
            }

            string omObjClass = className;
            switch (omObjClass)
            {
                case "Login":
                    this.PutLogin(xmlStr);
                    break;
                case "SGAWorkspace":
                    this.PutProject(xmlStr, className, "Project.GaWorkspace");
                    break;
                case "EGProject":
                    this.PutProject(xmlStr, className, "Project.EG");
                    break;
                case "AMOExcelDocument":
                    this.PutProject(xmlStr, className, "Project.AMOExcel");
                    break;
                case "AMOWordDocument":
                    this.PutProject(xmlStr, className, "Project.AMOWord");
                    break;
                case "AMOPPDocument":
                    this.PutProject(xmlStr, className, "Project.AMOPowerPoint");
                    break;
                case "OMFolder":
                    this.PutOMFolder(xmlStr);
                    break;
                case "Action":
                    this.PutAction(xmlStr);
                    break;
                case "OMFile":
                    this.PutOMFile(xmlStr);
                    break;
                default:
                {
                    MetadataException x = new MetadataException(eErrorCode.ObjectNotSupported, "Requested object type not supported by Provider");
                    this.DumpConnectionInfo(x);
                    x.Data["className"] = className;

                    throw x;
                }

            }
        }

        /// <summary>
        /// Maps each supported class to the metadata type to remove and builds a one-element delete
        /// request; for example, an OMFolder with ID "A1.B2" becomes &lt;Tree Id="A1.B2"/&gt;.
        /// SecurityElement.Escape turns XML special characters such as &amp; and " into entities,
        /// so the ID stays inside the attribute. The request is sent to DeleteMetadata once, after
        /// the switch.
        /// </summary>
        internal override void DeleteObject(
            string className,
            string[] parms)
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.DebugFormat(
                    "Enter: DeleteObject(className = {0}, parms = {1})",
                    className,
                    parms == null ? "null" : parms.ToString());
            }

            if (this.ConnectOnDemand && this.m_Connection == null)
            {
                this.Connect();
            }

            if (this.m_Connection == null)
            {
                throw new InvalidOperationException("Connection to metadata server is required");
            }

            String deleteText;
            string folderName;
            MetadataException x;
            string omObjClass = className;
            switch (omObjClass)
            {
                case "Login":
                    string user = this.GetLogin(parms, out folderName);
                    // The second output of GetLogin is used as the login ID. The delete is skipped
                    // silently when that ID is null or when the returned XML contains a <Group>
                    // element, compared case-insensitively.
                    if (folderName != null && user.IndexOf("<Group>", StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        deleteText = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\"/>", "Login", SecurityElement.Escape(folderName));
                    }
                    else
                    {
                        return;
                    }

                    break;
                case "OMFolder":
                    // A folder must be empty first; otherwise FolderNotEmpty is thrown with the
                    // folder ID in the exception data and nothing is deleted.
                    if (!this.IsFolderEmpty(parms[0]))
                    {
                        x = new MetadataException(eErrorCode.FolderNotEmpty, "Folder contains objects and/or sub folders");
                        this.DumpConnectionInfo(x);
                        x.Data["folderName"] = parms[0];
                        throw x;
                    }

                    deleteText = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\"/>", "Tree", SecurityElement.Escape(parms[0]));
                    break;
                case "EGProject":
                case "AMOExcelDocument":
                case "AMOWordDocument":
                case "AMOPPDocument":
                case "SGAWorkspace":
                    // All document-style classes are stored as the same metadata type, so they
                    // share one delete form.
                    deleteText = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\"/>", "ClassifierMap", SecurityElement.Escape(parms[0]));
                    break;
                case "Library":
                    deleteText = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\"/>", "GARRETRALibrary", SecurityElement.Escape(parms[0]));
                    break;
                case "Action":
                    deleteText = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\"/>", "ApplicationAction", SecurityElement.Escape(parms[0]));
                    break;
                default:
                    {
                        x = new MetadataException(eErrorCode.ObjectNotSupported, "Requested object type not supported by Provider");
                        this.DumpConnectionInfo(x);
                        x.Data["className"] = className;

                        throw x;
                    }
            }

            this.DeleteMetadata(
                deleteText,
                string.Empty);
        }

        /// <summary>
        /// Derives the repository ID from the part of the object ID before its first dot; for
        /// example, "A5ABC123.B0000001" gives "A0000001.A5ABC123", which is then looked up in
        /// m_RepositoriesById. An ID with no dot makes Substring throw ArgumentOutOfRangeException,
        /// and an unknown repository throws InvalidOperationException.
        /// </summary>
        public string GetRepositoryForObject(string objectID)
        {
            if (string.IsNullOrEmpty(objectID))
            {
                throw new ArgumentNullException("objectID");
            }

            string repoId = "A0000001." + objectID.Substring(0, objectID.IndexOf('.'));

            if (!this.m_RepositoriesById.ContainsKey(repoId))
            {
                throw new InvalidOperationException("Repository not found. ID = " + repoId);
            }

            return this.m_RepositoriesById[repoId];
        }

        public OMSObject Person
        {
            get
            {
                return this.m_OMSPerson;
            }
        }
        
        public string FoundationID
        {
            get
            {
                return this.m_FoundationID;
            }
        }

        /// <summary>
        /// Falls back to "DefaultAuth" when the constructor's parm string was null or empty.
        /// </summary>
        public string AuthDomain
        {
            get
            {
                if (!string.IsNullOrEmpty(this.m_Parm))
                {
                    return this.m_Parm;
                }
                else
                {
                    return "DefaultAuth";
                }
            }
        }

        public bool HasWIP
        {
            get
            {
                return !string.IsNullOrEmpty(this.m_WIPURI);
            }
        }

        public override string DisplayName
        {
            get
            {
                return this.m_HostsAndPorts.DisplayString;
            }
        }

        /// <summary>
        /// Start creates the trace collector on first use and keeps it. Stop only turns the flag
        /// off, and Clear empties the collected results without changing the flag. Other values are
        /// ignored.
        /// </summary>
        public override eTraceCmd Trace
        {
            set
            {

                eTraceCmd cmd = value;
                switch (cmd)
                {
                    case eTraceCmd.Start:
                        if (this.m_Trace == null)
                        {
                            this.m_Trace = new OMSTrace(this);
                        }

                        this.m_fTrace = true;
                        break;
                    case eTraceCmd.Stop:
                        this.m_fTrace = false;
                        break;
                    case eTraceCmd.Clear:
                        if (this.m_Trace != null)
                        {
                            this.m_Trace.Clear();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns null until tracing has been started at least once.
        /// </summary>
        public override string TraceData
        {
            get
            {
                if (this.m_Trace != null)
                {
                    return this.m_Trace.Results;
                }

                return null;
            }
        }

        /// <summary>
        /// Queries the server through the IServer interface of the live connection. A zero return
        /// code wraps the status text in a ProviderStatus element, and any other code yields an
        /// empty string.
        /// </summary>
        public override string ServerStatus
        {
            get
            {
                SASOMI.IServer server = this.m_iOMI as SASOMI.IServer;

                string status;
                int ret = server.Status(string.Empty, out status, string.Empty);
                if (ret == 0)
                {
                    return "<ProviderStatus>" + status + "</ProviderStatus>";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Attaches the provider name, hosts, ports and user ID to the exception data for
        /// diagnostics; the password is not added.
        /// </summary>
        private void DumpConnectionInfo(Exception ex)
        {
            ex.Data["m_ProviderName"] = this.m_ProviderName;
            ex.Data["m_HostNames"] = this.m_HostsAndPorts.Hosts;
            ex.Data["m_Ports"] = this.m_HostsAndPorts.Ports;
            ex.Data["m_Userid"] = this.m_Userid;
        }

        /// <summary>
        /// A null or empty userid selects NoAuth, which MakeConnection turns into an integrated
        /// connection using the Negotiate package and the "Kerberos,NTLM" list passed to the base.
        /// Otherwise the user and password are sent. The debug line leaves the password out.
        /// </summary>
        internal OMSProvider(
            string hostname,
            string port,
            string userid,
            string password,
            string parm)
            : base(
            hostname,
            port,
            userid,
            password,
            parm,
            eSecurityPackage.Negotiate,
            string.Empty,
            "Kerberos,NTLM")
        {
            if (s_Logger.IsDebugEnabled)
            {
                s_Logger.DebugFormat(
                    CultureInfo.InvariantCulture,
                    "Constructor(hostname = {0}, port = {1}, userid = {2}, password, parm = {3}",
                    hostname,
                    port,
                    userid,
                    parm);
            }

            this.m_AuthType = string.IsNullOrEmpty(userid) ? eAuthType.NoAuth : eAuthType.UserPassword;
            this.m_Password = password;
        }

        internal OMSProvider()
            : base()
        {
        }

        internal OMSProvider(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Tries the configured nodes from the front of the list until one accepts. A failing node
        /// is removed and parked in deadNodes, then appended back at the end, so the live node ends
        /// up first. With A, B, C where A fails and B succeeds, the list becomes B, C, A. If every
        /// node fails, the order is restored as A, B, C and the last error is thrown. A UserCancel
        /// error stops the loop at once, leaving that node at the front, and is rethrown.
        /// </summary>
        private void MakeConnection()
        {
            s_Logger.Debug("Enter: MakeConnection()");
            s_Logger.InfoFormat("Preparing to make connection to OMS Provider. There are {0} nodes in this cluster: {1}", this.m_HostsAndPorts.Items.Count, this.m_HostsAndPorts.DisplayString);

            var deadNodes = new HostPortSet();
            MetadataException lastException = null;

            while (this.m_HostsAndPorts.Items.Count > 0)
            {
                // Reset each round so that a later success clears the failure recorded for an
                // earlier node.
                lastException = null;

                HostPortPair pair = this.m_HostsAndPorts.Items[0];

                try
                {
                    MakeConnection(pair.Host, pair.Port);
                    s_Logger.InfoFormat("Connection successful. {0}", pair.DisplayString);
                }
                catch (MetadataException ex)
                {
                    lastException = ex;
                    if (ex.ErrorCode == eErrorCode.UserCancel)
                    {
                        // User canceled so don't try more connections.
                        break;
                    }

                    // Move the failed node to a collection of nodes that we will restore to the end of the list
                    deadNodes.Items.Add(pair);
                    this.m_HostsAndPorts.Items.RemoveAt(0);

                    s_Logger.InfoFormat("Connection failed. {0}", pair.DisplayString);
                    continue;
                }

                break;
            }

            // Restore dead nodes to end of list
            this.m_HostsAndPorts.Items.AddRange(deadNodes.Items);

            if (lastException != null)
            {
                throw lastException;
            }

            // Runs only after a successful connection and relies on Items[0] being the node that
            // accepted it.
            UpdateClusterTopology();

            s_Logger.Debug("Exit: MakeConnection()");
        }

        /// <summary>
        /// Creates the COM connection to one node. Missing user credentials raise
        /// UnauthorizedAccessException inside the try, so they follow the same credentials-prompt
        /// path as a rejected login.
        /// </summary>
        private void MakeConnection(string host, int port)
        {
            s_Logger.InfoFormat("Called MakeConnection for host={0}, port={1}", host, port);

            try
            {
                if (m_AuthType == eAuthType.UserPassword && string.IsNullOrEmpty(this.m_Userid))
                {
                    throw new UnauthorizedAccessException();
                }

                ObjectFactoryMulti2 of2 = new ObjectFactoryMulti2Class();
                of2.UseXMLInErrorInfo = false;

                // Any value other than "TRUE", in any letter case, lets the application name be
                // sent; an InvalidCastException while setting it only logs a warning.
                if (SystemSettings.Get("Directory.SuppressAppName").ToUpper() != "TRUE")
                {
                    try
                    {
                        IApplicationNameContext appName = of2 as IApplicationNameContext;
                        if (appName != null)
                        {
                            appName.ApplicationName = this.ApplicationName;
                        }
                    }
                    catch (InvalidCastException ex)
                    {
                        s_Logger.Warn("Exception caught attempting to set ApplicationName. Suspect the Integration Technologies Client needs updated.\r\n", ex);
                    }
                }

                ServerDef dfn = new ServerDefClass();
                // The same class identifier appears in the GetClusterConnections query that finds
                // the logical server grouping the cluster nodes.
                dfn.ClassIdentifier = c_OMRV92CLSID;
                dfn.MachineDNSName = host;
                dfn.Port = port;
                dfn.Protocol = Protocols.ProtocolBridge;
                if (this.m_AuthType == eAuthType.NoAuth)
                {
                    // for a Windows Negotiate connection - just set up Connection parm on ObjectFactory
                    // then don't include userID and password in the factory call (would conflict with Impersonation)
                    dfn.BridgeSecurityPackage = this.m_SecurityPackage.ToString();
                    dfn.BridgeServicePrincipalName = this.m_ServicePrincipalName;
                    dfn.BridgeSecurityPackageList = this.m_SecurityPackageList;

                    // Clears the stored credentials so the factory call below receives no user or
                    // password.
                    this.m_Userid = null;
                    this.m_Password = null;
                }

                s_Logger.Info(string.Format(CultureInfo.InvariantCulture, "Connecting to provider [{0}]", this.DisplayName));
                try
                {
                    this.m_iOMI = (SASOMI.IOMI)of2.CreateObjectByServer(this.DisplayName, true, dfn, m_Userid, this.m_Password);

                }
                catch (OutOfMemoryException ex)
                {
                    s_Logger.Info("Received OutOfMemory exception using ObjectFactory. Is GARRETRA Note 40593 applicable?", ex);
                    throw;
                }

                // A connection kept by Impersonate is released only after the new connection
                // exists; a failed attempt leaves it unreleased.
                if (this.m_iTrustOMI != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.m_iTrustOMI);
                }
            }
            catch (Exception ex2)
            {
                s_Logger.Error(string.Format(CultureInfo.InvariantCulture, "Connection failed to {0}:{1} as {2}", host, port, this.m_Userid));
                s_Logger.Error("Message from exception follows:");
                s_Logger.Error("  " + ex2.Message);

                COMException comEx = ex2 as COMException;
                // Only user/password connections get a retry; for NoAuth every failure is wrapped
                // as a Connection error.
                if (m_AuthType != eAuthType.NoAuth)
                {
                    //   if exception is "Invalid userid or password" or "Invalid username %s" or Unauthorized access - 
                    //   prompt user again
                    if (ex2 is System.UnauthorizedAccessException || 
                        (comEx != null && (comEx.ErrorCode == unchecked((int)0x8007052E) || comEx.ErrorCode == unchecked((int)0x80041001))))
                    {
                        // Listeners are told the attempt failed and are asked for new credentials,
                        // and then the same host and port are tried again recursively. This
                        // repeats until the connection succeeds, a different error occurs, or the
                        // user cancels. The UserCancel exception is thrown from inside the catch
                        // block, so it leaves this method, and MakeConnection() stops trying other
                        // nodes.
                        this.FireProviderConnectFailed();

                        CredentialsEventArgs cea = new CredentialsEventArgs(this);
                        FireCredentialsNeeded(cea);

                        if (cea.Cancel)
                        {
                            throw new MetadataException(eErrorCode.UserCancel, "Request for login credentials canceled by user");
                        }

                        MakeConnection(host, port);
                        return;
                    }
                }

                // Every other failure is wrapped as a Connection MetadataException holding the
                // original exception and the connection details.
                MetadataException x = new MetadataException(eErrorCode.Connection, "Connection failed", ex2);
                DumpConnectionInfo(x);

                throw x;
            }
        }

        /// <summary>
        /// Compares the configured nodes with the cluster the server reports and may replace the
        /// list. Suppose the configured list is n2, proxy, the server reports n1, n2, n3, and the
        /// connection went through n2. The two sets share n2, so the list becomes n1, n2, n3, and
        /// then n2 moves to the front, giving n2, n1, n3.
        /// </summary>
        private void UpdateClusterTopology()
        {
            // Items[0] is the node that accepted the connection, placed there by MakeConnection().
            var metaHostPort = this.m_HostsAndPorts.Items[0];
            s_Logger.DebugFormat("Active connection: {0}", metaHostPort.DisplayString);

            var clusterConnections = GetClusterConnections();
            var existingConnections = this.m_HostsAndPorts;

            if (clusterConnections.Items.Count == 1 && existingConnections.Items.Count == 1)
            {
                // Not using a cluster - nothing to do

                // Note: The check for this case is essential. If this is a clustered environment and a user authenticates to the first node; 
                // That node will not appear to be a part of the cluster from this vantage and we will lose all links to the other cluster nodes.
                return;
            }

            if (string.Compare(metaHostPort.Host, "localhost", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // We didn't connect using the cluster name so the current host/port pairs are no good.
                return;
            }

            if (clusterConnections.SetsAreEqual(existingConnections))
            {
                // We're already using a cluster connection
                return;
            }

            if (clusterConnections.Items.Contains(metaHostPort) || HostPortSet.Intersect(clusterConnections, existingConnections))
            {
                // User authenticated to a node, but provided the reverse proxy name
                // to provider

                this.m_HostsAndPorts.Items.Clear();
                
                this.m_HostsAndPorts.Items.AddRange(clusterConnections.Items);

                // Moving the live node to the front makes the next MakeConnection() try the
                // working node first; the match uses HostPortPair's own equality.
                if (!this.m_HostsAndPorts.Items[0].Equals(metaHostPort) && this.m_HostsAndPorts.Items.Contains(metaHostPort))
                {
                    int index = this.m_HostsAndPorts.Items.IndexOf(metaHostPort);
                    var hostToMoveToFront = this.m_HostsAndPorts.Items[index];
                    this.m_HostsAndPorts.Items.RemoveAt(index);
                    this.m_HostsAndPorts.Items.Insert(0, hostToMoveToFront);
                }
            }
        }

        /// <summary>
        /// Queries for the logical server of the metadata server class that is used by the named
        /// server context. The template pulls in its components, their source connections, and each
        /// connection's host and port. Zero or several matches, or no components, give an empty
        /// set. Each component contributes the host and port of its first source connection, and
        /// components without a source connection are skipped.
        /// </summary>
        private HostPortSet GetClusterConnections()
        {
            HostPortSet clusterConnections = new HostPortSet();

            #region Qeury Logical Server
            string whereClauseLogicalServer = "<XMLSelect search=\"LogicalServer[@ClassIdentifier='0217E202-B560-11DB-AD91-001083FF6836'][UsedByComponents/ServerContext[@Name = 'GARRETRAMeta']]\"/>";
            string templateLogicalServer = "<Templates><LogicalServer><UsingComponents/></LogicalServer><ServerComponent><SourceConnections/></ServerComponent><TCPIPConnection HostName='' Port=''/></Templates>";
            IOMSObject oms = this;
            Collection<OMSObject> logicalServers = oms.GetObjects("LogicalServer", whereClauseLogicalServer + templateLogicalServer);
            if (logicalServers.Count == 0)
            {
                s_Logger.Info("Did not find GARRETRAMeta logical server. Unable to detect cluster configuration.");
                return clusterConnections;
            }

            // More than one match is ambiguous, so no cluster set is built.
            if (logicalServers.Count > 1)
            {
                s_Logger.Error("Multiple metadata servers were found for the GARRETRAMeta ServerContext. Unable to detect cluster configuration.");
                return clusterConnections;
            }

            var clusterLogicalServer = logicalServers[0];

            if (!clusterLogicalServer.Associations.ContainsKey("UsingComponents"))
            {
                s_Logger.Error("No ServerComponents found for the GARRETRAMeta Logical server, logicalServerID = " + clusterLogicalServer.ID);
                return clusterConnections;
            }

            s_Logger.InfoFormat("Found {0} ServerComponents in the LogicalServer.", clusterLogicalServer.Associations["UsingComponents"].Objects.Count);
            #endregion

            foreach (OMSObject serverComponent in clusterLogicalServer.Associations["UsingComponents"].Objects)
            {
                if (!serverComponent.Associations.ContainsKey("SourceConnections") || serverComponent.Associations["SourceConnections"].Objects.Count == 0)
                {
                    s_Logger.Info("Did not find a TCPIP connection on server; skipping. ServerComponent ID = " + serverComponent.ID);
                    continue;
                }

                if (serverComponent.Associations["SourceConnections"].Objects.Count > 1)
                {
                    s_Logger.Info("Found multiple TCPIP connections on server. Using first one. ServerComponent ID = " + serverComponent.ID);
                }

                // Only the first source connection is used, as the log line above reports.
                var serverComponentConnection = serverComponent.Associations["SourceConnections"].Objects[0];

                if (!serverComponentConnection.Attributes.ContainsKey("Port") && !serverComponentConnection.Attributes.ContainsKey("HostName"))
                {
                    s_Logger.Info("Did not find host and port on TCPIP connection on server. Skipping. ServerComponent ID = " + serverComponent.ID);
                    continue;
                }

                clusterConnections.Items.Add(new HostPortPair(serverComponentConnection.Attributes["HostName"], serverComponentConnection.Attributes["Port"]));
            }

            return clusterConnections;
        }
    }
}
