using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Tests.Recorder;
using Xunit;
using zenroTia.Data.Interface;

namespace Tests.ManagerExchange
{
    /// <summary>The manager stand-in (stubs/ManagerStub) run as its user starts it, on a free port.</summary>
    public sealed class ManagerStandIn : IDisposable
    {
        public readonly string Url, Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Process process;

        public ManagerStandIn()
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port;
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ManagerStub.exe") + "\" " + port + " \"" + Folder + "\" alice:s3cret bob:pw")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            process = Process.Start(info);
            if (process.StandardOutput.ReadLine() == null) throw new Exception("stand-in: " + process.StandardError.ReadToEnd());
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => process.Kill();
    }

    public class ManagerExchangeTests : IClassFixture<ManagerStandIn>
    {
        readonly ManagerStandIn manager;
        public ManagerExchangeTests(ManagerStandIn manager) => this.manager = manager;

        internal static string Script(string transaction)
        {
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction(transaction, true);
            writer.WriteActivity(true, "open", "http://127.0.0.1/?a=1&b=2 +", "", "");
            writer.WriteActivityMaxWaitTime("20");
            return writer.GetXMLString(Encoding.UTF8);
        }

        static string Export(XmlDataSource source, string name, string script, bool overwrite) =>
            source.ExportScriptFile(name, script, false, false, "", 80, "", "", overwrite);

        [Fact]
        public void ExportedScriptIsListedAndImportsBackAsTheSameScript()
        {
            var source = new XmlDataSource(manager.Url, "alice", "s3cret");
            Assert.Equal("", Export(source, "login flow", Script("Login"), false));
            Assert.True(File.Exists(Path.Combine(manager.Folder, "alice", "login flow.xml")));

            var list = new ManagerDataReader();
            Assert.True(list.LoadXmlFile(source.GetScriptFiles(false, "", 80, false, "", "", out string error)));
            Assert.Equal("", error);
            Assert.Contains("login flow", list.GetScriptFileNames("alice"));
            Assert.Empty(list.GetScriptFileNames("bob"));

            var reader = new DataReader();
            Assert.True(reader.LoadXmlFile(source.ImportScriptFile("login flow", false, "", 80, false, "", "", out error)));
            Assert.Equal("", error);
            var transaction = reader.GetAllTransactions()[0];
            Assert.Equal("Login", transaction.Name);
            Assert.Equal("http://127.0.0.1/?a=1&b=2 +", transaction.Activities[0].Target);
            Assert.Equal(20, reader.GetActivityMaxWaitTime());
        }

        [Fact]
        public void SameNameAsksForOverwriteAndOverwriteReplacesTheScript()
        {
            var source = new XmlDataSource(manager.Url, "bob", "pw");
            Assert.Equal("", Export(source, "twice", Script("First"), false));
            Assert.Contains("file already exist", Export(source, "twice", Script("Second"), false).ToLower());
            Assert.Equal("", Export(source, "twice", Script("Second"), true));
            Assert.Contains("\"Second\"", File.ReadAllText(Path.Combine(manager.Folder, "bob", "twice.xml")));
        }

        [Fact]
        public void FailedAnswerIsShownAsItsMessage()
        {
            var source = new XmlDataSource(manager.Url, "alice", "wrong");
            Assert.Equal("Invalid user name or password.", Export(source, "x", Script("T"), false));
            source.GetScriptFiles(false, "", 80, false, "", "", out string error);
            Assert.Equal("Invalid user name or password.", error);
            new XmlDataSource(manager.Url, "alice", "s3cret").ImportScriptFile("missing", false, "", 80, false, "", "", out error);
            Assert.Equal("The script file does not exist.", error);
        }

        [Fact]
        public void ExchangeLeavesSsl3Off()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            new XmlDataSource(manager.Url, "alice", "s3cret").GetScriptFiles(false, "", 80, false, "", "", out string error);
            Assert.Equal("", error);
            Assert.False(ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Ssl3));
        }

        [Fact]
        public void ReplyThatIsNotXmlIsAnErrorWithItsTagsStripped()
        {
            string url = "http://127.0.0.1:" + ManagerStandIn.FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                var context = listener.GetContext();
                context.Response.ContentType = "text/html";
                byte[] page = Encoding.UTF8.GetBytes("<html><body><h1>Proxy login required</h1></body></html>");
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            });
            Assert.Equal("Proxy login required", Export(new XmlDataSource(url.TrimEnd('/'), "alice", "s3cret"), "x", Script("T"), false));
            listener.Stop();
        }
    }

    /// <summary>The export and import forms' own rules against the stand-in, in the shared Recorder window.</summary>
    [Collection("Recorder window")]
    public class ManagerFormTests : IClassFixture<ManagerStandIn>
    {
        readonly RecorderWindow w;
        readonly ManagerStandIn manager;

        public ManagerFormTests(RecorderWindow w, ManagerStandIn manager)
        {
            this.w = w;
            this.manager = manager;
        }

        static BackgroundWorker Worker(Form form) => (BackgroundWorker)form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .First(f => f.FieldType == typeof(BackgroundWorker)).GetValue(form);

        static void Settle(Form form)
        {
            while (Worker(form).IsBusy)
                Thread.Sleep(100);
        }

        /// <summary>Opens the form from the File menu, lets it fill itself in, then types the manager and the login.</summary>
        Form Open(string menu, string user, string password)
        {
            w.Click(w.Menu(menu));
            Form form = w.Dialog();
            for (int i = 0; i < 20 && !Worker(form).IsBusy; i++)
                Thread.Sleep(100);
            Settle(form);
            w.On(() =>
            {
                w.Find<TextBox>(form, "txtIP").Text = "127.0.0.1";
                w.Find<RadioButton>(form, "rdoHttp").Checked = true;
                w.Find<TextBox>(form, "txtPort").Text = manager.Url.Split(':').Last();
                w.Find<TextBox>(form, "txtUser").Text = user;
                w.Find<TextBox>(form, "txtPwd").Text = password;
            });
            return form;
        }

        void Cancel(Form form)
        {
            Settle(form);
            w.On(() => w.Find<Button>(form, "btnCancel").PerformClick());
            w.WaitClosed(form);
        }

        [Fact]
        public void ExportFormUploadsTheTreeAndYesOverwrites()
        {
            w.Load();
            for (int run = 0; run < 2; run++)
            {
                Form export = Open("mitExport", "alice", "s3cret");
                w.On(() => { w.Find<TextBox>(export, "txtScriptName").Text = "shop"; w.Find<Button>(export, "btnExport").PerformClick(); });
                if (run == 1)
                    Assert.Contains("already exists", w.Answer(DialogResult.Yes));
                Assert.Contains("Script exported successfully.", w.Answer());
                w.WaitClosed(export);
            }
            Assert.Equal("File exported", w.On(() => w.Form.statusLabel.Text));
            Assert.Contains("Home page", File.ReadAllText(Path.Combine(manager.Folder, "alice", "shop.xml")));
        }

        [Fact]
        public void ImportFormListsTheScriptsAndLoadsTheChosenOne()
        {
            new XmlDataSource(manager.Url, "bob", "pw").ExportScriptFile("cart", File.ReadAllText(w.Script), false, false, "", 80, "", "", false);
            w.On(() => w.Form.ResetState());
            Form import = Open("mitImport", "bob", "pw");
            w.On(() => w.Find<Button>(import, "btnImport").PerformClick());
            Assert.Contains("Connection succeeded.", w.Answer());
            Settle(import);
            w.On(() => { w.Find<ComboBox>(import, "cmbScriptName").SelectedItem = "cart"; w.Find<Button>(import, "btnImport").PerformClick(); });
            w.WaitClosed(import);
            Assert.Equal("File imported", w.On(() => w.Form.statusLabel.Text));
            Assert.Equal(new[] { "Transaction 1: Home page", "Transaction 2: Login" }, w.Texts());
        }

        [Fact]
        public void ExportFormAsksBeforeOverwritingAndNoKeepsTheStoredScript()
        {
            string stored = Path.Combine(manager.Folder, "alice", "taken.xml");
            new XmlDataSource(manager.Url, "alice", "s3cret").ExportScriptFile("taken", ManagerExchangeTests.Script("Kept"), false, false, "", 80, "", "", false);
            w.Load();
            Form export = Open("mitExport", "alice", "s3cret");
            w.On(() => { w.Find<TextBox>(export, "txtScriptName").Text = "taken"; w.Find<Button>(export, "btnExport").PerformClick(); });
            Assert.Contains("'taken' script file is already exists", w.Answer(DialogResult.No));
            Cancel(export);
            Assert.Contains("\"Kept\"", File.ReadAllText(stored));
        }

        [Fact]
        public void ImportFormShowsAFailedAnswerAsItsMessage()
        {
            Form import = Open("mitImport", "bob", "wrong");
            w.On(() => w.Find<Button>(import, "btnImport").PerformClick());
            Assert.Contains("Invalid user name or password.", w.Answer());
            Cancel(import);
        }

        [Fact]
        public void SavedSettingsFillTheFormsOnTheWindowsThread()
        {
            int ui = w.On(() => Thread.CurrentThread.ManagedThreadId);
            var forms = new (string, Func<Form>)[]
            {
                (@"SOFTWARE\eG Enterprise\Web App Simulation\Export", () => new zenroTia.Recorder.ScriptExportForm()),
                (@"SOFTWARE\zenroTia Enterprise\Web App Simulation\Import", () => new zenroTia.Recorder.ScriptImportForm()),
            };
            foreach (var (key, create) in forms)
            {
                using (var saved = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
                    saved.SetValue("ManagerIp", "10.0.0.7");
                Form form = null;
                try
                {
                    var threads = new System.Collections.Generic.List<int>();
                    form = w.On(() =>
                    {
                        Form f = create();
                        w.Find<TextBox>(f, "txtIP").TextChanged += (s, e) => threads.Add(Thread.CurrentThread.ManagedThreadId);
                        f.Show();
                        return f;
                    });
                    for (int i = 0; i < 50 && w.On(() => w.Find<TextBox>(form, "txtIP").Text) != "10.0.0.7"; i++)
                        Thread.Sleep(100);
                    Settle(form);
                    Assert.Equal("10.0.0.7", w.On(() => w.Find<TextBox>(form, "txtIP").Text));
                    Assert.Equal(new[] { ui }, threads.Distinct());
                }
                finally
                {
                    if (form != null)
                        w.On(() => form.Close());
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
                }
            }
        }

        [Fact]
        public void ConnectAndExportCheckTheFieldsOnTheWindowsThread()
        {
            int ui = w.On(() => Thread.CurrentThread.ManagedThreadId);
            w.Load();
            foreach (string menu in new[] { "mitImport", "mitExport" })
            {
                Form form = Open(menu, "a;b", "pw");
                var threads = new System.Collections.Generic.List<int>();
                w.On(() =>
                {
                    if (menu == "mitExport")
                        w.Find<TextBox>(form, "txtScriptName").Text = "shop";
                    form.ActiveControl = w.Find<TextBox>(form, "txtIP");
                    w.Find<TextBox>(form, "txtUser").Enter += (s, e) => threads.Add(Thread.CurrentThread.ManagedThreadId);
                    w.Find<Button>(form, menu == "mitImport" ? "btnImport" : "btnExport").PerformClick();
                });
                Assert.Contains("Invalid characters in user name.", w.Answer());
                Settle(form);
                Assert.Equal(new[] { ui }, threads);
                Cancel(form);
            }
        }
    }
}
