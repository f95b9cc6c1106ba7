/*
 * Declares a contract for spreading and adjustment helpers. They read ranges into value lists or
 * coordinate dictionaries, turn coordinate lists back into range strings, show the spread dialog
 * and return codes, and preview results. Spread results use one shape throughout: a list of lists
 * of coordinate/value pairs, shared by processSpreadData and previewSpreadData.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Runtime.InteropServices;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Currently this interface is used by the LV and will be implemented
    /// by the LV.
    /// @ClassVisibility="INTERNAL_USE_ONLY"
    /// </summary>
    [ComVisible(false)]
    public interface SpreadingHelperInterface
    {

        void processSpreadData(SpreadItem si, List<List<KeyValuePair<ViewCoordinate, double>>> destResultList);
        void ShowSpreadDialog(SpreadItem si, SpreadOptions currentSpreadOptions, String sourceStr, String destStr, String weightStr);
        void displaySpreadReturnCode(SpreadReturnCode src);
        void setSpreadSelectedArea(String srcRangeStr, String destRangeStr);
        String getRangeAsString(String orignalRangeStr, List<KeyValuePair<ViewCoordinate, Object>> rangeList);
        /// <summary>
        /// The bool result comes with an out dictionary keyed by int, where each entry is a list of
        /// coordinate/object pairs.
        /// </summary>
        bool getDictionaryFromRange(String rangeStr, out SortedDictionary<int, List<KeyValuePair<ViewCoordinate, Object>>> destDict);
        List<double> getValuesFromRange(String rangeStr);
        /// <summary>
        /// Reports two doubles through out parameters alongside the returned SpreadReturnCode.
        /// </summary>
        SpreadReturnCode processAdjustmentChange(WriteBackResponseHandler wbrh, bool performWrite, AdjustData adj, out double selectedAreaValue, out double adjustedAreaValue);
        string[][] previewSpreadData(List<List<KeyValuePair<ViewCoordinate, double>>> destResultList);
    }
}
