namespace Autoupdate.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute ()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings) (global::System.Configuration.ApplicationSettingsBase.Synchronized (new Settings ())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The INI file that holds window mode, resolution and both volumes.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute ()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute ()]
        [global::System.Configuration.DefaultSettingValueAttribute ("UiCommon.ini")]
        public string UiCommon {
            get {
                return ((string) (this["UiCommon"]));
            }
        }
    }
}
