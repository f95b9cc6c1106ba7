#pragma warning disable 1591

namespace Com.Garretra.Quasator.OfficeIntegration.Server.ResultManager {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The attributes make the debugger step over these members, keep the class in code view in a
    /// designer, name the SOAP binding, and register GARRETRAFrameworkException, BaseEntityID1 and
    /// BaseFinanceDTO so their subclasses can be serialized in this binding's messages. The class
    /// adds only operation wrappers on top of SOAPService.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ResultManagerServiceSoapBinding", Namespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseEntityID1))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseFinanceDTO))]
    public class ResultManager : Com.Garretra.Quasator.OfficeIntegration.Model.SOAPService {
        
        /// <summary>
        /// Leaves every connection setting to SOAPService's parameterless constructor.
        /// </summary>
        public ResultManager() {
        }
        
        /// <summary>
        /// Passes secure, name, port, path and servlet to the SOAPService constructor unchanged and
        /// in the same order.
        /// </summary>
        public ResultManager(bool secure, string name, int port, string path, string servlet) : 
                base(secure, name, port, path, servlet) {
        }
        
        /// <summary>
        /// The array built here lists in0 then in1 in the same order as the method's parameters.
        /// The result is the first returned element cast to ResultIDO[], and a null element yields
        /// a null array rather than an exception. This overload keeps the plain operation name,
        /// while the SecurityDTO-only overload is sent as getAllResultIDOs1.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getAllResultIDOsReturn")]
        public ResultIDO[] getAllResultIDOs(int[] in0, SecurityDTO in1) {
            object[] results = this.Invoke("getAllResultIDOs", new object[] {
                        in0,
                        in1});
            return ((ResultIDO[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same call without blocking; callback and asyncState go to BeginInvoke as they
        /// are, and the returned IAsyncResult must later be handed to EndgetAllResultIDOs.
        /// </summary>
        public System.IAsyncResult BegingetAllResultIDOs(int[] in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getAllResultIDOs", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by BegingetAllResultIDOs and casts the first result element
        /// exactly as the blocking overload does.
        /// </summary>
        public ResultIDO[] EndgetAllResultIDOs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResultIDO[])(results[0]));
        }
        
        /// <summary>
        /// C# allows two getAllResultIDOs overloads, but SOAP message names must be unique.
        /// MessageName therefore renames this one to getAllResultIDOs1, and that same name, not the
        /// C# method name, is passed to Invoke. Both overloads still read a return element named
        /// getAllResultIDOsReturn.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getAllResultIDOsReturn")]
        [System.Web.Services.WebMethodAttribute(MessageName="getAllResultIDOs1")]
        public ResultIDO[] getAllResultIDOs(SecurityDTO in0) {
            object[] results = this.Invoke("getAllResultIDOs1", new object[] {
                        in0});
            return ((ResultIDO[])(results[0]));
        }
        
        /// <summary>
        /// The two End methods for getAllResultIDOs would both take only an IAsyncResult, so they
        /// cannot be overloads; the 1 suffix keeps this pair apart, and an IAsyncResult from this
        /// Begin must go to EndgetAllResultIDOs1.
        /// </summary>
        public System.IAsyncResult BegingetAllResultIDOs1(SecurityDTO in0, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getAllResultIDOs1", new object[] {
                        in0}, callback, asyncState);
        }
        
