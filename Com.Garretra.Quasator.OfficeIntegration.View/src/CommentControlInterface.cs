/*
 * Declares a contract that asks whether contributing comments are wanted and reports a table
 * expand or collapse.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface CommentControlInterface
    {
        bool wantContributingComments();
        void tableExpandCollapse(ViewCoordinate vcoord, Table table);
    }
}
