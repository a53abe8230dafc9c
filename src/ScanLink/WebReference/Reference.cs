namespace ScanLink.WebReference {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml;
    using System.Xml.Schema;
    

    /// <summary>
    /// Request body for opening a container; the XmlSerializer writes each public property below as
    /// a child element in the service's schema namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OpenUldRequest : XmlRequest {
        
        private string sealNumberField;
        
        private string uldNumberField;
        
        private string mvmtNumField;
        
        private string loadChartIdField;
        
        private XmlDate sortDateField;
        
        private string sortTypeField;
        
        private string mvmtTypeField;
        
        private bool dataCaptReqField;
        
        private XmlDateTime eventTimeField;
        
        /// <summary>
        /// The token data type makes the serializer collapse runs of whitespace, so padded values
        /// reach the service trimmed.
        /// </summary>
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
        /// XmlDate carries only the date parts; frmRemove builds a DateTime from its year, month
        /// and day, so all three must be valid.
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
        
        /// <summary>
        /// A value type, so it is always serialized, as false when never set.
        /// </summary>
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
    /// Carries no fields of its own; the outcome comes from the XmlResponse base.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tsl.example/tsl/tsl.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OpenUldResponse : XmlResponse {
    }
}
