using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace GARRETRA.FM.Common {
	/// <summary>
	/// Accepts a certificate only when the reported problem code is 0.
	/// </summary>
	public class CertificatePolicy : ICertificatePolicy {
		public CertificatePolicy() {
		}

		public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem) {
			//Accept the certificate only when no problem was reported.
			return certificateProblem == 0; 
		}
	}
}
