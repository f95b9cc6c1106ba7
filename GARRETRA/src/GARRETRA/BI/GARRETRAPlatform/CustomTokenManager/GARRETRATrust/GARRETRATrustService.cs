/*
 * Defines the serializable request and response shapes and the proxy that carries them between
 * client and token service; the request holds only a RequestType string, while the response keeps
 * every child element unparsed for the caller to read.
 */
namespace GARRETRA.BI.GARRETRAPlatform.CustomTokenManager.GARRETRATrust {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the security token service (WS-Trust 2005/02): RequestSecurityToken sends a
    /// RequestSecurityToken element and returns the RequestSecurityTokenResponse.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GARRETRATrustSoapBinding", Namespace="http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public partial class GARRETRATrustService : Microsoft.Web.Services3.WebServicesClientProtocol {

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Issue", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RequestSecurityTokenResponse", Namespace="http://schemas.xmlsoap.org/ws/2005/02/trust")]
        public RequestSecurityTokenResponseType RequestSecurityToken([System.Xml.Serialization.XmlElementAttribute("RequestSecurityToken", Namespace="http://schemas.xmlsoap.org/ws/2005/02/trust")] RequestSecurityTokenType RequestSecurityToken1) {
            // Invoke serializes the argument as the message body and throws SoapException when the
            // service answers with a fault.
            object[] results = this.Invoke("RequestSecurityToken", new object[] {
                        RequestSecurityToken1});
            // The call has no out parameters, so results holds a single element, the deserialized
            // RequestSecurityTokenResponse.
            return ((RequestSecurityTokenResponseType)(results[0]));
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public partial class RequestSecurityTokenType {

        /// <summary>
        /// Serialized as the RequestType child element; a null value leaves the element out.
        /// </summary>
        private string requestTypeField;

        /// <remarks/>
        public string RequestType {
            get {
                return this.requestTypeField;
            }
            set {
                this.requestTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public partial class RequestSecurityTokenResponseType {

        /// <summary>
        /// XmlAnyElement collects every child element of the response whatever its name or
        /// namespace, so issued tokens and lifetimes arrive as raw XML; null when the response has
        /// none.
        /// </summary>
        private System.Xml.XmlElement[] anyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
}
