/*
 * Static extension helpers for model objects, strings, arrays and dictionaries. Several are
 * one-line pass-throughs to CommonGlobal, CommonUtils and StringListPersistence. The XML group is
 * chained: toXML and fromXML wrap XmlSerializer, and deepCopyViaXML and
 * convertToSameClassInDifferentNamespace serialize to text and read it back as T, giving null when
 * the source is null or the parse fails. The array helpers flatten and reshape 2D arrays in
 * row-major order and read or write one row or column. The dictionary helpers collect matching
 * keys before removing them, so no dictionary is changed while it is being enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public static class Extensions
    {
        /// <summary>
        /// Each call builds a new Version&lt;T&gt;, so two calls on the same object give two
        /// separate wrappers.
        /// </summary>
        public static Version<T> version<T>(this T obj, bool initialDirty = true) where T : IVersion { return new Version<T>(obj, initialDirty); }

        public static string compress(this string uncompressedString) { return CommonGlobal.compress(uncompressedString); }
        public static string uncompress(this string compressedString) { return CommonGlobal.uncompress(compressedString); }

        // non-string -> String RLE compression
        public static string compress<T>(this T[] arrayOfT, int defaultRunIncrement = 0, bool array = false, TypeConverter tc = null) where T : IComparable<T> { return CommonUtils.compressTArrayToString<T>(arrayOfT, defaultRunIncrement, array, tc); }
        
        // String -> non-string RLE decompression 
        public static T[] uncompress<T>(this string compressedString) { return CommonUtils.uncompressStringToTArray<T>(compressedString); }

        public static string toLengthPrefixedList(this string[] strings) { return StringListPersistence.encode(strings, false); }

        public static bool isSet(this int encodedvalue, int bitsToCheck) { return CommonUtils.isSet(encodedvalue, bitsToCheck); }

        public static string getInvariantString<T>(this T item, TypeConverter tc = null) { return CommonUtils.getInvariantString<T>(item, tc); }
        public static bool tryParseInvariant<T>(this string s, out T result) { return CommonUtils.tryParseInvariant(s, out result); }

        /// <summary>
        /// A null object gives null rather than throwing. When removeCRLF is set, the serializer's
        /// text is passed through CommonUtils.removeCRLF before it is returned.
        /// </summary>
        public static string toXML<T>(this T o, bool removeCRLF = false) where T : class, new()
        {
            if (o == null) return null;
            
            // The serializer is built for the static type T, not for o.GetType(), and a new one is
            // built on every call.
            XmlSerializer ser = new XmlSerializer(typeof(T));
            StringWriter w = new StringWriter();
            ser.Serialize(w, o);
            string sN = w.ToString();
            if (removeCRLF) sN = CommonUtils.removeCRLF(sN);
            return sN;
        }

        /// <summary>
        /// Null or empty input gives null. Any exception from Deserialize is swallowed and also
        /// gives null, so callers cannot tell malformed XML from no XML.
        /// </summary>
        public static T fromXML<T>(this string XML) where T : class, new()
        {
            if (XML == null || XML.Length <= 0) return null;

            XmlSerializer ser = new XmlSerializer(typeof(T));
            StringReader r = new StringReader(XML);
            try { return (T)ser.Deserialize(r); }
            catch { return null; }
        }

        /// <summary>
        /// The copy holds only what XmlSerializer round-trips, which is the public read/write
        /// fields and properties. Properties marked XmlIgnore are not copied directly; they come
        /// back only through the serialized members they read from.
        /// </summary>
        public static T deepCopyViaXML<T>(this T o) where T : class, new()
        {
            string sO = o.toXML();
            if (sO == null) return null;

            return sO.fromXML<T>();
        }

        public static bool isNullOrEmpty<T>(this T[] array) { return (array == null || array.Length == 0); }

        public static bool isNullOrEmpty<T>(this ICollection<T> collection) { return (collection == null || collection.Count <= 0); }

        /// <summary>
        /// Flattens row by row. The element at (r, c) goes to index (r - lowerRow) * n + (c -
        /// lowerCol), so arrays with nonzero lower bounds still fill from index 0. Example:
        /// {{a,b,c},{d,e,f}} gives [a,b,c,d,e,f].
        /// </summary>
        public static T[] toArray1D<T>(this T[,] tArray2D)
        {
            if (tArray2D == null) return null;
            int m = tArray2D.GetLength(0);
            int n = tArray2D.GetLength(1);
            T[] tArray1D = new T[m * n];
            int lber = tArray2D.GetLowerBound(0), lbec = tArray2D.GetLowerBound(1);
            // Bounds are read from the array itself, so a 1-based 2D array is walked from 1 to its
            // upper bound in each dimension.
            for (int rld = lber; rld <= tArray2D.GetUpperBound(0); ++rld)
                for (int cld = lbec; cld <= tArray2D.GetUpperBound(1); ++cld)
                    tArray1D[(rld - lber) * n + (cld - lbec)] = tArray2D[rld, cld];
            return tArray1D;
        }

        /// <summary>
        /// Reverses toArray1D, with cardinalityMinor as the column count. Example: 6 items and
        /// cardinalityMinor 3 give a 2x3 array in which item 4 lands at [1,1]. 7 items with 3 give
        /// null, and a cardinalityMinor of 0 throws DivideByZeroException at the modulo.
        /// </summary>
        public static T[,] toArray2D<T>(this T[] tArray1D, int cardinalityMinor)
        {
            if (tArray1D == null) return null;
            int tol = tArray1D.Length;
            int tilb = tArray1D.GetLowerBound(0);
            if ((tol - tilb) % cardinalityMinor != 0) return null;
            int m = tol / cardinalityMinor;
            int n = cardinalityMinor;
            T[,] tArray2D = new T[m, n];
            // Each source index, made relative to the lower bound, is split into a row (quotient)
            // and a column (remainder).
            for (int tiud = tilb; tiud <= tArray1D.GetUpperBound(0); ++tiud)
                tArray2D[(tiud - tilb) / cardinalityMinor, (tiud - tilb) % cardinalityMinor] = tArray1D[tiud];
            return tArray2D;
        }

        /// <summary>
        /// Dimension 0 returns the row at index, and dimension 1 returns the column at index. The
        /// index is in the array's own bounds. An invalid dimension, an out-of-range index or a
        /// null array gives null. Example: on {{a,b,c},{d,e,f}}, (0, 1) gives [d,e,f] and (1, 2)
        /// gives [c,f].
        /// </summary>
        public static T[] getItems<T>(this T[,] tArray2D, int dimension, int index)
        {
            if (tArray2D == null) return null;
            if (dimension < 0 || dimension > 1) return null;
            int lb = tArray2D.GetLowerBound(dimension);
            if (index < lb) return null;
            int len = tArray2D.GetLength(dimension);
            int ub = lb + len - 1;
            if (index > ub) return null;
            // dp is the other dimension, and its length sets the size of the result.
            int dp = (dimension == 0 ? 1 : 0);
            int dpl = tArray2D.GetLength(dp);
            int dplb = tArray2D.GetLowerBound(dp);
            int dpub = dplb + dpl - 1;
            T[] retT = new T[dpl];
            for (int decrementingDP = dplb; decrementingDP <= dpub; ++decrementingDP)
            {
                if (dimension == 0) retT[decrementingDP - dplb] = tArray2D[index, decrementingDP];
                else retT[decrementingDP - dplb] = tArray2D[decrementingDP, index];
            }
            return retT;
        }

        /// <summary>
        /// Writes items into one row (dimension 0) or one column (dimension 1), as the mirror of
        /// getItems. It returns without any change on a null argument, a bad dimension or index, or
        /// a length mismatch.
        /// </summary>
        public static void setItems<T>(this T[,] tArray2D, int dimension, int index, T[] items)
        {
            if (tArray2D == null) return;
            if (items == null) return;
            if (dimension < 0 || dimension > 1) return;
            int lb = tArray2D.GetLowerBound(dimension);
            if (index < lb) return;
            int len = tArray2D.GetLength(dimension);
            int ub = lb + len - 1;
            if (index > ub) return;
            int dp = (dimension == 0 ? 1 : 0);
            int dpl = tArray2D.GetLength(dp);
            // A wrong-length items array leaves the target untouched rather than partly written.
            if (items.Length != dpl) return;
            int dplb = tArray2D.GetLowerBound(dp);
            int dpub = dplb + dpl - 1;
            for (int decrementingDP = dplb; decrementingDP <= dpub; ++decrementingDP)
            {
                if (dimension == 0) tArray2D[index, decrementingDP] = items[decrementingDP - dplb];
                else tArray2D[decrementingDP, index] = items[decrementingDP - dplb];
            }
        }

        /// <summary>
        /// Returns the items present in every inner list, each item once. A null or empty outer
        /// list gives null, and a single list gives a distinct copy of it. The search starts from
        /// the shortest list (on ties, the last one), so the result keeps that list's order.
        /// Example: {1,2,2,3}, {2,3,4}, {3,2} start from {3,2} and give [3,2].
        /// </summary>
        public static List<T> getCommonItems<T>(this List<List<T>> LLT)
        {
            if (LLT == null || LLT.Count <= 0) return null;
            if (LLT.Count == 1) return LLT[0].Distinct().ToList<T>();
            int indexOfMinCountList = 0, min = int.MaxValue;
            for (int i = 0; i < LLT.Count; i++)
            {
                var _count = LLT[i].Count;
                if (_count <= min)
                {
                    min = _count;
                    indexOfMinCountList = i;
                }
            }
            List<T> commonLT = LLT[indexOfMinCountList];
            for (int i = 0; i < LLT.Count; i++)
                if (i != indexOfMinCountList) commonLT = commonLT.Intersect<T>(LLT[i]).ToList<T>();
            return commonLT;
        }

        // These extension methods get around specifying namespaces for versions of similar classes in different namespaces

        public static T convertToSameClassInDifferentNamespace<S, T>(this S o) where S : class, new() where T : class, new()
        {
            // S's XML is read back as T, so this succeeds only where T's serializer accepts S's
            // element names. Otherwise fromXML swallows the error and null is returned.
            string sO = o.toXML();
            if (sO == null) return null;

            return sO.fromXML<T>();
        }

        /// <summary>
        /// Copies length elements starting at index into a new array. A length of 0 gives an empty
        /// array, and a range past the end makes Array.Copy throw.
        /// </summary>
        public static T[] subArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Keys are gathered first and removed afterwards, because removing during the foreach
        /// would invalidate the enumerator. With uniqueValues, the scan stops at the first match,
        /// so only one key is removed even if several hold the value.
        /// </summary>
        public static void removeValueInt<K>(this Dictionary<K, int> dictionary, int value, bool uniqueValues = false)
        {
            List<K> keysToRemove = new List<K>();
            foreach (KeyValuePair<K, int> kv in dictionary)
            {
                if (kv.Value == value)
                {
                    keysToRemove.Add(kv.Key);
                    if (uniqueValues) break;
                }
            }
            if (keysToRemove.Count <= 0) return;
            foreach (K key in keysToRemove)
                dictionary.Remove(key);
        }

        /// <summary>
        /// Same approach as removeValueInt, but the comparison calls the stored value's Equals with
        /// the given value.
        /// </summary>
        public static void removeValue<K, V>(this Dictionary<K, V> dictionary, V value, bool uniqueValues = false)
        {
            List<K> keysToRemove = new List<K>();
            foreach (KeyValuePair<K, V> kv in dictionary)
            {
                if (kv.Value.Equals(value))
                {
                    keysToRemove.Add(kv.Key);
                    if (uniqueValues) break;
                }
            }
            if (keysToRemove.Count <= 0) return;
            foreach (K key in keysToRemove)
                dictionary.Remove(key);
        }

        /// <summary>
        /// Appends to the list stored under key, creating and registering an empty list on first
        /// use. A null key or a null or empty listToAdd does nothing and creates no entry.
        /// </summary>
        public static void addList<K, T>(this Dictionary<K, List<T>> listValueDictionary,
                K key, List<T> listToAdd, bool allowDuplicates = true)
        {
            if (key == null || listToAdd == null || listToAdd.Count <= 0) return;

            List<T> existingList;
            if (!listValueDictionary.TryGetValue(key, out existingList))
            {
                existingList = new List<T>();
                listValueDictionary.Add(key, existingList);
            }
            if (allowDuplicates) existingList.AddRange(listToAdd);
            else
            {
                // Without duplicates, only new distinct items are appended, and duplicates already
                // in the list stay. Example: existing [1,1,2] plus [2,3,3] gives [1,1,2,3].
                List<T> listToAddDistinct = listToAdd.Distinct().ToList<T>();
                // The dictionary serves as a hash set, so each membership test is a lookup instead
                // of a list scan.
                Dictionary<T, bool> existingListD = existingList.Distinct().ToDictionary(item => item, item => true);
                List<T> listMinusExistingList = listToAddDistinct.Where(item => !existingListD.ContainsKey(item)).ToList<T>();
                existingList.AddRange(listMinusExistingList);
            }
        }
    }
}
