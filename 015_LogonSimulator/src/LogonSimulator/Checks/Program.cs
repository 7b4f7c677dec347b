using Common.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace LogonSimulator.Checks
{
    /// <summary>
    /// Runs each check in order, prints a colored result, and records any failure through
    /// showFailedMsg. Then it blocks Chrome updates and writes the overall result to a file.
    /// </summary>
    class Program
    {
        /// <summary>
        /// These are set from the arguments before any check runs. The show* helpers read verbose
        /// and compType.
        /// </summary>
        static bool verbose = false;
        static string compType = string.Empty;
        static string model = string.Empty;
        /// <summary>
        /// Only showFailedMsg sets this, and it decides the text written to PreCheckSummary.txt.
        /// </summary>
        static bool isAnyCheckFailed = false;
        static bool isProxyEnabled = false;

        static void Main(string[] args)
        {
            // Any exception that escapes ends the process with exit code 0, so callers cannot tell
            // a crash from success by the exit code.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
            try
            {
                clearCmd();
                // A single argument cannot form a key/value pair, so one or zero arguments print
                // the usage. A null args array would skip this and reach the parser.
                if (args != null && args.Length <= 1)
                {
                    PrintUsage();
                    return;
                }

                startMsg();

                ArgumentsUtil utilArgs = new ArgumentsUtil(args);

                verbose = utilArgs.Verbose;
                // Model and CompType default to "none", never null, so ToLower is safe.
                // Comparisons below use lowercase.
                compType = utilArgs.ComponentType.ToLower();
                model = utilArgs.Model.ToLower();
                isProxyEnabled = utilArgs.isProxyEnabled;

                Console.Write("\n");
                Console.WriteLine("Login User: " + ChecksHelper.GetUserWithDomain());
                Console.Write("\n");
                Console.WriteLine("Session ID: " + ChecksHelper.GetSessionId());
                Console.Write("\n");

                Console.Write("Local Administrator Privileges for the Login User: ");
                if (ChecksHelper.isUserAdmin())
                {
                    showSuccessMsg("Enabled");
                }
                else
                {
                    showFailedMsg("Not Enabled", "Action: Please provide local administrator privileges to the login user.");
                }

                Console.Write("Registry Access Permission for the Current User: ");
                string registryAccess = ChecksHelper.CheckRegistryAccess();
                // An empty status means the registry is writable.
                if (registryAccess.Equals(string.Empty))
                {
                    showSuccessMsg("Allowed");
                }
                else
                {
                    if (registryAccess.StartsWith("NoPermission"))
                    {
                        showFailedMsg("Denied", "Action: Please provide read and write permission to access the registry.");
                    }
                    else
                    {
                        // Any other non-empty status is "InValid~<path>", so index 1 is the key
                        // path.
                        showFailedMsg("Denied", "Please check the registry key " + registryAccess.Split('~')[1] + " in the registry.");
                    }                    
                    // A registry failure ends the run early. The remaining checks and the updater
                    // changes are skipped; the summary says "Failure", so an earlier one is not
                    // read as this run's result.
                    WriteFinalStatusInFile("Failure");
                    return;
                }

                Console.Write("Operating System Language: ");
                if (ChecksHelper.GetSystemLocale().ToLower().StartsWith("en-"))
                {
                    showSuccessMsg("Supported");
                }
                else
                {
                    showFailedMsg("Not Supported", "Please provide English version of Windows operating system.");
                }

                Console.Write(".NET Framework: ");
                List<string> versions = ChecksHelper.GetDotNetVersions();
                bool isV35Avail = false;
                bool isV4Avail = false;
                foreach (string version in versions)
                {
                    if (!string.IsNullOrEmpty(version))
                    {
                        int majorVer = 0;
                        try
                        {
                            // A version that does not start with a number leaves majorVer at 0,
                            // and only the prefix tests below decide.
                            majorVer = Convert.ToInt32(version.Split('.')[0]);
                        }   
                        catch { }
                        if (version.StartsWith("3.5"))
                        {
                            isV35Avail = true;
                        }
                        // Either a "4." prefix or a major part of 4 or more counts as .NET 4. For
                        // example, "4.8.04084" passes both tests.
                        if (version.StartsWith("4.") || majorVer >= 4)
                        {
                            isV4Avail = true;
                        }
                    }
                }

                if (isV35Avail && isV4Avail)
                {
                    showSuccessMsg("Installed");
                }
                else
                {
                    // When both are missing, only the 3.5 message is shown.
                    if (!isV35Avail)
                    {
                        showFailedMsg("Not Installed", "Action: Please install .NET Framework 3.5.");
                    }
                    else if (!isV4Avail)
                    {
                        showFailedMsg("Not Installed", "Action: Please install .NET Framework 4.0 or above.");
                    }
                }

                Console.Write("Chrome Browser: ");
                if (ChecksHelper.isChromeBrowserInstalled())
                {
                    // Version 0 means the version could not be read, so an installed but
                    // unreadable Chrome reports as too old.
                    if (ChecksHelper.GetChromeVersion() >= 83)
                    {
                        showSuccessMsg("Installed");
                    }
                    else
                    {
                        showFailedMsg("Not Installed", "Action: Please upgrade the Chrome Browser to the latest version (v83 or above).");
                    }
                }
                else
                {
                    showFailedMsg("Not Installed", "Action: Please install the latest Chrome Browser.");
                }

                // The portal probe runs only for the free model without a proxy. The other models
                // skip it.
                if (model.Equals("free") && !isProxyEnabled)
                {
                    Console.Write("Contoso Logon Simulator Agent communication with Contoso SaaS Portal: ");
                    string saasURL = "http://logonsimulator.example";
                    int responseCode = 0;
                    if (ChecksHelper.CheckURLStatus(saasURL, out responseCode))
                    {
                        showSuccessMsg("Successful");
                    }
                    else if (responseCode != 0)
                    {
                        showFailedMsg("Failed - Response Code: " + responseCode, "Action: Please ensure that the Contoso SaaS Portal (" + saasURL + ") is reachable from the logon simulation endpoint. Make ensure there is no proxy configured between the simulation endpoint and SaaS portal.");
                    }
                    else
                    {
                        showFailedMsg("Failed", "Action: Please ensure that the Contoso SaaS Portal (" + saasURL + ") is reachable from the logon simulation endpoint. Make ensure there is no proxy configured between the simulation endpoint and SaaS portal.");
                    }
                }
                // Stop Update Services - GUPDATE
                // Stop Update Services - GUPDATEM
                // Find - "C:\Program Files\Google\Update\GoogleUpdate.exe"
                // Rename - GoogleUpdate.exe to GoogleUpdate_Blocked.exe
                // Delete - HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Google\Update\

                ChromeUpgradeHelper.StopChromeUpdateService();
                // These run whether or not any check failed. They change the machine even when the
                // summary says "Failure".
                ChromeUpgradeHelper.RenameUpdateExe(true);
                ChromeUpgradeHelper.DisablePolicyRegistry();

                if (isAnyCheckFailed)
                {
                    showFailedNote();
                    WriteFinalStatusInFile("Failure");
                }
                else
                {
                    showSuccessNote();
                    WriteFinalStatusInFile("Success");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Main Exception: " + ex);
            }
        }
        private static void startMsg()
        {
            Console.Write("---------------------------------------------------------------\nContoso Enterprise Logon Simulator – Prerequisites Check for Chrome\n---------------------------------------------------------------\n");
        }

        private static void clearCmd()
        {
            try
            {
                Console.Clear();
            }
            catch { }
        }

        /// <summary>
        /// The message line appears only in verbose mode.
        /// </summary>
        private static void showSuccessMsg(string status, string msg = null)
        {
            try
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine(status);
                Console.ResetColor();
                if (verbose && !string.IsNullOrEmpty(msg))
                {
                    Console.WriteLine(msg);
                }
                Console.Write("\n");
            }
            catch { }
        }

        private static void showWarningMsg(string status, string msg = null)
        {
            try
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(status);
                Console.ResetColor();
                if (verbose && !string.IsNullOrEmpty(msg))
                {
                    Console.WriteLine(msg);
                }
                Console.Write("\n");
            }
            catch { }
        }

        private static void showFailedMsg(string status, string msg = null)
        {
            try
            {
                // Sets the overall failure flag as a side effect, so every failing check must
                // report through this method.
                isAnyCheckFailed = true;
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(status);
                // Unlike the success and warning helpers, the detail text here stays red because
                // the color is reset after it.
                if (verbose && !string.IsNullOrEmpty(msg))
                {
                    Console.WriteLine(msg);
                }
                Console.ResetColor();
                Console.Write("\n");
            }
            catch { }
        }

        private static void showSuccessNote()
        {
            try
            {
                Console.Write("STATUS: All the prerequisites are met.");
                Console.WriteLine("\n");
                Console.WriteLine("Note:");
                Console.WriteLine("-----");
                Console.WriteLine("* If the logon simulation endpoint is a VM, make sure that you run the RDPSessionInteractiveTask.exe on the system from which you launched the RDP session to the VM.");
                // ComponentType comes in lowercase, so the constant is lowered before the
                // comparison.
                if (compType.Equals("Hrzn_Logon_Emulation".ToLower()))
                {
                    Console.WriteLine("* Please ensure that VMware Horizon HTML Access is installed on the VMware Horizon Connection Server.");
                }
            }
            catch { }
        }

        private static void showFailedNote()
        {
            try
            {
                Console.Write("ACTION: Please ensure that all the prerequisites are met.");
                Console.Write("\n");
            }
            catch { }
        }

        private static void WriteFinalStatusInFile(string statusMsg)
        {
            try
            {
                // The summary file goes next to the executable, not the working directory.
                // CodeBase is a URI, so LocalPath turns it back into a file path.
                string filePath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "PreCheckSummary.txt");
                try
                {
                    if (File.Exists(filePath))
                    {
                        // The file is deleted first, though WriteAllText would overwrite it
                        // anyway. A failed delete does not stop the write attempt.
                        File.Delete(filePath);
                    }
                }
                catch { }
                File.WriteAllText(filePath, statusMsg);
            }
            catch
            { }
        }
        private static void PrintUsage()
        {
            Console.WriteLine("Usage: LogonSimulatorChecks -Model free -CompType <ComponentType> -Verbose Yes/No");
            Console.WriteLine("");
            Console.WriteLine("Options:");
            Console.WriteLine("");

            Console.WriteLine(" -Model free                 To check the pre-requisites of free or express logon simulator.");
            Console.WriteLine(" -CompType <ComponentType>   To check the pre-requisites for specified component type<Component type internal name>.");
            Console.WriteLine(" -Verbose Yes/No             To enable or disable the verbose information.");
            Console.WriteLine(" -ProxyEnabled Yes/No        Optional, To enable or disable the proxy settings.");
        }

        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
