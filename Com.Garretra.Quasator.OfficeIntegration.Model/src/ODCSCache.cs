using System;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public class ODCSCache {
        private Dictionary<RateRequestHolder, RateResponse> cachedRates = new Dictionary<RateRequestHolder, RateResponse>();

        public ODCSCache() {
        }

        /// <summary>
        /// retrievedRates is in the same order as rrqs. Cache hits are filled in first, and the
        /// remaining null slots are then filled, in order, from the service response.
        /// </summary>
        public RateResponse[] getRates(ODCSWebServiceInterface odcs, RateRequest[] rrqs, ServerProviderInterface serverProvider) {
            RateResponse[] retrievedRates = new RateResponse[rrqs.Length];

            // Get rid of duplicate rate requests and fill in the rate where they have already been cached
            List<RateRequestHolder> holders = new List<RateRequestHolder>();
            // Check the cache for the rate requests and pull them from the cache if available
            for(int i = 0; i < rrqs.Length; i++) {
                RateRequestHolder holder = new RateRequestHolder(rrqs[i]);
                RateResponse rate = null;

                // Try to get the rate from the dictionary and make sure its not null
                if(!cachedRates.TryGetValue(holder, out rate) || rate == null) {
                    holders.Add(holder);
                }else {
                    retrievedRates[i] = rate;
                }
            }

            // Requests that are equal but appear more than once in the same call are each sent to
            // the service. Only a cache hit stops a request from being sent.
            if(holders.Count > 0) {
				CompressedRateRequest[] compressedRateRequests = new CompressedRateRequest[holders.Count];

				// Request the rate from the service
				for(int i=0; i<compressedRateRequests.Length; i++) {
					RateRequest rrq = holders[i].getRateRequest();
					if(rrq is PRateRequest) {
						compressedRateRequests[i] = new CompressedPRateRequest();
					} else if(rrq is XRateRequest) {
						compressedRateRequests[i] = new CompressedXRateRequest();
					}

					compressedRateRequests[i].dimTypeIds = rrq.dimTypeIds;
					compressedRateRequests[i].memberIds = new int[rrq.dimTypeIds.Length];
					(rrq.crossings[0].mbrIds).CopyTo(compressedRateRequests[i].memberIds, 0);
					// A member id of 0 marks a dimension whose member varies across the crossings.
					// compressCounter counts these positions, so a member id that really is 0 is
					// also treated as varying.
					int compressCounter = 0;
					foreach(int firstMbrId in compressedRateRequests[i].memberIds) {
						if(firstMbrId == 0) {
							compressCounter++;
						}
					}
					for(int j=1; j<rrq.crossings.Length; j++) {
						for(int k=0; k<compressedRateRequests[i].memberIds.Length; k++) {
							if(compressedRateRequests[i].memberIds[k] != 0 && compressedRateRequests[i].memberIds[k] != rrq.crossings[j].mbrIds[k]) {
								compressedRateRequests[i].memberIds[k] = 0;
								compressCounter++;
							}
						}
						if(compressCounter == compressedRateRequests[i].memberIds.Length) {
							// No dimension members are constant in the requested crossings (e.g. U.US.Ignore.US.{Salary, Bonus, Vacation}) [no point in continuing]
							break;
						}
					}

					// Determine the dimensions that vary
					int[] varyingPositions = new int[compressCounter];
					int varPosCounter = 0;
					for(int j=0; j<compressedRateRequests[i].memberIds.Length; j++) {
						if(compressedRateRequests[i].memberIds[j]==0) {
							varyingPositions[varPosCounter]=j;
							varPosCounter++;
						}
					}

					// Set the varying member ids
					compressedRateRequests[i].varyingMemberIds = new int[compressCounter * rrq.crossings.Length];
					for(int j=0; j<rrq.crossings.Length; j++) {
						for(int k=0; k<varyingPositions.Length; k++) {
							compressedRateRequests[i].varyingMemberIds[j * varyingPositions.Length + k] = rrq.crossings[j].mbrIds[varyingPositions[k]];
						}
					}

					compressedRateRequests[i].vcubeId = rrq.vcubeId;
				}

				PerfTimer performanceTimer = new PerfTimer("Time to call getRatesCompressed was {0}s.");
				performanceTimer.start();
				RateResponse[] newRates = odcs.getCompressedRates(compressedRateRequests);
				performanceTimer.end();
                performanceTimer.display(Global.DebugMessageLevel.Info, 100);

				// Cache the rates where we didnt retrieve them from the cache
                int holderCounter = 0;
				// The service must return one rate for each holder, in holder order. The
				// holderCounter pairing depends on that.
				for(int i=0; i < retrievedRates.Length; i++) {
				
					// If the rate is null, set it
					if(retrievedRates[i] == null) {
						retrievedRates[i] = newRates[holderCounter];
						
						// Create the holder for the rate request for the new rate and then add that and and the response to the cache
						cachedRates[holders[holderCounter]] = newRates[holderCounter];

                        holderCounter++;
					}
				}
            }

            return retrievedRates;
        }
    }

	/// <summary>
	/// This wraps a RateRequest so it can be used as a dictionary key. Equality is by value: the
	/// runtime type, vcubeId, dimTypeIds, and the member ids of each crossing.
	/// </summary>
	class RateRequestHolder {
		private RateRequest rateRequest;

		public RateRequestHolder(RateRequest rateRequest) {
			this.rateRequest = rateRequest;
		}

		public override bool Equals(object rateReqHolder) {
			// Check for null
			if(rateReqHolder == null) {
				return false;
			}

			// If this is the exact same object instance, return true
			if(this == rateReqHolder) {
				return true;
			}

			// Make sure the types are equal
			if(!GetType().Equals(rateReqHolder.GetType())) {
				return false;
			}

			// Get the inner rate requests
			RateRequest otherRR = ((RateRequestHolder)rateReqHolder).getRateRequest();
			RateRequest thisRR = this.getRateRequest();

			// Check if both of the request objects are null
			if(otherRR == null) {
				return this.getRateRequest() == null;
			}else if(thisRR == null) {
				return false;
			}

			// Check the runtime types
			if(!thisRR.GetType().Equals(otherRR.GetType())) {
				return false;
			}

            // Check the cube ids
            if(thisRR.vcubeId != otherRR.vcubeId) {
                return false;
            }

			// Start isEqual as true, this is used to get around unnecessary GET calls
			bool isEqual = true;

			// Get the dimension type arrays
			int[] otherDimTypeIds = otherRR.dimTypeIds;
			int[] thisDimTypeIds = thisRR.dimTypeIds;

			// Check that they are both null
			if(otherDimTypeIds == null) {
				isEqual = isEqual && thisDimTypeIds == null;
			}else { // Ok, they are not null and this[1] is also not null
				// Check the lengths
				if(thisDimTypeIds == null || thisDimTypeIds.Length != otherDimTypeIds.Length) {
					return false;
				}

				// Check each element
				for(int i = 0; i < thisDimTypeIds.Length; i++) {
					isEqual = isEqual && thisDimTypeIds[i] == otherDimTypeIds[i];
				}
			}

			// Because there is a short circuit evaluation in the for we have to check if its equal after every iteration
			if(!isEqual) {
				return false;
			}

			// Get the crossings
			Server.ODCS.Crossing[] otherCrossings = otherRR.crossings;
			Server.ODCS.Crossing[] thisCrossings = thisRR.crossings;

			// Check that they are both null
			if(otherCrossings == null) {
				isEqual = isEqual && thisCrossings == null;
			}else {	// Ok, they are not null and this[1] is also not null
				// Check the lengths
				if(thisCrossings == null || thisCrossings.Length != otherCrossings.Length) {
					return false;
				}

				// Check each crossing
				for(int i = 0; i < otherCrossings.Length; i++) {
					// Get the member id arrays
					int[] otherCrossingMbrIds = otherCrossings[i].mbrIds;
					int[] thisCrossingMbrIds = thisCrossings[i].mbrIds;

					// Check that they are both null
					if(thisCrossingMbrIds == null) {
						isEqual = isEqual && otherCrossingMbrIds == null;
					}else { // ok, they are not null and this[1] is also not null
						// Check the lengths
						if(otherCrossingMbrIds == null || otherCrossingMbrIds.Length != thisCrossingMbrIds.Length) {
							return false;
						}

						// Check each element
						for(int j = 0; j < otherCrossingMbrIds.Length; j++) {
							isEqual = isEqual && otherCrossingMbrIds[j] == thisCrossingMbrIds[j];
						}
					}
				}
			}

			return isEqual;
		}

		/// <summary>
		/// This is kept consistent with Equals. When the request, its arrays, or any crossing's
		/// mbrIds are null, it falls back to the hash of the instance itself, so such keys only
		/// match the same holder.
		/// </summary>
		public override int GetHashCode() {
			int prime = 31;

			// Start a new result
			int result = 1;

			// Get the object
			RateRequest rateRequest = this.getRateRequest();

			// Check for null, we cant calculate a valid hash code, this is a value zombie
			if(rateRequest == null) {
				return base.GetHashCode();
			}

			// Get the members
			int[] dimTypeIds = rateRequest.dimTypeIds;
			Server.ODCS.Crossing[] crossings = rateRequest.crossings;

			// Check for null, we cant calculate a valid hash code, this is a value zombie
			if(dimTypeIds == null || crossings == null) {
				return base.GetHashCode();
			}

            // Add the cube id first so that we can get some spread in the hashing
            result = prime*result + rateRequest.vcubeId;

			// Hash the dimension types
			for(int i = 0; i < dimTypeIds.Length; i++) {
				result = prime * result + dimTypeIds[i];
			}

			// Hash each tuple
			for(int i = 0; i < crossings.Length; i++) {
				int[] memberIds = crossings[i].mbrIds;

				// Check for null, we cant calculate a valid hash code, this is a value zombie
				if(memberIds == null) {
					return base.GetHashCode();
				}

				// Hash each of the elements
				for(int j = 0; j < memberIds.Length; j++) {
					result = prime * result + memberIds[j];
				}
			}

			// Return the hashcode
			return result;
		}

		// Other
		public RateRequest getRateRequest() {
			return rateRequest;
		}
	}
}
