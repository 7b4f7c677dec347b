using System;
using System.Configuration;
using log4net;
using log4net.Config;

namespace zenroTia.Common.Utilities
{
    /// <summary>
    /// Writes the program's log through log4net, configured from the log4net section of the
    /// program's own .config file (the recorder's settings form edits its level there).
    /// </summary>
    public static class Log
    {
        private static readonly ILog logger = CreateLogger();

        private static ILog CreateLogger()
        {
            try
            {
                if (ConfigurationManager.GetSection("log4net") != null)
                    XmlConfigurator.Configure();
            }
            catch (Exception)
            {
                // A broken config leaves log4net unconfigured, which writes nothing.
            }
            return LogManager.GetLogger(typeof(Log));
        }

        public static void Error(string message)
        {
            logger.Error(message);
        }

        public static void Info(string message)
        {
            logger.Info(message);
        }

        /// <summary>
        /// Logs a step or run that succeeded, at the Info level.
        /// </summary>
        public static void Success(string message)
        {
            logger.Info("SUCCESS: " + message);
        }

        public static void Debug(string message)
        {
            logger.Debug(message);
        }

        public static void Debug(Exception exception)
        {
            logger.Debug(exception.Message, exception);
        }

        /// <summary>
        /// Flushes and closes the appenders; called when the program ends.
        /// </summary>
        public static void EndLogging()
        {
            LogManager.Shutdown();
        }
    }
}
