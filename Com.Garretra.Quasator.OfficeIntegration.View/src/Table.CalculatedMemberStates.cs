using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Linq;
using MemberSelectionHierarchyRule = Com.Garretra.Quasator.OfficeIntegration.Model.MemberSelectionHierarchyRule;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	/// <summary>
	/// List member queried table
	/// </summary>
	public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
	{
        // AA Tokens

        /// <summary>
        /// proxy method to access calculatedMemberStates.
        ///
        /// General programming pattern is to check if the calculated members exist and are enabled. If they are,
        /// then take the calculatedMemberState, create a member selection rule from the state, and then clone
        /// the appropriate query hierarchy, and then call getSpreadsheetMembers
        /// [NOTE: No new fetch, just chunk rendering]
        /// </summary>
        /// <returns>Ordered set of calculated member </returns>
        public CalculatedMemberState[] getCalculatedMemberStates()
        {
            CalculatedMember[] calcMeberAr = getCalculatedMembers();
            if (calcMeberAr == null)
            {
                return null;
            }

            CalculatedMemberState[] calculatedMemberStates = new CalculatedMemberState[calcMeberAr.Length];

            CalculatedMemberState[] states = _calculatedMemberStates;
            // With no stored states, every member is disabled and gets its index as its priority,
            // so the result follows getCalculatedMembers() order.
            if (states == null || states.Length == 0)
            {
                for (int i = 0; i < calcMeberAr.Length; i++)
                {
                    calculatedMemberStates[i] = new CalculatedMemberState(calcMeberAr[i], false, i);
                }
                return calculatedMemberStates;
            }
          
            ArrayList priorityList = new ArrayList();
            ArrayList orderList = new ArrayList();

            // slot things into the correct placement
            for (int i = 0; i < states.Length; i++)
            {
                CalculatedMember cm = states[i].getCalculatedMember(this);
                if (cm == null)
                {
                    continue;
                }
                if (priorityList.Count == 0)
                {
                    priorityList.Add(states[i]);
                }
                else
                {
                    bool added = false;
                    for (int q = 0; q < priorityList.Count; q++)
                    {
                        if (states[i].priority <= (((CalculatedMemberState)priorityList[q]).priority))
                        {
                            priorityList.Insert(q, states[i]);
                            added = true;
                            break;
                        }
                    }
                    if (!added)
                    {
                        priorityList.Add(states[i]);
                    }
                }

                orderList.Add(cm);
            }

            // now add the things that we don't have operations for at the beginning...
            int qq = 0;
            // The result array is sized from calcMeberAr. Two stored states that resolve to the
            // same member, or to a member not in calcMeberAr, can overflow it.
            foreach (CalculatedMember cm in calcMeberAr)
            {
                if (!orderList.Contains(cm))
                {
                    calculatedMemberStates[qq] = new CalculatedMemberState(cm, false, -1);
                    qq++;
                }
            }

            foreach(CalculatedMemberState cms in priorityList)
            {
                calculatedMemberStates[qq] = cms;
                qq++;
            }

            return calculatedMemberStates;
        }

        /// <summary>
        /// Stores the states as given, then resets, once each, only the query chunks whose
        /// hierarchies carry a listed member. Without a query only the stored states change.
        /// </summary>
        public void setCalculatedMemberStates(CalculatedMemberState[] calculatedMemberStates)
        {
            _calculatedMemberStates = calculatedMemberStates;

            Model.Query q = getQuery();
            if (q == null)
            {
                return;
            }

            List<QueryChunk> qcL = new List<QueryChunk>();

            foreach (CalculatedMemberState cms in calculatedMemberStates)
            {
                CalculatedMember cm = cms.getCalculatedMember(this);
                if (cm != null)
                {
                    int dimTypeId = cm.getDimTypeId(q);
                    QueryChunk qc = q.getQueryChunkContainingHierarchy(dimTypeId);
                    if (qc != null && !qcL.Contains(qc))
                    {
                        qcL.Add(qc);
                    }
                }
            }

            if (qcL.Count > 0)
            {
                resetQueryChunks(qcL.ToArray(), true);
            }
        }

        CalculatedMemberState getCalculatedMemberState(CalculatedMember cm)
        {
            CalculatedMemberState[] csm = getCalculatedMemberStates();
            if (csm == null || csm.Length == 0)
            {
                return null;
            }

            foreach (CalculatedMemberState cs in csm)
            {
                if (cs.getCalculatedMember(this) == cm)
                {
                    return cs;
                }
            }

            return null;
        }

        public bool hasEnabledCalculatedMembers()
        {
            CalculatedMember [] cmar = getEnabledCalculatedMembers();
            if(cmar == null || cmar.Length == 0)
            {
                return false;
            }
            return true;
        }

        public CalculatedMember[] getEnabledCalculatedMembers()
        {
            return getCalculatedMembers(true);
        }

        public CalculatedMember[] getEnabledCalculatedMembers(int dimTypeId)
        {
            return getCalculatedMembers(true, dimTypeId);
        }

        public CalculatedMember[] getDisabledCalculatedMembers(int dimTypeId)
        {
            return getCalculatedMembers(false, dimTypeId);
        }

        /// <summary>
        /// A dimTypeId of 0 means any dimension. The query is needed only to resolve a member's
        /// dimension type. Returns null when no states exist or the query is missing; otherwise
        /// returns a possibly empty array in state order.
        /// </summary>
        CalculatedMember[] getCalculatedMembers(bool enabled, int dimTypeId = 0)
        {
            CalculatedMemberState[] cmsAr = getCalculatedMemberStates();
            if (cmsAr == null || cmsAr.Length == 0)
            {
                return null;
            }

            Model.Query q = null;
            if (dimTypeId != 0)
            {
                q = getQuery();
                if (q == null)
                {
                    return null;
                }
            }

            List<CalculatedMember> enabledL = new List<CalculatedMember>(cmsAr.Length);
            foreach (CalculatedMemberState cms in cmsAr)
            {
                // Given the enabled state index we want to arrive at the new set
                if (cms.enabled == enabled)
                {
                    CalculatedMember cm = cms.getCalculatedMember(this);
                    if (cm != null)
                    {
                        if (dimTypeId == 0 || cm.getDimTypeId(q) == dimTypeId)
                        {
                            enabledL.Add(cm);
                        }
                    }
                }
            }
            return enabledL.ToArray();
        }

        public void setCalculatedMembers(CalculatedMember[] cms)
        {
            // this is used by table functions at this point
            // we should look at this to utilize more of a delta
            // rather than a complete resetQueryChunks
            Model.Query q = getQuery();
            if (q == null)
            {
                return;
            }

            // Each old member is kept if a new one matches it on both dimension type and code. It
            // is then neither removed nor re-added, but its chunk is still reset. Old members with
            // no match are removed and unmatched new members are added.
            bool isCurrent = (calculatedMembers != null && calculatedMembers.Length != 0);
            bool willBe = (cms != null && cms.Length != 0);

            // lists 
            ArrayList newCms = new ArrayList();
            ArrayList obliteratedCms = new ArrayList();
            ArrayList sameCms = new ArrayList();

            if (!isCurrent && !willBe)
            {
                return;
            }
            else if (!isCurrent && willBe)
            {
                newCms.AddRange(cms);
            }
            else if (isCurrent && !willBe)
            {
                obliteratedCms.AddRange(calculatedMembers);
            }
            else
            {
                obliteratedCms.AddRange(calculatedMembers);

                // there are CMS to add and Table already has CMS
                foreach(CalculatedMember cm in cms)
                {
                    CalculatedMember beCloned = null;
                    foreach(CalculatedMember cm2 in obliteratedCms)
                    {
                        if (cm2.getDimTypeId(q) == cm.getDimTypeId(q) &&
                            cm2.code.CompareTo(cm.code) == 0)
                        {
                            beCloned = cm2;
                            break;
                        }
                    }

                    if (beCloned != null)
                    {
                        obliteratedCms.Remove(beCloned);
                        sameCms.Add(beCloned);
                    }
                    else
                    {
                        newCms.Add(cm);
                    }
                }
            }

            // by now, we know which cms to obliterate and which cms to add. In the end, we will
            // be resetting query chunks, but this method is used to do so without resetting all query
            // chunks.
            ArrayList queryChunks = new ArrayList();
            if (obliteratedCms.Count > 0)
            {
                // Removal runs before calculatedMembers is replaced. The add and remove helpers
                // collect the chunks they touch into queryChunks, so each affected chunk is reset
                // once at the end.
                removeCalculatedMembersFromQuery((CalculatedMember[])obliteratedCms.ToArray(typeof(CalculatedMember)), queryChunks);
            }

            // add our new members to the table...
            calculatedMembers = cms;

            if (newCms.Count > 0)
            {
                addCalculatedMembersToQuery((CalculatedMember[])newCms.ToArray(typeof(CalculatedMember)), queryChunks);
            }

            if (sameCms.Count > 0)
            {
                // we need to add query chunks containing the dimTypeId to the resetQuery
                foreach (CalculatedMember cm in sameCms)
                {
                    QueryChunk qc = q.getQueryChunkContainingHierarchy(cm.getDimTypeId(q));
                    if (qc != null && !queryChunks.Contains(qc))
                    {
                        queryChunks.Add(qc);
                    }
                }
            }

            resetQueryChunks((QueryChunk[])queryChunks.ToArray(typeof(QueryChunk)), true);

        }

        public Hierarchy getHierarchy(int dimTypeId)
        {
            Model.Query q = getQuery();
            if (q == null)
            {
                return null;
            }
            Cube cube = q.cube;
            if (cube == null)
            {
                return null;
            }
            return cube.getHierarchyByDimensionType(dimTypeId);
        }

        // end AA Tokens

        public string getOwnerName()
        {
            return name;
        }

        public bool timeRollUpEnabled()
        {
            if (timeRollUpInfo == null || !timeRollUpInfo.enabled)
            {
                return false;
            }
            return true;
        }

        public bool automaticAllocationEnabled()
        {
            if (automaticAllocation == null || !automaticAllocation.enabled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Weights line up with sourceDimIds. The default 0 means no weight. A specified member
        /// supplies its member id. The time dimension gets the period count forced to be zero or
        /// negative; for example, numTimePeriods 3 gives -3. Int32.MaxValue means no period weight.
        /// Returns false only when a named weight cube is not found.
        /// </summary>
        public bool getAutomatedAllocationWeights(int[] sourceDimIds, out int weightVCubeId, out int[] weights)
        {
            weightVCubeId = -1;
            weights = new int[0];

            weights = new int[sourceDimIds.Length];
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i] = 0; // reset
            }

            Cube cube = null;
            if (automaticAllocation.cubeCode != null && automaticAllocation.cubeCode.Length > 0)
            {
                cube = book.getCube(automaticAllocation.cubeCode);
                if (cube == null)
                {
                    return false;
                }
            }
            else
            {
                // An empty or null cube code falls back to the form's own cube, and its Id becomes
                // weightVCubeId.
                cube = getQuery().cube;     // use form cube
            }
            weightVCubeId = (cube as MetaDataEntity).Id;

            if (automaticAllocation.specifiedMembers != null && automaticAllocation.specifiedMembers.Count > 0)
            {
                foreach (DimTypeMemberCode dtmc in automaticAllocation.specifiedMembers)
                {
                    // get the dimenstion, and hence the id
                    Hierarchy hier = cube.getHierarchyByDimensionType(dtmc.dimTypeCode);
                    for (int i = 0; i < sourceDimIds.Length; i++)
                    {
                        if (sourceDimIds[i] == hier.dimensionDTO.ID)
                        {
                            Member m = hier.getMember(dtmc.memberCode);
                            // An unknown member code leaves that weight at 0 and stops looking for
                            // this specified member only.
                            if (m == null) // no member to use as weight
                            {
                                break;
                            }
                            weights[i] = m.Id;
                            break;
                        }
                    }
                }
            }

            // need to do numTimePeriods
            if (automaticAllocation.numTimePeriods != Int32.MaxValue)
            {
                Hierarchy hier = cube.getTimeHierarchy();
                for (int i = 0; i < sourceDimIds.Length; i++)
                {
                    if (sourceDimIds[i] == hier.dimensionDTO.ID)
                    {
                        int val = automaticAllocation.numTimePeriods;
                        if (val > 0)
                        {
                            val *= -1;
                        }
                        weights[i] = val;
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An invalid coordinate is never a writable roll-up. Otherwise the data chunk's attribute
        /// map decides, and an existing Data chunk is needed.
        /// </summary>
        public bool isWritableRollUp(QueryCoordinate qcoord)
        {
            if (!qcoord.isValid())
            {
                return false;
            }

            Query q = getQuery();
            DataChunk dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
            DataChunkCoordinate coord = getDataChunkCoordinate(qcoord);
            return (!dataChunk.attributeMap.isWritableRollUpNotWritable(coord));
        }


        /// <summary>
        /// needed for protection
        /// checks to see if the passed in dimTypeCode and hierCode are shared slicer listeneres
        /// </summary>
        SharedSlicer foundSharedSlicer(string dimTypeCode, string hierCode)
        {
            SharedSlicer[] arSsl = getSharedSlicers();
            if(arSsl.isNullOrEmpty())
            {
                return null;
            }
            foreach(SharedSlicer ss in arSsl)
            {
                if(ss.dimTypeCode.CompareTo(dimTypeCode)==0 && ss.hierarchyCode.CompareTo(hierCode) == 0)
                {
                    return ss;
                }
            }
            return null;
        }

        public bool isSharedSlicerListener(Hierarchy hierarchy)
        {
            if(hierarchy == null)
            {
                return false;
            }
            return (foundSharedSlicer(hierarchy.dimensionTypeCode, (hierarchy as MetaDataEntity).Code) != null);
        }


        /// <summary>
        /// derived class should return a FA if they support it,
        /// otherwise simple return null
        /// </summary>
		virtual protected MemberSelectionHierarchyRule getFormsetAnalysisRule()
		{
			return null;
		}

        /// <summary>
        /// A bitmask of -1 means "not given" and is replaced by getBitMaskForProtectionVisibility()
        /// just before the result is built.
        /// </summary>
        public DataProtectionInfo getProtectionInformation(int bitmask=-1)
        {
            Query q = getQuery();
            SharedSlicer[] sharedSlicers = getSharedSlicers();

            // this is a backwards compatibility thing...
            // right now this data protection functionality
            // is only really needed to be calculated when
            // a BI+ form is being rendered, or a form
            // is being saved in BI+
            int formSetId = -1;
            int formId = -1;
            int appType = 0;
            int targetDimension = -1;
            int targetHierarchy = -1;

            // Without a target provider the form set id, form id and target dimension and
            // hierarchy stay at -1 and the app type at 0, so no query hierarchy can match the
            // target and the implicit writable parent rule is added below if the cube has a target
            // hierarchy.
            TargetProviderInterface tpi = book.serverProvider.getTPI();
            if(tpi != null)
            {
                targetDimension = tpi.getTargetDimension();
                targetHierarchy = tpi.getTargetHierarchy(targetDimension);
                formId = tpi.getFormId();
                formSetId = tpi.getFormSetId();
                appType = CommonUtils.getAppType(tpi.getBudgetMode());
            }


            // Writable by period...
            bool writableByPeriodFirstHierchyFirstMember = false;
            int editableRangeStart = 0;
            int editableRangeEnd = 0;


            Dictionary<int, List<string>> memberSelectionRuleMemberCodesByDimensionTypeId = q.getMemberSelectionRuleMemberCodesByDimensionTypeId();
            // this call just makes sure the MDC objects are stocked with their 'code' value
            if (q.cube != null)
            {
                // Run before the loop so that the member selection rules built below can resolve
                // members by code.
                q.cube.fetchMemberStrings(null, memberSelectionRuleMemberCodesByDimensionTypeId);
            }

            bool writableParentFound = false;

            List<MemberSelectionHierarchyRule> rulesL = new List<MemberSelectionHierarchyRule>();
            foreach(QueryHierarchy qh in q.getQueryHierarchies())
            {
                QueryHierarchy localRetrieveQueryHier = qh;

                // Client-side hierarchies are skipped, so they contribute no selection rule.
                if (localRetrieveQueryHier.clientHierarchy)
                {
                    continue;
                }

                Query oQuery = q;
                Hierarchy loopHier = localRetrieveQueryHier.getMetaDataHierarchy(oQuery.cube, oQuery);

                // The per-hierarchy flag drives the member fill-in below; the outer flag records
                // whether any hierarchy matched the target.
                bool writeableParentFound = false;
                if (loopHier.dimensionDTO.ID == targetDimension && (loopHier as MetaDataEntity).Id == targetHierarchy)
                {
                    writableParentFound = true;
                    writeableParentFound = true;
                }
                //
                // calculate the means with which what writeable by period is set
                //
                if (loopHier.dimensionTypeRole == Constants.DimTypeRole_Time)
                {
                    QueryPeriodMember[] periodMembers = localRetrieveQueryHier.membersPeriodPre;
                    if (periodMembers != null && periodMembers.Length >= 1)
                    {
                        writableByPeriodFirstHierchyFirstMember = true;
                        editableRangeStart = periodMembers[0].editableRangeStart;
                        editableRangeEnd = periodMembers[0].editableRangeEnd;
                    }
                }

                // broken FA desktop fix
                if (sharedSlicers != null && sharedSlicers.Length != 0)
                {
                    SharedSlicer foundSS = foundSharedSlicer(loopHier.dimensionTypeCode, (loopHier as MetaDataEntity).Code);
                    if (foundSS != null)
                    {
                        // found a shared slicer, so now, we almost need to become
                        // the reference table.
                        Table table = book.getTable(foundSS.sourceTableName);
                        oQuery = table.getQuery();
                        localRetrieveQueryHier = oQuery.getQueryHierarchy(loopHier.dimensionTypeId);
                    }
                }

                MemberSelectionHierarchyRule selMemberRule = localRetrieveQueryHier.getMemberSelectionHierarchyRules(oQuery.cube);

                // broken FA desktop
                if ((selMemberRule == null || selMemberRule.memberIds == null|| selMemberRule.memberIds.Length==0) && writeableParentFound == true)					
                {
                    Member[] members = localRetrieveQueryHier.getNavigableMembersFlat(oQuery.cube, oQuery);
                    if (members != null && members.Length != 0)
                    {
                        if (selMemberRule == null)
                        {
                            selMemberRule = new MemberSelectionHierarchyRule();
                            selMemberRule.dimensionTypeID = loopHier.dimensionTypeId;
                            selMemberRule.includeVCs = false;
                        }
                        selMemberRule.memberIds = new int[members.Length];

                        int q_i = 0;
                        foreach (Member dtm in members)
                        {
                            selMemberRule.memberIds[q_i] = dtm.Id;
                            q_i++;
                        }

                        selMemberRule.memberSelectionRuleTypes = new int[selMemberRule.memberIds.Length];
                        for (int q_j = 0; q_j < selMemberRule.memberSelectionRuleTypes.Length; q_j++)
                        {
                            selMemberRule.memberSelectionRuleTypes[q_j] = 9;
                        }

                    }
                }

                if (selMemberRule != null)
                {
                    rulesL.Add(selMemberRule);
                }
            }


            // need to add the implicit writable parent
            // if necessary...
            if(writableParentFound == false)
            {
                Hierarchy h = q.cube.getTargetHierarchy();
                if (h != null)
                {
                    MemberSelectionHierarchyRule additionRule = new MemberSelectionHierarchyRule();
                    additionRule.dimensionTypeID = h.dimensionTypeId;
                    additionRule.includeVCs = false;
                    additionRule.memberIds = new int[0];
                    additionRule.memberSelectionRuleTypes = new int[0];
                    rulesL.Add(additionRule);
                }
            }

            List<int> dtIds = new List<int>();

            // this leaves only Dims that are potentially writeable
            Hierarchy[] hierAr = q.getAvailableHierarchies(false);
            if(hierAr != null && hierAr.Length != 0)
            {
                foreach(Hierarchy h in hierAr)
                {
                    if (h.isServer())
                    {
                        dtIds.Add(h.dimensionTypeId);
                    }
                }
            }


            // need to get the analysis rule
            MemberSelectionHierarchyRule analysisRules = getFormsetAnalysisRule();


            if (bitmask == -1)
            {
                bitmask = getBitMaskForProtectionVisibility();
            }


            return new DataProtectionInfo(rulesL.ToArray(), analysisRules, ReconcileRules.toSortedDictionary(q.cube, reconcileRulesInfo),
                dtIds, name, readOnly, q.cube.Id, q.parentsAreWritable(), formSetId, formId, appType, 
                writableByPeriodFirstHierchyFirstMember, editableRangeStart, editableRangeEnd, getFilterMemberCombinationsString(), bitmask);
        }


        /// <summary>
        /// Despite the name, this returns the ids from dimensionsToEvaluate that are among the
        /// query's available hierarchies when called with true, in input order and keeping
        /// duplicates. Null or empty input, or no query, gives an empty array.
        /// </summary>
        public int[] getDimensionsOffTheTable(int [] dimensionsToEvaluate)
        {
            Query q = getQuery();
            if (q == null)
            {
                return new int[0];  // meeh? не имаш ми
            }

            if (dimensionsToEvaluate == null || dimensionsToEvaluate.Length == 0)
            {
                return new int[0];  // meeh? не имаш ми
            }

            Hierarchy[] hierArOnTable = q.getAvailableHierarchies(true);
            if(hierArOnTable == null || hierArOnTable.Length == 0)
            {
                return new int[0];  // meeh? не имаш ми
            }

            HashSet<int> dimsOnTable = new HashSet<int>();
            foreach(Hierarchy h in hierArOnTable)
            {
                int id = h.dimensionDTO.ID;
                if(!dimsOnTable.Contains(id))
                {
                    dimsOnTable.Add(id);
                }
            }


            List<int> dimsOffTable = new List<int>(dimensionsToEvaluate.Length);
            foreach(int dimId in dimensionsToEvaluate)
            {
                if(dimsOnTable.Contains(dimId))
                {
                    dimsOffTable.Add(dimId);
                }
            }

            return dimsOffTable.ToArray();
        }


        /// <summary>
        ///  A tale of four flags
        /// </summary>
        public bool sameValueOkForWriteback(WriteBackResponseHandler wbrh, QueryCoordinate qcoord)
        {
            // first take care of the easy cases...
            if (!wbrh.sameValueOkForWriteBack())
            {
                return false;
            }

            if (!automaticAllocationEnabled() && !timeRollUpEnabled())
            {
                return false;
            }

            if (!isWritableRollUp(qcoord))
            {
                return false;
            }

            return true;
        }

        public void generateTableQueryCache()
        {
            Query q = getQuery();
            if (q == null || q.cube == null)
            {
                return;
            }

            if (q.qbw == null)
            {
                q.qbw = new QueryBatchWrite();
            }

            // test to see if measures and frequencies live together... if so, freqencies are null...
            bool measLeaveOnFreqDimension = false;
            bool freqLiveOnMeasDimension = false;

            foreach (QueryHierarchy qh in q.rowQueryChunk.hierarchies)
            {
                if (!measLeaveOnFreqDimension)
                {
                    if (qh.getMetaDataHierarchy(q.cube, q).dimensionTypeRole == Constants.DimTypeRole_Frequency)
                    {
                        measLeaveOnFreqDimension = true;
                    }
                }

                if (!freqLiveOnMeasDimension)
                {
                    if (qh.getMetaDataHierarchy(q.cube, q).dimensionTypeRole == Constants.DimTypeRole_Account)
                    {
                        freqLiveOnMeasDimension = true;
                    }
                }
            }

            // Column hierarchies are scanned only when a role is still unfound among the rows.
            if (!measLeaveOnFreqDimension || !freqLiveOnMeasDimension)
            {
                foreach (QueryHierarchy qh in q.columnQueryChunk.hierarchies)
                {
                    if (!measLeaveOnFreqDimension)
                    {
                        if (qh.getMetaDataHierarchy(q.cube, q).dimensionTypeRole == Constants.DimTypeRole_Frequency)
                        {
                            measLeaveOnFreqDimension = true;
                        }
                    }

                    if (!freqLiveOnMeasDimension)
                    {
                        if (qh.getMetaDataHierarchy(q.cube, q).dimensionTypeRole == Constants.DimTypeRole_Account)
                        {
                            freqLiveOnMeasDimension = true;
                        }
                    }
                }
            }


            DataChunkCoordinate dcc = new DataChunkCoordinate(0, 0);

            Query.getFreqAndAcctMembers(q.getCrossing(dcc.toQueryCoordinate(this), Constants.CrossingQueryMode.ReadComplete, false),
                out q.qbw.frequencyMem, out q.qbw.freqIndex, out q.qbw.acctMem, out q.qbw.acctIndex);


            if (measLeaveOnFreqDimension)
            {
                q.qbw.frequencyMem = null;
            }
            if (freqLiveOnMeasDimension)
            {
                q.qbw.acctMem = null;
            }
        }


        /// <summary>
        /// Maps query indices back to data positions with a linear search. Either part stays -1
        /// when it is not found, when the index arrays are empty, or when the input is invalid.
        /// </summary>
        public DataChunkCoordinate getDataChunkCoordinate(QueryCoordinate qcoord)
        {
            DataChunkCoordinate dccoord;
            dccoord.row = -1;
            dccoord.column = -1;

            if (_rowQueryMemberIndices == null || _rowQueryMemberIndices.Length == 0
                || _columnQueryMemberIndices == null || _columnQueryMemberIndices.Length == 0)
            {
                return dccoord;
            }

            if (!qcoord.isValid())
            {
                return dccoord;
            }

            // first let's find the row
            for (int i = 0; i < _rowQueryMemberIndices.Length; i++)
            {
                if (_rowQueryMemberIndices[i] == qcoord.row)
                {
                    dccoord.row = i;
                    break;
                }
            }

            // then find the column
            for (int i = 0; i < _columnQueryMemberIndices.Length; i++)
            {
                if (_columnQueryMemberIndices[i] == qcoord.column)
                {
                    dccoord.column = i;
                    break;
                }
            }

            return dccoord;
        }

        /// <summary>
        /// Assumes a valid coordinate is within the bounds of the index arrays; the row and column
        /// index arrays are read without a range check.
        /// </summary>
        public QueryCoordinate getQueryCoordinate(DataChunkCoordinate dccoord)
        {
            QueryCoordinate qcoord;

            if (!dccoord.isValid())
            {
                qcoord.row = -1;
                qcoord.column = -1;
                return qcoord;
            }

            qcoord.row = _rowQueryMemberIndices[dccoord.row];
            qcoord.column = _columnQueryMemberIndices[dccoord.column];

            return qcoord;
        }


        /// <summary>
        /// Each id maps to the axis whose chunk holds its hierarchy. Ids found on no axis stay
        /// Blank. Null or empty input, or no query, returns null.
        /// </summary>
        public Chunk.ChunkType[] getChunkTypes(int[] dimTypeIds)
        {
            if (dimTypeIds == null || dimTypeIds.Length == 0)
            {
                return null;
            }

            Model.Query q = getQuery();
            if (q == null)
            {
                return null;
            }

            Chunk.ChunkType[] cta = new Chunk.ChunkType[dimTypeIds.Length];

            for (int i = 0; i < dimTypeIds.Length; i++)
            {
                cta[i] = Chunk.ChunkType.Blank;
                QueryChunk qc = q.getQueryChunkContainingHierarchy(dimTypeIds[i]);
                if (qc != null)
                {
                    if (qc == q.slicerQueryChunk)
                    {
                        cta[i] = Chunk.ChunkType.SlicerSelector;
                    }
                    else if (qc == q.rowQueryChunk)
                    {
                        cta[i] = Chunk.ChunkType.RowHeader;
                    }
                    else if (qc == q.columnQueryChunk)
                    {
                        cta[i] = Chunk.ChunkType.ColumnHeader; ;
                    }
                }
            }
            return cta;
        }


		//
		// Commenting
		//

        /// <summary>Refreshes comments.
        /// Re-fetch comments, either from webservice, if getReplies = true, or from our local cache.
        /// Sets commentThreadL and returns as commentsthreads.
        /// </summary>
        /// <param name="getReplies">True time to go call the webservice. False to just repopulate commentThreadL and _commentID_crossingDict from our cache.</param>
        /// <param name="commentThreads">Out param. The freshly baked comments.</param>
        /// <returns>true if we got new comments, false if we just used our cache</returns>
		public bool refreshComments(bool getReplies, out CommentThread[] commentThreads)
		{
			// Clean comments are served from commentThreadL without a service call; the return
			// value false means the cache was used.
			if (!_commentsDirty)
			{
				commentThreads = commentThreadL.ToArray();
				return false;
			}

			commentThreadL = new List<CommentThread>();

			List<int> commentIds = new List<int>();
			// With no known comment ids, commentThreads is null and the dirty flag stays set, so
			// the next call tries again.
			if (_commentID_crossingDict == null || _commentID_crossingDict.Count <= 0)
			{
				commentThreads = null;
				return false;
			}

			foreach (KeyValuePair<int, Crossing> kvp in _commentID_crossingDict)
			{
				commentIds.Add(kvp.Key);
			}

			cellCommentManager.getComments(commentIds.ToArray(), getReplies, out commentThreads);
			if (commentThreads == null || commentThreads.Length == 0)
			{
				_commentsDirty = false;
				return true;
			}

			// Each returned thread is given the crossing recorded for its comment id before
			// filtering, because the filter matches on ct.crossing.
			foreach (CommentThread ct in commentThreads)
			{
				Crossing cros;
				if (_commentID_crossingDict.TryGetValue(ct.comment.commentID, out cros))
				{
					ct.crossing = cros;
				}
			}

			// The filter clears and rebuilds commentThreadL and returns it as an array, so the
			// loop below adds nothing new.
			commentThreads = commentRemoveErrorCellCommentThreads(commentThreads);

			foreach (CommentThread ct in commentThreads)
			{
				if(!commentThreadL.Contains(ct))
				{
					commentThreadL.Add(ct);
				}
			}

			_commentsDirty = false;
			return true;
		}

		public void deleteCommentThreads()
		{
			commentThreadL = new List<CommentThread>();
			_commentID_crossingDict = new Dictionary<int, Crossing>();
		}

		/// <summary>
		/// Returns true only when the removed thread was the last local comment on its cell;
		/// commentDeleted then clears the cell. An unknown comment id returns false and changes
		/// nothing.
		/// </summary>
		public bool commentThreadDeleted(CommentThread commentThread)
		{

			CommentThread ct = null;
			foreach (CommentThread ct2 in commentThreadL)
			{
				if (ct2.comment.commentID == commentThread.comment.commentID)
				{
					ct = ct2;
					break;
				}
			}
			if (ct != null)
			{
				commentThreadL.Remove(ct);
				_commentID_crossingDict.Remove(ct.comment.commentID);

				// rest of this method is for deciding if we need to blow away the cell.
				// We need to blow away the cell (and not mark the comment dirty) if, and only if, the 
				// webservice says there are no more comment threads for this cell. We have to
				// change the way details work to do this. Right now, it gets the comment 
				// webservice so if we mark the whole table comment dirty, every time we delete a comment
				// we re-detail the whole table. We need to tell it to just refresh the cell...

				List<CommentThread> localCells = book.getCommentFromCrossing(getQuery().cube.Id, commentThread.crossing);
				if (localCells == null || localCells.Count <= 0)
				{
					commentDeleted(ct.crossing);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Signals that the comments on this table have changed.
		/// Table should refresh its comments before its next take.
		/// </summary>
		public void commentThreadUpdated(CommentThread commentThread)
		{
			CommentThread matchingOldCommentThread = null;
			foreach (CommentThread ct in commentThreadL)
			{
				if (ct.comment.commentID == commentThread.comment.commentID)
				{
					matchingOldCommentThread = ct;
					break;
				}
			}
			if (matchingOldCommentThread != null)
			{
				commentThreadL.Remove(matchingOldCommentThread);
			}
			commentThreadL.Add(commentThread);
		}

		/// <summary>
		/// The webservice might return a crossing that has valid codes for the dimTypeCodeId's it queries
		/// (like time and measures) and also has ' ' codes for dimension type codes not in the webservice's
		/// dimTypeCodeId[] (All The Rest, in other words). We want a crossing we can actually display on 
		/// this form, which means all its dimension type id's should be from the crossing we sent to the 
		/// webservice and with 'good' codes. This method pulls those out. All other crossings are discarded. 
		/// Used in conjunction with QueryCoordinate.getSpecsAndAttrs.
		/// </summary>
		public CommentThread[] commentRemoveErrorCellCommentThreads(CommentThread[] commentThreadsAr)
		{
			if (commentThreadsAr == null)
			{
				Global.DebugMessage("commentThreadsAr is null" + name, Global.DebugMessageLevel.Warn);
				return null;
			}

			if (commentThreadsAr.Length == 0)
			{
				Global.DebugMessage("commentThreadsAr no comments" + name, Global.DebugMessageLevel.Warn);
				return commentThreadsAr;
			}

			// commentThreadL is rebuilt here as a side effect. A thread is kept once, by comment
			// id, when its munged crossing equals the crossing of a numeric, non-NaN data cell
			// marked as commented.
			commentThreadL.Clear();

			Dictionary<int, int> commentIds = new Dictionary<int, int>();

			Query q = getQuery();

			foreach (Chunk chunk in chunks)
			{
				if (chunk.type == Chunk.ChunkType.Data)
				{

					DataChunk dch = (DataChunk)chunk;
					for (int r = 0; r < dch.height; r++)
					{
						for (int c2 = 0; c2 < dch.width; c2++)
						{
							// Strings and NaN are skipped before the cast. Any other non-double
							// boxed value would make the (Double) cast throw.
							if (dch.value[r, c2] != null &&
								!(dch.value[r, c2] is string) &&
								!Double.IsNaN((Double)dch.value[r, c2]) &&
								dch.attributeMap.isCellComment(r, c2))
							{
								DataChunkCoordinate dcCoord = new DataChunkCoordinate(r, c2);

								QueryCoordinate qc = dcCoord.toQueryCoordinate(this);

								Crossing crossingXXX = new Crossing(q.getCrossing(qc,
									Constants.commentCrossingQueryMode, false), q);
								crossingXXX = mungeCrossingToEliminateEquivalents(crossingXXX, false);

								// Iterate over original comments filtering out duplicates and crossing we don't want

								foreach (CommentThread ct in commentThreadsAr)
								{
									Crossing munged = mungeCrossingToEliminateEquivalents(ct.crossing, false);
									if (munged != null && munged.crossingCodes.Equals(crossingXXX.crossingCodes))
									{
										if (!commentIds.ContainsKey(ct.comment.commentID))
										{
											commentIds.Add(ct.comment.commentID, 1);
											commentThreadL.Add(ct);
						
										}
									}
								}
							}
						}
					}
				}
			}
			return commentThreadL.ToArray();
		}
	}
}
