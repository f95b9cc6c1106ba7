using System;
using System.Collections.Generic;
using System.IO;
using GARRETRA.FM.Common;
using GARRETRA.FM.ExcelAddin;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Garretra.Tests.Common
{
    /// <summary>
    /// A ribbon control as Office hands it to the callbacks; Context is always null here.
    /// </summary>
    internal class TestControl : IRibbonControl
    {
        public TestControl(string id, string tag)
        {
            Id = id;
            Tag = tag;
        }

        public string Id { get; private set; }
        public string Tag { get; private set; }
        public object Context { get { return null; } }
    }

    internal class TestRibbonUI : IRibbonUI
    {
        /// <summary>
        /// Invalidate of the whole ribbon is recorded as "*", a single control by its id.
        /// </summary>
        public readonly List<string> Invalidated = new List<string>();
        public void Invalidate() { Invalidated.Add("*"); }
        public void InvalidateControl(string ControlID) { Invalidated.Add(ControlID); }
    }

    /// <summary>
    /// The add-in started once, as Excel starts it: the controller it creates is kept for the
    /// process, so all tests share this one start.
    /// </summary>
    public class AddinFixture
    {
        public readonly Excel.Application Excel;
        public readonly Addin Addin;
        public readonly string CustomUI;
        internal readonly TestRibbonUI Ribbon = new TestRibbonUI();

        public AddinFixture()
        {
            Excel = new Excel.Application();
            // Workbooks opened or saved without a full path use the temp folder.
            Excel.DefaultFilePath = Path.GetTempPath();
            // Start with one workbook open, the state every test expects and
            // RibbonRuleTests.Dispose puts back.
            Excel.Workbooks.Add(Type.Missing);
            Singleton.Instance.xlApp = Excel;
            // Turned off before the add-in is made, so its start and every later test run with it
            // off.
            CommonGlobal.bMessageBoxEnabled = false;

            Addin = new Addin();
            Addin.Initialize();
            // GetCustomUI before OnRibbonLoad, the order Office calls them in.
            CustomUI = Addin.GetCustomUI("Microsoft.Excel.Workbook");
            Addin.OnRibbonLoad(Ribbon);
        }
    }

    /// <summary>
    /// Every class marked [Collection("Addin")] shares this one fixture, and xUnit does not run
    /// tests of one collection in parallel.
    /// </summary>
    [CollectionDefinition("Addin")]
    public class AddinCollection : ICollectionFixture<AddinFixture>
    {
    }
}
