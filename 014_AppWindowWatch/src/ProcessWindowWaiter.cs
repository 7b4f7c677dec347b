/*
 * Given a process id, waits until that process shows a window and prints one line giving how long
 * it took since a start time passed in by the caller, followed by the terminator EG_DONE. Main
 * parses three arguments and hands them to WaitForProcessWindow. That method first polls the
 * process's GDI object count, then waits for input idle and for a main window handle, or for at
 * least two top-level windows when the executable lives under a WindowsApps folder. Every helper
 * swallows its own exceptions and returns a neutral value, so the main path keeps going. Once the
 * arguments parse, each path prints EG_DONE, including failures and unhandled exceptions.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace App.WindowWatch
{
    /// <summary>
    /// Console entry point, together with the Win32 imports and helpers it uses.
    /// </summary>
    internal class ProcessWindowWaiter
    {
        [DllImport("user32.dll", EntryPoint = "FindWindowEx", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern void GetWindowThreadProcessId(IntPtr windowHandle, out int processId);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Unicode)]
        protected static extern int GetWindowText(IntPtr windowHandle, StringBuilder text, int maxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength", CharSet = CharSet.Unicode)]
        protected static extern int GetWindowTextLength(IntPtr windowHandle);

        [DllImport("user32.dll", EntryPoint = "IsWindowVisible", CharSet = CharSet.Unicode)]
        protected static extern bool IsWindowVisible(IntPtr windowHandle);

        [DllImport("user32.dll", EntryPoint = "GetGuiResources", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetGuiResources(IntPtr processHandle, uint flags);

        [DllImport("kernel32.dll", EntryPoint = "GetLastError", CharSet = CharSet.Unicode)]
        private static extern uint GetLastError();

        [DllImport("user32.dll", EntryPoint = "GetParent", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetParent(IntPtr windowHandle);

        /// <summary>
        /// Expects args[0] as the process id, args[1] as the input-idle timeout in milliseconds and
        /// args[2] as the start time in milliseconds on the DateTime.UtcNow.Ticks scale; fewer than
        /// three arguments, or any one that fails to parse, ends the program with no output at all.
        /// </summary>
        private static void Main(string[] args)
        {
            // Registered first so that a crash anywhere still writes EG_DONE for whoever reads
            // standard output.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            // Window titles and process names are written as UTF-8.
            Console.OutputEncoding = Encoding.UTF8;

            if (args == null || args.Length < 3)
            {
                return;
            }

            int processId = 0;
            if (!Int32.TryParse(args[0], out processId))
            {
                return;
            }

            int inputIdleTimeout = 0;
            if (!Int32.TryParse(args[1], out inputIdleTimeout))
            {
                return;
            }

            long startTimeMs = 0;
            if (!Int64.TryParse(args[2], out startTimeMs))
            {
                return;
            }

            WaitForProcessWindow(processId, inputIdleTimeout, startTimeMs);
        }

        /// <summary>
        /// The result line is printed only when a window is found and the computed elapsed time is
        /// positive; otherwise only EG_DONE appears.
        /// </summary>
        private static void WaitForProcessWindow(int targetProcessId, int inputIdleTimeout, long startTimeMs)
        {
            try 
            {
                int processId = 0;
                int sessionId = 0;
                string processName = string.Empty;
                double elapsed = 0;
                int timeoutSeconds = 5;

                Process process = GetProcess(targetProcessId);
                if (process != null) 
                {
                    DateTime now = DateTime.Now;
                    uint guiResources = 0;
                    // Polls once a second for about five seconds until the process has not exited
                    // and owns at least one GDI object; GetGuiResources with flag 0 returns the
                    // GDI object count, and it also returns 0 on failure.
                    while (DateTime.Now.Subtract(now).TotalSeconds <= timeoutSeconds)
                    {
                        guiResources = GetGuiResources(process.Handle, 0);
                        if (HasExited(process) || guiResources <= 0)
                        {
                            Thread.Sleep(new TimeSpan(0, 0, 1));
                            continue;
                        }
                        break;
                    }
                    // A process that never showed GDI objects within that time gets EG_DONE and an
                    // early return, with no result line.
                    if (guiResources <= 0)
                    {
                        Console.WriteLine("EG_DONE");
                        return;
                    }

                    sessionId = process.SessionId;
                    processId = process.Id;
                    processName = process.ProcessName;
                    bool isPackaged = IsPackagedApp(process);

                    WaitForInputIdle(process, inputIdleTimeout);
                    // Fast path: the window is already present after input idle, or a packaged app
                    // already owns two or more top-level windows.
                    if (GetMainWindowHandle(process) > 0 || (isPackaged && CountProcessWindows(processId) >= 2))
                    {
                        // Milliseconds since 0001-01-01 UTC, the same scale startTimeMs must use;
                        // for example, a start 2500 ms earlier gives elapsed 2500, printed as 2.5
                        // seconds.
                        long nowMs = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                        if (startTimeMs < nowMs)
                        {
                            elapsed = nowMs - startTimeMs;
                            if (elapsed > 0)
                            {
                                elapsed = elapsed / 1000;
                                Console.WriteLine(FormatResult(sessionId, processId, processName, 
                                    GetWindowTitle(process), elapsed, GetMainWindowHandle(process), isPackaged));
                            }
                        }
                    }
                    else
                    {
                        // Slow path that polls every two seconds; the attempts check runs after
                        // each sleep, so attempts 0 through 10 give at most 11 sleeps, about 22
                        // seconds, before giving up.
                        int attempts = 0;
                        int intervalSeconds = 2;
                        int waitedSeconds = 0;
                        bool waited = false;
                        while (GetMainWindowHandle(process) <= 0)
                        {
                            waited = true;
                            Thread.Sleep(new TimeSpan(0, 0, intervalSeconds));
                            waitedSeconds += intervalSeconds;
                            // The loop also stops early once the process exits or a packaged app
                            // shows two top-level windows.
                            if (HasExited(process) || attempts >= 10 || (isPackaged && CountProcessWindows(processId) >= 2))
                            {
                                break;
                            }
                            attempts++;
                        }
                        if (GetMainWindowHandle(process) > 0 || (isPackaged && CountProcessWindows(processId) >= 2))
                        {
                            long nowMs = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                            if (startTimeMs < nowMs)
                            {
                                elapsed = nowMs - startTimeMs;
                                // Time spent sleeping in the loop is taken off the total; for
                                // example, a 7500 ms gap after two sleeps (4 s waited) leaves 3500
                                // ms, reported as 3.5 seconds, and a result at or below zero is
                                // not printed.
                                if (waited)
                                {
                                    elapsed -= waitedSeconds * 1000;
                                }
                                if (elapsed > 0)
                                {
                                    elapsed = elapsed / 1000;
                                    Console.WriteLine(FormatResult(sessionId, processId, processName, 
                                        GetWindowTitle(process), elapsed, GetMainWindowHandle(process), isPackaged));
                                }
                            }
                        }
                    }
                }
                    
                Console.WriteLine("EG_DONE");
            }
            catch (Exception) 
            {
                // Any exception during the wait still ends with the terminator, so the reader is
                // not left waiting.
                Console.WriteLine("EG_DONE");
            }
        }

        /// <summary>
        /// Joins six fields with the separator "#~#": session id, process id, process name, title,
        /// elapsed seconds and window handle. Elapsed is formatted with the invariant culture, so
        /// the decimal mark is always a dot. For packaged apps the process name fills the title
        /// field and the handle field is 0.
        /// </summary>
        private static string FormatResult(int sessionId, int processId, string processName, string windowTitle, double elapsedSeconds, uint windowHandle, bool isPackaged)
        {
            if (!isPackaged)
            {
                return sessionId + "#~#" + processId + "#~#" + processName + 
                    "#~#" + windowTitle + "#~#" + string.Format(CultureInfo.InvariantCulture, "{0}", elapsedSeconds) + 
                    "#~#" + windowHandle;
            }

            return sessionId + "#~#" + processId + "#~#" + processName + 
                "#~#" + processName + "#~#" + string.Format(CultureInfo.InvariantCulture, "{0}", elapsedSeconds) + 
                "#~#" + 0;
        }

        /// <summary>
        /// Treats a process as packaged when its main module path contains "\windowsapps\" in any
        /// letter case; if reading MainModule throws, the answer is false.
        /// </summary>
        private static bool IsPackagedApp(Process process)
        {
            try
            {
                string fileName = process.MainModule.FileName;
                if (!string.IsNullOrEmpty(fileName) && fileName.ToLower().Contains("\\windowsapps\\"))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Walks all top-level windows by calling FindWindowEx with no parent and the previous
        /// handle as the start point, counting those whose owning process id matches; the walk ends
        /// when FindWindowEx returns zero, and an exception returns the count reached so far.
        /// </summary>
        private static int CountProcessWindows(int processId)
        {
            IntPtr windowHandle = IntPtr.Zero;
            int count = 0;
            try
            {
                do
                {
                    windowHandle = FindWindowEx(IntPtr.Zero, windowHandle, null, null);
                    int windowProcessId;
                    GetWindowThreadProcessId(windowHandle, out windowProcessId);
                    if (windowProcessId == processId)
                    {
                        count++;
                    }
                }
                while (windowHandle != IntPtr.Zero);
            }
            catch
            {
            }
            return count;
        }

        /// <summary>
        /// Returns false for null or when HasExited throws, so callers treat a process they cannot
        /// read as still running.
        /// </summary>
        private static bool HasExited(Process process)
        {
            try
            {
                if (process != null)
                {
                    return process.HasExited;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Waits up to timeout milliseconds for the process to reach input idle, and ignores any
        /// exception.
        /// </summary>
        private static void WaitForInputIdle(Process process, int timeout)
        {
            try
            {
                process.WaitForInputIdle(timeout);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the main window handle as a uint, or 0 when there is no main window or when
        /// reading or converting it throws; callers test for a value above 0 to mean a window
        /// exists.
        /// </summary>
        private static uint GetMainWindowHandle(Process process)
        {
            uint result = 0;
            try
            {
                result = (uint)((int)process.MainWindowHandle);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Processes whose name starts with "explorer" get the fixed title "Windows Explorer";
        /// other processes report MainWindowTitle, and an exception yields an empty string.
        /// </summary>
        private static string GetWindowTitle(Process process)
        {
            try
            {
                if (process.ProcessName.ToLower().StartsWith("explorer"))
                {
                    return "Windows Explorer";
                }

                return process.MainWindowTitle;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null when no process has that id or the lookup throws, which
        /// WaitForProcessWindow treats as nothing to wait for.
        /// </summary>
        private static Process GetProcess(int processId)
        {
            Process processById = null;
            try
            {
                processById = Process.GetProcessById(processId);
            }
            catch (Exception)
            { 
            }
            return processById;
        }

        /// <summary>
        /// Writes the terminator and exits with code 1.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("EG_DONE");
            Environment.Exit(1);
        }
    }
}
