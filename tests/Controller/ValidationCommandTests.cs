using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Controller;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Garretra.Tests.Common;
using Garretra.Tests.Server;
using Xunit;

namespace Garretra.Tests.Controller
{
    /// <summary>
    /// Check Validation on a PLAN2026 table: what the pane does with a run (it can't open under Mono),
    /// with its answer, the rule chosen in its list, given as data. The model's rules: salaries of an
    /// office at most 20,000 a month (an error), travel at most 1,000 (a warning).
    /// </summary>
    [Collection("Addin")]
    public class ValidationCommandTests : IClassFixture<PlanningServerFixture>
    {
        private readonly AddinFixture _f;

        public ValidationCommandTests(AddinFixture f)
        {
            _f = f;
        }

        [Fact]
        public void TheChosenRulesFailingCellsAreHighlighted()
        {
            using (ControllerSession s = new ControllerSession(_f))
            {
                DataCommandTests.InsertTable(s);
                Assert.True(s.Enabled("SLN.Data.CheckValidation", "FMSMenuItemRMBCheckValidation"));
                TableCell cell = DataCommandTests.At(s, DataCommandTests.Find(s, "Feb 2026", "Product Sales", "New York"));
                List<Table> tables = new List<Table> { cell.table };
                s.Controller.pushPendingRecordsForCurrentBookController();
                DataValidationResponse response = DataValidationResults.run(cell.table.book.serverProvider, tables);
                IList<DataValidationDisplay> rules = DataValidationResults.convertToDataValidationDisplay(response.tableResponses, tables);
                Assert.Equal(new[] { "Sales cap", "Travel limit" }, rules.Select(r => r.ruleName).ToArray());

                DataValidationResults.highlightFailedCrossings(rules[0]);
                Dictionary<ViewCoordinate, Color> highlights = ((TableController)cell.table.tableController).highlights;
                Assert.Equal(Color.FromArgb(255, 0, 0), highlights[cell.vc]);
                Assert.True(highlights.ContainsKey(DataCommandTests.At(s, DataCommandTests.Find(s, "Mar 2026", "Product Sales", "New York")).vc));
                Assert.False(highlights.ContainsKey(DataCommandTests.At(s, DataCommandTests.Find(s, "Jan 2026", "Product Sales", "New York")).vc));
                Assert.Equal(2, highlights.Count);
            }
        }
    }
}
