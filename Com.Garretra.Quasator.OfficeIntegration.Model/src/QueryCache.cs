using System;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Cache of query results kept as four parallel slices: values, error codes, cell types and
	/// formula flags. Every expand, shrink and setRow must touch all four so that row indices stay
	/// aligned across them.
	/// </summary>
	public class QueryCache : RowContentsCache
	{
		private Slice<double> _results;
		private Slice<char> _resultsErrorCodes;
		private Slice<char> _resultsCellTypes;
		private Slice<bool> _isFormulaResult;
		/// <summary>
		/// Axis identifiers of rows seen missing from a full result axis. Entries are only ever
		/// added and persist for the life of this cache, so a row filtered once is dropped from
		/// every later shrinkQuerySlice result.
		/// </summary>
		private Dictionary<string, bool> _filteredRowAxisIdentifiers = new Dictionary<string, bool>();

		private QueryCache(SliceDescriptor sd, QueryDescriptor queryDesc) : base()
		{
			_owner = new QueryCacheOwner(sd, queryDesc);
			int firstRow = 0;
			// The initial row count comes from the column axis tuple count, not the row axis.
			int numRows = sd.columns.numTuples;
			_results = Slice<double>.create(firstRow, numRows, 0, 0.0);
			_resultsErrorCodes = Slice<char>.create(firstRow, numRows, 0, (char)0);
			// Cell types default to 'U' for rows that have not been filled yet, while error codes
			// default to (char)0.
			_resultsCellTypes = Slice<char>.create(firstRow, numRows, 0, 'U');
			_isFormulaResult = Slice<bool>.create(firstRow, numRows, 0, false);
		}

		/// <summary>
		/// Reuses currentQueryCache only when both the query options and the slice descriptor are
		/// compatible. Otherwise a fresh, empty cache replaces it, and the old one is not modified.
		/// </summary>
		internal static QueryCache get(QueryCache currentQueryCache, QueryDescriptor queryDesc, SliceDescriptor sliceDesc, bool allowColumnSubsetting)
		{
			if (currentQueryCache != null)
			{
				QueryCache compatQueryCache = currentQueryCache;
				if (compatQueryCache.isCompatible(queryDesc, sliceDesc, allowColumnSubsetting))
				{
					return compatQueryCache;
				}
			}

			return new QueryCache(sliceDesc, queryDesc);
		}

		private bool isCompatible(QueryDescriptor queryDesc, SliceDescriptor sliceDesc, bool allowColumnSubsetting)
		{
			// Overwrites _columnSubsetIndices as a side effect, even when the check fails. The
			// owner starts it as an empty list, so callers must treat an empty list as meaning no
			// subsetting.
			return _owner.isCompatible(sliceDesc, queryDesc, out _columnSubsetIndices, allowColumnSubsetting);
		}

		private static QuerySliceRow subsetCacheRow(QuerySliceRow cacheRow, List<int> columnSubsetIndices)
		{
			if (cacheRow == null)
			{
				return null;
			}
			// A null or empty index list means the row already has the requested columns, and the
			// cached arrays are returned shared rather than copied.
			if (columnSubsetIndices == null)
			{
				return cacheRow;
			}
			int subsetColumnCount = columnSubsetIndices.Count;
			if (subsetColumnCount <= 0)
			{
				return cacheRow;
			}

			double[] resultBits = cacheRow.resultBits;
			double[] subResultBits = new double[subsetColumnCount];
			char[] resultsErrorCodeBits = cacheRow.resultsErrorCodeBits;
			char[] subResultsErrorCodeBits = new char[subsetColumnCount];
			char[] resultsCellTypeBits = cacheRow.resultsCellTypeBits;
			char[] subResultsCellTypeBits = new char[subsetColumnCount];
			bool[] resultsIsFormulaResultBits = cacheRow.isFormulaResultBits;
			bool[] subResultsIsFormulaResultBits = new bool[subsetColumnCount];
			for (int subsetColumnIndex = 0; subsetColumnIndex < subsetColumnCount; subsetColumnIndex++)
			{
				// Each subset column i takes source column columnSubsetIndices[i], so indices may
				// reorder or repeat columns. For indices [2,0], source values [a,b,c] become
				// [c,a].
				subResultBits[subsetColumnIndex] = resultBits[columnSubsetIndices[subsetColumnIndex]];
				subResultsErrorCodeBits[subsetColumnIndex] = resultsErrorCodeBits[columnSubsetIndices[subsetColumnIndex]];
				subResultsCellTypeBits[subsetColumnIndex] = resultsCellTypeBits[columnSubsetIndices[subsetColumnIndex]];
				subResultsIsFormulaResultBits[subsetColumnIndex] = resultsIsFormulaResultBits[columnSubsetIndices[subsetColumnIndex]];
			}

			return new QuerySliceRow(subResultBits, subResultsErrorCodeBits, subResultsCellTypeBits, subResultsIsFormulaResultBits);
		}

		private AxisDescriptor getValidAxis(AxisDescriptor ad, Dictionary<string, bool> invalidAxisIdentifiers)
		{
			//  If there are no invalid result axis identifiers, we don't need to
			//  build a new axis without them.

			if (invalidAxisIdentifiers == null || invalidAxisIdentifiers.Count <= 0)
			{
				// A null result tells callers the axis is unchanged and the current slice can be
				// used as is.
				return null;
			}
			else
			{
				List<int[]> compressedMem = getAxisMemberIds(ad);

				int numTuples = compressedMem.Count;
				// Assumes getAxisMemberIds returns one int[] per row (tuple) with one entry per
				// dimension; an axis with no tuples throws here because compressedMem[0] does not
				// exist.
				int tupleSize = compressedMem[0].Length;
				// Transposes the member ids so each entry holds one value per tuple. For 3 tuples
				// over 2 dimensions, compressedMem is 3 arrays of length 2 and decompressedMem is
				// 2 arrays of length 3.
				List<int[]> decompressedMem = new List<int[]>(tupleSize);
				for (int j = 0; j < tupleSize;j++)
				{
					int[] tup = new int[numTuples];
					for (int i = 0; i < numTuples;i++)
					{
						tup[i] = compressedMem[i][j];
					}
					decompressedMem.Add(tup);
				}

				string[] axisIdentifiers = getAxisIdentifiers(compressedMem);
				int numRows = axisIdentifiers.Length;
				// Despite its name, this stays true only while no row has been found among the
				// invalid identifiers; one filtered row sets it to false.
				bool anyValid = true;
				List<int[]> validRows = new List<int[]>(numRows);
				for (int rowIndex = 0; rowIndex < numRows; rowIndex++)
				{
					string axisId = axisIdentifiers[rowIndex];
					if (invalidAxisIdentifiers.ContainsKey(axisId))
					{
						anyValid = false;
					}
					else
					{
						// Rows are indexed into decompressedMem by rowIndex, so this relies on the
						// identifier count matching the transposed layout; later code reads
						// validRows[rowIndex][dimIndex] as a per-row array.
						validRows.Add(decompressedMem[rowIndex]);
					}
				}

				//  If no row was invalid, the axis hasn't changed and we
				//  don't need a new axis descriptor.
				if (anyValid)
				{
					return null;
				}
				//  Otherwise, build an axis descriptor with only the valid
				//  rows.  QueryCache assumes that all axes are compressed,
				//  which, strictly speaking, isn't true when this method is
				//  called.  AxisDescriptor.getCompressedMemberIdsString() and
				//  RowContentsCache.getAxisMemberIds() have the capability to
				//  convert uncompressed axes to compressed and vice versa, however.
				else
				{
					AxisDescriptor retVal = new AxisDescriptor();
					int numDims = ad.dimTypeIds.Length;
					int numValidRows = validRows.Count;

					//  The code in QueryCache that relies on axes being
					//  compressed only looks at compressedMemberIds, so I've
					//  intentionally left compressedMemberId unset in this
					//  function.  Set compressedMemberIds to an array of the
					//  same length as dimTypeIds, however, in case the
					//  assumptions change at some point
					retVal.compressedMemberIds = new string[numDims];

					// One buffer is reused for every dimension, which relies on
					// compressIntArrayToString having consumed it before the next dimension
					// overwrites it.
					int[] currentDim = new int[numValidRows];
					for (int dimIndex = 0; dimIndex < numDims; dimIndex++)
					{
						for (int rowIndex = 0; rowIndex < numValidRows; rowIndex++)
						{
							currentDim[rowIndex] = validRows[rowIndex][dimIndex];
						}

						// Only the last dimension uses the plain serialization type, and only it
						// gets true as the final argument; every earlier dimension is compressed.
						bool lastDim = dimIndex == numDims - 1;
						retVal.compressedMemberIds[dimIndex] = CommonUtils.compressIntArrayToString(currentDim, lastDim ? SERIALIZATION_STATUS_TYPE.STANDARD_SERIALIZATION : SERIALIZATION_STATUS_TYPE.STANDARD_COMPRESSED_SERIALIZATION, lastDim);
					}

					retVal.dimTypeIds = new int[numDims];
					for (int dimIndex = 0; dimIndex < numDims; dimIndex++)
					{
						retVal.dimTypeIds[dimIndex] = ad.dimTypeIds[dimIndex];
					}

					return retVal;
				}
			}
		}


		internal QuerySlice getQuerySlice(QuerySlice uncachedQuerySlice, SliceDescriptor uncachedSliceDescriptor, int[] uncachedRowMap, SliceDescriptor originalSliceDescriptor, Query query)
		{
			if (!_cacheEnabled)
			{
				return uncachedQuerySlice;
			}

			// The model slice is sized from the original descriptor, not the uncached one, because
			// cached and server rows are merged into it.
			QuerySlice modelSlice = new QuerySlice(originalSliceDescriptor.rows.numTuples, originalSliceDescriptor.columns.numTuples, query);

			int numCachedRows;
			int numUncachedRows;
			getModelSlice(modelSlice, uncachedQuerySlice, uncachedSliceDescriptor, uncachedRowMap, originalSliceDescriptor, query, out numCachedRows, out numUncachedRows, false);
			Global.DebugMessage("==> QuerySlice (" + modelSlice.rows + "R," + modelSlice.columns + "C) with " + (numUncachedRows + numCachedRows) + " rows (" + numUncachedRows + " from the server, " + numCachedRows + " from the cache) built.", Global.DebugMessageLevel.Info);
			return modelSlice;
		}


		internal override void addRowToModelSlice(ModelSlice modelSlice, int row, ModelSliceRow cacheRow, List<int> columnSubsetIndices)
		{
			QuerySlice specificQuerySlice = modelSlice as QuerySlice;
			QuerySliceRow specificCacheRow = cacheRow as QuerySliceRow;
			QuerySliceRow subsettedCacheRow;
			// Subsetting is skipped when the list is null or empty, the same rule subsetCacheRow
			// applies.
			if (columnSubsetIndices != null && columnSubsetIndices.Count > 0)
			{
				subsettedCacheRow = subsetCacheRow(specificCacheRow, columnSubsetIndices);
			}
			else
			{
				subsettedCacheRow = specificCacheRow;
			}
			// When the slice is not a QuerySlice the row is silently dropped.
			if (specificQuerySlice != null)
			{
				specificQuerySlice.setRow(row, subsettedCacheRow);
			}
		}



		internal override void setRowToCachedSlice(int cacheRowIndex, ModelSliceRow uncachedRow)
		{
			QuerySliceRow uncachedQuerySliceRow = uncachedRow as QuerySliceRow;
			// Rows of any other ModelSliceRow type are ignored, leaving the cached row at its
			// previous or default contents.
			if (uncachedQuerySliceRow != null)
			{
				_results.setRow(cacheRowIndex, uncachedQuerySliceRow.resultBits);
				_resultsErrorCodes.setRow(cacheRowIndex, uncachedQuerySliceRow.resultsErrorCodeBits);
				_resultsCellTypes.setRow(cacheRowIndex, uncachedQuerySliceRow.resultsCellTypeBits);
				_isFormulaResult.setRow(cacheRowIndex, uncachedQuerySliceRow.isFormulaResultBits);
			}
		}

		internal override int expandCachedSlice(int numAdditionalRows)
		{
			_results.expand(numAdditionalRows);
			_resultsErrorCodes.expand(numAdditionalRows);
			_resultsCellTypes.expand(numAdditionalRows);

            // The return value is taken only from the formula-flag slice, which is assumed to stay
            // the same size as the other three.
            return _isFormulaResult.expand(numAdditionalRows);
        }

		internal override void shrinkCachedSlice(int numRowsToTrim)
		{
			_results.shrink(numRowsToTrim);
			_resultsErrorCodes.shrink(numRowsToTrim);
			_resultsCellTypes.shrink(numRowsToTrim);
            _isFormulaResult.shrink(numRowsToTrim);
		}


		internal override ModelSliceRow getRowFromCachedSlice(int cacheRowIndex)
		{
			// Builds a row view over the four slices at the same index; whether the arrays are
			// copies depends on Slice.getRow.
			return new QuerySliceRow(_results.getRow(cacheRowIndex), _resultsErrorCodes.getRow(cacheRowIndex), _resultsCellTypes.getRow(cacheRowIndex), _isFormulaResult.getRow(cacheRowIndex));
		}

		internal QuerySlice expandQuerySlice(QuerySlice returnedQuerySlice, AxisDescriptor returnedRowAxis, SliceDescriptor requestedSliceDescriptor, Query query)
		{
			//  If there is no returnedRowAxis, there are no more rows to the
			//  result.  The slice we have as returnedQuerySlice is complete.
			if (returnedRowAxis == null)
			{
				return returnedQuerySlice;
			}
			else
			{
				// Rows of qsLarge are laid out in the order of requestedSliceDescriptor.rows, and
				// the columns keep the returned slice's width.
				QuerySlice qsLarge = new QuerySlice(requestedSliceDescriptor.rows.numTuples, returnedQuerySlice.columns, query);

				string[] axisIdentifiersLarge = getAxisIdentifiers(returnedRowAxis);
				Dictionary<string, int> rowsLarge = new Dictionary<string, int>(axisIdentifiersLarge.Length);
				for (int i = 0; i < axisIdentifiersLarge.Length;i++)
				{
					string axisId = axisIdentifiersLarge[i];
					// With duplicate identifiers, the first position on the returned axis wins.
					if (!rowsLarge.ContainsKey(axisId))
					{
						rowsLarge.Add(axisId, i);
					}
				}

				string[] axisIdentifiers = getAxisIdentifiers(requestedSliceDescriptor.rows);
				for (int i = 0; i < axisIdentifiers.Length;i++)
				{
					string axId = axisIdentifiers[i];
					int largeRow;
					if (rowsLarge.TryGetValue(axId, out largeRow))
					{
						// Requested rows never get a value from a later duplicate on the returned
						// axis. Rows that are not found are left unset in qsLarge.
						qsLarge.setRow(i, returnedQuerySlice.getRow(largeRow));
					}
					else
					{
						//  Since we have a returnedRowAxis, we know that we
						//  have all the rows in the full result.  A row that
						//  is not present in the returnedRowAxis was filtered
						//  out by the user and will never be displayed.
						//  Record its axis identifier in
						//  _filteredRowAxisIdentifiers so that in subsequent
						//  shrinkQuerySlice() calls, we can remove the row.
						if (!_filteredRowAxisIdentifiers.ContainsKey(axId))
						{
							_filteredRowAxisIdentifiers.Add(axId, true);
						}
					}
				}

				return qsLarge;
			}
		}

		/// <summary>
		/// changedRowAxis is null whenever no filtered identifier occurs in
		/// sliceDescriptorLarge.rows, and then qsLarge is returned unchanged.
		/// </summary>
		internal QuerySlice shrinkQuerySlice(QuerySlice qsLarge, SliceDescriptor sliceDescriptorLarge, out AxisDescriptor changedRowAxis, Query query)
		{
			//  getChangedRowAxis reports if the axis represented by
			//  sliceDescriptor.rows is no longer valid.  It returns null if
			//  the axis has not changed, but can also return a new axis object
			//  if the axis is unchanged but one or more rows should be removed
			//  because they are not on the returned result axis, but have been
			//  filtered out by the user.
			changedRowAxis = getChangedRowAxis(sliceDescriptorLarge);
			//  If the axis hasn't changed, qsLarge is the complete result.
			if (changedRowAxis == null)
			{
				return qsLarge;
			}
			else
			{
				//  Otherwise, we need to remove any axis identifiers we're
				//  aware of that have not been removed from the row axis
				//  independently by the user.

				//  Compare the new row axis with our current slice.  We aren't
				//  guaranteed that the original slice descriptor was complete,
				//  so that we don't have any information about any additional
				//  rows.  Compare the axis identifiers for each row with the
				//  _filteredRowAxisIdentifiers list we accumulated from axes
				//  that were a superset of the original result mand remove rows
				//  that aren't in the new axis.
				QuerySlice qsSmall = new QuerySlice(changedRowAxis.numTuples, qsLarge.columns, query);

				string[] largeAxisIdentifiers = getAxisIdentifiers(sliceDescriptorLarge.rows);
				int smRow = 0;
				for (int i = 0; i < largeAxisIdentifiers.Length; i++)
				{
					string ai = largeAxisIdentifiers[i];
					if (!_filteredRowAxisIdentifiers.ContainsKey(ai))
					{
						// Surviving rows keep their relative order. For large rows [A,B,C] with B
						// filtered, qsSmall gets A in row 0 and C in row 1.
						qsSmall.setRow(smRow, qsLarge.getRow(i));
						smRow++;
					}
				}

				return qsSmall;
			}
		}

		private AxisDescriptor getChangedRowAxis(SliceDescriptor sd)
		{
			return getValidAxis(sd.rows, _filteredRowAxisIdentifiers);
		}

		public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info)
		{
			int allMemory = 0;
			int memory = _results.getMemorySize();
			allMemory += memory;
			Global.DebugMessage("   QueryCache._results (" + _results.getTypeName() + "): " + memory + " bytes.", dbgMsgLvl);
			// _results is read without a null check, while the other three slices are checked
			// before use.
			if (_resultsErrorCodes != null)
			{
				memory = _resultsErrorCodes.getMemorySize();
				allMemory += memory;
				Global.DebugMessage("   QueryCache._resultsErrorCodes (" + _resultsErrorCodes.getTypeName() + "): " + memory + " bytes.", dbgMsgLvl);
			}
			if (_resultsCellTypes != null)
			{
				memory = _resultsCellTypes.getMemorySize();
				allMemory += memory;
				Global.DebugMessage("   QueryCache._resultsCellTypes (" + _resultsCellTypes.getTypeName() + "): " + memory + " bytes.", dbgMsgLvl);
			}
			if (_isFormulaResult != null)
			{
				memory = _isFormulaResult.getMemorySize();
				allMemory += memory;
				Global.DebugMessage("   QueryCache._isFormulaResult (" + _isFormulaResult.getTypeName() + "): " + memory + " bytes.", dbgMsgLvl);
			}
		}

		internal class QuerySliceRow : ModelSliceRow
		{
			public double[] resultBits;
			public char[] resultsErrorCodeBits;
			public char[] resultsCellTypeBits;
			public bool[] isFormulaResultBits;

			public QuerySliceRow(double[] results, char[] resultsErrorCodes, char[] resultsCellTypes, bool[] isFormulaResult)
			{
				this.resultBits = results;
				this.resultsErrorCodeBits = resultsErrorCodes;
				this.resultsCellTypeBits = resultsCellTypes;
				this.isFormulaResultBits = isFormulaResult;
			}
		}

		public class QueryDescriptor : ModelDescriptor
		{
			public ExcelQueryOptions eqo;


			public QueryDescriptor(ExcelQueryOptions eqoParam, List<IVersion> versions) : base(versions)
			{
				this.eqo = eqoParam;
			}


			/// <summary>
			/// Two descriptors must match on every listed query option, in addition to the base
			/// checks, before cached rows can be reused; the first mismatch is logged and ends the
			/// check.
			/// </summary>
			public bool isCompatible(QueryDescriptor other)
			{
				if (base.isCompatible(other) == false)
				{
					return false;
				}
				if (this.eqo.returnCellTypes != other.eqo.returnCellTypes)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing cell types.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (this.eqo.returnCellTypesRollupFormulaInfo != other.eqo.returnCellTypesRollupFormulaInfo)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing returnCellTypesRollupFormulaInfo.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (this.eqo.returnCellTypesTimeRollupFormulaInfo != other.eqo.returnCellTypesTimeRollupFormulaInfo)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing returnCellTypesTimeRollupFormulaInfo.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (this.eqo.formId != other.eqo.formId)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing form ID.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (this.eqo.formSetId != other.eqo.formSetId)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing formset ID.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (this.eqo.visibilityRulesBitMask != other.eqo.visibilityRulesBitMask)
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing visibilityRulesBitMask.", Global.DebugMessageLevel.Info);
					return false;
				}
				// string.Equals treats two null rule strings as equal, but a null string and an
				// empty one as different.
				if (!string.Equals(this.eqo.filterMemberCombinationRules, other.eqo.filterMemberCombinationRules))
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing filterMemberCombinationRules.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (!compareArrays(this.eqo.cellTypeOverrideDimTypeIds, other.eqo.cellTypeOverrideDimTypeIds))
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing cellTypeOverrideDimTypeIds.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (!compareArrays(this.eqo.cellTypeOverrideNewMemberIds, other.eqo.cellTypeOverrideNewMemberIds))
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing cellTypeOverrideNewMemberIds.", Global.DebugMessageLevel.Info);
					return false;
				}
				if (!compareArrays(this.eqo.cellTypeOverrideOldMemberIds, other.eqo.cellTypeOverrideOldMemberIds))
				{
					Global.DebugMessage("QueryCacheOwner incompatible due to differing cellTypeOverrideOldMemberIds.", Global.DebugMessageLevel.Info);
					return false;
				}
				return true;
			}

			private bool compareArrays(int[] p, int[] p_2)
			{
				// Two null arrays compare equal, but a null array and an empty one do not.
				if (p == null || p_2 == null)
				{
					return p == p_2;
				}
				if (p.Length != p_2.Length)
				{
					return false;
				}
				// Compares the arrays element by element in order, so the same members in a
				// different order count as different.
				if (StructuralComparisons.StructuralEqualityComparer.Equals(p, p_2) == false)
				{
					return false;
				}
				return true;
			}
		}

		private class QueryCacheOwner : RowContentsCacheOwner
		{
			private QueryDescriptor queryDescriptor;

			public QueryCacheOwner(SliceDescriptor sd, QueryDescriptor queryDesc) : base(sd)
			{
				queryDescriptor = queryDesc;
			}

			public override bool isCompatible(SliceDescriptor newSliceDescriptor, ModelDescriptor desc, out List<int> columnSubsetIndices, bool allowColumnSubsetting = true)
			{
				columnSubsetIndices = new List<int>();
				// The cast throws if desc is not a QueryDescriptor. Query options are checked
				// before the base slice check, which assigns the final columnSubsetIndices.
				if (queryDescriptor.isCompatible((QueryDescriptor)desc) == false)
				{
					return false;
				}

				if (!base.isCompatible(newSliceDescriptor, desc, out columnSubsetIndices, allowColumnSubsetting))
				{
					return false;
				}

				return true;
			}
		}
	}
}
