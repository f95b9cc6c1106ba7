/*
 * Declares the synchronous operations the model calls on the ODCS service, so callers can be given
 * any implementation without changing their code. Each method takes either one request wrapper or
 * an array of request items and returns its response type directly. No asynchronous variants or
 * events are declared here, so every implementation answers each call before returning.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {

    /// <summary>
    /// The calls of the ODCS web service the model makes. Answered by the ODCSWebService proxy, by
    /// ODCSWebServiceOverride/ODCSWebServiceCache around it, by ODCSWebServiceLocal from offline data
    /// and by ODCSWebServiceSupplementalDataProvider.
    /// </summary>
    public interface ODCSWebServiceInterface {

        VCubeResponse[] getVCubeDetails(getVCubeDetailsRequest getVCubeDetailsRequest);

        executeCubeQueryResponse executeCubeQuery(executeCubeQueryRequest executeCubeQueryRequest);

        getMemberInfoResponse getMemberInfo(getMemberInfoRequest getMemberInfoRequest);

        /// <summary>
        /// Takes and returns plain arrays with no request wrapper, unlike most of the calls here.
        /// </summary>
        int[] getPropertyIds(string[] getPropertyIdsRequest);

        /// <summary>
        /// One of several batch calls: an array of request items goes out in a single call, and an
        /// array of responses comes back.
        /// </summary>
        DimensionMemberIdResponse[] getDimensionMemberIds(DimensionMemberIdRequest[] requests);

        HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest);

        PropertyDetails[] getPropertyDetails(string[] codes);

        RateResponse[] getRates(RateRequest[] requests);

        /// <summary>
        /// Returns the same RateResponse type as getRates, so callers can read the results of
        /// either call with the same code.
        /// </summary>
        RateResponse[] getCompressedRates(CompressedRateRequest[] requests);

        /// <summary>
        /// The parameter is typed object, so the compiler accepts any value here, null included.
        /// </summary>
        getCurrentDateTimeResponse getCurrentDateTime(object getCurrentDateTimeRequest);

        HierarchyMemberPropertyValueResponse[] getHierarchyMemberPropertyValues(getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest);

        string[] getCellTypes(CellTypeRequest[] requests);

        executeQueryResponse executeQuery(executeQueryRequest executeQueryRequest);

        int[] getLocaleIds(getLocaleIdsRequest getLocaleIdsRequest);

        getFormulaDetailsResponse getFormulaDetails(getFormulaDetailsRequest getFormulaDetailsRequest);

        int[] getWritebackOrder(getWritebackOrderRequest getWritebackOrderRequest);

        string[] getMemberIds(getMemberIdsRequest getMemberIdsRequest);

        HierarchyMemberRelationsResponse[] getHierarchyMemberRelations(MemberRelationsRequest[] requests);

        findMemberIdsResponse findMemberIds(findMemberIdsRequest findMemberIdsRequest);

        string[] getUniqueHierarchyMemberPropertyValues(getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest);

        getCellMetadataResponse getCellMetadata(getCellMetadataRequest getCellMetadataRequest);

        CellProtectionRuleDTO[] getCellProtectionRules(getCellProtectionRulesRequest getCellProtectionRulesRequest);

        /// <summary>
        /// Returns CellProtectionRuleDTO[] like getCellProtectionRules; only the request type
        /// differs.
        /// </summary>
        CellProtectionRuleDTO[] getAllCellProtectionRules(getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest);

        getValidSliceResponse getValidSlice(getValidSliceRequest getValidSliceRequest);

        string[] getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest);

        getMembersFilteredByVisibilityRulesResponse getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest);
    }
}
