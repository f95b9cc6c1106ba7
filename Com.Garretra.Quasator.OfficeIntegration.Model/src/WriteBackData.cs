/*
 * WriteBackDataAllocation extends WriteBackDataODCSFact with protection info, a visibility-rules
 * flag and the ids of dimensions off the table. Three subclasses set providerName, decide whether
 * to sync against a bit mask, and choose the member a write targets. shouldBeSynced checks in a
 * fixed order: a passing dependencyCheck syncs, an excluded dependency does not, and otherwise the
 * class's own mode bit decides. getWriteMember picks either the read tuple's member or the base
 * rule, depending on which parameters are present.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class WriteBackDataAllocation : WriteBackDataODCSFact
    {
        DataProtectionInfo _dataProtectionInformation;
        bool _applyVisibilityRules;
        int[] _dimsOffTable;
        public DataProtectionInfo dataProtectionInformation { get { return _dataProtectionInformation; } }
        public bool applyVisibilityRules { get { return _applyVisibilityRules; } }
        public int[] dimsOffTable { get { return _dimsOffTable; } }
        public WriteBackDataAllocation() : base() { }
        /// <summary>
        /// This constructor takes newValue before oldValue, while the derived constructors take
        /// oldValue first and reorder the two when they call it.
        /// </summary>
        public WriteBackDataAllocation(Crossing writeCrossing, Crossing keyedInCrossing, string cubeName, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double newValue, double oldValue,
            DataProtectionInfo dataProtectionInformation, int[] dimsOffTable) :
            base(writeCrossing, keyedInCrossing, cubeName, tableId, parentCellImpacted, dependsOnSuppWriteback, newValue, oldValue)
        {
            _dataProtectionInformation = dataProtectionInformation;
            _applyVisibilityRules = visibilityRulesEnabled;
            _dimsOffTable = dimsOffTable;
        }
        /// <summary>
        /// Builds an array parallel to dimList. For each dimension listed in dimsOffTableIntArray
        /// it holds the read member at the same position, and otherwise 0. Example: off-table [5],
        /// dims [3,5,7] and reads [10,20,30] give [0,20,0]. readMemberList must be at least as long
        /// as dimList.
        /// </summary>
        public static int[] resolveReadMembers(int[] dimsOffTableIntArray, List<int> dimList, List<int> readMemberList)
        {
            var dimsOffTableList = new List<int>(dimList.Count);
            var dimsOffTable = new List<int>(dimsOffTableIntArray);
            for (int i = 0; i < dimList.Count; ++i)
            {
                if (dimsOffTable.Contains(dimList[i]))
                    dimsOffTableList.Add(readMemberList[i]);
                else
                    dimsOffTableList.Add(0);
            }
            return dimsOffTableList.ToArray();
        }

	    /// <summary>
	    /// Uses this object's own dimsOffTable as the off-table list.
	    /// </summary>
	    internal int[] resolveReadMembers(List<int> dimList, List<int> readMemberList) { return WriteBackDataAllocation.resolveReadMembers(this.dimsOffTable, dimList, readMemberList); }

        /// <summary>
        /// Writeback is forced unless dependsOnSuppWriteback is set.
        /// </summary>
        public override bool shouldForceWriteback()
        {
            if (dependsOnSuppWriteback) return false;
            return true;
        }
    }
    public class WriteBackDataAutoAllocation : WriteBackDataAllocation
    {
        AutoAllocationConsumerParms _autoAllocParms;
        public AutoAllocationConsumerParms autoAllocParms { get { return _autoAllocParms; } }
        public WriteBackDataAutoAllocation() : base() { }
        public WriteBackDataAutoAllocation(Crossing writeCrossing, Crossing keyedInCrossing, string cubeName, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            DataProtectionInfo dataProtectionInformation, int[] dimsOffTable, AutoAllocationConsumerParms autoAllocParms) :
            base(writeCrossing, keyedInCrossing, cubeName, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback, newValue, oldValue,
                  dataProtectionInformation, dimsOffTable)
        {
            _autoAllocParms = autoAllocParms;
            // providerName is assigned after the base constructor runs, so this value replaces
            // anything the base set.
            providerName = PT_AUTOALLOC;
        }
        /// <summary>
        /// Dependency checks come first, so a dependency match syncs even when the auto-allocation
        /// bit is clear in the mask.
        /// </summary>
        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            if (this.dependencyCheck(wbdToSyncMask)) return true;
            if (this.dependencyCheckExcluded(wbdToSyncMask)) return false;
            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_autoalloc)) return true;
            return false;
        }
        public override Member getWriteMember(TupleHM writeTuple, TupleHM readTuple)
        {
            // When weights are present, the write lands on the read tuple's member. Without
            // weights, the base rule applies.
            if (this.autoAllocParms != null && this.autoAllocParms.weights != null && this.autoAllocParms.weights.Length > 0)
                return readTuple.member;
            else
                return base.getWriteMember(writeTuple, readTuple);
        }
    }
    public class WriteBackDataReconcile : WriteBackDataAllocation
    {
        AutoAllocationConsumerParms _autoAllocParms;
        TimeParentConsumerParms _timeParentParms;
        public AutoAllocationConsumerParms autoAllocParms { get { return _autoAllocParms; } }
        public TimeParentConsumerParms timeParentParms { get { return _timeParentParms; } }
        public WriteBackDataReconcile() : base() { }
        public WriteBackDataReconcile(Crossing writeCrossing, Crossing keyedInCrossing, string cubeName, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            AutoAllocationConsumerParms autoAllocParms, TimeParentConsumerParms timeParentParms, DataProtectionInfo dataProtectionInformation, int[] dimsOffTable) :
            base(writeCrossing, keyedInCrossing, cubeName, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback, newValue, oldValue,
                  dataProtectionInformation, dimsOffTable)
        {
            _autoAllocParms = autoAllocParms;
            _timeParentParms = timeParentParms;
            providerName = PT_RECONCILE;
        }
        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            // Uses the same ordering as the other subclasses, keyed on Constants.WBM_reconcile.
            if (this.dependencyCheck(wbdToSyncMask)) return true;
            if (this.dependencyCheckExcluded(wbdToSyncMask)) return false;
            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_reconcile)) return true;
            return false;
        }
        /// <summary>
        /// True when auto-allocation weights are non-empty or a time roll-up is enabled.
        /// </summary>
        bool reconcileAutoAllocOrTimeRollUpImpacted()
        {
            return ((autoAllocParms != null && autoAllocParms.weights != null && autoAllocParms.weights.Length > 0) ||
                    (timeParentParms != null && timeParentParms.timeRollUpInformation != null && timeParentParms.timeRollUpInformation.enabled));
        }
        public override Member getWriteMember(TupleHM writeTuple, TupleHM readTuple)
        {
            // The base rule applies only when neither impact is present and the read member's
            // dimension is listed off the table. In every other case the read tuple's member is
            // returned. Example: with no weights, roll-up disabled and dimsOffTable [5], a member
            // of dimension 5 uses the base rule and a member of dimension 3 returns itself.
            if (reconcileAutoAllocOrTimeRollUpImpacted() == false && dimsOffTable != null && dimsOffTable.Length > 0)
                foreach (var dimOffTable in dimsOffTable)
                    if (dimOffTable == readTuple.member.dimensionDTO.ID)
                        return base.getWriteMember(writeTuple, readTuple);
            return readTuple.member;
        }
        /// <summary>
        /// A sort is requested only when the parent cell is impacted.
        /// </summary>
        public override bool sortRequired() { return this.parentCellImpacted; }
    }
    public class WriteBackDataTimeParent : WriteBackDataAllocation
    {
        TimeParentConsumerParms _timeParentParms;
        public TimeParentConsumerParms timeParentParms { get { return _timeParentParms; } }
        public WriteBackDataTimeParent() : base() { }
        public WriteBackDataTimeParent(Crossing writeCrossing, Crossing keyedInCrossing, string cubeName, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            DataProtectionInfo dataProtectionInformation, int[] dimsOffTable, TimeParentConsumerParms timeParentParms) :
            base(writeCrossing, keyedInCrossing, cubeName, tableId, parentCellImpacted, visibilityRulesEnabled,
                  dependsOnSuppWriteback, newValue, oldValue, dataProtectionInformation, dimsOffTable)
        {
            _timeParentParms = timeParentParms;
            providerName = PT_TIMEPARENT;
        }
        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            if (this.dependencyCheck(wbdToSyncMask)) return true;
            if (this.dependencyCheckExcluded(wbdToSyncMask)) return false;
            // Keyed on Constants.WBM_odcstimeparent after the dependency checks.
            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_odcstimeparent)) return true;
            return false;
        }
        public override Member getWriteMember(TupleHM writeTuple, TupleHM readTuple)
        {
            // An enabled time roll-up writes to the read tuple's member. Otherwise the base rule
            // applies.
            if (this.timeParentParms != null && this.timeParentParms.timeRollUpInformation != null && this.timeParentParms.timeRollUpInformation.enabled)
                return readTuple.member;
            else
                return base.getWriteMember(writeTuple, readTuple);
        }
    }

    /// <summary>
    /// A mutable pair of source tuples and a delta amount, with public fields and a parameterless
    /// constructor.
    /// </summary>
    public class AllocDelta
    {
        public TupleHM[] sourceTupleHMs;
        public double delta;
        public AllocDelta() { }
    }
}
