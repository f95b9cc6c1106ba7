/*
 * Works out, for one hierarchy of a table's query, which member codes act as source and target
 * when output is accepted, based on the hierarchy's role. The constructor calls setMems at once,
 * so the arrays are filled from the table's query and cube at construction. Setting Hierarchy or
 * AcceptRole afterwards does not recompute them. For the Target and OnTable roles, source and
 * target share one array; for OffTable, they hold the read and write default members.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    class HierarchyAcceptOutput
   {
      private Table _table;
      private Hierarchy _hierarchy;
      private AcceptHierarchyRole _acceptRole;

      private string[] _sourceMems;
      private string[] _targetMems;

      public HierarchyAcceptOutput(Hierarchy h, AcceptHierarchyRole acceptRole, Table table)
      {
         _hierarchy = h;
         _acceptRole = acceptRole;
         _table = table;
         setMems();
      }

      public Hierarchy Hierarchy
      {
         get { return _hierarchy; }
         set { _hierarchy = value; }
      }

      internal AcceptHierarchyRole AcceptRole
      {
         get { return _acceptRole; }
         set { _acceptRole = value; }
      }

      public string[] SourceMems
      {
         get { return _sourceMems; }
         set { _sourceMems = value; }
      }

      public string[] TargetMems
      {
         get { return _targetMems; }
         set { _targetMems = value; }
      }

      /// <summary>
      /// Finds the query hierarchy by the hierarchy's dimensionTypeId and fills the arrays
      /// according to the role. A role other than the three handled leaves both arrays as they
      /// were, which is null when called from the constructor.
      /// </summary>
      private void setMems()
      {
         QueryHierarchy qh;
         Query query = _table.getQuery();
         Cube cube = _table.getCube();

         qh = query.getQueryHierarchy(_hierarchy.dimensionTypeId);

          if (_acceptRole == AcceptHierarchyRole.Target)
          {
             System.Collections.Generic.List<String> ls = new System.Collections.Generic.List<String>();
             Member[] mems = qh.getNavigableWriteableMembers(cube, query);
             // When no navigable writeable member exists, the write default member is used, so the
             // list always holds at least one code.
             if (mems == null || mems.Length < 1)
             {
                ls.Add(query.getWriteDefaultMember(_hierarchy.dimensionTypeId).Code);
             }
             else
             {
                foreach (Member m in mems)
                {
                   ls.Add(m.Code);
                }  //foreach
             }

             _sourceMems = ls.ToArray();
             // Both properties now refer to the same array, so changing an element through one is
             // visible through the other.
             _targetMems = _sourceMems;

          }  //if (_acceptRole == AcceptHierarchyRole.Target)
          else if (_acceptRole == AcceptHierarchyRole.OffTable)
          {
             _sourceMems = new string[]{query.getReadDefaultMember(_hierarchy.dimensionTypeId).Code};
             _targetMems = new string[]{ query.getWriteDefaultMember(_hierarchy.dimensionTypeId).Code };

          }  //else if (_acceptRole == AcceptHierarchyRole.OffTable)
          else if (_acceptRole == AcceptHierarchyRole.OnTable)
          {
             Member[] mems = qh.getNavigableMembersFlat(cube, query);
             // With no navigable members, the method returns early and leaves both arrays
             // untouched.
             if (mems == null || mems.Length == 0)
             {
                Global.DebugMessage("Empty members for hierarchy: " + _hierarchy.Code, Global.DebugMessageLevel.Info);
                return;
             }

             List<String> ls = new List<String>();
             foreach (Member m in mems)
             {
                // Only members whose isServer() returns true are kept, so the result can be an
                // empty array.
                if (m.isServer())
                   ls.Add(m.Code);
             }

             _sourceMems = ls.ToArray();
             _targetMems = _sourceMems;
          }  //else if (_acceptRole == AcceptHierarchyRole.OnTable)
      }
  }  //class HierarchyAcceptOutput
}
