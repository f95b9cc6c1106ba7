/*
 * Maps a five-level chain of fault-detail classes to SOAP-encoded XML type names and namespaces,
 * so the XML serializer can write and read them. None of the classes has members. Each class
 * derives from the one above it. Each base lists its descendants with SoapInclude, so a value
 * typed as the base can be written or read as any of its subclasses.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormDataManager {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;

    /// <summary>
    /// This is the root of the chain, and it names every descendant. SoapInclude on a base is how
    /// the serializer learns which derived types may appear in its place.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class GARRETRAFrameworkException {
    }

    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }

    [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class FinanceException : GARRETRASolutionsException {
    }

    [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class FinanceServerException : FinanceException {
    }

    /// <summary>
    /// This is the leaf of the chain, so it lists no includes. A new subclass below it would need a
    /// SoapInclude here and on every ancestor.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
    public class InvalidSecurityDTOException : FinanceServerException {
    }
}
