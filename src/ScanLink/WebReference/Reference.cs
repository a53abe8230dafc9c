/*
 * Defines the client for the tsl SOAP service and the classes XmlSerializer maps to and from its
 * XML messages. Each call method of tslService hands one request object to Invoke, which
 * serializes it as the body, posts it to Url and reads the reply element back into the matching
 * response class. Every request class inherits the caller fields of XmlRequest, and every response
 * inherits success and msgName from XmlResponse. Dates travel as XmlDate or XmlDateTime with
 * separate integer parts. Scan events form a small class tree that the XmlInclude attributes let
 * the serializer write with their runtime type.
 */
namespace ScanLink.WebReference {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml;
    using System.Xml.Schema;
    

    /// <summary>
    /// Body of the OpenUld call. AnonymousType=true maps this class to the unnamed type inside the
    /// OpenUldRequest element of the schema, so it has no named type of its own. The element name
    /// comes from the parameter attribute on tslService.OpenUld.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OpenUldRequest : XmlRequest {
        
        /// <summary>
        /// A field left null is not written at all, because XmlSerializer omits null reference
        /// members that are not marked IsNullable. The server then sees a missing element rather
        /// than an empty one.
        /// </summary>
        private string sealNumberField;
        
        /// <summary>
        /// Like the other string properties here, uldNumber is declared as xs:token in the schema
        /// through DataType on its XmlElement attribute.
        /// </summary>
        private string uldNumberField;
        
        private string mvmtNumField;
        
        private string loadChartIdField;
        
        /// <summary>
        /// sortDate has no DataType, so it is written as a nested element holding year, month and
        /// day children. An XmlDate whose parts were never set still goes out, with all three parts
        /// as 0.
        /// </summary>
        private XmlDate sortDateField;
        
        private string sortTypeField;
        
        private string mvmtTypeField;
        
        /// <summary>
        /// bool is a value type, so XmlSerializer always writes dataCaptReq. Leaving it unset sends
        /// false; there is no way to omit the element.
        /// </summary>
        private bool dataCaptReqField;
        
