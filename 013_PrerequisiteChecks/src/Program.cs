/*
 * Runs a fixed series of workstation prerequisite checks for the site URL given on the command
 * line, printing each as a label followed by a colored verdict. Main reads options through
 * CheckOptions, stores the verbose flag in a static field, then calls ChecksHelper and
 * PrerequisiteProbe methods in turn; several of them report success as an empty string and failure
 * as text, sometimes with a registry path after a '~'. ShowPassed, ShowWarning and ShowFailed
 * print verdicts, and only ShowFailed sets the shared hasFailures flag that picks the closing
 * STATUS or ACTION line.
 */
using System;
using LogonSimulator.Checks;

namespace PrerequisiteChecks
{
    class Program
	{
		/// <summary>
		/// Read by every Show* method, so it must be set before the first verdict is printed.
		/// </summary>
		private static bool verbose;
		/// <summary>
		/// Set only by ShowFailed; warnings leave it false.
		/// </summary>
		private static bool hasFailures;
		static void Main(string[] args)
		{
            // Exceptions that escape Main's own catch end the process with exit code 0 instead of
            // the default crash report.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
			try
			{
                ClearConsole();                
                if (args != null)
                {
                    // Fewer than two arguments cannot hold a name and its value, so usage is
                    // printed and no check runs; "-SiteURL" alone stops here.
                    if (args.Length <= 1)
                    {
                        ShowUsage();
                        return;
                    }
                }                
                PrintHeader();                
                var options = new CheckOptions(args);
                verbose = options.Verbose;
                // Null when -SiteURL was not given, e.g. with only "-Verbose No"; the checks still
                // run and the URL line prints empty.
                var siteUrl = options.SiteUrl;

                Console.Write("\n");
                Console.WriteLine("Login User: " + ChecksHelper.GetUserWithDomain());
                Console.Write("\n");
                Console.WriteLine("Session ID: " + ChecksHelper.GetSessionId());
                Console.Write("\n");
                Console.WriteLine("SiteURL: " + siteUrl);
                Console.Write("\n");
                Console.Write("Local Administrator Privileges for the Login User: ");
                if (ChecksHelper.isUserAdmin())
                    ShowPassed("Enabled");
                else
                    ShowFailed("Not Enabled", "Action: Please provide local administrator privileges to the login user.");

                Console.Write("Registry Access Permission for the Current User: ");
                
                string registryAccess = ChecksHelper.CheckRegistryAccess();
                // An empty result means access works; a result starting with NoPermission means
                // access was refused, and any other result names a key in the part after the first
                // '~'.
                if (registryAccess.Equals(string.Empty))
                    ShowPassed("Allowed");
                else
                {
                    if (registryAccess.StartsWith("NoPermission"))
                        ShowFailed("Denied", "Action: Please provide read and write permission to access the registry.");
                    else
                        ShowFailed("Denied", "Please check the registry key " + registryAccess.Split('~')[1] + " in the registry.");
                    // Registry access is the only failure that stops the run, skipping every later
                    // check and the closing summary line.
                    return;
                }

                Console.Write("User Access Control (UAC): ");
                string uacStatus = ChecksHelper.CheckUAC();
                
                // The comparison ignores case; any result other than OFF is a failure whose
                // registry path is read from after the '~'.
                if (uacStatus.ToUpper().Equals("OFF"))
                    ShowPassed("Not Enabled");
                else
                    ShowFailed("Enabled", "Action: Please disable UAC. Change the value to 0 for the key EnableLUA at the registry key " + uacStatus.Split('~')[1] +" and restart your computer.");

                Console.Write("Internet Explorer: ");
                if (PrerequisiteProbe.IsInternetExplorerInstalled())
                {
                    // Installed but older than version 11 still counts as a failure.
                    if (PrerequisiteProbe.GetInternetExplorerVersion() >= 11)
                        ShowPassed("Installed");
                    else
                        ShowFailed("Not Installed", "Action: Please upgrade the Internet Explorer to the latest version (v11 or above).");
                }
                else
                    ShowFailed("Not Installed", "Action: Please install the latest Internet Explorer.");

                Console.Write("Site URL in Trusted Sites Zone: ");
                // The raw option is first passed through ParseSiteUrl; a non-empty result is
                // itself the action text shown in verbose mode.
                string trustedSiteResult = PrerequisiteProbe.CheckTrustedSite(PrerequisiteProbe.ParseSiteUrl(siteUrl));
                if (string.IsNullOrEmpty(trustedSiteResult))
                    ShowPassed("Added");
                else
                    ShowFailed("Not Added", "Action: " + trustedSiteResult);

                Console.Write("Auto Complete Setting: ");
                string autoCompleteResult = PrerequisiteProbe.CheckAutoComplete();
                if (string.IsNullOrEmpty(autoCompleteResult))
                    ShowPassed("Not Enabled");
                else
                    ShowFailed("Enabled", "Action: " + autoCompleteResult);

                Console.Write("Security and Scripting Settings: ");
                string securityResult = PrerequisiteProbe.CheckSecuritySettings();
                if (string.IsNullOrEmpty(securityResult))
                    ShowPassed("Not Enabled");
                else
                    ShowFailed("Enabled", "Action: " + securityResult);

                Console.Write("Citrix Receiver: ");
                if (PrerequisiteProbe.IsCitrixReceiverInstalled())
                {
                    // The receiver passes only at major version 12 or higher.
                    if (PrerequisiteProbe.GetCitrixReceiverVersion() >= 12)
                        ShowPassed("Installed");
                    else
                        ShowFailed("Not Installed", "Action: Please upgrade the Citrix Receiver to the latest version (v12.x or above).");
                }
                else
                {
                    // When the receiver is missing, finding the online plugin changes only the
                    // status text; both branches count as failures.
                    if (PrerequisiteProbe.IsCitrixOnlinePluginInstalled())
                        ShowFailed("Installed - Citrix Online Plugin Found", "Action: Please uninstall this Citrix Receiver and install the latest Citrix Receiver from Citrix.com website. Don't install the Citrix Receiver Application from Windows Store.");
                    else
                        ShowFailed("Not Installed", "Action: Please install the latest Citrix Receiver from Citrix.com website. Don't install the Citrix Receiver Application from Windows Store.");
                }

                Console.Write("ICA Client Registry Settings: ");
                // The three registry checks are chained: each runs only when the one before
                // returned empty, so only the first problem is reported. A later result starting
                // with "Value Invalid" means the value exists but is wrong; any other non-empty
                // result means it is missing, and in both cases the key path follows the '~'.
                string icaResult = PrerequisiteProbe.CheckCcmKey();
                if (string.IsNullOrEmpty(icaResult))
                {
                    icaResult = PrerequisiteProbe.CheckAllowLiveMonitoring();
                    if (string.IsNullOrEmpty(icaResult))
                    {
                        icaResult = PrerequisiteProbe.CheckAllowSimulationApi();
                        if (string.IsNullOrEmpty(icaResult))
                            ShowPassed("Enabled");
                        else
                        {
                            if (icaResult.StartsWith("Value Invalid"))
                                ShowFailed("Not Enabled", "Action: Please change the value to 1 for the key AllowSimulationAPI at the registry key " + icaResult.Split('~')[1]);
                            else
                                ShowFailed("Not Enabled", "Action: Please add the key AllowSimulationAPI with REG_DWORD (1) at the registry key " + icaResult.Split('~')[1]);
                        }
                    }
                    else
                    {
                        if (icaResult.StartsWith("Value Invalid"))
                            ShowFailed("Not Enabled", "Action: Please change the value to 1 for the key AllowLiveMonitoring at the registry key " + icaResult.Split('~')[1]);
                        else
                            ShowFailed("Not Enabled", "Action: Please add the key AllowLiveMonitoring with REG_DWORD (1) at the registry key " + icaResult.Split('~')[1]);
                    }
                }
                else
                    ShowFailed("Not Enabled", "Action: Please add the subkey CCM at the registry key " + icaResult.Replace("CCM", string.Empty));
                
                Console.Write("Citrix Receiver Processes: ");
                // Running processes only raise a warning, which does not set hasFailures, so the
                // run can still end with all prerequisites met.
                if (PrerequisiteProbe.AreCitrixProcessesRunning())
                    ShowWarning("Running", "Action: Citrix Receiver processes were detected. Please kill all these processes.");
                else
                    ShowPassed("Not Running");

                if (hasFailures)
                    ShowActionRequired();
                else
                    ShowAllMet();

            }
            catch (Exception ex)
			{
                // An exception from any check ends the run here, after the verdicts already
                // printed and without the summary line.
                Console.WriteLine("Main Exception: " + ex);                
			}

        }

