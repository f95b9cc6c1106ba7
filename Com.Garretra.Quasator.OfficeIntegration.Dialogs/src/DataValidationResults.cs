/*
 * Runs data validation for the workbook's tables on the server and turns the reply into rows for
 * the validation list. run picks the form or form-set request from the TPI ids and returns the raw
 * response. convertToDataValidationDisplay decodes each table response's compressed tuple indices
 * and rule ids into flat cell indices grouped by rule, resolves each index to a crossing of that
 * table, and merges everything into one sorted row per rule name and type.
 * highlightFailedCrossings takes one such row, groups its crossings by table and has each table
 * colour them.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// What the Check Validation pane does apart from its window: the validation run on the server,
    /// the failed rules read from its response, and the failing crossings of the rule chosen in the
    /// pane highlighted in their tables.
    /// </summary>
    public static class DataValidationResults
    {
        /// <summary>
        /// Pure red, used for both error rule types.
        /// </summary>
        private static Color ERROR_COLOR = Color.FromArgb(255, 0, 0);
        /// <summary>
        /// The same value as Color.Gold, used for warnings.
        /// </summary>
        private static Color WARNING_COLOR = Color.FromArgb(255, 215, 0);

        /// <summary>
        /// The validation of the workbook's tables on the server, for the launched form or (without one)
        /// the form set; null without a TPI or when the call fails.
        /// </summary>
        public static DataValidationResponse run(ServerProviderInterface serviceProviderInterface, List<Table> tables)
        {
            FMExcelServiceInterface service = serviceProviderInterface.getFMExcelService();
            // With no TPI the result is null, the same as when the server call throws, so callers
            // cannot tell the two cases apart.
            if (null == serviceProviderInterface.getTPI())
            {
                return null;
            }
            // A positive form id selects the single-form request; otherwise the form set id is
            // sent, whatever its value.
            int formId = serviceProviderInterface.getTPI().getFormId();
            int formSetId = serviceProviderInterface.getTPI().getFormSetId();
            // The codes sent are the tables' names, and the table responses are matched back to
            // tables by those same names.
            string[] tableCodeList = tables.Select(i => i.name).ToArray();
            DataValidationResponse response = null;
            try
            {
                if (formId > 0)
                {
                    performFormDataValidationRequest r = new performFormDataValidationRequest();
                    r.formId = formId;
                    r.tableCodeList = tableCodeList;
                    r.localeIdList = serviceProviderInterface.getLocaleids();
                    response = service.performFormDataValidation(r).dataValidationResponse;
                }
                else
                {
                    performFormSetDataValidationRequest r = new performFormSetDataValidationRequest();
                    r.formSetId = formSetId;
                    r.tableCodeList = tableCodeList;
                    r.localeIdList = serviceProviderInterface.getLocaleids();
                    response = service.performFormSetDataValidation(r).dataValidationResponse;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged; the exception goes no further and the null
                // response is returned.
                Global.DebugMessage(string.Format("Data validation failed: {0}", ex.StackTrace), Global.DebugMessageLevel.Error);
            }
            return response;
        }

        /// <summary>
        /// The scope axes arrive in the service's SingleDimAxis type and are converted to the
        /// Server.ODCS type that BaseQuery takes; the flat index is then resolved against the
        /// table's query into a crossing.
        /// </summary>
        private static Crossing getCrossingFromIndex(int index, Table table, CubeDescriptor scope)
        {
            var scopeList = new List<Server.ODCS.SingleDimAxis>();
            foreach (SingleDimAxis axis in scope.axes)
            {
                scopeList.Add(axis.convertToSameClassInDifferentNamespace<SingleDimAxis, Server.ODCS.SingleDimAxis>());
            }
            return BaseQuery.getCrossing(index, scopeList.ToArray(), table.getQuery());
        }

        /// <summary>The failed rules of a validation response, each with the table crossings where it fails.</summary>
        public static IList<DataValidationDisplay> convertToDataValidationDisplay(DataValidationTableResponse[] responses, List<Table> tables)
        {
            // A null array gives null, while an empty array gives an empty list.
            if (responses == null)
            {
                return null;
            }
            IList<DataValidationDisplay> displays = new List<DataValidationDisplay>();
            //make one for each table response
            foreach (var response in responses)
            {
                // The flat indices come back as one comma-joined string built from the response's
                // tuple indices and scope.
                var flatIndices = getFlatIndicesForResponse(response);

                //make one for each rule in that table response
                var tupleIndicesForFailingCellsForRuleIds = getIndicesForRuleIDs(response.ruleIDs, flatIndices);
                // key pairs the n-th rule id the dictionary yields with response.rules[n]; the
                // rule id value itself is never used to index the rules.
                var key = 0;
                foreach (var ruleId in tupleIndicesForFailingCellsForRuleIds.Keys)
                {
                    Table table = tables.FirstOrDefault(j => j.name == response.tableCode);
                    foreach (var index in tupleIndicesForFailingCellsForRuleIds[ruleId])
                    {
                        Crossing crossing = getCrossingFromIndex(index, table, response.scope);
                        // Rows are merged by name and type, not by table: a rule named Margin with
                        // type 1 gets the key "Margin;1" in every table response, so its crossings
                        // from several tables land in one row.
                        var ruleKey = String.Format("{0};{1}", response.rules[key].name, response.rules[key].ruleType);
                        DataValidationDisplay dvd = displays.FirstOrDefault(j => j.ruleID == ruleKey);
                        if (dvd == null)
                        {
                            // Type 1 maps to Error, 2 to ErrorWithComment, and any other number to
                            // Warning.
                            displays.Add(new DataValidationDisplay
                            {
                                ruleID = ruleKey,
                                ruleName = response.rules[key].name,
                                ruleDescription = response.rules[key].displayString,
                                ruleType =
                                    response.rules[key].ruleType == 1 ? DataValidationRuleType.Error :
                                    response.rules[key].ruleType == 2 ? DataValidationRuleType.ErrorWithComment : 
                                    DataValidationRuleType.Warning,
                                scope = response.scope,
                                tableCrossings = new List<TableCrossing>
                                { 
                                    new TableCrossing{ table = table, crossing = crossing }
                                }
                            });
                        }
                        else
                        {
                            dvd.tableCrossings.Add(new TableCrossing { table = table, crossing = crossing });
                        }
                    }
                    key++;
                }
                // The accumulated list is sorted again after each table response, by rule type in
                // enum order (Error, ErrorWithComment, Warning) and then by name, so the final
                // order also takes in rows added by later responses.
                var temp = displays.ToList();
                temp.Sort((d1, d2) =>
                {
                    if(d1.ruleType != d2.ruleType)
                    {
                        return d1.ruleType.CompareTo(d2.ruleType);
                    }
                    return d1.ruleName.CompareTo(d2.ruleName);
                });
                displays = temp;
            }
            return displays;
        }

        /// <summary>
        /// The failing crossings of a rule highlighted in their tables: red for an error, gold for a warning.
        /// </summary>
        public static void highlightFailedCrossings(DataValidationDisplay selectedValidationRule)
        {
            IList<Server.ODCS.SingleDimAxis> scope = new List<Server.ODCS.SingleDimAxis>();
            foreach (SingleDimAxis axis in selectedValidationRule.scope.axes)
            {
                scope.Add(axis.convertToSameClassInDifferentNamespace<SingleDimAxis, Server.ODCS.SingleDimAxis>());
            }
            // Crossings are grouped by Table object, so each table gets a single highlight call
            // carrying all of its failing crossings.
            IDictionary<Table, List<Crossing>> tableDict = new Dictionary<Table, List<Crossing>>();
            foreach (var tableCrossing in selectedValidationRule.tableCrossings)
            {
                if (!tableDict.ContainsKey(tableCrossing.table))
                {
                    tableDict.Add(tableCrossing.table, new List<Crossing>());
                }
                tableDict[tableCrossing.table].Add(tableCrossing.crossing);
            }
            foreach (var table in tableDict.Keys)
            {
                // The colour depends only on the rule's type, so it is the same for every table.
                Color highlightColor =
                    selectedValidationRule.ruleType == DataValidationRuleType.Error || selectedValidationRule.ruleType == DataValidationRuleType.ErrorWithComment ? ERROR_COLOR :
                    selectedValidationRule.ruleType == DataValidationRuleType.Warning ? WARNING_COLOR :
                    Color.Transparent;
                table.tableController.hilightCrossings(tableDict[table], highlightColor);
            }
        }

        private static IDictionary<int, IList<int>> getIndicesForRuleIDs(string ruleID, string flatIndices)
        {
            // The two uncompressed arrays are read in parallel, with ruleIdHash[i] the rule of
            // failing cell i and flatIndicesArray[i] that cell's flat index, so they must line up
            // one to one; for example ids [7,3,7] with indices [12,40,15] give {7: [12,15], 3:
            // [40]}, keys in first-seen order.
            int[] ruleIdHash = ruleID.uncompress<int>();
            IDictionary<int, IList<int>> returnDictionary = new Dictionary<int, IList<int>>();
            int[] flatIndicesArray = flatIndices.uncompress<int>();
            for (int i = 0; i < ruleIdHash.Length; i++)
            {
                if (!returnDictionary.ContainsKey(ruleIdHash[i]))
                {
                    returnDictionary.Add(ruleIdHash[i], new List<int> { flatIndicesArray[i] });
                }
                else
                {
                    returnDictionary[ruleIdHash[i]].Add(flatIndicesArray[i]);
                }
            }
            return returnDictionary;
        }

        private static string getFlatIndicesForResponse(Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DataValidationTableResponse response)
        {
            // The second argument is the axis count, so each row of the 2D array holds one failing
            // cell's position on every scope axis.
            int[,] tupleIndices2D = CommonUtils.uncompressStringToTArray2D<int>(response.tupleIdxs, response.scope.axes.Count());
            int[] cardinalities, multipliers;
            IList<Server.ODCS.SingleDimAxis> scope = new List<Server.ODCS.SingleDimAxis>();
            foreach (SingleDimAxis axis in response.scope.axes)
            {
                scope.Add(axis.convertToSameClassInDifferentNamespace<SingleDimAxis, Server.ODCS.SingleDimAxis>());
            }
            // The cardinalities and multipliers of the scope axes let BaseQuery fold each row of
            // positions into a single flat index.
            BaseQuery.getCardinalitiesAndMultipliers(scope.ToArray(), out cardinalities, out multipliers);
            int[] flatIndicesAsIntArray = BaseQuery.getFlatIndices(tupleIndices2D, cardinalities, multipliers);
            // Joined with commas into the string that getIndicesForRuleIDs takes.
            return string.Join(",", flatIndicesAsIntArray);
        }
    }
}
