using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using MemberSelectionHierarchyRule = Com.Garretra.Quasator.OfficeIntegration.Model.MemberSelectionHierarchyRule;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    [System.Xml.Serialization.XmlRoot(ElementName = "Table")]
    public class OlapTable : Table
    {
        /// <summary>
        /// Holds the dictionary from updateSlicersBasedOnVisibility, keyed by dimension type id,
        /// until that method's finally block clears it.
        /// </summary>
        private Dictionary<int, QueryChunkMember> _qcmDictCache;

        /// <summary>
        /// Constructor for OBO olap tables
        /// </summary>
        /// 
        public OlapTable() : base() { }

        /// <summary>
        /// These re-declared properties only forward to the base class, so that XML serialization
        /// writes them under the element and attribute names given here.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "ProtectedCrossings")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Crossing", Type = typeof(Crossing))]
        public new List<Crossing> ProtectedCrossings
        {
            get { return base.ProtectedCrossings; }
            set { base.ProtectedCrossings = value; }
        }

        [System.Xml.Serialization.XmlArray(ElementName = "CalculatedValues")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "CalculatedValue", Type = typeof(CalculatedValue))]
        public new CalculatedValue[] calculatedValues
        {
            get { return base.calculatedValues; }
            set { base.calculatedValues = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "filterZerosLocations")]
        public new String filterZerosLocations
        {
            get { return base.filterZerosLocations; }
            set { base.filterZerosLocations = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "filterNaNLocations")]
        public new String filterNaNLocations
        {
            get { return base.filterNaNLocations; }
            set { base.filterNaNLocations = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "filterValues")]
        public new String filterValues
        {
            get { return base.filterValues; }
            set { base.filterValues = value; }
        }

        [System.Xml.Serialization.XmlArray(ElementName = "Filters")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Filter", Type = typeof(Crossing))]
        public new Crossing[] filters
        {
            get { return base.filters; }
            set { base.filters = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "applySystemFilters")]
        public new bool applySystemFilters
        {
            get { return base.applySystemFilters; }
            set { base.applySystemFilters = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "styleRowDrillableHeader")]
        public new String styleRowDrillableHeader
        {
            get { return base.styleRowDrillableHeader; }
            set { base.styleRowDrillableHeader = value; }
        }

        [System.Xml.Serialization.XmlArray(ElementName = "QueryHierarchySubsets")]
        [System.Xml.Serialization.XmlArrayItem(typeof(QueryHierarchy), ElementName = "QueryHierarchySubset")]
        public new QueryHierarchy[] queryHierarchySubsets
        {
            get { return base.queryHierarchySubsets; }
            set { base.queryHierarchySubsets = value; }
        }

        protected override void layoutChunks()
        {
            base.layoutChunks();

            // at this time, the standard slicer stuff is good for olap tables.
            SlicerChunk sChunk = (SlicerChunk)getExistingChunk(Chunk.ChunkType.SlicerSelector);
            Chunk drillPathChunk = getExistingChunk(Chunk.ChunkType.DrillPath);
            Chunk colChunk = getExistingChunk(Chunk.ChunkType.ColumnHeader);
            Chunk rowChunk = getExistingChunk(Chunk.ChunkType.RowHeader);
            Chunk dataChunk = getExistingChunk(Chunk.ChunkType.Data);
            Chunk blankChunk = getExistingChunk(Chunk.ChunkType.Blank);
            Chunk filterChunk = getExistingChunk(Chunk.ChunkType.Filter);
            Chunk rankChunk = getExistingChunk(Chunk.ChunkType.Rank);

            int slicerOffset = 0;

            // slicer position

            if (sChunk != null)
            {
                // The slicer is always placed at row 1, column 1.
                sChunk.setExtents(1, 1, sChunk.width, sChunk.height); //goes at very top...
                slicerOffset += sChunk.height;
            }

            int filterHeight = 0;

            if (filterChunk != null)
            {
                var values = filterChunk.value;
                String filterString = null;

                if ((values != null) && (values.Length > 0) && (values[0, 0] != null))
                {
                    filterString = values[0, 0].ToString();
                }

                // An empty filter gets no extents and contributes height 0, so the later areas
                // move up.
                if (!String.IsNullOrEmpty(filterString)) // don't render an empty filter chunk
                {
                    filterChunk.setExtents((slicerOffset + 1), 1, filterChunk.width, filterChunk.height); //below sChunk
                    filterHeight = filterChunk.height;
                }
            }

            int rankHeight = 0;
            if (rankChunk != null)
            {
                var values = rankChunk.value;
                String rankString = null;

                if ((values != null) && (values.Length > 0) && (values[0, 0] != null))
                {
                    rankString = values[0, 0].ToString();
                }

                if (!String.IsNullOrEmpty(rankString)) // don't render an empty rank chunk
                {
                    // The rank area sits below the filter, or directly below the slicer when no
                    // filter is shown.
                    rankChunk.setExtents((slicerOffset + 1 + filterHeight), 1, rankChunk.width, rankChunk.height); //below sChunk
                    rankHeight = rankChunk.height;
                }
            }

            int drillPathHeight = 0;
            if (drillPathChunk != null)
            {
                var values = drillPathChunk.value;
                string dp = null;
                if ((values != null) && (values.Length > 0) && (values[0, 0] != null))
                {
                    dp = values[0, 0].ToString();
                }
                // A drill path with no text is not placed and adds no height.
                if (dp != null && dp.CompareTo("") != 0)
                {
                    drillPathChunk.setExtents((slicerOffset + filterHeight + rankHeight + 1), 1, drillPathChunk.width, drillPathChunk.height);
                    drillPathHeight = drillPathChunk.height;
                }
            }

            // From the top, the vertical order is slicer, filter, rank, drill path, then the
            // headers. Rows are 1-based. Example: slicer height 2, filter 1, no rank, drill path 1
            // puts the column header at row 5. Column headers start just right of the row header
            // width.
            colChunk.setExtents((slicerOffset + drillPathHeight + filterHeight + rankHeight + 1), rowChunk.width + 1, colChunk.width, colChunk.height);
            // Row headers and data both start on the row after the column header ends, so the
            // column header must be placed first.
            rowChunk.setExtents(colChunk.endRow + 1, 1, rowChunk.width, rowChunk.height);
            dataChunk.setExtents(colChunk.endRow + 1, rowChunk.endColumn + 1, dataChunk.width, dataChunk.height);
            // The blank chunk fills the top-left corner where the column header rows meet the row
            // header columns.
            blankChunk.setExtents(colChunk.startRow, rowChunk.startColumn, blankChunk.width, blankChunk.height);
        }

        protected override Chunk[] getCustomChunks()
        {
            Chunk[] baseChunks = base.getCustomChunks();
            int totalNewChunks = 3;
            if(baseChunks != null)
            {
                totalNewChunks += baseChunks.Length;
            }

            // The last three slots are reserved, in order, for drill path, rank and filter. A slot
            // stays null when its text is empty, or for the drill path when the table has no
            // render cells.
            Chunk[] econChunks = new Chunk[totalNewChunks];
            if(baseChunks != null)
            {
                for(int i = 0; i < baseChunks.Length; i++)
                {
                    econChunks[i] = baseChunks[i];
                }
            }

            if (!this.hasNoRenderCells)
            {
                Chunk drillPathChunk = new Chunk();
                string drillPath = getDrillPath();
                if (drillPath != null && drillPath.CompareTo("") != 0)
                {
                    // When the chunk is not due for processing, the existing chunk is reused
                    // instead of rebuilt. That chunk may be null.
                    if (chunkShouldBeProcessed(Chunk.ChunkType.DrillPath))
                    {
                        drillPathChunk = buildDrillPathChunk(drillPath);
                    }
                    else
                    {
                        drillPathChunk = getExistingChunk(Chunk.ChunkType.DrillPath);
                    }
                    econChunks[totalNewChunks - 3] = drillPathChunk;
                }
            }

            Chunk rankChunk = new Chunk();
            string rankString = getRankDisplayString();
            if (!String.IsNullOrEmpty(rankString))
            {
                if (chunkShouldBeProcessed(Chunk.ChunkType.Rank))
                {
                    rankChunk = buildRankChunk(rankString);
                }
                else
                {
                    rankChunk = getExistingChunk(Chunk.ChunkType.Rank);
                }
                econChunks[totalNewChunks - 2] = rankChunk;
            }

            Chunk filterChunk = new Chunk();
            string filterString = getFilterDisplayString();
            if (!String.IsNullOrEmpty(filterString))
            {
                if (chunkShouldBeProcessed(Chunk.ChunkType.Filter))
                {
                    filterChunk = buildFilterChunk(filterString);
                }
                else
                {
                    filterChunk = getExistingChunk(Chunk.ChunkType.Filter);
                }
                econChunks[totalNewChunks - 1] = filterChunk;
            }

            return econChunks;
        }

        private Chunk buildRankChunk(string rank)
        {
            Chunk retval = new Chunk();

            int numNonBlanks = 1;
            // The value is a single 1 x 1 cell holding the text. The padding loop runs only if
            // numNonBlanks is raised above 1.
            retval.value = new Object[1, numNonBlanks];

            for (int i = 0; i < (numNonBlanks - 1); i++)
            {
                retval.value[0, i] = "";
            }
            retval.value[0, (numNonBlanks - 1)] = rank;
            retval.type = Chunk.ChunkType.Rank;

            return retval;
        }

        private Chunk buildFilterChunk(string filter)
        {
            Chunk retval = new Chunk();

            int numNonBlanks = 1;
            retval.value = new Object[1, numNonBlanks];

            for (int i = 0; i < (numNonBlanks - 1); i++)
            {
                retval.value[0, i] = "";
            }
            retval.value[0, (numNonBlanks - 1)] = filter;
            retval.type = Chunk.ChunkType.Filter;

            return retval;
        }

        private string getDrillPath() 
        {
            Query query = getQuery();

            string rowDrillPath = getDrillPath(query.rowQueryChunk);
            string columnDrillPath = getDrillPath(query.columnQueryChunk);

            // Row and column paths are joined by the separator only when both are non-empty.
            // Example: row "R" and column "C" give R + separator + C; only "C" gives "C"; both
            // empty gives "".
            return (rowDrillPath.CompareTo("") == 0 ? "" : rowDrillPath) +
                (rowDrillPath.CompareTo("") == 0 ? "" : 
                    (columnDrillPath.CompareTo("") == 0 ? "" : Constants.Table_DrillPath_RowColumnSeparator)) +
                (columnDrillPath.CompareTo("") == 0 ? "" : columnDrillPath);
        }

        private Chunk buildDrillPathChunk(string dp)
        {
            Chunk retval = new Chunk();

            int numNonBlanks = 1;
            retval.value = new Object[1, numNonBlanks];

            for (int i = 0; i < (numNonBlanks - 1); i++)
            {
                retval.value[0, i] = "";
            }
            retval.value[0, (numNonBlanks - 1)] = dp;
            retval.type = Chunk.ChunkType.DrillPath;

            return retval;

        }

        private string getDrillPath(QueryChunk qc)
        {
            // Every unusable input yields an empty path, which means the drill path area is not
            // shown.
            if (qc == null) { return String.Empty; }

            Query q = getQuery();

            if (q == null || q.cube == null) { return String.Empty; }

            if (!qc.isNavigable(0, q)) { return String.Empty; }

            if (qc.hierarchies == null || qc.hierarchies.Length == 0) { return String.Empty; }

            QueryHierarchy qh = qc.hierarchies[0];
            if (qh == null) { return String.Empty; }
            int mainBlock = qh.getMainBlockIndex();
            if (mainBlock < 0) { return String.Empty; }

            // The path is built from the members of the main block on the first hierarchy, using
            // that hierarchy's display mode.
            return getDrillPath(
                    qc.getLocalMembers(0, 0, false)[mainBlock],
                    (Model.Hierarchy)qh.getMainBlockDisplayHierarchy(q.cube, q),
                    qh.displayModeEnum);
        }

        private string getDrillPath(Member[] memberSet, Hierarchy h, MetaDataEntity.DisplayMode displayMode)
        {
            System.Collections.ArrayList ancestorList = new System.Collections.ArrayList();

            Member[] commonAncestors = h.getCommonAncestors(memberSet);
            if (commonAncestors != null && commonAncestors.Length > 0)
            {
                ancestorList.AddRange(commonAncestors);
            }

            // With no common ancestors the path is empty, even when parents differ.
            if (ancestorList.Count == 0) { return ""; }

            string drillPath = "";
            Member p = null;
            bool ambiguousParent = false;
            // The parent of the first member is the reference. Any member with a different parent
            // object (compared by reference) marks the path as ambiguous.
            foreach (Member mem in memberSet)
            {
                if (p == null)
                {
                    p = h.getParent(mem);
                }
                if (h.getParent(mem) != p)
                {
                    ambiguousParent = true;
                    break;
                }
            }

            if (ambiguousParent)
            {
                drillPath = drillPath + (drillPath.CompareTo("") == 0 ? "" : Constants.Table_DrillPath_ContinuationString)
                    + Constants.Table_DrillPath_AmbiguousString;
            }

            // Each ancestor is placed in front of the text built so far, so the output order is
            // the reverse of the list order and the ambiguous marker ends up last. Example:
            // ancestors [X, Y] with ambiguous parents give Y, X, marker, joined by the
            // continuation string.
            for (int i = 0; i < ancestorList.Count; i++)
            {
                p = (Member)ancestorList[i];
                drillPath = p.getDisplayString(displayMode, false)
                    + (drillPath.CompareTo("") == 0 ? "" : Constants.Table_DrillPath_ContinuationString)
                    + drillPath;
            }

            return drillPath;
        }//end getDrillPath

        private List<SupplementalTable> _attachedSupplementalTables = new List<SupplementalTable>();
        public List<SupplementalTable> getAttachedSupplementalTables() { return _attachedSupplementalTables; }
        public void addAttachedSupplementalTable(SupplementalTable newSuppTable) { _attachedSupplementalTables.Add(newSuppTable); }
        public void removeAttachedSupplementalTable(SupplementalTable newSuppTable) { _attachedSupplementalTables.Remove(newSuppTable); }

        // Require that the Crossing's Hierarchies' dimension type codes match those registered in the cube for any attached SupplementalTables
        // This is pretty close to the BEx way - in BEx, each supplemental cube is associated by name with the source cube, essentially a constraint to ensure that the supplemental
        //   cube has 0'd-out cells referring to the account and measure hierarchies which have been "supplemented" in the source cube.
        // This implementation seems to be a bit more general in that we are allowing any dimensions whatsoever as long as a SuppTable with matching dimensions added to this
        //   OlapTable asserts support for that particular Crossing by account/measure.

        public override bool isSupplemented(Model.Crossing crossing, SupplementalTable suppTable = null)
        {
            // When writing to supplemented cells is allowed, no crossing is reported as
            // supplemented.
            if (this.writeToSupplementedOk == true)
            {
                return false;
            }

            List<SupplementalTable> suppTables = new List<SupplementalTable>();
            if (suppTable != null)
            {
                suppTables.Add(suppTable);
            }
            else
            {
                // This refers to the attached list itself rather than a copy; it is only read
                // below.
                suppTables = _attachedSupplementalTables;
            }
            if (suppTables == null || suppTables.Count <= 0) { return false; }

            // now if the cube doesn't have any supplemental tables added, the crossing can't be supplemented
            Model.Query q;

            // A given supplemental table is checked against its own query; otherwise this table's
            // query is used.
            if (suppTable == null)
            {
                q = this.getQuery();
            }
            else
            {
                q = suppTable.getQuery();
            }


            Model.TupleHM[] crossTHMs = crossing.getTuples(q);
            if (crossTHMs == null) { return false; } // something went wrong

            // get the dimension type codes in this crossing as an easier to search structure
            Dictionary<string, string> crossingtHMTuples = new Dictionary<string, string>(crossTHMs.Length);
            foreach (Model.TupleHM tHM in crossTHMs)
            {
                // Dictionary.Add throws if two tuples share a dimension type code.
                crossingtHMTuples.Add(tHM.hierarchy.dimensionTypeCode, tHM.member.Code);
            }

            // Get the account dimension on the cube
            string accountHierarchyTC = q.cube.getAccountHierarchy().dimensionTypeCode;

            // take out the THMs for the other dims, and try to find one where all the dims of interest match up. If this is never true, the crossing isn't supplemented
            foreach (SupplementalTable st in suppTables)
            {
                string accountMemberCode;
                if (!crossingtHMTuples.TryGetValue(accountHierarchyTC, out accountMemberCode))
                {
                    accountMemberCode = null;
                }

                // Get the measure dimension on the cube, this will always exist
                string measureMemberCode;
                if (!crossingtHMTuples.TryGetValue(st.measureHierarchyDimensionTypeCode, out measureMemberCode))
                {
                    measureMemberCode = null;
                }

                // this crossing is supplemented if this StupplementalTable supplements the account/measure pair
                bool accountMeasureSupplemented = false;
                // A crossing with no account member is never supplemented by this table. The
                // measure code may be null when it is passed on.
                if (accountMemberCode != null)
                {
                    accountMeasureSupplemented = st.isAccountAndMeasureSupplemented(accountMemberCode, measureMemberCode);
                }

                if (accountMeasureSupplemented)
                {
                    // One matching supplemental table is enough.
                    return true;
                }
            }

            return false;

            }

        public override bool hasAttachedSupplementalTables()
        {
            List<SupplementalTable> suppTables = getAttachedSupplementalTables();
            return (suppTables != null) && (suppTables.Count > 0);
        }

        private void handleSourceSlicerChange(ViewDependencyChangeEventArgs vdce)
        {
            if (!(vdce is SlicerChangeEventArgs))
                return;

            SlicerChangeEventArgs scea = (SlicerChangeEventArgs)vdce;
            List<SharedSlicer> impactedSlicers = sharedSlicersThatAreImpacted(scea.impactedSSList);

            // Only shared slicers affected by the change are processed.
            processSlicerChanges(impactedSlicers.ToArray());
        }

        protected override void ViewDependencyAttributeChanged(object sender, EventArgs e)
        {
            base.ViewDependencyAttributeChanged(sender, e);

            if ((e == null) || (!(e is ViewDependencyChangeEventArgs)))
                return;

            // hold onto view source object in to make things get cleaned up nicely
            ViewDependencyChangeEventArgs vdce = (ViewDependencyChangeEventArgs)e;

            // only handle slicer changes for now
            if (vdce.getChangeType() != ViewDependencyChangeEventArgs.ViewDependencyChangeType.SlicerChange)
                return;

            Global.DebugMessage("Olap table got a slicer change event. " + this.name, Global.DebugMessageLevel.Dev);
            handleSourceSlicerChange(vdce);
        }

        public override void selectionChangeOnView(ViewCoordinate vcoord)
        {
            Chunk retrievedChunk = getChunk(vcoord);
            if (retrievedChunk == null)
            {
                return;
            }

            // Only clicks on row or column header cells raise the selection event.
            if (retrievedChunk.type != Chunk.ChunkType.RowHeader &&
                retrievedChunk.type != Chunk.ChunkType.ColumnHeader)
            {
                return;
            }
            SelectionChangeEventArgs schea = new SelectionChangeEventArgs(vcoord);
            invokedViewDependencyAttributeChangeEvent(this, schea);
        }

        public override void postRefresh(bool refreshSuccessful)
        {
            base.postRefresh(refreshSuccessful);

                List<SupplementalTable> suppTables = getAttachedSupplementalTables();
                if ((suppTables != null) && (suppTables.Count > 0))
                {
                    foreach (SupplementalTable suppTable in suppTables)
                    {
                        // Supplemental tables are synced after the base refresh has finished.
                        suppTable.syncSuppScheduleWithSourceChanges();
                    }
                }
        }

        public QueryHierarchy getQueryHierarchySubset(string dimensionTypeCode)
        {
            if (!allowQueryHierarchySubsetting())
                return null;

            if (dimensionTypeCode == null || dimensionTypeCode.Length <= 0)
                return null;

            // Subsets are returned only after the book has marked them as saved.
            if (book == null || !book.savedQueryHierarchySubsets)
                return null;

            if (queryHierarchySubsets == null || queryHierarchySubsets.Length == 0)
                return null;

            QueryHierarchy retval = queryHierarchySubsets.FirstOrDefault(qh => qh.dimensionTypeCode.CompareTo(dimensionTypeCode) == 0);

            if (retval == null || retval == null)
                return null;

            return retval;
        }

        public void clearHierarchySubsetsOnQueryHierarchies()
        {
            if (!allowQueryHierarchySubsetting())
                return;

            if (queryHierarchySubsets == null || queryHierarchySubsets.Length == 0)
                return;

            Query q = getQuery();

            if (q == null || q.cube == null)
                return;

            foreach (QueryHierarchy queryHierarchySubset in queryHierarchySubsets)
            {
                QueryHierarchy queryHierarchyToClear = q.getQueryHierarchies().FirstOrDefault(qh => qh.dimensionTypeCode.CompareTo(queryHierarchySubset.dimensionTypeCode) == 0);
                if (queryHierarchyToClear == null || queryHierarchyToClear == null)
                    continue;

                // Hierarchies without an override are skipped, so clearing twice has no effect.
                if (queryHierarchyToClear.hierarchyOverride == null)
                {
                    Global.DebugMessage("QueryHierarchy already has no hierarchyOverride, not clearing!", Global.DebugMessageLevel.Dev);
                    continue;
                }

                queryHierarchyToClear.hierarchyOverride = null;
                // reset is called after changing the override so that the hierarchy picks up the
                // change.
                queryHierarchyToClear.reset();
            }
        }

        /// <summary>
        /// This method takes in a QueryHierarchy subset and converts it into the hierarchy override (DisplayHierarchy) which can ultimately be assigned to a QueryHierarchy.hierarchyOverride
        /// </summary>
        /// <param name="queryHierarchySubset"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        private QueryHierarchy.DisplayHierarchy getHierarchySubset(QueryHierarchy queryHierarchySubset, Query query)
        {
            if (queryHierarchySubset == null)
                return null;

            if (query == null || query.cube == null)
                return null;

            return queryHierarchySubset.createDisplayHierarchy(query.cube, query, true);
        }

        public void setHierarchySubsetsOnQueryHierarchies()
        {
            if (!allowQueryHierarchySubsetting())
                return;

            if (queryHierarchySubsets == null || queryHierarchySubsets.Length == 0)
                return;

            Query q = getQuery();

            if (q == null || q.cube == null)
                return;

            foreach (QueryHierarchy queryHierarchySubset in queryHierarchySubsets)
            {
                QueryHierarchy queryHierarchyToOverride = q.getQueryHierarchies().FirstOrDefault(qh => qh.dimensionTypeCode.CompareTo(queryHierarchySubset.dimensionTypeCode) == 0);
                if (queryHierarchyToOverride == null || queryHierarchyToOverride == null)
                    continue;

                // An existing override is never replaced here.
                if (queryHierarchyToOverride.hierarchyOverride != null)
                {
                    Global.DebugMessage("QueryHierarchy already has a hierarchyOverride, not setting again!", Global.DebugMessageLevel.Dev);
                    continue;
                }

                QueryHierarchy.DisplayHierarchy hierarchyOverride = this.getHierarchySubset(queryHierarchySubset, q);
                if (hierarchyOverride == null)
                    continue;

                queryHierarchyToOverride.hierarchyOverride = hierarchyOverride;
                // reset is called after the override is set so that the hierarchy picks up the new
                // display hierarchy.
                queryHierarchyToOverride.reset();
            }
        }

        private void handleTableQueryHierarchySubset(Hierarchy hierarchy, Query query)
        {
            if (hierarchy == null || query == null || query.cube == null)
                return;

            // this should get called at book file save time
            // do not add an override if we've already serialized the COM API added subsets already, since that would cause things to get totally confused
            if (this.book != null && this.book.savedQueryHierarchySubsets)
                return;

            // if there is already an analysis hierarchy subset set on this table, don't update it on save time
            if (this.queryHierarchySubsets != null && this.queryHierarchySubsets.Length > 0 && this.queryHierarchySubsets.Any(qh => qh.dimensionTypeCode.CompareTo(hierarchy.dimensionTypeCode) == 0))
                return;

            // look at the cube to figure out what's in the analysis hierarchy, and represent that in the table
            // (note that if the analysis hierarchy changes because of a calc member or vis rule execution, we won't get the proper analysis 
            //  hierarchy warning here because of the override in effect)
            QueryHierarchy analysisQueryHierarchy = query.getQueryHierarchy(hierarchy.dimensionTypeId);
            if (analysisQueryHierarchy == null)
                return;


            if (this.queryHierarchySubsets == null)
                this.queryHierarchySubsets = new QueryHierarchy[0];

            // A clone is stored, so later changes to the live query hierarchy do not change the
            // saved subset.
            QueryHierarchy clonedAnalysisQueryHierarchy = (QueryHierarchy)analysisQueryHierarchy.Clone();
            List<QueryHierarchy> qhsList = this.queryHierarchySubsets.ToList();
            qhsList.Add(clonedAnalysisQueryHierarchy);

            this.queryHierarchySubsets = qhsList.ToArray();
        }

        public void handleTableQueryHierarchySubsets()
        {
            
            // only handle for olap tables
            if (!this.allowQueryHierarchySubsetting()) { return; }
            
            // this should get called at book file save time
            // do not add an override if we've already serialized the COM API added subsets already, since that would cause things to get totally confused
            if (this.book.savedQueryHierarchySubsets)
                return;

            Query q = this.getQuery();
            if ((q == null) || (q.cube == null)) { return ; }

            // the handle method is able to handle null inputs in case hierarchy is null
            this.handleTableQueryHierarchySubset(q.cube.getAnalysisHierarchy(), q);
            // The flag is set even when no subset was added, so this runs once per book.
            this.book.setSavedQueryHierarchySubsetsToTrue = true;
        }

        private bool allowQueryHierarchySubsetting()
        {
            // don't add a hierarchy overrides replacement if the table is read-only
            if (this.readOnly)
                return false;

            // if this isn't an OLAP table, this is not applicable
            if (this.book == null || this.book.serverProvider == null)
                return false;

            // Subsetting applies only to writable tables of OBO product state.
            if (this.book.serverProvider.getProductState() != ProductState.OBO)
                return false;

            return true;
        }

        public override void reset()
        {
            // Missing member properties are handled before the base reset.
            handleMissingMemberProperties();
            base.reset();
        }

        public bool handleMissingMemberProperties()
        {
            Query q = getQuery();
            if (q == null || q.cube == null) { return false; }

            bool qReturn = q.handleMissingMemberProperties(q.cube);

            if (queryHierarchySubsets == null || queryHierarchySubsets.Length == 0) { return qReturn; }

            bool qhReturn = false;
            // The loop does not stop at the first true result, so every subset is processed.
            foreach (QueryHierarchy queryHierarchySubset in queryHierarchySubsets)
            {
                if (queryHierarchySubset.handleMissingMemberProperties(q.cube)) { qhReturn = true; }
            }

            // True if the query or any subset reported a change.
            if (qReturn == false && qhReturn == false) { return false;}

            return true;
        }

        // Update slicers based on visibility.
        // During refresh, slicer selections are updated by process/updateSlicer to match the returned slicer. That selection
        // in turn ends up in the collection member before the server filters it down taking visibility into account. For fully
        // hidden rows, this causes us to query for the first authorized member combination in hierarchy order, not the actually
        // visible combination.

        // To try to update the slicers to what is actually visible, we just put a check at the end of the collection member build
        // for fully hidden rows. If we are deep in some hierarchy the query will still return 0 rows, but hopefully it's better than
        // what we used to do.
        /// <summary>
        /// Tweaks the slicers to show the authorized member combination on hidden rows due to visibility rules defined.
        /// </summary>
        /// <param name="qcmDict">
        /// A dictionary mapping the collection member's id to the query chunk member with the id. This is to avoid having to build this dictionary multiple times,
        /// and resembles the internal structure we use for slicers.
        /// </param>
        /// <returns>True if the slicers on the table were updated for visibility.</returns>
        public override bool updateSlicersBasedOnVisibility(Dictionary<int, QueryChunkMember> qcmDict = null)
        {
            bool retVal = false;

            // Cache the member id to query chunk member mapping dictionary in order to be used down the call stack.
            if (qcmDict != null)
            {
                // The dictionary is cached so calls further down the stack can reach it. Returning
                // on the next line leaves the cache set, because the finally block below has not
                // been entered yet, so a later call without a dictionary can still use it.
                _qcmDictCache = qcmDict;

                // If the view hasn't already been refreshed
                // don't run the logic to update the slicer based on visibility.  
                // The active view dictionary won't contain the view's name until it's refreshed
                if (!book.getActiveViewHashTable().ContainsKey(this.name)) return false;
            }

            // With no dictionary passed and none cached, there is nothing to match slicer members
            // against.
            if (_qcmDictCache == null) { return false; }

            // Every path through this try clears the cache in the finally block, so a cached
            // dictionary serves at most one pass of the logic below.
            try
            {
                // If this view has already been refreshed don't re-run the logic to update the slicer based on visibility.  
                if (this.viewHasBeenRefreshedAtLeastOnce()) { return false; }

            Query q = getQuery();
                ProtectionMap pMap = base.getProtectionMap(true, null);

                // only run this logic for hidden data or for views with visibility rules defined
            if (!pMap.visibilityRuleExists()) return false;
            // This only runs when a visibility rule exists and it hides every cell.
            if (!pMap.isAllHidden()) return false;

                // get the refreshed slice
                SliceDescriptor sd = getSliceDescriptor(null);

                // set up the call to the server to get the valid slice
                ServerProviderInterface spi = this.book.serverProvider;
                if (spi == null) { return false; }

                TargetProviderInterface tpi = spi.getTPI();
                if (tpi == null) { return false; }

                int targetDimTypeId = tpi.getTargetDimension();
                if (targetDimTypeId == -1) { return false; }

                int targetHierarchyId = tpi.getTargetHierarchy(targetDimTypeId);
                if (targetHierarchyId == -1) { return false; }

                DataProtectionInfo dpInfo = getProtectionInformation(-1);

                // This list is filled in the same order as sd.slicers.dimTypeIds. nslIndex also
                // indexes sd.slicers.compressedMemberIds, so all three must stay aligned.
                SingleDimAxis[] navigableSlicerList = new SingleDimAxis[sd.slicers.dimTypeIds.Length];
                int nslIndex = 0;
                Hierarchy targetHierarchy = null;

                // for OBO, we have a navigable slicer list that tells us the navigable values for each of the slicer dimensions
                // on the table. Just to the query on the targetHierarchy to be able to pick the item for the target.
                foreach (int dimTypeId in sd.slicers.dimTypeIds)
                {
                    QueryHierarchy qh = q.getQueryHierarchy(dimTypeId);
                    Hierarchy qHierarchy = qh.getMetaDataHierarchy(q.cube, q);

                    // figure out the target hierarchy object, which is always going to come from the slicers in OBO
                    // and figure out the target member id which is being changed via the slicer sync for this table
                    int targetMemberId = 0;
                    
                    // The target member is taken only when the compressed slicer entry for this
                    // position holds exactly one member id. Otherwise targetMemberId stays 0 and
                    // the hierarchy is treated like any other below.
                    if (targetDimTypeId == qHierarchy.dimensionDTO.ID && targetHierarchyId == qHierarchy.Id)
                    {
                        targetHierarchy = qHierarchy;

                        if ((sd.slicers.compressedMemberIds != null) && (sd.slicers.compressedMemberIds.Length > nslIndex))
                        {
                            if (sd.slicers.compressedMemberIds[nslIndex] != null)
                            {
                                int[] decompressed = CommonUtils.uncompressStringToIntArray(sd.slicers.compressedMemberIds[nslIndex]);

                                // Currently there can only be one member on the target hierarchy.
                                if ((decompressed != null) && (decompressed.Length == 1))
                                {
                                    // retrieve the target member id
                                    targetMemberId = decompressed[0];
                                }
                            }
                        }
                    }

                    SingleDimAxis sda = new SingleDimAxis();
                    sda.hierarchyID = qHierarchy.Id;
                    sda.dimensionID = qHierarchy.dimensionDTO.ID;
                    // The target hierarchy is narrowed to the sliced member alone. Every other
                    // slicer keeps all of its client-side navigable members, so the server picks a
                    // visible combination around the target.
                    if (targetDimTypeId == qHierarchy.dimensionDTO.ID &&
                        targetHierarchyId == qHierarchy.Id &&
                        targetMemberId != 0)
                    {
                        // target dimension, target hierarchy
                        // set to the ONLY target member
                        sda.setMemberIDs(new int[] { targetMemberId }, true);

                        Global.DebugMessage("Set navigability of target hierarchy to just sliced member prior to call to getValidSlice.", Global.DebugMessageLevel.Dev);
                    }
                    else
                    {
                        // other dimensions or hierarchies on target dimension
                        // set to whatever is navigable on the client
                        Member[] navigableMembers = qh.getNavigableMembersFlat(q.cube, q);

                        int num = 0;
                        int[] memberIds = new int[navigableMembers.Length];
                        foreach (Member m in navigableMembers)
                        {
                            memberIds[num] = m.Id;
                            num++;
                        }

                        sda.setMemberIDs(memberIds, true);
                    }
                    navigableSlicerList[nslIndex] = sda;
                    nslIndex++;
                }

                // If none of the slicers is on the target hierarchy, there is nothing to move.
                if (targetHierarchy == null)
                {
                    return false;
                }

                SliceResponse response = null;

                // target allowable
                int targetSetId = tpi.getFormSetId();

                // get the dimension type codes which are impacted by the dpq
                getRuleParticipationDimensionTypeIdsRequest app = new getRuleParticipationDimensionTypeIdsRequest();
                app.vcubeId = q.cube.Id;
                app.formSetId = targetSetId;
                app.bitMask = this.getQueryVisibilityRulesBitMask();
                app.filterMemberCombination = getFilterMemberCombinationsString();

                String[] compressedDimTypeIds = this.book.serverProvider.getODCS().getRuleParticipationDimensionTypeIds(app);
                if (compressedDimTypeIds == null || compressedDimTypeIds.Length == 0)
                {
                    return false;
                }

                List<Dictionary<string, bool>> participatingRules = new List<Dictionary<string, bool>>();
                foreach (String compressedDimTypeId in compressedDimTypeIds)
                {
                    // Each rule becomes a set of dimension type codes; the value true is only a
                    // placeholder. ToDictionary throws if one compressed entry lists the same
                    // dimension twice.
                    participatingRules.Add(
                        compressedDimTypeId.uncompress<int>().ToDictionary<int, string, bool>(
                                dimTypeId => q.cube.getHierarchyByDimensionType(dimTypeId).dimensionTypeCode,
                                dimTypeId => true));
                }

                if (participatingRules.Count <= 0)
                {
                    return false;
                }

                // confirm that this rule actually impacts the target binding - i.e. we want to ensure that we don't try to
                // make user-friendly a slicer which is entirely non-navigable
                bool ruleImpacted = false;
                foreach (Dictionary<string, bool> rule in participatingRules)
                {
                    // A rule counts only if it involves the target hierarchy's dimension.
                    if (rule.ContainsKey(targetHierarchy.dimensionTypeCode))
                    {
                        ruleImpacted = true;
                        break;
                    }
                }

                if (!ruleImpacted) { return false; }

                // Call the getValidSlice with current Slice selection.
                try
                {

                    getValidSliceRequest run = new getValidSliceRequest();
                    run.dataProtectionQuery = dpInfo.convertToODCSDPQ();
                    run.sliceDescriptor = sd;
                    run.navigableSlicerList = navigableSlicerList;

                    // If the first answer has no slicers, rows and columns are emptied on the same
                    // slice descriptor and the call is repeated, so only the targets come back.
                    // This changes sd in place.
                    response = spi.getODCS().getValidSlice(run).response;

                    // this appears to be a buggy way of operating the getValidSlice call, but in test, this gets the proper behavior
                    // Set the slicer and axes to none so we only get the targets back.
                    if (response == null || response.slicers == null || response.slicers.dimTypeIds == null || response.slicers.dimTypeIds.Length == 0)
                    {
                        sd.rows = new AxisDescriptor();
                        sd.rows.compressedMemberIds = new String[0];
                        sd.rows.dimTypeIds = new int[0];

                        sd.columns = new AxisDescriptor();
                        sd.columns.compressedMemberIds = new String[0];
                        sd.columns.dimTypeIds = new int[0];

                        run.dataProtectionQuery = dpInfo.convertToODCSDPQ();
                        run.sliceDescriptor = sd;
                        run.navigableSlicerList = navigableSlicerList;

                        response = spi.getODCS().getValidSlice(run).response;

                    }

                }
                catch (Exception e)
                {
                    // A failed call is logged and not rethrown. Response then stays null or keeps
                    // the first answer, and the check below decides what happens.
                    Global.TraceException(e, "Failed to update slicers based on visibility rules.", Global.DebugMessageLevel.Error);
                }

                if (response == null || response.slicers == null || response.slicers.dimTypeIds == null || response.slicers.dimTypeIds.Length == 0)
                {
                    return false;
                }

                int newIndex = -1;
                // newIndex runs in step with response.slicers.compressedMemberIds, so that array
                // must be ordered like dimTypeIds.
                foreach (int dimTypeId in response.slicers.dimTypeIds)
                {
                    newIndex++;

                    QueryChunkMember qcm = null;
                    if (_qcmDictCache == null || _qcmDictCache.TryGetValue(dimTypeId, out qcm))
                    {
                        int[] cmids = CommonUtils.uncompressStringToIntArray(response.slicers.compressedMemberIds[newIndex]);
                        // A slicer is updated only when the server returns exactly one member and
                        // it differs from the current one.
                        if ((cmids.Length == 1) && (qcm.member.Id != cmids[0]))
                        {
                            Member m = q.getQueryHierarchy(dimTypeId).getMetaDataHierarchy(q.cube, q).getMember(cmids[0]);

                            if (m != null)
                            {
                                //store off the member code before it is on query chunk member gets updated
                                String oldCode = qcm.memberCode;

                                // For some reason we need to update the member code in the chunk to get the slicer to display the new value correctly
                                qcm.memberCode = m.Code;
                                qcm.member = m;

                                retVal = true;

                                // also need to update the selections built from the query, because the refresh process copies from query->displayState
                                //this assumes that olap based tables can only have a single column based slicer chunk
                                if (q != null && q.slicerQueryChunk != null && q.slicerQueryChunk.displayState != null && q.slicerQueryChunk.displayState.children != null)
                                {

                                    //this assumes that olap based tables can only have a single column based slicer chunk
                                    QueryChunkMember rootQCM = q.slicerQueryChunk.displayState.children[0];

                                    if (rootQCM != null)
                                    {
                                        //do not go past the leaf member on this number
                                        int count = 0;

                                        // This walks only the first-child chain from the root,
                                        // changing the first node whose code equals the old code.
                                        // It stops at a node with no children or a null first
                                        // child.
                                        while (true)
                                        {
                                            //find a match on the old code, and update to the new member object and code
                                            if (oldCode == rootQCM.memberCode)
                                            {
                                                rootQCM.memberCode = m.Code;
                                                rootQCM.member = m;
                                                break;
                                            }

                                            if (rootQCM.children == null || rootQCM.children[0] == null)
                                            {
                                                //break out scot free
                                                break;
                                            }
                                            else
                                            {
                                                //move down
                                                rootQCM = rootQCM.children[0];
                                                count++;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // True only if at least one query chunk member was replaced.
                return retVal;

            }
            finally
            {
                // always clear the cached dictionary
                _qcmDictCache = null;
            }
        }


        /// <summary>
        /// Builds the form set analysis rule from the saved subset on the analysis hierarchy. The
        /// result keeps only the original rule entries whose members are not excluded from the
        /// subset.
        /// </summary>
        protected override MemberSelectionHierarchyRule getFormsetAnalysisRule()
        {
            // Subset rules apply only after the book has saved hierarchy subsets.
            if (!this.book.savedQueryHierarchySubsets)
                return null;

            Query q = this.getQuery();
            if (q == null || q.cube == null) { return null; }
            
            Cube cube = q.cube;
            Hierarchy analysisHierarchy = cube.getAnalysisHierarchy();
            if (analysisHierarchy == null)
                return null;

            QueryHierarchy queryHierarchySubset = this.getQueryHierarchySubset(analysisHierarchy.dimensionTypeCode);
            if (queryHierarchySubset == null)
                return null;

            QueryHierarchy analysisQueryHierarchy = q.getQueryHierarchy(analysisHierarchy.dimensionTypeId);
            if (analysisQueryHierarchy == null)
                return null;

            if (queryHierarchySubset.members == null || (queryHierarchySubset.members.Length == 0))
                return null;

            if (analysisQueryHierarchy.members == null || (analysisQueryHierarchy.members.Length == 0))
                return null;

            QueryMember[] analysisMembers = analysisQueryHierarchy.members;
            Dictionary<string, QueryMember> analysisMemberCodesToQueryMembers = new Dictionary<string, QueryMember>(analysisMembers.Length);
            // Dictionary.Add throws if two analysis members share a code.
            foreach(QueryMember qm in analysisMembers)
                analysisMemberCodesToQueryMembers.Add(qm.code, qm);

            QueryMember[] subsetMembers = queryHierarchySubset.members;
            Dictionary<string, QueryMember> subsetMemberCodesToQueryMembers = new Dictionary<string, QueryMember>(subsetMembers.Length);
            // Dictionary.Add throws if two subset members share a code.
            foreach (QueryMember qm in subsetMembers)
                subsetMemberCodesToQueryMembers.Add(qm.code, qm);

            // check to see if our analysis members contain the same codes as the subset members
            // if so, don't update the analysis hierarchy, which would be inappropriate in this case
            bool diff = false;
            // Member codes are dictionary keys, so each code can appear only once. That makes
            // equal counts plus every subset code found among the analysis codes mean the two sets
            // are the same.
            if (subsetMembers.Length != analysisMembers.Length)
            {
                diff = true;
            }
            else
            {
                foreach(QueryMember subsetQM in subsetMembers)
                {
                    string memberCode = subsetQM.code;
                    if (!analysisMemberCodesToQueryMembers.ContainsKey(memberCode))
                    {
                        diff = true;
                        break;
                    }
                }
            }

            // The caller must treat null as "no change needed", not as an error.
            if (!diff)
                return null; // null response indicates no changes are needed, call method should check for this condition

            // now create the final rules based on the original rules and the members not in the subset
            List<int> memberIdsNotInSubset = new List<int>(subsetMembers.Length);
            MemberSelectionHierarchyRule original = queryHierarchySubset.getMemberSelectionHierarchyRules(cube);
            
            foreach (QueryMember am in analysisMembers)
            {
                string memberCode = am.code;

                if (!subsetMemberCodesToQueryMembers.ContainsKey(memberCode))
                {
                    memberIdsNotInSubset.Add(am.getMemberId(analysisHierarchy));
                }
            }

            // If every analysis member is in the subset, the original rule is returned unchanged.
            // It is still a fresh rule object from getMemberSelectionHierarchyRules, so nothing on
            // the subset is altered.
            if (memberIdsNotInSubset == null ||  memberIdsNotInSubset.Count <= 0) { return original; }

            // The arrays are sized by the number of original rule entries and trimmed to the
            // entries kept. Example: analysis members A, B, C, D, E and subset A, B, C give D and
            // E as excluded ids.
            int[] newRuleIds = new int[original.memberIds.Length];
            int[] newRuleTypes = new int[original.memberIds.Length];
            int newIdIdx = 0;
            // Rule ids and rule types are parallel arrays, so both are copied at the same index.
            // Any rule entry whose member id is in the excluded list is dropped.
            for (int i = 0; i < original.memberIds.Length; i++)
            {
                int current = original.memberIds[i];
                if (!memberIdsNotInSubset.Contains(current))
                {
                    newRuleIds[newIdIdx] = current;
                    newRuleTypes[newIdIdx] = original.memberSelectionRuleTypes[i];
                    newIdIdx++;
                }
            }

            Array.Resize(ref newRuleIds, newIdIdx);
            Array.Resize(ref newRuleTypes, newIdIdx);

            // The changes go onto the rule object that getMemberSelectionHierarchyRules returned,
            // which is then handed back to the caller.
            original.memberIds = newRuleIds;
            original.memberSelectionRuleTypes = newRuleTypes;

            return original;
        }

    }//end class olapTable
}//end namespace
