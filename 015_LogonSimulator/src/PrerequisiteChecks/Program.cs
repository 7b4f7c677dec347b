/*
 * Runs a series of console checks on a logon simulation endpoint and records an overall "Success"
 * or "Failure" verdict. Main parses the options with ArgumentsUtil into static fields, prints a
 * header, then runs each check in turn. Each check writes its label and then calls
 * WriteSuccessStatus or WriteFailedStatus. WriteFailedStatus also sets the shared _isFailure flag,
 * and that flag decides the closing message and the text written to PreCheckSummary.txt beside the
 * executable. A registry-access failure ends the run before the remaining checks.
 */
using Common.Utilities;
using LogonSimulator.Checks;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace PrerequisiteChecks
{
    class PrerequisiteChecker
    {              
        /// <summary>
        /// These fields are set once in Main from the parsed arguments. The writer and summary
        /// methods read them, so Main must fill them before any status is printed.
        /// </summary>
        static bool _verbose = false;
        static string _componentType = string.Empty;
        static string _model = string.Empty;
        /// <summary>
        /// Only WriteFailedStatus sets this flag, and nothing clears it, so a single failed check
        /// makes the whole run a failure.
        /// </summary>
        static bool _isFailure = false;
        static bool _isProxyEnabled = false;

        static void Main(string[] args)
        {
             // The handler is registered before anything else runs. An exception that escapes the
             // try/catch below then ends the process with exit code 0 and prints no message.
             AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);           

            try
            {
                //Clear the console screen
                ClearConsoleScreen();               

                if (args != null)
                {                 
                    // A single argument counts as too few, since every option takes a flag and a
                    // value. A null array skips this test and goes on to ArgumentsUtil.
                    if (args.Length <= 1)
                    {
                        ShowUsage();
                        return;
                    }
                }              

                var commandLine = new ArgumentsUtil(args);

                _verbose = commandLine.Verbose;
                // Lowercasing here lets later comparisons, such as with "free" or the component
                // type name, match whatever case the user typed.
                _componentType = commandLine.ComponentType.ToLower();
                _model = commandLine.Model.ToLower();               
                // The proxy flag is read in one place: a true value skips the portal connectivity
                // check.
                _isProxyEnabled = commandLine.isProxyEnabled;                
         
                ShowHeader();
                Console.Write("\n");
                Console.WriteLine("Login User: " + ChecksHelper.GetUserWithDomain());
                Console.Write("\n");
                Console.WriteLine("Session ID: " + ChecksHelper.GetSessionId());
                Console.Write("\n");
                // Each check writes its label with Write rather than WriteLine, so the coloured
                // status from the writer appears on the same line.
                Console.Write("Local Administrator Privileges for the Login User: ");
                if(ChecksHelper.isUserAdmin())
                    WriteSuccessStatus("Enabled");
                else
                    WriteFailedStatus("Not Enabled", "Action: Please provide local administrator privileges to the login user.");

                Console.Write("Registry Access Permission for the Current User: ");
                string registryAccessPermissions = ChecksHelper.CheckRegistryAccess();
                // Empty string means success; any other text is a failure code from ChecksHelper.
                if (registryAccessPermissions.Equals(string.Empty))
                    WriteSuccessStatus("Allowed");
                else
                {
                    if (registryAccessPermissions.StartsWith("NoPermission"))
                        WriteFailedStatus("Denied", "Action: Please provide read and write permission to access the registry.");
                    else
                        WriteFailedStatus("Denied", "Please check the registry key " + registryAccessPermissions.Split(new char[] { '~' })[1] + " in the registry.");

                                    
                    // Once registry access is denied, no further checks run and the summary says
                    // "Failure", so an earlier PreCheckSummary.txt is not read as this run's result.
                    SaveResultSummary("Failure");
                    return;
                }

                Console.Write("Operating System Language: ");
                // Any culture name starting with "en-" passes; for example "en-GB" is supported
                // and "de-DE" is not.
                if (ChecksHelper.GetSystemLocale().ToLower().StartsWith("en-"))
                    WriteSuccessStatus("Supported");
                else
                    WriteFailedStatus("Not Supported", "Please provide English version of Windows operating system.");

                Console.Write(".NET Framework: ");
                var dotNETFrameworks = ChecksHelper.GetDotNetVersions();
                bool is_NETFramework_Supported = false;
                foreach (string item in dotNETFrameworks)
                {                   
                    if (!string.IsNullOrEmpty(item))
                    {
                        int majorPart = 0;
                        try
                        {
                            // If a part is missing or not numeric, the exception is swallowed and
                            // the value stays 0. For example, "4" has no second part, so indexing
                            // [1] throws and the minor part stays 0, and the version is not
                            // supported.
                            majorPart = Convert.ToInt32(item.Split(new char[] { '.' })[0]);
                        }
                        catch { }
                        int minorPart = 0;
                        try
                        {
                            minorPart = Convert.ToInt32(item.Split(new char[] { '.' })[1]);
                        }
                        catch { }
                        // The version string is split on '.'; a part that does not parse stays 0.
                        // "4.5" gives major 4, minor 5 and passes, while "4.0" fails. Because the
                        // minor part is tested whatever the major is, "5.0" also fails.
                        if (item.StartsWith("4.") || majorPart >= 4)
                        {
                            if (minorPart >= 5)
                            {
                                is_NETFramework_Supported = true;
                                // The loop stops at the first version that qualifies; the
                                // remaining entries don't affect the result.
                                break;
                            }
                        }
                    }
                }
                if (is_NETFramework_Supported)
                    WriteSuccessStatus("Installed");
                else
                    WriteFailedStatus("Not Installed", "Action: Please install .NET Framework 4.5 or above.");

                Console.Write("Chrome Browser: ");                
                if (ChecksHelper.isChromeBrowserInstalled())
                {
                    // An installed browser older than 116 is still reported as "Not Installed",
                    // but with an upgrade action instead of an install action.
                    if (ChecksHelper.GetChromeVersion() >= 116)
                    {
                        WriteSuccessStatus("Installed");
                    }
                    else
                        WriteFailedStatus("Not Installed", "Action: Please upgrade the Chrome Browser to the latest version (v116 or above).");
                }
                else
                    WriteFailedStatus("Not Installed", "Action: Please install the latest Chrome Browser.");

                // The connectivity check runs only for the "free" model without a proxy, and only
                // after the .NET check has passed.
                if (_model.Equals("free") && !_isProxyEnabled)
                {
                    if (is_NETFramework_Supported)
                    {
                        Console.Write("Contoso Logon Simulator Agent communication with Contoso SaaS Portal: ");
                        var url = "https://logonsimulator.contoso.example";
                        int httpStatusCode = 0;
                        // When the request fails, a status code of 0 is treated as having no code
                        // to report, so the failure line leaves the response code out.
                        if (ChecksHelper.CheckURLStatus(url, out httpStatusCode))
                            WriteSuccessStatus("Successful");
                        else
                        {
                            if (httpStatusCode != 0)
                                WriteFailedStatus("Failed - Response Code: " + httpStatusCode, "Action: Please ensure that the Contoso SaaS Portal (" + url + ") is reachable from the logon simulation endpoint. Make ensure there is no proxy configured between the simulation endpoint and SaaS portal.");
                            else
                                WriteFailedStatus("Failed", "Action: Please ensure that the Contoso SaaS Portal (" + url + ") is reachable from the logon simulation endpoint. Make ensure there is no proxy configured between the simulation endpoint and SaaS portal.");
                        }
                    }
                }

                // The current layout is saved before the English layout is applied.
                ReportLogger.SaveKeyboardLayout();
                ReportLogger.SetEnglishKeyboardLayout(true);                

                bool result = ReportLogger.IsKeyboardLayoutSupported();

                // The flag gathered from every earlier check chooses both the closing text and the
                // summary word written to the file.
                if (_isFailure)
                {
                    CheckFailureAction();
                    SaveResultSummary("Failure");                   
                }
                else
                {
                    CheckSuccessAction();
                    SaveResultSummary("Success");
                }

                return;
            }
            catch (Exception ex)
            {
                // The full exception, including its stack trace, goes to the console. No summary
                // is written on this path.
                Console.WriteLine("Main Exception: "+ex);
            }           
        }
             

        private static void ShowHeader()
        {
            // The "free" model is labelled "Express"; any other model, including an empty one, is
            // labelled "Enterprise".
            var type = "Enterprise"; 
            if(_model.Equals("free"))
                type = "Express";

            Console.Write("---------------------------------------------------------------\nContoso "+ type + " Logon Simulator – Prerequisites Check for Chrome\n---------------------------------------------------------------\n");
        }       

        private static void ClearConsoleScreen()
        {
            try
            {
                Console.Clear();
            }
            catch
            {

            }
        }

        #region Writers

        /// <summary>
        /// The extra content line is printed only in verbose mode and only when it is non-empty. A
        /// trailing blank line separates this check from the next.
        /// </summary>
        private static void WriteSuccessStatus(string status, string content = null)
        {
            try{
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine(status);
                Console.ResetColor();
                if (_verbose)
                {
                    if (!string.IsNullOrEmpty(content))
                        Console.WriteLine(content);
                }
                Console.Write("\n");
            }
            catch{

            }
        }

        /// <summary>
        /// Works like WriteSuccessStatus but prints the status in yellow, and it does not change
        /// the failure flag.
        /// </summary>
        private static void WriteWarningStatus(string status, string content = null)
        {
            try
            {
               
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(status);
                Console.ResetColor();
                if (_verbose)
                {
                    if (!string.IsNullOrEmpty(content))
                        Console.WriteLine(content);
                }
                Console.Write("\n");
            }
            catch{

            }
        }

        /// <summary>
        /// The flag is set before any console output, so the failure is still recorded if writing
        /// to the console throws. ResetColor is called after the verbose content, so the action
        /// text is also printed in red.
        /// </summary>
        private static void WriteFailedStatus(string status, string content = null)
        {
            try
            {
                _isFailure = true;
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(status);
                if (_verbose)
                {
                    if (!string.IsNullOrEmpty(content))
                        Console.WriteLine(content);
                }
                Console.ResetColor();
                Console.Write("\n");
            }
            catch{

            }
        }

        private static void CheckSuccessAction()
        {
            try
            {
                Console.Write("STATUS: All the prerequisites are met.");
                Console.WriteLine("\n");
                Console.WriteLine("Note:");
                Console.WriteLine("-----");
                Console.WriteLine("* If the logon simulation endpoint is a VM, make sure that you run the RDPSessionInteractiveTask.exe on the system from which you launched the RDP session to the VM.");
                // The constant is lowercased to match _componentType, which Main lowercased.
                if (_componentType.Equals("Hrzn_Logon_Emulation".ToLower()))
                    Console.WriteLine("* Please ensure that VMware Horizon HTML Access is installed on the VMware Horizon Connection Server.");
                // This note depends on SystemProbe's GPO check and is shown only when every
                // prerequisite passed.
                if (SystemProbe.IsGPOOverridenForChrome())
                    Console.WriteLine("* The GPO settings applied on Google Chrome browser may impact the Contoso Logon Simulation.");
            }
            catch{

            }
        }

        private static void CheckFailureAction()
        {
            try
            {
                Console.Write("ACTION: Please ensure that all the prerequisites are met.");
                Console.Write("\n");
            }
            catch{

            }
        }

        private static void SaveResultSummary(string resultSummary)
        {
            try
            {
                // CodeBase is a file URI, and Uri.LocalPath turns it into a filesystem path. This
                // places the summary beside the running assembly rather than in the working
                // directory.
                string preCheckSummaryFile = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "PreCheckSummary.txt");

                try
                {
                    // A failed delete is ignored because WriteAllText overwrites an existing file
                    // anyway. Only a failure of the write itself is reported.
                    if (File.Exists(preCheckSummaryFile))                  
                        File.Delete(preCheckSummaryFile);
                }
                catch { }

                File.WriteAllText(preCheckSummaryFile, resultSummary);
            }
            catch (Exception ex)
            {
                // Only the exception message is printed, and the program continues to its normal
                // end.
                Console.WriteLine("Unable to save the result summary: " + ex.Message);
            }
        }

        #endregion

        #region Usage

        private static void ShowUsage()
        {
            // The usage text prints when fewer than two arguments are given, and Main then returns
            // without running any check.
            Console.WriteLine("Usage: LogonSimulatorChecks -Model free -CompType <ComponentType> -Verbose Yes/No");
            Console.WriteLine("");
            Console.WriteLine("Options:");
            Console.WriteLine("");
            Console.WriteLine(" -Model free                 To check the pre-requisites of free or express logon simulator.");
            Console.WriteLine(" -CompType <ComponentType>   To check the pre-requisites for specified component type<Component type internal name>.");            
            Console.WriteLine(" -Verbose Yes/No             To enable or disable the verbose information.");
            Console.WriteLine(" -ProxyEnabled Yes/No        Optional, To enable or disable the proxy settings.");
        }

        #endregion

        #region Events

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The process ends with exit code 0, the same code as a normal run, and prints no
            // details of the exception.
            Environment.Exit(0);
        }

        #endregion
    }
}
