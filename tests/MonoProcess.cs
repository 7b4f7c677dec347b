using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Runs a program of the build under Mono as its user runs it; an optional registry hive (HKLM and HKCU).</summary>
    static class MonoProcess
    {
        public static (int ExitCode, string Output) Run(string exe, string registryPath, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (registryPath != null) // HKLM; Mono keeps HKCU under $HOME/.mono/registry
                info.EnvironmentVariables["MONO_REGISTRY_PATH"] = info.EnvironmentVariables["HOME"] = registryPath;
            using (var p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output + error.Result);
            }
        }

        /// <summary>A fresh folder holding a copy of the program, so that what it writes beside itself stays there.</summary>
        public static string CopyToTemp(string exe)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(exe), Path.GetFileNameWithoutExtension(exe) + ".*"))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return Path.Combine(dir, Path.GetFileName(exe));
        }

        /// <summary>An empty Mono registry hive, seeded with the given HKLM key paths.</summary>
        public static string Hive(params string[] localMachineKeys)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (var key in localMachineKeys)
                Directory.CreateDirectory(Path.Combine(dir, "LocalMachine", key.Replace('\\', '/').ToLowerInvariant()));
            return dir;
        }
    }
}
