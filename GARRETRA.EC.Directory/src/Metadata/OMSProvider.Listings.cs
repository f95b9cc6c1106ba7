/*
 * Talks to the metadata server through m_iOMI and turns its XML replies into OMSObject trees, or
 * into small XML strings for callers. Initialize fills state the other members read: the
 * repository map, the foundation id that the repository-less AddObject uses, and the connected
 * user's Person that GetLogin needs. Listing methods query through m_iOMSObject and build one XML
 * element string per result; GetActions also records each kept action in m_ActionInfo. GetMetadata
 * retries after restoring a lost connection and otherwise wraps the failure in a MetadataException
 * that holds the request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;

using GARRETRA.OMI.Service.Services;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// The members the other pieces of OMSProvider call: connection set-up, the IOMSObject calls on
    /// the metadata server, and the listings of users, groups, identities, actions, libraries and
    /// servers.
    /// </summary>
    public sealed partial class OMSProvider : Provider, IOMSObject
    {
        #region Initialization

        /// <summary>
        /// Reads the repositories (the one named Foundation is the provider's own), the person of
        /// the connection's user, and the BIP/WIP services; then readies the folder cache.
        /// </summary>
        private void Initialize()
        {
            string repositories;
            m_iOMI.GetRepositories(out repositories, 0, string.Empty);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(repositories);
            // The map is rebuilt on every call. m_FoundationID is not cleared here, so on a repeat
            // call the first-repository fallback applies only while it is still null.
            m_RepositoriesById.Clear();
            foreach (XmlNode repository in doc.DocumentElement.ChildNodes)
            {
                // A repository element without an Id or Name attribute makes this line throw.
                string id = repository.Attributes["Id"].Value;
                string name = repository.Attributes["Name"].Value;
                m_RepositoriesById[id] = name;
                // The first repository is taken as a fallback, and a later one named Foundation
                // replaces it. For example, with A, Foundation, B in that order, the id becomes
                // A's, then Foundation's, and B changes nothing.
                if (name == "Foundation" || m_FoundationID == null)
                {
                    m_FoundationID = id;
                }
            }

            // Reset first, so an empty user id or a failed search leaves no person from an earlier
            // initialization.
            m_OMSPerson = null;
            if (!string.IsNullOrEmpty(m_Userid))
            {
                // The cast is needed because GetObjects is an explicit interface member. Escape
                // keeps quotes or angle brackets in the user id from breaking the search
                // attribute; for example, O'Neil becomes O&apos;Neil.
                Collection<OMSObject> persons = ((IOMSObject)this).GetObjects(
                    "Person",
                    string.Format(CultureInfo.InvariantCulture,
                        "<XMLSelect search=\"Person[Logins/Login[@UserID='{0}']]\"/><Templates><Person Name=\"\" DisplayName=\"\"/></Templates>",
                        SecurityElement.Escape(m_Userid)));
                // When several persons hold that login, only the first one returned is used.
                if (persons.Count > 0)
                {
                    m_OMSPerson = persons[0];
                }
            }

            InitCache();
            GetServices();
        }

        #endregion

        #region IOMSObject Members

        Collection<OMSObject> IOMSObject.GetObjects(string className, string xmlSelect)
        {
            Collection<OMSObject> result = new Collection<OMSObject>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(GetMetadataObjects(className, xmlSelect));
            // Only element children become objects; whitespace and comments in the reply are
            // skipped, and a reply with no matches gives an empty collection.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    result.Add(new OMSObject(node));
                }
            }
            return result;
        }

        /// <summary>options lists associations to return besides those of the templates (e.g. "&lt;SubTrees/&gt;").</summary>
        OMSObject IOMSObject.GetObject(string className, string id, string options, string templates)
        {
            // The id is escaped but options is inserted as raw markup. For example, className
            // "Tree", id "A5.B" and options "<SubTrees/>" give <Tree Id="A5.B"><SubTrees/></Tree>.
            string inXML = string.Format(CultureInfo.InvariantCulture, "<{0} Id=\"{1}\">{2}</{0}>", className, SecurityElement.Escape(id), options);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(GetMetadata(inXML, templates));
            // The reply's root element is the object itself, with its associations as child
            // elements.
            return new OMSObject(doc.DocumentElement);
        }

        string IOMSObject.AddObject(string repositoryId, string xml, string options)
        {
            return AddMetadata(repositoryId, xml, options);
        }

        string IOMSObject.AddObject(string xml, string options)
        {
            // Without a repository, the object goes into the foundation repository chosen in
            // Initialize.
            return AddMetadata(m_FoundationID, xml, options);
        }

        void IOMSObject.UpdateObject(OMSObject original, string xml, string options)
        {
            UpdateMetadata(xml, options);
        }

        private string GetMetadata(string inXML, string options)
        {
            string outXML = null;

            try
            {
                // outXML stays null when the call throws, which is what the trace then records.
                m_iOMI.GetMetadata(inXML, out outXML, "GARRETRA", c_OMSFlags, options);
            }
            catch (Exception e)
            {
                // After Restore the whole call repeats through this method, so a second failure is
                // handled in the same way.
                if (NeedRestore(e))
                {
                    Restore();
                    return GetMetadata(inXML, options);
                }

                // DumpConnectionInfo adds the connection details to Data, and the request and
                // options are added next to them.
                MetadataException mde = new MetadataException(eErrorCode.ProviderCall, "Call to GetMetadata failed", e);
                DumpConnectionInfo(mde);
                mde.Data["inXML"] = inXML;
                mde.Data["options"] = options;
                throw mde;
            }
            finally
            {
                // Runs on success and on failure, so every attempt is traced, including failed
                // ones with outXML still null.
                if (m_fTrace)
                    m_Trace.MetadataCall("GetMetadata", inXML, options, outXML, null);
            }
            return outXML;
        }

        #endregion

        #region Listings

        /// <summary>parms[0] is the folder path ("/" for the root folders); parms[1] the folder's id for any other path.</summary>
        private List<string> GetOMObjects(string className, string[] parms)
        {
            if (parms == null || parms.Length == 0 || string.IsNullOrEmpty(parms[0]))
            {
                throw new ArgumentException("A folder path is required", "parms");
            }
            string path = parms[0];

            // Folders are loaded only on a cache miss for the path. For example, {"/"} loads the
            // root folders, and {"/Shared/Reports", id} loads that one folder.
            if (!m_Cache[OMSPropertyName.OMFolder].ContainsKey(path))
            {
                if (path == "/")
                {
                    PopulateRootFolders();
                }
                else
                {
                    if (parms.Length < 2 || string.IsNullOrEmpty(parms[1]))
                    {
                        throw new ArgumentException("The folder's id is required", "parms");
                    }
                    PopulateFolder(path, parms[1]);
                }
            }

            Dictionary<string, List<string>> byPath = m_Cache[className];
            // Null when the folder has no cached entries of the requested class.
            return byPath.ContainsKey(path) ? byPath[path] : null;
        }

        private bool IsFolderEmpty(string id)
        {
            // The SubTrees and Members associations are requested explicitly, since the template
            // asks only for Name.
            OMSObject folder = m_iOMSObject.GetObject("Tree", id, "<SubTrees/><Members/>", "<Templates><Tree Name=\"\"/></Templates>");
            foreach (string association in new[] { "SubTrees", "Members" })
            {
                // The folder counts as empty when both associations are missing or list no
                // objects.
                if (folder.Associations.ContainsKey(association) && folder.Associations[association].Objects.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The stored login of the user's person for the domain (parms[0]) and, in user, its id; null when none.</summary>
        private string GetLogin(string[] parms, out string user)
        {
            // Cleared first, so every null return also leaves user null.
            user = null;
            if (m_OMSPerson == null)
            {
                return null;
            }
            // The domain name and the person's name are both escaped before they go into the
            // single-quoted search predicates.
            string request = string.Format(CultureInfo.InvariantCulture,
                "<XMLSelect search=\"Login[Domain/AuthenticationDomain[@Name='{0}']][AssociatedIdentity/Person[@Name='{1}']]\"/><Templates><Login UserID=\"\" Password=\"\"/></Templates>",
                SecurityElement.Escape(parms[0]), SecurityElement.Escape(m_OMSPerson.Name));
            Collection<OMSObject> logins = m_iOMSObject.GetObjects("Login", request);
            if (logins.Count == 0)
            {
                return null;
            }
            // If several logins match, only the first one returned is used.
            OMSObject found = logins[0];
            user = found.ID;
            Login login = new Login(parms[0], Login.eState.Existing);
            // These lookups throw KeyNotFoundException when the reply lacks UserID or Password.
            login.Userid = found.Attributes["UserID"];
            login.Password = found.Attributes["Password"];
            login.ID = found.ID;
            // Status is not part of the XML, so the Existing state given here is not returned to
            // the caller.
            return login.ToXML();
        }

        private List<string> GetUsers()
        {
            return GetIdentityList("Person", "User", null);
        }

        private List<string> GetGroups()
        {
            return GetIdentityList("IdentityGroup", "Group", null);
        }

        /// <summary>Users and groups; with parms[0], those whose name contains it.</summary>
        private List<string> GetIdentities(string[] parms)
        {
            string filter = parms != null && parms.Length > 0 ? parms[0] : null;
            List<string> list = GetIdentityList("Person", "User", filter);
            // Users come first in the list, followed by groups, and the same filter applies to
            // both.
            list.AddRange(GetIdentityList("IdentityGroup", "Group", filter));
            return list;
        }

        private List<string> GetIdentityList(string omsClass, string element, string nameContains)
        {
            // For example, Person with the filter "ann" gives <XMLSelect search="Person[@Name
            // contains 'ann']"/>; with no filter, every object of the class is returned.
            string search = string.IsNullOrEmpty(nameContains)
                ? string.Format(CultureInfo.InvariantCulture, "<XMLSelect search=\"{0}\"/>", omsClass)
                : string.Format(CultureInfo.InvariantCulture, "<XMLSelect search=\"{0}[@Name contains '{1}']\"/>", omsClass, SecurityElement.Escape(nameContains));
            List<string> list = new List<string>();
            // Both templates are sent whichever class is searched, and the server applies the one
            // matching the class.
            foreach (OMSObject identity in m_iOMSObject.GetObjects(omsClass, search + "<Templates>" + OMSTemplates.Person + OMSTemplates.IdentityGroup + "</Templates>"))
            {
                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.WriteStartElement(element);
                xw.WriteElementString("Name", identity.Name);
                // DisplayName falls back to Name when the attribute is missing or empty.
                xw.WriteElementString("DisplayName", identity.Attributes.ContainsKey("DisplayName") && identity.Attributes["DisplayName"].Length > 0 ? identity.Attributes["DisplayName"] : identity.Name);
                xw.WriteElementString("ID", identity.ID);
                xw.WriteEndElement();
                list.Add(sw.ToString());
            }
            return list;
        }

        /// <summary>The application actions (of the software component parms[0], when given); each is remembered by id.</summary>
        private List<string> GetActions(string[] parms)
        {
            string component = parms != null && parms.Length > 0 ? parms[0] : null;
            string request = "<XMLSelect search=\"ApplicationAction\"/><Templates><ApplicationAction Name=\"\" Desc=\"\" ActionType=\"\" ActionIdentifier=\"\"><Trees/></ApplicationAction><Tree Name=\"\"><ParentTree/><SoftwareComponents/></Tree><SoftwareComponent Name=\"\"/></Templates>";
            List<string> list = new List<string>();
            foreach (OMSObject action in m_iOMSObject.GetObjects("ApplicationAction", request))
            {
                // The component is looked up first through the parent of the action's tree, then
                // on the tree itself; the first match along the path wins.
                string componentName = action.GetAttributeFromPath(@"Trees\*\ParentTree\*\SoftwareComponents\*\Name")
                    ?? action.GetAttributeFromPath(@"Trees\*\SoftwareComponents\*\Name");
                // The comparison is exact. With a filter given, actions that have no component
                // (null name) are dropped.
                if (component != null && componentName != component)
                {
                    continue;
                }
                // The category is the name of the first tree the action belongs to.
                string category = action.GetAttributeFromPath(@"Trees\*\Name");
                string desc = action.Attributes.ContainsKey("Desc") ? action.Attributes["Desc"] : string.Empty;
                // Only actions that pass the filter are recorded. A repeated id overwrites the
                // earlier entry.
                m_ActionInfo[action.ID] = new ActionInfo(action.Name, action.ID, componentName, desc, category);

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.WriteStartElement("Action");
                xw.WriteElementString("Name", action.Name);
                xw.WriteElementString("ID", action.ID);
                xw.WriteElementString("Description", desc);
                xw.WriteElementString("Type", action.Attributes.ContainsKey("ActionType") ? action.Attributes["ActionType"] : string.Empty);
                xw.WriteElementString("ProgID", action.Attributes.ContainsKey("ActionIdentifier") ? action.Attributes["ActionIdentifier"] : string.Empty);
                xw.WriteElementString("SoftwareComponent", componentName ?? string.Empty);
                xw.WriteEndElement();
                list.Add(sw.ToString());
            }
            return list;
        }

        /// <summary>The libraries (deployed on the server named parms[0], when given).</summary>
        private List<string> GetLibraries(string[] parms)
        {
            string server = parms != null && parms.Length > 0 ? parms[0] : null;
            string request = "<XMLSelect search=\"GARRETRALibrary\"/><Templates>" +
                "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"><DeployedComponents/><Keywords/></GARRETRALibrary>" +
                "<ServerContext Name=\"\"/><Keyword Name=\"\"/></Templates>";
            List<string> list = new List<string>();
            foreach (OMSObject library in m_iOMSObject.GetObjects("GARRETRALibrary", request))
            {
                if (server != null)
                {
                    bool deployed = false;
                    if (library.Associations.ContainsKey("DeployedComponents"))
                    {
                        foreach (OMSObject component in library.Associations["DeployedComponents"].Objects)
                        {
                            // The library counts as deployed if any deployed component's name
                            // equals the server name. A library without that association is
                            // skipped whenever a server is given.
                            deployed |= component.Name == server;
                        }
                    }
                    if (!deployed)
                    {
                        continue;
                    }
                }
                // BuildLibrary may return null, and such libraries are left out of the list.
                string xml = BuildLibrary(library);
                if (xml != null)
                {
                    list.Add(xml);
                }
            }
            return list;
        }

        #endregion

        #region Server builders

        /// <summary>
        /// The three wrappers differ only in the element name they pass on.
        /// </summary>
        private static string BuildServer(OMSObject server)
        {
            return BuildServer(server, "Server");
        }

        private static string BuildOlapServer(OMSObject server)
        {
            return BuildServer(server, "OlapServer");
        }

        private static string BuildStoredProcessServer(OMSObject server)
        {
            return BuildServer(server, "StoredProcessServer");
        }

        /// <summary>Name, id and the host and port of the server context's first connection.</summary>
        private static string BuildServer(OMSObject server, string element)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            XmlTextWriter xw = new XmlTextWriter(sw);
            // Unlike the other listing strings, server XML is written indented.
            xw.Formatting = Formatting.Indented;
            xw.WriteStartElement(element);
            xw.WriteElementString("Name", server.Name);
            xw.WriteElementString("ID", server.ID);
            // Host and port come from the first component and connection along the path that carry
            // them, and each becomes empty when none does.
            xw.WriteElementString("Host", server.GetAttributeFromPath(@"UsingComponents\*\SourceConnections\*\HostName") ?? string.Empty);
            xw.WriteElementString("Port", server.GetAttributeFromPath(@"UsingComponents\*\SourceConnections\*\Port") ?? string.Empty);
            xw.WriteEndElement();
            return sw.ToString();
        }

        #endregion

        /// <summary>Access lists are set through the server's security administration, which this client does not offer.</summary>
        private void PutAccessControls(string className, string objectID, XmlNode accessXML)
        {
            // Always throws. Data carries the connection details plus the class and object that
            // were asked for.
            MetadataException x = new MetadataException(eErrorCode.ObjectNotSupported, "Setting access controls is not supported by this provider");
            DumpConnectionInfo(x);
            x.Data["className"] = className;
            x.Data["objectID"] = objectID;
            throw x;
        }
    }
}
