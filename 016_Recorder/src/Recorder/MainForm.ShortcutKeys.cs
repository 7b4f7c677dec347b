/*
 * Handles the main form's keyboard shortcuts for the transaction tree. Ctrl+E and Ctrl+D enable or
 * disable the selected node, Ctrl+X, Ctrl+C, Ctrl+V and Ctrl+Shift+V cut, copy, paste above and
 * paste below through TreeClipboard, and F7, F8 and F9 add, continue and remove breakpoints. Every
 * tree action works on transactionTree's selected node, whose Tag is either a Transaction with
 * Activity child nodes or an Activity whose parent node holds a Transaction. A node's image key
 * and fore colour are kept in step with its IsEnabled and IsBrkpointEnabled flags. Editing is
 * allowed only while StopButton is disabled and Play or Record is enabled, and F8 works through
 * the shared isBreakpointWaiting and isLoopBreakRequested flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using zenroTia.Data.Interface;


namespace Recorder
{
    internal partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Dispatches on the key combination through a single if/else chain, so at most one action
        /// runs per key press. Every branch except F8 first applies the same button gate, so
        /// shortcuts change nothing while StopButton is enabled. Any exception thrown in a branch
        /// is caught at the bottom and shown in a message box, so it does not propagate out of the
        /// key event.
        /// </summary>
        private void OnShortcutKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.KeyCode == Keys.E)
                {
                    // Button-state gate shared by the editing shortcuts: StopButton must be
                    // disabled and at least one of Play or Record must be enabled. If the gate
                    // fails, the key is still suppressed but nothing happens.
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                // Despite its name, rootNode is simply the selected node, which
                                // may be either a transaction or an activity.
                                TreeNode rootNode = transactionTree.SelectedNode;
                                // Position rule shared by enable, disable, cut and paste above.
                                // Any transaction except the one at index 0 qualifies. Any
                                // activity qualifies except those at index 0 and 1 under the
                                // transaction at index 0. For example, activity 1 of the first
                                // transaction is refused, but activity 1 of the second transaction
                                // is accepted. Parent.Index is read without a null check, so an
                                // activity node must have a parent.
                                if (rootNode != null &&
                                    ((rootNode.Tag is zenroTia.Data.Interface.Transaction && rootNode.Index > 0) ||
                                    (rootNode.Tag is zenroTia.Data.Interface.Activity && ((rootNode.Parent.Index == 0 && rootNode.Index >= 2) || (rootNode.Parent.Index > 0)))))
                                {
                                    EnableNode(rootNode);
                                }
                                else
                                {
                                    // This message also appears when no node is selected, because
                                    // a null selection fails the same condition.
                                    MessageBox.Show("Enable operation is not allowed.",
                                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                    }
                    // SuppressKeyPress is set whether or not the operation ran, so the character
                    // never reaches the focused control, even after a refusal message.
                    e.SuppressKeyPress = true;
                }
                else if (e.Control && e.KeyCode == Keys.D)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                TreeNode rootNode = transactionTree.SelectedNode;
                                // Uses the same position rule as Ctrl+E. The node does not have to
                                // be enabled here, because DisableNode itself skips nodes that are
                                // already disabled.
                                if (rootNode != null &&
                                    ((rootNode.Tag is zenroTia.Data.Interface.Transaction && rootNode.Index > 0) ||
                                    (rootNode.Tag is zenroTia.Data.Interface.Activity && ((rootNode.Parent.Index == 0 && rootNode.Index >= 2) || (rootNode.Parent.Index > 0)))))
                                {
                                    DisableNode(rootNode);
                                }
                                else
                                {
                                    MessageBox.Show("Disable operation is not allowed.",
                                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                    }
                    e.SuppressKeyPress = true;
                }
                else if (e.Control && e.KeyCode == Keys.X)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                TreeNode rootNode = transactionTree.SelectedNode;
                                // Cut adds an IsEnabled requirement on top of the position rule,
                                // so a disabled node cannot be cut even if its position qualifies.
                                if (rootNode != null &&
                                    ((rootNode.Tag is zenroTia.Data.Interface.Transaction && rootNode.Index > 0 && ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled) ||
                                    (rootNode.Tag is zenroTia.Data.Interface.Activity && ((rootNode.Parent.Index == 0 && rootNode.Index >= 2) || (rootNode.Parent.Index > 0))
                                    && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled)))
                                {
                                    // Unlike CopyNode, CutNode also receives the tree.
                                    TreeClipboard.CutNode(transactionTree, rootNode);
                                }
                                else
                                {
                                    MessageBox.Show("Cut operation is not allowed.",
                                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                    }
                    e.SuppressKeyPress = true;
                }
                else if (e.Control && e.KeyCode == Keys.C)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                TreeNode rootNode = transactionTree.SelectedNode;
                                // Copy has no position rule. Any enabled node can be copied,
                                // including the first transaction and the first two activities
                                // under it.
                                if (rootNode != null &&
                                    ((rootNode.Tag is zenroTia.Data.Interface.Transaction && ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled) ||
                                    (rootNode.Tag is zenroTia.Data.Interface.Activity && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled)))
                                {
                                    TreeClipboard.CopyNode(rootNode);
                                }
                                else
                                {
                                    MessageBox.Show("Copy operation is not allowed.",
                                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                    }
                    e.SuppressKeyPress = true;
                }
                else if (e.Control && e.Shift && e.KeyCode == Keys.V)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                TreeNode rootNode = transactionTree.SelectedNode;

                                // If the clipboard returns no data object, the null check below
                                // skips the paste entirely and shows no message.
                                IDataObject data = Clipboard.GetDataObject();

                                if (rootNode != null && data != null)
                                {
                                    // The clipboard format must match the selected node's type. A
                                    // cut or copied transaction may only be pasted next to an
                                    // enabled transaction, and a cut or copied activity only next
                                    // to an enabled activity.
                                    if ((rootNode.Tag is zenroTia.Data.Interface.Transaction &&
                                        (((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled &&
                                        (data.GetDataPresent(ClipboardFormats.CutTransactionFormat) ||
                                        data.GetDataPresent(ClipboardFormats.CopyTransactionFormat)))) ||
                                        (rootNode.Tag is zenroTia.Data.Interface.Activity && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled &&
                                        (data.GetDataPresent(ClipboardFormats.CutActivityFormat) ||
                                        data.GetDataPresent(ClipboardFormats.CopyActivityFormat))))
                                    {
                                        // Paste below uses a looser position rule than paste
                                        // above. Every transaction qualifies, including index 0.
                                        // Under the first transaction only activity 0 is refused,
                                        // so selecting its activity 1 passes position 2.
                                        if (rootNode.Tag is zenroTia.Data.Interface.Transaction || (rootNode.Tag is zenroTia.Data.Interface.Activity && ((rootNode.Parent.Index == 0 && rootNode.Index >= 1)
                                            || (rootNode.Parent.Index > 0))))
                                        {
                                            // The position passed is one past the selected node's
                                            // index, so a selection at index 3 gives 4.
                                            TreeClipboard.PasteNode(rootNode, rootNode.Index + 1);
                                        }
                                        else
                                        {
                                            // Only reachable for activity 0 under the first
                                            // transaction, since every transaction passes the
                                            // check above.
                                            MessageBox.Show("Paste below operation is not allowed.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                    }
                                    else
                                    {
                                        // Mismatch hints appear only when the selected node is
                                        // enabled. A disabled selection, or a clipboard holding
                                        // none of the four formats, falls through with no message.
                                        if (rootNode.Tag is zenroTia.Data.Interface.Activity && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled &&
                                            (data.GetDataPresent(ClipboardFormats.CutTransactionFormat) || data.GetDataPresent(ClipboardFormats.CopyTransactionFormat)))
                                        {
                                            MessageBox.Show("Please select any transaction to paste it below.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                        else if (rootNode.Tag is zenroTia.Data.Interface.Transaction && ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled && 
                                            (data.GetDataPresent(ClipboardFormats.CutActivityFormat) || data.GetDataPresent(ClipboardFormats.CopyActivityFormat)))
                                        {
                                            MessageBox.Show("Please select any activity to paste it below.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The key is suppressed even when the paste was skipped without any message.
                    e.SuppressKeyPress = true;
                }
                else if (e.Control && e.KeyCode == Keys.V)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        if (transactionTree != null)
                        {
                            if (transactionTree.Nodes.Count > 0)
                            {
                                TreeNode rootNode = transactionTree.SelectedNode;

                                IDataObject data = Clipboard.GetDataObject();

                                if (rootNode != null && data != null)
                                {
                                    // Uses the same type-match test as paste below.
                                    if ((rootNode.Tag is zenroTia.Data.Interface.Transaction &&
                                        (((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled &&
                                        (data.GetDataPresent(ClipboardFormats.CutTransactionFormat) ||
                                        data.GetDataPresent(ClipboardFormats.CopyTransactionFormat)))) ||
                                        (rootNode.Tag is zenroTia.Data.Interface.Activity && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled &&
                                        (data.GetDataPresent(ClipboardFormats.CutActivityFormat) ||
                                        data.GetDataPresent(ClipboardFormats.CopyActivityFormat))))
                                    {
                                        // Paste above reuses the enable, disable and cut position
                                        // rule. The smallest position it can pass is therefore 1
                                        // for a transaction and 2 for an activity under the first
                                        // transaction.
                                        if ((rootNode.Tag is zenroTia.Data.Interface.Transaction && rootNode.Index > 0) ||
                                            (rootNode.Tag is zenroTia.Data.Interface.Activity && ((rootNode.Parent.Index == 0 && rootNode.Index >= 2) || (rootNode.Parent.Index > 0))))
                                        {
                                            // The selected node's own index is passed: a selection
                                            // at index 3 gives 3 here, versus 4 for paste below.
                                            TreeClipboard.PasteNode(rootNode, rootNode.Index);
                                        }
                                        else
                                        {
                                            MessageBox.Show("Paste above operation is not allowed.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                    }
                                    else
                                    {
                                        if (rootNode.Tag is zenroTia.Data.Interface.Activity && ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled &&
                                            (data.GetDataPresent(ClipboardFormats.CutTransactionFormat) || data.GetDataPresent(ClipboardFormats.CopyTransactionFormat)))
                                        {
                                            MessageBox.Show("Please select any transaction to paste it above.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                        else if (rootNode.Tag is zenroTia.Data.Interface.Transaction && ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled &&
                                            (data.GetDataPresent(ClipboardFormats.CutActivityFormat) || data.GetDataPresent(ClipboardFormats.CopyActivityFormat)))
                                        {
                                            MessageBox.Show("Please select any activity to paste it above.",
                                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.F7)
                {
                    // F7 and F9 use the editing gate, but F8 does not.
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        AddBreakpoint();
                    }
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.F8)
                {
                    // F8 is not gated by the button states, so it runs whatever the Stop, Play and
                    // Record buttons show.
                    ContinueBreakpoint();
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.F9)
                {
                    if (!StopButton.Enabled && (PlayButton.Enabled || RecordButton.Enabled))
                    {
                        RemoveBreakpoint();
                    }
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception ex)
            {
                // If an action throws, this press skips its SuppressKeyPress assignment, because
                // each assignment comes after the action.
                MessageBox.Show("Shortcut Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets a breakpoint on the selected activity only if the activity is enabled and has none
        /// yet; otherwise it does nothing and shows no message. Any other selection, including no
        /// selection at all, gets the activities-only message. The icon and the IsBrkpointEnabled
        /// flag change together so the tree reflects the flag.
        /// </summary>
        private void AddBreakpoint()
        {
            try
            {
                if (transactionTree != null)
                {
                    if (transactionTree.Nodes.Count > 0)
                    {
                        TreeNode selectedNode = transactionTree.SelectedNode;
                        if (selectedNode != null && selectedNode.Tag is zenroTia.Data.Interface.Activity)
                        {
                            if (((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsEnabled && !((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsBrkpointEnabled)
                            {
                                // Both image keys are set so the breakpoint icon also shows while
                                // the node is selected.
                                selectedNode.ImageKey = "BreakpointImg";
                                selectedNode.SelectedImageKey = "BreakpointImg";
                                ((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsBrkpointEnabled = true;
                                MessageBox.Show("Breakpoint added successfully.", this.Text,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Breakpoint is only allowed for activities.", this.Text,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("AddBreakpoint Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reverses AddBreakpoint, but only after a Yes answer. Unlike AddBreakpoint, it stays
        /// silent when the selection is not an activity.
        /// </summary>
        private void RemoveBreakpoint()
        {
            try
            {
                if (transactionTree != null)
                {
                    if (transactionTree.Nodes.Count > 0)
                    {
                        TreeNode selectedNode = transactionTree.SelectedNode;
                        if (selectedNode != null)
                        {
                            if (selectedNode.Tag is zenroTia.Data.Interface.Activity)
                            {
                                // Only enabled activities qualify, which is why ActivityImg, the
                                // enabled icon, is the right image to restore.
                                if (((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsEnabled && ((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsBrkpointEnabled)
                                {
                                    if (MessageBox.Show("Do you want to remove the breakpoint?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    {
                                        selectedNode.ImageKey = "ActivityImg";
                                        selectedNode.SelectedImageKey = "ActivityImg";
                                        ((zenroTia.Data.Interface.Activity)selectedNode.Tag).IsBrkpointEnabled = false;
                                        MessageBox.Show("Breakpoint removed successfully.", this.Text,
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("RemoveBreakpoint Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Its only effect is to set isLoopBreakRequested, and only while isBreakpointWaiting is
        /// true. With an empty tree or no breakpoint waiting, F8 does nothing. This method never
        /// clears either flag.
        /// </summary>
        private void ContinueBreakpoint()
        {
            try
            {
                if (transactionTree != null)
                {
                    if (transactionTree.Nodes.Count > 0 && isBreakpointWaiting)
                    {
                        isLoopBreakRequested = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ContinueBreakpoint Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Re-enables a node, restoring its normal icon and black text. A transaction that is
        /// already enabled is left unchanged, children included. An activity is enabled only while
        /// its parent transaction is enabled, so no activity can be turned on under a disabled
        /// transaction. Breakpoint flags are not restored, because DisableNode has already cleared
        /// them.
        /// </summary>
        private void EnableNode(TreeNode rootNode)
        {
            try
            {
                if (rootNode.Tag is zenroTia.Data.Interface.Transaction)
                {
                    if (!((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled)
                    {
                        rootNode.ImageKey = "TransactionImg";
                        rootNode.SelectedImageKey = "TransactionImg";
                        rootNode.ForeColor = Color.Black;
                        ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled = true;
                        // The cascade casts every child's Tag to Activity. Any other Tag throws,
                        // which stops the loop part-way with earlier children already changed, and
                        // the catch below shows "Enable Error.".
                        foreach (TreeNode node in rootNode.Nodes)
                        {
                            if (!((zenroTia.Data.Interface.Activity)node.Tag).IsEnabled)
                            {
                                node.ImageKey = "ActivityImg";
                                node.SelectedImageKey = "ActivityImg";
                                node.ForeColor = Color.Black;
                                ((zenroTia.Data.Interface.Activity)node.Tag).IsEnabled = true;
                            }
                        }
                    }
                }
                else if (rootNode.Tag is zenroTia.Data.Interface.Activity)
                {
                    // The parent's Tag is cast to Transaction, so an activity node's parent must
                    // hold a Transaction.
                    if (((zenroTia.Data.Interface.Transaction)rootNode.Parent.Tag).IsEnabled)
                    {
                        if (!((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled)
                        {
                            rootNode.ImageKey = "ActivityImg";
                            rootNode.SelectedImageKey = "ActivityImg";
                            rootNode.ForeColor = Color.Black;
                            ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Enable Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The mirror of EnableNode: it greys the node, switches to the disabled icons and clears
        /// IsEnabled. Disabling a transaction cascades to each child activity that is still
        /// enabled, while children already disabled are left as they are. A single activity is
        /// disabled only while its parent transaction is enabled.
        /// </summary>
        private void DisableNode(TreeNode rootNode)
        {
            try
            {
                if (rootNode.Tag is zenroTia.Data.Interface.Transaction)
                {
                    if (((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled)
                    {
                        rootNode.ImageKey = "TransactionDisableImg";
                        rootNode.SelectedImageKey = "TransactionDisableImg";
                        rootNode.ForeColor = Color.Gray;
                        ((zenroTia.Data.Interface.Transaction)rootNode.Tag).IsEnabled = false;
                        foreach (TreeNode node in rootNode.Nodes)
                        {
                            // As in EnableNode, every child's Tag must be an Activity, or the cast
                            // throws and "Disable Error." is shown.
                            if (((zenroTia.Data.Interface.Activity)node.Tag).IsEnabled)
                            {
                                node.ImageKey = "ActivityDisableImg";
                                node.SelectedImageKey = "ActivityDisableImg";
                                node.ForeColor = Color.Gray;
                                ((zenroTia.Data.Interface.Activity)node.Tag).IsEnabled = false;
                                ((zenroTia.Data.Interface.Activity)node.Tag).IsBrkpointEnabled = false;
                                // The breakpoint flag and BackColor are cleared together, so a
                                // disabled activity carries no breakpoint. When it is re-enabled,
                                // it therefore comes back without one, matching the ActivityImg
                                // icon that EnableNode sets.
                                node.BackColor = Color.Empty;
                            }
                        }
                    }
                }
                else if (rootNode.Tag is zenroTia.Data.Interface.Activity)
                {
                    if (((zenroTia.Data.Interface.Transaction)rootNode.Parent.Tag).IsEnabled)
                    {
                        if (((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled)
                        {
                            rootNode.ImageKey = "ActivityDisableImg";
                            rootNode.SelectedImageKey = "ActivityDisableImg";
                            rootNode.ForeColor = Color.Gray;
                            ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsEnabled = false;
                            ((zenroTia.Data.Interface.Activity)rootNode.Tag).IsBrkpointEnabled = false;
                            // Same cleanup as in the transaction cascade, applied to a single
                            // activity.
                            rootNode.BackColor = Color.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Disable Error. " + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Standard form dispose pattern. The components container is disposed only when disposing
        /// is true, and base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
