/*
 * Result of linked query lookups, handed back through out parameters of OverrideProviderInterface;
 * 0 is LQRC_Ok, and each value from 1 to 12 names a specific problem.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Result of a linked query request.
    /// </summary>
    public enum LinkedQueryReturnCode {
        LQRC_Ok = 0,
        LQRC_NoSlicers = 1,
        LQRC_NoCube = 2,
        LQRC_NoHierDimType = 3,
        LQRC_NoCubeProvider = 4,
        LQRC_NoLinkedTable = 5,
        LQRC_DimNotOnTableSlicer = 6,
        LQRC_UnknownError = 7,
        LQRC_MemberNotPresent = 8,
        LQRC_NoLinkedSlicerMem = 9,
        LQRC_QCContainsHier = 10,
        LQRC_ListenerSlicerHasntHierarchy = 11,
        LQRC_ListenerHasntSlicers = 12
    }
}
