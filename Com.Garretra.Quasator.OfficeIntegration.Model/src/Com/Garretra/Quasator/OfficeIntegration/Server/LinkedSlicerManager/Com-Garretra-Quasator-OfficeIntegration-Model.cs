/*
 * Plain data classes that SOAP-encoded XML serialization maps to named XML types across several
 * namespaces; they hold public fields only and have no behavior. Two separate identifier
 * hierarchies exist: the abstract BaseEntityID1 with its subclasses, and the concrete BaseEntityID
 * with DimensionID, VCubeID and MemberID. LinkedSlicerDTO extends FinanceDTO, which extends
 * BaseFinanceDTO, and it holds identifiers from both hierarchies next to plain int fields.
 * LinkedDimensionsDTO and SecurityDTO stand alone, with no base class.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.LinkedSlicerManager {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SoapInclude names the derived types the serializer may meet through a BaseFinanceDTO
    /// reference; a subclass missing from these lists cannot be written through such a reference
    /// and makes XmlSerializer throw InvalidOperationException.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceDTO))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseFinanceDTO", "models.finance.solutions.garretra.com")]
    public abstract class BaseFinanceDTO {
        
        /// <summary>
        /// Declared as the abstract BaseEntityID1, so the object assigned here must be one of the
        /// subclasses listed on that class.
        /// </summary>
        public BaseEntityID1 baseEntityId;
        
        public string objectId;
        
        public int objectState;
    }
    
    /// <summary>
    /// Same XML type name as BaseEntityID further down, but in a different namespace, which keeps
    /// the two hierarchies apart in the XML.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormSetID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerID))]
    public abstract class BaseEntityID1 {
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("MeasureID", "core.models.finance.solutions.garretra.com")]
    public class MeasureID : BaseEntityID1 {
    }
    
    /// <summary>
    /// TemplateID is abstract, so FormTemplateID is the only concrete form it takes; FormTemplateID
    /// is also listed directly on BaseEntityID1.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapTypeAttribute("TemplateID", "core.models.finance.solutions.garretra.com")]
    public abstract class TemplateID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormTemplateID", "planning.models.finance.solutions.garretra.com")]
    public class FormTemplateID : TemplateID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("ResultID", "cycle.models.finance.solutions.garretra.com")]
    public class ResultID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormID", "planning.models.finance.solutions.garretra.com")]
    public class FormID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormSetID", "planning.models.finance.solutions.garretra.com")]
    public class FormSetID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerID", "slicer.models.finance.solutions.garretra.com")]
    public class LinkedSlicerID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerDTO))]
    [System.Xml.Serialization.SoapTypeAttribute("FinanceDTO", "models.finance.solutions.garretra.com")]
    public abstract class FinanceDTO : BaseFinanceDTO {
        
        public string description;
        
        public string name;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerDTO", "dto.slicer.models.finance.solutions.garretra.com")]
    public class LinkedSlicerDTO : FinanceDTO {
        
        /// <summary>
        /// A typed identifier alongside the inherited baseEntityId and the int untypedId; nothing
        /// in these classes keeps them in step.
        /// </summary>
        public LinkedSlicerID id;
        
        /// <summary>
        /// The include flags are ints here but strings in LinkedDimensionsDTO, so values copied
        /// between the two need converting.
        /// </summary>
        public int includeLeaves;
        
        public int includeMember;
        
        public int includeRollups;
        
        public string objectTypeName;
        
        public int setId;
        
        /// <summary>
        /// These dimension and member identifiers come from the BaseEntityID hierarchy, not
        /// BaseEntityID1, so they serialize under the other namespace.
        /// </summary>
        public DimensionID sourceDimensionId;
        
        public MemberID sourceMemberId;
        
        public DimensionID targetDimensionId;
        
        public MemberID targetMemberId;
        
        public int untypedId;
        
        public int untypedSourceDimensionId;
        
        public int untypedSourceMemberId;
        
        public int untypedTargetDimensionId;
        
        public int untypedTargetMemberId;
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(VCubeID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(DimensionID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "model.client.odcs.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MemberID))]
    public class BaseEntityID {
        
        public int id;
        
        public string objectId;
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("DimensionID", "model.client.odcs.solutions.garretra.com")]
    public class DimensionID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("VCubeID", "model.client.odcs.solutions.garretra.com")]
    public class VCubeID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("MemberID", "model.client.odcs.solutions.garretra.com")]
    public class MemberID : BaseEntityID {
        
        public bool VC;
        
        public bool isVirtualChild;
        
        public bool wildcard;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("LinkedDimensionsDTO", "dto.slicer.models.finance.solutions.garretra.com")]
    public class LinkedDimensionsDTO {
        
        public string includeLeaves;
        
        public string includeMember;
        
        public string includeRollups;
        
        public int[] setIds;
        
        public int[] sourceDimensionIds;
        
        public int[] sourceMemberIds;
        
        public int[] targetDimensionIds;
        
        public int[] targetMemberIds;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("SecurityDTO", "dto.security.solutions.garretra.com")]
    public class SecurityDTO {
        
        public int adminReq;
        
        public string entityKey;
        
        public long lockId;
        
        public int[] roles;
        
        public string userName;
    }
}
