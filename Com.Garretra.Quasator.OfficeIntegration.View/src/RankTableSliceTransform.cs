/*
 * Turns a table's rank transform into localized text. The rank is a top or bottom selection by a
 * measure, counted either as a constant or as a percentage. The constructor keeps a deep copy of
 * the given rank in _sttn. getDisplayString takes a display-form copy and fills one of eight
 * resource format strings with the parameter text, the measure's crossing text and, when the query
 * ranks by an order-by dimension, that dimension's name. The static getXMLForm and getDisplayForm
 * methods give null for null and otherwise return a deep copy of their input.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Class RankTableSliceTransform represents a slice transform that results in a set ranking.
    /// </summary>
    public class RankTableSliceTransform : TableSliceTransform
    {
        public RankTableSliceTransform(Table table, RankSliceTransform rank)
            : base(table)
        {
            // With a null rank nothing is stored here, and _sttn keeps the value the base
            // constructor gave it.
            if (rank != null)
            {
                _sttn = rank.deepCopyViaXML();
            }
        }

        /// <summary>
        /// Returns the display string for the slice transform.
        /// </summary>
        /// <returns></returns>
        internal override string getDisplayString()
        {
            // The parameters will be in Xml and need to be displayed.
            RankSliceTransform transformedFilter = RankTableSliceTransform.getDisplayForm((RankSliceTransform) _sttn, this._table);

            Query query = this._table.getQuery();
            string orderbyDimension = string.Empty;
            // A dimension is shown only when the transform names a dimension type code and the
            // query reports that it ranks by order. Otherwise the shorter formats without a
            // dimension are used.
            if (transformedFilter.orderByDimensionTypeCode != string.Empty && query.isRankOrderedBy())
            {
                // With table information available, the code is resolved to its cube hierarchy and
                // shown by the table's dimension display string. Without it, the raw type code is
                // shown.
                if (query.tableInformationInterface != null)
                {
                    Hierarchy h = query.cube.getHierarchyByDimensionType(transformedFilter.orderByDimensionTypeCode);
                    orderbyDimension = this._table.getDimensionDisplayString(h);
                }
                else
                {
                    orderbyDimension = transformedFilter.orderByDimensionTypeCode;
                }
            }
            // Any operation other than top selects a bottom format.
            bool isTop = transformedFilter.rankOperationEnum == RankSliceTransform.Operation.top;
            // Three tests choose the resource key: dimension present or not, percent based or
            // constant, top or bottom. For example, a top, percent-based rank ordered by a
            // dimension uses RankingTopPercentWithOrderbyDisplayString, with the parameters, the
            // measure and the dimension name as format arguments 0, 1 and 2.
            if (orderbyDimension != string.Empty)
            {
                if (RankQuerySliceTransform.isPercentBased(transformedFilter))
                {
                    if (isTop)
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingTopPercentWithOrderbyDisplayString"),
                                                 this.getParametersString(transformedFilter.parameters), this.getCrossingString(transformedFilter.measure), orderbyDimension);
                    }
                    else
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingBottomPercentWithOrderbyDisplayString"),
                                                 this.getParametersString(transformedFilter.parameters), this.getCrossingString(transformedFilter.measure), orderbyDimension);
                    }
                }
                else
                {
                    if (isTop)
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingTopConstantWithOrderbyDisplayString"),
                                                 this.getParametersString(transformedFilter.parameters), this.getCrossingString(transformedFilter.measure), orderbyDimension);
                    }
                    else
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingBottomConstantWithOrderbyDisplayString"),
                                                 this.getParametersString(transformedFilter.parameters), this.getCrossingString(transformedFilter.measure), orderbyDimension);
                    }
                }
            }
            else
            {
                // Without a dimension the formats take only two arguments: the parameter text and
                // the measure's crossing text.
                if (RankQuerySliceTransform.isPercentBased(transformedFilter))
                {
                    if (isTop)
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingTopPercentDisplayString"), this.getParametersString(transformedFilter.parameters),
                                                 this.getCrossingString(transformedFilter.measure));
                    }
                    else
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingBottomPercentDisplayString"), this.getParametersString(transformedFilter.parameters),
                                                 this.getCrossingString(transformedFilter.measure));
                    }
                }
                else
                {
                    if (isTop)
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingTopConstantDisplayString"), this.getParametersString(transformedFilter.parameters),
                                                 this.getCrossingString(transformedFilter.measure));
                    }
                    else
                    {
                        return string.Format(RankTableSliceTransform._rmT.GetString("RankingBottomConstantDisplayString"), this.getParametersString(transformedFilter.parameters),
                                                 this.getCrossingString(transformedFilter.measure));
                    }
                }
            }
        }

        /*
         * Note:  Static methods for converting display transforms to XML form and vice vera.
         */

        /// <summary>
        /// Converts a RankSliceTransform from display form to XML form.
        /// </summary>
        /// <param name="transformDisplay"></param>
        /// <returns></returns>
        public static RankSliceTransform getXMLForm(RankSliceTransform transformDisplay, Table table)
        {
            // Null in gives null out. Otherwise the caller gets the copy made by deepCopyViaXML
            // after convertToXMLForm has run on it, never the argument itself.
            if (transformDisplay == null)
            {
                return null;
            }
            RankSliceTransform transformXML = transformDisplay.deepCopyViaXML();
            RankTableSliceTransform.convertToXMLForm(transformXML);
            return transformXML;
        }

        private static void convertToXMLForm(RankSliceTransform rankTransform)
        {

        }

        /// <summary>
        /// Converts a RankSliceTransform from XML form to Display form.
        /// </summary>
        /// <param name="transformXML"></param>
        /// <returns></returns>
        public static RankSliceTransform getDisplayForm(RankSliceTransform transformXML, Table table)
        {
            // The same shape as getXMLForm, but in the display direction: null gives null, and
            // otherwise the deep copy is returned after convertToDisplayForm.
            if (transformXML == null)
            {
                return null;
            }
            RankSliceTransform transformDisplay = transformXML.deepCopyViaXML();
            RankTableSliceTransform.convertToDisplayForm(transformDisplay);
            return transformDisplay;
        }

        private static void convertToDisplayForm(RankSliceTransform rankTransform)
        {

        }
    }
}
