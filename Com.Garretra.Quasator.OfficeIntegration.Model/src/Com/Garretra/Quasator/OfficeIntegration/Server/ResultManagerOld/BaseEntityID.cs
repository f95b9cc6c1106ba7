namespace Com.Garretra.Quasator.OfficeIntegration.Server.ResultManagerOld {
    
    
    /// <remarks/>
    [System.Xml.Serialization.SoapTypeAttribute(TypeName="BaseEntityID", Namespace="java:com.garretra.solutions.odcs.client.model")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MemberID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(VCubeID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(HierarchyID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FactSetID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(DimensionID))]
    public class BaseEntityID {
        
        /// <remarks/>
        public int id;
    }
}
