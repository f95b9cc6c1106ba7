/*
 * Builds a flat client-side hierarchy of the supplemental detail members that belong to one owner
 * member of a server hierarchy. The constructor copies type and code metadata from the server
 * hierarchy but takes its dimension and hierarchy ids from the caller. setDetailOwnerMemberCode
 * picks the owner and calls refreshMembers, which fetches detail members from the supplemental
 * data provider and then calls refreshChildParentRelationships. getChildParentInformation turns
 * _detailMembers into one DimHierDetails block, substituting a single translated placeholder when
 * nothing was fetched. Member ids and codes go through the server hierarchy's dynamic client id
 * mapping, so both directions of the lookup use the same table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ClientDetailHierarchy : Hierarchy
    {
        /// <summary>
        /// Source of the table interface and of the detail-member fetch; when null, refreshMembers
        /// does nothing.
        /// </summary>
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        private string _detailOwnerMemberCode;

        /// <summary>
        /// Holds either the fetched detail members or, after getChildParentInformation found none,
        /// a one-element array with the placeholder member.
        /// </summary>
        private SupplementalDataDetailMember[] _detailMembers;
        private Hashtable _htMemberToDetailMembers;

        /// <summary>
        /// Looks up the localized text shown as the placeholder member when no detail members
        /// exist.
        /// </summary>
        private ResourceManager _rmT;
        /// <summary>
        /// Set only by getChildParentInformation: false while the placeholder stands in, true when
        /// real detail members were found; it stays false until that method first runs.
        /// </summary>
        private bool _hasDetailMembers;

        /// <summary>
        /// Used to find the owner member, to assign client member ids and codes, and to read
        /// account balance flags.
        /// </summary>
        private Hierarchy _serverHierarchy;

        public string detailOwnerMemberCode
        {
            get { return _detailOwnerMemberCode; }
        }
        /// <summary>
        /// Resolves the current owner code against whichever hierarchy the caller passes, not
        /// against the stored server hierarchy.
        /// </summary>
        public Member getSourceDetailOwner(Hierarchy sourceDetailHierarchy)
        {
            return sourceDetailHierarchy.getMember(this.detailOwnerMemberCode);
        }

        /// <summary>
        /// Goes through getSupplementalDataDetailMembers, so callers get null rather than the
        /// placeholder member when no real detail members exist.
        /// </summary>
        public SupplementalDataDetailMember[] detailMembers
        {
            get
            {
                return getSupplementalDataDetailMembers();
            }
        }

        /// <summary>
        /// Names, codes and the dimension type come from serverHierarchy, while the dimension and
        /// hierarchy ids come from the clientHierarchy arguments; the
        /// clientHierarchyDimensionTypeId argument is not read.
        /// </summary>
        public ClientDetailHierarchy(SupplementalDataProviderInterface supplementalDataProviderInterface, ServerProviderInterface serverProvider, Hashtable dmHash, int cubeId, Hierarchy serverHierarchy, int clientHierarchyDimensionTypeId, int clientHierarchyDimensionId, int clientHierarchyHierarchyId) : base("", serverProvider, cubeId)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
            _htMemberToDetailMembers = new Hashtable();
            string dimensionTypeCode = serverHierarchy.dimensionTypeCode;
            string dimensionCode = serverHierarchy.dimensionDTO.code;
            string hierarchyName = serverHierarchy.DTO.code;
            int dimensionId = clientHierarchyDimensionId;
            int hierarchyId = clientHierarchyHierarchyId;
            int dimensionTypeRole = serverHierarchy.dimensionTypeRole;
            int dimensionTypeId = serverHierarchy.dimensionTypeId;
            // asof is fixed at -1 here instead of being copied from the server hierarchy.
            asof = -1;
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

            // Must be set before any member refresh, since getChildParentInformation and
            // getDynamicClientMemberCode read it.
            this._serverHierarchy = serverHierarchy;

            this.leafMembers = null;
            type = HierarchyType.Server;

        }

        /// <summary>
        /// Returns false and skips the refresh when nothing changes: both old and new codes are
        /// null or empty, or both are non-empty and equal. For example old "A" and new "" returns
        /// true and clears the detail members; old null and new "" returns false.
        /// </summary>
        public bool setDetailOwnerMemberCode(string detailOwnerMemberCode)
        {
            string oldDetailOwnerMemberCode = _detailOwnerMemberCode;
            string newDetailOwnerMemberCode = detailOwnerMemberCode;
            if ((newDetailOwnerMemberCode == null) || (newDetailOwnerMemberCode.CompareTo("") == 0))
            {
                if ((oldDetailOwnerMemberCode == null) || (oldDetailOwnerMemberCode.CompareTo("") == 0))
                {
                    return false;
                }
            }
            if ((newDetailOwnerMemberCode != null) && (newDetailOwnerMemberCode.CompareTo("") != 0) &&
                    (oldDetailOwnerMemberCode != null) && (oldDetailOwnerMemberCode.CompareTo("") != 0) && (newDetailOwnerMemberCode.CompareTo(oldDetailOwnerMemberCode) == 0))
            {
                return false;
            }
            // The field is stored before refreshMembers runs, because refreshMembers reads it to
            // decide whether to fetch.
            _detailOwnerMemberCode = newDetailOwnerMemberCode;
            this.refreshMembers();
            return true;
        }

        public void refreshMembers()
        {
            // These early returns leave both _detailMembers and the built relationships exactly as
            // they were.
            if (_supplementalDataProviderInterface == null)
            {
                return;
            }
            SupplementalTableInterface supplementalTableInterface = _supplementalDataProviderInterface.getSupplementalTableInterface();
            if (supplementalTableInterface == null)
            {
                return;
            }

            // The request describes this client hierarchy by its own type, role, dimension and
            // hierarchy codes, which the constructor copied from the server hierarchy.
            string memberDimensionTypeCode = this.dimensionTypeCode;
            int memberDimensionTypeRole = this.dimensionTypeRole;
            string memberDimensionCode = this.dimensionDTO.code;
            string memberHierarchyCode = this.Code;
            SupplementalDataHierarchy sdMemberHierarchy = new SupplementalDataHierarchy(memberDimensionTypeCode, memberDimensionTypeRole, memberDimensionCode, memberHierarchyCode);

            // A fetch happens only for a non-empty owner code; otherwise the members are cleared,
            // and the rebuild below then produces the placeholder.
            if ((_detailOwnerMemberCode != null) && (_detailOwnerMemberCode.CompareTo("") != 0))
            {
                SupplementalDataModelEnvironment sdModelEnv = supplementalTableInterface.getSupplementalDataModelEnvironment();
                SupplementalDataUserEnvironment sdUserEnv = supplementalTableInterface.getSupplementalDataUserEnvironment();
				SupplementalDataTuple[] slicerTuples = supplementalTableInterface.getProviderValidSlicerReadTuples();

                try
                {
                    // The owner code is passed through SupplementalUtils.stripVC before it goes to
                    // the provider, together with the table's valid slicer read tuples.
                    _detailMembers = _supplementalDataProviderInterface.getDetailDimensionMembers(sdModelEnv, sdMemberHierarchy, SupplementalUtils.stripVC(_detailOwnerMemberCode), slicerTuples, sdUserEnv);
                }
                catch(Exception )
                {
                    // Any provider failure is treated like an empty result, so the hierarchy falls
                    // back to the placeholder member instead of throwing.
                    _detailMembers = null;
                }
            }
            else
            {
                _detailMembers = null;
            }

            // Runs in both branches, so clearing the owner also rebuilds the hierarchy.
            this.refreshChildParentRelationships();
        }

        protected override DimHierDetails[] getChildParentInformation()
        {
            // The flag is recomputed on every build, so a later refresh that finds members sets it
            // back to true.
            _hasDetailMembers = true;
            if (_detailMembers == null || _detailMembers.Length == 0)
            {
                //Hmm, we didn't get any children...
                _hasDetailMembers = false;
                // The placeholder replaces _detailMembers itself, so
                // getSupplementalDataDetailMember can still find it by code.
                _detailMembers = new SupplementalDataDetailMember[1];
                SupplementalTableInterface supplementalTableInterface = null;
                if (_supplementalDataProviderInterface != null)
                {
                    supplementalTableInterface = _supplementalDataProviderInterface.getSupplementalTableInterface();
                }

                string noMemberString = "";

                // The text comes from one of two resource keys depending on the table interface's
                // isHCM; without a table interface the generic key is used.
                if ((supplementalTableInterface != null) && supplementalTableInterface.isHCM())//HCM
                {
                    noMemberString = _rmT.GetString("SupplementalTableNoDetailMembersHCM");
                }
                else //generic supplemental table
                {
                    noMemberString = _rmT.GetString("SupplementalTableNoDetailMembersGeneric");
                }

                string code = noMemberString;
                string name = noMemberString;
                string description = noMemberString;
                // The code, name and description all carry the same localized message.
                _detailMembers[0] = new SupplementalDataDetailMember(code, name, description, SupplementalDataDetailMember.MemberState_Default);

            }

            int numMembers = _detailMembers.Length;

            DimHierDetails dhd = new DimHierDetails();
            // Every member is stamped with the current instant, not with this hierarchy's asof.
            dhd.asof = Constants.Instants.CurrentInstantLong;
            dhd.childOrdinals = new int[numMembers];
            dhd.isLeaf = new bool[numMembers];
            dhd.mbrCodes = new string[numMembers];
            dhd.mbrIds = new int[numMembers];
            dhd.mbrNames = new string[numMembers];
            dhd.mbrDescs = new string[numMembers];
            dhd.parentMbrIds = new int[numMembers];

            #region Account
            // Balance type and statistical flag come from the owner member, and only when the
            // server hierarchy has the account role and the owner is an AccountMember.
            Member detailOwnerMember = _serverHierarchy.getMember(this.detailOwnerMemberCode);
            Query.balanceType balanceType = Query.balanceType.None;
            bool stat = false;
            bool isAccount = false;
            if ((detailOwnerMember != null) && (_serverHierarchy.dimensionTypeRole == Constants.DimTypeRole_Account) && (detailOwnerMember is AccountMember))
            {
                isAccount = true;
                AccountMember accountMember = (AccountMember)detailOwnerMember;
                balanceType = accountMember.balanceType;
                stat = accountMember.statisticalBalance;
            }

            // The capacity equals numMembers because at most every member can be added to each
            // list.
            List<int> debitMemberIds = new List<int>(numMembers);
            List<int> statMemberIds = new List<int>(numMembers);
            #endregion
            for (int j = 0; j < numMembers; j++)
            {
                dhd.childOrdinals[j] = j;
                dhd.isLeaf[j] = true;
                dhd.mbrCodes[j] = _detailMembers[j].code;

                // Ids come from the server hierarchy's dynamic mapping by code, so
                // getDynamicClientMemberCode below can turn them back into codes.
                int memberId = _serverHierarchy.getDynamicClientMemberId(dhd.mbrCodes[j]);
                dhd.mbrIds[j] = memberId;
                dhd.mbrNames[j] = _detailMembers[j].name;
                dhd.mbrDescs[j] = _detailMembers[j].description;
                // Every detail member is a top-level leaf with parent 0, and its ordinal equals
                // its array position.
                dhd.parentMbrIds[j] = 0; // that's why it's called supplemental DATA (dimension) hierarchy

                #region Account
                // Detail members inherit the owner's flags as a group: with 4 members and a Debit,
                // statistical owner, all 4 ids land in both debits and statAcctMbrIds, otherwise
                // in neither.
                if (isAccount == true)
                {
                    if (balanceType.Equals(Query.balanceType.Debit))
                    {
                        debitMemberIds.Add(memberId);
                    }
                    if (stat == true)
                    {
                        statMemberIds.Add(memberId);
                    }
                }
                #endregion

            }

            #region Account
            // Outside the account case both arrays are empty rather than null.
            dhd.debits = debitMemberIds.ToArray();
            dhd.statAcctMbrIds = statMemberIds.ToArray();
            #endregion

            DimHierDetails[] hierarchyInfo = { dhd };
            return hierarchyInfo;
        }

        /// <summary>
        /// Uses the server hierarchy's mapping so codes resolve from the same ids assigned in
        /// getChildParentInformation; the base lookup is used only when no server hierarchy is set.
        /// </summary>
        public override String getDynamicClientMemberCode(int clientMemberId)
        {
            if (_serverHierarchy != null)
            {
                return _serverHierarchy.getDynamicClientMemberCode(clientMemberId);
            }
            return base.getDynamicClientMemberCode(clientMemberId);
        }

        /// <summary>
        /// Matches a member by code against _detailMembers directly, so, unlike
        /// getSupplementalDataDetailMembers, it can return the placeholder; it returns null when
        /// the array is null or empty or when no code matches.
        /// </summary>
        public SupplementalDataDetailMember getSupplementalDataDetailMember(Member member)
        {
            if (_detailMembers == null || _detailMembers.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < _detailMembers.Length; i++)
            {
                if (_detailMembers[i].code.CompareTo(member.Code) == 0)
                {
                    return _detailMembers[i];
                }
            }

            return null;

        }

        /// <summary>
        /// Returns null while the placeholder is in place or before the first build, so callers see
        /// real detail members or nothing.
        /// </summary>
        public SupplementalDataDetailMember[] getSupplementalDataDetailMembers()
        {
            if (hasSupplementalDataDetailMembers() == false)
            {
                return null;
            }
            return _detailMembers;
        }

        public bool hasSupplementalDataDetailMembers()
        {
            return _hasDetailMembers;
        }
    }
}
