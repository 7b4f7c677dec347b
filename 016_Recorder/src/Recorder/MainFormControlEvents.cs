/*
 * Connects the recorder's main window menus and tree context actions to the transaction tree. It
 * loads a script from a DataReader into tree nodes, and it turns the tree back into XML through a
 * DataWriter, either to save a file or to return a string. It also guards window closing against
 * running sessions and unsaved edits, enables menu items from the tree and button state, and
 * inserts or edits transactions and activities at the selected node. The methods share several
 * fields. lastSavePath is set by ShowSaveFileDialog and read by every save path, hasUnsavedChanges
 * is cleared by a successful save and checked on close, and four playback settings are filled by
 * LoadTransactions and written back by BuildXmlWriter. When no usable path exists,
 * ShowSaveFileDialog must return "ok" before SaveXmlFile runs, because the dialog is what sets the
 * path.
 */
using zenroTia.Data.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Recorder
{
    internal partial class MainForm
    {
        #region Main Menu Event Implementation

        /// <summary>
        /// Builds the tree from every transaction the reader returns, all under one new root node,
        /// and then copies the four playback settings into fields. It returns true only when the
        /// tree and all settings reads finish without an exception. Any exception is logged and
        /// gives false. With zero transactions the tree is left untouched and no lock is taken, but
        /// the settings are still read.
        /// </summary>
        internal bool LoadTransactions(DataReader dataReader)
        {
            bool ok = false;
            bool isTreeLocked = false;

            try
            {
                // A null list would make the Count check below throw, which ends in the catch with
                // a false result.
                List<Transaction> transactions = dataReader.GetAllTransactions();
                TreeNode parentNode = null;

                if (transactions.Count > 0)
                {
                    // This method may run off the UI thread, so every tree change and tooltip
                    // update goes through Invoke. The tree stays locked while nodes are added and
                    // is unlocked after the last transaction, or in the catch below when an
                    // exception ends the loop.
                    this.Invoke(new Action(LockPageTreeForPlayback));
                    isTreeLocked = true;

                    // The root is created once per load, and its node is passed both to
                    // AddTransactionNode and to AddActivityNode for every activity.
                    parentNode = TransactionTreeBuilder.CreateRootNode();

                    foreach (var trans in transactions)
                    {
                        TreeNode transNode = TransactionTreeBuilder.AddTransactionNode(parentNode, trans.Name, trans.IsEnabled);

                        foreach (var act in trans.Activities)
                        {
                            bool isEnableActivity = act.IsEnabled;
                            // A null Command makes the ToLower calls below throw, so the whole
                            // load stops in the catch and returns false.
                            string command = act.Command;
                            string target = act.Target;

                            // Both sides are lowercased, so the command match ignores case. For
                            // this command the target read from the file goes through
                            // Crypt.Decrypt before it is given to the tree node.
                            if (command.ToLower().Equals(zenroTia.Common.Config.Commands.StoreTotpMFAToken.ToLower()))
                            {
                                target = zenroTia.Common.Config.Crypt.Decrypt(target);
                            }

                            //For type with secure data implementation.
                            string value = act.Value;

                            if (command.ToLower().Equals(zenroTia.Common.Config.Commands.TypeWithEncrypt.ToLower()))
                            {
                                // Only the value of this command is decrypted. For every other
                                // command the value reaches the tree exactly as the reader
                                // returned it.
                                value = zenroTia.Common.Config.Crypt.Decrypt(value);
                            }

                            // The activity node goes under transNode. Its Tag is checked with a
                            // pattern, so a Tag that is not an Activity keeps whatever selector
                            // the builder set.
                            TreeNode activityNode = TransactionTreeBuilder.AddActivityNode(parentNode, transNode, command, target, value, true, isEnableActivity);
                            // The builder sets its own selector kind; the file's one replaces it.
                            if (activityNode.Tag is Activity loaded)
                                loaded.TargetSelector = act.TargetSelector;

                            // Only Open activities touch the tooltip, and each one passes its own
                            // target on the UI thread.
                            if (command.ToLower().Equals(zenroTia.Common.Config.Commands.Open.ToLower()))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    this.SetActivityNodeTooltip(target);
                                }));
                            }
                        }
                    }

                    // The unlock comes after the whole loop. Clearing isTreeLocked right after
                    // means a failure in the settings reads below does not unlock a second time in
                    // the catch.
                    this.Invoke(new Action(UnlockPageTreeAfterPlayback));
                    isTreeLocked = false;
                }

                // These reads happen after the tree is built. If one throws, the tree stays filled
                // but the method still returns false.
                activityMaxWaitTime = dataReader.GetActivityMaxWaitTime();
                activityWaitTime = dataReader.GetActivityWaitTime();
                browserDefaultUserProfile = dataReader.GetBrowserDefaultUserProfile();
                ignoreCertErrors = dataReader.GetIgnoreCertErrors();

                ok = true;
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the caller sees the false result.
                zenroTia.Common.Utilities.Log.Error("XMLDataToTreeView Error: " + ex.Message);
                if (isTreeLocked)
                    this.Invoke(new Action(UnlockPageTreeAfterPlayback));
            }

            return ok;
        }

        /// <summary>
        /// Saves to lastSavePath when it names an existing file, and otherwise asks for a path
        /// first. The status bar shows "Saving..." before the write, and isSaved picks the final
        /// status. An empty tree or a cancelled dialog returns early and leaves the status as it
        /// was. An exception shows a message box and then falls through to the failure status.
        /// </summary>
        private void SaveRecording(object sender, EventArgs args)
        {
            bool isSaved = false;

            try
            {
                TreeNodeCollection transTree = transactionTree.Nodes;

                // The check is on the tree's top-level nodes. A root with no transactions under it
                // still counts as something to save.
                if (transTree == null || transTree.Count <= 0)
                {
                    MessageBox.Show("Web transactions are not available to save recording.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // A path whose file no longer exists is treated like no path, so the user picks a
                // location again through the dialog.
                if (string.IsNullOrEmpty(lastSavePath) || !File.Exists(lastSavePath))
                {
                    string ret = ShowSaveFileDialog();

                    // An "error" result from the dialog matches neither branch, so control falls
                    // through with isSaved false and the failure status is shown.
                    if (ret.ToLower().Equals("ok"))
                    {
                        // ShowSaveFileDialog sets lastSavePath when it returns "ok". This check
                        // stops an empty path from reaching SaveXmlFile.
                        if (!string.IsNullOrEmpty(lastSavePath))
                        {
                            StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                            statusLabel.Text = "Saving...";
                            HintLabel.Text = "Please wait until saving is completed.";

                            isSaved = SaveXmlFile(transTree);
                        }
                    }
                    else if (ret.ToLower().Equals("cancel"))
                    {
                        return;
                    }
                }
                else
                {
                    //Save to existing file.

                    if (!string.IsNullOrEmpty(lastSavePath))
                    {
                        StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                        statusLabel.Text = "Saving...";
                        HintLabel.Text = "Please wait until saving is completed.";

                        isSaved = SaveXmlFile(transTree);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save file. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This point is also reached after the catch, with isSaved still false.
            if (isSaved)
            {
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                statusLabel.Text = "File saved";
                HintLabel.Text = "Start monitoring after copying the file to the zenroTia agent.";
                // Clearing the flag means HandleFormClosing lets the window close without asking
                // to save.
                hasUnsavedChanges = false;

                MessageBox.Show("File saved successfully in " + lastSavePath + ".", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                statusLabel.Text = "Unable to save file";
                HintLabel.Text = "Please wait until saving is completed.";
            }
        }

        /// <summary>
        /// Always opens the dialog, whatever lastSavePath holds. An "ok" result replaces
        /// lastSavePath, so later plain saves write to the newly chosen file. Apart from the SaveAs
        /// icon, the status handling matches SaveRecording.
        /// </summary>
        private void SaveRecordingAs(object sender, EventArgs e)
        {
            bool isSaved = false;

            try
            {
                TreeNodeCollection transTree = transactionTree.Nodes;
                if (transTree == null || transTree.Count <= 0)
                {
                    MessageBox.Show("Web transactions are not available to save recording.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                string ret = ShowSaveFileDialog();

                // An "error" result matches neither branch, so isSaved stays false and the failure
                // status is shown below.
                if (ret.ToLower().Equals("ok"))
                {
                    if (!string.IsNullOrEmpty(lastSavePath))
                    {
                        StatusIcon.Image = zenroTia.Recorder.Properties.Resources.SaveAs;
                        statusLabel.Text = "Saving...";
                        HintLabel.Text = "Please wait until saving is completed.";

                        isSaved = SaveXmlFile(transTree);
                    }
                }
                else if (ret.ToLower().Equals("cancel"))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save file. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (isSaved)
            {
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.SaveAs;
                statusLabel.Text = "File saved";
                HintLabel.Text = "Start monitoring after copying the file to the zenroTia agent.";
                hasUnsavedChanges = false;

                MessageBox.Show("File saved successfully in " + lastSavePath + ".", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.SaveAs;
                statusLabel.Text = "Unable to save file";
                HintLabel.Text = "Please wait until saving is completed.";
            }
        }

        /// <summary>
        /// This method returns "ok" for success, "error" for failure and "cancel" when the dialog is cancelled.
        /// </summary>
        /// <returns></returns>
        private string ShowSaveFileDialog()
        {
            // The result starts empty. If the dialog closes with OK but a filter index other than
            // 1, no switch case runs and this initial value is returned, which matches neither
            // "ok" nor "cancel" in any caller.
            string ok_error_cancel = string.Empty;

            try
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            // GetExtension returns an empty string for a name with no extension,
                            // which leads to the format error in the outer else.
                            string ext = Path.GetExtension(saveFileDialog.FileName);

                            if (!string.IsNullOrEmpty(ext))
                            {
                                // The lowercase comparison accepts any case. For example,
                                // "Login-Flow.XML" gives ".XML", which lowercases to ".xml" and
                                // passes.
                                if (ext.ToLower().EndsWith(".xml"))
                                {
                                    string filename = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);

                                    // Only the name without its extension is validated. A name
                                    // such as ".xml" leaves an empty filename, which gets the
                                    // "give valid name" message only if the validator rejects it.
                                    if (InputValidator.IsValidScriptName(filename))
                                    {
                                        // The limit is inclusive. If maxScriptNameLength were 50,
                                        // a 50-character name passes and a 51-character name is
                                        // refused.
                                        if (filename.Length <= maxScriptNameLength)
                                        {
                                            // This is where the dialog choice becomes
                                            // lastSavePath. Every error branch keeps the earlier
                                            // path unchanged.
                                            lastSavePath = saveFileDialog.FileName;
                                            ok_error_cancel = "ok";
                                        }
                                        else
                                        {
                                            MessageBox.Show("The script file name you specified is too long. The script file name " +
                                                "must be less than or equal to " + maxScriptNameLength + " characters.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            ok_error_cancel = "error";
                                        }
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(filename))
                                        {
                                            MessageBox.Show("Please give valid script file name and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        else
                                        {
                                            MessageBox.Show("Invalid characters in script file name. Only letters, digits, underscore(_)" +
                                                " and hyphen(-) characters are allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }

                                        ok_error_cancel = "error";
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("The file saving format is incorrect. Please save file as .xml format.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ok_error_cancel = "error";
                                }
                            }
                            else
                            {
                                MessageBox.Show("The file saving format is incorrect. Please save file as .xml format.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ok_error_cancel = "error";
                            }
                            break;
                    }
                }
                else
                {
                    ok_error_cancel = "cancel";
                }
            }
            catch (Exception ex)
            {
                // A dialog exception is logged and reported as "error", so callers treat it as a
                // failed save, not a cancel.
                zenroTia.Common.Utilities.Log.Error("ShowSaveAsFileDialogBox Failed: " + ex.Message);
                ok_error_cancel = "error";
            }

            return ok_error_cancel;
        }

        /// <summary>
        /// Builds the whole script in a new writer from a tree shaped as root, then transactions,
        /// then activities. The writer is created with encodingName, and the four playback settings
        /// are written last as strings. Only the first node of the collection is read, so any other
        /// top-level nodes are ignored. An empty collection makes the indexer throw, and the result
        /// is null.
        /// </summary>
        private DataWriter BuildXmlWriter(TreeNodeCollection transactionsNode)
        {
            DataWriter dataWriter = null;

            try
            {
                dataWriter = new DataWriter();

                dataWriter.CreateXmlFile(encodingName);

                /// Checking already nodes are available or not if availalbe then creating withing this
                /// Node.
                TreeNode topNode = transactionsNode[0];

                // A root with no transactions still produces a writer holding only the settings.
                if (topNode != null && topNode.Nodes.Count > 0)
                {
                    TreeNodeCollection trans_nodes = topNode.Nodes;

                    if (trans_nodes.Count > 0)
                    {
                        // Each transaction node's Tag must hold a Transaction and each child's Tag
                        // an Activity. A node of any other kind makes the cast throw, and no writer
                        // is returned.
                        foreach (TreeNode transactionNode in trans_nodes)
                        {
                            string transactionName = ((Transaction)transactionNode.Tag).Name;
                            bool isEnableTransaction = ((Transaction)transactionNode.Tag).IsEnabled;

                            //Write transaction node
                            dataWriter.WriteTransaction(transactionName, isEnableTransaction);

                            foreach (TreeNode activityNode in transactionNode.Nodes)
                            {
                                Activity activity = (Activity)activityNode.Tag;

                                bool isEnableActivity = activity.IsEnabled;

                                string command = activity.Command;
                                string target = activity.Target;
                                string targetSelector = activity.TargetSelector;
                                string value = activity.Value;

                                // Activities are written in tree order under the transaction
                                // written just before them, each with the TargetSelector of its
                                // node's Activity.
                                dataWriter.WriteActivity(isEnableActivity, command, target, targetSelector, value);
                            }
                        }
                    }
                }

                // The settings are written after all transactions, whether or not the root had
                // children.
                dataWriter.WriteActivityMaxWaitTime(activityMaxWaitTime.ToString());
                dataWriter.WriteActivityWaitTime(activityWaitTime.ToString());
                dataWriter.WriteBrowserDefaultUserProfile(browserDefaultUserProfile.ToString());
                dataWriter.WriteIgnoreCertErrors(ignoreCertErrors.ToString());
            }
            catch (Exception ex)
            {
                zenroTia.Common.Utilities.Log.Error("XML Data conversion failed: " + ex.Message);
                dataWriter = null;
            }

            // Null after a failure, so a partly written script is neither saved nor exported.
            return dataWriter;
        }

        /// <summary>
        /// Writes the rebuilt script to lastSavePath, so callers must have set that path first. It
        /// returns false when the writer could not be built, when SaveXMLFile reports false, or
        /// when an exception is logged.
        /// </summary>
        private bool SaveXmlFile(TreeNodeCollection transactionsNode)
        {
            bool ok = false;

            try
            {
                DataWriter dataWriter = BuildXmlWriter(transactionsNode);

                if (dataWriter != null)
                {
                    // The file is written only when BuildXmlWriter returns a writer, which it
                    // does only when every node was written.
                    ok = dataWriter.SaveXMLFile(lastSavePath);
                }
            }
            catch (Exception ex)
            {
                zenroTia.Common.Utilities.Log.Error("SavingXML Failed: " + ex.Message);
            }

            return ok;
        }

        /// <summary>
        /// Builds the same writer used for saving, but returns its text using the encoding field,
        /// not encodingName. It returns string.Empty both for an empty tree and for any failure, so
        /// callers cannot tell the two apart.
        /// </summary>
        internal string GetTreeXmlString()
        {
            string xml = string.Empty;

            try
            {
                TreeNodeCollection transTree = transactionTree.Nodes;

                if (transTree != null && transTree.Count > 0)
                {
                    DataWriter dataWriter = BuildXmlWriter(transTree);

                    if (dataWriter != null)
                    {
                        xml = dataWriter.GetXMLString(encoding);
                    }
                }
            }
            catch (Exception ex)
            {
                zenroTia.Common.Utilities.Log.Error("TreeToXMLString failed: " + ex.Message);
            }

            return xml;
        }
        
        #endregion Main Menu Event Implementation

        #region Conditions for save selection.

        /// <summary>
        /// An enabled StopButton is taken to mean a recording or playback is running, and closing
        /// is refused. With unsaved changes, the close goes ahead only when ConfirmSaveBeforeClose
        /// allows it. Logging ends only on the branches where the close is not cancelled.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (StopButton.Enabled)
            {
                MessageBox.Show("Recording or Playback is in progress. Press STOP before quitting.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                e.Cancel = true;
            }
            else if (hasUnsavedChanges)
            {
                // A false result covers a Cancel answer, a failed or abandoned save, and an
                // exception inside the check. In every one of these cases the window stays open.
                if (ConfirmSaveBeforeClose())
                {
                    zenroTia.Common.Utilities.Log.EndLogging();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                zenroTia.Common.Utilities.Log.EndLogging();
            }
            
        }

        /// <summary>
        /// Closes the main window, which raises HandleFormClosing.
        /// </summary>
        private void CloseActiveForm(object sender, EventArgs e)
        {
            // Closes the main window, which raises HandleFormClosing.
            this.Close();
        }

        /// <summary>
        /// Asks Yes, No or Cancel when the tree has nodes, and allows closing at once when it has
        /// none. Yes saves through the same path logic as SaveRecording. Unlike SaveRecording, it
        /// updates no status labels and does not clear hasUnsavedChanges.
        /// </summary>
        private bool ConfirmSaveBeforeClose()
        {
            bool allow = false;

            try
            {
                TreeNodeCollection transTree = transactionTree.Nodes;

                if (transTree != null && transTree.Count > 0)
                {
                    DialogResult dr = MessageBox.Show("Do you want to save current changes before quitting?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        //Save.
                        if (string.IsNullOrEmpty(lastSavePath) || !File.Exists(lastSavePath))
                        {
                            //Show a save file dialog and write the content to a location indicated by the end user 
                            string ret = ShowSaveFileDialog();

                            if (ret.ToLower().Equals("ok"))
                            {
                                bool isSaved = SaveXmlFile(transTree);
                                // Closing is allowed only once the save has succeeded; a failed
                                // save keeps the form open with its changes.
                                allow = isSaved;
                            }
                            else
                            {
                                // A dialog result of "cancel" or "error" keeps the window open.
                                allow = false;
                            }
                        }
                        else
                        {
                            //Save to existing file.

                            bool isSaved = SaveXmlFile(transTree);
                            allow = isSaved;
                        }
                    }
                    else if (dr == DialogResult.No)
                    {
                        // No closes without saving, so the unsaved changes are dropped.
                        allow = true;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        allow = false;
                    }
                }
                else
                {
                    // An empty tree has nothing to save, so no question is asked.
                    allow = true;
                }
            }
            catch (Exception ex)
            {
                // allow is still false here, so an error during the check keeps the window open.
                zenroTia.Common.Utilities.Log.Error("AllowToCloseForm Error: " + ex.Message);
            }

            return allow;
        }

        /// <summary>
        /// The new, save, save-as and export items are enabled only when the tree has nodes and no
        /// session is running, which is shown by StopButton being disabled. Open and import do not
        /// depend on the tree.
        /// </summary>
        private void UpdateMenuState(object sender, EventArgs e)
        {
            /// Evaluating the available of transactions if not available disabling the menu items.
            TreeNodeCollection transNodes = transactionTree.Nodes;

            if (transNodes != null && transNodes.Count > 0)
            {
                if (!StopButton.Enabled)
                {
                    newRecordingMenuItem.Enabled = true;
                    saveMenuItem.Enabled = true;
                    saveAsMenuItem.Enabled = true;
                    exportMenuItem.Enabled = true;
                }
                else
                {
                    newRecordingMenuItem.Enabled = false;
                    saveMenuItem.Enabled = false;
                    saveAsMenuItem.Enabled = false;
                    exportMenuItem.Enabled = false;
                }
            }
            else
            {
                newRecordingMenuItem.Enabled = false;
                saveMenuItem.Enabled = false;
                saveAsMenuItem.Enabled = false;
                exportMenuItem.Enabled = false;
            }

            // For example, with Stop disabled, Record disabled and Play enabled, open and import
            // are enabled. With Stop enabled, both are disabled whatever the other buttons show.
            if (!StopButton.Enabled && (RecordButton.Enabled || PlayButton.Enabled))
            {
                openMenuItem.Enabled = true;
                importMenuItem.Enabled = true;
            }
            else
            {
                openMenuItem.Enabled = false;
                importMenuItem.Enabled = false;
            }

        }

        #endregion Conditions for save selection.

        #region Insert Transaction

        /// <summary>
        /// Treats the selected node as a transaction whose parent is the root and whose grandparent
        /// is passed as simNode. The new transaction is inserted at the selected node's index, and
        /// every transaction is renumbered afterwards. A selected node without a parent makes the
        /// Parent.Parent read throw, and the catch shows that as a failed insert.
        /// </summary>
        private void InsertTransactionAbove(object sender, EventArgs e)
        {
            try
            {
                if (transactionTree != null && transactionTree.Nodes.Count > 0)
                {
                    TreeNode transactionNode = transactionTree.SelectedNode;

                    if (transactionNode != null)
                    {
                        string transactionName = string.Empty;

                        // The name is passed by ref and holds the user's text after OK. Any other
                        // result leaves the tree unchanged without a message.
                        DialogResult dr = InputDialogs.ShowInputDialog("Add Transaction", "Enter the transaction name (without transaction number).\nExample: zenroTia Innovations - About us", ref transactionName);

                        if (dr == DialogResult.OK)
                        {
                            if (!string.IsNullOrEmpty(transactionName))
                            {
                                TreeNode simNode = transactionNode.Parent.Parent;
                                TreeNode parentTransNode = transactionNode.Parent;
                                // Using the selected index puts the new node in its place. For
                                // example, selecting index 2 places the new transaction at 2 and
                                // moves the selected one to 3.
                                int transIndex = transactionNode.Index;

                                TreeNode transNode = TransactionTreeBuilder.NestTransactionNodes(simNode, parentTransNode, transactionName, transIndex);
                                // Renumbering runs over the whole tree because every later
                                // transaction shifts one position, which is why the prompt asks
                                // for the name without its number.
                                TransactionTreeBuilder.RenumberTransactions(transactionTree.Nodes);

                                MessageBox.Show("Transaction added successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("The transaction name cannot be empty." +
                                    " Please enter a vaild transaction name and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult dr = MessageBox.Show("Insert Transaction Above Failed." + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works like InsertTransactionAbove, except the new transaction goes right after the
        /// selected one.
        /// </summary>
        private void InsertTransactionBelow(object sender, EventArgs e)
        {
            try
            {
                if (transactionTree != null && transactionTree.Nodes.Count > 0)
                {
                    TreeNode transactionNode = transactionTree.SelectedNode;

                    if (transactionNode != null)
                    {
                        string transactionName = string.Empty;

                        DialogResult dr = InputDialogs.ShowInputDialog("Add Transaction", "Enter the transaction name (without transaction number).\nExample: zenroTia Innovations - About us", ref transactionName);

                        if (dr == DialogResult.OK)
                        {
                            if (!string.IsNullOrEmpty(transactionName))
                            {
                                TreeNode simNode = transactionNode.Parent.Parent;
                                TreeNode parentTransNode = transactionNode.Parent;
                                // For example, a selected node at index 2 puts the new transaction
                                // at 3. Selecting the last of n transactions gives index n, so the
                                // new one is appended.
                                int transIndex = transactionNode.Index + 1;

                                TreeNode transNode = TransactionTreeBuilder.NestTransactionNodes(simNode, parentTransNode, transactionName, transIndex);
                                TransactionTreeBuilder.RenumberTransactions(transactionTree.Nodes);

                                MessageBox.Show("Transaction added successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("The transaction name cannot be empty." +
                                    " Please enter a vaild transaction name and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Insert Transaction Below Failed." + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #endregion Insert Transaction

        #region Insert Activity

        /// <summary>
        /// Chooses only the insert position. AddActivityForm receives the selected node and that
        /// index and does the insertion itself. The dialog result is not used, and the form is
        /// disposed once its modal dialog closes.
        /// </summary>
        private void AddActivityAbove(object sender, EventArgs e)
        {
            try
            {
                if (transactionTree != null && transactionTree.Nodes.Count > 0)
                {
                    TreeNode activityNode = transactionTree.SelectedNode;

                    if (activityNode != null)
                    {                       
                        int activityIndex = activityNode.Index;

                        zenroTia.Recorder.AddActivityForm addActivityDialogForm = new zenroTia.Recorder.AddActivityForm(activityNode, activityIndex);
                        DialogResult actDialogResult = addActivityDialogForm.ShowDialog();
                        addActivityDialogForm.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult dr = MessageBox.Show("Add activity failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void AddActivityBelow(object sender, EventArgs e)
        {
            try
            {
                if (transactionTree != null && transactionTree.Nodes.Count > 0)
                {
                    TreeNode activityNode = transactionTree.SelectedNode;

                    if (activityNode != null)
                    {                        
                        // One past the selected index places the new activity after it. For
                        // example, a selection at index 0 inserts at 1, and a selection at the
                        // last index appends.
                        int activityIndex = activityNode.Index + 1;

                        zenroTia.Recorder.AddActivityForm addActivityDialogForm = new zenroTia.Recorder.AddActivityForm(activityNode, activityIndex);
                        DialogResult actDialogResult = addActivityDialogForm.ShowDialog();
                        addActivityDialogForm.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult dr = MessageBox.Show("Add activity failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Insert Activity

        #region Edit Transaction

        /// <summary>
        /// Uses the current name from the node's Tag as the starting text of the input box. A
        /// selected node whose Tag is not a Transaction makes the cast throw, and the catch reports
        /// it as a failed edit. No renumbering follows, because the node keeps its position.
        /// </summary>
        private void EditTransaction(object sender, EventArgs e)
        {
            try
            {
                if (transactionTree != null && transactionTree.Nodes.Count > 0)
                {
                    TreeNode transactionNode = transactionTree.SelectedNode;

                    if (transactionNode != null)
                    {
                        string transactionName = ((Transaction)transactionNode.Tag).Name;

                        DialogResult dr = InputDialogs.ShowInputDialog("Edit Transaction", "Edit the transaction name (without transaction number).\nExample: zenroTia Innovations - About us", ref transactionName);

                        if (dr == DialogResult.OK)
                        {
                            if (!string.IsNullOrEmpty(transactionName))
                            {
                                // The change goes through EditTransactionNode on the selected
                                // node. An empty name never reaches it, because the else branch
                                // stops it first.
                                TreeNode transNode = TransactionTreeBuilder.EditTransactionNode(transactionNode, transactionName);
                                MessageBox.Show("Transaction edited successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("The transaction name cannot be empty. Please enter a vaild transaction name and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Edit Transaction failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Edit Transaction
    }
}
