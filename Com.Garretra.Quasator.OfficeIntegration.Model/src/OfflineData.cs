using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using HierarchyMemberPropertyValueResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyValueResponse;
using HierarchyMemberPropertyRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyRequest;
using HierarchyMemberPropertyResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyResponse;
using HierarchyMemberPropertyValueRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyValueRequest;
using PropertyDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.PropertyDetails;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This is the offline store for cube metadata, member properties, access rules and entered
    /// cell data. Each kind of data has its own in-memory DataTable, with paired save and get
    /// methods. Column positions in every table must match the value order used by its save and get
    /// methods.
    /// </summary>
    public class OfflineData : LocalDataManager
    {
        public static char OfflineTemplateDelimiter = '_'; // don't use any character in any letter of the alphabet or upper case.
        /// <summary>
        /// These hold the delimiter in the char-array and string forms that Split and string
        /// concatenation need.
        /// </summary>
        private static char[] DelimCharArray = { OfflineTemplateDelimiter };
        private static string OfflineTemplateDelimiterStr = new string(DelimCharArray);
        public static char OfflineVisibilityRuleDelimiter = '_'; // don't use any character in any letter of the alphabet or upper case.

        /// <summary>
        /// When sheetCreation is true, Load is skipped and every table starts empty.
        /// </summary>
        public OfflineData(string dataSetName, OfflineStorage storageObject, bool sheetCreation) : base(dataSetName, storageObject) 
        {
            // The tables must exist before Load, which fills them.
            setUpOfflineTables();
            if (!sheetCreation)
            {
                Load();
            }
        }

        // Template table

        private DataTable OfflineDTable_Template;
        private string OfflineTableName_Template = "OfflineTemplate";
        private string OfflineFieldName_TemplateCubeId = "TemplateCubeId";
        private string OfflineFieldName_TemplateValue = "TemplateValue";

        // VcubeMetaData table

        private DataTable OfflineDTable_VcubeMetaData;
        private string OfflineTableName_VcubeMetaData = "OfflineVcubeMetaData";
        private int OfflineNumMetaDataFields = 20;
        private string OfflineFieldName_MetaDataVcubeId = "MetaDataVcubeId";
        private string OfflineFieldName_MetaDataAsOf = "MetaDataAsOf";
        private string OfflineFieldName_MetaDataDfltMbrCode = "MetaDataDfltMbrCode";
        private string OfflineFieldName_MetaDataDfltMbrDesc = "MetaDataDfltMbrDesc";
        private string OfflineFieldName_MetaDataDfltMbrId = "MetaDataDfltMbrId";
        private string OfflineFieldName_MetaDataDfltMbrName = "MetaDataDfltMbrName";
        private string OfflineFieldName_MetaDataDimCode = "MetaDataDimCode";
        private string OfflineFieldName_MetaDataDimDesc = "MetaDataDimDesc";
        private string OfflineFieldName_MetaDataDimId = "MetaDataDimId";
        private string OfflineFieldName_MetaDataDimName = "MetaDataDimName";
        private string OfflineFieldName_MetaDataDimTypeCode = "MetaDataDimTypeCode";
        private string OfflineFieldName_MetaDataDimTypeDesc = "MetaDataDimTypeDesc";
        private string OfflineFieldName_MetaDataDimTypeId = "MetaDataDimTypeId";
        private string OfflineFieldName_MetaDataDimTypeName = "MetaDataDimTypeName";
        private string OfflineFieldName_MetaDataDimTypeRole = "MetaDataDimTypeRole";
        private string OfflineFieldName_MetaDataHidden = "MetaDataHidden";
        private string OfflineFieldName_MetaDataHierCode = "MetaDataHierCode";
        private string OfflineFieldName_MetaDataHierDesc = "MetaDataHierDesc";
        private string OfflineFieldName_MetaDataHierId = "MetaDataHierId";
        private string OfflineFieldName_MetaDataHierName = "MetaDataHierName";

        // VcubeMetaMember table

        private DataTable OfflineDTable_VcubeMetaMember;
        private string OfflineTableName_VcubeMetaMember = "OfflineVcubeMetaMember";
        private int OfflineNumMetaMemberFields = 9;
        private string OfflineFieldName_MetaMemberVcubeId = "MetaMemberVcubeId";
        private string OfflineFieldName_MetaMemberDimTypeId = "MetaMemberDimTypeId";
        private string OfflineFieldName_MetaMemberMbrCode = "MetaMemberMbrCode";
        private string OfflineFieldName_MetaMemberMbrDesc = "MetaMemberMbrDesc";
        private string OfflineFieldName_MetaMemberMbrId = "MetaMemberMbrId";
        private string OfflineFieldName_MetaMemberMbrName = "MetaMemberMbrName";
        private string OfflineFieldName_MetaMemberChildOrds = "MetaMemberChildOrds";
        private string OfflineFieldName_MetaMemberParentMbrIds = "MetaMemberParentMbrIds";
        private string OfflineFieldName_MetaMemberLeafFlag = "MetaMemberLeafFlag";

        // MetaDebits table
        private DataTable OfflineDTable_MetaDebits;
        private string OfflineTableName_MetaDebits = "OfflineMetaDebits";
        private int OfflineNumMetaDebitsFields = 3;
        private string OfflineFieldName_MetaDebitsVcubeId = "MetaDebitsVcubeId";
        private string OfflineFieldName_MetaDebitsDimTypeId = "MetaDebitsDimTypeId";
        private string OfflineFieldName_MetaDebits = "MetaDebits";

        // MetaStatAcct table
        private DataTable OfflineDTable_MetaStatAcct;
        private string OfflineTableName_MetaStatAcct = "OfflineMetaStatAcct";
        private int OfflineNumMetaStatAcctFields = 3;
        private string OfflineFieldName_MetaStatAcctVcubeId = "MetaStatAcctVcubeId";
        private string OfflineFieldName_MetaStatAcctDimTypeId = "MetaStatAcctDimTypeId";
        private string OfflineFieldName_MetaStatAcctMemIds = "MetaStatAcctMemIds";

        // MetaUserRead table
        private DataTable OfflineDTable_MetaUserRead;
        private string OfflineTableName_MetaUserRead = "OfflineMetaUserRead";
        private int OfflineNumMetaUserReadFields = 3;
        private string OfflineFieldName_MetaUserReadVcubeId = "MetaUserReadVcubeId";
        private string OfflineFieldName_MetaUserReadDimTypeId = "MetaUserReadDimTypeId";
        private string OfflineFieldName_MetaUserReadMemId = "MetaUserReadMemId";

        // ResultIDO
        private DataTable OfflineDTable_ResultIDO;
        private string OfflineTableName_ResultIDO = "OfflineResultIDO";
        private int OfflineNumResultIDOFields = 16;
        private string OfflineFieldName_RIDOBaseEntityIdUnt = "RIDOBaseEntityUnt";
        private string OfflineFieldName_RIDOObjectId = "RIDOObjectId";
        private string OfflineFieldName_RIDOObjectState = "RIDOObjectState";
        private string OfflineFieldName_SimpleVcubeIDOCode = "SimpleVcubeIDOCode";
        private string OfflineFieldName_SimpleVcubeIDODescr = "SimpleVcubeIDODescr";
        private string OfflineFieldName_SimpleVcubeIDOId = "SimpleVcubeIDOId";
        private string OfflineFieldName_SimpleVcubeIDOName = "SimpleVcubeIDOName";
        private string OfflineFieldName_FactSetIDId = "FactSetIDid";
        private string OfflineFieldName_FactSetIDObjId = "FactSetIDObjId";
        private string OfflineFieldName_FactSetIDUnTypedId = "FactSetIDUnTypedId";
        private string OfflineFieldName_DispCreditsPositive = "DispCreditsPositive";
        private string OfflineFieldName_DispDebitsPositive = "DispDebitsPositive";
        private string OfflineFieldName_ResultIDId = "ResultIDId";
        private string OfflineFieldName_ResultIDOLocked = "ResultIDOLocked";
        private string OfflineFieldName_ObjectTypeName = "ObjectTypeName";
        private string OfflineFieldName_TimeDefaultReadMemId = "TimeDefaultReadMemId";

        // TimeLeafMember
        private DataTable OfflineDTable_TimeLeafMember;
        private string OfflineTableName_TimeLeafMember = "OfflineTimeLeafMember";
        private int OfflineTimeLeafMemberFields = 2;
        private string OfflineFieldName_TimeLeafVcubeId = "TimeLeafVcubeId";
        private string OfflineFieldName_TimeLeafMemId = "TimeLeafMemId";

        //WriteMember
        private DataTable OfflineDTable_WriteMember;
        private string OfflineTableName_WriteMember = "OfflineWriteMember";
        private int OfflineNumWriteMemberFields = 3;
        private string OfflineFieldName_WriteMemVcubeId = "WriteMemVcubeId";
        private string OfflineFieldName_WriteMemDimensionId = "WriteMemDimId";
        private string OfflineFieldName_WriteMemMemId = "WriteMemMemId";

        // LinkedSlicer
        private DataTable OfflineDTable_LinkedSlicer;
        private string OfflineTableName_LinkedSlicer = "OfflineLinkedSlicer";
        private string OfflineFieldName_LinkedSlicerVcubeId = "LinkedSlicerVcubeId";
        private string OfflineFieldName_LinkedSlicerId = "LinkedSlicerId";
        private string OfflineFieldName_LSIncludeLeaves = "LSIncludeLeaves";
        private string OfflineFieldName_LSIncludeMember = "LSIncludeMember";
        private string OfflineFieldName_LSIncludeRollups = "LSIncludeRollups";
        private string OfflineFieldName_LSObjectTypeName = "LSObjectTypeName";
        private string OfflineFieldName_LSSetId = "LSSetId";
        private string OfflineFieldName_LSSrcDimId = "LSSrcDimId";
        private string OfflineFieldName_LSSrcDimIdObjId = "LSSrcDimIdObjId";
        private string OfflineFieldName_LSSrcDimIdUntypedId = "LSSrcDimIdUntypedId";
        private string OfflineFieldName_LSSrcMemId = "LSSrcMemId";
        private string OfflineFieldName_LSSrcMemIdObjId = "LSSrcMemIdObjId";
        private string OfflineFieldName_LSSrcMemIdUntypedId = "LSSrcMemIdUntypedId";
        private string OfflineFieldName_LSSrcMemVC = "LSSrcMemVC";
        private string OfflineFieldName_LSSrcMemVirtualChild = "LSSrcMemVirtualChild";
        private string OfflineFieldName_LSSrcMemWildcard = "LSSrcMemWildcard";
        private string OfflineFieldName_LSTrgDimId = "LSTrgDimId";
        private string OfflineFieldName_LSTrgDimIdObjId = "LSTrgDimIdObjId";
        private string OfflineFieldName_LSTrgDimIdUntypedId = "LSTrgDimIdUntypedId";
        private string OfflineFieldName_LSTrgMemId = "LSTrgMemId";
        private string OfflineFieldName_LSTrgMemIdObjId = "LSTrgMemIdObjId";
        private string OfflineFieldName_LSTrgMemIdUntypedId = "LSTrgMemIdUntypedId";
        private string OfflineFieldName_LSTrgMemVC = "LSTrgMemVC";
        private string OfflineFieldName_LSTrgMemVirtualChild = "LSTrgMemVirtualChild";
        private string OfflineFieldName_LSTrgMemWildcard = "LSTrgMemWildcard";
        private string OfflineFieldName_LSUntypedId = "LSUntypedId";
        private string OfflineFieldName_LSUntypedIdSrcDimId = "LSUntypedIdSrcDimId";
        private string OfflineFieldName_LSUntypedIdSrcMemId = "LSUntypedIdSrcMemId";
        private string OfflineFieldName_LSUntypedIdTrgDimId = "LSUntypedIdTrgDimId";
        private string OfflineFieldName_LSUntypedIdTrgMemId = "LSUntypedIdTrgMemId";

        // new data
        public DataTable OfflineDTable_NewData;
        private string OfflineTableName_NewData = "OfflineNewData";
        private string OfflineFieldName_ND_DimIds = "ND_DimIds";
        private string OfflineFieldName_ND_MemIdsPerDimType = "ND_MemPerDimType";
        private string OfflineFieldName_ND_Values = "ND_Values";
        private string OfflineFieldName_ND_CellTypes = "ND_CellTypes";
        private string OfflineFieldName_ND_ErrorCodes = "ND_ErrorCodes";

        // properties
        private DataTable OfflineDTable_PropertyDetails;
        private string OfflineTableName_PropertyDetails = "OfflinePropertyDetails";
        private int OfflineTimeNumPropertyDetailsFields = 8;
        private string OfflineFieldName_PropDetailsHierId = "PropDetailsHierId";
        private string OfflineFieldName_PropDetailsDimTypeId = "PropDetailsDimTypeId";
        private string OfflineFieldName_PropDetailsAsOf = "PropDetailsAsOf";
        private string OfflineFieldName_PropDetailsCode = "PropDetailsCode";
        private string OfflineFieldName_PropDetailsDescr = "PropDetailsDescr";
        private string OfflineFieldName_PropDetailsId = "PropDetailsId";
        private string OfflineFieldName_PropDetailsName = "PropDetailsName";
        private string OfflineFieldName_PropDetailsType = "PropDetailsType";

        private DataTable OfflineDTable_PropertyIds;
        private string OfflineTableName_PropertyIds = "OfflinePropertyIds";
        private int OfflineNumPropertyIdFields = 2;
        private string OfflineFieldName_PropertyIdCode = "PropertyIdCode";
        private string OfflineFieldName_PropertyId = "PropertyId";

        private DataTable OfflineDTable_HierMemPropVal;
        private string OfflineTableName_HierMemPropVal = "OfflineHierMemPropVal";
        private int OfflineNumHierMemPropVal = 8;
        private int OfflineHierMemPropValueTuple = 2;
        private string OfflineFieldName_HierMemPropDimTypeId = "HierMemPropDimTypeId";
        private string OfflineFieldName_HierMemPropHierId = "HierMemPropHierId";
        private string OfflineFieldName_HierMemPropId = "HierMemPropId";
        private string OfflineFieldName_HierMemPropTupleId = "HierMemPropTupleId";
        private string OfflineFieldName_HierMemPropIndex = "HierMemPropIndex";
        private string OfflineFieldName_HierMemPropMemId = "HierMemPropMemId";
        private string OfflineFieldName_HierMemPropAsOf = "HierMemPropAsOf";
        private string OfflineFieldName_HierMemPropValue = "HierMemPropValue";

        private DataTable OfflineDTable_NEWHierMemPropVal;
        private string OfflineTableName_NEWHierMemPropVal = "OfflineNEWHierMemPropVal";
        private string OfflineFieldName_NEWHierMemPropDimTypeId = "NEWHierMemPropDimTypeId";
        private string OfflineFieldName_NEWHierMemPropHierId = "NEWHierMemPropHierId";
        private string OfflineFieldName_NEWHierMemPropId = "NEWHierMemPropId";
        private string OfflineFieldName_NEWHierMemPropAsOf = "NEWHierMemPropAsOf";
        private string OfflineFieldName_NEWHierDimMemIndicies = "NEWHierDimMemIndicies";
        private string OfflineFieldName_NEWHierDimMemMemIds = "NEWHierDimMemMemIds";

        private DataTable OfflineDTable_MemberInfo;
        private string OfflineTableName_MemberInfo = "OfflineMemberInfo";
        private int OfflineNumMemberInfoFields = 4;
        private string OfflineFieldName_MemberInfoPropId = "MemInfoPropId";
        private string OfflineFieldName_MemberInfoDimId = "MemInfoDimId";
        private string OfflineFieldName_MemberInfoMemId = "MemInfoMemId";
        private string OfflineFieldName_MemberInfoPropValues = "MemInfoPropValues";

        // Scoped Members
        private DataTable OfflineDTable_ScopedMember;
        private string OfflineTableName_ScopedMember = "OfflineScopedMember";
        private int OfflineNumScopedMemberFields = 2;
        private string OfflineFieldName_ScopedMemberMemberId = "ScopedMemberMemberId";
        private string OfflineFieldName_ScopedMemberMemberWriteable = "ScopedMemberMemberWriteable";

        // Crossing ID Metadata
        private DataTable OfflineDTable_NewCrossingMetadataInfo;
        private string OfflineTableName_NewCrossingMetadataInfo = "OfflineCrossingNewMetadataInfo";
        private string OfflineFieldName_CrossingMetadataInfoCubeInt = "CrossingNewMetadataInfoCubeInt";
        private string OfflineFieldName_CrossingMetadataInfoDimTypeIdStrs = "CrossingNewMetadataInfoDimTypeIdStrs";
        private string OfflineFieldName_CrossingMetadataInfoMemberStrs = "CrossingNewMetadataInfoMemberStrs";
        private string OfflineFieldName_CrossingMetadataInfoMetadataStrs = "CrossingNewMetadataInfoMetadataStrs";

        private DataTable OfflineDTable_ChildOrdinalInfo;
        private string OfflineTableName_ChildOrdinalInfo = "OfflineChildOrdinalInfo";
        private string OfflineFieldName_ChildOrdinalInfoCubeInt = "ChildOrdinalInfoCubeInt";
        private string OfflineFieldName_ChildOrdinalDimTypeId = "ChildOrdinalDimTypeId";
        private string OfflineFieldName_OrdinalMemberId = "OrdinalMemberId";
        private string OfflineFieldName_ChildOrdinalChildOrdStrs = "ChildOrdinalChildOrdStrs";

        private DataTable OfflineDTable_VisibilityRuleDimTypeIdSets;
        private string OfflineTableName_VisibilityRuleDimTypeIdSets = "OfflineVisibilityRuleDimTypeIdSets";
        private string OfflineFieldName_VisibilityRuleCubeInt = "OfflineVisibilityRuleCubeInt";
        private string OfflineFieldName_VisibilityRuleFormSetId = "OfflineVisibilityRuleFormSetId";
        private string OfflineFieldName_VisibilityRuleMask = "OfflineVisibilityRuleMask";
        private string OfflineFieldName_VisibilityRuleFilterMemberCombo = "OfflineVisibilityRuleFilterMemberCombo";
        private string OfflineFieldName_VisibilityRuleGroupIdx = "OfflineVisibilityRuleGroupIdx";
        private string OfflineFieldName_VisibilityRuleGroupValue = "OfflineVisibilityRuleGroupValue";

        /// <summary>
        /// Each name array and its type array are positional and must have the same length. The
        /// column order here is the index order that the save and get methods use in ItemArray.
        /// </summary>
        private bool setUpOfflineTables()
        {
            bool retVal = true;
            int fieldCnt;

            // Template table
            string[] OfflineDTable_TemplateFieldNames = { OfflineFieldName_TemplateCubeId, OfflineFieldName_TemplateValue };
            Type[] OfflineDTable_TemplateFieldTypes = { typeof(int), typeof(string) };
            OfflineDTable_Template = createTable(OfflineTableName_Template, out fieldCnt, OfflineDTable_TemplateFieldNames, OfflineDTable_TemplateFieldTypes);
            DataColumn OfflineDTable_TemplatePKey = OfflineDTable_Template.Columns[OfflineDTable_TemplateFieldNames[0]];
            // The cube id is the primary key, so saving a second template for the same cube throws
            // a ConstraintException.
            OfflineDTable_Template.PrimaryKey = new DataColumn[] { OfflineDTable_TemplatePKey };

            // VcubeMetaData table
            string[] OfflineDTable_VcubeMetaDataFieldNames = { OfflineFieldName_MetaDataVcubeId, OfflineFieldName_MetaDataAsOf, OfflineFieldName_MetaDataDfltMbrCode, OfflineFieldName_MetaDataDfltMbrDesc, OfflineFieldName_MetaDataDfltMbrId, OfflineFieldName_MetaDataDfltMbrName, OfflineFieldName_MetaDataDimCode, OfflineFieldName_MetaDataDimDesc, OfflineFieldName_MetaDataDimId, OfflineFieldName_MetaDataDimName, OfflineFieldName_MetaDataDimTypeCode, OfflineFieldName_MetaDataDimTypeDesc, OfflineFieldName_MetaDataDimTypeId, OfflineFieldName_MetaDataDimTypeName, OfflineFieldName_MetaDataDimTypeRole, OfflineFieldName_MetaDataHidden, OfflineFieldName_MetaDataHierCode, OfflineFieldName_MetaDataHierDesc, OfflineFieldName_MetaDataHierId, OfflineFieldName_MetaDataHierName };
            Type[] OfflineDTable_VcubeMetaDataFieldTypes = { typeof(int), typeof(long), typeof(string), typeof(string), typeof(int), typeof(string), typeof(string), typeof(string), typeof(int), typeof(string), typeof(string), typeof(string), typeof(int), typeof(string), typeof(int), typeof(bool), typeof(string), typeof(string), typeof(int), typeof(string) };
            OfflineDTable_VcubeMetaData = createTable(OfflineTableName_VcubeMetaData, out fieldCnt, OfflineDTable_VcubeMetaDataFieldNames, OfflineDTable_VcubeMetaDataFieldTypes);
            DataColumn OfflineDTable_VcubeMetaDataPKey1 = OfflineDTable_VcubeMetaData.Columns[OfflineDTable_VcubeMetaDataFieldNames[0]];
            DataColumn OfflineDTable_VcubeMetaDataPKey2 = OfflineDTable_VcubeMetaData.Columns[OfflineDTable_VcubeMetaDataFieldNames[12]];
            // The key is cube id plus dimension type id. Saving the same pair twice throws, and
            // getMetaData relies on there being at most one row per pair.
            OfflineDTable_VcubeMetaData.PrimaryKey = new DataColumn[] { OfflineDTable_VcubeMetaDataPKey1, OfflineDTable_VcubeMetaDataPKey2 };

            // VcubeMetaMember table
            string[] OfflineDTable_VcubeMetaMemberFieldNames = { OfflineFieldName_MetaMemberVcubeId, OfflineFieldName_MetaMemberDimTypeId, OfflineFieldName_MetaMemberMbrCode, OfflineFieldName_MetaMemberMbrDesc, OfflineFieldName_MetaMemberMbrId, OfflineFieldName_MetaMemberMbrName, OfflineFieldName_MetaMemberChildOrds, OfflineFieldName_MetaMemberParentMbrIds, OfflineFieldName_MetaMemberLeafFlag };
            Type[] OfflineDTable_VcubeMetaMemberFieldTypes = { typeof(int), typeof(int), typeof(string), typeof(string), typeof(int), typeof(string), typeof(int), typeof(int), typeof(bool) };
            OfflineDTable_VcubeMetaMember = createTable(OfflineTableName_VcubeMetaMember, out fieldCnt, OfflineDTable_VcubeMetaMemberFieldNames, OfflineDTable_VcubeMetaMemberFieldTypes);

            // MetaDebits table
            string[] OfflineDTable_MetaDebitsFieldNames = { OfflineFieldName_MetaDebitsVcubeId, OfflineFieldName_MetaDebitsDimTypeId, OfflineFieldName_MetaDebits};
            Type[] OfflineDTable_MetaDebitsFieldTypes = { typeof(int), typeof(int), typeof(int) };
            OfflineDTable_MetaDebits = createTable(OfflineTableName_MetaDebits, out fieldCnt, OfflineDTable_MetaDebitsFieldNames, OfflineDTable_MetaDebitsFieldTypes);

            // MetaStatAcct table
            string[] OfflineDTable_MetaStatAcctFieldNames = { OfflineFieldName_MetaStatAcctVcubeId, OfflineFieldName_MetaStatAcctDimTypeId, OfflineFieldName_MetaStatAcctMemIds };
            Type[] OfflineDTable_MetaStatAcctFieldTypes = { typeof(int), typeof(int), typeof(int) };
            OfflineDTable_MetaStatAcct = createTable(OfflineTableName_MetaStatAcct, out fieldCnt, OfflineDTable_MetaStatAcctFieldNames, OfflineDTable_MetaStatAcctFieldTypes);

            // MetaUserRead table
            string[] OfflineDTable_MetaUserReadFieldNames = { OfflineFieldName_MetaUserReadVcubeId, OfflineFieldName_MetaUserReadDimTypeId, OfflineFieldName_MetaUserReadMemId };
            Type[] OfflineDTable_MetaUserReadFieldTypes = { typeof(int), typeof(int), typeof(int) };
            OfflineDTable_MetaUserRead = createTable(OfflineTableName_MetaUserRead, out fieldCnt, OfflineDTable_MetaUserReadFieldNames, OfflineDTable_MetaUserReadFieldTypes);

            //ResultIDO
            string[] OfflineDTable_ResultIDOFieldNames = { OfflineFieldName_RIDOBaseEntityIdUnt, OfflineFieldName_RIDOObjectId, OfflineFieldName_RIDOObjectState, OfflineFieldName_SimpleVcubeIDOCode, OfflineFieldName_SimpleVcubeIDODescr,
                OfflineFieldName_SimpleVcubeIDOId, OfflineFieldName_SimpleVcubeIDOName, OfflineFieldName_FactSetIDId, OfflineFieldName_FactSetIDObjId, OfflineFieldName_FactSetIDUnTypedId, OfflineFieldName_DispCreditsPositive, OfflineFieldName_DispDebitsPositive, 
                OfflineFieldName_ResultIDId, OfflineFieldName_ResultIDOLocked, OfflineFieldName_ObjectTypeName, OfflineFieldName_TimeDefaultReadMemId };
            Type[] OfflineDTable_ResultIDOFieldTypes = { typeof(int), typeof(string), typeof(int), typeof(string), typeof(string), typeof(int), typeof(string), typeof(int), typeof(string), typeof(int), typeof(bool),
                typeof(bool), typeof(int), typeof(bool), typeof(string), typeof(int) };
            OfflineDTable_ResultIDO = createTable(OfflineTableName_ResultIDO, out fieldCnt, OfflineDTable_ResultIDOFieldNames, OfflineDTable_ResultIDOFieldTypes);

            // Time Leaf member
            string[] OfflineDTable_TimeLeafMemberFieldNames = { OfflineFieldName_TimeLeafVcubeId, OfflineFieldName_TimeLeafMemId };
            Type[] OfflineDTable_TimeLeafMemberFieldTypes = { typeof(int), typeof(int) };
            OfflineDTable_TimeLeafMember = createTable(OfflineTableName_TimeLeafMember, out fieldCnt, OfflineDTable_TimeLeafMemberFieldNames, OfflineDTable_TimeLeafMemberFieldTypes);

            // Write member
            string[] OfflineDTable_WriteMemberFieldNames = { OfflineFieldName_WriteMemVcubeId, OfflineFieldName_WriteMemDimensionId, OfflineFieldName_WriteMemMemId };
            Type[] OfflineDTable_WriteMemberFieldTypes = { typeof(int), typeof(int), typeof(int) };
            OfflineDTable_WriteMember = createTable(OfflineTableName_WriteMember, out fieldCnt, OfflineDTable_WriteMemberFieldNames, OfflineDTable_WriteMemberFieldTypes);

            // linked slicer
            string[] OfflineDTable_LinkedSlicerFieldNames = { OfflineFieldName_LinkedSlicerVcubeId, OfflineFieldName_LinkedSlicerId, OfflineFieldName_LSIncludeLeaves, OfflineFieldName_LSIncludeMember, OfflineFieldName_LSIncludeRollups, OfflineFieldName_LSObjectTypeName, OfflineFieldName_LSSetId, OfflineFieldName_LSSrcDimId, OfflineFieldName_LSSrcDimIdObjId
                , OfflineFieldName_LSSrcDimIdUntypedId, OfflineFieldName_LSSrcMemId, OfflineFieldName_LSSrcMemIdObjId, OfflineFieldName_LSSrcMemIdUntypedId, OfflineFieldName_LSSrcMemVC, OfflineFieldName_LSSrcMemVirtualChild, OfflineFieldName_LSSrcMemWildcard, OfflineFieldName_LSTrgDimId, OfflineFieldName_LSTrgDimIdObjId, OfflineFieldName_LSTrgDimIdUntypedId, OfflineFieldName_LSTrgMemId
                , OfflineFieldName_LSTrgMemIdObjId, OfflineFieldName_LSTrgMemIdUntypedId, OfflineFieldName_LSTrgMemVC, OfflineFieldName_LSTrgMemVirtualChild, OfflineFieldName_LSTrgMemWildcard, OfflineFieldName_LSUntypedId, OfflineFieldName_LSUntypedIdSrcDimId, OfflineFieldName_LSUntypedIdSrcMemId, OfflineFieldName_LSUntypedIdTrgDimId, OfflineFieldName_LSUntypedIdTrgMemId };
            Type[] OfflineDTable_LinkedSlicerFieldTypes = { typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(string), typeof(int), typeof(int), typeof(string), typeof(int), typeof(int), typeof(string), typeof(int), typeof(bool), typeof(bool), typeof(bool), typeof(int), typeof(string), typeof(int), typeof(int), typeof(string), typeof(int), typeof(bool), typeof(bool), typeof(bool), typeof(int), typeof(int), typeof(int), typeof(int), typeof(int) };
            OfflineDTable_LinkedSlicer = createTable(OfflineTableName_LinkedSlicer, out fieldCnt, OfflineDTable_LinkedSlicerFieldNames, OfflineDTable_LinkedSlicerFieldTypes);

            // property table tables
            string[] OfflineDTable_PropertyDetailsFieldNames = { OfflineFieldName_PropDetailsHierId, OfflineFieldName_PropDetailsDimTypeId, OfflineFieldName_PropDetailsAsOf, OfflineFieldName_PropDetailsCode, OfflineFieldName_PropDetailsDescr, OfflineFieldName_PropDetailsId, OfflineFieldName_PropDetailsName, OfflineFieldName_PropDetailsType };
            Type[] OfflineDTable_PropertyDetailsFieldTypes = { typeof(int), typeof(int), typeof(long), typeof(string), typeof(string), typeof(int), typeof(string), typeof(string) };
            OfflineDTable_PropertyDetails = createTable(OfflineTableName_PropertyDetails, out fieldCnt, OfflineDTable_PropertyDetailsFieldNames, OfflineDTable_PropertyDetailsFieldTypes);

            string[] OfflineDTable_PropertyIdsFieldNames = { OfflineFieldName_PropertyIdCode, OfflineFieldName_PropertyId };
            Type[] OfflineDTable_PropertyIdsFieldTypes = { typeof(string), typeof(int) };
            OfflineDTable_PropertyIds = createTable(OfflineTableName_PropertyIds, out fieldCnt, OfflineDTable_PropertyIdsFieldNames, OfflineDTable_PropertyIdsFieldTypes);
            DataColumn OfflineDTable_PropertyIdsPKey = OfflineDTable_PropertyIds.Columns[OfflineDTable_PropertyIdsFieldNames[0]]; // code is the primary key
            // The property code is the key, so a duplicate code in savePropertyIds throws. It also
            // means lookups by code find at most one row.
            OfflineDTable_PropertyIds.PrimaryKey = new DataColumn[] { OfflineDTable_PropertyIdsPKey };

            string[] OfflineDTable_HierMemPropValFieldNames = { OfflineFieldName_HierMemPropDimTypeId, OfflineFieldName_HierMemPropHierId, OfflineFieldName_HierMemPropId, OfflineFieldName_HierMemPropTupleId, OfflineFieldName_HierMemPropIndex, OfflineFieldName_HierMemPropMemId, OfflineFieldName_HierMemPropAsOf, OfflineFieldName_HierMemPropValue };
            Type[] OfflineDTable_HierMemPropValFieldTypes = { typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(long), typeof(string) };
            OfflineDTable_HierMemPropVal = createTable(OfflineTableName_HierMemPropVal, out fieldCnt, OfflineDTable_HierMemPropValFieldNames, OfflineDTable_HierMemPropValFieldTypes);

            string[] OfflineDTable_NEWHierMemPropValFieldNames = { OfflineFieldName_NEWHierMemPropDimTypeId, OfflineFieldName_NEWHierMemPropHierId, OfflineFieldName_NEWHierMemPropId, OfflineFieldName_NEWHierMemPropAsOf, OfflineFieldName_NEWHierDimMemIndicies, OfflineFieldName_NEWHierDimMemMemIds};
            Type[] OfflineDTable_NEWHierMemPropValFieldTypes = { typeof(int), typeof(int), typeof(int),  typeof(long), typeof(string), typeof(string),  };
            OfflineDTable_NEWHierMemPropVal = createTable(OfflineTableName_NEWHierMemPropVal, out fieldCnt, OfflineDTable_NEWHierMemPropValFieldNames, OfflineDTable_NEWHierMemPropValFieldTypes);

            string[] OfflineDTable_MemberInfoFieldNames = { OfflineFieldName_MemberInfoPropId, OfflineFieldName_MemberInfoDimId, OfflineFieldName_MemberInfoMemId, OfflineFieldName_MemberInfoPropValues };
            Type[] OfflineDTable_MemberInfoFieldTypes = { typeof(int), typeof(int), typeof(int), typeof(string) };
            OfflineDTable_MemberInfo = createTable(OfflineTableName_MemberInfo, out fieldCnt, OfflineDTable_MemberInfoFieldNames, OfflineDTable_MemberInfoFieldTypes);
            DataColumn OfflineDTable_MemberInfoPKey1 = OfflineDTable_MemberInfo.Columns[OfflineDTable_MemberInfoFieldNames[0]];
            DataColumn OfflineDTable_MemberInfoPKey2 = OfflineDTable_MemberInfo.Columns[OfflineDTable_MemberInfoFieldNames[1]];
            DataColumn OfflineDTable_MemberInfoPKey3 = OfflineDTable_MemberInfo.Columns[OfflineDTable_MemberInfoFieldNames[2]];
            // There is at most one value per property, dimension and member triple. Saving the
            // same triple again throws.
            OfflineDTable_MemberInfo.PrimaryKey = new DataColumn[] { OfflineDTable_MemberInfoPKey1, OfflineDTable_MemberInfoPKey2, OfflineDTable_MemberInfoPKey3 };

            // scoped members
            string[] OfflineDTable_ScopedMemberFieldNames = { OfflineFieldName_ScopedMemberMemberId, OfflineFieldName_ScopedMemberMemberWriteable };
            Type[] OfflineDTable_ScopedMemberFieldTypes = { typeof(int), typeof(bool) };
            OfflineDTable_ScopedMember = createTable(OfflineTableName_ScopedMember, out fieldCnt, OfflineDTable_ScopedMemberFieldNames, OfflineDTable_ScopedMemberFieldTypes);

            string[] OfflineDTable_NewCrossingMetadataInfoFieldNames = { OfflineFieldName_CrossingMetadataInfoCubeInt, OfflineFieldName_CrossingMetadataInfoDimTypeIdStrs, OfflineFieldName_CrossingMetadataInfoMemberStrs, OfflineFieldName_CrossingMetadataInfoMetadataStrs };
            Type[] OfflineDTable_NewCrossingMetadataInfoFieldTypes = { typeof(int), typeof(string), typeof(string), typeof(string) };
            OfflineDTable_NewCrossingMetadataInfo = createTable(OfflineTableName_NewCrossingMetadataInfo, out fieldCnt, OfflineDTable_NewCrossingMetadataInfoFieldNames, OfflineDTable_NewCrossingMetadataInfoFieldTypes);

            //new data table
            string[] OfflineNewDataTableFieldNames = { OfflineFieldName_ND_DimIds, OfflineFieldName_ND_MemIdsPerDimType, OfflineFieldName_ND_Values, OfflineFieldName_ND_CellTypes, OfflineFieldName_ND_ErrorCodes };
            Type[] OfflineNewDataTableFieldTypes = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };
            OfflineDTable_NewData = createTable(OfflineTableName_NewData, out fieldCnt, OfflineNewDataTableFieldNames, OfflineNewDataTableFieldTypes);

            string[] OfflineDTable_ChildOrdinalInfoFieldNames = { OfflineFieldName_ChildOrdinalInfoCubeInt, OfflineFieldName_ChildOrdinalDimTypeId, OfflineFieldName_OrdinalMemberId, OfflineFieldName_ChildOrdinalChildOrdStrs };
            Type[] OfflineDTable_ChildOrdinalInfoFieldTypes = { typeof(int), typeof(int), typeof(int), typeof(string) };
            OfflineDTable_ChildOrdinalInfo = createTable(OfflineTableName_ChildOrdinalInfo, out fieldCnt, OfflineDTable_ChildOrdinalInfoFieldNames, OfflineDTable_ChildOrdinalInfoFieldTypes);

            string[] OfflineDTable_VisibilityRuleDimTypeIdSetsFieldNames = { OfflineFieldName_VisibilityRuleCubeInt, OfflineFieldName_VisibilityRuleFormSetId, OfflineFieldName_VisibilityRuleMask, OfflineFieldName_VisibilityRuleFilterMemberCombo, OfflineFieldName_VisibilityRuleGroupIdx, OfflineFieldName_VisibilityRuleGroupValue };
            Type[] OfflineDTable_VisibilityRuleDimTypeIdSetsFieldTypes = { typeof(int), typeof(int), typeof(int), typeof(string), typeof(int), typeof(string) };
            OfflineDTable_VisibilityRuleDimTypeIdSets = createTable(OfflineTableName_VisibilityRuleDimTypeIdSets, out fieldCnt, OfflineDTable_VisibilityRuleDimTypeIdSetsFieldNames, OfflineDTable_VisibilityRuleDimTypeIdSetsFieldTypes);

            return (retVal);
        }

        private static string escapeFilterValue(string value)
        {
            // In DataTable filter expressions, a single quote inside a quoted literal is written
            // as two quotes. For example, O'Neil becomes O''Neil. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        public void saveDimensionHierarchyTemplateId(int cubeid, string templatestr)
        {
            DataRow dr = OfflineDTable_Template.NewRow();
            object[] values = new object[2];
            values[0] = cubeid;
            values[1] = templatestr;
            dr.ItemArray = values;
            OfflineDTable_Template.Rows.Add(dr);
        }

        // could be a general tool.
        public int[,] getDimensionHierarchyTemplateIds(int vcid)
        {
            int[,] dimHierTemplateIds = new int[0, 0];
            // Integer values go into the filter unquoted. Only string values need
            // escapeFilterValue.
            string selectStr = OfflineFieldName_TemplateCubeId + " = " + vcid;
            DataRow[] drArr = OfflineDTable_Template.Select(selectStr, "", DataViewRowState.CurrentRows);
            foreach (DataRow dr in drArr)
            {
                object[] itemArr = dr.ItemArray;
                string srcString = (string)itemArr[1];
                string[] stringValues = srcString.Split(new char[] { OfflineTemplateDelimiter });
                // Each matching row replaces the array built so far, so the last matching row
                // wins. The stored string holds pairs of ints: "3_7_4_9" gives {{3,7},{4,9}}.
                dimHierTemplateIds = new int[stringValues.Length / 2, 2];
                int insertIdx = 0;
                const int numStrings = 2;
                for (int i = 0; i < stringValues.Length; i += numStrings)
                {
                    dimHierTemplateIds[insertIdx, 0] = Int32.Parse(stringValues[i]);
                    dimHierTemplateIds[insertIdx, 1] = Int32.Parse(stringValues[i+1]);
                    insertIdx++;
                }
            }

            return (dimHierTemplateIds);
        }

        public string convertIntsToString(int[] memids)
        {
            string sourceStr = "";
            for (int i = 0; i < memids.Length; i++)
            {
                // The ids are joined with the template delimiter and no trailing delimiter, so
                // {5,12,8} becomes "5_12_8". convertStringToInts reverses this.
                sourceStr += memids[i] + (i < memids.Length - 1 ? OfflineTemplateDelimiterStr : "");
            }
            return sourceStr;
        }

        public int[] convertStringToInts(String source)
        {
            int idx = 0;
            int[] newdims = null;

            // This splits on the same delimiter convertIntsToString uses. Every field must parse
            // as an int, or Int32.Parse throws.
            string[] dimvals = source.Split(DelimCharArray);
            newdims = new int[dimvals.Length];
            foreach (string dimval in dimvals)
            {
                newdims[idx] = Int32.Parse(dimval);
                idx++;
            }
            return (newdims);
        }

        public bool getValuesCellTypesErrorCodes(out int[] dimTypeIds, out List<int[]> memIdsList, out double[] values, out char[] cellTypes, out char[] errorCodes)
        {
            dimTypeIds = null;
            memIdsList = null;
            values = null;
            cellTypes = null;
            errorCodes = null;

            bool ret = true;
            DataRow[] newDataRows = OfflineDTable_NewData.Select();
            // Exactly one new-data row is expected. With zero rows or several rows the method
            // returns false and every out value stays null.
            if (newDataRows==null || newDataRows.Length != 1)
            {
                ret = false;
            }
            else
            {
                DataRow newDataRow = newDataRows[0];
                object[] newData = newDataRow.ItemArray;
                int[] memidarray = null;

                try
                {
                    // dimTypeIds, memidarray and values must agree in length: memidarray holds
                    // dimTypeIds.Length × values.Length ids.
                    dimTypeIds = ((string)newData[0]).uncompress<int>();
                    memidarray = ((string)newData[1]).uncompress<int>();
                    values = ((string)newData[2]).uncompress<double>();
                    cellTypes = ((string)newData[3]).uncompress<char>();
                    errorCodes = ((string)newData[4]).uncompress<char>();
                }
                catch (System.Exception ex)
                {
                    Global.DebugMessage("compression / uncompression failed on doubles with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
                }

                memIdsList = new List<int[]>(values.Length);
                for (int j = 0; j < values.Length; j++)
                {
                    int[] memids = new int[dimTypeIds.Length];
                    for (int k = 0; k < dimTypeIds.Length; k++)
                    {
                        // Member ids are stored column-major, one block per dimension type. For 3
                        // cells and 2 dimension types, cell j=1 reads its second member at 1 + 1*3
                        // = 4.
                        memids[k] = memidarray[j + k * values.Length];
                    }
                    memIdsList.Add(memids);
                }

                for (int i = 0; i < errorCodes.Length; i++)
                {
                    // Stored error codes use 'Z' for "no error", which is returned as '\0', and
                    // 'Y', which is returned as '?'. Any other character passes through unchanged.
                    if (errorCodes[i] == 'Z')
                    {
                        errorCodes[i] = '\0';
                    }
                    else if (errorCodes[i] == 'Y')
                    {
                        errorCodes[i] = '?';
                    }
                }
            }
            return (ret);
        }

        public void saveResultIDOs(ResultIDO[] resultIDOs)
        {
            try
            {
                foreach (ResultIDO resultIDO in resultIDOs)
                {
                    DataRow dr = OfflineDTable_ResultIDO.NewRow();
                    object[] values = new object[OfflineNumResultIDOFields];
                    int loc = 0;
                    values[loc++] = resultIDO.VCubeIdo.id;
                    values[loc++] = resultIDO.id;
                    values[loc++] = resultIDO.objectState;
                    values[loc++] = resultIDO.VCubeIdo.code;
                    values[loc++] = resultIDO.VCubeIdo.description;
                    values[loc++] = resultIDO.VCubeIdo.id;
                    values[loc++] = resultIDO.VCubeIdo.name;
                    values[loc++] = resultIDO.budgetFactSetId;
                    values[loc++] = resultIDO.id;
                    values[loc++] = -1;
                    values[loc++] = resultIDO.displayCreditsPositive;
                    values[loc++] = resultIDO.displayDebitsPositive;
                    values[loc++] = resultIDO.id;
                    values[loc++] = resultIDO.locked;
                    values[loc++] = resultIDO.objectTypeName;
                    values[loc++] = resultIDO.timeDefaultReadMemberId;
                    dr.ItemArray = values;
                    OfflineDTable_ResultIDO.Rows.Add(dr);
                }
            }
            catch (Exception e)
            {
                Global.TraceException(e, "LocalDataManager failure: saveResultsIDO", Global.DebugMessageLevel.Error);
            }
        }
 
        public ResultIDO[] getResultIDOs()
        {
            ResultIDO[] resultIDOs = new ResultIDO[0];
            string selectstr = "";
            DataRow[] drArr = OfflineDTable_ResultIDO.Select(selectstr, "", DataViewRowState.CurrentRows);
            resultIDOs = new ResultIDO[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                ResultIDO resultIDO = new ResultIDO();
                resultIDO.id = (int)colVals[0];
                resultIDO.objectTypeName = (string)colVals[1];
                resultIDO.objectState = (int)colVals[2];
                SimpleVCubeIDO vCubeIDO = new SimpleVCubeIDO();
                vCubeIDO.code = (string)colVals[3];
                if (colVals[4] == DBNull.Value)
                {
                    vCubeIDO.description = null;
                }
                else
                {
                    vCubeIDO.description = (string)colVals[4];
                }
                vCubeIDO.id = (int)colVals[5];
                if (colVals[6] == DBNull.Value)
                {
                    vCubeIDO.name = null;
                }
                else
                {
                    vCubeIDO.name = (string)colVals[6];
                }
                resultIDO.VCubeIdo = vCubeIDO;
                resultIDO.budgetFactSetId = (int)colVals[7];
                resultIDO.displayCreditsPositive = (bool)colVals[10];
                resultIDO.displayDebitsPositive = (bool)colVals[11];
                resultIDO.id = (int)colVals[12];
                resultIDO.locked = (bool)colVals[13];
                resultIDO.objectTypeName = (string)colVals[14];
                resultIDO.timeDefaultReadMemberId = (int)colVals[15];
                resultIDOs[j] = resultIDO;
            }

            return (resultIDOs);
        }

        private void saveMetaMemberSubTable(int vcid, int dimTypeId, string[] codes, string[] descs, int[] ids,
                        string[] names, int[] childOrds, int[] parentMemIds, bool[] leafFlags)
        {
            if ((codes.Length != descs.Length) && (descs.Length != ids.Length) && (ids.Length != names.Length) &&
                (names.Length != childOrds.Length) && (childOrds.Length != parentMemIds.Length) && (parentMemIds.Length != leafFlags.Length))
            {
                throw new Exception("Could not save member metadata information in LDM. " + codes.Length + ", " + descs.Length + ", " + ids.Length + ", " + names.Length + ", " + childOrds.Length + ", " + parentMemIds.Length + ", " + leafFlags.Length);
            }
            for (int i = 0; i < codes.Length; i++)
            {
                int idx = 0;
                DataRow dr = OfflineDTable_VcubeMetaMember.NewRow();
                object[] values = new object[OfflineNumMetaMemberFields];
                values[idx++] = vcid;
                values[idx++] = dimTypeId;
                values[idx++] = codes[i];
                values[idx++] = descs[i];
                values[idx++] = ids[i];
                values[idx++] = names[i];
                values[idx++] = childOrds[i];
                values[idx++] = parentMemIds[i];
                values[idx++] = leafFlags[i];
                dr.ItemArray = values;
                OfflineDTable_VcubeMetaMember.Rows.Add(dr);
            }
        }

        private void saveMetaDebitsSubTable(int vcid, int dimTypeId, int[] debits)
        {
            if (debits!=null)
            {
                for (int i = 0; i < debits.Length; i++)
                {
                    int idx = 0;
                    DataRow dr = OfflineDTable_MetaDebits.NewRow();
                    object[] values = new object[OfflineNumMetaDebitsFields];
                    values[idx++] = vcid;
                    values[idx++] = dimTypeId;
                    values[idx++] = debits[i];
                    dr.ItemArray = values;
                    OfflineDTable_MetaDebits.Rows.Add(dr);
                }
            }
        }

        private void saveMetaStatAcctSubTable(int vcid, int dimTypeId, int[] memIds)
        {
            if (memIds!=null)
            {
                for (int i = 0; i < memIds.Length; i++)
                {
                    int idx = 0;
                    DataRow dr = OfflineDTable_MetaStatAcct.NewRow();
                    object[] values = new object[OfflineNumMetaStatAcctFields];
                    values[idx++] = vcid;
                    values[idx++] = dimTypeId;
                    values[idx++] = memIds[i];
                    dr.ItemArray = values;
                    OfflineDTable_MetaStatAcct.Rows.Add(dr);
                }
            }
        }

        private void saveMetaUserReadSubTable(int vcid, int dimTypeId, int[] memIds)
        {
            if (memIds != null)
            {
                for (int i = 0; i < memIds.Length; i++)
                {
                    int idx = 0;
                    DataRow dr = OfflineDTable_MetaUserRead.NewRow();
                    object[] values = new object[OfflineNumMetaUserReadFields];
                    values[idx++] = vcid;
                    values[idx++] = dimTypeId;
                    values[idx++] = memIds[i];
                    dr.ItemArray = values;
                    OfflineDTable_MetaUserRead.Rows.Add(dr);
                }
            }
        }

        public void saveAncestorOrdinals(int cubeId, int dimTypeId, Dictionary<int, List<int>> memIdOrdDict)
        {
            // A null dictionary, or one with zero or one entry, stores nothing.
            if (memIdOrdDict == null || memIdOrdDict.Count <= 1)
            {
                return;
            }

            try
            {
                foreach (int memId in memIdOrdDict.Keys)
                {
                    string compressedordinals = CommonUtils.compressIntArrayToString(memIdOrdDict[memId].ToArray(), 0, false);

                    DataRow dr = OfflineDTable_ChildOrdinalInfo.NewRow();
                    object[] values = new object[4];
                    int idx = 0;
                    values[idx++] = cubeId;
                    values[idx++] = dimTypeId;
                    values[idx++] = memId;
                    values[idx++] = compressedordinals;
                    dr.ItemArray = values;
                    OfflineDTable_ChildOrdinalInfo.Rows.Add(dr);
                }
            }
            catch (System.Exception ex)
            {
                Global.DebugMessage("compression failed on save child ordinals with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
            }
        }

        public void saveMetaData(int vcid, DimHierDetails[] axes)
        {
            for (int i = 0; i < axes.Length; i++)
            {
                // save metadata info into table to memory
                DataRow dr = OfflineDTable_VcubeMetaData.NewRow();
                object[] values = new object[OfflineNumMetaDataFields];
                int idx = 0;
                values[idx++] = vcid;
                values[idx++] = axes[i].asof;
                values[idx++] = axes[i].dfltMbrCode;
                values[idx++] = axes[i].dfltMbrDesc;
                values[idx++] = axes[i].dfltMbrId;
                values[idx++] = axes[i].dfltMbrName;
                values[idx++] = axes[i].dimCode;
                values[idx++] = axes[i].dimDesc;
                values[idx++] = axes[i].dimId;
                values[idx++] = axes[i].dimName;
                values[idx++] = axes[i].dimTypeCode;
                values[idx++] = axes[i].dimTypeDesc;
                values[idx++] = axes[i].dimTypeId;
                values[idx++] = axes[i].dimTypeName;
                values[idx++] = axes[i].dimTypeRole;
                values[idx++] = axes[i].hidden;
                values[idx++] = axes[i].hierCode;
                values[idx++] = axes[i].hierDesc;
                values[idx++] = axes[i].hierId;
                values[idx++] = axes[i].hierName;

                // The sub-tables are keyed by cube id and dimension type id rather than by the
                // parent row. They are written before the metadata row is added, so if one of them
                // throws, the metadata row for that axis is never added.
                saveMetaDebitsSubTable(vcid, axes[i].dimTypeId, axes[i].debits);
                // All member arrays are indexed in parallel. Each index becomes one member row.
                saveMetaMemberSubTable(vcid, axes[i].dimTypeId, axes[i].mbrCodes, axes[i].mbrDescs, axes[i].mbrIds,
                                        axes[i].mbrNames, axes[i].childOrdinals, axes[i].parentMbrIds, axes[i].isLeaf);

                saveMetaStatAcctSubTable(vcid, axes[i].dimTypeId, axes[i].statAcctMbrIds);
                saveMetaUserReadSubTable(vcid, axes[i].dimTypeId, axes[i].userReadableMbrIds);

                dr.ItemArray = values;
                OfflineDTable_VcubeMetaData.Rows.Add(dr);
            }
        }

        public void getAncestorOrdinals(int vcid, int dimTypeId, out int[] memberids, out string[] ordinalsStrArray)
        {
            memberids = null;
            ordinalsStrArray= null;

            string selectStr = OfflineFieldName_ChildOrdinalInfoCubeInt + " = " + vcid +
                " AND " + OfflineFieldName_ChildOrdinalDimTypeId + " = " + dimTypeId;

            DataRow[] drArr = OfflineDTable_ChildOrdinalInfo.Select(selectStr, "", DataViewRowState.CurrentRows);
            if (drArr == null || drArr.Length == 0)
            {
                return;
            }

            List<int> memberIdList = new List<int>();
            List<string> ordinalsStrList = new List<string>();
            for (int i = 0; i < drArr.Length; i++)
            {
                object[] colVals = drArr[i].ItemArray;
                int memId = (int)colVals[2];
                ((string)(colVals[3])).uncompress<int>();

                memberIdList.Add(memId);
                ordinalsStrList.Add((string)(colVals[3]));
            }
            memberids = memberIdList.ToArray();
            ordinalsStrArray = ordinalsStrList.ToArray();
        }

        private void getMetaMemberSubTable(int vcid, int dimTypeId, out string[] codes, out string[] descs, out int[] ids, out string[] names, out int[] childOrds, out int[] parentMemIds, out bool[] leafFlags)
        {
            codes = null;
            descs = null;
            ids = null;
            names = null;
            childOrds = null;
            parentMemIds = null;
            leafFlags = null;

            string selectstr = OfflineFieldName_MetaMemberVcubeId + " = " + vcid + " AND " + OfflineFieldName_MetaMemberDimTypeId + " = " + dimTypeId;
            DataRow[] drArr = OfflineDTable_VcubeMetaMember.Select(selectstr, "", DataViewRowState.CurrentRows);
            codes = new string[drArr.Length];
            descs = new string[drArr.Length];
            names = new string[drArr.Length];
            childOrds = new int[drArr.Length];
            parentMemIds = new int[drArr.Length];
            leafFlags = new bool[drArr.Length];
            ids = new int[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                codes[j] = null;
                if (colVals[2] != DBNull.Value)
                {
                    codes[j] = (string)colVals[2];
                }
                descs[j] = null;
                if (colVals[3] != DBNull.Value)
                {
                    descs[j] = (string)colVals[3];
                }
                // A null cell maps to -1 for ids and ordinals, null for strings and false for the
                // leaf flag.
                ids[j] = -1;
                if (colVals[4] != DBNull.Value)
                {
                    ids[j] = (int)colVals[4];
                }
                names[j] = null;
                if (colVals[5] != DBNull.Value)
                {
                    names[j] = (string)colVals[5];
                }
                childOrds[j] = -1;
                if (colVals[6] != DBNull.Value)
                {
                    childOrds[j] = (int)colVals[6];
                }
                parentMemIds[j] = -1;
                if (colVals[7] != DBNull.Value)
                {
                    parentMemIds[j] = (int)colVals[7];
                }
                leafFlags[j] = false;
                if (colVals[8] != DBNull.Value)
                {
                    leafFlags[j] = (bool)colVals[8];
                }
            }
        }

        private void getMetaDebitsSubTable(int vcid, int dimTypeId, out int[] debits)
        {
            debits = null;

            string selectstr = OfflineFieldName_MetaDebitsVcubeId + " = " + vcid + " AND " + OfflineFieldName_MetaDebitsDimTypeId + " = " + dimTypeId;
            DataRow[] drArr = OfflineDTable_MetaDebits.Select(selectstr, "", DataViewRowState.CurrentRows);
            debits = new int[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                debits[j] = -1;
                if (colVals[2] != DBNull.Value)
                {
                    debits[j] = (int)colVals[2];
                }
            }
        }

        private void getMetaStatAcctSubTable(int vcid, int dimTypeId, out int[] memIds)
        {
            memIds = null;

            string selectstr = OfflineFieldName_MetaStatAcctVcubeId + " = " + vcid + " AND " + OfflineFieldName_MetaStatAcctDimTypeId + " = " + dimTypeId;
            DataRow[] drArr = OfflineDTable_MetaStatAcct.Select(selectstr, "", DataViewRowState.CurrentRows);
            memIds = new int[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                memIds[j] = -1;
                if (colVals[2] != DBNull.Value)
                {
                    memIds[j] = (int)colVals[2];
                }
            }
        }

        private void getMetaUserReadSubTable(int vcid, int dimTypeId, out int[] memIds)
        {
            memIds = null;

            string selectstr = OfflineFieldName_MetaUserReadVcubeId + " = " + vcid + " AND " + OfflineFieldName_MetaUserReadDimTypeId + " = " + dimTypeId;
            DataRow[] drArr = OfflineDTable_MetaUserRead.Select(selectstr, "", DataViewRowState.CurrentRows);
            memIds = new int[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                memIds[j] = -1;
                if (colVals[2] != DBNull.Value)
                {
                    memIds[j] = (int)colVals[2];
                }
            }
        }

        // got to initialize stuff to it doesn't throw an exception later.
        private void initOfflineDimHierDetails(DimHierDetails odhd)
        {
            odhd.asof = 0;
            odhd.dfltMbrCode = null;
            odhd.dfltMbrDesc = null;
            odhd.dfltMbrId = -1;
            odhd.dfltMbrName = null;
            odhd.dimCode = null;
            odhd.dimDesc = null;
            odhd.dimId = -1;
            odhd.dimName = null;
            odhd.dimTypeCode = null;
            odhd.dimTypeDesc = null;
            odhd.dimTypeId = -1;
            odhd.dimTypeName = null;
            odhd.dimTypeRole = -1;
            odhd.hidden = false;
            odhd.hierCode = null;
            odhd.hierDesc = null;
            odhd.hierId = -1;
            odhd.hierName = null;
            odhd.debits = new Int32[0];
            odhd.mbrCodes = new string[0];
            odhd.mbrDescs = new string[0];
            odhd.mbrIds = new int[0];
            odhd.mbrNames = new string[0];
            odhd.childOrdinals = new int[0];
            odhd.parentMbrIds = new int[0];
            odhd.isLeaf = new bool[0];
            odhd.statAcctMbrIds = new int[0];
            odhd.userReadableMbrIds = new int[0];
            odhd.ordinal = 0;
        }

        private DimHierDetails getSingleMetaDataRecord(int vcid, int options, DataRow rec)
        {
            // Defaults are set first, so any part the options do not request comes back as an
            // empty array or -1, not null.
            DimHierDetails dhd = new DimHierDetails();

            object[] colVals = rec.ItemArray;
            initOfflineDimHierDetails(dhd);
            dhd.asof = (long)colVals[1];
            dhd.dimId = (int)colVals[8];
            dhd.dimTypeId = (int)colVals[12];
            dhd.hidden = (bool)colVals[15];
            dhd.hierId = (int)colVals[18];

            dhd.dfltMbrId = (int)colVals[4];
            dhd.dimTypeCode = (string)colVals[10];
            dhd.dimTypeDesc = colVals[11] as string;
            dhd.dimTypeName = (string)colVals[13];
            dhd.dimTypeRole = (int)colVals[14];

            // Labels and default-member text are filled in only when the label flag is set. Null
            // columns leave the default of null.
            if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels))
            {
                dhd.dimCode = colVals[6] as string;
                dhd.dimDesc = colVals[7] as string;
                dhd.dimName = colVals[9] as string;
                dhd.hierCode = colVals[16] as string;
                dhd.hierDesc = colVals[17] as string;
                dhd.hierName = colVals[19] as string;
                if (colVals[2] != DBNull.Value)
                {
                    dhd.dfltMbrCode = (string)colVals[2];
                }
                if (colVals[3] != DBNull.Value)
                {
                    dhd.dfltMbrDesc = (string)colVals[3];
                }
                if (colVals[5] != DBNull.Value)
                {
                    dhd.dfltMbrName = (string)colVals[5];
                }
            }

            if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_Debits))
            {
                int[] debits = null;
                getMetaDebitsSubTable(vcid, dhd.dimTypeId, out debits);
                dhd.debits = debits;
            }

            // The member sub-table is read once if any member-level flag is set. Only the
            // requested arrays are copied over.
            if (((CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberCodes)) ||
                    (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberNames)) ||
                    (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberDescs)) ||
                    (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberIds)) ||
                    (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberRelationships)) ||
                    (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_IsLeaf))))
            {
                string[] codes = null;
                string[] descs = null;
                int[] ids = null;
                string[] names = null;
                int[] childOrds = null;
                int[] parentMemIds = null;
                bool[] leafFlags = null;
                getMetaMemberSubTable(vcid, dhd.dimTypeId, out codes, out descs, out ids, out names, out childOrds, out parentMemIds, out leafFlags);
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberCodes))
                {
                    dhd.mbrCodes = codes;
                }
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberNames))
                {
                    dhd.mbrNames = names;
                }
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberDescs))
                {
                    dhd.mbrDescs = descs;
                }
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberIds))
                {
                    dhd.mbrIds = ids;
                }
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_MemberRelationships))
                {
                    dhd.childOrdinals = childOrds;
                    dhd.parentMbrIds = parentMemIds;
                }
                if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_IsLeaf))
                {
                    dhd.isLeaf = leafFlags;
                }
            }

            if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_StatisticalAccounts))
            {
                int[] memIds = null;
                getMetaStatAcctSubTable(vcid, dhd.dimTypeId, out memIds);
                dhd.statAcctMbrIds = memIds;
            }

            if (CommonUtils.optionSet(options, Constants.VCubeDetailRequestFlag_UserReadableMembers))
            {
                int[] memIds = null;
                getMetaUserReadSubTable(vcid, dhd.dimTypeId, out memIds);
                dhd.userReadableMbrIds = memIds;
            }

            return dhd;
        }

        public DimHierDetails[] getMetaData(int vcid, int options, Int32[] dimTypeIds)
        {
            DimHierDetails[] dhdArr = new DimHierDetails[0];
            // An empty dimTypeIds array returns every stored dimension type for the cube, in
            // Select order.
            if (dimTypeIds.Length == 0)
            {
                string selectstr = OfflineFieldName_MetaDataVcubeId + " = " + vcid;
                DataRow[] drArr = OfflineDTable_VcubeMetaData.Select(selectstr, "", DataViewRowState.CurrentRows);

                dhdArr = new DimHierDetails[drArr.Length];
                for (int i = 0; i < drArr.Length; i++)
                {
                    dhdArr[i] = getSingleMetaDataRecord(vcid, options, drArr[i]);
                }
            }
            else
            {
                // The results keep the order of the requested dimTypeIds.
                dhdArr = new DimHierDetails[dimTypeIds.Length];
                for (int l = 0; l < dimTypeIds.Length; l++)
                {
                    string selectstr = OfflineFieldName_MetaDataVcubeId + " = " + vcid + " AND " + OfflineFieldName_MetaDataDimTypeId + " = " + dimTypeIds[l];
                    DataRow[] drArr = OfflineDTable_VcubeMetaData.Select(selectstr, "", DataViewRowState.CurrentRows);

                    // Any count other than one throws, including no match at all.
                    if (drArr.Length != 1)
                    {
                        throw new System.Exception("Found more than one cube/dimtypeid metadata record in LDM. " + vcid + ", " + l + ", " + dimTypeIds[l]);
                    }
                    else
                    {
                        dhdArr[l] = getSingleMetaDataRecord(vcid, options, drArr[0]);
                    }
                }
            }
            return (dhdArr);
        }

        // write members
        public void saveWriteMembers(int vcid, int[] dimensions, int[] writeMembers)
        {
            // dimensions and writeMembers are parallel arrays, one row per index.
            if (dimensions.Length != writeMembers.Length)
            {
                throw new Exception("Could not save write default member information in LDM. " + dimensions.Length + ", " + writeMembers.Length);
            }
            for (int i = 0; i < dimensions.Length; i++)
            {
                int idx = 0;
                DataRow dr = OfflineDTable_WriteMember.NewRow();
                object[] values = new object[OfflineNumWriteMemberFields];
                values[idx++] = vcid;
                values[idx++] = dimensions[i];
                values[idx++] = writeMembers[i];
                dr.ItemArray = values;
                OfflineDTable_WriteMember.Rows.Add(dr);
            }
        }

        public int[] getWriteMembers(int vcid, int[] userProvidedDims)
        {
            int[] writeMembers = null;
            string selectstr = OfflineFieldName_WriteMemVcubeId + " = " + vcid;
            DataRow[] drArr = OfflineDTable_WriteMember.Select(selectstr, "", DataViewRowState.CurrentRows);
            // Returns null when the cube has no write members stored at all.
            if (drArr.Length > 0)
            {
                ArrayList arrl = new ArrayList();
                for (int i = 0; i < userProvidedDims.Length; i++)
                {
                    bool found = false;
                    // Only the first stored row for each requested dimension is used. The results
                    // keep the order of userProvidedDims.
                    for (int j = 0; j < drArr.Length && !found; j++)
                    {
                        DataRow dr = drArr[j];
                        object[] values = dr.ItemArray;
                        if ((int)values[1] == userProvidedDims[i])
                        {
                            found = true;
                            int writeMember = (int)values[2];
                            arrl.Add(writeMember);
                        }
                    }
                }
                // If any requested dimension has no stored write member, the method throws rather
                // than returning a shorter array.
                if (arrl.Count != userProvidedDims.Length)
                {
                    throw new Exception("Could not find all default write members for provided dimensions in LDM. " + arrl.Count + ", " + userProvidedDims.Length);
                }
                writeMembers = new int[arrl.Count];
                arrl.CopyTo(writeMembers);
            }
            return (writeMembers);
        }

        // time leaf members

        public void saveTimeLeafMembers(int vcid, int[] members)
        {
            foreach (int member in members)
            {
                DataRow dr = OfflineDTable_TimeLeafMember.NewRow();
                object[] values = new object[OfflineTimeLeafMemberFields];
                values[0] = vcid;
                values[1] = member;
                dr.ItemArray = values;
                OfflineDTable_TimeLeafMember.Rows.Add(dr);
            }
        }
        public int[] getTimeLeafMembers(int vcid)
        {
            // Returns null, not an empty array, when nothing is stored for the cube.
            int[] result = null;
            string selectstr = OfflineFieldName_TimeLeafVcubeId + " = " + vcid;
            DataRow[] drArr = OfflineDTable_TimeLeafMember.Select(selectstr, "", DataViewRowState.CurrentRows);
            if (drArr.Length > 0)
            {
                int i = 0;
                result = new int[drArr.Length];
                foreach (DataRow dr in drArr)
                {
                    object[] colVals = dr.ItemArray;
                    result[i] = (int)colVals[1];
                    i++;
                }
            }

            return (result);
        }

        // linked slicers

        public void saveLinkedSlicers(int vcid, LSDLinkedSlicerDTO[] lsDTO)
        {
        }

        public LSDLinkedSlicerDTO[] getLinkedSlicers(int vcid)
        {
            return new LSDLinkedSlicerDTO[0];
        }

        // properties

        public void saveHierarchyMemberProperties(int hierarchyId, int dimTypeId, long asOf, string code, string descr, int id, string name, string propType)
        {
            int idx = 0;
            DataRow dr = OfflineDTable_PropertyDetails.NewRow();
            object[] values = new object[OfflineTimeNumPropertyDetailsFields];
            values[idx++] = hierarchyId;
            values[idx++] = dimTypeId;
            values[idx++] = asOf;
            values[idx++] = code;
            values[idx++] = descr;
            values[idx++] = id;
            values[idx++] = name;
            values[idx++] = propType;
            dr.ItemArray = values;
            OfflineDTable_PropertyDetails.Rows.Add(dr);
        }

        public HierarchyMemberPropertyResponse getHierarchyMemberProperties(HierarchyMemberPropertyRequest in0)
        {
            HierarchyMemberPropertyResponse hMPR = null;
            string selectstr = OfflineFieldName_PropDetailsDimTypeId + " = " + in0.dimTypeId + " AND " + OfflineFieldName_PropDetailsHierId + " = " + in0.hierarchyId;
            DataRow[] drArr = OfflineDTable_PropertyDetails.Select(selectstr, "", DataViewRowState.CurrentRows);
            // When there is no match, the response still carries an empty properties array, never
            // null.
            if (drArr.Length > 0)
            {
                hMPR = new HierarchyMemberPropertyResponse();
                hMPR.properties = new PropertyDetails[drArr.Length];
                for (int i = 0; i < drArr.Length; i++)
                {
                    // Reading starts at column 3, skipping the hierarchy id, the dimension type id
                    // and asOf.
                    int idx = 3;
                    DataRow dr = drArr[i];
                    object[] colVals = dr.ItemArray;
                    PropertyDetails pd = new PropertyDetails();
                    pd.code = (string)colVals[idx++];
                    pd.description = (string)colVals[idx++];
                    pd.id = (int)colVals[idx++];
                    pd.name = (string)colVals[idx++];
                    // The property type is stored as the enum member name and is parsed back to
                    // its integer value. A name that is not in PropertyTypes throws.
                    pd.type = (int)Enum.Parse(typeof(Constants.PropertyTypes), (string)colVals[idx++]);
                    hMPR.properties[i] = pd;
                }
            }
            else
            {
                hMPR = new HierarchyMemberPropertyResponse();
                hMPR.properties = new PropertyDetails[0];
            }
            return (hMPR);
        }

        public void savePropertyIds(string[] codes, int[] ids)
        {
            for (int i = 0; i < codes.Length; i++)
            {
                int idx = 0;
                DataRow dr = OfflineDTable_PropertyIds.NewRow();
                object[] values = new object[OfflineNumPropertyIdFields];
                values[idx++] = codes[i];
                values[idx++] = ids[i];
                dr.ItemArray = values;
                OfflineDTable_PropertyIds.Rows.Add(dr);
            }
        }

        public int[] getPropertyIds(string[] getPropertyIdsRequest)
        {
            ArrayList arrl = new ArrayList();
            for (int i = 0; i < getPropertyIdsRequest.Length; i++)
            {
                string selectstr = OfflineFieldName_PropertyIdCode + " = '" + escapeFilterValue(getPropertyIdsRequest[i]) + "'";
                DataRow[] drArr = OfflineDTable_PropertyIds.Select(selectstr, "", DataViewRowState.CurrentRows);
                // Codes with no stored row are skipped, so the result can be shorter than the
                // request and no longer lines up with it position by position.
                if (drArr.Length == 1)
                {
                    object[] values = drArr[0].ItemArray;
                    arrl.Add((int)values[1]);
                }
            }
            int[] ids = new int[0];
            if (arrl.Count > 0)
            {
                ids = new int[arrl.Count];
                arrl.CopyTo(ids);
            }

            return (ids);
        }

        public void savePropertyValues_NEW(int dimTypeId, int hierId, int propId,
                                            long asOf, Int32[] indicies, Int32[] memIds, string[] propVals)
        {
            try
            {
                // The two arrays are compressed with different second arguments.
                // getPropertyValues_NEW decompresses each with uncompressStringToIntArray.
                string compressedindicies = CommonUtils.compressIntArrayToString(indicies, 0, false);
                string compressedmemIds = CommonUtils.compressIntArrayToString(memIds, 1, false);

                DataRow dr = OfflineDTable_NEWHierMemPropVal.NewRow();
                object[] values = new object[6];
                int idx = 0;
                values[idx++] = dimTypeId;
                values[idx++] = hierId;
                values[idx++] = propId;
                values[idx++] = asOf;
                values[idx++] = compressedindicies;
                values[idx++] = compressedmemIds;
                dr.ItemArray = values;
                OfflineDTable_NEWHierMemPropVal.Rows.Add(dr);
            }
            catch (System.Exception ex)
            {
                Global.DebugMessage("compression / uncompression failed on save property values with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
            }
        }

        public void savePropertyValues(int dimTypeId, int hierId, int propId,
                                        long asOf, Int32[] indicies, Int32[] memIds,
                                        string[] propVals)
        {
            for (int i = 0; i < propVals.Length; i++)
            {
                int idx = 0;
                DataRow dr = OfflineDTable_HierMemPropVal.NewRow();
                object[] values = new object[OfflineNumHierMemPropVal];
                values[idx++] = dimTypeId;
                values[idx++] = hierId;
                values[idx++] = propId;
                // Every row gets the same tuple id. getPropertyValues filters on this value.
                values[idx++] = OfflineHierMemPropValueTuple;
                values[idx++] = 0; // new version didn't break out the index array.
                values[idx++] = 0; // just using zeroes for that version
                values[idx++] = asOf;
                values[idx++] = propVals[i];
                dr.ItemArray = values;
                OfflineDTable_HierMemPropVal.Rows.Add(dr);
            }

            // The compressed index and member id arrays are stored separately, in the NEW table,
            // once per call.
            savePropertyValues_NEW(dimTypeId, hierId, propId, asOf, indicies, memIds, propVals);
        }

        private void displayPropertyValuesTemp(int dimTypeid, int hierarchyId, int propId,
                HierarchyMemberPropertyValueResponse thmpvr)
        {
            Global.DebugMessage("DimTypeId: " + dimTypeid + ", hierarchy id: " + hierarchyId + ", propId: " + propId,
                                Global.DebugMessageLevel.Info);
            Global.DebugMessage("indicies: " + thmpvr.indexes.Length + ", member ids: " + thmpvr.memberIds +
                                ", property values: " + thmpvr.propertyValues.Length, Global.DebugMessageLevel.Info);

            // This is diagnostic output only: the indexes, member ids and property values are
            // logged as comma-separated lists, each with a trailing comma.
            StringBuilder sb = new StringBuilder(thmpvr.indexes.Length * 2);
            for (int i = 0; i < thmpvr.indexes.Length; i++)
            {
                sb.Append(thmpvr.indexes[i]);
                sb.Append(",");
            }
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);

            sb = new StringBuilder(thmpvr.memberIds.Length * 2);
            for (int i = 0; i < thmpvr.memberIds.Length; i++)
            {
                sb.Append(thmpvr.memberIds[i]);
                sb.Append(",");
            }
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);

            const string comma = ",";
            sb = new StringBuilder(thmpvr.propertyValues.Length * 5 + thmpvr.propertyValues.Length);
            for (int i = 0; i < thmpvr.propertyValues.Length; i++)
            {
                sb.Append(thmpvr.propertyValues[i]);
                sb.Append(comma);
            }
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }

        public void getPropertyValues_NEW(int dimensionTypeId, int hierarchyId, int propId,
                                out int[] indicies, out int[] memberIds)
        {
            indicies = null;
            memberIds = null;
            string selectstr = OfflineFieldName_NEWHierMemPropDimTypeId + " = " + dimensionTypeId + " AND " +
                                OfflineFieldName_NEWHierMemPropHierId + " = " + hierarchyId + " AND " +
                                OfflineFieldName_NEWHierMemPropId + " = " + propId;
            DataRow[] drArr = OfflineDTable_NEWHierMemPropVal.Select(selectstr, "", DataViewRowState.CurrentRows);
            // At least one matching row must exist. With no match, indexing drArr[0] throws.
            object[] colVals = drArr[0].ItemArray;
            string compressedindicies = (string)(colVals[4]);
            string compressedmemIds = (string)(colVals[5]);
            // If decompression fails, the failure is only logged and both out arrays stay null.
            try
            {
                indicies = CommonUtils.uncompressStringToIntArray(compressedindicies);
                memberIds = CommonUtils.uncompressStringToIntArray(compressedmemIds);
            }
            catch (System.Exception ex)
            {
                Global.DebugMessage("compression / uncompression failed on get property values with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
            }
        }

        public HierarchyMemberPropertyValueResponse getPropertyValues(getHierarchyMemberPropertyValuesRequest
                getHierarchyMemberPropertyValuesRequest)
        {
            HierarchyMemberPropertyValueResponse retVal = new HierarchyMemberPropertyValueResponse();
            HierarchyMemberPropertyValueRequest hmpv = getHierarchyMemberPropertyValuesRequest.requestList[0];

            string selectstr = OfflineFieldName_HierMemPropDimTypeId + " = " + hmpv.dimTypeId + " AND " +
                            OfflineFieldName_HierMemPropHierId + " = " + hmpv.hierarchyId + " AND " +
                            OfflineFieldName_HierMemPropId + " = " + hmpv.propertyId;
            string selectstr2 = selectstr + " AND " + OfflineFieldName_HierMemPropTupleId + " = " + OfflineHierMemPropValueTuple;
            DataRow[] drArr = OfflineDTable_HierMemPropVal.Select(selectstr2, "", DataViewRowState.CurrentRows);

            retVal.propertyValues = new string[drArr.Length];
            for (int j = 0; j < drArr.Length; j++)
            {
                DataRow dr = drArr[j];
                object[] colVals = dr.ItemArray;
                retVal.propertyValues[j] = (string)colVals[7];
            }

            int[] newindicies = null;
            int[] newmemberids = null;
            getPropertyValues_NEW(hmpv.dimTypeId, hmpv.hierarchyId, hmpv.propertyId, out newindicies, out newmemberids);
            retVal.indexes = newindicies;
            retVal.memberIds = newmemberids;
            return (retVal);
        }

        // get member info

        public void saveMemberInfo(int propId, int dimId, int memId, string propValue)
        {
            int idx = 0;
            DataRow dr = OfflineDTable_MemberInfo.NewRow();
            object[] values = new object[OfflineNumMemberInfoFields];
            values[idx++] = propId;
            values[idx++] = dimId;
            values[idx++] = memId;
            values[idx++] = propValue;
            dr.ItemArray = values;
            OfflineDTable_MemberInfo.Rows.Add(dr);
        }

        public string getMemberInfo(int propId, int dimId, int memId)
        {
            string retVal = null;
            string selectstr = OfflineFieldName_MemberInfoPropId + " = " + propId + " AND " +
                            OfflineFieldName_MemberInfoDimId + " = " + dimId + " AND " +
                            OfflineFieldName_MemberInfoMemId + " = " + memId;
            DataRow[] drArr = OfflineDTable_MemberInfo.Select(selectstr, "", DataViewRowState.CurrentRows);
            if (drArr.Length == 1)
            {
                DataRow dr = drArr[0];
                object[] values = dr.ItemArray;
                retVal = (string)values[3];
            }
            return (retVal);
        }

        // scoped members
        public void saveScopedMembers(TargetHierarchyScopedMembersResponse thsmrp)
        {
            // An empty list, a null list or mismatched lists store nothing. memberIDs and writable
            // are parallel.
            if (thsmrp == null || thsmrp.memberIDs==null || thsmrp.writable==null ||
                thsmrp.memberIDs.Length==0 || thsmrp.writable.Length == 0 ||
                thsmrp.memberIDs.Length != thsmrp.writable.Length)
            {
                return;
            }

            for (int ctr = 0; ctr < thsmrp.memberIDs.Length; ctr++)
            {
                int memberid = thsmrp.memberIDs[ctr];
                bool writeable = thsmrp.writable[ctr];

                int idx = 0;
                DataRow dr = OfflineDTable_ScopedMember.NewRow();
                object[] values = new object[OfflineNumScopedMemberFields];
                values[idx++] = memberid;
                values[idx++] = writeable;
                dr.ItemArray = values;
                OfflineDTable_ScopedMember.Rows.Add(dr);
            }
        }

        public TargetHierarchyScopedMembersResponse getScopedMembers()
        {
            TargetHierarchyScopedMembersResponse thsmr = new TargetHierarchyScopedMembersResponse();
            string selectstr = "";
            DataRow[] drArr = OfflineDTable_ScopedMember.Select(selectstr, "", DataViewRowState.CurrentRows);
            // This guard makes the result empty arrays instead of failing when nothing is
            // returned.
            if (drArr == null)
            {
                drArr = new DataRow[0];
            }
            thsmr.memberIDs = new int[drArr.Length];
            thsmr.writable = new bool[drArr.Length];
            for (int i = 0; i < drArr.Length; i++)
            {
                DataRow dr = drArr[i];
                object[] colVals = dr.ItemArray;
                thsmr.memberIDs[i] = (int)colVals[0];
                thsmr.writable[i] = (bool)colVals[1];
            }
            return (thsmr);
        }

        // get crossing id meta data
        public void saveCrossingMetadataInfo(CubeCrossingIdsMetadataInfoBundle[] bundles)
        {
            if (bundles == null || bundles.Length == 0)
            {
                return;
            }

            for (int i = 0; i < bundles.Length; i++)
            {
                int cubeId = bundles[i].cubeId;
                // A cube with a null list is skipped, so it gets no row.
                if (bundles[i].crossingIdMetaDataL == null)
                {
                    continue;
                }

                int realRecs = 0;
                List<int> dimTypeIdList = new List<int>();
                foreach (CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle curBundle in
                            bundles[i].crossingIdMetaDataL)
                {
                    if (curBundle == null) continue;
                    // The dimension type ids come from the first non-null record. Every record's
                    // memberIds must follow that same order and have at least that length.
                    if (dimTypeIdList.Count == 0)
                    {
                        dimTypeIdList.AddRange(curBundle.dimTypeIds);
                    }
                    realRecs++;
                }

                int[] dimTypesIdArr = dimTypeIdList.ToArray();
                int numDims = dimTypesIdArr.Length;
                // There is one member id slot per dimension per record, laid out column-major.
                int[] memberIdArr = new int[numDims * realRecs];
                int[] mdArr = new int[realRecs];

                int j = 0;
                foreach (CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle curBundle in
                            bundles[i].crossingIdMetaDataL)
                {
                    if (curBundle == null) continue;
                    for (int k = 0; k < numDims; k++)
                    {
                        // This writes the same column-major layout that the reader decodes. With
                        // realRecs = 4 and numDims = 2, record j=1 puts its second member at 1 +
                        // 1*4 = 5. j only advances for non-null bundles, so the positions stay
                        // dense.
                        memberIdArr[j + k * realRecs] = curBundle.memberIds[k];
                    }
                    mdArr[j] = curBundle.metaData;
                    j++;
                }

                string compressedDimTypesIdArr = null;
                string compressedmemberIdArr = null;
                string compressedmdArr = null;
                // If compression fails, the row is still added with null strings in the columns
                // that failed.
                try
                {
                    compressedDimTypesIdArr = CommonUtils.compressIntArrayToString(dimTypesIdArr, 0, false);
                    compressedmemberIdArr = CommonUtils.compressIntArrayToString(memberIdArr, 1, false);
                    compressedmdArr = CommonUtils.compressIntArrayToString(mdArr, 0, false);
                }
                catch (System.Exception ex)
                {
                    Global.DebugMessage("compression / uncompression failed on save meta data with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
                }
                DataRow dr = OfflineDTable_NewCrossingMetadataInfo.NewRow();
                object[] values = new object[4];
                values[0] = cubeId;
                values[1] = compressedDimTypesIdArr;
                values[2] = compressedmemberIdArr;
                values[3] = compressedmdArr;
                dr.ItemArray = values;
                OfflineDTable_NewCrossingMetadataInfo.Rows.Add(dr);
            }
        }

        public CubeCrossingIdsMetadataInfoBundle[] getCrossingMetadataInfo()
        {
            DataRow[] drArr = OfflineDTable_NewCrossingMetadataInfo.Select();
            if (drArr == null) drArr = new DataRow[0];

            Dictionary<int, CubeCrossingIdsMetadataInfoBundle> b2cMap = new Dictionary<int, CubeCrossingIdsMetadataInfoBundle>();
            int i;
            for (i = 0; i < drArr.Length; i++)
            {
                object[] colVals = drArr[i].ItemArray;

                int cubeId = (int)colVals[0];
                string compressedDims = (string)colVals[1];
                string compressedMemIds = (string)colVals[2];
                string compressedMds = (string)colVals[3];

                int[] decompressedDims = null;
                int[] decompressedMemIds = null;
                int[] decompressedMds = null;
                // A row that fails to decompress is logged and skipped. Records added from it
                // before the failure stay in the result.
                try
                {
                    decompressedDims = CommonUtils.uncompressStringToIntArray(compressedDims);
                    decompressedMemIds = CommonUtils.uncompressStringToIntArray(compressedMemIds);
                    decompressedMds = CommonUtils.uncompressStringToIntArray(compressedMds);

                    for (int j = 0; j < decompressedMds.Length; j++)
                    {
                        // populate crossing id meta data bundle
                        // convert the data format from the one used in the file system to the one used in the network.
                        int[] memids = new int[decompressedDims.Length];
                        for (int k = 0; k < decompressedDims.Length; k++)
                        {
                            // This reverses the column-major layout written by
                            // saveCrossingMetadataInfo. The record count is taken from the
                            // metadata array length, so the member array must hold exactly dims ×
                            // records ids.
                            memids[k] = decompressedMemIds[j + k * decompressedMds.Length];
                        }

                        CubeCrossingIdsMetadataInfoBundle curCubeCrossingIdsMetadataInfoBundle;
                        // Rows for the same cube are merged into one bundle.
                        if (!b2cMap.TryGetValue(cubeId, out curCubeCrossingIdsMetadataInfoBundle))
                        {
                            curCubeCrossingIdsMetadataInfoBundle =
                                new CubeCrossingIdsMetadataInfoBundle(cubeId, new List<CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle>());
                            b2cMap.Add(cubeId, curCubeCrossingIdsMetadataInfoBundle);
                        }

                        CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle thisBundle =
                                new CubeCrossingIdsMetadataInfoBundle.CrossingIdsMetadataInfoBundle(
                                    decompressedDims, memids, decompressedMds[j]);
                        curCubeCrossingIdsMetadataInfoBundle.crossingIdMetaDataL.Add(thisBundle);
                    }
                }
                catch (System.Exception ex)
                {
                    Global.DebugMessage("compression / uncompression failed on get crossing meta data with\n" + ex.StackTrace, Global.DebugMessageLevel.Info);
                }
            }

            // The result array follows the dictionary's enumeration order, which is not guaranteed
            // to be sorted by cube id.
            CubeCrossingIdsMetadataInfoBundle[] result = new CubeCrossingIdsMetadataInfoBundle[b2cMap.Values.Count];
            b2cMap.Values.CopyTo(result, 0);
            return result;
        }

        public void saveRuleParticipatingDimensionTypeIds(int vcubeId, int formSetId, int bitMask, String filterMemberCombinations, string[] compressedDimTypeIds)
        {
            int idx = 0;
            foreach (string compressedDimTypeId in compressedDimTypeIds)
            {
                DataRow dr = OfflineDTable_VisibilityRuleDimTypeIdSets.NewRow();
                object[] values = new object[6];
                values[0] = vcubeId;
                values[1] = formSetId;
                values[2] = bitMask;
                values[3] = filterMemberCombinations;
                // idx records each string's position in the input array, so the reader can rebuild
                // the array in order.
                values[4] = idx;
                values[5] = compressedDimTypeId;
                dr.ItemArray = values;
                OfflineDTable_VisibilityRuleDimTypeIdSets.Rows.Add(dr);
                idx++;
            }
        }

        public string[] getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest
                              getRuleParticipationDimensionTypeIdsRequest)
        {
            string selectstr = OfflineFieldName_VisibilityRuleCubeInt + " = " + getRuleParticipationDimensionTypeIdsRequest.vcubeId + " AND " +
                               OfflineFieldName_VisibilityRuleFormSetId + " = " + getRuleParticipationDimensionTypeIdsRequest.formSetId + " AND " +
                               OfflineFieldName_VisibilityRuleMask + " = " + getRuleParticipationDimensionTypeIdsRequest.bitMask;
            // An empty or null filter combination adds no condition, so rows for every combination
            // match.
            if (!String.IsNullOrEmpty(getRuleParticipationDimensionTypeIdsRequest.filterMemberCombination))
            {
                selectstr = selectstr + " AND " + OfflineFieldName_VisibilityRuleFilterMemberCombo + " = '" + escapeFilterValue(getRuleParticipationDimensionTypeIdsRequest.filterMemberCombination) + "'";
            }
            DataRow[] drArr = OfflineDTable_VisibilityRuleDimTypeIdSets.Select(selectstr, "", DataViewRowState.CurrentRows);

            // When nothing matches, an empty array comes back, never null.
            if (drArr == null || drArr.Length == 0)
            {
                return new string[0];
            }

            String[] result = new string[drArr.Length];
            foreach (DataRow dataRow in drArr)
            {
                object[] colVals = dataRow.ItemArray;
                int idx = (int)colVals[4];
                string compressedDimTypeId = (string)colVals[5];
                // The stored group index puts each string back in the order it was saved, whatever
                // order Select returns. For example, rows saved with idx 0,1,2 fill result[0..2].
                result[idx] = compressedDimTypeId;
            }
            return result;
        }
    }
}
