/*
 * Gathers machine and session facts, drives desktop windows and keystrokes, and manages
 * remote-session launch files, registry settings and screenshots, all as static helpers on one
 * partial class. Almost every method wraps its work in a try block and turns any exception into a
 * neutral result such as an empty string, 0, false or null, so callers test the returned value
 * instead of catching. The window helpers find a process by name and title through Process, then
 * pass its main window handle to the user32 functions declared near the end, and
 * SendSpecialKeyInput feeds SendInput with the InputEvent structures defined after them. The
 * registry helpers share the two CCM key paths, and EnableLiveMonitoringSettings checks, writes,
 * then checks again. The screenshot methods share ScreenshotDirectory and ScreenshotFileName,
 * which must be set before those methods are called.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using WFICALib;
using System.Drawing.Imaging;

namespace AppAutomation
{
    internal static partial class NativeMethods
    {
         /// <summary>
         /// ShowWindow command values used by MinimizeWindow, MaximizeWindow and RestoreWindow.
         /// </summary>
         private const int SW_SHOWMINIMIZED = 2;
         private const int SW_MAXIMIZE = 3;
         private const int SW_RESTORE = 9;
         /// <summary>
         /// The WOW6432Node form of the CCM key path; readers try it first and fall back to
         /// NON_WOW64_CCM_REG_KeyPath, while the writer and the reported paths pick one of the two
         /// by Check_X86_Program_Existence.
         /// </summary>
         private static readonly string WOW64_CCM_REG_Keypath = "Software\\WOW6432Node\\Citrix\\ICA Client\\CCM";
         private static readonly string NON_WOW64_CCM_REG_KeyPath = "Software\\Citrix\\ICA Client\\CCM";
         /// <summary>
         /// File name inside ScreenshotDirectory that CaptureScreenshot overwrites and
         /// DeleteScreenshotFile removes; it starts empty.
         /// </summary>
         internal static string ScreenshotFileName = string.Empty;
         /// <summary>
         /// Folder for screenshots; while it is empty, "none" in any case, or missing,
         /// CaptureScreenshot does nothing.
         /// </summary>
         internal static string ScreenshotDirectory = string.Empty;

         /// <summary>
         /// Reversible text scrambling: each UTF-8 byte b at position i becomes (124 - b + 3i),
         /// wrapped into 0..255 by the byte cast, and the numbers are written in reverse order
         /// joined by ':'. For example "AB" gives bytes 65 and 66, which become 59 and 61 and are
         /// written as "61:59"; DecodeText undoes this. Null or empty input comes back unchanged,
         /// and any later exception yields null.
         /// </summary>
         internal static string EncodeText(string input)
            {
                try
                {
                    byte[] array = null;

                    try
                    {
                        array = System.Text.Encoding.UTF8.GetBytes(input);
                    }
                    catch
                    {

                    }

                    if ((array == null) || (array.Length == 0))
                    {
                        return input;
                    }

                    StringBuilder sb = new StringBuilder(array.Length);

                    // Fixed offset shared with DecodeText; both methods must use the same value or
                    // a round trip gives different text.
                    int totalCharCodeLen = 124;

                    int index = 0;

                    for (int i = 0; i < array.Length; i++)
                    {
                        // The 3i term makes the same character encode differently at different
                        // positions; the cast wraps negatives, e.g. b = 200 at i = 0 gives -76,
                        // stored as 180.
                        index = (totalCharCodeLen - array[i]) + (i * 3);
                        array[i] = (byte)index;
                    }

                    // Writing from the last byte back reverses the order, which DecodeText relies
                    // on when it fills its array from the end.
                    for (int i = array.Length - 1; i >= 0; i--)
                    {
                        sb.Append(array[i]);

                        if (i != 0)
                        {
                            sb.Append(":");
                        }
                    }
                    return sb.ToString();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        /// <summary>
        /// Inverse of EncodeText: splits on ':' and, because the list is reversed, treats the first
        /// number as the last byte. Each number n at original position p gives 124 - n + 3p,
        /// wrapped by the byte cast. Tracing "61:59": p starts at 1, so 124 - 61 + 3 = 66 goes to
        /// index 1, then 124 - 59 + 0 = 65 to index 0, giving "AB". A non-numeric part, an empty
        /// string or null input makes it return null.
        /// </summary>
        internal static string DecodeText(string input)
            {
                try
                {

                    string str = input;

                    int totalCharCodeLen = 124;
                    #region read array
                    string[] strArray = str.Split(':');
                    int len = strArray.Length;
                    int indexResult = len;
                    byte[] byteArray = new byte[len];
                    // indexCounter is the original byte position of the current entry, counting
                    // down from the last because the reversed list is read forward.
                    int indexCounter = len - 1;

                    for (int i = 0; i < indexResult; i++)
                    {
                        int newValue = int.Parse(strArray[i]);

                        int index = (totalCharCodeLen - newValue) + (indexCounter * 3);
                        indexCounter--;

                        // len is decremented before use, so the first entry lands in the final
                        // slot and the last entry in slot 0, undoing the reversal.
                        byteArray[--len] = (byte)index;
                    }
                    #endregion
                    #region decode and output it
                    return Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
                    #endregion
                }
                catch (Exception)
                {
                    return null;
                }
            }
        internal static string GetCurrentUserName()
        {
            string retString = string.Empty;

            try
            {
                retString = WindowsIdentity.GetCurrent().Name;
            }
            catch
            {
            }

            return retString;
        }
        internal static string GetUserNameWithoutDomain()
        {
            string retString = string.Empty;

            try
            {
                retString = WindowsIdentity.GetCurrent().Name.Split('\\')[1];
            }
            catch
            {

            }

            return retString;
        }
        /// <summary>
        /// Session number of the current process as text, e.g. "1"; empty on failure.
        /// </summary>
        internal static string GetSessionId()
        {
            string retString = string.Empty;

            try
            {
                retString = Process.GetCurrentProcess().SessionId.ToString();
            }
            catch
            {
            }

            return retString;
        }
        /// <summary>
        /// Builds a fully qualified host name: the DNS host name gets the machine's domain appended
        /// unless it already ends with it, compared case-insensitively. For example host pc1 with
        /// domain corp.local gives pc1.corp.local, while PC1.CORP.LOCAL stays as it is. With no
        /// domain the bare host name is returned.
        /// </summary>
        internal static string GetFullHostName()
        {
            string retString = string.Empty;

            try
            {
                retString = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch
            {
            }

            // Returned unchanged when Dns.GetHostName throws.
            string hostname = "localhost";
            try
            {
                hostname = Dns.GetHostName();

                if (!String.IsNullOrEmpty(retString))
                {
                    if (!hostname.ToLowerInvariant().EndsWith("." + retString.ToLowerInvariant()))
                    {
                        hostname = hostname + "." + retString;
                    }
                }
            }
            catch
            {
            }

            return hostname;
        }
        /// <summary>
        /// Converts the kernel's default system LCID into a culture name such as en-US; empty when
        /// no culture matches that LCID.
        /// </summary>
        internal static string GetSystemLocaleName()
        {
            string name = string.Empty;

            try
            {
                name = new System.Globalization.CultureInfo(GetSystemDefaultLCID()).Name;
            }
            catch
            {
            }

            return name;
        }
        /// <summary>
        /// Reads the Default value under the Nls Language key, a hex LCID string; e.g. "0409"
        /// parses to 1033 and yields en-US. A missing key or value, bad hex text or an unknown
        /// culture leaves the result empty.
        /// </summary>
        internal static string GetDefaultLanguage()
        {
            string subkey = @"SYSTEM\CurrentControlSet\Control\Nls\Language";

            RegistryKey myKey = null;
            string retValue = string.Empty;

            try
            {
                myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey);
                if (myKey != null)
                {
                    if (myKey.GetValue("Default") != null)
                    {
                        // NumberStyles.HexNumber is needed because the stored text is hex without
                        // a 0x prefix; read as decimal, "0409" would become 409, a different LCID.
                        retValue = new System.Globalization.CultureInfo(Int32.Parse(Convert.ToString(myKey.GetValue("Default")), System.Globalization.NumberStyles.HexNumber)).Name;
                    }
                    myKey.Close();
                }
            }
            catch
            {
            }

            return retValue;
        }
        /// <summary>
        /// Same lookup as GetDefaultLanguage, on the InstallLanguage value instead of Default.
        /// </summary>
        internal static string GetInstallLanguage()
        {
            string subkey = @"SYSTEM\CurrentControlSet\Control\Nls\Language";

            RegistryKey myKey = null;
            string retValue = string.Empty;

            try
            {
                myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey);
                if (myKey != null)
                {
                    if (myKey.GetValue("InstallLanguage") != null)
                    {
                        retValue = new System.Globalization.CultureInfo(Int32.Parse(Convert.ToString(myKey.GetValue("InstallLanguage")), System.Globalization.NumberStyles.HexNumber)).Name;
                    }
                    myKey.Close();
                }
            }
            catch
            {
            }

            return retValue;
        }
        /// <summary>
        /// Joins the current user's language list with spaces, e.g. two entries give "en-US de-DE".
        /// The cast expects a multi-string value; any other value type throws and leaves the result
        /// empty.
        /// </summary>
        internal static string GetUserLanguages()
        {
            string subkey = @"Control Panel\International\User Profile";

            RegistryKey myKey = null;
            string retValue = string.Empty;

            try
            {
                myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subkey);
                if (myKey != null)
                {
                    if (myKey.GetValue("Languages") != null)
                    {
                        string[] valueString = (string[])myKey.GetValue("Languages");

                        retValue = string.Join(" ", valueString);
                    }
                    myKey.Close();
                }
            }
            catch
            {
            }

            return retValue;
        }
        /// <summary>
        /// True only when EnableLUA reads as exactly 1; a missing key or value, any other number,
        /// or a read error counts as disabled.
        /// </summary>
        internal static bool IsUacEnabled()
        {
            string subkey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";

            RegistryKey myKey = null;
            long retValue = 0;

            try
            {
                myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey);
                if (myKey != null)
                {
                    if (myKey.GetValue("EnableLUA") != null)
                    {
                        retValue = Convert.ToInt64(myKey.GetValue("EnableLUA"));
                    }
                    myKey.Close();
                }
            }
            catch
            {
                retValue = 0;
            }

            if (retValue == 1)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Ends every running process whose name matches an entry in the list. Each Kill has its
        /// own try, so a process that exits first or cannot be ended does not stop the rest of the
        /// sweep.
        /// </summary>
        internal static void KillCitrixProcesses()
        {
            try
            {
                // We need to kill the processes that are started by Citrix that we do not need
                string[] processNames =
                {
                    // Legacy ICA Client
                    "wfcrun32",

                    // Universal Plugin Processes
                    "concentr",
                    "redirector",
                    "wfica32",
                    "receiver",
                    "cdviewer",
                    "cpviewer",
                    "ctxcfrui",
                    "ssonsvr",
                    "webhelper",
                    "selfserviceplugin",
                    "cleanup",
		            "ConfigurationWizard",

                    // CWA Unique Processes
                    "AuthManSvr",
                    "PrimaryAuthModule",
                    "CtxWebBrowser",
                    "storebrowse",
                    "SelfService",
                    "Ceip",
                    "NPSPrompt",
                    "SRProxy",
                    "PrefPanel"
                };

                Process[] procList = null;
                foreach (string procName in processNames)
                {
                    // GetProcessesByName returns an empty array when no process has that name, so
                    // the inner loop simply does not run.
                    procList = Process.GetProcessesByName(procName);
                    if (procList != null)
                    {
                        foreach (Process proc in procList)
                        {
                            if (proc != null)
                            {
                                try
                                {
                                    if (!proc.HasExited)
                                    {
                                        proc.Kill();
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Ends one process if it is still running; an unknown ID makes GetProcessById throw, which
        /// is swallowed, so the call then does nothing.
        /// </summary>
        internal static void KillProcessById(int processId)
        {
            try
            {
                Process process = Process.GetProcessById(processId);
                if (process != null)
                {
                    if (process != null)
                    {
                        if (!process.HasExited)
                        {
                            try
                            {
                                process.Kill();
                            }
                            catch
                            {
                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Collects the IDs of live processes that have any of the given names and run in the given
        /// session. Nothing found, or any failure, gives an empty list, never null.
        /// </summary>
        internal static List<int> GetProcessIdsInSession(List<string> processNames, int sessionId)
        {
            List<int> returnList = new List<int>();
            try
            {
                Process[] procList = null;
                foreach (string procName in processNames)
                {
                    procList = Process.GetProcessesByName(procName);
                    if (procList != null)
                    {
                          
                        foreach (Process proc in procList)
                        {
                            if (proc != null)
                            {
                                // A process that cannot be queried is skipped; the search goes on.
                                try
                                {
                                    if (!proc.HasExited)
                                    {
                                        if (proc.SessionId.Equals(sessionId))
                                        {
                                            returnList.Add(proc.Id);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return returnList;
        }
        /// <summary>
        /// Returns the first process of that name with a non-empty main window title, or null;
        /// processes without a main window have an empty title and are passed over.
        /// </summary>
        internal static Process FindProcessWithTitle(string pName)
        {
            Process retProc = null;

            try
            {
                Process[] procList = Process.GetProcessesByName(pName);

                foreach (Process proc in procList)
                {
                    if (proc != null)
                    {
                        if (!String.IsNullOrEmpty(proc.MainWindowTitle))
                        {
                            retProc = proc;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return retProc;
        }
        /// <summary>
        /// Like FindProcessWithTitle but also requires the title to contain pTitle, compared
        /// case-insensitively by lowering both sides. An empty pTitle matches any titled window; a
        /// null pTitle throws inside the try and yields null.
        /// </summary>
        internal static Process FindProcessWithTitleContaining(string pName, string pTitle)
        {
            Process retProc = null;

            try
            {
                Process[] procList = Process.GetProcessesByName(pName);

                foreach (Process proc in procList)
                {
                    if (proc != null)
                    {
                        if (!String.IsNullOrEmpty(proc.MainWindowTitle))
                        {
                            if (proc.MainWindowTitle.ToLower().Contains(pTitle.ToLower()))
                            {
                                retProc = proc;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return retProc;
        }
        /// <summary>
        /// Main window title of a live process, or empty when the ID is unknown, the process has
        /// exited or it has no main window.
        /// </summary>
        internal static string GetWindowTitleById(int pID)
        {
            string title = string.Empty;

            try
            {
                Process proc = Process.GetProcessById(pID);
                if (proc != null)
                {
                    if (!proc.HasExited)
                    {
                        title = proc.MainWindowTitle;
                    }
                }
            }
            catch
            {
            }

            return title;
        }
        /// <summary>
        /// Process name without extension for a live process; empty otherwise.
        /// </summary>
        internal static string GetProcessNameById(int pID)
        {
            string name = string.Empty;

            try
            {
                Process proc = Process.GetProcessById(pID);
                if (proc != null)
                {
                    if (!proc.HasExited)
                    {
                        name = proc.ProcessName;
                    }
                }
            }
            catch
            {
            }
            return name;
        }
        /// <summary>
        /// The handle is narrowed to int to match the int-based window helpers; any failure leaves
        /// 0.
        /// </summary>
        internal static int GetForegroundWindowHandle()
        {
            int handle = 0;
            try
            {
                handle = (int)GetForegroundWindow();
            }
            catch
            {
            }
            return handle;
        }
        /// <summary>
        /// The buffer size passed to GetWindowText counts the terminating null, so at most 1023
        /// title characters are kept; a window without a title, or no foreground window, gives
        /// empty.
        /// </summary>
        internal static string GetForegroundWindowTitle()
        {
            String text = string.Empty;

            try
            {
                const int nChars = 1024;
                StringBuilder Buff = new StringBuilder(nChars);

                if (GetWindowText(GetForegroundWindow(), Buff, nChars) > 0)
                {
                    text = Buff.ToString();
                }
            }
            catch
            {

            }

            return text;
        }
        /// <summary>
        /// Asks user32 which process owns the foreground window; the returned thread ID is
        /// discarded and the out value is the process ID, 0 on failure.
        /// </summary>
        internal static int GetForegroundProcessId()
        {
            int retPID = 0;

            try
            {
                uint processId;

                GetWindowThreadProcessId(GetForegroundWindow(), out processId);

                retPID = (int)processId;
            }
            catch
            {
            }

            return retPID;
        }
        /// <summary>
        /// For the first process of that name whose title contains pTitle (case-insensitive), the
        /// window is minimized, maximized, made foreground and then activated by its exact title.
        /// Only that first match is handled; no match does nothing.
        /// </summary>
        internal static void ActivateWindowByTitle(string pName, string pTitle)
        {
            try
            {
                Process[] procList = Process.GetProcessesByName(pName);

                foreach (Process proc in procList)
                {
                    if (proc != null)
                    {
                        if (!String.IsNullOrEmpty(proc.MainWindowTitle))
                        {
                            if (proc.MainWindowTitle.ToLower().Contains(pTitle.ToLower()))
                            {
                                int handle = (int)proc.MainWindowHandle;

                                // The minimize and maximize pair leaves the window shown maximized
                                // whatever state it was in before the foreground calls.
                                MinimizeWindow(handle);

                                MaximizeWindow(handle);

                                int n = SetForegroundWindow(handle);

                                // AppActivate gets the window's full current title rather than the
                                // pTitle fragment, so it searches for that exact title.
                                ActivateWindowByVb(proc.MainWindowTitle);

                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same activation sequence as ActivateWindowByTitle, applied to the first process of that
        /// name that has a titled main window.
        /// </summary>
        internal static void ActivateWindowByProcessName(string pName)
        {
            try
            {
                Process[] procList = Process.GetProcessesByName(pName);

                foreach (Process proc in procList)
                {
                    if (proc != null)
                    {
                        if (!String.IsNullOrEmpty(proc.MainWindowTitle))
                        {
                            int handle = (int)proc.MainWindowHandle;

                            MinimizeWindow(handle);

                            MaximizeWindow(handle);

                            int n = SetForegroundWindow(handle);

                            ActivateWindowByVb(proc.MainWindowTitle);

                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Brings the matching window forward without resizing it: a key is pressed with flag 1
        /// (ExtendedKey in KeyEventFlags) and released with flag 3 (ExtendedKey plus KeyUp) around
        /// the SetForegroundWindow call. Only the first matching process is used.
        /// </summary>
        internal static void FocusWindowByTitle(string pName, string pTitle)
        {
            try
            {
                Process[] procList = Process.GetProcessesByName(pName);

                foreach (Process proc in procList)
                {
                    if (proc != null)
                    {
                        if (!String.IsNullOrEmpty(proc.MainWindowTitle))
                        {
                            if (proc.MainWindowTitle.ToLower().Contains(pTitle.ToLower()))
                            {
                                keybd_event(0x12, 0, 1, 0);

                                int n = SetForegroundWindow((int)proc.MainWindowHandle);

                                keybd_event(0x12, 0, 3, 0);
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hands the handle to SwitchToThisWindow with its second argument true; any error is
        /// ignored.
        /// </summary>
        internal static void ActivateWindow(int handle)
        {
            try
            {
                SwitchToThisWindow((IntPtr)handle, true);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Zero as the insert-after handle puts the window at the top of the Z order; SWP_NOMOVE
        /// and SWP_NOSIZE keep its position and size, so the zero coordinates are ignored, and
        /// SWP_SHOWWINDOW shows it.
        /// </summary>
        internal static void MoveWindowToTop(int handle)
        {
            try
            {
                IntPtr returnValue = SetWindowPos((IntPtr)handle,
                    0, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW);
            }
            catch
            {

            }

        }
        /// <summary>
        /// ShowWindow returns whether the window was visible before, which is not needed here.
        /// </summary>
        internal static void MinimizeWindow(int handle)
        {
            try
            {
                bool b = ShowWindow((IntPtr)handle, SW_SHOWMINIMIZED);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Maximizes with SW_MAXIMIZE; used by the activation helpers right after MinimizeWindow.
        /// </summary>
        internal static void MaximizeWindow(int handle)
        {
            try
            {
                bool b = ShowWindow((IntPtr)handle, SW_MAXIMIZE);
            }
            catch
            {
            }
        }
        /// <summary>
        /// SW_RESTORE returns a minimized or maximized window to its normal size and position.
        /// </summary>
        internal static void RestoreWindow(int handle)
        {
            try
            {
                bool b = ShowWindow((IntPtr)handle, SW_RESTORE);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Plain SetForegroundWindow without the key press that FocusWindowByTitle wraps around it;
        /// the result is ignored.
        /// </summary>
        internal static void BringToForeground(int handle)
        {
            try
            {
                int n = SetForegroundWindow(handle);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Activates a window by title through the VB runtime; AppActivate throws when no window
        /// matches, and that is swallowed.
        /// </summary>
        internal static void ActivateWindowByVb(string pTitle)
        {
            try
            {
                Interaction.AppActivate(pTitle);
            }
            catch
            {
            }
        }
        /// <summary>
        /// SendWait blocks until the target has processed the keys; the text uses SendKeys syntax
        /// such as {ENTER} or ~.
        /// </summary>
        internal static void SendKeysWait(string pText)
        {
            try
            {
                System.Windows.Forms.SendKeys.SendWait(pText);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Send returns without waiting for the keys to be processed, unlike SendKeysWait.
        /// </summary>
        internal static void SendKeys(string pText)
        {
            try
            {
                System.Windows.Forms.SendKeys.Send(pText);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds a three-line script that creates a WScript.Shell object, activates the window
        /// titled pTitle and sends pText as keys, then runs it under a 30 second limit. Both
        /// strings pass through EscapeVbsString so each stays inside one quoted literal.
        /// </summary>
        internal static void SendVbsKeysToWindow(string pText, string pTitle)
        {
            ExecuteVBScriptAndHaveTimeout("Set WshShell = WScript.CreateObject(\"WScript.Shell\") " + "\n" + "WshShell.AppActivate\""
                + EscapeVbsString(pTitle) + "\"" + "\n" + "WshShell.SendKeys \"" + EscapeVbsString(pText) + "\"");
        }
        /// <summary>
        /// Same as SendVbsKeysToWindow without the activation line, so the keys go to whatever has
        /// focus when the script runs.
        /// </summary>
        internal static void SendVbsKeys(string pText)
        {
            ExecuteVBScriptAndHaveTimeout("Set WshShell = WScript.CreateObject(\"WScript.Shell\") " + "\n" + "WshShell.SendKeys \"" + EscapeVbsString(pText) + "\"");
        }
        /// <summary>
        /// Makes text fit inside a VBScript string literal: each quote is doubled and line breaks
        /// are removed, e.g. say "hi" becomes say ""hi"", and null becomes empty. Without this, a
        /// quote or newline in the text would end the literal early.
        /// </summary>
        private static string EscapeVbsString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.Replace("\"", "\"\"").Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        /// <summary>
        /// Writes the script to a temporary .vbs file, starts it hidden through its file
        /// association and polls once a second, killing it once 30 seconds have passed. The .vbs
        /// file and the .tmp file that GetTempFileName created are removed when the process has
        /// exited by the end of the wait.
        /// </summary>
        private static void ExecuteVBScriptAndHaveTimeout(String script)
        {
            string fileNamePath = string.Empty;
            try
            {
                // GetTempFileName creates an empty .tmp file; the script goes to a second path
                // with the extension swapped, so two files exist until cleanup.
                fileNamePath = Path.GetTempFileName().Replace(".tmp", ".vbs");

                File.WriteAllText(fileNamePath, script);
                ProcessStartInfo wsi = new ProcessStartInfo();

                wsi.WindowStyle = ProcessWindowStyle.Hidden;
                wsi.FileName = fileNamePath;

                using (Process wProc = new Process())
                {
                    wProc.StartInfo = wsi;

                    bool started = wProc.Start();

                    // Timing on UTC keeps local clock shifts, such as daylight saving changes, out
                    // of the 30 second measure.
                    var startedAt = DateTime.UtcNow;

                    while (!wProc.HasExited)
                    {
                        if (DateTime.UtcNow.Subtract(startedAt).TotalSeconds >= 30)
                        {
                            // The script may finish between the loop test and this point; testing
                            // again avoids calling Kill on an exited process, which throws.
                            if (wProc.HasExited)
                            {
                                break;
                            }
                            wProc.Kill();
                            break;
                        }
                        Thread.Sleep(new TimeSpan(0, 0, 1));
                    }

                    if (wProc.HasExited)
                    {
                        File.Delete(fileNamePath);
                        File.Delete(fileNamePath.Replace(".vbs", ".tmp"));
                    }
                }
            }
            catch
            {
                // A step that throws (the script cannot start, say) leaves the files behind; they
                // are deleted here.
                try
                {
                    File.Delete(fileNamePath);
                    File.Delete(fileNamePath.Replace(".vbs", ".tmp"));
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Sends Enter, Tab or Escape through keybd_event: the virtual key with flag 1
        /// (ExtendedKey) for the press and flag 3 (ExtendedKey plus KeyUp) for the release. "~" is
        /// the SendKeys shorthand for Enter; any other text, or null, sends nothing.
        /// </summary>
        internal static void SendSpecialKeyPress(string pText)
        {
            try
            {
                if (pText != null)
                {
                    byte key = 0;
                    if (pText.Equals("{ENTER}") || pText.Equals("~"))
                    {
                            // The VirtualKeyCode values 13, 9 and 27 all fit in the byte that
                            // keybd_event takes.
                            key = (byte)VirtualKeyCode.Enter;
                    }
                    else if (pText.Equals("{TAB}"))
                    {
                        key = (byte)VirtualKeyCode.Tab;
                    }
                    else if (pText.Equals("{ESC}"))
                    {
                        key = (byte)VirtualKeyCode.Escape;
                    }
                    else
                    {
                        // invalid value
                        key = 0;
                    }

                    // Zero marks unrecognised text, so no key event is sent for it.
                    if (key != 0)
                    {
                        keybd_event(key, 0, 1, 0);
                        keybd_event(key, 0, 3, 0);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds a key-down and a key-up keyboard INPUT with type 1 and passes both to SendInput.
        /// Only "{ENTER}", "~", "{TAB}" and "{ESC}" are handled; anything else returns without
        /// sending.
        /// </summary>
        internal static void SendSpecialKeyInput(string pText)
        {
            try
            {
                if (pText != null)
                {
                    InputEvent[] Inputs_For_KBD = new InputEvent[2];
                    // One struct is filled once and copied into the array twice, differing only in
                    // Flags.
                    InputEvent Input_For_KBD = default(InputEvent);

                    Input_For_KBD.InputType = 1; // Keyboard Press
                    if (pText.Equals("{ENTER}") || pText.Equals("~"))
                    {
                        Input_For_KBD.Union.Keyboard.KeyCode = VirtualKeyCode.Enter;
                    }
                    else if (pText.Equals("{TAB}"))
                    {
                        Input_For_KBD.Union.Keyboard.KeyCode = VirtualKeyCode.Tab;
                    }
                    else if (pText.Equals("{ESC}"))
                    {
                        Input_For_KBD.Union.Keyboard.KeyCode = VirtualKeyCode.Escape;
                    }
                    else
                    {
                        // invalid value
                        return;
                    }

                    // The key is sent by its virtual-key code, so no Unicode flag: key down, then key up.
                    Input_For_KBD.Union.Keyboard.Flags = 0;

                    Inputs_For_KBD[0] = Input_For_KBD;
                    // InputEvent is a struct, so the assignment above copied it; changing Flags
                    // now affects only the second element, the key-up event.
                    Input_For_KBD.Union.Keyboard.Flags = KeyEventFlags.KeyUp;
                    Inputs_For_KBD[1] = Input_For_KBD;
                    // SendInput fails when cbSize does not match the native size of one INPUT
                    // record, so the marshalled size of InputEvent is passed with the two events.
                    uint anSuccessfulInputCount =  SendInput(2, Inputs_For_KBD, InputEvent.StructSize);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Main window handle of a live process as an int; 0 when it has no main window, the ID is
        /// unknown or the process has exited.
        /// </summary>
        internal static int GetMainWindowHandle(int pID)
        {
            int handle = 0;

            try
            {
                Process proc = Process.GetProcessById(pID);
                if (proc != null)
                {
                    if (!proc.HasExited)
                    {
                        handle = proc.MainWindowHandle.ToInt32();
                    }
                }
            }
            catch
            {
            }

            return handle;
        }
        /// <summary>
        /// Gives the process up to one second to reach an idle input state, then reads Responding.
        /// WaitForInputIdle throws for a process without a graphical interface; that is ignored so
        /// Responding is still read. Unknown or exited processes count as not responding.
        /// </summary>
        internal static bool IsProcessResponding(int pID)
        {
            bool responding = false;

            try
            {
                Process proc = Process.GetProcessById(pID);
                if (proc != null)
                {
                    if (!proc.HasExited)
                    {
                        try
                        {
                            bool inputIdle = proc.WaitForInputIdle(1000);
                        }
                        catch
                        {
                        }
                       
                      responding = proc.Responding;
                    }
                }
            }
            catch
            {
            }

            return responding;
        }
        /// <summary>
        /// Looks for WfIcaLib.dll under the fixed x86 install folder first, then the 64-bit one,
        /// logging where it was found or an error when neither has it; only file existence is
        /// tested, not whether the library loads.
        /// </summary>
        internal static bool CheckCitrixDllExists()
        {
            bool isInstalled = false;

            string x86ICAClient_Path = "C:/Program Files (x86)/Citrix/ICA Client";
            string x64ICAClient_Path = "C:/Program Files/Citrix/ICA Client";

            string fileName_x86 = x86ICAClient_Path + "/WfIcaLib.dll";
            string fileName_x64 = x64ICAClient_Path + "/WfIcaLib.dll";

            if (File.Exists(fileName_x86))
            {
                Logger.Success("Found DLL in " + x86ICAClient_Path, false);
                isInstalled = true;
            }
            else
            {
                if (File.Exists(fileName_x64))
                {
                    Logger.Success("Found DLL in " + x64ICAClient_Path, false);
                    isInstalled = true;
                }
                else
                {
                    Logger.Error("Cannot locate WfIcaLib.dll or Citrix Receiver/Workspace App might not be installed", false);
                }
            }


            return isInstalled;
        }
        internal static double GetIcaClientVersion()
        {
            double retValue = 0.0;

            try
            {
                // Creating the COM client class needs the client library registered on the
                // machine; a failure lands in the catch and is logged.
                IICAClient client = new ICAClientClass();
                string clientVersion = client.ClientVersion;

                if (!String.IsNullOrEmpty(clientVersion))
                {
                    string first = clientVersion.Split('.')[0];

                    string second = clientVersion.Split('.').Length > 1 ? clientVersion.Split('.')[1] : "0";

                    // InvariantCulture keeps '.' as the decimal separator; under a culture that
                    // treats '.' as a group separator, "19.12" would parse as 1912.
                    retValue = Convert.ToDouble(first + "." + second, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    Logger.Error("Failed to find ICA Client version. Ensure that ICA Client SDK is compatible with Citrix Receiver/Workspace App installed on local machine.", false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("GetICAClientVersion Error: " + ex.ToString(), false);
            }

            return retValue;
        }
        /// <summary>
        /// Polls the folder for any *.ica file, sleeping one second after each check, for up to
        /// timeoutSeconds checks. With 3, checks run at about 0, 1 and 2 seconds and false comes
        /// back after about 3. A timeout of 0 or less, or a folder missing when the call starts,
        /// returns false at once; the folder is not looked for again.
        /// </summary>
        internal static bool WaitForIcaFiles(string icaFolder, int timeoutSeconds)
        {
            bool retValue = false;
            try
            {
                // wait for ICA file to present, with timeout specified
                   if(Directory.Exists(icaFolder))
                        {
                            for (int i = 1; i <= timeoutSeconds; i++)
                            {
                                try
                                {
                                    // A listing error on one pass is ignored and the loop tries
                                    // again after the pause.
                                    string[] icaFilePath = Directory.GetFiles(icaFolder, "*.ica");

                                    if ((icaFilePath != null) && (icaFilePath.Length != 0))
                                    {
                                        retValue = true;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                Thread.Sleep(new TimeSpan(0, 0, 1));
                            }
                        }
                }
                catch (Exception)
                {

                }

            return retValue;
        }
        /// <summary>
        /// Returns the full path of the first *.ica file in the list Directory.GetFiles gives, or
        /// empty when the folder is missing, holds none or cannot be read.
        /// </summary>
        internal static string GetFirstIcaFile(string icaFolder)
        {
            string retValue = string.Empty;
            try

                {
                    if(Directory.Exists(icaFolder))
                        {
                            string[] icaFilePath = Directory.GetFiles(icaFolder, "*.ica");

                                if ((icaFilePath != null) && (icaFilePath.Length != 0))
                                {
                                    retValue = icaFilePath[0] ;
                                }
                        }
                }
                catch (Exception)
                {

                }

            return retValue;
        }
        internal static string GetIcaServerAddress(string icaFolder)
        {
            string retString = string.Empty;

            try
            {
                string icaPath = GetFirstIcaFile(icaFolder);

                if (!string.IsNullOrEmpty(icaPath))
                {
                    // The file is read as UTF-8, and the first qualifying line ends the scan.
                    string[] source = File.ReadAllLines(icaPath, Encoding.UTF8);

                    foreach (string line in source)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            if (line.ToLower().Contains("address="))
                            {
                                if (line.ToLower().Contains(":"))
                                {
                                    string addressValue = line.Split('=')[1];
                                    // Cutting at the last colon drops only the port, so any
                                    // earlier colons in the value are kept.
                                    retString = addressValue.Remove(addressValue.LastIndexOf(':'));

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return retString;
        }
        /// <summary>
        /// Treats the presence of the fixed C:\Program Files (x86)\ folder as a 64-bit system; the
        /// result picks which CCM key path is written and reported.
        /// </summary>
        private static bool Check_X86_Program_Existence()
        {
            try
            {
                if (Directory.Exists(@"C:\Program Files (x86)\"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {

            }

            return false;
        }
        /// <summary>
        /// Probes write access by opening HKLM\SOFTWARE\Microsoft\Windows for writing and closing
        /// it at once. Returns empty on success, "NoPermission" on a SecurityException, and
        /// "InValid~" plus the full key name, e.g.
        /// InValid~HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows, when the key is missing or any
        /// other error occurs.
        /// </summary>
        internal static string CheckRegistryWriteAccess()
        {
            string retVal = string.Empty;

            // check microsoft
            string keyPath = @"SOFTWARE\Microsoft\Windows";
            RegistryKey registryKey = null;

            try
            {
                // The second argument asks for write access, so this fails without HKLM write
                // rights even though nothing is written.
                registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath, true);
                if (registryKey != null)
                {
                    retVal = String.Empty;
                    registryKey.Close();
                }
                else
                {
                    retVal = "InValid~" + Microsoft.Win32.Registry.LocalMachine.ToString() + "\\" + keyPath;
                }
            }
            catch (System.Security.SecurityException)
            {
                retVal = "NoPermission";
            }
            catch (Exception)
            {
                retVal = "InValid~" + Microsoft.Win32.Registry.LocalMachine.ToString() + "\\" + keyPath;
            }
            return retVal;
        }
        /// <summary>
        /// Checks that a CCM key exists, creates and fills it when it does not, then checks again
        /// and returns that second result: empty when the key is now present, otherwise the full
        /// path where it was expected. Only the key's existence is tested here;
        /// GetAllowLiveMonitoring and GetAllowSimulationApi test its values.
        /// </summary>
        internal static string EnableLiveMonitoringSettings()
        {
            if (ensure_CWA_Requirement_for_citrix_ica_client() != string.Empty)
            {
                // The write result is discarded; the second check below decides what the caller
                // gets.
                var dummy = enable_CWA_Requirement_for_citrix_ica_client();
            }
            return ensure_CWA_Requirement_for_citrix_ica_client();
        }
        /// <summary>
        /// Returns empty when either CCM path opens for reading, trying the WOW6432Node path first.
        /// Otherwise it returns the full path the writer would use, chosen by
        /// Check_X86_Program_Existence, prefixed with HKEY_LOCAL_MACHINE.
        /// </summary>
        private static string ensure_CWA_Requirement_for_citrix_ica_client()
        {
            RegistryKey ccmKey = null;
            string returnString = string.Empty;

            try
            {
                ccmKey = Registry.LocalMachine.OpenSubKey(WOW64_CCM_REG_Keypath);

                if (ccmKey == null)
                {
                    ccmKey = Registry.LocalMachine.OpenSubKey(NON_WOW64_CCM_REG_KeyPath);
                }

                if (ccmKey != null)
                {
                    returnString = string.Empty;
                    ccmKey.Close();
                }
                else
                {
                    // check if this system is x64 or x86
                    if (Check_X86_Program_Existence())
                    {
                        // x64
                        returnString = Registry.LocalMachine.ToString() + @"\" + WOW64_CCM_REG_Keypath;
                    }
                    else
                    {
                        // x86
                        returnString = Registry.LocalMachine.ToString() + @"\" + NON_WOW64_CCM_REG_KeyPath;
                    }
                }
            }
            catch (Exception)
            {
                // An exception leaves the result empty, the same value a found key gives.
                if (ccmKey != null)
                {
                    ccmKey.Close();
                }
            }

            return returnString;
        }
        /// <summary>
        /// Recreates the CCM key at the path chosen by Check_X86_Program_Existence and sets
        /// AllowLiveMonitoring and AllowSimulationAPI to DWORD 1. Returns true only when the key
        /// opened for writing and both values were set; any failure returns false. Needs write
        /// access to HKLM.
        /// </summary>
        private static bool enable_CWA_Requirement_for_citrix_ica_client()
        {
            try
            {
                string ccmKeyPath = string.Empty;

                if (Check_X86_Program_Existence())
                {
                    ccmKeyPath = WOW64_CCM_REG_Keypath;
                }
                else
                {
                    ccmKeyPath = NON_WOW64_CCM_REG_KeyPath;
                }

                // some time the OL key Permission is messed up, resulting may not be able to save the changes, so we need to remove them

                try
                {
                    // Deleting the whole tree first replaces a key whose permissions block
                    // writing; any other values or subkeys under CCM are removed as well. A
                    // missing key throws here, and that is ignored.
                    Registry.LocalMachine.DeleteSubKeyTree(ccmKeyPath);
                }
                catch { }

                // After the delete this normally finds nothing, so the key is created and then
                // opened again for writing.
                RegistryKey ccmKey = Registry.LocalMachine.OpenSubKey(ccmKeyPath, true);

                if (ccmKey == null)
                {
                    RegistryKey createdKey = Registry.LocalMachine.CreateSubKey(ccmKeyPath);
                    createdKey?.Close();
                }

                ccmKey = Registry.LocalMachine.OpenSubKey(ccmKeyPath, true);

                if (ccmKey != null)
                {
                    // RegistryValueKind.DWord makes SetValue store the decimal 1 as a 32-bit
                    // integer.
                    ccmKey.SetValue("AllowLiveMonitoring", Convert.ToDecimal(1), RegistryValueKind.DWord);
                    ccmKey.SetValue("AllowSimulationAPI", Convert.ToDecimal(1), RegistryValueKind.DWord);

                    ccmKey.Close();

                    return true;
                }
            }
            catch
            {

            }

            return false;
        }
        /// <summary>
        /// Empty when AllowLiveMonitoring reads as 1; otherwise a status and the key path joined by
        /// '~'.
        /// </summary>
        internal static string GetAllowLiveMonitoring()
        {
            return ensure_CWA_Requirement_for_citrix_ica_client_common("AllowLiveMonitoring");
        }
        /// <summary>
        /// Same check as GetAllowLiveMonitoring, for AllowSimulationAPI.
        /// </summary>
        internal static string GetAllowSimulationApi()
        {
            return ensure_CWA_Requirement_for_citrix_ica_client_common("AllowSimulationAPI");
        }
        /// <summary>
        /// Reads regName from the first CCM key that opens and returns empty when it converts to 1.
        /// Another number gives "Value Invalid"; a missing key, missing value or non-numeric value
        /// gives "Key Invalid". Any non-empty status then gets "~" and the expected key path
        /// appended, e.g. "Value Invalid~HKEY_LOCAL_MACHINE\Software\Citrix\ICA Client\CCM" when
        /// Program Files (x86) is absent.
        /// </summary>
        private static string ensure_CWA_Requirement_for_citrix_ica_client_common(string regName)
        {
            RegistryKey ccmKey = null;
            string returnString = string.Empty;

            try
            {
                ccmKey = Registry.LocalMachine.OpenSubKey(WOW64_CCM_REG_Keypath);

                if (ccmKey == null)
                {
                    ccmKey = Registry.LocalMachine.OpenSubKey(NON_WOW64_CCM_REG_KeyPath);
                }

                if (ccmKey != null)
                {
                    try
                    {
                        // A missing value comes back as null, and calling ToString on it throws,
                        // which the inner catch reports as Key Invalid.
                        if (Convert.ToInt64(ccmKey.GetValue(regName).ToString()) == 1)
                        {
                            returnString = string.Empty;
                        }
                        else
                        {
                            returnString = "Value Invalid";
                        }
                    }
                    catch (Exception)
                    {
                        returnString = "Key Invalid";
                    }

                    ccmKey.Close();
                }
                else
                {
                    returnString = "Key Invalid";
                }
            }
            catch (Exception)
            {
                returnString = "Key Invalid";
            }

            // The appended path follows the same folder rule the writer uses, so the message names
            // where enable_CWA_Requirement_for_citrix_ica_client puts the key.
            if (!String.IsNullOrEmpty(returnString))
            {
                try
                {
                    // check if this system is x64 or x86
                    if (Check_X86_Program_Existence())
                    {
                        // x64
                        returnString = returnString +
                            "~" + Registry.LocalMachine.ToString() + @"\" + WOW64_CCM_REG_Keypath;
                    }
                    else
                    {
                        // x86
                        returnString = returnString +
                            "~" + Registry.LocalMachine.ToString() + @"\" + NON_WOW64_CCM_REG_KeyPath;
                    }

                }
                catch
                {

                }
            }

            return returnString;
        }
        /// <summary>
        /// Reads the DownloadDirectory policy value from HKLM and, when that is empty or absent,
        /// from HKCU; returns "-" when neither has a value.
        /// </summary>
        internal static string GetChromeDownloadDirectory()
        {
            string retVal = string.Empty;

            // Check HKLM first
            string policyKeyPath = @"SOFTWARE\Policies\Google\Chrome";
            string valueName = "DownloadDirectory";

            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(policyKeyPath))
                {
                    if (key != null)
                    {
                        try
                        {
                            retVal = Convert.ToString(key.GetValue(valueName));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {

            }

            // If not found in HKLM, check HKCU
            if (string.IsNullOrEmpty(retVal))
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(policyKeyPath))
                    {
                        if (key != null)
                        {
                            try
                            {
                                retVal = Convert.ToString(key.GetValue(valueName));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {

                }
            }


            retVal = string.IsNullOrEmpty(retVal) ? "-" : retVal;

            return retVal;
        }

        /// <summary>
        /// Deletes every *.ica file directly in the folder. Returns true when all were deleted or
        /// the folder does not exist, and false at the first failure, leaving any later files in
        /// place.
        /// </summary>
        internal static bool DeleteIcaFiles(string icaFolder)
        {
            try
            {
                if (Directory.Exists(icaFolder))
                {
                    string[] icaFilePath = Directory.GetFiles(icaFolder, "*.ica");

                    if (icaFilePath != null)
                    {
                        for (int i = 0, iLen = icaFilePath.Length; i < iLen; i++)
                        {
                            File.Delete(icaFilePath[i]);
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Gathers top-level folders matching scoped_dir* or chrome_BITS* under the user temp
        /// folder and under Program Files, Program Files (x86) and Windows\SystemTemp on the system
        /// drive, then deletes each one with its contents. Each search and each delete has its own
        /// try, so a missing or locked location is skipped and the rest go on.
        /// </summary>
        internal static void DeleteTempBitsFolders()
        {
            try
            {
                string[] keyWords = { "scoped_dir*", "chrome_BITS*" };
                List<string> dirs = new List<string>();
                
                foreach(string s in keyWords)
                {
                // %temp%
                try
                {
                    dirs.AddRange(Directory.GetDirectories(Path.GetTempPath(), s, SearchOption.TopDirectoryOnly));
                }
                catch
                {
                }
                // sysDrive\Program Files
                try
                {
                    dirs.AddRange(Directory.GetDirectories(Path.GetPathRoot(Environment.SystemDirectory) + @"\Program Files", s, SearchOption.TopDirectoryOnly));
                }
                catch
                {
                }

                // sysDrive\Program Files (x86)
                try
                {
                    dirs.AddRange(Directory.GetDirectories(Path.GetPathRoot(Environment.SystemDirectory) + @"\Program Files (x86)", s, SearchOption.TopDirectoryOnly));
                }
                catch
                {
                }

                    // sysDrive\Windows\SystemTemp
                    try
                    {
                        dirs.AddRange(Directory.GetDirectories(Path.GetPathRoot(Environment.SystemDirectory) + @"\Windows\SystemTemp", s, SearchOption.TopDirectoryOnly));
                    }
                    catch
                    {
                    }
                }

                foreach (var d in dirs)
                {
                    try {
                        DirectoryInfo di = new DirectoryInfo(d);
                         // Subfolders and files are removed first, then the folder itself; a
                         // failure anywhere inside one folder abandons only that folder.
                         foreach (DirectoryInfo dir in di.GetDirectories())
                                          dir.Delete(true); 
                         foreach (FileInfo file in di.GetFiles())
                                          file.Delete(); 
                         di.Delete(true); 
                        }
                    catch(Exception)
                    {
                    }
                }

                if (dirs != null)
                {
                    // dirs holds every match found before deletion, so this warns when more than
                    // 50 folders matched in this run.
                    if (dirs.Count > 50)
                    {
                        Logger.Error("Could not Delete all \"" + string.Join(",",keyWords) + "\" folders. Please Ignore If first time.", false);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// When disclaimerWaited is true, the disclaimer wait is subtracted from the elapsed
        /// time and the result is floored at 0. For example, 45 s with a wait of 30 gives 15,
        /// and 20 s gives 0. Otherwise the plain elapsed seconds are returned.
        /// </summary>
        internal static double GetElapsedSeconds(DateTime startTime, DateTime endTime,bool disclaimerWaited,int disclaimerWaitSeconds)
        {
            double elapsedSeconds = 0.0;

            try
            {
                //legacy or not
                if (disclaimerWaited)
                {
                    double secondsDiff = (endTime - startTime).TotalSeconds;

                    if (secondsDiff > disclaimerWaitSeconds)
                    {
                        elapsedSeconds = secondsDiff - disclaimerWaitSeconds;
                    }
                }
                else
                {
                    // Without a disclaimer wait the difference is returned as it is, negative when
                    // endTime precedes startTime.
                    elapsedSeconds = (endTime - startTime).TotalSeconds;
                }
            }
            catch
            {
            }

            return elapsedSeconds;
        }
        /// <summary>
        /// The end time comes first. Seconds are formatted in the current culture, e.g. 12.5
        /// seconds gives "12.5 sec(s)", or "12,5 sec(s)" where a comma is the decimal separator.
        /// </summary>
        internal static string FormatElapsed(DateTime pEndTime, DateTime pStartTime)
        {
            return string.Format("{0} sec(s)", (pEndTime - pStartTime).TotalSeconds);
        }
        /// <summary>
        /// Deletes every .jpg directly in ScreenshotDirectory; a missing or empty directory does
        /// nothing, and a failing delete stops the remaining ones.
        /// </summary>
        internal static void DeleteScreenshots()
        {
            try
            {
                if (!Directory.Exists(ScreenshotDirectory))
                {
                    return;
                }

                DirectoryInfo imageFolder = new DirectoryInfo(ScreenshotDirectory);
                foreach (FileInfo imageFile in imageFolder.GetFiles("*.jpg"))
                {
                    imageFile.Delete();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Deletes ScreenshotDirectory\ScreenshotFileName when present, and tries a second delete
        /// when the file still exists right after the first.
        /// </summary>
        internal static void DeleteScreenshotFile()
        {
            try
            {
                string filePathName = ScreenshotDirectory + "\\" + ScreenshotFileName;
                if (File.Exists(filePathName))
                {
                    File.Delete(filePathName);
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Grabs the screen that contains the origin point into a JPEG at
        /// ScreenshotDirectory\ScreenshotFileName, writing to the same path on every call. Nothing
        /// happens when the directory is empty, "none" in any case, or missing; deleteBeforeCapture
        /// removes the old file first. Errors are logged, not thrown.
        /// </summary>
        internal static void CaptureScreenshot(bool deleteBeforeCapture = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(ScreenshotDirectory))
                {
                    if (ScreenshotDirectory.ToLower() != "none")
                    {
                        if (!Directory.Exists(ScreenshotDirectory))
                        {
                            return;
                        }

                        if (deleteBeforeCapture)
                        {
                            DeleteScreenshotFile();
                        }

                        string nameString = ScreenshotDirectory + "\\" + ScreenshotFileName;

                        // Determine the screen bounds
                        Rectangle bounds = System.Windows.Forms.Screen.GetBounds(Point.Empty);

                        // Create the image
                        using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
                        {
                            // Capture the screen into the bitmap
                            using (Graphics g = Graphics.FromImage(bitmap))
                            {
                                // Copies bounds.Size pixels from the screen position bounds.Left,
                                // bounds.Top into the bitmap's top-left corner.
                                g.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
                            }
                            // Save the bitmap to a file
                            bitmap.Save(nameString, ImageFormat.Jpeg);
                        }
                    }
                }
            }
            catch (Exception exCW)
            {
                Logger.Error("CaptureWindowScreenshot Error: " + exCW.Message, false);
                Logger.Error(exCW.ToString(), false);
            }
        }
    
        [DllImport("User32.dll", SetLastError=true)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

        /// <summary>
        /// Declared with an int handle, which is why callers cast IntPtr handles to int before
        /// calling it.
        /// </summary>
        [DllImport("User32.dll")]
        static extern int SetForegroundWindow(int hWnd);

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        /// <summary>
        /// CharSet.Auto maps to the Unicode GetWindowTextW on current Windows; nMaxCount includes
        /// the terminating null.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// dwFlags carries KeyEventFlags bits as an int: 1 is ExtendedKey and 2 is KeyUp, so 3 is
        /// both.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Returns the system default locale ID that GetSystemLocaleName turns into a culture name.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern int GetSystemDefaultLCID();

        [DllImport("user32.dll")]
        static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);
        /// <summary>
        /// SetWindowPos flags combined in MoveWindowToTop: 1 + 2 + 64 = 67.
        /// </summary>
        const int SWP_NOSIZE = 1;
        const int SWP_NOMOVE = 2;
        const int SWP_SHOWWINDOW = 64; // 0x0040
        
       /// <summary>
       /// The array is marshalled as a native array of INPUT records; cbSize must be the size of
       /// one record, and the return value counts the events injected.
       /// </summary>
       [DllImport("user32.dll", SetLastError = true)]
        static extern uint SendInput(uint nInputs, [MarshalAs(UnmanagedType.LPArray), In] InputEvent[] pInputs, int cbSize);

        /// <summary>
        /// Managed form of the native INPUT record: InputType selects the union member, 1 for
        /// keyboard as SendSpecialKeyInput sets it, and Union holds the event data.
        /// </summary>
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct InputEvent
        {
            internal UInt32 InputType;
            internal InputUnion Union;
            /// <summary>
            /// Computed from the marshalled layout on each read, so it follows the union's size and
            /// the pointer width of the process.
            /// </summary>
            internal static int StructSize
            {
                get { return Marshal.SizeOf(typeof(InputEvent)); }
            }
        }
        /// <summary>
        /// Both members start at offset 0, so they share storage and the union is as large as the
        /// bigger member; writing Keyboard fields reuses bytes Mouse would use.
        /// </summary>
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct InputUnion
        {
            [FieldOffset(0)]
            internal MouseInput Mouse;
            [FieldOffset(0)]
            internal KeyboardInput Keyboard;
        }
        /// <summary>
        /// Backed by short to match the 16-bit virtual-key field of the native keyboard record.
        /// </summary>
        internal enum VirtualKeyCode : short
        {
            Enter = 13,
            Tab = 9,
            Escape = 27,
        }
        /// <summary>
        /// Sequential layout places fields in declaration order for marshalling, so reordering them
        /// changes what SendInput reads.
        /// </summary>
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
        [StructLayout(LayoutKind.Sequential)]
        internal struct KeyboardInput
        {
            internal VirtualKeyCode KeyCode;
            internal HardwareInput Hardware;
            internal KeyEventFlags Flags;
            internal int Time;
            internal IntPtr ExtraInfo;
        }
        /// <summary>
        /// The Flags attribute marks the values as combinable bits; 3, passed to keybd_event in
        /// this class, is ExtendedKey with KeyUp.
        /// </summary>
        [Flags]
        internal enum KeyEventFlags : uint
        {
            ExtendedKey = 0x0001,
            KeyUp = 0x0002,
            ScanCode = 0x0008,
            Unicode = 0x0004
        }
        /// <summary>
        /// Part of InputUnion, so its size counts toward InputEvent.StructSize even when only
        /// keyboard events are sent.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct MouseInput
        {
            internal int Dx;
            internal int Dy;
            internal MouseButtonData MouseData;
            internal MouseEventFlags Flags;
            internal uint Time;
            internal UIntPtr ExtraInfo;
        }
    }
             
}
