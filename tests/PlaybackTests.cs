using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OtpNet;
using Recorder;
using Xunit;
using zenroTia.Data.Interface;

namespace Tests.Playback
{
    /// <summary>Playback drives one browser session per program, so these tests run alone, one after another.</summary>
    [CollectionDefinition("Playback", DisableParallelization = true)]
    public class PlaybackCollection { }

    /// <summary>A local site on 127.0.0.1: the page at "/", its loads counted, and the page of its frame.</summary>
    static class Site
    {
        internal static int Loads;
        internal static readonly string Url = Start();
        const string Page = "<html><head><title>Playback Page</title></head><body><input id='name'><select id='color'><option>Red</option><option>Green</option></select>" +
            "<button id='go' onclick=\"document.getElementById('out').textContent='Hello '+document.getElementById('name').value+' in '+document.getElementById('color').value\">Go</button>" +
            "<div id='out'></div><div id='late' style='display:none'>Ready</div><button id='off' disabled>Off</button><iframe name='inner' src='/frame'></iframe>" +
            "<script>setTimeout(function () { document.getElementById('late').style.display = 'block'; }, 1500);</script></body></html>";

        static string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var site = new HttpListener();
            site.Prefixes.Add(url);
            site.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var c = site.GetContext();
                    bool frame = c.Request.Url.AbsolutePath == "/frame";
                    if (c.Request.Url.AbsolutePath == "/") Interlocked.Increment(ref Loads);
                    byte[] b = Encoding.UTF8.GetBytes(frame ? "<html><head><title>Inner</title></head><body><p id='p'>Inside the frame</p></body></html>" : Page);
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }
    }

    /// <summary>The play job in the Recorder's window, as a user runs it after opening a script.</summary>
    [Collection("Playback")]
    public class PlaybackWindowTests
    {
        static string Play(MainForm form, bool withMissingStep)
        {
            string script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction("Playback Page", true);
            writer.WriteActivity(true, "open", Site.Url, "", "");
            writer.WriteActivity(true, "asserttitle", "Playback Page", "", "");
            writer.WriteActivity(true, "type", "//*[@id='name']", "xpath", "Ann");
            writer.WriteActivity(true, "select", "//*[@id='color']", "xpath", "Green");
            writer.WriteActivity(true, "click", withMissingStep ? "//*[@id='missing']" : "//*[@id='go']", "xpath", "");
            writer.WriteActivity(true, "storetext", "//*[@id='out']", "xpath", "VAR_1");
            writer.WriteActivity(true, "assertvariablevalueexist", "@{VAR_1}", "xpath", "Hello Ann in Green");
            writer.WriteActivity(true, "waitforelementvisible", "//*[@id='late']", "xpath", "5");
            writer.WriteActivity(true, "echo", "played", "", "");
            writer.WriteActivityMaxWaitTime("3");
            writer.WriteActivityWaitTime("0");
            writer.WriteBrowserDefaultUserProfile("False");
            writer.WriteIgnoreCertErrors("False");
            writer.SaveXMLFile(script);
            form.Invoke(new Action(() =>
            {
                // As File > Open loads a script: reset, Play enabled, the transactions read.
                form.ResetState();
                form.PlayButton.Enabled = true;
                var reader = new DataReader();
                reader.LoadXmlFile(script);
                form.LoadTransactions(reader);
                form.PlaybackCount = 2;
                form.PlaybackInterval = 1;
                form.UseBrowserUserProfile = form.IgnoreCertErrors = false;
                form.PlayButton.PerformClick();
            }));
            File.Delete(script);
            return ReplayWindowTests.WaitForStatus(form, "Playback ");
        }

        [Fact]
        public void Play_RunsTheScriptTwice_AMissingElementFailsItsStep_StopClosesTheBrowser()
        {
            MainForm form = Tests.Recorder.RecorderWindow.Show();
            string programDir = ReplayWindowTests.PutDriverAndExtensionBesideTheProgram();

            try
            {
                int loads = Site.Loads;
                Assert.StartsWith("Playback completed in ", Play(form, false));
                Assert.Equal(2, Site.Loads - loads);

                Assert.Equal("Playback failed", Play(form, true));
                Assert.Equal(Color.Red, (Color)form.Invoke(new Func<Color>(() => form.transactionTree.Nodes[0].Nodes[0].Nodes[4].BackColor)));
                Assert.Equal(Color.Empty, (Color)form.Invoke(new Func<Color>(() => form.transactionTree.Nodes[0].Nodes[0].Nodes[3].BackColor)));

                form.Invoke(new Action(() => form.StopButton.PerformClick()));
                for (int i = 0; i < 120 && (string)form.Invoke(new Func<string>(() => form.statusLabel.Text)) != "Playback stopped"; i++)
                    Thread.Sleep(250);
                Assert.Equal("Playback stopped", (string)form.Invoke(new Func<string>(() => form.statusLabel.Text)));
                Assert.Null(BrowserController.driver);
            }
            finally
            {
                new BrowserController("chrome", programDir, 0).ExitDriverInstance();
            }
        }
    }

    /// <summary>Playback and the replay before a continued recording, each run in the window as a user runs it.</summary>
    [Collection("Playback")]
    public class ReplayWindowTests
    {
        static readonly string ProgramDir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);

        /// <summary>No browser open from before.</summary>
        public ReplayWindowTests()
        {
            PutDriverAndExtensionBesideTheProgram();
            new BrowserController("chrome", ProgramDir, 0).ExitDriverInstance();
        }

        /// <summary>The start command puts the machine's chromedriver beside the program, and the build ships the extension there.</summary>
        internal static string PutDriverAndExtensionBesideTheProgram()
        {
            if (!File.Exists(Path.Combine(ProgramDir, "chromedriver")))
                File.Copy("/usr/bin/chromedriver", Path.Combine(ProgramDir, "chromedriver"));
            Directory.CreateDirectory(Path.Combine(ProgramDir, "Extension"));
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extension")))
                File.Copy(file, Path.Combine(ProgramDir, "Extension", Path.GetFileName(file)), true);
            return ProgramDir;
        }

        static void Load(MainForm form, bool lastEnabled)
        {
            string script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction("Playback Page", true);
            writer.WriteActivity(true, "open", Site.Url, "", "");
            writer.WriteActivity(true, "asserttitle", "Playback Page", "", "");
            writer.WriteTransaction("Later", lastEnabled);
            writer.WriteActivity(true, "echo", "later", "", "");
            writer.WriteActivityMaxWaitTime("5");
            writer.WriteActivityWaitTime("0");
            writer.WriteBrowserDefaultUserProfile("False");
            writer.WriteIgnoreCertErrors("False");
            writer.SaveXMLFile(script);
            form.Invoke(new Action(() =>
            {
                form.ResetState();
                form.PlayButton.Enabled = form.RecordButton.Enabled = true;
                var reader = new DataReader();
                reader.LoadXmlFile(script);
                form.LoadTransactions(reader);
                form.PlaybackCount = 2;
                form.PlaybackInterval = 2;
                form.UseBrowserUserProfile = form.IgnoreCertErrors = false;
            }));
            File.Delete(script);
        }

        internal static string WaitForStatus(MainForm form, params string[] ends)
        {
            string status = "";
            for (int i = 0; i < 240 && !ends.Any(status.StartsWith); i++)
            {
                Thread.Sleep(250);
                status = (string)form.Invoke(new Func<string>(() => form.statusLabel.Text));
            }
            return status;
        }

        [Fact]
        public void Play_FailsWhenALaterRunGetsNoDriver()
        {
            MainForm form = Tests.Recorder.RecorderWindow.Show();
            string driverFile = Path.Combine(ProgramDir, "chromedriver"), kept = driverFile + ".kept";
            try
            {
                Load(form, true);
                // Once the first run's browser is open, the driver is taken away from the program's folder.
                var takeDriver = new Thread(() =>
                {
                    for (int i = 0; i < 240 && BrowserController.driver == null; i++)
                        Thread.Sleep(250);
                    File.Move(driverFile, kept);
                });
                takeDriver.Start();
                form.Invoke(new Action(() => form.PlayButton.PerformClick()));
                takeDriver.Join();
                Assert.Equal("Playback failed", WaitForStatus(form, "Playback "));
            }
            finally
            {
                if (File.Exists(kept))
                    File.Move(kept, driverFile);
                new BrowserController("chrome", ProgramDir, 0).ExitDriverInstance();
            }
        }

        [Fact]
        public void Play_ChangesTheStatusIconOnTheWindowsThread()
        {
            MainForm form = Tests.Recorder.RecorderWindow.Show();
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Load(form, true);
                form.Invoke(new Action(() => form.PlayButton.PerformClick()));
                Assert.StartsWith("Playback completed in ", WaitForStatus(form, "Playback "));
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                new BrowserController("chrome", ProgramDir, 0).ExitDriverInstance();
            }
        }

        [Fact]
        public void ContinueRecording_ReplaysTheEnabledTransactionsThoughTheLastIsDisabled_ThenRecords()
        {
            using (var w = new Tests.Recorder.RecorderWindow())
            {
                try
                {
                    Load(w.Form, false);
                    w.Post(() => w.Form.RecordButton.PerformClick());
                    w.Dialog(true);
                    // The replay's first control change, the status icon, is checked for the window's thread.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    Assert.Contains("Do you want to continue recording?", w.Answer(DialogResult.Yes));
                    Assert.Equal("Playing...", WaitForStatus(w.Form, "Playing"));
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Assert.Contains("Start your recording now!", w.Answer());
                    Assert.Equal("Recording...", WaitForStatus(w.Form, "Recording"));

                    w.Post(() => w.Form.StopButton.PerformClick());
                    Assert.Equal("Recording stopped", WaitForStatus(w.Form, "Recording stopped", "Could not"));
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                    new BrowserController("chrome", ProgramDir, 0).ExitDriverInstance();
                    ListenerProbe.CloseHttpInstance();
                    EventProcessor.StopEventProcessor();
                }
            }
        }
    }

    /// <summary>The start of a recording: the driver, the browser with the extension, the page; Exit leaves no driver behind.</summary>
    [Collection("Playback")]
    public class RecordingStartTests
    {
        [Fact]
        public void StartDriverLaunchAndOpen_ThenExitStopsTheDriver()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var b = new BrowserController("chrome", "/usr/bin", port);
            Assert.True(b.StartDriver());
            Assert.True(b.LaunchBrowser(false, false, AppDomain.CurrentDomain.BaseDirectory + "\\Extension\\"));
            Assert.True(b.OpenUrl(Site.Url, 10));
            Assert.Equal("Playback Page", b.GetPageTitle());
            b.ExitDriverInstance();
            Assert.True(b.WaitUntilCompleted());
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
        }
    }

    /// <summary>A headless browser that the commands drive in place of the one LaunchBrowser opens.</summary>
    public sealed class HeadlessBrowser : IDisposable
    {
        readonly ChromeDriverService service = ChromeDriverService.CreateDefaultService("/usr/bin");
        internal readonly IWebDriver Driver;

        public HeadlessBrowser()
        {
            var options = new ChromeOptions();
            options.AddArguments("--headless=new", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--no-first-run", "--disable-sync");
            Driver = new ChromeDriver(service, options);
        }

        public void Dispose()
        {
            if (BrowserController.driver == Driver)
                BrowserController.driver = null;
            Driver.Quit();
            service.Dispose();
        }
    }

    /// <summary>The rules of the commands that playback runs, each test on a freshly loaded page.</summary>
    [Collection("Playback")]
    public class CommandRuleTests : IClassFixture<HeadlessBrowser>
    {
        const string Name = "//*[@id='name']", Out = "//*[@id='out']", Late = "//*[@id='late']", Off = "//*[@id='off']", Missing = "//*[@id='missing']";
        readonly BrowserController b = new BrowserController("chrome", "/usr/bin", 0);

        public CommandRuleTests(HeadlessBrowser browser)
        {
            BrowserController.driver = browser.Driver;
            Assert.True(b.Open(Site.Url, 10));
        }

        void SayHello()
        {
            Assert.True(b.Type(Name, "xpath", "Ann", 5));
            Assert.True(b.Select("//*[@id='color']", "xpath", "Green", 5));
            Assert.True(b.Click("//*[@id='go']", "xpath", 5));
        }

        [Fact]
        public void Assertions_PassOnWhatThePageShowsAndFailOtherwise()
        {
            SayHello();
            Assert.True(b.AssertTitle("Playback Page", 2));
            Assert.False(b.AssertTitle("Other", 1));
            Assert.True(b.AssertTitleNotPresent("Other", 1));
            Assert.False(b.AssertTitleNotPresent("Playback Page", 1));
            Assert.True(b.AssertText(Out, "xpath", "Hello Ann", 2));
            Assert.False(b.AssertText(Out, "xpath", "Bob", 1));
            Assert.False(b.AssertText(Missing, "xpath", "Ann", 1));
            Assert.True(b.AssertTextNotPresent(Out, "xpath", "Bob", 1));
            Assert.True(b.AssertTextNotPresent(Missing, "xpath", "Ann", 1));
            Assert.False(b.AssertTextNotPresent(Out, "xpath", "Ann", 1));
            Assert.True(b.AssertUrlTextAvailable("127.0.0.1", 1));
            Assert.False(b.AssertUrlTextAvailable("elsewhere", 1));
            Assert.False(b.AssertUrlTextNotAvailable("127.0.0.1", 1));
        }

        [Fact]
        public void Waits_EndOnTheStateOrAfterTheSecondsInValue()
        {
            Assert.False(b.Click(Late, "xpath", 0));
            Assert.True(b.WaitForElementVisible(Late, "xpath", "10", 1));
            Assert.False(b.WaitForElementInvisible(Late, "xpath", "1", 30));
            Assert.True(b.WaitForElementPresent(Off, "xpath", "1", 30));
            Assert.True(b.WaitForElementDisable(Off, "xpath", "1", 30));
            Assert.False(b.WaitForElementEnable(Off, "xpath", "1", 30));
            Assert.True(b.WaitForElementNotPresent(Missing, "xpath", "1", 30));
            var watch = Stopwatch.StartNew();
            Assert.False(b.WaitForElementPresent(Missing, "xpath", "1", 30));
            Assert.False(b.Click(Missing, "xpath", 1));
            Assert.InRange(watch.Elapsed.TotalSeconds, 1.5, 10);
        }

        [Fact]
        public void Variables_StoreTextValueAndTotpForTheAssertions()
        {
            SayHello();
            Assert.False(b.Select("//*[@id='color']", "xpath", "Blue", 1));
            Assert.True(b.StoreText(Out, "xpath", "VAR_1", 2));
            Assert.True(b.StoreValue(Name, "xpath", "VAR_2", 2));
            Assert.False(b.StoreText(Missing, "xpath", "VAR_3", 1));
            Assert.True(b.AssertVariableValueExist("@{VAR_1}", "Hello Ann in Green"));
            Assert.True(b.AssertVariableValueExist("@{VAR_2}", "Ann"));
            Assert.False(b.AssertVariableValueExist("@{VAR_2}", "Bob"));
            Assert.False(b.AssertVariableValueExist("@{VAR_3}", ""));
            Assert.True(b.AssertVariableValueNotExist("@{VAR_2}", "Bob"));
            Assert.False(b.AssertVariableValueNotExist("@{VAR_1}", "Ann"));
            Assert.True(b.AssertVariableValueNotExist("@{VAR_3}", "Ann"));

            const string secret = "JBSWY3DPEHPK3PXP";
            string before = new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp();
            Assert.True(b.StoreTotpMfaToken(secret, "CODE", 5));
            string after = new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp();
            Assert.True(b.AssertVariableValueExist("@{CODE}", before) || b.AssertVariableValueExist("@{CODE}", after));
            Assert.False(b.StoreTotpMfaToken("not a secret!", "CODE_2", 5));
        }

        [Fact]
        public void Frames_SelectByNameIndexOrXPathAndExitToThePage()
        {
            const string inside = "//*[@id='p']";
            Assert.False(b.AssertText(inside, "xpath", "Inside the frame", 1));
            foreach (string frame in new[] { "inner", "0", "//iframe" })
            {
                Assert.True(b.SelectFrame(frame, "", 5));
                Assert.True(b.AssertText(inside, "xpath", "Inside the frame", 2));
                Assert.True(b.ExitFrame("", "", 5));
                Assert.False(b.AssertText(inside, "xpath", "Inside the frame", 0));
            }
            Assert.False(b.SelectFrame("nosuch", "", 1));
            Assert.True(b.AssertText(Out, "xpath", "", 1));
        }

        [Fact]
        public void FilesAndProcesses_CreateOnlyOnceDeleteAndStop()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), file = Path.Combine(dir, "a.txt");
            Directory.CreateDirectory(dir);
            Assert.True(b.CreateFile(file, "one"));
            Assert.False(b.CreateFile(file, "two"));
            Assert.Equal("one", File.ReadAllText(file));
            Assert.True(b.CreateOrOverwriteFile(file, "two"));
            Assert.Equal("two", File.ReadAllText(file));
            Assert.True(b.DeleteFile(file, 1));
            Assert.True(b.AssertFileNotAvailable(file, 1));
            Assert.False(b.AssertFileAvailable(file, 1));
            Assert.False(b.DeleteFile(file, 1));

            // A process of a name only this test uses.
            string name = "pb" + Path.GetRandomFileName().Substring(0, 8), exe = Path.Combine(dir, name);
            File.Copy("/bin/sleep", exe);
            Process.Start("chmod", "+x " + exe).WaitForExit();
            Process.Start(exe, "60");
            Assert.True(b.AssertProcessRunningByName(name + ".exe", 5));
            Assert.True(b.StopProcessByName(name, 5));
            Assert.True(b.AssertProcessNotRunningByName(name, 1));
            Assert.False(b.StopProcessByName(name, 1));
            Directory.Delete(dir, true);
        }
    }
}
