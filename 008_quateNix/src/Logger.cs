/*
 * Writes log lines to a file through an in-memory queue and one background thread. Callers pass
 * lines to WriteMessage, which only enqueues them under the queue's SyncRoot lock.
 * CreateNewLogFile must run first: it creates the base file and starts ProcessLogQueue. That
 * thread polls every two seconds and drains the queue through an appending StreamWriter. Before
 * each line it checks the file size, and past the limit it either shifts the numbered rolling
 * files or deletes the current file, then recreates the base file. File names join a fixed prefix,
 * the process id and the AppDomain id, so each process and domain keeps its own set.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Hosting;

namespace quateNix
{
    [Serializable()]
    sealed class Logger
    {
        #region "Members"
        /// <summary>
        /// Assigned by ProcessLogQueue's using block, and used by WriteToLog and CloseLogFile. All
        /// three run on the writer thread.
        /// </summary>
        private TextWriter sWriter;
        /// <summary>
        /// Normally points at the base file. RollupLogFiles moves it to rolling file 1, and
        /// CreateLogFile then repoints it at a fresh base file.
        /// </summary>
        private FileInfo logFileInfo;
        private int maxLogFileSizeBytes;
        private int maxRollingLogFiles;
        /// <summary>
        /// False when maxRollingLogFiles is zero or negative, in which case an oversize file is
        /// deleted and recreated instead of rolled.
        /// </summary>
        private bool IsRollupLogFilesEnabled;

        /// <summary>
        /// Queue(5000) only sets the initial capacity. The queue grows, so it does not cap how many
        /// messages can wait.
        /// </summary>
        private Queue logQueue = new Queue(5000);                // Bound log errors in memory.
        private string logPath = string.Empty;
        private string logPrefix = "HelperAssemblyLog_";
        private string logPrefixName = string.Empty;
        private string logExtName = ".txt";
        private string baseLogFileName = string.Empty;
        private string baseLogFileFullName = string.Empty;
        /// <summary>
        /// A batch writes 1000 lines, then the writer is disposed and reopened on the next pass.
        /// For example, 2500 queued lines take passes of 1000, 1000 and 500.
        /// </summary>
        private int maxStreamWrites = 1000;                    // Max writes in a StreamWriter batch.
        private int strBufferSize = 5120;                    // Stream write buffer size.
        /// <summary>
        /// Read only by CleanUpLogs when it compares each file's last write time.
        /// </summary>
        private int fileRetentionDays = 15;                        // Keep log files x days
        #endregion

        #region "Constructors"

        private Logger()
        {
            // Hide contructor
        }

        internal Logger(string logFilePath, int logFileSize, int maxLogFiles, int pid, long appDominID)
        {
            // Ensures a trailing backslash so plain concatenation forms the paths. A null path
            // becomes a single backslash.
            logPath = (logFilePath != null && logFilePath.EndsWith("\\")) ? logFilePath : logFilePath + "\\";

            // For example, pid 47544 and domain 1 give the prefix HelperAssemblyLog_47544_1 and
            // the base file HelperAssemblyLog_47544_1.txt.
            logPrefixName = logPrefix + pid.ToString() + "_" + appDominID.ToString(); ;
            baseLogFileName = logPrefixName + logExtName;
            baseLogFileFullName = logPath + baseLogFileName;

            maxLogFileSizeBytes = logFileSize;
            maxRollingLogFiles = maxLogFiles;
            IsRollupLogFilesEnabled = (maxRollingLogFiles > 0) ? true : false;
        }
        #endregion

        #region "Public methods"

        /// <summary>
        /// The writer thread starts only after the log file can be opened. It is a background
        /// thread, so it does not keep the process alive. On failure this returns false and no
        /// thread runs.
        /// </summary>
        internal bool CreateNewLogFile()
        {
            try
            {
                if ((CreateLogFile() == true))
                {
                    //Start a logging thread once log file created!!! 
                    Thread loggingThread = new Thread(ProcessLogQueue);
                    loggingThread.IsBackground = true;
                    loggingThread.Start();
                    // Each successful call starts another thread on the same queue. Log calls it
                    // once, from its static constructor.
                    return true;
                }
                else
                {
                    SelfLogger.Write("Unable to create new log file.");
                }
            }
            catch (Exception ex)
            {
                SelfLogger.Write("StartLogger Error: " + ((ex == null) ? null : ex.ToString()));
            }

            return false;
        }

        #endregion

        #region "Private methods"

        #region ThreadMethods

        /// <summary>
        /// Loops until the thread is aborted. An empty queue means a two-second sleep. Otherwise it
        /// drains items until the queue is empty, the size limit trips or a batch is full. Leaving
        /// the inner loop disposes the writer, and the next pass reopens it on logFileInfo, which
        /// may by then name a newly created file.
        /// </summary>
        private void ProcessLogQueue()
        {
            while (true)
            {
                try
                {
                    // Count is read without the lock. This thread is the only one that dequeues,
                    // so a nonzero count cannot fall to zero before the Dequeue below.
                    if (logQueue.Count > 0)
                    {
                        // Dequeue all available items.
                        using (sWriter = new StreamWriter(logFileInfo.FullName, true, Encoding.UTF8, strBufferSize))
                        {
                            int dequeueCount = 0;
                            while (logQueue.Count > 0)
                            {
                                // Verify log file size. Create a new file or roll up and write to a new log file.
                                if (IsLogFileSizeExceeded() == true)
                                {
                                    if (IsRollupLogFilesEnabled)
                                    {
                                        RollupLogFiles();
                                    }
                                    else
                                    {
                                        OverWriteLogFile();
                                    }

                                    // The current writer was already closed by CloseLogFile.
                                    // Breaking out lets the next pass open a writer on the new
                                    // base file.
                                    break;
                                }

                                // Max Stream Writes count reached, break and finish processing and dispose current StreamWriter.
                                // Remaining queued items will be processed after new log file creation.
                                if ((dequeueCount++ >= maxStreamWrites))
                                {
                                    break;
                                }

                                object logItem;
                                // Dequeue takes the same lock as Enqueue in WriteMessage because
                                // Queue is not synchronized.
                                lock (logQueue.SyncRoot)
                                {
                                    logItem = logQueue.Dequeue();
                                }
                                WriteToLog(logItem);
                            }
                        }
                    }
                    else
                    {
                        // Lines queued during this sleep wait up to two seconds before they are
                        // written.
                        Thread.Sleep(new TimeSpan(0, 0, 2)); // Sleep for 2 seconds
                    }
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // The error is reported and the loop carries on. Only ThreadAbortException
                    // ends the thread.
                    SelfLogger.Write("DequeueData Error: " + ((ex == null) ? null : ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Flushes after every line so that IsLogFileSizeExceeded sees the real length on its next
        /// check. Null items are dropped.
        /// </summary>
        private void WriteToLog(object logItem)
        {
            if ((sWriter != null))
            {
                if ((logItem != null))
                {
                    sWriter.WriteLine(Convert.ToString(logItem));
                    sWriter.Flush();
                }
            }
        }

        /// <summary>
        /// Any thread may call this. It only enqueues under the lock, so callers never wait on file
        /// I/O.
        /// </summary>
        internal void WriteMessage(object message)
        {
            try
            {
                lock (logQueue.SyncRoot)
                {
                    logQueue.Enqueue(message);
                }
            }
            catch (Exception ex)
            {
                SelfLogger.Write("WriteMessage Error: " + ((ex == null) ? null : ex.ToString()));
            }
        }

        /// <summary>
        /// Refresh is needed because FileInfo caches Length. A null logFileInfo or any error counts
        /// as not exceeded.
        /// </summary>
        private bool IsLogFileSizeExceeded()
        {
            try
            {
                if ((logFileInfo != null))
                {
                    logFileInfo.Refresh();
                    if (logFileInfo.Length > maxLogFileSizeBytes)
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

        #region "log files RollUp"
        /// <summary>
        /// Counts this logger's numbered files. For example, HelperAssemblyLog_47544_1_1.txt and
        /// _2.txt give 2. A directory error gives 0.
        /// </summary>
        private int GetRollingLogFilesCount()
        {
            //Ex. HelperAssemblyLog_47544_1_*.txt
            int logFilesCount = 0;
            try
            {
                logFilesCount = Directory.GetFiles(logPath, logPrefixName + "_*" + logExtName).Length;
            }
            catch
            {
            }
            return logFilesCount;
        }
        private string GetRollingLogFileFullName(int fileNo)
        {
            return logPath + GetRollingLogFileName(fileNo);
        }
        /// <summary>
        /// For example, fileNo 3 gives HelperAssemblyLog_47544_1_3.txt.
        /// </summary>
        private string GetRollingLogFileName(int fileNo)
        {
            return logPrefixName + "_" + fileNo.ToString() + logExtName;
        }

        private void RollupLogFiles()
        {
            // HelperAssemblyLog_47544_1_1.txt, HelperAssemblyLog_47544_1_2.txt, HelperAssemblyLog_47544_1_3.txt
            // HelperAssemblyLog_47544_1_2.txt -> HelperAssemblyLog_47544_1_3.txt
            // HelperAssemblyLog_47544_1_1.txt -> HelperAssemblyLog_47544_1_2.txt
            // current log file -> HelperAssemblyLog_47544_1_1.txt
            try
            {
                //Close File.
                CloseLogFile();

                int logFilesCount = GetRollingLogFilesCount();

                // Runs from the highest number down to 1, so each file moves into a slot that has
                // already been emptied above it.
                for (int fileNo = maxRollingLogFiles; fileNo > 0; fileNo--)
                {
                    string rollingLogFile = GetRollingLogFileFullName(fileNo);

                    // When the set is full, the top file is deleted instead of shifted. For
                    // example, with a maximum of 3 and files 1 to 3 present: 3 is deleted, 2 moves
                    // to 3, 1 moves to 2, and the current file becomes 1.
                    if (logFilesCount == maxRollingLogFiles && logFilesCount == fileNo)
                    {
                        if (File.Exists(rollingLogFile))
                        {
                            File.Delete(rollingLogFile);
                        }
                    }
                    else if (File.Exists(rollingLogFile))
                    {
                        string nextRollingLogFile = GetRollingLogFileFullName(fileNo + 1);

                        File.Move(rollingLogFile, nextRollingLogFile);

                        File.Delete(rollingLogFile);
                    }

                    if (fileNo == 1)
                    {
                        // MoveTo also repoints logFileInfo at rolling file 1, which is why
                        // CreateLogFile must run afterwards to reset it to the base name.
                        logFileInfo.MoveTo(rollingLogFile);
                    }
                }
                //Finally, create a new current log file.
                CreateLogFile();
            }
            catch (ThreadAbortException)
            {
                // Rethrown so that ProcessLogQueue's handler can end the thread. Other errors are
                // reported and this roll is abandoned.
                throw;
            }
            catch (Exception ex)
            {
                SelfLogger.Write("RollupLogFiles Error: " + ((ex == null) ? null : ex.ToString()));
            }
        }

        /// <summary>
        /// Used when rolling is off. The oversize file is closed, deleted and recreated empty, so
        /// its earlier lines are lost.
        /// </summary>
        private void OverWriteLogFile()
        {
            try
            {
                //Close File.
                CloseLogFile();

                //Delete current file.
                logFileInfo.Delete();

                //Create a new current log file.
                CreateLogFile();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SelfLogger.Write("OverWriteLogFile Error: " + ((ex == null) ? null : ex.ToString()));
            }
        }

        #endregion

        /// <summary>
        /// OpenOrCreate creates the base file if it is missing and keeps an existing one untouched.
        /// The method returns true only if the file then exists. Failures are reported, and an
        /// abort is rethrown.
        /// </summary>
        private bool CreateLogFile()
        {
            //Create a log file here
            try
            {
                logFileInfo = new FileInfo(baseLogFileFullName);
                using (new FileStream(logFileInfo.FullName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    if ((logFileInfo.Exists))
                    {
                        return true;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SelfLogger.Write("CreateNewLog Error: " + ((ex == null) ? null : ex.ToString()));
            }
            return false;
        }

        /// <summary>
        /// Closes the writer that the batch loop holds so the file can be moved or deleted. Errors
        /// are ignored.
        /// </summary>
        private void CloseLogFile()
        {
            try
            {
                if (sWriter != null)
                {
                    sWriter.Close();
                    sWriter.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs CleanUpLogs once at once, then again whenever six hours have passed, checking every
        /// 60 seconds. An abort ends the loop.
        /// </summary>
        private void CleanUpLogsThread()
        {
            bool isFirstRun = true;
            DateTime lastRunTime = DateTime.UtcNow;
            int cleanUpIntervalHours = 6;
            try
            {
                while (true)
                {
                    // The interval is measured on UtcNow, so local clock shifts such as daylight
                    // saving do not move it.
                    if (isFirstRun || DateTime.UtcNow.Subtract(lastRunTime).TotalHours >= cleanUpIntervalHours)
                    {
                        try
                        {
                            CleanUpLogs();
                        }
                        catch (ThreadAbortException)
                        {
                            return;
                        }
                        catch (Exception ex)
                        {
                            SelfLogger.Write("CleanUpLogs Processing Error: " + ((ex == null) ? null : ex.ToString()));
                        }

                        isFirstRun = false;
                        lastRunTime = DateTime.UtcNow;
                    }

                    Thread.Sleep(new TimeSpan(0, 0, 60)); // Sleep for 60 seconds
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch
            {
            }
        }

        private void CleanUpLogs()
        {
            try
            {
                // The pattern uses the bare prefix, so files of every process and domain in the
                // folder match, not just this logger's. Errors propagate to the caller.
                foreach (string logFile in Directory.GetFiles(logPath, logPrefix + "*" + logExtName))
                {
                    if ((logFile != null))
                    {
                        if (File.Exists(logFile))
                        {
                            FileInfo fileInfo = new FileInfo(logFile);
                            // Compared in local time. For example, with 15 days, a file last
                            // written 16 days ago is deleted.
                            if (fileInfo.LastWriteTime < DateTime.Now.AddDays(-fileRetentionDays))
                            {
                                fileInfo.Delete();
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #endregion
    }
}
