/*
 * Serves as the base class for SOAP proxies. It builds the endpoint URL from its parts, asks for
 * gzip responses while compression is enabled, and wraps gzip-encoded HTTP responses in
 * UnzippedResponse. Around every response fetch it calls the shared static hook's preSOAPResponse,
 * then postSOAPResponse with the returned state, and traces and swallows any exception the hook
 * throws.
 */
using System;
using System.Text;
using System.Net;
using System.Web.Services.Protocols;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class SOAPService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Static, so one hook serves every proxy instance; while it is null, no hook calls are
        /// made.
        /// </summary>
        public static SOAPServiceInterface _soapServiceInterface = null;

        protected string _name;
        protected string _path;
        protected string _servlet;
        protected bool _secure = false;
        protected int _port = -1;

        /// <summary>
        /// Static, so changing it affects the Accept-Encoding header of every later request from
        /// all instances.
        /// </summary>
        protected static bool supportCompression = true;

        public SOAPService() : base()
        {
        }
        public SOAPService(bool secure, string name, int port, string path, string servlet) : base()
        {
            this._secure = secure;
            this._name = name;
            this._port = port;
            this._path = path;
            this._servlet = servlet;

            // Each character of the separator string is trimmed from both ends so that getPath
            // adds exactly one separator on each side; a null path becomes "".
            if (this._path != null)
            {
                char[] chars = Constants.Server_URL_PathSeparator.ToCharArray();
                this._path = this._path.Trim(chars);
            }
            else
            {
                this._path = "";
            }
            this.Url = getPath();
        }

        public static bool SupportCompression
        {
            get
            {
                return supportCompression;
            }
            set
            {
                supportCompression = value;
            }
        }

        private string getPath()
        {
            // With port -1 and an empty path, the URL is the scheme prefix, then the name, a
            // separator and the servlet. A port of 0 or more adds the port separator and the port,
            // and a non-empty path adds the path and one more separator.
            return (this._secure ? Constants.Server_URL_HTTPS : Constants.Server_URL_HTTP)
                    + this._name
                    + (this._port >= 0 ? Constants.Server_URL_PortSeparator + this._port : "")
                    + Constants.Server_URL_PathSeparator
                    + (this._path != "" ? this._path + Constants.Server_URL_PathSeparator : "")
                    + this._servlet;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);

            if (supportCompression)
            {
                request.Headers["Accept-Encoding"] = "gzip";
            }

            return request;
        }
        protected override WebResponse GetWebResponse(WebRequest request)
        {
            Object state = null;
            // The post hook runs in finally, so it is called even when the fetch throws; it
            // receives null if the pre hook failed or there is no hook.
            try
            {
                try
                {
                    if (_soapServiceInterface != null)
                        state = _soapServiceInterface.preSOAPResponse();
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                }

                WebResponse response = base.GetWebResponse(request);
                HttpWebResponse httpWebResponse = response as HttpWebResponse;
                // Only a ContentEncoding of exactly "gzip" is wrapped; other encodings and
                // non-HTTP responses are returned unchanged.
                if (httpWebResponse != null && httpWebResponse.ContentEncoding == "gzip")
                {
                    response = new UnzippedResponse(httpWebResponse);
                }

                return response;
            }
            finally
            {
                try
                {
                    if (_soapServiceInterface != null)
                        _soapServiceInterface.postSOAPResponse(state);
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                }
            }
        }
    }
}
