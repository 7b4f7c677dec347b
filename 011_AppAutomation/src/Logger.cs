/*
 * Writes timestamped, level-tagged lines to one shared file path, optionally echoing the bare
 * message to the console. The four level methods each hand their message and level to WriteLog,
 * which frames the entry and appends it to the file. The path is static state set through
 * LogFilePath, and entries are dropped until it is non-empty. Failures while formatting or writing
 * are swallowed, so logging never throws into callers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace AppAutomation
{
    /// <summary>
    /// This is a class used to perform logging to a specified file
    /// </summary>
    internal static class Logger
    {
        #region Properties
        static string logFilePath = string.Empty;
        /// <summary>
        /// Shared by every caller in the process; setting it to null or empty turns file output off
        /// without error, because WriteLog checks IsNullOrEmpty before opening anything.
        /// </summary>
        internal static string LogFilePath
        {
            get { return logFilePath; }
            set { logFilePath = value; }
        }
        #endregion

        [Flags]
        private enum LogLevel
        {
            Info = 0, /* Informational */
            Success = 1, /* Success */
            Warning = 2, /* Warning */
            Error = 3, /* Error */
        }

        #region Info
        internal static void Info(string message, bool writeToConsole = false)
        {
            WriteLog(
                message,
                LogLevel.Info);
            // The console gets only the raw message, without the timestamp or level tag written to
            // the file, and it is printed even when no file path is set.
            if (writeToConsole)
            {
                Console.WriteLine(message);
            }
        }
        #endregion

        #region Success
        internal static void Success(string message, bool writeToConsole = false)
        {
            WriteLog(
                message,
                LogLevel.Success);
            if (writeToConsole)
            {
                Console.WriteLine(message);
            }
        }
        #endregion

        #region Warning
        internal static void Warning(string message, bool writeToConsole = false)
        {
            WriteLog(
                message,
                LogLevel.Warning);
            if (writeToConsole)
            {
                Console.WriteLine(message);
            }
        }
        #endregion

        #region Error
        internal static void Error(string message, bool writeToConsole = false)
        {
            WriteLog(
                message,
                LogLevel.Error);
            if (writeToConsole)
            {
                Console.WriteLine(message);
            }
        }
        #endregion

        #region WriteLog
        /// <summary>
        /// Builds each entry as timestamp, then a tag chosen by level, then the message; nothing is
        /// kept between calls except the shared path.
        /// </summary>
        private static void WriteLog(string message, LogLevel level)
        {
            try
            {
                // Log with US English culture, without changing the calling thread's culture
                CultureInfo logCulture = new CultureInfo("en-US");

                // Frame the log entry
                string logEntry = DateTime.Now.ToString("[MM/dd/yyy HH:mm:ss.fff]: ", logCulture);
                // For example, Error called with "Login failed" produces the bracketed timestamp
                // followed by "[ERROR] Login failed" as one line.
                if (level.Equals(LogLevel.Info))
                {
                    logEntry += "[INFO] ";
                    logEntry += message;
                }
                else if (level.Equals(LogLevel.Success))
                {
                    logEntry += "[SUCCESS] ";
                    logEntry += message;
                }
                else if (level.Equals(LogLevel.Warning))
                {
                    logEntry += "[WARNING] ";
                    logEntry += message;
                }
                else if (level.Equals(LogLevel.Error))
                {
                    logEntry += "[ERROR] ";
                    logEntry += message;
                }

                // Log to file or suppress exception
                if (!string.IsNullOrEmpty(logFilePath))
                {
                    // Opens, appends and closes the file for every entry, so no handle stays open
                    // between calls, even when a write fails; any I/O failure is swallowed by the
                    // catch below.
                    using (StreamWriter writer = File.AppendText(logFilePath))
                    {
                        // AutoFlush pushes the line out during WriteLine itself, and disposing the
                        // writer at the end of the using block then closes the file.
                        writer.AutoFlush = true;
                        writer.WriteLine(logEntry);
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
