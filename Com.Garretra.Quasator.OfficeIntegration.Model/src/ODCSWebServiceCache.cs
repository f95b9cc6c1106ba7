using System;
using System.Collections;		// for ArrayList
using System.Collections.Generic;	// new for C# 2.0
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Proxy over ODCSWebServiceOverride that answers cube detail and member relation
	/// requests from a metadata cache, falling back to the service when the cache fails.
	/// </summary>
	public class ODCSWebServiceCache : ODCSWebServiceOverride
	{
		CacheMetadata	_cache;

		#region Constructor

		/// <summary>
		/// Initialize a proxy for the service, using the underlying service and the given
		/// metadata cache.
		/// </summary>
		/// <param name="odcs">Service to proxy for.</param>
		/// <param name="cache">Cache to use in place of issuing calls to service.</param>
		public ODCSWebServiceCache(ODCSWebService odcs, CacheMetadata cache) : base(odcs)
		{
			_cache	= cache;
		}
	
		#endregion

		#region Simple proxy routines

		public override VCubeResponse[] getVCubeDetails(getVCubeDetailsRequest getVCubeDetailsRequest)
		{
			try
			{
				CacheServerGetVCubeDetails	cs		= new CacheServerGetVCubeDetails(this, _cache,
													getVCubeDetailsRequest.requestList, getVCubeDetailsRequest.localeIdList);
				VCubeResponse[]				result	= cs.execute();
				// When bTableCubeQuery is set and the cache was hit, the server is called as well
				// and the two results are compared. This doubles the cost of the call.
				if (Global.bTableCubeQuery && cs.hitCache)
				{
					CacheMetadata.cacheServerMatchCheck<VCubeResponse>(result, base.getVCubeDetails(getVCubeDetailsRequest));
				}
				return result;
			}
			catch (Exception e)
			{
				Global.DebugMessage("Failed to go to cache for getVCubeDetails, going to server instead.", Global.DebugMessageLevel.Warn);
				Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Info);
				// base goes directly to the service. Calling this override again would re-enter
				// the cache.
				return base.getVCubeDetails(getVCubeDetailsRequest);
			}
		}

		public override HierarchyMemberRelationsResponse[] getHierarchyMemberRelations(MemberRelationsRequest[] requests)
		{
			try
			{
				CacheServerGetMemberRelations	cs		= new CacheServerGetMemberRelations(this, _cache, requests);
				HierarchyMemberRelationsResponse[]	result	= cs.execute();
				if (Global.bTableCubeQuery && cs.hitCache)
				{
					CacheMetadata.cacheServerMatchCheck<HierarchyMemberRelationsResponse>(result, base.getHierarchyMemberRelations(requests));
				}
				return result;
			}
			catch (Exception e)
			{
				Global.DebugMessage("Failed to go to cache for getMemberRelations, going to server instead.", Global.DebugMessageLevel.Warn);
				Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Info);
				return base.getHierarchyMemberRelations(requests);
			}
		}

		#endregion

	}
}
