namespace Jalteren.QuotePix.Properties
{
    using Common.Text;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance;

        static Settings()
        {
            defaultInstance = (Settings) Synchronized(new Settings());
        }

        public Settings()
        {
        }

        [DefaultSettingValue("TEST SETTING"), ApplicationScopedSetting, DebuggerNonUserCode]
        public string AppTest
        {
            get
            {
                return (string) this[TextHelpers.DecodeBase64Unicode("QQBwAHAAVABlAHMAdAA=")];
            }
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting, DefaultSettingValue("TEST SETTING"), DebuggerNonUserCode]
        public string UserTest
        {
            get
            {
                return (string) this[TextHelpers.DecodeBase64Unicode("VQBzAGUAcgBUAGUAcwB0AA==")];
            }
            set
            {
                this[TextHelpers.DecodeBase64Unicode("VQBzAGUAcgBUAGUAcwB0AA==")] = value;
            }
        }
    }
}
