/*
 * Holds recorded events in one static first-in, first-out queue shared by the code that records
 * them and the EventProcessor worker that drains them. Adding and counting lock on the queue's
 * SyncRoot, which the worker also locks when dequeuing.
 */
using System;
using System.Collections;

namespace Recorder
{
    #region External Event Queue

    class EventQueue
    {
        private static Queue pendingEvents = new Queue();
        private static readonly object syncLock = new object();

        internal static void AddEventData(EventData eventData)
        {
            try
            {
                lock (pendingEvents.SyncRoot)
                {
                    pendingEvents.Enqueue(eventData);
                }
            }
            catch (Exception ex)
            {
                // An enqueue failure is logged and the event is dropped, with no error passed to
                // the caller.
                zenroTia.Common.Utilities.Log.Error("AddEventDataQueue Exception: " + ex.Message);
                zenroTia.Common.Utilities.Log.Debug(ex);
            }
        }

        #region "Properties"

        internal static Queue PendingEvents
        {
            get { return pendingEvents; }
        }

        internal static int PendingCount
        {
            get
            {
                lock (pendingEvents.SyncRoot)
                {
                    return pendingEvents.Count;
                }
            }
        }

        #endregion "Properties"
    }

    #endregion "External Event Queue"
}
