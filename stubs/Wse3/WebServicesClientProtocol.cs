// Stands in for Microsoft.Web.Services3.WebServicesClientProtocol (WSE 3.0): a SOAP client proxy
// whose requests pass through the client output filters of its policy (and responses through the
// client input filters) before they go on the wire.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using System.Xml;

using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        private Policy m_Policy;
        private List<SoapFilter> m_OutputFilters;
        private List<SoapFilter> m_InputFilters;

        public WebServicesClientProtocol()
        {
            RequestSoapContext = new SoapContext();
        }

        /// <summary>The context (credentials) each request is sent with.</summary>
        public SoapContext RequestSoapContext { get; private set; }

        /// <summary>
        /// The flag is only stored and nothing in this stub reads it, so requests always go as
        /// plain SOAP text. In WSE 3.0, setting it sends the messages MTOM-encoded.
        /// </summary>
        public bool RequireMtom { get; set; }

        public void SetPolicy(Policy policy)
        {
            m_Policy = policy;
            m_OutputFilters = null;
            m_InputFilters = null;
        }

        public void SetClientCredential<TSecurityToken>(TSecurityToken clientToken) where TSecurityToken : SecurityToken
        {
            RequestSoapContext.Credentials.UltimateReceiver.SetClientToken(clientToken);
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            return new FilteringWebRequest(base.GetWebRequest(uri), this);
        }

        /// <summary>
        /// Runs the policy's filters of one direction over the envelope, in assertion order, with the
        /// envelope's context as SoapContext.Current. The filters are made once per policy and kept
        /// for the proxy's later requests.
        /// </summary>
        internal void RunFilters(SoapEnvelope envelope, bool output)
        {
            if (m_Policy == null)
            {
                return;
            }
            if (m_OutputFilters == null)
            {
                FilterCreationContext context = new FilterCreationContext();
                m_OutputFilters = new List<SoapFilter>();
                m_InputFilters = new List<SoapFilter>();
                foreach (PolicyAssertion assertion in m_Policy.Assertions)
                {
                    m_OutputFilters.Add(assertion.CreateClientOutputFilter(context));
                    m_InputFilters.Add(assertion.CreateClientInputFilter(context));
                }
            }
            envelope.Context = RequestSoapContext;
            SoapContext previous = SoapContext.Current;
            SoapContext.Current = envelope.Context;
            try
            {
                foreach (SoapFilter filter in output ? m_OutputFilters : m_InputFilters)
                {
                    if (filter != null && filter.ProcessMessage(envelope) == SoapFilterResult.Terminate)
                    {
                        break;
                    }
                }
            }
            finally
            {
                SoapContext.Current = previous;
            }
        }

        internal bool HasPolicy
        {
            get { return m_Policy != null; }
        }

        /// <summary>
        /// Buffers the serialized request; when the response is asked for, the buffered envelope
        /// goes through the output filters and is then written to the real request.
        /// </summary>
        private sealed class FilteringWebRequest : WebRequest
        {
            private readonly WebRequest m_Inner;
            private readonly WebServicesClientProtocol m_Owner;
            private MemoryStream m_Buffer;

            public FilteringWebRequest(WebRequest inner, WebServicesClientProtocol owner)
            {
                m_Inner = inner;
                m_Owner = owner;
            }

            public override string Method { get { return m_Inner.Method; } set { m_Inner.Method = value; } }
            public override Uri RequestUri { get { return m_Inner.RequestUri; } }
            public override WebHeaderCollection Headers { get { return m_Inner.Headers; } set { m_Inner.Headers = value; } }
            public override string ContentType { get { return m_Inner.ContentType; } set { m_Inner.ContentType = value; } }
            public override long ContentLength { get { return m_Inner.ContentLength; } set { } }
            public override ICredentials Credentials { get { return m_Inner.Credentials; } set { m_Inner.Credentials = value; } }
            public override bool PreAuthenticate { get { return m_Inner.PreAuthenticate; } set { m_Inner.PreAuthenticate = value; } }
            public override int Timeout { get { return m_Inner.Timeout; } set { m_Inner.Timeout = value; } }
            public override string ConnectionGroupName { get { return m_Inner.ConnectionGroupName; } set { m_Inner.ConnectionGroupName = value; } }
            public override IWebProxy Proxy { get { return m_Inner.Proxy; } set { m_Inner.Proxy = value; } }
            public override bool UseDefaultCredentials { get { return m_Inner.UseDefaultCredentials; } set { m_Inner.UseDefaultCredentials = value; } }

            public override void Abort()
            {
                m_Inner.Abort();
            }

            public override Stream GetRequestStream()
            {
                m_Buffer = new KeepOpenStream();
                return m_Buffer;
            }

            public override WebResponse GetResponse()
            {
                if (m_Buffer != null)
                {
                    SoapEnvelope envelope = new SoapEnvelope();
                    envelope.PreserveWhitespace = true;
                    envelope.Load(new MemoryStream(m_Buffer.ToArray()));
                    m_Owner.RunFilters(envelope, true);
                    using (Stream s = m_Inner.GetRequestStream())
                    {
                        envelope.Save(s);
                    }
                }
                WebResponse response = m_Inner.GetResponse();
                return FilterResponse(response);
            }

            private WebResponse FilterResponse(WebResponse response)
            {
                if (!m_Owner.HasPolicy)
                {
                    return response;
                }
                SoapEnvelope envelope = new SoapEnvelope();
                envelope.PreserveWhitespace = true;
                using (Stream s = response.GetResponseStream())
                {
                    envelope.Load(s);
                }
                m_Owner.RunFilters(envelope, false);
                MemoryStream filtered = new MemoryStream();
                envelope.Save(filtered);
                filtered.Position = 0;
                return new FilteredWebResponse(response, filtered);
            }

            public override IAsyncResult BeginGetRequestStream(AsyncCallback callback, object state)
            {
                return Complete(GetRequestStream(), callback, state);
            }

            public override Stream EndGetRequestStream(IAsyncResult asyncResult)
            {
                return ((Task<Stream>)asyncResult).GetAwaiter().GetResult();
            }

            public override IAsyncResult BeginGetResponse(AsyncCallback callback, object state)
            {
                TaskCompletionSource<WebResponse> tcs = new TaskCompletionSource<WebResponse>(state);
                Task.Run(() =>
                {
                    try
                    {
                        tcs.SetResult(GetResponse());
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                    }
                    if (callback != null)
                    {
                        callback(tcs.Task);
                    }
                });
                return tcs.Task;
            }

            public override WebResponse EndGetResponse(IAsyncResult asyncResult)
            {
                return ((Task<WebResponse>)asyncResult).GetAwaiter().GetResult();
            }

            private static IAsyncResult Complete(Stream result, AsyncCallback callback, object state)
            {
                TaskCompletionSource<Stream> tcs = new TaskCompletionSource<Stream>(state);
                tcs.SetResult(result);
                if (callback != null)
                {
                    callback(tcs.Task);
                }
                return tcs.Task;
            }
        }

        /// <summary>The serializer closes the request stream; the buffer must stay readable.</summary>
        private sealed class KeepOpenStream : MemoryStream
        {
            public override void Close()
            {
            }

            protected override void Dispose(bool disposing)
            {
            }
        }

        private sealed class FilteredWebResponse : WebResponse
        {
            private readonly WebResponse m_Inner;
            private readonly Stream m_Body;

            public FilteredWebResponse(WebResponse inner, Stream body)
            {
                m_Inner = inner;
                m_Body = body;
            }

            public override long ContentLength { get { return m_Body.Length; } set { } }
            public override string ContentType { get { return m_Inner.ContentType; } set { } }
            public override WebHeaderCollection Headers { get { return m_Inner.Headers; } }
            public override Uri ResponseUri { get { return m_Inner.ResponseUri; } }

            public override Stream GetResponseStream()
            {
                return m_Body;
            }

            public override void Close()
            {
                m_Inner.Close();
            }
        }
    }
}
