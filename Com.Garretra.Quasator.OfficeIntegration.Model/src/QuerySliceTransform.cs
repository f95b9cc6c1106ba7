/*
 * Base class for the sort, filter and rank transforms that a query applies to one axis. It holds
 * the query, a working copy of the transform tree (_sttn) and the caller's original (_sttnOrig).
 * validate checks each leaf transform against the query and returns the axis chunk that holds the
 * measure. It then rejects any tree whose accounts on the opposite axis mix credit and debit
 * balance types, and records that rejection on the original. The protected helpers build MDX text
 * for crossings and parameters, and getAccountMemberToConsider chooses the account entry whose
 * balance type decides how signs are flipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Resources;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public abstract class QuerySliceTransform
    {
        /// <summary>
        /// _sttn is the working copy used for validation and MDX. _sttnOrig receives the
        /// isInvalidatedByOppAxisAccounts flag so the caller's object reflects the last validation.
        /// </summary>
        protected Query _query;
        protected SliceTransformsTreeNode _sttn;
        protected SliceTransformsTreeNode _sttnOrig;
        

        /// <summary>
        /// Percent-of-crossing template: a scale factor followed by the crossing's member set.
        /// </summary>
        private const string _mdxPercentOfCrossing = "{0} * {1}";

        /// <summary>
        /// Wraps the given axis member set in the transform's MDX. refreshFromQuery asks an
        /// implementation to rebuild any cached text.
        /// </summary>
        internal abstract string getMDXString(string mdxAxisMemberSet, bool refreshFromQuery = false);

        protected QuerySliceTransform(Query query)
        {
            _query = query;
        }

        #region Public Methods

        public bool validate(out QueryChunk measureAxis)
        {
            measureAxis = null;

            // The flag is cleared first, so it only ever reports the result of this call.
            if (_sttnOrig != null)
            {
                _sttnOrig.isInvalidatedByOppAxisAccounts = false;
            }

            if (_sttn == null)
            {
                return false;
            }

            // For a logical tree, measureAxis ends up as the axis found for the last leaf.
            if (!validateInner(_sttn, out measureAxis))
            {
                return false;
            }

            // check for measure-account acrossing both axes
            if (!(_sttn is SortSliceTransform))
            {
                SliceTransform stn = null;
                if (_sttn is SliceTransform)
                {
                    stn = (SliceTransform)_sttn;
                }
                else if (_sttn is SliceTransformsLogicalOperator)
                {
                    SliceTransformsLogicalOperator slo = (SliceTransformsLogicalOperator)_sttn;

                    // Follows the first child down through nested operators until it reaches a
                    // leaf or an operator with no children. The account check then uses only that
                    // leaf's measure and parameters.
                    while (stn == null)
                    {
                        if (slo.children == null || slo.children.Length == 0)
                        {
                            break;
                        }

                        if (slo.children[0] is SliceTransform)
                        {
                            stn = (SliceTransform)slo.children[0];
                        }
                        else if (slo.children[0] is SliceTransformsLogicalOperator)
                        {
                            slo = (SliceTransformsLogicalOperator)slo.children[0];
                        }
                    }
                }

                if (stn != null)
                {
                    List<Query.TransformAccountInformation> infos = _query.getTransformAccountInformation(stn);
                    foreach (var info in infos)
                    {
                        // An account on the opposite axis is accepted only when its navigable
                        // members are all credits or all debits. This is the same condition
                        // getAccountMemberToConsider uses to pick such an account.
                        if ((info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OnOppositeAxis)
                             && (!info.hasAllCreditsOrAllDebits))
                        {
                            string logString = string.Empty;
                            if (_sttn is DataFilterSliceTransform)
                                logString = "Filter";
                            else if (_sttn is SliceTransformsLogicalOperator)
                                logString = "Filter";
                            else if (_sttn is RankSliceTransform)
                                logString = "Rank";

                            Global.DebugMessage(logString + " is not valid because Account is on the opposite axis and contains navigable members of both credit and debit balance types.", Global.DebugMessageLevel.Info);

                            if (_sttnOrig != null)
                            {
                                _sttnOrig.isInvalidatedByOppAxisAccounts = true;
                            }
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #region ValidationHelperMethods

        private bool validateInner(SliceTransformsTreeNode sliceTransformsTreeNode, out QueryChunk measureAxis)
        {
            measureAxis = null;

            if (sliceTransformsTreeNode is SliceTransformsLogicalOperator)
            {
                SliceTransformsLogicalOperator lo = (SliceTransformsLogicalOperator)sliceTransformsTreeNode;

                // An operator with null children is invalid, while an empty array passes. One
                // invalid child fails the whole tree.
                if (lo.children == null)
                    return false;

                foreach (var ch in lo.children)
                {
                    if (!validateInner(ch, out measureAxis))
                        return false;
                }
                return true;
            }
            else if (sliceTransformsTreeNode is SliceTransform)
            {
                var st = (SliceTransform)sliceTransformsTreeNode;
                return validate(st, out measureAxis);
            }

            // Any node that is neither an operator nor a SliceTransform fails validation.
            return false;
        }

        private bool validate(SliceTransform transform, out QueryChunk measureAxis)
        {
            measureAxis = null;

            if (transform == null)
                return false;

            string logString = string.Empty;
            if (transform is SortSliceTransform)
                logString = "Sort";
            else if (transform is DataFilterSliceTransform)
                logString = "Filter";
            else if (transform is RankSliceTransform)
                logString = "Rank";

            // SortSliceTransform:  assert (measure crossing is on query)
            if (transform is SortSliceTransform)
            {
                int startSlot = -1;
                // For a sort, the measure must be found on the query through name or
                // hierarchy/value matches, even if it is not among the displayed tuples. Its chunk
                // becomes measureAxis.
                measureAxis = _query.getQueryChunkContainingCrossing(
                    transform.measure
                    , out startSlot //measure crossing present or not on query
                    , true //include name matches
                    , true //include hierarchy/value matches
                    , false //don't require to be on display tuples
                    );

                if (measureAxis == null || startSlot == -1)
                {
                    Global.DebugMessage(logString + " is not valid because the measure is not displayed.", Global.DebugMessageLevel.Info);

                    return false;
                }
            }

            // FilterSliceTransform/RankSliceTransform:  assert (measure is valid and assert query chunk relationship)
            if (transform is DataFilterSliceTransform
                || transform is RankSliceTransform)
            {
                if (transform.measure == null)
                {
                    Global.DebugMessage(logString + " is not valid because the measure is not specified.", Global.DebugMessageLevel.Info);
                    return false;
                }

                Crossing measureCrossing = new Crossing(transform.measure, _query);
                if (measureCrossing == null)
                {
                    Global.DebugMessage(logString + " is not valid because the measure is not valid.", Global.DebugMessageLevel.Info);
                    return false;
                }

                // Filter and rank need at least one tuple for the measure.
                TupleHM[] measureTuples = measureCrossing.getTuples(_query);
                if (measureTuples == null || measureTuples.Length == 0)
                {
                    Global.DebugMessage(logString + " is not valid because the measure is not valid.", Global.DebugMessageLevel.Info);
                    return false;
                }

                var measureTupleQCs = _query.getQueryChunks(measureTuples);
                if (measureTupleQCs == null)
                {
                    Global.DebugMessage(logString + " is not valid because the measure query chunks could not be retrieved.", Global.DebugMessageLevel.Info);
                    return false;
                }
                bool hasRowMembers = false;
                bool hasColumnMembers = false;
                List<TupleHM> tupsOnRows = new List<TupleHM>();
                List<TupleHM> tupsOnCols = new List<TupleHM>();
                // Each tuple must lie in a query chunk. Tuples in the row or column chunk are
                // gathered by axis, and any other chunk is counted for neither. For tuples on row
                // then column, the second pass sets both flags and fails.
                for (int i = 0; i < measureTupleQCs.Length; i++)
                {
                    if (measureTupleQCs[i] == null)
                    {
                        Global.DebugMessage(logString + " is not valid because the measure has a member not on the table.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                    else if (measureTupleQCs[i] == _query.rowQueryChunk)
                    {
                        hasRowMembers = true;
                        tupsOnRows.Add(measureTuples[i]);
                    }
                    else if (measureTupleQCs[i] == _query.columnQueryChunk)
                    {
                        hasColumnMembers = true;
                        tupsOnCols.Add(measureTuples[i]);
                    }

                    if (hasRowMembers && hasColumnMembers)
                    {
                        Global.DebugMessage(logString + " is not valid because the measure has members on the row and column.", Global.DebugMessageLevel.Info);
                        return false;
                    }
                }

                if (!hasRowMembers && !hasColumnMembers)
                {
                    Global.DebugMessage(logString + " is not valid because the measure has no members on the row or column.", Global.DebugMessageLevel.Info);
                    return false;
                }

                // Only the tuples on the measure's own axis form this crossing. The axis chunk
                // must hold all of its hierarchies, and that chunk is returned as measureAxis.
                Crossing measureCrossingEx;
                if (hasRowMembers)
                {
                    measureCrossingEx = new Crossing(tupsOnRows.ToArray(), _query);
                }
                else
                {
                    measureCrossingEx = new Crossing(tupsOnCols.ToArray(), _query);
                }

                measureAxis = _query.getQueryChunkContainingCrossingHierarchies(measureCrossingEx, true, true, false);
                if (measureAxis == null)
                {
                    Global.DebugMessage(logString + " is not valid because the measure's axis has server hierarchies not in the measure.", Global.DebugMessageLevel.Info);
                    return false;
                }

                // assert (measure must be navigable)
                if (!_query.isNavigable(measureCrossing.getTuples(_query), false, false))
                {
                    Global.DebugMessage(logString + " is not valid because the measure has members that are not navigable.", Global.DebugMessageLevel.Info);
                    return false;
                }

                // assert (crossings must be navigable)
                if (transform is DataFilterSliceTransform)
                {
                    if (transform.parameters != null && transform.parameters.Length > 0)
                    {
                        foreach (var parm in transform.parameters)
                        {
                            // Only parameters named "crossing" need navigable members. Constant
                            // and percent parameters are not checked.
                            if (parm.name == "crossing")
                            {

                                Crossing parmCrossing = new Crossing(parm.parameterValue, _query);
                                if (!_query.isNavigable(parmCrossing.getTuples(_query), false, false))
                                {
                                    Global.DebugMessage(logString + " is not valid because a crossing parameter has members that are not navigable.", Global.DebugMessageLevel.Info);
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            Global.DebugMessage(logString + " is valid.", Global.DebugMessageLevel.Info);
            return true;
        }

        #endregion

        #region Common MDX String Retrieval Methods
        protected string getCrossingString(string crossing)
        {
            // Blank input or a crossing with no tuples gives an empty string, which leaves a gap
            // in the surrounding MDX.
            if (string.IsNullOrWhiteSpace(crossing))
                return string.Empty;

            Crossing rankCrossing = new Crossing(crossing, _query);
            TupleHM[] tuples = rankCrossing.getTuples(_query);
            if (tuples == null || tuples.Length == 0)
                return string.Empty;

            string forMatViewOption = string.Empty;

            // All tuples of the crossing go in as one group to generateMDXMemberSetString.
            return
                MDXGenerator.generateMDXMemberSetString(new TupleHM[][] { tuples }.ToList(), true);
        }

        protected string getParametersString(SliceTransformParameter[] parameters, out bool isConstant)
        {
            isConstant = false;

            if (parameters == null || parameters.Length == 0)
                return string.Empty;

            // Parameter names must be unique and non-null, because ToDictionary throws on a
            // duplicate or null key.
            var dict = parameters.ToDictionary(parm => parm.name, parm => parm.parameterValue);

            bool hasConstant = dict.ContainsKey("constant");
            bool hasCrossing = dict.ContainsKey("crossing");

            string crossingString = string.Empty;
            if (hasCrossing)
            {
                crossingString = getCrossingString(dict["crossing"]);
            }

            bool hasPercent = dict.ContainsKey("percent");

            string percentNumberString = string.Empty;
            if (hasPercent)
            {
                percentNumberString = dict["percent"];
            }

            // Only four combinations produce text: constant alone, crossing alone, crossing with
            // percent, and percent alone. Every other mix, or no known name, gives an empty
            // string.
            if (hasConstant && !hasCrossing && !hasPercent)
            {
                var cnstr = dict["constant"];
                isConstant = true;
                return cnstr;
            }
            else if (!hasConstant && hasCrossing && !hasPercent)
            {
                return crossingString;
            }
            else if (!hasConstant && hasCrossing && hasPercent)
            {
                double dblPercentNumber;
                if (!percentNumberString.tryParseInvariant<double>(out dblPercentNumber))
                {
                    return string.Empty;
                }
                // A percent of "25" becomes the factor 0.25, formatted through getInvariantString,
                // giving "0.25 * <crossing set>". A percent that does not parse gives an empty
                // string.
                double factor = dblPercentNumber / 100d;

                return string.Format(_mdxPercentOfCrossing, factor.getInvariantString(), crossingString);
            }
            else if (!hasConstant && !hasCrossing && hasPercent)
            {
                // A lone percent is passed through as the raw text, which RankQuerySliceTransform
                // uses as a TopPercent/BottomPercent argument.
                return percentNumberString;
            }

            return string.Empty;
        }
        #endregion

      #region Account Measure Detection Methods
      public static Query.TransformAccountInformation getAccountMemberToConsider(SliceTransform transform, Query query, out List<Query.TransformAccountInformation> taiParams)
      {
            Query.TransformAccountInformation ret = null;
            var tis = query.getTransformAccountInformation(transform);

            // Collects, in query order, every entry whose role is a parameter on the measure axis
            // or on the slicer axis. FilterQuerySliceTransform uses the balance type of the first
            // one.
            taiParams = new List<Query.TransformAccountInformation>();
            foreach (var info in tis)
            {
                if (info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.ParameterOnMeasureAxis
                    || info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.ParameterOnSlicerAxis)
                {
                    taiParams.Add(info);
                }

            }

            // The first entry in list order with an accepted role wins, so the order returned by
            // the query decides the result, not any ranking among the roles. With no match, the
            // result is null and no sign flip applies.
            foreach (var info in tis)
            {
                if (info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.MeasureOnMeasureAxis ||
                info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.MeasureOnSlicerAxis)
                {
                    ret = info;
                    break;
                }
                else if ((info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OnOppositeAxis)
                   && (info.hasAllCreditsOrAllDebits))
                {
                    ret = info;
                    break;
                }
                else if (info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OffQuery)
                {
                    ret = info;
                    break;
                }
                else if (info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToMeasure
                    || info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToParameter
                    || info.locationAndRole == Query.TransformAccountInformation.LocationAndRole.OnSlicerAxisSlicedToNonMeasureNonParameter)
                {
                    ret = info;
                    break;
                }
            }
            return ret;
        }
        #endregion
    }
}
