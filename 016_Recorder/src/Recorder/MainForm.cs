/*
 * MainForm is the recorder's main window: it loads settings, keeps the URL box's placeholder text,
 * and starts recording in a browser on a background thread. The constructor runs the designer
 * setup and then InitializeForm, which reads ports and browser type from a config file, takes wait
 * and playback defaults from AppSettings, disables the controls that need content, and creates one
 * BrowserController that is reused. The Record button and the Record menu item both start
 * RecordWorker on a new thread. RecordWorker checks the URL, then starts the driver, browser,
 * page, listener and event processor in turn, stopping at the first step that fails. It hands each
 * visible state change back to the UI thread through Invoke. Instance returns one shared form,
 * creating it on first use.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using zenroTia.Common.Config;

namespace Recorder
{
    internal partial class MainForm : Form
    {
        /// <summary>
        /// Set to the Name of the control that started recording, which is either RecordButton or
        /// RecordMenuItem.
        /// </summary>
        private string lastClickedButtonName = string.Empty;
        private string lastSavePath = string.Empty;

        /// <summary>
        /// Set to "UTF-8" in InitializeForm, in step with the encoding field.
        /// </summary>
        private string encodingName = string.Empty;

        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read or set.
        /// </summary>
        private static MainForm formInstance;

        /// <summary>
        /// Exposed only through the read-only MaxScriptNameLength, so it stays 25 unless code in
        /// this class changes it.
        /// </summary>
        private int maxScriptNameLength = 25;

        /// <summary>
        /// Built from configFilePath in InitializeForm and used there only to read the browser type
        /// and the two ports.
        /// </summary>
        private RecorderConfiguration configuration;

        private string assemblyDirectory, configFilePath, browserType;

        /// <summary>
        /// The ports come from the config file; the wait times and playback values start at
        /// AppSettings defaults and can be changed through the internal properties below.
        /// </summary>
        private int driverPort, eventListenerPort, activityMaxWaitTime, activityWaitTime, playbackCount, playbackInterval;

        private bool browserDefaultUserProfile, ignoreCertErrors;

        /// <summary>
        /// urlPlaceholder is compared case-insensitively with the URL box text to tell the hint
        /// from a real URL; extensionDirectory is passed to LaunchBrowser.
        /// </summary>
        private string urlPlaceholder, extensionDirectory;

        /// <summary>
        /// Created once in InitializeForm; every recording run uses this same instance.
        /// </summary>
        private BrowserController browserController;

        /// <summary>
        /// Replaced with a new Thread on each Record click or menu click.
        /// </summary>
        private Thread recordingThread;

        /// <summary>
        /// Reset to false just before each new recording thread starts.
        /// </summary>
        private bool isRecordingStopRequested;

        private Thread playbackThread;

        private bool isPlaybackStopRequested;

        private System.Text.Encoding encoding;

        private bool hasUnsavedChanges;

        private bool isLoopBreakRequested;

        private bool isBreakpointWaiting;

        /// <summary>
        /// Designer-created controls; the public ones can be reached by other types through
        /// Instance.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem settingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recorderSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.GroupBox recordGroupBox;
        private System.Windows.Forms.GroupBox transactionsGroupBox;
        private System.Windows.Forms.Label logoLabel;
        private System.Windows.Forms.TextBox urlTextBox;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.ToolStripMenuItem viewHelpMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newRecordingMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator3;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator4;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionsMenuItem;
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        public System.ComponentModel.BackgroundWorker backgroundWorker;
        public System.Windows.Forms.TreeView transactionTree;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ContextMenuStrip treeContextMenu;
        private System.Windows.Forms.ToolStripMenuItem insertTransactionAboveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertTransactionBelowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addActivityAboveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addActivityBelowMenuItem;
        private System.Windows.Forms.ToolStripSeparator treeSeparator1;
        private System.Windows.Forms.ToolStripMenuItem editTransactionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editActivityMenuItem;
        private System.Windows.Forms.ToolStripSeparator treeSeparator2;
        private System.Windows.Forms.ToolStripMenuItem deleteTransactionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTransactionAndActivitiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteActivityMenuItem;
        private System.Windows.Forms.ToolTip toolTip;
        public System.Windows.Forms.Button PlayButton;
        public System.Windows.Forms.Button StopButton;
        public System.Windows.Forms.Button RecordButton;
        public System.Windows.Forms.ToolStripMenuItem RecordMenuItem;
        public System.Windows.Forms.ToolStripMenuItem StopMenuItem;
        public System.Windows.Forms.ToolStripMenuItem PlayMenuItem;
        public System.Windows.Forms.Label statusLabel;
        public System.Windows.Forms.PictureBox StatusIcon;
        public System.Windows.Forms.PictureBox indicatorPictureBox;
        public System.Windows.Forms.Label HintLabel;
        private System.Windows.Forms.ToolStripSeparator menuSeparator5;
        private System.Windows.Forms.ToolStripMenuItem importMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator6;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteAboveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteBelowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem breakpointMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBreakpointMenuItem;
        private System.Windows.Forms.ToolStripMenuItem continueBreakpointMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeBreakpointMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator7;

        /// <summary>
        /// InitializeComponent must run first, because InitializeForm reads and changes designer
        /// controls such as urlTextBox and the buttons, which are null until it runs.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            InitializeForm();
        }

        /// <summary>
        /// Plain accessors over the fields; their starting values are set in InitializeForm.
        /// </summary>
        internal int ActivityMaxWaitTime { get { return activityMaxWaitTime; } set { activityMaxWaitTime = value; } }
        internal int ActivityWaitTime { get { return activityWaitTime; } set { activityWaitTime = value; } }
        internal int PlaybackCount { get { return playbackCount; } set { playbackCount = value; } }
        internal int PlaybackInterval { get { return playbackInterval; } set { playbackInterval = value; } }

        internal bool UseBrowserUserProfile { get { return browserDefaultUserProfile; } set { browserDefaultUserProfile = value; } }

        internal bool IgnoreCertErrors { get { return ignoreCertErrors; } set { ignoreCertErrors = value; } }
        internal bool HasUnsavedChanges { get { return hasUnsavedChanges; } set { hasUnsavedChanges = value; } }

        internal int MaxScriptNameLength { get { return maxScriptNameLength; } }

        /// <summary>
        /// The first get with no form creates one; later gets return that same object until the
        /// setter replaces it.
        /// </summary>
        internal static MainForm Instance
        {
            get
            {
                if (formInstance == null)
                {
                    formInstance = new MainForm();
                }
                return formInstance;
            }

            set
            {
                formInstance = value;
            }
        }

        /// <summary>
        /// All setup runs inside one try. An exception shows a message box, and the steps after the
        /// failing line do not run. For example, if reading the config throws, browserController
        /// stays null.
        /// </summary>
        private void InitializeForm()
        {
            try
            {
                this.Icon = global::zenroTia.Recorder.Properties.Resources.FormIcon;

                this.StartPosition = FormStartPosition.CenterScreen;

                this.MaximizeBox = false;

                this.ActiveControl = recordGroupBox;

                urlPlaceholder = "Enter full URL beginning with HTTP/S and press Record to start"; 

                // An empty URL box gets the gray placeholder text, which OnUrlTextBoxEnter removes
                // again.
                if ((string.IsNullOrEmpty(urlTextBox.Text)) || (urlTextBox.Text == ""))
                {
                    urlTextBox.ForeColor = System.Drawing.Color.Gray;
                    urlTextBox.Text = urlPlaceholder;
                }

                // Stop, Play, New, Save, Save As and Export start disabled, since there is no
                // recording yet to stop, play or save.
                StopButton.Enabled = false;
                StopMenuItem.Enabled = false;
                PlayButton.Enabled = false;

                PlayMenuItem.Enabled = false;
                newRecordingMenuItem.Enabled = false;
                saveMenuItem.Enabled = false;
                saveAsMenuItem.Enabled = false;
                exportMenuItem.Enabled = false;               

                encodingName = "UTF-8";

                encoding = System.Text.Encoding.UTF8;

                // Directory of the running assembly; BrowserController receives it, and the
                // Extension folder is built from the same location.
                assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // The config path is built from Application.StartupPath, not from
                // assemblyDirectory.
                configFilePath = Path.Combine(Application.StartupPath, "WebAppSimulationRecorder.exe.config");

                configuration = new RecorderConfiguration(configFilePath);

                browserType = configuration.BrowserType;

                driverPort = configuration.DriverPort;

                eventListenerPort = configuration.EventListenerPort;

                activityMaxWaitTime = AppSettings.DefaultActivityMaxWaitTime;

                activityWaitTime = AppSettings.DefaultActivityWaitTime;

                playbackCount = AppSettings.DefaultPlaybackCount;

                playbackInterval = AppSettings.DefaultPlaybackInterval;

                browserDefaultUserProfile = AppSettings.DefaultBrowserUserProfile;

                ignoreCertErrors = AppSettings.DefaultIgnoreCertErrors;

                // The trailing backslash is kept so that file names can be appended directly.
                extensionDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Extension\\";

                // Must follow the browserType, assemblyDirectory and driverPort assignments,
                // because the constructor takes those values.
                browserController = new BrowserController(browserType, assemblyDirectory, driverPort);

                // Each image is stored under a string key; the list is given to transactionTree so
                // its nodes can refer to the images by those keys.
                ImageList images = new ImageList();
                images.Images.Add("RootImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.Transactions);
                images.Images.Add("TransactionImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.Transaction);
                images.Images.Add("ActivityImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.Activity);
                images.Images.Add("BreakpointImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.ActivityBrkpoint);
                images.Images.Add("TransactionDisableImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.TransactionDisable);
                images.Images.Add("ActivityDisableImg", (System.Drawing.Image)global::zenroTia.Recorder.Properties.Resources.ActivityDisable);

                transactionTree.ImageList = images;

                // ShortcutKeyDisplayString only sets the text shown beside a menu item; it does
                // not bind the key itself.
                cutMenuItem.ShortcutKeyDisplayString = "Ctrl+X";
                copyMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
                pasteAboveMenuItem.ShortcutKeyDisplayString = "Ctrl+V";
                pasteBelowMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+V";
                addBreakpointMenuItem.ShortcutKeyDisplayString = "F7";
                continueBreakpointMenuItem.ShortcutKeyDisplayString = "F8";
                removeBreakpointMenuItem.ShortcutKeyDisplayString = "F9";
                enableMenuItem.ShortcutKeyDisplayString = "Ctrl+E";
                disableMenuItem.ShortcutKeyDisplayString = "Ctrl+D";
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Initialize Form failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Real input is kept and only turned black; the placeholder is cleared in any letter case,
        /// so "ENTER FULL URL…" is cleared too.
        /// </summary>
        private void OnUrlTextBoxEnter(object sender, EventArgs e)
        {
            urlTextBox.ForeColor = System.Drawing.Color.Black;

            if (urlTextBox.Text.ToLower().Equals(urlPlaceholder.ToLower()))
            {
                urlTextBox.Text = "";

                urlTextBox.Focus();
            }
        }

        /// <summary>
        /// Restores the gray hint when the user leaves the box empty, so the box shows either a URL
        /// or the placeholder.
        /// </summary>
        private void OnUrlTextBoxLeave(object sender, EventArgs e)
        {
            if ((string.IsNullOrEmpty(urlTextBox.Text)) || (urlTextBox.Text == ""))
            {
                urlTextBox.ForeColor = System.Drawing.Color.Gray;
                urlTextBox.Text = urlPlaceholder;
            }
        }

        /// <summary>
        /// Recording runs on a separate thread, so the form stays responsive while the driver and
        /// browser start.
        /// </summary>
        private void OnRecordButtonClick(object sender, EventArgs e)
        {
            lastClickedButtonName = RecordButton.Name;

            isRecordingStopRequested = false;

            recordingThread = new Thread(new ThreadStart(RecordWorker));

            recordingThread.Start();
        }

        /// <summary>
        /// Same as OnRecordButtonClick, except that it records the menu item's name.
        /// </summary>
        private void OnRecordMenuClick(object sender, EventArgs e)
        {
            lastClickedButtonName = RecordMenuItem.Name;

            isRecordingStopRequested = false;

            recordingThread = new Thread(new ThreadStart(RecordWorker));

            recordingThread.Start();
        }

        /// <summary>
        /// recordingStarted is set to true only when every step in the chain succeeds; it decides
        /// which final state the form shows.
        /// </summary>
        private void RecordWorker()
        {
            bool recordingStarted = false;

            try
            {
                System.Windows.Forms.TreeNodeCollection nodes = transactionTree.Nodes;

                // If the tree already has nodes, the user is asked whether to continue. Yes passes
                // those nodes to RecordTransactions. Either answer returns before the URL checks
                // and before the final state update, so the form state is left as it was.
                if ((nodes != null) && (nodes.Count > 0))
                {
                    DialogResult result = MessageBox.Show("Do you want to continue recording?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (DialogResult.Yes == result)
                    {
                        RecordTransactions(nodes);
                    }

                    return;
                }

                string url = urlTextBox.Text;

                // Rejects an empty value, a value of only whitespace such as "   ", and the
                // placeholder hint itself.
                if ((string.IsNullOrEmpty(url)) || (string.IsNullOrWhiteSpace(url)) || (url.ToLower().Equals(urlPlaceholder.ToLower())))
                {
                    DialogResult result = MessageBox.Show("Enter URL and start recording.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // This method runs on a worker thread, so focusing the text box is sent to the
                    // UI thread with Invoke.
                    this.Invoke(new MethodInvoker(FocusUrlTextBox));

                    return;
                }
                else if (!((url.ToLower().StartsWith("http://")) || (url.ToLower().StartsWith("https://"))))
                {
                    DialogResult result = MessageBox.Show("Enter a valid URL starting with http:// or https:// and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.Invoke(new MethodInvoker(FocusUrlAndClearSelection));

                    return;
                }

                // The form shows the opening-browser state before the slower driver and browser
                // calls start.
                this.Invoke(new MethodInvoker(SetOpeningBrowserState));

                // Each step runs only if the one before returned true. A false at any level leaves
                // recordingStarted false, which ends in SetRecordingFailedState.
                if (browserController.StartDriver())
                {
                    if(browserController.LaunchBrowser(ignoreCertErrors, browserDefaultUserProfile, extensionDirectory))
                    {
                        if(browserController.OpenUrl(url, activityMaxWaitTime))
                        {
                            MessageBox.Show("Start your recording now!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            
                            // The listener is started on the configured eventListenerPort only
                            // after the page has opened.
                            if(ListenerProbe.StartListener(eventListenerPort))
                            {
                                // The window name and page title must be set before
                                // StartEventProcessor, so that the first recorded events are tied
                                // to the starting page.
                                EventProcessor.WindowName = url;

                                // The title is read from the browser after OpenUrl, so it belongs
                                // to the starting page.
                                EventProcessor.PageTitle = browserController.GetPageTitle();

                                if (EventProcessor.StartEventProcessor())
                                {
                                    recordingStarted = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // After an exception the method falls through to the final state update with
                // recordingStarted false.
                MessageBox.Show("Recording failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            // The resulting state is always set on the UI thread: the recording state on success,
            // and the failed state for any failure that did not return early.
            if (recordingStarted == true)
            {
                this.Invoke(new MethodInvoker(SetRecordingState));
            }
            else
            {
                this.Invoke(new MethodInvoker(SetRecordingFailedState));
            }
        }
    }
}
