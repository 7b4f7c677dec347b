/*
 * Turns the pairs found by ArgumentParser into typed launch settings. Each property looks up its
 * value by name on every read, so nothing is cached, and falls back to a fixed default when the
 * value is missing or does not parse. Several string settings also turn "~$~" into a space, and
 * ContainsEmptyArgument checks any string array for null or empty entries.
 */
using System;

namespace AppAutomation
{
    /// <summary>
    /// Argument handling class for the application.
    /// </summary>
    internal class AppLaunchOptions : ArgumentParser
    {
        internal AppLaunchOptions(string[] args) : base(args)
        { }

        internal AppLaunchOptions(string[] args, string prefix)
            : base(args, prefix)
        { }

        internal bool Prompt
        {
            // bool.TryParse accepts only true or false, in any letter case, so "1", "yes" or a
            // missing value all give false. IsDisclaimer and SuccessScreenshot behave the same
            // way.
            get { bool iret; if (!bool.TryParse(GetValue("Prompt"), out iret)) { iret = false; } return (iret); }
        }

        internal string TwoFactorAuth
        {
            // A missing or empty value gives "none". Unlike the path settings, "~$~" is left as it
            // is here.
            get { string iret; iret = GetValue("TwoFactorAuth"); if (string.IsNullOrEmpty(iret)) { return ("none"); } return iret; }
        }

        internal string SiteURL
        {
            // This returns null when the argument is absent. SiteURL, UserName, Password, Domain
            // and LogFileName have no default, so callers must handle null.
            get { string iret; iret = GetValue("SiteURL"); return (iret); }
        }

        internal string UserName
        {
            get { string iret; iret = GetValue("UserName"); return (iret); }
        }

        internal string Password
        {
            get { string iret; iret = GetValue("Password"); return (iret); }
        }

        internal string Domain
        {
            get { string iret; iret = GetValue("Domain"); return (iret); }
        }

        internal string LogFilePath
        {
            // Each "~$~" becomes a space, so C:\My~$~Logs gives C:\My Logs. A missing path stays
            // null.
            get { string iret; iret = GetValue("LogFilePath"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } return (iret); }
        }

        internal string DriverPath
        {
            get { string iret; iret = GetValue("DriverPath"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } return (iret); }
        }

        internal string LogFileName
        {
            get { string iret; iret = GetValue("LogFileName"); return (iret); }
        }

        internal string ResourceName
        {
            get { string iret; iret = GetValue("ResourceName"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } return (iret); }
        }

        internal string WindowTitle
        {
            // This uses the same "~$~" handling, but a missing or empty value gives "none" rather
            // than null. TabName and both screenshot settings work the same way.
            get { string iret; iret = GetValue("WindowTitle"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } else { iret = "none"; } return (iret); }
        }

        internal string Browser
        {
            // A missing or empty value gives "chrome". Any other text is returned without being
            // checked.
            get { string iret; iret = GetValue("Browser"); if (string.IsNullOrEmpty(iret)) { iret = "chrome"; } return (iret); }
        }

        internal string TabName
        {
            get { string iret; iret = GetValue("TabName"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } else { iret = "none"; } return (iret); }
        }

        internal int Sid
        {
            // Missing or non-numeric input gives 0. Negative numbers parse and are returned
            // unchanged.
            get { int iret; if (!int.TryParse(GetValue("Sid"), out iret)) { iret = 0; } return (iret); }
        }

        internal int TimeToWaitForApp
        {
            // A value such as "90s" fails to parse and yields the default of 90. The logoff, page
            // and others waits default to 30, 30 and 15 in the same way, as does DisclaimerTimeout
            // with 30.
            get { int iret; if (!int.TryParse(GetValue("TimeToWaitForApp"), out iret)) { iret = 90; } return (iret); }
        }

        internal int TimeToWaitForLogoff
        {
            get { int iret; if (!int.TryParse(GetValue("TimeToWaitForLogoff"), out iret)) { iret = 30; } return (iret); }
        }

        internal int TimeToWaitForPage
        {
            get { int iret; if (!int.TryParse(GetValue("TimeToWaitForPage"), out iret)) { iret = 30; } return (iret); }
        }

        internal int TimeToWaitForOthers
        {
            get { int iret; if (!int.TryParse(GetValue("TimeToWaitForOthers"), out iret)) { iret = 15; } return (iret); }
        }

        internal int UseICA
        {
            // This defaults to 1, not 0, when the value is absent or cannot be parsed.
            get { int iret; if (!int.TryParse(GetValue("UseICA"), out iret)) { iret = 1; } return (iret); }
        }

        internal bool IsDisclaimer
        {
            get { bool iret; if (!bool.TryParse(GetValue("IsDisclaimer"), out iret)) { iret = false; } return (iret); }
        }

        internal int DisclaimerTimeout
        {
            get { int iret; if (!int.TryParse(GetValue("DisclaimerTimeout"), out iret)) { iret = 30; } return (iret); }
        }

        internal string ScreenshotFilePath
        {
            get { string iret; iret = GetValue("ScreenshotFilePath"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } else { iret = "none"; } return (iret); }
        }

        internal string ScreenshotFileName
        {
            get { string iret; iret = GetValue("ScreenshotFileName"); if (!string.IsNullOrEmpty(iret)) { iret = iret.Replace("~$~", " "); } else { iret = "none"; } return (iret); }
        }

        internal bool SuccessScreenshot
        {
            get { bool iret; if (!bool.TryParse(GetValue("SuccessScreenshot"), out iret)) { iret = false; } return (iret); }
        }

        /// <summary>
        /// Returns true at the first null or empty element, and a null or zero-length array gives
        /// false. Only the array passed in is checked, not the parsed arguments.
        /// </summary>
        internal bool ContainsEmptyArgument(string[] values)
        {
            if (values != null)
            {
                if (values.Length > 0)
                {
                    foreach (string element in values)
                    {
                        if (string.IsNullOrEmpty(element))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
