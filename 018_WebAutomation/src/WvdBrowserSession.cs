/*
 * Drives a Chrome browser through Selenium to sign a user in to a web portal, open a named app or
 * desktop resource, time how long it takes to launch, and sign out again. Callers are expected to
 * use one instance in page order: InitializeDriver, OpenBrowser, WaitForWvdLoginPage,
 * SubmitUserCredentials, ConfirmStaySignedIn, FindResourceElement, ConnectToResource, SignOutUser,
 * then ReadBrowserLogIds and the cleanup members. The shared driver field is assigned only in
 * InitializeDriver, so every other member depends on that call having returned true. Most lookups
 * swallow Selenium exceptions and poll inside a DateTime-based loop, so failures show up as null
 * elements, false results or log lines rather than thrown errors.
 */
using System;
using System.IO;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using System.Diagnostics;
using OpenQA.Selenium.Support.UI;
using System.Collections.Generic;
using OpenQA.Selenium.Interactions;
using System.Threading;

namespace WebAutomation
{
    /// <summary>
    /// Holds one remote WebDriver plus the browser name and driver folder used to create it; the
    /// instance is not shared across threads by any code here.
    /// </summary>
    internal class WvdBrowserSession
    {
        /// <summary>
        /// Null until InitializeDriver succeeds; QuitDriver leaves the reference in place after
        /// quitting it.
        /// </summary>
        private IWebDriver driver;
        /// <summary>
        /// Compared case-sensitively against "chrome" in InitializeDriver, so any other spelling
        /// yields no driver.
        /// </summary>
        private string BrowserName = string.Empty;
        /// <summary>
        /// Folder that must contain ChromeDriver.exe; joined with a backslash in FileExists.
        /// </summary>
        private string DriverPath = string.Empty;
        private int timeoutInSec = 30;

        /// <summary>
        /// Kept private so the only way to create a session is the constructor that supplies a
        /// driver folder, a browser name and a timeout.
        /// </summary>
        private WvdBrowserSession() { }

        internal WvdBrowserSession(string driverPath, string browserName, int seconds)
        {
            BrowserName = browserName;
            this.DriverPath = driverPath;
            this.timeoutInSec = seconds;
        }

