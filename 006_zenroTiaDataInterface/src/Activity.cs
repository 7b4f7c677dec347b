namespace zenroTia.Data.Interface
{
    /// <summary>
    /// One script step: a command, the element or text it acts on (Target, located by
    /// TargetSelector such as "xpath"), and its Value.
    /// </summary>
    public class Activity
    {
        public string Command { get; set; } = string.Empty;
        public string Target { get; set; }
        public string TargetSelector { get; set; } = string.Empty;
        public string Value { get; set; }
        public bool IsEnabled { get; set; } = true;
        /// <summary>Playback pauses before this step; not kept in the script file.</summary>
        public bool IsBrkpointEnabled { get; set; }
    }
}
