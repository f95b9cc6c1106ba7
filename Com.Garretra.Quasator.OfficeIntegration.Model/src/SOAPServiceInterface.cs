using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Description of SOAPServiceInterface.
	/// </summary>
	public interface SOAPServiceInterface
	{
		/// <summary>
		/// Hooks around a SOAP response, typed as plain object so implementers choose what to
		/// carry.
		/// </summary>
		object preSOAPResponse();
		void postSOAPResponse(Object o);
	}
}
