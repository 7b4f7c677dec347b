/*
 * Runs a fixed-size Windows Forms dialog that collects the connection details for the zenroTia
 * Manager: address, protocol, port, user, password, and an optional proxy with an optional proxy
 * login. It first connects to list the user's scripts, then imports the chosen script into the
 * main recorder window. All slow work runs on one BackgroundWorker, chosen by a string argument:
 * "Autofill" when the form is shown, and afterwards the import button's own text, "Connect" or
 * "Import". Worker methods touch controls only through Invoke. Each one wraps its work in a helper
 * pair that disables the controls and later enables them again. Fields are prefilled from per-user
 * registry values, written when remember me is checked, or else from a setup ini file. Editing any
 * connection setting switches the button back to Connect and empties the script list.
 */
#region using directives

using zenroTia.Data.Interface;
using Microsoft.Win32;
using Recorder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

#endregion

namespace zenroTia.Recorder
{
    /// <summary>
    /// ScriptImportForm is used to import a webapp(web page) script from the zenroTia Manager
    /// and load it into the recorder for playback.
    /// </summary>
    public class ScriptImportForm : Form
    {
        #region Private Fields

        /// <summary>
        /// The single worker behind auto-fill, connect and import. IsBusy is checked before each
        /// start, so a request made while a job runs is dropped, and closing the form is refused
        /// while a job runs.
        /// </summary>
        BackgroundWorker worker;
        /// <summary>
        /// The command handed to the worker: "Autofill" when the form is shown, otherwise the
        /// import button's current text. Worker_DoWork matches it against "Connect" and "Import",
        /// and any other text makes the worker do nothing.
        /// </summary>
        private object argType;
        /// <summary>
        /// The recorder's main window, taken from MainForm.Instance in InitializeForm. A successful
        /// import resets it, enables its playback controls, loads the transactions into it and
        /// updates its status bar.
        /// </summary>
        private MainForm parentForm;
        /// <summary>
        /// Compared with the stored ManagerProtocol value. A stored value equal to this text, or no
        /// value at all, selects the HTTP button, and any other value selects HTTPS.
        /// </summary>
        private string actionProtocol = "HTTP";
        /// <summary>
        /// The placeholder item kept in the script list. It also marks "nothing selected", which
        /// ImportScriptFileFromManager rejects.
        /// </summary>
        private string defaultScriptName = "-- Select Script --";
        /// <summary>
        /// Written by ImportScriptFileFromManager on the worker thread and read by
        /// Worker_RunWorkerCompleted on the UI thread to decide whether the form closes.
        /// </summary>
        private bool importSucceeded;
        /// <summary>
        /// Key under HKEY_CURRENT_USER for the remembered settings. The values live in its child
        /// key named by registryPath.
        /// </summary>
        private string registrySubKey = @"SOFTWARE\zenroTia Enterprise\Web App Simulation";
        private string registryPath = "Import";
        /// <summary>
        /// Folder searched for eg_setup.ini when no registry entry exists. It is built in
        /// InitializeForm from the assembly location.
        /// </summary>
        private string iniPath = string.Empty;

        #endregion

        #region Designer Fields

        private IContainer components;
        private GroupBox grpManagerSettings;
        private Panel pnlProxySettings;
        private Label lblProxySettings;
        private CheckBox cbProxySettings;
        private GroupBox grpProxySettings;
        private Panel pnlProxyuserAuthentication;
        private Label lblProxyRequiresAuthentication;
        private CheckBox cbProxyUserAuthentication;
        private TextBox txtProxyPort;
        private GroupBox grpProxyUserAuthentication;
        private TextBox txtProxyUser;
        private TextBox txtProxyPwd;
        private Label lblProxyUser;
        private Label lblProxyPwd;
        private TextBox txtProxyIp;
        private Label lblProxyIp;
        private Label lblProxyPort;
        private Label lblScriptOwner;
        private TextBox txtPwd;
        private Label lblPwd;
        private TextBox txtUser;
        private Label lblUser;
        private TextBox txtPort;
        private Label lblPort;
        private GroupBox grpProtocol;
        private RadioButton rdoHttp;
        private RadioButton rdoHttps;
        private Label lblProtocol;
        private TextBox txtIP;
        private Label lblIP;
        private Panel pnlFooter;
        private Panel pnlbtn;
        private Button btnCancel;
        private Button btnReset;
        private Button btnImport;
        private Panel pnlFooterStatus;
        private PictureBox picBoxStatus;
        private Label lblStatus;
        private GroupBox grpScriptDetails;
        private Button btnHelp;
        private Label lblScriptName;
        private ComboBox cmbScriptName;
        private ToolTip helpTip;
        private Label lblRememberMe;
        private CheckBox cbRememberMe;

        #endregion

        #region Constructor

