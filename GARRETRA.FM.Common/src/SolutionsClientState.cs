using System;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// Whether a menu item is shown and whether it can be used.
	/// </summary>
	public class ItemDisplayState
	{
		public readonly bool enabled;
		public readonly bool visible;

		public ItemDisplayState(bool enabled, bool visible)
		{
			this.enabled = enabled;
			this.visible = visible;
		}
	}

	/// <summary>
	/// The client side of one server connection: whether a session is connected, and from that the
	/// state of each menu item by its id.
	/// </summary>
	public class SolutionsClientState
	{
		public const int ConnectedSession = 300;
		public const int DisconnectedSession = 301;

		// Ids of the items and groups (the CommandIDs numbers, and the ribbon groups).
		private const int StateLogon = 200;
		private const int StateLogoff = 201;
		private const int StateViewRefresh = 203;
		private const int StateViewRefreshAll = 204;
		private const int StateToolsGroup = 208;
		private const int StateInsertGroup = 209;
		private const int StateDataGroup = 212;
		private const int StateAnalyticsGroup = 213;

		private int m_ConnectionState = DisconnectedSession;

		public int getConnectionState()
		{
			return m_ConnectionState;
		}

		public void setConnectionState(int connectionState)
		{
			m_ConnectionState = connectionState;
		}

		/// <summary>
		/// Log on stays usable in both states (the ribbon's one button logs off when connected) but
		/// is shown only while disconnected; log off, refresh and the tool groups need a session;
		/// the data and analytics groups are shown only with a session. An unknown id throws.
		/// </summary>
		public ItemDisplayState returnState(int id)
		{
			bool connected = m_ConnectionState == ConnectedSession;
			switch (id)
			{
				case StateLogon:
					return new ItemDisplayState(true, !connected);
				case StateLogoff:
					return new ItemDisplayState(connected, connected);
				case StateViewRefresh:
				case StateViewRefreshAll:
				case StateToolsGroup:
				case StateInsertGroup:
					return new ItemDisplayState(connected, true);
				case StateDataGroup:
				case StateAnalyticsGroup:
					return new ItemDisplayState(connected, connected);
				default:
					throw new ArgumentOutOfRangeException("id", id, "No client state for this id.");
			}
		}

		public ItemDisplayState returnState(CommandIDs id)
		{
			return returnState((int)id);
		}
	}
}
