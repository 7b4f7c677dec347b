/*
 * Collects a script name, manager connection details and optional proxy settings, then uploads the
 * main form's recorded script to the manager and can remember the entered details for the current
 * user. Work runs on one BackgroundWorker, and its argument string picks the task. The Shown
 * handler starts an auto-fill that reads saved values from the registry, or from a setup ini file
 * when no registry key exists. The Export button starts TaskExport, which checks the fields,
 * uploads the script and handles a possible overwrite question. Both tasks touch controls through
 * Invoke, and the status-label helpers disable the inputs while a task runs and enable them again
 * afterwards. A successful export sets ExportSucceeded, which RunWorkerCompleted reads to close
 * the form, and FormClosing refuses to close while the worker is busy.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using zenroTia.Recorder.Properties;
using zenroTia.Common.Config;
using zenroTia.Data.Interface;
using System.Reflection;
using Recorder;

namespace zenroTia.Recorder
{
    public partial class ScriptExportForm : Form
    {
        /// <summary>
        /// The single worker shared by auto-fill and export. RunWorkerAsync is called only when it
        /// is not busy, so a click while a task runs is ignored rather than queued.
        /// </summary>
        private BackgroundWorker m_BgWorker;
        /// <summary>
        /// Holds the last task name passed to the worker: "Autofill" from the Shown handler or the
        /// Export button's Name from its Click handler. Do_BgWorker_DoWork compares it to pick the
        /// task.
        /// </summary>
        private object m_bgWorkerArgument;

        /// <summary>
        /// Compared with the protocol saved in the registry. SaveCredentials stores the selected
        /// radio button's Text, and LoadValuesFromRegistry treats an empty value or one equal to
        /// this field as HTTP and anything else as HTTPS.
        /// </summary>
        private string m_HTTP = "HTTP";

        /// <summary>
        /// Full path of the recorder's config file, combined from the application's startup folder
        /// in InitializeForm.
        /// </summary>
        private string m_RecorderConfigPath = string.Empty;
        private RecorderConfiguration m_RecorderConfiguration;
        /// <summary>
        /// Folder searched for the setup ini file by LoadValuesFromIni; InitializeForm derives it
        /// from the folder of the running assembly.
        /// </summary>
        private string m_configFileDirectory = string.Empty;

        /// <summary>
        /// Together with m_RecorderSubKey this forms the key under HKEY_CURRENT_USER that
        /// SaveCredentials writes, LoadValues reads and DeleteCredentials removes.
        /// </summary>
        private string m_recorderRegLocation = @"SOFTWARE\eG Enterprise\Web App Simulation";
        private string m_RecorderSubKey = "Export";
        /// <summary>
        /// Set false at the start of each TaskExport and true only after a successful upload;
        /// RunWorkerCompleted reads it on the UI thread to decide whether to close.
        /// </summary>
        private bool ExportSucceeded;

        /// <summary>
        /// Main form taken from MainForm.Instance. It supplies the script-name length limit, the
        /// script XML to upload and the status controls updated after an export.
        /// </summary>
        private MainForm m_MainForm;
        

        /// <summary>
        /// Initializes ScriptExportForm
        /// </summary>
        public ScriptExportForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent, because it sets properties on controls, such as the
            // radio buttons and password boxes, that InitializeComponent creates.
            InitializeForm();
        }

        /// <summary>
        /// Initializes components in the form
        /// </summary>
        public void InitializeForm()
        {
            // Any failure during setup is reported in a message box rather than thrown, so
            // construction of the form still completes.
            try
            {
                this.StartPosition = FormStartPosition.CenterScreen;

                this.MaximizeBox = false;
                this.MinimizeBox = false;

                this.Icon = Resources.FormIcon;

                // HTTP is the default protocol until auto-fill finds a saved or ini value.
                this.rdoHttp.Checked = true;

                // Masks both password boxes, so typed or decrypted passwords are not shown in
                // clear text.
                this.txtPwd.PasswordChar = '●';
                this.txtProxyPwd.PasswordChar = '●';

                // The config file is looked up next to the executable, in Application.StartupPath.
                this.m_RecorderConfigPath = Path.Combine(Application.StartupPath, "WebAppSimulationRecorder.exe.config");

                this.m_RecorderConfiguration = new RecorderConfiguration(this.m_RecorderConfigPath);

                string debugLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Example: for an assembly folder C:\App\lib the split on "lib" gives ["C:\App\"],
                // so the ini folder becomes C:\App\agent\config. If the path contains no "lib",
                // the whole path is kept and "agent\config" is appended directly to it.
                string[] strArr = debugLocation.Split(new string[] { "lib" }, StringSplitOptions.RemoveEmptyEntries);
                this.m_configFileDirectory = strArr[0] + @"agent\config";

                this.m_MainForm = MainForm.Instance;

                // Both tasks go through this worker's DoWork on a thread-pool thread; because the
                // worker is created on the UI thread, RunWorkerCompleted is raised back on the UI
                // thread once DoWork returns.
                this.m_BgWorker = new BackgroundWorker();
                this.m_BgWorker.WorkerReportsProgress = true;
                this.m_BgWorker.WorkerSupportsCancellation = true;
                this.m_BgWorker.DoWork += new DoWorkEventHandler(Do_BgWorker_DoWork);
                this.m_BgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Do_bgWorker_RunWorkerCompleted);

                // Processes pending window messages before the constructor returns.
                Application.DoEvents();
            }
            catch (Exception pException)
            {
                MessageBox.Show("Initialize Form failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        #region Events

        /// <summary>
        /// EventHandler for form-shown event.
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_ScriptExportForm_Shown(object pSender, EventArgs pEventArgs)
        {
            // Starts the auto-fill only once the form is visible, so the loading message and the
            // disabled inputs can be seen while values are read.
            this.m_bgWorkerArgument = "Autofill";
            // If the worker is already running, the auto-fill is skipped and the fields keep their
            // defaults.
            if (!this.m_BgWorker.IsBusy)
            {
                this.m_BgWorker.RunWorkerAsync(this.m_bgWorkerArgument);
            }
        }


        /// <summary>
        /// Load values from registry
        /// </summary>
        private void LoadValues()
        {
            // LoadValues runs on the worker thread, called from Do_BgWorker_DoWork with the
            // "Autofill" argument.
            try
            {
                // The loading state and the loaded values are set on the UI thread through Invoke,
                // because LoadValues runs in DoWork on a worker thread.
                this.Invoke(new MethodInvoker(Show_MessageInStatusLabel_LoadingDetails));
                // Opened read-only. OpenSubKey returns null when nothing has been remembered, and
                // that null selects the ini fallback below.
                RegistryKey mySubKey = Registry.CurrentUser.OpenSubKey(this.m_recorderRegLocation + @"\" + this.m_RecorderSubKey);

                // The key is opened on the worker but read inside this UI-thread delegate, which
                // also fills the controls; Invoke blocks until the delegate finishes.
                this.Invoke(new MethodInvoker(
                delegate {
                    if (mySubKey != null)
                    {
                        LoadValuesFromRegistry(mySubKey);
                        // The key exists only after a successful export with remember-me checked,
                        // so finding it restores that checkbox as well.
                        this.cbRememberMe.Checked = true;
                        // The key is closed inside the delegate once all values have been read.
                        mySubKey.Close();
                    }
                    else
                    {
                        // Without a remembered key, address, port, protocol and proxy values come
                        // from the setup ini, while the manager user name and password stay empty.
                        LoadValuesFromIni();
                    }
                }));

                // Runs after loading, and this helper does not touch the proxy groups, so they
                // keep whatever Enabled state the loading step gave them.
                this.Invoke(new MethodInvoker(Show_MessageInStatusLabel_ClearText));
            }
            catch (Exception pException)
            {
                // Any failure during auto-fill is shown in a message box; the worker then
                // completes normally.
                MessageBox.Show("Form Auto-fill failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Load values from Registry
        /// </summary>
        /// <param name="pMyRGKey">Instance of RegistryKey</param>
        private void LoadValuesFromRegistry(RegistryKey pMyRGKey)
        {
            try
            {
                // A null key leaves every field unchanged.
                if (pMyRGKey != null)
                {

                    // Convert.ToString turns a missing value (null) into an empty string, so an
                    // absent name clears the field rather than throwing.
                    this.txtIP.Text = Convert.ToString(pMyRGKey.GetValue("ManagerIp"));

                    string mgrCon = Convert.ToString(pMyRGKey.GetValue("ManagerProtocol"));
                    if (string.IsNullOrEmpty(mgrCon) || mgrCon.Equals(this.m_HTTP))
                    {
                        this.rdoHttp.Checked = true;
                    }
                    else
                    {
                        this.rdoHttps.Checked = true;
                    }

                    this.txtPort.Text = Convert.ToString(pMyRGKey.GetValue("ManagerPort"));

                    this.txtUser.Text = Convert.ToString(pMyRGKey.GetValue("ManagerUserName"));

                    // The stored password passes through Crypt.Decrypt, the counterpart of the
                    // Crypt.Encrypt call in SaveCredentials.
                    this.txtPwd.Text = Crypt.Decrypt(Convert.ToString(pMyRGKey.GetValue("ManagerPwd")));

                    bool proxySettings = false;
                    // SaveCredentials writes this flag as a bool, which the registry keeps in its
                    // string form. TryParse reads "True" back, and for a missing or unreadable
                    // value it leaves proxySettings false, so the proxy fields are not loaded.
                    bool proxySets = bool.TryParse(Convert.ToString(pMyRGKey.GetValue("IsProxySet")), out proxySettings);

                    if (proxySettings)
                    {
                        this.cbProxySettings.Checked = proxySettings;
                        this.grpProxySettings.Enabled = true;
                        this.txtProxyIp.Text = Convert.ToString(pMyRGKey.GetValue("ProxyIp"));
                        this.txtProxyPort.Text = Convert.ToString(pMyRGKey.GetValue("ProxyPort"));

                        bool proxyAuth = false;
                        bool proxyUserSets = bool.TryParse(Convert.ToString(pMyRGKey.GetValue("IsProxyAuthenticationRequired")), out proxyAuth);
                        // Proxy credentials are read only when proxy settings were saved and the
                        // authentication flag also parses as true.
                        if (proxyAuth)
                        {
                            this.cbProxyUserAuthentication.Checked = proxyAuth;
                            this.grpProxyUserAuthentication.Enabled = true;
                            this.txtProxyUser.Text = Convert.ToString(pMyRGKey.GetValue("ProxyUserName"));
                            this.txtProxyPwd.Text = Crypt.Decrypt(Convert.ToString(pMyRGKey.GetValue("ProxyPwd")));
                        }
                    }
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("Load Registry Values failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Load values from Ini
        /// </summary>
        private void LoadValuesFromIni()
        {
            
            try
            {
                // The ini is read only when both its folder and the file exist; otherwise the form
                // keeps its defaults.
                string iniLocation = m_configFileDirectory + @"\eg_setup.ini";

                if (Directory.Exists(m_configFileDirectory))
                {
                    if (File.Exists(iniLocation))
                    {
                        IniConfiguration ini = new IniConfiguration(iniLocation);
                        // Only the first section of the ini is used. A null or empty section list
                        // loads nothing.
                        List<string> sections = ini.GetSections();
                        if (sections != null)
                        {
                            if (sections.Count > 0)
                            {
                                string section = sections[0];
                                bool sslEnabled = false;
                                // A missing or non-boolean ssl value leaves sslEnabled false and
                                // selects HTTP.
                                bool ssl = bool.TryParse(ini.ReadValue(section, "ssl"), out sslEnabled);
                                if (sslEnabled)
                                    this.rdoHttps.Checked = true;
                                else
                                    this.rdoHttp.Checked = true;

                                this.txtIP.Text = ini.ReadValue(section, "manager");
                                this.txtPort.Text = ini.ReadValue(section, "port");
                                // A non-empty proxyHost is what turns proxy settings on; the proxy
                                // port is then read from the same section.
                                if (!string.IsNullOrEmpty(ini.ReadValue(section, "proxyHost")))
                                {
                                    this.cbProxySettings.Checked = true;

                                    this.grpProxySettings.Enabled = true;

                                    this.txtProxyIp.Text = ini.ReadValue(section, "proxyHost");
                                    this.txtProxyPort.Text = ini.ReadValue(section, "proxyPort");

                                    // In the same way, a non-empty proxyUsername turns proxy
                                    // authentication on.
                                    if (!string.IsNullOrEmpty(ini.ReadValue(section, "proxyUsername")))
                                    {
                                        this.cbProxyUserAuthentication.Checked = true;
                                        this.grpProxyUserAuthentication.Enabled = true;
                                        this.txtProxyUser.Text = ini.ReadValue(section, "proxyUsername");
                                        string proxypwd = ini.ReadValue("ProxyPassword");
                                        // Backslashes are removed from the stored proxy password
                                        // before it is passed to Crypt.DecryptOld, a different
                                        // routine from the Crypt.Decrypt used for registry values.
                                        this.txtProxyPwd.Text = Crypt.DecryptOld(proxypwd.Replace("\\", string.Empty));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("Load SetupIni failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

       
        /// <summary>
        /// Reset MngrCred form
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_btnReset_Click(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // Walks the whole form, so every text box, including the script name, is emptied
                // and every check box is unchecked: remember-me and both proxy boxes.
                ClearTextBoxInControl(this);

                // ClearTextBoxInControl leaves radio buttons alone, so HTTP is selected here
                // explicitly.
                this.rdoHttp.Checked = true;

                //disables the groupbox proxy settings and proxyuser authentication
                this.grpProxySettings.Enabled = false;
                // The proxy check boxes are now unchecked, so both dependent groups are disabled
                // to match them.
                this.grpProxyUserAuthentication.Enabled = false;
            }
            catch (Exception pException)
            {
                MessageBox.Show("Reset failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Clears all the text boxes
        /// </summary>
        private void ClearTextBoxInControl(Control pControl)
        {
            // Recursive: a text box is cleared, a check box is unchecked, and any other control,
            // such as a group box, panel, radio button or label, is searched for children. A
            // control with no children ends that branch.
            foreach (Control textControl in pControl.Controls)
            {
                if (textControl is TextBox)
                {
                    ((TextBox)textControl).Clear();
                }
                else if (textControl is CheckBox)
                {
                    ((CheckBox)textControl).Checked = false;
                }
                else
                {
                    ClearTextBoxInControl(textControl);
                }
            }
        }

        /// <summary>
        /// Exit MngrCred form
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_btnCancel_Click(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // Close the form.
                this.Close();
                // Close raises FormClosing first, which cancels the close while the worker is
                // busy.
                this.Dispose();
            }
            catch (Exception pException)
            {
                MessageBox.Show("Cancel failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts exporting the recorded script
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_btnExport_Click(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // The worker argument is the button's Name, which the designer sets to
                // "btnExport", the string Do_BgWorker_DoWork checks for. Renaming the button in
                // the designer breaks that match.
                this.m_bgWorkerArgument = this.btnExport.Name;

                if (!this.m_BgWorker.IsBusy)
                {
                    this.m_BgWorker.RunWorkerAsync(this.m_bgWorkerArgument);
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("Export failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Export the recorded script
        /// </summary>
        private void TaskExport()
        {
            // The proxy values start as off with port 80 and are passed to ExportScriptFile
            // unchanged when the proxy box is not checked.
            bool _proxySettingsChecked = false;
            bool _proxyAuthChecked = false;
            string _proxyIp = string.Empty;
            int _proxyPort = 80;
            string _proxyUserName = string.Empty;
            string _proxyPWd = string.Empty;
            // Reset on every run, so only this run's outcome decides whether RunWorkerCompleted
            // closes the form.
            ExportSucceeded = false;

            try
            {
                // The fields are checked and read on the UI thread, because TaskExport runs in
                // DoWork on a worker thread. A failed check returns from the delegate before
                // fieldsRead is set, and the export ends there.
                bool fieldsRead = false;
                // These are filled inside the UI delegate and read after it, so they are declared
                // outside it.
                string scriptName1 = string.Empty, mgrUser = string.Empty, mgrPwd = string.Empty, mgrUrl = string.Empty;
                // Invoke blocks the worker until the delegate has run on the UI thread, so these
                // locals and fieldsRead hold their final values when they are checked below.
                Invoke(new MethodInvoker(
                delegate {
                    // Check for Manager IP , Port , UserName & Password fields
                    if (!string.IsNullOrEmpty(this.txtScriptName.Text) && !string.IsNullOrEmpty(this.txtIP.Text) && !string.IsNullOrEmpty(this.txtPort.Text)
                        && !string.IsNullOrEmpty(this.txtUser.Text) && !string.IsNullOrEmpty(this.txtPwd.Text))
                    {
                        // fields are Valid..
                    }
                    else
                    {
                        // All five fields, script name, manager IP, port, user and password, must
                        // be non-empty; whitespace-only values pass this check.
                        MessageBox.Show("Please enter valid information in all the fields, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // IsValidUserName returning false rejects the name, as the message here
                    // shows.
                    if (!InputValidator.IsValidUserName(this.txtUser.Text.Trim()))
                    {
                        // Focus moves to the user box, so the name can be corrected before the
                        // next click.
                        MessageBox.Show("Invalid characters in user name. These characters colon(:), asterisk(*), question mark(?), pipe(|), angle brackets(<>), double quotes(\"), hat(^), tilde(~), parenthesis(), comma(,) and semi-colon(;) are not allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.ActiveControl = this.txtUser;
                        return;
                    }

                    // Proxy IP and port are required only when the proxy box is checked, and proxy
                    // credentials only when authentication is checked as well.
                    if (this.cbProxySettings.Checked)
                    {
                        if (!string.IsNullOrEmpty(this.txtProxyIp.Text) && !string.IsNullOrEmpty(this.txtProxyPort.Text))
                        {
                            // Proxy Fields valid...
                        }
                        else
                        {
                            MessageBox.Show("Please enter proxy details, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        if (this.cbProxyUserAuthentication.Checked)
                        {
                            if (!string.IsNullOrEmpty(this.txtProxyUser.Text) && !string.IsNullOrEmpty(this.txtProxyPwd.Text))
                            {
                                // Proxy User Details Valid...
                            }
                            else
                            {
                                MessageBox.Show("Please enter proxy credentials, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }

                    // Check the script name
                    string scriptName = this.txtScriptName.Text;
                    // The name must pass IsValidScriptName before its length is compared with the limit taken
                    // from the main form.
                    if (InputValidator.IsValidScriptName(scriptName)) // if file name is valid
                    {
                        // Example: with a limit of 20, a valid name of 21 characters is rejected
                        // here and focus moves to the name box.
                        if (scriptName.Length > this.m_MainForm.MaxScriptNameLength) // if its length exceeds limit
                        {
                            DialogResult result = MessageBox.Show("The script file name you specified is too long. The script file name must be less than or equal to " + this.m_MainForm.MaxScriptNameLength + " characters.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.ActiveControl = this.txtScriptName;
                            return;
                        }
                    }
                    else
                    {
                        // Reached when IsValidScriptName rejects the name; the length check is not
                        // made in that case.
                        DialogResult result = MessageBox.Show("Invalid characters in script file name. Only letters, digits, underscore(_) and hyphen(-) characters are allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.ActiveControl = this.txtScriptName;
                        return;
                    }

                    //try converting the specified port to integer. 
                    if (!InputValidator.ValidPort(this.txtPort.Text.Trim()))
                    {
                        MessageBox.Show("Please enter valid port number, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.ActiveControl = this.txtPort;
                        return;
                    }

                    //try converting the specified proxy port to integer. 
                    if (this.cbProxySettings.Checked)
                    {
                        // The proxy port is checked only when proxy settings are on; otherwise its
                        // text is ignored.
                        if (!InputValidator.ValidPort(this.txtProxyPort.Text.Trim()))
                        {
                            MessageBox.Show("Please enter valid proxy port number, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.ActiveControl = this.txtProxyPort;
                            return;
                        }
                    }

                    // Disables the inputs and shows the exporting message only after every check
                    // has passed; the finally block below undoes this for every outcome.
                    Show_MessageInStatusLabel_ExportingFile();

                    // Values are trimmed here, while the emptiness checks above used the untrimmed
                    // text.
                    scriptName1 = this.txtScriptName.Text.Trim();
                    mgrUser = this.txtUser.Text.Trim();
                    mgrPwd = this.txtPwd.Text.Trim();
                    string mgrCon = string.Empty;
                    // The scheme comes from the selected radio button's text, lowercased before
                    // the URL is built.
                    if (this.rdoHttp.Checked)
                        mgrCon = this.rdoHttp.Text.ToLower();
                    else
                        mgrCon = this.rdoHttps.Text.ToLower();

                    string ip = this.txtIP.Text.Trim();
                    // Convert.ToInt32 runs only after ValidPort has accepted the same trimmed
                    // text.
                    int port = Convert.ToInt32(this.txtPort.Text.Trim());

                    // calculate Manager URL...
                    mgrUrl = InputValidator.GetMgrUrl(mgrCon, ip, port);

                    //proxy
                    if (this.cbProxySettings.Checked)
                    {
                        // Copies the proxy settings into the locals only when the box is checked,
                        // so the defaults set at the top are kept otherwise.
                        _proxySettingsChecked = true;
                        _proxyIp = this.txtProxyIp.Text.Trim();
                        _proxyPort = Convert.ToInt32(this.txtProxyPort.Text.Trim());

                        if (this.cbProxyUserAuthentication.Checked)
                        {
                            _proxyAuthChecked = true;
                            _proxyUserName = this.txtProxyUser.Text.Trim();
                            _proxyPWd = this.txtProxyPwd.Text.Trim();
                        }
                    }
                    fieldsRead = true;
                }));
                if (!fieldsRead)
                    return;

                // The script is taken from the main form as an XML string; an empty result stops
                // the export with the parsing error below.
                string xmlPath = this.m_MainForm.GetTreeXmlString();
                if (!string.IsNullOrEmpty(xmlPath))
                {
                    // Always starts with overwrite false; ExportScriptFile itself asks about
                    // replacing an existing file and retries.
                    string result = ExportScriptFile(mgrUrl, mgrUser, mgrPwd, scriptName1, xmlPath,
                        _proxySettingsChecked, _proxyAuthChecked, _proxyIp, _proxyPort, _proxyUserName, _proxyPWd, false);

                    // A null or empty result means success. Any other text is a message from the
                    // upload or the rename marker set by ExportScriptFile.
                    if (string.IsNullOrEmpty(result))
                    {
                        // After success, the details are saved when remember-me is checked and any
                        // saved key is deleted otherwise, so the registry holds only the details
                        // of the last successful export.
                        MessageBox.Show("Script exported successfully.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // Save credentials
                        if (cbRememberMe.Checked)
                            SaveCredentials();
                        else
                            DeleteCredentials();                 

                        // Show file exported        
                        m_MainForm.Invoke(new MethodInvoker(Show_MessageInStatusLabel_AfterExport));   
                        // Read by RunWorkerCompleted after DoWork returns, which then closes the
                        // form.
                        ExportSucceeded = true;                    
                    }
                    else if (result.Contains("User wants to rename script file"))
                    {
                        // The user declined to replace the existing file, so the script details
                        // are re-enabled and the name box focused for another name.
                        Invoke(new MethodInvoker(Enable_CredentialsForm));
                    }
                    else if (result.ToLower().Contains("user cannot perform the administration activities") || result.ToLower().Contains("user does not have privilege to do this administration activity"))
                    {
                        // Two server messages are matched case-insensitively and both are replaced
                        // by one fixed message.
                        MessageBox.Show("User does not have privilege to do this administration activity.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Any other result text is shown to the user unchanged.
                        MessageBox.Show(result, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Script XML parsing Error.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception pException)
            {
                MessageBox.Show("Export Script failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs for every outcome, including failed checks where nothing had been disabled
                // yet, and re-enables the inputs on the UI thread.
                Invoke(new MethodInvoker( 
                delegate {
                    this.picBoxStatus.Image = null;
                    this.lblStatus.Text = string.Empty;

                    this.grpScriptDetails.Enabled = true;
                    this.grpManagerSettings.Enabled = true;
                    this.cbProxySettings.Enabled = true;
                    // The proxy groups are re-enabled only when their check boxes are checked,
                    // following the same rule as the check boxes' Click handlers.
                    if (this.cbProxySettings.Checked)
                    {
                        this.grpProxySettings.Enabled = true;
                        if (this.cbProxyUserAuthentication.Checked)
                            this.grpProxyUserAuthentication.Enabled = true;
                    }                    
                    this.cbRememberMe.Enabled = true;
                    this.pnlbtn.Enabled = true;
                }));
            }
        }

        /// <summary>
        /// Export Script File
        /// </summary>
        /// <param name="mgrUrl">mgrUrl</param>
        /// <param name="mgrUser">mgrUser</param>
        /// <param name="mgrPwd">mgrPwd</param>
        /// <param name="scriptName">scriptName</param>
        /// <param name="xmlPath">xmlPath</param>
        /// <param name="pProxyChecked">pProxyChecked</param>
        /// <param name="pProxyAuthChecked">pProxyAuthChecked</param>
        /// <param name="pProxyIp">pProxyIp</param>
        /// <param name="pProxyPort">pProxyPort</param>
        /// <param name="pProxyUser">pProxyUser</param>
        /// <param name="pProxyPWd">pProxyPWd</param>
        /// <param name="pOverwrite">Whether an existing script file is replaced</param>
        /// <returns>Result</returns>
        private string ExportScriptFile(string mgrUrl, string mgrUser, string mgrPwd, string scriptName,
                string xmlPath, bool pProxyChecked, bool pProxyAuthChecked, string pProxyIp, int pProxyPort,
                string pProxyUser, string pProxyPWd, bool pOverwrite)
        {
            // A new data source is built on each call from the manager URL and credentials.
            XmlDataSource xmlds = new XmlDataSource(mgrUrl, mgrUser, mgrPwd);

            string importResult = xmlds.ExportScriptFile(scriptName, xmlPath, pProxyChecked, pProxyAuthChecked, pProxyIp, pProxyPort,
                pProxyUser, pProxyPWd, pOverwrite);

            if (importResult != null)
            {
                // When the manager reports that the file exists (matched case-insensitively), the
                // user is asked whether to replace it.
                if (importResult.ToLower().Contains("file already exist"))
                {
                    if (MessageBox.Show("The '" + scriptName + "' script file is already exists in Contoso Manager. " +
                        "Do you want to replace the existing script file?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Yes repeats the upload with pOverwrite true and returns that result. If
                        // it again reports an existing file, the question is asked again. No
                        // returns the rename marker that TaskExport checks for.
                        importResult = ExportScriptFile(mgrUrl, mgrUser, mgrPwd, scriptName, xmlPath, pProxyChecked, pProxyAuthChecked, pProxyIp, pProxyPort,
                            pProxyUser, pProxyPWd, true);                                                        
                    }
                    else
                        importResult = "User wants to rename script file";
                }
            }
            // Returns null or the original text when no question was asked.
            return importResult;
        }

        /// <summary>
        /// On Mouse Leave of the help button
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_ControlMouseLeave(object pSender, EventArgs pEventArgs)
        {
            // Deactivating the tool tip hides it until the next MouseEnter activates it again.
            this.toolTipForReports.Active = false;
        }

        /// <summary>
        /// On Mouse Enter in the control
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_btnHelp_MouseEnter(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // The tool tip is configured and attached again on every MouseEnter, because
                // MouseLeave deactivated it.
                this.toolTipForReports.Active = true;

                this.toolTipForReports.IsBalloon = true;
                this.toolTipForReports.InitialDelay = 250;
                this.toolTipForReports.ToolTipTitle = "Script Name";
                this.toolTipForReports.SetToolTip(this.btnHelp, "Enter the script name to export the recorded script into Contoso Manager.");
            }
            catch (Exception pException)
            {
                MessageBox.Show("Mouse Enter failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region BackgroundWorker Event Handlers

        /// <summary>
        /// BackgroundWorker DoWork event handler. Used to perform tasks
        /// in the background.
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void Do_BgWorker_DoWork(object pSender, DoWorkEventArgs pEventArgs)
        {
            try
            {
                // The argument is compared as an object with Equals. Only the strings "Autofill"
                // and "btnExport" start a task, and any other value does nothing. A null argument
                // throws here and is caught below.
                if (pEventArgs.Argument.Equals("Autofill"))
                {
                    LoadValues();
                }

                else if (pEventArgs.Argument.Equals("btnExport"))
                {
                    TaskExport();
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("BgWorker DoWork failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// BackgroundWorker RunWorkerCompleted event handler
        /// </summary>
        /// <param name="pSender">Object which rises the event notification.</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void Do_bgWorker_RunWorkerCompleted(object pSender, RunWorkerCompletedEventArgs pEventArgs)
        {
            Exception error = pEventArgs.Error;
            // The form closes only after a successful upload, once the worker is done: FormClosing
            // cancels a close while the worker is busy.
            if (ExportSucceeded)
                this.Close();
        }

        #endregion BackgroundWorker Event Handlers

        /// <summary>
        /// EventHandler for the form-closing event. 
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Arugument to handle the closing event</param>
        private void OnEvent_MngrCredForm_FormClosing(object pSender, FormClosingEventArgs pEventArgs)
        {
            try
            {
                // While the worker is busy, closing is cancelled, and the current status text,
                // such as the loading or exporting message, is shown to explain why.
                if (this.m_BgWorker.IsBusy)
                {
                    string result = this.lblStatus.Text;
                    if (!string.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(result, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    pEventArgs.Cancel = true;
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("Script Export Form Closing failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// EventHandler for cbProxySettings. Checkbox to use proxy server on Manager connection request.
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_ProxySettings_Click(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // Only grpProxySettings is switched. Because the authentication group is nested
                // inside it, disabling the parent also makes that group and its boxes unusable in
                // WinForms.
                if (this.cbProxySettings.Checked) //if checked
                {
                    //enable proxy Settings groupbox
                    this.grpProxySettings.Enabled = true;
                }
                else
                {
                    //disable proxy Settings groupbox and proxy user authentication groupbox
                    this.grpProxySettings.Enabled = false;
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("ProxySettings failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Saves login credentials.
        /// </summary>
        private void SaveCredentials()
        {
            try
            {
                /// columns - MngIP, MngCon, MngrPort, MngUser, MngrPwd
                /// columns - IsProxySet, ProxyIP, ProxyPort, IsProxyAuthenticationRequired, ProxyUser, ProxyPWd

                string mgrCon = string.Empty;
                // Stores the radio button's Text unchanged, which LoadValuesFromRegistry later
                // compares with m_HTTP.
                if (this.rdoHttp.Checked)
                    mgrCon = this.rdoHttp.Text;
                else
                    mgrCon = this.rdoHttps.Text;


                // CreateSubKey opens the key for writing, creating it when it does not exist yet.
                RegistryKey mySubKey = Registry.CurrentUser.CreateSubKey(this.m_recorderRegLocation + @"\" + this.m_RecorderSubKey);
                if (mySubKey != null)
                {
                    // Every existing value is deleted first, so proxy entries from an earlier save
                    // disappear when proxy settings are now off.
                    string[] valueNames = mySubKey.GetValueNames();
                    foreach (string val in valueNames)
                    {
                        mySubKey.DeleteValue(val);
                    }

                    mySubKey.SetValue("ManagerIp", this.txtIP.Text.Trim());
                    mySubKey.SetValue("ManagerProtocol", mgrCon);
                    mySubKey.SetValue("ManagerPort", this.txtPort.Text.Trim());
                    mySubKey.SetValue("ManagerUserName", this.txtUser.Text.Trim());
                    // The password is stored only after Crypt.Encrypt; LoadValuesFromRegistry
                    // reverses this with Crypt.Decrypt.
                    mySubKey.SetValue("ManagerPwd", Crypt.Encrypt(this.txtPwd.Text.Trim()));

                    // Proxy values are written only when the proxy box is checked and both IP and
                    // port are non-empty. Otherwise IsProxySet is absent, and loading treats it as
                    // false.
                    if (this.cbProxySettings.Checked)
                    {
                        if (!string.IsNullOrEmpty(this.txtProxyIp.Text))
                        {
                            if (!string.IsNullOrEmpty(this.txtProxyPort.Text))
                            {
                                mySubKey.SetValue("IsProxySet", this.cbProxySettings.Checked);
                                mySubKey.SetValue("ProxyIp", this.txtProxyIp.Text.Trim());
                                mySubKey.SetValue("ProxyPort", this.txtProxyPort.Text.Trim());

                                // Same pattern for authentication: the flag, user and encrypted
                                // password are written only when the box is checked and both
                                // fields are non-empty.
                                if (this.cbProxyUserAuthentication.Checked)
                                {
                                    if (!string.IsNullOrEmpty(this.txtProxyUser.Text))
                                    {
                                        if (!string.IsNullOrEmpty(this.txtProxyPwd.Text))
                                        {

                                            mySubKey.SetValue("IsProxyAuthenticationRequired", this.cbProxyUserAuthentication.Checked);
                                            mySubKey.SetValue("ProxyUserName", this.txtProxyUser.Text.Trim());
                                            mySubKey.SetValue("ProxyPwd", Crypt.Encrypt(this.txtProxyPwd.Text.Trim()));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    mySubKey.Close();
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("SaveCredential failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// delete all the ManagerCredential value
        /// </summary>
        private void DeleteCredentials()
        {
            try
            {
                // Opens the parent key for writing. DeleteSubKeyTree with false does not throw
                // when the subkey is missing, so deleting when nothing was saved does nothing; a
                // missing parent key is skipped through the null check.
                RegistryKey rgKey = Registry.CurrentUser.OpenSubKey(this.m_recorderRegLocation + @"\", true);
                if (rgKey != null)
                {
                    rgKey.DeleteSubKeyTree(this.m_RecorderSubKey, false);
                    rgKey.Close();
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("DeleteCredentials failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// EventHandler for cbProxyUserAuthentication.
        /// </summary>
        /// <param name="pSender">Object which rises the event notification</param>
        /// <param name="pEventArgs">Data for the event</param>
        private void OnEvent_ProxyUserAuthentication_Click(object pSender, EventArgs pEventArgs)
        {
            try
            {
                // Controls only the nested group, which can be used only while grpProxySettings is
                // enabled.
                if (this.cbProxyUserAuthentication.Checked) //if checked
                {
                    //enable proxy user authentication groupbox
                    this.grpProxyUserAuthentication.Enabled = true;
                }
                else
                {
                    //disable proxy user authentication groupbox
                    this.grpProxyUserAuthentication.Enabled = false;
                }
            }
            catch (Exception pException)
            {
                MessageBox.Show("ProxyUserAuthentication failed. " + pException.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion Events

        #region Status Label

        /// <summary>
        /// Shows the loading message and disables the input controls
        /// </summary>
        private void Show_MessageInStatusLabel_LoadingDetails()
        {
            // Shown while auto-fill runs; it disables every input area, including both proxy
            // groups and the panel holding the proxy check box.
            this.picBoxStatus.Image = Resources.LoaderCircleBlue;
            this.lblStatus.Text = "Loading Contoso Manager details. Please wait...";
            this.grpScriptDetails.Enabled = false;
            this.grpManagerSettings.Enabled = false;
            this.pnlbtn.Enabled = false;
            this.grpProxySettings.Enabled = false;
            this.grpProxyUserAuthentication.Enabled = false;
            this.pnlProxySettings.Enabled = false;
            this.cbRememberMe.Enabled = false;
        }

        /// <summary>
        /// Clears the status message and enables the input controls
        /// </summary>
        private void Show_MessageInStatusLabel_ClearText()
        {
            // Re-enables the main groups, the buttons, the proxy check box panel and remember-me,
            // but not the proxy groups, which keep the state set during loading.
            this.picBoxStatus.Image = null;
            this.lblStatus.Text = string.Empty;
            this.grpScriptDetails.Enabled = true;
            this.grpManagerSettings.Enabled = true;
            this.pnlbtn.Enabled = true;
            this.pnlProxySettings.Enabled = true;
            this.cbRememberMe.Enabled = true;
        }

        /// <summary>
        /// Shows the exporting message and disables the input controls
        /// </summary>
        private void Show_MessageInStatusLabel_ExportingFile()
        {
            // The export variant disables cbProxySettings itself rather than its panel; the
            // finally block in TaskExport enables it again.
            this.picBoxStatus.Image = Resources.LoaderCircleBlue;
            this.lblStatus.Text = "Exporting the script file. Please wait...";
            this.grpScriptDetails.Enabled = false;
            this.grpManagerSettings.Enabled = false;
            this.cbProxySettings.Enabled = false;
            this.grpProxySettings.Enabled = false;
            this.grpProxyUserAuthentication.Enabled = false;
            this.cbRememberMe.Enabled = false;
            this.pnlbtn.Enabled = false;
        }

        /// <summary>
        /// Shows the export status in the main form
        /// </summary>
        private void Show_MessageInStatusLabel_AfterExport()
        {
            // Runs on the main form's thread through m_MainForm.Invoke in TaskExport, and sets
            // that form's status icon and texts.
            this.m_MainForm.StatusIcon.Image = Resources.Export;
            this.m_MainForm.statusLabel.Text = "File exported";
            this.m_MainForm.HintLabel.Text = "Resume recording or start playback.";
        }

        /// <summary>
        /// Lets the user enter another script name
        /// </summary>
        private void Enable_CredentialsForm()
        {
            // Called through Invoke after the user declines to replace the file; only the script
            // details group is enabled, and focus moves to the name box.
            this.grpScriptDetails.Enabled = true;
            bool focused = this.txtScriptName.Focus();
        }

        #endregion Status Label
    }
}
