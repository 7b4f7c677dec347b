using System;
using System.Collections.Generic;

namespace Common.Utilities
{
    /// <summary>
    /// Parses arguments as "-key value" pairs into a case-insensitive dictionary. Lookups accept
    /// keys with or without the leading pattern.
    /// </summary>
    class ArgumentsStore
    {
        private const string DEFAULT_KEY_LEADING_PATTERN = "-";
        private readonly string keyLeadingPattern;
        private Dictionary<string, string> parsedArgumentsStore = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #region Construction & Destruction
        /// <summary>
        /// Creates an ArgumentsStore given the complete arguments to an executable, Main(String[] args), using the
        /// specified Key-Leadind Pattern to identify Keys in String[] args, for example '/' or '-'
        /// </summary>
        /// <param name="args">The arguments of Main(String[] args)</param>
        /// <param name="keyLeadingPattern">The leading Key pattern, for example '-' AND NOT '--', for identifying Keys</param>
        protected ArgumentsStore(string[] args, string keyLeadingPattern)
        {
            // A null or empty pattern falls back to "-".
            this.keyLeadingPattern = (!string.IsNullOrEmpty(keyLeadingPattern)) ? keyLeadingPattern : DEFAULT_KEY_LEADING_PATTERN;
            if (null != args && 0 < args.Length)
            {
                this.parseArguments(args);
            }
        }

        /// <summary>
        /// Creates an ArgumentsStore given the complete arguments to an executable, Main(String[] args), with DEFAULT_KEY_LEADING_PATTERN for identifying Keys
        /// </summary>
        /// <param name="args">The arguments of Main(String[] args)</param>
        protected ArgumentsStore(string[] args)
        {
            this.keyLeadingPattern = DEFAULT_KEY_LEADING_PATTERN;
            if (null != args && 0 < args.Length)
            {
                this.parseArguments(args);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the Key-Leading Pattern used in ArgumentsStore
        /// </summary>
        protected string KeyLeadingPattern
        {
            get
            {
                return this.keyLeadingPattern;
            }
        }
        #endregion

        #region Private Methods & Helpers
        /// <summary>
        /// A key takes the next argument as its value even when that argument looks like a key
        /// itself. A key in last position, or any stray non-key argument, is ignored.
        /// </summary>
        private void parseArguments(string[] args)
        {
            for (int argsIdx = 0; argsIdx < args.Length; argsIdx++)
            {
                string keyCandidate = string.Empty;
                string valueCandidate = string.Empty;
                if (!string.IsNullOrEmpty(args[argsIdx]) && this.IsKey(args[argsIdx]) &&
                   ((argsIdx + 1) < args.Length))
                {
                    keyCandidate = args[argsIdx];
                    valueCandidate = args[argsIdx + 1];
                    // With duplicate keys the first wins. Case-insensitive keys make "-Model" and
                    // "-model" duplicates.
                    if (!this.parsedArgumentsStore.ContainsKey(keyCandidate))
                    {
                        this.parsedArgumentsStore.Add(keyCandidate, valueCandidate);
                    }
                    // This skips the value just consumed.
                    argsIdx++;
                }
            }
        }

        /// <summary>
        /// Checks whether the specified Key exists (or can be directly matched) within the internal store
        /// </summary>
        /// <param name="key">A Key, with or without KeyLeadingPattern</param>
        /// <returns>True if the Key exists; otherwise false</returns>
        protected virtual bool ContainsKey(string key)
        {
            string adjustedKey;
            return this.ContainsKey(key, out adjustedKey);
        }

        /// <summary>
        /// For the specifed Key, gets the corresponding Value from within the internal store
        /// </summary>
        /// <param name="key">A Key, with or without Key-Leading Pattern</param>
        /// <returns>The Value of the Key. NULL incase of missing Key</returns>
        protected virtual string GetValue(string key)
        {
            string adjustedKey;
            if (this.ContainsKey(key, out adjustedKey))
            {
                // The adjusted key is the stored form, which may differ from the key asked for by
                // the leading pattern.
                return this.parsedArgumentsStore[adjustedKey];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks is the specified Key Name is not null/empty and starts with the Key-Leading Pattern
        /// </summary>
        /// <param name="keyName">Name of the Key</param>
        /// <returns>True is Key name starts with the Key-Leading Pattern; otherwise false</returns>
        private bool IsKey(string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return false;
            }
            return keyName.StartsWith(this.keyLeadingPattern);
        }

        /// <summary>
        /// Checks whether the specified key starts with the Key-Leading Pattern. If so, removes
        /// the pattern from key and returns the modified key, else simply returns the original key as-is
        /// </summary>
        /// <param name="key">The Key name</param>
        /// <returns>The Key name that does not begin with the Key-Leading Pattern</returns>
        private string GetPeeledKey(string key)
        {
            if (!this.IsKey(key))
            {
                return key;
            }
            return key.Substring(this.keyLeadingPattern.Length);
        }

        /// <summary>
        /// Checks whether the specified Key starts with the Key-Leading Pattern. If not,
        /// prepends the Key-Leading Patter to the Key
        /// </summary>
        /// <param name="key">The Key name</param>
        /// <returns>The Key name that begins with the Key-Leading Pattern</returns>
        private string GetDecoratedKey(string key)
        {
            if (this.IsKey(key))
            {
                return key;
            }
            // With the pattern "-", "Model" becomes "-Model", which matches how parseArguments
            // stored it.
            return (this.keyLeadingPattern) + key;
        }

        /// <summary>
        /// Checks whether the internal store has the specified Key, with or without the Key-Leading Pattern
        /// using Case-Insensitive match and if so the Key is returned via an output parameter
        /// </summary>
        /// <param name="key">The incoming Key name</param>
        /// <param name="adjustedKey">The output Key name returned if the Key exists (or can be matched)</param>
        /// <returns>True if Key is found; else False</returns>
        private bool ContainsKey(string key, out string adjustedKey)
        {
            // The exact key is tried first, then the form with the pattern added, then the form
            // with it removed. On failure the out value is the input key.
            if (!string.IsNullOrEmpty(key))
            {
                if (this.parsedArgumentsStore.ContainsKey(key))
                {
                    adjustedKey = key;
                    return true;
                }

                string candidateKey;
                candidateKey = GetDecoratedKey(key);
                if (this.parsedArgumentsStore.ContainsKey(candidateKey))
                {
                    adjustedKey = candidateKey;
                    return true;
                }

                candidateKey = GetPeeledKey(key);
                if (this.parsedArgumentsStore.ContainsKey(candidateKey))
                {
                    adjustedKey = candidateKey;
                    return true;
                }
            }

            adjustedKey = key;
            return false;
        }
        #endregion
    }
}
