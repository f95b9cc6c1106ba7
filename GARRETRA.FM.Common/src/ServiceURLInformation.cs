namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The SOAP and REST addresses of a server's service registry; the add-in's services are found
	/// beside the SOAP one.
	/// </summary>
	public class ServiceURLInformation
	{
		public readonly string soapURL;
		public readonly string restURL;

		public ServiceURLInformation(string soapURL, string restURL)
		{
			this.soapURL = soapURL;
			this.restURL = restURL;
		}
	}
}
