/*
 * Defines two adjustment kinds, MULTIPLIER and OFFSET, with the explicit values 0 and 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [SuppressMessage("Microsoft.Naming", "CA1709")]
    public enum AdjustType
    {
        MULTIPLIER = 0,
        OFFSET = 1
    }
}
