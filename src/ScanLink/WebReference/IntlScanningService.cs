/*
 * A client proxy for a SOAP 1.1 scanning service, together with the XML-serializable message types
 * it exchanges. Each operation on IntlScanningService comes as a blocking call and as a Begin/End
 * pair. Every form hands a single request object to the SoapHttpClientProtocol base under the
 * operation's name and casts the single returned object to that operation's response type. The
 * request types shown carry an AuthenticationToken. The responses shown carry a Reply reporting
 * the outcome, next to payload such as a Load array or an update byte array, and ULD nests a Load
 * inside it. The suppression of the missing-documentation warning set here is restored at the end
 * of the file.
 */
#pragma warning disable 1591

namespace ScanLink.WebReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The proxy inherits Url, credentials, timeout and the other transport settings from
    /// SoapHttpClientProtocol, and each call below uses this instance's current values of them.
    /// DebuggerStepThrough makes the debugger step over these members rather than into them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntlScanningSoap11", Namespace="http://www.cargoscan.example/xsd")]
    public class IntlScanningService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Only a path is assigned here. Invoke and BeginInvoke send to whatever Url holds at call
        /// time, so assign the full endpoint address to Url before the first call.
        /// </summary>
        public IntlScanningService() {
            this.Url = "/ws/intlScanning/";
        }

        /// <summary>
        /// The empty action string sends an empty SOAPAction header. Literal use with Bare
        /// parameter style makes the request object itself the body element in the service's schema
        /// namespace, with no wrapper named after the operation. The reply body is read back as the
        /// element named in the return attribute.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCountsForUldResponse", Namespace="http://www.cargoscan.example/xsd")]
        public GetCountsForUldResponse GetCountsForUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] GetCountsForUldRequest GetCountsForUldRequest) {
            // Invoke serializes the request, posts it and waits for the reply. A SOAP fault in the
            // reply surfaces as a SoapException thrown from this call.
            object[] results = this.Invoke("GetCountsForUld", new object[] {
                        GetCountsForUldRequest});
            // A bare operation returns exactly one value, so index 0 holds the deserialized
            // response.
            return ((GetCountsForUldResponse)(results[0]));
        }
        
        /// <summary>
        /// This starts the same request without blocking and returns at once. The callback runs
        /// when the exchange completes, and asyncState is handed back unchanged through the
        /// IAsyncResult so the caller can match the completion to its request.
        /// </summary>
        public System.IAsyncResult BeginGetCountsForUld(GetCountsForUldRequest GetCountsForUldRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCountsForUld", new object[] {
                        GetCountsForUldRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Call this with the IAsyncResult returned by BeginGetCountsForUld. It waits if the call
        /// is still running, then returns the response or rethrows any fault or transport error
        /// that the exchange hit.
        /// </summary>
        public GetCountsForUldResponse EndGetCountsForUld(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCountsForUldResponse)(results[0]));
        }

        /// <summary>
        /// This follows the same bare literal pattern as GetCountsForUld, with the request body
        /// element GetOpenUldsRequest and the reply element GetOpenUldsResponse.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOpenUldsResponse", Namespace="http://www.cargoscan.example/xsd")]
        public GetOpenUldsResponse GetOpenUlds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] GetOpenUldsRequest GetOpenUldsRequest) {
            object[] results = this.Invoke("GetOpenUlds", new object[] {
                        GetOpenUldsRequest});
            return ((GetOpenUldsResponse)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous start of GetOpenUlds; the callback and state behave as in
        /// BeginGetCountsForUld.
        /// </summary>
        public System.IAsyncResult BeginGetOpenUlds(GetOpenUldsRequest GetOpenUldsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOpenUlds", new object[] {
                        GetOpenUldsRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by BeginGetOpenUlds; errors from the exchange are
        /// rethrown here, not in the Begin call.
        /// </summary>
        public GetOpenUldsResponse EndGetOpenUlds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetOpenUldsResponse)(results[0]));
        }

        /// <summary>
        /// The request carries the token and a date, and the GetOpenLoadsResponse returned holds a
        /// Reply plus the loads array. Check reply.success before trusting loads.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOpenLoadsResponse", Namespace="http://www.cargoscan.example/xsd")]
        public GetOpenLoadsResponse GetOpenLoads([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] GetOpenLoadsRequest GetOpenLoadsRequest) {
            object[] results = this.Invoke("GetOpenLoads", new object[] {
                        GetOpenLoadsRequest});
            return ((GetOpenLoadsResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts GetOpenLoads without blocking; the response is read only through EndGetOpenLoads.
        /// </summary>
        public System.IAsyncResult BeginGetOpenLoads(GetOpenLoadsRequest GetOpenLoadsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOpenLoads", new object[] {
                        GetOpenLoadsRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the GetOpenLoads exchange finishes if it has not already, then casts the
        /// single result to GetOpenLoadsResponse.
        /// </summary>
        public GetOpenLoadsResponse EndGetOpenLoads(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetOpenLoadsResponse)(results[0]));
        }

        /// <summary>
        /// Another bare literal operation. The request object becomes the CloseMovementRequest body
        /// element as it stands, so its property names must match the schema exactly.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("CloseMovementResponse", Namespace="http://www.cargoscan.example/xsd")]
        public CloseMovementResponse CloseMovement([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] CloseMovementRequest CloseMovementRequest) {
            object[] results = this.Invoke("CloseMovement", new object[] {
                        CloseMovementRequest});
            return ((CloseMovementResponse)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous start of CloseMovement, returning the handle that EndCloseMovement
        /// needs.
        /// </summary>
        public System.IAsyncResult BeginCloseMovement(CloseMovementRequest CloseMovementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloseMovement", new object[] {
                        CloseMovementRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Retrieves the CloseMovement outcome, rethrowing any SoapException raised while the call
        /// ran in the background.
        /// </summary>
        public CloseMovementResponse EndCloseMovement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CloseMovementResponse)(results[0]));
        }

        /// <summary>
        /// The same pattern for CloseUld: one request object goes out and one CloseUldResponse
        /// comes back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("CloseUldResponse", Namespace="http://www.cargoscan.example/xsd")]
        public CloseUldResponse CloseUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] CloseUldRequest CloseUldRequest) {
            object[] results = this.Invoke("CloseUld", new object[] {
                        CloseUldRequest});
            return ((CloseUldResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts CloseUld; callback and asyncState pass straight through to BeginInvoke.
        /// </summary>
        public System.IAsyncResult BeginCloseUld(CloseUldRequest CloseUldRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloseUld", new object[] {
                        CloseUldRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Each IAsyncResult from BeginCloseUld is completed by one matching End call, which
        /// returns the cast response.
        /// </summary>
        public CloseUldResponse EndCloseUld(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CloseUldResponse)(results[0]));
        }

        /// <summary>
        /// The request carries only the token. The GetScannerUpdateResponse returned may carry a
        /// version number and a hexBinary update payload next to its Reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetScannerUpdateResponse", Namespace="http://www.cargoscan.example/xsd")]
        public GetScannerUpdateResponse GetScannerUpdate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] GetScannerUpdateRequest GetScannerUpdateRequest) {
            object[] results = this.Invoke("GetScannerUpdate", new object[] {
                        GetScannerUpdateRequest});
            return ((GetScannerUpdateResponse)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous start of GetScannerUpdate, which lets a large update payload download
        /// without blocking the caller.
        /// </summary>
        public System.IAsyncResult BeginGetScannerUpdate(GetScannerUpdateRequest GetScannerUpdateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScannerUpdate", new object[] {
                        GetScannerUpdateRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response once the whole body, including any update bytes, has been read and
        /// deserialized.
        /// </summary>
        public GetScannerUpdateResponse EndGetScannerUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetScannerUpdateResponse)(results[0]));
        }

        /// <summary>
        /// The AddToUldRequest object is serialized directly as the body element and the reply is
        /// read as AddToUldResponse.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddToUldResponse", Namespace="http://www.cargoscan.example/xsd")]
        public AddToUldResponse AddToUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] AddToUldRequest AddToUldRequest) {
            object[] results = this.Invoke("AddToUld", new object[] {
                        AddToUldRequest});
            return ((AddToUldResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts AddToUld without blocking; finish it with EndAddToUld.
        /// </summary>
        public System.IAsyncResult BeginAddToUld(AddToUldRequest AddToUldRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddToUld", new object[] {
                        AddToUldRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and returns the AddToUld response, rethrowing failures from the background
        /// exchange.
        /// </summary>
        public AddToUldResponse EndAddToUld(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AddToUldResponse)(results[0]));
        }

        /// <summary>
        /// Bare literal OpenUld: the request object is the body and OpenUldResponse is the single
        /// result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("OpenUldResponse", Namespace="http://www.cargoscan.example/xsd")]
        public OpenUldResponse OpenUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] OpenUldRequest OpenUldRequest) {
            object[] results = this.Invoke("OpenUld", new object[] {
                        OpenUldRequest});
            return ((OpenUldResponse)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous start of OpenUld, returning the handle for EndOpenUld.
        /// </summary>
        public System.IAsyncResult BeginOpenUld(OpenUldRequest OpenUldRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OpenUld", new object[] {
                        OpenUldRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes OpenUld and casts the one returned object to OpenUldResponse.
        /// </summary>
        public OpenUldResponse EndOpenUld(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OpenUldResponse)(results[0]));
        }

        /// <summary>
        /// The last operation, RemFromUld, follows the same one-object-in, one-object-out pattern
        /// as the others.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RemFromUldResponse", Namespace="http://www.cargoscan.example/xsd")]
        public RemFromUldResponse RemFromUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.cargoscan.example/xsd")] RemFromUldRequest RemFromUldRequest) {
            object[] results = this.Invoke("RemFromUld", new object[] {
                        RemFromUldRequest});
            return ((RemFromUldResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts RemFromUld; callback and state are forwarded unchanged.
        /// </summary>
        public System.IAsyncResult BeginRemFromUld(RemFromUldRequest RemFromUldRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemFromUld", new object[] {
                        RemFromUldRequest}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes RemFromUld, returning its response or rethrowing the error from the exchange.
        /// </summary>
        public RemFromUldResponse EndRemFromUld(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RemFromUldResponse)(results[0]));
        }
    }

    /// <summary>
    /// The credential block sent inside the request types that carry it. XmlSerializer writes its
    /// public read/write properties as child elements in declaration order.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.cargoscan.example/xsd")]
    public class AuthenticationToken {
        
        private string deviceIdField;
        
        /// <summary>
        /// A long has no Specified companion, so locId is always written, as 0 when it was never
        /// set.
        /// </summary>
        private long locIdField;
        
        /// <summary>
        /// This value is written as ordinary element text in every request that carries the token.
        /// </summary>
        private string passwordField;
        
        /// <summary>
        /// Like locId, appVersion is always serialized, with 0 as the value left unset.
        /// </summary>
        private long appVersionField;
        
        /// <summary>
        /// The string fields are omitted from the XML when null, and when absent from incoming XML
        /// they stay null.
        /// </summary>
        private string languageField;
        
        private string countryField;

        public string deviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        public long locId {
            get {
                return this.locIdField;
            }
            set {
                this.locIdField = value;
            }
        }
        
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public long appVersion {
            get {
                return this.appVersionField;
            }
            set {
                this.appVersionField = value;
            }
        }
        
        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
    }

    /// <summary>
    /// Describes one load or movement. Every value-typed member (ids, hours, minutes, date) is
    /// always written, so unset members go out as 0 or DateTime's default.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.cargoscan.example/xsd")]
    public class Load {
        
        private long mvmtIdField;
        
        private string mvmtNumField;
        
        private string mvmtTypeField;
        
        /// <summary>
        /// Only the calendar day of this value reaches the wire, because of the date data type on
        /// mvmtDate.
        /// </summary>
        private System.DateTime mvmtDateField;
        
        /// <summary>
        /// closeHour and closeMin are separate integers with no range check here, so any int value
        /// is serialized as given.
        /// </summary>
        private int closeHourField;
        
        private int closeMinField;
        
        private long loadPlanIdField;
        
        private string loadNameField;

        public long mvmtId {
            get {
                return this.mvmtIdField;
            }
            set {
                this.mvmtIdField = value;
            }
        }
        
        public string mvmtNum {
            get {
                return this.mvmtNumField;
            }
            set {
                this.mvmtNumField = value;
            }
        }
        
        public string mvmtType {
            get {
                return this.mvmtTypeField;
            }
            set {
                this.mvmtTypeField = value;
            }
        }
        
        /// <summary>
        /// With DataType date the serializer writes only the calendar day, so a value with a 14:30
        /// time of day loses that time. Values read back have a midnight time component.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime mvmtDate {
            get {
                return this.mvmtDateField;
            }
            set {
                this.mvmtDateField = value;
            }
        }
        
        public int closeHour {
            get {
                return this.closeHourField;
            }
            set {
                this.closeHourField = value;
            }
        }
        
        public int closeMin {
            get {
                return this.closeMinField;
            }
            set {
                this.closeMinField = value;
            }
        }
        
        public long loadPlanId {
            get {
                return this.loadPlanIdField;
            }
            set {
                this.loadPlanIdField = value;
            }
        }
        
        public string loadName {
            get {
                return this.loadNameField;
            }
            set {
                this.loadNameField = value;
            }
        }
    }

    /// <summary>
    /// One unit: its id, number and seal, plus the Load it belongs to, nested as a child element.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.cargoscan.example/xsd")]
    public class ULD {
        
        private long uldIdField;
        
        private string uldNumberField;
        
        private string sealNumberField;
        
        /// <summary>
        /// When null, the load element is left out, and a reply without it deserializes with load
        /// still null.
        /// </summary>
        private Load loadField;

        public long uldId {
            get {
                return this.uldIdField;
            }
            set {
                this.uldIdField = value;
            }
        }
        
        public string uldNumber {
            get {
                return this.uldNumberField;
            }
            set {
                this.uldNumberField = value;
            }
        }
        
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        public Load load {
            get {
                return this.loadField;
            }
            set {
                this.loadField = value;
            }
        }
    }

    /// <summary>
    /// The outcome block in each shown response. Only success carries the result, while msgName and
    /// msgText can be null when the reply omits them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.cargoscan.example/xsd")]
    public class Reply {
        
        /// <summary>
        /// A bool defaults to false, so a reply missing this element reads as unsuccessful.
        /// </summary>
        private bool successField;
        
        private string msgNameField;
        
        private string msgTextField;

        public bool success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        public string msgName {
            get {
                return this.msgNameField;
            }
            set {
                this.msgNameField = value;
            }
        }
        
        public string msgText {
            get {
                return this.msgTextField;
            }
            set {
                this.msgTextField = value;
            }
        }
    }

    /// <summary>
    /// AnonymousType ties this type to the anonymous complex type of a top-level element. The root
    /// element name comes from the proxy method's parameter, not from this class.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class GetOpenLoadsRequest {
        
        private AuthenticationToken authTokenField;
        
        /// <summary>
        /// This is serialized as a date only, so any time of day set by the caller is not sent.
        /// </summary>
        private System.DateTime dateField;

        public AuthenticationToken authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class GetOpenLoadsResponse {
        
        private Reply replyField;
        
        /// <summary>
        /// Null when the reply contains no loads wrapper, so test for null before iterating.
        /// </summary>
        private Load[] loadsField;

        public Reply reply {
            get {
                return this.replyField;
            }
            set {
                this.replyField = value;
            }
        }

        /// <summary>
        /// Each array entry is serialized as a load child element inside a single loads wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("load", IsNullable=false)]
        public Load[] loads {
            get {
                return this.loadsField;
            }
            set {
                this.loadsField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class GetScannerUpdateRequest {
        
        private AuthenticationToken authTokenField;

        public AuthenticationToken authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
    }

    /// <summary>
    /// Carries the Reply plus an optional version number and a binary update payload.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class GetScannerUpdateResponse {
        
        private Reply replyField;
        
        /// <summary>
        /// Read this only when versionSpecified is true; otherwise the value is the default 0 and
        /// carries nothing from the server.
        /// </summary>
        private long versionField;
        
        /// <summary>
        /// Backs the Specified flag that XmlSerializer pairs with the version property by name.
        /// </summary>
        private bool versionFieldSpecified;
        
        private byte[] updateField;

        public Reply reply {
            get {
                return this.replyField;
            }
            set {
                this.replyField = value;
            }
        }
        
        public long version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this flag out of the XML itself. The serializer sets it true when a
        /// version element arrives, and on output it writes version only while the flag is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified {
            get {
                return this.versionFieldSpecified;
            }
            set {
                this.versionFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// The byte array is sent as hexBinary text, two hex digits per byte. For example, bytes
        /// 0x0A and 0xFF become the text 0AFF, and the text is turned back into bytes on read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
        public byte[] update {
            // Null when the reply carries no update element.
            get {
                return this.updateField;
            }
            set {
                this.updateField = value;
            }
        }
    }
}

#pragma warning restore 1591
