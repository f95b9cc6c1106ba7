using System;
using GARRETRA.FM.ExcelAddin;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// One document's connection to the server: logs on through a LogonUser, keeps the provider and
	/// the client state, and raises the add-in's logon and logoff events.
	/// </summary>
	public class ServerConnection
	{
		public enum TrustRating
		{
			Untrusted = 0,
			PartiallyTrusted = 1,
			FullyTrusted = 2
		}

		private readonly SolutionsClientState m_ClientState = new SolutionsClientState();
		private CommonServerProvider m_ServerInformation;
		private TrustRating m_TrustLevel = TrustRating.Untrusted;

		public SolutionsClientState ClientState
		{
			get { return m_ClientState; }
		}

		/// <summary>The provider of the current session, null while logged off.</summary>
		public CommonServerProvider ServerInformation
		{
			get { return m_ServerInformation; }
		}

		public TrustRating UserTrustLevel
		{
			get { return m_TrustLevel; }
		}

		public bool IsLoggedOn()
		{
			return m_ClientState.getConnectionState() == SolutionsClientState.ConnectedSession;
		}

		/// <summary>
		/// Puts a local file into the server's file store as davPath/davFileName (davPath relative to
		/// the server, or a whole URL), with the session's ticket. False without a session or when the
		/// server refuses.
		/// </summary>
		public bool UploadDAVFile(string localFileName, string davFileName, string davPath, string davType)
		{
			if (!IsLoggedOn())
			{
				return false;
			}
			string url = DAVFileURL(m_ServerInformation.ServiceURLs.soapURL, davPath, davFileName);
			try
			{
				using (System.Net.WebClient client = new System.Net.WebClient())
				{
					client.Headers[SOAPService.TicketHeader] = m_ServerInformation.getCachedTicketGrantingTicket();
					if (!string.IsNullOrEmpty(davType))
					{
						client.Headers[System.Net.HttpRequestHeader.ContentType] = davType;
					}
					client.UploadFile(url, "PUT", localFileName);
				}
				return true;
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "ServerConnection: upload " + url, CommonGlobal.DebugMessageLevel.Error);
				return false;
			}
		}

		/// <summary>
		/// The URL of davPath/davFileName in the server's file store: davPath is a whole URL, or relative to
		/// the host of serverURL (when one is given).
		/// </summary>
		internal static string DAVFileURL(string serverURL, string davPath, string davFileName)
		{
			string folder = davPath ?? string.Empty;
			if (folder.IndexOf(Constants.Server_URL_FirstSeparator) < 0 && serverURL != null)
			{
				folder = new Uri(serverURL).GetLeftPart(UriPartial.Authority) + Constants.Server_URL_PathSeparator + folder.TrimStart('/');
			}
			return folder.TrimEnd('/') + Constants.Server_URL_PathSeparator + Uri.EscapeDataString(davFileName);
		}

		/// <summary>
		/// Authenticates through the user's methods in order. On success the session and its logon
		/// information are kept and the after-logon handlers run; a handler returning false undoes
		/// the logon.
		/// </summary>
		public bool Logon(LogonUser lu)
		{
			CommonServerProvider csp = new CommonServerProvider();
			if (lu == null || !lu.authenticate(csp))
			{
				CommonGlobal.DebugMessage("ServerConnection: logon not completed.", CommonGlobal.DebugMessageLevel.Info);
				return false;
			}

			m_ServerInformation = csp;
			m_TrustLevel = TrustRating.FullyTrusted;
			m_ClientState.setConnectionState(SolutionsClientState.ConnectedSession);
			Singleton.Instance.LogonInformation = new LogonInformation(csp.ServiceURLs.soapURL, csp.ServiceURLs.restURL,
				csp.getCachedTicketGrantingTicket(), false);
			Addin.LastGoodLogon = csp.Environment;

			if (!Addin.Events.FireAfterLogOn())
			{
				Logoff();
				return false;
			}
			Addin.Menu.UpdateMenus();
			return true;
		}

		/// <summary>
		/// Ends the session unless a before-logoff handler refuses. Without a session there is
		/// nothing to end and the result is true.
		/// </summary>
		public bool Logoff()
		{
			if (!IsLoggedOn())
			{
				return true;
			}
			if (!Addin.Events.FireBeforeLogOff())
			{
				return false;
			}
			try
			{
				m_ServerInformation.logoff();
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "ServerConnection: logoff", CommonGlobal.DebugMessageLevel.Warn);
			}
			m_ServerInformation = null;
			m_TrustLevel = TrustRating.Untrusted;
			m_ClientState.setConnectionState(SolutionsClientState.DisconnectedSession);
			Addin.Menu.UpdateMenus();
			return true;
		}
	}
}
