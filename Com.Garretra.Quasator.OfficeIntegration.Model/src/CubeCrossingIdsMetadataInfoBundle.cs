/*
 * Keeps, for one cube id, a list of crossings and appends new crossings only when their crossing
 * string has not been added before. A crossing is a set of dimension type ids, each paired with a
 * member id, plus one metadata int. When no sort order is given, each crossing reorders its pairs
 * by ascending dimension type id as it is built. Two crossings over the same pairs in different
 * input orders therefore give the same interleaved array to CommonUtils. getCrossingString builds
 * and compresses that array, and getDimTypesAndMemberIds splits an uncompressed one back into the
 * two arrays.
 */
using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CubeCrossingIdsMetadataInfoBundle
    {
        private int _cubeId;
        private List<CrossingIdsMetadataInfoBundle> _crossingIdMetaDataL;

        public int cubeId { get { return _cubeId; } }
        public List<CrossingIdsMetadataInfoBundle> crossingIdMetaDataL { get { return _crossingIdMetaDataL; } }

        /// <summary>
        /// Only addBundle fills this set; the list passed to the constructor does not go through
        /// it.
        /// </summary>
        private Dictionary<string, bool> _dictCrossingStrings = new Dictionary<string, bool>();

        /// <summary>
        /// The list passed in is kept by reference, so later changes the caller makes to it show up
        /// here; a null list becomes an empty one so addBundle always has a target.
        /// </summary>
        public CubeCrossingIdsMetadataInfoBundle(int cubeId, List<CrossingIdsMetadataInfoBundle> crossingIdMetaDataL)
        {
            _cubeId = cubeId;
            if (crossingIdMetaDataL == null)
            {
                crossingIdMetaDataL = new List<CrossingIdsMetadataInfoBundle>();
            }
            _crossingIdMetaDataL = crossingIdMetaDataL;
        }

        /// <summary>
        /// Duplicates are dropped both against earlier calls and within the same input, because
        /// each string is recorded when first seen; for example strings A, B, A with A already
        /// recorded append only B, and kept bundles stay in input order.
        /// </summary>
        public void addBundle(List<CrossingIdsMetadataInfoBundle> crossingIdMetadataL)
        {
            List<CrossingIdsMetadataInfoBundle> newBundles = new List<CrossingIdsMetadataInfoBundle>(crossingIdMetadataL.Count);
            foreach (CrossingIdsMetadataInfoBundle bundle in crossingIdMetadataL)
            {
                string crossingString = bundle.getCrossingString();
                if (!_dictCrossingStrings.ContainsKey(crossingString))
                {
                    _dictCrossingStrings.Add(crossingString, true);
                    newBundles.Add(bundle);
                }
            }
            _crossingIdMetaDataL.AddRange(newBundles);
        }

        public class CrossingIdsMetadataInfoBundle
        {
            private int[] _memberIds;
            private int[] _dimTypeIds;
            private int[] _sdhMemberIds;
            /// <summary>
            /// These two stay null until produceSdhOrder runs.
            /// </summary>
            private int[] _sdhDimTypeIds;
            private int _metaData;

            public int[] memberIds { get { return _memberIds; } }
            public int[] dimTypeIds { get { return _dimTypeIds; } }
            public int[] sdhMemberIds { get { return _sdhMemberIds; } }
            public int[] sdhDimTypeIds { get { return _sdhDimTypeIds; } }
            public int metaData { get { return _metaData; } }

            public CrossingIdsMetadataInfoBundle(int[] dimTypeIds, int[] memberIds, int metaData)
                : this(dimTypeIds, memberIds, metaData, null)
            {
            }

            /// <summary>
            /// sortOrder[i] names the source index whose pair goes to position i; with dimTypeIds
            /// {7,3,5}, memberIds {70,30,50} and no order given, getSortOrder returns {1,2,0}, so
            /// the stored arrays become {3,5,7} and {30,50,70}.
            /// </summary>
            public CrossingIdsMetadataInfoBundle(int[] dimTypeIds, int[] memberIds, int metaData, int[] sortOrder)
            {
                if (sortOrder == null || sortOrder.Length == 0)
                {
                    sortOrder = getSortOrder(dimTypeIds);
                }
                _dimTypeIds = new int[dimTypeIds.Length];
                _memberIds = new int[dimTypeIds.Length];
                for (int i = 0; i < sortOrder.Length; i++)
                {
                    int sourceIdx = sortOrder[i];
                    _dimTypeIds[i] = dimTypeIds[sourceIdx];
                    _memberIds[i] = memberIds[sourceIdx];
                }
                _metaData = metaData;
            }

            /// <summary>
            /// Returns at once when the stored order equals the input element by element; otherwise
            /// rebuilds both arrays by finding each requested type in the sorted dimTypeIds. With
            /// stored {3,5,7}/{30,50,70} and input {7,3}, the result is {7,3}/{70,30}; a requested
            /// type not present leaves 0 at that position.
            /// </summary>
            public void produceSdhOrder(int[] inputSdhDimTypeIds)
            {
                if (_sdhDimTypeIds != null && _sdhDimTypeIds.Length == inputSdhDimTypeIds.Length)
                {
                    bool sameOrder = true;
                    for (int i = 0; i < inputSdhDimTypeIds.Length; i++)
                    {
                        if (inputSdhDimTypeIds[i] != _sdhDimTypeIds[i])
                        {
                            sameOrder = false;
                            break;
                        }
                    }
                    if (sameOrder)
                    {
                        return;
                    }
                }

                _sdhDimTypeIds = new int[inputSdhDimTypeIds.Length];
                _sdhMemberIds = new int[inputSdhDimTypeIds.Length];
                for (int i = 0; i < inputSdhDimTypeIds.Length; i++)
                {
                    for (int j = 0; j < dimTypeIds.Length; j++)
                    {
                        if (inputSdhDimTypeIds[i] == dimTypeIds[j])
                        {
                            _sdhDimTypeIds[i] = dimTypeIds[j];
                            _sdhMemberIds[i] = memberIds[j];
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// The SortedList is keyed by dimension type id, so its values read in order give
            /// original positions by ascending type; for {7,3,5} that is {1,2,0}. A repeated type
            /// makes SortedList.Add throw ArgumentException.
            /// </summary>
            public static int[] getSortOrder(int[] dimTypeIds)
            {
                SortedList<int, int> positionByDimType = new SortedList<int, int>();
                for (int i = 0; i < dimTypeIds.Length; i++)
                {
                    positionByDimType.Add(dimTypeIds[i], i);
                }

                int[] sortOrder = new int[dimTypeIds.Length];
                for (int i = 0; i < positionByDimType.Count; i++)
                {
                    sortOrder[i] = positionByDimType.Values[i];
                }
                return sortOrder;
            }

            public string getCrossingString()
            {
                return getCrossingString(dimTypeIds, memberIds);
            }

            /// <summary>
            /// Returns null for null, empty or unequal-length arrays, or when compression gives
            /// null or empty; otherwise interleaves type and member, so {3,5} with {30,50} becomes
            /// {3,30,5,50} before compression.
            /// </summary>
            public static string getCrossingString(int[] dimTypeIds, int[] memberIds)
            {
                if (dimTypeIds == null || dimTypeIds.Length == 0 || memberIds == null || memberIds.Length == 0 || dimTypeIds.Length != memberIds.Length)
                {
                    return null;
                }

                int[] pairs = new int[dimTypeIds.Length + memberIds.Length];
                for (int i = 0; i < dimTypeIds.Length; i++)
                {
                    pairs[i * 2] = dimTypeIds[i];
                    pairs[i * 2 + 1] = memberIds[i];
                }

                string crossingString = CommonUtils.compressIntArrayToString(pairs, 0, false);
                if (crossingString == null || crossingString.Length <= 0)
                {
                    return null;
                }
                return crossingString;
            }

            /// <summary>
            /// Inverse of getCrossingString: {3,30,5,50} splits into {3,5} and {30,50}. A null
            /// string or an empty or odd-length array returns false with both outputs null.
            /// </summary>
            public static bool getDimTypesAndMemberIds(string crossingString, out int[] dimTypeIds, out int[] memberIds)
            {
                dimTypeIds = null;
                memberIds = null;
                if (crossingString == null)
                {
                    return false;
                }

                int[] pairs = CommonUtils.uncompressStringToIntArray(crossingString);
                if (pairs == null || pairs.Length == 0 || pairs.Length % 2 != 0)
                {
                    return false;
                }

                int numPairs = pairs.Length / 2;
                dimTypeIds = new int[numPairs];
                memberIds = new int[numPairs];
                for (int i = 0; i < numPairs; i++)
                {
                    dimTypeIds[i] = pairs[i * 2];
                    memberIds[i] = pairs[i * 2 + 1];
                }
                return true;
            }
        }
    }
}
