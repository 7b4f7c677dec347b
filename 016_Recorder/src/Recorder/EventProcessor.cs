/*
 * Runs one background worker that turns recorded events from EventQueue into nodes of the main
 * form's transaction tree. StartEventProcessor first restores the current transaction, last
 * activity and open frame from any tree already shown, then starts ProcessEvents. ProcessEvents
 * drains the queue in batches and asks TransactionTreeBuilder to add transaction, frame and
 * activity nodes. All state is static and shared between the starter and the worker: the nodes,
 * the current transaction and frame names, and the isRunning flag that StopEventProcessor clears
 * before interrupting the worker. WindowName and PageTitle are read only when the first event
 * meets an empty tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using zenroTia.Data.Interface;
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;

namespace Recorder
{
    /// <summary>
    /// The thread that processes the events from EventQueue.
    /// </summary>
    static class EventProcessor
    {
        #region "Variables"

        /// <summary>
        /// Window name given to the open-window activity of the first transaction; set through
        /// WindowName.
        /// </summary>
        static string windowName = string.Empty;
        /// <summary>
        /// Page title used as the first transaction's name when its first event carries none.
        /// </summary>
        static string pageTitle = string.Empty;
        /// <summary>
        /// Minimum milliseconds between two drains of the queue, so events are added to the tree in
        /// batches.
        /// </summary>
        static int updateInterval = 500;
        static Thread processorThread = null;
        /// <summary>
        /// Loop flag for ProcessEvents; StopEventProcessor clears it and StartEventProcessor sets
        /// it again before a new worker starts.
        /// </summary>
        static bool isRunning = true;
        /// <summary>
        /// Tree position the worker appends to: the root, the current transaction under it and its
        /// newest activity. InitializeNodes resets them and may point them at nodes already in the
        /// tree.
        /// </summary>
        static TreeNode rootNode = new TreeNode();
        static TreeNode transactionNode = new TreeNode();
        static TreeNode activityNode = new TreeNode();
        /// <summary>
        /// Names of the open transaction and frame; an empty string means none, and a change in
        /// either makes the worker add new nodes.
        /// </summary>
        static string currentTransactionName = string.Empty;
        static string currentFrameName = string.Empty;

        #endregion "Variables"

        #region "Properties"

        /// <summary>
        /// Write-only; the worker reads the value only when it starts a tree from empty.
        /// </summary>
        internal static string WindowName
        {
            set
            {
                windowName = value;
            }
        }

        /// <summary>
        /// Write-only; used only as a fallback name for the first transaction of an empty tree.
        /// </summary>
        internal static string PageTitle
        {
            set
            {
                pageTitle = value;
            }
        }

        #endregion "Properties"

        #region "Public Methods"

        /// <summary>
        /// Starts the worker once. Returns true if a running worker is alive, or once the new one
        /// is running. A worker that StopEventProcessor has stopped is waited for first, and a new
        /// one started. Returns false if it has already ended or startup throws.
        /// </summary>
        internal static bool StartEventProcessor()
        {
            try
            {
                if (processorThread != null)
                {
                    if (processorThread.IsAlive)
                    {
                        if (isRunning)
                            return true;
                        processorThread.Join();
                    }
                }

                // Restores state from the tree before the thread starts, because the worker reads
                // those shared fields from its first event on.
                InitializeNodes();

                isRunning = true;
                processorThread = new Thread(ProcessEvents);
                processorThread.Start();

                // A worker that has already finished by this check makes the call return false
                // even though it ran.
                if (processorThread != null)
                {
                    if (processorThread.IsAlive)
                    {
                        Log.Info("Event Processor Started.");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("StartEventProcessor Error: " + ex.Message);
                Log.Debug(ex);
            }

            return false;
        }

        /// <summary>
        /// Asks the worker to stop and returns without waiting for it. Returns true whether or not
        /// a worker was running, and false only if stopping throws.
        /// </summary>
        internal static bool StopEventProcessor()
        {
            try
            {
                if (processorThread != null)
                {
                    if (processorThread.IsAlive)
                    {
                        // Cleared before the interrupt so a worker that is busy rather than asleep
                        // still leaves the loop at its next check.
                        isRunning = false;

                        // Wakes a worker sleeping in ProcessEvents; the ThreadInterruptedException
                        // it gets there ends the loop.
                        processorThread.Interrupt();

                        Log.Info("Event Processor Stopped.");
                        return true;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("StopEventProcessor Error: " + ex.Message);
                Log.Debug(ex);
            }

            return false;
        }

        /// <summary>
        /// Reads the tree from MainForm.Instance on each access instead of keeping a reference.
        /// </summary>
        static System.Windows.Forms.TreeView transactionTree
        {
            get
            {
                return MainForm.Instance.transactionTree;
            }
        }
        #endregion "Public Methods"

        #region "Private Methods"

        /// <summary>
        /// At most once per updateInterval it drains every pending event, and for each one adds, in
        /// this order, a transaction node if the transaction changed, frame exit and select nodes
        /// if the target frame changed, then the event's activity. An exception is logged and the
        /// loop goes on, leaving any unhandled events in the queue for the next pass.
        /// </summary>
        static void ProcessEvents()
        {
            DateTime lastUpdated = DateTime.UtcNow;
            // True until the first event of this worker run is fully handled; only during that
            // time can an empty tree be given its root and first transaction.
            bool resetView = true;

            while (isRunning)
            {
                try
                {
                    if (DateTime.UtcNow.Subtract(lastUpdated).TotalMilliseconds >= updateInterval)
                    {
                        Queue queue = EventQueue.PendingEvents;
                        // Drains the whole queue in one pass, including events added while it
                        // runs.
                        while (queue != null && queue.Count > 0)
                        {
                            EventData eventData;
                            // Dequeues under the queue's SyncRoot, the same lock AddEventData
                            // takes when enqueueing.
                            lock (queue.SyncRoot)
                            {
                                eventData = (EventData)queue.Dequeue();
                            }
                            string transactionName = eventData.TransactionName;
                            string targetFrame = eventData.Context.Target;
                            string command = eventData.Command;
                            EventContext context = eventData.Context;
                            string value = eventData.Value;
                            bool isEncrypted = eventData.IsEncrypted;

                            if (resetView)
                            {
                                TreeNodeCollection treeNodes = transactionTree.Nodes;
                                // The tree is seeded only when it has no nodes; a tree kept from
                                // an earlier run is continued from the state InitializeNodes
                                // restored.
                                if (treeNodes == null || treeNodes.Count <= 0)
                                {
                                    // An event without a transaction name falls back to the
                                    // starting page's title for the first transaction.
                                    if (string.IsNullOrEmpty(transactionName))
                                    {
                                        transactionName = pageTitle;
                                    }

                                    // Seeds the tree with a root, the first transaction, an
                                    // open-window activity for windowName and an assert-title
                                    // activity for the transaction name.
                                    rootNode = TransactionTreeBuilder.CreateRootNode();
                                    transactionNode = TransactionTreeBuilder.AddTransactionNode(rootNode, transactionName, true);
                                    currentTransactionName = transactionName;
                                    activityNode = TransactionTreeBuilder.AddOpenActivityNode(rootNode, transactionNode, windowName);
                                    activityNode = TransactionTreeBuilder.AddAssertTitleActivityNode(rootNode, transactionNode, transactionName);
                                }
                            }

                            // A new transaction starts only when the name is set, differs from the
                            // current one and the command is present and is neither SelectWindow
                            // nor CloseWindow, compared case-insensitively. Example: with current
                            // Login, an event for Home with a click opens transaction Home with an
                            // assert-title activity and puts the click under it; the same event
                            // with SelectWindow stays under Login, and the next other command for
                            // Home opens it.
                            if (!string.IsNullOrEmpty(transactionName))
                            {
                                if (!currentTransactionName.Equals(transactionName))
                                {
                                    if (!string.IsNullOrEmpty(command))
                                    {
                                        if (!command.ToLower().Equals(Commands.SelectWindow.ToLower()))
                                        {
                                            if (!command.ToLower().Equals(Commands.CloseWindow.ToLower()))
                                            {
                                                transactionNode = TransactionTreeBuilder.AddTransactionNode(rootNode, transactionName, true);
                                                currentTransactionName = transactionName;
                                                activityNode = TransactionTreeBuilder.AddAssertTitleActivityNode(rootNode, transactionNode, transactionName);
                                            }
                                        }
                                    }
                                }
                            }
                            // Frame changes become activities before the event's own: moving from
                            // frame a to frame b adds ExitFrame then SelectFrame b, while entering
                            // a frame from none adds only SelectFrame.
                            if (!string.IsNullOrEmpty(targetFrame))
                            {
                                if (!currentFrameName.Equals(targetFrame))
                                {
                                    if (!string.IsNullOrEmpty(currentFrameName))
                                    {
                                        activityNode = TransactionTreeBuilder.AddExitFrameActivityNode(rootNode, transactionNode);
                                        currentFrameName = string.Empty;
                                    }

                                    activityNode = TransactionTreeBuilder.AddSelectFrameActivityNode(rootNode, transactionNode, targetFrame);
                                    currentFrameName = targetFrame;
                                }
                            }
                            else if (!string.IsNullOrEmpty(currentFrameName))
                            {
                                // An event with no target frame closes the frame left open by
                                // earlier events.
                                activityNode = TransactionTreeBuilder.AddExitFrameActivityNode(rootNode, transactionNode);
                                currentFrameName = string.Empty;
                            }

                            // Typing an encrypted value gets its own activity kind; every other
                            // event, encrypted or not, goes through AddActivityNode.
                            if (isEncrypted && command.ToLower().Equals(Commands.Type.ToLower()))
                            {
                                activityNode = TransactionTreeBuilder.AddEncryptedTypeActivityNode(rootNode, transactionNode, context, value, true);
                            }
                            else
                            {
                                activityNode = TransactionTreeBuilder.AddActivityNode(rootNode, transactionNode, command, context, value, true);
                            }

                            // Cleared only after an event is fully handled, so if the first event
                            // fails the next one can still seed the tree.
                            if (resetView)
                            {
                                resetView = false;
                            }
                        }

                        // Set only after a full drain, so the next drain comes at least
                        // updateInterval later.
                        lastUpdated = DateTime.UtcNow;
                    }

                    // Idle while no events are pending
                    if (EventQueue.PendingCount <= 0)
                    {
                        // This 500 ms sleep is where StopEventProcessor's interrupt normally
                        // arrives.
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
                catch (ThreadInterruptedException)
                {
                    // An interrupt ends the worker at once; events still queued stay there for a
                    // later worker.
                    break;
                }
                catch (Exception ex)
                {
                    Log.Error("EventProcess Error: " + ex.Message);
                    Log.Debug(ex);
                }
            }//loop
        }

        /// <summary>
        /// Runs on the tree's UI thread through Invoke and blocks the caller until done. It clears
        /// the shared state, then, if the tree already has a root with transactions, points at the
        /// last transaction and its last activity and takes that transaction's name as current.
        /// </summary>
        static void InitializeNodes()
        {
            transactionTree.Invoke(  (MethodInvoker)(() =>
            {
                try
                {
                    rootNode = new TreeNode();
                    transactionNode = new TreeNode();
                    activityNode = new TreeNode();
                    currentTransactionName = string.Empty;
                    currentFrameName = string.Empty;


                    TreeNodeCollection nodes = transactionTree.Nodes;
                    if (nodes != null)
                    {
                        if (nodes.Count > 0)
                        {
                            rootNode = nodes[0];
                            if (rootNode != null)
                            {
                                if (rootNode.Nodes.Count > 0)
                                {
                                    transactionNode = rootNode.LastNode;
                                    currentTransactionName = ((Transaction)(transactionNode.Tag)).Name;
                                    
                                    if (transactionNode != null)
                                    {
                                        if (transactionNode.Nodes.Count > 0)
                                        {
                                            activityNode = transactionNode.LastNode;
                                        }
                                    }

                                    // Scans the last transaction's activities to find whether a
                                    // frame is still open, which is the case when the last
                                    // SelectFrame comes after the last ExitFrame. Example:
                                    // SelectFrame at 2 and ExitFrame at 1 restore that frame's
                                    // target; SelectFrame at 2 and ExitFrame at 4 leave none.
                                    int lastSelectFrameNodeIndex = 0;
                                    string frameName = string.Empty;
                                    int lastExitFrameNodeIndex = 0;

                                    TreeNodeCollection nodeCollection = rootNode.LastNode.Nodes;
                                    foreach (TreeNode node in nodeCollection)
                                    {
                                        Activity activity = (Activity)(node.Tag);

                                        if (activity.Command.ToLower().Equals(Commands.SelectFrame.ToLower()))
                                        {
                                            lastSelectFrameNodeIndex = nodeCollection.IndexOf(node);
                                            frameName = activity.Target;
                                        }
                                        if (activity.Command.ToLower().Equals(Commands.ExitFrame.ToLower()))
                                        {
                                            lastExitFrameNodeIndex = nodeCollection.IndexOf(node);
                                        }
                                    }
                                    
                                    if (lastSelectFrameNodeIndex != 0 && lastExitFrameNodeIndex < lastSelectFrameNodeIndex)
                                    {
                                        currentFrameName = frameName;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged, leaving whatever state was set before the error.
                    Log.Error("Event process initialize nodes Exception: " + ex.Message);
                    Log.Debug(ex);
                }
            }));
         }
        #endregion "Private Methods"
    }

}
