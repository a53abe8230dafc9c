#pragma warning disable 1591

namespace ScanLink.WebReference {

    /// <summary>
    /// Request bodies and replies of the calls of IntlScanningService that have no type of their
    /// own elsewhere; OpenUld, CloseUld, GetCountsForUld and GetOpenUlds take the tsl types.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class AddToUldRequest {
        
        /// <summary>
        /// XmlSerializer ignores private fields, so this value is written and read only through the
        /// public authToken property.
        /// </summary>
        private AuthenticationToken authTokenField;
        
        /// <summary>
        /// The container the call acts on; a null value leaves its element out of the serialized
        /// request.
        /// </summary>
        private ULD uldField;
        
        public AuthenticationToken authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
        
        public ULD uld {
            get {
                return this.uldField;
            }
            set {
                this.uldField = value;
            }
        }
    }

    /// <summary>
    /// AnonymousType=true marks the class as the inline type of an element in the given namespace
    /// rather than a named schema type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class AddToUldResponse {
        
        /// <summary>
        /// Callers must check this for null before reading success; frmEOODate does so on the
        /// responses it receives.
        /// </summary>
        private Reply replyField;
        
        public Reply reply {
            get {
                return this.replyField;
            }
            set {
                this.replyField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as AddToUldRequest; only the call it is sent with differs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class RemFromUldRequest {
        
        private AuthenticationToken authTokenField;
        
        private ULD uldField;
        
        public AuthenticationToken authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
        
        public ULD uld {
            get {
                return this.uldField;
            }
            set {
                this.uldField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class RemFromUldResponse {
        
        private Reply replyField;
        
        public Reply reply {
            get {
                return this.replyField;
            }
            set {
                this.replyField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class CloseMovementRequest {
        
        private AuthenticationToken authTokenField;
        
        /// <summary>
        /// Every field of the Load goes out again, not only the identifier, because callers pass
        /// the whole object back.
        /// </summary>
        private Load loadField;
        
        public AuthenticationToken authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
        
        /// <summary>
        /// The movement to close, as GetOpenLoads returned it; mvmtId names it.
        /// </summary>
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
    /// DebuggerStepThrough makes the debugger step over these property accessors instead of into
    /// them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cargoscan.example/xsd")]
    public class CloseMovementResponse {
        
        private Reply replyField;
        
        public Reply reply {
            get {
                return this.replyField;
            }
            set {
                this.replyField = value;
            }
        }
    }
}

#pragma warning restore 1591
