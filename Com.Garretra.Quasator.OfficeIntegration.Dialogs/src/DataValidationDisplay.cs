using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The kind of a failed data validation rule, in the order the validation list shows them.
    /// </summary>
    public enum DataValidationRuleType
    {
        Error,
        ErrorWithComment,
        Warning
    }

    /// <summary>
    /// A cell crossing of a table.
    /// </summary>
    public class TableCrossing
    {
        public Table table;
        public Com.Garretra.Quasator.OfficeIntegration.Model.Crossing crossing;
    }

    /// <summary>
    /// One row of the data validation list: a failed rule and the crossings where it fails.
    /// </summary>
    public class DataValidationDisplay
    {
        public String ruleID { get; set; }
        public String ruleName { get; set; }
        public String ruleDescription { get; set; }
        public DataValidationRuleType ruleType { get; set; }
        public CubeDescriptor scope { get; set; }
        public List<TableCrossing> tableCrossings { get; set; }
    }
}
