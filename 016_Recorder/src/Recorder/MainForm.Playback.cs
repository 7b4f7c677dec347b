/*
 * Drives browser replay of the transaction tree on worker threads, either as repeated playback or
 * as one replay that prepares the page before live event recording begins, and stops whichever of
 * the two is running. The play handlers record lastClickedButtonName, clear the playback stop flag
 * and start PlayTransactions on a new playbackThread. The stop handlers only start
 * backgroundWorker with the clicked control's name, and StopRunning reads lastClickedButtonName to
 * choose which thread to interrupt and which resources to release. Both replay loops walk root,
 * then enabled transactions, then enabled activities; they highlight the current node through
 * Invoke, pause at breakpoints through WaitForBreakpoint and halt at the first failing activity.
 * In the shown stop paths the stop flag is set before the thread is interrupted, so a woken loop
 * exits quietly and leaves the final UI state to StopRunning.
 */
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;
using zenroTia.Data.Interface;
using System;
using System.Drawing;
using System.Windows.Forms;
using zenroTia.Recorder.Properties;
using System.Threading;

namespace Recorder
{
    internal partial class MainForm : Form
    {
        #region Private Methods

        /// <summary>
        /// Replays every enabled transaction once in a freshly launched browser and hands over to
        /// live recording only if that replay ends in success: the user is prompted, the listener
        /// on eventListenerPort is probed and the event processor is started.
        /// isRecordingStopRequested is the stop flag here, and a stop ends the method without
        /// touching the final UI state. Example: if transaction A passes and transaction B fails on
        /// its second activity, A sets isRecordSuccess to true, B sets it back to false, and the
        /// playback-failed state is shown.
        /// </summary>
        private void RecordTransactions(TreeNodeCollection treeTransList)
        {
            // Becomes true only once the event processor has started; it chooses between the
            // recording-active and recording-failed states at the end.
            bool isPlayContinue = false;
            try
            {
                // Starts false, so a missing root, an empty tree, a driver or browser that fails
                // to start, or a tree with no enabled transaction all count as a failed replay.
                bool isRecordSuccess = false;

                // Invoke runs the delegate on the UI thread and waits for it to finish, which this
                // method needs because it touches controls from a worker thread.
                this.Invoke(new MethodInvoker(SetStoppableState));

                //  Get transaction in first node.
                TreeNode rootTxn = treeTransList[0];

                if (rootTxn != null)
                {
                    if (rootTxn.Nodes.Count > 0)
                    {
                        // Clears colours left by a previous run on every descendant of the root,
                        // so only this run's highlights and red failure marks show.
                        ResetNodeTree(rootTxn.Nodes);
                        this.Invoke(new Action(() => StatusIcon.Image = Resources.Playing));
                        statusLabel.Invoke(new Action(ShowPlayingStatus));
                        HintLabel.Invoke(new Action(ShowPlaybackWaitHint));

                        //  Start Recording.
                        if (browserController.CreateWebDriver())
                        {
                            // If driver creation or the launch returns false, nothing is executed
                            // and isRecordSuccess stays false.
                            if (browserController.LaunchBrowser(ignoreCertErrors, browserDefaultUserProfile, extensionDirectory))
                            {
                                this.Invoke(new Action(() => rootTxn.ExpandAll()));
                                // The root stays highlighted only until the first enabled
                                // transaction starts.
                                this.Invoke(new Action(() => rootTxn.BackColor = Color.LightSkyBlue));

                                TreeNodeCollection childNodeCollection = rootTxn.Nodes;
                                if (childNodeCollection.Count > 0)
                                {
                                    foreach (TreeNode transactionNode in childNodeCollection)
                                    {
                                        // Tag is cast without a check, so every child of the root
                                        // must carry a Transaction.
                                        if (((Transaction)transactionNode.Tag).IsEnabled)
                                        {
                                            Log.Info("<Start Transaction> - " + transactionNode.Text);

                                            this.Invoke(new Action(() => rootTxn.BackColor = Color.Empty));
                                            this.Invoke(new Action(() => transactionNode.Expand()));
                                            // The transaction stays highlighted until its first
                                            // enabled activity begins.
                                            this.Invoke(new Action(() => transactionNode.BackColor = Color.LightSkyBlue));

                                            // Reset for each transaction and set when one of its
                                            // activities fails.
                                            bool isError = false;

                                            if (transactionNode.Nodes.Count > 0)
                                            {
                                                foreach (TreeNode activityNode in transactionNode.Nodes)
                                                {
                                                    // Every activity node's Tag must hold an Activity;
                                                    // disabled activities are skipped with no colour
                                                    // change.
                                                    Activity activity = (Activity)activityNode.Tag;

                                                    if (activity.IsEnabled)
                                                    {
                                                        // Checked before executing so no new command reaches
                                                        // the browser after a stop. The break leaves only
                                                        // the activity loop, and the check after that loop
                                                        // ends the transaction loop too.
                                                        if (isRecordingStopRequested)
                                                            break;

                                                        this.Invoke(new Action(() => transactionNode.BackColor = Color.Empty));

                                                        this.Invoke(new Action(() =>
                                                        {
                                                            activityNode.EnsureVisible();
                                                            activityNode.BackColor = Color.LightSkyBlue;
                                                        }));

                                                        // Pauses before this activity runs; passing false
                                                        // makes the wait end on isRecordingStopRequested
                                                        // rather than the playback flag.
                                                        if (activity.IsBrkpointEnabled)
                                                        {
                                                            WaitForBreakpoint(false);
                                                        }

                                                        string cmd = activity.Command, target = activity.Target, targetSelector = activity.TargetSelector, argValue = activity.Value;

                                                        // ExecuteCommand reports whether the activity
                                                        // succeeded; it receives the real value, and only
                                                        // the log line gets the mask.
                                                        bool active = ExecuteCommand(cmd, target, targetSelector, argValue);

                                                        // Checked again because a stop can cut a command
                                                        // short; leaving here avoids marking that activity
                                                        // red or logging it as failed.
                                                        if (isRecordingStopRequested)
                                                            break;

                                                        // Case-insensitive match: for the encrypted typing
                                                        // command the logged value is replaced by asterisks,
                                                        // so the typed text never reaches the log.
                                                        string strMaskedValue = string.Equals(cmd, Commands.TypeWithEncrypt, StringComparison.OrdinalIgnoreCase) ? "********" : argValue;

                                                        if (active)
                                                        {
                                                            Log.Info("<Success Activity> " + cmd + " <Target> " + target +
                                                                " <Value> " + strMaskedValue);

                                                            //  Display status in tree view
                                                            this.Invoke(new Action(() => activityNode.BackColor = Color.Empty));
                                                        }
                                                        else
                                                        {
                                                            Log.Info("<Failed Activity> " + cmd + " <Target> " + target + " <Value> " + strMaskedValue);

                                                            //  Display status in tree view
                                                            this.Invoke(new Action(() => activityNode.BackColor = Color.Red));

                                                            // The first failure ends this transaction; its
                                                            // remaining activities are not run and keep their
                                                            // cleared colour.
                                                            isError = true;

                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (isRecordingStopRequested)
                                                break;

                                            // Success is re-evaluated for each enabled
                                            // transaction, so the last one run decides. A failure
                                            // breaks out here, and later transactions are not run.
                                            if (isError)
                                            {
                                                isRecordSuccess = false;
                                                break;
                                            }
                                            else
                                                isRecordSuccess = true;
                                        }
                                        // A disabled last transaction fails the replay only when
                                        // no enabled transaction before it has run.
                                        else if (transactionNode.NextNode == null && !isRecordSuccess)
                                        {
                                            isRecordSuccess = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // After a stop, neither the prompt nor any state change happens here; StopRunning
                // handles the UI.
                if (!isRecordingStopRequested)
                {
                    if (isRecordSuccess)
                    {
                        // ServiceNotification shows the box on the active desktop without an owner
                        // window; the call blocks this worker thread until the user presses OK.
                        MessageBox.Show("Start your recording now!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information,
                                                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                        // Waits two more seconds after the prompt is dismissed before the listener
                        // is probed.
                        Thread.Sleep(new TimeSpan(0, 0, 2));

                        // Block until states change
                        if (ListenerProbe.WaitUntilSucceeded(eventListenerPort))
                        {
                            // Recording counts as active only if both the probe and the event
                            // processor start return true; if either returns false, the failed
                            // status is shown below.
                            if (EventProcessor.StartEventProcessor())
                            {
                                isPlayContinue = true;
                            }
                        }
                    }
                    else
                    {
                        // The method then continues to the block below, which also applies the
                        // recording-failed status because isPlayContinue is still false.
                        this.Invoke(new MethodInvoker(SetPlaybackFailedState));
                    }
                }
            }
            catch (ThreadInterruptedException) { }
            catch (Exception ex)
            {
                // Any other exception is shown in a dialog, and control still falls through to the
                // final state update.
                MessageBox.Show("Recording failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (!isRecordingStopRequested)
            {
                if (isPlayContinue)
                {
                    this.Invoke(new MethodInvoker(SetRecordingActiveState));
                }
                else
                {
                    this.Invoke(new MethodInvoker(SetRecordingFailedStatus));
                }
            }
        }

        /// <summary>
        /// The button's name becomes the worker's argument. RunWorkerAsync throws
        /// InvalidOperationException while the worker is busy, so the IsBusy check makes a repeated
        /// click during a stop do nothing.
        /// </summary>
        private void OnStopClick(object sender, EventArgs e)
        {
            if (!backgroundWorker.IsBusy)
            {
                backgroundWorker.RunWorkerAsync(StopButton.Name);
            }
        }
        /// <summary>
        /// Same as OnStopClick, but passes the menu item's name.
        /// </summary>
        private void OnStopMenuClick(object sender, EventArgs e)
        {
            if (!backgroundWorker.IsBusy)
            {
                backgroundWorker.RunWorkerAsync(StopMenuItem.Name);
            }
        }

        /// <summary>
        /// Stops the operation that lastClickedButtonName records. It raises the matching stop
        /// flag, interrupts the worker thread, waits up to ten seconds for it and then shuts down
        /// the browser driver. For recording it also closes the HTTP listener and stops the event
        /// processor. The stopped state is shown only if every shutdown step reports success; any
        /// false result or an exception leads to the stop-failed state.
        /// </summary>
        private void StopRunning()
        {
            // Stays false if an exception is thrown, which selects the stop-failed state.
            bool stopRecord = false;
            try
            {
                this.Invoke(new MethodInvoker(SetStoppingState));

                //  If playback in progress
                if (lastClickedButtonName.Equals(PlayButton.Name) || lastClickedButtonName.Equals(PlayMenuItem.Name))
                {
                    //Stop Work Thread.
                    if (playbackThread != null)
                    {
                        // A finished thread needs neither the flag nor an interrupt, so both are
                        // skipped for it.
                        if (playbackThread.IsAlive)
                        {
                            // isPlaybackStopRequested is set before the interrupt so the playback loop, when it
                            // wakes, sees the stop and skips its own end-state UI.
                            isPlaybackStopRequested = true;
                            try
                            {
                                // Interrupt makes the thread throw ThreadInterruptedException at
                                // its current or next blocking call, such as a Thread.Sleep in the
                                // replay loop or in WaitForBreakpoint; both replay methods catch
                                // that exception silently.
                                playbackThread.Interrupt();
                            }
                            catch { }

                            if (playbackThread != null)
                            {
                                if (playbackThread.IsAlive)
                                {
                                    try
                                    {
                                        // Waits at most ten seconds; if the thread is still alive
                                        // after that, the shutdown goes on anyway.
                                        playbackThread.Join(new TimeSpan(0, 0, 10));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }

                    // The driver is shut down even when no playback thread was running. For
                    // playback, success depends only on this browser shutdown completing.
                    browserController.ExitDriverInstance();

                    if (browserController.WaitUntilCompleted())
                    {
                        stopRecord = true;
                    }
                }
                //  If recording in progress
                else if (lastClickedButtonName.Equals(RecordButton.Name) || lastClickedButtonName.Equals(RecordMenuItem.Name))
                {
                    if (recordingThread != null)
                    {
                        if (recordingThread.IsAlive)
                        {
                            // Set before the interrupt for the same reason as the playback flag,
                            // so the woken recording loop skips its own end-state UI.
                            isRecordingStopRequested = true;
                            try
                            {
                                recordingThread.Interrupt();
                            }
                            catch { }

                            if (recordingThread != null)
                            {
                                if (recordingThread.IsAlive)
                                {
                                    try
                                    {
                                        recordingThread.Join(new TimeSpan(0, 0, 10));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }

                    browserController.ExitDriverInstance();

                    // The three shutdowns are separate statements, so each one is attempted even
                    // if an earlier one reports failure; stopRecord needs all three to be true.
                    bool isBrowserClosed = browserController.WaitUntilCompleted();
                    bool isHttpClosed = ListenerProbe.CloseHttpInstance();
                    bool isEventProcessorStopped = EventProcessor.StopEventProcessor();

                    if (isBrowserClosed && isHttpClosed && isEventProcessorStopped)
                        stopRecord = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Stop Recording/Playback failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (stopRecord)
            {
                this.Invoke(new MethodInvoker(SetStoppedState));
            }
            else
            {
                this.Invoke(new MethodInvoker(SetStopFailedState));
            }
        }

        /// <summary>
        /// Runs playback on its own thread so the UI thread stays responsive during the replay and
        /// can take a stop click.
        /// </summary>
        private void OnPlayClick(object sender, EventArgs e)
        {
            try
            {
                lastClickedButtonName = PlayButton.Name;
                // Cleared before the thread starts so that a stop left over from an earlier run
                // does not end the new one at once.
                isPlaybackStopRequested = false;
                // A fresh thread is made on each click. playbackThread is the field StopRunning
                // interrupts, so it must be assigned before Start.
                playbackThread = new Thread(new ThreadStart(PlayTransactions));
                playbackThread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Same as OnPlayClick, but records the menu item's name; StopRunning treats either name as
        /// playback.
        /// </summary>
        private void OnPlayMenuClick(object sender, EventArgs e)
        {
            try
            {
                lastClickedButtonName = PlayMenuItem.Name;
                isPlaybackStopRequested = false;
                playbackThread = new Thread(new ThreadStart(PlayTransactions));
                playbackThread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Replays the enabled transactions playbackCount times, each run in a freshly created
        /// driver and browser, and ends at the first failed run or at a stop request. Between runs
        /// the browser is shut down and the thread sleeps playbackInterval seconds; the last run
        /// leaves its browser open. Example: with playbackCount = 3, playbackInterval = 5 and every
        /// run passing, there are three runs, two shutdowns and two 5-second pauses, and the final
        /// status shows the total time including those pauses. If playbackCount is 0 the loop never
        /// runs, isSuccess stays false and the error state is shown.
        /// </summary>
        private void PlayTransactions()
        {
            // Carries over between runs. A run with no enabled transaction leaves it unchanged, so
            // on the first run it stays false and counts as a failure.
            bool isSuccess = false;

            // Start of the whole playback, used for the total time; dtStart times each single run.
            DateTime playbackStart = DateTime.UtcNow;

            try
            {
                TreeNodeCollection txnCollection = transactionTree.Nodes;

                // Returning here leaves the method before the end-state block, so the UI keeps
                // whatever state it already had.
                if (txnCollection == null || txnCollection.Count <= 0)
                {
                    MessageBox.Show("Web transactions are not available to start playing.",
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                this.Invoke(new MethodInvoker(SetPlaybackStoppableState));

                TreeNode rootTxn = txnCollection[0];

                if (rootTxn != null)
                {
                    if (rootTxn.Nodes.Count > 0)
                    {
                        ResetNodeTree(rootTxn.Nodes);

                        this.Invoke(new Action(() => StatusIcon.Image = Resources.Playing));

                        statusLabel.Invoke(new Action(ShowPlaybackStatus));

                        HintLabel.Invoke(new Action(ShowPlaybackEndHint));

                        // run counts from 1 so that it equals playbackCount on the last pass,
                        // which the cleanup check below relies on.
                        for (int run = 1; run <= playbackCount; run++)
                        {
                            DateTime dtStart = DateTime.UtcNow;

                            if (browserController.CreateWebDriver())
                            {
                                // A driver or launch failure marks the run failed, and the check
                                // after the run ends the loop.
                                if (browserController.LaunchBrowser(ignoreCertErrors, browserDefaultUserProfile, extensionDirectory))
                                {
                                    this.Invoke(new Action(() => rootTxn.ExpandAll()));

                                    this.Invoke(new Action(() => rootTxn.BackColor = Color.LightSkyBlue));

                                    TreeNodeCollection childNodeCollection = rootTxn.Nodes;
                                    if (childNodeCollection.Count > 0)
                                    {
                                        foreach (TreeNode transactionNode in childNodeCollection)
                                        {
                                            if (((Transaction)transactionNode.Tag).IsEnabled)
                                            {
                                                Log.Info("<Start Transaction> - " + transactionNode.Text);

                                                this.Invoke(new Action(() => rootTxn.BackColor = Color.Empty));
                                                this.Invoke(new Action(() => transactionNode.Expand()));
                                                this.Invoke(new Action(() => transactionNode.BackColor = Color.LightSkyBlue));

                                                //  Execute all activities
                                                bool isError = false;
                                                if (transactionNode.Nodes.Count > 0)
                                                {
                                                    foreach (TreeNode activityNode in transactionNode.Nodes)
                                                    {
                                                        Activity activity = (Activity)activityNode.Tag;
                                                        if (activity.IsEnabled)
                                                        {
                                                            // Same stop check as in the recording replay, but on
                                                            // isPlaybackStopRequested.
                                                            if (isPlaybackStopRequested)
                                                                break;

                                                            this.Invoke(new Action(() => transactionNode.BackColor = Color.Empty));

                                                            this.Invoke(new Action(() =>
                                                            {
                                                                //  Ensures that the active node is visible and updates the TreeView control
                                                                activityNode.EnsureVisible();
                                                                activityNode.BackColor = Color.LightSkyBlue;
                                                            }));

                                                            if (activity.IsBrkpointEnabled)
                                                            {
                                                                // Passing true makes isPlaybackStopRequested the
                                                                // flag that ends the breakpoint wait.
                                                                WaitForBreakpoint(true);
                                                            }

                                                            string cmd = activity.Command, target = activity.Target, targetSelector = activity.TargetSelector, value = activity.Value;

                                                            bool isSuccessActivity = ExecuteCommand(cmd, target, targetSelector, value);

                                                            if (isPlaybackStopRequested)
                                                                break;

                                                            // Compares both sides in lower case, which masks the
                                                            // encrypted command case-insensitively as the
                                                            // recording path does; cmd must not be null here.
                                                            string strMaskedValue = cmd.ToLower().Equals(Commands.TypeWithEncrypt.ToLower()) ? "********" : value;
                                                            if (isSuccessActivity)
                                                            {
                                                                Log.Info("<Success Activity> " + cmd + " <Target> " + target + " <Value> " + strMaskedValue);
                                                                // Only playback waits activityWaitTime seconds after
                                                                // each successful activity, before clearing its
                                                                // highlight; an interrupt during this sleep ends
                                                                // playback.
                                                                Thread.Sleep(new TimeSpan(0, 0, activityWaitTime));

                                                                //  Mark success in treeview
                                                                this.Invoke(new Action(() => activityNode.BackColor = Color.Empty));
                                                            }
                                                            else
                                                            {
                                                                Log.Info("<Failed Activity> " + cmd + " <Target> " + target + " <Value> " + strMaskedValue);

                                                                //  Mark fail in tree view.
                                                                this.Invoke(new Action(() => activityNode.BackColor = Color.Red));

                                                                isError = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (isPlaybackStopRequested)
                                                    break;

                                                // A failed transaction breaks the transaction loop,
                                                // and the check after the run then ends the run
                                                // loop, so later transactions and runs are skipped.
                                                if (isError)
                                                {
                                                    isSuccess = false;
                                                    break;
                                                }
                                                else
                                                    isSuccess = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    isSuccess = false;
                                }
                            }
                            else
                            {
                                isSuccess = false;
                            }

                            //  If error occured while replaying transaction;
                            if (isPlaybackStopRequested || isSuccess == false)
                                break;

                            // run equals playbackCount on the last pass, so the final browser is
                            // not shut down here; with playbackCount = 1 neither the cleanup nor
                            // the interval happens.
                            if (playbackCount != run && isSuccess)
                            {
                                //  Cleanup browser.
                                browserController.ExitDriverInstance();
                                browserController.WaitUntilCompleted();

                                Log.Debug("Waiting for next playback: " + playbackInterval + " Secs");

                                // playbackInterval is a number of seconds, placed in the seconds
                                // field of the TimeSpan.
                                Thread.Sleep(new TimeSpan(0, 0, playbackInterval));
                            }

                            // Reached only by runs that did not break out, so a failed or stopped
                            // run logs no duration.
                            Log.Info("Playback completed in " + InputValidator.ToMinSecFormat(DateTime.UtcNow, dtStart));
                        }
                    }
                }

            }
            catch (ThreadInterruptedException) { }
            catch (Exception ex)
            {
                // The interrupt exception is swallowed above because StopRunning has already set
                // the flag. Any other exception is shown here, and isSuccess keeps its last value
                // for the decision below.
                MessageBox.Show("Playback Failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (!isPlaybackStopRequested)
            {
                if (isSuccess)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        SetStoppedState();
                        // Written after SetStoppedState, so this total-time text is the one left
                        // in the label.
                        statusLabel.Text = "Playback completed in " + InputValidator.ToMinSecFormat(DateTime.UtcNow, playbackStart);
                    }));
                }
                else
                {
                    this.Invoke(new MethodInvoker(SetPlaybackErrorState));
                }
            }
        }

        /// <summary>
        /// Blocks the replay thread at a breakpoint and polls twice a second until the matching
        /// stop flag or isLoopBreakRequested is set. isBreakpointWaiting is true only while the
        /// wait lasts. isLoopBreakRequested is not cleared on entry, so a break request set before
        /// the wait starts ends it on the first check. Both flags are cleared in finally, so one
        /// break request releases one breakpoint.
        /// </summary>
        private void WaitForBreakpoint(bool isPlaying)
        {
            try
            {
                isBreakpointWaiting = true;

                bool ready = false;
                while (true)
                {
                    if (isPlaying)
                    {
                        // Playback stops through isPlaybackStopRequested while recording stops through
                        // isRecordingStopRequested, so isPlaying selects which flag ends the wait.
                        if (isPlaybackStopRequested || isLoopBreakRequested)
                        {
                            ready = true;
                        }
                    }
                    else
                    {
                        if (isRecordingStopRequested || isLoopBreakRequested)
                        {
                            ready = true;
                        }
                    }

                    if (ready)
                        break;

                    // The wait notices a flag up to 500 ms after it is set. An Interrupt from
                    // StopRunning ends the sleep at once with ThreadInterruptedException.
                    Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                }
                return;
            }
            catch (Exception)
            {
                // Rethrown so the caller's catch handles the interrupt; the finally block still
                // resets both flags first.
                throw;
            }
            finally
            {
                isLoopBreakRequested = false;
                isBreakpointWaiting = false;
            }
        }

        /// <summary>
        /// Clears the background colour of each node in the collection and, depth first, of all its
        /// descendants. Each change goes through Invoke because the callers run on worker threads.
        /// An exception is caught at the level where it occurs, so it ends only that collection's
        /// loop, and the parent level goes on with its next node.
        /// </summary>
        private void ResetNodeTree(TreeNodeCollection nodes)
        {
            try
            {
                var enumerator = nodes.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    TreeNode treeNode = (TreeNode)enumerator.Current;

                    this.Invoke(new Action(() => treeNode.BackColor = Color.Empty));

                    //  Recursive call if any sub nodes are there
                    ResetNodeTree(treeNode.Nodes);
                }
            }
            catch { }
        }

        #endregion
    }
}
