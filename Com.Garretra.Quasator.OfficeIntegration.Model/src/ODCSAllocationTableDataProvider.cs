using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// This adds allocation source members to the fact writeback. One source member id is kept for
    /// each crossing and sent in compressed form.
    /// </summary>
    public class ODCSAllocationTableDataProvider : ODCSFactTableDataProvider {
		// Source Information - Compressed
		private int[] _sourceMemberIdsA;

		public ODCSAllocationTableDataProvider(ServerProviderInterface spi)
            : base(spi) {
        }

        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo) {
            if(wbcinfo is WriteBackConsumerInformationODCSFactAlloc) {
                WriteBackConsumerInformationODCSFactAlloc consumerInfo = (WriteBackConsumerInformationODCSFactAlloc)wbcinfo;
                return new WriteBackDataODCSFactAlloc(consumerInfo.writeCrossing, consumerInfo.keyedInCrossing, consumerInfo.cubeCode, consumerInfo.tableId, consumerInfo.parentCellImpacted, consumerInfo.dependsOnSuppWriteback, consumerInfo.writeValue, consumerInfo.oldValue, consumerInfo.allocMember.Id, consumerInfo.allocMember.dimensionDTO.ID);
            }

            return null;
        }

		internal override CubeWritebackDTO createSingleElement() {
			return new AllocationCubeWritebackDTO();
		}

		internal override void initSourceInformation(int count) {
			_sourceMemberIdsA = new int[count];
		}

		/// <summary>
		/// counter is the crossing's position and must be less than the count given to
		/// initSourceInformation. allocationDimensionIndex stays -1 if the allocation dimension is
		/// not among dimIds.
		/// </summary>
		internal override void updateSourceInformation(WriteBackData wbd, int[] dimIds, int counter, CubeWritebackDTO cubeRec) {
			// Source information
			WriteBackDataODCSFactAlloc allocWbd = (WriteBackDataODCSFactAlloc)wbd;

			// Find the dimension that we are allocating along
			int allocDimId = allocWbd.AllocSrcMemDimId;
			int allocDimIdx = -1;
			for(int i = 0; i < dimIds.Length; i++) {
				// If we have found the dimension corresponding to the current allocated member, then note the index in the crossing
				if(dimIds[i] == allocDimId) {
					allocDimIdx = i;
					break;
				}
			}

			// ASSUMPTION: All source members are for the same dimension. We checked for this earlier.
			((AllocationCubeWritebackDTO)cubeRec).allocationDimensionIndex = allocDimIdx;

			_sourceMemberIdsA[counter] = allocWbd.AllocSrcMemId;
		}

		/// <summary>
		/// The ids must already be filled for every crossing before this is called. The result
		/// replaces _sourceMemberIdsA, which is shared across records.
		/// </summary>
		internal override void compressSourceInfo(CubeWritebackDTO cubeRec) {
			((AllocationCubeWritebackDTO)cubeRec).compressedSourceMemberIds = CommonUtils.compressIntArrayToString(_sourceMemberIdsA, 0, true);
		}
	}
}
