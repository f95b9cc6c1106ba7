using System;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// This class takes the place of id/member pair.  It remains synnonymous with table.getAutoAlloc...
    /// </summary>
    public class AllocHierarchyMember
    {
        private Hierarchy _hierarchy;
        private Member _member;
        private bool _memberSpecified;
        private bool _allowEdits;
        private GroupBox _memGroupBox;
        private bool _isTargetHierarhcy;
        private Query _query;
        internal ResourceManager _rmT;

        /// <summary>
        /// Return the Hierarchy from this Hierarchy
        /// </summary>
        public Hierarchy hierarchy
        {
            get
            {
                return _hierarchy;
            }
        }

        /// <summary>
        /// Return the specified Member for the Hierarchy
        /// </summary>
        public Member member
        {
            get
            {
                return (_member);
            }
            set
            {
                _member = value;
            }
        }

        /// <summary>
        /// Encapsulate whether a member is specified for the Hierarchy/Member
        /// </summary>
        public bool memberSpecified
        {
            get
            {
                return (_memberSpecified);
            }
            set
            {
                _memberSpecified = value;
            }
        }

        /// <summary>
        /// Encapsulate whether other users can enter their own data in this member
        /// </summary>
        public bool allowEdits
        {
            get
            {
                // The target hierarchy never allows edits, whatever is stored. The setter also
                // stores false for it.
                if (_isTargetHierarhcy)
                {
                    return false;
                }

                return (_allowEdits);
            }
            set
            {
                if (_isTargetHierarhcy)
                {
                    _allowEdits = false;
                }
                else
                {
                    _allowEdits = value;
                }
            }
        }
       
        /// <summary>
        /// The GroupBox that contains the information on this Hierarchy/Member
        /// </summary>
        public GroupBox memGroupBox
        {
            get
            {
                return (_memGroupBox);
            }
            set
            {
                _memGroupBox = value;
            }
        }

        /// <summary>
        /// Surface the query associated with the table
        /// </summary>
        public Query query
        {
            get
            {
                return _query;
            }
        }

        /// <summary>
        /// Return whether the allow Others checkbox being disabled.
        /// </summary>
        /// <returns></returns>
        public bool disableEditing()
        {
            // Follows the same rule as allowEdits: only the target hierarchy has the checkbox
            // disabled.
            if (_isTargetHierarhcy)
            {
                return true;
            }
                
            return false;
        }


        /// <summary>
        /// When we have an existing table, we want to initialize whether the member is specified..
        /// </summary>
        /// <param name="table"></param>
        public void resolveMemberSpecified(Table table)
        {
            // Null means the table holds no specified member for this dimension type, and the
            // current state is then left alone.
            DimTypeMemberCode dimTypeMemberCode = table.getAutoAllocSpecifiedMember(_hierarchy.dimensionTypeCode);
            if (dimTypeMemberCode != null)
            {
                _memberSpecified = true;
                // getMember can return null for a code this hierarchy lacks. getMemberString then
                // shows an empty path.
                _member = _hierarchy.getMember(dimTypeMemberCode.memberCode);
            }
        }

        /// <summary>
        /// The derived class SpreadsheetHierarchyMember goes against this contract 
        /// </summary>
        /// <param name="amp"></param>
        public virtual void checkMemberSpecifiedForPanel(AllocMemberPanel amp)
        {
            // Virtual so derived classes can decide differently. Here the panel resolves it.
            amp.resolveMemberSpecified();
        }
       
        /// <summary>
        /// Get the member string
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        private String getMemberDisplayString(Model.Cube cube, String dimTypeCode, String memberCode)
        {
            String displayText = "";
            if (cube != null)
            {
                // Looked up by dimension type code in the given cube. The result is an empty
                // string when the cube is null.
                Hierarchy hier = cube.getHierarchyByDimensionType(dimTypeCode); ;
                Member member = hier.getMember(memberCode);
                MetaDataEntity.DisplayMode displayMode = MetaDataEntity.DisplayMode.Name;
                QueryHierarchy qHier = query.getQueryHierarchy(hier.dimensionTypeId);
                if (qHier != null)
                {
                    displayMode = qHier.displayModeEnum;
                }
                displayText = member.getDisplayString(displayMode, null);
                    
            }
            return (displayText);
        }

        /// <summary>
        /// Return the member string displayed in the dgv
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        public virtual String getMemberString(Model.Cube cube)
        {
            // There are three outcomes. A specified member shows its display string, a specified
            // but null member shows an empty string, and an unspecified one shows the translated
            // SameAsTarget text.
            string memPath = "";
            // Update the member path
            if (memberSpecified)
            {
                if (member != null)
                {
                    memPath = this.getMemberDisplayString(cube, hierarchy.dimensionTypeCode, member.Code);
                }
            }
            else
            {
                memPath =  _rmT.GetString("SameAsTarget");
            }

            return (memPath);
        }

        /// <summary>
        /// Update the table.AutoAllocConfig.SpecifiedMembers
        /// </summary>
        /// <param name="table"></param>
        public virtual void updateTableMembersSpecified(Table table)
        {
            if (memberSpecified && member != null)
            {
                // Only explicit members are written; 'same as target' adds nothing. This appends,
                // so entries already in the list remain.
                DimTypeMemberCode dimTypeMemberCode = new DimTypeMemberCode(hierarchy.dimensionTypeCode, member.Code);
                table.automaticAllocation.specifiedMembers.Add(dimTypeMemberCode);
            }
        }

        /// <summary>
        /// Reset the current state for the specified cube.
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        public virtual bool reset(Model.Cube cube)
        {
            // Returns true when the hierarchy is put back to 'same as target' with edits off. A
            // null cube always takes this path.
            if (cube == null || !memberSpecified)
            {
                _memberSpecified = false;
                _allowEdits = false;
                return (true);
            }

            // Hierarchies are matched across cubes by dimension type role, not by dimension type
            // code.
            int dimTypeRole = hierarchy.dimensionTypeRole;
            Hierarchy hier = cube.getHierarchyByDimensionTypeRole(dimTypeRole);
            if (hier == null)
            {
                _memberSpecified = false;
                _allowEdits = false;
                return (true);
            }

            // does the cube have hte existing member
            Member mem = (member == null) ? null : hier.getMember(member.Code);
            if (mem == null)
            {// we need to reset this hierarchy
                _memberSpecified = false;
                _allowEdits = false;
                return (true);
            }
            else
            {
                // Swaps in the new cube's member instance. Only this path keeps allowEdits, and it
                // returns false because nothing was reset.
                _member = mem;
                _memberSpecified = true;
                return (false);
            }
        }

        /// <summary>
        /// The construcor which sets the table and current hierarchy/member pair.  
        /// The allow others flags from the table are resolved agains the hierarchies
        /// </summary>
        /// <param name="table"></param>
        /// <param name="hierarchy"></param>
        /// <param name="member"></param>
        /// <param name="isTargetHierarchy"></param>
        public AllocHierarchyMember(Table table, Hierarchy hierarchy, Member member, bool isTargetHierarchy)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", GetType().Assembly);
            _hierarchy = hierarchy;
            _member = member;
            // Clears both flags before the table is read. The editable list and
            // resolveMemberSpecified below then apply what the table holds. _query is not set yet,
            // and reset(null) does not need it.
            reset(null);

            _memGroupBox = null;
            _isTargetHierarhcy = isTargetHierarchy;
            _query = table.getQuery();

            // Need to adjust allow and budget flags to the cube.
            
            // Check whether and budgeting and allow others allowed
            bool foundIt = false;
            if (table.automaticAllocation.editableDimTypeCodes != null)
            {
                foreach (DimTypeCodeXml dimTypeXml in table.automaticAllocation.editableDimTypeCodes)
                {
                    // A CompareTo result of 0 marks this dimension type as editable by others.
                    if (dimTypeXml.dimTypeCode.CompareTo(this.hierarchy.dimensionTypeCode) == 0)
                    {
                        foundIt = true;
                        break;
                    }
                }
                if (foundIt)
                {
                    // Stored even for the target hierarchy, but the allowEdits getter still
                    // reports false for it.
                    _allowEdits = true;
                }
            }
            resolveMemberSpecified(table);
        }
    }
}
