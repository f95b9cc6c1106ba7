using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Caches rows by their row-axis identifier, so a later request whose rows partly match can be
    /// served from memory, with only the missing rows fetched from the server. Subclasses supply
    /// the row storage, and the values of _sliceRowIndicesByAxisIdentifiers are indices into it.
    /// </summary>
    public abstract class RowContentsCache
    {
        protected static bool _cacheEnabled = true;

        /// <summary>
        /// Smallest share, as a whole percentage, of the owner's columns that a narrower request
        /// may use and still reuse the cache.
        /// </summary>
        private static int _subsetMinimumPercentageAllowed = 65;

        protected Dictionary<string, int> _sliceRowIndicesByAxisIdentifiers;

        /// <summary>
        /// Empty means the cached columns match the request exactly; otherwise entry i is the owner
        /// column that supplies request column i.
        /// </summary>
        protected List<int> _columnSubsetIndices;

        internal RowContentsCacheOwner _owner;

        internal abstract void addRowToModelSlice(ModelSlice modelSlice, int row, ModelSliceRow msRow, List<int> columnSubsetIndices);

        internal abstract ModelSliceRow getRowFromCachedSlice(int cacheRowIndex);

        internal abstract void setRowToCachedSlice(int cacheRowIndex, ModelSliceRow uncachedRow);

        internal abstract int expandCachedSlice(int numAdditionalRows);

        internal abstract void shrinkCachedSlice(int numRowsToTrim);

        public RowContentsCache()
        {
            _sliceRowIndicesByAxisIdentifiers = new Dictionary<string, int>();

            _columnSubsetIndices = new List<int>();
        }

        public abstract class ModelSliceRow
        {
            protected ModelSliceRow()
            {
            }
        }

        public abstract class ModelDescriptor
        {
            public List<Version<IVersion>> versionListeners { get; private set; }

            protected ModelDescriptor(List<IVersion> versions)
            {
                if (versions != null)
                {
                    this.versionListeners = new List<Version<IVersion>>();
                    foreach (IVersion version in versions)
                        this.versionListeners.Add(new Version<IVersion>(version));
                }
            }

            public virtual bool isCompatible(ModelDescriptor other)
            {
                if (this.versionListeners != null)
                    foreach (Version<IVersion> vl in this.versionListeners)
                        if (!vl.current)
                        {
                            Global.DebugMessage("RowContentsCacheOwner incompatible due to non-current version.", Global.DebugMessageLevel.Info);
                            return false;
                        }

                return true;
            }
        }

        /// <summary>
        /// Holds the SliceDescriptor whose rows populated the cache and decides whether a new
        /// request can reuse them.
        /// </summary>
        internal abstract class RowContentsCacheOwner
        {
            public SliceDescriptor sd { get; private set; }

            private Dictionary<string, int> _dictColumnIndicesByOwnerColumnIdentifiers;

            protected RowContentsCacheOwner(SliceDescriptor sd)
            {
                this.sd = sd;

                this._dictColumnIndicesByOwnerColumnIdentifiers = new Dictionary<string, int>();
                if (this.sd != null && this.sd.columns != null)
                {
                    // Keeps the first index for a repeated column identifier, so duplicate column
                    // tuples map to their earliest position.
                    string[] columnIdentifiers = RowContentsCache.getAxisIdentifiers(RowContentsCache.getAxisMemberIds(this.sd.columns));
                    for (int c = 0; c < columnIdentifiers.Length; ++c)
                    {
                        string identifier = columnIdentifiers[c];
                        if (!this._dictColumnIndicesByOwnerColumnIdentifiers.ContainsKey(identifier))
                            this._dictColumnIndicesByOwnerColumnIdentifiers.Add(identifier, c);
                    }
                }
            }

            /// <summary>
            /// Slicers, read defaults, write defaults and cube ID must match exactly; the columns
            /// may differ only when the request is a large enough subset of the owner's columns.
            /// </summary>
            public virtual bool isCompatible(SliceDescriptor newSliceDescriptor, ModelDescriptor desc,
                out List<int> columnSubsetIndices, bool allowColumnSubsetting = true)
            {
                columnSubsetIndices = new List<int>();
                List<int> newColumnSubsetIndices = new List<int>();

                // The same SliceDescriptor instance is compatible at once and yields an empty
                // subset list, so later requests take the non-subset paths.
                if (!ReferenceEquals(newSliceDescriptor, this.sd))
                {
                    // Different SliceDescriptors could still be compatible, even though they don't exactly match, if one or more of their fields match the current.
                    // For example, if a pivot table had its row axis changed (via drag and drop), its cache is incompatible.
                    // But its columns and slicers are probably unchanged and can be retained for use, along with whatever caching of them exists at the server.
                    // The individual compare of the dimensions in the AxisDescriptors seems to have do be done, instead of just testing its childPropertiesChanging.
                    // Due to the server reporting true when a single item is added or removed from the pivot table's row axis (but if its dimension is not).
                    if (newSliceDescriptor == null || this.sd == null)
                    {
                        Global.DebugMessage("RowContentsCacheOwner incompatible due to one (but not both) missing SliceDescriptor.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    if (newSliceDescriptor.vcubeId != this.sd.vcubeId)
                    {
                        Global.DebugMessage("RowContentsCacheOwner incompatible due to differing cube ID.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    if (!this.compareAxisDescriptors(newSliceDescriptor.slicers, this.sd.slicers))
                    {
                        Global.DebugMessage("RowContentsCacheOwner incompatible due to differing slicers.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    if (!this.compareAxisDescriptors(newSliceDescriptor.readDefaults, this.sd.readDefaults))
                    {
                        Global.DebugMessage("RowContentsCacheOwner incompatible due to differing read defaults.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    if (!this.compareAxisDescriptors(newSliceDescriptor.writeDefaults, this.sd.writeDefaults))
                    {
                        Global.DebugMessage("RowContentsCacheOwner incompatible due to differing write defaults.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    if (!this.compareAxisDescriptors(newSliceDescriptor.columns, this.sd.columns))
                    {
                        // A threshold of 100 or more turns column subsetting off completely,
                        // because any differing column set then counts as incompatible.
                        if (!allowColumnSubsetting || _subsetMinimumPercentageAllowed >= 100)
                        {
                            Global.DebugMessage("RowContentsCacheOwner incompatible due to differing columns.", Global.DebugMessageLevel.Info);
                            return false;
                        }

                        // Only one of the two column axes can be null here, because two null axes
                        // already compare equal; the reference check keeps the rule explicit.
                        if (newSliceDescriptor.columns == null || this.sd.columns == null)
                        {
                            if (!ReferenceEquals(newSliceDescriptor.columns, this.sd.columns))
                            {
                                Global.DebugMessage("RowContentsCacheOwner incompatible due to one (but not both) missing columns.", Global.DebugMessageLevel.Info);
                                return false;
                            }
                        }
                        else if (newSliceDescriptor.columns != null && this.sd.columns != null)
                        {
                            // Check for a column subset.
                            // Create map of member ids to column index.
                            // We need this map in the RowContentsCache, so that we can propagate the columns and their values the next time the RowContentsCache is used.
                            // And we need this for the future determination of column subsetting.
                            string[] columnIdentifiers = RowContentsCache.getAxisIdentifiers(RowContentsCache.getAxisMemberIds(newSliceDescriptor.columns));
                            int numRequestColumns = columnIdentifiers.Length;
                            // Each request column must exist among the owner's columns; the owner
                            // column indices are recorded in request order and later pass through
                            // as the column subset map.
                            for (int i = 0; i < numRequestColumns; ++i)
                            {
                                string identifier = columnIdentifiers[i];
                                int ownerColumnIndex;
                                if (!this._dictColumnIndicesByOwnerColumnIdentifiers.TryGetValue(identifier, out ownerColumnIndex))
                                {
                                    Global.DebugMessage("RowContentsCacheOwner incompatible due to request columns not being a subset of or equal to owning columns.", Global.DebugMessageLevel.Info);
                                    return false;
                                }

                                newColumnSubsetIndices.Add(ownerColumnIndex);
                            }

                            // Determine if ok.
                            int numOwnerColumns = this.sd.columns.numTuples;
                            // Integer percentage, truncated toward zero: requesting 13 of 20 owner
                            // columns gives 65 and passes the default threshold of 65, while 12 of
                            // 20 gives 60 and fails.
                            int numAllowedColumns = (int)((((float)newColumnSubsetIndices.Count) / numOwnerColumns) * 100);
                            if (numAllowedColumns < _subsetMinimumPercentageAllowed)
                            {
                                Global.DebugMessage("RowContentsCacheOwner incompatible due to "
                                    + "the request of " + newColumnSubsetIndices.Count
                                    + " columns being a smaller subset of the " + numOwnerColumns
                                    + " owning columns than the allowed " + _subsetMinimumPercentageAllowed
                                    + "%.", Global.DebugMessageLevel.Info);
                                return false;
                            }

                            Global.DebugMessage("RowContentsCacheOwner compatible (but with a column subset).", Global.DebugMessageLevel.Info);
                        }
                    }
                }

                // The out list is only filled once every check passes; each early return leaves it
                // empty.
                columnSubsetIndices = newColumnSubsetIndices;
                return true;
            }

            private bool compareAxisDescriptors(AxisDescriptor ad1, AxisDescriptor ad2)
            {
                if (ad1 == null || ad2 == null)
                    return ReferenceEquals(ad1, ad2);

                // Order-sensitive, element-by-element comparison; the cast is needed because
                // arrays use reference equality by default.
                if (!((System.Collections.IStructuralEquatable)ad1.dimTypeIds).Equals(ad2.dimTypeIds, System.Collections.StructuralComparisons.StructuralEqualityComparer))
                    return false;

                if (ad1.compressedMemberIds != null && ad2.compressedMemberIds != null
                    && ad1.compressedMemberIds.Length != ad2.compressedMemberIds.Length)
                    return false;

                if (!((System.Collections.IStructuralEquatable)ad1.compressedMemberIds).Equals(ad2.compressedMemberIds, System.Collections.StructuralComparisons.StructuralEqualityComparer))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Rows missing from infoBySliceDescriptorRow are stored as all-zero protection rows. Rows
        /// already cached keep their existing contents.
        /// </summary>
        public void cacheRows(SliceDescriptor sliceDescriptor, Dictionary<int, ModelSliceRow> infoBySliceDescriptorRow)
        {
            if (!_cacheEnabled)
                return;

            if (sliceDescriptor == null || sliceDescriptor.rows == null || sliceDescriptor.rows.numTuples <= 0
                || sliceDescriptor.columns == null || sliceDescriptor.columns.numTuples <= 0)
                return;

            // Add the rows to the cache.
            string[] rowAxisIdentifiers = getAxisIdentifiers(getAxisMemberIds(sliceDescriptor.rows));
            int numColumns = sliceDescriptor.columns.numTuples;

            // Expand the containers once, to avoid expanding repeatedly during the row adds.
            this.expandCachedSlice(rowAxisIdentifiers.Length);

            int numExistingRows = 0;
            for (int rowIndex = 0; rowIndex < rowAxisIdentifiers.Length; ++rowIndex)
            {
                ModelSliceRow row;

                if (infoBySliceDescriptorRow == null || !infoBySliceDescriptorRow.TryGetValue(rowIndex, out row))
                    // This happens when something like ProtectionDetails is accessed before the ProtectionMap is fetched.
                    // So it's better to offer them a map of unprotected cells than none at all.
                    row = new CellMetadataCache.ProtectionMapRow(new int[numColumns]);

                if (!this.addRowToCache(rowAxisIdentifiers[rowIndex], row))
                    numExistingRows++;
            }
            if (numExistingRows > 0)
                this.shrinkCachedSlice(numExistingRows);
        }

        /// <summary>
        /// If the cache already contains some of the rows of the requested slice, this method trims those rows.
        /// Thereby preventing duplicate caching and the overhead of transferring cached data over the network.
        /// </summary>
        /// <param name="requestSliceDescriptor">The originally requested SliceDescriptor to trim, without modifying the passed in version.</param>
        /// <param name="uncachedRowMap">The mapping of uncached rows to rows of requestSliceDescriptor.</param>
        /// <returns>The new trimmed SliceDescriptor.  Can be null if all rows are already cached (but in that case, uncachedRowMap will be null).
        /// The trimmed version has all cached rows removed.  uncachedRowMap provides the rows selected as the result of the trimming.</returns>
        public SliceDescriptor getUncachedSliceDescriptor(SliceDescriptor requestSliceDescriptor, out int[] uncachedRowMap)
        {
            // When caching is off, the whole request goes out unchanged, with an identity row map
            // such as {0,1,2}.
            if (!_cacheEnabled)
            {
                uncachedRowMap = new int[requestSliceDescriptor.rows.numTuples];
                for (int c = 0; c < uncachedRowMap.Length; c++)
                {
                    uncachedRowMap[c] = c;
                }
                return requestSliceDescriptor;
            }

            uncachedRowMap = null;

            // Determine which rows are already in the cache.
            string[] requestRowAxisIdentifiers = getAxisIdentifiers(getAxisMemberIds(requestSliceDescriptor.rows));
            int numDimTypes = getAxisMemberIds(requestSliceDescriptor.rows).Count;
            int numRequestRows = requestRowAxisIdentifiers.Length;
            List<int> uncachedRowIndices = new List<int>(numRequestRows);
            for (int requestRowIndex = 0; requestRowIndex < numRequestRows; ++requestRowIndex)
            {
                if (!this._sliceRowIndicesByAxisIdentifiers.ContainsKey(requestRowAxisIdentifiers[requestRowIndex]))
                    uncachedRowIndices.Add(requestRowIndex);
            }

            // Nothing to do if all the requested rows are already cached (locally).
            int numUncachedRows = uncachedRowIndices.Count;
            // A null result together with a null uncachedRowMap means every row can come from the
            // cache.
            if (numUncachedRows <= 0)
                return null;
            // Entry i is the request row index of the i-th row in the trimmed descriptor.
            uncachedRowMap = uncachedRowIndices.ToArray();

            // Avoid adding extra objects (in creating a new SliceDescriptor with row trimming) if nothing is already cached.
            if (numUncachedRows == numRequestRows)
            {
                // Columns must revert to the owner's full set, because cached rows and the column
                // subset map are indexed by owner columns.
                if (this._isColumnSubset)
                {
                    // SliceDescriptors can't just reuse the same instance in a case like this, because even though the rows are not subsetted,
                    // the columns are subsetted (if the RowContentsCache is in use after a prior request was made, which had extra columns).
                    // Only return a mutation of the requestSliceDescriptor with its slice member xml's overwritten by the ones from the original slice descriptor.
                    SliceDescriptor alteredSliceDescriptor = requestSliceDescriptor.deepCopyViaXML();
                    alteredSliceDescriptor.columns = this._owner.sd.columns.deepCopyViaXML();
                    return alteredSliceDescriptor;
                }
                else
                    // Can return a pointer to the request instead of a full copy, because here the column also aren't a subset of the owner's columns.
                    return requestSliceDescriptor;
            }

            // Create a regenerated request SliceDescriptor with the redundant/overlapping/cached rows removed from the request.
            SliceDescriptor subsetForUncachedRowsSliceDescriptor = requestSliceDescriptor.deepCopyViaXML();
            // Rows are rebuilt per dimension type, keeping only the uncached tuples in their
            // original order, then recompressed.
            string[] newRows = new string[numDimTypes];
            for (int d = 0; d < numDimTypes; ++d)
            {
                int[] columnIndicesList = new int[numUncachedRows];
                for (int r = 0; r < uncachedRowIndices.Count; ++r)
                    columnIndicesList[r] = getAxisMemberIds(requestSliceDescriptor.rows)[d][uncachedRowIndices[r]];
                newRows[d] = columnIndicesList.compress(1, false);
            }
            subsetForUncachedRowsSliceDescriptor.rows.compressedMemberIds = newRows;

            // If the columns are also a subset, then the trimmed SliceDescriptor needs to be adjusted to have the original columns too.
            if (this._isColumnSubset)
                subsetForUncachedRowsSliceDescriptor.columns = this._owner.sd.columns.deepCopyViaXML();

            return subsetForUncachedRowsSliceDescriptor;
        }

        /// <summary>
        /// Fills newModelSlice in the original request's row order: fetched rows are cached and
        /// placed through uncachedRowMap, and all other rows are read from the cache. Both row
        /// counts come back through the out parameters.
        /// </summary>
        internal void getModelSlice(ModelSlice newModelSlice, ModelSlice uncachedSlice,
            SliceDescriptor uncachedSliceDescriptor, int[] uncachedRowMap,
            SliceDescriptor originalSliceDescriptor, Query query,
            out int numCachedRows, out int numUncachedRows, bool uncachedMapBitsAlreadyCached = false)
        {
            numCachedRows = 0;
            numUncachedRows = 0;

            if (!_cacheEnabled)
                return;

            // Cache the rows from the uncached slice for next time, and also get them for now.
            if (uncachedSliceDescriptor != null && uncachedSlice != null && uncachedRowMap != null)
            {
                string[] uncachedRowAxisIdentifiers = getAxisIdentifiers(getAxisMemberIds(uncachedSliceDescriptor.rows));
                numUncachedRows = uncachedSliceDescriptor.rows.numTuples;

                // Expand the containers once, to avoid expanding repeatedly during the row caching.
                if (!uncachedMapBitsAlreadyCached)
                    this.expandCachedSlice(numUncachedRows);

                int numExistingRows = 0;
                for (int uncachedRow = 0; uncachedRow < numUncachedRows; ++uncachedRow)
                {
                    ModelSliceRow sliceRow;

                    // When an uncached map of bits and bitvalues was already cached, the row caching is skipped, and the row instances are taken from the cache.
                    if (uncachedMapBitsAlreadyCached)
                    {
                        sliceRow = this.getRowFromCache(uncachedRowAxisIdentifiers[uncachedRow]);
                    }
                    else
                    {
                        sliceRow = uncachedSlice.getRow(uncachedRow);
                        if (!this.addRowToCache(uncachedRowAxisIdentifiers[uncachedRow], sliceRow))
                            numExistingRows++;
                    }

                    int rowUncachedToOriginal = uncachedRowMap[uncachedRow];
                    this.addRowToModelSlice(newModelSlice, rowUncachedToOriginal, sliceRow, _columnSubsetIndices);
                }
                if (numExistingRows > 0)
                    this.shrinkCachedSlice(numExistingRows);
            }

            // Get the rows from the cache.
            if (numUncachedRows < originalSliceDescriptor.rows.numTuples) // Only do the next step if there are any cached rows being requested.
            {
                Dictionary<int, bool> resultIndices = null;
                if (uncachedRowMap != null)
                {
                    // Create a list -- but (because) ToDictionary uses unique keys -- of all the uncached rows, to match against iteratively later
                    resultIndices = uncachedRowMap.ToDictionary(index => index, index => true);
                }

                string[] originalRowAxisIdentifiers = getAxisIdentifiers (getAxisMemberIds(originalSliceDescriptor.rows));
                for (int originalRow = 0; originalRow < originalSliceDescriptor.rows.numTuples; ++originalRow)
                {
                    // A null map means nothing was fetched, so every original row is taken from
                    // the cache.
                    if (resultIndices == null || !resultIndices.ContainsKey(originalRow))
                    {
                        ModelSliceRow sliceRow = this.getRowFromCache(originalRowAxisIdentifiers[originalRow]);
                        this.addRowToModelSlice(newModelSlice, originalRow, sliceRow, _columnSubsetIndices);
                        ++numCachedRows;
                    }
                }
            }
        }

        protected bool _isColumnSubset
        {
            get
            {
                return this._columnSubsetIndices != null && this._columnSubsetIndices.Count > 0;
            }
        }

        public bool isEnabled()
        {
            return _cacheEnabled;
        }

        /// <summary>
        /// Returns false and leaves the stored row unchanged when the identifier is already cached;
        /// new rows take the next dense index.
        /// </summary>
        internal bool addRowToCache(string rowAxisIdentifier, ModelSliceRow uncachedRow)
        {
            int rowIndex;
            if (!this._sliceRowIndicesByAxisIdentifiers.TryGetValue(rowAxisIdentifier, out rowIndex))
            {
                rowIndex = this._sliceRowIndicesByAxisIdentifiers.Count;
                this._sliceRowIndicesByAxisIdentifiers.Add(rowAxisIdentifier, rowIndex);
                this.setRowToCachedSlice(rowIndex, uncachedRow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an identifier that is not cached.
        /// </summary>
        internal ModelSliceRow getRowFromCache(string rowAxisIdentifier)
        {
            int rowIndex;
            if (!this._sliceRowIndicesByAxisIdentifiers.TryGetValue(rowAxisIdentifier, out rowIndex))
                return null;
            return this.getRowFromCachedSlice(rowIndex);
        }

        public static List<int[]> getAxisMemberIds(AxisDescriptor ad)
        {
            // Convert slice descriptor into a list of memberids per dimtype.
            int numDimTypes = 0;
            if (ad.dimTypeIds != null)
                numDimTypes = ad.dimTypeIds.Length;
            List<int[]> axisMemberIds = new List<int[]>(numDimTypes);
            for (int dimTypeIndex = 0; dimTypeIndex < numDimTypes; ++dimTypeIndex)
                axisMemberIds.Add(CommonUtils.uncompressStringToIntArray(ad.compressedMemberIds[dimTypeIndex]));
            return axisMemberIds;
        }

        /// <summary>
        /// Returns an empty array when there are no dimension types.
        /// </summary>
        public static string[] getAxisIdentifiers(List<int[]> memberIdLists)
        {
            int numDimTypes = memberIdLists.Count;
            int numTuples = 0;
            if (numDimTypes > 0)
                numTuples = memberIdLists[0].Length;
            List<string> axisIdentifiers = new List<string>(numTuples);
            for (int tupleIndex = 0; tupleIndex < numTuples; ++tupleIndex)
            {
                string key = string.Empty;
                for (int dimTypeIndex = 0; dimTypeIndex < numDimTypes; ++dimTypeIndex)
                    key += memberIdLists[dimTypeIndex][tupleIndex] + Constants.Key_Separator;
                axisIdentifiers.Add(key);
            }

            return axisIdentifiers.ToArray();
        }

        public static string[] getAxisIdentifiers(AxisDescriptor ad)
        {
            return getAxisIdentifiers(getAxisMemberIds(ad));
        }

        public static List<TupleHM[]> getAxisTuples(Cube c, AxisDescriptor ad)
        {
            List<int[]> sparseTupleListHier = getAxisMemberIds(ad);
            int numDimTypes = ad.dimTypeIds.Length;
            int numTuples = sparseTupleListHier[0].Length;

            // Get the corresponding list of lists of member IDs for each dim type in the sparse tuple.
            Hierarchy[] tupleTopMH = new Hierarchy[numDimTypes];
            for (int dimTypeIndex = 0; dimTypeIndex < numDimTypes; ++dimTypeIndex)
            {
                Hierarchy h = c.getHierarchyByDimensionType(ad.dimTypeIds[dimTypeIndex]);
                tupleTopMH[dimTypeIndex] = h;
            }

            List<TupleHM[]> sparseTupleList = new List<TupleHM[]>(numTuples);
            for (int tupleIndex = 0; tupleIndex < numTuples; ++tupleIndex)
            {
                List<TupleHM> tuple = new List<TupleHM>(numDimTypes);
                for (int dimTypeIndex = 0; dimTypeIndex < numDimTypes; ++dimTypeIndex)
                {
                    Hierarchy h = tupleTopMH[dimTypeIndex];
                    int memberId = sparseTupleListHier[dimTypeIndex][tupleIndex];
                    Member m;
                    // Member ID 0 stands for no member and maps to the dummy client member instead
                    // of a hierarchy lookup.
                    if (memberId == 0)
                        m = Hierarchy.getDummyClientMember();
                    else
                        m = h.getMember(memberId);
                    TupleHM tm = new TupleHM(m, h, string.Empty);
                    tuple.Add(tm);
                }

                sparseTupleList.Add(tuple.ToArray());
            }

            return sparseTupleList;
        }
    }
}
