/*
 * Tests the FMExcelService SOAP proxy against OneShotEndpoint, a loopback HttpListener that serves
 * exactly one request. The endpoint captures the request body as text and replies with the given
 * SOAP body and status. Each test builds the proxy for the endpoint's address and calls one
 * operation. It then checks the parsed result or the exception, and searches the captured text for
 * the elements the proxy wrote. Disposing the endpoint waits for its thread before closing the
 * listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Xunit;

namespace Garretra.Tests.Model.FMExcelService
{
    /// <summary>
    /// The FMExcelService proxy against a one-shot SOAP endpoint on localhost: what the proxy
    /// writes for a request wrapper and how it reads the response wrapper back.
    /// </summary>
    public class FMExcelServiceProxyTests
    {
        private const string ServiceNs = "http://services.core.xsd.models.finance.solutions.garretra.com";

        /// <summary>
        /// Answers one POST with the given SOAP body and hands back what the client sent.
        /// </summary>
        private sealed class OneShotEndpoint : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly Thread _thread;
            public string Url { get; private set; }
            /// <summary>
            /// Set on the listener thread; the tests read it only after the proxy call has
            /// returned, and by then the whole request has been read.
            /// </summary>
            public string Received { get; private set; }

            /// <summary>
            /// status lets a test send a fault with 500, the status SOAP 1.1 uses for faults.
            /// </summary>
            public OneShotEndpoint(string responseBody, int status = 200)
            {
                // Port 0 lets the system choose a free port, which the listener takes once the
                // probe stops.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://localhost:" + port + "/fmexcel/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // Handles a single context and then ends, so a second request would find nothing
                // calling GetContext.
                _thread = new Thread(() =>
                {
                    HttpListenerContext ctx = _listener.GetContext();
                    using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        Received = reader.ReadToEnd();
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        responseBody + "</soap:Body></soap:Envelope>");
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.OutputStream.Close();
                });
                _thread.IsBackground = true;
                _thread.Start();
            }

            public void Dispose()
            {
                // Join waits at most five seconds, so a test whose proxy never called keeps
                // Dispose waiting no longer than that before Close releases the listener.
                _thread.Join(5000);
                _listener.Close();
            }
        }

        [Fact]
        public void GetToken_SendsTheRequestWrapperAndReadsTheToken()
        {
            using (OneShotEndpoint endpoint = new OneShotEndpoint(
                "<ns:getTokenResponse xmlns:ns=\"" + ServiceNs + "\"><token>7</token></ns:getTokenResponse>"))
            {
                FMExcelServiceInterface service =
                    new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelService(endpoint.Url, "TGT-1");
                getTokenRequest request = new getTokenRequest();
                request.appId = "PLANNING";
                request.token = 41;
                request.subAppId = "FORECAST";

                getTokenResponse response = service.getToken(request);

                Assert.Equal(7, response.token);
                // The request wrapper carries the service namespace, while its fields are written
                // with an empty default namespace, so they are unqualified.
                Assert.Contains("getTokenRequest xmlns=\"" + ServiceNs + "\"", endpoint.Received);
                Assert.Contains("<appId xmlns=\"\">PLANNING</appId>", endpoint.Received);
                Assert.Contains("<token xmlns=\"\">41</token>", endpoint.Received);
                Assert.Contains("<subAppId xmlns=\"\">FORECAST</subAppId>", endpoint.Received);
            }
        }

        [Fact]
        public void GetTimeLeafMembers_ReadsTheBareArrayResponse()
        {
            using (OneShotEndpoint endpoint = new OneShotEndpoint(
                "<getTimeLeafMembersResponse xmlns=\"" + ServiceNs + "\">" +
                "<memberIdList>3</memberIdList><memberIdList>5</memberIdList></getTimeLeafMembersResponse>"))
            {
                FMExcelServiceInterface service =
                    new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelService(endpoint.Url, "TGT-1");
                getTimeLeafMembersRequest request = new getTimeLeafMembersRequest();
                request.vcubeId = 12;

                // The response has no wrapper element for the list: repeated memberIdList elements
                // are read into one int array in document order.
                int[] leaves = service.getTimeLeafMembers(request);

                Assert.Equal(new int[] { 3, 5 }, leaves);
                Assert.Contains("<vcubeId xmlns=\"\">12</vcubeId>", endpoint.Received);
            }
        }

        [Fact]
        public void ServerFault_SurfacesAsSoapException()
        {
            using (OneShotEndpoint endpoint = new OneShotEndpoint(
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>form is locked</faultstring></soap:Fault>", 500))
            {
                FMExcelServiceInterface service =
                    new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.FMExcelService(endpoint.Url, "TGT-1");
                isFormLockedRequest request = new isFormLockedRequest();
                request.formId = 9;

                System.Web.Services.Protocols.SoapException ex =
                    Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => service.isFormLocked(request));
                Assert.Contains("form is locked", ex.Message);
            }
        }
    }
}
