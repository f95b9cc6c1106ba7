/*
 * Supplies the base TableVerification's width and height rules from hierarchy counts and header
 * cross products.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class CDATableVerification : TableVerification
    {
        public CDATableVerification(
                int startRow, int startColumn,
                int maxRows, int maxColumns)
            : base(startRow, startColumn, maxRows, maxColumns)
        {
        }

        protected override int getTableWidth(int numSlicerHierarchies, Boolean drillPath, int[] numColumnsMembers, int[] numRowsMembers, int columnXProduct)
        {
            // Two columns per row hierarchy plus the column cross product: 1 row hierarchy and
            // product 6 give 8.
            return numRowsMembers.Length * 2 + columnXProduct;
        }

        protected override int getTableHeight(int numSlicerHierarchies, Boolean drillPath, int[] numColumnsMembers, int[] numRowsMembers, int rowXProduct)
        {
            // Column hierarchies count three times: 1 slicer, 2 column and 1 row hierarchy with
            // product 10 give 4+1+2+1+4+10 = 22.
            return 4 /*title, owner, lastrefreshed, blank*/ + numSlicerHierarchies + numColumnsMembers.Length + numRowsMembers.Length
                + numColumnsMembers.Length * 2 + rowXProduct;
        }
    }
}
