/*
 * Handles the book's side of write-back: it opens and closes write transactions, turns each edited
 * crossing into a write-back record through the write-back manager, and reacts to the manager's
 * written events by unhighlighting, updating or flagging the affected tables before refreshing.
 * getViewWithWriteback finds the table that holds a record and also marks that table for
 * re-render, so several methods call it just for that flagging. A counter shared by the begin and
 * end transaction methods decides when the per-step timer dictionary is created, displayed and
 * discarded, so each begin must be paired with an end. The rest caches write-back providers by
 * name, reapplies committed records to query results, exposes version and offline data, and packs
 * a query result into one compressed offline row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
    {
        /// <summary>
        /// Scans the views in order and stops at the first Table that holds this record: its
        /// consumer view data is keyed by the record, its refresh list contains the record, or the
        /// record is an ODCS fact whose non-empty tableId equals the view's name. The matched table
        /// is flagged through viewNeedsRefresh with quickRender passed along. Non-Table views are
        /// skipped, and null comes back when views is null or nothing matches.
        /// </summary>
        private View getViewWithWriteback(WriteBackData wbd, bool quickRender = false)
        {
            if (views == null)
                return null;
            View targetView = null;
            bool found = false;
            TransientWBViewData mTWBVD = null;
            foreach (View i in views)
            {
                if (i is Table)
                {
                    Table t = (Table)i;
                    if (t.consumerWBViewDataDict != null && t.consumerWBViewDataDict.Count >= 1 && t.consumerWBViewDataDict.TryGetValue(wbd, out mTWBVD))
                        found = true;
                    // The tests run in order, and a later test runs only when the earlier ones
                    // failed, so the first test that matches decides.
                    if (!found)
                    {
                        if (i.wbdRefreshList != null && i.wbdRefreshList.Count > 0 && i.wbdRefreshList.Contains(wbd))
                            found = true;
                    }
                    if (!found && wbd is WriteBackDataODCSFact)
                    {
                        WriteBackDataODCSFact odcsFact = (WriteBackDataODCSFact)wbd;
                        // Only ODCS fact records carry a tableId, so this third test reaches the
                        // table by name even when neither collection holds the record.
                        if (odcsFact.tableId != null && odcsFact.tableId.Length > 0 && i.name.CompareTo(odcsFact.tableId) == 0)
                            found = true;
                    }

                    // A match breaks out of the loop, so found is always false again at the start
                    // of the next iteration.
                    if (found)
                    {
                        targetView = i;
                        // The table is flagged before it is returned; apart from quickRender,
                        // every flag is passed as false.
                        t.viewNeedsRefresh(false, false, quickRender, false);
                        break;
                    }
                }
            }
            return targetView;
        }
        /// <summary>
        /// Takes the committed records selected by wbdsToBeSynced from the write-back manager,
        /// flags each record's table through getViewWithWriteback, removes those committed items,
        /// then refreshes once. When nothing is committed it returns before removing anything or
        /// refreshing.
        /// </summary>
        public void clearCommittedAndRefresh(int wbdsToBeSynced)
        {
            List<Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackData> lWBD = writeBackManager.getCommittedWriteBackDataobjects(wbdsToBeSynced);
            if (lWBD == null || lWBD.Count <= 0)
                return;
            foreach (Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackData wbd in lWBD)
            {
                getViewWithWriteback(wbd);
            }
            writeBackManager.removeCommittedItems(wbdsToBeSynced);
            refresh();
        }
        /// <summary>
        /// Builds a set of the names of the views on the active sheet, each mapped to true.
        /// Hashtable.Add throws ArgumentException on a duplicate key, so two views on one sheet
        /// with the same name make this throw.
        /// </summary>
        public Hashtable getActiveViewHashTable()
        {
            List<View> viewsOnActiveSheet = rai.getViewsFromActiveSheet();
            Hashtable ht = new Hashtable(viewsOnActiveSheet.Count);
            foreach (View v in viewsOnActiveSheet)
                ht.Add(v.name, true);
            return ht;
        }
        /// <summary>
        /// Handles the write-back manager's written event. When written is non-empty, the tables
        /// touched by the merged records are unhighlighted and their cubes get a new write-back
        /// version. Otherwise each record that applies bolding has its value pushed straight into
        /// its table's data, and failed records flag their tables. Both paths then handle stored
        /// failures, may refresh, and navigate to a selected failed crossing.
        /// </summary>
        public void written(WriteBackTransactionCookie wbtc, WriteBackResponseHandler wbrh, List<WriteBackData> written, List<WriteBackData> newlyCommitted, bool moreWritesComing)
        {
            // Each timer measures one phase, and all of them are displayed together at the end of
            // the method.
            List<PerfTimer> timers = new List<PerfTimer>();
            PerfTimer ptWrittenTotal = new PerfTimer("Total book written event time: {0}");
            PerfTimer ptWriteListUpdateTime1 = new PerfTimer("   -of that {0} was spent compiling the list to process");
            PerfTimer ptPrepForHighlight = new PerfTimer("   -of that {0} was spent determining what views to process");
            PerfTimer ptCrossingQueryExpensive = new PerfTimer("   -of that {0} was spent on expensive query coordinate");
            PerfTimer ptCrossingQueryCheap = new PerfTimer("   -of that {0} was spent on cheap query coordinate");
            PerfTimer ptUpdateValue = new PerfTimer("   -of that {0} was spent updating values");
            PerfTimer ptRefresh = new PerfTimer("   -of that {0} was spent on refresh/render");
            timers.Add(ptWrittenTotal);
            timers.Add(ptWriteListUpdateTime1);
            timers.Add(ptPrepForHighlight);
            timers.Add(ptCrossingQueryExpensive);
            timers.Add(ptCrossingQueryCheap);
            timers.Add(ptUpdateValue);
            timers.Add(ptRefresh);

            ptWrittenTotal.start();
            ptWriteListUpdateTime1.start();

            List<WriteBackData> completeWBDList = new List<WriteBackData>();
            int completeWBDListCapacity = 0;

            // Puts the refresh manager into active-sheet-only mode before any refresh this event
            // may trigger.
            refreshManager.setRefreshActiveSheetOnly();

            // Sizes the merged list exactly: 3 written plus 2 newly committed gives a capacity of
            // 5. When both lists are empty, the empty list created above is kept and the loops
            // below do nothing.
            if (written != null && written.Count > 0)
                completeWBDListCapacity = written.Count;

            if(newlyCommitted!=null && newlyCommitted.Count>0)
                completeWBDListCapacity += newlyCommitted.Count;

            if (completeWBDListCapacity > 0)
            {
                completeWBDList = new List<WriteBackData>(completeWBDListCapacity);
                // Written records come before newly committed ones, so later loops process them in
                // that order.
                if (written != null)
                    completeWBDList.AddRange(written);
                if (newlyCommitted != null)
                    completeWBDList.AddRange(newlyCommitted);
            }

            ptWriteListUpdateTime1.end();

            // A local copy of the views array, used only for the null check and the length check
            // in the second pass.
            View[] lViews = this.views;
            Crossing beginCrossing;

            // The branch depends only on written; newly committed records are processed by
            // whichever branch runs, since both branches walk completeWBDList.
            if (written != null && written.Count > 0)
            {
                // The cube dictionary acts as a set, so each cube gets one new version however
                // many records touch it. tablesUpdated gathers the write tuples of every record
                // for each table, so each table is unhighlighted in a single call.
                Dictionary<int, bool> dictOfUniqueCubesRefreshed = new Dictionary<int, bool>();
                IDictionary<Table, List<TupleHM[]>> tablesUpdated = new Dictionary<Table,List<TupleHM[]>>();
                foreach (WriteBackData wbd in completeWBDList)
                {
                    // Only Table entries among the returned views are used below.
                    View[] viewsUpdated = updateRefreshListWithCommonViewFactSetIds(wbd);
                    if (!viewsUpdated.isNullOrEmpty())
                    {
                        foreach (View aView in viewsUpdated)
                        {
                            if (aView is Table)
                            {
                                int cubeId = (((Table)aView).getCube()).Id;
                                if (!dictOfUniqueCubesRefreshed.ContainsKey(cubeId))
                                {
                                    dictOfUniqueCubesRefreshed.Add(cubeId, true);
                                }

                                //Capture the table and the list of crossings that
                                //make it up for unhilighting the whole table
                                Table wbTable = (Table)aView;
                                if (!tablesUpdated.ContainsKey(wbTable))
                                    tablesUpdated.Add(wbTable, new List<TupleHM[]>());
                                List<TupleHM[]> tupleHMList = tablesUpdated[wbTable];
                                // One tuple array is added per record, so a table touched by two
                                // records ends up with two entries.
                                tupleHMList.Add(wbd.writeHMs);
                            }
                        }
                    }
                }
                //Unhilight the whole table one time right here
                if (!tablesUpdated.Keys.isNullOrEmpty())
                {
                    foreach (Table tbl in tablesUpdated.Keys)
                    {
                        tbl.tableController.unhilightCrossings(tablesUpdated[tbl]);
                    }
                }

                // Bumps the write-back version once per distinct cube id: three records on cube 7
                // and one on cube 9 give exactly two newVersion calls.
                foreach (int cubeId in dictOfUniqueCubesRefreshed.Keys)
                {
                    writebackVersionsByCubeId.newVersion(cubeId);
                }

                ptPrepForHighlight.start();
                // A second pass over the same records. It stops early once viewsNeedRefreshList
                // holds as many entries as there are views, or holds none.
                if (completeWBDList != null && completeWBDList.Count > 0 && lViews != null)
                {
                    foreach (WriteBackData wbd in completeWBDList)
                    
                    {
                        updateRefreshListWithCommonViewFactSetIds(wbd);
                        if (lViews.Length == viewsNeedRefreshList.Count)
                            break;
                        if (viewsNeedRefreshList.Count == 0)
                            break;
                    }
                }
                ptPrepForHighlight.end();
            }
            else    //Old updating of grid values
            {
                // Runs when written is empty, so completeWBDList holds only newly committed
                // records here.
                foreach (WriteBackData wbd in completeWBDList)
                {
                    ptPrepForHighlight.start();

                    // Only records that ask for bolding are applied to the grid; the others are
                    // skipped in this loop.
                    if (wbd.applyBolding())
                    {
                        // Finding the table also flags it for a quick re-render.
                        View v = getViewWithWriteback(wbd, true);  // quick render
                        if (v is Table)
                        {
                            Table t = (Table)v;
                            QueryCoordinate qc = QueryCoordinate.Invalid;
                            // With no stored consumer view data for this record, the coordinate is
                            // computed from the record's write crossing, and only the first
                            // coordinate returned is used.
                            if (t.consumerWBViewDataDict == null || !t.consumerWBViewDataDict.Any())
                            {
                                ptCrossingQueryExpensive.start();
                                QueryCoordinate[] qcs = t.getQueryCoordinateFromCrossing(wbd.writeCrossing);
                                if (!qcs.isNullOrEmpty())
                                    qc = qcs[0];
                                ptCrossingQueryExpensive.end();
                            }
                            else if (!t.consumerWBViewDataDict.ContainsKey(wbd)) 
                            {
                                ptCrossingQueryExpensive.start();
                                QueryCoordinate[] qcs = t.getQueryCoordinateFromCrossing(wbd.writeCrossing);
                                if (!qcs.isNullOrEmpty())
                                    qc = qcs[0];
                                ptCrossingQueryExpensive.end();
                            }
                            else
                            {
                                // Here the coordinate comes from the transient view data stored
                                // for this record, but only when that data names this same table.
                                // Otherwise qc stays Invalid and no value is written.
                                ptCrossingQueryCheap.start();
                                TransientWBViewData twbvd = t.consumerWBViewDataDict[wbd];
                                View vWithCrossings = getView(twbvd.viewName);
                                if (v.name.CompareTo(vWithCrossings.name) == 0)
                                {
                                    qc = twbvd.dcoord.toQueryCoordinate(t);
                                }
                                ptCrossingQueryCheap.end();
                            }

                            if (qc.isValid())
                            {
                                ptUpdateValue.start();
                                // The double form is tried first and the object form is the
                                // fallback. A record with neither is skipped, and its timer is
                                // ended first so it is not left running.
                                object objDoubleVal = wbd.getValue(WriteBackData.WBDValueType.WBDdouble);
                                if (objDoubleVal == null)
                                    objDoubleVal = wbd.getValue(WriteBackData.WBDValueType.WBDobject);
                                if (objDoubleVal == null)
                                {
                                    ptUpdateValue.end();
                                    continue;
                                }                                
                                // Writes the value into the table's data chunk at the resolved
                                // coordinate.
                                t.updateDataChunkAndLists(qc, wbd, objDoubleVal);
                                ptUpdateValue.end();
                            }
                        }
                    }
                }
                // Each failed record is passed through getViewWithWriteback, which flags the table
                // that holds it for refresh.
                if (wbrh.failureDict != null && wbrh.failureDict.Keys.Count > 0)
                {
                    foreach (CommonUtils.WriteBackReturn wbrKey in wbrh.failureDict.Keys)
                    {
                        List<WriteBackData> reversalsFailed = wbrh.failureDict[wbrKey];
                        if (reversalsFailed != null && reversalsFailed.Count > 0)
                        {
                            foreach (WriteBackData wbd in reversalsFailed)
                            {
                                View v = getViewWithWriteback(wbd);
                            }
                        }
                    }
                }
            }

             // Store failures for display at the end of the processing.
            wbrh.handleStoredFailures();
            // A locked-form failure anywhere in this response makes the whole book read-only.
            if (wbrh.lockedFormFailurePresent())
                readOnly = true;

            ptRefresh.start();
            // No refresh happens while more writes are coming, so a batch of writes ends in one
            // refresh; the handler's refreshDuringWriteBack must also agree.
            if (!moreWritesComing && wbrh.refreshDuringWriteBack())
            {
                refreshManager.setWriteBackInProgress();
                refresh();
            }
            ptRefresh.end();

            // This code is for failure processing on the selected crossing link.
            String pTableName;
            // The handler reports one selected failed crossing and its table name. The first Table
            // with exactly that name is moved to that crossing in CREATE mode.
            wbrh.getSelectedFailedCrossing(out pTableName, out beginCrossing);
            if (pTableName != null && pTableName.Length > 0 && beginCrossing != null)
            {
                Table lTable = (Table)System.Linq.Enumerable.FirstOrDefault<View>(views, delegate (View i)
                {
                    return i is Table && i.name == pTableName;
                });
                if (lTable != null)
                {
                    lTable.navigateToCrossing(beginCrossing, Constants.CrossingQueryMode.CREATE, true);
                }
            }

            ptWrittenTotal.end();

            foreach (PerfTimer perfTimer in timers)
            {
                // Each timer reports at Dev debug level, with the same threshold argument for all
                // of them.
                perfTimer.display(Global.DebugMessageLevel.Dev, 100L);
            }
        }
        /****
            * Clear the data provider inteface cache.
        */
        private void clearDPICache()
        {
            _dpiCache = null;
        }

        /// <summary>
        /// Returns one shared provider per name and creates it on the first request. Most names
        /// must match exactly; two families match by prefix, so any name starting with
        /// SuppDataProv_Generic gets a SupplementalWriteBackProvider built with the full name. An
        /// unknown name returns null and is not cached, so it goes through the chain again on every
        /// request.
        /// </summary>
        public WriteBackProviderInterface getDataProviderInterface(string dpiName)
        {

            // The cache is created on demand, which lets clearDPICache drop every provider simply
            // by nulling the field.
            if (_dpiCache == null)
                _dpiCache = new Dictionary<string, WriteBackProviderInterface>();
            if (_dpiCache.ContainsKey(dpiName))
                return _dpiCache[dpiName];     //Already instanstiated

            WriteBackProviderInterface dpi = null;
            if (dpiName.CompareTo("CustomProvider") == 0)
                dpi = new LogWriteBackProvider();
            else if (dpiName.CompareTo("ODCS_Allocation") == 0)
                dpi = new ODCSAllocationTableDataProvider(serverProvider);
            else if (dpiName.CompareTo("ODCS_Fact") == 0 || dpiName.CompareTo("ODCS_ParentFact") == 0)
                dpi = new ODCSFactTableDataProvider(serverProvider);
            else if (dpiName.StartsWith("SuppDataProv_Generic") || dpiName.StartsWith("HCM_SuppDataProv"))
                dpi = new SupplementalWriteBackProvider(dpiName);
            else if (dpiName.CompareTo("AutomaticAllocation") == 0)
                dpi = new AutoAllocTableDataProvider(serverProvider);
            else if (dpiName.CompareTo("TimeParent") == 0)
                dpi = new TimeParentDataProvider(serverProvider);
            else if (dpiName.CompareTo("Reconcile") == 0)
                dpi = new ReconcileDataProvider(serverProvider);

            if (dpi != null)
            {
                _dpiCache.Add(dpiName, dpi);
                return dpi;
            }
            return null;
        }

        /// <summary>
        /// Builds one timer per PerfTimerName value, each with its display format, and replaces any
        /// earlier dictionary along with its timings. An enum value missing from the switch leaves
        /// val null and gets no entry. write looks up Total, ConsumerInfo and Write, so those three
        /// entries must exist.
        /// </summary>
        public void createTimerDictionary()
        {
            var PerfTimerNums = Enum.GetValues(typeof(PerfTimerName));
            timerDict = new Dictionary<PerfTimerName, PerfTimer>(PerfTimerNums.Length);

            foreach (int timerEnumValue in PerfTimerNums)
            {
                PerfTimerName key = PerfTimerName.Total;
                string val = null;
                switch (timerEnumValue)
                {
                    case (int)PerfTimerName.Total:
                        key = PerfTimerName.Total;
                        val = "Total time in book write: {0}";
                        break;
                    case (int)PerfTimerName.QueryCoord:
                        key = PerfTimerName.QueryCoord;
                        val = "   -of that {0} was spent with query coordinates";
                        break;
                    case (int)PerfTimerName.TableWriteable:
                        key = PerfTimerName.TableWriteable;
                        val = "   -of that {0} was spent in checking if table is writeable";
                        break;
                    case (int)PerfTimerName.Protected:
                        key = PerfTimerName.Protected;
                        val = "   -of that {0} was spent in checking if the cell is protected";
                        break;
                    case (int)PerfTimerName.FloatProtected:
                        key = PerfTimerName.FloatProtected;
                        val = "   -of that {0} was spent in checking for float protection";
                        break;
                    case (int)PerfTimerName.Supplemented:
                        key = PerfTimerName.Supplemented;
                        val = "   -of that {0} was spent in checking for the cell being supplemented";
                        break;
                    case (int)PerfTimerName.CellValueType:
                        key = PerfTimerName.CellValueType;
                        val = "   -of that {0} was spent in checking for the cell value type";
                        break;
                    case (int)PerfTimerName.QueryWriteable:
                        key = PerfTimerName.QueryWriteable;
                        val = "   -of that {0} was spent in checking for the query being writeable";
                        break;
                    case (int)PerfTimerName.CrossingStuff:
                        key = PerfTimerName.CrossingStuff;
                        val = "   -of that {0} was spent in building crossings";
                        break;
                    case (int)PerfTimerName.VerifyUpdateNum:
                        key = PerfTimerName.VerifyUpdateNum;
                        val = "   -of that {0} was spent in verifying and generating the cell value";
                        break;
                    case (int)PerfTimerName.Allocation:
                        key = PerfTimerName.Allocation;
                        val = "   -of that {0} was spent in checking for allocation";
                        break;
                    case (int)PerfTimerName.ConsumerObject:
                        key = PerfTimerName.ConsumerObject;
                        val = "   -of that {0} was spent in building the consumer object";
                        break;
                    case (int)PerfTimerName.ConsumerInfo:
                        key = PerfTimerName.ConsumerInfo;
                        val = "   -of that {0} was spent in building consumer information";
                        break;
                    case (int)PerfTimerName.Write:
                        key = PerfTimerName.Write;
                        val = "   -of that {0} was spent in the writebackmgr write";
                        break;
                    case (int)PerfTimerName.Transient:
                        key = PerfTimerName.Transient;
                        val = "   -of that {0} was spent updating consumer transient data";
                        break;
                }
                if (val != null)
                {
                    var pt = new PerfTimer(val);
                    timerDict.Add(key, pt);
                }
            }
        }

        /// <summary>
        /// Does nothing when the dictionary was never built or has already been destroyed.
        /// </summary>
        public void displayTimerDictionary()
        {
            if (timerDict == null)
                return;
            foreach (PerfTimerName key in timerDict.Keys)
            {
                int type = (int)key;
                timerDict[(PerfTimerName)type].display(Global.DebugMessageLevel.Dev, 100L);
            }
        }

        /// <summary>
        /// After this runs, write cannot look up its timers until createTimerDictionary runs again,
        /// which the next begin transaction does.
        /// </summary>
        public void destroyTimerDictionary()
        {
            if (timerDict == null)
                return;
            timerDict.Clear();
            timerDict = null;
        }
        public WriteBackContextInterface getWriteBackContextInterface()
        {
            return writeBackContext;
        }
        /// <summary>
        /// The context is cast to BookWriteBackContext, so a consumer that returns any other
        /// context type makes this cast throw InvalidCastException.
        /// </summary>
        private void setWriteBackContext(WriteBackConsumerInterface wbci)
        {
            this._writeBackContext = (BookWriteBackContext)wbci.getWriteBackContext();
        }
        /// <summary>
        /// Common begin steps in order: fresh timers, the nesting counter, then the consumer's
        /// context, and only then the manager's transaction.
        /// </summary>
        private WriteBackTransactionCookie commonBookBeginTransaction(WriteBackConsumerInterface wbci)
        {
            createTimerDictionary();        //DurationTimer support
            _beginBookTransCount++;
            setWriteBackContext(wbci);
            return writeBackManager.beginTransaction(wbci);
        }
        public WriteBackTransactionCookie beginTransaction(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh)  //Book handling generic write
        {
            return commonBookBeginTransaction(wbci);
        }
        /// <summary>
        /// For a Table, the query cache is generated right after the transaction begins; other
        /// views get only the common begin steps.
        /// </summary>
        public WriteBackTransactionCookie beginTransaction(WriteBackConsumerInterface wbci, View view)  //Book handling generic write
        {
            WriteBackTransactionCookie wbtCookie = commonBookBeginTransaction(wbci);
            if (view is Table)
            {
                Table table = (Table)view;
                table.generateTableQueryCache();
            }

            return wbtCookie;
        }
        /// <summary>
        /// Processes one edited crossing inside an open transaction: consumer preprocessing, a
        /// product-state check, gathering consumer information, creating the record through the
        /// write-back manager, then consumer postprocessing. A failure before the record is created
        /// goes to processPreprocessingFailure with the keyed-in crossing, and the method returns.
        /// The finally block ends the Total timer on every exit, early returns included.
        /// </summary>
        public void write(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh, CrossingWriteBack cwb)      //Book handing generic write
        {
            try
            {
                timerDict[PerfTimerName.Total].start();

                WriteBackConsumerInformation writeBackConsumerInformation = null;

                //This will call some consumer specific code if needed
                cwb.preprocessInputData();

                // With no server provider, the product-state check is skipped.
                if (serverProvider != null)
                {
                    if (serverProvider.getProductState() == ProductState.DEACTIVATED || serverProvider.getProductState() == ProductState.LICENSE_ERROR)
                    {
                        wbrh.processPreprocessingFailure(cwb.keyedInCrossing, CommonUtils.WriteBackReturn.FailedInvalidProductState);
                        return;
                    }
                }

                timerDict[PerfTimerName.ConsumerInfo].start();
                CommonUtils.WriteBackReturn wbReturn = wbci.getWriteBackConsumerInformation(cwb, wbrh, out writeBackConsumerInformation);
                timerDict[PerfTimerName.ConsumerInfo].end();

                if (wbReturn != CommonUtils.WriteBackReturn.Succeeded)
                {
                    wbrh.processPreprocessingFailure(cwb.keyedInCrossing, wbReturn);        //cancel cell edits on failure
                    return;
                }

                /// create WriteBackData object
                timerDict[PerfTimerName.Write].start();
                WriteBackData wbd = writeBackManager.write(wbci, writeBackConsumerInformation);
                timerDict[PerfTimerName.Write].end();

                //This will call consumer specific code if needed
                cwb.postprocessInputData(wbci, wbd);
            }
            finally
            {
                timerDict[PerfTimerName.Total].end();
            }
        }

        public void endTransaction(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh)
        {
            endTransaction(wbci, wbrh, false);
        }

        /// <summary>
        /// clearTransaction chooses between clearing the manager's transaction and ending it
        /// normally. The counter is clamped at zero, so an extra end call cannot drive it negative.
        /// Timers are displayed and destroyed only when the outermost transaction ends: two begins
        /// followed by two ends show them once.
        /// </summary>
        public void endTransaction(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh, bool clearTransaction)     //Book handling generic write
        {
            if (clearTransaction)
                writeBackManager.clearTransaction(wbci);
            else
                writeBackManager.endTransaction(wbci, wbrh);

            _beginBookTransCount--;
            if (_beginBookTransCount <= 0)
            {
                _beginBookTransCount = 0;

                //DurationTimer support
                displayTimerDictionary();        
                destroyTimerDictionary();
            }
        }
        /// <summary>
        /// Returns true as soon as any Table is not read-only; non-Table views are ignored.
        /// </summary>
        public bool atLeastOneWriteableTable()
        {
            if (views == null || views.Length < 1)
                return false;
            foreach (View i in views)
            {
                if (i is Table)
                {
                    Table t = (Table)i;
                    if (!t.readOnly)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Code version is the constant this code carries; file version is the value last stored
        /// through setFileVersion, so the two can differ.
        /// </summary>
        public int getCodeVersion()
        {
            return Constants.XML_Book_Version;
        }
        public int getFileVersion()
        {
            return version;
        }
        public void setFileVersion(int fileVersion)
        {
            version = fileVersion;
        }
        public string getCodeVersionString()
        {
            return Constants.XML_Book_Version_String;
        }
        public string getFileVersionString()
        {
            return versionString;
        }
        public void setFileVersionString(string fileVersionString)
        {
            versionString = fileVersionString;
        }
        /// <summary>
        /// Finds where a record's read crossing sits in the flat result and lets the record update
        /// ors.values at that position. getIndexWithSDAs gives -1 when the point is not in this
        /// result, and then nothing changes. For delta records the source tuples are located as
        /// well and passed as indexCompareAgainst; otherwise that stays -1. Both lookups share one
        /// indexOfMap within a call.
        /// </summary>
        private void updateResultsRecord(bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[] SDAs, WriteBackData wbd)
        {
            ptUpdateResultsRecord[0].start();
            Cube cube = getCubeFromFullList(wbd.cubeCode);
            TupleHM[] thms = wbd.readCrossing.getTuples(cube);
            // A record whose read crossing yields no tuples for this cube is skipped.
            if (thms == null)
                return;

            Dictionary<SingleDimAxis, Dictionary<int, int>> indexOfMap = new Dictionary<SingleDimAxis, Dictionary<int, int>>();
            int index = BaseQuery.getIndexWithSDAs(checkThatDimsMatch, cube, ors, SDAs, thms, indexOfMap);     //generically work out where our modified data point is in the result chunck.
            if (index != -1)
            {
                int indexCompareAgainst = -1; //Not used by the base cube
                if (wbd.isDelta() == true)
                {
                    AllocDelta ad = wbd.getSourceInfo(cube);
                    indexCompareAgainst = BaseQuery.getIndexWithSDAs(checkThatDimsMatch, cube, ors, SDAs, ad.sourceTupleHMs, indexOfMap);        //generically work out where our modified data point is in the result chunck.
                }
                wbd.updateResultsRecord(cube, ors.values, index, indexCompareAgainst);
            }
            ptUpdateResultsRecord[0].end();
        }
        /// <summary>
        /// XmlIgnore keeps this flag out of XmlSerializer output, so it holds only at run time.
        /// </summary>
        [XmlIgnore]
        public bool writingToServerAllowed
        {
            get
            {
                return _writingToServerAllowed;
            }
            set
            {
                _writingToServerAllowed = value;
            }
        }
        [XmlIgnore]
        public bool supplementalTransaction
        {
            get
            {
                return _supplementalTransaction;
            }
            set
            {
                _supplementalTransaction = value;
            }
        }
        /// <summary>
        /// Reapplies every committed record to a query result for the cube whose Id equals vcid,
        /// using that cube's writeable fact set. applyWriteBackData decides for each record whether
        /// it applies to that cube and fact set, and only those records update the result. If no
        /// cube has that Id, the method returns at once without displaying timers.
        /// </summary>
        public void applyWritebackRecords(int vcid, bool checkThatDimsMatch, QueryResult ors, SingleDimAxis[] SDAs)
        {
            PerfTimer totalt = new PerfTimer("Book.applyWritebackRecords took {0} secs.");
            totalt.start();

            // The per-record timers are recreated on each call, and both are displayed together at
            // the end.
            this.ptUpdateResultsRecord = new List<PerfTimer>();
            int num = 2;
            for (int i = 0; i < num; i++)
            {
                this.ptUpdateResultsRecord.Add(new PerfTimer("Book.updateResultsRecord timer " + i + " took {0} secs."));
            }
            Cube[] cubes = getCubes();
            Cube wbCube = null;
            int wbfsId = -1;
            foreach (Cube c in cubes)
            {
                if (c.Id == vcid)
                {
                    wbCube = c;
                    wbfsId = c.writeableFactSetID;
                    break;
                }
            }
            if (wbCube == null)
                return;

            List<WriteBackData> collectedWBDList = writeBackManager.getCommittedWriteBackDataObjects();
            if (collectedWBDList != null && collectedWBDList.Count > 0)
            {
                foreach (WriteBackData wbd in collectedWBDList)
                {
                    if (wbd.applyWriteBackData(wbCube, wbfsId))
                        updateResultsRecord(checkThatDimsMatch, ors, SDAs, wbd);
                }
            }

            foreach (PerfTimer t in ptUpdateResultsRecord)
                t.display(Global.DebugMessageLevel.Dev, 100L);
            totalt.end();
            totalt.display(Global.DebugMessageLevel.Dev, 100L);
        }
        public OfflineData getOfflineData()
        {
            return ofld;
        }
        /// <summary>
        /// Returns the cube of the first writable table whose query uses cubeId. Read-only tables
        /// are ignored even when they use the same cube, and null means none matched.
        /// </summary>
        public Cube getOfflineCube(int cubeId)
        {
            foreach (View i in views)
            {
                if (i is Table)
                {
                    Table v = (Table)i;
                    if (!v.readOnly)
                    { // Look for read/write table instead of merely a table
                        Query q = v.getQuery();
                        if (q.cube.Id == cubeId)
                            return q.cube;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Packs the cells of a query result into one new row of the offline new-data table. A cell
        /// is kept when its value is non-zero or its type is neither 'u' nor 'U', since &amp;&amp;
        /// binds tighter than ||: values 0,5,0 with types u,u,x keep cells 1 and 2. Kept cells
        /// become rows in parallel arrays, and each array is compressed to a string. An exception
        /// is traced and stops the method.
        /// </summary>
        private void scrapeZeroes(QueryResult ors, SingleDimAxis[] SDAs, PerfTimer diskSave)
        {
            Global.DebugMessage("Started to scrape zeroes...", Global.DebugMessageLevel.Dev);
            int count = 0;

            try
            {
                // A null result adds no row and logs a count of 0.
                if (ors != null)
                {
                    string cellTypes = ors.cellTypes;
                    StringBuilder errorCodes = new StringBuilder(ors.errorCodes.Length);
                    StringBuilder newCellTypes = new StringBuilder(cellTypes.Length);
                    // The axes' dimension ids, in axis order, are stored once and apply to every
                    // row.
                    int[] columnHierarchyIDs = new int[SDAs.Length];//same for all rows
                    for(int i = 0; i < SDAs.Length; ++i) {
                        columnHierarchyIDs[i] = SDAs[i].dimensionID;
                    }
                    string columnHierarchyIDsCompressed = columnHierarchyIDs.compress<int>(0);

                    //calculate how many non-zeros there are, and adjust bitmap accordingly...
                    int newArrayRows = 0;
                    // The first pass only counts the kept cells, so the arrays below can be sized
                    // exactly.
                    for (int i = 0; i < ors.values.Length; i++)
                    {
                        if (ors.values [i] != 0.0 || cellTypes [i] != 'u' && cellTypes [i] != 'U')
                        {
                            newArrayRows++;
                        }
                    }

                    // memberIDs is column-major: the member of axis j for kept row r sits at r +
                    // j*newArrayRows. With 2 rows and 2 axes, row 0 uses slots 0 and 2, and row 1
                    // uses slots 1 and 3.
                    int[] memberIDs = new int[newArrayRows * columnHierarchyIDs.Length];//dimension x increments
                    double[] values = new double[newArrayRows];
                    char[] cellTypeCs = new char[newArrayRows];
                    char[] errorCodeCs = new char[newArrayRows];
                    int[] multipliers = new int[ors.multipliers.Length];
                    for (int k = 0; k < ors.values.Length; k++)
                    {
                        if (ors.values[k] != 0.0 || cellTypes[k] != 'u' && cellTypes[k] != 'U')
                        {
                            //Follow reusltIterator in convertCrossingsToQueryCoordinates:
                            //loop through each cell to find the corresponding dimension member ids.
                            CommonUtils.getCubeIndices(k, ors.multipliers, multipliers);
                            // After getCubeIndices has been given cell k and multipliers, entry j
                            // of multipliers is used as the position in axis j's member ids.
                            for (int j = 0; j < multipliers.Length; j++)
                            {
                                memberIDs[count + j * newArrayRows] = SDAs[j].getMemberIDs()[multipliers[j]];
                            }
                            values[count] = ors.values[k]; // Column data to row data
                            cellTypeCs[count] = cellTypes[k];
                            // Error codes 0 and '?' are stored as 'Z' and 'Y'; any other code is
                            // copied unchanged.
                            if (ors.errorCodes[k] == 0)
                                errorCodeCs[count] = 'Z';
                            else if (ors.errorCodes[k] == '?')
                                errorCodeCs[count] = 'Y';
                            else
                                errorCodeCs[count] = ors.errorCodes[k];
                            count++;
                        }
                    }
                    string memberIDsCompressed = null;
                    string valuesCompressed = null;
                    string cellTypeCsCompressed = null;
                    string errorCodeCsCompressed = null;
                    // If one compression throws, the strings not yet compressed stay null, and the
                    // row below is still added with nulls in those columns.
                    try
                    {
                        memberIDsCompressed = memberIDs.compress<int>(0, true);
                        valuesCompressed = values.compress<double>(0);
                        cellTypeCsCompressed = cellTypeCs.compress<char>(0);
                        errorCodeCsCompressed = errorCodeCs.compress<char>(0);
                    }
                    catch (Exception e)
                    {
                        Global.DebugMessage("compression / uncompression failed on doubles with\n" + e.StackTrace, Global.DebugMessageLevel.Dev);
                    }
                   
                    DataRow row;

                    row = ofld.OfflineDTable_NewData.NewRow();
                    // The row's column order is column ids, member ids, values, cell types, error
                    // codes, and it must match the column layout of OfflineDTable_NewData.
                    row.ItemArray = new object[] { columnHierarchyIDsCompressed, memberIDsCompressed, valuesCompressed, cellTypeCsCompressed, errorCodeCsCompressed };
                    ofld.OfflineDTable_NewData.Rows.Add(row);
                }  
            }
            catch (Exception e)
            {
                Global.TraceException(e, "Failure during offline data scan.", Global.DebugMessageLevel.Dev);
            }
            // count is the number of cells written into the arrays, fewer if an exception stopped
            // the loop, and it is logged even after a failure.
            Global.DebugMessage("Number of non-zero values for NEW DATA saved: " + count, Global.DebugMessageLevel.Dev);
        }
    }
}
