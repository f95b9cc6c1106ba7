/*
 * Defines the values a client asks about when showing menu items, buttons and its login state, and
 * the interface that answers those questions. Each enum sits in its own numeric block: 500s for
 * connection state, 700s for item state, 800s for button state and 900s for menu items. A raw int
 * from one of them therefore never equals a value of another, and ProductState's 600s fit between
 * them. TrustedLevel alone starts at 0.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {

	/// <summary>Items of the client user interface whose state is queried</summary>
	public enum ClientStateItem {
		/// <summary>
		/// Menu entries run from 900 to 985 without gaps, so an entry appended after 985 keeps the
		/// sequence whole and leaves existing numbers unchanged.
		/// </summary>
		MainMenuLogin = 900,
		MainMenuTest = 901,
		MenuSaveTemplate = 902,
		MenuSaveUserForm = 903,
		MenuCreateTable = 904,
		MenuCreateCDATable = 905,
		MenuOffline = 906,
		MenuInsertDataEntryTable = 907,
		MenuInsertMemberLabels = 908,
		MenuUnfilterMembers = 909,
		MenuFilterMembers = 910,
		MenuDrillUp = 911,
		MenuDrillDown = 912,
		MenuExpand = 913,
		MenuExpandAll = 914,
		MenuCollapse = 915,
		MenuHideMember = 916,
		MenuSpreads = 917,
		MenuAdjustValues = 918,
		MenuRepeatSpread = 919,
		MenuUnassign = 920,
		MenuAllocate = 921,
		MenuAllocateWeighting = 922,
		MenuRealloc = 923,
		MenuReallocTable = 924,
		MenuShowMembers = 925,
		MenuCreatePrintableReport = 926,
		MenuRefresh = 927,
		MenuShowMemberFormula = 928,
		MenuCopyTable = 929,
		MenuExportToCDA = 930,
		MenuSaveModifications = 931,
		MenuEditClear = 932,
		MenuTableProperties = 933,
		MenuCellInformation = 934,
		MenuComments = 935,
		MenuShowDetails = 936,
		MenuActions = 937,
		MenuConvertToCDA = 938,
		MenuPivot = 939,
		MenuPublishReport = 940,
		MenuFMHelp = 941,
		MenuFMAbout = 942,
		MenuSolutionsHelp = 943,
		MenuSolutionsAbout = 944,
		MenuCalculatedMembers = 945,
		MenuExportTableAsHTML = 946,
		MenuInsertSupplementalTable = 947,
		MenuSaveSupplementalTable = 948,
		MenuNew = 949,
		MenuValidateForWeb = 950,
		MenuDelete = 951,
		MenuGroupName = 952,
		MenuEdit = 953,
		MenuSuppCopy = 954,
		MenuSuppPaste = 955,
		MenuFormatMembers = 956,
		MenuProtectCell = 957,
		MenuUnprotectCell = 958,
		MenuUnprotectAllCells = 959,
		MenuEditProtectionMap = 960,
		MenuVisibilityRules = 961,
		MenuCreateChart = 962,
		MenuCreateIMap = 963,
		MenuForecastMenu = 964,
		MenuForecast = 965,
		MenuCopyData = 966,
		MenuForecastFormEntry = 967,
		MenuSort = 968,
		MenuSortAscending = 969,
		MenuSortDescending = 970,
		MenuSortNone = 971,
		MenuFilter = 972,
		MenuRemoveFilters = 973,
		MenuCheckValidation = 974,
		MenuOpRisk = 975,
		MenuRank = 976,
		/// <summary>
		/// CreateRank, EditRank and RemoveRank lack the Menu prefix but continue the same sequence
		/// directly after MenuRank.
		/// </summary>
		CreateRank = 977,
		EditRank = 978,
		RemoveRank = 979,
		MenuHoldCell = 980,
		MenuUnholdCell = 981,
		MenuUnholdAllCells = 982,
		MenuHoldable = 983,
		MenuProtectable = 984,
		MenuAnalytics = 985
	}

	/// <summary>Connection state of the FM Client</summary>
	public enum ConnectionState {
		LoggedOn = 500,
		LoggedOff = 501,
		Offline = 502,
		LoggedOnDrillToDetail = 503
	}

	/// <summary>
	/// Answer of getButtonState for a ClientStateItem: NotApplicable, or the off or on side of a
	/// button.
	/// </summary>
	public enum ItemButtonState {
		NotApplicable = 800,
		ButtonOff = 801,
		ButtonOn = 802
	}

	public enum ItemReturnState {
		Enabled = 700,
		Disabled = 701,
		Hidden = 702
	}

	/// <summary>
	/// Unlike the other enums here, numbered from 0: NotTrusted, Consumer, FullyTrusted.
	/// </summary>
	public enum TrustedLevel {
		NotTrusted = 0,
		Consumer = 1,
		FullyTrusted = 2
	}

	/// <summary>Supply the interface for determining the state of the FM Client</summary>
	public interface ConnectionStateInterface {

        ConnectionState getFMConnectionState();

		/// <summary>
		/// Takes a ClientStateItem plus an untyped userData object and answers with a plain bool
		/// rather than an ItemReturnState.
		/// </summary>
		bool isCoordinateOk(ClientStateItem clientItem, object userData);

		string getLabel(ClientStateItem clientStateItem);

		ProductState getProductState();

		ItemButtonState getButtonState(ClientStateItem clientItem);

		TrustedLevel getTrustedLevel();

		bool shouldHideVersionDialog();

		bool isOffice2007OrNewer();
	}
}
