using System;
using System.Collections.Generic;
using System.Linq;
using Commands = zenroTia.Common.Config.Commands;

namespace Recorder
{
    /// <summary>
    /// The help of each user command: what it does, and what its Target and Value take. The add
    /// and edit activity forms read the phrases "target: not applicable", "target: optional",
    /// "value: not applicable" and "value: optional" in Requirements to enable and require the
    /// fields.
    /// </summary>
    static class ActivityParser
    {
        internal class ActivityDetails
        {
            internal string Description { get; set; } = string.Empty;
            internal string Requirements { get; set; } = string.Empty;
        }

        private const string NotApplicable = "not applicable";
        private const string Optional = "optional";
        private const string Element = "the element's XPath";

        // command, description, target, value
        private static readonly string[,] help =
        {
            { Commands.Open, "Opens the URL in the browser.", "the URL to open", NotApplicable },
            { Commands.AssertTitle, "Checks that the page title is the given title.", "the expected page title", NotApplicable },
            { Commands.AssertTitleNotPresent, "Checks that the page title is not the given title.", "the page title", NotApplicable },
            { Commands.AssertText, "Checks that the element shows the text.", Element, "the expected text" },
            { Commands.AssertTextNotPresent, "Checks that the element does not show the text.", Element, "the text" },
            { Commands.AssertURLTextAvailable, "Checks that the page URL contains the text.", "the text", NotApplicable },
            { Commands.AssertURLTextNotAvailable, "Checks that the page URL does not contain the text.", "the text", NotApplicable },
            { Commands.AssertVariableValueExist, "Checks that a stored variable holds the value.", "the variable, e.g. @{VAR_1}", "the expected value" },
            { Commands.AssertVariableValueNotExist, "Checks that a stored variable does not hold the value.", "the variable, e.g. @{VAR_1}", "the value" },
            { Commands.EnumDesktopWindows, "Lists the open desktop windows in the log.", NotApplicable, NotApplicable },
            { Commands.AssertFileAvailable, "Checks that the file exists.", "the file path", NotApplicable },
            { Commands.AssertFileNotAvailable, "Checks that the file does not exist.", "the file path", NotApplicable },
            { Commands.AssertProcessRunningByName, "Checks that a process of this name runs.", "the process name", NotApplicable },
            { Commands.AssertProcessNotRunningByName, "Checks that no process of this name runs.", "the process name", NotApplicable },
            { Commands.StopProcessByName, "Stops the processes of this name.", "the process name", NotApplicable },
            { Commands.AssertDesktopWindowExistByTitle, "Checks that a desktop window has this title.", "the window title", NotApplicable },
            { Commands.AssertDesktopWindowNotExistByTitle, "Checks that no desktop window has this title.", "the window title", NotApplicable },
            { Commands.CloseDesktopWindowByTitle, "Closes the desktop window of this title.", "the window title", NotApplicable },
            { Commands.CreateFile, "Creates the file, unless it exists.", "the file path", Optional + ", the file's text" },
            { Commands.CreateOrOverwriteFile, "Creates the file or overwrites it.", "the file path", Optional + ", the file's text" },
            { Commands.OpenFile, "Opens the file with its program.", "the file path", Optional + ", the arguments" },
            { Commands.DeleteFile, "Deletes the file.", "the file path", NotApplicable },
            { Commands.Click, "Clicks the element.", Element, NotApplicable },
            { Commands.ImplicitClick, "Clicks the element through script, even when it is hidden.", Element, NotApplicable },
            { Commands.Submit, "Clicks the element that submits the form.", Element, NotApplicable },
            { Commands.SelectFrame, "Moves into the frame.", "the frame's name, id or XPath", NotApplicable },
            { Commands.ExitFrame, "Moves out of the frame to the page.", NotApplicable, NotApplicable },
            { Commands.Type, "Types the text into the element.", Element, "the text" },
            { Commands.ImplicitType, "Sets the element's text through script.", Element, "the text" },
            { Commands.TypeWithEncrypt, "Types the text, kept encrypted in the script, into the element.", Element, "the secret text" },
            { Commands.Select, "Selects the option of a list.", Element, "the option's text" },
            { Commands.SelectWindow, "Moves to the window or tab of this title.", "the window title", NotApplicable },
            { Commands.CloseWindow, "Closes the window or tab of this title.", "the window title", NotApplicable },
            { Commands.Scroll, "Scrolls the element into view.", Element, NotApplicable },
            { Commands.Pause, "Waits the number of seconds.", "the seconds to wait", NotApplicable },
            { Commands.Sendkeys, "Sends a key to the element, or to the page when no element is given. Keys: ENTER, ESCAPE, TAB, BACKSPACE, LEFT, RIGHT, UP, DOWN, DELETE, HOME, END, PAGEUP, PAGEDOWN, F1 to F12.", Optional + ", " + Element, "the key" },
            { Commands.DoubleClick, "Double-clicks the element.", Element, NotApplicable },
            { Commands.ClearAndType, "Clears the element and types the text.", Element, "the text" },
            { Commands.ClickAt, "Clicks the element at its middle.", Element, NotApplicable },
            { Commands.MouseOver, "Moves the mouse over the element.", Element, NotApplicable },
            { Commands.WaitForElementPresent, "Waits until the element is on the page.", Element, "the seconds to wait" },
            { Commands.WaitForElementNotPresent, "Waits until the element is gone from the page.", Element, "the seconds to wait" },
            { Commands.WaitForElementVisible, "Waits until the element is visible.", Element, "the seconds to wait" },
            { Commands.WaitForElementInvisible, "Waits until the element is hidden.", Element, "the seconds to wait" },
            { Commands.WaitForElementEnable, "Waits until the element is enabled.", Element, "the seconds to wait" },
            { Commands.WaitForElementDisable, "Waits until the element is disabled.", Element, "the seconds to wait" },
            { Commands.GoBack, "Goes back one page.", NotApplicable, NotApplicable },
            { Commands.GoForward, "Goes forward one page.", NotApplicable, NotApplicable },
            { Commands.GoToUrl, "Goes to the URL in the same window.", "the URL, beginning with http:// or https://", NotApplicable },
            { Commands.RefreshPage, "Reloads the page.", NotApplicable, NotApplicable },
            { Commands.StoreText, "Stores the element's text in a variable.", Element, "the variable name, e.g. VAR_1" },
            { Commands.StoreValue, "Stores the element's value in a variable.", Element, "the variable name, e.g. VAR_1" },
            { Commands.StoreTotpMFAToken, "Stores the current one-time code of a TOTP secret in a variable.", "the Base32 secret key", "the variable name, e.g. VAR_1" },
            { Commands.Echo, "Writes the text to the log.", "the text", NotApplicable },
        };

        /// <summary>
        /// The help of the command, matched without regard to case; empty strings for a name that
        /// is no command, such as the forms' "-- Select Activity --".
        /// </summary>
        internal static ActivityDetails GetActivity(string command)
        {
            for (int i = 0; i < help.GetLength(0); i++)
            {
                if (string.Equals(help[i, 0], command, StringComparison.OrdinalIgnoreCase))
                {
                    return new ActivityDetails
                    {
                        Description = help[i, 1],
                        Requirements = "Target: " + help[i, 2] + "\nValue: " + help[i, 3]
                    };
                }
            }
            return new ActivityDetails();
        }

        /// <summary>
        /// The help of every command, one after another, for the Help menu.
        /// </summary>
        internal static string GetAllHelp()
        {
            return string.Join("\n", Enumerable.Range(0, help.GetLength(0)).Select(i => help[i, 0] + ": " + help[i, 1]));
        }
    }
}
