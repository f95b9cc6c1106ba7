using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace GARRETRA.FM.Common.FMAuthenticationService
{
	/// <summary>
	/// SOAP client of the server's authentication service: trades a user id and password for a
	/// ticket granting ticket, checks and ends tickets.
	/// </summary>
	[WebServiceBinding(Name = "FMAuthenticationServiceSoapBinding", Namespace = FMAuthenticationService.ServiceNamespace)]
	public class FMAuthenticationService : GARRETRA.FM.Common.SOAPService
	{
		public const string ServiceNamespace = "urn:GARRETRA.FM.Common.FMAuthenticationService";

		public FMAuthenticationService(string entireURL, string ticketGrantingTicket)
			: base(entireURL, ticketGrantingTicket, false)
		{
		}

		/// <summary>Returns the ticket granting ticket for the user, or throws a SOAP fault.</summary>
		[SoapDocumentMethod(ServiceNamespace + "/logon", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public string logon(string userId, string password)
		{
			object[] results = this.Invoke("logon", new object[] { userId, password });
			return (string)results[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/validateTicket", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public bool validateTicket(string ticketGrantingTicket)
		{
			object[] results = this.Invoke("validateTicket", new object[] { ticketGrantingTicket });
			return (bool)results[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/getSecurityId", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public string getSecurityId(string ticketGrantingTicket)
		{
			object[] results = this.Invoke("getSecurityId", new object[] { ticketGrantingTicket });
			return (string)results[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/logoff", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public void logoff(string ticketGrantingTicket)
		{
			this.Invoke("logoff", new object[] { ticketGrantingTicket });
		}
	}
}
