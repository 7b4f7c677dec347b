extern alias PrerequisiteChecksExe;
using System.IO;
using System.Linq;
using System.Security;
using Xunit;

namespace Tests.PrerequisiteChecks
{
    /// <summary>013's PrerequisiteChecks, run as a process on a Mono hive that holds HKLM and (as HOME) HKCU.</summary>
    public class PrerequisiteChecksTests
    {
        const string Settings = @"HKCU\software\microsoft\windows\currentversion\internet settings\";
        static string Exe => typeof(PrerequisiteChecksExe::PrerequisiteChecks.PrerequisiteProbe).Assembly.Location;
        const string Ccm = @"HKLM\software\citrix\ica client\ccm";

        /// <summary>A hive where every check holds; a path given in skip is left out, an entry of put (path, then values) replaces its path.</summary>
        static string Hive(string[] skip, params object[][] put)
        {
            string hive = MonoProcess.Hive(@"SOFTWARE\Microsoft\Windows");
            var keys = new System.Collections.Generic.Dictionary<string, object[]>
            {
                [@"HKLM\software\microsoft\windows\currentversion\policies\system"] = new object[] { "EnableLUA", 0 },
                [@"HKLM\software\microsoft\internet explorer"] = new object[] { "Version", "9.11.19041.0", "svcVersion", "11.0.19041.0" },
                [@"HKLM\software\microsoft\windows\currentversion\uninstall\citrixonlinepluginpackweb"] = new object[] { "DisplayName", "Citrix Receiver 4.12", "DisplayVersion", "14.12.0.18020" },
                [Ccm] = new object[] { "AllowLiveMonitoring", 1, "AllowSimulationAPI", 1 },
                [Settings + @"zonemap\ranges\range1"] = new object[] { ":Range", "127.0.0.1", "http", 2 },
                [Settings + @"zones\2"] = new object[] { "1200", 0, "1400", 0, "1405", 0 },
                [@"HKCU\software\microsoft\internet explorer\main"] = new object[] { "Use FormSuggest", "no", "FormSuggest Passwords", "no" },
            };
            foreach (var key in skip)
                keys.Remove(key);
            foreach (var key in put)
                keys[(string)key[0]] = key.Skip(1).ToArray();
            foreach (var key in keys)
            {
                string dir = Path.Combine(hive, key.Key.StartsWith("HKCU") ? ".mono/registry/CurrentUser" : "LocalMachine", key.Key.Substring(5).Replace('\\', '/'));
                Directory.CreateDirectory(dir);
                string values = "";
                for (int i = 0; i < key.Value.Length; i += 2)
                    values += $"<value name=\"{SecurityElement.Escape((string)key.Value[i])}\" type=\"{(key.Value[i + 1] is int ? "int" : "string")}\">{key.Value[i + 1]}</value>";
                File.WriteAllText(Path.Combine(dir, "values.xml"), "<values>" + values + "</values>");
            }
            return hive;
        }

        static string Run(string hive, string site = "http://127.0.0.1/") =>
            MonoProcess.Run(Exe, hive, "-SiteURL", site, "-Verbose", "yes").Output;

        [Fact]
        public void EveryCheckPassesOnASeededHiveAndOneArgumentShowsUsage()
        {
            string output = Run(Hive(new string[0]));
            Assert.Contains("Trusted Sites Zone: Added", output);
            Assert.DoesNotContain("Action: Please", output);
            Assert.EndsWith("STATUS: All the prerequisites are met.\n", output);

            Assert.StartsWith("Usage: ", MonoProcess.Run(Exe, null, "-SiteURL").Output);
        }

        [Fact]
        public void MissingOrWrongKeysPrintTheirActionsAndAnEmptyHiveStopsAtRegistryAccess()
        {
            string output = Run(Hive(new[] { @"HKLM\software\microsoft\internet explorer" }, new object[] { Ccm, "AllowLiveMonitoring", 0 }));
            Assert.Contains("Internet Explorer: Not Installed\nAction: Please install the latest Internet Explorer.", output);
            Assert.Contains(@"Please change the value to 1 for the key AllowLiveMonitoring at the registry key HKEY_LOCAL_MACHINE\Software\Citrix\ICA Client\CCM", output);
            Assert.EndsWith("ACTION: Please ensure that all the prerequisites are met.\n", output);

            output = Run(MonoProcess.Hive());
            Assert.EndsWith(@"Please check the registry key HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows in the registry." + "\n\n", output);
        }

        /// <summary>UAC on, an old IE, only the Online Plugin, auto complete, a scripting action and the CCM key and values.</summary>
        [Fact]
        public void EachProbeReportsItsRule()
        {
            string output = Run(Hive(new[] { @"HKLM\software\microsoft\windows\currentversion\uninstall\citrixonlinepluginpackweb" },
                new object[] { @"HKLM\software\microsoft\windows\currentversion\policies\system", "EnableLUA", 1 },
                new object[] { @"HKLM\software\microsoft\internet explorer", "Version", "9.0.8112.16421" },
                new object[] { @"HKLM\software\microsoft\windows\currentversion\uninstall\online", "DisplayName", "Citrix online plug-in", "DisplayVersion", "12.3.0.8" },
                new object[] { @"HKCU\software\microsoft\internet explorer\main", "Use FormSuggest", "yes", "FormSuggest Passwords", "no" },
                new object[] { Settings + @"zones\2", "1200", 0, "1400", 3 },
                new object[] { Ccm, "AllowLiveMonitoring", 1 }));
            Assert.Contains(@"UAC): Enabled" + "\n" + @"Action: Please disable UAC. Change the value to 0 for the key EnableLUA at the registry key HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Policies\System and", output);
            Assert.Contains("upgrade the Internet Explorer", output);
            Assert.Contains("Citrix Receiver: Installed - Citrix Online Plugin Found", output);
            Assert.Contains(@"change the value to no for the key Use FormSuggest at the registry key HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main" + "\n", output);
            Assert.Contains(@"change the value to 0 for the key 1400, 1405 at", output);
            Assert.Contains(@"add the key AllowSimulationAPI with REG_DWORD (1) at the registry key HKEY_LOCAL_MACHINE\Software\Citrix\ICA Client\CCM", output);

            output = Run(Hive(new[] { Ccm }));
            Assert.Contains(@"add the subkey CCM at the registry key HKEY_LOCAL_MACHINE\Software\Citrix\ICA Client\" + "\n", output);
        }

        [Theory]
        [InlineData("https://storefront.example.com/Citrix/", @"domains\example.com\storefront", "https", true)]
        [InlineData("https://www.example.com/", @"domains\example.com\*", "*", true)]
        [InlineData("http://storefront.example.com/", @"domains\example.com\storefront", "https", false)]
        [InlineData("http://127.0.0.2/", @"domains\127.0.0.2", "*", false)]
        public void TrustedSiteFollowsTheZoneMap(string site, string zoneMapKey, string scheme, bool added)
        {
            string output = Run(Hive(new string[0], new object[] { Settings + @"zonemap\" + zoneMapKey, scheme, 2 }), site);
            Assert.Contains("Trusted Sites Zone: " + (added ? "Added" : "Not Added\nAction: Please add the site "), output);
        }
    }
}
