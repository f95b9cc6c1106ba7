using System;
using GARRETRA.FM.Common;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Position of a cell in query order, as produced from a QueryCoordinate by
    /// toQuerySliceCoordinate. -1 in either field marks it invalid.
    /// </summary>
    public struct QuerySliceCoordinate
    {
        public int row;
        public int column;

        private static QuerySliceCoordinate _invalid = new QuerySliceCoordinate(-1, -1);
        public static QuerySliceCoordinate Invalid
        {
            get
            {
                return _invalid;
            }
        }

        public QuerySliceCoordinate(int row_QuerySlice, int column_QuerySlice)
        {
            this.row = row_QuerySlice;
            this.column = column_QuerySlice;
        }

        public bool isValid()
        {
            // Only -1 is rejected; other negative values count as valid.
            if (row == -1 ||
                column == -1)
                return false;
            return true;
        }
    };

    /// <summary>
    /// Provides Row/ Column(RC) slices, taking as input a <see cref="Query"/> and a <see cref="QueryResult"/>
    /// from a server query.<br/><br/>
    /// <b>Note: Update only works in QueryResult is in non-compressed format</b>
    /// </summary>
    public class QuerySlice : ModelSlice
    {
        /// <summary>
        /// All grids are row-major, rows × columns. _isFormulaResult stays null when a result has
        /// cell types but no formula cells; the has... methods report such nulls.
        /// </summary>
        private SliceInterface<char> _resultsErrorCodes;
        private SliceInterface<double> _results;
        private SliceInterface<bool> _isFormulaResult;
        private SliceInterface<char> _resultsCellTypes;

        // Indicates if there are results in the QueryResult.
        // If true then all other data in the QuerySlice should be treated as insignificant.
        private bool _isEmpty;

        /// <summary>
        /// Empty slice: results 0, error codes '\0', cell types 'U', formula flags false.
        /// </summary>
        public QuerySlice(int rows, int columns, Query query) : base(rows, columns, query)
        {
            _results = Slice<double>.create(
                rows, columns,
                2, 0d);
            _resultsErrorCodes = Slice<char>.create(
                rows, columns,
                0, '\0');
            _resultsCellTypes = Slice<char>.create(
                rows, columns,
                0, 'U');
            _isFormulaResult = Slice<bool>.create(
                rows, columns, 0, false);
        }

        /// <summary>
        /// Builds a QuerySlice from the input <see cref="QueryResult"/>.
        /// </summary>
        /// <param name="qr">The raw query result from the server to be splice analysed</param>
        /// <param name="query">The corresponding query within which qr was obtained</param>
        public static QuerySlice fromQueryResult(
            QueryResult qr,
            Query query)
        {
            // Returns null instead of throwing when qr lacks exactly two cardinalities or query is
            // null.
            if (!isValid(qr)) return null;
            if (query == null) return null;

            bool isColMajor = qr.isColumnMajor;
            // For column-major results cardinalities[0] counts columns. For example, {4, 3}
            // column-major gives 3 rows × 4 columns.
            int rows = isColMajor ? qr.cardinalities[1] : qr.cardinalities[0];
            int columns = isColMajor ? qr.cardinalities[0] : qr.cardinalities[1];

            QuerySlice querySlice = new QuerySlice(qr, rows, columns, query);
            return querySlice;
        }

        /// <summary>
        /// Checks to see if the model slice has any data in it.
        /// </summary>
        public bool isEmpty()
        {
            return _isEmpty;
        }

        /// <summary>
        /// Updates the results within the slice. NaN and/or errorCode are automatically handled.
        /// </summary>
        /// <param name="qcoord">The model coordinate associate with the given result.</param>
        /// <param name="result">The value to be placed at the coordinate.</param>
        public void update(
            QueryCoordinate qcoord,
            double result)
        {
            // An invalid coordinate is ignored silently.
            if (!qcoord.isValid()) return;

            setArrayItem(_results, qcoord, result);
        }

        /// <summary>
        /// Extracts a value from the slice at a given coordinate.
        /// </summary>
        /// <param name="qcoord">The model coordinate associate with the given result.</param>
        /// <returns>The value at the slice coordinate.</returns>
        public double results(QueryCoordinate qcoord)
        {
            return getArrayItem(_results, qcoord);
        }

        /// <summary>
        /// Checks to see if there are error codes provided in the results.
        /// </summary>
        /// <returns>Returns true if <see cref="QueryResult.errorCodes"/> has data,
        /// otherwise returns false.</returns>
        public bool hasResultsErrorCodes()
        {
            return _resultsErrorCodes != null;
        }

        /// <summary>
        /// Extracts an error from the slice at a given coordinate.
        /// </summary>
        /// <param name="qcoord">The model coordinate associate with the desired error code.</param>
        /// <returns>The error code at the slice coordinate.</returns>
        public char resultsErrorCodes(QueryCoordinate qcoord)
        {
            return this.getArrayItem(_resultsErrorCodes, qcoord);
        }


        /// <summary>
        /// Checks to see if there are formula results provided in the results.
        /// </summary>
        /// <returns>Returns true if <see cref="QueryResult.isFormulaResult"/> has data,
        /// otherwise returns false.</returns>
        public bool hasIsFormulaResult()
        {
            return _isFormulaResult != null;
        }

        /// <summary>
        /// Accesses the slice to see if the given model coordinate is a component of the target formula result.
        /// </summary>
        /// <param name="qcoord">The model coordinate associate with the given result.</param>
        /// <returns>Returns true or false</returns>
        public bool isFormulaResult(QueryCoordinate qcoord)
        {
            return getArrayItem(_isFormulaResult, qcoord);
        }
        
        /// <summary>
        /// Checks to see if there are cell types provided in the results.
        /// </summary>
        /// <returns>Returns true if <see cref="QueryResult.resultsCellTypes"/> has data,
        /// otherwise returns false.</returns>
        public bool hasResultsCellTypes()
        {
            return _resultsCellTypes != null;
        }

        /// <summary>
        /// Accesses the slice to see the cell type of the result at the given model coordinate.
        /// </summary>
        /// 
        /// <param name="qcoord">The model coordinate associate with the given result.</param>
        /// <returns>The cell type of the result at the slice coordinate.</returns>
        public char resultsCellTypes(QueryCoordinate qcoord)
        {
            return getArrayItem(_resultsCellTypes, qcoord);
        }
        
        /// <summary>
        /// Takes a model coordinate and accesses the slice to transform it into a QuerySliceCoordinate.
        /// </summary>
        /// <param name="qcoord">The result's model coordinate</param>
        /// <returns>The associated QuerySliceCoordinate</returns>
        public QuerySliceCoordinate toQuerySliceCoordinate(QueryCoordinate qcoord)
        {
            // The row and column maps turn display indices into query indices. -1 from either map
            // means there is no mapping, so Invalid is returned.
            if (!qcoord.isValid())  return QuerySliceCoordinate.Invalid;

            int qscRowIdx = qcoord.row;
            int qscColumnIdx = qcoord.column;

            // Transform the QueryCoordinate coords into QuerySliceCoordinate coords
            qscRowIdx = _rqc.getQueryIndex(qscRowIdx);
            qscColumnIdx = _cqc.getQueryIndex(qscColumnIdx);
            if (qscRowIdx == -1 || qscColumnIdx == -1) return QuerySliceCoordinate.Invalid;

            return new QuerySliceCoordinate(qscRowIdx, qscColumnIdx);
        }

        /// <summary>
        /// Takes a QuerySliceCoordinate and accesses the slice to transform it into a model coordinate.
        /// </summary>
        /// <param name="qscoord">The result's slice coordinate</param>
        /// <returns>The associated model coordinate</returns>
        public QueryCoordinate toQueryCoordinate(QuerySliceCoordinate qscoord)
        {
            // Reverse of toQuerySliceCoordinate; either index without a display position gives
            // QueryCoordinate.Invalid.
            if (!qscoord.isValid())  return QueryCoordinate.Invalid;

            int rIdx = qscoord.row;
            int cIdx = qscoord.column;

            // Transform the QuerySliceCoordinate coords into QueryCoordinate coords
            rIdx = _rqc.getDisplayIndex(rIdx);
            cIdx = _cqc.getDisplayIndex(cIdx);
            if (rIdx == -1 || cIdx == -1) return QueryCoordinate.Invalid;

            return new QueryCoordinate(rIdx, cIdx);
        }

        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info)
        {
            // Logs each slice's byte size; optional slices that are null are skipped.
            int totalMemSize = 0;
            int memSize = _results.getMemorySize();
            totalMemSize += memSize;
            Global.DebugMessage("   QuerySlice._results (" + _results.getTypeName() + "): " + memSize + " bytes.", dbgMsgLvl);

            if (_resultsErrorCodes != null)
            {
                memSize = _resultsErrorCodes.getMemorySize();
                totalMemSize += memSize;
                Global.DebugMessage("   QuerySlice._resultsErrorCodes (" + _resultsErrorCodes.getTypeName() + "): " + memSize + " bytes.", dbgMsgLvl);
            }
            if (_resultsCellTypes != null)
            {

                memSize = _resultsCellTypes.getMemorySize();
                totalMemSize += memSize;
                Global.DebugMessage("   QuerySlice._resultsCellTypes (" + _resultsCellTypes.getTypeName() + "): " + memSize + " bytes.", dbgMsgLvl);
            }
            if (_isFormulaResult != null)
            {
                memSize = _isFormulaResult.getMemorySize();
                totalMemSize += memSize;
                Global.DebugMessage("   QuerySlice._isFormulaResult (" + _isFormulaResult.getTypeName() + "): " + memSize + " bytes.", dbgMsgLvl);
            }
        }

        public void populateUnitTestResult(UnitTestResult result, bool showMsgBoxOnFailedRestulsErrorCodesToString)
        {
            if (result == null) return;

            // Flattens into row-major arrays; for example, row 2 of a 5-column slice starts at
            // index 10. Error codes stay '\0' when there is no error slice.
            int resultCount = _rows * _columns;
            double[] results = new double[resultCount];
            char[] resultsErrorCodes = new char[resultCount];
            for (int i = 0; i < _rows; i++)
            {
                int currIdx = i * _columns;

                _results.getRow(i).CopyTo(results, currIdx);
                if (hasResultsErrorCodes())
                    _resultsErrorCodes.getRow(i).CopyTo(resultsErrorCodes, currIdx);
            }

            result.resultString = UnitTestResult.arrayToString(results);
            // With the flag set, a conversion exception shows a message box and leaves
            // result.errorCodes unset. Otherwise the exception propagates to the caller.
            if (showMsgBoxOnFailedRestulsErrorCodesToString)
            {
                try
                {
                    result.errorCodes = UnitTestResult.
                        convertResultsErrorCodesToString(resultsErrorCodes, results);
                }
                catch (Exception e)
                {
                    AppMessageBox.Show(e.Message, "Exception in convertResultsErrorCodesToString ");
                }
            }
            else
            {

                result.errorCodes = UnitTestResult.
                    convertResultsErrorCodesToString(resultsErrorCodes, results);
            }
            result.queryTime = 0;
        }

        private static bool isValid(QueryResult qr)
        {
            if (qr == null) return false;
            // The slice is two-dimensional, so exactly two cardinalities are required.
            if (qr.cardinalities == null || qr.cardinalities.Length != 2) return false;
            return true;
        }

        internal override RowContentsCache.ModelSliceRow getRow(int row)
        {
            // A missing optional slice is replaced by a default-filled array of column width ('\0'
            // or false, not 'U'), so every row carries four arrays of equal width.
            int currColumns = columns;
            char[] resultsErrorCodeBits;
            if (_resultsErrorCodes != null)
            {
                resultsErrorCodeBits = _resultsErrorCodes.getRow(row);
            }
            else
            {
                resultsErrorCodeBits = new char[currColumns];
            }
            char[] resultsCellTypeBits;
            if (_resultsCellTypes != null)
            {
                resultsCellTypeBits = _resultsCellTypes.getRow(row);
            }
            else
            {
                resultsCellTypeBits = new char[currColumns];
            }
            bool[] isFormulaResultBits;
            if (_isFormulaResult != null)
            {
                isFormulaResultBits = _isFormulaResult.getRow(row);
            }
            else
            {
                isFormulaResultBits = new bool[currColumns];
            }
            var mrow = new QueryCache.QuerySliceRow(
                _results.getRow(row),
                resultsErrorCodeBits,
                resultsCellTypeBits,
                isFormulaResultBits);

            return mrow;

        }

        internal override void setRow(
            int row,
            RowContentsCache.ModelSliceRow mRow)
        {
            // Rows of any other type are ignored. Optional parts are written only when that slice
            // exists.
            var queryRow = mRow as QueryCache.QuerySliceRow;
            if (queryRow != null)
            {
                _results.setRow(row, queryRow.resultBits);
                if (_resultsErrorCodes != null)
                {
                    _resultsErrorCodes.setRow(row, queryRow.resultsErrorCodeBits);
                }
                if (_resultsCellTypes != null)
                {
                    _resultsCellTypes.setRow(row, queryRow.resultsCellTypeBits);
                }
                if (_isFormulaResult != null)
                {
                    _isFormulaResult.setRow(row, queryRow.isFormulaResultBits);
                }
            }
        }

        /// <summary>
        /// Builds a QuerySlice from a <see cref="QueryResult"/>
        /// received from the server. Specifically used as a
        /// private constructor for <see cref="fromQueryResult(QueryResult, Query)"/>,
        /// where validation checks are completed to ensure accurate
        /// rows/ columns/ query information.
        /// </summary>
        /// <param name="qr">The raw query result from the server to be splice analysed</param>
        /// <param name="rows">The Number of rows</param>
        /// <param name="columns">The Number of columns</param>
        /// <param name="query">The corresponding query within which qr was obtained</param>
        private QuerySlice(
            QueryResult qr,
            int rows,
            int columns,
            Query query) : base(rows, columns, query)
        {
            bool isColMajor = qr.isColumnMajor;
            // Emptiness is taken from the raw result before any repacking.
            _isEmpty = Query.isEmptyQueryResult(qr);

            // Compressed form: values holds only the listed cells and valuesIndices their flat
            // positions. Unlisted cells read as 0.
            if (qr.compressed)
            {
                // decompress the index: extract row-major-indeces
                int[] rowMajorFlatIndices;
                if (isColMajor)
                {
                    // Indices are made row-major so every slice is stored the same way. For
                    // example, with 3 rows and 4 columns, column-major index 5 (row 2, column 1)
                    // becomes 2*4+1 = 9.
                    rowMajorFlatIndices = CommonUtils.toRowMajorFlatIndices(
                        qr.valuesIndices,
                        rows,
                        columns);
                }
                else
                {
                    rowMajorFlatIndices = qr.valuesIndices;
                }

                // If either indices or values is empty, every result stays 0.
                if (!rowMajorFlatIndices.isNullOrEmpty() &&
                    !qr.values.isNullOrEmpty())
                {
                    _results = Slice<double>.create(
                        rows, columns,
                        rowMajorFlatIndices,
                        qr.values,
                        0d);
                }
                else
                {
                    _results = Slice<double>.create(rows, columns, 0, 0d);
                }
                _resultsErrorCodes = null;

                // errorCodes holds one char per NaN, in the order of values. The loop pairs each
                // NaN with its row-major index and stops once every code has a position. Cells
                // without a code read '\0'.
                if (!string.IsNullOrEmpty(qr.errorCodes))
                {
                    // decompress the error code into the standard format. 
                    // This is to save over-the-wire size for the common empty case
                    int errCodeLength = qr.errorCodes.Length;
                    List<int> errCodeTransactSpecific = new List<int>(errCodeLength);
                    int numErrCodesSoFar = 0;
                    for (int i = 0; i < qr.values.Length; ++i)
                    {
                        if (double.IsNaN(qr.values[i]))
                        {
                            // Position k in this list must match character k of qr.errorCodes.
                            errCodeTransactSpecific.Add(
                                (int)rowMajorFlatIndices[i]);

                            ++numErrCodesSoFar;
                            if (numErrCodesSoFar == errCodeLength)
                            {
                                break;
                            }
                        }
                    }
                    _resultsErrorCodes = Slice<char>.create(
                        rows,
                        columns,
                        errCodeTransactSpecific.ToArray(),
                        qr.errorCodes.ToCharArray(),
                        '\0');
                }
                else
                {
                    _resultsErrorCodes = Slice<char>.create(
                        rows, columns, 0, '\0');
                }
            }
            else
            {
                // Uncompressed form: values covers the full grid, and errorCodes holds one char
                // per NaN.
                double[] tmpResultsValues;
                string tmpResultsErrorCodes;

                // if the data is column major, value and error codes need to be 
                // repackaged
                if (isColMajor)
                {

                    int totalValues = qr.values.Length;
                    tmpResultsValues = new double[totalValues];
                    // Concerning the error code: if the code has size 0, it means no corresponding value is NaN
                    // Otherwise, corresponding value is NaN should be reflected in the QuerySlice directly when
                    // analysing the size-0 case

                    Dictionary<int, char> mapRowMajorIdx2ErrCode = new Dictionary<int, char>(totalValues);
                    int numErrCodesSoFarInColMajor = 0;

                    // Each value moves to its row-major slot. Its error code is keyed by that
                    // slot, because the codes arrive in column-major NaN order.
                    for (int i = 0; i < totalValues; i++)
                    {
                        double tmpResultsValsI = qr.values[i];
                        int rowMajorIndex = CommonUtils.toRowMajorFlatIndex(i, rows, columns);

                        // update the RM value from the CM data
                        tmpResultsValues[rowMajorIndex] = tmpResultsValsI;

                        if (double.IsNaN(tmpResultsValsI))
                        {
                            mapRowMajorIdx2ErrCode.Add(
                                rowMajorIndex,
                                qr.errorCodes[numErrCodesSoFarInColMajor]);
                            ++numErrCodesSoFarInColMajor;
                        }
                    }

                    // A second pass re-emits the codes in row-major NaN order, which is the order
                    // expected by expandErrorCodes.
                    List<Char> errCodeRM = new List<Char>(numErrCodesSoFarInColMajor);
                    // Now extract the error codes in a row major manner:
                    for (int i = 0; i < totalValues; ++i)
                    {
                        if (double.IsNaN(tmpResultsValues[i]))
                            errCodeRM.Add(mapRowMajorIdx2ErrCode[i]);
                    }

                    tmpResultsErrorCodes = new string(errCodeRM.ToArray());
                }
                else
                {
                    // Row-major input is used as it is.
                    tmpResultsValues = (double[])qr.values;
                    tmpResultsErrorCodes = qr.errorCodes;
                }

                // get the error codes and combine it into the result-value-stream 
                // to get a character that represents the effective value of the 
                // result for each return value
                tmpResultsErrorCodes = BaseQuery.expandErrorCodes(tmpResultsValues, tmpResultsErrorCodes);

                // allowNullSlice is false, so both slices are always created. The expanded codes
                // must hold one char per cell, like the values.
                createSlices(
                    rows,
                    columns,
                    tmpResultsValues,
                    out _results,
                    false,
                    0d);
                createSlices(
                    rows,
                    columns,
                    tmpResultsErrorCodes.ToCharArray(),
                    out _resultsErrorCodes,
                    false,
                    '\0');
            }

            // Sparse cell types: character i of knownCellTypes belongs to flat index i of
            // knownCellTypesIndices.
            String tmpKnownCellTypes = qr.knownCellTypes;
            Int32[] tmpKnownCellTypesIndices = qr.knownCellTypesIndices;

            _resultsCellTypes = null;
            _isFormulaResult = null;

            if (!tmpKnownCellTypesIndices.isNullOrEmpty() &&
                !string.IsNullOrEmpty(tmpKnownCellTypes))
            {
                Int32[] decompressedIndices;
                if (isColMajor)
                {
                    //data is repackaged from column to row major
                    decompressedIndices = CommonUtils.toRowMajorFlatIndices(
                        tmpKnownCellTypesIndices,
                        rows, columns);
                }
                else
                {
                    decompressedIndices = tmpKnownCellTypesIndices;
                }

                bool uniqueFormulaResult = false;

                // Special case of decompressing sparsemat data when
                // all of the cell types are a single letter of the same type.
                if (decompressedIndices.Length == rows * columns)
                {
                    char firstCellType = tmpKnownCellTypes[0];
                    bool isConstantCellType = true;
                    for (int i = 1; i < tmpKnownCellTypes.Length; ++i)
                    {
                        if (!tmpKnownCellTypes[i].Equals(firstCellType))
                        {
                            isConstantCellType = false;
                            break;
                        }
                    }
                    if (isConstantCellType)
                    {
                        uniqueFormulaResult = true;
                    }
                }

                if (uniqueFormulaResult)
                {
                    _resultsCellTypes = Slice<char>.create(
                        rows, columns,
                        0, tmpKnownCellTypes[0]);
                }
                else
                {
                    // Cells that are not listed default to 'U'.
                    _resultsCellTypes = Slice<char>.create(
                        rows, columns,
                        decompressedIndices,
                        tmpKnownCellTypes.ToCharArray(),
                        'U');
                }

                // Convenience feature: create _isFormulaResult for all
                // of the backend to do a quick lookup
                int uniqueCellTypeLength = tmpKnownCellTypes.Length;
                // Holds true only at cells whose type Query.isCellTypeFormula accepts. It stays
                // null when there are none.
                List<bool> singCellResult = new List<bool>(uniqueCellTypeLength);
                List<int> singleRowMajorFlatIndex = new List<int>(uniqueCellTypeLength);
                for (int i = 0; i < uniqueCellTypeLength; ++i)
                {
                    char cellCode = tmpKnownCellTypes[i];
                    int rowMajorFlatIndex = decompressedIndices[i];
                    if (Query.isCellTypeFormula(cellCode))
                    {
                        singCellResult.Add(true);
                        singleRowMajorFlatIndex.Add(rowMajorFlatIndex);
                    }
                }
                if (singCellResult.Count > 0)
                {
                    _isFormulaResult = Slice<bool>.create(
                        rows, columns,
                        singleRowMajorFlatIndex.ToArray(),
                        singCellResult.ToArray(),
                        false);
                }
            }
            else
            {
                // With no cell-type data, all cells are 'U' and no cell is a formula. Here
                // _isFormulaResult is non-null, unlike the branch above.
                _resultsCellTypes = Slice<char>.create(rows, columns, 0, 'U');
                _isFormulaResult = Slice<bool>.create(rows, columns, 0, false);
            }
        }

        /// <summary>
        /// Private method acts as a series of slice creators, one for
        /// <see cref="_results"/>, one for <see cref="_resultsErrorCodes"/>,
        /// one for <see cref="_resultsCellTypes"/>, and one for _isFormulaResult.
        /// </summary>
        /// <param name="rows">Number of rows</param>
        /// <param name="columns">Number of columns</param>
        /// <param name="orscSliceArray">The Original, RowScrolled Slice Memory Block</param>
        private void createSlices<T>(
            int rows, int columns,
            T[] orscSliceArray,
            out SliceInterface<T> slice,
            bool allowNullSlice = true, T defaultValue = default(T))
            where T : IComparable<T>
        {
            // Copies a row-major flat array one row at a time. For example, 3×4 copies elements
            // 0-3, 4-7 and 8-11 into rows 0, 1 and 2. The array must hold at least rows*columns
            // items.
            if (allowNullSlice && orscSliceArray.isNullOrEmpty())
            {
                slice = null;
                return;
            }

            slice = Slice<T>.create(
                rows, columns,
                0, defaultValue);

            int totalSize = rows * columns;
            T[] targetRow = new T[columns];

            for (int i = 0; i < totalSize; i += columns)
            {
                int targetIdx = i / columns;
                Array.Copy(orscSliceArray, i, targetRow, 0, columns);
                slice.setRow(targetIdx, targetRow);
            }
        }
    }
}
