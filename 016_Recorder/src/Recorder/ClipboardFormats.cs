/*
 * Names the four clipboard formats for cut and copied transactions and activities. TreeClipboard
 * writes under one of them, and PasteNode checks each one to tell a cut from a copy.
 */
namespace Recorder
{
    class ClipboardFormats
    {
        private static string cutTransaction = "cutTransaction";
        private static string copyTransaction = "copyTransaction";
        private static string cutActivity = "cutActivity";
        private static string copyActivity = "copyActivity";

        internal static string CutTransactionFormat { get => cutTransaction; }
        internal static string CopyTransactionFormat { get => copyTransaction; }
        internal static string CutActivityFormat { get => cutActivity; }
        internal static string CopyActivityFormat { get => copyActivity; }
    }
}
