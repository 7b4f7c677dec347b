using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace zenroTia.Common.Utilities
{
    /// <summary>
    /// What the recorder needs on this machine: the .NET Framework and a Chrome browser. Each
    /// answer comes from the registry where it holds one, else from the running runtime and the
    /// chrome/chromium binary on the PATH.
    /// </summary>
    public static class BrowserEnvironment
    {
        private static readonly string[] chromeNames = { "chrome", "google-chrome", "google-chrome-stable", "chromium", "chromium-browser" };

        /// <summary>
        /// The installed framework versions, such as "4.8.03761".
        /// </summary>
        public static List<string> GetInstalledDotNetFramework()
        {
            List<string> versions = new List<string>();
            try
            {
                using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
                {
                    if (ndp != null)
                    {
                        foreach (string name in ndp.GetSubKeyNames())
                        {
                            using (RegistryKey key = ndp.OpenSubKey(name))
                            using (RegistryKey full = key?.OpenSubKey("Full"))
                            {
                                object version = full?.GetValue("Version") ?? key?.GetValue("Version");
                                if (version != null)
                                    versions.Add(version.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }
            if (versions.Count == 0)
                versions.Add(Environment.Version.ToString());
            return versions;
        }

        public static bool IsChromeInstalled()
        {
            return GetChromePath() != null;
        }

        /// <summary>
        /// The major version of the installed Chrome, 0 when it cannot be told.
        /// </summary>
        public static int GetChromeVersion()
        {
            string version = null;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Google\Chrome\BLBeacon"))
                    version = key?.GetValue("version")?.ToString();
                string path = GetChromePath();
                if (version == null && path != null)
                {
                    ProcessStartInfo info = new ProcessStartInfo(path, "--version")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };
                    using (Process process = Process.Start(info))
                    {
                        version = process.StandardOutput.ReadToEnd();
                        process.WaitForExit(10000);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }
            Match match = Regex.Match(version ?? string.Empty, @"(\d+)\.\d+");
            return match.Success ? Convert.ToInt32(match.Groups[1].Value) : 0;
        }

        private static string GetChromePath()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe"))
                {
                    string path = key?.GetValue(string.Empty)?.ToString();
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                        return path;
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator))
            {
                foreach (string name in chromeNames)
                {
                    foreach (string file in new[] { name, name + ".exe" })
                    {
                        string path = Path.Combine(folder, file);
                        if (folder.Length > 0 && File.Exists(path))
                            return path;
                    }
                }
            }
            return null;
        }
    }
}
