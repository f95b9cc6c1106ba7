/*
 * SliceMarker records which cells of a rows-by-columns grid have been marked and keeps per-row and
 * per-column counts of distinct marked cells, so it can tell when a whole row or column is
 * covered. IntArrayManager and ArrayManager<T> intern arrays: each array is turned into a string
 * signature, and equal signatures share one integer index. The first new signature gets index 1. A
 * private copy of the array is stored under the index and read back through the indexer.
 * removeIndex drops an entry, but the counter never moves back, so a removed index is never issued
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Marks are never cleared; the only way to change state is mark, and the counters grow by one
    /// per distinct cell.
    /// </summary>
    public class SliceMarker
    {
        private int _rows;
        private int _columns;
        /// <summary>
        /// Used as a set keyed by row*columns+column; only true is ever stored.
        /// </summary>
        private Dictionary<int, bool> _dictMarkedByFlatIndex;
        private Dictionary<int, int> _dictMarkedCtByRowIndex;
        private Dictionary<int, int> _dictMarkedCtByColumnIndex;
        public SliceMarker(int rows, int columns)
        {
            _rows = rows;
            _columns = columns;
            _dictMarkedByFlatIndex = new Dictionary<int, bool>();
            _dictMarkedCtByRowIndex = new Dictionary<int, int>();
            _dictMarkedCtByColumnIndex = new Dictionary<int, int>();
        }
        public void mark(int row, int column)
        {
            // Out-of-range coordinates are silently ignored rather than thrown, so they never
            // reach the counters.
            if (row < 0 || row >= _rows)
            {
                return;
            }
            if (column < 0 || column >= _columns)
            {
                return;
            }
            // For example, with 3 columns, row 2 column 1 gives flat index 7.
            int flatIndex = getFlatIndex(row, column);
            // Returning before the counters are touched matters: otherwise marking the same cell
            // twice would inflate a row count and make a partly marked row look full.
            if (_dictMarkedByFlatIndex.ContainsKey(flatIndex))
            {
                return;
            }
            _dictMarkedByFlatIndex[flatIndex] = true;
            int rowCt;
            if (!_dictMarkedCtByRowIndex.TryGetValue(row, out rowCt))
            {
                rowCt = 0;
            }
            _dictMarkedCtByRowIndex[row] = rowCt + 1;
            int columnCt;
            if (!_dictMarkedCtByColumnIndex.TryGetValue(column, out columnCt))
            {
                columnCt = 0;
            }
            _dictMarkedCtByColumnIndex[column] = columnCt + 1;
        }
        public bool isRowMarked(int row)
        {
            if (row < 0 || row >= _rows)
            {
                return false;
            }
            // Quick rejection: a full row needs at least _columns distinct marked cells in total,
            // so with fewer marks overall no row can be full.
            if (_dictMarkedByFlatIndex.Count < _columns)
            {
                return false;
            }
            int rowCt;
            if (!_dictMarkedCtByRowIndex.TryGetValue(row, out rowCt))
            {
                return false;
            }
            // A row counts as marked only when every column in it has been marked; with 4 columns
            // that needs rowCt of 4, which cannot exceed 4 since duplicates are not counted.
            if (rowCt < _columns)
            {
                return false;
            }
            return true;
        }
        public bool isColumnMarked(int column)
        {
            if (column < 0 || column >= _columns)
            {
                return false;
            }
            if (_dictMarkedByFlatIndex.Count < _rows)
            {
                return false;
            }
            int columnCt;
            if (!_dictMarkedCtByColumnIndex.TryGetValue(column, out columnCt))
            {
                return false;
            }
            // Same rule turned around: every one of the _rows cells in this column must have been
            // marked.
            if (columnCt < _rows)
            {
                return false;
            }
            return true;
        }
        private int getFlatIndex(int row, int column)
        {
            return row * _columns + column;
        }
    }
    public class IntArrayManager
    {
        private Dictionary<string, int> _indexBySignature = new Dictionary<string, int>();
        private Dictionary<int, int[]> _intArrayByIndex = new Dictionary<int, int[]>();
        /// <summary>
        /// Starts at 1, so 0 is never handed out and the indexer returns null for it.
        /// </summary>
        private int _index = 1;
        
        // used for debugging only 
        public int getMemorySize()
        {
            // An estimate built from 4 bytes per counter, count, key and value, plus one unit per
            // signature character; it is not the real runtime footprint.
            int totalMemorySize = 0;
            // _index is always non negative so non compressible; integer count is 1 int
            totalMemorySize += sizeof(Int32); 
            // _indexBySignature bytes: Int32 array for values only (in absence of compression)
            totalMemorySize += sizeof(Int32)*_indexBySignature.Count;
            // _indexBySignature bytes: length of signatures 
            foreach(string signature in _indexBySignature.Keys)
            {
                totalMemorySize += signature.Length; 
            }
            // _indexBySignature bytes: keys only (in absence of compression)
            totalMemorySize += sizeof(Int32)*_indexBySignature.Count;
            // _intArrayByIndex bytes: _intArrayByIndex count is always full i.e. 4 byte integer
            totalMemorySize += sizeof(Int32);
            // _intArrayByIndex bytes: Int32 array of int array indexes i.e. 4 byte integers
            totalMemorySize += sizeof(Int32)*_intArrayByIndex.Count;
            // _intArrayByIndex bytes: integer count of all int arrays
            totalMemorySize += sizeof(Int32)*_intArrayByIndex.Count;
            // _intArrayByIndex bytes: int32 array of integers / int arrays
            foreach(int[] intArray in _intArrayByIndex.Values)
            {
                totalMemorySize += sizeof(Int32)*intArray.Length; 
            }
            totalMemorySize += sizeof(Int32);
            
            return totalMemorySize;
        }
        public int getIndex(int[] intArray)
        {
            if (intArray == null)
            {
                throw new ArgumentNullException("intArray");
            }
            // Arrays whose contents give the same signature are treated as the same array and
            // share one index.
            string signature = CommonUtils.compressIntArrayToString(intArray, 0, false);
            if (string.IsNullOrEmpty(signature))
            {
                // should never happen as long as the guard clause in front is valid
                throw new ArgumentException("Signature could not be obtained.", "intArray");
            }
            int index;
            if (!_indexBySignature.TryGetValue(signature, out index))
            {
                // For example, three distinct arrays get 1, 2 and 3; passing the second again
                // returns 2 without storing anything.
                index = _index;
                _index++;
                _indexBySignature.Add(signature, index);
                // The stored copy keeps later changes to the caller's array from altering what
                // this index refers to, or from making it disagree with its signature.
                int[] arr = new int[intArray.Length];
                intArray.CopyTo(arr, 0);
                _intArrayByIndex.Add(index, arr);
            }
            return index;
        }
        /// <summary>
        /// The indexer hands out the stored array itself, so a change made through it is seen by
        /// every holder of the same index.
        /// </summary>
        public int[] this[int index]
        {
            get
            {
                int[] intArray;
                // An unknown or removed index gives null rather than an exception.
                if (!_intArrayByIndex.TryGetValue(index, out intArray))
                {
                    return null;
                }
                else 
                {
                    return intArray;
                }
            }
        }
        public void removeIndex(int index)
        {
            // Removing an unknown index is a no-op.
            if (!_intArrayByIndex.ContainsKey(index))
            {
                return;            
            }
            _intArrayByIndex.Remove(index);
            // The signature side is passed through removeValueInt keyed by the index; _index is
            // not rewound.
            _indexBySignature.removeValueInt(index, true);
        }
        public void debug()
        {
            int managedIntCt = 0;
            foreach (int[] tArr in _intArrayByIndex.Values)
            {
                managedIntCt += tArr.Length;
            }
            // The byte figure assumes 4 bytes per int.
            Global.DebugMessage(@"IntArrayManager: " + _indexBySignature.Count + " signatures, total managed int count is " + managedIntCt + " (" + (managedIntCt*4) + " bytes).", Global.DebugMessageLevel.Info); 
        }
    }
    /// <summary>
    /// Uses the same interning scheme as IntArrayManager for any comparable element type.
    /// Signatures are built with a TypeConverter for T, except when the array is an int[].
    /// </summary>
    public class ArrayManager<T> where T : IComparable<T>
    {
        private Dictionary<string, int> _indexBySignature = new Dictionary<string, int>();
        private Dictionary<int, T[]> _tArrayByIndex = new Dictionary<int, T[]>();
        /// <summary>
        /// Looked up once per manager in the constructor and reused for every signature.
        /// </summary>
        private System.ComponentModel.TypeConverter _tc; 
        private int _index = 1;
        
        // used for debugging only 
        public int getMemorySize()
        {
            int totalMemorySize = 0;
            // _index is always non negative so non compressible; integer count is 1 int
            totalMemorySize += sizeof(Int32); 
            // _indexBySignature bytes: Int32 array for values only (in absence of compression)
            totalMemorySize += sizeof(Int32)*_indexBySignature.Count;
            // _indexBySignature bytes: length of signatures 
            foreach(string signature in _indexBySignature.Keys)
            {
                totalMemorySize += signature.Length; 
            }
            // _indexBySignature bytes: keys only (in absence of compression)
            totalMemorySize += sizeof(Int32)*_indexBySignature.Count;
            // _tArrayByIndex bytes: _tArrayByIndex count is always full i.e. 4 byte integer
            totalMemorySize += sizeof(Int32);
            // _tArrayByIndex bytes: Int32 array of array indexes i.e. 4 byte integers
            totalMemorySize += sizeof(Int32)*_tArrayByIndex.Count;
            // _tArrayByIndex bytes: integer count of all arrays
            totalMemorySize += sizeof(Int32)*_tArrayByIndex.Count;
            // _tArrayByIndex bytes: elements of all arrays
            int sizeT = SliceBase<T>.valueSize();
            foreach(T[] tArray in _tArrayByIndex.Values)
            {
                totalMemorySize += sizeT*tArray.Length; 
            }
            totalMemorySize += sizeof(Int32);
            totalMemorySize += sizeof(Int32);
            return totalMemorySize;
        }
        public ArrayManager()
        {
            // A converter is taken from TypeDescriptor for T, so each element can be turned into
            // text for the signature.
            _tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
        }
        public int getIndex(T[] tArray)
        {
            if (tArray == null)
            {
                throw new ArgumentNullException("tArray");
            }
            // Dispatching through dynamic picks the compress overload at run time from the actual
            // array type. When T is int, the int[] overload is the better match and
            // compressIntArrayToString is used, so int arrays get the same signatures as in
            // IntArrayManager. A static call inside this generic class would always bind to the
            // T[] overload.
            dynamic self = this;
            string signature = self.compress(tArray);
            if (string.IsNullOrEmpty(signature))
            {
                // should never happen as long as the guard clause in front is valid
                throw new ArgumentException("Signature could not be obtained.", "intArray");
            }
            int index;
            if (!_indexBySignature.TryGetValue(signature, out index))
            {
                // A new signature takes the next counter value; a repeated one returns the index
                // it already has.
                index = _index;
                _index++;
                _indexBySignature.Add(signature, index);
                // The array is copied for the same reason as in IntArrayManager, so the stored
                // contents match the signature.
                T[] arr = new T[tArray.Length];
                tArray.CopyTo(arr, 0);
                _tArrayByIndex.Add(index, arr);
            }
            return index;
        }
        public T[] this[int index]
        {
            get
            {
                T[] tArray;
                // Unknown or removed indexes give null.
                if (!_tArrayByIndex.TryGetValue(index, out tArray))
                {
                    return null;
                }
                else 
                {
                    return tArray;
                }
            }
        }
        public void removeIndex(int index)
        {
            if (!_tArrayByIndex.ContainsKey(index))
            {
                return;            
            }
            // Like IntArrayManager, this does not reuse the index; a later getIndex for the same
            // contents gets a fresh number.
            _tArrayByIndex.Remove(index);
            _indexBySignature.removeValueInt(index, true);
        }
        public void debug()
        {
            int managedTCt = 0;
            foreach (T[] tArr in _tArrayByIndex.Values)
            {
                managedTCt += tArr.Length;
            }
            Global.DebugMessage(@"ArrayManager: " + _indexBySignature.Count + " signatures, total managed T count is " + managedTCt + ".", Global.DebugMessageLevel.Info); 
        }
        private string compress(T[] array)
        {
            // Generic path: elements are converted through _tc, with the same 0 and false
            // arguments as the int path.
            return CommonUtils.compressTArrayToString(array, 0, false, _tc);
        }
        private string compress(int[] array)
        {
            // Reached only through the dynamic call in getIndex when the runtime array is int[].
            return CommonUtils.compressIntArrayToString(array, 0, false);
        }
    }
}
