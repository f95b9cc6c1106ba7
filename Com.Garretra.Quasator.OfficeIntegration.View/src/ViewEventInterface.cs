/*
 * Declares callbacks that receive a View when it is created or destroyed.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface ViewEventInterface
    {
        void onCreate(View view);
        void onDestroy(View view);
    }
}
