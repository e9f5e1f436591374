namespace JalvoVel.Properties
{
    /// <summary>
    /// The user's saved folders: the sync files folder and the standards folder.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string strSyncFilesDir
        {
            get { return ((string)(this["strSyncFilesDir"])); }
            set { this["strSyncFilesDir"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string strODOTcaddStdDir
        {
            get { return ((string)(this["strODOTcaddStdDir"])); }
            set { this["strODOTcaddStdDir"] = value; }
        }
    }
}
