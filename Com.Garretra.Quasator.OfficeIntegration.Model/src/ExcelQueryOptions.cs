namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Options sent with a cube query: cell types wanted, cell type overrides, zero/NaN axis
    /// suppression, visibility rules and the form the query belongs to.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(Namespace = "http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class ExcelQueryOptions
    {
        public string logRequest;
        public bool returnCellTypes;
        public bool returnCellTypesRollupFormulaInfo;
        public bool returnCellTypesTimeRollupFormulaInfo;
        public int[] cellTypeOverrideDimTypeIds;
        public int[] cellTypeOverrideOldMemberIds;
        public int[] cellTypeOverrideNewMemberIds;
        public int[] ignoreZeroAxisIdxs;
        public int[] ignoreNaNAxisIdxs;
        public string filterMemberCombinationRules;
        public int visibilityRulesBitMask;
        public bool cellVisibilityApplied;
        public int formId;
        public int formSetId;
    }
}
