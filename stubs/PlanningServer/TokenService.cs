// Part of the planning-server stand-in (see Program.cs): the data-protection tokens of the FM Excel
// service. A book registers the queries of its writable tables under its token (setToken) and sends
// them again when they change (updateToken); the server keeps the latest set per session and token.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class TokenService
    {
        private static readonly Dictionary<string, List<XElement>> s_Tokens = new Dictionary<string, List<XElement>>();

        /// <summary>Keeps the request's queries under its token; the answer is how many are kept.</summary>
        public static XElement Set(SoapCall c, string response)
        {
            List<XElement> queries = Soap.Children(c.Body, "dataProtectionQueryList").ToList();
            lock (s_Tokens)
                s_Tokens[c.Ticket + "/" + OdcsService.Int(c.Body, "token")] = queries;
            return new XElement(FmExcelService.Svc + response, new XElement("response", queries.Count));
        }
    }
}
