using System;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Global = Com.Garretra.Quasator.OfficeIntegration.Model.Global;

namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SliceResponse))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class CellMetadataResponse
    {
        private string compressedFlatIndicesField;
        private string compressedProtectionBitsField;
        private int heldFormCellCountField;
        private int heldFormSetCellCountField;
        private int hiddenCellCountField;
        private int protectedCellCountField;
        private int protectedFormLevelCountField;

        int[] _flatIndices;

        [System.Xml.Serialization.XmlIgnore]
            public int[] flatIndices
        {
            get
            {
                if (_flatIndices == null)
                {
                    _flatIndices =
                            CommonUtils.uncompressStringToIntArray(
                                compressedFlatIndices);
                }
                return _flatIndices;
            }
            set
            {
                _flatIndices = value;
            }
        }

        int[] _protectionBits;

        [System.Xml.Serialization.XmlIgnore]
            public int[] protectionBits
        {
            get
            {
                if (_protectionBits == null)
                {
                    _protectionBits =
                            CommonUtils.uncompressStringToIntArray(
                                compressedProtectionBits);
                }
                return _protectionBits;
            }
            set
            {
                _protectionBits = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedFlatIndices
        {
            get
            {
                return this.compressedFlatIndicesField;
            }
            set
            {
                this.compressedFlatIndicesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedProtectionBits
        {
            get
            {
                return this.compressedProtectionBitsField;
            }
            set
            {
                this.compressedProtectionBitsField = value;
            }
        }

        public int heldFormCellCount
        {
            get
            {
                return this.heldFormCellCountField;
            }
            set
            {
                this.heldFormCellCountField = value;
            }
        }

        public int heldFormSetCellCount
        {
            get
            {
                return this.heldFormSetCellCountField;
            }
            set
            {
                this.heldFormSetCellCountField = value;
            }
        }

        public int hiddenCellCount
        {
            get
            {
                return this.hiddenCellCountField;
            }
            set
            {
                this.hiddenCellCountField = value;
            }
        }

        public int protectedCellCount
        {
            get
            {
                return this.protectedCellCountField;
            }
            set
            {
                this.protectedCellCountField = value;
            }
        }

        public int protectedFormLevelCount
        {
            get
            {
                return this.protectedFormLevelCountField;
            }
            set
            {
                this.protectedFormLevelCountField = value;
            }
        }
    }
}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    public class MetadataObjectIdsRequest
    {
        public FilterRequest filter;
        public SortRequest sort;
        public OutputRequest output;
        public ScopeRequest scope;
    }

    public class FilterRequestRootOperationConstants
    {
        public static int FilterReqRootOperation_AND = 0;
        public static int FilterReqRootOperation_OR = 1;
    }

    public class FilterRequest
    {
        public int rootOperation;
        public FilterGroup[] filterGroups;
        public Filter[] filters;
    }

    public abstract class FilterBase
    {
        public int parentIndex;
    }

    public class FilterGroup : FilterBase
    {
        public int operation;
    }

    public class FilterKeyConstants
    {
        public static String FilterKey_Code = "CODE";
    }

    public class Filter : FilterBase
    {
        public String key;
        public String value;
        public String[] properties;
    }

    public class SortRequest
    {
        public Sort[] sorts;
    }

    public class Sort
    {
        public String key;
        public String[] properties;
    }

    public class OutputRequest
    {
        public int startIndex;
        public int endIndex;
        public int tolerance;
        public Boolean countOnly;
    }

    public abstract class ScopeRequest
    {
        public int[] objectIds;
    }

    public class HierarchyMemberScopeRequest : ScopeRequest
    {
        public long asof;
        public int dimTypeId;
        public int hierarchyId;
    }

    public class MetadataObjectIdsResponse
    {
        public long count;
        public int[] objectIds;
    }

    public class MemberRelationsRequestOptionsConstants
    {
        public static int MRReqOptions_ParentChain = 1 << 0;
        public static int MRReqOptions_Siblings = 1 << 1;
        public static int MRReqOptions_Descendents = 1 << 2;
        public static int MRReqOptions_LeafDescendents = 1 << 3;
        public static int MRReqOptions_AncestorCaterpillar = 1 << 4;

    }
}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class MemberRelationsResponse
    {
        private int ancestorCaterpillarCountField;
        private int ancestorCountField;
        private string compressedAncestorCaterpillarIdsField;
        private string compressedAncestorIdsField;
        private string compressedDescendentIdsField;
        private string compressedLeafDescendentIdsField;
        private string compressedSiblingIdsField;
        private int descendentCountField;
        private int leafDescendentCountField;
        private int siblingCountField;

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedAncestorCaterpillarIds
        {
            get
            {
                return this.compressedAncestorCaterpillarIdsField;
            }
            set
            {
                this.compressedAncestorCaterpillarIdsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedAncestorIds
        {
            get
            {
                return this.compressedAncestorIdsField;
            }
            set
            {
                this.compressedAncestorIdsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDescendentIds
        {
            get
            {
                return this.compressedDescendentIdsField;
            }
            set
            {
                this.compressedDescendentIdsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafDescendentIds
        {
            get
            {
                return this.compressedLeafDescendentIdsField;
            }
            set
            {
                this.compressedLeafDescendentIdsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedSiblingIds
        {
            get
            {
                return this.compressedSiblingIdsField;
            }
            set
            {
                this.compressedSiblingIdsField = value;
            }
        }

        public int ancestorCaterpillarCount
        {
            get
            {
                return this.ancestorCaterpillarCountField;
            }
            set
            {
                this.ancestorCaterpillarCountField = value;
            }
        }

        public int ancestorCount
        {
            get
            {
                return this.ancestorCountField;
            }
            set
            {
                this.ancestorCountField = value;
            }
        }

        public int descendentCount
        {
            get
            {
                return this.descendentCountField;
            }
            set
            {
                this.descendentCountField = value;
            }
        }

        public int leafDescendentCount
        {
            get
            {
                return this.leafDescendentCountField;
            }
            set
            {
                this.leafDescendentCountField = value;
            }
        }

        public int siblingCount
        {
            get
            {
                return this.siblingCountField;
            }
            set
            {
                this.siblingCountField = value;
            }
        }

        int[] _ancestorIds;

        [System.Xml.Serialization.XmlIgnore]
        public int[] ancestorIds
        {
            get
            {
                if (_ancestorIds == null)
                {
                    _ancestorIds =
                            CommonUtils.uncompressStringToIntArray(
                                compressedAncestorIds);
                }
                return _ancestorIds;
            }
        }

        int[] _siblingIds;

        [System.Xml.Serialization.XmlIgnore]
        public int[] siblingIds
        {
            get
            {
                if (_siblingIds == null)
                {
                    _siblingIds =
                            CommonUtils.uncompressStringToIntArray(
                                compressedSiblingIds);
                }
                return _siblingIds;
            }
        }

        int[] _descendentIds;

        [System.Xml.Serialization.XmlIgnore]
        public int[] descendentIds
        {
            get
            {
                if (_descendentIds == null)
                {
                    _descendentIds =
                            CommonUtils.uncompressStringToIntArray(
                                compressedDescendentIds);
                }
                return _descendentIds;
            }
        }

        int[] _leafDescendentIds;

        [System.Xml.Serialization.XmlIgnore]
        public int[] leafDescendentIds
        {
            get
            {
                if (_leafDescendentIds == null)
                {
                    _leafDescendentIds =
                            CommonUtils.uncompressStringToIntArray(
                                compressedLeafDescendentIds);
                }
                return _leafDescendentIds;
            }
        }

        int[] _ancestorCaterpillarIds;

        [System.Xml.Serialization.XmlIgnore]
        public int[] ancestorCaterpillarIds
        {
            get
            {
                if (_ancestorCaterpillarIds == null)
                {
                    _ancestorCaterpillarIds =
                            CommonUtils.uncompressStringToIntArray(
                                compressedAncestorCaterpillarIds);
                }
                return _ancestorCaterpillarIds;
            }
        }
    }

}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class AxisDescriptor
    {
        private string[] compressedMemberIdsField;
        private int[] dimTypeIdsField;

        [System.Xml.Serialization.XmlElementAttribute("compressedMemberIds")]
        public string[] compressedMemberIds
        {
            get
            {
                return this.compressedMemberIdsField;
            }
            set
            {
                this.compressedMemberIdsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("dimTypeIds")]
        public int[] dimTypeIds
        {
            get
            {
                return this.dimTypeIdsField;
            }
            set
            {
                this.dimTypeIdsField = value;
            }
        }

        int _numTuples;
        string[] _axisNumTuplesBasedOn;

        [System.Xml.Serialization.XmlIgnore]
        public int numTuples
        {
            get
            {
                if (_axisNumTuplesBasedOn != compressedMemberIds)
                {
                    _axisNumTuplesBasedOn = compressedMemberIds;
                    if (_axisNumTuplesBasedOn == null
                            || _axisNumTuplesBasedOn.Length == 0)
                    {
                        _numTuples = 0;
                    }
                    else
                    {
                        _numTuples =
                            CommonUtils.uncompressStringToIntArray(
                                _axisNumTuplesBasedOn[0]).Length;
                    }
                }
                return _numTuples;
            }
        }
    }
}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    public class FindMemberIdsSearchConstants
    {
        public static int
            FindMemberIdsSearch_Code = ( 1 << 0 );

        public static int
            FindMemberIdsSearch_Name = ( 1 << 1 );

        public static int
            FindMemberIdsSearch_Description = ( 1 << 2 );
    }
}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS
{
    public class BaseEntityDTO
    {
        public int ID;

        string _code, _description, _name;

        public string code
        {
            get
            {
                return getCode();
            }
            set
            {
                _code = value;
            }
        }

        public string description
        {
            get
            {
                return getDescription();
            }
            set
            {
                _description = value;
            }
        }

        public string name
        {
            get
            {
                return getName();
            }
            set
            {
                _name = value;
            }
        }

        protected virtual string getCode()
        {
            return _code;
        }

        protected virtual string getDescription()
        {
            return _description;
        }

        protected virtual string getName()
        {
            return _name;
        }
    }

    public class DimensionDTO : BaseEntityDTO
    {
        public static DimensionDTO convert(DimHierDetails dhd)
        {
            if (dhd == null)
            {
                return null;
            }
            else
            {
                DimensionDTO dDTO = new DimensionDTO();
                dDTO.code = dhd.dimCode;
                dDTO.description = dhd.dimDesc;
                dDTO.ID = dhd.dimId;
                dDTO.name = dhd.dimName;

                return dDTO;
            }
        }
    }

    public class HierarchyDTO : BaseEntityDTO
    {

    }

    public class MemberDTO : BaseEntityDTO
    {
        MetadataFetcher _metadataFetcher = null;

        public bool hasCode
        {
            get
            {
                if (base.getCode() == null)
                {
                    if (_metadataFetcher == null)
                    {
                        Global.DebugMessage(
                                "MemberDTO hasCode is FALSE and no "
                                + "MetadataFetcher to get it!!!!!!!",
                                Global.DebugMessageLevel.Warn);
                    }
                    return false;
                }
                return true;
            }
        }

        public bool hasName
        {
            get
            {
                if (base.getName() == null)
                {
                    if (_metadataFetcher == null)
                    {
                        Global.DebugMessage(
                                "MemberDTO hasName is FALSE and no "
                                + "MetadataFetcher to get it!!!!!!!",
                                Global.DebugMessageLevel.Warn);
                    }
                    return false;
                }
                return true;
            }
        }

        public bool hasDescription
        {
            get
            {
                if (base.getDescription() == null)
                {
                    if (_metadataFetcher == null)
                    {
                        Global.DebugMessage(
                                "MemberDTO hasDescription is FALSE and no "
                                + "MetadataFetcher to get it!!!!!!!",
                                Global.DebugMessageLevel.Warn);
                    }
                    return false;
                }
                return true;
            }
        }

        protected override string getCode()
        {
            String s = base.getCode();
            if (_metadataFetcher != null && s == null)
            {
                if (Member.isVirtual(ID))
                {
                    s = _metadataFetcher.getMemberCode(Member.getVCParentID(
                                    ID)) + Constants.VirtualChild_Suffix;
                }
                else
                {
                    s = _metadataFetcher.getMemberCode(ID);
                }
                code = s;
            }
            return s;
        }

        protected override string getName()
        {
            String s = base.getName();
            if (_metadataFetcher != null && s == null)
            {
                if (Member.isVirtual(ID))
                {
                    s = _metadataFetcher.getMemberName(Member.getVCParentID(ID));
                }
                else
                {
                    s = _metadataFetcher.getMemberName(ID);
                }
                name = s;
            }
            return s;
        }

        protected override string getDescription()
        {
            String s = base.getDescription();
            if (_metadataFetcher != null && s == null)
            {
                if (Member.isVirtual(ID))
                {
                    s = _metadataFetcher.getMemberDescription(Member.getVCParentID(ID));
                }
                else
                {
                    s = _metadataFetcher.getMemberDescription(ID);
                }
                description = s;
            }
            return s;
        }

        public void setMetadataFetcher(MetadataFetcher metadataFetcher)
        {
            _metadataFetcher = metadataFetcher;
        }

        public static MemberDTO[] convert(DimHierDetails dhd)
        {
            if (dhd == null)
            {
                return null;
            }
            else if (dhd.mbrIds == null || dhd.mbrIds.Length == 0)
            {
                return null;
            }
            else if (dhd.mbrCodes == null || dhd.mbrCodes.Length == 0)
            {
                return null;
            }
            else if (dhd.mbrNames == null || dhd.mbrNames.Length == 0)
            {
                return null;
            }
            else if (dhd.mbrDescs == null || dhd.mbrDescs.Length == 0)
            {
                return null;
            }
            else
            {
                MemberDTO[] memArr = new MemberDTO[dhd.mbrIds.Length];
                for (int i = 0; i < dhd.mbrIds.Length; i++)
                {
                    memArr[i] = new MemberDTO();
                    memArr[i].code = dhd.mbrCodes[i];
                    memArr[i].description = dhd.mbrDescs[i];
                    memArr[i].ID = dhd.mbrIds[i];
                    memArr[i].name = dhd.mbrNames[i];
                }
                return memArr;
            }
        }
    }

    public class VCubeDTO : BaseEntityDTO
    {

    }

    public class ChildParentDTO
    {
        public int childMemberID;
        public int childNumber;
        public int parentMemberID;
        public Boolean leafNode;

        public static ChildParentDTO[] convert(DimHierDetails dhd)
        {
            if (dhd == null)
            {
                return null;
            }
            else if (dhd.mbrIds == null || dhd.mbrIds.Length == 0)
            {
                return null;
            }
            else if (dhd.parentMbrIds == null || dhd.parentMbrIds.Length == 0)
            {
                return null;
            }
            else if (dhd.childOrdinals == null || dhd.childOrdinals.Length == 0)
            {
                return null;
            }
            else if (dhd.isLeaf == null || dhd.isLeaf.Length == 0)
            {
                return null;
            }
            else
            {
                int itemsWithValidParentMbrId = 0;
                for (int i = 0; i < dhd.mbrIds.Length; i++)
                {
                    if (dhd.parentMbrIds[i] != -1)
                    {
                        itemsWithValidParentMbrId++;
                    }
                }

                if (itemsWithValidParentMbrId <= 0)
                {
                    return null;
                }

                ChildParentDTO[] cpdArr = new ChildParentDTO[itemsWithValidParentMbrId];
                int child = 0;
                for (int i = 0; i < dhd.mbrIds.Length; i++)
                {
                    if (dhd.parentMbrIds[i] != -1)
                    {
                        cpdArr[child] = new ChildParentDTO();
                        cpdArr[child].childMemberID = dhd.mbrIds[i];
                        cpdArr[child].childNumber = dhd.childOrdinals[i];
                        cpdArr[child].parentMemberID = dhd.parentMbrIds[i];
                        cpdArr[child].leafNode = dhd.isLeaf[i];
                        child++;
                    }
                }
                return cpdArr;
            }
        }
    }

    public class SOAPLocator
    {
        public long asOfDate;
        public int[] localeIDs;
    }

    public class VCubeComponentDTOHolder
    {
        public DimensionDTO[] dimensionDTOs;
        public HierarchyDTO[] hierarchyDTOs;
        public int[] dimensionTypes;
        public int[] dimensionTypeRoles;
        public String[] dimensionTypeCodes;
        public String[] dimensionTypeNames;
        public String[] dimensionTypeDescriptions;
        public long[] pinnedDateTimes;

        public static VCubeComponentDTOHolder convert(DimHierDetails[] dhds)
        {
            if (dhds == null || dhds.Length == 0)
            {
                return null;
            }
            else
            {
                int unhiddenDimHier = 0;
                for (int i = 0; i < dhds.Length; i++)
                {
                    if (!dhds[i].hidden)
                    {
                        unhiddenDimHier++;
                    }
                }

                if (unhiddenDimHier <= 0)
                {
                    return null;
                }

                VCubeComponentDTOHolder vcHolder =
                        new VCubeComponentDTOHolder();

                vcHolder.dimensionDTOs = new DimensionDTO[unhiddenDimHier];
                vcHolder.hierarchyDTOs = new HierarchyDTO[unhiddenDimHier];
                vcHolder.dimensionTypes = new int[unhiddenDimHier];
                vcHolder.dimensionTypeRoles = new int[unhiddenDimHier];
                vcHolder.pinnedDateTimes = new long[unhiddenDimHier];
                vcHolder.dimensionTypeCodes = new string[unhiddenDimHier];
                vcHolder.dimensionTypeNames = new string[unhiddenDimHier];
                vcHolder.dimensionTypeDescriptions = new string[unhiddenDimHier];

                int unhidden = 0;
                for (int i = 0; i < dhds.Length; i++)
                {
                    DimHierDetails dhd = dhds[i];
                    if (!dhd.hidden)
                    {
                        vcHolder.dimensionDTOs[unhidden] = new DimensionDTO();
                        vcHolder.dimensionDTOs[unhidden].code = dhd.dimCode;
                        vcHolder.dimensionDTOs[unhidden].description = dhd.dimDesc;
                        vcHolder.dimensionDTOs[unhidden].ID = dhd.dimId;
                        vcHolder.dimensionDTOs[unhidden].name = dhd.dimName;

                        vcHolder.hierarchyDTOs[unhidden] = new HierarchyDTO();
                        vcHolder.hierarchyDTOs[unhidden].code = dhd.hierCode;
                        vcHolder.hierarchyDTOs[unhidden].description = dhd.hierDesc;
                        vcHolder.hierarchyDTOs[unhidden].ID = dhd.hierId;
                        vcHolder.hierarchyDTOs[unhidden].name = dhd.hierName;

                        vcHolder.dimensionTypes[unhidden] = dhd.dimTypeId;
                        vcHolder.dimensionTypeRoles[unhidden] = dhd.dimTypeRole;
                        vcHolder.pinnedDateTimes[unhidden] = dhd.asof;
                        vcHolder.dimensionTypeCodes[unhidden] = dhd.dimTypeCode;
                        vcHolder.dimensionTypeNames[unhidden] = dhd.dimTypeName;
                        vcHolder.dimensionTypeDescriptions[unhidden] = dhd.dimTypeDesc;

                        unhidden++;
                    }
                }

                return vcHolder;
            }
        }
    }

    public class HierarchyInfo
    {
        public int[] debits;
        public int[] mbrIds;
        public int[] statAcctMbrIds;
        public int[] ignoreBalanceTypeMemIds;

        public static HierarchyInfo convert(
                DimHierDetails dhd)
        {
            if (dhd == null)
            {
                return null;
            }
            else if (dhd.mbrIds == null || dhd.mbrIds.Length == 0)
            {
                return null;
            }
            else
            {
                HierarchyInfo hierInfo = new HierarchyInfo();
                hierInfo.debits = dhd.debits;
                hierInfo.mbrIds = dhd.mbrIds;
                hierInfo.statAcctMbrIds = dhd.statAcctMbrIds;
                hierInfo.ignoreBalanceTypeMemIds = dhd.ignoreBalanceTypeMemIds;
                return hierInfo;
            }
        }
    }

    public class ODCSWrapper
    {
        public static Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis[] toFMExcelServiceSingleDimAxis(SingleDimAxis[] isdaa)
        {
            Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis[] response_osdaa = null;
            if (isdaa != null)
            {
                response_osdaa = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis[isdaa.Length];
                for (int i = 0; i < isdaa.Length; i++)
                {
                    SingleDimAxis isda = isdaa[i];
                    Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis osda = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis();
                    osda.dimensionID = isda.dimensionID;
                    int[] excludedIDs = CommonUtils.uncompressStringToIntArray(isda.compressedExcludedMemberIDs);
                    osda.compressedExcludedMemberIDs = CommonUtils.compressIntArrayToString(excludedIDs, 1, false);
                    int[] includedIDs = CommonUtils.uncompressStringToIntArray(isda.compressedMemberIDs);
                    osda.compressedMemberIDs = CommonUtils.compressIntArrayToString(includedIDs, 1, false);
                    osda.hierarchyID = isda.hierarchyID;
                    response_osdaa[i] = osda;
                }
            }
            return response_osdaa;
        }

        public static SingleDimAxis[] toServerODCSSingleDimAxis(Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis[] isdaa)
        {
            SingleDimAxis[] response_osdaa = null;
            if (isdaa != null)
            {
                response_osdaa = new SingleDimAxis[isdaa.Length];
                for (int i = 0; i < isdaa.Length; i++)
                {
                    Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.SingleDimAxis isda = isdaa[i];
                    SingleDimAxis osda = new SingleDimAxis();
                    osda.dimensionID = isda.dimensionID;
                    int[] excludedIDs = CommonUtils.uncompressStringToIntArray(isda.compressedExcludedMemberIDs);
                    osda.compressedExcludedMemberIDs = CommonUtils.compressIntArrayToString(excludedIDs, 1, false);
                    int[] includedIDs = CommonUtils.uncompressStringToIntArray(isda.compressedMemberIDs);
                    osda.compressedMemberIDs = CommonUtils.compressIntArrayToString(includedIDs, 1, false);
                    osda.hierarchyID = isda.hierarchyID;
                    response_osdaa[i] = osda;
                }
            }
            return response_osdaa;
        }

        public static Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellProtectionRuleDTO toFMExcelServiceCellProtectionRuleDTO(CellProtectionRuleDTO odcsCPRDTO)
        {
            if (odcsCPRDTO == null)
            {
                return null;
            }
            else
            {
                Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellProtectionRuleDTO cprDTO = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellProtectionRuleDTO();
                cprDTO.id = odcsCPRDTO.id;
                cprDTO.level = odcsCPRDTO.level;
                cprDTO.order = odcsCPRDTO.order;
                cprDTO.protectType = odcsCPRDTO.protectType;
                cprDTO.ruleType = odcsCPRDTO.ruleType;
                cprDTO.targetObjectId = odcsCPRDTO.targetObjectId;
                cprDTO.vcubeId = odcsCPRDTO.vcubeId;
                if (odcsCPRDTO.dimTypeMemberSelectors == null)
                {
                    cprDTO.dimTypeMemberSelectors = null;
                }
                else
                {
                    cprDTO.dimTypeMemberSelectors = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DimTypeMemberSelectorDTO[odcsCPRDTO.dimTypeMemberSelectors.Length];
                    for (int i = 0; i < odcsCPRDTO.dimTypeMemberSelectors.Length; i++)
                    {
                        DimTypeMemberSelectorDTO odcsDTMSDTO = odcsCPRDTO.dimTypeMemberSelectors[i];
                        Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DimTypeMemberSelectorDTO resultDTMSDTO = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.DimTypeMemberSelectorDTO();
                        resultDTMSDTO.cellProtectionRuleId = odcsDTMSDTO.cellProtectionRuleId;
                        resultDTMSDTO.dimensionTypeId = odcsDTMSDTO.dimensionTypeId;
                        resultDTMSDTO.id = odcsDTMSDTO.id;
                        if (odcsDTMSDTO.memberIds == null)
                        {
                            resultDTMSDTO.memberIds = null;
                        }
                        else
                        {
                            resultDTMSDTO.memberIds = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.MemberID[odcsDTMSDTO.memberIds.Length];
                            for (int j = 0; j < odcsDTMSDTO.memberIds.Length; j++)
                            {
                                MemberID odcsMID = odcsDTMSDTO.memberIds[j];
                                Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.MemberID resultMID = new Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.MemberID();
                                resultMID.id = odcsMID.id;
                                resultMID.virtualChild = odcsMID.virtualChild;
                                resultMID.wildcard = odcsMID.wildcard;
                                resultDTMSDTO.memberIds[j] = resultMID;
                            }
                        }
                        resultDTMSDTO.memberSelectionRule = odcsDTMSDTO.memberSelectionRule;
                        resultDTMSDTO.selector = odcsDTMSDTO.selector;
                        cprDTO.dimTypeMemberSelectors[i] = resultDTMSDTO;
                    }
                }
                return cprDTO;
            }
        }
    }
}
