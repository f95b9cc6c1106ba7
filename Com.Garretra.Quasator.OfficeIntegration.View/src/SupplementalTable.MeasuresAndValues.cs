using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;

using System.Drawing.Imaging;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Resources;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>A table based upon a SupplementalTableCube.</summary>
    ///
    /// <seealso cref="T:Com.Garretra.Quasator.OfficeIntegration.View.Table"/>
    /// <seealso cref="T:Com.Garretra.Quasator.OfficeIntegration.Model.SupplementalTableInterface"/>
    public partial class SupplementalTable : Table, SupplementalTableInterface
    {
        /// <summary>Sets the measure members.</summary>
        ///
        /// <param name="measureMembers">                       The measure members.</param>
        /// <param name="measurePropertiesChanged">             If the API has changed any/all df measure properties. This is used to
        ///                                                     determine if the server should revalidate the schedule against the
        ///                                                     new measure members.</param>
        public void setMeasureMembers(SupplementalDataMeasureMember[] measureMembers, Boolean measurePropertiesChanged)
        {
            if (_supplementalDataProviderInterface == null) return;
            if (_supplementalTableCube == null) return;

            // An empty or null list only returns early when no measures are known yet. If codes
            // already exist, it goes on and clears them.
            if (measureMembers == null || measureMembers.Length == 0)
            {
                if (_measureMemberCodes == null || _measureMemberCodes.Length == 0)
                {
                    // Client isn't telling us anything new.
                    return;
                }
                if (measureMembers == null)
                {
                    measureMembers = new SupplementalDataMeasureMember[0];
                }
            }

            // Step 1: Save List<SuppDataMM> in entirety to this objects.
            // Are the measure members different?
            Boolean measureCodesChanged = true;
            Boolean measurePositionChanged = true;

            Query query = getSourceQuery();
            Hierarchy timeHierarchy = query.cube.getTimeHierarchy();
            QueryHierarchy queryTimeHierarchy = null;
            // Floating offsets are only expanded when the measure hierarchy is the time dimension
            // and the existing offsets are parallel to the current codes.
            Boolean floatingTimeRuleForQuery = false;

            // For MAIN_DETAIL, query.displayState will be the current detail member, 
            // so work with the last known matching query chunk
            if ((_measureMemberOffsets != null) && (_measureMemberOffsets.Length == _measureMemberCodes.Length) &&
                (timeHierarchy != null) && (this.measureHierarchyDimensionTypeCode.Equals(timeHierarchy.dimensionTypeCode)))
            {
                QueryChunk queryChunk = query.getQueryChunkContainingHierarchy(timeHierarchy.dimensionTypeId);
                queryTimeHierarchy = query.getQueryHierarchy(timeHierarchy.dimensionTypeId);
                if (queryTimeHierarchy != null)
                {
                    floatingTimeRuleForQuery = queryTimeHierarchy.isFloatingTimeRuleEditable();
                }
            }

            if (floatingTimeRuleForQuery)
            {
                Hierarchy displayTimeHierarchy = null;
                // The first display hierarchy is used for expanding offset members. The base time
                // hierarchy is the fallback when none is returned.
                Hierarchy[] timeDisps = queryTimeHierarchy.getDisplayHierarchies(query.cube, query);
                if ((timeDisps != null) && (timeDisps.Length > 0))
                {
                    displayTimeHierarchy = timeDisps[0];
                }
                else
                {
                    displayTimeHierarchy = timeHierarchy;
                }

                List<SupplementalDataMeasureMember> floatingMeasureMembers = new List<SupplementalDataMeasureMember>();
                List<int> floatingOffset = new List<int>();

                // sort the floating and non-floating measures               
                for (int i = 0; i < measureMembers.Length; i++)
                {
                    SupplementalDataMeasureMember m = measureMembers[i];
                    if (m.getIsFM())
                    {
                        // Floating measures are resolved against the time hierarchy by code. A
                        // code with no matching time member is dropped from the list entirely.
                        Member offsetMember = timeHierarchy.getMember(m.code);
                        if (offsetMember != null)
                        {
                            // Only a leaf offset member becomes a column itself. A parent
                            // contributes only through its leaf display members below.
                            if (!timeHierarchy.hasChildren(offsetMember))
                            {
                                floatingMeasureMembers.Add(m);
                                floatingOffset.Add(queryTimeHierarchy.getTimeMemberOffset(offsetMember, query.cube, query));
                            }

                            // grab all the display members, and add them to the measures as FM members as well
                            Member[] displayMembers = displayTimeHierarchy.getMembers(offsetMember, true, false);
                            for (int j = 0; j < displayMembers.Length; j++)
                            {
                                // Each leaf display member becomes a synthetic FM measure. It
                                // carries the offset of the member it was expanded from, not its
                                // own.
                                if (!timeHierarchy.hasChildren(displayMembers[j]))
                                {
                                    int valueType = SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average;
                                    int editRule = SupplementalDataMeasureMember.EditRule_Always;
                                    int columnOperation = SupplementalDataMeasureMember.ValueType_Number;
                                    SupplementalDataMeasureMember dispDataFacetMeasureMember = new SupplementalDataMeasureMember(displayMembers[j].Code, displayMembers[j].Name, displayMembers[j].Description,
                                        valueType, editRule, columnOperation, null, true);
                                    floatingMeasureMembers.Add(dispDataFacetMeasureMember);
                                    floatingOffset.Add(queryTimeHierarchy.getTimeMemberOffset(offsetMember, query.cube, query));
                                }
                            }
                        }
                    }
                    else
                    {
                        floatingMeasureMembers.Add(m);
                        // Non-FM measures get the fixed marker offset, so _measureMemberOffsets
                        // stays index-aligned with measureMembers.
                        floatingOffset.Add(FLOATING_TIME_OFFSET_FOR_NON_FM_MEASURES);
                    }
                }

                // Update the measures                                
                measureMembers = new SupplementalDataMeasureMember[floatingMeasureMembers.Count];
                // The offsets array is replaced together with measureMembers. Both must keep the
                // same length and order.
                _measureMemberOffsets = new int[floatingOffset.Count];
                floatingMeasureMembers.CopyTo(measureMembers);
                floatingOffset.CopyTo(_measureMemberOffsets);
            }

            // not creating two separate things above so this will work
            if ((measureMembers != null) && (_measureMemberCodes != null) && (measureMembers.Length == _measureMemberCodes.Length))
            {
                // Equal length plus every new code being present in the old set means the same set
                // of codes, as long as codes are unique. Only then is order compared.
                measureCodesChanged = false;

                // First check to make sure all existing codes contained in new codes
                Hashtable codeMap = new Hashtable();
                foreach (String code in _measureMemberCodes)
                {
                    codeMap.Add(code, null);
                }

                for (int i = 0; i < measureMembers.Length; i++)
                {
                    if (!codeMap.ContainsKey(measureMembers[i].code))
                    {
                        measureCodesChanged = true;
                        break;
                    }
                }

                if (!measureCodesChanged)
                {
                    // Then check to see if the order has changed
                    measurePositionChanged = false;
                    for (int i = 0; i < measureMembers.Length; i++)
                    {
                        // Position is compared index by index with an ordinal-style CompareTo. Any
                        // mismatch forces a rebuild even when the set is unchanged.
                        if (measureMembers[i].code.CompareTo(_measureMemberCodes[i]) != 0)
                        {
                            measurePositionChanged = true;
                            break;
                        }
                    }
                }
            }

            // Nothing is rebuilt when the codes, their order and the server-side properties are
            // all unchanged.
            if ((!measurePropertiesChanged) && (!measureCodesChanged) && (!measurePositionChanged))
            {
                // return, no changes
                return;
            }

            //Step 2: Recreate the measures hierarchy and the member cubes.
            //also changes meaning measureMemberCodes, measureMembers, codeMap
            newMeasureVersion();  // we have to do this because new measures could have different valid crossings due to different editRules

            // The FM provider keeps its own edit rule and column operation per non-FM measure.
            // Because the incoming list is fresh each call, the stored values are applied again
            // every time.
            if (isBuiltInFMProvider()) // we're an FM provider, save off entity as FMMeasureMemberInfos if it's a new measure, otherwise copy what's in storage
            {
                List<SupplementalDataMeasureMember> nonFMMeasures = getNonFMMeasureList(measureMembers);

                if (nonFMMeasures.Count > 0)
                {
                    Dictionary<string, FMMeasureMemberInfo> existingFMMemberInfo = new Dictionary<string, FMMeasureMemberInfo>();
                    List<FMMeasureMemberInfo> currentInfoBundles = getFMMeasureMemberInfoBundles();
                    if (currentInfoBundles != null && currentInfoBundles.Count > 0)
                    {
                        foreach (FMMeasureMemberInfo fmBundle in this._FMMeasureMemberInfoBundles)
                        {
                            existingFMMemberInfo.Add(fmBundle.code, fmBundle);
                        }
                    }

                    List<FMMeasureMemberInfo> newfmBundles = new List<FMMeasureMemberInfo>(nonFMMeasures.Count);
                    Dictionary<string, FMMeasureMemberInfo> studyFMInfoMap = new Dictionary<string, FMMeasureMemberInfo>(nonFMMeasures.Count);

                    foreach (SupplementalDataMeasureMember nonFMMeasure in nonFMMeasures)
                    {
                        // A measure without a stored bundle is treated as new. Only such measures
                        // get the default rules.
                        if (!existingFMMemberInfo.ContainsKey(nonFMMeasure.code)) // new measure - apply FM rules
                        {
                            Boolean canFMMemberEdit = false;

                            SupplementalDataMeasureEditRule editRuleEnum = SupplementalDataMeasureEditRule.Always;
                            SupplementalDataMeasureColumnOperation columnOperationEnum = SupplementalDataMeasureColumnOperation.None;
                            // Value types 0 and 5 default to a Sum column operation. All other
                            // value types get None.
                            if (nonFMMeasure.valueType == 0 ||
                               nonFMMeasure.valueType == 5)
                            {
                                columnOperationEnum = SupplementalDataMeasureColumnOperation.Total;
                            }

                            FMMeasureMemberInfo fmb = new FMMeasureMemberInfo(nonFMMeasure.code, columnOperationEnum, editRuleEnum, false, canFMMemberEdit);
                            newfmBundles.Add(fmb);
                            studyFMInfoMap.Add(nonFMMeasure.code, fmb);
                        }
                        else  // existing measure - copy FM rules from storage
                        {
                            newfmBundles.Add(existingFMMemberInfo[nonFMMeasure.code]);
                            studyFMInfoMap.Add(nonFMMeasure.code, existingFMMemberInfo[nonFMMeasure.code]);
                        }
                    }

                    setFMMeasureMemberInfoBundles(newfmBundles);

                    // shove new values into measureMembers. we're getting a "clean" list each time - so we need to reapply FM at each call
                    for (int i = 0; i < measureMembers.Length; i++)
                    {
                        // Stops scanning as soon as there are no bundles to apply.
                        if (studyFMInfoMap.Count <= 0) break;

                        if (studyFMInfoMap.ContainsKey(measureMembers[i].code))
                        {
                            FMMeasureMemberInfo foundFMMemberInfo = studyFMInfoMap[measureMembers[i].code];
                            measureMembers[i].editRule = (int)foundFMMemberInfo.editRuleEnum;
                            measureMembers[i].columnOperation = (int)foundFMMemberInfo.colOperationEnum;
                            // Re-setting the same validation object lets the member recompute
                            // flags that depend on the edit rule and column operation just
                            // assigned.
                            measureMembers[i].setValidation(measureMembers[i].validation); // in case editrule/coloperation flipped the flags
                        }
                    }
                }
                else if (this.FMMeasureMemberInfoBundles != null)
                {
                    // With no non-FM measures left, stale bundles are cleared so they can't be
                    // applied later.
                    this.FMMeasureMemberInfoBundles.Clear();
                }
            }

            // Step 2.5: Remove entries in pendingSaveRecords and measureMemberCodes that are no longer used
            Dictionary<String, Object> codeMap2 = new Dictionary<String, Object>();
            foreach (SupplementalDataMeasureMember sddm in measureMembers)
            {
                String code = sddm.code;
                // Duplicate codes in measureMembers would throw here from Dictionary.Add.
                codeMap2.Add(code, null);
            }

            // This runs against the old codes before Step 3 replaces them. Reordering it would
            // lose the removed codes, and their pending saves would survive.
            for (int i = 0; i < _measureMemberCodes.Length; i++)
            {
                if (!codeMap2.ContainsKey(_measureMemberCodes[i]))
                {
                    // Pending saves for a dropped measure are discarded, so they are never sent
                    // for a column that no longer exists.
                    removePendingSaveRecords(_measureHierarchyDimensionTypeCode, _measureMemberCodes[i]);
                    checkForRemovedAccountMeasure(_measureMemberCodes[i]);
                }
            }


            // Step 3: Update Codes List

            List<String> newCodeList = new List<String>();
            if ((measureMembers != null) && (measureMembers.Length > 0))
            {
                foreach (SupplementalDataMeasureMember sddm in measureMembers)
                {
                    newCodeList.Add(sddm.code);
                }
            }
            // An empty or null measure list leaves an empty code array, not null.
            _measureMemberCodes = newCodeList.ToArray();


            // Step 4: Update Member Cubes and Dimensions.          
            _supplementalTableCube.setSupplementalDataMeasureMembers(measureMembers);
            // The column chunk is rebuilt only after the cube holds the new members. Otherwise the
            // tree would be built from the old measures.
            refreshMeasureChunk(false);

            // Step 5: If the client is telling us about new measures - we need to call updateSupplementalSchedule to revalidate the
            // Schedule against whatever these measures schedule artifacts are.
            if (measureCodesChanged || measurePropertiesChanged)
            {
                // Step 5: Redo the schedule, since the measures are possibly completely different. Pass in clone of the new measures (that contain VCs).
                SupplementalDataModelEnvironment modelEnv = getSupplementalDataModelEnvironment();
                // The measures are read back from the hierarchy after the cube update. This way
                // the schedule request reflects the members as the cube now holds them, with VCs
                // stripped from the clones.
                SupplementalDataMeasureMember[] clonedMeasureMembers = getMeasureHierarchy().getSupplementalDataMeasureMembers();

                // Use the chunk version of this replaces the shared tuples geometries issue
                SupplementalDataUserEnvironment userEnv = getSupplementalDataUserEnvironment();

                // The schedule is revalidated on the server only when the set of codes or the
                // measure properties changed. A reorder alone is handled locally.
                _supplementalDataProviderInterface.updateSupplementalSchedule(modelEnv, _scheduleId,
                                                                              SupplementalUtils.cloneAndStripVCArray(clonedMeasureMembers),
                                                                              false,
                                                                              userEnv);
            }
        }

        /// <summary>Gets non FM measure list.</summary>
        ///
        /// <param name="sddms">        The sddms.</param>
        ///
        /// <returns>The non FM measure list.</returns>
        public static List<SupplementalDataMeasureMember> getNonFMMeasureList(SupplementalDataMeasureMember[] sddms)
        {
            // A null array throws here. Callers pass the already-expanded measure list.
            List<SupplementalDataMeasureMember> nonFMMeasures = new List<SupplementalDataMeasureMember>(sddms.Length);
            foreach (SupplementalDataMeasureMember d in sddms)
            {
                if (!d.getIsFM()) // non-FM
                {
                    nonFMMeasures.Add(d);
                }
            }
            return nonFMMeasures;
        }

        /// <summary>Gets the measure hierarchy.</summary>
        ///
        /// <returns>The measure hierarchy.</returns>
        public ClientMeasureHierarchy getMeasureHierarchy()
        {
            // Both hierarchies are cached after the first lookup. A null cube leaves the cache
            // empty, so a later call tries again.
            if (_clientMeasureHierarchy != null) return _clientMeasureHierarchy;
            SupplementalTableCube sc = getSupplementalTableCube();
            if (sc == null) return null;
            _clientMeasureHierarchy = sc.getMeasureHierarchy();
            return _clientMeasureHierarchy;
        }

        /// <summary>Gets the detail hierarchy.</summary>
        ///
        /// <returns>The detail hierarchy.</returns>
        public ClientDetailHierarchy getDetailHierarchy()
        {
            if (_clientDetailHierarchy != null) return _clientDetailHierarchy;
            SupplementalTableCube sc = getSupplementalTableCube();
            if (sc == null) return null;
            _clientDetailHierarchy = sc.getDetailHierarchy();
            return _clientDetailHierarchy;
        }

        /// <summary>Refreshes the detail chunk.</summary>
        public void refreshDetailChunk()
        {
            ClientDetailHierarchy cdh = getDetailHierarchy();
            if (cdh != null)
            {
                cdh.refreshMembers();
            }

            Query q = getQuery();
            if (q == null) return;
            // The row chunk is always the detail hierarchy here, so only the rows are rebuilt.
            QueryChunk qc = q.rowQueryChunk; // for supplemental tables, row is always the detail hierarchy
            if (qc == null) return;

            refreshChunk(qc);
        }

        /// <summary>refreshes the measure Chunk</summary>
        /// <param name="rebuildMeasureHierarchy">True forces re-building the measure hierarchy dimension (which triggers
        /// a refresh of the hierarchy chunk).  This should be 
        /// true when the measures could have changed.  An example of when the
        /// would be needed is:  If the user uses the add action, the angular ui will not know
        /// what the measure would look like until the data has been refreshed.  You can then
        /// set rebuildMeasureHierarchy to true, reload the measures, and see what the new measure
        /// would look like.
        /// </param>
        private void refreshMeasureChunk(Boolean rebuildMeasureHierarchy)
        {
            if (rebuildMeasureHierarchy)
            {
                ClientMeasureHierarchy cmh = getMeasureHierarchy();
                if (cmh != null)
                {
                    cmh.refreshMembers();
                }
            }

            Query q = getQuery();
            if (q == null) return;
            // The column chunk is always the measure hierarchy here.
            QueryChunk qc = q.columnQueryChunk; // for supplemental tables, column is always the measure hierarchy
            if (qc == null) return;

            refreshChunk(qc);
        }

        /// <summary>Refreshes the chunk by resetting the tree and recreating the map</summary>
        /// <param name="qc"> The chunk to refresh.</param>
        private void refreshChunk(QueryChunk qc)
        {
            if (qc == null) return;

            Query q = getQuery();
            if (q == null) return;

            // Reset the tree (and the maps)
            qc.reset();

            // This is an agly special case because we don't actually care about the displayState
            // that is stored in the chunk. Replace the displayState with null, so we can create a new one.
            qc.displayState = null;

            // re-ensure the building of the tree.
            qc.ensureTreeAndMap(q.cube, q, null);
        }


        /// <summary>Handles the comments refresh.</summary>
        ///
        /// <param name="q">        The Query.</param>
        /// <param name="columns">  The columns.</param>
        /// <param name="rows">     The rows.</param>
        /// <param name="chunk">    The chunk to refresh</param>
        public override void handleCommentsRefresh(Query q, int columns, int rows, Chunk chunk)
        {
        }


        /// <summary>Gets string from value index.</summary>
        ///
        /// <param name="index">The index.</param>
        ///
        /// <returns>The string from value index.</returns>
        protected override String getStringFromValueIndex(int index)
        {
            SupplementalTableCube stc = getSupplementalTableCube();
            if (stc == null) return null;
            return stc.getStringFromValueIndex(index);
        }

        /// <summary>Gets a value index from string.</summary>
        ///
        /// <param name="aString">    
        /// The string to get the value index for.
        /// </param>
        ///
        /// <returns>The value index from string.</returns>
        protected override int getValueIndexFromString(String aString)
        {
            SupplementalTableCube stc = getSupplementalTableCube();
            // Without a cube, every string maps to index 0.
            if (stc == null) return 0;
            return stc.getValueIndexFromString(aString);
        }

        /// <summary>Determines whether the table allows string values to be put and taken out.</summary>
        ///
        /// <returns>true if allow string facts, false if not.</returns>
        public override Boolean allowStringFacts()
        {
            return true;
        }


        /// <summary>Gets member data type.</summary>
        ///
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="member">   The member.</param>
        ///
        /// <returns>The member data type.</returns>
        protected override int getMemberDataType(Hierarchy hierarchy, Member member)
        {
            ClientMeasureHierarchy cmh = getMeasureHierarchy();
            if (cmh == null) return SupplementalDataMeasureMember.ValueType_Number;
            // Non-measure hierarchies, and measures without metadata, are treated as numbers.
            if (cmh.dimensionTypeId != hierarchy.dimensionTypeId) return SupplementalDataMeasureMember.ValueType_Number;
            SupplementalDataMeasureMember sddm = cmh.getSupplementalDataMeasureMember(member);
            if (sddm == null) return SupplementalDataMeasureMember.ValueType_Number;
            return sddm.valueType;
        }

        protected override bool isValidNewValue(TupleHM[] tuples, object newValue)
        {
            ClientMeasureHierarchy cmh = getMeasureHierarchy();
            if (cmh == null) return true;

            ClientDetailHierarchy cdh = getDetailHierarchy();
            SupplementalDataMeasureMember aFoundMeasure = null;
            SupplementalDataDetailMember aFoundDetail = null;

            // Null or blank input is rejected with no message shown.
            if ((newValue == null) || (String.IsNullOrWhiteSpace(newValue.ToString())))
                return false;

            Boolean validityCheck = true;
            String resultMessage = null;
            foreach (TupleHM tuple in tuples)
            {
                if (cmh.dimensionTypeId == tuple.hierarchy.dimensionTypeId)
                {
                    aFoundMeasure = cmh.getSupplementalDataMeasureMember(tuple.member);
                    // Never-editable measures are refused here rather than disabled, so the check
                    // holds whatever client sent the edit.
                    if ((aFoundMeasure != null) && (aFoundMeasure.editRule == SupplementalDataMeasureMember.EditRule_Never))
                    {
                        validityCheck = false;
                        return false; // we can't edit this thing - disabling it isn't a good idea because other odsp clients may have gotten around it
                    }
                    // Only the first failing measure tuple is reported. The loop stops there.
                    resultMessage = validate(aFoundMeasure, newValue);
                    if (resultMessage != null)
                    {
                        validityCheck = false;
                        break;
                    }
                }
                else if ((cdh != null) && (cdh.dimensionTypeId == tuple.hierarchy.dimensionTypeId))
                {
                    aFoundDetail = cdh.getSupplementalDataDetailMember(tuple.member);
                }
            }

            // An edit rule of new-detail-only allows the edit only on detail members marked as
            // newly added.
            if ((aFoundDetail != null) && (aFoundMeasure != null) &&
                (aFoundMeasure.editRule == SupplementalDataMeasureMember.EditRule_NewDetailMemberOnly) && // this measure can only be edited for newly added detail members
                (aFoundDetail.memberState != SupplementalDataDetailMember.MemberState_NewlyAdded)) // and this detail isn't a newly added member
            {
                validityCheck = false;
                return false; // why does this need to be special cased?
            }

            if (resultMessage != null)
            {
                // The dialog appears only for validate() failures. Edit-rule refusals return false
                // silently.
                System.Windows.Forms.MessageBox.Show(resultMessage, _rmT.GetString("SupplementalTableFailedValidationCaption"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return validityCheck;
        }

        public override bool validCellValueType(object newValue, TupleHM[] writeCrossing)
        {
            // A numeric entry into any Boolean measure column is refused before the full
            // validation runs.
            if (validNumberObject(newValue))
            {              
                for (int i = 0; i < writeCrossing.Length; i++)
                {
                    if (getMemberDataType(writeCrossing[i].hierarchy, writeCrossing[i].member) == SupplementalDataMeasureMember.ValueType_Boolean)
                    {    
                        return false;
                    }
                }
            }
            if (!isValidNewValue(writeCrossing, newValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>Gets consumer object.</summary>
        ///
        /// <param name="cwb">              The cwb.</param>
        /// <param name="wbrh">             The wbrh.</param>
        /// <param name="wbci">[out]        The wbci.</param>
        ///
        /// <returns>The consumer object.</returns>
        protected override CommonUtils.WriteBackReturn getConsumerObject(CrossingWriteBack cwb, WriteBackResponseHandler wbrh, out WriteBackConsumerInformation wbci)
        {
            wbci = null;
            // Null and numeric entries go through number verification. Anything else is passed
            // through, or formatted as a date.
            if ((cwb.keyedInValue == null) || (cwb.keyedInValue is double) || (cwb.keyedInValue is decimal))
            {
                CommonUtils.WriteBackReturn verifiedReturn = cwb.verifyAndUpdateNumber();
                if (verifiedReturn != CommonUtils.WriteBackReturn.Succeeded)
                {
                    return verifiedReturn;
                }
            }
            else
            {
                for (int i = 0; i < cwb.writeTuples.Length; i++)
                {
                    int valueType = getMemberDataType(cwb.writeTuples[i].hierarchy, cwb.writeTuples[i].member);
                    if ((valueType == SupplementalDataMeasureMember.ValueType_Date) ||
                        (valueType == SupplementalDataMeasureMember.ValueType_Timestamp))
                    {
                        // Only the first date or timestamp tuple drives the formatting.
                        cwb.newValue = _chValueFormat.format(cwb.keyedInValue, this, valueType);
                        break;
                    }
                }

                // If no date formatting happened, the raw keyed-in text is stored unchanged.
                if (cwb.newValue == null)
                {
                    cwb.newValue = cwb.keyedInValue;
                }
            }

            WriteBackConsumerInformationSupplemental cinfo = new WriteBackConsumerInformationSupplemental(
                cwb.writeCrossing, cwb.keyedInCrossing, cwb.cubeCode, cwb.oldValue, cwb.newValue, cwb.suppReplacementCalculatedMember);
            // The provider is looked up by a fixed prefix plus the provider code. The key must
            // match the name the provider was registered under in the book.
            if (isHCM())
            {
                cinfo.wbpi = book.getDataProviderInterface("HCM_SuppDataProv" + supplementalDataProviderCode);
            }
            else
            {
                cinfo.wbpi = book.getDataProviderInterface("SuppDataProv_Generic" + supplementalDataProviderCode);
            }

            wbci = cinfo;
            return CommonUtils.WriteBackReturn.Succeeded;
        }

        /// <summary>The WriteBackDataSupplemental records are done, complete them.</summary>
        ///
        /// <param name="wbrh">      The WBRH.</param>
        /// <param name="wbRecords"> The records.</param>
        public override void completeWriteBackRecords(WriteBackResponseHandler wbrh, List<WriteBackData> wbRecords)
        {
            foreach (WriteBackData wbd in wbRecords)
            {
                if (wbd is WriteBackDataSupplemental)
                {
                    ((WriteBackDataSupplemental)wbd).sdpi = _supplementalDataProviderInterface;

                    // A readCrossing[] was stored away for chunking when the WBD lands in the CH of this object
                    // After we call this - we have no chunking support so update the readCrossing based upon what the
                    // V1 Query has right now    
                    // There could be a situation where we're asked to handle a WBD for a different chunk display state and not the current one.
                    // When the engine does it's stuff - we'll be in TABLE modality handling chunkdisplaytable events as we get partial WBD results
                    // if we're on a different member than we were before (initially the detail hierarchy being the most important hierarchy on the 
                    // few chunk handlers in a SupplementalTable - we could get a WBD result for a different detail member member after the partialWBD
                    if (consumerWBViewDataDict != null && consumerWBViewDataDict.Count > 0 && consumerWBViewDataDict.ContainsKey(wbd))
                    {
                        // The read crossing is rebuilt from the stored view coordinate in TABLE
                        // mode. This way a result that arrives for another detail member still
                        // lands on its own cells rather than on the current display state.
                        if (consumerWBViewDataDict[wbd].dcoord.isValid())
                        {
                            wbd.readCrossing = new Crossing(getQuery().getCrossing(consumerWBViewDataDict[wbd].dcoord.toQueryCoordinate(this),
                                Model.Constants.CrossingQueryMode.ReadComplete, false), getQuery());
                        }
                    }
                }
            }
        }

        ///<summary>Validate a number entry.</summary>
        /// <param name="measureMem">a member of the selected measures hierarchy.</param>
        /// <param name="newValue">  value entered by the user.</param>
        public String validate(SupplementalDataMeasureMember measureMem, Object newValue)
        {
            if (measureMem == null) return null;
            // A string measure with no validation accepts any text.
            if ((measureMem.validation == null) && (measureMem.valueType == SupplementalDataMeasureMember.ValueType_String)) return null;

            string failMessage = null;

            String displayName = measureMem.name;
            // The display name follows the measure hierarchy's display mode in the query, so
            // messages name the measure the way the column header shows it.
            QueryHierarchy measureHierarchy = getQuery().getQueryHierarchy(getMeasureHierarchy().dimensionTypeId);
            if (measureHierarchy != null)
            {
                displayName = measureMem.getDisplayString(measureMem, measureHierarchy.displayModeEnum);
            }

            if ((measureMem.valueType == SupplementalDataMeasureMember.ValueType_Number) ||
                    (measureMem.valueType == SupplementalDataMeasureMember.ValueType_Integer))
            {
                if (!(newValue is double))
                {
                    failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationNotNumValue"), displayName);
                    return failMessage;
                }
                if (measureMem.valueType == SupplementalDataMeasureMember.ValueType_Integer)
                {
                    // The modulo test rejects fractions: 2.5 % 1 is 0.5 and fails, while 3.0 % 1
                    // is 0 and passes on to the range check.
                    if (((double)newValue % 1) != 0)
                    {
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationNotIntValue"), displayName);
                        return failMessage;
                    }
                    // check for min/max overflows
                    try
                    {
                        // Parsing the double's text detects values outside Int32. "3000000000"
                        // throws OverflowException, and exponent forms such as "1E+20" throw
                        // FormatException. Both are reported as not an integer.
                        Int32.Parse(newValue.ToString());
                    }
                    catch (FormatException ewow)
                    {
                        Global.DebugMessage(ewow.Message, Global.DebugMessageLevel.Error);
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationNotIntValue"), displayName);
                        return failMessage;
                    }
                    catch (OverflowException ewow)
                    {
                        Global.DebugMessage(ewow.Message, Global.DebugMessageLevel.Error);
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationNotIntValue"), displayName);
                        return failMessage;
                    }
                }
                if (measureMem.validation != null)
                {
                    if ((measureMem.validation.minValue != Double.NaN) &&
                            ((newValue == null) || ((double)newValue < measureMem.validation.minValue)))
                    {
                        // The min and max checks both run. If both fail, the max message
                        // overwrites the min one and is the one returned.
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationMinValue"),
                                displayName, measureMem.validation.minValue);
                    }
                    if ((measureMem.validation.maxValue != Double.NaN) &&
                            ((newValue == null) || ((double)newValue > measureMem.validation.maxValue)))
                    {
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationMaxValue"),
                                displayName, measureMem.validation.maxValue);
                    }
                }
            }
            else if ((measureMem.valueType == SupplementalDataMeasureMember.ValueType_String) ||
                     (measureMem.valueType == SupplementalDataMeasureMember.ValueType_Boolean))
            {
                if ((measureMem.validation != null) && (measureMem.validation.validStrings != null))
                {
                    Boolean found = false;
                    // String measures match the list exactly, case included. Boolean measures
                    // upper-case the entry first, so "true" matches "TRUE".
                    foreach (String val in measureMem.validation.validStrings) // it was all uppercase when we got it - at least from PUGetData
                    {
                        if (measureMem.valueType == SupplementalDataMeasureMember.ValueType_String) // taking case into account
                        {
                            if ((newValue != null) && (val != null) && val.Equals(newValue.ToString()))
                            {
                                found = true;
                                break;
                            }
                        }
                        else // taking case out of the equation
                        {
                            if ((newValue != null) && (val != null) && val.Equals(newValue.ToString().ToUpperInvariant()))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationStringList"), displayName);
                    }
                }
            }
            else if (measureMem.valueType == SupplementalDataMeasureMember.ValueType_Date)
            {
                if (!(newValue is DateTime))
                {
                    failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationNotDateValue"), displayName);
                    return failMessage;
                }
                if (measureMem.validation != null)
                {
                    DateTime newDate = (DateTime)newValue;
                    DateTime minDate = DateTime.MinValue;
                    DateTime maxDate = DateTime.MaxValue;

                    // A bound of 0 or of Constants.Excel_Zero_Date means no limit on that side, so
                    // the DateTime.MinValue or MaxValue default stays.
                    if (measureMem.validation.minValue != 0 && measureMem.validation.minValue != Constants.Excel_Zero_Date)
                    {
                        minDate = convertValueToDateTime(measureMem.validation.minValue);
                    }

                    if (measureMem.validation.maxValue != 0 && measureMem.validation.maxValue != Constants.Excel_Zero_Date)
                    {
                        maxDate = convertValueToDateTime(measureMem.validation.maxValue);
                    }

                    if (newValue == null || newDate < minDate)
                    {
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationMinDateValue"),
                                displayName, minDate.ToShortDateString());
                    }

                    if (newValue == null || newDate > maxDate)
                    {
                        failMessage = String.Format(_rmT.GetString("SupplementalTableFailedValidationMaxDateValue"),
                                displayName, maxDate.ToShortDateString());
                    }
                }
            }
            return failMessage;
        }

        private DateTime convertValueToDateTime(object aValue)
        {
            if (aValue is double) // just to safeguard if a server sends something else as a validation object... may as well write in a switch too...
            {
                // The value is read as milliseconds since 1970-01-01 and converted to local time.
                // The epoch has an unspecified kind, so ToLocalTime treats it as UTC. For example,
                // 86400000 gives 1970-01-02 00:00 UTC, which is then shifted by the local offset.
                DateTime epoch2 = new DateTime(1970, 1, 1, 0, 0, 0);
                // we have to do this because we're not using milliseconds from the epoch like java is...
                // and we're adding the local time zone offset to that epoch, resulting in the time down to the second
                return (new DateTime(epoch2.Ticks) + new TimeSpan((long)((double)aValue * TimeSpan.TicksPerMillisecond))).ToLocalTime();
            }

            // Any non-double bound falls back to the DateTime built from
            // Constants.Excel_Zero_Date, read as ticks.
            return new DateTime(Constants.Excel_Zero_Date);
        }
    }
}
