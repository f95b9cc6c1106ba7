/*
 * Builds and positions the extra chunks of a supplemental table, and adds or copies its detail
 * members through a supplemental data provider. getCustomChunks appends a total/average header and
 * total row, plus a top-down non-allocated header and row when _topDown is set, after the base
 * chunks. layoutChunks then stacks everything below an optional slicer and fills the top-down row
 * from the source table's allocation info. layoutChunks fetches the custom chunks without null
 * checks, so it relies on getCustomChunks having created them, and chunkShouldBeProcessed forces
 * all four to be rebuilt each time. The coordinate helpers and the add/copy methods share the
 * detail hierarchy and the view's chunk map, and both editing methods refresh the detail chunk
 * when they succeed.
 */
using System.Collections.Generic;
using GARRETRA.ParameterPrompting.RunTime ;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using com.garretra.prompts;
using System.Windows.Forms;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;
using System.Text;
using System.IO;
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class SupplementalTable : Table, SupplementalTableInterface
    {
        /// <summary>
        /// Places the standard chunks in 1-based sheet coordinates (start row, start column, width,
        /// height), then the top-down row and two total rows under the data. It also computes each
        /// top-down cell's value, so it must run after getCustomChunks has sized those chunks.
        /// </summary>
        protected override void layoutChunks()
        {
            base.layoutChunks();

            SlicerChunk slicerchunk = (SlicerChunk)getExistingChunk(Chunk.ChunkType.SlicerSelector);
            Chunk colheader = getExistingChunk(Chunk.ChunkType.ColumnHeader);
            Chunk rowheader = getExistingChunk(Chunk.ChunkType.RowHeader);
            Chunk data = getExistingChunk(Chunk.ChunkType.Data);
            Chunk blank = getExistingChunk(Chunk.ChunkType.Blank);


            // Rows used above the column header; with a slicer 2 rows tall, the column header
            // starts at row 3.
            int offset = 0;
            if (slicerchunk != null)
            {
                // The slicer keeps its own size and is pinned to the top-left cell.
                slicerchunk.setExtents(1, 1, slicerchunk.width, slicerchunk.height);
                offset += slicerchunk.height;
            }

            // The column header sits to the right of the row header: with a row header 2 columns
            // wide, it starts at column 3.
            colheader.setExtents(offset + 1, rowheader.width + 1, colheader.width, colheader.height);
            // The row header and data begin on the row after the column header ends, so their rows
            // line up one for one.
            rowheader.setExtents(colheader.endRow + 1, 1, rowheader.width, rowheader.height);
            data.setExtents(colheader.endRow + 1, rowheader.endColumn + 1, data.width, data.height);
            // The blank chunk fills the top-left corner, where the column header rows cross the
            // row header columns.
            blank.setExtents(colheader.startRow, rowheader.startColumn, blank.width, blank.height);

            Chunk topDownNonAllocated = getExistingChunk(Chunk.ChunkType.TopDownNonAllocated);
            // Extra rows inserted between the data and the total rows; it is 1 when the top-down
            // row exists and 0 otherwise.
            int rowOffset = 0;
            if (topDownNonAllocated != null)
            {
                // The top-down row is one row tall, as wide as the data, and starts at column 2,
                // beside its one-cell header in column 1.
                topDownNonAllocated.setExtents(rowheader.endRow + 1, 2, data.width, 1);
                rowOffset = 1;
                getExistingChunk(Chunk.ChunkType.HeaderTopDownNonAllocated).setExtents(rowheader.endRow + 1, 1, 1, 1);
                
                ClientDetailHierarchy detailHierarchy = getDetailHierarchy();
                ClientMeasureHierarchy measureHierarchy = getMeasureHierarchy();
  
                Table sourceTable = null;
                // The source table is found by view name in the workbook; the first match wins,
                // and sourceTable stays null if no view has that name.
                foreach (View v in book.views)
                {
                    if (v.name.Equals(sourceTableName))
                    {
                        sourceTable = (Table) v;
                        break;
                    }
                }
                
                Hierarchy sourceDetailHierarchy = null;
                Hierarchy sourceMeasureHierarchy = null;
                if (sourceTable != null)
                {
                    // The source table's hierarchies are looked up by this table's dimension type
                    // ids, so detail and measure members can be mapped across tables.
                    sourceDetailHierarchy = sourceTable.getHierarchy(detailHierarchy.dimensionTypeId);
                    sourceMeasureHierarchy = sourceTable.getHierarchy(measureHierarchy.dimensionTypeId);
                }

                // The owner member is the detail owner code resolved in the source table, or null
                // when no source hierarchy was found.
                Member ownerMember = sourceDetailHierarchy == null ? null : sourceDetailHierarchy.getMember(detailHierarchy.detailOwnerMemberCode);

                ClientMeasureHierarchy cmeasureHierarchy = getMeasureHierarchy();
                QueryChunk columnQueryChunk = getQuery().columnQueryChunk;
                // The chunk value is object[1, n], so Length equals the number of data columns n,
                // and i is both the column index and the index into _columnQueryMemberIndices.
                for (int i =0; i < topDownNonAllocated.value.Length; i++)
                {
                    if (cmeasureHierarchy != null)
                    {
                        Member colMember = columnQueryChunk.getMember(0, _columnQueryMemberIndices[i]);
                        SupplementalDataMeasureMember csdMeasureMember = null;
                        if (colMember != null)
                        {
                            csdMeasureMember = cmeasureHierarchy.getSupplementalDataMeasureMember(colMember);
                        }

                        // A supplemental measure without the Total bit in its columnOperation gets
                        // no top-down value. Measures that are not supplemental, and columns with
                        // no member, still go on.
                        if (csdMeasureMember != null && (csdMeasureMember.columnOperation & SupplementalDataMeasureMember.ColumnOperation_Total) == 0)
                        {
                            topDownNonAllocated.value[0, i] = null;
                            continue;
                        }
                    }

                    double val = 0;
                    Member allocOwner = null;
                    // NaN marks "no allocation found". It stays NaN when the allocation lookup
                    // below is skipped.
                    double top = double.NaN;


                    TupleHM[] substitutedColumnTuples = null;
                    // The crossing is taken from the first data row of column i, so the value
                    // comes from the column's tuples and not from any one detail row.
                    int startRow = data.startRow;
                    int startCol = data.startColumn + i;

                    ViewCoordinate vc = new ViewCoordinate(startRow, startCol);
                

                   
                    // A queried crossing is preferred, with the read-complete crossing as a
                    // fallback. If both are null, no substitution happens and the cell ends up
                    // null.
                    TupleHM[] qcrossing = getQueriedCrossing(vc, false);
                    if (qcrossing == null)
                    {
                        qcrossing = getReadCompleteCrossing(vc, false);
                    }

                    CalculatedMember mMember = null;
                    if (qcrossing != null && sourceTable != null) { 
                        // The supplemental tuples are rewritten in terms of the source table's
                        // measure and detail hierarchies and owner member, so the allocation
                        // lookup can run against the source cube.
                        substitutedColumnTuples = substituteSourceForSuppTuples(qcrossing, sourceMeasureHierarchy, sourceDetailHierarchy, ownerMember, out mMember);
                    }

                    
                    // While a spread is in progress the allocation lookup is skipped, top stays
                    // NaN, and the cell is cleared.
                    if (!doingSpread)
                    {
                        if (book != null && substitutedColumnTuples != null && sourceTable != null)
                        {
                            // writingBack is true only when the source book neither writes back on
                            // refresh nor is offline.
                            bool writingBack = !(sourceTable.book.writebackOnRefresh || sourceTable.book.offline);
                            Allocation.getAllocationInfo(new AllocationParms(
                                    sourceTable, 
                                    sourceTable.book.serverProvider, 
                                    sourceTable.book, 
                                    sourceTable.book.htCDA,
                                    writingBack),
                                false, 
                                sourceTable.getQuery().cube, 
                                substitutedColumnTuples, 
                                true,
                                out allocOwner, 
                                out top);
                        }
                    }
                    
                    val = top;

                    // A cell with no allocation owner or no numeric top value is left empty.
                    if (allocOwner == null || double.IsNaN(val))
                    {
                        topDownNonAllocated.value[0, i] = null;
                    }
                    else
                    {
                        // The first two entries are row offsets from this row, which sits directly
                        // under the data, back to the first and last data rows. With 5 data rows
                        // this gives { -5, -1, val }, where val is the allocation top value.
                        topDownNonAllocated.value[0, i] = new double[] { -1*data.height , -1, val };
                    }

                }
            }
            // The total-row header and total row are two rows tall and move down one row when the
            // top-down row exists. Both are fetched without a null check, so getCustomChunks must
            // already have added them.
            getExistingChunk(Chunk.ChunkType.TotalRowHeader).setExtents(rowheader.endRow + 1 + rowOffset, 1, 1, 2);
            getExistingChunk(Chunk.ChunkType.TotalRow).setExtents(rowheader.endRow + 1 + rowOffset, 2, data.width, 2);
        }
        /// <summary>
        /// Returns the base chunks followed by this table's custom chunks at fixed slots counted
        /// from the end. Example: with 3 base chunks and _topDown set, the size is 3 + 2 + 2 = 7.
        /// The top-down header goes to slot 3, the top-down row to 4, the total-row header to 5 and
        /// the total row to 6. Without _topDown the size is 5, and the total header and row take
        /// slots 3 and 4.
        /// </summary>
        protected override Chunk[] getCustomChunks()
        {
            Chunk[] previousChunks = base.getCustomChunks();


            int customChunkSize = 2;

            ClientDetailHierarchy cdMember = getDetailHierarchy();
            Table sourceTable = null;
            // The source table is resolved by name, as in layoutChunks. When no match is found,
            // the owner member stays null and the labels fall back to the raw owner code.
            foreach (View v in book.views)
            {
                if (v.name.Equals(sourceTableName))
                {
                    sourceTable = (Table)v;
                    break;
                }
            }
            Hierarchy sourceDetailHierarchy = null;
            Member ownerMember = null;
            if (sourceTable != null)
            {
                 sourceDetailHierarchy = sourceTable.getHierarchy(cdMember.dimensionTypeId);
                 ownerMember = sourceDetailHierarchy.getMember(cdMember.detailOwnerMemberCode);
            }
             
            // When the top-down row is present, every total formula must reach one row further up
            // past it, so this offset is subtracted below.
            int offsetForTopDownNonAlloc = 0;
            if (_topDown) {
                customChunkSize =  customChunkSize + 2;
                offsetForTopDownNonAlloc = 1;
            }

            if (previousChunks != null)
            {
                customChunkSize = customChunkSize + previousChunks.Length;
            }

            Chunk[] chunks = new Chunk[customChunkSize];

            if (previousChunks != null)
            {
                for (int i=0; i<previousChunks.Length; i ++)
                {
                    chunks[i] = previousChunks[i];
                }
            }

            if (_topDown)
            {
                Chunk topDown = null;
                if (chunkShouldBeProcessed(Chunk.ChunkType.HeaderTopDownNonAllocated))
                {
                    topDown = new Chunk();
                    topDown.type = Chunk.ChunkType.HeaderTopDownNonAllocated;
                    topDown.value = new object[1, 1];
                    // The default label is the raw detail owner code. It is replaced by the owner
                    // member's display string, in the display mode of the source query hierarchy
                    // with the matching dimension type code, when one is found.
                    string detailRowHeader = getDetailHierarchy().detailOwnerMemberCode;
                    QueryHierarchy[] allRowHierarchies = sourceTable == null ? new QueryHierarchy[0] : sourceTable.getQuery().getQueryHierarchies();
                    for (int i = 0; i < allRowHierarchies.Length; i++)
                    {
                        if (((QueryEntity) allRowHierarchies[i]).code.Equals(sourceDetailHierarchy.dimensionTypeCode))
                        {
                            MetaDataEntity.DisplayMode dm = allRowHierarchies[i].displayModeEnum;
                            detailRowHeader = ownerMember.getDisplayString(dm, false);
                            break;
                        }
                    }
                    
                    // The resource format string receives the owner label as its argument.
                    string detailRowHeaderText = string.Format(_rmT.GetString(Constants.FMSNonAllocRowHeaderLabel),  detailRowHeader);
                    topDown.value[0, 0] = detailRowHeaderText;
                }
                else
                {
                    topDown = getExistingChunk(Chunk.ChunkType.HeaderTopDownNonAllocated);
                }

                chunks[customChunkSize-4] = topDown;

                Chunk topDown2 = null;
                if (chunkShouldBeProcessed(Chunk.ChunkType.TopDownNonAllocated))
                {
                    topDown2 = new Chunk();
                    topDown2.type = Chunk.ChunkType.TopDownNonAllocated;
                    Chunk data = getExistingChunk(Chunk.ChunkType.Data);
                    // One row with one cell per data column. The column count comes from the
                    // bounds of the data value's second dimension, e.g. bounds 0..4 give 5.
                    topDown2.value = new object[1, data.value.GetUpperBound(1) - data.value.GetLowerBound(1) + 1];
                }
                else
                {
                    topDown2 = getExistingChunk(Chunk.ChunkType.TopDownNonAllocated);
                }
                chunks[customChunkSize - 3] = topDown2;

            }

            Chunk totalRowHeader = null;
            if (chunkShouldBeProcessed(Chunk.ChunkType.TotalRowHeader))
            {
                totalRowHeader = new Chunk();
                totalRowHeader.type = Chunk.ChunkType.TotalRowHeader;
                // Two rows by one column: row 0 holds the average label and row 1 the total label,
                // matching the two rows of the total row chunk.
                totalRowHeader.value = new object[2, 1];
                string aggSource = getDetailHierarchy().detailOwnerMemberCode;
                QueryHierarchy[] rowHiers = sourceTable == null ? new QueryHierarchy[0] : sourceTable.getQuery().getQueryHierarchies();
                for (int i = 0; i < rowHiers.Length; i++)
                {
                    if (((QueryEntity)rowHiers[i]).code.Equals(sourceDetailHierarchy.dimensionTypeCode))
                    {
                        MetaDataEntity.DisplayMode dm = rowHiers[i].displayModeEnum;
                        aggSource = ownerMember.getDisplayString(dm, false);
                        break;
                    }
                }
                string totalRowHeaderText = string.Format(_rmT.GetString(Constants.FMSTotalRowHeaderLabel), aggSource );
                totalRowHeader.value[1, 0] = totalRowHeaderText;
                totalRowHeaderText = string.Format(_rmT.GetString(Constants.FMSAverageRowHeaderLabel), aggSource);
                totalRowHeader.value[0, 0] = totalRowHeaderText;
            }
            else
            {
                totalRowHeader = getExistingChunk(Chunk.ChunkType.TotalRowHeader);
            }

            chunks[customChunkSize-2] = totalRowHeader;

            Chunk totalRowChunk = null;
            if (chunkShouldBeProcessed(Chunk.ChunkType.TotalRow))
            {
                totalRowChunk = new Chunk();
                totalRowChunk.type = Chunk.ChunkType.TotalRow;
                Chunk data = getExistingChunk(Chunk.ChunkType.Data);
                // Row 0 is the average row and row 1 the total row, each as wide as the data.
                totalRowChunk.value = new object[2, data.value.GetUpperBound(1) - data.value.GetLowerBound(1) + 1];

                ClientMeasureHierarchy cmeasureHierarchy = getMeasureHierarchy();
                QueryChunk columnQueryChunk = getQuery().columnQueryChunk;
                // When there is no client measure hierarchy, nothing is assigned and every cell
                // stays null.
                for (int i = 0; i < totalRowChunk.value.GetLength(1); i++)
                {
                    if (cmeasureHierarchy != null)
                    {
                        Member colMember = columnQueryChunk.getMember(0, _columnQueryMemberIndices[i]);
                        SupplementalDataMeasureMember csdMeasureMember = null;
                        if (colMember != null)
                        {
                            csdMeasureMember = cmeasureHierarchy.getSupplementalDataMeasureMember(colMember);
                        }
                        // Row 0 gets an average entry unless the column's supplemental measure
                        // lacks the Average bit. Non-supplemental columns always get one.
                        if (csdMeasureMember != null && (csdMeasureMember.columnOperation & SupplementalDataMeasureMember.ColumnOperation_Average) == 0)
                        {
                            totalRowChunk.value[0, i] = null;
                        }
                        else
                        {
                            // The pair gives row offsets from the average row back to the first
                            // and last data rows. With 5 data rows it is { -5, -1 }, or { -6, -2 }
                            // when the top-down row sits between the data and the totals.
                            totalRowChunk.value[0, i] = new int[] { -1 * data.height - offsetForTopDownNonAlloc, -1 - offsetForTopDownNonAlloc };
                        }

                        // The total cell is cleared when the measure lacks the Total bit. It is
                        // also cleared when the column member is client-calculated and the cell at
                        // query coordinate (0, i) is write-protected or read-protected.
                        if (csdMeasureMember != null && (csdMeasureMember.columnOperation & SupplementalDataMeasureMember.ColumnOperation_Total) == 0)
                        {
                            totalRowChunk.value[1, i] = null;
                        }
                        else if (isProtectedCell(new QueryCoordinate(0, i), null, false, 0) 
                             && colMember != null && colMember.isClientCalculatedMember())
                        {
                            totalRowChunk.value[1, i] = null;
                        }
                        else if( isReadProtectedCell(new QueryCoordinate(0, i), null, false, 0) 
                             && colMember != null && colMember.isClientCalculatedMember())
                        {
                            totalRowChunk.value[1, i] = null;
                        } 
                        else {
                            // The total row is one row lower than the average row, so both offsets
                            // move one row further back. With 5 data rows and no top-down row this
                            // gives { -6, -2 }.
                            totalRowChunk.value[1, i] = new int[] { -1 * data.height - offsetForTopDownNonAlloc - 1, -2 - offsetForTopDownNonAlloc };
                        }
                    }
                  
                }
            }
            else
            {
                totalRowChunk = getExistingChunk(Chunk.ChunkType.TotalRow);
            }


            chunks[customChunkSize-1] = totalRowChunk;

            return chunks;
        }



        /// <summary>
        /// Before any chunks exist, everything is processed. The four custom chunk types are always
        /// rebuilt, so their labels and formulas follow the current data width and hierarchies. All
        /// other types defer to the base rule.
        /// </summary>
        public override bool chunkShouldBeProcessed(Chunk.ChunkType chunktype)
        {
            if (chunks == null)
            {
                return true;
            }

            if (chunktype == Chunk.ChunkType.TotalRowHeader)
            {
                return true;
            }

            if (chunktype == Chunk.ChunkType.HeaderTopDownNonAllocated)
            {
                return true;
            }
            if (chunktype == Chunk.ChunkType.TotalRow)
            {
                return true;
            }
            if (chunktype == Chunk.ChunkType.TopDownNonAllocated)
            {
                return true;
            }
            return base.chunkShouldBeProcessed(chunktype);
        }

        /// <summary>
        /// Builds a calculated member that replaces the given measure in place: the same code and
        /// position code, with the supplemental cube's code and the caller's formula text. It
        /// returns null if the query, the supplemental cube, the measure hierarchy, the measure
        /// within that hierarchy, or the created member is missing.
        /// </summary>
        public CalculatedMember makeMeasureMemberCalculated(Member measureMember, string formulaUserLocale)
        {
            Query q = getQuery();
            if (q == null) { return null; }
            Cube c = q.cube;
            if (c == null || !(c is SupplementalTableCube)) { return null; }
            SupplementalTableCube stc = (SupplementalTableCube)c;

            ClientMeasureHierarchy myMeasureHierarchy = getMeasureHierarchy();
            if (myMeasureHierarchy == null) { return null; }
            Member checkSuppMember = myMeasureHierarchy.getMember(measureMember.Code);
            if (checkSuppMember == null) { return null; }
            CalculatedMember calcMemb = createCalculatedMember();
            if (calcMemb == null) return null;

            calcMemb.code = measureMember.Code;
            calcMemb.cubeCode = stc.Code;
            calcMemb.description = measureMember.Description;
            calcMemb.dimTypeCode = myMeasureHierarchy.dimensionTypeCode;
            calcMemb.formulaUserLocale = formulaUserLocale;
            calcMemb.name = measureMember.Name;
            calcMemb.positionMemberCode = measureMember.Code;
            calcMemb.replaceMember = true;

            return calcMemb;
        }

        /// <summary>
        /// Returns the zero-based row of the coordinate within the row header, or -1 when the
        /// coordinate is invalid, outside the row header, or the table has no detail members.
        /// Example: a row header starting at row 4 and a coordinate on row 6 give 2.
        /// </summary>
        public int getValidDetailMemberIndex(ViewCoordinate vcoord)
        {
            if (!vcoord.isValid())
            {
                return -1;
            }

            Chunk c = getChunk(vcoord);
            if (c != null && c.type == Chunk.ChunkType.RowHeader && hasDetailMembers())
            {
                return vcoord.row - c.startRow;
            }
            return -1;
        }

        /// <summary>
        /// True for cells in the detail row header or the total-row header; false for any other
        /// chunk or when no chunk covers the coordinate.
        /// </summary>
        public bool isDetailDimensionCoord(ViewCoordinate vcoord)
        {
            Chunk c = getChunk(vcoord);
            if (c != null)
            {
                if (c.type == Chunk.ChunkType.RowHeader || c.type == Chunk.ChunkType.TotalRowHeader)
                {
                    return true;
                } 
            } 
            return false;
        }

        /// <summary>
        /// True for a coordinate inside any chunk other than the total-row header, including data
        /// and column header cells. False when no chunk covers it.
        /// </summary>
        public bool isDetailDimensionNonTotalCoord(ViewCoordinate vcoord) {
            Chunk c = getChunk(vcoord);
            if (c != null)
            {
                if (c.type != Chunk.ChunkType.TotalRowHeader )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches the member at the coordinate to a detail member by code, ignoring case under the
        /// current culture, and takes the first match. It then tests the NewlyAdded bit of that
        /// member's state. Returns false when there is no member or no match.
        /// </summary>
        public bool isNewlyAddedMember(ViewCoordinate vcoord)
        {
            SupplementalTableCube cube = (SupplementalTableCube)getQuery().cube;
            ClientDetailHierarchy mhier = getDetailHierarchy();
            Member member = getMember(vcoord);
            if (member == null) { return false; }

            SupplementalDataDetailMember[] detailMembers = mhier.detailMembers;
            SupplementalDataDetailMember csdDetailMember = null;
            if (detailMembers != null && detailMembers.Length != 0)
            {
                for (int i = 0; i < detailMembers.Length; i++)
                {
                    // The comparison ignores case, so codes differing only in case count as the
                    // same detail member.
                    if (member.Code.Equals(detailMembers[i].code, System.StringComparison.CurrentCultureIgnoreCase)
                         && detailMembers[i] != null)
                    {
                        csdDetailMember = detailMembers[i];
                        break;
                    }
                }
            }
            if( csdDetailMember !=null
              && (csdDetailMember.memberState & SupplementalDataDetailMember.MemberState_NewlyAdded) == SupplementalDataDetailMember.MemberState_NewlyAdded) 
            {
              return true;
            }
           return false;
            
        }

        public bool hasDetailMembers()
        {
            SupplementalTableCube cube = (SupplementalTableCube)getQuery().cube;
            return getDetailHierarchy().hasSupplementalDataDetailMembers();
        }

        /// <summary>
        /// Runs the provider's prompt conversation for a new detail member. The first prompt XML is
        /// shown in a dialog, and each OK'd set of answers is sent back to the provider. Each
        /// non-empty XML the provider returns opens a follow-up dialog, until a dialog is not OK'd
        /// or the provider returns no more XML. Returns true and refreshes the detail chunk only
        /// when the last dialog ended with OK. Returns false for coordinates outside the detail
        /// header, a missing provider, or no initial prompt.
        /// </summary>
        public bool addNewDetailMember(ViewCoordinate vcoord, SupplementalSaverInterface supplementalSavior)
        {
            if (isDetailDimensionCoord(vcoord))
            {
                bool done = false;
                SupplementalTableCube cube = (SupplementalTableCube)getQuery().cube;
                ClientDetailHierarchy mhier = getDetailHierarchy();
                if (_supplementalDataProviderInterface == null)
                {
                    return false;
                }
                if (_supplementalDataProviderInterface.getSupplementalTableInterface() == null)
                {
                    return false;
                }


                //The provider's detail member interface uses the old-style hierarchy, which only holds strings,
                //so the hierarchy is converted into an old-style SupplementalDataHierarchy here.
                String dTypeCode = mhier.dimensionTypeCode;
                Int32 dTypeRole = mhier.dimensionTypeRole;
                string dimCode = mhier.dimensionDTO.code;
                string hierCode = mhier.Code;
                SupplementalDataHierarchy sdh = new SupplementalDataHierarchy(dTypeCode, dTypeRole, dimCode, hierCode);

                SupplementalDataModelEnvironment sdme = getSupplementalDataModelEnvironment();
                SupplementalDataUserEnvironment sdue = getSupplementalDataUserEnvironment();
                // The slicer tuples are shared by every provider call below, including the cancel
                // call, so all calls see the same context.
                SupplementalDataTuple[] slicerTuples = getProviderValidSlicerReadTuples();
                //Source dimension members are replaced with the write default members for the provider calls,
                //such as getDetailDimensionMemberPrompt.
                replaceSourceDimensionMemberWithWriteDefault(slicerTuples, cube);

                
                // Every dialog shown is recorded here so the finally block can close and dispose
                // all of them, including on the early return or an exception.
                List<RunPromptsDialog> controlledDialogs = new List<RunPromptsDialog>();

                try { 
                    string FMMeasurePromptInfoBundlesXML = null;

                    // Measures flagged promptForNewDetails are packed into tagged, encoded lists
                    // with the measure dimension code. They are passed as the first call's
                    // prompt-values argument and left null when no measure is flagged.
                    if (_FMMeasureMemberInfoBundles != null && _FMMeasureMemberInfoBundles.Count > 0)
                    {
                        List<string> cMemberCodes = new List<string>(_FMMeasureMemberInfoBundles.Count);
                        foreach (FMMeasureMemberInfo fmmifo in _FMMeasureMemberInfoBundles)
                        {
                            if (fmmifo.promptForNewDetails)
                            {
                                cMemberCodes.Add(fmmifo.code);
                            }
                        }

                        if (cMemberCodes != null && cMemberCodes.Count > 0)
                        {
                            string[]  measureHierarchyCodes = { getMeasureHierarchy().dimensionDTO.code };
                            StringBuilder promptInfo = new StringBuilder();
                            promptInfo.Append(Constants.FMProviderPromptBeginMeasureDimCdTag);
                            promptInfo.Append(StringListPersistence.encode(measureHierarchyCodes,false));
                            promptInfo.Append(Constants.FMProviderPromptEndMeasureDimCdTag);
                            promptInfo.Append(Constants.FMProviderPromptBeginMeasureCdsTag);
                            promptInfo.Append(StringListPersistence.encode(cMemberCodes.ToArray(),false));
                            promptInfo.Append(Constants.FMProviderPromptEndMeasureCdsTag);
                            FMMeasurePromptInfoBundlesXML = promptInfo.ToString();
                        } 
                    }

                    string currentXML = null;
                    string[] promptingList = _supplementalDataProviderInterface.getDetailDimensionMemberPrompt(sdme,
                        sdh,
                        ((SupplementalUtils.stripVC(mhier.detailOwnerMemberCode))),
                        slicerTuples,
                        FMMeasurePromptInfoBundlesXML,
                        sdue);
                    // The first element of the returned array is the prompt XML; a null, empty or
                    // blank result ends the operation with false.
                    if (promptingList != null && promptingList.Length > 0)
                    {
                        currentXML = promptingList[0];
                    }
                    if (currentXML == null || currentXML.Trim().Equals(""))
                    {
                        return false;
                    }

                    // The prompt XML is deserialized into a prompt group, wrapped as prompt values
                    // and shown modally.
                    RunPromptsDialog rpd = new RunPromptsDialog(new PromptValues((PromptGroup)PromptUtil.newObjectFromXML(new MemoryStream(Encoding.UTF8.GetBytes(currentXML)),
                                                                                                    null,
                                                                                                    null)), true, true);

                    rpd.Text = _rmT.GetString("PromptDialogAddNewDetailTitle");
                    rpd.RunButtonText = _rmT.GetString("PromptDialogOKButton");

                    controlledDialogs.Add(rpd);
                    rpd.ShowDialog();

                    DialogResult lastdr = rpd.DialogResult;
                    if (lastdr == DialogResult.OK)
                    {
                        // foreach evaluates rpd.PromptValuesList once, so replacing rpd inside the
                        // loop does not change the current enumeration. The next pass of the do
                        // loop reads the newest dialog's values.
                        do
                        {
                            foreach (PromptValuesInterface pvXML in rpd.PromptValuesList)
                            {
                                string promptValuesXML = XmlUtil.promptModelToPrettyString((PersistenceInterface)pvXML);
                                Global.DebugMessage("promptValuesXML=" + promptValuesXML + "=promptValuesXML", Global.DebugMessageLevel.Info);
                                // Each set of answers goes back as pretty-printed XML in the same
                                // argument slot that held the measure prompt info on the first
                                // call.
                                promptingList = _supplementalDataProviderInterface.getDetailDimensionMemberPrompt(sdme,
                                    sdh,
                                    ((SupplementalUtils.stripVC(mhier.detailOwnerMemberCode))),
                                    slicerTuples,
                                    promptValuesXML,
                                    sdue);
                                if (promptingList != null && promptingList.Length > 0)
                                {
                                    currentXML = promptingList[0];
                                }
                                else
                                {
                                    // A null or empty reply clears currentXML, which ends the do
                                    // loop while lastdr still holds the last OK.
                                    currentXML = null;
                                }

                                if (currentXML != null && !currentXML.Trim().Equals(""))
                                {
                                    PromptValues pvjs = new PromptValues((PromptGroup)PromptUtil.newObjectFromXML(new MemoryStream(Encoding.UTF8.GetBytes(currentXML)),
                                                                                                    null,
                                                                                                    null));
                                    RunPromptsDialog prev = rpd;
                                    rpd = new RunPromptsDialog(pvjs, true);

                                    rpd.Text = _rmT.GetString("PromptDialogAddNewDetailContinuedTitle");
                                    rpd.RunButtonText = _rmT.GetString("PromptDialogOKButton");
                                    // Each follow-up dialog opens at the previous dialog's start
                                    // position.
                                    rpd.StartPosition = prev.StartPosition;
                                    controlledDialogs.Add(rpd);
                                    rpd.ShowDialog();
                                    lastdr = rpd.DialogResult;
                                }
                            }

                        } while (lastdr == DialogResult.OK &&
                                currentXML != null &&
                                !currentXML.Trim().Equals(""));
                    }

                    // Leaving the loop with OK means the provider had no further prompts, which is
                    // treated as success.
                    done = lastdr == DialogResult.OK;

                    if (lastdr == DialogResult.Cancel)
                    {
                        // Only an explicit Cancel notifies the provider, passing the last prompt
                        // XML so it can drop the pending request. Other non-OK results give false
                        // without this call.
                        _supplementalDataProviderInterface.cancelDetailDimensionMemberPromptRequest(
                                                                      sdme,
                                                                      sdh,
                                                                      (SupplementalUtils.stripVC(mhier.detailOwnerMemberCode)),
                                                                      slicerTuples,
                                                                      currentXML,
                                                                      sdue);
                    }
                }
                finally
                {
                    foreach(RunPromptsDialog prevDialog in controlledDialogs)
                    {
                        prevDialog.Close();
                        prevDialog.Dispose();
                    }
                }

                if (done)
                {
                    refreshDetailChunk();
                }
                return done;
            }
            return false;
        }

        /// <summary>
        /// Copies the detail member under the coordinate through the provider, after checking that
        /// it is one of the hierarchy's detail members. Returns true and refreshes the detail chunk
        /// once the copy call returns. Returns false outside the detail header, with no provider,
        /// or when no detail member matches.
        /// </summary>
        public bool copyDetailMember(ViewCoordinate vcoord, SupplementalSaverInterface supplementalSavior)
        {
            if (isDetailDimensionCoord(vcoord))
            {
                bool done = false;
                SupplementalTableCube cube = (SupplementalTableCube)getQuery().cube;
                ClientDetailHierarchy mhier = getDetailHierarchy();


                if (_supplementalDataProviderInterface == null)
                {
                    return false;
                }

                if (_supplementalDataProviderInterface.getSupplementalTableInterface() == null)
                {
                    return false;
                }


                //The provider's detail member interface uses the old-style hierarchy, which only holds strings,
                //so the hierarchy is converted into an old-style SupplementalDataHierarchy here.
                String dTypeCode = mhier.dimensionTypeCode;
                Int32 dTypeRole = mhier.dimensionTypeRole;
                string dimCode = mhier.dimensionDTO.code;
                string hierCode = mhier.Code;
                SupplementalDataHierarchy sdh = new SupplementalDataHierarchy(dTypeCode, dTypeRole, dimCode, hierCode);

                SupplementalDataModelEnvironment sdme = getSupplementalDataModelEnvironment();
                SupplementalDataUserEnvironment sdue = getSupplementalDataUserEnvironment();
                SupplementalDataTuple[] slicerTuples = getProviderValidSlicerReadTuples();
                //Source dimension members are replaced with the write default members for the provider calls.
                replaceSourceDimensionMemberWithWriteDefault(slicerTuples, cube);


                Member detailCMember = getMember(vcoord);

                SupplementalDataDetailMember[] detailMembers = mhier.detailMembers;
                SupplementalDataDetailMember csdDetailMember = null;
                if (detailCMember != null && detailMembers != null && detailMembers.Length != 0)
                {
                    for (int i = 0; i < detailMembers.Length; i++)
                    {
                        // The detail member is found by the same case-insensitive, first-match
                        // rule as isNewlyAddedMember.
                        if (detailCMember.Code.Equals(detailMembers[i].code, System.StringComparison.CurrentCultureIgnoreCase)
                             && detailMembers[i] != null)
                        {
                            csdDetailMember = detailMembers[i];
                            break;
                        }
                    }
                }
                if (csdDetailMember != null)
                {  //so far, so good, the detailMember has been validated.

                    // Pending supplemental edits are checked through the saver before the provider
                    // copies the member.
                    supplementalSavior.checkForUnsavedSupplemental();

                    _supplementalDataProviderInterface.copyDetailDimensionMember(sdme,
                                                                sdh,
                                                                csdDetailMember,
                                                                slicerTuples,
                                                                (SupplementalUtils.stripVC(mhier.detailOwnerMemberCode)),
                                                                sdue);
                    done = true;
                }

                if (done)
                {
                    refreshDetailChunk();
                }
                return done;
            }
            return false;
        }

    }
}
