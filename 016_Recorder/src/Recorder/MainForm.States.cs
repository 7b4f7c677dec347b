/*
 * Sets the form's controls for each phase of recording and playback: the URL box, the Record, Stop
 * and Play buttons with their matching menu items, the status icon, the status text and the hint
 * text. Each button is set together with its menu item, so toolbar and menu always offer the same
 * actions. SetStoppedState and SetStopFailedState read lastClickedButtonName, which is set outside
 * this file, to word their status message. The tree lock and unlock methods wrap BeginUpdate and
 * EndUpdate, so every lock needs a matching unlock.
 */
using System;
using System.Windows.Forms;
using zenroTia.Recorder.Properties;

namespace Recorder
{
    internal partial class MainForm : Form
    {
        private void FocusUrlAndClearSelection()
        {
            // Setting ActiveControl as well as calling Focus makes the text box the form's active
            // control, so it gets focus when the form is activated even if Focus cannot take
            // effect yet.
            ActiveControl = urlTextBox;
            urlTextBox.Focus();
            // A start and length of zero put the caret before the first character and clear any
            // highlight, so typing does not overwrite the whole URL.
            urlTextBox.SelectionStart = 0;
            urlTextBox.SelectionLength = 0;

        }
        private void FocusUrlTextBox()
        {
            ActiveControl = urlTextBox;
            urlTextBox.Focus();
           
        }

        /// <summary>
        /// Every input, Stop included, is disabled while the browser opens, so nothing can start or
        /// stop until another state method runs.
        /// </summary>
        private void SetOpeningBrowserState()
        {
            urlTextBox.Enabled = false;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = false;
            StopMenuItem.Enabled = false;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StatusIcon.Image = Resources.Loader;
            statusLabel.Text = "Opening browser...";
            HintLabel.Text = "Please wait until browser is opened.";
        }

        /// <summary>
        /// Stop is the only action left. Refresh repaints the panel at once, so the recording icon
        /// and text show even if the UI thread stays busy right after this call.
        /// </summary>
        private void SetRecordingState()
        {
            urlTextBox.Enabled = false;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StatusIcon.Image = Resources.Recording;
            statusLabel.Text = "Recording...";
            HintLabel.Text = "Press STOP once you finish recording.";
            mainPanel.Refresh();
        }

        /// <summary>
        /// The URL box is enabled again but Record stays disabled, so Stop is the only way out of a
        /// failed recording.
        /// </summary>
        private void SetRecordingFailedState()
        {
            urlTextBox.Enabled = true;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            statusLabel.Text = "Recording failed";
            HintLabel.Text = "Press STOP once you finish recording.";
        }

        /// <summary>
        /// This sets only the buttons and leaves the icon and labels as they are. Callers set the
        /// text with the Show methods below.
        /// </summary>
        private void SetStoppableState()
        {
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
           
        }

        private void ShowPlayingStatus()
        {
            this.statusLabel.Text = "Playing...";
        }

        private void ShowPlaybackWaitHint()
        {
            this.HintLabel.Text = "Please wait until playback finished in browser.";
        }

        /// <summary>
        /// The icon goes back to the Play image, but Play stays disabled until Stop is pressed.
        /// </summary>
        private void SetPlaybackFailedState()
        {
            StatusIcon.Image = Resources.Play;
            statusLabel.Text = "PlayBack failed";
            HintLabel.Text = "Please wait until playback finished in browser.";
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            
        }

        /// <summary>
        /// This does the same as SetRecordingState, except that it leaves the URL box as it is.
        /// </summary>
        private void SetRecordingActiveState()
        {
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StatusIcon.Image = Resources.Recording;
            statusLabel.Text = "Recording...";
            HintLabel.Text = "Press STOP once you finish recording.";
            mainPanel.Refresh();
        }

        private void SetRecordingFailedStatus()
        {
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            statusLabel.Text = "Recording Failed";
            HintLabel.Text = "Press STOP once you finish recording.";
        }


        /// <summary>
        /// All actions are disabled while the browser closes, so Stop cannot be pressed twice.
        /// </summary>
        private void SetStoppingState()
        {
            StopButton.Enabled = false;
            StopMenuItem.Enabled = false;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StatusIcon.Image = Resources.Loader;
            statusLabel.Text = "Stopping...";
            HintLabel.Text = "Please wait until browser is closed.";
        }

