/*
 * Wraps a remote SOAP service behind a proxy class, and defines the data types that travel in its
 * messages plus two small converters. Each remote operation on the proxy comes in three forms: a
 * blocking call, and a Begin/End pair in which the End method must be handed the IAsyncResult that
 * its Begin method returned. All three forms put the arguments into an object array in parameter
 * order and pass it, with the operation name as a string, to the inherited Invoke, BeginInvoke or
 * EndInvoke, then cast the first element of the returned array. The DTO classes are public-field
 * types whose SOAP type names and namespaces are fixed by attributes; include attributes let the
 * serializer recognize subclasses where a base type is declared. Converter copies a FormDataDTO
 * into a WritebackDTO, and DimensionMemberDTOSet pairs a dimension with its members for each
 * DimHierDetails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.FormDataManager;



    namespace Com.Garretra.Quasator.OfficeIntegration.Server.MeasureExportManager {


        /// <summary>
        /// The debugger steps over these members, design tools open the class in code view, and the
        /// binding attribute names the SOAP binding its operations belong to. The include
        /// attributes register the root exception type, SingleDimAxis and BaseFinanceDTO with the
        /// serializer, so values of those types and their registered subclasses can be written and
        /// read even where a signature declares only a base type.
        /// </summary>
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Web.Services.WebServiceBindingAttribute(Name="MeasureExportManagerSoapBinding", Namespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
            "ger")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRAFrameworkException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(SingleDimAxis))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(BaseFinanceDTO))]
        public class MeasureExportManager : SOAPService  {
            
            /// <summary>
            /// Builds the proxy through the base class's parameterless constructor and adds nothing
            /// of its own.
            /// </summary>
            public MeasureExportManager() : 
                    base() {
            }
            
            /// <summary>
            /// Passes all five values to the base constructor unchanged and in the same order, so
            /// any settings they carry are held by the base class rather than by this proxy.
            /// </summary>
            public MeasureExportManager(bool secure, String name, int port, String path, String servlet) :
                base(secure, name, port, path, servlet) {
            }

            /// <summary>
            /// Every remote operation carries an RPC attribute like this one with an empty action
            /// string and separate request and response namespaces; the return attribute names the
            /// element that holds the result, which is why each operation's return element name
            /// differs.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("exportReturn")]
            public string export(SecurityDTO in0, MeasureDTO in1, MetricDTO[] in2, SOAPLocator in3) {
                // The name string and the order of the array must stay in step with this method's
                // parameter list and attributes, because the inherited Invoke receives only the
                // name and the positional arguments.
                object[] results = this.Invoke("export", new object[] {
                            in0,
                            in1,
                            in2,
                            in3});
                // The first element of the result array holds the operation's return value. A null
                // result stays null after the string cast, while a value of any other type raises
                // InvalidCastException.
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Starts the same operation without blocking and returns at once. The callback and
            /// state are passed straight through, and the returned handle must later be given to
            /// Endexport to collect the string.
            /// </summary>
            public System.IAsyncResult Beginexport(SecurityDTO in0, MeasureDTO in1, MetricDTO[] in2, SOAPLocator in3, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("export", new object[] {
                            in0,
                            in1,
                            in2,
                            in3}, callback, asyncState);
            }
            
            /// <summary>
            /// Blocks until the call started by Beginexport completes and unwraps its result the
            /// same way the synchronous export does. The handle must come from Beginexport, since
            /// EndInvoke alone cannot tell which operation it belongs to and the cast assumes a
            /// string result.
            /// </summary>
            public string Endexport(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Differs from export only in the two int arrays placed between the MeasureDTO and the
            /// MetricDTO array; all six arguments keep their positions in the request.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("exportToSingleMetricTableReturn")]
            public string exportToSingleMetricTable(SecurityDTO in0, MeasureDTO in1, int[] in2, int[] in3, MetricDTO[] in4, SOAPLocator in5) {
                // Six arguments are packed here, so a parameter that is added or reordered must be
                // changed in this method, in its Begin form and in the request array alike.
                object[] results = this.Invoke("exportToSingleMetricTable", new object[] {
                            in0,
                            in1,
                            in2,
                            in3,
                            in4,
                            in5});
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Starts exportToSingleMetricTable asynchronously with the same six arguments in the
            /// same order as the blocking form.
            /// </summary>
            public System.IAsyncResult BeginexportToSingleMetricTable(SecurityDTO in0, MeasureDTO in1, int[] in2, int[] in3, MetricDTO[] in4, SOAPLocator in5, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("exportToSingleMetricTable", new object[] {
                            in0,
                            in1,
                            in2,
                            in3,
                            in4,
                            in5}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string result of a call started by BeginexportToSingleMetricTable.
            /// </summary>
            public string EndexportToSingleMetricTable(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Takes a single MetricDTO rather than an array, followed by an int, two SingleDimAxis
            /// arrays, a bool and an int array, and ends with the SOAPLocator like the other export
            /// calls.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("exportWithQueryReturn")]
            public string exportWithQuery(SecurityDTO in0, MeasureDTO in1, MetricDTO in2, int in3, SingleDimAxis[] in4, SingleDimAxis[] in5, bool in6, int[] in7, SOAPLocator in8) {
                // Nine arguments are sent positionally. Because the two SingleDimAxis arrays share
                // one type, swapping them by mistake still compiles but sends them under each
                // other's position.
                object[] results = this.Invoke("exportWithQuery", new object[] {
                            in0,
                            in1,
                            in2,
                            in3,
                            in4,
                            in5,
                            in6,
                            in7,
                            in8});
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Asynchronous form of exportWithQuery; the nine arguments must be ordered exactly as
            /// in the blocking form.
            /// </summary>
            public System.IAsyncResult BeginexportWithQuery(SecurityDTO in0, MeasureDTO in1, MetricDTO in2, int in3, SingleDimAxis[] in4, SingleDimAxis[] in5, bool in6, int[] in7, SOAPLocator in8, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("exportWithQuery", new object[] {
                            in0,
                            in1,
                            in2,
                            in3,
                            in4,
                            in5,
                            in6,
                            in7,
                            in8}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string result of a call started by BeginexportWithQuery.
            /// </summary>
            public string EndexportWithQuery(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string)(results[0]));
            }
            
            /// <summary>
            /// Needs only the SecurityDTO and returns an array of strings rather than a single
            /// string.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getMeasureCategoryReturn")]
            public string[] getMeasureCategory(SecurityDTO in0) {
                object[] results = this.Invoke("getMeasureCategory", new object[] {
                            in0});
                // The string array cast succeeds only if the result is a string array or null; a
                // null result is handed to the caller unchanged.
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Starts getMeasureCategory asynchronously; pair it with EndgetMeasureCategory.
            /// </summary>
            public System.IAsyncResult BegingetMeasureCategory(SecurityDTO in0, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getMeasureCategory", new object[] {
                            in0}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string array of a call started by BegingetMeasureCategory.
            /// </summary>
            public string[] EndgetMeasureCategory(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Sends the SecurityDTO together with one string argument and returns a string array.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getMeasureByCategoryReturn")]
            public string[] getMeasureByCategory(SecurityDTO in0, string in1) {
                object[] results = this.Invoke("getMeasureByCategory", new object[] {
                            in0,
                            in1});
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Starts getMeasureByCategory asynchronously with the same two arguments in the same
            /// order.
            /// </summary>
            public System.IAsyncResult BegingetMeasureByCategory(SecurityDTO in0, string in1, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getMeasureByCategory", new object[] {
                            in0,
                            in1}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string array of a call started by BegingetMeasureByCategory.
            /// </summary>
            public string[] EndgetMeasureByCategory(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Sends the SecurityDTO and two int arrays, which are serialized as given, and returns
            /// a string array.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getMetricColumnsReturn")]
            public string[] getMetricColumns(SecurityDTO in0, int[] in1, int[] in2) {
                object[] results = this.Invoke("getMetricColumns", new object[] {
                            in0,
                            in1,
                            in2});
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Starts getMetricColumns asynchronously with the same three arguments in the same
            /// order.
            /// </summary>
            public System.IAsyncResult BegingetMetricColumns(SecurityDTO in0, int[] in1, int[] in2, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getMetricColumns", new object[] {
                            in0,
                            in1,
                            in2}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string array of a call started by BegingetMetricColumns.
            /// </summary>
            public string[] EndgetMetricColumns(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Has the same signature shape as getMeasureByCategory but goes to a different
            /// operation name and return element.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://interfaces.ejb.core.models.finance.solutions.vendor.example", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getMeasureNamesReturn")]
            public string[] getMeasureNames(SecurityDTO in0, string in1) {
                object[] results = this.Invoke("getMeasureNames", new object[] {
                            in0,
                            in1});
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// Starts getMeasureNames asynchronously; pair it with EndgetMeasureNames.
            /// </summary>
            public System.IAsyncResult BegingetMeasureNames(SecurityDTO in0, string in1, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getMeasureNames", new object[] {
                            in0,
                            in1}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the string array of a call started by BegingetMeasureNames.
            /// </summary>
            public string[] EndgetMeasureNames(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((string[])(results[0]));
            }
            
            /// <summary>
            /// This operation and the four after it use a request namespace that differs from the
            /// one used by the export and lookup operations above, so the two groups cannot share
            /// one attribute value.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            public void remove() {
                // The empty argument array sends no parameters, and whatever Invoke returns is
                // discarded because the method returns void.
                this.Invoke("remove", new object[0]);
            }
            
            /// <summary>
            /// Starts remove asynchronously; Endremove must still be called with the handle to
            /// complete the call.
            /// </summary>
            public System.IAsyncResult Beginremove(System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("remove", new object[0], callback, asyncState);
            }
            
            /// <summary>
            /// Waits for the call begun by Beginremove and ignores any results.
            /// </summary>
            public void Endremove(System.IAsyncResult asyncResult) {
                this.EndInvoke(asyncResult);
            }
            
            /// <summary>
            /// The declared return type is object, so the caller receives the value in whatever
            /// type the deserializer produced.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getPrimaryKeyReturn")]
            public object getPrimaryKey() {
                object[] results = this.Invoke("getPrimaryKey", new object[0]);
                // Casting to object never fails, so the value, null included, passes through as
                // deserialized.
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Starts getPrimaryKey asynchronously; pair it with EndgetPrimaryKey.
            /// </summary>
            public System.IAsyncResult BegingetPrimaryKey(System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getPrimaryKey", new object[0], callback, asyncState);
            }
            
            /// <summary>
            /// Collects the untyped result of a call started by BegingetPrimaryKey.
            /// </summary>
            public object EndgetPrimaryKey(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Takes no arguments and returns the deserialized result untyped.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getHandleReturn")]
            public object getHandle() {
                object[] results = this.Invoke("getHandle", new object[0]);
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Starts getHandle asynchronously; pair it with EndgetHandle.
            /// </summary>
            public System.IAsyncResult BegingetHandle(System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getHandle", new object[0], callback, asyncState);
            }
            
            /// <summary>
            /// Collects the untyped result of a call started by BegingetHandle.
            /// </summary>
            public object EndgetHandle(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Takes no arguments and returns the deserialized result untyped, like getHandle.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("getEJBHomeReturn")]
            public object getEJBHome() {
                object[] results = this.Invoke("getEJBHome", new object[0]);
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Starts getEJBHome asynchronously; pair it with EndgetEJBHome.
            /// </summary>
            public System.IAsyncResult BegingetEJBHome(System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("getEJBHome", new object[0], callback, asyncState);
            }
            
            /// <summary>
            /// Collects the untyped result of a call started by BegingetEJBHome.
            /// </summary>
            public object EndgetEJBHome(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((object)(results[0]));
            }
            
            /// <summary>
            /// Sends one untyped argument and expects a boolean back. The argument's runtime type
            /// has to be one the serializer knows, since the parameter declares only object.
            /// </summary>
            [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://ejb.javax", ResponseNamespace="http://soaphost.example:7001/app/solutions/finance/startup/services/MeasureExportMana" +
                "ger")]
            [return: System.Xml.Serialization.SoapElementAttribute("isIdenticalReturn")]
            public bool isIdentical(object in0) {
                object[] results = this.Invoke("isIdentical", new object[] {
                            in0});
                // Unboxing to bool throws NullReferenceException if the result element is null,
                // and InvalidCastException if it holds any other type.
                return ((bool)(results[0]));
            }
            
            /// <summary>
            /// Starts isIdentical asynchronously; pair it with EndisIdentical.
            /// </summary>
            public System.IAsyncResult BeginisIdentical(object in0, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke("isIdentical", new object[] {
                            in0}, callback, asyncState);
            }
            
            /// <summary>
            /// Collects the bool of a call started by BeginisIdentical, with the same unboxing
            /// rules as the blocking form.
            /// </summary>
            public bool EndisIdentical(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((bool)(results[0]));
            }
        }
        
        /// <summary>
        /// Sent as the first argument of every data operation on the proxy. Its five public fields
        /// are serialized under the SOAP type name and namespace given here.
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
        /// Root of a five-level chain: each subclass below derives from the one before it. Each
        /// level lists every type beneath it as an include, so the serializer can recognize any of
        /// them where the root type appears.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("GARRETRAFrameworkException", "commons.framework.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(GARRETRASolutionsException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
        public class GARRETRAFrameworkException {
        }
        
        /// <summary>
        /// Second level of the chain; it lists only the three types that derive from it.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("GARRETRASolutionsException", "solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
        public class GARRETRASolutionsException : GARRETRAFrameworkException {
        }
        
        /// <summary>
        /// Third level of the chain; it lists the two types that derive from it.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FinanceException", "models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceServerException))]
        public class FinanceException : GARRETRASolutionsException {
        }
        
        /// <summary>
        /// Fourth level of the chain; it lists only InvalidSecurityDTOException.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FinanceServerException", "models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(InvalidSecurityDTOException))]
        public class FinanceServerException : FinanceException {
        }
        
        /// <summary>
        /// Deepest type in the chain, so it needs no include attributes.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("InvalidSecurityDTOException", "models.finance.solutions.garretra.com")]
        public class InvalidSecurityDTOException : FinanceServerException {
        }
        
        /// <summary>
        /// Used as the element type of both axis arrays in exportWithQuery. It carries one
        /// dimension and hierarchy ID, plus two arrays of member IDs and excluded member IDs.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("SingleDimAxis", "soap.client.odcs.solutions.garretra.com")]
        public class SingleDimAxis {
            public int dimensionID;
            public int[] excludedMemberIDs;
            public int hierarchyID;
            public int[] memberIDs;
        }
        
        /// <summary>
        /// Passed as the last argument of every export operation; both of its fields are serialized
        /// as they are set.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("SOAPLocator", "model.client.odcs.solutions.garretra.com")]
        public class SOAPLocator {
            public long asOfDate;
            public int[] localeIDs;
        }

        /// <summary>
        /// Sent as an array by export and exportToSingleMetricTable, and as a single value by
        /// exportWithQuery. Its dimension, hierarchy and member arrays are separate fields, and
        /// nothing in this type keeps their lengths equal.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("MetricDTO", "dto.core.models.finance.solutions.garretra.com")]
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
        /// Abstract, so only its concrete subclasses can be serialized. Its single ID field is
        /// inherited by every subclass, and the include list covers all of them, both direct and
        /// indirect, because fields typed BaseEntityID can hold any of them.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("BaseEntityID", "models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(TemplateID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(ResultID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormSetID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormID))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(LinkedSlicerID))]
        public abstract class BaseEntityID {
            public int untypedID;
        }
        
        /// <summary>
        /// Adds no fields; it only gives an ID its own SOAP type name, and MeasureDTO's id field is
        /// declared with this type.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("MeasureID", "core.models.finance.solutions.garretra.com")]
        public class MeasureID : BaseEntityID {
        }
        
        /// <summary>
        /// Abstract middle layer whose only concrete subclass is FormTemplateID, which it names
        /// again as an include.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("TemplateID", "core.models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FormTemplateID))]
        public abstract class TemplateID : BaseEntityID {
        }
        
        /// <summary>
        /// Adds no fields to TemplateID; it exists so a serialized ID can carry this specific type
        /// name.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FormTemplateID", "planning.models.finance.solutions.garretra.com")]
        public class FormTemplateID : TemplateID {
        }
        
        /// <summary>
        /// Adds no fields; only the SOAP type name and namespace distinguish it from the other ID
        /// types.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("ResultID", "cycle.models.finance.solutions.garretra.com")]
        public class ResultID : BaseEntityID {
            
        }
        
        /// <summary>
        /// Adds no fields to BaseEntityID.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FormSetID", "planning.models.finance.solutions.garretra.com")]
        public class FormSetID : BaseEntityID {
        }
        
        /// <summary>
        /// Adds no fields to BaseEntityID.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FormID", "planning.models.finance.solutions.garretra.com")]
        public class FormID : BaseEntityID {
        }
        
        /// <summary>
        /// Adds no fields to BaseEntityID.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("LinkedSlicerID", "slicer.models.finance.solutions.garretra.com")]
        public class LinkedSlicerID : BaseEntityID {
        }
        
        /// <summary>
        /// Abstract root of the finance DTOs, holding the fields shared by FinanceDTO and
        /// MeasureDTO. Because the proxy class also includes this type, a MeasureDTO argument is
        /// serialized with its full inherited field set.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("BaseFinanceDTO", "models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(FinanceDTO))]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureDTO))]
        public abstract class BaseFinanceDTO {
            /// <summary>
            /// Declared with the base ID type, so it can hold any of the ID subclasses listed on
            /// BaseEntityID.
            /// </summary>
            public BaseEntityID baseEntityId;
            public string objectId;
            public int objectState;
        }
        
        /// <summary>
        /// Abstract layer that adds a name and a description; MeasureDTO is its only subclass here.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("FinanceDTO", "models.finance.solutions.garretra.com")]
        [System.Xml.Serialization.SoapIncludeAttribute(typeof(MeasureDTO))]
        public abstract class FinanceDTO : BaseFinanceDTO {
            public string description;
            public string name;
        }
        
        /// <summary>
        /// Concrete DTO passed as the second argument of each export operation. It inherits
        /// description, name, the object fields and baseEntityId, and adds its own typed id and
        /// measure fields beside them.
        /// </summary>
        [System.Xml.Serialization.SoapTypeAttribute("MeasureDTO", "dto.core.models.finance.solutions.garretra.com")]
        public class MeasureDTO : FinanceDTO {
            /// <summary>
            /// A separate field from the inherited baseEntityId, typed specifically as MeasureID;
            /// the two are not linked by any code here.
            /// </summary>
            public MeasureID id;
            /// <summary>
            /// The date and time fields are plain long values, sent as set, with no conversion in
            /// this type.
            /// </summary>
            public long lastModifiedDate;
            public string measureDescription;
            public int measureForeignKey;
            public string measureName;
            public double measureValueNumber;
            public string objectTypeName;
            public string ownerName;
            public string sourceSystemCode;
            public int timePeriodForeignKey;
            public long validFromDate;
            public long validToDate;
        }
    }
    namespace Com.Garretra.Quasator.OfficeIntegration.Server.FormDataManager
    {
        
        
        /// <summary>
        /// Carries one cell change for Converter.convert. Unlike the SOAP types, it has no
        /// serialization attributes.
        /// </summary>
        public class FormDataDTO
        {
            
            /// <summary>
            /// Copied unchanged into WritebackDTO.VCube by Converter.convert.
            /// </summary>
            public int VCube;
            
            public int[] dimensions;
            
            public int factSetID;
            
            /// <summary>
            /// Becomes fmObjectId in the converted DTO, and its negation becomes
            /// calculatedFmObjectId.
            /// </summary>
            public int formSetID;
            
            public int[] members;
            
            public double newValue;
            
            public double oldValue;
            
            /// <summary>
            /// May be left null; Converter.convert then substitutes an empty array.
            /// </summary>
            public int[] readMembers;
        }
    }

namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    /// <summary>
    /// Stateless static helper that maps a FormDataDTO into a WritebackDTO.
    /// </summary>
    public class Converter {

        /// <summary>
        /// Builds a new WritebackDTO field by field from the form data and never changes its input.
        /// The array fields are assigned directly and are not copied here.
        /// </summary>
        public static WritebackDTO convert(FormDataDTO fdDTO) {
            WritebackDTO wbDTO = new WritebackDTO();

            wbDTO.dimensionIds = fdDTO.dimensions;
            wbDTO.factSetId = fdDTO.factSetID;
            wbDTO.fmObjectId = fdDTO.formSetID;
            wbDTO.memberIds = fdDTO.members;
            wbDTO.newValue = fdDTO.newValue;
            wbDTO.oldValue = fdDTO.oldValue;
            // Read member ids are copied from the form data; when none are set, an empty array is
            // sent.
            wbDTO.readMemberIds = fdDTO.readMembers ?? new int[0];
            wbDTO.VCube = fdDTO.VCube;
            // Derives calculatedFmObjectId by negating the form set ID just stored in fmObjectId.
            // For example, a formSetID of 42 gives fmObjectId 42 and calculatedFmObjectId -42, and
            // a formSetID of 0 gives 0 for both.
            wbDTO.calculatedFmObjectId = - 1 * wbDTO.fmObjectId;
            // Always set to an empty array, because FormDataDTO has no field to fill it from.
            wbDTO.writeableTimeMemberIds = new int[0];

            return wbDTO;
        }
    }

    /// <summary>
    /// Pairs one DimensionDTO with its MemberDTO array. Both are built from the same DimHierDetails
    /// by the static converters below.
    /// </summary>
    public class DimensionMemberDTOSet {
        public DimensionDTO dimensionDTO;
        public MemberDTO[] memberDTOs;

        /// <summary>
        /// Builds a new set by passing the same DimHierDetails to DimensionDTO.convert and
        /// MemberDTO.convert, and stores their results side by side.
        /// </summary>
        public static DimensionMemberDTOSet convert(DimHierDetails dhd) {
            DimensionMemberDTOSet dmdto = new DimensionMemberDTOSet();
            dmdto.dimensionDTO = DimensionDTO.convert(dhd);
            dmdto.memberDTOs = MemberDTO.convert(dhd);
            return dmdto;
        }

        /// <summary>
        /// Converts an array element by element, keeping each result at the same index as its
        /// source. For example, three DimHierDetails produce a three-element array, with element 1
        /// built from input element 1.
        /// </summary>
        public static DimensionMemberDTOSet[] convert(DimHierDetails[] dhds) {
            // Both a null array and an empty array return null rather than an empty result, so
            // callers must check for null.
            if (dhds == null || dhds.Length <= 0) return null;

            DimensionMemberDTOSet [] sets = new DimensionMemberDTOSet[dhds.Length];

            for (int i = 0; i < dhds.Length; i++) 
                sets[i] = convert(dhds[i]);

            return sets;
        }
    }
}
