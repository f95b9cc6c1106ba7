using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{

    public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
    {
        #region In Table Refresh

        /// <summary>
        /// Call after query execution
        /// Converts floating time range rules to non floating rules to prevent client from creating overlapping time ranges on the pebble database
        /// </summary>
        public void convertFloatingTimeRulesToPreventOverlap()
        {
            if (this.queries == null || this.queries.Length == 0)
                return;
            foreach (Query q in this.queries)
            {
                foreach (QueryHierarchy qh in q.getQueryHierarchies())
                {
                    if ((qh.membersPeriodPre != null && qh.membersPeriodPre.Length > 0) || (qh.membersPeriodPost != null && qh.membersPeriodPost.Length > 0))
                    {
                        if (qh.members != null && qh.members.Length > 0)
                        {
                            // Explicit members are cleared whenever period rules exist, so the
                            // hierarchy is driven only by the period ranges from this point on.
                            qh.members = null;
                        }
                        // track all time ranges.  This is used to determine duplicates, which can happen when members are deleted from the fact.
                        List<int> allPeriodRanges = new List<int>();
                        List<QueryPeriodMember> q1 = new List<QueryPeriodMember>();
                        if (qh.membersPeriodPre != null)
                        {
                            q1.AddRange(qh.membersPeriodPre);
                        }
                        if (qh.membersPeriodPost != null)
                        {
                            q1.AddRange(qh.membersPeriodPost);
                        }
                        List<QueryPeriodMember> membersToRemove = new List<QueryPeriodMember>();
                        q1.ForEach((queryPeriodMember) =>
                        {
                            // Each member covers every integer from rangeStart to rangeEnd
                            // inclusive, so start 3 and end 5 give 3, 4, 5. If rangeEnd is less
                            // than rangeStart the count is negative and Enumerable.Range throws.
                            IEnumerable<int> newPeriodRanges = Enumerable.Range(queryPeriodMember.rangeStart, queryPeriodMember.rangeEnd - queryPeriodMember.rangeStart + 1);
                            // Members are checked in order, pre members before post members, so
                            // when two ranges overlap the earlier one is kept and the later one is
                            // dropped. For example, 1..4 followed by 3..6 keeps 1..4 and removes
                            // 3..6.
                            if (allPeriodRanges.Any(i => newPeriodRanges.Contains(i)))
                            {
                                // duplicate range exists on hierarchy - will cause bad behavior when floating time rule is created
                                // must not set floating time rules until members are updated in fact and removed.
                                membersToRemove.Add(queryPeriodMember);
                            }
                            else
                            {
                                // Only kept ranges are recorded, so a removed member never blocks
                                // a later member.
                                allPeriodRanges.AddRange(newPeriodRanges);
                            }
                        });
                        // The pre and post arrays are rebuilt separately because membersToRemove
                        // can hold members from either list.
                        if (qh.membersPeriodPre != null && qh.membersPeriodPre.Count() > 0)
                        {
                            List<QueryPeriodMember> qpmListPre = qh.membersPeriodPre.ToList<QueryPeriodMember>();
                            // This matches by Contains, so it depends on how QueryPeriodMember
                            // defines equality. Each kept instance stays in its original order.
                            qpmListPre.RemoveAll((i) => membersToRemove.Contains(i));
                            qh.membersPeriodPre = qpmListPre.ToArray();
                        }
                        if (qh.membersPeriodPost != null && qh.membersPeriodPost.Count() > 0)
                        {
                            List<QueryPeriodMember> qpmListPost = qh.membersPeriodPost.ToList<QueryPeriodMember>();
                            qpmListPost.RemoveAll((i) => membersToRemove.Contains(i));
                            qh.membersPeriodPost = qpmListPost.ToArray();
                        }
                    }
                }
            }
        }

        #region Conversion Interface

        /// <summary>
        /// This always returns true. A caller cannot use the return value to learn whether anything
        /// was changed.
        /// </summary>
        public bool convert()
        {
            // ORDER DEPENDENCY: This needs to occur here or in book.readn 
            int fileVersion = getFileVersion();

            // The checks run in this order because version 52 with quick refresh turned on must be
            // handled before the general rule. That rule turns quick refresh off for version 52
            // and every earlier version.
            if (fileVersion == Constants.XML_Book_Version_52 && Global.QuickRefreshOnOpen == true)
            {
                this.refreshActiveSheetOnly = true;
            }
            else if (fileVersion <= Constants.XML_Book_Version_52)
            {
                // turn off quick refresh if earlier than 500 server.
                this.refreshActiveSheetOnly = false;
            }

            // Only version 52 books carry rollUpsAreWritable over to the table flag. Other
            // versions leave nonTimeRollUpWritable as it is.
            if (fileVersion == Constants.XML_Book_Version_52 && views != null)
            {
                foreach (View v in views)
                {
                    {
                        if (v is Table)
                        {
                            Table t = (Table)v;
                            Query q = t.getQuery();
                            if (q != null && q.rollUpsAreWritable == true)
                            {
                                t.nonTimeRollUpWritable = true;
                            }
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Executes the query and returns the QuerySlice resulting from the query.  If the
        /// query fails, then this method will report an error to the user.  The decision to report
        /// an error to the user is based on whether both table != null and cube == null.
        /// </summary>
        /// <param name="t">The Table queueing this query (may be null)</param>
        /// <param name="q">The Query to execute</param>
        /// <returns>A QuerySlice resulting from the query, or null if the query fails</returns>
        public QuerySlice queryExecute(Table t, Query q)
        {
            QuerySlice ret = null;
            try
            {
                ret = q.execute(true);
            }
            catch (System.Exception e)
            {
                Global.TraceException(e);

                // When no table is passed in, the owning table is found by matching its queryId to
                // the query name. That table is used for the message text and for the list of
                // fallback cubes.
                Table use_table = t;
                if (use_table == null)
                {
                	// This loop assumes views is not null. It runs only on the failure path.
                	foreach (View v in this.views)
                	{
                	    if (v is Table)
                	    {
                	        Table t1 = (Table)v;
                	        if (t1.queryId.CompareTo(q.name) == 0)
                	        {
                	            use_table = t1;
                	            break;
                	        }
                	    }
                	}
                }

                string base_msg = "";
                if (use_table != null)
                {
                     base_msg = string.Format(this._rmT.GetString("FMSTableKnownInErrorMsg"), use_table.name, use_table.row, use_table.column, use_table.sheet);
                }
                else
                {
                    base_msg = this._rmT.GetString("FMSTableUnknownInErrorMsg");
                }

                // If we have a query whose cube is null, then we will only warn the
                // user if the exception says that the cube is unavailable.
                // Otherwise, we simply throw the FMSAddInQueryException, and allow the caller to handle it.
                if (q.cube == null)
                {
                    // A status of -1 means the status could not be fetched, either because there
                    // is no service or because the call threw. In that case no cube-status text is
                    // added.
                    int status = -1;
                    FMExcelServiceInterface fmesi = this.serverProvider.getFMExcelService();
                    if (fmesi != null)
                    {
                        try
                        {
                            getVCubeStatusByCodeRequest req = new getVCubeStatusByCodeRequest();
                            req.code = q.cubeCode;
                            status = fmesi.getVCubeStatusByCode(req).status;
                        }
                        catch (System.Exception qe)
                        {
                            Global.TraceException(qe);
                        }
                    }

                    if (status > -1)
                    {
                        string msg1 = "";
                        // Statuses 0, 1 and any unknown value all give the not-available text.
                        // Only status 2 gives the permission text.
                        if (status == 0)
                        {
                            msg1 = "  " + this._rmT.GetString("FMSTableCubeNotAvailable");
                        }
                        else if (status == 1)
                        {
                            msg1 = "  " + this._rmT.GetString("FMSTableCubeNotAvailable");
                        }
                        else if (status == 2)
                        {
                            msg1 = "  " + this._rmT.GetString("FMSTableCubeLackingPermission");
                        }
                        else
                        {
                            msg1 = "  " + this._rmT.GetString("FMSTableCubeNotAvailable");
                        }
                        base_msg += msg1;
                    }

                    // The first compatible cube becomes the fallback by setting cubeCode. The
                    // check that follows relies on q.cube being resolved from that code.
                    if (use_table != null)
                    {
                        Cube[] cs = use_table.getCompatibleCubes();
                        if (cs != null && cs.Length > 0)
                        {
                            q.cubeCode = cs[0].Code;
                        }
                    }
                    
                    // If q.cube is still null here, no fallback cube was found, and the failure is
                    // reported without a retry.
                    if (q.cube != null)
                    {
                        try
                        {
                            // The warning appears only after the retry on the switched cube
                            // succeeds. On success, the retried result is returned normally with
                            // no exception.
                            ret = q.execute(true);

                            AppMessageBox.Show(base_msg + "  " + this._rmT.GetString("FMSTableSwitchedCubeErrorMsg"), null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                        catch (System.Exception qe)
                        {
                            Global.TraceException(qe);
                            AppMessageBox.Show(base_msg + "  " + this._rmT.GetString("FMSTableNotSwitchedCubeErrorMsg"));
                            // throw the fms add-in exception anyway so that the caller knows that
                            // the query failed (even though it did execute against a switched cube)
                            throw new FMSAddInQueryException();
                        }
                    }
                    else
                    {
                        // Tables that allow data entry get their own message, because they cannot
                        // work at all without a valid cube.
                        if (use_table != null && !(use_table.readOnly))
                        {
                            AppMessageBox.Show(base_msg + "  " + this._rmT.GetString("FMSTableBadCubeForDataEntryErrorMsg"));
                        }
                        else
                        {
                            AppMessageBox.Show(base_msg + "  " + this._rmT.GetString("FMSTableNotSwitchedCubeErrorMsg"));
                        }

                        // throw the fms add-in exception anyway so that the caller knows that
                        // the query failed
                        throw new FMSAddInQueryException();
                    }
                }
                else
                {
                    string msg2 = this._rmT.GetString("FMSTableUnknownFailErrorMsg");
                    // The query object was assigned a cube, so that means the query was
                    // specifically designated to execute against some cube.
                    // However, since the query failed, for some reason, we need to check to see whether
                    // the problem is because the query is configured in such a way that querying at our
                    // target against the designated cube cannot be successful.
                    if (this.serverProvider != null)
                    {
                        TargetProviderInterface tpi = this.serverProvider.getTPI();
                        // The missing-target-member check applies only in TARGET budget mode. When
                        // a target member is configured but does not exist in the cube's target
                        // hierarchy, the generic failure text is replaced.
                        if (tpi != null && tpi.getBudgetMode() == Constants.BudgetMode.Entry)
                        {
                            Hierarchy th = q.cube.getTargetHierarchy();
                            if (th != null)
                            {
                                int targetMemberId = tpi.getTargetMember(th.dimensionDTO.ID, th.Id);
                                // A target member id of -1 means no target member is set, so there
                                // is nothing to check.
                                if (targetMemberId != -1)
                                {
                                    if (th.getMember(targetMemberId) == null)
                                    {
                                        msg2 = String.Format(this._rmT.GetString("FMSTableMissingTargetMemberErrorMsg"), targetMemberId, th.Code);
                                    }
                                }
                            }
                        }
                    }

                    // Every failure path that does not recover shows a message and then throws
                    // FMSAddInQueryException. Callers see a null return only if execute itself
                    // returns null without throwing.
                    AppMessageBox.Show(base_msg + "  " + msg2);                    
                    
                    // throw the fms add-in exception anyway so that the caller knows that
                    // the query failed
                    throw new FMSAddInQueryException();
                }                
            }

            return ret;
        }

        #endregion Conversion Interface

        #region Refresh

        public void refresh()
        {
            if (refreshManager == null)
                return;
            refreshManager.refresh();
        }

        public void refreshAllViews()
        {
            if (refreshManager == null)
                return;
            refreshManager.refreshAllViews();
        }

        public void refreshSpecifiedViews(List<string> specifiedViewNameList, bool refreshQuickRender = false)
        {
            if (refreshManager == null)
                return;
            refreshManager.refreshSpecifiedViews(specifiedViewNameList, refreshQuickRender);
        }

        public void refreshUninitializedViews(List<string> specifiedViewNames = null)
        {
            if (refreshManager == null)
                return;
            refreshManager.refreshUninitializedViews(specifiedViewNames);
        }

        public void refreshViewsNeedingRefresh()
        {
            if (refreshManager == null)
                return;
            refreshManager.refreshViewsNeedingRefresh();
        }

        /// <summary>
        /// Marks and refreshes all tables that are supposed to be refreshed on a writeback to the given cube.
        /// Primarily used by the customer target entities, text and background color sheets.
        /// </summary>
        /// <param name="cube">The cube that was written to.</param>
        public void refreshOnWriteback(Cube cube)
        {
            // Tables are only marked here. A single refresh at the end then processes every table
            // marked by this writeback.
            if (cube == null) return;

            if (views.isNullOrEmpty()) return;

            foreach (View v in views)
            {
                Table t = v as Table;

                if (t is not null)
                {
                    Query q = t.getQuery();

                    // A table is refreshed when its cube shares a writable fact set with the cube
                    // that was written, not only when it is the same cube.
                    if (q is not null && q.cube is not null && q.cube.sharesWritableFactSet(cube))
                    {
                        t.viewNeedsRefresh(false, false, false, false);
                    }
                }
            }

            this.refresh();
        }

        public override bool checkPerformRefresh()
        {
            if (!base.checkPerformRefresh())
                return false;
            if (!this.offline)
            {
                // Online refreshes need a logged-in server provider. Offline books skip this
                // check.
                if (this.serverProvider == null || !this.serverProvider.isLoggedIn())
                    return false;
            }
            return true;
        }

        private void syncOnRefresh()
        {
            // sync on refresh
            if (this.offline)
            {
                return;
            }

            // The sync runs only when the refresh manager allows it. Committed transactions are
            // synchronised before any query runs, so the queries see the written values.
            if (!this.refreshManager.safeToSyncOnRefresh()) return;
            // assumption: this should be the refresh of the main book level and therefore
            // it is safe to initiate a sync from here
            WriteBackResponseHandler responseHandler = this.refreshManager.getResponseHandler();
            string transactionXML = "";
            bool changeSucceeded = false;
            this.synchronizeCommittedTransactions(Constants.WBM_NoSupp, responseHandler, out transactionXML, out changeSucceeded);
        }

        public override bool preRefresh()
        {
            // _refCt counts nested refreshes. The dictionary is created only by the outermost
            // preRefresh, so nested refreshes share it.
            _refCt++;

            if (_refCt == 1)
            {
                ///
                /// Create a new dictWrittenValuesByCV Dictionary.
                /// 

                dictWrittenValuesByCV = new Dictionary<string, object>();
            }

            return base.preRefresh();
        }

        private void refreshWorkList(View[] viewsToRefresh)
        {
            #region Logging views being refreshed
            if (viewsToRefresh != null && viewsToRefresh.Length > 0)
            {
                try
                {
                    string workListInternal = "View refresh order (internal name): ";
                    string workListExternal = "View refresh order (external name): ";
                    foreach (View vIter in viewsToRefresh)
                    {
                        // The log shows each view's type name after the last dot of ToString(). If
                        // there is no dot, LastIndexOf returns -1 and the whole string is used.
                        int offsetInd = vIter.ToString().LastIndexOf(".");
                        string endPart = " (" + vIter.ToString().Substring(offsetInd + 1) + "), ";
                        workListInternal += vIter.name;
                        workListInternal += endPart;

                        workListExternal += vIter.clientName;
                        workListExternal += endPart;
                    }
                    Global.DebugMessage(workListInternal, Global.DebugMessageLevel.Info);
                    Global.DebugMessage(workListExternal, Global.DebugMessageLevel.Info);
                }
                catch
                {
                }
            }
            #endregion

            // Unlike the logging block above, this loop has no null check, so viewsToRefresh must
            // not be null here.
            foreach (View v in viewsToRefresh)
            {
                #region Queries

                Table t = v as Table;
                if (t is null) continue;

                // Make sure that we got a query for this table.
                if (!t.doesViewNeedQuery())
                {
                    Global.DebugMessage("No query option found for " + t.name + ".", Global.DebugMessageLevel.Info);
                    continue;
                }

                try
                {
                    // Query Pre-fetch
                    t.preQuery();

                    // The table is passed as null, so queryExecute finds the table by query name
                    // when it builds error messages.
                    queryExecute(null, t.getQuery());

                    // Query Post-fetch
                    t.postQuery();
                }
                catch (Exception e)
                {
                    Global.TraceException(e, "Query failed to execute for Query " + t.getQuery().name + ".");
                    // Any query failure stops the whole refresh before any view is rendered,
                    // because all queries run before the render loop.
                    throw e; // Bubbling this up.
                }

                #endregion Queries
            }

            #region Perf Refreshing

            this.ptRefreshTotal = new PerfTimer("<<<<<<< Time spent in refreshing views in total: {0}s.");
            this.ptFormulaCells = new PerfTimer("<<<<<<< Time spent grabbing formula cells: {0}s.");

            ptRefreshTotal.start();
            this.inBookRefresh = true;

            // The views are rendered in the given order. Formula cells are fetched only while the
            // last view refreshes, so for 3 views that happens when viewCt is 2.
            int maxViewsPerRefresh = viewsToRefresh.Length;
            int viewCt = 0;
            
            // Now we will refresh the views
            foreach (View v in viewsToRefresh)
            {
                #region Refresh views

                this.allowFormulaCellsFetch = false;
                // If this is the last view to be refreshed, then
                // allow the FormulaCells to be gathered.
                if (viewCt == maxViewsPerRefresh -1)
                {
                    this.allowFormulaCellsFetch = true;
                }

                v.elementRefresh();
                refreshManager.markViewRefreshed(v.name);

                viewCt++;

                // The flag is reset after each view so that it never stays on for views that come
                // later.
                this.allowFormulaCellsFetch = false;

                #endregion Refresh views (for t in viewsToRefresh)
            }

            // If elementRefresh throws, inBookRefresh stays true and the timers do not stop,
            // because nothing here resets them on failure.
            this.inBookRefresh = false;

            ptRefreshTotal.end();

            ptRefreshTotal.display(Global.DebugMessageLevel.Info, 100);
            ptFormulaCells.display(Global.DebugMessageLevel.Info, 100);

            #endregion Perf Refreshing
        }

        /// <summary>
        /// onRefresh
        /// 
        /// This method can be called at any time by any view object.  We will look
        /// at the refreshManager to check to see whether there is anything to refresh.
        /// </summary>
        public override void onRefresh()
        {
            base.onRefresh();

            // The refresh manager decides whether there is any work. If there is none, the method
            // returns before the sync, so no sync happens.
            if (!refreshManager.viewRefreshWorkToDo())
                return;

            // first call to refresh - this is our book level and will already
            // be in sync.
            syncOnRefresh();

            // second - refresh the work list
            View[] viewsToRefresh = refreshManager.getOrderedRefreshList();

            refreshWorkList(viewsToRefresh);

        } // end onRefresh    

        public override void postRefresh(bool refreshSuccessful)
        {
            base.postRefresh(refreshSuccessful);

            // This is the reverse of preRefresh: the dictionary is released only when the
            // outermost refresh ends. The counter is clamped at zero so that an extra postRefresh
            // cannot make it negative.
            if (_refCt == 1)
            {
                /// 
                /// Clean up the dictWrittenValuesByCV Dictionary.
                /// 
                dictWrittenValuesByCV = null;
            }

            _refCt--;
            if (_refCt < 0)
                _refCt = 0;
            refreshManager.refreshCompletedNotification();
        } // end postRefresh

        #endregion Refresh

        #region Queries/Formulas Issues

        /// <summary>
        /// Called before we write all values to the database.
        /// </summary>
        public void checkForReconcileRulesAndDimensions()
        {
            if (readOnly) return;

            View[] viewArray = this.views;
            if (viewArray == null || viewArray.Length == 0) return;

            foreach (View v in viewArray)
            {
                {
                    Table t = v as Table;

                    if (t is not null)
                    {
                        t.auditReconcileRulesAndDimensions();
                    }
                }
            }
        }

        #endregion Queries/Formulas Issues

        #region Book reset methods

        public void reset()
        {
            _du = null;

            // Cached query state is reset, and the CDA hashtable is replaced rather than set to
            // null, so callers can still look things up in it afterwards.
            if (queries != null && queries.Length > 0)
            {
                foreach (Query q in queries)
                {
                    q.reset(true);
                }
            }

            _htCDA = new Hashtable();
        }

        #endregion Book reset methods

        #region Dimensionality/Cubes

        public Cube[] getCubes()
        {
            return this.cubes;
        }

        public Cube[] getCubes(bool writeableOnly)
        {
            Cube[] cubesToScreen = this.getCubes();

            if (!writeableOnly)
            {
                return cubesToScreen;
            }

            // When only writeable cubes are wanted, an empty result is returned as null, never as
            // an empty array.
            if (cubesToScreen == null || cubesToScreen.Length == 0)
            {
                return null;
            }
            
            // Writeable cubes only are those designated by the server as writeable
            TargetProviderInterface tpi = this.serverProvider.getTPI();
            // Without a target provider, the method returns the unfiltered cubes even though only
            // writeable cubes were requested.
            if (tpi == null)
            {
                // If we don't have a TPI (which would have to be because we're not offline and the
                // user isn't logged in), then just return whatever is there
                return cubesToScreen;
            }
            int[] writeableCubeIds = tpi.getTargetVCubes();

            if (writeableCubeIds == null || writeableCubeIds.Length == 0)
            {
                return null;
            }

            // Writeable cubes are those whose Id is in the target VCube list. The order of the
            // book's cubes is kept, and each cube is added at most once.
            ArrayList tmpCubes = new ArrayList();
            foreach (Cube c in cubesToScreen)
            {
                foreach (int ival in writeableCubeIds)
                {
                    if (c.Id == ival)
                    {
                        tmpCubes.Add(c);
                        break;
                    }
                }
            }

            if (tmpCubes.Count > 0)
            {
                return (Cube[])(tmpCubes.ToArray(typeof(Cube)));
            }
            else
            {
                return null;
            }
        }

        public Cube getCube(string cube)
        {
            // Cube codes are compared without regard to case, and the first match wins.
            if (cube == null || cube.Length <= 0) return null;
            Cube[] cubes = getCubes();

            if (cubes == null || cubes.Length == 0)
                return null;

            foreach (Cube c in cubes)
            {
                if (c.Code.ToUpper().CompareTo(cube.ToUpper()) == 0)
                {
                    return c;
                }
            }

            return null;
        }

        public Dictionary<int, List<int>> getAncestorOrdinals(int vcid, int dimTypeId)
        {
            if (this.ofld == null) return null;

            int[] dId;
            string[] dCompressedAncestors;

            this.ofld.getAncestorOrdinals(vcid, dimTypeId, out dId, out dCompressedAncestors);

            if (dId == null || dId.Length == 0) return null;

            if (dCompressedAncestors == null || dCompressedAncestors.Length == 0) return null;

            // The ids and the compressed ancestor strings are matched by position, so a length
            // mismatch makes the whole result null.
            if (dId.Length != dCompressedAncestors.Length) return null;

            Dictionary<int, List<int>> dictAncestors = new Dictionary<int, List<int>>();
            for (int i = 0; i < dId.Length; i++)
            {
                // Only the first entry for a repeated id is kept. Later duplicates are ignored.
                if (!dictAncestors.ContainsKey(dId[i]))
                {
                    int[] ancestorOrdinals = CommonUtils.uncompressStringToIntArray(dCompressedAncestors[i]);
                    List<int> ancestors = new List<int>(ancestorOrdinals.Length);
                    ancestors.AddRange(ancestorOrdinals);
                    dictAncestors.Add(dId[i], ancestors);
                }
            }

            return dictAncestors;
        }

        /// <summary>
        /// Retrieves the Cube (or SupplementalTableCube) object that this Book
        /// mentions by a specific name.  This method will search through
        /// the same list as getCubes() does, but will also include supplemental
        /// table cubes - to do this, this method must enumerate through the Views
        /// and search for SupplementalTables, and retrieve their underlying
        /// SupplementalTableCubes.
        /// </summary>
        /// <param name="cube">The code corresponding to the cube to retrieve</param>
        /// <returns>The Cube (or SupplementalTableCube) object that has the specified
        /// code, or null if one cannot be found.</returns>
        public Cube getCubeFromFullList(string cube)
        {
            Cube c = null;

            // First just see whether it's corresponding to a "regular" cube
            c = this.getCube(cube);

            if (c != null) return c;

            // If not found, search through all supplemental tables
            foreach (View v in this.views)
            {
                if (v is SupplementalTable)
                {
                    SupplementalTableCube stc = ((SupplementalTable)v).getSupplementalTableCube();
                    // Unlike getCube, supplemental cube codes are compared with case taken into
                    // account, and views must not be null here.
                    if (stc != null && stc.Code.CompareTo(cube) == 0)
                    {
                        return stc;
                    }
                }
            }

            // If we got this far, not found
            return null;
        }

        #endregion Dimensionality/Cubes

        private bool setOrUpdateTableTokens(List<string> tableIdList, DPTokenAction dpAction, DPTokenDelta force)
        {
            // A book with no views, or a read-only book, counts as success. A missing server
            // provider counts as failure.
            if (this.views == null) return true;

            if (this.readOnly) return true;

            if (this.serverProvider == null) return false;

            List<DataProtectionQuery> tokenSetList = new List<DataProtectionQuery>();
            Dictionary<Table, DataProtectionInfo> dictTable2DPInfo = new Dictionary<Table, DataProtectionInfo>();

            foreach (string tableId in tableIdList)
            {
                Table t = getTable(tableId);

                if (t == null) continue;

                if (!t.supportsTokens()) continue;

                // The same table can appear more than once in the id list but is sent only once.
                if (dictTable2DPInfo.ContainsKey(t)) continue;

                DataProtectionInfo dpi = t.getProtectionInformation(-1);

                // Unless an update is forced, a table is sent only when its newly computed
                // protection info differs from the info last recorded.
                if (force != DPTokenDelta.DP_ForceUpdate && dpi.equals(t.dataProtectionInfo))
                {
                    continue;
                }

                tokenSetList.Add(dpi.convertToDPQ());
                dictTable2DPInfo.Add(t, dpi);
            }

            if (tokenSetList.Count > 0)
            {
                Global.DebugMessage("Attempting token operation: " + dpAction.ToString() + ", Token: " + entityToken, Global.DebugMessageLevel.Info);
                int retCode = -1;
                try
                {
                    FMExcelServiceInterface fmesi = this.serverProvider.getFMExcelService();
                    if (dpAction == DPTokenAction.DP_SetTokens)
                    {
                        // The set and update calls both send the book's entityToken together with
                        // every changed table's query.
                        retCode = fmesi.setToken(new setTokenRequest() { token = this.entityToken, dataProtectionQueryList = tokenSetList.ToArray() }).response;
                    }
                    else
                    {
                        retCode = fmesi.updateToken(new updateTokenRequest() { token = this.entityToken, dataProtectionQueryList = tokenSetList.ToArray() }).response;
                    }

                    // Each table's recorded info is updated only after the server returns a
                    // non-negative code. Because of this, a failed call is retried as a delta next
                    // time.
                    if (retCode >= 0)
                    {
                        Global.DebugMessage("Token operation was successful according to the midtier. " + dpAction.ToString() + ", Token: " + entityToken, Global.DebugMessageLevel.Info);
                        foreach (Table t in dictTable2DPInfo.Keys)
                        {
                            t.dataProtectionInfo = dictTable2DPInfo[t];
                        }
                    }
                    else
                    {
                        Global.DebugMessage("Failed to set or update tokens for data protection query objects. " + retCode, Global.DebugMessageLevel.Error);
                        return false;
                    }
                }
                catch (System.Exception e)
                {
                    Global.TraceException(e, "Failure when attempting to set or update tokens in midtier.");
                    return false;
                }
            }
            else
            {
                Global.DebugMessage("Token operation was NOT performed as a delta was not detected. " + dpAction.ToString() + ", Token: " + entityToken, Global.DebugMessageLevel.Info);
            }

            return true;
        }

        /// <summary>
        /// Sets the data protection information on a single table or a lis tof tables.
        /// </summary>
        /// <param name="tableIdList"></param>
        /// <param name="dpAction"></param>
        private bool setOrUpdateTableTokens(List<string> tableIdList, DPTokenAction dpAction)
        {
            return setOrUpdateTableTokens(tableIdList, dpAction, DPTokenDelta.DP_DeltaUpdate);
        }

        public bool setAllTableTokens(DPTokenAction dpAction)
        {
            View[] viewArray = this.views;

            if (viewArray == null) return true;

            if (this.readOnly) return true;

            if (this.serverProvider == null) return false;

            List<string> tableIdList = new List<string>();

            foreach (View v in viewArray)
            {
                if (v is Table)
                {
                    Table t = (Table)v;

                    if (t.supportsTokens())
                    {
                        tableIdList.Add(t.name);
                    }
                }
            }

            if (tableIdList.Count > 0)
            {
                // Setting all tables forces the update, so every table that supports tokens is
                // sent even when its info has not changed.
                return setOrUpdateTableTokens(tableIdList, dpAction, DPTokenDelta.DP_ForceUpdate);
            }
            else
            {
                return true;
            }
        }

        public bool setAllTableTokens()
        {
            return setAllTableTokens(DPTokenAction.DP_SetTokens);
        }

        /// <summary>
        /// Sets the data protection information on all tables.
        /// </summary>
        public void setDataProtectionInfoInMidtierOnAllTablesIfNeeded()
        {
            if (views == null || views.Length == 0) return;

            List<string> tableIdList = new List<string>();

            // get all visible views except for the supplemental tables
            foreach (View v in views)
            {
                // Supplemental tables are included here when they are Tables. Tables without token
                // support are filtered out later in setOrUpdateTableTokens.
                if (v is Table)
                    tableIdList.Add(v.name);
            }

            this.setDataProtectionInfoInMidtierIfNeeded(tableIdList);
        }

        /// <summary>
        /// Sets the data protection information only if we believe that the data protection
        /// information we have on record does not match that which is in the Midtier.
        /// </summary>
        /// <param name="tableIdList"></param>
        /// <returns></returns>
        public bool setDataProtectionInfoInMidtierIfNeeded(List<string> tableIdList)
        {
            if (tableIdList.Count <= 0)
            {
                return true;
            }
            else
            {
                return this.setOrUpdateTableTokens(tableIdList, DPTokenAction.DP_UpdateTokens);
            }
        }

        public void resetLinkedTableNames()
        {
            this._htLinkedTableNames = null;
        }

        /// <summary>
        /// Gets the Query object that represents the query that a shared
        /// slicer table is linked to.
        /// </summary>
        /// <param name="listeningQuery">The listening Query.</param>
        /// <param name="dimTypeCode">The dimension type that the shared slicer is based on</param>
        /// <returns>The Query object representing the linked query, as explained above.</returns>
        public Query getLinkedQuery(Query listeningQuery, string dimTypeCode)
        {
            if (listeningQuery == null) return null;

            if (dimTypeCode == null || dimTypeCode.Length == 0) return null;

            string listeningTableName = null;

            // The cache key joins the query name and the dimension code with an underscore.
            string hashIndex = listeningQuery.name + "_" + dimTypeCode;

            // The cache holds null results as well, so a query and dimension pair with no linked
            // table is not searched again until resetLinkedTableNames is called.
            if (this._htLinkedTableNames != null && this._htLinkedTableNames.ContainsKey(hashIndex))
            {
                listeningTableName = (string)this._htLinkedTableNames[hashIndex];
            }
            else
            {
                Table listeningTable = null;
                if (this.views == null || this.views.Length == 0) return null;
                foreach (View v in this.views)
                {
                    if (v is Table)
                    {
                        Table t = (Table)v;
                        if (t.getQuery() == listeningQuery)
                        {
                            listeningTable = t;
                            break;
                        }
                    }
                }

                if (listeningTable == null) return null;

                SharedSlicer[] sharedSlicers = listeningTable.getSharedSlicers();

                if (sharedSlicers == null || sharedSlicers.Length == 0) return null;

                foreach (SharedSlicer ss in sharedSlicers)
                {
                    if (ss.dimTypeCode != null)
                    {
                        // The first slicer with a matching dimension code gives the source table
                        // name.
                        if (ss.dimTypeCode.CompareTo(dimTypeCode) == 0)
                        {
                            listeningTableName = ss.sourceTableName;
                            break;
                        }
                        else if (listeningTableName != null)
                        {
                            break;
                        }
                    }
                }
                if (this._htLinkedTableNames == null)
                    this._htLinkedTableNames = new Hashtable();
                this._htLinkedTableNames[hashIndex] = listeningTableName;
            }
            if (listeningTableName == null) return null;

            View linkedView = this.getView(listeningTableName);

            if (linkedView == null || !(linkedView is Table))
            {
                return null;
            }

            return ((Table)linkedView).getQuery();
        }

        /// <summary>
        /// Gets the Table object corresponding to the Query that has been
        /// input to this method.
        /// </summary>
        /// <param name="query">The query for which we will try to find a corresponding table</param>
        /// <returns>the Table object consuming the query, or null if not found</returns>
        private Table getTableFromQuery(Query query)
        {
            if (this.views == null || this.views.Length < 1) return null;

            foreach (View v in this.views)
            {
                if (v is Table)
                {
                    Table tmpt = (Table)v;
                    {
                        // A table matches only if it has a query and a non-empty queryId. The
                        // match is then made on queryId against the query name, with case taken
                        // into account.
                        if (tmpt.getQuery() != null && tmpt.queryId != null && tmpt.queryId != String.Empty)
                        {
                            if (tmpt.queryId.CompareTo(query.name) == 0)
                            {
                                return tmpt;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public bool isQueryConsumerNonTimeWritableRollUps(Query query)
        {
            Table consumerTable = getTableFromQuery(query);

            if (consumerTable == null) return false;

            // Non-time rollups count as writable either through the flag set during conversion or
            // through automatic allocation.
            if (consumerTable.nonTimeRollUpWritable || consumerTable.automaticAllocationEnabled())
            {
                return true;
            }
            
            return false;
        }

        public bool isQueryConsumerTimeWritableRollUps(Query query)
        {
            Table consumerTable = getTableFromQuery(query);

            if (consumerTable == null) return false;

            return consumerTable.timeRollUpEnabled();
        }

        #region MetaData Methods/Properties


        public View getView(string view)
        {
            // View names are compared without regard to case. Both views and the name must be
            // non-null.
            foreach (View v in this.views)
            {
                if (v.name.ToUpper().CompareTo(view.ToUpper()) == 0)
                {
                    return v;
                }
            }

            return null;
        }

        public Table getTable(string table)
        {
            View v = this.getView(table);

            if (v is Table)
            {
                return (Table)v;
            }

            return null;
        }

        public Query getQuery(string query)
        {
            // Query names are compared without regard to case. Both queries and the name must be
            // non-null.
            foreach (Query q in this.queries)
            {
                if (q.name.ToUpper().CompareTo(query.ToUpper()) == 0)
                {
                    return q;
                }
            }

            return null;
        }

        public string getUserTableName(string internalTableName)
        {
            string ret = null;

            Table t = getTable(internalTableName);

            if (t != null)
            {
                ret = t.userName;
            }

            return ret;
        }

        #endregion MetaData Methods/Properties
    }
}
