/*
 * Loads the agent's profiler settings once per process into a singleton whose read-only properties
 * the rest of the code queries. The private constructor finds the install directory from the
 * CORECLR_PROFILER_PATH_64 environment variable, then reads two INI files beneath it. The server
 * file supplies stack depths, log level, log file size and count, and the self-log switch. The BTM
 * file only sets the data-collector and RUM flags, from its section names. Every failure is
 * swallowed, so any value that could not be read keeps its field default.
 */
using System;
using System.IO;

namespace telvoNia
{    
	[System.Serializable]
	sealed internal class INIFile
	{
        /// <summary>
        /// Empty when the environment variable is missing or lacks the bin\NetCoreBTM segment; the
        /// constructor then reads neither file.
        /// </summary>
        private readonly string agentInstallDir = string.Empty;
        /// <summary>
        /// Relative to the install directory, which already ends in a backslash, so plain
        /// concatenation gives a full path.
        /// </summary>
        private string dotNetCoreServerIniPath = @"agent\config\eg_CoreclrServer.ini";
        private string dotNetCoreBTMIniPath = @"agent\config\eg_CoreclrBTM.ini";
        private string dotNetCoreBTMLogPath = string.Empty;
        /// <summary>
        /// These defaults hold whenever a file or key is missing, and the server file loader
        /// restores the same numbers when a value fails to parse.
        /// </summary>
        private int methodStackDepth = 500;
        private int dbStackDepth = 500;
        private string logLevel = LogLevels.OFF;
        private int maxLogFileSizeBytes = 5242880; // 5 MB
        private int maxRollingLogFilesCount = 5;
        private bool isDataCollectorEnabled = false;
        private bool isRumEnabled = false;
        private bool isSelfLogEnabled = false;

		/// <summary>
		/// Built eagerly by the static initialiser, so both files are read once, on first use of
		/// the class, and never reloaded.
		/// </summary>
		private static readonly INIFile _instance = new INIFile();
		private INIFile() 
		{
            agentInstallDir = GetAgentInstallDir();

            if (!string.IsNullOrEmpty(agentInstallDir))
            {
                // The log folder is a fixed absolute path, set only when an install directory was
                // found; otherwise LogPath stays an empty string.
                dotNetCoreBTMLogPath = @"C:\ProgramData\obbeRex\agent\Logs\eG_dotNetCoreBTM";

                string agentProfilerServerIniPath = agentInstallDir + dotNetCoreServerIniPath;

                // The two loaders set disjoint fields, so the order of these calls does not change
                // any result.
                LoadProfilerServerLogConfigKeys(agentProfilerServerIniPath);

                string agentProfilerBTMPath = agentInstallDir + dotNetCoreBTMIniPath;

                LoadProfilerBTMLogConfigKeys(agentProfilerBTMPath);
            }
        }

        internal static INIFile Instance
        {
            get
            {
                return _instance;
            }
        }

        internal string LogLevel
        {
            get
            {
                return logLevel;
            }
        }

        internal bool IsSelfLogEnabled
        {
            get
            {
                return isSelfLogEnabled;
            }
        }

        internal string LogPath
        {
            get
            {
                return dotNetCoreBTMLogPath;
            }
        }

        internal int MaxLogFileSizeBytes
        {
            get
            {
                return maxLogFileSizeBytes;
            }
        }

        internal int MaxRollingLogFiles
        {
            get
            {
                return maxRollingLogFilesCount;
            }
        }

        internal int MethodStackDepth
        {
            get
            {
                return methodStackDepth;
            }
        }

        internal int DBStackDepth
        {
            get
            {
                return dbStackDepth;
            }
        }

        internal bool DcEnabled
        {
            get
            {
                return isDataCollectorEnabled;
            }
        }

        internal bool RUMEnabled
        {
            get
            {
                return isRumEnabled;
            }
        }

        /// <summary>
        /// Cuts the profiler path just before bin\NetCoreBTM, keeping the trailing backslash:
        /// D:\Agent\bin\NetCoreBTM\x64\p.dll gives D:\Agent\. A missing variable, a path without
        /// that segment, or any exception gives an empty string.
        /// </summary>
        private static string GetAgentInstallDir()
        {
            string agentInstallDir = string.Empty;

            try
            {
                string clrProfilerPath64 = System.Environment.GetEnvironmentVariable("CORECLR_PROFILER_PATH_64");

                if (clrProfilerPath64 != null)
                {
                    int trimIndex = clrProfilerPath64.IndexOf(@"bin\NetCoreBTM");

                    if (trimIndex != -1)
                    {
                        agentInstallDir = clrProfilerPath64.Substring(0, trimIndex);
                    }
                }
            }
            catch { }

            return agentInstallDir;
        }

