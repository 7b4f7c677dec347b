/*
 * Turns a flat array of command-line tokens into a case-insensitive map of prefixed keys to
 * values, built once in the constructor. Derived classes then look up values by name, with or
 * without the prefix. Lookups try the exact name first, then the prefixed form, then the
 * unprefixed form.
 */
using System;
using System.Collections.Generic;

namespace Controller.Client
{
    internal class ArgumentParserBase
    {
        private const string DefaultPrefix = "-";
        private readonly string prefix;
        /// <summary>
        /// Keys are stored exactly as given, prefix included, and compared ignoring case, so
        /// "-port" and "-Port" are the same key.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> arguments = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        protected ArgumentParserBase(string[] parameters, string prefix)
        {
            // A null or empty prefix falls back to the dash, and it must be set before parsing
            // because IsKey reads Prefix.
            this.prefix = !string.IsNullOrEmpty(prefix) ? prefix : DefaultPrefix;

            if (parameters != null && parameters.Length > 0)
                ParseArguments(parameters);
        }

        protected ArgumentParserBase(string[] parameters)
            : this(parameters, DefaultPrefix)
        {
        }

        protected string Prefix
        {
            get { return prefix; }
        }

        private void ParseArguments(string[] parameters)
        {
            for (int index = 0; index < parameters.Length; index++)
            {
                string key = string.Empty;
                string value = string.Empty;

                // A key token takes the next token as its value even if that token also starts
                // with the prefix. A key in the last slot is dropped, and tokens that are not keys
                // are skipped, so "-Port 80 x -Debug" stores only "-Port" mapped to "80".
                if (!string.IsNullOrEmpty(parameters[index]) &&
                    IsKey(parameters[index]) &&
                    index + 1 < parameters.Length)
                {
                    key = parameters[index];
                    value = parameters[index + 1];

                    // When a key repeats, the first value wins.
                    if (!arguments.ContainsKey(key))
                        arguments.Add(key, value);

                    // Skips the token just consumed as the value.
                    index++;
                }
            }
        }

        protected virtual bool TryResolveKey(string name)
        {
            string key;

            return TryResolveKey(name, out key);
        }

        protected virtual string GetValue(string name)
        {
            string key;

            if (TryResolveKey(name, out key))
                return arguments[key];

            return null;
        }

        private bool IsKey(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            return text.StartsWith(Prefix);
        }

        private string RemovePrefix(string name)
        {
            if (!IsKey(name))
                return name;

            return name.Substring(Prefix.Length);
        }

        private string AddPrefix(string name)
        {
            if (IsKey(name))
                return name;

            return Prefix + name;
        }

        private bool TryResolveKey(string name, out string key)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // GetValue("Port") misses here and then finds "-Port" on the prefixed try below.
                if (arguments.ContainsKey(name))
                {
                    key = name;
                    return true;
                }

                string prefixedName = AddPrefix(name);

                if (arguments.ContainsKey(prefixedName))
                {
                    key = prefixedName;
                    return true;
                }

                string plainName = RemovePrefix(name);

                if (arguments.ContainsKey(plainName))
                {
                    key = plainName;
                    return true;
                }
            }

            // On a miss the key echoes the input name, and GetValue ignores it and returns null.
            key = name;
            return false;
        }
    }
}
