using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;

namespace AppAutomation
{
    /// <summary>
    /// Blocks the Google updater by stopping its services and processes, renaming its executable and setting its update policies.
    /// </summary>
    internal class GoogleUpdateBlocker
    {
        /// <summary>
        /// Main function to stop google updater services
        /// </summary>
        internal static void StopUpdateServices()
        {
            // Stop gupdate and gupdatem services
            StopService("gupdate", 2000);
            StopService("gupdatem", 2000);
        }

        /// <summary>
        /// Function to stop google updater service.
        /// </summary>
        /// <param name="serviceName">Service name to be stopped.</param>
        /// <param name="timeoutMilliseconds">Timeout after sending stop command to service.</param>
        private static void StopService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                // The constructor does not check the service exists; reading Status throws for a
                // missing service and the catch absorbs it.
                using (ServiceController serviceController = new ServiceController(serviceName))
                {
                    if (serviceController != null)
                    {
                        switch (serviceController.Status)
                        {
                            case ServiceControllerStatus.Running:
                                // Service is running.
                                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                                serviceController.Stop();
                                // WaitForStatus throws if the service has not stopped within the
                                // timeout, which the catch also absorbs.
                                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch
            {
                // gupdate and gupdatem services are not installed on the machine.
            }
        }

        /// <summary>
        /// Function to kill google updater process.
        /// </summary>
        /// <param name="processName">Process name to be killed.</param>
        private static void KillProcess(string processName)
        {
            try
            {
                // Kills every running process with this name; a failure while killing one is
                // ignored so the rest of the list is still handled.
                Process[] processes = Process.GetProcessesByName(processName);
                if (processes != null)
                {
                    foreach (Process process in processes)
                    {
                        try
                        {
                            switch (process.HasExited)
                            {
                                case false:
                                    process.Kill();
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Check if GoogleUpdate_Blocked.exe exists on the machine.
        /// </summary>
        /// <returns>True if GoogleUpdate_Blocked.exe exists on the machine, otherwise false.</returns>
        internal static bool BlockerExists()
        {
            try
            {
                // Either renamed updater, 64-bit or x86 folder, counts as blocked.
                if (File.Exists(BlockedUpdaterPath) || File.Exists(BlockedUpdaterPathX86))
                {
                    return true;
                }
            }
            catch
            {
                // Do nothing
            }
            return false;
        }

        /// <summary>
        /// To block or unblock the Google updater executables
        /// </summary>
        internal static void ToggleUpdaterFiles(bool block)
        {
            try
            {
                // Close all the update processes
                KillProcess("GoogleUpdate");
                // Blocking renames GoogleUpdate.exe to GoogleUpdate_Blocked.exe in both Program
                // Files folders; unblocking reverses it. Each move is attempted independently, so
                // one missing folder does not stop the other.
                if (block)
                {
                    MoveFile(UpdaterPath, BlockedUpdaterPath);
                    MoveFile(UpdaterPathX86, BlockedUpdaterPathX86);
                }
                else
                {
                    MoveFile(BlockedUpdaterPath, UpdaterPath);
                    MoveFile(BlockedUpdaterPathX86, UpdaterPathX86);
                }
            }
            catch (Exception)
            {
                //Do nothing.
            }
        }

        private static string UpdaterPath = @"C:\Program Files\Google\Update\GoogleUpdate.exe";
        private static string UpdaterPathX86 = @"C:\Program Files (x86)\Google\Update\GoogleUpdate.exe";
        private static string BlockedUpdaterPath = @"C:\Program Files\Google\Update\GoogleUpdate_Blocked.exe";
        private static string BlockedUpdaterPathX86 = @"C:\Program Files (x86)\Google\Update\GoogleUpdate_Blocked.exe";

        /// <summary>
        /// Function to rename Google's updater exe (if exist).
        /// </summary>
        /// <param name="source">Source file name.</param>
        /// <param name="destination">Destination file name.</param>
        internal static void MoveFile(string source, string destination)
        {
            try
            {
                // A missing source file is skipped silently.
                if (File.Exists(source))
                {
                    // File.Move throws if the destination already exists, leaving the source in
                    // place.
                    File.Move(source, destination);

                    if (Directory.Exists(destination))
                    {
                        Directory.Delete(source);
                    }
                }
            }
            catch
            {
                // File move failed, move on to next file.
            }
        }

        private static string PolicyKeyPath = @"SOFTWARE\Policies\Google\Update\";

        /// <summary>
        /// Check if Google updater machine registry is set or not.
        /// </summary>
        /// <returns>Return true if registry is set otherwise false.</returns>
        internal static bool IsUpdatesDisabled()
        {
            // Counts as disabled only when all three policy values exist and read as 0, 1 and 0;
            // any missing or different value gives false.
            try
            {
                RegistryKey regGoogleUpdaterParentKey = null;
                // Check for AutoUpdateCheckPeriodMinutes = 0, DisableAutoUpdateChecksCheckboxValue = 1, UpdateDefault = 0 and return true.
                try
                {
                    // Opened for writing, so without administrator rights this throws and the
                    // method reports false even if the policy is set.
                    regGoogleUpdaterParentKey = Registry.LocalMachine.OpenSubKey(PolicyKeyPath, true);
                }
                catch
                {
                    //Do nothing.
                }
                if (regGoogleUpdaterParentKey != null)
                {
                    object checkPeriodMinutes = regGoogleUpdaterParentKey.GetValue("AutoUpdateCheckPeriodMinutes");
                    object disableAutoUpdateChecks = regGoogleUpdaterParentKey.GetValue("DisableAutoUpdateChecksCheckboxValue");
                    object updateDefault = regGoogleUpdaterParentKey.GetValue("UpdateDefault");
                    regGoogleUpdaterParentKey.Close();
                    if (checkPeriodMinutes != null && disableAutoUpdateChecks != null && updateDefault != null)
                    {
                        if (Convert.ToDecimal(checkPeriodMinutes) == 0 && Convert.ToDecimal(disableAutoUpdateChecks) == 1 && Convert.ToDecimal(updateDefault) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // Do nothing
            }
            return false;
        }

        /// <summary>
        /// Set Google updater machine registry.
        /// </summary>
        /// <returns>Return true if registry is set successfully otherwise false.</returns>
        internal static bool DisableAutoUpdates()
        {
            try
            {
                try
                {
                    //Delete the keys.
                    Registry.LocalMachine.DeleteSubKeyTree(PolicyKeyPath);
                }
                catch
                {
                    //Do nothing.
                }
                // Set/add AutoUpdateCheckPeriodMinutes = 0, DisableAutoUpdateChecksCheckboxValue = 1, UpdateDefault = 0 and return true.
                RegistryKey regGoogleUpdaterParentKey = Registry.LocalMachine.OpenSubKey(PolicyKeyPath, true);
                if (regGoogleUpdaterParentKey == null)
                {
                    RegistryKey createdKey = Registry.LocalMachine.CreateSubKey(PolicyKeyPath);
                    createdKey?.Close();
                }
                // Reopened for writing, because the key returned by CreateSubKey is closed.
                regGoogleUpdaterParentKey = Registry.LocalMachine.OpenSubKey(PolicyKeyPath, true);
                if (regGoogleUpdaterParentKey != null)
                {
                    // The DWord values are 0 for the check period, 1 for the checkbox value and 0
                    // for UpdateDefault, matching what IsUpdatesDisabled expects.
                    regGoogleUpdaterParentKey.SetValue("AutoUpdateCheckPeriodMinutes", Convert.ToDecimal(0), RegistryValueKind.DWord);
                    regGoogleUpdaterParentKey.SetValue("DisableAutoUpdateChecksCheckboxValue", Convert.ToDecimal(1), RegistryValueKind.DWord);
                    regGoogleUpdaterParentKey.SetValue("UpdateDefault", Convert.ToDecimal(0), RegistryValueKind.DWord);
                    regGoogleUpdaterParentKey.Close();
                    return true;
                }
            }
            catch
            {
                // Do nothing
            }
            // Returns false when the key cannot be opened or any write fails, e.g. without write
            // access to HKEY_LOCAL_MACHINE.
            return false;
        }

        /// <summary>
        /// To remove Google updater machine registry.
        /// </summary>
        internal static void RemovePolicyKey()
        {
            try
            {
                //Delete the keys.
                Registry.LocalMachine.DeleteSubKeyTree(PolicyKeyPath);
            }
            catch
            {
                //Do nothing.
            }
        }
    }
}
