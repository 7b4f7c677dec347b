namespace zenroTia.Recorder
{
    partial class ScriptExportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptExportForm));
            this.grpScriptDetails = new System.Windows.Forms.GroupBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.txtScriptName = new System.Windows.Forms.TextBox();
            this.lblScriptName = new System.Windows.Forms.Label();
            this.grpManagerSettings = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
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
            this.cbRememberMe = new System.Windows.Forms.CheckBox();
            this.pnlbtn = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlFooterStatus = new System.Windows.Forms.Panel();
            this.picBoxStatus = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.toolTipForReports = new System.Windows.Forms.ToolTip(this.components);
            this.lblRememberMe = new System.Windows.Forms.Label();
            this.grpScriptDetails.SuspendLayout();
            this.grpManagerSettings.SuspendLayout();
            this.grpProtocol.SuspendLayout();
            this.pnlProxySettings.SuspendLayout();
            this.grpProxySettings.SuspendLayout();
            this.pnlProxyuserAuthentication.SuspendLayout();
            this.grpProxyUserAuthentication.SuspendLayout();
            this.pnlbtn.SuspendLayout();
            this.pnlFooterStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).BeginInit();
            this.pnlFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpScriptDetails
            // 
            this.grpScriptDetails.Controls.Add(this.btnHelp);
            this.grpScriptDetails.Controls.Add(this.txtScriptName);
            this.grpScriptDetails.Controls.Add(this.lblScriptName);
            resources.ApplyResources(this.grpScriptDetails, "grpScriptDetails");
            this.grpScriptDetails.ForeColor = System.Drawing.Color.Maroon;
            this.grpScriptDetails.Name = "grpScriptDetails";
            this.grpScriptDetails.TabStop = false;
            // 
            // btnHelp
            // 
            this.btnHelp.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnHelp.Image = global::zenroTia.Recorder.Properties.Resources.Help;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.MouseEnter += new System.EventHandler(this.OnEvent_btnHelp_MouseEnter);
            this.btnHelp.MouseLeave += new System.EventHandler(this.OnEvent_ControlMouseLeave);
            // 
            // txtScriptName
            // 
            resources.ApplyResources(this.txtScriptName, "txtScriptName");
            this.txtScriptName.Name = "txtScriptName";
            // 
            // lblScriptName
            // 
            resources.ApplyResources(this.lblScriptName, "lblScriptName");
            this.lblScriptName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScriptName.Name = "lblScriptName";
            // 
            // grpManagerSettings
            // 
            this.grpManagerSettings.Controls.Add(this.label1);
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Name = "label1";
            // 
            // txtPwd
            // 
            resources.ApplyResources(this.txtPwd, "txtPwd");
            this.txtPwd.Name = "txtPwd";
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
            // 
            // rdoHttps
            // 
            resources.ApplyResources(this.rdoHttps, "rdoHttps");
            this.rdoHttps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdoHttps.Name = "rdoHttps";
            this.rdoHttps.TabStop = true;
            this.rdoHttps.UseVisualStyleBackColor = true;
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
            // 
            // lblIP
            // 
            resources.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblIP.Name = "lblIP";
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
            this.cbProxySettings.Click += new System.EventHandler(this.OnEvent_ProxySettings_Click);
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
            this.cbProxyUserAuthentication.Click += new System.EventHandler(this.OnEvent_ProxyUserAuthentication_Click);
            // 
            // txtProxyPort
            // 
            resources.ApplyResources(this.txtProxyPort, "txtProxyPort");
            this.txtProxyPort.Name = "txtProxyPort";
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
            // 
            // txtProxyPwd
            // 
            resources.ApplyResources(this.txtProxyPwd, "txtProxyPwd");
            this.txtProxyPwd.Name = "txtProxyPwd";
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
            // cbRememberMe
            // 
            resources.ApplyResources(this.cbRememberMe, "cbRememberMe");
            this.cbRememberMe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbRememberMe.Name = "cbRememberMe";
            this.cbRememberMe.UseVisualStyleBackColor = true;
            // 
            // pnlbtn
            // 
            this.pnlbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
            this.pnlbtn.Controls.Add(this.btnCancel);
            this.pnlbtn.Controls.Add(this.btnReset);
            this.pnlbtn.Controls.Add(this.btnExport);
            resources.ApplyResources(this.pnlbtn, "pnlbtn");
            this.pnlbtn.Name = "pnlbtn";
            // 
            // btnCancel
            // 
            this.btnCancel.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnEvent_btnCancel_Click);
            // 
            // btnReset
            // 
            this.btnReset.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.OnEvent_btnReset_Click);
            // 
            // btnExport
            // 
            this.btnExport.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.OnEvent_btnExport_Click);
            // 
            // pnlFooterStatus
            // 
            this.pnlFooterStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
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
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
            this.pnlFooter.Controls.Add(this.pnlbtn);
            this.pnlFooter.Controls.Add(this.pnlFooterStatus);
            resources.ApplyResources(this.pnlFooter, "pnlFooter");
            this.pnlFooter.Name = "pnlFooter";
            // 
            // lblRememberMe
            // 
            resources.ApplyResources(this.lblRememberMe, "lblRememberMe");
            this.lblRememberMe.Name = "lblRememberMe";
            // 
            // ScriptExportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRememberMe);
            this.Controls.Add(this.pnlProxySettings);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.grpProxySettings);
            this.Controls.Add(this.grpManagerSettings);
            this.Controls.Add(this.cbRememberMe);
            this.Controls.Add(this.grpScriptDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ScriptExportForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnEvent_MngrCredForm_FormClosing);
            this.Shown += new System.EventHandler(this.OnEvent_ScriptExportForm_Shown);
            this.grpScriptDetails.ResumeLayout(false);
            this.grpScriptDetails.PerformLayout();
            this.grpManagerSettings.ResumeLayout(false);
            this.grpManagerSettings.PerformLayout();
            this.grpProtocol.ResumeLayout(false);
            this.grpProtocol.PerformLayout();
            this.pnlProxySettings.ResumeLayout(false);
            this.pnlProxySettings.PerformLayout();
            this.grpProxySettings.ResumeLayout(false);
            this.grpProxySettings.PerformLayout();
            this.pnlProxyuserAuthentication.ResumeLayout(false);
            this.pnlProxyuserAuthentication.PerformLayout();
            this.grpProxyUserAuthentication.ResumeLayout(false);
            this.grpProxyUserAuthentication.PerformLayout();
            this.pnlbtn.ResumeLayout(false);
            this.pnlFooterStatus.ResumeLayout(false);
            this.pnlFooterStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpScriptDetails;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.TextBox txtScriptName;
        private System.Windows.Forms.Label lblScriptName;
        private System.Windows.Forms.GroupBox grpManagerSettings;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.GroupBox grpProtocol;
        private System.Windows.Forms.RadioButton rdoHttp;
        private System.Windows.Forms.RadioButton rdoHttps;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.TextBox txtIP;
        private System.Windows.Forms.Label lblIP;
        private System.Windows.Forms.Panel pnlbtn;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Panel pnlFooterStatus;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picBoxStatus;
        private System.Windows.Forms.ToolTip toolTipForReports;
        private System.Windows.Forms.CheckBox cbRememberMe;
        private System.Windows.Forms.CheckBox cbProxySettings;
        private System.Windows.Forms.GroupBox grpProxySettings;
        private System.Windows.Forms.TextBox txtProxyPwd;
        private System.Windows.Forms.Label lblProxyPwd;
        private System.Windows.Forms.TextBox txtProxyUser;
        private System.Windows.Forms.Label lblProxyUser;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox txtProxyIp;
        private System.Windows.Forms.Label lblProxyIp;
        private System.Windows.Forms.Panel pnlProxySettings;
        private System.Windows.Forms.Panel pnlProxyuserAuthentication;
        private System.Windows.Forms.CheckBox cbProxyUserAuthentication;
        private System.Windows.Forms.GroupBox grpProxyUserAuthentication;
        private System.Windows.Forms.Label lblProxySettings;
        private System.Windows.Forms.Label lblProxyRequiresAuthentication;
        private System.Windows.Forms.Label lblRememberMe;
        private System.Windows.Forms.Label label1;
    }
}
