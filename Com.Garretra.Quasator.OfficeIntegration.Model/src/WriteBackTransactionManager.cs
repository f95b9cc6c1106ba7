using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Helper class to get a unique %TransactionID for a WriteBack %Transaction.
    /// </summary>
    public class WriteBackTransactionManager
    {
        /// <summary>
        /// There is a concern that persisted transactions get orphanhed 
        /// @2009-10-27
        /// <br></br>
        /// By definition, a non-committed transaction can be removed and all its items can be put back to %WriteBackSqlLog.
        /// When a non-committed transaction was abondoned by previous_session BUG or others, 
        /// this orphanned transaction may appear as a blocker during getUniqueTransactionId().
        /// On the other hand, if we recycle Ids, conflict happens.
        /// Since the number of Ids is huge, this issue should be minimum.
        /// However in future, there can be a aging method to discard non-committed transactions 
        /// when current session exceeds about 100 transactions.
        /// Another way is to reuse an abonded (non-committed but previous-session) and recycle the transactionId 
        /// </summary>
        private Queue<WriteBackTransaction> _transactions = null;
        /// <summary>
        /// Transactions stay in arrival order; ids are taken from this queue, so an entry left here
        /// keeps its id reserved until it is removed.
        /// </summary>
        public Queue<WriteBackTransaction> transactions { get { return _transactions; } set { _transactions = value; } }
        // Next id to hand out; ids already given to a cookie are not handed out again.
        private int _nextTransactionId = 0;

        // This mode is required to support consumers that share a single plugin.
        private bool _singleTransactionPerConsumer = false; // default is false to preserve all current behaviors
        /// <summary>
        /// Both dictionaries exist only in single-transaction mode; every method that reads them
        /// checks that mode first, because they stay null otherwise.
        /// </summary>
        private Dictionary<WriteBackConsumerInterface, WriteBackTransactionCookie> _dictTransactionPerSingleConsumer = null;
        /// <summary>
        /// Counts how many holders share the consumer's cookie; kept in step with the cookie
        /// dictionary, with the same keys.
        /// </summary>
        private Dictionary<WriteBackConsumerInterface, int> _dictRefCountPerSingleConsumer = null;

        public WriteBackTransactionManager()
        {
            initialize();
        }
        /// <summary>
        /// With the flag false this behaves exactly like the parameterless constructor.
        /// </summary>
        public WriteBackTransactionManager(bool singleTransactionPerConsumer) : this()
        {
            _singleTransactionPerConsumer = singleTransactionPerConsumer;
            if (!_singleTransactionPerConsumer)
            {
                return;
            }
            _dictTransactionPerSingleConsumer = new Dictionary<WriteBackConsumerInterface, WriteBackTransactionCookie>();
            _dictRefCountPerSingleConsumer = new Dictionary<WriteBackConsumerInterface, int>();
        }

        /// <summary>
        /// Creating a WriteBackTransaction.
        /// </summary>
        /// <param name="wbci">
        ///    <br>
        ///    A WriteBackConsumer submitting WriteBackData edits.
        /// </br>
        /// </param> 
        /// 
        /// <returns>
        ///     <br>
        ///     A WriteBackTransaction ID.
        /// </br>
        /// </returns> 

        public WriteBackTransactionCookie createTransaction(WriteBackConsumerInterface wbci)
        {
            // In single-transaction mode a consumer that already holds a cookie gets the same one
            // back, so its edits join the shared transaction.
            WriteBackTransactionCookie wbtc = this.getTransaction(wbci);
            if (wbtc != null)
            {
                return wbtc;
            }

            // The cookie only reserves an id; no transaction is queued until the first item is
            // added. Each cookie gets its own id, even before any item is added.
            int tid = this.getUniqueTransactionId();
            // The id search never yields -1, so this branch does not run with the shown code.
            if (tid == -1)
            {
                return null;
            }

            // The new cookie is not registered for sharing here; addRefTransactionCookie must be
            // called for later requests to find it.
            return new WriteBackTransactionCookie(wbci, tid);
        }

        /// <summary>
        /// Adding a WriteBackData to the current WriteBackTransaction.
        /// </summary>
        /// <param name="item">
        /// <br>
        /// A unit of WriteBackData.
        /// </br>
        /// </param> 
        public void addWriteBackItem(WriteBackData item, WriteBackTransactionCookie wbtc)
        {
            if (wbtc == null)
            {
                return;
            }

            // The transaction is created lazily on the first item. A transaction emptied by
            // removeWriteBackItems is dropped, and the next add under the same cookie creates it
            // again.
            Queue queue = this.getTransactionQueue(wbtc);
            if (queue == null)
            {
                WriteBackTransaction wbt = this.getTransaction(wbtc);
                if (wbt == null)
                {
                    wbt = new WriteBackTransaction(wbtc.transactionId);
                    this.addTransaction(wbt);
                }
                queue = wbt.queue;
            }

            // Duplicates are not checked, so the same item can be queued twice.
            queue.Enqueue(item);
        }

        /// <summary>
        /// Retrieves all committed WriteBackTransactions from the WriteBackTransactionManager 
        /// per the committed flag of the transactions
        /// </summary>
        /// <returns>
        ///     <br>
        ///     A list of committed WriteBackTransactions
        /// </br>
        /// </returns> 

        public List<WriteBackTransaction> getCommittedTransactions()
        {
            // Passes the all-items filter, so a committed transaction is listed if any of its
            // items should be synced.
            return getCommittedTransactions(Constants.WBM_All);
        }

        /// <summary>
        /// Retrieves all committed WriteBackTransactions from the WriteBackTransactionManager 
        /// per the committed flag of the transactions
        /// that hold at least one item to be synced.
        /// </summary>
        public List<WriteBackTransaction> getCommittedTransactions(int wbdToSync)
        {
            // Returns null, not an empty list, when nothing is tracked; callers must handle both
            // null and empty.
            if (_transactions == null || _transactions.Count <= 0)
            {
                return null;
            }

            List<WriteBackTransaction> committedTransactions = new List<WriteBackTransaction>();

            foreach (WriteBackTransaction wbt in _transactions)
            {
                if (wbt.committed)
                {
                    bool foundItemToSync = false;
                    // This scans transactedItems rather than the queue that addWriteBackItems
                    // fills.
                    foreach (WriteBackData item in wbt.transactedItems)
                    {
                        if (item.shouldBeSynced(wbdToSync))
                        {
                            foundItemToSync = true;
                            break;
                        }
                    }
                    // A committed transaction with no item matching the filter is left out.
                    if (foundItemToSync) { committedTransactions.Add(wbt); }
                }
            }

            return committedTransactions;
        }

        /// <summary>
        /// To group a list of WriteBackData per the Provider associated with each WBD item.
        /// </summary>
        /// <param name="wbtc">
        ///    <br>
        ///    The transaction whose WriteBackData items are grouped together based on their provider name.
        /// </br>
        /// </param>
        public Dictionary<string, List<WriteBackData>> getWriteBackItemsPerProvider(WriteBackTransactionCookie wbtc)
        {
            if (wbtc == null)
            {
                return null;
            }

            Queue queue = this.getTransactionQueue(wbtc);
            if (queue == null)
            {
                return null;
            }

            // Items keep their queue order within each provider list.
            Dictionary<string, List<WriteBackData>> wbd_row = new Dictionary<string, List<WriteBackData>>();

            foreach (WriteBackData item in queue)
            {
                List<WriteBackData> list = null;

                // A null providerName makes TryGetValue throw, because Dictionary rejects null
                // keys.
                if (wbd_row.TryGetValue(item.providerName, out list))
                {
                    list.Add(item);
                }
                else
                {
                    list = new List<WriteBackData>();
                    list.Add(item);
                    wbd_row.Add(item.providerName, list);
                }
            }
            return wbd_row;
        }

        /// <summary>
        /// To remove a list of WriteBackData from its associated WriteBackTransaction
        /// </summary>
        /// <param name="items">
        ///    <br>
        ///    A list of WriteBackData items to be removed.
        /// </br>
        /// </param>
        /// <param name="wbtc">
        ///    <br>
        ///    A WriteBackTransaction cookie.
        /// </br>
        /// </param>
        public void removeWriteBackItems(List<WriteBackData> items, WriteBackTransactionCookie wbtc)
        {
            if (wbtc == null)
            {
                return;
            }

            WriteBackTransaction wbt = this.getTransaction(wbtc);
            if (wbt == null)
            {
                return;
            }

            // The null-items check comes after the lookups, so a missing transaction and missing
            // items both return silently.
            if (items == null)
            {
                return;
            }

            Queue queue = wbt.queue;
            if (queue == null)
            {
                return;
            }

            // A fresh queue is built because a Queue cannot be changed while it is enumerated.
            // Matching uses Contains, so it follows WriteBackData's Equals.
            Queue retq = new Queue();

            foreach (WriteBackData item in queue)
            {
                if (!items.Contains(item))
                {
                    retq.Enqueue(item);
                }
            }

            wbt.queue = retq;

            // An emptied transaction is taken out of the manager; its id stays with its cookie.
            if (wbt.queue.Count <= 0)
            {
                // The manager's queue is rebuilt without this transaction, and the others keep
                // their order.
                Queue<WriteBackTransaction> q = new Queue<WriteBackTransaction>();
                foreach (WriteBackTransaction t in this._transactions)
                {
                    if (t != wbt) { q.Enqueue(t); }
                }
                this._transactions = q;
            }
        }

        public void commit(WriteBackTransactionCookie wbtc)
        {
            if (wbtc == null)
            {
                return;
            }

            WriteBackTransaction wbt = this.getTransaction(wbtc);
            if (wbt == null)
            {
                return;
            }

            // This does nothing when no item has been added yet, because the transaction does not
            // exist until then.
            wbt.committed = true;
        }

        public void addRefTransactionCookie(WriteBackTransactionCookie wbtc)
        {
            if (!this._singleTransactionPerConsumer)
            {
                return;
            }
            if (wbtc == null)
            {
                return;
            }
            WriteBackConsumerInterface wbci = wbtc.wbci;
            if (wbci == null)
            {
                return;
            }

            // The count dictionary has the same keys, so indexing it here cannot miss.
            if (_dictTransactionPerSingleConsumer.ContainsKey(wbci))
            {
                // The first registration counts 1; for example, three calls give a count of 3.
                int newCount = _dictRefCountPerSingleConsumer[wbci] + 1;
                _dictRefCountPerSingleConsumer[wbci] = newCount;
            }
            else
            {
                // Only the first cookie for a consumer is kept; later cookies only increase the
                // count.
                _dictTransactionPerSingleConsumer.Add(wbci, wbtc);
                _dictRefCountPerSingleConsumer.Add(wbci, 1);
            }
        }

        public WriteBackTransactionCookie getTransaction(WriteBackConsumerInterface wbci)
        {
            if (!this._singleTransactionPerConsumer)
            {
                // Normal WriteBack Transactions are controlled by a single WriteBackConsumer.
                return null; // Normal WriteBack Transactions are controlled by a single WriteBackConsumer
            }
            if (wbci == null)
            {
                return null;
            }
            if (_dictTransactionPerSingleConsumer.ContainsKey(wbci))
            {
                return _dictTransactionPerSingleConsumer[wbci];
            }
            return null;
        }

        /// <param name="wbtc"> The cookie with wbci of a release request. </param>
        /// <returns> True if the wbci has been released from the shared plugin</returns>
        public bool releaseTransaction(WriteBackTransactionCookie wbtc)
        {
            if (!this._singleTransactionPerConsumer)
            {
                // Outside shared mode there is nothing to count, so every release succeeds.
                return true;
            }
            if (wbtc == null)
            {
                return false;
            }
            WriteBackConsumerInterface wbci = wbtc.wbci;
            if (wbci == null)
            {
                return false;
            }
            if (!_dictTransactionPerSingleConsumer.ContainsKey(wbci))
            {
                return false; // obviously a request from wrong sources
            }
            int refCount = this._dictRefCountPerSingleConsumer[wbci];
            // The entry goes when the last holder releases, so the next createTransaction returns
            // a new cookie.
            if (refCount <= 1)
            {
                this._dictTransactionPerSingleConsumer.Remove(wbci);
                this._dictRefCountPerSingleConsumer.Remove(wbci);
                return true;
            }
            else
            {
                // For example, a count of 3 drops to 2, and the caller is told the consumer is
                // still held.
                this._dictRefCountPerSingleConsumer[wbci] = refCount - 1;
                return false;
            }
        }

        #region private methods

        private void initialize()
        {
        }

        /// <summary>
        /// This returns the smallest id, not below the next id to hand out, that is not used by a
        /// queued transaction. Ids already handed out are not reused.
        /// </summary>
        private int getUniqueTransactionId()
        {
            if (_transactions == null)
            {
                return (_nextTransactionId++);
            }

            List<int> tids = new List<int>();
            foreach (WriteBackTransaction wbt in _transactions)
            {
                tids.Add(wbt.transactionId);
            }

            int result = _nextTransactionId;
            // Each Contains call is a linear scan, so the search is quadratic in the number of
            // transactions.
            while (tids.Contains(result)) { result++; }

            _nextTransactionId = result + 1;
            return result;
        }
        /// <summary>
        /// Transactions are matched by id only, so two cookies with the same id reach the same
        /// transaction.
        /// </summary>
        private WriteBackTransaction getTransaction(WriteBackTransactionCookie wbtc)
        {
            if (_transactions == null)
            {
                return (null);
            }

            foreach (WriteBackTransaction wbt in _transactions)
            {
                if (wbt.transactionId == wbtc.transactionId)
                {
                    return wbt;
                }
            }

            return (null);
        }

        private Queue getTransactionQueue(WriteBackTransactionCookie wbtc)
        {
            WriteBackTransaction wbt = this.getTransaction(wbtc);
            if (wbt == null)
            {
                return null;
            }
            return wbt.queue;
        }

        private void addTransaction(WriteBackTransaction wbt)
        {
            if (_transactions == null)
            {
                _transactions = new Queue<WriteBackTransaction>();
            }
            _transactions.Enqueue(wbt);
        }

        #endregion
    }
}
