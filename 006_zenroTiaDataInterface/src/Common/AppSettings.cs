namespace zenroTia.Common.Config
{
    /// <summary>
    /// Default recorder settings: wait times and the playback interval in seconds.
    /// </summary>
    public static class AppSettings
    {
        public const int DefaultActivityMaxWaitTime = 30;
        public const int DefaultActivityWaitTime = 1;
        /// <summary>Also the smallest playback count the settings form accepts.</summary>
        public const int DefaultPlaybackCount = 1;
        public const int DefaultPlaybackInterval = 10;
        public const bool DefaultBrowserUserProfile = false;
        public const bool DefaultIgnoreCertErrors = false;

        /// <summary>The log4net levels the settings form offers.</summary>
        public static string[] LogLevels => new string[] { "ALL", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };
        public const string DefaultLogLevel = "ERROR";
    }
}
