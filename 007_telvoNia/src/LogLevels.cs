/*
 * Holds the five level names that Log compares against the configured level using case-sensitive
 * equality.
 */
using System;

namespace telvoNia
{
    [Serializable]
    internal static class LogLevels
    {
        /// <summary>
        /// The fields are not readonly, but only the getters below read them.
        /// </summary>
        private static string _off = "OFF";
        private static string _debug = "DEBUG";
        private static string _info = "INFO";
        private static string _warn = "WARN";
        private static string _error = "ERROR";

        internal static string OFF { get { return _off; } }

        internal static string DEBUG { get { return _debug; } }

        internal static string INFO { get { return _info; } }

        internal static string WARN { get { return _warn; } }

        internal static string ERROR { get { return _error; } }
    }
}
