using System.Linq;
using System.Xml.Linq;
using GARRETRA.FM.Common;
using Xunit;

namespace Garretra.Tests.Common
{
    [Collection("Addin")]
    public class StartTests
    {
        private readonly AddinFixture _f;

        public StartTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void StartedAddinGivesRibbonAndAPressReachesItsHandler()
        {
            XDocument ui = XDocument.Parse(_f.CustomUI);
            // Every id attribute in the ribbon XML, at any depth.
            var ids = ui.Descendants().Select(e => (string)e.Attribute("id")).Where(id => id != null).ToList();
            Assert.Contains("SLN.LogOn", ids);
            Assert.Contains("SLN.View.Refresh", ids);
            Assert.Contains("SLN.Help.FMSAbout", ids);
            Assert.Equal("GARRETRA FM", (string)ui.Descendants().First(e => (string)e.Attribute("id") == "SLN.Ribbon").Attribute("label"));

            int refreshed = 0;
            AddinEvents.AddinEventHandler onRefresh = () => refreshed++;
            Addin.Events.refresh += onRefresh;
            try
            {
                // A press whose tag is null still raises Events.refresh, exactly once.
                _f.Addin.OnButtonClick(new TestControl("SLN.View.Refresh", null));
            }
            finally
            {
                // Detached in finally, as the events are shared with every later test.
                Addin.Events.refresh -= onRefresh;
            }
            Assert.Equal(1, refreshed);
        }
    }
}
