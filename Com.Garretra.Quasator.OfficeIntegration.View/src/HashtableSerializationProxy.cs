using System;
using System.Collections;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// XmlSerializer handles an ICollection through Count, an int indexer and an Add method that
    /// takes the item type. That is why DictionaryEntry is used for both the indexer and Add.
    /// </summary>
    public class HashtableSerializationProxy : ICollection
    {
        #region Fields (3)

        /// <summary>
        /// This instance is created in the constructor and never replaced, so the null check in
        /// IsEmpty always passes.
        /// </summary>
        private Hashtable _hashTable;
        /// <summary>
        /// A cached enumerator plus its position lets sequential indexer reads, as the serializer
        /// makes them, advance one step each instead of restarting from the beginning.
        /// </summary>
        private IDictionaryEnumerator _enumerator;
        private int _position = -1;

        #endregion Fields (3)

        #region Methods (13)

        #region Public Methods (8)

        public HashtableSerializationProxy()
        {
            _hashTable = new Hashtable();
            resetPrivateHashtable();
        }

        /// <summary>
        /// Resets the position of the enumerator "to start"
        /// </summary>
        private void resetPrivateHashtable()
        {
            _enumerator = _hashTable.GetEnumerator();
            _position = -1;
        }

        /// <summary>
        /// Adds a key,value combination to the hashtable
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(object key, object value)
        {
            // This throws on a duplicate key, unlike Add(DictionaryEntry), which overwrites.
            _hashTable.Add(key, value);

            // reset enumerator
            resetPrivateHashtable();
        }

        /// <summary>
        /// Returns true if the hashtable contains the specified key, false otherwise
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(object key)
        {
            return _hashTable.ContainsKey(key);
        }

        /// <summary>
        /// Returns the value stored under a given key
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public object ValueAt(object index)
        {
            return _hashTable[index];
        }

        /// <summary>
        /// Checks if the hashtable proxy is empty (doesn't contain items)
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            bool emptyHashtable = true;
            if ((_hashTable != null) && (_hashTable.Count > 0))
                emptyHashtable = false;

            return emptyHashtable;
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DictionaryEntry this[int index]
        {
            get
            {

                // Asking for an earlier index rewinds to the start and walks forward again. For
                // example, reading 5 and then 2 costs three MoveNext calls.
                if (index < _position)
                {
                    // reset enumerator
                    _enumerator.Reset();
                    _position = -1;
                }
                while (_position < index)
                {
                    // The MoveNext result is ignored. An index at or beyond Count leaves the
                    // enumerator past the end, and a negative index leaves it before the start. In
                    // both cases Entry then throws InvalidOperationException.
                    _enumerator.MoveNext();
                    _position++;
                }

                return _enumerator.Entry;
            }
        }

        /// <summary>
        /// Adds a dictionary entry
        /// </summary>
        /// <param name="de"></param>
        public void Add(DictionaryEntry de)
        {
            // The indexer setter replaces an existing key instead of throwing. This matters when
            // deserialized data repeats a key.
            _hashTable[de.Key] = de.Value;

            // reset enumerator
            resetPrivateHashtable();
        }

        #endregion Public Methods (8)

        #region ICollection Members (4)

        public int Count
        {
            get { return _hashTable.Count; }
        }

        public bool IsSynchronized
        {
            get { return _hashTable.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return _hashTable.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            _hashTable.CopyTo(array, index);
        }

        #endregion ICollection Members

        #region IEnumerable Members (1)

        public IEnumerator GetEnumerator()
        {
            return _hashTable.GetEnumerator();
        }

        #endregion IEnumerable Members

        #endregion Methods
    }
}
