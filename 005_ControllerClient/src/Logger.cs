/*
 * Appends lines to one process-wide log file whose path is set through a static property, and can
 * also echo them to the console. Until a non-empty path is set, file writes are skipped and only
 * the console echo happens. File errors are swallowed, so they never reach callers.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.ExceptionServices;

namespace Controller.Client
{
    internal class Logger
    {
        private static string logFilePath = string.Empty;
        private static string marker = "~@~";
        /// <summary>
        /// Set only when this class creates the file; if the file already exists the flag stays
        /// false and the existence check repeats on every write.
        /// </summary>
        private static bool isFileCreated = false;

        internal static string LogFilePath
        {
            get { return logFilePath; }
            set { logFilePath = value; }
        }

        internal static void Log(string message, bool writeToConsole = false)
        {
            WriteToFile(message);
            if (writeToConsole)
                System.Console.WriteLine(message);
        }

        internal static void LogWithMarker(string message, bool writeToConsole = false)
        {
            // The marker and a space are prepended to the message in both the file and the console
            // output.
            WriteToFile(marker + " " + message);
            if (writeToConsole)
                System.Console.WriteLine(marker + " " + message);
        }

        internal static void LogMarkedEntry(string message, bool writeToConsole = false)
        {
            WriteToFile(marker + " " + message);
            if (writeToConsole)
                System.Console.WriteLine(marker + " " + message);
        }

        private static void WriteToFile(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(logFilePath))
                {
                    if (!isFileCreated)
                    {
                        if (!System.IO.File.Exists(logFilePath))
                        {
                            // FileMode.Create makes an empty file, and the append below then
                            // reopens it for each message.
                            using (System.IO.FileStream file = new System.IO.FileStream(logFilePath, FileMode.Create))
                            {
                                using (new StreamWriter(file, System.Text.Encoding.UTF8))
                                {
                                    isFileCreated = true;
                                }
                            }
                        }
                    }

                    // Opens, writes and closes the file for each message, so every line is on disk
                    // once the call returns.
                    using (StreamWriter myFile = System.IO.File.AppendText(logFilePath))
                    {
                        myFile.AutoFlush = true;
                        myFile.WriteLine(message);
                        myFile.Close();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
