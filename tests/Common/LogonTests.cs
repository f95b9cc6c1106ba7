/*
 * Checks logon rules that can be settled without reaching a server: when LogonUser.authenticate
 * returns false, when a BatchUser returns a logon user, and which environments the logon dialog
 * lists from a temporary configuration file. Each test changes shared state, either
 * Singleton.Instance.LogonInformation or Constants.ConfigurationFile, and puts it back in finally.
 * Other tests in the Addin collection read the same state.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRETRA.FM.Common;
using GARRETRA.FM.ExcelAddin;
using Xunit;

namespace Garretra.Tests.Common
{
    /// <summary>
    /// The logon path's rules that need no server: which authentication methods are tried, when a
    /// batch user has no logon at all, and which configured environments the logon dialog offers.
    /// </summary>
    [Collection("Addin")]
    public class LogonTests
    {
        [Fact]
        public void AuthenticationFailsWithoutProviderOrMethodsOrUsableTicket()
        {
            LogonInformation kept = Singleton.Instance.LogonInformation;
            try
            {
                CommonServerProvider csp = new CommonServerProvider();
                LogonUser.AuthenticationType[] reuse = { LogonUser.AuthenticationType.AuthExistingInfo };
                // A null provider fails even with a method given, and an empty method array fails
                // even with a provider.
                Assert.False(new LogonUser(reuse).authenticate(null));
                Assert.False(new LogonUser(new LogonUser.AuthenticationType[0]).authenticate(csp));

                Singleton.Instance.LogonInformation = null;
                // With no stored logon information, the existing-information method has nothing to
                // reuse.
                Assert.False(new LogonUser(reuse).authenticate(csp));
                Singleton.Instance.LogonInformation = new LogonInformation("http://localhost:1/r", "http://localhost:1/r", "TGT-1", true);
                // Stored logon information alone does not make reuse succeed: with these values
                // the call still returns false.
                Assert.False(new LogonUser(reuse).authenticate(csp));

                LogonUser.AuthenticationType[] given = { LogonUser.AuthenticationType.AuthSpecifiedParms, LogonUser.AuthenticationType.AuthEnvSpecified };
                // Specified parameters with null values fail both the server logon and the local
                // logon, and the provider stays unconnected.
                LogonUser specified = new LogonUser(given, null, null);
                Assert.False(specified.authenticate(csp));
                Assert.False(specified.localLogon());
                Assert.False(csp.isConnected());
            }
            finally
            {
                Singleton.Instance.LogonInformation = kept;
            }
        }

        [Fact]
        public void BatchLogonWithoutCredentialsNeedsOnlineLogonInformation()
        {
            LogonInformation kept = Singleton.Instance.LogonInformation;
            try
            {
                Singleton.Instance.LogonInformation = new LogonInformation("http://localhost:1/r", "http://localhost:1/r", "TGT-1", true);
                BatchUser user = new BatchUser("Dev", "ann", null);
                // A batch user built from an environment, a user name and a null third argument
                // answers the LogOn command. Whether it returns a logon user depends only on the
                // last LogonInformation argument: true gives null, false gives one.
                Assert.Equal(CommandIDs.LogOn, user.getCommandId());
                Assert.Null(user.getLogonUser());
                Singleton.Instance.LogonInformation = new LogonInformation("http://localhost:1/r", "http://localhost:1/r", "TGT-1", false);
                Assert.NotNull(user.getLogonUser());
                // A batch user built from a command alone returns a logon user under the same
                // information.
                Assert.NotNull(new BatchUser(CommandIDs.Refresh).getLogonUser());
            }
            finally
            {
                Singleton.Instance.LogonInformation = kept;
            }
        }

        [Fact]
        public void LogonDialogOffersEnvironmentsWhoseAddressHasNoPortOrNoPath()
        {
            string kept = Constants.ConfigurationFile;
            string file = Path.GetTempFileName();
            try
            {
                // Hosted has a path but no port, and Direct has a port but no path, so both
                // address shapes must be offered.
                File.WriteAllText(file, "<configuration><assemblySettings>"
                    + "<add key=\"Environment.Hosted\" value=\"https://plan.test/Production/services/ServiceRegistry\" />"
                    + "<add key=\"Environment.Direct\" value=\"http://plan.test:8080\" /></assemblySettings></configuration>");
                Constants.ConfigurationFile = file;
                // Init rereads the configuration from the new path; finally calls it again after
                // restoring the old path so later tests see the usual environments.
                CommonGlobal.Init();
                using (LogonDlg dlg = new LogonDlg(new CommonServerProvider()))
                {
                    ComboBox environments = dlg.Controls.OfType<ComboBox>().Single();
                    // The file lists Hosted first, so expecting Direct first also pins the order
                    // in which the combo box lists environments.
                    Assert.Equal(new[] { "Direct", "Hosted" }, environments.Items.Cast<object>().Select(e => e.ToString()));
                }
            }
            finally
            {
                Constants.ConfigurationFile = kept;
                CommonGlobal.Init();
                File.Delete(file);
            }
        }
    }
}
