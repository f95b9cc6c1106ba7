/*
 * Presents one member property (attribute) of a server hierarchy as a client-side hierarchy whose
 * members are the property's distinct values. The constructor builds dimension, hierarchy and
 * dimension-type descriptors whose codes and names join the server part and the attribute part
 * with a dot. When the relationships are refreshed, the value of each server member is fetched and
 * the distinct values are formatted for the locale. One member is created per value, and a map
 * from server member id to value member id is stored. getMemberPropertyValue uses that map, and
 * builds it on demand, to find the value member for a given server member.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Resources;
using System.Reflection;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
  public class MemberPropertyHierarchy :
    HierarchyReference, IMemberProperty
  {
    /// <summary>
    /// Translation resources, used to give each value member its virtual-child label.
    /// </summary>
    private ResourceManager _rmT;
    /// <summary>
    /// Maps a server member id to the id of the value member holding its property value. It stays
    /// null until a refresh produces at least one value member.
    /// </summary>
    private Dictionary<int, int> _dictMemberPropertyValueMemberIdByServerMemberId;
    private PropertyDetails _propertyDetails;
    private string _attributeName;
    private string _attributeCode;
    private string _attributeDescription;
    private Constants.PropertyTypes _attributeType;
    private int _offlineId;

    /// <summary>
    /// Lazily loaded localized labels shared by every instance. They are filled on the first get of
    /// the matching property.
    /// </summary>
    static private string _strNone = null;
    static private string _strAll = null;
    static private string _strNA = null;

    public Hierarchy serverHierarchy { get { return referencedHierarchy; } }
    public PropertyDetails propertyDetails
    {
      get
      {
        if (_propertyDetails == null)
        {
          // Looks for the first server property whose code compares equal to attributeCode. The
          // result is cached only when one is found; a null result is looked up again on the next
          // get.
          _propertyDetails =
            serverHierarchy.getMemberProperties()
            .FirstOrDefault(i => (i.code.CompareTo(attributeCode) == 0));
        }
        return _propertyDetails;
      }
    }

    public string memberPropertyName { get { return attributeName; } }

    public string attributeName
    {
      get { return _attributeName; }
      set { _attributeName = value; }
    }
    public string attributeCode
    {
      get { return _attributeCode; }
      set { _attributeCode = value; }
    }
    public string attributeDescription
    {
      get { return _attributeDescription; }
      set { _attributeDescription = value; }
    }

    public Constants.PropertyTypes attributeType { get { return _attributeType; } }

    public int offlineId
    {
      set { _offlineId = value; }
      get { return _offlineId; }
    }

    public static string strNone {
      get
      {
        if (_strNone == null)
        {
          ResourceManager myResources =
              new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate",
                                  Assembly.GetExecutingAssembly());
          // The fallback to "" means strNone is never null after its first get.
          _strNone = myResources.GetString("FMSMemberAttributeNone");
          if (_strNone == null)
            _strNone = ""; // this should, however, never happen!
        }
        return _strNone;
      }
    }
    public static string strAll {
      get
      {
        if (_strAll == null)
        {
          ResourceManager myResources =
              new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate",
                                  Assembly.GetExecutingAssembly());
          // Unlike strNone, there is no fallback here. If the resource is absent, the value stays
          // null and the lookup is repeated on the next get.
          _strAll = myResources.GetString("FMSMemberAttributeAll");
        }
        return _strAll;
      }
    }

    public static string strNA
    {
      get
      {
        if (_strNA == null)
        {
          ResourceManager myResources =
              new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate",
                                  Assembly.GetExecutingAssembly());
          _strNA = myResources.GetString("FMSMemberAttributeNA");
        }
        return _strNA;
      }
    }

    /// <summary>
    /// Raw property value that marks "no value". Value members with this code get the localized
    /// strNone text instead.
    /// </summary>
    public static string memberCodeNone { get { return Constants.FMSMemberPropertyNoneCode; } }

    /// <summary>
    /// Copies another instance by rebuilding from its settings. The source's client dimension id
    /// and its own Id become the new client dimension and hierarchy ids.
    /// </summary>
    public MemberPropertyHierarchy(MemberPropertyHierarchy cah)
      : this(cah.attributeCode, cah.attributeName, cah.attributeDescription,
             cah.serverHierarchy, cah.serverProvider, cah.offlineId, cah.dmHash,
             cah.dimensionTypeId, cah.attributeType, cah.dimensionDTO.ID, cah.Id)
    {
    }

    // clone for DimensionHierarchy
    public MemberPropertyHierarchy(string attributeCode, string attributeName,
                                   string attributeDescription,
             Hierarchy serverHierarchy, ServerProviderInterface serverProvider,
             int nId, Hashtable dmHash, int nDimensionTypeId,
             Constants.PropertyTypes attributeType,
             int clientHierarchyDimensionId, int clientHierarchyHierarchyId)
      : base(serverHierarchy)
    {
      _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate",
                                 this.GetType().Assembly);
      _attributeType = attributeType;
      this.offlineId = nId;
      this.attributeCode = attributeCode;
      this.attributeName = attributeName;
      this.attributeDescription = attributeDescription;
      this.dmHash = dmHash;
      // A missing name falls back to the code and a missing description falls back to the name.
      // Every composite name and description below therefore has both parts filled.
      string attrcode = attributeCode;

      string attrname;
      string attrdesc;
      resolveNameAndDescription(attrcode, attributeName, attributeDescription,
                                out attrname, out attrdesc);

      string dimcode = serverHierarchy.dimensionDTO.code;

      string dimname;
      string dimdesc;
      resolveNameAndDescription(dimcode,
                                serverHierarchy.dimensionDTO.name,
                                serverHierarchy.dimensionDTO.description,
                                out dimname, out dimdesc);
      dimensionDTO = new DimensionDTO();
      // For dimension code "ACC" and attribute code "TYPE", the composite code is "ACC.TYPE". The
      // hierarchy and dimension-type descriptors below follow the same pattern.
      dimensionDTO.code = dimcode + "." + attrcode;
      dimensionDTO.description = dimdesc + "." + attrdesc;
      dimensionDTO.ID = clientHierarchyDimensionId;
      dimensionDTO.name = dimname + "." + attrname;

      string hiercode = serverHierarchy.DTO.code;

      string hiername;
      string hierdesc;
      resolveNameAndDescription(hiercode,
                                serverHierarchy.DTO.name,
                                serverHierarchy.DTO.description,
                                out hiername, out hierdesc);
      DTO = new HierarchyDTO();
      DTO.code = hiercode + "." + attrcode;
      DTO.description = hierdesc + "." + attrdesc;
      DTO.ID = clientHierarchyHierarchyId;
      DTO.name = hiername + "." + attrname;

      // and finally

      string dimtypecode = serverHierarchy.dimensionTypeCode;

      string dimtypename;
      string dimtypedesc;
      resolveNameAndDescription(dimtypecode,
                                serverHierarchy.dimensionTypeName,
                                serverHierarchy.dimensionTypeDescription,
                                out dimtypename, out dimtypedesc);

      type = Hierarchy.HierarchyType.MemberProperty;
      dimensionTypeId = nDimensionTypeId;
      dimensionTypeCode = getDimensionTypeCode(dimtypecode, attrcode);
      dimensionTypeDescription = dimtypedesc + "." + attrdesc;
      dimensionTypeName = dimtypename + "." + attrname;
      dimensionTypeRole = Constants.DimTypeRole_MemberAttribute_Client;
      // Uses -1 as the as-of value. Each value member created later gets the same value.
      asof = -1L;
    }

    public Member getMemberPropertyValue(Member serverMember)
    {
      if (serverMember == null) { return null; };

      // The map is built on first use and is tried again on each call while it stays null.
      if (_dictMemberPropertyValueMemberIdByServerMemberId == null)
        refreshChildParentRelationships();
      if (_dictMemberPropertyValueMemberIdByServerMemberId == null)
        return null;

      if (serverMember.isClientCalculatedMember())
        return getMember(Constants.FMSMemberPropertyNACode);

      int nServerMemberId = serverMember.Id;
      // A virtual member is looked up through the id returned by getVCParentID.
      if (serverMember.isVirtual())
        nServerMemberId = serverMember.getVCParentID();

      int nMemberPropertyValueMemberId;
      if (!_dictMemberPropertyValueMemberIdByServerMemberId
           .TryGetValue(nServerMemberId, out nMemberPropertyValueMemberId))
        return null;

      // The looked-up id is 1-based, matching the ids assigned in
      // createMemberPropertyValueMembers.
      return getMember(nMemberPropertyValueMemberId);
    }

    // keep : have to keep them static, or they'll be frequent server hits
    public static string getDimensionTypeCode(
           string serverDimensionTypeCode, string propertyCode)
    { return serverDimensionTypeCode + "." + propertyCode; }

    #region inherited from HierarchyReferennce
    protected override void refreshReferencedChildParentRelationships()
    {
      try
      {
        // With no server hierarchy, the map stays null.
        if (serverHierarchy == null) return;

        Dictionary<int, string> propertyValues = getPropertyValues();

        // Distinct raw values, in the order of their first occurrence. Their list index determines
        // each value member's id.
        List<string> unformattedvalues =
          propertyValues.Values.Distinct().ToList();

        // The formatted list must match the raw list in length and order. If it does not,
        // createMemberPropertyValueMembers returns null and nothing is set.
        List<string> formattedvalues =
          PropertyFilterRule.getLocaleDependentStrings(unformattedvalues.ToArray(),
                                                         attributeType).ToList();

        Member[] memberPropertyValueMembers =
          createMemberPropertyValueMembers(unformattedvalues, formattedvalues);

        if (memberPropertyValueMembers == null ||
          memberPropertyValueMembers.Length == 0)
          return;

        // Every raw value is in the distinct list, so the First lookup by code always finds a
        // member. Raw values ["X","Y","X"] for server ids 10, 11 and 12 map to value ids 1, 2 and
        // 1.
        _dictMemberPropertyValueMemberIdByServerMemberId
          = propertyValues.ToDictionary(kvp => kvp.Key,
                                        kvp => memberPropertyValueMembers
                                               .First(mpvm => mpvm.Code.CompareTo(kvp.Value) == 0)
                                               .Id);

        updateMemberInformation(memberPropertyValueMembers.ToList());

        setChildren(memberPropertyValueMembers.Select(member => member.Id).ToList());
      }
      catch (Exception e)
      {
        // Any failure is traced instead of thrown, which leaves the earlier map and children in
        // place.
        Global.TraceException(e, String.Empty,
                              Global.DebugMessageLevel.Error);
      }
    }
    #endregion

    #region protected methods
    protected virtual Dictionary<int, string> getPropertyValues()
    {
      // Returns the raw property value of each server member, keyed by server member id. It is
      // virtual so that a derived class can supply values another way.
      return serverHierarchy.getMemberPropertyValues(propertyDetails);
    }
    #endregion

    #region private
    private void resolveNameAndDescription(string incode, string inname, string indescription,
                                         out string outname, out string outdescription)
    {
      outname = inname;
      // Treats null and empty strings alike. With code "REG", a null name and an empty
      // description, both outputs become "REG".
      if (outname == null || outname.Length <= 0)
        outname = incode;

      outdescription = indescription;
      if (outdescription == null || outdescription.Length <= 0)
        outdescription = outname;
    }

    private Member[] createMemberPropertyValueMembers(List<String> unformattedValues,
                                                      List<String> formattedValues)
    {
      if (unformattedValues == null ||
        formattedValues == null ||
          unformattedValues.Count <= 0 ||
          unformattedValues.Count != formattedValues.Count)
        return null;

      // Position i gets id i+1, so for three values the ids are 1, 2 and 3. The raw value becomes
      // the member code and the formatted value becomes its name and description.
      Member[] ret = new Member[unformattedValues.Count()];

      for (int i = 0; i < unformattedValues.Count(); ++i)
      {
        string code = unformattedValues[i];
        string orgvalue = formattedValues[i];

        string name = orgvalue;
        string desc = orgvalue;
        string filterdisplaystring = orgvalue;
        if (code.CompareTo(memberCodeNone) == 0)
        {
          // The none code is shown with the localized strNone text in place of its formatted form.
          name = strNone;
          desc = strNone;
          filterdisplaystring = strNone;
        }

        int tmpmembId = (i + 1);

        ret[i] = new Member("", serverProvider);
        ret[i].dmHash = dmHash;
        ret[i].dimensionDTO = dimensionDTO;
        ret[i].Id = tmpmembId;
        ret[i].asof = -1L;
        // Every value member gets the same virtual-child label from the translation resources.
        ret[i].vcString = _rmT.GetString("FMSVirtualChildString");
        ret[i].makeMemberPropertyValue("noowningquery");

        ret[i].DTO = new MemberDTO();
        ret[i].DTO.ID = tmpmembId;
        ret[i].DTO.code = code;
        ret[i].DTO.description = desc;
        ret[i].DTO.name = name;
      }
      return ret;
    }
    #endregion
  }
}
