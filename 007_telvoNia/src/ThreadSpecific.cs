/*
 * Provides two state holders: dcmap, a process-wide store of names to values, and ThreadSpecific,
 * a plain data object whose constructor takes its depth limits and data-collector and RUM flags
 * from the INIFile singleton.
 */
using System;

namespace telvoNia
{
    [Serializable]
    public static class dcmap
    {
        /// <summary>
        /// Null until initialize runs and again after delete; while null, SetData stores nothing
        /// and GetData returns null.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> map;

        /// <summary>
        /// Replaces any existing map, discarding its entries.
        /// </summary>
        public static void initialize()
        {
            map = new System.Collections.Generic.Dictionary<string, string>();

        }
        /// <summary>
        /// The first value stored for a name wins; later calls with that name, or with a null name
        /// or value, are ignored.
        /// </summary>
        public static void SetData(string name, string data)
        {
            if (name != null)
                if (data != null)
                    if (map != null)
                    {
                        if (!map.ContainsKey(name))
                        {
                            try
                            {
                                map.Add(name, data);
                            }
                            catch { }
                        }
                    }
        }

        /// <summary>
        /// Returns null for a null name, an absent map or a name not stored.
        /// </summary>
        public static string GetData(string name)
        {
            if (name != null)
            {
                if (map != null)
                {
                    if (map.ContainsKey(name))
                    {
                        string value;
                        map.TryGetValue(name, out value);

                        if (value != null)
                            return value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears and drops the map, so initialize must run again before anything can be stored.
        /// </summary>
        public static void delete()
        {
            if (map != null)
            {
                if (map.Count != 0)
                {
                    map.Clear();
                }

                map = null;
            }
        }
    }

    [Serializable]
    public class ThreadSpecific
    {
        public int funcLimit;
        public int DbCallLimit;
        public int isFuncUnderLimit;
        public int isDBUnderLimit;
        public int isCutFuncUnderLimit;
        public int maxFuncLimit;
        public int maxDBLimit;
        public int cutFuncLimit;
        public int nodeCount;
        public string reqGUID;
        public string TempWSNode;
        public string nodeStr;
        public string reqURL;
        public int ex;
        public string SiteName;
        public bool DcEnabled;
        public bool RumEnabled;
        public bool Dcinitialize;
        public bool isHtml;
        public int taskCount;
        public long tStarted;
        public object lockObj;
        public object locktaskObj;
        public object locknodcntObj;

        public long tCount;
        public string rawURL;
        public string apname;
        public string remoteHost;

        /// <summary>
        /// INIFile loads only once, so every instance gets the same limits and flags for the life
        /// of the process.
        /// </summary>
        public ThreadSpecific()
        {
            funcLimit = 0;
            DbCallLimit = 0;
            isFuncUnderLimit = 1;
            isDBUnderLimit = 1;
            isCutFuncUnderLimit = 1;
            // Each is 500 unless the server INI file gives a valid number.
            maxFuncLimit = INIFile.Instance.MethodStackDepth;
            maxDBLimit = INIFile.Instance.DBStackDepth;          
            cutFuncLimit = 0;
            nodeCount = 0;
            reqGUID = null;
            TempWSNode = null;
            nodeStr = null;
            ex = 0;
            SiteName = null;
            // True only if the BTM INI file held the matching section header.
            DcEnabled = INIFile.Instance.DcEnabled;
            RumEnabled = INIFile.Instance.RUMEnabled;
            Dcinitialize = false;
            isHtml = false;
            taskCount = 0;
            // New objects per instance, so locking on them serialises work on this instance only.
            lockObj = new object();
            locktaskObj = new object();
            locknodcntObj = new object();
            tStarted = 0;
            tCount = 0;
        }
    }
}
