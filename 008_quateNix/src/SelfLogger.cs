/*
 * Provides a fallback file log that the logging classes use to record their own failures. The
 * static constructor reads the path and an enable switch from INIFile.Instance and captures the
 * process id. Write then, under a single lock, timestamps the message, appends the site name and
 * PID, and adds it to a single file. Once that file passes the size limit, it is deleted before
 * the next write, so no older copy is kept. All errors while writing are swallowed.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.Hosting;

namespace quateNix
{
    [Serializable()]
    class SelfLogger
    {
        #region "Private member variables"

        private static readonly string logPath;
        private static readonly bool logEnabled;
        private static readonly string logFilePath;
        private static int maxLogFileSizeBytes;
        /// <summary>
        /// Serializes Write calls within the process, so only one thread opens and appends to the
        /// file at a time.
        /// </summary>
        private static readonly object objLock;
        private static readonly int PID = 0;
        #endregion

        #region "Public methods"

        private SelfLogger()
        {
        }
        #endregion

        #region "Constructor"
        static SelfLogger()
        {
            logPath = INIFile.Instance.LogPath;
            logEnabled = INIFile.Instance.IsSelfLogEnabled;
            logFilePath = logPath + "\\\\" + "HelperAssemblySelfLog.txt";
            // Read by IsLogFileSizeExceeded. Any write after the file passes this size starts a
            // new, empty file.
            maxLogFileSizeBytes = 10485760; //10MB
            objLock = new object();
            PID = 0;

            PID = Process.GetCurrentProcess().Id;
        }

        #endregion

        #region Write methods

        internal static void Write(object message)
        {
            try
            {
                lock (objLock)
                {
                    // When self-logging is disabled, the message is dropped without touching the
                    // disk.
                    if ((logEnabled == true))
                    {
                        // Uses the same timestamp pattern as Log but always appends the site and
                        // PID context.
                        string logMessage = DateTime.Now.ToString("[dd/MM/yyy HH:mm:ss]: ", CultureInfo.InvariantCulture) + Convert.ToString(message) + " {Site: " + HostingEnvironment.SiteName + " PID: " + PID + "}";
                        WriteToFile(logMessage);
                    }
                }
            }
            catch (IOException)
            {
                // File in use? Can't do much, maybe could backup log somewhere else
            }
            catch
            {
            }
        }

        private static void WriteToFile(string logMessage)
        {
            try
            {
                if ((IsLogFileSizeExceeded() == true))
                {
                    // Deleting instead of renaming means the older lines are lost. The line that
                    // follows starts a fresh file.
                    File.Delete(logFilePath);
                }

                // Append mode creates the file if it is missing. The writer is disposed after each
                // line, which releases the file between calls.
                using (StreamWriter streamWriter = new StreamWriter(logFilePath, true, Encoding.UTF8))
                {
                    streamWriter.WriteLine(logMessage);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A missing file or any error while reading the length counts as not exceeded.
        /// </summary>
        private static bool IsLogFileSizeExceeded()
        {
            try
            {
                if (File.Exists(logFilePath))
                {
                    FileInfo fileInfo = new FileInfo(logFilePath);
                    fileInfo.Refresh();
                    if (fileInfo.Length > maxLogFileSizeBytes)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        #endregion
    }
}
