/*
 * Decides for each menu item whether it is Enabled, Disabled or Hidden. It reads three inputs
 * through one ConnectionStateInterface: the Financial Management connection state, the product
 * state and, for most items, an isCoordinateOk check that receives the item and the caller's
 * userData. itemReturnState starts at Disabled and returns at once for a drill-to-detail
 * connection. Otherwise a single switch either raises the result to Enabled or sets it to Hidden.
 * Items the switch does not name stay Disabled, and labels come straight from the same interface,
 * so the class keeps no state beyond that one reference.
 */
using System;


namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Determines the state of menu items for Financial Management
    /// from the connection state and the product state.
    /// </summary>
    public class FMStateProvider : StateProvider
    {

        /// <summary>
        /// The one object this class reads connection state, product state, trust level, coordinate
        /// checks and labels from; the constructor sets it and nothing here replaces it.
        /// </summary>
        ConnectionStateInterface _csi;

        /// <summary>
        /// The same interface is handed to the base StateProvider and also kept in _csi, so both
        /// read from one object. This class stores the argument without a null check, and the first
        /// _csi call in itemReturnState sits outside the try block, so a null here would throw to
        /// the caller of itemReturnState.
        /// </summary>
        public FMStateProvider(ConnectionStateInterface csi) : base(csi)
        {
            this._csi = csi;
        }

        /// <summary>
        /// Computes the state of one item from a fresh read of the interface on every call.
        /// userData is passed to isCoordinateOk unchanged; only MenuCheckValidation and the sort
        /// items unbox it as a bool. A case whose conditions fail without an explicit Hidden, or an
        /// item the switch does not list, returns the starting Disabled.
        /// </summary>
        public override ItemReturnState itemReturnState(ClientStateItem item, Object userData)
        {
            // Starting value that every case assigns over. Any path that assigns nothing returns
            // Disabled.
            ItemReturnState itemReturnState = ItemReturnState.Disabled;

            // Read once; every case compares against this snapshot instead of asking the interface
            // again, so a state change during the call is not seen.
            ConnectionState connectionState = _csi.getFMConnectionState();

            // Drill-to-detail overrides every item, MainMenuTest included. The method returns
            // Disabled before it reads the product state or runs any coordinate check.
            if (connectionState == ConnectionState.LoggedOnDrillToDetail)
            {
                return itemReturnState;
            }

            // Read only after the drill-to-detail exit, so that path never calls getProductState.
            ProductState productState = _csi.getProductState();

            // Exceptions thrown inside the switch are caught below, so a menu query still gets a
            // state and does not throw. The sources are isCoordinateOk, getTrustedLevel, or
            // unboxing userData as a bool.
            try
            {
                switch (item)
                {
                    // Login is offered only while logged off. In any other connection state it
                    // stays visible and Disabled, not Hidden.
                    case ClientStateItem.MainMenuLogin:
                        if (connectionState == ConnectionState.LoggedOff)
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // Enabled in every connection and product state that reaches the switch,
                    // whatever userData holds.
                    case ClientStateItem.MainMenuTest:
                        itemReturnState = ItemReturnState.Enabled;
                        break;

                    // Needs FormEntry, a passing coordinate check and a LoggedOn connection.
                    // Because && evaluates left to right, isCoordinateOk runs as soon as the
                    // product state is FormEntry, before the connection state is compared, so it
                    // can be called while offline or logged off.
                    case ClientStateItem.MenuOffline:
                        if (productState == ProductState.FormEntry && _csi.isCoordinateOk(item, userData) &&
                            productState != ProductState.ProtectionMapCreation &&
                            productState != ProductState.VisibilityMapCreation && connectionState == ConnectionState.LoggedOn)

                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // Template saving depends only on the connection and product state. No
                    // coordinate check is made, so during form creation the current selection does
                    // not matter.
                    case ClientStateItem.MenuSaveTemplate:
                        if (connectionState == ConnectionState.LoggedOn && productState == ProductState.FormCreation)
                        {

                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // Same shape as the template rule, but for FormEntry instead of FormCreation,
                    // and again without a coordinate check.
                    case ClientStateItem.MenuSaveUserForm:
                        if (connectionState == ConnectionState.LoggedOn && productState == ProductState.FormEntry)
                        {
                            itemReturnState = ItemReturnState.Enabled;

                        }
                        break;

                    // Allowed in form creation and in both map-creation states. The coordinate
                    // check runs only once those pass, and a failing check leaves Disabled rather
                    // than Hidden.
                    case ClientStateItem.MenuInsertDataEntryTable:
                        if (connectionState == ConnectionState.LoggedOn &&
                             (productState == ProductState.FormCreation ||
                             productState == ProductState.ProtectionMapCreation ||
                             productState == ProductState.VisibilityMapCreation))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }

                        }
                        break;

                    // Same gate as MenuSaveTemplate: logged on in form creation, no coordinate
                    // check.
                    case ClientStateItem.MenuValidateForWeb:
                        if (connectionState == ConnectionState.LoggedOn && productState == ProductState.FormCreation)
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;


                    // Short-circuit evaluation means isCoordinateOk is called only when logged on
                    // in form creation. Every failing condition gives Disabled.
                    case ClientStateItem.MenuInsertSupplementalTable:
                        if (connectionState == ConnectionState.LoggedOn && productState == ProductState.FormCreation &&
                            _csi.isCoordinateOk(item, userData))
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // MenuNew and MenuGroupName share a rule that Delete, Edit, SuppCopy,
                    // SuppPaste and SaveSupplementalTable repeat below: the item is never
                    // Disabled, only Enabled or Hidden. Logged on in FormEntry with a failing
                    // check gives Hidden. Logged off gives Hidden without calling isCoordinateOk.
                    case ClientStateItem.MenuNew:
                    case ClientStateItem.MenuGroupName:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // Same Enabled-or-Hidden rule as MenuNew, for FormCreation and FormEntry while
                    // logged on.
                    case ClientStateItem.MenuDelete:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    case ClientStateItem.MenuEdit:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    case ClientStateItem.MenuSuppCopy:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    case ClientStateItem.MenuSuppPaste:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    case ClientStateItem.MenuSaveSupplementalTable:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // A wrong connection or product state hides these items, but a failing
                    // coordinate check in the right state leaves them visible and Disabled. Logged
                    // on in FormEntry with the check false gives Disabled; logged on in
                    // FormCreation gives Hidden without any check.
                    case ClientStateItem.MenuProtectCell:
                    case ClientStateItem.MenuUnprotectCell:
                    case ClientStateItem.MenuUnprotectAllCells:
                        if (connectionState == ConnectionState.LoggedOn &&
                            productState == ProductState.FormEntry)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // Protection-map or form creation while logged on makes the coordinate check
                    // decide between Enabled and Disabled. Every other combination hides the item.
                    case ClientStateItem.MenuEditProtectionMap:
                        if (connectionState == ConnectionState.LoggedOn &&
                           (productState == ProductState.ProtectionMapCreation ||
                            productState == ProductState.FormCreation))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // Four product states qualify here, ReportCreation and VisibilityMapCreation
                    // among them. Outside them, or when not logged on, the item is hidden; inside
                    // them, a failing coordinate check gives Disabled.
                    case ClientStateItem.MenuVisibilityRules:
                        if (connectionState == ConnectionState.LoggedOn &&
                           (productState == ProductState.VisibilityMapCreation ||
                            productState.Equals(ProductState.FormCreation) ||
                            productState.Equals(ProductState.FormEntry) ||
                            productState == ProductState.ReportCreation))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // userData must be a boxed bool here. Null or another type makes the unboxing
                    // throw before anything is assigned, so the catch returns Disabled. True
                    // disables the item even when logged on, and the product state is never
                    // consulted.
                    case ClientStateItem.MenuCheckValidation:
                        bool combinationNode = (bool)userData;
                        if (connectionState == ConnectionState.LoggedOn && !combinationNode)
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // The coordinate check is part of the same condition, so every failure gives
                    // Disabled and never Hidden, unlike the protect and unprotect items above.
                    case ClientStateItem.MenuProtectable:
                        if (connectionState == ConnectionState.LoggedOn &&
                            productState == ProductState.FormEntry &&
                            _csi.isCoordinateOk(item, userData))
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // Same gate as the hold and unhold items below, but with no else branch.
                    // Outside FormEntry and FormCreation it stays Disabled rather than Hidden.
                    case ClientStateItem.MenuHoldable:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormEntry ||
                            productState == ProductState.FormCreation))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        break;

                    // Here a wrong connection or product state hides the items. In the right
                    // state, a failing coordinate check leaves Disabled.
                    case ClientStateItem.MenuHoldCell:
                    case ClientStateItem.MenuUnholdCell:
                    case ClientStateItem.MenuUnholdAllCells:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormEntry ||
                            productState == ProductState.FormCreation))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    // Decided in order. Logged off or offline hides the items. Any other
                    // connection state with userData true disables them. Otherwise the coordinate
                    // check chooses between Enabled and Disabled. The product state is not read,
                    // and the same userData that was unboxed as a bool is also passed to
                    // isCoordinateOk.
                    case ClientStateItem.MenuSort:
                    case ClientStateItem.MenuSortAscending:
                    case ClientStateItem.MenuSortDescending:
                    case ClientStateItem.MenuSortNone:
                        if (connectionState == ConnectionState.LoggedOff ||
                              connectionState == ConnectionState.Offline)
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        else if ((bool)userData)
                        {
                            itemReturnState = ItemReturnState.Disabled;
                        }
                        else if (_csi.isCoordinateOk(item, userData))
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    // In FormEntry the coordinate check is asked about MenuForecastFormEntry
                    // instead of MenuForecast, so the interface can answer differently for form
                    // entry while the menu shows one item. A failing check in either state gives
                    // Disabled; other states hide it.
                    case ClientStateItem.MenuForecast:
                        if (connectionState == ConnectionState.LoggedOn &&
                            productState == ProductState.FormCreation)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else if (connectionState == ConnectionState.LoggedOn &&
                           productState == ProductState.FormEntry)
                        {
                            if (_csi.isCoordinateOk(ClientStateItem.MenuForecastFormEntry, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;
                    // In either product state the result is the check's answer, with Disabled
                    // written out explicitly on failure. Any other state, or not being logged on,
                    // hides the item.
                    case ClientStateItem.MenuOpRisk:
                        if (connectionState == ConnectionState.LoggedOn &&
                           productState == ProductState.FormCreation)
                        {
                            itemReturnState = _csi.isCoordinateOk(item, userData) ? ItemReturnState.Enabled : ItemReturnState.Disabled;
                        }
                        else if (connectionState == ConnectionState.LoggedOn &&
                           productState == ProductState.FormEntry)
                        {
                            itemReturnState = _csi.isCoordinateOk(item, userData) ? ItemReturnState.Enabled : ItemReturnState.Disabled;
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;


                    // The Hidden rule of the protect items is reversed here. Not logged on, or in
                    // a map-creation state, leaves Disabled. Once otherwise allowed, a failing
                    // coordinate check hides the item.
                    case ClientStateItem.MenuFilter:
                    case ClientStateItem.MenuRemoveFilters:
                    case ClientStateItem.MenuRank:
                    case ClientStateItem.CreateRank:
                    case ClientStateItem.EditRank:
                    case ClientStateItem.RemoveRank:
                        if (connectionState == ConnectionState.LoggedOn &&
                            productState != ProductState.ProtectionMapCreation &&
                            productState != ProductState.VisibilityMapCreation)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                            else
                            {
                                itemReturnState = ItemReturnState.Hidden;
                            }
                        }
                        break;

                    // Logged on in form creation or entry lets the coordinate check choose between
                    // Enabled and Disabled; otherwise the item is hidden.
                    case ClientStateItem.MenuCopyData:
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation || productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        else
                        {
                            itemReturnState = ItemReturnState.Hidden;
                        }
                        break;

                    case ClientStateItem.MenuCreateTable:
                    case ClientStateItem.MenuCreateCDATable:
                    case ClientStateItem.MenuInsertMemberLabels:
                    case ClientStateItem.MenuCopyTable:
                    case ClientStateItem.MenuExportToCDA:
                    case ClientStateItem.MenuConvertToCDA:
                    case ClientStateItem.MenuCreateChart:
                    case ClientStateItem.MenuCreateIMap:
                        // Also requires getTrustedLevel to report FullyTrusted, which is asked
                        // only once logged on. Any product state outside ReportCreation,
                        // FormCreation and FormEntry, or a failing coordinate check, leaves
                        // Disabled; nothing in this group is hidden.
                        if (connectionState == ConnectionState.LoggedOn &&
                            _csi.getTrustedLevel() == TrustedLevel.FullyTrusted)
                        {
                            if (productState == ProductState.ReportCreation ||
                                productState == ProductState.FormCreation ||
                                productState == ProductState.FormEntry)
                            {
                                if (productState != ProductState.ProtectionMapCreation &&
                                    productState != ProductState.VisibilityMapCreation)
                                {
                                    if (_csi.isCoordinateOk(item, userData))
                                    {
                                        itemReturnState = ItemReturnState.Enabled;
                                    }
                                }
                            }
                        }
                        break;

                    case ClientStateItem.MenuSaveModifications:
                    case ClientStateItem.MenuEditClear:
                        // Offline qualifies on its own, whatever the product state. When logged
                        // on, one of the three report or form states is required. In both cases
                        // the coordinate check has the final say between Enabled and Disabled.
                        if ((connectionState == ConnectionState.LoggedOn &&
                              (productState == ProductState.ReportCreation ||
                               productState == ProductState.FormCreation ||
                               productState == ProductState.FormEntry)) ||
                               connectionState == ConnectionState.Offline)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        break;

                    case ClientStateItem.MenuTableProperties:
                    case ClientStateItem.MenuCellInformation:
                    case ClientStateItem.MenuShowDetails:
                    case ClientStateItem.MenuActions:
                        // Same state gate as the table-creation group but without the trust-level
                        // requirement. Failures give Disabled, never Hidden.
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.ReportCreation ||
                            productState == ProductState.FormCreation ||
                            productState == ProductState.FormEntry))
                        {
                            if (productState != ProductState.ProtectionMapCreation &&
                            productState != ProductState.VisibilityMapCreation)
                            {
                                if (_csi.isCoordinateOk(item, userData))
                                {
                                    itemReturnState = ItemReturnState.Enabled;
                                }
                            }
                        }
                        break;

                    case ClientStateItem.MenuComments:
                        // No coordinate check. Logged on in one of the three report or form states
                        // enables comments, whatever is selected.
                        if (connectionState == ConnectionState.LoggedOn &&
                              (productState == ProductState.ReportCreation ||
                               productState == ProductState.FormCreation ||
                               productState == ProductState.FormEntry))
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    case ClientStateItem.MenuDrillUp:
                    case ClientStateItem.MenuDrillDown:
                    case ClientStateItem.MenuExpand:
                    case ClientStateItem.MenuExpandAll:
                    case ClientStateItem.MenuCollapse:
                    case ClientStateItem.MenuShowMembers:
                    case ClientStateItem.MenuPivot:
                        // Any connection state other than LoggedOff qualifies, so Offline can
                        // enable these items, and the product state is not read. The coordinate
                        // check alone decides.
                        if (connectionState != ConnectionState.LoggedOff)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        break;

                    case ClientStateItem.MenuUnfilterMembers:
                    case ClientStateItem.MenuFilterMembers:
                    case ClientStateItem.MenuHideMember:
                    case ClientStateItem.MenuShowMemberFormula:
                    case ClientStateItem.MenuCalculatedMembers:
                    case ClientStateItem.MenuFormatMembers:
                        // Offline is accepted as in the drill group, but the map-creation states
                        // are excluded. isCoordinateOk is skipped by short-circuit when an earlier
                        // condition fails.
                        if (connectionState != ConnectionState.LoggedOff &&
                            productState != ProductState.ProtectionMapCreation &&
                            productState != ProductState.VisibilityMapCreation && _csi.isCoordinateOk(item, userData))
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }
                        break;

                    case ClientStateItem.MenuSpreads:
                    case ClientStateItem.MenuAdjustValues:
                    case ClientStateItem.MenuRepeatSpread:
                    case ClientStateItem.MenuUnassign:
                        // Offline is accepted as well as LoggedOn, unlike the allocation group
                        // just below, which needs LoggedOn.
                        if (connectionState != ConnectionState.LoggedOff &&
                            (productState == ProductState.FormCreation ||
                            productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        break;

                    case ClientStateItem.MenuAllocate:
                    case ClientStateItem.MenuAllocateWeighting:
                    case ClientStateItem.MenuRealloc:
                    case ClientStateItem.MenuReallocTable:
                        // Same product gate as the spread items, but only a LoggedOn connection
                        // qualifies.
                        if (connectionState == ConnectionState.LoggedOn &&
                            (productState == ProductState.FormCreation ||
                            productState == ProductState.FormEntry))
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }

                        break;

                    case ClientStateItem.MenuPublishReport:
                        // Same connection, trust and product gate as the table-creation group, but
                        // with no coordinate check, so the selection does not matter.
                        if (connectionState == ConnectionState.LoggedOn &&
                            _csi.getTrustedLevel() == TrustedLevel.FullyTrusted)
                        {
                            if (productState == ProductState.ReportCreation ||
                                productState == ProductState.FormCreation ||
                                productState == ProductState.FormEntry)
                            {

                                itemReturnState = ItemReturnState.Enabled;

                            }
                        }
                        break;

                    case ClientStateItem.MenuRefresh:
                        // Depends only on being logged on; product state and selection are
                        // ignored.
                        if (connectionState == ConnectionState.LoggedOn)
                        {
                            itemReturnState = ItemReturnState.Enabled;
                        }

                        break;

                    case ClientStateItem.MenuExportTableAsHTML:
                        // Needs a LoggedOn connection and a passing coordinate check. The product
                        // state is not read, so the map-creation states qualify too.
                        if (connectionState == ConnectionState.LoggedOn)
                        {
                            if (_csi.isCoordinateOk(item, userData))
                            {
                                itemReturnState = ItemReturnState.Enabled;
                            }
                        }
                        break;

                }
            }
            catch (System.Exception ex)
            {
                // The exception is only traced, and control falls through to the return. Every
                // assignment in the switch comes after the calls that can throw on its path, so a
                // caught exception always yields Disabled.
                Global.TraceException(ex, "Failure in StateProvider.",
                    Global.DebugMessageLevel.Error);
            }
            // Reached both after a normal break and after the catch.
            return itemReturnState;
        }

        /// <summary>
        /// Labels do not depend on connection or product state. The text comes from the interface
        /// for the given item, unchanged.
        /// </summary>
        public override string getLabel(ClientStateItem clientStateItem)
        {
            return _csi.getLabel(clientStateItem);
        }
    }
}
