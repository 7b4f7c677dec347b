using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace telvoNia
{
    [Serializable]
    internal static class Log
    {
        /// <summary>
        /// All settings are read once in the static constructor; changing the ini file later has no
        /// effect until the process restarts.
        /// </summary>
        private static readonly string logLevel;
        private static readonly string LogFilePath;
        private static readonly int maxSize;
        private static readonly int noOfRollingLogFiles;

        /// <summary>
        /// These flags stay false when the level is OFF, when the logger fails to start, or when
        /// the constructor throws, so every write method then does nothing.
        /// </summary>
        private static readonly bool cfgLogDebug = false;
        private static readonly bool cfgLogInfo = false;
        private static readonly bool cfgLogWarn = false;
        private static readonly bool cfgLogError = false;

        private static readonly Logger logger;

        /// <summary>
        /// "yyy" gives at least three year digits, e.g. 2024 prints as "2024" and year 5 as "005".
        /// </summary>
        private static readonly string datetime = "[dd/MM/yyy HH:mm:ss]: ";
        private static readonly int processId = -1;
        private static readonly long applDomId = -1;

        static Log()
        {
            logLevel = INIFile.Instance.LogLevel;
            LogFilePath = INIFile.Instance.LogPath;
            maxSize = INIFile.Instance.MaxLogFileSizeBytes;
            noOfRollingLogFiles = INIFile.Instance.MaxRollingLogFiles;

            try
            {
                // With OFF, no logger is created and logger stays null; the write methods never
                // touch it because their flags are false.
                if (logLevel != LogLevels.OFF)
                {
                    processId = Process.GetCurrentProcess().Id;
                    applDomId = GetAppDomainIdNonCLR4();

                    logger = new Logger(LogFilePath, maxSize, noOfRollingLogFiles, processId, applDomId);
                    if (logger.ConfigureLogger())
                    {
                        // Levels are cumulative: DEBUG enables all four, INFO enables
                        // info/warn/error, WARN enables warn/error, ERROR only error. An
                        // unrecognised level string enables none.
                        cfgLogDebug = (logLevel.Equals(LogLevels.DEBUG)) ? true : false;
                        cfgLogInfo = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO)) ? true : false;
                        cfgLogWarn = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO) || logLevel.Equals(LogLevels.WARN)) ? true : false;
                        cfgLogError = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO) || logLevel.Equals(LogLevels.WARN) || logLevel.Equals(LogLevels.ERROR)) ? true : false;

                        // Written only after the flags are set, otherwise Info would be
                        // suppressed.
                        Info("Vexa logger started...!", false);
                    }
                    else
                    {
                        // Falls back to SelfLogger because this class cannot log about its own
                        // startup failure.
                        SelfLogger.LogSelfMessage("Unable to start Vexa logger...!");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here is swallowed so the static constructor never throws; a
                // throwing type initializer would make every later Log call fail with
                // TypeInitializationException.
                SelfLogger.LogSelfMessage("LogStart Error: " + e);
            }
        }

        /// <summary>
        /// Returns the AppDomain id, or the current tick count when the id is unavailable or not
        /// positive, so the value is never -1.
        /// </summary>
        private static long GetAppDomainIdNonCLR4()
        {
            long appDomainId = -1;

            try
            {
                appDomainId = AppDomain.CurrentDomain.Id;
            }
            catch
            {
                // To avoid execution breakage for CLR 2.0 users catch this exception 
            }

            // Ticks from DateTime.Now are not an id, only a value that differs between starts.
            if (appDomainId <= -1)
            {
                // Fall back to the current ticks when no valid AppDomain Id is available (non clr 4 handling)
                appDomainId = DateTime.Now.Ticks;
            }

            return appDomainId;
        }

        private static string GetSafeFileName(string val)
        {
            string safeVal = val;

            // Null and empty input are returned unchanged.
            if (!string.IsNullOrEmpty(safeVal))
            {
                foreach (char invalChar in Path.GetInvalidFileNameChars())
                {
                    // Each invalid file-name character is replaced with '_', e.g. "a/b:c" becomes
                    // "a_b_c" on platforms where '/' and ':' are invalid.
                    safeVal = safeVal.Replace(invalChar, '_');
                }
            }

            return safeVal;
        }

        /// <summary>
        /// Helpful for debugging purposes. 
        /// [Note]: Can append site, AppDomain id and process id information.
        /// </summary>
        /// <param name="oMessage">message to be logged</param>
        /// <param name="logGenericInfo">flag to append site, AppDomain id and process id</param>
        internal static void Debug(Object oMessage, bool logGenericInfo = false)
        {
            // Logging failures are swallowed so diagnostics can never break the monitored
            // application.
            try
            {
                if (cfgLogDebug)
                {
                    string debugUserInfo = (logGenericInfo) ? GetGenericInfo() : string.Empty;
                    logger.WriteMessage(DateTime.Now.ToString(datetime, CultureInfo.InvariantCulture) + "[DEBUG] " + Convert.ToString(oMessage) + debugUserInfo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Helpful for debugging and also status information
        /// [Note]: Can append site, AppDomain id and process id information.
        /// </summary>
        /// <param name="oMessage">message to be logged</param>
        /// <param name="logGenericInfo">flag to append site, AppDomain id and process id</param>
        internal static void Info(Object oMessage, bool logGenericInfo = false)
        {
            try
            {
                if (cfgLogInfo)
                {
                    string infoUserInfo = (logGenericInfo) ? GetGenericInfo() : string.Empty;
                    logger.WriteMessage(DateTime.Now.ToString(datetime, CultureInfo.InvariantCulture) + "[INFO] " + Convert.ToString(oMessage) + infoUserInfo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Helpful for Warning Issues
        /// </summary>
        /// <param name="oMessage">message to be logged</param>
        /// <param name="logGenericInfo">flag to append site, AppDomain id and process id</param>
        internal static void Warn(Object oMessage, bool logGenericInfo = true)
        {
            try
            {
                if (cfgLogWarn)
                {
                    string warnUserInfo = (logGenericInfo) ? GetGenericInfo() : string.Empty;
                    logger.WriteMessage(DateTime.Now.ToString(datetime, CultureInfo.InvariantCulture) + "[WARN] " + Convert.ToString(oMessage) + warnUserInfo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Helpful for Error Logging
        /// </summary>
        /// <param name="oMessage">message to be logged</param>
        /// <param name="logGenericInfo">flag to append site, AppDomain id and process id</param>
        internal static void Error(Object oMessage, bool logGenericInfo = true)
        {
            try
            {
                if (cfgLogError)
                {
                    string errUserInfo = (logGenericInfo) ? GetGenericInfo() : string.Empty;
                    logger.WriteMessage(DateTime.Now.ToString(datetime, CultureInfo.InvariantCulture) + "[ERROR] " + Convert.ToString(oMessage) + errUserInfo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Expects exception object which outputs stack trace
        /// </summary>
        /// <param name="msg">message to be logged</param>
        /// <param name="e">exception object</param>
        /// <param name="logGenericInfo">flag to append site, AppDomain id and process id</param>
        internal static void Error(string msg, Exception e, bool logGenericInfo = true)
        {
            try
            {
                if (cfgLogError)
                {
                    string errUserInfo = (logGenericInfo) ? GetGenericInfo() : string.Empty;
                    // Convert.ToString(e) yields an empty string for a null exception, leaving
                    // only the message and a trailing space.
                    string errMsg = msg + " " + Convert.ToString(e);
                    logger.WriteMessage(DateTime.Now.ToString(datetime, CultureInfo.InvariantCulture) + "[ERROR] " + errMsg + errUserInfo);
                }
            }
            catch
            { }
        }

        private static string GetGenericInfo()
        {
            // Built on every call, so sites.getsites() runs each time generic info is requested.
            return " {Site: " + sites.getsites()
                                  + ", AppDominID: " + applDomId
                                  + ", PID: " + processId + "}";
        }
    }
}
