namespace TCS.Properties
{
    /// <summary>
    /// The program's user settings, kept per user by the .NET settings store.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Culture name of the language file that App loads, e.g. "en-us".</summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("en-us")]
        public string DefaultLanguage
        {
            get { return (string)this["DefaultLanguage"]; }
            set { this["DefaultLanguage"] = value; }
        }
    }
}
