/*
 * Wraps metadata web-service calls in a response cache. execute gets the request list from a
 * subclass and looks up each request in the shared CacheMetadata under the method name. Only the
 * misses go to the server, in one batch, and the answers are put back into their original
 * positions. Requests and responses become XML strings through the virtual to/from cache methods.
 * Each subclass supplies the request list, the server call and the change-metadata entries stored
 * with each response; a null list means the response is returned but not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using GARRETRA.FM.Common;
using HierarchyMemberRelationsResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberRelationsResponse;
using MemberRelationsRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberRelationsRequest;
using VCubeDetailRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDetailRequest;
using VCubeResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /*
     * Caching Metadata Calls
     */
    public abstract class CacheMetadataServerMethod<Q, P, S> : ICacheWriter<Q, P>
        where Q : class, new()
        where P : class, new()
        where S : GARRETRA.FM.Common.SOAPService
    {
        /// <summary>
        /// Shared by every subclass; when true, cached XML is compressed on write and uncompressed
        /// on read, so both directions must see the same value or stored strings would not parse
        /// back.
        /// </summary>
        private static bool _compressRequestsAndResponses = false;
        protected SOAPServiceOverrideInterface<S> _soapServiceOverrideInterface { get; private set; }
        private string _methodName;
        private CacheMetadata _cache;
        /// <summary>
        /// Reset to false at the start of each execute and set to true when at least one response
        /// came from the cache, so it reflects only the latest call.
        /// </summary>
        internal bool hitCache { get; private set; }

        public CacheMetadataServerMethod(string methodName, SOAPServiceOverrideInterface<S> soapServiceOverrideInterface, CacheMetadata cache)
        {
            _methodName = methodName;
            _soapServiceOverrideInterface = soapServiceOverrideInterface;
            _cache = cache;

        }

        public virtual string toCacheRequest(Q request)
        {
            return toCache(request);
        }

        public virtual Q fromCacheRequest(string requestString)
        {
            return fromCache<Q>(requestString);
        }

        public virtual string toCacheResponse(P response)
        {
            return toCache(response);
        }

        public virtual P fromCacheResponse(string responseString)
        {
            return fromCache<P>(responseString);
        }

        /// <summary>
        /// Serializes any request or response to XML through the toXML extension; the class and
        /// new() constraints match those on Q and P so both can pass through here.
        /// </summary>
        protected string toCache<T>(T o)
            where T : class, new()
        {
            string s = o.toXML(true);
            return (_compressRequestsAndResponses) ? s.compress() : s;
        }

        /// <summary>
        /// Inverse of toCache: undoes compression first when the flag is on, then parses the XML
        /// into a new T.
        /// </summary>
        protected T fromCache<T>(string s)
            where T : class, new()
        {
            string xml = s;
            if (_compressRequestsAndResponses)
            {
                xml = s.uncompress();
            }
            return xml.fromXML<T>();
        }

        /// <summary>
        /// Supplies the requests for this call; execute returns responses in the same order as this
        /// array.
        /// </summary>
        protected abstract Q[] getCacheRequests();

        protected abstract P[] serverExecute(Q[] cacheRequests);

        /// <summary>
        /// Returns the change-metadata entries stored with a response in the cache; returning null
        /// keeps that response out of the cache.
        /// </summary>
        protected abstract List<ChangedMetadataRequest> getChangedMetadataRequests(Q request);

        /// <summary>
        /// Example: three requests where only index 1 is cached leaves requests as [r0, r2]; the
        /// server returns [s0, s2], and the fill loop walks the slots in order so s0 lands at 0 and
        /// s2 at 2, giving [s0, c1, s2]. The server has to answer the misses in the order they were
        /// sent for this pairing to hold.
        /// </summary>
        public P[] execute()
        {
            hitCache = false;

            Q[] cacheRequests = getCacheRequests();
            int cacheRequestsLength = cacheRequests.Length;

            P[] cacheResponses = new P[cacheRequestsLength];
            List<Q> requests = new List<Q>(cacheRequestsLength);
            int cachedResponsesCount = 0;

            // First, see which requests we can get from the cache.
            for (int i = 0; i < cacheRequestsLength; i++)
            {
                Q req = cacheRequests[i];
                List<ChangedMetadataRequest> reqs;
                // The out list from the lookup is not used here; a null result counts as a miss.
                cacheResponses[i] = _cache.get<Q, P>(_methodName, req, out reqs, this);
                if (cacheResponses[i] == null)
                {
                    requests.Add(req);
                }
                else
                {
                    cachedResponsesCount++;
                }
            }

            // If we've retrieved some cached responses, log it and then do something about it.
            if (cachedResponsesCount > 0)
            {
                hitCache = true;
                Global.DebugMessage("CACHE: Retrieved " + cachedResponsesCount + " cached responses for a " + _methodName + " call.", Global.DebugMessageLevel.Info);
            }

            // If we haven't asked for more responses from the core, just return.
            if (requests.Count <= 0)
            {
                // Every request was answered from the cache, so the server is not contacted.
                return getAPIResponses(cacheResponses);
            }

            // Requests left that we don't have cached responses for is what we must ask from the core.
            P[] serverResponses = serverExecute(requests.ToArray());

            // With no server answers, the missed slots stay null in the returned array.
            if (serverResponses == null || serverResponses.Length == 0)
            {
                return getAPIResponses(cacheResponses);
            }

            // New responses from the core, fill the gaps in
            // cacheResponse and cache the new responses.
            int responseIndex = 0;
            int cachedCount = 0;
            for (int i = 0; i < cacheResponses.Length; i++)
            {
                if (cacheResponses[i] == null)
                {
                    // responseIndex advances only on null slots, which pairs the k-th miss with
                    // the k-th server response.
                    P response = serverResponses[responseIndex];
                    cacheResponses[i] = response;
                    responseIndex++;

                    // Writes happen only when a cache is present and its timestamp is not -1, and
                    // only for responses whose request gets a non-null change list from the
                    // subclass.
                    if (_cache != null && _cache.cacheTimestamp != -1)
                    {
                        List<ChangedMetadataRequest> changedMetadataRequests = getChangedMetadataRequests(cacheRequests[i]);
                        if (changedMetadataRequests != null)
                        {
                            _cache.set(_methodName, cacheRequests[i], response, changedMetadataRequests, this);
                            cachedCount++;
                        }
                    }
                }
            }
            if (cachedCount > 0)
            {
                Global.DebugMessage("CACHE: Cached " + cachedCount + " responses for a " + _methodName + " call.", Global.DebugMessageLevel.Info);
            }

            return getAPIResponses(cacheResponses);
        }

        /// <summary>
        /// Hook for subclasses to reshape the final array; by default it is returned as is, nulls
        /// included.
        /// </summary>
        protected virtual P[] getAPIResponses(P[] cacheResponses)
        {
            return cacheResponses;
        }
    }

    /// <summary>
    /// Caches getVCubeDetails per single cube detail request, pairing each with the shared locale
    /// ids so the locale list is part of what is cached.
    /// </summary>
    public class CacheServerGetVCubeDetails :
            CacheMetadataServerMethod<
                CacheServerGetVCubeDetails.CacheServerGetVCubeDetailsRequest,
                VCubeResponse,
                ODCSWebService>
    {

        /// <summary>
        /// Flag combinations for VCubeDetailRequest.options
        ///
        /// Basic - Basic cube details with default member labels of the dimension hierarchies
        /// MemberRelationships - User readable members, member Ids, relationships and leaf flags
        /// AccountDetails - Debits and statistical accounts
        /// MemberLabels - Member codes, descriptions, Ids and names
        /// </summary>
        private static int HierarchyBasic = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels;
        /// <summary>
        /// Relationships and labels both include the MemberIds flag, so their union still sets that
        /// bit once.
        /// </summary>
        private static int HierarchyMemberRelationships = Constants.VCubeDetailRequestFlag_UserReadableMembers | Constants.VCubeDetailRequestFlag_MemberIds | Constants.VCubeDetailRequestFlag_MemberRelationships | Constants.VCubeDetailRequestFlag_IsLeaf;
        private static int HierarchyMemberAccountDetails = Constants.VCubeDetailRequestFlag_Debits | Constants.VCubeDetailRequestFlag_StatisticalAccounts;
        private static int HierarchyMemberLabels = Constants.VCubeDetailRequestFlag_MemberCodes | Constants.VCubeDetailRequestFlag_MemberDescs | Constants.VCubeDetailRequestFlag_MemberIds | Constants.VCubeDetailRequestFlag_MemberNames;

        /// <summary>
        /// Cache key object: one detail request plus the locale ids, serialized together by
        /// toCacheRequest.
        /// </summary>
        public class CacheServerGetVCubeDetailsRequest
        {
            public VCubeDetailRequest vcdrq;
            public int[] localeIds;
        }

        private VCubeDetailRequest[] _requests;
        private int[] _localeIds;

        public CacheServerGetVCubeDetails
                   (SOAPServiceOverrideInterface<ODCSWebService> soapServiceOverrideInterface,
                    CacheMetadata cache,
                    VCubeDetailRequest[] requests,
                    int[] localeIds)
            : base("getVCubeDetails", soapServiceOverrideInterface, cache)
        {
            _requests = requests;
            _localeIds = localeIds;
        }

        /// <summary>
        /// Every wrapper gets the same _localeIds array, which lets serverExecute take the locales
        /// from the first wrapper for the whole batch.
        /// </summary>
        protected override CacheServerGetVCubeDetailsRequest[] getCacheRequests()
        {
            List<CacheServerGetVCubeDetailsRequest> orig = new List<CacheServerGetVCubeDetailsRequest>(_requests.Length);
            foreach (VCubeDetailRequest request in _requests)
            {
                CacheServerGetVCubeDetailsRequest csgvcdr = new CacheServerGetVCubeDetailsRequest();
                csgvcdr.localeIds = _localeIds;
                csgvcdr.vcdrq = request;
                orig.Add(csgvcdr);
            }
            return orig.ToArray();
        }

        protected override VCubeResponse[] serverExecute(CacheServerGetVCubeDetailsRequest[] cacheRequests)
        {
            getVCubeDetailsRequest request = new getVCubeDetailsRequest();
            VCubeDetailRequest[] r = cacheRequests.Select(cacheRequest => cacheRequest.vcdrq).ToArray();
            // execute calls this only when at least one request missed the cache, so index 0
            // exists.
            int[] l = cacheRequests[0].localeIds;
            request.localeIdList = l;
            request.requestList = r;
            return _soapServiceOverrideInterface.getSOAPService().getVCubeDetails(request);
        }

        /// <summary>
        /// Only exact flag values are accepted, so a request that adds any further bit is not
        /// cached. Example: all three groups together with dimTypeIds {7, 9} yields six entries,
        /// change types 2, 5 and 3 for dimension 7 and then for 9, each with the cube id as
        /// objectID.
        /// </summary>
        protected override List<ChangedMetadataRequest> getChangedMetadataRequests(CacheServerGetVCubeDetailsRequest request)
        {
            VCubeDetailRequest vcdr = request.vcdrq;
            int[] dimTypeIds = vcdr.dimTypeIds;
            int flags = vcdr.options;

            // Cache the following combinations of flags:
            // 1. CacheServerGetVCubeDetails.HierarchyBasic
            // 2. CacheServerGetVCubeDetails.HierarchyMemberRelationships
            // 3. CacheServerGetVCubeDetails.HierarchyMemberRelationships
            //    | CacheServerGetVCubeDetails.HierarchyMemberAccountDetails
            // 4. CacheServerGetVCubeDetails.HierarchyMemberRelationships
            //    | CacheServerGetVCubeDetails.HierarchyMemberLabels
            // 5. CacheServerGetVCubeDetails.HierarchyMemberRelationships
            //    | CacheServerGetVCubeDetails.HierarchyMemberAccountDetails
            //    | CacheServerGetVCubeDetails.HierarchyMemberLabels
            // For now we only cache the "basic" Cube details if we've not specified any HierarchDimTypeIds.
            if (flags != HierarchyBasic
               && flags != HierarchyMemberRelationships
               && flags != (HierarchyMemberRelationships | HierarchyMemberAccountDetails)
               && flags != (HierarchyMemberRelationships | HierarchyMemberLabels)
               && flags != (HierarchyMemberRelationships | HierarchyMemberAccountDetails | HierarchyMemberLabels))
            {
                // Any other flag combination is fetched from the server without caching.
                return null;
            }

            // Intrinsic details are only cached in combination w/ dim hierarchy details; disallow caching a basic Cube details request w/ DimTypeIds
            if (flags == HierarchyBasic && dimTypeIds != null && dimTypeIds.Length > 0)
            {
                return null;
            }

            // A basic request depends only on the cube, so one cube-level entry with change type 1
            // is stored.
            if (flags == HierarchyBasic)
            {
                VCubeChangedMetadataRequest vcmr = new VCubeChangedMetadataRequest();
                vcmr.changeType = 1;
                vcmr.objectID = vcdr.vcubeId;
                return new ChangedMetadataRequest[] { vcmr }.ToList();
            }

            // Overall cache key is on dimTypeId + Cube Id.
            // These both need to be there if we're to cache.
            if (dimTypeIds == null || dimTypeIds.Length == 0)
            {
                // Hierarchy-level requests without dimension types have nothing to key on and are
                // not cached.
                return null;
            }

            int cubeId = vcdr.vcubeId;

            List<ChangedMetadataRequest> reqs = new List<ChangedMetadataRequest>();
            // One entry per dimension type and per flag group present, in the fixed order
            // relationships, account details, labels.
            foreach (int dimTypeId in dimTypeIds)
            {
                if (flags.isSet(HierarchyMemberRelationships))
                {
                    HierarchyChangedMetadataRequest hcmr = new HierarchyChangedMetadataRequest();
                    hcmr.changeType = 2;
                    hcmr.dimensionTypeID = dimTypeId;
                    hcmr.objectID = cubeId;
                    reqs.Add(hcmr);
                }
                if (flags.isSet(HierarchyMemberAccountDetails))
                {
                    HierarchyChangedMetadataRequest hcmr = new HierarchyChangedMetadataRequest();
                    hcmr.changeType = 5;
                    hcmr.dimensionTypeID = dimTypeId;
                    hcmr.objectID = cubeId;
                    reqs.Add(hcmr);
                }
                if (flags.isSet(HierarchyMemberLabels))
                {
                    HierarchyChangedMetadataRequest hcmr = new HierarchyChangedMetadataRequest();
                    hcmr.changeType = 3;
                    hcmr.dimensionTypeID = dimTypeId;
                    hcmr.objectID = cubeId;
                    reqs.Add(hcmr);
                }
            }
            return reqs;
        }
    }

    /// <summary>
    /// Caches getHierarchyMemberRelations with the requests passed straight through, so each
    /// request object is its own cache key.
    /// </summary>
    public class CacheServerGetMemberRelations :
        CacheMetadataServerMethod<
                MemberRelationsRequest,
                HierarchyMemberRelationsResponse,
                ODCSWebService>
    {
        private MemberRelationsRequest[] _requests;

        public CacheServerGetMemberRelations(SOAPServiceOverrideInterface<ODCSWebService> soapServiceOverrideInterface,
                CacheMetadata cache,
                MemberRelationsRequest[] requests)
            : base("getMemberRelations", soapServiceOverrideInterface, cache)
        {
            _requests = requests;
        }

        protected override MemberRelationsRequest[] getCacheRequests()
        {
            return _requests;
        }

        protected override HierarchyMemberRelationsResponse[] serverExecute(MemberRelationsRequest[] cacheRequests)
        {
            return _soapServiceOverrideInterface.getSOAPService().getHierarchyMemberRelations(cacheRequests);
        }

        /// <summary>
        /// Every request is cacheable: one entry with change type 2 on its dimension type and cube.
        /// </summary>
        protected override List<ChangedMetadataRequest> getChangedMetadataRequests(MemberRelationsRequest request)
        {
            HierarchyChangedMetadataRequest hcmr = new HierarchyChangedMetadataRequest();
            hcmr.changeType = 2;
            hcmr.dimensionTypeID = request.dimTypeId;
            hcmr.objectID = request.vcubeId;
            return new ChangedMetadataRequest[] { hcmr }.ToList();
        }
    }

    /// <summary>
    /// Caches getAllResultIDOs as one request holding only the locale ids.
    /// </summary>
    public class CacheServerGetAllResultIDOs :
        CacheMetadataServerMethod<
                CacheServerGetAllResultIDOs.CacheServerGetAllResultIDOsRequest,
                CacheServerGetAllResultIDOs.CacheServerGetAllResultIDOsResponse, FMExcelService.FMExcelService>
    {
        public class CacheServerGetAllResultIDOsRequest
        {
            public int[] localeIds;
        }

        /// <summary>
        /// An array cannot satisfy the new() constraint on P, so the ResultIDO array is wrapped in
        /// a class.
        /// </summary>
        public class CacheServerGetAllResultIDOsResponse
        {
            public ResultIDO[] response;
        }

        private int[] _localeIds;

        public CacheServerGetAllResultIDOs(SOAPServiceOverrideInterface<FMExcelService.FMExcelService> soapServiceOverrideInterface, CacheMetadata cache, int[] localeIds)
            : base("getAllResultIDOs", soapServiceOverrideInterface, cache)
        {
            _localeIds = localeIds;
        }

        protected override CacheServerGetAllResultIDOsRequest[] getCacheRequests()
        {
            CacheServerGetAllResultIDOsRequest r = new CacheServerGetAllResultIDOsRequest();
            r.localeIds = _localeIds;
            return new CacheServerGetAllResultIDOsRequest[] { r };
        }

        protected override CacheServerGetAllResultIDOsResponse[] serverExecute(CacheServerGetAllResultIDOsRequest[] cacheRequests)
        {
            // getCacheRequests yields exactly one wrapper, so the first holds the only locale
            // list.
            int[] ids = cacheRequests[0].localeIds;
            CacheServerGetAllResultIDOsResponse r = new CacheServerGetAllResultIDOsResponse();
            r.response = _soapServiceOverrideInterface.getSOAPService().getAllResultIDOs(ids);
            return new CacheServerGetAllResultIDOsResponse[] { r };
        }

        /// <summary>
        /// The entry uses change type 4 with objectID 0, so it names no particular cube.
        /// </summary>
        protected override List<ChangedMetadataRequest> getChangedMetadataRequests(CacheServerGetAllResultIDOsRequest request)
        {
            VCubeChangedMetadataRequest vcmr = new VCubeChangedMetadataRequest();
            vcmr.changeType = 4;
            vcmr.objectID = 0;
            return new ChangedMetadataRequest[] { vcmr }.ToList();
        }
    }
}
