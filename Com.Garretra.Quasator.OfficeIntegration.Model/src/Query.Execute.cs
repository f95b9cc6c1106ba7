/*
 * Runs a query for the Query class, then brings its row and column query chunks in line with the
 * result. It also holds helpers for matching tuples, locating crossings, sorting and reading
 * display values. execute reapplies chunk changes left by earlier runs, validates the active
 * filter and rank, and picks one of two fetch paths: BaseQuery.execute over single-dimension axes,
 * or an MDX string sent through getODCS().executeQuery. While caching stays enabled, the
 * QueryCache supplies what it already holds of the requested slice, only the rest is fetched, and
 * the merged slice is shrunk back to the request. Returned axis descriptors then either replace
 * the filtered or ranked chunk or prune the other chunks through positional identifier maps, and
 * the slice is kept in _previousResult for sort, which reorders the chunk opposite the sort
 * measure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        /// <summary>
        /// Each call bumps _queryCookie, plans and runs the fetch from the current chunks, filter,
        /// rank and options, and returns the displayed slice. Along the way it overwrites
        /// _previousResult, _cubeSDAs, the filtered and ranked chunk fields and the diagnostics
        /// strings, and clears the sorted chunk's displayed order.
        /// </summary>
        public QuerySlice execute(bool allowQueryCaching = true)
        {
            //increment the query cookie
            _queryCookie++;

            //initialize query results
            QueryResult cubeQueryResult = null;
            QueryResult odcsQueryResult = null;
            // Diagnostics start empty on every call. The option-building catch, both fetch paths
            // and the MDX catch then append to them or overwrite them.
            _diagnosticsString = "";
            SingleDimAxis[] resultSDAs;

            long startTicks = 0;
            long endTicks = 0;
            object queryEventInterface = null;
            try
            { 
                // Chunks changed by the previous run are gathered once each and handed to
                // updateQueryChunks before the new query is planned. These are the filtered and
                // ranked chunks, plus any row or column chunk flagged isChunkQueryFiltered by the
                // axis reconciliation at the end of this method.
                List<QueryChunk> qcs = new List<QueryChunk>();
                
                if (_filteredQueryChunk != null)
                {
                    qcs.Add(_filteredQueryChunk);
                }
                // The identity check keeps one chunk from being listed twice when the filter and
                // the rank sit on the same axis.
                if (_rankedQueryChunk != null && _rankedQueryChunk != _filteredQueryChunk)
                {
                    qcs.Add(_rankedQueryChunk);
                }
                if (rowQueryChunk.isChunkQueryFiltered && !qcs.Contains(rowQueryChunk))
                {
                    qcs.Add(rowQueryChunk);
                }
                if (columnQueryChunk.isChunkQueryFiltered && !qcs.Contains(columnQueryChunk))
                {
                    qcs.Add(columnQueryChunk);
                }
                if (qcs.Count > 0)
                {
                    updateQueryChunks(qcs.ToArray(), true);
                }
                
                // If the query results are coming from a previous sort, remove the sort and refresh the page order in the query chunk.
                if (_sortedQueryChunk != null) _sortedQueryChunk.setDisplayedOrder(null); 
                
                // Called after the chunk updates above, and again at the end of the method
                // whenever the returned axes replaced or pruned a chunk.
                getPerQueryTHMs();

                // validate reports the chunk the filter is defined on, and the opposite axis
                // becomes _filteredQueryChunk. For example, if validate reports the column chunk,
                // the row chunk is stored. A filter that fails validation clears
                // _filteredQueryChunk but leaves activeFilter set.
                FilterQuerySliceTransform fqst = new FilterQuerySliceTransform(this, activeFilter);
                QueryChunk innerFilterQueryChunk;
                Boolean bFilter = fqst.validate(out innerFilterQueryChunk);
                if (bFilter)
                    _filteredQueryChunk = getOppositeAxisQueryChunk(innerFilterQueryChunk);
                else
                    _filteredQueryChunk = null;

                // The rank mirrors the filter: the opposite chunk becomes _rankedQueryChunk and
                // records where the order-by dimension sits among its hierarchies. Unlike the
                // filter, a rank that fails validation also clears activeRank.
                RankQuerySliceTransform rqst = new RankQuerySliceTransform(this, activeRank);
                QueryChunk innerRankedQueryChunk;
                Boolean bRank = rqst.validate(out innerRankedQueryChunk);
                if (bRank)
		        {
                    _rankedQueryChunk = getOppositeAxisQueryChunk(innerRankedQueryChunk);
                    int nature_egg = _rankedQueryChunk.getHierarchyIndex(activeRank.orderByDimensionTypeCode);
                    _rankedQueryChunk.rankOrderByHierarchyIndex = nature_egg;
                }
                else
                {
                    activeRank = null;
                    _rankedQueryChunk = null;
                }
                bool resultSlicerFound = false;
                try
                {
                    // preQueryExecute's return value is held for the finally block. Failures in
                    // either hook are only traced, so they never abort the query.
                    if (_QueryEventInterface != null)
                    {
                        queryEventInterface = _QueryEventInterface.preQueryExecute();
                    }
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, "", Global.DebugMessageLevel.Error);
                }

                // useODCSOnly leads to BaseQuery.execute over single-dimension axes, and
                // useCubeOnly leads to an MDX string sent through getODCS().executeQuery. The
                // defaults pick the MDX path.
                bool useODCSOnly = false;
                bool useCubeOnly = true;

                _cubeSDAs = null;
                string odcsMDX = null;
                // Stays UnknownProductState when there is no server provider. The protection and
                // visibility map-creation states steer the choice below toward the BaseQuery path.
                ProductState productState = ProductState.UnknownProductState;
                if (serverProvider != null)
                {
                    productState = serverProvider.getProductState();
                }

                bool isRestrictedNaNOrZeroFiltering = false;
                bool hasRestrictedColumnNaNOrZeroFiltering = false;
                bool hasRestrictedRowNaNOrZeroFiltering = false;
                int[] zeroFilteringAxesIdxsArray = null;
                int[] NaNFilteringAxesIdxsArray = null;
                //prepare all info related to individual filter
                if (tableInformationInterface != null)
                {
                    bool bNaNRows;
                    bool bNaNColumns;
                    bool bZeroRows;
                    bool bZeroColumns;
                    // Individual zero/NaN suppression becomes per-axis flags, which decide below
                    // whether caching or column subsetting is possible. It also becomes index
                    // arrays for the query options, with rows as index 1 and columns as index 0.
                    tableInformationInterface.getIndivdualFilterValues(out bNaNRows, out bNaNColumns, out bZeroRows, out bZeroColumns);
                    if (bZeroColumns || bNaNColumns)
                    {
                        hasRestrictedColumnNaNOrZeroFiltering = true;
                    }
                    if (bZeroRows || bNaNRows)
                    {
                        hasRestrictedRowNaNOrZeroFiltering = true;
                    }

                    // Example: NaN suppression on rows and zero suppression on columns give {1}
                    // for the NaN array and {0} for the zero array. With no suppression both stay
                    // null, and isRestrictedNaNOrZeroFiltering below is false.
                    NaNFilteringAxesIdxsArray = getFilterZeroNANAxesValues(bNaNRows, bNaNColumns, bZeroRows, bZeroColumns, true);
                    zeroFilteringAxesIdxsArray = getFilterZeroNANAxesValues(bNaNRows, bNaNColumns, bZeroRows, bZeroColumns, false);
                }

                isRestrictedNaNOrZeroFiltering = (zeroFilteringAxesIdxsArray != null || NaNFilteringAxesIdxsArray != null);
                // Caching starts as requested and from here on can only be switched off. Each case
                // that switches it off fetches the whole slice instead of a cached remainder.
                bool bTablecubeQueryAlwaysAllowCaching = allowQueryCaching;
                bool bHasPaginationChange = false;
                // determine what server to query
                if (serverProvider.isOffline())
                {
                    // Offline always takes the BaseQuery path and keeps the caching flag as passed
                    // in.
                    useCubeOnly = false;
                    useODCSOnly = true;
                }
                else
                {
                    // The checks run in priority order, so the first match wins. Not querying, or
                    // having a supplemental data provider, takes the BaseQuery path without
                    // caching. Map creation takes it with caching untouched. An active filter or
                    // rank takes the MDX path without caching. Zero/NaN suppression and the plain
                    // case take the MDX path with caching as requested.
                    if (!isDoingQuery())
                    {
                        useCubeOnly = false;
                        useODCSOnly = true;
                        bTablecubeQueryAlwaysAllowCaching = false;
                    }
                    else if (supplementalDataProviderInterface != null)
                    {
                        useCubeOnly = false;
                        useODCSOnly = true;
                        bTablecubeQueryAlwaysAllowCaching = false;
                    }
                    else if (productState == ProductState.ProtectionMapCreation || productState == ProductState.VisibilityMapCreation)
                    {
                        useCubeOnly = false;
                        useODCSOnly = true;
                    }
                    else if (bFilter)
                    {
                        useCubeOnly = true;
                        useODCSOnly = false;
                        bTablecubeQueryAlwaysAllowCaching = false;

                        Global.DebugMessage("Not attempting partial query because a data filter is active.", Global.DebugMessageLevel.Info);
                    }
                    else if (bRank)
                    {
                        useCubeOnly = true;
                        useODCSOnly = false;
                        bTablecubeQueryAlwaysAllowCaching = false;

                        Global.DebugMessage("Not attempting partial query because a rank is active.", Global.DebugMessageLevel.Info);
                    }
                    else if (isRestrictedNaNOrZeroFiltering)
                    {
                        useCubeOnly = true;
                        useODCSOnly = false;
                    }
                    else
                    {
                        useCubeOnly = true;
                        useODCSOnly = false;
                    }
                }

                //determining whether or not visibility rule filtering is done pre- or post-query
                bool visibilityRuleFilteringPreQuery = false;
                if (tableInformationInterface != null)
                {
                    // When visibility rules run before the query, cellVisibilityApplied below is
                    // false. Column visibility then no longer blocks a partial query.
                    visibilityRuleFilteringPreQuery = tableInformationInterface.isPreQueryVisibilityRuleFiltering();
                }

                //determine whether or not data filter is impacted when visibility rules try to filter out a column
                bool allowColumnSubsetting = true;
                // Only matters while caching survives. Column visibility filtering done after the
                // query, or zero/NaN suppression on columns, turns caching off. The row-side
                // equivalents keep caching but pass allowColumnSubsetting as false to
                // QueryCache.get. Row visibility counts whether rules run before or after the
                // query.
                if (bTablecubeQueryAlwaysAllowCaching)
                {
                    // when visibility rules are applied to columns,
                    // always do a full query instead of partial query because column id can be an indicator in same column but different slicer members
                    bool isVisibilityFilterOnFullQRegion =  !visibilityRuleFilteringPreQuery && tableInformationInterface != null && tableInformationInterface.anyVisibilityRulesImpactQueryChunk(columnQueryChunk);
                    bool isVisibilityFilterOnFullQRows = tableInformationInterface != null && tableInformationInterface.anyVisibilityRulesImpactQueryChunk(rowQueryChunk);

                    if (isVisibilityFilterOnFullQRegion || hasRestrictedColumnNaNOrZeroFiltering)
                    {
                        bTablecubeQueryAlwaysAllowCaching = false;
                        if (isVisibilityFilterOnFullQRegion)
                        {
                            Global.DebugMessage("Not attempting partial query because visibility rule filtering impacts one or more columns and the filtering is being done server-side.", Global.DebugMessageLevel.Info);
                        }
                        else
                        {
                            Global.DebugMessage("Not attempting partial query because zero/NaN filtering is active on the columns.", Global.DebugMessageLevel.Info);
                        }
                    }
                    else if (isVisibilityFilterOnFullQRows || hasRestrictedRowNaNOrZeroFiltering)
                    {
                        allowColumnSubsetting = false;
                        Global.DebugMessage("Attempting partial query without column subsetting because filtering impacts one or more rows.", Global.DebugMessageLevel.Info);
                    }
                }

                // These carry the cache plan: the requested slice, the part still missing from the
                // cache, and the bitmask the cache reports. A null missing part means everything
                // is cached. The bitmask is handed back to the cache when the final slice is
                // assembled.
                SliceDescriptor sliceDescriptorRequested = null;
                SliceDescriptor uncachedSD = null;
                int[] zeroOrNaNFilteringBITMASK = null;
                // Set by getExcelQueryOptions. When true, the server log attached to the MDX
                // result is written to the debug output.
                bool zeroAndNaNCaseJustOneHierarchy = false;

                // Starts as default options, so a failure while building them still leaves an
                // object for the cache key and the MDX request. Such a failure is only recorded in
                // diagnostics and the debug log.
                ExcelQueryOptions eqo = new ExcelQueryOptions();
                try
                {   
                    string cellVisibilityInfo = null;
                    int visRuleBitMask = 0;
                    int formId = -1;
                    int formSetId = -1;
                    bool includeReadOnlyIndicator = false;

                    if (tableInformationInterface != null)
                    {                        
                        cellVisibilityInfo = tableInformationInterface.getFilterMemberCombinationsString();
                        visRuleBitMask = tableInformationInterface.getQueryVisibilityRulesBitMask();
                    }

                    // Form and form set ids stay -1 when the provider returns no TPI.
                    TargetProviderInterface tpi = serverProvider.getTPI();
                    if (tpi != null)
                    {
                        formId = tpi.getFormId();
                        formSetId = tpi.getFormSetId();
                    }

                    eqo = serverProvider.getExcelQueryOptions(out zeroAndNaNCaseJustOneHierarchy, true, getQueryCellTypeOverride(), cellVisibilityInfo, visRuleBitMask, formId, formSetId, includeReadOnlyIndicator);
                    // Roll-up formula info is requested per consumer, separately for non-time and
                    // time writable roll-ups. The zero/NaN arrays computed above are passed as the
                    // axes whose zero or NaN cells are ignored.
                    eqo.returnCellTypesRollupFormulaInfo = _cubeProvider.isQueryConsumerNonTimeWritableRollUps(this);
                    eqo.returnCellTypesTimeRollupFormulaInfo = _cubeProvider.isQueryConsumerTimeWritableRollUps(this);
                    eqo.ignoreZeroAxisIdxs = zeroFilteringAxesIdxsArray;
                    eqo.ignoreNaNAxisIdxs = NaNFilteringAxesIdxsArray;
                    eqo.cellVisibilityApplied = !visibilityRuleFilteringPreQuery;
                }
                catch (Exception ex1)
                {
                    _diagnosticsString = _diagnosticsString + Constants.CRLF + ex1.Message + Constants.CRLF;
                    Global.DebugMessage("MDX query failed with " + ex1.Message + " at\r\n" + ex1.StackTrace + ".", Global.DebugMessageLevel.Error);
                    odcsQueryResult = null;
                }
                
                QuerySlice finalSlice = null;
                if (bTablecubeQueryAlwaysAllowCaching)
                {
                    // getSliceDescriptor(null) describes the whole requested slice. The cache
                    // lookup key combines the query options with the versions the slice depends
                    // on, and the cache returned by QueryCache.get replaces the queryCache field.
                    sliceDescriptorRequested = getSliceDescriptor(null);

                    //determine the version dependencies for this query slice
                    List<IVersion> dependentVersions = new List<IVersion>();
                    if (tableInformationInterface != null)
                    {
                        dependentVersions = tableInformationInterface.getVersionDependenciesForQuerySlice();
                    }

                    QueryCache.QueryDescriptor queryDescriptor = new QueryCache.QueryDescriptor(eqo, dependentVersions);
                    //go get the query cache
                    queryCache = QueryCache.get(queryCache, queryDescriptor, sliceDescriptorRequested, allowColumnSubsetting);
                    //determine the uncached slice descriptor
                    //if null, no need to do any query, just return the cached result.
                    uncachedSD = queryCache.getUncachedSliceDescriptor(sliceDescriptorRequested, out zeroOrNaNFilteringBITMASK);
                    // A fully cached request skips both fetch paths. The slice is then only shrunk
                    // to the request further down.
                    if (uncachedSD == null)
                    {
                        //no more query required, return entire results
                        finalSlice = queryCache.getQuerySlice(null, null, null, sliceDescriptorRequested, this); 
                    }
                }

                // Axis descriptors of the fetched result, with index 0 for the column chunk and 1
                // for the row chunk, as the reconciliation loop reads them. Null when nothing was
                // fetched or the slice turns out empty.
                AxisDescriptor[] resultODs = null;
                if (finalSlice == null)
                {
                    // The two fetch paths are compared by estimated cost only when a pagination
                    // change is flagged and the server is not applying cell visibility. Otherwise
                    // the flags chosen above stand.
                    if (bHasPaginationChange && !eqo.cellVisibilityApplied)
                    {
                        // estimate the costs.. 
                        int cubeCost = int.MaxValue;
                        try
                        {
                            // The single-dimension axes are kept in _cubeSDAs so the BaseQuery
                            // path below can reuse them; the munged copy only feeds the estimate.
                            // Under caching, the MDX covers just the uncached part of the slice.
                            _cubeSDAs = getSingleDimAxes(false);
                            SingleDimAxis[] mungedSDAs = BaseQuery.mungeSingleDimAxes(serverProvider, cube, _cubeSDAs, this);
                            MDXGenerator.MDXBundle bundle;
                            if (bTablecubeQueryAlwaysAllowCaching)
                            {
                                odcsMDX = MDXGenerator.generateMDXString(this, out bundle, uncachedSD, true);
                            }
                            else
                            {
                                odcsMDX = MDXGenerator.generateMDXString(this, out bundle, null, true);
                            }
                            _diagnosticsODCSMDXString = odcsMDX;

                            // Cube query request response
                            int cubeRequestBytesEstimation = -1; 
                            int cubeResponseValuesEstimation = -1; 
                            if (mungedSDAs != null && mungedSDAs.Length > 0)
                            {
                                // The BaseQuery request is fixed byte amounts plus 16 bytes per
                                // member id, and its response is the product of member counts.
                                // Example: axes with 3 and 4 members give 31+133 + (20+249+72+48)
                                // + (20+249+72+64) + 85 = 1043 bytes and 3*4 = 12 values. An axis
                                // without member ids adds only its fixed 20 and 249 bytes.
                                cubeRequestBytesEstimation = 31;
                                cubeRequestBytesEstimation += 133;

                                cubeResponseValuesEstimation = 1;

                                foreach (SingleDimAxis sda in mungedSDAs)
                                {
                                    //overhead
                                    cubeRequestBytesEstimation += 20;
                                    cubeRequestBytesEstimation += 249;
                                    int[] memberIds = sda.getMemberIDs();
                                    if (memberIds != null && memberIds.Length > 0)
                                    {
                                        cubeRequestBytesEstimation += 72;
                                        int memberIdCount = memberIds.Length;
                                        cubeRequestBytesEstimation += (int)(memberIdCount * 16);
                                        cubeResponseValuesEstimation *= memberIdCount;
                                    }
                                }
                                cubeRequestBytesEstimation += 85;
                            }

                            // Both estimates stay -1 when there are no munged axes. That skips the
                            // comparison and keeps the earlier choice.
                            if (cubeRequestBytesEstimation != -1 && cubeResponseValuesEstimation != -1)
                            {
                                // Odcs query request response
                                int odcsRequestBytesEstimation = -1;
                                int odcsResponseValuesEstimation = -1;
                                // The MDX request is 33 bytes plus the MDX length, and its
                                // response is server tuple rows times columns. A bundle missing
                                // either tuple axis leaves the estimate at -1, and the earlier
                                // choice stands.
                                if (!string.IsNullOrEmpty(odcsMDX) && bundle != null)
                                {
                                    int rowsLength = 0;
                                    if(bundle.serverTupleRow != null)
                                    {
                                        rowsLength = bundle.serverTupleRow.Length;
                                    }
                                    int colLength = 0;
                                    if (bundle.serverTupleColumn != null)
                                    { 
                                        colLength = bundle.serverTupleColumn.Length;
                                    }
                                    if (rowsLength > 0 && colLength > 0)
                                    {
                                        odcsRequestBytesEstimation = 33;
                                        odcsRequestBytesEstimation += odcsMDX.Length;
                                        odcsResponseValuesEstimation = (rowsLength * colLength);
                                    }
                                }

                                if (odcsRequestBytesEstimation != -1 && odcsResponseValuesEstimation != -1)
                                {
                                    // Requests and responses are compared separately: the smaller
                                    // side wins, with the larger divided by the smaller as its
                                    // ratio, and the bigger ratio decides. Example: requests 1043
                                    // versus 533 favour MDX at about 1.96, and responses 12 versus
                                    // 12 favour MDX at 1. The request metric decides, so
                                    // useCubeOnly becomes true. Ties go to MDX.
                                    bool bMDXRequestWinner;
                                    float fRatioRequest;
                                    if (odcsRequestBytesEstimation > cubeRequestBytesEstimation)
                                    {
                                        bMDXRequestWinner = false;
                                        fRatioRequest = ((float)odcsRequestBytesEstimation / (float)cubeRequestBytesEstimation);
                                    }
                                    else
                                    {
                                        bMDXRequestWinner = true;
                                        fRatioRequest = ((float)cubeRequestBytesEstimation / (float)odcsRequestBytesEstimation);
                                    }

                                    bool bMDXResponseWinner;
                                    float fRatioResponse;
                                    if (odcsResponseValuesEstimation > cubeResponseValuesEstimation)
                                    {
                                        bMDXResponseWinner = false;
                                        fRatioResponse = ((float)odcsResponseValuesEstimation / (float)cubeResponseValuesEstimation);
                                    }
                                    else
                                    {
                                        bMDXResponseWinner = true;
                                        fRatioResponse = ((float)cubeResponseValuesEstimation / (float)odcsResponseValuesEstimation);
                                    }


                                    if (fRatioRequest > fRatioResponse)
                                    {
                                        useCubeOnly = bMDXRequestWinner;
                                    }
                                    else
                                    {
                                        useCubeOnly = bMDXResponseWinner;
                                    }
                                    useODCSOnly = !useCubeOnly;
                                    if (useCubeOnly)
                                    {
                                        if (odcsRequestBytesEstimation > cubeCost)
                                        {
                                            useODCSOnly = true;
                                            useCubeOnly = false;
                                        }
                                    }

                                    Global.DebugMessage("Performance evaluation of MDX and Cube queries:", Global.DebugMessageLevel.Info);
                                    Global.DebugMessage("   -> Cube: request=" + cubeRequestBytesEstimation + " bytes, response=" + cubeResponseValuesEstimation + " values.", Global.DebugMessageLevel.Info);
                                    Global.DebugMessage("   -> MDX: request=" + odcsRequestBytesEstimation + " bytes, response=" +  odcsResponseValuesEstimation + " values.", Global.DebugMessageLevel.Info);
                                    Global.DebugMessage("   -> Ratios: request=" + fRatioRequest +" ("+ (bMDXRequestWinner?"MDX":"Cube")+ " winner), response=" + fRatioResponse+ " ("+(bMDXResponseWinner?"MDX":"Cube")+" winner).", Global.DebugMessageLevel.Info);
                                    Global.DebugMessage("   ---> A "+(useODCSOnly?"Cube":"MDX") + " query will be performed.", Global.DebugMessageLevel.Info);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.DebugMessage(ex.Message, Global.DebugMessageLevel.Info);
                            // When this exception left no MDX string while the MDX path was
                            // chosen, the BaseQuery path is taken instead.
                            if (useCubeOnly && odcsMDX == null)
                            {
                                Global.DebugMessage("Ran out of memory forming MDX string, defaulting to Cube query!", Global.DebugMessageLevel.Info);
                                useCubeOnly = false;
                                useODCSOnly = true;
                            }
                        }
                        // Global.bTableCubeQuery asks for both paths. The MDX one is dropped again
                        // when there is no MDX string or its length exceeds cubeCost.
                        if (Global.bTableCubeQuery)
                        {
                            useODCSOnly = true;
                            useCubeOnly = true;
                            if (odcsMDX == null)
                            {
                                Global.DebugMessage("MDX STRING WAS NULL!", Global.DebugMessageLevel.Info);
                                useCubeOnly = false;
                            }
                            else if (odcsMDX.Length > cubeCost)
                            {
                                Global.DebugMessage("MDX STRING WAS "+ odcsMDX.Length+"!  NO WAY WE'RE DOING THAT!", Global.DebugMessageLevel.Info);
                                useCubeOnly = false;
                            }
                        }
                    }

                    if (useODCSOnly)
                    {
                        // noQuery supplies the result when no query is to be made or a protection
                        // or visibility map is being built.
                        if (!isDoingQuery() || productState == ProductState.ProtectionMapCreation || productState == ProductState.VisibilityMapCreation)
                        {
                            cubeQueryResult = noQuery();
                        }
                        else
                        {
                            startTicks = DateTime.Now.Ticks;
                            // Reuses the axes built during cost estimation when there are any.
                            if (_cubeSDAs == null)
                            {
                                _cubeSDAs = getSingleDimAxes(false);
                            }
                            cubeQueryResult = BaseQuery.execute(serverProvider, cube, _cubeSDAs, out resultSDAs, out _diagnosticsString, out _diagnosticsODCSQueryHistoryString, this, true, _cubeProvider.isQueryConsumerNonTimeWritableRollUps(this), _cubeProvider.isQueryConsumerTimeWritableRollUps(this), supplementalDataProviderInterface, false);
                            endTicks = DateTime.Now.Ticks;
                            // A null result is replaced by fakeQuery and caching is turned off.
                            // The faked result is then neither merged into the cache nor shrunk
                            // against it.
                            if (cubeQueryResult == null)
                            {
                                //faking query
                                cubeQueryResult = fakeQuery();
                                bTablecubeQueryAlwaysAllowCaching = false;
                            }
                            else
                            {
                                // The BaseQuery result is reshaped to the row and column tuple
                                // counts the chunks have right now.
                                int finalRowsCount = rowQueryChunk.numTuples;
                                int finalColumnsCount = columnQueryChunk.numTuples;
                                cubeQueryResult = toSliceQueryResult(cubeQueryResult, resultSDAs, finalRowsCount, finalColumnsCount);
                            }
                        }
                    }
                    if (useCubeOnly)
                    {                       
                        // The MDX string is built here only when estimation did not already build
                        // it. Under caching it covers just the uncached slice.
                        if (odcsMDX == null)
                        {
                            if (bTablecubeQueryAlwaysAllowCaching)
                            {
                                odcsMDX = MDXGenerator.generateMDXString(this, uncachedSD, true);
                            }
                            else
                            {
                                odcsMDX = MDXGenerator.generateMDXString(this, null, true);
                            }
                            _diagnosticsODCSMDXString = odcsMDX;
                        }

                        string loggedMDX = odcsMDX;
                        // Except at DebugLevel 3, the logged MDX is cut to 5000 characters. A
                        // 12000-character statement logs its first 5000, and the next line still
                        // reports 12000.
                        if (Global.getConfigSetting("DebugLevel") != "3")
                        {
                            loggedMDX = odcsMDX.Length > 5000 ? odcsMDX.Substring(0, 5000) : odcsMDX;
                        }
                        Global.DebugMessage(loggedMDX, Global.DebugMessageLevel.Info);
                        Global.DebugMessage("Above MDX statement is " + odcsMDX.Length + " characters long.", Global.DebugMessageLevel.Info);
                        
                        bool executeBoolResult = false;
                        try
                        {                            
                            startTicks = DateTime.Now.Ticks;

                            executeQueryRequest eqr = new executeQueryRequest();
                            eqr.mdx = odcsMDX;
                            eqr.options = eqo;

                            // The MDX result is marked column-major. An effectively empty result
                            // is remembered and flagged empty after the try block, once a null
                            // result has been ruled out.
                            odcsQueryResult = serverProvider.getODCS().executeQuery(eqr).queryResult;
                            if (odcsQueryResult != null)
                            {
                                odcsQueryResult.isColumnMajor = true;
                            }

                            if (odcsQueryResult != null && isEmptyQueryResult(odcsQueryResult))
                            {
                                executeBoolResult = true;
                            }

                            // a missing values array is replaced by an empty one
                            if (odcsQueryResult.values.isNullOrEmpty())
                            {
                                odcsQueryResult.values = new double[0];
                            }

                            if (odcsQueryResult != null)
                            {
                                Global.DebugMessage("MDX query's field lengths: knownCellTypes=" + odcsQueryResult.knownCellTypes.Length + " chars, compressedKnownCellTypesIndices=" + (odcsQueryResult.compressedKnownCellTypesIndices !=null?odcsQueryResult.compressedKnownCellTypesIndices.Length+" chars":"<null>") + ", errorCodes=" + odcsQueryResult.errorCodes.Length + " chars, compressedValuesIndices=" + (odcsQueryResult.compressedValuesIndices !=null?odcsQueryResult.compressedValuesIndices.Length+" chars":"<null>") + ", values=" + odcsQueryResult.values.Length + " doubles.", Global.DebugMessageLevel.Info);
                            }

                            // The server log is written only when getExcelQueryOptions reported
                            // the single-hierarchy zero/NaN case.
                            if (zeroAndNaNCaseJustOneHierarchy)
                            {
                                if (odcsQueryResult != null && odcsQueryResult.log != null)
                                {
                                    Global.DebugMessage(odcsQueryResult.log, Global.DebugMessageLevel.Info);
                                }
                                else
                                {
                                    Global.DebugMessage("ODCS log information was null.", Global.DebugMessageLevel.Info);
                                }
                            }

                            endTicks = DateTime.Now.Ticks;

                            // Diagnostics gain a dump of the result and its server-side timing,
                            // then the span measured between the ticks.
                            if (odcsQueryResult != null)
                            {
                                _diagnosticsString = _diagnosticsString + Constants.CRLF + BaseQuery.dumpORS(odcsQueryResult, true);
                                _diagnosticsString = _diagnosticsString + Constants.CRLF + BaseQuery.dumpTime(odcsQueryResult) + Constants.CRLF;
                            }
                            _diagnosticsString = _diagnosticsString + Constants.CRLF + BaseQuery.dumpTime(startTicks, endTicks) + Constants.CRLF;
                        }
                        catch (Exception ex1)
                        {
                            // Any failure in sending or reading the MDX query is recorded in
                            // diagnostics and treated as a null result.
                            _diagnosticsString = _diagnosticsString + Constants.CRLF + ex1.Message + Constants.CRLF;
                            Global.DebugMessage("MDX query failed with " + ex1.Message + " at\r\n" + ex1.StackTrace + ".", Global.DebugMessageLevel.Error);
                            odcsQueryResult = null;
                        }

                        // A null MDX result becomes fakeQuery with caching off. A result found
                        // empty earlier gets its empty flag set.
                        if (odcsQueryResult == null)
                        {
                            //faking query
                            odcsQueryResult = fakeQuery();
                            bTablecubeQueryAlwaysAllowCaching = false;
                        }
                        else if (executeBoolResult)
                        {
                            odcsQueryResult.empty = true;
                        }
                    }
                    // The BaseQuery result is shown only when that path alone ran and no MDX
                    // result exists. In every other case the MDX result is used, even when both
                    // paths ran.
                    QueryResult finalDisplayedQueryResult = null;
                    if (useODCSOnly && !useCubeOnly && cubeQueryResult != null && odcsQueryResult == null)
                    {
                        finalDisplayedQueryResult = cubeQueryResult;
                    }
                    else
                    {
                        finalDisplayedQueryResult = odcsQueryResult;
                    }
                    if (finalDisplayedQueryResult != null)
                    {
                        if (null == finalDisplayedQueryResult.axes)
                        {
                            resultODs = null;
                        }
                        else
                        {
                            resultODs = finalDisplayedQueryResult.axes;
                        }
                    }
                    
                    finalSlice = QuerySlice.fromQueryResult(finalDisplayedQueryResult, this);

                    // utilize caching layer
                    if (bTablecubeQueryAlwaysAllowCaching)
                    {
                        // expandQuerySlice receives the descriptor at index 0 of the result axes.
                        // getQuerySlice then gets the expanded slice, the uncached descriptor, the
                        // bitmask and the requested descriptor to build the returned slice.
                        int dvrAxisID = 0;
                        AxisDescriptor ad = resultODs == null ? null : resultODs[dvrAxisID];

                        // expand query cache slice
                        if (finalSlice != null && uncachedSD != null)
                        {
                            finalSlice = queryCache.expandQuerySlice(finalSlice, ad, uncachedSD, this);
                            //return the expanded result
                            finalSlice = queryCache.getQuerySlice(finalSlice, uncachedSD, zeroOrNaNFilteringBITMASK, sliceDescriptorRequested, this);
                        }
                    }
                }
                // The cached slice can be wider than requested. It is cut down to the request, and
                // only the shrunk row descriptor is kept; the column descriptor is left null.
                if (bTablecubeQueryAlwaysAllowCaching)
                {
                    // shrink the query slice to the requested slice and take over the shrinked row axis descriptor
                    AxisDescriptor shrinkedAd = null;

                    // this is only for debug
                    int oldRowCount = finalSlice.rows;

                    finalSlice = queryCache.shrinkQuerySlice(finalSlice, sliceDescriptorRequested, out shrinkedAd, this);
                    // Example: a cached slice of 120 rows shrunk to a 100-row request logs 20 rows
                    // filtered.
                    Global.DebugMessage("Query Slice had " + (oldRowCount - finalSlice.rows) + " rows filtered.", Global.DebugMessageLevel.Info);
                    
                    // After this replacement the reconciliation below touches only the row chunk
                    // at index 1, since index 0 is skipped as null.
                    resultODs = new AxisDescriptor[2];
                    resultODs[0] = null;
                    resultODs[1] = shrinkedAd;
                }

                // A slice with no rows or no columns is rebuilt from a faked result flagged empty.
                if (finalSlice.rows == 0 || finalSlice.columns == 0)
                {
                    resultODs = null;  // just set the axis_md to null so it's ignored and overwritten with a new one from the chunks
                    QueryResult empty_result = fakeQuery();
                    empty_result.empty = true;
                    finalSlice = QuerySlice.fromQueryResult(empty_result, this);
                }

                if (resultODs != null)
                {
                    // Only index 0, the column chunk, and index 1, the row chunk, are used.
                    // Further descriptors are ignored and null ones skipped.
                    for (int i = 0; i < resultODs.Length; i++)
                    {
                        if (i > 1)
                        {
                            break;
                        }

                        if (resultODs[i] == null) continue;
                        QueryChunk qc = (i == 0 ? columnQueryChunk : rowQueryChunk);

                        // A filtered or ranked chunk takes the returned descriptor wholesale. If
                        // the slice is empty, it keeps its current tuples instead and does not
                        // count as changed.
                        bool updateFilteringChunk = (bFilter && qc == _filteredQueryChunk);
                        bool updateRankingChunk = (bRank && qc == _rankedQueryChunk);
                        if (finalSlice.isEmpty() && (updateFilteringChunk || updateRankingChunk)) continue;

                        resultSlicerFound = true;
                        AxisDescriptor ad = resultODs[i];
                        
                        if (updateFilteringChunk || updateRankingChunk)
                        {
                            qc.setAxisDescriptor(ad, this, cube, this);
                        }
                        else
                        {
                            //CALCULATE HOW MANY ROW/COLUMNS THIS QUERY RESULT HAS INITIALLY
                            string[] currentIdentifiers = i == 0 ? getTupleIdentifiers(_columnAxisTHMs) : getTupleIdentifiers(_rowAxisTHMs);
                            // Current tuples and returned tuples both become id strings keyed by
                            // position, with repeats numbered. The n-th occurrence of a repeated
                            // tuple in the result therefore matches the n-th occurrence in the
                            // chunk.
                            Dictionary<string, int> dictInitialIdentifierIndices = generatePositionalDictionary(currentIdentifiers);

                            string[] newIdentifiers = RowContentsCache.getAxisIdentifiers(RowContentsCache.getAxisMemberIds(ad));
                            Dictionary<string, int> dictNewIdentifierIndices = generatePositionalDictionary(newIdentifiers);
                            
                            //CALCULATE MAP FOR FINAL ROW/COLUMNS TO CHANGE TO INITIAL STATE
                            bool[] mapRowColumnsToChange = generateFilterMap(dictInitialIdentifierIndices, dictNewIdentifierIndices);

                            // Tuples missing from the result are dropped through filterAndSortEx.
                            // Example: chunk tuples A, B, C, D with result B, D give the map
                            // false, true, false, true. The isChunkQueryFiltered flag makes the
                            // next execute pass this chunk to updateQueryChunks.
                            qc.filterAndSortEx(mapRowColumnsToChange, true);
                            qc.isChunkQueryFiltered = true;
                        }
                    }
                    // Cleared once a chunk changed, so the next BaseQuery run rebuilds its axes
                    // from the updated chunks.
                    if (resultSlicerFound) _cubeSDAs = null;
                }

                // remember the current result
                _previousResult = finalSlice;
                
                // some query chunk has changed competely, update dictionary
                if (resultSlicerFound)
                {
                    getPerQueryTHMs();
                }
                return finalSlice;
            }
            finally
            {
                // Runs even when the query throws, passing whatever preQueryExecute returned, or
                // null if it never ran or failed.
                try
                {
                    if (_QueryEventInterface != null)
                    {
                        _QueryEventInterface.postQueryExecute(queryEventInterface);
                    }
                }
                catch (Exception ex)
                {
                    Global.TraceException(ex, "", Global.DebugMessageLevel.Error);
                }
            }
        }

        /// <summary>
        /// Maps each identifier to its index and renames repeats so every key is unique: the second
        /// occurrence gets Key_Separator plus 2, the third plus 3, and so on. Example: a, b, a, a
        /// gives a→0, b→1, a&lt;sep&gt;2→2, a&lt;sep&gt;3→3. An empty array gives an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, int> generatePositionalDictionary(string[] identifiers)
        {
            Dictionary<string, int> dictDuplicateIdentifierCounts = new Dictionary<string, int>();
            Dictionary<string, int> dictIdentifierIndices = new Dictionary<string, int>(identifiers.Length);
            for (int i = 0; i < identifiers.Length; i++)
            {
                string thmIdentifier = identifiers[i];
                if (dictIdentifierIndices.ContainsKey(thmIdentifier))
                {
                    int duplicateCount;
                    if (!dictDuplicateIdentifierCounts.TryGetValue(thmIdentifier, out duplicateCount))
                    {
                        duplicateCount = 2;
                        dictDuplicateIdentifierCounts.Add(thmIdentifier, duplicateCount);
                    }
                    else
                    {
                        duplicateCount++;
                        dictDuplicateIdentifierCounts[thmIdentifier] = duplicateCount;
                    }
                    thmIdentifier = thmIdentifier + Constants.Key_Separator + duplicateCount;
                }
                dictIdentifierIndices.Add(thmIdentifier, i);
            }
            return dictIdentifierIndices;
        }

        /// <summary>
        /// Builds the axis index list for one kind of suppression, NaN when checkNans is set and
        /// zero otherwise, by first clearing the other kind's flags. Rows are index 1 and columns
        /// index 0. Both axes give {1, 0}, rows only {1}, columns only {0}, and neither gives null.
        /// Example: zero on columns only, with checkNans false, gives {0}.
        /// </summary>
        private int[] getFilterZeroNANAxesValues(bool bNaNRows, bool bNaNColumns, bool bZeroRows, bool bZeroColumns, bool checkNans)
        {
            int rowsValue = 1;
            int columnsValue = 0;

            if (checkNans)
            {
                bZeroColumns = false;
                bZeroRows = false;
            }
            else
            {
                bNaNColumns = false;
                bNaNRows = false;
            }

            if ((bNaNRows & bNaNColumns) || (bZeroRows & bZeroColumns))
            {
                return new int[] { rowsValue, columnsValue };
            }
            else if (bNaNRows | bZeroRows)
            {
                return new int[] { rowsValue };
            }
            else if (bNaNColumns | bZeroColumns)
            {
                return new int[] { columnsValue };
            }
            return null;
        }

        /// <summary>
        /// Turns each tuple into a string of member ids, each followed by Key_Separator, using only
        /// server hierarchies. A non-server member in a server hierarchy is written as 0. Example:
        /// server members 5 and 7 plus a non-server hierarchy give 5, separator, 7, separator. A
        /// tuple with no server hierarchy gives an empty string.
        /// </summary>
        private static string[] getTupleIdentifiers(ArrayList thmsList)
        {
            string[] serverCombinedTupleKeys = new string[thmsList.Count];
            for (int thmCounter = 0; thmCounter < thmsList.Count; thmCounter++)
            {
                TupleHM[] row = (TupleHM[])thmsList[thmCounter];
                string id = String.Empty;
                foreach (TupleHM thm in row)
                {
                    if (thm.hierarchy.isServer())
                    {
                        int memberId = thm.member.Id;
                        if (!thm.member.isServer())
                        {
                            memberId = 0;
                        }
                        id = id + memberId + Constants.Key_Separator;
                    }
                }
                serverCombinedTupleKeys[thmCounter] = id;
            }
            return serverCombinedTupleKeys;
        }

        /// <summary>
        /// Marks which current positions survive: each key of the new dictionary sets its position
        /// in the current dictionary to true, and unmatched positions stay false. The array length
        /// is the current tuple count. Every new key must exist among the current ones, otherwise
        /// the lookup throws KeyNotFoundException.
        /// </summary>
        private bool[] generateFilterMap(Dictionary<string, int> dictCurrentIndicesByIdentifiers, Dictionary<string, int> newAxisIdentifiers)
        {
            bool[] mapToRowColumnChunk = new bool[dictCurrentIndicesByIdentifiers.Count];

            foreach (string newAxisIdentifier in newAxisIdentifiers.Keys)
            {
                int prevMemberIdentifierIndex = dictCurrentIndicesByIdentifiers[newAxisIdentifier];
                mapToRowColumnChunk[prevMemberIdentifierIndex] = true;
            }
            return mapToRowColumnChunk;
        }

        /// <summary>Used to check whether the <code>QueryResult</code> we received back from the server is effectively
        /// an "empty" query result.</summary>
        /// <param name="qr">query result to evaluate</param>
        /// <returns>true if and only if the query result is "empty" - i.e. calling <code>QueryResult.getTable()</code> will produce a table
        ///         with no rows or columns and zero items in it</returns>
        internal static bool isEmptyQueryResult(QueryResult qr)
        {
            // A null result counts as not empty, so callers check for null separately.
            if (qr == null)
                return false;
            if (qr.empty)
                return true;
            // Without axes, only the empty flag decides.
            if (qr.axes == null)
                return false;
            // if any of the axes has no members, then we know this is effectively an empty query result
            foreach (AxisDescriptor ad in qr.axes)
            {
                if (ad != null)
                {
                    // An axis makes the whole result empty when its compressed member id list
                    // exists but has no entries, or when its first entry has length zero.
                    if ((ad.compressedMemberIds != null) &&
                        (ad.compressedMemberIds.Length != 0) &&
                        (ad.compressedMemberIds[0] != null) &&
                        (ad.compressedMemberIds[0].Length == 0))
                    {
                        return true;  // null member tuples list means empty output - like error message CR11431 coming from server
                    }
                    if ((ad.compressedMemberIds != null) &&
                         (ad.compressedMemberIds.Length == 0))
                    {
                        return true;  // error message CR11431 coming from unpack routine
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A null or empty crossing string returns null with memberIndex -1, without building a
        /// Crossing.
        /// </summary>
        public QueryChunk getQueryChunkContainingCrossing(string crossing, out int memberIndex, Boolean serverOnly = true, Boolean exactMatch = true, Boolean orderMatters = true)
        {
            memberIndex = -1;
            if (crossing == null || crossing.Length <= 0) return null;
            Crossing crossingC = new Crossing(crossing, this);
            return getQueryChunkContainingCrossing(crossingC, out memberIndex, serverOnly, exactMatch, orderMatters);
        }

        /// <summary>
        /// Searches rows, then columns, then the slicer chunk only when hasSlicers is set, and the
        /// first hit wins. A crossing found on both rows and columns therefore resolves to the row
        /// chunk. memberIndex is -1 whenever null is returned.
        /// </summary>
        public QueryChunk getQueryChunkContainingCrossing(Crossing crossing, out int memberIndex, Boolean serverOnly = true, Boolean exactMatch = true, Boolean orderMatters = true)
        {
            memberIndex = rowQueryChunk.getFirstMemberIndex(crossing, this, serverOnly, exactMatch, orderMatters);
            if (memberIndex != -1) return rowQueryChunk;
            memberIndex = columnQueryChunk.getFirstMemberIndex(crossing, this, serverOnly, exactMatch, orderMatters);
            if (memberIndex != -1) return columnQueryChunk;
            if (hasSlicers)
            {
                memberIndex = slicerQueryChunk.getFirstMemberIndex(crossing, this, serverOnly, exactMatch, orderMatters);
                if (memberIndex != -1) return slicerQueryChunk;
            }
            return null;
        }

        /// <summary>
        /// Uses the same search order as getQueryChunkContainingCrossing, but only checks whether a
        /// chunk holds the crossing's hierarchies, not a matching member.
        /// </summary>
        internal QueryChunk getQueryChunkContainingCrossingHierarchies(Crossing crossing, Boolean serverOnly = true, Boolean exactMatch = true, Boolean orderMatters = true)
        {
            if (rowQueryChunk.hasHierarchies(crossing, this, serverOnly, exactMatch, orderMatters))
                return rowQueryChunk;
            if (columnQueryChunk.hasHierarchies(crossing, this, serverOnly, exactMatch, orderMatters))
                return columnQueryChunk;
            if (hasSlicers && slicerQueryChunk.hasHierarchies(crossing, this, serverOnly, exactMatch, orderMatters))
                return slicerQueryChunk;
            return null;
        }
        
        /// <summary>
        /// Reorders the last executed slice by activeSort, looking up the sort measure without
        /// regard to hierarchy order and reordering the chunk opposite it. An invalid sort, or a
        /// measure on neither rows nor columns, clears activeSort. A slicer match returns with
        /// activeSort still set.
        /// </summary>
        public void sort(ProtectionMap protectionMap)
        {
            if (_previousResult == null) return;
            if (activeSort == null) return;

            SortQuerySliceTransform sqst = new SortQuerySliceTransform(this, activeSort);
            QueryChunk innerSortQueryChunk;
            if (!sqst.validate(out innerSortQueryChunk))
            {
                activeSort = null;
                return;
            }

            int memberIndex;
            QueryChunk qc = getQueryChunkContainingCrossing(activeSort.measure, out memberIndex, true, true, false);
            if (qc == null)
            {
                activeSort = null;
                return;
            }
            QueryChunk qcOpposite = getOppositeAxisQueryChunk(qc);
            if (qcOpposite == null) return;                    
            
            // for current QC created in execute - remember the sorted query chunk
            _sortedQueryChunk = qcOpposite;
            // Remember the dimension that is on the sorted axis.
            int nature_egg = qcOpposite.getHierarchyIndex(activeSort.orderByDimensionTypeCode);
            // _sortedQueryChunk is recorded before the ordering is known. The next execute clears
            // this chunk's displayed order even if the ordering below is rejected.
            qcOpposite.sortOrderByHierarchyIndex = nature_egg;
            
            int[] newIndexOrdering = sort(qcOpposite, memberIndex, protectionMap);

            // Fail gracefully if for some reason the ordering can't be determined
            if (newIndexOrdering == null || newIndexOrdering.Length != qcOpposite.numTuples)
                return;

            setDisplayedOrder(qcOpposite, newIndexOrdering);
        }
        /// <summary>
        /// Row and column chunks are each other's opposite. The slicer chunk, or any other chunk,
        /// gives null.
        /// </summary>
        private QueryChunk getOppositeAxisQueryChunk(QueryChunk qc)
        {
            if (qc == rowQueryChunk)
                return columnQueryChunk;
            else if (qc == columnQueryChunk)
                return rowQueryChunk;

            return null;
        }
        /// <summary>
        /// Collects display values for positions startMemberIndex through endMemberIndex,
        /// inclusive, of a row or column chunk, read at measureMemberIndex on the other axis.
        /// Example: start 2 and end 4 give entries keyed 2, 3 and 4. Returns null for missing
        /// inputs, another chunk, a reversed range, missing table state, or any position without an
        /// account member, dropping values already collected.
        /// </summary>
        private Dictionary<int, double> getDisplayValuesAtQueryChunkMemberIndices(QuerySlice rs, QueryChunk qc, int startMemberIndex, int endMemberIndex, int measureMemberIndex, AccountMember mAccount)
        {
            if (rs == null) return null;
            if (qc == null) return null;

            if (qc != rowQueryChunk && qc != columnQueryChunk) return null;
            if (endMemberIndex < startMemberIndex) return null;

            // Without a given account member, each position's member is read from the chunk's
            // account hierarchy, which must be among its hierarchies.
            int nature_egg = -1;
            if (mAccount == null)
            {
                nature_egg = qc.getHierarchyIndex(cube.getAccountHierarchy().dimensionTypeId, cube, this);
                if (nature_egg < 0 || nature_egg >= qc.numHierarchies) return null;
            }

            if (tableInformationInterface == null) return null;
            TableStateInformation tsi = tableInformationInterface.getTableStateInformation();
            if (tsi == null) return null;

            Dictionary<int, double> result = new Dictionary<int, double>(endMemberIndex - startMemberIndex + 1);
            for (int i = startMemberIndex; i <= endMemberIndex; i++)
            {
                QueryCoordinate qcoord;
                
                // Row positions go first in the coordinate and column positions second, with the
                // measure index on the other side.
                if (qc == rowQueryChunk)
                {
                    qcoord = new QueryCoordinate(i, measureMemberIndex);
                }
                else
                {
                    qcoord = new QueryCoordinate(measureMemberIndex, i);
                }

                AccountMember m = mAccount;
                if (m == null)
                {
                    m = (AccountMember)qc.getMember(nature_egg, i);
                }
                if (m == null) return null;
                // Raw results are adjusted by the member's balance type and statistical flag, plus
                // the table's debit and credit flipping and its scale.
                double d = getValueForDisplay(rs.results(qcoord), m.balanceType, m.statisticalBalance, tsi.flipDebits, tsi.flipCredits, tsi.scale);
                result.Add(i, d);
            }
            return result;
        }
    }
}