        /// <summary>
        /// Returns true only after a RemoteWebDriver has been created; an unsupported browser name,
        /// a missing executable or any exception during creation all give false.
        /// </summary>
        internal bool InitializeDriver()
        {
            try
            {
                // Only the exact string "chrome" leads anywhere; for any other name the method
                // falls through to return false without logging.
                if (BrowserName.Equals("chrome"))
                {
                    TestLogger.WriteInformation("Checking for ChromeDriver executable", false);

                    // This only confirms that the executable is present in DriverPath; the driver
                    // below is reached over a remote URI, so this code does not start the
                    // executable itself.
                    if (FileExists(DriverPath, "ChromeDriver.exe"))
                    {
                        TestLogger.WriteInformation("Creating " + BrowserName + " object", false);

                        // Chrome starts maximized, with sandboxing turned off, and with the
                        // disable-default-apps switch removed from the defaults that would
                        // otherwise be passed.
                        var options = new OpenQA.Selenium.Chrome.ChromeOptions();
                        options.AddExcludedArgument("disable-default-apps");
                        options.AddArgument("start-maximized");
                        options.AddArguments("--no-sandbox");

                        // Browser console logging at every level is what ReadBrowserLogIds later
                        // reads through LogType.Browser; without this preference that log may have
                        // no entries.
                        options.SetLoggingPreference(LogType.Browser, LogLevel.All);

                        // Connects to a driver service that must already be listening at this
                        // fixed local address; if nothing is listening, the constructor throws and
                        // the catch below returns false.
                        driver = new RemoteWebDriver(new Uri("http://localhost:9515"), options);

                        return true;
                    }
                    else
                    {
                        TestLogger.WriteError(BrowserName + " Web Driver executable is not found at " + DriverPath, false);
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Both the context and the full exception text are logged, and the failure is
                // turned into false so the caller can decide whether to go on.
                TestLogger.WriteError("Initialize WebDriver falied for Browser " + BrowserName + " & Driver Path is " + DriverPath + ".", false);
                TestLogger.WriteError(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// Builds the path as directoryPath + "\" + fileName, so a folder d gives
        /// d\ChromeDriver.exe; a trailing backslash on the folder just gives a doubled separator.
        /// </summary>
        private bool FileExists(string directoryPath, string fileName)
        {
            try
            {
                // Any exception while checking is swallowed and treated the same as a missing
                // file.
                return System.IO.File.Exists(directoryPath + "\\" + fileName);
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Navigates to the URL, may ask CredentialHelper to bring the Chrome window to the front,
        /// and then returns the result of WaitForPageLoad; any exception along the way is logged
        /// and gives false.
        /// </summary>
        internal bool OpenBrowser(string url, int seconds)
        {
            bool result;
            try
            {
                // Setting Url starts the navigation; the wait for the page to finish loading
                // happens further down.
                driver.Url = url;

                var winHandle = CredentialHelper.GetWindow();

                // FocusOnWindow is asked for "chrome" only when the string from GetWindow is
                // non-null and does not end with "chrome", ignoring case.
                if(winHandle != null)
                {
                    if (!winHandle.ToLower().EndsWith("chrome"))
                    {
                        CredentialHelper.FocusOnWindow("chrome");
                    }
                }
                
                result = WaitForPageLoad(seconds);
            }
            catch (Exception ex)
            {
                TestLogger.WriteError("OpenBrowser Failed: " + ex.Message, false);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Polls document.readyState through JavaScript until it reads "complete" or until the
        /// given number of seconds runs out; the local result, set inside the wait lambda, is what
        /// gets returned.
        /// </summary>
        internal bool WaitForPageLoad(int seconds)
        {
            bool result = false;
            TimeSpan timeoutForPageLoad = new TimeSpan(0, 0, seconds);
            // WebDriverWait polls the lambda below at its default interval until the lambda
            // returns true or the TimeSpan passes, and throws WebDriverTimeoutException when it
            // times out.
            WebDriverWait wait = new WebDriverWait(driver, timeoutForPageLoad);

            try
            {
                // The readyState check needs script execution, so a driver without
                // IJavaScriptExecutor gets false straight away.
                var scriptExecutor = driver as IJavaScriptExecutor;

                if (scriptExecutor == null)
                {
                    TestLogger.WriteError("Driver must support javascript execution.", false);
                    return result;
                }

                // The lambda's return value only decides when to stop waiting, while result
                // records whether the page actually loaded; the two differ when the browser has
                // gone away.
                wait.Until(d =>
                {
                    try
                    {
                        // If document.readyState is missing, the script returns null and ToString
                        // throws; that lands in the general catch below and the wait keeps
                        // polling.
                        string readyState = scriptExecutor.ExecuteScript("if (document.readyState) return document.readyState;").ToString();
                       
                        result = readyState.ToLower() == "complete" ? true  : false;
                        return result;

                    }
                    catch (InvalidOperationException e)
                    {
                        // Returning true for an "unable to get browser" message ends the wait
                        // early, but result stays false, so a closed window reports failure
                        // without waiting for the full timeout.
                        result = false;
                        //Window is no longer available
                        return e.Message.ToLower().Contains("unable to get browser");
                    }
                    catch (WebDriverException e)
                    {
                        // A WebDriverException saying "unable to connect" likewise ends the wait
                        // at once with result false; other driver errors return false, so polling
                        // continues.
                        result = false;
                        //Browser is no longer available
                        return e.Message.ToLower().Contains("unable to connect");
                    }
                    catch (Exception)
                    {
                        // Any other error counts as not loaded yet, and the wait tries again.
                        result = false;
                        return false;
                    }
                });
            }
            catch (WebDriverTimeoutException ex)
            {
                // If polling times out, the method logs the timeout and returns false instead of
                // passing the exception on.
                TestLogger.WriteError("Waiting for Page Load has timed out.", false);
                result = false;
            }
            catch
            {
                result = false;
            }

            // Either true from a "complete" readyState, or false from a timeout, a lost browser or
            // a missing script executor.
            return result;
        }

        /// <summary>
        /// Reports whether a visible submit input appears within timeInSec; a timeout or any other
        /// exception gives false.
        /// </summary>
        internal bool WaitForWvdLoginPage(int timeInSec)
        {
            TestLogger.WriteInformation("Waiting for WVD login page", false);

            IWebElement ele = null;

            //Wait for textbox
            try
            {
                // The login page is recognised only by a visible input of type submit, with no
                // other check on its content.
                ele = new WebDriverWait(driver, new TimeSpan(0, 0, timeInSec)).Until(ExpectedConditions.ElementIsVisible(By.XPath("//input[@type='submit']")));

            }
            catch (Exception) { }
            if (ele != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills in the user ID, password and, if one is configured, the two-factor code page by
        /// page; note that it returns true when a step fails and false when every step has been
        /// completed.
        /// </summary>
        internal bool SubmitUserCredentials(string userId, string password, string twoFactorSecret, int timeInSec)
        {
            TestLogger.WriteInformation("Submitting User Credentials", false);
            IWebElement eleUserId = null;
            IWebElement elePassword = null;
            IWebElement eleLoginButton = null;
            IWebElement eleNext = null;
            IWebElement eleTwoFactor = null;
            IWebElement eleVerify = null;

            // Each failure path sets error to true and returns it right away, so reaching the end
            // without failing returns the initial false.
            bool error = false;

            TestLogger.WriteInformation("Getting Next button from WVD login(Azure AD) page", false);

            try
            {
                // The Next button is looked up before the user ID is typed; an exception here is
                // swallowed, and the null check further down reports the missing button.
                eleNext = driver.FindElement(By.XPath("//div/input[@type='submit']"));
            }
            catch { }

            TestLogger.WriteInformation("Getting UserID textbox", false);

            try
            {
                // The user ID field is found by its name attribute; if it is missing, the method
                // stops before it tries to click Next.
                eleUserId = driver.FindElement(By.Name("loginfmt"));
            }
            catch { }
            if (eleUserId != null)
            {
                TestLogger.WriteInformation("Setting UserID : " + userId, false);
                eleUserId.SendKeys(userId);
            }
            else
            {
                TestLogger.WriteError("UserID textbox not found", false);
                // Returns true, which here means that the sign-in failed.
                return error = true;
            }

            if (eleNext != null)
            {
                //Click Next
                TestLogger.WriteHighlight("Click Next button", false);
                ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleNext);
            }
            else
            {
                TestLogger.WriteError("Next button not found", false);
                // Without the Next button, the password page is never requested, so the method
                // stops.
                return error = true;
            }

            TestLogger.WriteInformation("Getting Password textbox from Next page", false);
            // The password page loads after the JavaScript click, so it is polled for instead of
            // being read right away.
            var startTime = DateTime.Now;

            // Each pass waits up to 2 seconds for the field, so with timeInSec 10 there are about
            // five attempts; with a negative timeInSec the loop never runs and the method fails.
            while (DateTime.Now.Subtract(startTime).TotalSeconds <= timeInSec)
            {
                try
                {
                    elePassword = new WebDriverWait(driver, new TimeSpan(0, 0, 2)).Until(ExpectedConditions.ElementToBeClickable(By.Name("passwd")));
                }
                catch { }

                if (elePassword != null)
                {
                    break;
                }
            }

            if (elePassword != null)
            {
                
                TestLogger.WriteInformation("Setting Password : *********", false);
                // The password is kept encrypted and decrypted only when it is typed; the log line
                // masks it.
                elePassword.SendKeys(CredentialHelper.Decrypt(password));
            }
            else
            {
                TestLogger.WriteError("Password textbox not found", false);
                return error = true;
            }

            //Get login button
            TestLogger.WriteInformation("Getting Login button", false);

            try
            {
                // Uses the same submit-input XPath as the Next button, because after the page
                // change it matches the sign-in button on the password page.
                eleLoginButton = driver.FindElement(By.XPath("//div/input[@type='submit']"));
            }
            catch { }

            if (eleLoginButton != null)
            {
                //Click login button
                TestLogger.WriteHighlight("Click Login button", false);
                ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleLoginButton);
            }
            else
            {
                TestLogger.WriteError("Login button not found", false);
                return error = true;
            }

            // Two-factor entry is skipped when the secret is null, empty or "none" in any case; in
            // that case the method returns false once the login button has been clicked.
            if (!string.IsNullOrEmpty(twoFactorSecret) && !twoFactorSecret.ToLower().Equals("none"))
            {
                TestLogger.WriteInformation("Getting Two Factor Authentication textbox from Next page", false);
                var twoFactorWaitStart = DateTime.Now;

                // Polls for the one-time code field ("otc") in 2-second attempts until timeInSec
                // runs out, the same way the password field is polled.
                while (DateTime.Now.Subtract(twoFactorWaitStart).TotalSeconds <= timeInSec)
                {
                    try
                    {
                        eleTwoFactor = new WebDriverWait(driver, new TimeSpan(0, 0, 2)).Until(ExpectedConditions.ElementToBeClickable(By.Name("otc")));
                    }
                    catch { }

                    if (eleTwoFactor != null)
                    {
                        break;
                    }
                }

                try
                {
                    if (eleTwoFactor != null)
                    {
                        // authSecret stays encrypted: either the original value or, in the branch
                        // below, the encrypted generated token, and it is decrypted only when
                        // typed.
                        var authSecret = twoFactorSecret;

                        // When the decrypted secret matches TwoFactorConstants.SecretPattern as
                        // Base64, a time-based token is generated; otherwise the decrypted secret
                        // itself is typed as the code.
                        if (TwoFactorHelper.IsStringBase64Encoded(CredentialHelper.Decrypt(authSecret), TwoFactorConstants.SecretPattern))
                        {
                            TestLogger.WriteInformation("Dynamic Two Factor Authentication detected", false);

                            // The current page URL is passed to GetServerDateTime, and the token
                            // is derived from the date that call returns rather than from the
                            // local clock.
                            var url = driver.Url;

                            // Get Server dateTime header
                            DateTime dtTeamsServerDateTime = TwoFactorHelper.GetServerDateTime(driver, url);

                            // Get TOTP token based on Server DateTime header
                            string totpTokenConcateWithPwd = TwoFactorHelper.TOTPToken(CredentialHelper.Decrypt(authSecret), dtTeamsServerDateTime);

                            if (!string.IsNullOrEmpty(totpTokenConcateWithPwd))
                            {
                                // The generated token is encrypted again, so the single Decrypt at
                                // SendKeys handles both the static and the generated secret.
                                authSecret = CredentialHelper.Encrypt(totpTokenConcateWithPwd);
                            }
                            else
                            {
                                TestLogger.WriteError("Failed to generate dynamic Two Factor Authentication password", false);
                                return error = true;
                            }
                        }

                        TestLogger.WriteHighlight("Setting Two Factor Authentication", false);
                        // Types the decrypted code into the field found by the polling loop.
                        eleTwoFactor.SendKeys(CredentialHelper.Decrypt(authSecret));
                    }
                    else
                    {
                        TestLogger.WriteError("Two-factor authentication textbox not found", false);
                        return error = true;
                    }
                }
                catch
                {
                    // Any exception while decrypting, generating the token or typing the code is
                    // treated as a failed sign-in.
                    return error = true;
                }

                //Get Verify button
                TestLogger.WriteInformation("Getting Verify button", false);

                try
                {
                    // Uses the same submit-input XPath again, this time to match the verify button
                    // on the two-factor page.
                    eleVerify = driver.FindElement(By.XPath("//div/input[@type='submit']"));
                }
                catch { }

                if (eleVerify != null)
                {
                    TestLogger.WriteHighlight("Click Verify button", false);
                    ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleVerify);
                }
                else
                {
                    TestLogger.WriteError("Verify button not found", false);
                    return error = true;
                }
            }

            // Still false here, which means every required step succeeded.
            return error;
        }

        /// <summary>
        /// Clicks "Yes" on the stay-signed-in prompt whenever it appears, and returns true once the
        /// User Account button shows that the portal has loaded; returns false if timeInSec passes
        /// first.
        /// </summary>
        internal bool ConfirmStaySignedIn(int timeInSec)
        {
            var answer = false;
            var startTime = DateTime.Now;
            IWebElement eleYes;
            IWebElement eleUserAccount;
            // Each pass spends up to 1 second on each element, so a pass without either element
            // takes about 2 seconds; the Yes button may be clicked on more than one pass if it
            // stays on the page.
            while (DateTime.Now.Subtract(startTime).TotalSeconds <= timeInSec)
            {
                eleYes = null;
                try
                {
                    // Matches only a submit input whose value is exactly "Yes".
                    eleYes = new WebDriverWait(driver, new TimeSpan(0, 0, 1)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//input[@type='submit'][@value='Yes']")));
                }
                catch { }

                if (eleYes != null)
                {
                    TestLogger.WriteInformation("Click Yes button in stay signed-in page", false);
                    ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleYes);
                }

                eleUserAccount = null;
                try
                {
                    eleUserAccount = new WebDriverWait(driver, new TimeSpan(0, 0, 1)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[@aria-label='User Account']")));
                }
                catch { }
                if (eleUserAccount != null)
                {
                    // The appearance of the User Account button is the only success condition; a
                    // click on Yes alone does not end the loop.
                    answer = true;
                    break;
                }
            }

            return answer;
        }

        /// <summary>
        /// Polls the page for a visible element naming resourceName, within the named folder when
        /// one is given, and returns it; it can return null, or a matching element that is not
        /// displayed, when timeInSec runs out.
        /// </summary>
        internal IWebElement FindResourceElement(string folderName, string resourceName, int timeInSec)
        {
            IWebElement resource = null;
            bool found = false;

            // A null, empty or "none" (any case) folder name skips the folder branch and uses the
            // page-wide search after it.
            if (!string.IsNullOrEmpty(folderName))
            {
                if (folderName.ToLower() != "none")
                {
                    TestLogger.WriteInformation("Try to find resource \"" + resourceName + "\" under folder \"" + folderName + "\"", false);

                    DateTime startTime = DateTime.Now;

                    // Each pass scans every tenant container and then sleeps 2 seconds unless a
                    // match was found, so for example timeInSec 10 allows roughly four or five
                    // passes.
                    while (DateTime.Now.Subtract(startTime).TotalSeconds <= timeInSec)
                    {
                        IList<IWebElement> tenants = null;

                        try
                        {
                            // Each direct child div of tenants-container is treated as one folder
                            // that holds its own resources.
                            tenants = driver.FindElements(By.XPath("//div[@class='tenants-container']/div"));
                        }
                        catch
                        { }

                        if (tenants != null)
                        {
                            foreach (IWebElement tenant in tenants)
                            {
                                IWebElement tenantName = null;

                                try
                                {
                                    // XPath 1.0 has no lower-case function, so translate folds
                                    // only ASCII A to Z in the aria-label, while folderName is
                                    // lowered with ToLower before it is placed in the quoted
                                    // literal.
                                    tenantName = tenant.FindElement(By.XPath(".//button[translate(@aria-label, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + folderName.ToLower() + "']"));
                                }
                                catch
                                { }

                                if (tenantName != null)
                                {
                                    // A hidden folder is skipped even if its label matches.
                                    if (tenantName.Displayed)
                                    {
                                        TestLogger.WriteInformation("Folder found: \"" + folderName + "\"", false);

                                        // resource is reset only for a displayed matching folder,
                                        // so an element found on an earlier pass can survive to
                                        // the return if a later pass finds no displayed folder.
                                        resource = null;

                                        //Application or Desktop
                                        try
                                        {
                                            // The four lookups run from most specific to loosest:
                                            // the exact span text, the whitespace-normalised span
                                            // text, the button aria-label, and then the img alt
                                            // "icon for " plus the name, each compared after
                                            // lower-casing.
                                            resource = tenant.FindElement(By.XPath(".//span/span[translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                                        }
                                        catch
                                        {
                                            //App or Desktop might have space in the text
                                            try
                                            {
                                                // normalize-space trims the ends and collapses inner
                                                // runs of whitespace, so a label such as "  My
                                                // Desktop " still matches "my desktop".
                                                resource = tenant.FindElement(By.XPath(".//span/span[translate(normalize-space(text()), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    resource = tenant.FindElement(By.XPath(".//button[translate(@aria-label, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                                                }
                                                catch
                                                {
                                                    try
                                                    {
                                                        // Like the other fallbacks, this one queries the
                                                        // tenant, so the image is matched only inside this
                                                        // folder.
                                                        resource = tenant.FindElement(By.XPath(".//div/img[translate(@alt, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'icon for " + resourceName.ToLower() + "']"));
                                                    }
                                                    catch
                                                    { }
                                                }
                                            }
                                        }

                                        // An element must be found and displayed to count; the
                                        // break leaves only the foreach, and the found check below
                                        // then leaves the while loop.
                                        if (resource != null)
                                        {
                                            if (resource.Displayed)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                        else
                        {
                            TestLogger.WriteInformation("Try to find resource: " + resourceName, false);
                            Thread.Sleep(new TimeSpan(0, 0, 2));
                        }

                    }

                    // Whatever the folder branch ends with is returned here, so the page-wide
                    // search is never tried when a folder was named.
                    return resource;
                }
            }

            TestLogger.WriteInformation("Try to find resource: " + resourceName, false);

            //If no folder name is given, find resource under tenant
            var pageSearchStart = DateTime.Now;

            // Same sequence of fallbacks as the folder branch, but searched across the whole page,
            // so the first match in document order wins.
            while (DateTime.Now.Subtract(pageSearchStart).TotalSeconds <= timeInSec)
            {
                try
                {
                    // Cleared on each pass so that a lookup failing on this pass cannot leave the
                    // previous pass's element in place, although a found element that is not
                    // displayed is still kept until the next pass.
                    resource = null;

                    //Application or Desktop
                    try
                    {
                        resource = driver.FindElement(By.XPath("//span/span[translate(text(), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                    }
                    catch
                    {
                        //App or Desktop might have space in the text
                        try
                        {
                            resource = driver.FindElement(By.XPath("//span/span[translate(normalize-space(text()), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                        }
                        catch
                        {
                            try
                            {
                                resource = driver.FindElement(By.XPath("//button[translate(@aria-label, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + resourceName.ToLower() + "']"));
                            }
                            catch
                            {
                                try
                                {
                                    resource = driver.FindElement(By.XPath("//div/img[translate(@alt, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'icon for " + resourceName.ToLower() + "']"));
                                }
                                catch
                                { }
                            }
                        }
                    }

                    // Exits at once on a displayed match; otherwise the pass logs and sleeps 2
                    // seconds before it tries again.
                    if (resource != null)
                    {
                        if (resource.Displayed)
                        {
                            break;
                        }
                    }
                }
                catch
                { }

                TestLogger.WriteInformation("Try to find resource: " + resourceName, false);
                Thread.Sleep(new TimeSpan(0, 0, 2));

            }

            // May be null, or an element that was never displayed, if the time ran out.
            return resource;
        }

        /// <summary>
        /// Clicks the resource, answers the credential or sign-in prompts until the session shows
        /// as connected, and then watches the session canvas to measure launch time; returns true
        /// only if the canvas still looked launched on the last check.
        /// </summary>
        internal bool ConnectToResource(string resourceName, object rawObject, int launchWaitTimeInSec, bool insiderFast, int disclaimerWaitTime, string AuthDomainName, string SSOUserName, string SSOUserPass, bool SSO, bool consolidatePerformance)
        {
            // rawObject must be an IWebElement, normally the one returned by FindResourceElement;
            // any other type throws, the outer catch takes it, and the method returns false.
            IWebElement resource = (IWebElement)rawObject;
            bool launched = false;
            try
            {
                var startTime = DateTime.Now;

                TestLogger.WriteInformation("Clicking resource " + resourceName, false);

                // A failed click is ignored here; the connection loop below then simply times out.
                try
                {
                    ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", resource);
                    TestLogger.WriteInformation("Resource clicked", false);
                }
                catch
                { }

                TestLogger.WriteHighlight("Connect Started at " + startTime, false);

                TestLogger.WriteInformation("Looking for a session, time out is " + launchWaitTimeInSec + " seconds.", false);

                //Dismiss Store WVD client dialog
                try
                {
                    // This wait can take up to the full launchWaitTimeInSec when no dialog
                    // appears, and the connection loop below then starts a new window of the same
                    // length, so the worst case is roughly twice that time.
                    IWebElement button = new WebDriverWait(driver, new TimeSpan(0, 0, launchWaitTimeInSec)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[contains(@class,'ms-Button--primary')] | //button//span[contains(text(),'Allow')]")));
                    if (button != null)
                    {
                        ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", button);
                        TestLogger.WriteInformation("Clicked Allow button", false);
                    }
                }
                catch
                {
                }

                TestLogger.WriteInformation("Waiting for a connection", false);
                TestLogger.WriteInformation(SSO ? "SSO authentication enabled" : "SSO authentication not enabled", false);

                // Only AppConnected sets this; the prompt handling in the loop does not decide
                // success.
                bool connected = false;

                var connectionWaitStart = DateTime.Now;
                // Each pass spends up to 500 ms looking for a prompt, checks AppConnected, and
                // sleeps 1 second when not connected.
                while (DateTime.Now.Subtract(connectionWaitStart).TotalSeconds <= launchWaitTimeInSec)
                {
                    // Without SSO the page shows a user and password form; with SSO a sign-in
                    // prompt may appear in another browser window instead.
                    if (!SSO)
                    {
                        IWebElement pwdPromptTextbox = null;
                        IWebElement pwdPasswordbox = null;
                        IWebElement pwdAuthenticateButton = null;

                        try
                        {
                            // The user field is recognised as a required text input; the password
                            // field and the submit button are looked up only after it has been
                            // found.
                            pwdPromptTextbox = new WebDriverWait(driver, TimeSpan.FromMilliseconds(500)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//input[@type='text' and @aria-required='true']")));
                        }
                        catch (Exception) { }

                        if (pwdPromptTextbox != null)
                        {
                            try
                            {
                                pwdPasswordbox = driver.FindElement(By.XPath("//input[@type='password' and @aria-required='true']"));
                                pwdAuthenticateButton = driver.FindElement(By.XPath("//button[contains(@class, 'submit-button')]"));
                            }
                            catch
                            { }

                            // The form is filled only when all three elements were found;
                            // otherwise the loop just checks the connection and tries again.
                            if (pwdPromptTextbox != null && pwdPasswordbox != null && pwdAuthenticateButton != null)
                            {
                                string fullUserName = SSOUserName;
                                if (AuthDomainName != null)
                                {
                                    if (!AuthDomainName.ToLower().Equals("none"))
                                    {
                                        fullUserName = AuthDomainName + "\\" + SSOUserName;
                                    }
                                }

                                TestLogger.WriteInformation("Setting User : " + fullUserName, false);
                                // Clear is followed by Ctrl+A with a 1-second pause and then
                                // Backspace, so any text left behind after Clear is selected and
                                // deleted before the user name is typed.
                                pwdPromptTextbox.Click();
                                pwdPromptTextbox.Clear();
                                pwdPromptTextbox.SendKeys(Keys.Control + "a");
                                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                                pwdPromptTextbox.SendKeys(Keys.Backspace);
                                pwdPromptTextbox.SendKeys(fullUserName);
                                TestLogger.WriteInformation("Setting Password : ***********", false);
                                pwdPasswordbox.SendKeys(CredentialHelper.Decrypt(SSOUserPass));
                                TestLogger.WriteInformation("Click submit button", false);
                                ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", pwdAuthenticateButton);
                            }
                        }
                    }
                    else
                    {
                        //When multiple sessions will be enabled, more than one browser window will appear.
                        if (driver.WindowHandles.Count >= 1)
                        {
                            IWebElement yesButton = null;

                            // Switches to the newest window handle; with a single window, Last and
                            // First are the same handle, so the prompt is searched for on the main
                            // page.
                            IWebDriver newWindow = driver.SwitchTo().Window(driver.WindowHandles.Last());
                            try
                            {
                                // A visible submit input in that window is taken to be the
                                // prompt's Yes button.
                                yesButton = new WebDriverWait(driver, TimeSpan.FromMilliseconds(500)).Until(ExpectedConditions.ElementIsVisible(By.XPath("//input[@type='submit']")));
                            }
                            catch (Exception) { }
                            if (yesButton != null)
                            {
                                ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", yesButton);
                                TestLogger.WriteInformation("Yes button clicked in SignIn popup window", false);
                            }
                            // Switching back to the first handle keeps later lookups such as
                            // AppConnected on the main page.
                            IWebDriver mainWindow = driver.SwitchTo().Window(driver.WindowHandles.First());
                        }
                    }

                    // Checked on every pass, whether or not a prompt was handled on that pass.
                    connected = AppConnected();

                    if (connected)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                    }
                }

                if (connected)
                {
                    TestLogger.WriteHighlight("Session is connected", false);

                    // The disclaimer wait happens after the connection is confirmed and before
                    // stability timing starts; disclaimerWaitTime is also passed to the
                    // launch-time calculation below.
                    if (insiderFast)
                    {
                        HandleDisclaimer(disclaimerWaitTime);
                    }

                    string currentContent = null;
                    string previousContent = null;

                    // lastChangeTime moves forward each time the canvas HTML changes, so it ends
                    // up marking the last visible change, which is used as the end of the launch.
                    var lastChangeTime = DateTime.Now;
                    var appConnectTime = DateTime.Now;
                    // The stability window is the launch wait plus 90 seconds, for example 60 + 90
                    // = 150 seconds.
                    double waitTimeOut = launchWaitTimeInSec + 90;
                    TestLogger.WriteInformation("Waiting to find a launched resource, timeout is " + waitTimeOut + " seconds.", false);

                    //Wait for stable apps
                    while (DateTime.Now.Subtract(appConnectTime).TotalSeconds <= waitTimeOut)
                    {
                        try
                        {
                            // If the lookup fails, currentContent keeps its value from the
                            // previous pass instead of becoming null.
                            currentContent = (string)((IJavaScriptExecutor)driver).ExecuteScript("return arguments[0].innerHTML", driver.FindElement(By.XPath("//div[@class='canvascontainer']")));
                        }
                        catch
                        { }

                        // This loop has no break, so it always runs the full waitTimeOut in 250 ms
                        // steps, and launched ends up reflecting only the final pass.
                        if (AppConnected())
                        {
                            if (!string.IsNullOrEmpty(currentContent))
                            {
                                if (currentContent.ToLower().Contains("width"))
                                {
                                    launched = true;

                                    if (!currentContent.Equals(previousContent))
                                    {
                                        lastChangeTime = DateTime.Now;
                                    }

                                    // Comparing each pass with the one before it is what detects a
                                    // change; the first non-empty content differs from the initial
                                    // null and sets lastChangeTime.
                                    previousContent = currentContent;
                                    Thread.Sleep(new TimeSpan(0, 0, 0, 0, 250));
                                    continue;
                                }
                            }
                        }

                        // Any pass where the session is not connected, or the canvas HTML is empty
                        // or lacks "width", resets launched.
                        launched = false;

                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 250));
                    }

                    if (launched)
                    {
                        try
                        {
                            // Launch time is computed by CredentialHelper from the click time and
                            // the last canvas change, along with the disclaimer settings; only a
                            // positive result is logged, and any exception here is ignored.
                            double totalLaunchTime = CredentialHelper.TimeTakenToLaunchResource(startTime, lastChangeTime, insiderFast, disclaimerWaitTime);

                            if (totalLaunchTime > 0)
                            {
                                TestLogger.WriteHighlight("Time taken to launch App is: " + totalLaunchTime + " sec(s)", false);

                                if (consolidatePerformance)
                                {
                                    // On success, results are consolidated only when
                                    // consolidatePerformance is set; the failure paths below call
                                    // it in every case.
                                    CredentialHelper.ConsolidatePerformance(false);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        TestLogger.WriteError("Unable to confirm '" + resourceName + "' is launched in this session.", false);
                        CredentialHelper.ConsolidatePerformance(false);
                    }
                }
                else
                {
                    TestLogger.WriteError("We are unable to confirm if session launched successfully for " + resourceName + ". You can also manually try launching " + resourceName + " to see the error being generated.", false);
                    CredentialHelper.ConsolidatePerformance(false);
                }
            }
            catch
            { }

            // False on every failure path and on exceptions caught by the outer catch, unless
            // launched had already been set to true before the exception.
            return launched;

        }

        /// <summary>
        /// Treats the session as connected when either a displayed connected status circle in a
        /// session icon or any displayed img under two nested divs is on the page.
        /// </summary>
        private bool AppConnected()
        {
            bool result = false;
            IWebElement applicationConnected = null;
            IWebElement desktopConnected = null;

            try
            {
                applicationConnected = driver.FindElement(By.XPath("//div[contains(@class, 'session-icon')]/div[contains(@class, 'status-circle connected')]"));
            }
            catch { }

            try
            {
                // Matches any image nested two divs deep, so any visible image in that position
                // counts as a connected desktop.
                desktopConnected = driver.FindElement(By.XPath("//div/div/img"));
            }
            catch { }

            try
            {
                // Displayed can throw for an element that has gone stale; that is caught and
                // reported as not connected.
                if ((applicationConnected != null && applicationConnected.Displayed) || (desktopConnected != null && desktopConnected.Displayed))
                {
                    result = true;
                }
            }
            catch
            { }

            return result;
        }

        /// <summary>
        /// Waits the full number of seconds, then clicks into the session canvas and sends Tab and
        /// Enter to dismiss a disclaimer; all errors are swallowed.
        /// </summary>
        private void HandleDisclaimer(int seconds)
        {
            try
            {
                TestLogger.WriteInformation("Disclaimer is enabled and waiting for " + seconds + " secs", false);

                // The sleep always runs first, whether or not a disclaimer is shown; a negative
                // value makes Thread.Sleep throw, which skips the keystrokes.
                Thread.Sleep(new TimeSpan(0, 0, seconds));

                IWebElement applicationIframe = null;

                try
                {
                    applicationIframe = new WebDriverWait(driver, new TimeSpan(0, 0, 2)).Until(ExpectedConditions.ElementIsVisible(By.XPath("//div[@class='canvascontainer']")));
                }
                catch { }

                if (applicationIframe != null)
                {
                    // The pointer moves onto the canvas and clicks it so that the Tab and Enter
                    // keystrokes go to the remote session rather than to the surrounding page.
                    new Actions(driver).MoveToElement(applicationIframe).Click().SendKeys(OpenQA.Selenium.Keys.Tab).SendKeys(OpenQA.Selenium.Keys.Enter).Build().Perform();
                    TestLogger.WriteInformation("Send 'ENTER' key", false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Does nothing when closeTab is false; otherwise it retries each second until the close
        /// button has been clicked or waitTimeInSec passes.
        /// </summary>
        internal void CloseResourceTab(bool closeTab, int waitTimeInSec)
        {
            IWebElement eleCloseTab = null;

            if (closeTab)
            {
                TestLogger.WriteInformation("Getting close tab link", false);
                var startTime = DateTime.Now;

                while (DateTime.Now.Subtract(startTime).TotalSeconds <= waitTimeInSec)
                {
                    eleCloseTab = null;
                    try
                    {
                        // The close button inside session-close-container is preferred; clicking
                        // it ends the loop after a 1-second pause.
                        eleCloseTab = driver.FindElement(By.XPath("//div[@class='session-close-container']/button"));
                    }
                    catch
                    { }

                    if (eleCloseTab != null)
                    {
                        // A button that exists but is hidden is treated as not found, so the
                        // Alt+F4 path runs on that pass.
                        if (eleCloseTab.Displayed)
                        {
                            ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleCloseTab);
                            System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
                            TestLogger.WriteInformation("Tab close button clicked", false);
                            break; ;
                        }
                    }

                    //Alt+F4 to close the tab (only when close tab button is not found)
                    IWebElement session = null;

                    try
                    {
                        session = driver.FindElement(By.XPath("//div[@class='canvascontainer']"));
                    }
                    catch
                    { }

                    if (session != null)
                    {
                        if (session.Displayed)
                        {
                            // Alt+F4 is sent to the displayed session canvas on every pass in
                            // which the close button is not usable, so it may be sent several
                            // times.
                            new Actions(driver).MoveToElement(session).KeyDown(OpenQA.Selenium.Keys.Alt).SendKeys(OpenQA.Selenium.Keys.F4).KeyUp(OpenQA.Selenium.Keys.Alt).Perform();
                            TestLogger.WriteInformation("Sending keys to close tab", false);
                        }
                    }

                    // Sets the polling rate of about one attempt per second.
                    System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));

                }
            }
        }

        /// <summary>
        /// Closes the resource tab, opens the account menu, clicks sign out and waits for the
        /// sign-out page; it returns nothing and reports success only through the log.
        /// </summary>
        internal void SignOutUser(bool closeTab, int waitTimeInSec)
        {
            IWebElement eleSignOut = null;
            IWebElement eleValidate = null;

            bool result = false;

            //Close tab
            CloseResourceTab(closeTab, waitTimeInSec);

            TestLogger.WriteInformation("Getting log off link", false);

            try
            {
                // Waits up to waitTimeInSec for the User Account button; if it does not appear,
                // the exception skips the sign-out attempt entirely.
                var eleUserAccount = new WebDriverWait(driver, new TimeSpan(0, 0, waitTimeInSec)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[@aria-label='User Account']")));

                if (eleUserAccount != null)
                {
                    var startTime = DateTime.Now;

                    // Clicks the account button and waits up to 3 seconds for the sign-out entry
                    // on each pass, so the total can run up to about three times waitTimeInSec
                    // when CloseResourceTab is included.
                    while (DateTime.Now.Subtract(startTime).TotalSeconds <= waitTimeInSec)
                    {
                        try
                        {
                            //Open My Account dropdown
                            eleUserAccount.Click();
                            eleSignOut = new WebDriverWait(driver, new TimeSpan(0, 0, 3)).Until(ExpectedConditions.ElementToBeClickable(By.XPath("//button[contains(@class,'signout')]")));
                        }
                        catch
                        { }

                        if (eleSignOut != null)
                        {
                            break;
                        }

                    }
                }
            }
            catch
            { }

            // result becomes true only after the script click on the sign-out entry has run
            // without an exception.
            if (eleSignOut != null)
            {
                try
                {
                    ((IJavaScriptExecutor)driver).ExecuteScript("arguments[0].click()", eleSignOut);
                    result = true;
                }
                catch
                { }
            }

            // Sign-out is confirmed only by a visible img whose alt matches this exact value; if
            // it does not appear, nothing is logged.
            if (result)
            {
                try
                {
                    //Wait for confirmation
                    eleValidate = new WebDriverWait(driver, new TimeSpan(0, 0, waitTimeInSec)).Until(ExpectedConditions.ElementIsVisible(By.XPath("//div/img[@alt='Microsoft']")));
                }
                catch (Exception) { }
            }

            if (eleValidate != null)
            {
                TestLogger.WriteInformation("Logoff sucessfully", false);
            }
        }
        
        /// <summary>
        /// Scans the browser console log for a correlation id and a server name and returns them as
        /// Item1 and Item2, with an empty string for any value not found.
        /// </summary>
        internal Tuple<string,string> ReadBrowserLogIds()
        {
            string strCorrelationId = string.Empty;
            string strServerName = string.Empty;

            try
            {
                // Reading LogType.Browser depends on the logging preference set in
                // InitializeDriver.
                foreach (var entry in driver.Manage().Logs.GetLog(LogType.Browser))
                {
                    if (entry != null)
                    {
                        // Only Info-level entries are inspected; when several entries match, the
                        // last one read overwrites the earlier values.
                        switch (entry.Level)
                        {
                            case LogLevel.Info:
                                string message = entry.Message;

                                if (!string.IsNullOrEmpty(message))
                                {
                                    string msgLower = message.ToLower();
                                    if (msgLower.Contains("correlation id={"))
                                    {
                                        // Takes the text between the last "{" and the last "}", so
                                        // "Correlation Id={abc-1}" gives abc-1, in its original
                                        // case because Substring runs on message.
                                        int startIndex = msgLower.LastIndexOf("{") + 1;
                                        int len = msgLower.LastIndexOf("}") - startIndex;

                                        strCorrelationId = message.Substring(startIndex, len);
                                    }

                                    if (msgLower.Contains("servername:"))
                                    {
                                        // Takes the text after the last ":" up to the last double
                                        // quote; for a message ending "serverName:host01" followed
                                        // by a quote this gives host01.
                                        int startIndex = msgLower.LastIndexOf(":") + 1;
                                        int len = msgLower.LastIndexOf("\"") - startIndex;

                                        strServerName = message.Substring(startIndex, len);
                                    }

                                }
                                break;
                        }
                    }
                }
            }
            catch
            { }

            // If there is no closing brace or quote, the length is negative and Substring throws;
            // the catch then stops the scan and returns whatever has been found so far.
            return new Tuple<string, string>(strCorrelationId, strServerName);
        }

        /// <summary>
        /// Quits the browser and driver session when one exists; any exception is swallowed.
        /// </summary>
        internal void QuitDriver()
        {
            try
            {
                if (driver != null)
                {
                    driver.Quit();
                }

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Kills every process named ChromeDriver, waiting up to 10 seconds for each one to exit,
        /// and then calls CredentialHelper.StopChromeDriverProcesses.
        /// </summary>
        internal void KillChromeDriverProcesses()
        {
            string processName = "ChromeDriver";

            try
            {
                // GetProcessesByName takes the process name without its ".exe" extension.
                var processes = Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    if (process != null)
                    {
                        if (!process.HasExited)
                        {
                            process.Kill();
                        }
                    }

                    // The wait result is not checked, so a process still running after 10 seconds
                    // is disposed and the loop moves on.
                    bool exited = process.WaitForExit(10000);
                    process.Dispose();
                }
            }
            catch(Exception ex)
            { }

            // Sits outside the try block, so it runs even when killing one of the processes
            // throws.
            CredentialHelper.StopChromeDriverProcesses();
        }
    }
}
