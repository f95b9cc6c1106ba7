/*
 * Turns a slice descriptor's row, column, write-default and slicer axes into flat per-dimension
 * arrays, and maps a flat cell index to that cell's full crossing. The constructor runs init once.
 * init validates each axis and decompresses each dimension's member ids through CommonUtils. It
 * takes row and column counts from the first dimension of each axis, and any failure marks the
 * handler invalid. getCrossing reads these arrays and takes row and column members from the cell
 * position. Write-default and slicer dimensions use member index 0.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class SliceDescriptorHandler
    {
        private SliceDescriptor _sliceDescriptor;
        private bool _valid;
        /// <summary>
        /// Indexed the same way as _dimTypesA: row dimensions first, then column, write-default and
        /// slicer dimensions.
        /// </summary>
        private int[][] _memberIdsAA;
        private int[] _dimTypesA;
        private int[] _sortOrder;

        public int numRows { get { return _numRows; } }
        public int numColumns { get { return _numColumns; } }
        /// <summary>
        /// While counts are still -1 this gives 1 or a negative number, which is why getCrossing
        /// checks _valid before the range.
        /// </summary>
        public int numCells { get { return _numRows * _numColumns; } }

        /// <summary>
        /// -1 marks a count that init has not reached.
        /// </summary>
        private int _numRows = -1;
        private int _numColumns = -1;
        private int _numRowDimensions = -1;
        private int _numColumnDimensions = -1;
        private int _numWriteDefaultDimensions = -1;
        private int _numSlicerDimensions = -1;
        private int _numDimensions = -1;

        public SliceDescriptorHandler(SliceDescriptor sliceDescriptor)
        {
            _sliceDescriptor = sliceDescriptor;
            _valid = init();
        }

        /// <summary>
        /// Rows and columns each need at least one dimension, while write defaults and slicers are
        /// optional; for example 2 row, 1 column and 1 slicer dimension give _numDimensions 4.
        /// </summary>
        private bool init()
        {
            if (_sliceDescriptor == null
                || _sliceDescriptor.rows == null || _sliceDescriptor.rows.dimTypeIds == null || _sliceDescriptor.rows.dimTypeIds.Length == 0
                || _sliceDescriptor.columns == null || _sliceDescriptor.columns.dimTypeIds == null || _sliceDescriptor.columns.dimTypeIds.Length == 0)
            {
                return false;
            }

            _numRowDimensions = _sliceDescriptor.rows.dimTypeIds.Length;
            _numColumnDimensions = _sliceDescriptor.columns.dimTypeIds.Length;
            _numDimensions = _numRowDimensions + _numColumnDimensions;

            // A write-default axis with an empty type array counts 0 and is skipped below.
            _numWriteDefaultDimensions = 0;
            if (_sliceDescriptor.writeDefaults != null && _sliceDescriptor.writeDefaults.dimTypeIds != null)
            {
                _numWriteDefaultDimensions = _sliceDescriptor.writeDefaults.dimTypeIds.Length;
                _numDimensions += _numWriteDefaultDimensions;
            }

            _numSlicerDimensions = 0;
            if (_sliceDescriptor.slicers != null && _sliceDescriptor.slicers.dimTypeIds != null)
            {
                _numSlicerDimensions = _sliceDescriptor.slicers.dimTypeIds.Length;
                _numDimensions += _numSlicerDimensions;
            }

            _dimTypesA = new int[_numDimensions];
            _memberIdsAA = new int[_numDimensions][];

            int idx = 0;
            if (!initAxis(_sliceDescriptor.rows, idx))
            {
                return false;
            }
            // initAxis has already checked that all row dimensions have the same member count, so
            // the first one gives the row count.
            _numRows = _memberIdsAA[idx].Length;
            idx += _numRowDimensions;

            if (!initAxis(_sliceDescriptor.columns, idx))
            {
                return false;
            }
            _numColumns = _memberIdsAA[idx].Length;
            idx += _numColumnDimensions;

            if (_numWriteDefaultDimensions > 0)
            {
                if (!initAxis(_sliceDescriptor.writeDefaults, idx))
                {
                    return false;
                }
                idx += _numWriteDefaultDimensions;
            }

            if (_numSlicerDimensions > 0)
            {
                if (!initAxis(_sliceDescriptor.slicers, idx))
                {
                    return false;
                }
                idx += _numSlicerDimensions;
            }

            // A dimension type repeated across any of the axes makes getSortOrder throw, and the
            // exception leaves the constructor.
            _sortOrder = CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle.getSortOrder(_dimTypesA);
            return true;
        }

        /// <summary>
        /// compressedMemberIds[i] holds the members of dimension i, and every dimension of the axis
        /// must decompress to the same count; 3 and 3 pass, while 3 and 4 return false.
        /// </summary>
        private bool initAxis(AxisDescriptor axisDescriptor, int idx)
        {
            if (axisDescriptor == null || axisDescriptor.dimTypeIds == null || axisDescriptor.dimTypeIds.Length == 0
                || axisDescriptor.compressedMemberIds == null || axisDescriptor.compressedMemberIds.Length == 0
                || axisDescriptor.dimTypeIds.Length != axisDescriptor.compressedMemberIds.Length)
            {
                return false;
            }

            int numAxisDimensions = axisDescriptor.dimTypeIds.Length;
            int numMembers = -1;
            for (int i = 0; i < numAxisDimensions; i++)
            {
                _dimTypesA[idx + i] = axisDescriptor.dimTypeIds[i];
                int[] memberIds = CommonUtils.uncompressStringToIntArray(axisDescriptor.compressedMemberIds[i]);
                if (numMembers == -1)
                {
                    numMembers = memberIds.Length;
                }
                else if (numMembers != memberIds.Length)
                {
                    return false;
                }
                _memberIdsAA[idx + i] = memberIds;
            }
            return true;
        }

        /// <summary>
        /// Cells are numbered row-major: with 4 columns, flatIndex 9 is row 2, column 1. An invalid
        /// handler or an out-of-range index leaves both outputs null.
        /// </summary>
        public void getCrossing(int flatIndex, out int[] dimTypeIds, out int[] memberIds)
        {
            dimTypeIds = null;
            memberIds = null;
            if (!_valid)
            {
                return;
            }
            if (flatIndex < 0 || flatIndex >= numCells)
            {
                return;
            }

            int rowIdx = flatIndex / _numColumns;
            int columnIdx = flatIndex % _numColumns;

            dimTypeIds = new int[_numDimensions];
            memberIds = new int[_numDimensions];
            for (int i = 0; i < _numDimensions; i++)
            {
                int memberIdx;
                // Every row dimension takes the member at rowIdx, so a row is one tuple read
                // across all row dimensions.
                if (i < _numRowDimensions)
                {
                    memberIdx = rowIdx;
                }
                else if (i < _numRowDimensions + _numColumnDimensions)
                {
                    memberIdx = columnIdx;
                }
                else
                {
                    // Write-default and slicer dimensions contribute only their first member.
                    memberIdx = 0;
                }
                // Dimension i is written to output position _sortOrder[i], the value getSortOrder
                // computed for index i.
                int sortedIdx = _sortOrder[i];
                dimTypeIds[sortedIdx] = _dimTypesA[i];
                memberIds[sortedIdx] = _memberIdsAA[i][memberIdx];
            }
        }
    }
}
