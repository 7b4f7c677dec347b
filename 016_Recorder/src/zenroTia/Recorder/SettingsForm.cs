/*
 * A modal-style Windows Forms dialog for editing the recorder's global settings. The constructor
 * builds the controls, then fills them from the live values on global::Recorder.MainForm.Instance
 * and from the log level in the application's config file, read through Log4NetDataAccess. On
 * Update, the inputs are checked by Validate. Changed values are copied back onto MainForm and
 * mark it as having unsaved changes, the chosen log level is written into the config file, and the
 * form closes. Reset only refills the controls with AppSettings defaults, and Cancel closes the
 * form without applying anything.
 */
using System;
using System.IO;
using System.Windows.Forms;

using zenroTia.Common.Config;
using zenroTia.Data.Interface;

namespace zenroTia.Recorder
{
    /// <summary>
    /// Settings form which is used for setting the global settings of the zenroTia web app simulation recorder
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// Full path of the executable's config file in the startup folder; read in Configure and
        /// written back by UpdateButtonClick.
        /// </summary>
        private string configFile;
        /// <summary>
        /// Holds the config XML loaded in Configure in memory until UpdateButtonClick changes its
        /// log level and saves it, so both methods must use this same instance.
        /// </summary>
        private Log4NetDataAccess logDataAccess;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblActMaxWaitTime;
        private System.Windows.Forms.TextBox txtActMaxWaitTime;
        private System.Windows.Forms.Label lblLog;
        /// <summary>
        /// Drop-down of log level names taken from AppSettings.LogLevels; its selected item is what
        /// gets saved to the config file.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbLog;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.Label lblPlaybackCount;
        private System.Windows.Forms.Label lblPlaybackInterval;
        private System.Windows.Forms.TextBox txtPlaybackCount;
        private System.Windows.Forms.TextBox txtPlaybackInterval;
        private System.Windows.Forms.Label lblActWaitTime;
        private System.Windows.Forms.TextBox txtActWaitTime;
        private System.Windows.Forms.Label lblBrowserDefaultUserProfile;
        /// <summary>
        /// Yes and No share grpBrowserDefaultUserProfile, so checking one clears the other;
        /// UpdateButtonClick reads only the No button.
        /// </summary>
        private System.Windows.Forms.RadioButton rdoBrowserDefaultUserProfileYes;
        private System.Windows.Forms.RadioButton rdoBrowserDefaultUserProfileNo;
        private System.Windows.Forms.GroupBox grpBrowserDefaultUserProfile;
        private System.Windows.Forms.Label lblIgnoreCertErrors;
        private System.Windows.Forms.GroupBox grpIgnoreCertErrors;
        /// <summary>
        /// Yes and No share grpIgnoreCertErrors; as with the profile pair, only the No button is
        /// read when applying.
        /// </summary>
        private System.Windows.Forms.RadioButton rdoIgnoreCertErrorsYes;
        private System.Windows.Forms.RadioButton rdoIgnoreCertErrorsNo;

        /// <summary>
        /// Initializes the <see cref="SettingsForm"/>
        /// </summary>
        public SettingsForm()
        {
            // InitializeComponent must run first because Configure assigns to controls it creates;
            // reversing the calls would dereference null fields.
            InitializeComponent();
            Configure();
        }

