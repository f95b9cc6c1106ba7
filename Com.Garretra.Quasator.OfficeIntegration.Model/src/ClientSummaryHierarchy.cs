/*
 * Presents a referenced server hierarchy as a summary hierarchy that holds a single "All" member.
 * The constructor copies the referenced hierarchy's metadata with ".Summary" appended to every
 * code, name and description, while the dimension type, dimension and hierarchy ids come from the
 * caller. refreshReferencedChildParentRelationships replaces the members with one top-level member
 * coded by allMemberCode.
 */
using System.Collections.Generic;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class ClientSummaryHierarchy : HierarchyReference
    {
        /// <summary>
        /// Code of the only member this hierarchy ever holds.
        /// </summary>
        public const string allMemberCode = "_All";

        /// <summary>
        /// The wrapped hierarchy passed to the constructor, seen here through HierarchyReference.
        /// </summary>
        public Hierarchy serverHierarchy
        {
            get { return referencedHierarchy; }
        }

        /// <summary>
        /// The dimension type role and asof are copied unchanged, and the type is set to
        /// ClientSummary.
        /// </summary>
        public ClientSummaryHierarchy(Hierarchy h, int dimensionTypeId, int dimensionId, int hierarchyId) : base(h)
        {
            string postfix = ".Summary";
            this.dimensionDTO = new DimensionDTO();
            this.dimensionDTO.code = h.dimensionDTO.code + postfix;
            this.dimensionDTO.description = h.dimensionDTO.description + postfix;
            this.dimensionDTO.ID = dimensionId;
            this.dimensionDTO.name = h.dimensionDTO.name + postfix;
            
            this.DTO = new BaseEntityDTO();
            this.DTO.code = h.DTO.code + postfix;//this hierarchy of cached member info uses the name as the key
            this.DTO.description = h.DTO.description + postfix;
            this.DTO.ID = hierarchyId;
            this.DTO.name = h.DTO.name + postfix;

            this.serverProvider = h.serverProvider;
            this.dmHash = h.dmHash;
            this.type = HierarchyType.ClientSummary;

            this.dimensionTypeId = dimensionTypeId;
            this.dimensionTypeRole = h.dimensionTypeRole;
            this.dimensionTypeCode = h.dimensionTypeCode + postfix;
            this.dimensionTypeName = h.dimensionTypeName + postfix;
            this.dimensionTypeDescription = h.dimensionTypeDescription + postfix;
            this.asof = h.asof;
        }

        protected override void refreshReferencedChildParentRelationships()
        {
            // The member carries this summary dimension, not the referenced one, and an empty
            // vcString.
            Member allMember = new Member("", serverProvider);
            allMember.dmHash = dmHash;
            allMember.dimensionDTO = this.dimensionDTO;
            // A fixed id, also copied into the member's DTO, so the member always has the same id
            // across refreshes.
            allMember.Id = 270000;
            allMember.asof = Constants.Instants.CurrentInstantLong;
            allMember.vcString = "";
            MemberDTO tmpDTO = new MemberDTO();
            string summaryAllName = "All";
            tmpDTO.ID = allMember.Id;
            tmpDTO.code = ClientSummaryHierarchy.allMemberCode;
            tmpDTO.description = summaryAllName;
            tmpDTO.name = summaryAllName;
            allMember.DTO = tmpDTO;
            List<Member> newMemberList = new List<Member>();
            newMemberList.Add(allMember);
            // The member information is updated first, so the id passed to setChildren already
            // refers to a known member.
            this.updateMemberInformation(newMemberList);

            List<int> topMemberIdList = new List<int>();
            topMemberIdList.Add(allMember.Id);
            // The single member is the only top-level child; no other members of the referenced
            // hierarchy are listed.
            this.setChildren(topMemberIdList);
        }

    }
}
