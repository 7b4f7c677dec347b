using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Recorder
{
    /// <summary>
    /// The input rules of the recorder's forms: script names, numbers, variable names, user names,
    /// ports and the manager URL.
    /// </summary>
    static class InputValidator
    {
        /// <summary>
        /// A script or file name: letters, digits, underscore and hyphen only, at least one.
        /// </summary>
        internal static bool IsValidScriptName(string name)
        {
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, "^[A-Za-z0-9_-]+$");
        }

        /// <summary>
        /// A whole number of zero or more, written with digits only, that fits an Int32.
        /// </summary>
        internal static bool IsNonNegative(string text)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// A variable name of uppercase letters, digits and underscore: bare (VAR_1) or, when
        /// wrapped is true, enclosed as @{VAR_1}.
        /// </summary>
        internal static bool VariableNameValidation(string text, bool wrapped)
        {
            return text != null && Regex.IsMatch(text, wrapped ? @"^@\{[A-Z0-9_]+\}$" : "^[A-Z0-9_]+$");
        }

        /// <summary>
        /// A user name without the characters : * ? | &lt; &gt; " ^ ~ ( ) , ;
        /// </summary>
        internal static bool IsValidUserName(string userName)
        {
            return !string.IsNullOrEmpty(userName) && userName.IndexOfAny(":*?|<>\"^~(),;".ToCharArray()) < 0;
        }

        /// <summary>
        /// A TCP port number from 1 to 65535.
        /// </summary>
        internal static bool ValidPort(string text)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int port) && port >= 1 && port <= 65535;
        }

        /// <summary>
        /// The manager's base URL, protocol://host:port, with no trailing slash.
        /// </summary>
        internal static string GetMgrUrl(string protocol, string host, int port)
        {
            return protocol + "://" + host.Trim().TrimEnd('/') + ":" + port;
        }

        /// <summary>
        /// The time from start to end as "M min S sec".
        /// </summary>
        internal static string ToMinSecFormat(DateTime end, DateTime start)
        {
            TimeSpan elapsed = end - start;
            return (int)elapsed.TotalMinutes + " min " + elapsed.Seconds + " sec";
        }
    }
}
