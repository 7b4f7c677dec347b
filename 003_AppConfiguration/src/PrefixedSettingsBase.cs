/*
 * Turns an argument array of alternating prefixed keys and values into a case-insensitive
 * dictionary and looks values up by name with or without the prefix. The constructors fix the
 * prefix and parse the array once; derived classes then read values through GetValue, which
 * resolves a name through TryResolveKey and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace App.Configuration
{
    class PrefixedSettingsBase
    {
        private const string DefaultPrefix = "-";

        /// <summary>
        /// Keys are stored with their prefix and compared ordinally ignoring case, so "-customerid"
        /// and "-CustomerId" are the same entry.
        /// </summary>
        Dictionary<string, string> _setting = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly string _prefix;

        protected PrefixedSettingsBase(string[] settings, string prefix)
        {
            // A null or empty prefix falls back to the hyphen default.
            _prefix = (!string.IsNullOrEmpty(prefix)) ? prefix : DefaultPrefix;

            if (settings != null && settings.Length > 0)
            {
                InitSettings(settings);
            }
        }

        protected PrefixedSettingsBase(string[] settings)
        {
            _prefix = DefaultPrefix;

            if(settings != null)
            {
                if (settings.Length > 0)
                {
                    InitSettings(settings);
                }
            }
        }

        protected string Prefix { get { return _prefix; } }

        private void InitSettings(string[] settings)
        {
            for (int i = 0; i < settings.Length; i++)
            {
                string sKey = string.Empty;
                string sVal = string.Empty;

                if (!string.IsNullOrEmpty(settings[i]))
                {
                    // A prefixed element is a key only if a next element exists; that next element
                    // is taken as its value even if it is also prefixed, and i++ skips it.
                    // Example: { "-A", "1", "x", "-B" } stores only "-A" to "1"; "x" is skipped
                    // and the trailing "-B" has no value.
                    if (HasPrefix(settings[i]) && i + 1 < settings.Length)
                    {
                        sKey = settings[i];
                        sVal = settings[i+1];

                        // Duplicate keys keep the first value.
                        if (!_setting.ContainsKey(sKey))
                        {
                            _setting.Add(sKey, sVal);
                        }

                        i++;
                    }
                }
            }
        }

        protected virtual bool TryResolveKey(string key)
        {
            string sFoundKey = string.Empty;

            return TryResolveKey(key, out sFoundKey);
        }

        protected virtual string GetValue(string key)
        {
            string sFoundKey = string.Empty;

            if (TryResolveKey(key, out sFoundKey))
            {
                return _setting[sFoundKey];
            }
            else
            {
                return null;
            }
        }

        private bool HasPrefix(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value.StartsWith(_prefix);
            }
            
            return false;
        }

        private string RemovePrefix(string value)
        {
            if (!HasPrefix(value))
            {
                return value;
            }
            else
            {
                return value.Substring(_prefix.Length);
            }
        }

        private string AddPrefix(string value)
        {
            if (HasPrefix(value))
            {
                return value;
            }
            else
            {
                return _prefix + value;
            }
        }

        /// <summary>
        /// Tries the key as given, then with the prefix added, then with it removed, e.g.
        /// "CustomerId" misses, then "-CustomerId" hits; a null or empty key fails and foundKey is
        /// set to the key itself.
        /// </summary>
        private bool TryResolveKey(string key, out string foundKey)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (_setting.ContainsKey(key))
                {
                    foundKey = key;

                    return true;
                }
                else
                {
                    string appendKey = AddPrefix(key);

                    if (_setting.ContainsKey(appendKey))
                    {
                        foundKey = appendKey;

                        return true;
                    }
                    else
                    {
                        string subKey = RemovePrefix(key);

                        if (_setting.ContainsKey(subKey))
                        {
                            foundKey = subKey;

                            return true;
                        }
                    }
                }
            }

            foundKey = key;

            return false;
        }
    }
}
