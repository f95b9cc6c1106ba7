using System;
using System.Collections.Generic;
using GARRETRA.FM.Common;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Common
{
    /// <summary>
    /// The ribbon's label, enabled, visible and press rules, through the add-in's callbacks.
    /// Each test leaves the session disconnected with one workbook open.
    /// </summary>
    [Collection("Addin")]
    public class RibbonRuleTests : IDisposable
    {
        private readonly AddinFixture _f;

        public RibbonRuleTests(AddinFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// The fixture is shared, so each test puts back one open workbook and a disconnected
        /// session for the next one.
        /// </summary>
        public void Dispose()
        {
            if (_f.Excel.ActiveWorkbook == null)
                _f.Excel.Workbooks.Add(Type.Missing);
            // The state is set directly, so these rules need no server.
            Addin.Server().ClientState.setConnectionState(SolutionsClientState.DisconnectedSession);
        }

        private static void Connect()
        {
            Addin.Server().ClientState.setConnectionState(SolutionsClientState.ConnectedSession);
        }

        private void CloseAll()
        {
            // Closes without saving, so Excel does not prompt.
            foreach (Excel.Workbook wb in _f.Excel.Workbooks)
                wb.Close(false, Type.Missing, Type.Missing);
        }

        [Fact]
        public void LogOnLabelAndTipFollowTheSession()
        {
            TestControl logOn = new TestControl("SLN.LogOn", "FMSMenuItemLogin");
            Assert.Equal("Log On", _f.Addin.OnGetLabel(logOn));
            Assert.Equal("Log on to the server", _f.Addin.OnGetScreenTip(logOn));
            Connect();
            Assert.Equal("Log Off", _f.Addin.OnGetLabel(logOn));
            Assert.Equal("Log off from the server", _f.Addin.OnGetScreenTip(logOn));
        }

        [Fact]
        public void ListenerLabelWinsAndIsFormattedIntoTheTaggedText()
        {
            // The listener's text replaces the built-in Log On label, but the table-properties
            // label stays "Table Properties".
            AddinEvents.OnRibbonLabelActionEventHandler label = tag => tag == "FMSMenuItemLogin" ? "Sign in" : "Sales";
            Addin.Events.OnGetLabel += label;
            try
            {
                Assert.Equal("Sign in", _f.Addin.OnGetLabel(new TestControl("SLN.LogOn", "FMSMenuItemLogin")));
                Assert.Equal("Table Properties", _f.Addin.OnGetLabel(new TestControl("SLN.Edit.TableProperties", "FMSMenuItemRMBTableProperties")));
            }
            finally
            {
                // Addin.Events is reached through the type; a handler left attached would answer
                // in later tests.
                Addin.Events.OnGetLabel -= label;
            }
        }

        [Fact]
        public void RefreshIsEnabledOnlyWithASessionAndAnActiveWorkbook()
        {
            TestControl refresh = new TestControl("SLN.View.Refresh", null);
            // Disconnected, Refresh is shown but disabled.
            Assert.False(_f.Addin.OnGetEnabled(refresh));
            Assert.True(_f.Addin.OnGetVisible(refresh));
            Connect();
            Assert.True(_f.Addin.OnGetEnabled(refresh));

            CloseAll();
            // Connected again after the close, so only the missing workbook can account for the
            // disabled state; Log On is disabled then too.
            Connect();
            Assert.False(_f.Addin.OnGetEnabled(refresh));
            Assert.False(_f.Addin.OnGetEnabled(new TestControl("SLN.LogOn", "FMSMenuItemLogin")));
        }

        [Fact]
        public void DataGroupIsShownAndEnabledOnlyWithASession()
        {
            TestControl data = new TestControl("SLN.Group.Data", "FMSMenuItemData");
            // Disconnected, the data group is both hidden and disabled.
            Assert.False(_f.Addin.OnGetVisible(data));
            Assert.False(_f.Addin.OnGetEnabled(data));
            Connect();
            Assert.True(_f.Addin.OnGetVisible(data));
            Assert.True(_f.Addin.OnGetEnabled(data));
        }

        [Fact]
        public void FixedControlsAreOnAndOthersAskTheListenersByTag()
        {
            // About is enabled whatever the session.
            Assert.True(_f.Addin.OnGetEnabled(new TestControl("SLN.Help.FMSAbout", "FMSMenuItemAbout")));
            TestControl pivot = new TestControl("SLN.View.Pivot", "FMSMenuItemRMBPivot");
            // With no listener, a control such as Pivot is disabled and hidden.
            Assert.False(_f.Addin.OnGetEnabled(pivot));
            Assert.False(_f.Addin.OnGetVisible(pivot));

            List<string> asked = new List<string>();
            AddinEvents.OnRibbonActionEventHandler yes = tag => { asked.Add(tag); return true; };
            Addin.Events.OnGetEnabled += yes;
            Addin.Events.OnGetVisible += yes;
            try
            {
                Assert.True(_f.Addin.OnGetEnabled(pivot));
                Assert.True(_f.Addin.OnGetVisible(pivot));
            }
            finally
            {
                Addin.Events.OnGetEnabled -= yes;
                Addin.Events.OnGetVisible -= yes;
            }
            // Each callback asked the listeners once, with the control's tag, not its id.
            Assert.Equal(new[] { "FMSMenuItemRMBPivot", "FMSMenuItemRMBPivot" }, asked);
        }

        [Fact]
        public void WithoutAWorkbookOnlyHelpPressesReachTheListeners()
        {
            List<string> pressed = new List<string>();
            AddinEvents.OnRibbonActionEventHandler click = tag => { pressed.Add(tag); return true; };
            Addin.Events.OnButtonClick += click;
            try
            {
                CloseAll();
                // With no workbook, the Pivot press is dropped but About still reaches the
                // listener; once a workbook is added, Pivot does too.
                _f.Addin.OnButtonClick(new TestControl("SLN.View.Pivot", "FMSMenuItemRMBPivot"));
                _f.Addin.OnButtonClick(new TestControl("SLN.Help.FMSAbout", "FMSMenuItemAbout"));
                _f.Excel.Workbooks.Add(Type.Missing);
                _f.Addin.OnButtonClick(new TestControl("SLN.View.Pivot", "FMSMenuItemRMBPivot"));
            }
            finally
            {
                Addin.Events.OnButtonClick -= click;
            }
            Assert.Equal(new[] { "FMSMenuItemAbout", "FMSMenuItemRMBPivot" }, pressed);
        }
    }
}
