/*
 * Carries one activity's command, target, selector and value across the clipboard. [Serializable]
 * lets the clipboard's DataObject store and return it, and every field starts as an empty string,
 * so a conversion from a null activity yields no nulls.
 */
using System;

namespace zenroTia.Recorder.Event
{
    [Serializable]
    class ClipBoardActivity
    {
        #region Private
        private string command = string.Empty;
        private string target = string.Empty;
        private string targetSelector = string.Empty;
        private string targetValue = string.Empty;
        #endregion

        internal string Command { get => command; set => command = value; }
        internal string Target { get => target; set => target = value; }
        internal string TargetSelector { get => targetSelector; set => targetSelector = value; }
        internal string Value { get => targetValue; set => targetValue = value; }
    }
}
