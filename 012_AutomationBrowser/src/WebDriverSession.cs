/*
 * Drives one Chrome browser through Selenium to sign a user in to a web portal, open a resource
 * from it, time how long the resource takes to load, and sign out again. The driver field is
 * shared by all the page methods, so InitializeDriver must succeed before they are used, and
 * CloseDriver or KillChromeDriverProcesses ends the session. The page steps follow the portal's
 * controls: the user-name form (userStoreFormSubmit), an optional passcode step, the password form
 * and signIn, the user menu (dropdown-carat), a resource link, and signout-link. Most steps report
 * their outcome through a return value or a log line instead of throwing. Waits use WebDriverWait
 * with element conditions, or polling loops bounded by a number of seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Interactions;
using System.Linq;
using System.Threading;

namespace Automation.Browser
{
    /// <summary>
    /// Keeps the driver folder, the browser name and a default wait in seconds. IsLoginFormVisible
    /// and FindResourceLink use that default, while the other waits take their seconds from the
    /// caller.
    /// </summary>
    class WebDriverSession
    {
        /// <summary>
        /// Null until InitializeDriver succeeds. CloseDriver is the only method that checks it for
        /// null.
        /// </summary>
        IWebDriver driver;
        /// <summary>
        /// Compared case-sensitively with "chrome" in InitializeDriver, so a value such as "Chrome"
        /// creates no driver.
        /// </summary>
        string BrowserType = string.Empty;
        string DriverPath = string.Empty;
        /// <summary>
        /// Bounds the login-form wait and the resource-link search loop. The constructor always
        /// overwrites the 15.
        /// </summary>
        int defatult_Seconds_To_Load = 15;

        /// <summary>
        /// Private, so outside code must use the three-argument constructor.
        /// </summary>
        WebDriverSession() { }

        /// <summary>
        /// Only stores values. No browser starts until InitializeDriver runs.
        /// </summary>
        internal WebDriverSession(string sWebDriverPath, string sBrowserType, int iseconds)
        {
            BrowserType = sBrowserType;
            DriverPath = sWebDriverPath;
            defatult_Seconds_To_Load = iseconds;
        }

        /// <summary>
        /// Returns true only when the browser name is "chrome", ChromeDriver.exe exists in
        /// DriverPath and the remote session opens. Any other browser name returns false with no
        /// log line, and exceptions are logged in full and turned into false.
        /// </summary>
        internal bool InitializeDriver(bool ignoreCert)
        {           
            try
            {
                if (BrowserType.Equals("chrome"))
                {
                    Logger.WriteInfo("Checking for ChromeDriver executable", false);
                    if (CheckBrowserPath(DriverPath, "ChromeDriver.exe"))
                    {
                        Logger.WriteInfo("Creating " + BrowserType + " object", false);
                        ChromeOptions co = new ChromeOptions();
                        // Excludes disable-default-apps from the switches the driver would add by
                        // default.
                        co.AddExcludedArgument("disable-default-apps");
                        co.AddArgument("start-maximized");
                        co.AddArguments("--no-sandbox");
                        if (ignoreCert)
                        {
                            // When set, certificate errors on the portal do not stop navigation.
                            co.AcceptInsecureCertificates = true;                           
                        }
                        // Connects to a driver server on the local machine instead of launching
                        // one from DriverPath. The file check above only confirms the executable
                        // is there, so a server must already be listening; if none is, the
                        // constructor throws and the method returns false.
                        driver = new RemoteWebDriver(new Uri("http://localhost:9515"), co);
                        return true;
                    }
                    else
                    {
                        Logger.WriteError(BrowserType + " Web Driver executable is not found at " + DriverPath, false);
                    }
                }
                return false;
            }
            catch (Exception Ex)
            {
                Logger.WriteError("Initialize WebDriver falied for Browser " + BrowserType + " & Driver Path is " + DriverPath + ".", false);
                Logger.WriteError(Ex.ToString(), false);
                return false;
            }

        }

        // Check whether file present
        private Boolean CheckBrowserPath(string Path, string strFileName)
        {
            // Joins the folder and file name with a backslash. File.Exists returns false instead
            // of throwing for invalid paths, and the catch turns any other failure into false as
            // well.
            try
            {
                return System.IO.File.Exists(Path + @"\" + strFileName);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Setting Url navigates and blocks while the driver does its own load handling.
        /// WaitForPageLoad then checks document.readyState for up to iSeconds. Navigation errors
        /// are logged with their message and give false.
        /// </summary>
        internal bool OpenUrl(string URL, int iSeconds)
        {
            try
            {
                driver.Url = URL;
                return WaitForPageLoad(iSeconds);
            }
            catch (Exception ex)
            {
                Logger.WriteError("OpenBrowser Failed: " + ex.Message, false);
            }
            return false;
        }

        /// <summary>
        /// Polls document.readyState through WebDriverWait, which retries about every half second
        /// by default. Polling stops when the state reads "complete", when an error message shows
        /// the browser is unreachable, or when iSeconds have passed. A timeout is logged and yields
        /// false.
        /// </summary>
        internal bool WaitForPageLoad(int iSeconds)
        {
            bool PageReady = true;
            // iSeconds is taken as whole seconds; for example, 30 gives a 00:00:30 timeout.
            TimeSpan ts = new TimeSpan(0, 0, iSeconds);
            var wait = new WebDriverWait(driver, ts);
            try
            {
                IJavaScriptExecutor jsDriver = driver as IJavaScriptExecutor;
                if (jsDriver == null)
                {
                    Logger.WriteError("Driver must support javascript execution", false);
                    return (PageReady);
                }
                // The lambda reports readiness to WebDriverWait. PageReady is set on every
                // probe, so a later successful probe clears an earlier probe error.
                wait.Until(d =>
                {
                    try
                    {
                        // If the page has no document.readyState, the script returns null and
                        // ToString throws. The general catch below treats that as not ready yet.
                        PageReady = jsDriver.ExecuteScript("if (document.readyState) return document.readyState;").ToString().ToLower() == "complete";
                        return PageReady;
                    }
                    catch (InvalidOperationException e)
                    {
                        // Reaching the browser failed. The wait stops early only when the message
                        // says the browser is gone, and PageReady is false either way.
                        PageReady = false;
                        return e.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException e)
                    {
                        PageReady = false;
                        // A lost connection to the driver server ends the wait at once with
                        // PageReady false, instead of retrying until the timeout.
                        return e.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception)
                    {
                        // Any other probe error counts as not ready, and the wait keeps polling.
                        PageReady = false;
                        return false;
                    }
                });
            }
            catch (WebDriverTimeoutException)
            {
                Logger.WriteError("Waiting for Page Load has timed out.", false);
                PageReady = false;
            }
            catch
            {
                // Any other failure of the wait also reports the page as not ready.
                PageReady = false;
            }
            return PageReady;
           
        }

        /// <summary>
        /// Waits up to the default seconds for the userStoreFormSubmit element to become visible. A
        /// timeout or any other error leaves the element null and gives false.
        /// </summary>
        internal bool IsLoginFormVisible()
        {
            Logger.WriteInfo("Waiting for VMware Workspace login form", false);
            IWebElement ElementLoginButton = null;
            try
            {
                ElementLoginButton = new WebDriverWait(driver, new TimeSpan(0, 0, defatult_Seconds_To_Load)).Until(ExpectedConditions.ElementIsVisible(By.Id("userStoreFormSubmit")));
            }
            catch {
            }

            if (ElementLoginButton != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true on failure and false on success, the reverse of the other bool methods
        /// here. It waits for the user-name submit button, types the user name and clicks it, and
        /// fills the passcode step when one is asked for. It then waits for the password box, types
        /// the password and checks that a signIn control exists. It does not click signIn;
        /// ClickSignIn does that.
        /// </summary>
        internal bool SubmitCredentials(string sUserName, string sPassword, string sSecurePassword, int iSeconds)
        {

            Logger.WriteInfo("Submitting User Credentials", false);
            IWebElement ElementUserName = null;
            IWebElement ElementPassword = null;
            IWebElement ElementSecurePassword = null;
            bool bFailed = false;
            IWebElement ElementUserSubmit = null;
            IWebElement ElementLoginButton = null;

            Logger.WriteInfo("Getting User-Submit button from VMware Workspace page", false);
            try
            {
                // Only the submit button is waited for. The user box is then looked up once with
                // FindElement, which throws at once if the box is not present.
                ElementUserSubmit = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds)).Until(ExpectedConditions.ElementIsVisible(By.Id("userStoreFormSubmit")));
            }
            catch (Exception)
            {
                Logger.WriteError("User-Submit button not found", false);
                bFailed = true;
                return bFailed;
            }

            Logger.WriteInfo("Getting UserName textbox", false);
            try
            {
                ElementUserName = driver.FindElement(By.Id("userInput"));
            }
            catch (Exception)
            {
                Logger.WriteError("UserName textbox not found", false);
                bFailed = true;
                return bFailed;
            }

            Logger.WriteDetail("Setting UserName : " + sUserName, false);
            if (ElementUserName != null)
            {
                ElementUserName.SendKeys(sUserName);
            }
            Logger.WriteDetail("Clicking User-Submit button", false);
            try {
                ElementUserSubmit.Click();
            }
            catch 
            {
                bFailed = true;
                return bFailed;
            }

            // The passcode step runs only when sSecurePassword is non-empty and not "none" in any
            // letter case; for example, "NONE" skips it.
            if (!string.IsNullOrEmpty(sSecurePassword))
            {
                if (!sSecurePassword.ToLower().Equals("none"))
                {
                    Logger.WriteInfo("Getting Secure Login button from Horizon page", false);
                    try
                    {
                        // In this step the signIn id belongs to the passcode form's button. The
                        // same id is looked up again after the password box appears.
                        ElementLoginButton = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds)).Until(ExpectedConditions.ElementIsVisible(By.Id("signIn")));
                    }
                    catch
                    {
                        Logger.WriteError("Secure Log on button not found", false);
                        bFailed = true;
                        return bFailed;
                    }

                    Logger.WriteInfo("Getting Secure Password textbox", false);
                    try
                    {
                        ElementSecurePassword = driver.FindElement(By.Id("passcode"));
                    }
                    catch (Exception)
                    {
                        Logger.WriteError("Secure Password textbox not found", false);
                        bFailed = true;
                        return bFailed;
                    }

                    Logger.WriteDetail("Setting Secure Password : *********", false);
                    if (ElementSecurePassword != null)
                    {
                        // Both secrets pass through BrowserHelper.Decode only at the moment they
                        // are typed.
                        ElementSecurePassword.SendKeys(BrowserHelper.Decode(sSecurePassword));
                    }

                    Logger.WriteDetail("Click Secure Login Button", false);
                    if (ElementLoginButton != null)
                    {
                        ElementLoginButton.Click();
                    }

                }
            }

            Logger.WriteInfo("Getting Password textbox", false);
            try
            {
                // A wait is used here instead of a direct lookup because the password box appears
                // only after the earlier click moves the page on.
                ElementPassword = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds)).Until(ExpectedConditions.ElementIsVisible(By.Id("password")));
            }
            catch (Exception)
            {
                Logger.WriteError("Password textbox not found", false);
                bFailed = true;
                return bFailed;
            }

            Logger.WriteDetail("Setting Password : *********", false);
            if (ElementPassword != null)
            {
                ElementPassword.SendKeys(BrowserHelper.Decode(sPassword));
            }

            Logger.WriteInfo("Getting LogOn button from VMware Workspace page", false);
            try
            {
                // Only confirms that a signIn control exists. The element is neither kept nor
                // clicked, so a missing button is the last way this method can fail.
                IWebElement ElementLogOnButton = driver.FindElement(By.Id("signIn"));
            }
            catch (Exception)
            {
                Logger.WriteError("LogOn button not found", false);
                bFailed = true;
                return bFailed;
            }

            return bFailed;
        }

        /// <summary>
        /// Clicks signIn through JavaScript instead of IWebElement.Click, which skips Selenium's
        /// visibility and interactability checks. True means the script ran, not that sign-in
        /// worked. If the element is missing, getElementById returns null, the script throws, and
        /// the method returns false.
        /// </summary>
        internal bool ClickSignIn()
        {
            try
            {
                ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('signIn').click()");
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// True once dropdown-carat is visible and enabled within iSeconds. This is the same menu
        /// that Logoff opens.
        /// </summary>
        internal bool WaitForUserMenu(int iSeconds)
        {
            try
            {
                IWebElement ElementAppCarousel = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds)).Until(ExpectedConditions.ElementToBeClickable(By.Id("dropdown-carat")));
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Repeats one-second waits for a clickable link paragraph whose title matches sLookFor
        /// regardless of case, until one is found or the default seconds pass. It returns null if
        /// nothing is found. For example, with 15 seconds it makes roughly fifteen failed
        /// one-second tries and then returns null. A null sLookFor throws in ToLower, is swallowed,
        /// and also gives null.
        /// </summary>
        internal IWebElement FindResourceLink(string sLookFor)
        {
            IWebElement ElementApp = null;
            try
            {
                DateTime dtDateTimeNow = DateTime.Now;
                while (DateTime.Now.Subtract(dtDateTimeNow).TotalSeconds <= defatult_Seconds_To_Load)
                {
                    try
                    {
                        // XPath 1.0 has no lower-case function, so translate folds A–Z in the
                        // title while the search text is lowered in C#. Only ASCII capitals are
                        // folded on the title side.
                        ElementApp = new WebDriverWait(driver, new TimeSpan(0, 0, 1)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//a/p[translate(@title, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = " + ToXPathLiteral(sLookFor.ToLower()) + "]")));
                    }
                    catch { }
                    if (ElementApp != null)
                    { 
                        break;
                    }
                }
            }
            catch{
            }
           
            return ElementApp;
        }

        /// <summary>
        /// Builds an XPath string literal for any text. It uses single quotes when the text has
        /// none, double quotes when it has single but no double quotes, and otherwise concat of
        /// pieces. Example: it's "x" becomes concat('it',"'",'s "x"').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Casts objectResource to IWebElement before the try, so a different type throws to the
        /// caller. Inside the try, it clicks the link and waits up to iSeconds_For_Launch for a
        /// second window handle. It then switches to the newest window, types domain credentials if
        /// asked, waits for page load and a body element, and logs the seconds since the click.
        /// Failures inside the try are logged instead of thrown.
        /// </summary>
        internal void ConnectResource(string sResourceName, object objectResource, int iSeconds_For_Launch, int iSeconds_PageLoad, bool bDomainPassThroughAuth, string sDomain, string sPassword)
        {
            IWebElement ElementResource = (IWebElement)objectResource;
            bool bSwitchedTo = false;
            try
            {
                if (ElementResource != null)
                {
                    DateTime dtStarTime = DateTime.Now;
                    Logger.WriteInfo("Clicking resource " + sResourceName, false);
                    ElementResource.Click();
                    Logger.WriteDetail("Connect Started at " + dtStarTime, false);

                    DateTime dtDateTimeNow = DateTime.Now;
                    // Checks once a second, so with iSeconds_For_Launch at 20 it gives up after
                    // about 21 checks.
                    while (DateTime.Now.Subtract(dtDateTimeNow).TotalSeconds <= iSeconds_For_Launch)
                    {
                        if (driver.WindowHandles != null)
                        {
                            if (driver.WindowHandles.Count > 1)
                            {
                                bSwitchedTo = true;
                                break;
                            }
                        }
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                    }

                    if (bSwitchedTo)
                    {
                        Logger.WriteDetail(sResourceName + " is connected", false);
                        // WindowHandles.Last is taken as the newest tab. The driver's focus moves
                        // there, so the waits below act on the resource page.
                        IWebDriver tabPage = driver.SwitchTo().Window(driver.WindowHandles.Last());

                        if (bDomainPassThroughAuth)
                        {
                            // Runs before the load check and types through keystrokes into the
                            // active window, not through Selenium.
                            DomainPassThroughAuth(sDomain, BrowserHelper.Decode(sPassword));
                        }

                        if (WaitForPageLoad(iSeconds_PageLoad))
                        {
                            IWebElement ElementBodyResourcePage = null;
                            try
                            {
                                ElementBodyResourcePage = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds_For_Launch)).Until(ExpectedConditions.ElementExists(By.TagName("body")));
                            }
                            catch { }
                            if (ElementBodyResourcePage != null)
                            {
                                // Measured from before the click, so the time includes opening the
                                // tab, the load waits and, with pass-through enabled, about 18
                                // seconds of pauses between keystrokes.
                                double dblTime_In_Seconds = (DateTime.Now - dtStarTime).TotalSeconds;
                                if (dblTime_In_Seconds > 0)
                                {
                                    Logger.WriteDetail("Time taken to launch App is: " + dblTime_In_Seconds + " sec(s)", false);
                                    // After logging, holds the resource open for another
                                    // iSeconds_For_Launch seconds; for example, 20 more seconds
                                    // when that value is 20.
                                    Thread.Sleep(new TimeSpan(0, 0, iSeconds_For_Launch));
                                }
                            }
                            else {
                                Logger.WriteError("Failed to load resource page", false);
                            }
                        }
                        else
                        {
                            Logger.WriteError(BrowserType + " Browser did not repsond Page Ready within time allotted", false);
                        }
                    }
                    else
                    {
                        Logger.WriteError("Failed to launch resource in new tab", false);
                    }
                }
                else
                {
                    Logger.WriteError("App resource is Null", false);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("Connect resource failed: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Activates the Chrome window, then sends the domain, "{TAB}", the password, "{TAB}" and
        /// "~", pausing three seconds after each. That adds up to about 18 seconds. Errors are
        /// swallowed.
        /// </summary>
        private void DomainPassThroughAuth(string sDomain, string sPassword)
        {
            Logger.WriteInfo("Domain Pass-Through Authentication(Single Sign-On) is enabled", false);
            try
            {
                BrowserHelper.ActivateWindow("chrome");
                Thread.Sleep(new TimeSpan(0, 0, 3));
                BrowserHelper.SendKeys(sDomain);
                Thread.Sleep(new TimeSpan(0, 0, 3));
                BrowserHelper.SendKeys("{TAB}");
                Thread.Sleep(new TimeSpan(0, 0, 3));
                BrowserHelper.SendKeys(sPassword);
                Thread.Sleep(new TimeSpan(0, 0, 3));
                BrowserHelper.SendKeys("{TAB}");
                Thread.Sleep(new TimeSpan(0, 0, 3));
                BrowserHelper.SendKeys("~");
                Thread.Sleep(new TimeSpan(0, 0, 3));
                // Points the driver at the newest window again after the typing.
                IWebDriver tabPage = driver.SwitchTo().Window(driver.WindowHandles.Last());
            }
            catch
            {
            }
        }

        /// <summary>
        /// When bLogOff is true, closes the newest tab if more than one is open and returns focus
        /// to the first. Whatever bLogOff is, it then opens the user menu and clicks signout-link,
        /// falling back to a JavaScript click. Finally it polls once a second, for up to
        /// iSeconds_For_Loff, for a visible signIn or userStoreFormSubmit control as proof of
        /// sign-out.
        /// </summary>
        internal void Logoff(bool bLogOff, int iSeconds_For_Loff)
        {
            IWebElement ElementAppCarousel = null;
            bool bFoundCarousel = false;
            IWebElement ElementLogOff = null;
            bool bLoggedOf = false;

            if (bLogOff)
            {
                if (driver.WindowHandles != null)
                {
                    if (driver.WindowHandles.Count > 1)
                    {
                        Logger.WriteInfo("Close the current tab and switch back to first tab", false);
                        // Close leaves the driver without a current window, so the switch to the
                        // first handle below is needed before any further lookup.
                        driver.SwitchTo().Window(driver.WindowHandles.Last()).Close();
                    }
                }
                IWebDriver tabPage = driver.SwitchTo().Window(driver.WindowHandles.First());
            }
            try
            {
                ElementAppCarousel = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds_For_Loff)).Until(ExpectedConditions.ElementToBeClickable(By.Id("dropdown-carat")));
                if (ElementAppCarousel != null)
                {
                    ElementAppCarousel.Click();
                    bFoundCarousel = true;
                    Logger.WriteInfo("User DropDown menu element is found and click on it", false);
                }
            }
            catch (Exception)
            {
            }
            if (bFoundCarousel)
            {
                Logger.WriteInfo("Getting log off link", false);
                try
                {
                    // Each phase can use the full iSeconds_For_Loff. With 10 seconds, the menu
                    // wait, the link wait and the confirmation loop can take up to about 30
                    // seconds together.
                    ElementLogOff = new WebDriverWait(driver, new TimeSpan(0, 0, iSeconds_For_Loff)).Until(ExpectedConditions.ElementToBeClickable(By.Id("signout-link")));
                    if (ElementLogOff != null)
                    {
                        ElementLogOff.Click();
                        bLoggedOf = true;
                        Logger.WriteInfo("Found the logoff element and click on it", false);
                    }
                }
                catch (Exception)
                {
                }
                // The JavaScript click covers a link that exists but is not yet clickable. If the
                // element is missing, the script throws and bLoggedOf stays false.
                if (!bLoggedOf)
                {
                    try
                    {
                        ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('signout-link').click()");
                        bLoggedOf = true;
                        Logger.WriteInfo("Found the logoff element and click on it", false);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Without a click on signout-link, no confirmation is tried and nothing is logged
            // about the result.
            if (bLoggedOf)
            {
                IWebElement element_validate_logoff = null;
                bool validate_logoff = false;
                DateTime dtDateTimeNow = DateTime.Now;
                while (DateTime.Now.Subtract(dtDateTimeNow).TotalSeconds <= iSeconds_For_Loff)
                {
                    element_validate_logoff = null;
                    try
                    {
                        // FindElement throws when nothing matches, so a miss falls through to the
                        // second control. Each pass starts again from null.
                        element_validate_logoff = driver.FindElement(By.Id("signIn"));
                    }
                    catch
                    {
                        try
                        {
                            element_validate_logoff = driver.FindElement(By.Id("userStoreFormSubmit"));
                        }
                        catch { }
                    }
                    if (element_validate_logoff != null)
                    {
                        // An element that exists but is hidden does not count; the loop sleeps and
                        // tries again.
                        if (element_validate_logoff.Displayed)
                        {
                            validate_logoff = true;
                            break;
                        }
                    }
                    Thread.Sleep(new TimeSpan(0, 0, 1));
                }
                if (validate_logoff)
                {
                    Logger.WriteInfo("Logoff sucessfully", false);
                }
                else
                {
                    Logger.WriteInfo("Logoff timeout", false);
                }
            }

        }

        /// <summary>
        /// Quit ends the browser and the driver session. Errors are ignored, and driver is not
        /// reset to null.
        /// </summary>
        internal void CloseDriver()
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
        /// Kills every running process named ChromeDriver on the machine, not only this session's,
        /// and waits up to ten seconds for each to exit. It then calls
        /// BrowserHelper.ProcessCleanup, even if listing or killing the processes failed.
        /// </summary>
        internal void KillChromeDriverProcesses()
        {
            string ProcessName = "ChromeDriver";

            try
            {
                Process[] procs = Process.GetProcessesByName(ProcessName);
                foreach (Process proc in procs)
                {
                    if (proc != null)
                    {
                        if (!proc.HasExited)
                        {
                            proc.Kill();
                        }
                    }
                    // Also runs for processes that had already exited; WaitForExit returns at once
                    // for those.
                    bool exited = proc.WaitForExit(10000);
                    proc.Dispose();
                }
            }
            catch {
            }
            BrowserHelper.ProcessCleanup();
        }

    }
}
