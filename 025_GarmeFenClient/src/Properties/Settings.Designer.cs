namespace GarmeFen.Client.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/GarmeFen/WebServices/v60/ResourceService.asmx")]
        public string GarmeFen_Client_com_alvazo_bi_webservices_v60_resourceservice_ResourceService {
            get {
                return ((string)(this["GarmeFen_Client_com_alvazo_bi_webservices_v60_resourceservice_ResourceService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/GarmeFen/WebServices/v60/SecurityService.asmx")]
        public string GarmeFen_Client_com_alvazo_bi_webservices_security_SecurityService {
            get {
                return ((string)(this["GarmeFen_Client_com_alvazo_bi_webservices_security_SecurityService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8080/GarmeFen/WebService/Import.asmx")]
        public string GarmeFen_Client_com_alvazo_bi55_importservice_Import_x0020_Resource_x0020_Service {
            get {
                return ((string)(this["GarmeFen_Client_com_alvazo_bi55_importservice_Import_x0020_Resource_x0020_Service"]));
            }
        }
    }
}
