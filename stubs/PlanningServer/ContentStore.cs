// Stands in for the planning server's content manager (part of the planning-server stand-in, see Program.cs):
// each environment's folders of published documents (workbooks, reports, information maps). The top
// folders come from the environment's <folder> elements in the model; documents and new folders are kept
// for the run. SOAP document/literal, wrapped, in the namespace of the add-in's FMContentManagerService proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    /// <summary>A folder or document of the content store.</summary>
    internal class ContentItem
    {
        public const string Folder = "Folder";
        private static int s_LastId;

        public readonly string Id = "C" + ++s_LastId;
        public string Name;
        public string Type;
        public string Description;
        public ContentItem Parent;
        public byte[] Data;
        public readonly List<ContentItem> Children = new List<ContentItem>();

        /// <summary>The item's path from the top folder, e.g. "Shared Reports/Budget.xlsx".</summary>
        public string Path
        {
            get { return Parent == null || Parent.Parent == null ? Name : Parent.Path + "/" + Name; }
        }

        public ContentItem Add(string name, string type, string description)
        {
            ContentItem item = new ContentItem { Name = name, Type = type, Description = description ?? string.Empty, Parent = this };
            Children.Add(item);
            return item;
        }

        public ContentItem Find(string id)
        {
            return Id == id ? this : Children.Select(c => c.Find(id)).FirstOrDefault(f => f != null);
        }

        public ContentItem Child(string name, Func<ContentItem, bool> accept)
        {
            return Children.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase) && accept(c));
        }

        /// <summary>The item a path names (folders by name, the last part of any type), or null.</summary>
        public ContentItem AtPath(string path, string lastType)
        {
            ContentItem item = this;
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length && item != null; i++)
                item = item.Child(parts[i], c => i == parts.Length - 1 && lastType != null ? c.Type == lastType : c.Type == Folder);
            return item;
        }
    }

    internal static class ContentStore
    {
        public static readonly XNamespace Ns = "urn:GARRETRA.FM.Common.FMContentManagerService";

        /// <summary>The content root of an environment: its &lt;folder&gt; elements, nested.</summary>
        public static ContentItem Read(XElement environment)
        {
            ContentItem root = new ContentItem { Name = "", Type = ContentItem.Folder };
            ReadFolders(environment, root);
            return root;
        }

        private static void ReadFolders(XElement e, ContentItem parent)
        {
            foreach (XElement f in e.Elements("folder"))
                ReadFolders(f, parent.Add((string)f.Attribute("name"), ContentItem.Folder, (string)f.Attribute("description")));
        }

        public static XElement Answer(SoapCall c)
        {
            c.RequireUser();
            ContentItem root = c.Environment.Content;
            XElement b = c.Body;
            XElement r = b == null ? null : b.Elements().FirstOrDefault();
            string op = b == null ? "" : b.Name.LocalName;
            object result;
            switch (op)
            {
                case "getRootFolders":
                    result = root.Children.Where(f => f.Type == ContentItem.Folder).Select(f => new XElement(Ns + "FolderTO", Fields(f, false)));
                    break;
                case "getFolderContents":
                    {
                        ContentItem folder = Folder(root, Soap.Text(r, "id"));
                        string[] types = (Soap.Text(r, "types") ?? "").Split(',');
                        result = folder.Children.Where(i => i.Type == ContentItem.Folder || types.Contains(i.Type)).Select(i => new XElement(Ns + "DetailedContentTO", Fields(i, true)));
                        break;
                    }
                case "createFolder":
                    {
                        ContentItem folder = Folder(root, Soap.Text(r, "parentGUID"));
                        string name = Soap.Text(r, "name");
                        if (string.IsNullOrEmpty(name) || folder.Child(name, i => true) != null)
                            throw new FaultException("soap:Client", "The folder " + folder.Path + " already holds \"" + name + "\".");
                        result = Fields(folder.Add(name, ContentItem.Folder, Soap.Text(r, "description")), false);
                        break;
                    }
                case "isPermissionGranted":
                    // Every user may read and write every folder; an unknown item is refused.
                    result = new XElement(Ns + "permissionGranted", root.Find(Soap.Text(r, "GUID")) != null);
                    break;
                case "validateMetadataPaths":
                    {
                        string[] types = Soap.Children(Soap.Children(r, "pathTypeList").First(), "string").Select(s => s.Value).ToArray();
                        result = Soap.Children(Soap.Children(r, "pathList").First(), "string").Select((p, i) => PathData(root, p.Value, i < types.Length ? types[i] : null));
                        break;
                    }
                case "addReportDocument":
                    result = AddDocument(c, root, r);
                    break;
                default:
                    throw new FaultException("soap:Client", "FMContentManagerService has no operation " + op + ".");
            }
            return new XElement(Ns + (op + "Response"), new XElement(Ns + (op + "Result"), result));
        }

        /// <summary>The folder of that id below the root; another id is refused.</summary>
        public static ContentItem Folder(ContentItem root, string id)
        {
            ContentItem folder = root.Find(id);
            if (folder == null || folder.Type != ContentItem.Folder || folder == root)
                throw new FaultException("soap:Client", "No folder " + id + ".");
            return folder;
        }

        private static XElement[] Fields(ContentItem item, bool withType)
        {
            return new[]
            {
                new XElement(Ns + "id", item.Id),
                new XElement(Ns + "guid", item.Id),
                new XElement(Ns + "name", item.Name),
                withType ? new XElement(Ns + "type", item.Type) : null,
                new XElement(Ns + "description", item.Description)
            };
        }

        /// <summary>A path's folder and, when a document of that type stands there, its id.</summary>
        private static XElement PathData(ContentItem root, string path, string type)
        {
            int slash = path.TrimEnd('/').LastIndexOf('/');
            ContentItem folder = slash < 0 ? null : root.AtPath(path.Substring(0, slash), null);
            ContentItem document = folder == null ? null : folder.Child(path.Substring(slash + 1), i => i.Type == type);
            return new XElement(Ns + "PathDataTO",
                new XElement(Ns + "path", path),
                folder == null ? null : new XElement(Ns + "parentFolderID", folder.Id),
                document == null ? null : new XElement(Ns + "documentID", document.Id),
                new XElement(Ns + "documentType", type));
        }

        /// <summary>Puts a document in a folder, replacing the one of that name and type.</summary>
        private static XElement AddDocument(SoapCall c, ContentItem root, XElement r)
        {
            ContentItem folder = Folder(root, Soap.Text(r, "parentFolderID"));
            string name = Soap.Text(r, "name"), type = Soap.Text(r, "publicType");
            if (string.IsNullOrEmpty(name))
                throw new FaultException("soap:Client", "A document needs a name.");
            ContentItem document = folder.Child(name, i => i.Type == type);
            string replaced = Soap.Text(r, "reportID");
            if (document != null && document.Id != replaced)
                throw new FaultException("soap:Client", folder.Path + "/" + name + " exists; name it to replace it.");
            if (document == null)
                document = folder.Add(name, type, null);
            document.Description = Soap.Text(r, "description") ?? string.Empty;
            document.Data = Convert.FromBase64String(Soap.Text(r, "data") ?? "");
            return new XElement(Ns + "folderDAVTo",
                new XElement(Ns + "folderID", folder.Id),
                new XElement(Ns + "pathUrl", "/" + Uri.EscapeDataString(c.Environment.Name) + "/content/" + document.Path));
        }
    }
}
