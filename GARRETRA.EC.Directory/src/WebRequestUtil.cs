using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using GARRETRA.EC.Directory;

namespace GARRETRA.BI.Utilities.Wip {

    /// <summary>Makes the HTTP requests of the REST services (a session's credentials go with them).</summary>
    public interface IRequestAdapter {
        WebResponse MakeHttpWebRequest(Uri uri, WebRequestMethod method, string body, string contentType, string accept, IDictionary<string, string> headers);

        WebResponse MakeHttpWebRequest(Uri uri, WebRequestMethod method, Stream content, string contentType);
    }

    /// <summary>HTTP requests without credentials, for the services that need none.</summary>
    public static class WebRequestUtil {

        /// <summary>Sends the body (UTF-8) when there is one; returns the response (a WebException for an HTTP error).</summary>
        public static WebResponse MakeHttpWebRequest(Uri uri, WebRequestMethod method, string body, string contentType, string accept, IDictionary<string, string> headers) {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method.ToString();
            request.Accept = accept;
            if (headers != null) {
                foreach (var header in headers) {
                    request.Headers[header.Key] = header.Value;
                }
            }
            if (body != null) {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType;
                request.ContentLength = bytes.Length;
                using (Stream s = request.GetRequestStream()) {
                    s.Write(bytes, 0, bytes.Length);
                }
            }
            return request.GetResponse();
        }
    }
}
