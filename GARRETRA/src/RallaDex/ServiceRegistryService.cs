namespace RallaDex {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceRegistryInterfaceSoap11", Namespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2")]
    public partial class ServiceRegistry : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback getServicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getServicesExOperationCompleted;
        
        private System.Threading.SendOrPostCallback getServicesFilteredByKeywordOperationCompleted;
        
        private System.Threading.SendOrPostCallback getServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback getServiceForVersionOperationCompleted;
        
        /// <remarks/>
        public ServiceRegistry() {
            this.Url = "http://registry-host.example:8081/SASWIPSoapServices/services/ServiceRegistry";
        }

        /// <remarks/>
        public event getServicesCompletedEventHandler getServicesCompleted;
        
        /// <remarks/>
        public event getServicesExCompletedEventHandler getServicesExCompleted;
        
        /// <remarks/>
        public event getServicesFilteredByKeywordCompletedEventHandler getServicesFilteredByKeywordCompleted;
        
        /// <remarks/>
        public event getServiceCompletedEventHandler getServiceCompleted;

        /// <remarks/>
        public event getServiceForVersionCompletedEventHandler getServiceForVersionCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2/ServiceRegistryInterface/getS" +
            "ervices", RequestElementName="GetServices", RequestNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", ResponseElementName="GetServicesResponse", ResponseNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetServicesResult")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Service", IsNullable=false)]
        public GetServicesResponseService[] getServices() {
            object[] results = this.Invoke("getServices", new object[0]);
            return ((GetServicesResponseService[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetServices(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getServices", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public GetServicesResponseService[] EndgetServices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetServicesResponseService[])(results[0]));
        }
        
        /// <remarks/>
        public void getServicesAsync() {
            this.getServicesAsync(null);
        }
        
        /// <remarks/>
        public void getServicesAsync(object userState) {
            if ((this.getServicesOperationCompleted == null)) {
                this.getServicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetServicesOperationCompleted);
            }
            this.InvokeAsync("getServices", new object[0], this.getServicesOperationCompleted, userState);
        }
        
        private void OngetServicesOperationCompleted(object arg) {
            if ((this.getServicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getServicesCompleted(this, new getServicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2/ServiceRegistryInterface/getS" +
            "ervicesEx", RequestElementName="GetServicesEx", RequestNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", ResponseElementName="GetServicesExResponse", ResponseNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisteredService")]
        public RegisteredService[] getServicesEx() {
            object[] results = this.Invoke("getServicesEx", new object[0]);
            return ((RegisteredService[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetServicesEx(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getServicesEx", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public RegisteredService[] EndgetServicesEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisteredService[])(results[0]));
        }
        
        /// <remarks/>
        public void getServicesExAsync() {
            this.getServicesExAsync(null);
        }
        
        /// <remarks/>
        public void getServicesExAsync(object userState) {
            if ((this.getServicesExOperationCompleted == null)) {
                this.getServicesExOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetServicesExOperationCompleted);
            }
            this.InvokeAsync("getServicesEx", new object[0], this.getServicesExOperationCompleted, userState);
        }
        
        private void OngetServicesExOperationCompleted(object arg) {
            if ((this.getServicesExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getServicesExCompleted(this, new getServicesExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2/ServiceRegistryInterface/getS" +
            "ervicesFilteredByKeyword", RequestElementName="GetServicesFilteredByKeyword", RequestNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", ResponseElementName="GetServicesFilteredByKeywordResponse", ResponseNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisteredService")]
        public RegisteredService[] getServicesFilteredByKeyword([System.Xml.Serialization.XmlElementAttribute("Keyword")] string[] Keyword) {
            object[] results = this.Invoke("getServicesFilteredByKeyword", new object[] {
                        Keyword});
            return ((RegisteredService[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetServicesFilteredByKeyword(string[] Keyword, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getServicesFilteredByKeyword", new object[] {
                        Keyword}, callback, asyncState);
        }
        
        /// <remarks/>
        public RegisteredService[] EndgetServicesFilteredByKeyword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisteredService[])(results[0]));
        }
        
        /// <remarks/>
        public void getServicesFilteredByKeywordAsync(string[] Keyword) {
            this.getServicesFilteredByKeywordAsync(Keyword, null);
        }
        
        /// <remarks/>
        public void getServicesFilteredByKeywordAsync(string[] Keyword, object userState) {
            if ((this.getServicesFilteredByKeywordOperationCompleted == null)) {
                this.getServicesFilteredByKeywordOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetServicesFilteredByKeywordOperationCompleted);
            }
            this.InvokeAsync("getServicesFilteredByKeyword", new object[] {
                        Keyword}, this.getServicesFilteredByKeywordOperationCompleted, userState);
        }
        
        private void OngetServicesFilteredByKeywordOperationCompleted(object arg) {
            if ((this.getServicesFilteredByKeywordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getServicesFilteredByKeywordCompleted(this, new getServicesFilteredByKeywordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2/ServiceRegistryInterface/getS" +
            "ervice", RequestElementName="GetService", RequestNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", ResponseElementName="GetServiceResponse", ResponseNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisteredService")]
        public RegisteredService getService(string Name) {
            object[] results = this.Invoke("getService", new object[] {
                        Name});
            return ((RegisteredService)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetService(string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getService", new object[] {
                        Name}, callback, asyncState);
        }
        
        /// <remarks/>
        public RegisteredService EndgetService(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisteredService)(results[0]));
        }
        
        /// <remarks/>
        public void getServiceAsync(string Name) {
            this.getServiceAsync(Name, null);
        }
        
        /// <remarks/>
        public void getServiceAsync(string Name, object userState) {
            if ((this.getServiceOperationCompleted == null)) {
                this.getServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetServiceOperationCompleted);
            }
            this.InvokeAsync("getService", new object[] {
                        Name}, this.getServiceOperationCompleted, userState);
        }
        
        private void OngetServiceOperationCompleted(object arg) {
            if ((this.getServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getServiceCompleted(this, new getServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2/ServiceRegistryInterface/getS" +
            "erviceForVersion", RequestElementName="GetServiceForVersion", RequestNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", ResponseElementName="GetServiceForVersionResponse", ResponseNamespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisteredService")]
        public RegisteredService getServiceForVersion(string Name, int MajorVersion, int MinorVersion, int MicroVersion, [System.Xml.Serialization.XmlIgnoreAttribute()] bool MicroVersionSpecified) {
            object[] results = this.Invoke("getServiceForVersion", new object[] {
                        Name,
                        MajorVersion,
                        MinorVersion,
                        MicroVersion,
                        MicroVersionSpecified});
            return ((RegisteredService)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetServiceForVersion(string Name, int MajorVersion, int MinorVersion, int MicroVersion, bool MicroVersionSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getServiceForVersion", new object[] {
                        Name,
                        MajorVersion,
                        MinorVersion,
                        MicroVersion,
                        MicroVersionSpecified}, callback, asyncState);
        }
        
        /// <remarks/>
        public RegisteredService EndgetServiceForVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisteredService)(results[0]));
        }
        
        /// <remarks/>
        public void getServiceForVersionAsync(string Name, int MajorVersion, int MinorVersion, int MicroVersion, bool MicroVersionSpecified) {
            this.getServiceForVersionAsync(Name, MajorVersion, MinorVersion, MicroVersion, MicroVersionSpecified, null);
        }
        
        /// <remarks/>
        public void getServiceForVersionAsync(string Name, int MajorVersion, int MinorVersion, int MicroVersion, bool MicroVersionSpecified, object userState) {
            if ((this.getServiceForVersionOperationCompleted == null)) {
                this.getServiceForVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetServiceForVersionOperationCompleted);
            }
            this.InvokeAsync("getServiceForVersion", new object[] {
                        Name,
                        MajorVersion,
                        MinorVersion,
                        MicroVersion,
                        MicroVersionSpecified}, this.getServiceForVersionOperationCompleted, userState);
        }
        
        private void OngetServiceForVersionOperationCompleted(object arg) {
            if ((this.getServiceForVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getServiceForVersionCompleted(this, new getServiceForVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2")]
    public partial class GetServicesResponseService {
        
        private string nameField;
        
        private string interfaceField;
        
        private string urlField;
        
        private bool securedField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Interface {
            get {
                return this.interfaceField;
            }
            set {
                this.interfaceField = value;
            }
        }
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        public bool Secured {
            get {
                return this.securedField;
            }
            set {
                this.securedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2")]
    public partial class RegisteredService {
        
        private string nameField;
        
        private string interfaceField;
        
        private string urlField;
        
        private bool securedField;
        
        private int majorVersionField;
        
        private int minorVersionField;
        
        private int microVersionField;

        private string[] keywordField;

        private Property[] propertyField;

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Interface {
            get {
                return this.interfaceField;
            }
            set {
                this.interfaceField = value;
            }
        }
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }

        /// <remarks/>
        public bool Secured {
            get {
                return this.securedField;
            }
            set {
                this.securedField = value;
            }
        }
        
        /// <remarks/>
        public int MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }
        
        /// <remarks/>
        public int MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
            }
        }
        
        /// <remarks/>
        public int MicroVersion {
            get {
                return this.microVersionField;
            }
            set {
                this.microVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Keyword")]
        public string[] Keyword {
            get {
                return this.keywordField;
            }
            set {
                this.keywordField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                return this.propertyField;
            }
            set {
                this.propertyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getServicesExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getServicesExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RegisteredService[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegisteredService[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getServicesFilteredByKeywordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getServicesFilteredByKeywordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RegisteredService[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegisteredService[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getServiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RegisteredService Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegisteredService)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getServiceForVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getServiceForVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RegisteredService Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegisteredService)(this.results[0]));
            }
        }
    }
}
