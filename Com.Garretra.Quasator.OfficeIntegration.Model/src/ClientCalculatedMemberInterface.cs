namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// The owner of client calculated members (a table): the query and the client hierarchies ask
    /// it for the calculated members of a dimension type.
    /// </summary>
    public interface ClientCalculatedMemberInterface
    {
        bool hasCalculatedMembers(int dimTypeId);
        CalculatedMember[] getEnabledCalculatedMembers(int dimTypeId);
        CalculatedMember[] getDisabledCalculatedMembers(int dimTypeId);
        Hierarchy getHierarchy(int dimTypeId);
        string getOwnerName();
    }
}
