/*
 * LogonUser tries the authentication methods in its configured order against a
 * CommonServerProvider and stops at the first one that succeeds. Each constructor stores the data
 * that certain methods need: credentials for the environment logon, or service URLs and a ticket
 * for the specified-ticket logon. Call authenticate first; localLogon then tells whether a
 * successful step was a local logon through the dialog or the environment credentials.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using GARRETRA.FM.ExcelAddin;
using GARRETRA.FM.Utilities;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace GARRETRA.FM.Common
{
    public class LogonUser
    {
        public enum AuthenticationType
        {
            AuthExistingInfo,
            AuthEnvSpecified,
            AuthDialog,
            AuthSpecifiedParms
        }

        /// <summary>
        /// authenticate walks this array from first to last. If it is null or empty, authenticate
        /// fails at once, and a type listed twice is tried each time it appears.
        /// </summary>
        private LogonUser.AuthenticationType[] _authenticationOrder;

        private string _environment;

        private string _userid;

        private string _password;

        private ServiceURLInformation _sui;

        private string _specifiedGrantingTicket;

        private bool _localLogon;

        /// <summary>
        /// With only an order, AuthEnvSpecified is always skipped because its credentials stay
        /// null.
        /// </summary>
        public LogonUser(LogonUser.AuthenticationType[] authenticationOrder)
        {
            this._authenticationOrder = authenticationOrder;
        }

        /// <summary>
        /// AuthEnvSpecified needs all three values to be non-empty; otherwise that step is skipped
        /// without trying the dialog.
        /// </summary>
        public LogonUser(LogonUser.AuthenticationType[] authenticationOrder, string environment, string userid, string password) : this(authenticationOrder)
        {
            this._environment = environment;
            this._userid = userid;
            this._password = password;
        }

        /// <summary>
        /// These values are used only by AuthSpecifiedParms, which passes them on without checking
        /// them.
        /// </summary>
        public LogonUser(LogonUser.AuthenticationType[] authenticationOrder, ServiceURLInformation sui, string ticketGrantingTicket) : this(authenticationOrder)
        {
            this._sui = sui;
            this._specifiedGrantingTicket = ticketGrantingTicket;
        }

        public bool authenticate(CommonServerProvider csp)
        {
            if (csp == null)
            {
                CommonGlobal.DebugMessage("Provided common server provider is null.", CommonGlobal.DebugMessageLevel.Error);
                return false;
            }
            if (this._authenticationOrder == null || this._authenticationOrder.Length == 0)
            {
                CommonGlobal.DebugMessage("Authentication order is null or empty.", CommonGlobal.DebugMessageLevel.Error);
                return false;
            }
            bool authenticated = false;
            // Each case sets authenticated; a failed case leaves it false so that the loop moves
            // on to the next type.
            LogonUser.AuthenticationType[] authenticationOrder = this._authenticationOrder;
            int i = 0;
            while (i < authenticationOrder.Length)
            {
                LogonUser.AuthenticationType authenticationType = authenticationOrder[i];
                switch (authenticationType)
                {
                    case LogonUser.AuthenticationType.AuthEnvSpecified:
                        if (!string.IsNullOrEmpty(this._environment) && !string.IsNullOrEmpty(this._userid) && !string.IsNullOrEmpty(this._password))
                        {
                            LogonDlg logonDlg = new LogonDlg(csp);
                            string logonMsg = "";
                            if (logonDlg.retrieveLogonInformation(true, this._environment, logonMsg, -1, false, this._userid, this._password))
                            {
                                this._localLogon = true;
                                authenticated = true;
                            }
                        }
                        break;
                    case LogonUser.AuthenticationType.AuthExistingInfo:
                        {
                            // This reuses the add-in's shared logon. It counts only if the logon
                            // is online and the ticket, SOAP URL and REST URL are all non-empty.
                            ExcelAddin.LogonInformation logonInformation = ExcelAddin.Singleton.Instance.LogonInformation;
                            if (logonInformation != null && !logonInformation.OffLine && !string.IsNullOrEmpty(logonInformation.TicketGrantingTicket) && !string.IsNullOrEmpty(logonInformation.SoapURL) && !string.IsNullOrEmpty(logonInformation.RestURL))
                            {
                                ServiceURLInformation sui = new ServiceURLInformation(logonInformation.SoapURL, logonInformation.RestURL);
                                authenticated = csp.authenticateWithExistingTicket(sui, logonInformation.TicketGrantingTicket);
                            }
                            break;
                        }
                    case LogonUser.AuthenticationType.AuthSpecifiedParms:
                        // Unlike the other cases, no null or empty check is made here; the result
                        // comes entirely from the provider.
                        authenticated = csp.authenticateWithExistingTicket(this._sui, this._specifiedGrantingTicket);
                        break;
                    case LogonUser.AuthenticationType.AuthDialog:
                        {
                            LogonDlg logonDlg = new LogonDlg(csp);
                            logonDlg.ShowDialog();
                            // Only OK counts as success. Cancelling or closing the dialog falls
                            // through to the next type.
                            if (logonDlg.DialogResult == DialogResult.OK)
                            {
                                this._localLogon = true;
                                authenticated = true;
                            }
                            break;
                        }
                }
                // For example, with the order {AuthExistingInfo, AuthDialog} and an offline shared
                // logon, step 0 fails, i becomes 1 and the dialog is shown. If the user presses
                // OK, the loop breaks and returns true.
                if (!authenticated)
                {
                    i++;
                    continue;
                }
                break;
            }
            return authenticated;
        }

        /// <summary>
        /// Only the environment and dialog steps set this flag. Ticket-based success leaves it
        /// unchanged.
        /// </summary>
        public bool localLogon()
        {
            return this._localLogon;
        }
    }
}
