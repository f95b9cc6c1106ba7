/*
 * Declares a single refresh operation driven by a RefreshOptions object.
 */
#region Using Directives

using Com.Garretra.Quasator.OfficeIntegration.Model;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	interface RefreshInterface {
		void refresh(RefreshOptions refreshoptions);
	}
}
