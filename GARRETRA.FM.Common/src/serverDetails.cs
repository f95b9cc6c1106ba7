using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Windows.Forms;
using GARRETRA.FM.Utilities;


namespace GARRETRA.FM.Common
{
	internal class serverDetails
	{
		private ServiceURLInformation _serviceURLs;

		private bool m_secure;

		private string m_environment = "";

		private string m_server = "";

		private int m_port = Constants.DefaultPort;

		public serverDetails(string environmentName, ServiceURLInformation sui)
		{
			this.Environment = environmentName;
			this.ServiceURLs = sui;
		}

		public string Environment
		{
			get
			{
				return this.m_environment;
			}
			set
			{
				this.m_environment = value;
			}
		}

		public string Server
		{
			get
			{
				return this.m_server;
			}
			set
			{
				this.m_server = value;
			}
		}

		public int Port
		{
			get
			{
				return this.m_port;
			}
			set
			{
				this.m_port = value;
			}
		}

		public ServiceURLInformation ServiceURLs
		{
			get
			{
				return this._serviceURLs;
			}
			// Setting this property always re-parses soapURL, overwriting Server, Port and Secure;
			// a null value throws.
			set
			{
				this._serviceURLs = value;
				this.decodeUrl(this._serviceURLs.soapURL);
			}
		}

		public bool Secure
		{
			get
			{
				return this.m_secure;
			}
			set
			{
				this.m_secure = value;
			}
		}

		/// <summary>
		/// Splits a service URL into Secure, Server and Port. The character just before the first
		/// separator sets Secure ('s' or 'S' gives true), the host runs up to the port separator,
		/// and the port runs up to the next path separator or the end. A URL with no port takes
		/// its scheme's default port. If the first separator is missing, the indexing throws; a
		/// port that is not an integer makes int.Parse throw.
		/// </summary>
		private void decodeUrl(string fullUrl)
		{
			int num = fullUrl.IndexOf(Constants.Server_URL_FirstSeparator);
			this.m_secure = (fullUrl[num - 1] == 's' || fullUrl[num - 1] == 'S');
			num += 3;
			int startIndex = fullUrl.IndexOf(Constants.Server_URL_PortSeparator, num);
			int pathIndex = fullUrl.IndexOf(Constants.Server_URL_PathSeparator, num);
			if (startIndex < 0 || (pathIndex >= 0 && startIndex > pathIndex))
			{
				Uri uri = new Uri(fullUrl);
				this.Server = uri.Host;
				this.Port = uri.Port;
				return;
			}
			this.Server = fullUrl.Substring(num, startIndex - num);
			startIndex++;
			int startIndex2 = fullUrl.IndexOf(Constants.Server_URL_PathSeparator, startIndex);
			if (startIndex2 < 0)
			{
				startIndex2 = fullUrl.Length;
			}
			string value = fullUrl.Substring(startIndex, startIndex2 - startIndex);
			this.Port = int.Parse(value);
		}

		public override string ToString()
		{
			return this.m_environment;
		}
	}
}
