using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Base writeback class for all WBD (WriteBackData classes).  Contains all information in support of the write action.
    /// </summary>
    public abstract class WriteBackData
    {
        // Writeback Provider Type (used to differentiate between different writeback provider types)
        public const String PT_ODCSFACT = "ODCS_Fact";
        public const String PT_ODCSPARENTFACT = "ODCS_ParentFact";
        public const String PT_ODCSALLOCTABLE = "ODCS_Allocation";
        public const String PT_ODCSRATE = "ODCS_Rate";

        public const String PT_MTCOMMENT = "MidtierComment";
        public const String PT_SUPPDATAPROVGENERIC = "SuppDataProv_Generic";
        public const String PT_HCMSUPPDATAPROV = "HCM_SuppDataProv";
        public const String PT_CUSTOM = "CustomProvider";
        public const String PT_AUTOALLOC = "AutomaticAllocation";
        public const String PT_TIMEPARENT = "TimeParent";
        public const String PT_RECONCILE = "Reconcile";

        // Various writeback information
        private Crossing _writeCrossing;
        private TupleHM[] _writeHMs;
        private Crossing _readCrossing;
        private TupleHM[] _readHMs;
        private String _cubeCode;
        private String _providerName;
        private Crossing _keyedInCrossing;

        private CommonUtils.WriteBackReturn _writeBackReturnCode;

        [XmlIgnore]
        public WriteBackProviderInterface wbpi;

        /**
         * Determines the possible export types (enumeration)
         */
        public enum WBDValueType
        {
            WBDdouble,
            WBDstring,
            WBDobject
        }

        // Getter/Setter functions.
        [XmlElement(ElementName="writeCrossing")]
        public Crossing writeCrossing
        {
            // Setting a non-null crossing also caches its encoded member codes in
            // writeCrossingString. Setting null leaves the previous string in place.
            get { return _writeCrossing; } 
            set 
            { 
                _writeCrossing = value;
                if (_writeCrossing != null)
                {
                    this.writeCrossingString = _writeCrossing.crossingCodes;
                }
            }
        }
        /// <summary>
        /// Not serialized itself. refreshAllEventHandler rebuilds writeCrossing from this string
        /// once a cube is available.
        /// </summary>
        [XmlIgnore]
        public String writeCrossingString { get; private set; }

        [XmlIgnore]
        public TupleHM[] writeHMs
        {
            get { return _writeHMs; }
            set { _writeHMs = value; }
        }

        [XmlElement(ElementName="readCrossing")]
        public Crossing readCrossing
        {
            get { return _readCrossing; }
            set 
            { 
                _readCrossing = value;
                if (_readCrossing != null)
                {
                    // The cached codes are the only input refreshAllEventHandler uses to rebuild
                    // readCrossing.
                    this.readCrossingString = _readCrossing.crossingCodes;
                }
            }
        }
        [XmlIgnore]
        public String readCrossingString { get; private set; }

        [XmlIgnore]
        public TupleHM[] readHMs
        {
            get { return _readHMs; }
            set { _readHMs = value; }
        }

        [XmlAttribute(AttributeName="cubeCode")]
        public String cubeCode
        {
            get { return _cubeCode; }
            set { _cubeCode = value; }
        }

        [XmlAttribute(AttributeName="providerName")]
        public String providerName
        {
            get { return _providerName; }
            set { _providerName = value; }
        }

        [XmlIgnore]
        public Crossing keyedInCrossing
        {
            get { return _keyedInCrossing; }
            set 
            { 
                _keyedInCrossing = value;
                // keyedInCrossing is XmlIgnore, so this string is filled only when the property is
                // assigned in code.
                if (_keyedInCrossing != null)
                {
                    this.keyedInCrossingString = _keyedInCrossing.crossingCodes;
                }
            }
        }
        [XmlIgnore]
        public String keyedInCrossingString { get; private set; }

        [XmlIgnore]
        public CommonUtils.WriteBackReturn writeBackReturnCode
        {
            get { return _writeBackReturnCode; }
            set { _writeBackReturnCode = value; }
        }

        #region Constructor(s)

        /// <summary>
        /// Every record starts as WriteBackInProgress until a provider or response handler records
        /// an outcome.
        /// </summary>
        public WriteBackData()
        {
            this.writeBackReturnCode = CommonUtils.WriteBackReturn.WriteBackInProgress;
        }

        /// <summary>
        /// The hierarchy/member arrays start null, so consumers fall back to resolving tuples from
        /// the crossings.
        /// </summary>
        public WriteBackData(Crossing writeCrossing, Crossing keyedInCrossing, String cubeCode)
            : this()
        {
            this.writeCrossing = writeCrossing;
            this.keyedInCrossing = keyedInCrossing;
            this.writeHMs = null;
            this.readHMs = null;
            this.cubeCode = cubeCode;
        }

        #endregion

        public virtual bool isDelta()
        {
            return false;
        }

        public virtual AllocDelta getSourceInfo(Cube cube)
        {
            return null;
        }

        /// <summary>
        /// Determines whether this writeback record should be taken into account for the cube being queried.
        /// By default, it always is.
        /// </summary>
        /// <param name="cubeBeingQueried"></param>
        /// <param name="factSetId"></param>
        /// <returns></returns>
        public virtual bool applyWriteBackData(Cube cubeBeingQueried, int factSetId)
        {
            return true;
        }

        public abstract Object getValue(WBDValueType valueType);

        /// <summary>
        /// Writes the double value of this writeback record into the results array at the given index.
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="resultsArray"></param>
        /// <param name="idx"></param>
        /// <param name="deltaIdx"></param>
        public virtual void updateResultsRecord(Cube cube, double[] resultsArray, int idx, int deltaIdx)
        {
            // Only a boxed double is applied. A null from getValue leaves the results slot
            // untouched.
            Object o = getValue(WBDValueType.WBDdouble);
            if (o != null)
            {
                double val = (double)o;
                resultsArray[idx] = val;
            } 
        }      

        /// <summary>
        /// Replaces the new value in the writeback data (used by reconcile logic).
        /// </summary>
        /// <param name="newValue"></param>
        public abstract void replaceNewValue(Object newValue);  

        /// <summary>
        /// Each provider determines when they should be grouped together based upon the provider type and the information
        /// provided in the wbdToSyncMask (see 'enum wbmToDisplayINFO' and 'enum wbmToDisplayDELTA').
        /// </summary>
        /// <param name="wbdToSyncMask">wbmToDisplayINFO and/or wbmToDisplayDELTA achieved by bitwise OR'ing the appropriate options together.</param>
        /// <returns></returns>
        public abstract bool shouldBeSynced(int wbdToSyncMask);

        public virtual bool applyBolding()
        {
            return true;
        }

        [XmlIgnore]
        public int groupingId
        {
            get { return _groupingId; }
            set { _groupingId = value; }
        }
        /// <summary>
        /// -1 is the initial value before any grouping is assigned.
        /// </summary>
        private int _groupingId = -1;

        /// <summary>
        /// Not all providers work requires sorting like the ODCS parent cell provider tables.  We sort only these tables because
        /// the cells that are being written to are a combination of previously entered cells (e.g. UU.EP.D2004.MM1, UU.PHONE.D2004.MM1) 
        /// and newly entered ones (UU.EP.SALES.MM2, UU.PHONE.SALES.MM2) from rolling up.  Without the sorting, you lose the
        /// benefits of the clustering algorithm (part of what is sent to the mid-tier) and wind up creating many more specialized tables,
        /// as opposed to more generic ones.
        /// </summary>
        /// <returns></returns>
        public virtual bool sortRequired()
        {
            return false;
        }

        /// <summary>
        /// When dealing with supplemental data provider writes, the supplemental data is sent down, but we never know initially
        /// what parent cells will be impacted by the supplemental write.  Therefore, we do the supplemental data provider write first.
        /// In order to force the ODCS data provider sending back of FM data to force the parent cells above the supp cells to
        /// be updated, we override this function to say that it should be forced.
        /// </summary>
        /// <returns></returns>
        public virtual bool shouldForceWriteback()
        {
            return false;
        }

        /// <summary>
        /// Since the parts of the writeback data objects that we are serializing are
        /// based upon references to particular object instances (e.g. Qualifier,
        /// Hierarchy, Member), in order to rehook up the information we need access
        /// to a populated Cube object, which is what this function provides us.  We also
        /// need a string of encoded member codes from a Crossing, so this allows us to recreate
        /// the proper Qualifier/Hierarchy/Member references.
        /// </summary>
        /// <param name="wbpwci"></param>
        public virtual void refreshAllEventHandler(WriteBackProviderWriteConsumerInterface wbpwci) {
            
        }

    }

    /// <summary>
    /// Writeback for the supplemental data providers.
    /// </summary>
    public class WriteBackDataSupplemental : WriteBackData
    {
        private Object _oldValue;
        private Object _newValue;
        private SupplementalDataProviderInterface _sdpi;

        [XmlIgnore]
        public Object oldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }

        [XmlIgnore]
        public Object newValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }

        [XmlIgnore]
        public bool suppReplacementCalculatedMember { get; private set; }

        [XmlIgnore]
        public SupplementalDataProviderInterface sdpi
        {
            get { return _sdpi; }
            set { _sdpi = value; }
        }

        public WriteBackDataSupplemental(String providerName, Crossing writeCrossing, Crossing keyedInCrossing, String cubeCode, Object newValue, Object oldValue, bool suppCalculatedMember)
            : base(writeCrossing, keyedInCrossing, cubeCode)
        {
            this.providerName = providerName;

            this.oldValue = oldValue;
            this.newValue = newValue;
            this.suppReplacementCalculatedMember = suppCalculatedMember;
        }

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <param name="valueType"></param>
        /// <returns>The new value field of the supplemental data provider write back record</returns>
        public override Object getValue(WBDValueType valueType)
        {
            // Only a boxed double is returned for WBDdouble. Any other numeric type, such as a
            // boxed int, falls through to null.
            if (valueType == WBDValueType.WBDdouble)
            {
                if (newValue is double )
                {
                    return newValue;
                }              
            }
            else if (valueType == WBDValueType.WBDstring)
            {
                return newValue.ToString();
            }
            else if (valueType == WBDValueType.WBDobject)
            {
                return newValue;
            }
            return null;
        }      

        /// <summary>
        /// Replaces the new value in the Supp writeback data (used by reconcile logic).
        /// </summary>
        /// <param name="newValue"></param>
        public override void replaceNewValue(Object newValue)
        {
            _newValue = newValue;
        }               

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="resultsArray"></param>
        /// <param name="idx"></param>
        /// <param name="deltaIdx"></param>
        override public void updateResultsRecord(Cube cube, double[] resultsArray, int idx, int deltaIdx)
        {
            // First try as a number.
            if (newValue is double)
            {
                base.updateResultsRecord(cube, resultsArray, idx, deltaIdx);
            }
            // Then try as a string.
            else if (newValue is String)
            {
                // A string is stored as an index into the cube's value table, not as the text.
                String s = (String)newValue;
                if (cube is SupplementalTableCube)
                {
                    SupplementalTableCube stcC = (SupplementalTableCube)cube;
                    // The slot is replaced only if its current number already maps to a string in
                    // the table. Otherwise it is left as is.
                    if (stcC.getStringFromValueIndex((int)resultsArray[idx]) != null)
                    {
                        int newIdx = stcC.getValueIndexFromString(s);
                        resultsArray[idx] = newIdx;
                    }
                }
            }
            // Then try as a boolean.
            else if (newValue is Boolean)
            {
                // A boolean is turned into its text form ("True"/"False") and then looked up in
                // the same value table as a string.
                String s = ((Boolean)newValue).ToString();
                if (cube is SupplementalTableCube)
                {
                    SupplementalTableCube stcC = (SupplementalTableCube)cube;
                    if (stcC.getStringFromValueIndex((int)resultsArray[idx]) != null)
                    {
                        int newIdx = stcC.getValueIndexFromString(s);
                        resultsArray[idx] = newIdx;
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <param name="wbdToSyncMask"></param>
        /// <returns></returns>
        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_supp))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Duplicate for this class, but according to rules for supplemental only
        /// </summary>
        /// <returns></returns>
        public override bool applyBolding()
        {
            // Cells replaced by a supplemental calculated member are not shown bold.
            if (suppReplacementCalculatedMember)
            {
                return false;
            }
            return true;
        }

        public override void refreshAllEventHandler(WriteBackProviderWriteConsumerInterface wbpwci)
        {
            if (wbpwci == null)
            {
                return;
            }
            // If there is no consumer or the cube is not in the full list, the crossings are left
            // unchanged.
            Cube cube = wbpwci.getCubeFromFullList(this.cubeCode);
            if (cube == null)
            {
                return;
            }
            // All three crossings are rebuilt from their cached code strings against the found
            // cube.
            writeCrossing = new Crossing(this.writeCrossingString, cube);             
            readCrossing = new Crossing(this.readCrossingString, cube);                 
            keyedInCrossing = new Crossing(this.keyedInCrossingString, cube);
        }
    }
    
    /// <summary>
    /// ODCS-related functionality based on methods in the base WriteBackData class.
    /// </summary>
    public abstract class WriteBackDataODCS : WriteBackData
    {
        private int _vCube;
        private int _factSetId;
        private int _formulaFactSetId;

        private int _calculatedFmObjectId;
        private int _formSetId;
        private int _fmObjectId;
        private String _objectTypeName;
        private int _currency;

        private bool _rollUpsAreWritable;

        [XmlAttribute(AttributeName = "VCube")]
        public int vCube
        {
            get { return _vCube; }
            set { _vCube = value; }
        }

        [XmlAttribute(AttributeName = "FactSetId")]
        public int factSetId
        {
            get { return _factSetId; }
            set { _factSetId = value; }
        }

        [XmlAttribute(AttributeName = "FormulaFactSetId")]
        public int formulaFactSetId
        {
            get { return _formulaFactSetId; }
            set { _formulaFactSetId = value; }
        }

        [XmlAttribute(AttributeName = "CalculatedFmObjectId")]
        public int calculatedFmObjectId
        {
            get { return _calculatedFmObjectId; }
            set { _calculatedFmObjectId = value; }
        }

        [XmlAttribute(AttributeName = "FormSetId")]
        public int formSetId
        {
            get { return _formSetId; }
            set { _formSetId = value; }
        }

        [XmlAttribute(AttributeName = "FMObjectId")]
        public int fmObjectId
        {
            get { return _fmObjectId; }
            set { _fmObjectId = value; }
        }

        [XmlAttribute(AttributeName = "ObjectTypeName")]
        public String objectTypeName
        {
            get { return _objectTypeName; }
            set { _objectTypeName = value; }
        }

        [XmlAttribute(AttributeName = "Currency")]
        public int currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        [XmlAttribute(AttributeName = "RollUpsAreWritable")]
        public bool rollUpsAreWritable
        {
            get { return _rollUpsAreWritable; }
            set { _rollUpsAreWritable = value; }
        }

        #region Constructor(s)

        public WriteBackDataODCS() // required for serialization
        { }

        public WriteBackDataODCS(Crossing writeCrossing, Crossing keyedInCrossing, String cubeCode)
            : base(writeCrossing, keyedInCrossing, cubeCode)
        {
        }

        #endregion

        /// <summary>
        /// The ODCS writeback object checks to see ifthe cube and factSetId of the cube match up.  If they do, we need to 
        /// take this writeback into account.
        /// </summary>
        /// <param name="cubeBeingQueried"></param>
        /// <param name="factSetId"></param>
        /// <returns></returns>
        public override bool applyWriteBackData(Cube cubeBeingQueried, int factSetId)
        {
            // If the cube being queried has the same name and the same factsetId as we've cached the ODCS
            // data for, then we may update that ODCS data
            if ((cubeCode.CompareTo(cubeBeingQueried.Code) != 0) ||
                (this.factSetId != factSetId))
            {
                return false;
            }
            return true;
        }
    }

    public class WriteBackDataODCSFact : WriteBackDataODCS
    {
        private double _odcsFactValue;
        private double _odcsFactOldValue;
        private String _tableId;

        private bool _dependsOnSuppWriteback;
        private bool _sendExcludedMembers;
        private bool _parentCellImpacted;

        #region Properties for base-class methods

        [XmlAttribute(AttributeName="odcsFactValue")]
        public double odcsFactValue
        {
            get { return _odcsFactValue; }
            set { _odcsFactValue = value; }
        }

        [XmlAttribute(AttributeName="odcsFactOldValue")]
        public double odcsFactOldValue
        {
            get { return _odcsFactOldValue; }
            set { _odcsFactOldValue = value; }
        }

        [XmlAttribute(AttributeName = "tableId")]
        public String tableId
        {
            get { return _tableId; }
            set { _tableId = value; }
        }

        [XmlIgnore]
        public bool dependsOnSuppWriteback
        {
            get { return _dependsOnSuppWriteback; }
            set { _dependsOnSuppWriteback = value; }
        }

        [XmlIgnore]
        public bool sendExcludedMembers
        {
            get { return _sendExcludedMembers; }
            set { _sendExcludedMembers = value; }
        }

        [XmlIgnore]
        public bool parentCellImpacted
        {
            get { return _parentCellImpacted; }
        }

        #endregion

        #region Constructor(s)

        public WriteBackDataODCSFact() // required to be declared for XML serialization
        { }

        /// <summary>
        /// providerName is derived from parentCellImpacted: parent cells get PT_ODCSPARENTFACT,
        /// leaf cells get PT_ODCSFACT. Subclasses may overwrite it after this runs.
        /// </summary>
        public WriteBackDataODCSFact(Crossing writeCrossing, Crossing keyedInCrossing, String cubeCode, String tableId, bool parentCellImpacted, bool dependsOnSuppWriteback, double value, double oldValue)
            : base(writeCrossing, keyedInCrossing, cubeCode)
        {
            this._tableId = tableId;

            this.odcsFactValue = value;
            this.odcsFactOldValue = oldValue;

            this._dependsOnSuppWriteback = dependsOnSuppWriteback;

            this._parentCellImpacted = parentCellImpacted;
            if (parentCellImpacted)
            {
                this.providerName = PT_ODCSPARENTFACT;
            }
            else
            {
                this.providerName = PT_ODCSFACT; 
            }
        }

        #endregion

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public override Object getValue(WBDValueType valueType)
        {
            // WBDobject returns the boxed double, so callers that cast it to double succeed.
            if (valueType == WBDValueType.WBDdouble || valueType == WBDValueType.WBDobject)
            {
                return this.odcsFactValue;
            } 
            else if (valueType == WBDValueType.WBDstring)
            {
                return this.odcsFactValue.ToString();
            }
            return null;
        }

        /// <summary>
        /// When writing, because we may alter on the mid-tier the value, if the reconcile provider is executing, we need to be able to communicate back
        /// what the new value should be on the excel-addin.
        /// </summary>
        /// <param name="newValue">Assumes that double type is sent here</param>
        public override void replaceNewValue(Object newValue)
        {
            // This cast throws unless newValue is a boxed double.
            this._odcsFactValue = (double)newValue;
        }

        /// <summary>
        /// Overrides the base-class method.
        /// </summary>
        /// <returns></returns>
        public override bool applyBolding()
        {
            // Cells that depend on a supplemental write are not shown bold.
            if (dependsOnSuppWriteback)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// ODCS Fact and ODCS Parent Fact are quite different, in that we do not sort any ODCS regular data fact table, but we DO sort an
        /// ODCS Parent Fact table.  We need to do this sorting because the way ODCS performs rolling up to parent cells, when we send back
        /// individual cell-based tables, it performs individual writes into the database, reading the same cell we've previously written
        /// multiple times.  Thus in one writeback request, you'll see multiple tables because none of the member combinations in the ODCS
        /// Parent Fact are the same, even though many will have the same cells.  Instead, by doing the sorting, the hope is that all
        /// cells in one writeback request are in one table, instead of many.
        /// </summary>
        /// <returns></returns>
        public override bool sortRequired()
        {
            // Only parent-fact records with writable roll-ups ask for sorting. Leaf and allocation
            // records never do.
            if (this.rollUpsAreWritable && (this.providerName.CompareTo(PT_ODCSPARENTFACT) == 0))
            {
                return true;
            }
            return false;
        }

        public virtual Member getWriteMember(TupleHM writeTuple, TupleHM readTuple)
        {
            // Source members are written through the hierarchy's write-default member. A null return
            // tells the caller there is no writeable source.
            if (writeTuple.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Source)
            {
                Member defaultMember = writeTuple.hierarchy.getWriteDefault();
                if (defaultMember == null)
                {
                    return null;
                }
                else
                {
                    return defaultMember;
                }
            }
            else
            {
                return writeTuple.member;
            }
        }

        public bool retrieveDimMemberReadMemberLists(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, out List<int> dimensionsList, out List<int> membersList, out List<int> membersReadList)
        {
            // All three lists stay null whenever the method returns false.
            dimensionsList = null;
            membersList = null;
            membersReadList = null;

            // Retrieve the necessary member, hierarchy, and qualifier information            
            Cube cube = wbpwci.getCube(cubeCode);

            // Just because this method is per record, doesn't mean that we shouldn't resync data from the server 
            // each time it is called.  What could happen, however is that this slows down the writeback
            // thread considerably.  So we do this sync once in the beginning of the write process.
            TupleHM[] writeTuples = null;
            // Preset hierarchy/member arrays take priority over resolving the crossings again
            // against the cube.
            if (writeHMs != null)
            {
                writeTuples = writeHMs;
            }
            else
            {
                writeTuples = writeCrossing.getTuples(cube);
            }

            TupleHM[] readTuples = null;
            if (readHMs != null)
            {
                readTuples = readHMs;
            }
            else
            {
                readTuples = readCrossing.getTuples(cube);
            }

                        
            dimensionsList = new List<int>(writeTuples.Length);
            membersList = new List<int>(writeTuples.Length);
            membersReadList = new List<int>(writeTuples.Length);
            // readTuples is indexed in parallel with writeTuples, so it must be at least as long.
            // The three lists stay aligned position by position.
            for (int i = 0; i < writeTuples.Length; i++)
            {
                Member m = getWriteMember(writeTuples[i], readTuples[i]);
                if (m == null)
                {
                    // The first position with no writeable member reports FailedNoSourceWriteable
                    // for this record and stops. Lists built so far are returned partly filled.
                    wbrh.processPostprocessingResult(CommonUtils.WriteBackReturn.FailedNoSourceWriteable, this);
                    return false;
                }

                membersList.Add(m.Id);
                dimensionsList.Add(writeTuples[i].member.dimensionDTO.ID);
                membersReadList.Add(readTuples[i].member.Id);
            }
            return true;
        }

        /// <summary>
        /// If the dependsOnSuppWriteBack variable is set to true, then if you choose to send back
        /// either suppressed dependency cells, you must always send back this dependency cell, because it
        /// is impacted in some fashion (even if not currently propagated to the parent in the fact table results)
        /// by a change to suppressed dependency cells.
        /// </summary>
        /// <param name="wbdToSyncMask"></param>
        /// <returns></returns>
        public bool dependencyCheck(int wbdToSyncMask)
        {
            if ((CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_suppdependencies)) &&
                (this.dependsOnSuppWriteback))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is just a duplicate of the dependencyCheck method, but the opposite version.  In ODCS, there's an issue where
        /// a dependency cells will also occur with a regular (non-suppressed cell) in the fact table results.  However, if you
        /// don't send back a supplemental data cell, you would prefer to not send back the dependency cell as well.
        /// </summary>
        /// <param name="wbdToSyncMask"></param>
        /// <returns></returns>
        public bool dependencyCheckExcluded(int wbdToSyncMask)
        {
            // Excluded only when neither supplemental values nor their dependencies are being
            // synced.
            if ((!CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_supp)) &&
                (!CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_suppdependencies)) &&
                (this.dependsOnSuppWriteback))
            {
                return true;
            }
            return false;
        }

        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            // Dependency check should be before parent check
            if (dependencyCheck(wbdToSyncMask) == true)
            {
                return true;
            }
            if (dependencyCheckExcluded(wbdToSyncMask) == true)
            {
                return false;
            }

            // Do the ordinary comparison test between parent type
            if (this.providerName.CompareTo(PT_ODCSPARENTFACT) == 0)
            {
                if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_odcsparent))
                {
                    return true;
                }
            }
            else
            {
                if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_odcsleaf))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool shouldForceWriteback()
        {
            // If the fact table cell is actually one that's also got supp value as well, no.  The reason
            // is that we want to do the supp write back first, and then must always send back this table
            // because we don't know all parent cells that will be changed by the supp writeback, and we
            // wanted the mid-tier decision for us.
            if (this.dependsOnSuppWriteback)
            {
                return false;
            }

            // For any parent cell - we don't really know about the impact of children cells on
            // this cell, so we force any parent cell table to be written, even though it may
            // not be impacted if none of the parent's children were written to.  Rather than 
            // sending dummy values in the writeback, which create errors on the mid-tier, we 
            // take the slight performance hit to just write a new value for the parent at all
            // times.
            if (this.providerName.CompareTo(PT_ODCSPARENTFACT) == 0)
            {
                return true;
            }
            return false;
        }
    }

    public class WriteBackDataODCSFactCDA : WriteBackDataODCSFact
    {
        #region Constructor(s)

        /// <summary>
        /// Parameterless constructor kept so XmlSerializer can create the type.
        /// </summary>
        public WriteBackDataODCSFactCDA() // required to be declared for XML serialization
            : base()
        { }

        public WriteBackDataODCSFactCDA(Crossing writeCrossing, Crossing keyedInCrossing, String cubeName, String tableId, bool parentCellImpacted, bool dependsOnSuppWriteback, double value, double oldValue)
            : base(writeCrossing, keyedInCrossing, cubeName, tableId, parentCellImpacted, dependsOnSuppWriteback, value, oldValue)
        {
        }

        #endregion

        /// <summary>
        /// Overrides the base class method.
        /// </summary>
        /// <param name="wbdToSyncMask"></param>
        /// <returns></returns>
        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            // Dependency check should be before parent check
            if (dependencyCheck(wbdToSyncMask) == true)
            {
                return true;
            }
            if (dependencyCheckExcluded(wbdToSyncMask) == true)
            {
                return false;
            }

            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_odcscda))
            {
                return true;
            }
            return false;
        }

    }

    public class WriteBackDataODCSFactAlloc : WriteBackDataODCSFact
    {
        private int _allocSrcMemId;
        private int _allocSrcMemDimId;

        [XmlAttribute(AttributeName="AllocSrcMemId")]
        public int AllocSrcMemId
        {
            get { return _allocSrcMemId; }
            set { _allocSrcMemId = value; } 
        }

        [XmlAttribute(AttributeName="AllocSrcMemDimId")]
        public int AllocSrcMemDimId
        {
            get { return _allocSrcMemDimId; }
            set { _allocSrcMemDimId = value; }
        }

        #region Constructor(s)

        public WriteBackDataODCSFactAlloc() // required to be declared for XML serialization
        { }

        /// <summary>
        /// providerName is overwritten to the allocation tag after the base constructor has set the
        /// parent or leaf tag.
        /// </summary>
        public WriteBackDataODCSFactAlloc(Crossing writeCrossing, Crossing keyedInCrossing, String cubeCode, String tableId, bool parentCellImpacted, bool dependsOnSuppWriteback, double value, double oldValue, int allocSrcMemId, int allocSrcMemDimId)
            : base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, dependsOnSuppWriteback, value, oldValue)
        {
            this.AllocSrcMemId = allocSrcMemId;
            this.AllocSrcMemDimId = allocSrcMemDimId;
            this.providerName = WriteBackData.PT_ODCSALLOCTABLE;
        }

        #endregion

        public static TupleHM[] getSourceTuples(Cube cube, TupleHM[] writeTuples, int srcMemDimId, int srcMemId)
        {
            List<TupleHM> srcTupleHMs = new List<TupleHM>();
            foreach (TupleHM tuple in writeTuples)
            {
                int dtId = tuple.hierarchy.dimensionTypeId;
                // In the source dimension the member is swapped for srcMemId, keeping hierarchy
                // and qualifier. Every other tuple is copied as is.
                if (tuple.member.dimensionDTO.ID == srcMemDimId)
                {
                    Member m = tuple.hierarchy.getMember(srcMemId);
                    if (m == null)
                    {
                        // A missing source member makes the whole result null, never a partial
                        // array.
                        return null;
                    }
                    TupleHM tm = new TupleHM(m, tuple.hierarchy, tuple.qualifier);
                    srcTupleHMs.Add(tm);
                }
                else
                {
                    srcTupleHMs.Add(tuple);
                }
            }

            TupleHM[] retVal = new TupleHM[srcTupleHMs.Count];
            srcTupleHMs.CopyTo(retVal);
            return retVal;
        }

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <returns></returns>
        public override AllocDelta getSourceInfo(Cube cube)
        {
            // Note:  We assume that the precedence stuff is already
            // taken care of in this.writeCrossing

            // Get the base tuplHM - this constructs the tuples with the
            // particular members specified in member codes
            TupleHM[] writeTuples = this.writeCrossing.getTuples(cube);

            TupleHM[] srcTupleHMs = getSourceTuples(cube, writeTuples, this.AllocSrcMemDimId, this._allocSrcMemId);

            AllocDelta allocDelta = new AllocDelta();
            allocDelta.sourceTupleHMs = srcTupleHMs;
            // Delta is old minus new. For example, value 120 with old value 100 gives -20.
            allocDelta.delta = (this.odcsFactValue - this.odcsFactOldValue) * -1;
            return allocDelta;
        }

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <returns></returns>
        public override bool isDelta()
        {
            return true;
        }

        /// <summary>
        /// Overrides the base class method
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="resultsArray"></param>
        /// <param name="idx"></param>
        /// <param name="deltaIdx"></param>
        public override void updateResultsRecord(Cube cube, double[] resultsArray, int idx, int deltaIdx)
        {
            // The allocated cell gets the new value first. Then the negated change is added to the
            // source cell at deltaIdx, e.g. 120 over 100 adds -20 there.
            base.updateResultsRecord(cube, resultsArray, idx, deltaIdx);

            // For allocation values, you get the value information from the non-allocated value cell,
            // and you get the old value from the allocated value.  This then changes the
            // " adjusted" value for the allocated cell.
            double val = (this.odcsFactValue - this.odcsFactOldValue) * -1;
            resultsArray[deltaIdx] += val;            
        }

        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            // Dependency check should be before allocation check
            if (dependencyCheck(wbdToSyncMask) == true)
            {
                return true;
            }
            if (dependencyCheckExcluded(wbdToSyncMask) == true)
            {
                return false;
            }

            // Allocation records sync on WBM_odcsallocation after the dependency checks.
            if (CommonUtils.optionSet(wbdToSyncMask, Constants.WBM_odcsallocation))
            {
                return true;
            }
            return false;
        }
    }   

    public abstract class ODCSAllocationDataProvider: ODCSDataProvider
    {
        public ODCSAllocationDataProvider(ServerProviderInterface spi)
            : base(spi)
        {
        }
    }

    /// <summary>
    /// Base writeback class for all log writeback provider. 
    /// </summary>
    public class WriteBackDataLog : WriteBackData
    {
        private String _message;

        public String message
        {
            get { return _message; }
            set { _message = value; }
        }

        #region Constructor(s)

        public WriteBackDataLog()
        {
            // Log records are tagged as custom-provider records and never sync with any mask.
            this.providerName = WriteBackData.PT_CUSTOM;
        }

        #endregion

        public override object getValue(WBDValueType valueType)
        {
            return null;
        }

        public override void replaceNewValue(Object newValue)
        {
        }

        public override bool shouldBeSynced(int wbdToSyncMask)
        {
            return false;
        }
    }
}
