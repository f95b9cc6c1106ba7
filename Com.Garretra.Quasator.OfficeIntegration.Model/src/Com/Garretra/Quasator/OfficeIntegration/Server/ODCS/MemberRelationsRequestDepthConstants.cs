namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    /// <summary>
    /// Relative depths of a member relations request (compressedDescRelativeDepth,
    /// compressedLeafDescRelativeDepth): -1 reaches all the way down.
    /// </summary>
    public class MemberRelationsRequestDepthConstants
    {
        public static int MRReqDepth_AllDescendents = -1;
        public static int MRReqDepth_Children = 1;
        public static int MRReqDepth_ChildrenAndGrandchildren = 2;
    }
}
