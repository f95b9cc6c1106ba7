/*
 * Holds reconcile settings bound to XML through XmlSerializer attributes: an enabled flag, a
 * target dimension type code, and two parallel lists that pair holdable dimension type codes with
 * levels by index. toSortedDictionary turns enabled rules into an ordinal-keyed map of dimension
 * type id and level, looking up each code in the cube. removeDimensionsFromRules drops codes
 * together with their levels so the index pairing holds. clone copies the settings into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ReconcileRules
    {
        bool _enabled;
        string _targDimTypeCode;
        List<DimTypeCodeXml> _holdableDimTypeCodes;
        List<int> _holdableDimTypeCodeLevels;

        [XmlAttribute(AttributeName = "enabled")]
        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        [XmlAttribute(AttributeName = "targetDimensionTypeCode")]
        public string targDimTypeCode { get { return _targDimTypeCode; } set { _targDimTypeCode = value; } }

        [XmlArray(ElementName = "HoldableDimTypeCodes")]
        [XmlArrayItem(ElementName = "HoldableDimTypeCode", Type = typeof(DimTypeCodeXml))]
        public List<DimTypeCodeXml> holdableDimTypeCodes { get { return _holdableDimTypeCodes; } set { _holdableDimTypeCodes = value; } }

        [XmlArray(ElementName = "HoldableDimTypeCodeLevels")]
        [XmlArrayItem(ElementName = "HoldableDimTypeCodeLevel", Type = typeof(int))]
        public List<int> holdableDimTypeCodeLevels { get { return _holdableDimTypeCodeLevels; } set { _holdableDimTypeCodeLevels = value; } }

        /// <summary>
        /// Returns an empty map when the rules are null or disabled, when either list is null or
        /// empty, or when the counts differ. Otherwise key i holds the cube hierarchy's dimension
        /// type id for code i, paired with level i. For example, codes [A,B] with levels [2,3] give
        /// {0:(idA,2), 1:(idB,3)}.
        /// </summary>
        public static System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.KeyValuePair<int, int>> toSortedDictionary(Cube cube, ReconcileRules rr)
        {
            var temp = new System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.KeyValuePair<int, int>>();
            if (rr == null || !rr.enabled)
                return temp;

            if (rr.holdableDimTypeCodes == null || rr.holdableDimTypeCodeLevels == null ||
                rr.holdableDimTypeCodes.Count <= 0 || rr.holdableDimTypeCodeLevels.Count <= 0 ||
                rr.holdableDimTypeCodes.Count != rr.holdableDimTypeCodeLevels.Count)
                return temp;

            // Keys are list positions, so iterating the sorted map follows the configured order.
            for (int ordinal = 0; ordinal < rr.holdableDimTypeCodes.Count; ++ordinal)
            {
                var hrh = cube.getHierarchyByDimensionType(rr.holdableDimTypeCodes[ordinal].dimTypeCode);

                var kv = new System.Collections.Generic.KeyValuePair<int, int>(hrh.dimensionTypeId, rr.holdableDimTypeCodeLevels[ordinal]);
                temp.Add(ordinal, kv);
            }

            return temp;
        }

        /// <summary>
        /// Leaves the rules unchanged when the removal list is null or empty, or when the rules are
        /// disabled or hold no codes.
        /// </summary>
        public void removeDimensionsFromRules(Cube cube, List<string> dimTypeCodeList)
        {
            if (dimTypeCodeList == null || dimTypeCodeList.Count <= 0)
                return;

            if(!enabled || holdableDimTypeCodes == null || holdableDimTypeCodes.Count <= 0)
                return;

            var keptCodes = new List<DimTypeCodeXml>();
            var keptLevels = new List<int>();
            // Filters both lists by the same index so each kept code keeps its level. Removing B
            // from codes [A,B,C] with levels [1,2,3] leaves [A,C] and [1,3].
            for(int ctr = 0; ctr < holdableDimTypeCodes.Count; ++ctr)
            {
                if(!dimTypeCodeList.Contains(holdableDimTypeCodes[ctr].dimTypeCode))
                {
                    keptCodes.Add(holdableDimTypeCodes[ctr]);
                    keptLevels.Add(holdableDimTypeCodeLevels[ctr]);
                }
            }

            holdableDimTypeCodes = keptCodes;
            holdableDimTypeCodeLevels = keptLevels;
        }
        
        /// <summary>
        /// Copies the flag and the target code, and puts the list contents into new lists, so
        /// adding or removing entries on the clone leaves this instance's lists untouched. Null
        /// lists stay null.
        /// </summary>
        public ReconcileRules clone()
        {
            var newRR = new ReconcileRules();

            newRR._enabled = _enabled;
            if (holdableDimTypeCodes != null)
            {
                var temp = _holdableDimTypeCodes.ToArray();
                newRR._holdableDimTypeCodes = new List<DimTypeCodeXml>(temp);
            }

            if (holdableDimTypeCodeLevels != null)
            {
                var temp = _holdableDimTypeCodeLevels.ToArray();
                newRR._holdableDimTypeCodeLevels = new List<int>(temp);
            }

            if (targDimTypeCode != null)
            {
                newRR._targDimTypeCode = targDimTypeCode;
            }
            return newRR;
        }
    }
}