        /// <summary>
        /// Method to configure the settings form 
        /// </summary>
        private void Configure()
        {
            this.Icon = zenroTia.Recorder.Properties.Resources.FormIcon;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Starts with focus on the group box rather than on one of the input controls inside
            // it.
            this.ActiveControl = grpSettings;

            this.configFile = System.IO.Path.Combine(Application.StartupPath, "WebAppSimulationRecorder.exe.config");
            this.logDataAccess = new Log4NetDataAccess();

            // The XML has to be loaded before GetLogLevel below and before any later
            // SetLogLevel/SaveXMLFile call.
            bool result = this.logDataAccess.LoadXmlFile(this.configFile);

            // Text boxes show the current MainForm values, so reopening the dialog reflects edits
            // already applied in this session.
            this.txtActMaxWaitTime.Text = Convert.ToString(global::Recorder.MainForm.Instance.ActivityMaxWaitTime);
            this.txtActWaitTime.Text = Convert.ToString(global::Recorder.MainForm.Instance.ActivityWaitTime);
            this.txtPlaybackCount.Text = Convert.ToString(global::Recorder.MainForm.Instance.PlaybackCount);
            this.txtPlaybackInterval.Text = Convert.ToString(global::Recorder.MainForm.Instance.PlaybackInterval);
            // Exactly one button of each pair is checked here, mirroring the boolean on MainForm.
            if (global::Recorder.MainForm.Instance.UseBrowserUserProfile)
            {
                this.rdoBrowserDefaultUserProfileYes.Checked = true;
            }
            else
            {
                this.rdoBrowserDefaultUserProfileNo.Checked = true;
            }

            if (global::Recorder.MainForm.Instance.IgnoreCertErrors)
            {
                this.rdoIgnoreCertErrorsYes.Checked = true;
            }
            else
            {
                this.rdoIgnoreCertErrorsNo.Checked = true;
            }

            // DropDownList stops free text, so the saved value can only be one of the listed
            // items.
            this.cmbLog.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLog.BackColor = System.Drawing.Color.White;
            // Items must be added before SelectedItem is set; if GetLogLevel returns a value not
            // in the list, nothing is selected.
            this.cmbLog.Items.AddRange(AppSettings.LogLevels);
            this.cmbLog.SelectedItem = this.logDataAccess.GetLogLevel();
        }