        /// <summary>
        /// ScriptImportForm constructor
        /// </summary>
        public ScriptImportForm()
        {
            // The designer setup must come first, because InitializeForm configures the controls
            // it creates. It also wires the changed handlers, so values that InitializeForm
            // changes already raise them.
            InitializeComponent(); //From Designer
            InitializeForm();
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Used to initialize the form
        /// </summary>
        public void InitializeForm()
        {
            // Any failure is reported in a message box and swallowed, so the constructor still
            // returns a form even if setup stops part way.
            try {
                //Common
                this.StartPosition = FormStartPosition.CenterScreen; //display the form at the center of the screen.
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Icon = Properties.Resources.FormIcon; //form icon

                // If this changes the check state, it raises rdoHttp_CheckedChanged, which runs
                // SwitchButtonText and sets the button text to Connect.
                rdoHttp.Checked = true; //by default http protocol is checked.
                txtPwd.PasswordChar = '●'; //masking
                txtProxyPwd.PasswordChar = '●'; //masking

                // The script group is enabled again only when the user confirms a successful
                // connect, or when an import attempt ends.
                grpScriptDetails.Enabled = false;   //disabling script details until user loads - through eg manager

                grpProxySettings.Enabled = false;   //disable proxy settings form by default
                grpProxyUserAuthentication.Enabled = false; //disable proxy settings form by default

                lblStatus.Text = string.Empty;

                // DropDownList blocks free typing, so cmbScriptName.Text is either the placeholder
                // or a name fetched from the manager. Sorted keeps the fetched names and the
                // placeholder in alphabetical order.
                cmbScriptName.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbScriptName.BackColor = Color.White;
                cmbScriptName.DropDownHeight = 65;
                cmbScriptName.Sorted = true;
                int index = cmbScriptName.Items.Add(defaultScriptName);
                cmbScriptName.SelectedItem = defaultScriptName;

                // Remember The Last successful user enetered parameter.
                string startupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).Split(new string[] { @"lib" }, StringSplitOptions.RemoveEmptyEntries)[0];
                // The assembly directory is cut at its first "lib" and agent\config is appended.
                // For example, C:\App\lib\bin splits to C:\App\ and gives C:\App\agent\config.
                iniPath = startupPath + @"agent\config";
                // Captured once here. Later import steps change this window through its own
                // Invoke.
                parentForm = MainForm.Instance;

                // DoWork runs on a pool thread. RunWorkerCompleted is raised back on the UI thread
                // that started the worker, where closing the form is allowed.
                worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

                Application.DoEvents();
            } catch(Exception ex) {
                MessageBox.Show("Initialize Form failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event triggered when the form is shown
        /// </summary>
        /// <param name="sender">Object of the ScriptImportForm</param>
        /// <param name="e"><seealso cref="EventArgs"/> instance</param>
        private void ScriptImportForm_Shown(object sender, EventArgs e)
        {
            // Auto-fill starts when the form is first shown rather than in the constructor, and
            // the registry and file reads run on the worker thread.
            argType = "Autofill";

            if(!worker.IsBusy) {
                worker.RunWorkerAsync(argType); //Control is passed to Worker_DoWork()
            }
        }

        /// <summary>
        /// Form Load for auto-filling form fields
        /// </summary>
        private void FormLoadValues()
        {
            // This runs on the worker thread. Status and enable changes and the loaded values go
            // through Invoke so they run on the UI thread.
            try {
                // OnLoading disables the groups before any value is loaded. The loaders then
                // enable the proxy groups themselves when they fill proxy values, and OnLoaded
                // leaves those groups alone, so that state survives.
                this.Invoke(new MethodInvoker(OnLoading));

                // The key is opened read-only. A null result means nothing is saved, either never
                // or because DeleteCredentials removed it, and the code falls back to the ini.
                RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registrySubKey + @"\" + registryPath);

                // The key is passed into this UI-thread delegate and closed there after reading.
                // The switch has only a default case, so its body runs for any registryPath value.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    if(rk != null) {
                        switch(registryPath) {
                            default:
                                LoadRegistryValues(rk); //Load the values from registry
                                // A registry entry is written only when remember me is checked at
                                // a successful import, so the box is checked again to match.
                                cbRememberMe.Checked = true; //Check remember me check box
                                rk.Close();
                                break;
                        }
                    } else {
                        // Reached only when no registry entry exists. The ini path does not touch
                        // remember me.
                        LoadSetupIni(); //If not found in registry, load from setupini
                    }
                }));

                // Re-enables the manager group, the buttons, the proxy checkbox panel and remember
                // me. The script group stays disabled until a connect is confirmed.
                this.Invoke(new MethodInvoker(OnLoaded));
            } catch(Exception ex) {
                MessageBox.Show("Form Auto-fill failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Load the key values from windows registry
        /// </summary>
        /// <param name="rk">Registry subkey instance</param>
        private void LoadRegistryValues(RegistryKey rk)
        {
            // Fills the fields from the value names that SaveCredentials writes. Convert.ToString
            // turns a missing value (null) into an empty string, so absent values give empty
            // fields.
            try {
                if(rk != null) {
                    switch(registryPath) {
                        default:
                            txtIP.Text = Convert.ToString(rk.GetValue("ManagerIp"));
                            string protocol = Convert.ToString(rk.GetValue("ManagerProtocol"));

                            // Example: a stored "HTTP", or no stored value, selects HTTP, while a
                            // stored "HTTPS" differs from actionProtocol and selects HTTPS.
                            if(string.IsNullOrEmpty(protocol) || protocol.Equals(actionProtocol)) {
                                rdoHttp.Checked = true;
                            } else {
                                rdoHttps.Checked = true;
                            }

                            txtPort.Text = Convert.ToString(rk.GetValue("ManagerPort"));
                            txtUser.Text = Convert.ToString(rk.GetValue("ManagerUserName"));
                            // SaveCredentials stores the password through Crypt.Encrypt, and it is
                            // read back through Crypt.Decrypt, so the two must stay paired.
                            txtPwd.Text = zenroTia.Common.Config.Crypt.Decrypt(Convert.ToString(rk.GetValue("ManagerPwd")));
                            bool isProxySet = false;
                            // SaveCredentials stores the flag as the text True, which TryParse
                            // reads back. A missing or unparseable value leaves isProxySet false,
                            // and the proxy fields untouched.
                            bool proxyFlagStatus = Boolean.TryParse(Convert.ToString(rk.GetValue("IsProxySet")), out isProxySet);

                            if(isProxySet) {
                                // Setting Checked from code raises CheckedChanged but not Click,
                                // so the group is enabled here rather than by
                                // cbProxySettings_Click.
                                cbProxySettings.Checked = isProxySet;
                                grpProxySettings.Enabled = true;
                                txtProxyIp.Text = Convert.ToString(rk.GetValue("ProxyIp"));
                                txtProxyPort.Text = Convert.ToString(rk.GetValue("ProxyPort"));

                                bool isProxyAuthenticationRequired = false;
                                // Read only when a proxy is set, because SaveCredentials writes
                                // the authentication values only under a proxy.
                                bool proxyAuthFlagStatus = Boolean.TryParse(Convert.ToString(rk.GetValue("IsProxyAuthenticationRequired")), out isProxyAuthenticationRequired);

                                if(isProxyAuthenticationRequired) {
                                    cbProxyUserAuthentication.Checked = isProxyAuthenticationRequired;
                                    grpProxyUserAuthentication.Enabled = true;
                                    txtProxyUser.Text = Convert.ToString(rk.GetValue("ProxyUserName"));
                                    txtProxyPwd.Text = zenroTia.Common.Config.Crypt.Decrypt(Convert.ToString(rk.GetValue("ProxyPwd")));
                                }
                            }
                            
                            break;
                    }
                }
            } catch(Exception ex) {
                MessageBox.Show("Load Registry Values failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Load the configuration details stored in the setup ini
        /// </summary>
        private void LoadSetupIni()
        {
            try {
                //Read setupini values
                string iniFile = iniPath + @"\eg_setup.ini";

                // A missing folder, file or section simply ends the method and leaves the fields
                // as they are. The file read is eg_setup.ini inside iniPath.
                if(Directory.Exists(iniPath)) {
                    switch(registryPath) {
                        default:
                            if(File.Exists(iniFile)) {
                                zenroTia.Common.Config.IniConfiguration iniFileConfig = new zenroTia.Common.Config.IniConfiguration(iniFile);

                                List<string> sections = iniFileConfig.GetSections();
                                if(sections != null) {
                                    if(sections.Count > 0) {
                                        //getting the section name & pass that sectionname to the ini values as subsequent parameter
                                        string sectionName = sections[0]; //getting only 1 section based on source type

                                        bool isProtocolHttps = false;

                                        // A missing or non-boolean "ssl" value parses as false and
                                        // selects HTTP.
                                        bool protocolFlag = Boolean.TryParse(iniFileConfig.ReadValue(sectionName, "ssl"), out isProtocolHttps);

                                        if(isProtocolHttps) {
                                            rdoHttps.Checked = true;
                                        } else {
                                            rdoHttp.Checked = true;
                                        }

                                        txtIP.Text = iniFileConfig.ReadValue(sectionName, "manager");
                                        txtPort.Text = iniFileConfig.ReadValue(sectionName, "port");

                                        // A non-empty proxyHost turns the proxy section on and
                                        // fills it. An empty or missing one leaves the proxy
                                        // settings off.
                                        if(!string.IsNullOrEmpty(iniFileConfig.ReadValue(sectionName, "proxyHost"))) {
                                            cbProxySettings.Checked = true;
                                            grpProxySettings.Enabled = true;
                                            txtProxyIp.Text = iniFileConfig.ReadValue(sectionName, "proxyHost");
                                            txtProxyPort.Text = iniFileConfig.ReadValue(sectionName, "proxyPort");

                                            if(!string.IsNullOrEmpty(iniFileConfig.ReadValue(sectionName, "proxyUsername"))) {
                                                cbProxyUserAuthentication.Checked = true;
                                                grpProxyUserAuthentication.Enabled = true;
                                                txtProxyUser.Text = iniFileConfig.ReadValue(sectionName, "proxyUsername");

                                                // Unlike the other keys, the password is looked up
                                                // with the one-argument ReadValue rather than with
                                                // sectionName. Backslashes are stripped before
                                                // DecryptOld, a separate routine from the Decrypt
                                                // used for registry values.
                                                string proxyPassword = iniFileConfig.ReadValue("ProxyPassword");
                                                txtProxyPwd.Text = zenroTia.Common.Config.Crypt.DecryptOld(proxyPassword.Replace(@"\", string.Empty));
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            } catch(Exception ex) {
                MessageBox.Show("Load SetupIni failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Events

        #region MouseEvents

        /// <summary>
        /// Deactivating hides the balloon when the pointer leaves. MouseEnter turns it on again and
        /// reapplies all its settings each time.
        /// </summary>
        private void HelpButton_MouseLeave(object sender, EventArgs e)
        {
            helpTip.Active = false;
        }

        private void HelpButton_MouseEnter(object sender, EventArgs e)
        {
            try {
                helpTip.Active = true;
                helpTip.IsBalloon = true;
                // The balloon appears 250 milliseconds after the pointer enters the help button.
                helpTip.InitialDelay = 250;
                helpTip.ToolTipTitle = "Script Name";
                helpTip.SetToolTip(btnHelp, "Select the script to import from the zenroTia Manager.");
            } catch(Exception ex) {
                MessageBox.Show("Mouse Enter failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Proxy Settings

        private void cbProxySettings_Click(object sender, EventArgs e)
        {
            try {
                // Click, unlike CheckedChanged, is raised only by user clicks, so code that sets
                // Checked must enable the group itself. Disabling this group also disables the
                // nested authentication group inside it.
                if(cbProxySettings.Checked) {
                    grpProxySettings.Enabled = true;
                } else {
                    grpProxySettings.Enabled = false;
                }
            } catch(Exception ex) {
                MessageBox.Show("ProxySettings failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbProxyUserAuthentication_Click(object sender, EventArgs e)
        {
            try {
                // Same pattern for the nested authentication group. It is usable only while
                // grpProxySettings is enabled too, because a disabled parent disables its
                // children.
                if(cbProxyUserAuthentication.Checked) {
                    grpProxyUserAuthentication.Enabled = true;
                } else {
                    grpProxyUserAuthentication.Enabled = false;
                }
            } catch(Exception ex) {
                MessageBox.Show("ProxyUserAuthentication failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Connect / Import

        /// <summary>
        /// Connect / Import Button Action Event
        /// </summary>
        /// <param name="sender">Import Button Object</param>
        /// <param name="e">EventArgs Instance</param>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try {
                // The button text picks the job: "Connect" lists the scripts and "Import" fetches
                // the selected one. Only SwitchButtonText and a confirmed connect change that
                // text.
                argType = btnImport.Text;

                // A click while the worker is busy is ignored without any message.
                if(!worker.IsBusy) {
                    worker.RunWorkerAsync(argType); //Control is passed to Worker_DoWork()
                }
            } catch(Exception ex) {
                MessageBox.Show("Import failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Connect with zenroTia Manager Agents
        /// </summary>
        private void ConnectToeGManager()
        {
            // With the proxy box unchecked, these defaults (port 80, empty host and credentials,
            // both flags false) are what reach GetScriptFiles.
            bool proxyFlag = false;
            bool proxyServerCredentialFlag = false;
            string proxyIPAddress = string.Empty;
            int proxyPort = 80;
            string proxyUsername = string.Empty;
            string proxyPassword = string.Empty;

            try {
                // The fields are checked and read on the UI thread, because this runs on the
                // worker thread. A failed check returns from the delegate before fieldsRead is
                // set, and the connect ends there.
                bool fieldsRead = false;
                string userName = string.Empty, password = string.Empty, url = string.Empty;
                this.Invoke(new MethodInvoker(delegate ()
                {
                    //Automation for negative validations
                    if(string.IsNullOrEmpty(txtIP.Text) ||
                        string.IsNullOrEmpty(txtPort.Text) ||
                        string.IsNullOrEmpty(txtUser.Text) || string.IsNullOrEmpty(txtPwd.Text)) {
                        // Checks run in a fixed order and stop at the first failure: required
                        // fields, user-name characters, proxy fields, manager port, then proxy
                        // port.
                        MessageBox.Show("Please enter valid information in all the fields, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //validate username
                    if(!InputValidator.IsValidUserName(txtUser.Text.Trim())) {
                        MessageBox.Show("Invalid characters in user name. These characters colon(:), asterisk(*), question mark(?), pipe(|), angle brackets(<>), double quotes(\"), hat(^), tilde(~), parenthesis(), comma(,) and semi-colon(;) are not allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Focus moves to the field that failed, as it also does for the two port
                        // checks below.
                        this.ActiveControl = txtUser;
                        return;
                    }

                    #region Proxy Validation

                    //validate proxy
                    if(cbProxySettings.Checked) {
                        if(string.IsNullOrEmpty(txtProxyIp.Text) || string.IsNullOrEmpty(txtProxyPort.Text)) {
                            MessageBox.Show("Please enter proxy details, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        } else {
                            if(cbProxyUserAuthentication.Checked) {
                                if(string.IsNullOrEmpty(txtProxyUser.Text) || string.IsNullOrEmpty(txtProxyPwd.Text)) {
                                    MessageBox.Show("Please enter proxy credentials, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                    }

                    //validate eg manager port number
                    if(!InputValidator.ValidPort(txtPort.Text.Trim())) {
                        // Both ports pass InputValidator.ValidPort before the Convert.ToInt32
                        // calls further down read them.
                        DialogResult dialogResult = MessageBox.Show("Please enter valid port number, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.ActiveControl = txtPort;
                        return;
                    } else {
                        if(cbProxySettings.Checked) {
                            //validate proxy port number
                            if(!InputValidator.ValidPort(txtProxyPort.Text.Trim())) {
                                DialogResult dialogResult = MessageBox.Show("Please enter valid proxy port number, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                this.ActiveControl = txtProxyPort;
                                return;
                            }
                        }
                    }

                    #endregion

                    // OnImporting disables the form and empties the script list before the fields
                    // are read, so the list is refilled only from this connect's results.
                    OnImporting();

                    userName = txtUser.Text.Trim();
                    password = txtPwd.Text.Trim();
                    string protocol = string.Empty;

                    if(rdoHttp.Checked) {
                        // The lowercased button text becomes the scheme passed to GetMgrUrl; for
                        // example, a button reading HTTPS gives https.
                        protocol = rdoHttp.Text.ToLower();
                    } else {
                        protocol = rdoHttps.Text.ToLower();
                    }

                    string ipAddress = txtIP.Text.Trim();
                    int port = Convert.ToInt32(txtPort.Text.Trim());

                    url = InputValidator.GetMgrUrl(protocol, ipAddress, port);

                    if(cbProxySettings.Checked) {
                        proxyFlag = true;
                        proxyIPAddress = txtProxyIp.Text.Trim();
                        proxyPort = Convert.ToInt32(txtProxyPort.Text.Trim());

                        if(cbProxyUserAuthentication.Checked) {
                            proxyServerCredentialFlag = true;
                            proxyUsername = txtProxyUser.Text.Trim();
                            proxyPassword = txtProxyPwd.Text.Trim();
                        }
                    }
                    fieldsRead = true;
                }));
                // Returning here still runs the finally block, which invokes Imported and
                // re-enables the controls.
                if(!fieldsRead) {
                    return;
                }

                string argError = string.Empty;

                // From here the code runs on the worker thread, so the call to the manager does
                // not block the form.
                XmlDataSource _XmlDataSource = new zenroTia.Data.Interface.XmlDataSource(url, userName, password);

                // Success requires both a returned document and an empty argError. Otherwise
                // argError becomes the message shown to the user.
                XmlDocument xmlDoc = _XmlDataSource.GetScriptFiles(proxyFlag, proxyIPAddress, proxyPort, proxyServerCredentialFlag, proxyUsername, proxyPassword, out argError);

                if(xmlDoc != null && string.IsNullOrEmpty(argError)) {
                    //Extract Script Name For Displaying In Combobox//
                    ManagerDataReader reader = new ManagerDataReader();
                    bool flag = reader.LoadXmlFile(xmlDoc);
                    // The listed names are the ones GetScriptFileNames returns for the entered
                    // user name. A null or empty list gives the "not available" message.
                    List<string> collectScriptFiles = reader.GetScriptFileNames(userName);

                    if(collectScriptFiles != null && collectScriptFiles.Count > 0) {
                        //diplay script name in combobox
                        this.Invoke(new MethodInvoker(delegate ()
                        {
                            // OnImporting emptied the list, so it now holds the placeholder plus
                            // exactly these names, sorted together.
                            cmbScriptName.Items.AddRange(collectScriptFiles.ToArray());
                            DialogResult dialogResult = MessageBox.Show("Connection succeeded. \nPlease select the script and import.", this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                            // Only OK enables the script group and switches the button to Import.
                            // Cancel leaves it on Connect, so the next click connects again.
                            if(DialogResult.OK == dialogResult) {
                                grpScriptDetails.Enabled = true;
                                btnImport.Text = "Import";
                            }
                        }));
                    } else {
                        MessageBox.Show("Script(s) not available for this user.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
                    // The two manager phrases are matched case-insensitively by lowercasing and
                    // mapped to one message. Any other error text is shown as returned.
                    if(argError.ToLower().Contains("user cannot perform the administration activities") || argError.ToLower().Contains("user does not have privilege to do this administration activity")) {
                        MessageBox.Show("User does not have privilege to do this administration activity.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } else {
                        MessageBox.Show(argError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            } catch(Exception ex) {
                MessageBox.Show("ConnectToeGManager failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                //Enable the controls
                this.Invoke(new MethodInvoker(Imported));
            }
        }

        /// <summary>
        /// Import script files from manager
        /// </summary>
        private void ImportScriptFileFromManager()
        {
            #region Local Fields

            bool proxyFlag = false;
            bool proxyServerCredentialFlag = false;
            string proxyIPAddress = string.Empty;
            int proxyPort = 80;
            string proxyUsername = string.Empty;
            string proxyPassword = string.Empty;
            // Cleared first, so Worker_RunWorkerCompleted reacts only to this import's own result.
            importSucceeded = false;

            #endregion

            try {
                // The fields are checked and read on the UI thread, because this runs on the
                // worker thread. A failed check returns from the delegate before fieldsRead is
                // set, and the import ends there.
                bool fieldsRead = false;
                string userName = string.Empty, password = string.Empty, url = string.Empty, scriptName = string.Empty;
                this.Invoke(new MethodInvoker(delegate ()
                {
                    // With a DropDownList the text is either the placeholder or a fetched name, so
                    // a match here means no script was chosen.
                    if(cmbScriptName.Text.Equals(defaultScriptName)) {
                        MessageBox.Show("Please select a valid script, and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bool focus = cmbScriptName.Focus();
                        return;
                    }

                    // Unlike OnImporting, Importing keeps the script list, because the selected
                    // name is read just below.
                    Importing();

                    userName = txtUser.Text.Trim();
                    password = txtPwd.Text.Trim();
                    string protocol = string.Empty;

                    if(rdoHttp.Checked) {
                        protocol = rdoHttp.Text.ToLower();
                    } else {
                        protocol = rdoHttps.Text.ToLower();
                    }

                    string ipAddress = txtIP.Text.Trim();
                    int port = Convert.ToInt32(txtPort.Text.Trim());

                    // The URL and proxy values are rebuilt from the fields. Every connection-field
                    // edit resets the button to Connect, so reaching this path means they match
                    // the settings the list was fetched with.
                    url = InputValidator.GetMgrUrl(protocol, ipAddress, port);

                    if(cbProxySettings.Checked) {
                        proxyFlag = true;
                        proxyIPAddress = txtProxyIp.Text.Trim();
                        proxyPort = Convert.ToInt32(txtProxyPort.Text.Trim());

                        if(cbProxyUserAuthentication.Checked) {
                            proxyServerCredentialFlag = true;
                            proxyUsername = txtProxyUser.Text.Trim();
                            proxyPassword = txtProxyPwd.Text.Trim();
                        }
                    }

                    scriptName = cmbScriptName.Text;
                    fieldsRead = true;
                }));
                if(!fieldsRead) {
                    return;
                }

                string argError = string.Empty;

                XmlDataSource _XmlDataSource = new zenroTia.Data.Interface.XmlDataSource(url, userName, password);

                // The chosen name is sent unchanged along with the same proxy values the connect
                // used.
                XmlDocument xmlDoc = _XmlDataSource.ImportScriptFile(scriptName, proxyFlag, proxyIPAddress, proxyPort, proxyServerCredentialFlag, proxyUsername, proxyPassword, out argError);

                if(xmlDoc != null && string.IsNullOrEmpty(argError)) {
                    DataReader _DataReader = new zenroTia.Data.Interface.DataReader();
                    // A false result gives the "Invalid Xml File" message, and the recorder window
                    // is left untouched.
                    bool loadStatus = _DataReader.LoadXmlFile(xmlDoc);
                    if(loadStatus) {
                        //prepare the recorder window for the imported script
                        parentForm.Invoke(new Action(delegate ()
                        {
                            parentForm.ResetState();
                            parentForm.PlayButton.Enabled = true;
                            parentForm.PlayMenuItem.Enabled = true;
                        }));

                        // The recorder has already been reset and its play controls enabled before
                        // this call, whatever it returns.
                        importSucceeded = parentForm.LoadTransactions(_DataReader);
                        if(importSucceeded) {
                            // Remember me is applied only after a successful load. Checked writes
                            // the current fields to the registry; unchecked deletes any saved
                            // entry, so the next auto-fill falls back to the ini.
                            if(cbRememberMe.Checked) {
                                SaveCredentials();
                            } else {
                                DeleteCredentials();
                            }

                            //Statusbar update
                            parentForm.Invoke(new Action(delegate ()
                            {
                                parentForm.StatusIcon.Image = global::zenroTia.Recorder.Properties.Resources.Import;
                                parentForm.statusLabel.Text = "File imported";
                                parentForm.HintLabel.Text = "Resume recording or start playback.";
                            }));
                        } else {
                            MessageBox.Show("Script file could not be imported due to invalid format.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    } else {
                        MessageBox.Show("Invalid Xml File.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
                    MessageBox.Show(argError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } catch(Exception ex) {
                MessageBox.Show("Import Script From eGManager failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                //Enable the controls, close the form once the script is loaded
                this.Invoke(new MethodInvoker(delegate ()
                {
                    // Unlike Imported, this also re-enables the script group, so after a failed
                    // import another script can be picked. After a success the form closes in
                    // Worker_RunWorkerCompleted.
                    picBoxStatus.Image = null;
                    lblStatus.Text = string.Empty;
                    grpScriptDetails.Enabled = true;
                    grpManagerSettings.Enabled = true;
                    cbProxySettings.Enabled = true;

                    if(cbProxySettings.Checked) {
                        grpProxySettings.Enabled = true;

                        if(cbProxyUserAuthentication.Checked) {
                            grpProxyUserAuthentication.Enabled = true;
                        }
                    }

                    cbRememberMe.Enabled = true;
                    lblRememberMe.Enabled = true;
                    pnlbtn.Enabled = true;
                }));
            }
        }

        /// <summary>
        /// Save the remember me credentials in windows registry
        /// </summary>
        private void SaveCredentials()
        {
            // Writes one value per field, using the same names LoadRegistryValues reads. The
            // protocol keeps the button's own casing so it can be compared with actionProtocol.
            try {
                string protocol = string.Empty;

                //Load actual protocol not in text case
                if(rdoHttp.Checked) {
                    protocol = rdoHttp.Text;
                } else {
                    protocol = rdoHttps.Text;
                }

                // CreateSubKey opens the key for writing and creates it if it does not exist.
                RegistryKey rkSubKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registrySubKey + @"\" + registryPath);

                if(rkSubKey != null) {
                    //delete subkey values
                    foreach(string valueName in rkSubKey.GetValueNames()) {
                        rkSubKey.DeleteValue(valueName);
                    }

                    //create subkey values
                    switch(registryPath) {
                        default:
                            rkSubKey.SetValue("ManagerIp", txtIP.Text.Trim());
                            rkSubKey.SetValue("ManagerProtocol", protocol);
                            rkSubKey.SetValue("ManagerPort", txtPort.Text.Trim());
                            rkSubKey.SetValue("ManagerUserName", txtUser.Text.Trim());
                            rkSubKey.SetValue("ManagerPwd", zenroTia.Common.Config.Crypt.Encrypt(txtPwd.Text.Trim()));

                            if(cbProxySettings.Checked) {
                                // The proxy values are written only when host and port are both
                                // filled, and the authentication values only when user and
                                // password are both filled.
                                if(!string.IsNullOrEmpty(txtProxyIp.Text) && !string.IsNullOrEmpty(txtProxyPort.Text)) {
                                    // A bool is stored as its text form, True, which
                                    // Boolean.TryParse in LoadRegistryValues accepts.
                                    rkSubKey.SetValue("IsProxySet", cbProxySettings.Checked);
                                    rkSubKey.SetValue("ProxyIp", txtProxyIp.Text.Trim());
                                    rkSubKey.SetValue("ProxyPort", txtProxyPort.Text.Trim());

                                    if(cbProxyUserAuthentication.Checked) {
                                        if(!string.IsNullOrEmpty(txtProxyUser.Text) && !string.IsNullOrEmpty(txtProxyPwd.Text)) {
                                            rkSubKey.SetValue("IsProxyAuthenticationRequired", cbProxyUserAuthentication.Checked);
                                            rkSubKey.SetValue("ProxyUserName", txtProxyUser.Text.Trim());
                                            rkSubKey.SetValue("ProxyPwd", zenroTia.Common.Config.Crypt.Encrypt(txtProxyPwd.Text.Trim()));
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    rkSubKey.Close();
                }
            } catch(Exception ex) {
                MessageBox.Show("SaveCredential failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delete the credentials from windows registry
        /// </summary>
        private void DeleteCredentials()
        {
            try {
                // The parent key is opened writable, because removing a child key needs write
                // access to its parent.
                RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registrySubKey + @"\", true);
                if(rk != null) {
                    switch(registryPath) {
                        default:
                            // Passing false means a child key that does not exist raises no error.
                            rk.DeleteSubKeyTree(registryPath, false);
                            break;
                    }

                    rk.Close();
                }
            } catch(Exception ex) {
                MessageBox.Show("DeleteCredentials failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Switch the button text back to Connect
        /// </summary>
        private void SwitchButtonText()
        {
            try {
                // Runs on every edit of a connection field, proxy box or protocol button,
                // including edits made by auto-fill and Reset. Any such change sends the user back
                // to Connect and discards the fetched list.
                btnImport.Text = "Connect";
                grpScriptDetails.Enabled = false;

                ResetScriptCombobox(); //clear the script name combobox
            } catch(Exception ex) {
                MessageBox.Show("SwitchButtonText failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Text change events - triggering SwitchButtonText

        #region Manager Connection Settings Text Changed

        private void txtIP_TextChanged(object sender, EventArgs e)
        {
            // Each handler in these two regions is wired to one control in InitializeComponent and
            // only calls SwitchButtonText.
            SwitchButtonText();
        }

        private void rdoHttp_CheckedChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void rdoHttps_CheckedChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtUser_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtPwd_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        #endregion

        #region Proxy Server Credentials Text Changed

        /// <summary>
        /// Both proxy check boxes also have Click handlers that enable their groups. CheckedChanged
        /// here only resets the connect state.
        /// </summary>
        private void cbProxySettings_CheckedChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void cbProxyUserAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtProxyIp_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtProxyPort_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtProxyUser_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        private void txtProxyPwd_TextChanged(object sender, EventArgs e)
        {
            SwitchButtonText();
        }

        #endregion

        #endregion

        #region BGWorker

        /// <summary>
        /// BACKGROUND WORKER DOWORK EVENT
        /// used to handle events in BG worker perform method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try {
                // e.Argument is the string passed to RunWorkerAsync, and Equals compares by value,
                // so the button text must match exactly, case included. Each called method catches
                // its own errors.
                if(e.Argument.Equals("Autofill")) {
                    FormLoadValues();
                } else if(e.Argument.Equals("Connect")) {
                    ConnectToeGManager();
                } else if(e.Argument.Equals("Import")) {
                    ImportScriptFileFromManager();
                }
            } catch(Exception ex) {
                MessageBox.Show("BgWorker DoWork failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// RUNWORKCOMPLETED EVENT
        /// used to handle events in BG worker perform method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // IsBusy is already false when this event runs, so ScriptImportForm_FormClosing does
            // not cancel the Close below.
            Exception workerException = e.Error;
            // The form is closed only after a successful load, once the worker is done. On any
            // failure it stays open with its controls re-enabled so the user can retry.
            if(importSucceeded)
                Close();
        }

        #endregion

        #region Button Actions

        /// <summary>
        /// Reset Button Action Event
        /// </summary>
        /// <param name="sender">Reset Button Object</param>
        /// <param name="e">EventArgs Instance</param>
        private void btnReset_Click(object sender, EventArgs e)
        {
            try {
                // Clears every text box and unchecks every check box, remember me included. Each
                // change raises the changed handlers, which reset the button to Connect.
                ClearControlTextboxes(this);

                rdoHttp.Checked = true;
                // Set directly, because unchecking from code does not raise the Click handlers
                // that would otherwise disable these groups.
                grpProxySettings.Enabled = false;
                grpProxyUserAuthentication.Enabled = false;

                ResetScriptCombobox(); //clear the script name combobox
            } catch(Exception ex) {
                MessageBox.Show("Reset failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clear all the textboxes from the given form
        /// </summary>
        /// <param name="Parent">Parent Control of the activated form</param>
        private void ClearControlTextboxes(Control Parent)
        {
            try {
                // Text boxes and check boxes are changed and not searched further. Every other
                // control, such as a group box or panel, is searched for children, which leaves
                // radio buttons and the combo box for btnReset_Click to reset.
                foreach(Control childControl in Parent.Controls) {
                    if(childControl is TextBox) {
                        ((TextBox)childControl).Clear();
                    } else if(childControl is CheckBox) {
                        ((CheckBox)childControl).Checked = false;
                    } else {
                        ClearControlTextboxes(childControl);
                    }
                }
            } catch(Exception) {
                // The rethrow sends any failure up to btnReset_Click, which reports it.
                throw;
            }
        }

        /// <summary>
        /// Clear the combobox items and set to default script name,
        /// returns only the default script name, front end
        /// </summary>
        private void ResetScriptCombobox()
        {
            // Leaves exactly one item, the placeholder, and selects it.
            cmbScriptName.Items.Clear();
            int index = cmbScriptName.Items.Add(defaultScriptName);
            cmbScriptName.SelectedItem = defaultScriptName;
        }


        /// <summary>
        /// Cancel Button Action
        /// </summary>
        /// <param name="sender">Cancel button object</param>
        /// <param name="e">EventArgs Instance</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try {
                // Close passes through ScriptImportForm_FormClosing, which cancels it while the
                // worker is busy.
                Close();
                this.Dispose();
            } catch(Exception ex) {
                MessageBox.Show("Cancel failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Form closing event
        /// </summary>
        /// <param name="sender">ScriptImportForm Object</param>
        /// <param name="e">FormClosing Instance</param>
        private void ScriptImportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try {
                // Covers every close, including the window's close box. While a job runs, the
                // current status text is shown if there is one and the close is cancelled.
                if(worker.IsBusy) {
                    string statusBarMessage = lblStatus.Text;

                    if(!string.IsNullOrEmpty(statusBarMessage)) {
                        MessageBox.Show(statusBarMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    e.Cancel = true;
                }
            } catch(Exception ex) {
                MessageBox.Show("Script Import Form Closing failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #endregion

        #region Enable / Disable Controls

        /// <summary>
        /// On Loading Setting Up The Controls
        /// </summary>
        private void OnLoading()
        {
            // Invoked from FormLoadValues on the UI thread before loading, and paired with
            // OnLoaded.
            picBoxStatus.Image = global::zenroTia.Recorder.Properties.Resources.LoaderCircleBlue;
            lblStatus.Text = "Loading zenroTia Manager details. Please wait...";
            grpScriptDetails.Enabled = false;
            grpManagerSettings.Enabled = false;
            pnlbtn.Enabled = false;
            grpProxySettings.Enabled = false;
            grpProxyUserAuthentication.Enabled = false;
            pnlProxySettings.Enabled = false;
            cbRememberMe.Enabled = false;
        }

        /// <summary>
        /// On Loaded Setting Up The Controls
        /// </summary>
        private void OnLoaded() //After Auto Fill
        {
            // Leaves the script group and the proxy groups as they are, so the state set by the
            // loaders stands.
            picBoxStatus.Image = null;
            lblStatus.Text = string.Empty;
            grpManagerSettings.Enabled = true;
            pnlbtn.Enabled = true;
            pnlProxySettings.Enabled = true;
            cbRememberMe.Enabled = true;
        }

        /// <summary>
        /// On Connecting Setting Up The Controls
        /// </summary>
        private void OnImporting() //While connecting to zenroTia Manager
        {
            // Invoked from ConnectToeGManager and paired with Imported in its finally block. It
            // also empties the script list for the coming results.
            picBoxStatus.Image = global::zenroTia.Recorder.Properties.Resources.LoaderCircleBlue;
            lblStatus.Text = "Connecting to zenroTia Manager. Please wait...";
            grpScriptDetails.Enabled = false;
            grpManagerSettings.Enabled = false;
            cbProxySettings.Enabled = false;
            grpProxySettings.Enabled = false;
            grpProxyUserAuthentication.Enabled = false;
            cbRememberMe.Enabled = false;
            lblRememberMe.Enabled = false;
            pnlbtn.Enabled = false;
            ResetScriptCombobox(); //clear the script name combobox
        }

        /// <summary>
        /// On Connected Setting UP The Controls
        /// </summary>
        private void Imported()
        {
            // Re-enables the proxy groups only when their boxes are checked, keeping them in step
            // with the check state. The script group is left for a confirmed connect to enable.
            picBoxStatus.Image = null;
            lblStatus.Text = string.Empty;
            grpManagerSettings.Enabled = true;
            cbProxySettings.Enabled = true;

            if(cbProxySettings.Checked) {
                grpProxySettings.Enabled = true;

                if(cbProxyUserAuthentication.Checked) {
                    grpProxyUserAuthentication.Enabled = true;
                }
            }

            cbRememberMe.Enabled = true;
            lblRememberMe.Enabled = true;
            pnlbtn.Enabled = true;
        }

        /// <summary>
        /// On Importing and Loding Script Setting Up The Controls
        /// </summary>
        private void Importing()
        {
            // Invoked from ImportScriptFileFromManager, and undone by that method's finally block.
            picBoxStatus.Image = global::zenroTia.Recorder.Properties.Resources.LoaderCircleBlue;
            lblStatus.Text = "Importing the script file. Please wait...";
            grpScriptDetails.Enabled = false;
            grpManagerSettings.Enabled = false;
            cbProxySettings.Enabled = false;
            grpProxySettings.Enabled = false;
            grpProxyUserAuthentication.Enabled = false;
            cbRememberMe.Enabled = false;
            lblRememberMe.Enabled = false;
            pnlbtn.Enabled = false;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the help tooltip, so it is released here along with
            // the form.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies their layout and text from the form's resources, and wires
        /// the handlers. The TextChanged and CheckedChanged wiring here is what makes any edit
        /// reset the button to Connect.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptImportForm));
            this.grpManagerSettings = new System.Windows.Forms.GroupBox();
            this.pnlProxySettings = new System.Windows.Forms.Panel();
            this.lblProxySettings = new System.Windows.Forms.Label();
            this.cbProxySettings = new System.Windows.Forms.CheckBox();
            this.grpProxySettings = new System.Windows.Forms.GroupBox();
            this.pnlProxyuserAuthentication = new System.Windows.Forms.Panel();
            this.lblProxyRequiresAuthentication = new System.Windows.Forms.Label();
            this.cbProxyUserAuthentication = new System.Windows.Forms.CheckBox();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.grpProxyUserAuthentication = new System.Windows.Forms.GroupBox();
            this.txtProxyUser = new System.Windows.Forms.TextBox();
            this.txtProxyPwd = new System.Windows.Forms.TextBox();
            this.lblProxyUser = new System.Windows.Forms.Label();
            this.lblProxyPwd = new System.Windows.Forms.Label();
            this.txtProxyIp = new System.Windows.Forms.TextBox();
            this.lblProxyIp = new System.Windows.Forms.Label();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.lblScriptOwner = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.grpProtocol = new System.Windows.Forms.GroupBox();
            this.rdoHttp = new System.Windows.Forms.RadioButton();
            this.rdoHttps = new System.Windows.Forms.RadioButton();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblIP = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.pnlbtn = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.pnlFooterStatus = new System.Windows.Forms.Panel();
            this.picBoxStatus = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.grpScriptDetails = new System.Windows.Forms.GroupBox();
            this.cmbScriptName = new System.Windows.Forms.ComboBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblScriptName = new System.Windows.Forms.Label();
            this.helpTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblRememberMe = new System.Windows.Forms.Label();
            this.cbRememberMe = new System.Windows.Forms.CheckBox();
            this.grpManagerSettings.SuspendLayout();
            this.pnlProxySettings.SuspendLayout();
            this.grpProxySettings.SuspendLayout();
            this.pnlProxyuserAuthentication.SuspendLayout();
            this.grpProxyUserAuthentication.SuspendLayout();
            this.grpProtocol.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlbtn.SuspendLayout();
            this.pnlFooterStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).BeginInit();
            this.grpScriptDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpManagerSettings
            // 
            this.grpManagerSettings.Controls.Add(this.pnlProxySettings);
            this.grpManagerSettings.Controls.Add(this.grpProxySettings);
            this.grpManagerSettings.Controls.Add(this.lblScriptOwner);
            this.grpManagerSettings.Controls.Add(this.txtPwd);
            this.grpManagerSettings.Controls.Add(this.lblPwd);
            this.grpManagerSettings.Controls.Add(this.txtUser);
            this.grpManagerSettings.Controls.Add(this.lblUser);
            this.grpManagerSettings.Controls.Add(this.txtPort);
            this.grpManagerSettings.Controls.Add(this.lblPort);
            this.grpManagerSettings.Controls.Add(this.grpProtocol);
            this.grpManagerSettings.Controls.Add(this.lblProtocol);
            this.grpManagerSettings.Controls.Add(this.txtIP);
            this.grpManagerSettings.Controls.Add(this.lblIP);
            resources.ApplyResources(this.grpManagerSettings, "grpManagerSettings");
            this.grpManagerSettings.ForeColor = System.Drawing.Color.Maroon;
            this.grpManagerSettings.Name = "grpManagerSettings";
            this.grpManagerSettings.TabStop = false;
            // 
            // pnlProxySettings
            // 
            this.pnlProxySettings.Controls.Add(this.lblProxySettings);
            this.pnlProxySettings.Controls.Add(this.cbProxySettings);
            resources.ApplyResources(this.pnlProxySettings, "pnlProxySettings");
            this.pnlProxySettings.Name = "pnlProxySettings";
            // 
            // lblProxySettings
            // 
            resources.ApplyResources(this.lblProxySettings, "lblProxySettings");
            this.lblProxySettings.ForeColor = System.Drawing.Color.Maroon;
            this.lblProxySettings.Name = "lblProxySettings";
            // 
            // cbProxySettings
            // 
            resources.ApplyResources(this.cbProxySettings, "cbProxySettings");
            this.cbProxySettings.ForeColor = System.Drawing.Color.Maroon;
            this.cbProxySettings.Name = "cbProxySettings";
            this.cbProxySettings.UseVisualStyleBackColor = true;
            this.cbProxySettings.CheckedChanged += new System.EventHandler(this.cbProxySettings_CheckedChanged);
            this.cbProxySettings.Click += new System.EventHandler(this.cbProxySettings_Click);
            // 
            // grpProxySettings
            // 
            this.grpProxySettings.Controls.Add(this.pnlProxyuserAuthentication);
            this.grpProxySettings.Controls.Add(this.txtProxyPort);
            this.grpProxySettings.Controls.Add(this.grpProxyUserAuthentication);
            this.grpProxySettings.Controls.Add(this.txtProxyIp);
            this.grpProxySettings.Controls.Add(this.lblProxyIp);
            this.grpProxySettings.Controls.Add(this.lblProxyPort);
            resources.ApplyResources(this.grpProxySettings, "grpProxySettings");
            this.grpProxySettings.ForeColor = System.Drawing.Color.Maroon;
            this.grpProxySettings.Name = "grpProxySettings";
            this.grpProxySettings.TabStop = false;
            // 
            // pnlProxyuserAuthentication
            // 
            this.pnlProxyuserAuthentication.Controls.Add(this.lblProxyRequiresAuthentication);
            this.pnlProxyuserAuthentication.Controls.Add(this.cbProxyUserAuthentication);
            resources.ApplyResources(this.pnlProxyuserAuthentication, "pnlProxyuserAuthentication");
            this.pnlProxyuserAuthentication.Name = "pnlProxyuserAuthentication";
            // 
            // lblProxyRequiresAuthentication
            // 
            resources.ApplyResources(this.lblProxyRequiresAuthentication, "lblProxyRequiresAuthentication");
            this.lblProxyRequiresAuthentication.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProxyRequiresAuthentication.Name = "lblProxyRequiresAuthentication";
            // 
            // cbProxyUserAuthentication
            // 
            resources.ApplyResources(this.cbProxyUserAuthentication, "cbProxyUserAuthentication");
            this.cbProxyUserAuthentication.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbProxyUserAuthentication.Name = "cbProxyUserAuthentication";
            this.cbProxyUserAuthentication.UseVisualStyleBackColor = true;
            this.cbProxyUserAuthentication.CheckedChanged += new System.EventHandler(this.cbProxyUserAuthentication_CheckedChanged);
            this.cbProxyUserAuthentication.Click += new System.EventHandler(this.cbProxyUserAuthentication_Click);
            // 
            // txtProxyPort
            // 
            resources.ApplyResources(this.txtProxyPort, "txtProxyPort");
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.TextChanged += new System.EventHandler(this.txtProxyPort_TextChanged);
            // 
            // grpProxyUserAuthentication
            // 
            this.grpProxyUserAuthentication.Controls.Add(this.txtProxyUser);
            this.grpProxyUserAuthentication.Controls.Add(this.txtProxyPwd);
            this.grpProxyUserAuthentication.Controls.Add(this.lblProxyUser);
            this.grpProxyUserAuthentication.Controls.Add(this.lblProxyPwd);
            resources.ApplyResources(this.grpProxyUserAuthentication, "grpProxyUserAuthentication");
            this.grpProxyUserAuthentication.Name = "grpProxyUserAuthentication";
            this.grpProxyUserAuthentication.TabStop = false;
            // 
            // txtProxyUser
            // 
            resources.ApplyResources(this.txtProxyUser, "txtProxyUser");
            this.txtProxyUser.Name = "txtProxyUser";
            this.txtProxyUser.TextChanged += new System.EventHandler(this.txtProxyUser_TextChanged);
            // 
            // txtProxyPwd
            // 
            resources.ApplyResources(this.txtProxyPwd, "txtProxyPwd");
            this.txtProxyPwd.Name = "txtProxyPwd";
            this.txtProxyPwd.TextChanged += new System.EventHandler(this.txtProxyPwd_TextChanged);
            // 
            // lblProxyUser
            // 
            resources.ApplyResources(this.lblProxyUser, "lblProxyUser");
            this.lblProxyUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProxyUser.Name = "lblProxyUser";
            // 
            // lblProxyPwd
            // 
            resources.ApplyResources(this.lblProxyPwd, "lblProxyPwd");
            this.lblProxyPwd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProxyPwd.Name = "lblProxyPwd";
            // 
            // txtProxyIp
            // 
            resources.ApplyResources(this.txtProxyIp, "txtProxyIp");
            this.txtProxyIp.Name = "txtProxyIp";
            this.txtProxyIp.TextChanged += new System.EventHandler(this.txtProxyIp_TextChanged);
            // 
            // lblProxyIp
            // 
            resources.ApplyResources(this.lblProxyIp, "lblProxyIp");
            this.lblProxyIp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProxyIp.Name = "lblProxyIp";
            // 
            // lblProxyPort
            // 
            resources.ApplyResources(this.lblProxyPort, "lblProxyPort");
            this.lblProxyPort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProxyPort.Name = "lblProxyPort";
            // 
            // lblScriptOwner
            // 
            resources.ApplyResources(this.lblScriptOwner, "lblScriptOwner");
            this.lblScriptOwner.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScriptOwner.Name = "lblScriptOwner";
            // 
            // txtPwd
            // 
            resources.ApplyResources(this.txtPwd, "txtPwd");
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.TextChanged += new System.EventHandler(this.txtPwd_TextChanged);
            // 
            // lblPwd
            // 
            resources.ApplyResources(this.lblPwd, "lblPwd");
            this.lblPwd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPwd.Name = "lblPwd";
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUser.Name = "lblUser";
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPort.Name = "lblPort";
            // 
            // grpProtocol
            // 
            this.grpProtocol.Controls.Add(this.rdoHttp);
            this.grpProtocol.Controls.Add(this.rdoHttps);
            resources.ApplyResources(this.grpProtocol, "grpProtocol");
            this.grpProtocol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpProtocol.Name = "grpProtocol";
            this.grpProtocol.TabStop = false;
            // 
            // rdoHttp
            // 
            resources.ApplyResources(this.rdoHttp, "rdoHttp");
            this.rdoHttp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdoHttp.Name = "rdoHttp";
            this.rdoHttp.TabStop = true;
            this.rdoHttp.UseVisualStyleBackColor = true;
            this.rdoHttp.CheckedChanged += new System.EventHandler(this.rdoHttp_CheckedChanged);
            // 
            // rdoHttps
            // 
            resources.ApplyResources(this.rdoHttps, "rdoHttps");
            this.rdoHttps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdoHttps.Name = "rdoHttps";
            this.rdoHttps.TabStop = true;
            this.rdoHttps.UseVisualStyleBackColor = true;
            this.rdoHttps.CheckedChanged += new System.EventHandler(this.rdoHttps_CheckedChanged);
            // 
            // lblProtocol
            // 
            resources.ApplyResources(this.lblProtocol, "lblProtocol");
            this.lblProtocol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProtocol.Name = "lblProtocol";
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            this.txtIP.TextChanged += new System.EventHandler(this.txtIP_TextChanged);
            // 
            // lblIP
            // 
            resources.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblIP.Name = "lblIP";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.pnlFooter.Controls.Add(this.pnlbtn);
            this.pnlFooter.Controls.Add(this.pnlFooterStatus);
            resources.ApplyResources(this.pnlFooter, "pnlFooter");
            this.pnlFooter.Name = "pnlFooter";
            // 
            // pnlbtn
            // 
            this.pnlbtn.BackColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.pnlbtn.Controls.Add(this.btnCancel);
            this.pnlbtn.Controls.Add(this.btnReset);
            this.pnlbtn.Controls.Add(this.btnImport);
            resources.ApplyResources(this.pnlbtn, "pnlbtn");
            this.pnlbtn.Name = "pnlbtn";
            // 
            // btnCancel
            // 
            this.btnCancel.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnReset
            // 
            this.btnReset.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnImport
            // 
            this.btnImport.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // pnlFooterStatus
            // 
            this.pnlFooterStatus.BackColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.pnlFooterStatus.Controls.Add(this.picBoxStatus);
            this.pnlFooterStatus.Controls.Add(this.lblStatus);
            resources.ApplyResources(this.pnlFooterStatus, "pnlFooterStatus");
            this.pnlFooterStatus.Name = "pnlFooterStatus";
            // 
            // picBoxStatus
            // 
            resources.ApplyResources(this.picBoxStatus, "picBoxStatus");
            this.picBoxStatus.Name = "picBoxStatus";
            this.picBoxStatus.TabStop = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // grpScriptDetails
            // 
            this.grpScriptDetails.Controls.Add(this.cmbScriptName);
            this.grpScriptDetails.Controls.Add(this.btnHelp);
            this.grpScriptDetails.Controls.Add(this.lblScriptName);
            resources.ApplyResources(this.grpScriptDetails, "grpScriptDetails");
            this.grpScriptDetails.ForeColor = System.Drawing.Color.Maroon;
            this.grpScriptDetails.Name = "grpScriptDetails";
            this.grpScriptDetails.TabStop = false;
            // 
            // cmbScriptName
            // 
            this.cmbScriptName.FormattingEnabled = true;
            resources.ApplyResources(this.cmbScriptName, "cmbScriptName");
            this.cmbScriptName.Name = "cmbScriptName";
            // 
            // btnHelp
            // 
            this.btnHelp.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnHelp.Image = global::zenroTia.Recorder.Properties.Resources.Help;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.MouseEnter += new System.EventHandler(this.HelpButton_MouseEnter);
            this.btnHelp.MouseLeave += new System.EventHandler(this.HelpButton_MouseLeave);
            // 
            // lblScriptName
            // 
            resources.ApplyResources(this.lblScriptName, "lblScriptName");
            this.lblScriptName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScriptName.Name = "lblScriptName";
            // 
            // lblRememberMe
            // 
            resources.ApplyResources(this.lblRememberMe, "lblRememberMe");
            this.lblRememberMe.Name = "lblRememberMe";
            // 
            // cbRememberMe
            // 
            resources.ApplyResources(this.cbRememberMe, "cbRememberMe");
            this.cbRememberMe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbRememberMe.Name = "cbRememberMe";
            this.cbRememberMe.UseVisualStyleBackColor = true;
            // 
            // ScriptImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRememberMe);
            this.Controls.Add(this.cbRememberMe);
            this.Controls.Add(this.grpScriptDetails);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.grpManagerSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ScriptImportForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScriptImportForm_FormClosing);
            this.Shown += new System.EventHandler(this.ScriptImportForm_Shown);
            this.grpManagerSettings.ResumeLayout(false);
            this.grpManagerSettings.PerformLayout();
            this.pnlProxySettings.ResumeLayout(false);
            this.pnlProxySettings.PerformLayout();
            this.grpProxySettings.ResumeLayout(false);
            this.grpProxySettings.PerformLayout();
            this.pnlProxyuserAuthentication.ResumeLayout(false);
            this.pnlProxyuserAuthentication.PerformLayout();
            this.grpProxyUserAuthentication.ResumeLayout(false);
            this.grpProxyUserAuthentication.PerformLayout();
            this.grpProtocol.ResumeLayout(false);
            this.grpProtocol.PerformLayout();
            this.pnlFooter.ResumeLayout(false);
            this.pnlbtn.ResumeLayout(false);
            this.pnlFooterStatus.ResumeLayout(false);
            this.pnlFooterStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).EndInit();
            this.grpScriptDetails.ResumeLayout(false);
            this.grpScriptDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
