using Com.Garretra.Quasator.OfficeIntegration.Model;
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// QueryHierLocRecord represents a record that uniquely identifies a place in the SliceDescriptor.
    /// It usually represents a hierarchy within a region, though it can also represent side
    /// of any member that might be on that hierarchy.
    /// </summary>
    public class QueryHierLocRecord
    {
        private Chunk.ChunkType _chunkType;
        private int _dimTypeId;
        private int _selectedSlicerMemberId;

        public Chunk.ChunkType ChunkType
        {
            get { return _chunkType; }
        }

        public int DimTypeId
        {
            get { return _dimTypeId; }
        }

        public int SelectedSlicerMemberId
        {
            get { return _selectedSlicerMemberId; }
        }

        public QueryHierLocRecord(Chunk.ChunkType chunkType, int dimTypeId, int selectedSlicerMemberId)
        {
            _chunkType = chunkType;
            _dimTypeId = dimTypeId;
            _selectedSlicerMemberId = selectedSlicerMemberId;
        }

        /// <summary>
        /// Two records match on dimension type and chunk type; the selected slicer member is
        /// compared only for slicer selector chunks, since for other chunk types it carries no
        /// meaning. Throws if rec2 is null.
        /// </summary>
        public bool equals(QueryHierLocRecord rec2)
        {
            if (DimTypeId != rec2.DimTypeId) return false;

            if (ChunkType != rec2.ChunkType) return false;

            if ((ChunkType == Chunk.ChunkType.SlicerSelector) && (SelectedSlicerMemberId != rec2.SelectedSlicerMemberId)) return false;

            return true;
        }
    }
}
