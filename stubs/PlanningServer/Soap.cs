// Stands in for the planning server's SOAP endpoints (part of the planning-server stand-in, see Program.cs):
// reads a SOAP 1.1 envelope, hands its body to the service the URL names, and writes the answer or a fault.
using System;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    /// <summary>A SOAP fault: the call is refused with this message.</summary>
    internal class FaultException : Exception
    {
        public readonly string Code;

        public FaultException(string code, string message) : base(message)
        {
            Code = code;
        }
    }

    /// <summary>One call: the environment it came to, the ticket it carried and its body element.</summary>
    internal class SoapCall
    {
        public PlanningModel Model;
        public PlanningEnvironment Environment;
        public string Ticket;
        public XElement Body;

        /// <summary>The logged-on user; a call without a valid ticket is refused.</summary>
        public User RequireUser()
        {
            User user = Model.TicketUser(Environment, Ticket);
            if (user == null)
                throw new FaultException("soap:Client", "No valid ticket: log on first.");
            return user;
        }
    }

    internal static class Soap
    {
        public const string TicketHeader = "X-GARRETRA-Ticket";
        public static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        public static string Answer(PlanningModel model, string environment, string service, string ticket, string request, out int status)
        {
            try
            {
                XElement body = XDocument.Parse(request).Root.Element(Envelope + "Body");
                if (body == null)
                    throw new FaultException("soap:Client", "The request holds no SOAP body.");
                XElement call = body.Elements().FirstOrDefault();
                XElement answer;
                lock (model)
                {
                    SoapCall c = new SoapCall { Model = model, Environment = model.FindEnvironment(environment), Ticket = ticket, Body = call };
                    if (c.Environment == null)
                        throw new FaultException("soap:Client", "No environment " + environment + ".");
                    switch (service)
                    {
                        case "FMAuthenticationService":
                            answer = AuthenticationService.Answer(c);
                            break;
                        case "ODCSExcelService":
                            answer = OdcsService.Answer(c);
                            break;
                        case "FMExcelService":
                            answer = FmExcelService.Answer(c);
                            break;
                        case "SupplementalDataService":
                            answer = SupplementalService.Answer(c);
                            break;
                        case "FMContentManagerService":
                            answer = ContentStore.Answer(c);
                            break;
                        default:
                            throw new FaultException("soap:Client", "No service " + service + ".");
                    }
                }
                status = 200;
                return new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Envelope.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
                    new XElement(Envelope + "Body", answer)).ToString(SaveOptions.DisableFormatting);
            }
            catch (Exception ex)
            {
                FaultException fault = ex as FaultException;
                if (fault == null)
                    Console.Error.WriteLine(service + ": " + ex);
                status = 500;
                return new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Envelope.NamespaceName),
                    new XElement(Envelope + "Body",
                        new XElement(Envelope + "Fault",
                            new XElement("faultcode", fault != null ? fault.Code : "soap:Server"),
                            new XElement("faultstring", ex.Message),
                            new XElement("detail")))).ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>The text of a child element (any namespace), or null.</summary>
        public static string Text(XElement e, string name)
        {
            XElement c = e.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return c == null ? null : c.Value;
        }

        public static System.Collections.Generic.IEnumerable<XElement> Children(XElement e, string name)
        {
            return e.Elements().Where(x => x.Name.LocalName == name);
        }
    }

    /// <summary>
    /// The authentication service: a user id and password of the call's environment buy a ticket granting
    /// ticket; tickets are checked, named and ended. Document/literal, wrapped: the answer to &lt;op&gt; is
    /// &lt;opResponse&gt; holding &lt;opResult&gt;, in the request's namespace.
    /// </summary>
    internal static class AuthenticationService
    {
        public static XElement Answer(SoapCall c)
        {
            if (c.Body == null)
                throw new FaultException("soap:Client", "The request names no operation.");
            XNamespace ns = c.Body.Name.Namespace;
            string op = c.Body.Name.LocalName;
            switch (op)
            {
                case "logon":
                    {
                        string ticket = c.Model.Logon(c.Environment, Soap.Text(c.Body, "userId"), Soap.Text(c.Body, "password"));
                        if (ticket == null)
                            throw new FaultException("soap:Client", "The user id or password is not valid for " + c.Environment.Name + ".");
                        return Result(ns, op, ticket);
                    }
                case "validateTicket":
                    return Result(ns, op, c.Model.TicketUser(c.Environment, Soap.Text(c.Body, "ticketGrantingTicket")) != null ? "true" : "false");
                case "getSecurityId":
                    {
                        User user = c.Model.TicketUser(c.Environment, Soap.Text(c.Body, "ticketGrantingTicket"));
                        if (user == null)
                            throw new FaultException("soap:Client", "The ticket is not valid.");
                        return Result(ns, op, user.Id + "@" + c.Environment.Name);
                    }
                case "logoff":
                    c.Model.Logoff(Soap.Text(c.Body, "ticketGrantingTicket"));
                    return new XElement(ns + (op + "Response"));
                default:
                    throw new FaultException("soap:Client", "FMAuthenticationService has no operation " + op + ".");
            }
        }

        private static XElement Result(XNamespace ns, string op, string value)
        {
            return new XElement(ns + (op + "Response"), new XElement(ns + (op + "Result"), value));
        }
    }
}
