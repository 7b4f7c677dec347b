using System;

namespace Common.Utilities
{
    /// <summary>
    /// Typed accessors over the parsed arguments. Each one handles a missing key with a default
    /// rather than null.
    /// </summary>
    class ArgumentsUtil : ArgumentsStore
    {
        #region Construction & Desctruction
        /// <summary>
        /// Creates an ArgumentsStore given the complete arguments to an executable, Main(String[] args), with DEFAULT_KEY_LEADING_PATTERN for identifying Keys
        /// </summary>
        /// <param name="args">The arguments of Main(String[] args)</param>
        public ArgumentsUtil(string[] args) : base(args)
        {
        }

        /// <summary>
        /// Creates an ArgumentsStore given the complete arguments to an executable, Main(String[] args), using the
        /// specified Key-Leadind Pattern to identify Keys in String[] args, for example '/' or '-'
        /// </summary>
        /// <param name="args">The arguments of Main(String[] args)</param>
        /// <param name="keyLeadingPattern">The leading Key pattern, for example '-' AND NOT '--', for identifying Keys</param>
        public ArgumentsUtil(string[] args, string keyLeadingPattern) : base(args, keyLeadingPattern)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns true if the verbose value is missing or starts with 'y/Y'; otherwise false
        /// </summary>
        public bool Verbose
        {
            get
            {
                string verbose = this.GetValue("Verbose");
                // A missing or empty -Verbose counts as enabled, so only a value not starting with
                // "y" turns it off.
                if (string.IsNullOrEmpty(verbose))
                {
                    return true;
                }

                string str = verbose.ToLower();
                // Any value starting with "y", such as "yes" or "Y", enables it. "true" does not.
                if (str.StartsWith("y"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Component type - ex Citrix_Receiver_Logon_Emulation
        /// </summary>
        public string ComponentType
        {
            get
            {
                string compType = this.GetValue("CompType");
                if (string.IsNullOrEmpty(compType))
                {
                    // "none" stands in for a missing value so callers can call ToLower without a
                    // null check.
                    return "none";
                }

                return compType;
            }
        }

        /// <summary>
        /// Simulator model, for example free
        /// </summary>
        public string Model
        {
            get
            {
                string model = this.GetValue("Model");
                if (string.IsNullOrEmpty(model))
                {
                    // Without -Model the value is "none", so the free-model portal check is
                    // skipped.
                    return "none";
                }

                return model;
            }
        }

        /// <summary>
        /// Check whether Proxy enabled to reditect 
        /// </summary>
        public bool isProxyEnabled
        {
            get
            {
                string proxyEnabled = this.GetValue("ProxyEnabled");
                // The proxy defaults to disabled when the argument is absent.
                if (string.IsNullOrEmpty(proxyEnabled))
                {
                    return false;
                }

                string str = proxyEnabled.ToLower();
                // Unlike Verbose, "true" is accepted here as well as values starting with "y".
                if (str.StartsWith("y") || str.StartsWith("true"))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
    }
}
