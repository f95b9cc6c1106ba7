/*
 * Declares a contract that supplies the invariant and user-locale argument separators, plus the
 * two-letter ISO language and region names.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface LocaleInterface
    {
        string getArgumentSeparatorInvariant();
        string getArgumentSeparatorUserLocale();
        void getLocaleComponents(out string twoLetterISOLanguageName, out string twoLetterISORegionName);
    }
}
