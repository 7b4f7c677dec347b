using System;
using System.Xml;

namespace Recorder
{
    /// <summary>
    /// The recorder's settings from the appSettings of WebAppSimulationRecorder.exe.config: the
    /// browser to drive, the web driver's port and the port the event listener takes the
    /// extension's events on. A missing key keeps its default.
    /// </summary>
    class RecorderConfiguration
    {
        internal string BrowserType { get; } = "chrome";
        internal int DriverPort { get; } = 9515;
        internal int EventListenerPort { get; } = 8055;

        internal RecorderConfiguration(string configPath)
        {
            XmlDocument config = new XmlDocument();
            config.Load(configPath);
            BrowserType = Read(config, "BrowserType") ?? BrowserType;
            DriverPort = Convert.ToInt32(Read(config, "DriverPort") ?? DriverPort.ToString());
            EventListenerPort = Convert.ToInt32(Read(config, "EventListenerPort") ?? EventListenerPort.ToString());
        }

        private static string Read(XmlDocument config, string key)
        {
            return (config.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']/@value") as XmlAttribute)?.Value;
        }
    }
}
