/*
 * Part of the Table class that completes write-back records, reads and edits slicer selections,
 * reports filter, rank and sort state, and edits axis descriptors. For write-back,
 * completeWriteBackRecords fills each record through completeODCSTableRecords and
 * updateODCSRecord, then sets sendExcludedMembers. The slicer get and set methods share one walk
 * down a chain of display-state members. The sort and order-by methods map query chunks and member
 * indices to header cells through _rowQueryMemberIndices and _columnQueryMemberIndices. The purge
 * and add methods edit the parallel dimension-type and compressed-member arrays of an
 * AxisDescriptor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Resources;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using GARRETRA.ParameterPrompting.RunTime;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

#region Scheme: BaseTable
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
	{
		#region Methods

        /// <summary>
        /// wbci is set to null first so the out value is assigned on every path. Any status from
        /// dataVerifyAndGatherWriteCrossing other than Succeeded is returned unchanged, and
        /// getConsumerObject is not called. Only after a successful verification does
        /// getConsumerObject produce both the status and wbci.
        /// </summary>
        public override Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils.WriteBackReturn getWriteBackConsumerInformation(CrossingWriteBack cwb, WriteBackResponseHandler wbrh, out WriteBackConsumerInformation wbci)
        {
            wbci = null;

            CommonUtils.WriteBackReturn status = cwb.dataVerifyAndGatherWriteCrossing();
            if (status != CommonUtils.WriteBackReturn.Succeeded)
            {
                return status;
            }

            return getConsumerObject(cwb, wbrh, out wbci);
        }

        /// <summary>
        /// Returns the negated form set id, so 12 gives -12, -1 gives 1 and 0 gives 0.
        /// </summary>
        public static int getCalculatedFmObjectId(int formSetId)
		{
			return formSetId * -1;
        }
        /// <summary>
        /// Fills one WriteBackDataODCS record in place with its read and write crossings and with
        /// values shared by every record of the batch.
        /// </summary>
        private void updateODCSRecord(WriteBackResponseHandler wbrh, 
                            WriteBackDataODCS odcswbd, int currency,
                            TupleHM[] readTHMs, Crossing writeCrossing,
                            int vCubeId, int factSetId, int formulaFactSetId, int formSetId, bool rollUpsAreWritable)
        {

            // readTHMs are wrapped in a Crossing bound to the current query. The write side is
            // turned into tuples against the same query, so both sides are built with one query.
            Crossing readCrossing = new Crossing(readTHMs, getQuery(), true);
            TupleHM[] writeTHMs = writeCrossing.getTuples(getQuery());
            
            odcswbd.currency = currency;
            odcswbd.readCrossing = readCrossing;
            odcswbd.readHMs = readTHMs;
            odcswbd.writeCrossing = writeCrossing;
            odcswbd.writeHMs = writeTHMs;
            odcswbd.vCube = vCubeId;
            odcswbd.factSetId = factSetId;
            odcswbd.formulaFactSetId = formulaFactSetId;
            odcswbd.formSetId = formSetId;
            odcswbd.calculatedFmObjectId = getCalculatedFmObjectId(formSetId);
            odcswbd.rollUpsAreWritable = rollUpsAreWritable;

            // getFMObjectInfo assigns both out values, so whatever it returns for formSetId is
            // what the record receives.
            int fmObjectId = -1;
            string objectTypeName = "";
            wbrh.getFMObjectInfo(formSetId, out fmObjectId, out objectTypeName);

            odcswbd.fmObjectId = fmObjectId;
            odcswbd.objectTypeName = objectTypeName;
            
        }

        /// <summary>
        /// Precondition: wbdList is not empty, because element 0 is read without a check. Every
        /// record it updates must be a WriteBackDataODCS, because of the casts. Cube id, fact set
        /// ids, form set id and currency are worked out once and copied into every record.
        /// </summary>
        private void completeODCSTableRecords(WriteBackResponseHandler wbrh, List<WriteBackData> wbdList, Query query)
        {

            int vCubeId = query.cube.Id;
            int factSetId = query.cube.writeableFactSetID;
            // The formula fact set id gets the same writeableFactSetID as the plain fact set id.
            int formulaFactSetId = query.cube.writeableFactSetID;

            TargetProviderInterface tpi = query.serverProvider.getTPI();
            // With no target provider interface, formSetId and currency stay -1 for the whole
            // batch.
            int formSetId = -1;
            if (tpi != null)
            {
                formSetId = tpi.getFormSetId();
            }
 
            // Currency is taken from the first record's write tuples only. Those tuples are
            // resolved with getCubeFromFullList, and the result is applied to all records.
            TupleHM[] hms = wbdList[0].writeCrossing.getTuples(book.getCubeFromFullList(wbdList[0].cubeCode));
            int currency = -1;
            if (tpi != null)
            {
                currency = tpi.getWritebackCurrency(hms);
            }

            Boolean rollUpsWritable = this.nonTimeRollUpWritable;

            // If the first record has transient view data, each record's read crossing is built
            // from view coordinates. Otherwise, in the row-provider branch, only records found in
            // writeReadCrossingDict are filled, and the rest are left as they were.
            if (consumerWBViewDataDict != null && consumerWBViewDataDict.ContainsKey(wbdList[0]))
            {
                TransientWBViewData tVwbd = consumerWBViewDataDict[wbdList[0]];
                // The ReadComplete crossing of the first record's data coordinate is rebuilt
                // through a Crossing. This puts readTHMs in the form that getTuples gives for this
                // query.
                TupleHM[] readTHMs = query.getCrossing(tVwbd.dcoord.toQueryCoordinate(this), Constants.CrossingQueryMode.ReadComplete, false);

                Crossing readCrossing = new Crossing(readTHMs, query, true);

                readTHMs = readCrossing.getTuples(query);

                // The AllExceptAnalysis tuples are only used to find which positions of readTHMs
                // change from one record to the next.
                TupleHM[] analysisTHMs = query.getCrossing(tVwbd.dcoord.toQueryCoordinate(this), Constants.CrossingQueryMode.AllExceptAnalysis, false);

                updateODCSRecord(wbrh, (WriteBackDataODCS)(wbdList[0]),
                                currency, readTHMs, wbdList[0].writeCrossing, vCubeId, factSetId, formulaFactSetId, formSetId, rollUpsWritable);

                //rest of records.
                if (wbdList.Count > 1)
                {
                    // For each analysis tuple, diffIndices records the index of the first read
                    // tuple with the same dimensionTypeId. If there is no match, nothing is added.
                    // Example: read dimensions [A,B,C] and analysis dimensions [C,A] give
                    // diffIndices [2,0].
                    List<int> diffIndices = new List<int>();
                    foreach (TupleHM writeTHM in analysisTHMs)
                    {
                        int currIndex = 0;
                        foreach (TupleHM readTHM in readTHMs)
                        {
                            if (writeTHM.hierarchy.dimensionTypeId == readTHM.hierarchy.dimensionTypeId)
                            {
                                diffIndices.Add(currIndex);
                                break;
                            }

                            currIndex++;
                        }
                    }
                    int count = 0;
                    foreach (WriteBackData wbd in wbdList)
                    {
                        if (count == 0)
                        {
                            count++;//skip the first as it has been done
                        }
                        else
                        {
                            WriteBackDataODCS wbdODCS = (WriteBackDataODCS)wbd;
                            //create read crossing
                            TupleHM[] readTHMsThis = null;
                            // A read crossing stored under the record's write crossing codes wins
                            // over the derived one. It is resolved against book.getCube for the
                            // record's own cube code.
                            if (writeReadCrossingDict != null && writeReadCrossingDict.ContainsKey(wbd.writeCrossing.crossingCodes))
                            {
                                readTHMsThis = writeReadCrossingDict[wbd.writeCrossing.crossingCodes].getTuples(book.getCube(wbd.cubeCode));
                            }
                            else
                            {
                                // Starts from a copy of the first record's read tuples, so the
                                // original array is not changed. Then this record's
                                // AllExceptAnalysis tuples overwrite the positions in diffIndices,
                                // in order. This needs an entry in consumerWBViewDataDict for the
                                // record, and no more analysis tuples than diffIndices has
                                // entries.
                                readTHMsThis = new TupleHM[readTHMs.Length];
                                readTHMs.CopyTo(readTHMsThis, 0);

                                TupleHM[] analysisTHMThis = query.getCrossing(consumerWBViewDataDict[wbd].dcoord.toQueryCoordinate(this), Constants.CrossingQueryMode.AllExceptAnalysis, false);
                                
                                int index = 0;
                                foreach (TupleHM analysisTHM in analysisTHMThis)
                                {
                                    readTHMsThis[diffIndices[index++]] = analysisTHM;
                                }
                            }

                            updateODCSRecord(wbrh, wbdODCS,
                               currency, readTHMsThis, wbd.writeCrossing, vCubeId, factSetId, formulaFactSetId, formSetId, rollUpsWritable);

                            count++;
                        }
                    }
                }//rest of records
            }
            else//row provider cases
            {
                // Row-provider records get a read crossing only from writeReadCrossingDict, keyed
                // by write crossing codes.
                foreach (WriteBackData wbd in wbdList)
                {
                    //create read crossing
                    if (writeReadCrossingDict != null && writeReadCrossingDict.ContainsKey(wbd.writeCrossing.crossingCodes))
                    {
                        WriteBackDataODCS wbdODCS = (WriteBackDataODCS)wbd;
                        TupleHM[] readHMs = writeReadCrossingDict[wbd.writeCrossing.crossingCodes].getTuples(book.getCube(wbd.cubeCode));
                        updateODCSRecord(wbrh, wbdODCS,
                           currency, readHMs, wbd.writeCrossing, vCubeId, factSetId, formulaFactSetId, formSetId, rollUpsWritable);

                    }//write read crossing dict contains crossingmember codes
                }
            }//row provider code ends.
        }

        /// <summary>
        /// First completes the ODCS fields when there are records. Then, only if the book has a
        /// write-back context, it decides for each fact record whether excluded members must be
        /// sent. With no context it returns early and sendExcludedMembers is left as it was.
        /// </summary>
        public override void completeWriteBackRecords(WriteBackResponseHandler wbrh, List<WriteBackData> wbRecords)
        {
            if (wbRecords != null && wbRecords.Count > 0)
            {
                completeODCSTableRecords(wbrh, wbRecords, getQuery());
            }

            WriteBackContextInterface wbContextInterface = book.getWriteBackContextInterface();
            if (wbContextInterface == null)
            {
                return;
            }
            int targetDimensionId = wbContextInterface.getTargetDimensionId();


            if (wbRecords != null && wbRecords.Count > 0)
            {
                // Only the first record's type is tested. Its write tuples supply the dimension
                // IDs that getDimensionsOffTheTable uses for the whole batch.
                WriteBackDataODCSFact wbdODCS = (wbRecords[0] as WriteBackDataODCSFact);
                if (wbdODCS != null)
                {
                    List<int> vDimTypes = new List<int>();
                    foreach (TupleHM hm in wbdODCS.writeHMs)
                    {
                        vDimTypes.Add(((BaseEntityDTO)(hm.hierarchy.dimensionDTO)).ID);
                    }
                    int[] removedDimsIds = getDimensionsOffTheTable(vDimTypes.ToArray());

                    // targetOffForm is true only when a target dimension is set (not -1) and its
                    // id is among the IDs returned by getDimensionsOffTheTable.
                    bool targetOffForm = (targetDimensionId != -1 && removedDimsIds.Contains(targetDimensionId));
                    foreach (WriteBackData wbd in wbRecords)
                    {
                        WriteBackDataODCSFact wbDataOdcsFact = wbd as WriteBackDataODCSFact;
                        if (wbDataOdcsFact != null)
                        {
                            // A fact record is flagged when its parent cell is impacted, or
                            // otherwise when the target dimension is off the form. The flag is
                            // only ever set to true here and never cleared, and records that are
                            // not fact records are skipped.
                            if (wbDataOdcsFact.parentCellImpacted == true)
                            {
                                wbDataOdcsFact.sendExcludedMembers = true;
                            }
                            else
                            {
                                if (targetOffForm)
                                {
                                    wbDataOdcsFact.sendExcludedMembers = true;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns null for an empty code, a missing query, cube or slicer chunk, or no slicer
        /// hierarchies. Past those checks, displayState.children must be non-empty because element
        /// 0 is read directly.
        /// </summary>
        public string getSlicedMemberFromDisplayState(string dimensionTypeCode)
        {
            if (dimensionTypeCode == null || dimensionTypeCode.Length <= 0)
            {
                return null;
            }

            Query query = getQuery();
            if (query == null)
            {
                return null;
            }

            Cube cube = query.cube;
            if (cube == null)
            {
                return null;
            }

            QueryChunk slicerQueryChunk = query.slicerQueryChunk;
            if (slicerQueryChunk == null)
            {
                return null;
            }

            QueryHierarchy[] slicerHierarchies = slicerQueryChunk.hierarchies;
            if (slicerHierarchies == null || slicerHierarchies.Length == 0)
            {
                return null;
            }

            // The display state is read as a single chain. The first child belongs to slicer
            // hierarchy 0, its first child to hierarchy 1, and so on.
            QueryChunkMember currentMember = slicerQueryChunk.displayState.children[0];

            // Example: hierarchies [Time, Region] and chain Jan then North. Asking for Region
            // fails at i=0, moves to North, and matches at i=1, returning North. If the chain ends
            // first or no code matches, the result is null. Codes are compared with
            // string.CompareTo, which is culture-sensitive rather than ordinal.
            for (int i = 0; i < slicerHierarchies.Length; i++)
            {
                if (currentMember == null)
                {
                    break;
                }

                if (slicerHierarchies[i].code.CompareTo(dimensionTypeCode) == 0)
                {
                    return currentMember.memberCode;
                }

                if (currentMember.children != null && currentMember.children.Length != 0)
                {
                    currentMember = currentMember.children[0];
                }
                else
                {
                    //reached the end of path length.. don't need to look further.
                    currentMember = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Does the same chain walk as getSlicedMemberFromDisplayState, but overwrites memberCode
        /// in place on the first matching level. It silently does nothing when any input or query
        /// part is missing or the chain is shorter than the hierarchy's position.
        /// </summary>
        public void setSlicedMemberToDisplayState(string dimensionTypeCode, string memberCode)
        {
            if (dimensionTypeCode == null || dimensionTypeCode.Length <= 0)
            {
                return;
            }

            if (memberCode == null || memberCode.Length <= 0)
            {
                return;
            }

            Query query = getQuery();
            if (query == null)
            {
                return;
            }

            Cube cube = query.cube;
            if (cube == null)
            {
                return;
            }

            QueryChunk slicerQueryChunk = query.slicerQueryChunk;
            if (slicerQueryChunk == null)
            {
                return;
            }

            QueryHierarchy[] slicerHierarchies = slicerQueryChunk.hierarchies;
            if (slicerHierarchies == null || slicerHierarchies.Length == 0)
            {
                return;
            }

            QueryChunkMember currentMember = slicerQueryChunk.displayState.children[0];

            for (int i = 0; i < slicerHierarchies.Length; i++)
            {
                if (currentMember == null)
                {
                    break;
                }

                if (slicerHierarchies[i].code.CompareTo(dimensionTypeCode) == 0)
                {
                    currentMember.memberCode = memberCode;
                    break;
                }

                if (currentMember.children != null && currentMember.children.Length != 0)
                {
                    currentMember = currentMember.children[0];
                }
                else
                {
                    //reached the end of path length.. don't need to look further.
                    currentMember = null;
                }
            }   
        }

        /// <summary>
        /// Returns null without a query or cube, and an empty string when no filter qualifies. A
        /// filter qualifies only if it is non-null, has tuples, and every tuple member reports
        /// isServer(); one non-server member excludes the whole filter.
        /// </summary>
        public string getFilterMemberCombinationsString()
        {
            Query query = getQuery();
            if (query == null || query.cube == null)
            {
                return null;
            }

            Crossing[] filtersForTable = filters;
            if (filtersForTable == null || filtersForTable.Length == 0)
            {
                return "";
            }

            List<Crossing> servicevisibleFiltersForTable = new List<Crossing>(filtersForTable.Length);
            foreach (Crossing filter in filtersForTable)
            {
                if (filter == null)
                {
                    continue;
                }

                TupleHM[] filterTuples = filter.getTuples(query.cube);
                if (filterTuples == null || filterTuples.Length == 0)
                {
                    continue;
                }

                Boolean allFiltersAreServiceMembers = true;

                foreach (TupleHM filterTuple in filterTuples)
                {

                    if (!filterTuple.member.isServer())
                    {
                        allFiltersAreServiceMembers = false;
                        break;
                    }
                }

                if (allFiltersAreServiceMembers)
                {
                    servicevisibleFiltersForTable.Add(filter);
                }
            }

            if (servicevisibleFiltersForTable.Count <= 0)
            {
                return "";
            }


            // Each tuple is written as dimension type id, Character_Colon, member id. Tuples
            // within a filter are joined by Character_Comma and filters by Character_SemiColon,
            // with no separator after the last item. If those constants hold their named
            // characters, filters {(5,101),(7,202)} and {(5,103)} give 5:101,7:202;5:103.
            string filtersInfo = "";

            for (int i = 0; i < servicevisibleFiltersForTable.Count; i++)
            {
                Crossing filter = servicevisibleFiltersForTable[i];
                if (filter == null)
                {
                    continue;
                }

                TupleHM[] tuples = filter.getTuples(query.cube);

                if (tuples == null || tuples.Length == 0)
                {
                    continue;
                }

                for (int j = 0; j < tuples.Length; j++)
                {
                    filtersInfo += tuples[j].hierarchy.dimensionTypeId.getInvariantString() + Constants.Character_Colon + tuples[j].member.Id.getInvariantString();

                    if (j != tuples.Length - 1)
                    {
                        filtersInfo += Constants.Character_Comma;
                    }

                }

                if (i != servicevisibleFiltersForTable.Count - 1)
                {
                    filtersInfo += Constants.Character_SemiColon;
                }
            }

            return filtersInfo;
        }

        /// <summary>
        /// A table always reports that it has visibility rules outside the table, whatever its
        /// state.
        /// </summary>
        public bool hasNonTableVisibilityRules()
        {
            return true;
        }

        /// <summary>
        /// Gives the header cell of the member the active sort measure is on, together with the
        /// sort operation. Returns null when there is no query or active sort, when no chunk holds
        /// the measure, or when the cell cannot be placed.
        /// </summary>
        public SortInformation getSortInformation()
        {
            Query query = getQuery();
            if (query == null)
            {
                return null;
            }

            if (query.activeSort == null)
            {
                return null;
            }

            int memberIndex = -1;
            QueryChunk queryChunkWithMemberBeingSortedOn = query.getQueryChunkContainingCrossing(query.activeSort.measure, out memberIndex, true, true, false);
            if (queryChunkWithMemberBeingSortedOn == null)
            {
                return null;
            }

            
            SortSliceTransform.Operation sortOperation = query.activeSort.sortOperationEnum;
            ViewCoordinate viewCoordinate = ViewCoordinate.Invalid;

            // The sort cell sits in the innermost header line, the last hierarchy of the chunk.
            int lowestHierarchyIndexInQueryChunk = queryChunkWithMemberBeingSortedOn.numHierarchies - 1;

            if (queryChunkWithMemberBeingSortedOn == query.rowQueryChunk)
            {
                int indexInRowQueryMemberIndices = -1;
                // _rowQueryMemberIndices maps a display position to a query member index, so a
                // search finds where the sorted member is shown. Example: row header starting at
                // (3,1), two hierarchies, and member index 7 shown at position 4 give the
                // coordinate (7,2).
                for (int i = 0; i < _rowQueryMemberIndices.Length; ++i)
                {
                    if (_rowQueryMemberIndices[i] == memberIndex)
                    {
                        indexInRowQueryMemberIndices = i;
                        break;
                    }
                }

                if (indexInRowQueryMemberIndices != -1)
                {
                    Chunk chunk = getExistingChunk(Chunk.ChunkType.RowHeader);
                    viewCoordinate = new ViewCoordinate(chunk.startRow + indexInRowQueryMemberIndices, chunk.startColumn + lowestHierarchyIndexInQueryChunk);
                }
            }
            else if (queryChunkWithMemberBeingSortedOn == query.columnQueryChunk)
            {
                // Mirrors the row case with rows and columns swapped: the innermost header row and
                // the member's display column.
                int indexInColumnQueryMemberIndices = -1;
                for (int i = 0; i < _columnQueryMemberIndices.Length; ++i)
                {
                    if (_columnQueryMemberIndices[i] == memberIndex)
                    {
                        indexInColumnQueryMemberIndices = i;
                        break;
                    }
                }

                if (indexInColumnQueryMemberIndices != -1)
                {
                    Chunk chunk = getExistingChunk(Chunk.ChunkType.ColumnHeader);
                    viewCoordinate = new ViewCoordinate(chunk.startRow + lowestHierarchyIndexInQueryChunk, chunk.startColumn + indexInColumnQueryMemberIndices);
                }
            }
            
            // The coordinate stays Invalid if the member is not displayed, or if the chunk is
            // neither the row nor the column chunk, for example the slicer.
            if (!viewCoordinate.isValid())
            {
                return null;
            }


            return new SortInformation(queryChunkWithMemberBeingSortedOn, viewCoordinate, sortOperation);
        }

        /// <summary>
        /// True only for a header cell in the last hierarchy of its query chunk. Slicer selector
        /// cells count only when considerRowsAndColumnsOnly is false; all other chunk types and
        /// invalid coordinates give false.
        /// </summary>
        public bool isMostInferiorHierarchy(ViewCoordinate vcoord, bool considerRowsAndColumnsOnly = true)
        {
            if (!vcoord.isValid())
            {
                return false;
            }

            Chunk chunk = getChunk(vcoord);
            if (chunk == null)
            {
                return false;
            }

            if (chunk.type != Chunk.ChunkType.RowHeader && chunk.type != Chunk.ChunkType.ColumnHeader && chunk.type != Chunk.ChunkType.SlicerSelector)
            {
                return false;
            }

            if (considerRowsAndColumnsOnly && chunk.type == Chunk.ChunkType.SlicerSelector)
            {
                return false;
            }

            int indexHierarchy, indexMember;
            QueryChunk qc = getQueryChunk(vcoord, out indexHierarchy, out indexMember);
            if (qc == null)
            {
                return false;
            }

            return (indexHierarchy == qc.numHierarchies - 1);
        }

        /// <summary>
        /// Row chunk candidates come first, then column chunk candidates. getQuery() must not be
        /// null here.
        /// </summary>
        public List<Hierarchy> getValidOrderByHierarchies()
        {
            List<Hierarchy> validOrderByHierarchiesForTable = new List<Hierarchy>();

            validOrderByHierarchiesForTable.AddRange(getValidOrderByHierarchiesForChunk(getQuery().rowQueryChunk));
            validOrderByHierarchiesForTable.AddRange(getValidOrderByHierarchiesForChunk(getQuery().columnQueryChunk));

            return validOrderByHierarchiesForTable;
        }

        /// <summary>
        /// A ColumnHeader chunk maps to the row query chunk. Any other chunk type maps to the
        /// column query chunk.
        /// </summary>
        public List<Hierarchy> getValidOrderByHierarchiesForOppositeChunk(Chunk chunk)
        {
            Query query = getQuery();
            QueryChunk qc = (chunk.type == Chunk.ChunkType.ColumnHeader) ? query.rowQueryChunk : query.columnQueryChunk;

            // A filtered or ranked chunk allows only its current order-by hierarchy, or nothing
            // when getOrderByHierarchyIndex returns -1.
            if (query.isFiltered(qc) || query.isRanked(qc))
            {
                int orderIndex = qc.getOrderByHierarchyIndex(query);

                if (orderIndex == -1)
                {
                    return new List<Hierarchy>();
                }

                return new List<Hierarchy>()
				{
					qc.getHierarchy(orderIndex, query.cube, query)
				};
            }

            List<Hierarchy> validOrderByHierarchiesForChunk = getValidOrderByHierarchiesForChunk(qc);

            if (validOrderByHierarchiesForChunk.Count > 0)
            {
                // A leading null entry stands for ordering by none. It is added only when there is
                // at least one real candidate.
                validOrderByHierarchiesForChunk.Insert(0, null);//null for none
            }

            return validOrderByHierarchiesForChunk;
        }

        /// <summary>
        /// Member-property hierarchies are skipped, the rest are mapped to metadata hierarchies,
        /// and the last of them is dropped. Example: [Product, Color as member property, Region]
        /// becomes [Product, Region] and then [Product]. For an empty list, Take(-1) returns an
        /// empty sequence.
        /// </summary>
        private List<Hierarchy> getValidOrderByHierarchiesForChunk(QueryChunk qc)
        {
            List<Hierarchy> validOrderByHierarchiesForChunk = new List<Hierarchy>();
            QueryHierarchy[] hierarchies = qc.hierarchies;
			validOrderByHierarchiesForChunk.AddRange(hierarchies.ToList().Where(i => !i.isMemberPropertyHierarchy()).Select(i => i.getMetaDataHierarchy(getQuery().cube, getQuery())));

            validOrderByHierarchiesForChunk = validOrderByHierarchiesForChunk.Take(validOrderByHierarchiesForChunk.Count - 1).ToList();

            return validOrderByHierarchiesForChunk;
        }

        /// <summary>
        /// If the query is not filtered but an active filter exists that was invalidated by
        /// opposite-axis accounts, a message from the _rmT resource manager is returned in place of
        /// an empty string.
        /// </summary>
        public string getFilterDisplayString()
        {
            Query query = getQuery();
            if (query == null)
            {
                return string.Empty;
            }

            if (!query.isFiltered())
            {
                if (query.activeFilter != null && query.activeFilter.isTransformInvalidatedByOppAxisAccounts())
                {
                    return _rmT.GetString("FilterInvalidatedByOppAxisAccounts");
                }
                return string.Empty;
            }

            return new FilterTableSliceTransform(this, query.activeFilter).getDisplayString();
        }

        /// <summary>
        /// Empty unless the query is ranked. Otherwise the text comes from a
        /// RankTableSliceTransform over the active rank.
        /// </summary>
        public string getRankDisplayString()
        {
            Query query = getQuery();
            if (query == null)
            {
                return string.Empty;
            }

            if (!query.isRanked())
            {
                return string.Empty;
            }

            return new RankTableSliceTransform(this, query.activeRank).getDisplayString();
        }

        /// <summary>
        /// An empty list without a cube. Otherwise returns the displayed members of the cube's
        /// analysis hierarchy.
        /// </summary>
        public List<Member> getDisplayedAnalysisMembers()
        {
            Cube cube = getCube();
            if (cube == null)
            {
                return new List<Member>();
            }
            return getDisplayedMembers(cube.getAnalysisHierarchy());
        }

        /// <summary>
        /// Finds the chunk holding the hierarchy's dimension type. For the row or column chunk, it
        /// reads the member at that hierarchy level for each displayed member index.
        /// </summary>
        public List<Member> getDisplayedMembers(Hierarchy h)
        {
            if (h == null)
            {
                return new List<Member>();
            }

            Query query = getQuery();
            if (query == null)
            {
                return new List<Member>();
            }

            int hierarchyIndex;
            QueryChunk containingQueryChunk = query.getQueryChunkContainingHierarchy(h.dimensionTypeId, out hierarchyIndex);

            int[] indicesToQuery = null;

            if (query.rowQueryChunk == containingQueryChunk)
            {
                indicesToQuery = _rowQueryMemberIndices;
            }
            else if (query.columnQueryChunk == containingQueryChunk)
            {
                indicesToQuery = _columnQueryMemberIndices;
            }
            else
            {
                // For any other chunk, such as the slicer, the single crossing member at query
                // coordinate (0,0) is returned as a one-element list.
                return new Member[] { query.getCrossingMember(new QueryCoordinate(0, 0), h) }.ToList();
            }

            // Duplicates collapse because the dictionary is keyed by Member, so Member's own
            // equality decides which members are treated as the same.
            Dictionary<Member, bool> distinctDisplayedMembers = new Dictionary<Member, bool>();

            foreach (int memberIndexToQuery in indicesToQuery)
            {
                Member memberToQuery = containingQueryChunk.getMember(hierarchyIndex, memberIndexToQuery);
                if (!distinctDisplayedMembers.ContainsKey(memberToQuery))
                {
                    distinctDisplayedMembers.Add(memberToQuery, true);
                }
            }

            return distinctDisplayedMembers.Keys.ToList();
        }

        /// <summary>
        /// Purges the given dimension types and discards the purged dimension types and member ids.
        /// </summary>
        public void purgeDimensionTypeIdFromAxis(AxisDescriptor axis, int[] dimTypesToPurge)
        {
            int[] dimTypesPurged; string[] compressedMemberIdsPurged;
            this.purgeDimensionTypeIdFromAxis(axis, dimTypesToPurge, out dimTypesPurged, out compressedMemberIdsPurged);
        }

        /// <summary>
        /// dimTypeIds and compressedMemberIds are parallel arrays, split by index and kept in their
        /// original order. Example: dimensions [1,2,3], ids [a,b,c] and purge [2] leave the axis
        /// with [1,3] and [a,c], and output [2] and [b]. A null axis gives null outputs.
        /// </summary>
        public void purgeDimensionTypeIdFromAxis(AxisDescriptor axis, int[] dimTypesToPurge, out int[] dimTypesPurged, out string[] compressedMemberIdsPurged)
        {
            dimTypesPurged = null;
            compressedMemberIdsPurged = null;
            if (axis == null)
            {
                return;
            }

            // dimTypesToPurge must be non-null and free of duplicates, because ToDictionary throws
            // on either.
            var dimTypeHash = dimTypesToPurge.ToDictionary(dimType => dimType, dimType => true);

            List<int> dimTypesToRetain = new List<int>();
            List<string> compressedMemberIdsRetained = new List<string>();
            List<int> dimTypesToPurgeList = new List<int>();
            List<string> compressedMemberIdsToPurgeList = new List<string>();

            for (int i = 0; i < axis.dimTypeIds.Length; i++)
            {
                int dTypeId = axis.dimTypeIds[i];
                if (dimTypeHash.ContainsKey(dTypeId))
                {
                    dimTypesToPurgeList.Add(dTypeId);
                    compressedMemberIdsToPurgeList.Add(axis.compressedMemberIds[i]);
                    continue;
                }
                dimTypesToRetain.Add(dTypeId);
                compressedMemberIdsRetained.Add(axis.compressedMemberIds[i]);
            }

            axis.dimTypeIds = dimTypesToRetain.ToArray();
            axis.compressedMemberIds = compressedMemberIdsRetained.ToArray();
            dimTypesPurged = dimTypesToPurgeList.ToArray();
            compressedMemberIdsPurged = compressedMemberIdsToPurgeList.ToArray();
        }

        /// <summary>
        /// When axis is not null, it is changed in place and also returned. dimTypesToAdd and
        /// compressedMemberIdsToAdd are appended as parallel arrays, so they should match in length
        /// and order. The purged outputs of purgeDimensionTypeIdFromAxis have exactly these
        /// parameter types.
        /// </summary>
        public AxisDescriptor addDimensionTypeIdsToOneMemberAxis(AxisDescriptor axis, int[] dimTypesToAdd, string[] compressedMemberIdsToAdd)
        {
            AxisDescriptor axisToReturn = axis;
            //axis will be null incase of a table in which the other axis contains all hierarchies
            if (axisToReturn == null)
            {
                // With a null axis, a new descriptor with empty arrays is built, so the appends
                // below always have arrays to extend.
                axisToReturn = new AxisDescriptor();
                axisToReturn.dimTypeIds = new int[0];
                axisToReturn.compressedMemberIds = new string[0];
            }

            //add dimensionTypeIdsToAdd to dimensionTypeIds
            List<int> dimTypeList = axisToReturn.dimTypeIds.ToList();
            dimTypeList.AddRange(dimTypesToAdd);
            //turnback to axisToReturn.dimTypeIds
            axisToReturn.dimTypeIds = dimTypeList.ToArray();

            //add compressedMemberIdsToAdd to axis' compressedMemberIds which would have one memberid corresponding to the emptyMemberId for that dimension.
            List<string> compressedMemberIdsList = axisToReturn.compressedMemberIds.ToList();
            // Only the first id of each uncompressed entry is kept and recompressed, so an entry
            // holding several member ids is reduced to one.
            foreach(string compressedMemberIdToAdd in compressedMemberIdsToAdd)
            {
                //uncompressing the member id which should be of the actual emptyMember of that dimension (easier to debug) and then recompress it.
                compressedMemberIdsList.Add(new int[] { compressedMemberIdToAdd.uncompress<int>()[0] }.compress());
            }
            //turnback to axisToReturn.compressedMemberIds
            axisToReturn.compressedMemberIds = compressedMemberIdsList.ToArray();

            return axisToReturn;

        }


		#endregion Methods
	}
}
#endregion Scheme: BaseTable
