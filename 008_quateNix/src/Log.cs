/*
 * Provides leveled logging through static methods. The static constructor reads the level, path
 * and size limits from INIFile.Instance. Only when the level is not OFF does it build a Logger,
 * which creates the log file and starts the writer thread. The four enabled flags are raised only
 * after that succeeds, so every write method does nothing when logging is off or the file could
 * not be created. Debug, Info, Warn and Error each build a line from a timestamp, a level tag, the
 * message and optional context, then pass it to Logger.WriteMessage, which only queues it. Startup
 * failures go to SelfLogger, and write failures are swallowed.
 */
using System;
using System.Web.Hosting;
using System.Diagnostics;


namespace quateNix
{
    [Serializable()]
    static class Log
    {
        #region "Private member variables"

        /// <summary>
        /// Raw level text from configuration, compared with the LogLevels values by ordinal string
        /// equality, so its spelling and case must match them exactly.
        /// </summary>
        private static readonly string logLevel;
        private static readonly string logPath;
        private static readonly int maxLogFileSizeBytes;
        private static readonly int maxRollingLogFiles;

        /// <summary>
        /// These flags are cumulative, so each level also enables every more severe one. For
        /// example, a level of INFO sets Info, Warn and Error to true and leaves Debug false.
        /// </summary>
        private static readonly bool isDebugEnabled;
        private static readonly bool isInfoEnabled;
        private static readonly bool isWarnEnabled;
        private static readonly bool isErrorEnabled;

        /// <summary>
        /// Null when the level is OFF. The write methods never reach it then, because all enabled
        /// flags stay false.
        /// </summary>
        private static readonly Logger objLogger;
        private static readonly string timestampFormat = "[dd/MM/yyy HH:mm:ss]: ";
        /// <summary>
        /// Both ids are captured before the Logger is built because its file name embeds them, and
        /// GetContextInfo repeats them in each context suffix.
        /// </summary>
        private static readonly int PID = -1;
        private static readonly long AppDominID = -1;
        #endregion

        #region "Constructor"

        static Log()
        {
            logLevel = INIFile.Instance.LogLevel;
            logPath = INIFile.Instance.LogPath;
            maxLogFileSizeBytes = INIFile.Instance.MaxLogFileSizeBytes;
            maxRollingLogFiles = INIFile.Instance.MaxRollingLogFiles;

            // The flags start false and are raised only once the file exists and the writer thread
            // runs, so queued lines always have a consumer.
            isDebugEnabled = false;
            isInfoEnabled = false;
            isWarnEnabled = false;
            isErrorEnabled = false;

            try
            {
                if (logLevel != LogLevels.OFF)
                {
                    // Current process ID
                    PID = Process.GetCurrentProcess().Id;
                    AppDominID = GetAppDomainId();
                    //Create and start logger processing thread
                    objLogger = new Logger(logPath, maxLogFileSizeBytes, maxRollingLogFiles, PID, AppDominID);
                    // If this returns false, the flags stay false and logging stays disabled for
                    // the life of the process.
                    if (objLogger.CreateNewLogFile() == true)
                    {
                        isDebugEnabled = logLevel.Equals(LogLevels.DEBUG);
                        isInfoEnabled = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO));
                        isWarnEnabled = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO) || logLevel.Equals(LogLevels.WARN));
                        isErrorEnabled = (logLevel.Equals(LogLevels.DEBUG) || logLevel.Equals(LogLevels.INFO) || logLevel.Equals(LogLevels.WARN) || logLevel.Equals(LogLevels.ERROR));

