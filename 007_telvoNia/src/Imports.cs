/*
 * Exposes the native monitor's exports to managed code as static extern methods with no managed
 * state, so each call goes straight to the native library with its arguments marshaled in
 * declaration order. Strings cross as UTF-16 pointers, and pointer-sized values cross as UIntPtr
 * or IntPtr, so the parameter order, count and width declared here fix the native stack layout.
 * Nothing in the class enforces an order of calls, so any sequencing rule lives in the callers or
 * on the native side.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable 0414

namespace telvoNia
{
    #region ECGCore Functions
    /// <summary>
    /// P/Invoke declarations into the native lorviNorCLRMonitor library; every entry uses Cdecl, so
    /// a signature change here must match the native export exactly or the stack is corrupted on
    /// return.
    /// </summary>
    [Serializable]
    public class Imports
    {
        /// <summary>
        /// Both arguments are UIntPtr, so each is 4 bytes in a 32-bit process and 8 in a 64-bit
        /// one, and the native parameters must be pointer-sized too. SuppressUnmanagedCodeSecurity,
        /// here and below, skips the runtime's unmanaged-code permission stack walk on each call.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void nef(
            UIntPtr functionID,
            UIntPtr fType);

        /// <summary>
        /// Takes one pointer-sized identifier, declared with the same UIntPtr type as the first
        /// argument of nef.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void neef(
            UIntPtr functionID);

        /// <summary>
        /// The leading IntPtr is pointer-sized, and the five strings after it are marshaled as
        /// null-terminated UTF-16 pointers; a null string reaches native code as a null pointer,
        /// not an empty string.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void lac(
            IntPtr flag,
            [MarshalAs(UnmanagedType.LPWStr)] string connectStr,
            [MarshalAs(UnmanagedType.LPWStr)] string commandStr,
            [MarshalAs(UnmanagedType.LPWStr)] string dbName,
            [MarshalAs(UnmanagedType.LPWStr)] string dbSource,
            [MarshalAs(UnmanagedType.LPWStr)] string siteName);


        /// <summary>
        /// Takes fifteen strings and then an int, all positional, so inserting or reordering a
        /// parameter shifts every argument after it on the native side. The IntPtr result comes
        /// back as a raw value that the marshaler neither interprets nor frees.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr Npr(
           [MarshalAs(UnmanagedType.LPWStr)] string moduleIDCur,
           [MarshalAs(UnmanagedType.LPWStr)] string mName,
           [MarshalAs(UnmanagedType.LPWStr)] string threadID,

           [MarshalAs(UnmanagedType.LPWStr)] string sessionID,
           [MarshalAs(UnmanagedType.LPWStr)] string reqID,
           [MarshalAs(UnmanagedType.LPWStr)] string siteID,

           [MarshalAs(UnmanagedType.LPWStr)] string siteName,
           [MarshalAs(UnmanagedType.LPWStr)] string nodeOrder,
           [MarshalAs(UnmanagedType.LPWStr)] string dateTime,

           [MarshalAs(UnmanagedType.LPWStr)] string utcdateTime,
           [MarshalAs(UnmanagedType.LPWStr)] string rType,
           [MarshalAs(UnmanagedType.LPWStr)] string rCode,
           [MarshalAs(UnmanagedType.LPWStr)] string headStr,
           [MarshalAs(UnmanagedType.LPWStr)] string cookStr,
           [MarshalAs(UnmanagedType.LPWStr)] string userAgent,
           int flag);

        /// <summary>
        /// Takes no arguments and returns nothing, so its only effect is on the native side.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void Mt();
            
        /// <summary>
        /// Its four strings match the first four of Ned, which adds a fifth string argument.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void DbNed([MarshalAs(UnmanagedType.LPWStr)] string errName,
            [MarshalAs(UnmanagedType.LPWStr)] string errorDesc,
            [MarshalAs(UnmanagedType.LPWStr)] string stackTrace,
            [MarshalAs(UnmanagedType.LPWStr)] string rID);

        /// <summary>
        /// The fifth argument is declared as a string, not a bool, so any flag value crosses the
        /// boundary as text.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void Ned([MarshalAs(UnmanagedType.LPWStr)] string errName,
            [MarshalAs(UnmanagedType.LPWStr)] string errorDesc,
            [MarshalAs(UnmanagedType.LPWStr)] string stackTrace,
            [MarshalAs(UnmanagedType.LPWStr)] string rID,
            [MarshalAs(UnmanagedType.LPWStr)] string islog4net);


        /// <summary>
        /// Port is marshaled as a string, not a number, so it reaches native code as UTF-16 text.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void Necd(
            [MarshalAs(UnmanagedType.LPWStr)] string Url,
            [MarshalAs(UnmanagedType.LPWStr)] string Port,
            [MarshalAs(UnmanagedType.LPWStr)] string nodeStr,
            [MarshalAs(UnmanagedType.LPWStr)] string TempWSNode);

        /// <summary>
        /// Pairs one string with an int, which is always 32 bits whatever the process bitness.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void MapQName([MarshalAs(UnmanagedType.LPWStr)] string QName, int Qid);

        /// <summary>
        /// With LPWStr, the marshaled string pointer is valid only for the duration of the call.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void mLServer([MarshalAs(UnmanagedType.LPWStr)] string lServer);

        /// <summary>
        /// StatusCode travels as a string here and in DcCalRec, not as an integer.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TagResHTExit([MarshalAs(UnmanagedType.LPWStr)] string StatusCode);

        /// <summary>
        /// Host and port are both strings, as in Necd.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void MDBCall([MarshalAs(UnmanagedType.LPWStr)] string dbName,
            [MarshalAs(UnmanagedType.LPWStr)] string host,
            [MarshalAs(UnmanagedType.LPWStr)] string port,
            [MarshalAs(UnmanagedType.LPWStr)] string cmd);

        /// <summary>
        /// Takes no arguments and returns a pointer-sized IntPtr that the caller must interpret
        /// itself.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr FinT();

        /// <summary>
        /// funcId is pointer-sized while fType is a fixed 32-bit int, unlike nef, where the second
        /// argument is also UIntPtr.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void DcCalRec(
            [MarshalAs(UnmanagedType.LPWStr)] string StatusCode,
            [MarshalAs(UnmanagedType.LPWStr)] string siteN,
            UIntPtr funcId,
            int fType);

        /// <summary>
        /// Sends the dcValue string together with a 32-bit int dcType.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void DCStat(
            [MarshalAs(UnmanagedType.LPWStr)] string dcValue,
            int dcType);

        /// <summary>
        /// taskno is a 32-bit int passed by value alongside the taskID string.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StoreTaskGUID(
            [MarshalAs(UnmanagedType.LPWStr)] string taskID,
            int taskno);

        /// <summary>
        /// Both date arguments are strings, not DateTime values, so any formatting is done by the
        /// caller.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ServeTaskGUID(
            [MarshalAs(UnmanagedType.LPWStr)] string taskID,
            [MarshalAs(UnmanagedType.LPWStr)] string dateStr,
            [MarshalAs(UnmanagedType.LPWStr)] string utcdateStr);

        /// <summary>
        /// Takes no arguments and returns no result.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void FinTaskExec();

        /// <summary>
        /// Unlike the other entries, this one names the library with a .dll extension; on Windows
        /// the loader resolves both spellings to the same file. The int flag sits third, between
        /// the two date strings and the remaining five strings.
        /// </summary>
        [DllImport("lorviNorCLRMonitor.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void Tpr([MarshalAs(UnmanagedType.LPWStr)] string dateStr,
            [MarshalAs(UnmanagedType.LPWStr)] string utcdateStr,
            int flag,
            [MarshalAs(UnmanagedType.LPWStr)] string rGUID,
            [MarshalAs(UnmanagedType.LPWStr)] string nodeStr,
            [MarshalAs(UnmanagedType.LPWStr)] string siteName,
            [MarshalAs(UnmanagedType.LPWStr)] string appName,
            [MarshalAs(UnmanagedType.LPWStr)] string rawURL);

        /// <summary>
        /// Takes the same last five strings as Tpr, in the same order, without the date arguments
        /// or the flag.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void NTagThread([MarshalAs(UnmanagedType.LPWStr)] string rGUID,
            [MarshalAs(UnmanagedType.LPWStr)] string nodeStr,
            [MarshalAs(UnmanagedType.LPWStr)] string siteName,
            [MarshalAs(UnmanagedType.LPWStr)] string appName,
            [MarshalAs(UnmanagedType.LPWStr)] string rawURL);

        /// <summary>
        /// The count arrives as a string, not an integer.
        /// </summary>
        [DllImport("lorviNorCLRMonitor", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TStart([MarshalAs(UnmanagedType.LPWStr)] string tCount);
    }
    #endregion

}
