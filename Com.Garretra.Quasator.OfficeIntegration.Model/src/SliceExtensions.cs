using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public static class SliceExtensions
    {
        /// <summary>
        /// Returns a new array one shorter; the source is left unchanged. The index must be within
        /// 0..Length-1.
        /// </summary>
        public static U[] remove<U>(this U[] array, int index)
        {
            var size = array.Length;
            var result = new U[size - 1];
            // https://msdn.microsoft.com/en-us/library/z50k9bft%28v=vs.110%29.aspx
            // Copy the portion of the array in front of the item to be removed.
            Array.Copy(array, result, index);
            // Copy the portion of the array after the item to be removed.
            Array.Copy(array, index + 1, result, index, size - (index + 1));
            return result;
        }

        /// <summary>
        /// The index may equal Length, which appends the item.
        /// </summary>
        public static U[] insert<U>(this U[] array, int index, U item)
        {
            var size = array.Length;
            var result = new U[size + 1];
            // Copy the items that precede the insertion.
            Array.Copy(array, result, index);
            // Insert new item.
            result[index] = item;
            // Copy the items that follow the insertion.
            Array.Copy(array, index, result, index + 1, size - index);
            return result;
        }

        public static U[] add<U>(this U[] array, U item)
        {
            var size = array.Length;
            var result = new U[size + 1];
            Array.Copy(array, result, size);
            result[size] = item;
            return result;
        }

        /// <summary>
        /// New slots hold default(U).
        /// </summary>
        public static U[] expand<U>(this U[] array, int numAdditional)
        {
            var size = array.Length;
            var result = new U[size + numAdditional];
            Array.Copy(array, result, size);
            return result;
        }

        /// <summary>
        /// Drops numTrim items from the end; numTrim must not exceed Length.
        /// </summary>
        public static U[] shrink<U>(this U[] array, int numTrim)
        {
            var size = array.Length - numTrim;
            var result = new U[size];
            Array.Copy(array, result, size);
            return result;
        }
    }
}