        /// <summary>
        /// eventTime is declared as XmlDateTime, so the hour, minute and second parts are sent
        /// along with the date parts inherited from XmlDate.
        /// </summary>
        private XmlDateTime eventTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string uldNumber {
            get {
                return this.uldNumberField;
            }
            set {
                this.uldNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string mvmtNum {
            get {
                return this.mvmtNumField;
            }
            set {
                this.mvmtNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string loadChartId {
            get {
                return this.loadChartIdField;
            }
            set {
                this.loadChartIdField = value;
            }
        }
        
        /// <summary>
        /// No DataType on this one because it is a complex element, not a string.
        /// </summary>
        public XmlDate sortDate {
            get {
                return this.sortDateField;
            }
            set {
                this.sortDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sortType {
            get {
                return this.sortTypeField;
            }
            set {
                this.sortTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string mvmtType {
            get {
                return this.mvmtTypeField;
            }
            set {
                this.mvmtTypeField = value;
            }
        }
        
        public bool dataCaptReq {
            get {
                return this.dataCaptReqField;
            }
            set {
                this.dataCaptReqField = value;
            }
        }
        
        public XmlDateTime eventTime {
            get {
                return this.eventTimeField;
            }
            set {
                this.eventTimeField = value;
            }
        }
    }

    /// <summary>
    /// Reply of OpenUld. It adds nothing to XmlResponse, so the caller learns only success and
    /// msgName.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OpenUldResponse : XmlResponse {
    }

    /// <summary>
    /// The tsl service. Every call is Bare and Literal: the request object is the whole SOAP body
    /// and the reply element is the call's name plus Response, both in the schema namespace.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="tslSoap11", Namespace="http://tsl.example/tsl/tsl.xsd")]
    public class tslService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Creates a client with the base class defaults. Url, credentials and timeout are whatever
        /// the caller assigns after construction.
        /// </summary>
        public tslService() {
            // No default address here: Global.LoadConfig sets Url from the settings before the first
            // call.
        }

        /// <summary>
        /// The empty first argument sends an empty SOAPAction for this call, as it does for every
        /// method below. The calls therefore differ on the wire only by the name of the body
        /// element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("PingResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public PingResponse Ping([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] PingRequest PingRequest) {
            // Invoke serializes the request, posts it and returns the deserialized reply elements,
            // with the return value at results[0]. A SOAP fault comes back as a SoapException and
            // a transport failure as a WebException; neither is caught here, so callers must
            // handle both.
            object[] results = this.Invoke("Ping", new object[] {
                        PingRequest});
            // The cast matches the type in the return attribute above, from which Invoke builds
            // results[0].
            return ((PingResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetLoadPlansResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public GetLoadPlansResponse GetLoadPlans([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] GetLoadPlansRequest GetLoadPlansRequest) {
            // GetLoadPlansRequest adds no fields, so this call sends only the inherited caller
            // fields.
            object[] results = this.Invoke("GetLoadPlans", new object[] {
                        GetLoadPlansRequest});
            return ((GetLoadPlansResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("OpenUldResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public OpenUldResponse OpenUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] OpenUldRequest OpenUldRequest) {
            // Same pattern as Ping: one request object in, one response element out, and
            // exceptions pass straight to the caller.
            object[] results = this.Invoke("OpenUld", new object[] {
                        OpenUldRequest});
            return ((OpenUldResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCountsForUldResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public GetCountsForUldResponse GetCountsForUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] GetCountsForUldRequest GetCountsForUldRequest) {
            // The request names the container by sealNumber only. The reply's two counts default
            // to 0 when their elements are missing.
            object[] results = this.Invoke("GetCountsForUld", new object[] {
                        GetCountsForUldRequest});
            return ((GetCountsForUldResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddToUld2Response", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public AddToUld2Response AddToUld2([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] AddToUld2Request AddToUld2Request) {
            // Worker.SendBatch calls this with one batch of queued events, all for the single seal
            // it puts in parentSeal.
            object[] results = this.Invoke("AddToUld2", new object[] {
                        AddToUld2Request});
            return ((AddToUld2Response)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RemFromUld2Response", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public RemFromUld2Response RemFromUld2([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] RemFromUld2Request RemFromUld2Request) {
            // frmRemove calls this with a one-element events array and repeats the call while no
            // response object has come back.
            object[] results = this.Invoke("RemFromUld2", new object[] {
                        RemFromUld2Request});
            return ((RemFromUld2Response)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("CloseUldResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public CloseUldResponse CloseUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] CloseUldRequest CloseUldRequest) {
            // pctFull and eventTime travel in the request; the reply carries only success and
            // msgName.
            object[] results = this.Invoke("CloseUld", new object[] {
                        CloseUldRequest});
            return ((CloseUldResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("DeleteUldResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public DeleteUldResponse DeleteUld([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] DeleteUldRequest DeleteUldRequest) {
            // DeleteUld sends the seal and an event time; the reply adds nothing to XmlResponse.
            object[] results = this.Invoke("DeleteUld", new object[] {
                        DeleteUldRequest});
            return ((DeleteUldResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOpenUldsResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public GetOpenUldsResponse GetOpenUlds([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] GetOpenUldsRequest GetOpenUldsRequest) {
            // The reply's ulds array can be null, so check it before iterating.
            object[] results = this.Invoke("GetOpenUlds", new object[] {
                        GetOpenUldsRequest});
            return ((GetOpenUldsResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPkgStatus2Response", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public GetPkgStatus2Response GetPkgStatus2([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] GetPkgStatus2Request GetPkgStatus2Request) {
            // GetPkgStatus2Request adds no fields of its own. The reply's pkgStatuses array can be
            // null in the same way as ulds.
            object[] results = this.Invoke("GetPkgStatus2", new object[] {
                        GetPkgStatus2Request});
            return ((GetPkgStatus2Response)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WhseScanResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public WhseScanResponse WhseScan([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] WhseScanRequest WhseScanRequest) {
            // The three scan calls differ only in the element type of their scans arrays:
            // XmlWhseEvent here, XmlScanEvent for Scan and XmlXcpEvent for XcpScan.
            object[] results = this.Invoke("WhseScan", new object[] {
                        WhseScanRequest});
            return ((WhseScanResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ScanResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public ScanResponse Scan([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] ScanRequest ScanRequest) {
            // Takes the base XmlScanEvent array, so subclass instances put into it are written
            // with an xsi:type attribute.
            object[] results = this.Invoke("Scan", new object[] {
                        ScanRequest});
            return ((ScanResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("XcpScanResponse", Namespace="http://tsl.example/tsl/tsl.xsd")]
        public XcpScanResponse XcpScan([System.Xml.Serialization.XmlElementAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")] XcpScanRequest XcpScanRequest) {
            // Each exception scan carries shipper and remark on top of the XmlScanEvent fields.
            object[] results = this.Invoke("XcpScan", new object[] {
                        XcpScanRequest});
            return ((XcpScanResponse)(results[0]));
        }
    }

    /// <summary>
    /// Fields every request carries: who is calling, from which device and location, with which key.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlRequest {
        
        /// <summary>
        /// The shown callers fill this from the executing assembly's Version, whose ToString gives
        /// four dotted parts such as 1.2.0.5.
        /// </summary>
        private string appVersionField;
        
        /// <summary>
        /// The shown callers fill this from Global.GetRegDeviceID.
        /// </summary>
        private string deviceNameField;
        
        /// <summary>
        /// The shown callers copy location and userName from MyAppSettings.Default.
        /// </summary>
        private string locationField;
        
        private string userNameField;
        
        /// <summary>
        /// The shown callers set key to Global.OBRAZOAppKey.
        /// </summary>
        private string keyField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string appVersion {
            get {
                return this.appVersionField;
            }
            set {
                this.appVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string deviceName {
            get {
                return this.deviceNameField;
            }
            set {
                this.deviceNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
    }

    /// <summary>
    /// Outcome of every call; msgName says why when success is false.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlResponse {
        
        /// <summary>
        /// A reply with no success element leaves this false. The callers then treat the reply as a
        /// failure, the same as an explicit false.
        /// </summary>
        private bool successField;
        
        /// <summary>
        /// frmRemove appends this text to its error message when success is false.
        /// </summary>
        private string msgNameField;
        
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
    }

    /// <summary>
    /// XmlInclude lets a member declared as XmlDate hold an XmlDateTime. The serializer then writes
    /// it with xsi:type so the receiver also gets the time parts.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XmlDateTime))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlDate {
        
        /// <summary>
        /// Plain integers with no range checks. A valid month of 1 to 12 and a day that exists in
        /// that month matter only when code builds a DateTime from them, as frmRemove_Load does
        /// with XmlUld.sortDate.
        /// </summary>
        private int yearField;
        
        private int monthField;
        
        private int dayField;
        
        public int year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        public int month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        public int day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlDateTime : XmlDate {
        
        /// <summary>
        /// The callers copy these from DateTime parts. For example, 14:05:09 gives hour 14, minute
        /// 5 and second 9; a value outside 0 to 23 or 0 to 59 is not rejected here.
        /// </summary>
        private int hourField;
        
        private int minuteField;
        
        private int secondField;
        
        public int hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        
        public int minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        
        public int second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
    }

    /// <summary>
    /// One scanned item (a tracking number) and when it was scanned.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XmlScanEvent))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlEvent {
        
        /// <summary>
        /// Worker and frmRemove fill item with the scanned number, upper-cased by frmRemove before
        /// sending.
        /// </summary>
        private string itemField;
        
        /// <summary>
        /// Set to a fresh XmlDateTime by both shown callers. A null time would be left out of the
        /// XML.
        /// </summary>
        private XmlDateTime timeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public XmlDateTime time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }

    /// <summary>
    /// Scan event carrying a status code and sort context. The two XmlInclude attributes let arrays
    /// declared as XmlScanEvent or XmlEvent carry warehouse and exception subclasses.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XmlWhseEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XmlXcpEvent))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlScanEvent : XmlEvent {
        
        private string statusCodeField;
        
        /// <summary>
        /// sortType and sortDate follow the same token and nested-date rules as on OpenUldRequest.
        /// </summary>
        private string sortTypeField;
        
        private XmlDate sortDateField;
        
        /// <summary>
        /// Plain string, not token: a blank code is sent as the three spaces the device stores.
        /// </summary>
        public string statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sortType {
            get {
                return this.sortTypeField;
            }
            set {
                this.sortTypeField = value;
            }
        }
        
        public XmlDate sortDate {
            get {
                return this.sortDateField;
            }
            set {
                this.sortDateField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlWhseEvent : XmlScanEvent {
        
        /// <summary>
        /// Warehouse location of the scan, sent as a token.
        /// </summary>
        private string whseLocField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string whseLoc {
            get {
                return this.whseLocField;
            }
            set {
                this.whseLocField = value;
            }
        }
    }

    /// <summary>
    /// An exception scan; statusCode carries the exception reason code.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlXcpEvent : XmlScanEvent {
        
        /// <summary>
        /// shipper is a token, while remark below has no DataType and is a plain string in the
        /// schema.
        /// </summary>
        private string shipperField;
        
        private string remarkField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string shipper {
            get {
                return this.shipperField;
            }
            set {
                this.shipperField = value;
            }
        }
        
        public string remark {
            get {
                return this.remarkField;
            }
            set {
                this.remarkField = value;
            }
        }
    }

    /// <summary>
    /// One movement of a load chart, valid from startDate to endDate on the weekdays flagged.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlLoadPlan {
        
        /// <summary>
        /// Each plan's location is read back from the reply; nothing in this class ties it to the
        /// request's location.
        /// </summary>
        private string locationField;
        
        private string mvmtNumField;
        
        private string mvmtTypeField;
        
        private string loadChartIdField;
        
        private string sortTypeField;
        
        /// <summary>
        /// startDate and endDate are date-only XmlDate values. A missing element leaves the
        /// property null rather than a zero date.
        /// </summary>
        private XmlDate startDateField;
        
        private XmlDate endDateField;
        
        /// <summary>
        /// Seven separate flags rather than one mask. For example, a plan running Monday to Friday
        /// has onMonday through onFriday true and onSaturday and onSunday false. A flag missing
        /// from the reply reads as false.
        /// </summary>
        private bool onSundayField;
        
        private bool onMondayField;
        
        private bool onTuesdayField;
        
        private bool onWednesdayField;
        
        private bool onThursdayField;
        
        private bool onFridayField;
        
        private bool onSaturdayField;
        
        /// <summary>
        /// Read from the plan; OpenUldRequest has a field of the same name.
        /// </summary>
        private bool dataCaptReqField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string mvmtNum {
            get {
                return this.mvmtNumField;
            }
            set {
                this.mvmtNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string mvmtType {
            get {
                return this.mvmtTypeField;
            }
            set {
                this.mvmtTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string loadChartId {
            get {
                return this.loadChartIdField;
            }
            set {
                this.loadChartIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sortType {
            get {
                return this.sortTypeField;
            }
            set {
                this.sortTypeField = value;
            }
        }
        
        public XmlDate startDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        public XmlDate endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
        
        public bool onSunday {
            get {
                return this.onSundayField;
            }
            set {
                this.onSundayField = value;
            }
        }
        
        public bool onMonday {
            get {
                return this.onMondayField;
            }
            set {
                this.onMondayField = value;
            }
        }
        
        public bool onTuesday {
            get {
                return this.onTuesdayField;
            }
            set {
                this.onTuesdayField = value;
            }
        }
        
        public bool onWednesday {
            get {
                return this.onWednesdayField;
            }
            set {
                this.onWednesdayField = value;
            }
        }
        
        public bool onThursday {
            get {
                return this.onThursdayField;
            }
            set {
                this.onThursdayField = value;
            }
        }
        
        public bool onFriday {
            get {
                return this.onFridayField;
            }
            set {
                this.onFridayField = value;
            }
        }
        
        public bool onSaturday {
            get {
                return this.onSaturdayField;
            }
            set {
                this.onSaturdayField = value;
            }
        }
        
        public bool dataCaptReq {
            get {
                return this.dataCaptReqField;
            }
            set {
                this.dataCaptReqField = value;
            }
        }
    }

    /// <summary>
    /// One open container as GetOpenUlds returns it. frmRemove shows its fields and sends its
    /// sealNumber as parentSeal when removing items.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlUld {
        
        private string uldNumberField;
        
        /// <summary>
        /// The seal is what the container calls here key on: CloseUld, DeleteUld and
        /// GetCountsForUld take a sealNumber, and AddToUld2 and RemFromUld2 take it as parentSeal.
        /// </summary>
        private string sealNumberField;
        
        private string mvmtNumField;
        
        private string loadChartIdField;
        
        private string sortTypeField;
        
        /// <summary>
        /// frmRemove_Load builds a DateTime from these parts, so a null sortDate or an impossible
        /// date makes that form fail on load.
        /// </summary>
        private XmlDate sortDateField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string uldNumber {
            get {
                return this.uldNumberField;
            }
            set {
                this.uldNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string mvmtNum {
            get {
                return this.mvmtNumField;
            }
            set {
                this.mvmtNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string loadChartId {
            get {
                return this.loadChartIdField;
            }
            set {
                this.loadChartIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sortType {
            get {
                return this.sortTypeField;
            }
            set {
                this.sortTypeField = value;
            }
        }
        
        public XmlDate sortDate {
            get {
                return this.sortDateField;
            }
            set {
                this.sortDateField = value;
            }
        }
    }

    /// <summary>
    /// Status and optional reason code of one package; reason is null when the reply has none.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XmlPkgStatus {
        
        private string trkNumField;
        
        /// <summary>
        /// status and reason have no DataType and are plain strings in the schema; trkNum is a
        /// token.
        /// </summary>
        private string statusField;
        
        private string reasonField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string trkNum {
            get {
                return this.trkNumField;
            }
            set {
                this.trkNumField = value;
            }
        }
        
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public string reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
    }

    /// <summary>
    /// Ping sends only the caller fields, and its reply has only success and msgName.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PingRequest : XmlRequest {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PingResponse : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetLoadPlansRequest : XmlRequest {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetLoadPlansResponse : XmlResponse {
        
        /// <summary>
        /// Written as a loadPlans wrapper element holding one loadPlan child per entry.
        /// </summary>
        private XmlLoadPlan[] loadPlansField;
        
        /// <summary>
        /// Null when the reply has no loadPlans element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("loadPlan", IsNullable=false)]
        public XmlLoadPlan[] loadPlans {
            get {
                return this.loadPlansField;
            }
            set {
                this.loadPlansField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetCountsForUldRequest : XmlRequest {
        
        /// <summary>
        /// Seal of the container whose contents are counted.
        /// </summary>
        private string sealNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
    }

    /// <summary>
    /// Counts of what the container holds: child containers or bags, and loose packages.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetCountsForUldResponse : XmlResponse {
        
        /// <summary>
        /// Both counts are ints, so a missing element reads as 0. For example, a reply with only
        /// packageCount 12 gives childUldCount 0.
        /// </summary>
        private int childUldCountField;
        
        private int packageCountField;
        
        public int childUldCount {
            get {
                return this.childUldCountField;
            }
            set {
                this.childUldCountField = value;
            }
        }
        
        public int packageCount {
            get {
                return this.packageCountField;
            }
            set {
                this.packageCountField = value;
            }
        }
    }

    /// <summary>
    /// Adds the items of events to the open container whose seal is parentSeal.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AddToUld2Request : XmlRequest {
        
        /// <summary>
        /// Seal of the container the events are added to.
        /// </summary>
        private string parentSealField;
        
        /// <summary>
        /// Declared as XmlEvent[], so a subclass instance placed here is written with xsi:type. The
        /// shown callers put plain XmlEvent objects in it.
        /// </summary>
        private XmlEvent[] eventsField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string parentSeal {
            get {
                return this.parentSealField;
            }
            set {
                this.parentSealField = value;
            }
        }
        
        /// <summary>
        /// Written as an events wrapper holding one event child per entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("event", IsNullable=false)]
        public XmlEvent[] events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AddToUld2Response : XmlResponse {
    }

    /// <summary>
    /// Same shape as AddToUld2Request. frmRemove sends one scanned item at a time through it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RemFromUld2Request : XmlRequest {
        
        private string parentSealField;
        
        private XmlEvent[] eventsField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string parentSeal {
            get {
                return this.parentSealField;
            }
            set {
                this.parentSealField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("event", IsNullable=false)]
        public XmlEvent[] events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RemFromUld2Response : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CloseUldRequest : XmlRequest {
        
        private string sealNumberField;
        
        /// <summary>
        /// pctFull is always written; an unset value sends 0.
        /// </summary>
        private int pctFullField;
        
        /// <summary>
        /// The time the close is recorded for, with the same parts as any XmlDateTime.
        /// </summary>
        private XmlDateTime eventTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        public int pctFull {
            get {
                return this.pctFullField;
            }
            set {
                this.pctFullField = value;
            }
        }
        
        public XmlDateTime eventTime {
            get {
                return this.eventTimeField;
            }
            set {
                this.eventTimeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CloseUldResponse : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DeleteUldRequest : XmlRequest {
        
        /// <summary>
        /// DeleteUld names the container by seal and sends the time of the delete.
        /// </summary>
        private string sealNumberField;
        
        private XmlDateTime eventTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string sealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        public XmlDateTime eventTime {
            get {
                return this.eventTimeField;
            }
            set {
                this.eventTimeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DeleteUldResponse : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetOpenUldsRequest : XmlRequest {
        
        /// <summary>
        /// The only field of GetOpenUldsRequest beyond the caller fields.
        /// </summary>
        private XmlDate sortDateField;
        
        public XmlDate sortDate {
            get {
                return this.sortDateField;
            }
            set {
                this.sortDateField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetOpenUldsResponse : XmlResponse {
        
        /// <summary>
        /// Each entry is a uld child inside the ulds wrapper.
        /// </summary>
        private XmlUld[] uldsField;
        
        /// <summary>
        /// Null when the reply has no ulds element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("uld", IsNullable=false)]
        public XmlUld[] ulds {
            get {
                return this.uldsField;
            }
            set {
                this.uldsField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetPkgStatus2Request : XmlRequest {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetPkgStatus2Response : XmlResponse {
        
        /// <summary>
        /// Each entry is a pkgStatus child inside the pkgStatuses wrapper.
        /// </summary>
        private XmlPkgStatus[] pkgStatusesField;
        
        /// <summary>
        /// Null when the reply has no pkgStatuses element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("pkgStatus", IsNullable=false)]
        public XmlPkgStatus[] pkgStatuses {
            get {
                return this.pkgStatusesField;
            }
            set {
                this.pkgStatusesField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WhseScanRequest : XmlRequest {
        
        /// <summary>
        /// Each entry goes out as a scan child and carries whseLoc on top of the XmlScanEvent
        /// fields.
        /// </summary>
        private XmlWhseEvent[] scansField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("scan", IsNullable=false)]
        public XmlWhseEvent[] scans {
            get {
                return this.scansField;
            }
            set {
                this.scansField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WhseScanResponse : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ScanRequest : XmlRequest {
        
        /// <summary>
        /// Declared with the base type, so XmlWhseEvent or XmlXcpEvent instances put here are
        /// written with xsi:type through the XmlInclude on XmlScanEvent.
        /// </summary>
        private XmlScanEvent[] scansField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("scan", IsNullable=false)]
        public XmlScanEvent[] scans {
            get {
                return this.scansField;
            }
            set {
                this.scansField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ScanResponse : XmlResponse {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XcpScanRequest : XmlRequest {
        
        /// <summary>
        /// Same scan element name as the other two scan requests, but the type is XmlXcpEvent.
        /// </summary>
        private XmlXcpEvent[] scansField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("scan", IsNullable=false)]
        public XmlXcpEvent[] scans {
            get {
                return this.scansField;
            }
            set {
                this.scansField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class XcpScanResponse : XmlResponse {
    }
}
