/*
 * Drives Chrome through Selenium to sign in to a web portal, find a published resource and sign
 * out, and watches the resulting remote session through a WFICALib.ICAClient and local process
 * windows. The browser methods share the driver field and expect InitializeDriver, then
 * OpenBrowser, then DetectLoginPage, whose page-type code ("SF", "NG", "OKTA", "ADFS", "F5",
 * "AzureAD" or "unknown") SubmitCredentials branches on. Element lookups are wrapped so a missing
 * element becomes null rather than an exception. Most steps poll with one- to three-second sleeps
 * until a retry count or a timeout in seconds runs out. Session monitoring finds windows of
 * processes named "wfica32" or "cdviewer", dismisses disclaimers with sent keys, logs timings and
 * counters, and logs sessions off.
 */
namespace AppAutomation
{
    using Microsoft.VisualBasic;
    using OpenQA.Selenium;
    using OpenQA.Selenium.Chrome;
    using OpenQA.Selenium.Interactions;
    using OpenQA.Selenium.Remote;
    using OpenQA.Selenium.Support.UI;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Authentication;
    using System.Threading;

    /// <summary>
    /// Holds one browser session at a time: the browser methods all read the driver field, so
    /// InitializeDriver has to succeed before they can do anything useful, and CloseBrowser ends
    /// that session.
    /// </summary>
    internal class SessionLauncher
    {
        /// <summary>
        /// Null until InitializeDriver succeeds; afterwards every browser method below reads it.
        /// </summary>
        private IWebDriver driver;
        /// <summary>
        /// Only touched by SignalDriverReady; an AutoResetEvent releases one waiting thread per Set
        /// and then resets itself.
        /// </summary>
        private AutoResetEvent driverReadyEvent;
        private string browserName = string.Empty;
        private string driverPath = string.Empty;
        /// <summary>
        /// Seconds SubmitCredentials keeps rescanning the domain dropdown for a matching option;
        /// the public constructor replaces this default of 15.
        /// </summary>
        private int domainSelectTimeout = 15;
        /// <summary>
        /// Comma-separated key names that DismissDisclaimer sends one by one, each upper-cased and
        /// wrapped in braces.
        /// </summary>
        private string disclaimerKeys = string.Empty;

        /// <summary>
        /// Private, so code outside the class has to supply the driver folder, browser name,
        /// dropdown timeout and disclaimer keys through the other constructor.
        /// </summary>
        private SessionLauncher()
        {
        }

        /// <summary>
        /// Only stores the settings; no file, browser or driver process is touched until
        /// InitializeDriver runs.
        /// </summary>
        internal SessionLauncher(string driverPath, string browserName, int domainSelectTimeout, string disclaimerKeys)
        {
            this.browserName = browserName;
            this.driverPath = driverPath;
            this.domainSelectTimeout = domainSelectTimeout;
            this.disclaimerKeys = disclaimerKeys;
        }

