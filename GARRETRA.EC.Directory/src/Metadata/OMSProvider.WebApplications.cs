/*
 * Looks up web applications registered in the metadata repository and turns each software
 * component into a dictionary with name, product name, description, versions and URL.
 * WebApplicationInformation builds an XMLSelect search whose templates decide which attributes and
 * associations come back. It queries ServiceComponent objects through IOMSObject.GetObjects and
 * walks each result's first tree to its software components. UrlFromSoftwareComponent builds a URL
 * from the connection attributes of a component's registered deployment, choosing the external or
 * internal connection by an environment variable. The file also declares the web application enum
 * with its directive-name table and two small value holders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Linq;

using log4net;

using Microsoft.Web.Services3.Security.Tokens;
using Microsoft.Web.Services3.Design;

using GARRETRA.EC.Directory;
using GARRETRA.EC.Directory.Metadata.Utilities;
using GARRETRA.EC.Directory.WebServices;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// Specialized provider based on GARRETRA.OMS library controls
    /// </summary>
    /// <remarks>
    /// <para>
    /// The OMSProvider leverages the GARRETRA.OMS library to obtain and publish data from metadata repositories.
    /// It also provides strongly typed helper methods for some common investigative queries and processes.
    /// </para>
    /// <para>
    /// Exceptions should not be thrown from this class, instead custom exceptions should be logged and populated with the native exception as an inner exception.
    /// MetadataExceptions will automatically be logged.
    /// </para>
    /// </remarks>
    public sealed partial class OMSProvider : Provider, Metadata.IOMSObject
    {
        #region Private

        static readonly ILog s_Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private enum eConnectionState
        {
            None,
            Connected,
            Restore,
            Disposing
        }

        /// <summary>
        /// Web applications known to the provider; each member has exactly one entry in
        /// s_DirectiveNames.
        /// </summary>
        public enum eWebApplication
        {
            WebReportStudio,
            BIDashboard,
            BIDashboardEmbeddedRuntime,
            BIDashboardIndicator,
            LogonManager,
            StoredProcessWebApp,
            StMReportService,
            BITransport,
            VAViewerLogon
        }

        /// <summary>
        /// Maps each eWebApplication member to its directive name. BITransport maps to
        /// "VisualAnalyticsTransportService", the one name WebApplicationInformation handles with a
        /// fallback search.
        /// </summary>
        private static Dictionary<eWebApplication, String> s_DirectiveNames = new Dictionary<eWebApplication, String>() {
          { eWebApplication.BIDashboard, "DisplayDashboard" },
          { eWebApplication.BIDashboardEmbeddedRuntime, "DashboardEmbeddedRuntime" },
          { eWebApplication.BIDashboardIndicator, "DisplayIndicator" },
          { eWebApplication.LogonManager, "LogonManager" },
          { eWebApplication.WebReportStudio, "EG_AMO_Access" },
          { eWebApplication.StoredProcessWebApp, "STPRun" },
          { eWebApplication.StMReportService, "SPM_ReportService" },
          { eWebApplication.BITransport, "VisualAnalyticsTransportService" },
          { eWebApplication.VAViewerLogon, "VisualAnalyticsViewerLogon"} };

        private struct AccessInfo
        {
            public String m_Name;
            public String m_DisplayName;
            public String m_IdentityType;
            public String m_Access;

            /// <summary>
            /// A null or empty display name falls back to the name, and access starts as an empty
            /// string rather than null.
            /// </summary>
            public AccessInfo(String name, String displayName, String idType)
            {
                m_Name = name;
                m_DisplayName = String.IsNullOrEmpty(displayName) ? name : displayName;
                m_IdentityType = idType;
                m_Access = "";
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets information about specified Web Application for directories CSV files etc.
        /// </summary>
        /// <param name="serviceComponentName"></param>
        /// <returns>
        /// The collection of url's for directory
        /// <para>
        /// collection includes name, description and url
        /// </para></returns>
        public ReadOnlyCollection<Dictionary<string, string>> WebApplicationInformation(string serviceComponentName)
        {
            // Returns one dictionary per software component with the fixed keys Name, ProductName,
            // Description (read from Desc), SoftwareVersion, SpecVersion and URL, and missing
            // attributes become empty strings. The list is empty when nothing matches. Any
            // exception raised while querying or walking the results is rethrown as a
            // MetadataException with code XMLParse and the original as inner exception.
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            try
            {
                // Matching uses "contains", so a name that is part of several component names
                // yields entries for all of them. Escape encodes XML special characters so a quote
                // or angle bracket in the name stays inside the search attribute. The templates
                // list which attributes and nested associations are fetched per object type, which
                // lets the loops below reach Trees, SoftwareComponents and the deployed
                // connections from the returned objects.
                string szXMLSearch =
                    "<XMLSelect search=\"@Name contains '" + System.Security.SecurityElement.Escape(serviceComponentName) + "'\"/>" +
                    "<Templates>" +
                        "<ServiceComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                            " <PropertySets/>" +
                            " <Trees/>" +
                        "</ServiceComponent>" +
                        "<PropertySet Name=\"\" PropertySetName=\"\">" +
                            " <SetProperties/>" +
                        "</PropertySet>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                            " <SourceConnections/>" +
                        "</DeployedComponent>" +
                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                            " <Domain/>"+
                            "\t<Properties/>"+
                        "</TCPIPConnection>" +
                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\" SpecVersion=\"\" >" +
                            "\t<SoftwareTrees/>" +
                            "\t<Properties/>" +
                            "\t<PropertySets/>" +
                            "\t<PropertyGroups/>" +
                            "\t<DeployedComponents/>" +
                        "</SoftwareComponent>" +
                        "<PropertyGroup Name=\"\">" +
                            "\t<GroupedProperties/>" +
                        "</PropertyGroup>" +
                        "<PropertySet Name=\"\">" +
                            "\t<SetProperties/>" +
                        "</PropertySet>" +
                        "<Tree Name=\"\">" +
                            "\t<SoftwareComponents/>" +
                            "\t<Members/>" +
                        "</Tree>" +
                    "</Templates>";

                Collection<OMSObject> coll = ((IOMSObject)this).GetObjects("ServiceComponent", szXMLSearch);

                // Only for this exact name: when no ServiceComponent matches, the transport
                // service is searched as a SoftwareComponent whose name contains the spaced form
                // 'Visual Analytics Transport Service', with the same templates. Any other name
                // with no match falls through to the empty result further down.
                if (serviceComponentName == "VisualAnalyticsTransportService" && coll.Count < 1)
                {
                    szXMLSearch =
                    "<XMLSelect search=\"@Name contains 'Visual Analytics Transport Service'\"/>" +
                    "<Templates>" +
                        "<ServiceComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                            " <PropertySets/>" +
                            " <Trees/>" +
                        "</ServiceComponent>" +
                        "<PropertySet Name=\"\" PropertySetName=\"\">" +
                            " <SetProperties/>" +
                        "</PropertySet>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                            " <SourceConnections/>" +
                        "</DeployedComponent>" +
                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                            " <Domain/>" +
                            "\t<Properties/>" +
                        "</TCPIPConnection>" +
                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                        "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\" SpecVersion=\"\" >" +
                            "\t<SoftwareTrees/>" +
                            "\t<Properties/>" +
                            "\t<PropertySets/>" +
                            "\t<PropertyGroups/>" +
                            "\t<DeployedComponents/>" +
                        "</SoftwareComponent>" +
                        "<PropertyGroup Name=\"\">" +
                            "\t<GroupedProperties/>" +
                        "</PropertyGroup>" +
                        "<PropertySet Name=\"\">" +
                            "\t<SetProperties/>" +
                        "</PropertySet>" +
                        "<Tree Name=\"\">" +
                            "\t<SoftwareComponents/>" +
                            "\t<Members/>" +
                        "</Tree>" +
                    "</Templates>";

                    Collection<OMSObject> collVATransport = ((IOMSObject)this).GetObjects("SoftwareComponent", szXMLSearch);

                    if (collVATransport.Count < 1)
                    {
                        return list.AsReadOnly();
                    }

                    // Only the first matching software component is reported, so this path returns
                    // at most one entry.
                    OMSObject softwareComponent = collVATransport[0];
                    Dictionary<string, string> listInfo = new Dictionary<string, string>();
                    // Same dictionary shape as the main loop, so callers read both paths the same
                    // way.
                    listInfo.Add("Name", softwareComponent.Attributes.ContainsKey("Name") ? softwareComponent.Attributes["Name"] : "");
                    listInfo.Add("ProductName", softwareComponent.Attributes.ContainsKey("ProductName") ? softwareComponent.Attributes["ProductName"] : "");
                    listInfo.Add("Description", softwareComponent.Attributes.ContainsKey("Desc") ? softwareComponent.Attributes["Desc"] : "");
                    listInfo.Add("SoftwareVersion", softwareComponent.Attributes.ContainsKey("SoftwareVersion") ? softwareComponent.Attributes["SoftwareVersion"] : "");
                    listInfo.Add("SpecVersion", softwareComponent.Attributes.ContainsKey("SpecVersion") ? softwareComponent.Attributes["SpecVersion"] : "");
                    listInfo.Add("URL", UrlFromSoftwareComponent(softwareComponent));
                    list.Add(listInfo);
                    return list.AsReadOnly();
                }

                if (coll.Count < 1)
                {
                    return list.AsReadOnly();
                }

                // Entries follow the order of the service components and then of the software
                // components in each one's tree.
                foreach (OMSObject obj in coll)
                {
                    // Only the first tree of each service component is read. An empty Trees
                    // association makes Objects[0] throw, which the catch below turns into a
                    // MetadataException.
                    Collection<OMSObject> softwarecomps = obj.Associations["Trees"].Objects[0].Associations["SoftwareComponents"].Objects;
                    foreach (OMSObject softwaresoft in softwarecomps)
                    {
                        Dictionary<string, string> listinfo1 = new Dictionary<string, string>();
                        listinfo1.Add("Name", softwaresoft.Attributes.ContainsKey("Name") ? softwaresoft.Attributes["Name"] : "");
                        listinfo1.Add("ProductName", softwaresoft.Attributes.ContainsKey("ProductName") ? softwaresoft.Attributes["ProductName"] : "");
                        listinfo1.Add("Description", softwaresoft.Attributes.ContainsKey("Desc") ? softwaresoft.Attributes["Desc"] : "");
                        listinfo1.Add("SoftwareVersion", softwaresoft.Attributes.ContainsKey("SoftwareVersion") ? softwaresoft.Attributes["SoftwareVersion"] : "");
                        listinfo1.Add("SpecVersion", softwaresoft.Attributes.ContainsKey("SpecVersion") ? softwaresoft.Attributes["SpecVersion"] : "");
                        listinfo1.Add("URL", UrlFromSoftwareComponent(softwaresoft));
                        list.Add(listinfo1);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new MetadataException(eErrorCode.XMLParse, "Error parsing BI Web Application Directives", ex);
            }

            return list.AsReadOnly();
        }

        private string UrlFromSoftwareComponent(OMSObject softwareComponent)
        {
            string scheme, hostName, portNumber, service;
            string localProxyValues = Environment.GetEnvironmentVariable("GARRETRA_IOM_PROXYLIST");
            if (!String.IsNullOrEmpty(localProxyValues))
            {
                scheme = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/External URI/CommunicationProtocol");
                hostName = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/External URI/HostName");
                portNumber = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/External URI/Port");
                service = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/External URI/Service");
                // The external connection counts as absent when its Service is empty. Scheme, host
                // and port are then all re-read from Connection URI, so the URL never mixes values
                // from the two connections.
                if(String.IsNullOrEmpty(service))
                {
                    scheme = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/CommunicationProtocol");
                    hostName = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/HostName");
                    portNumber = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/Port");
                    service = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/Service");
                }
            }
            else
            {
                scheme = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/CommunicationProtocol");
                hostName = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/HostName");
                portNumber = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/Port");
                service = softwareComponent.GetAttributeFromPath("DeployedComponents/Registered GARRETRA Application/SourceConnections/Connection URI/Service");
            }

            if (service.StartsWith("/", StringComparison.Ordinal))
            {
                service = service.Substring(1);
            }

            return String.Format(CultureInfo.InvariantCulture, "{0}://{1}:{2}/{3}", scheme, hostName, portNumber, service);
        }
        #endregion
    }

    /// <summary>
    /// Holds one action's name, id, description, category and owning software component.
    /// </summary>
    internal struct ActionInfo
    {
        public String Name;
        public String ID;
        public String Desc;
        public String Category;
        public String SoftwareComponent;

        /// <summary>
        /// The parameter order differs from the field order: the software component comes third,
        /// before description and category.
        /// </summary>
        public ActionInfo(String name, String id, String softwareComponent, String desc, String category)
        {
            Name = name;
            ID = id;
            SoftwareComponent = softwareComponent;
            Desc = desc;
            Category = category;
        }
    }

}