        /// <summary>
        /// Record and Play come back here, but Play only when the tree has nodes to replay.
        /// </summary>
        private void SetStoppedState()
        {
            RecordButton.Enabled = true;
            RecordMenuItem.Enabled = true;
            StopButton.Enabled = false;
            StopMenuItem.Enabled = false;
            
            // With at least one top-level node, for example three recorded pages giving a Count of
            // 3, Play is enabled and the URL stays locked to that recording. With no nodes, the
            // URL box opens for a new recording.
            TreeNodeCollection t = this.transactionTree.Nodes;
            if (t != null && t.Count > 0)
            {
                PlayButton.Enabled = true;
                PlayMenuItem.Enabled = true;
                this.urlTextBox.Enabled = false;
            }
            else
            {
                PlayButton.Enabled = false;
                PlayMenuItem.Enabled = false;
                this.urlTextBox.Enabled = true;
            }
            StatusIcon.Image = Resources.Stop;
            // lastClickedButtonName must not be null, because Equals is called on it. If it names
            // neither a Record nor a Play control, the status label keeps its earlier text.
            if (lastClickedButtonName.Equals(RecordButton.Name)||
            lastClickedButtonName.Equals(RecordMenuItem.Name))
            {
                statusLabel.Text = "Recording stopped";
            }
            else if (lastClickedButtonName.Equals(PlayButton.Name)
            || lastClickedButtonName.Equals(PlayMenuItem.Name))
            {
                statusLabel.Text = "Playback stopped";
            }
           
            HintLabel.Text = "You can PLAY your recording or SAVE to start monitoring.";
        }

        /// <summary>
        /// Stop stays enabled so the user can try again. The message is chosen from
        /// lastClickedButtonName, in the same way as in SetStoppedState.
        /// </summary>
        private void SetStopFailedState()
        {
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            if (lastClickedButtonName.Equals(RecordButton.Name)
            || lastClickedButtonName.Equals(RecordMenuItem.Name))
            {
                statusLabel.Text = "Could not stop recording";
            }
            else if (lastClickedButtonName.Equals(PlayButton.Name)
            || lastClickedButtonName.Equals(PlayMenuItem.Name))
            {
                this.statusLabel.Text = "Could not stop playback";
            }
            HintLabel.Text = "You can PLAY your recording or SAVE to start monitoring.";
        }

        /// <summary>
        /// This sets the same buttons as SetStoppableState and also leaves the icon and labels
        /// alone.
        /// </summary>
        private void SetPlaybackStoppableState()
        {
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
        }

        private void ShowPlaybackStatus()
        {
            this.statusLabel.Text = "Playing...";
        }

        private void ShowPlaybackEndHint()
        {
            this.HintLabel.Text = "Press STOP once playback ends.";
        }

        /// <summary>
        /// Only Stop is offered after a playback error.
        /// </summary>
        private void SetPlaybackErrorState()
        {
            StatusIcon.Image = Resources.Play;
            statusLabel.Text = "Playback failed";
            HintLabel.Text = "Press STOP once playback ends.";
            PlayButton.Enabled = false;
            PlayMenuItem.Enabled = false;
            StopButton.Enabled = true;
            StopMenuItem.Enabled = true;
            RecordButton.Enabled = false;
            RecordMenuItem.Enabled = false;
        }

        /// <summary>
        /// BeginUpdate stops the tree from repainting while nodes change. Without the matching
        /// UnlockPageTree, the tree stays unpainted.
        /// </summary>
        private void LockPageTree()
        {
            transactionTree.BeginUpdate();
        }

        private void UnlockPageTree()
        {
            transactionTree.EndUpdate();
        }

        /// <summary>
        /// This makes the same BeginUpdate call as LockPageTree and is paired with
        /// UnlockPageTreeAfterPlayback.
        /// </summary>
        private void LockPageTreeForPlayback()
        {
            transactionTree.BeginUpdate();
        }

        private void UnlockPageTreeAfterPlayback()
        {
            transactionTree.EndUpdate();
        }
    }
}
