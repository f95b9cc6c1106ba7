using System;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Proxy over FMExcelServiceOverride that answers the result IDO list from the metadata
	/// cache, falling back to the service when the cache fails.
	/// </summary>
	public class FMExcelServiceCache : FMExcelServiceOverride
	{
		CacheMetadata	_cache;

		#region Constructor

		/// <summary>
		/// Initialize a proxy for the service, using the underlying service and the given
		/// metadata cache.
		/// </summary>
		/// <param name="fmes">Service to proxy for.</param>
		/// <param name="cache">Cache to use in place of issuing calls to service.</param>
		public FMExcelServiceCache(FMExcelService.FMExcelService fmes, CacheMetadata cache) : base(fmes)
		{
			_cache	= cache;
		}

		#endregion

		#region Simple proxy routines

		public override ResultIDO[] getAllResultIDOs(int[] localeIds)
		{
			try
			{
				CacheServerGetAllResultIDOs	cs		= new CacheServerGetAllResultIDOs(this, _cache, localeIds);
				ResultIDO[]					result	= cs.execute()[0].response;
				if (Global.bTableCubeQuery && cs.hitCache)
				{
					CacheMetadata.cacheServerMatchCheck<ResultIDO>(result, base.getAllResultIDOs(localeIds));
				}
				return result;
			}
			catch (Exception e)
			{
				Global.DebugMessage("Failed to go to cache for getAllResultIDOs, going to server instead.", Global.DebugMessageLevel.Warn);
				Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Info);
				return base.getAllResultIDOs(localeIds);
			}
		}

		#endregion

	}
}
