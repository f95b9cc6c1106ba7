/*
 * Connects the Excel add-in's ribbon and workbook events to one BookController per workbook and to
 * the tables inside it. Initialize records the singleton, reads the ribbon markup into _menus, and
 * fills coordinateChecks and commands before it subscribes to any event; Terminate unsubscribes
 * the same handlers and drops the books. A press runs commands[tag] on the located active cell.
 * Enabled and visible states come from itemState, which folds a menu's items together and asks
 * FMStateProvider about a single item, and that provider calls back into isCoordinateOk and the
 * checks. Typed values are located, grouped by table and written back one table at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using GARRETRA.Shared;
using Excel = Microsoft.Office.Interop.Excel;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The application controller. The host creates and initializes it right after the Addin
    /// (GARRETRA.FM.Common can't reference it). It answers the ribbon through Addin.Events by tag, keeps a Book
    /// per workbook, maps the active cell to a table and its view coordinate, and holds the
    /// connection and product state that FMStateProvider's rules read.
    /// </summary>
    public partial class ApplicationController : IExtension, ConnectionStateInterface, IApplicationController
    {
        /// <summary>
        /// Set by Initialize and cleared by Terminate, so it is null before the controller starts
        /// and after it stops.
        /// </summary>
        public static ApplicationController Instance { get; private set; }

        /// <summary>
        /// Taken from Addin.OfficeApplication in Initialize; every member that reads it needs
        /// Initialize to have run.
        /// </summary>
        private Excel.Application _application;
        /// <summary>
        /// Filled lazily by bookOf, loses an entry when that workbook starts closing, and is
        /// emptied by Terminate.
        /// </summary>
        private readonly Dictionary<Excel.Workbook, BookController> _books = new Dictionary<Excel.Workbook, BookController>();

        /// <summary>Ribbon tag → the state item whose FMStateProvider rule enables it.</summary>
        private static readonly Dictionary<string, ClientStateItem> _items = new Dictionary<string, ClientStateItem>
        {
            { "FMSMenuItemLogin", ClientStateItem.MainMenuLogin },
            { "FMSMenuItemPublish", ClientStateItem.MenuPublishReport },
            { "FMSMenuItemCreateIMap", ClientStateItem.MenuCreateIMap },
            { "FMSMenuItemGoOffline", ClientStateItem.MenuOffline },
            { "FMSMenuItemSaveTemplate", ClientStateItem.MenuSaveTemplate },
            { "FMSMenuItemSaveUserForm", ClientStateItem.MenuSaveUserForm },
            { "FMSMenuItemValidateForWeb", ClientStateItem.MenuValidateForWeb },
            { "FMSMenuItemInsertDataEntryTable", ClientStateItem.MenuInsertDataEntryTable },
            { "FMSMenuItemCreateTable", ClientStateItem.MenuCreateTable },
            { "FMSMenuItemCreateCDATable", ClientStateItem.MenuCreateCDATable },
            { "FMSMenuItemInsertSupplementalTable", ClientStateItem.MenuInsertSupplementalTable },
            { "FMSMenuItemMemberBrowser", ClientStateItem.MenuInsertMemberLabels },
            { "FMSMenuItemRMBCopyTable", ClientStateItem.MenuCopyTable },
            { "FMSMenuItemRMBExportToCDA", ClientStateItem.MenuExportToCDA },
            { "FMSMenuItemRMBConvertToCDA", ClientStateItem.MenuConvertToCDA },
            { "FMSMenuItemRMBCreateChart", ClientStateItem.MenuCreateChart },
            { "FMSMenuItemRMBSpread", ClientStateItem.MenuSpreads },
            { "FMSMenuItemRMBRepeatSpread", ClientStateItem.MenuRepeatSpread },
            { "FMSMenuItemRMBAdjustValues", ClientStateItem.MenuAdjustValues },
            { "FMSMenuItemRMBUnassign", ClientStateItem.MenuUnassign },
            { "FMSMenuItemRMBTableAllocate", ClientStateItem.MenuAllocate },
            { "FMSMenuItemRMBTableAllocWeighting", ClientStateItem.MenuAllocateWeighting },
            { "FMSMenuItemRMBCellRealloc", ClientStateItem.MenuRealloc },
            { "FMSMenuItemRMBTableRealloc", ClientStateItem.MenuReallocTable },
            { "FMSMenuItemRMBSaveModifications", ClientStateItem.MenuSaveModifications },
            { "FMSMenuItemClear", ClientStateItem.MenuEditClear },
            { "FMSMenuItemRMBRemoveModifications", ClientStateItem.MenuEditClear },
            { "FMSMenuItemRMBRemoveAllModifications", ClientStateItem.MenuEditClear },
            { "FMSMenuItemRMBTableProperties", ClientStateItem.MenuTableProperties },
            { "FMSMenuItemDrillDown", ClientStateItem.MenuDrillDown },
            { "FMSMenuItemExpand", ClientStateItem.MenuExpand },
            { "FMSMenuItemDrillUp", ClientStateItem.MenuDrillUp },
            { "FMSMenuItemCollapse", ClientStateItem.MenuCollapse },
            { "FMSMenuItemExpandAll", ClientStateItem.MenuExpandAll },
            { "FMSMenuItemRMBPivot", ClientStateItem.MenuPivot },
            { "FMSMenuItemRMBTableFilterMembers", ClientStateItem.MenuFilterMembers },
            { "FMSMenuItemRMBTableUnfilterMembers", ClientStateItem.MenuUnfilterMembers },
            { "FMSMenuItemRMBTableShowMembers", ClientStateItem.MenuShowMembers },
            { "FMSMenuItemHideMember", ClientStateItem.MenuHideMember },
            { "FMSMenuItemRMBTableShowCalulatedMembers", ClientStateItem.MenuCalculatedMembers },
            { "FMSMenuItemRMBTableFormatMembers", ClientStateItem.MenuFormatMembers },
            { "FMSMenuItemFilter", ClientStateItem.MenuFilter },
            { "SLN.Data.Rank", ClientStateItem.MenuRank },
            { "FMSMenuItemRankCreate", ClientStateItem.CreateRank },
            { "FMSMenuItemRankEdit", ClientStateItem.EditRank },
            { "FMSMenuItemRemoveRank", ClientStateItem.RemoveRank },
            { "FMSMenuItemRMBVisibilityRules", ClientStateItem.MenuVisibilityRules },
            { "FMSMenuItemRMBEditProtectionMap", ClientStateItem.MenuEditProtectionMap },
            { "FMSMenuProtectable", ClientStateItem.MenuProtectable },
            { "FMSMenuItemRMBProtectCell", ClientStateItem.MenuProtectCell },
            { "FMSMenuItemRMBUnprotectCell", ClientStateItem.MenuUnprotectCell },
            { "FMSMenuItemRMBUnprotectAllCells", ClientStateItem.MenuUnprotectAllCells },
            { "FMSMenuHoldable", ClientStateItem.MenuHoldable },
            { "FMSMenuItemRMBHoldCell", ClientStateItem.MenuHoldCell },
            { "FMSMenuItemRMBUnHoldCell", ClientStateItem.MenuUnholdCell },
            { "FMSMenuItemRMBUnHoldAllCells", ClientStateItem.MenuUnholdAllCells },
            { "FMSMenuItemRMBCheckValidation", ClientStateItem.MenuCheckValidation },
            { "FMSMenuItemRMBNew", ClientStateItem.MenuNew },
            { "FMSMenuItemRMBDelete", ClientStateItem.MenuDelete },
            { "FMSMenuItemRMBSuppEdit", ClientStateItem.MenuEdit },
            { "FMSMenuItemRMBSuppCopy", ClientStateItem.MenuSuppCopy },
            { "FMSMenuItemRMBSuppPaste", ClientStateItem.MenuSuppPaste },
            { "FMSMenuItemSaveSupplementalTable", ClientStateItem.MenuSaveSupplementalTable },
            { "FMSMenuItemRMBCellInformation", ClientStateItem.MenuCellInformation },
            { "FMSMenuItemRMBShowDetails", ClientStateItem.MenuShowDetails },
            { "FMSMenuItemComments", ClientStateItem.MenuComments },
            { "FMSMenuItemAnalytics", ClientStateItem.MenuAnalytics },
            { "FMSMenuItemForecast", ClientStateItem.MenuForecast },
            { "FMSMenuItemOpRisk", ClientStateItem.MenuOpRisk },
            { "FMSMenuItemHelp", ClientStateItem.MenuFMHelp },
            { "FMSMenuItemAbout", ClientStateItem.MenuFMAbout }
        };

        /// <summary>A menu or group without a state item of its own (tag, or "" for the untagged ones) → its items' tags.</summary>
        private readonly Dictionary<string, List<string>> _menus = new Dictionary<string, List<string>>();

        /// <summary>Ribbon tag → what a press does with the active cell (each area registers its own).</summary>
        protected readonly Dictionary<string, Action<TableCell>> commands = new Dictionary<string, Action<TableCell>>();

        /// <summary>State item → its check at the active cell, as FMStateProvider asks it through isCoordinateOk.</summary>
        protected readonly Dictionary<ClientStateItem, Func<TableCell, bool>> coordinateChecks = new Dictionary<ClientStateItem, Func<TableCell, bool>>();

        /// <summary>
        /// Each area may supply these in another part of the class; a partial method that no part
        /// implements is removed together with its calls, so Initialize runs either way.
        /// </summary>
        partial void addViewCommands();
        partial void addEditCommands();
        partial void addDataCommands();
        partial void addFileCommands();
        partial void removeFileCommands();

        /// <summary>
        /// Always null.
        /// </summary>
        public object UIManager
        {
            get { return null; }
        }

        /// <summary>
        /// Menus, checks and commands are all in place before the first event handler is attached,
        /// so no ribbon query or press can see half-filled tables.
        /// </summary>
        public void Initialize()
        {
            Instance = this;
            // A new ModelSettings replaces the shared configSettings on each start.
            Global.configSettings = new ModelSettings();
            _application = (Excel.Application)Addin.OfficeApplication;
            readMenus();
            addCoordinateChecks();
            // Both insert tags share insertTable; the flag becomes the table's readOnly, false for
            // a data entry table and true for a created one.
            commands["FMSMenuItemInsertDataEntryTable"] = c => insertTable(c, false);
            commands["FMSMenuItemCreateTable"] = c => insertTable(c, true);
            // Help and About ignore their cell, so they still run when activeCell gives null with
            // no workbook open.
            commands["FMSMenuItemHelp"] = c => Addin.Menu.executeBatchRequest(CommandIDs.Help_Contents);
            commands["FMSMenuItemAbout"] = c => Addin.Menu.HelpAbout();
            // These run after the four assignments above, so an area that registers one of the
            // same tags replaces it.
            addViewCommands();
            addEditCommands();
            addDataCommands();
            addFileCommands();

            AddinEvents events = Addin.Events;
            events.OnButtonClick += onButtonClick;
            events.OnGetEnabled += onGetEnabled;
            events.OnGetVisible += onGetVisible;
            events.OnGetLabel += onGetLabel;
            events.refresh += onRefresh;
            events.refreshAll += onRefreshAll;
            events.afterLogOn += onAfterLogOn;
            events.beforeLogOff += onBeforeLogOff;
            // Application-level events, so edits and closes in every open workbook reach the
            // controller.
            _application.SheetChange += onSheetChange;
            _application.WorkbookBeforeClose += onWorkbookBeforeClose;
        }

        public void Terminate()
        {
            AddinEvents events = Addin.Events;
            events.OnButtonClick -= onButtonClick;
            events.OnGetEnabled -= onGetEnabled;
            events.OnGetVisible -= onGetVisible;
            events.OnGetLabel -= onGetLabel;
            events.refresh -= onRefresh;
            events.refreshAll -= onRefreshAll;
            events.afterLogOn -= onAfterLogOn;
            events.beforeLogOff -= onBeforeLogOff;
            _application.SheetChange -= onSheetChange;
            _application.WorkbookBeforeClose -= onWorkbookBeforeClose;
            removeFileCommands();
            // The BookControllers are forgotten; any later bookOf builds new ones.
            _books.Clear();
            Instance = null;
        }

        public Excel.Application application
        {
            get { return _application; }
        }

        /// <summary>
        /// Runs the controller's own writes to cells with Excel's events off: they are not values a
        /// user typed, so no SheetChange may reach the tables for them.
        /// </summary>
        public static void withoutEvents(Excel.Application app, Action work)
        {
            // The previous setting is saved and restored rather than set back to true. A nested
            // call therefore leaves events off until the outermost call ends, and the finally
            // restores the setting even when work throws.
            bool events = app.EnableEvents;
            app.EnableEvents = false;
            try
            {
                work();
            }
            finally
            {
                app.EnableEvents = events;
            }
        }

        /// <summary>The Book of a workbook, created with its controller on first use.</summary>
        public BookController bookOf(Excel.Workbook wb)
        {
            // No workbook gives no book, and the callers below test for null before using the
            // result.
            if (wb == null)
            {
                return null;
            }
            BookController bc;
            // The first use of a workbook creates its BookController; later calls return that same
            // object until the workbook closes or Terminate clears the map.
            if (!_books.TryGetValue(wb, out bc))
            {
                bc = new BookController(this, wb);
                _books.Add(wb, bc);
            }
            return bc;
        }

        /// <summary>The table and view coordinate under a sheet cell, or a cell in no table.</summary>
        public TableCell locate(Excel.Range cell)
        {
            if (cell == null)
            {
                return null;
            }
            // A sheet's Parent is its workbook, so locating any cell also creates that workbook's
            // BookController if needed.
            BookController bc = bookOf((Excel.Workbook)cell.Worksheet.Parent);
            // Tables are tried in bc.tables order, and the first whose view coordinate has a chunk
            // wins. A coordinate inside a table's area that has no chunk counts as outside that
            // table.
            foreach (TableController tc in bc.tables)
            {
                ViewCoordinate? vc = tc.toViewCoordinate(cell);
                if (vc != null && tc.table.getChunk(vc.Value) != null)
                {
                    return new TableCell(bc, tc.table, vc.Value, cell);
                }
            }
            // Outside every table, table is null and vc is the default ViewCoordinate; the noTable
            // check and the table checks rely on that null.
            return new TableCell(bc, null, new ViewCoordinate(), cell);
        }

        /// <summary>The active cell located, or null with no workbook open.</summary>
        public TableCell activeCell()
        {
            // With no workbook the result is null, which itemState turns into Disabled and
            // isCoordinateOk into false.
            return _application.ActiveWorkbook == null ? null : locate(_application.ActiveCell);
        }

        /// <summary>The selected cells that lie in the given cell's table, as view coordinates.</summary>
        public List<ViewCoordinate> selectedCoordinates(TableCell cell)
        {
            List<ViewCoordinate> vcs = new List<ViewCoordinate>();
            // Selection is not a Range when, for instance, a drawing object is selected; then only
            // the given cell is used.
            Excel.Range selection = _application.Selection as Excel.Range;
            // Precondition: the cell lies in a table whose tableController is a TableController; a
            // cell in no table throws here.
            TableController tc = (TableController)cell.table.tableController;
            // Cells outside this table, or inside it without a chunk, are skipped. With A1:B2
            // selected and only B2 in the table, the list holds one coordinate.
            foreach (Excel.Range c in selection ?? cell.cell)
            {
                ViewCoordinate? vc = tc.toViewCoordinate(c);
                if (vc != null && cell.table.getChunk(vc.Value) != null)
                {
                    vcs.Add(vc.Value);
                }
            }
            return vcs;
        }

        #region ribbon

        /// <summary>
        /// Returns false only for a null tag or one with no command, and true otherwise, even if
        /// the command threw.
        /// </summary>
        private bool onButtonClick(string tag)
        {
            Action<TableCell> command;
            if (tag == null || !commands.TryGetValue(tag, out command))
            {
                return false;
            }
            try
            {
                // activeCell may be null with no workbook open; a thrown exception is traced and
                // shown but does not escape.
                command(activeCell());
            }
            catch (Exception ex)
            {
                Global.TraceException(ex, "Ribbon command " + tag, Global.DebugMessageLevel.Error);
                AppMessageBox.Show(ex.Message, CommonUtils.getFMSCaptionBoxString());
            }
            // Runs after success or failure alike, since the command may have changed what the
            // active cell allows.
            Addin.Menu.UpdateMenus();
            return true;
        }

        /// <summary>The state of a tag's item at the cell (the active one); a menu is the best of its items, at the same cell.</summary>
        private ItemReturnState itemState(string tag, TableCell cell)
        {
            // A menu resolves through its items' tags, each evaluated recursively at this same
            // cell; a null tag looks up the untagged entry "".
            List<string> children;
            if (_menus.TryGetValue(tag ?? "", out children))
            {
                // Starting at Hidden means a menu with no items, or only hidden ones, is hidden.
                ItemReturnState best = ItemReturnState.Hidden;
                foreach (string child in children)
                {
                    ItemReturnState s = itemState(child, cell);
                    // Enabled always wins, and anything replaces Hidden. So [Hidden, Disabled,
                    // Enabled, Disabled] goes Hidden, Disabled, Enabled, and then stays Enabled.
                    if (s == ItemReturnState.Enabled || best == ItemReturnState.Hidden)
                    {
                        best = s;
                    }
                }
                return best;
            }
            ClientStateItem item;
            // A tag that is neither a menu nor a mapped item is hidden.
            if (!_items.TryGetValue(tag, out item))
            {
                return ItemReturnState.Hidden;
            }
            // A known item with no workbook open stays visible but switched off.
            if (cell == null)
            {
                return ItemReturnState.Disabled;
            }
            // CheckValidation's rule reads whether the cell is a combination node of the
            // validation tree; a ribbon press never is.
            object userData = item == ClientStateItem.MenuCheckValidation ? (object)false : cell;
            // A new provider is built per query. Passing the cell as userData lets isCoordinateOk
            // check this same cell instead of locating the active one again.
            return new FMStateProvider(this).itemReturnState(item, userData);
        }

        private bool onGetEnabled(string tag)
        {
            return itemState(tag, activeCell()) == ItemReturnState.Enabled;
        }

        private bool onGetVisible(string tag)
        {
            // Disabled items stay visible; only Hidden ones are removed.
            return itemState(tag, activeCell()) != ItemReturnState.Hidden;
        }

        private string onGetLabel(string tag)
        {
            ClientStateItem item;
            // getLabel returns null for every item, so this always answers null.
            return tag != null && _items.TryGetValue(tag, out item) ? getLabel(item) : null;
        }

        /// <summary>
        /// The menus and groups of the ribbon markup that have no state item: each answers for the
        /// items inside it. The untagged ones share the key "".
        /// </summary>
        private void readMenus()
        {
            // A fresh Addin is built only to obtain the ribbon markup string for workbooks.
            XmlDocument doc = new XmlDocument();
            // The ribbon markup, as the add-in hands it to its host.
            doc.LoadXml(new Addin().GetCustomUI("Microsoft.Excel.Workbook"));
            // Every element of the markup, in document order, nested ones included.
            foreach (XmlElement e in doc.GetElementsByTagName("*").OfType<XmlElement>())
            {
                // Only menus and groups that ask for their visibility through getVisible are
                // collected.
                if ((e.LocalName != "menu" && e.LocalName != "group") || !e.HasAttribute("getVisible"))
                {
                    continue;
                }
                // GetAttribute returns an empty string when the attribute is absent, which puts
                // every untagged menu or group under the key "".
                string tag = e.GetAttribute("tag");
                // A menu with a state item of its own is answered by that item, not by its
                // contents.
                if (_items.ContainsKey(tag))
                {
                    continue;
                }
                List<string> children;
                // Repeated tags, and all untagged elements, share one list, so their items are
                // merged.
                if (!_menus.TryGetValue(tag, out children))
                {
                    _menus[tag] = children = new List<string>();
                }
                foreach (XmlElement child in e.GetElementsByTagName("*").OfType<XmlElement>())
                {
                    // Only direct children with a tag are listed; a nested menu appears by its own
                    // tag and is resolved through its own entry.
                    if (child.HasAttribute("tag") && child.ParentNode == e)
                    {
                        children.Add(child.GetAttribute("tag"));
                    }
                }
            }
            // Groups handled by the ribbon itself (no tag and no items of ours) answer nothing.
            _menus[""].RemoveAll(t => !_items.ContainsKey(t));
        }

        #endregion

        #region ConnectionStateInterface

        public ConnectionState getFMConnectionState()
        {
            Excel.Workbook wb = _application.ActiveWorkbook;
            BookController bc = bookOf(wb);
            // Offline is tested first, so an offline book reports Offline whatever the server's
            // logon state.
            if (bc != null && bc.book.serverProvider.isOffline())
            {
                return ConnectionState.Offline;
            }
            // With no workbook this is LoggedOff; otherwise the server connection of the active
            // workbook decides.
            return wb != null && Addin.Server(wb).IsLoggedOn() ? ConnectionState.LoggedOn : ConnectionState.LoggedOff;
        }

        public bool isCoordinateOk(ClientStateItem clientItem, object userData)
        {
            // userData that is not a TableCell falls back to the active cell; that covers null and
            // the false itemState passes for MenuCheckValidation. MenuCheckValidation has no
            // registered check, so it answers false here.
            TableCell cell = userData as TableCell ?? activeCell();
            Func<TableCell, bool> check;
            // No cell, or an item with no registered check, gives false; && stops before a missing
            // check is called.
            return cell != null && coordinateChecks.TryGetValue(clientItem, out check) && check(cell);
        }

        /// <summary>The ribbon keeps its own labels.</summary>
        public string getLabel(ClientStateItem clientStateItem)
        {
            return null;
        }

        public ProductState getProductState()
        {
            BookController bc = bookOf(_application.ActiveWorkbook);
            // No workbook open gives UnknownProductState.
            return bc == null ? ProductState.UnknownProductState : bc.book.serverProvider.getProductState();
        }

        public ItemButtonState getButtonState(ClientStateItem clientItem)
        {
            return ItemButtonState.NotApplicable;
        }

        public TrustedLevel getTrustedLevel()
        {
            Excel.Workbook wb = _application.ActiveWorkbook;
            if (wb == null)
            {
                return TrustedLevel.NotTrusted;
            }
            // Only FullyTrusted and PartiallyTrusted map to a trust level; every other rating,
            // like having no workbook, gives NotTrusted.
            switch (Addin.Server(wb).UserTrustLevel)
            {
                case ServerConnection.TrustRating.FullyTrusted:
                    return TrustedLevel.FullyTrusted;
                case ServerConnection.TrustRating.PartiallyTrusted:
                    return TrustedLevel.Consumer;
                default:
                    return TrustedLevel.NotTrusted;
            }
        }

        public bool shouldHideVersionDialog()
        {
            return false;
        }

        /// <summary>The add-in shows a ribbon, which only Office 2007 and newer host.</summary>
        public bool isOffice2007OrNewer()
        {
            return true;
        }

        /// <summary>
        /// Each item's check at the cell (the rules of FMStateProvider call it). Insert commands
        /// need a cell in no table; table commands use the Table's own check for that command.
        /// </summary>
        private void addCoordinateChecks()
        {
            // Checks always get a non-null cell, which isCoordinateOk guarantees. Each check that
            // needs a table tests c.table first, except those built on is, which is false for
            // null.
            Func<TableCell, bool> noTable = c => c.table == null;
            Func<TableCell, bool> anyTable = c => c.table != null;
            Func<TableCell, bool> olapTable = c => c.table is OlapTable;
            // is is false for a null chunk, so a coordinate without a chunk is not a data cell.
            Func<TableCell, bool> dataCell = c => c.table != null && c.table.getChunk(c.vc) is DataChunk;
            Func<TableCell, bool> spreadable = c => c.table != null && c.table.isCellSpreadable(c.vc);
            Func<TableCell, bool> headerCell = c => c.table != null && c.table.getQueryHierarchy(c.vc) != null;
            // Book-wide: true when the book has any committed work still to sync, wherever the
            // cell is.
            Func<TableCell, bool> pending = c => c.book.book.writeBackManager.anyCommittedWorkToBeSynced(Constants.WBM_All);
            Func<TableCell, bool> activeRank = c => c.table is OlapTable && c.table.getQuery().activeRank != null;

            // Insert items need a cell that no table covers, so a new table only starts outside
            // existing ones.
            foreach (ClientStateItem item in new[] { ClientStateItem.MenuInsertDataEntryTable, ClientStateItem.MenuCreateTable,
                ClientStateItem.MenuCreateCDATable, ClientStateItem.MenuInsertMemberLabels })
            {
                coordinateChecks[item] = noTable;
            }
            // These only need the cell to lie in some table.
            foreach (ClientStateItem item in new[] { ClientStateItem.MenuTableProperties, ClientStateItem.MenuCopyTable,
                ClientStateItem.MenuExportToCDA, ClientStateItem.MenuConvertToCDA, ClientStateItem.MenuCreateChart,
                ClientStateItem.MenuEditProtectionMap, ClientStateItem.MenuVisibilityRules, ClientStateItem.MenuUnprotectAllCells,
                ClientStateItem.MenuUnholdAllCells, ClientStateItem.MenuPublishReport, ClientStateItem.MenuCreateIMap,
                ClientStateItem.MenuForecast, ClientStateItem.MenuForecastFormEntry, ClientStateItem.MenuOpRisk,
                ClientStateItem.MenuOffline })
            {
                coordinateChecks[item] = anyTable;
            }
            foreach (ClientStateItem item in new[] { ClientStateItem.MenuSpreads, ClientStateItem.MenuRepeatSpread,
                ClientStateItem.MenuAdjustValues, ClientStateItem.MenuUnassign })
            {
                coordinateChecks[item] = spreadable;
            }
            foreach (ClientStateItem item in new[] { ClientStateItem.MenuCellInformation, ClientStateItem.MenuShowDetails,
                ClientStateItem.MenuComments })
            {
                coordinateChecks[item] = dataCell;
            }
            // A supplemental table needs an OlapTable that is not read-only; is is false for a
            // null table, so no separate null test is needed.
            coordinateChecks[ClientStateItem.MenuInsertSupplementalTable] = c => c.table is OlapTable && !c.table.readOnly;
            coordinateChecks[ClientStateItem.MenuDrillDown] = c => c.table != null && c.table.checkDrillDownEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuDrillUp] = c => c.table != null && c.table.checkDrillUpEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuExpand] = c => c.table != null && c.table.checkExpandEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuExpandAll] = c => c.table != null && c.table.checkExpandEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuCollapse] = c => c.table != null && c.table.checkCollapseEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuHideMember] = c => c.table != null && c.table.checkHideEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuFilterMembers] = c => c.table != null && c.table.checkFilterMembersEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuUnfilterMembers] = c => c.table != null && c.table.checkUnfilterMembersEnabled(c.vc);
            coordinateChecks[ClientStateItem.MenuShowMembers] = headerCell;
            coordinateChecks[ClientStateItem.MenuFormatMembers] = headerCell;
            coordinateChecks[ClientStateItem.MenuCalculatedMembers] = c => c.table != null && !c.table.freezeCells;
            coordinateChecks[ClientStateItem.MenuPivot] = olapTable;
            coordinateChecks[ClientStateItem.MenuAllocate] = c => c.table != null && c.table.isCellAllocateable(c.vc);
            coordinateChecks[ClientStateItem.MenuAllocateWeighting] = c => c.table != null && c.table.isCellAllocationWeightCompliant(c.vc);
            // dataCell runs first, so the table is non-null and the chunk is a DataChunk before
            // the cast; && skips the cast otherwise.
            coordinateChecks[ClientStateItem.MenuRealloc] = c => dataCell(c) && c.table.isCellReallocatable((DataChunk)c.table.getChunk(c.vc), c.vc);
            coordinateChecks[ClientStateItem.MenuReallocTable] = c => c.table != null && c.table.isTableReallocatable();
            // Save and all three clear tags depend only on pending work in the book.
            coordinateChecks[ClientStateItem.MenuSaveModifications] = pending;
            coordinateChecks[ClientStateItem.MenuEditClear] = pending;
            coordinateChecks[ClientStateItem.MenuFilter] = olapTable;
            coordinateChecks[ClientStateItem.MenuRank] = olapTable;
            coordinateChecks[ClientStateItem.CreateRank] = olapTable;
            // Editing or removing a rank needs an OlapTable whose query has an active rank.
            coordinateChecks[ClientStateItem.EditRank] = activeRank;
            coordinateChecks[ClientStateItem.RemoveRank] = activeRank;
            coordinateChecks[ClientStateItem.MenuProtectable] = c => c.table != null && c.table.menuIsProtectableCell(c.vc);
            coordinateChecks[ClientStateItem.MenuProtectCell] = c => c.table != null && c.table.menuIsProtectableCell(c.vc);
            coordinateChecks[ClientStateItem.MenuUnprotectCell] = c => c.table != null && c.table.isFormProtected(c.vc);
            coordinateChecks[ClientStateItem.MenuHoldable] = c => c.table != null && c.table.menuIsHoldableCell(c.vc);
            coordinateChecks[ClientStateItem.MenuHoldCell] = c => c.table != null && c.table.menuIsHoldableCell(c.vc);
            coordinateChecks[ClientStateItem.MenuUnholdCell] = c => c.table != null && c.table.menuIsUnHoldableCell(c.vc);
        }

        #endregion

        #region IApplicationController

        /// <summary>Sends the active book's held modifications to the server.</summary>
        public void pushPendingRecordsForCurrentBookController()
        {
            // Nothing happens with no workbook open.
            BookController bc = bookOf(_application.ActiveWorkbook);
            if (bc != null)
            {
                bc.pushPending();
            }
        }

        /// <summary>
        /// True when the active book has no table with held modifications, or the user chose to go
        /// on after being told that they will be sent first.
        /// </summary>
        public bool promptToSaveTemplateIfTableIsDirty()
        {
            // With no workbook, or no table holding modifications, the caller goes on without
            // being asked.
            BookController bc = bookOf(_application.ActiveWorkbook);
            if (bc == null || !bc.tables.Any(tc => tc.hasDirtyTable()))
            {
                return true;
            }
            // Cancel, or closing the box, returns false and sends nothing.
            if (AppMessageBox.Show("The tables hold modifications that have not been sent. Send them now?",
                CommonUtils.getFMSCaptionBoxString(), MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return false;
            }
            // OK sends the held modifications before answering true.
            bc.pushPending();
            return true;
        }

        #endregion

        #region events

        private void onRefresh()
        {
            BookController bc = bookOf(_application.ActiveWorkbook);
            if (bc != null)
            {
                // Only the views on the active sheet are refreshed, passed by name.
                bc.book.refreshSpecifiedViews(bc.getViewsFromActiveSheet().Select(v => v.name).ToList());
            }
        }

        private void onRefreshAll()
        {
            BookController bc = bookOf(_application.ActiveWorkbook);
            if (bc != null)
            {
                bc.book.refreshAllViews();
            }
        }

        /// <summary>The books of the workbooks whose connection is now logged on take its session.</summary>
        private bool onAfterLogOn()
        {
            // Every known book takes the new session, not only the active one's, and the result is
            // always true.
            foreach (BookController bc in _books.Values)
            {
                bc.logOn();
            }
            return true;
        }

        private bool onBeforeLogOff()
        {
            // Only the active workbook's server provider logs out.
            BookController bc = bookOf(_application.ActiveWorkbook);
            if (bc != null)
            {
                bc.book.serverProvider.logout();
            }
            return true;
        }

        private void onWorkbookBeforeClose(Excel.Workbook wb, ref bool cancel)
        {
            // cancel is left untouched. The entry is dropped as the close begins, and if the
            // workbook stays open, a later bookOf builds a new BookController for it.
            _books.Remove(wb);
        }

        /// <summary>
        /// A value typed into a table's cells: each table's cells are changed in one Book
        /// transaction, as the write-back path expects.
        /// </summary>
        private void onSheetChange(object sh, Excel.Range target)
        {
            // Each changed cell is located and cells in no table are dropped; the rest are grouped
            // by table controller. Pasting into A1:C1, with A1 and B1 in one table and C1 in
            // another, gives two writes, one of them with two pairs.
            foreach (IGrouping<TableController, TableCell> changed in target.Cast<Excel.Range>().Select(locate)
                .Where(c => c.table != null).GroupBy(c => (TableController)c.table.tableController))
            {
                // Value2 gives the cell's raw value without Excel's currency and date types. Each
                // write gets its own WriteBackHandler, and cells written through withoutEvents
                // never arrive here.
                changed.Key.bookController.write(changed.Key.table,
                    changed.Select(c => new KeyValuePair<ViewCoordinate, object>(c.vc, c.cell.Value2)), new WriteBackHandler());
            }
        }

        #endregion

        #region insert

        /// <summary>
        /// Inserts a data entry or read-only table at the active cell: the cube and the layout
        /// from the dialog, then a Query, an OlapTable on it and the Book's addView, which draws it.
        /// </summary>
        private void insertTable(TableCell cell, bool readOnly)
        {
            Book book = cell.book.book;
            // getCubes receives true for a data entry table and false for a read-only one; the
            // dialog is disposed however the block is left.
            using (InsertTableDialog dlg = new InsertTableDialog(book.getCubes(!readOnly)))
            {
                // Anything but OK creates nothing.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                OlapTable t = new OlapTable();
                // A name not yet used in the book; the user-visible name starts equal to it, and
                // the query is created under it.
                t.name = book.getNextUniqueTableName();
                t.userName = t.name;
                // Column, row and slicer hierarchies come from the dialog, the two Member lists
                // start empty, and the slicer members are the dialog's choices.
                Query q = Query.create(t.name, book.serverProvider, book, dlg.cube,
                    dlg.queryHierarchies(InsertTableDialog.Axis.Columns), dlg.queryHierarchies(InsertTableDialog.Axis.Rows),
                    dlg.queryHierarchies(InsertTableDialog.Axis.Slicers), new List<Member[][]>(), new List<Member[][]>(), dlg.slicerMembers());
                // The table refers to its query by the query's name.
                t.queryId = q.name;
                t.readOnly = readOnly;
                // Anchored at the active cell: its sheet name plus Excel's 1-based row and column.
                t.sheet = cell.cell.Worksheet.Name;
                t.row = cell.cell.Row;
                t.column = cell.cell.Column;
                t.book = book;
                // The query is registered with the book before the table that names it is styled
                // and added.
                book.addQuery(q);
                t.initTableStyles();
                book.addView(t);
            }
        }

        #endregion
    }

    /// <summary>A sheet cell located: its book, and the table and view coordinate under it (null when in no table).</summary>
    public class TableCell
    {
        public readonly BookController book;
        /// <summary>
        /// Null when the cell lies in no table; vc is then the default value and carries no
        /// position.
        /// </summary>
        public readonly Table table;
        public readonly ViewCoordinate vc;
        public readonly Excel.Range cell;

        public TableCell(BookController book, Table table, ViewCoordinate vc, Excel.Range cell)
        {
            this.book = book;
            this.table = table;
            this.vc = vc;
            this.cell = cell;
        }
    }
}
