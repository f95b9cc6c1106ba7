/*
 * Tracks a set of refresh flags for each workbook view, plus whether the view has ever been
 * refreshed, and turns them into the list of views a refresh should process. Callers mark views
 * with viewNeedsRefresh and clear them with markViewRefreshed. The refresh entry points set
 * per-refresh options and then hand off to the RefreshActiveInterface held in Rai. getWorkToDo
 * picks views either by their flags or by an explicit name list, then adds their dependent views,
 * and getOrderedRefreshList sorts the result. The per-refresh options persist until
 * refreshCompletedNotification resets them, so they shape every work list built in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class RefreshManager
    {
        // Internal Attributes
        private WriteBackResponseHandler _wbrh;
        /// <summary>
        /// When true, the standard selection keeps a pending view only if it is on the active sheet
        /// or is forced to refresh on open.
        /// </summary>
        private bool _refreshActiveSheetOnly;
        /// <summary>
        /// Set by setWriteBackInProgress; until cleanup it makes refreshResultingFromWriteback
        /// return true and safeToSyncOnRefresh return false.
        /// </summary>
        private bool _writeBackInProgress;
        /// <summary>
        /// Switches getWorkToDo from flag-based selection to getViewListOnSpecifiedRequest.
        /// </summary>
        private bool _specifyRefreshList;
        /// <summary>
        /// Null means no explicit list: the specified selection then falls back to pending views,
        /// or to all never-refreshed views in uninitialized mode.
        /// </summary>
        private List<string> _specifiedRefreshViewList;
        /// <summary>
        /// Makes the specified selection ask each chosen View for a quick render.
        /// </summary>
        private bool _specifyQuickRender;
        /// <summary>
        /// Switches the specified selection to views still in the never-refreshed list.
        /// </summary>
        private bool _refreshUninitialized;

        // Refresh view attributes
        private static Int32 REFRATTR_VIEW_NEEDS_REFRESH = 0x01;
        private static Int32 REFRATTR_DEPENDENT_CHANGE_SLICER_NEEDED = 0x02; // used when a listening slicer change impacts a view in two ways
        /// <summary>
        /// Keeps every flag alive in markViewRefreshed while the view's sheet is still hidden.
        /// </summary>
        private static Int32 REFRATTR_VIEW_ON_HIDDEN_WORKSHEET = 0x04;
        private static Int32 REFRATTR_QUICK_RENDER = 0x08; // used when a slicer impacts a view in only one way
        /// <summary>
        /// Marks a pending refresh that skips the query; doesViewNeedQuery and safeToSyncOnRefresh
        /// read it.
        /// </summary>
        private static Int32 REFRATTR_NOQUERY = 0x10;
        private static Int32 REFRATTR_FORCEREFRESH_ONOPEN = 0x20; // used for any views which need engine data that does not persist between sessions

        /// <summary>
        /// Keyed by View.name; addView ignores a second view with the same name.
        /// </summary>
        private Dictionary<string, View> _viewDict = new Dictionary<string, View>(); // full list of views known to workbook
        /// <summary>
        /// Each value ORs the REFRATTR bits, for example 0x01 | 0x08 | 0x10 = 0x19 for a pending
        /// quick render without a query.
        /// </summary>
        private Dictionary<string, Int32> _viewNeedsRefreshDict = new Dictionary<string, Int32>(); // flags for individual views
        /// <summary>
        /// A list despite its name; names leave it only in markViewRefreshed or removeView, and its
        /// contents drive hasViewBeenRefreshedAtLeastOnce and the uninitialized selection.
        /// </summary>
        private List<string> _viewHasNeverBeenRefreshedDict = new List<string>(); // first update
        /// <summary>
        /// Cleared by setDoNotCommitWritebacks and restored to true in cleanUpAfterRefresh.
        /// </summary>
        private Boolean _commitWritebacks = true;
        /// <summary>
        /// Supplies sheet and book lookups and performs the actual refresh; assigned through Rai.
        /// </summary>
        private RefreshActiveInterface _rai;

        // Transient sorting dependencies during the refresh operation
        private Dictionary<string, List<string>> _transientSortingDependencies = new Dictionary<string, List<string>>();

        public RefreshManager()
        {}

        // Public Methods
        // View list methods
        public void addView(View view)
        {
            // A duplicate name leaves the first registered view and its flags unchanged.
            if(_viewDict.ContainsKey(view.name))
                return;

            _viewDict.Add(view.name, view);
            // A new view starts both pending and never refreshed, so the next standard refresh
            // picks it up.
            if(!_viewNeedsRefreshDict.ContainsKey(view.name))
                _viewNeedsRefreshDict.Add(view.name, REFRATTR_VIEW_NEEDS_REFRESH);
            if (!_viewHasNeverBeenRefreshedDict.Contains(view.name))
                _viewHasNeverBeenRefreshedDict.Add(view.name);
            // FORCEREFRESH_ONOPEN lets the view through the active-sheet-only filter in
            // getViewListOnStandardRequest.
            if (view.shouldViewBeForcedRefreshOnOpen())
                _viewNeedsRefreshDict[view.name] = CommonUtils.setBit(_viewNeedsRefreshDict[view.name], REFRATTR_FORCEREFRESH_ONOPEN);
        }

        /// <summary>
        /// Drops the view from all three tracking collections; empty or unknown names change
        /// nothing.
        /// </summary>
        public void removeView(string viewName)
        {
            if(string.IsNullOrEmpty(viewName))
                return;
            if(_viewDict.ContainsKey(viewName))
                _viewDict.Remove(viewName);
            if(_viewNeedsRefreshDict.ContainsKey(viewName))
                _viewNeedsRefreshDict.Remove(viewName);
            if(_viewHasNeverBeenRefreshedDict.Contains(viewName))
                _viewHasNeverBeenRefreshedDict.Remove(viewName);  
        }

        public void markViewRefreshed(string viewName)
        {
            if(string.IsNullOrEmpty(viewName))
                return;
            if(!_viewNeedsRefreshDict.ContainsKey(viewName))
                return;
            // While the view is flagged as hidden and its sheet is still hidden, the flags stay as
            // they are, so the view remains pending and is offered again on the next refresh.
            if(CommonUtils.optionSet(_viewNeedsRefreshDict[viewName], REFRATTR_VIEW_ON_HIDDEN_WORKSHEET) && _rai.viewIsOnHiddenSheet(viewName))
                return;

            // Clearing every flag leaves the value 0, so none of the doesViewNeed queries report
            // anything until the next viewNeedsRefresh.
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_VIEW_ON_HIDDEN_WORKSHEET);
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_VIEW_NEEDS_REFRESH);
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_DEPENDENT_CHANGE_SLICER_NEEDED);
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_QUICK_RENDER);
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_NOQUERY);
            _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_FORCEREFRESH_ONOPEN);
            // Removing the name makes hasViewBeenRefreshedAtLeastOnce return true and excludes the
            // view from uninitialized refreshes.
            if(_viewHasNeverBeenRefreshedDict.Contains(viewName))
                _viewHasNeverBeenRefreshedDict.Remove(viewName);
        }

        /// <summary>
        /// Merges a new refresh request into the view's flags; names that were not registered
        /// through addView are ignored.
        /// </summary>
        public void viewNeedsRefresh(string viewName, bool listeningSlicersImpacted = false, bool viewOnHiddenWorksheet = false, bool quickRender = false, bool noQuery = false)
        {
            if (string.IsNullOrEmpty(viewName))
                return;
            if (!_viewNeedsRefreshDict.ContainsKey(viewName))
                return;

            Int32 viewsReBits = 0;
            if(!_viewNeedsRefreshDict.TryGetValue(viewName, out viewsReBits))
                return;

            //special case for quick render and noQuery doing weird things
            if (CommonUtils.isSet(viewsReBits, REFRATTR_VIEW_NEEDS_REFRESH))
            {
                // Only when a refresh is already pending: a request that needs a query clears a
                // pending NOQUERY, and a no-query request against a pending refresh that needs a
                // query is dropped, so the stronger requirement wins.
                if (CommonUtils.isSet(viewsReBits, REFRATTR_NOQUERY) && !noQuery)//we need the query when we didn't have it before
                {
                    _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_NOQUERY);
                }
                else if (!CommonUtils.isSet(viewsReBits, REFRATTR_NOQUERY) && noQuery)//we already have the query and we want to make sure noQuery isn't set when quickrender is set
                {
                    noQuery = false;
                }

                // The same rule applies to quick render. Example: flags 0x19 and a call with both
                // arguments false clears NOQUERY above, then QUICK_RENDER and NOQUERY here,
                // leaving 0x01, a full refresh. Flags 0x01 and a call with quickRender and noQuery
                // true resets both arguments to false, and the flags stay 0x01.
                if (CommonUtils.isSet(viewsReBits, REFRATTR_QUICK_RENDER) && !quickRender)//we want to make sure quickRender isn't set when a query is needed
                {
                    _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_QUICK_RENDER);
                    _viewNeedsRefreshDict[viewName] = CommonUtils.unsetBit(_viewNeedsRefreshDict[viewName], REFRATTR_NOQUERY);
                }
                else if (!CommonUtils.isSet(viewsReBits, REFRATTR_QUICK_RENDER) && quickRender)//ignore this case - it is the cases we are traversing down to making the query call
                {
                    quickRender = false;
                }

                // since we have modified viewsReBits, we need to refresh it here
                viewsReBits = _viewNeedsRefreshDict[viewName];
            }

            // These checks read viewsReBits, which is re-read above only when a refresh was
            // pending; otherwise it still holds the value fetched on entry.
            if (listeningSlicersImpacted && !CommonUtils.optionSet(viewsReBits, REFRATTR_DEPENDENT_CHANGE_SLICER_NEEDED))
                _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_DEPENDENT_CHANGE_SLICER_NEEDED);
            if (viewOnHiddenWorksheet && !CommonUtils.optionSet(viewsReBits, REFRATTR_VIEW_ON_HIDDEN_WORKSHEET))
                _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_VIEW_ON_HIDDEN_WORKSHEET);
            // With no pending refresh, quickRender on flags 0x00 ends as 0x19: QUICK_RENDER,
            // NOQUERY and NEEDS_REFRESH.
            if (quickRender)
            {
                if (!CommonUtils.optionSet(viewsReBits, REFRATTR_QUICK_RENDER))
                    _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_QUICK_RENDER);
                _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_NOQUERY);// it is implied that quickRender will not need
                                                                                                                        // to query(since that is the point of quickRender)
            }
            if (noQuery && !CommonUtils.optionSet(viewsReBits, REFRATTR_NOQUERY))
                _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_NOQUERY);

            // Set last and unconditionally, so every accepted call leaves the view pending.
            _viewNeedsRefreshDict[viewName] = CommonUtils.setBit(_viewNeedsRefreshDict[viewName], REFRATTR_VIEW_NEEDS_REFRESH);
        }

        /// <summary>
        /// Unknown names are not in the never-refreshed list and so report true; empty names report
        /// false.
        /// </summary>
        public bool hasViewBeenRefreshedAtLeastOnce(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
                return false;
            return !_viewHasNeverBeenRefreshedDict.Contains(viewName);
        }

        /// <summary>
        /// True only for a non-empty name still in the never-refreshed list.
        /// </summary>
        public bool shouldViewBePulledIntoRefresh(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
                return false;
            if (hasViewBeenRefreshedAtLeastOnce(viewName))
                return false;
            return true;
        }

        public bool doesViewNeedSlicerChanges(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
                return false;
            Int32 viewsReBits;
            if (!_viewNeedsRefreshDict.TryGetValue(viewName, out viewsReBits))
                return false;
            return (CommonUtils.isSet(viewsReBits, REFRATTR_DEPENDENT_CHANGE_SLICER_NEEDED));
        }

        public bool doesViewNeedQuickRender(string viewName)
        { 
            if (string.IsNullOrEmpty(viewName))
                return false;
            Int32 viewsReBits;
            if (!_viewNeedsRefreshDict.TryGetValue(viewName, out viewsReBits))
                return false;
            return (CommonUtils.isSet(viewsReBits, REFRATTR_QUICK_RENDER));
        }

        /// <summary>
        /// Defaults to true for empty or unknown names; otherwise true unless NOQUERY is set.
        /// </summary>
        public bool doesViewNeedQuery(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
                return true;
            Int32 viewsReBits;
            if (!_viewNeedsRefreshDict.TryGetValue(viewName, out viewsReBits))
                return true;
            return !(CommonUtils.isSet(viewsReBits, REFRATTR_NOQUERY));
        }

        /// <summary>
        /// Read by getViewListOnStandardRequest to bypass the active-sheet filter.
        /// </summary>
        internal bool forceViewRefreshOnOpen(string viewName)
        {
            if (string.IsNullOrEmpty(viewName)) // invalid name, assume we want to refresh
                return true;
            Int32 viewsReBits;
            if (!_viewNeedsRefreshDict.TryGetValue(viewName, out viewsReBits))
                return false; // if the view name does not map to our internal list of views, we don't want to always refresh
            return (CommonUtils.isSet(viewsReBits, REFRATTR_FORCEREFRESH_ONOPEN));
        }

        // Refresh operation setters
        public void setDoNotCommitWritebacks()
        { 
            _commitWritebacks = false;
        }

        public void setRefreshActiveSheetOnly()
        {
            _refreshActiveSheetOnly = true;
        }

        public void setWriteBackInProgress()
        {
            _writeBackInProgress = true;
        }

        /// <summary>
        /// A null list only switches on specified mode and keeps any list already stored; a given
        /// list is stored by reference.
        /// </summary>
        public void setSpecifyViewsToRefresh(List<string> viewNameList = null)
        {
            _specifyRefreshList = true;
            if(viewNameList != null)
                _specifiedRefreshViewList = viewNameList;
        }

        public void setWriteBackResponseHandler(WriteBackResponseHandler wbrh)
        {
            _wbrh = wbrh;
        }

        // Refresh actions
        public bool viewRefreshWorkToDo()
        {
            // Builds the full work list only to test whether it is empty, including any
            // quick-render calls the specified selection makes on views.
            string[] workToDoArray = getWorkToDo();
            return (workToDoArray.Length != 0);
        }

        /// <summary>
        /// Resolves the work list to View objects, logs and skips names with no registered view,
        /// and sorts with View's default ordering.
        /// </summary>
        public View[] getOrderedRefreshList()
        {
            List<View> outputList = new List<View>();
            string[] workToDoArray = getWorkToDo();

            if(workToDoArray.Length == 0)
                return outputList.ToArray();

            outputList = new List<View>(workToDoArray.Length);
            foreach(var item in workToDoArray)
            {
                if(!_viewDict.ContainsKey(item))
                    Global.DebugMessage("View not found for name " + item + " during fetching of refresh list.", Global.DebugMessageLevel.Warn);
                else
                    outputList.Add(_viewDict[item]);
            }
            outputList.Sort();
            return outputList.ToArray();
        }

        public bool refreshResultingFromWriteback()
        {
            return _writeBackInProgress;
        }

        /// <summary>
        /// Returns false when a write-back is in progress, when any pending view skips its query,
        /// or when commits were disabled for this refresh.
        /// </summary>
        public bool safeToSyncOnRefresh()
        {
            if(_writeBackInProgress)
                return false;
            if (atLeastOneNoQueryView())
                return false;
            if (!_commitWritebacks)
                return false;

            return true;
        }

        /// <summary>
        /// When no handler was set for this refresh, each call returns a new
        /// RefreshSyncResponseHandler.
        /// </summary>
        public WriteBackResponseHandler getResponseHandler()
        {
            if(_wbrh != null)
                return _wbrh;
            return new RefreshSyncResponseHandler();
        }

        /// <summary>
        /// Ends the refresh by resetting every per-refresh option; view flags are left for
        /// markViewRefreshed to clear.
        /// </summary>
        public void refreshCompletedNotification()
        {
            cleanUpAfterRefresh();
        }

        // Interface Methods
        public void refresh()
        {
            // Full refresh with recalculation, narrowed to the active sheet when the interface
            // asks for that.
            refreshQueryAndCalcOptions();
        }

        public void refreshNoRecalculation()
        {
            refreshQueryAndCalcOptions(false);
        }

        /// <summary>
        /// With a null list this selects every view not yet refreshed; a non-empty list restricts
        /// that to the named views.
        /// </summary>
        internal void refreshUninitializedViews(List<string> specifiedViewNames = null)
        {
            setRefreshUninitializedViews(specifiedViewNames);
            refreshCore();
        }

        /// <summary>
        /// Takes the names from the workbook's views rather than from _viewDict and refreshes them
        /// as an explicit list; with no interface or no views, nothing happens.
        /// </summary>
        internal void refreshAllViews()
        {
            if (_rai == null)
                return;

            List<View> allViews = _rai.getViewsFromBook();
            if (allViews == null || allViews.Count <= 0)
                return;

            var fullRefreshViewList = allViews.Select(view => view.name).ToList();
            refreshSpecifiedViews(fullRefreshViewList);
        }

        /// <summary>
        /// A quick-render request also turns off recalculation. Null or empty lists return before
        /// any option is set.
        /// </summary>
        internal void refreshSpecifiedViews(List<string> specifiedViewNameList, bool refreshQuickRender = false)
        {

            if (specifiedViewNameList == null || specifiedViewNameList.Count <= 0)
                return;
            bool recalc = true;

            if (refreshQuickRender)
            {
                setSpecifyQuickRender();
                recalc = false;
            }

            setSpecifyViewsToRefresh(specifiedViewNameList);
            refreshCore(recalc);
        }

        /// <summary>
        /// Refreshes exactly the views whose NEEDS_REFRESH flag is set, passed as an explicit list.
        /// </summary>
        internal void refreshViewsNeedingRefresh()
        {
            var specifiedViewNameList = getViewNamesNeedingRefresh();
            if (specifiedViewNameList.isNullOrEmpty())
                return;
            refreshSpecifiedViews(specifiedViewNameList);
        }


        // Private Methods
        // General
        private void refreshQueryAndCalcOptions(bool recalc = true)
        {

            // The active-sheet option is read from the interface on each call.
            if(_rai.refreshActiveSheetOnly())
                setRefreshActiveSheetOnly();

            refreshCore(recalc);
        }

        /// <summary>
        /// Every refresh entry point ends here; without an interface, nothing happens.
        /// </summary>
        private void refreshCore(bool recalc = true)
        {
            if (_rai == null)
                return;
            _rai.refresh(recalc);
        }
        private List<string> getViewNamesNeedingRefresh()
        {
            List<string> outputList = new List<string>();
            if (_viewNeedsRefreshDict == null || _viewNeedsRefreshDict.Keys.Count <= 0)
                return outputList;

            foreach (string name in _viewNeedsRefreshDict.Keys)
            {
                if (CommonUtils.isSet(_viewNeedsRefreshDict[name], REFRATTR_VIEW_NEEDS_REFRESH))
                {
                    outputList.Add(name);
                }
            }
            return outputList;
        }

        // Work Lists
        private void getViewListOnStandardRequest(List<string> viewNameList)
        {
            // Standard selection takes a pending view when it is forced on open, when all sheets
            // are refreshed, or when the active sheet's view list contains it.
            if(_rai == null)
                return;
            // Fetched once per call, even when all sheets are being refreshed.
            List<View> viewListFromActiveSheet = _rai.getViewsFromActiveSheet();

            foreach(var name in _viewDict.Keys)
            {
                if (_viewNeedsRefreshDict.ContainsKey(name))
                {
                    if (CommonUtils.isSet(_viewNeedsRefreshDict[name], REFRATTR_VIEW_NEEDS_REFRESH))
                    {
                        if (forceViewRefreshOnOpen(name) || // We need to pull in this view since it is an internal view which is not sessionless
                            !_refreshActiveSheetOnly || // We need to pull in the view since we are refreshing all sheets
                            viewListFromActiveSheet.Contains(_viewDict[name])) // We need to pull in this view since we are refreshing the active sheet, and this view is on it
                        {
                            viewNameList.Add(name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specified selection in priority order: uninitialized mode takes never-refreshed views,
        /// limited to the list when it has entries; with no list, it takes pending views; otherwise
        /// it takes exactly the listed names, whatever their flags. Names not in _viewDict are
        /// never returned.
        /// </summary>
        private void getViewListOnSpecifiedRequest(List<string> viewNameList)
        {
            foreach (var name in _viewDict.Keys)
            {
                if (_refreshUninitialized)
                {
                    if ((_specifiedRefreshViewList != null && _specifiedRefreshViewList.Count > 0 && !_specifiedRefreshViewList.Contains(name))
                        || !_viewHasNeverBeenRefreshedDict.Contains(name))
                        continue;
                }
                else if (_specifiedRefreshViewList == null)
                {
                    if (!_viewNeedsRefreshDict.ContainsKey(name) || !CommonUtils.isSet(_viewNeedsRefreshDict[name], REFRATTR_VIEW_NEEDS_REFRESH))
                        continue;
                }
                else if (!_specifiedRefreshViewList.Contains(name))
                    continue;

                // Calls the View's own viewNeedsRefresh, not this class's method, on every
                // selection pass.
                if (_specifyQuickRender)
                    _viewDict[name].viewNeedsRefresh(false, false, true, false);
                viewNameList.Add(name);
            }
        }

        /// <summary>
        /// Selected names come first, followed by the dependent views each View gathers, each
        /// appended once.
        /// </summary>
        private String[] getWorkToDo()
        {
            List<string> outputNameList = new List<string>();
            if(_specifyRefreshList)
                getViewListOnSpecifiedRequest(outputNameList);
            else
                getViewListOnStandardRequest(outputNameList);

            if(outputNameList.Count <= 0)
                return outputNameList.ToArray();

            List<string> dependentViewsNameList= new List<string>();
            foreach(String name in outputNameList)
            {
                // A view already collected as a dependent is not walked again.
                if(!dependentViewsNameList.Contains(name))
                    _viewDict[name].recurseAddDependentViewsForRefresh(dependentViewsNameList);
            }
            foreach(var name in dependentViewsNameList)
            {
                if(!outputNameList.Contains(name))
                    outputNameList.Add(name);
            }

            return outputNameList.ToArray();
        }

        private void setSpecifyQuickRender()
        {
            _specifyQuickRender = true;
        }

        private void setRefreshUninitializedViews(List<string> specifiedViewNames)
        {
            setSpecifyViewsToRefresh(specifiedViewNames);
            _refreshUninitialized = true;
        }

        /// <summary>
        /// Resets everything the setters changed, plus the transient sorting dependencies;
        /// _viewDict and the flag collections survive.
        /// </summary>
        private void cleanUpAfterRefresh()
        {
            _wbrh = null;
            _commitWritebacks = true;
            _refreshActiveSheetOnly = false;
            _writeBackInProgress = false;
            _specifyRefreshList = false;
            _specifiedRefreshViewList = null;
            _specifyQuickRender = false;
            _refreshUninitialized = false;
            _transientSortingDependencies.Clear();
        }

        /// <summary>
        /// Counts only views that are both pending and flagged NOQUERY.
        /// </summary>
        private bool atLeastOneNoQueryView()
        {
            if(_viewNeedsRefreshDict == null || _viewNeedsRefreshDict.Count <= 0)
                return false;

            foreach(string name in _viewNeedsRefreshDict.Keys)
            {
                if (CommonUtils.isSet(_viewNeedsRefreshDict[name], REFRATTR_VIEW_NEEDS_REFRESH) && CommonUtils.isSet(_viewNeedsRefreshDict[name], REFRATTR_NOQUERY))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returned by reference, so callers can change its contents; it is emptied in
        /// cleanUpAfterRefresh.
        /// </summary>
        public Dictionary<string, List<string>> transientSortingDependencies { get { return _transientSortingDependencies; } }
        public RefreshActiveInterface Rai { get { return _rai; } set { _rai = value; } }
    }
}
