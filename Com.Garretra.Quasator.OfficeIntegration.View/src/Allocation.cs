using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// This class provides some methods for allocating support to calculate allocation information.
    /// </summary>
    public class Allocation
    {
        #region Public interfaces

        /// <summary>
        /// Return a string for the exact value of the incoming double value.
        /// </summary>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static string getPreciseAllocationString(double maxValue)
        {
            // The "R" round-trip format keeps enough digits to parse back to the same double,
            // while the default format may round. Where the two texts differ the round-trip text
            // wins, so the out-of-range message shows the exact limit instead of a rounded one.
            string shortIntegerMaxVal = maxValue.ToString("R");
            string longIntegerMaxVal = maxValue.ToString();
            string actualMax = longIntegerMaxVal;
            if (shortIntegerMaxVal != null && longIntegerMaxVal != null && shortIntegerMaxVal.CompareTo(longIntegerMaxVal) != 0)
            {
                actualMax = shortIntegerMaxVal;
            }

            return actualMax;
        }

        /// <summary>
        /// Show error message according to the return of write-back.
        /// </summary>
        /// <param name="wbRet"></param>
        private static void handleError(AllocFailureCode wbRet, double maxValue)
        {
            ResourceManager rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.View.Translate", Assembly.GetExecutingAssembly());

            string actualMax = getPreciseAllocationString(maxValue);

            // At most one message is shown, because each call passes exactly one code. maxValue
            // only appears in the out-of-range text.
            if (wbRet == AllocFailureCode.FailedNoAllocatePool)
            {
                AppMessageBox.Show(rm.GetString("FMSAllocateNoFunds"), null);
            }

            if (wbRet == AllocFailureCode.FailedAllocationValueFlippedSign)
            {
                AppMessageBox.Show(rm.GetString("FMSAllocationFlippedSignMsg"), null);
            }

            if (wbRet == AllocFailureCode.FailedValueExceedsAllocatePool)
            {
                AppMessageBox.Show(string.Format(rm.GetString("FMSAllocationValueOutOfRangeMsg"), actualMax), null);
            }
        }

        /// <summary>
        /// Get allocation information for a cell, including the allocation source member and allocation pool.
        /// </summary>
        /// <param name="allocParms"></param>
        /// <param name="c"></param>
        /// <param name="tupleHMsQueried"></param>
        /// <param name="allocateSourceMember"></param>
        /// <param name="allocatePool"></param>
        public static void getAllocationInfo(AllocationParms allocParms, Cube c, TupleHM[] tupleHMsQueried, out Member allocateSourceMember, out double allocatePool)
        {
            getAllocationInfo(allocParms
                , true
                , c
                , tupleHMsQueried
                , out allocateSourceMember
                , out allocatePool
                );
        }

        /// <summary>
        /// Get allocation information for a cell, including the allocation source member and allocation pool.
        /// </summary>
        /// <param name="allocParms"></param>
        /// <param name="getPoolForParent"></param>
        /// <param name="c"></param>
        /// <param name="tupleHMsQueried"></param>
        /// <param name="allocateSourceMember"></param>
        /// <param name="allocatePool"></param>
        public static void getAllocationInfo(AllocationParms allocParms, bool getPoolForParent, Cube c, TupleHM[] tupleHMsQueried, out Member allocateSourceMember, out double allocatePool)
        {
            getAllocationInfo(allocParms
                , getPoolForParent
                , c
                , tupleHMsQueried
                , false // allow allocation for leaf members
                , out allocateSourceMember
                , out allocatePool
                );
        }

        /// <summary>
        /// Get allocation information for a cell, including the allocation source member and allocation pool.
        /// </summary>
        /// <param name="allocParms"></param>
        /// <param name="allowAllocationForLeafMembers"></param>
        /// <param name="c"></param>
        /// <param name="tupleHMsQueried"></param>
        /// <param name="allocateSourceMember"></param>
        /// <param name="allocatePool"></param>
        public static void getAllocationInfo(AllocationParms allocParms
            , bool getPoolForParent
            , Cube c
            , TupleHM[] tupleHMsQueried
            , bool allowAllocationForLeafMembers /* default false; true when switching allocation-source-calculation-methods. */
            , out Member allocateSourceMember /* null by default. */
            , out double allocatePool /* NaN by default. */
        )
        {
            // Callers test for NaN and null to tell that no pool applies, so both outputs are
            // reset before any early return.
            allocateSourceMember = null;
            allocatePool = double.NaN;

            // Supplemental table cubes never take part in allocation, so they always get the
            // no-pool result.
            if (c is SupplementalTableCube)
            {
                return;
            }

            if (allocParms.sp == null || allocParms.cp == null)
                return;

            ServerProviderInterface sp = allocParms.sp;
            TargetProviderInterface tpi = sp.getTPI();
            if (tpi == null)
                return;

            Constants.WorkflowMethod wdm = tpi.getWorkflowMethod(Query.getCrossingAnalysisMember(c, tupleHMsQueried));
            // Only the two input workflow methods get an allocation pool. Any other method returns
            // NaN and null, which turns the verification into pass-through.
            if ((wdm == Constants.WorkflowMethod.WorkflowInput) || (wdm == Constants.WorkflowMethod.WorkflowInputSupported)) // OP is not supported for allocation or zeroing at this moment.
            {
                int targetDimension = tpi.getTargetDimension();
                int targetHierarchy = tpi.getTargetHierarchy(targetDimension);
                int targetMemberId = tpi.getTargetMember(targetDimension, targetHierarchy);

                // The crossing is taken in MIN_LEAF mode, and the first tuple on the target
                // dimension decides the member used for allocation.
                TupleHM[] tupleHMs = Query.getCrossing(c, tupleHMsQueried, Constants.CrossingQueryMode.MIN_LEAF, false);

                TupleHM t = null;
                foreach (TupleHM tupleHMq in tupleHMs)
                {
                    if (tupleHMq.member.dimensionDTO.ID == targetDimension)
                    {
                        t = tupleHMq;
                        break;
                    }
                }

                if (t != null)
                {
                    Member targetMember = t.member;
                    // A virtual member stands in for its parent, so the real member is looked up
                    // before comparing it with the target member.
                    if (targetMember.isVirtual())
                    {
                        targetMember = t.hierarchy.getParent(targetMember);
                    }
                    // The && binds tighter than the ||, so when the provider reports that it is
                    // not at the top level, this branch runs even if targetMember is null or
                    // equals the target member.
                    if (targetMember != null && targetMember.Id != targetMemberId || !tpi.isTopLevelMember())
                    {
                        if (t.hierarchy != null)
                        {
                            // By default the pool comes from the parent, which holds the amount
                            // being spread among its children.
                            if (getPoolForParent)
                                targetMember = t.hierarchy.getParent(targetMember);
                        }
                        if (targetMember != null)
                        {
                            if (!targetMember.isVirtual() && t.hierarchy != null)
                            {
                                // Real member, which is a child member, it does not have a child.
                                allocateSourceMember = t.hierarchy.getMember(targetMember.Id * -1);
                            }
                            else
                            {
                                // Virtual member or a child member that currently has a child member.
                                // We only want to perform allocation calc for a child member, so leave allocateSourceMember = null.
                                allocateSourceMember = null;
                            }

                            bool allocateForLeafMember = false;
                            // Leaf allocation is only a fallback for when no source member was
                            // found. It also keeps the queried member code below instead of the
                            // virtual-child code.
                            if (allowAllocationForLeafMembers && allocateSourceMember == null)
                            {
                                allocateSourceMember = targetMember;
                                allocateForLeafMember = true;
                            }

                            if (allocateSourceMember != null)
                            {
                                // The CDA argument list starts with the cube code, followed by one
                                // dimension code and member code pair for each server hierarchy.
                                // Non-server hierarchies are left out, so their order follows
                                // tupleHMsQueried.
                                ArrayList parms = new ArrayList();
                                parms.Add(c.Code);
                                foreach (TupleHM tupleHMq in tupleHMsQueried)
                                {
                                    if (tupleHMq.hierarchy.isServer())
                                    {
                                        parms.Add(tupleHMq.hierarchy.dimensionDTO.code);

                                        string code;
                                        if (!allocateForLeafMember && tupleHMq.member.dimensionDTO.ID == targetDimension)
                                        {
                                            // On the target dimension the query addresses the
                                            // virtual child of the source member, which is the
                                            // member code plus the suffix, instead of the queried
                                            // cell.
                                            code = targetMember.Code + Constants.VirtualChild_Suffix;
                                        }
                                        else
                                        {
                                            code = tupleHMq.member.Code;
                                        }

                                        parms.Add(code);
                                    }
                                }
                                allocatePool = allocParms.getAllocationPool(parms, tupleHMsQueried, allocateSourceMember);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify if the new value is ok for allocation.
        /// </summary>
        /// <param name="allocatePool"></param>
        /// <param name="newValue"></param>
        /// <param name="oldValue"></param>
        /// <param name="displayValueForError"></param>
        /// <returns></returns>
        public static CommonUtils.WriteBackReturn allocationNumberVerification(double allocatePool, double newValue, double oldValue, double displayValueForError)
        {
            // A NaN pool means getAllocationInfo found no allocation source, so the value is not
            // checked here at all and the caller decides.
            if (double.IsNaN(allocatePool))
            {
                // No allocation numbers. Pass-thru validation.
                return CommonUtils.WriteBackReturn.Succeeded;
            }
            // A typed value whose sign differs from the old value is rejected before any pool
            // check. Zero on either side never counts as a flip, so 0 to 7 or -3 to 0 passes this
            // test.
            if (newValue > 0 && oldValue < 0 || newValue < 0 && oldValue > 0)
            {
                handleError(AllocFailureCode.FailedAllocationValueFlippedSign, displayValueForError);
                return CommonUtils.WriteBackReturn.FailedAllocFailureHandled;
            }
            // Only moves away from zero draw on the pool: 10 to 15 or -10 to -15. Moves toward
            // zero, such as 10 to 4, and any change that ends at zero skip the pool checks and
            // succeed.
            if (newValue > 0 && newValue > oldValue || newValue < 0 && newValue < oldValue)
            {
                // A pool of exactly zero blocks every increase in either direction, even though
                // the limit check below only runs for positive values.
                if (allocatePool == 0)
                {
                    handleError(AllocFailureCode.FailedNoAllocatePool, displayValueForError);
                    return CommonUtils.WriteBackReturn.FailedAllocFailureHandled;
                }

                //
                // Increasing the amount.
                // 
                if (newValue > 0)
                {
                    // When changing 10 to 15, amount to increase is 5 and remaining amount is 5.
                    // That is, newValue <= oldValue + remaining. That is 15 <= 10 + 5. OK.
                    double max = allocatePool + oldValue; // Maximum value to increase from the existing value: Remaining amount + oldValue.
                    // Both sides are compared as absolute values. With a pool of 5 and an old
                    // value of 10, the limit is 15: 15 passes and 15.5 fails. A negative increase
                    // never reaches this check, so for example -10 to -500 succeeds whenever the
                    // pool is not zero.
                    if (System.Math.Abs(newValue) > System.Math.Abs(max))
                    {
                        handleError(AllocFailureCode.FailedValueExceedsAllocatePool, displayValueForError);
                        return CommonUtils.WriteBackReturn.FailedAllocFailureHandled;
                    }
                }
            }
            return CommonUtils.WriteBackReturn.Succeeded;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Failure codes only choose which message handleError shows. Their numeric values are not
        /// used anywhere else.
        /// </summary>
        enum AllocFailureCode
        {
            FailedNoAllocatePool = 0,
            FailedAllocationValueFlippedSign = 1,
            FailedValueExceedsAllocatePool = 2,
        }

        #endregion
    }

    #region AllocationParms

    public class AllocationParms
    {
        private System.Collections.Hashtable _htCDA;
        private bool _serverAvailable;
        private ServerProviderInterface _sp;
        private CubeProviderInterface _cp;

        private Table _table;

        public System.Collections.Hashtable htCDA
        {
            get { return this._htCDA; }
        }

        public bool serverAvailable
        {
            get { return this._serverAvailable; }
        }

        public ServerProviderInterface sp
        {
            get { return this._sp; }
        }

        public CubeProviderInterface cp
        {
            get { return this._cp; }
        }


        /// <summary>
        /// Nothing is checked here. A null sp or cp makes getAllocationInfo return no pool, and
        /// _table is only used when the server is not available.
        /// </summary>
        public AllocationParms(Table table
            , ServerProviderInterface sp
            , CubeProviderInterface cp
            , System.Collections.Hashtable htCDA
            , bool serverAvailable)
        {
            this._table = table;
            this._sp = sp;
            this._cp = cp;
            this._htCDA = htCDA;
            this._serverAvailable = serverAvailable;
        }

        /// <summary>
        /// Get allocation pool.
        /// </summary>
        /// <param name="parms">array with the structure of parms required by CDA</param>
        /// <returns></returns>
        public double getAllocationPool(System.Collections.ArrayList parms, TupleHM[] tuples, Member allocSrcMem)
        {
            double allocatePool = double.NaN;

            // When the server is available, the CDA result is returned directly and the local grid
            // is never read.
            if (this.serverAvailable)
            {
                return CDA.CDAGet((string[])parms.ToArray(typeof(string)), this.sp, this.cp, this._htCDA);
            }
            else
            {
                // When the server is not available, the pool is first read from the table's own
                // data chunk at the cell for the source member. CDA is called only if that cell
                // cannot be found or holds no number.
                Query qry = this._table.getQuery();
                TupleHM[] refTuples = Query.getCrossing(qry.cube, tuples, Constants.CrossingQueryMode.ReadComplete, false);
                refTuples = WriteBackDataODCSFactAlloc.getSourceTuples(qry.cube, refTuples, allocSrcMem.dimensionDTO.ID, allocSrcMem.Id);
                QueryCoordinate allocPoolCoordinates = QueryCoordinate.Invalid;
                Crossing refCrossing = new Crossing(refTuples, qry);
                QueryCoordinate[] refCoordinates = this._table.getQueryCoordinates(refCrossing, Constants.CrossingQueryMode.ReadComplete, false, false, false);
                if (refCoordinates != null && refCoordinates.Length > 0)
                {
                    // Only the first matching coordinate is used when several cells match.
                    allocPoolCoordinates = refCoordinates[0];
                }
                if (allocPoolCoordinates.isValid())
                {
                    DataChunk dataChunk = this._table.getDataChunk();
                    if (dataChunk != null)
                    {
                        DataChunkCoordinate dccRef = this._table.getDataChunkCoordinate(allocPoolCoordinates);
                        if (dccRef.isValid())
                        {
                            // Only a boxed double at this position is used. Any other value
                            // leaves the pool NaN, so CDA is asked instead.
                            object poolValue = dataChunk.value[dccRef.row, dccRef.column];
                            if (poolValue is double)
                                allocatePool = (double)poolValue;
                        }
                    }
                }
                if (double.IsNaN(allocatePool))
                {
                    allocatePool = CDA.CDAGet((string[])parms.ToArray(typeof(string)), sp, cp, htCDA);
                }
            }

            return allocatePool;
        }

    }

    #endregion

    #region AutomaticAllocationDataTypes

    /// <summary>
    /// Settings for automatic allocation are read from and written to XML by XmlSerializer. The
    /// constructor makes sure both lists are empty but not null when the XML leaves out their
    /// elements.
    /// </summary>
    public class AutomaticAllocation
    {
        /// <summary>
        /// List of dimTypes whose cells may be edited for automatic allocation.
        /// </summary>
        private System.Collections.Generic.List<DimTypeCodeXml> _editableDimTypeCodes;


        /// <summary>
        /// List of specific members that can be targeted for Automatic allocation within the specified cube.
        /// </summary>
        private System.Collections.Generic.List<DimTypeMemberCode> _specifiedMembers;

        /// <summary>
        /// Flag indicating whether AutomaticAllocation is enabled.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "enabled")]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// List of dimTypes whose cells may be edited for automatic allocation.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "editableDimTypeCodes")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "editableDimTypeCode", Type = typeof(DimTypeCodeXml))]
        public System.Collections.Generic.List<DimTypeCodeXml> editableDimTypeCodes
        {
            get { return _editableDimTypeCodes; }
            set { _editableDimTypeCodes = value; }
        }

        /// <summary>
        /// List of specific members that can be targeted for Automatic allocation.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "specifiedMembers")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "specifiedMember", Type = typeof(DimTypeMemberCode))]
        public System.Collections.Generic.List<DimTypeMemberCode> specifiedMembers
        {
            get { return _specifiedMembers; }
            set { _specifiedMembers = value; }
        }

        /// <summary>
        /// Code for specifying a targeting cube.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "cubeCode")]
        public string cubeCode
        {
            get { return _cubeCode; }
            set { _cubeCode = value; }
        }

        /// <summary>
        /// Maximum number of time periods that automatic allocation can affect.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "numTimePeriods")]
        public int numTimePeriods
        {
            get { return _numTimePeriods; }
            set { _numTimePeriods = value; }
        }

        #region Private implementation:

        /// <summary>
        /// Flag indicating whether AutomaticAllocation is enabled.
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Code of the cube to which allocation settings apply.
        /// </summary>
        private string _cubeCode;

        /// <summary>
        /// Maximum number of time periods that allocation can go to; Int32.MaxValue by default.
        /// </summary>
        private int _numTimePeriods = Int32.MaxValue;

        public AutomaticAllocation()
        {
            _cubeCode = null;
            _editableDimTypeCodes = new System.Collections.Generic.List<DimTypeCodeXml>();
            _numTimePeriods = Int32.MaxValue;
            _specifiedMembers = new System.Collections.Generic.List<DimTypeMemberCode>();
        }

        #endregion
    }

    #endregion
}
