// Stands in for the metadata server the client library (SASOMI) talks to: an in-memory repository
// of metadata objects, answering GetMetadataObjects / GetMetadata with XMLSelect searches and
// templates, and adding, updating and deleting objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml;

namespace SASOMI
{
    public class MetadataServer
    {
        private static readonly Dictionary<string, MetadataServer> s_Servers = new Dictionary<string, MetadataServer>(StringComparer.OrdinalIgnoreCase);

        // Associations the server keeps in both directions.
        private static readonly Dictionary<string, string> s_Inverse = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ParentTree", "SubTrees" }, { "SubTrees", "ParentTree" },
            { "Trees", "Members" }, { "Members", "Trees" },
            { "SoftwareComponents", "SoftwareTrees" }, { "SoftwareTrees", "SoftwareComponents" },
            { "UsingComponents", "UsedByComponents" }, { "UsedByComponents", "UsingComponents" },
        };

        private readonly object m_Sync = new object();
        private readonly Dictionary<string, XmlElement> m_Objects = new Dictionary<string, XmlElement>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_Users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_OneTime = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly XmlDocument m_Store = new XmlDocument();
        private int m_NextId = 1;

        public MetadataServer(string repositoryName, string repositoryId)
        {
            if (repositoryId == null || repositoryId.Length != 8)
            {
                throw new ArgumentException("A repository id has 8 characters.", "repositoryId");
            }
            RepositoryName = repositoryName;
            RepositoryId = repositoryId;
            m_Store.AppendChild(m_Store.CreateElement("Repository"));
        }

        public string RepositoryName { get; private set; }

        public string RepositoryId { get; private set; }

        public static void Register(string host, int port, MetadataServer server)
        {
            lock (s_Servers)
            {
                s_Servers[Key(host, port)] = server;
            }
        }

        public static void Unregister(string host, int port)
        {
            lock (s_Servers)
            {
                s_Servers.Remove(Key(host, port));
            }
        }

        public static MetadataServer Find(string host, int port)
        {
            lock (s_Servers)
            {
                MetadataServer server;
                return s_Servers.TryGetValue(Key(host, port), out server) ? server : null;
            }
        }

        private static string Key(string host, int port)
        {
            return host + ":" + port.ToString(CultureInfo.InvariantCulture);
        }

        public void AddUser(string userid, string password)
        {
            lock (m_Sync)
            {
                m_Users[userid] = password;
            }
        }

        /// <summary>A null login is an integrated (negotiated) logon; otherwise the password must match.</summary>
        public object Logon(string login, string password)
        {
            lock (m_Sync)
            {
                string known;
                if (login != null && m_OneTime.TryGetValue(login, out known) && known == password)
                {
                    // A one-time password is good for one logon.
                    m_OneTime.Remove(login);
                }
                else if (login != null && (!m_Users.TryGetValue(login, out known) || known != password))
                {
                    throw new COMException("Invalid userid or password.", unchecked((int)0x80041001));
                }
            }
            return new Connection(this, login ?? Environment.UserName);
        }

        /// <summary>Adds objects given in metadata XML (as AddMetadata takes them); returns them with their ids.</summary>
        public string Add(string inMetadata)
        {
            XmlDocument input = Parse(inMetadata);
            Dictionary<string, string> symbols = new Dictionary<string, string>(StringComparer.Ordinal);
            List<XmlElement> added = TopElements(input);
            lock (m_Sync)
            {
                // First give every new object (no Id, or a symbolic "$name" Id) an id of this repository.
                foreach (XmlElement e in added)
                {
                    string id = e.GetAttribute("Id");
                    if (id.Length == 0 || id.StartsWith("$", StringComparison.Ordinal))
                    {
                        string newId = RepositoryId + "." + (m_NextId++).ToString("X8", CultureInfo.InvariantCulture);
                        if (id.Length > 0)
                        {
                            symbols[id] = newId;
                        }
                        e.SetAttribute("Id", newId);
                    }
                }
                foreach (XmlElement e in added)
                {
                    XmlElement stored = (XmlElement)m_Store.ImportNode(e, false);
                    m_Store.DocumentElement.AppendChild(stored);
                    m_Objects[stored.GetAttribute("Id")] = stored;
                }
                foreach (XmlElement e in added)
                {
                    SetAssociations(m_Objects[e.GetAttribute("Id")], e, symbols);
                }
            }
            XmlDocument output = new XmlDocument();
            output.AppendChild(output.ImportNode(input.DocumentElement, true));
            return output.OuterXml;
        }

