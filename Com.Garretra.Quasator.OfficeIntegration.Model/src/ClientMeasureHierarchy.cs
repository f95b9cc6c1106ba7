/*
 * Builds a flat client-side hierarchy from a list of supplemental measure members, with all
 * metadata and ids copied from a server hierarchy. When the list is null or empty, a single error
 * placeholder member stands in, which the busted property reports. getChildParentInformation maps
 * each measure to a server member where one exists, taking its id and account flags, and otherwise
 * to a dynamic client id. refreshMembers fetches the current measure definitions from the
 * supplemental data provider and updates the held members in their existing order before
 * rebuilding the relationships. setSupplementalDataMeasureMembers replaces the list wholesale and
 * rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	public class ClientMeasureHierarchy : Hierarchy
	{
        /// <summary>
        /// Order matters: it decides the child ordinals in getChildParentInformation and is kept by
        /// refreshMembers.
        /// </summary>
        private SupplementalDataMeasureMember[] _measureMembers;
        private Hierarchy _serverHierarchy;

        private SupplementalDataProviderInterface _supplementalDataProviderInterface;

        /// <summary>
        /// True when there are no measure members at all or only the error placeholder, compared
        /// through Constants.ErrorMemberCode.
        /// </summary>
        public bool busted
        {
            get 
            {
                if (_measureMembers == null)
                {
                    return true;
                }
                if (_measureMembers.Length == 1 &&
                    _measureMembers[0].code.CompareTo(Constants.ErrorMemberCode) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike ClientDetailHierarchy, the dimension and hierarchy ids and asof are taken from
        /// serverHierarchy; the three clientHierarchy id arguments are not read.
        /// </summary>
        public ClientMeasureHierarchy(SupplementalDataProviderInterface supplementalDataProviderInterface,
                                      ServerProviderInterface serverProvider, System.Collections.Hashtable dmHash, int cubeId,
                                      Hierarchy serverHierarchy, SupplementalDataMeasureMember[] measureMembers,
                                      int clientHierarchyDimensionTypeId, 
                                      int clientHierarchyDimensionId,
                                      int clientHierarchyHierarchyId) : base("", serverProvider, cubeId)
        {
            this._serverHierarchy = serverHierarchy;
            this._measureMembers = measureMembers;
            this._supplementalDataProviderInterface = supplementalDataProviderInterface;
            string dimensionTypeCode = serverHierarchy.dimensionTypeCode;
            string dimensionCode = serverHierarchy.dimensionDTO.code;
            string hierarchyName = serverHierarchy.DTO.code;
            int dimensionId = serverHierarchy.dimensionDTO.ID;
            int hierarchyId = serverHierarchy.DTO.ID;
            int dimensionTypeRole = serverHierarchy.dimensionTypeRole;
            int dimensionTypeId = serverHierarchy.dimensionTypeId;
            this.asof = serverHierarchy.asof;
            dimensionDTO = new DimensionDTO();
            dimensionDTO.code = dimensionCode;
            dimensionDTO.description = dimensionCode;
            dimensionDTO.ID = dimensionId;
            dimensionDTO.name = dimensionCode;
            this.dimensionTypeCode = dimensionTypeCode;
            this.dimensionTypeDescription = dimensionTypeCode;
            this.dimensionTypeId = dimensionTypeId;
            this.dimensionTypeName = dimensionTypeCode;
            this.dimensionTypeRole = dimensionTypeRole;
            this.dmHash = dmHash;
            DTO = new HierarchyDTO();
            DTO.code = hierarchyName;
            DTO.description = hierarchyName;
            DTO.ID = hierarchyId;
            DTO.name = hierarchyName;
            this.leafMembers = null;
            type = HierarchyType.Server;
			// An empty array is replaced at once with the error placeholder, so busted reports
			// true for it.
			if (measureMembers.Length == 0)
            {
                SupplementalDataMeasureMember errorSDMeasureMember = new SupplementalDataMeasureMember(
                    Hierarchy.getErrorMember().Code,
                    null, null, SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average, SupplementalDataMeasureMember.EditRule_Never,
                    SupplementalDataMeasureMember.ValueType_Number, null, true);
                this._measureMembers = new[] {errorSDMeasureMember};
            }
		}

        /// <summary>
        /// Builds the same placeholder as the constructor: the error member's code, no name or
        /// description, Total and Average column operations, EditRule_Never and a number value
        /// type.
        /// </summary>
        internal static SupplementalDataMeasureMember getErrorSupplementalDataMeasureMember()
        {
            SupplementalDataMeasureMember errorSDMeasureMember = new SupplementalDataMeasureMember(
                Hierarchy.getErrorMember().Code,
                null, null, SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average, SupplementalDataMeasureMember.EditRule_Never,
                SupplementalDataMeasureMember.ValueType_Number, null, true);
            return errorSDMeasureMember;
        }

        protected override DimHierDetails[] getChildParentInformation()
        {
            // A null array left by a failed refresh also ends up here, so the built hierarchy
            // always has at least one member.
            if (_measureMembers.isNullOrEmpty())
            {
                SupplementalDataMeasureMember errorSDMeasureMember = ClientMeasureHierarchy.getErrorSupplementalDataMeasureMember();
                _measureMembers = new[] { errorSDMeasureMember };
                Global.DebugMessage("Measure members is null or empty in measure hierarchy, created error member placeholder.", Global.DebugMessageLevel.Dev);
            }
            int numMembers = _measureMembers.Length;

            DimHierDetails dhd = new DimHierDetails();
            dhd.asof = Constants.Instants.CurrentInstantLong;
            dhd.childOrdinals = new int[numMembers];
            dhd.isLeaf = new bool[numMembers];
            dhd.mbrCodes = new string[numMembers];
            dhd.mbrIds = new int[numMembers];
            dhd.mbrNames = new string[numMembers];
            dhd.mbrDescs = new string[numMembers];
            dhd.parentMbrIds = new int[numMembers];

            List<int> debitMemberIds = new List<int>();
            List<int> ignoreBalanceTypeMemberIds = new List<int>();
            List<int> statMemberIds = new List<int>();
            List<int> userReadableMemberIds = new List<int>();
            // The readable ids are copied from the whole server hierarchy, not filtered to the
            // measures listed here.
            userReadableMemberIds.AddRange(_serverHierarchy.getUserReadableMemberIds());

            for (int i = 0;
                i < numMembers;
                i++)
            {
                dhd.childOrdinals[i] = i;
                dhd.isLeaf[i] = true;
                dhd.mbrCodes[i] = _measureMembers[i].code;

                // A measure whose code exists in the server hierarchy takes that member's id;
                // otherwise the else branch assigns a dynamic client id.
                Member thisMember = _serverHierarchy.getMember(_measureMembers[i].code);
                if (thisMember != null)
                {
                    if (thisMember.isVirtual())
                    {
                        //setting the member code to the Supplemental member code -- removing the virtual framework member suffix so we can restore the formula.
                        if (_measureMembers[i].code.ToUpper().EndsWith(Constants.VirtualChild_Suffix.ToUpper()))
                        {
                            dhd.mbrCodes[i] = _measureMembers[i].code.Substring(0, _measureMembers[i].code.Length - Constants.VirtualChild_Suffix.Length);
                        }
                    }
                    dhd.mbrIds[i] = thisMember.Id;
                    // Debit and statistical lists are filled only for AccountMembers in an
                    // account-role server hierarchy.
                    if ((_serverHierarchy.dimensionTypeRole == Constants.DimTypeRole_Account) &&
                        (thisMember is AccountMember))
                    {
                        AccountMember acctMbr = (AccountMember)thisMember;
                        int acctMemId = acctMbr.Id;
                        if (acctMbr.balanceType.Equals(Query.balanceType.Debit))
                        {
                            debitMemberIds.Add(acctMemId);
                        }

                        if (acctMbr.statisticalBalance == true)
                        {
                            statMemberIds.Add(acctMemId);
                        }
                    }
                }
                else
                {
                    // The lookup uses dhd.mbrCodes[i], which here equals the measure code since no
                    // suffix was stripped.
                    int mbrId = _serverHierarchy.getDynamicClientMemberId(dhd.mbrCodes[i]);
                    dhd.mbrIds[i] = mbrId;
                    if (_serverHierarchy.dimensionTypeRole == Constants.DimTypeRole_Account)
                    {
                        // Measures with no server member are listed in ignoreBalanceTypeMemIds for
                        // account-role hierarchies.
                        ignoreBalanceTypeMemberIds.Add(mbrId);
                    }
                }
                
                dhd.mbrNames[i] = _measureMembers[i].name;
                dhd.mbrDescs[i] = _measureMembers[i].description;
                // Every measure is a top-level leaf with parent 0 and an ordinal equal to its
                // position.
                dhd.parentMbrIds[i] = 0; // that's why it's called supplemental DATA (dimension) hierarchy
            }

            dhd.debits = debitMemberIds.ToArray();
            dhd.ignoreBalanceTypeMemIds = ignoreBalanceTypeMemberIds.ToArray();
            dhd.statAcctMbrIds = statMemberIds.ToArray();
            dhd.userReadableMbrIds = userReadableMemberIds.ToArray();

            DimHierDetails[] hierarchyInfo = { dhd };
            return hierarchyInfo;
        }

        /// <summary>
        /// Any missing provider, table interface or cube ends the call early, leaving the members
        /// and relationships as they were.
        /// </summary>
        public void refreshMembers()
        {
            if (this._supplementalDataProviderInterface == null)
            {
                return;
            }
            SupplementalTableInterface supplementalTableInterface = this._supplementalDataProviderInterface.getSupplementalTableInterface();
            if (supplementalTableInterface == null)
            {
                return;
            }
            SupplementalTableCube cube = supplementalTableInterface.getSupplementalTableCube();
            if (cube == null)
            {
                return;
            }

            string memberDimensionTypeCode = this.dimensionTypeCode;
            int memberDimensionTypeRole = this.dimensionTypeRole;
            string memberDimensionCode = this.dimensionDTO.code;
            string memberHierarchyCode = this.Code;
            SupplementalDataHierarchy sdMemberHierarchy = new SupplementalDataHierarchy(memberDimensionTypeCode, memberDimensionTypeRole, memberDimensionCode, memberHierarchyCode);

            // The detail hierarchy descriptor comes from the cube's ClientDetailHierarchy, so the
            // provider is asked for measures valid for that detail dimension.
            ClientDetailHierarchy clientDetailHierarchy = cube.getDetailHierarchy();
            string detailDimensionTypeCode = clientDetailHierarchy.dimensionTypeCode;
            int detailDimensionTypeRole = clientDetailHierarchy.dimensionTypeRole;
            string detailDimensionCode = clientDetailHierarchy.dimensionDTO.code;
            string detailHierarchyCode = clientDetailHierarchy.Code;
            SupplementalDataHierarchy sdDetailHierarchy = new SupplementalDataHierarchy(detailDimensionTypeCode, detailDimensionTypeRole, detailDimensionCode, detailHierarchyCode);

            // Only a non-empty current list is refreshed; a null or empty list skips the fetch but
            // still gets rebuilt below.
            if (this._measureMembers != null && this._measureMembers.Length > 0)
            {
                SupplementalDataModelEnvironment sdModelEnv = supplementalTableInterface.getSupplementalDataModelEnvironment();
                SupplementalDataUserEnvironment sdUserEnv = supplementalTableInterface.getSupplementalDataUserEnvironment();
                
                SupplementalDataMeasureMember[] allSDMeasureMembers = null;

                try
                {
                    allSDMeasureMembers = this._supplementalDataProviderInterface.getMeasureDimensionMembers(sdModelEnv, sdMemberHierarchy, sdDetailHierarchy, sdUserEnv);
                    if (allSDMeasureMembers != null && allSDMeasureMembers.Length > 0)
                    {
                        // ToDictionary throws on duplicate codes, which the catch below turns into
                        // a null member list.
                        var measureMemberByCode = allSDMeasureMembers.ToDictionary(mem => mem.code, mem => mem);
                        var newMeasureMembersByOrder = new List<SupplementalDataMeasureMember>(_measureMembers.Length);
                        // The result follows the existing order and drops unmatched members. For
                        // current [A, B, C] and fetched {C, A}, the result is [A, C] unless B
                        // passes the getIsFM test below; A and C are the existing objects updated
                        // in place.
                        foreach (var oldMem in _measureMembers)
                        {
                            SupplementalDataMeasureMember newMem;
                            if (measureMemberByCode.TryGetValue(oldMem.code, out newMem))
                            {
                                oldMem.name = newMem.name;
                                oldMem.description = newMem.description;
                                oldMem.setValidation(newMem.validation);
                                newMeasureMembersByOrder.Add(oldMem);
                            }
                            else if (oldMem.getIsFM())
                            { //we keep the old translated name for FM measure members
                                Member fmMem = _serverHierarchy.getMember(oldMem.code);
                                if (fmMem != null)
                                {
                                    oldMem.name = fmMem.Name;
                                    oldMem.description = fmMem.Description;
                                    newMeasureMembersByOrder.Add(oldMem);
                                }
                            }
                        }
                        // Replaced only when the fetch returned something; a null or empty fetch
                        // leaves the current list unchanged.
                        _measureMembers = newMeasureMembersByOrder.ToArray();
                    }
                }
                catch (Exception)
                {
                    // A failed fetch clears the list, which getChildParentInformation then
                    // replaces with the error placeholder.
                    _measureMembers = null;
                }
            }

            this.refreshChildParentRelationships();
        }

        /// <summary>
        /// Returns the first held measure whose code compares equal to the member's code, or null
        /// when none does or the list is empty.
        /// </summary>
        public SupplementalDataMeasureMember getSupplementalDataMeasureMember(Member member)
        {
            if (_measureMembers == null || _measureMembers.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < _measureMembers.Length; i++)
            {
                if (_measureMembers[i].code.CompareTo(member.Code) == 0)
                {
                    return _measureMembers[i];
                }
            }

            return null;

        }
        /// <summary>
        /// Same search as the overload above, keyed directly by a code string.
        /// </summary>
        public SupplementalDataMeasureMember getSupplementalDataMeasureMember(String code)
        {
            if (_measureMembers == null || _measureMembers.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < _measureMembers.Length; i++)
            {
                if (_measureMembers[i].code.CompareTo(code) == 0)
                {
                    return _measureMembers[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the held array itself, which may be the error placeholder or null.
        /// </summary>
        public SupplementalDataMeasureMember[] getSupplementalDataMeasureMembers()
        {
            return _measureMembers;
        }
        /// <summary>
        /// Replaces the list and rebuilds the relationships at once, without going through the
        /// provider.
        /// </summary>
        internal void setSupplementalDataMeasureMembers(SupplementalDataMeasureMember[] measureMembers)
        {
            _measureMembers = measureMembers;
            this.refreshChildParentRelationships();
        }
    }
}
