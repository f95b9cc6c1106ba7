/*
 * Member tracker variant that passes the member and display mode to the MemberTracker base and
 * also keeps its own settable reference to that member.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Runtime.CompilerServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
   class MemberTrackerAccept: MemberTracker
   {
      
      private Member _member;


      public Member Member
      {
         get { return _member; }
         set { _member = value; }
      }



      public MemberTrackerAccept(Member member, MetaDataEntity.DisplayMode mode)
         :base (member, mode)
      {
         _member = member;
      }
  }

  
}
