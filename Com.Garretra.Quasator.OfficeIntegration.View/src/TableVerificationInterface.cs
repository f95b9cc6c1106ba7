/*
 * Declares a check of whether a table layout size is valid, with a message returned through the
 * out errorString.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface TableVerificationInterface
    {
        Boolean isSizeValid(int numSlicerHierarchies, Boolean drillPath, int[] numColumnsMembers, int[] numRowsMembers, out String errorString);
    }
}
