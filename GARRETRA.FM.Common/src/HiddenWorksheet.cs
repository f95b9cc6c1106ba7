using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The hidden sheet of a launcher workbook (one the server hands out to open a form). Its cells
	/// A1, A2 and A3 hold the user, form and location XML of the launch; GetLaunchInfo reads the
	/// form and location into a Launch (the user XML is the launched form's user).
	/// </summary>
	public class HiddenWorksheet
	{
		public const string SheetName = "FMSLaunchInfo";

		private readonly string m_UserString = string.Empty;
		private readonly string m_FormString = string.Empty;
		private readonly string m_LocationString = string.Empty;
		private Launch.FormData m_FormData;

		/// <summary>The user's ticket (in the location XML).</summary>
		public class UserInformation
		{
			public string userId;
			public string grantingTicket;
		}

		/// <summary>What a launcher opens, where from, and for whom (the location XML).</summary>
		[XmlRoot("launch")]
		public class Launch
		{
			public class File
			{
				public string name;
				public string path;
				public string type;
				public bool readOnly;
				public bool useContentService;
			}

			/// <summary>The form set and form being opened (the form XML).</summary>
			[XmlRoot("form")]
			public class FormData
			{
				public string formsetId;
				public string formsetName;
				public string formId;
				public string formName;
			}

			public class AuthenticationInfo
			{
				public string soapServiceRegistryURL;
				public string restServiceRegistryURL;
			}

			public class BatchPublishingLaunchInfo
			{
				public string settingsFile;
			}

			[XmlArray("files"), XmlArrayItem("file")]
			public File[] files;
			public AuthenticationInfo authenticationInfo;
			public BatchPublishingLaunchInfo batchPublishingLaunchInfo;
			[XmlIgnore]
			public FormData formData;
			public UserInformation userInformation;

			/// <summary>
			/// Fetches path/name from the server's file store with the user's ticket into localFile.
			/// A relative path is taken from the service registry's host.
			/// </summary>
			public bool downloadFromDAV(string name, string path, string type, string localFile)
			{
				return download(ServerConnection.DAVFileURL(authenticationInfo == null ? null : authenticationInfo.soapServiceRegistryURL,
					path, name), localFile);
			}

			/// <summary>Fetches the file from the content service found beside the service registry.</summary>
			public bool downloadFromContentServer(string localFile, File f)
			{
				if (authenticationInfo == null)
				{
					return false;
				}
				CommonServerProvider csp = new CommonServerProvider();
				csp.authenticateWithExistingTicket(new ServiceURLInformation(authenticationInfo.soapServiceRegistryURL,
					authenticationInfo.restServiceRegistryURL), userInformation == null ? null : userInformation.grantingTicket);
				string url = csp.getServiceURL(CommonServerProvider.ContentServiceName) + "?path="
					+ Uri.EscapeDataString((f.path ?? string.Empty).TrimEnd('/') + Constants.Server_URL_PathSeparator + f.name);
				return download(url, localFile);
			}

			private bool download(string url, string localFile)
			{
				try
				{
					using (WebClient client = new WebClient())
					{
						if (userInformation != null && !string.IsNullOrEmpty(userInformation.grantingTicket))
						{
							client.Headers[SOAPService.TicketHeader] = userInformation.grantingTicket;
						}
						client.DownloadFile(url, localFile);
					}
					return true;
				}
				catch (Exception ex)
				{
					CommonGlobal.TraceException(ex, "HiddenWorksheet: download " + url, CommonGlobal.DebugMessageLevel.Error);
					return false;
				}
			}
		}

		public HiddenWorksheet(Excel.Workbook wb)
		{
			Excel.Worksheet ws = launchSheet(wb);
			if (ws != null)
			{
				m_UserString = cell(ws, 1);
				m_FormString = cell(ws, 2);
				m_LocationString = cell(ws, 3);
			}
			m_FormData = read<Launch.FormData>(m_FormString);
		}

		/// <summary>The workbook's launch information sheet, or null.</summary>
		private static Excel.Worksheet launchSheet(Excel.Workbook wb)
		{
			foreach (Excel.Worksheet ws in wb.Worksheets)
			{
				if (string.Compare(ws.Name, SheetName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return ws;
				}
			}
			return null;
		}

		private static string cell(Excel.Worksheet ws, int row)
		{
			object value = ((Excel.Range)ws.Cells[row, 1]).Value2;
			return value == null ? string.Empty : value.ToString();
		}

		/// <summary>Null for empty or unreadable XML.</summary>
		private static T read<T>(string xml) where T : class
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			try
			{
				using (StringReader reader = new StringReader(xml))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
				}
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "HiddenWorksheet: " + typeof(T).Name, CommonGlobal.DebugMessageLevel.Error);
				return null;
			}
		}

		public string UserString
		{
			get { return m_UserString; }
		}

		public string FormString
		{
			get { return m_FormString; }
		}

		public string LocationString
		{
			get { return m_LocationString; }
		}

		public string FormSetName
		{
			get { return m_FormData == null ? null : m_FormData.formsetName; }
		}

		public string FormSetId
		{
			get { return m_FormData == null ? null : m_FormData.formsetId; }
		}

		/// <summary>True for a workbook that carries launch information.</summary>
		public static bool IsLauncher(Excel.Workbook wb)
		{
			return launchSheet(wb) != null;
		}

		/// <summary>The launch read from the location XML, with the form part; null when there is none.</summary>
		public Launch GetLaunchInfo()
		{
			Launch launch = read<Launch>(m_LocationString);
			if (launch != null)
			{
				launch.formData = m_FormData;
			}
			return launch;
		}

		/// <summary>The name with every character a file name cannot hold removed.</summary>
		public static string getValidFileName(string name)
		{
			if (name == null)
			{
				return null;
			}
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(c.ToString(), string.Empty);
			}
			foreach (char c in new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
			{
				name = name.Replace(c.ToString(), string.Empty);
			}
			return name;
		}
	}
}
