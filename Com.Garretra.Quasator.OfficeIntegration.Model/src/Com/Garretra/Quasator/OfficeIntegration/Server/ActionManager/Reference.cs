/*
 * A client proxy for an action-manager SOAP service, plus the classes its messages are serialized
 * into. Each operation has three forms: a blocking call that passes the method name and an
 * argument array to Invoke and casts the first element of the result array, and a Begin/End pair
 * that does the same through BeginInvoke and EndInvoke. End must receive the IAsyncResult that its
 * Begin returned. Connection parts go to the SOAPService base, which builds the endpoint URL. The
 * remaining classes mirror wire types, and their SoapInclude attributes list derived types so the
 * serializer can handle a subtype wherever a base type is declared.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ActionManager {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using Com.Garretra.Quasator.OfficeIntegration.Model;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members, DesignerCategory("code")
    /// opens the class in code view, and WebServiceBinding names the SOAP binding. The SoapInclude
    /// entries register BaseFinanceDTO and the exception base with the serializer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActionManagerSoapBinding", Namespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/Act" +
        "ionManager")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseFinanceDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    public class ActionManager : SOAPService {
        
        /// <summary>
        /// Sets no endpoint, so Url keeps the base default and must be assigned before any call.
        /// </summary>
        public ActionManager() {
        }
        
        /// <summary>
        /// The SOAPService base trims the path and sets Url from these parts, so the proxy can be
        /// used right away.
        /// </summary>
        public ActionManager(bool secure, string name, int port, string path, string servlet):
                base(secure, name, port, path, servlet) {
        }

        
        /// <summary>
        /// The call is RPC-style with an empty SOAP action, and the return value is read from the
        /// getRegisteredActionsReturn element. The argument is the SecurityDTO of this namespace,
        /// not the ODCS one.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.garretra.com", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("getRegisteredActionsReturn")]
        public ActionsDTO[] getRegisteredActions(SecurityDTO in0) {
            // Invoke serializes the array elements in order as the call's parameters and blocks
            // until the reply arrives; results[0] holds the return value.
            object[] results = this.Invoke("getRegisteredActions", new object[] {
                        in0});
            return ((ActionsDTO[])(results[0]));
        }

        /// <summary>
        /// Starts the same call without blocking; callback and asyncState are passed through
        /// unchanged.
        /// </summary>
        public System.IAsyncResult BegingetRegisteredActions(SecurityDTO in0, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getRegisteredActions", new object[] {
                        in0}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call started by BegingetRegisteredActions completes, then casts the
        /// result the same way as the blocking form.
        /// </summary>
        public ActionsDTO[] EndgetRegisteredActions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ActionsDTO[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.garretra.com", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("createURLReturn")]
        public string createURL(SecurityDTO in0, string in1) {
            // Sends the security DTO and the string as the two parameters, in this order, and
            // returns the string the server sends back.
            object[] results = this.Invoke("createURL", new object[] {
                        in0,
                        in1});
            return ((string)(results[0]));
        }

        public System.IAsyncResult BegincreateURL(SecurityDTO in0, string in1, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form of createURL, with the same parameter order.
            return this.BeginInvoke("createURL", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public string EndcreateURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// This operation and the four after it use a different request namespace from the first
        /// two. It has no return element, so the result array is ignored.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        public void remove() {
            this.Invoke("remove", new object[0]);
        }
        
        public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("remove", new object[0], callback, asyncState);
        }
        
        public void Endremove(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
        public object getPrimaryKey() {
            // The return is untyped: the caller gets whatever object the serializer built from the
            // getPrimaryKeyReturn element.
            object[] results = this.Invoke("getPrimaryKey", new object[0]);
            return ((object)(results[0]));
        }

        public System.IAsyncResult BegingetPrimaryKey(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPrimaryKey", new object[0], callback, asyncState);
        }
        
        public object EndgetPrimaryKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
        public object getHandle() {
            // Like getPrimaryKey, this returns the deserialized element as an untyped object.
            object[] results = this.Invoke("getHandle", new object[0]);
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BegingetHandle(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getHandle", new object[0], callback, asyncState);
        }
        
        public object EndgetHandle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
        public object getEJBHome() {
            // Returns the deserialized getEJBHomeReturn element as an untyped object.
            object[] results = this.Invoke("getEJBHome", new object[0]);
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BegingetEJBHome(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEJBHome", new object[0], callback, asyncState);
        }
        
        public object EndgetEJBHome(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/garretra/solutions/finance/startup/services/ActionManager" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
        public bool isIdentical(object in0) {
            // The argument goes out as an untyped object, and the result is unboxed to bool, which
            // throws InvalidCastException if the reply holds anything else.
            object[] results = this.Invoke("isIdentical", new object[] {
                        in0});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginisIdentical(object in0, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isIdentical", new object[] {
                        in0}, callback, asyncState);
        }
        
        public bool EndisIdentical(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
    
    /// <summary>
    /// Public fields are serialized as SOAP elements. The class of the same name in the ODCS
    /// namespace is a separate type, so values must be copied field by field between them.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("SecurityDTO", "dto.security.solutions.garretra.com")]
    public class SecurityDTO {
        
        public int adminReq;
        
        public string entityKey;
        
        public long lockId;
        
        public int[] roles;
        
        public string userName;
    }
    
    /// <summary>
    /// These classes do not derive from System.Exception and cannot be thrown. They only give the
    /// serializer type names, and each one lists its descendants so any subtype can be read.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class GARRETRAFrameworkException {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class FinanceException : GARRETRASolutionsException {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class FinanceServerException : FinanceException {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
    public class InvalidSecurityDTOException : FinanceServerException {
    }
    
    /// <summary>
    /// Abstract, so only a subtype is ever serialized. The subtypes add no fields; only their SOAP
    /// type name and namespace tell the kinds of id apart, and untypedID holds the raw number for
    /// all of them.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormSetID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    public abstract class BaseEntityID {
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("MeasureID", "core.models.finance.solutions.garretra.com")]
    public class MeasureID : BaseEntityID {
    }
    
    /// <summary>
    /// Also abstract; FormTemplateID is its only concrete subtype here.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("TemplateID", "core.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    public abstract class TemplateID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormTemplateID", "planning.models.finance.solutions.garretra.com")]
    public class FormTemplateID : TemplateID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormSetID", "planning.models.finance.solutions.garretra.com")]
    public class FormSetID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormID", "planning.models.finance.solutions.garretra.com")]
    public class FormID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("ResultID", "cycle.models.finance.solutions.garretra.com")]
    public class ResultID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerID", "slicer.models.finance.solutions.garretra.com")]
    public class LinkedSlicerID : BaseEntityID {
    }
    
    /// <summary>
    /// baseEntityId can hold any BaseEntityID subtype, because the included ID types are resolved
    /// by the serializer.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("BaseFinanceDTO", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ActionsDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceDTO))]
    public abstract class BaseFinanceDTO {
        
        public BaseEntityID baseEntityId;
        
        public string objectId;
        
        public int objectState;
    }
    
    /// <summary>
    /// Adds description and name to the base fields; ActionsDTO is the only concrete subtype
    /// listed.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FinanceDTO", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ActionsDTO))]
    public abstract class FinanceDTO : BaseFinanceDTO {
        
        public string description;
        
        public string name;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("ActionsDTO", "dto.core.models.finance.solutions.garretra.com")]
    public class ActionsDTO : FinanceDTO {
        
        public string actionDesc;
        
        public string actionName;
        
        public string app_name;
        
        public string defaultValue;
        
        public string dirArgs;
        
        public string dirBaseUrl;
        
        public string dirType;
        
        public string directive;
        
        public bool onCells;
        
        public bool onLabels;
        
        public bool onReadTable;
        
        public bool onRollups;
        
        public bool onWriteTable;
    }
}
