/*
 * Drives a Chrome browser through Selenium to sign in to a mail web app, open a named folder or
 * resource, time how long it takes to show, and sign out. A session is built with a driver folder,
 * a browser name and a default timeout. InitializeDriver must succeed before the page methods run,
 * because they all use the driver it creates. A run goes OpenUrl, WaitForLoginForm,
 * SubmitCredentials, WaitForPostLogin, FindFolderElement, ClickResourceAndWait and SignOut, then
 * CloseBrowser and KillChromeDriverProcesses. Most steps take an aIsO365 flag that picks one of
 * two page layouts, each with its own element locators, and most failures are caught and turned
 * into false, null or a quiet return.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Support.UI;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace App.Logging
{
    /// <summary>
    /// Holds one WebDriver plus the settings used to create it. Because the parameterless
    /// constructor is private, callers in this assembly build it through the three-argument
    /// constructor.
    /// </summary>
    class BrowserSession
    {
        /// <summary>
        /// Set only when InitializeDriver succeeds. The page methods dereference it directly, so
        /// they need that call to have returned true first.
        /// </summary>
        IWebDriver mDriver;
        /// <summary>
        /// Compared with the exact, case-sensitive string "chrome". Any other value, including
        /// "Chrome", makes InitializeDriver return false without creating a driver.
        /// </summary>
        string mBrowser = string.Empty;
        /// <summary>
        /// Joined to the executable name with a backslash. For example, C:\drivers becomes
        /// C:\drivers\ChromeDriver.exe when checked.
        /// </summary>
        string mDriverPath = string.Empty;
        /// <summary>
        /// Seconds. It is read only by SignOut's first wait in the non-aIsO365 branch; every other
        /// wait takes its seconds from a method parameter.
        /// </summary>
        int mTimeout = 15;

        /// <summary>
        /// Private so a session can't be created without its browser, driver path and timeout.
        /// </summary>
        private BrowserSession()
        {
        }

        /// <summary>
        /// Stores the values without checking them. A null aBrowser makes the Equals call in
        /// InitializeDriver throw, which its catch logs and turns into false.
        /// </summary>
        internal BrowserSession(string aBrowserDriverPath, string aBrowser, int aTimeout)
        {
            mBrowser = aBrowser;
            mDriverPath = aBrowserDriverPath;
            mTimeout = aTimeout;
        }

        /// <summary>
        /// Returns true only when the browser is "chrome", the driver executable file exists and
        /// the remote session opens. A missing file or another browser name returns false after
        /// logging, and any exception is logged with its full text and also gives false.
        /// </summary>
        internal bool InitializeDriver(bool aAcceptInsecureCertificate)
        {
            try
            {
                if (mBrowser.Equals("chrome"))
                {
                    Logger.Info("Checking for ChromeDriver executable", false);
                    if (CheckForWebDriverExecuatble(mDriverPath, "ChromeDriver.exe"))
                    {
                        Logger.Info("Creating " + mBrowser + " object", false);
                        ChromeOptions options = new ChromeOptions();
                        // Removing this switch from the defaults ChromeDriver adds keeps the
                        // browser's default apps enabled.
                        options.AddExcludedArgument("disable-default-apps");
                        options.AddArgument("start-maximized");
                        // The sandbox switch is passed through unchanged to the browser process
                        // the driver launches.
                        options.AddArguments("--no-sandbox");
                        if (aAcceptInsecureCertificate)
                        {
                            Logger.Debug("Accept Insecure Certificate is enabled.", false);
                            // With this set, pages served with invalid or self-signed certificates
                            // load instead of stopping at the browser's certificate error page.
                            options.AcceptInsecureCertificates = true;
                        } 

                        // following code open Chrome through Localhost 9515 port  
                        mDriver = new RemoteWebDriver(new Uri("http://localhost:9515"), options);
                        // The file check above only decides whether to connect. The session itself
                        // is opened over HTTP to a driver that is expected to be listening at that
                        // local address.
                        return true;
                    }
                    else
                    {
                        Logger.Error(mBrowser + " Web Driver executable is not found at " + mDriverPath, false);
                    }
                }
                // Reached when the browser name isn't "chrome" or the executable wasn't found.
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("Initialize WebDriver falied for Browser " + mBrowser + " & Driver Path is " + mDriverPath + ".", false);
                Logger.Error(ex.ToString(), false);
                return false;
            }
        }

        /// <summary> 
        /// Checks for web driver executablein the given path
        /// </summary>
        /// <param name="aPath"></param>
        /// <param name="aFileName"></param>
        /// <returns></returns>
        bool CheckForWebDriverExecuatble(string aPath, string aFileName)
        {
            // Any failure while checking the path counts as the file not being there.
            try
            {
                // The file name is appended after a single backslash, so the check is for a file
                // directly inside aPath.
                if (File.Exists(aPath + "\\" + aFileName))
                {
                    return true;
                }
            }
            catch (Exception )
            {
            }
            return false;
        }

        /// <summary>
        /// Enters the Url of the web page in the browser address bar to navigate to the page given.
        /// </summary>
        /// <param name="aUrl"></param>
        internal bool OpenUrl(string aUrl, int aTimeOut)
        {
            // Navigation problems are logged and turned into false. Otherwise the result is
            // whatever WaitForPageLoad reports.
            try
            {
                // Setting Url makes the driver navigate. Readiness is then confirmed separately by
                // polling document.readyState.
                mDriver.Url = aUrl;
                return WaitForPageLoad(aTimeOut);
            }
            catch (Exception ex)
            {
                Logger.Error("OpenBrowser Failed: " + ex.Message, false);
            }
            return false;
        }

        /// <summary>
        /// waitForPageCompletion
        /// </summary>
        /// <returns></returns>
        internal bool WaitForPageLoad(int aTimeOut)
        {
            // Flag to handler the Webpage Load completed or not
            LoadResult objPageLoadstatus = new LoadResult();
            // A reference object lets the wait lambda and the outer catch blocks write the same
            // flag, which is returned at the end.
            objPageLoadstatus.Succeeded = false;

            // Check for Page Load Completion within the given number of seconds
            TimeSpan objTimeSpaninSec = new TimeSpan(0, 0, aTimeOut);

            // Initialize WebDriverWait Object with DriverInstance and Seconds in Interval 
            WebDriverWait objDriverWait = new WebDriverWait(mDriver, objTimeSpaninSec);

            try
            {
                //get the JavaScriptExecutor object with the driver instance
                IJavaScriptExecutor jsExec = mDriver as IJavaScriptExecutor;

                // The as-cast yields null when the driver can't run scripts, and the method then
                // gives up at once with false.
                if (jsExec == null)
                {
                    Logger.Error("Driver must support javascript execution.", false);
                    return objPageLoadstatus.Succeeded;
                }

                //check for "boolean" value, in case of page is ready and no error. 
                bool resultValue = objDriverWait.Until((driver1) =>
                {
                    try
                    {
                        // When document.readyState is missing, the script returns nothing,
                        // ToString throws on null, and the general catch below makes this poll
                        // count as not ready.
                        string readyState = (jsExec.ExecuteScript("if (document.readyState) return document.readyState;")).ToString();

                        // Lower-cased before comparing, so "loading" or "interactive" returns
                        // false and the wait polls again. Only "complete" stops it with success.
                        objPageLoadstatus.Succeeded = ((readyState.ToLower() == "complete") ? true : false);
                        return objPageLoadstatus.Succeeded;
                    }
                    catch (InvalidOperationException e)
                    {
                        //Window is no longer available
                        objPageLoadstatus.Succeeded = false;
                        // Returning true here ends the wait early while Succeeded stays false. A
                        // closed window then fails fast instead of polling until the timeout.
                        return e.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException e)
                    {
                        //Browser is no longer available
                        objPageLoadstatus.Succeeded = false;
                        // Same early exit for a browser that can no longer be reached. Other
                        // driver errors return false and polling continues.
                        return e.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception)
                    {
                        objPageLoadstatus.Succeeded = false;
                        // Any other error just means "not ready yet" for this poll.
                        return false;
                    }
                });
            }
            catch (WebDriverTimeoutException)
            {
                // Until throws this once the timeout passes without the lambda returning true. The
                // method then reports false.
                Logger.Error("Waiting for Page Load has timed out.", false);
                objPageLoadstatus.Succeeded = false;
            }
            catch
            {
                objPageLoadstatus.Succeeded = false;
            }

            // True only when the last poll read "complete".
            return objPageLoadstatus.Succeeded;
        }

        /// <summary>
        /// Returns true when the element with id aElementId becomes visible within aTimeOut
        /// seconds. A timeout or any other error leaves element null and gives false.
        /// </summary>
        private bool PageLoadCheck(string aElementId, int aTimeOut)
        {
            IWebElement element = null;
            try
            {
                WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aTimeOut));
                element = wait.Until(ExpectedConditions.ElementIsVisible(By.Id(aElementId)));
            }
            catch (Exception )
            {
            }
            if (element != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits for logon page elements to load
        /// </summary>
        /// <returns></returns>
        internal bool WaitForLoginForm(int aNumberOfWaitInSeconds, bool aIsO365)
        {
            IWebElement element;

            if (aIsO365)
            {
                Logger.Info("Waiting for Office365 Mail login form", false);
                string elementInputType = "submit";
                element = null;
                
                try
                {
                    WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfWaitInSeconds));
                    // The XPath is built from the local type value, giving
                    // //input[@type='submit'].
                    element = wait.Until(ExpectedConditions.ElementIsVisible(By.XPath("//input[@type='" + elementInputType + "']")));
                }
                catch (Exception )
                {
                }
                if (element != null)
                {
                    return true;
                }
                return false;
            }
            else
            {
                Logger.Info("Waiting for MS-Exchange Mail login form", false);
                if (PageLoadCheck("username", aNumberOfWaitInSeconds))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Submits credentials in logon page
        /// </summary>
        /// <param name="aUserId"></param>
        /// <param name="aPassword"></param>
        /// <returns></returns>
        internal bool SubmitCredentials(string aUserId, string aPassword, bool aIsO365, int aNumberOfWaitInSeconds)
        {
            Logger.Info("Submitting User Credentials", false);
            IWebElement emailTextBox = null;
            IWebElement passwordTextBox = null;
            IWebElement logonButton = null;
            IWebElement buttonNext = null;
            bool isError = false;
                        
            if (aIsO365)
            {
                Logger.Info("Getting Login Next button from MS-Office365 page", false);
                try
                {
                    // Get the Login Button to Enter the UserName in Next Page
                    buttonNext = mDriver.FindElement(By.XPath("//div/input[@type='submit']"));
                }
                catch
                {
                }

                Logger.Info("Getting UserID textbox", false);
                try
                {
                    // Get the UserName enter the Value
                    emailTextBox = mDriver.FindElement(By.Name("loginfmt"));
                }
                catch
                {
                }
                
                // A missing user box stops the whole method with true before anything is clicked.
                if (emailTextBox != null)
                {
                    Logger.Info("Setting UserID : " + aUserId, false);
                    emailTextBox.SendKeys(aUserId);
                }
                else
                {
                    Logger.Error("UserID textbox not found", false);
                    return isError = true;
                }

                // Get the Login Button to Enter the UserName
                if (buttonNext != null)
                {
                    Logger.Success("Click Next button", false);
                    IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                    // The JavaScript click fires on the element even when Selenium would refuse a
                    // native click, for example because another element covers it.
                    executor.ExecuteScript("arguments[0].click()", buttonNext);
                }
                else
                {
                    Logger.Error("Next button not found", false);
                    return isError = true;
                }

                // To make sure the login textbox popups in next page, wait for certain time
                Logger.Info("Getting Password textbox from Next page", false);
                // Each attempt waits up to 2 seconds, and the loop runs while elapsed time is at
                // most aNumberOfWaitInSeconds. With 10, that is about five attempts, and the last
                // can start near 10 s and end near 12 s.
                DateTime startTime = DateTime.Now;
                while (DateTime.Now.Subtract(startTime).TotalSeconds <= aNumberOfWaitInSeconds)
                {
                    try
                    {
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 2));
                        passwordTextBox = wait.Until(ExpectedConditions.ElementToBeClickable(By.Name("passwd")));
                    }
                    catch
                    {
                    }
                    if (passwordTextBox != null)
                    {
                        break;
                    }
                }

                if (passwordTextBox != null)
                {
                    Logger.Info("Setting Password : *********", false);
                    // The password passes through SecretHelper.Decode before typing, and the log
                    // line masks it.
                    passwordTextBox.SendKeys(SecretHelper.Decode(aPassword));
                }
                else
                {
                    Logger.Error("Password textbox not found", false);
                    return isError = true;
                }

                Logger.Info("Getting Login button", false);
                try
                {
                    // Sign-in button
                    logonButton = mDriver.FindElement(By.XPath("//div/input[@type='submit']"));
                }
                catch
                {
                }

                if (logonButton != null)
                {
                    Logger.Success("Click Login button", false);
                    IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                    executor.ExecuteScript("arguments[0].click()", logonButton);
                }
                else
                {
                    Logger.Error("Login button not found", false);
                    return isError = true;
                }
            }
            else
            {
                // Get the Login Button
                Logger.Info("Getting Login button from MS-Exchange page", false);

                // All three elements are located before anything is typed. If any one is missing,
                // the method returns true with nothing entered.
                try
                {
                    // Login Button
                    logonButton = mDriver.FindElement(By.ClassName("signinbutton"));
                }
                catch (Exception)
                {
                    Logger.Error("Log on button not found", false);
                    return isError = true;
                }

                Logger.Info("Getting UserID textbox", false);
                try
                {
                    // User Name
                    emailTextBox = mDriver.FindElement(By.Id("username"));
                }
                catch (Exception)
                {
                    Logger.Error("UserID textbox not found", false);
                    return isError = true;
                }

                Logger.Info("Getting Password textbox", false);
                try
                {
                    // Password
                    passwordTextBox = mDriver.FindElement(By.Id("password"));
                }
                catch (Exception)
                {
                    Logger.Error("Password textbox not found", false);
                    return isError = true;
                }

                Logger.Success("Setting UserID : " + aUserId, false);
                if (emailTextBox != null)
                {
                    emailTextBox.SendKeys(aUserId);
                }

                Logger.Success("Setting Password : *********", false);
                if (passwordTextBox != null)
                {
                    passwordTextBox.SendKeys(SecretHelper.Decode(aPassword));
                }

                Logger.Success("Click Login button", false);
                if (logonButton != null)
                {
                    // A native click is tried first. On any failure it falls back to a script
                    // click on the first element with class signinbutton, and only when both fail
                    // does the method report an error.
                    try
                    {
                        // Click Login button
                        logonButton.Click();
                    }
                    catch
                    {
                        try
                        {
                            // Use JavaScript() click() call to click button within webpage
                            IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                            executor.ExecuteScript("window.document.getElementsByClassName('signinbutton')[0].click()");
                        }
                        catch
                        {
                            return isError = true;
                        }
                    }
                }
            }

            // Still false here when no step returned early.
            return isError;
        }

        /// <summary>
        /// Click on Stay-Signed in Yes/No buttons
        /// </summary>
        /// <returns></returns>
        internal bool WaitForPostLogin(bool aIsO365, int aNumberOfWaitInSeconds)
        {
            if (aIsO365)
            {
                DateTime startTime = DateTime.Now;
                while (DateTime.Now.Subtract(startTime).TotalSeconds <= aNumberOfWaitInSeconds)
                {
                    IWebElement buttonYes = null;
                    try
                    {
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 1));
                        buttonYes = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//input[@type='submit'][@value='Yes']")));
                    }
                    catch
                    {
                    }
                    // A failed Yes click is ignored, because only the account element decides the
                    // result.
                    if (buttonYes != null)
                    {
                        try
                        {
                            Logger.Info("Click Yes button in Stay Signed In page.", false);

                            // Use JavaScript() click() call to click button within webpage
                            IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                            executor.ExecuteScript("arguments[0].click()", buttonYes);
                        }
                        catch
                        {
                        }
                    }

                    IWebElement accountMenu = null;
                    try
                    {
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 1));
                        accountMenu = wait.Until(ExpectedConditions.ElementToBeClickable(By.Id("O365_MainLink_Me")));
                    }
                    catch
                    {
                    }
                    if (accountMenu != null)
                    {
                        return true;
                    }
                }
            }
            else
            {
                try
                {
                    // Use this workawround to verify whether the page has been loaded
                    WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfWaitInSeconds));
                    // Only the appearance of this element counts; the element itself is not used.
                    IWebElement menuButton = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[contains(@aria-label,'menu with submenu')]")));
                    return true;
                }
                catch (Exception)
                {
                }
            }

            // Reached when the loop ran out of time or the single wait in the other branch failed.
            return false;
        }

        /// <summary>
        /// Waits for app drawer icon to launch app menu
        /// </summary>
        /// <param name="aResourceName"></param>
        /// <returns></returns>
        internal IWebElement FindFolderElement(string aResourceName, bool aIsO365, int aNumberOfWaitInSeconds)
        {
            IWebElement appIconMailInDrawer = null;
            IWebElement appIconEmailInColumn = null;

            if (aIsO365)
            {
                DateTime startTime = DateTime.Now;
                // Each pass tries the ShellMail_link anchor for up to 1 s and, if that throws, an
                // image with alt 'Outlook' for up to 1 s more. A pass can therefore take about 2
                // s.
                while (DateTime.Now.Subtract(startTime).TotalSeconds <= aNumberOfWaitInSeconds)
                {
                    try
                    {
                        // Launch App Drawer
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 1));

                        appIconMailInDrawer = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//a[@id='ShellMail_link']")));
                    }
                    catch
                    {
                        try
                        {
                            WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 1));

                            appIconMailInDrawer = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//img[@alt='Outlook']")));
                        }
                        catch
                        {
                        }
                    }
                    if(appIconMailInDrawer != null)
                    {
                        break;
                    }
                }
                
                if (appIconMailInDrawer != null)
                {
                    try
                    {
                        IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                        executor.ExecuteScript("arguments[0].click()", appIconMailInDrawer);

                        // Exchange Online would be launched in different window, hence need to switch to the new opened window
                        DateTime dtStart = DateTime.Now;
                        while (DateTime.Now.Subtract(dtStart).TotalSeconds <= aNumberOfWaitInSeconds)
                        {
                            // When a second window appears, the driver switches to the last handle
                            // in the list. If none appears in time, searching continues in the
                            // current window.
                            if (mDriver.WindowHandles.Count > 1)
                            {
                                var EmailWindow = mDriver.SwitchTo().Window(mDriver.WindowHandles.Last());
                                break;
                            }
                            // Polls the window list once per second, so the wait is bounded by
                            // roughly aNumberOfWaitInSeconds.
                            Thread.Sleep(new TimeSpan(0, 0, 1));
                        }

                        // To verify whether app menu has been launched, verify mail, or folder name
                        try
                        {
                            WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfWaitInSeconds));

                            // Three alternatives are joined with |, and the first clickable match
                            // is returned. For "Inbox" the first is //div[@title='Inbox']; the
                            // last matches an inbox icon whatever name was given.
                            appIconEmailInColumn = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//div[@title='" + aResourceName + "'] | //div/i[@data-icon-name='" + aResourceName + "'] | //div/i[@data-icon-name='MailInboxRegular']")));
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                try
                {
                    // For additional resources no need to use app menu, Verify the page has been launched
                    WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfWaitInSeconds));
                    // Matches a span whose title equals the name and whose text contains it. For
                    // "Sales" that is //span[@title='Sales'][contains(text(),'Sales')].
                    appIconEmailInColumn = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//span[@title='" + aResourceName + "'][contains(text(),'" + aResourceName + "')]")));
                }
                catch
                {
                }
            }
            // Null means the resource wasn't found; ClickResourceAndWait then does nothing with
            // it.
            return appIconEmailInColumn;
        }


        /// <summary>
        /// Waits for app to load from app menu
        /// </summary>
        /// <param name="aElementAppIcon"></param>
        /// <param name="aResourceName"></param>
        /// <param name="aNumberOfWaitInSeconds"></param>
        /// <param name="aIsO365"></param>
        internal void ClickResourceAndWait(object aElementAppIcon, string aResourceName, int aNumberOfWaitInSeconds, bool aIsO365)
        {
            // The cast is outside the try. A non-element argument throws InvalidCastException to
            // the caller, while null passes and the method does nothing.
            IWebElement element = (IWebElement)aElementAppIcon;
            IWebElement appWaitElementEmailMessages = null;
            IWebElement appWaitElementSelectedItemResource = null;

            try
            {
                if (element != null)
                {
                    // The timer starts before the click, so the logged launch time includes the
                    // click itself.
                    DateTime dtAppLaunchStart = DateTime.Now;
                    Logger.Info("Clicking resource " + aResourceName, false);
                    // click on the app
                    element.Click();
                    Logger.Info("Clicking resource end " + aResourceName, false);
                    // Success is logged right after the click, before the view below is verified.
                    Logger.Success(aResourceName + " is connected", false);
                    // For different resources there are different requirements, some need to verify Reading Pane or folder tree to verify the page has been launched, so accordingly launch the resource
                    if (aIsO365)
                    {
                        DateTime startTime = DateTime.Now;
                        // Polls in 1-second waits for the CircleRing icon until it appears or
                        // aNumberOfWaitInSeconds pass.
                        while (DateTime.Now.Subtract(startTime).TotalSeconds <= aNumberOfWaitInSeconds)
                        {
                            try
                            {
                                // There are different markups in the emails for O365 based on whether any message is opened or not,
                                // so using circle ring xml markup to verify whether any mail is available and being opened
                                WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, 1));
                                appWaitElementEmailMessages = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//div/i[@data-icon-name='CircleRing']")));
                            }
                            catch
                            {
                            }
                            if (appWaitElementEmailMessages != null)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Use this workaround to verify whether the window has been launched
                            WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfWaitInSeconds));
                            IWebElement folderHeader = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//div[contains(@class,'folderHeadContainer')]")));

                            if (folderHeader != null)
                            {
                                // The expression begins with //, so the span is searched across
                                // the whole page rather than only inside folderHeader. A missing
                                // span throws and is swallowed, leaving the check below false.
                                appWaitElementSelectedItemResource = folderHeader.FindElement(By.XPath("//span[contains(text(),'" + aResourceName + "')]"));
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Only a confirmed view leads to the timing log and the sleep. Otherwise the
                    // method returns as soon as the checks end.
                    if (appWaitElementEmailMessages != null || appWaitElementSelectedItemResource != null)
                    {
                        // For example, a confirmed view 3.4 s after the start logs "3.4 sec(s)".
                        // The thread then sleeps a further aNumberOfWaitInSeconds before
                        // returning.
                        double appLaunchTimeTakenSeconds = (DateTime.Now - dtAppLaunchStart).TotalSeconds;
                        if (appLaunchTimeTakenSeconds > 0)
                        {
                            Logger.Success("Time taken to launch App is: " + appLaunchTimeTakenSeconds + " sec(s)", false);
                            Thread.Sleep(new TimeSpan(0, 0, aNumberOfWaitInSeconds));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Waits for log off links to appear
        /// </summary>
        /// <param name="aNumberOfTimeoutRetriesForPageload"></param>
        /// <param name="aIsO365"></param>
        internal void SignOut(int aNumberOfTimeoutRetriesForPageload, bool aIsO365)
        {
            bool signOutClicked = false;
            IWebElement logOffLink = null;
            Logger.Info("Getting log off link", false);

            if (aIsO365)
            {
                // Wait for the email LogOff page to load
                try
                {
                    // First waits up to the given seconds for the account element. Then, until
                    // that time passes again, it clicks it and gives the sign-out link up to 3 s
                    // to become clickable on each pass.
                    IWebElement LogOffLinkMainHandle = (new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfTimeoutRetriesForPageload))).Until(ExpectedConditions.ElementToBeClickable(By.Id("O365_MainLink_Me")));
                    if (LogOffLinkMainHandle != null)
                    {
                        DateTime dateTime = DateTime.Now;
                        while (DateTime.Now.Subtract(dateTime).TotalSeconds <= aNumberOfTimeoutRetriesForPageload)
                        {
                            LogOffLinkMainHandle.Click();
                            try
                            {
                                // Matches the sign-out anchor either by id or by its visible text.
                                logOffLink = (new WebDriverWait(mDriver, new TimeSpan(0, 0, 3))).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//a[@id='mectrl_body_signOut' or text()='Sign out']")));
                            }
                            catch
                            {
                            }
                            if (logOffLink != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }

                if (logOffLink != null)
                {
                    try
                    {
                        // Use JavaScript() click() call to click button within webpage
                        IJavaScriptExecutor executor = (IJavaScriptExecutor)mDriver;
                        executor.ExecuteScript("arguments[0].click()", logOffLink);
                        // signOutClicked is set to true only after the sign-out click is sent. It then
                        // decides whether to wait for the signed-out page.
                        signOutClicked = true;
                    }
                    catch
                    {
                    }
                }

                if (signOutClicked)
                {
                    // Wait for the LogOff page to load
                    try
                    {
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfTimeoutRetriesForPageload));
                        // Seeing this logo ends the wait early. Not seeing it only costs the
                        // timeout, because the method returns the same way in both cases.
                        IWebElement signInLogo = wait.Until(ExpectedConditions.ElementToBeClickable(By.Id("login_workload_logo_text")));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // Wait for the Exchange Logoff page to load
                try
                {
                    // Unlike the other waits in this method, this one uses the session's mTimeout
                    // and not the parameter.
                    WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, mTimeout));
                    IWebElement logButton = wait.Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[contains(@aria-label,'menu with submenu')]")));
                    if (logButton != null)
                    {
                        DateTime dateTime = DateTime.Now;
                        while (DateTime.Now.Subtract(dateTime).TotalSeconds <= aNumberOfTimeoutRetriesForPageload)
                        {
                            logButton.Click();
                            // Each pass clicks, sleeps 1 s and waits up to 1 s for the sign-out
                            // span. That is about 2 s per pass, so a limit of 10 gives roughly
                            // five tries.
                            Thread.Sleep(1000);
                            try
                            {
                                logOffLink = (new WebDriverWait(mDriver, new TimeSpan(0, 0, 1))).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//span[@aria-label='Sign out' or text()='Sign out']")));
                            }
                            catch
                            {
                            }
                            if (logOffLink != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (logOffLink != null)
                {
                    try
                    {
                        // Logoff to Email Application
                        logOffLink.Click();
                        // signOutClicked is set only after a successful click, so the logoff page wait
                        // below runs only after sign-out was actually triggered.
                        signOutClicked = true;
                    }
                    catch
                    {
                    }
                }

                if (signOutClicked)
                {
                    // Wait for the LogOff page to load
                    try
                    {
                        WebDriverWait wait = new WebDriverWait(mDriver, new TimeSpan(0, 0, aNumberOfTimeoutRetriesForPageload));
                        // Waits for the logon page container as a sign that sign-out finished. The
                        // outcome is not reported.
                        IWebElement logonContainer = wait.Until(ExpectedConditions.ElementToBeClickable(By.ClassName("logonContainer")));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// close Browser
        /// </summary>
        internal void CloseBrowser()
        {
            try
            {
                if (mDriver != null)
                {
                    mDriver.Quit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Kills every process named ChromeDriver on the machine, not only one tied to this
        /// session. It waits up to 10000 ms for each to exit, then calls SecretHelper.StopService.
        /// That last call sits after the catch, so it runs even when listing or killing processes
        /// failed.
        /// </summary>
        internal void KillChromeDriverProcesses()
        {
            string driverProcessName = "ChromeDriver";
            try
            {
                Process[] ps = Process.GetProcessesByName(driverProcessName);

                foreach (Process process in ps)
                {
                    if (process != null)
                    {
                        // Skips the kill for processes that already ended between listing and this
                        // check.
                        if (!process.HasExited)
                        {
                            process.Kill();
                        }
                    }
                    bool IsProcessStopped = process.WaitForExit(10000);
                }
            }
            catch
            {
            }

            SecretHelper.StopService();
        }

        /// <summary>
        /// Mutable holder for one flag, so that closures and catch blocks in WaitForPageLoad share
        /// a single value.
        /// </summary>
        class LoadResult
        {
            public bool Succeeded;
        }
    }
}
