using System;
using System.Collections.Generic;
using System.IO;

namespace zenroTia.Common.Config
{
    /// <summary>
    /// Reads an ini file: [section] lines, key=value lines, and ';' or '#' comments. Section and
    /// key names match without regard to case.
    /// </summary>
    public class IniConfiguration
    {
        private readonly List<string> sections = new List<string>();
        private readonly Dictionary<string, Dictionary<string, string>> values =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniConfiguration(string path)
        {
            Dictionary<string, string> current = null;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!values.TryGetValue(name, out current))
                    {
                        current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        values[name] = current;
                        sections.Add(name);
                    }
                }
                else if (current != null && line.Contains("="))
                {
                    int equals = line.IndexOf('=');
                    current[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The section names in file order.
        /// </summary>
        public List<string> GetSections()
        {
            return new List<string>(sections);
        }

        /// <summary>
        /// The value of key in section, or "" when either is missing.
        /// </summary>
        public string ReadValue(string section, string key)
        {
            Dictionary<string, string> keys;
            string value;
            if (values.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
                return value;
            return string.Empty;
        }

        /// <summary>
        /// The value of key in the first section that holds it, or "".
        /// </summary>
        public string ReadValue(string key)
        {
            foreach (string section in sections)
            {
                string value;
                if (values[section].TryGetValue(key, out value))
                    return value;
            }
            return string.Empty;
        }
    }
}
