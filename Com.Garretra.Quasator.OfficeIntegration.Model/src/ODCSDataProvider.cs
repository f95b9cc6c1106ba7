/*
 * Turns numeric service result codes into CommonUtils.WriteBackReturn values, builds CDA
 * write-back records, and sends batches of CubeWritebackDTO to the FM Excel service through
 * targetWrite. targetWrite pairs each per-crossing result code with its WriteBackData by position
 * and hands both lists to processRcs together. The virtual source-information hooks at the end do
 * nothing in this class; a subclass can override them to attach source data to each DTO it builds.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public class ODCSDataProvider : WriteBackProvider {
		// Error codes from the service, do not change these
		protected ServerProviderInterface _spi;
        /// <summary>
        /// getErrorCode switches on these values, so each one has to equal the number the service
        /// puts into WritebackResult.results.
        /// </summary>
        private const int OK = 0;										// 0
        private const int ERROR_INVALID_VALUE = 1;						// 1						
        private const int ERROR_ODCS = 2;								// 2						
        private const int ERROR_NAN = 3;								// 3 (old database code for NotANumber)
        private const int ERROR_EXCHANGE_RATE = 4;						// 4						
        /// <summary>
        /// Internal so that targetWrite can mark every crossing as failed when data protection
        /// setup does not succeed.
        /// </summary>
        internal const int ERROR_UNKNOWN = 5;							// 5
        private const int ERROR_FORM_LOCKED = 6;						// 6
		private const int ERROR_FUNC_CURRENCY = 7;						// 7
		private const int ERROR_QUERY_SIZE_EXCEEDED = 8;				// 8
		private const int ERROR_PROTECTED_CROSSING = 9;					// 9

		//allocation related
		private const int ERROR_INSUFF_FUNDS = 101;	// special case for cell stuck in debt
        private const int LAST_ERROR_CODE = ERROR_INSUFF_FUNDS;

        private const int ERROR_NO_ALLOCATABLE_ADDITIVE_CELLS = 102;	// roll-up crossings with no writable cells
        private const int ERROR_WEIGHTS_ALL_ZERO = 103;					// RC weighting switch
        private const int ERROR_TOTAL_WEIGHT_ZERO = 104;
        private const int ERROR_INVALID_WEIGHT_TIME = 105;				// 105..108 are offset by 10 from TIME_ALLOCATION errors in state mgr
		private const int TIME_ALLOCATION_ERROR_CODE_OFFSET = 10;

		//spreading error codes
		private const int ERROR_INVALID_SPREADING_PATTERN = 112;
		public const int ERROR_INVALID_PREDEFINED_SPREADING_PATTERN = 113;//for invalid pattern definition
		public const int ERROR_NONFLOW_ACCOUNT = 114;	
		public const int ERROR_INVALID_FREQUENCY = 115;	
		public const int ERROR_SWISSLOG_NOT_SUPPORTED = 116;
        public const int ERROR_VC_NOT_WRITABLE = 117;

		// Constructor
		public ODCSDataProvider(ServerProviderInterface serverProvider) {
			_spi = serverProvider;
		}

        /// <summary>
        /// Works in two stages: the switch maps the raw code to a result, then a reconcile pass
        /// swaps four results for their reconcile forms. Example: 102 with reconcileInProgress true
        /// becomes FailedRollUpNoWritable, then FailedReconcileRollUpNoWritable. Codes that have no
        /// case, such as 10 or 106, become FailedUnknown.
        /// </summary>
        public static CommonUtils.WriteBackReturn getErrorCode(int errorCode, Boolean reconcileInProgress = false) {
			// Every branch of the switch, default included, overwrites this starting value.
			CommonUtils.WriteBackReturn ret = CommonUtils.WriteBackReturn.FailedUnknown;
			switch(errorCode) {
                case OK:
                    ret = CommonUtils.WriteBackReturn.Succeeded;
                    break;
                case ERROR_INVALID_VALUE:
                    ret = CommonUtils.WriteBackReturn.FailedUnknown;
                    break;
                case ERROR_ODCS:
                    ret = CommonUtils.WriteBackReturn.FailedUnknown;
                    break;
                case ERROR_NAN:
                    ret = CommonUtils.WriteBackReturn.FailedNoValue;
                    break;
                case ERROR_EXCHANGE_RATE:
                    ret = CommonUtils.WriteBackReturn.FailedNoXrate;
                    break;
                case ERROR_INSUFF_FUNDS:
                    ret = CommonUtils.WriteBackReturn.FailedInsuffFund;
                    break;
                case ERROR_UNKNOWN:
                    ret = CommonUtils.WriteBackReturn.FailedUnknown;
                    break;
                case ERROR_FORM_LOCKED:
                    ret = CommonUtils.WriteBackReturn.FailedFormLocked;
                    break;
                case ERROR_NO_ALLOCATABLE_ADDITIVE_CELLS:
                    ret = CommonUtils.WriteBackReturn.FailedRollUpNoWritable;
                    break;
                case ERROR_WEIGHTS_ALL_ZERO:
                    ret = CommonUtils.WriteBackReturn.FailedWeightsZero;
                    break;
                case ERROR_TOTAL_WEIGHT_ZERO:
                    ret = CommonUtils.WriteBackReturn.FailedSumWeightsZero;
                    break;
                case ERROR_INVALID_WEIGHT_TIME:
                    ret = CommonUtils.WriteBackReturn.FailedWeightsTimePeriod;
                    break;
                case ERROR_FUNC_CURRENCY:
                    ret = CommonUtils.WriteBackReturn.FailedFunctionalCurrency;
                    break;
                case ERROR_QUERY_SIZE_EXCEEDED:
                    ret = CommonUtils.WriteBackReturn.FailedQuerySizeExceeded;
                    break;
                case ERROR_PROTECTED_CROSSING:
                    ret = CommonUtils.WriteBackReturn.FailedODCSProtectedCrossing;
                    break;
                case ERROR_INVALID_SPREADING_PATTERN:
                    ret = CommonUtils.WriteBackReturn.FailedInvalidSpreadPattern;
                    break;
                case ERROR_INVALID_PREDEFINED_SPREADING_PATTERN:
                    ret = CommonUtils.WriteBackReturn.FailedInvalidPredefPattern;
                    break;
                case ERROR_NONFLOW_ACCOUNT:
                    ret = CommonUtils.WriteBackReturn.FailedNonFlowAccount;
                    break;
                case ERROR_INVALID_FREQUENCY:
                    ret = CommonUtils.WriteBackReturn.FailedInvalidFrequency;
                    break;
                case ERROR_SWISSLOG_NOT_SUPPORTED:
                    ret = CommonUtils.WriteBackReturn.FailedNoSwissLogSupport;
                    break;
                case ERROR_VC_NOT_WRITABLE:
                    ret = CommonUtils.WriteBackReturn.FailedVCNotWritable;
                    break;
                default:
                    ret = CommonUtils.WriteBackReturn.FailedUnknown;
                    break;
            } // end of switch on error codes

            // Deal with message result reconcile-only change
            if(reconcileInProgress) {
                // Only these four results have reconcile forms; all other results come back
                // unchanged.
                if(ret == CommonUtils.WriteBackReturn.FailedRollUpNoWritable) {
                    ret = CommonUtils.WriteBackReturn.FailedReconcileRollUpNoWritable;
                } else if(ret == CommonUtils.WriteBackReturn.FailedNoValue) {
                    ret = CommonUtils.WriteBackReturn.AllocateReconcileFailedNoValue;
                } else if(ret == CommonUtils.WriteBackReturn.FailedWeightsZero) {
                    ret = CommonUtils.WriteBackReturn.FailedReconcileWeightsZero;
                } else if(ret == CommonUtils.WriteBackReturn.FailedSumWeightsZero) {
                    ret = CommonUtils.WriteBackReturn.FailedReconcileSumWeightsZero;
                }
            }

            return ret;
        } // end of getErrorCode(int)

        /// <summary>
        /// Only CDA consumer information produces a record. Any other type returns null, so callers
        /// must handle null, and subclasses override this for their own consumer types.
        /// </summary>
        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo) {
			if(wbcinfo is WriteBackConsumerInformationODCSFactCDA) {
				WriteBackConsumerInformationODCSFactCDA consumerInfo = (WriteBackConsumerInformationODCSFactCDA)wbcinfo;
				return new WriteBackDataODCSFactCDA(consumerInfo.writeCrossing, consumerInfo.keyedInCrossing, consumerInfo.cubeCode, consumerInfo.tableId, consumerInfo.parentCellImpacted, consumerInfo.dependsOnSuppWriteback, consumerInfo.writeValue, consumerInfo.oldValue);
			}

			// This is the fall through for anything that is not CDA
			return null;
		}

		public override void completeWriteBackRecords(WriteBackConsumerInterface wbci, List<WriteBackData> wbdList) {
		}

		public override void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records) {
		}

		// Internal methods
		internal string getKey(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO wbDTO, WriteBackDataODCSFact wbdof) {
			// Builds a dot-separated key of the form
			// calculatedFmObjectId.[dim.dim].factSetId.fmObjectId.objectTypeName.formulaFactSetId.VCube..tableId.
			// Example: dimensionIds {3, 7} gives the bracket part "[3.7]". An empty array gives
			// "[]". The text before tableId ends in two dots.
			string key = wbDTO.calculatedFmObjectId + ".";
			// Dimensions
			key+="[";
			for(int i=0; i<wbDTO.dimensionIds.Length; i++) {
				key+=wbDTO.dimensionIds[i];
				if(i < wbDTO.dimensionIds.Length-1) {
					key+=".";
				}
			}
			key+="].";

            key += wbDTO.factSetId + "." + wbDTO.fmObjectId + "." +
                wbDTO.objectTypeName + "." + wbDTO.formulaFactSetId + "." + wbDTO.VCube + "." + ".";

            key += wbdof.tableId;

            return key;
        }

		/// <summary>
		/// wbdRetCodeDict is keyed by DTO position, and each list is ordered by crossing within
		/// that DTO. The records parameter is read only on the exception path.
		/// </summary>
		protected void targetWrite(CubeWritebackDTO[] cubeWBDTOs, List<WriteBackData> records, SortedDictionary<int, List<WriteBackData>> wbdRetCodeDict,
			WriteBackResponseHandler wbrh, WriteBackProviderWriteConsumerInterface wbpwci, bool rollUpsAreWritable) {
			// Atomicity - Try-catch this to allow us to cleanly not write on exception, otherwise we could potentially write half of the data that is selected and it could be confusing
			List<WriteBackData> singleCrossingWbds = null;
			List<CommonUtils.WriteBackReturn> singleCrossingWbrsList = null;
			try {
				// Create the options for the writeback
				WritebackOptions options = new WritebackOptions();
				options.useRTOLAP = false; // Starting with the 7.3 release we don't use RTOLAP any longer since Bulkload uses ORBstudio by default.
				// Sent unchanged to the service so that it knows whether roll-up members may be
				// written.
				options.rollupWriteMembersUsed = rollUpsAreWritable;

                WriteBackContextInterface context = wbpwci.getWriteBackContextInterface();

				// Get the size of the singleCrossingProperties Array
				int crossingCount = 0;
				// Only non-empty table ids are collected. These are what
				// setDataProtectionInfoInMidtierIfNeeded receives.
				List<string> tableIds = new List<string>();
				foreach(CubeWritebackDTO writebackRecord in cubeWBDTOs) {
					if(writebackRecord.tableId != null && writebackRecord.tableId.Length > 0) {
						tableIds.Add(writebackRecord.tableId);
					}
					// The crossing total serves only as the starting capacity of the two parallel
					// lists below.
					crossingCount += writebackRecord.crossingCount;
				}
				// Create the arrays for the single crossing information that gets written
				singleCrossingWbds = new List<WriteBackData>(crossingCount);
				singleCrossingWbrsList = new List<CommonUtils.WriteBackReturn>(crossingCount);

				// Call DP and set the tableIds and associated rules there if needed
				if(!wbpwci.setDataProtectionInfoInMidtierIfNeeded(tableIds)) {
					// When data protection setup fails, nothing is sent to the service. Each
					// crossing gets ERROR_UNKNOWN, which maps to FailedUnknown. This requires
					// wbdRetCodeDict[i] to hold at least crossingCount entries.
					for(int i = 0; i < cubeWBDTOs.Length; i++) {
						for(int j = 0; j < cubeWBDTOs[i].crossingCount; j++) {
							singleCrossingWbds.Add(wbdRetCodeDict[i][j]);
							singleCrossingWbrsList.Add(getErrorCode(ODCSDataProvider.ERROR_UNKNOWN, false));
						}
					}
				}else { // End of the close early for failed set dp table rules
					// Call the service and get the response
					executeWritebackRequest writebackRequest = new executeWritebackRequest();
					writebackRequest.appId = context.getAppTypeStr();
					writebackRequest.token = context.getEntityTokenId();
					writebackRequest.dataList = cubeWBDTOs;
					writebackRequest.opts = options;

					// Results are matched by position: writebackResults[i] belongs to
					// cubeWBDTOs[i], and results[j] to wbdRetCodeDict[i][j]. A missing key throws,
					// which the catch below handles.
					WritebackResult[] writebackResults = _spi.getFMExcelService().executeWriteback(writebackRequest);

					for(int i = 0; i < writebackResults.Length; i++) {
						WritebackResult curResult = writebackResults[i];
						for(int j = 0; j < curResult.results.Length; j++) {
							// Adding to both lists in the same step keeps singleCrossingWbds and
							// singleCrossingWbrsList index-aligned, and processRcs relies on that
							// alignment.
							singleCrossingWbds.Add(wbdRetCodeDict[i][j]);
							singleCrossingWbrsList.Add(getErrorCode(curResult.results[j], false));
						}
					}
				} // end of close if proceed normal path

				// Write back the final Data
				processRcs(wbrh, singleCrossingWbrsList.ToArray(), singleCrossingWbds);

			}catch(Exception e) {
				// Any exception, including one from the service call or a missing dictionary key,
				// leads here. Every input record then gets FailedBadParams, whatever was collected
				// before the failure.
				Global.TraceException(e, "Writeback Exception", Global.DebugMessageLevel.Error);

				// Propogate the error to return writeback records
				CommonUtils.WriteBackReturn wbr = CommonUtils.WriteBackReturn.FailedBadParams;

                // Iterates over the original records rather than singleCrossingWbds, which may be
                // only partly filled when the exception is thrown.
                foreach(WriteBackData wbd in records) {
                    processRcs(wbrh, wbr, wbd);
                }
            }
		}

		// Called during object creation
		internal virtual CubeWritebackDTO createSingleElement() {
            // Supplies the DTO instance for each write-back group. A subclass can return a derived
            // DTO type, and its other hooks then cast back to that type.
            return new CubeWritebackDTO();
        }

        // Called prior to writing all source information
		internal virtual void initSourceInformation(int count) {
		}

		/// <summary>
		/// counter is the record's position in whatever array initSourceInformation(count) set up,
		/// so it must stay below that count.
		/// </summary>
		internal virtual void updateSourceInformation(WriteBackData wbd, int[] dimIds, int counter, CubeWritebackDTO cubeRec) {
		}

		/// <summary>
		/// Runs after updateSourceInformation has filled the per-record source data, so the
		/// collected values can be stored on the DTO in one step.
		/// </summary>
		internal virtual void compressSourceInfo(CubeWritebackDTO cubeRec) {
		}
	}
}
