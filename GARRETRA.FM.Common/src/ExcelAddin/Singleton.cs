using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace GARRETRA.FM.ExcelAddin
{
	/// <summary>
	/// The add-in's process-wide state: the Excel application the host hands over, and the logon
	/// information of the current session (null until a logon succeeds).
	/// </summary>
	public sealed class Singleton
	{
		private static readonly Singleton s_Instance = new Singleton();

		private Excel.Application m_xlApp;
		private LogonInformation m_LogonInformation;

		private Singleton()
		{
		}

		public static Singleton Instance
		{
			get { return s_Instance; }
		}

		/// <summary>
		/// Set by the host before Addin.Initialize; every part of the add-in reads Excel through it.
		/// </summary>
		public Excel.Application xlApp
		{
			get { return m_xlApp; }
			set { m_xlApp = value; }
		}

		public LogonInformation LogonInformation
		{
			get { return m_LogonInformation; }
			set { m_LogonInformation = value; }
		}
	}

	/// <summary>
	/// What a logon left behind: the ticket and the service registry URLs it was obtained from,
	/// so another document can log on again without asking.
	/// </summary>
	public class LogonInformation
	{
		public LogonInformation(string soapURL, string restURL, string ticketGrantingTicket, bool offLine)
		{
			SoapURL = soapURL;
			RestURL = restURL;
			TicketGrantingTicket = ticketGrantingTicket;
			OffLine = offLine;
		}

		public string SoapURL { get; private set; }
		public string RestURL { get; private set; }
		public string TicketGrantingTicket { get; private set; }
		public bool OffLine { get; private set; }
	}
}
