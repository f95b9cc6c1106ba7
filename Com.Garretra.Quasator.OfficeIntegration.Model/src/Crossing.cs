using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
  /**
   * <summary>
   * Represents a multidimensional crossing of Member(s).
   * </summary>
   */
  [Serializable()]
  public class Crossing
  {
    /**
     * The crossingString is the Dimension Type and Member Code for the crossing, each surrounded by
     * a square bracket. 
     * This represents the important part of the Crossing, the actual cross section of Members.  
     * Note: This is an OLD LEGACY string. The IDs in this string map
     * to the PROVIDER's ids which are only valid for sessions NOT
     * sessions stored in OIC. <t>
     * 
     * Valid values are:<t>
     * Crossing.Dimension_Type_Measures<t>
     * Crossing.Dimension_Type_Scenario<t>
     * Constants.CellType_Regular<t>
     * Constants.CellType_Default<t>
     * Constants.CellType_Rule<t>
     */        
    [XmlAttribute(AttributeName="crossing")]
    public string crossingDeprecated
    {
      get { 
        return _crossingDeprecated; 
      }
      set { 
        _crossingDeprecated = value; 
      }
    }

    private string _crossingDeprecated;

    // This is new for Office Integration. This string has the DT code and the M codes!
    [XmlAttribute(AttributeName="crossingCodes")]
    public string crossingCodes
    {
      get {         
        if (_crossingIds != null && _queryCrossingIdRequest != null) {
          string crossingString = getCrossingString(_crossingIds, _queryCrossingIdRequest);
          if (crossingString != null && crossingString.Length > 0) {
            _crossingCodes = crossingString;
          }          
        }
        return _crossingCodes;
      }
      set {
        _crossingCodes = value; 
      }
    }

    /**
     * <remarks>
     * Given some query, gets the Tuple in this crossing for the given dimension type.
     * Returns null if there is no dimension for that dimension type in this crossing.
     * </remarks>
     */
    public TupleHM getTuple(int dimensionTypeId, Query query) {
      TupleHM[] thms = getTuples(query);      
      
      if (thms == null || thms.Length == 0)
      {
        return null;
      }

      foreach (TupleHM t in thms)
      {
        if (t.hierarchy.dimensionTypeId == dimensionTypeId) 
        {
          return t;
        }
      }      
      return null;
    }

    private CrossingId[] _crossingIds = null;
    private Query _queryCrossingIdRequest = null;
    private Cube _cubeCrossingIdRequest = null;
    protected CrossingStringType _oldCrossingType = CrossingStringType.DtM;

    static private CrossingIdComparer<CrossingId> _crossingIdComparer = new CrossingIdComparer<CrossingId>();

    /// <summary>
    /// A dimension type id paired with a member id; -1 in both means unset. The dtId alone sets the
    /// sort key in CrossingIdComparer, so member ids never affect ordering.
    /// </summary>
    public class CrossingId
    {
      private int _dtId = -1;
      private int _mId = -1;

      public int dtId
      {
        get
        {
          return _dtId;
        }
      }
      public int mId
      {
        get
        {
          return _mId;
        }
      }

      public CrossingId(int dtId, int mId)
      {
        _dtId = dtId;
        _mId = mId;
      }

      public CrossingId(TupleHM tuple)
      {
        _dtId = tuple.hierarchy.dimensionTypeId;
        _mId = tuple.member.Id;
      }
    }

    /// <summary>
    /// Returns the cached ids while the cube id matches the cached request, otherwise parses
    /// _crossingCodes against this query. The cache survives a query change within the same cube,
    /// so the cached query is not refreshed in that case.
    /// </summary>
    private CrossingId[] getCrossingIds(Query query)
    {      
      if (query == null) {
        return null;
      }
     
      // _cubeCrossingIdRequest is set whenever _crossingIds is set, so reading .Id here relies on
      // both being assigned together in setCrossingIds and in the parse branch.
      if (_crossingIds != null && 
        _crossingIds.Length > 0 && 
        _cubeCrossingIdRequest.Id == query.cube.Id) {

        return _crossingIds; // CACHE!
      }
      else {
        // code-ids are valid so need to convert the code based crossingString:
        if (_crossingCodes != null && _crossingCodes.Length > 0) {

          _crossingIds = getCrossingIds(_crossingCodes, query);
          _queryCrossingIdRequest = query;
          _cubeCrossingIdRequest = query.cube;

          return _crossingIds;
        }

      }

      return null;
    }

    private void setCrossingIds(CrossingId[] cids, Query query)
    {
      setCrossingIds(cids, query, null);
    }
    private void setCrossingIds(CrossingId[] cids, Query query, bool sort)
    {
      setCrossingIds(cids, query, null, sort);
    }
    private void setCrossingIds(CrossingId[] cids, Query query, int[] sortOrder)
    {
      setCrossingIds(cids, query, sortOrder, true);
    }
    /// <summary>
    /// Three ways to order the ids. With sort false the caller's order is kept as is. With a
    /// sortOrder of equal length, element i goes to slot sortOrder[i]; for example dtIds {5,2} with
    /// sortOrder {1,0} give {2,5}. Otherwise the ids are sorted by dtId. The lookups in subsetOf
    /// and equals compare by position, so both sides must end up in dtId order.
    /// </summary>
    private void setCrossingIds(CrossingId[] cids, Query query, int[] sortOrder, bool sort)
    {
      if (!sort)
      {
        _crossingIds = cids;
      }
      else if (sortOrder != null && cids.Length == sortOrder.Length) 
      {
        _crossingIds = new CrossingId[cids.Length];
        for (int i = 0; i < cids.Length; i++) 
        {
          // sortOrder must be a permutation of 0..n-1; a repeated index leaves a null slot and
          // overwrites another entry.
          _crossingIds[sortOrder[i]] = cids[i];
        }
      }
      else 
      {
        List<CrossingId> cidList = new List<CrossingId>(cids);
        cidList.Sort(_crossingIdComparer);

        _crossingIds = cidList.ToArray();
      }

      _queryCrossingIdRequest = query;
      _cubeCrossingIdRequest = query.cube;
    }
		
    private string _crossingCodes = "";
    
    public Crossing()
    {
    }

    /// <summary>
    /// Ids parsed from a code string are already sorted by getCrossingIds(string, Query), so sort
    /// is skipped here.
    /// </summary>
    public Crossing(string crossingCodes, Query query)
    {
      CrossingId[] cids = getCrossingIds(crossingCodes, query);
      setCrossingIds(cids, query, false);
    }


    public Crossing(string crossingCodes, Cube cube) {

      Query q = new Query();
      q.cube = cube;
      CrossingId[] cids = getCrossingIds(crossingCodes, q);

      setCrossingIds(cids, q, false);
    }

    /** <remarks>
    * Constructs a Crossing with a list of TupleHMs to make up the crossing.
    * </remarks>
    */   
    public Crossing(TupleHM[] tuples, Cube cube)
    {
      Query q = new Query();
      q.cube = cube;

      CrossingId[] cids = new CrossingId[tuples.Length];
      for (int i = 0; i < tuples.Length; i++) {
        cids[i] = new CrossingId(tuples[i]);
      }

      setCrossingIds(cids, q);
    }

    /** <remarks>
    * Constructs a Crossing with a list of TupleHMs to make up the crossing.
    * </remarks>
    */   
    public Crossing(TupleHM[] tuples, Query query)
    {      
      CrossingId[] cids = new CrossingId[tuples.Length];
      for (int i = 0; i < tuples.Length; i++) {
        cids[i] = new CrossingId(tuples[i]);
      }

      setCrossingIds(cids, query);
    }

    public Crossing(CrossingId[] cids, Query query, bool sort)
    {
      setCrossingIds(cids, query, sort);
    }

    public Crossing(TupleHM[] tuples, Query query, bool sort)
    {      
      CrossingId[] cids = new CrossingId[tuples.Length];
      for (int i = 0; i < tuples.Length; i++) {
        cids[i] = new CrossingId(tuples[i]);
      }

      setCrossingIds(cids, query, sort);
    }

    public Crossing(TupleHM[] tuples, Query query, int[] sortOrder)
    {      
      CrossingId[] cids = new CrossingId[tuples.Length];
      for (int i = 0; i < tuples.Length; i++) {
        cids[i] = new CrossingId(tuples[i]);
      }

      setCrossingIds(cids, query, sortOrder);
    }

    public Crossing(int[] dtIds, int[] mIds, Query query)
    {      
      CrossingId[] cids = new CrossingId[dtIds.Length];
      for (int i = 0; i < dtIds.Length; i++) {
        cids[i] = new CrossingId(dtIds[i], mIds[i]);
      }

      setCrossingIds(cids, query);
    }

    public Crossing(int[] dtIds, int[] mIds, Query query, int[] sortOrder)
    {      
      CrossingId[] cids = new CrossingId[dtIds.Length];
      for (int i = 0; i < dtIds.Length; i++) {
        cids[i] = new CrossingId(dtIds[i], mIds[i]);
      }

      setCrossingIds(cids, query, sortOrder);
    }

    public static int[] getSortOrder(int[] dtIds, int[] mIds)
    {
      CrossingId[] cids = new CrossingId[dtIds.Length];
      for (int i = 0; i < dtIds.Length; i++) {
        cids[i] = new CrossingId(dtIds[i], mIds[i]);
      }
      return getSortOrder(cids);
    }
    public static int[] getSortOrder(TupleHM[] thms)
    {      
      CrossingId[] cids = new CrossingId[thms.Length];
      for (int i = 0; i < thms.Length; i++) {
        cids[i] = new CrossingId(thms[i]);
      }
      return getSortOrder(cids);
    }

    /// <summary>
    /// For each input position this gives its index in the dtId-sorted order. For example dtIds
    /// {7,3,5} give {2,0,1}. The match is by dtId, so two entries with the same dtId both map to
    /// the first sorted slot and the result stops being a permutation.
    /// </summary>
    private static int[] getSortOrder(CrossingId[] cids)
    {      
      List<CrossingId> cidList = new List<CrossingId>(cids);
      cidList.Sort(_crossingIdComparer);

      int[] sortOrder = new int[cids.Length];
      for (int i = 0; i < cids.Length; i++) 
      {
        for (int j = 0; j < cidList.Count; j++) 
        {
          if (cids[i].dtId == cidList[j].dtId)
          {
            sortOrder[i] = j;
            break;
          }
        }
      }
      return sortOrder;
    }

    /// <summary>
    /// The cube hierarchy is used when the query does not reference the dimension type. When it
    /// does, the metadata hierarchy is used, because member ids in a crossing refer to physical
    /// members.
    /// </summary>
    private static Hierarchy getHierarchyByDimensionType(Query query, int dimTypeId)
    {      
      if (query == null) {
        return null;
      }

      if (query.cube == null) {
        return null;
      }

      QueryHierarchy queryHier = query.getQueryHierarchy(dimTypeId);
      if (queryHier == null) {
        // DIM type id is not referenced in the query:
        // We don't add members for hierarchies that are not referenced in the query
        return query.cube.getHierarchyByDimensionType(dimTypeId);
      }
      else {
        // DIM type IS referenced in the query:
        // Get the metadata hierarchy version of this thing since TupleHMs always refer to physical members!  
        return query.getMetadataHierarchy(queryHier);
      }
    }

    private static Hierarchy getHierarchyByDimensionType(Query query, string dimTypeCode)
    {     
      if (query == null) {
        return null;
      }

      if (query.cube == null) {
        return null;
      }

      Hierarchy h = query.cube.getHierarchyByDimensionType(dimTypeCode);
      if (h == null) {
        return null;
      }

      QueryHierarchy queryHier = query.getQueryHierarchy(h.dimensionTypeId);
      if (queryHier == null) {
        // DIM type id is not referenced in the query:
        // We don't add members for hierarchies that are not referenced in the query
        return h;
      }
      else {
        // DIM type IS referenced in the query:
        // Get the metadata hierarchy version of this thing since TupleHMs always refer to physical members!  
        return queryHier.getMetaDataHierarchy(query.cube, query);
      }
    }

    /// <summary>
    /// Builds a query with only a cube, so there are no selected hierarchies or pov. Each dimension
    /// type then resolves straight to its cube hierarchy.
    /// </summary>
    public TupleHM[] getTuples(Cube cube) {
      string[] failedMemberCodes;
      return getTuples(cube, false, out failedMemberCodes);
    }

    public TupleHM[] getTuples(Cube cube, bool ignoreGetMemberFailure, out string[] failedMemberCodes) 
    {
      // Note that this path should really not be used since it makes
      // up a query with a single member per hierarchy and has no 
      // hierarchies selected and no pov. It should be used carefully (e.g. such as fun numbers and validations.
      Query q = new Query();
      q.cube = cube;
      return getTuples(q, ignoreGetMemberFailure, out failedMemberCodes);
    }

    public TupleHM[] getTuples(Query query) {
      string[] failedMemberCodes;
      return getTuples(query, false, out failedMemberCodes);
    }

    /// <summary>
    /// Returns null when the query, the ids or any hierarchy is missing. When a member is missing
    /// it also returns null, unless ignoreGetMemberFailure is set. In that case the member's
    /// dynamic client code is stored in failedMemberCodes at the same index, and the tuple is still
    /// built with a null member.
    /// </summary>
    public TupleHM[] getTuples(Query query, bool ignoreGetMemberFailure, out string[] failedMemberCodes)
    {
      failedMemberCodes = null;
      if (query == null) 
      {
        return null;
      }

      CrossingId[] cids = getCrossingIds(query);
      if (cids == null) 
      {
        return null;
      }

      TupleHM[] thms = new TupleHM[cids.Length];

      failedMemberCodes = new string[cids.Length];
      {        
        int i = 0;
        foreach(CrossingId cid in cids) 
        {
          Hierarchy h = getHierarchyByDimensionType(query, cid.dtId);

          if (h == null) 
          {
            return null;
          }

          Member m = h.getMember(cid.mId);

          if (m == null) 
          {          
            if (!ignoreGetMemberFailure) 
            {
              return null;
            }
            else 
            {
              failedMemberCodes[i] = h.getDynamicClientMemberCode(cid.mId);
            }
          }
          
          // The tuple carries a null member when the lookup failed and failures are ignored.
          // Callers that set ignoreGetMemberFailure must handle that null member.
          thms[i] = new TupleHM(m, h, "");
          i++;
        }        
      }

      return thms;
    }

    /**
     * <remarks>
     * Given a crossing string and a Cube will return true if this crossing string is the same or a "subset" of 
     * the given crossing string. "Subset" here is defined as the Members in this crossing string are all parents of
     * the Members in the given crossing string. No other members are not in the crossing string.
     * Basically, think of it as a subset.
     * </remarks>
     */
    public bool subsetOf(Crossing c2, Query query)
    {      
      return subsetOf(c2, query, false);
    }

    /**
     * <remarks>
     * Given a crossing string and a Cube will return true if this crossing string is the same or a "subset" of 
     * the given crossing string. "Subset" here is defined as the Members in this crossing string are all parents of
     * the Members in the given crossing string. No other members are not in the crossing string.
     * Basically, think of it as a subset.
     * </remarks>
     * 
     * <param name="c2">The crossing to compare to this crossing</param>
     * <param name="parentsMatchToo">Only for LN we don't want this enabled, but rules will not work if this is off. LN LEGACY.</param>
     */
    public bool subsetOf(Crossing c2, Query query, bool parentsMatchToo)
    {
      if (query == null) 
      {
        return false;
      }

      if (c2 == null) {
        return false;
      }
     
      CrossingId[] cids1 = getCrossingIds(query);
      CrossingId[] cids2 = c2.getCrossingIds(query);

      if (cids1 == null || cids2 == null)
      {
        return false;
      }

      // Crossing 1 : DT0 : M1     DT1 : M1    
      // Crossing 2 : DT0 : M1     DT1 : M2
      // Are not equal or subset.

      // Crossing 1 : DT0 : M1     DT1 : M1     DT2 : M2    DT4 : M4 
      // Crossing 2 : DT0 : M1     DT3 : M3     DT4 : M4    
      // Are not equal or subset.

      if (cids1.Length > cids2.Length)
      {
        return false;
      }
      
      // With equal lengths and no parent matching, a subset can only be equality, so the
      // positional compare in equals is enough.
      if (!parentsMatchToo && cids1.Length == cids2.Length)
      {
        return equals(c2, query);
      }

      // Both arrays are walked in ascending dtId order in a merge style. j moves past dimension
      // types that appear only in c2, and running out of c2 first means some dimension type of
      // this crossing is missing there. For example this {DT0:M1, DT4:M4} against c2 {DT0:M1,
      // DT3:M3, DT4:M4} returns true.
      for (int i = 0, j = 0; i < cids1.Length;) 
      {
        if (j >= cids2.Length)
        {
          return false;
        }

        if (cids1[i].dtId == cids2[j].dtId) 
        {
          if (cids1[i].mId != cids2[j].mId) 
          {
            if (parentsMatchToo) 
            {
              // They don't match so we need to check whether the Member in this crossing is a parent 
              // of the Member in the given crossing.

              // First get out their hierarchy
              bool parentMatch = false;
              Hierarchy h = query.getHierarchy(cids2[j].dtId);
              if (h.isFlatDimensionType())
              {
                // Flat dimension types should not be in Query crossings
                // this could never match which basically the same as not subset.
                return false;
              }
              // Now get the member.
              Member m = h.getMember(cids2[j].mId);

              // Ask the member for it's parent until you run out of parents.
              Member parent = h.getParent(m);
              // Climbs c2's member's ancestors until this crossing's member is found or getParent
              // returns null; one match is enough.
              while (parent != null) {
                if (cids1[i].mId == parent.Id) {
                  parentMatch = true;
                  break;
                }

                // Move up to the next parent.
                parent = h.getParent(parent);
              }

              // If Member is not in parents then these aren't a match
              // Just return false because they're not a subset.
              if (!parentMatch)
              {
                return false;
              }
            }
            else 
            {
              // They don't match up
              return false;
            }
          }

          // gonna compare the next member:
          i++;
          j++;
        }
        else 
        {
          j++;
        }
      }

      return true;
    }

    public bool subsetOf(TupleHM[] thms, Query query)
    {      
      return subsetOf(new Crossing(thms, query), query);
    }

    public bool equals(Crossing c2, Query query)
    {
      if (query == null) 
      {
        return false;
      }

     if (c2 == null) 
     {
        return false;
      }

      CrossingId[] cids1 = getCrossingIds(query);
      CrossingId[] cids2 = c2.getCrossingIds(query);

      if (cids1 == null || cids2 == null)
      {
        return false;
      }

      if (cids1.Length != cids2.Length)
      {
        return false;
      }

      // Positional compare, valid only because both id arrays are held in dtId order.
      for (int i = 0; i < cids1.Length; i++) 
      {
        if (cids1[i].dtId != cids2[i].dtId) {
          return false;
        }

        if (cids1[i].mId != cids2[i].mId) {
          return false;
        }
      }

      // They are equal.
      return true;
    }

    public bool equals(TupleHM[] thms, Query query)
    {
      return equals(new Crossing(thms, query), query);
    }
      

    public static string[] splitCrossing(string crossingString)
    {
      return StringListPersistence.decode(crossingString);      
    }

    /// <summary>
    /// The string decodes to [dimension type code, member code] pairs. An odd count, an unknown
    /// dimension type or an unknown member makes the whole parse return null, never a partial list.
    /// The result is sorted by dtId.
    /// </summary>
    private static CrossingId[] getCrossingIds(string crossingString, Query query)
    {           
      if (crossingString == null || crossingString.Length <= 0) 
      {
        return null;
      }

      if (query == null) 
      {        
        return null;
      }

      string[] crossingStringArray = splitCrossing(crossingString);      

      int len = crossingStringArray.Length;
      
      if (len % 2 != 0) // crossingString looks like [DIMTYPE][M][M][DIMTYPE][M]...
      {                 // 2 entries per member so this should never happen.
        return null;
      }

      List<CrossingId> crossingIds = new List<CrossingId>(crossingStringArray.Length);

      for (int i = 0; i < len; i += 2) 
      {        
        Hierarchy h = getHierarchyByDimensionType(query, crossingStringArray[i]);
        if (h == null) 
        {          
          return null;
        }

        Member m = h.getMember(crossingStringArray[i + 1]);
        if (m == null) 
        {
          return null;
        }

        crossingIds.Add(new CrossingId(h.dimensionTypeId, m.Id));
      }
      crossingIds.Sort(_crossingIdComparer);

      return crossingIds.ToArray();
    }

    /// <summary>
    /// Any id that cannot be resolved to a code, including a dynamic member with no client code,
    /// makes this return "". The crossingCodes getter then keeps the previously stored codes.
    /// </summary>
    private static string getCrossingString(CrossingId[] crossingIds, Query query)
    {     
      if (crossingIds == null || crossingIds.Length == 0) {
        return "";
      }
      
      List<CrossingId> cidList = new List<CrossingId>(crossingIds);
      cidList.Sort(_crossingIdComparer);

      string[] newCrossing = new string[cidList.Count * 2];

      for (int i = 0; i < cidList.Count; i++) {
        CrossingId cid = cidList[i];
        Hierarchy h = getHierarchyByDimensionType(query, cid.dtId);
        if (h == null) 
        {
          return "";
        }

        string mCode = null;
        Member m = h.getMember(cid.mId);

        if (m == null) 
        {
          // could be dynamic hm:
          mCode = h.getDynamicClientMemberCode(cid.mId);
        }
        else 
        {
          mCode = m.Code;
        }

        if (mCode == null) 
        {          
          return "";
        }
        
        newCrossing[i * 2] = h.dimensionTypeCode;
        newCrossing[i * 2 + 1] = mCode;
      }

      return StringListPersistence.encode(newCrossing, false);
    }

    /*
     * <summary>
     * A function to take a crossing and extract the "inner" query (the one in the lower right corner) of the crossing. *
     * Because we support queries that can generate crossings with single hierarchies on rows and or columns this function
     * is called to get the inner query Member when we call LN calc to get fun numbers and validations.
     * 
     * This call supports LN Legacy functionality and will likely eventually go away when we support multiple hierarchies on rows /columns.
     * 
     * When the crossing was created during sessionCalculation() we stuffed in the last hierarchy on row and column as the crossing IDs, we can now use
     * this to figure out what the memberCodes are for the last rowMember and columnMember.
     * 
     * returns false on failure.
     * </summary>
     * <param name="rowMember">the last member of the rowHierarchy in the query the crossing was created from.</param>
     * <param name="columnMember">the last member of the columnHierarchy in the query the crossing was created from.</param>
     * 
     */
    public bool getInnerQueryCrossingMember(out string rowMember, out string columnMember)
    {
      // rowMember starts as the raw code string and columnMember as "", and only these are
      // returned on the false paths.
      rowMember = _crossingCodes;
      columnMember = "";

      if (_crossingIds == null || _queryCrossingIdRequest == null)
      {
        return false;
      }

      if (_queryCrossingIdRequest.rowQueryChunk == null ||
        _queryCrossingIdRequest.rowQueryChunk.hierarchies == null ||
        _queryCrossingIdRequest.rowQueryChunk.hierarchies.Length < 1 ||
        _queryCrossingIdRequest.columnQueryChunk == null ||
        _queryCrossingIdRequest.columnQueryChunk.hierarchies == null ||
        _queryCrossingIdRequest.columnQueryChunk.hierarchies.Length < 1)
      {
        return false;
      }

      // Only the last hierarchy on each axis is used, which is the innermost pair the crossing was
      // built from. Its code is then matched against dimension type codes in
      // getMemberFromHierarchy.
      string rowHierarchyCode = _queryCrossingIdRequest.rowQueryChunk.hierarchies[_queryCrossingIdRequest.rowQueryChunk.hierarchies.Length - 1].code;
      string columnHierarchyCode = _queryCrossingIdRequest.columnQueryChunk.hierarchies[_queryCrossingIdRequest.columnQueryChunk.hierarchies.Length - 1].code;

      // ok found it get it's hierarchy:
      rowMember = getMemberFromHierarchy(rowHierarchyCode);
      columnMember = getMemberFromHierarchy(columnHierarchyCode);
;      return true;
    }

    /// <summary>
    /// Matches by dimension type code and returns the member code, the dynamic client code when the
    /// member is gone, or "" when no id has that dimension type.
    /// </summary>
    private string getMemberFromHierarchy(string hierarchyCode)
    {
      List<CrossingId> cidList = new List<CrossingId>(_crossingIds);
      cidList.Sort(_crossingIdComparer);

      for (int i = 0; i < cidList.Count; i++)
      {
        CrossingId cid = cidList[i];
        Hierarchy h = getHierarchyByDimensionType(_queryCrossingIdRequest, cid.dtId);

        if (h.dimensionTypeCode.CompareTo(hierarchyCode) == 0)
        {
          Member m = h.getMember(cid.mId);

          if (m == null)
          {
            return h.getDynamicClientMemberCode(cid.mId);
          }

          return m.Code;
        }
      }

      return "";
    }

    /*
     * Called when a crossing has been deserialized. 
     */
    public void convertFrequency(Query q) {
      if (q == null) {
        return;
      }

      if (_crossingDeprecated == null || _crossingDeprecated.Length <= 0) {
        Global.DebugMessage("ERROR: Frequency conversion for Crossing called *after* ID to code conversion.", Global.DebugMessageLevel.Error);
        return;
      }

      _crossingDeprecated = CrossingConvert.convertFrequency(_crossingDeprecated, q, _oldCrossingType);
    }
    public bool convertIdToCode(Query q) 
    {
      if (q == null) {
        return false;
      }

      if (_crossingDeprecated == null || _crossingDeprecated.Length <= 0) {
        Global.DebugMessage("ERROR: Id to code conversion for Crossing called with bad deprecated crossing.", Global.DebugMessageLevel.Error);
        return false;
      }

      // On failure _crossingDeprecated is kept, so the conversion can be retried.
      if (!CrossingConvert.convertIdToCode(_crossingDeprecated, q, _oldCrossingType, out _crossingCodes)) 
      {
        // Failed to convert!
        return false;
      }

      _crossingDeprecated = null;
      
      return true;
    }

    /// <summary>
    /// Orders by dimension type id only. The subtraction is fine for ids that are small and
    /// non-negative, but it could overflow for very large ids of opposite sign.
    /// </summary>
    private class CrossingIdComparer<T>: IComparer<T> where T : CrossingId {
      public int Compare(T a, T b) {
        int aDtId = a.dtId;
        int bDtId = b.dtId;
        return (aDtId - bDtId);
      }
    }

	}
}
