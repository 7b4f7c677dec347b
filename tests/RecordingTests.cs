using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Recorder;
using Xunit;
using zenroTia.Common.Config;
using zenroTia.Data.Interface;

namespace Tests.Recording
{
    /// <summary>Runs alone, after the other collections, in the Recorder's window that they opened, or opens it as Startup does.</summary>
    [CollectionDefinition("Recording", DisableParallelization = true)]
    public class RecordingCollection { }

    /// <summary>Recording into the Recorder's window: events through EventQueue and EventProcessor into its tree.</summary>
    [Collection("Recording")]
    public class RecordingTests
    {
        static readonly MainForm Form = Tests.Recorder.RecorderWindow.Show();

        static EventData Event(string title, string command, string name = "", string frame = "", string value = "", bool encrypted = false)
        {
            var e = new EventData { TransactionName = title, Command = command, Value = value, IsEncrypted = encrypted };
            e.Context.Name = name;
            e.Context.Target = frame;
            e.Context.Parameter = title;
            return e;
        }

        /// <summary>Each transaction as "name: command target value; ...", once the queue is drained.</summary>
        static string[] Tree(Func<bool> done)
        {
            for (int i = 0; i < 120 && !done(); i++) Thread.Sleep(250);
            Thread.Sleep(800);
            return (string[])Form.Invoke(new Func<string[]>(() => Form.transactionTree.Nodes.Count == 0 ? new string[0] :
                Form.transactionTree.Nodes[0].Nodes.Cast<TreeNode>().Select(t => ((Transaction)t.Tag).Name + ": " + string.Join("; ",
                    t.Nodes.Cast<TreeNode>().Select(n => (Activity)n.Tag).Select(a => (a.Command + " " + a.Target + " " + a.Value).Trim()))).ToArray()));
        }

        static string[] Record(bool fresh, params EventData[] events)
        {
            if (fresh) Form.Invoke(new Action(() => Form.transactionTree.Nodes.Clear()));
            EventProcessor.WindowName = "http://127.0.0.1/a";
            Assert.True(EventProcessor.StartEventProcessor());
            try
            {
                foreach (var e in events) EventQueue.AddEventData(e);
                return Tree(() => EventQueue.PendingCount == 0);
            }
            finally { EventProcessor.StopEventProcessor(); Thread.Sleep(300); }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The record job: a page's field changes go through the extension and the listener into the tree.</summary>
        [Fact]
        public void RecordsPageEventsFromTheExtensionIntoTheTree()
        {
            const string page = "<html><head><title>Record Page</title></head><body><input id='q' value='hello'><input type='password' name='pwd' value='s3cr&amp;t=+%'>" +
                "<script>setTimeout(function () { document.querySelectorAll('input').forEach(function (i) { i.dispatchEvent(new Event('change')); }); }, 2000);</script></body></html>";
            var site = new HttpListener();
            string url = "http://127.0.0.1:" + FreePort() + "/";
            site.Prefixes.Add(url);
            site.Start();
            new Thread(() => { try { while (true) { var c = site.GetContext(); var b = Encoding.UTF8.GetBytes(page); c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close(); } } catch { } }) { IsBackground = true }.Start();

            // The extension beside the exe, as the build ships it (the test host runs a shadow copy of the exe).
            string extension = Path.Combine(Path.GetDirectoryName(typeof(ListenerProbe).Assembly.Location), "Extension");
            Directory.CreateDirectory(extension);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extension")))
                File.Copy(file, Path.Combine(extension, Path.GetFileName(file)), true);
            Assert.True(ListenerProbe.StartListener(FreePort()));
            Form.Invoke(new Action(() => Form.transactionTree.Nodes.Clear()));
            EventProcessor.WindowName = url;
            Assert.True(EventProcessor.StartEventProcessor());
            var browser = Process.Start(new ProcessStartInfo("chromium", "--headless=new --no-sandbox --no-first-run --user-data-dir=" +
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + " --load-extension=" + extension + " " + url) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            try
            {
                var tree = Tree(() => EventQueue.PendingCount == 0 && Form.transactionTree.Nodes.Count > 0 && Form.transactionTree.Nodes[0].FirstNode?.Nodes.Count >= 4);
                var steps = tree[0].Split(new[] { "; " }, StringSplitOptions.None);
                Assert.Equal(new[] { "Record Page: open " + url, "asserttitle Record Page", "type //*[@id=\"q\"] hello" }, steps.Take(3));
                Assert.StartsWith("typewithencrypt //input[@name=\"pwd\"] ", steps[3]);
                Assert.Equal("s3cr&t=+%", Crypt.Decrypt(steps[3].Split(' ').Last()));
            }
            finally
            {
                browser.Kill();
                EventProcessor.StopEventProcessor();
                ListenerProbe.CloseHttpInstance();
                site.Close();
            }
        }

        [Fact]
        public void ANewTitleStartsATransactionButAWindowSwitchStaysInTheLastOne()
        {
            var tree = Record(true, Event("Page A", "click", "//a"), Event("Page B", "selectwindow"), Event("Page B", "click", "//b"));
            Assert.Equal(new[] { "Page A: open http://127.0.0.1/a; asserttitle Page A; click //a; selectwindow Page B", "Page B: asserttitle Page B; click //b" }, tree);
        }

        [Fact]
        public void FrameChangesAreBalancedAndContinuingResumesInTheFrame()
        {
            Record(true, Event("P", "type", "//x", "f1", "v"));
            var tree = Record(false, Event("P", "click", "//y", "f1"), Event("P", "click", "//z", "f2"), Event("P", "clickat", "//span"));
            Assert.Equal(new[] { "P: open http://127.0.0.1/a; asserttitle P; selectframe f1; type //x v; click //y; exitframe; selectframe f2; click //z; exitframe; clickat //span" }, tree);
        }

        [Fact]
        public void APasswordBecomesTypeWithEncryptAndPlainTypingStaysType()
        {
            var tree = Record(true, Event("P", "type", "//p", "", Crypt.EncryptOld("pa ss"), true), Event("P", "type", "//u", "", "bob"));
            var step = tree[0].Split(';')[2].Trim().Split(' ');
            Assert.Equal(new[] { "typewithencrypt", "//p" }, step.Take(2));
            Assert.Equal("pa ss", Crypt.Decrypt(step[2]));
            Assert.EndsWith("; type //u bob", tree[0]);
        }
    }
}
