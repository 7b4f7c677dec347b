using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace LogonSimulator.Checks
{
    /// <summary>
    /// Static probes for the prerequisite check. Every public method swallows its own exceptions
    /// and reports failure through an empty string, false, zero or an empty list, so callers never
    /// see a throw.
    /// </summary>
    class ChecksHelper
    {
        [DllImport("kernel32.dll")]
        private static extern int GetSystemDefaultLCID();

        public static string GetUserName()
        {
            string userName = string.Empty;
            try { 
                userName = WindowsIdentity.GetCurrent().Name.Split('\\')[1];
            } catch { }
            return userName;
        }

        public static string GetDomainName()
        {
            string domainName = string.Empty;
            try { 
                // Index 0 is the part before the backslash. A name with no backslash returns the
                // whole name here, not an empty string.
                domainName = WindowsIdentity.GetCurrent().Name.Split('\\')[0];
            } catch { }
            return domainName;
        }

        public static string GetUserWithDomain()
        {
            string userName = string.Empty;
            try
            {
                userName = WindowsIdentity.GetCurrent().Name;
            }
            catch { }
            return userName;
        }

        /// <summary>
        /// The Windows session number of this process, not a security identifier.
        /// </summary>
        public static string GetSessionId()
        {
            string sessionID = string.Empty;
            try
            {
                // Session 0 is the non-interactive services session. An interactive logon usually
                // gets a number of 1 or more.
                sessionID = Process.GetCurrentProcess().SessionId.ToString();
            }
            catch { }
            return sessionID;
        }

        /// <summary>
        /// Returns false when the role lookup throws, so a failed lookup counts as "not admin".
        /// </summary>
        public static bool isUserAdmin()
        {
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                // Under UAC this role test reflects the token the process runs with. A
                // non-elevated admin can test false.
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Returns "On~&lt;hive&gt;\&lt;path&gt;" when EnableLUA is 1, "Off" for any other number,
        /// and an empty string when the key is missing or the value is absent or non-numeric.
        /// </summary>
        public static string CheckUAC()
        {
            RegistryKey key = null;
            string UAC_Key = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
            string msgStatus = string.Empty;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(UAC_Key);
                if (key != null)
                {
                    // A missing EnableLUA value gives null, and ToString throws here. The catch
                    // then yields an empty string, not "Off".
                    long value = Convert.ToInt64(key.GetValue("EnableLUA").ToString());
                    if (value == 1)
                    {
                        // The '~' separator lets a caller split out the key path, as Program does
                        // with the registry-access result.
                        msgStatus = "On" + '~' + Registry.LocalMachine.ToString() + '\\' + UAC_Key;
                    }
                    else
                    {
                        msgStatus = "Off";
                    }
                    key.Close();
                }
            }
            catch (Exception) 
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return msgStatus;
        }

        private static bool is64BitOS()
        {
            try { 
                // A heuristic only: the presence of the x86 Program Files folder on drive C stands
                // in for a 64-bit OS.
                if (Directory.Exists("C:\\Program Files (x86)\\"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } catch { }

            return false;
        }

        /// <summary>
        /// An empty string means the HKLM Windows key opened writable. "NoPermission" means the OS
        /// denied write access. "InValid~&lt;path&gt;" means the key is missing or another error
        /// occurred.
        /// </summary>
        public static string CheckRegistryAccess()
        {
            string msgStatus = string.Empty;
            string windows = @"SOFTWARE\Microsoft\Windows";
            RegistryKey key = null;
            try
            {
                // Opening with writable=true is the real test: it raises SecurityException when
                // the caller lacks write rights, even if read would succeed.
                key = Registry.LocalMachine.OpenSubKey(windows, true);
                if (key != null)
                {
                    msgStatus = string.Empty;
                    key.Close();
                    key = null;
                }
                else
                {
                    // Registry.LocalMachine.ToString() gives "HKEY_LOCAL_MACHINE", so the path
                    // reads HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows.
                    msgStatus = "InValid" + '~' + Registry.LocalMachine.ToString() + '\\' + windows;
                }
            }
            catch (System.Security.SecurityException) 
            {
                msgStatus = "NoPermission";
            }
            catch
            {
                msgStatus = "InValid" + '~' + Registry.LocalMachine.ToString() + '\\' + windows;
            }
            return msgStatus;
        }

        /// <summary>
        /// Checks the browser registration first, then falls back to the two default install paths.
        /// Either one is enough.
        /// </summary>
        public static bool isChromeBrowserInstalled()
        {
            RegistryKey localKey;
            bool chromeAvailable = false;
            try
            {
                // The WOW6432Node view is tried first. The plain path is used only when that key
                // is absent.
                localKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Clients\\StartMenuInternet");
                if (localKey == null)
                {
                    localKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet");
                }

                // If both keys are missing, localKey is null and this throws. The catch lets the
                // file-path fallback below still run.
                string[] subkeys = localKey.GetSubKeyNames();

                foreach (string subkey in subkeys)
                {
                    // The match is case-insensitive against the "google chrome" subkey name only.
                    if ((subkey != null) && subkey.ToLower().Equals("google chrome"))
                    {
                        chromeAvailable = true;
                    }
                }
            }
            catch
            {
            }

            if (!chromeAvailable)
            {
                try
                {
                    string p1 = @"C:\Program Files\Google\Chrome\Application\chrome.exe";
                    string p2 = @"C:\Program Files (x86)\Google\Chrome\Application\chrome.exe";
                    if (File.Exists(p1) || File.Exists(p2))
                    {
                        chromeAvailable = true;
                    }
                }
                catch { }
            }

            return chromeAvailable;
        }

        /// <summary>
        /// Returns only the major part of the file version, for example 83 for 83.0.4103.61, or 0
        /// when no chrome.exe is found or readable.
        /// </summary>
        public static int GetChromeVersion()
        {
            object regValue = null;
            string version = string.Empty;
            int majorPart = 0;
            try
            {
                // The App Paths default value holds the full path to chrome.exe. A null value
                // skips straight to the fixed paths.
                regValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe", "", null);
                if (regValue != null)
                {
                    version = FileVersionInfo.GetVersionInfo(regValue.ToString()).FileVersion;
                    majorPart = FileVersionInfo.GetVersionInfo(regValue.ToString()).FileMajorPart;
                }
            }
            catch { }

            // The fallback runs only when the App Paths lookup gave no version string. The 64-bit
            // Program Files path wins when both files exist.
            if (string.IsNullOrEmpty(version))
            {
                string p1 = @"C:\Program Files\Google\Chrome\Application\chrome.exe";
                string p2 = @"C:\Program Files (x86)\Google\Chrome\Application\chrome.exe";
                try
                {
                    if (File.Exists(p1))
                    {
                        version = FileVersionInfo.GetVersionInfo(p1).FileVersion;
                        majorPart = FileVersionInfo.GetVersionInfo(p1).FileMajorPart;
                    }
                    else if (File.Exists(p2))
                    {
                        version = FileVersionInfo.GetVersionInfo(p2).FileVersion;
                        majorPart = FileVersionInfo.GetVersionInfo(p2).FileMajorPart;
                    }
                }
                catch { }
            }
            return majorPart;
        }

        /// <summary>
        /// True only for HTTP 200 after redirects. Any other success code returns false with its
        /// code. Network errors, timeouts and error statuses give code 0.
        /// </summary>
        public static bool CheckURLStatus(String Url, out int reponseCode)
        {
            try
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                myHttpWebRequest.Method = "GET";
                // 60 seconds, in milliseconds. An unreachable host can block the check this long.
                myHttpWebRequest.Timeout = 60000;
                myHttpWebRequest.AllowAutoRedirect = true;
                // GetResponse throws WebException for 4xx and 5xx statuses, so those land in the
                // catch with code 0 rather than their real code.
                using (HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse())
                {
                    reponseCode = (int)myHttpWebResponse.StatusCode;
                    return myHttpWebResponse.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (System.Net.WebException)
            {
                reponseCode = 0;
                return false;
            }
            catch (Exception)
            {
                reponseCode = 0;
                return false;
            }
        }

        /// <summary>
        /// Collects the "Version" values under each NDP "v*" key. When a version key has no value
        /// of its own, its subkeys (for example Client and Full) are read instead, so one release
        /// can appear twice.
        /// </summary>
        public static List<string> GetDotNetVersions()
        {
            List<string> dotNetVersions = new List<string>();
            try
            {
                using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
                {
                    if (ndpKey == null)
                    {
                        return dotNetVersions;
                    }
                    foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                    {
                        // The "v" filter skips non-version subkeys under NDP. Keys like v4.0 that
                        // hold only a default value add an empty entry, which callers must skip.
                        if (!string.IsNullOrEmpty(versionKeyName) && versionKeyName.StartsWith("v"))
                        {
                            RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                            if (versionKey != null)
                            {
                                string name = (string)versionKey.GetValue("Version", "");
                                if (string.IsNullOrEmpty(name))
                                {
                                    string[] subKeys = versionKey.GetSubKeyNames();
                                    foreach (string subKeyName in subKeys)
                                    {
                                        RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                        if (subKey != null)
                                        {
                                            name = (string)subKey.GetValue("Version", "");
                                            // An empty version is added too, so callers must
                                            // ignore empty entries.
                                            dotNetVersions.Add(name);
                                        }
                                    }
                                }
                                else
                                {
                                    dotNetVersions.Add(name);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return dotNetVersions;
        }

        /// <summary>
        /// Prints the same tree as GetDotNetVersions, adding the service pack where Install is 1
        /// and SP is set. Nothing is returned.
        /// </summary>
        public static void GetDotNetFullVersions()
        {
            try
            {
                using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
                {
                    if (ndpKey == null)
                    {
                        return;
                    }
                    foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                    {
                        if (!string.IsNullOrEmpty(versionKeyName) && versionKeyName.StartsWith("v"))
                        {
                            RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                            if (versionKey != null)
                            {
                                string name = (string)versionKey.GetValue("Version", "");
                                // GetValue falls back to "" before ToString, so a missing SP or
                                // Install value never throws here.
                                string sp = versionKey.GetValue("SP", "").ToString();
                                string install = versionKey.GetValue("Install", "").ToString();
                                // A version key with no Install value is printed without the SP,
                                // and one with Install but no SP is not printed at all.
                                if (install == "")
                                {
                                    Console.WriteLine(versionKeyName + "  " + name);
                                }
                                else if (sp != "" && install == "1")
                                {
                                    Console.WriteLine(versionKeyName + "  " + name + "  SP" + sp);
                                }

                                if (string.IsNullOrEmpty(name))
                                {
                                    string[] subKeys = versionKey.GetSubKeyNames();
                                    foreach (string subKeyName in subKeys)
                                    {
                                        RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                        if (subKey != null)
                                        {
                                            name = (string)subKey.GetValue("Version", "");
                                            if (name != "")
                                            {
                                                // SP is refreshed only when the subkey has a
                                                // version. Otherwise the parent's SP carries over to
                                                // this line.
                                                sp = subKey.GetValue("SP", "").ToString();
                                            }
                                            install = subKey.GetValue("Install", "").ToString();
                                            if (install == "")
                                            {
                                                Console.WriteLine(versionKeyName + "  " + name);
                                            }
                                            else if (!(sp != "" && install == "1"))
                                            {
                                                if (install == "1")
                                                {
                                                    Console.WriteLine("  " + subKeyName + "  " + name);
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine("  " + subKeyName + "  " + name + "  SP" + sp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// On 4.5 and later, the v4\Full "Release" DWORD identifies the version. The Version string
        /// alone does not tell them apart.
        /// </summary>
        public static void Get45PlusDotNetFullVersions()
        {
            try
            {
                using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\" ))
                {
                    if (ndpKey != null && ndpKey.GetValue("Release")!=null)
                    {
                        // The cast assumes Release is stored as a DWORD. Any other type throws,
                        // and the catch prints nothing.
                        string dotnetVersion = CheckFor45PlusVersion((int)ndpKey.GetValue("Release"));
                        if (!string.IsNullOrEmpty(dotnetVersion))
                        {
                            Console.WriteLine(dotnetVersion);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// The thresholds are the minimum Release values per version and must stay in descending
        /// order so the first match wins. For example, 394802 maps to "4.6.2" and 394300 to
        /// "4.6.1".
        /// </summary>
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 460798)
                return "4.7 or later";
            if (releaseKey >= 394802)
                return "4.6.2";
            if (releaseKey >= 394254)
                return "4.6.1";
            if (releaseKey >= 393295)
                return "4.6";
            if (releaseKey >= 379893)
                return "4.5.2";
            if (releaseKey >= 378675)
                return "4.5.1";
            if (releaseKey >= 378389)
                return "4.5";
            return string.Empty;
        }

        public static string GetSystemLocale()
        {
            string language = string.Empty;
            try
            {
                // The LCID comes from the OS default and becomes a culture name such as "en-US".
                // Program tests that name for the "en-" prefix.
                language = new System.Globalization.CultureInfo(GetSystemDefaultLCID()).Name;
            }
            catch { }
            return language;
        }

        public static string GetSystemLocaleFromReg()
        {
            string localeKey = @"SYSTEM\CurrentControlSet\Control\Nls\Language";
            RegistryKey key = null;
            string language = string.Empty;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(localeKey);
                
                if (key != null)
                {
                    if (key.GetValue("Default") != null)
                    {
                        // The Default value is stored as a hex string, so it is parsed with
                        // HexNumber before building the culture. For example, "0409" gives 1033
                        // and then "en-US".
                        language = new System.Globalization.CultureInfo(int.Parse(Convert.ToString(key.GetValue("Default")),
                            System.Globalization.NumberStyles.HexNumber)).Name;
                    }
                    key.Close();
                }
            }
            catch { }
            return language;
        }

        public static string GetLanguagePacks()
        {
            string localeKey = @"Control Panel\International\User Profile";
            RegistryKey key = null;
            string languagePacks = string.Empty;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(localeKey);
                
                if (key != null)
                {
                    if (key.GetValue("Languages") != null)
                    {
                        // Languages is a REG_MULTI_SZ value, read as string[]. Any other stored
                        // type makes the cast throw, and the result is empty.
                        languagePacks = string.Join(" ", (string[])key.GetValue("Languages"));
                    }
                    key.Close();
                }
            }
            catch { }
            return languagePacks;
        }
    }
}
