/*
 * Writes log messages to a text file named per process and app domain, through an in-memory queue.
 * Callers enqueue with WriteMessage under the queue's SyncRoot lock. ConfigureLogger must run
 * first: it creates the file and starts a background thread that drains the queue in batches and
 * flushes after each message. Before each write the drainer checks the file size; past the limit
 * it shifts the file into numbered rolled copies, or deletes it and starts afresh. CleanUpLogs
 * deletes log files untouched for 15 days, and errors go to SelfLogger instead of being thrown.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace telvoNia
{
    [Serializable]
    sealed internal class Logger
    {
        
        private Logger() { }

        /// <summary>
        /// Writer for the current batch; it is replaced each time the drainer opens the file, and
        /// LogMessage writes nothing while it is null.
        /// </summary>
        private TextWriter sWriter = null;
        /// <summary>
        /// Builds every name used later. With processId 1234 and appDomainId 1 the live file is
        /// HelperAssemblyLog_1234_1.txt, and its rolled copies are HelperAssemblyLog_1234_1_1.txt,
        /// _2 and so on, all in logPath.
        /// </summary>
        internal Logger(string logPath, int maxLogFileSizeBytes, int maxRollingLogFiles, int processId, long appDomainId)
        {
            // Ensures a trailing backslash so file names can be appended directly.
            this.logPath = ((logPath != null && logPath.EndsWith("\\")) ? logPath : logPath + "\\");

            logPrefixName = logPrefix + Convert.ToString(processId) + "_" + Convert.ToString(appDomainId);

            baseLogFileName = logPrefixName + logExtName;

            baseLogFileFullName = this.logPath + baseLogFileName;

            this.maxLogFileSizeBytes = maxLogFileSizeBytes;

            this.maxRollingLogFiles = maxRollingLogFiles;

            // A count above zero selects rolling; zero or less makes a full file be deleted and
            // restarted.
            IsRollupLogFilesEnabled = maxRollingLogFiles > 0 ? true : false;
        }
        
        /// <summary>
        /// Returns true only when the log file could be created or opened and the drain thread has
        /// started. On false no thread runs, so queued messages are never written.
        /// </summary>
        internal bool ConfigureLogger()
        {
            try
            {
                if(CreateNewLog())
                {
                    // The thread loops forever, so it runs in the background and ends with the
                    // process.
                    Thread tWriter = new Thread(DequeueData);
                    tWriter.IsBackground = true;

                    tWriter.Start();

                    return true;
                }
                else
                    SelfLogger.LogSelfMessage("Unable to create new log file.");
            }
            catch (Exception e)
            {
                SelfLogger.LogSelfMessage("StartLogger Error: " + Convert.ToString(e));
            }

            return false;
        }
        
        /// <summary>
        /// Initial capacity only; the queue grows without bound if producers outpace the drainer.
        /// </summary>
        private Queue logQueue = new Queue(5000);
        /// <summary>
        /// Sleeps two seconds between polls while the queue is empty. When messages wait, it opens
        /// the file for append and writes at most maxStreamWrites of them before closing it, so
        /// 2500 queued messages take three openings (1000, 1000, 500). A size-limit hit ends the
        /// batch after rolling or overwriting, and the next pass opens the new file at the base
        /// name.
        /// </summary>
        private void DequeueData()
        {
            while (true)
            {
                try
                {
                    if (logQueue.Count > 0)
                    {
                        using (sWriter = new StreamWriter(logFileInfo.FullName, true, System.Text.Encoding.UTF8, strBufferSize))
                        {
                            int dataCount = 0;

                            while (logQueue.Count > 0)
                            {

                                // Checked before every message, so one message can carry the file
                                // past the limit.
                                if (IsLogFileSizeLimitReached())
                                {
                                    if (IsRollupLogFilesEnabled)
                                        RollupLogFiles();
                                    else
                                        OverWriteLogFile();
                                    // Leaving the loop lets the using block dispose the writer
                                    // that the roll or overwrite already closed; remaining
                                    // messages wait for the next pass.
                                    break;
                                }

                                if (dataCount++ >= maxStreamWrites)
                                    break;

                                // Dequeue takes the same SyncRoot lock as WriteMessage.
                                Object objData;
                                lock (logQueue.SyncRoot)
                                    objData = logQueue.Dequeue();

                                LogMessage(objData);
                            }
                        }
                    }
                    else
                        Thread.Sleep(new TimeSpan(0, 0, 2));
                }
                catch (ThreadAbortException) { break; }
                catch (Exception e) { SelfLogger.LogSelfMessage("DequeueData Error: " + Convert.ToString(e)); }
            }
        }
        
        /// <summary>
        /// Flushes after every line, so each message reaches the file even if the batch is cut
        /// short.
        /// </summary>
        private void LogMessage(Object message)
        {
            if (sWriter != null)
                if (message != null)
                {
                    sWriter.WriteLine(Convert.ToString(message));
                    sWriter.Flush();
                }
        }

        /// <summary>
        /// Only enqueues, so the caller never waits on file I/O; a null message is queued and later
        /// skipped by LogMessage.
        /// </summary>
        internal void WriteMessage(Object logMessage)
        {
            try
            {
                lock (logQueue.SyncRoot)
                {
                    logQueue.Enqueue(logMessage);
                }
            }
            catch (Exception e)
            {
                SelfLogger.LogSelfMessage("WriteMessage Error: " + Convert.ToString(e));
            }
        }

        /// <summary>
        /// Refresh is needed because FileInfo caches Length; without it the old size would be
        /// reused and the limit never seen. A missing file or an error counts as not reached.
        /// </summary>
        private bool IsLogFileSizeLimitReached()
        {
            try
            {
                if (logFileInfo != null)
                {
                    logFileInfo.Refresh();

                    if (logFileInfo.Length > maxLogFileSizeBytes)
                        return true;
                }
            }
            catch { }
            return false;
        }
        
        /// <summary>
        /// Counts this logger's rolled copies only: the pattern adds an underscore after the
        /// prefix, so the live file does not match.
        /// </summary>
        private int GetRollLogFileCount()
        {
            int count = 0;

            try
            {
                count = Directory.GetFiles(logPath, logPrefixName + "_*" + logExtName).Length;
            }
            catch { }

            return count;
        }
        
        private string GetRolledLogName(int logIndex)
        {
            return logPath + (logPrefixName + "_" + logIndex.ToString() + logExtName);
        }
        
        /// <summary>
        /// Shifts numbered copies up by one from the highest index down, so no rename lands on a
        /// copy not yet moved, then renames the live file to _1 and creates a fresh one. With
        /// maxRollingLogFiles 3 and copies _1 to _3, _3 is deleted, _2 becomes _3, _1 becomes _2
        /// and the live file becomes _1. With only _1 present, it becomes _2.
        /// </summary>
        private void RollupLogFiles()
        {
            try
            {
                // The writer is closed first so the live file can be moved.
                CloseLogWriter();

                int existingRollLogCount = GetRollLogFileCount();

                for (int i = maxRollingLogFiles; i > 0; i--)
                {
                    string logFileName = GetRolledLogName(i);

                    // At the maximum count the highest slot is deleted to make room; with a
                    // maximum of 1 this branch also moves the live file into _1.
                    if (existingRollLogCount == maxRollingLogFiles)
                    {
                        if (existingRollLogCount == i)
                        {
                            if (File.Exists(logFileName))
                                File.Delete(logFileName);

                            if (i == 1)
                                logFileInfo.MoveTo(logFileName);

                            continue;
                        }
                    }

                    if (File.Exists(logFileName))
                    {
                        string newFileName = GetRolledLogName(i + 1);

                        File.Move(logFileName, newFileName);
                        File.Delete(logFileName);
                    }

                    if (i == 1)
                        logFileInfo.MoveTo(logFileName);
                }

                // MoveTo repointed logFileInfo at the rolled copy, so CreateNewLog builds a new
                // FileInfo for the base name.
                CreateNewLog();
                
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                SelfLogger.LogSelfMessage("RollupLogFiles Error: " + Convert.ToString(e));
            }
        }
        
        /// <summary>
        /// Taken when rolling is off: the full file is deleted and recreated empty, losing its
        /// contents.
        /// </summary>
        private void OverWriteLogFile()
        {
            try
            {
                CloseLogWriter();

                logFileInfo.Delete();

                CreateNewLog();
                
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                SelfLogger.LogSelfMessage("OverWriteLogFile Error: " + Convert.ToString(e));
            }
        }
        
        /// <summary>
        /// OpenOrCreate creates an empty file when none exists and leaves an existing one
        /// unchanged, so an existing file is appended to. Returns false, after self-logging, when
        /// the file cannot be opened.
        /// </summary>
        private bool CreateNewLog()
        {
            try
            {
                // Always rebinds logFileInfo to the base name, which rolling and overwriting rely
                // on.
                logFileInfo = new FileInfo(baseLogFileFullName);

                using (FileStream fs = new FileStream(logFileInfo.FullName, FileMode.OpenOrCreate, FileAccess.Write))
                    if (logFileInfo.Exists)
                        return true;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                SelfLogger.LogSelfMessage("CreateNewLog Error: " + Convert.ToString(e));
            }

            return false;
        }
        
        /// <summary>
        /// Errors are ignored, and sWriter keeps pointing at the closed writer.
        /// </summary>
        private void CloseLogWriter()
        {
            try
            {
                if (sWriter != null)
                {
                    sWriter.Close();
                    sWriter.Dispose();
                }
            }
            catch { }
        }
        
        private string logPath = string.Empty;
        private FileInfo logFileInfo;
        private string logPrefix = "HelperAssemblyLog_";
        private string logPrefixName = string.Empty;
        private string logExtName = ".txt";
        private string baseLogFileName = string.Empty;
        private string baseLogFileFullName = string.Empty;
        /// <summary>
        /// Messages written per opening of the file in DequeueData.
        /// </summary>
        private int maxStreamWrites = 1000;
        private int maxLogFileSizeBytes;
        private int maxRollingLogFiles;
        private bool IsRollupLogFilesEnabled = false;
        private int fileRetentionDays = 15;
        private int strBufferSize = 5 * 1024;
        
        /// <summary>
        /// Deletes old files on its first pass and then whenever six hours have passed since the
        /// last deletion, checking once a minute. Deletion errors are self-logged and retried
        /// later.
        /// </summary>
        private void CleanUpLogs()
        {
            bool isFirstRun = true;

            DateTime lastDeletedTime = DateTime.UtcNow;

            int logsCleanupHours = 6; // Every 6 hours we have to cleanup the logs

            try
            {
                while (true)
                {
                    if (isFirstRun || DateTime.UtcNow.Subtract(lastDeletedTime).TotalHours >= logsCleanupHours)
                    {
                        try
                        {
                            DeleteOldLogFiles();
                        }
                        catch (ThreadAbortException) { return; }
                        catch (Exception e)
                        {
                            SelfLogger.LogSelfMessage("CleanUpLogs Processing Error: " + Convert.ToString(e));
                        }

                        isFirstRun = false;

                        lastDeletedTime = DateTime.UtcNow;
                    }

                    Thread.Sleep(new TimeSpan(0, 0, 60));
                }
            }
            catch (ThreadAbortException) { }
            catch { }
        }
        
        /// <summary>
        /// The pattern matches every file with the shared prefix, so it prunes logs of all
        /// processes and app domains in the folder that were last written more than
        /// fileRetentionDays (15) days ago, by local time. Errors go up to CleanUpLogs.
        /// </summary>
        private void DeleteOldLogFiles()
        {
            try
            {
                foreach (string fileName in Directory.GetFiles(logPath, logPrefix + "*" + logExtName))
                {
                    if (fileName != null)
                        if (File.Exists(fileName))
                        {
                            FileInfo sFile = new FileInfo(fileName);
                            DateTime lastModifiedTime = sFile.LastWriteTime;

                            if (lastModifiedTime < DateTime.Now.AddDays(-fileRetentionDays))
                            {
                                sFile.Delete();
                            }
                        }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
