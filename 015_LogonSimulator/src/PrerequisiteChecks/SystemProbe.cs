using Microsoft.Win32;

namespace PrerequisiteChecks
{
    /// <summary>
    /// The one probe of the newer checker that LogonSimulator.Checks.ChecksHelper does not hold;
    /// the checker's other probes are ChecksHelper's. Like those, it swallows its own exceptions.
    /// </summary>
    class SystemProbe
    {
        /// <summary>
        /// True when group policy sets any Chrome setting: a value or subkey under the Chrome
        /// policy key of the machine or of the current user.
        /// </summary>
        public static bool IsGPOOverridenForChrome()
        {
            foreach (RegistryKey hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                try
                {
                    using (RegistryKey key = hive.OpenSubKey(@"SOFTWARE\Policies\Google\Chrome"))
                    {
                        if (key != null && (key.ValueCount > 0 || key.SubKeyCount > 0))
                            return true;
                    }
                }
                catch { }
            }
            return false;
        }
    }
}
