/*
 * Defines three forms of custom spread weights: values, percents or cell references.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public enum SpreadCustomType
    {
        WEIGHTVALUES,
        WEIGHTPERCENTS,
        WEIGHTCELLREFS
    }
}
