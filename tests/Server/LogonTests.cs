/*
 * Logs on and off through the add-in's own ribbon entry points against the planning server that
 * PlanningServerFixture starts. After each step the tests check three things: the session state,
 * the ribbon's label and enabled callbacks, and whether the server still accepts the ticket.
 * Refused logons must leave all three in the logged-off state.
 */
using GARRETRA.FM.Common;
using GARRETRA.FM.ExcelAddin;
using Garretra.Tests.Common;
using Xunit;

namespace Garretra.Tests.Server
{
    /// <summary>
    /// The LogOn job against the running planning server, through the add-in's own code: the ribbon's logon
    /// (RibbonManager.LogOn -> ServerConnection.Logon -> LogonUser -> LogonDlg, its environments read from the
    /// server -> CommonServerProvider -> FMAuthenticationService).
    /// </summary>
    [Collection("Addin")]
    public class LogonTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture m_Addin;

        public LogonTests(AddinFixture addin, PlanningServerFixture server)
        {
            m_Addin = addin;
        }

        private static LogonUser User(string environment, string userId, string password)
        {
            return new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthEnvSpecified }, environment, userId, password);
        }

        /// <summary>
        /// Asks the add-in for a control's label the way the ribbon would, through a TestControl
        /// built from the ribbon id.
        /// </summary>
        private string Label(string id)
        {
            return m_Addin.Addin.OnGetLabel(new TestControl(id, null));
        }

        private bool Enabled(string id)
        {
            return m_Addin.Addin.OnGetEnabled(new TestControl(id, null));
        }

        [Fact]
        public void RightPasswordLogsOnAndTheTicketEndsAtLogOff()
        {
            try
            {
                Addin.Menu.LogOn(User("Test", "tester", "Test-2026"));

                Assert.True(Addin.Server().IsLoggedOn());
                Assert.Equal("Log Off", Label("SLN.LogOn"));
                Assert.True(Enabled("SLN.View.Refresh"));
                LogonInformation info = Singleton.Instance.LogonInformation;
                // A new CommonServerProvider checks the session's ticket against the server's SOAP
                // and REST URLs, apart from the add-in's own connection.
                Assert.StartsWith("TGT-", info.TicketGrantingTicket);
                ServiceURLInformation sui = new ServiceURLInformation(info.SoapURL, info.RestURL);
                Assert.True(new CommonServerProvider().authenticateWithExistingTicket(sui, info.TicketGrantingTicket));

                Addin.Menu.LogOff();

                Assert.False(Addin.Server().IsLoggedOn());
                Assert.Equal("Log On", Label("SLN.LogOn"));
                Assert.False(Enabled("SLN.View.Refresh"));
                // The same ticket is refused after LogOff, so logging off ends it on the server
                // and not only in the add-in.
                Assert.False(new CommonServerProvider().authenticateWithExistingTicket(sui, info.TicketGrantingTicket));
            }
            finally
            {
                // Runs again when an assertion fails before the LogOff above, so no session
                // outlives the test.
                Addin.Menu.LogOff();
            }
        }

        [Fact]
        public void WrongPasswordOrOtherEnvironmentsUserIsRefusedAndStaysLoggedOff()
        {
            // An existing user with a wrong password.
            Addin.Menu.LogOn(User("Production", "planner", "Plan-Test"));
            Assert.False(Addin.Server().IsLoggedOn());
            // The tester's password, which works in the Test environment, is refused in
            // Production.
            Addin.Menu.LogOn(User("Production", "tester", "Test-2026"));
            Assert.False(Addin.Server().IsLoggedOn());

            // Both refused logons leave the ribbon showing Log On with refresh disabled.
            Assert.Equal("Log On", Label("SLN.LogOn"));
            Assert.False(Enabled("SLN.View.Refresh"));
        }
    }
}
