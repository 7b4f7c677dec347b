/*
 * Drives a Chrome browser through Selenium to sign in to a workspace web client, wait for a remote
 * session and its app to appear, and sign out again. StartChromeDriver is the only method that
 * sets the shared driver field, and every other method uses that field, so it must succeed first.
 * The page methods follow the client's screens in order. WaitForWorkspaceLogin stops once the
 * ws-button is clickable, and SubmitCredentials reuses that button for registration.
 * SubmitCredentials then fills the form whose wdc_login_button ClickLoginButtonByScript clicks,
 * and WaitForSessionLaunch watches the display frame that follows. Most methods swallow exceptions
 * and report through a bool and the Logger; CloseBrowser and KillChromeDriverProcesses tear down
 * the browser session and leftover driver processes.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace WorkspaceAutomation
{
    class WorkspaceDriver
    {

        #region ;Declaration for all class variables
        //class level variable for the IWebDriver object
        //declared as private, as not to break encapsulation principal
        private IWebDriver driver;
        /// <summary>
        /// Must equal "chrome" exactly, since the comparison is case-sensitive, for
        /// StartChromeDriver to create a driver; any other value makes it return false.
        /// </summary>
        private string browserName = String.Empty;
        /// <summary>
        /// Folder expected to hold ChromeDriver.exe; the file name is appended after a backslash.
        /// </summary>
        private string driverPath = String.Empty;
        /// <summary>
        /// Seconds used by WaitForElementVisible and as the overall bound of WaitForWorkspaceLogin;
        /// methods that take their own timeout parameter hide this field.
        /// </summary>
        private int timeout = 15;
        #endregion ;End of Declaration for all class variables
        //private constructor
        //just to prevent any other application to create empty object
        private WorkspaceDriver() { }

        /// <summary>
        /// Values are stored as given; nothing is checked until StartChromeDriver and the wait
        /// methods use them.
        /// </summary>
        internal WorkspaceDriver(string driverPath, string browserName, int timeout)
        {
            this.browserName = browserName;
            this.driverPath = driverPath;
            this.timeout = timeout;
        }

        /// <summary>
        /// Returns true only when browserName is "chrome", ChromeDriver.exe is present in
        /// driverPath and the remote session is created; each failure is logged and gives false.
        /// The executable is only checked for, not started: the RemoteWebDriver connects to a local
        /// driver endpoint, so a ChromeDriver must already be listening there.
        /// </summary>
        internal bool StartChromeDriver()
        {
            try
            {
                if (browserName.Equals("chrome"))
                {
                    Logger.LogInfo("Checking for ChromeDriver executable", false);

                    if (DriverFileExists(driverPath, "ChromeDriver.exe"))
                    {
                        Logger.LogInfo("Creating " + browserName + " object", false);

                        // Excluding disable-default-apps removes that switch from the driver's
                        // defaults, so default apps stay enabled; start-maximized and no-sandbox
                        // are passed to the browser.
                        var options = new ChromeOptions();

                        options.AddExcludedArgument("disable-default-apps");
                        options.AddArgument("start-maximized");
                        options.AddArguments("--no-sandbox");

                        // Only assignment of driver in the class; every later call depends on it.
                        driver = new RemoteWebDriver(new Uri("http://localhost:9515"), options);

                        return true;// Okay break
                    }

                    Logger.LogError(browserName + " Web Driver executable is not found at " + driverPath, false);
                }

                return false;
            }
            catch (Exception ex)
            {
                // Both the context and the full exception text are logged, since false is all the
                // caller gets back.
                Logger.LogError("Initialize WebDriver falied for Browser " + browserName + " & Driver Path is " + driverPath + ".", false);

                Logger.LogError(ex.ToString(), false);

                return false;
            }

        }

        private bool DriverFileExists(string folderPath, string fileName)
        {

            try
            {
                // File.Exists returns false for a missing file and also for an invalid or
                // inaccessible path, so false here does not say which case occurred.
                return File.Exists(folderPath + @"\" + fileName);
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Navigates, then blocks until document.readyState is complete or timeoutSeconds pass; a
        /// navigation exception is logged by message only and gives false.
        /// </summary>
        internal bool OpenUrl(string url, int timeoutSeconds)
        {
            try
            {
                driver.Url = url;
                return WaitForPageLoad(timeoutSeconds);
            }
            catch (Exception ex)
            {
                Logger.LogError("OpenBrowser Failed: " + ex.Message, false);
            }
            return false;
        }

        internal bool WaitForPageLoad(int timeoutSeconds)
        {
            // loaded carries the result out of the polling lambda, whose own return value only
            // decides whether the wait stops.
            bool loaded = true;

            // timeoutSeconds becomes whole seconds, e.g. 30 gives a 30-second wait polled at
            // WebDriverWait's default interval.
            var waitTime = new TimeSpan(0, 0, timeoutSeconds);
            var wait = new WebDriverWait(driver, waitTime);
            try
            {
                var jsExecutor = driver as IJavaScriptExecutor;

                if (jsExecutor == null)
                {
                    Logger.LogError("Driver must support javascript execution", false);
                    return loaded;
                }
                // Until keeps calling the lambda until it returns true or time runs out, then
                // throws WebDriverTimeoutException, which is caught below.
                bool pageReady = wait.Until(
                        (webDriver) =>
                        {
                            try
                            {
                                // Each poll sets loaded, so a later "complete" clears an earlier
                                // failed poll.
                                loaded = jsExecutor.ExecuteScript("if (document.readyState) return document.readyState;")
                                    .ToString().ToLower() == "complete";
                                return loaded;
                            }

                            catch (System.InvalidOperationException ex)
                            {
                                loaded = false;
                                // A lost browser ends the wait at once by returning true while
                                // loaded stays false, so the method returns false without waiting
                                // out the full timeout.
                                return ex.Message.ToLower().Contains("unable to get browser");
                            }

                            catch (WebDriverException ex)
                            {
                                loaded = false;
                                // Same early exit for a lost driver connection; any other
                                // WebDriverException keeps polling.
                                return ex.Message.ToLower().Contains("unable to connect");
                            }
                            catch (System.Exception)
                            {
                                // Covers errors such as readyState being absent: the script then
                                // returns null, ToString throws, and the poll counts as not loaded
                                // while polling continues.
                                loaded = false;
                                return false;
                            }
                        }
                );
            }


            catch (WebDriverTimeoutException)
            {
                // Reached when no poll saw "complete" within timeoutSeconds.
                Logger.LogError("Waiting for Page Load has timed out.", false);
                loaded = false;
            }

            catch
            {
                loaded = false;
            }

            return loaded;
        }

        /// <summary>
        /// Returns true once the element with this id is visible within the class timeout; a
        /// timeout or any other exception leaves element null and gives false.
        /// </summary>
        private bool WaitForElementVisible(string elementId)
        {

            IWebElement element = null;

            try
            {
                var waitTime = new TimeSpan(0, 0, timeout);
                var wait = new WebDriverWait(driver,
                    waitTime);
                element = wait.Until(ExpectedConditions.ElementIsVisible(By.Id(elementId)));
            }
            catch (Exception)
            {
            }

            if (element != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Polls for up to the class timeout for the ws-button that marks the login form, returning
        /// true as soon as it is clickable. Each pass first tries the Web Access entry and its
        /// Launch link, and every wait inside a pass lasts up to one second. A pass can therefore
        /// take about three seconds; with timeout 15, the last pass may start at 15 s and end near
        /// 18 s.
        /// </summary>
        internal bool WaitForWorkspaceLogin()
        {
            Logger.LogInfo("Waiting for Amazon Workspace login form", false);
            bool loginFormFound = false;
            DateTime startTime = DateTime.Now;
            IWebElement webAccessElement, launchLink;
            while (DateTime.Now.Subtract(startTime).TotalSeconds <= timeout)
            {
                // Cleared every pass so a click is only attempted on an element found in this
                // pass.
                webAccessElement = null;
                launchLink = null;
                try
                {
                    var waitTime = new TimeSpan(0, 0, 1);
                    var wait = new WebDriverWait(driver, waitTime);
                    webAccessElement = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//div/*[contains(text(),'Web Access')]")));
                    if (webAccessElement != null)
                    {

                        ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].scrollIntoView();", webAccessElement);
                        // Web Access is clicked on every pass where it is clickable, not just
                        // once, until the ws-button check below succeeds.
                        webAccessElement.Click();

                        try
                        {
                            waitTime = new TimeSpan(0, 0, 1);
                            wait = new WebDriverWait(driver, waitTime);
                            // Launch is matched by exact link text; if it is not clickable within
                            // a second, the pass moves on.
                            launchLink = wait.Until(ExpectedConditions.ElementToBeClickable(By.LinkText("Launch")));
                            if (launchLink != null)
                            {
                                launchLink.Click();
                            }

                        }
                        catch
                        {
                            //ignore
                        }
                    }
                }
                catch
                {
                    ///Ignore
                }

                try
                {
                    var buttonWaitTime = new TimeSpan(0, 0, 1);
                    var buttonWait = new WebDriverWait(driver, buttonWaitTime);
                    // Matches a button whose class is or contains ws-button; SubmitCredentials
                    // looks up the same button as its register button.
                    var workspaceButton = buttonWait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[@class='ws-button' or contains(@class, 'ws-button')]")));
                    if (workspaceButton != null)
                    {
                        loginFormFound = true;
                        break;
                    }
                }
                catch
                {
                    //just ignore
                    //continue the wait
                }

            }
            return loginFormFound;
        }

        /// <summary>
        /// Returns true on failure and false on success, the reverse of the other methods. It
        /// optionally registers, clicks the welcome Login button and waits for the wdc login
        /// button, then types the user name and decrypted password. It never submits the form;
        /// ClickLoginButtonByScript does that. The timeout parameter hides the class field, so
        /// every wait here uses the caller's value.
        /// </summary>
        internal bool SubmitCredentials(string domain, string userName, string password, string registrationCode, int timeout)
        {
            Logger.LogInfo("Submitting User Credentials", false);
            IWebElement userNameTextBox = null,
                passwordTextBox = null,
                welcomeLoginButton = null, registrationTextBox = null, registerButton = null;
            string fullUserName = string.Empty;
            bool failed = false;
            //Registration is set
            if (!string.IsNullOrEmpty(registrationCode))
            {
                // Registration runs only for a non-empty code that is not "none" in any letter
                // case; e.g. "NONE" skips it.
                if (!registrationCode.ToLower().Equals("none"))
                {
                    Logger.LogInfo("Getting Register button from Amazon Workspace page", false);
                    try
                    {
                        // FindElement does not wait, so the button must already be on the page,
                        // which a true result from WaitForWorkspaceLogin ensures.
                        registerButton = driver.FindElement(By.XPath("//button[@class='ws-button' or contains(@class, 'ws-button')]"));
                    }
                    catch
                    {
                        Logger.LogError("Register button not found", false);
                        failed = true;
                        return failed;
                    }

                    Logger.LogInfo("Getting Registration Code textbox", false);
                    try
                    {
                        registrationTextBox = driver.FindElement(By.Id("registrationTxt"));
                    }

                    catch (Exception)
                    {
                        Logger.LogError("Registration Code textbox not found", false);
                        failed = true;
                        return failed;
                    }
                    Logger.LogStep("Setting Registration Code : *********", false);
                    if (registrationTextBox != null)
                    {
                        // registrationCode is expected in encrypted form; only the Utility.Decrypt
                        // result is typed, and the log line above masks it.
                        registrationTextBox.SendKeys(Utility.Decrypt(registrationCode));
                    }

                    Logger.LogStep("Click Register Button", false);
                    if (registerButton != null)
                        registerButton.Click();
                }
            }

            Logger.LogInfo("Getting Login button from Amazon Workspace Welcome page", false);
            try
            {
                var waitTime = new TimeSpan(0, 0, timeout);
                var wait = new WebDriverWait(driver, waitTime);
                // Unlike the registration lookups, this waits up to timeout seconds for the button
                // to be clickable, giving the page time to change after Register.
                welcomeLoginButton = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[@id='login-button']")));
            }

            catch (Exception)
            {
                Logger.LogError("Login button not found", false);
                failed = true;
                return failed;
            }


            if (welcomeLoginButton != null)
            {
                Logger.LogStep("Click Login Button", false);
                welcomeLoginButton.Click();
            }

            Logger.LogInfo("Getting Login button from Amazon Workspace page", false);
            try
            {
                var waitTime = new TimeSpan(0, 0, timeout);
                var wait = new WebDriverWait(driver, waitTime);
                // Only waited for, not clicked: once it is clickable, the credentials form has
                // loaded, so the text boxes below can be taken with FindElement.
                IWebElement loginButton = wait.Until(ExpectedConditions.ElementToBeClickable(By.Id("wdc_login_button")));
            }

            catch (Exception)
            {
                Logger.LogError("Login button not found", false);
                failed = true;
                return failed;
            }



            Logger.LogInfo("Getting UserName textbox", false);
            try
            {
                userNameTextBox = driver.FindElement(By.Id("wdc_username"));
            }

            catch (Exception)
            {
                Logger.LogError("UserName textbox not found", false);
                failed = true;
                return failed;
            }

            Logger.LogInfo("Getting Password textbox", false);
            try
            {
                passwordTextBox = driver.FindElement(By.Id("wdc_password"));
            }

            catch (Exception)
            {
                Logger.LogError("Password textbox not found", false);
                failed = true;
                return failed;
            }

            if (domain.Length > 0)
            {
                if (!domain.ToLower().Equals("none"))
                {
                    fullUserName = domain + "\\" + userName;
                }
                else fullUserName = userName;

            }
            else fullUserName = userName;


            Logger.LogStep("Setting UserName : " + fullUserName, false);
            if (userNameTextBox != null)
            {
                userNameTextBox.SendKeys(fullUserName);
            }

            Logger.LogStep("Setting Password : *********", false);
            if (passwordTextBox != null)
            {
                // The password is decrypted the same way as the registration code; SendKeys adds
                // to any text already in the box.
                passwordTextBox.SendKeys(Utility.Decrypt(password));
            }

            // Reaching this point means every element was found, so failed is still false, meaning
            // success.
            return failed;
        }

        /// <summary>
        /// Clicks wdc_login_button through JavaScript instead of Selenium's Click. If the element
        /// is missing, calling click on null raises a script error that surfaces as an exception
        /// and gives false; true only means the script ran.
        /// </summary>
        internal bool ClickLoginButtonByScript()
        {
            try
            {
                //click on login button
                Object result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('wdc_login_button').click()");
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Waits up to the timeout parameter, not the field, for a div with id root to exist in the
        /// DOM; presence is enough, and visibility is not checked.
        /// </summary>
        internal bool WaitForRootElement(int timeout)
        {
            try
            {
                var waitTime = new TimeSpan(0, 0, timeout);
                var wait = new WebDriverWait(driver, waitTime);

                var rootElement =
                    wait.Until(
                        ExpectedConditions.ElementExists(By.XPath("//div[@id='root']")));

                return true;
            }

            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Runs two timed phases: up to sessionTimeout seconds for the dcv-display-frame div to be
        /// displayed, then launchTimeout seconds watching its HTML. Returns true only when "width"
        /// appeared in that HTML during the second phase.
        /// </summary>
        internal bool WaitForSessionLaunch(string appName, int sessionTimeout, int launchTimeout, bool writeLaunchEvent)
        {
            IWebElement displayFrame = null;
            bool sessionConnected = false, appLaunched = false;

            try
            {
                // grab the current time
                DateTime startTime = DateTime.Now;

                Logger.LogInfo("Looking for a session, time out is " + sessionTimeout + " seconds.", false);

                //not using Selenium wait
                //as at this stage, just want to wait the thread thats all

                DateTime sessionWaitStart = DateTime.Now;
                // Polls once a second by sleeping the thread; a missing frame throws from
                // FindElement and is ignored until the deadline.
                while (DateTime.Now.Subtract(sessionWaitStart).TotalSeconds <= sessionTimeout)
                {
                    try
                    {
                        displayFrame = driver.FindElement(By.XPath("//div[@id='dcv-display-frame']"));
                        if (displayFrame != null)
                        {
                            if (displayFrame.Displayed)
                            {
                                sessionConnected = true;
                                break;
                            }
                        }
                    }
                    catch
                    {
                        //just ignore
                        //continue the wait
                    }

                    Thread.Sleep(new TimeSpan(0, 0, 1));
                }

                //----------------------------------------------------------
                if (sessionConnected == true)
                {
                    Logger.LogStep("Session is connected", false);

                    try
                    {
                        string previousContent = null;
                        string currentContent = null;
                        //grab the current time

                        DateTime lastChangeTime = DateTime.Now;
                        DateTime launchWaitStart = DateTime.Now;

                        double launchWaitSeconds = launchTimeout;
                        Logger.LogInfo("Waiting to find a launched resource, timeout is " + launchWaitSeconds + " seconds.", false);


                        // This loop has no break, so it always runs the full launchTimeout even
                        // after the app is seen, to keep tracking when the frame content last
                        // changed.
                        while (DateTime.Now.Subtract(launchWaitStart).TotalSeconds <= launchWaitSeconds)
                        {
                            try
                            {
                                // If the read fails, currentContent keeps its previous value, so
                                // the failed poll counts as no change.
                                currentContent = (string)((IJavaScriptExecutor)driver).ExecuteScript("return arguments[0].innerHTML",
                                    driver.FindElement(By.XPath("//div[@id='dcv-display-frame']")));
                            }
                            catch
                            {
                                //Ignore
                            }

                            //outer check, if we have confirmed that the app is launched
                            //not required to check ...again
                            if (!appLaunched)
                            {
                                //Handles case if the application has indeed launched
                                if (!string.IsNullOrEmpty(currentContent))
                                {
                                    //the width is available only after the session has been connected 
                                    //and the App has been launched	
                                    if (currentContent.ToLower().Contains("width"))
                                    {
                                        // Once set, appLaunched stays true for the rest of the
                                        // loop even if "width" later disappears.
                                        appLaunched = true;
                                    }
                                }
                            }

                            if (appLaunched)
                            {
                                if (!string.IsNullOrEmpty(currentContent))
                                {
                                    if (!currentContent.Equals(previousContent))
                                    {
                                        // Moves forward on every poll where the HTML differs from
                                        // the previous poll; e.g. if "width" first shows 8 s after
                                        // the method started and the HTML last changes at 12 s,
                                        // the interval below ends at the 12 s mark.
                                        lastChangeTime = DateTime.Now;
                                    }
                                }
                            }

                            previousContent = currentContent;
                            // Polls four times a second.
                            System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, 0, 250));
                        }

                        if (appLaunched)
                        {

                            try
                            {
                                // The interval starts at the method's start, so it includes the
                                // session wait, and ends at the last content change; only a
                                // positive result is logged and, when writeLaunchEvent is set,
                                // recorded.
                                double launchSeconds = Utility.GetElapsedSeconds(startTime,
                                    lastChangeTime, false, 0);
                                if (launchSeconds > 0)
                                {
                                    Logger.LogStep("Time taken to launch App is: " + launchSeconds + " sec(s)", false);
                                    if (writeLaunchEvent)
                                    {
                                        Utility.WriteLaunchEvent(false);
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }

                        else
                        {
                            Logger.LogError("Unable to confirm '" + appName + "' is launched in this session.", false);
                            // The failure branches call WriteLaunchEvent whatever writeLaunchEvent
                            // says.
                            Utility.WriteLaunchEvent(false);

                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                else
                {
                    Logger.LogError("Unable to confirm if session launched successfully for " + appName + ". You can also manually try launching " + appName + " to see the error being generated.", false);
                    Utility.WriteLaunchEvent(false);


                }
            }
            catch
            {
            }

            return appLaunched;
        }

        /// <summary>
        /// Opens the account dropdown, clicks the disconnect item, then waits for the back-to-login
        /// button. The timeout parameter hides the class field and separately bounds the first
        /// wait, the retry loop and the final wait, so the method can take about three times
        /// timeout. Nothing is returned, and failures are swallowed.
        /// </summary>
        internal void SignOut(int timeout)
        {
            IWebElement disconnectItem = null;
            bool loggedOff = false;
            Logger.LogInfo("Getting log off link", false);
            try
            {
                var dropdownButton =
                    (new WebDriverWait(driver, new TimeSpan(0, 0, timeout)))
                        .Until(ExpectedConditions.ElementToBeClickable(By.XPath("//div[starts-with(@class,'awsui_button-dropdown')]/.//button")));

                if (dropdownButton != null)
                {
                    DateTime startTime = DateTime.Now;
                    while (DateTime.Now.Subtract(startTime).TotalSeconds <= timeout)
                    {
                        if (dropdownButton != null)
                        {
                            // Clicks only when the menu reports itself closed, so a pass that
                            // finds it open does not toggle it shut; a missing attribute gives
                            // null and no click.
                            if (dropdownButton.GetAttribute("aria-expanded") == "false")
                            {
                                dropdownButton.Click();
                            }
                        }

                        try
                        {
                            // Waits up to 2 s per pass for an li whose data-testid starts with
                            // disconnect.
                            disconnectItem = (new WebDriverWait(driver, new TimeSpan(0, 0, 2))).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//li[starts-with(@data-testid,'disconnect')]")));

                        }
                        catch
                        {
                            //ignore
                        }

                        //break if the logoff button is found
                        if (disconnectItem != null)
                        {
                            break;
                        }
                    }

                    if (disconnectItem != null)
                    {
                        disconnectItem.Click();
                        loggedOff = true;
                        Logger.LogInfo("Clicked the Logoff button", false);
                    }

                }
            }

            catch
            {
                //Ignore
            }

            if (loggedOff)
            {
                try
                {
                    // Only waited for as a sign that sign-out finished; the element is neither
                    // used nor reported.
                    var backToLoginButton =
                       (new WebDriverWait(driver, new TimeSpan(0, 0, timeout)))
                           .Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[@id='back-to-login-button']")));
                }
                catch
                {
                    //Ignore
                }
            }

        }

        /// <summary>
        /// Quit ends the WebDriver session and closes its browser windows; errors are discarded,
        /// and driver keeps its reference.
        /// </summary>
        internal void CloseBrowser()
        {
            try
            {
                if (driver != null)
                {
                    driver.Quit();
                }
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Kills every running process named ChromeDriver, whichever program started it, then waits
        /// for each to exit before disposing it. Utility.CleanUpProcesses still runs when
        /// enumeration or a kill throws, because the catch before it swallows the error.
        /// </summary>
        internal void KillChromeDriverProcesses()
        {
            string processName = "ChromeDriver";
                

            try
            {
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    if (process != null)
                    {
                        if (!process.HasExited)
                        {
                            process.Kill();
                        }

                    }

                    // The argument is in milliseconds, so the wait lasts at most 10 s per process;
                    // its result is not checked.
                    bool exited = process.WaitForExit(10000);
                    process.Dispose();

                }

            }

            catch
            {
            }

            Utility.CleanUpProcesses();
        }
    }
}
