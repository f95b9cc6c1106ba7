/*
 * Loads cell metadata rules (protection, visibility and held rules) for one cube, form set and
 * form from the server, and writes them back through set, add, update and delete requests.
 * getCellProtectionRules resolves each server rule into a RuleObject of cube members keyed by
 * dimension type code; convertRuleObjectToCellProtectionRuleDTO turns RuleObjects back into
 * request DTOs. setRuleAtCrossing applies or removes a rule on selected grid crossings: it fetches
 * the existing rules, matches each crossing against them, sorts the results into new, modified and
 * to-delete lists, and then sends add, update and delete requests in that order. It stores the
 * table's query in _query first, and the private instance helpers resolve crossings against that
 * query. Each successful write ends with updateChangedRulesVersions, which bumps the book's
 * per-cube version counters for the rule kinds in the mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server;
using ODCSI = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using FMExcelServiceI = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /*
     * This class handles the loading and saving of cell metadata rules on the
     * client and on the server.
     */
    public class CellMetadataHandler
    {
        Table _table;
        /// <summary>
        /// Set at the start of setRuleAtCrossing. findCellProtectionRule, addMemberToExistingRule,
        /// deleteMemberFromExistingRule and createCellProtectionRule resolve crossing tuples
        /// against it, so they are only usable after that assignment.
        /// </summary>
        Query _query;
        Dictionary<string, Hierarchy> _dimTypeCodeRoleDict = new Dictionary<string, Hierarchy>();

        /// <summary>
        /// Client-side form of one server rule. Each per-dimension dictionary is keyed by the
        /// hierarchy's dimension type code. memsPerDim[code][i] pairs with memRulesPerDim[code][i],
        /// the selection byte for that member, so the two arrays for one code must have the same
        /// length.
        /// </summary>
        public class RuleObject
        {
            public int ruleId;
            public int vcubeId;
            public int ruleType;
            public int order;
            public Dictionary<string, Member[]> memsPerDim;
            public Dictionary<string, byte[]> memRulesPerDim;
            /// <summary>
            /// Server selector id per dimension code, which lets the selector ids survive a write.
            /// The dictionary may be null or lack a code; the selector id is then left at the DTO's
            /// default.
            /// </summary>
            public Dictionary<string, int> dimTypeMemSelectorIdsPerDim;
            public int protectType;
            /// <summary>
            /// Copied from the server rule's level when loaded;
            /// convertRuleObjectToCellProtectionRuleDTO does not read it.
            /// </summary>
            public int ruleLevel;
            
            public RuleObject()
            {

            }

            /// <summary>
            /// Stores the dictionaries by reference, so later changes to them are visible through
            /// this object.
            /// </summary>
            public RuleObject(int ruleIdParam , int vcubeIdParam, Dictionary<string, Member[]> members, 
                Dictionary<string, byte[]> memRulesPerDimParam, Dictionary<string, int> dtmsIdDict, 
                int ruleTypeParam, int protectTypeParam , int orderParam, int level)
            {
                this.ruleId = ruleIdParam;
                this.vcubeId = vcubeIdParam;
                this.memsPerDim = members;
                this.memRulesPerDim = memRulesPerDimParam;
                this.dimTypeMemSelectorIdsPerDim = dtmsIdDict;
                this.ruleType = ruleTypeParam;
                this.order = orderParam;
                this.protectType = protectTypeParam;
                this.ruleLevel = level;
            }
        }

        /// <summary>
        /// The mask ruleTypeAndScope is tested against each rule's level and becomes protectType
        /// and level of created rules; ruleType is the rule's type value. If crossings is null,
        /// every rule on the cube matching the mask is removed or stripped of the mask bits.
        /// Otherwise each crossing is matched and a rule is added, extended, narrowed, retyped or
        /// deleted depending on deleteRule. Version counters are bumped only if at least one
        /// request was sent.
        /// </summary>
        public void setRuleAtCrossing(ServerProviderInterface spi, int formSetId, int formId, Table table, Crossing[] crossings, int ruleTypeAndScope, int ruleType, bool deleteRule)
        {
            // Rules created in this call; later crossings can extend them before they are sent in
            // one add request.
            List<ODCSI.CellProtectionRuleDTO> cprNew;
            // Rules to delete whole; only their ids are sent at the end.
            List<ODCSI.CellProtectionRuleDTO> cprHeld;
            // Existing server rules changed in place, sent in one update request. Contains checks
            // keep each rule in it once.
            List<ODCSI.CellProtectionRuleDTO> cprModified;

            ODCSI.VCubeDTO vcDTO = new ODCSI.VCubeDTO();
            ODCSI.getCellProtectionRulesRequest ruleReq;
            ODCSI.CellProtectionRuleDTO[] allRules;
            List<ODCSI.CellProtectionRuleDTO> allRulesListAfterFilterByOrder;
            PerfTimer t;
            // Stays -1 when crossings is null or nothing is tracked. findCellProtectionRule and
            // closeEnough treat a negative value as "any dimension may differ".
            int bestDimTypeForRepeats = -1;
            bool somethingChanged = false;

            // Must be set before any instance helper runs.
            _table = table;
            _query = table.getQuery();

            if (crossings != null)
            {
                // One member-id list per dimension type id found on the column and row axes,
                // skipping dimensions isIgnoredDimension rejects. Each dimension type is expected
                // once across both axes, since Dictionary.Add throws on a repeated key.
                Dictionary<int, List<int>> dimsToTrack = new Dictionary<int, List<int>>();
                foreach (QueryHierarchy qh in _query.columnQueryChunk.hierarchies)
                {
                    Hierarchy hier = qh.getMetaDataHierarchy(_query.cube, _query);

                    if (isIgnoredDimension(hier))
                        continue;

                    dimsToTrack.Add(qh.getDimTypeId(_query), new List<int>());
                }

                foreach (QueryHierarchy qh in _query.rowQueryChunk.hierarchies)
                {
                    Hierarchy hier = qh.getMetaDataHierarchy(_query.cube, _query);

                    if (isIgnoredDimension(hier))
                        continue;

                    dimsToTrack.Add(qh.getDimTypeId(_query), new List<int>());
                }

                // Each tuple in a tracked dimension appends its member id, so repeats are counted.
                // The dimension with the most entries becomes bestDimTypeForRepeats.
                for (int i = 0; i < crossings.Length; i++)
                {
                    foreach (TupleHM th in crossings[i].getTuples(_query))
                    {
                        List<int> theList;
                        if (dimsToTrack.TryGetValue(th.hierarchy.dimensionTypeId, out theList))
                        {
                            theList.Add(th.member.Id);
                        }
                    }
                }

                // Starting at -1 lets even a dimension with an empty list be chosen. Because the
                // comparison is strict, on a tie the first dimension enumerated keeps the spot.
                // Example: counts {A:3, B:3, C:2} pick A if A is enumerated first.
                int bestDimLength = -1;
                foreach (int dimTypeId in dimsToTrack.Keys)
                {
                    if ((dimsToTrack[dimTypeId]).Count > bestDimLength)
                    {
                        bestDimLength = dimsToTrack[dimTypeId].Count;
                        bestDimTypeForRepeats = dimTypeId;
                    }
                }
            }

            cprNew = new List<ODCSI.CellProtectionRuleDTO>();
            cprHeld = new List<ODCSI.CellProtectionRuleDTO>();
            cprModified = new List<ODCSI.CellProtectionRuleDTO>();

            // vcDTO is only used to pass the cube id to updateChangedRulesVersions at the end.
            vcDTO.ID = _query.cube.Id;

            ruleReq = new ODCSI.getCellProtectionRulesRequest();
            ruleReq.vcubeId = _query.cube.Id;
            ruleReq.formSetId = formSetId;
            ruleReq.formId = formId;

            // Fetches rules of every kind for this cube, form set and form; the mask in
            // ruleTypeAndScope is applied later during matching. A null reply is treated as no
            // rules.
            ruleReq.ruleMask = Constants.CELL_ALL;

            allRules = spi.getODCS().getCellProtectionRules(ruleReq);
            if (allRules == null)
            {
                allRules = new ODCSI.CellProtectionRuleDTO[]{};
            }
            // The timer measures only the classification below, not the server requests.
            t = new PerfTimer("Time to create cell protection rules DTOs: {0}");

            t.start();

            // Holds the same rules as allRules, in the same order. Matching and the
            // reference-identity check in contains run against this list.
            allRulesListAfterFilterByOrder = allRules.ToList();

            if (crossings == null)
            {   // Applicable to metadata holdability only.
                // Selects rules whose level shares any bit with the mask, then decides per rule by
                // comparing protectType with the mask. Example: mask 0b0100 and protectType 0b0100
                // means the rule is deleted; protectType 0b0110 makes it 0b0010 and it is updated.
                var cprMatches = findCellProtectionRulesOfType(allRules, _query.cube.Id, ruleTypeAndScope);
                if (cprMatches != null)
                {
                    foreach (var d0 in cprMatches)
                    {
                        int oldRuleType = d0.protectType;
                        if (d0.protectType == ruleTypeAndScope)
                        {
                            cprHeld.Add(d0);
                        }
                        else
                        {
                            // For a rule that carries other scope bits too, the requested bits are
                            // cleared from both protectType and level, and the rule is updated. It
                            // is not deleted. A rule whose protectType equals the requested scope
                            // exactly is deleted instead.
                            d0.protectType = oldRuleType & ~ruleTypeAndScope;
                            d0.level = oldRuleType & ~ruleTypeAndScope;
                            if (!cprModified.Contains(d0))
                            {
                                cprModified.Add(d0);
                            }
                        }
                    }
                }
            }
            else
            {   // Cell metadata in general
                // Server rules are searched first. When deleting, every close match is returned so
                // that each one can be narrowed or removed; when adding, the first match is
                // enough. bestDimTypeForRepeats is passed as -1 here, so a mismatch in any
                // dimension is acceptable.
                foreach (Crossing xing in crossings)
                {
                    // Filled in step with the returned rule list: rmds[i] describes cmps[i]. An
                    // empty result adds nothing, so the second search can reuse the list.
                    List<RuleMatchDescription> rmds = new List<RuleMatchDescription>();
                    var cmps = findCellProtectionRule(allRulesListAfterFilterByOrder, _query.cube.Id, xing, ruleTypeAndScope, rmds, -1, deleteRule);
                    bool cmAddedInLastRound = false;

                    if (cmps == null || cmps.Count <= 0)
                    {
                        if (!deleteRule)
                        {           // create and add new rules instead
                            // Searches only the rules created earlier in this call, restricted to
                            // bestDimTypeForRepeats. Example: three cells in one row that differ
                            // only in that dimension produce one new rule for the first cell, and
                            // the next two cells are added as members to it rather than creating
                            // two more rules.
                            cmps = findCellProtectionRule(cprNew, _query.cube.Id, xing, ruleTypeAndScope, rmds, bestDimTypeForRepeats, deleteRule);
                            // Marks the matches as living in cprNew. They are already modified in
                            // place and go out in the add request, so they must not also be queued
                            // for update.
                            cmAddedInLastRound = true;
                        }
                    }

                    if (cmps == null || cmps.Count <= 0)    // Couldn't find any rule that is more or less appropriate here
                    {
                        if (deleteRule)
                        {
                            Global.DebugMessage("A cell metadata rule of the proper type does not exist - nothing to delete for " + xing.crossingCodes, Global.DebugMessageLevel.Info);
                        }
                        else
                        {
                            // The new rule targets the form, unless the target provider reports
                            // central budget mode; then it targets the form set.
                            int targetID = formId;
                            TargetProviderInterface tpi = spi.getTPI();
                            if (tpi != null && tpi.getBudgetMode() == Constants.BudgetMode.CENTRAL_MODE)
                            {
                                targetID = formSetId;
                            }

                            // Passing false for vcsMirrorParents makes virtual crossing members
                            // carry the virtualChild flag.
                            ODCSI.CellProtectionRuleDTO d0 = createCellProtectionRule(xing, _query.cube.Id, ruleTypeAndScope, ruleType, targetID, false);
                            cprNew.Add(d0);
                        }
                    }
                    else    // We found some rules with approx. the right targets
                    {
                        for (int i = 0; i < cmps.Count; i++)
                        {
                            RuleMatchDescription rmd = rmds[i];
                            ODCSI.CellProtectionRuleDTO cmp = cmps[i];

                            // Zero differences means the rule covers exactly this crossing.
                            if (rmd._numberOfXingDiffs <= 0)    // found the right one
                            {
                                if (deleteRule)
                                {
                                    int oldRuleType = cmp.protectType;
                                    // A rule whose protectType equals the mask exactly is deleted.
                                    // Otherwise only the mask bits are cleared and the rule is
                                    // kept as an update.
                                    if (oldRuleType == ruleTypeAndScope)
                                    {
                                        cprHeld.Add(cmp);
                                    }
                                    else
                                    {
                                        cmp.protectType = oldRuleType & ~ruleTypeAndScope;
                                        cmp.level = oldRuleType & ~ruleTypeAndScope;
                                        // Rules from cprNew are skipped because the add request
                                        // already carries their in-place changes.
                                        if (!cmAddedInLastRound && !cprModified.Contains(cmp))
                                        {
                                            cprModified.Add(cmp);
                                        }
                                    }
                                }
                                else // add
                                {
                                    // An exact match that already has the requested type needs no
                                    // request; one of a different type is retyped and updated.
                                    if (cmp.ruleType == ruleType)
                                    {
                                        Global.DebugMessage("A cell metadata rule of the proper type already exists - nothing to add for " + xing.crossingCodes, Global.DebugMessageLevel.Info);
                                    }
                                    else
                                    {
                                        Global.DebugMessage("A cell metadata rule already exists - changing the rule type to " + ruleType + " for " + xing.crossingCodes, Global.DebugMessageLevel.Info);
                                        cmp.ruleType = ruleType;
                                        if (!cmAddedInLastRound && !cprModified.Contains(cmp))
                                        {
                                            cprModified.Add(cmp);
                                        }
                                    }
                                }
                            }
                            else if (rmd._matchesLevelExactly && rmd._numberOfXingDiffs == 1)   // found a more or less right one - needs updating on the server
                            {
                                if (deleteRule)
                                {
                                    // True only when the differing selector holds just the
                                    // crossing's member, so removing it would leave the rule with
                                    // nothing in that dimension.
                                    bool deleteWholeRule = deleteMemberFromExistingRule(rmd._dimTypeNotMatching, xing);
                                    // Only rules that came from the server list, compared by
                                    // reference, are queued. Rules created in this call never
                                    // reach the delete or update lists from here.
                                    if (contains(allRulesListAfterFilterByOrder, cmp))
                                    {
                                        if (deleteWholeRule)
                                        {
                                            cprHeld.Add(cmp);
                                        }
                                        else if (!cmAddedInLastRound && !cprModified.Contains(cmp))
                                        {
                                            cprModified.Add(cmp);
                                        }
                                    }
                                }
                                else
                                {
                                    // The return value is not used, so the rule is queued for
                                    // update whether or not a member was inserted.
                                    addMemberToExistingRule(rmd._dimTypeNotMatching, xing);
                                    if (!cmAddedInLastRound && !cprModified.Contains(cmp))
                                    {
                                        cprModified.Add(cmp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            t.end();

            t.display(Global.DebugMessageLevel.Info, 100);

            // Add
            if (cprNew.Count > 0)
            {
                // The rules are converted from the ODCS DTO type to the FMExcelService DTO type
                // that the write requests take.
                FMExcelServiceI.CellProtectionRuleDTO[] cprNewArr = new FMExcelServiceI.CellProtectionRuleDTO[cprNew.Count];
                int i = 0;
                foreach (ODCSI.CellProtectionRuleDTO d0 in cprNew)
                {
                    cprNewArr[i] = ODCSI.ODCSWrapper.toFMExcelServiceCellProtectionRuleDTO(d0);
                    i++;
                }

                int vcid = _query.cube.Id;
                FMExcelServiceI.addCellRulesRequest req = new FMExcelServiceI.addCellRulesRequest();
                req.cellRuleList = cprNewArr;
                req.vcubeId = vcid;
                req.formSetId = formSetId;
                req.formId = formId;
                // Add is sent before update and delete, using the same cube, form set and form ids
                // as the fetch.
                spi.getFMExcelService().addCellRules(req);
                somethingChanged = true;
            }

            if (cprModified.Count() > 0)
            {
                FMExcelServiceI.CellProtectionRuleDTO[] modifiedArr = new FMExcelServiceI.CellProtectionRuleDTO[cprModified.Count];
                int i = 0;
                foreach (ODCSI.CellProtectionRuleDTO d0 in cprModified)
                {
                    modifiedArr[i] = ODCSI.ODCSWrapper.toFMExcelServiceCellProtectionRuleDTO(d0);
                    i++;
                }
                int vcid = _query.cube.Id;

                FMExcelServiceI.updateCellRulesRequest req = new FMExcelServiceI.updateCellRulesRequest();
                req.cellRuleList = modifiedArr;
                req.vcubeId = vcid;
                req.formSetId = formSetId;
                req.formId = formId;
                spi.getFMExcelService().updateCellRules(req);
                somethingChanged = true;
            }

            // Delete
            if (cprHeld.Count > 0)
            {
                // Only ids are needed; they travel as one compressed string built by
                // CommonUtils.compressIntArrayToString.
                int[] cprDel = new int[cprHeld.Count];
                int i = 0;
                foreach (ODCSI.CellProtectionRuleDTO d0 in cprHeld)
                {
                    cprDel[i] = d0.id;
                    i++;
                }
                int vcid = _query.cube.Id;
                string serializedIntArray = CommonUtils.compressIntArrayToString(cprDel, 0, false);
                FMExcelServiceI.deleteCellRulesRequest req = new FMExcelServiceI.deleteCellRulesRequest();
                req.compressedRuleIdStr = serializedIntArray;
                req.vcubeId = vcid;
                req.formSetId = formSetId;
                req.formId = formId;
                spi.getFMExcelService().deleteCellRules(req);
                somethingChanged = true;
            }

            if (somethingChanged)
            {
                // Called once with the mask, so the counters for each rule kind present in the
                // mask are bumped once.
                updateChangedRulesVersions(vcDTO.ID, table.book, ruleTypeAndScope);
            }
        }
       
        /// <summary>
        /// With fetchFormRules the server's getAllCellProtectionRules is used; otherwise
        /// getCellProtectionRules is used. The result maps each server rule id to a RuleObject, and
        /// a null reply yields an empty dictionary. A rule is left out if, in the non-form fetch,
        /// it is a model-level rule while a valid form set id is given, if any selector's dimension
        /// type is not in the cube, or if any selector has no resolvable member.
        /// </summary>
        public static Dictionary<int, RuleObject> getCellProtectionRules(ServerProviderInterface spi, Cube cube, int vcubeId, int formId, int formSetId, int bitMask, bool fetchFormRules = false)
        {
            ODCSI.CellProtectionRuleDTO[] rules;

            ODCSI.getCellProtectionRulesRequest ruleReq = new ODCSI.getCellProtectionRulesRequest();
            ODCSI.getAllCellProtectionRulesRequest ruleReq2 = new ODCSI.getAllCellProtectionRulesRequest();

            if (fetchFormRules)
            {
                ruleReq2.vcubeId = vcubeId;
                ruleReq2.formSetId = formSetId;
                ruleReq2.formId = formId;
                ruleReq2.ruleMask = bitMask;
                rules = spi.getODCS().getAllCellProtectionRules(ruleReq2);
            }
            else
            {
                ruleReq.vcubeId = vcubeId;
                ruleReq.formSetId = formSetId;
                ruleReq.formId = formId;
                ruleReq.ruleMask = bitMask;
                rules = spi.getODCS().getCellProtectionRules(ruleReq);
            }

            if (rules != null)
                Global.DebugMessage(String.Format("{0} total rules retrieved from server.", rules.Length), Global.DebugMessageLevel.Info);

            Dictionary<int, RuleObject> cprDict = new Dictionary<int, RuleObject>();

            if (rules == null)
                return cprDict;

            foreach (ODCSI.CellProtectionRuleDTO rule in rules)
            {
                bool cantPopulateRule = false;
                int numUnknownMembers = 0;

                if (!fetchFormRules)
                {
                    int currentRuleLevel = rule.level;

                    // CompareTo == 0 is plain equality here. Example: level equal to
                    // CELL_PROTECTION_MODEL while formSetId is a real form set means the rule is
                    // skipped, so form-set fetches do not return model-level rules. A level that
                    // combines other bits with the model bit is not equal and is kept.
                    if (currentRuleLevel.CompareTo(Constants.CELL_PROTECTION_MODEL) == 0 && !formSetId.CompareTo(Constants.invalidFormSetID).Equals(0))
                    {
                        continue;
                    }
                }

                Dictionary<string, Member[]> membersPerDimension = new Dictionary<string, Member[]>();
                Dictionary<string, byte[]> memRulesPerDimension = new Dictionary<string, byte[]>();
                Dictionary<string, int> dtIdsPerDim = new Dictionary<string, int>();

                // A rule with no selectors passes through with empty dictionaries.
                foreach (ODCSI.DimTypeMemberSelectorDTO dtmDTO in rule.dimTypeMemberSelectors)
                {
                    int dimTypeId = dtmDTO.dimensionTypeId;
                    Hierarchy hier = cube.getHierarchyByDimensionType(dimTypeId);
                    if (hier == null)
                    {
                        cantPopulateRule = true;
                        break;
                    }

                    List<Member> mems = new List<Member>();
                    List<byte> sels = new List<byte>();
                    // memIndex follows the position in memberIds, so the selection byte at the
                    // same position is kept even after unknown members were skipped. Example: ids
                    // [10, 99, 12] with 99 unknown give members [m10, m12] and bytes [b0, b2].
                    int memIndex = -1;
                    numUnknownMembers = 0;

                    foreach (ODCSI.MemberID memID in dtmDTO.memberIds)
                    {
                        memIndex++;
                        Member mem = hier.getMember(memID.id);
                        if (mem == null)
                        {
                            numUnknownMembers++;
                            continue;
                        }
                        mems.Add(mem);
                        sels.Add(dtmDTO.memberSelectionRule[memIndex]);
                    }

                    // numUnknownMembers is reset for each selector, so a selector is judged only
                    // by its own misses.
                    if (numUnknownMembers == dtmDTO.memberIds.Length)
                    {
                        // A selector with no member ids also ends up here, since 0 equals 0.
                        cantPopulateRule = true;
                        break;
                    }

                    // Keyed by dimension type code; two selectors that resolve to the same code
                    // would make Add throw.
                    membersPerDimension.Add(hier.dimensionTypeCode, mems.ToArray());
                    memRulesPerDimension.Add(hier.dimensionTypeCode, sels.ToArray());
                    dtIdsPerDim.Add(hier.dimensionTypeCode, dtmDTO.id);
                }

                // The RuleObject is built even when the rule cannot be populated, but it is only
                // stored when every selector resolved.
                RuleObject ruleObj = new RuleObject(rule.id, rule.vcubeId, membersPerDimension,
                    memRulesPerDimension, dtIdsPerDim, rule.ruleType, rule.protectType, rule.order , rule.level);

                if (!cantPopulateRule)
                {
                    cprDict.Add(rule.id, ruleObj);
                }
            }

            return cprDict;
        }

        /// <summary>
        /// Replaces the rules for the mask through the set request. Conversion runs without a
        /// target or level, so those DTO fields stay at their defaults. Versions are bumped using
        /// the same mask.
        /// </summary>
        public static void setCellProtectionRules(Dictionary<int, RuleObject> newRules, ServerProviderInterface spi, Cube cube, int bitMask, int vcubeId, int formId, int formSetId, Book book)
        {
            List<FMExcelServiceI.CellProtectionRuleDTO> cprList = convertRuleObjectToCellProtectionRuleDTO(newRules, cube, vcubeId);

            FMExcelServiceI.FMExcelServiceInterface fszIntf = spi.getFMExcelService();

            FMExcelServiceI.setCellProtectionRulesRequest req = new FMExcelServiceI.setCellProtectionRulesRequest();
            req.cellRuleList = cprList.ToArray();
            req.vcubeId = vcubeId;
            req.formSetId = formSetId;
            req.formId = formId;
            req.ruleMask = bitMask;
            fszIntf.setCellProtectionRules(req);

            Global.DebugMessage(String.Format("{0} rules set on server.",cprList.Count) , Global.DebugMessageLevel.Info);

            updateChangedRulesVersions(vcubeId, book, bitMask);
        }

        /// <summary>
        /// Builds one DTO per RuleObject, taking the id from ruleObj.ruleId rather than from the
        /// dictionary key. level and targetObjectId are written only when both optional arguments
        /// differ from -1; protectType, ruleType and order are copied; ruleLevel is not used.
        /// </summary>
        private static List<FMExcelServiceI.CellProtectionRuleDTO> convertRuleObjectToCellProtectionRuleDTO(Dictionary<int, RuleObject> newRules , Cube cube , int vcubeId , int targetObjectID = -1, int level = -1)
        {
            List<FMExcelServiceI.CellProtectionRuleDTO> cprList = new List<FMExcelServiceI.CellProtectionRuleDTO>();

            foreach (int ruleId in newRules.Keys)
            {
                RuleObject ruleObj = newRules[ruleId];

                FMExcelServiceI.CellProtectionRuleDTO cprDTO = new FMExcelServiceI.CellProtectionRuleDTO();
                cprDTO.id = ruleObj.ruleId;
                cprDTO.vcubeId = vcubeId;
                if (targetObjectID != -1 && level != -1)
                {
                    cprDTO.level = level;
                    cprDTO.targetObjectId = targetObjectID;
                }

                List<FMExcelServiceI.DimTypeMemberSelectorDTO> dimTypeMemSelectorList = new List<FMExcelServiceI.DimTypeMemberSelectorDTO>();

                foreach (string dimCode in ruleObj.memsPerDim.Keys)
                {
                    FMExcelServiceI.DimTypeMemberSelectorDTO dtMemSelDTO = new FMExcelServiceI.DimTypeMemberSelectorDTO();
                    // The dimension code must resolve to a hierarchy of the cube, since its
                    // dimension type id is read directly.
                    dtMemSelDTO.dimensionTypeId = cube.getHierarchyByDimensionType(dimCode).dimensionTypeId;

                    List<FMExcelServiceI.MemberID> memIdList = new List<FMExcelServiceI.MemberID>();
                    // The byte array is sized from memRulesPerDim but filled up to the length of
                    // memsPerDim, which relies on RuleObject's equal-length pairing.
                    dtMemSelDTO.memberSelectionRule = new byte[ruleObj.memRulesPerDim[dimCode].Length];
                    for (int i = 0; i < ruleObj.memsPerDim[dimCode].Length; i++)
                    {
                        int memId = ruleObj.memsPerDim[dimCode][i].Id;
                        FMExcelServiceI.MemberID memIdDto = new FMExcelServiceI.MemberID();
                        memIdDto.id = memId;
                        // Negative member ids are sent with both the virtualChild and wildcard
                        // flags. Example: id -42 goes out as id -42 with both flags true.
                        if (memId < 0)
                        {
                            memIdDto.virtualChild = true;
                            memIdDto.wildcard = true;
                        }

                        memIdList.Add(memIdDto);
                        dtMemSelDTO.memberSelectionRule[i] = ruleObj.memRulesPerDim[dimCode][i];
                    }
                    dtMemSelDTO.memberIds = new FMExcelServiceI.MemberID[memIdList.Count];
                    memIdList.CopyTo(dtMemSelDTO.memberIds);

                    // Each selector carries the id of the rule it belongs to.
                    dtMemSelDTO.cellProtectionRuleId = cprDTO.id;

                    // The stored selector id is carried over when the dictionary has an entry for
                    // this code; otherwise the DTO's own id is left as it is.
                    int dimTypeMemSelectorId = 0;
                    if(ruleObj.dimTypeMemSelectorIdsPerDim != null && ruleObj.dimTypeMemSelectorIdsPerDim.Count > 0)
                    {
                        if(ruleObj.dimTypeMemSelectorIdsPerDim.TryGetValue(dimCode , out dimTypeMemSelectorId)) 
                        {
                            dtMemSelDTO.id = dimTypeMemSelectorId;
                        }
                    }

                   
                    dimTypeMemSelectorList.Add(dtMemSelDTO);
                }

                // All selectors are collected before they are copied into the rule's array.
                cprDTO.protectType = ruleObj.protectType;
                cprDTO.ruleType = ruleObj.ruleType;
                cprDTO.order = ruleObj.order;
                cprDTO.dimTypeMemberSelectors = new FMExcelServiceI.DimTypeMemberSelectorDTO[dimTypeMemSelectorList.Count];
                dimTypeMemSelectorList.CopyTo(cprDTO.dimTypeMemberSelectors);

                cprList.Add(cprDTO);
            }
            return cprList;
        }

        /// <summary>
        /// Same set request as the dictionary overload, but it starts from ODCS DTOs and converts
        /// each one through ODCSWrapper. Target and level are whatever the input DTOs already
        /// carry.
        /// </summary>
        public static void setCellProtectionRules(List<ODCSI.CellProtectionRuleDTO> cprList, ServerProviderInterface spi, int vcubeId, int formSetId, int formId, int bitMask, Book book)
        {
            List<FMExcelServiceI.CellProtectionRuleDTO> fmExlCprList = new List<FMExcelServiceI.CellProtectionRuleDTO>(cprList.Count);

            foreach (ODCSI.CellProtectionRuleDTO cpr in cprList)
            {
                fmExlCprList.Add(ODCSI.ODCSWrapper.toFMExcelServiceCellProtectionRuleDTO(cpr));
            }

            FMExcelServiceI.setCellProtectionRulesRequest req = new FMExcelServiceI.setCellProtectionRulesRequest();
            req.cellRuleList = fmExlCprList.ToArray();
            req.vcubeId = vcubeId;
            req.formSetId = formSetId;
            req.formId = formId;
            req.ruleMask = bitMask;
            spi.getFMExcelService().setCellProtectionRules(req);

            Global.DebugMessage(String.Format("{0} rules set on server.", fmExlCprList.Count), Global.DebugMessageLevel.Info);
            updateChangedRulesVersions(vcubeId, book, bitMask);
        }

        /// <summary>
        /// Level and target come from getTargetObjectID for protectType, and every added rule gets
        /// them. Returns the compressed id string from the add response. On an exception it logs
        /// and returns null, and the versions are not bumped. The version mask is the computed
        /// level, not protectType.
        /// </summary>
        public static string addCellRules(Dictionary<int, RuleObject> newRules, Cube cube, int vcubeId, int formSetId, int formId, ServerProviderInterface spi, Book book, int protectType)
        {
            int level;
            int entityID = getTargetObjectID(vcubeId, formId, formSetId, protectType, out level);

            List<FMExcelServiceI.CellProtectionRuleDTO> cprList = convertRuleObjectToCellProtectionRuleDTO(newRules, cube, vcubeId, entityID, level);

            string ret = String.Empty;

            try
            {
                FMExcelServiceI.addCellRulesRequest req = new FMExcelServiceI.addCellRulesRequest();
                req.cellRuleList = cprList.ToArray();
                req.vcubeId = vcubeId;
                req.formSetId = formSetId;
                req.formId = formId;
                ret = spi.getFMExcelService().addCellRules(req).compressedCellRuleIds;
            }
            catch(Exception e)
            {
                Global.DebugMessage(e.Message + e.StackTrace , Global.DebugMessageLevel.Info);
                return null;
            }
            Global.DebugMessage(String.Format("{0} rules set on server.", cprList.Count), Global.DebugMessageLevel.Info);
            updateChangedRulesVersions(vcubeId, book, level);

            return ret;
        }

        /// <summary>
        /// Follows the same target, level and version rules as addCellRules. A failed request
        /// returns early without bumping versions.
        /// </summary>
        public static void updateCellRules(Dictionary<int, RuleObject> newRules, Cube cube, int vcubeId, int formSetId, int formId, ServerProviderInterface spi, Book book, int protectType)
        {
            int level;
            int entityID = getTargetObjectID(vcubeId, formId, formSetId, protectType, out level);

            List<FMExcelServiceI.CellProtectionRuleDTO> cprList = convertRuleObjectToCellProtectionRuleDTO(newRules, cube, vcubeId, entityID, level);

            try
            {
                FMExcelServiceI.updateCellRulesRequest req = new FMExcelServiceI.updateCellRulesRequest();
                req.cellRuleList = cprList.ToArray();
                req.vcubeId = vcubeId;
                req.formSetId = formSetId;
                req.formId = formId;
                spi.getFMExcelService().updateCellRules(req);
            }
            catch (Exception e)
            {
                Global.DebugMessage(e.Message + e.StackTrace, Global.DebugMessageLevel.Info);
                return;
            }

            Global.DebugMessage(String.Format("{0} rules updated on server.", cprList.Count), Global.DebugMessageLevel.Info);
            updateChangedRulesVersions(vcubeId, book, level);
        }

        public static void deleteCellRules(List<int> deletedRuleIds, Cube cube, int vcubeId, int formSetId, int formId, ServerProviderInterface spi, Book book, int protectType)
        {
            // The ids are sent as one string built by the int-array compress extension.
            string serializedIntArray = deletedRuleIds.ToArray().compress(1, false, null);

            try
            {
                FMExcelServiceI.deleteCellRulesRequest req = new FMExcelServiceI.deleteCellRulesRequest();
                req.compressedRuleIdStr = serializedIntArray;
                req.vcubeId = vcubeId;
                req.formSetId = formSetId;
                req.formId = formId;
                spi.getFMExcelService().deleteCellRules(req);
            }
            catch (Exception e)
            {
                // The failure is only logged; the count message and version bump below still run.
                Global.DebugMessage(e.Message + e.StackTrace, Global.DebugMessageLevel.Info);
            }

            Global.DebugMessage(String.Format("{0} rules deleted from server.", deletedRuleIds.Count), Global.DebugMessageLevel.Info);

            int level;
            // Called only to get the level used as the version mask; the returned target id is
            // discarded.
            getTargetObjectID(vcubeId, formId, formSetId, protectType, out level);
            updateChangedRulesVersions(vcubeId, book, level);
        }

        /// <summary>
        /// The level depends on protectType. Read protection maps to a visibility level: form set
        /// if a form set id is given, otherwise model. Any other type maps to a protection level:
        /// form, then form set, then model. The target is the object of that level: the form id,
        /// the form set id or the cube id.
        /// </summary>
        private static int getTargetObjectID(int vcubeId , int formId , int formSetId , int protectType, out int level)
        {
            if (protectType == Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                if (formSetId != Constants.invalidFormSetID)
                {
                    level = Constants.CELL_VISIBILITY_FORM_SET;
                }
                else
                {
                    level = Constants.CELL_VISIBILITY_MODEL;
                }
            }
            else
            {
                if (formId != Constants.invalidFormID)
                {
                    level = Constants.CELL_PROTECTION_FORM;
                }
                else if (formSetId != Constants.invalidFormSetID)
                {
                    level = Constants.CELL_PROTECTION_FORM_SET;
                }
                else
                {
                    level = Constants.CELL_PROTECTION_MODEL;
                }
            }

            // Read protection never targets a form. Example: a read rule with formId 3 and an
            // invalid form set id returns vcubeId at visibility model level. A non-read rule with
            // formId 3 returns 3 at form level.
            if (formId != Constants.invalidFormID && protectType != Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                return formId;
            }
            else if (formSetId != Constants.invalidFormSetID)
            {
                return formSetId;
            }

            return vcubeId;
        }

        /// <summary>
        /// Does nothing without a book. Protection and visibility are exclusive here: a mask with
        /// both kinds of flags bumps only the protection version. The held flags are checked on
        /// their own, so a mask with form protection and form held bumps both the protection and
        /// hold counters.
        /// </summary>
        private static void updateChangedRulesVersions(int cubeId, Book book, int bitMask)
        {
            if (book == null)
            {
                return;
            }

            if (CommonUtils.optionSet(bitMask, Constants.CELL_PROTECTION_MODEL) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_PROTECTION_FORM_SET) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_PROTECTION_FORM) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_PROTECTION_ALL))
            {
                book.protectionRuleVersionsByCubeId.newVersion(cubeId);
            }
            else if (CommonUtils.optionSet(bitMask, Constants.CELL_VISIBILITY_MODEL) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_VISIBILITY_FORM_SET) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_VISIBILITY_REPORT) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_VISIBILITY_TABLE) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_VISIBILITY_ALL))
            {
                book.visibilityRuleVersionsByCubeId.newVersion(cubeId);
            }

            if (CommonUtils.optionSet(bitMask, Constants.CELL_HOLDABLE) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_HELD_FORM_SET) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_HELD_FORM) ||
                    CommonUtils.optionSet(bitMask, Constants.CELL_HELD_ALL))
            {
                book.holdVersionsByCubeId.newVersion(cubeId);
            }
        }

        /// <summary>
        /// Puts the crossing's member for this selector's dimension at index 0 with selection byte
        /// 9, shifting the old entries one place. Example: [a1, a2] plus a3 gives [a3, a1, a2]. The
        /// arrays are replaced on the same DTO object that sits in the rule lists, so the later
        /// request carries the change. If the id is already present it returns false and the
        /// selector is left untouched.
        /// </summary>
        private bool addMemberToExistingRule(ODCSI.DimTypeMemberSelectorDTO dimTypeNotMatching, Crossing crossing)
        {
            Member addMe = crossing.getTuple(dimTypeNotMatching.dimensionTypeId, _query).member;
            int addMemId = addMe.Id;

            ODCSI.MemberID[] currentMems = dimTypeNotMatching.memberIds;
            byte[] currentSels = dimTypeNotMatching.memberSelectionRule;

            ODCSI.MemberID[] allMems = new ODCSI.MemberID[currentMems.Length + 1];
            byte[] allSels = new byte[currentSels.Length + 1];

            ODCSI.MemberID newMemId = new ODCSI.MemberID();
            newMemId.id = addMemId;
            // Virtual members get the virtualChild flag, as in createCellProtectionRule.
            if (addMe.isVirtual())
            {
                newMemId.virtualChild = true;
            }
            allMems[0] = newMemId;
            allSels[0] = 9;

            int j = 0;
            for (j = 0; j < currentMems.Length; j++)
            {
                if (currentMems[j].id == addMemId) return false;
                allMems[j + 1] = currentMems[j];
                allSels[j + 1] = currentSels[j];
            }

            dimTypeNotMatching.memberIds = allMems;
            dimTypeNotMatching.memberSelectionRule = allSels;

            return true;
        }

        /// <summary>
        /// True means the caller must delete the whole rule; false means the rule stays and goes
        /// out as an update. A one-member selector returns true only when that member is the
        /// crossing's member, and the selector is not changed. Otherwise the member is removed, for
        /// example [a1, a2, a3] without a2 gives [a1, a3].
        /// </summary>
        private bool deleteMemberFromExistingRule(ODCSI.DimTypeMemberSelectorDTO dimTypeNotMatching, Crossing crossing)
        {
            Member deleteMe = crossing.getTuple(dimTypeNotMatching.dimensionTypeId, _query).member;
            int deleteMemId = deleteMe.Id;

            ODCSI.MemberID[] currentMems = dimTypeNotMatching.memberIds;

            if (currentMems.Length == 1)
            {
                if (currentMems[0].id == deleteMemId)
                    return true;
                else
                    return false;
            }

            ODCSI.MemberID[] allMems = new ODCSI.MemberID[currentMems.Length - 1];
            byte[] currentSels = dimTypeNotMatching.memberSelectionRule;
            byte[] allSels = new Byte[currentSels.Length - 1];

            bool foundMemberToDelete = false;
            int k = 0;
            for (int j = 0; j < currentMems.Length; j++)
            {
                if (currentMems[j].id == deleteMemId)
                {
                    foundMemberToDelete = true;
                    continue;
                }

                // When the id is absent all members would be copied, and this bound keeps the copy
                // within the shorter arrays; the result is then discarded below.
                if (k < allMems.Length)
                {
                    allMems[k] = currentMems[j];
                    allSels[k] = currentSels[j];
                    k++;
                }
            }

            if (!foundMemberToDelete) 
                return false;

            dimTypeNotMatching.memberIds = allMems;
            dimTypeNotMatching.memberSelectionRule = allSels;

            return false;
        }

        // Utility
        private bool contains(List<ODCSI.CellProtectionRuleDTO> list, ODCSI.CellProtectionRuleDTO dto)
        {
            if (list == null || dto == null)
                return false;
            foreach (ODCSI.CellProtectionRuleDTO dto0 in list)
            {
                if ((Object)dto == (Object)dto0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null only for a null array; otherwise it returns the rules of this cube whose
        /// level shares at least one bit with the mask. Example: level 0b0110 and mask 0b0100 give
        /// 4, so the rule matches.
        /// </summary>
        private List<ODCSI.CellProtectionRuleDTO> findCellProtectionRulesOfType(ODCSI.CellProtectionRuleDTO[] cprExist, int vcubeId, int ruleTypeAndScope)
        {
            if (cprExist == null)
                return null;

            List<ODCSI.CellProtectionRuleDTO> retVal = new List<ODCSI.CellProtectionRuleDTO>();

            foreach (ODCSI.CellProtectionRuleDTO d0 in cprExist)
            {
                if (d0.vcubeId == vcubeId && (d0.level & ruleTypeAndScope) > 0)
                {
                    retVal.Add(d0);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Dimensions ignored here are not tracked when choosing bestDimTypeForRepeats: a missing
        /// hierarchy, the currency, frequency and source roles, non-server hierarchies and roles of
        /// zero or below.
        /// </summary>
        private bool isIgnoredDimension(Hierarchy hier)
        {
            if (hier == null)
                return true;

            if (hier.dimensionTypeRole == Constants.DimTypeRole_Currency || 
                hier.dimensionTypeRole == Constants.DimTypeRole_Frequency ||
                hier.dimensionTypeRole == Constants.DimTypeRole_Source ||
                !hier.isServer() ||
                hier.dimensionTypeRole <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if ruleType has any CELL_PROTECTION_ALL bit on or has CELL_MEMBER_WRITE set.
        /// </summary>
        internal static bool areParentAndVCLinked(int ruleType)
        {
            return CommonUtils.anyOn(ruleType, Constants.CELL_PROTECTION_ALL) || CommonUtils.isSet(ruleType, Constants.CELL_MEMBER_WRITE);
        }

        /// <summary>
        /// For each rule on the cube whose level shares a bit with the mask and whose selector
        /// count equals the crossing's tuple count, counts the selectors that do not match the
        /// crossing exactly and remembers the last such selector. Accepted rules are appended
        /// together with their RuleMatchDescription. When returnAllMatchingRules is false it
        /// returns at the first accepted rule. A null list gives null; otherwise the list may be
        /// empty.
        /// </summary>
        private List<ODCSI.CellProtectionRuleDTO> findCellProtectionRule(List<ODCSI.CellProtectionRuleDTO> cprExist, int vcubeId, Crossing xing, int ruleTypeAndScope, List<RuleMatchDescription> rmds, int bestDimTypeForRepeats, bool returnAllMatchingRules)
        {
            if (cprExist == null)
                return null;

            List<ODCSI.CellProtectionRuleDTO> retVal = new List<ODCSI.CellProtectionRuleDTO>();

            // For held rule types the negated-id match below is disabled.
            bool ruleTypeIsHeld = false;
            if ((ruleTypeAndScope & Constants.CELL_HELD_ALL) > 0)
            {
                ruleTypeIsHeld = true;
            }

            foreach (ODCSI.CellProtectionRuleDTO d0 in cprExist)
            {
                // Go through every rule, see if there is a match.
                if (!d0.vcubeId.Equals(vcubeId))
                    continue;

                if ((d0.level & ruleTypeAndScope) <= 0)
                    continue;

                TupleHM[] tus = xing.getTuples(_query);

                if (tus.Length != d0.dimTypeMemberSelectors.Length)
                {
                    continue;       // sounds like we found a rule from a 2D grid or something (or we're dealing with mdx repeats)
                }

                Dictionary<int, TupleHM> dimTypeIdToTupleHM = new Dictionary<int, TupleHM>();
                foreach (TupleHM th in tus)
                {
                    // One tuple per dimension type is expected; Add throws if a crossing holds two
                    // tuples of one dimension type.
                    dimTypeIdToTupleHM.Add(th.hierarchy.dimensionTypeId, th);
                }

                bool levelsMatchExactly = (d0.level == ruleTypeAndScope);
                int numberOfXingDiffs = 0 ;
                ODCSI.DimTypeMemberSelectorDTO dimTypeNotMatching = null;

                foreach (ODCSI.DimTypeMemberSelectorDTO dtms0 in d0.dimTypeMemberSelectors)
                {
                    int dimTypeId = dtms0.dimensionTypeId;
                    ODCSI.MemberID[] memIds = dtms0.memberIds;

                    TupleHM th;

                    bool thisDimIsAnOK = false;

                    if (dimTypeIdToTupleHM.TryGetValue(dimTypeId, out th) && th != null)
                    {
                        // Only a one-member selector can match a crossing. A multi-member selector
                        // always counts as a difference, which is how a rule already widened by
                        // addMemberToExistingRule is found again with exactly one difference.
                        if (memIds.Length == 1)
                        {
                            /**
                             * If the target is a specific member, but this is not the targeted crossing, the delete action will return no rule since this method
                             * ignores children members for cell metadata delete. The caller of this method is expecting a rule to be returned so that could be modified
                             * per crossing by removing the necessary children members. Doing that indirectly alters the target member as well. This can be fixed by either specifically deleting children members
                             * while not impacting the tm or by changing this so it explicitly understands that children have been removed. I went with the latter approach and assumed no a priori
                             * knowledge of the existence of children of the target member.
                             * 
                             * More Detail:
                             * scenario: hover on HC1/HC2/POV/TCA and apply cell metadata held. select delete from toolbar. hover on HC1/HC2/POV/TCA.LeafChild.LeafChild and choose delete.
                             */
                            if (th.member.Id.CompareTo(memIds[0].id) == 0)
                            {
                                thisDimIsAnOK = true;
                            }
                            else if (!ruleTypeIsHeld && th.member.Id == memIds[0].id * -1)
                            {
                                thisDimIsAnOK = true;
                            }
                        }
                    }

                    if (!thisDimIsAnOK)
                    {
                        numberOfXingDiffs++;
                        // Only the last mismatching selector is kept; with one difference it is
                        // the dimension to widen or narrow.
                        dimTypeNotMatching = dtms0;
                    }

                    // Stops scanning this rule once it can no longer be accepted: the difference
                    // count has reached the cutoff, or a mismatch lies outside
                    // bestDimTypeForRepeats, which closeEnough then rejects because the count is
                    // above zero.
                    if (tooManyXingDiffs(numberOfXingDiffs) ||
                        ((bestDimTypeForRepeats > 0) && (dimTypeNotMatching != null) && (dimTypeNotMatching.dimensionTypeId != bestDimTypeForRepeats)))   // optimization case, used for guaranteeing consistency of dim return type
                    {
                        break;
                    }
                }

                if (closeEnough(levelsMatchExactly, numberOfXingDiffs, dimTypeNotMatching, bestDimTypeForRepeats))
                {
                    RuleMatchDescription rmd = new RuleMatchDescription();
                    rmd._matchesLevelExactly = levelsMatchExactly;
                    rmd._numberOfXingDiffs = numberOfXingDiffs;
                    rmd._dimTypeNotMatching = dimTypeNotMatching;
                    rmds.Add(rmd);
                    retVal.Add(d0);
                    if (!returnAllMatchingRules)
                    {
                        return retVal;
                    }
                }
            }
            return retVal;
        }

        private static bool tooManyXingDiffs(int numberOfXingDiffs)
        {
            // The cutoff is shared with closeEnough, which accepts only counts below it.
            return (numberOfXingDiffs >= RuleMatchDescription.XING_DIFF_CUTOFF);
        }

        /// <summary>
        /// Accepts any rule with zero differences regardless of level or dimension. Otherwise the
        /// level must equal the mask, the count must be below the cutoff, and either no dimension
        /// is required or the last mismatch lies in it. Example: with bestDimTypeForRepeats 12, one
        /// difference in dimension 12 is accepted and one in dimension 7 is rejected.
        /// </summary>
        private static bool closeEnough(bool matchesLevelExactly, int numberOfXingDiffs, ODCSI.DimTypeMemberSelectorDTO dimTypeNotMatching, int bestDimTypeForRepeats)
        {
            bool dimGood = false;
            if (bestDimTypeForRepeats < 0)
            {
                dimGood = true;
            }
            else
            {
                dimGood = (dimTypeNotMatching != null && dimTypeNotMatching.dimensionTypeId == bestDimTypeForRepeats);
            }

            return (((matchesLevelExactly) && (numberOfXingDiffs < RuleMatchDescription.XING_DIFF_CUTOFF)) && dimGood || (numberOfXingDiffs == 0));
        }

        /// <summary>
        /// Creates a rule whose protectType and level both equal the mask. It gets one selector per
        /// crossing tuple, each with that tuple's member and selection byte 9. Virtual members are
        /// flagged virtualChild unless vcsMirrorParents is true.
        /// </summary>
        private ODCSI.CellProtectionRuleDTO createCellProtectionRule(Crossing crossing, int vcubeId, int ruleTypeAndScope, int ruleType, int entityId, bool vcsMirrorParents = false)
        {
            ODCSI.CellProtectionRuleDTO cpr = new ODCSI.CellProtectionRuleDTO();
            ODCSI.VCubeDTO vc = new ODCSI.VCubeDTO();
            vc.ID = vcubeId;
            cpr.vcubeId = vc.ID;
            cpr.protectType = ruleTypeAndScope;
            cpr.level = ruleTypeAndScope;
            cpr.ruleType = ruleType;
            cpr.targetObjectId = entityId;

            TupleHM[] tms = crossing.getTuples(_query);
            ODCSI.DimTypeMemberSelectorDTO[] dtmsarr = new ODCSI.DimTypeMemberSelectorDTO[tms.Length];
            int i = 0;
            foreach (TupleHM tm in tms)
            {
                ODCSI.DimTypeMemberSelectorDTO dtms = new ODCSI.DimTypeMemberSelectorDTO();
                // dimensionTypeId comes from the hierarchy; the id assigned here is replaced
                // further down.
                dtms.id = tm.hierarchy.dimensionTypeId;
                dtms.dimensionTypeId = dtms.id;

                ODCSI.MemberID[] memids = new ODCSI.MemberID[1];
                memids[0] = new ODCSI.MemberID();
                memids[0].id = tm.member.Id;
                if (!vcsMirrorParents && tm.member.isVirtual())
                {
                    memids[0].virtualChild = true;
                }
                dtms.memberIds = memids;
                byte[] selrule = { 9 };
                dtms.memberSelectionRule = selrule;
                // The rule and selector ids come from freshly constructed DTOs, so they hold those
                // types' defaults rather than ids given by the server.
                dtms.cellProtectionRuleId = (new ODCSI.CellProtectionRuleDTO()).id;
                dtms.id = (new ODCSI.DimTypeMemberSelectorDTO()).id;
                dtmsarr[i] = dtms;
                i++;
            }
            cpr.dimTypeMemberSelectors = dtmsarr;

            ODCSI.CellProtectionRuleDTO junk = new ODCSI.CellProtectionRuleDTO();
            // Matching against rules created in this call compares members, not ids, so these
            // default ids do not affect findCellProtectionRule.
            cpr.id = junk.id;
            return cpr;
        }
    }
}
