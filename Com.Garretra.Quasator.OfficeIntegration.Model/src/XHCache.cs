using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CacheItem
    {
        [XmlAttribute(AttributeName = "methodName")]
        public string methodName;

        [XmlArray(ElementName = "ChangedMetadataRequests")]
        [XmlArrayItem(ElementName = "ChangedMetadataRequest", Type = typeof(FMExcelService.ChangedMetadataRequest))]
        public FMExcelService.ChangedMetadataRequest[] changedMetadataRequests;

        [XmlAttribute(AttributeName = "requestXML")]
        public string request;

        [XmlAttribute(AttributeName = "responseXML")]
        public string response;

        [XmlIgnore]
        internal bool newlyAdded;
    }

    public class CacheMetadata
    {
        // Version of the XML file. This is used when we save an older version
        // of hte cache and want to overwrite it outright. This value is not
        // used for any other significance.
        [XmlAttribute(AttributeName = "version")]
        public int version { get; set; }

        [XmlArray(ElementName = "CacheItems")]
        [XmlArrayItem(ElementName = "CacheItem", Type = typeof(CacheItem))]
        public CacheItem[] entries;

        [XmlAttribute(AttributeName = "cacheTimestamp")]
        public long cacheTimestamp = CACHE_TIMESTAMP_INVALID;

        [XmlAttribute(AttributeName = "fmexcelserviceURL")]
        public string fmexcelserviceURL;

        // used by scrub() to denote a request's cached changed state
        // is invalid and should always be considered changed
        public const int CHANGED_METADATA_CHECKSUMS_INVALID = 0;
        public const long CACHE_TIMESTAMP_INVALID = -1L;


        private string getCacheKey(string requestString, string methodName)
        {
            return methodName + Constants.Key_Separator + requestString;
        }

        // Stores a newly retrieved request/response that was retrieved from the
        // Server.
        public void set<Q, P>(string methodName, Q request, P response, List<FMExcelService.ChangedMetadataRequest> changedMetadataRequests, ICacheWriter<Q, P> cacheWriter) where Q : class, new()
                                                                                                                                                                 where P : class, new()
        {
            // The request and response are stored as strings produced by the cache writer. Lookups
            // in get() compare these strings, so the writer must give the same string for equal
            // requests.
            var requestString = cacheWriter.toCacheRequest(request);
            var responseString = cacheWriter.toCacheResponse(response);
            // The key is the method name, the separator and the request string. The same request
            // sent to two methods gives two separate entries.
            var cacheKey = getCacheKey(requestString, methodName);

            // Add to existing cache entries using a dictionary to remove
            // duplicates. Remove duplicates using a dictionary where the key
            // is the method name and the request.
            var entryList = new List<CacheItem>();
            if (entries != null
                && entries.Length > 0)
            {
                entryList = entries.ToList();
            }
            // ToDictionary throws on a duplicate key. set() only adds a key after TryGetValue
            // misses, so the stored entries stay unique as long as they are only built here.
            var entriesDictionary = entryList.ToDictionary(
                item => getCacheKey(item.request, item.methodName),
                item => item);

            // directly get or create the specific cache item being managed
            if (!entriesDictionary.TryGetValue(cacheKey, out CacheItem cacheItem))
            {
                // newlyAdded is not serialized. It marks entries that save() must still fetch
                // checksums for before they are written. Entries loaded from the file come back
                // with false.
                cacheItem = new CacheItem();
                cacheItem.newlyAdded = true;
                cacheItem.methodName = methodName;
                cacheItem.request = requestString;
                entriesDictionary.Add(cacheKey, cacheItem);
            }

            // update the attributes of the cache item we just got or created.
            // we don't inherrently know if all cache items might need an
            // 'update', even if they were pulled out of cache to service some
            // hierarchy element or other cube-level query, so there is no
            // benefit in a false negative to make this check more complicated
            // or contain some arbitrate validation of the source of the change
            cacheItem.changedMetadataRequests = changedMetadataRequests.ToArray();

            // always set the response because it could be different because of
            // server-side changes made in between with a cube publish,
            // membership locking update, or internal server mechanisms
            cacheItem.response = responseString;

            // The array is rebuilt from the dictionary values, so entry order is not kept across
            // calls. The scrub and save index walks depend only on the order inside a single pass.
            entries = entriesDictionary.Values.ToArray();
        }


        // Returns the cached response if found.
        public P get<Q, P>(string methodName, Q request, out List<FMExcelService.ChangedMetadataRequest> changedMetadataRequests, ICacheWriter<Q, P> cacheWriter) where Q : class, new()
                                                                                                                                                                where P : class, new()
        {
            // Set first so the out parameter is null on a cache miss.
            changedMetadataRequests = null;

            var requestString = cacheWriter.toCacheRequest(request);
            var cacheKey = getCacheKey(requestString, methodName);
            var entryList = new List<CacheItem>();
            if (entries != null && entries.Length > 0)
            {
                entryList = entries.ToList();
            }
            var entriesDictionary = entryList.ToDictionary(
                item => getCacheKey(item.request, item.methodName),
                item => item);

            // A miss returns null. Callers then go to the server and call set().
            if (!entriesDictionary.TryGetValue(cacheKey, out CacheItem cacheItem))
            {
                return null;
            }

            // This assumes every stored entry has a change request array. set() always fills it
            // from the list it is given.
            changedMetadataRequests = cacheItem.changedMetadataRequests.ToList();
            return cacheWriter.fromCacheResponse(cacheItem.response);
        }


        // Performs a scrub to verify that the cache response for this
        // request is still accurate by calling the server using a lower
        // overhead call getChangedMetadataChecksums().
        public void scrub(ServerProviderInterface spi)
        {
            var performanceTimer = new PerfTimer("CACHE: Scrub took {0}s (includes time to get PROXY URL).");
            try
            {
                performanceTimer.start();

                // check if the current XML cache version is out of date
                if (this.version != Constants.XML_Cache_Version)
                {
                    if (this.entries != null)
                    {
                        Global.DebugMessage("CACHE: Existing cache's version is not current, emptying.", Global.DebugMessageLevel.Info);
                    }
                    this.empty(spi);
                    return;
                }

                // we always want to invalidate the cache before we scrub it
                // so that if we encounter some error or early return while
                // scrubbing the cache, we don't erroneously work with a bad
                // cacheTimestamp in the cache file.
                var prevCacheTimestamp = this.cacheTimestamp;
                // The timestamp stays invalid on every early return and on an exception. save()
                // then drops the entries instead of writing them with a stale timestamp.
                this.cacheTimestamp = CacheMetadata.CACHE_TIMESTAMP_INVALID;

                // clear the cache and return early if the SPI is invalid and
                // we lack the means to verify the entries with the current
                // server
                if (spi == null)
                {
                    // Without a server the entries cannot be checked, so they are all dropped. The
                    // URL is cleared so the next scrub with a server also treats the cache as
                    // foreign.
                    this.entries = null;
                    this.fmexcelserviceURL = null;
                    return;
                }

                var spiPROXYURL = spi.getFMExcelServiceURL();

                // Purge entries if the server proxy URL changed as that means
                // the cache was built for a different server
                if (string.IsNullOrEmpty(this.fmexcelserviceURL)
                    || string.IsNullOrEmpty(spiPROXYURL)
                    || (this.fmexcelserviceURL != spiPROXYURL))
                {
                    // This handles a null array as well, because entries can be null here after a
                    // failed scrub or save.
                    if (!this.entries.isNullOrEmpty())
                    {
                        Global.DebugMessage("CACHE: Existing cache's FMExcelService URL does not match, removing cache entries.", Global.DebugMessageLevel.Info);
                    }
                    this.entries = null;
                }
                // The new URL is stored even when the entries were dropped, so later scrubs
                // against the same server keep their entries.
                this.fmexcelserviceURL = spiPROXYURL;


                // a certain amount of cleanup/initialization will be done even
                // if the cacheResponse is already null and/or cache is empty
                //
                // we need to make a checksum request for the cache response(s)
                // to verify the request is or isn't out-of-date
                //
                // there are 3 paths to 'wipe' the entire cache, any entries
                // implied or encountered to be out-of-date are removed so the
                // entire cache will be dumped in the worst-case. we don't log
                // the actual removals as that is redundant to just not having
                // any entries and not really actionable or valuable

                FMExcelService.ChangedMetadataRequest[] cachedResponseChangedMetadataRequests;
                // This returns the flattened list of all change requests in entry order, skipping
                // entries that have none. It also returns the deduplicated list sent to the server
                // and, for each flattened position, its index in that list. Example: entries A
                // [r1, r2] and B [r1] give flattened [r1, r2, r1], unique [r1, r2] and indices [0,
                // 1, 0].
                var cacheChangedMetadataRequests = getChangedMetadataRequests(
                  this.entries,
                  out List<FMExcelService.ChangedMetadataRequest> cacheUniqueChangedMetadataRequests,
                  out int[] cacheUniqueChangedMetadataRequestsIndices);

                if (cacheChangedMetadataRequests == null)
                {
                    // With no entries the call returns null. The empty array keeps the later loops
                    // at zero iterations.
                    cachedResponseChangedMetadataRequests = new FMExcelService.ChangedMetadataRequest[0];
                }
                else
                {
                    cachedResponseChangedMetadataRequests = cacheChangedMetadataRequests;
                }


                Global.DebugMessage("CACHE: Cache's existing timestamp is " + prevCacheTimestamp + ".", Global.DebugMessageLevel.Info);

                // we still need to reget the new timestamp because the cache
                // was empty or something else should prompt us to wipe the
                // cache but still get a valid timestamp
                var changedMetadataChecksumsResponse = spi.getFMExcelService().getChangedMetadataChecksums(cacheUniqueChangedMetadataRequests.ToArray());
                // A null response leaves the timestamp invalid and clears the URL. The whole cache
                // is then rebuilt on the next run.
                if (changedMetadataChecksumsResponse == null)
                {
                    this.entries = null;
                    this.fmexcelserviceURL = null;
                    return;
                }

                // getChangedMetadataChecksums should not return null response
                // but we haev noted cases where it does and a get call can be
                // made again successfully to retrieve the timestamp again
                this.cacheTimestamp = changedMetadataChecksumsResponse.response.currentTimestamp;
                // The timestamp is stored before the empty check, so an empty cache still gets a
                // valid timestamp and save() can write new entries.
                Global.DebugMessage("CACHE: Cache's new timestamp is " + this.cacheTimestamp + ".", Global.DebugMessageLevel.Info);
                if ((this.entries == null)
                    || (this.entries.Length == 0))
                {
                    return;
                }

                // The checksums are read by position. A missing array or a count that differs from
                // the unique request count cannot be mapped back, so everything is dropped.
                if ((changedMetadataChecksumsResponse.response.checksums == null)
                    || (changedMetadataChecksumsResponse.response.checksums.Length != cacheUniqueChangedMetadataRequests.Count))
                {
                    // null can be expected if the cache is empty, but we don't
                    // expect these conditions because the cacheResponse was
                    // valid otherwise
                    this.entries = null;
                    return;
                }


                // walk returned checksums of unique requests; a request is
                // considered changed if its checksum is zero or differs from
                // the cached one. its not fast and its not O(1) but it is less
                // memory consumption than using a dictionary, especially over
                // large caches with an anticipated fewer change requests
                int uniqueChangedMetadataRequestsCount = cacheUniqueChangedMetadataRequests.Count;
                // One changed flag for each unique request, in the order the requests were sent.
                bool[] cacheEntryChangedMetadataStates = new bool[uniqueChangedMetadataRequestsCount];

                for (int i = 0; i < uniqueChangedMetadataRequestsCount; i++)
                {
                    var changeChecksum = changedMetadataChecksumsResponse.response.checksums[i];

                    // if the change checksum exists, inspect it. Its safe to
                    // evaluate the checksum directly out of the array because
                    // we fail if it there is no correctly sized checksum
                    // array
                    if (changeChecksum == CacheMetadata.CHANGED_METADATA_CHECKSUMS_INVALID)
                    {
                        // A zero checksum always counts as changed, whatever checksum was stored.
                        cacheEntryChangedMetadataStates[i] = true;
                        continue;
                    }

                    // The stored checksum comes from the unique request object. Duplicates share
                    // that object's position, so the first occurrence's checksum stands for all of
                    // them.
                    cacheEntryChangedMetadataStates[i] = (changeChecksum != cacheUniqueChangedMetadataRequests[i].checksum);
                }

                int cacheChangedMetadataRequestsCount = cachedResponseChangedMetadataRequests.Length;
                var cacheChangedMetadataRequestChangedStates = new bool[cacheChangedMetadataRequestsCount];

                for (int i = 0; i < cacheChangedMetadataRequestsCount; i++)
                {
                    // This spreads the unique flags back over the flattened list. In the example
                    // above, flags [true, false] become [true, false, true].
                    cacheChangedMetadataRequestChangedStates[i] = cacheEntryChangedMetadataStates[cacheUniqueChangedMetadataRequestsIndices[i]];
                }


                // rebuild entire cache in memory such that only entries that do
                // not display a changedMetadataRequest are kept.
                int inputCacheEntriesCount = this.entries.Length;
                var changedCacheItems = new List<CacheItem>(inputCacheEntriesCount);
                var unchangedCacheItems = new List<CacheItem>(inputCacheEntriesCount);
                // This index runs over the flattened list across all entries. It advances only for
                // entries that have change requests, the same ones the flattening counted.
                // Changing either skip rule breaks the alignment.
                int cacheChangedMetadataRequestIndex = 0;

                for (int i = 0; i < inputCacheEntriesCount; i++)
                {
                    var cacheEntry = this.entries[i];

                    if ((cacheEntry.changedMetadataRequests == null)
                        || (cacheEntry.changedMetadataRequests.Length == 0))
                    {
                        // Entries without change requests are never added to either list. A scrub
                        // therefore always removes them.
                        continue;
                    }

                    bool cacheItemUnchanged = true;

                    foreach (var cacheResponseChangedMetadataRequest in cacheEntry.changedMetadataRequests)
                    {
                        // The loop does not break on the first change. Breaking early would leave
                        // the flattened index behind for the next entry.
                        if (cacheChangedMetadataRequestChangedStates[cacheChangedMetadataRequestIndex])
                        {
                            cacheItemUnchanged = false;
                            Global.DebugMessage("CACHE: Changed request (" + getDebugString(cacheResponseChangedMetadataRequest) + ") detected.", Global.DebugMessageLevel.Dev);
                        }
                        cacheChangedMetadataRequestIndex++;
                    }

                    if (cacheItemUnchanged)
                    {
                        unchangedCacheItems.Add(cacheEntry);
                    }
                    else
                    {
                        changedCacheItems.Add(cacheEntry);
                    }
                }

                Global.DebugMessage("CACHE: Scrub removed " + (inputCacheEntriesCount - unchangedCacheItems.Count) + " of " + inputCacheEntriesCount + " cache items.", Global.DebugMessageLevel.Info);
                debugCacheItems(changedCacheItems, "CACHE: Removed entries", Global.DebugMessageLevel.Dev);
                debugCacheItems(unchangedCacheItems, "CACHE: Remaining entries", Global.DebugMessageLevel.Dev);
                // Only unchanged entries survive. The changed list is kept just for logging.
                this.entries = unchangedCacheItems.ToArray();
            }
            catch (Exception ex)
            {
                Global.DebugMessage("CACHE: Failed to scrub entries.", Global.DebugMessageLevel.Info);
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Info);
                // Any failure drops all entries. The timestamp is still invalid at this point, so
                // save() will write nothing.
                this.entries = null;
            }
            finally
            {
                // The timer is stopped and shown on every path, including early returns. The 100
                // passed to display is not explained in this file.
                performanceTimer.end();
                performanceTimer.display(Global.DebugMessageLevel.Info, 100);
            }
        }


        // Empty the cache
        public void empty(ServerProviderInterface spi)
        {
            // Setting the version first makes the nested scrub skip the version check and go
            // straight on to fetching a new timestamp.
            this.version = Constants.XML_Cache_Version;
            this.entries = null;
            this.scrub(spi);
            Global.DebugMessage("CACHE: Emptied and new current timestamp retrieved.", Global.DebugMessageLevel.Info);
        }


        // Save the cache. The request was added before the server call to the
        // cache file because we dont have the timestamp needed to set the whole
        // XML file. After the server has responded we have the timestamp and can
        // update the file correctly
        public void save(ServerProviderInterface spi)
        {
            var performanceTimer = new PerfTimer("CACHE: Save took {0}s.");
            try
            {
                performanceTimer.start();

                // if something said to wipe the cache, bounce the save
                if ((spi == null)
                    || (this.cacheTimestamp == CacheMetadata.CACHE_TIMESTAMP_INVALID))
                {
                    this.entries = null;
                    return;
                }

                // the CacheItems were added back in set<Q, P> prior to getting
                // the server response as we only wanted to pave over the on-disk
                // cache file once and didn't want to read it back into memory
                // in order to go through the effort to reserialize it
                //
                // now, we have to go back and update all CacheItems whose
                // request we added since the loaded checksums may be invalid
                // or simply not a properly 'complete' cache of everything
                if ((this.entries == null)
                    || (this.entries.Length == 0))
                {
                    return;
                }

                int inputCacheItemCount = this.entries.Length;
                var addedEntries = new List<CacheItem>(inputCacheItemCount);
                var preexistingEntities = new List<CacheItem>(inputCacheItemCount);

                foreach (var cacheItem in this.entries)
                {
                    // Only entries created by set() in this session need checksums. Loaded entries
                    // already carry the checksums that scrub checked.
                    if (cacheItem.newlyAdded)
                    {
                        addedEntries.Add(cacheItem);
                    }
                    else
                    {
                        preexistingEntities.Add(cacheItem);
                    }
                }

                // need to filter down to 0-n elements to get checksums. if
                // there are no newly added entities, just short circuit the
                // rest of this logic
                int addedEntriesCount = addedEntries.Count;
                if (addedEntriesCount <= 0)
                {
                    return;
                }

                Global.DebugMessage("CACHE: Getting checksums for " + addedEntriesCount + " new items in cache with timestamp of " + this.cacheTimestamp + ".", Global.DebugMessageLevel.Info);

                // Flattening and the index map work as in scrub, but only over the new entries.
                var newEntrieschangedMetadataRequests = getChangedMetadataRequests(addedEntries.ToArray(), out List<FMExcelService.ChangedMetadataRequest> uniqueChangedMetadataRequests, out int[] uniqueChangedMetadataRequestsIndices);
                if (newEntrieschangedMetadataRequests == null)
                {
                    Global.DebugMessage("CACHE: Failed to get checksums for any of " + addedEntriesCount + " new items.", Global.DebugMessageLevel.Info);
                    // If checksums cannot be fetched, all new entries are discarded and the
                    // preexisting ones are kept.
                    this.entries = preexistingEntities.ToArray();
                    return;
                }

                var changedMetadataResponse = spi.getFMExcelService().getChangedMetadataChecksums(uniqueChangedMetadataRequests.ToArray());
                if ((changedMetadataResponse == null)
                    || (changedMetadataResponse.response.checksums == null)
                    || (changedMetadataResponse.response.checksums.Length != uniqueChangedMetadataRequests.Count))
                {
                    Global.DebugMessage("CACHE: Failed to get checksums for any of " + addedEntriesCount + " new items.", Global.DebugMessageLevel.Info);
                    this.entries = preexistingEntities.ToArray();
                    return;
                }

                // map new checksums to get back down to all pending requests
                int changedMetadataRequestsCount = newEntrieschangedMetadataRequests.Length;
                var changedMetadataRequestsChecksums = new long[changedMetadataRequestsCount];

                for (int i = 0; i < changedMetadataRequestsCount; i++)
                {
                    // This maps unique checksums back to flattened positions. With indices [0, 1,
                    // 0] and checksums [c1, c2] the result is [c1, c2, c1].
                    changedMetadataRequestsChecksums[i] = changedMetadataResponse.response.checksums[uniqueChangedMetadataRequestsIndices[i]];
                }


                // walk returned checksums to see if any write failures occured
                // server-side if any checksum returns the default value of zero
                // checksum itself
                var validCacheItems = new List<CacheItem>(addedEntriesCount);
                var invalidCacheItems = new List<CacheItem>(addedEntriesCount);
                // This index follows the same flattening order as the new entries, skipping
                // entries without change requests.
                int cacheChecksumIndex = 0;

                for (int i = 0; i < addedEntriesCount; i++)
                {
                    var cacheItem = addedEntries[i];

                    if ((cacheItem.changedMetadataRequests == null)
                        || (cacheItem.changedMetadataRequests.Length == 0))
                    {
                        // As in scrub, new entries with no change requests are dropped and never
                        // written.
                        continue;
                    }

                    bool isCacheItemValid = true;

                    // we need to flatten the array, but the request checksums
                    // correspond to the FMExcelService.ChangedMetadataRequest
                    // itself. if any request has a zero or later request
                    // checksum, the CacheItem must be considered completely
                    // invalid and must be ignored in the write portion of
                    // this operation so the unbaked cache file does not
                    // contain incomplete request data
                    foreach (var cacheChangedMetadataRequest in cacheItem.changedMetadataRequests)
                    {
                        // The checksum is written into every request, even after the item has
                        // become invalid. This keeps the index in step and means invalid items are
                        // not stored anyway.
                        cacheChangedMetadataRequest.checksum = changedMetadataRequestsChecksums[cacheChecksumIndex];

                        if (isCacheItemValid)
                        {
                            if (cacheChangedMetadataRequest.checksum == CacheMetadata.CHANGED_METADATA_CHECKSUMS_INVALID)
                            {
                                isCacheItemValid = false;
                            }
                            else if (cacheChangedMetadataRequest.checksum > this.cacheTimestamp)
                            {
                                isCacheItemValid = false;
                            }
                        }
                        cacheChecksumIndex++;
                    }

                    if (isCacheItemValid)
                    {
                        validCacheItems.Add(cacheItem);
                    }
                    else
                    {
                        invalidCacheItems.Add(cacheItem);
                    }
                }

                Global.DebugMessage("CACHE: Got checksums for " + validCacheItems.Count + " of " + addedEntriesCount + " new cache items.", Global.DebugMessageLevel.Info);
                debugCacheItems(invalidCacheItems, "CACHE: Invalid entries", Global.DebugMessageLevel.Dev);
                debugCacheItems(validCacheItems, "CACHE: Valid entries", Global.DebugMessageLevel.Dev);

                // put the valid cache items back into the set of previously
                // existing cache items, not the added entries that were saved
                // by set earlier, assuming any got saved at all. largely
                // applicable to when the cache had exitsting cache items so
                // some new entries could be added but many more may not have
                // needed new entries because they were serviced from existing
                // cache items
                var combinedCacheItems = new List<CacheItem>(inputCacheItemCount);
                // Preexisting entries go first, then the valid new ones. Invalid new entries are
                // left out, so the server is asked again for them next time.
                combinedCacheItems.AddRange(preexistingEntities);
                combinedCacheItems.AddRange(validCacheItems);
                this.entries = combinedCacheItems.ToArray();
            }
            catch (Exception ex)
            {
                Global.DebugMessage("CACHE: Failed to get checksums for new entries.", Global.DebugMessageLevel.Info);
                Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Info);
                // Any failure drops all entries rather than writing a partial set.
                this.entries = null;
            }
            finally
            {
                performanceTimer.end();
                performanceTimer.display(Global.DebugMessageLevel.Info, 100);
            }
        }

        // Useful diagnostic logging tool when looking at getChangedMetadataChecksums() inputs and results
        private void debugCacheItems(List<CacheItem> cacheItems, string title = null, Global.DebugMessageLevel dbgLevel = Global.DebugMessageLevel.Info)
        {
            if (cacheItems.isNullOrEmpty())
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(title))
            {
                Global.DebugMessage(title, dbgLevel);
            }

            foreach (var cacheItem in cacheItems)
            {
                Global.DebugMessage("   " + cacheItem.methodName, dbgLevel);
                // This assumes the listed items have a change request array. Both callers pass
                // only items that do.
                foreach (var changedMetadataRequest in cacheItem.changedMetadataRequests)
                {
                    Global.DebugMessage("      " + this.getDebugString(changedMetadataRequest), dbgLevel);
                }
            }
        }

        private string getDebugString(FMExcelService.ChangedMetadataRequest changedMetadataRequest)
        {
            var result = string.Empty;

            string requestType = "<unknown>";
            if (changedMetadataRequest is FMExcelService.VCubeChangedMetadataRequest)
            {
                requestType = "VCubeChangedMetadataRequest";
            }
            else if (changedMetadataRequest is FMExcelService.HierarchyChangedMetadataRequest)
            {
                requestType = "HierarchyChangedMetadataRequest";
            }
            result += "type:" + requestType;

            result += " changeType:" + changedMetadataRequest.changeType;
            // The numeric change types map to fixed labels here, for logging only.
            if (changedMetadataRequest.changeType == 4)
            {
                result += "(cubes)";
            }
            else if (changedMetadataRequest.changeType == 1)
            {
                result += "(hierarchy basic)";
            }
            else if (changedMetadataRequest.changeType == 5)
            {
                result += "(hierarchy member account details)";
            }
            else if (changedMetadataRequest.changeType == 3)
            {
                result += "(hierarchy member labels)";
            }
            else if (changedMetadataRequest.changeType == 2)
            {
                result += "(hierarchy member relationships)";
            }
            else if (changedMetadataRequest.changeType == 0)
            {
                result += "(none)";
            }
            else
            {
                result += "(<unknown>)";
            }

            // The "(vcubeID)" label is added for every request type.
            result += " objectID:" + changedMetadataRequest.objectID + "(vcubeID)";

            if (changedMetadataRequest is FMExcelService.HierarchyChangedMetadataRequest)
            {
                result += " dimensionTypeID:" + ((FMExcelService.HierarchyChangedMetadataRequest)changedMetadataRequest).dimensionTypeID;
            }

            result += " checksum:" + changedMetadataRequest.checksum;

            return result;
        }

        // uniquely represent a changedMetadataRequest as a string by
        // serializing it since each class impelmentation members are likely
        // defined in the same order -- generating unique string encoding is
        // more convenient to work with as its a code bloat risk to write a
        // native object comparator
        private static string getChangedMetadataRequestKey(FMExcelService.ChangedMetadataRequest changedRequest)
        {
            // Null and unknown request types all get the empty key. They are all merged into one
            // unique request during deduplication.
            if (changedRequest == null)
            {
                return string.Empty;
            }

            if (changedRequest is FMExcelService.VCubeChangedMetadataRequest)
            {
                return ((FMExcelService.VCubeChangedMetadataRequest)changedRequest).toXML(true);
            }

            if (changedRequest is FMExcelService.HierarchyChangedMetadataRequest)
            {
                return ((FMExcelService.HierarchyChangedMetadataRequest)changedRequest).toXML(true);
            }

            return string.Empty;
        }

        // translation of getChangedMetadataRequests[] as an array of provenance
        // server responses to a flattened array of relevant change requests.
        //
        // we need to essentially 'flatten' entries for the fmexcelservice calls
        //
        // also, build mapping of the change requests back into an array
        // encompassing all unique change requests, maping a request into
        // cacheEntries[x].getChangedMetadataRequests[1,2,..,n] into an index
        // that corresponds to the new subarray of just the change requests
        // generated via serialization of the request to obtain a key
        private static FMExcelService.ChangedMetadataRequest[] getChangedMetadataRequests(CacheItem[] entries
                                                                                                             , out List<FMExcelService.ChangedMetadataRequest> uniqueChangedRequests
                                                                                                             , out int[] uniqueChangedRequestsIndices)
        {
            uniqueChangedRequests = new List<FMExcelService.ChangedMetadataRequest>();
            uniqueChangedRequestsIndices = new int[] { };

            // A null return is how callers tell "no entries" from "entries without change
            // requests", which returns an empty array.
            if (entries.isNullOrEmpty())
            {
                return null;
            }

            var cacheChangeRequests = new List<FMExcelService.ChangedMetadataRequest>();

            // count all change requests and store off the total
            foreach (var cacheEntry in entries)
            {
                if ((cacheEntry.changedMetadataRequests == null)
                    || (cacheEntry.changedMetadataRequests.Length == 0))
                {
                    continue;
                }
                cacheChangeRequests.AddRange(cacheEntry.changedMetadataRequests);
            }

            // shortcut profile optimizations for returning all change requests
            // in the simple case that there are no duplicates
            var cacheAllChangeRequests = cacheChangeRequests.ToArray();
            int cacheChangeRequestCount = cacheAllChangeRequests.Length;

            if (cacheChangeRequestCount <= 0)
            {
                // The unique list and the index map stay empty here. The server call is then made
                // with no requests and is used only to get a timestamp.
                return cacheAllChangeRequests;
            }


            // generate individual change requests that are unique to return
            // from getChangedMetadataChecksums() in a single server round-trip
            uniqueChangedRequests = new List<FMExcelService.ChangedMetadataRequest>(cacheChangeRequestCount);

            // directly write flattened version of total collection of change
            // requests into this array because we know the size -- then we can
            // directly address the subarray where the cache entry's change
            // requests are stored so that the server responses / checksums are
            // mapped back into a per-cache-entry context
            uniqueChangedRequestsIndices = new int[cacheChangeRequestCount];

            // we have to re-aggregate these later while we iterate through them
            // in order to correspond to unique change requests and so we can do
            // key lookups to check for uniqueness
            var cacheChangeRequestsDictionary = new Dictionary<string, int>(cacheChangeRequestCount);
            int uniqueChangedRequestIndex = 0;

            for (int i = 0; i < cacheChangeRequestCount; i++)
            {
                var cacheChangeRequest = cacheAllChangeRequests[i];
                var cacheChangeRequestKey = getChangedMetadataRequestKey(cacheChangeRequest);

                // check for an already-cached request with the key. its more
                // efficient to combine all change requests into a hash and
                // generate a subarray because we want to both generate a subset
                // array AND control how multiple requests map into a single
                // request, and dictionary key hashing is more convenient to
                // do here than in other apis
                if (cacheChangeRequestsDictionary.TryGetValue(cacheChangeRequestKey, out int cacheChangeRequestIndex))
                {
                    // Here the position reuses the index of the first equal request, and that
                    // request is not sent again.
                    uniqueChangedRequestsIndices[i] = cacheChangeRequestIndex;
                }
                else
                {
                    uniqueChangedRequests.Add(cacheChangeRequest);
                    uniqueChangedRequestsIndices[i] = uniqueChangedRequestIndex;
                    cacheChangeRequestsDictionary.Add(cacheChangeRequestKey, uniqueChangedRequestIndex);
                    uniqueChangedRequestIndex++;
                }
            }

            // some elements were automatically deduplicated, alert tine cache
            // logs; we could reason this out from browsing the getMembers
            // member (local) depth requests made to the server
            if (uniqueChangedRequests.Count != cacheChangeRequestCount)
            {
                Global.DebugMessage("CACHE: " + cacheChangeRequestCount + " original change requests trimmed down to " + uniqueChangedRequests.Count + " unique requests.", Global.DebugMessageLevel.Info);
            }

            // complete
            return cacheAllChangeRequests;
        }


        // this is called in the get/OnlyCache flow to do work to validate the
        // correctness of the cache when the API calls are wired up to still
        // make calls to Server, but prefer to return what is in the cache
        internal static void cacheServerMatchCheck<T>(T[] cacheResponse, T[] serverResponse) where T : class, new()
        {
            // A null and an empty array count as the same result, so only a mismatch between empty
            // and non-empty is reported.
            var cacheResponseNullOrEmpty = cacheResponse.isNullOrEmpty();
            var serverResponseNullOrEmpty = serverResponse.isNullOrEmpty();
            bool matching = (cacheResponseNullOrEmpty == serverResponseNullOrEmpty);

            if (!cacheResponseNullOrEmpty && !serverResponseNullOrEmpty)
            {
                var serializedCacheResponse = string.Empty;
                foreach (var item in cacheResponse)
                {
                    // The arrays are compared as concatenated XML, so the same items in a
                    // different order count as a mismatch.
                    serializedCacheResponse += item.toXML(false);
                }

                var serializedServerResponse = string.Empty;
                foreach (var item in serverResponse)
                {
                    serializedServerResponse += item.toXML(false);
                }

                matching = (serializedCacheResponse == serializedServerResponse);
                if (!matching)
                {
                    Global.DebugMessage("CACHE: Cache response XML:", Global.DebugMessageLevel.Info);
                    Global.DebugMessage(serializedCacheResponse, Global.DebugMessageLevel.Info);

                    Global.DebugMessage("CACHE: Server response XML:", Global.DebugMessageLevel.Info);
                    Global.DebugMessage(serializedServerResponse, Global.DebugMessageLevel.Info);
                }
            }

            // This only logs. Neither the cache nor the response is changed whether or not they
            // match.
            Global.DebugMessage("CACHE: Cache and server results do " + (matching ? "" : "NOT ") + "match.", Global.DebugMessageLevel.Info);
            if (!matching)
            {
                Global.DebugMessage("CACHE: Some failures to match can be false positives due to server returning different order, like for getAllResultIDOs().", Global.DebugMessageLevel.Info);
            }
        }
    }

}
