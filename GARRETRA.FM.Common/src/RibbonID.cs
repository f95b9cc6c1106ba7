/*
 * Collects the string IDs for a ribbon's groups, menus, buttons and menu items as compile-time
 * constants, so callers can name a control without repeating its literal. Most values follow a
 * dotted SLN pattern, and no two values in the class are the same, so each string maps back to one
 * constant. Because they are const, the values are copied into the calling code at compile time.
 * The class holds no state and cannot be instantiated or subclassed.
 */
namespace GARRETRA.FM.Common
{
	internal sealed class RibbonID
	{
		/// <summary>
		/// The top-level ribbon ID, followed by its groups, each of the form
		/// SLN.Group.&lt;name&gt;.
		/// </summary>
		public const string MainRibbon = "SLN.Ribbon";
		public const string GroupFile = "SLN.Group.File";
		public const string GroupEdit = "SLN.Group.Edit";
		public const string GroupView = "SLN.Group.View";
		public const string GroupTools = "SLN.Group.Tools";
        public const string GroupSupplemental = "SLN.Group.Supplemental";
        public const string GroupData = "SLN.Group.Data";
        public const string GroupAnalytics = "SLN.Group.Analytics";
		public const string GroupHelp = "SLN.Group.Help";

		public const string LogOn = "SLN.LogOn";

		public const string ShareReport = "SLN.File.ShareReport";
		public const string Publish = "SLN.File.Publish";
        public const string CreateIMap = "SLN.Publish.CreateIMap";
        public const string CheckOutForm = "SLN.File.CheckOutForm";
        public const string ValidateForWeb = "SLN.File.ValidateForWeb";

		/// <summary>
		/// A menu ID and its items: the items use the menu's last segment, Save, as their middle
		/// segment, as in SLN.Save.Template.
		/// </summary>
		public const string SaveMenu = "SLN.Menu.Save";
		public const string Template = "SLN.Save.Template";
        public const string FormDesign = "SLN.Save.FormDesign";

		/// <summary>
		/// The Insert menu and its items, which stay under the Edit segment rather than under an
		/// Insert one.
		/// </summary>
		public const string InsertMenu = "SLN.Edit.Insert";
		public const string InsertDataTable = "SLN.Edit.InsertDataTable";
        public const string InsertReadTable = "SLN.Edit.InsertReadTable";
        public const string InsertCDA = "SLN.Edit.InsertCDA";
		public const string InsertSuppSchedule = "SLN.Edit.InsertSuppSchedule";
        public const string MemberLabels = "SLN.Edit.MemberLabels";
        public const string TableProperties = "SLN.Edit.TableProperties";

		public const string EditMenu = "SLN.Edit.Edit";
		public const string CopyAsTable = "SLN.Edit.CopyAsTable";
        public const string CopyAsCDA = "SLN.Edit.CopyAsCDA";
        public const string ConvertToCDA = "SLN.Edit.ConvertToCDA";
        public const string CopyAsReadonlyTable = "SLN.Edit.CopyAsReadonlyTable";
        public const string CreateChart = "SLN.Edit.CreateChart";

        public const string Spread = "SLN.Edit.Spread";
        public const string RepeatSpread = "SLN.Edit.Repeatspread";
        public const string AdjustValues = "SLN.Edit.AdjustValues";
        public const string Unassign = "SLN.Edit.Unassign";
        public const string Allocate = "SLN.Edit.Allocate";
        public const string AllocationWeighting = "SLN.Edit.AllocationWeighting";
        public const string Reallocate = "SLN.Edit.Reallocate";
        public const string ReallocateTable = "SLN.Edit.ReallocateTable";
        public const string AttachModifications = "SLN.Edit.AttachModifications";

		/// <summary>
		/// Follows the same menu-to-item pattern as the Save menu: SLN.Edit.Clear is paired with
		/// items named SLN.Clear.*.
		/// </summary>
		public const string ClearMenu = "SLN.Edit.Clear";
		public const string Modifications = "SLN.Clear.Modifications";
        public const string TablesModifications = "SLN.Clear.TablesModifications";

        public const string AutoRefreshTables = "SLN.Edit.AutoRefreshTables";

		public const string Refresh = "SLN.View.Refresh";
		public const string RefreshAll = "SLN.View.RefreshAll";

