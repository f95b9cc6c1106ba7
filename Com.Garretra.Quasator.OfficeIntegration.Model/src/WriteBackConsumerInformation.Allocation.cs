/*
 * Consumer-side carriers for three kinds of write-back. Each subclass forwards the common
 * crossing, cube, table, flag and value arguments unchanged to
 * WriteBackConsumerInformationODCSFact and keeps its extra parameters behind getter-only
 * properties. Auto-allocation carries weight parameters, time-parent carries roll-up parameters,
 * and reconcile carries both, each alongside protection info and dimension ids. Constructors store
 * the references as given, so arrays and parameter objects are shared with the caller.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class WriteBackConsumerInformationAutoAllocation : WriteBackConsumerInformationODCSFact
    {
        AutoAllocationConsumerParms _autoAllocParms;
        DataProtectionInfo _dataProtectionInformation;
        int[] _dimsOffTable;
        public AutoAllocationConsumerParms autoAllocParms { get { return _autoAllocParms; } }
        public DataProtectionInfo dataProtectionInformation { get { return _dataProtectionInformation; } }
        public int[] dimsOffTable { get { return _dimsOffTable; } }
        /// <summary>
        /// Stores its three extra arguments without checking them. oldValue and newValue go to the
        /// base in the same order they are received.
        /// </summary>
        public WriteBackConsumerInformationAutoAllocation(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            AutoAllocationConsumerParms autoAllocParms, DataProtectionInfo dataProtectionInformation, int[] dimsOffTable) :
            base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback,
                  oldValue, newValue)
        {
            _autoAllocParms = autoAllocParms;
            _dataProtectionInformation = dataProtectionInformation;
            _dimsOffTable = dimsOffTable;
        }
    }
    /// <summary>
    /// Holds a weight vcube id and a weights array. The getter returns the stored array itself, so
    /// any change made through it is seen by every holder.
    /// </summary>
    public class AutoAllocationConsumerParms
    {
        int _weightVcubeId;
        int[] _weights;
        public int weightVcubeId { get { return _weightVcubeId; } }
        public int[] weights { get { return _weights; } }
        public AutoAllocationConsumerParms(int weightVcubeId, int[] weights) { _weightVcubeId = weightVcubeId; _weights = weights; }
    }
    /// <summary>
    /// Carries both auto-allocation and time-parent parameters, either of which may be null.
    /// </summary>
    public class WriteBackConsumerInformationReconcile : WriteBackConsumerInformationODCSFact
    {
        DataProtectionInfo _dataProtectionInformation;
        int[] _dimsOffTable;
        AutoAllocationConsumerParms _autoAllocParms;
        TimeParentConsumerParms _timeParentParms;
        public DataProtectionInfo dataProtectionInformation { get { return _dataProtectionInformation; } }
        public int[] dimsOffTable { get { return _dimsOffTable; } }
        public AutoAllocationConsumerParms autoAllocParms { get { return _autoAllocParms; } }
        public TimeParentConsumerParms timeParentParms { get { return _timeParentParms; } }
        /// <summary>
        /// The extra arguments arrive with the parameter objects first and the protection info and
        /// dimension ids last.
        /// </summary>
        public WriteBackConsumerInformationReconcile(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            AutoAllocationConsumerParms autoAllocParms, TimeParentConsumerParms timeParentParms, DataProtectionInfo dataProtectionInformation, int[] dimsOffTable) :
            base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback,
                  oldValue, newValue)
        {
            _dataProtectionInformation = dataProtectionInformation;
            _dimsOffTable = dimsOffTable;
            _autoAllocParms = autoAllocParms;
            _timeParentParms = timeParentParms;
        }
    }
    /// <summary>
    /// Carries only time-parent parameters, together with protection info and dimension ids.
    /// </summary>
    public class WriteBackConsumerInformationTimeParent : WriteBackConsumerInformationODCSFact
    {
        TimeParentConsumerParms _timeParentParms;
        DataProtectionInfo _dataProtectionInformation;
        int[] _dimsOffTable;
        public TimeParentConsumerParms timeParentParms { get { return _timeParentParms; } }
        public DataProtectionInfo dataProtectionInformation { get { return _dataProtectionInformation; } }
        public int[] dimsOffTable { get { return _dimsOffTable; } }
        public WriteBackConsumerInformationTimeParent(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId,
            bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue,
            TimeParentConsumerParms timeParentParms, DataProtectionInfo dataProtectionInformation, int[] dimsOffTable) :
            base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback,
                  oldValue, newValue)
        {
            _timeParentParms = timeParentParms;
            _dataProtectionInformation = dataProtectionInformation;
            _dimsOffTable = dimsOffTable;
        }
    }

    /// <summary>
    /// Pairs a WritableTimeRollUp with a member id, stored as given.
    /// WritableTimeRollUp.getSpecifiedAnalysisMemberId yields -1 when no member resolves.
    /// </summary>
    public class TimeParentConsumerParms
    {
        WritableTimeRollUp _timeRollUpInformation;
        int _specifiedAnalysisMemberId;
        public WritableTimeRollUp timeRollUpInformation { get { return _timeRollUpInformation; } }
        public int specifiedAnalysisMemberId { get { return _specifiedAnalysisMemberId; } }
        public TimeParentConsumerParms(WritableTimeRollUp wtru, int specifiedAnalysisMemberId) { _timeRollUpInformation = wtru; _specifiedAnalysisMemberId = specifiedAnalysisMemberId; }
    }
}
