/*
 * Gives named, typed views over parsed command-line arguments. Each property looks up one key
 * through the inherited name resolution on every access and returns null when the key is absent,
 * unless it applies its own default or conversion.
 */
using System;
using System.Net.NetworkInformation;

namespace Controller.Client
{
    /// <summary>
    /// To handle/manipulate config object like defaults, validation etc.
    /// </summary>
    class ControllerSettings : ArgumentParserBase
    {
        internal ControllerSettings(string[] arrParameters)
            : base(arrParameters) { }

        internal ControllerSettings(string[] arrParameters, string strPrefix)
            : base(arrParameters, strPrefix) { }

        internal string ControllerIp
        {
            get
            {
                return GetValue("ControllerIP");
            }
        }

        internal string PreferredControllerIp
        {
            get
            {
                string prefControllerIp = GetValue("PrefControllerIP");

                // A missing or empty value becomes the literal "none" rather than null.
                if(string.IsNullOrEmpty(prefControllerIp))
                    return "none";

                return prefControllerIp;
            }
        }

        internal string Port
        {
            get
            {
                return GetValue("Port");
            }
        }
        internal string ControllerAddress
        {
            get
            {
                // Reads the same key as ControllerIp, so both properties return the same value.
                return GetValue("ControllerIP");
            }
        }
        internal string UserName
        {
            get
            {
                return GetValue("UserName");
            }
        }

        internal string Password
        {
            get
            {
                return GetValue("Password");
            }
        }
        internal string Domain
        {
            get
            {
                return GetValue("Domain");
            }
        }
        internal bool IsSslEnabled
        {
            get
            {
                bool blnIsSSLEnabled;

                // A missing value, which is null, or any text other than true or false matched
                // ignoring case yields false; "True" and "true" both give true.
                if (!Boolean.TryParse(GetValue("IsSSLEnabled"), out blnIsSSLEnabled))
                    blnIsSSLEnabled = false;
                return blnIsSSLEnabled;
            }
        }

        internal string LogFilePath
        {
            get
            {
                var strLogFilePath = GetValue("LogFilePath");

                // Each occurrence of the "~$~" token is replaced by a single space, and null or
                // empty values are returned unchanged.
                if (!string.IsNullOrEmpty(strLogFilePath))
                    strLogFilePath = strLogFilePath.Replace("~$~", " ");

                return strLogFilePath;
            }
        }

        internal string LogFileName
        {
            get
            {
                return GetValue("LogFileName");
            }
        }

        internal bool HasEmptyValue(string[] arrCompulsoryParameters)
        {
            // Checks only the strings passed in, not the stored arguments. The result is true as
            // soon as any element is null or empty, and false for a null or empty array.
            if (arrCompulsoryParameters != null && arrCompulsoryParameters.Length > 0)
            {
                foreach (string pstrCP in arrCompulsoryParameters)
                {
                    if (string.IsNullOrEmpty(pstrCP))
                        return true;
                }
            }

            return false;
        }
    }
}
