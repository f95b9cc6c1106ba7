/*
 * Turns a tree of data-filter conditions into an MDX Filter() expression around a given axis
 * member set. Each leaf condition becomes "measure operator parameter", and logical-operator nodes
 * join their children's text with AND or OR, each child in parentheses. A leaf's measure or
 * parameter side gets the "-1 * " prefix when the table state shows that account balance type with
 * a flipped sign. The built expression is cached in _logicalExpressionString and rebuilt only on
 * request. The tree is read from a deep copy made in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class FilterQuerySliceTransform : QuerySliceTransform
    {
        /// <summary>
        /// The doubled braces are escapes, so for the set "[A].[B]" and the expression "X &gt; 5",
        /// string.Format gives "Filter({[A].[B]}, X &gt; 5)".
        /// </summary>
        private const
            string _mdxFilteringTemplate = "Filter({{{0}}}, {1})";
        private const
            string _mdxLogicalOperatorAnd = "AND";
        private const
            string _mdxLogicalOperatorOr = "OR";
        private const
            string _mdxOperationEq = "=";
        private const
            string _mdxOperationGt = ">";
        private const
            string _mdxOperationGte = ">=";
        private const
            string _mdxOperationLt = "<";
        private const
            string _mdxOperationLte = "<=";
        private const
            string _mdxOperationNeq = "<>";
        /// <summary>
        /// Prepended to a crossing so that MDX compares its value with the sign reversed.
        /// </summary>
        private const
            string _negateCrossing = "-1 * ";

        /// <summary>
        /// Cached text of the condition expression. It is null until the first getMDXString call.
        /// </summary>
        private string _logicalExpressionString;

        public FilterQuerySliceTransform(Query query, SliceTransforms filter)
            : base(query)
        {
            if (filter != null)
            {
                // _sttnOrig keeps the caller's root so validate can flag it. All MDX generation
                // reads the XML deep copy instead. A null filter leaves both fields null, and the
                // expression then comes out empty.
                _sttnOrig = filter.root;
                filter = filter.deepCopyViaXML<SliceTransforms>();
                _sttn = filter.root;
            }
        }

        internal override string getMDXString(string mdxAxisMemberSet, bool refreshFromQuery = false)
        {
            // The cached text depends on the query's table state (the flip flags read for each
            // leaf). Callers pass refreshFromQuery when that state may have changed.
            if (refreshFromQuery || _logicalExpressionString == null)
            {
                _logicalExpressionString = getLogicalExpressionString(_sttn);
            }
            return string.Format(_mdxFilteringTemplate, mdxAxisMemberSet, _logicalExpressionString);
        }

        private string getLogicalExpressionString(SliceTransformsTreeNode tn)
        {
            // A missing node adds nothing, so a null tree yields "Filter({set}, )".
            if (tn == null)
            {
                return String.Empty;
            }

            string ret = string.Empty;

            if (tn is DataFilterSliceTransform)
            {
                DataFilterSliceTransform df = (DataFilterSliceTransform)tn;

                List<Query.TransformAccountInformation> taiParams;
                // tai is the account entry chosen for the measure. taiParams holds the entries
                // whose role is a parameter on the measure or slicer axis.
                var tai = getAccountMemberToConsider(df, _query, out taiParams);

                bool measDisplayedOnAxisAsDebits = false;
                bool measParamIsNegative = false;

                if (tai != null)
                {
                    // The parameter side uses the balance type of the first parameter account, and
                    // falls back to the measure's own balance type when there is none.
                    var tt = (taiParams != null && taiParams.Count > 0) ? taiParams[0].balanceType : tai.balanceType;
                    TableStateInformation tsi = _query.tableInformationInterface.getTableStateInformation();
                    if (tsi != null)
                    {
                        // The two flags start false, so without an account entry or table state
                        // neither side is negated.
                        measDisplayedOnAxisAsDebits = tsi.isDisplayFlipped(tai.balanceType);
                        measParamIsNegative = tsi.isDisplayFlipped(tt);
                    }

                }

                string measureString = getCrossingString(df.measure);
                if (measDisplayedOnAxisAsDebits)
                {
                    measureString = _negateCrossing + measureString;
                }
                ret += measureString;
                ret += Constants.Character_Space;
                ret += getOperatorString(df.dataFilterOperationEnum);
                ret += Constants.Character_Space;

                bool isConstant;
                // isConstant is true only when "constant" is the sole parameter kind present, and
                // that literal is written as given.
                string paramsString = getParametersString(df.parameters, out isConstant);

                if (measParamIsNegative && !isConstant)
                {
                    // Only a crossing-based or percent-based parameter gets the negation prefix,
                    // so a literal threshold keeps the sign the user typed.
                    paramsString = _negateCrossing + paramsString;
                }

                ret += paramsString;

                return ret;
            }
            else if (tn is SliceTransformsLogicalOperator)
            {
                SliceTransformsLogicalOperator lo = (SliceTransformsLogicalOperator)tn;
                if (lo.children != null)
                {
                    // Each child is wrapped in parentheses and joined with the node's operator.
                    // For children a and b under OR, the result is "(a) OR (b)". Nested operators
                    // recurse and add their own parentheses.
                    for (int i = 0; i < lo.children.Length; ++i)
                    {
                        ret += Constants.Character_LeftParen;
                        ret += getLogicalExpressionString(lo.children[i]);
                        ret += Constants.Character_RightParen;
                        if (i < lo.children.Length - 1)
                        {
                            ret += Constants.Character_Space;
                            ret += getLogicalOperatorString(lo.logicalOperatorEnum);
                            ret += Constants.Character_Space;
                        }
                    }
                    return ret;
                }
            }
            // Reached for a logical operator with null children or for any other node type. Either
            // one contributes no text.
            return String.Empty;
        }

        private string getLogicalOperatorString(SliceTransformsLogicalOperator.LogicalOperator logicalOperator)
        {
            // Any operator value other than AND or OR maps to an empty string.
            string ret = string.Empty;
            if (logicalOperator == SliceTransformsLogicalOperator.LogicalOperator.AND)
            {
                ret = _mdxLogicalOperatorAnd;
            }
            else if (logicalOperator == SliceTransformsLogicalOperator.LogicalOperator.OR)
            {
                ret = _mdxLogicalOperatorOr;
            }
            return ret;
        }

        private string getOperatorString(DataFilterSliceTransform.Operation dataFilterOperationEnum)
        {
            string ret;
            switch (dataFilterOperationEnum)
            {
                case DataFilterSliceTransform.Operation.eq:
                    ret = _mdxOperationEq;
                    break;
                case DataFilterSliceTransform.Operation.gt:
                    ret = _mdxOperationGt;
                    break;
                case DataFilterSliceTransform.Operation.gte:
                    ret = _mdxOperationGte;
                    break;
                case DataFilterSliceTransform.Operation.lt:
                    ret = _mdxOperationLt;
                    break;
                case DataFilterSliceTransform.Operation.lte:
                    ret = _mdxOperationLte;
                    break;
                case DataFilterSliceTransform.Operation.neq:
                    ret = _mdxOperationNeq;
                    break;
                default:
                    // An unmapped operation leaves an empty operator between the measure and the
                    // parameter.
                    ret = string.Empty;
                    break;
            }

            return ret;
        }
    }
}
