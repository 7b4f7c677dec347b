namespace zenroTia.Recorder
{
    partial class AddActivityForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpActivity;
        private System.Windows.Forms.Label lblActivity;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.ComboBox cmbActivity;
        private System.Windows.Forms.TextBox txtTarget;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ToolTip toolTip;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddActivityForm));
            this.grpActivity = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.txtTarget = new System.Windows.Forms.TextBox();
            this.cmbActivity = new System.Windows.Forms.ComboBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblTarget = new System.Windows.Forms.Label();
            this.lblActivity = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpActivity.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpActivity
            // 
            this.grpActivity.Controls.Add(this.btnCancel);
            this.grpActivity.Controls.Add(this.btnReset);
            this.grpActivity.Controls.Add(this.btnHelp);
            this.grpActivity.Controls.Add(this.txtValue);
            this.grpActivity.Controls.Add(this.btnAdd);
            this.grpActivity.Controls.Add(this.txtTarget);
            this.grpActivity.Controls.Add(this.cmbActivity);
            this.grpActivity.Controls.Add(this.lblValue);
            this.grpActivity.Controls.Add(this.lblTarget);
            this.grpActivity.Controls.Add(this.lblActivity);
            resources.ApplyResources(this.grpActivity, "grpActivity");
            this.grpActivity.ForeColor = System.Drawing.Color.Maroon;
            this.grpActivity.Name = "grpActivity";
            this.grpActivity.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnHelp.Image = global::zenroTia.Recorder.Properties.Resources.ActivityHelp;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.btnHelp.MouseEnter += new System.EventHandler(this.btnHelp_MouseEnter);
            this.btnHelp.MouseLeave += new System.EventHandler(this.btnHelp_MouseLeave);
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // txtTarget
            // 
            resources.ApplyResources(this.txtTarget, "txtTarget");
            this.txtTarget.Name = "txtTarget";
            // 
            // cmbActivity
            // 
            resources.ApplyResources(this.cmbActivity, "cmbActivity");
            this.cmbActivity.FormattingEnabled = true;
            this.cmbActivity.Name = "cmbActivity";
            this.cmbActivity.SelectedIndexChanged += new System.EventHandler(this.cmbActivity_SelectedIndexChanged);
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblValue.Name = "lblValue";
            // 
            // lblTarget
            // 
            resources.ApplyResources(this.lblTarget, "lblTarget");
            this.lblTarget.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.UseCompatibleTextRendering = true;
            // 
            // lblActivity
            // 
            resources.ApplyResources(this.lblActivity, "lblActivity");
            this.lblActivity.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActivity.Name = "lblActivity";
            // 
            // toolTip
            // 
            this.toolTip.BackColor = System.Drawing.Color.Silver;
            // 
            // AddActivityForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpActivity);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddActivityForm";
            this.grpActivity.ResumeLayout(false);
            this.grpActivity.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
