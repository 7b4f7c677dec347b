/*
 * Reads appSettings from the executable's own config file, or from a config file at a given path.
 * Missing keys read as an empty string, so each typed property falls back to its default: "ENTER",
 * 0 or false.
 */
using System.Configuration;

namespace AppAutomation
{
    internal class ConfigurationStore
    {
        private Configuration configuration;

        internal ConfigurationStore()
        {
            this.configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        internal ConfigurationStore(string configFilePath)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = configFilePath;
            this.configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }

        internal string KeysToHandleDisclaimer
        {
            get { var value = GetValue("KeysToHandleDisclaimer"); if (((string.IsNullOrEmpty(value)))) { value = "ENTER"; } return (value); }
        }

        internal int SessionIdleTimeInSecs
        {
            get { int value; if (!(int.TryParse(GetValue("SessionIdleTimeInSecs"), out value))) { value = 0; } return (value); }
        }

        internal bool AcceptInsecureCertificates
        {
            get { bool value; if (!(bool.TryParse(GetValue("AcceptInsecureCertificates"), out value))) { value = false; } return (value); }
        }

        private string GetValue(string key)
        {
            // Settings[key] returns null for an absent key, so this check comes before Value is
            // read.
            if (this.configuration.AppSettings.Settings[key] != null)
            {
                return this.configuration.AppSettings.Settings[key].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// The key must already exist in appSettings, because the indexer result is used without a
        /// null check. Save with Modified writes only the changed settings back to the file.
        /// </summary>
        private void SetValue(string key, string value)
        {
            this.configuration.AppSettings.Settings[key].Value = value;
            this.configuration.Save(ConfigurationSaveMode.Modified);
        }
    }
}
