/*
 * Holds the shared state that concrete directory providers build on: the host/port set,
 * credentials, a display name and the open connection object. That state comes either from
 * constructor arguments or from an XML provider definition. Subclasses implement connecting,
 * tracing and the object operations by class name, and they report outcomes through the protected
 * Fire methods, which raise the public events. IsConnected reads only m_Connection, so it is true
 * exactly while a subclass leaves that field non-null.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using GARRETRA.EC.Directory.Metadata.Utilities;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>How a provider logs on to its server.</summary>
    public enum eAuthType
    {
        /// <summary>
        /// This is the enum's default value, so a provider whose constructor never assigns
        /// m_AuthType reports NoAuth.
        /// </summary>
        NoAuth,
        UserPassword,
        OTP
    }

    /// <summary>Security package of an integrated (negotiated) logon.</summary>
    public enum eSecurityPackage
    {
        Negotiate,
        Kerberos,
        NTLM
    }

    public enum eTraceCmd
    {
        Start,
        Stop,
        Clear
    }

    /// <summary>
    /// A connection to a directory server (host and port list, credentials), the objects it lists by
    /// class name, and the events of connecting.
    /// </summary>
    public abstract class Provider
    {
        /// <summary>
        /// Its type depends on the provider; null means not connected, and both Connection and
        /// IsConnected read it.
        /// </summary>
        protected object m_Connection;
        /// <summary>
        /// Created at construction so either constructor can call Populate on it; HostName, Port,
        /// HostNames and Ports all read from this set.
        /// </summary>
        protected HostPortSet m_HostsAndPorts = new HostPortSet();
        protected string m_Userid;
        protected string m_Password;
        protected string m_Parm;
        protected string m_ProviderName;
        protected eAuthType m_AuthType;
        protected eSecurityPackage m_SecurityPackage;
        protected string m_ServicePrincipalName;
        protected string m_SecurityPackageList;

        public event EventHandler<ProviderEventArgs> ProviderConnected;
        public event EventHandler<ProviderEventArgs> ProviderConnectFailed;
        public event EventHandler<CredentialsEventArgs> CredentialsNeeded;

        protected Provider()
        {
        }

        /// <summary>host and port may list several cluster nodes, separated by blanks.</summary>
        protected Provider(string hostname, string port, string userid, string password, string parm,
            eSecurityPackage securityPackage, string servicePrincipalName, string securityPackageList)
        {
            m_HostsAndPorts.Populate(hostname, port);
            // m_AuthType is not assigned in this constructor, so AuthType stays NoAuth even when a
            // userid is given.
            m_Userid = userid;
            m_Password = password;
            m_Parm = parm;
            m_SecurityPackage = securityPackage;
            m_ServicePrincipalName = servicePrincipalName;
            m_SecurityPackageList = securityPackageList;
            m_ProviderName = m_HostsAndPorts.DisplayString;
        }

        /// <summary>From a provider definition: &lt;Provider Name="" HostName="" Port="" Userid="" Parm=""/&gt;.</summary>
        protected Provider(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            m_HostsAndPorts.Populate(Attribute(node, "HostName"), Attribute(node, "Port"));
            // The password is not read from the definition; it stays null until it is set through
            // the Password property.
            m_Userid = Attribute(node, "Userid");
            m_Parm = Attribute(node, "Parm");
            // Only a missing Name attribute falls back to the host/port display string.
            m_ProviderName = Attribute(node, "Name") ?? m_HostsAndPorts.DisplayString;
            // A missing or empty Userid gives NoAuth; any other value gives UserPassword.
            m_AuthType = string.IsNullOrEmpty(m_Userid) ? eAuthType.NoAuth : eAuthType.UserPassword;
            // The XML form always uses Negotiate; other packages can only be chosen through the
            // other constructor.
            m_SecurityPackage = eSecurityPackage.Negotiate;
        }

        private static string Attribute(XmlNode node, string name)
        {
            // Attributes is null for nodes that are not elements, and a missing attribute indexes
            // to null, so both cases give the caller null.
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
            return attr == null ? null : attr.Value;
        }

        public abstract void Connect();

        public abstract void Disconnect();

        internal abstract void Clear();

        public abstract List<string> GetObjects(string className, string[] parms);

        internal abstract string GetObject(string className, string[] parms);

        internal abstract void PutObject(string className, string xmlStr);

        internal abstract void DeleteObject(string className, string[] parms);

        public abstract string DisplayName { get; }

        public abstract eTraceCmd Trace { set; }

        public abstract string TraceData { get; }

        public abstract string ServerStatus { get; }

        public string ProviderName
        {
            get { return m_ProviderName; }
        }

        public string HostNames
        {
            get { return m_HostsAndPorts.Hosts; }
        }

        public string Ports
        {
            get { return m_HostsAndPorts.Ports; }
        }

        /// <summary>The host and port of the node in use (the first of the list).</summary>
        public string HostName
        {
            // Returns null rather than throwing when the set has no entries.
            get { return m_HostsAndPorts.Items.Count > 0 ? m_HostsAndPorts.Items[0].Host : null; }
        }

        public string Port
        {
            // The invariant culture keeps the port string independent of the user's locale
            // settings.
            get { return m_HostsAndPorts.Items.Count > 0 ? m_HostsAndPorts.Items[0].Port.ToString(System.Globalization.CultureInfo.InvariantCulture) : null; }
        }

        public string Userid
        {
            get { return m_Userid; }
            set { m_Userid = value; }
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public eAuthType AuthType
        {
            get { return m_AuthType; }
        }

        /// <summary>When set, the first request connects if no connection is open.</summary>
        public bool ConnectOnDemand { get; set; }

        /// <summary>Name the server shows for this client's connection.</summary>
        public string ApplicationName { get; set; }

        public object Connection
        {
            get { return m_Connection; }
        }

        public bool IsConnected
        {
            get { return m_Connection != null; }
        }

        protected void FireProviderConnected()
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler<ProviderEventArgs> handler = ProviderConnected;
            if (handler != null)
            {
                handler(this, new ProviderEventArgs(this));
            }
        }

        protected void FireProviderConnectFailed()
        {
            EventHandler<ProviderEventArgs> handler = ProviderConnectFailed;
            if (handler != null)
            {
                handler(this, new ProviderEventArgs(this));
            }
        }

        /// <summary>With no handler the request counts as canceled.</summary>
        protected void FireCredentialsNeeded(CredentialsEventArgs e)
        {
            // Subscribers fill in or cancel e in place, and the caller reads the outcome from e
            // after this returns.
            EventHandler<CredentialsEventArgs> handler = CredentialsNeeded;
            if (handler != null)
            {
                handler(this, e);
            }
            else
            {
                e.Cancel = true;
            }
        }
    }
}
