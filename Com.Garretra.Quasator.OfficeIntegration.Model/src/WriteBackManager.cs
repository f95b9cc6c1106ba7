/*
 * Queues write-back records per transaction and drives them out to their providers. A consumer
 * opens a transaction with beginTransaction and adds records with write, where each record is
 * built by the provider named in the consumer information. It then closes the transaction with
 * endTransaction, which stamps one grouping id on the records, runs consumer and provider
 * completion per provider, and writes them in a fixed provider order through providerWrite. All
 * state lives in the WriteBackTransactionManager held in _wbtm, and several methods rebuild a
 * transaction cookie from a transaction id alone. Committed transactions can later be
 * synchronized, with compatible neighbours merged before writing, or pruned by object, by
 * selection or by crossing criteria.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Pairs one transaction manager with the form-provider lookup that decides, per provider,
    /// between writing records out and keeping them as committed locally.
    /// </summary>
    [Serializable]
    public class WriteBackManager
    {
        /// <summary>
        /// Owns the transactions, their items and their cookies; every read, commit and removal in
        /// this class goes through it. It is set in the constructor, and the transactions setter
        /// creates one only if it is still null.
        /// </summary>
        [XmlIgnore]
        private WriteBackTransactionManager _wbtm = null;  
        /// <summary>
        /// Counter behind getUniqueGroupingId. It starts at 0, so the first grouping id handed out
        /// is 1, and it counts per instance.
        /// </summary>
        [XmlIgnore]
        private int _uniqueGroupingId = 0;

        /// <summary>
        /// This class contains a reference to the formProviders, this gives it the
        /// ability to check if a provider is available
        /// </summary>
        [XmlIgnore]
        private FormProviderInterface _fpi = null;

        /// <summary>
        /// Snapshot view of the manager's transaction queue. The getter returns a new array on each
        /// call, so callers such as removeCommittedItems can remove items while looping over it
        /// without enumerating the queue itself. It returns null when there is no manager or no
        /// queue.
        /// </summary>
        [XmlIgnore]
        public WriteBackTransaction[] transactions
        {
            get
            {
                if (_wbtm == null)
                {
                    return null;
                }
                else if (_wbtm.transactions == null)
                {
                    return null;
                }
                else
                {
                    return _wbtm.transactions.ToArray();
                }
            }
            // Replaces the whole queue with a new one built from value, in array order; a null
            // value makes the Queue constructor throw. If no manager exists yet, one is created
            // with its parameterless constructor.
            set
            {
                if (_wbtm == null)
                {
                    _wbtm = new WriteBackTransactionManager();
                }
                _wbtm.transactions = new Queue<WriteBackTransaction>(value);
            }
        }

        /// <summary>
        /// The transaction manager is created here, so transactions assigned later through the
        /// property go into this same manager. fpi must not be null by the time singleProviderWrite
        /// runs, since that method calls it without a check.
        /// </summary>
        public WriteBackManager(FormProviderInterface fpi)
        {
            _wbtm = new WriteBackTransactionManager(true); // autoCommit always.
            _fpi = fpi;
        }
            

        /// <summary>
        /// Return a new UniqueGroupingId
        /// </summary>
        /// <returns></returns>
        private int getUniqueGroupingId()
        {
            // Increments before returning, so three endTransaction calls that find items receive
            // ids 1, 2 and 3.
            this._uniqueGroupingId++;
            return _uniqueGroupingId;
        }

        /// <summary>
        /// Creates a transaction for the consumer and takes a reference on its cookie. Each
        /// beginTransaction is meant to be balanced by endTransaction or clearTransaction, both of
        /// which call releaseTransaction.
        /// </summary>
        public WriteBackTransactionCookie beginTransaction(WriteBackConsumerInterface wbci)
        {
            WriteBackTransactionCookie tc = _wbtm.createTransaction(wbci);
            _wbtm.addRefTransactionCookie(tc);

            return tc;
        }

        /// <summary>
        /// Resolves the consumer's current cookie through the manager and delegates to the cookie
        /// overload.
        /// </summary>
        public WriteBackData write(WriteBackConsumerInterface wbci, WriteBackConsumerInformation wbcinfo)
        {
            WriteBackTransactionCookie wbtc = _wbtm.getTransaction(wbci);
            return write(wbtc, wbcinfo);
        }

        /// <summary>
        /// Returns null and leaves the transaction untouched when the info, its provider or the
        /// provider's new record is null. Otherwise the provider builds the record from the info,
        /// it is queued under wbtc, and the same object is returned to the caller.
        /// </summary>
        public WriteBackData write(WriteBackTransactionCookie wbtc, WriteBackConsumerInformation wbcinfo)
        {
            if (wbcinfo == null)
            {
                return null;
            }

            WriteBackProviderInterface writeBackProviderInterface = wbcinfo.wbpi;
            if (writeBackProviderInterface == null)
            {
                return null;
            }

            WriteBackData wbd = writeBackProviderInterface.createWriteBackRecord(wbcinfo);
            if (wbd == null)
            {
                return null;
            }

            _wbtm.addWriteBackItem(wbd, wbtc);
            return wbd;
        }

        /// <summary>
        /// Releases the consumer's transaction reference without running completion or writing any
        /// records, unlike endTransaction.
        /// </summary>
        public void clearTransaction(WriteBackConsumerInterface wbci)
        {
            WriteBackTransactionCookie wbtc = _wbtm.getTransaction(wbci);
            _wbtm.releaseTransaction(wbtc);
        }

        /// <summary>
        /// Resolves the consumer's cookie, then runs the full completion and write path on it.
        /// </summary>
        public void endTransaction(WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh)
        {
            WriteBackTransactionCookie wbtc = _wbtm.getTransaction(wbci);
            endTransaction(wbtc, wbci, wbrh);
        }

        public void endTransaction(WriteBackTransactionCookie wbtc, WriteBackConsumerInterface wbci, WriteBackResponseHandler wbrh)
        {
            // Everything below runs only when releaseTransaction returns true; otherwise the call
            // returns with no completion, no write and no timer output.
            if (!_wbtm.releaseTransaction(wbtc))
                return;

            List<PerfTimer> perfTimers = new List<PerfTimer>();
            PerfTimer totalTransactionTime = new PerfTimer("Total time for TransWritebackMgr endTransaction minus written work: {0}");
            PerfTimer consumerCompleteTime = new PerfTimer("   -of that {0} was spent on the consumer complete");
            PerfTimer providerCompleteTime = new PerfTimer("   -of that {0} was spent on the provider complete");            
            perfTimers.Add(totalTransactionTime);
            perfTimers.Add(consumerCompleteTime);
            perfTimers.Add(providerCompleteTime);

            totalTransactionTime.start();

            // getConsumer
            WriteBackProviderWriteConsumerInterface wbpwci = wbci.getWriteBackProviderWriteConsumerInterface();

     
            // wbci must be non-null, since its consumer interface is fetched just above. A null
            // grouping result skips completion, but providerWrite below still runs and then
            // reports an empty write to the consumer.
            Dictionary<string, List<WriteBackData>> dictionaryOfWBDsPerWBP = _wbtm.getWriteBackItemsPerProvider(wbtc);
            if (dictionaryOfWBDsPerWBP != null)
            {

                // Do grouping here so that all consumers in this transaction will recieve the same groupId
                int uniqueGroupingId = getUniqueGroupingId();
                foreach (string provid in dictionaryOfWBDsPerWBP.Keys)
                {

                    // The provider is looked up by the dictionary key, and the same key drives
                    // both completion calls for that group.
                    WriteBackProviderInterface wbp = wbpwci.getWriteBackProvider(provid);
                    List<WriteBackData> wbds = dictionaryOfWBDsPerWBP[provid];

                    // Assign all wbds of this transaction the same groupId
                    if (wbds != null && wbds.Count > 0)
                    {
                        // Every record in the transaction gets the same grouping id across all
                        // providers. For example, ODCS_Fact and Reconcile records in one
                        // transaction both get id 4 when that is the fourth id issued.
                        foreach (WriteBackData wbd in wbds)
                        {
                            wbd.groupingId = uniqueGroupingId;
                        }
                    }
                    
                    consumerCompleteTime.start();
                    // Consumer completion runs before provider completion for each provider. Both
                    // receive wbds even when it is null or empty.
                    wbpwci.completeWriteBackRecords(wbci, wbrh, wbds);
                    consumerCompleteTime.end();

                    providerCompleteTime.start();
                    wbp.completeWriteBackRecords(wbci, wbds);
                    providerCompleteTime.end();

                }
            }

            totalTransactionTime.end();

            foreach(PerfTimer perfTimer in perfTimers)
            {
                perfTimer.display(Global.DebugMessageLevel.Info, 100L);
            }

            // The write runs after all completion calls; false tells the consumer that no further
            // writes follow in this pass.
            providerWrite(wbtc, wbpwci, wbrh, false);
        }

        private void processWriteBackTransaction(int transactionId, WriteBackProviderWriteConsumerInterface wbpwci, 
            WriteBackResponseHandler wbrh, bool moreWritesComing)
        {

            // The cookie is rebuilt from the id alone with no consumer, the same form every
            // id-based removal in this class uses.
            WriteBackTransactionCookie wbtc = new WriteBackTransactionCookie(null, transactionId);

            providerWrite(wbtc, wbpwci, wbrh, moreWritesComing);
            // After the write, records listed in the handler's failure dictionary are dropped from
            // this transaction.
            removeWriteBackFailures(wbtc, wbrh.failureDict);
        }

        /// <summary>
        /// True only when the transaction has items and every item belongs to ODCS_Fact or
        /// Reconcile. A mix of those two still passes, while one item from any other provider rules
        /// the whole transaction out.
        /// </summary>
        private bool isCompressionCandidate(WriteBackTransaction wbt)
        {
            if (wbt == null || wbt.transactedItems == null || wbt.transactedItems.Length == 0)
            {
                return false;
            }

            foreach (WriteBackData wbd in wbt.transactedItems) {
                if (wbd.providerName.CompareTo("ODCS_Fact") != 0 && wbd.providerName.CompareTo("Reconcile") != 0 )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares only the first item's provider in each transaction. So [ODCS_Fact, Reconcile]
        /// and [ODCS_Fact] count as the same type, while [Reconcile] and [ODCS_Fact] do not. A null
        /// or empty transaction never matches.
        /// </summary>
        private bool areTransactionsSameType(WriteBackTransaction wbt1, WriteBackTransaction wbt2)
        {
            if (wbt1 == null || wbt1.transactedItems == null || wbt1.transactedItems.Length == 0) {
                return false;
            }
            if (wbt2 == null || wbt2.transactedItems == null || wbt2.transactedItems.Length == 0)
            {
                return false;
            }
            WriteBackData wbd1 = wbt1.transactedItems[0];
            WriteBackData wbd2 = wbt2.transactedItems[0];
            if (wbd1.providerName.CompareTo(wbd2.providerName) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when every item is a WriteBackDataSupplemental sharing the first item's cube code
        /// and provider name, and both are non-empty. The out values come from the first item and
        /// can be partly set even on false, such as a cube code with an empty provider name;
        /// callers use them only after true.
        /// </summary>
        private bool areCompressibleSupplementalTransactionItems(WriteBackTransaction wbt, out string cubeCode, out string providerName)
        {
            cubeCode = null;
            providerName = null;
            if (wbt == null || wbt.transactedItems.isNullOrEmpty())
            {
                return false;
            }
            cubeCode = wbt.transactedItems[0].cubeCode;
            if (string.IsNullOrEmpty(cubeCode))
            {
                return false;
            }
            providerName = wbt.transactedItems[0].providerName;
            if (string.IsNullOrEmpty(providerName))
            {
                return false;
            }

            foreach (WriteBackData wbd in wbt.transactedItems)
            {
                WriteBackDataSupplemental wbds = wbd as WriteBackDataSupplemental;
                if (wbds == null)
                {
                    return false;
                }
                if (!String.Equals(cubeCode, wbds.cubeCode))
                {
                    return false;
                }
                if (!String.Equals(providerName, wbds.providerName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each transaction must pass the supplemental check on its own, and the two must also
        /// agree with each other on cube code and provider name.
        /// </summary>
        private bool areCompressableSupplementalTransactions(WriteBackTransaction wbt1, WriteBackTransaction wbt2)
        {
            string cc1, pn1;
            if (!areCompressibleSupplementalTransactionItems(wbt1, out cc1, out pn1))
            {
                return false;
            }
            string cc2, pn2;
            if (!areCompressibleSupplementalTransactionItems(wbt2, out cc2, out pn2))
            {
                return false;
            }
            if (!String.Equals(cc1, cc2))
            {
                return false;
            }
            if (!String.Equals(pn1, pn2))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Merges wbt2 into wbt1 and returns true, or returns false and changes nothing.
        /// Supplemental pairs are always merged by appending. Otherwise both transactions must be
        /// ODCS_Fact or Reconcile candidates whose first items share a provider.
        /// </summary>
        private bool compressTransactions(WriteBackProviderWriteConsumerInterface wbpwci, Dictionary<string, WriteBackData> wbdDict, WriteBackTransaction wbt1, WriteBackTransaction wbt2)
        {
            if (areCompressableSupplementalTransactions(wbt1, wbt2))
            {
                // An empty index means no wbt2 record can match, so all of wbt2's supplemental
                // records are appended to wbt1 and no values are replaced.
                wbdDict = new Dictionary<string, WriteBackData>();
            }
            else
            {
                if (!isCompressionCandidate(wbt1))
                {
                    return false;
                }
                if (!isCompressionCandidate(wbt2))
                {
                    return false;
                }
                if (!areTransactionsSameType(wbt1, wbt2))
                {
                    return false;
                }

                // wbd => write back data
                if (wbdDict == null)
                {
                    // Indexes wbt1's items by write crossing codes; Dictionary.Add throws if two
                    // items in wbt1 share crossing codes. The parameter is passed by value, so the
                    // caller's variable stays null and the index is rebuilt from wbt1 on each
                    // call, including records merged in earlier.
                    wbdDict = new Dictionary<string, WriteBackData>();
                    foreach (WriteBackData wbd1 in wbt1.transactedItems)
                    {
                        wbdDict.Add(wbd1.writeCrossing.crossingCodes, wbd1);
                    }
                }
            }
            List<WriteBackData> wbDataToAdd = new List<WriteBackData>(wbt2.transactedItems.Length);

            // loop through elements in the second transaction.  If any match the first transaction update the object, if not add to the 
            // list to be added.
            foreach (WriteBackData wbd2 in wbt2.transactedItems)
            {
                WriteBackData wbd1;
                // A wbt2 record whose crossing already exists in wbt1 hands its value to
                // replaceNewValue on the wbt1 record and is not appended. For example, wbt1 [A=1,
                // B=2] and wbt2 [B=5, C=7] pass 5 to wbt1's B record and queue C for appending.
                if (wbdDict.TryGetValue(wbd2.writeCrossing.crossingCodes, out wbd1))
                {
                    wbd1.replaceNewValue(wbd2.getValue(WriteBackData.WBDValueType.WBDobject));
                }
                else
                {
                    wbDataToAdd.Add(wbd2);
                }
            }

            // Add all non overlapping entries to the first transaction
            WriteBackData[] consolidated = new WriteBackData[wbt1.transactedItems.Length + wbDataToAdd.Count];
            // The new array keeps wbt1's order and appends the unmatched wbt2 records after it;
            // continuing the example, wbt1 becomes [A, B, C].
            wbt1.transactedItems.CopyTo(consolidated, 0);
            wbDataToAdd.CopyTo(consolidated, wbt1.transactedItems.Length);

            // Once wbt1 holds the merged array, all of wbt2's records are removed from wbt2 under
            // a cookie built from its id, including those now carried by wbt1.
            wbt1.transactedItems = consolidated;

            // remove the second transaction
            _wbtm.removeWriteBackItems(new List<WriteBackData>(wbt2.transactedItems), new WriteBackTransactionCookie(null, wbt2.transactionId));

            return true;
        }


        /// <summary>
        /// Public entry point that treats this batch as the last one of the pass.
        /// </summary>
        public void efficientSynchronizeCommittedTransactions(int wbdToSync, WriteBackProviderWriteConsumerInterface wbpwci,
            WriteBackResponseHandler wbrh)
        {
            efficientSynchronizeCommittedTransactions(wbdToSync, wbpwci, wbrh, false);
        }

        /// <summary>
        /// Walks the committed transactions selected by wbdToSync in order. Each one is merged into
        /// a running base while compressTransactions allows it, and the base is written whenever a
        /// merge fails. For example, T1 Fact, T2 Fact, T3 Allocation, T4 Fact writes T1 with T2
        /// merged in, then T3, then T4. Only the final write carries the caller's moreWritesComing;
        /// earlier writes pass true.
        /// </summary>
        private void efficientSynchronizeCommittedTransactions(int wbdToSync, WriteBackProviderWriteConsumerInterface wbpwci, 
            WriteBackResponseHandler wbrh, bool moreWritesComing)
        {

            PerfTimer pt = new PerfTimer("WriteBackManager synchronize: {0}");
            pt.start();
            List<WriteBackTransaction> committedTransactions = _wbtm.getCommittedTransactions(wbdToSync);
            // Returns before the timer is stopped or displayed, so an empty selection logs
            // nothing.
            if (committedTransactions == null || committedTransactions.Count <= 0)
                return;

            WriteBackTransaction transactionWithBase = committedTransactions[0];
            Dictionary<string, WriteBackData> dictionaryOfWBDs = null;  //  initialization deferred until needed.

            for (int i = 1; i < committedTransactions.Count; i++)
            {
                WriteBackTransaction committedTransactionToMerge = committedTransactions[i];

                if (!this.compressTransactions(wbpwci, dictionaryOfWBDs, transactionWithBase, committedTransactionToMerge))
                {
                    // The base is written under its own id before the walk moves on, so
                    // transactions that cannot merge are still written in their original order.
                    processWriteBackTransaction(transactionWithBase.transactionId, wbpwci, wbrh, true);

                    transactionWithBase = committedTransactionToMerge;
                    // Cleared so the next merge indexes the new base rather than the old one.
                    dictionaryOfWBDs = null;
                }
            }

            if (transactionWithBase != null)
            {
                processWriteBackTransaction(transactionWithBase.transactionId, wbpwci, wbrh, moreWritesComing);
            }
            pt.end();
            pt.display(Global.DebugMessageLevel.Info, 100L);
        }


        /// <summary>
        /// Removes each value list in the handler's failure dictionary, whatever its return-code
        /// key, from the transaction named by wbtc. A null or empty dictionary does nothing.
        /// </summary>
        private void removeWriteBackFailures(WriteBackTransactionCookie wbtc, Dictionary<CommonUtils.WriteBackReturn, List<WriteBackData>> failureDict)
        {
            if (failureDict != null && failureDict.Count > 0)
            {
                foreach (CommonUtils.WriteBackReturn wbr in failureDict.Keys)
                {
                    List<WriteBackData> wbds = failureDict[wbr];
                    _wbtm.removeWriteBackItems(wbds, wbtc);
                }
            }
        }

        // removes item(s) from a transaction.  If either is specified optimization occurs...
        private void removeItems(WriteBackTransaction wbt, bool allItems, WriteBackData wbdSpecified)
        {
            // Removals are collected first and applied after the loop, while transactedItems is no
            // longer being enumerated. In the single-item case the match is by reference, so an
            // equal but distinct record is kept.
            List<WriteBackData> toBeRemoved = new List<WriteBackData>();

            foreach (WriteBackData wbd in wbt.transactedItems)
            {
                if (allItems)
                {
                    toBeRemoved.Add(wbd);
                }
                else if (object.ReferenceEquals(wbd, wbdSpecified))
                {
                    toBeRemoved.Add(wbd);
                }
            }

            if (toBeRemoved.Count > 0)
            {
                WriteBackTransactionCookie wbtc = new WriteBackTransactionCookie(null, wbt.transactionId);
                _wbtm.removeWriteBackItems(toBeRemoved, wbtc);
            }
        }

        /// <summary>
        /// Scans the array snapshot from the transactions property and removes the given object
        /// from every committed transaction that holds it; uncommitted transactions are left alone.
        /// </summary>
        public void removeCommittedItems(WriteBackData wbdToBeRemoved)
        {
            WriteBackTransaction[] transactions = this.transactions;
            if (transactions == null)
                return;

            foreach (WriteBackTransaction transaction in transactions)
            {
                if (transaction.committed)
                {
                    removeItems(transaction, false, wbdToBeRemoved);
                }
            }
        }

        /// <summary>
        /// Empties every committed transaction selected by wbdsToBeRemoved. The transactions
        /// themselves stay; only their items are removed.
        /// </summary>
        public void removeCommittedItems(int wbdsToBeRemoved)
        {
            List<WriteBackTransaction> transactions = getCommittedTransactions(wbdsToBeRemoved);
            if (transactions == null)
                return;

            foreach (WriteBackTransaction transaction in transactions)
            {
                if ( transaction.committed )
                {
                    removeItems(transaction, true, null);
                }
            }
        }


        /// <summary>
        /// Removes, from all committed transactions, each record whose crossing codes contain the
        /// encoded pair of dimension type code and member code as a substring.
        /// </summary>
        public void removeCommittedItemsPerCriteria(string dimTypeCode, string memberCode)
        {
            List<WriteBackTransaction> transactions = getCommittedTransactions(Constants.WBM_All);
            if(transactions == null)
                return;

            // The pair is encoded with StringListPersistence once, then searched for in each
            // record's codes with IndexOf.
            string stringToLookFor = StringListPersistence.encode(new string[] { dimTypeCode, memberCode }, false);
            List<WriteBackData> toBeRemoved = new List<WriteBackData>();
            foreach (WriteBackTransaction transaction in transactions)
            {
                if (transaction.committed)
                {
                    foreach (WriteBackData wbd in transaction.transactedItems)
                    {
                        if (wbd.readCrossing != null || wbd.keyedInCrossing != null)
                        {
                            string str = null;
                            // The read crossing is preferred; the keyed-in crossing is used when
                            // there is no read crossing or its codes are null.
                            if (wbd.readCrossing != null)
                            {
                                str = wbd.readCrossing.crossingCodes;
                            }
                            if (str == null)
                            {
                                str = wbd.keyedInCrossing.crossingCodes;
                            }
                            if (str != null && str.IndexOf(stringToLookFor) > -1)
                            {
                                toBeRemoved.Add(wbd);
                            }
                        }
                    }

                    // Removal is done per transaction with that transaction's own cookie. The list
                    // is then replaced, so records of one transaction are never removed under
                    // another transaction's id.
                    if (toBeRemoved.Count > 0)
                    {
                        WriteBackTransactionCookie wbtc = new WriteBackTransactionCookie(null, transaction.transactionId);
                        _wbtm.removeWriteBackItems(toBeRemoved, wbtc);
                        toBeRemoved = new List<WriteBackData>();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one provider's records or, when the form provider reports the provider
        /// unavailable, keeps them as committed locally. written and newlyCommitted are shared
        /// across all calls within one providerWrite and are only ever appended to.
        /// </summary>
        private void singleProviderWrite(List<WriteBackData> wbRecords, List<WriteBackData> written, List<WriteBackData> newlyCommitted, 
                WriteBackProviderInterface wbpi, WriteBackProviderWriteConsumerInterface wbpwci, 
                WriteBackResponseHandler wbrh, WriteBackTransactionCookie wbtc, PerfTimer writePerf)
        {
            writePerf.start();
            if (this._fpi.providerAvailable(wbpi))
            {
                // After the provider's write, each record's return code decides its fate:
                // Succeeded records go to written, and anything else counts as a failure and stays
                // in the transaction.
                wbpi.write(wbpwci, wbrh, wbRecords);
                int failures = 0;
                int writes = 0;
                foreach (WriteBackData wbd in wbRecords)
                {
                    if (wbd.writeBackReturnCode == CommonUtils.WriteBackReturn.Succeeded)
                    {
                        written.Add(wbd);
                        writes++;
                    }
                    else
                    {
                        failures++;
                    }
                }
                // written also holds records from providers written earlier in the same pass, so
                // those are passed to the removal again. The logged counts cover only this call.
                this._wbtm.removeWriteBackItems(written, wbtc);
                Global.DebugMessage("Successful writes: " + writes, Global.DebugMessageLevel.Info);
                Global.DebugMessage("Failures: " + failures, Global.DebugMessageLevel.Info);
            }
            else
            {
                // With the provider unavailable, an older committed record that has the same write
                // crossing string as an incoming record is removed, so the incoming one replaces
                // it.
                List<WriteBackData> writeBackDatas = getCommittedWriteBackDataObjects();
                if (writeBackDatas != null && writeBackDatas.Count > 0)
                {
                    Dictionary<string, WriteBackData> dict = new Dictionary<string, WriteBackData>();
                    foreach (WriteBackData writeBackDatum in writeBackDatas)
                    {
                        // Dictionary.Add throws if two committed records share a write crossing
                        // string.
                        dict.Add(writeBackDatum.writeCrossingString, writeBackDatum);
                    }

                    WriteBackData wbdToBeRemoved;
                    int totalRemoved = 0;
                    foreach (WriteBackData wbd in wbRecords)
                    {
                        // The reference check stops an incoming record from being removed when it
                        // is itself already among the committed records.
                        if (dict.TryGetValue(wbd.writeCrossingString, out wbdToBeRemoved) && !object.ReferenceEquals(wbdToBeRemoved, wbd))
                        {
                            removeCommittedItems(wbdToBeRemoved);
                            totalRemoved++;
                        }
                    }

                    Global.DebugMessage("Replacing " + totalRemoved + " committed writebackdata records.", Global.DebugMessageLevel.Info);
                }

                int cnt = 0;
                StringBuilder sb = new StringBuilder();
                sb.Append("Newly committed records (" + wbRecords.Count + ") : ");
                foreach (WriteBackData wbd in wbRecords)
                {
                    // Each record is marked Succeeded and reported as newly committed rather than
                    // written; it is not removed from the transaction here.
                    wbd.writeBackReturnCode = CommonUtils.WriteBackReturn.Succeeded;
                    newlyCommitted.Add(wbd);
                    // The log lists values for the first 50 records, appends "..." once at index
                    // 50 and adds nothing after that; 120 records log 50 values and one ellipsis.
                    if (cnt <= 50)
                    {
                        if (cnt == 50)
                            sb.Append("...");
                        else
                            sb.Append(wbd.getValue(WriteBackData.WBDValueType.WBDstring) + " ");
                    }

                    ++cnt;
                }
                Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
            }
            writePerf.end();
        }

        /// <summary>
        /// Writes every provider's records in the transaction in a fixed order, then commits the
        /// transaction, drops failed records and raises the consumer's written event. With no
        /// records it only raises written.
        /// </summary>
        private void providerWrite(WriteBackTransactionCookie wbtc, WriteBackProviderWriteConsumerInterface wbpwci, 
            WriteBackResponseHandler wbrh, bool moreWritesComing)
        {
            Dictionary<string, List<WriteBackData>> dictionaryOfWBDsPerWBP = _wbtm.getWriteBackItemsPerProvider(wbtc);
            List<PerfTimer> perfTimers = new List<PerfTimer>();
            PerfTimer totalWriteTime = new PerfTimer("Total time in TransactionWriteBack provider write: {0}");
            PerfTimer writeTime = new PerfTimer("   -of that {0} was spent performing the actual write to provider");
            PerfTimer commitTransTimer = new PerfTimer("   -of that {0} was spent committing the transaction");
            PerfTimer removeWBRecordsTimer = new PerfTimer("   -of that {0} was spent removing writeback records");
            PerfTimer writtenTimer = new PerfTimer("   -of that {0} was spent executing the consumer written event");
            perfTimers.Add(totalWriteTime);
            perfTimers.Add(writeTime);
            perfTimers.Add(commitTransTimer);
            perfTimers.Add(removeWBRecordsTimer);
            perfTimers.Add(writtenTimer);

            totalWriteTime.start();
            if (dictionaryOfWBDsPerWBP != null && dictionaryOfWBDsPerWBP.Count > 0)
            {
                List<string> writtenProvNames = new List<string>();
                List<WriteBackData> written = new List<WriteBackData>();
                List<WriteBackData> newlyCommitted = new List<WriteBackData>();

                // ODCS_ParentFact records are combined with ODCS_Fact records and written in one
                // call through the ODCS_Fact provider, before any other provider.
                if (dictionaryOfWBDsPerWBP.ContainsKey("ODCS_Fact") || dictionaryOfWBDsPerWBP.ContainsKey("ODCS_ParentFact"))
                {
                    List<WriteBackData> factByWbps = new List<WriteBackData>();
                    if (dictionaryOfWBDsPerWBP.ContainsKey("ODCS_Fact"))
                    {
                        factByWbps.AddRange(dictionaryOfWBDsPerWBP["ODCS_Fact"]);
                    }
                    if (dictionaryOfWBDsPerWBP.ContainsKey("ODCS_ParentFact"))
                    {
                        factByWbps.AddRange(dictionaryOfWBDsPerWBP["ODCS_ParentFact"]);
                    }
                    WriteBackProviderInterface wbpiFact = wbpwci.getWriteBackProvider("ODCS_Fact");
                    singleProviderWrite(factByWbps, written, newlyCommitted, wbpiFact, wbpwci, wbrh, wbtc, writeTime);

                    // Both names are marked as written, so the catch-all loop below skips them
                    // even when only one of them was present.
                    writtenProvNames.Add("ODCS_Fact");
                    writtenProvNames.Add("ODCS_ParentFact");
                }

                if (dictionaryOfWBDsPerWBP.ContainsKey("ODCS_Allocation"))
                {
                    WriteBackProviderInterface wbpiOdcs = wbpwci.getWriteBackProvider("ODCS_Allocation");
                    singleProviderWrite(dictionaryOfWBDsPerWBP["ODCS_Allocation"], written, newlyCommitted, wbpiOdcs, wbpwci, wbrh, wbtc, writeTime);

                    writtenProvNames.Add("ODCS_Allocation");
                }

                if (dictionaryOfWBDsPerWBP.ContainsKey("AutomaticAllocation"))
                {
                    WriteBackProviderInterface wbpiAuto = wbpwci.getWriteBackProvider("AutomaticAllocation");
                    singleProviderWrite(dictionaryOfWBDsPerWBP["AutomaticAllocation"], written, newlyCommitted, wbpiAuto, wbpwci, wbrh, wbtc, writeTime);

                    writtenProvNames.Add("AutomaticAllocation");
                }

                if (dictionaryOfWBDsPerWBP.ContainsKey("TimeParent"))
                {
                    WriteBackProviderInterface wbpiTP = wbpwci.getWriteBackProvider("TimeParent");
                    singleProviderWrite(dictionaryOfWBDsPerWBP["TimeParent"], written, newlyCommitted, wbpiTP, wbpwci, wbrh, wbtc, writeTime);

                    writtenProvNames.Add("TimeParent");
                }

                if (dictionaryOfWBDsPerWBP.ContainsKey("Reconcile"))
                {
                    WriteBackProviderInterface wbpiReconcile = wbpwci.getWriteBackProvider("Reconcile");
                    singleProviderWrite(dictionaryOfWBDsPerWBP["Reconcile"], written, newlyCommitted, wbpiReconcile, wbpwci, wbrh, wbtc, writeTime);

                    writtenProvNames.Add("Reconcile");
                }

                // Providers not named above are written last, in dictionary key order;
                // writtenProvNames keeps any provider from being written twice.
                foreach (string writeProvider in dictionaryOfWBDsPerWBP.Keys)
                {
                    if (!writtenProvNames.Contains(writeProvider))
                    {
                        WriteBackProviderInterface wbpi = wbpwci.getWriteBackProvider(writeProvider);
                        singleProviderWrite(dictionaryOfWBDsPerWBP[writeProvider], written, newlyCommitted, wbpi, wbpwci, wbrh, wbtc, writeTime);

                        writtenProvNames.Add(writeProvider);
                    }
                }

                commitTransTimer.start();
                // The commit follows all provider writes, and failure removal follows the commit.
                // written fires last, with the accumulated lists and the caller's
                // moreWritesComing.
                this._wbtm.commit(wbtc);
                commitTransTimer.end();

                removeWBRecordsTimer.start();
                removeWriteBackFailures(wbtc, wbrh.failureDict);
                removeWBRecordsTimer.end();

                writtenTimer.start();
                wbpwci.written(wbtc, wbrh, written, newlyCommitted, moreWritesComing);
                writtenTimer.end();
            }
            else
            {
                writtenTimer.start();
                // With no records, the consumer still receives written, with null lists rather
                // than empty ones.
                wbpwci.written(wbtc, wbrh, null, null, moreWritesComing);
                writtenTimer.end();
            }

            totalWriteTime.end();

            foreach(PerfTimer perfTimer in perfTimers)
            {
                perfTimer.display(Global.DebugMessageLevel.Info, 100L);
            }
        }

        private List<WriteBackTransaction> getCommittedTransactions(int wbdToBeSynced)
        {
            return _wbtm.getCommittedTransactions(wbdToBeSynced);
        }

        /// <summary>
        /// True when the selection has at least one committed transaction, even if that
        /// transaction's items are empty.
        /// </summary>
        public bool anyCommittedWorkToBeSynced(int wbdToBeSynced)
        {
            List<WriteBackTransaction> transactions = getCommittedTransactions(wbdToBeSynced);
            if ( transactions != null && transactions.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Flattens the items of all given transactions in order, skipping null or empty item
        /// arrays. It never returns null; null or empty input gives an empty list.
        /// </summary>
        private List<WriteBackData> getWbds(List<WriteBackTransaction> wbts)
        {
            List<WriteBackData> wbd = new List<WriteBackData>();
            if (wbts != null && wbts.Count > 0)
            {
                foreach (WriteBackTransaction transaction in wbts)
                {
                    WriteBackData[] allData = transaction.transactedItems;
                    if (allData != null && allData.Length > 0)
                    {
                        wbd.AddRange(allData);
                    }
                }
            }

            return wbd;
        }

        /// <summary>
        /// Committed records, limited to the transactions selected by wbdToBeSynced.
        /// </summary>
        public List<WriteBackData> getCommittedWriteBackDataobjects(int wbdToBeSynced )
        {
            return getWbds(_wbtm.getCommittedTransactions(wbdToBeSynced));
        }

        /// <summary>
        /// Committed records from the manager's parameterless selection, which is also the pool
        /// singleProviderWrite checks for replacement.
        /// </summary>
        public List<WriteBackData> getCommittedWriteBackDataObjects()
        {
            return getWbds(_wbtm.getCommittedTransactions());
        }


        /// <summary>
        /// Gets the latest update of each crossing from the cache while only returning wbd that should
        /// be performed.
        /// </summary>
        /// <returns></returns>
        public List<WriteBackData> getCommittedWriteBackDataObjectsLatestPerCrossing()
        {
            List<WriteBackData> wbds = this.getCommittedWriteBackDataObjects();

            if (wbds == null || wbds.Count <= 0)
            {
                return wbds;
            }

            Dictionary<string, WriteBackData> wbdDict = new Dictionary<string, WriteBackData>();

            foreach (WriteBackData wbd in wbds)
            {
                // Later records overwrite earlier ones with the same write crossing codes, so A=1,
                // B=2, A=3 yields A=3 and B=2; "latest" means last in the flattened transaction
                // order.
                wbdDict[wbd.writeCrossing.crossingCodes] = wbd; 
            }

            List<WriteBackData> retVal = new List<WriteBackData>(wbdDict.Values.Count);
            foreach (WriteBackData wbd in wbdDict.Values)
            {
                retVal.Add(wbd);
            }

            return retVal;
        }

        /// <summary>
        /// Consumer interface event handler that causes a refresh on data associated with these writebackdata objects, 
        /// </summary>
        /// <param name="wbpwci"></param>
        public void refreshAllEventHandler(WriteBackProviderWriteConsumerInterface wbpwci)
        {
            // Every committed record in the WBM_All selection refreshes itself against the
            // consumer interface; nothing happens when there are none.
            List<WriteBackData> wbds = this.getCommittedWriteBackDataobjects(Constants.WBM_All);
            if (wbds.isNullOrEmpty())
            {
                return;
            }

            foreach (WriteBackData wbd in wbds)
            {
                wbd.refreshAllEventHandler(wbpwci);
            }
        }
    }
}