        private void SetAssociations(XmlElement stored, XmlElement given, Dictionary<string, string> symbols)
        {
            foreach (XmlNode assoc in given.ChildNodes)
            {
                if (!(assoc is XmlElement))
                {
                    continue;
                }
                foreach (XmlNode target in assoc.ChildNodes)
                {
                    XmlElement t = target as XmlElement;
                    if (t == null)
                    {
                        continue;
                    }
                    string targetId = t.HasAttribute("ObjRef") ? t.GetAttribute("ObjRef") : t.GetAttribute("Id");
                    string resolved;
                    if (symbols.TryGetValue(targetId, out resolved))
                    {
                        targetId = resolved;
                    }
                    XmlElement targetObj;
                    if (!m_Objects.TryGetValue(targetId, out targetObj))
                    {
                        throw new COMException("Object not found: " + targetId, unchecked((int)0x80041002));
                    }
                    Link(stored, assoc.LocalName, targetObj);
                    string inverse;
                    if (s_Inverse.TryGetValue(assoc.LocalName, out inverse))
                    {
                        Link(targetObj, inverse, stored);
                    }
                }
            }
        }

        private void Link(XmlElement from, string association, XmlElement to)
        {
            XmlElement list = null;
            foreach (XmlNode n in from.ChildNodes)
            {
                if (n is XmlElement && string.Equals(n.LocalName, association, StringComparison.OrdinalIgnoreCase))
                {
                    list = (XmlElement)n;
                }
            }
            if (list == null)
            {
                list = m_Store.CreateElement(association);
                from.AppendChild(list);
            }
            string id = to.GetAttribute("Id");
            foreach (XmlElement r in list.ChildNodes)
            {
                if (r.GetAttribute("ObjRef") == id)
                {
                    return;
                }
            }
            XmlElement reference = m_Store.CreateElement(to.LocalName);
            reference.SetAttribute("ObjRef", id);
            list.AppendChild(reference);
        }

