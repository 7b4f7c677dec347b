using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.ConsolePrograms
{
    /// <summary>LogonSimulatorChecks (015) and AppWindowWatch (014), run as processes.</summary>
    public class ConsoleProgramTests
    {
        static string ChecksExe => MonoProcess.CopyToTemp(typeof(LogonSimulator.Checks.ChecksHelper).Assembly.Location);
        static string WatchExe => typeof(App.WindowWatch.ProcessWindowWaiter).Assembly.Location;

        [Fact]
        public void ChecksRunToTheSummaryWithASeededHive()
        {
            string exe = ChecksExe;
            var run = MonoProcess.Run(exe, MonoProcess.Hive(@"SOFTWARE\Microsoft\Windows"),
                "-Model", "free", "-CompType", "Citrix_Receiver_Logon_Emulation", "-Verbose", "yes", "-ProxyEnabled", "yes");
            Assert.Contains("Registry Access Permission for the Current User: Allowed", run.Output);
            Assert.Contains("Chrome Browser: ", run.Output);
            string summary = File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "PreCheckSummary.txt"));
            Assert.Equal(run.Output.Contains("STATUS: All the prerequisites are met.") ? "Success" : "Failure", summary);
        }

        [Fact]
        public void ChecksStopAfterTheRegistryLineWithAnEmptyHiveAndPrintUsageForOneArgument()
        {
            string exe = ChecksExe;
            var run = MonoProcess.Run(exe, MonoProcess.Hive(), "-Model", "free", "-Verbose", "yes");
            Assert.Contains("Please check the registry key HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows", run.Output);
            Assert.DoesNotContain("Operating System Language", run.Output);
            Assert.Equal("Failure", File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "PreCheckSummary.txt")));

            Assert.StartsWith("Usage: LogonSimulatorChecks", MonoProcess.Run(exe, null, "-Model").Output.Trim());
        }

        [Fact]
        public void WindowWatchHandlesItsArguments()
        {
            Assert.DoesNotContain("EG_DONE", MonoProcess.Run(WatchExe, null).Output);
            Assert.DoesNotContain("EG_DONE", MonoProcess.Run(WatchExe, null, "abc", "1", "2").Output);
            long startMs = DateTime.UtcNow.Ticks / 10000;
            var run = MonoProcess.Run(WatchExe, null, Process.GetCurrentProcess().Id.ToString(), "100", startMs.ToString());
            Assert.Equal(0, run.ExitCode);
            Assert.Equal("EG_DONE", run.Output.Trim('\uFEFF', '\r', '\n', ' '));
        }
    }
}
