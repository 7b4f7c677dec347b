using System;

namespace Recorder
{
    /// <summary>
    /// One step the user made in the browser, as the extension reports it to ListenerProbe.
    /// </summary>
    class EventData
    {
        string transactionName = string.Empty;
        string command = string.Empty;
        EventContext context = new EventContext();
        string value = string.Empty;
        bool isEncrypted = false;

        /// <summary>
        /// The page title: it names the transaction and is the AssertTitle target.
        /// </summary>
        internal string TransactionName { get { return transactionName; } set { transactionName = value; } }
        internal string Command { get { return command; } set { command = value; } }
        /// <summary>
        /// Name: the element's locator; Target: the frame; Parameter: the window; Data: the scroll
        /// position "x,y".
        /// </summary>
        internal EventContext Context { get { return context; } set { context = value; } }
        internal string Value { get { return value; } set { this.value = value; } }
        /// <summary>
        /// Set for a password field: Value then holds the text in Crypt's Old form.
        /// </summary>
        internal bool IsEncrypted { get { return isEncrypted; } set { isEncrypted = value; } }
    }
}
