/*
 * Builds a client-side, one-level hierarchy whose members are the values that one property takes
 * across the members of a server hierarchy. The constructor derives codes and negative IDs from
 * the server hierarchy and the property id, and loads no data. refreshChildParentRelationships
 * then fetches the property values from the web service, keeps only the values used by members
 * present in the server hierarchy, and records which value each server member has.
 * populatePropertyValues turns each value into a Member whose id is its position plus one, under
 * root id 0, so these ids match the numbers stored in _memberIdAttributeValueIndex.
 */
using System;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Resources;
using System.Reflection;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ClientAttributeHierarchy : Hierarchy
    {
        /// <summary>
        /// Supplies the as-of, dimension type id and id for the value request, and its getMember
        /// decides which returned member ids count.
        /// </summary>
        private Hierarchy _serverHierarchy;
        private string _attributeName;

        /// <summary>
        /// Loaded from the Translate resource set of this assembly; it supplies the virtual-child
        /// string given to each generated member.
        /// </summary>
        private ResourceManager _rmT;

        /// <summary>
        /// Property id sent in the value request; its negation is also the ID of both DTOs and the
        /// dimensionTypeRole.
        /// </summary>
        private int _nId;

        /// <summary>
        /// Position i holds the value of generated member id i+1; it can end with strNone when some
        /// members have no value, and it stays null until a refresh runs.
        /// </summary>
        public string[] _attributeValues;

        /// <summary>
        /// Key is a server member id and value is the 1-based id of the generated value member it
        /// belongs to; it is replaced on each refresh.
        /// </summary>
        public Hashtable _memberIdAttributeValueIndex;
        public Hierarchy serverHierarchy
        {
            get { return _serverHierarchy; }
            set { this._serverHierarchy = value; }
        }

        public string attributeName
        {
            get { return _attributeName; }
            set { this._attributeName = value; }
        }

        /// <summary>
        /// Read once from the resources and cached, with a fallback to "" so the property never
        /// returns null; it is the only value when the property has none, and the label for members
        /// without a value.
        /// </summary>
        private static string _strNone = null;
        public static string strNone
        {
            get
            {
                if (_strNone == null)
                {
                    ResourceManager rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", Assembly.GetExecutingAssembly());
                    _strNone = rm.GetString("FMSMemberAttributeNone");
                    if (_strNone == null) _strNone = "";
                }
                return _strNone;
            }

        }

        /// <summary>
        /// Read from the resources on first access and cached in the static field for every
        /// instance.
        /// </summary>
        private static string _strAll = null;
        public static string strAll
        {
            get
            {
                if (_strAll == null)
                {
                    ResourceManager rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", Assembly.GetExecutingAssembly());
                    _strAll = rm.GetString("FMSMemberAttributeAll");
                }
                return _strAll;
            }

        }

        /// <summary>
        /// Read from the resources on first access and cached in the static field like the other
        /// two labels.
        /// </summary>
        private static string _strNA = null;
        public static string strNA
        {
            get
            {
                if (_strNA == null)
                {
                    ResourceManager rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", Assembly.GetExecutingAssembly());
                    _strNA = rm.GetString("FMSMemberAttributeNA");
                }
                return _strNA;
            }

        }

        /// <summary>
        /// For server dimension code "ACCT", attributeName "Region" and nId 7, the code, name and
        /// description of both DTOs become "ACCT.Region" and both IDs become -7. dmHash is stored
        /// as the same reference, not copied.
        /// </summary>
        public ClientAttributeHierarchy(string attributeName, Hierarchy serverHierarchy, ServerProviderInterface serverProvider, int nId, Hashtable dmHash, int nDimensionTypeId)
            : base("", serverProvider, serverHierarchy.Id)
        {

            this._rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);

            // serverHierarchy must not be null, because both the base call and this line read from
            // it.
            string s = serverHierarchy.dimensionDTO.code + "." + attributeName;

            this._nId = nId;
            this.serverHierarchy = serverHierarchy;
            this.attributeName = attributeName;
            this.dmHash = dmHash;

            this.dimensionDTO = new DimensionDTO();
            this.dimensionDTO.code = s;
            this.dimensionDTO.description = s;
            this.dimensionDTO.ID = -1 * nId;
            this.dimensionDTO.name = s;
            this.DTO = new HierarchyDTO();
            this.DTO.code = s;
            this.DTO.description = s;
            this.DTO.ID = -1 * nId;
            this.DTO.name = s;

            // refreshChildParentRelationships rebuilds members only when this type is set.
            this.type = HierarchyType.ClientAttribute;
            this.dimensionTypeId = nDimensionTypeId;
            this.dimensionTypeCode = serverHierarchy.dimensionTypeCode + "." + attributeName;
            this.dimensionTypeRole = -1 * nId;
            this.asof = -1L;
        }

        /// <summary>
        /// Rebuilds the value members and then clears allowBatch. Any exception, such as a web
        /// service failure or a duplicate member id in Hashtable.Add, is traced and not rethrown.
        /// In that case allowBatch keeps its old value and the fields may be partly rebuilt.
        /// </summary>
        protected override void refreshChildParentRelationships()
        {
            try
            {
                if (type == HierarchyType.ClientAttribute)
                {
                    refreshAttributeChildParentRelationships();
                    this.allowBatch = false;
                }
            }
            catch (Exception exp)
            {
                Global.TraceException(exp, string.Empty, Global.DebugMessageLevel.Error);
            }
        }

        private void lookupPropertyValues()
        {
            // One request for this property over the server hierarchy; only response[0] is read.
            HierarchyMemberPropertyValueRequest propReq = new HierarchyMemberPropertyValueRequest();

            ODCSWebService odcs = serverProvider.getODCS();

            propReq.asof = serverHierarchy.asof;
            propReq.dimTypeId = serverHierarchy.dimensionTypeId;
            propReq.hierarchyId = serverHierarchy.Id;
            propReq.propertyId = _nId;

            HierarchyMemberPropertyValueResponse[] response =
                odcs.getHierarchyMemberPropertyValues(new HierarchyMemberPropertyValueRequest[] { propReq },
                                                                                                serverProvider.getLocaleids(),
                                                                                                serverProvider.getSecurityDTO());
            // k stays null when the response array is empty.
            String[] k = null;
            Hashtable map = new Hashtable();
            bool bHasNA = false;
            ArrayList naList = new ArrayList();
            if (response.Length > 0)
            {
                if (response[0].propertyValues.Length > 0)
                {
                    // unused[i] stays true until a member present in the server hierarchy is found
                    // that references value i.
                    bool[] unused = new bool[response[0].propertyValues.Length];
                    for (int i = 0; i < response[0].propertyValues.Length; i++)
                        unused[i] = true;
                    // Stays true until a member with index -1 (no value) is found that exists in
                    // the server hierarchy.
                    bool isDefaultPropertyFound = true;

                    int numberOfMembers = 0;

                    for (int i = 0; i < response[0].memberIds.Length; i++)
                    {
                        // Once every value is used and a present no-value member has been seen,
                        // later members cannot change the outcome, so the scan stops.
                        if (numberOfMembers == response[0].propertyValues.Length && !isDefaultPropertyFound)
                            break;
                        int index = response[0].indexes[i];
                        if (index >= 0 && index < response[0].propertyValues.Length)
                        {
                            // Only the first present member per value is counted, so
                            // numberOfMembers never exceeds the value count.
                            if (!unused[index]) continue;
                            // Members missing from the server hierarchy do not keep a value.
                            if (serverHierarchy.getMember(response[0].memberIds[i]) != null)
                            {
                                unused[index] = false;
                                numberOfMembers++;
                            }
                        }
                        else if (index == -1)
                        {
                            if (!isDefaultPropertyFound) continue;
                            if (serverHierarchy.getMember(response[0].memberIds[i]) != null)
                                isDefaultPropertyFound = false;
                        }
                    }
                    // Example: values ["A","B","C"], members 10, 11, 12 with indexes 0, 2, -1, all
                    // present. Value B is unused, so values become ["A","C"], newMap becomes
                    // [0,0,1] and indexes become [0,1,-1].
                    if (numberOfMembers < response[0].propertyValues.Length || isDefaultPropertyFound)
                    {
                        string[] newPropertyValues = new string[numberOfMembers];
                        // Maps each old index to its position after compaction; unused values map
                        // to 0.
                        int[] newMap = new int[response[0].propertyValues.Length];
                        int index = 0;
                        for (int i = 0; i < response[0].propertyValues.Length; i++)
                            if (unused[i])
                                newMap[i] = 0;
                            else
                            {
                                newPropertyValues[index] = response[0].propertyValues[i];
                                newMap[i] = index;
                                index++;
                            }
                        response[0].propertyValues = newPropertyValues;

                        // Index -1 becomes 0 only when no present member lacks a value. Otherwise
                        // it stays -1 for the no-value handling below.
                        for (int i = 0; i < response[0].memberIds.Length; i++)
                        {
                            int currentIndex = response[0].indexes[i];
                            if (currentIndex >= 0 && currentIndex < newMap.Length)
                                response[0].indexes[i] = newMap[currentIndex];
                            else if (currentIndex == -1)
                                if (isDefaultPropertyFound)
                                    response[0].indexes[i] = 0;
                        }
                    }

                    k = new string[response[0].propertyValues.Length];
                    response[0].propertyValues.CopyTo(k, 0);

                    for (int i = 0; i < response[0].memberIds.Length; i++)
                    {
                        // Adding 1 turns a 0-based index into the generated member id, so index -1
                        // stores 0 until it is overwritten below. Hashtable.Add throws on a
                        // repeated member id.
                        map.Add(response[0].memberIds[i], (response[0].indexes[i] + 1));
                        if (response[0].indexes[i] == -1)
                        {
                            bHasNA = true;
                            naList.Add(response[0].memberIds[i]);
                        }
                    }
                }
                else
                {
                    // With no property values, strNone is the single value and no member is
                    // mapped.
                    k = new string[] { strNone };
                    map = new Hashtable();
                }
            }

            _attributeValues = k;
            if (bHasNA)
            {
                // A value equal to strNone, ignoring case, is reused. Otherwise strNone is
                // appended: ["A","C"] with member 12 lacking a value becomes ["A","C",strNone],
                // and map[12] = 3.
                int nNAIndex = -1;
                for (int i = 0; i < _attributeValues.Length; i++)
                {
                    string s = _attributeValues[i];
                    if (s != null && s.Length > 0)
                    {
                        if (s.ToLower().CompareTo(strNone.ToLower()) == 0)
                        {
                            nNAIndex = i;
                            break;
                        }
                    }
                }
                if (nNAIndex == -1)
                {
                    string[] oldClientAttributeMemberValues = _attributeValues;
                    string[] newClientAttributeMemberValues =
                        new string[oldClientAttributeMemberValues.Length + 1];
                    oldClientAttributeMemberValues.CopyTo(newClientAttributeMemberValues, 0);
                    newClientAttributeMemberValues[oldClientAttributeMemberValues.Length] =
                                                                         strNone;

                    _attributeValues = newClientAttributeMemberValues;
                    nNAIndex = oldClientAttributeMemberValues.Length;
                }

                // Replaces the 0 stored earlier for each no-value member with the id of the
                // strNone member.
                foreach (int mid in naList)
                    map[mid] = nNAIndex + 1;
            }

            _memberIdAttributeValueIndex = map;

            populatePropertyValues();
        }

        /// <summary>
        /// Creates one Member per value, all children of root id 0, with ids 1..n in value order.
        /// </summary>
        private void populatePropertyValues()
        {
            _childParentDTOs = new ChildParentDTO[_attributeValues.Length];

            _childParentMembers = new Member[_attributeValues.Length];

            // Empties the root's child list so that members from a previous refresh are not kept
            // under root 0 next to the new ones.
            if (midHash.Contains(0))
            {
                Hierarchy.MemberTree tree = (Hierarchy.MemberTree)midHash[0];
                if (tree != null)
                    tree.children = new ArrayList();
            }
            for (int index = 0; index < _attributeValues.Length; index++)
            {
                string s = _attributeValues[index];

                // Same index+1 scheme as the values in _memberIdAttributeValueIndex.
                int memid = index + 1;

                _childParentDTOs[index] = new ChildParentDTO();
                _childParentDTOs[index].childMemberID = memid;
                _childParentDTOs[index].childNumber = index;
                _childParentDTOs[index].parentMemberID = 0;

                _childParentMembers[index] = new Member("", serverProvider);
                Member m = _childParentMembers[index];
                m.dmHash = dmHash;
                m.dimensionDTO = this.dimensionDTO;
                m.Id = memid;
                m.asof = -1L;
                m.vcString = _rmT.GetString("FMSVirtualChildString");
                m.makeClientAttributeFilterMember("noowningquery");

                MemberDTO member = new MemberDTO();
                member.ID = memid;
                member.code = s;
                member.description = s;
                member.name = s;
                m.DTO = member;

                // The first member with a given code wins, so a repeated value string does not
                // replace the earlier entry.
                if (mcodeHash != null)
                    if (!mcodeHash.Contains(m.Code))
                        mcodeHash.Add(m.Code, m);

                if (midHash != null)
                {
                    Hierarchy.MemberTree tree;
                    // An existing node for this id is reused and only its member is replaced, so a
                    // refresh updates nodes in place.
                    if (!midHash.Contains(m.Id))
                    {
                        tree = new Hierarchy.MemberTree();
                        tree.children = new ArrayList();
                        midHash.Add(m.Id, tree);
                    }
                    else
                        tree = (Hierarchy.MemberTree)midHash[m.Id];
                    tree.m = m;

                    Hierarchy.MemberTree parentTree;

                    // parentMemberID is always 0; the root node is created the first time it is
                    // needed.
                    if (!midHash.Contains(_childParentDTOs[index].parentMemberID))
                    {
                        parentTree = new Hierarchy.MemberTree();
                        parentTree.children = new ArrayList();
                        midHash.Add(_childParentDTOs[index].parentMemberID, parentTree);
                    }
                    else
                        parentTree = (Hierarchy.MemberTree)midHash[_childParentDTOs[index].parentMemberID];

                    parentTree.children.Add(tree);
                    tree.parent = parentTree;

                }
            }
        }

        /// <summary>
        /// Without a server hierarchy there is nothing to query, and the existing members are left
        /// unchanged.
        /// </summary>
        private void refreshAttributeChildParentRelationships()
        {
            if (serverHierarchy == null)
                return;
            lookupPropertyValues();
        }
    }
}
