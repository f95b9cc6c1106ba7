/*
 * Declares callbacks for the before, during and after stages of a refresh.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface RefreshEventInterface
    {
        void preRefresh();
        void onRefresh();
        void postRefresh();
    }
}
