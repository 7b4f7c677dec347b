/*
 * Exposes typed client settings for customer, regional endpoint, proxy, secure client file,
 * connection tracking, session length and logging, all read from an argument array through the
 * base class lookup. Every property calls GetValue on each read with a key name given without
 * prefix. Numeric and boolean properties turn a missing or unparsable value into a fixed default,
 * while most string properties return null when their key is absent.
 */
using System;

namespace App.Configuration
{
    class ClientSettings : PrefixedSettingsBase
    {
        /// <summary>
        /// Uses the base class default "-" prefix, so keys in the array are expected to start with
        /// a hyphen.
        /// </summary>
        internal ClientSettings(string[] settings) : base(settings) {}

        internal ClientSettings(string[] settings, string prefix)
            : base(settings, prefix) { }

        internal string CustomerId
        {
            get
            {
                return GetValue("CustomerId");
            }
        }

        internal string RegionApiEndpoint
        {
            get
            {
                string endpoint = GetValue("RegionApiEndpoint");
                // An absent key yields null and an explicitly empty value yields an empty string;
                // both fall back to the fixed default host.
                if (string.IsNullOrEmpty(endpoint))
                {
                    endpoint = "api-us.cloud.com";
                }

                return endpoint;
            }
        }

        internal string ProxyHost
        {
            get
            {
                return GetValue("ProxyHost");
            }
        }

        internal int ProxyPort
        {
            get
            {
                int proxyPort;

                // TryParse fails on null, so a missing key and a non-numeric value such as "abc"
                // both give 0, while "8080" gives 8080; a parsed value such as "-5" is returned as
                // is.
                if (!Int32.TryParse(GetValue("ProxyPort"), out proxyPort))
                {
                    proxyPort = 0; // invalid port number. it is used for trying, calling, the proxy default port.
                }

                return proxyPort;
            }
        }

        internal string ProxyUser
        {
            get
            {
                return GetValue("ProxyUser");
            }
        }
        internal string ProxyPassword
        {
            get
            {
                return GetValue("ProxyPwd");
            }
        }

        internal bool IsProxySsl
        {
            get
            {
                bool isSsl;

                // Boolean.TryParse only accepts "true" or "false" in any letter case, so values
                // like "1" or "yes" also end up false.
                if (!Boolean.TryParse(GetValue("IsProxySsl"), out isSsl))
                {
                    isSsl = false; // is proxy ssl, false is default value.
                }

                return isSsl;
            }
        }

        internal string SecureClientFile
        {
            get
            {
                string fileName = GetValue("SecureClientFile");

                // Every "~$~" in the stored value is replaced by a single space, e.g.
                // "C:\My~$~Files\a.dat" becomes "C:\My Files\a.dat"; null or empty values are
                // returned unchanged.
                if (!String.IsNullOrEmpty(fileName))
                {
                    fileName = fileName.Replace("~$~", @" ");
                }

                return fileName;
            }
        }

        /// <summary>
        /// Returns true as soon as one element is null or empty, e.g. { "abc", "" } gives true; a
        /// null or empty array gives false. Only the strings passed in are checked, not the stored
        /// settings.
        /// </summary>
        internal bool HasEmptyArgument(string[] arrRequiredProInConfig)
        {
            if (arrRequiredProInConfig != null && arrRequiredProInConfig.Length > 0)
            {
                foreach (string item in arrRequiredProInConfig)
                {
                    if (String.IsNullOrEmpty(item))
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        //--------------config data for the last connection storage---------------
        internal long LastConnectionId
        {
            get
            {
                long result;

                // Missing or non-numeric IDs read as 0; LastConnectionFailureId below follows the
                // same rule with its own key.
                if (!Int64.TryParse(GetValue("LastConnectionID"), out result))
                {
                    result = 0; // last connection id which is null, the default value set to 0.
                }

                return result;
            }
        }
        internal long LastConnectionFailureId
        {
            get
            {
                long result;

                if (!Int64.TryParse(GetValue("LastConnectionFailureID"), out result))
                {
                    result = 0; // last connection failure id which is null, the default value set to 0.
                }

                return result;
            }
        }
        internal int MaxSessionDays
        {
            get
            {
                int result;

                // Only a missing or unparsable value gets 1; a stored "0" or negative number is
                // returned as parsed.
                if (!Int32.TryParse(GetValue("MaxSessionDays"), out result))
                {
                    result = 1; // max session days is null, the default value set to 1.
                }

                return result;
            }
        }

        internal bool ClientInfo
        {
            get
            {
                bool result;

                if (!Boolean.TryParse(GetValue("ClientInfo"), out result))
                {
                    result = false; // client info is null, no is a default value.
                }

                return result;
            }
        }

        internal string LogFilePath
        {
            get
            {
                string filePath = GetValue("LogFilePath");

                if (!String.IsNullOrEmpty(filePath))
                {
                    // Same "~$~"-to-space replacement as SecureClientFile.
                    filePath = filePath.Replace("~$~", @" ");
                }

                return filePath;
            }
        }

        internal string LogFileName
        {
            get
            {
                return GetValue("LogFileName");
            }
        }
    }
}
