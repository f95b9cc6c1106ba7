/*
 * Overlays client calculated members on a wrapped hierarchy, adding new members or replacing
 * existing ones at positions given relative to other members. overrideMembers fetches the enabled
 * calculated members for this dimension type, reverses the relative order of those placed before a
 * shared position member, and indexes the disabled ones by code. It then calls
 * addCalculatedMembers in passes: each pass inserts what it can and returns the members whose
 * position member is not yet present. Passes repeat while members remain and the last pass placed
 * at least one, so a member positioned relative to another calculated member is placed once that
 * one exists.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/**
	 * Dynamic hierarchy, overrides the regular hierarchy to replace members and add members if needed.
	 */
    public class ClientMetaDataHierarchy : HierarchyOverride
    {
        /// <summary>
        /// Supplies the calculated member definitions and the owner name stamped on every inserted
        /// member.
        /// </summary>
        private ClientCalculatedMemberInterface _ccmi;

        public ClientMetaDataHierarchy(Hierarchy h, ClientCalculatedMemberInterface ccmi) : base(h)
        {
            _ccmi = ccmi;
        }


        /// <summary>
        /// Members are dropped without being retried when they already exist as client calculated
        /// members, when a replacement targets a missing member, or when no usable id is found;
        /// only a missing position member or a failed insert puts them back on the returned list.
        /// </summary>
        private List<CalculatedMember> addCalculatedMembers(CalculatedMember[] cms, Dictionary<string, CalculatedMember> dictDisabledCalculatedMembersByCode)
        {
            //we return the unused calculated members, because we may have to add some more members later.
            List<CalculatedMember> unusedCMs = new List<CalculatedMember>();

            foreach (CalculatedMember cm in cms)
            {
                // This lookup covers members inserted earlier in the same pass or in earlier
                // passes.
                Member cmMember = getMember(cm.code);

                //alter for replace member
                if ((cmMember != null) && ((cm.replaceMember == false) || (cmMember.isClientCalculatedMember() == true)))
                {
                    // Existing members are skipped unless this is a replacement of a member that
                    // is not yet a client calculated member, which also keeps a later pass from
                    // inserting the same member twice.
                    continue;
                }

                bool positionAfter = cm.positionAfter;

                Member positionMember = getMember(cm.positionMemberCode);
                if (positionMember == null)
                {
                    // When the position member is missing, the chain of disabled calculated
                    // members is followed: each disabled member redirects to its own position code
                    // and before/after flag. For example, if X is to follow disabled D, and D was
                    // to follow Y, X is placed after Y.
                    string searchPositionAfterMemberCode = cm.positionMemberCode;
                    CalculatedMember searchPositionAfterMemberCM;
                    //search downwards to see if the to be positioned after member is disabled

                    while (dictDisabledCalculatedMembersByCode.TryGetValue(searchPositionAfterMemberCode, out searchPositionAfterMemberCM) == true)
                    {
                        // A null entry in the disabled dictionary ends the walk at the current
                        // code.
                        if (searchPositionAfterMemberCM != null)
                        {
                            searchPositionAfterMemberCode = searchPositionAfterMemberCM.positionMemberCode;
                            positionAfter = searchPositionAfterMemberCM.positionAfter;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The lookup is repeated only if the walk actually moved to another code.
                    if (searchPositionAfterMemberCode.CompareTo(cm.positionMemberCode) != 0)
                    {
                        positionMember = getMember(searchPositionAfterMemberCode);
                    }
                }

                if (positionMember == null)
                {
                    // The position member may appear in a later pass, so this member is returned
                    // for retry.
                    unusedCMs.Add(cm);
                    continue;
                }

                int memberId = 0;
                if (cm.replaceMember == true)
                {
                    if (cmMember == null)
                    {
                        continue;
                    }
                    // A replacement keeps the id of the member it replaces.
                    memberId = cmMember.Id;

                    bool hasChildren = this.hasChildren(cmMember);

                }
                else
                {
                    // A new member gets an id from the dynamic client id mapping for its code; an
                    // id of 0 skips the member below.
                    memberId = getDynamicClientMemberId(cm.code);
                }

                if (memberId == 0)
                {
                    continue;
                }

                MemberDTO tmpMemberDTO = new MemberDTO();
                tmpMemberDTO.code = cm.code;
                tmpMemberDTO.description = cm.description;
                tmpMemberDTO.ID = memberId;
                tmpMemberDTO.name = cm.name;

                DimensionDTO tmpDimDTO = new DimensionDTO();
                tmpDimDTO.code = dimensionDTO.code;
                tmpDimDTO.description = dimensionDTO.description;
                tmpDimDTO.ID = dimensionDTO.ID;
                tmpDimDTO.name = dimensionDTO.name;

                Member tmpModelMember;
                // In an account-role hierarchy a replacement copies the replaced AccountMember, so
                // its account settings carry over; a new account member starts with balance type
                // None.
                if (dimensionTypeRole == Constants.DimTypeRole_Account)
                {
                    if (cm.replaceMember == true && cmMember is AccountMember)
                    {
                        tmpModelMember = new AccountMember((AccountMember)cmMember);
                    }
                    else
                    {
                        tmpModelMember = new AccountMember("", serverProvider);
                        ((AccountMember)tmpModelMember).balanceType = Query.balanceType.None;
                    }
                }
                else
                {
                    tmpModelMember = new Member();
                }
                tmpModelMember.dimensionDTO = tmpDimDTO;
                tmpModelMember.dmHash = dmHash;
                bool isNegative = false;
                // The sign of memberId is carried separately: Id is set to the absolute value and
                // the sign restored after the other properties are set, so -12 ends as -12.
                if (memberId < 0)
                {
                    isNegative = true;
                }
                tmpModelMember.Id = Math.Abs(memberId);
                tmpModelMember.serverProvider = serverProvider;
                tmpModelMember.DTO = tmpMemberDTO;
                if (isNegative == true)
                {
                    tmpModelMember.Id = -1 * tmpModelMember.Id;
                }

                // Marks the member as client calculated, so a later pass skips it at the check
                // near the top of the loop.
                tmpModelMember.makeClientCalculatedMember(_ccmi.getOwnerName(), cm.replaceMember);

                // A failed insert or replace is returned for another pass rather than dropped.
                if (insertOrReplaceMember(positionMember, tmpModelMember, positionAfter, cm.replaceMember) == false)
                {
                    unusedCMs.Add(cm);
                    continue;
                }
            }
            return unusedCMs;
        }

        protected override void overrideMembers()
        {
            // Nothing is overridden when there is no calculated member source or it reports none
            // for this dimension type.
            if (_ccmi == null || _ccmi.hasCalculatedMembers(dimensionTypeId) == false)
            {
                return;
            }

            CalculatedMember[] cms = _ccmi.getEnabledCalculatedMembers(dimensionTypeId);
            if (cms == null || cms.Length == 0)
            {
                return;
            }

            // Collects, per position member code, the array indexes of members placed before that
            // member, and notes whether any code is shared.
            Dictionary<string, List<int>> calculatedMembersByPositionMemberCode = new Dictionary<string, List<int>>();
            bool calculatedMemberWithSamePositionMemberCode = false;

            for (int i = 0; i < cms.Length; i++)
            {
                CalculatedMember cm = cms[i];
                if (cm.positionAfter == false)
                {
                    if (!calculatedMembersByPositionMemberCode.ContainsKey(cm.positionMemberCode))
                    {
                        calculatedMembersByPositionMemberCode.Add(cm.positionMemberCode, new List<int>());
                    }
                    else
                    {
                        calculatedMemberWithSamePositionMemberCode = true;
                    }
                    calculatedMembersByPositionMemberCode[cm.positionMemberCode].Add(i);
                }
            }

            if (calculatedMemberWithSamePositionMemberCode)
            {
                foreach (List<int> ccmIndexList in calculatedMembersByPositionMemberCode.Values)
                {
                    if (ccmIndexList.Count > 1)
                    {
                        // Reverses each group with a shared code in place. For indexes [1, 4, 6]
                        // sharing one code, entries 1 and 6 swap and 4 stays, so the group is
                        // handed to addCalculatedMembers in reverse order.
                        for (int i = 0; i < ccmIndexList.Count / 2; i++)
                        {
                            int index = ccmIndexList[i];
                            int reverseIndex = ccmIndexList[ccmIndexList.Count - 1 - i];

                            CalculatedMember temp = cms[index];
                            cms[index] = cms[reverseIndex];
                            cms[reverseIndex] = temp;
                        }
                    }
                }
            }


            CalculatedMember[] cmsDisabled = _ccmi.getDisabledCalculatedMembers(dimensionTypeId);

            Dictionary<string, CalculatedMember> dictDisabledCalculatedMembersByCode = new Dictionary<string, CalculatedMember>();

            if (cmsDisabled != null && cmsDisabled.Length > 0)
            {
                // ToDictionary throws if two disabled members share a code.
                dictDisabledCalculatedMembersByCode = cmsDisabled.ToDictionary(cmDisabled => cmDisabled.code, cmDisabled => cmDisabled);
            }

            List<CalculatedMember> cmsList = cms.ToList();
            int lastCountUnusedCMs = -1;

            // Stops when every member is placed, or when a pass returns as many members as it was
            // given, meaning nothing more can be placed. For members [C, B] where C follows B and
            // B follows an existing A, pass one places B and returns [C], pass two places C, and
            // the loop ends.
            while ((cmsList.Count > 0) &&
                    (cmsList.Count != lastCountUnusedCMs))
            {//we loop until there are no used CMs, or until the new number of unused CMs is not the same as the last number of unused CMs.
                lastCountUnusedCMs = cmsList.Count;
                //this place incorporates the client calculated members that are not dynamic.
                cmsList = this.addCalculatedMembers(cmsList.ToArray(), dictDisabledCalculatedMembersByCode);
            }
        }
    }
}