        /// <summary>
        /// Event procedure for update button click
        /// </summary>
        /// <param name="sender">Originator of the event</param>
        /// <param name="e">Data provided for the event</param>
        private void UpdateButtonClick(object sender, EventArgs e)
        {
            try
            {
                bool isSettingsChanged = false;

                // On failure Validate has already shown a message and focused the offending box,
                // so the handler just returns with nothing applied.
                if (Validate())
                {
                    // Convert.ToInt32 throws on text too large for an int; that exception lands in
                    // the catch below.
                    int activityMaxWaitTime = Convert.ToInt32(this.txtActMaxWaitTime.Text);
                    // Each value is assigned only when it differs, so isSettingsChanged means a
                    // real change: entering 30 when MainForm already holds 30 leaves the flag
                    // false.
                    if (global::Recorder.MainForm.Instance.ActivityMaxWaitTime != activityMaxWaitTime)
                    {
                        global::Recorder.MainForm.Instance.ActivityMaxWaitTime = Convert.ToInt32(this.txtActMaxWaitTime.Text);
                        isSettingsChanged = true;
                    }
                    int activityWaitTime = Convert.ToInt32(this.txtActWaitTime.Text);
                    if (global::Recorder.MainForm.Instance.ActivityWaitTime != activityWaitTime)
                    {
                        global::Recorder.MainForm.Instance.ActivityWaitTime = Convert.ToInt32(this.txtActWaitTime.Text);
                        isSettingsChanged = true;
                    }
                    int playbackCount = Convert.ToInt32(this.txtPlaybackCount.Text);
                    if (global::Recorder.MainForm.Instance.PlaybackCount != playbackCount)
                    {
                        global::Recorder.MainForm.Instance.PlaybackCount = Convert.ToInt32(this.txtPlaybackCount.Text);
                        isSettingsChanged = true;
                    }
                    int playbackInterval = Convert.ToInt32(this.txtPlaybackInterval.Text);
                    if (global::Recorder.MainForm.Instance.PlaybackInterval != playbackInterval)
                    {
                        global::Recorder.MainForm.Instance.PlaybackInterval = Convert.ToInt32(this.txtPlaybackInterval.Text);
                        isSettingsChanged = true;
                    }
                    // With No checked the value comes from AppSettings.DefaultBrowserUserProfile
                    // rather than a literal false; in every other state it is true, including when
                    // neither button is checked.
                    var browserDefaultUserProfile = rdoBrowserDefaultUserProfileNo.Checked ? AppSettings.DefaultBrowserUserProfile : true;
                    if (global::Recorder.MainForm.Instance.UseBrowserUserProfile != browserDefaultUserProfile)
                    {
                        global::Recorder.MainForm.Instance.UseBrowserUserProfile = browserDefaultUserProfile;
                        isSettingsChanged = true;
                    }
                    // Same mapping as the profile setting, using
                    // AppSettings.DefaultIgnoreCertErrors when No is checked.
                    var ignoreCertErrors = rdoIgnoreCertErrorsNo.Checked ? AppSettings.DefaultIgnoreCertErrors : true;
                    if (global::Recorder.MainForm.Instance.IgnoreCertErrors != ignoreCertErrors)
                    {
                        global::Recorder.MainForm.Instance.IgnoreCertErrors = ignoreCertErrors;
                        isSettingsChanged = true;
                    }
                }
                else
                {
                    return;
                }

                // HasUnsavedChanges is set only when one of the six MainForm values actually
                // changed. A change to the log level alone does not set it.
                if (isSettingsChanged)
                {
                    global::Recorder.MainForm.Instance.HasUnsavedChanges = true;
                }

                // Save log settings
                string logLevel = Convert.ToString(this.cmbLog.SelectedItem);
                // The log level is written on every successful validation, even when unchanged,
                // and independently of isSettingsChanged.
                this.logDataAccess.SetLogLevel(logLevel);
                bool result = this.logDataAccess.SaveXMLFile(this.configFile);
                // On a failed save the dialog stays open; the MainForm values assigned above
                // remain applied.
                if (!result)
                {
                    MessageBox.Show("The log level could not be saved to " + this.configFile + ".",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Display success message to the user
                MessageBox.Show("Settings are updated successfully!", 
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Closed and disposed after success, so the instance cannot be shown again; a new
                // SettingsForm is needed.
                this.Close();
                this.Dispose();
            }
            catch (Exception ex)
            {
                // Any other failure in reading, applying or saving ends up here. MainForm values
                // that were already assigned before the failure are not rolled back.
                MessageBox.Show("Error in updating recorder settings. " + ex.Message,
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Method to check whether the entered details in the form is valid or not
        /// </summary>
        /// <returns>True/False (If valid true or else false)</returns>
        private bool Validate()
        {
            // Stays false unless all three checks pass: none empty, all accepted by IsNonNegative,
            // and playback count at least the minimum.
            bool dataIsValid = false;

            // Emptiness is tested first; whitespace-only text is not empty and is left to
            // IsNonNegative.
            if (!String.IsNullOrEmpty(this.txtActMaxWaitTime.Text) &&
                !String.IsNullOrEmpty(this.txtActWaitTime.Text) &&
                !String.IsNullOrEmpty(this.txtPlaybackCount.Text) &&
                !String.IsNullOrEmpty(this.txtPlaybackInterval.Text))
            {
                // All four are evaluated before deciding, so the branch below can focus the first
                // failing box in form order.
                bool isActMaxWaitValid = global::Recorder.InputValidator.IsNonNegative(this.txtActMaxWaitTime.Text);
                bool isActWaitValid = global::Recorder.InputValidator.IsNonNegative(this.txtActWaitTime.Text);
                bool isCountValid = global::Recorder.InputValidator.IsNonNegative(this.txtPlaybackCount.Text);
                bool isIntervalValid = global::Recorder.InputValidator.IsNonNegative(this.txtPlaybackInterval.Text);

                if (isActMaxWaitValid && isActWaitValid && isCountValid && isIntervalValid)
                {
                    // AppSettings.DefaultPlaybackCount doubles as the minimum count; this
                    // conversion can also throw on overflow, which UpdateButtonClick's catch
                    // reports.
                    if (Convert.ToInt32(this.txtPlaybackCount.Text) >= AppSettings.DefaultPlaybackCount)
                    {
                        dataIsValid = true;
                    }
                    else
                    {
                        MessageBox.Show("Minimum number of playback count is " + AppSettings.DefaultPlaybackCount +
                        ".", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.txtPlaybackCount.Focus();
                    }
                }
                else
                {
                    // Focus goes to the first invalid box in top-to-bottom order, but one shared
                    // message covers every invalid field.
                    if (isActMaxWaitValid == false)
                    {
                        this.txtActMaxWaitTime.Focus();
                    }
                    else if (isActWaitValid == false)
                    {
                        this.txtActWaitTime.Focus();
                    }
                    else if (isCountValid == false)
                    {
                        this.txtPlaybackCount.Focus();
                    }
                    else if (isIntervalValid == false)
                    {
                        this.txtPlaybackInterval.Focus();
                    }
                    MessageBox.Show("Enter a valid and non-negative number.",
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // Same first-in-order focus rule as above, applied to empty boxes.
                if (String.IsNullOrEmpty(this.txtActMaxWaitTime.Text))
                {
                    this.txtActMaxWaitTime.Focus();
                }
                else if (String.IsNullOrEmpty(this.txtActWaitTime.Text))
                {
                    this.txtActWaitTime.Focus();
                }
                else if (String.IsNullOrEmpty(this.txtPlaybackCount.Text))
                {
                    this.txtPlaybackCount.Focus();
                }
                else if (String.IsNullOrEmpty(this.txtPlaybackInterval.Text))
                {
                    this.txtPlaybackInterval.Focus();
                }
                MessageBox.Show("Fields cannot be empty!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return dataIsValid;
        }

        /// <summary>
        /// Event procedure for reset button click
        /// </summary>
        /// <param name="sender">Originator of the event</param>
        /// <param name="e">Data provided for the event</param>
        private void ResetButtonClick(object sender, EventArgs e)
        {
            // Reset only changes the controls; nothing reaches MainForm or the config file until
            // Update is clicked.
            this.txtActMaxWaitTime.Text = Convert.ToString(AppSettings.DefaultActivityMaxWaitTime);
            this.txtActWaitTime.Text = Convert.ToString(AppSettings.DefaultActivityWaitTime);
            this.txtPlaybackCount.Text = Convert.ToString(AppSettings.DefaultPlaybackCount);
            this.txtPlaybackInterval.Text = Convert.ToString(AppSettings.DefaultPlaybackInterval);
            // When the default is true this only unchecks No without checking Yes, so the pair can
            // show neither checked; UpdateButtonClick still reads that state as true because it
            // tests only No.
            this.rdoBrowserDefaultUserProfileNo.Checked = !AppSettings.DefaultBrowserUserProfile;
            this.rdoIgnoreCertErrorsNo.Checked = !AppSettings.DefaultIgnoreCertErrors;
            // The default is selected only if it matches one of the AppSettings.LogLevels items
            // added in Configure.
            this.cmbLog.SelectedItem = AppSettings.DefaultLogLevel;
        }

        /// <summary>
        /// Event procedure for cancel button click
        /// </summary>
        /// <param name="sender">Originator of the event</param>
        /// <param name="e">Data provided for the event</param>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            // Closing discards the edits and the in-memory config XML without saving either.
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Method to dispose all the object bound to the current settings instance
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only a true disposing call releases the components container; base.Dispose handles
            // the child controls either way.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method for setting/adding of components and properties to various controls in the settings interface
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.lblActMaxWaitTime = new System.Windows.Forms.Label();
            this.txtActMaxWaitTime = new System.Windows.Forms.TextBox();
            this.lblLog = new System.Windows.Forms.Label();
            this.cmbLog = new System.Windows.Forms.ComboBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.rdoIgnoreCertErrorsNo = new System.Windows.Forms.RadioButton();
            this.rdoIgnoreCertErrorsYes = new System.Windows.Forms.RadioButton();
            this.grpIgnoreCertErrors = new System.Windows.Forms.GroupBox();
            this.lblIgnoreCertErrors = new System.Windows.Forms.Label();
            this.grpBrowserDefaultUserProfile = new System.Windows.Forms.GroupBox();
            this.rdoBrowserDefaultUserProfileYes = new System.Windows.Forms.RadioButton();
            this.rdoBrowserDefaultUserProfileNo = new System.Windows.Forms.RadioButton();
            this.lblBrowserDefaultUserProfile = new System.Windows.Forms.Label();
            this.txtActWaitTime = new System.Windows.Forms.TextBox();
            this.lblActWaitTime = new System.Windows.Forms.Label();
            this.txtPlaybackInterval = new System.Windows.Forms.TextBox();
            this.txtPlaybackCount = new System.Windows.Forms.TextBox();
            this.lblPlaybackInterval = new System.Windows.Forms.Label();
            this.lblPlaybackCount = new System.Windows.Forms.Label();
            this.grpSettings.SuspendLayout();
            this.grpIgnoreCertErrors.SuspendLayout();
            this.grpBrowserDefaultUserProfile.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblActMaxWaitTime
            // 
            resources.ApplyResources(this.lblActMaxWaitTime, "lblActMaxWaitTime");
            this.lblActMaxWaitTime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActMaxWaitTime.Name = "lblActMaxWaitTime";
            // 
            // txtActMaxWaitTime
            // 
            resources.ApplyResources(this.txtActMaxWaitTime, "txtActMaxWaitTime");
            this.txtActMaxWaitTime.Name = "txtActMaxWaitTime";
            // 
            // lblLog
            // 
            resources.ApplyResources(this.lblLog, "lblLog");
            this.lblLog.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLog.Name = "lblLog";
            // 
            // cmbLog
            // 
            resources.ApplyResources(this.cmbLog, "cmbLog");
            this.cmbLog.FormattingEnabled = true;
            this.cmbLog.Name = "cmbLog";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.UpdateButtonClick);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.ResetButtonClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.grpIgnoreCertErrors);
            this.grpSettings.Controls.Add(this.lblIgnoreCertErrors);
            this.grpSettings.Controls.Add(this.grpBrowserDefaultUserProfile);
            this.grpSettings.Controls.Add(this.lblBrowserDefaultUserProfile);
            this.grpSettings.Controls.Add(this.txtActWaitTime);
            this.grpSettings.Controls.Add(this.lblActWaitTime);
            this.grpSettings.Controls.Add(this.txtPlaybackInterval);
            this.grpSettings.Controls.Add(this.txtPlaybackCount);
            this.grpSettings.Controls.Add(this.lblPlaybackInterval);
            this.grpSettings.Controls.Add(this.lblPlaybackCount);
            this.grpSettings.Controls.Add(this.lblActMaxWaitTime);
            this.grpSettings.Controls.Add(this.btnCancel);
            this.grpSettings.Controls.Add(this.lblLog);
            this.grpSettings.Controls.Add(this.btnReset);
            this.grpSettings.Controls.Add(this.txtActMaxWaitTime);
            this.grpSettings.Controls.Add(this.btnUpdate);
            this.grpSettings.Controls.Add(this.cmbLog);
            resources.ApplyResources(this.grpSettings, "grpSettings");
            this.grpSettings.ForeColor = System.Drawing.Color.Maroon;
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.TabStop = false;
            // 
            // rdoIgnoreCertErrorsNo
            // 
            resources.ApplyResources(this.rdoIgnoreCertErrorsNo, "rdoIgnoreCertErrorsNo");
            this.rdoIgnoreCertErrorsNo.ForeColor = System.Drawing.Color.Black;
            this.rdoIgnoreCertErrorsNo.Name = "rdoIgnoreCertErrorsNo";
            this.rdoIgnoreCertErrorsNo.TabStop = true;
            this.rdoIgnoreCertErrorsNo.UseVisualStyleBackColor = true;
            // 
            // rdoIgnoreCertErrorsYes
            // 
            resources.ApplyResources(this.rdoIgnoreCertErrorsYes, "rdoIgnoreCertErrorsYes");
            this.rdoIgnoreCertErrorsYes.ForeColor = System.Drawing.Color.Black;
            this.rdoIgnoreCertErrorsYes.Name = "rdoIgnoreCertErrorsYes";
            this.rdoIgnoreCertErrorsYes.TabStop = true;
            this.rdoIgnoreCertErrorsYes.UseVisualStyleBackColor = true;
            // 
            // grpIgnoreCertErrors
            // 
            this.grpIgnoreCertErrors.Controls.Add(this.rdoIgnoreCertErrorsNo);
            this.grpIgnoreCertErrors.Controls.Add(this.rdoIgnoreCertErrorsYes);
            resources.ApplyResources(this.grpIgnoreCertErrors, "grpIgnoreCertErrors");
            this.grpIgnoreCertErrors.Name = "grpIgnoreCertErrors";
            this.grpIgnoreCertErrors.TabStop = false;
            // 
            // lblIgnoreCertErrors
            // 
            resources.ApplyResources(this.lblIgnoreCertErrors, "lblIgnoreCertErrors");
            this.lblIgnoreCertErrors.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblIgnoreCertErrors.Name = "lblIgnoreCertErrors";
            // 
            // grpBrowserDefaultUserProfile
            // 
            this.grpBrowserDefaultUserProfile.Controls.Add(this.rdoBrowserDefaultUserProfileYes);
            this.grpBrowserDefaultUserProfile.Controls.Add(this.rdoBrowserDefaultUserProfileNo);
            resources.ApplyResources(this.grpBrowserDefaultUserProfile, "grpBrowserDefaultUserProfile");
            this.grpBrowserDefaultUserProfile.Name = "grpBrowserDefaultUserProfile";
            this.grpBrowserDefaultUserProfile.TabStop = false;
            // 
            // rdoBrowserDefaultUserProfileYes
            // 
            resources.ApplyResources(this.rdoBrowserDefaultUserProfileYes, "rdoBrowserDefaultUserProfileYes");
            this.rdoBrowserDefaultUserProfileYes.ForeColor = System.Drawing.Color.Black;
            this.rdoBrowserDefaultUserProfileYes.Name = "rdoBrowserDefaultUserProfileYes";
            this.rdoBrowserDefaultUserProfileYes.TabStop = true;
            this.rdoBrowserDefaultUserProfileYes.UseVisualStyleBackColor = true;
            // 
            // rdoBrowserDefaultUserProfileNo
            // 
            resources.ApplyResources(this.rdoBrowserDefaultUserProfileNo, "rdoBrowserDefaultUserProfileNo");
            this.rdoBrowserDefaultUserProfileNo.ForeColor = System.Drawing.Color.Black;
            this.rdoBrowserDefaultUserProfileNo.Name = "rdoBrowserDefaultUserProfileNo";
            this.rdoBrowserDefaultUserProfileNo.TabStop = true;
            this.rdoBrowserDefaultUserProfileNo.UseVisualStyleBackColor = true;
            // 
            // lblBrowserDefaultUserProfile
            // 
            resources.ApplyResources(this.lblBrowserDefaultUserProfile, "lblBrowserDefaultUserProfile");
            this.lblBrowserDefaultUserProfile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBrowserDefaultUserProfile.Name = "lblBrowserDefaultUserProfile";
            // 
            // txtActWaitTime
            // 
            resources.ApplyResources(this.txtActWaitTime, "txtActWaitTime");
            this.txtActWaitTime.Name = "txtActWaitTime";
            // 
            // lblActWaitTime
            // 
            resources.ApplyResources(this.lblActWaitTime, "lblActWaitTime");
            this.lblActWaitTime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActWaitTime.Name = "lblActWaitTime";
            // 
            // txtPlaybackInterval
            // 
            resources.ApplyResources(this.txtPlaybackInterval, "txtPlaybackInterval");
            this.txtPlaybackInterval.Name = "txtPlaybackInterval";
            // 
            // txtPlaybackCount
            // 
            resources.ApplyResources(this.txtPlaybackCount, "txtPlaybackCount");
            this.txtPlaybackCount.Name = "txtPlaybackCount";
            // 
            // lblPlaybackInterval
            // 
            resources.ApplyResources(this.lblPlaybackInterval, "lblPlaybackInterval");
            this.lblPlaybackInterval.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPlaybackInterval.Name = "lblPlaybackInterval";
            // 
            // lblPlaybackCount
            // 
            resources.ApplyResources(this.lblPlaybackCount, "lblPlaybackCount");
            this.lblPlaybackCount.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPlaybackCount.Name = "lblPlaybackCount";
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpIgnoreCertErrors.ResumeLayout(false);
            this.grpIgnoreCertErrors.PerformLayout();
            this.grpBrowserDefaultUserProfile.ResumeLayout(false);
            this.grpBrowserDefaultUserProfile.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
