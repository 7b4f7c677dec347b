using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace LogonSimulator.Checks
{
    /// <summary>
    /// Turns off the Chrome updater by stopping its services, renaming its executable and writing
    /// update policies. Every step swallows its own errors.
    /// </summary>
    class ChromeUpgradeHelper
    {
        public static void StopChromeUpdateService()
        {
            StopService("gupdate", 2000);
            StopService("gupdatem", 2000);
        }
        private static void StopService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                ServiceController service = new ServiceController(serviceName);
                // Only a running service is stopped. A missing service throws on Status, which the
                // catch absorbs.
                if (service != null && service.Status == ServiceControllerStatus.Running)
                {
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                    service.Stop();
                    // Waits at most the timeout. If it expires, WaitForStatus throws and the catch
                    // hides it, so the service may still be stopping.
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
            }
            catch { }
        }

        static void KillProcess(string processName)
        {
            try
            {
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Passing true moves GoogleUpdate.exe aside as GoogleUpdate_Blocked.exe, and false moves
        /// it back. The updater process is killed first, because Windows will not move a running
        /// executable.
        /// </summary>
        public static void RenameUpdateExe(bool isBlocked)
        {
            try
            {
                KillProcess("GoogleUpdate");
                string p32 = @"C:\Program Files\Google\Update\GoogleUpdate.exe";
                string p64 = @"C:\Program Files (x86)\Google\Update\GoogleUpdate.exe";

                string b32 = @"C:\Program Files\Google\Update\GoogleUpdate_Blocked.exe";
                string b64 = @"C:\Program Files (x86)\Google\Update\GoogleUpdate_Blocked.exe";
                if (isBlocked)
                {
                    // Both install locations are tried. A missing file is skipped silently.
                    ReNameFile(p32, b32);
                    ReNameFile(p64, b64);
                }
                else
                {
                    ReNameFile(b32, p32);
                    ReNameFile(b64, p64);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Does nothing when the source file is absent. File.Move throws if the destination already
        /// exists, and the catch swallows it, leaving both files in place.
        /// </summary>
        public static void ReNameFile(string sourceName, string desName)
        {
            try
            {
                if (File.Exists(sourceName))
                {
                    File.Move(sourceName, desName);
                    if (Directory.Exists(desName))
                    {
                        Directory.Delete(sourceName);
                    }                    
                }
            }
            catch { }
        }

        /// <summary>
        /// Recreates the Google Update policy key from scratch so that only these three values
        /// remain. Returns true only when they were written.
        /// </summary>
        public static bool DisablePolicyRegistry()
        {
            try
            {
                string Key = @"SOFTWARE\Policies\Google\Update\";
                try
                {
                    // Throws when the key does not exist. That is expected on first run, so the
                    // exception is ignored.
                    Registry.LocalMachine.DeleteSubKeyTree(Key);
                }
                catch { }
                RegistryKey policyKey = Registry.LocalMachine.OpenSubKey(Key, true);
                if (policyKey == null)
                {
                    Registry.LocalMachine.CreateSubKey(Key);
                }
                policyKey = Registry.LocalMachine.OpenSubKey(Key, true);
                if (policyKey != null)
                {
                    // The decimals are converted to DWORD integers by SetValue: a check period of
                    // 0 minutes and an update default of 0.
                    policyKey.SetValue("AutoUpdateCheckPeriodMinutes", Convert.ToDecimal(0), Microsoft.Win32.RegistryValueKind.DWord);
                    policyKey.SetValue("DisableAutoUpdateChecksCheckboxValue", Convert.ToDecimal(1), Microsoft.Win32.RegistryValueKind.DWord);
                    policyKey.SetValue("UpdateDefault", Convert.ToDecimal(0), Microsoft.Win32.RegistryValueKind.DWord);
                    policyKey.Close();
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Deleting the whole policy key removes every value DisablePolicyRegistry wrote.
        /// </summary>
        public static void EnablePolicyRegistry()
        {
            try
            {
                string Key = @"SOFTWARE\Policies\Google\Update\";
                Registry.LocalMachine.DeleteSubKeyTree(Key);
            }
            catch { }
        }
    }
}
