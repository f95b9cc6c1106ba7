/*
 * Client-side proxy for a remote SOAP repository service, followed by the SOAP-encoded message
 * types it sends and receives. Each public operation packs its arguments into an object array in
 * declared order and passes it, with the operation name, to the inherited Invoke; it then casts
 * element 0 of the returned array to the declared result type. Every operation also has a
 * Begin/End pair for asynchronous use: the IAsyncResult returned by Begin must be passed to the
 * matching End, which completes the call and unpacks the result the same way. Twelve of the
 * nineteen operations take a SecurityDTO and a ContentDTO as their first two arguments. The
 * classes after the proxy share no state with it; their public fields are what travels on the
 * wire.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.RepositoryAccess {
    using System.Diagnostics;
    using System.Web.Services;

    /// <summary>
    /// The binding attribute ties the proxy to a named SOAP binding. Each SoapInclude registers a
    /// type that the XML serializer must know in advance, because it can arrive where the
    /// signatures declare only object, such as the elements of the getContents result or
    /// ContentDTO.contents. A response carrying an unregistered type cannot be decoded.
    /// DebuggerStepThrough makes the debugger step over these wrappers.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RepositoryAccessSoapBinding", Namespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ParameterTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ContentItemTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FolderDAVTo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Map))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Vector))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPLocator))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ClientLoginDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SingleDimAxis))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ApplicationInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(LoginDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MetricDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ContextDTO))]
    public class RepositoryAccess : Com.Garretra.Quasator.OfficeIntegration.Model.SOAPService {
        /// <summary>
        /// Adds nothing of its own, so any endpoint settings come from the parameterless
        /// SOAPService constructor.
        /// </summary>
        public RepositoryAccess() {
        }

        /// <summary>
        /// Passes the five connection values unchanged and in the same order to the SOAPService
        /// constructor. This class keeps no fields, so only the base decides how they form the
        /// endpoint.
        /// </summary>
        public RepositoryAccess(bool secure, string name, int port, string path, string servlet) : base(secure, name, port, path, servlet) {
        }

        /// <summary>
        /// RPC-style operation. The request is wrapped in an element named for the operation in the
        /// given request namespace. The reply is read from the getContentReturn element named on
        /// the return value. The arguments are matched by position to this method's parameters, so
        /// the array below must list them in the same order.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getContentReturn")]
        public ContentDTO getContent(SecurityDTO in0, ContentDTO in1) {
            // The name string and the array order mirror this method's name and parameter list.
            // Every wrapper in the class follows this pattern, and a new operation must do the
            // same.
            object[] results = this.Invoke("getContent", new object[] {
                        in0,
                        in1});
            // Element 0 holds the single return value. The cast yields null if the reply element
            // is nil, and throws InvalidCastException if the decoded value is another type.
            return ((ContentDTO)(results[0]));
        }

        /// <summary>
        /// Starts the same call without waiting. The callback runs when it finishes, and asyncState
        /// is returned through the IAsyncResult's AsyncState. The argument array must be built
        /// exactly as in getContent.
        /// </summary>
        public System.IAsyncResult BegingetContent(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getContent", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        /// <summary>
        /// Must receive the IAsyncResult from BegingetContent. It completes the call, and any error
        /// from the call surfaces here. It then unpacks element 0 exactly as getContent does.
        /// </summary>
        public ContentDTO EndgetContent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ContentDTO)(results[0]));
        }

        /// <summary>
        /// Takes no arguments, so an empty array is sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getContentsReturn")]
        public object[] getContents() {
            // The reply is an untyped array whose elements are decoded to whatever types the
            // message names. This is why the class registers so many SoapInclude types.
            object[] results = this.Invoke("getContents", new object[0]);
            // The outer cast only unwraps the array. Callers must test each element's runtime type
            // themselves.
            return ((object[])(results[0]));
        }

        /// <summary>
        /// Asynchronous start of getContents, also with an empty argument array.
        /// </summary>
        public System.IAsyncResult BegingetContents(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getContents", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Pass the result of BegingetContents. Each element still has to be type-checked by the
        /// caller.
        /// </summary>
        public object[] EndgetContents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object[])(results[0]));
        }

        /// <summary>
        /// No return element is declared, so the response array is discarded. The only sign of
        /// failure is an exception out of the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void createGeneralFolder(SecurityDTO in0, ContentDTO in1) {
            this.Invoke("createGeneralFolder", new object[] {
                        in0,
                        in1});
        }

        /// <summary>
        /// Asynchronous form of createGeneralFolder, built with the same two-element array.
        /// </summary>
        public System.IAsyncResult BegincreateGeneralFolder(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createGeneralFolder", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        /// <summary>
        /// Must still be called with the Begin result even though nothing is returned, so that
        /// completion and any error are observed.
        /// </summary>
        public void EndcreateGeneralFolder(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Same shape as createGeneralFolder: two positional arguments and no result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void createContent(SecurityDTO in0, ContentDTO in1) {
            this.Invoke("createContent", new object[] {
                        in0,
                        in1});
        }

        /// <summary>
        /// Asynchronous form of createContent; it must be finished with EndcreateContent.
        /// </summary>
        public System.IAsyncResult BegincreateContent(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createContent", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public void EndcreateContent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Same two-argument, no-result shape as createContent. Only the operation name differs on
        /// the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void updateContent(SecurityDTO in0, ContentDTO in1) {
            this.Invoke("updateContent", new object[] {
                        in0,
                        in1});
        }

        /// <summary>
        /// Asynchronous form of updateContent; pair it with EndupdateContent.
        /// </summary>
        public System.IAsyncResult BeginupdateContent(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateContent", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public void EndupdateContent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Two-argument operation with no result, like the other create and update calls above.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void removeContent(SecurityDTO in0, ContentDTO in1) {
            this.Invoke("removeContent", new object[] {
                        in0,
                        in1});
        }

        /// <summary>
        /// Asynchronous form of removeContent; pair it with EndremoveContent.
        /// </summary>
        public System.IAsyncResult BeginremoveContent(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeContent", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public void EndremoveContent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Same request as getContent plus a third positional bool. The bool is boxed into the
        /// argument array, so the three-element arrays here and in the Begin form must stay in step
        /// with the parameter list.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getContentForceRefreshReturn")]
        public ContentDTO getContentForceRefresh(SecurityDTO in0, ContentDTO in1, bool in2) {
            object[] results = this.Invoke("getContentForceRefresh", new object[] {
                        in0,
                        in1,
                        in2});
            return ((ContentDTO)(results[0]));
        }

        /// <summary>
        /// Builds the same three-element array as getContentForceRefresh, bool last.
        /// </summary>
        public System.IAsyncResult BegingetContentForceRefresh(SecurityDTO in0, ContentDTO in1, bool in2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getContentForceRefresh", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }

        /// <summary>
        /// Unpacks the ContentDTO from element 0 after the call completes.
        /// </summary>
        public ContentDTO EndgetContentForceRefresh(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ContentDTO)(results[0]));
        }

        /// <summary>
        /// Two-argument operation with no result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void createFolderPath(SecurityDTO in0, ContentDTO in1) {
            this.Invoke("createFolderPath", new object[] {
                        in0,
                        in1});
        }

        /// <summary>
        /// Asynchronous form of createFolderPath; pair it with EndcreateFolderPath.
        /// </summary>
        public System.IAsyncResult BegincreateFolderPath(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createFolderPath", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public void EndcreateFolderPath(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Three positional arguments, the last a bool, with no result returned.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void removeAllItems(SecurityDTO in0, ContentDTO in1, bool in2) {
            this.Invoke("removeAllItems", new object[] {
                        in0,
                        in1,
                        in2});
        }

        /// <summary>
        /// Builds the same three-element array as removeAllItems.
        /// </summary>
        public System.IAsyncResult BeginremoveAllItems(SecurityDTO in0, ContentDTO in1, bool in2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeAllItems", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }

        public void EndremoveAllItems(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// The result is a value type, read from the getFolderSizeReturn element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getFolderSizeReturn")]
        public long getFolderSize(SecurityDTO in0, ContentDTO in1) {
            object[] results = this.Invoke("getFolderSize", new object[] {
                        in0,
                        in1});
            // Unboxing element 0 to long throws NullReferenceException if the reply decodes to
            // null, unlike the reference-type casts elsewhere. A reply of 4096 arrives boxed as a
            // long and unboxes directly.
            return ((long)(results[0]));
        }

        public System.IAsyncResult BegingetFolderSize(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFolderSize", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        /// <summary>
        /// Same unboxing rule as getFolderSize, applied after the asynchronous call completes.
        /// </summary>
        public long EndgetFolderSize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((long)(results[0]));
        }

        /// <summary>
        /// Returns a bool read from the contentExistsReturn element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("contentExistsReturn")]
        public bool contentExists(SecurityDTO in0, ContentDTO in1) {
            object[] results = this.Invoke("contentExists", new object[] {
                        in0,
                        in1});
            // Unboxing to bool throws NullReferenceException if element 0 is null, so a nil reply
            // cannot be mistaken for false.
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BegincontentExists(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("contentExists", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public bool EndcontentExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Same shape as contentExists; only the operation name and the return element name differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("folderExistsReturn")]
        public bool folderExists(SecurityDTO in0, ContentDTO in1) {
            object[] results = this.Invoke("folderExists", new object[] {
                        in0,
                        in1});
            // The same bool unboxing rule as contentExists applies here.
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginfolderExists(SecurityDTO in0, ContentDTO in1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("folderExists", new object[] {
                        in0,
                        in1}, callback, asyncState);
        }

        public bool EndfolderExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// The third argument is a string sent positionally after the two DTOs. No result is
        /// returned.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void duplicateContent(SecurityDTO in0, ContentDTO in1, string in2) {
            this.Invoke("duplicateContent", new object[] {
                        in0,
                        in1,
                        in2});
        }

        /// <summary>
        /// Builds the same three-element array as duplicateContent, string last.
        /// </summary>
        public System.IAsyncResult BeginduplicateContent(SecurityDTO in0, ContentDTO in1, string in2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("duplicateContent", new object[] {
                        in0,
                        in1,
                        in2}, callback, asyncState);
        }

        public void EndduplicateContent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Takes no arguments and returns a string from the getDavFileServletURLReturn element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.dav.solutions.garretra.com", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getDavFileServletURLReturn")]
        public string getDavFileServletURL() {
            object[] results = this.Invoke("getDavFileServletURL", new object[0]);
            // A reference cast, so a nil reply comes back as null rather than throwing.
            return ((string)(results[0]));
        }

        public System.IAsyncResult BegingetDavFileServletURL(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDavFileServletURL", new object[0], callback, asyncState);
        }

        public string EndgetDavFileServletURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// This operation and the four after it use a different request namespace from the
        /// repository operations above. Their request elements are qualified with that namespace
        /// instead.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        public void remove() {
            // No arguments and no result; only the call itself and any error matter.
            this.Invoke("remove", new object[0]);
        }

        public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("remove", new object[0], callback, asyncState);
        }

        public void Endremove(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Returns element 0 without a cast, so the caller gets whatever type the serializer
        /// decoded.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
        public object getPrimaryKey() {
            object[] results = this.Invoke("getPrimaryKey", new object[0]);
            return results[0];
        }

        public System.IAsyncResult BegingetPrimaryKey(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPrimaryKey", new object[0], callback, asyncState);
        }

        public object EndgetPrimaryKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return results[0];
        }

        /// <summary>
        /// Like getPrimaryKey, the reply is handed back as an uncast object.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
        public object getHandle() {
            object[] results = this.Invoke("getHandle", new object[0]);
            return results[0];
        }

        public System.IAsyncResult BegingetHandle(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getHandle", new object[0], callback, asyncState);
        }

        public object EndgetHandle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return results[0];
        }

        /// <summary>
        /// Uncast object result, read from the getEJBHomeReturn element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
        public object getEJBHome() {
            object[] results = this.Invoke("getEJBHome", new object[0]);
            return results[0];
        }

        public System.IAsyncResult BegingetEJBHome(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEJBHome", new object[0], callback, asyncState);
        }

        public object EndgetEJBHome(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return results[0];
        }

        /// <summary>
        /// Sends a single untyped argument. The serializer writes it by its runtime type, so that
        /// type must be a primitive or one of the classes registered with SoapInclude.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://repository-host.example:7001/GARRETRASolutions/services/RepositoryAccess")]
        [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
        public bool isIdentical(object in0) {
            object[] results = this.Invoke("isIdentical", new object[] {
                        in0});
            // Unboxing to bool throws NullReferenceException on a null reply.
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
    /// Passed first to most repository operations. Each public field is serialized under its own
    /// name within the type name and namespace given here, so renaming a field changes the element
    /// the server receives.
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
    /// Holds a single int. ContentDTO.typedId refers to this type.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ContentID", "http://client.dav.solutions.garretra.com")]
    public class ContentID {

        public int untypedId;
    }

    /// <summary>
    /// Four string fields. The type is registered on the proxy so it can be decoded where only
    /// object is declared.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ParameterTO", "storedprocess.managers.content.solutions.garretra.com")]
    public class ParameterTO {

        public string label;

        public string name;

        public string type;

        public string validValues;
    }

    /// <summary>
    /// A key/value table held as an array of mapItem entries.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("Map", "http://xml.apache.org/xml-soap")]
    public class Map {

        public mapItem[] item;
    }

    /// <summary>
    /// Both key and value are declared object, so each decodes to whatever runtime type the message
    /// names for it.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("mapItem", "http://xml.apache.org/xml-soap")]
    public class mapItem {

        public object key;

        public object value;
    }

    /// <summary>
    /// An ordered list of untyped items with no keys.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("Vector", "http://xml.apache.org/xml-soap")]
    public class Vector {

        public object[] item;
    }

    /// <summary>
    /// asOfDate is carried as a long, not a DateTime, so any conversion is left to the caller.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("SOAPLocator", "model.client.odcs.solutions.garretra.com")]
    public class SOAPLocator {

        public long asOfDate;

        public int[] localeIDs;
    }

    /// <summary>
    /// Has no fields and does not derive from System.Exception, so it is a message type and is
    /// never thrown. The include attributes let a value declared as this type be written or read as
    /// any of the three subclasses.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAServicesException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MetricException))]
    public class GARRETRAFrameworkException {
    }

    /// <summary>
    /// MetricException and GARRETRAServicesException both derive from this class. That is why they
    /// are included again at this level.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MetricException))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAServicesException))]
    public class GARRETRASolutionsException : GARRETRAFrameworkException {
    }

    /// <summary>
    /// Adds no fields. It differs from its base only in the SOAP type name and namespace it is
    /// written with.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("GARRETRAServicesException", "util.services.solutions.garretra.com")]
    public class GARRETRAServicesException : GARRETRASolutionsException {
    }

    /// <summary>
    /// Adds no fields. Like GARRETRAServicesException, it is distinguished only by its SOAP type
    /// name and namespace.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("MetricException", "client.metric.solutions.garretra.com")]
    public class MetricException : GARRETRASolutionsException {
    }

    /// <summary>
    /// Pairs a SecurityDTO with an array of ContextDTO entries.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ClientLoginDTO", "client.security.solutions.garretra.com")]
    public class ClientLoginDTO {

        public ContextDTO[] registry;

        public SecurityDTO security;
    }

    /// <summary>
    /// A flat record of connection-related strings plus a port and a protocol flag. No field refers
    /// to another type.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ContextDTO", "client.security.solutions.garretra.com")]
    public class ContextDTO {

        public string description;

        public string hostServerName;

        public string path;

        public int port;

        public string productName;

        public bool secureProtocol;

        public string serverIPAddress;

        public string softwareComponentName;

        public string specVersion;

        public string uri;
    }

    /// <summary>
    /// A flat record of string, int and bool fields. metadataCreated and metadataUpdated are
    /// strings, so no date parsing happens during deserialization.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ApplicationInfo", "http://config.framework.garretra.com")]
    public class ApplicationInfo {

        public string description;

        public int historyIdentifier;

        public string homePage;

        public string hostServerName;

        public string id;

        public string metadataCreated;

        public string metadataUpdated;

        public string name;

        public string path;

        public int port;

        public string productID;

        public string productName;

        public string protocol;

        public bool secureProtocol;

        public string serverIPAddress;

        public string softwareVersion;

        public string specVendor;

        public string specVersion;

        public string uri;

        public string uriWithHostName;

        public string uriWithIP;

        public string vendor;

        public string vendorIdentifier;

        public bool webapp;
    }

    /// <summary>
    /// Same shape as ClientLoginDTO, except its array holds ApplicationInfo entries instead of
    /// ContextDTO.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("LoginDTO", "client.security.solutions.garretra.com")]
    public class LoginDTO {

        public ApplicationInfo[] registry;

        public SecurityDTO security;
    }

    /// <summary>
    /// linkedItem and realItem are of this same type, so items can nest. The include attribute lets
    /// either slot hold a FolderDAVTo.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ContentItemTO", "http://managers.content.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FolderDAVTo))]
    public class ContentItemTO {

        public string GUID;

        public string ID;

        public string[] actions;

        public ContentItemTO linkedItem;

        public string name;

        public ContentItemTO realItem;

        public string type;
    }

    /// <summary>
    /// Inherits every ContentItemTO field and adds one string.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("FolderDAVTo", "folder.managers.content.solutions.garretra.com")]
    public class FolderDAVTo : ContentItemTO {

        public string DAVPath;
    }

    /// <summary>
    /// Three int arrays plus a double value. The serializer treats each array independently and
    /// enforces no relation between their lengths.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("MetricDTO", "dto.metric.solutions.garretra.com")]
    public class MetricDTO {

        public string description;

        public int[] dimensionIDs;

        public int[] hierarchyIDs;

        public int[] memberIDs;

        public string sourceSystemCode;

        public double value;

        public string valueColumnName;
    }

    /// <summary>
    /// Two int arrays of IDs and two single IDs. The serializer enforces no relation between them.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("SingleDimAxis", "soap.client.odcs.solutions.garretra.com")]
    public class SingleDimAxis {

        public int dimensionID;

        public int[] excludedMemberIDs;

        public int hierarchyID;

        public int[] memberIDs;
    }

    /// <summary>
    /// Abstract, so the serializer can never create it directly. A value declared as BaseDTO must
    /// arrive as MeasureDTO or ContentDTO, which the include attributes register. Its three fields
    /// are serialized along with each subclass's own fields.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("BaseDTO", "http://dto.solutions.garretra.com")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureDTO))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ContentDTO))]
    public abstract class BaseDTO {

        public string description;

        public int id;

        public string name;
    }

    /// <summary>
    /// Its date fields are longs, not DateTime values, so no date conversion happens here.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("MeasureDTO", "dto.metric.solutions.garretra.com")]
    public class MeasureDTO : BaseDTO {

        public long lastModifiedDate;

        public string measureDescription;

        public int measureForeignKey;

        public string measureName;

        public double measureValueNumber;

        public string objectId;

        public string objectTypeName;

        public string ownerName;

        public string sourceSystemCode;

        public int timePeriodForeignKey;

        public long validFromDate;

        public long validToDate;
    }

    /// <summary>
    /// The DTO passed as the second argument of every repository operation that takes a
    /// SecurityDTO, and returned by getContent and getContentForceRefresh. It adds several data
    /// fields to the inherited description, id and name.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute("ContentDTO", "client.dav.solutions.garretra.com")]
    public class ContentDTO : BaseDTO {

        /// <summary>
        /// The base64Binary data type makes these bytes travel as base64 text instead of as an
        /// encoded array of numbers.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")]
        public byte[] byteArray;

        public string contentAsString;

        /// <summary>
        /// contents, inputStream and serializable are declared object. To be serialized, their
        /// runtime values must be primitives or types registered with SoapInclude.
        /// </summary>
        public object contents;

        public string docType;

        public string fileName;

        public object inputStream;

        public string path;

        public object serializable;

        public int subID;

        public string type;

        /// <summary>
        /// Refers to the ContentID wrapper, which sits alongside the inherited int id and subID.
        /// </summary>
        public ContentID typedId;
    }
}
