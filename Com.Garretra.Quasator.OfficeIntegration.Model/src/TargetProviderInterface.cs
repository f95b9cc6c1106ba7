using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model{
    /// <summary>
    /// An interface used by the FMCOMServer to determine all of the information about the plan writeback coordinate.
    /// </summary>
    public interface TargetProviderInterface{
        #region dimensionality of TargetProvider

        /// <summary>
        /// Member, hierarchy and dimension are resolved in that order of nesting: the member within
        /// a hierarchy, the hierarchy within a dimension.
        /// </summary>
        int getTargetMember(int dimensionId, int hierarchyId);


        int getTargetHierarchy(int dimensionId);


        int getTargetDimension();

        /// <summary>
        /// Get the target VCubes.
        /// 
        /// Will not consider multiple calendars within the target member
        /// </summary>
        /// <returns></returns>
        int[] getTargetVCubes();

        /// <summary>
        /// Takes the server provider because the member list may need server lookups.
        /// </summary>
        int [] getMembers(int dimensionId, int hierarchyId, ServerProviderInterface serverProvider);


        /// <summary>
        /// Time members that are locked.
        /// </summary>
        int [] getLockedTimeMembers();


        /// <summary>
        /// Analysis members that can be written in the given cube.
        /// </summary>
        int[] getWriteableAnalysisMembers(Cube cube);

        /// <summary>
        /// Workflow method is resolved per analysis member.
        /// </summary>
        Constants.WorkflowMethod getWorkflowMethod(Member analysisMember);


        Constants.BudgetMode getBudgetMode();

        /// <summary>
        /// Members to leave out for one dimension and hierarchy.
        /// </summary>
        int[] getExcludedMembers(int dimensionId, int hierarchyId);

        bool isTopLevelMember();

        bool isWriteableAnalysisMember(Member analysisMember, Cube cube);

        ///<summary>
        /// Returns the ordinal of the dim member CurrencyDim to be passed into writeback records
        /// Never returns negative, returns 0 in case of error
        /// <returns></returns>
        /// </summary> 
        int getWritebackCurrency();

        /// <summary>
        /// This overload picks the currency from the given tuples; like the other overload, a
        /// result of 0 signals an error.
        /// </summary>
        int getWritebackCurrency(TupleHM[] tupleHMs);        

        /// <summary>
        /// Form set and form ids identify the target form.
        /// </summary>
        int getFormSetId();

        int getFormId();

        string getFormSetName();

        /// <summary>
        /// Provides all Scoped Members that work with Target Hierarchy.
        /// 
        /// Includes logic to account for data protection on these members
        /// </summary>
        /// <param name="serverProvider"></param>
        /// <returns></returns>
        int[] getTargetHierarchyScopedMembers(ServerProviderInterface serverProvider);

        /// <summary>
        /// Test to determine if the given scoped member works with Target Hierarchy (not necessarily writeable)
        /// 
        /// Includes logic to account for data protection on these members
        /// </summary>
        /// <param name="scopedMemberId"></param>
        /// <param name="serverProvider"></param>
        /// <returns></returns>
        bool isTargetHierarchyScopedMember(int scopedMemberId, ServerProviderInterface serverProvider);

        /// <summary>
        /// Test to determine if the given scoped member work with Target Hierarchy AND is writeable
        /// 
        /// Includes logic to account for data protection on these members
        /// </summary>
        /// <param name="scopedMemberId"></param>
        /// <param name="serverProvider"></param>
        /// <returns></returns>
        bool isTargetHierarchyScopedMemberWriteable(int scopedMemberId, ServerProviderInterface serverProvider);
    }
    #endregion
}