        private static List<XmlElement> TopElements(XmlDocument doc)
        {
            List<XmlElement> list = new List<XmlElement>();
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                if (n is XmlElement)
                {
                    list.Add((XmlElement)n);
                }
            }
            return list;
        }

        private static XmlDocument Parse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml("<Metadata>" + xml + "</Metadata>");
            return doc;
        }

        internal string Update(string inMetadata)
        {
            XmlDocument input = Parse(inMetadata);
            lock (m_Sync)
            {
                foreach (XmlElement e in TopElements(input))
                {
                    XmlElement stored = Get(e.GetAttribute("Id"));
                    foreach (XmlAttribute a in e.Attributes)
                    {
                        stored.SetAttribute(a.Name, a.Value);
                    }
                    SetAssociations(stored, e, new Dictionary<string, string>());
                }
            }
            return inMetadata;
        }

        internal string Delete(string inMetadata)
        {
            XmlDocument input = Parse(inMetadata);
            lock (m_Sync)
            {
                foreach (XmlElement e in TopElements(input))
                {
                    XmlElement stored = Get(e.GetAttribute("Id"));
                    string id = stored.GetAttribute("Id");
                    m_Objects.Remove(id);
                    stored.ParentNode.RemoveChild(stored);
                    foreach (XmlElement r in new List<XmlElement>(References(id)))
                    {
                        r.ParentNode.RemoveChild(r);
                    }
                }
            }
            return inMetadata;
        }

        private IEnumerable<XmlElement> References(string id)
        {
            foreach (XmlElement r in m_Store.SelectNodes("//*[@ObjRef]"))
            {
                if (r.GetAttribute("ObjRef") == id)
                {
                    yield return r;
                }
            }
        }

        private XmlElement Get(string id)
        {
            XmlElement stored;
            if (!m_Objects.TryGetValue(id ?? string.Empty, out stored))
            {
                throw new COMException("Object not found: " + id, unchecked((int)0x80041002));
            }
            return stored;
        }

        /// <summary>Objects of the type (or of any type for "*"/empty) that match the options' XMLSelect search.</summary>
        internal string GetObjects(string type, string options)
        {
            Templates templates = new Templates(options);
            XmlSelect select = XmlSelect.FromOptions(options);
            XmlDocument output = new XmlDocument();
            XmlElement root = output.CreateElement("Objects");
            output.AppendChild(root);
            lock (m_Sync)
            {
                HashSet<string> visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (XmlElement obj in m_Objects.Values)
                {
                    bool typeMatches = string.IsNullOrEmpty(type) || type == "*" || obj.LocalName == type;
                    if (typeMatches && (select == null || select.Matches(obj, this)))
                    {
                        root.AppendChild(Render(output, obj, templates, null, visited));
                    }
                }
            }
            return output.OuterXml;
        }

        /// <summary>The object named by Id in the input, with the associations the input lists and those of the templates.</summary>
        internal string GetMetadata(string inMetadata, string options)
        {
            XmlDocument input = Parse(inMetadata);
            Templates templates = new Templates(options);
            XmlDocument output = new XmlDocument();
            lock (m_Sync)
            {
                XmlElement request = (XmlElement)input.DocumentElement.FirstChild;
                XmlElement obj = Get(request.GetAttribute("Id"));
                List<string> extra = new List<string>();
                foreach (XmlNode n in request.ChildNodes)
                {
                    if (n is XmlElement)
                    {
                        extra.Add(n.LocalName);
                    }
                }
                output.AppendChild(Render(output, obj, templates, extra, new HashSet<string>(StringComparer.OrdinalIgnoreCase)));
            }
            return output.OuterXml;
        }

        private XmlElement Render(XmlDocument output, XmlElement obj, Templates templates, List<string> extraAssociations, HashSet<string> visited)
        {
            string id = obj.GetAttribute("Id");
            XmlElement result = output.CreateElement(obj.LocalName);
            result.SetAttribute("Id", id);
            if (!visited.Add(id))
            {
                // Already given in full in this answer: a reference only.
                return result;
            }
            Templates.Entry entry = templates.For(obj.LocalName);
            if (entry == null)
            {
                result.SetAttribute("Name", obj.GetAttribute("Name"));
            }
            else
            {
                foreach (string attr in entry.Attributes)
                {
                    if (!attr.Equals("Id", StringComparison.OrdinalIgnoreCase))
                    {
                        result.SetAttribute(attr, obj.GetAttribute(attr));
                    }
                }
            }
            List<string> associations = new List<string>();
            if (entry != null)
            {
                associations.AddRange(entry.Associations);
            }
            if (extraAssociations != null)
            {
                associations.AddRange(extraAssociations);
            }
            HashSet<string> done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in associations)
            {
                if (!done.Add(name))
                {
                    continue;
                }
                foreach (XmlNode n in obj.ChildNodes)
                {
                    if (!(n is XmlElement) || !n.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase) || !n.HasChildNodes)
                    {
                        continue;
                    }
                    XmlElement list = output.CreateElement(n.LocalName);
                    foreach (XmlElement r in n.ChildNodes)
                    {
                        XmlElement target;
                        if (m_Objects.TryGetValue(r.GetAttribute("ObjRef"), out target))
                        {
                            list.AppendChild(Render(output, target, templates, null, visited));
                        }
                    }
                    result.AppendChild(list);
                }
            }
            return result;
        }

        /// <summary>The objects an association of the object leads to.</summary>
        internal IEnumerable<XmlElement> Associated(XmlElement obj, string association)
        {
            foreach (XmlNode n in obj.ChildNodes)
            {
                if (n is XmlElement && n.LocalName.Equals(association, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (XmlElement r in n.ChildNodes)
                    {
                        XmlElement target;
                        if (m_Objects.TryGetValue(r.GetAttribute("ObjRef"), out target))
                        {
                            yield return target;
                        }
                    }
                }
            }
        }

        internal string Repositories()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "<Repositories><Repository Id=\"A0000001.{0}\" Name=\"{1}\" Desc=\"\"/></Repositories>",
                RepositoryId, System.Security.SecurityElement.Escape(RepositoryName));
        }

        /// <summary>One logged-on session of the server.</summary>
        private sealed class Connection : IOMI, ISecurity_1_1, ISecurityAdmin, IServer, GARRETRACombridge.ICombridgeConnection
        {
            private readonly MetadataServer m_Server;
            private readonly string m_User;

            public Connection(MetadataServer server, string user)
            {
                m_Server = server;
                m_User = user;
            }

            public int GetRepositories(out string repositories, int flags, string options)
            {
                repositories = m_Server.Repositories();
                return 0;
            }

            /// <summary>
            /// The repository id, namespace and flags are ignored, so every object of this one
            /// server is searched. The real server searches the repository named by reposId and
            /// applies a search or templates only when its flags switch them on.
            /// </summary>
            public int GetMetadataObjects(string reposId, string type, out string objects, string ns, int flags, string options)
            {
                objects = m_Server.GetObjects(type, options);
                return 0;
            }

            /// <summary>
            /// The flags and any attributes named in the request are ignored. The object comes back
            /// with Id and Name, or with a template's attributes. The real server returns the
            /// attributes the request lists and uses templates only when its flags ask for them.
            /// </summary>
            public int GetMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options)
            {
                outMetadata = m_Server.GetMetadata(inMetadata, options);
                return 0;
            }

            /// <summary>
            /// reposId, flags and options are ignored, so the objects always go into this server's
            /// single store. The real server adds them to the repository named by reposId.
            /// </summary>
            public int AddMetadata(string inMetadata, string reposId, out string outMetadata, string ns, int flags, string options)
            {
                outMetadata = m_Server.Add(inMetadata);
                return 0;
            }

            public int UpdateMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options)
            {
                outMetadata = m_Server.Update(inMetadata);
                return 0;
            }

            public int DeleteMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options)
            {
                outMetadata = m_Server.Delete(inMetadata);
                return 0;
            }

            /// <summary>
            /// The real server carries out the XML requests passed to DoRequest; this stub rejects
            /// every one.
            /// </summary>
            public int DoRequest(string inString, out string outString)
            {
                throw new COMException("Request not supported: " + inString, unchecked((int)0x80004001));
            }

            /// <summary>
            /// credHandle, resource and permission are ignored. The real server checks the
            /// permission against the access controls of the resource.
            /// </summary>
            public void IsAuthorized(string credHandle, string resource, string permission, out string condition, out bool authorized)
            {
                // Every logged-on user may read and write.
                condition = string.Empty;
                authorized = true;
            }

            /// <summary>
            /// The state is fixed and inString and options are ignored, whereas the real server
            /// reports the state it is actually in.
            /// </summary>
            public int Status(string inString, out string outString, string options)
            {
                outString = "<Server State=\"ONLINE\"/>";
                return 0;
            }

            public void GetNewID(string userid, out string name, out string password)
            {
                byte[] otp = new byte[12];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(otp);
                }
                name = string.IsNullOrEmpty(userid) ? m_User : userid;
                password = Convert.ToBase64String(otp);
                lock (m_Server.m_Sync)
                {
                    m_Server.m_OneTime[name] = password;
                }
            }
        }
    }
}