        private static void PrintHeader()
		{
            Console.Write("-------------------------------------------------------------------------------------\nFabrikam Logon Simulator for Citrix – Prerequisites Check for Internet Explorer\n-------------------------------------------------------------------------------------\n");
		}

		/// <summary>
		/// Console.Clear throws when output is redirected; the error is ignored so redirected runs
		/// still proceed.
		/// </summary>
		private static void ClearConsole()
		{
			try
			{
				Console.Clear();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Output errors are swallowed so one failed write does not stop the remaining checks.
		/// </summary>
		private static void ShowPassed(string status, string action = null)
		{
			try
			{
				Console.ForegroundColor = ConsoleColor.Green;
				Console.WriteLine(status);
				Console.ResetColor();
				// Action text is printed only in verbose mode; no current call passes one.
				if (verbose)
				{
					if (!string.IsNullOrEmpty(action))
						Console.WriteLine(action);
				}
                Console.Write("\n");
            }
			catch
			{
			}
		}

		private static void ShowWarning(string status, string action = null)
		{
			try
			{
				Console.ForegroundColor = ConsoleColor.Yellow;
				Console.WriteLine(status);
				Console.ResetColor();
				if (verbose)
				{
					if (!string.IsNullOrEmpty(action))
						Console.WriteLine(action);
				}
                Console.Write("\n");
            }
			catch
			{
			}
		}

		private static void ShowFailed(string status, string action = null)
		{
			try
			{
                // Set before any console write, so the failure still counts if writing throws.
                hasFailures = true;
                Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine(status);
				if (verbose)
				{
					if (!string.IsNullOrEmpty(action))
						Console.WriteLine(action);
				}
                // Reset comes after the action line, so in verbose mode the action text is red as
                // well.
                Console.ResetColor();
                Console.Write("\n");
            }
			catch
			{
			}
		}

        private static void ShowAllMet()
        {
            try
            {
                Console.Write("STATUS: All the prerequisites are met.");
                Console.Write("\n");
            }
            catch
            {
            }
        }

        private static void ShowActionRequired()
		{
			try
			{
                Console.Write("ACTION: Please ensure that all the prerequisites are met.");
                Console.Write("\n");
            }
			catch
			{
			}
		}

        private static void ShowUsage()
        {
            // -Verbose can be left out, in which case verbose output is on.
            Console.WriteLine("Usage: LogonSimulatorChecks -SiteURL <Url> -Verbose Yes/No");
            Console.WriteLine("");
            Console.WriteLine("Options:");
            Console.WriteLine("");
            Console.WriteLine(" -SiteURL <Url>          To add site(NetScaler/StoreFront/WebInterface) URL.");
            Console.WriteLine(" -Verbose Yes/No         To enable or disable the verbose information.");
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Exit code 0 makes a crash look like a normal exit to a calling script.
			Environment.Exit(0);
		}
	}
}
