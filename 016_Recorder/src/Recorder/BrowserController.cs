using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using OtpNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using zenroTia.Common.Utilities;

namespace Recorder
{
    /// <summary>
    /// Drives the browser for recording and playback through Selenium. Every command returns
    /// whether its step passed and logs why it did not; the variables that the Store commands
    /// fill are the ones the AssertVariable commands read. Waits are in seconds.
    /// </summary>
    internal class BrowserController
    {
        private readonly string browserType, driverDirectory;
        private readonly int driverPort;
        private readonly Dictionary<string, string> variables = new Dictionary<string, string>();
        private string failure;

        // One browser session for the program, since its driver takes the configured port: a
        // controller made anew (the form makes one on each reset) still closes what an earlier one
        // left open. driver is null until LaunchBrowser succeeds.
        private static DriverService service;
        private static int driverProcessId;
        private static bool isBrowserClosed = true;
        internal static IWebDriver driver;

        // The key names that SendKeys takes, bare (ENTER) or in the ${KEY_ENTER} form, also
        // joined with '+' as in ${KEY_CTRL + c}.
        private static readonly Dictionary<string, string> keyNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ENTER", Keys.Enter }, { "ESC", Keys.Escape }, { "ESCAPE", Keys.Escape }, { "TAB", Keys.Tab },
            { "BACKSPACE", Keys.Backspace }, { "DELETE", Keys.Delete }, { "UP", Keys.Up }, { "DOWN", Keys.Down },
            { "LEFT", Keys.Left }, { "RIGHT", Keys.Right }, { "HOME", Keys.Home }, { "END", Keys.End },
            { "PAGEUP", Keys.PageUp }, { "PAGEDOWN", Keys.PageDown }, { "CTRL", Keys.Control }, { "ALT", Keys.Alt },
            { "SHIFT", Keys.Shift }, { "F1", Keys.F1 }, { "F2", Keys.F2 }, { "F3", Keys.F3 }, { "F4", Keys.F4 },
            { "F5", Keys.F5 }, { "F6", Keys.F6 }, { "F7", Keys.F7 }, { "F8", Keys.F8 }, { "F9", Keys.F9 },
            { "F10", Keys.F10 }, { "F11", Keys.F11 }, { "F12", Keys.F12 }
        };

        /// <summary>
        /// browserType is "chrome" or "firefox"; the driver (chromedriver or geckodriver) is looked
        /// for in driverDirectory and listens on driverPort.
        /// </summary>
        internal BrowserController(string browserType, string driverDirectory, int driverPort)
        {
            this.browserType = browserType ?? "chrome";
            this.driverDirectory = driverDirectory;
            this.driverPort = driverPort;
        }

        private bool IsFirefox { get { return browserType.Equals("firefox", StringComparison.OrdinalIgnoreCase); } }

        #region Browser and driver

        /// <summary>
        /// Prepares a fresh driver service for a playback run. A browser left open by an earlier
        /// run is closed first, since its driver holds the port; the variables start empty.
        /// </summary>
        internal bool CreateWebDriver()
        {
            try
            {
                if (driver != null || service != null)
                {
                    ExitDriverInstance();
                    WaitUntilCompleted();
                }
                variables.Clear();
                service = IsFirefox ? (DriverService)FirefoxDriverService.CreateDefaultService(driverDirectory)
                    : ChromeDriverService.CreateDefaultService(driverDirectory);
                service.Port = driverPort;
                service.HideCommandPromptWindow = true;
                service.SuppressInitialDiagnosticInformation = true;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Creating the " + browserType + " driver failed: " + ex.Message);
                Log.Debug(ex);
                return false;
            }
        }

        /// <summary>
        /// Prepares and starts the driver service for recording.
        /// </summary>
        internal bool StartDriver()
        {
            if (!CreateWebDriver())
                return false;
            try
            {
                service.Start();
                return service.IsRunning;
            }
            catch (Exception ex)
            {
                Log.Error("Starting the " + browserType + " driver failed: " + ex.Message);
                Log.Debug(ex);
                return false;
            }
        }

