using System;
using System.Collections.Generic;

namespace zenroTia.Recorder.Event
{
    /// <summary>
    /// A transaction with its activities, carried on the clipboard in a custom format between cut
    /// or copy and paste.
    /// </summary>
    [Serializable]
    class ClipBoardTransaction
    {
        internal string Name { get; set; } = string.Empty;
        internal List<ClipBoardActivity> Activities { get; set; } = new List<ClipBoardActivity>();
    }
}
