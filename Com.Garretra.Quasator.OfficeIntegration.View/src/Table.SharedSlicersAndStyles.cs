using System;
using System.Collections;
using System.Resources;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View {
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface {

        #region methods

        /// <summary>
        /// Appends one selector per kept hierarchy of queryChunk to dimTypeMemSelL, or for a
        /// multi-member slicer a group of single-member selectors to slicersWithMembersL, and
        /// records each kept hierarchy's dimension type in dimTypesOnTable. The three lists are
        /// filled in place, so the caller owns them and must pass non-null lists.
        /// </summary>
        private void getDTMSForChunk(Query query,
            ArrayList omiAL,
            int chi, int fhi, int shi,
            List<DimTypeMemberSelectorDTO> dimTypeMemSelL,
            List<int> dimTypesOnTable,
            QueryChunk queryChunk,
            Boolean slicer,
            List<List<DimTypeMemberSelectorDTO>> slicersWithMembersL)
        {
            // The index i is passed on to createDimTypeMemberSelector, which uses it to find the
            // same hierarchy again and its queried members.
            for (int i = 0, len = queryChunk.hierarchies.Length; i < len; i++)
            {
                QueryHierarchy qh = queryChunk.hierarchies[i];
                Hierarchy h = qh.getMetaDataHierarchy(query.cube, query);
                // Hierarchies whose dimension type equals chi, fhi or shi are skipped entirely, so
                // they add nothing to any of the output lists.
                if (h.dimensionTypeId != chi && h.dimensionTypeId != fhi && h.dimensionTypeId != shi)
                {
                    // Client hierarchies are skipped as well, so neither a selector nor a
                    // dimension type is recorded for them.
                    if (!qh.clientHierarchy)
                    {
                        int dimTypeId = h.dimensionTypeId;           

                        // For a slicer this may hold members taken from offline cube info rather
                        // than the queried members; see createDimTypeMemberSelector.
                        DimTypeMemberSelectorDTO qhDtms = createDimTypeMemberSelector(query, queryChunk, omiAL, i, slicer);

                        if (slicer)
                        {
                            // Only slicer selectors with two or more members are split; a
                            // single-member slicer selector goes straight into dimTypeMemSelL with
                            // the non-slicer ones.
                            if (qhDtms.memberIds.Length > 1)
                            {
                                /* Separate single shared slicers out into their own sets.
                                 * Because 1 shared slicer can impact more then 1 dimension, sometimes that slicer selects more then 1 member.
                                 * It is not correct to put the multi-member slicers in with the single member slicers, because then cell values
                                 * that should be protected start getting some values.
                                 */
                                List<DimTypeMemberSelectorDTO> dtmsL = new List<DimTypeMemberSelectorDTO>(qhDtms.memberIds.Length);
                                // Example: a slicer selector with members [a, b, c] becomes three
                                // selectors holding [a], [b] and [c], each copying the other
                                // fields of the original, and the three are added as one group.
                                foreach (MemberID mi in qhDtms.memberIds)
                                {
                                    DimTypeMemberSelectorDTO dtms = new DimTypeMemberSelectorDTO();
                                    dtms.cellProtectionRuleId = qhDtms.cellProtectionRuleId;
                                    dtms.dimensionTypeId = qhDtms.dimensionTypeId;
                                    dtms.id = qhDtms.id;
                                    dtms.memberIds = new MemberID[1];
                                    dtms.memberIds[0] = mi;
                                    dtms.memberSelectionRule = qhDtms.memberSelectionRule;
                                    dtmsL.Add(dtms);
                                }
                                // Each multi-member slicer becomes its own inner list, so
                                // slicersWithMembersL holds one entry per such slicer, in
                                // hierarchy order.
                                slicersWithMembersL.Add(dtmsL);
                            } else
                            {
                                dimTypeMemSelL.Add(qhDtms);
                            }
                        } else
                        {
                            dimTypeMemSelL.Add(qhDtms);
                        }
                        // Reached for every kept hierarchy whichever list its selector went into,
                        // so dimTypesOnTable counts split slicers once, not once per member.
                        dimTypesOnTable.Add(dimTypeId);

                    }
                }
            }
        }

        /// <summary>
        /// Builds one selector for the hierarchy at hierIndex: its dimension type, one MemberID per
        /// member, and a selection-rule byte per member. For slicers, a matching offline dimension
        /// member list with more than one member replaces the queried members.
        /// </summary>
        private DimTypeMemberSelectorDTO createDimTypeMemberSelector(
            Query query,
            QueryChunk queryChunk,
            ArrayList omiAL,
            int hierIndex,
            Boolean isSlicer)
        {
            DimTypeMemberSelectorDTO ret = new DimTypeMemberSelectorDTO();
            int dimensionTypeId = queryChunk.hierarchies[hierIndex].getMetaDataHierarchy(query.cube, query).dimensionTypeId;
            DimensionDTO dtDTO = new DimensionDTO();
            dtDTO.ID = dimensionTypeId;
            ret.dimensionTypeId = dtDTO.ID;

            Member[] members = queryChunk.getQueriedHierarchyMembers(hierIndex);

            // Stays null unless the slicer branch below finds an offline match; its nullness picks
            // which source the member IDs come from.
            int[] sharedSlicerMemSel = null; //this is needed when going offline and there are shared slicers

            //start shared slicers
            if (isSlicer) {
                // omiAL is only read in the slicer branch, so non-slicer calls never look at it.
                foreach (Book.OfflineCubeMetaInfo offCubeInfo in omiAL) {
                    /* At this point, we have to be offline, so using nodes and not node codes is fine */
			        if(offCubeInfo.CubeObj.Id == query.cube.Id) {
                        foreach (Book.OfflineDimMemberInfo dm in offCubeInfo.DimMemAL) {
					        // Only lists with two or more members count; if several entries match
					        // the cube and dimension type, the last one wins because each match
					        // overwrites the array.
					        if(dm.DimTypeId == dimensionTypeId && dm.Members.Count > 1) {
						        sharedSlicerMemSel = new int[dm.Members.Count];
						        for(int i = 0; i < dm.Members.Count; i++) {
						            sharedSlicerMemSel[i] = dm.Members[i];
						        }
					        }
                        }
                    }
                }
            }
            //end shared slicers

            MemberID[] memberId = new MemberID[members.Length];
            byte[] memberSelectionRule = new byte[members.Length];

            // Both arrays are resized to the shared slicer member count so every later loop runs
            // over the same length as the chosen member source.
            if (sharedSlicerMemSel != null) {
                memberId = new MemberID[sharedSlicerMemSel.Length];
                memberSelectionRule = new byte[sharedSlicerMemSel.Length];
            }

            // Each member gets the same rule byte; the array length always equals the number of
            // member IDs built below.
            for (int i = 0; i < memberSelectionRule.Length; i++) {
                memberSelectionRule[i] = 9;
            }

            ret.memberSelectionRule = memberSelectionRule;

            // Example: offline members [4, -7] give two MemberIDs with ids 4 and -7, and only the
            // second is marked as a virtual child.
            if (sharedSlicerMemSel != null) { //shared slicer overrides
                for (int i = 0; i < sharedSlicerMemSel.Length; i++) {
                    MemberID mettaDataHierarchy = new MemberID();
                    mettaDataHierarchy.id = sharedSlicerMemSel[i];
                    // A negative id marks a virtual child; the same rule is used for the queried
                    // members below.
                    if (mettaDataHierarchy.id < 0) {
	  			        mettaDataHierarchy.virtualChild = true;
				    }
				    memberId[i] = mettaDataHierarchy;
		        }
            } else {
                // Without a shared slicer override, member IDs come from the members the query
                // chunk holds for this hierarchy, in their queried order.
                for (int i = 0; i < members.Length; i++) {
                    Member member = members[i];
                    MemberID metaDataHierarchy = new MemberID();
                    metaDataHierarchy.id = member.Id;
                    member.isServer();
			        if (metaDataHierarchy.id < 0) {
				        metaDataHierarchy.virtualChild = true;
			        }
                    memberId[i] = metaDataHierarchy;
                }
            }

            ret.memberIds = memberId;

            return ret;
        }

        /// <summary>
        /// Turns a metadata response into one protection bundle per returned crossing and appends
        /// them to cubeBundle, creating the bundle when null. Returns null without touching
        /// cubeBundle when the response is null, either array is null or empty, or the two array
        /// lengths differ.
        /// </summary>
        private CubeCrossingIdsMetadataInfoBundle createMetaDataBundle(CellMetadataResponse cmdr, int cubeId, DimTypeMemberSelectorDTO[] dtmsA, CubeCrossingIdsMetadataInfoBundle cubeBundle) {

            if (cmdr == null) {
                return null;
            }
            // A null array in either field would fail in the loop below, so both are checked
            // before any work is done.
            if (cmdr.flatIndices == null || cmdr.protectionBits == null) {
                return null;
            }
            if (cmdr.flatIndices.Length == 0) {
                return null;
            }
            // Flat indices and protection bits are paired by position, so unequal lengths leave
            // the response unusable and only a warning is logged.
            if (cmdr.protectionBits.Length != cmdr.flatIndices.Length) {
                Global.DebugMessage("When going offline, the flat indices length is not == protection bits length", Global.DebugMessageLevel.Warn);
                return null;
            }

            List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle> crossingIdMetaDataL = null;
            // A fresh bundle is built around a new list; the following line reads the list back
            // from the bundle, so existing and new bundles are handled the same way.
            if (cubeBundle == null) {
                crossingIdMetaDataL = new List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>();
                cubeBundle = new CubeCrossingIdsMetadataInfoBundle(cubeId, crossingIdMetaDataL);
                cubeBundle.addBundle(crossingIdMetaDataL);
            }
            crossingIdMetaDataL = cubeBundle.crossingIdMetaDataL;

            // create table of dimTypeIds, varMemberIds
            int[] memLengthA = new int[dtmsA.Length];
            int[] dimTypeIdA = new int[dtmsA.Length];
            // memLengthA holds each selector's member count and dimTypeIdA its dimension type,
            // both in dtmsA order, which is the order the index decomposition below relies on.
            for (int i = 0; i < dtmsA.Length; i++) {
                memLengthA[i] = dtmsA[i].memberIds.Length;
                dimTypeIdA[i] = dtmsA[i].dimensionTypeId;
            }

            // populate an array that corresponds to flat index
			int[] multipliers = CommonUtils.getMultipliers(memLengthA);

            

            // Reused for every crossing; getCubeIndices fills it in place with one member position
            // per selector.
            int[] membersIdA = new int[multipliers.Length];

	        // Each flat index is split into per-selector positions, which are then mapped to
	        // member IDs through dtmsA[m].memberIds.
	        for(int i = 0; i < cmdr.flatIndices.Length; i++) {
	            CommonUtils.getCubeIndices(cmdr.flatIndices[i], multipliers, membersIdA);
                int[] varMbrIdA = new int[membersIdA.Length];
                for (int m = 0; m < membersIdA.Length; m++) {
                    varMbrIdA[m] = dtmsA[m].memberIds[membersIdA[m]].id;
                }
                // The lengths were checked equal above, so each crossing takes its protection bit
                // from the same position as its flat index.
                int protection = 1;
                if (cmdr.protectionBits.Length > i) {
                    protection = cmdr.protectionBits[i];
                }
                /* Lists the dimension type IDs and members IDs per crossing, for protection only. */
                CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle bundle = new CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle(
						dimTypeIdA,
						varMbrIdA,
						protection);
                // The same dimTypeIdA array is shared by every bundle created here, while each
                // bundle gets its own varMbrIdA.
                crossingIdMetaDataL.Add(bundle);
	        }



            return cubeBundle;
        }
        /// <summary>
        /// The following setters and getters only store and return the collaborators used by other
        /// Table members; no null check is made, so passing null clears the stored reference.
        /// </summary>
        public  void setCalculatedValueInterface(CalculatedValueInterface cvi) {
            _cvi = cvi;
        }
        
        public  void setCalculatedMemberInterface(CalculatedMemberInterface cmi){
	        _cmi = cmi;
        }

        public  void setCalculatedMemberRenderInterface(CalculatedMemberRenderInterface cmri){
	        _cmri = cmri;
        }

        public  void setCalculatedMemberEvaluatorInterface(CalculatedMemberEvaluatorInterface cmei){
	        _cmei = cmei;
        }
        public CalculatedMemberEvaluatorInterface getCalculatedMemberEvaluatorInterface() {
            return _cmei;
        }

        public  void setChunkValueFormat(ChunkValueFormatInterface chValueFormat) {
            _chValueFormat = chValueFormat;
        }

        public  ChunkValueFormatInterface getChunkValueFormat() {
            return _chValueFormat;
        }
        public  void setTableEventInterface(TableEventInterface tableEventInterface) {
            _tableEventInterface = tableEventInterface;
        }

        #region system filter support
        void onSystemFiltersChanged() {
        }
        #endregion

        #region shared slicer support

        /// <summary>
        /// Returns one SharedSlicer per source slicer hierarchy that the target also slices on with
        /// the same dimension type and hierarchy id, or null when either query has no slicers or
        /// nothing matches; an empty array is never returned.
        /// </summary>
        public static SharedSlicer[] buildSharedSlicers(Table targetTable, Table sourceTable) {
            SharedSlicer[] sharedSlicers = null;
            if (sourceTable.getQuery().hasSlicers && targetTable.getQuery().hasSlicers) {
                ArrayList dimCodeAL = new ArrayList();
                ArrayList hierCodeAL = new ArrayList();
                foreach (QueryHierarchy qh in sourceTable.getQuery().slicerQueryChunk.hierarchies) {
                    Hierarchy hier = qh.getMetaDataHierarchy(sourceTable.getQuery().cube, sourceTable.getQuery());
                    // The inner loop stops at the first matching target hierarchy, so each source
                    // slicer contributes at most one entry.
                    foreach (QueryHierarchy tqh in targetTable.getQuery().slicerQueryChunk.hierarchies) {
                        Hierarchy thier = tqh.getMetaDataHierarchy(targetTable.getQuery().cube, targetTable.getQuery());
                        if (thier.dimensionTypeId == hier.dimensionTypeId) {
                            // Both ids must match: the same dimension type on a different
                            // hierarchy does not make a shared slicer.
                            if (thier.Id == hier.Id) {
                                dimCodeAL.Add(thier.dimensionTypeCode);
                                hierCodeAL.Add(thier.Code);
                                break;
                            }
                        }
                    }
                }

                if (dimCodeAL.Count > 0) {
                    sharedSlicers = new SharedSlicer[dimCodeAL.Count];
                    string[] dimCodeA = (string[])dimCodeAL.ToArray(typeof(string));
                    string[] hierCodeA = (string[])hierCodeAL.ToArray(typeof(string));

                    for (int i = 0; i < dimCodeA.Length; i++) {
                        // The codes come from the target's hierarchy while the table name is the
                        // source's, so each entry tells the target which table drives that slicer.
                        sharedSlicers[i] = new SharedSlicer(dimCodeA[i], sourceTable.name, hierCodeA[i]);
                    }
                }
            }

            return sharedSlicers;
        }

        /// <summary>
        /// True when any entry in impactedDimHiersAL has both the same hierarchy code and the same
        /// dimension type code as ssKey; a null or empty list gives false. Every element is cast to
        /// SharedSlicer, so the list must hold only that type.
        /// </summary>
        public static Boolean sourceSlicerDimTypeCodeMatch(ArrayList impactedDimHiersAL, SharedSlicer ssKey) {
            Boolean match = false;
            if (impactedDimHiersAL != null && impactedDimHiersAL.Count > 0) {
                foreach (SharedSlicer ssK in impactedDimHiersAL) {
                    if (ssK.hierarchyCode.CompareTo(ssKey.hierarchyCode) == 0) {
                        if (ssK.dimTypeCode.CompareTo(ssKey.dimTypeCode) == 0) {
                            match = true;
                            break;
                        }
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// Drops every shared slicer whose source table name equals sourceTableName and returns
        /// whether any was dropped. The array is replaced and a refresh requested only when
        /// something matched.
        /// </summary>
        Boolean removeSourceReference(String sourceTableName) {
            Boolean foundMatch = false;
            if (getSharedSlicers() != null) {
                if (getSharedSlicers().Length > 0) {
                    ArrayList newSharedSlicersAL = new ArrayList();
    			    foreach(SharedSlicer sharedSlicer in getSharedSlicers()) {
					    // Every matching entry is removed, not just the first, so duplicates from
					    // the same source all go.
					    if(sharedSlicer.sourceTableName.CompareTo(sourceTableName) != 0) {
						    newSharedSlicersAL.Add(sharedSlicer);
					    } else {
						    foundMatch = true;
					    }
				    }
				    if(foundMatch) {
					    SharedSlicer[] newSharedSlicers = new SharedSlicer[newSharedSlicersAL.Count];
					    newSharedSlicersAL.CopyTo(newSharedSlicers);
					    setSharedSlicers(newSharedSlicers);
					    viewNeedsRefresh(false, false, false, false);
				    }
			    }
		    }
		    return foundMatch;
	    }


        /// <summary>
        /// Removes, for each requested slicer, the first existing entry equal in source table name,
        /// dimension type code and hierarchy code, and returns the removed entries. Matching scans
        /// the unchanged original array, so a request repeated in ssList matches the same entry
        /// again and it appears twice in the result.
        /// </summary>
        List<SharedSlicer> removeSpecifiedReferences(List<SharedSlicer> ssList) {
            List<SharedSlicer> removedSSList = new List<SharedSlicer>();
            SharedSlicer[] existingSS = getSharedSlicers();
            if (existingSS != null) {
                if (existingSS.Length > 0) {
                    List < SharedSlicer > newSSList = new List<SharedSlicer > ();
                    newSSList.AddRange(existingSS);

                    Boolean removed = false;
                    // An empty or non-matching ssList leaves the shared slicers untouched and
                    // returns an empty list.
                    foreach (SharedSlicer sspk in ssList) {
                        //table name ends up being the real table name
                        foreach(SharedSlicer ssP in existingSS) {
                            if (ssP.sourceTableName.CompareTo(sspk.sourceTableName) == 0) {
                                if (ssP.dimTypeCode.CompareTo(sspk.dimTypeCode) == 0) {
                                    if (ssP.hierarchyCode.CompareTo(sspk.hierarchyCode) == 0) {
                                        newSSList.Remove(ssP);
                                        removed = true;
                                        removedSSList.Add(ssP);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The array is replaced and a refresh requested only if at least one entry was
                    // removed.
                    if (removed) {
                        setSharedSlicers(newSSList.ToArray());
                        viewNeedsRefresh(false, false, false, false);
                    }
                }
            }
            return removedSSList;
        }

        /// <summary>
        /// Looks up the linked-query member for the hierarchy of dimTypeCode in this table's cube.
        /// When no member is present, a header line is added once to detailErrorAL, followed by one
        /// record per call; the member, possibly null, is returned either way.
        /// </summary>
        public Member tableGetLinkedQueryMember(Table sourceTable, String dimTypeCode, ArrayList detailErrorAL) {
            Query qry = getQuery();
            LinkedQueryReturnCode lqrc = LinkedQueryReturnCode.LQRC_UnknownError;
            Hierarchy lHier = qry.cube.getHierarchyByDimensionType(dimTypeCode);
            // lqrc is only consulted when no member comes back; other failure codes return null
            // without adding any text.
            Member mbr = qry.getLinkedQueryMember(lHier.dimensionTypeId, out lqrc);
            if (mbr == null) {
                if (lqrc == LinkedQueryReturnCode.LQRC_MemberNotPresent) {
                    //Add 'No Member' entry header else duplicate lines
                    if (detailErrorAL.Count <= 0) {
                        String exceptionsHeaderE = _rmT.GetString("FMSSSNoMemberHeader");
                        detailErrorAL.Add(exceptionsHeaderE);
                    }
                    // Both display names are resolved through the source table's book, the second
                    // one for this table's own name.
                    String sourceTableName = sourceTable.book.getUserTableName(sourceTable.name);//display names
                    String targetTableName = sourceTable.book.getUserTableName(name);                    //display names
                    String exceptionsText = String.Format(_rmT.GetString("FMSSSDetailErrorRecord"), sourceTableName, targetTableName, dimTypeCode);
                    detailErrorAL.Add(exceptionsText);
                }
            }

            return mbr;
        }

        /// <summary>
        /// Checks each shared slicer against the current cubes and drops entries whose dimension
        /// type or hierarchy no longer lines up, updating stored hierarchy codes that have drifted.
        /// The array is replaced only when something changed.
        /// </summary>
        public void auditSharedSlicers() {
            Table sourceTable = this;
            SharedSlicer[] ssA = this.getSharedSlicers();
            if (ssA == null || ssA.Length == 0) {
                return;
            }
            Query query = getQuery();
            Cube sourceTableCube = null;
            Cube sourceDataQueryCube = null;
            // A supplemental table uses its source query's cube both as its own cube and as the
            // data query cube, so the per-slicer linked-query lookup below is skipped.
            if (this is SupplementalTable) {
                sourceDataQueryCube = ((SupplementalTable)sourceTable).getSourceQuery().cube;
                sourceTableCube = sourceDataQueryCube;
            } else {
                sourceTableCube = this.getCube();
            }
            Boolean sharedSlicersHaveChanged = false;
            List<SharedSlicer> fixedSSList = new List<SharedSlicer>();
            // With no cube, nothing is checked and the change flag forces the shared slicers to be
            // replaced by an empty array.
            if (sourceTableCube != null) {
                foreach (SharedSlicer ssP in ssA) {
                    // A dimension type the table's cube no longer has drops the entry.
                    Hierarchy sourceTableHier = sourceTableCube.getHierarchyByDimensionType(ssP.dimTypeCode);
                    if (sourceTableHier == null) {
                        sharedSlicersHaveChanged = true;
                        continue;    //cube change?
                    }
                    // For ordinary tables the data query cube is looked up per slicer through the
                    // book's linked query for that dimension type.
                    if (!(this is SupplementalTable)) {
                        if (book != null) {
                            sourceDataQueryCube = book.getLinkedQuery(query, ssP.dimTypeCode).cube;
                        }
                    }
                    // An entry whose data query cube is null is neither kept nor flagged; it is
                    // dropped only if some other entry sets the change flag.
                    if (sourceDataQueryCube != null) {
                        // The entry is dropped if the data query cube lacks the dimension type or
                        // resolves it to a different hierarchy code than the table's cube.
                        Hierarchy sourceDataQueryHier = sourceDataQueryCube.getHierarchyByDimensionType(ssP.dimTypeCode);
                        //this means the cube now has no such dimtypecode
                        if (sourceDataQueryHier == null) {
                            sharedSlicersHaveChanged = true;
                            continue;
                        }
                        //Normal behaviors when cube is the same, any diff means something changed underneath
                        //This means the the 2 tables are no longer linked
                        if (sourceTableHier.Code.CompareTo(sourceDataQueryHier.Code) != 0) {
                            sharedSlicersHaveChanged = true;
                            continue;
                        } else {
                            //change, so the hierarchy will update, but the table woudl need to be saved
                            if (sourceTableHier.Code.CompareTo(ssP.hierarchyCode) != 0) {
                                // The SharedSlicer object is updated in place, so the new code is
                                // visible through the existing array even before setSharedSlicers
                                // runs.
                                ssP.hierarchyCode = sourceTableHier.Code;
                                sharedSlicersHaveChanged = true;
                            }
                            fixedSSList.Add(ssP);
                        }
                    }
                }
            } else {
                sharedSlicersHaveChanged = true;
            }
            if (sharedSlicersHaveChanged) {
                setSharedSlicers(fixedSSList.ToArray());
            }
        }

        #endregion

        #region Blow Through and Percent of Total support
        /// <summary>
        /// Clears reconcileRulesInfo when the cube's target hierarchy or any holdable dimension
        /// type no longer matches the saved settings. Supplemental, read-only, absent or disabled
        /// settings are left untouched.
        /// </summary>
        public void auditReconcileRulesAndDimensions() {
            if (this is SupplementalTable) {
                return; //not needed
            }
            if (readOnly) {
                return;
            }
            if (reconcileRulesInfo == null) {
                return;
            }
            if (!reconcileRulesInfo.enabled) {
                return;
            }
            Boolean foundMatch = false;
            // Every mismatch returns before foundMatch is set, and the finally block then clears
            // the settings; an exception thrown inside the try also clears them before it
            // propagates.
            try {
                Cube cube = getCube();
                Hierarchy targetDim = cube.getTargetHierarchy();
                //if null, definitely not correct
                if (targetDim == null) {
                    return;
                } else {
                    String dtCode = targetDim.dimensionTypeCode;
                    if (String.IsNullOrEmpty(dtCode)) {
                        return;
                    }
                    //bad xml?
                    if (reconcileRulesInfo.targDimTypeCode == null || String.IsNullOrEmpty(reconcileRulesInfo.targDimTypeCode)) {
                        return;
                    }
                    // The cube's target dimension type code must equal the saved target code
                    // exactly.
                    if (dtCode.CompareTo(reconcileRulesInfo.targDimTypeCode) != 0) {
                        return;
                    }
                }
                //check holdable codes
                foreach (DimTypeCodeXml ddtc in reconcileRulesInfo.holdableDimTypeCodes) {
                    // Each saved holdable dimension type must still exist in the cube; an empty
                    // holdable list passes this check.
                    if (cube.getHierarchyByDimensionType(ddtc.dimTypeCode) == null) {
                        return;
                    }
                }
                foundMatch = true;
            } finally {
                if (!foundMatch) {
                    Global.DebugMessage("Reconcile option being disabled as dimensions do not match.", Global.DebugMessageLevel.Warn);
                    reconcileRulesInfo = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Bundle of cube and query. Really needed because just sending it to LRS does not have everything it needs to save properly
        /// </summary>
        /// <param name="htLocalSDABundles"></param>
        public void saveLocalState(Hashtable htLocalSDABundles) {
            // Nothing is saved when there is no query, no cube or no cube DTO.
            Query query = getQuery();

            if (query == null) {
                return;
            }
            if (query.cube == null || query.cube.DTO == null) {
                return;
            }
            // Bundles are keyed by the cube id as a string, so tables on the same cube share one
            // bundle.
            String cubeId = "" + query.cube.Id;
            Query.LocalSDABundle localSDABundle = null;
            // A reused bundle keeps the cube and query of the first table that created it; later
            // tables only add their own state through their query.
            if (htLocalSDABundles.ContainsKey(cubeId)) {
                localSDABundle = (Query.LocalSDABundle)htLocalSDABundles[cubeId];
            } else {
                localSDABundle = new Query.LocalSDABundle();
                localSDABundle.cube = query.cube;
                localSDABundle.query = query;
                htLocalSDABundles[cubeId] = localSDABundle;
            }
            // Called for both new and reused bundles, so every table with a cube writes its query
            // state into its cube's bundle.
            query.saveLocalState(localSDABundle);
        }

        /// <summary>
        /// Returns the full visibility mask unless non-table visibility rules are switched off, in
        /// which case the mask without the non-table flag is used.
        /// </summary>
        public Int32 getQueryVisibilityRulesBitMask() {
            Int32 returnValue = Constants.CELL_VISIBILITY_ALL;
	        if (!applyNonTableVisibilityRules) {
                returnValue = Constants.CELL_VISIBILITY_ALL_EXCEPT_VISIBILITY_NON_TABLE;
	        }
	        return returnValue;
        }


        /// <summary>
        /// Same choice as the visibility mask above, but picking between the
        /// protection-and-visibility constants.
        /// </summary>
        private int getBitMaskForProtectionVisibility() {
            int returnValue = Constants.CELL_ALL;
	        if(!applyNonTableVisibilityRules) {
			    returnValue = Constants.CELL_ALL_EXCEPT_VISIBILITY_NON_TABLE;
	        }
            return returnValue;
    }

        /// <summary>
        /// Removes the style hierarchy that getStyleHierarchy returns for hierarchy, comparing by
        /// reference, and rebuilds _styleHierarchies without it. Does nothing when hierarchy is
        /// null, there are no style hierarchies, or none is found.
        /// </summary>
        private void nukeMemberStyles(Hierarchy hierarchy) {
            if (hierarchy == null) {
                return;
            }
            if (_styleHierarchies == null || _styleHierarchies.Length == 0) {
                return;
            }
            QueryHierarchy styleHierarchy = getStyleHierarchy(hierarchy);
            if (styleHierarchy == null) {
                return;
            }
            ArrayList newStylesHierarchiesAL = new ArrayList();
            // Entries are compared by reference, so only the exact object returned above is
            // removed.
            foreach (QueryHierarchy stylesHierarchy in _styleHierarchies) {
                if (stylesHierarchy != styleHierarchy) {
                    newStylesHierarchiesAL.Add(stylesHierarchy);
                }
            }
            _styleHierarchies = (QueryHierarchy[])newStylesHierarchiesAL.ToArray(typeof(QueryHierarchy));
        }

        /// <summary>
        /// Makes qh the style hierarchy for hierarchy, placed last in _styleHierarchies; a null qh
        /// only removes the existing styles for that hierarchy.
        /// </summary>
        public void setStyleHierarchy(Hierarchy hierarchy, QueryHierarchy qh) {
            if (hierarchy == null) {
                return;
            }
            // Runs before the null check on qh, so clearing happens even when nothing new is
            // added.
            nukeMemberStyles(hierarchy);
            if (qh == null) {
                return;
            }

            ArrayList stylesHierarchiesAL = new ArrayList();

            // Any remaining entry whose code equals the hierarchy's dimension type code is also
            // dropped before qh is appended.
            if (_styleHierarchies != null && _styleHierarchies.Length > 0) {
                foreach (QueryHierarchy stylesHierarchy in _styleHierarchies) {
                    if (stylesHierarchy.code.CompareTo(hierarchy.dimensionTypeCode) != 0) {
                        stylesHierarchiesAL.Add(stylesHierarchy);
                    }
                }
            }
            // qh is appended whatever its own code is; only the filter above uses the hierarchy's
            // dimension type code.
            stylesHierarchiesAL.Add(qh);
            _styleHierarchies = (QueryHierarchy[])stylesHierarchiesAL.ToArray(typeof(QueryHierarchy));
        }

        /// <summary>
        /// Replaces the style rules for hierarchy with ones built from the given bundles, each
        /// naming a style and the members that use it. Null or empty input, or bundles with no
        /// members, clear the styles instead.
        /// </summary>
        public void setMemberStyleBundles(Hierarchy hierarchy, Table.MemberStyleBundle[] memberStyleBundles) {
            if (hierarchy == null) {
                return;
            }
            if (memberStyleBundles == null || memberStyleBundles.Length == 0) {
                nukeMemberStyles(hierarchy);
                return;
            }

            Hashtable htStyleNamesByMembers = new Hashtable();

            // Null bundles and bundles without members are skipped; a member listed in several
            // bundles keeps the style of the last one.
            for (int i = 0; i < memberStyleBundles.Length; i++) {
                Table.MemberStyleBundle msb = memberStyleBundles[i];
                if (msb == null || msb.members == null || msb.members.Length == 0) {
                    continue;
                }
                String styleName = msb.styleName;
                for (int j = 0; j < msb.members.Length; j++) {
                    // The map is keyed by member code, which is what getStyleHierarchyRules looks
                    // up while walking the hierarchy.
                    htStyleNamesByMembers[msb.members[j].Code] = styleName;
                }
            }

            // If every bundle was skipped the map is empty, and the styles are cleared as if
            // nothing had been passed.
            if (htStyleNamesByMembers.Keys == null || htStyleNamesByMembers.Keys.Count <= 0) {
                nukeMemberStyles(hierarchy);
                return;
            }

            ArrayList qmsAL = new ArrayList();
            // Fills qmsAL with rules in depth-first order, starting from the root members.
            getStyleHierarchyRules(hierarchy, htStyleNamesByMembers, qmsAL);


            // The new hierarchy is coded by dimension type code, which is the code the filter
            // below and setStyleHierarchy compare against.
            QueryHierarchy newStylesHierarchy = new QueryHierarchy(hierarchy.dimensionTypeCode);
            newStylesHierarchy.memberFormatting = true;
            newStylesHierarchy.vcFilter = false;
            newStylesHierarchy.members = (QueryMember[])qmsAL.ToArray(typeof(QueryMember));

            ArrayList stylesHierarchiesAL = new ArrayList();

            // Any existing entry with the same code is replaced, and the new one is appended last.
            if (_styleHierarchies != null && _styleHierarchies.Length > 0) {
                foreach (QueryHierarchy stylesHierarchy in _styleHierarchies) {
                    if (stylesHierarchy.code.CompareTo(hierarchy.dimensionTypeCode) != 0) {
                        stylesHierarchiesAL.Add(stylesHierarchy);
                    }
                }
            }
            stylesHierarchiesAL.Add(newStylesHierarchy);
            _styleHierarchies = (QueryHierarchy[])stylesHierarchiesAL.ToArray(typeof(QueryHierarchy));
        }

        /// <summary>
        /// Starts the depth-first walk at the root members, emitting an include rule with a style
        /// for each styled root and passing its style, or null, down to its children.
        /// </summary>
        private void getStyleHierarchyRules(Hierarchy hierarchy, Hashtable htStyleNamesByMembers, ArrayList qmsAL) {
            Member[] rootMembers = hierarchy.getMembers(false, false);
            if (rootMembers == null || rootMembers.Length == 0) {
                return;
            }
            // An unstyled root adds no rule, unlike an unstyled child in the overload below,
            // because there is no parent style to cancel.
            foreach (Member rootMember in rootMembers) {
                String styleName = null;
                if (htStyleNamesByMembers.ContainsKey(rootMember.Code)) {
                    styleName = (String)htStyleNamesByMembers[rootMember.Code];

                    // The rule covers descendants as both leaves and rollups, so children inherit
                    // this style until a later rule changes it.
                    QueryMember qm = new QueryMember(rootMember.Code);
                    qm.include = true;
                    qm.includeLeaves = Constants.QueryEntity_includeLeavesRollups_descendants;
                    qm.includeRollups = Constants.QueryEntity_includeLeavesRollups_descendants;
                    qm.data = styleName;
                    qmsAL.Add(qm);
                }

                // Children are visited only when the hierarchy reports any and returns a non-empty
                // list.
                if (hierarchy.hasChildren(rootMember)) {
                    Member[] members = hierarchy.getMembers(rootMember, false, false);
                    if (members != null && members.Length != 0) {
                        foreach (Member member in members) {
                            getStyleHierarchyRules(hierarchy, member, htStyleNamesByMembers, styleName, qmsAL);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a rule for member only where its own style differs from parentStyleName, then
        /// recurses with the member's own style. Example: root R styled Bold, child C unstyled,
        /// grandchild G styled Bold gives three rules: R include Bold, C include false, G include
        /// Bold.
        /// </summary>
        private void getStyleHierarchyRules(Hierarchy hierarchy, Member member, Hashtable htStyleNamesByMembers, String parentStyleName, ArrayList qmsAL) {
            String styleName = null;
            if (htStyleNamesByMembers.ContainsKey(member.Code)) {
                styleName = (String)htStyleNamesByMembers[member.Code];
            }
            Boolean addTheRule = false;
            // Null and non-null differ, two nulls match, and two names are compared with
            // CompareTo, so a repeat of the parent's style adds no rule.
            if (styleName == null || parentStyleName == null) {
                if (styleName != parentStyleName) {
                    addTheRule = true;
                }
            } else if (styleName.CompareTo(parentStyleName) != 0) {
                addTheRule = true;
            }
            if (addTheRule) {
                QueryMember qm = new QueryMember(member.Code);
                // An unstyled member under a styled parent gets an exclusion rule with no data,
                // ending the inherited style for its subtree.
                qm.include = (styleName != null);
                qm.includeLeaves = Constants.QueryEntity_includeLeavesRollups_descendants;
                qm.includeRollups = Constants.QueryEntity_includeLeavesRollups_descendants;
                if (styleName != null) {
                    qm.data = styleName;
                }
                qmsAL.Add(qm);
            }
            // Leaves stop the recursion here, so no child lookup is made for them.
            if (!hierarchy.hasChildren(member)) {
                return;
            }
            Member[] members = hierarchy.getMembers(member, false, false);
            if (members == null || members.Length == 0) {
                return;
            }
            // The member's own style, null when unstyled, becomes the parent style for its
            // children, matching the effect of the rule just added.
            foreach (Member mem in members) {
                getStyleHierarchyRules(hierarchy, mem, htStyleNamesByMembers, styleName, qmsAL);
            }
        }
        #endregion
    }
}