        /// <summary>
        /// Returns true only when the browser name is exactly "chrome" (the comparison is
        /// case-sensitive), ChromeDriver.exe exists in driverPath and the remote session is
        /// created. Any other browser name returns false with nothing logged; a missing executable
        /// logs an error and returns false.
        /// </summary>
        internal bool InitializeDriver(bool acceptInsecureCertificates)
        {
            try
            {
                // Stays null unless the chrome branch is taken.
                ChromeOptions options = null;
                if (browserName.Equals("chrome"))
                {
                    Logger.Info("Checking for ChromeDriver executable", false);
                    if (DriverExists(driverPath, "ChromeDriver.exe"))
                    {
                        Logger.Info("Creating " + browserName + " object", false);
                        options = new ChromeOptions();
                        // AddExcludedArgument removes disable-default-apps from the switches
                        // ChromeDriver adds on its own, so Chrome starts without that switch.
                        options.AddExcludedArgument("disable-default-apps");
                        // The window starts maximized, which keeps responsive layouts in their
                        // full-width form for the element lookups below.
                        options.AddArgument("start-maximized");
                        options.AddArguments(new string[] { "--no-sandbox" });
                        if (acceptInsecureCertificates)
                        {
                            // Lets pages with certificate errors load instead of stopping at the
                            // browser's warning page; set only when the caller asks for it.
                            options.AcceptInsecureCertificates = new bool?(true);
                            Logger.Info("Accept insecure certificates", false);
                        }
                        // The executable is only checked for, not started here: the session is
                        // requested from a driver already listening on localhost port 9515. If
                        // nothing listens there, the constructor throws and the catch below turns
                        // that into false.
                        driver = new RemoteWebDriver(new Uri("http://localhost:9515"), options);
                        return true;
                    }

                    // Reached when ChromeDriver.exe is not in driverPath; the method falls through
                    // to return false.
                    Logger.Error(browserName + " Web Driver executable is not found at " + driverPath, false);
                }
                return false;
            }
            catch (Exception ex)
            {
                // Connection and option errors end up here; a summary line is logged first and the
                // full exception text on a second line.
                Logger.Error("Initialize WebDriver falied for Browser " + this.browserName + " & Driver Path is " + this.driverPath + ".", false);
                Logger.Error(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// Joins folder and file with a backslash, e.g. "C:\drivers" and "ChromeDriver.exe" give
        /// "C:\drivers\ChromeDriver.exe". Any error while checking the path counts as not found.
        /// </summary>
        private bool DriverExists(string folder, string fileName)
        {
            try
            {
                return File.Exists(folder + @"\" + fileName);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Navigates, brings Chrome to the front and then returns WaitForPageLoad's verdict, so
        /// true means the page reported "complete" within timeoutSeconds.
        /// </summary>
        internal bool OpenBrowser(string url, int timeoutSeconds)
        {
            try
            {
                // Any exception from navigation or the window calls, such as a lost driver
                // connection, is logged in the catch below and turns into false.
                driver.Url = url;
                string foregroundTitle = NativeMethods.GetForegroundWindowTitle();
                // A null title skips the check. Native keystrokes sent later in this class go to
                // whichever window has focus, so when the focused window's title does not end with
                // "chrome" (case-insensitive) the Chrome process window is activated.
                if (foregroundTitle != null)
                {
                    if (!foregroundTitle.ToLower().EndsWith("chrome"))
                    {
                        NativeMethods.ActivateWindowByProcessName("chrome");
                    }
                }
                return this.WaitForPageLoad(timeoutSeconds);
            }
            catch (Exception ex)
            {
                Logger.Error("OpenBrowser Failed: " + ex.Message, false);
            }
            return false;
        }

        /// <summary>
        /// Polls document.readyState through a WebDriverWait until it reads "complete" or
        /// timeoutSeconds pass; e.g. 30 waits up to 30 seconds. Returns false on timeout, on a lost
        /// browser or driver, or on any other wait failure.
        /// </summary>
        internal bool WaitForPageLoad(int timeoutSeconds)
        {
            // Starts true. Each poll sets it, so the last poll decides: a transient failure
            // followed by a page that reads complete reports true.
            bool pageLoaded = true;
            // The seconds argument may exceed 59: 90 becomes one minute and thirty seconds.
            TimeSpan timeout = new TimeSpan(0, 0, timeoutSeconds);
            WebDriverWait wait = new WebDriverWait(driver, timeout);
            try
            {
                IJavaScriptExecutor executor = driver as IJavaScriptExecutor;
                if (executor == null)
                {
                    Logger.Error("Driver must support javascript execution", false);
                    return pageLoaded;
                }

                // Until keeps calling the lambda until it returns true. Returning true from a
                // catch ends the wait early while pageLoaded stays false, so the method returns
                // false at once instead of waiting out the timeout.
                bool isReady = wait.Until(webDriver =>
                {
                    try
                    {
                        // The script returns nothing when readyState is unset; ToString on that
                        // null throws and the general catch below treats it as not loaded yet, so
                        // polling continues. Values other than "complete", such as "interactive"
                        // or "loading", also keep polling.
                        pageLoaded = executor.ExecuteScript("if (document.readyState) return document.readyState;", new object[0]).ToString().ToLower() == "complete";
                        return pageLoaded;
                    }
                    catch (InvalidOperationException ex)
                    {
                        pageLoaded = false;
                        // A message containing "unable to get browser" means the browser itself is
                        // gone, so polling stops with pageLoaded false.
                        return ex.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException ex)
                    {
                        pageLoaded = false;
                        // A message containing "unable to connect" means the driver cannot be
                        // reached, so polling stops with pageLoaded false.
                        return ex.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception)
                    {
                        pageLoaded = false;
                        // Any other error is treated as transient: pageLoaded drops to false and
                        // the next poll may still set it true.
                        return false;
                    }
                });
            }
            catch (WebDriverTimeoutException)
            {
                // Thrown by Until when the timeout expires without the lambda ever returning true.
                Logger.Error("Waiting for Page Load has timed out.", false);
                pageLoaded = false;
            }
            catch
            {
                // Any other failure from the wait also reports the page as not loaded.
                pageLoaded = false;
            }
            return pageLoaded;
        }

        /// <summary>
        /// Makes up to retries passes. Each pass first clicks past interstitial prompts, then looks
        /// for a login button and user-name field pair per page type and returns the first type
        /// whose pair is present. Returns "unknown" when no pass matches, including when retries is
        /// zero or negative.
        /// </summary>
        internal string DetectLoginPage(bool clickContinue, int retries)
        {
            string pageType = "unknown";
            Logger.Info("Detecting login page.", false);
            for (int i = 1; i <= retries; i++)
            {
                // Declared inside the loop, so every pass starts from null and a match needs both
                // elements of a pair found in the same pass.
                IWebElement netscalerLogonButton = null;
                IWebElement storefrontLoginButton = null;
                IWebElement netscalerUserName = null;
                IWebElement oktaSubmit = null;
                IWebElement adfsSubmit = null;
                IWebElement f5Submit = null;
                IWebElement storefrontUserName = null;
                IWebElement oktaUserName = null;
                IWebElement adfsUserName = null;
                IWebElement f5UserName = null;
                IWebElement azureSubmit = null;
                IWebElement azureLogin = null;
                IWebElement continueButton = null;

                // These helpers click a visible "detect workspace" button, an "already installed"
                // button, a "Switch to user name and password" link and a form "sign in" button
                // when present; each swallows its own errors, so a page without them is
                // unaffected.
                bool detectClicked = ClickDetectWorkspace();
                ClickAlreadyInstalled();
                ClickSwitchToUserNamePassword();
                ClickCompanySignIn();
                try
                {
                    // FindElement throws NoSuchElementException when nothing matches, which here
                    // only leaves the variable null; the id "loginBtn" is tried first, then
                    // "ws-credentials-submit".
                    storefrontLoginButton = driver.FindElement(By.Id("loginBtn"));
                }
                catch (Exception)
                {
                    try
                    {
                        storefrontLoginButton = driver.FindElement(By.Id("ws-credentials-submit"));
                    }
                    catch (Exception)
                    {
                    }
                }
                try
                {
                    // The same By.Name("username") lookup is repeated below for F5, so both
                    // variables end up with the same element on a page that has such a field.
                    storefrontUserName = driver.FindElement(By.Name("username"));
                }
                catch (Exception)
                {
                }
                try
                {
                    // Four locators are tried in turn, each only after the previous one threw; the
                    // first element found wins.
                    netscalerLogonButton = driver.FindElement(By.Id("Log_On"));
                }
                catch (Exception)
                {
                    try
                    {
                        netscalerLogonButton = driver.FindElement(By.XPath("//a[@id='loginBtn']"));
                    }
                    catch (Exception)
                    {
                        try
                        {
                            netscalerLogonButton = driver.FindElement(By.Id("nsg-x1-logon-button"));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                netscalerLogonButton = driver.FindElement(By.Id("Logon"));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                try
                {
                    // The id "Enter user name" is tried first, then an element named "login".
                    netscalerUserName = driver.FindElement(By.Id("Enter user name"));
                }
                catch (Exception)
                {
                    try
                    {
                        netscalerUserName = driver.FindElement(By.Name("login"));
                    }
                    catch (Exception)
                    {
                    }
                }
                try
                {
                    // The OKTA pair is matched by fixed ids for the submit button and the
                    // user-name field.
                    oktaSubmit = driver.FindElement(By.Id("okta-signin-submit"));
                }
                catch (Exception)
                {
                }
                try
                {
                    oktaUserName = driver.FindElement(By.Id("okta-signin-username"));
                }
                catch (Exception)
                {
                }
                try
                {
                    // Both ADFS locators require the element to be a direct child of a div with
                    // the given id, not just anywhere on the page.
                    adfsSubmit = driver.FindElement(By.XPath("//div[@id='submissionArea']/span[@id='submitButton']"));
                }
                catch (Exception)
                {
                }
                try
                {
                    adfsUserName = driver.FindElement(By.XPath("//div[@id='userNameArea']/input[@id='userNameInput']"));
                }
                catch (Exception)
                {
                }
                try
                {
                    // The F5 pair shares By.Name("username") with the SF user-name field, so a
                    // page holding a "loginBtn" and a username field is classified "SF", because
                    // that test runs first.
                    f5Submit = driver.FindElement(By.XPath("//tr/td/input[@type='submit']"));
                }
                catch (Exception)
                {
                }
                try
                {
                    f5UserName = driver.FindElement(By.Name("username"));
                }
                catch (Exception)
                {
                }
                try
                {
                    // This XPath matches any submit input directly inside a div, so the AzureAD
                    // test below also requires both elements to be displayed, not merely present.
                    azureSubmit = driver.FindElement(By.XPath("//div/input[@type='submit']"));
                }
                catch (Exception)
                {
                }
                try
                {
                    azureLogin = driver.FindElement(By.Name("loginfmt"));
                }
                catch (Exception)
                {
                }
                // Looked for only when clickContinue is set; clicking it is held back until every
                // login-page test of this pass has failed.
                if (clickContinue)
                {
                    try
                    {
                        continueButton = this.FindContinueElement();
                    }
                    catch
                    { }
                }
                // Order settles ties: SF, NG, OKTA, ADFS, F5, then AzureAD; the first full pair
                // ends the loop with that code.
                if ((storefrontLoginButton != null) && (storefrontUserName != null))
                {
                    pageType = "SF";
                    break;
                }
                if ((netscalerLogonButton != null) && (netscalerUserName != null))
                {
                    pageType = "NG";
                    break;
                }
                if ((oktaSubmit != null) && (oktaUserName != null))
                {
                    pageType = "OKTA";
                    break;
                }
                if ((adfsSubmit != null) && (adfsUserName != null))
                {
                    pageType = "ADFS";
                    break;
                }
                if ((f5Submit != null) && (f5UserName != null))
                {
                    pageType = "F5";
                    break;
                }
                // AzureAD needs the broad submit input and the "loginfmt" field, both visible;
                // IsDisplayed also absorbs errors from elements that left the page.
                if (azureSubmit != null)
                {
                    if (IsDisplayed(azureSubmit))
                    {
                        if (azureLogin != null)
                        {
                            if (IsDisplayed(azureLogin))
                            {
                                pageType = "AzureAD";
                                break;
                            }
                        }
                    }
                }
                // A continue-style element was found and no login page matched: click it, wait 2
                // seconds for the next page and start the next pass, skipping the 1-second sleep
                // below. The pass still counts toward retries, so a disclaimer page uses up one of
                // them.
                if (continueButton != null)
                {
                    try
                    {
                        // Click errors are ignored; the loop moves on to the next pass either way.
                        continueButton.Click();
                        Thread.Sleep(new TimeSpan(0, 0, 2));
                        Logger.Success("Click 'Continue' button to Get to Login page", false);
                    }
                    catch
                    {
                    }
                    continue;
                }
                Logger.Info("Try #" + i + ": Still detecting login page...", false);
                // One-second pause between passes, so without continue clicks retries bounds the
                // wait to roughly that many seconds plus lookup time.
                Thread.Sleep(new TimeSpan(0, 0, 1));
            }
            return pageType;
        }

        /// <summary>
        /// Returns false for a null element and for any exception from Displayed, such as an
        /// element that has been removed from the page.
        /// </summary>
        private bool IsDisplayed(IWebElement element)
        {
            try
            {
                if (element != null)
                {
                    if (element.Displayed)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
            }
            return false;
        }

        private void ClickAlreadyInstalled()
        {
            IWebElement link = null;
            try
            {
                try
                {
                    // translate maps A-Z to a-z because XPath 1.0 has no lower-case function, so
                    // "Already Installed" and "already installed" both match; contains makes it a
                    // substring match on a div inside a button.
                    link = driver.FindElement(By.XPath("//button/div[contains(translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'already installed')]"));
                }
                catch { }
                if (link != null)
                {
                    if (link.Displayed)
                    {
                        // Chrome is activated and Escape is sent at the OS level, outside
                        // WebDriver, before the element is hovered and clicked; the one-second
                        // pauses separate these steps.
                        NativeMethods.ActivateWindowByProcessName("chrome");
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                        NativeMethods.SendKeysWait("{ESC}");
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                        // Moves the pointer over the button first, then clicks it with a normal
                        // WebDriver click; any failure is swallowed by the outer catch.
                        new Actions(this.driver).MoveToElement(link).Perform();
                        link.Click();
                        Logger.Info("Already installed link clicked", false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when a visible button whose div text contains "detect workspace" in
        /// any case was clicked.
        /// </summary>
        private bool ClickDetectWorkspace()
        {
            IWebElement link = null;
            try
            {
                try
                {
                    link = driver.FindElement(By.XPath("//button/div[contains(translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'detect workspace')]"));
                }
                catch { }
                if (link != null)
                {
                    if (link.Displayed)
                    {
                        var executor = driver as IJavaScriptExecutor;
                        // Clicks through JavaScript, which skips the visibility and overlap checks
                        // a WebDriver Click performs.
                        var result = executor.ExecuteScript("arguments[0].click()", new[] { link });
                        Logger.Info("Detect Receiver or Workspace link clicked", false);
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        private void ClickSwitchToUserNamePassword()
        {
            IWebElement link = null;
            try
            {
                // LinkText needs the whole link text to match exactly, including case; when
                // nothing matches FindElement throws and the catch ends the method.
                link = driver.FindElement(By.LinkText("Switch to user name and password"));
                if (link != null)
                {
                    if (link.Displayed)
                    {
                        link.Click();
                        Logger.Info("Switch to user name and password link clicked", false);
                    }
                }
            }
            catch
            {
            }
        }

        private void ClickCompanySignIn()
        {
            IWebElement button = null;
            try
            {
                // Matches a button that is a direct child of a form and whose own text contains
                // "sign in" in any case.
                button = driver.FindElement(By.XPath("//form/button[contains(translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'sign in')]"));
                if (button != null)
                {
                    if (button.Displayed)
                    {
                        button.Click();
                        Logger.Info("SignIn button clicked in company prompt page", false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first anchor, in document order, whose outerText exactly equals one of the
        /// listed captions, else the first input whose name attribute is exactly "yes", else null.
        /// Matching is case-sensitive, so a link reading "ok" or "continue" is not picked.
        /// </summary>
        private IWebElement FindContinueElement()
        {
            IWebElement continueElement = null;
            IList<IWebElement> candidates = null;
            string okText = "OK";
            string acceptText = "Accept";
            string logOnText = "Log on";
            string iAcceptText = "I Accept";
            string iAgreeText = "I Agree";
            string agreeText = "Agree";
            string continueText = "Continue";
            string acknowledgeText = "Acknowledge";
            string iAcknowledgeText = "I Acknowledge";
            string hereToContinueText = "here to continue...";

            //list hyperlinks
            try
            {
                // FindElements returns an empty list when nothing matches; the catch covers driver
                // errors and leaves candidates null.
                candidates = driver.FindElements(By.TagName("a"));
            }
            catch (Exception)
            {
            }
            if (candidates != null)
            {
                foreach (var item in candidates)
                {
                    if (item != null)
                    {
                        // outerText is the rendered text of the link; GetAttribute falls back to
                        // the DOM property of that name when no such attribute exists.
                        string outerText = item.GetAttribute("outerText");
                        if (!string.IsNullOrEmpty(outerText))
                        {
                            if (outerText.Equals(okText) || (outerText.Equals(acceptText) || (outerText.Equals(logOnText) || (outerText.Equals(iAcceptText) || (outerText.Equals(iAgreeText) || (outerText.Equals(agreeText) || (outerText.Equals(continueText) || (outerText.Equals(acknowledgeText) || (outerText.Equals(iAcknowledgeText) || outerText.Equals(hereToContinueText))))))))))
                            {
                                continueElement = item;
                                break;
                            }
                        }
                    }
                }
            }

            //if not hyperlinks, then list inputs named 'yes'
            if (continueElement != null)
            {
                return continueElement;
            }
            // candidates is replaced here; if this FindElements throws, the anchor list from above
            // is still in candidates and is scanned for a name of "yes".
            try
            {
                candidates = driver.FindElements(By.TagName("input"));
            }
            catch (Exception)
            {
            }
            if (candidates != null)
            {
                foreach (var input in candidates)
                {
                    if (input != null)
                    {
                        string name = input.GetAttribute("name");
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Only the exact name "yes" qualifies; "Yes" or "yes1" do not.
                            if (name.Equals("yes"))
                            {
                                continueElement = input;
                                break;
                            }
                        }
                    }
                }
            }

            return continueElement;
        }

        /// <summary>
        /// Clicks a visible submit input whose value is exactly "Yes" through JavaScript; does
        /// nothing when none is present and swallows every error.
        /// </summary>
        internal void HandleStaySignedIn()
        {
            try
            {
                IWebElement yesButton = null;
                try
                {
                    yesButton = driver.FindElement(By.XPath("//input[@type='submit'][@value='Yes']"));
                }
                catch { }
                if (yesButton != null)
                {
                    if (yesButton.Displayed)
                    {
                        Logger.Info("Click Yes button in stay signed-in page", false);
                        var executor = driver as IJavaScriptExecutor;
                        var result = executor.ExecuteScript("arguments[0].click()", new[] { yesButton });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when a step fails and false on success, like SubmitCredentials. The flow
        /// spans pages: type the user name, click Next, wait for the password field, click submit,
        /// then optionally fill a one-time code page and click verify. Each step returns at the
        /// first missing element.
        /// </summary>
        private bool SubmitAzureAdCredentials(string userName, string password, string secondPassword, int timeoutSeconds)
        {
            IWebElement loginfmt = null;
            IWebElement passwd = null;
            IWebElement secondPasswordBox = null;
            IWebElement btnNext = null;
            IWebElement btnLogin = null;
            IWebElement btnVerify = null;
            bool failed = false;

            //Step #1 Get Next button from Azure AD page
            Logger.Info("Getting Next button from Azure AD page", false);
            try
            {
                // The Next button is taken before the user name is typed. The same broad XPath is
                // looked up again for the login and verify buttons, because each click loads a new
                // page with its own submit input.
                btnNext = driver.FindElement(By.XPath("//div/input[@type='submit']"));
            }
            catch
            {
            }

            //Step #2 Get UserID textbox
            Logger.Info("Getting UserID textbox", false);
            try
            {
                loginfmt = driver.FindElement(By.Name("loginfmt"));
            }
            catch
            {
            }
            if (loginfmt != null)
            {
                Logger.Success("Setting UserID : " + userName, false);
                // SendKeys types after any text already in the box.
                loginfmt.SendKeys(userName);
            }
            else
            {
                Logger.Error("UserID textbox not found", false);
                // Assigns and returns true in one step; the same pattern marks every early failure
                // below.
                return failed = true;
            }

            //Step #3 Click Next button
            if (btnNext != null)
            {
                Logger.Success("Click Next button", false);
                var executor = driver as IJavaScriptExecutor;
                // Clicked through JavaScript, so an overlay or hidden state does not block the
                // click.
                var result = executor.ExecuteScript("arguments[0].click()", new[] { btnNext });
            }
            else
            {
                Logger.Error("Next button not found", false);
                return failed = true;
            }

            //Step #4 Get Password textbox
            Logger.Info("Getting Password textbox from Next page", false);
            // Each WebDriverWait lasts 2 seconds and throws on expiry, which the catch swallows,
            // so the outer loop retries until timeoutSeconds have passed. The last try can start
            // just before the limit: 30 allows about 15 tries and may run to about 32 seconds.
            DateTime calledOn = DateTime.Now;
            while (DateTime.Now.Subtract(calledOn).TotalSeconds <= timeoutSeconds)
            {
                try
                {
                    // ElementToBeClickable waits for the field to be visible and enabled, not just
                    // present in the page.
                    passwd = new WebDriverWait(driver, new TimeSpan(0, 0, 2)).Until(ExpectedConditions.ElementToBeClickable(By.Name("passwd")));
                }
                catch
                {
                }
                if (passwd != null)
                {
                    break;
                }
            }
            if (passwd != null)
            {
                Logger.Success("Setting Password : *********", false);
                // The password arrives encoded and is decoded only at the moment it is typed; the
                // log line masks it.
                passwd.SendKeys(NativeMethods.DecodeText(password));
            }
            else
            {
                Logger.Error("Password textbox not found", false);
                return failed = true;
            }

            //Step #5 Get Login button
            Logger.Info("Getting Login button", false);
            try
            {
                // Looked up after the password is typed, on the page that now holds the password
                // field.
                btnLogin = driver.FindElement(By.XPath("//div/input[@type='submit']"));
            }
            catch
            {
            }

            //Step #6 Click Login button
            if (btnLogin != null)
            {
                Logger.Success("Click Login button", false);
                var executor = driver as IJavaScriptExecutor;
                var result = executor.ExecuteScript("arguments[0].click()", new[] { btnLogin });
            }
            else
            {
                Logger.Error("Login button not found", false);
                return failed = true;
            }

            //Step #7 Process Two-Factor Authentication
            if (!string.IsNullOrEmpty(secondPassword))
            {
                if (!secondPassword.ToLower().Equals("none"))
                {
                    //Step #7.1 Get Textbox for two-factor 
                    Logger.Info("Getting Two Factor Authentication textbox from Next page", false);
                    // Same 2-second wait inside a timeoutSeconds loop as for the password, here
                    // for the field named "otc"; a null result is reported below as a failure.
                    DateTime startedAt = DateTime.Now;
                    while (DateTime.Now.Subtract(startedAt).TotalSeconds <= timeoutSeconds)
                    {
                        try
                        {
                            secondPasswordBox = new WebDriverWait(driver, new TimeSpan(0, 0, 2)).Until(ExpectedConditions.ElementToBeClickable(By.Name("otc")));
                        }
                        catch
                        {
                        }
                        if (secondPasswordBox != null)
                        {
                            break;
                        }
                    }

                    //Step #7.2 Fill Two-Factor Authentication textbox
                    try
                    {
                        if (secondPasswordBox != null)
                        {
                            // If the decoded value is a valid secret in the Lowercase format, a
                            // time-based code is computed from it and the site's clock, then
                            // encoded again, so the single decode-and-type path below handles a
                            // generated code and a fixed value alike.
                            string secondPasswordValue = secondPassword;
                            //Two-Factor Authentication password is dynamic
                            if (OtpHelper.IsValidSecret(NativeMethods.DecodeText(secondPasswordValue), KeyFormat.Lowercase))
                            {
                                Logger.Info("Dynamic Two Factor Authentication detected", false);
                                //Step #7.2.1 Get the site's current time
                                string currentUrl = driver.Url;
                                // Uses the page's current URL, which is the verification page at
                                // this point, to read the server time.
                                DateTime siteTime = OtpHelper.GetServerTime(driver, currentUrl);
                                //Step #7.2.2 Compute the pass code
                                string passCode = OtpHelper.ComputeCode(NativeMethods.DecodeText(secondPasswordValue), siteTime);
                                if (!string.IsNullOrEmpty(passCode))
                                {
                                    secondPasswordValue = NativeMethods.EncodeText(passCode);
                                }
                                else
                                {
                                    Logger.Error("Failed to generate dynamic Two Factor Authentication password", false);
                                    // An empty generated code abandons the submit before anything
                                    // is typed into the code field.
                                    return failed = true;
                                }
                            }
                            Logger.Success("Setting Two Factor Authentication", false);
                            secondPasswordBox.SendKeys(NativeMethods.DecodeText(secondPasswordValue));
                        }
                        else
                        {
                            Logger.Error("Two-factor authentication textbox not found", false);
                            return failed = true;
                        }
                    }
                    catch
                    {
                        // Any error while checking the secret, reading the time, generating or
                        // typing the code counts as failure.
                        return failed = true;
                    }

                    //Step #7.3 Get Verify button
                    Logger.Info("Getting Verify button", false);
                    try
                    {
                        // The verify button is found with the same broad submit XPath, now on the
                        // code page.
                        btnVerify = driver.FindElement(By.XPath("//div/input[@type='submit']"));
                    }
                    catch
                    {
                    }

                    //Step #7.4 Click Verify button
                    if (btnVerify != null)
                    {
                        Logger.Success("Click Verify button", false);
                        var executor = driver as IJavaScriptExecutor;
                        var result = executor.ExecuteScript("arguments[0].click()", new[] { btnVerify });
                    }
                    else
                    {
                        Logger.Error("Verify button not found", false);
                        return failed = true;
                    }
                }
            }

            return failed;
        }

        /// <summary>
        /// Fills and submits the form for the given page-type code and returns true on failure.
        /// AzureAD is handed off whole; the other codes collect elements by type, wait for the
        /// page, type the user name, password and optional second password, pick a domain, tick a
        /// EULA checkbox and click submit. A missing field marks failure but does not stop the
        /// later steps.
        /// </summary>
        internal bool SubmitCredentials(string siteUrl, string loginPageType, string domain, string userName, string password, string secondPassword, int timeoutSeconds)
        {
            Logger.Info("Submitting User Credentials", false);
            IWebElement userNameBox = null;
            IWebElement passwordBox = null;
            IWebElement secondPasswordBox = null;
            bool failed = false;
            IWebElement logonButton = null;
            string fullUserName = string.Empty;
            IWebElement domainList = null;
            IWebElement eulaCheckbox = null;
            // Passed to OtpHelper.IsValidSecret: SF switches it to Standard, NG to Extended, and
            // every other type keeps Padded.
            KeyFormat keyFormat = KeyFormat.Padded;
            if (loginPageType.Equals("AzureAD"))
            {
                try
                {
                    failed = SubmitAzureAdCredentials(userName, password, secondPassword, timeoutSeconds);
                }
                catch
                {
                    // An exception escaping the AzureAD steps counts as failure.
                    failed = true;
                }
                return failed;
            }
            else if (loginPageType.Equals("SF"))
            {
                Logger.Info("Getting Login button from SF page", false);
                try
                {
                    // Same two SF ids, in the same order, as DetectLoginPage uses.
                    logonButton = driver.FindElement(By.Id("loginBtn"));
                }
                catch (Exception)
                {
                    try
                    {
                        logonButton = driver.FindElement(By.Id("ws-credentials-submit"));
                    }
                    catch (Exception)
                    {
                    }
                }
                Logger.Info("Getting UserName textbox", false);
                try
                {
                    userNameBox = driver.FindElement(By.Name("username"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting Password textbox", false);
                try
                {
                    passwordBox = driver.FindElement(By.Name("password"));
                }
                catch (Exception)
                {
                }
                // The second-password field is looked up only when a value other than "none" was
                // supplied; "password1" first, then "otpCode".
                if (!string.IsNullOrEmpty(secondPassword))
                {
                    if (!secondPassword.ToLower().Equals("none"))
                    {
                        keyFormat = KeyFormat.Standard;
                        try
                        {
                            Logger.Info("Getting Two Factor Authentication textbox", false);
                            secondPasswordBox = driver.FindElement(By.Name("password1"));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                secondPasswordBox = driver.FindElement(By.Name("otpCode"));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // When a domain dropdown exists, the domain is chosen from it later and the user
                // name is typed without a domain prefix.
                try
                {
                    domainList = driver.FindElement(By.Id("domain"));
                }
                catch (Exception)
                {
                    try
                    {
                        domainList = driver.FindElement(By.Name("domain"));
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // A checkbox whose type is "checkbox" and whose id or name contains "eula",
                    // all compared in any case.
                    eulaCheckbox = driver.FindElement(By.XPath("//input[translate(@type, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'checkbox' and (contains(translate(@id, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'eula') or contains(translate(@name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'eula'))]"));
                }
                catch
                {
                }
            }
            else if (loginPageType.Equals("NG"))
            {
                Logger.Info("Getting Login button from NG page", false);
                try
                {
                    // Same four NG locators, in the same order, as DetectLoginPage.
                    logonButton = driver.FindElement(By.Id("Log_On"));
                }
                catch (Exception)
                {
                    try
                    {
                        logonButton = driver.FindElement(By.XPath("//a[@id='loginBtn']"));
                    }
                    catch (Exception)
                    {
                        try
                        {
                            logonButton = driver.FindElement(By.Id("nsg-x1-logon-button"));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                logonButton = driver.FindElement(By.Id("Logon"));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                Logger.Info("Getting UserName textbox", false);
                try
                {
                    userNameBox = driver.FindElement(By.Id("Enter user name"));
                }
                catch (Exception)
                {
                    try
                    {
                        userNameBox = driver.FindElement(By.Name("login"));
                    }
                    catch (Exception)
                    {
                    }
                }
                Logger.Info("Getting Password textbox", false);
                try
                {
                    // The password field is tried by id "passwd", then by name "passwd".
                    passwordBox = driver.FindElement(By.Id("passwd"));
                }
                catch (Exception)
                {
                    try
                    {
                        passwordBox = driver.FindElement(By.Name("passwd"));
                    }
                    catch
                    {
                    }
                }
                if (!string.IsNullOrEmpty(secondPassword))
                {
                    if (!secondPassword.ToLower().Equals("none"))
                    {
                        keyFormat = KeyFormat.Extended;
                        try
                        {
                            Logger.Info("Getting Two Factor Authentication textbox", false);
                            // The NG second field is tried by id "passwd1", then by name
                            // "passwd1".
                            secondPasswordBox = driver.FindElement(By.Id("passwd1"));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                secondPasswordBox = driver.FindElement(By.Name("passwd1"));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                try
                {
                    domainList = driver.FindElement(By.Id("domain"));
                }
                catch (Exception)
                {
                    try
                    {
                        domainList = driver.FindElement(By.Name("domain"));
                    }
                    catch
                    {
                    }
                }
                try
                {
                    eulaCheckbox = driver.FindElement(By.XPath("//input[translate(@type, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'checkbox' and (contains(translate(@id, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'eula') or contains(translate(@name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), 'eula'))]"));
                }
                catch
                {
                }
            }
            else if (loginPageType.Equals("OKTA"))
            {
                Logger.Info("Getting Login button from OKTA page", false);
                try
                {
                    // OKTA and ADFS pages get no second-password, domain or EULA lookups.
                    logonButton = driver.FindElement(By.Id("okta-signin-submit"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting UserName textbox", false);
                try
                {
                    userNameBox = driver.FindElement(By.Id("okta-signin-username"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting Password textbox", false);
                try
                {
                    passwordBox = driver.FindElement(By.Id("okta-signin-password"));
                }
                catch (Exception)
                {
                }
            }
            else if (loginPageType.Equals("ADFS"))
            {
                Logger.Info("Getting Login button from ADFS page", false);
                try
                {
                    // The ADFS submit is a span inside "submissionArea"; it is clicked later by
                    // its id "submitButton" through script.
                    logonButton = driver.FindElement(By.XPath("//div[@id='submissionArea']/span[@id='submitButton']"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting UserName textbox", false);
                try
                {
                    userNameBox = driver.FindElement(By.XPath("//div[@id='userNameArea']/input[@id='userNameInput']"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting Password textbox", false);
                try
                {
                    passwordBox = driver.FindElement(By.XPath("//div[@id='passwordArea']/input[@id='passwordInput']"));
                }
                catch (Exception)
                {
                }
            }
            else if (loginPageType.Equals("F5"))
            {
                Logger.Info("Getting Login button from F5 page", false);
                try
                {
                    // F5 keeps this element and clicks it directly at submit time.
                    logonButton = driver.FindElement(By.XPath("//tr/td/input[@type='submit']"));
                }
                catch (Exception)
                {
                }
                Logger.Info("Getting UserName textbox", false);
                try
                {
                    userNameBox = driver.FindElement(By.Name("username"));
                }
                catch (Exception)
                {
                }
                // With a second password, the field named "password" takes the second factor and
                // "password1" takes the primary password; without one, or with "none", "password"
                // takes the primary password.
                if (!string.IsNullOrEmpty(secondPassword))
                {
                    if (!secondPassword.ToLower().Equals("none"))
                    {
                        //password  and password1
                        try
                        {
                            Logger.Info("Getting Two Factor Authentication textbox", false);
                            secondPasswordBox = driver.FindElement(By.Name("password"));
                        }
                        catch (Exception)
                        {
                        }
                        Logger.Info("Getting Password textbox", false);
                        try
                        {
                            passwordBox = driver.FindElement(By.Name("password1"));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        Logger.Info("Getting Password textbox", false);
                        try
                        {
                            passwordBox = driver.FindElement(By.Name("password"));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    Logger.Info("Getting Password textbox", false);
                    try
                    {
                        passwordBox = driver.FindElement(By.Name("password"));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // A timeout counts as a failure: true means "failed" in this method.
            if (!this.WaitForPageLoad(timeoutSeconds))
            {
                Logger.Error(this.browserName + " Browser did not respond within time allotted.", false);
                return true;
            }
            Logger.Success("Setting UserName : " + userName, false);
            if (domain.Length > 0)
            {
                if (!domain.ToLower().Equals("none"))
                {
                    fullUserName = domain + @"\" + userName;
                }
                else
                {
                    fullUserName = userName;
                }
            }
            else
            {
                fullUserName = userName;
            }
            // The dropdown carries the domain, so the prefix built above is dropped again.
            if (domainList != null)
            {
                fullUserName = userName;
            }
            try
            {
                if (userNameBox != null)
                {
                    // A missing user-name box or a typing error marks failure, but the password
                    // and later steps still run.
                    userNameBox.SendKeys(fullUserName);
                }
                else
                {
                    Logger.Error("UserName textbox not found", false);
                    failed = true;
                }
            }
            catch (Exception)
            {
                failed = true;
            }
            try
            {
                if (passwordBox != null)
                {
                    Logger.Success("Setting Password : *********", false);
                    // Decoded only at typing time; the log masks the value.
                    passwordBox.SendKeys(NativeMethods.DecodeText(password));
                }
                else
                {
                    Logger.Error("Password textbox not found", false);
                    failed = true;
                }
            }
            catch (Exception)
            {
                failed = true;
            }
            try
            {
                if (!string.IsNullOrEmpty(secondPassword))
                {
                    if (!secondPassword.ToLower().Equals("none"))
                    {
                        if (secondPasswordBox != null)
                        {
                            // Same dynamic-code handling as the AzureAD path, except that the
                            // format depends on the page type and the server time is read from
                            // siteUrl rather than from the current page.
                            string secondPasswordValue = secondPassword;
                            //Two-Factor Authentication password is dynamic
                            if (OtpHelper.IsValidSecret(NativeMethods.DecodeText(secondPasswordValue), keyFormat))
                            {
                                Logger.Info("Dynamic Two Factor Authentication detected", false);
                                // Get the site's current time
                                DateTime siteTime = OtpHelper.GetServerTime(driver, siteUrl);
                                string passCode = OtpHelper.ComputeCode(NativeMethods.DecodeText(secondPasswordValue), siteTime);
                                if (!string.IsNullOrEmpty(passCode))
                                {
                                    secondPasswordValue = NativeMethods.EncodeText(passCode);
                                }
                                else
                                {
                                    Logger.Error("Failed to generate dynamic Two Factor Authentication password", false);
                                    // The submit is abandoned, so the secret is never typed into
                                    // the field as if it were a static code.
                                    return failed = true;
                                }
                            }
                            Logger.Success("Setting Two Factor Authentication", false);
                            // The value is decoded when typed, whether it is the supplied fixed
                            // code or the re-encoded generated one.
                            secondPasswordBox.SendKeys(NativeMethods.DecodeText(secondPasswordValue));
                        }
                        else
                        {
                            Logger.Error("Two-factor authentication textbox not found", false);
                            failed = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                failed = true;
            }
            try
            {
                if (domainList != null)
                {
                    Logger.Info("Setting domain: " + domain, false);
                    bool domainFound = false;
                    DateTime calledOn = DateTime.Now;
                    // Rescans the dropdown's options every 2 seconds until one's text equals
                    // domain case-insensitively or domainSelectTimeout seconds pass; with 15 the
                    // scans start near 0, 2, ... 14 seconds, 8 in all. A domain that never appears
                    // is not reported and does not mark failure.
                    while (DateTime.Now.Subtract(calledOn).TotalSeconds <= this.domainSelectTimeout)
                    {
                        // The XPath starts at the dropdown (".//"), so only its own options are
                        // searched.
                        foreach (var option in domainList.FindElements(By.XPath(".//option")))
                        {
                            if (!string.IsNullOrEmpty(option.Text))
                            {
                                if (option.Text.ToLower().Equals(domain.ToLower()))
                                {
                                    // Clicking an option selects it in the dropdown; the scan
                                    // stops at the first match.
                                    option.Click();
                                    Logger.Info("Domain Found and Click on it", false);
                                    domainFound = true;
                                    break;
                                }
                            }
                        }
                        if (domainFound)
                        {
                            break;
                        }
                        Thread.Sleep(new TimeSpan(0, 0, 2));
                    }
                }
            }
            catch
            {
            }
            try
            {
                if (eulaCheckbox != null)
                {
                    Logger.Info("Setting Terms & Conditions", false);
                    // Ticked only when the lookup above found such a checkbox; click errors are
                    // ignored.
                    eulaCheckbox.Click();
                }
            }
            catch
            {
            }
            try
            {
                // Submit is clicked by script. getElementById returns null for a missing id, so
                // ".click()" raises a JavaScript error, which the driver reports as an exception,
                // and the next id is tried; when every id fails the attempt is marked failed.
                if (loginPageType.Equals("SF"))
                {
                    try
                    {
                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('loginBtn').click()", new object[0]);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('ws-credentials-submit').click()", new object[0]);
                        }
                        catch (Exception)
                        {
                            failed = true;
                        }
                    }
                }
                else if (loginPageType.Equals("NG"))
                {
                    try
                    {
                        // The NG ids are tried in the same order as the lookups above: "Log_On",
                        // "loginBtn", "nsg-x1-logon-button", then "Logon".
                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('Log_On').click()", new object[0]);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('loginBtn').click()", new object[0]);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('nsg-x1-logon-button').click()", new object[0]);
                            }
                            catch (Exception)
                            {
                                try
                                {
                                    var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('Logon').click()", new object[0]);
                                }
                                catch (Exception)
                                {
                                    failed = true;
                                }
                            }
                        }
                    }
                }
                else if (loginPageType.Equals("OKTA"))
                {
                    try
                    {
                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('okta-signin-submit').click()", new object[0]);
                    }
                    catch (Exception)
                    {
                        failed = true;
                    }
                }
                else if (loginPageType.Equals("ADFS"))
                {
                    try
                    {
                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("window.document.getElementById('submitButton').click()", new object[0]);
                    }
                    catch (Exception)
                    {
                        failed = true;
                    }
                }
                else if (loginPageType.Equals("F5"))
                {
                    try
                    {
                        // F5 clicks the element found earlier; a null logonButton throws here and
                        // marks failure.
                        logonButton.Click();
                    }
                    catch (Exception)
                    {
                        failed = true;
                    }
                }
            }
            catch (Exception)
            {
                // Reached for errors outside the inner tries, for example when the driver cannot
                // be cast to IJavaScriptExecutor.
                Logger.Error("Log on button not found", false);
                failed = true;
            }
            return failed;
        }

        /// <summary>
        /// Makes up to retries passes. Each pass clears prompts (detect, already installed, stay
        /// signed in), then treats a displayed "User menu" button as proof that the resources page
        /// has loaded.
        /// </summary>
        internal bool WaitForResourcesPage(bool clickContinue, string storeName, int retries)
        {
            IWebElement userMenu = null;
            bool resourcesPageFound = false;
            for (int i = 1; i <= retries; i++)
            {
                IWebElement continueButton = null;
                bool detectClicked = this.ClickDetectWorkspace();
                this.ClickAlreadyInstalled();
                this.HandleStaySignedIn();
                if (clickContinue)
                {
                    try
                    {
                        continueButton = this.FindContinueElement();
                    }
                    catch
                    {
                    }
                }
                // Checked after the prompt helpers, so a prompt clicked in this pass can already
                // reveal the menu.
                userMenu = this.FindUserMenu();
                if (userMenu != null)
                {
                    if (userMenu.Displayed)
                    {
                        Logger.Success("Successfully found Resources page", false);
                        resourcesPageFound = true;
                        break;
                    }
                }
                // No menu yet but a continue-style element was found: click it, wait 2 seconds and
                // skip the 1-second sleep; the pass still counts toward retries.
                if (continueButton != null)
                {
                    try
                    {
                        Logger.Info("Click 'Continue' button to Get to Resource page", false);
                        continueButton.Click();
                        Thread.Sleep(new TimeSpan(0, 0, 2));
                    }
                    catch (Exception)
                    {
                    }
                    continue;
                }
                Logger.Info("Try #" + i + ": Still looking for resources page...", false);
                // One-second pause before the next pass when nothing was clicked.
                Thread.Sleep(new TimeSpan(0, 0, 1));
            }
            // Returns true only when the menu element was found and displayed on some pass.
            if (resourcesPageFound)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when no button has an aria-label of exactly "User menu"; that null marks
        /// the resources page as not loaded and, after logout, shows that the page has gone.
        /// </summary>
        private IWebElement FindUserMenu()
        {
            IWebElement userMenu = null;
            try
            {
                userMenu = driver.FindElement(By.XPath("//button[@aria-label='User menu']"));
            }
            catch
            {
            }
            return userMenu;
        }

        /// <summary>
        /// Returns the element only when it is displayed, else null. E.g. "My App's Tool" becomes
        /// concat('my app', "'", 's tool', ''). text() compares the div's first text node, and the
        /// div must sit at least two levels below a button.
        /// </summary>
        private IWebElement FindResource(string resourceName)
        {
            IWebElement resource = null;
            try
            {
                // The name is inserted into XPath as concat() of single-quoted parts, with each
                // apostrophe given as "'", so a name containing one stays a valid expression.
                // Matching is an exact, case-insensitive comparison of the text.
                IWebElement candidate = driver.FindElement(By.XPath("//button//*/div[translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')=concat('" + resourceName.ToLower().Replace("'", "', \"'\", '") + "', '')]"));
                if (candidate != null)
                {
                    if (candidate.Displayed)
                    {
                        resource = candidate;
                    }
                }
            }
            catch
            {
            }
            return resource;
        }

        /// <summary>
        /// An empty or "none" tab searches the current view. APPS, DESKTOPS and HOME (any case) are
        /// picked by their hash links and clicked by script before the search. Any other tab name,
        /// or a tab with no visible link, returns null without searching.
        /// </summary>
        private IWebElement FindResource(string resourceName, string tabName)
        {
            //Step #1 Select the given tab/folder first
            if (!string.IsNullOrEmpty(tabName))
            {
                if (tabName.ToLower() != "none")
                {
                    ReadOnlyCollection<IWebElement> tabLinks = null;
                    bool tabClicked = false;
                    try
                    {
                        if (tabName.ToUpper().Equals("APPS"))
                        {
                            // The tab is identified by its exact href, not by its caption.
                            tabLinks = driver.FindElements(By.XPath("//a[@href='#/apps/all']"));
                        }
                        else if (tabName.ToUpper().Equals("DESKTOPS"))
                        {
                            tabLinks = driver.FindElements(By.XPath("//a[@href='#/desktops/all']"));
                        }
                        else if (tabName.ToUpper().Equals("HOME"))
                        {
                            tabLinks = driver.FindElements(By.XPath("//a[@href='#/home']"));
                        }
                    }
                    catch
                    {
                    }
                    if (tabLinks != null)
                    {
                        try
                        {
                            foreach (var item in tabLinks)
                            {
                                if (item != null)
                                {
                                    if (item.Displayed)
                                    {
                                        // Only the first visible matching link is clicked, through
                                        // script.
                                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", new object[] { item });
                                        tabClicked = true;
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (tabClicked)
                    {
                        return FindResource(resourceName);
                    }
                    // The tab could not be selected, so no search is made.
                    return null;
                }
            }
            return FindResource(resourceName);
        }

        /// <summary>
        /// Polls every 2 seconds until the resource is found or timeoutSeconds pass, reselecting
        /// the tab on each poll; returns null on timeout. A timeout of 0 still allows one attempt;
        /// 10 allows attempts near 0, 2, ... 10 seconds.
        /// </summary>
        internal IWebElement WaitForResource(string resourceName, string tabName, int timeoutSeconds)
        {
            IWebElement resource = null;
            if (!string.IsNullOrEmpty(tabName))
            {
                if (tabName.ToLower() != "none")
                {
                    Logger.Info("Try to find '" + resourceName + "' resource under tab '" + tabName + "'", false);
                }
            }
            // UtcNow keeps the elapsed-time test clear of local clock shifts such as
            // daylight-saving changes.
            DateTime calledOn = DateTime.UtcNow;
            while (DateTime.UtcNow.Subtract(calledOn).TotalSeconds <= timeoutSeconds)
            {
                Logger.Info("Try to find resource: " + resourceName, false);
                resource = FindResource(resourceName, tabName);
                if (resource != null)
                {
                    break;
                }
                Thread.Sleep(TimeSpan.FromSeconds(2.0));
            }
            return resource;
        }

        /// <summary>
        /// Reports an alert only when a div whose class attribute is exactly "messageBoxContent"
        /// holds a p element with non-empty text, which is also logged as an error. Only the first
        /// p inside it is read.
        /// </summary>
        private bool HasAlerts()
        {
            bool alertFound = false;
            IWebElement messageBox = null;
            IWebElement paragraph = null;
            try
            {
                messageBox = driver.FindElement(By.XPath("//div[@class='messageBoxContent']"));
            }
            catch (Exception)
            {
            }
            if (messageBox != null)
            {
                try
                {
                    // FindElement on an element searches that element's descendants only.
                    paragraph = messageBox.FindElement(By.TagName("p"));
                }
                catch (Exception)
                {
                }
                if (paragraph != null)
                {
                    string text = paragraph.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        Logger.Error(text, false);
                        alertFound = true;
                    }
                }
            }
            return alertFound;
        }

        /// <summary>
        /// Releases one thread waiting on driverReadyEvent; the AutoResetEvent then resets itself.
        /// </summary>
        private void SignalDriverReady()
        {
            bool signaled = this.driverReadyEvent.Set();
        }

        /// <summary>
        /// Watches windows of "wfica32" and "cdviewer" processes in the given Windows session once
        /// a second and dismisses the first disclaimer candidate found, then returns. Candidates
        /// are a window whose title contains windowTitle (disclaimers on and windowTitle not
        /// "none") or resourceName, or, with disclaimers on, a Windows sign-in or logon window.
        /// </summary>
        private void HandleDisclaimer(WFICALib.ICAClient client, string resourceName, string windowTitle, int sessionId, int disclaimerWaitSeconds, int timeoutSeconds, bool disclaimerEnabled)
        {
            try
            {
                // k runs from 1 while below timeoutSeconds: 30 gives 29 one-second passes, and 1
                // or less gives none.
                for (int k = 1; k < timeoutSeconds; k++)
                {
                    List<int> processIds = NativeMethods.GetProcessIdsInSession(new List<string>() { "wfica32", "cdviewer" }, sessionId);
                    if (processIds.Count > 0)
                    {
                        foreach (var processId in processIds)
                        {
                            string title = NativeMethods.GetWindowTitleById(processId);
                            if (!string.IsNullOrEmpty(title))
                            {
                                // The security-warning window is skipped here; the monitors handle
                                // it through AcceptSecurityWarning.
                                if (!title.ToLower().Contains("citrix receiver - security warning"))
                                {
                                    if ((disclaimerEnabled && (windowTitle.ToLower() != "none" && title.ToLower().Contains(windowTitle.ToLower()))) || title.ToLower().Contains(resourceName.ToLower()))
                                    {
                                        DismissDisclaimer(client, processId, title, disclaimerWaitSeconds);
                                        disclaimerEnabled = false;
                                        return;
                                    }
                                    else if (disclaimerEnabled && (title.ToLower().Contains("windows sign-in") || title.ToLower().StartsWith("windows logon")))
                                    {
                                        DismissDisclaimer(client, processId, title, disclaimerWaitSeconds);
                                        disclaimerEnabled = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    Thread.Sleep(new TimeSpan(0, 0, 1));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Brings the process's main window forward, activates it by title, then sends the key
        /// strings "{DOWN}" and "~" 100 ms apart; errors are ignored.
        /// </summary>
        private void AcceptSecurityWarning(int processId, string windowTitle)
        {
            try
            {
                Logger.Info("Citrix Receiver/Workspace - Security Warning Msg is enabled.", false);
                NativeMethods.BringToForeground(NativeMethods.GetMainWindowHandle(processId));
                NativeMethods.ActivateWindowByVb(windowTitle);
                NativeMethods.SendKeysWait("{DOWN}");
                Thread.Sleep(new TimeSpan(0, 0, 0, 0, 100));
                NativeMethods.SendKeysWait("~");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Waits disclaimerWaitSeconds first, then focuses the window three ways (by handle, by
        /// title activation, by process name plus title) with pauses between, sends each configured
        /// key, and finally sends key code 13, Enter, through the ICA client's session keyboard.
        /// </summary>
        private void DismissDisclaimer(WFICALib.ICAClient client, int processId, string windowTitle, int disclaimerWaitSeconds)
        {
            try
            {
                Logger.Info("Disclaimer is enabled and waiting for " + disclaimerWaitSeconds + " secs", false);
                Thread.Sleep(new TimeSpan(0, 0, disclaimerWaitSeconds));
                NativeMethods.BringToForeground(NativeMethods.GetMainWindowHandle(processId));
                Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                NativeMethods.ActivateWindowByVb(windowTitle);
                Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                NativeMethods.FocusWindowByTitle(NativeMethods.GetProcessNameById(processId), windowTitle);
                Thread.Sleep(new TimeSpan(0, 0, 1));
                // E.g. "tab,enter" sends "{TAB}" then "{ENTER}", one second apart; empty entries,
                // as in "tab,,enter", are dropped, and an empty setting sends nothing here.
                string[] splits = disclaimerKeys.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if ((splits != null) && (splits.Length != 0))
                {
                    foreach (var split in splits)
                    {
                        Logger.Info("Sendkey : " + split.ToUpper(), false);
                        NativeMethods.SendKeysWait("{" + split.ToUpper() + "}");
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                    }
                }
                try
                {
                    // Sent through the client object rather than to the local window, with 200 ms
                    // between key down and key up; a failure here is ignored.
                    client.Session.Keyboard.SendKeyDown(13);
                    Thread.Sleep(200);
                    client.Session.Keyboard.SendKeyUp(13);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Confirms a launch by window title alone: once a second it looks in sessionId for a
        /// "wfica32" or "cdviewer" window whose title contains windowTitle (unless "none") or
        /// resourceName, then waits until that process responds. On success it logs the launch time
        /// and holds the session for timeoutSeconds; either way it logs off at the end.
        /// </summary>
        private void MonitorSessionByWindow(WFICALib.ICAClient client, string resourceName, string windowTitle, int sessionId, int timeoutSeconds, bool disclaimerEnabled, int disclaimerWaitSeconds, DateTime launchStartedAt, bool screenshotOnSuccess)
        {
            bool windowFound = false;
            bool sessionResponding = false;
            // Kept because disclaimerEnabled is cleared after the first dismissal; the original
            // value tells GetElapsedSeconds whether disclaimerWaitSeconds was spent.
            bool disclaimerWasEnabled = disclaimerEnabled;
            int foundProcessId = 0;
            string foundTitle = string.Empty;
            int attempt = 1;
            bool screenshotTaken = false;
            Logger.Info("Looking for a Session, time out is " + timeoutSeconds + " seconds.", false);
            // attempt starts at 1 and the loop runs while it is below timeoutSeconds, so 20 gives
            // 19 passes; the do-while body runs once even for smaller values.
            do
            {
                // A portal message box ends monitoring at once as a failure.
                if (this.HasAlerts())
                {
                    Logger.Error("Alerts found", false);
                    break;
                }
                // Once the window is found, later passes skip the search and only test whether
                // that process responds.
                if (!windowFound)
                {
                    List<int> processIds = NativeMethods.GetProcessIdsInSession(new List<string>() { "wfica32", "cdviewer" }, sessionId);
                    if (processIds.Count > 0)
                    {
                        foreach (var processId in processIds)
                        {
                            string title = NativeMethods.GetWindowTitleById(processId);
                            Logger.Info("Found process title is: " + title + " and Given window title is: " + windowTitle + " and Given resource name is: " + resourceName, false);
                            if ((windowTitle.ToLower() != "none" && title.ToLower().Contains(windowTitle.ToLower())) || title.ToLower().Contains(resourceName.ToLower()))
                            {
                                Logger.Success("Session is connected", false);
                                if (disclaimerEnabled)
                                {
                                    this.DismissDisclaimer(client, processId, title, disclaimerWaitSeconds);
                                    disclaimerEnabled = false;
                                }
                                windowFound = true;
                                foundProcessId = processId;
                                foundTitle = title;
                                break;
                            }
                            else
                            {
                                // A Windows sign-in or logon window is dismissed at most once,
                                // since the flag is then cleared.
                                if (disclaimerEnabled && (title.ToLower().Contains("windows sign-in") || title.ToLower().StartsWith("windows logon")))
                                {
                                    this.DismissDisclaimer(client, processId, title, disclaimerWaitSeconds);
                                    disclaimerEnabled = false;
                                }
                                if (title.ToLower().Contains("citrix receiver - security warning") || title.ToLower().Contains("citrix workspace - security warning"))
                                {
                                    this.AcceptSecurityWarning(processId, title);
                                }
                                // A window ending in "remote" that names neither target is
                                // captured with the flag true and remembered, so the failure path
                                // does not capture a second screenshot.
                                if (!string.IsNullOrEmpty(title) && title.ToLower().EndsWith("remote"))
                                {
                                    if (!title.ToLower().Contains(windowTitle.ToLower()))
                                    {
                                        if (!title.ToLower().Contains(resourceName.ToLower()))
                                        {
                                            NativeMethods.CaptureScreenshot(true);
                                            screenshotTaken = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Info("Neither wfica32 or cdviewer processes found for session: " + sessionId, false);
                    }
                }
                if (windowFound)
                {
                    if (NativeMethods.IsProcessResponding(foundProcessId))
                    {
                        sessionResponding = true;
                        break;
                    }
                }
                Logger.Info("Try #" + attempt + ": Waiting to find a Session", false);
                Thread.Sleep(new TimeSpan(0, 0, 1));
                attempt++;
            }
            while (attempt < timeoutSeconds);
            if (sessionResponding)
            {
                // Removes any screenshot taken on the way, since the launch succeeded.
                NativeMethods.DeleteScreenshotFile();
                Logger.Info("Title is " + foundTitle, false);
                double elapsedSeconds = NativeMethods.GetElapsedSeconds(launchStartedAt, DateTime.Now, disclaimerWasEnabled, disclaimerWaitSeconds);
                Logger.Success("Time taken to launch App is: " + elapsedSeconds + " sec(s)", false);
                if (screenshotOnSuccess)
                {
                    NativeMethods.CaptureScreenshot(false);
                }
                // Holds the session open for timeoutSeconds before the logoff below.
                Thread.Sleep(new TimeSpan(0, 0, timeoutSeconds));
            }
            else
            {
                Logger.Error("Unable to successfully launched " + resourceName, false);
                if (!screenshotTaken)
                {
                    NativeMethods.CaptureScreenshot(false);
                }
            }
            // Called on success and failure alike; foundProcessId stays 0 when no window was
            // found.
            this.LogoffSession(client, foundProcessId);
        }

        /// <summary>
        /// Logs off, then disconnects if the client still reports a connection; errors are ignored.
        /// </summary>
        private void LogoffSession(WFICALib.ICAClient client, int processId)
        {
            try
            {
                client.Logoff();
                if (client.IsConnected())
                {
                    client.Disconnect();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Confirms a launch through the client's session API in stages: wait for an enumerated
        /// session, wait for the first one to connect, wait for its server address, then wait for a
        /// responding window naming the resource. Alerts end it early; failures log guidance and
        /// take a screenshot. Once a session is found, both the connected and unconnected paths end
        /// with LogoffAllSessions.
        /// </summary>
        private void MonitorSessionByClient(WFICALib.ICAClient client, string resourceName, string windowTitle, int sessionId, int logoffTimeoutSeconds, int timeoutSeconds, int idleSeconds, bool disclaimerEnabled, int disclaimerWaitSeconds, DateTime launchStartedAt, string icaFilePath, bool screenshotOnSuccess)
        {
            int sessionCount = 0;
            int enumHandle = 0;
            string serverAddress = string.Empty;
            string sessionName = string.Empty;
            bool alertsFound = false;
            bool serverScreenshotTaken = false;
            bool launchScreenshotTaken = false;
            Logger.Info("Looking for a Session, time out is " + timeoutSeconds + " seconds.", false);
            int sessionAttempt = 0;
            // sessionAttempt starts at 0, so timeoutSeconds 20 allows up to 20 enumerations about
            // a second apart.
            do
            {
                alertsFound = this.HasAlerts();
                if (alertsFound)
                {
                    break;
                }
                // Enumerates again on each pass. A pass that finds no session closes its handle,
                // so only the one that found sessions is kept for LogoffAllSessions.
                enumHandle = client.EnumerateCCMSessions();
                sessionCount = client.GetEnumNameCount(enumHandle);
                if (sessionCount > 0)
                {
                    break;
                }
                client.CloseEnumHandle(enumHandle);
                Logger.Info("Try #" + sessionAttempt + ": Waiting to find a Session", false);
                Thread.Sleep(new TimeSpan(0, 0, 1));
                sessionAttempt++;
            }
            while (sessionAttempt < timeoutSeconds);
            if (alertsFound)
            {
                Logger.Error("Alerts found", false);
                NativeMethods.CaptureScreenshot(false);
                // Alerts end monitoring before any logoff is sent.
                return;
            }
            if (sessionCount == 0)
            {
                Logger.Error("There is no server connection and sessions. We are unable to confirm if session launched successfully for " + resourceName + ". Check the web frontend (e.g Storefront) logs for any errors. You can also manually try launching " + resourceName + " to see the error being generated.", false);
                NativeMethods.CaptureScreenshot(false);
                // No session appeared within the discovery loop, so there is nothing to log off.
                return;
            }
            if (sessionCount >= 1)
            {
                Logger.Success("Session found " + sessionCount, false);
                Logger.Success("Waiting for an Active Connection, time out is " + timeoutSeconds + " seconds.", false);
                // Only the first enumerated session, index 0, is monitored; sessionCount still
                // covers all of them for logoff.
                sessionName = client.GetEnumNameByIndex(enumHandle, 0);
                client.StartMonitoringCCMSession(sessionName, true);
                bool connected = false;
                int connectAttempt = 1;
                do
                {
                    // connectAttempt starts at 1 and the loop runs while it is below
                    // timeoutSeconds: 20 gives 19 checks one second apart.
                    Logger.Info("Try #" + connectAttempt + ": Waiting for a connection", false);
                    connected = client.IsConnected();
                    if (connected)
                    {
                        Logger.Success("Session is connected", false);
                        break;
                    }
                    connectAttempt++;
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                }
                while (connectAttempt < timeoutSeconds);
                if (connected)
                {
                    if (disclaimerEnabled)
                    {
                        // Receives a copy of disclaimerEnabled, so the unchanged value later tells
                        // GetElapsedSeconds that the disclaimer wait was spent.
                        this.HandleDisclaimer(client, resourceName, windowTitle, sessionId, disclaimerWaitSeconds, timeoutSeconds, disclaimerEnabled);
                    }
                    Logger.Info("Looking for an active XenApp Server for " + resourceName, false);
                    // E.g. timeoutSeconds 60 gives 20, raised to the floor of 30; with
                    // serverAttempt from 1 while below 30 that is 29 queries 3 seconds apart,
                    // about 87 seconds. 120 gives 40, so 39 queries.
                    int serverRetries = timeoutSeconds / 3;
                    if (serverRetries < 30)
                    {
                        serverRetries = 30;
                    }
                    int serverAttempt = 1;
                    do
                    {
                        Logger.Info("Try #" + serverAttempt + ": Waiting to find an active XenApp Server for " + resourceName, false);
                        try
                        {
                            // An empty address means the server is not known yet; an exception
                            // logs the client's last error and the loop continues.
                            serverAddress = client.GetSessionString(WFICALib.ICASessionString.ICA_ADDRESS);
                        }
                        catch (Exception)
                        {
                            Logger.Error(client.GetErrorMessage(client.GetLastError()), false);
                        }
                        if (!string.IsNullOrEmpty(serverAddress))
                        {
                            Logger.Success("The AppServer is " + serverAddress, false);
                            Logger.Success("Number of sessions found is " + sessionCount, false);
                            Logger.Success("Found an active XenApp Server for " + resourceName, false);
                            break;
                        }
                        if (string.IsNullOrEmpty(serverAddress))
                        {
                            // While waiting, an unexpected window ending in "remote" is captured
                            // and noted, so the failure path skips its own screenshot.
                            List<int> processIds = NativeMethods.GetProcessIdsInSession(new List<string>()
                            {
                                "wfica32",
                                "cdviewer"
                            }, sessionId);
                            if (processIds.Count > 0)
                            {
                                foreach (var processId in processIds)
                                {
                                    string title = NativeMethods.GetWindowTitleById(processId);
                                    if (!string.IsNullOrEmpty(title))
                                    {
                                        if (title.ToLower().EndsWith("remote"))
                                        {
                                            if (!title.ToLower().Contains(windowTitle.ToLower()))
                                            {
                                                if (!title.ToLower().Contains(resourceName.ToLower()))
                                                {
                                                    NativeMethods.CaptureScreenshot(true);
                                                    serverScreenshotTaken = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        serverAttempt++;
                        Thread.Sleep(TimeSpan.FromSeconds(3));
                    }
                    while (serverAttempt < serverRetries);
                    if (!string.IsNullOrEmpty(serverAddress))
                    {
                        // Clears the screenshot from the server stage now that a server is known.
                        NativeMethods.DeleteScreenshotFile();
                        int launchAttempt = 1;
                        bool resourceLaunched = false;
                        // launchAttempt starts at 1 and the loop runs while it is below
                        // timeoutSeconds, one second apart, unless alerts end it.
                        do
                        {
                            if (this.HasAlerts())
                            {
                                Logger.Error("Alerts found", false);
                                break;
                            }
                            List<int> processIds = NativeMethods.GetProcessIdsInSession(new List<string>()
                            {
                                "wfica32",
                                "cdviewer"
                            }, sessionId);
                            if (processIds.Count > 0)
                            {
                                foreach (var processId in processIds)
                                {
                                    string title = NativeMethods.GetWindowTitleById(processId);
                                    // The foreground process and title are read per process, so a
                                    // window focused between iterations is still seen.
                                    int foregroundProcessId = NativeMethods.GetForegroundProcessId();
                                    string foregroundTitle = NativeMethods.GetForegroundWindowTitle();
                                    Logger.Info("Found process title is: " + title + " and Given window title is: " + windowTitle + " and Given resource name is: " + resourceName, false);
                                    Logger.Info("Found Citrix Receiver/Workspace App process PID is: " + processId + " and ForeGround window PID is: " + foregroundProcessId + " and ForeGround window title is: " + foregroundTitle, false);
                                    // Matches by title first; a matching but unresponsive process
                                    // is skipped for this pass, and continue bypasses the later
                                    // checks for it.
                                    if ((windowTitle.ToLower() != "none" && title.ToLower().Contains(windowTitle.ToLower())) || title.ToLower().Contains(resourceName.ToLower()))
                                    {
                                        if (!NativeMethods.IsProcessResponding(processId))
                                        {
                                            continue;
                                        }
                                        resourceLaunched = true;
                                        break;
                                    }
                                    // Otherwise the foreground window counts when it belongs to
                                    // this process, its title ends with "\remote", it names
                                    // windowTitle (unless "none") or resourceName, and the process
                                    // responds; failing any of these skips the remaining checks
                                    // for this process.
                                    if (foregroundProcessId == processId && foregroundTitle.ToLower().EndsWith("\\remote"))
                                    {
                                        title = foregroundTitle;
                                        if ((!(windowTitle.ToLower() != "none") || !title.ToLower().Contains(windowTitle.ToLower())) && !title.ToLower().Contains(resourceName.ToLower()) || !NativeMethods.IsProcessResponding(processId))
                                        {
                                            continue;
                                        }
                                        resourceLaunched = true;
                                        break;
                                    }
                                    // A security-warning window is answered whenever it is seen,
                                    // on every pass.
                                    if (title.ToLower().Contains("citrix receiver - security warning") || title.ToLower().Contains("citrix workspace - security warning"))
                                    {
                                        this.AcceptSecurityWarning(processId, title);
                                    }
                                    // An unexpected window ending in "remote" is captured and
                                    // remembered, so the failure branch does not capture again.
                                    if (!string.IsNullOrEmpty(title) && title.ToLower().EndsWith("remote"))
                                    {
                                        if (!title.ToLower().Contains(windowTitle.ToLower()))
                                        {
                                            if (!title.ToLower().Contains(resourceName.ToLower()))
                                            {
                                                NativeMethods.CaptureScreenshot(true);
                                                launchScreenshotTaken = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Logger.Info("Neither wfica32 or cdviewer processes found for session: " + sessionId, false);
                            }
                            if (resourceLaunched)
                            {
                                break;
                            }
                            Logger.Info("Try #" + launchAttempt + ": Waiting to find a launched resource", false);
                            Thread.Sleep(new TimeSpan(0, 0, 1));
                            launchAttempt++;
                        }
                        while (launchAttempt < timeoutSeconds);
                        if (resourceLaunched)
                        {
                            NativeMethods.DeleteScreenshotFile();
                            // Elapsed time runs from launchStartedAt to now; the disclaimer flag
                            // and wait seconds go along for the calculation.
                            double elapsedSeconds = NativeMethods.GetElapsedSeconds(launchStartedAt, DateTime.Now, disclaimerEnabled, disclaimerWaitSeconds);
                            Logger.Success("Time taken to launch App is: " + elapsedSeconds + " sec(s)", false);
                            Logger.Success("Session ID: " + sessionName, false);
                            Logger.Success("Active XenApp Server is: " + serverAddress, false);
                            if (screenshotOnSuccess)
                            {
                                NativeMethods.CaptureScreenshot(false);
                            }
                            // Holds the session for timeoutSeconds, then reads its counters.
                            Thread.Sleep(new TimeSpan(0, 0, timeoutSeconds));
                            this.LogSessionCounters(client);
                        }
                        else
                        {
                            Logger.Error("Unable to confirm '" + resourceName + "' is launched in this session.", false);
                            if (!launchScreenshotTaken)
                            {
                                NativeMethods.CaptureScreenshot(false);
                            }
                        }
                    }
                    else
                    {
                        // Without a server address, the server named in the ICA file, if any, is
                        // added to the error message.
                        string publishedServer = NativeMethods.GetIcaServerAddress(icaFilePath);
                        string serverText = !string.IsNullOrEmpty(publishedServer) ? " from published Server " + publishedServer : string.Empty;
                        Logger.Error("We are unable to confirm if session launched successfully for " + resourceName + serverText + ". Check the web frontend (e.g Storefront) logs for any errors. You can also manually try launching " + resourceName + " to see the error being generated.", false);
                        if (!serverScreenshotTaken)
                        {
                            NativeMethods.CaptureScreenshot(false);
                        }
                    }
                    Logger.Info("Session is idle for " + idleSeconds + " secs before logoff", false);
                    // The idle wait happens whether or not the launch was confirmed, before every
                    // enumerated session is logged off.
                    Thread.Sleep(new TimeSpan(0, 0, idleSeconds));
                    // enumHandle is the one kept open from discovery; LogoffAllSessions closes it.
                    this.LogoffAllSessions(client, sessionCount, enumHandle, logoffTimeoutSeconds);
                    return;
                }
                // Reached when no connection showed up within the connect stage; no idle wait
                // precedes this logoff.
                Logger.Error("Unable to connect that session launched for " + resourceName, false);
                NativeMethods.CaptureScreenshot(false);
                this.LogoffAllSessions(client, sessionCount, enumHandle, logoffTimeoutSeconds);
            }
        }

        /// <summary>
        /// Logs the traffic and error counters for the monitored session. Latency counters are
        /// added only when the client version is above 2.2.
        /// </summary>
        private void LogSessionCounters(WFICALib.ICAClient client)
        {
            try
            {
                // Needs a client with a session object; otherwise nothing is logged.
                if ((client != null) && (client.Session != null))
                {
                    string version = client.Version;
                    if (version != null)
                    {
                        char[] separator = new char[] { '.' };
                        string[] versionParts = version.Split(separator);
                        // E.g. "2.3" gives 2 and 3, so latency is logged; "2.2" does not; "3"
                        // gives 3 and 0 and does. A part that is not a number makes
                        // Convert.ToInt32 throw, and the outer catch then skips every counter.
                        int major = (versionParts.Length > 0) ? Convert.ToInt32(versionParts[0]) : 0;
                        int minor = versionParts.Length > 1 ? Convert.ToInt32(versionParts[1]) : 0;

                        // Above 2.2: a higher major, or major 2 with a minor above 2.
                        if ((major > 2) || ((major == 2) && (minor > 2)))
                        {
                            Logger.Info("SessionAverageLatency: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionAverageLatency), false);
                            Logger.Info("SessionLastLatency: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionLastLatency), false);
                        }
                    }
                    // The traffic and error counters are logged for any version, and also when
                    // Version is null.
                    Logger.Info("SessionIncomingBytes: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionIncomingBytes), false);
                    Logger.Info("SessionOutgoingBytes: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionOutgoingBytes), false);
                    Logger.Info("SessionIncomingFrames: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionIncomingFrames), false);
                    Logger.Info("SessionOutgoingFrames: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionOutgoingFrames), false);
                    Logger.Info("SessionIncomingErrors: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionIncomingErrors), false);
                    Logger.Info("SessionOutgoingErrors: " + client.GetSessionCounter(WFICALib.ICASessionCounter.ICA_SessionOutgoingErrors), false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends logoff to every session in the enumeration behind enumHandle, closes that handle,
        /// then re-enumerates every 3 seconds until none remain or the checks run out, and finally
        /// disconnects if sessions are still reported. Does nothing when sessionCount is below 1.
        /// </summary>
        private void LogoffAllSessions(WFICALib.ICAClient client, int sessionCount, int enumHandle, int timeoutSeconds)
        {
            if (sessionCount >= 1)
            {
                for (int i = 0; i < sessionCount; i++)
                {
                    // Each session is monitored only while its logoff is sent; a failure on one
                    // does not stop the rest.
                    try
                    {
                        string enumNameByIndex = client.GetEnumNameByIndex(enumHandle, i);
                        client.StartMonitoringCCMSession(enumNameByIndex, true);
                        client.Logoff();
                        client.StopMonitoringCCMSession(enumNameByIndex);
                    }
                    catch
                    {
                    }
                }
                int closeResult = client.CloseEnumHandle(enumHandle);
                Logger.Info("Waiting for session to Logoff, timeout is " + timeoutSeconds + " seconds", false);
                // E.g. timeoutSeconds 45 gives 15 checks; 20 gives 6, raised to the floor of 10,
                // so up to 30 seconds of waiting when sessions linger.
                int maxAttempts = timeoutSeconds / 3;
                if (maxAttempts < 10)
                {
                    maxAttempts = 10;
                }
                int attempt = 1;
                while (attempt <= maxAttempts)
                {
                    Logger.Info("Waiting for session to Logoff.", false);
                    Thread.Sleep(new TimeSpan(0, 0, 3));
                    try
                    {
                        // A fresh handle for each check, closed right away; if enumeration throws,
                        // the previous count is kept.
                        enumHandle = client.EnumerateCCMSessions();
                        sessionCount = client.GetEnumNameCount(enumHandle);
                        client.CloseEnumHandle(enumHandle);
                    }
                    catch
                    {
                    }
                    Logger.Info("Number of sessions found after logoff sent " + sessionCount.ToString(), false);
                    if (sessionCount == 0)
                    {
                        break;
                    }
                    attempt++;
                }
                // Leaving the loop without break makes attempt maxAttempts + 1, so this fires when
                // sessions remain after the last check.
                if ((sessionCount >= 1) && (attempt >= maxAttempts))
                {
                    Logger.Warning("Session is still connected, sending the Disconnect command", false);
                    try
                    {
                        if (client.IsConnected())
                        {
                            client.Disconnect();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Makes up to retries passes, one second apart: opens the user menu if its aria-expanded
        /// attribute is "false", then clicks the first list item whose text contains "log out" in
        /// any case, falling back to a script click. After a logout click it waits, up to retries
        /// seconds, for the user menu to vanish, then 2 more seconds.
        /// </summary>
        internal void SignOutFromWeb(int retries)
        {
            bool loggedOut = false;
            try
            {
                Logger.Info("Getting log off link", false);
                for (int i = 1; i <= retries; i++)
                {
                    try
                    {
                        IWebElement userMenu = this.FindUserMenu();
                        if (userMenu != null)
                        {
                            if (userMenu.Displayed)
                            {
                                // A missing aria-expanded attribute yields null, so the menu is
                                // not clicked and is taken as already open.
                                if (userMenu.GetAttribute("aria-expanded") == "false")
                                {
                                    userMenu.Click();
                                    // Short pause so the menu items render before the lookup
                                    // below.
                                    Thread.Sleep(100);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // translate on "." uses the item's full text, including nested elements,
                        // so "Log Out" inside a span still matches.
                        IWebElement logOutItem = driver.FindElement(By.XPath("//ul/li[contains(translate(., 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'),'log out')]"));
                        if (logOutItem != null)
                        {
                            if (logOutItem.Displayed)
                            {
                                try
                                {
                                    // Click can throw when another element covers the item; the
                                    // script click below is then tried.
                                    logOutItem.Click();
                                    loggedOut = true;
                                }
                                catch
                                {
                                    try
                                    {
                                        var result = ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click();", new object[] { logOutItem });
                                        loggedOut = true;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (loggedOut)
                    {
                        break;
                    }
                    Thread.Sleep(new TimeSpan(0, 0, 1));
                }
                if (loggedOut)
                {
                    for (int j = 1; j <= retries; j++)
                    {
                        // The menu disappearing marks the logout as done; the extra 2-second sleep
                        // follows before returning.
                        if (this.FindUserMenu() == null)
                        {
                            Thread.Sleep(new TimeSpan(0, 0, 2));
                            break;
                        }
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Quit closes every browser window and ends the driver session; errors are ignored, and a
        /// null driver is skipped.
        /// </summary>
        internal void CloseBrowser()
        {
            try
            {
                if (this.driver != null)
                {
                    this.driver.Quit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Kills each running process named "ChromeDriver", waiting up to 10 seconds for each to
        /// exit, then deletes temporary folders through NativeMethods; the deletion runs even when
        /// killing failed, since it sits outside the try.
        /// </summary>
        internal void KillChromeDriver()
        {
            string processName = "ChromeDriver";
            Process[] processList = null;
            try
            {
                processList = Process.GetProcessesByName(processName);
                if (processList != null)
                {
                    foreach (Process process in processList)
                    {
                        if (process != null)
                        {
                            if (!process.HasExited)
                            {
                                process.Kill();
                            }
                        }
                        // WaitForExit takes milliseconds, so 10000 is 10 seconds; it returns at
                        // once for a process that has already exited.
                        bool exited = process.WaitForExit(10000);
                    }
                }
            }
            catch (Exception)
            {
            }
            NativeMethods.DeleteTempBitsFolders();
        }
    }
}
