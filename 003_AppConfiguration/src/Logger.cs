/*
 * Appends log lines to one process-wide file and can echo them to the console. FilePath must be
 * set before writing; while it is empty, lines reach at most the console.
 */
using System;
using System.IO;

namespace App.Configuration
{
    class Logger
    {
        private static string _logFile = string.Empty;
        /// <summary>
        /// Marker put, followed by a space, before each line written by WritePrefixed and
        /// WriteTagged, e.g. "x" becomes "~@~ x".
        /// </summary>
        private static string NOT_VALID_CONFIG_LOG = "~@~";
        
        /// <summary>
        /// Set only when PrintLog itself creates the file; if the file already existed it stays
        /// false and the existence check runs again on each write.
        /// </summary>
        private static bool _fileCreated = false;

        internal static string FilePath
        {
            get { return _logFile; }
            set { _logFile = value; }
        }

        internal static void Write(string log, bool isOutputConsole = false) { 
            PrintLog(log);
            if (isOutputConsole)
            {
                Console.WriteLine(log);
            }
        }

        internal static void WritePrefixed(string log, bool isOutputConsole = false)
        {
            PrintLog(NOT_VALID_CONFIG_LOG + " " + log);
            if (isOutputConsole)
            {
                Console.WriteLine(NOT_VALID_CONFIG_LOG + " " + log);
            }
        }

        internal static void WriteTagged(string log, bool isOutputConsole = false)
        {
            PrintLog(NOT_VALID_CONFIG_LOG + " " + log);
            if (isOutputConsole)
            {
                Console.WriteLine(NOT_VALID_CONFIG_LOG + " " + log);
            }
        }

        private static void PrintLog(string log)
        {
            // Any exception from file access is swallowed by the empty catch, so a bad path or
            // locked file silently drops the line instead of reaching the caller.
            try
            {
                if (!String.IsNullOrEmpty(_logFile))
                {
                    if (!_fileCreated)
                    {
                        if (!File.Exists(_logFile))
                        {
                            // Creates the file through a UTF-8 writer before the first append;
                            // AppendText below then adds each line in UTF-8.
                            using (FileStream fs = new FileStream(_logFile, FileMode.Create))
                            using (StreamWriter w = new StreamWriter(fs, System.Text.Encoding.UTF8))
                            {
                                _fileCreated = true;
                            }
                        }
                    }

                    using (StreamWriter w = File.AppendText(_logFile))
                    {
                        w.AutoFlush = true;
                        w.WriteLine(log);
                        w.Close();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
