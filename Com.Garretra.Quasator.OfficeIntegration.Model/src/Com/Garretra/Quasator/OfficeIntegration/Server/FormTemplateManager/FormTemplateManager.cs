/*
 * Defines a SOAP client proxy for form-template operations, together with the fault and ID types
 * that its messages carry. Each operation has three methods. The synchronous one packs its
 * arguments in declared order into an object array, calls the base Invoke with the operation name,
 * and casts the first element of the reply. The Begin/End pair sends the same array through
 * BeginInvoke and reads the same first element from EndInvoke. SoapType attributes fix each type's
 * XML name and namespace, and SoapInclude attributes register the subtypes the serializer may
 * meet. The proxy holds no fields of its own; the five-argument constructor hands its values to
 * the base class unchanged.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormTemplateManager {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    /// <remarks/>
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseFinanceDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseEntityID1))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FormTemplateManagerSoapBinding", Namespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
    public class FormTemplateManager : Com.Garretra.Quasator.OfficeIntegration.Model.SOAPService {
        
        /// <remarks/>
        public FormTemplateManager() {
        }
        
        /// <summary>
        /// Forwards secure, name, port, path and servlet to the base constructor as given; the
        /// proxy adds no checks of its own.
        /// </summary>
        public FormTemplateManager(bool secure, string name, int port, string path, string servlet)
            :
                base(secure, name, port, path, servlet) {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getDavFileServletURLReturn")]
        public string getDavFileServletURL() {
            // The operation takes no arguments, so an empty array is sent rather than null.
            object[] results = this.Invoke("getDavFileServletURL", new object[0]);
            // Element 0 of the reply is the return value. Casting to string turns a null element
            // into a null result rather than an exception.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetDavFileServletURL(System.AsyncCallback callback, object asyncState) {
            // Starts the same call without waiting for it. The callback and asyncState pass
            // through to BeginInvoke untouched, and the returned IAsyncResult is what
            // EndgetDavFileServletURL later needs.
            return this.BeginInvoke("getDavFileServletURL", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndgetDavFileServletURL(System.IAsyncResult asyncResult) {
            // Give this the IAsyncResult from BegingetDavFileServletURL. The results array has the
            // same shape as in the synchronous call, so element 0 is the string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("createFormTemplateReturn")]
        public FormTemplateDTO createFormTemplate(FormTemplateDTO in0, SecurityDTO in1) {
            // Arguments go in parameter order, template first and security object second, because
            // the array is paired with the declared parameters by position. Swapping them would
            // send each value under the wrong parameter.
            object[] results = this.Invoke("createFormTemplate", new object[] {
                        in0,
                        in1});
            // Element 0 holds the template as the service returns it. A reply element of another
            // type would make this cast throw InvalidCastException.
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateFormTemplate(FormTemplateDTO in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Uses the same argument order as createFormTemplate; the callback and asyncState are
            // only passed along.
            return this.BeginInvoke("createFormTemplate", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateDTO EndcreateFormTemplate(System.IAsyncResult asyncResult) {
            // Reads the outcome of a BegincreateFormTemplate call and casts element 0 exactly as
            // the synchronous method does.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("updateFormTemplateReturn")]
        public FormTemplateDTO updateFormTemplate(FormTemplateDTO in0, SecurityDTO in1) {
            // Sends the template and the security object in that order, the same shape as a
            // create; only the operation name differs.
            object[] results = this.Invoke("updateFormTemplate", new object[] {
                        in0,
                        in1});
            // The updated template comes back in element 0 of the reply.
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateFormTemplate(FormTemplateDTO in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same argument order as updateFormTemplate.
            return this.BeginInvoke("updateFormTemplate", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateDTO EndupdateFormTemplate(System.IAsyncResult asyncResult) {
            // Needs the IAsyncResult from BeginupdateFormTemplate; element 0 is cast as in the
            // synchronous path.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        public void copyFormTemplate(FormTemplateDTO in0, string in1, SecurityDTO in2) {
            // Three arguments go in order: the source template, the string in1, then the security
            // object. The operation has no return value, so the array that Invoke returns is
            // ignored.
            this.Invoke("copyFormTemplate", new object[] {
                        in0,
                        in1,
                        in2});
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincopyFormTemplate(FormTemplateDTO in0, string in1, SecurityDTO in2, System.AsyncCallback callback, object asyncState) {
            // Same three-argument order as copyFormTemplate.
            return this.BeginInvoke("copyFormTemplate", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndcopyFormTemplate(System.IAsyncResult asyncResult) {
            // EndInvoke is still called to complete the asynchronous copy, even though there is no
            // result to read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        public void removeFormTemplate(FormTemplateID in0, SecurityDTO in1) {
            // Removal is addressed by a FormTemplateID rather than by a full template object, and
            // nothing is returned.
            this.Invoke("removeFormTemplate", new object[] {
                        in0,
                        in1});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginremoveFormTemplate(FormTemplateID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same two-argument order as removeFormTemplate.
            return this.BeginInvoke("removeFormTemplate", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndremoveFormTemplate(System.IAsyncResult asyncResult) {
            // Completes a BeginremoveFormTemplate call; there is no result to read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getFormTemplateByIdReturn")]
        public FormTemplateDTO getFormTemplateById(FormTemplateID in0, SecurityDTO in1) {
            // Looks up one template by its FormTemplateID. FormTemplateDTO is a reference type, so
            // a null reply element yields null rather than throwing.
            object[] results = this.Invoke("getFormTemplateById", new object[] {
                        in0,
                        in1});
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFormTemplateById(FormTemplateID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same argument order as getFormTemplateById.
            return this.BeginInvoke("getFormTemplateById", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateDTO EndgetFormTemplateById(System.IAsyncResult asyncResult) {
            // Reads the template for the matching BegingetFormTemplateById call.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getFormTemplateReturn")]
        public FormTemplateDTO getFormTemplate(FormSetID in0, MemberID in1, SecurityDTO in2) {
            // Selects a template by a FormSetID and a MemberID instead of by template ID. Both go
            // ahead of the security object in the array.
            object[] results = this.Invoke("getFormTemplate", new object[] {
                        in0,
                        in1,
                        in2});
            // Element 0 is cast to a single FormTemplateDTO.
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFormTemplate(FormSetID in0, MemberID in1, SecurityDTO in2, System.AsyncCallback callback, object asyncState) {
            // Same three-argument order as getFormTemplate.
            return this.BeginInvoke("getFormTemplate", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateDTO EndgetFormTemplate(System.IAsyncResult asyncResult) {
            // Reads the template for the matching BegingetFormTemplate call.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateDTO)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getFormTemplatesReturn")]
        public FormTemplateDTO[] getFormTemplates(SecurityDTO in0) {
            // The security object is the only argument, so the array has exactly one element.
            object[] results = this.Invoke("getFormTemplates", new object[] {
                        in0});
            // The cast is to an array type, so element 0 must be a FormTemplateDTO array. An empty
            // array or a null passes the cast unchanged.
            return ((FormTemplateDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFormTemplates(SecurityDTO in0, System.AsyncCallback callback, object asyncState) {
            // Sends the same one-element array as getFormTemplates.
            return this.BeginInvoke("getFormTemplates", new object[] {
                        in0}, callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateDTO[] EndgetFormTemplates(System.IAsyncResult asyncResult) {
            // Casts element 0 to an array, just as the synchronous method does.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateDTO[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getNextFormTemplateIdReturn")]
        public FormTemplateID getNextFormTemplateId() {
            // Takes no arguments and returns a FormTemplateID object, not a plain number.
            object[] results = this.Invoke("getNextFormTemplateId", new object[0]);
            return ((FormTemplateID)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetNextFormTemplateId(System.AsyncCallback callback, object asyncState) {
            // No arguments, so an empty array is passed, as in the synchronous call.
            return this.BeginInvoke("getNextFormTemplateId", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public FormTemplateID EndgetNextFormTemplateId(System.IAsyncResult asyncResult) {
            // Element 0 is cast to FormTemplateID.
            object[] results = this.EndInvoke(asyncResult);
            return ((FormTemplateID)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getUserFormTemplateMemberIdsReturn")]
        public int[] getUserFormTemplateMemberIds(FormSetID in0, SecurityDTO in1) {
            // Sends a FormSetID and the security object; the reply carries member IDs as plain
            // ints rather than MemberID objects.
            object[] results = this.Invoke("getUserFormTemplateMemberIds", new object[] {
                        in0,
                        in1});
            // The int-array cast accepts an empty or null array; an array of any other element
            // type would throw InvalidCastException.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetUserFormTemplateMemberIds(FormSetID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same argument order as getUserFormTemplateMemberIds.
            return this.BeginInvoke("getUserFormTemplateMemberIds", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndgetUserFormTemplateMemberIds(System.IAsyncResult asyncResult) {
            // Reads the int array for the matching Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("lockFormReturn")]
        public string[] lockForm(string in0, int in1, SecurityDTO in2) {
            // Sends a string, an int and the security object, in that order.
            object[] results = this.Invoke("lockForm", new object[] {
                        in0,
                        in1,
                        in2});
            // The reply is a string array taken from element 0.
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginlockForm(string in0, int in1, SecurityDTO in2, System.AsyncCallback callback, object asyncState) {
            // Same three-argument order as lockForm.
            return this.BeginInvoke("lockForm", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndlockForm(System.IAsyncResult asyncResult) {
            // Reads the string array for the matching BeginlockForm call.
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        public void unlockForm(string in0, SecurityDTO in1) {
            // Takes only the string and the security object; the int that lockForm sends is not
            // part of this call.
            this.Invoke("unlockForm", new object[] {
                        in0,
                        in1});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginunlockForm(string in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same two-argument order as unlockForm.
            return this.BeginInvoke("unlockForm", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndunlockForm(System.IAsyncResult asyncResult) {
            // Completes a BeginunlockForm call; there is no result to read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.planning.models.finance.solutions.garretra.com", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("isFormEditableReturn")]
        public bool isFormEditable(FormID in0, SecurityDTO in1) {
            // Asks about a single form, identified by its FormID.
            object[] results = this.Invoke("isFormEditable", new object[] {
                        in0,
                        in1});
            // Unboxes element 0 to bool. If that element were null, the cast would throw
            // NullReferenceException rather than yield false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginisFormEditable(FormID in0, SecurityDTO in1, System.AsyncCallback callback, object asyncState) {
            // Same argument order as isFormEditable.
            return this.BeginInvoke("isFormEditable", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndisFormEditable(System.IAsyncResult asyncResult) {
            // The same unboxing rule applies to the asynchronous result.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        public void remove() {
            // This operation and the four after it use a request namespace that differs from the
            // one on the template operations above, so their request elements are written under
            // that namespace.
            this.Invoke("remove", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
            // No arguments are sent; an empty array is passed.
            return this.BeginInvoke("remove", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void Endremove(System.IAsyncResult asyncResult) {
            // Completes a Beginremove call; there is no result to read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
        public object getPrimaryKey() {
            // The result is returned as a bare object. Its runtime type is whatever the serializer
            // built from the reply, and no cast narrows it.
            object[] results = this.Invoke("getPrimaryKey", new object[0]);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetPrimaryKey(System.AsyncCallback callback, object asyncState) {
            // No arguments are sent; an empty array is passed.
            return this.BeginInvoke("getPrimaryKey", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public object EndgetPrimaryKey(System.IAsyncResult asyncResult) {
            // Element 0 is returned as object, unchanged.
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
        public object getHandle() {
            // Also returns a bare object, with no narrowing cast.
            object[] results = this.Invoke("getHandle", new object[0]);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetHandle(System.AsyncCallback callback, object asyncState) {
            // No arguments are sent; an empty array is passed.
            return this.BeginInvoke("getHandle", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public object EndgetHandle(System.IAsyncResult asyncResult) {
            // Element 0 is returned as object, unchanged.
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
        public object getEJBHome() {
            // Also returns a bare object, with no narrowing cast.
            object[] results = this.Invoke("getEJBHome", new object[0]);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetEJBHome(System.AsyncCallback callback, object asyncState) {
            // No arguments are sent; an empty array is passed.
            return this.BeginInvoke("getEJBHome", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public object EndgetEJBHome(System.IAsyncResult asyncResult) {
            // Element 0 is returned as object, unchanged.
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://formserver.example:7001/solutions/finance/services/FormTemplateManager")]
        [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
        public bool isIdentical(object in0) {
            // The single argument is typed object, so it is written as its runtime type. That type
            // must be one the serializer can encode.
            object[] results = this.Invoke("isIdentical", new object[] {
                        in0});
            // Unboxes element 0 to bool; a null element would throw NullReferenceException here.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginisIdentical(object in0, System.AsyncCallback callback, object asyncState) {
            // Sends the same one-element array as isIdentical.
            return this.BeginInvoke("isIdentical", new object[] {
                        in0}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndisIdentical(System.IAsyncResult asyncResult) {
            // The same bool unboxing rule applies to the asynchronous result.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
    
    /// <summary>
    /// Declares the five-level fault chain in this namespace. The proxy's SoapInclude of this root,
    /// together with each class's own includes, lets the serializer recognize every level. These
    /// are plain data types, not System.Exception subclasses.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    public class GARRETRAFrameworkException {
    }
    
    /// <summary>
    /// Second level of the chain; it includes the three types below it.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }
    
    /// <summary>
    /// Third level; it includes the two types below it.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
    public class FinanceException : GARRETRASolutionsException {
    }
    
    /// <summary>
    /// Fourth level; it includes only the leaf.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
    public class FinanceServerException : FinanceException {
    }
    
    /// <summary>
    /// Leaf of the chain, so it lists no includes.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
    public class InvalidSecurityDTOException : FinanceServerException {
    }
    
    /// <summary>
    /// Adds no members to BaseEntityID and only maps the type to a SOAP name in its own XML
    /// namespace. The serializer pairs reply elements with this class only when both the name and
    /// the namespace match.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("MeasureID", "core.models.finance.solutions.garretra.com")]
    public class MeasureID : BaseEntityID {
    }
    
    /// <summary>
    /// Same pattern as MeasureID, with its own type name and namespace.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ResultID", "cycle.models.finance.solutions.garretra.com")]
    public class ResultID : BaseEntityID {
    }
    
    /// <summary>
    /// Same pattern, with its own type name and namespace.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerID", "slicer.models.finance.solutions.garretra.com")]
    public class LinkedSlicerID : BaseEntityID {
    }
    
    /// <summary>
    /// FormID is the key type that isFormEditable sends; it follows the same pattern as the ID
    /// types above.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FormID", "planning.models.finance.solutions.garretra.com")]
    public class FormID : BaseEntityID {
    }
}
