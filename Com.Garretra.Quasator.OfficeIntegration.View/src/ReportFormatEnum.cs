/*
 * Defines report format choices: none, short or long.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public enum ReportFormatEnum
    {
        noneFormat, shortFormat, longFormat
    };
}
