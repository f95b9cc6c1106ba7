// Stands in for the metadata server's client interfaces (SASOMI, GARRETRAObjectManager,
// GARRETRACombridge) and the class names of the metadata model (GARRETRA.OMI.Service.Services).
namespace SASOMI
{
    /// <summary>Open metadata interface: queries and changes objects held in XML form.</summary>
    public interface IOMI
    {
        int GetRepositories(out string repositories, int flags, string options);
        int GetMetadataObjects(string reposId, string type, out string objects, string ns, int flags, string options);
        int GetMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options);
        int AddMetadata(string inMetadata, string reposId, out string outMetadata, string ns, int flags, string options);
        int UpdateMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options);
        int DeleteMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options);
        int DoRequest(string inString, out string outString);
    }

    public interface ISecurity_1_1
    {
        void IsAuthorized(string credHandle, string resource, string permission, out string condition, out bool authorized);
    }

    public interface ISecurityAdmin
    {
    }

    public interface IServer
    {
        int Status(string inString, out string outString, string options);
    }
}

namespace GARRETRACombridge
{
    public interface ICombridgeConnection
    {
        /// <summary>Issues a one-time password for the user (the connection's own user when empty).</summary>
        void GetNewID(string userid, out string name, out string password);
    }
}

namespace GARRETRAObjectManager
{
    public enum Protocols
    {
        ProtocolCom = 0,
        ProtocolBridge = 2
    }

    public interface ServerDef
    {
        string ClassIdentifier { get; set; }
        string MachineDNSName { get; set; }
        int Port { get; set; }
        Protocols Protocol { get; set; }
        string BridgeSecurityPackage { get; set; }
        string BridgeServicePrincipalName { get; set; }
        string BridgeSecurityPackageList { get; set; }
    }

    public class ServerDefClass : ServerDef
    {
        public string ClassIdentifier { get; set; }
        public string MachineDNSName { get; set; }
        public int Port { get; set; }
        public Protocols Protocol { get; set; }
        public string BridgeSecurityPackage { get; set; }
        public string BridgeServicePrincipalName { get; set; }
        public string BridgeSecurityPackageList { get; set; }
    }

    public interface IApplicationNameContext
    {
        string ApplicationName { get; set; }
    }

    public interface ObjectFactoryMulti2
    {
        bool UseXMLInErrorInfo { get; set; }
        object CreateObjectByServer(string name, bool synchronous, ServerDef serverDef, string login, string password);
    }

    /// <summary>
    /// Connects to a metadata server: the in-memory servers registered with
    /// SASOMI.MetadataServer.Register, found by host name and port.
    /// </summary>
    public class ObjectFactoryMulti2Class : ObjectFactoryMulti2, IApplicationNameContext
    {
        public bool UseXMLInErrorInfo { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>
        /// The name, synchronous, protocol, class identifier and bridge security settings are
        /// ignored. The real factory connects over the network to the server that serverDef
        /// describes; this stub looks up an in-memory server registered under the host and port,
        /// and a missing one raises a COMException.
        /// </summary>
        public object CreateObjectByServer(string name, bool synchronous, ServerDef serverDef, string login, string password)
        {
            SASOMI.MetadataServer server = SASOMI.MetadataServer.Find(serverDef.MachineDNSName, serverDef.Port);
            if (server == null)
            {
                throw new System.Runtime.InteropServices.COMException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "No metadata server at {0}:{1}", serverDef.MachineDNSName, serverDef.Port),
                    unchecked((int)0x800706BA));
            }
            return server.Logon(login, password);
        }
    }
}

namespace GARRETRA.OMI.Service.Services
{
    /// <summary>Names of the metadata classes the directory lists.</summary>
    public static class OMSPropertyName
    {
        public const string OMFolder = "OMFolder";
        public const string OMCube = "OMCube";
        public const string OMDataset = "OMDataset";
        public const string OMFile = "OMFile";
        public const string OMLibrary = "OMLibrary";
        public const string StoredProcess = "StoredProcess";
        public const string InformationMap = "InformationMap";
        public const string EGProject = "EGProject";
        public const string SGAWorkspace = "SGAWorkspace";
        public const string Report = "Report";
        public const string Dashboard = "Dashboard";
        public const string Indicator = "Indicator";
        public const string Prompt = "Prompt";
        public const string PromptGroup = "PromptGroup";
        public const string StMReport = "StMReport";
        public const string BIReport = "BIReport";
        public const string SoftwareComponent = "SoftwareComponent";
    }
}