        public ResultIDO[] EndgetAllResultIDOs1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResultIDO[])(results[0]));
        }
        
        /// <summary>
        /// Returns the status by unboxing the first result element to int; if that element is null
        /// or not a boxed int, the cast throws instead of yielding a default.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getVCubeStatusReturn")]
        public int getVCubeStatus(VCubeID in0, SecurityDTO in1) {
            object[] results = this.Invoke("getVCubeStatus", new object[] {
                        in0,
                        in1});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BegingetVCubeStatus(VCubeID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getVCubeStatus", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same unboxing as getVCubeStatus, so it throws under the same conditions.
        /// </summary>
        public int EndgetVCubeStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Three-argument form sent under the plain getResultIDO name; the overload without the int
        /// array goes out as getResultIDO1. Both return a single ResultIDO, which is null when the
        /// first result element is null.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getResultIDOReturn")]
        public ResultIDO getResultIDO(VCubeID in0, int[] in1, SecurityDTO in2) {
            object[] results = this.Invoke("getResultIDO", new object[] {
                        in0,
                        in1,
                        in2});
            return ((ResultIDO)(results[0]));
        }
        
        public System.IAsyncResult BegingetResultIDO(VCubeID in0, int[] in1, SecurityDTO in2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getResultIDO", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }
        
        public ResultIDO EndgetResultIDO(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResultIDO)(results[0]));
        }
        
        /// <summary>
        /// Renamed on the wire to getResultIDO1 for the same reason as getAllResultIDOs1, and
        /// Invoke must receive that renamed string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getResultIDOReturn")]
        [System.Web.Services.WebMethodAttribute(MessageName="getResultIDO1")]
        public ResultIDO getResultIDO(VCubeID in0, SecurityDTO in1) {
            object[] results = this.Invoke("getResultIDO1", new object[] {
                        in0,
                        in1});
            return ((ResultIDO)(results[0]));
        }
        
        /// <summary>
        /// Its End method is EndgetResultIDO1, kept separate from EndgetResultIDO because both take
        /// only an IAsyncResult.
        /// </summary>
        public System.IAsyncResult BegingetResultIDO1(VCubeID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getResultIDO1", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public ResultIDO EndgetResultIDO1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResultIDO)(results[0]));
        }
        
        /// <summary>
        /// The int array is cast straight from the first result element; the proxy neither checks
        /// nor orders its contents.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getTimeLeafMembersReturn")]
        public int[] getTimeLeafMembers(VCubeID in0, SecurityDTO in1) {
            object[] results = this.Invoke("getTimeLeafMembers", new object[] {
                        in0,
                        in1});
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BegingetTimeLeafMembers(VCubeID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getTimeLeafMembers", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public int[] EndgetTimeLeafMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// The argument order is a single int, then an int array, then the SecurityDTO. The array
        /// passed to Invoke follows that order, so reordering parameters means changing this array
        /// and the Begin method's array together.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getWriteMemberArrayReturn")]
        public int[] getWriteMemberArray(int in0, int[] in1, SecurityDTO in2) {
            object[] results = this.Invoke("getWriteMemberArray", new object[] {
                        in0,
                        in1,
                        in2});
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BegingetWriteMemberArray(int in0, int[] in1, SecurityDTO in2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getWriteMemberArray", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }
        
        public int[] EndgetWriteMemberArray(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// Unlike every other operation here, this one takes the SecurityDTO first rather than
        /// last, followed by seven ints and int arrays. The object array mirrors that exact order,
        /// so a new parameter must be added to the signature, this array and the Begin method's
        /// array alike.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getCellDetailsReturn")]
        public CellDetailsDTO getCellDetails(SecurityDTO in0, int in1, int[] in2, int[] in3, int in4, int[] in5, int in6, int[] in7) {
            object[] results = this.Invoke("getCellDetails", new object[] {
                        in0,
                        in1,
                        in2,
                        in3,
                        in4,
                        in5,
                        in6,
                        in7});
            return ((CellDetailsDTO)(results[0]));
        }
        
        /// <summary>
        /// Builds the same eight-element array as getCellDetails; the two must stay in step.
        /// </summary>
        public System.IAsyncResult BegingetCellDetails(SecurityDTO in0, int in1, int[] in2, int[] in3, int in4, int[] in5, int in6, int[] in7, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCellDetails", new object[] {
                        in0,
                        in1,
                        in2,
                        in3,
                        in4,
                        in5,
                        in6,
                        in7}, callback, asyncState);
        }
        
        public CellDetailsDTO EndgetCellDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CellDetailsDTO)(results[0]));
        }
        
        /// <summary>
        /// Looks up the status by a string code rather than a VCubeID. As in getVCubeStatus, the
        /// int unboxing throws if the first result element is null.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.cycle.models.finance.solutions.garretra.com", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getVCubeStatusByCodeReturn")]
        public int getVCubeStatusByCode(string in0, SecurityDTO in1) {
            object[] results = this.Invoke("getVCubeStatusByCode", new object[] {
                        in0,
                        in1});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BegingetVCubeStatusByCode(string in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getVCubeStatusByCode", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public int EndgetVCubeStatusByCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// This and the next four operations use a different request namespace from the operations
        /// above and carry no SecurityDTO. The @ prefix only lets the identifier be written
        /// verbatim as remove, and the void result discards whatever Invoke returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        public void @remove() {
            // Parameterless operations pass an empty array, not null, as the argument list.
            this.Invoke("remove", new object[0]);
        }
        
        public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("remove", new object[0], callback, asyncState);
        }
        
        public void Endremove(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Returns the first result element untyped; the object cast does nothing, so callers must
        /// cast the value themselves.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
        public object getPrimaryKey() {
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
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
        public object getHandle() {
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
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
        public object getEJBHome() {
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
        
        /// <summary>
        /// Sends in0 as an untyped object and unboxes a bool reply, so a null first element makes
        /// the cast throw.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://server.example:7001/garretra/solutions/finance/startup/services/ResultManagerService")]
        [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
        public bool isIdentical(object in0) {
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
    /// Sent with every operation except remove, getPrimaryKey, getHandle, getEJBHome and
    /// isIdentical. The serializer writes these public fields under their own names in the
    /// SecurityDTO type of the namespace given here, so renaming a field changes what goes over the
    /// wire.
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
    /// Root of a five-class chain of fault types. They are plain classes, not System.Exception
    /// subclasses, so none of them can be thrown. Each class in the chain lists every class below
    /// it in SoapInclude, so the serializer can map any deeper type it meets.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    public class GARRETRAFrameworkException {
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
    public class FinanceException : GARRETRASolutionsException {
    }
    
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
    public class FinanceServerException : FinanceException {
    }
    
    /// <summary>
    /// Leaf of the fault chain, so it needs no SoapInclude of its own.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
    public class InvalidSecurityDTOException : FinanceServerException {
    }
    
    /// <summary>
    /// Written with the XML type name BaseEntityID in the odcs client namespace, while the abstract
    /// BaseEntityID class uses the same XML name in another namespace; the two C# classes need
    /// distinct names even though their XML names match. This class is concrete, so a plain
    /// instance can be serialized as well as its VCubeID and FactSetID subclasses.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(VCubeID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FactSetID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "model.client.odcs.solutions.garretra.com")]
    public class BaseEntityID1 {
        
        public int id;
        
        public string objectId;
        
        public int untypedID;
    }
    
    /// <summary>
    /// Adds no fields, so it differs from FactSetID only in the XML type name it is written with.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("VCubeID", "model.client.odcs.solutions.garretra.com")]
    public class VCubeID : BaseEntityID1 {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FactSetID", "model.client.odcs.solutions.garretra.com")]
    public class FactSetID : BaseEntityID1 {
    }
    
    /// <summary>
    /// Belongs to neither id hierarchy; it reaches callers only through ResultIDO.VCubeIdo.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("SimpleVCubeIDO", "dto.cycle.models.finance.solutions.garretra.com")]
    public class SimpleVCubeIDO {
        
        public string code;
        
        public string description;
        
        public int id;
        
        public string name;
    }
    
    /// <summary>
    /// Abstract, so the serializer can never create it directly. Any baseEntityId value read from a
    /// message must name one of the six concrete subclasses listed here; TemplateID is listed too
    /// but is itself abstract. Only untypedID is shared by all of them.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormID))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormSetID))]
    public abstract class BaseEntityID {
        
        public int untypedID;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("MeasureID", "core.models.finance.solutions.garretra.com")]
    public class MeasureID : BaseEntityID {
    }
    
    /// <summary>
    /// FormTemplateID derives from this class and is included both here and on BaseEntityID, so it
    /// resolves from either base.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
    [System.Xml.Serialization.SoapTypeAttribute("TemplateID", "core.models.finance.solutions.garretra.com")]
    public abstract class TemplateID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormTemplateID", "planning.models.finance.solutions.garretra.com")]
    public class FormTemplateID : TemplateID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("ResultID", "cycle.models.finance.solutions.garretra.com")]
    public class ResultID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormSetID", "planning.models.finance.solutions.garretra.com")]
    public class FormSetID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("FormID", "planning.models.finance.solutions.garretra.com")]
    public class FormID : BaseEntityID {
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerID", "slicer.models.finance.solutions.garretra.com")]
    public class LinkedSlicerID : BaseEntityID {
    }
    
    /// <summary>
    /// Abstract base of both DTOs the service returns, ResultIDO and CellDetailsDTO. Because
    /// baseEntityId is declared as the abstract BaseEntityID, the message carries the concrete
    /// subclass's type name for it.
    /// </summary>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultIDO))]
    [System.Xml.Serialization.SoapTypeAttribute("BaseFinanceDTO", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CellDetailsDTO))]
    public abstract class BaseFinanceDTO {
        
        public BaseEntityID baseEntityId;
        
        public string objectId;
        
        public int objectState;
    }
    
    /// <summary>
    /// Carries two ids, the inherited baseEntityId typed as BaseEntityID and its own id typed as
    /// ResultID, and nothing here keeps them equal. budgetFactSetId comes from the BaseEntityID1
    /// hierarchy, so ids from both hierarchies appear in one object.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ResultIDO", "dto.cycle.models.finance.solutions.garretra.com")]
    public class ResultIDO : BaseFinanceDTO {
        
        public SimpleVCubeIDO VCubeIdo;
        
        public FactSetID budgetFactSetId;
        
        public bool displayCreditsPositive;
        
        public bool displayDebitsPositive;
        
        public ResultID id;
        
        public bool locked;
        
        public string objectTypeName;
        
        public int timeDefaultReadMemberId;
    }
    
    /// <summary>
    /// Holds three independent arrays. Nothing in the class ties their lengths together, so any
    /// pairing of headers, crossings and values is left to the code that fills and reads them.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("CellDetailsDTO", "dto.core.models.finance.solutions.garretra.com")]
    public class CellDetailsDTO : BaseFinanceDTO {
        
        public string[] columnHeaders;
        
        public string[] crossings;
        
        public double[] values;
    }
}
#pragma warning restore 1591
