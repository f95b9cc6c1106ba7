/*
 * Holds one write-back transaction: an id, a committed flag and a first-in, first-out queue of
 * WriteBackData items. XmlSerializer handles the type through a typed TransactedItems array. Code
 * adds items through queue, while serialization reads and replaces that same backing queue through
 * transactedItems.
 */
using System;
namespace Com.Garretra.Quasator.OfficeIntegration.Model {

	/// <summary>
	/// Class for Write back transaction
	/// </summary>
	[Serializable()]
	public class WriteBackTransaction {
		private int _transactionId;
		/// <summary>
		/// The untyped queue can hold any object, but the foreach in transactedItems casts each
		/// item to WriteBackData and throws InvalidCastException for anything else.
		/// </summary>
		private System.Collections.Queue _queue = new System.Collections.Queue();
		private bool _committed;

		/// <summary>
		/// Xml Attribute Mappings
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "transactionId")]
        public int transactionId {
			get { return _transactionId; }
			set { _transactionId = value; }
		}

		/// <summary>
		/// Xml Attribute 
		/// </summary>
		[System.Xml.Serialization.XmlArray(ElementName = "TransactedItems")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataODCSFactAlloc), ElementName = "ODCSFactAlloc")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataODCSFact), ElementName = "ODCSFact")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataODCSFactCDA), ElementName = "ODCSFactCDA")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataLog), ElementName = "LogTesting")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataAllocation), ElementName = "Allocation")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataAutoAllocation), ElementName = "AutoAllocation")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataTimeParent), ElementName = "TimeParent")]
		[System.Xml.Serialization.XmlArrayItem(typeof(WriteBackDataReconcile), ElementName = "Reconcile")]
		public WriteBackData[] transactedItems {
			get {
				// Copies the items in dequeue order without removing any, so the queue is
				// unchanged. An empty queue yields an empty array, not null.
				WriteBackData[] items = new WriteBackData[_queue.Count];
				int index = 0;
				foreach (WriteBackData item in _queue) {
					items[index++] = item;
				}
				return items;
			}
			set {
				// Replaces the whole queue rather than appending, so items already queued are
				// lost. A null array makes the Queue constructor throw.
				_queue = new System.Collections.Queue(value);
			}
		}

		/// <summary>
		/// Xml Ignore
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public System.Collections.Queue queue {
			// Returns the live queue, not a copy, so items enqueued here are what transactedItems
			// later serializes.
			get { return _queue; }
			set { _queue = value; }
		}

		/// <summary>
		/// Xml Attribute committed
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "committed")]
		public bool committed {
			get { return _committed; }
			set { _committed = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public WriteBackTransaction() { }
		/// <summary>
		/// Constructor for WriteBackTransaction
		/// </summary>
		public WriteBackTransaction(int transactionId) {
			_transactionId = transactionId;
		}
	}
}
