/*
 * Holds plain data classes whose public fields XmlSerializer reads and writes in SOAP-encoded
 * form. Each SoapType attribute fixes the XML type name and namespace the class maps to. Base
 * classes list their subclasses through SoapInclude, so a field declared with a base type, such as
 * baseEntityId or ID, can carry a derived instance written with an xsi:type naming it. There are
 * no methods, and field names become element names, so renaming a field changes the wire format.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormDataManager {
    /// <summary>
    /// This has the same XML type name as the SecurityDTO under FormTemplateManager but a different
    /// XML namespace, so the two are distinct SOAP types kept as separate classes.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("SecurityDTO", "java:com.garretra.solutions.security.dto")]
    public class SecurityDTO {
        
        public int adminReq;
        
        public string entityKey;
        
        public long lockId;
        
        public int[] roles;
        
        public string userName;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("SOAPLocator", "model.client.odcs.solutions.garretra.com")]
    public class SOAPLocator {
        
        public long asOfDate;
        
        public int[] localeIDs;
    }
}
namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormTemplateManager {
    /// <summary>
    /// Listing FinanceDTO, TemplateDTO and FormTemplateDTO lets the serializer resolve any of them
    /// where only BaseFinanceDTO is declared.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceDTO))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseFinanceDTO", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateDTO))]
    public abstract class BaseFinanceDTO {
        
        /// <summary>
        /// This field is declared as the abstract BaseEntityID, so the value is a subclass, for
        /// example a FormSetID, and the serializer records which one through xsi:type.
        /// </summary>
        public BaseEntityID baseEntityId;
        
        public string objectId;
        
        public int objectState;
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateDTO))]
    [System.Xml.Serialization.SoapTypeAttribute("FinanceDTO", "models.finance.solutions.garretra.com")]
    public abstract class FinanceDTO : BaseFinanceDTO {
        
        public string description;
        
        public string name;
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateDTO))]
    [System.Xml.Serialization.SoapTypeAttribute("TemplateDTO", "dto.core.models.finance.solutions.garretra.com")]
    public abstract class TemplateDTO : FinanceDTO {
        
        /// <summary>
        /// This field is typed as the abstract TemplateID, so the shown subclass that can fill it
        /// is FormTemplateID.
        /// </summary>
        public TemplateID ID;
        
        public string content;
        
        public string path;
        
        public string type;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormTemplateDTO", "dto.planning.models.finance.solutions.garretra.com")]
    public class FormTemplateDTO : TemplateDTO {
        
        public FormSetID formSetId;
        
        public string objectTypeName;
        
        /// <summary>
        /// This field uses MemberID from the hierarchy rooted at BaseEntityID1, not the
        /// BaseEntityID hierarchy that the other ID fields use.
        /// </summary>
        public MemberID targetMemberID;
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormSetID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "models.finance.solutions.garretra.com")]
    public abstract class BaseEntityID {
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormSetID", "planning.models.finance.solutions.garretra.com")]
    public class FormSetID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("SecurityDTO", "dto.security.solutions.garretra.com")]
    public class SecurityDTO {
        
        public int adminReq;
        
        public string entityKey;
        
        public long lockId;
        
        public int[] roles;
        
        public string userName;
    }
    
    /// <summary>
    /// This class maps to the XML type name BaseEntityID in another namespace than the abstract
    /// BaseEntityID. Unlike that class it is concrete and adds id and objectId beside untypedID.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MemberID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "model.client.odcs.solutions.garretra.com")]
    public class BaseEntityID1 {
        
        public int id;
        
        public string objectId;
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("MemberID", "model.client.odcs.solutions.garretra.com")]
    public class MemberID : BaseEntityID1 {
        
        public bool VC;
        
        public bool isVirtualChild;
        
        public bool wildcard;
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapTypeAttribute("TemplateID", "core.models.finance.solutions.garretra.com")]
    public abstract class TemplateID : BaseEntityID {
    }
    
    /// <summary>
    /// This class adds no fields, so only its xsi:type tells it apart from other BaseEntityID
    /// subclasses that carry just untypedID.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FormTemplateID", "planning.models.finance.solutions.garretra.com")]
    public class FormTemplateID : TemplateID {
    }
}
