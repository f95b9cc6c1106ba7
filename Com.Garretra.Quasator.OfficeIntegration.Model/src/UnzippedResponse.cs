/*
 * Wraps an HttpWebResponse so that gzip- or deflate-encoded bodies come back already decompressed.
 * The header, length, type and URI properties read straight through to the wrapped response. Only
 * GetResponseStream changes, copying the decompressed body into memory and returning that copy.
 */
using System;
using System.IO;
using System.Net;
using System.Resources;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	public class UnzippedResponse : WebResponse {
		private HttpWebResponse response;
		
		public UnzippedResponse (HttpWebResponse potentialResponse) {
			this.response = potentialResponse;
		}
		
		public override WebHeaderCollection Headers {
			get {
				return this.response.Headers;
			}
		}
		
		public override long ContentLength {
			get {
				return this.response.ContentLength;
			}
		}
		
		public override string ContentType {
			get {
				return this.response.ContentType;
			}
		}
		
		public override Uri ResponseUri {
			get {
				return this.response.ResponseUri;
			}
		}

		/// <summary>
		/// Only exact, case-sensitive matches of gzip or deflate pick a decompressor; any other
		/// ContentEncoding returns the wrapped stream untouched.
		/// </summary>
		public override Stream GetResponseStream () {
			long ticks = DateTime.Now.Ticks;
			Stream stream = null;

			if (this.response.ContentEncoding == "gzip") {
				stream = new GZipInputStream(this.response.GetResponseStream());
			} 
			else {
				if (this.response.ContentEncoding == "deflate") {
					stream = new InflaterInputStream(this.response.GetResponseStream());
				}
			}

			if (stream != null) {
				MemoryStream memoryStream = new MemoryStream();
				int size = 2048;
				byte[] writeData = new byte[2048];
				
				// Copies until Read returns 0. size doubles as the request count, so after a short
				// read of, say, 300 bytes, later reads ask for at most 300.
				while (true) {
					size = stream.Read(writeData, 0, size);
					
					if (size > 0)
						memoryStream.Write(writeData, 0, size);
					else
						break;
				}
				
				// Rewinds the copy so the caller starts reading at its first byte, and closes the
				// decompressing stream once the copy is complete.
				memoryStream.Seek(0, 0);
				stream.Close();
				
				return memoryStream;
			}
			else
				return this.response.GetResponseStream();
		}
	}
}
