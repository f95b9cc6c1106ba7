namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for UnrefreshInterface.
	/// </summary>
	public interface UnrefreshInterface
	{
		/// <summary>
		/// Collects cells with their values for later refresh, when autoRefresh is off.
		/// </summary>
		bool autoRefresh();
		void updateUnrefreshList(Query q, QueryCoordinate qcoord, double cellvalue);
	}
}
