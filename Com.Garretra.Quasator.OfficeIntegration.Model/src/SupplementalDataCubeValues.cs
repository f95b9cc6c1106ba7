using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a multidimensional array of values with associated
    /// cardinalities and multipliers for computing offsets, i.e., a cube.
    /// </summary>
    public class SupplementalDataCubeValues
    {
        /// <summary>
        /// A cell offset is formed from per-axis member positions scaled by multipliers;
        /// cardinalities give the member count per axis.
        /// </summary>
        public int[] cardinalities;
        public int[] multipliers;
        public double[] values;
        /// <summary>
        /// For string-valued cells, values hold indexes into this array rather than numbers.
        /// </summary>
        private string[] strings;

        Dictionary<string, int> stringsToIndexes = new Dictionary<string, int>();

        public SupplementalDataCubeValues() : this(null, null, null, null) { } // for XML serialization

        public SupplementalDataCubeValues(int[] cardinalities, int[] multipliers, double[] values, string[] strings)
        {
            this.cardinalities = cardinalities;
            this.multipliers = multipliers;
            this.values = values;
            // With no strings supplied, the table starts with a single empty string at index 0.
            if (strings == null)
            {
                this.strings = new string[] { "" };
            }
            else
            {
                this.strings = strings;
            }

            // On duplicate strings the later index wins in the lookup, though earlier entries
            // remain reachable by index. A null entry throws here.
            for (var i = 0; i < this.strings.Length; i++)
            {
                stringsToIndexes[this.strings[i]] = i;
            }

        }

        public string getStringFromValueIndex(int index)
        {
            // Out-of-range indexes, including negatives, return null instead of throwing.
            if (index > strings.Length - 1 || index < 0)
            {
                return null;
            }
            return strings[index];
        }

        /// <summary>
        /// Returns the existing index, or appends value and returns the new last index; e.g. with 3
        /// strings an unseen value gets index 3. Null value throws.
        /// </summary>
        public int getValueIndexFromString(string value)
        {

            int index = -1;
            if (stringsToIndexes.TryGetValue(value, out index))
            {
                return index;
            }

            // create a new array with room for one more value
            string[] tmp = new string[strings.Length + 1];

            // copy the old array into the new array
            for (var i = 0; i < strings.Length; i++)
            {
                tmp[i] = strings[i];
            }

            // add the new string at the end
            tmp[strings.Length] = value;
            strings = tmp;

            // save the string to it's index
            stringsToIndexes[value] = tmp.Length - 1;

            return tmp.Length - 1;

        }
    }

    /// <summary>
    /// Represents an axis of a multidimensional array.
    /// </summary>
    public class SupplementalDataCubeAxis
    {
        public SupplementalDataHierarchy dimension;
        public string[] memberCodes;

        public SupplementalDataCubeAxis() { } // for XML serialization

        public SupplementalDataCubeAxis(SupplementalDataHierarchy dimension, string[] memberCodes)
        {
            this.dimension = dimension;
            // Member codes are normalized through stripVCArray so they match codes stored in
            // tuples and values.
            this.memberCodes = SupplementalUtils.stripVCArray(memberCodes);
        }
    }
}
