/*
 * Writes the library's own diagnostic messages to one text file in the configured log folder,
 * apart from the main logs. Its settings come from the INIFile singleton when SelfLogger is first
 * used, so self logging stays on or off for the whole process. Each message is stamped with the
 * time, the site name held in sites and the process id, written under a lock, and any error is
 * swallowed.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;

namespace telvoNia
{
    [Serializable]
    public static class sites
    {
        /// <summary>
        /// Shared by every thread; the last value set appears in all later self-log messages.
        /// </summary>
        private static string sitename = String.Empty;

        public static void setsitename(string sname)
        {
            sitename = sname;
        }

        public static string getsites()
        {
            return sitename;
        }
    }
    
    [Serializable]
    internal class SelfLogger
    {
        /// <summary>
        /// Read once, when SelfLogger is first used, so later changes are not seen.
        /// </summary>
        private static readonly string LogPath = INIFile.Instance.LogPath;
        private static readonly bool isSelfLogEnabled = INIFile.Instance.IsSelfLogEnabled;
        private static readonly string SelfLogFileName = LogPath + "\\\\HelperAssemblySelfLog.txt";
        /// <summary>
        /// Past 10 MB the file is deleted before the next write, so its history restarts instead of
        /// rolling.
        /// </summary>
        private static int slMaxFileSizeBytes = 10 * 1024 * 1024;
        private static readonly object lockObj = new object();
        private static readonly int processID = 0;

        private SelfLogger() { }
        
        static SelfLogger()
        {          
            processID = System.Diagnostics.Process.GetCurrentProcess().Id;
        }
        
        /// <summary>
        /// Does nothing unless self logging was enabled in the server INI file. The lock keeps
        /// lines from interleaving between threads of this process.
        /// </summary>
        internal static void LogSelfMessage(object logMessage)
        {
            try
            {
                lock (SelfLogger.lockObj)
                {
                    if (isSelfLogEnabled)
                    {
                        string msg = DateTime.Now.ToString("[dd/MM/yyy HH:mm:ss]: ", CultureInfo.InvariantCulture)
                            + Convert.ToString(logMessage) +
                            " " + "{" + "Site: " + sites.getsites() + " PID: " + processID.ToString() + "}";

                        WriteLogMessage(msg);                        
                    }
                }
            }
            catch (IOException) { }
            catch { }
        }
        /// <summary>
        /// Opens, appends one line and closes on each call, so the file is not held open between
        /// messages; errors go back to LogSelfMessage, which discards them.
        /// </summary>
        private static void WriteLogMessage(string logMessage)
        {
            try
            {
                if (IsLogFileSizeLimitReached())
                {
                    File.Delete(SelfLogFileName);
                }

                using (StreamWriter sWriter = new StreamWriter(SelfLogFileName, true, Encoding.UTF8))
                {
                    sWriter.WriteLine(logMessage);
                }
            }
            catch { throw; }
        }
        
        private static bool IsLogFileSizeLimitReached()
        {
            try
            {
                if (System.IO.File.Exists(SelfLogFileName))
                {
                    var sFile = new System.IO.FileInfo(SelfLogFileName);
                    sFile.Refresh();

                    if (sFile.Length > slMaxFileSizeBytes)
                        return true;
                }
            }
            catch { }

            return false;
        }    
    }
}
