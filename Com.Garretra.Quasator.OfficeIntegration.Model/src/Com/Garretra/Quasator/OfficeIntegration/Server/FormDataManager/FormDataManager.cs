/*
 * Calls two remote allocation operations over SOAP, allocateAndOffset and allocateProportionally,
 * and returns each one's single string result. Every call packs its arguments, from the leading
 * SecurityDTO to the trailing SOAPLocator, into an object array in declaration order. It passes
 * that array and the operation name to the base class's Invoke or BeginInvoke. The class holds no
 * fields, so all connection state lives in the base. The asynchronous path needs Begin first, then
 * End with the IAsyncResult that Begin returned.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormDataManager {
    /// <summary>
    /// SOAP client proxy for the form data service. Each operation is offered as a blocking call
    /// and as a Begin/End pair that send the same message. SoapInclude lets the serializer handle
    /// GARRETRAFrameworkException where only a base type is declared.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FormDataManagerSoapBinding", Namespace="http://appserver.example:7001/garretra/solutions/finance/startup/services/FormDataManager")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
    public class FormDataManager : Com.Garretra.Quasator.OfficeIntegration.Model.SOAPService {
        /// <summary>
        /// Leaves every connection setting to the base class's parameterless constructor.
        /// </summary>
        public FormDataManager() {
        }

        /// <summary>
        /// Passes the secure flag, name, port, path and servlet unchanged to the base SOAPService
        /// constructor; nothing is checked here.
        /// </summary>
        public FormDataManager(bool secure, string name, int port, string path, string servlet)
        :
            base(secure, name, port, path, servlet){
        }

        /// <summary>
        /// The empty SOAPAction and the finance namespace on request and response describe an
        /// RPC-style call, and the return mapping reads the reply element named result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="garretra/solutions/finance", ResponseNamespace="garretra/solutions/finance")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string allocateAndOffset(SecurityDTO securityDTO, int intVal, int intVal0, int intVal1, double doubleVal, int intVal2, int[] ints, int intVal3, int intVal4, int[] ints0, int[] ints1, int[] ints2, SOAPLocator sOAPLocator) {
            // Each array slot is matched by index to the parameter in the same position of this
            // signature, so swapping two int entries would still serialize but send the values
            // under the wrong names.
            object[] results = this.Invoke("allocateAndOffset", new object[] {
                        securityDTO,
                        intVal,
                        intVal0,
                        intVal1,
                        doubleVal,
                        intVal2,
                        ints,
                        intVal3,
                        intVal4,
                        ints0,
                        ints1,
                        ints2,
                        sOAPLocator});
            // The reply holds one value: a null result returns null, and a value of any other type
            // throws InvalidCastException at this cast.
            return ((string)(results[0]));
        }

        /// <summary>
        /// This method has no SOAP attributes of its own; the name string passed to BeginInvoke
        /// ties it to the mapping declared on allocateAndOffset.
        /// </summary>
        public System.IAsyncResult BeginallocateAndOffset(SecurityDTO securityDTO, int intVal, int intVal0, int intVal1, double doubleVal, int intVal2, int[] ints, int intVal3, int intVal4, int[] ints0, int[] ints1, int[] ints2, SOAPLocator sOAPLocator, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("allocateAndOffset", new object[] {
                        securityDTO,
                        intVal,
                        intVal0,
                        intVal1,
                        doubleVal,
                        intVal2,
                        ints,
                        intVal3,
                        intVal4,
                        ints0,
                        ints1,
                        ints2,
                        sOAPLocator}, callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult from BeginallocateAndOffset; EndInvoke waits if the call
        /// is still running, and any server fault surfaces here rather than in Begin.
        /// </summary>
        public string EndallocateAndOffset(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Uses the same RPC mapping as allocateAndOffset, under its own operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="garretra/solutions/finance", ResponseNamespace="garretra/solutions/finance")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string allocateProportionally(SecurityDTO securityDTO, int intVal, int intVal0, int intVal1, int intVal2, int intVal3, double doubleVal, double doubleVal0, int[] ints, int intVal4, int intVal5, int intVal6, int[] ints0, int[] ints1, int[] ints2, int[] ints3, int[] ints4, SOAPLocator sOAPLocator) {
            // Eighteen values go out in signature order: the DTO, five ints, two doubles, an int
            // array, three ints, five int arrays and then the locator.
            object[] results = this.Invoke("allocateProportionally", new object[] {
                        securityDTO,
                        intVal,
                        intVal0,
                        intVal1,
                        intVal2,
                        intVal3,
                        doubleVal,
                        doubleVal0,
                        ints,
                        intVal4,
                        intVal5,
                        intVal6,
                        ints0,
                        ints1,
                        ints2,
                        ints3,
                        ints4,
                        sOAPLocator});
            return ((string)(results[0]));
        }

        /// <summary>
        /// The callback and asyncState are not sent to the server; BeginInvoke keeps them and hands
        /// them back through the IAsyncResult when the call completes.
        /// </summary>
        public System.IAsyncResult BeginallocateProportionally(SecurityDTO securityDTO, int intVal, int intVal0, int intVal1, int intVal2, int intVal3, double doubleVal, double doubleVal0, int[] ints, int intVal4, int intVal5, int intVal6, int[] ints0, int[] ints1, int[] ints2, int[] ints3, int[] ints4, SOAPLocator sOAPLocator, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("allocateProportionally", new object[] {
                        securityDTO,
                        intVal,
                        intVal0,
                        intVal1,
                        intVal2,
                        intVal3,
                        doubleVal,
                        doubleVal0,
                        ints,
                        intVal4,
                        intVal5,
                        intVal6,
                        ints0,
                        ints1,
                        ints2,
                        ints3,
                        ints4,
                        sOAPLocator}, callback, asyncState);
        }

        /// <summary>
        /// Like EndallocateAndOffset, it takes the first reply element as a string, so a result of
        /// any other type throws InvalidCastException.
        /// </summary>
        public string EndallocateProportionally(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
