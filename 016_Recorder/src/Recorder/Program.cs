using zenroTia.Common.Utilities;
using System;
using System.Windows.Forms;

namespace Recorder
{
    static class Startup
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {           
            // The handler is attached before the checks so that errors thrown from the
            // prerequisite checks or the form are logged.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Run only opens when every prerequisite passes; otherwise Main returns after the
            // error dialog and the process ends.
            if (IsPreRequestInstalled())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(MainForm.Instance);
            }
        }

        /// <summary>
        /// Validates the pre-requisites of the recorder
        /// </summary>
        private static bool IsPreRequestInstalled()
        {
            string caption = "Web App Simulation Recorder";
            try
            {
                bool isValidFramework = false;
                foreach (var Item in BrowserEnvironment.GetInstalledDotNetFramework())
                {
                    if (!string.IsNullOrEmpty(Item))
                    {
                        // Dot net 4.0 or greater
                        int frameworkMajor = 0;
                        try
                        {
                            // A version string such as "4.8.03761" gives frameworkMajor 4; a non-numeric
                            // first segment leaves frameworkMajor at 0 and relies on the StartsWith check.
                            frameworkMajor = Convert.ToInt32(Item.Split('.')[0]);
                        }
                        catch
                        {
                            // Ignore any conversion error
                        }
                        // Either test is enough: "4.0" passes by prefix, and "10.0" gives frameworkMajor 10.
                        if (Item.StartsWith("4.") || frameworkMajor >= 4)
                        {
                            isValidFramework = true;
                            break;
                        }
                    }
                }

                // check the framework
                if (!isValidFramework)
                {
                    MessageBox.Show("Missing .NET framework. Please install .NET framework 4.0 or later, and try again.", caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // check the Chrome browser
                if (BrowserEnvironment.IsChromeInstalled())
                {
                    // Chrome is checked only after the framework check passes, so at most one
                    // error dialog is shown.
                    if (BrowserEnvironment.GetChromeVersion() < 81)
                    {
                        MessageBox.Show("Please upgrade the Chrome browser to v81 or above and try again!",caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("Chrome Browser Not Installed. Please Install latest chrome browser and try again!.", caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Prerequisite check failed: " + ex.Message);
                Log.Debug(ex);
            }
            // Any exception during the checks counts as a failed prerequisite; it is logged, and
            // no dialog is shown for it.
            return false;
        }

        // Global exception handling
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Error("Unhandled Exception: " + e.ExceptionObject);
            // Exit code 0 is returned even after an unhandled exception.
            Environment.Exit(0);
        }
    }
}
