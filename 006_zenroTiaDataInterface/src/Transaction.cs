using System.Collections.Generic;

namespace zenroTia.Data.Interface
{
    /// <summary>
    /// A named group of activities in a script.
    /// </summary>
    public class Transaction
    {
        public string Name { get; set; }
        public bool IsEnabled { get; set; } = true;
        public List<Activity> Activities { get; } = new List<Activity>();
    }
}
