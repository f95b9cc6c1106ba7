using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Told by a HierarchyOrderSelector when a hierarchy is checked in or out.
    /// </summary>
    public interface AddRemoveQueryHierarchy
    {
        void addQueryHierarchy(QueryHierarchy queryHierarchy);
        void removeQueryHierarchy(QueryHierarchy queryHierarchy);
    }
}
