/*
 * Forwards each ODCS service call unchanged to the service returned by getSOAPService() from the
 * SOAPServiceOverride base, and returns its result without inspecting it. Every proxy method is
 * virtual, so a subclass can replace one call while the rest still go straight to the service.
 * ODCSWebServiceCache does this for cube details and member relations, and calls these base
 * versions when its cache fails. No method here catches exceptions, so service faults reach the
 * caller.
 */
using System.Collections;		// for ArrayList
using System.Collections.Generic;	// new for C# 2.0
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;


namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Transparently wraps a ODCSWebServiceInterface implemntation, forwarding every
	/// call to the underlying ODCSWebService. Subclasses such as ODCSWebServiceCache
	/// override individual calls.
	/// </summary>
	public class ODCSWebServiceOverride : SOAPServiceOverride<ODCSWebService>, ODCSWebServiceInterface
	{
		#region Constructor

		/// <summary>
		/// Initialize a proxy for the service, using the underlying service.
		/// </summary>
		/// <param name="odcs">Service to proxy for.</param>
		public ODCSWebServiceOverride(ODCSWebService odcs) : base(odcs)
		{
		}

		#endregion

		#region Proxy routines

		/// <summary>
		/// ODCSWebServiceCache overrides this call. Both its cache-failure path and its
		/// bTableCubeQuery match check reach this method through base, so it must stay a plain
		/// pass-through.
		/// </summary>
		public virtual VCubeResponse[] getVCubeDetails(getVCubeDetailsRequest getVCubeDetailsRequest)
		{
			return getSOAPService().getVCubeDetails(getVCubeDetailsRequest);
		}

		/// <summary>
		/// Cube query execution is not overridden in ODCSWebServiceCache, so cube queries made
		/// through that cache proxy reach the service through this forward.
		/// </summary>
		public virtual executeCubeQueryResponse executeCubeQuery(executeCubeQueryRequest executeCubeQueryRequest)
		{
			return getSOAPService().executeCubeQuery(executeCubeQueryRequest);
		}

		public virtual getMemberInfoResponse getMemberInfo(getMemberInfoRequest getMemberInfoRequest)
		{
			return getSOAPService().getMemberInfo(getMemberInfoRequest);
		}

		/// <summary>
		/// The string array itself is the request and is passed on as is; the order of the returned
		/// ids is whatever the service gives.
		/// </summary>
		public virtual int[] getPropertyIds(string[] getPropertyIdsRequest)
		{
			return getSOAPService().getPropertyIds(getPropertyIdsRequest);
		}

		public virtual DimensionMemberIdResponse[] getDimensionMemberIds(DimensionMemberIdRequest[] requests)
		{
			return getSOAPService().getDimensionMemberIds(requests);
		}

		public virtual HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest)
		{
			return getSOAPService().getHierarchyMemberProperties(getHierarchyMemberPropertiesRequest);
		}

		/// <summary>
		/// Takes the same kind of input as getPropertyIds but returns full PropertyDetails per
		/// code; the array is forwarded without null or empty checks.
		/// </summary>
		public virtual PropertyDetails[] getPropertyDetails(string[] codes)
		{
			return getSOAPService().getPropertyDetails(codes);
		}

		public virtual RateResponse[] getRates(RateRequest[] requests)
		{
			return getSOAPService().getRates(requests);
		}

		/// <summary>
		/// Returns the same RateResponse[] as getRates, so callers can handle either result the
		/// same way; only the request type differs.
		/// </summary>
		public virtual RateResponse[] getCompressedRates(CompressedRateRequest[] requests)
		{
			return getSOAPService().getCompressedRates(requests);
		}

		/// <summary>
		/// The untyped argument s is handed to the service unchanged, and this proxy puts no limit
		/// on its type.
		/// </summary>
		public virtual getCurrentDateTimeResponse getCurrentDateTime(object s)
		{
			return getSOAPService().getCurrentDateTime(s);
		}

		public virtual HierarchyMemberPropertyValueResponse[] getHierarchyMemberPropertyValues(getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest)
		{
			return getSOAPService().getHierarchyMemberPropertyValues(getHierarchyMemberPropertyValuesRequest);
		}

		public virtual string[] getCellTypes(CellTypeRequest[] requests)
		{
			return getSOAPService().getCellTypes(requests);
		}

		/// <summary>
		/// Separate from executeCubeQuery above; each has its own request and response types, and
		/// this method only forwards.
		/// </summary>
		public virtual executeQueryResponse executeQuery(executeQueryRequest executeQueryRequest)
		{
			return getSOAPService().executeQuery(executeQueryRequest);
		}

		public virtual int[] getLocaleIds(getLocaleIdsRequest getLocaleIdsRequest)
		{
			return getSOAPService().getLocaleIds(getLocaleIdsRequest);
		}

		public virtual getFormulaDetailsResponse getFormulaDetails(getFormulaDetailsRequest getFormulaDetailsRequest)
		{
			return getSOAPService().getFormulaDetails(getFormulaDetailsRequest);
		}

		public virtual int[] getWritebackOrder(getWritebackOrderRequest getWritebackOrderRequest)
		{
			return getSOAPService().getWritebackOrder(getWritebackOrderRequest);
		}

		public virtual string[] getMemberIds(getMemberIdsRequest getMemberIdsRequest)
		{
			return getSOAPService().getMemberIds(getMemberIdsRequest);
		}

		/// <summary>
		/// The second call that ODCSWebServiceCache overrides. A cache exception or the
		/// bTableCubeQuery comparison sends the same requests array here.
		/// </summary>
		public virtual HierarchyMemberRelationsResponse[] getHierarchyMemberRelations(MemberRelationsRequest[] requests)
		{
			return getSOAPService().getHierarchyMemberRelations(requests);
		}

		public virtual findMemberIdsResponse findMemberIds(findMemberIdsRequest findMemberIdsRequest)
		{
			return getSOAPService().findMemberIds(findMemberIdsRequest);
		}

		public virtual string[] getUniqueHierarchyMemberPropertyValues(getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest)
		{
			return getSOAPService().getUniqueHierarchyMemberPropertyValues(getUniqueHierarchyMemberPropertyValuesRequest);
		}

		public virtual getCellMetadataResponse getCellMetadata(getCellMetadataRequest getCellMetadataRequest)
		{
			return getSOAPService().getCellMetadata(getCellMetadataRequest);
		}

		public virtual CellProtectionRuleDTO[] getCellProtectionRules(getCellProtectionRulesRequest getCellProtectionRulesRequest)
		{
			return getSOAPService().getCellProtectionRules(getCellProtectionRulesRequest);
		}
	
		/// <summary>
		/// Unlike getCellProtectionRules above, this takes its own request type; both forward
		/// directly, and their results are not merged.
		/// </summary>
		public virtual CellProtectionRuleDTO[] getAllCellProtectionRules(getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest)
		{
			return getSOAPService().getAllCellProtectionRules(getAllCellProtectionRulesRequest);
		}

		public virtual getValidSliceResponse getValidSlice(getValidSliceRequest getValidSliceRequest)
		{
			return getSOAPService().getValidSlice(getValidSliceRequest);
		}

		public virtual string[] getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest)
		{
			return getSOAPService().getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest);
		}

		/// <summary>
		/// Any new service operation needs a matching virtual forward in this class to satisfy
		/// ODCSWebServiceInterface and to let subclasses override it.
		/// </summary>
		public virtual getMembersFilteredByVisibilityRulesResponse getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest)
		{
			return getSOAPService().getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest);
		}


		#endregion
	}
}
