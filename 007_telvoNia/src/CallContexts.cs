using System;
using System.Runtime.Remoting.Messaging;

namespace telvoNia
{
    /// <summary>
    /// Named slots of the call context. Logical data flows with the execution context to threads
    /// and async work started after it was set; SetData with null empties the slot in both the
    /// thread and the logical context.
    /// </summary>
    internal static class CallContexts
    {
        internal static object LogicalGetData(string name)
        {
            return CallContext.LogicalGetData(name);
        }

        internal static void LogicalSetData(string name, object data)
        {
            CallContext.LogicalSetData(name, data);
        }

        internal static void SetData(string name, object data)
        {
            if (data == null)
                CallContext.FreeNamedDataSlot(name);
            else
                CallContext.SetData(name, data);
        }
    }
}
