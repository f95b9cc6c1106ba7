using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Serves the web-service interface from locally held offline data instead of a server. Calls
    /// that have no offline counterpart throw rather than return empty results, so callers can tell
    /// "unsupported" apart from "no data".
    /// </summary>
    public class ODCSWebServiceLocal : ODCSWebServiceInterface
    {
        private OfflineInterface _offlineInterface;

        /// <summary>
        /// The offline interface is the only source of cubes, metadata, cell data and write-back
        /// records for every method below.
        /// </summary>
        public ODCSWebServiceLocal(OfflineInterface offlineInterface)
        {
            _offlineInterface = offlineInterface;
        }

        /**
         * Will return for a given dimension type and vcube, the ordinals in the meta data for each of
         * the members. This maps dimension members to dimension data offsets.
         */
        public Dictionary<int, List<int>> getMemberAndParentOrdinals(int vcid, int dimTypeId)
        {
            // The result maps each member ordinal to the list of its ancestor ordinals, as held by
            // the offline store for this cube and dimension type.
            return _offlineInterface.getAncestorOrdinals(vcid, dimTypeId);
        }

        /// <summary>
        /// Returns, for each single-dimension axis in order, the row of the template whose
        /// dimension id and hierarchy id both match it. The template is read as row = template
        /// position, column 0 = dimension id, column 1 = hierarchy id.
        /// </summary>
        private int[] buildSDACrossingArray(int[,] dhtemp, SingleDimAxis[] SDAs)
        {
            int[] crossingArray = new int[SDAs.Length];
            int index = 0;
            // now look for the single DimAxes we have been given, we just want the index within the template
            for (int h = 0; h < SDAs.Length; h++)
            {
                bool found = false;
                // The !found condition stops at the first matching row, so a duplicated
                // dimension/hierarchy pair in the template always resolves to its lowest row.
                for (int d = 0; d < dhtemp.GetLength(0) && !found; d++)
                {
                    if (SDAs[h].dimensionID == dhtemp[d, 0] && SDAs[h].hierarchyID == dhtemp[d, 1])
                    {
                        found = true;
                        // An axis with no matching row writes nothing. The next match then takes
                        // its slot, and the tail of the array stays 0, which is also a valid row
                        // index.
                        crossingArray[index] = d;
                        index++;
                    }
                }
            }
            return crossingArray;
        }
        /// <summary>
        /// Builds an uncompressed, all-empty result sized to the cross product of the axes. For
        /// example, axes with 3, 4 and 2 members give 3*4*2 = 24 cells.
        /// </summary>
        private QueryResult setUpResultStructure(SingleDimAxis[] SDAs)
        {
            QueryResult results = new QueryResult(new int[0]);

            int numSDAs = SDAs.Length;
            // Starts at 1 so the product is right; an axis with no members makes the whole grid 0
            // cells.
            int numCells = 1;

            results.cardinalities = new int[numSDAs];

            //work out the number of items we'll get back
            for (int i = 0; i < SDAs.Length; i++)
            {
                int tempCard = SDAs[i].getMemberIDs().Length;
                results.cardinalities[i] = tempCard;
                // No overflow check is made. The product of axis sizes must fit in an int, and the
                // cell arrays below are allocated at that size.
                numCells *= tempCard;
            }

            // The strings and arrays below are filled one entry per cell, so the result must be
            // flagged as uncompressed and its compressed index strings left empty.
            results.compressed = false;

            results.compressedKnownCellTypesIndices = string.Empty;
            results.compressedValuesIndices = string.Empty;

            char[] tempChar = new char[numCells];
            for (int i = 0; i < numCells; i++)
            {
                // A '\0' error code per cell is the starting value that cells with no offline data
                // keep.
                tempChar[i] = '\0';
            }
            results.errorCodes = new string(tempChar);

            tempChar = new char[numCells];
            for (int i = 0; i < numCells; i++)
            {
                // Every cell starts as type 'U'. Only cells that receive offline data are
                // overwritten later.
                tempChar[i] = 'U';
            }
            results.cellTypes = new string(tempChar);

            // Multipliers are derived from the cardinalities and must be computed after they are
            // all filled.
            results.multipliers = CommonUtils.getMultipliers(results.cardinalities);

            results.values = new double[numCells];
            for (int i = 0; i < numCells; i++)
            {
                results.values[i] = 0;
            }

            return results;
        }

        /// <summary>
        /// Copies every stored offline cell that falls inside the requested grid into the result.
        /// The strings are turned into char arrays so cells can be set by index, and are written
        /// back at the end.
        /// </summary>
        private void fillUpResultsStructure(int vcid, QueryResult ors, SingleDimAxis[] SDAs, int[] template, OfflineData ofld)
        {

            char[] errorCodes = ors.errorCodes.ToCharArray();
            char[] cellTypes = ors.cellTypes.ToCharArray();

            // Obtaining cell data
            int[] multipliers;
            List<int[]> cellTuples;
            double[] cellValues;
            char[] cellTypes2;
            char[] cellErrorCodes;

            // If the offline data cannot supply values, types and error codes, the result is left
            // as built, with all cells 'U' and zero.
            if (!_offlineInterface.getOfflineData().getValuesCellTypesErrorCodes(out multipliers, out cellTuples, out cellValues, out cellTypes2, out cellErrorCodes))
            {
                return;
            }

            Cube vcube = _offlineInterface.getOfflineCube(vcid);


            int filledCount = 0;
            int totalCount = 0;

            // This cache is shared across all cells of this call and passed to the index lookup
            // for reuse between cells. It lives only for this call.
            Dictionary<SingleDimAxis, Dictionary<int, int>> cacheSlack = new Dictionary<SingleDimAxis, Dictionary<int, int>>();

            for (int dataOffset = 0; dataOffset < cellTuples.Count; dataOffset++)
            {
                // Each stored cell is a tuple of member ordinals decoded with the stored
                // multipliers. This tuple is resolved against the cube to the hierarchy members it
                // crosses.
                TupleHM[] currentCrossing = _offlineInterface.getOfflineCube(vcid).getTuples(multipliers, cellTuples[dataOffset]);


                // Returns the flat cell index in this grid, or a negative value when the crossing
                // does not lie on the requested axes.
                int index = BaseQuery.getIndexWithSDAs(vcube, ors, SDAs, currentCrossing, cacheSlack);

                totalCount++;

                // if no valid index, then logically the value given is not represented on this grid.
                // Skip the entry.
                if (index >= 0)
                {
                    filledCount++;
                    // The three parallel arrays share the data offset, so value, type and error
                    // code always move together for one cell.
                    ors.values[index] = cellValues[dataOffset];
                    cellTypes[index] = cellTypes2[dataOffset];
                    errorCodes[index] = cellErrorCodes[dataOffset];
                }
            }

            Global.DebugMessage($"Data wrote : {filledCount}", Global.DebugMessageLevel.Info);
            Global.DebugMessage($"Total Count : {totalCount}", Global.DebugMessageLevel.Info);

            // Both strings must be rebuilt here. Edits made to the char arrays are not reflected
            // in the result until they are reassigned.
            ors.errorCodes = new string(errorCodes);
            ors.cellTypes = new string(cellTypes);
        }

        private void applyWritebackRecords(int vcid, QueryResult ors, SingleDimAxis[] SDAs)
        {
            _offlineInterface.applyWritebackRecords(vcid, false, ors, SDAs);
        }

        /** Method RealLocal
            *
            *   Our local connection returns results in the same form as a 
            *   webservice connection, built from the offline data.
         */
        private QueryResult realLocal(int vcid, SingleDimAxis[] SDAs, ExcelQueryOptions EQOs, int[] LCIDs)
        {
            QueryResult results = null;

            // get the dim type + hierarchy effectively for each dimension in the cube 
            int[,] dimensionHierarchyTemplate = _offlineInterface.getOfflineData().getDimensionHierarchyTemplateIds(vcid);
            // get the values for these, that could be passed into the Query Result object, 
            int[] resultsMapping = buildSDACrossingArray(dimensionHierarchyTemplate, SDAs);

            // Construct the QueryResult object
            results = setUpResultStructure(SDAs);

            fillUpResultsStructure(vcid, results, SDAs, resultsMapping, _offlineInterface.getOfflineData());

            //Apply any writebacks that this document contains
            applyWritebackRecords(vcid, results, SDAs);
            return results;
        }

        /**
         * Methods in the ODCSWebserviceInterface start here.
         */

        /** Method getVCubeDetails(VCubeDetailRequest)
	        *
	        *    For each request, given a VCube and the dimensions within that cube as specified by the DimensionTypeIDs,
	        *    return the offline meta data for those dimensions.
	        */
        public VCubeResponse[] getVCubeDetails(getVCubeDetailsRequest getVCubeDetailsRequest)
        {
            // Produces one response per request entry, in the same order, so callers can pair
            // requests and responses by index.
            VCubeResponse[] results = new VCubeResponse[getVCubeDetailsRequest.requestList.Length];
            // now loop through the array given
            for (int index = 0; index < getVCubeDetailsRequest.requestList.Length; index++)
            {
                // The options flags decide which metadata the offline store fills in for each
                // dimension type.
                DimHierDetails[] tempResults = _offlineInterface.getOfflineData().getMetaData(getVCubeDetailsRequest.requestList[index].vcubeId, getVCubeDetailsRequest.requestList[index].options, getVCubeDetailsRequest.requestList[index].dimTypeIds);

                // build the response to be returned.
                VCubeResponse tempResult = new VCubeResponse();
                tempResult.axes = tempResults;

                results[index] = tempResult;
            }
            return results;
        }
        public executeCubeQueryResponse executeCubeQuery(executeCubeQueryRequest executeCubeQueryRequest)
        {
            return new executeCubeQueryResponse()
            {
                queryResult = realLocal(executeCubeQueryRequest.vcubeId, executeCubeQueryRequest.axisList, executeCubeQueryRequest.options, executeCubeQueryRequest.localeIdList),
            };
        }



        public HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest)
        {
            HierarchyMemberPropertyRequest[] requests = getHierarchyMemberPropertiesRequest.requestList;

            HierarchyMemberPropertyResponse[] returnables = new HierarchyMemberPropertyResponse[requests.Length];

            for (int index = 0; index < requests.Length; index++)
            {
                returnables[index] = _offlineInterface.getOfflineData().getHierarchyMemberProperties(requests[index]);
            }

            return returnables;
        }

        public getMemberInfoResponse getMemberInfo(getMemberInfoRequest getMemberInfoRequest)
        {
            MemberInfoRequest request = getMemberInfoRequest.request;
            MemberInfoResponse members = new MemberInfoResponse();

            // Unpacking the first set of requests
            MemberPropertyResponse[] memberPropertyResponse = new MemberPropertyResponse[request.propRequests.Length];

            for (int i = 0; i < request.propRequests.Length; i++)
            {

                MemberPropertyRequest temp = request.propRequests[i];
                string[] mbrIds = new string[temp.mbrIds.Length];

                // Unpacking all the member Ids.
                for (int j = 0; j < temp.mbrIds.Length; j++)
                {
                    mbrIds[j] = _offlineInterface.getOfflineData().getMemberInfo(temp.propId, temp.dimId, (int)temp.mbrIds[j]);
                }

                MemberPropertyResponse tempResult = new MemberPropertyResponse();
                tempResult.propertyValues = mbrIds;

                memberPropertyResponse[i] = tempResult;
            }

            members.propResponses = memberPropertyResponse;

            return new getMemberInfoResponse()
            {
                response = members,
            };
        }

        /** Returns an array of property ids, corresponding to the codes passed in */
        public int[] getPropertyIds(string[] getPropertyIdsRequest)
        {
            return _offlineInterface.getOfflineData().getPropertyIds(getPropertyIdsRequest);
        }

        /** Returns a set of property details, when given the 'href' of the property */
        public PropertyDetails[] getPropertyDetails(string[] codes)
        {
            throw new Exception("Offline implementation of getPropertyDetails not supported.");
        }

        /** Returns a set of Dimension MemberId results for a given set of requests */
        public DimensionMemberIdResponse[] getDimensionMemberIds(DimensionMemberIdRequest[] requests)
        {
            throw new Exception("Offline implementation of getDimensionMemberIds not supported.");
        }

        /** Returns a set of cube/candidate rates for a given set of cube/candidate ids */
        public RateResponse[] getRates(RateRequest[] requests)
        {
            throw new Exception("Offline implementation of getRates not supported.");
        }

        /** Returns a set of cube/candidate compressed rates for a given set of cube/candidate ids */
        public RateResponse[] getCompressedRates(CompressedRateRequest[] requests)
        {
            throw new Exception("Offline implementation of getRatesCompressed not supported.");
        }

        public getCurrentDateTimeResponse getCurrentDateTime(object obj)
        {
            throw new Exception("Offline implementation of getCurrentDateTime not supported.");
        }

        /**
         * Returns the property values for the given hierarchy member properties
         */
        public HierarchyMemberPropertyValueResponse[] getHierarchyMemberPropertyValues(getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest)
        {
            // The offline store answers the first entry of the request list, so the response always
            // has exactly one element.
            return new[] { _offlineInterface.getOfflineData().getPropertyValues(getHierarchyMemberPropertyValuesRequest) };
        }

        public String[] getCellTypes(CellTypeRequest[] requests)
        {
            throw new Exception("Offline implementation of getCellTypes not supported.");
        }

        public executeQueryResponse executeQuery(executeQueryRequest executeQueryRequest)
        {
            throw new Exception("Offline implementation of executeQuery not supported.");
        }

        public int[] getLocaleIds(getLocaleIdsRequest getLocaleIdsRequest)
        {
            throw new Exception("Offline implementation of getLocaleIds not supported.");
        }

        public getFormulaDetailsResponse getFormulaDetails(getFormulaDetailsRequest getFormulaDetailsRequest)
        {
            throw new Exception("Offline implementation of getFormulaDetails not supported.");
        }

        public int[] getWritebackOrder(getWritebackOrderRequest request)
        {
            int[] res = new int[0];
            WritebackOrderRequest wor = request.request;
            if (wor != null)
            {
                String[] compressedMemberIds = wor.compressedMemberIds;
                if (compressedMemberIds != null && compressedMemberIds.Length > 0)
                {
                    int[] rtn = CommonUtils.uncompressStringToIntArray(compressedMemberIds[0]);
                    res = new int[rtn.Length];
                    for (int index = 0; index < rtn.Length; index++)
                    {
                        res[index] = index;
                    }
                }
            }

            return res;
        }

        public string[] getMemberIds(getMemberIdsRequest getMemberIdsRequest)
        {
            MemberIdRequest[] memberIdRequest = getMemberIdsRequest.memberIdRequestList;

            if ((memberIdRequest == null) || (memberIdRequest.Length == 0))
            {
                return null;
            }

            // Only support single hierarchy request at this stage.
            MemberIdRequest miReq = memberIdRequest[0];

            string[] memberCodes = miReq.memberCodes;
            if ((memberCodes == null) || (memberCodes.Length == 0))
            {
                return null;
            }

            VCubeDetailRequest vCubeDetailRequest = new VCubeDetailRequest();
            vCubeDetailRequest.dimTypeIds = new int[1];
            vCubeDetailRequest.dimTypeIds[0] = miReq.dimensionTypeId;
            // Use as strict a request as possible.
            vCubeDetailRequest.options = Constants.VCubeDetailRequestFlag_MemberCodes |
                Constants.VCubeDetailRequestFlag_MemberIds;
            vCubeDetailRequest.vcubeId = getMemberIdsRequest.vcubeId;

            getVCubeDetailsRequest getVCubeDetailsRequest = new getVCubeDetailsRequest();
            getVCubeDetailsRequest.requestList = new VCubeDetailRequest[] { vCubeDetailRequest };

            VCubeResponse[] vCubeDetailsResponses = getVCubeDetails(getVCubeDetailsRequest);

            // We can't recover from these 2, so return nothing.
            if ((vCubeDetailsResponses == null) || (vCubeDetailsResponses.Length == 0))
            {
                return null;
            }

            // Only ever set up 1 vCubeDetailRequest, so minimal checking required
            if ((vCubeDetailsResponses[0].axes == null) ||
                (vCubeDetailsResponses[0].axes.Length == 0))
            {
                return null;
            }

            // Get the 1st/only hierarchy requested.
            DimHierDetails dimHierDetails = vCubeDetailsResponses[0].axes[0];

            // Assume we've got at least 1 returned member.
            if ((dimHierDetails == null) || (dimHierDetails.mbrCodes == null) || (dimHierDetails.mbrCodes.Length == 0))
            {
                return null;
            }

            // Array of member ids.
            int[] mbrIds = new int[memberCodes.Length];

            // Iterate through the requested codes
            for (int i = 0; i < memberCodes.Length; i++)
            {
                string memberCode = memberCodes[i];

                if ((memberCode == null) || (memberCode.Length <= 0))
                {
                    return null;
                }

                int id = 0;
                // Search for this member within the returned list.
                for (int j = 0; j < dimHierDetails.mbrCodes.Length; j++)
                {
                    // The comparison is ordinal and case-sensitive through String.CompareTo. The
                    // first matching code wins if codes repeat.
                    if (dimHierDetails.mbrCodes[j].CompareTo(memberCode) == 0)
                    {
                        id = (int)dimHierDetails.mbrIds[j];
                        break;
                    }
                }

                // If not found, the returned id will be 0, which equates to an invalid cell.

                mbrIds[i] = id;
            }

            // The ids are returned as a single compressed string inside a one-element array.
            return new[] { CommonUtils.compressIntArrayToString(mbrIds, 1, false) };
        }

        /// <summary>
        /// Handles only one shape of request: the descendants of the first member, in the first
        /// request, at all depths. Any other shape throws the same not-supported error.
        /// </summary>
        public HierarchyMemberRelationsResponse[] getHierarchyMemberRelations(MemberRelationsRequest[] requests)
        {
            if ((requests == null) || (requests.Length == 0))
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // Just handle the 1st hierarchy requested
            MemberRelationsRequest memberRelationsRequest = requests[0];

            // This is the only handled case at this stage.
            if (memberRelationsRequest == null)
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // If there are no desc relative depths provided, then we can't really
            // do anything with this request.
            if (memberRelationsRequest.compressedDescRelativeDepth == null)
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            int[] descRelDepth = Extensions.uncompress<int>(memberRelationsRequest.compressedDescRelativeDepth);

            // A first relative depth of -1 is the only accepted value. It is treated as "all
            // descendant levels".
            if ((descRelDepth == null) || (descRelDepth.Length == 0) || (descRelDepth[0] != -1))
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // Only support requesting descendents of a member.
            if (memberRelationsRequest.compressedMemberIds == null)
            {
                throw new Exception("Offline implementation of " +
                "getMemberRelations not supported.");
            }

            // Member ids.
            int[] memIds = Extensions.uncompress<int>(memberRelationsRequest.compressedMemberIds);
            if ((memIds == null) || (memIds.Length == 0))
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // Handle descedent requests only.
            if (memberRelationsRequest.compressedRootMemberIds != null)
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // Disallow ascendent requests.
            if (memberRelationsRequest.options != MemberRelationsRequestOptionsConstants.MRReqOptions_Descendents)
            {
                throw new Exception("Offline implementation of " +
                    "getMemberRelations not supported.");
            }

            // Member ids should be the 1st in the array.
            int memId = memIds[0];
            int dimTypeId = memberRelationsRequest.dimTypeId;
            int vcubeId = memberRelationsRequest.vcubeId;


            VCubeDetailRequest vCubeDetailRequest = new VCubeDetailRequest();

            vCubeDetailRequest.compressedMemberIds = new[] { Extensions.compress<int>(new[] { memId }, 0, false, null) };
            vCubeDetailRequest.dimTypeIds = new[] { dimTypeId };
            // Asking for member relationships together with ids makes the metadata lookup return
            // the member's related members as the id list.
            vCubeDetailRequest.options = Constants.VCubeDetailRequestFlag_MemberRelationships | Constants.VCubeDetailRequestFlag_MemberIds;
            vCubeDetailRequest.vcubeId = vcubeId;

            getVCubeDetailsRequest getVCubeDetailsRequest = new getVCubeDetailsRequest();
            getVCubeDetailsRequest.requestList = new VCubeDetailRequest[] { vCubeDetailRequest };

            VCubeResponse[] vCubeDetailsResponses = getVCubeDetails(getVCubeDetailsRequest);

            if ((vCubeDetailsResponses == null) || (vCubeDetailsResponses.Length == 0) ||
                (vCubeDetailsResponses[0].axes == null) || (vCubeDetailsResponses[0].axes.Length == 0))
            {
                // A missing axis is reported as null, not an error. Callers must therefore handle
                // a null result as well as the exception.
                return null;
            }

            DimHierDetails dimHierDetails = vCubeDetailsResponses[0].axes[0];

            // Create a new MemberRelationsResponse from the one called.
            MemberRelationsResponse newMemberRelationsResponse = new MemberRelationsResponse();

            // Now start coping the values over form the dimHierDetails into the returned
            // MemberRelationsResponse.
            int[] temp = dimHierDetails.mbrIds;
            if (temp != null)
            {
                // The count is taken from the returned id list whether or not the ids themselves
                // are sent.
                newMemberRelationsResponse.descendentCount = temp.Length;

                // When counts only are requested, only bother with counts.
                if (!memberRelationsRequest.countOnly)
                {
                    // This is suspected to be wrong, however its actually quite
                    // consistent with subsequent use of this array.
                    newMemberRelationsResponse.compressedDescendentIds =
                    Extensions.compress<int>(temp, 1, false, null);
                }
            }

            HierarchyMemberRelationsResponse hierarchyMemberRelationsResponse = new HierarchyMemberRelationsResponse();
            hierarchyMemberRelationsResponse.memberRelations = new MemberRelationsResponse[1];
            hierarchyMemberRelationsResponse.memberRelations[0] = newMemberRelationsResponse;

            return new HierarchyMemberRelationsResponse[] { hierarchyMemberRelationsResponse };
        }

        /**
        * Method findMemberIds. Not supported offline.
        */
        public findMemberIdsResponse findMemberIds(findMemberIdsRequest findMemberIdsRequest)
        {
            throw new Exception("Offline implementation of " +
                "findMemberIds not supported.");
        }

        /**
             * Unique hierarchy member property values are not supported offline.
             */
        public string[] getUniqueHierarchyMemberPropertyValues(getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest)
        {
            throw new Exception("Offline implementation of " +
                "getUniqueHierarchyMemberPropertyValues not supported.");
        }

        /** Retreive a tuple crossref for determining metadata access permissions about cube cell */
        public getCellMetadataResponse getCellMetadata(getCellMetadataRequest getCellMetadataRequest)
        {
            int vcid = getCellMetadataRequest.dataProtectionQuery.vcubeId;

            CubeCrossingIdsMetadataInfoBundle[] cubeCrossingIdsMetadataInfoBundle = _offlineInterface.getOfflineData().getCrossingMetadataInfo();

            SliceDescriptor sliceDescriptor = getCellMetadataRequest.sliceDescriptor;

            getCellMetadataResponse results = new getCellMetadataResponse()
            {
                response = CellMetadataResponseBuilder.getCellMetadataResponse(_offlineInterface, cubeCrossingIdsMetadataInfoBundle, sliceDescriptor, vcid),
            };

            return results;
        }


        /** Return all the CellProtectionsRules */
        public CellProtectionRuleDTO[] getCellProtectionRules(getCellProtectionRulesRequest getCellProtectionRulesRequest)
        {
            throw new Exception("Offline implementation of " +
                "getCellProtectionRules not supported.");
        }

        /** Return all the CellProtectionsRules with InUse flagged */
        public CellProtectionRuleDTO[] getAllCellProtectionRules(getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest)
        {
            throw new Exception("Offline implementation of " +
                "getAllCellProtectionRules not supported.");
        }

        public getValidSliceResponse getValidSlice(getValidSliceRequest getValidSliceRequest)
        {
            throw new Exception("Offline implementation of " +
                "getValidSlice not supported.");
        }

        /** Method getRuleParticipationDimensionTypeIds
             * @return Gets all valid (IE WOT column dimension) hierarchies across all 
             *     rule participating dimensions. 
             */
        public string[] getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest)
        {
            return _offlineInterface.getOfflineData().getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest);
        }

        public getMembersFilteredByVisibilityRulesResponse getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest)
        {
            // NotImplementedException is thrown here, where the other unsupported calls throw a
            // plain Exception. A catch that filters on type sees the two differently.
            throw new NotImplementedException("Offline implementation of " +
                "getMembersFilteredByVisibilityRules not supported.");
        }
    }
}
