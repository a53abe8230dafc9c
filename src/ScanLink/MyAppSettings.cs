/*
 * Holds the app's typed settings on top of ApplicationSettingsBase and exposes them through one
 * shared instance from Default. Each property reads or writes a named entry through the base class
 * indexer and casts it to the property's type. When nothing is stored, the text in the property's
 * DefaultSettingValue attribute is converted and used. Application-scoped entries have only
 * getters, while user-scoped entries can be changed at run time. Setters change the in-memory
 * value, and keeping a change past a restart needs the base class Save call.
 */
namespace ScanLink {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class MyAppSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the new instance so that reads and writes from several threads are
        /// serialized. The cast back is needed because Synchronized returns the base type.
        /// </summary>
        private static MyAppSettings defaultInstance = ((MyAppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MyAppSettings())));
        
        /// <summary>
        /// Every caller of Default gets the same object, so a value set in one form is seen by all
        /// other code in the same run, whether or not it has been saved.
        /// </summary>
        public static MyAppSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application scope gives this entry no setter, so its value can only come from the
        /// application configuration or from the default attribute.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LansatraTestService")]
        public string WebServiceUrl {
            get {
                // The indexer key has to match a defined setting name exactly; an unknown name
                // throws at run time instead of returning a value.
                return ((string)(this["WebServiceUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_APP_KEY")]
        public string OBRAZOAppKey {
            get {
                return ((string)(this["OBRAZOAppKey"]));
            }
        }
        
        /// <summary>
        /// This user-scoped entry, like Location and URL, starts from an empty default and keeps
        /// whatever the program later assigns through the setter.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Location {
            get {
                return ((string)(this["Location"]));
            }
            set {
                this["Location"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string URL {
            get {
                return ((string)(this["URL"]));
            }
            set {
                this["URL"] = value;
            }
        }
        
        /// <summary>
        /// The settings framework converts the default text "False" to a bool, so SuperUser reads
        /// as false until it is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SuperUser {
            get {
                return ((bool)(this["SuperUser"]));
            }
            set {
                this["SuperUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GPRSEnabled {
            get {
                return ((bool)(this["GPRSEnabled"]));
            }
            set {
                this["GPRSEnabled"] = value;
            }
        }
        
        /// <summary>
        /// The default "ENGLISH" is parsed into Global.LanguageCodes by name, so that enum needs a
        /// member with exactly this name for the default to load.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ENGLISH")]
        public global::ScanLink.Global.LanguageCodes LanguageCode {
            get {
                return ((global::ScanLink.Global.LanguageCodes)(this["LanguageCode"]));
            }
            set {
                this["LanguageCode"] = value;
            }
        }
    }
}
