using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Recorder;
using Xunit;
using zenroTia.Data.Interface;

namespace Tests.Recorder
{
    /// <summary>
    /// The recorder's window, run as Startup runs it: MainForm.Instance in Application.Run on its own
    /// thread. A test clicks menu items there and answers the dialogs they open, as a user does.
    /// </summary>
    public sealed class RecorderWindow : IDisposable
    {
        internal readonly MainForm Form;
        internal readonly string Dir = Path.GetTempPath(), Name = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        internal readonly string Script;

        internal static readonly string Config = Path.Combine(Application.StartupPath, "WebAppSimulationRecorder.exe.config");

        public RecorderWindow()
        {
            // Mono's file dialog opens in the folder it last used, else on the desktop, which a fresh machine lacks.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            Script = Path.Combine(Dir, "Shop_" + Name + ".xml");
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction("Home page", true);
            writer.WriteActivity(true, "open", "http://localhost:8000/", "", "");
            writer.WriteActivity(true, "asserttitle", "Shop", "", "");
            writer.WriteActivity(true, "click", "//a[@id='login']", "xpath", "");
            writer.WriteTransaction("Login", true);
            writer.WriteActivity(true, "type", "//input[@name='user']", "xpath", "alice");
            writer.WriteActivity(true, "click", "//button", "xpath", "");
            writer.WriteActivityMaxWaitTime("20");
            writer.WriteActivityWaitTime("2");
            writer.WriteBrowserDefaultUserProfile("False");
            writer.WriteIgnoreCertErrors("False");
            writer.SaveXMLFile(Script);

            Form = Show();
        }

