using System;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Exposes the distinct property values of a query's navigable members as this hierarchy's
    /// children, and delegates the IMemberProperty members to the cube property hierarchy.
    /// </summary>
    public class QueryMemberPropertyHierarchy : HierarchyOverride, IMemberProperty
    {
        // Constructor(s)

        public QueryMemberPropertyHierarchy(MemberPropertyHierarchy cubeMemberPropertyHierarchy, QueryHierarchy qhSource, Cube cube, OverrideProviderInterface opi) : base(cubeMemberPropertyHierarchy)
        {
            _cubeMemberPropertyHierarchy = cubeMemberPropertyHierarchy;
            _qhSourceVersion = qhSource.version(true);
            _cube = cube;
            _opi = opi;
        }

        // IMemberProperty functions

        public Hierarchy serverHierarchy
        {
            get
            {
                // Every IMemberProperty member yields null when no cube property hierarchy was
                // given.
                if (_cubeMemberPropertyHierarchy == null)
                    return null;
                return _cubeMemberPropertyHierarchy.serverHierarchy;
            }
        }

        public Server.ODCS.PropertyDetails propertyDetails
        {
            get
            {
                if (_cubeMemberPropertyHierarchy == null)
                    return null;
                return _cubeMemberPropertyHierarchy.propertyDetails;
            }
        }

        public string memberPropertyName
        {
            get
            {
                if (_cubeMemberPropertyHierarchy == null)
                    return null;
                return _cubeMemberPropertyHierarchy.memberPropertyName;
            }
        }

        public Member getMemberPropertyValue(Member serverMember)
        {
            if (_cubeMemberPropertyHierarchy == null)
                return null;
            return _cubeMemberPropertyHierarchy.getMemberPropertyValue(serverMember);
        }

        // Override HierarchyOverride functions

        protected override void overrideMembers()
        {
            if (_qhSourceVersion == null)
                return;

            if (_cubeMemberPropertyHierarchy == null || _cubeMemberPropertyHierarchy.serverHierarchy == null)
                return;

            // A false result from update() ends the rebuild here and leaves the children set by an
            // earlier pass in place.
            if (!_qhSourceVersion.update())
                return;

            Server.ODCS.PropertyDetails pd = _cubeMemberPropertyHierarchy.propertyDetails;
            if (pd == null)
                return;

            QueryHierarchy qh = _qhSourceVersion.obj;
            if (qh == null)
                return;

            Member[] members = qh.getNavigableMembersFlat(_cube, _opi);
            if (members == null || members.Length == 0)
                return;

            int[] ids = members.Select(i => i.Id).ToArray<int>();
            Dictionary<int, string> memberPropertyValues = _cubeMemberPropertyHierarchy.serverHierarchy.getMemberPropertyValues(pd, ids, false);
            if (memberPropertyValues == null)
                return;

            // Next produce a distinct list of members.

            List<string> l = memberPropertyValues.Values.Distinct<string>().ToList<string>();

            // If we have less values than we need (the default case where some members don't have properties set)
            // we add the missing values and won't see the error "Value '_None' of property '[Measures].[senrec]' does not exist"

            if (memberPropertyValues.Keys.Count < ids.Count<int>())
            {
                // The dictionary holds one entry per member that has a value. For example, 5 ids
                // with 3 returned values means two members have none, so the none code is added
                // once.
                Global.DebugMessage("Not every member has a member property value for " + memberPropertyName + ", adding _None manually.", Global.DebugMessageLevel.Info);
                l.Add(Constants.FMSMemberPropertyNoneCode);
            }

            // Log the results for help in debugging.

            string sdebug = "Constructing QueryMemberPropertyHierarchy with the following members: ";
            // Every value, including the last, is followed by ", ".
            l.ForEach(i => { sdebug = sdebug + i + ", "; });
            Global.DebugMessage(sdebug, Global.DebugMessageLevel.Info);
            
            // Get the Member object that corresponds to the property values.

            List<Member> mlist = new List<Member>();
            foreach (string sid in l)
            {
                Member member = _cubeMemberPropertyHierarchy.getMember(sid);
                // One value with no matching Member abandons the whole rebuild before setChildren,
                // so a partial list is never applied.
                if (member == null)
                    return;
                mlist.Add(member);
            }
            
            // Build a new list of ids.

            List<int> finalIds = (from m in mlist select m.Id).ToList<int>();

            // Set the children to be the list of all member properties for the given members on the given hierarchy.

            setChildren(finalIds);
        }

        // Member variables

        private Version<QueryHierarchy> _qhSourceVersion;

        private MemberPropertyHierarchy _cubeMemberPropertyHierarchy;

        private Cube _cube;

        private OverrideProviderInterface _opi;

        public bool needsToBeRecreated
        {
            get
            {
                if (_qhSourceVersion == null)
                    return true;

                // A null source version always asks for recreation. While initialDirty is set it
                // never does. Otherwise it does once the version is no longer current.
                if (_qhSourceVersion.initialDirty)
                    return false;

                return !_qhSourceVersion.current;
            }
        }
    }
}
