/*
 * Runs a browser automation script described by an XML file. Initialize copies command-line
 * arguments into fields, loads the XML through DataReader, reads wait times and flags from it, and
 * builds a BrowserDriver for the chosen browser. RunSimulator depends on Initialize having
 * returned true, because it uses the reader and driver that Initialize creates. It logs machine
 * details, checks for an English locale, starts the web driver and hands the transactions to
 * ExecuteTransactions, which runs each enabled activity in order and stops at the first failure.
 * ExecuteActivity maps each activity's command name, ignoring case, onto one BrowserDriver call
 * and returns its success flag.
 */
namespace Simulator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using zenroTia.Common.Config;
    using zenroTia.Common.Utilities;
    using zenroTia.Data.Interface;

    /// <summary>
    /// Web Application Simulator Runner.
    /// </summary>
    internal class SimulatorScript
    {
        /// <summary>
        /// The driver path.
        /// </summary>
        private string _driverPath;

        /// <summary>
        /// The implicit wait time.
        /// </summary>
        private int _waitTime;

        /// <summary>
        /// The default wait time.
        /// </summary>
        private int _defaultWaitTime;

        /// <summary>
        /// The browser close needed flag.
        /// </summary>
        private bool _browserCloseNeeded;

        /// <summary>
        /// The ignore cert errors flag.
        /// </summary>
        private bool _ignoreCertErrors;

        /// <summary>
        /// The success screenshot flag.
        /// </summary>
        private bool _isSuccessScreenshot;

        /// <summary>
        /// The browser name.
        /// </summary>
        private string _browser;

        /// <summary>
        /// The input xml file path.
        /// </summary>
        private string _inputXmlFilePath;

        /// <summary>
        /// The input xml file name.
        /// </summary>
        private string _inputXmlFileName;

        /// <summary>
        /// The screenshot file path.
        /// </summary>
        private string _screenshotFilePath;

        /// <summary>
        /// The screenshot file name.
        /// </summary>
        private string _screenshotFileName;

        /// <summary>
        /// The simulator driver.
        /// </summary>
        private BrowserDriver _webDriverManager;

        /// <summary>
        /// The Data Xml Reader.
        /// </summary>
        private DataReader _dataReader;

        /// <summary>
        /// Initializes an instance of the <see cref="Simulator.SimulatorScript"/> class.
        /// </summary>
        public SimulatorScript()
        {
        }

        /// <summary>
        /// Initializes the simulator.
        /// </summary>
        /// <returns>Returns true if success, otherwise false.</returns>
        internal bool Initialize(SimulatorArgUtil commonCmdLineArgs)
        {
            // Any exception thrown while reading arguments, loading the XML or building the driver
            // is logged by the catch below and turned into a false result, so callers get only
            // true or false.
            try
            {
                // assign common command line arguments
                this._driverPath = commonCmdLineArgs.DriverPath;
                // The arguments are copied into fields first so the null-or-empty check below can
                // test them in one call, and so the other methods read these fields instead of the
                // argument object.
                this._browser = commonCmdLineArgs.Browser;
                this._inputXmlFilePath = commonCmdLineArgs.XmlFilePath;
                this._inputXmlFileName = commonCmdLineArgs.XmlFileName;
                this._screenshotFilePath = commonCmdLineArgs.ScreenshotFilePath;
                this._screenshotFileName = commonCmdLineArgs.ScreenshotFileName;
                // The success-screenshot flag is copied but not passed to the check below, so it
                // cannot make initialization fail.
                this._isSuccessScreenshot = commonCmdLineArgs.SuccessScreenshot;

                // check common command line arguments
                if (commonCmdLineArgs.IsAnyNullOrEmpty(this._driverPath, this._browser, this._inputXmlFilePath,
                    this._inputXmlFileName, this._screenshotFilePath, this._screenshotFileName))
                {
                    // Missing arguments stop initialization before any file is touched, so no XML
                    // is loaded and no driver is built.
                    Log.Error("Arguments Missing - values can not be Null or Empty.");
                    return false;
                }

                // The XML path joins folder and name with a backslash, for example folder C:\data
                // and name run.xml give C:\data\run.xml.
                string xmlFilePath = this._inputXmlFilePath + "\\" + this._inputXmlFileName;
                // Existence is checked before parsing so that a missing file and a file that fails
                // to load are logged with different messages.
                if (EnvironmentHelper.FileExists(xmlFilePath))
                {
                    // load input xml file contents
                    this._dataReader = new DataReader();
                    // The reader is kept in a field because RunSimulator later takes the
                    // transaction list from this same loaded document.
                    if (this._dataReader.LoadXmlFile(xmlFilePath))
                    {
                        // get required values from xml file
                        this._waitTime = this._dataReader.GetActivityMaxWaitTime();
                        // These XML values are read before the browser branch below because
                        // _waitTime is passed to the BrowserDriver constructor and to most
                        // activity calls, while _defaultWaitTime is the pause in seconds after
                        // each successful activity.
                        this._defaultWaitTime = this._dataReader.GetActivityWaitTime();
                        // The default-user-profile setting is stored in _browserCloseNeeded and
                        // later passed as the second argument to InitiateWebDriver;
                        // ignore-cert-errors is passed as the first.
                        this._browserCloseNeeded = this._dataReader.GetBrowserDefaultUserProfile();
                        this._ignoreCertErrors = this._dataReader.GetIgnoreCertErrors();
                    }
                    else
                    {
                        // A file that exists but fails to load is treated like a missing file, and
                        // initialization returns false.
                        Log.Error("Invalid Xml File - " + xmlFilePath);
                        return false;
                    }
                }
                else
                {
                    Log.Error("Input XML File Not Found - " + xmlFilePath);
                    return false;
                }

                // assign global value screenshot file path
                ScreenshotManager.ScreenshotFilePath = this._screenshotFilePath;
                // The screenshot folder and name are stored in ScreenshotManager's static
                // properties, so the TakeScreenshot calls in ExecuteTransactions pass no path of
                // their own.
                ScreenshotManager.ScreenshotFileName = this._screenshotFileName;

                // Browser names are compared with Equals, which is case-sensitive, so "Chrome" or
                // "CHROME" falls through to the invalid-browser branch.
                if (!string.IsNullOrEmpty(this._browser))
                {
                    // Only "chrome" constructs a BrowserDriver. "firefox" passes both tests and
                    // reaches return true without creating one, and any other name returns false.
                    if (this._browser.Equals("chrome"))
                    {
                        // The driver is given the driver path, the browser name and the maximum
                        // wait time read from the XML above.
                        this._webDriverManager = new BrowserDriver(this._driverPath, this._browser, this._waitTime);
                    }
                    else if (!this._browser.Equals("firefox"))
                    {
                        // Rejected browser names are logged at Info level, unlike the Error level
                        // used for argument and XML failures.
                        Log.Info("Invalid Browser: " + this._browser);
                        return false;
                    }
                }
                else
                {
                    // This branch is reached only when the browser string is null or empty.
                    Log.Info("Invalid Browser: " + this._browser);
                    return false;
                }

                // Reaching this line means the arguments are present, the XML has loaded and the
                // browser name was accepted.
                return true;
            }
            catch (Exception ex)
            {
                // Only ex.Message goes to the error log. The full exception goes to the debug log.
                Log.Error("Initialize Error: " + ex.Message);
                Log.Debug(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the simulator.
        /// </summary>
        internal void RunSimulator()
        {
            // Every failure in this method is logged rather than thrown, so the void caller learns
            // the outcome only from the log.
            try
            {
                Log.Info("**********  SIMULATOR SCRIPT START  **********");
                Log.Info("");

                // Prerequisites are checked first, so a non-English system stops the run before
                // any transaction is read or the driver is started.
                if (this.PerformPrerequisiteChecks())
                {
                    Log.Info("Script started at local time is " + EnvironmentHelper.GetTimeString(DateTime.Now));
                    // Transactions come from the reader loaded in Initialize. Without a successful
                    // Initialize, _dataReader can be null, and the resulting exception is caught
                    // below.
                    List<Transaction> transactions = this._dataReader.GetAllTransactions();
                    // A null list and an empty list are handled the same way: no driver is started
                    // and only an error is logged.
                    if (transactions != null && transactions.Count > 0)
                    {
                        // The first argument is the ignore-cert-errors setting and the second is
                        // the default-user-profile setting, both read from the XML in Initialize.
                        if (this._webDriverManager.InitiateWebDriver(this._ignoreCertErrors, this._browserCloseNeeded))
                        {
                            this.ExecuteTransactions(transactions);
                        }

                        // Quit and dispose run whenever transactions exist, even when
                        // InitiateWebDriver returned false or a transaction failed. This works
                        // because ExecuteTransactions catches its own exceptions and returns here.
                        Log.Info("Quitting Chrome Browser");
                        this._webDriverManager.QuitWebDriver();
                        this._webDriverManager.DisposeWebDriver();
                    }
                    else
                    {
                        Log.Error("No transactions found in .xml file to execute.");
                    }

                    // The end time is logged even when no transactions were found, but not when
                    // prerequisites failed.
                    Log.Info("Script ended at local time is " + EnvironmentHelper.GetTimeString(DateTime.Now));
                }
                else
                {
                    Log.Error("PreRequisites has failed.");
                }

                Log.Info("");
                Log.Info("**********  SIMULATOR SCRIPT END  **********");
            }
            catch (Exception ex)
            {
                // Exceptions from teardown or from an uninitialized reader or driver end up here,
                // and the END banner is then not written.
                Log.Error("RunSimulator Error: " + ex.Message);
                Log.Debug(ex);
            }
        }

        /// <summary>
        /// Performs prerequisite checks.
        /// </summary>
        /// <returns>Returns true if success, otherwise false.</returns>
        private bool PerformPrerequisiteChecks()
        {
            // Only the locale test or an exception can make this check fail. User name, FQDN and
            // language packs are only logged when they are available.
            try
            {
                string userName = EnvironmentHelper.GetCurrentUserName();
                if (!string.IsNullOrEmpty(userName))
                {
                    Log.Info("User: " + userName);
                }

                string computerNameDomainName = EnvironmentHelper.GetComputerNameDomainName();
                if (!string.IsNullOrEmpty(computerNameDomainName))
                {
                    Log.Info("FQDN: " + computerNameDomainName);
                }

                // If no locale string comes back, the English test is skipped entirely and the
                // method returns true.
                string currentCultureLocaleInfo = EnvironmentHelper.GetCurrentCultureLocaleInfo();
                if (!string.IsNullOrEmpty(currentCultureLocaleInfo))
                {
                    // Language packs are looked up and logged only when a locale is known.
                    string westernLanguagePacksInfo = EnvironmentHelper.GetInstalledLanguagePacks();
                    if (!string.IsNullOrEmpty(westernLanguagePacksInfo))
                    {
                        Log.Info("System Locale: " + currentCultureLocaleInfo + ", Language packs: " + westernLanguagePacksInfo);
                    }
                    else
                    {
                        Log.Info("System Locale: " + currentCultureLocaleInfo);
                    }

                    // confirm startup is english
                    if (!currentCultureLocaleInfo.ToLower().StartsWith("en-"))
                    {
                        // The locale is lowercased and checked for an "en-" prefix, so "en-US" and
                        // "EN-GB" pass while "de-DE" fails, and a bare "en" with no dash also
                        // fails.
                        Log.Error("Endpoint should be English version of Windows operating system.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any lookup fails the checks, so RunSimulator logs the
                // prerequisite failure and skips the run.
                Log.Error("PrerequisiteChecks Error: " + ex.Message);
                Log.Debug(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Executes the transactions.
        /// </summary>
        /// <param name="transactions">Transactions.</param>
        private void ExecuteTransactions(List<Transaction> transactions)
        {
            // An exception here, for example a null command string reaching the masking step, ends
            // all remaining transactions and skips the all-success message. The catch logs it and
            // returns to RunSimulator, which still quits the driver.
            try
            {
                // Records whether any transaction stopped early, which decides whether the success
                // message and success screenshot happen after the loop.
                bool isExecutionFailed = false;
                // Counts only enabled transactions, starting at 1. With three transactions where
                // the second is disabled, the log shows :1 and :2.
                int transactionNumber = 1;

                foreach (Transaction transaction in transactions)
                {
                    // Disabled transactions are skipped without logging and without advancing the
                    // counter.
                    if (transaction.IsEnabled)
                    {
                        // The transaction name and its counter are joined with a colon, for
                        // example Login:1.
                        Log.Info("Transaction <Start>: " + transaction.Name + ":" + transactionNumber);
                        // isSuccess starts false and only an executed activity sets it. A
                        // transaction with no enabled activities therefore ends with isSuccess
                        // false and stops the run like a failed one.
                        bool isSuccess = false;

                        foreach (Activity activity in transaction.Activities)
                        {
                            // Disabled activities are skipped and leave isSuccess unchanged.
                            if (activity.IsEnabled)
                            {
                                // UtcNow is used for both the start and the end time, so local
                                // clock changes such as daylight-saving shifts do not distort the
                                // measured duration.
                                DateTime activityStartTime = DateTime.UtcNow;

                                string actCmd = activity.Command;
                                string actTarget = activity.Target;
                                string actTargetSelector = activity.TargetSelector;
                                string actValue = activity.Value;
                                // For TypeWithEncrypt, compared without regard to case, the value
                                // is replaced by asterisks for logging only. The real value still
                                // goes to ExecuteActivity, which decrypts it there.
                                string actMaskedValue = actCmd.ToLower().Equals(Commands.TypeWithEncrypt.ToLower()) ? "********" : actValue;
                                // The activity is logged before it runs, so a failing activity
                                // appears directly above its Failed status line.
                                Log.Info("Activity <Command> " + actCmd + " <Target> " + actTarget + " <Value> " + actMaskedValue);

                                // The raw value, not the masked one, is passed on.
                                isSuccess = this.ExecuteActivity(actCmd, actTarget, actTargetSelector, actValue);
                                if (isSuccess)
                                {
                                    // After each success the thread pauses for _defaultWaitTime
                                    // seconds; for example, 2 gives a TimeSpan of 00:00:02, and
                                    // ten successful activities add twenty seconds. Zero means no
                                    // pause, and a negative value makes Thread.Sleep throw, which
                                    // ends the run through the catch below.
                                    Thread.Sleep(new TimeSpan(0, 0, this._defaultWaitTime));
                                    // The logged duration includes that pause, because the end
                                    // time is taken after the sleep.
                                    Log.Success("Status: Success, Time taken to complete the activity is " + EnvironmentHelper.GetTimeDuration(DateTime.UtcNow, activityStartTime));
                                }
                                else
                                {
                                    Log.Error("Status: Failed");
                                    // A failure screenshot is taken whatever the
                                    // success-screenshot flag says, then the break skips the
                                    // remaining activities of this transaction.
                                    ScreenshotManager.TakeScreenshot(false);
                                    break;
                                }
                            }
                        }

                        // The End line is logged for failed transactions too, before the failure
                        // stops the outer loop.
                        Log.Info("Transaction <End>: " + transaction.Name);

                        // The counter advances before the failure check, so it also moves past a
                        // failing transaction.
                        transactionNumber++;

                        // After the inner loop, isSuccess holds the result of the last executed
                        // activity, which is false only after a failure or when no activity ran.
                        if (!isSuccess)
                        {
                            isExecutionFailed = true;
                            // Breaking here leaves all later transactions unexecuted.
                            break;
                        }
                    }
                }

                // A list whose transactions are all disabled also arrives here with
                // isExecutionFailed false, so the all-success message is logged even though
                // nothing ran.
                if (!isExecutionFailed)
                {
                    Log.Success("# ALL TRANSACTIONS SUCCESS");

                    // The success screenshot depends on the command-line flag, unlike the failure
                    // screenshot.
                    if (this._isSuccessScreenshot)
                    {
                        ScreenshotManager.TakeScreenshot(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ExecuteTransactions Error: " + ex.Message);
                Log.Debug(ex);
            }
        }

        /// <summary>
        /// Executes the activity.
        /// </summary>
        /// <returns>Returns true if success, otherwise false.</returns>
        /// <param name="activityCommand">Activity command.</param>
        /// <param name="activityTarget">Activity target.</param>
        /// <param name="activityTargetSelector">Activity target selector.</param>
        /// <param name="activityValue">Activity value.</param>
        private bool ExecuteActivity(string activityCommand, string activityTarget, string activityTargetSelector, string activityValue)
        {
            // Defaults to false so that an unknown command or an exception yields false.
            bool isSuccess = false;

            try
            {
                // The command and the selector are both lowercased, and each Commands constant is
                // lowercased before comparison, so "OPEN" and "open" match the same branch. A null
                // command or selector throws here and is reported by the catch as a failed
                // activity.
                activityCommand = activityCommand.ToLower();
                activityTargetSelector = activityTargetSelector.ToLower();

                // The commands are tested in sequence, and the first match decides the call, so
                // exactly one BrowserDriver method runs per recognized activity.
                if (activityCommand.Equals(Commands.Open.ToLower()))
                {
                    // Most driver calls receive _waitTime, the maximum wait read from the XML, as
                    // their last argument.
                    isSuccess = this._webDriverManager.WebDriverOpen(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertTitle.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertTitle(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertTitleNotPresent.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertTitleNotPresent(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertText.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertText(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertTextNotPresent.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertTextNotPresent(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertURLTextAvailable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertURLTextAvailable(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertURLTextNotAvailable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertURLTextNotAvailable(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertVariableValueExist.ToLower()))
                {
                    // The variable assertions pass only target and value, with no wait time.
                    isSuccess = this._webDriverManager.WebDriverAssertVariableValueExist(activityTarget, activityValue);
                }
                else if (activityCommand.Equals(Commands.AssertVariableValueNotExist.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertVariableValueNotExist(activityTarget, activityValue);
                }
                else if (activityCommand.Equals(Commands.EnumDesktopWindows.ToLower()))
                {
                    // EnumDesktopWindows uses none of the activity fields.
                    isSuccess = this._webDriverManager.WebDriverEnumDesktopWindows();
                }
                else if (activityCommand.Equals(Commands.AssertFileAvailable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertFileAvailable(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertFileNotAvailable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertFileNotAvailable(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertProcessRunningByName.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertProcessRunningByName(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertProcessNotRunningByName.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertProcessNotRunningByName(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.StopProcessByName.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverStopProcessByName(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertDesktopWindowExistByTitle.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertDesktopWindowExistByTitle(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.AssertDesktopWindowNotExistByTitle.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverAssertDesktopWindowNotExistByTitle(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.CloseDesktopWindowByTitle.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverCloseDesktopWindowByTitle(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.CreateFile.ToLower()))
                {
                    // File creation passes target and value but no wait time, while opening and
                    // deleting files also pass _waitTime.
                    isSuccess = this._webDriverManager.WebDriverCreateFile(activityTarget, activityValue);
                }
                else if (activityCommand.Equals(Commands.CreateOrOverwriteFile.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverCreateOrOverwriteFile(activityTarget, activityValue);
                }
                else if (activityCommand.Equals(Commands.OpenFile.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverOpenFile(activityTarget, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.DeleteFile.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverDeleteFile(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Click.ToLower()))
                {
                    // addInput: default - maximum wait time
                    isSuccess = this._webDriverManager.WebDriverClick(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.ImplicitClick.ToLower()))
                {
                    // ImplicitClick has its own driver method, whereas Submit below reuses
                    // WebDriverClick.
                    isSuccess = this._webDriverManager.WebDriverImplicitClick(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Submit.ToLower()))
                {
                    // Submit makes the same call with the same arguments as Click, so the two
                    // command names behave identically here.
                    isSuccess = this._webDriverManager.WebDriverClick(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.SelectFrame.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverSelectFrame(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.ExitFrame.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverExitFrame(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Type.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverType(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.ImplicitType.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverImplicitType(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.TypeWithEncrypt.ToLower()))
                {
                    // The value is decrypted with Crypt.Decrypt only at this point, so
                    // WebDriverType receives the plain value while ExecuteTransactions logged
                    // asterisks instead.
                    isSuccess = this._webDriverManager.WebDriverType(activityTarget, activityTargetSelector, Crypt.Decrypt(activityValue), this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Select.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriveSelect(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.SelectWindow.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverSelectWindow(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.CloseWindow.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverCloseWindow(activityTarget, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Scroll.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverScroll(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Pause.ToLower()))
                {
                    // Pause passes only the target to the driver, with no wait time.
                    isSuccess = this._webDriverManager.WebDriverPause(activityTarget);
                }
                else if (activityCommand.Equals(Commands.Sendkeys.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverSendkeys(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.DoubleClick.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverDoubleClick(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.ClearAndType.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverClearAndType(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.ClickAt.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverClickAt(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.MouseOver.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverMouseOver(activityTarget, activityTargetSelector, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementPresent.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementPresent(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementNotPresent.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementNotPresent(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementVisible.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementVisible(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementInvisible.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementInvisible(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementEnable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementEnable(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.WaitForElementDisable.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverWaitForElementDisable(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.GoBack.ToLower()))
                {
                    // GoBack, GoForward and RefreshPage use no activity fields, and GoToUrl passes
                    // only the target.
                    isSuccess = this._webDriverManager.WebDriverGoBack();
                }
                else if (activityCommand.Equals(Commands.GoForward.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverGoForward();
                }
                else if (activityCommand.Equals(Commands.GoToUrl.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverGoToUrl(activityTarget);
                }
                else if (activityCommand.Equals(Commands.RefreshPage.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverRefreshPage();
                }
                else if (activityCommand.Equals(Commands.StoreText.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverStoreText(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.StoreValue.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverStoreValue(activityTarget, activityTargetSelector, activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.StoreTotpMFAToken.ToLower()))
                {
                    // Here the target, not the value, is decrypted before the call, and the value
                    // and wait time are passed unchanged. ExecuteTransactions masks only
                    // TypeWithEncrypt values, so this command's target appears in the activity log
                    // in its stored form.
                    isSuccess = this._webDriverManager.WebDriverStoreTotpMFAToken(Crypt.Decrypt(activityTarget), activityValue, this._waitTime);
                }
                else if (activityCommand.Equals(Commands.Echo.ToLower()))
                {
                    isSuccess = this._webDriverManager.WebDriverEcho(activityTarget);
                }
                else
                {
                    // invalid command
                    Log.Error("Unknown Command - " + activityCommand);
                    // An unrecognized name returns false, so the calling transaction stops and a
                    // failure screenshot is taken.
                    isSuccess = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the driver, from decryption or from lowercasing null input are
                // logged and returned as false, so ExecuteTransactions treats them like any failed
                // activity.
                Log.Error("ExecuteActivity Error: " + ex.Message);
                Log.Debug(ex);
                isSuccess = false;
            }

            // Every branch and the catch set isSuccess before this single return.
            return isSuccess;
        }
    } // End of class
} // End of namespace