        /// <summary>
        /// Opens the browser with the recorder's extension from extensionDirectory (given with
        /// backslashes, handed on with this system's separator). The flags let it run as root on a
        /// closed network: no sandbox, no GPU, no background downloads, sync or first-run pages.
        /// </summary>
        internal bool LaunchBrowser(bool ignoreCertErrors, bool useDefaultUserProfile, string extensionDirectory)
        {
            try
            {
                string extensionFolder = extensionDirectory.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                if (IsFirefox)
                {
                    FirefoxProfile profile = useDefaultUserProfile ? new FirefoxProfileManager().GetProfile("default") : new FirefoxProfile();
                    // Firefox installs packed extensions only.
                    foreach (string xpi in Directory.GetFiles(extensionFolder, "*.xpi"))
                        profile.AddExtension(xpi);
                    FirefoxOptions options = new FirefoxOptions { Profile = profile, AcceptInsecureCertificates = ignoreCertErrors };
                    driver = Connect(options, () => new FirefoxDriver((FirefoxDriverService)service, options, TimeSpan.FromSeconds(60)));
                }
                else
                {
                    ChromeOptions options = new ChromeOptions { AcceptInsecureCertificates = ignoreCertErrors };
                    options.AddArguments("--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update",
                        "--no-first-run", "--disable-sync", "--load-extension=" + extensionFolder);
                    if (ignoreCertErrors)
                        options.AddArgument("--ignore-certificate-errors");
                    if (useDefaultUserProfile)
                        options.AddArgument("--user-data-dir=" + DefaultChromeProfile());
                    driver = Connect(options, () => new ChromeDriver((ChromeDriverService)service, options, TimeSpan.FromSeconds(60)));
                }
                isBrowserClosed = false;
                driverProcessId = service.ProcessId;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Launching " + browserType + " failed: " + ex.Message);
                Log.Debug(ex);
                return false;
            }
        }

        // A driver that StartDriver already runs is reached at its address, since a driver made on the
        // service starts the service again, and the second one would hold on to nothing.
        private static IWebDriver Connect(DriverOptions options, Func<IWebDriver> create)
        {
            return service.IsRunning ? new RemoteWebDriver(service.ServiceUrl, options.ToCapabilities(), TimeSpan.FromSeconds(60)) : create();
        }

