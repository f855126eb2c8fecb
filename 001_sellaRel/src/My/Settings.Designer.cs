namespace My
{
    [
        global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
        global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("http://203.0.113.10/apollo/service.asmx"), global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string sellaRel_localhost_Service
        {
            get
            {
                return (string)(this["sellaRel_localhost_Service"]);
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("https://webservice.vendor.example/apollo/service.asmx"), global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string sellaRel_calrelio_Service
        {
            get
            {
                return (string)(this["sellaRel_calrelio_Service"]);
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("https://webservice.vendor.example/internal/service.asmx"), global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string sellaRel_whsvc_Service
        {
            get
            {
                return (string)(this["sellaRel_whsvc_Service"]);
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("https://webservice.vendor.example/pcr/parties.asmx"), global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string sellaRel_PCR_Service_Crap_Parties
        {
            get
            {
                return (string)(this["sellaRel_PCR_Service_Crap_Parties"]);
            }
        }
    }
}