        /// <summary>
        /// Looks at section headers, not values: a line whose text before the first '=' ends in
        /// _DC] turns the data collector on, and one ending in _RUMSite] turns RUM on. Flags are
        /// only ever set to true here, never cleared.
        /// </summary>
        private void LoadProfilerBTMLogConfigKeys(string iniPath)
        {                                                
            try
            {
                if (!string.IsNullOrEmpty(iniPath))
                {
                    foreach (string readLine in File.ReadAllLines(iniPath))
                    {
                        // Split always yields at least one element, so index 0 is valid even for
                        // an empty line.
                        string[] inputLines = readLine.Split(new Char[] { '=' });

                        // Once both flags are true nothing more can change, so the scan stops
                        // early.
                        if (isDataCollectorEnabled && isRumEnabled)
                            break;

                        if (inputLines[0].EndsWith("_DC]"))
                        {
                            isDataCollectorEnabled = true;
                        }
                        else if (inputLines[0].EndsWith("_RUMSite]"))
                        {
                            isRumEnabled = true;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // ignore exception
            }
        }

        /// <summary>
        /// Reads key=value lines. Keys are matched exactly, case-sensitively and without trimming,
        /// so 'DB_STACK_DEPTH = 10' matches no key. A key that appears twice takes its last value.
        /// A missing file or a read error ends the scan and keeps whatever was already set.
        /// </summary>
        private void LoadProfilerServerLogConfigKeys(string iniPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(iniPath))
                {
                    foreach (string readLine in File.ReadAllLines(iniPath))
                    {
                        // A line with no '=' carries no value and is skipped.
                        string[] inputLines = readLine.Split(new Char[] { '=' });
                        if (inputLines.Length < 2)
                            continue;

                        // Every '=' splits, so 'KEY=b=c' yields the value b and drops the text
                        // after the second '='.
                        if (inputLines[0] == "METHOD_STACK_DEPTH")
                        {
                            // TryParse writes 0 into the field on failure, and the conditional
                            // then replaces it with the default, so 'abc' gives 500, not 0. Zero
                            // or negative numbers that parse are kept as written.
                            methodStackDepth = int.TryParse(inputLines[1], out methodStackDepth) ? methodStackDepth : 500;
                        }

                        else if (inputLines[0] == "DB_STACK_DEPTH")
                        {
                            dbStackDepth = int.TryParse(inputLines[1], out dbStackDepth) ? dbStackDepth : 500;
                        }

                        else if (inputLines[0] == "HELPER_LOG_MAX_FILE_SIZE_MB")
                        {
                            // The file gives megabytes, which are converted to bytes: 10 becomes
                            // 10 * 1024 * 1024 = 10485760. An unparsable value restores 5 MB.
                            maxLogFileSizeBytes = int.TryParse(inputLines[1], out int maxLogFileSizeBytesPerMB) ? maxLogFileSizeBytesPerMB * 1024 * 1024 : 5242880;
                        }

                        else if (inputLines[0] == "HELPER_LOG_MAX_FILE_COUNT")
                        {
                            // A parsed count is kept as is; an unparsable one gives 5.
                            maxRollingLogFilesCount = int.TryParse(inputLines[1], out maxRollingLogFilesCount) ? maxRollingLogFilesCount : 5;
                        }

                        else if (inputLines[0] == "HELPER_LOG_SELF_LOGGER_ENABLED")
                        {
                            // bool.TryParse accepts True or False in any letter case; anything
                            // else, such as 1 or yes, leaves self logging off.
                            isSelfLogEnabled = bool.TryParse(inputLines[1], out isSelfLogEnabled) ? isSelfLogEnabled : false;
                        }

                        else if (inputLines[0] == "HELPER_LOG_LEVEL")
                        {
                            String loglevel = inputLines[1];
                            // Matching ignores case through ToUpper. DEBUG, INFO and ERROR must
                            // match whole, while any value beginning with WARN, such as Warning,
                            // maps to WARN. Every other value, including an empty one, sets OFF
                            // rather than keeping the previous level.
                            switch (loglevel)
                            {
                                case null:
                                    break;
                                default:
                                    if (loglevel.ToUpper().Equals("DEBUG"))
                                    {
                                        logLevel = LogLevels.DEBUG;
                                    }
                                    else if (loglevel.ToUpper().Equals("INFO"))
                                    {
                                        logLevel = LogLevels.INFO;
                                    }
                                    else if (loglevel.ToUpper().StartsWith("WARN"))
                                    {
                                        logLevel = LogLevels.WARN;
                                    }
                                    else if (loglevel.ToUpper().Equals("ERROR"))
                                    {
                                        logLevel = LogLevels.ERROR;
                                    }
                                    else
                                    {
                                        logLevel = LogLevels.OFF;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // ignore exception
            }
        }
    }
}
