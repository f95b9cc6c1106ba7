/*
 * Exposes a remote linked-slicer SOAP service as ordinary C# methods. Each operation comes in a
 * blocking form and a Begin/End pair. All of them pass an operation name and a positional argument
 * array to the inherited Invoke, BeginInvoke or EndInvoke, then cast element 0 of the returned
 * array to the declared type. The attributes set RPC-style SOAP messages with fixed request and
 * response namespaces, and the SoapInclude lists name the derived identifier, DTO, Vector and
 * fault types the serializer must recognise. The small classes at the end give the serializer
 * shapes for the server's Vector type and its exception hierarchy.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.LinkedSlicerManager {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members, and DesignerCategory("code")
    /// opens the class in code view. The binding attribute names the SOAP binding every operation
    /// belongs to. Each SoapInclude registers a type that can appear in place of a declared
    /// parameter or return type, so the serializer can read and write it polymorphically. Removing
    /// one makes messages that carry that subtype fail to serialize.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LinkedSlicerManagerSoapBinding", Namespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseEntityID))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseFinanceDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Vector))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    public class LinkedSlicerManager : Com.Garretra.Quasator.OfficeIntegration.Model.SOAPService {
        
        /// <summary>
        /// Leaves every connection setting to the base class defaults.
        /// </summary>
        public LinkedSlicerManager() {
        }
        
        /// <summary>
        /// Passes all five values to the base constructor unchanged; how they combine into an
        /// endpoint is decided there, not here.
        /// </summary>
        public LinkedSlicerManager(bool secure, string name, int port, string path, string servlet) : 
                base(secure, name, port, path, servlet) {
        }
        
        /// <summary>
        /// The empty first argument is the SOAPAction value. This operation and the next four use a
        /// different request namespace from the slicer operations below, so their request elements
        /// are qualified differently on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        public void remove() {
            // An empty argument array sends a request with no parameters, and the returned array
            // is discarded because the operation has no result.
            this.Invoke("remove", new object[0]);
        }
        
        /// <summary>
        /// Returns at once; the callback runs when the call completes, and the IAsyncResult must
        /// later be handed to Endremove.
        /// </summary>
        public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("remove", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call started by Beginremove finishes; a failure of the remote call
        /// surfaces here rather than in Beginremove.
        /// </summary>
        public void Endremove(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
        public object getPrimaryKey() {
            // The result is typed only as object, so callers must know which concrete type the
            // server returns.
            object[] results = this.Invoke("getPrimaryKey", new object[0]);
            // Element 0 holds the value of the element named getPrimaryKeyReturn by the return
            // attribute above.
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BegingetPrimaryKey(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPrimaryKey", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// The IAsyncResult must be the one returned by BegingetPrimaryKey; the result is extracted
        /// the same way as in the blocking form.
        /// </summary>
        public object EndgetPrimaryKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
        public object getHandle() {
            // Same pattern as getPrimaryKey: no arguments, untyped result taken from element 0.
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
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
        public object getEJBHome() {
            // Same no-argument, untyped-result pattern as the two operations above.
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
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
        public bool isIdentical(object in0) {
            // The single argument is sent as in0; its runtime type must be one the serializer can
            // write, or the call fails before anything is sent.
            object[] results = this.Invoke("isIdentical", new object[] {
                        in0});
            // Unboxing to bool throws NullReferenceException if element 0 is null and
            // InvalidCastException if it holds any other type, so a missing or malformed reply
            // surfaces as an exception, not as false.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginisIdentical(object in0, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isIdentical", new object[] {
                        in0}, callback, asyncState);
        }
        
        /// <summary>
        /// Applies the same unboxing rule as isIdentical to the asynchronous result.
        /// </summary>
        public bool EndisIdentical(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// From here on, operations use the slicer services request namespace instead of the one
        /// used by the first five.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        public void removeAll(SecurityDTO in0) {
            // The result array is ignored, since removeAll returns nothing.
            this.Invoke("removeAll", new object[] {
                        in0});
        }
        
        public System.IAsyncResult BeginremoveAll(SecurityDTO in0, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeAll", new object[] {
                        in0}, callback, asyncState);
        }
        
        public void EndremoveAll(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The return attribute names the response element; the server must reply with
        /// createLinkedSlicerReturn for element 0 to hold the DTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("createLinkedSlicerReturn")]
        public LinkedSlicerDTO createLinkedSlicer(LinkedSlicerDTO in0, SecurityDTO in1) {
            // Array positions map to in0 and in1 in order, so swapping the two entries would send
            // the DTO as the security argument.
            object[] results = this.Invoke("createLinkedSlicer", new object[] {
                        in0,
                        in1});
            // A reference-type cast lets a null reply through as null, while a reply of another
            // type throws InvalidCastException.
            return ((LinkedSlicerDTO)(results[0]));
        }
        
        public System.IAsyncResult BegincreateLinkedSlicer(LinkedSlicerDTO in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createLinkedSlicer", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedSlicerDTO EndcreateLinkedSlicer(System.IAsyncResult asyncResult) {
            // Same extraction as the blocking form, applied once the asynchronous call completes.
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedSlicerDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLinkedDimensionsReturn")]
        public LinkedDimensionsDTO getLinkedDimensions(VCubeID in0, SecurityDTO in1) {
            // Sends the cube identifier and the security DTO in that order and expects one
            // LinkedDimensionsDTO back.
            object[] results = this.Invoke("getLinkedDimensions", new object[] {
                        in0,
                        in1});
            return ((LinkedDimensionsDTO)(results[0]));
        }
        
        public System.IAsyncResult BegingetLinkedDimensions(VCubeID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLinkedDimensions", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedDimensionsDTO EndgetLinkedDimensions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedDimensionsDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLinkedSlicersReturn")]
        public LinkedSlicerDTO[] getLinkedSlicers(DimensionID in0, SecurityDTO in1) {
            // The reply is cast to an array; a null reply yields null rather than an empty array,
            // so callers should check both.
            object[] results = this.Invoke("getLinkedSlicers", new object[] {
                        in0,
                        in1});
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        public System.IAsyncResult BegingetLinkedSlicers(DimensionID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLinkedSlicers", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedSlicerDTO[] EndgetLinkedSlicers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        /// <summary>
        /// MessageName gives this overload its own operation name, getLinkedSlicers1. Without it,
        /// both overloads of getLinkedSlicers would map to the same SOAP operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [System.Web.Services.WebMethodAttribute(MessageName="getLinkedSlicers1")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLinkedSlicersReturn")]
        public LinkedSlicerDTO[] getLinkedSlicers(VCubeID in0, SecurityDTO in1) {
            // The string passed to Invoke is the message name, not the C# name. This is what
            // routes the VCubeID overload to a different operation from the DimensionID one.
            object[] results = this.Invoke("getLinkedSlicers1", new object[] {
                        in0,
                        in1});
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        /// <summary>
        /// The Begin/End pair carries the 1 suffix so each asynchronous method names exactly one
        /// operation.
        /// </summary>
        public System.IAsyncResult BegingetLinkedSlicers1(VCubeID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLinkedSlicers1", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedSlicerDTO[] EndgetLinkedSlicers1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLinkedSlicersHelpReturn")]
        public LinkedSlicerDTO[] getLinkedSlicersHelp(object[] in0, SecurityDTO in1) {
            // Each element of in0 is serialized by its runtime type, so it must be a type the
            // serializer knows, such as one registered through SoapInclude.
            object[] results = this.Invoke("getLinkedSlicersHelp", new object[] {
                        in0,
                        in1});
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        public System.IAsyncResult BegingetLinkedSlicersHelp(object[] in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLinkedSlicersHelp", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedSlicerDTO[] EndgetLinkedSlicersHelp(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedSlicerDTO[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLinkedSlicerReturn")]
        public LinkedSlicerDTO getLinkedSlicer(LinkedSlicerID in0, SecurityDTO in1) {
            // Fetches one slicer by identifier; the result follows the same null-or-cast rule as
            // createLinkedSlicer.
            object[] results = this.Invoke("getLinkedSlicer", new object[] {
                        in0,
                        in1});
            return ((LinkedSlicerDTO)(results[0]));
        }
        
        public System.IAsyncResult BegingetLinkedSlicer(LinkedSlicerID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLinkedSlicer", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        public LinkedSlicerDTO EndgetLinkedSlicer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LinkedSlicerDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://services.ejb.slicer.models.finance.solutions.garretra.com", ResponseNamespace="http://financeserver.example:7001/garretra/solutions/finance/services/LinkedSlicerManager")]
        public void removeLinkedSlicer(LinkedSlicerID in0, SecurityDTO in1) {
            // Sends identifier then security DTO and discards the empty result array.
            this.Invoke("removeLinkedSlicer", new object[] {
                        in0,
                        in1});
        }
        
        public System.IAsyncResult BeginremoveLinkedSlicer(LinkedSlicerID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeLinkedSlicer", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until removal finishes and rethrows any failure from the remote call.
        /// </summary>
        public void EndremoveLinkedSlicer(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
    
    /// <summary>
    /// Maps the SOAP type Vector in the xml-soap namespace, which the client class registers
    /// through SoapInclude.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("Vector", "http://xml.apache.org/xml-soap")]
    public class Vector {
        
        /// <summary>
        /// Holds the vector's elements as untyped objects; each element needs a serializer-known
        /// runtime type.
        /// </summary>
        public object[] item;
    }
    
    /// <summary>
    /// Root of the server's fault types. It and its subclasses do not derive from System.Exception,
    /// so C# code cannot throw or catch them. They only give the serializer type names to map.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    public class GARRETRAFrameworkException {
    }
    
    /// <summary>
    /// Each SoapInclude list in this hierarchy names every descendant below that class, so a
    /// message declared as a base type can carry any deeper subtype.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }
    
    /// <summary>
    /// Adds one level under the solutions type and still lists both of its descendants.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class FinanceException : GARRETRASolutionsException {
    }
    
    /// <summary>
    /// Lists only InvalidSecurityDTOException, its single subclass.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class FinanceServerException : FinanceException {
    }
    
    /// <summary>
    /// Leaf of the chain, reached from the root through four inheritance steps, and registered on
    /// every ancestor.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
    public class InvalidSecurityDTOException : FinanceServerException {
    }
}
