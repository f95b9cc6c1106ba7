using System;
using System.Collections.Generic;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The server of one session: where its services are (beside the service registry's SOAP URL),
	/// the ticket granting ticket obtained at logon, and the authentication calls.
	/// </summary>
	public class CommonServerProvider
	{
		public const string AuthenticationServiceName = "FMAuthenticationService";
		public const string ContentServiceName = "FMContentService";
		public const string ContentManagerServiceName = "FMContentManagerService";

		private ServiceURLInformation m_ServiceURLs;
		private string m_Environment = string.Empty;
		private string m_UserId;
		private string m_TicketGrantingTicket;
		private bool m_Connected;

		public ServiceURLInformation ServiceURLs
		{
			get { return m_ServiceURLs; }
		}

		public string Environment
		{
			get { return m_Environment; }
		}

		public string UserId
		{
			get { return m_UserId; }
		}

		/// <summary>
		/// Logs on with a user id and password; the ticket is kept when the server grants one.
		/// </summary>
		public bool authenticate(string environment, ServiceURLInformation sui, string userid, string password)
		{
			m_ServiceURLs = sui;
			m_Environment = environment ?? string.Empty;
			m_Connected = false;
			string ticket = getAuthenticationService().logon(userid, password);
			if (string.IsNullOrEmpty(ticket))
			{
				return false;
			}
			m_UserId = userid;
			m_TicketGrantingTicket = ticket;
			m_Connected = true;
			return true;
		}

		/// <summary>
		/// Reuses a ticket obtained elsewhere, if the server still accepts it. A missing address or
		/// ticket, or a failed check, gives false.
		/// </summary>
		public bool authenticateWithExistingTicket(ServiceURLInformation sui, string ticketGrantingTicket)
		{
			if (sui == null || string.IsNullOrEmpty(sui.soapURL) || string.IsNullOrEmpty(ticketGrantingTicket))
			{
				return false;
			}
			m_ServiceURLs = sui;
			m_Connected = false;
			try
			{
				if (!getAuthenticationService().validateTicket(ticketGrantingTicket))
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "authenticateWithExistingTicket", CommonGlobal.DebugMessageLevel.Warn);
				return false;
			}
			m_TicketGrantingTicket = ticketGrantingTicket;
			m_Connected = true;
			return true;
		}

		/// <summary>Ends the ticket at the server and forgets it.</summary>
		public void logoff()
		{
			if (m_Connected)
			{
				m_Connected = false;
				getAuthenticationService().logoff(m_TicketGrantingTicket);
			}
			m_TicketGrantingTicket = null;
		}

		public bool isConnected()
		{
			return m_Connected;
		}

		public string getCachedTicketGrantingTicket()
		{
			return m_TicketGrantingTicket;
		}

		public string goingAwayGetSecurityId()
		{
			return getAuthenticationService().getSecurityId(m_TicketGrantingTicket);
		}

		public FMAuthenticationService.FMAuthenticationService getAuthenticationService()
		{
			return new FMAuthenticationService.FMAuthenticationService(getServiceURL(AuthenticationServiceName), m_TicketGrantingTicket);
		}

		public FMContentManagerService.FMContentManagerService getContentManagerService()
		{
			return new FMContentManagerService.FMContentManagerService(getServiceURL(ContentManagerServiceName), m_TicketGrantingTicket);
		}

		/// <summary>
		/// A service's URL: the registry's SOAP URL with its last path segment replaced by the
		/// service name, e.g. http://host:8080/services/ServiceRegistry gives
		/// http://host:8080/services/FMExcelService.
		/// </summary>
		public string getServiceURL(string serviceName)
		{
			if (m_ServiceURLs == null || string.IsNullOrEmpty(m_ServiceURLs.soapURL))
			{
				throw new InvalidOperationException("No server address is known.");
			}
			string url = m_ServiceURLs.soapURL;
			int start = url.IndexOf(Constants.Server_URL_FirstSeparator);
			start = start < 0 ? 0 : start + Constants.Server_URL_FirstSeparator.Length;
			int last = url.LastIndexOf(Constants.Server_URL_PathSeparator);
			if (last < start || url.IndexOf(Constants.Server_URL_PathSeparator, start) < 0)
			{
				return url.TrimEnd('/') + Constants.Server_URL_PathSeparator + serviceName;
			}
			return url.Substring(0, last + 1) + serviceName;
		}

		public string getHostName()
		{
			return new Uri(m_ServiceURLs.soapURL).Host;
		}

		public int getPort()
		{
			return new Uri(m_ServiceURLs.soapURL).Port;
		}

		public bool getSecure()
		{
			return new Uri(m_ServiceURLs.soapURL).Scheme == Uri.UriSchemeHttps;
		}

		/// <summary>Lines describing the session, for the log.</summary>
		public List<string> getApplicationOutput()
		{
			List<string> lines = new List<string>();
			lines.Add("Environment: " + m_Environment);
			lines.Add("Service registry: " + (m_ServiceURLs == null ? "" : m_ServiceURLs.soapURL));
			lines.Add("User: " + m_UserId);
			lines.Add("Connected: " + m_Connected);
			return lines;
		}
	}
}