		/// <summary>
		/// The Navigate menu's items use NavigateMenu, not Navigate, as their middle segment;
		/// NavigateButtonGroup is a separate button-group ID.
		/// </summary>
		public const string NavigateMenu = "SLN.Menu.Navigate";
		public const string DrillDown = "SLN.NavigateMenu.DrillDown";
		public const string DrillUp = "SLN.NavigateMenu.DrillUp";
		public const string Expand = "SLN.NavigateMenu.Expand";
        public const string ExpandAll = "SLN.NavigateMenu.ExpandAll";
		public const string Collapse = "SLN.NavigateMenu.Collapse";
		public const string NavigateButtonGroup = "SLN.ButtonGroup.Navigate";

		/// <summary>
		/// ShowMembersButton and ShowMembersMenu are two separate IDs: the menu sits under View,
		/// while the button and the other member commands sit under SLN.Members.
		/// </summary>
		public const string ShowMembersButton = "SLN.Members.ShowMembers";
		public const string ShowMembersMenu = "SLN.View.Members";
		public const string HideMembers = "SLN.Members.HideMembers";
        public const string CalculatedMembers = "SLN.Members.CalculatedMembers";

        public const string Pivot = "SLN.View.Pivot";

		/// <summary>
		/// The Filter menu and its items under SLN.Filter; DataFilter further down is a distinct ID
		/// under SLN.Data.
		/// </summary>
		public const string FilterMenu = "SLN.Menu.Filter";
		public const string MemberCombinations = "SLN.Filter.MemberCombinations";
		public const string Filters = "SLN.Filter.Filters";

		/// <summary>
		/// Cell-protection commands under SLN.Data, headed by the Protectable menu ID.
		/// </summary>
		public const string ProtectableMenu = "SLN.Data.Protectable";
		public const string ProtectCell = "SLN.Data.ProtectCell";
		public const string UnprotectCell = "SLN.Data.UnprotectCell";
		public const string EditProtectionMap = "SLN.Data.EditProtectionMap";
        public const string UprotectAllCells = "SLN.Data.UnprotectAllCells";
        public const string VisibilityRules = "SLN.Data.VisibilityRules";

        /// <summary>
        /// These IDs sit next to one another but use both the Data and Tools segments.
        /// </summary>
        public const string CheckValidation = "SLN.Data.CheckValidation";
        public const string HoldableMenu = "SLN.Data.Holdable";
        public const string CellInformation = "SLN.Tools.CellInformation";
        public const string ContributingData = "SLN.Tools.ContributingData";
        public const string Comments = "SLN.Tools.Comments";

        public const string Forecast = "SLN.Analytics.Forecast";
        public const string OpRisk = "SLN.Analytics.OpRisk";

        public const string DataFilter = "SLN.Data.Filter";

        /// <summary>
        /// The Rank menu SLN.Data.Rank, with its items under SLN.Rank.
        /// </summary>
        public const string RankMenu = "SLN.Data.Rank";
        public const string CreateRank = "SLN.Rank.Create";
        public const string EditRank = "SLN.Rank.Edit";
        public const string RemoveRank = "SLN.Rank.RemoveRank";
        

        /// <summary>
        /// The Details menu plus supplemental commands; the short names Edit, New and Delete
        /// resolve to SLN.Supplemental values, not to the SLN.Edit area.
        /// </summary>
        public const string Details = "SLN.Menu.Details";
		public const string Edit = "SLN.Supplemental.Edit";
		public const string New = "SLN.Supplemental.New";
		public const string Delete = "SLN.Supplemental.Delete";
        public const string CopyDetailValues = "SLN.Supplemental.CopyDetailValues";
        public const string PasteDetailValues = "SLN.Supplemental.PasteDetailValues";
        public const string SaveSuppData = "SLN.Supplemental.SaveSuppData";
        
		/// <summary>
		/// Help is the only value in the class without the SLN. prefix; the two FMS entries keep
		/// it.
		/// </summary>
		public const string Help = "Menu.HelpCmd";
        public const string FMSHelp = "SLN.Help.FMSHelp";
		public const string FMSAbout = "SLN.Help.FMSAbout";

		/// <summary>
		/// Blocks instantiation; together with sealed, this means the class can only be used
		/// through its constants.
		/// </summary>
		private RibbonID() { } // private constructor
	}
}
