/*
 * Defines spread patterns: EVEN, three fixed named patterns, or CUSTOM.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public enum SpreadPattern
    {
        EVEN,
        SP445,
        SP454,
        SP544,
        CUSTOM
    }
}
