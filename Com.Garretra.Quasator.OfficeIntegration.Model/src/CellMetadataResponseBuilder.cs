/*
 * Finds which cells of a requested slice have cell metadata for one cube, and returns their flat
 * indices and metadata values along with counts of several flag kinds. First, the member ids named
 * on the slice's rows, columns, slicers and write defaults are gathered per dimension type id,
 * leaving out the cube's currency, frequency and source hierarchies. The cube's metadata crossings
 * are then narrowed to those consistent with these members. The surviving crossings are grouped by
 * their member on the dimension with the most distinct members. Each cell is then compared against
 * its group, and the first crossing that matches is taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	using AxisDescriptor = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.AxisDescriptor;
	using CellMetadataRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.CellMetadataRequest;
	using CellMetadataResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.CellMetadataResponse;
	using SliceDescriptor = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SliceDescriptor;

	public class CellMetadataResponseBuilder
	{
        /// <summary>
        /// Adds one entry per dimension type id of the axis to the sorted list, mapping it to the
        /// set of distinct member ids decoded from the matching compressed string; the inner
        /// dictionary's keys act as the set and its bool values carry no meaning. Null or empty
        /// axes, and axes whose two arrays differ in length, add nothing, and the ids passed as ch,
        /// fh and sh are skipped. SortedList.Add throws ArgumentException if a dimension type id is
        /// already present from an earlier axis.
        /// </summary>
        private static void getValidMembersByDimTypeId(
               AxisDescriptor axisDescriptor,
               SortedList<int, Dictionary<int, bool>> sortedListValidMemberIdsByDimensionTypeId,
               int ch, int fh, int sh)
        {
            if (axisDescriptor == null) return;
            if (axisDescriptor.dimTypeIds == null || axisDescriptor.dimTypeIds.Length == 0) return;
            if (axisDescriptor.compressedMemberIds == null || axisDescriptor.compressedMemberIds.Length == 0) return;
            if (axisDescriptor.dimTypeIds.Length != axisDescriptor.compressedMemberIds.Length) return;

            for (int i = 0; i < axisDescriptor.dimTypeIds.Length; ++i)
            {
                int dimTypeId = axisDescriptor.dimTypeIds[i];
                if (dimTypeId == fh ||
                    dimTypeId == ch ||
                    dimTypeId == sh)
                    continue;
                int[] memberIds = CommonUtils.uncompressStringToIntArray(axisDescriptor.compressedMemberIds[i]);
                Dictionary<int, bool> dictMemberId = new Dictionary<int, bool>(memberIds.Length);
                for (int j = 0; j < memberIds.Length; ++j)
                {
                    // Duplicate ids in the decoded array are kept once, e.g. [5, 5, 9] gives the
                    // set {5, 9}.
                    if (!dictMemberId.ContainsKey(memberIds[j]))
                        dictMemberId.Add(memberIds[j], true);
                }
                sortedListValidMemberIdsByDimensionTypeId.Add(axisDescriptor.dimTypeIds[i], dictMemberId);
            }
        }
        // Send it the sorted list of crossing descriptor and return the output it needs
        public static CellMetadataResponse getCellMetadataResponse(
           OfflineInterface offlineInterface,
           CubeCrossingIdsMetadataInfoBundle[] bundles,
           SliceDescriptor sliceDescriptor, int cubeId)
        {
            // Starting with empty arrays means every early exit that returns this object hands
            // back a response with no metadata cells rather than null arrays.
            CellMetadataResponse response = new CellMetadataResponse();
            response.flatIndices = new int[0];
            response.protectionBits = new int[0];

            // No bundles, no bundle for this cubeId, or a bundle with no crossings each return the
            // empty response; only the first bundle whose cubeId matches is used.
            if (bundles == null || bundles.Length == 0) return response;
            CubeCrossingIdsMetadataInfoBundle bundle = null;
            for (int i = 0; i < bundles.Length; ++i)
            {
                if (bundles[i].cubeId == cubeId)
                {
                    bundle = bundles[i];
                    break;
                }
            }
            if (bundle == null || bundle.crossingIdMetaDataL == null || bundle.crossingIdMetaDataL.Count <= 0)
                return response;

            SliceDescriptorHandler sliceHandler = new SliceDescriptorHandler(sliceDescriptor);
            // Unlike the other early exits, a slice with no cells returns null rather than an
            // empty response.
            if (sliceHandler.numCells <= 0) return null;

            List<int> indexes = new List<int>();
            List<int> protections = new List<int>();

            Cube cube = offlineInterface.getOfflineCube(cubeId);

            // When the offline cube is null these stay -1, so only a dimension type id of -1 would
            // be treated as currency, frequency or source.
            int ch = -1;
            int fh = -1;
            int sh = -1;
            if (cube != null)
            {
                ch = cube.getCurrencyHierarchy().dimensionTypeId;
                fh = cube.getFrequencyHierarchy().dimensionTypeId;
                sh = cube.getSourceHierarchy().dimensionTypeId;
            }

            // Gathers all four axes into one list keyed by dimension type id in ascending order.
            SortedList<int, Dictionary<int, bool>> sortedListValidMemberIdsByDimensionTypeId = new SortedList<int, Dictionary<int, bool>>();
            getValidMembersByDimTypeId(
                sliceDescriptor.rows,
                sortedListValidMemberIdsByDimensionTypeId,
                ch, fh, sh);
            getValidMembersByDimTypeId(
                sliceDescriptor.columns,
                sortedListValidMemberIdsByDimensionTypeId,
                ch, fh, sh);
            getValidMembersByDimTypeId(
                sliceDescriptor.slicers,
                sortedListValidMemberIdsByDimensionTypeId,
                ch, fh, sh);
            getValidMembersByDimTypeId(
                sliceDescriptor.writeDefaults,
                sortedListValidMemberIdsByDimensionTypeId,
                ch, fh, sh);
            // For each sorted dimension type id, sortedListMemberIds holds the slice's only member
            // id when exactly one is named; otherwise it holds 0, which means a crossing's member
            // only has to be in the set. Example: keys [3, 7] with sets {10} and {20, 21} give
            // [10, 0].
            int counter = sortedListValidMemberIdsByDimensionTypeId.Count;
            int[] sortedListKeys = new int[counter];
            sortedListValidMemberIdsByDimensionTypeId.Keys.CopyTo(sortedListKeys, 0);
            int[] sortedListMemberIds = new int[counter];
            for (int i = 0; i < counter; ++i)
            {
                if (sortedListValidMemberIdsByDimensionTypeId[sortedListKeys[i]].Count != 1)
                    sortedListMemberIds[i] = 0;
                else
                {
                    int[] memberIdKeys = new int[1];
                    sortedListValidMemberIdsByDimensionTypeId[sortedListKeys[i]].Keys.CopyTo(memberIdKeys, 0);
                    sortedListMemberIds[i] = memberIdKeys[0];
                }
            }

            // Store valid crossings in their data structures, so that we can skip 
            // checking crossings against all requested cells
            Dictionary<int, Dictionary<int, bool>> dictValidCrossingListByDimTypeId =
               new Dictionary<int, Dictionary<int, bool>>();
            List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle> valids =
                new List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>();
            for (int i = 0; i < bundle.crossingIdMetaDataL.Count; i++)
            {
                CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle crossingCDA =
                   bundle.crossingIdMetaDataL[i];
                // A crossing passes only if its dimension type ids equal the sorted keys position
                // by position, so it must list exactly the slice's non-excluded dimensions in
                // ascending order. Continuing the example: members [10, 21] pass, [10, 22] fail
                // the set test below, and [11, 20] fail the single-member test here.
                if (counter != crossingCDA.dimTypeIds.Length)
                    continue;
                bool anyInvalid = false;
                for (int j = 0; j < counter; ++j)
                {
                    if (sortedListKeys[j] != crossingCDA.dimTypeIds[j])
                    {
                        anyInvalid = true;
                        break;
                    }
                    if (sortedListMemberIds[j] != 0 &&
                        sortedListMemberIds[j] != crossingCDA.memberIds[j])
                    {
                        anyInvalid = true;
                        break;
                    }
                }
                if (anyInvalid) continue;
                anyInvalid = false;
                // Now verify member ids against valid members by dimension type ids
                for (int j = 0; j < counter; ++j)
                {
                    if (sortedListMemberIds[j] == 0 &&
                        !sortedListValidMemberIdsByDimensionTypeId[sortedListKeys[j]].ContainsKey(crossingCDA.memberIds[j]))
                    {
                        anyInvalid = true;
                        break;
                    }
                }
                if (anyInvalid) continue;
                // dictValidCrossingListByDimTypeId collects, per dimension type id, every member
                // id used by at least one valid crossing; the per-cell loop uses it to reject
                // cells before comparing any crossing.
                valids.Add(crossingCDA);
                // If we got here, it's valid, so add it to the structures
                for (int j = 0; j < counter; ++j)
                {
                    Dictionary<int, bool> iDictMemberId;
                    if (dictValidCrossingListByDimTypeId.TryGetValue(crossingCDA.dimTypeIds[j], out iDictMemberId))
                    {
                        if (!iDictMemberId.ContainsKey(crossingCDA.memberIds[j]))
                            iDictMemberId.Add(crossingCDA.memberIds[j], true);
                    }
                    else
                    {
                        iDictMemberId = new Dictionary<int, bool>();
                        iDictMemberId.Add(crossingCDA.memberIds[j], true);
                        dictValidCrossingListByDimTypeId.Add(crossingCDA.dimTypeIds[j], iDictMemberId);
                    }
                }
            }
            // We are going to choose a dimTypeId to use as a quick filter dimension on the crossings.
            // Then we will group the crossings by the dimension members id of the chosen dimension type id.
            // This can speed up crossing filtering by 1000x.
            Dictionary<int, List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>>
               dictionaryCrossingsByDim =
               new Dictionary<int, List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>>();
            int bestDimTypeId = 0;
            if (valids.Count > 0)
            {
                // Picks the dimension type id with the most distinct members among valid
                // crossings, so each group is small. Because of >=, a tie goes to whichever key
                // the dictionary enumerates last. With no valid crossing, bestDimTypeId stays 0
                // and no groups exist.
                int highestMemberIdCount = Int32.MinValue;
                foreach (int dimTypeId in dictValidCrossingListByDimTypeId.Keys)
                {
                    int memberCount = dictValidCrossingListByDimTypeId[dimTypeId].Keys.Count;
                    if (memberCount >= highestMemberIdCount)
                    {
                        highestMemberIdCount = memberCount;
                        bestDimTypeId = dimTypeId;
                    }
                }

                int bestDimTypeIdIdx = 0;
                // Every valid crossing has the same dimTypeIds as the sorted keys, so the position
                // found in the first one applies to all of them.
                for (int i = 0; i < valids[0].dimTypeIds.Length; ++i)
                {
                    if (valids[0].dimTypeIds[i] == bestDimTypeId)
                    {
                        bestDimTypeIdIdx = i;
                        break;
                    }
                }
                // Example: with best dimension 7, crossings with members [10, 20], [10, 21] and
                // [11, 20] form group 20 with two crossings and group 21 with one.
                foreach (CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle valid in valids)
                {
                    List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle> list;
                    if (!dictionaryCrossingsByDim.TryGetValue(valid.memberIds[bestDimTypeIdIdx], out list))
                    {
                        list = new List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>();
                        dictionaryCrossingsByDim.Add(valid.memberIds[bestDimTypeIdIdx], list);
                    }
                    list.Add(valid);
                }
            }
            // Now we have a list of valid crossing descriptors on which to test against the request cells

            int[] filterIndexes;
            int[] filterMemberIds;
            // Cell 0's layout is taken for every cell. filterIndexes holds dimension type ids,
            // onIdxs the positions of currency, frequency and source, sdhDiTypeIds the remaining
            // ids, and sdhDimTypeIds2crossDiTypeIds their positions. Example: cell dims [3, 5, 7]
            // with 5 as currency give onIdxs [1], sdhDiTypeIds [3, 7] and positions [0, 2].
            sliceHandler.getCrossing(0, out filterIndexes, out filterMemberIds);
            List<int> onIdxs = new List<int>(3);
            for (int i = 0; i < filterIndexes.Length; i++)
            {
                int dimTypeId = filterIndexes[i];
                if (dimTypeId == fh || dimTypeId == ch || dimTypeId == sh)
                    onIdxs.Add(i);
            }
            int[] sdhDiTypeIds = new int[filterIndexes.Length - onIdxs.Count];
            int[] sdhDimTypeIds2crossDiTypeIds = new int[filterIndexes.Length - onIdxs.Count];
            int tot = 0;
            for (int i = 0; i < filterIndexes.Length; i++)
            {
                if (!onIdxs.Contains(i))
                {
                    sdhDimTypeIds2crossDiTypeIds[tot] = i;
                    sdhDiTypeIds[tot] = filterIndexes[i];
                    tot++;
                }
            }

            // These counters only feed the response totals and the debug message.
            int skippedCells = 0;
            int countMetadataCrossingsConsidered = 0;
            int counterCellsHiddenForms = 0;
            int counterCellsProtectedForms = 0;
            int counterCellsProtectedSections = 0;
            int counterCellsHeldForms = 0;
            int counterCellsHeldFormSets = 0;            
            for (int flatIdx = 0; flatIdx < sliceHandler.numCells; flatIdx++)
            {
                int[] crossingMemberIds;
                // filterIndexes is refilled for each cell, but the position map built from cell 0
                // is still used, so all cells are expected to share cell 0's dimension layout.
                sliceHandler.getCrossing(flatIdx, out filterIndexes, out crossingMemberIds);
                bool anyCellMembersAreValid = true;
                int iDimMemId = 0;
                // best guess dimension to use to filter on crossings
                for (int i = 0; i < filterIndexes.Length; ++i)
                {
                    // iDimMemId stays 0 when the cell has no position for the best dimension.
                    if (filterIndexes[i] == bestDimTypeId)
                    {
                        iDimMemId = crossingMemberIds[i];
                    }
                    Dictionary<int, bool> dictMemberId;
                    // Only dimensions used by valid crossings are checked. A cell member missing
                    // from its dimension's set can't match any crossing, so the cell is skipped
                    // without comparing crossings.
                    if (dictValidCrossingListByDimTypeId.TryGetValue(filterIndexes[i], out dictMemberId))
                    {
                        if (!dictMemberId.ContainsKey(crossingMemberIds[i]))
                        {
                            anyCellMembersAreValid = false;
                            break;
                        }
                    }
                }
                if (!anyCellMembersAreValid)
                {
                    skippedCells++;
                    continue;
                }
                List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle> crossingsToConsider;
                // When valid crossings exist and the cell has the best dimension, its member is
                // always a group key, because the check above passed. A member id with no group
                // falls back to scanning every valid crossing.
                if (!dictionaryCrossingsByDim.TryGetValue(iDimMemId, out crossingsToConsider))
                {
                    crossingsToConsider = valids;
                }
                for (int j = 0; j < crossingsToConsider.Count; ++j)
                {
                    countMetadataCrossingsConsidered++;
                    CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle crossing = crossingsToConsider[j];
                    // produceSdhOrder is called with the kept dimension type ids before the
                    // crossing's sdhDimTypeIds and sdhMemberIds are read.
                    crossing.produceSdhOrder(sdhDiTypeIds);

                    // The crossing's sdh arrays must hold one entry per kept cell dimension; with
                    // no excluded positions, that count equals the cell's full dimension count.
                    if ((onIdxs.Count > 0 && sdhDiTypeIds.Length != crossing.sdhDimTypeIds.Length) ||
                        (onIdxs.Count == 0 && filterIndexes.Length != crossing.sdhDimTypeIds.Length))
                        continue;
                    bool found = true;
                    int sdhIdx = 0;
                    // Compares the kept cell positions in order with the crossing's sdh entries,
                    // checking the dimension type id and then the member id.
                    foreach (int crossingIdx in sdhDimTypeIds2crossDiTypeIds)
                    {
                        if (filterIndexes[crossingIdx] != crossing.sdhDimTypeIds[sdhIdx])
                        {
                            found = false;
                            break;
                        }
                        if (crossingMemberIds[crossingIdx] != crossing.sdhMemberIds[sdhIdx])
                        {
                            found = false;
                            break;
                        }
                        sdhIdx++;
                    }
                    if (found)
                    {
                        // The first matching crossing supplies the cell's metadata and the break
                        // ends the search, so each cell appears at most once and flatIndices comes
                        // out ascending.
                        indexes.Add(flatIdx);
                        protections.Add(crossing.metaData);
                        // Each flag count is independent, so one cell can add to several of them;
                        // form-set, model and period-lock protection share one counter.
                        if (CommonUtils.anyOn(crossing.metaData, Constants.CELL_VISIBILITY_ALL))
                        {
                            counterCellsHiddenForms++;
                        }
                        if (CommonUtils.optionSet(crossing.metaData, Constants.CELL_PROTECTION_FORM))
                        {
                            counterCellsProtectedForms++;
                        }
                        if (CommonUtils.optionSet(crossing.metaData, Constants.CELL_PROTECTION_FORM_SET) ||
                            CommonUtils.optionSet(crossing.metaData, Constants.CELL_PROTECTION_MODEL) ||
                            CommonUtils.optionSet(crossing.metaData, Constants.CELL_PROTECTION_PERIOD_LOCK))
                        {
                            counterCellsProtectedSections++;
                        }
                        if (CommonUtils.isSet(crossing.metaData, Constants.CELL_HELD_FORM))
                        {
                            counterCellsHeldForms++;
                        }
                        if (CommonUtils.isSet(crossing.metaData, Constants.CELL_HELD_FORM_SET))
                        {
                            counterCellsHeldFormSets++;
                        }
                        break;
                    }
                }
            }
            response.flatIndices = indexes.ToArray();
            response.protectionBits = protections.ToArray();
            response.heldFormCellCount = counterCellsHeldForms;
            response.heldFormSetCellCount = counterCellsHeldFormSets;
            response.hiddenCellCount = counterCellsHiddenForms;
            // protectedCellCount receives the form-set/model/period-lock count, while form-level
            // protection goes to protectedFormLevelCount.
            response.protectedCellCount = counterCellsProtectedSections;
            response.protectedFormLevelCount = counterCellsProtectedForms;
            Global.DebugMessage("getCellMetadataResponse: " + sliceHandler.numCells +
                " total cells in the request, " + valids.Count + " valid metadata crossings, " + skippedCells +
                " cells could be skipped, " + countMetadataCrossingsConsidered +
                " metadata crossings were considered, " + response.flatIndices.Length + " cells had metadata.", Global.DebugMessageLevel.Info);
            return response;
        }
	}
}