                        // Info writes here because isInfoEnabled was just set for any level from
                        // INFO down to DEBUG.
                        Info("Orvex logger started...!");
                    }
                    else
                    {
                        SelfLogger.Write("Unable to start Orvex logger...!");
                    }
                }
            }
            catch (Exception ex)
            {
                // A startup exception leaves all flags false. The error goes to SelfLogger, which
                // reads its own settings from INIFile.
                SelfLogger.Write("LogStart Error: " + ((ex == null) ? null : ex.ToString()));
            }
        }

        #endregion

        #region "Private methods"
        /// <summary>
        /// Reads the current AppDomain id. An exception or a result of -1 or below is replaced by
        /// DateTime.Now.Ticks, so the value handed to the Logger is never -1.
        /// </summary>
        private static long GetAppDomainId()
        {
            long appDomainId = -1;
            try
            {
                appDomainId = AppDomain.CurrentDomain.Id;
            }
            catch
            {
                // ignored
            }

            if (appDomainId <= -1)
            {
                appDomainId = DateTime.Now.Ticks;
            }

            return appDomainId;
        }

        /// <summary>
        /// Replaces each character from Path.GetInvalidFileNameChars with an underscore. For
        /// example, a:b becomes a_b on Windows. Null or empty input is returned unchanged.
        /// </summary>
        private static string GetValidFileName(string fileName)
        {
            //construct file name             
            string validFileName = fileName;
            if ((!string.IsNullOrEmpty(validFileName)))
            {
                foreach (var item in System.IO.Path.GetInvalidFileNameChars())
                {
                    validFileName = validFileName.Replace(item, '_');
                }
            }

            return validFileName;

        }

        #endregion

        #region "Public methods"

        /// <summary>
        /// Debug defaults to no context, whereas Warn and Error default to including it.
        /// Convert.ToString turns a null message into an empty string.
        /// </summary>
        internal static void Debug(object message, bool includeContext = false)
        {
            // Exceptions from formatting or queuing are swallowed so that a logging call never
            // throws into its caller.
            try
            {
                if ((isDebugEnabled == true))
                {
                    string contextInfo = null;
                    if ((includeContext == false))
                    {
                        contextInfo = string.Empty;
                    }
                    else
                    {
                        contextInfo = GetContextInfo();
                    }

                    // InvariantCulture keeps the slash separators in the timestamp whatever the
                    // thread culture is. The text reaches the file only when the writer thread
                    // next drains the queue.
                    objLogger.WriteMessage(DateTime.Now.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture) + "[DEBUG] " + Convert.ToString(message) + contextInfo);
                }
            }
            catch
            {
            }
        }
        internal static void Info(object message, bool includeContext = false)
        {
            try
            {
                if ((isInfoEnabled == true))
                {
                    string contextInfo = null;
                    if ((includeContext == true))
                    {
                        contextInfo = GetContextInfo();
                    }
                    else
                    {
                        contextInfo = string.Empty;
                    }

                    objLogger.WriteMessage(DateTime.Now.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture) + "[INFO] " + Convert.ToString(message) + contextInfo);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Context is on by default here, so warnings carry the site name, AppDomain id and PID
        /// unless the caller opts out.
        /// </summary>
        internal static void Warn(object message, bool includeContext = true)
        {
            try
            {
                if ((isWarnEnabled == true))
                {
                    string contextInfo = null;
                    if ((includeContext == true))
                    {
                        contextInfo = GetContextInfo();
                    }
                    else
                    {
                        contextInfo = string.Empty;
                    }

                    objLogger.WriteMessage(DateTime.Now.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture) + "[WARN] " + Convert.ToString(message) + contextInfo);

                }
            }
            catch
            {
            }
        }
        internal static void Error(object message, bool includeContext = true)
        {
            try
            {
                if ((isErrorEnabled == true))
                {
                    string contextInfo = null;
                    if ((includeContext == true))
                    {
                        contextInfo = GetContextInfo();
                    }
                    else
                    {
                        contextInfo = string.Empty;
                    }

                    objLogger.WriteMessage(DateTime.Now.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture) + "[ERROR] " + Convert.ToString(message) + contextInfo);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The exception text follows the message after a space. A null exception converts to an
        /// empty string and leaves only that trailing space.
        /// </summary>
        internal static void Error(string message, Exception exception, bool includeContext = true)
        {
            try
            {
                if ((isErrorEnabled == true))
                {
                    string contextInfo = null;
                    if ((includeContext == true))
                    {
                        contextInfo = GetContextInfo();
                    }
                    else
                    {
                        contextInfo = string.Empty;
                    }

                    string logMessage = message + " " + Convert.ToString(exception);

                    objLogger.WriteMessage(DateTime.Now.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture) + "[ERROR] " + logMessage + contextInfo);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the context suffix from HostingEnvironment.SiteName and the ids captured at
        /// startup. A null SiteName concatenates as empty text.
        /// </summary>
        private static string GetContextInfo()
        {
            return " {Site: " + HostingEnvironment.SiteName + ", AppDominID: " + AppDominID + ", PID: " + PID + "}";
        }

        #endregion
    }
}
