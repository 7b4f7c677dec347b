namespace Recorder
{
    partial class MainForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.saveMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertTransactionAboveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addActivityAboveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addActivityBelowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PlayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newRecordingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.urlGroupBox = new System.Windows.Forms.GroupBox();
            this.recordButton = new System.Windows.Forms.Button();
            this.StopButton = new System.Windows.Forms.Button();
            this.PauseButton = new System.Windows.Forms.Button();
            this.urlTextBox = new System.Windows.Forms.TextBox();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.transactionTree = new System.Windows.Forms.TreeView();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.treeAddMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treePasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.treeDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeMoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.treeExpandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeCollapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextStepMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stepOverMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleBreakpointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportShortcutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteSpecialMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.urlLabel = new System.Windows.Forms.Label();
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
            this.urlGroupBox.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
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
            this.saveMenuItem2,
            this.exitMenuItem,
            this.fileMenuItem,
            this.viewMenuItem});
            resources.ApplyResources(this.mainMenu, "menuToolBar");
            this.mainMenu.Name = "menuToolBar";
            // 
            // mnuFile
            // 
            this.saveMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertTransactionAboveMenuItem,
            this.menuSeparator2,
            this.saveMenuItem,
            this.menuSeparator3,
            this.clearMenuItem,
            this.addActivityAboveMenuItem,
            this.menuSeparator5,
            this.importMenuItem,
            this.addActivityBelowMenuItem,
            this.menuSeparator4,
            this.aboutMenuItem});
            this.saveMenuItem2.Name = "mnuFile";
            resources.ApplyResources(this.saveMenuItem2, "mnuFile");
            this.saveMenuItem2.MouseEnter += new System.EventHandler(this.UpdateMenuState);
            // 
            // mitNewRecording
            // 
            this.insertTransactionAboveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.NewRecord;
            this.insertTransactionAboveMenuItem.Name = "mitNewRecording";
            resources.ApplyResources(this.insertTransactionAboveMenuItem, "mitNewRecording");
            this.insertTransactionAboveMenuItem.Click += new System.EventHandler(this.OnNewRecordingClick);
            // 
            // toolStripSeparator1
            // 
            this.menuSeparator2.Name = "toolStripSeparator1";
            resources.ApplyResources(this.menuSeparator2, "toolStripSeparator1");
            // 
            // mitOpen
            // 
            this.saveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Openfile;
            this.saveMenuItem.Name = "mitOpen";
            resources.ApplyResources(this.saveMenuItem, "mitOpen");
            this.saveMenuItem.Click += new System.EventHandler(this.OnOpenFileClick);
            // 
            // toolStripSeparator2
            // 
            this.menuSeparator3.Name = "toolStripSeparator2";
            resources.ApplyResources(this.menuSeparator3, "toolStripSeparator2");
            // 
            // mitSave
            // 
            this.clearMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Save;
            this.clearMenuItem.Name = "mitSave";
            resources.ApplyResources(this.clearMenuItem, "mitSave");
            this.clearMenuItem.Click += new System.EventHandler(this.SaveRecording);
            // 
            // mitSaveAs
            // 
            this.addActivityAboveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.SaveAs;
            this.addActivityAboveMenuItem.Name = "mitSaveAs";
            resources.ApplyResources(this.addActivityAboveMenuItem, "mitSaveAs");
            this.addActivityAboveMenuItem.Click += new System.EventHandler(this.SaveRecordingAs);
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
            this.addActivityBelowMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Export;
            this.addActivityBelowMenuItem.Name = "mitExport";
            resources.ApplyResources(this.addActivityBelowMenuItem, "mitExport");
            this.addActivityBelowMenuItem.Click += new System.EventHandler(this.mitExport_Click);
            // 
            // toolStripSeparator3
            // 
            this.menuSeparator4.Name = "toolStripSeparator3";
            resources.ApplyResources(this.menuSeparator4, "toolStripSeparator3");
            // 
            // mitExit
            // 
            this.aboutMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Exit;
            this.aboutMenuItem.Name = "mitExit";
            resources.ApplyResources(this.aboutMenuItem, "mitExit");
            this.aboutMenuItem.Click += new System.EventHandler(this.CloseActiveForm);
            // 
            // mnuActions
            // 
            this.exitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RecordMenuItem,
            this.StopMenuItem,
            this.PlayMenuItem});
            this.exitMenuItem.Name = "mnuActions";
            resources.ApplyResources(this.exitMenuItem, "mnuActions");
            // 
            // mitRecord
            // 
            this.RecordMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Record;
            this.RecordMenuItem.Name = "mitRecord";
            resources.ApplyResources(this.RecordMenuItem, "mitRecord");
            this.RecordMenuItem.Click += new System.EventHandler(this.OnAddMenuItemClick);
            // 
            // mitStop
            // 
            this.StopMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Stop;
            this.StopMenuItem.Name = "mitStop";
            resources.ApplyResources(this.StopMenuItem, "mitStop");
            this.StopMenuItem.Click += new System.EventHandler(this.OnRecordMenuClick);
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
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuItem});
            this.fileMenuItem.Name = "mnuSettings";
            resources.ApplyResources(this.fileMenuItem, "mnuSettings");
            this.fileMenuItem.MouseEnter += new System.EventHandler(this.mnuSettings_MouseEnter);
            // 
            // mitRecorderSettings
            // 
            this.editMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Settings;
            this.editMenuItem.Name = "mitRecorderSettings";
            resources.ApplyResources(this.editMenuItem, "mitRecorderSettings");
            this.editMenuItem.Click += new System.EventHandler(this.mitRecorderSettings_Click);
            // 
            // mnuHelp
            // 
            this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newRecordingMenuItem,
            this.menuSeparator1,
            this.helpMenuItem});
            this.viewMenuItem.Name = "mnuHelp";
            resources.ApplyResources(this.viewMenuItem, "mnuHelp");
            // 
            // mitViewHelp
            // 
            this.newRecordingMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Help;
            this.newRecordingMenuItem.Name = "mitViewHelp";
            resources.ApplyResources(this.newRecordingMenuItem, "mitViewHelp");
            this.newRecordingMenuItem.Click += new System.EventHandler(this.mitViewHelp_Click);
            // 
            // toolStripSeparator8
            // 
            this.menuSeparator1.Name = "toolStripSeparator8";
            resources.ApplyResources(this.menuSeparator1, "toolStripSeparator8");
            // 
            // mitAbtRecorder
            // 
            this.helpMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.About;
            this.helpMenuItem.Name = "mitAbtRecorder";
            resources.ApplyResources(this.helpMenuItem, "mitAbtRecorder");
            this.helpMenuItem.Click += new System.EventHandler(this.mitAbtRecorder_Click);
            // 
            // grpRecord
            // 
            this.urlGroupBox.Controls.Add(this.recordButton);
            this.urlGroupBox.Controls.Add(this.StopButton);
            this.urlGroupBox.Controls.Add(this.PauseButton);
            this.urlGroupBox.Controls.Add(this.urlTextBox);
            resources.ApplyResources(this.urlGroupBox, "grpRecord");
            this.urlGroupBox.ForeColor = System.Drawing.Color.Maroon;
            this.urlGroupBox.Name = "grpRecord";
            this.urlGroupBox.TabStop = false;
            // 
            // btnPlay
            // 
            this.recordButton.ForeColor = System.Drawing.Color.Black;
            this.recordButton.Image = global::zenroTia.Recorder.Properties.Resources.Play;
            resources.ApplyResources(this.recordButton, "btnPlay");
            this.recordButton.Name = "btnPlay";
            this.toolTip.SetToolTip(this.recordButton, resources.GetString("btnPlay.ToolTip"));
            this.recordButton.UseVisualStyleBackColor = true;
            this.recordButton.Click += new System.EventHandler(this.OnPlayClick);
            // 
            // btnStop
            // 
            this.StopButton.ForeColor = System.Drawing.Color.Black;
            this.StopButton.Image = global::zenroTia.Recorder.Properties.Resources.Stop;
            resources.ApplyResources(this.StopButton, "btnStop");
            this.StopButton.Name = "btnStop";
            this.toolTip.SetToolTip(this.StopButton, resources.GetString("btnStop.ToolTip"));
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.OnRecordClick);
            // 
            // btnRecord
            // 
            this.PauseButton.ForeColor = System.Drawing.Color.Black;
            this.PauseButton.Image = global::zenroTia.Recorder.Properties.Resources.Record;
            resources.ApplyResources(this.PauseButton, "btnRecord");
            this.PauseButton.Name = "btnRecord";
            this.toolTip.SetToolTip(this.PauseButton, resources.GetString("btnRecord.ToolTip"));
            this.PauseButton.UseVisualStyleBackColor = true;
            this.PauseButton.Click += new System.EventHandler(this.OnRecordButtonClick);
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
            this.optionsGroupBox.Controls.Add(this.transactionTree);
            resources.ApplyResources(this.optionsGroupBox, "grpTransAndActivities");
            this.optionsGroupBox.ForeColor = System.Drawing.Color.Maroon;
            this.optionsGroupBox.Name = "grpTransAndActivities";
            this.optionsGroupBox.TabStop = false;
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
            this.treeAddMenuItem,
            this.treeEditMenuItem,
            this.treeCopyMenuItem,
            this.treePasteMenuItem,
            this.treeSeparator1,
            this.treeDeleteMenuItem,
            this.treeMoveMenuItem,
            this.treeSeparator2,
            this.treeExpandMenuItem,
            this.treeCollapseMenuItem,
            this.treeRefreshMenuItem,
            this.menuSeparator6,
            this.undoMenuItem,
            this.helpTopicsMenuItem});
            this.treeContextMenu.Name = "ctxMenuStrip";
            resources.ApplyResources(this.treeContextMenu, "ctxMenuStrip");
            this.treeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuStrip_Opening);
            // 
            // ctxInsertTransAbv
            // 
            this.treeAddMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddTransactionAbove;
            this.treeAddMenuItem.Name = "ctxInsertTransAbv";
            resources.ApplyResources(this.treeAddMenuItem, "ctxInsertTransAbv");
            this.treeAddMenuItem.Click += new System.EventHandler(this.InsertTransactionAbove);
            // 
            // ctxInsertTransBlw
            // 
            this.treeEditMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddTransactionBelow;
            this.treeEditMenuItem.Name = "ctxInsertTransBlw";
            resources.ApplyResources(this.treeEditMenuItem, "ctxInsertTransBlw");
            this.treeEditMenuItem.Click += new System.EventHandler(this.InsertTransactionBelow);
            // 
            // ctxInsertActAbv
            // 
            this.treeCopyMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddActivityAbove;
            this.treeCopyMenuItem.Name = "ctxInsertActAbv";
            resources.ApplyResources(this.treeCopyMenuItem, "ctxInsertActAbv");
            this.treeCopyMenuItem.Click += new System.EventHandler(this.AddActivityAbove);
            // 
            // ctxInsertActBlw
            // 
            this.treePasteMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddActivityBelow;
            this.treePasteMenuItem.Name = "ctxInsertActBlw";
            resources.ApplyResources(this.treePasteMenuItem, "ctxInsertActBlw");
            this.treePasteMenuItem.Click += new System.EventHandler(this.AddActivityBelow);
            // 
            // toolStripSeparator4
            // 
            this.treeSeparator1.Name = "toolStripSeparator4";
            resources.ApplyResources(this.treeSeparator1, "toolStripSeparator4");
            // 
            // ctxEditTransaction
            // 
            this.treeDeleteMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.EditTransaction;
            this.treeDeleteMenuItem.Name = "ctxEditTransaction";
            resources.ApplyResources(this.treeDeleteMenuItem, "ctxEditTransaction");
            this.treeDeleteMenuItem.Click += new System.EventHandler(this.EditTransaction);
            // 
            // ctxEditActivity
            // 
            this.treeMoveMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.EditActivity;
            this.treeMoveMenuItem.Name = "ctxEditActivity";
            resources.ApplyResources(this.treeMoveMenuItem, "ctxEditActivity");
            this.treeMoveMenuItem.Click += new System.EventHandler(this.ctxEditActivity_Click);
            // 
            // toolStripSeparator5
            // 
            this.treeSeparator2.Name = "toolStripSeparator5";
            resources.ApplyResources(this.treeSeparator2, "toolStripSeparator5");
            // 
            // ctxDelTransOnly
            // 
            this.treeExpandMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelTransaction;
            this.treeExpandMenuItem.Name = "ctxDelTransOnly";
            resources.ApplyResources(this.treeExpandMenuItem, "ctxDelTransOnly");
            this.treeExpandMenuItem.Click += new System.EventHandler(this.ctxDelTransOnly_Click);
            // 
            // ctxDelTransAndAct
            // 
            this.treeCollapseMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelTransactionAndActivity;
            this.treeCollapseMenuItem.Name = "ctxDelTransAndAct";
            resources.ApplyResources(this.treeCollapseMenuItem, "ctxDelTransAndAct");
            this.treeCollapseMenuItem.Click += new System.EventHandler(this.ctxDelTransAndAct_Click);
            // 
            // ctxDelActivity
            // 
            this.treeRefreshMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.DelActivity;
            this.treeRefreshMenuItem.Name = "ctxDelActivity";
            resources.ApplyResources(this.treeRefreshMenuItem, "ctxDelActivity");
            this.treeRefreshMenuItem.Click += new System.EventHandler(this.ctxDelActivity_Click);
            // 
            // toolStripSeparator9
            // 
            this.menuSeparator6.Name = "toolStripSeparator9";
            resources.ApplyResources(this.menuSeparator6, "toolStripSeparator9");
            // 
            // ctxBreakpoint
            // 
            this.undoMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nextStepMenuItem,
            this.stepOverMenuItem,
            this.toggleBreakpointMenuItem});
            this.undoMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Brkpoint;
            this.undoMenuItem.Name = "ctxBreakpoint";
            resources.ApplyResources(this.undoMenuItem, "ctxBreakpoint");
            // 
            // ctxAddBreakpoint
            // 
            this.nextStepMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.AddBrkpoint;
            this.nextStepMenuItem.Name = "ctxAddBreakpoint";
            resources.ApplyResources(this.nextStepMenuItem, "ctxAddBreakpoint");
            this.nextStepMenuItem.Click += new System.EventHandler(this.ctxAddBreakpoint_Click);
            // 
            // ctxContinueBreakpoint
            // 
            this.stepOverMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.ContinueBrkpoint;
            this.stepOverMenuItem.Name = "ctxContinueBreakpoint";
            resources.ApplyResources(this.stepOverMenuItem, "ctxContinueBreakpoint");
            this.stepOverMenuItem.Click += new System.EventHandler(this.ctxContinueBreakpoint_Click);
            // 
            // ctxRemoveBreakpoint
            // 
            this.toggleBreakpointMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.RemoveBrkpoint;
            this.toggleBreakpointMenuItem.Name = "ctxRemoveBreakpoint";
            resources.ApplyResources(this.toggleBreakpointMenuItem, "ctxRemoveBreakpoint");
            this.toggleBreakpointMenuItem.Click += new System.EventHandler(this.ctxRemoveBreakpoint_Click);
            // 
            // ctxOptions
            // 
            this.helpTopicsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportShortcutMenuItem,
            this.duplicateMenuItem,
            this.menuSeparator7,
            this.cutMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.pasteSpecialMenuItem});
            this.helpTopicsMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Options;
            this.helpTopicsMenuItem.Name = "ctxOptions";
            resources.ApplyResources(this.helpTopicsMenuItem, "ctxOptions");
            // 
            // ctxEnable
            // 
            this.exportShortcutMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Enable;
            this.exportShortcutMenuItem.Name = "ctxEnable";
            resources.ApplyResources(this.exportShortcutMenuItem, "ctxEnable");
            this.exportShortcutMenuItem.Click += new System.EventHandler(this.ctxEnable_Click);
            // 
            // ctxDisable
            // 
            this.duplicateMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.Disable;
            this.duplicateMenuItem.Name = "ctxDisable";
            resources.ApplyResources(this.duplicateMenuItem, "ctxDisable");
            this.duplicateMenuItem.Click += new System.EventHandler(this.ctxDisable_Click);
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
            this.pasteMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.PasteAbove;
            this.pasteMenuItem.Name = "ctxPasteAbv";
            resources.ApplyResources(this.pasteMenuItem, "ctxPasteAbv");
            this.pasteMenuItem.Click += new System.EventHandler(this.ctxPasteAbv_Click);
            // 
            // ctxPasteBlw
            // 
            this.pasteSpecialMenuItem.Image = global::zenroTia.Recorder.Properties.Resources.PasteBelow;
            this.pasteSpecialMenuItem.Name = "ctxPasteBlw";
            resources.ApplyResources(this.pasteSpecialMenuItem, "ctxPasteBlw");
            this.pasteSpecialMenuItem.Click += new System.EventHandler(this.ctxPasteBlw_Click);
            // 
            // lblLogo
            // 
            this.urlLabel.ForeColor = System.Drawing.Color.Black;
            this.urlLabel.Image = global::zenroTia.Recorder.Properties.Resources.eGLogo;
            resources.ApplyResources(this.urlLabel, "lblLogo");
            this.urlLabel.Name = "lblLogo";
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
            this.Controls.Add(this.urlLabel);
            this.Controls.Add(this.optionsGroupBox);
            this.Controls.Add(this.urlGroupBox);
            this.Controls.Add(this.mainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.urlGroupBox.ResumeLayout(false);
            this.urlGroupBox.PerformLayout();
            this.optionsGroupBox.ResumeLayout(false);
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
