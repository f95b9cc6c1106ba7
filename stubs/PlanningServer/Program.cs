// Stands in for the planning server the add-in logs on to and reads and writes its tables through (the
// maker's server, which can't be had here). A small HTTP server on 127.0.0.1, port from the first argument,
// data from PlanningModel.xml (or the file named by the second argument). It answers:
//   GET  /environments                              the environments the logon dialog offers (REST, XML)
//   POST /<environment>/services/<service>          SOAP 1.1 calls of the add-in's proxies:
//        FMAuthenticationService (logon, validateTicket, getSecurityId, logoff),
//        ODCSExcelService (cube details, hierarchies, members, properties, cube and MDX queries, cell types,
//        protection rules and cell protection, visibility, write-back order),
//        FMExcelService (the cube list, write-back, allocation over time and automatic allocation, cell rules,
//        cell details, cell comments; form templates, locks and information maps: FormStore.cs;
//        supplemental schedule codes: SupplementalService.cs),
//        SupplementalDataService (supplemental schedules, detail lines and values: SupplementalService.cs) and
//        FMContentManagerService (folders and published documents: ContentStore.cs).
//   GET  /<environment>/launcher?...  and  GET /<environment>/forms/<id>/<file name>
//        a launcher workbook that opens a form for entry, and the form's file (Launcher.cs).
// Each environment's service registry URL is <base>/<environment>/services/ServiceRegistry; the add-in finds
// its services beside it. Calls other than logon need the ticket of a logged-on user (X-GARRETRA-Ticket header).
// Start: mono PlanningServer.exe <port> [model file]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: PlanningServer.exe <port> [model file]");
                return 2;
            }
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlanningModel.xml");
            PlanningModel model = PlanningModel.Load(file);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("PlanningServer listening on http://127.0.0.1:" + port + "/ with " + file);
            Console.Out.Flush();
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Handle(model, context); });
            }
            return 0;
        }

        private static void Handle(PlanningModel model, HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string baseUrl = request.Url.GetLeftPart(UriPartial.Authority);
            try
            {
                if (request.HttpMethod == "GET" && path.Length == 1 && path[0] == "environments")
                {
                    XElement list;
                    lock (model)
                    {
                        list = new XElement("environments", model.Environments.Select(e => new XElement("environment",
                            new XAttribute("name", e.Name),
                            new XAttribute("soapURL", ServicesUrl(baseUrl, e) + "/services/ServiceRegistry"),
                            new XAttribute("restURL", ServicesUrl(baseUrl, e) + "/rest"))));
                    }
                    Reply(context, 200, "text/xml; charset=utf-8", list.ToString());
                    return;
                }
                if (request.HttpMethod == "GET" && (path.Length == 2 && path[1] == "launcher" || path.Length == 4 && path[1] == "forms"))
                {
                    byte[] file;
                    lock (model)
                        file = Launcher.Answer(model, baseUrl, Uri.UnescapeDataString(path[0]), path, request.QueryString, request.Headers[Soap.TicketHeader]);
                    Reply(context, 200, "application/octet-stream", file);
                    return;
                }
                if (request.HttpMethod == "POST" && path.Length == 3 && path[1] == "services")
                {
                    string body;
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    int status;
                    string answer = Soap.Answer(model, Uri.UnescapeDataString(path[0]), path[2], request.Headers[Soap.TicketHeader], body, out status);
                    Reply(context, status, "text/xml; charset=utf-8", answer);
                    return;
                }
                Reply(context, 404, "text/plain", "Not found: " + request.HttpMethod + " " + request.Url.AbsolutePath);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try
                {
                    Reply(context, 500, "text/plain", ex.Message);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Where an environment's services and REST calls are answered.</summary>
        internal static string ServicesUrl(string baseUrl, PlanningEnvironment e)
        {
            return baseUrl + "/" + Uri.EscapeDataString(e.Name);
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            Reply(context, status, contentType, new UTF8Encoding(false).GetBytes(text));
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
