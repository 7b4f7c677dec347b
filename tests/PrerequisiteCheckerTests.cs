extern alias Checker;
using System;
using System.IO;
using Xunit;
using Probe = Checker::PrerequisiteChecks.SystemProbe;

namespace Tests.PrerequisiteChecker
{
    /// <summary>015's newer checker (PrerequisiteChecker): its run, and the rules that differ from the older one.</summary>
    public class PrerequisiteCheckerTests
    {
        /// <summary>A hive whose registry check passes, with one .NET version and, if asked, a Chrome policy.</summary>
        static string Hive(string dotNetVersion, bool chromePolicy = false)
        {
            string hive = MonoProcess.Hive(@"SOFTWARE\Microsoft\Windows");
            Key(hive, @"microsoft\net framework setup\ndp\v4\full", "Version\" type=\"string\">" + dotNetVersion);
            if (chromePolicy)
                Key(hive, @"policies\google\chrome", "PasswordManagerEnabled\" type=\"int\">0");
            return hive;
        }

        static void Key(string hive, string path, string value)
        {
            string dir = Path.Combine(hive, "LocalMachine", "software", path.Replace('\\', '/'));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "values.xml"), "<values><value name=\"" + value + "</value></values>");
        }

        [Theory]
        [InlineData("4.8.04084", ".NET Framework: Installed", true)]
        [InlineData("4.0.30319", "Action: Please install .NET Framework 4.5 or above.", false)]
        public void RunsEveryCheckToTheSummaryAndNeedsDotNet45(string version, string dotNetLine, bool portalProbed)
        {
            string exe = MonoProcess.CopyToTemp(typeof(Probe).Assembly.Location);
            var run = MonoProcess.Run(exe, Hive(version), "-Model", "free", "-CompType", "Hrzn_Logon_Emulation", "-Verbose", "yes");
            Assert.Contains("Registry Access Permission for the Current User: Allowed", run.Output);
            Assert.Contains(dotNetLine, run.Output);
            Assert.Contains("Chrome Browser: ", run.Output);
            Assert.Equal(portalProbed, run.Output.Contains("communication with Contoso SaaS Portal: "));
            string summary = File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "PreCheckSummary.txt"));
            Assert.Equal(run.Output.Contains("STATUS: All the prerequisites are met.") ? "Success" : "Failure", summary);
        }

        [Fact]
        public void DeniedRegistryReplacesAnEarlierSummaryWithFailure()
        {
            string exe = MonoProcess.CopyToTemp(typeof(Probe).Assembly.Location);
            string summary = Path.Combine(Path.GetDirectoryName(exe), "PreCheckSummary.txt");
            File.WriteAllText(summary, "Success");
            var run = MonoProcess.Run(exe, MonoProcess.Hive(), "-Model", "free", "-CompType", "Hrzn_Logon_Emulation", "-Verbose", "yes");
            Assert.Contains("Registry Access Permission for the Current User: Denied", run.Output);
            Assert.Equal("Failure", File.ReadAllText(summary));
        }

        [Fact]
        public void GpoNoteFollowsTheChromePolicyKey()
        {
            Assert.True(GpoInHive(Hive("4.8", chromePolicy: true)));
            Assert.False(GpoInHive(Hive("4.8")));
        }

        /// <summary>Mono reads MONO_REGISTRY_PATH once per domain, so the probe runs in a fresh one.</summary>
        static bool GpoInHive(string hive)
        {
            string old = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", hive);
            var domain = AppDomain.CreateDomain("hive", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                domain.DoCallBack(ProbeGpo);
                return (bool)domain.GetData("gpo");
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", old);
                AppDomain.Unload(domain);
            }
        }

        static void ProbeGpo() => AppDomain.CurrentDomain.SetData("gpo", Probe.IsGPOOverridenForChrome());
    }
}
