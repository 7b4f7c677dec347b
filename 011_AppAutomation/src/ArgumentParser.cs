/*
 * Builds a case-insensitive dictionary from a command-line array by pairing each token that starts
 * with the prefix with the token after it. Keys are stored with their prefix. Lookups through
 * GetValue or HasKey try the given name as it is, then with the prefix added, then with it
 * removed, so "Prompt" and "-Prompt" find the same entry.
 */
using System;
using System.Collections.Generic;

namespace AppAutomation
{
    /// <summary>
    /// Base class for wrapping a string[] into a key-value lookup table.
    /// </summary>
    internal class ArgumentParser
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "-siteurl" and "-SiteURL" the same key.
        /// </summary>
        private Dictionary<string, string> arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private const string DefaultPrefix = "-";
        private readonly string prefix;

        protected ArgumentParser(string[] args, string prefix)
        {
            // A null or empty prefix falls back to "-".
            this.prefix = (!string.IsNullOrEmpty(prefix)) ? prefix : DefaultPrefix;
            if (args != null && args.Length > 0)
            {
                Parse(args);
            }
        }

        protected ArgumentParser(string[] args)
        {
            this.prefix = DefaultPrefix;
            if (args != null)
            {
                if (args.Length > 0)
                {
                    Parse(args);
                }
            }
        }

        protected string Prefix
        {
            get { return (prefix); }
        }

        private void Parse(string[] args)
        {
            for (int index = 0; index < args.Length; index++)
            {
                string key = string.Empty;
                string value = string.Empty;
                if (!string.IsNullOrEmpty(args[index]))
                {
                    if (IsPrefixed(args[index]))
                    {
                        // A prefixed token at the very end has no value after it and is dropped.
                        if (index + 1 < args.Length)
                        {
                            key = args[index];
                            // The next token is taken as the value even if it also starts with the
                            // prefix. For example, "-Prompt -Browser edge" stores Prompt as
                            // "-Browser", and "edge" is then skipped because it has no prefix.
                            value = args[index + 1];
                            // When a key repeats, the first value is kept and later ones are
                            // ignored.
                            if (!arguments.ContainsKey(key))
                            {
                                arguments.Add(key, value);
                            }
                            // Skips past the value so it is not read as a key on the next pass.
                            index++;
                        }
                    }
                }
            }
        }

        protected virtual bool HasKey(string key)
        {
            string foundKey;
            return TryGetKey(key, out foundKey);
        }

        protected virtual string GetValue(string key)
        {
            string foundKey;
            if (TryGetKey(key, out foundKey))
            {
                return arguments[foundKey];
            }
            return null;
        }

        private bool IsPrefixed(string argument)
        {
            if (string.IsNullOrEmpty(argument))
            {
                return false;
            }
            return argument.StartsWith(prefix);
        }

        private string RemovePrefix(string key)
        {
            if (!IsPrefixed(key))
            {
                return key;
            }
            return key.Substring(prefix.Length);
        }

        private string AddPrefix(string key)
        {
            if (IsPrefixed(key))
            {
                return key;
            }
            return prefix + key;
        }

        /// <summary>
        /// For example, with prefix "-", a stored key "-Sid" is found for "Sid" by the second
        /// check. When nothing matches, foundKey is set to the given key and false is returned,
        /// which GetValue turns into null.
        /// </summary>
        private bool TryGetKey(string key, out string foundKey)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (arguments.ContainsKey(key))
                {
                    foundKey = key;
                    return true;
                }
                string prefixedKey = AddPrefix(key);
                if (arguments.ContainsKey(prefixedKey))
                {
                    foundKey = prefixedKey;
                    return true;
                }
                string unprefixedKey = RemovePrefix(key);
                if (arguments.ContainsKey(unprefixedKey))
                {
                    foundKey = unprefixedKey;
                    return true;
                }
            }
            foundKey = key;
            return false;
        }
    }
}
