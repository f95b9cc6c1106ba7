using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Class to manage FMExcelService Directives.  
	/// </summary>
	public class DirectiveManager
	{
		private ServerProviderInterface spInf;
		/// <summary>
		/// Static, so the actions loaded by the first manager are shared by all instances for the
		/// life of the process.
		/// </summary>
		private static CustomActionDTO[] actions = null;

		public DirectiveManager(ServerProviderInterface sp)
		{
			spInf = sp;
		}
		
		/// <summary>Gets the data directives.</summary>
		/// <returns>the registered custom actions, loaded once and then cached</returns>
		public object[] getDirectives()
		{
			// A null answer from the server leaves the cache empty, so the next call asks again.
			if (actions == null)
			{
				getRegisteredActionsRequest gdr = new getRegisteredActionsRequest();
				actions = spInf.getFMExcelService().getRegisteredActions(gdr);
			}

			return actions;
		}

		public static void Invoke(string url)
		{
			// Starts the default handler registered for the given URL.
			System.Diagnostics.Process.Start(url);
		}
	}
}
