namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    #region Using Statements

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using System.Linq;

    using Com.Garretra.Quasator.OfficeIntegration.Model;
    using Global = Com.Garretra.Quasator.OfficeIntegration.Model.Global;
    using ODCS = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
    #endregion

    /// <summary>
    /// Physical implementation of a table in excel.
    /// </summary>
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Orders views for refresh: a table comes after any table it takes shared slicer members
        /// from, otherwise views fall back to ordering by name. A non-View argument sorts before
        /// this one.
        /// </summary>
        public override int CompareTo(object obj)
        {
            View otherView = obj as View;

            if (otherView == null)
                return -1;

            int result = this.name.CompareTo(otherView.name);

            Table otherTable = otherView as Table;

            if (otherTable == null)
                return result;

            SharedSlicer[] otherSSArray = otherTable.getSharedSlicers();
            SharedSlicer[] thisSSArray = this.getSharedSlicers();
            if (otherSSArray.isNullOrEmpty() && thisSSArray.isNullOrEmpty())
                return result;

            // The source table names for each table are cached in the refresh manager's
            // transientSortingDependencies so repeated comparisons during one sort don't rebuild
            // the list from the shared slicers each time.
            RefreshManager rm = book.refreshManager;
            if (!thisSSArray.isNullOrEmpty())
            {
                List<String> thisSourceTableNames = null;
                if (!rm.transientSortingDependencies.TryGetValue(this.name, out thisSourceTableNames))
                {
                    thisSourceTableNames = SharedSlicer.getSourceTableNamesFromSharedSlicers(thisSSArray);
                    rm.transientSortingDependencies.Add(this.name, thisSourceTableNames);
                }
                // This table reads slicer members from the other table, so it must be refreshed
                // after it; returning 1 puts it later in the order.
                if (thisSourceTableNames.Contains(otherTable.name))
                    return 1;
            }

            if (!otherSSArray.isNullOrEmpty())
            {
                List<String> otherSourceTableNames = null;
                if (!rm.transientSortingDependencies.TryGetValue(otherTable.name, out otherSourceTableNames))
                {
                    otherSourceTableNames = SharedSlicer.getSourceTableNamesFromSharedSlicers(otherSSArray);
                    rm.transientSortingDependencies.Add(otherTable.name, otherSourceTableNames);
                }
                // The other table depends on this one, so this one must come first. If both depend
                // on each other, the check above wins and this table sorts after.
                if (otherSourceTableNames.Contains(this.name))
                    return -1;
            }

            return result;
        }

        // Automatically include views based on the report target slicer
        public override void recurseAddDependentViewsForRefresh(List<string> newlyAddedViewNames)
        {
            // Pulls in the source tables of this table's shared slicers, and then their sources
            // recursively. newlyAddedViewNames is both the output and the visited set; adding a
            // name before recursing keeps cycles between linked tables from looping forever.
            base.recurseAddDependentViewsForRefresh(newlyAddedViewNames);

            SharedSlicer[] ssArray = this.getSharedSlicers();
            if (ssArray.isNullOrEmpty())
                return;

            List<String> sourceTableNamesFromSharedSlicers = SharedSlicer.getSourceTableNamesFromSharedSlicers(ssArray);
            foreach (String viewName in sourceTableNamesFromSharedSlicers)
            {
                if (String.IsNullOrEmpty(viewName))
                    continue;
                // A source table is added only when the refresh manager agrees it should be pulled
                // in, so tables it rejects and the tables behind them stay out of this refresh.
                if (!newlyAddedViewNames.Contains(viewName)
                    && book.refreshManager.shouldViewBePulledIntoRefresh(viewName))
                {
                    newlyAddedViewNames.Add(viewName);
                    View view = book.getView(viewName);
                    if (view != null)
                        view.recurseAddDependentViewsForRefresh(newlyAddedViewNames);
                }
            }
        }

        /// <summary>
        /// Decide whether to add this table to the refresh queue.
        /// </summary>
        /// <returns>
        /// true                     table will be refreshed
        /// false                    table will not be refreshed
        /// </returns>
        public override bool checkPerformRefresh()
        {
            if (!base.checkPerformRefresh())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the member the source table currently links for the given dimension type, and the
        /// position of the matching hierarchy in this table's slicer chunk. Both outputs stay at
        /// null / -1 unless there is a linked member and the slicer chunk has a hierarchy of that
        /// dimension type.
        /// </summary>
        private void processSharedSlicerMember(Table sourceTable, String ssDimTypeCode, out Member memberToBeChangedTo, out int ordinalToBeChangedTo)
        {
            // If we don't find a match, then set these variables as appropriate.
            memberToBeChangedTo = null;
            ordinalToBeChangedTo = -1;

            /*
             * Get the query member linked from the source table to this table.
             *
             * Keep track of the current/existing selections in the tempBackupLinkedMembersHMs
             * list as we go.
             */
            ArrayList tempBackupLinkedMembersHMs = new ArrayList();
            Member member = this.tableGetLinkedQueryMember(sourceTable, ssDimTypeCode, tempBackupLinkedMembersHMs);
            if (member == null)
                return;

            /*
             * Get the actual hierarchy from the cube associated with these tables.
             */
            Query query = this.getQuery();
            Hierarchy hierarchy = query.cube.getHierarchyByDimensionType(ssDimTypeCode);

            /*
             * Get the slicer query chunk.
             *
             * See if there's a slicer hierarchy that matches the type of our
             * THM (tableHierarchyMember).
             */
            QueryChunk slicerQC = query.slicerQueryChunk;
            if (slicerQC == null)
                return;
            int ordinal = -1;
            for (int i = 0; i < slicerQC.hierarchies.Length; i++)
            {
                // Only the first slicer hierarchy with a matching dimension type id is used.
                if (slicerQC.hierarchies[i].getDimTypeId(query) == hierarchy.dimensionTypeId)
                {
                    ordinal = i;
                    break;
                }
            }

            // If we found a match, modify the outgoing params.
            if (ordinal != -1)
            {
                ordinalToBeChangedTo = ordinal;
                memberToBeChangedTo = member;
            }
        }

        /// <summary>
        /// Gathers every shared slicer whose source member differs from the current selection and
        /// applies them all in one ChangeSlicers call rather than one call per slicer.
        /// </summary>
        protected void processSlicerChanges(SharedSlicer[] ssArray)
        {
            if (ssArray == null || ssArray.Length == 0)
                return;

            List<int> slicerOrdinals = new List<int>();
            List<Member> members = new List<Member>();

            foreach (SharedSlicer ss in ssArray)
            {
                // Incomplete shared slicer definitions and sources that are missing or not tables
                // are skipped without error.
                if (String.IsNullOrEmpty(ss.sourceTableName) || String.IsNullOrEmpty(ss.dimTypeCode))
                    continue;
                Table sourceTable = book.getView(ss.sourceTableName) as Table;
                if (sourceTable == null)
                    continue;
                /*
                 * Slicer chunk may get reformatted because of this next getMember() call...
                 */
                if (book.refreshManager.hasViewBeenRefreshedAtLeastOnce(this.name) == false)
                {
                    Query query_1 = this.getQuery();
                    if (query_1.hasSlicers && query_1.slicerQueryChunk.mapSize() == 0)
                        query_1.slicerQueryChunk.ensureTreeAndMap(query_1.cube, query_1, null);
                }

                // Find the member from the source table that matches the Slicer hierarchy
                Member memberToBeChangedTo = null;
                int ordinalToBeChangedTo = -1;
                processSharedSlicerMember(sourceTable, ss.dimTypeCode, out memberToBeChangedTo, out ordinalToBeChangedTo);
                if (memberToBeChangedTo != null && ordinalToBeChangedTo != -1)
                {
                    QueryChunk slicers = this.getQuery().slicerQueryChunk;
                    // Reference comparison: if the slicer already holds this exact member object,
                    // nothing is queued for this ordinal.
                    if (slicers.getMember(ordinalToBeChangedTo, 0) == memberToBeChangedTo)
                    {
                        Global.DebugMessage("Table::processSlicerChanges() Already set to the member we need.", Global.DebugMessageLevel.Dev);
                        continue;
                    }
                    else
                    {
                        slicerOrdinals.Add(ordinalToBeChangedTo);
                        members.Add(memberToBeChangedTo);
                    }
                }

            }

            // The two lists are filled in pairs, so matching counts keep each ordinal with its
            // member.
            if (slicerOrdinals.Count > 0 && members.Count > 0 && slicerOrdinals.Count == members.Count)
                this.ChangeSlicers(slicerOrdinals.ToArray(), members.ToArray(), false);
        }

        internal virtual void preQuery()
        {
            // When updateSlicersBasedOnVisibility reports a change, the row and column chunks are
            // updated again so they agree with the new slicer state before shared slicers are
            // applied.
            if (updateSlicersBasedOnVisibility(null))
            {
                Query query = this.getQuery();
                query.updateQueryChunks(new QueryChunk[]{query.rowQueryChunk, query.columnQueryChunk}, true);
                Global.DebugMessage("Failed to fetch table data because of FMC and calling updateQueryChunks again.", Global.DebugMessageLevel.Dev);
            }

            // Shared slicer changes run after the visibility update, so members taken from source
            // tables are applied last and are not overwritten by it.
            if (book.refreshManager.doesViewNeedSlicerChanges(name))
            {
                processSlicerChanges(this.getSharedSlicers());
            }
        }

        /// <summary>
        /// Does the postquery step only. Not the prequery step.
        /// </summary>
        /// 
        public virtual void postQuery()
        {
            if (doesViewNeedQuery() == false)
            {
                Global.DebugMessage("No query option found for " + this.name + ".", Global.DebugMessageLevel.Dev);
                return;
            }

            List<PerfTimer> postQueryPTs = new List<PerfTimer>();
            
            PerfTimer postQueryTimer = new PerfTimer("Total table postquery time: {0}");
            PerfTimer getCoordsTimer = new PerfTimer("    - of that {0} was spent getting query coordinates");
            PerfTimer boldListTimer = new PerfTimer("   - of that {0} was spent adding to the bold list");
            postQueryPTs.Add(postQueryTimer);
            postQueryPTs.Add(getCoordsTimer);
            postQueryPTs.Add(boldListTimer);

            postQueryTimer.start();
            // Clear the bold hash since this is the only spot currently for performance reasons
            if (boldHash != null)
                boldHash.Clear();


            // Bolding is applied only while this table is in the book's active view table.
            if (book.getActiveViewHashTable().ContainsKey(this.name))
            {
                List<WriteBackData> commitedWBDs = book.writeBackManager.getCommittedWriteBackDataObjectsLatestPerCrossing();
                if (commitedWBDs != null && commitedWBDs.Count > 0)
                {
                    foreach (WriteBackData wbd in commitedWBDs)
                    {
                        if (wbd.applyBolding() == false)
                            continue;

                        QueryCoordinate qc = QueryCoordinate.Invalid;

                        getCoordsTimer.start();
                        // Only the first coordinate matching the write crossing is bolded. A
                        // crossing outside the current view returns no coordinate and is skipped.
                        QueryCoordinate[] qcArray = getQueryCoordinates(wbd.writeCrossing, Model.Constants.CrossingQueryMode.WriteComplete, false, false, false);
                        // Could be null if we are looking on a different slicer, which is okay
                        if (qcArray != null && qcArray.Length > 0)
                            qc = qcArray[0];
                        getCoordsTimer.end();

                        if (qc.isValid() == true)
                        {
                            Query query = this.getQuery();

                            boldListTimer.start();
                            this.addToBoldList(qc);
                            boldListTimer.end();

                            // A delta write-back also bolds the source crossing its allocation
                            // came from, if that crossing is visible in this table.
                            if (wbd.isDelta())
                            {
                                AllocDelta allocDelta = wbd.getSourceInfo(query.cube);

                                qc = QueryCoordinate.Invalid;
                                Crossing crossingForWriteBack = new Crossing(allocDelta.sourceTupleHMs, query);
                                getCoordsTimer.start();
                                qcArray = getQueryCoordinates(crossingForWriteBack, Model.Constants.CrossingQueryMode.WriteComplete, false, false, false);
                                // Could be null if we are looking on a different slicer, which is okay
                                if (qcArray != null && qcArray.Length > 0)
                                    qc = qcArray[0];
                                getCoordsTimer.end();

                                if (qc.isValid())
                                {
                                    boldListTimer.start();
                                    this.addToBoldList(qc);
                                    boldListTimer.end();
                                }
                            }
                        }
                    }
                }
            }
            postQueryTimer.end();

            foreach (PerfTimer pt in postQueryPTs)
                pt.display(Global.DebugMessageLevel.Dev, 100);
        }

        /// <summary>
        /// Only refresh this guy - single table refresh service.
        /// </summary>
        public void refresh(bool requery = true, bool quickRender = false)
        {
            if (book == null)
                return;
            bool ignoreNeedsQueryFlag = false;
            if (requery == false)
                ignoreNeedsQueryFlag = true;
            viewNeedsRefresh(false, false, quickRender, ignoreNeedsQueryFlag);
            book.refresh();
        }

        /// <summary>
        /// Ask refresh manager if view needs quick render.
        /// </summary>
        public bool doesViewNeedQuickRender()
        {
            if (book == null)
                return false;

            return book.refreshManager.doesViewNeedQuickRender(this.name);
        }

        /// <summary>
        /// Ask refresh manager if view needs query.
        /// </summary>
        public bool doesViewNeedQuery()
        {
            // With no book, this answers true, so postQuery still runs.
            if (book == null)
                return true;

            return book.refreshManager.doesViewNeedQuery(this.name);
        }

        /// <summary>
        /// An invalid/empty table in excel could still be returning valid data,
        /// but it could be meaningless. We'd rather have a truly empty table
        /// look empty.
        /// </summary>
        public virtual bool hasInvalidLinked()
        {
            Query query = this.getQuery();
            if (query == null)
                return false;

            if (query.hasSlicers == false)
                return false;

            SharedSlicer[] ssArray = this.getSharedSlicers();
            if (ssArray.isNullOrEmpty())
                return false;

            /*
             * Assume that this table (all IStubs) has the same set of (source) linked views.
             *
             * Keep track of the source tables in the dict. We need to check them.
             */
            Dictionary<String, Table> linkedTables = new Dictionary<string, Table>();
            foreach (SharedSlicer ss in ssArray)
            {
                if (String.IsNullOrEmpty(ss.dimTypeCode))
                    continue;
                if (String.IsNullOrEmpty(ss.sourceTableName))
                    continue;

                // Keyed by dimension type code, so when several shared slicers use the same
                // dimension, the first usable source table wins.
                if (linkedTables.ContainsKey(ss.dimTypeCode))
                    continue;

                Table linkedTable = book.getView(ss.sourceTableName) as Table;
                if (linkedTable == null)
                    continue;

                linkedTables.Add(ss.dimTypeCode, linkedTable);
            }

            /*
             * For each query hierarchy that this table's query has,
             * check to see if there's a match against the linkedTables.
             */
            QueryHierarchy[] hierarchies = query.slicerQueryChunk.hierarchies;
            foreach (QueryHierarchy qh in hierarchies)
            {
                Table linkedTable;
                if (linkedTables.TryGetValue(qh.dimensionTypeCode, out linkedTable))
                {
                    // Entries are never added with a null value, so this branch does not return in
                    // the shown code.
                    if (linkedTable == null)
                        return true;

                    ArrayList tempBackupLinkedMemberHMs = new ArrayList();
                    Member member = this.tableGetLinkedQueryMember(linkedTable, qh.dimensionTypeCode, tempBackupLinkedMemberHMs);
                    if (member == null)
                    {
                        // If there are STALE issues, show each problem.
                        if (tempBackupLinkedMemberHMs.Count > 0)
                        {
                            string linkedMemberMatchIssues = "";
                            foreach (String issue in tempBackupLinkedMemberHMs)
                            {
                                linkedMemberMatchIssues += issue + "\n";
                            }
                            AppMessageBox.Show(linkedMemberMatchIssues, _rmT.GetString("FMSMessageBoxCaptionProduct"));
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <returns>
        /// true                     renderer doesn't need to do anything
        /// false                    renderer can continue
        /// </returns>
        /// 
        public override bool preRefresh()
        {
            return base.preRefresh();
        }

        /// <summary>
        /// Redraw.
        /// </summary>
        public override void onRefresh()
        {
            // A quick render keeps the current chunks as they are and only runs the base redraw.
            base.onRefresh();

            if (doesViewNeedQuickRender())
            {
                Global.DebugMessage("Quick render option found for " + this.name + ".  No rebuild of chunks.", Global.DebugMessageLevel.Dev);
                return;
            }

            Global.DebugMessage("Table " + this.name + " starting to refresh...", Global.DebugMessageLevel.Dev);
            PerfTimer totalTimer = new PerfTimer("Table " + this.name + " spent {0} seconds refreshing.");
            totalTimer.start();

            ArrayList PTs = new ArrayList();

            PerfTimer preRefreshTimer = new PerfTimer("   Of that, {0} seconds was spent in preRefresh.");
            PTs.Add(preRefreshTimer);

            PerfTimer filtTimer = new PerfTimer("   Of that, {0} seconds was spent filtering.");
            PTs.Add(filtTimer);

            PerfTimer subsetOfTimer = new PerfTimer ("   - {0} seconds was spent in subsetOf().");
            PTs.Add(subsetOfTimer);

            PerfTimer getFiltersForTHMTimer = new PerfTimer("   - {0} seconds was spent calling getFiltersForTHM().");
            PTs.Add(getFiltersForTHMTimer);

            ptIsCrossingFiltered              = new PerfTimer("   - {0} seconds spent in isCrossingFiltered.");
            PTs.Add(ptIsCrossingFiltered);
            ptIsCrossingFilteredClientFilters = new PerfTimer("      - {0} seconds of that spent on client filters.");
            PTs.Add(ptIsCrossingFilteredClientFilters);
            ptIsCrossingFilteredServerFilters = new PerfTimer("      - {0} seconds of that spent on server (system) filters.");
            PTs.Add(ptIsCrossingFilteredServerFilters);

            pt1 = new PerfTimer("{0} for pt1.");
            PTs.Add(pt1);
            pt2 = new PerfTimer("{0} for pt2.");
            PTs.Add(pt2);
            pt3 = new PerfTimer("{0} for pt3.");
            PTs.Add(pt3);
            pt4 = new PerfTimer("{0} for pt4.");
            PTs.Add(pt4);
            pt5 = new PerfTimer("{0} for pt5.");
            PTs.Add(pt5);
            pt6 = new PerfTimer("{0} for pt6.");
            PTs.Add(pt6);
            pt7 = new PerfTimer("{0} for pt7.");
            PTs.Add(pt7);
            pt8 = new PerfTimer("{0} for pt8.");
            PTs.Add(pt8);
            pt9 = new PerfTimer("{0} for pt9.");
            PTs.Add(pt9);
            pt10 = new PerfTimer("{0} for pt10.");
            PTs.Add(pt10);

            ptIsInclusiveFilteredOld   = new PerfTimer(">>>>>>>>>>>>>>>>> {0} for old filtering.");
            PTs.Add(ptIsInclusiveFilteredOld);
            ptIsInclusiveFilteredNew   = new PerfTimer(">>>>>>>>>>>>>>>>> {0} for new filtering.");
            PTs.Add(ptIsInclusiveFilteredNew);

            PerfTimer buildDataChunkTimer = new PerfTimer("   Of that, {0} seconds was spent building the data chunk.");
            PTs.Add(buildDataChunkTimer);
            ptWriteabilityMask       = new PerfTimer("   Of that, {0} seconds was spent getting data chunk's writeability mask.");
            PTs.Add(ptWriteabilityMask);
            ptCrossingBalanceType    = new PerfTimer("   Of that, {0} seconds was spent getting data chunk's balance type.");
            PTs.Add(ptCrossingBalanceType);
            ptProtectedTime = new PerfTimer("   Of that, {0} seconds was spent figuring out time protection cells.");
            PTs.Add(ptProtectedTime);
            ptProtectedTimeOld = new PerfTimer("   Of that, {0} seconds was spent figuring out time protection cells (old way).");
            PTs.Add(ptProtectedTimeOld);
            ptIsStatisticalBalance   = new PerfTimer("   Of that, {0} seconds was spent getting data chunk's isStatisticalBalance per crossing.");
            PTs.Add(ptIsStatisticalBalance);
            ptGetValueForDisplay     = new PerfTimer("   Of that, {0} seconds was spent getting data chunk's value for display per crossing.");
            PTs.Add(ptGetValueForDisplay);

            ptFloater = new PerfTimer(" --- FLOATER {0} seconds. --- ");

            ptCalculatedValue        = new PerfTimer("   Of that, {0} seconds was spent getting data chunk's calculated values.");
            PTs.Add(ptCalculatedValue);
            PerfTimer buildRowChunkTimer = new PerfTimer("   Of that, {0} seconds was spent building the row chunk.");
            PTs.Add(buildRowChunkTimer);
            PerfTimer buildColumnChunkTimer = new PerfTimer("   Of that, {0} seconds was spent building the column chunk.");
            PTs.Add(buildColumnChunkTimer);
            PerfTimer buildSlicerChunkTimer = new PerfTimer("   Of that, {0} seconds was spent building the slicer chunk.");
            PTs.Add(buildSlicerChunkTimer);
            ptChunkDrillPath        = new PerfTimer("   Of that, {0} seconds was spent building the drillpath chunk.");
            PTs.Add(ptChunkDrillPath);
            ptChunkFilter           = new PerfTimer("   Of that, {0} seconds was spent building the filter chunk.");
            PTs.Add(ptChunkFilter);
            PerfTimer sizeChunksTimer = new PerfTimer("   Of that, {0} seconds was spent sizing the chunks.");
            PTs.Add(sizeChunksTimer);

            // Reset for each refresh. It is then set, in order, by invalid crossings, an empty
            // result, a failed linked lookup, or filtering that leaves no rows or columns.
            _hasNoRenderCells = false;

            Console.WriteLine(String.Format(Constants.Table_Info_Refresh, this.id));

            Query query = this.getQuery();
            if (query != null)
            {
                this.calculateAndSetParentsWritable();
                QuerySlice result = query.previousResult;
                // If an empty slice has been returned, we still want the user to see the formatted text.
                if (_hasNoRenderCells == false)
                    _hasNoRenderCells = (!query.hasValidCrossings());
                if (_hasNoRenderCells == false)
                    _hasNoRenderCells = result.isEmpty();
                bool tableInvalid = this.hasInvalidLinked();
                if (_hasNoRenderCells == false)
                    _hasNoRenderCells = tableInvalid;

                long ticksA = DateTime.Now.Ticks;

                int origRows     = result.rows;
                int origColumns  = result.columns;

                /*
                 * Create the mask that represents all protected cells in the
                 * query slice (starting at its origin). There should be, as a result,
                 * rows * columns number of slices. %) For those slices that have no
                 * trigger slices, decide on a per-axis basis (true means row axis).
                 * We should be able to restrict _protectionMap to TIME MEMBERS only;
                 * that is, the 2-d array should be regarded as time member major or minor.
                 *
                 * We're going to generalize it to be EITHER hm[rc][c0] or hm[rc][r0];
                 * that is, the missing item is assumed to NOT be a hierarchy. If
                 * it IS a hierarchy, then we should still work.
                 */
                if (this._refreshProtectionMap)
                {
                    this._protectionMap = this.getProtectionMap();
                }
                else if (query.rowQueryChunk.getChangedState() || query.columnQueryChunk.getChangedState() ||
                    (query.hasSlicers && query.slicerQueryChunk.getChangedState()))
                {
                    this._protectionMap = this.getProtectionMap();
                }
                this._refreshProtectionMap = false;

                /*
                 * sort is an optimization step that re-creates the query chunks,
                 * maintaining one set sorted against a certain major axis.
                 *
                 * this is done when the query is constructed, but by this time, we have
                 * removed THM's and possibly messed up the axis assignments.
                 *
                 * we also use the protection mask when deciding where to put time
                 * members, if they don't belong to a hierarchy that's on an axis.
                 *
                 * here is where we find out where they should go.
                 */
                query.sort(this._protectionMap);

                /*
                 * determine which rows and columns should be hidden. hiding them really
                 * effects where they get laid out in the query, this is just responsible
                 * for the reporter/renderer/fiddling with display settings.
                 */
                bool [] frowsA  = null;
                int     frowCt  = 0;
                bool [] fcolsA  = null;
                int     fcolCt  = 0;

                filtTimer.start();

                // Filtering runs after the sort, so the row and column index maps it builds refer
                // to the sorted layout.
                this.performFiltering(out frowsA, origRows, out fcolsA, origColumns, out frowCt, out fcolCt);

                filtTimer.end();

                Global.DebugMessage("------------- Number of rows in the row query chunk " + query.rowQueryChunk.numTuples + ".", Global.DebugMessageLevel.Dev);
                if (Global.bTableCubeQuery)
                {
                    Global.DebugMessage("------------- Number of QCMs in the row query chunk " + query.rowQueryChunk.countQCMs() + ".", Global.DebugMessageLevel.Dev);
                }
                Global.DebugMessage("------------- Number of QCMs in the map " + query.rowQueryChunk.mapSize() + ".", Global.DebugMessageLevel.Dev);

                int rows        = origRows;
                int columns     = origColumns;

                ArrayList chunksToLayout = new ArrayList();

                // Need to ensure the "Leaf Datacell" is the first chunk
                Chunk dataChunk = null;
                Chunk columnHeaderChunk = new HeaderChunk();
                Chunk rowHeaderChunk = new HeaderChunk();
                SlicerChunk sliceSelectorChunk = new SlicerChunk();
                Chunk blankChunk = new Chunk();

                // When every row or column survives filtering, the chunk builders can skip the
                // filter arrays.
                bool ignoreRowFilter = (rows == frowCt);
                bool ignoreColumnFilter = (columns == fcolCt);

                buildDataChunkTimer.start();
                // The data chunk is built first and added to the list first, because later steps
                // expect the leaf data chunk to be the first chunk.
                if (_hasNoRenderCells)
                {
                    dataChunk = buildEmptyDataChunk();
                }
                else
                {
                    dataChunk = buildDataChunk(ignoreRowFilter, ignoreColumnFilter, rows, columns, frowCt, fcolCt, frowsA, fcolsA, result, query);
                    // The chunks' changed state is cleared only after a real data build, so an
                    // empty render still rebuilds headers and the protection map next time.
                    query.rowQueryChunk.resetChangedState(false);
                    if (query.slicerQueryChunk != null)
                        query.slicerQueryChunk.resetChangedState(false);
                    query.columnQueryChunk.resetChangedState(false);
                }
                // Protected crossings are converted whether or not the data chunk is empty.
                convertProtectedCrossings(query);
                chunksToLayout.Add(dataChunk);
                buildDataChunkTimer.end();

                buildColumnChunkTimer.start();
                if (_hasNoRenderCells)
                {
                    columnHeaderChunk = buildEmptyColumnChunk();
                }
                else if (chunkShouldBeProcessed(Chunk.ChunkType.ColumnHeader))
                {
                    columnHeaderChunk = buildColumnChunk(ignoreColumnFilter, fcolsA, columns, fcolCt, query);
                }
                else
                {
                    columnHeaderChunk = getExistingChunk(Chunk.ChunkType.ColumnHeader);
                }
                chunksToLayout.Add(columnHeaderChunk);
                buildColumnChunkTimer.end();

                buildRowChunkTimer.start();
                if (_hasNoRenderCells)
                {
                    rowHeaderChunk = buildEmptyRowChunk();
                }
                else if (chunkShouldBeProcessed(Chunk.ChunkType.RowHeader))
                {
                    rowHeaderChunk = buildRowChunk(ignoreRowFilter, frowsA, rows, frowCt, query);
                }
                else
                {
                    rowHeaderChunk = getExistingChunk(Chunk.ChunkType.RowHeader);
                }
                chunksToLayout.Add(rowHeaderChunk);
                buildRowChunkTimer.end();

                buildSlicerChunkTimer.start();
                int slicersRendered = 0;
                // A linked table that fails the lookup renders with no slicer chunk, even if the
                // query has slicers.
                if (query.hasSlicers && tableInvalid == false)
                {
                    slicersRendered = query.slicerQueryChunk.numHierarchies;
                    if (chunkShouldBeProcessed(Chunk.ChunkType.SlicerSelector))
                    {
                        sliceSelectorChunk = buildSlicerChunk(slicersRendered, query); // This will either make new or returned existing cached slicer chunk
                        if (sliceSelectorChunk != null)
                            chunksToLayout.Add(sliceSelectorChunk);
                    }
                    else
                    {
                        Chunk retChunk = getExistingChunk(Chunk.ChunkType.SlicerSelector);
                        if (retChunk != null)
                        {
                            sliceSelectorChunk = (SlicerChunk)retChunk;
                            chunksToLayout.Add(sliceSelectorChunk);
                        }
                    }
                }
                buildSlicerChunkTimer.end();


                // The blank chunk fills the corner above the row headers and left of the column
                // headers, sized from those two chunks. The top-left cell holds scaleText. A
                // header chunk with zero width or height would make the [0, 0] write throw.
                if (chunkShouldBeProcessed(Chunk.ChunkType.Blank))
                {
                    blankChunk = new Chunk();
                    int width = rowHeaderChunk.width;
                    int height = columnHeaderChunk.height;
                    blankChunk.value = new object[height, width];
                    for (int i = 0; i < height; ++i)
                        for (int j = 0; j < width; ++j)
                            blankChunk.value[i, j] = "";
                    blankChunk.value[0, 0] = this.scaleText;
                    blankChunk.type = Chunk.ChunkType.Blank;
                    chunksToLayout.Add(blankChunk);
                }
                else
                {
                    blankChunk = getExistingChunk(Chunk.ChunkType.Blank);
                    chunksToLayout.Add(blankChunk);
                }

                // The merge into _chunks keeps the existing positions of chunk types it already
                // has. _chunks is then replaced again from chunksToLayout plus custom chunks, so
                // the final order is the layout list's order.
                if (chunks == null || chunks.Length == 0)
                {
                    _chunks = (Chunk[])chunksToLayout.ToArray(typeof(Chunk));
                }
                else
                {
                    // There are existing chunks so update them
                    List<Chunk> newChunks = new List<Chunk>();
                    foreach (Chunk chunk in chunksToLayout)
                    {
                        int idx = getIndexOfExistingChunk(chunk.type);
                        if (idx == -1)
                            newChunks.Add(chunk);
                        else
                            _chunks[idx] = chunk;
                    }
                    // If there are any new chunks, add them to the table
                    if (newChunks.Count != 0)
                    {
                        Chunk[] arr = new Chunk[_chunks.Length + newChunks.Count];
                        int i = 0;
                        for (; i < _chunks.Length; i++)
                            arr[i] = _chunks[i];
                        foreach (Chunk c in newChunks)
                        {
                            arr[i] = c;
                            i++;
                        }
                        _chunks = arr;
                    }
                }

                Chunk[] customChunks = getCustomChunks();
                if (customChunks != null)
                {
                    foreach (Chunk c in customChunks)
                    {
                        if (c != null)
                            chunksToLayout.Add(c);
                    }
                }
                _chunks = (Chunk[])chunksToLayout.ToArray(typeof(Chunk));

                sizeChunksTimer.start();
                layoutChunks();
                sizeChunksTimer.end();

                // Run the handleCommentsRefresh at the very end so we ensure we don't destroy the
                // comment values if the table becomes invalid/empty.
                if (_hasNoRenderCells == false)
                    handleCommentsRefresh(query, columns, rows, dataChunk);

                // Keeps the sizes, filter arrays and data chunk from this pass for later steps
                // that need them without refreshing.
                _refreshBundle = new RefreshBundle();
                _refreshBundle.columns = columns;
                _refreshBundle.rows = rows;
                _refreshBundle.dataChunk = dataChunk;
                _refreshBundle.frowsA = frowsA;
                _refreshBundle.fcolsA = fcolsA;
                _refreshBundle.ignoreRowFilter = ignoreRowFilter;
                _refreshBundle.ignoreColumnFilter = ignoreColumnFilter;

                DateTime tempDate = DateTime.Now;
                long ticksB = tempDate.Ticks;

                foreach (PerfTimer pt in PTs)
                    pt.display(Global.DebugMessageLevel.Dev, 100);
                
                // Ticks are 100 ns units, so dividing by 10,000,000 gives seconds; for example,
                // 25,000,000 ticks reads as 2.5 seconds.
                _diagnosticsString = String.Format("Refresh (preparation) was {0} seconds.", ((ticksB - ticksA) / 10000000.0)) + Model.Constants.CRLF;
            }

            foreach (PerfTimer pt in PTs)
            {
                _diagnosticsString += pt.fetchDiagnosticString();
            }

            totalTimer.end();
            totalTimer.display(Global.DebugMessageLevel.Dev, 100);
        }

        /// <summary>
        /// 
        /// Performs filtering related operations for table and returns about how many rows
        /// will be displayed in the table (frowCt) and how many columns will be displayed (fcolCt).
        /// 
        /// '_rowQueryMemberIndices' which is the mapping of rows from the 'result' query slice at 0 to the final result set.
        /// '_columnQueryMemberIndices' which is the mapping of columns from the 'result' query slice at 0 to the final result set.
        /// 
        /// Also:
        /// True means keep the row  in that boolean array.
        /// True means keep the column  in that boolean array.
        /// 
        /// </summary>
        /// <param name="frowsA">The frows A.</param>
        /// <param name="rows">The rows.</param>
        /// <param name="fcolsA">The fcols A.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="frowCt">The frow ct.</param>
        /// <param name="fcolCt">The fcol ct.</param>
        public virtual void performFiltering(out bool [] frowsA, int rows, out bool [] fcolsA, int columns, out int frowCt, out int fcolCt)
        {
            frowCt  = rows;
            frowsA  = new bool [rows];
            for (int i=0;i<rows;i++) {frowsA[i]    = true;}
            fcolCt  = columns;
            fcolsA  = new bool [columns];
            for (int j=0;j<columns;j++) {fcolsA[j] = true;}

            _rowQueryMemberIndices = new int[rows];
            for (int i=0;i<rows;i++) {_rowQueryMemberIndices[i] = i;}
            _columnQueryMemberIndices = new int[columns];
            for (int j=0;j<columns;j++) {_columnQueryMemberIndices[j] = j;}

            if (frowCt <= 0 || fcolCt <= 0)
                _hasNoRenderCells = true;
        }

        /// <summary>
        /// Skips comments while the server product is unavailable or not initialized. Any failure
        /// here is traced and swallowed so that comments cannot break a refresh. chunk must be a
        /// DataChunk.
        /// </summary>
        public virtual void handleCommentsRefresh(Query q, int columns, int rows, Chunk chunk)
        {
            try
            {
                if (this.book == null)
                    return;

                ServerProviderInterface sp = this.book.serverProvider;
                if (sp == null)
                    return;

                ProductState productState = sp.getProductState();
                if (productState == ProductState.UNAVAILABLE || productState == ProductState.UNINITIALIZED)
                    return;

                // Comments are marked dirty before the refresh runs, so a failure partway leaves
                // them still flagged for another attempt.
                _commentsDirty = true;

                DataChunk dc = (DataChunk)chunk;

                if(showComments)
                    refreshCommentsDataChunk(rows, columns, q, dc);

                // The contributing-comment dictionaries are replaced on every pass, even when
                // comments are hidden, so no stale ids outlive a refresh.
                contribCommentAncestorMemids_CommentIDLDict = new Dictionary<int, List<int>>();
                _contribCommentID_actualMemidsDict = new Dictionary<int, int[]>();
                _contribCommentID_renderedMemidsDict = new Dictionary<int, int[]>();
                if (showComments && book.showContributingComments)
                {
                    refreshContributingCommentsDataChunk(q, dc);
                    _showingContributingComments = true;
                }
                else
                    _showingContributingComments = false;
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, ex.Message, Global.DebugMessageLevel.Dev);
            }
        }

    }
}
