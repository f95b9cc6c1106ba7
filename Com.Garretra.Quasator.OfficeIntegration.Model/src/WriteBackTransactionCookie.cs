/*
 * Pairs a write-back consumer with a transaction id, both set once in the constructor and exposed
 * only through getters, so neither changes afterwards.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	public class WriteBackTransactionCookie {

		private WriteBackConsumerInterface _wbci;
		private int _transactionId;

        public WriteBackConsumerInterface wbci {
			get { return _wbci; }
		}
        public int transactionId
        {
			get { return _transactionId; }
		}

        public WriteBackTransactionCookie(WriteBackConsumerInterface wbci, int transactionId) {
			_wbci = wbci;
			_transactionId = transactionId;
		}
	}
}
