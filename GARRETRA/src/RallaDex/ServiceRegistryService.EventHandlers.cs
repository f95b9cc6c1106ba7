/*
 * Completion callbacks for the client's asynchronous calls, one delegate per call, plus an
 * event-args class that holds a finished getServices call's raw results and hands out the first
 * one as a typed array. Property is an empty type for XML serialization.
 */
namespace RallaDex {
    
    
    /// <remarks/>
    public delegate void getServicesCompletedEventHandler(object sender, getServicesCompletedEventArgs e);
    
    /// <remarks/>
    public delegate void getServicesExCompletedEventHandler(object sender, getServicesExCompletedEventArgs e);
    
    /// <remarks/>
    public delegate void getServicesFilteredByKeywordCompletedEventHandler(object sender, getServicesFilteredByKeywordCompletedEventArgs e);
    
    /// <remarks/>
    public delegate void getServiceCompletedEventHandler(object sender, getServiceCompletedEventArgs e);
    
    /// <remarks/>
    public delegate void getServiceForVersionCompletedEventHandler(object sender, getServiceForVersionCompletedEventArgs e);
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class getServicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Internal: the results, the failure and the cancelled flag arrive together from the code
        /// that finished the call, and the base class keeps the last three.
        /// </summary>
        internal getServicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetServicesResponseService[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // RaiseExceptionIfNecessary throws when the call failed or was cancelled, so
                // results is read only for a completed call. Element 0 must be the response array;
                // a null results array or another element type throws here instead.
                return ((GetServicesResponseService[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garretra.com/xml/schema/garretra-svcs/serviceregistry-9.2")]
    public partial class Property {
    }
}
