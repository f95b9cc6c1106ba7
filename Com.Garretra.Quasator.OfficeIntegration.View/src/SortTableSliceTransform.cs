/*
 * Describes a sort applied to a table slice. The constructor keeps the table through the base
 * class and stores sort.deepCopyViaXML() when a sort is given, and getDisplayString always returns
 * an empty string.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SortTableSliceTransform : TableSliceTransform
    {
        public SortTableSliceTransform(Table table, SortSliceTransform sort)
            : base(table)
        {
            if (sort != null)
            {
                _sttn = sort.deepCopyViaXML();
            }
        }

        internal override string getDisplayString()
        {
            return string.Empty;
        }
    }
}