        /// <summary>One window per process, as MainForm.Instance is one: a window that other tests opened is reused.</summary>
        internal static MainForm Show()
        {
            // The program reads its config beside the running executable, which here is the test host.
            if (!File.Exists(Config))
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "WebAppSimulationRecorder.exe.config"), Config);
            MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            if (form != null)
                return form;
            var shown = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                form = MainForm.Instance;
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(60000), "the window did not open");
            return form;
        }

        internal T On<T>(Func<T> f) => (T)Form.Invoke(f);

        internal void On(Action a) => Form.Invoke(a);

        internal T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        /// <summary>Runs without waiting, so that the dialogs it opens can be answered.</summary>
        internal void Post(Action a) => Form.BeginInvoke(a);

        /// <summary>Points at the item's menu, which sets what it offers, and clicks the item.</summary>
        internal void Click(ToolStripItem item) => Post(() =>
        {
            if (item.OwnerItem != null)
                typeof(ToolStripItem).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item.OwnerItem, new object[] { EventArgs.Empty });
            item.PerformClick();
        });

        internal ToolStripItem Menu(string name) => On(() =>
            Form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Concat(Form.transactionTree.ContextMenuStrip.Items.OfType<ToolStripMenuItem>())
                .SelectMany(m => new[] { m }.Concat(m.DropDownItems.OfType<ToolStripMenuItem>())
                    .Concat(m.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(s => s.DropDownItems.OfType<ToolStripMenuItem>())))
                .First(i => i.Name == name));

        /// <summary>Waits for a dialog over the window: a message box, or another form.</summary>
        internal Form Dialog(bool messageBox = false)
        {
            for (int i = 0; i < 200; i++)
            {
                Form dialog = On(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Form && f.Visible && (f.GetType().Name == "MessageBoxForm") == messageBox));
                if (dialog != null)
                    return dialog;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no dialog opened: " + On(() => string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Visible))));
        }

        /// <summary>Answers the next message box and returns its text.</summary>
        internal string Answer(DialogResult result = DialogResult.OK)
        {
            Form box = Dialog(true);
            string text = On(() => string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
            On(() => box.DialogResult = result);
            WaitClosed(box);
            return text;
        }

        internal void WaitClosed(Form dialog)
        {
            for (int i = 0; i < 100 && On(() => dialog.Visible); i++)
                Thread.Sleep(100);
        }

        /// <summary>Types a path into the open or save dialog and presses its button.</summary>
        internal void ChooseFile(string path)
        {
            Form dialog = Dialog();
            var all = On(() => dialog.Controls.Cast<Control>().SelectMany(Descendants).ToList());
            On(() => all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
            Post(all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick);
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) =>
            new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Descendants));

        /// <summary>Loads the script into the tree as the import form does, leaving it unsaved.</summary>
        internal void Load()
        {
            On(() =>
            {
                Form.ResetState();
                var reader = new DataReader();
                reader.LoadXmlFile(Script);
                Form.LoadTransactions(reader);
            });
        }

        internal TreeNode Node(params int[] path) => On(() =>
        {
            TreeNode node = Form.transactionTree.Nodes[0];
            foreach (int i in path)
                node = node.Nodes[i];
            return node;
        });

        /// <summary>Right-clicks the node and chooses the context menu item.</summary>
        internal void Context(TreeNode node, string item)
        {
            On(() =>
            {
                TreeView tree = Form.transactionTree;
                node.EnsureVisible();
                Cursor.Position = tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 5, node.Bounds.Y + 5));
                tree.ContextMenuStrip.Show(tree, tree.PointToClient(Cursor.Position));
                tree.ContextMenuStrip.Close();
            });
            Click(Menu(item));
        }

        internal string[] Texts(params int[] path) => On(() => Node(path).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(Dir, "*_" + Name + ".xml"))
                File.Delete(file);
        }
    }

    [CollectionDefinition("Recorder window")]
    public class RecorderWindowCollection : ICollectionFixture<RecorderWindow> { }

    [Collection("Recorder window")]
    public class RecorderTests
    {
        readonly RecorderWindow w;

        public RecorderTests(RecorderWindow window) => w = window;

        [Fact]
        public void Start_OpensTheGettingStartedWindow()
        {
            Assert.Equal("Web App Simulation Recorder", w.On(() => w.Form.Text));
            Assert.Equal(new[] { "&File", "&Actions", "&Settings", "&Help" }, w.On(() => w.Form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            w.On(() => w.Form.ResetState());
            Assert.Equal("Getting started", w.On(() => w.Form.statusLabel.Text));
            Assert.False(w.On(() => w.Form.PlayButton.Enabled));
        }

        [Fact]
        public void FileJobs_OpenSaveAsSaveAndNew()
        {
            w.Load();
            w.Click(w.Menu("mitOpen"));
            Assert.Contains("abort the current recording", w.Answer(DialogResult.Yes));
            w.ChooseFile(w.Script);
            for (int i = 0; i < 50 && w.On(() => w.Form.statusLabel.Text) != "File opened"; i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "Transaction 1: Home page", "Transaction 2: Login" }, w.Texts());

            w.Click(w.Menu("mitSaveAs"));
            w.ChooseFile(Path.Combine(w.Dir, "bad name_" + w.Name + ".xml"));
            Assert.Contains("Invalid characters in script file name", w.Answer());
            Assert.Equal("Unable to save file", w.On(() => w.Form.statusLabel.Text));

            string saved = Path.Combine(w.Dir, "Copy_" + w.Name + ".xml");
            w.Click(w.Menu("mitSaveAs"));
            w.ChooseFile(saved);
            Assert.Contains("File saved successfully in " + saved, w.Answer());
            var reader = new DataReader();
            Assert.True(reader.LoadXmlFile(saved));
            Assert.Equal(new[] { 3, 2 }, reader.GetAllTransactions().Select(t => t.Activities.Count).ToArray());
            Assert.Equal(20, reader.GetActivityMaxWaitTime());

            w.Click(w.Menu("mitSave"));
            Assert.Contains("File saved successfully", w.Answer());

            w.Click(w.Menu("mitNewRecording"));
            Assert.Contains("abort the current recording", w.Answer(DialogResult.Yes));
            Assert.Equal(0, w.On(() => w.Form.transactionTree.Nodes.Count));
        }

        [Fact]
        public void TreeEditing_InsertTransactionAddEditAndDeleteActivities()
        {
            w.Load();
            w.Context(w.Node(0, 2), "ctxInsertTransAbv");
            Form input = w.Dialog();
            w.Post(() => { w.Find<TextBox>(input, "txtInput").Text = "Login page"; ((Button)input.AcceptButton).PerformClick(); });
            Assert.Contains("Transaction added successfully", w.Answer());
            Assert.Equal(new[] { "Transaction 1: Home page", "Transaction 2: Login page", "Transaction 3: Login" }, w.Texts());
            Assert.Single(w.Texts(1));

            w.Context(w.Node(1, 0), "ctxInsertActBlw");
            Form add = w.Dialog();
            w.Post(() => { w.Find<ComboBox>(add, "cmbActivity").SelectedItem = "Click"; w.Find<Button>(add, "btnAdd").PerformClick(); });
            Assert.Contains("The Target cannot be empty!", w.Answer());
            w.Post(() => { w.Find<TextBox>(add, "txtTarget").Text = "//a[@id='cart']"; w.Find<Button>(add, "btnAdd").PerformClick(); });
            Assert.Contains("Activity added successfully", w.Answer());
            Assert.Equal("Click on //a[@id='cart']", w.Texts(1)[1]);

            w.Context(w.Node(1, 1), "ctxEditActivity");
            Form edit = w.Dialog();
            w.Post(() => { w.Find<TextBox>(edit, "txtTarget").Text = "//a[@id='basket']"; w.Find<Button>(edit, "btnEdit").PerformClick(); });
            Assert.Contains("Activity updated successfully", w.Answer());
            Assert.Equal("Click on //a[@id='basket']", w.Texts(1)[1]);

            w.Context(w.Node(1, 0), "ctxDelActivity");
            w.Context(w.Node(1), "ctxDelTransOnly");
            Assert.Equal(new[] { "Transaction 1: Home page", "Transaction 2: Login" }, w.Texts());
            Assert.Equal("Click on //a[@id='basket']", w.Texts(0)[2]);
        }

        [Fact]
        public void TreeEditing_GuardsKeepTheFirstTransactionsOpenAndAssertTitle()
        {
            w.Load();
            w.Context(w.Node(0), "ctxEnable");
            Assert.Contains("Enable operation is not allowed.", w.Answer());
            w.Context(w.Node(0, 0), "ctxCut");
            Assert.Contains("Cut operation is not allowed.", w.Answer());
            w.Context(w.Node(0, 2), "ctxDisable");
            Assert.False(w.On(() => ((Activity)w.Node(0, 2).Tag).IsEnabled));
            w.Context(w.Node(0, 1), "ctxDelActivity");
            Assert.Equal(3, w.Texts(0).Length);
            Assert.False(w.On(() => w.Menu("ctxEditActivity").Enabled || w.Menu("ctxInsertActAbv").Enabled));
            Assert.True(w.On(() => w.Menu("ctxInsertActBlw").Enabled));
        }

        [Fact]
        public void TreeEditing_CutAndPasteATransactionWithItsActivities()
        {
            w.Load();
            string[] login = w.Texts(1);
            w.Context(w.Node(1), "ctxCut");
            Assert.Equal(new[] { "Transaction 1: Home page" }, w.Texts());
            w.Context(w.Node(0), "ctxPasteBlw");
            Assert.Equal(new[] { "Transaction 1: Home page", "Transaction 2: Login" }, w.Texts());
            Assert.Equal(login, w.Texts(1));

            w.Context(w.Node(0, 2), "ctxCut");
            Assert.Equal(2, w.Texts(0).Length);
            w.Context(w.Node(0), "ctxPasteBlw");
            Assert.Contains("Please select any activity to paste it below.", w.Answer());
            w.Context(w.Node(1, 0), "ctxPasteAbv");
            Assert.Equal("Click on //a[@id='login']", w.Texts(1)[0]);

            w.Context(w.Node(1), "ctxCopy");
            w.Context(w.Node(0), "ctxPasteAbv");
            Assert.Contains("Paste above operation is not allowed.", w.Answer());
        }

        [Fact]
        public void TreeEditing_CopyKeepsStoredSecretsEncryptedOnTheClipboardAndPastesThem()
        {
            w.Load();
            w.On(() =>
            {
                TransactionTreeBuilder.AddActivityNode(w.Node(), w.Node(1), "typewithencrypt", "//input[@name='pwd']", "pa55word");
                TransactionTreeBuilder.AddActivityNode(w.Node(), w.Node(1), "storetotpmfatoken", "JBSWY3DPEHPK3PXP", "CODE");
            });
            w.Context(w.Node(1), "ctxCopy");
            var copied = w.On(() => (zenroTia.Recorder.Event.ClipBoardTransaction)Clipboard.GetDataObject().GetData(ClipboardFormats.CopyTransactionFormat));
            Assert.DoesNotContain(copied.Activities, a => a.Value == "pa55word" || a.Target == "JBSWY3DPEHPK3PXP");

            w.Context(w.Node(1), "ctxPasteBlw");
            var pasted = w.On(() => w.Node(2).Nodes.Cast<TreeNode>().Select(n => (Activity)n.Tag).ToArray());
            Assert.Equal("pa55word", zenroTia.Common.Config.Crypt.Decrypt(pasted[2].Value));
            Assert.Equal("JBSWY3DPEHPK3PXP", zenroTia.Common.Config.Crypt.Decrypt(pasted[3].Target));
        }

        [Fact]
        public void OpenCopyAndSave_KeepTheTargetSelectorsOfTheScript()
        {
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction("Home page", true);
            writer.WriteActivity(true, "open", "http://localhost:8000/", "", "");
            writer.WriteActivity(true, "asserttitle", "Shop", "", "");
            writer.WriteActivity(true, "type", "#user", "css", "alice");
            writer.WriteActivity(true, "click", "go", "id", "");
            string script = Path.Combine(w.Dir, "Selectors_" + w.Name + ".xml");
            writer.SaveXMLFile(script);
            w.On(() =>
            {
                w.Form.ResetState();
                var reader = new DataReader();
                reader.LoadXmlFile(script);
                w.Form.LoadTransactions(reader);
            });
            w.Context(w.Node(0, 2), "ctxCopy");
            w.Context(w.Node(0, 3), "ctxPasteBlw");

            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(w.On(() => w.Form.GetTreeXmlString()));
            var read = new DataReader();
            Assert.True(read.LoadXmlFile(xml));
            Assert.Equal(new[] { "", "", "css", "id", "css" }, read.GetAllTransactions()[0].Activities.Select(a => a.TargetSelector).ToArray());
        }

        [Fact]
        public void SaveAndExit_AFailedSaveKeepsTheFileAndTheWindow()
        {
            w.Load();
            string saved = Path.Combine(w.Dir, "Kept_" + w.Name + ".xml");
            w.Click(w.Menu("mitSaveAs"));
            w.ChooseFile(saved);
            Assert.Contains("File saved successfully", w.Answer());
            string before = File.ReadAllText(saved);

            // A node that is no step, under the second transaction: the script cannot be written whole.
            w.On(() => { w.Node(1).Nodes.Add(new TreeNode("not a step")); w.Form.HasUnsavedChanges = true; });
            w.Click(w.Menu("mitSave"));
            string status = "";
            for (int i = 0; i < 50 && status != "Unable to save file" && status != "File saved"; i++)
            {
                Thread.Sleep(100);
                status = w.On(() => w.Form.statusLabel.Text);
            }
            if (status == "File saved")
                w.Answer();
            Assert.Equal("Unable to save file", status);
            Assert.Equal(before, File.ReadAllText(saved));

            w.Click(w.Menu("mitExit"));
            Assert.Contains("Do you want to save current changes before quitting?", w.Answer(DialogResult.Yes));
            Thread.Sleep(1000);
            Assert.True(w.On(() => w.Form.Visible));
            Assert.Equal(before, File.ReadAllText(saved));
        }

        [Fact]
        public void Settings_ChangesTheWindowsValuesAndTheLogLevelInTheConfig()
        {
            w.Click(w.Menu("mitRecorderSettings"));
            Form settings = w.Dialog();
            w.Post(() =>
            {
                w.Find<TextBox>(settings, "txtActMaxWaitTime").Text = "45";
                w.Find<TextBox>(settings, "txtActWaitTime").Text = "3";
                w.Find<TextBox>(settings, "txtPlaybackCount").Text = "0";
                w.Find<Button>(settings, "btnUpdate").PerformClick();
            });
            Assert.Contains("Minimum number of playback count is 1", w.Answer());
            w.Post(() =>
            {
                w.Find<TextBox>(settings, "txtPlaybackCount").Text = "2";
                w.Find<TextBox>(settings, "txtPlaybackInterval").Text = "5";
                w.Find<RadioButton>(settings, "rdoBrowserDefaultUserProfileYes").Checked = true;
                w.Find<RadioButton>(settings, "rdoIgnoreCertErrorsYes").Checked = true;
                w.Find<ComboBox>(settings, "cmbLog").SelectedItem = "DEBUG";
                w.Find<Button>(settings, "btnUpdate").PerformClick();
            });
            Assert.Contains("Settings are updated successfully!", w.Answer());
            Assert.Equal(new object[] { 45, 3, 2, 5, true, true },
                w.On(() => new object[] { w.Form.ActivityMaxWaitTime, w.Form.ActivityWaitTime, w.Form.PlaybackCount, w.Form.PlaybackInterval, w.Form.UseBrowserUserProfile, w.Form.IgnoreCertErrors }));
            Assert.Contains("<level value=\"DEBUG\" />", File.ReadAllText(RecorderWindow.Config));

            w.Click(w.Menu("mitRecorderSettings"));
            settings = w.Dialog();
            w.Post(() => { w.Find<Button>(settings, "btnReset").PerformClick(); w.Find<Button>(settings, "btnUpdate").PerformClick(); });
            Assert.Contains("Settings are updated successfully!", w.Answer());
            Assert.Equal(new object[] { 30, 1, 1, 10, false, false },
                w.On(() => new object[] { w.Form.ActivityMaxWaitTime, w.Form.ActivityWaitTime, w.Form.PlaybackCount, w.Form.PlaybackInterval, w.Form.UseBrowserUserProfile, w.Form.IgnoreCertErrors }));
            Assert.Contains("<level value=\"ERROR\" />", File.ReadAllText(RecorderWindow.Config));
        }

        [Fact]
        public void HelpAboutAndExitAskingToSave()
        {
            w.Click(w.Menu("mitViewHelp"));
            Assert.Contains("Open: Opens the URL in the browser.", w.Answer());
            w.Click(w.Menu("mitAbtRecorder"));
            Assert.Contains("WebAppSimulationRecorder", w.Answer());

            w.Load();
            w.Click(w.Menu("mitExit"));
            Assert.Contains("Do you want to save current changes before quitting?", w.Answer(DialogResult.Cancel));
            Assert.True(w.On(() => w.Form.Visible));
        }

        [Fact]
        public void InputRulesAndActivityHelp()
        {
            Assert.True(InputValidator.IsValidScriptName("Shop_Login-2"));
            Assert.False(InputValidator.IsValidScriptName("Shop Login"));
            Assert.False(InputValidator.IsValidScriptName(""));
            Assert.True(InputValidator.VariableNameValidation("@{VAR_1}", true));
            Assert.False(InputValidator.VariableNameValidation("VAR_1", true));
            Assert.False(InputValidator.VariableNameValidation("var_1", false));
            Assert.False(InputValidator.IsNonNegative("-1"));
            Assert.False(InputValidator.ValidPort("70000"));
            Assert.False(InputValidator.IsValidUserName("a;b"));
            Assert.Equal("https://manager:7077", InputValidator.GetMgrUrl("https", "manager/", 7077));
            Assert.Equal("1 min 5 sec", InputValidator.ToMinSecFormat(new DateTime(2020, 1, 1, 0, 1, 5), new DateTime(2020, 1, 1)));
            Assert.Equal("", ActivityParser.GetActivity("-- Select Activity --").Requirements);
            Assert.Contains("value: not applicable", ActivityParser.GetActivity("click").Requirements.ToLower());
        }
    }
}
