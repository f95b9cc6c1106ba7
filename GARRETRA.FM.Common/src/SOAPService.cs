using System;
using System.Net;
using System.Web.Services.Protocols;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// Base of the add-in's SOAP client proxies: the service's whole URL and the session's ticket
	/// granting ticket, which goes with every request in the TicketHeader HTTP header.
	/// </summary>
	public class SOAPService : SoapHttpClientProtocol
	{
		public const string TicketHeader = "X-GARRETRA-Ticket";

		private string m_TicketGrantingTicket;
		private bool m_SupplementalDataService;

		public SOAPService()
		{
		}

		/// <summary>
		/// supplementalDataService is set for the proxies of supplemental data providers.
		/// </summary>
		public SOAPService(string entireURL, string ticketGrantingTicket, bool supplementalDataService)
		{
			this.Url = entireURL;
			m_TicketGrantingTicket = ticketGrantingTicket;
			m_SupplementalDataService = supplementalDataService;
		}

		public string TicketGrantingTicket
		{
			get { return m_TicketGrantingTicket; }
			set { m_TicketGrantingTicket = value; }
		}

		public bool SupplementalDataService
		{
			get { return m_SupplementalDataService; }
		}

		/// <summary>
		/// Takes the ticket granting ticket of the current logon, which a new logon replaces, and
		/// returns it.
		/// </summary>
		public string getCASTicket()
		{
			GARRETRA.FM.ExcelAddin.LogonInformation logon = GARRETRA.FM.ExcelAddin.Singleton.Instance.LogonInformation;
			if (logon != null && !string.IsNullOrEmpty(logon.TicketGrantingTicket))
			{
				m_TicketGrantingTicket = logon.TicketGrantingTicket;
			}
			return m_TicketGrantingTicket;
		}

		protected override WebRequest GetWebRequest(Uri uri)
		{
			WebRequest request = base.GetWebRequest(uri);
			if (!string.IsNullOrEmpty(m_TicketGrantingTicket))
			{
				request.Headers[TicketHeader] = m_TicketGrantingTicket;
			}
			return request;
		}
	}
}
