namespace ScanLink.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScanLink.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string msgFailedWebServiceCall {
            get {
                return ResourceManager.GetString("msgFailedWebServiceCall", resourceCulture);
            }
        }

        internal static string msgConnectionFailure {
            get {
                return ResourceManager.GetString("msgConnectionFailure", resourceCulture);
            }
        }

        internal static string msgInvalidEntry {
            get {
                return ResourceManager.GetString("msgInvalidEntry", resourceCulture);
            }
        }

        internal static string msgErrorReply {
            get {
                return ResourceManager.GetString("msgErrorReply", resourceCulture);
            }
        }

        internal static string msgPerFullError {
            get {
                return ResourceManager.GetString("msgPerFullError", resourceCulture);
            }
        }

        internal static string msgCloseULD {
            get {
                return ResourceManager.GetString("msgCloseULD", resourceCulture);
            }
        }

        internal static string msgConfirm {
            get {
                return ResourceManager.GetString("msgConfirm", resourceCulture);
            }
        }

        internal static string msgSealError {
            get {
                return ResourceManager.GetString("msgSealError", resourceCulture);
            }
        }

        internal static string msgInvalidFormat {
            get {
                return ResourceManager.GetString("msgInvalidFormat", resourceCulture);
            }
        }

        internal static string msgBufferError {
            get {
                return ResourceManager.GetString("msgBufferError", resourceCulture);
            }
        }

        internal static string msgSwitchToBatch {
            get {
                return ResourceManager.GetString("msgSwitchToBatch", resourceCulture);
            }
        }

        internal static string msgExitNoSync {
            get {
                return ResourceManager.GetString("msgExitNoSync", resourceCulture);
            }
        }

        internal static string msgLoadError {
            get {
                return ResourceManager.GetString("msgLoadError", resourceCulture);
            }
        }
    }
}
