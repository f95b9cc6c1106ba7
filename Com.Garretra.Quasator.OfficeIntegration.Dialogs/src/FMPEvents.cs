/*
 * Exposes one event whose handlers return bool; FireOnVarsChanged returns false when nothing is
 * subscribed, otherwise the last handler's result.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class FMPEvents
    {
        public delegate bool OnVarsChangedEventHandler();

        public event OnVarsChangedEventHandler OnVarsChanged;

        internal bool FireOnVarsChanged()
        {
            bool ret = false;
            if (OnVarsChanged != null)
            {
                ret = OnVarsChanged();
            }
            return ret;
        }
    }
}
