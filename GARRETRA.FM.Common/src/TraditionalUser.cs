using Microsoft.Office.Core;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// A user working through the menus: the command is the one the clicked button carries, and a
	/// logon reuses the session's logon information or asks with the dialog.
	/// </summary>
	public class TraditionalUser : ApplicationUser
	{
		private readonly CommandIDs _request;

		public TraditionalUser(CommandBarButton sender)
		{
			_request = (CommandIDs)sender.Parameter;
		}

		public override CommandIDs getCommandId()
		{
			return _request;
		}

		public override LogonUser getLogonUser()
		{
			return new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthExistingInfo, LogonUser.AuthenticationType.AuthDialog });
		}
	}
}
