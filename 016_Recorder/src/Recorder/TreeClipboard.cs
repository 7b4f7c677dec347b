/*
 * Moves transaction and activity tree nodes through the Windows clipboard. CutNode and CopyNode
 * turn a node's Tag into a serializable ClipBoardTransaction or ClipBoardActivity through the two
 * To… converters and store it under a cut or copy format. CutNode then removes the node and
 * renumbers the tree. PasteNode checks the transaction formats first, rebuilds nodes through
 * TransactionTreeBuilder with PlainTarget and PlainValue supplying plain text, and clears the
 * clipboard after reading a cut. The three entry points catch and log every exception, so callers
 * never see a failure.
 */
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;
using zenroTia.Data.Interface;
using zenroTia.Recorder.Event;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Recorder
{
    static class TreeClipboard
    {
        /// <summary>
        /// A Tag that is neither a Transaction nor an Activity still puts an empty DataObject on
        /// the clipboard, replacing what was there, and the node is still removed.
        /// </summary>
        internal static void CutNode(TreeView treeView, TreeNode node)
        {
            try
            {
                IDataObject dataObject = new DataObject();
                if (node.Tag is Transaction)
                {
                    Transaction transaction = (Transaction)node.Tag;
                    if (transaction != null)
                    {
                        // The node's children are taken as its activity nodes, and each child's
                        // Tag is cast to Activity during the conversion.
                        ClipBoardTransaction clipBoardTransaction = ToClipBoardTransaction(transaction, node.Nodes);
                        dataObject.SetData(ClipboardFormats.CutTransactionFormat, clipBoardTransaction);
                    }
                }
                else if (node.Tag is Activity)
                {
                    Activity activity = (Activity)node.Tag;
                    if (activity != null)
                    {
                        ClipBoardActivity clipBoardActivity = ToClipBoardActivity(activity);
                        dataObject.SetData(ClipboardFormats.CutActivityFormat, clipBoardActivity);
                    }
                }

                // The clipboard is set before the node is removed, so a failure here leaves the
                // node in the tree. With false, the data is not kept on the clipboard after the
                // application exits.
                Clipboard.SetDataObject(dataObject, false); 
                // The node removes itself from whichever collection holds it; the renumbering then
                // covers every transaction.
                node.Remove();
                TransactionTreeBuilder.RenumberTransactions(treeView.Nodes);

            }
            catch (Exception ex)
            {
                Log.Error("Cut Operation Error: " + ex.Message);
                Log.Debug(ex);
            }
        }

        /// <summary>
        /// Works like CutNode, with the copy formats, and leaves the tree unchanged.
        /// </summary>
        internal static void CopyNode(TreeNode node)
        {
            try
            {
                IDataObject dataObject = new DataObject();
                if (node.Tag is Transaction)
                {

                    Transaction transaction = (Transaction)node.Tag;
                    if (transaction != null)
                    {
                        ClipBoardTransaction clipBoardTransaction = ToClipBoardTransaction(transaction, node.Nodes);
                        dataObject.SetData(ClipboardFormats.CopyTransactionFormat, clipBoardTransaction);
                    }
                }
                else if (node.Tag is Activity)
                {
                    Activity activity = (Activity)node.Tag;
                    if (activity != null)
                    {
                        ClipBoardActivity clipBoardActivity = ToClipBoardActivity(activity);
                        dataObject.SetData(ClipboardFormats.CopyActivityFormat, clipBoardActivity);
                    }
                }

                Clipboard.SetDataObject(dataObject, false);

            }
            catch (Exception ex)
            {
                Log.Error("Copy Operation Error: " + ex.Message);
                Log.Debug(ex);
            }
        }

        /// <summary>
        /// The pasted node is placed relative to node, at index. A transaction goes under
        /// node.Parent, beside node, and an activity goes into node.Parent, its transaction. If
        /// node has no parent, the activity path throws, and the catch only logs it.
        /// </summary>
        internal static void PasteNode(TreeNode node, int index)
        {
            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject != null)
                {
                    // Transaction formats are tried first, and the return after this block means
                    // an activity format in the same DataObject would be ignored.
                    if (dataObject.GetDataPresent(ClipboardFormats.CutTransactionFormat) || dataObject.GetDataPresent(ClipboardFormats.CopyTransactionFormat))
                    {

                        ClipBoardTransaction clipBoardTransaction = null;
                        if (dataObject.GetDataPresent(ClipboardFormats.CutTransactionFormat)) 
                        {
                            clipBoardTransaction = (ClipBoardTransaction)dataObject.GetData(ClipboardFormats.CutTransactionFormat);
                            // Clearing after reading a cut makes a second paste find no format and
                            // do nothing, while copied data stays for repeated pastes.
                            Clipboard.Clear();
                        } 
                        else if (dataObject.GetDataPresent(ClipboardFormats.CopyTransactionFormat))
                        {
                            clipBoardTransaction = (ClipBoardTransaction)dataObject.GetData(ClipboardFormats.CopyTransactionFormat); 
                        }

                        if (clipBoardTransaction != null) 
                        {
                            // The activities are then appended under the new transaction node in
                            // their stored order, with transactionNode.Parent passed as the tree
                            // parent.
                            TreeNode transactionNode = TransactionTreeBuilder.InsertTransactionNode(node.Parent, clipBoardTransaction.Name, index);
                            foreach (ClipBoardActivity clipBoardActivity in clipBoardTransaction.Activities)
                            {
                                TreeNode activityNode = TransactionTreeBuilder.AddActivityNode(transactionNode.Parent, transactionNode, clipBoardActivity.Command, PlainTarget(clipBoardActivity), PlainValue(clipBoardActivity), true, true);
                                // As in the single-activity paste below, the builder's selector
                                // kind is replaced with the copied one.
                                if (activityNode.Tag is Activity pasted)
                                    pasted.TargetSelector = clipBoardActivity.TargetSelector;
                            }
                        }
                        // Returns even when clipBoardTransaction was null, so the activity branch
                        // is never tried after a transaction format was found.
                        return;
                    }
                }

                if (dataObject != null)
                {
                    if (dataObject.GetDataPresent(ClipboardFormats.CutActivityFormat) || dataObject.GetDataPresent(ClipboardFormats.CopyActivityFormat))
                    {

                        ClipBoardActivity clipBoardActivity = null;
                        if (dataObject.GetDataPresent(ClipboardFormats.CutActivityFormat))
                        {
                            clipBoardActivity = (ClipBoardActivity)dataObject.GetData(ClipboardFormats.CutActivityFormat);
                            Clipboard.Clear();
                        }
                        else if (dataObject.GetDataPresent(ClipboardFormats.CopyActivityFormat))
                        {
                            clipBoardActivity = (ClipBoardActivity)dataObject.GetData(ClipboardFormats.CopyActivityFormat);
                        }

                        if(clipBoardActivity != null)
                        {
                            // node.Parent is the transaction that receives the activity at index,
                            // and node.Parent.Parent is that transaction's parent in the tree.
                            TreeNode activityNode = TransactionTreeBuilder.InsertActivityNode(node.Parent.Parent, node.Parent, clipBoardActivity.Command, PlainTarget(clipBoardActivity), PlainValue(clipBoardActivity), index, true);
                            // The builder sets its own selector kind; the copied step keeps its own.
                            if (activityNode.Tag is Activity pasted)
                                pasted.TargetSelector = clipBoardActivity.TargetSelector;
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                Log.Error("Paste Operation Error: " + ex.Message);
                Log.Debug(ex);
            }
        }


        /// <summary>
        /// Always returns an object, never null. With a null transaction or node collection nothing
        /// is set on it. If a child's Tag is not an Activity, the cast throws mid-loop: Name is
        /// already set, but Activities stays unassigned, because it is set only after the loop.
        /// </summary>
        private static ClipBoardTransaction ToClipBoardTransaction(Transaction transaction, TreeNodeCollection activityNodes)
        {
            ClipBoardTransaction clipBoardTransaction = new ClipBoardTransaction();
            try
            {
                if (transaction != null)
                {
                    if (activityNodes != null)
                    {
                        clipBoardTransaction.Name = transaction.Name;
                        List<ClipBoardActivity> activities = new List<ClipBoardActivity>();
                        // Children are converted in tree order, so a paste rebuilds the activities
                        // in the same order. A child whose Tag is null converts to an activity
                        // with empty strings.
                        foreach (TreeNode item in activityNodes)
                        {
                            ClipBoardActivity clipBoardActivity = ToClipBoardActivity((Activity)item.Tag);
                            activities.Add(clipBoardActivity);
                        }
                        clipBoardTransaction.Activities = activities;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Convert to clipboardTransaction Error: " + ex.Message);
                Log.Debug(ex);
            }
            return clipBoardTransaction;
        }

        /// <summary>
        /// A null activity yields a ClipBoardActivity whose four fields keep their empty-string
        /// defaults. Otherwise all four strings are copied as they are.
        /// </summary>
        private static ClipBoardActivity ToClipBoardActivity(Activity activity)
        {
            ClipBoardActivity clipBoardActivity = new ClipBoardActivity();
            try
            {
                if (activity != null)
                {
                    clipBoardActivity.Command = activity.Command;
                    // A stored TOTP secret and an encrypted typed value go on the system-wide
                    // clipboard as they are stored, encrypted; PasteNode decrypts them.
                    clipBoardActivity.Target = activity.Target;
                    clipBoardActivity.TargetSelector = activity.TargetSelector;
                    clipBoardActivity.Value = activity.Value;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Convert to clipboardActivity error: " + ex.Message);
                Log.Debug(ex);
            }
            return clipBoardActivity;
        }

        /// <summary>
        /// The clipboard holds a TOTP secret as it is stored, encrypted; the tree builders take it
        /// as plain text and encrypt it again.
        /// </summary>
        private static string PlainTarget(ClipBoardActivity clipBoardActivity)
        {
            // Both sides are lowered before the comparison, so the command matches
            // Commands.StoreTotpMFAToken in any letter case. Only that command's target is
            // decrypted, and every other target passes through unchanged. A decrypt failure
            // surfaces in PasteNode's catch.
            return clipBoardActivity.Command.ToLower().Equals(Commands.StoreTotpMFAToken.ToLower()) ? Crypt.Decrypt(clipBoardActivity.Target) : clipBoardActivity.Target;
        }

        /// <summary>
        /// The same for the encrypted value of a TypeWithEncrypt step.
        /// </summary>
        private static string PlainValue(ClipBoardActivity clipBoardActivity)
        {
            // Uses the same case-insensitive match against Commands.TypeWithEncrypt. Only that
            // command's value is decrypted, and any other value is returned as stored.
            return clipBoardActivity.Command.ToLower().Equals(Commands.TypeWithEncrypt.ToLower()) ? Crypt.Decrypt(clipBoardActivity.Value) : clipBoardActivity.Value;
        }

    }
}
