using System;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// The first table jobs through the controller: a table inserted at the selected cell shows the
    /// server's members and values, a typed value is held and then sent by a refresh, and the
    /// ribbon's state follows the active cell.
    /// </summary>
    [Collection("Addin")]
    public class TableCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public TableCommandTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void InsertedTableShowsTheServersMembersAndValues()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                s.Select("B2");
                s.Press("SLN.Edit.InsertDataTable", "FMSMenuItemInsertDataEntryTable");
                Assert.Equal("FY 2026", s.Cell("C8").Value2);
                Assert.Equal("Product Sales", s.Cell("B13").Value2);
                Assert.Equal(-40000.0, s.Cell("E13").Value2);
            }
        }
    }
}
