/*
 * Shows a table's filter as text and converts filters between two forms. A filter is a tree of
 * slice transform nodes: logical operator nodes, whose children are joined by a localized AND or
 * OR, and data filter leaves that read measure, operator, value. The constructor keeps the root of
 * a deep copy in _sttn, and getDisplayString converts that tree to display form before walking it
 * recursively into text. The static getXMLForm and getDisplayForm methods convert whole trees, or
 * a single data filter, by deep-copying the input and rewriting only parameters named "constant"
 * through the table's query. That rewrite uses the account's statistical balance flag and the
 * table scale.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{

    public class FilterTableSliceTransform : TableSliceTransform
    {
        #region constants
        /// <summary>
        /// These are the symbols returned by getOperatorString; inequality is shown as "&lt;&gt;".
        /// </summary>
        private const string _displayOperationEq = "=";
        private const string _displayOperationGt = ">";
        private const string _displayOperationGte = ">=";
        private const string _displayOperationLt = "<";
        private const string _displayOperationLte = "<=";
        private const string _displayOperationNeq = "<>";
        #endregion constants

        public FilterTableSliceTransform(Table table, SliceTransforms filter)
            : base(table)
        {
            if (filter != null)
            {
                // Transform to Display Form and make deep copy from XML
                SliceTransforms df = filter.deepCopyViaXML();
                // Only the root node of the copy is kept; the copy's other SliceTransforms fields,
                // such as its name, are dropped.
                _sttn = df.root;
            }
        }

        /// <summary>
        /// Returns the display string for the slice transform.
        /// </summary>
        /// <returns></returns>
        internal override string getDisplayString()
        {
            // The parameters will be in Xml and need to be displayed.
            SliceTransforms transformedFilter = FilterTableSliceTransform.getDisplayForm(new SliceTransforms {root = _sttn, name = "__temp__"}, _table);
            // getDisplayForm needs a whole SliceTransforms, so the stored root is wrapped above in
            // a temporary one named "__temp__". Only the converted root of its result is turned
            // into text.
            return this.getLogicalExpressionString(transformedFilter.root);
        }

        /// <summary>
        /// Get the Logical Expression String for the Slice Transform.  Called from getDisplayString
        /// </summary>
        /// <returns></returns>
        private string getLogicalExpressionString(SliceTransformsTreeNode tn)
        {
            // A null root or child renders as an empty string, so inside an operator it leaves an
            // empty pair of parentheses, "()".
            if (tn == null)
            {
                return string.Empty;
            }
            string filterExpression = string.Empty;
            // A leaf renders as its measure's crossing text, a space, the operator symbol, a space
            // and the parameter text. For example, a gte filter gives the measure, then ">=", then
            // whatever getParametersString returns.
            if (tn is DataFilterSliceTransform)
            {
                DataFilterSliceTransform datafilter = (DataFilterSliceTransform)tn;
                // Format is Measure Operator Value
                filterExpression += this.getCrossingString(datafilter.measure);
                filterExpression += Constants.Character_Space;

                filterExpression += this.getOperatorString(datafilter.dataFilterOperationEnum);
                filterExpression += Constants.Character_Space;

                filterExpression += this.getParametersString(datafilter.parameters);
                return filterExpression;
            }
            if (tn is SliceTransformsLogicalOperator)
            {
                SliceTransformsLogicalOperator stlo = (SliceTransformsLogicalOperator)tn;
                // Each child is wrapped in parentheses, and the operator word goes only between
                // children. An AND node with children x and y gives "(x) AND (y)" with the
                // localized word, a single child gives "(x)", and nested operators nest their
                // parentheses.
                if (stlo.children != null)
                {
                    for (int i = 0; i < stlo.children.Length; i++)
                    {
                        // Parenthesize each Logical Expression
                        filterExpression += Constants.Character_LeftParen;
                        filterExpression += this.getLogicalExpressionString(stlo.children[i]);
                        filterExpression += Constants.Character_RightParen;
                        if (i < (stlo.children.Length - 1))
                        {
                            filterExpression += Constants.Character_Space;
                            filterExpression += this.getLogicalOperatorString(stlo.logicalOperatorEnum);
                            filterExpression += Constants.Character_Space;
                        }
                    }
                    return filterExpression;
                }
            }
            // This is reached for an operator node whose children array is null and for a node of
            // any other type; both render as empty.
            return string.Empty;
        }

        /// <summary>
        /// Looks up the localized word for AND or OR in the resource manager _rmT; any other
        /// operator value gives an empty string.
        /// </summary>
        private string getLogicalOperatorString(SliceTransformsLogicalOperator.LogicalOperator logicalOperator)
        {
            string logicalOperatorString = string.Empty;
            if (logicalOperator == SliceTransformsLogicalOperator.LogicalOperator.AND)
            {
                logicalOperatorString = FilterTableSliceTransform._rmT.GetString("LogicalAND");
            }
            else if (logicalOperator == SliceTransformsLogicalOperator.LogicalOperator.OR)
            {
                logicalOperatorString = FilterTableSliceTransform._rmT.GetString("LogicalOR");
            }
            return logicalOperatorString;
        }

        /// <summary>
        /// Maps the comparison enum to its symbol. An unlisted value gives an empty string, and the
        /// caller still adds the spaces around it.
        /// </summary>
        private string getOperatorString(DataFilterSliceTransform.Operation dataFilterOperationEnum)
        {
            string operatorString;
            switch (dataFilterOperationEnum)
            {
                case DataFilterSliceTransform.Operation.eq:
                    operatorString = _displayOperationEq;
                    break;
                case DataFilterSliceTransform.Operation.gt:
                    operatorString = _displayOperationGt;
                    break;
                case DataFilterSliceTransform.Operation.gte:
                    operatorString = _displayOperationGte;
                    break;
                case DataFilterSliceTransform.Operation.lt:
                    operatorString = _displayOperationLt;
                    break;
                case DataFilterSliceTransform.Operation.lte:
                    operatorString = _displayOperationLte;
                    break;
                case DataFilterSliceTransform.Operation.neq:
                    operatorString = _displayOperationNeq;
                    break;
                default:
                    operatorString = string.Empty;
                    break;
            }
            return operatorString;
        }

        /*
         * Note:  Static methods for converting display transforms to XML form and vice vera.
         */

        /// <summary>
        /// Converts a SliceTransforms from display form to XML form.
        /// </summary>
        /// <param name="transformDisplay"></param>
        /// <returns></returns>
        public static SliceTransforms getXMLForm(SliceTransforms transformDisplay, Table table)
        {
            // Null in gives null out. Otherwise the conversion runs on the copy made by
            // deepCopyViaXML, not on the argument, and the copy's root is replaced by the
            // converted tree.
            if(transformDisplay == null)
            {
                return null;
            }
            SliceTransforms transformXML = transformDisplay.deepCopyViaXML();
            transformXML.root = FilterTableSliceTransform.convertToXMLForm(transformXML.root, table);
            return transformXML;
        }

        private static SliceTransformsTreeNode convertToXMLForm(SliceTransformsTreeNode tn, Table table)
        {
            // Rewrites the tree in place, storing each converted child back into its own slot. An
            // operator node with a null children array, and a node of any other type, comes back
            // as it was.
            if (tn is SliceTransformsLogicalOperator)
            {
                SliceTransformsLogicalOperator stlo = (SliceTransformsLogicalOperator)tn;
                if (stlo.children == null)
                {
                    return tn;
                }
                for (int i = 0; i < stlo.children.Length; i++)
                {
                    SliceTransformsTreeNode childNode = stlo.children[i];
                    stlo.children[i] = FilterTableSliceTransform.convertToXMLForm(childNode, table);
                }
            }
            else if (tn is DataFilterSliceTransform)
            {
                tn = FilterTableSliceTransform.adjustForXML((DataFilterSliceTransform)tn, table);
            }
            return tn;
        }

        /// <summary>
        /// Adjust the constant value in the Display form to the internal Meta Data Value.
        /// </summary>
        /// <param name="dfst"></param>
        /// <returns></returns>
        private static DataFilterSliceTransform adjustForXML(DataFilterSliceTransform dfst, Table table)
        {
            // A filter without parameters has no constant to rescale, so the account lookup is
            // skipped.
            if (dfst.parameters == null || dfst.parameters.Length == 0)
            {
                return dfst;
            }

            Boolean isStatisticalBalance = false;

            List <Query.TransformAccountInformation>accountsInformation;
            // The account member chosen for this filter decides whether the value is treated as a
            // statistical balance; without one the flag stays false.
            Query.TransformAccountInformation ai = QuerySliceTransform.getAccountMemberToConsider(dfst, table.getQuery(), out accountsInformation);
            if (ai != null)
            {
                isStatisticalBalance = ai.statisticalBalance;
            }

            for (int i = 0; i < dfst.parameters.Length; i++)
            {
                // Only parameters named "constant" hold numbers to convert; the others pass
                // through untouched.
                if (dfst.parameters[i].name == "constant")
                {
                    double parameterValue;
                    // Display text is parsed with double.TryParse, which uses the current culture,
                    // so under a culture with a decimal comma "2,5" parses as 2.5. Text that does
                    // not parse stays as it was.
                    if (double.TryParse(dfst.parameters[i].parameterValue, out parameterValue))
                    {
                        // getValueForWriteback turns the shown number into the internal value,
                        // using the balance flag and table scale. The result is written with
                        // getInvariantString, the form that adjustForDisplay reads back with
                        // tryParseInvariant.
                        double adjusted = table.getQuery().getValueForWriteback(parameterValue, isStatisticalBalance, false, table.scale);
                        dfst.parameters[i].parameterValue = adjusted.getInvariantString();
                    }
                }
            }
            return dfst;
        }

        /// <summary>
        /// Converts a SliceTransforms from XML form to Display form.
        /// </summary>
        /// <param name="transformXML"></param>
        /// <returns></returns>
        public static SliceTransforms getDisplayForm(SliceTransforms transformXML, Table table)
        {
            // Null in gives null out; the conversion runs on the copy from deepCopyViaXML, not on
            // the argument.
            if (transformXML == null)
            {
                return null;
            }
            SliceTransforms transformDisplay = transformXML.deepCopyViaXML();
            transformDisplay.root = FilterTableSliceTransform.convertToDisplayForm(transformDisplay.root, table);
            return transformDisplay;
        }

        /// <summary>
        /// This is a method just for a single DataFilterTransform which may occur when querying for an axis summary.
        /// Converts a SliceTransforms from XML form to Display form.
        /// </summary>
        /// <param name="transformXML"></param>
        /// <returns></returns>
        public static DataFilterSliceTransform getDisplayForm(DataFilterSliceTransform transformXML, Table table)
        {
            if (transformXML == null)
            {
                return null;
            }
            // Serves a lone data filter. The cast holds because convertToDisplayForm returns a
            // data filter as the object that adjustForDisplay returns.
            return (DataFilterSliceTransform)FilterTableSliceTransform.convertToDisplayForm(transformXML.deepCopyViaXML(), table);
        }

        private static SliceTransformsTreeNode convertToDisplayForm(SliceTransformsTreeNode tn, Table table)
        {
            // Mirrors convertToXMLForm: children are converted and stored back in their slots, and
            // data filter nodes go through adjustForDisplay.
            if (tn is SliceTransformsLogicalOperator)
            {
                SliceTransformsLogicalOperator stlo = (SliceTransformsLogicalOperator)tn;
                if (stlo.children == null)
                {
                    return tn;
                }
                for (int i = 0; i < stlo.children.Length; i++)
                {
                    SliceTransformsTreeNode childNode = stlo.children[i];
                    stlo.children[i] = FilterTableSliceTransform.convertToDisplayForm(childNode, table);
                }
            }
            if (tn is DataFilterSliceTransform)
            {
                tn = FilterTableSliceTransform.adjustForDisplay((DataFilterSliceTransform)tn, table);
            }
            return tn;
        }

        /// <summary>
        /// Adjust the constant value in the XML form to display form.
        /// </summary>
        /// <param name="dfst"></param>
        /// <returns></returns>
        private static DataFilterSliceTransform adjustForDisplay(DataFilterSliceTransform dfst, Table table)
        {
            if (dfst.parameters == null || dfst.parameters.Length == 0)
            {
                return dfst;
            }

            Boolean isStatisticalBalance = false;

            List<Query.TransformAccountInformation> accountsInformation;
            // This uses the same account lookup as adjustForXML, so both directions scale with the
            // same statistical balance flag.
            Query.TransformAccountInformation ai = QuerySliceTransform.getAccountMemberToConsider(dfst, table.getQuery(), out accountsInformation);
            if (ai != null)
            {
                isStatisticalBalance = ai.statisticalBalance;
            }

            for (int i = 0; i < dfst.parameters.Length; i++)
            {
                if (dfst.parameters[i].name == "constant")
                {
                    double parameterValue;
                    // The XML form is parsed culture-invariantly. The value returned by
                    // getValueForDisplay is written with ToString() in the current culture, which
                    // is the format adjustForXML parses. Text that does not parse stays as it was.
                    if (dfst.parameters[i].parameterValue.tryParseInvariant(out parameterValue))
                    {
                        double adjusted = table.getQuery().getValueForDisplay(parameterValue, isStatisticalBalance, false, table.scale);
                        dfst.parameters[i].parameterValue = adjusted.ToString();
                    }
                }
            }
            return dfst;
        }

    }
}
