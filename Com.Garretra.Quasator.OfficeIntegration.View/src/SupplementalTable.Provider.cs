/*
 * Links a supplemental table to a source OLAP table, which it finds by name in the book, and to a
 * supplemental data provider. The first call to getSupplementalTableCube builds a
 * SupplementalTableCube from the source query's cube, installs it on this table's own query and
 * caches it. init then either asks the provider to create a schedule or sends a pending update,
 * and records which account members the supplemented crossings touch. Client hierarchies are
 * turned into SupplementalDataHierarchy records for the provider calls, and the provider's answers
 * choose which dimensions may act as slicers. Read-only status and change detection both work from
 * crossing tuples, and change detection first removes the measure tuple.
 */
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using VCubeDTO = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDTO;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Com.Garretra.Quasator.OfficeIntegration.View
{
  public partial class SupplementalTable: Table, SupplementalTableInterface
  {
    
    /// <summary>
    /// Fetching the cube first matters: building it can set _updateSuppTable, which the else-if
    /// branch below reads, and it can replace _detailHierarchyOwnerMemberCode.
    /// </summary>
    private void init(bool notifyServerOfCreate)
    {
      SupplementalTableCube stc = getSupplementalTableCube();
      
      if (notifyServerOfCreate)
      {
        SupplementalDataModelEnvironment smd = getSupplementalDataModelEnvironment();
        ClientDetailHierarchy cdh = getDetailHierarchy();
        SupplementalDataHierarchy sdh = getSupplementalDataHierarchy(cdh);
        ClientMeasureHierarchy cmh = getMeasureHierarchy();
        SupplementalDataHierarchy smh = getSupplementalDataHierarchy(cmh);
        SupplementalDataMeasureMember[] mm = cmh.getSupplementalDataMeasureMembers();
        SupplementalDataUserEnvironment sde = getSupplementalDataUserEnvironment();
        SupplementalDataHierarchy[] sdpvsh = getProviderValidSlicerSuppDataHierarchies(getProviderValidSlicerHierarchies());
        // The returned schedule id is kept in _scheduleId, reused by later update calls and copied
        // onto the cube below.
        _scheduleId = _supplementalDataProviderInterface.createSupplementalSchedule(smd, sdh, smh, SupplementalUtils.cloneAndStripVCArray(mm), sdpvsh, sde);
        // Reset to empty so that providers other than the built-in FM one are left with an empty
        // code rather than a stale one.
        _scheduleCode = "";
        if (isBuiltInFMProvider())
        {
          FMExcelServiceInterface fmService = book.serverProvider.getFMExcelService();
          getSupplementalScheduleCodeRequest request = new getSupplementalScheduleCodeRequest();
          request.scheduleId = _scheduleId;
          _scheduleCode = fmService.getSupplementalScheduleCode(request).code;
        }
      }
      else if (_updateSuppTable)
      {
        SupplementalDataModelEnvironment smd = getSupplementalDataModelEnvironment();
        SupplementalDataMeasureMember[] mm = getMeasureHierarchy().getSupplementalDataMeasureMembers();
        SupplementalDataUserEnvironment sde = getSupplementalDataUserEnvironment();
        _supplementalDataProviderInterface.updateSupplementalSchedule(smd, _scheduleId, SupplementalUtils.cloneAndStripVCArray(mm), false, sde);
        // Cleared so the pending update is sent only once for each cube build that asked for it.
        _updateSuppTable = false;
      }
      stc.scheduleId = _scheduleId;
      TargetProviderInterface tpi = book.serverProvider.getTPI();

      if (tpi != null)
      {
        // Finds the detail owner member in the source table's hierarchy for the detail dimension.
        // A top-down or hybrid top-down workflow at that member sets _topDown, which makes
        // updateReadOnlyStatus treat the table as writable.
        Member cursor = getSourceTable().getHierarchy(getDetailHierarchy().dimensionTypeId).getMember(getDetailHierarchy().detailOwnerMemberCode);
        Constants.WorkflowMethod method = tpi.getWorkflowMethod(cursor);
        if (method == Constants.WorkflowMethod.TopDown || method == Constants.WorkflowMethod.HybridTopDown)
          _topDown = true;
      }

      if (SupplementedCrossings != null)
      {
        if (SupplementedCrossings.Count > 0)
        {
          Hierarchy accounts = stc.getAccountHierarchy();
          Query query = getSourceQuery();
          List<String> accCodes = new List<String>();
          // For each crossing, only the first tuple on the account dimension counts. Crossings
          // with no account tuple add nothing.
          foreach (Crossing suppXing in SupplementedCrossings)
          {
            TupleHM[] suppXingTuples = suppXing.getTuples(query.cube);
            if (suppXingTuples != null)
            {
              foreach (TupleHM tupleHM in suppXingTuples)
              {
                if (tupleHM.hierarchy.dimensionTypeCode.CompareTo(accounts.dimensionTypeCode) == 0)
                {
                  accCodes.Add(tupleHM.member.Code);
                  break;
                }
              }
            }
          }
          _accountMemberCodes.Clear();
          // The dictionary works as a set. For example, crossings on accounts A, B and A give { A:
          // true, B: true }.
          _accountMemberCodes = accCodes.Distinct().ToDictionary(key => key, key => true);
        }
      }
    }

    /// <summary>
    /// The last field is the hierarchy's own Code, the same mapping that
    /// getProviderValidSlicerSuppDataHierarchies uses.
    /// </summary>
    public SupplementalDataHierarchy getSupplementalDataHierarchy(Hierarchy hierarchy)
    {
      return new SupplementalDataHierarchy(hierarchy.dimensionTypeCode, hierarchy.dimensionTypeRole, hierarchy.dimensionDTO.code, hierarchy.Code);
    }
    /// <summary>
    /// Returns null when there is no source query. Without a target provider the form set is
    /// reported as "" with id -1, and a null form set name is also turned into "".
    /// </summary>
    public SupplementalDataModelEnvironment getSupplementalDataModelEnvironment()
    {
      Query query = getSourceQuery();
      if (query == null)
        return null;
      string cubeName = query.cubeCode;
      string formSetName = "";
      int formSetId = -1;
      TargetProviderInterface tpi = book.serverProvider.getTPI();
      if (tpi != null)
      {
        formSetName = tpi.getFormSetName();
        if (formSetName == null)
          formSetName = "";
        formSetId = tpi.getFormSetId();
      }
      return new SupplementalDataModelEnvironment(cubeName, formSetName, formSetId);
    }
    public SupplementalDataUserEnvironment getSupplementalDataUserEnvironment()
    {
      return SupplementalTable.getSupplementalDataUserEnvironment(book);
    }
    /// <summary>
    /// The locale is "language-country", for example "en" and "US" give "en-US". A null country
    /// gives just the language, and a null language gives "" even when a country is set.
    /// </summary>
    public static SupplementalDataUserEnvironment getSupplementalDataUserEnvironment(Book book)
    {
      if (book == null || book.serverProvider == null)
        return null;

      string user = "ItIsAllGood";
      if (user == null || user.Length <= 0)
        user = "";

      string language;
      string country;
      book.li.getLocaleComponents(out language, out country);
      string userLocale = "";
      if (language != null)
      {
        userLocale = language;
        if (country != null)
          userLocale += "-" + country;
      }
     
      return new SupplementalDataUserEnvironment(user, userLocale);
    }
    /// <summary>
    /// Once cached, later calls skip the query checks and the owner reset below.
    /// </summary>
    public SupplementalTableCube getSupplementalTableCube()
    {
      if (_supplementalTableCube != null)
        return _supplementalTableCube;
      Query query = getQuery();
      if (query == null)
        return null;
 
      // createSupplementalDataCube assigns query.cube itself, so the check that follows catches
      // the cases where it returned early without building a cube.
      if (query.cube == null || !(query.cube is SupplementalTableCube))
      {
        createSupplementalDataCube();
      }
      if (query.cube == null)
        return null;

      _supplementalTableCube = (SupplementalTableCube)query.cube;

      // Reapplies the stored owner code, which the cube build may just have replaced, so that the
      // detail hierarchy and its chunk match it.
      setDetailOwnerMember(_detailHierarchyOwnerMemberCode);
      
      return _supplementalTableCube;
    }
    /// <summary>
    /// The hierarchy records are built in the same order as displayedHiers, because the provider's
    /// int array is read by index. If ds is [SlicerValid, 0], only the first hierarchy's dimension
    /// type code is returned. This mapping uses DTO.code for the hierarchy field.
    /// </summary>
    public static List<string> getProviderValidSlicerDimensions(List<Hierarchy> displayedHiers, SupplementalTableInterface sti, SupplementalDataProviderInterface sdpi)
    {
      List<SupplementalDataHierarchy> sdHiers = new List<SupplementalDataHierarchy>();
      foreach (Hierarchy hier in displayedHiers)
      {
        SupplementalDataHierarchy sdHier = new SupplementalDataHierarchy(
            hier.dimensionTypeCode,
            hier.dimensionTypeRole,
            hier.dimensionDTO.code,
            hier.DTO.code);
        sdHiers.Add(sdHier);
      }
      SupplementalDataModelEnvironment env = sti.getSupplementalDataModelEnvironment();
      SupplementalDataUserEnvironment usr = sti.getSupplementalDataUserEnvironment();

      int[] ds = null;
      try
      {
        ds = sdpi.getValidDimensions(env, sdHiers.ToArray(), usr);
      }
      catch (Exception e)
      {
        // A provider exception is logged and treated like an empty answer, so the method returns
        // null.
        string msg = "Exception in getting valid dimensions: " + e.Message;
        Global.TraceException(e, msg, Global.DebugMessageLevel.Error);
      }
      if (ds == null || ds.Length == 0)
        return null;

      List<string> retVal = new List<string>();
      for (int i = 0; i < ds.Length; ++i)
      {
        if ((ds[i] & SupplementalDataDimensionValidity.SlicerValid) != 0)
          retVal.Add(sdHiers[i].dimensionTypeCode);
      }

      return retVal;
    }
    /// <summary>
    /// Keeps hierarchies of the supplemental cube whose dimension type code is listed in
    /// _slicerDimensionsTypeCodes, leaving out the detail and measure dimensions.
    /// </summary>
    public Hierarchy[] getProviderValidSlicerHierarchies()
    {
      if (_providerValidSlicerHierarchies != null)
        return _providerValidSlicerHierarchies;

      SupplementalTableCube stc = getSupplementalTableCube();
      if (stc == null)
        return null;

      ArrayList validDims = new ArrayList();
      // When no slicer codes are set, an empty array is built and cached, so later calls never run
      // the search again. A null cube returns null without caching anything.
      if (_slicerDimensionsTypeCodes != null && _slicerDimensionsTypeCodes.Length != 0)
      {
        ClientDetailHierarchy detail = getDetailHierarchy();
        ClientMeasureHierarchy measure = getMeasureHierarchy();
        foreach (Hierarchy hier in stc.hierarchies)
        {
          if (hier.dimensionTypeId != detail.dimensionTypeId &&
              hier.dimensionTypeId != measure.dimensionTypeId)
          {
            for (int i = 0; i < _slicerDimensionsTypeCodes.Length; i++)
            {
              if (hier.dimensionTypeCode.CompareTo(_slicerDimensionsTypeCodes[i]) == 0)
              {
                validDims.Add(hier);
                break;
              }
            }
          }
        }
      }
      _providerValidSlicerHierarchies = (Hierarchy[])validDims.ToArray(typeof(Hierarchy));
      return _providerValidSlicerHierarchies;
    }
    /// <summary>
    /// Keeps the input order, so the provider sees the slicers in the order
    /// getProviderValidSlicerHierarchies found them.
    /// </summary>
    private SupplementalDataHierarchy[] getProviderValidSlicerSuppDataHierarchies(Hierarchy[] hierarchy)
    {
      List<SupplementalDataHierarchy> sdHiers = new List<SupplementalDataHierarchy>(); ;
      foreach (Hierarchy hier in hierarchy)
      {
        string dimensionTypeCode = hier.dimensionTypeCode;
        int dimensionTypeRole = hier.dimensionTypeRole;
        string dimensionCode = hier.dimensionDTO.code;
        string dimensionMemberCode = hier.Code;
        SupplementalDataHierarchy sdHier = new SupplementalDataHierarchy(dimensionTypeCode, dimensionTypeRole, dimensionCode, dimensionMemberCode);
        sdHiers.Add(sdHier);
      }
      return sdHiers.ToArray();
    }
    /// <summary>
    /// Reads the crossing at coordinate (0, 0) in NEAREST mode and keeps only the tuples on valid
    /// slicer dimensions, each paired with its member code. The result is also stored in
    /// _providerValidSlicerReadTuples, and it can be an empty array when no tuple matches.
    /// </summary>
    public SupplementalDataTuple[] getProviderValidSlicerReadTuples()
    {
      Hierarchy[] validDims = getProviderValidSlicerHierarchies();
      if (validDims == null || validDims.Length == 0)
        return null;

      Query query = getQuery();
      if (query == null)
        return null;

      TupleHM[] crossing = query.getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.NEAREST, false);
      if (crossing == null || crossing.Length == 0)
        return null;

      ArrayList ar = new ArrayList();
      foreach (TupleHM thm in crossing)
      {
        bool valid = false;
        foreach (Hierarchy hier in validDims)
        {
          if (thm.hierarchy.dimensionTypeId == hier.dimensionTypeId)
          {
            valid = true;
            break;
          }
        }
        if (valid)
        {
          SupplementalDataTuple tuple = new SupplementalDataTuple(
              new SupplementalDataHierarchy(
              thm.hierarchy.dimensionTypeCode,
              thm.hierarchy.dimensionTypeRole,
              thm.hierarchy.dimensionDTO.code,
              thm.hierarchy.Code),
              thm.member.Code);
          ar.Add(tuple);
        }
      }
      _providerValidSlicerReadTuples = (SupplementalDataTuple[])ar.ToArray(typeof(SupplementalDataTuple));
      return _providerValidSlicerReadTuples;
    }
    public ReadDefaultOverride[] getReadDefaultOverrides()
    {
      Query query = getSourceQuery();
      if (query == null)
        return null;
      return query.readDefaultOverrides;
    }

    /// <summary>
    /// CompareTo on strings is a culture-sensitive comparison, and a result of 0 counts as a match.
    /// </summary>
    public bool isHCM()
    {
      if (_supplementalDataProviderCode.CompareTo(Constants.HCMSupplementalDataProviderCode) == 0)
        return true;
      return false;
    }

    public bool isBuiltInFMProvider()
    {
      if (_supplementalDataProviderCode.CompareTo(Constants.FMSupplementalDataProviderCode) == 0)
        return true;
      return false;
    }
    public List<FMMeasureMemberInfo> getFMMeasureMemberInfoBundles()
    {
      return _FMMeasureMemberInfoBundles;
    }
    /// <summary>
    /// The old list is emptied in place only when a different list is passed, so handing in the
    /// same list again keeps its contents. Any other holder of the old list sees it emptied.
    /// </summary>
    public void setFMMeasureMemberInfoBundles(List<FMMeasureMemberInfo> fmMeasureInfo)
    {
      if (_FMMeasureMemberInfoBundles != null && !ReferenceEquals(_FMMeasureMemberInfoBundles, fmMeasureInfo))
      {
        _FMMeasureMemberInfoBundles.Clear();
      }
      _FMMeasureMemberInfoBundles = fmMeasureInfo;
    }
    /// <summary>
    /// Returns null when the name is empty, when the book has no view with that name, or when the
    /// view is not an OlapTable.
    /// </summary>
    public OlapTable getSourceTable()
    {
      if (_sourceTableName == null || _sourceTableName.Length <= 0)
        return null;
      View view = book.getView(_sourceTableName);
      if (view == null || !(view is OlapTable))
        return null;
      return (OlapTable)view;
    }
    public Query getSourceQuery()
    {
      OlapTable source = getSourceTable();
      if (source == null)
        return null;
      return source.getQuery();
    }
    /// <summary>
    /// Writability needs both the base rules and no supplemental read-only reason. The
    /// detail-member check applies only when suppressHasDetailMembers is false.
    /// </summary>
    public override bool isWriteable(bool suppressHasDetailMembers = false)
    {
      bool returnValue = isWriteableForNonSupplementalReasons() && this.isWriteableForSupplementalReasons();
      if (suppressHasDetailMembers)
        return returnValue;
      return returnValue && this.hasDetailMembers();
    }
    private bool isWriteableForSupplementalReasons()
    {
      return !_readOnlyForSuppReason;
    }
    private bool isWriteableForNonSupplementalReasons()
    {
      return base.isWriteable();
    }
    public bool isAccountSupplemented()
    {
      return _isAccountSupplemented;
    }
    /// <summary>
    /// The checks run in order and the first one that matches decides. Missing source or tuples
    /// leave the flags unchanged. An account dimension used as measure or detail gives writable,
    /// and so does a top-down workflow. A detail owner that is not writable gives read-only. A
    /// supplemented crossing gives writable and marks the account as supplemented, and anything
    /// else gives read-only.
    /// </summary>
    private void updateReadOnlyStatus(TupleHM[] thms)
    {
      OlapTable source = getSourceTable();
      if (source == null)
        return;
      SupplementalTable stbl = this;

      if (thms == null || thms.Length == 0)
        return;
      Query query = source.getQuery();
      Hierarchy accountHier = query.cube.getAccountHierarchy();
      if (accountHier != null)
      {
        if (stbl.measureHierarchyDimensionTypeCode.Equals(accountHier.dimensionTypeCode)
            || stbl.detailHierarchyDimensionTypeCode.Equals(accountHier.dimensionTypeCode))
        {
          stbl._readOnlyForSuppReason = false;
          return;
        }
      }

      if (_topDown)
      {
        stbl._readOnlyForSuppReason = false;
        return;
      }

      Query ssQuery = getSourceQuery();
      Hierarchy hier = ssQuery.getHierarchy(getDetailHierarchy().dimensionTypeId);
      Member detailOwner = hier.getMember(detailHierarchyOwnerMemberCode);
      Member detailMemberVirtual = null;
      if (detailOwner != null)
      {
        // Prefers the virtual counterpart of the owner, looked up by the negated id. For example,
        // owner id 42 looks up member -42, and if that is absent the owner itself is queried.
        if (!detailOwner.isVirtual())
          detailMemberVirtual = hier.getMember(-1 * detailOwner.Id);
        else
          detailMemberVirtual = detailOwner;
      }
      Member detailMemberToQuery = null;
      if (detailMemberVirtual != null)
        detailMemberToQuery = detailMemberVirtual;
      else
        detailMemberToQuery = detailOwner;
      if (detailMemberToQuery != null && ssQuery.getMemberWriteability(hier, detailMemberToQuery, true) != Constants.MemberWriteability.Writeable)
      {
        stbl._readOnlyForSuppReason = true;
        return;
      }
      // Unlike checkForChange, this crossing keeps the measure tuple.
      Crossing xing = new Crossing(thms, query);
      if (source.isSupplemented(xing, this))
      {
        stbl._readOnlyForSuppReason = false;
        stbl._isAccountSupplemented = true;
        return;
      }
      stbl._readOnlyForSuppReason = true;
      stbl._isAccountSupplemented = false;
    }
    private SupplementalTableCube createSupplementalDataCube()
    {
      if (_supplementalDataProviderInterface == null)
        return null;
      Query query = getSourceQuery();
      if (query == null)
        return null;
      Cube ssCube = query.cube;
      if (ssCube == null)
        return null;
      SupplementalDataProviderInterface sdpi = _supplementalDataProviderInterface;
      // For example, source cube code "Plan" and table name "T1" give "Plan" + the appender +
      // "T1".
      string code = ssCube.Code + Constants.SupplementalTableCubeCodeAppender + this.name;
      // The result tells init whether it must send a schedule update.
      _updateSuppTable = initFloatingTimeRuleMeasures(query);

      Hierarchy hDetail = ssCube.getHierarchyByDimensionType(_detailHierarchyDimensionTypeCode);
      QueryHierarchy hDetailQueriedOLD = query.getQueryHierarchy(hDetail.dimensionTypeId);
      QueryChunk hDetailChunk = query.getQueryChunkContainingHierarchy(hDetail.dimensionTypeId);
      Member newOwner = null;
      Member newOwnerFromDefault = null;
      if (hDetailQueriedOLD != null)
      {
        QueryHierarchy.DisplayHierarchy[] displayHiers = hDetailQueriedOLD.getDisplayHierarchies(ssCube, query);
        // Searches the display hierarchies for the stored owner code. The first member of the
        // first display hierarchy is kept as a fallback in case no match turns up.
        for (int i = 0; i < displayHiers.Length; i++)
        {
          newOwner = displayHiers[i].getMember(_detailHierarchyOwnerMemberCode);
          if (newOwner != null)
          {
            break;
          }
          if (i == 0)
          {
            newOwnerFromDefault = displayHiers[i].getMembers(true, false)[0];
          }
        }
      }

      if (newOwner == null)
      {
        string newMemberCode = null;
        // When the detail dimension is not in the source query, the hierarchy's read default
        // becomes the owner. Otherwise the fallback display member is used, and if that is null
        // the stored code stays as it is.
        if (hDetailChunk == null || hDetailQueriedOLD == null)
        { 
          newMemberCode = hDetail.getReadDefault().Code;
        }
        else
        {
          Member member = newOwnerFromDefault;
          if (member != null)
          {
            newMemberCode = member.Code;
          }
        }

        if (newMemberCode != null)
        {
          _detailHierarchyOwnerMemberCode = newMemberCode;
        }
      }

      SupplementalTableCube stcNew = new SupplementalTableCube(code, book.serverProvider, sdpi,
          _detailHierarchyDimensionTypeCode, _measureHierarchyDimensionTypeCode, _measureMemberCodes,
          this.getSourceQuery().cube);
     
      // Metadata is copied from the source cube, but the cube keeps its own code.
      stcNew.dmHash = ssCube.dmHash;  //hash of the DM
      stcNew.DTO = new VCubeDTO();
      stcNew.DTO.code = code;
      stcNew.DTO.description = ssCube.DTO.description;
      stcNew.DTO.ID = ssCube.DTO.ID;
      stcNew.DTO.name = ssCube.DTO.name;
      stcNew.serverProvider = ssCube.serverProvider;

      // Installing the cube on this table's query is what getSupplementalTableCube then detects
      // and caches.
      Query thisQuery = this.getQuery();
      thisQuery.cubeCode = stcNew.Code;
      thisQuery.cube = stcNew;
      return stcNew;
    }
    /// <summary>
    /// Returns null for null or empty input and the input unchanged when there is no measure
    /// hierarchy. Otherwise it returns a new array without the measure tuples.
    /// </summary>
    private TupleHM[] stripOutMeasure(TupleHM[] tuples)
    {
      if (tuples == null || tuples.Length == 0)
        return null;

      ClientMeasureHierarchy measureHier = getMeasureHierarchy();
      if (measureHier == null)
        return tuples;

      ArrayList ar = new ArrayList();
      foreach (TupleHM thm in tuples)
      {
        if (thm.hierarchy.dimensionTypeId != measureHier.dimensionTypeId)
          ar.Add(thm);
      }
      return (TupleHM[])ar.ToArray(typeof(TupleHM));
    }

    [XmlIgnore()]
    public Crossing xingOld { get { return _xingOld; } }
    /// <summary>
    /// Returns true when the measure-free crossing differs from the last one seen, and stores the
    /// new crossing. Both sides empty gives false. A first non-empty crossing gives true, and so
    /// does a crossing that becomes empty, which clears _xingOld.
    /// </summary>
    private bool checkForChange(TupleHM[] tuples)
    {
      if (_xingOld == null)
      {
        if (tuples == null || tuples.Length == 0)
          return false;
      }

      Query query = getSourceQuery();
      if (query == null)
        return false;

      if (_xingOld == null && tuples != null && tuples.Length != 0)
      {
        _xingOld = new Crossing(stripOutMeasure(tuples), query);
        return true;
      }
      else if (_xingOld != null)
      {
        if (tuples == null || tuples.Length == 0)
        {
          _xingOld = null;
          return true;
        }
      }

      Crossing xingNew = new Crossing(stripOutMeasure(tuples), query);
      if (_xingOld.equals(xingNew, query))
        return false;
      _xingOld = xingNew;
      return true;
    }
    /// <summary>
    /// A code that is not found passes null on, which makes the overload below fall back to the
    /// first member.
    /// </summary>
    private bool setDetailOwnerMember(string detailMemberCode)
    {
      Query query = getSourceQuery();
      if (query == null) return false;

      ClientDetailHierarchy detail = getDetailHierarchy();
      if (detail == null) return false;

      Hierarchy hier = query.getHierarchy(detail.dimensionTypeId);
      if (hier == null) return false;

      Member detailOwnerMem = hier.getMember(detailMemberCode);

      return setDetailOwnerMember(detailOwnerMem);
    }

    /// <summary>
    /// The detail hierarchy decides whether the code is accepted. Only on acceptance is the code
    /// stored and the detail chunk refreshed, so a rejected code leaves the table's state as it
    /// was.
    /// </summary>
    private bool setDetailOwnerMember(Member detailMember)
    {
      ClientDetailHierarchy detail = getDetailHierarchy();
      if (detail == null) return false;

      Member member = detailMember;
      if (member == null)
      {
        Query query = getSourceQuery();
        if (query == null) return false;

        Hierarchy hier = query.getHierarchy(detail.dimensionTypeId);
        if (hier == null) return false;

        Member[] mems = hier.getMembers(false, false);

        if (mems == null || mems.Length == 0) return false;

        member = mems[0];
      }

      bool bSet = detail.setDetailOwnerMemberCode(member.Code);
      if (bSet)
      {
        _detailHierarchyOwnerMemberCode = member.Code;
        refreshDetailChunk();
      }

      return bSet;
    }
  }
}
