/*
 * Declares a contract that returns the value of a calculated member at a given view coordinate,
 * typed as a plain object.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Diagnostics.CodeAnalysis;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface CalculatedMemberEvaluatorInterface
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        object getCalculatedMemberValue(ViewCoordinate vCoordCM);
    }
}
