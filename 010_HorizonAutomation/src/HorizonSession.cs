/*
 * Drives Chrome through a web remote-desktop portal. It connects to a local driver server and
 * opens the portal page. It then gets past the client-choice and disclaimer screens, fills in the
 * login form, searches for a resource, launches it and times how long its canvas takes to settle.
 * Finally it logs off and shuts down the driver processes. Every method works on the one driver
 * field, so InitializeDriver must succeed before anything else, and later steps expect the page
 * state an earlier step left, such as LaunchResource taking the element FindSearchResult returned.
 * Most methods swallow exceptions and report failure as false, null or "unknown" plus a log line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Remote;

namespace HorizonAutomation
{
    internal class HorizonSession
    {
        /// <summary>
        /// Set only by InitializeDriver; until that succeeds it is null, and every other method
        /// that touches it throws internally and falls into its catch, returning its failure value.
        /// </summary>
        IWebDriver driver;

        string browserName = string.Empty;
        string driverPath = string.Empty;
        /// <summary>
        /// Seconds. It bounds each wait and polling loop that takes no timeout argument of its own.
        /// The value 15 only survives when the parameterless constructor is used, and that
        /// constructor is private.
        /// </summary>
        int timeout = 15;

        /// <summary>
        /// Private so callers outside the class must supply driver path, browser name and timeout.
        /// </summary>
        private HorizonSession() { }

        internal HorizonSession(string driverPath, string browserName, int timeout)
        {
            this.browserName = browserName;
            this.driverPath = driverPath;
            this.timeout = timeout;
        }

        #region Web Driver Methods

        /// <summary>
        /// Returns true only when browserName is exactly "chrome" (case-sensitive) and
        /// ChromeDriver.exe is present under driverPath. Any other browser name returns false
        /// without a log line, and any exception from option building or the remote connection is
        /// logged and also gives false.
        /// </summary>
        internal bool InitializeDriver(bool acceptInsecureCertificates)
        {
            try
            {
                if (browserName.Equals("chrome"))
                {
                    Logger.LogInfo("Checking for ChromeDriver executable", false);

                    // The check only proves the file is on disk; nothing here starts that
                    // executable.
                    if (DriverExists(driverPath, "ChromeDriver.exe")) {
                        Logger.LogInfo("Creating " + browserName + " object", false);

                        var chromeOptions = new ChromeOptions();
                        // Removing "disable-default-apps" from the driver's default switches lets
                        // Chrome load its default apps. "--no-sandbox" turns off Chrome's process
                        // sandbox for this session.
                        chromeOptions.AddExcludedArgument("disable-default-apps");
                        chromeOptions.AddArgument("start-maximized");
                        chromeOptions.AddArguments("--no-sandbox");

                        // Only switches certificate checks off when asked; otherwise the option
                        // keeps its default.
                        if (acceptInsecureCertificates) {
                            chromeOptions.AcceptInsecureCertificates = true;
                        }
                        
                        // Connects to a driver server that must already be listening on local port
                        // 9515. If none is listening, the constructor throws and the catch below
                        // returns false.
                        driver = new RemoteWebDriver(new Uri("http://localhost:9515"), chromeOptions);

                        return true;
                    }
                    else
                    {
                        Logger.LogError(browserName + " Web Driver executable is not found at " + driverPath, false);
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError("Initialize WebDriver falied for Browser " + browserName + " & Driver Path is " + driverPath + ".", false);
                Logger.LogError(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// Joins path and file name with a backslash, so "C:\drivers" and "ChromeDriver.exe" check
        /// "C:\drivers\ChromeDriver.exe". A path that already ends in a backslash gets a doubled
        /// separator in the joined string. File.Exists returns false rather than throwing for bad
        /// or inaccessible paths.
        /// </summary>
        private bool DriverExists(string path, string fileName)
        {
            try
            {
                return System.IO.File.Exists(path + "\\" + fileName);
            }
            catch (Exception ex) {}

            return false;
        }

        /// <summary>
        /// Navigates first, then makes Chrome the system default browser when the current default's
        /// name does not end with "chrome", and finally waits up to pageLoadTimeout seconds for the
        /// document to finish loading. With a null driver, the Url assignment throws and the method
        /// returns false.
        /// </summary>
        internal bool OpenBrowser(string url, int pageLoadTimeout)
        {
            try
            {
                driver.Url = url;
                string defaultBrowser = BrowserHelper.GetDefaultBrowser();
                if (defaultBrowser != null)
                {
                    // If we define the driver look to be chrome we need to enforce it!
                    //
                    if (!defaultBrowser.ToLower().EndsWith("chrome"))
                    {
                        BrowserHelper.SetDefaultBrowser("chrome");
                    }
                }

                return WaitForPageLoad(pageLoadTimeout);

            }
            catch (Exception ex)
            {
                Logger.LogError("OpenBrowser Failed: " + ex.Message, false);
            }

            return false;
        }

        /// <summary>
        /// Polls document.readyState through JavaScript, at WebDriverWait's default half-second
        /// interval, until it reads "complete". The result is isLoaded, not the wait's return
        /// value. So the closed-window cases below, which end the wait early by returning true,
        /// still report false.
        /// </summary>
        internal bool WaitForPageLoad(int pageLoadTimeout)
        {
            bool isLoaded = false;
            // pageLoadTimeout is taken as whole seconds; 0 makes the wait time out after a single
            // check.
            WebDriverWait pageLoadWait = new WebDriverWait(driver, new System.TimeSpan(0, 0, pageLoadTimeout));

            try
            {
                IJavaScriptExecutor js = driver as IJavaScriptExecutor;
                // Without script support there is no way to read readyState, so the method gives
                // up at once.
                if (js == null)
                {
                    Logger.LogError("Driver must support javascript execution.", false);
                    return false;
                }

                // check to see if document.readyState is complete for every half second or till its timeout.
                bool readyComplete = pageLoadWait.Until((webDriver) =>
                {
                    try
                    {
                        // this should return 'complete', hence we are checking!
                        string readyState = (js.ExecuteScript("if (document.readyState) return document.readyState;")).ToString();
                        // A page stuck in "loading" or "interactive" returns false here and the
                        // wait keeps polling. If the script returns null, the ToString call throws
                        // and the general catch below also keeps polling.
                        isLoaded = readyState.ToLower() == "complete" ? true : false;
                        
                        return isLoaded;
                    }
                    
                    catch (System.InvalidOperationException e)
                    {
                        // window is closed or no such window
                        isLoaded = false;
                        // Returning true here stops the wait at once when the window is gone,
                        // instead of polling until timeout; isLoaded stays false.
                        return e.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException e)
                    {
                        // browser is closed or not reachable.
                        isLoaded = false;
                        // Same early exit when the browser can no longer be reached; other driver
                        // errors return false and are retried.
                        return e.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception e)
                    {
                        // Any other exception counts as not loaded yet, so polling continues until
                        // the timeout.
                        isLoaded = false;
                        return false;
                    }
                });
            }
            catch (WebDriverTimeoutException)
            {
                // page didnt load even after specified amount of time
                Logger.LogError("Waiting for Page Load has timed out.", false);
                isLoaded = false;
            }
            catch
            {
                isLoaded = false;
            }

            return isLoaded;
        }

        /// <summary>
        /// Waits up to timeout seconds for an element with the given id to be displayed. Both a
        /// timeout and any other exception leave element null, so the result is false in every
        /// failure case.
        /// </summary>
        private bool WaitForElementVisible(string elementId)
        {
            IWebElement element = null;

            try
            {
                var wait = new WebDriverWait(driver, new System.TimeSpan(0,0,timeout));

                element = wait.Until(ExpectedConditions.ElementIsVisible(By.Id(elementId)));
            }
            catch(Exception ex) { }

            if (element != null) {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Returns "Horizon" when the webClient element became visible and a script click on it
        /// raised no exception, and "unknown" otherwise. The click goes through JavaScript, so it
        /// fires even if another element overlaps the link.
        /// </summary>
        internal string ClickWebClient()
        {
            bool isVisible = WaitForElementVisible("webClient");

            string clientType = "unknown";

            if (!isVisible)
            {
                clientType = "unknown";
                return clientType;
            }

            clientType = "Horizon";

            try
            {
                Object result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('webClient').click()");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message, false);
                clientType = "unknown";
                return clientType;
            }

            return clientType;
        }

        /// <summary>
        /// Loops for up to timeout seconds. Each pass clicks the webClient link (falling back to a
        /// script click), clicks the disclaimer accept button if present, then checks for the
        /// secure-ID login button (only when secureId is set) and for the plain login button. The
        /// first login button found ends the loop with true. The 100–200 ms waits keep each pass
        /// short, but a pass that starts near the limit still finishes, so the method can overrun
        /// timeout by about 600 ms.
        /// </summary>
        internal bool WaitForLoginForm(string secureId)
        {
            Logger.LogInfo("Waiting for Horizon login form", false);

            bool isLoadComplete = false;

            var dtstart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(dtstart).TotalSeconds <= timeout)
            {
                IWebElement webClientCheckBox       = null;
                IWebElement acceptDisclaimerBtn     = null;

                try
                {
                    // ElementToBeClickable needs the element both displayed and enabled; if it is
                    // not, the wait throws and the catch tries a script click that ignores those
                    // states.
                    webClientCheckBox = new WebDriverWait(
                        driver, new System.TimeSpan(0, 0, 0, 0, 200))
                            .Until(ExpectedConditions.ElementToBeClickable(By.Id("webClient")));

                    if (webClientCheckBox != null)
                    {
                        webClientCheckBox.Click();
                    }
                }
                catch
                {
                    try {
                        // If the element does not exist, getElementById returns null in the page,
                        // the script throws, and the empty catch ignores it.
                        Object result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('webClient').click()");
                    }catch{}
                }

                try
                {
                    // Clicked again on every pass while it stays on the page; a missing button
                    // just throws into the empty catch.
                    acceptDisclaimerBtn = new WebDriverWait(
                        driver, new System.TimeSpan(0, 0, 0, 0, 200))
                            .Until(ExpectedConditions.ElementToBeClickable(By.Id("acceptDisclaimerBtn")));

                    if (acceptDisclaimerBtn != null)
                    {
                        acceptDisclaimerBtn.Click();
                    }
                }
                catch
                {}

                // Check Whether we are using Secure ID Fob
                // 
                if (!string.IsNullOrEmpty(secureId))
                {
                    // The word "none", in any case, is treated the same as an empty secure ID and
                    // skips the secure-login check.
                    if (!secureId.ToLower().Equals("none"))
                    {
                        try
                        {
                            IWebElement secureLoginButton = null;

                            secureLoginButton = new WebDriverWait(
                            driver, new System.TimeSpan(0, 0, 0, 0, 100)).
                            Until(ExpectedConditions.ElementIsVisible(By.Id("securLoginButton")));

                            if (secureLoginButton != null)
                            {
                                isLoadComplete = true;
                                break;
                            }
                        }
                        catch
                        {}
                    }
                }

                // Check whether logon button is defined
                // 
                try
                {
                    // Checked even when secure login is in use, so a page that shows only the
                    // plain form still ends the loop.
                    IWebElement loginButton = null;

                    loginButton = new WebDriverWait(
                        driver, new System.TimeSpan(0, 0, 0, 0, 100)).
                        Until(ExpectedConditions.ElementIsVisible(By.Id("loginButton")));

                    if (loginButton != null)
                    {
                        isLoadComplete = true;
                        break;
                    }
                }
                catch { }
            }

            return isLoadComplete;
        }

        /// <summary>
        /// The return value is inverted: false means the form was filled, true means a step failed.
        /// With a secure ID set, the secure-ID fields are filled and submitted first. After that it
        /// always waits up to loginTimeout seconds for the plain login form and fills whichever of
        /// the username field and domain menu are interactive. It does not click the plain login
        /// button; ClickLoginButton does that.
        /// </summary>
        internal bool SubmitCredentials(string domain, string userName, string password, string secureId, int loginTimeout)
        {
            Logger.LogInfo("Submitting User Credentials", false);

            IWebElement loginButton = null;
            IWebElement secureUserNameTextBox = null;
            IWebElement userNameTextBox = null;
            IWebElement passwordTextBox = null;
            IWebElement securePasswordTextBox = null;
            IWebElement domainButton = null;

            Boolean isFailed = false;
            IWebElement secureLoginButton = null;

            // Check Whether we are using Secure ID Fob
            // 
            if (!string.IsNullOrEmpty(secureId))
            {
                if (!secureId.ToLower().Equals("none"))
                {
                    Logger.LogInfo("Getting Secure Login button from Horizon page", false);
                    try
                    {
                        secureLoginButton =
                        driver.FindElement(By.Id("securLoginButton"));
                    }
                    catch
                    {
                        Logger.LogError("Secure Log on button not found", false);
                        // Assigns and returns true, signalling failure to the caller.
                        return isFailed = true;
                    }

                    Logger.LogInfo("Getting Secure UserName textbox", false);
                    try {
                        // Two element ids are tried for each secure field; only when both lookups
                        // throw does the method fail.
                        secureUserNameTextBox = driver.FindElement(By.Id("securUsername"));
                    }
                    catch {
                        try {
                            secureUserNameTextBox = driver.FindElement(By.Id("securIDUsername"));
                        } catch {
                            Logger.LogError("Secure UserName textbox not found", false);
                            return isFailed = true;
                        }
                    }

                    Logger.LogInfo("Getting Secure Password textbox", false);
                    try {
                        securePasswordTextBox = driver.FindElement(By.Id("passcode"));
                    }
                    catch {
                        try {
                            securePasswordTextBox = driver.FindElement(By.Id("securIDPasscode"));
                        } catch {
                            Logger.LogError("Secure Password textbox not found", false);
                            return isFailed = true;
                        }
                    }

                    // Authenticate using secure ID

                    Logger.LogStatus("Setting Secure UserName : " + userName, false);
                    if (secureUserNameTextBox != null) {
                        secureUserNameTextBox.SendKeys(userName);
                    }

                    Logger.LogStatus("Setting Secure Password : *********", false);
                    if (securePasswordTextBox != null) {
                        // The passcode field gets the decrypted secureId argument, not the
                        // password argument.
                        securePasswordTextBox.SendKeys(BrowserHelper.DecryptPassword(secureId));
                    }

                    // Click login button
                    Logger.LogStatus("Click Secure Login Button", false);
                    if (secureLoginButton != null) {
                        secureLoginButton.Click();
                    }
                }
            }

            Logger.LogInfo("Getting Login button from Horizon page", false);
            try
            {
                // This wait is what lets the plain form appear after the secure submit above; it
                // fails if the login button is not visible within loginTimeout seconds.
                loginButton = new WebDriverWait(
                driver, new System.TimeSpan(0, 0, loginTimeout)).
                Until(ExpectedConditions.ElementIsVisible(By.Id("loginButton")));
            }
            catch (Exception ex)
            {
                Logger.LogError("Log on button not found", false);
                return isFailed = true;
            }

            Logger.LogInfo("Getting UserName textbox", false);
            try {
                userNameTextBox = driver.FindElement(By.Id("username"));
            }catch (Exception ex){
                Logger.LogError("UserName textbox not found", false);
                return isFailed = true;
            }

            Logger.LogInfo("Getting Password textbox", false);
            try{
                passwordTextBox = driver.FindElement(By.Id("password"));
            }catch (Exception ex){
                Logger.LogError("Password textbox not found", false);
                return isFailed = true;
            }

            try
            {
                // The domain menu is optional; when it is missing, domainButton stays null and the
                // branches below pick a layout without it.
                domainButton = driver.FindElement(By.Id("domain-button"));
            }
            catch { }


            // Case one: username field and domain menu are both displayed and enabled. The
            // username is typed as given, the password is typed, and the domain is picked from the
            // menu. If no menu item matches, the call counts as failed even though the fields were
            // filled.
            if (userNameTextBox != null)
            {
                if (userNameTextBox.Displayed)
                {
                    if (userNameTextBox.Enabled)
                    {
                        if (domainButton != null)
                        {
                            if (domainButton.Displayed)
                            {
                                if (domainButton.Enabled)
                                {
                                    // Authenticate 
                                    Logger.LogStatus("Setting UserName : " + userName, false);
                                    if (userNameTextBox != null){
                                        userNameTextBox.SendKeys(userName);
                                    }

                                    Logger.LogStatus("Setting Password : *********", false);
                                    if (passwordTextBox != null) {
                                        passwordTextBox.SendKeys(BrowserHelper.DecryptPassword(password));
                                    }

                                    if (SelectDomain(domainButton, domain)) {
                                        return isFailed;
                                    }
                                    else
                                    {
                                        Logger.LogError("Domain Not Found in Dropdown List.", false);
                                        return isFailed = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            

            // Check whether username dialog is enabled or disabled
            if (userNameTextBox != null)
            {
                if (userNameTextBox.Displayed)
                {
                    if (userNameTextBox.Enabled)
                    {
                        if (domainButton == null || !domainButton.Displayed || !domainButton.Enabled)
                        {
                            // Update the username with domain
                            if (!string.IsNullOrEmpty(domain))
                            {
                                if (!domain.ToLower().Equals("none"))
                                {
                                    userName = domain + "\\" + userName;
                                }
                            }

                            // Authenticate 
                            Logger.LogStatus("Setting UserName : " + userName, false);
                            if (userNameTextBox != null) {
                                userNameTextBox.SendKeys(userName);
                            }

                            Logger.LogStatus("Setting Password : *********", false);
                            if (passwordTextBox != null)
                            {
                                passwordTextBox.SendKeys(BrowserHelper.DecryptPassword(password));
                            }

                            return isFailed;
                        }
                    }
                }
            }

            // Case three: only the domain menu is usable, so just the password is typed and the
            // domain picked. When neither case applies, the method falls through to the final
            // error.
            if (domainButton != null)
            {
                if (domainButton.Displayed)
                {
                    if (domainButton.Enabled)
                    {
                        if (userNameTextBox == null || !(userNameTextBox.Displayed == true && userNameTextBox.Enabled == true))
                        {
                            // Authenticate 
                            Logger.LogStatus("Setting Password : *********", false);
                            if (passwordTextBox != null) {
                                passwordTextBox.SendKeys(BrowserHelper.DecryptPassword(password));
                            }

                            if (SelectDomain(domainButton, domain))
                            {
                                return isFailed;
                            }
                            else
                            {
                                Logger.LogError("Domain Not Found in Dropdown List.", false);
                                return isFailed = true;
                            }
                        }
                    }
                }
            }

            Logger.LogError("Both User Name and Domain fields are hidden/disabled. Any one of these fields should be enabled or user interactive.", false);
            return isFailed = true;
        }

        /// <summary>
        /// Opens the domain menu, then every two seconds for up to timeout seconds reads the items
        /// under the domain-menu list and clicks the first whose text equals domain exactly,
        /// case-sensitive. Any exception, for example an item going stale between reads, ends the
        /// search with false. With timeout 15, about eight reads happen before giving up.
        /// </summary>
        private bool SelectDomain(IWebElement domainButton, string domain)
        {
            bool isDomainSelected = false;
            try
            {
                if (domainButton != null)
                {

                    Logger.LogStatus("Setting Domain : " + domain, false);

                    // to click on the 'domain-button'
                    domainButton.Click();

                    // to wait till expected domain appears.
                    var dtstart = System.DateTime.Now;
                    while (System.DateTime.Now.Subtract(dtstart).TotalSeconds <= timeout)
                    {
                        foreach (IWebElement domainItem in driver.FindElements(By.XPath("//ul[@id='domain-menu']/li")))
                        {
                            if (!string.IsNullOrEmpty(domainItem.Text))
                            {
                                if (domainItem.Text.Equals(domain))
                                {
                                    domainItem.Click();
                                    Logger.LogInfo("Domain Found and click on it", false);
                                    isDomainSelected = true;
                                    break;
                                }
                            }
                        }

                        if (isDomainSelected)
                            break;

                        // Sleeps only after a pass that found nothing, so a match on the first
                        // read returns without delay.
                        Thread.Sleep(new System.TimeSpan(0,0,2));
                    }
                }
            }
            catch { }

            return isDomainSelected;
        }

        /// <summary>
        /// True means the script ran without error. A missing loginButton makes the page script
        /// throw on null, which surfaces as an exception here and gives false. A true result says
        /// nothing about whether login succeeded.
        /// </summary>
        internal bool ClickLoginButton()
        {
            try
            {
                Object result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('loginButton').click()");
                return true;
            }catch (Exception ex){}

            return false;
        }
        #endregion

        #region on screen webdriver methods
        /// <summary>
        /// Only waits: true when showAllBtn becomes clickable within waitTimeout seconds. It is
        /// used to tell that the page after login has loaded.
        /// </summary>
        internal bool WaitForShowAllButton(int waitTimeout)
        {
            try
            {
                // WAIT for the page to be completed loaded.	
                IWebElement showAllGroups = new WebDriverWait(
                    driver, new System.TimeSpan(0, 0, waitTimeout))
                        .Until(ExpectedConditions.ElementToBeClickable(By.Id("showAllBtn")));

                return true;
            }
            catch (Exception ex){ }

            return false;
        }

        /// <summary>
        /// Waits up to timeout seconds for showAllBtn to become clickable, then clicks it; false if
        /// the wait timed out or the click threw.
        /// </summary>
        internal bool ClickShowAll()
        {
            IWebElement showAllGroups = null;

            try
            {
                // WAIT for the page to be completed loaded.	
                showAllGroups = new WebDriverWait(driver, new System.TimeSpan(0, 0, timeout))
                    .Until(ExpectedConditions.ElementToBeClickable(By.Id("showAllBtn")));
            }
            catch (Exception ex) { }

            try
            {
                if (showAllGroups != null)
                {
                    showAllGroups.Click();
                    return true;
                }
            }
            catch
            {}

            return false;
        }


        /// <summary>
        /// Types resourceName into the header search box, then for up to timeout seconds alternates
        /// 500 ms waits for a clickable application icon and for any clickable desktop icon. It
        /// returns the first element either selector finds, or null. resourceName is used only as
        /// search text; which icon comes back depends on the selectors and on what the search left
        /// on the page.
        /// </summary>
        internal IWebElement FindSearchResult(string resourceName)
        {
            IWebElement searchBox = null;

            IWebElement resourceIcon = null;
            try {
                searchBox = new WebDriverWait(driver,
                                                        new System.TimeSpan(0, 0, timeout))
                                                        .Until(ExpectedConditions.ElementToBeClickable(By.Id("header-search")));
                
            } catch { }

            if (searchBox != null) {
                try {
                    searchBox.Click();
                    searchBox.SendKeys(resourceName);

                    // check occassionally for resource icon.
                    var dtstart = System.DateTime.Now;
                    while (System.DateTime.Now.Subtract(dtstart).TotalSeconds <= timeout)
                    {
                        try
                        {
                            resourceIcon = new WebDriverWait(driver, new TimeSpan(0,0,0,0,500))
                                                    .Until(ExpectedConditions.ElementToBeClickable(By.CssSelector("img.ui-desktop-icon.ui-app-icon")));
                        }catch { }

                        // The more specific app-icon selector is tried first each pass, so it wins
                        // when both kinds are present.
                        if (resourceIcon != null) {
                            break;
                        }

                        try
                        {
                            resourceIcon = new WebDriverWait(
                                driver, new TimeSpan(0, 0, 0, 0, 500)
                                ).Until(ExpectedConditions.ElementToBeClickable(By.CssSelector("img.ui-desktop-icon")));
                        }
                        catch { }

                        if (resourceIcon != null) {
                            break;
                        }
                    }
                } catch { }
            }


            return resourceIcon;
        }

        /// <summary>
        /// Clicks the resource, waits up to launchTimeout seconds for the session canvas,
        /// optionally dismisses a disclaimer, then samples the canvas for a fixed window to find
        /// when drawing settled. It returns true when at least one non-empty canvas image was read,
        /// even if the computed launch time is not positive. The cast below sits outside the try,
        /// so a non-null resource that is not an IWebElement throws to the caller.
        /// </summary>
        internal bool LaunchResource(string resourceName, object resource, int launchTimeout, bool acceptDisclaimer, int disclaimerWait, bool captureOnSuccess)
        {
            IWebElement resourceElement = (IWebElement)resource;
            IWebElement mainCanvas = null;

            bool canvasCaptured = false;

            try
            {
                if (resourceElement != null)
                {
                    // Taken before the click, so the measured launch time includes the click and
                    // the canvas wait.
                    DateTime dtStart = System.DateTime.Now;

                    Logger.LogInfo("Clicking resource " + resourceName, false);
                    resourceElement.Click();
                    Logger.LogStatus("Connect Started at " + dtStart, false);
                    Logger.LogInfo("Looking for a session, time out is " + launchTimeout + " seconds.", false);

                    try
                    {
                        mainCanvas = new WebDriverWait(
                        driver, new System.TimeSpan(0, 0, launchTimeout)).
                        Until(ExpectedConditions.ElementIsVisible(By.XPath("//*[@id='mainCanvas']")));
                    }
                    catch
                    {
                    }

                    Logger.LogInfo("Clicking resource end " + resourceName, false);

                    // No visible canvas within launchTimeout means no session window appeared;
                    // that case logs, takes a screenshot and returns false.
                    if (mainCanvas != null)
                    {
                        Logger.LogStatus("Session is connected", false);

                        if (acceptDisclaimer)
                            AcceptDisclaimer(disclaimerWait);

                        string preImageData = string.Empty;
                        string postImageData = string.Empty;

                        // Starts at the watch start, so if no sample ever differs from the one
                        // before it, the watch start is the last change.
                        DateTime dtLastChange = DateTime.Now;
                        DateTime dtWatchStart = DateTime.Now;


                        // The watch window is launchTimeout plus 90 seconds; launchTimeout 60
                        // gives 150 seconds. At one sample per 250 ms plus script time, that is at
                        // most about 600 samples.
                        double launchWaitSeconds = (double)launchTimeout + 90;

                        Logger.LogInfo("Waiting to find a launched resource, timeout is " + launchWaitSeconds + " seconds.", false);
                        // The loop always runs for the whole window; it never breaks early. dtLastChange
                        // ends up as the last moment the canvas image changed, which is taken as
                        // the time the resource finished drawing.
                        while (System.DateTime.Now.Subtract(dtWatchStart).TotalSeconds <= launchWaitSeconds)
                        {
                            try
                            {
                                // Reads the canvas as a base64 data URL and drops a fixed-length
                                // prefix, leaving only the encoded image text for comparison. A
                                // failed read leaves postImageData holding the previous sample.
                                postImageData = (string)((IJavaScriptExecutor)driver).ExecuteScript(
                                        "return arguments[0].toDataURL('image/x-icon').substring(22);", mainCanvas);
                            }
                            catch { }


                            if (canvasCaptured == false)
                            {
                                if (!string.IsNullOrEmpty(postImageData))
                                    canvasCaptured = true;
                            }

                            // The first non-empty sample always counts as a change, because
                            // preImageData starts empty. Later samples move dtLastChange only when
                            // the image text differs from the previous one.
                            if (canvasCaptured && !string.IsNullOrEmpty(postImageData))
                            {
                                if (!postImageData.Equals(preImageData))
                                {
                                    dtLastChange = DateTime.Now;
                                }
                            }

                            // Copied every pass, so each comparison is against the immediately
                            // preceding sample, not against the first capture.
                            preImageData = postImageData;

                            // wait before we check again for change in window
                            Thread.Sleep(new System.TimeSpan(0,0,0,0,250));
                        }

                        // Any exception from the launch-time calculation or the screenshot is
                        // swallowed; the method still returns true because a canvas was captured.
                        if (canvasCaptured)
                        {
                            try
                            {
                                double launchTime = BrowserHelper.CalculateLaunchTime(dtStart, dtLastChange, acceptDisclaimer, disclaimerWait);

                                if (launchTime > 0)
                                {
                                    Logger.LogStatus("Time taken to launch App is: " + launchTime + " sec(s)", false);
                                    
                                    if (captureOnSuccess)
                                        BrowserHelper.CaptureScreenshot(false);
                                }
                            }
                            catch (Exception ex)
                            {}
                        }
                        else
                        {
                            Logger.LogError("Unable to confirm '" + resourceName + "' is launched in this session.", false);
                            BrowserHelper.CaptureScreenshot(false);
                        }

                    } else {
                        Logger.LogError("We are unable to confirm if session launched successfully for " + resourceName + ". Check the web frontend (e.g Connection Server) logs for any errors. You can also manually try launching " + resourceName + " to see the error being generated.", false);
                        BrowserHelper.CaptureScreenshot(false);
                    }
                }
                else
                {
                    Logger.LogError("App resource is Null", false);
                }
            }
            catch { }

            return canvasCaptured;
        }


        /// <summary>
        /// Sleeps disclaimerWait seconds for the dialog to be drawn inside the canvas, then
        /// re-finds the canvas with a 2-second wait. It clicks the canvas to give it focus, sends
        /// Tab, waits 2 seconds and sends Enter to confirm. If the canvas is not found, nothing is
        /// sent. Every exception is swallowed.
        /// </summary>
        private void AcceptDisclaimer(int disclaimerWait)
        {
            try
            {
                Logger.LogInfo("Disclaimer is enabled and waiting for " + disclaimerWait + " secs", false);
                Thread.Sleep(new System.TimeSpan(0,0,disclaimerWait));

                IWebElement mainCanvas = null;

                try
                {
                    mainCanvas = new WebDriverWait(
                    driver, new System.TimeSpan(0, 0, 2)).
                    Until(ExpectedConditions.ElementIsVisible(By.XPath("//*[@id='mainCanvas']")));
                }
                catch (Exception ex) { }

                if (mainCanvas != null)
                {
                    OpenQA.Selenium.Interactions.Actions canvasActions = new Actions(driver);

                    canvasActions.MoveToElement(mainCanvas).Build().Perform();
                    canvasActions.Click().Perform();

                    mainCanvas.SendKeys(Keys.Tab);       // change focus on accepted button

                    Thread.Sleep(new System.TimeSpan(0,0,2));

                    mainCanvas.SendKeys(Keys.Enter);
                }
            }
            catch (Exception ex) { }
        }

        #endregion

        /// <summary>
        /// Repeats every two seconds for up to logOffTimeout seconds: click the logout control,
        /// confirm the dialog, then stop once a login-page element is displayed. Nothing is
        /// returned, so the caller cannot tell a completed logoff from a timeout. The logout click
        /// is repeated on every pass until the login page shows.
        /// </summary>
        internal void LogOff(bool isModernClient, bool hasSidebarLogout, int logOffTimeout)
        {
            bool logOffClicked = false;
            bool dialogConfirmed = false;

            Logger.LogInfo("Getting log off link", false);

            var dtstart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(dtstart).TotalSeconds <= logOffTimeout)
            {
                // The sidebar button is used only when both flags are true; every other
                // combination clicks the logoutBtn element by id.
                if (isModernClient & hasSidebarLogout)
                {
                    try
                    {
                        IWebElement logOffLink = driver.FindElement(
                            By.XPath("//div[@id='sidebar-logout-button']"));

                        if (logOffLink != null)
                        {
                            // A script click on the found element, so overlapping elements or the
                            // element's position do not block it.
                            Object result = ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", logOffLink);
                            Logger.LogInfo("Found the logoff menu and click on it", false);
                            logOffClicked = true;
                        }
                    }
                    catch{ }
                }
                else
                {
                    // HTML5 client 
                    try
                    {
                        // When logoutBtn is missing, the page script throws and logOffClicked
                        // keeps its value from earlier passes.
                        Object result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('logoutBtn').click()");
                        Logger.LogInfo("Found the logoff menu and click on it", false);
                        logOffClicked = true;
                    }catch{}
                }

                if (logOffClicked)
                {
                    IWebElement okButton = null;
                    try
                    {
                        // The confirm button is first looked for as a cancelDialogBtn whose text
                        // contains "OK"; only when that lookup throws is okDialogBtn tried.
                        okButton = driver.FindElement(By.XPath("//button[@id='cancelDialogBtn'][contains(text(),'OK')]"));
                    } catch {
                        try {
                            okButton = driver.FindElement(By.Id("okDialogBtn"));
                        } catch { }
                    }

                    try
                    {
                        if (okButton != null)
                        {
                            if (okButton.Displayed)
                            {
                                Object result = ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", okButton);
                                dialogConfirmed = true;
                            }
                        }
                    }catch { }
                }

                // The checks below run in order, and the next is tried only if the previous
                // element does not exist at all. A webClient element that exists but is hidden
                // yields false without checking the login buttons.
                if (dialogConfirmed) {
                    bool isLoginPageShown = false;

                    try{
                        // for HTML5 webclient
                        isLoginPageShown = driver.FindElement(By.Id("webClient")).Displayed;
                    }
                    catch{
                        try {
                            isLoginPageShown = driver.FindElement(By.Id("loginButton")).Displayed;
                        } catch {
                            try {
                                isLoginPageShown = driver.FindElement(By.Id("securLoginButton")).Displayed;
                            } catch {
                                try {
                                    isLoginPageShown = driver.FindElement(By.Id("acceptDisclaimerBtn")).Displayed;
                                } catch { }
                            }
                        }
                    }

                    if (isLoginPageShown)
                        break;
                }

                // Also runs on the pass that found nothing, so with logOffTimeout 10 there are
                // about five or six passes.
                Thread.Sleep(new System.TimeSpan(0,0,2));
            }
        }

        /// <summary>
        /// Quit closes the browser and ends the driver session; errors, such as an already closed
        /// session, are ignored.
        /// </summary>
        internal void CloseBrowser()
        {
            try
            {
                if (driver != null) {
                    driver.Quit();
                }
            }
            catch (Exception ex) {}
        }

        /// <summary>
        /// Kills every running process named ChromeDriver on the machine, not only the one this
        /// session used. It waits up to 10 seconds for each to exit. An exception stops the loop,
        /// but the default-browser restore after the catch still runs.
        /// </summary>
        internal void KillChromeDriverProcesses()
        {
            String processName = "ChromeDriver";

            try
            {
                Process[] runningDrivers = Process.GetProcessesByName(processName);
                foreach (Process runningDriver in runningDrivers)
                {
                    if (runningDriver != null) {
                        if (!runningDriver.HasExited) {
                            runningDriver.Kill();
                        }
                    }

                    // Waited on even for processes that had already exited, which returns at once;
                    // the result is not used.
                    bool exited = runningDriver.WaitForExit(10000);
                    runningDriver.Dispose();
                }
            }
            catch { }

            BrowserHelper.RestoreDefaultBrowser();
        }
    }
}
