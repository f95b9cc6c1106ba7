/*
 * Holds the settings for one spread operation: flags for handling existing values, the spread
 * pattern and custom type, custom weights, and the weight, source and destination range strings.
 * setCellReferenceWeightRange reads weights through a SpreadingHelperInterface and stores them in
 * customValues. getWeightsBasedOnPattern turns the chosen pattern into a weight array and reads
 * customValues only when the pattern is CUSTOM. Calling setCellReferenceWeightRange before
 * getWeightsBasedOnPattern is how range-based weights reach a CUSTOM spread.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// This class holds values defining the SPREAD operation/options.
    /// </summary>

    public class SpreadOptions
    {
        private bool _spreadExcludeVC;
        private bool _spreadAddExisting;
        private bool _spreadAddExistingSource;
        private bool _spreadReplaceExisting;
        private bool _spreadIgnoreExisting;
        private bool _spreadKeepExisting;
        private SpreadPattern _spreadPattern;
        private SpreadCustomType _spreadCustomType;
        /// <summary>
        /// Weights for the CUSTOM pattern, set directly or by setCellReferenceWeightRange; null
        /// means no custom weights are available.
        /// </summary>
        private double[] _customValues;
        /// <summary>
        /// The three range strings start empty rather than null, so readers get "" until a value is
        /// assigned.
        /// </summary>
        private string _weightRangeStr = string.Empty;
        private string _srcRangeStr = string.Empty;
        private string _destRangeStr = string.Empty;

        public bool spreadExcludeVC { get { return _spreadExcludeVC; } set { _spreadExcludeVC = value; } }

        public bool spreadAddExisting { get { return _spreadAddExisting; } set { _spreadAddExisting = value; } }

        public bool spreadAddExistingSource { get { return _spreadAddExistingSource; } set { _spreadAddExistingSource = value; } }

        public bool spreadReplaceExisting { get { return _spreadReplaceExisting; } set { _spreadReplaceExisting = value; } }

        public bool spreadIgnoreExisting { get { return _spreadIgnoreExisting; } set { _spreadIgnoreExisting = value; } }

        public bool spreadKeepExisting { get { return _spreadKeepExisting; } set { _spreadKeepExisting = value; } }
        
        public SpreadPattern spreadPattern { get { return _spreadPattern; } set { _spreadPattern = value; } }

        public SpreadCustomType spreadCustomType { get { return _spreadCustomType; } set { _spreadCustomType = value; } }

        public double[] customValues {
            get { 
                return _customValues; 
            } 
            set { 
                _customValues = value; 
            } 
        }

        public string weightRangeStr
        {
            get
            {
                return _weightRangeStr;
            }
            set
            {
                _weightRangeStr = value;
            }
        }
        public string srcRangeStr
        {
            get
            {
                return _srcRangeStr;
            }
            set
            {
                _srcRangeStr = value;
            }
        }

        public string destRangeStr
        {
            get
            {
                return _destRangeStr;
            }
            set
            {
                _destRangeStr = value;
            }
        }
        /// <summary>
        /// Resets customValues to null and the weight range to empty before reading, so a null
        /// helper or an empty or null result leaves no weights from an earlier call. For example, a
        /// range that yields 1, 2 and 3 sets customValues to {1, 2, 3} and stores the range string.
        /// </summary>
        public void setCellReferenceWeightRange(SpreadingHelperInterface shi, string weightRangeStr)
        {
            customValues = null;
            _weightRangeStr = "";
            if (shi == null)
            {
                return;
            }
            // The parameter weightRangeStr hides the property of the same name, so the caller's
            // argument is what gets read here.
            List<double> spreadWeights = shi.getValuesFromRange(weightRangeStr);
            if (spreadWeights == null || spreadWeights.Count <= 0)
            {
                return;
            }
            // The range string is kept only after at least one value was read, so it always
            // matches a non-null customValues.
            _weightRangeStr = weightRangeStr;
            customValues = spreadWeights.ToArray();
        }

       
        /// <summary>
        /// Returns one weight per slot of the repeating pattern, e.g. SP445 gives {4, 4, 5}, so a
        /// 13-unit total splits 4, 4 and 5. EVEN gives a single weight of 1, since equal weights
        /// spread evenly.
        /// </summary>
        public double[] getWeightsBasedOnPattern()
        {
            List<double> weights = new List<double>();
            // Each branch compares against one pattern, so a pattern with no matching branch adds
            // nothing.
            if (spreadPattern == SpreadPattern.EVEN)
            {
                weights.Add(1);
            }
            else if (spreadPattern == SpreadPattern.SP445)
            {
                weights.Add(4);
                weights.Add(4);
                weights.Add(5);
            }
            else if (spreadPattern == SpreadPattern.SP454)
            {
                weights.Add(4);
                weights.Add(5);
                weights.Add(4);
            }
            else if (spreadPattern == SpreadPattern.SP544)
            {
                weights.Add(5);
                weights.Add(4);
                weights.Add(4);
            }
            else if (spreadPattern == SpreadPattern.CUSTOM)
            {
                // use custom values if any specified
                if (customValues != null && customValues.Length > 0)
                {
                    // Values are copied into the list in order, so a custom range of 2, 1, 1 gives
                    // weights {2, 1, 1}.
                    foreach (double val in customValues)
                    {
                        weights.Add(val);
                    }
                }
            }
            // CUSTOM without custom values, or any unmatched pattern, returns an empty array
            // rather than null, so callers must handle zero weights.
            return weights.ToArray();
        }

    }
}
