/*
 * Builds and edits the recorder's three-level script tree (one root, transaction nodes under it,
 * activity nodes under each transaction) on the main form's TreeView. Each node's Tag holds the
 * Transaction or Activity object that StepFactory creates, and its Text is derived from that
 * object. Almost every method marshals its work onto the UI thread with Control.Invoke, which
 * blocks until the delegate finishes, so the node it returns is already filled in when the caller
 * gets it. Failures are caught inside the delegate and logged, so callers never see an exception.
 * Every successful change sets the form's unsaved-changes flag.
 */
using zenroTia.Data.Interface;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UtilityCommon = zenroTia.Common.Utilities;
using Config = zenroTia.Common.Config;

namespace Recorder
{
	/// <summary>
	/// Stateless helpers over the form's tree; nodes are looked up by the root's Index in the
	/// top-level collection, so rootNode must be a top-level node of this same TreeView.
	/// </summary>
	static class TransactionTreeBuilder
	{
        /// <summary>
        /// Read from the main form singleton on every access, so the form instance must exist
        /// before any method here runs.
        /// </summary>
        private static TreeView tvxTransactions
        {
            get { return MainForm.Instance.transactionTree; }
        }

        /// <summary>
        /// Set-only; forwarding true tells the main form the script differs from what was last
        /// saved.
        /// </summary>
        private static bool HasUnsavedChanges
        {
            set { MainForm.Instance.HasUnsavedChanges = value; }
        }

