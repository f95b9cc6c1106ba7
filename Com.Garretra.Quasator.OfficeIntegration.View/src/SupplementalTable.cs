using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{

/// <summary>
/// Keeps track of details for a supplemental table requests.
/// </summary>
public partial class SupplementalTable : Table , SupplementalTableInterface
{
    // The measure version is used to track which measures are in a supplemental table.  Each time the member selection
    //  changes for a supplemental dimension, the measureVersion will increase.  When Excel reads back the measures data, they will compare the version
    //  the measure had with the one the supplemental table currently has. If measure version the read data had is less than the supplemental table has, the measure can be cleared.
    private int _measureVersion = 0;
    public Version<MeasureVersion> getMeasureVersion()
    {
        // The version comes from a MeasureVersion wrapper over this table; _measureVersion rises
        // each time newMeasureVersion is called.
        return new MeasureVersion(this).version();
    }
    protected void newMeasureVersion()
    {
        _measureVersion++; //measure version increase.  So provider will know supplemental table hierarchy has changed 
    }
    
    public const int TOTAL_ROW_OFFSET = 1;
    public const int AVERAGE_ROW_OFFSET = 0;
    public const string LANGUAGE_REGION_SEPARATOR = "-";
    public const int FLOATING_TIME_OFFSET_FOR_NON_FM_MEASURES = Int32.MaxValue;

    private bool _readOnlyForSuppReason;

    #region Properties for hierarchy selection.  Used for serialization.
    
    private string _sourceTableName; 
    [XmlAttribute( AttributeName = "sourceTableName" )]
    public string sourceTableName
    {
        get { return _sourceTableName; }
        set 
        { 
            _sourceTableName = value; 
            sourceViewName = value; //For IExceltableInterface
        }
    }
    
    private string _detailHierarchyDimensionTypeCode;
    [XmlAttribute( AttributeName = "detailHierarchyDimensionTypeCode" )]
    public string detailHierarchyDimensionTypeCode
    {
        get { return _detailHierarchyDimensionTypeCode; }
        set { _detailHierarchyDimensionTypeCode = value; }
    }

    private string _measureHierarchyDimensionTypeCode;
    [XmlAttribute( AttributeName = "measureHierarchyDimensionTypeCode" )]
    public string measureHierarchyDimensionTypeCode
    {
        get { return _measureHierarchyDimensionTypeCode; }
        set { _measureHierarchyDimensionTypeCode = value; }
    }

    private string[] _slicerDimensionsTypeCodes;
    [XmlArray( ElementName = "SlicerDimensionsTypeCodes" )]
    public string[] slicerDimensionsTypeCodes
    {
        get { return _slicerDimensionsTypeCodes; }
        set { _slicerDimensionsTypeCodes = value; }
    }

    private string[] _measureMemberCodes;
    /// the extended measure member member codes. For example, if the selected measure member code is 'CN1' (Check if exists)
    /// and its supplemental measure member codes are ['CN1_PeriodTop', 'CN1_Average','CN1_Sum']
    /// then the extended measure member member codes will be:
    /// ['CN1']   when _EssSupplementalDataProvider is used or
    /// ['CN1.PeriodTop', 'CN1.Average', 'CN1.Sum'] when FMMeasure_built_in_MS_SQL_server_provider is used
    [XmlArray( ElementName = "MeasureMemberCodes" )]
    [XmlArrayItem("MeasureMemberCode", typeof(string) )]
    public string[] measureMemberCodes
    {
        get { return _measureMemberCodes; }
        set { _measureMemberCodes = value; }
    }

    private List<FMMeasureMemberInfo> _FMMeasureMemberInfoBundles;
    [XmlArray( ElementName = "FMMeasureMemberInfoBundles" )]
    [XmlArrayItem( ElementName = "FMMeasureMemberInfoBundle", Type = typeof( FMMeasureMemberInfo ) )]
    public List<FMMeasureMemberInfo> FMMeasureMemberInfoBundles
    {
        get { return _FMMeasureMemberInfoBundles; }
        set { _FMMeasureMemberInfoBundles = value; }
    }

    private int[] _measureMemberOffsets;
    [XmlArray( ElementName = "MeasureMemberOffsets" )]
    [XmlArrayItem("MeasureMemberOffset", typeof(int) )]
    public int[] measureMemberOffsets
    {
        get { return _measureMemberOffsets; }
        set { _measureMemberOffsets = value; }
    }

    /// <summary>
    /// Sets the supplemental data provider code.  It just changes the supplementalDataProviderCode and the provider isn't updated.
    /// </summary>
    /// <value>The new code.</value>
    private string _supplementalDataProviderCode;
    [XmlAttribute( AttributeName = "supplementalDataProviderCode" )]
    public string supplementalDataProviderCode
    {
        get { return _supplementalDataProviderCode; }
        set { _supplementalDataProviderCode = value; }
    }

    private string _detailHierarchyOwnerMemberCode;
    [XmlAttribute( AttributeName = "detailOwnerMemberCode" )]
    public string detailHierarchyOwnerMemberCode
    {
        get { return _detailHierarchyOwnerMemberCode; }
        set { _detailHierarchyOwnerMemberCode = value; }
    }

    /// <summary>
    /// A value of -1 means no schedule has been assigned yet.
    /// </summary>
    private int _scheduleId = -1; //Use -1 if the supplementDataProviderInterface hasn't been set yet
    [XmlAttribute( AttributeName = "scheduleId" )]
    public int scheduleId
    {
        get { return _scheduleId; }
        set { _scheduleId = value; }
    }

    private string _scheduleCode;
    [XmlAttribute( AttributeName = "scheduleCode" )]
    public string scheduleCode
    {
        get { return _scheduleCode; }
        set { _scheduleCode = value; }
    }
    #endregion


    #region Properties for Supplement selection
    private bool _isAccountSupplemented = true;
    [XmlAttribute( AttributeName = "isEverythingSupplemented" )]
    public bool isEverythingSupplemented
    {
        // These properties pass through to the base table so that XmlSerializer reads and writes
        // the base state under this class's names.
        get { return base.isEverythingSupplemented; }
        set { base.isEverythingSupplemented = value; }
    }

    [XmlArray( ElementName = "SupplementedCrossings" )]
    [XmlArrayItem( ElementName = "Crossing", Type = typeof( Crossing ) )]
    public new List<Crossing> SupplementedCrossings
    {
        get { return base.SupplementedCrossings; }
        set { base.SupplementedCrossings = value; }
    }

    public IEnumerator<Crossing> getSupplementedCrossings()
    {
        return SupplementedCrossings.GetEnumerator();
    }

    //_accountMemberCodes is for saving the supplemental info which may be related with accounts in the source table's account hierarchy 
    private Dictionary<string, bool> _accountMemberCodes = new Dictionary<string, bool>();
    /// <summary>
    /// Returns the supplemented account member codes.
    /// </summary>
    public Dictionary<string, bool> getSupplementedAccountMemberCodes()
    {
        return _accountMemberCodes;
    }

    ///<summary>
    ///For loading the supplemental table metadata stored on the server. Each string is the type name of Account, Measure, Detail or Slicer dimension.
    ///If slicer dimension doesn't have data restrictions, we will reuse the one we already read in instead of reading member by member.
    ///</summary>
    private string[] _memberTypeName;
    [XmlIgnore]
    public string[] MemberTypeName
    {
        get { return _memberTypeName; }
        set { _memberTypeName = value; }
    }

    private bool _updateSuppTable; //whether suppTable needs to be updated when doRefresh
    private Dictionary<string, Dictionary<string, bool>> _dictHasFormulaByMeasureMemberCodeByNonColumnDimsCache = new Dictionary<string, Dictionary<string, bool>>();
    private int _sourceQueryCookie;
    private Dictionary<string, bool> _dictHasFormulaByMeasureMemberCodeLatest;
    private int _cookieHasFormulaByMeasureMemberCodeLatest = Int32.MinValue;
    private Crossing _xingOld;

    private SupplementalTableCube _supplementalTableCube;
    private ClientMeasureHierarchy _clientMeasureHierarchy;
    private ClientDetailHierarchy _clientDetailHierarchy;
    ///<summary>
    ///Bottom-up if false, top-down if true.
    ///-We need to have one provider associated with each supplemental table because bottomup vs. topdown is
    ///provider specific, and provider instances are global to the app. So they can be the same across all
    ///instances of Excel; therefore, we cannot keep track of bottomup/topdown in the provider.
    ///</summary>
    private bool _topDown = false;
    [XmlIgnore]
    public bool topDown
    {
        get { return _topDown; }
    }

    private SupplementalDataProviderInterface _supplementalDataProviderInterface;
    public void setSupplementalDataProviderInterface( SupplementalDataProviderInterface supplementalDataProviderInterface, bool notifyServerOfCreate )
    {
        // Once a provider is set, a different one is refused and only a debug message is logged;
        // setting the same instance again calls init once more.
        if( (_supplementalDataProviderInterface!=null) && (_supplementalDataProviderInterface!=supplementalDataProviderInterface) )
        {
            Global.DebugMessage( "!!! Attempt to change the SupplementalDataProviderInterface of a Supplemental Table midstream.  Disallowing!", Global.DebugMessageLevel.Dev );
        }
        else
        {
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
            // The provider is given this table first, so init runs with the table already
            // registered on it.
            _supplementalDataProviderInterface.setSupplementalTableInterface( this );
            init(notifyServerOfCreate);
        }
    }
    public SupplementalDataProviderInterface getSupplementalDataProviderInterface()
    {
        if( _supplementalDataProviderInterface!=null )
            return _supplementalDataProviderInterface;
        return null;
    }
    private Hierarchy[] _providerValidSlicerHierarchies;
    private SupplementalDataTuple[] _providerValidSlicerReadTuples;        

    #endregion

    #region Constructors

    public SupplementalTable()
    {
    }

    /// <summary>
    /// This will make the supplemental table from the source table and the given hierarchy selections.
    /// </summary>
    /// <param name="sourceTable">The table the supplemental table belongs to.</param>
    /// <param name="detailHierarchyDimensionTypeCode">The dimension type code of the detail hierarchy.</param>
    /// <param name="measureHierarchyDimensionTypeCode">The dimension type code of the measure hierarchy.</param>
    /// <param name="slicerDimensionsTypeCodes">The dimension type codes of the slicer dimensions.</param>
    /// <param name="detailHierarchyOwnerMemberCode">The code of the detail owner member.</param>
    /// <param name="measureMembers">The supplemental measure members.</param>
    /// <param name="supplementalDataProviderCode">The supplemental data provider code.</param>
    /// <param name="memberTypeName">The member type names of the dimensions.</param>
    /// <param name="dictFMMeasureInfo">The measure member info by measure member code.</param>
    public SupplementalTable( Table sourceTable, string detailHierarchyDimensionTypeCode, string measureHierarchyDimensionTypeCode, string[] slicerDimensionsTypeCodes, string detailHierarchyOwnerMemberCode, SupplementalDataMeasureMember[] measureMembers, string supplementalDataProviderCode, string[] memberTypeName, Dictionary<string, FMMeasureMemberInfo> dictFMMeasureInfo)
    {
        sourceTableName = sourceTable.name;
        _detailHierarchyDimensionTypeCode = detailHierarchyDimensionTypeCode;
        _measureHierarchyDimensionTypeCode = measureHierarchyDimensionTypeCode;
        _slicerDimensionsTypeCodes = slicerDimensionsTypeCodes;
        _detailHierarchyOwnerMemberCode = detailHierarchyOwnerMemberCode;
        _supplementalDataProviderCode = supplementalDataProviderCode; 

        // Store member type names to avoid reading
        _memberTypeName = memberTypeName;

        List<string> measureMemberCodeList = new List<string>();

        // The bundle list is created here only for the built-in FM provider with a non-empty info
        // dictionary; in every other case it is created when the first bundle is added.
        if (isBuiltInFMProvider() && dictFMMeasureInfo != null && dictFMMeasureInfo.Count > 0)
            _FMMeasureMemberInfoBundles = new List<FMMeasureMemberInfo>(dictFMMeasureInfo.Count);

        if (measureMembers != null && measureMembers.Length > 0)
        {
            // Offsets are set before the codes are gathered; both arrays follow the order of
            // measureMembers, so index ii in one matches index ii in the other.
            setFloatingTimeInfo(measureMembers, sourceTable.getQuery());

            foreach (SupplementalDataMeasureMember measureMember in measureMembers)
            {
                string measureMemberCode = measureMember.code;

                measureMemberCodeList.Add(measureMemberCode);

                // Bundles are collected only for non-FM measures that have an entry in the
                // dictionary.
                if (!measureMember.getIsFM())
                {
                    // The list is created here when the built-in FM provider check above did
                    // not create it.
                    if (dictFMMeasureInfo != null && dictFMMeasureInfo.ContainsKey(measureMemberCode))
                        (_FMMeasureMemberInfoBundles ?? (_FMMeasureMemberInfoBundles = new List<FMMeasureMemberInfo>())).Add(dictFMMeasureInfo[measureMemberCode]);
                }
            }
        }

        _measureMemberCodes = measureMemberCodeList.ToArray();
    }

    private bool setFloatingTimeInfo( SupplementalDataMeasureMember[] measureMembers, Query sourceQuery )
    {
        bool hasFloatingTimeRules;
        Hierarchy measureTimeHierarchy = sourceQuery.cube.getTimeHierarchy();
        QueryHierarchy qhMeasureTime = null;
        if (measureTimeHierarchy != null
          && _measureHierarchyDimensionTypeCode.Equals(measureTimeHierarchy.dimensionTypeCode)
          )
        {
            sourceQuery.getQueryChunkContainingHierarchy(measureTimeHierarchy.dimensionTypeId);
            qhMeasureTime = sourceQuery.getQueryHierarchy(measureTimeHierarchy.dimensionTypeId);
            hasFloatingTimeRules = (qhMeasureTime != null && qhMeasureTime.isFloatingTimeRuleEditable());
        }
        else
            hasFloatingTimeRules = false;
 
        if (!hasFloatingTimeRules)
        {
            // Without floating time rules the offsets are cleared, so initFloatingTimeRuleMeasures
            // later skips expansion because its null check fails.
            _measureMemberOffsets = null;
            return false;
        }

        // Offsets are computed only when none exist yet, so offsets already loaded from the saved
        // XML are kept and not recomputed from the current source query.
        if (_measureMemberOffsets == null || _measureMemberOffsets.Length == 0)     // Initialize if necessary
        {
            _measureMemberOffsets = new int[measureMembers.Length];

            for (int ii = 0; ii < measureMembers.Length; ii++)
            {
                SupplementalDataMeasureMember measureMember = measureMembers[ii];
                if (measureMember.getIsFM())
                {
                    Member queryMColumn = measureTimeHierarchy.getMember(measureMember.code);
                    _measureMemberOffsets[ii] = qhMeasureTime.getTimeMemberOffset( queryMColumn, sourceQuery.cube, sourceQuery);

                    // getTimeMemberOffset returns int.MinValue when no offset is found, so the
                    // loop walks up the time hierarchy until an ancestor yields one; it stops at
                    // the root, where getParent returns null or the member itself, and the slot
                    // can then stay int.MinValue.
                    while (_measureMemberOffsets[ii] == int.MinValue)
                    {
                        Member queryMColumnParent = measureTimeHierarchy.getParent(queryMColumn);
                        if (queryMColumnParent == null || queryMColumnParent == queryMColumn)
                            break;

                        queryMColumn = queryMColumnParent;
                        _measureMemberOffsets[ii] = qhMeasureTime.getTimeMemberOffset( queryMColumn, sourceQuery.cube, sourceQuery);
                    }
                }
                else
                {
                    // Non-FM measures get Int32.MaxValue as a marker offset;
                    // initFloatingTimeRuleMeasures checks for this value and keeps such a
                    // measure's own code instead of expanding it into time members.
                    _measureMemberOffsets[ii] = SupplementalTable.FLOATING_TIME_OFFSET_FOR_NON_FM_MEASURES;
                }
            }
        }

        return hasFloatingTimeRules;
    }
        
    /// <summary>
    /// Expand the Measures based on both the InvestmentTime Offsets and number of investments in the Time dimension.
    /// For instance, if there are 3 investments in source form,
    ///   The measures are New,  Adjusted, Maturing, Change, Yield
    /// and the InvestmentTime offsets are: -1, 0, 1
    ///   Comprehensive offsets are para1: -1, para2: 0, para3:1, && matching: 0 for all
    /// Now we need to fill the _measureMemberCodes with 15 measures that are the combinations of these two arrays
    /// </summary>
    /// <param name="sourceQuery">The source query.</param>
    private bool initFloatingTimeRuleMeasures(Query sourceQuery)
    {
        Cube cube = sourceQuery.cube;
        if (cube == null)
            return false;

        bool hasFloatingTimeRules = false;

        Hierarchy timeHierarchy = cube.getTimeHierarchy();


        // Expansion needs exactly one offset per measure code; if the lengths differ, or the
        // measure dimension is not the time dimension, the codes are left as they are and false is
        // returned.
        if ( (_measureMemberOffsets != null) 
          && (_measureMemberOffsets.Length == _measureMemberCodes.Length) 
          && (timeHierarchy!=null) 
          && _measureHierarchyDimensionTypeCode.Equals(timeHierarchy.dimensionTypeCode) 
          )           
        {
            QueryHierarchy qhMeasureTime = sourceQuery.getQueryHierarchy(timeHierarchy.dimensionTypeId);
            if (qhMeasureTime != null && qhMeasureTime.isFloatingTimeRuleEditable())
            {
                Dictionary<int, List<string>> dictMeasureMemberCodesByOffset = new Dictionary<int, List<string>>();
                int extendedMMCodeTotalCount = 0;
                Hierarchy displayedTimeHierarchy = null;

                // the measures codes are specified by getDisplayedMeasures
                Hierarchy[] displayedTimeHierarchies = qhMeasureTime.getDisplayHierarchies(cube, sourceQuery);
                if (displayedTimeHierarchies != null && displayedTimeHierarchies.Length > 0)
                    displayedTimeHierarchy = displayedTimeHierarchies[0];
                else
                    displayedTimeHierarchy = timeHierarchy;

                for (int ii = 0; ii < _measureMemberCodes.Length; ii++)
                {
                    // Only the first measure with a given offset is expanded, so measures sharing
                    // an offset add their time members once; for example offsets {-1, 0, 0,
                    // MaxValue} give three dictionary entries, not four.
                    // Non-FM measures share the marker offset, so each one adds its own code.
                    if (_measureMemberOffsets[ii] == SupplementalTable.FLOATING_TIME_OFFSET_FOR_NON_FM_MEASURES && dictMeasureMemberCodesByOffset.ContainsKey(_measureMemberOffsets[ii]))
                    {
                        dictMeasureMemberCodesByOffset[_measureMemberOffsets[ii]].Add(_measureMemberCodes[ii]);
                        extendedMMCodeTotalCount++;
                    }
                    else if (!dictMeasureMemberCodesByOffset.ContainsKey(_measureMemberOffsets[ii]))
                    {
                        List<string> extendedMeasureMemberCodeList = new List<string>();
                        dictMeasureMemberCodesByOffset[_measureMemberOffsets[ii]] = extendedMeasureMemberCodeList;

                        if (_measureMemberOffsets[ii] != SupplementalTable.FLOATING_TIME_OFFSET_FOR_NON_FM_MEASURES)  // non-fm measure has no offset
                        {
                            Member queryMColumn = qhMeasureTime.getTimeMember(_measureMemberOffsets[ii], cube, sourceQuery);
                            hasFloatingTimeRules = true;    /// It does not mean that Everything is overridden. Just one of the measures just switches its offsets.
                            // If no time member exists for this offset, the list stays empty and
                            // the offset contributes no codes to the rebuilt arrays.
                            if (queryMColumn != null)
                            {
                                // A time member with children is replaced by its leaf descendants
                                // found in the displayed hierarchy, so a quarter with three months
                                // adds three codes; a leaf member adds only itself.
                                if (timeHierarchy.hasChildren(queryMColumn))
                                {
                                    // We need to use this in order for us to enumerate level0 members
                                    Member[] queryMColumns = displayedTimeHierarchy.getMembers(queryMColumn, true, false);
                                    for (int jj = 0; jj < queryMColumns.Length; jj++)
                                    {
                                        if (!timeHierarchy.hasChildren(queryMColumns[jj]))
                                        {
                                            extendedMeasureMemberCodeList.Add(queryMColumns[jj].Code);
                                            extendedMMCodeTotalCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    extendedMeasureMemberCodeList.Add(queryMColumn.Code);
                                    extendedMMCodeTotalCount++;
                                }
                            }
                        }
                        else
                        {
                            extendedMeasureMemberCodeList.Add(_measureMemberCodes[ii]);
                            extendedMMCodeTotalCount++;
                        }
                    }
                }

                // Assign measureMemberCodes and measureMemberOffsets
                _measureMemberCodes = new string[extendedMMCodeTotalCount];
                _measureMemberOffsets = new int[extendedMMCodeTotalCount];
                int nn = 0;
                // The order of the rebuilt arrays follows the dictionary's enumeration order, not
                // the original order of the measures.
                foreach (KeyValuePair<int, List<string>> item in dictMeasureMemberCodesByOffset)
                {
                    int offset = item.Key;
                    List<string> extendedMeasureMemberCodeList = item.Value;
                    for (int ii = 0; ii < extendedMeasureMemberCodeList.Count; ii++)
                    {
                        _measureMemberCodes[nn] = extendedMeasureMemberCodeList[ii];
                        _measureMemberOffsets[nn] = offset;
                        nn++;
                    }
                }
            }
        }

        return hasFloatingTimeRules;
    }

    #endregion

    /// <summary>
    /// Determines if the supplemental table contains the crossing.
    /// </summary>
    /// <param name="crossing">The crossing.</param>
    /// <param name="st">The supplemental table containing the crossing.</param>
    public override bool isSupplemented(Crossing crossing, SupplementalTable st = null)
    {
		return false;
    }

    public override bool hasAttachedSupplementalTables()
    {
        // A supplemental table can't attach any supplemental tables to itself
        return false;
    }

    /// <summary>
    /// Determines if the supplemental table has the given account and measure member code.
    /// </summary>
    public bool isAccountAndMeasureSupplemented(string accMemCode, string measureMemCode)
    {
        // In top-down mode nothing counts as supplemented by account and measure.
        if (_topDown)
            return false;

        if (measureMemCode == null)
            return false;

        // Check is everything is supplemented and '_accountMemberCodes' is only checked for detailSuppliementation.
        bool checkAccounts = true;
        
        bool isTotalAndMeasureSupplemented = false;
        
        //If it's a Fin Mgmt measure, it will be stored as an '!_TOTAL_' account member.
        //  Otherwise, it's stored as a real Acct member code.
        
        if (accMemCode == null) checkAccounts = false;

        // An account code equal to the measure code marks the total crossing of that measure, so
        // individual accounts are not checked.
        if (accMemCode != null && accMemCode.CompareTo(measureMemCode) == 0)
            isTotalAndMeasureSupplemented = true;

        // don't need to check each accounts if the total piece in supplemented
        if (isTotalAndMeasureSupplemented)
            checkAccounts = false;
        else
        {
            if (isEverythingSupplemented)
                checkAccounts = false;
            else
                checkAccounts = true; //Validate the accMemCode is supplemented
        }

        bool isMeasureSupplemented = false;

        //Check for measureMemCode in measures supplemented
        if (_measureMemberCodes.Contains(measureMemCode)) //Measure supplemented
            isMeasureSupplemented = true;

        if (isMeasureSupplemented)
        {
            if (checkAccounts)
            {
                // Accounts are matched only when not everything is supplemented and the total
                // crossing did not match; a null account then never matches.
                if (accMemCode != null && _accountMemberCodes.ContainsKey(accMemCode))
                {
                    return true;
                }
            }
            else
                return true;
        }

        return false;
    }

    public void supplementForDetails(Member member, Hierarchy hier)
    {
        Crossing crossing = this.crossingFromMember(member, hier);
        // The account code is recorded only when the crossing was newly added; a duplicate
        // crossing returns false, which keeps Dictionary.Add from throwing on a repeated key.
        if (supplementForDetails(crossing))
        _accountMemberCodes.Add(member.Code, true);
    }

    private bool supplementForDetails(Crossing crossing)
    {
        if (crossing == null)
            return false;  // NOP

        Query sourceQuery = getQuery();
        // Crossings are compared with equals against the source query, not by reference, so an
        // equal crossing is not added twice.
        for (int ii = 0; ii < SupplementedCrossings.Count; ii++)
        {
            if (crossing.equals(SupplementedCrossings[ii], sourceQuery))
                return false; // Already selected
        }

        SupplementedCrossings.Add(crossing);
        return true;
    }

    private void unSupplementForDetails(Member member, Hierarchy hier)
    {
        Crossing crossing = this.crossingFromMember(member, hier);
        unSupplementForDetails(crossing);
        // Remove on a Dictionary does nothing when the key is absent, so an account that was never
        // recorded is ignored here.
        _accountMemberCodes.Remove(member.Code);
    }

    private void unSupplementForDetails(Crossing crossing)
    {
        if (crossing == null)
            return; // NOP

        Query sourceQuery = getQuery();

        if (SupplementedCrossings.Count > 0)//We will only find matches if the measuresAndAccountsDetail collection has something in it.
        {
            int ii = 0;
            for (; ii < SupplementedCrossings.Count; ii++)
            {
                if (crossing.equals(SupplementedCrossings[ii], sourceQuery))
                    break;
            }

            // If the loop ran to the end no match was found, and nothing is removed.
            if (ii != SupplementedCrossings.Count)
                SupplementedCrossings.RemoveAt(ii);
        }
    }

    #region Data Protection/Saving Support
    public override bool supportsTokens()
    {
        return false;
    }
    /// <summary>
    /// Gets the axis descriptor.
    /// </summary>
    /// <param name="qc">The Query Chunk.</param>
    /// <returns>AxisDescriptor.</returns>
    public override AxisDescriptor getAxisDescriptor(QueryChunk qc)
    {
        return qc.getAxisDescriptor(getQuery(), getSourceTable().getCube());            
    }
    protected override SliceDescriptor getSliceDescriptor(Cube sourceCube = null)
    {
        //Even for Forms based on the Metadata Manager data, the source table name of supplemental table would be 
        //e.g., "fso_vs_all_rates/agg" so this source table is a normal table, we could call the base
        //Table.getSliceDescriptor to figure out the slice info (as the goal to set _sliceDescriptorProvided to true).
        return base.getSliceDescriptor(this.getSourceTable().getCube()); 
    }
    protected override bool isFloatingTimeRuleEditable(QueryHierarchy qhTime)
    {
        Query sourceQuery = getSourceQuery();
        if (sourceQuery == null)
            return false;

        Hierarchy srcTimeHierarchy = sourceQuery.cube.getTimeHierarchy();
        if (srcTimeHierarchy == null)
            return false;

        QueryHierarchy qhSourceTime = sourceQuery.getQueryHierarchy(srcTimeHierarchy.dimensionTypeId);
        if (qhSourceTime == null)
            return false;

        return base.isFloatingTimeRuleEditable(qhSourceTime);
    }
    protected override bool isFloatingTimeRuleEditable(Query q, QueryHierarchy qhTime, out Member[] writeableMems)
    {

        Query sourceQuery = getSourceQuery();
        // The supplemental query's time hierarchy is mapped to the matching hierarchy of the
        // source query by dimension type id, so the floating time rules come from the source form.
        QueryHierarchy qhSourceTime = sourceQuery.getQueryHierarchy(qhTime.getDimTypeId(sourceQuery));
        bool hasFloatingTimeRules = base.isFloatingTimeRuleEditable(sourceQuery, qhSourceTime, out writeableMems);

        // An empty array replaces null so the loops below can run over writeableMems without a
        // null check.
        if (writeableMems == null)
            writeableMems = new Member[0];

        if (hasFloatingTimeRules && _detailHierarchyDimensionTypeCode.Equals(qhSourceTime.code))
        {
            // The base.isFloatingTimeRuleEditable function only returns write-able selection for free-floating members
            // As a result, it does not include the detail owner member which is underneath a fixed unit member (e.g. the adj.Unit)
            // We have to plug the selection, which are the members underneath the detail owner member, back to the writeableMems array.
            for (int ii = 0; ii < writeableMems.Length; ii++)
            {
                // When the detail owner member is writable, the whole writable list is replaced by
                // the members of the detail hierarchy, and any other writable members are dropped.
                if (_detailHierarchyOwnerMemberCode.Equals(writeableMems[ii].Code))   // the detail owner member is the top member of the _detailHierarchy;
                {
                    Member[] detailMembers = getDetailHierarchy().getMembers(true, false);
                    writeableMems = detailMembers;
                    break;
                }
            }
        }

        if (hasFloatingTimeRules && _measureHierarchyDimensionTypeCode.Equals(qhSourceTime.code))
        {
            SupplementalDataMeasureMember[] suppDataMembers = getMeasureHierarchy().getSupplementalDataMeasureMembers();
            List<Member> mergedWritableMems = new List<Member>();
            // we must include the original writeableMems members. 
            // If the supp table has NOT been saved before Excel append them to what have supplied to the table.
            mergedWritableMems.AddRange(writeableMems); 

            for (int ii = 0; ii < suppDataMembers.Length; ii++)
            {
                // Ignore the fm measures and because all of the TIME leaf level members which are supplied to the table have been added by base.isFloatingTimeRuleEditable function earlier. (since the measuresHierarchy is a kind of Tabular Hierarchy, which is not writable)
                if (!suppDataMembers[ii].getIsFM()) 
                    // For non-fm measure, any measure member is writable. So we add all of them.
                    mergedWritableMems.Add(getMeasureHierarchy().getMember(suppDataMembers[ii].code));
            }
            writeableMems = mergedWritableMems.ToArray();
        }

        return hasFloatingTimeRules;
    }


    /// <summary>
    /// Gets the data protection information from selections.
    /// </summary>
    /// <returns>DataProtectionInfo.</returns>
    protected override DataProtectionInfo getProtectionInfo()
    {
        DataProtectionInfo protectionInfo = getSourceTable().getProtectionInformation(); // Protection information based off the source table

        // Display protection is always switched on for the info taken from the source table.
        protectionInfo.displayProtectionInformation(true); // Supplemental Tables are always display protected (the first column and row are always display protected)
        return protectionInfo;
    }
    /// <summary>Determines whether [is protected member] [the specified row].</summary>
    /// <param name="qcoord">The QCOORD.</param>
    /// <param name="bitsProvided">if set to <c>true</c> [bits provided].</param>
    /// <param name="bits">The bits.</param>
    /// <returns><c>true</c> if [is protected member] [the specified row]; otherwise, <c>false</c>.</returns>
    ///
    /// The first column and first row are the member names.
    /// Not all of the values are protected.
    protected override bool isProtectedMember( QueryCoordinate qcoord, bool bitsProvided = false, int bits = 0)
    {
        // Assume that the first cell is display protected like the source table name
        if (qcoord.row == 0)
        {
            // Row 0 holds the member names and uses its own protection.
            return base.isProtectedMember( qcoord, bitsProvided, bits);
        }
        // Otherwise, use the protection of the first row in the same column
        else
        {
            // Every other row takes the protection of row 0 in the same column, so a column is
            // protected as a whole.
            return base.isProtectedMember(new QueryCoordinate(0, qcoord.column), false, 0);
        }
    }
    
    public override bool isProtectedCell( QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0)
    {
        // Assume that the first cell is display protected like the source table name
        if (qcoord.row == 0)
        {
            return base.isProtectedCell( qcoord, protectionMap, bitsProvided, bits);
        }
        // Otherwise, use the protection of the first row in the same column
        else
        {
            return base.isProtectedCell(new QueryCoordinate(0, qcoord.column), protectionMap, false, 0);
        }
    }

    public override bool isReadProtectedCell( QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0)
    {
        // Assume that the first cell is display protected like the source table name
        if (qcoord.row == 0)
        {
            return base.isReadProtectedCell( qcoord, protectionMap, bitsProvided, bits);
        }
        // Otherwise, use the protection of the first row in the same column
        else
        {
            return base.isReadProtectedCell(new QueryCoordinate(0, qcoord.column), protectionMap, false, 0);
        }
    }
    protected override bool isFormHeld( QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0) { return false; } //No sheet held locks for a supplemental table
    protected override bool isFormsetHeld( QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0) { return false; } //No formset held locks for a supplemental table
    protected override bool isHoldableCell( QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0) { return false; } //No held locks for a supplemental table
    #endregion
    

    /// <summary>
    /// Deletes the supplemental schedule.
    /// </summary>
    public void deleteSupplementalSchedule()
    {
        // Don't delete the supplemental schedule if _supplementalDataProviderInterface isn't set yet.
        if( _supplementalDataProviderInterface == null)
            return;
        
        SupplementalDataModelEnvironment supplementalDataModelEnvironment = this.getSupplementalDataModelEnvironment();
        SupplementalDataUserEnvironment  supplementalDataUserEnvironment  = this.getSupplementalDataUserEnvironment();
        // The schedule id is sent as stored; it is -1 when it was never assigned.
        _supplementalDataProviderInterface.deleteSupplementalSchedule(supplementalDataModelEnvironment, scheduleId, false, supplementalDataUserEnvironment);
    }
    
}
}
