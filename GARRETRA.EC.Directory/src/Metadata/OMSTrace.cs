/*
 * Records metadata calls as XML fragments and returns them as one trace document. Each trace
 * method builds a fragment, appends it to a shared list and logs it at debug level. Results wraps
 * every fragment collected since the last Clear inside TraceData, after a Session element holding
 * the provider's host, port and user id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using log4net;

namespace GARRETRA.EC.Directory.Metadata
{
	public class OMSTrace
	{
        static readonly ILog s_Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        private Provider m_Provider;
		private List<StringBuilder> m_Data = new List<StringBuilder>();

        public OMSTrace(Provider provider)
        {
            m_Provider = provider;
        }
		
		#region Trace Operations
		/// <summary>
		/// Options and output are written only when non-empty, while the exception element appears
		/// for any non-null message, even an empty one. All values are inserted as given, without
		/// XML encoding.
		/// </summary>
		public void GetMetadataObjects(string objectClass, string options, string output, string exMessage)
		{
			StringBuilder data = new StringBuilder();

			data.Append("<GetMetadataObjects>\r\n");
			data.AppendFormat("<ObjectClass>{0}</ObjectClass>\r\n", objectClass);
			if (options != null && options.Length > 0)
			{
				data.AppendFormat("<Options>{0}\r\n</Options>\r\n", options);
			}
			if (output != null && output.Length > 0)
			{
				data.AppendFormat("<Output>{0}\r\n</Output>\r\n", output);
			}
			if (exMessage != null)
			{
				data.AppendFormat("<Exception>{0}\r\n</Exception>\r\n", exMessage);
			}
			data.Append("</GetMetadataObjects>\r\n");

			m_Data.Add(data);

			s_Logger.Debug(data.ToString());
		}

		/// <summary>
		/// Same layout as GetMetadataObjects, with methodName as the element name and the input
		/// always written, even when null or empty.
		/// </summary>
		public void MetadataCall(string methodName, string input, string options, string output, string exMessage)
		{
            StringBuilder data = new StringBuilder();

			data.AppendFormat("<{0}>\r\n", methodName);
			data.AppendFormat("<Input>{0}\r\n</Input>\r\n", input);
			if (options != null && options.Length > 0)
			{
				data.AppendFormat("<Options>{0}\r\n</Options>\r\n", options);
			}
			if (output != null && output.Length > 0)
			{
				data.AppendFormat("<Output>{0}\r\n</Output>\r\n", output);
			}
			if (exMessage != null)
			{
				data.AppendFormat("<Exception>{0}\r\n</Exception>\r\n", exMessage);
			}
			data.AppendFormat("</{0}>\r\n", methodName);

			m_Data.Add(data);

			s_Logger.Debug(data.ToString());
		}
		/// <summary>
		/// Drops every collected fragment, so Results then holds only the Session element until new
		/// calls are traced.
		/// </summary>
		public void Clear()
		{
			m_Data.Clear();
		}
        #endregion
		#region Trace Properties
		/// <summary>
		/// Builds a new document on every read without clearing the list, so repeated reads repeat
		/// all fragments. WriteRaw inserts each fragment as text without checking or re-encoding
		/// it.
		/// </summary>
		public string Results
		{
			get
			{
				System.IO.StringWriter sw = new System.IO.StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter xmlWriter = new XmlTextWriter(sw);
				xmlWriter.Formatting = Formatting.Indented;

				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("TraceData");

				xmlWriter.WriteStartElement("Session");
				xmlWriter.WriteAttributeString("HostName", m_Provider.HostName);
				xmlWriter.WriteAttributeString("Port", m_Provider.Port);
				xmlWriter.WriteAttributeString("Userid", m_Provider.Userid);
				xmlWriter.WriteEndElement(); //Session

				foreach(StringBuilder sb in m_Data)
				{
					xmlWriter.WriteRaw(sb.ToString());
				}

				xmlWriter.WriteEndElement(); //TraceData
				xmlWriter.WriteEndDocument();

				return sw.ToString();
			}
		}
		#endregion
	}
    #region Custom EventArgs
    public class ProviderEventArgs : EventArgs
    {
        public ProviderEventArgs(Provider provider)
        {
            Provider = provider;
        }

        public Provider Provider { get; private set; }
    }

    /// <summary>
    /// Userid and Password read and write through to the provider, so a handler that sets them
    /// changes the provider's credentials at once. Cancel is the only value held by the event
    /// itself.
    /// </summary>
    public class CredentialsEventArgs : EventArgs
    {
        private Provider m_iPI;
        private bool m_fCancel;

        public CredentialsEventArgs(Provider iPI)
        {
            m_iPI = iPI;
        }

        public Provider Provider { get { return m_iPI; } }
        /// <summary>
        /// Reports the runtime type of the provider, which may be a subclass of Provider.
        /// </summary>
        public Type ProviderType { get { return m_iPI.GetType(); } }
        public string ProviderName { get { return m_iPI.ProviderName; } }
        public string Userid { get { return m_iPI.Userid; } set { m_iPI.Userid = value; } }
        public string Password { get { return m_iPI.Password; } set { m_iPI.Password = value; } }
        public bool Cancel { get { return m_fCancel; } set { m_fCancel = value; } }
    }
    #endregion
}
