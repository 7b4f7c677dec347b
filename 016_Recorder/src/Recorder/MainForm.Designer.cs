namespace Recorder
{
    partial class MainForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newRecordingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PlayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recorderSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordGroupBox = new System.Windows.Forms.GroupBox();
            this.PlayButton = new System.Windows.Forms.Button();
            this.StopButton = new System.Windows.Forms.Button();
            this.RecordButton = new System.Windows.Forms.Button();
            this.urlTextBox = new System.Windows.Forms.TextBox();
            this.transactionsGroupBox = new System.Windows.Forms.GroupBox();
            this.transactionTree = new System.Windows.Forms.TreeView();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertTransactionAboveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertTransactionBelowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addActivityAboveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addActivityBelowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editTransactionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteTransactionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTransactionAndActivitiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.breakpointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBreakpointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.continueBreakpointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeBreakpointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteAboveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteBelowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logoLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.indicatorPictureBox = new System.Windows.Forms.PictureBox();
            this.HintLabel = new System.Windows.Forms.Label();
            this.StatusIcon = new System.Windows.Forms.PictureBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mainMenu.SuspendLayout();
            this.recordGroupBox.SuspendLayout();
            this.transactionsGroupBox.SuspendLayout();
            this.treeContextMenu.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.layoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indicatorPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // menuToolBar
            // 
            this.mainMenu.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.actionsMenuItem,
            this.settingsMenuItem,
            this.helpMenuItem});
            resources.ApplyResources(this.mainMenu, "menuToolBar");
            this.mainMenu.Name = "menuToolBar";
            // 
            // mnuFile
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newRecordingMenuItem,
            this.menuSeparator2,
            this.openMenuItem,
            this.menuSeparator3,
            this.saveMenuItem,
            this.saveAsMenuItem,
            this.menuSeparator5,
            this.importMenuItem,
            this.exportMenuItem,
            this.menuSeparator4,
            this.exitMenuItem});
            this.fileMenuItem.Name = "mnuFile";
            resources.ApplyResources(this.fileMenuItem, "mnuFile");
            this.fileMenuItem.MouseEnter += new System.EventHandler(this.UpdateMenuState);
            // 
            // mitNewRecording
            // 
            this.newRecordingMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.NewRecord;
            this.newRecordingMenuItem.Name = "mitNewRecording";
            resources.ApplyResources(this.newRecordingMenuItem, "mitNewRecording");
            this.newRecordingMenuItem.Click += new System.EventHandler(this.OnNewRecordingClick);
            // 
            // toolStripSeparator1
            // 
            this.menuSeparator2.Name = "toolStripSeparator1";
            resources.ApplyResources(this.menuSeparator2, "toolStripSeparator1");
            // 
            // mitOpen
            // 
            this.openMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Openfile;
            this.openMenuItem.Name = "mitOpen";
            resources.ApplyResources(this.openMenuItem, "mitOpen");
            this.openMenuItem.Click += new System.EventHandler(this.OnOpenFileClick);
            // 
            // toolStripSeparator2
            // 
            this.menuSeparator3.Name = "toolStripSeparator2";
            resources.ApplyResources(this.menuSeparator3, "toolStripSeparator2");
            // 
            // mitSave
            // 
            this.saveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Save;
            this.saveMenuItem.Name = "mitSave";
            resources.ApplyResources(this.saveMenuItem, "mitSave");
            this.saveMenuItem.Click += new System.EventHandler(this.SaveRecording);
            // 
            // mitSaveAs
            // 
            this.saveAsMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.SaveAs;
            this.saveAsMenuItem.Name = "mitSaveAs";
            resources.ApplyResources(this.saveAsMenuItem, "mitSaveAs");
            this.saveAsMenuItem.Click += new System.EventHandler(this.SaveRecordingAs);
            // 
            // toolStripSeparator6
            // 
            this.menuSeparator5.Name = "toolStripSeparator6";
            resources.ApplyResources(this.menuSeparator5, "toolStripSeparator6");
            // 
            // mitImport
            // 
            this.importMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Import;
            this.importMenuItem.Name = "mitImport";
            resources.ApplyResources(this.importMenuItem, "mitImport");
            this.importMenuItem.Click += new System.EventHandler(this.mitImport_Click);
            // 
            // mitExport
            // 
            this.exportMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Export;
            this.exportMenuItem.Name = "mitExport";
            resources.ApplyResources(this.exportMenuItem, "mitExport");
            this.exportMenuItem.Click += new System.EventHandler(this.mitExport_Click);
            // 
            // toolStripSeparator3
            // 
            this.menuSeparator4.Name = "toolStripSeparator3";
            resources.ApplyResources(this.menuSeparator4, "toolStripSeparator3");
            // 
            // mitExit
            // 
            this.exitMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Exit;
            this.exitMenuItem.Name = "mitExit";
            resources.ApplyResources(this.exitMenuItem, "mitExit");
            this.exitMenuItem.Click += new System.EventHandler(this.CloseActiveForm);
            // 
            // mnuActions
            // 
            this.actionsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RecordMenuItem,
            this.StopMenuItem,
            this.PlayMenuItem});
            this.actionsMenuItem.Name = "mnuActions";
            resources.ApplyResources(this.actionsMenuItem, "mnuActions");
            // 
            // mitRecord
            // 
            this.RecordMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Record;
            this.RecordMenuItem.Name = "mitRecord";
            resources.ApplyResources(this.RecordMenuItem, "mitRecord");
            this.RecordMenuItem.Click += new System.EventHandler(this.OnRecordMenuClick);
            // 
            // mitStop
            // 
            this.StopMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Stop;
            this.StopMenuItem.Name = "mitStop";
            resources.ApplyResources(this.StopMenuItem, "mitStop");
            this.StopMenuItem.Click += new System.EventHandler(this.OnStopMenuClick);
            // 
            // mitPlay
            // 
            this.PlayMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Play;
            this.PlayMenuItem.Name = "mitPlay";
            resources.ApplyResources(this.PlayMenuItem, "mitPlay");
            this.PlayMenuItem.Click += new System.EventHandler(this.OnPlayMenuClick);
            // 
            // mnuSettings
            // 
            this.settingsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recorderSettingsMenuItem});
            this.settingsMenuItem.Name = "mnuSettings";
            resources.ApplyResources(this.settingsMenuItem, "mnuSettings");
            this.settingsMenuItem.MouseEnter += new System.EventHandler(this.mnuSettings_MouseEnter);
            // 
            // mitRecorderSettings
            // 
            this.recorderSettingsMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Settings;
            this.recorderSettingsMenuItem.Name = "mitRecorderSettings";
            resources.ApplyResources(this.recorderSettingsMenuItem, "mitRecorderSettings");
            this.recorderSettingsMenuItem.Click += new System.EventHandler(this.mitRecorderSettings_Click);
            // 
            // mnuHelp
            // 
            this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpMenuItem,
            this.menuSeparator1,
            this.aboutMenuItem});
            this.helpMenuItem.Name = "mnuHelp";
            resources.ApplyResources(this.helpMenuItem, "mnuHelp");
            // 
            // mitViewHelp
            // 
            this.viewHelpMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Help;
            this.viewHelpMenuItem.Name = "mitViewHelp";
            resources.ApplyResources(this.viewHelpMenuItem, "mitViewHelp");
            this.viewHelpMenuItem.Click += new System.EventHandler(this.mitViewHelp_Click);
            // 
            // toolStripSeparator8
            // 
            this.menuSeparator1.Name = "toolStripSeparator8";
            resources.ApplyResources(this.menuSeparator1, "toolStripSeparator8");
            // 
            // mitAbtRecorder
            // 
            this.aboutMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.About;
            this.aboutMenuItem.Name = "mitAbtRecorder";
            resources.ApplyResources(this.aboutMenuItem, "mitAbtRecorder");
            this.aboutMenuItem.Click += new System.EventHandler(this.mitAbtRecorder_Click);
            // 
            // grpRecord
            // 
            this.recordGroupBox.Controls.Add(this.PlayButton);
            this.recordGroupBox.Controls.Add(this.StopButton);
            this.recordGroupBox.Controls.Add(this.RecordButton);
            this.recordGroupBox.Controls.Add(this.urlTextBox);
            resources.ApplyResources(this.recordGroupBox, "grpRecord");
            this.recordGroupBox.ForeColor = System.Drawing.Color.Maroon;
            this.recordGroupBox.Name = "grpRecord";
            this.recordGroupBox.TabStop = false;
            // 
            // btnPlay
            // 
            this.PlayButton.ForeColor = System.Drawing.Color.Black;
            this.PlayButton.Image = global::zenroTia.Recorder.Properties.Resources.Play;
            resources.ApplyResources(this.PlayButton, "btnPlay");
            this.PlayButton.Name = "btnPlay";
            this.toolTip.SetToolTip(this.PlayButton, resources.GetString("btnPlay.ToolTip"));
            this.PlayButton.UseVisualStyleBackColor = true;
            this.PlayButton.Click += new System.EventHandler(this.OnPlayClick);
            // 
            // btnStop
            // 
            this.StopButton.ForeColor = System.Drawing.Color.Black;
            this.StopButton.Image = global::zenroTia.Recorder.Properties.Resources.Stop;
            resources.ApplyResources(this.StopButton, "btnStop");
            this.StopButton.Name = "btnStop";
            this.toolTip.SetToolTip(this.StopButton, resources.GetString("btnStop.ToolTip"));
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.OnStopClick);
            // 
            // btnRecord
            // 
            this.RecordButton.ForeColor = System.Drawing.Color.Black;
            this.RecordButton.Image = global::zenroTia.Recorder.Properties.Resources.Record;
            resources.ApplyResources(this.RecordButton, "btnRecord");
            this.RecordButton.Name = "btnRecord";
            this.toolTip.SetToolTip(this.RecordButton, resources.GetString("btnRecord.ToolTip"));
            this.RecordButton.UseVisualStyleBackColor = true;
            this.RecordButton.Click += new System.EventHandler(this.OnRecordButtonClick);
            // 
            // txtURL
            // 
            resources.ApplyResources(this.urlTextBox, "txtURL");
            this.urlTextBox.Name = "txtURL";
            this.urlTextBox.Enter += new System.EventHandler(this.OnUrlTextBoxEnter);
            this.urlTextBox.Leave += new System.EventHandler(this.OnUrlTextBoxLeave);
            // 
            // grpTransAndActivities
            // 
            this.transactionsGroupBox.Controls.Add(this.transactionTree);
            resources.ApplyResources(this.transactionsGroupBox, "grpTransAndActivities");
            this.transactionsGroupBox.ForeColor = System.Drawing.Color.Maroon;
            this.transactionsGroupBox.Name = "grpTransAndActivities";
            this.transactionsGroupBox.TabStop = false;
            // 
            // tvwTransAndAct
            // 
            this.transactionTree.ContextMenuStrip = this.treeContextMenu;
            resources.ApplyResources(this.transactionTree, "tvwTransAndAct");
            this.transactionTree.ForeColor = System.Drawing.Color.Black;
            this.transactionTree.Name = "tvwTransAndAct";
            this.transactionTree.ShowPlusMinus = false;
            this.transactionTree.ShowRootLines = false;
            this.transactionTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwTransAndAct_NodeMouseClick);
            this.transactionTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnShortcutKeyDown);
            // 
            // ctxMenuStrip
            // 
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertTransactionAboveMenuItem,
            this.insertTransactionBelowMenuItem,
            this.addActivityAboveMenuItem,
            this.addActivityBelowMenuItem,
            this.treeSeparator1,
            this.editTransactionMenuItem,
            this.editActivityMenuItem,
            this.treeSeparator2,
            this.deleteTransactionMenuItem,
            this.deleteTransactionAndActivitiesMenuItem,
            this.deleteActivityMenuItem,
            this.menuSeparator6,
            this.breakpointMenuItem,
            this.optionsMenuItem});
            this.treeContextMenu.Name = "ctxMenuStrip";
            resources.ApplyResources(this.treeContextMenu, "ctxMenuStrip");
            this.treeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuStrip_Opening);
            // 
            // ctxInsertTransAbv
            // 
            this.insertTransactionAboveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddTransactionAbove;
            this.insertTransactionAboveMenuItem.Name = "ctxInsertTransAbv";
            resources.ApplyResources(this.insertTransactionAboveMenuItem, "ctxInsertTransAbv");
            this.insertTransactionAboveMenuItem.Click += new System.EventHandler(this.InsertTransactionAbove);
            // 
            // ctxInsertTransBlw
            // 
            this.insertTransactionBelowMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddTransactionBelow;
            this.insertTransactionBelowMenuItem.Name = "ctxInsertTransBlw";
            resources.ApplyResources(this.insertTransactionBelowMenuItem, "ctxInsertTransBlw");
            this.insertTransactionBelowMenuItem.Click += new System.EventHandler(this.InsertTransactionBelow);
            // 
            // ctxInsertActAbv
            // 
            this.addActivityAboveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddActivityAbove;
            this.addActivityAboveMenuItem.Name = "ctxInsertActAbv";
            resources.ApplyResources(this.addActivityAboveMenuItem, "ctxInsertActAbv");
            this.addActivityAboveMenuItem.Click += new System.EventHandler(this.AddActivityAbove);
            // 
            // ctxInsertActBlw
            // 
            this.addActivityBelowMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddActivityBelow;
            this.addActivityBelowMenuItem.Name = "ctxInsertActBlw";
            resources.ApplyResources(this.addActivityBelowMenuItem, "ctxInsertActBlw");
            this.addActivityBelowMenuItem.Click += new System.EventHandler(this.AddActivityBelow);
            // 
            // toolStripSeparator4
            // 
            this.treeSeparator1.Name = "toolStripSeparator4";
            resources.ApplyResources(this.treeSeparator1, "toolStripSeparator4");
            // 
            // ctxEditTransaction
            // 
            this.editTransactionMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.EditTransaction;
            this.editTransactionMenuItem.Name = "ctxEditTransaction";
            resources.ApplyResources(this.editTransactionMenuItem, "ctxEditTransaction");
            this.editTransactionMenuItem.Click += new System.EventHandler(this.EditTransaction);
            // 
            // ctxEditActivity
            // 
            this.editActivityMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.EditActivity;
            this.editActivityMenuItem.Name = "ctxEditActivity";
            resources.ApplyResources(this.editActivityMenuItem, "ctxEditActivity");
            this.editActivityMenuItem.Click += new System.EventHandler(this.ctxEditActivity_Click);
            // 
            // toolStripSeparator5
            // 
            this.treeSeparator2.Name = "toolStripSeparator5";
            resources.ApplyResources(this.treeSeparator2, "toolStripSeparator5");
            // 
            // ctxDelTransOnly
            // 
            this.deleteTransactionMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelTransaction;
            this.deleteTransactionMenuItem.Name = "ctxDelTransOnly";
            resources.ApplyResources(this.deleteTransactionMenuItem, "ctxDelTransOnly");
            this.deleteTransactionMenuItem.Click += new System.EventHandler(this.ctxDelTransOnly_Click);
            // 
            // ctxDelTransAndAct
            // 
            this.deleteTransactionAndActivitiesMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelTransactionAndActivity;
            this.deleteTransactionAndActivitiesMenuItem.Name = "ctxDelTransAndAct";
            resources.ApplyResources(this.deleteTransactionAndActivitiesMenuItem, "ctxDelTransAndAct");
            this.deleteTransactionAndActivitiesMenuItem.Click += new System.EventHandler(this.ctxDelTransAndAct_Click);
            // 
            // ctxDelActivity
            // 
            this.deleteActivityMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelActivity;
            this.deleteActivityMenuItem.Name = "ctxDelActivity";
            resources.ApplyResources(this.deleteActivityMenuItem, "ctxDelActivity");
            this.deleteActivityMenuItem.Click += new System.EventHandler(this.ctxDelActivity_Click);
            // 
            // toolStripSeparator9
            // 
            this.menuSeparator6.Name = "toolStripSeparator9";
            resources.ApplyResources(this.menuSeparator6, "toolStripSeparator9");
            // 
            // ctxBreakpoint
            // 
            this.breakpointMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addBreakpointMenuItem,
            this.continueBreakpointMenuItem,
            this.removeBreakpointMenuItem});
            this.breakpointMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Brkpoint;
            this.breakpointMenuItem.Name = "ctxBreakpoint";
            resources.ApplyResources(this.breakpointMenuItem, "ctxBreakpoint");
            // 
            // ctxAddBreakpoint
            // 
            this.addBreakpointMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddBrkpoint;
            this.addBreakpointMenuItem.Name = "ctxAddBreakpoint";
            resources.ApplyResources(this.addBreakpointMenuItem, "ctxAddBreakpoint");
            this.addBreakpointMenuItem.Click += new System.EventHandler(this.ctxAddBreakpoint_Click);
            // 
            // ctxContinueBreakpoint
            // 
            this.continueBreakpointMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.ContinueBrkpoint;
            this.continueBreakpointMenuItem.Name = "ctxContinueBreakpoint";
            resources.ApplyResources(this.continueBreakpointMenuItem, "ctxContinueBreakpoint");
            this.continueBreakpointMenuItem.Click += new System.EventHandler(this.ctxContinueBreakpoint_Click);
            // 
            // ctxRemoveBreakpoint
            // 
            this.removeBreakpointMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.RemoveBrkpoint;
            this.removeBreakpointMenuItem.Name = "ctxRemoveBreakpoint";
            resources.ApplyResources(this.removeBreakpointMenuItem, "ctxRemoveBreakpoint");
            this.removeBreakpointMenuItem.Click += new System.EventHandler(this.ctxRemoveBreakpoint_Click);
            // 
            // ctxOptions
            // 
            this.optionsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableMenuItem,
            this.disableMenuItem,
            this.menuSeparator7,
            this.cutMenuItem,
            this.copyMenuItem,
            this.pasteAboveMenuItem,
            this.pasteBelowMenuItem});
            this.optionsMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Options;
            this.optionsMenuItem.Name = "ctxOptions";
            resources.ApplyResources(this.optionsMenuItem, "ctxOptions");
            // 
            // ctxEnable
            // 
            this.enableMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Enable;
            this.enableMenuItem.Name = "ctxEnable";
            resources.ApplyResources(this.enableMenuItem, "ctxEnable");
            this.enableMenuItem.Click += new System.EventHandler(this.ctxEnable_Click);
            // 
            // ctxDisable
            // 
            this.disableMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Disable;
            this.disableMenuItem.Name = "ctxDisable";
            resources.ApplyResources(this.disableMenuItem, "ctxDisable");
            this.disableMenuItem.Click += new System.EventHandler(this.ctxDisable_Click);
            // 
            // toolStripSeparator10
            // 
            this.menuSeparator7.Name = "toolStripSeparator10";
            resources.ApplyResources(this.menuSeparator7, "toolStripSeparator10");
            // 
            // ctxCut
            // 
            this.cutMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Cut;
            this.cutMenuItem.Name = "ctxCut";
            resources.ApplyResources(this.cutMenuItem, "ctxCut");
            this.cutMenuItem.Click += new System.EventHandler(this.ctxCut_Click);
            // 
            // ctxCopy
            // 
            this.copyMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Copy;
            this.copyMenuItem.Name = "ctxCopy";
            resources.ApplyResources(this.copyMenuItem, "ctxCopy");
            this.copyMenuItem.Click += new System.EventHandler(this.ctxCopy_Click);
            // 
            // ctxPasteAbv
            // 
            this.pasteAboveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.PasteAbove;
            this.pasteAboveMenuItem.Name = "ctxPasteAbv";
            resources.ApplyResources(this.pasteAboveMenuItem, "ctxPasteAbv");
            this.pasteAboveMenuItem.Click += new System.EventHandler(this.ctxPasteAbv_Click);
            // 
            // ctxPasteBlw
            // 
            this.pasteBelowMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.PasteBelow;
            this.pasteBelowMenuItem.Name = "ctxPasteBlw";
            resources.ApplyResources(this.pasteBelowMenuItem, "ctxPasteBlw");
            this.pasteBelowMenuItem.Click += new System.EventHandler(this.ctxPasteBlw_Click);
            // 
            // lblLogo
            // 
            this.logoLabel.ForeColor = System.Drawing.Color.Black;
            this.logoLabel.Image = global::zenroTia.Recorder.Properties.Resources.eGLogo;
            resources.ApplyResources(this.logoLabel, "lblLogo");
            this.logoLabel.Name = "lblLogo";
            // 
            // pnlInfo
            // 
            this.mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainPanel.Controls.Add(this.layoutPanel);
            this.mainPanel.Controls.Add(this.StatusIcon);
            this.mainPanel.Controls.Add(this.statusLabel);
            this.mainPanel.ForeColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.mainPanel, "pnlInfo");
            this.mainPanel.Name = "pnlInfo";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.layoutPanel, "tableLayoutPanel1");
            this.layoutPanel.Controls.Add(this.indicatorPictureBox, 0, 0);
            this.layoutPanel.Controls.Add(this.HintLabel, 1, 0);
            this.layoutPanel.Name = "tableLayoutPanel1";
            // 
            // picInfo
            // 
            resources.ApplyResources(this.indicatorPictureBox, "picInfo");
            this.indicatorPictureBox.Image = global::zenroTia.Recorder.Properties.Resources.Info;
            this.indicatorPictureBox.Name = "picInfo";
            this.indicatorPictureBox.TabStop = false;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.HintLabel, "lblInfo");
            this.HintLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.HintLabel.Name = "lblInfo";
            // 
            // picStatus
            // 
            this.StatusIcon.Image = global::zenroTia.Recorder.Properties.Resources.User;
            resources.ApplyResources(this.StatusIcon, "picStatus");
            this.StatusIcon.Name = "picStatus";
            this.StatusIcon.TabStop = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.statusLabel, "lblStatus");
            this.statusLabel.Name = "lblStatus";
            // 
            // bWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnWorkerDoWork);
            // 
            // saveFileDlog
            // 
            this.saveFileDialog.FileName = "WebAppSimulation";
            resources.ApplyResources(this.saveFileDialog, "saveFileDlog");
            // 
            // openFileDlog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDlog");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.logoLabel);
            this.Controls.Add(this.transactionsGroupBox);
            this.Controls.Add(this.recordGroupBox);
            this.Controls.Add(this.mainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.recordGroupBox.ResumeLayout(false);
            this.recordGroupBox.PerformLayout();
            this.transactionsGroupBox.ResumeLayout(false);
            this.treeContextMenu.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indicatorPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
