/*
 * Caches per-cell protection bits for rows of a slice, so that a protection map can be built from
 * cached rows together with rows just returned by the server. The static get reuses an existing
 * cache only when its owner finds both the slice and the descriptor compatible; a descriptor
 * matches on versions, bitmask and DataProtectionInfo. Otherwise get builds a new cache.
 * getProtectionMap hands the assembly to the inherited getModelSlice, and the internal overrides
 * keep the rows in _protectionBits. ProtectionMapRow counts each flag category when it is
 * constructed, and addRowToModelSlice adds those counts to the map's totals.
 */
#region

using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Cache used specifically for make it easier to cache and access ProtectionMaps.
    /// </summary>
    public class CellMetadataCache : RowContentsCache
    {
        /// <summary>
        /// Holds one int of flag bits per cell for every cached row; the setRow, getRow, expand and
        /// shrink overrides all read or resize it.
        /// </summary>
        Slice<int> _protectionBits;

        /// <summary>
        /// A successful compatibility check also rewrites the existing cache's
        /// _columnSubsetIndices, so later row copies follow the column layout of the new request.
        /// </summary>
        public static CellMetadataCache get(CellMetadataCache existingCache, SliceDescriptor requestSliceDescriptor, CellMetadataDescriptor cmDesc)
        {
            if (existingCache != null && existingCache.isCompatible(requestSliceDescriptor, cmDesc))
            {
                return existingCache;
            }
            return new CellMetadataCache(requestSliceDescriptor, cmDesc);
        }

        public class CellMetadataDescriptor : ModelDescriptor
        {
            public DataProtectionInfo dpi;
            public int bitmask;

            public CellMetadataDescriptor(DataProtectionInfo dpi, int bitmask, List<IVersion> versions)
                : base(versions)
            {
                this.dpi = dpi;
                this.bitmask = bitmask;
            }

            /// <summary>
            /// The version check in the base class runs first, then the bitmask must match exactly,
            /// then the DataProtectionInfo must be the same instance or equal.
            /// </summary>
            public bool isCompatible(CellMetadataDescriptor other)
            {
                if (!base.isCompatible(other))
                    return false;
                if (other.bitmask != bitmask)
                {
                    Global.DebugMessage("CellMetadataCacheOwner incompatible due to differing bitmask.", Global.DebugMessageLevel.Info);
                    return false;
                }
                // Comparing references first lets the same instance pass, including the case where
                // both are null, without calling equals.
                if ((object)other.dpi != (object)dpi && !other.dpi.equals(dpi))
                {
                    Global.DebugMessage("CellMetadataCacheOwner incompatible due to differing DataProtectionInfo.", Global.DebugMessageLevel.Info);
                    return false;
                }
                return true;
            }
        }

        class CellMetadataCacheOwner : RowContentsCacheOwner
        {
            public CellMetadataDescriptor cmDescriptor { get; private set; }

            public CellMetadataCacheOwner(SliceDescriptor sd, CellMetadataDescriptor cmDescriptor)
                : base(sd)
            {
                this.cmDescriptor = cmDescriptor;
            }

            /// <summary>
            /// The out list is assigned before the first early return because C# requires it; desc
            /// must be a CellMetadataDescriptor, or the cast throws.
            /// </summary>
            public override bool isCompatible(SliceDescriptor newSliceDescriptor, ModelDescriptor desc, out List<int> columnSubsetIndices, bool allowColumnSubsetting = true)
            {
                columnSubsetIndices = new List<int>();
                if (!cmDescriptor.isCompatible((CellMetadataDescriptor)desc))
                    return false;
                if (!base.isCompatible(newSliceDescriptor, desc, out columnSubsetIndices, allowColumnSubsetting))
                    return false;
                return true;
            }
        }

        public ProtectionMap getProtectionMap(ProtectionMap uncachedProtectionMap, SliceDescriptor uncachedSliceDescriptor, int[] uncachedRowMap, SliceDescriptor originalSliceDescriptor, Query query, bool hiddenInfoOnly = false, bool uncachedMapBitsAlreadyCached = false)
        {
            // With caching off, the server's map is returned as it is, and no rows or counts are
            // rebuilt.
            if (!_cacheEnabled)
            {
                return uncachedProtectionMap;
            }

            // The result is sized from the original slice rather than the uncached one, because
            // the server request may cover only the rows the cache lacks.
            ProtectionMap protectionMapToReturn = new ProtectionMap(originalSliceDescriptor.rows.numTuples, originalSliceDescriptor.columns.numTuples, query, hiddenInfoOnly);
            int numCachedRows, numUncachedRows;
            getModelSlice(protectionMapToReturn, uncachedProtectionMap, uncachedSliceDescriptor, uncachedRowMap, originalSliceDescriptor, query, out numCachedRows, out numUncachedRows, uncachedMapBitsAlreadyCached);
            Global.DebugMessage("==> ProtectionMap (" + protectionMapToReturn.rows + "R," + protectionMapToReturn.columns +
                                "C" + (hiddenInfoOnly ? ",hiddenInfoOnly" : "") + ") with " + (numUncachedRows + numCachedRows) + " rows (" + numUncachedRows + " from the server, " +
                                numCachedRows + " from the cache) built.", Global.DebugMessageLevel.Info);
            return protectionMapToReturn;
        }

        public class ProtectionMapRow : ModelSliceRow
        {
            public int[] protectionBits = null;
            public int numHidden { get; private set; }
            public int numProtected { get; private set; }
            public int numFormHeld { get; private set; }
            public int numFormsetHeld { get; private set; }
            public int numFormProtection { get; private set; }

            /// <summary>
            /// A cell can count in several categories. For example, a value that has bits in both
            /// CELL_PROTECTION_ALL and CELL_VISIBILITY_ALL adds one to numProtected and one to
            /// numHidden.
            /// </summary>
            public ProtectionMapRow(int[] protectionBits)
            {
                this.protectionBits = protectionBits; // Store the entire row so not to break anything else.
                for (int i = 0; i < this.protectionBits.Length; i++)
                {
                    int tempCellBits = this.protectionBits[i];
                    // Compute Stats
                    if ((tempCellBits & Constants.CELL_PROTECTION_ALL) != 0)
                        numProtected += 1;
                    if ((tempCellBits & Constants.CELL_VISIBILITY_ALL) != 0)
                        numHidden += 1;
                    if ((tempCellBits & Constants.CELL_PROTECTION_FORM) != 0)
                        numFormProtection += 1;
                    if ((tempCellBits & Constants.CELL_HELD_FORM) != 0)
                        numFormHeld += 1;
                    if ((tempCellBits & Constants.CELL_HELD_FORM_SET) != 0)
                        numFormsetHeld += 1;
                }
            }
        }

        /// <summary>
        /// A row that is not a ProtectionMapRow is ignored, so nothing is written to that cache
        /// index.
        /// </summary>
        internal override void setRowToCachedSlice(int cacheRowIndex, ModelSliceRow uncachedRow)
        {
            ProtectionMapRow pRow = uncachedRow as ProtectionMapRow;
            if (pRow != null) _protectionBits.setRow(cacheRowIndex, pRow.protectionBits);
        }

        internal override int expandCachedSlice(int numAdditionalRows)
        {
            return _protectionBits.expand(numAdditionalRows);
        }

        internal override void shrinkCachedSlice(int numRowsToTrim)
        {
            _protectionBits.shrink(numRowsToTrim);
        }

        internal override ModelSliceRow getRowFromCachedSlice(int cacheRowIndex)
        {
            // Each read wraps the stored array in a new ProtectionMapRow, so its counts are
            // recomputed on every read.
            return new ProtectionMapRow(_protectionBits.getRow(cacheRowIndex));
        }

        /// <summary>
        /// Any column subset is taken before the counts are added, so the map's totals cover only
        /// the columns it holds. If modelSlice is not a ProtectionMap, neither the row nor the
        /// counts are written.
        /// </summary>
        internal override void addRowToModelSlice(ModelSlice modelSlice, int row, ModelSliceRow cacheRow, List<int> columnSubsetIndices)
        {
            ProtectionMap pMap = modelSlice as ProtectionMap;
            ProtectionMapRow pRow = cacheRow as ProtectionMapRow;
            ProtectionMapRow subsetRow;
            if (columnSubsetIndices != null && columnSubsetIndices.Count > 0)
            {
                subsetRow = subsetCacheRow(pRow, columnSubsetIndices);
            }
            else
            {
                subsetRow = pRow;
            }
            if (pMap != null) ((ModelSlice)pMap).setRow(row, subsetRow);
            if (subsetRow != null && pMap != null)
            {
                pMap.numFormHeld += subsetRow.numFormHeld;
                pMap.numFormProtection += subsetRow.numFormProtection;
                pMap.numFormsetHeld += subsetRow.numFormsetHeld;
                pMap.numHidden += subsetRow.numHidden;
                pMap.numProtected += subsetRow.numProtected;
            }
        }

        private CellMetadataCache(SliceDescriptor sd, CellMetadataDescriptor cmDescriptor)
        {
            _owner = new CellMetadataCacheOwner(sd, cmDescriptor);
            int startRow = 0;
            int endRow = sd.columns.numTuples;
            _protectionBits = Slice<int>.create(startRow, endRow, 4, 0);
        }

        /// <summary>
        /// Passing the field _columnSubsetIndices as the out argument stores the subset indices
        /// that the compatibility check computes.
        /// </summary>
        private bool isCompatible(SliceDescriptor sd, CellMetadataDescriptor cmDesc)
        {
            return _owner.isCompatible(sd, cmDesc, out _columnSubsetIndices);
        }

        /// <summary>
        /// Builds a row that keeps only the listed columns, in list order. For example, indices [2,
        /// 0] over bits [a, b, c] give [c, a], with fresh counts. A null row yields null, and a
        /// null or empty index list returns the same row object.
        /// </summary>
        static ProtectionMapRow subsetCacheRow(ProtectionMapRow cacheRow, List<int> columnSubsetIndices)
        {
            if (cacheRow == null)
                return null;
            if (columnSubsetIndices == null)
                return cacheRow;
            int subsetCount = columnSubsetIndices.Count;
            if (subsetCount <= 0)
                return cacheRow;
            int[] cachedBitValues = cacheRow.protectionBits;
            int[] tempResultArray = new int[subsetCount];
            for (int i = 0; i < subsetCount; i++)
            {
                tempResultArray[i] = cachedBitValues[columnSubsetIndices[i]];
            }
            return new ProtectionMapRow(tempResultArray);
        }

        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info)
        {
            // Logs the slice's type name and its byte size at the given level, which is Info by
            // default.
            Global.DebugMessage("   CellMetadataCache (" + _protectionBits.getTypeName() + "): " + _protectionBits.getMemorySize() + " bytes.", dbgMsgLvl);
        }
    }
}
