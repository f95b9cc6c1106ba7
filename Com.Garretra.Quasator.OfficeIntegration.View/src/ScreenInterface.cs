/*
 * freezeScreenUpdating returns a token object, and thaw takes that token back.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface ScreenInterface
    {
        object freezeScreenUpdating();
        void thaw(object o);
    }
}
