using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using zenroTia.Data.Interface;

namespace Recorder
{
    /// <summary>
    /// Handlers of the settings and help menus, the import and export items and the tree's context
    /// menu. The context menu's edits go through the same code as the tree's shortcut keys.
    /// </summary>
    internal partial class MainForm
    {
        private void mitImport_Click(object sender, EventArgs e)
        {
            zenroTia.Recorder.ScriptImportForm importForm = new zenroTia.Recorder.ScriptImportForm();
            importForm.ShowDialog();
            importForm.Dispose();
        }

        private void mitExport_Click(object sender, EventArgs e)
        {
            zenroTia.Recorder.ScriptExportForm exportForm = new zenroTia.Recorder.ScriptExportForm();
            exportForm.ShowDialog();
            exportForm.Dispose();
        }

        private void mnuSettings_MouseEnter(object sender, EventArgs e)
        {
            // Settings can be changed while no recording or playback runs, as with save and import.
            recorderSettingsMenuItem.Enabled = !StopButton.Enabled && (RecordButton.Enabled || PlayButton.Enabled);
        }

        private void mitRecorderSettings_Click(object sender, EventArgs e)
        {
            zenroTia.Recorder.SettingsForm settingsForm = new zenroTia.Recorder.SettingsForm();
            settingsForm.ShowDialog();
            settingsForm.Dispose();
        }

        private void mitViewHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(ActivityParser.GetAllHelp(), this.Text + " - Activities", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void mitAbtRecorder_Click(object sender, EventArgs e)
        {
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            MessageBox.Show(assembly.Name + "\nVersion " + assembly.Version, "About " + this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The last Open activity of a loaded script gives the tree the URL it starts at as its
        /// tooltip.
        /// </summary>
        private void SetActivityNodeTooltip(string url)
        {
            toolTip.SetToolTip(transactionTree, url);
        }

        private void tvwTransAndAct_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click acts on the node it hits, so the context menu opens for that node.
            if (e.Button == MouseButtons.Right)
            {
                transactionTree.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// The node rules of the shortcut keys: the first transaction, and the Open and AssertTitle
        /// activities that begin it, are never moved, changed or deleted.
        /// </summary>
        private static bool IsEditableNode(TreeNode node)
        {
            return (node.Tag is Transaction && node.Index > 0) ||
                (node.Tag is Activity && ((node.Parent.Index == 0 && node.Index >= 2) || node.Parent.Index > 0));
        }

        private void ctxMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu may open before the click has selected the node under the mouse.
            TreeNode node = transactionTree.GetNodeAt(transactionTree.PointToClient(Control.MousePosition)) ?? transactionTree.SelectedNode;
            transactionTree.SelectedNode = node;
            if (node == null || node.Level == 0)
            {
                e.Cancel = true;
                return;
            }

            bool idle = !StopButton.Enabled && (RecordButton.Enabled || PlayButton.Enabled);
            bool isTransaction = node.Tag is Transaction, isActivity = node.Tag is Activity;
            bool editable = IsEditableNode(node);
            // Below the AssertTitle activity is the first place a new item may go.
            bool belowAllowed = editable || (isActivity && node.Index == 1);

            // A new transaction splits the selected activity's transaction at that activity.
            insertTransactionAboveMenuItem.Enabled = idle && isActivity && editable;
            insertTransactionBelowMenuItem.Enabled = idle && isActivity && belowAllowed;
            addActivityAboveMenuItem.Enabled = idle && (isTransaction || editable);
            addActivityBelowMenuItem.Enabled = idle && (isTransaction || belowAllowed);
            editTransactionMenuItem.Enabled = idle && isTransaction;
            editActivityMenuItem.Enabled = idle && isActivity && editable;
            deleteTransactionMenuItem.Enabled = idle && isTransaction && editable;
            deleteTransactionAndActivitiesMenuItem.Enabled = idle && isTransaction && editable;
            deleteActivityMenuItem.Enabled = idle && isActivity && editable;
            // Continue stays open while a playback waits at a breakpoint.
            breakpointMenuItem.Enabled = isActivity;
            addBreakpointMenuItem.Enabled = idle;
            continueBreakpointMenuItem.Enabled = isBreakpointWaiting;
            removeBreakpointMenuItem.Enabled = idle;
            optionsMenuItem.Enabled = idle;
        }

        private void ctxEditActivity_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode activityNode = transactionTree.SelectedNode;
                if (activityNode != null && activityNode.Tag is Activity activity)
                {
                    zenroTia.Recorder.EditActivityForm editActivityForm = new zenroTia.Recorder.EditActivityForm(activityNode, activity.Command, activity.Target, activity.Value);
                    editActivityForm.ShowDialog();
                    editActivityForm.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Edit activity failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ctxDelTransOnly_Click(object sender, EventArgs e)
        {
            DeleteSelectedTransaction(true);
        }

        private void ctxDelTransAndAct_Click(object sender, EventArgs e)
        {
            DeleteSelectedTransaction(false);
        }

        /// <summary>
        /// Deletes the selected transaction; retainActivities hands its activities to the
        /// transaction before it.
        /// </summary>
        private void DeleteSelectedTransaction(bool retainActivities)
        {
            TreeNode transactionNode = transactionTree.SelectedNode;
            if (transactionNode != null && transactionNode.Tag is Transaction && IsEditableNode(transactionNode))
            {
                TransactionTreeBuilder.DeleteTransactionNode(transactionNode, retainActivities);
                TransactionTreeBuilder.RenumberTransactions(transactionTree.Nodes);
            }
        }

        private void ctxDelActivity_Click(object sender, EventArgs e)
        {
            TreeNode activityNode = transactionTree.SelectedNode;
            if (activityNode != null && activityNode.Tag is Activity && IsEditableNode(activityNode))
            {
                TransactionTreeBuilder.DeleteActivityNode(activityNode);
            }
        }

        private void ctxAddBreakpoint_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.F7)); }

        private void ctxContinueBreakpoint_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.F8)); }

        private void ctxRemoveBreakpoint_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.F9)); }

        private void ctxEnable_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.E)); }

        private void ctxDisable_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.D)); }

        private void ctxCut_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.X)); }

        private void ctxCopy_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.C)); }

        private void ctxPasteAbv_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.V)); }

        private void ctxPasteBlw_Click(object sender, EventArgs e) { OnShortcutKeyDown(sender, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.V)); }
    }
}
