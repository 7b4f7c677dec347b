using System;
using System.Xml;

namespace zenroTia.Recorder
{
    /// <summary>
    /// Reads and writes the level of log4net's root logger in the recorder's .config file.
    /// </summary>
    class Log4NetDataAccess
    {
        private XmlDocument config;

        internal bool LoadXmlFile(string path)
        {
            try
            {
                config = new XmlDocument();
                config.Load(path);
                return true;
            }
            catch (Exception ex)
            {
                Common.Utilities.Log.Error("Log settings could not be read: " + ex.Message);
                config = null;
                return false;
            }
        }

        private XmlElement LevelElement()
        {
            return config?.SelectSingleNode("/configuration/log4net/root/level") as XmlElement;
        }

        /// <summary>
        /// The root level, upper-cased as AppSettings.LogLevels spells it; empty when the file
        /// holds none.
        /// </summary>
        internal string GetLogLevel()
        {
            return LevelElement()?.GetAttribute("value").ToUpperInvariant() ?? string.Empty;
        }

        internal void SetLogLevel(string level)
        {
            LevelElement()?.SetAttribute("value", level);
        }

        internal bool SaveXMLFile(string path)
        {
            try
            {
                config.Save(path);
                return true;
            }
            catch (Exception ex)
            {
                Common.Utilities.Log.Error("Log settings could not be saved: " + ex.Message);
                return false;
            }
        }
    }
}
