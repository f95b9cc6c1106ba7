/*
 * Answers per-cell protection questions for a table and moves protection data between the table
 * and the ODCS server. Each view-coordinate check maps the coordinate to a data chunk coordinate,
 * then to a query coordinate, and asks a ProtectionMap whether the cell is held, hidden, holdable,
 * or protected by a form, formset or model. Pending protected crossings are turned into cell
 * protection rule DTOs, merged with the rules already stored on the server for the cube and
 * formset, and saved, after which the pending collection is cleared. For offline use, cell
 * metadata is requested in slices of at most 500000 cells, with flat indices shifted to table-wide
 * positions. One metadata bundle is built for the plain table, or one for each set of substituted
 * slicer members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.View {
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Returns true only when the source is model, formset or form; every other ProtectedSource
        /// gives false. Without a map argument the table's own map is used. When bitsProvided is
        /// true the source comes from the bits and qcoord is ignored.
        /// </summary>
        protected virtual bool isFormFormsetOrCubeProtected(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
                                                            bool bitsProvided = false, int bits = 0)
        {
            if (protectionMap == null)
            {
                protectionMap = this.protectionMap;
            }

            ProtectionMap.ProtectedSource protectedSource;
            if (bitsProvided)
            {
                protectedSource = protectionMap.getProtectedSource(bits);
            }
            else
            {
                protectedSource = protectionMap.getProtectedSource(qcoord);
            }

            if (protectedSource == ProtectionMap.ProtectedSource.ProtectedModel ||
                protectedSource == ProtectionMap.ProtectedSource.ProtectedFormset ||
                protectedSource == ProtectionMap.ProtectedSource.ProtectedForm)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// True only when the cell's error code equals the security code; any other code, including
        /// no error, gives false.
        /// </summary>
        public bool isSecuredCell(ViewCoordinate vcoord)
        {
            return getCellErrorCode(vcoord) == Constants.CellErrorCodes.Security ? true : false;
        }
        /// <summary>
        /// Returns false when no protection map is loaded or the view coordinate falls outside the
        /// data chunk. Otherwise it defers to the query-coordinate overload, which reads the hidden
        /// flag from the table's map.
        /// </summary>
        public bool isReadProtectedCell(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                // The current data chunk is needed to translate the view coordinate, so this runs
                // only after data has been loaded into the table.
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }

                if (isReadProtectedCell(dcoord.toQueryCoordinate(this)))
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Called to determine whether specified cell can be held.
        /// </summary>
        /// <param name="qcoord">QueryCoordinate for which we want to determine holdability.</param>
        /// <param name="protectionMap">ProtectionMap to use. The table has a default map.</param>
        /// <param name="bitsProvided">If you already know the 32-bit protection information, use this.</param>
        /// <param name="bits">Used in cojunction with bitsProvided.</param>
        protected virtual bool isHoldableCell(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
                                              bool bitsProvided = false, int bits = 0)
        {
            if (protectionMap == null)
            {
                protectionMap = this.protectionMap;
            }

            if (bitsProvided)
            {
                return protectionMap.isHoldable(bits);
            }
            return protectionMap.isHoldable(qcoord);
        }
        /// <summary>
        /// Going by the code, this returns true when the cell is holdable under the table's map. It
        /// returns false when there is no map, the coordinate is outside the data chunk, or the map
        /// reports the cell as not holdable.
        /// </summary>
        public bool menuIsUnHoldableCell(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }

                QueryCoordinate qcoord = dcoord.toQueryCoordinate(this);
                if (!protectionMap.isHoldable(qcoord))
                {
                    return false;
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// This is stricter than menuIsUnHoldableCell. The cell must be holdable, and the checks
        /// below then reject it in this order: it is a protected cell, read protection applies at
        /// formset, model or table level, or it has a query result formula. Any one of these gives
        /// false.
        /// </summary>
        public bool menuIsHoldableCell(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }

                QueryCoordinate qcoord = dcoord.toQueryCoordinate(this);
                if (!protectionMap.isHoldable(qcoord))
                {
                    return false;
                }

                // Checked with the original view coordinate, because isProtectedCell takes view
                // coordinates rather than the query coordinate built above.
                if (isProtectedCell(vcoord))
                {
                    return false;
                }

                // Only formset, model and table read protection are tested here; cell-level hiding
                // is not part of this check.
                if (_protectionMap.isReadProtectedFormset(qcoord)
                    || _protectionMap.isReadProtectedModel(qcoord)
                    || _protectionMap.isReadProtectedTable(qcoord))
                {
                    return false;
                }

                if (hasQueryResultFormula(qcoord) == true)
                {
                    return false;
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Protection can be offered only when the query has no transform, a write-complete
        /// crossing exists for the cell, its writeability is one of three accepted values, and it
        /// is not form protected. Each failed condition returns false at once, in that order.
        /// </summary>
        public bool menuIsProtectableCell(ViewCoordinate vcoord)
        {
            Query query = getQuery();
            if (query.hasTransform)
            {
                return false;
            }

            TupleHM[] tuples = getWriteCompleteCrossing(vcoord, false); 
            if (tuples == null)
            {
                return false;
            }

            Model.Crossing crossing = new Model.Crossing(tuples, query);
            if (crossing == null)
            {
                return false;
            }

            Constants.MemberWriteability mw = getCellWriteability(vcoord);
            // Writeable, reference-dependent and aggregate-computed-allocation-dependent cells
            // pass this check. Every other writeability value returns false.
            if (mw != Constants.MemberWriteability.Writeable && mw != Constants.MemberWriteability.REFERENCE_DEPENDENT &&
                mw != Constants.MemberWriteability.AGGREGATE_COMPUTED_ALLOCATION_DEPENDENT)
            {
                return false;
            }

            if (isFormProtected(vcoord))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read protection here means the map's hidden flag. The map and bits fallback works the
        /// same way as in the other query-coordinate overloads.
        /// </summary>
        public virtual bool isReadProtectedCell(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
                                                bool bitsProvided = false, int bits = 0)
        {
            if (protectionMap == null)
            {
                protectionMap = this.protectionMap;
            }

            if (bitsProvided)
            {
                return protectionMap.isHidden(bits);
            }
            return protectionMap.isHidden(qcoord);
        }
        /// <summary>
        /// Tests form-level protection only. Formset or model protection alone leaves this false,
        /// unlike isFormFormsetOrCubeProtected.
        /// </summary>
        public bool isFormProtected(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }

                QueryCoordinate qcoord = dcoord.toQueryCoordinate(this);
                
                if (protectionMap.isProtectedForm(qcoord))
                {
                    return true;
                }

                }
            return false;
        }
        /// <summary>
        /// The view-coordinate form of isFormHeld. It gives false when no map is loaded or the
        /// coordinate is outside the data chunk.
        /// </summary>
        public bool isFormHeld(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }

                QueryCoordinate qcoord = dcoord.toQueryCoordinate(this);
                if (protectionMap.isHeldForm(qcoord))
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Uses the held-form flag from the bits when bitsProvided is true, otherwise from the
        /// coordinate, taken from the given map or else the table's own map.
        /// </summary>
        protected virtual bool isFormHeld(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
                                          bool bitsProvided = false, int bits = 0)
        {
            if (protectionMap == null)
            {
                protectionMap = this.protectionMap;
            }

            if (bitsProvided)
            {
                return protectionMap.isHeldForm(bits);
            }
            return protectionMap.isHeldForm(qcoord);
        }
        /// <summary>
        /// Same fallback rules as isFormHeld, applied to the formset-level held flag.
        /// </summary>
        protected virtual bool isFormsetHeld(QueryCoordinate qcoord, ProtectionMap protectionMap = null,
                                             bool bitsProvided = false, int bits = 0)
        {
            if (protectionMap == null)
            {
                protectionMap = this.protectionMap;
            }

            if (bitsProvided)
            {
                return protectionMap.isHeldFormset(bits);
            }
            return protectionMap.isHeldFormset(qcoord);
        }
        /// <summary>
        /// Formset-level counterpart of isFormHeld(ViewCoordinate), with the same false results for
        /// a missing map or an invalid coordinate.
        /// </summary>
        public bool isFormsetHeld(ViewCoordinate vcoord)
        {
            if (_protectionMap != null)
            {
                var dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
                DataChunkCoordinate dcoord = vcoord.toDataChunkCoordinate(dataChunk);
                if (!dcoord.isValid())
                {
                    return false;
                }
                var qcoord = dcoord.toQueryCoordinate(this);
                if (protectionMap.isHeldFormset(qcoord))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Converts the protected crossings collection to cell protection rules. Saves them to the server.
        /// </summary>
        private void convertProtectedCrossings(Query q)
        {
            // Conversion runs only with pending crossings and a server whose product state equals
            // the constant tested below. In every other case protectedCrossings is left unchanged.
            if (protectedCrossings.Count > 0)
            {
                Model.ServerProviderInterface server = book.serverProvider;
                if (server != null && server.getProductState() == Constants.ExtensionsState.VIEWER_WEB_GARRETRA && book != null && book.serverProvider != null)
                {
                    Model.TargetProviderInterface tpi = book.serverProvider.getTPI();
                    if (tpi == null)
                    {
                        // Without a target provider there is no formset id, so the method leaves
                        // without saving and without clearing the pending crossings.
                        return;
                    }

                    int vcubeId = new VCubeDTO().ID = q.cube.Id;
                    int formSetId = tpi.getFormSetId();
                    // The same formset id, invalid form id and all-protection mask are used both
                    // to read the existing rules and in the save call below, so the rules read are
                    // the ones the save addresses.
                    int maskInt = Constants.CELL_PROTECTION_ALL;

                    // First get the existing rules from this cube and formsetid.

                    getCellProtectionRulesRequest getRulesRequest = new getCellProtectionRulesRequest();
                    getRulesRequest.vcubeId = q.cube.Id;
                    getRulesRequest.formSetId = formSetId;
                    getRulesRequest.formId = Constants.invalidFormID;
                    getRulesRequest.ruleMask = maskInt;

                    CellProtectionRuleDTO[] odcsRules = server.getODCS().getCellProtectionRules(getRulesRequest);
                    List<CellProtectionRuleDTO> alreadyExistentCprDTO = null;
                    // When the server returns no rules, alreadyExistentCprDTO stays null. The
                    // duplicate check is then skipped and only newly built rules are saved.
                    if (odcsRules != null && odcsRules.Length != 0)
                    {
                        alreadyExistentCprDTO = new List<CellProtectionRuleDTO>();
                        foreach (CellProtectionRuleDTO curr in odcsRules)
                        {
                                alreadyExistentCprDTO.Add(curr);
                            }
                        }

                    List<CellProtectionRuleDTO> cprRules = new List<CellProtectionRuleDTO>();
                    foreach (Model.Crossing currCrossing in protectedCrossings)
                    {
                        // The crossing is munged before its tuples are read, so both the built
                        // selectors and the duplicate check use the munged members.
                        Model.Crossing mungedCrossing = mungeCrossingToEliminateEquivalents(currCrossing);
                        TupleHM[] tupHMs = mungedCrossing.getTuples(q);
                        // A crossing that cannot be resolved into tuples is skipped, and the
                        // remaining crossings are still converted. Rules built are saved, and the
                        // collection is still cleared.
                        if (tupHMs == null)
                        {
                            continue;
                        }
                        Global.DebugMessage("Converting cell protection rule with crossing: " + mungedCrossing, Global.DebugMessageLevel.Info);

                        // Get the dims
                        List<DimTypeMemberSelectorDTO> dtmslect = new List<DimTypeMemberSelectorDTO>();

                        CellProtectionRuleDTO cprdto = new CellProtectionRuleDTO();
                        // The rule's vcubeId is the query cube id.
                        cprdto.vcubeId = vcubeId;
                        // Every new rule gets the same fixed protect and rule type values, and
                        // targetObjectId 0.
                        cprdto.protectType = 1;
                        cprdto.ruleType = 0;

                        // One selector per tuple, in tuple order, each naming exactly one member
                        // by id in the tuple's dimension type.
                        DimTypeMemberSelectorDTO[] dtmss = new DimTypeMemberSelectorDTO[tupHMs.Length];
                        int dimIndex = 0;
                        foreach (TupleHM tupHM in tupHMs)
                        {
                            DimTypeMemberSelectorDTO dtmsone = new DimTypeMemberSelectorDTO();
                            DimensionDTO dimTypeDTO = new DimensionDTO();
                            dimTypeDTO.ID = tupHM.hierarchy.dimensionTypeId;
                            dtmsone.dimensionTypeId = dimTypeDTO.ID;
                            MemberID[] memID = new MemberID[1];
                            memID[0] = new MemberID();
                            memID[0].id = tupHM.member.Id;
                            dtmsone.memberIds = memID;

                            // Always use specific member selection rule
                            dtmsone.memberSelectionRule = new byte[1] { 9 };

                            dtmss[dimIndex] = dtmsone;
                            dimIndex++;
                        }
                        cprdto.targetObjectId = 0;
                        cprdto.dimTypeMemberSelectors = dtmss;

                        // If there is already an rule that matches this one in the server
                        // with regard to vcubeId, formsetId, formid, tupHMs then do not re-put 
                        // it into the server.
                        CellProtectionRuleDTO cprFound = null;
                        if (alreadyExistentCprDTO != null)
                        {
                            // Duplicates are checked only against rules read from the server.
                            // Rules added to cprRules earlier in this loop are not compared.
                            cprFound = findCellProtectionRule(alreadyExistentCprDTO, q.cube.Id, tupHMs, Constants.CELL_PROTECTION_ALL);
                        }

                        if (cprFound == null)
                        {
                            cprRules.Add(cprdto);
                        }
                    }
                    // Server rules are appended after the new ones, so the list handed to
                    // setCellProtectionRules holds both the earlier rules and the additions.
                    if (alreadyExistentCprDTO != null)
                    {
                        foreach (CellProtectionRuleDTO cpr in alreadyExistentCprDTO)
                        {
                            cprRules.Add(cpr);
                        }
                    }

                    // We no longer want to maintain the protected crossings collection because we have 
                    // converted them all to ODCS CellProtectionRules on the client. Therefore we must clear
                    // this collection.
                    int cubeID = q.cube.Id;
                    CellMetadataHandler.setCellProtectionRules(cprRules, server, cubeID, formSetId, Constants.invalidFormID, maskInt, book);
                    // Cleared only after the save call returns. If that call throws, the crossings
                    // stay pending.
                    protectedCrossings.Clear();
                }
            }
        }
        /// <summary>
        /// Returns the first rule in cprExist that matches the cube id and the crossing, and whose
        /// level includes odcsBitToFind; otherwise null, and always null when book is null. A rule
        /// matches when its selector count equals the tuple count and each selector's dimension
        /// appears among the tuples with that tuple's member in the selector's member set. Example:
        /// selectors dimA {5,7} and dimB {3} match tuples (dimA 7, dimB 3), but not (dimA 7, dimB
        /// 4).
        /// </summary>
        public CellProtectionRuleDTO findCellProtectionRule(List<CellProtectionRuleDTO> cprExist, int vcubeId, TupleHM[] tupHM, int odcsBitToFind)
        {
            if (book == null)
            {
                return null;
            }
            // When the searched bit links parents and virtual children, virtual member ids on both
            // sides are replaced by their parent ids before comparing. A rule on a parent then
            // matches a crossing on its virtual child.
            bool parentAndVCLinked = CellMetadataHandler.areParentAndVCLinked(odcsBitToFind);
            foreach (CellProtectionRuleDTO currCpr in cprExist)
            {
                if (currCpr.vcubeId == vcubeId && tupHM.Length == currCpr.dimTypeMemberSelectors.Length)
                {
                    bool matchFoundForCpr = true;
                    foreach (DimTypeMemberSelectorDTO tcpr in currCpr.dimTypeMemberSelectors)
                    {
                        int tcpr_dtmdto_dimensionTypeId = tcpr.dimensionTypeId;
                        // A selector with no member ids can never match, so the whole rule is
                        // rejected.
                        if ( tcpr.memberIds == null || tcpr.memberIds.Length == 0)
                        {
                            matchFoundForCpr = false;
                            break;
                        }

                        // Duplicate ids, including two virtual children that share a parent,
                        // collapse into one entry of the set.
                        HashSet<int> tcprMemberIdSet = new HashSet<int>();
                        foreach (MemberID memIDDTO in tcpr.memberIds)
                        {
                            int mIdDTO = memIDDTO.id;
                            if (parentAndVCLinked && Member.isVirtual(mIdDTO))
                            {
                                mIdDTO = Member.getVCParentID(mIdDTO);
                            }

                            if (!tcprMemberIdSet.Contains(mIdDTO))
                            {
                                tcprMemberIdSet.Add(mIdDTO);
                            }
                        }

                        bool tcprDimFoundInRule = false;
                        bool crossDimMatched = false;
                        // Only the first tuple with the selector's dimension is compared. The loop
                        // breaks whether or not its member is in the set.
                        foreach (TupleHM currTup in tupHM)
                        {
                            if (tcpr_dtmdto_dimensionTypeId == currTup.hierarchy.dimensionTypeId)
                            {
                                tcprDimFoundInRule = true;
                                int crossMemberId = currTup.member.Id;
                                if (parentAndVCLinked && Member.isVirtual(crossMemberId))
                                {
                                    crossMemberId = Member.getVCParentID(crossMemberId);
                                }
                                if (!tcprMemberIdSet.Contains(crossMemberId))
                                {
                                    break;
                                }
                                else
                                {
                                    crossDimMatched = true;
                                    break;
                                }
                            }
                        }

                        // A selector whose dimension is missing from the tuples, or whose tuple
                        // member is not in the set, ends the scan of this rule as a non-match.
                        if (!tcprDimFoundInRule)
                        {
                            matchFoundForCpr = false;
                            break;
                        }
                        else if(tcprDimFoundInRule && !crossDimMatched)
                        {
                            matchFoundForCpr = false;
                            break;
                        }
                    }
                    if (matchFoundForCpr)
                    {
                        // A rule that matches the crossing but lacks the searched bit in its level
                        // is passed over, and the search goes on to the next rule.
                        if (CommonUtils.optionSet(currCpr.level, odcsBitToFind))
                        {
                            return currCpr;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Makes no change and reports false in this class; as the method is virtual, derived
        /// tables can replace it.
        /// </summary>
        public virtual bool updateSlicersBasedOnVisibility(
            Dictionary<int, QueryChunkMember> qcmDict = null)
        {
            return false;
        }

        /// <summary>
        /// Splits the slice into pieces of at most 500000 cells and requests metadata for each.
        /// Every returned flat index is shifted by the sizes of the preceding pieces. Example: with
        /// pieces of 500000 and 200000 cells, index 10 from the second piece is stored as 500010.
        /// An empty piece is skipped when there are several pieces, but a single empty piece
        /// returns null.
        /// </summary>
        private CellMetadataResponse getCellMetadataInChunks( ODCSWebServiceInterface serviceInterface, int maskInt, DataProtectionQuery dataProtectionQuery, SliceDescriptor sliceDescriptorLarge )
        {
            int slicerSize = getSliceSize(sliceDescriptorLarge);
            List<int> flatIndices = new List<int>(slicerSize);
            List<int> protectionBits = new List<int>(slicerSize);

            int chunkSize = 500000;
            SliceDescriptor[] sdArray = carveUpSliceDescriptor(sliceDescriptorLarge, chunkSize);
            int chunkSizeOffset = 0;
            foreach( SliceDescriptor sdone in sdArray)
            {
                // Each piece's request is timed separately, and the timing is shown at the error
                // debug level.
                PerfTimer observeDC = new PerfTimer("Table " + name + " spent {0} seconds in getCellMetadata.");
                observeDC.start();
                getCellMetadataRequest cmreq = new getCellMetadataRequest();
                cmreq.queryOptions = maskInt;
                cmreq.dataProtectionQuery = dataProtectionQuery;
                cmreq.sliceDescriptor = sdone;
                CellMetadataResponse cmresp = serviceInterface.getCellMetadata(cmreq).response;
                observeDC.end();
                observeDC.display(Global.DebugMessageLevel.Error);
                // If every one of several pieces comes back empty, the method still returns a
                // response object, with empty arrays instead of null.
                if (cmresp == null || cmresp.flatIndices == null || ( cmresp.flatIndices.Length == 0) )
                {
                    if (sdArray.Length > 1)
                    {
                        chunkSizeOffset += getSliceSize(sdone);
                        continue;
                    }
                    else
                    {
                        return null;
                    }
                }
                // protectionBits is read at the same index as flatIndices, so the two result lists
                // stay paired position by position.
                for (int i=0; i < cmresp.flatIndices.Length; i++ )
                {
                    flatIndices.Add(chunkSizeOffset + cmresp.flatIndices[i]);
                    protectionBits.Add(cmresp.protectionBits[i]);
                }
                // The offset grows by the piece's size, not by the number of results returned, so
                // later indices stay aligned to cell positions.
                chunkSizeOffset += getSliceSize(sdone);
            }
            CellMetadataResponse combo = new CellMetadataResponse();
            combo.flatIndices = flatIndices.ToArray();
            combo.protectionBits = protectionBits.ToArray();
            return combo;
        }

        /// <summary>
        /// Base selectors come from createDTMS. Without slicer member lists, one metadata request
        /// over the table's own slice gives a single bundle. Otherwise each list yielded by the
        /// MultipleListCollection is substituted into the slicers, fetched, and bundled with the
        /// base selectors plus that list's selectors. Null bundles are not added to cubeBundleL.
        /// </summary>
        public void goOfflineGetCellMetadata(ArrayList omiAL, List<CubeCrossingIdsMetadataInfoBundle> cubeBundleL)
        {
            ODCSWebServiceInterface serviceInterface = book.serverProvider.getODCS();
            DataProtectionInfo dpi = getProtectionInformation();
            Model.Query q = getQuery();
            List<List<DimTypeMemberSelectorDTO>> slicersWithMembersL;
            DimTypeMemberSelectorDTO[] dtmss = createDTMS(q, omiAL, out slicersWithMembersL);
            CubeCrossingIdsMetadataInfoBundle cubeBundle = null;
            CellMetadataResponse combo;
            if ( slicersWithMembersL.Count <= 0 )
            {
                SliceDescriptor sDesc = getSliceDescriptor();
                combo = getCellMetadataInChunks(serviceInterface, dpi.bitMask, dpi.convertToODCSDPQ(), sDesc);
                cubeBundle = createMetaDataBundle(combo, q.cube.Id, dtmss, cubeBundle);

                if (cubeBundle != null)
                {
                    cubeBundleL.Add(cubeBundle);
                }

                return;
            }

            MultipleListCollection<DimTypeMemberSelectorDTO> mlc = new MultipleListCollection<DimTypeMemberSelectorDTO>(slicersWithMembersL);
            foreach (List<DimTypeMemberSelectorDTO> dtmsList in mlc)
            {
                var sDesc = getSliceDescriptorWithSubsititutions( dtmsList );
                combo = getCellMetadataInChunks(serviceInterface, dpi.bitMask, dpi.convertToODCSDPQ(), sDesc);
                // The base array is copied into a new list, so the slicer selectors of one
                // combination do not carry over to the next.
                List<DimTypeMemberSelectorDTO> dtmsList2 = new List<DimTypeMemberSelectorDTO>(dtmss);
                foreach (DimTypeMemberSelectorDTO selector in dtmsList)
                {
                    dtmsList2.Add(selector);
                }

                // Passing null rather than the previous bundle gives each combination a bundle of
                // its own.
                cubeBundle = createMetaDataBundle(combo, q.cube.Id, dtmsList2.ToArray(), null);
                if (cubeBundle != null)
                {
                    cubeBundleL.Add(cubeBundle);
                }
            }
        }
        /// <summary>
        /// Starts from a fresh slice descriptor each call and reads the crossing at query
        /// coordinate (0,0). For each selector, the first crossing tuple with the same dimension
        /// type is replaced by the selector's first member. Selectors whose dimension is absent
        /// from the crossing, or whose member is not found, leave the descriptor unchanged.
        /// </summary>
        private SliceDescriptor getSliceDescriptorWithSubsititutions( List<DimTypeMemberSelectorDTO> dtmsList )
        {
            Model.QueryCoordinate qcoord = new Model.QueryCoordinate(0, 0);
            Model.TupleHM[] crossingTuples = getQuery().getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false);
            SliceDescriptor sDesc = getSliceDescriptor();
            foreach( var dtmsOne in dtmsList )
            {
                int dimensionTypeId = dtmsOne.dimensionTypeId;
                int idxOfOne = 0;
                Model.TupleHM newCrossing = null;
                foreach (Model.TupleHM x in crossingTuples)
                {
                    if (x.hierarchy.dimensionTypeId == dimensionTypeId)
                    {
                        // Only the first member of each selector is substituted. It is looked up in
                        // the cube's hierarchy, as the crossing's display hierarchy holds only this
                        // table's members. If that member is not in the hierarchy, this dimension
                        // is left unchanged.
                        Model.Member sub = getQuery().cube.getHierarchyByDimensionType(dimensionTypeId).getMember(dtmsOne.memberIds[0].id);
                        if (sub == null)
                        {
                            break;
                        }
                        newCrossing = new TupleHM(sub, x.hierarchy, "");
                        break;
                    }
                    idxOfOne++;
                }
                if (newCrossing != null)
                {
                    // Substitutions are written into the local crossing copy and into the slicer
                    // axis of the slice descriptor returned below.
                    crossingTuples[idxOfOne] = newCrossing;
                    // The slicer slot is found by the dimension type's position in dimTypeIds. It
                    // receives a compressed one-element array holding the substituted member id.
                    sDesc.slicers.compressedMemberIds[Array.IndexOf(sDesc.slicers.dimTypeIds, dimensionTypeId)] = new int[] { newCrossing.member.Id }.compress();
                }
            }

            return sDesc;
        }

        /// <summary>
        /// Builds selectors for dimensions fixed in the crossing at data chunk (0,0). Rows and
        /// columns go through getDTMSForChunk first, then non-client slicer dimensions are recorded
        /// in dimIds, then each crossing tuple whose dimension is still unrecorded gets a
        /// single-member selector. The slicer chunk is handled last, with true passed for its flag.
        /// </summary>
        private DimTypeMemberSelectorDTO[] createDTMS(Model.Query query, ArrayList omiAL, out List<List<DimTypeMemberSelectorDTO>> slicersWithMembersL)
        {
            DataChunkCoordinate dcoord = new DataChunkCoordinate(0, 0);
            slicersWithMembersL = new List<List<DimTypeMemberSelectorDTO>>();
            Model.Crossing crossing = new Model.Crossing(query.getCrossing(dcoord.toQueryCoordinate(this), Constants.CrossingQueryMode.ReadComplete, false), query);
            crossing = mungeCrossingToEliminateEquivalents(crossing);
            Model.TupleHM[] tuples = crossing.getTuples(query);
            int currencyDimTypeId = query.cube.getCurrencyHierarchy().dimensionTypeId;
            int frequencyDimTypeId = query.cube.getFrequencyHierarchy().dimensionTypeId;
            int sourceDimTypeId = query.cube.getSourceHierarchy().dimensionTypeId;
            List<DimTypeMemberSelectorDTO> dtmsList = new List<DimTypeMemberSelectorDTO>();
            List<int> dimIds = new List<int>();

            Model.QueryChunk qChunk = query.rowQueryChunk;
            getDTMSForChunk(query, omiAL, currencyDimTypeId, frequencyDimTypeId, sourceDimTypeId, dtmsList, dimIds, qChunk, false, slicersWithMembersL);

            qChunk = query.columnQueryChunk;
            getDTMSForChunk(query, omiAL, currencyDimTypeId, frequencyDimTypeId, sourceDimTypeId, dtmsList, dimIds, qChunk, false, slicersWithMembersL);

            // Slicer dimensions are recorded before the tuple loop so their crossing tuples
            // produce no selector there. Currency, frequency and source slicer dimensions are not
            // recorded here.
            if (query.hasSlicers)
            {
                for (int i = 0; i < query.slicerQueryChunk.hierarchies.Length; i++)
                {
                    Model.QueryHierarchy qHier = query.slicerQueryChunk.hierarchies[i];
                    // Client hierarchies have no dimension type to record and are skipped.
                    if (!qHier.clientHierarchy)
                    {
                        Model.Hierarchy mHier = qHier.getMetaDataHierarchy(_query.cube, _query);
                        int dimensionTypeId = mHier.dimensionTypeId;
                        if (dimensionTypeId != currencyDimTypeId && dimensionTypeId != frequencyDimTypeId && dimensionTypeId != sourceDimTypeId)
                        {
                            dimIds.Add(mHier.dimensionTypeId);
                        }
                    }
                }
            }

            foreach (Model.TupleHM tHM in tuples)
            {
                int cubeHierDimTypeId = tHM.hierarchy.dimensionTypeId;
                if (!dimIds.Contains(cubeHierDimTypeId))
                {
                    DimTypeMemberSelectorDTO someStuff = new DimTypeMemberSelectorDTO();
                    someStuff.memberSelectionRule = new byte[1] { 9 };
                    MemberID[] memberIds = new MemberID[1];
                    MemberID memberId = new MemberID();
                    memberId.id = tHM.member.Id;
                    // A negative member id is marked as a virtual child in the DTO.
                    if (memberId.id < 0)
                    {
                        memberId.virtualChild = true;
                    }
                    memberIds[0] = memberId;
                    someStuff.memberIds = memberIds;
                    DimensionDTO tempDimDTO = new DimensionDTO();
                    tempDimDTO.ID = cubeHierDimTypeId;
                    someStuff.dimensionTypeId = tHM.hierarchy.dimensionTypeId;
                    // Recording the dimension here means a second tuple of the same dimension type
                    // gets no extra selector.
                    dimIds.Add(tHM.hierarchy.dimensionTypeId);

                    dtmsList.Add(someStuff);
                }
            }

            if (query.hasSlicers)
            {
                qChunk = query.slicerQueryChunk;
                getDTMSForChunk(query, omiAL, currencyDimTypeId, frequencyDimTypeId, sourceDimTypeId, dtmsList, dimIds, qChunk, true, slicersWithMembersL);
            }

            return dtmsList.ToArray();
        }
    }
}