        // The profile the user's own browser opens with: Chrome's on Windows, Chromium's elsewhere.
        private static string DefaultChromeProfile()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data");
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "chromium");
        }

        /// <summary>
        /// Loads the URL, waiting at most maxWait seconds for the page.
        /// </summary>
        internal bool OpenUrl(string url, int maxWait)
        {
            return Run("Open '" + url + "'", () =>
            {
                driver.Manage().Timeouts().PageLoad = TimeSpan.FromSeconds(Math.Max(1, maxWait));
                driver.Navigate().GoToUrl(url);
                return true;
            });
        }

        /// <summary>
        /// The title of the current page, which names the first recorded transaction.
        /// </summary>
        internal string GetPageTitle()
        {
            try
            {
                return driver.Title;
            }
            catch (Exception ex)
            {
                Log.Error("Reading the page title failed: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Closes the browser and stops its driver; errors are logged.
        /// </summary>
        internal void ExitDriverInstance()
        {
            try
            {
                if (driver != null)
                    driver.Quit();
                isBrowserClosed = true;
            }
            catch (Exception ex)
            {
                Log.Error("Closing the browser failed: " + ex.Message);
                Log.Debug(ex);
            }
            driver = null;
            try
            {
                if (service != null)
                    service.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error("Stopping the driver failed: " + ex.Message);
                Log.Debug(ex);
            }
            service = null;
        }

        /// <summary>
        /// Waits up to 30 seconds for the driver process to end; true once the browser closed and
        /// the driver is gone.
        /// </summary>
        internal bool WaitUntilCompleted()
        {
            bool isDriverGone = Poll(30, () =>
            {
                try
                {
                    return driverProcessId == 0 || Process.GetProcessById(driverProcessId).HasExited;
                }
                catch (ArgumentException)
                {
                    return true;
                }
            });
            if (isDriverGone)
                driverProcessId = 0;
            return isBrowserClosed && isDriverGone;
        }

        #endregion

        #region Page commands

        internal bool Open(string url, int maxWait)
        {
            return OpenUrl(url, maxWait);
        }

        internal bool AssertTitle(string title, int maxWait)
        {
            return Run("AssertTitle '" + title + "'", () => WaitFor(maxWait, d => d.Title == title) || Fail("the title is '" + driver.Title + "'"));
        }

        internal bool AssertTitleNotPresent(string title, int maxWait)
        {
            return Run("AssertTitleNotPresent '" + title + "'", () => WaitFor(maxWait, d => d.Title != title) || Fail("the title is still '" + title + "'"));
        }

        /// <summary>
        /// Passes when the element's text contains the value.
        /// </summary>
        internal bool AssertText(string target, string locatorType, string value, int maxWait)
        {
            By by = GetBy(target, locatorType);
            return Run("AssertText '" + target + "'", () => WaitFor(maxWait, d => { IWebElement e = First(d, by); return e != null && e.Text.Contains(value); })
                || Fail(First(driver, by) == null ? "no such element" : "the text is '" + First(driver, by).Text + "', without '" + value + "'"));
        }

        /// <summary>
        /// Passes when the element is missing or its text does not contain the value.
        /// </summary>
        internal bool AssertTextNotPresent(string target, string locatorType, string value, int maxWait)
        {
            By by = GetBy(target, locatorType);
            return Run("AssertTextNotPresent '" + target + "'", () => WaitFor(maxWait, d => { IWebElement e = First(d, by); return e == null || !e.Text.Contains(value); })
                || Fail("the text contains '" + value + "'"));
        }

        internal bool AssertUrlTextAvailable(string text, int maxWait)
        {
            return Run("AssertURLTextAvailable '" + text + "'", () => WaitFor(maxWait, d => d.Url.Contains(text)) || Fail("the URL is " + driver.Url));
        }

        internal bool AssertUrlTextNotAvailable(string text, int maxWait)
        {
            return Run("AssertURLTextNotAvailable '" + text + "'", () => WaitFor(maxWait, d => !d.Url.Contains(text)) || Fail("the URL is " + driver.Url));
        }

        /// <summary>
        /// Waits until the element can be clicked (visible and enabled), then clicks it.
        /// </summary>
        internal bool Click(string target, string locatorType, int maxWait)
        {
            return Run("Click '" + target + "'", () => { Find(target, locatorType, maxWait, e => e.Displayed && e.Enabled).Click(); return true; });
        }

        /// <summary>
        /// Clicks the element through script, even when it is hidden.
        /// </summary>
        internal bool ImplicitClick(string target, string locatorType, int maxWait)
        {
            return Run("ImplicitClick '" + target + "'", () => Script("arguments[0].click();", Find(target, locatorType, maxWait)));
        }

        internal bool DoubleClick(string target, string locatorType, int maxWait)
        {
            return Run("DoubleClick '" + target + "'", () => { new Actions(driver).DoubleClick(Find(target, locatorType, maxWait, e => e.Displayed)).Perform(); return true; });
        }

        /// <summary>
        /// Clicks the middle of the element with the mouse, whatever element it is.
        /// </summary>
        internal bool ClickAt(string target, string locatorType, int maxWait)
        {
            return Run("ClickAt '" + target + "'", () => { new Actions(driver).MoveToElement(Find(target, locatorType, maxWait, e => e.Displayed)).Click().Perform(); return true; });
        }

        internal bool MouseOver(string target, string locatorType, int maxWait)
        {
            return Run("MouseOver '" + target + "'", () => { new Actions(driver).MoveToElement(Find(target, locatorType, maxWait, e => e.Displayed)).Perform(); return true; });
        }

        /// <summary>
        /// Types the text after what the field holds.
        /// </summary>
        internal bool Type(string target, string locatorType, string value, int maxWait)
        {
            return Run("Type '" + target + "'", () => { Find(target, locatorType, maxWait, e => e.Displayed).SendKeys(value ?? string.Empty); return true; });
        }

        internal bool ClearAndType(string target, string locatorType, string value, int maxWait)
        {
            return Run("ClearAndType '" + target + "'", () =>
            {
                IWebElement element = Find(target, locatorType, maxWait, e => e.Displayed);
                element.Clear();
                element.SendKeys(value ?? string.Empty);
                return true;
            });
        }

        /// <summary>
        /// Sets the field's value through script and raises its input and change events.
        /// </summary>
        internal bool ImplicitType(string target, string locatorType, string value, int maxWait)
        {
            return Run("ImplicitType '" + target + "'", () => Script("arguments[0].value = arguments[1];" +
                "arguments[0].dispatchEvent(new Event('input', {bubbles: true})); arguments[0].dispatchEvent(new Event('change', {bubbles: true}));",
                Find(target, locatorType, maxWait), value ?? string.Empty));
        }

        /// <summary>
        /// Chooses the list's option by its visible text.
        /// </summary>
        internal bool Select(string target, string locatorType, string value, int maxWait)
        {
            return Run("Select '" + value + "' in '" + target + "'", () => { new SelectElement(Find(target, locatorType, maxWait, e => e.Displayed)).SelectByText(value); return true; });
        }

        /// <summary>
        /// Sends a key, a key combination or plain text to the element, or to the focused element
        /// when no target is given.
        /// </summary>
        internal bool SendKeys(string target, string locatorType, string value, int maxWait)
        {
            return Run("SendKeys '" + value + "'", () =>
            {
                string keys = ToKeys(value);
                if (string.IsNullOrEmpty(target))
                    new Actions(driver).SendKeys(keys).Perform();
                else
                    Find(target, locatorType, maxWait).SendKeys(keys);
                return true;
            });
        }

        private static string ToKeys(string value)
        {
            string text = value.Trim();
            string key;
            if (!(text.StartsWith("${") && text.EndsWith("}")))
                return keyNames.TryGetValue(text, out key) ? key : value;
            text = text.Substring(2, text.Length - 3);
            if (text.StartsWith("KEY_", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(4);
            return string.Concat(text.Split('+').Select(part => keyNames.TryGetValue(part.Trim(), out key) ? key : part.Trim()));
        }

        /// <summary>
        /// Scrolls the page to "x,y", as recorded, or brings the element into view.
        /// </summary>
        internal bool Scroll(string target, string locatorType, int maxWait)
        {
            return Run("Scroll '" + target + "'", () =>
            {
                Match position = Regex.Match(target, @"^\s*(-?\d+)\s*,\s*(-?\d+)\s*$");
                if (position.Success)
                    return Script("window.scrollTo(arguments[0], arguments[1]);", int.Parse(position.Groups[1].Value), int.Parse(position.Groups[2].Value));
                return Script("arguments[0].scrollIntoView(true);", Find(target, locatorType, maxWait));
            });
        }

        /// <summary>
        /// Moves into a frame of the current page, named by its name or id, its XPath, or its index.
        /// </summary>
        internal bool SelectFrame(string target, string locatorType, int maxWait)
        {
            return Run("SelectFrame '" + target + "'", () => WaitFor(maxWait, d =>
            {
                int index;
                if (target.StartsWith("/") || target.StartsWith("("))
                    d.SwitchTo().Frame(d.FindElement(By.XPath(target)));
                else if (int.TryParse(target, out index))
                    d.SwitchTo().Frame(index);
                else
                    d.SwitchTo().Frame(target);
                return true;
            }) || Fail("no such frame"));
        }

        /// <summary>
        /// Moves out of any frame to the page.
        /// </summary>
        internal bool ExitFrame(string target, string locatorType, int maxWait)
        {
            return Run("ExitFrame", () => { driver.SwitchTo().DefaultContent(); return true; });
        }

        /// <summary>
        /// Moves to the window or tab whose page has this title.
        /// </summary>
        internal bool SelectWindow(string title, int maxWait)
        {
            return Run("SelectWindow '" + title + "'", () => WaitFor(maxWait, d => SwitchToWindow(d, title)) || Fail("no window has this title"));
        }

        /// <summary>
        /// Closes the window or tab whose page has this title and moves to the last one left.
        /// </summary>
        internal bool CloseWindow(string title, int maxWait)
        {
            return Run("CloseWindow '" + title + "'", () =>
            {
                if (!WaitFor(maxWait, d => SwitchToWindow(d, title)))
                    return Fail("no window has this title");
                driver.Close();
                if (driver.WindowHandles.Count > 0)
                    driver.SwitchTo().Window(driver.WindowHandles.Last());
                return true;
            });
        }

        private static bool SwitchToWindow(IWebDriver d, string title)
        {
            foreach (string handle in d.WindowHandles)
            {
                if (d.SwitchTo().Window(handle).Title == title)
                    return true;
            }
            return false;
        }

        internal bool GoBack()
        {
            return Run("GoBack", () => { driver.Navigate().Back(); return true; });
        }

        internal bool GoForward()
        {
            return Run("GoForward", () => { driver.Navigate().Forward(); return true; });
        }

        internal bool GoToUrl(string url)
        {
            return Run("GoToUrl '" + url + "'", () => { driver.Navigate().GoToUrl(url); return true; });
        }

        internal bool RefreshPage()
        {
            return Run("RefreshPage", () => { driver.Navigate().Refresh(); return true; });
        }

        /// <summary>
        /// Waits the number of seconds in target.
        /// </summary>
        internal bool Pause(string seconds)
        {
            return Run("Pause '" + seconds + "'", () =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(seconds, CultureInfo.InvariantCulture)));
                return true;
            });
        }

        internal bool Echo(string text)
        {
            Log.Info("Echo: " + text);
            return true;
        }

        #endregion

        #region Waits

        // The wait commands take their timeout in seconds from value, else the activity's maximum.
        private static int WaitSeconds(string value, int maxWait)
        {
            int seconds;
            return int.TryParse(value, out seconds) ? seconds : maxWait;
        }

        internal bool WaitForElementPresent(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("present", target, locatorType, WaitSeconds(value, maxWait), e => e != null);
        }

        internal bool WaitForElementNotPresent(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("not present", target, locatorType, WaitSeconds(value, maxWait), e => e == null);
        }

        internal bool WaitForElementVisible(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("visible", target, locatorType, WaitSeconds(value, maxWait), e => e != null && e.Displayed);
        }

        internal bool WaitForElementInvisible(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("invisible", target, locatorType, WaitSeconds(value, maxWait), e => e == null || !e.Displayed);
        }

        internal bool WaitForElementEnable(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("enabled", target, locatorType, WaitSeconds(value, maxWait), e => e != null && e.Enabled);
        }

        internal bool WaitForElementDisable(string target, string locatorType, string value, int maxWait)
        {
            return WaitForElement("disabled", target, locatorType, WaitSeconds(value, maxWait), e => e != null && !e.Enabled);
        }

        // The condition gets the first matching element, or null when there is none.
        private bool WaitForElement(string state, string target, string locatorType, int seconds, Func<IWebElement, bool> condition)
        {
            By by = GetBy(target, locatorType);
            return Run("WaitForElement '" + target + "' " + state, () => WaitFor(seconds, d => condition(First(d, by))) || Fail("not " + state + " within " + seconds + " s"));
        }

        #endregion

        #region Variables

        /// <summary>
        /// Stores the element's text in the variable named by value.
        /// </summary>
        internal bool StoreText(string target, string locatorType, string value, int maxWait)
        {
            return Run("StoreText '" + target + "'", () => { variables[VariableName(value)] = Find(target, locatorType, maxWait).Text; return true; });
        }

        /// <summary>
        /// Stores the field's value in the variable named by value.
        /// </summary>
        internal bool StoreValue(string target, string locatorType, string value, int maxWait)
        {
            return Run("StoreValue '" + target + "'", () => { variables[VariableName(value)] = Find(target, locatorType, maxWait).GetAttribute("value") ?? string.Empty; return true; });
        }

        /// <summary>
        /// Stores the current one-time code of the Base32 TOTP secret in the variable named by value.
        /// </summary>
        internal bool StoreTotpMfaToken(string secret, string value, int maxWait)
        {
            return Run("StoreTotpMFAToken", () =>
            {
                variables[VariableName(value)] = new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp(DateTime.UtcNow);
                return true;
            });
        }

        /// <summary>
        /// Passes when the variable (@{NAME}) is set and holds the value.
        /// </summary>
        internal bool AssertVariableValueExist(string target, string value)
        {
            string stored = null;
            return Run("AssertVariableValueExist '" + target + "'", () => variables.TryGetValue(VariableName(target), out stored) && stored.Contains(value ?? string.Empty)
                || Fail(stored == null ? "the variable is not set" : "it holds '" + stored + "'"));
        }

        /// <summary>
        /// Passes when the variable (@{NAME}) is not set or does not hold the value.
        /// </summary>
        internal bool AssertVariableValueNotExist(string target, string value)
        {
            string stored = null;
            return Run("AssertVariableValueNotExist '" + target + "'", () => !variables.TryGetValue(VariableName(target), out stored) || !stored.Contains(value ?? string.Empty)
                || Fail("it holds '" + stored + "'"));
        }

        // A name is stored bare (VAR_1) and read wrapped (@{VAR_1}).
        private static string VariableName(string name)
        {
            return (name ?? string.Empty).Trim().TrimStart('@').Trim('{', '}');
        }

        #endregion

        #region Files and processes

        /// <summary>
        /// Creates the file with the text, unless it exists.
        /// </summary>
        internal bool CreateFile(string path, string text)
        {
            return Run("CreateFile '" + path + "'", () =>
            {
                if (File.Exists(path))
                    return Fail("the file exists");
                File.WriteAllText(path, text ?? string.Empty);
                return true;
            });
        }

        internal bool CreateOrOverwriteFile(string path, string text)
        {
            return Run("CreateOrOverwriteFile '" + path + "'", () => { File.WriteAllText(path, text ?? string.Empty); return true; });
        }

        /// <summary>
        /// Waits for the file, then opens it with its program, passing the arguments in value.
        /// </summary>
        internal bool OpenFile(string path, string arguments, int maxWait)
        {
            return Run("OpenFile '" + path + "'", () =>
            {
                if (!Poll(maxWait, () => File.Exists(path)))
                    return Fail("no such file");
                using (Process.Start(new ProcessStartInfo(path, arguments ?? string.Empty) { UseShellExecute = true })) { }
                return true;
            });
        }

        internal bool DeleteFile(string path, int maxWait)
        {
            return Run("DeleteFile '" + path + "'", () =>
            {
                if (!Poll(maxWait, () => File.Exists(path)))
                    return Fail("no such file");
                File.Delete(path);
                return true;
            });
        }

        internal bool AssertFileAvailable(string path, int maxWait)
        {
            return Run("AssertFileAvailable '" + path + "'", () => Poll(maxWait, () => File.Exists(path)) || Fail("no such file"));
        }

        internal bool AssertFileNotAvailable(string path, int maxWait)
        {
            return Run("AssertFileNotAvailable '" + path + "'", () => Poll(maxWait, () => !File.Exists(path)) || Fail("the file exists"));
        }

        // Process names are given with or without ".exe".
        private static Process[] ProcessesNamed(string name)
        {
            return Process.GetProcessesByName(Regex.Replace(name.Trim(), @"\.exe$", string.Empty, RegexOptions.IgnoreCase));
        }

        internal bool AssertProcessRunningByName(string name, int maxWait)
        {
            return Run("AssertProcessRunningByName '" + name + "'", () => Poll(maxWait, () => ProcessesNamed(name).Length > 0) || Fail("no such process"));
        }

        internal bool AssertProcessNotRunningByName(string name, int maxWait)
        {
            return Run("AssertProcessNotRunningByName '" + name + "'", () => Poll(maxWait, () => ProcessesNamed(name).Length == 0) || Fail("the process runs"));
        }

        /// <summary>
        /// Kills every process of this name and waits for them to end.
        /// </summary>
        internal bool StopProcessByName(string name, int maxWait)
        {
            return Run("StopProcessByName '" + name + "'", () =>
            {
                Process[] processes = ProcessesNamed(name);
                if (processes.Length == 0)
                    return Fail("no such process");
                foreach (Process process in processes)
                    process.Kill();
                return Poll(maxWait, () => ProcessesNamed(name).Length == 0) || Fail("the process still runs");
            });
        }

        #endregion

        #region Desktop windows

        // The processes whose main window has this title, as the managed Process API reports them.
        private static Process[] WindowsTitled(string title)
        {
            return Process.GetProcesses().Where(p => WindowTitle(p) == title).ToArray();
        }

        private static string WindowTitle(Process process)
        {
            try
            {
                return process.MainWindowTitle;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Logs each process that has a main window, with its title.
        /// </summary>
        internal bool EnumDesktopWindows()
        {
            return Run("EnumDesktopWindows", () =>
            {
                foreach (Process process in Process.GetProcesses().Where(p => !string.IsNullOrEmpty(WindowTitle(p))))
                    Log.Info("Desktop window '" + WindowTitle(process) + "' of " + process.ProcessName + " (" + process.Id + ")");
                return true;
            });
        }

        internal bool AssertDesktopWindowExistByTitle(string title, int maxWait)
        {
            return Run("AssertDesktopWindowExistByTitle '" + title + "'", () => Poll(maxWait, () => WindowsTitled(title).Length > 0) || Fail("no such window"));
        }

        internal bool AssertDesktopWindowNotExistByTitle(string title, int maxWait)
        {
            return Run("AssertDesktopWindowNotExistByTitle '" + title + "'", () => Poll(maxWait, () => WindowsTitled(title).Length == 0) || Fail("the window exists"));
        }

        internal bool CloseDesktopWindowByTitle(string title, int maxWait)
        {
            return Run("CloseDesktopWindowByTitle '" + title + "'", () =>
            {
                Process[] processes = WindowsTitled(title);
                if (processes.Length == 0)
                    return Fail("no such window");
                foreach (Process process in processes)
                    process.CloseMainWindow();
                return Poll(maxWait, () => WindowsTitled(title).Length == 0) || Fail("the window is still open");
            });
        }

        #endregion

        #region Helpers

        // Runs one step: false, with the reason logged, when it fails or throws. A stop's interrupt
        // goes on to the playback thread.
        private bool Run(string step, Func<bool> action)
        {
            try
            {
                failure = "the step did not pass";
                if (action())
                    return true;
                Log.Error(step + " failed: " + failure);
                return false;
            }
            catch (ThreadInterruptedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(step + " failed: " + ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : string.Empty));
                Log.Debug(ex);
                return false;
            }
        }

        private bool Fail(string reason)
        {
            failure = reason;
            return false;
        }

        private static By GetBy(string target, string locatorType)
        {
            switch (locatorType)
            {
                case "id": return By.Id(target);
                case "name": return By.Name(target);
                case "css": return By.CssSelector(target);
                case "linktext": return By.LinkText(target);
                default: return By.XPath(target);
            }
        }

        private static IWebElement First(IWebDriver d, By by)
        {
            return d.FindElements(by).FirstOrDefault();
        }

        // The element, once it is on the page and meets the condition; throws on timeout.
        private IWebElement Find(string target, string locatorType, int seconds, Func<IWebElement, bool> condition = null)
        {
            By by = GetBy(target, locatorType);
            return Wait(seconds).Until(d =>
            {
                IWebElement element = d.FindElement(by);
                return condition == null || condition(element) ? element : null;
            });
        }

        private WebDriverWait Wait(int seconds)
        {
            WebDriverWait wait = new WebDriverWait(driver, TimeSpan.FromSeconds(Math.Max(0, seconds)));
            wait.IgnoreExceptionTypes(typeof(NotFoundException), typeof(StaleElementReferenceException));
            return wait;
        }

        private bool WaitFor(int seconds, Func<IWebDriver, bool> condition)
        {
            try
            {
                return Wait(seconds).Until(condition);
            }
            catch (WebDriverTimeoutException)
            {
                return false;
            }
        }

        private static bool Poll(int seconds, Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow >= end)
                    return false;
                Thread.Sleep(500);
            }
            return true;
        }

        private bool Script(string script, params object[] arguments)
        {
            ((IJavaScriptExecutor)driver).ExecuteScript(script, arguments);
            return true;
        }

        #endregion
    }
}