        /// <summary>
        /// Adds the root only when the tree is empty; otherwise the returned node is a fresh,
        /// unlabelled TreeNode that is not attached to any tree, not the existing root.
        /// </summary>
        internal static TreeNode CreateRootNode()
        {
            TreeNode rootNode = new TreeNode();

            // Invoke runs the delegate synchronously on the control's thread, so rootNode is
            // populated (or left blank) before the return statement.
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (tvxTransactions.Nodes.Count <= 0)
                    {
                        rootNode.Text = "Simulated Web Transactions";
                        rootNode.ImageKey = "RootImg";
                        rootNode.SelectedImageKey = "RootImg";

                        tvxTransactions.Nodes.Add(rootNode);
                        tvxTransactions.Update();
                        HasUnsavedChanges = true;
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddRootNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return rootNode;
        }

        /// <summary>
        /// Appends a transaction after the root's existing children; isChecked chooses both the
        /// icon and the IsEnabled flag stored on the Transaction.
        /// </summary>
        internal static TreeNode AddTransactionNode(TreeNode rootNode, string transactionId, bool isChecked = true)
        {
            TreeNode transactionNode = new TreeNode();

            // If rootNode is null or the tree is empty, nothing is added and a detached blank node
            // is returned.
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (rootNode != null)
                    {
                        if (tvxTransactions.Nodes.Count != 0)
                        {
                            if (isChecked)
                            {
                                transactionNode.ImageKey = "TransactionImg";
                                transactionNode.SelectedImageKey = "TransactionImg";
                            }
                            else
                            {
                                transactionNode.ImageKey = "TransactionDisableImg";
                                transactionNode.SelectedImageKey = "TransactionDisableImg";
                                // Disabled transactions are drawn gray in addition to the disabled
                                // icon, so both must change together when enabling or disabling.
                                transactionNode.ForeColor = Color.Gray;
                            }

                            Transaction newTx = StepFactory.CreateTransaction(transactionId);
                            newTx.IsEnabled = isChecked;
                            transactionNode.Tag = newTx;

                            // Sequence is one past the current child count, which matches the new
                            // node's index plus one because it is appended at the end; with three
                            // transactions present the new label uses 4.
                            int sequence = rootNode.Nodes.Count + 1;
                            transactionNode.Text = StepFactory.FormatTransaction(sequence, newTx.Name);

                            // The root is re-resolved through its Index in the top-level
                            // collection rather than through rootNode directly.
                            int transactionIndex = tvxTransactions.Nodes[rootNode.Index].Nodes.Add(transactionNode);
                            HasUnsavedChanges = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddTransactionNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return transactionNode;
        }

        /// <summary>
        /// Inserts a new enabled transaction at the given child index of the root and then relabels
        /// every transaction so numbers follow tree order again.
        /// </summary>
        internal static TreeNode InsertTransactionNode(TreeNode rootNode, string transactionId, int position)
        {
            TreeNode transactionNode = new TreeNode();

            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (rootNode != null)
                    {
                        if (tvxTransactions.Nodes.Count != 0)
                        {
                            transactionNode.ImageKey = "TransactionImg";
                            transactionNode.SelectedImageKey = "TransactionImg";

                            Transaction newTx = StepFactory.CreateTransaction(transactionId);
                            transactionNode.Tag = newTx;

                            // This count-based number is only provisional; for example inserting
                            // at position 1 among three transactions first labels it 4, and the
                            // renumbering below turns it into 2 and shifts the later ones to 3 and
                            // 4.
                            int sequence = rootNode.Nodes.Count + 1;
                            transactionNode.Text = StepFactory.FormatTransaction(sequence, newTx.Name);

                            tvxTransactions.Nodes[rootNode.Index].Nodes.Insert(position, transactionNode);
                            // Runs while already on the UI thread; the nested Invoke therefore
                            // executes inline rather than waiting on itself.
                            RenumberTransactions(tvxTransactions.Nodes);
                            HasUnsavedChanges = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddTransactionNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return transactionNode;
        }

        /// <summary>
        /// Splits currentNode: activities at index position and beyond move into a new transaction
        /// inserted directly after it. Example: currentNode at index 0 with five activities and
        /// position 3 keeps activities 0 to 2, and the new transaction at index 1, labelled 2,
        /// receives the former 3 and 4.
        /// </summary>
        internal static TreeNode NestTransactionNodes(TreeNode rootNode, TreeNode currentNode, string transactionIdNew, int position)
        {
            TreeNode transactionNode = new TreeNode();

            // Unlike the add methods, rootNode is not null-checked here; a null root throws inside
            // the delegate and is only logged.
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (tvxTransactions.Nodes.Count != 0)
                    {
                        transactionNode.ImageKey = "TransactionImg";
                        transactionNode.SelectedImageKey = "TransactionImg";

                        Transaction newTx = StepFactory.CreateTransaction(transactionIdNew);
                        transactionNode.Tag = newTx;
                        // Index plus two is the number the node will have once it sits right after
                        // currentNode; transactions further down keep their old labels because no
                        // renumbering happens here.
                        transactionNode.Text = StepFactory.FormatTransaction(currentNode.Index + 2, newTx.Name);

                        TreeNodeCollection treeNodes = currentNode.Nodes;
                        foreach (TreeNode tNode in treeNodes)
                        {
                            if (tNode != null)
                            {
                                if (tNode.Index >= position)
                                {
                                    // The icon is set on the original before cloning so the clone
                                    // moved into the new transaction carries it.
                                    tNode.ImageKey = "ActivityImg";
                                    tNode.SelectedImageKey = "ActivityImg";
                                    transactionNode.Nodes.Add(((TreeNode)tNode.Clone()));
                                }
                            }
                        }

                        // Insertion happens before the originals are removed, so the clones are
                        // already attached when the source nodes disappear.
                        tvxTransactions.Nodes[rootNode.Index].Nodes.Insert(currentNode.Index + 1, transactionNode);

                        // Removal runs from the last index down to position so earlier RemoveAt
                        // calls never shift the indices still to be removed.
                        for (int i = treeNodes.Count - 1; i >= position; i--)
                        {
                            treeNodes.RemoveAt(i);
                        }

                        // Expanded so the moved activities are visible immediately.
                        transactionNode.ExpandAll();
                        HasUnsavedChanges = true;
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddTransactionNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return transactionNode;
        }

        /// <summary>
        /// Relabels every transaction under the first node of the given collection as its index
        /// plus one, keeping the name stored in its Tag.
        /// </summary>
        internal static void RenumberTransactions(TreeNodeCollection treeNodes)
        {
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    // Only the first node of the collection is treated as the root; any other
                    // top-level node is ignored.
                    TreeNode rootNode = treeNodes[0];

                    if (rootNode != null)
                    {
                        if (rootNode.Nodes.Count > 0)
                        {
                            TreeNodeCollection txNodes = rootNode.Nodes;
                            if (txNodes != null)
                            {
                                if (txNodes.Count > 0)
                                {
                                    foreach (TreeNode txNode in txNodes)
                                    {
                                        // Each transaction child must carry a Transaction in its
                                        // Tag; a node without one makes the cast fail, and the
                                        // loop stops there with the remaining labels unchanged.
                                        string transactionName = ((Transaction)txNode.Tag).Name;
                                        int sequence = txNode.Index + 1;
                                        txNode.Text = StepFactory.FormatTransaction(sequence, transactionName);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("UpdateTransactionNumber Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));
        }

        /// <summary>
        /// Appends an activity built from a string target; isEnabled selects the icon, gray text
        /// and the Activity's IsEnabled flag, mirroring AddTransactionNode.
        /// </summary>
        internal static TreeNode AddActivityNode(TreeNode rootNode, TreeNode transactionNode, string commandId, string target, string value, bool autoExpand = false, bool isEnabled = true)
        {
            TreeNode activityNode = new TreeNode();

            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    // Nothing is added unless both parent nodes are given and the tree has nodes;
                    // the returned node is then detached and blank.
                    if (rootNode != null)
                    {
                        if (transactionNode != null)
                        {
                            if (tvxTransactions.Nodes.Count != 0)
                            {
                                if (isEnabled)
                                {
                                    activityNode.ImageKey = "ActivityImg";
                                    activityNode.SelectedImageKey = "ActivityImg";
                                }
                                else
                                {
                                    activityNode.ImageKey = "ActivityDisableImg";
                                    activityNode.SelectedImageKey = "ActivityDisableImg";
                                    activityNode.ForeColor = Color.Gray;
                                }

                                Activity newActivity = StepFactory.CreateActivity(commandId, target, value);
                                newActivity.IsEnabled = isEnabled;
                                activityNode.Tag = newActivity;

                                // The label is built from the Activity's fields rather than the
                                // raw arguments, so it reflects whatever StepFactory stored.
                                activityNode.Text = StepFactory.DescribeActivity(newActivity.Command, newActivity.Target, newActivity.Value);

                                // The transaction is found by its Index under the root, so
                                // transactionNode must be a direct child of rootNode.
                                int activityIndex = tvxTransactions.Nodes[rootNode.Index].Nodes[transactionNode.Index].Nodes.Add(activityNode);

                                // autoExpand opens the root and then the owning transaction so the
                                // new step is visible; Parent is valid here because the node was
                                // just added.
                                if (autoExpand)
                                {
                                    if (!tvxTransactions.Nodes[rootNode.Index].IsExpanded)
                                        tvxTransactions.Nodes[rootNode.Index].Expand();

                                    if (!activityNode.Parent.IsExpanded)
                                        activityNode.Parent.Expand();
                                }

                                HasUnsavedChanges = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return activityNode;
        }

        /// <summary>
        /// Same as the string-target add, but places the activity at a given index and always marks
        /// it enabled; existing activities at or after position shift down one.
        /// </summary>
        internal static TreeNode InsertActivityNode(TreeNode rootNode, TreeNode transactionNode, string commandId, string target, string value, int position, bool autoExpand = false)
        {
            TreeNode activityNode = new TreeNode();

            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (rootNode != null)
                    {
                        if (transactionNode != null)
                        {
                            if (tvxTransactions.Nodes.Count != 0)
                            {
                                activityNode.ImageKey = "ActivityImg";
                                activityNode.SelectedImageKey = "ActivityImg";

                                Activity newActivity = StepFactory.CreateActivity(commandId, target, value);
                                activityNode.Tag = newActivity;

                                activityNode.Text = StepFactory.DescribeActivity(newActivity.Command, newActivity.Target, newActivity.Value);

                                tvxTransactions.Nodes[rootNode.Index].Nodes[transactionNode.Index].Nodes.Insert(position, activityNode);

                                if (autoExpand)
                                {
                                    if (!tvxTransactions.Nodes[rootNode.Index].IsExpanded)
                                        tvxTransactions.Nodes[rootNode.Index].Expand();

                                    if (!activityNode.Parent.IsExpanded)
                                        activityNode.Parent.Expand();
                                }

                                HasUnsavedChanges = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return activityNode;
        }

        /// <summary>
        /// Overload taking an EventContext target, used by the command helpers below; the activity
        /// is always drawn as enabled and IsEnabled is not set here.
        /// </summary>
        internal static TreeNode AddActivityNode(TreeNode rootNode, TreeNode transactionNode, string commandId, EventContext target, string value, bool autoExpand = false)
        {
            TreeNode activityNode = new TreeNode();

            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (rootNode != null)
                    {
                        if (transactionNode != null)
                        {
                            if (tvxTransactions.Nodes.Count != 0)
                            {
                                activityNode.ImageKey = "ActivityImg";
                                activityNode.SelectedImageKey = "ActivityImg";

                                Activity newActivity = StepFactory.CreateActivity(commandId, target, value);
                                activityNode.Tag = newActivity;

                                activityNode.Text = StepFactory.DescribeActivity(newActivity.Command, newActivity.Target, newActivity.Value);

                                int activityIndex = tvxTransactions.Nodes[rootNode.Index].Nodes[transactionNode.Index].Nodes.Add(activityNode);

                                if (autoExpand)
                                {
                                    if (!tvxTransactions.Nodes[rootNode.Index].IsExpanded)
                                        tvxTransactions.Nodes[rootNode.Index].Expand();

                                    if (!activityNode.Parent.IsExpanded)
                                        activityNode.Parent.Expand();
                                }

                                HasUnsavedChanges = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("AddActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return activityNode;
        }

        /// <summary>
        /// Replaces the node's Transaction with a new one built from transactionId; the number in
        /// the label is recomputed from the node's current index, so its position in the sequence
        /// is preserved.
        /// </summary>
        internal static TreeNode EditTransactionNode(TreeNode currentNode, string transactionId)
        {
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (currentNode != null)
                    {
                        if (tvxTransactions.Nodes.Count != 0)
                        {
                            // Icon, color and child activities are left as they are; only Tag and
                            // Text change.
                            Transaction editTx = StepFactory.CreateTransaction(transactionId);
                            currentNode.Tag = editTx;
                            currentNode.Text = StepFactory.FormatTransaction(currentNode.Index + 1, editTx.Name);

                            HasUnsavedChanges = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("EditTransactionNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return currentNode;
        }

        /// <summary>
        /// Replaces the Activity behind an existing node with a new one from the given command,
        /// target and value, and refreshes the label; the icon, color and position stay unchanged.
        /// </summary>
        internal static TreeNode EditActivityNode(TreeNode activityNode, string command, string target, string value)
        {
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (activityNode != null)
                    {
                        if (tvxTransactions.Nodes.Count != 0)
                        {
                            Activity editActivity = StepFactory.CreateActivity(command, target, value);
                            activityNode.Tag = editActivity;
                            activityNode.Text = StepFactory.DescribeActivity(editActivity.Command, editActivity.Target, editActivity.Value);

                            HasUnsavedChanges = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("EditActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return activityNode;
        }

        /// <summary>
        /// Removes a transaction; with retainActivities its activities are first appended as copies
        /// to the end of the transaction directly above it.
        /// </summary>
        internal static TreeNode DeleteTransactionNode(TreeNode transactionNode, bool retainActivities)
        {
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (transactionNode != null)
                    {
                        if (retainActivities)
                        {
                            foreach (TreeNode activityNode in transactionNode.Nodes)
                            {
                                // PrevNode is the previous sibling; for the first transaction it
                                // is null, the resulting exception is caught and logged, and the
                                // transaction is then not removed.
                                transactionNode.PrevNode.Nodes.Add((TreeNode)activityNode.Clone());
                                activityNode.Expand();
                            }
                        }

                        // Remaining transactions keep their old numbers; a caller wanting
                        // consecutive labels has to call RenumberTransactions afterwards.
                        transactionNode.Remove();
                        HasUnsavedChanges = true;
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("DeleteTransactionNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return transactionNode;
        }

        /// <summary>
        /// Detaches the node from its parent; the node object is still returned so the caller can
        /// inspect or reinsert it.
        /// </summary>
        internal static TreeNode DeleteActivityNode(TreeNode activityNode)
        {
            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (activityNode != null)
                    {
                        activityNode.Remove();
                        HasUnsavedChanges = true;
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("DeleteActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return activityNode;
        }

        /// <summary>
        /// Finds the last activity in a transaction whose command matches, returned as a dictionary
        /// holding at most one entry keyed by that activity's index.
        /// </summary>
        private static Dictionary<int, TreeNode> GetLastActivityNode(TreeNode transactionNode, string command)
        {
            Dictionary<int, TreeNode> selectedActivityNode = new Dictionary<int, TreeNode>();

            tvxTransactions.Invoke(new Action(() =>
            {
                try
                {
                    if (transactionNode != null)
                    {
                        TreeNodeCollection treeNodes = transactionNode.Nodes;
                        foreach (TreeNode treeNode in treeNodes)
                        {
                            // The stored command is lowercased before an exact comparison, so a
                            // command argument containing capitals never matches; every child Tag
                            // must be an Activity.
                            if (((Activity)treeNode.Tag).Command.ToLower().Equals(command))
                            {
                                // Clearing on each match leaves only the latest one; with matches
                                // at indices 1 and 4 the result holds just index 4.
                                selectedActivityNode.Clear();
                                selectedActivityNode.Add(treeNode.Index, treeNode);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityCommon.Log.Error("GetLastActivityNode Error: " + ex.Message);
                    UtilityCommon.Log.Debug(ex);
                }
            }));

            return selectedActivityNode;
        }

        /// <summary>
        /// Records opening a URL: the URL goes in the value, the target context is empty, and the
        /// tree is expanded to show the step.
        /// </summary>
        internal static TreeNode AddOpenActivityNode(TreeNode rootNode, TreeNode transactionNode, string url)
        {
            return AddActivityNode(rootNode, transactionNode, Config.Commands.Open, new EventContext(), url, true);
        }

        /// <summary>
        /// Records a page-title check with the expected title as the value and an empty target
        /// context.
        /// </summary>
        internal static TreeNode AddAssertTitleActivityNode(TreeNode rootNode, TreeNode transactionNode, string pageTitle)
        {
            return AddActivityNode(rootNode, transactionNode, Config.Commands.AssertTitle, new EventContext(), pageTitle, true);
        }

        internal static TreeNode AddSelectFrameActivityNode(TreeNode rootNode, TreeNode transactionNode, string frameName)
        {
            // For frame selection the frame name travels in the target, not the value, and the
            // value is empty.
            EventContext scriptArg = new EventContext();
            scriptArg.Target = frameName;

            return AddActivityNode(rootNode, transactionNode, Config.Commands.SelectFrame, scriptArg, string.Empty, true);
        }

        /// <summary>
        /// Leaving a frame needs neither target nor value.
        /// </summary>
        internal static TreeNode AddExitFrameActivityNode(TreeNode rootNode, TreeNode transactionNode)
        {
            return AddActivityNode(rootNode, transactionNode, Config.Commands.ExitFrame, new EventContext(), string.Empty, true);
        }

        internal static TreeNode AddEncryptedTypeActivityNode(TreeNode rootNode, TreeNode transactionNode, EventContext target, string value, bool autoExpand)
        {
            // The incoming value is decrypted with the older scheme first, and the activity is
            // then created from the decrypted text under the encrypted-typing command.
            string valueDecrypt = Config.Crypt.DecryptOld(value);

            return AddActivityNode(rootNode, transactionNode, Config.Commands.TypeWithEncrypt, target, valueDecrypt, autoExpand);
        }

        /// <summary>
        /// Reports whether any activity other than the selected one uses one of the script-variable
        /// commands with a Value equal to varName; runs on the calling thread without Invoke.
        /// </summary>
        internal static bool ContainsVariableValue(TreeNode rootNode, string varName)
        {
            try
            {
                TreeNode currentNode = rootNode;

                if (currentNode != null)
                {
                    if (currentNode.Nodes.Count > 0)
                    {
                        TreeNodeCollection currentTxns = currentNode.Nodes;
                        foreach (TreeNode txn in currentTxns)
                        {
                            TreeNodeCollection currentActivities = txn.Nodes;
                            foreach (TreeNode activity in currentActivities)
                            {
                                // The currently selected activity is skipped, so a value it holds
                                // does not count as a match.
                                if (!activity.IsSelected)
                                {
                                    Activity currentActivity = (Activity)activity.Tag;
                                    string commandId = currentActivity.Command;
                                    string value = currentActivity.Value;

                                    // The command comparison ignores case, while the value
                                    // comparison below is exact, so a command in any casing with
                                    // value "x" matches varName "x" but not "X".
                                    if (Config.Commands.AllScriptVariableCommands.Contains(commandId, StringComparer.InvariantCultureIgnoreCase))
                                    {
                                        // A null varName never matches, so the method then returns
                                        // false.
                                        if (varName != null)
                                        {
                                            if (varName.Equals(value))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { 
            }

            return false;
        }
    }
}
