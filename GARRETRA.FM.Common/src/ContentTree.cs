using System;
using System.Windows.Forms;
using GARRETRA.FM.Common.FMContentManagerService;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The server's content folders as a tree. Folders load their contents when first expanded;
	/// with IncludeContents the documents of the tree's file type are listed too.
	/// </summary>
	public class ContentTree : TreeView
	{
		/// <summary>What a node stands for; kept in its Tag.</summary>
		public class NodeData
		{
			public string ID;
			public string GUID;
			public string name;
			public string type;
			public string Description;
			public bool loaded;
		}

		private const string PlaceholderText = "...";

		private OfficeControllerBase.FileType m_FileType = OfficeControllerBase.FileType.EXCEL;
		private bool m_IncludeContents;
		private bool m_IsDynamic;

		public OfficeControllerBase.FileType fileType
		{
			get { return m_FileType; }
			set { m_FileType = value; }
		}

		public bool IncludeContents
		{
			get { return m_IncludeContents; }
			set { m_IncludeContents = value; }
		}

		/// <summary>Set for dynamic reports and information maps.</summary>
		public bool isDynamic
		{
			get { return m_IsDynamic; }
			set { m_IsDynamic = value; }
		}

		private static FMContentManagerService.FMContentManagerService service()
		{
			return Addin.Server().ServerInformation.getContentManagerService();
		}

		/// <summary>The top folders of the content store.</summary>
		public FolderTO[] getFolders()
		{
			return service().getRootFolders();
		}

		/// <summary>Fills the tree with the top folders; false when the server cannot be read.</summary>
		public bool LoadData()
		{
			try
			{
				FolderTO[] folders = getFolders();
				BeginUpdate();
				try
				{
					Nodes.Clear();
					if (folders != null)
					{
						foreach (FolderTO folder in folders)
						{
							Nodes.Add(folderNode(folder.id, folder.guid, folder.name, folder.description));
						}
					}
				}
				finally
				{
					EndUpdate();
				}
				return true;
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "ContentTree.LoadData", CommonGlobal.DebugMessageLevel.Error);
				return false;
			}
		}

		/// <summary>A node for a folder or document; a document has nothing to load.</summary>
		private static TreeNode contentNode(string id, string guid, string name, string type, string description)
		{
			NodeData data = new NodeData();
			data.ID = id;
			data.GUID = guid;
			data.name = name;
			data.type = type;
			data.Description = description ?? string.Empty;
			data.loaded = type != Constants.MetaType_Folder;
			TreeNode node = new TreeNode(name);
			node.Tag = data;
			return node;
		}

		private static TreeNode folderNode(string id, string guid, string name, string description)
		{
			TreeNode node = contentNode(id, guid, name, Constants.MetaType_Folder, description);
			// A placeholder child makes the folder expandable until its contents are loaded.
			node.Nodes.Add(PlaceholderText);
			return node;
		}

		/// <summary>Loads a folder's children once (folders, and documents with IncludeContents).</summary>
		public void LoadFolderContents(TreeNode node)
		{
			NodeData data = node == null ? null : node.Tag as NodeData;
			if (data == null || data.loaded || data.type != Constants.MetaType_Folder)
			{
				return;
			}
			getFolderContentsRequest request = new getFolderContentsRequest();
			request.id = data.GUID;
			request.types = m_IncludeContents ? Addin.Instance.AppController.MetadataType(m_FileType) : string.Empty;
			DetailedContentTO[] contents = service().getFolderContents(request);
			BeginUpdate();
			try
			{
				node.Nodes.Clear();
				if (contents != null)
				{
					foreach (DetailedContentTO item in contents)
					{
						if (item.type == Constants.MetaType_Folder)
						{
							node.Nodes.Add(folderNode(item.id, item.guid, item.name, item.description));
						}
						else if (m_IncludeContents)
						{
							node.Nodes.Add(contentNode(item.id, item.guid, item.name, item.type, item.description));
						}
					}
				}
				data.loaded = true;
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// The node at a FullPath (names joined by PathSeparator), loading folders on the way; null
		/// when a name is missing.
		/// </summary>
		public TreeNode FindNodeByPath(TreeNodeCollection nodes, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string[] names = path.Split(new string[] { PathSeparator }, StringSplitOptions.None);
			TreeNode found = null;
			foreach (string name in names)
			{
				if (found != null)
				{
					LoadFolderContents(found);
					nodes = found.Nodes;
				}
				found = null;
				foreach (TreeNode node in nodes)
				{
					if (node.Text == name)
					{
						found = node;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}
	}
}
