/*
 * Drives a Chrome browser through Selenium WebDriver to open a page, sign in, launch a streamed
 * resource and log off. Only InitializeDriver assigns the driver field, and most other methods use
 * it without a null check, so InitializeDriver must return true first. Results pass from step to
 * step: DetectLoginPage returns "AS", "OKTA" or "unknown", which SubmitCredentials branches on,
 * and the element that FindResource returns is the one LaunchResource clicks. Most steps poll the
 * page with sleeps or WebDriverWait against a timeout in seconds, swallow lookup exceptions, and
 * report the outcome as a bool or null plus log lines rather than throwing.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using System.Diagnostics;
using System.IO;

namespace WebAutomation
{
    class BrowserSession
    {
        /// <summary>
        /// Shared by every browser step; it stays null until InitializeDriver connects, which
        /// QuitDriver guards against but the other methods do not.
        /// </summary>
        IWebDriver driver;
        string browserName = String.Empty;
        string driverPath = String.Empty;
        /// <summary>
        /// The 15-second default applies only when the parameterless constructor is used, and only
        /// IsElementVisible reads it; the other waits take their own timeout argument.
        /// </summary>
        int timeoutSeconds = 15;

        /// <summary>
        /// Private, so code outside the class must supply the driver folder, browser name and
        /// timeout through the internal constructor.
        /// </summary>
        BrowserSession()
        {

        }

        internal BrowserSession(string driverPath,
            string browserName, int timeoutSeconds)
        {
            this.browserName = browserName;
            this.driverPath = driverPath;
            this.timeoutSeconds = timeoutSeconds;
        }

        internal bool InitializeDriver()
        {
            try
            {
                // The comparison is case-sensitive, so "Chrome" skips this branch and returns
                // false without logging an error.
                if (browserName.Equals("chrome"))
                {
                    Logger.Info("Checking for ChromeDriver executable", false);
                    // The file check only decides whether to try connecting; the driver object
                    // itself talks to a WebDriver endpoint on local port 9515 rather than starting
                    // the executable at driverPath.
                    if (DriverExists(driverPath, "ChromeDriver.exe"))
                    {
                        Logger.Info("Creating " + browserName + " object", false);
                        ChromeOptions options = new ChromeOptions();
                        // Removing the default "disable-default-apps" switch lets Chrome load its
                        // default apps, while the two added arguments start the window maximized
                        // and turn off the sandbox.
                        options.AddExcludedArgument("disable-default-apps");
                        options.AddArgument("start-maximized");
                        options.AddArguments("--no-sandbox");
                        driver = new OpenQA.Selenium.Remote.RemoteWebDriver(new Uri("http://localhost:9515"), options);
                        return true;
                    }
                    else
                    {
                        Logger.Error(browserName + " Web Driver executable is not found at " + driverPath, false);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure while building the options or connecting lands here, so the caller
                // only sees false and must read the log for the cause.
                Logger.Error("Initialize WebDriver falied for Browser " + browserName + " & Driver Path is " + driverPath + ".", false);
                Logger.Error(ex.ToString(), false);
                return false;
            }
        }

        private bool DriverExists(string folder, string fileName)
        {
            try
            {
                // The path is joined with a Windows backslash, so a folder of C:\drivers becomes
                // C:\drivers\ChromeDriver.exe; File.Exists returns false instead of throwing for a
                // missing file or malformed path.
                return System.IO.File.Exists(folder + "\\" + fileName);
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Wraps text as an XPath 1.0 string literal, which has no escape character. "abc" becomes
        /// 'abc', and it's becomes "it's". Text holding both quote kinds is split at each
        /// apostrophe and joined with concat, so a'b"c becomes concat('a', "'", 'b"c'). An empty
        /// string gives '', and null throws on Contains.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        internal bool OpenUrl(string url,
            int pageLoadTimeout)
        {
            try
            {
                // Setting Url navigates the browser; the readiness check that follows decides the
                // result, so a navigation that throws returns false with only the exception
                // message logged.
                driver.Url = url;
                return WaitForPageLoad(pageLoadTimeout);
            }
            catch (Exception ex)
            {
                Logger.Error("OpenBrowser Failed: " + ex.Message, false);
            }
            return false;
        }

        internal bool WaitForPageLoad(int pageLoadTimeout)
        {
            bool isLoaded = false;
            // pageLoadTimeout is read as whole seconds, so 30 gives a 30-second wait.
            TimeSpan timeSpan = new TimeSpan(0, 0, pageLoadTimeout);
            WebDriverWait wait = new WebDriverWait(driver, timeSpan);
            try
            {
                var jsExecutor = driver as IJavaScriptExecutor;
                if (jsExecutor == null)
                {
                    Logger.Error("Driver must support javascript execution.", false);
                    return isLoaded;
                }
                // Until calls this function repeatedly until it returns true or the wait times
                // out. Returning true from the two catch blocks ends the wait early when the
                // browser or driver connection is gone, but isLoaded stays false there, so the
                // method still reports failure.
                Func<IWebDriver, bool> waitForPageToLoad = delegate (IWebDriver webDriver)
                {
                    try
                    {
                        // document.readyState reaches "complete" once the document and its
                        // subresources have loaded; earlier states like "loading" or "interactive"
                        // make the function return false so polling continues.
                        string state = jsExecutor.ExecuteScript("if (document.readyState) return document.readyState;").ToString();
                        isLoaded = state.ToLower() == "complete";
                        return isLoaded;
                    }
                    catch (InvalidOperationException invalidOperation)
                    {
                        isLoaded = false;
                        return invalidOperation.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException driverException)
                    {
                        isLoaded = false;
                        return driverException.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception)
                    {
                        isLoaded = false;
                        // Still not ready
                        return false;
                    }
                };
                // The bool from Until is not used; the result comes from isLoaded, which the
                // delegate sets as a side effect on its last call.
                bool pageReady = wait.Until(waitForPageToLoad);
            }
            catch (WebDriverTimeoutException)
            {
                // Until throws this when pageLoadTimeout elapses without the function returning
                // true, which the method turns into a false result.
                Logger.Error("Waiting for Page Load has timed out.", false);
                isLoaded = false;
            }
            catch (Exception)
            {
                isLoaded = false;
            }
            return isLoaded;
        }

        bool IsElementVisible(string elementId)
        {
            IWebElement element = null;
            try
            {
                WebDriverWait wait = new WebDriverWait(driver,
                    new TimeSpan(0, 0, timeoutSeconds));
                // ElementIsVisible needs the element both present and displayed; a timeout or any
                // other exception is swallowed, leaving element null and the result false.
                element = wait.Until(ExpectedConditions.ElementIsVisible(By.Id(elementId)));
            }
            catch (Exception) { }
            if (element != null)
                return true;
            return false;
        }

        internal string DetectLoginPage(int maxTries)
        {
            string loginPageType = "unknown";
            Logger.Info("Detecting login page", false);
            // Each try checks both form layouts once and then sleeps one second, so maxTries of 5
            // gives about five seconds of detection; a maxTries of zero or less skips the loop and
            // returns "unknown".
            for (int i = 1; i <= maxTries; i++)
            {
                IWebElement appStreamSubmit = null, oktaSubmit = null;
                IWebElement appStreamUserName = null, oktaUserName = null;
                try
                {
                    // FindElement throws when nothing matches, so each lookup gets its own try
                    // block and a missing element simply stays null.
                    appStreamSubmit = driver.FindElement(
                        By.XPath("//button[@id='signupSubmit']"));
                }
                catch (Exception) { }
                try { appStreamUserName = driver.FindElement(By.Id("signupEmail")); }
                catch (Exception) { }
                try { oktaSubmit = driver.FindElement(By.Id("okta-signin-submit")); }
                catch (Exception) { }
                try { oktaUserName = driver.FindElement(By.Id("okta-signin-username")); }
                catch (Exception) { }
                // A layout counts only when both its submit button and its user-name field are
                // present, and the "AS" pair is checked before the "OKTA" pair if both happen to
                // match.
                if (appStreamSubmit != null && appStreamUserName != null)
                {
                    loginPageType = "AS";
                    break;
                }
                else if (oktaSubmit != null && oktaUserName != null)
                {
                    loginPageType = "OKTA";
                    break;
                }
                Logger.Info("Try #" + i + ": Still detecting login page...", false);
                System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
            }
            return loginPageType;
        }

        internal bool SubmitCredentials(string loginPageType,
            string domain, string userName,
            string encryptedPassword, int timeout)
        {
            Logger.Info("Submitting User Credentials", false);
            IWebElement userNameTextBox = null;
            IWebElement passwordTextBox = null;
            IWebElement loginButton = null;
            string fullUserName = String.Empty;
            bool loginSuccess = true;

            // Any page type other than the two known values leaves all three elements null, so
            // every step below fails and the method returns false.
            if (loginPageType.Equals("AS"))
            {
                Logger.Info("Getting Login button from AppStream page", false);
                try
                {
                    loginButton = driver.FindElement(
                        By.XPath("//button[@id='signupSubmit']"));
                }
                catch (Exception) { }
                Logger.Info("Getting UserName textbox", false);
                try { userNameTextBox = driver.FindElement(By.Id("signupEmail")); }
                catch (Exception) { }
                Logger.Info("Getting Password textbox", false);
                try { passwordTextBox = driver.FindElement(By.Id("signupPassword")); }
                catch (Exception) { }
            }
            else if (loginPageType.Equals("OKTA"))
            {
                Logger.Info("Getting Login button from OKTA page", false);
                try { loginButton = driver.FindElement(By.Id("okta-signin-submit")); }
                catch (Exception) { }
                Logger.Info("Getting UserName textbox", false);
                try { userNameTextBox = driver.FindElement(By.Id("okta-signin-username")); }
                catch (Exception) { }
                Logger.Info("Getting Password textbox", false);
                try { passwordTextBox = driver.FindElement(By.Id("okta-signin-password")); }
                catch (Exception) { }
            }

            if (domain.Length > 0 && !domain.ToLower().Equals("none"))
                fullUserName = domain + "\\" + userName;
            else fullUserName = userName;

            try
            {
                Logger.Debug("Setting UserName : " + fullUserName, false);
                if (userNameTextBox != null)
                {
                    userNameTextBox.SendKeys(fullUserName);
                }
                else
                {
                    Logger.Error("UserName textbox not found", false);
                    // loginSuccess is set to false on every failure path and stays true only when
                    // all three steps succeed.
                    loginSuccess = false;
                }
            }
            catch (Exception)
            {
                loginSuccess = false;
            }

            // Each step runs even when an earlier one failed, so the password is typed and the
            // button clicked even if the user-name field was missing.
            try
            {
                Logger.Debug("Setting Password : *********", false);
                if (passwordTextBox != null)
                {
                    // The stored value passes through Utilities.DecodePassword before typing, and
                    // the log line above masks it.
                    passwordTextBox.SendKeys(Utilities.DecodePassword(encryptedPassword));
                }
                else
                {
                    Logger.Error("Password textbox not found", false);
                    loginSuccess = false;
                }
            }
            catch (Exception)
            {
                loginSuccess = false;
            }

            try
            {
                if (loginButton != null)
                {
                    // The click goes through injected script, which fires the element's click in
                    // the page without WebDriver's own checks that the element is visible and not
                    // covered.
                    Logger.Debug("Click Login button", false);
                    ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", loginButton);
                }
                else
                {
                    Logger.Error("Login button not found", false);
                    loginSuccess = false;
                }
            }
            catch (Exception)
            {
                loginSuccess = false;
            }

            return loginSuccess;
        }

        internal bool WaitForProfilesLink(int timeout)
        {
            IWebElement element = null;
            try
            {
                WebDriverWait wait = new WebDriverWait(driver,
                    new TimeSpan(0, 0, timeout));
                // ElementToBeClickable needs an anchor whose title is exactly "Profiles" to be
                // displayed and enabled within timeout seconds; any failure gives false.
                element = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//a[@title='Profiles']")));
            }
            catch (Exception) { }
            if (element != null)
                return true;
            return false;
        }

        internal IWebElement FindResource(string catalogName,
            string resourceName, int timeout)
        {
            IWebElement resourceLink=null;
            // A catalog name of "none" in any letter case skips the catalog step and searches for
            // the resource on the current page.
            if (catalogName.ToLower() != "none")
            {
                Logger.Info("Try to find catalog \"" + catalogName + "\"", false);
                DateTime catalogStart = DateTime.Now;
                // Each pass waits up to two seconds for the link, so a timeout of 10 allows about
                // five passes. The loop stops after the first click; if no link is found before
                // the timeout, the resource search below still runs.
                while (DateTime.Now.Subtract(catalogStart).TotalSeconds <= timeout)
                {
                    try
                    {
                        // translate lowercases only A to Z in the link text, and the name is
                        // lowercased in C#, so the match ignores case for ASCII letters; other
                        // uppercase letters in the page text are not folded.
                        IWebElement catalogLink = new WebDriverWait(driver,
                            new TimeSpan(0, 0, 2)).Until(
                            ExpectedConditions.ElementToBeClickable(By.XPath(
                            "//a[translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = "
                            + ToXPathLiteral(catalogName.ToLower()) + "]")));
                        if (catalogLink != null)
                        {
                            Logger.Info("Click Catalog link", false);
                            ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", catalogLink);
                            break;
                        }
                    }
                    catch { }
                }
            }

            Logger.Info("Try to find resource \"" + resourceName + "\"", false);
            try
            {
                DateTime resourceStart = DateTime.Now;
                // The catalog phase and this phase each get the full timeout, so the whole call
                // can take about twice timeout seconds.
                while (DateTime.Now.Subtract(resourceStart).TotalSeconds <= timeout)
                {
                    try { 
                        // The resource is matched on its title attribute, not its visible text,
                        // with the same ASCII case folding as the catalog link.
                        resourceLink = driver.FindElement(By.XPath(
                        "//a[translate(@title, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = "
                        + ToXPathLiteral(resourceName.ToLower()) + "]"));
                        // A link that exists but is hidden or disabled does not count; the loop
                        // resets it to null and retries after two seconds, so null is returned
                        // when no usable link appears in time.
                        if (resourceLink != null && resourceLink.Displayed && resourceLink.Enabled)
                            break;
                    }
                    catch { }
                    resourceLink = null;
                    Logger.Info("Try to find resource: " + resourceName, false);
                    System.Threading.Thread.Sleep(new TimeSpan(0, 0, 2));
                }
            }
            catch { }
            return resourceLink;
        }

        internal bool LaunchResource(object resourceElement, string resourceName, 
            int timeout, bool performActions)
        {
            // The cast throws for an object that is not an IWebElement, and a null element throws
            // on Click; the outer catch turns either case into false.
            IWebElement resourceLink = (IWebElement)resourceElement;
            bool resourceStreaming = false;
            bool session_success = false;

            try
            {
                // The start time is taken before the click, so the reported launch time includes
                // the click and both polling phases.
                DateTime connectStart = DateTime.Now;

                Logger.Info("Clicking resource " + resourceName, false);
                resourceLink.Click();
                Logger.Debug("Connect Started at " + connectStart, false);
                Logger.Info("Looking for a session, time out is " + timeout + " seconds.", false);
                Logger.Info("Waiting for a connection", false);

                try
                {
                    DateTime dNow = DateTime.Now;
                    // Phase one polls once a second for up to timeout seconds until the element
                    // with id dcv-display is present with a non-zero size.
                    while (DateTime.Now.Subtract(dNow).TotalSeconds <= timeout)
                    {
                        try
                        {
                            // Checking for DCV display
                            IWebElement display = driver.FindElement(
                            By.XPath("//div[@id='dcv-display']"));
                            if (display != null)
                            {
                                // Checking for DCV display height and width
                                if (!display.Size.IsEmpty)
                                {
                                    resourceStreaming = true;
                                    break;
                                }
                            }
                        }
                        catch { }
                        System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
                    }
                }
                catch { }

                if (resourceStreaming)
                {
                    Logger.Debug("Session is connected", false);
                    DateTime dNow = DateTime.Now;
                    System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
                    // Phase two gets its own full timeout, so launching can take about twice
                    // timeout seconds before the canvas check gives up; only a canvas inside that
                    // display with a non-zero size sets the result to true.
                    while (DateTime.Now.Subtract(dNow).TotalSeconds <= timeout)
                    {
                        try
                        {
                            // Checking for Canvas display
                            IWebElement canvasElm = driver.FindElement(By.XPath("//div[@id='dcv-display']/canvas"));
                            if (canvasElm != null)
                            {
                                if (!canvasElm.Size.IsEmpty)
                                {
                                    session_success = true;
                                    break;
                                }
                            }
                        }
                        catch { }
                        System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
                    }

                    if (session_success)
                    {
                        try
                        {
                            DateTime dtmNow = DateTime.Now;
                            // Utilities.GetElapsedSeconds measures from before the click to now,
                            // and the optional actions run only when that value is above zero.
                            double time_taken = Utilities.GetElapsedSeconds(connectStart, dtmNow, false, 0);
                            if (time_taken > 0)
                            {
                                Logger.Debug("Time taken to launch App is: " + time_taken + " sec(s)", false);
                                // timeout / 2 uses integer division, so a timeout of 45 holds the
                                // session for 22 seconds before any actions.
                                System.Threading.Thread.Sleep(new TimeSpan(0, 0, timeout / 2));
                                if (performActions)
                                {
                                    // Exceptions from this wait or the actions are swallowed, so
                                    // once the canvas was seen the method still returns true.
                                    Utilities.PerformResourceActions(false);
                                }
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        Logger.Error("Unable to confirm '" + resourceName + "' is launched in this session.", false);
                        // On either failure path Utilities.PerformResourceActions(false) runs
                        // regardless of performActions, and the method returns false.
                        Utilities.PerformResourceActions(false);
                    }
                }
                else
                {
                    Logger.Error("We are unable to confirm if session launched successfully for "
                        + resourceName + ". You can also manually try launching '" + resourceName + "' to see the error being generated.", false);
                    Utilities.PerformResourceActions(false);
                }
            }
            catch { }
            return session_success;
        }

        internal void Logoff(bool force, int timeout)
        {
            bool foundlo_link = false;
            By lo_locator = null;
            Logger.Info("Getting log off link", false);
            try
            {
                // The three log-off controls are tried in this order; the first one found and
                // clicked sets lo_locator, which the wait loop below uses to tell when the link
                // has gone.
                lo_locator = By.Id("userpool-logout");
                ((IJavaScriptExecutor)driver).ExecuteScript(
                    "arguments[0].click()", driver.FindElement(lo_locator));
                foundlo_link = true;
            }
            catch
            {
                try
                {
                    lo_locator = By.Id("catalog-end-session");
                    ((IJavaScriptExecutor)driver).ExecuteScript(
                        "arguments[0].click()", driver.FindElement(lo_locator));
                    foundlo_link = true;
                }
                catch
                {
                    try
                    {
                        lo_locator = By.Id("toolbar-end-session");
                        ((IJavaScriptExecutor)driver).ExecuteScript(
                            "arguments[0].click()", driver.FindElement(lo_locator));
                        foundlo_link = true;
                    }
                    catch
                    {
                    }
                }
            }

            // When no control was found the method returns at once without waiting; otherwise it
            // polls once a second for up to timeout seconds.
            if (foundlo_link)
            {
                DateTime dNow = DateTime.Now;
                while (DateTime.Now.Subtract(dNow).TotalSeconds <= timeout)
                {
                    // Modal ok button
                    try
                    {
                        // A confirmation dialog's OK button gets half a second to become clickable
                        // on each pass and is clicked if it appears.
                        IWebElement okButton = new WebDriverWait(driver, new TimeSpan(0, 0, 0, 0, 500)).Until(
                            ExpectedConditions.ElementToBeClickable(By.XPath("//button[@id='modal-alert-ok']")));
                        if (okButton != null)
                        {
                            ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", okButton);
                        }
                    }
                    catch { }

                    IWebElement logoffLink = null;
                    try
                    {
                        logoffLink = driver.FindElement(lo_locator);
                    }
                    catch { }
                    // Log-off counts as done when the clicked control can no longer be found. If
                    // it is still present after timeout seconds, the method returns without
                    // logging anything.
                    if (logoffLink == null)
                    {
                        Logger.Info("Logoff successfully", false);
                        System.Threading.Thread.Sleep(new TimeSpan(0, 0, 2));
                        return;
                    }
                    System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
                }
            }
        }

        internal void QuitDriver()
        {
            try
            {
                // The null check covers a session whose InitializeDriver never connected; errors
                // from Quit are swallowed.
                if (driver != null)
                {
                    driver.Quit();
                }
            }
            catch (Exception) { }
        }

        internal void KillChromeDriverProcesses()
        {
            string processName = "ChromeDriver";
            try
            {
                // Every process named ChromeDriver that this call can see is killed, not only one
                // started for this session.
                Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    if (process != null)
                    {
                        if (!process.HasExited)
                            process.Kill();
                    }
                    // Each process gets up to 10 seconds to exit. An exception anywhere ends the
                    // loop for the remaining processes, but Utilities.CleanupProcesses still runs
                    // afterward.
                    var exited = process.WaitForExit(10000);
                    process.Dispose();
                }
            }
            catch
            { }
            Utilities.CleanupProcesses();
        }
    }
}
