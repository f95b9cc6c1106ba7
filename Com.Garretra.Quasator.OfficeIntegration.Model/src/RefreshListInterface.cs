namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for RefreshListInterface.
	/// </summary>
	public interface RefreshListInterface
	{
		/// <summary>
		/// Receives the cells to refresh after a successful write. The second method covers a
		/// coordinate write and identifies the cube by its code.
		/// </summary>
		void updateRefreshList(Query q, QueryCoordinate qcoord);
		void updateRefreshListOnCDAPut(string cubecode);
	}
}
