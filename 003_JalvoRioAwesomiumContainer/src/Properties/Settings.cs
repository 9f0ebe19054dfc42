/*
 * Exposes three string settings through one thread-synchronized shared instance; two user-scoped
 * settings can be read and assigned, while the session token name is application-scoped and
 * read-only.
 */
namespace JalvoRio.AwesomiumContainer.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once at type initialization and wrapped by Synchronized so concurrent callers
        /// share one thread-safe instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.survey-service.example")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string bririria_url {
            get {
                // The indexer looks up the stored value by property name and falls back to the
                // attribute default when none has been stored.
                return ((string)(this["bririria_url"]));
            }
            set {
                // Assignment changes only the in-memory value; keeping it across runs takes a call
                // to Save.
                this["bririria_url"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("prod")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string airbrake_env {
            get {
                return ((string)(this["airbrake_env"]));
            }
            set {
                this["airbrake_env"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("session_token")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string session_token_name {
            get {
                return ((string)(this["session_token_name"]));
            }
        }
    }
}
