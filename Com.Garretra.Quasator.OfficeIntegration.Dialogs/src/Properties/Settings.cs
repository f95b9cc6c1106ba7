namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs.Properties
{
    /// <summary>
    /// The dialogs' user settings (kept per user by the settings provider).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether the calculated member dialogs also validate the formula for the web.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool _ckValidateForWeb_Checked
        {
            get { return ((bool)(this["_ckValidateForWeb_Checked"])); }
            set { this["_ckValidateForWeb_Checked"] = value; }
        }
    }
}
