/*
 * Turns the query's row, column and slicer chunks into per-dimension axis selections and tuple
 * lists that describe a data request. getSingleDimAxes collects axes from the chunks, then appends
 * linked members and read-default members. getCompleteSingleDimAxes merges caller-supplied axes
 * with the cached tuple lists chosen by a crossing mode, and getTupleSets returns those cached
 * tuples, optionally filtered by an axis descriptor. navigateToCrossing checks a crossing with
 * isNavigable, finds each tuple's chunk through getQueryChunks and rewrites the displayed members
 * or slicer selection. getSliceDescriptor packages the three axes plus read and write defaults for
 * each available hierarchy.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        /// <summary>
        /// get the axis in inclusion ascs from the querychunks
        /// if navigable is true, get the navigable members from the querychunks
        /// and create an SDA for each, setting the correct member
        /// and appending linked member and readdefault at the end
        /// if navigable is false, just use the members
        /// </summary>
        /// <param name="navigable">must we create the inclusion string only from the currently selected members</param>
        /// <returns>array of created SDAs</returns>
        internal SingleDimAxis[] getSingleDimAxes(bool navigable = false)
        {
            // Axes are gathered in a fixed order: columns, rows, slicers, linked members, then
            // read defaults. Every entry must be a SingleDimAxis, or the typed ToArray at the end
            // throws.
            ArrayList sdAxes = new ArrayList();
            //from qcs
            if (navigable)
            {
                // The navigable path takes its axes from getAllMembers on each chunk; the else
                // branch asks each chunk for its axis directly.
                sdAxes.AddRange(getAllMembers(columnQueryChunk));
                sdAxes.AddRange(getAllMembers(rowQueryChunk));
                // The slicer chunk is read only when hasSlicers is set, in both branches.
                if (hasSlicers) sdAxes.AddRange(getAllMembers(slicerQueryChunk));
            }
            else
            {
                sdAxes.AddRange(columnQueryChunk.getAxis(cube, this));
                sdAxes.AddRange(rowQueryChunk.getAxis(cube, this));
                if (hasSlicers) sdAxes.AddRange(slicerQueryChunk.getAxis(cube, this));
            }
            //linked members
            if (hasLinkedQueryMembers())
            {
                // Linked axes are appended for every available hierarchy that has a linked member,
                // without checking whether a chunk axis already covers that dimension.
                Hierarchy[] hs = getAvailableHierarchies(true);
                if (hs != null && hs.Length > 0)
                {
                    foreach (Hierarchy h in hs)
                    {
                        // rc is only filled by the out parameter and is not inspected; a null
                        // member alone decides whether an axis is added.
                        LinkedQueryReturnCode rc = LinkedQueryReturnCode.LQRC_Ok;
                        Member mb = getLinkedQueryMember(h.dimensionTypeId, out rc);
                        if (mb != null)
                        {
                            SingleDimAxis sda = new SingleDimAxis();
                            sda.dimensionID = h.dimensionDTO.ID;
                            sda.hierarchyID = h.Id;
                            sda.setMemberIDs(new int[] { mb.Id }, true);
                            sdAxes.Add(sda);
                        }
                    }
                }
            }
            //read defaults
            ReadDefaultOverride[] rdos = readDefaultOverrides;
            if (rdos != null && rdos.Length > 0)
            {
                foreach (ReadDefaultOverride rdo in rdos)
                {
                    // A read default is added only when no axis collected so far has both the same
                    // dimension ID and hierarchy ID. For example, if Time is already on the rows
                    // or linked, its read default is skipped; if only Product is present, a
                    // one-member Time axis is appended.
                    Hierarchy h = cube.getHierarchyByDimensionType(rdo.dimensionTypeId);
                    bool exists = false;
                    foreach (SingleDimAxis sda in sdAxes)
                    {
                        if (h.dimensionDTO.ID == sda.dimensionID && h.Id == sda.hierarchyID)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        Member mb = getReadDefaultMember(rdo.dimensionTypeId);
                        if (mb != null)
                        {
                            SingleDimAxis sda = new SingleDimAxis();
                            sda.dimensionID = h.dimensionDTO.ID;
                            sda.hierarchyID = h.Id;
                            sda.setMemberIDs(new int[] { mb.Id }, true);
                            sdAxes.Add(sda);
                        }
                    }
                }
            }
            // The typed overload of ArrayList.ToArray is needed because the list holds objects.
            return (SingleDimAxis[])sdAxes.ToArray(typeof(SingleDimAxis));
        }

        /// <summary>
        /// all writeable cells must be loaded for write cross queries, therefore
        /// this method adds the sdas for those attributes of the query which are not already
        /// available in the incoming sdas array
        /// </summary>
        public SingleDimAxis[] getCompleteSingleDimAxes(
            Constants.CrossingQueryMode cqm,
            SingleDimAxis[] incomingSDAs, Hierarchy[] hierarchies)
        {
            // Null input yields null rather than an empty array, so callers must check for null.
            if (incomingSDAs == null || hierarchies == null)
            {
                Global.DebugMessage("Query:getCompleteSingleDimAxis sdas or hierarchies is null ", Global.DebugMessageLevel.Info);
                return null;
            }
            List<SingleDimAxis> completeSda = new List<SingleDimAxis>();
            ArrayList tHms;
            // The crossing mode picks which cached tuple list supplies the required dimensions.
            // RowAndColumnOnly builds a new ArrayList so that adding the row tuples leaves
            // _columnAxisTHMs unchanged.
            switch (cqm)
            {
                case Constants.CrossingQueryMode.ReadComplete:
                    tHms = this._readCompleteTHMs;
                    break;
                case Constants.CrossingQueryMode.WriteComplete:
                    tHms = this._writeCompleteTHMs;
                    break;
                case Constants.CrossingQueryMode.ColumnOnly:
                    tHms = this._columnAxisTHMs;
                    break;
                case Constants.CrossingQueryMode.RowAndColumnOnly:
                    tHms = new ArrayList(this._columnAxisTHMs);
                    tHms.AddRange(this._rowAxisTHMs);
                    break;
                case Constants.CrossingQueryMode.RowOnly:
                    tHms = this._rowAxisTHMs;
                    break;
                default:
                    Global.DebugMessage("Query:getCompleteSingleDimAxis cqm not supported ", Global.DebugMessageLevel.Info);
                    return null;
            }
            // A cache that was never filled for the chosen mode also yields null.
            if (tHms == null)
            {
                return null;
            }
            List<TupleHM> flatTHms = new List<TupleHM>();
            HashSet<int> seenDims = new HashSet<int>();
            // Cache entries may be either a single TupleHM or a TupleHM[] row. Single tuples are
            // added as they are, while arrays are flattened, keeping only the first tuple seen for
            // each dimension ID. Any other entry type makes the cast throw.
            foreach (object o in tHms)
            {
                TupleHM[] arr = o as TupleHM[];
                if (arr == null)
                {
                    flatTHms.Add((TupleHM)o);
                    continue;
                }
                foreach (TupleHM t in arr)
                {
                    // HashSet.Add returns false for a repeated dimension. For rows
                    // [(Time,Jan),(Product,A)] and [(Time,Feb),(Product,B)], the flat list becomes
                    // Time/Jan and Product/A.
                    if (seenDims.Add(t.hierarchy.dimensionDTO.ID)) flatTHms.Add(t);
                }
            }
            // For each required dimension, the first incoming axis with the same dimension ID is
            // reused. Otherwise a one-member axis is built from the tuple's own member, so the
            // result covers every dimension in the cache.
            foreach (TupleHM tHm in flatTHms)
            {
                bool isPresent = false;
                int dimensionId = tHm.hierarchy.dimensionDTO.ID;
                foreach (SingleDimAxis sda in incomingSDAs)
                {
                    if (sda.dimensionID == dimensionId)
                    {
                        completeSda.Add(sda);
                        isPresent = true;
                        break;
                    }
                }
                if (!isPresent)
                {
                    SingleDimAxis newSda = new SingleDimAxis();
                    newSda.dimensionID = dimensionId;
                    newSda.hierarchyID = tHm.hierarchy.Id;
                    newSda.setMemberIDs(new int[] { tHm.member.Id }, true);
                    completeSda.Add(newSda);
                }
            }
            // Incoming axes not yet used are appended. The match here is by hierarchy ID, so an
            // incoming axis for an already covered dimension but a different hierarchy is still
            // added.
            foreach (SingleDimAxis sda in incomingSDAs)
            {
                bool exists = false;
                foreach (SingleDimAxis et in completeSda)
                {
                    if (sda.hierarchyID == et.hierarchyID)
                    {
                        exists = true;
                        break;
                    }
                }
                /*
                 *		For Flv Hierarchies the SDA are not part of the chunks query
                 */
                if (!exists)
                {
                    completeSda.Add(sda);
                }
            }
            return completeSda.ToArray();
        }

        /// <summary>
        /// Returns a list of tuple sets, each a list of tuple rows. tsRet is set only on the
        /// TupleSets path and stays null otherwise. The result is null when the chunk has no cached
        /// tuples.
        /// </summary>
        internal List<List<TupleHM[]>> getTupleSets(QueryChunk qc, out TupleSets tsRet, int hidxNavigableStart = Int32.MinValue
           , int hidxSubsetStart = Int32.MinValue, AxisDescriptor axisDescriptor = null)
        {
            tsRet = null;
            List<List<TupleHM[]>> tupleSets = new List<List<TupleHM[]>>();
            // A non-null axis descriptor switches to filtered mode, which restricts rows to the
            // members the descriptor names.
            bool considerMemids = (axisDescriptor != null);
            ArrayList tHms = null;
            if (!considerMemids)
            {
                // The defaults of Int32.MinValue fail this range check, so the delegated TupleSets
                // computation runs only when the caller passes a real hierarchy index inside the
                // chunk.
                if (hidxNavigableStart >= 0 && hidxNavigableStart < qc.numHierarchies) //for crossing changes
                {
                    tupleSets = TupleSets.getTupleSets(this, qc, out tsRet, hidxNavigableStart, hidxSubsetStart);
                }
                else
                {
                    // Chunks are matched by reference. Any chunk other than the row or column
                    // chunk, such as slicers, leaves tHms null and returns null.
                    if (qc == this.rowQueryChunk)
                    {
                        tHms = this._rowAxisTHMs;
                    }
                    else if (qc == this.columnQueryChunk)
                    {
                        tHms = this._columnAxisTHMs;
                    }

                    if (tHms == null)
                    {
                        return null;
                    }
                    // Without a descriptor, all cached rows form one single tuple set.
                    tupleSets.Add(((TupleHM[][])tHms.ToArray(typeof(TupleHM[]))).ToList());
                }
            }
            else
            {
                bool isRowAxis = false;
                if (qc == this.rowQueryChunk)
                {
                    tHms = this._rowAxisTHMs;
                    isRowAxis = true;
                }
                else if (qc == this.columnQueryChunk)
                {
                    // For columns, the tuples come from RowContentsCache for the descriptor rather
                    // than from the query's own cache.
                    List<TupleHM[]> tHarrs = RowContentsCache.getAxisTuples(cube, axisDescriptor);
                    tHms = new ArrayList(tHarrs.Count);
                    tHms.AddRange(tHarrs.ToArray());
                }
                if (tHms == null)
                {
                    return null;
                }
                ArrayList filteredTHMs = new ArrayList(tHms.Count);
                if (isRowAxis)
                {
                    // The Dictionary acts as a set of row identifiers; the ContainsKey check
                    // avoids the exception Add throws on duplicates.
                    string[] axisRowIdentifiers = RowContentsCache.getAxisIdentifiers(RowContentsCache.getAxisMemberIds(axisDescriptor));
                    Dictionary<string, bool> axisRowIdentifierMap = new Dictionary<string, bool>();
                    foreach (string axisRowIdentifier in axisRowIdentifiers)
                    {
                        if (!axisRowIdentifierMap.ContainsKey(axisRowIdentifier))
                        {
                            axisRowIdentifierMap.Add(axisRowIdentifier, true);
                        }
                    }
                    foreach (TupleHM[] thmArr in tHms)
                    {
                        // A row's key is built from its server hierarchies only: each contributes
                        // its member ID, or 0 for a non-server member, followed by Key_Separator.
                        // For example, members 12 and a non-server member give "12", separator,
                        // "0", separator. The row is kept only when this string equals one of the
                        // descriptor's identifiers.
                        string rowIdentifier = string.Empty;
                        foreach (TupleHM tHm in thmArr)
                        {
                            if (tHm.hierarchy.isServer())
                            {
                                int memId = tHm.member.Id;
                                if (!tHm.member.isServer())
                                {
                                    memId = 0;
                                }
                                rowIdentifier = rowIdentifier + memId + Constants.Key_Separator;
                            }
                        }
                        if (axisRowIdentifierMap.ContainsKey(rowIdentifier))
                        {
                            filteredTHMs.Add(thmArr);
                        }
                    }
                }
                else
                {
                    // Column tuples are taken unfiltered, since they were already fetched for this
                    // descriptor.
                    filteredTHMs.AddRange(tHms);
                }
                tupleSets.Add(((TupleHM[][])filteredTHMs.ToArray(typeof(TupleHM[]))).ToList());
            }
            return tupleSets;
        }
        /// <summary>
        /// Always returns true regardless of state.
        /// </summary>
        public bool isDoingQuery()
        {
            return true;
        }

        /// <summary>
        /// check whether this tuple is navigable in query. 
        /// checks whether the member is in a query chunk as well as that
        /// it is in the allowedMembers of the query chunk
        /// </summary>
        internal bool isNavigable(TupleHM[] tuples, bool useReadDefault = false, bool considerLinked = false)
        {
            // Every tuple must pass; a null or empty array, or any null tuple, hierarchy or
            // member, makes the whole check fail.
            if (tuples == null || tuples.Length == 0) return false;
            for (int jj = 0; jj < tuples.Length; jj++)
            {
                TupleHM t = tuples[jj];
                if (t == null) return false;
                Hierarchy h = t.hierarchy;
                if (h == null) return false;
                Member m = t.member;
                if (m == null) return false;
                QueryHierarchy qh = null;
                // With considerLinked set, a linked query hierarchy takes priority, but only when
                // its lookup reports LQRC_Ok; otherwise the regular query hierarchy for the
                // dimension type is used.
                if (considerLinked)
                {
                    LinkedQueryReturnCode rc;
                    qh = getLinkedQueryHierarchy(h.dimensionTypeId, out rc);
                    if (rc != LinkedQueryReturnCode.LQRC_Ok) qh = null;
                }
                if (qh == null) qh = getQueryHierarchy(h.dimensionTypeId);
                // A dimension that is not in the query is accepted only when useReadDefault is
                // set. In that case the member must equal the dimension's read default member.
                if (qh == null && !useReadDefault) return false;
                if (qh != null)
                {
                    // Membership is a linear search by Id over the flat list of navigable members;
                    // an empty list rejects the tuple.
                    Member[] availableMems = qh.getNavigableMembersFlat(cube, this);
                    if (availableMems == null || availableMems.Length == 0) return false;
                    bool found = false;
                    for (int ii = 0; ii < availableMems.Length; ii++)
                    {
                        if (availableMems[ii].Id == m.Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found) return false;
                }
                else
                {
                    Member readDefault = getReadDefaultMember(h.dimensionTypeId);
                    if (readDefault == null) return false;
                    if (m.Id != readDefault.Id) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Convenience overload that discards the hierarchy indices.
        /// </summary>
        internal QueryChunk[] getQueryChunks(TupleHM[] tuples)
        {
            int[] hierarchyIndices;
            return getQueryChunks(tuples, out hierarchyIndices);
        }

        /// <summary>
        /// The returned arrays run parallel to tuples. Null tuples or hierarchies leave a null
        /// chunk and index 0. Callers treat a null chunk or an index of -1 as "not in any chunk".
        /// </summary>
        private QueryChunk[] getQueryChunks(TupleHM[] tuples, out int[] hierarchyIndices)
        {
            hierarchyIndices = null;
            if (tuples == null) return null;
            hierarchyIndices = new int[tuples.Length];
            QueryChunk[] qchunks = new QueryChunk[tuples.Length];
            for (int ii = 0; ii < tuples.Length; ii++)
            {
                if (tuples[ii] != null && tuples[ii].hierarchy != null)
                {
                    int hIndex;
                    qchunks[ii] = getQueryChunkContainingHierarchy(tuples[ii].hierarchy.dimensionTypeId, out hIndex);
                    hierarchyIndices[ii] = hIndex;
                }
            }
            return qchunks;
        }


        /// <summary>
        /// navigate to crossing. handling of slicers also taken into
        /// account.
        /// </summary>
        public bool navigateToCrossing(Crossing crossing)
        {
            if (crossing == null) return false;
            TupleHM[] tuples = crossing.getTuples(this);
            if (tuples == null || tuples.Length == 0) return false;
            // useReadDefault is true, so dimensions outside every chunk pass when they sit on
            // their read default. They then get a null chunk below and are skipped.
            if (!isNavigable(tuples, true, false)) return false;
            int[] hIndex;
            QueryChunk[] qchunks = getQueryChunks(tuples, out hIndex);
            for (int ii = 0; ii < tuples.Length; ii++)
            {
                if (tuples[ii] == null || tuples[ii].hierarchy == null || tuples[ii].member == null ||
                   qchunks[ii] == null || hIndex[ii] == -1)
                {
                    continue;
                }
                Hierarchy h = tuples[ii].hierarchy;
                // Flat dimension types are changed only on the slicer; member-property hierarchies
                // are never changed.
                if (h.isFlatDimensionType() && !qchunks[ii].slicer) continue; //Flat dims in axis
                if (h.isMemberProperty())
                    continue;
                QueryHierarchy qh = qchunks[ii].hierarchies[hIndex[ii]];
                if (qh == null) continue;
                QueryHierarchy.DisplayHierarchy dh = qh.getMainBlockDisplayHierarchy(cube, this);
                if (dh == null) continue;
                Member tMem = tuples[ii].member;
                // On the slicer, navigation just selects the target member by code instead of
                // changing displayed members.
                if (qchunks[ii].slicer)
                {
                    setSlicedMember(tuples[ii].hierarchy.dimensionTypeId, tMem.Code, false, false);
                    continue;
                }
                // On an axis, the displayed members become the target member's siblings in the
                // main block. With several blocks, only the main block is replaced and the other
                // blocks keep their current members.
                Member[] siblings = dh.getSiblings(tMem, true);
                if (siblings == null || siblings.Length == 0) continue;
                Member[][] dispMems;
                if (qh.hasMultipleBlocks())
                {
                    int mainBlockIndex = qh.getMainBlockIndex();
                    dispMems = qchunks[ii].getDisplayedHierarchyMembers(hIndex[ii], cube, this);
                    dispMems[mainBlockIndex] = siblings.ToArray();
                }
                else
                {
                    dispMems = new Member[1][] { siblings.ToArray() };
                }
                // The chunk applies the new member arrays; the blocks array must line up with the
                // hierarchy's block order.
                qchunks[ii].setDisplayedHierarchyMembers(hIndex[ii], dispMems, cube, this);
            }
            // Once the crossing is navigable, the method returns true even if every tuple was
            // skipped.
            return true;
        }

        /// <summary>
        /// Thin delegate so each axis descriptor is built by its chunk with the optional source
        /// cube.
        /// </summary>
        AxisDescriptor getAxisDescriptor(QueryChunk qc, Cube sourceCube = null)
        {
            return qc.getAxisDescriptor(this, sourceCube);
        }

        public SliceDescriptor getSliceDescriptor(Cube sourceCube = null)
        {
            SliceDescriptor sliceDescriptor = new SliceDescriptor();
            sliceDescriptor.vcubeId = cube.Id;
            sliceDescriptor.rows = getAxisDescriptor(rowQueryChunk, sourceCube);
            sliceDescriptor.columns = getAxisDescriptor(columnQueryChunk, sourceCube);
            // Slicers are described only when a slicer chunk exists; otherwise
            // sliceDescriptor.slicers stays unset.
            QueryChunk slicers = slicerQueryChunk;
            if (slicers != null)
            {
                sliceDescriptor.slicers = getAxisDescriptor(slicers, sourceCube);
            }

            Hierarchy[] availableHierarchies = getAvailableHierarchies(false);
            int dimTypeIdsArrSize = availableHierarchies != null ? availableHierarchies.Length : 0;
            // With no available hierarchies, readDefaults and writeDefaults are left unset rather
            // than empty.
            if (dimTypeIdsArrSize > 0)
            {
                AxisDescriptor readDefaults = new AxisDescriptor();
                AxisDescriptor writeDefaults = new AxisDescriptor();
                readDefaults.compressedMemberIds = new string[dimTypeIdsArrSize];
                writeDefaults.compressedMemberIds = new string[dimTypeIdsArrSize];
                readDefaults.dimTypeIds = new int[dimTypeIdsArrSize];
                writeDefaults.dimTypeIds = new int[dimTypeIdsArrSize];
                for (int i = 0; i < dimTypeIdsArrSize; i++)
                {
                    int dimTypeId = availableHierarchies[i].dimensionTypeId;
                    // Index i links each dimension type to its compressed one-member default list.
                    // Both default lookups are dereferenced directly, so every available hierarchy
                    // needs non-null read and write defaults or this throws.
                    readDefaults.compressedMemberIds[i] = new int[] { getReadDefaultMember(dimTypeId).Id }.compress();
                    writeDefaults.compressedMemberIds[i] = new int[] { getWriteDefaultMember(dimTypeId).Id }.compress();
                    readDefaults.dimTypeIds[i] = dimTypeId;
                    writeDefaults.dimTypeIds[i] = dimTypeId;
                }
                sliceDescriptor.readDefaults = readDefaults;
                sliceDescriptor.writeDefaults = writeDefaults;
            }
            return sliceDescriptor;
        }
    }
}
