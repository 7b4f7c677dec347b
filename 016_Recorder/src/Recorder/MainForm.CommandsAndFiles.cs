/*
 * Dispatches recorded steps to the browser controller and opens saved scripts into the recorder
 * form. ExecuteCommand turns one step (command name, target, locator type and value) into a call
 * on browserController and returns that call's success flag. The new-recording and open-file
 * handlers both ask before discarding a non-empty transaction tree, then call ResetState to clear
 * the tree, status texts, unsaved flag and last save path. Opening a script also checks the file's
 * extension and name, loads it through a DataReader and hands the reader to LoadTransactions,
 * whose result decides the final status. OnWorkerDoWork routes stop requests from a background
 * worker to StopRunning.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Remote;
using System;
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;
using System.Windows.Forms;
using OpenQA.Selenium.Interactions;
using System.Xml;
using Newtonsoft.Json;
using System.Net.Http;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Recorder
{
    internal partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs one recorded step against browserController and returns true only when the matched
        /// controller call reports success. command and locatorType must be non-null, because both
        /// are lower-cased before any comparison. target and value are passed through as given,
        /// except in the two commands that decrypt one of them first.
        /// </summary>
        private bool ExecuteCommand(string command, string target, string locatorType, string value)
        {
            // Stays false unless a branch below assigns the controller's result, so the
            // unknown-command path also yields false.
            var lResult = false;

            // Lower-casing both sides makes the match case-insensitive: a stored step named
            // "CLICK" or "click" reaches the same branch as Commands.Click. locatorType is lowered
            // here, so the controller always receives it in lower case.
            command = command.ToLower();
            locatorType = locatorType.ToLower();

            // The chain is checked from top to bottom and the first equal name wins. Most element,
            // wait, window and process commands receive activityMaxWaitTime as their time limit;
            // the variable asserts, file creation, navigation, Pause and Echo calls do not.
            // TypeWithEncrypt runs value through Crypt.Decrypt before typing, and
            // StoreTotpMFAToken decrypts target instead, so those fields hold encrypted text in
            // the script.
            if (command.Equals(Commands.Open.ToLower()))
                lResult = browserController.Open(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertTitle.ToLower()))
                lResult = browserController.AssertTitle(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertTitleNotPresent.ToLower()))
                lResult = browserController.AssertTitleNotPresent(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertText.ToLower()))
                lResult = browserController.AssertText(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertTextNotPresent.ToLower()))
                lResult = browserController.AssertTextNotPresent(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertURLTextAvailable.ToLower()))
                lResult = browserController.AssertUrlTextAvailable(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertURLTextNotAvailable.ToLower()))
                lResult = browserController.AssertUrlTextNotAvailable(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertVariableValueExist.ToLower()))
                lResult = browserController.AssertVariableValueExist(target, value);
            else if (command.Equals(Commands.AssertVariableValueNotExist.ToLower()))
                lResult = browserController.AssertVariableValueNotExist(target, value);
            else if (command.Equals(Commands.EnumDesktopWindows.ToLower()))
                lResult = browserController.EnumDesktopWindows();
            else if (command.Equals(Commands.AssertFileAvailable.ToLower()))
                lResult = browserController.AssertFileAvailable(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertFileNotAvailable.ToLower()))
                lResult = browserController.AssertFileNotAvailable(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertProcessRunningByName.ToLower()))
                lResult = browserController.AssertProcessRunningByName(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertProcessNotRunningByName.ToLower()))
                lResult = browserController.AssertProcessNotRunningByName(target, activityMaxWaitTime);
            else if (command.Equals(Commands.StopProcessByName.ToLower()))
                lResult = browserController.StopProcessByName(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertDesktopWindowExistByTitle.ToLower()))
                lResult = browserController.AssertDesktopWindowExistByTitle(target, activityMaxWaitTime);
            else if (command.Equals(Commands.AssertDesktopWindowNotExistByTitle.ToLower()))
                lResult = browserController.AssertDesktopWindowNotExistByTitle(target, activityMaxWaitTime);
            else if (command.Equals(Commands.CloseDesktopWindowByTitle.ToLower()))
                lResult = browserController.CloseDesktopWindowByTitle(target, activityMaxWaitTime);
            else if (command.Equals(Commands.CreateFile.ToLower()))
                lResult = browserController.CreateFile(target, value);
            else if (command.Equals(Commands.CreateOrOverwriteFile.ToLower()))
                lResult = browserController.CreateOrOverwriteFile(target, value);
            else if (command.Equals(Commands.OpenFile.ToLower()))
                lResult = browserController.OpenFile(target, value, activityMaxWaitTime);
            else if (command.Equals(Commands.DeleteFile.ToLower()))
                lResult = browserController.DeleteFile(target, activityMaxWaitTime);
            else if (command.Equals(Commands.Click.ToLower()))
                lResult = browserController.Click(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.ImplicitClick.ToLower()))
                lResult = browserController.ImplicitClick(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.Submit.ToLower()))
                lResult = browserController.Click(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.SelectFrame.ToLower()))
                lResult = browserController.SelectFrame(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.ExitFrame.ToLower()))
                lResult = browserController.ExitFrame(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.Type.ToLower()))
                lResult = browserController.Type(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.ImplicitType.ToLower()))
                lResult = browserController.ImplicitType(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.TypeWithEncrypt.ToLower()))
                lResult = browserController.Type(target, locatorType, zenroTia.Common.Config.Crypt.Decrypt(value), activityMaxWaitTime);
            else if (command.Equals(Commands.Select.ToLower()))
                lResult = browserController.Select(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.SelectWindow.ToLower()))
                lResult = browserController.SelectWindow(target, activityMaxWaitTime);
            else if (command.Equals(Commands.CloseWindow.ToLower()))
                lResult = browserController.CloseWindow(target, activityMaxWaitTime);
            else if (command.Equals(Commands.Scroll.ToLower()))
                lResult = browserController.Scroll(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.Pause.ToLower()))
                lResult = browserController.Pause(target);
            else if (command.Equals(Commands.Sendkeys.ToLower()))
                lResult = browserController.SendKeys(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.DoubleClick.ToLower()))
                lResult = browserController.DoubleClick(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.ClearAndType.ToLower()))
                lResult = browserController.ClearAndType(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.ClickAt.ToLower()))
                lResult = browserController.ClickAt(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.MouseOver.ToLower()))
                lResult = browserController.MouseOver(target, locatorType, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementPresent.ToLower()))
                lResult = browserController.WaitForElementPresent(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementNotPresent.ToLower()))
                lResult = browserController.WaitForElementNotPresent(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementVisible.ToLower()))
                lResult = browserController.WaitForElementVisible(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementInvisible.ToLower()))
                lResult = browserController.WaitForElementInvisible(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementEnable.ToLower()))
                lResult = browserController.WaitForElementEnable(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.WaitForElementDisable.ToLower()))
                lResult = browserController.WaitForElementDisable(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.GoBack.ToLower()))
                lResult = browserController.GoBack();
            else if (command.Equals(Commands.GoForward.ToLower()))
                lResult = browserController.GoForward();
            else if (command.Equals(Commands.GoToUrl.ToLower()))
                lResult = browserController.GoToUrl(target);
            else if (command.Equals(Commands.RefreshPage.ToLower()))
                lResult = browserController.RefreshPage();
            else if (command.Equals(Commands.StoreText.ToLower()))
                lResult = browserController.StoreText(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.StoreValue.ToLower()))
                lResult = browserController.StoreValue(target, locatorType, value, activityMaxWaitTime);
            else if (command.Equals(Commands.StoreTotpMFAToken.ToLower()))
                lResult = browserController.StoreTotpMfaToken(zenroTia.Common.Config.Crypt.Decrypt(target), value, activityMaxWaitTime);
            else if (command.Equals(Commands.Echo.ToLower()))
                lResult = browserController.Echo(target);
            else
            {
                // Reached when no Commands entry matches; the lowered name is logged so the
                // failing step can be found in the log.
                Log.Error("Unknown Command - " + command);
                lResult = false;
            }
            return lResult;
        }

        /// <summary>
        /// Background-worker handler whose argument names the control that requested the work; only
        /// the two stop controls lead to any action.
        /// </summary>
        private void OnWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Equals compares the argument with these two exact strings, case included; any other
            // argument returns without doing anything.
            if (e.Argument.Equals("btnStop") || e.Argument.Equals("mitStop"))
            {
                StopRunning();
            }
        }

        /// <summary>
        /// Asks for confirmation before discarding a recording. When the tree has no nodes there is
        /// nothing to lose, and the handler returns without resetting anything.
        /// </summary>
        private void OnNewRecordingClick(object sender, EventArgs e)
        {
            try
            {
                var treeNodes = transactionTree.Nodes;
                if (treeNodes != null)
                {
                    if (treeNodes.Count > 0)
                    {
                        // Only an explicit Yes resets the form; No leaves the tree and the unsaved
                        // state untouched.
                        if (MessageBox.Show("Do you want to abort the current recording?",
                            this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            ResetState();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or from ResetState are shown to the user and do not
                // escape the click handler.
                MessageBox.Show("New recording failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns the form to its starting state for a fresh recording. Both handlers in this file
        /// call it only after they have the user's consent, and it clears without asking again.
        /// </summary>
        internal void ResetState()
        {
            // The URL box is re-enabled and emptied so the user can enter a new start address.
            urlTextBox.Enabled = true;
            urlTextBox.Text = String.Empty;

            var treeNodes = transactionTree.Nodes;
            if (treeNodes != null)
            {
                if (treeNodes.Count > 0)
                {
                    // The clear runs between LockPageTree and UnlockPageTree, in that order. Each
                    // runs through Invoke on the form's UI thread, which executes the delegate
                    // directly when the caller is already on that thread.
                    this.Invoke(new Action(LockPageTree));

                    treeNodes.Clear();

                    this.Invoke(new Action(UnlockPageTree));
                }
            }

            // The status area goes back to the getting-started texts used for a new session.
            StatusIcon.Image = zenroTia.Recorder.Properties.Resources.User;
            statusLabel.Text = "Getting started";
            HintLabel.Text = "Enter the URL with which you want to start the simulation and press RECORD to begin.";
            // Both values describe the discarded script, so they are cleared along with it.
            hasUnsavedChanges = false;
            lastSavePath = String.Empty;
            // InitializeForm runs last, after the tree and fields have been cleared.
            InitializeForm();
        }

        /// <summary>
        /// Loads a saved script into the tree. It confirms discarding a non-empty tree, lets the
        /// user pick a file, checks the extension and name, resets the form, reads the XML and
        /// passes it to LoadTransactions. Early returns skip the status block at the end; only a
        /// completed attempt or an exception reaches it.
        /// </summary>
        private void OnOpenFileClick(object sender, EventArgs e)
        {
            // Only LoadTransactions can set this to true; every other path that reaches the final
            // block shows the failure status.
            var lResult = false;

            try
            {
                var treeNodes = transactionTree.Nodes;
                if (treeNodes != null)
                {
                    if (treeNodes.Count > 0)
                    {
                        // Any answer other than Yes cancels the open and keeps the current
                        // recording.
                        if (MessageBox.Show("Do you want to abort the current recording?",
                            this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }

                // Cancelling the file dialog leaves the form unchanged.
                if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // Only the dialog's first filter is handled. With any other filter selected,
                // nothing is loaded and lResult stays false, so the failure status is shown.
                if (openFileDialog.FilterIndex == 1)
                {
                    var lFileNameExtension = Path.GetExtension(openFileDialog.FileName);
                    // GetExtension includes the dot and the check is lower-cased. "Login.XML"
                    // gives ".XML", which is lowered to ".xml" and passes; "Login.txt" falls
                    // through to the format error.
                    if (!String.IsNullOrEmpty(lFileNameExtension) && lFileNameExtension.ToLower().EndsWith(".xml"))
                    {
                        var lScriptNameExceptExtension = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                        // The name without its extension must pass InputValidator and must also
                        // fit maxScriptNameLength. A valid name one character longer than that
                        // limit is rejected here.
                        if (InputValidator.IsValidScriptName(lScriptNameExceptExtension))
                        {
                            if (lScriptNameExceptExtension.Length > maxScriptNameLength)
                            {
                                MessageBox.Show("This script file name is too long. The script file name must be less than or equal to " + maxScriptNameLength + " characters.",
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else
                        {
                            // An invalid name is reported as either empty or containing bad
                            // characters; in both cases the open stops before the form is reset.
                            if (String.IsNullOrEmpty(lScriptNameExceptExtension))
                            {
                                MessageBox.Show("Please give valid file name and try again.",
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBox.Show("Invalid characters in script file name. Only letters, digits, underscore(_) and hyphen(-) characters are allowed.",
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return;
                        }

                        // Reset happens only after all checks pass, so a rejected file leaves the
                        // current recording intact. From here on the old tree is gone, even if
                        // loading fails.
                        ResetState();

                        // Playback is enabled and the path is remembered before loading, so both
                        // stay set even when the XML cannot be read.
                        PlayButton.Enabled = true;
                        PlayMenuItem.Enabled = true;

                        lastSavePath = openFileDialog.FileName;

                        var lDataReader = new zenroTia.Data.Interface.DataReader();
                        // LoadXmlFile reports whether the file could be read; when it fails, the
                        // error is logged and lResult stays false.
                        if (lDataReader.LoadXmlFile(lastSavePath))
                        {
                            // Interim status shown while LoadTransactions fills the tree.
                            StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                            statusLabel.Text = "Opening...";
                            HintLabel.Text = "Please wait until file opening is completed.";

                            // The open counts as successful only if LoadTransactions returns true.
                            lResult = LoadTransactions(lDataReader);
                        }
                        else
                        {
                            Log.Error("Invalid Xml File.");
                        }
                    }
                    else
                    {
                        // Reached when the chosen file has no extension or one other than .xml;
                        // the form is left unchanged.
                        MessageBox.Show("The file opening format is incorrect. Please open file as .xml format.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the checks, the reset or the load are shown to the user and then
                // fall through to the failure status below.
                MessageBox.Show("File could not be opened. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // On success the unsaved flag is cleared, because the tree now matches the file on
            // disk.
            if (lResult)
            {
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Openfile;
                statusLabel.Text = "File opened";
                HintLabel.Text = "Resume recording or start playback.";
                hasUnsavedChanges = false;
            }
            else
            {
                // Reached after a failed read, a false LoadTransactions result, a filter other
                // than the first, or an exception.
                StatusIcon.Image = zenroTia.Recorder.Properties.Resources.Save;
                statusLabel.Text = "File could not be opened";
                HintLabel.Text = "Please wait until file opening is completed.";
            }
        } // method end
    }
}
