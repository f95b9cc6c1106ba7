using System.Linq;
using System.Windows.Forms;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>The Analytics commands through the controller, on a PLAN2026 table.</summary>
    [Collection("Addin")]
    public class AnalyticsCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public AnalyticsCommandTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// Forecast opens its wizard over the server's prompt group (no forecast holds the book's
        /// token), and its time step offers the cube's leaf periods as the server gives them.
        /// </summary>
        [Fact]
        public void ForecastOpensItsWizardWithTheCubesPeriods()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                DataCommandTests.InsertTable(s);
                s.Select(DataCommandTests.Find(s, "Feb 2026", "Product Sales", "Denver"));
                string[] periods = null;
                s.Press("SLN.Analytics.Forecast", "FMSMenuItemForecast", d =>
                {
                    d.Controls.Find("next", true).OfType<Button>().Single().PerformClick();
                    periods = d.Controls.Find("cbHistoricalStartMember", true).OfType<ComboBox>().Single().Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    // Leaving asks first: Yes.
                    ProtectionMapTests.AnswerYes(d);
                    d.CancelButton.PerformClick();
                });
                Assert.Equal(new[] { "Jan 2026", "Feb 2026", "Mar 2026", "Apr 2026", "May 2026", "Jun 2026" }, periods);
            }
        }
    }
}
