using System.Collections.Generic;

namespace zenroTia.Common.Config
{
    /// <summary>
    /// The script commands. Each value is the name shown in the add/edit activity lists; scripts
    /// store it lower-cased and playback compares without regard to case.
    /// </summary>
    public static class Commands
    {
        public const string Open = "Open";
        public const string AssertTitle = "AssertTitle";
        public const string AssertTitleNotPresent = "AssertTitleNotPresent";
        public const string AssertText = "AssertText";
        public const string AssertTextNotPresent = "AssertTextNotPresent";
        public const string AssertURLTextAvailable = "AssertURLTextAvailable";
        public const string AssertURLTextNotAvailable = "AssertURLTextNotAvailable";
        public const string AssertVariableValueExist = "AssertVariableValueExist";
        public const string AssertVariableValueNotExist = "AssertVariableValueNotExist";
        public const string EnumDesktopWindows = "EnumDesktopWindows";
        public const string AssertFileAvailable = "AssertFileAvailable";
        public const string AssertFileNotAvailable = "AssertFileNotAvailable";
        public const string AssertProcessRunningByName = "AssertProcessRunningByName";
        public const string AssertProcessNotRunningByName = "AssertProcessNotRunningByName";
        public const string StopProcessByName = "StopProcessByName";
        public const string AssertDesktopWindowExistByTitle = "AssertDesktopWindowExistByTitle";
        public const string AssertDesktopWindowNotExistByTitle = "AssertDesktopWindowNotExistByTitle";
        public const string CloseDesktopWindowByTitle = "CloseDesktopWindowByTitle";
        public const string CreateFile = "CreateFile";
        public const string CreateOrOverwriteFile = "CreateOrOverwriteFile";
        public const string OpenFile = "OpenFile";
        public const string DeleteFile = "DeleteFile";
        public const string Click = "Click";
        public const string ImplicitClick = "ImplicitClick";
        public const string Submit = "Submit";
        public const string SelectFrame = "SelectFrame";
        public const string ExitFrame = "ExitFrame";
        public const string Type = "Type";
        public const string ImplicitType = "ImplicitType";
        public const string TypeWithEncrypt = "TypeWithEncrypt";
        public const string Select = "Select";
        public const string SelectWindow = "SelectWindow";
        public const string CloseWindow = "CloseWindow";
        public const string Scroll = "Scroll";
        public const string Pause = "Pause";
        public const string Sendkeys = "Sendkeys";
        public const string DoubleClick = "DoubleClick";
        public const string ClearAndType = "ClearAndType";
        public const string ClickAt = "ClickAt";
        public const string MouseOver = "MouseOver";
        public const string WaitForElementPresent = "WaitForElementPresent";
        public const string WaitForElementNotPresent = "WaitForElementNotPresent";
        public const string WaitForElementVisible = "WaitForElementVisible";
        public const string WaitForElementInvisible = "WaitForElementInvisible";
        public const string WaitForElementEnable = "WaitForElementEnable";
        public const string WaitForElementDisable = "WaitForElementDisable";
        public const string GoBack = "GoBack";
        public const string GoForward = "GoForward";
        public const string GoToUrl = "GoToUrl";
        public const string RefreshPage = "RefreshPage";
        public const string StoreText = "StoreText";
        public const string StoreValue = "StoreValue";
        public const string StoreTotpMFAToken = "StoreTotpMFAToken";
        public const string Echo = "Echo";

        /// <summary>
        /// The commands a user can pick when adding or editing an activity.
        /// </summary>
        public static List<string> AllUserCommands => new List<string>
        {
            Open, AssertTitle, AssertTitleNotPresent, AssertText, AssertTextNotPresent,
            AssertURLTextAvailable, AssertURLTextNotAvailable, AssertVariableValueExist, AssertVariableValueNotExist, EnumDesktopWindows,
            AssertFileAvailable, AssertFileNotAvailable, AssertProcessRunningByName, AssertProcessNotRunningByName, StopProcessByName,
            AssertDesktopWindowExistByTitle, AssertDesktopWindowNotExistByTitle, CloseDesktopWindowByTitle, CreateFile, CreateOrOverwriteFile,
            OpenFile, DeleteFile, Click, ImplicitClick, Submit,
            SelectFrame, ExitFrame, Type, ImplicitType, TypeWithEncrypt,
            Select, SelectWindow, CloseWindow, Scroll, Pause,
            Sendkeys, DoubleClick, ClearAndType, ClickAt, MouseOver,
            WaitForElementPresent, WaitForElementNotPresent, WaitForElementVisible, WaitForElementInvisible, WaitForElementEnable,
            WaitForElementDisable, GoBack, GoForward, GoToUrl, RefreshPage,
            StoreText, StoreValue, StoreTotpMFAToken, Echo
        };

        /// <summary>
        /// The commands whose Value names a script variable.
        /// </summary>
        public static List<string> AllScriptVariableCommands => new List<string> { StoreText, StoreValue, StoreTotpMFAToken };
    }
}
