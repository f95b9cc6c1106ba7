namespace Com.Garretra.Quasator.OfficeIntegration.Server.ResultManagerOld {
    
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.SoapTypeAttribute(TypeName="VCubeID", Namespace="java:com.garretra.solutions.odcs.client.model")]
    public class VCubeID : BaseEntityID {
    }
}
