using System;
using System.Runtime.InteropServices;

namespace PrerequisiteChecks
{
    /// <summary>
    /// The keyboard layout of the checker's session, through the Windows user32 calls. Where
    /// those calls fail (no user32), each method swallows the error: nothing is saved or set and
    /// the layout counts as not supported.
    /// </summary>
    class ReportLogger
    {
        private const string ENGLISH_US_LAYOUT = "00000409";
        private const uint KLF_ACTIVATE = 0x00000001;
        private const int LANG_ENGLISH = 0x09;

        [DllImport("user32.dll")]
        private static extern IntPtr GetKeyboardLayout(uint idThread);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadKeyboardLayout(string pwszKLID, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr ActivateKeyboardLayout(IntPtr hkl, uint flags);

        /// <summary>The layout of this thread before English was set; zero until saved.</summary>
        private static IntPtr _savedLayout = IntPtr.Zero;

        public static void SaveKeyboardLayout()
        {
            try
            {
                _savedLayout = GetKeyboardLayout(0);
            }
            catch { }
        }

        /// <summary>
        /// True loads and activates the US English layout; false goes back to the saved layout,
        /// when one was saved.
        /// </summary>
        public static void SetEnglishKeyboardLayout(bool english)
        {
            try
            {
                if (english)
                    LoadKeyboardLayout(ENGLISH_US_LAYOUT, KLF_ACTIVATE);
                else if (_savedLayout != IntPtr.Zero)
                    ActivateKeyboardLayout(_savedLayout, 0);
            }
            catch { }
        }

        /// <summary>
        /// True when the active layout's language is English; its low word is the language
        /// identifier, whose low ten bits are the primary language.
        /// </summary>
        public static bool IsKeyboardLayoutSupported()
        {
            try
            {
                long languageId = GetKeyboardLayout(0).ToInt64() & 0xFFFF;
                return (languageId & 0x3FF) == LANG_ENGLISH;
            }
            catch { }
            return false;
        }
    }
}
